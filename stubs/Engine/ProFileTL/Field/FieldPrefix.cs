// Stand-in for the host tax engine: ProFileTL.Field.FieldPrefix, what a field's description starts with.
namespace ProFileTL.Field
{
    public enum FieldPrefix
    {
        None,
        /// <summary>The field's line number.</summary>
        Number,
        LineNumber = Number,
    }
}
