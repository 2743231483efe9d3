// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.TLineNumberHelper, only what the modules call.
namespace Intuit.Tax.Engine.Audit
{
    public partial class TLineNumberHelper
    {
    }
}
