// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Province.T1Province, only what the modules call.
namespace Intuit.Tax.ProfileSupport.Province
{
    public partial class T1Province
    {
    }
}
