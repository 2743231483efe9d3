// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Module.T1Module, the T1 module base (T12011Module's).
namespace Intuit.Tax.Canada.T1.Module
{
    public partial class T1Module : Intuit.Tax.Engine.Module.TGPModule
    {
    }
}
