using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Misc;

using System;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        public static void CalcNorthernONEnergyCredit(T12011Client T1Client, bool marriedCommonLaw)
        {

            var isOntarioPublicService = T1Client.ONBEN.B[2] == 1;

            // Age is measured on July 1 of the following year. Marriage or the public service
            // answer stands in for the age test. Line 4 of T1Info must be zero.
            bool eligible =
                      (MathUtil.FindAge(new TDateTime(TaxYearConstants.NextYearTaxConstants.TaxYear, 7, 1), T1Client.T1Info[3], 0) >= 18
                      || marriedCommonLaw || isOntarioPublicService)
                   && T1Client.ONEnergyCredit.B[1] == 1
                   && (T1Client.ON479[6] + T1Client.ON479[8] + T1Client.ONBEN[3] + T1Client.ONBEN[4]) > 0
                   && T1Client.T1Info[4] == 0;

            if (!eligible)
            {
                T1Client.ONNorthernEnergyCredit[0] = 0;
            }
            else if (marriedCommonLaw || isOntarioPublicService)
            {
                T1Client.ONNorthernEnergyCredit[0] = TaxConstants.ONNorthernEnergyCreditMarriedDep;
            }
            else
            {
                T1Client.ONNorthernEnergyCredit[0] = TaxConstants.ONNorthernEnergyCreditSingle;
            }

            if (eligible)
            {
                T1Client.ONNorthernEnergyCredit[1] = T1Client.GST[17];
            }
            else
            {
                T1Client.ONNorthernEnergyCredit[1] = 0;
            }

            // The deduction is set whether or not the person is eligible, but line 1 is zero when
            // not eligible, so line 5 comes to zero.
            if (marriedCommonLaw || isOntarioPublicService)
            {
                T1Client.ONNorthernEnergyCredit[2] = TaxConstants.ONNorthernEnergyDeductionMarriedDep;
            }
            else
            {
                T1Client.ONNorthernEnergyCredit[2] = TaxConstants.ONNorthernEnergyDeductionSingle;
            }

            T1Client.ONNorthernEnergyCredit[3] = MathUtil.CFindPos(T1Client.ONNorthernEnergyCredit[1] - T1Client.ONNorthernEnergyCredit[2]);
            // This takes 1% of income over the deduction; for example 10,000 over gives 100 off
            // the credit, with the credit floored at zero.
            T1Client.ONNorthernEnergyCredit[4] = T1Client.ONNorthernEnergyCredit[3] * 0.01M;
            T1Client.ONNorthernEnergyCredit[5] = MathUtil.CFindPos(T1Client.ONNorthernEnergyCredit[0] - T1Client.ONNorthernEnergyCredit[4]);
        }

        public static void CalcNSALTC(T12011Client T1Client, bool IsNS, bool PartlyEligible, int DependantCount)
        {
            if (IsNS && PartlyEligible)
            {
                T1Client.GST.R[102] = TaxConstants.GSTNSCreditbase;
                T1Client.GST.R[103] = DependantCount;
                T1Client.GST.R[104] = TaxConstants.GSTNSDependantCreditBase;
                T1Client.GST.R[105] = T1Client.GST.R[103] * T1Client.GST.R[104];
                T1Client.GST.R[106] = T1Client.GST.NCSum(102, 105);
                T1Client.GST.R[107] = T1Client.GST.R[17];
                T1Client.GST.R[108] = TaxConstants.GSTNSBaseAmount;
                T1Client.GST.R[109] = MathUtil.CFindPos(T1Client.GST.R[107] - T1Client.GST.R[108]);
                // The base credit plus dependants is reduced by the rate on income over the base,
                // then floored at zero.
                T1Client.GST.R[110] = MathUtil.CDollar(T1Client.GST.R[109] * TaxConstants.GSTNSReductionRate);
                T1Client.GST.R[111] = MathUtil.CFindPos(T1Client.GST.R[106] - T1Client.GST.R[110]);
            }
            else
            {
                T1Client.GST.ClearReals(new int[] { 102, 103, 104, 105, 106, 107, 108, 109, 110, 111 });
            }


        }
        /// <summary>
        /// The month is shifted to count within the July-to-June benefit year; for example 3
        /// becomes 9 and 8 becomes 2.
        /// </summary>
        public static decimal CalcChildTaxBenefit_CalcBenefit(decimal cutoffAge, decimal age, decimal benefit1, decimal alberta1, decimal alberta2, UInt16 month)
        {
            if (month < 7)
            {
                month += 6;
            }
            else
            {
                month -= 6;
            }

            decimal temp;

            if (age >= cutoffAge)
            {
                // At the cutoff age, benefit and the first Alberta amount apply for the shifted
                // months and the second Alberta amount applies for the rest of the 12.
                temp = benefit1 * month + alberta1 * month + alberta2 * Math.Abs(month - 12);
            }
            else
            {
                temp = (benefit1 + alberta1) * 12; //do this separately
            }

            // Adding 0.5 before truncating rounds halves up for positive amounts; for example 10.5
            // gives 11.
            return Decimal.Truncate(temp + 0.5M);

        }
    }
}
