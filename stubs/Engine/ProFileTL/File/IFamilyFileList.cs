// Stand-in for the host tax engine: ProFileTL.File.IFamilyFileList, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IFamilyFileList
    {
    }
}
