// Stand-in for the host tax engine: ProFileTL.Field.SFs, field and combination flags read under their own names.
namespace ProFileTL.Field
{
    [System.Flags]
    public enum SFs
    {
        /// <summary>A link of the copy changed (the combination's change bit).</summary>
        diLinkChanged = FieldFlags.Changed,
        diSuper = FieldFlags.Super,
    }
}
