/*
 * Plain holder of one purchased inputs entry: start, code and end, each stored as text.
 */
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TCAISPurchaseInputs : ICAISPurchaseInputs
    {
        public string PurchaseStart { get; set; }
        public string PurchaseCode { get; set; }
        public string PurchaseEnd { get; set; }
    }
}
