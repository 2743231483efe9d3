using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
    // The family income adjustments of the child benefit forms: UCCB (line 117) and RDSP (line 125)
    // income are taken out of the family's net income and their repayments put back.
    internal partial class T12011CalcCTB
    {
        /// <summary>The UCCB income (T1 line 117) of the client and, when given, the spouse.</summary>
        public static decimal GetUCCB(T12011Client client, T12011Client spouse)
        {
            return client.T1[19] + (spouse != null ? spouse.T1[19] : 0);
        }

        /// <summary>
        /// Writes the family's RDSP income (T1 line 125) to IncomeField and its RDSP repayment
        /// (the part of line 232 kept in T1[134]) to RepaymentField of the form.
        /// </summary>
        public static void CalcRDSP(T12011Client client, T12011Client spouse, int IncomeField, int RepaymentField, TSingleGroup Form)
        {
            bool family = spouse != null && CalcRDSP_nestedfunction();
            Form[IncomeField] = client.T1[363] + (family ? spouse.T1[363] : 0);
            Form[RepaymentField] = client.T1[134] + (family ? spouse.T1[134] : 0);
        }
    }
}
