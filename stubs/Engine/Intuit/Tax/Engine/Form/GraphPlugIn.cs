// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.GraphPlugIn, only what the modules call.
namespace Intuit.Tax.Engine.Form
{
    public partial class GraphPlugIn
    {
    }
}
