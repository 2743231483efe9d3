// Stand-in for the host tax engine: ProFileTL.Support.SysFieldFlags, the engine's names for field flag sets.
using ProFileTL.Field;

namespace ProFileTL.Support
{
    public static class SysFieldFlags
    {
        /// <summary>Change mode while a carry-forward writes: the values are stored and marked changed.</summary>
        public const FieldFlags ExecuteField = FieldFlags.Stored | FieldFlags.Changed;
        /// <summary>A text value that was calculated.</summary>
        public const FieldFlags REDcalculated = FieldFlags.CalcOnly;
        /// <summary>The AND mask that keeps every flag.</summary>
        public const FieldFlags UnDefined = FieldFlags.All;
        /// <summary>A copy added by a carry-forward.</summary>
        public const FieldFlags DoCategoryDefaul_2 = FieldFlags.CarryForward;
    }
}
