// Stand-in for the host tax engine: ProFileTL.Options.FilePrintOptions (printing is plain here: the flags are kept only).
namespace ProFileTL.Options
{
    [System.Flags]
    public enum FilePrintOptions
    {
        fpoShowBold = 1,
        fpoShowNA = 2,
        fpoShowBackLine = 4,
    }
}
