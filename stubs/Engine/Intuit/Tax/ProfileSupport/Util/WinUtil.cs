// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.WinUtil, only what the modules call.
namespace Intuit.Tax.ProfileSupport.Util
{
    public partial class WinUtil
    {
    }
}
