// Stand-in for the host tax engine: ProFileTL.Field.TaxFlags, field flags the tax modules give a meaning.
namespace ProFileTL.Field
{
    public static class TaxFlags
    {
        /// <summary>The field's data came from GIFI (financial statement) data.</summary>
        public const FieldFlags HasGifiData = FieldFlags.Gathered;
    }
}
