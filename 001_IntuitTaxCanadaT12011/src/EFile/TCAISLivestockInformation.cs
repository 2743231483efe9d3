using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// Plain holder of one livestock type's figures, keyed by an integer livestock code; head
    /// counts, births, purchases, sales, deaths, transfers, ending inventory and market value are
    /// all strings with no checks.
    /// </summary>
    public class TCAISLivestockInformation : ICAISLivestockInformation
    {
        public int LivestockCode { get; set; }
        public string Heads { get; set; }
        public string Births { get; set; }
        public string Purchases { get; set; }
        public string HeadsSold { get; set; }
        public string Deaths { get; set; }
        public string TransfersIn { get; set; }
        public string TransfersOut { get; set; }
        public string LivestockEndingInventory { get; set; }
        public string LivestockMarketValue { get; set; }
    }
}
