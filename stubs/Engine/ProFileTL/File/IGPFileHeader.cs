// Stand-in for the host tax engine: ProFileTL.File.IGPFileHeader, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IGPFileHeader
    {
        /// <summary>The returns in the file (1, or 2 with a spouse).</summary>
        int ClientCount { get; }
    }
}
