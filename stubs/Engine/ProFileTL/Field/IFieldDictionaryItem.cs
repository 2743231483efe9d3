// Stand-in for the host tax engine: ProFileTL.Field.IFieldDictionaryItem, what the form set says of a field.
using ProFileTL.Language;
using ProFileTL.Evaluator;

namespace ProFileTL.Field
{
    public partial interface IFieldDictionaryItem
    {
        IFieldCode FieldCode { get; }
        string Description { get; }
        HTMLFieldMode FieldMode { get; }
        ArgumentType ArgType { get; }
        ILineNumber LineNumber { get; }
        uint Flags { get; }
        uint ProvinceMask { get; }
        /// <summary>The choices of an enumerated field.</summary>
        string[] Items { get; }
    }
}
