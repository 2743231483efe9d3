// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructStrings, the engine's own short bilingual labels
// (the names of the identity fields a OnePay licence locks).
namespace Intuit.Tax.Engine.Util
{
    public enum StructString
    {
        csTax20011SIN,
        csFirstName,
        csLastName,
    }

    public static class StructStrings
    {
        private static readonly string[] English = { "Social insurance number", "First name", "Last name" };
        private static readonly string[] French = { "Numéro d'assurance sociale", "Prénom", "Nom de famille" };

        /// <summary>The label in French or in English.</summary>
        public static string S(bool french, StructString id) => (french ? French : English)[(int)id];
    }
}
