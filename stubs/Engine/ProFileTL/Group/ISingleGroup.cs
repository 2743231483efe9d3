// Stand-in for the host tax engine: ProFileTL.Group.ISingleGroup, a group of values (R amounts, S strings,
// B bytes) with their field flags.
using ProFileTL.Field;

namespace ProFileTL.Group
{
    public partial interface ISingleGroup : IPrimativeGroup
    {
        decimal[] R { get; }
        string[] S { get; }
        byte[] B { get; }
        byte[] Bytes { get; }
        TFieldFlagValue[] RF { get; }
        TFieldFlagValue[] SF { get; }
        TFieldFlagValue[] BF { get; }
        int RealCount { get; }
        int StringCount { get; }
        int ByteCount { get; }
        decimal this[int index] { get; set; }
        decimal Sum(int first, int last, int step = 1);
        decimal Sum(int[] indexes);
        decimal NCSum(params int[] indexes);
        bool IsEmptyIncludes(int[] reals, int[] strings = null, int[] bytes = null);
        void CopyGroup(ISingleGroup source);
        void AndOrRF(int index, FieldFlags flagval1 = FieldFlags.All, FieldFlags flagval2 = FieldFlags.None);
        void AndOrSF(int index, FieldFlags flagval1 = FieldFlags.All, FieldFlags flagval2 = FieldFlags.None);
        void AndOrBF(int index, FieldFlags flagval1 = FieldFlags.All, FieldFlags flagval2 = FieldFlags.None);
    }
}
