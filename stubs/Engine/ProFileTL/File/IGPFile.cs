// Stand-in for the host tax engine: ProFileTL.File.IGPFile, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IGPFile
    {
    }
}
