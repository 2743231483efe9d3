// Stand-in for the host tax engine: ProFileTL.Field.TC, the values of a yes/no/other field and its update flag.
namespace ProFileTL.Field
{
    public static class TC
    {
        public const int e0 = 0;
        public const int e1 = 1;
        public const int e2 = 2;
        /// <summary>The field (or a group's field) was changed in this pass.</summary>
        public const FieldFlags e1_Update = FieldFlags.Changed;
    }
}
