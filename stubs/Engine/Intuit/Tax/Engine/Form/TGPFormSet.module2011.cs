// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TGPFormSet (the module's licence, which the module and
// file classes read).
namespace Intuit.Tax.Engine.Form
{
    public partial class TGPFormSet
    {
        /// <summary>The licence stand-in: never valid.</summary>
        public Intuit.Tax.Engine.Module.TModuleLicense ModuleLicense { get; } = new Intuit.Tax.Engine.Module.TModuleLicense();
    }
}
