// Stand-in for the host tax engine: ProFileTL.Field.FieldInfo, the field index that names no field (a memo or audit
// on the form itself).
namespace ProFileTL.Field
{
    public static class FieldInfo
    {
        public const int NO_FIELD = -1;
    }
}
