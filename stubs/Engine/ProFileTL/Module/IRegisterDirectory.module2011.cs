// Stand-in for the host tax engine: ProFileTL.Module.IRegisterDirectory (members the module classes call).
namespace ProFileTL.Module
{
    public partial interface IRegisterDirectory
    {
        ProFileTL.FileDirectory.IDirectory Execute(string group, string name, string index, string database, string folder, uint priority);
    }
}
