// Stand-in for the host tax engine: ProFileTL.Field.GlobalBinaryFlagSet, named field flags of amounts.
namespace ProFileTL.Field
{
    public static class GlobalBinaryFlagSet
    {
        public const FieldFlags fNone = FieldFlags.None;
        /// <summary>The value was entered by the user.</summary>
        public const FieldFlags fUserValue = FieldFlags.HasUserEntry;
        /// <summary>The field's audit was cleared.</summary>
        public const FieldFlags fAuditClear = FieldFlags.Audited;
    }
}
