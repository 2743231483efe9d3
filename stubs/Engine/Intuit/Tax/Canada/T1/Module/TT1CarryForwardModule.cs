// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Module.TT1CarryForwardModule, only what the modules call.
namespace Intuit.Tax.Canada.T1.Module
{
    public partial class TT1CarryForwardModule
    {
    }
}
