// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISAccounts, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISAccounts
    {
    }
}
