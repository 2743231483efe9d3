// Stand-in for the host tax engine: ProFileTL.Module.IRegisterDirectory, only what the modules call.
namespace ProFileTL.Module
{
    public partial interface IRegisterDirectory
    {
    }
}
