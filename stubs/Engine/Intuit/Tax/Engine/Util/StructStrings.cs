// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructStrings, the texts of the engine's names of the
// client's identity fields and of the licence's locked-fields prompt, in English or French.
namespace Intuit.Tax.Engine.Util
{
    public static class StructStrings
    {
        private static readonly string[] English = { "Social insurance number", "First name", "Last name",
            "Fields locked by the licence", "Confirm adding these fields:", "Fields added:" };
        private static readonly string[] French = { "Numéro d'assurance sociale", "Prénom", "Nom",
            "Champs verrouillés par la licence", "Confirmez l'ajout de ces champs :", "Champs ajoutés :" };

        public static string S(bool french, StructString id) => (french ? French : English)[(int)id];
    }
}
