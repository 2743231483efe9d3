// Stand-in for the host tax engine: Intuit.Tax.Engine.Module.TGPModule, the module base (see TGPModule.module2011.cs):
// an option nobody set has the default the module gave it in its options tree.
namespace Intuit.Tax.Engine.Module
{
    public partial class TGPModule
    {
        protected override int GetGeneralOptionDefault(string key) => TreeOption.Find(key)?.Value ?? 0;
    }
}
