// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructString, the engine's names of the client's
// identity fields.
namespace Intuit.Tax.Engine.Util
{
    public enum StructString
    {
        csTax20011SIN,
        csFirstName,
        csLastName,
        csOnePayPrompt,
        csOnePayConfirmAddingFields,
        csOnePayConfirmFieldsAdded,
    }
}
