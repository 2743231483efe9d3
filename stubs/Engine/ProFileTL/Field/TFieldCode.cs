// Stand-in for the host tax engine: ProFileTL.Field.TFieldCode, the address of a field.
namespace ProFileTL.Field
{
    public partial class TFieldCode : IFieldCode
    {
        public TFieldCode(int groupId, int copyNo, int slipNo, int index, FieldData fdType)
        {
            GroupID = groupId;
            CopyNo = (short)copyNo;
            SlipNo = (short)slipNo;
            Index = index;
            FDType = fdType;
        }

        public int GroupID { get; set; }
        public short CopyNo { get; }
        public short SlipNo { get; }
        public int Index { get; set; }
        public FieldData FDType { get; }

        public static IFieldCode GetFieldCode(int groupId, int copyNo, int slipNo, int index, FieldData fdType) =>
            new TFieldCode(groupId, copyNo, slipNo, index, fdType);

        public override bool Equals(object obj) => obj is IFieldCode c && c.GroupID == GroupID && c.CopyNo == CopyNo
            && c.SlipNo == SlipNo && c.Index == Index && c.FDType == FDType;

        public override int GetHashCode() => ((GroupID * 31 + CopyNo) * 31 + SlipNo) * 31 + Index;
    }
}
