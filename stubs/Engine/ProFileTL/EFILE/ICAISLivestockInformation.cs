// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISLivestockInformation, one livestock row of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISLivestockInformation
    {
        string Births { get; set; }
        string Deaths { get; set; }
        string Heads { get; set; }
        string HeadsSold { get; set; }
        int LivestockCode { get; set; }
        string LivestockEndingInventory { get; set; }
        string LivestockMarketValue { get; set; }
        string Purchases { get; set; }
        string TransfersIn { get; set; }
        string TransfersOut { get; set; }
    }
}
