namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The running totals of an asset list's rows: adjusted cost base, proceeds and net proceeds.
    /// </summary>
    public class TAssetListTotals
    {
        public decimal TotalACB;
        public decimal TotalProceeds;
        public decimal TotalNetProceeds;
    }
}
