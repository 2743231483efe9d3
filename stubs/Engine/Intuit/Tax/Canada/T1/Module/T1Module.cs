// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Module.T1Module, only what the modules call.
namespace Intuit.Tax.Canada.T1.Module
{
    public partial class T1Module
    {
    }
}
