/*
 * Holds a single contract number as text, set through the constructor or the property; the empty
 * constructor leaves it null.
 */
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TCAISContractNumbers : ICAISContractNumbers
    {
        public TCAISContractNumbers()
        {
        }

        public TCAISContractNumbers(string contractNumber)
        {
            ContractNumber = contractNumber;
        }

        public string ContractNumber { get; set; }
    }
}
