/*
 * Plain holder of one accounts entry: start, code and end, each stored as text.
 */
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TCAISAccounts : ICAISAccounts
    {
        public string AccountsStart { get; set; }
        public string AccountsCode { get; set; }
        public string AccountsEnd { get; set; }
    }
}
