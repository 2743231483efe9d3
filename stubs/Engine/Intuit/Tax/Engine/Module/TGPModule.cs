// Stand-in for the host tax engine: Intuit.Tax.Engine.Module.TGPModule, only what the modules call.
namespace Intuit.Tax.Engine.Module
{
    public partial class TGPModule
    {
    }
}
