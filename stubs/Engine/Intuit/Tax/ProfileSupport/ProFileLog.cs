// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.ProFileLog, only what the modules call.
namespace Intuit.Tax.ProfileSupport
{
    public partial class ProFileLog
    {
    }
}
