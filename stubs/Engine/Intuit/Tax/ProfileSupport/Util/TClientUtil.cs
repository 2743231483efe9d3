// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.TClientUtil (imported with using static;
// the module calls nothing on it).
namespace Intuit.Tax.ProfileSupport.Util
{
    public static partial class TClientUtil
    {
    }
}
