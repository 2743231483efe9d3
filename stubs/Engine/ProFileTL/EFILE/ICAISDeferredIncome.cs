// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISDeferredIncome, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISDeferredIncome
    {
    }
}
