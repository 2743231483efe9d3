// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISPurchaseInputs, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISPurchaseInputs
    {
    }
}
