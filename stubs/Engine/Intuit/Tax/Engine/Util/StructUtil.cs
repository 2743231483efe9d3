// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructUtil, only what the modules call.
namespace Intuit.Tax.Engine.Util
{
    public partial class StructUtil
    {
    }
}
