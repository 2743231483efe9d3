// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.T1TaxUtil, only what the modules call.
namespace Intuit.Tax.Canada.T1.Util
{
    public partial class T1TaxUtil
    {
    }
}
