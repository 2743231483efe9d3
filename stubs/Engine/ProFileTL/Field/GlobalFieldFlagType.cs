// Stand-in for the host tax engine: ProFileTL.Field.GlobalFieldFlagType, named sets of field flags.
namespace ProFileTL.Field
{
    public static class GlobalFieldFlagType
    {
        public const FieldFlags fNone = FieldFlags.None;
        /// <summary>Entered by the user (an override or an entry).</summary>
        public const FieldFlags fAllUser = FieldFlags.HasOverride | FieldFlags.Modified;
        /// <summary>The user's entry was voided.</summary>
        public const FieldFlags fVoidUser = FieldFlags.Cleared;
    }
}
