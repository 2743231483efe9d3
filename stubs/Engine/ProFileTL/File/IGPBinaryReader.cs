// Stand-in for the host tax engine: ProFileTL.File.IGPBinaryReader, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IGPBinaryReader
    {
    }
}
