// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Client.BankruptStatus, only what the modules call.
namespace Intuit.Tax.Canada.T1.Client
{
    public enum BankruptStatus
    {
    }
}
