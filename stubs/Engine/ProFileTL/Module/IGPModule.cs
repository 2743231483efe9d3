// Stand-in for the host tax engine: ProFileTL.Module.IGPModule, a module as its returns see it (the form set of a
// return is its module).
namespace ProFileTL.Module
{
    public partial interface IGPModule
    {
        ProFileTL.Options.IGPGlobalOptions GlobalOptions { get; }
        IGPServices GPServices { get; }
    }
}
