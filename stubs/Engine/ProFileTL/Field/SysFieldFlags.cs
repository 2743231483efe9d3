// Stand-in for the host tax engine: ProFileTL.Field.SysFieldFlags, field flags the engine itself sets.
namespace ProFileTL.Field
{
    public static class SysFieldFlags
    {
        public const FieldFlags UnDefined = FieldFlags.None;
        /// <summary>The value was calculated (shown in red when overridden).</summary>
        public const FieldFlags REDcalculated = FieldFlags.Calculated;
        /// <summary>The field's calculation runs when it changes.</summary>
        public const FieldFlags ExecuteField = FieldFlags.Recalc;
        /// <summary>A new copy takes the default category.</summary>
        public const FieldFlags DoCategoryDefaul_2 = FieldFlags.Added;
    }
}
