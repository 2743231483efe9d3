// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Module.TT1CarryForwardModule, the base of a module that
// carries another program's T1 return forward (T12010TurboTaxCarryForward's).
namespace Intuit.Tax.Canada.T1.Module
{
    public partial class TT1CarryForwardModule : Intuit.Tax.Engine.Module.TGPModule
    {
    }
}
