// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructStrings, the texts of the engine's names of the
// client's identity fields, in English or French.
namespace Intuit.Tax.Engine.Util
{
    public static class StructStrings
    {
        private static readonly string[] English = { "Social insurance number", "First name", "Last name" };
        private static readonly string[] French = { "Numéro d'assurance sociale", "Prénom", "Nom" };

        public static string S(bool french, StructString id) => (french ? French : English)[(int)id];
    }
}
