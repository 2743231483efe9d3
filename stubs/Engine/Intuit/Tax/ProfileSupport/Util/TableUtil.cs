// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.TableUtil (the module names it but
// calls nothing on it).
namespace Intuit.Tax.ProfileSupport.Util
{
    public static partial class TableUtil
    {
    }
}
