// Stand-in for the host tax engine: ProFileTL.Field.FieldDictionaryItem, what the form set says of a field.
using ProFileTL.Language;
using ProFileTL.Evaluator;

namespace ProFileTL.Field
{
    public partial class FieldDictionaryItem : IFieldDictionaryItem
    {
        public FieldDictionaryItem(IFieldCode fieldCode)
        {
            FieldCode = fieldCode;
        }

        public IFieldCode FieldCode { get; set; }
        public string Description { get; set; } = string.Empty;
        public HTMLFieldMode FieldMode { get; set; }
        public ArgumentType ArgType { get; set; }
        public ILineNumber LineNumber { get; set; }
        public uint Flags { get; set; }
        public uint ProvinceMask { get; set; }
        public string[] Items { get; set; } = new string[0];
    }
}
