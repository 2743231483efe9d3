using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // The federal steps joined into the 2011 calculation, through the module's own calculation as the host runs it:
    // the module makes the file, the editor enters the fields (flagged as the user's), the module calculates.
    // Figures from 2011's federal amounts and rates. Each return is an Ontario one with a T4 of 52,000 (unless said):
    // CPP 2,217.60, EI 786.76, tax deducted 9,000.
    public class FederalStepsTests
    {
        [Fact]
        public void CaregiverAndInfirmDependantAmountsLessTheDependantsIncome()
        {
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            // The father, 71, living with her (B 0), net income 16,000: the caregiver amount (315).
            TSingleGroup father = c.T1DependantTable.GetBlank();
            Enter(father, 1, new TDateTime(new DateTime(1940, 3, 1))); Enter(father, 2, 16000m);
            Enter(father, 0, (byte)1); Enter(father, 1, (byte)T12011Client.TDependantType.dtFather);
            // A brother, 30, infirm (B 4), not living with her, net income 8,000: the infirm dependant amount (306).
            TSingleGroup brother = c.T1DependantTable.GetBlank();
            Enter(brother, 1, new TDateTime(new DateTime(1981, 6, 1))); Enter(brother, 2, 8000m);
            Enter(brother, 1, (byte)T12011Client.TDependantType.dtBrother); Enter(brother, 4, (byte)1);
            file.Calculate();
            // 315: 18,906 (the 4,282 maximum above the 14,624 threshold) less 16,000; 306: 10,358 (4,282 above 6,076)
            // less 8,000.
            Assert.Equal(new[] { 2906m, 2358m }, new[] { c.Schedule1[105], c.Schedule1[100] });
            // 420: 6,342.87 on the T4 alone (CalculationTests) less 15% of 5,264.
            Assert.Equal(5553.27m, c.T1[310]);
        }

        [Fact]
        public void BusinessInvestmentLossIsWorkedFromItsTableAndHalfIsDeducted()
        {
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            // One loss: 10,000 and 500 (4, 5) less 2,000 (3).
            TSingleGroup loss = c.T1ABILTable.GetBlank();
            Enter(loss, 4, 10000m); Enter(loss, 5, 500m); Enter(loss, 3, 2000m);
            file.Calculate();
            // 228: 8,500; 217: half of it; 236: 52,000 less 4,250.
            Assert.Equal(new[] { 8500m, 4250m, 47750m }, new[] { c.T1[109], c.T1[110], c.T1[120] });
        }

        [Fact]
        public void EIOnSelfEmploymentEarningsUpToTheRoomTheT4Leaves()
        {
            // 30,000 of salary (insurable earnings, T4 24) and a business netting 30,000 (T2125 line 8000).
            var file = NewReturn(5, 30000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            TSingleGroup business = c.T2125[c.T2125.AddCombination(FieldFlags.None)];
            business.S[3] = "Martin Consulting";
            Enter(business, 5, 30000m);
            file.Calculate();
            decimal payable = c.T1[314];
            Assert.Equal(0m, c.T1[8]);    // not opted in
            Enter(c.Schedule13, 0, (byte)1);
            file.Calculate();
            // 430: 1.78% of the 14,200 left of the 44,200 maximum insurable earnings; 435 takes it.
            Assert.Equal(252.76m, c.T1[8]);
            Assert.Equal(payable + 252.76m, c.T1[314]);
        }

        [Fact]
        public void NetCapitalLossesAppliedComeOffTheBalanceCarriedForward()
        {
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            // 5,000 of net capital losses carried in (after 2000, 1:1), 2,000 of them applied this year.
            Enter(c.T1NetCapitalLosses, 1, 5000m);
            Enter(c.T1NetCapitalLosses, 66, 2000m);
            file.Calculate();
            // Applied: 2,000; left for next year: 3,000, on the chart and in the carry-forward balances.
            Assert.Equal(new[] { 2000m, 3000m, 3000m }, new[] { c.T1NetCapitalLosses[15], c.T1NetCapitalLosses[25], c.EndingCF[3] });
        }

        [Fact]
        public void BusinessInvestmentLossCarriedForwardCountsAsOneBalance()
        {
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            file.Calculate();
            decimal count = c.EndingCF[0];
            // A T1139 with 5,000 carried forward (field 21): slot 10 of the ending balances holds it, and the count of
            // balances carried forward grows by one, not by the amount.
            Enter(c.T1139[0], 21, 5000m);
            file.Calculate();
            Assert.Equal(new[] { 5000m, count + 1 }, new[] { c.EndingCF[10], c.EndingCF[0] });
        }

        [Fact]
        public void ReturnWithoutItsPostalCodeGetsNoBarCode()
        {
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            file.Calculate();
            int[] errors = new int[0];
            string barcode = string.Empty;
            c.BuildRTURecord(ref errors, false, ref barcode, true, false, false, null, null);
            Assert.Equal(string.Empty, barcode);
            Enter(c.T1Info, 10, "K1A 0B1");
            file.Calculate();
            c.BuildRTURecord(ref errors, false, ref barcode, true, false, false, null, null);
            // The bar code: its length, the record type (01) and the year, ... and line 150 among its lines.
            Assert.Matches(@"^\d{4}012011", barcode);
            Assert.Contains("-15052000-", barcode);
        }

        [Fact]
        public void PrincipalResidenceWorksheetWithoutItsT2091IsLeftAlone()
        {
            // A principal residence worksheet (T2091WS) with proceeds of 150,000 (7) over an adjusted cost base of
            // 100,000 (10), and no T2091 for it: the return is calculated all the same and no T2091 is made.
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T2091WS[0], 7, 150000m); Enter(c.T2091WS[0], 10, 100000m);
            file.Calculate();
            Assert.Equal(0, c.T2091.CopyCount);
            // Its T2091 entered (3 years designated, 1; 10 years owned, 4) and a second worksheet with no T2091 of its
            // own: the first is worked (the gain 100,000 less the 40,000 over 110% of it, 60,000, less 60,000 x 4 / 10:
            // 36,000 (27)) and no second T2091 is made.
            Enter(c.T2091[0], 1, 3m); Enter(c.T2091[0], 4, 10m);
            Enter(c.T2091WS[1], 7, 1000m);
            file.Calculate();
            Assert.Equal(1, c.T2091.CopyCount);
            Assert.Equal(36000m, c.T2091WS[0][27]);
        }
    }
}
