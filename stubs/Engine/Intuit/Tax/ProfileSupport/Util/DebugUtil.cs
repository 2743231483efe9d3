// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.DebugUtil, only what the modules call.
namespace Intuit.Tax.ProfileSupport.Util
{
    public partial class DebugUtil
    {
    }
}
