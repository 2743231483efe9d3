// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Misc.TDateTime, only what the modules call.
namespace Intuit.Tax.ProfileSupport.Misc
{
    public partial class TDateTime
    {
    }
}
