// Stand-in for the host tax engine: ProFileTL.File.IGPBinaryReader (members the file header reads with).
namespace ProFileTL.File
{
    public partial interface IGPBinaryReader
    {
        string ReadString();
        int ReadInt32();
    }
}
