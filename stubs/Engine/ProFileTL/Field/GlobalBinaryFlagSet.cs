// Stand-in for the host tax engine: ProFileTL.Field.GlobalBinaryFlagSet, named field flags of a value's state.
namespace ProFileTL.Field
{
    public static class GlobalBinaryFlagSet
    {
        public const FieldFlags fNone = FieldFlags.None;
        /// <summary>The value was entered by the user.</summary>
        public const FieldFlags fUserValue = FieldFlags.HasOverride;
        /// <summary>The value was filled in by the calculation and raises no audit.</summary>
        public const FieldFlags fAuditClear = FieldFlags.Clear;
    }
}
