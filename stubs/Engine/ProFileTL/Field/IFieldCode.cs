// Stand-in for the host tax engine: ProFileTL.Field.IFieldCode, the address of a field: group, copy, row (slip),
// index and kind of value.
namespace ProFileTL.Field
{
    public partial interface IFieldCode
    {
        int GroupID { get; }
        short CopyNo { get; }
        short SlipNo { get; }
        int Index { get; }
        FieldData FDType { get; }
    }
}
