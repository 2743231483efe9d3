// Stand-in for the host tax engine: ProFileTL.File.IFamilyFileList (members the module classes call).
namespace ProFileTL.File
{
    public partial interface IFamilyFileList : System.Collections.Generic.IEnumerable<IGPFile>
    {
        int Count { get; }
        IGPFile this[int index] { get; }
    }
}
