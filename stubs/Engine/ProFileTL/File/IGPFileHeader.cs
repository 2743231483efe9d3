// Stand-in for the host tax engine: ProFileTL.File.IGPFileHeader, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IGPFileHeader
    {
    }
}
