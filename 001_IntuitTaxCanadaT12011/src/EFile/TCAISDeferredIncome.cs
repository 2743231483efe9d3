/*
 * Plain holder of one deferred income entry: start, code and end, each stored as text.
 */
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TCAISDeferredIncome : ICAISDeferredIncome
    {
        public string DeferredStart { get; set; }
        public string DeferredCode { get; set; }
        public string DeferredEnd { get; set; }
    }
}
