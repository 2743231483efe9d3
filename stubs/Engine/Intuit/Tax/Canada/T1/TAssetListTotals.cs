// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.TAssetListTotals, only what the modules call.
namespace Intuit.Tax.Canada.T1
{
    /// <summary>Running totals of the asset rows listed above a CCA class row.</summary>
    public class TAssetListTotals
    {
        public decimal TotalACB;
        public decimal TotalProceeds;
        public decimal TotalNetProceeds;
    }
}
