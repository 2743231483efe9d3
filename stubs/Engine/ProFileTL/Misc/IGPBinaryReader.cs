// Stand-in for the host tax engine: ProFileTL.Misc.IGPBinaryReader, only what the modules call.
namespace ProFileTL.Misc
{
    public partial interface IGPBinaryReader
    {
    }
}
