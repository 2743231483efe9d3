// Stand-in for the host tax engine: ProFileTL.EFILE.IAgriCommoditySummary, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface IAgriCommoditySummary
    {
    }
}
