using System;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // The non-refundable credits and tax credits that reach Schedule 1 and the 428, through the module's own
    // calculation as the host runs it. Each return is an Alberta one (unless said) with a T4 of 55,000: CPP 1,900,
    // EI 900 (839.97 allowed), tax deducted 7,500; alone it gives 420 = 6,911.91 and 428 = 3,497.80. Figures from
    // 2012's federal amounts (15%) and Alberta's (10%).
    public class CreditsTests
    {
        private static TGPFile Base(byte province = 2)
        {
            var file = NewReturn(province, 55000m, 7500m);
            TSingleGroup slip = ((T12012Client)file.GPClient).T4Table[0];
            Enter(slip, 2, 1900m); Enter(slip, 4, 900m);
            return file;
        }

        [Fact]
        public void SpouseAmountIsTheBaseLessTheSpousesNetIncome()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            // Married (B10 = 1), the spouse files elsewhere with a net income of 3,000.
            Enter(c.T1Info, 10, (byte)1);
            Enter(c.T1Info, 2, 3000m);
            Enter(c.T1Info, 1, new TDateTime(new DateTime(1976, 1, 1)));
            file.Calculate();
            // 303: 10,822 less 3,000; 420 less 15% of it; 428 less 10% of Alberta's 17,282 less 3,000.
            Assert.Equal(new[] { 1m, 7822m, 5738.61m, 2069.60m }, new[] { c.T1.B[3], c.Schedule1[98], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void EligibleDependantAmountForTheChildOfADivorcedParent()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            // Divorced (B10 = 4), a daughter born 2005 living with her (B0), claimed as eligible dependant (B2), no income.
            Enter(c.T1Info, 10, (byte)4);
            TSingleGroup daughter = c.T1DependantTable.GetBlank();
            Enter(daughter, 2, "Emma");
            Enter(daughter, 1, new TDateTime(new DateTime(2005, 4, 1)));
            Enter(daughter, 0, (byte)1); Enter(daughter, 1, (byte)T12012Client.TDependantType.dtDaughter); Enter(daughter, 2, (byte)1);
            file.Calculate();
            // 305 (Schedule 5 line 21): 10,822 (Schedule 5 line 47); 420 less 15% of it; 428 less 10% of Alberta's 17,282.
            Assert.Equal(new[] { 10822m, 10822m, 5288.61m, 1769.60m }, new[] { c.Schedule5[21], c.Schedule1[99], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void DisabilityAmountTransferredFromADependant()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            TSingleGroup row = c.T1DisabilityTransferTable.GetBlank();
            Enter(row, 1, 7341m); Enter(row, 2, 7341m);
            file.Calculate();
            // 318: the claim as entered, 7,341; 420 less 15% of it.
            Assert.Equal(new[] { 7341m, 5810.76m }, new[] { c.Schedule1[107], c.T1[310] });
        }

        [Fact]
        public void DisabilityAmountOfADisabledSpouseGoesToTheClient()
        {
            var file = Base(5);
            var c = (T12012Client)file.GPClient;
            // Married (B10 = 1) in Ontario; the spouse files here with a T4 of 6,000 and is disabled (T1Info B0).
            file.AddSpouse();
            var spouse = (T12012Client)file.GPSpouse;
            Enter(spouse.T1Info, 1, "193456787"); Enter(spouse.T1Info, 3, "Paul"); Enter(spouse.T1Info, 11, (byte)5);
            Enter(spouse.T1Info, 3, new TDateTime(new DateTime(1977, 5, 5)));
            TSingleGroup slip = spouse.T4Table.GetBlank();
            Enter(slip, 0, (byte)5); Enter(slip, 1, 6000m);
            Enter(c.T1Info, 10, (byte)1); Enter(spouse.T1Info, 0, (byte)1);
            file.Couple();
            file.Calculate();
            // Schedule 2: the spouse's disability amount (316), 7,546, none of it needed by the spouse. 420: 6,188.61 (with
            // the spouse amount, 10,822 less 6,000) less 15% of it; 428: 3,279.26 less 5.05% of Ontario's 7,598 (5864).
            Assert.Equal(new[] { 7546m, 5056.71m, 2895.56m }, new[] { c.Schedule2[32], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void InterestOnStudentLoansIsClaimedFederallyAndAsAlbertaLine5852()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            Enter(c.T1StudentTable.GetBlank(), 0, 500m);
            file.Calculate();
            // 319: all 500 paid this year is claimed; 420 less 75, 428 less 50.
            Assert.Equal(new[] { 500m, 500m, 500m, 6836.91m, 3447.80m },
                new[] { c.T1Student[3], c.Schedule1[108], c.AB428NRTC[23], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void TuitionAndEducationAmountsFromTheT2202ASlip()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            TSingleGroup slip = c.T2202ATable.GetBlank();
            Enter(slip, 0, 4000m); Enter(slip, 2, 8m);
            file.Calculate();
            // Schedule 11: tuition 4,000 (320) and 8 full-time months (322); 323 = 4,000 + 8 x 400 + 8 x 65, all claimed,
            // nothing left to carry forward. Alberta 5856: 4,000 + 8 x 672. 420 less 15% of 7,720, 428 less 10% of 9,376.
            Assert.Equal(new[] { 4000m, 8m, 7720m, 0m, 9376m, 5753.91m, 2560.20m },
                new[] { c.Schedule11[1], c.Schedule11[3], c.Schedule1[109], c.Schedule11[16], c.AB428NRTC[24], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void DividendTaxCreditOnEligibleDividends()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            TSingleGroup row = c.Schedule4TaxableDividendsTable.GetBlank();
            Enter(row, 0, "Bank shares"); Enter(row, 0, 1410m);
            file.Calculate();
            // 425: 15.0198% of the 1,410 taxable amount; 420: 6,911.91 + 15% of 1,410 less the credit.
            Assert.Equal(new[] { 211.78m, 7010.33m }, new[] { c.Schedule1[11], c.T1[310] });
        }

        [Fact]
        public void ForeignTaxCreditIsTheLesserOfTheTaxPaidAndTheFederalLimit()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            TSingleGroup income = c.Schedule4ForeignInvestmentIncomeTable.GetBlank();
            Enter(income, 0, "US bonds"); Enter(income, 0, 2000m);
            // The country's T1FTC copy, added with its T2209 and T2036 copies (one combination).
            TSingleGroup ftc = c.T1FTC[c.T1FTC.AddCombination(FieldFlags.None)];
            Enter(ftc, 0, "United States"); Enter(ftc, 0, 2000m); Enter(ftc, 45, 300m);
            file.Calculate();
            // 405: basic federal tax 7,351.91 x 2,000 / 57,000 = 257.96 (less than the 300 paid); Alberta's credit the
            // 42.04 left of the 300 (under its limit of 2,000 / 57,000 of its tax).
            Assert.Equal(new[] { 257.96m, 7093.95m, 42.04m, 3655.76m }, new[] { c.Schedule1[30], c.T1[310], c.AB428[15], c.T1[313] });
        }

        [Fact]
        public void OntarioAdoptionAmountReachesThe428()
        {
            var file = Base(5);
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            decimal tax = c.T1[313];
            Enter(c.T1OtherCreditsAdoptionExpenses.GetBlank(), 0, "Child");
            Enter(c.T1OtherCredits, 70, 5000m);
            file.Calculate();
            // 5833: the 5,000 of expenses; 428 less Ontario's 5.05% of it.
            Assert.Equal(new[] { 5000m, tax - 252.50m }, new[] { c.ON428NRTC[28], c.T1[313] });
        }
    
        [Fact]
        public void PoliticalContributionsTakeTheFirst400At75Percent()
        {
            var file = Base();
            var c = (T12012Client)file.GPClient;
            Enter(c.T1OtherCredits, 41, 400m);
            file.Calculate();
            // 410: 75% of 400; 420 less it.
            Assert.Equal(new[] { 300m, 6611.91m }, new[] { c.Schedule1[122], c.T1[310] });
        }
    }
}
