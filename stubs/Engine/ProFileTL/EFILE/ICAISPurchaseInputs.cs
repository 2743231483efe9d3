// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISPurchaseInputs, one purchased input row of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISPurchaseInputs
    {
        string PurchaseCode { get; set; }
        string PurchaseEnd { get; set; }
        string PurchaseStart { get; set; }
    }
}
