// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISAccounts, one accounts payable row of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISAccounts
    {
        string AccountsCode { get; set; }
        string AccountsEnd { get; set; }
        string AccountsStart { get; set; }
    }
}
