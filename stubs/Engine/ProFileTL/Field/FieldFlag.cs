// Stand-in for the host tax engine: ProFileTL.Field.FieldFlag, the kind bits of a field dictionary item (Flags).
namespace ProFileTL.Field
{
    public static class FieldFlag
    {
        /// <summary>A line the author of the form set marked as an adjustable line.</summary>
        public const uint Author = 16;
        /// <summary>A detail line of the form.</summary>
        public const uint Detail = 32;
    }
}
