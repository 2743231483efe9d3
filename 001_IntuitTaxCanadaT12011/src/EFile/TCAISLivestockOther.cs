/*
 * Holds one other livestock entry as a code and an amount, both strings.
 */
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TCAISLivestockOther : ICAISLivestockOther
    {
        public string LivestockOtherCode { get; set; }
        public string LivestockOtherAmount { get; set; }
    }
}
