// Stand-in for the host tax engine: ProFileTL.Module.IGPModule, only what the modules call.
namespace ProFileTL.Module
{
    public partial interface IGPModule
    {
    }
}
