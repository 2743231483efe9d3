// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.GraphType, only what the modules call.
namespace Intuit.Tax.Engine.Form
{
    public enum GraphType
    {
    }
}
