// Stand-in for the host tax engine: ProFileTL.EFILE.TT4Slip, the record type numbers of an e-file's slip records;
// only what the modules use.
namespace ProFileTL.EFILE
{
    public static class TT4Slip
    {
        /// <summary>A statement (business, farming, fishing, rental) information record.</summary>
        public const byte SIF = 6;
    }
}
