// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TDataStructureItem, only what the modules call.
namespace Intuit.Tax.Engine.Form
{
    public partial class TDataStructureItem
    {
    }
}
