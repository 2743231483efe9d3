using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // The non-refundable credits and tax credits that reach Schedule 1 and the 428, through the module's own
    // calculation as the host runs it. Each return is an Alberta one (unless said) with a T4 of 55,000: CPP 1,900,
    // EI 900 (786.76 allowed), tax deducted 7,500; alone it gives 420 = 7,050.51 and 428 = 3,533.62. Figures from
    // 2011's federal amounts (15%) and Alberta's (10%).
    public class CreditsTests
    {
        private static TGPFile Base(byte province = 2) => NewReturn(province, 55000m, 7500m, cpp: 1900m, ei: 900m);

        [Fact]
        public void SpouseAmountIsTheBaseLessTheSpousesNetIncome()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            // Married (B10 = 1), the spouse files elsewhere with a net income of 3,000.
            Enter(c.T1Info, 10, (byte)1);
            Enter(c.T1Info, 2, 3000m);
            Enter(c.T1Info, 1, new TDateTime(new DateTime(1976, 1, 1)));
            file.Calculate();
            // 303: 10,527 less 3,000; 420 less 15% of it; 428 less 10% of Alberta's 16,977 less 3,000.
            Assert.Equal(new[] { 1m, 7527m, 5921.46m, 2135.92m }, new[] { c.T1.B[3], c.Schedule1[98], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void EligibleDependantAmountForTheChildOfADivorcedParent()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            // Divorced (B10 = 4), a daughter born 2005 living with her (B0), claimed as eligible dependant (B2), no income.
            Enter(c.T1Info, 10, (byte)4);
            TSingleGroup daughter = c.T1DependantTable.GetBlank();
            Enter(daughter, 2, "Emma");
            Enter(daughter, 1, new TDateTime(new DateTime(2005, 4, 1)));
            Enter(daughter, 0, (byte)1); Enter(daughter, 1, (byte)T12011Client.TDependantType.dtDaughter); Enter(daughter, 2, (byte)1);
            file.Calculate();
            // 305 (Schedule 5 line 21): 10,527; 420 less 15% of it; 428 less 10% of Alberta's 16,977.
            Assert.Equal(new[] { 10527m, 10527m, 5471.46m, 1835.92m }, new[] { c.Schedule5[21], c.Schedule1[99], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void DisabilityAmountTransferredFromADependant()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            TSingleGroup row = c.T1DisabilityTransferTable.GetBlank();
            Enter(row, 1, 7341m); Enter(row, 2, 7341m);
            file.Calculate();
            // 318: the claim, 7,341; 420 less 15% of it.
            Assert.Equal(new[] { 7341m, 5949.36m }, new[] { c.Schedule1[107], c.T1[310] });
        }

        [Fact]
        public void DisabilityAmountOfADisabledSpouseGoesToTheClient()
        {
            var file = Base(5);
            var c = (T12011Client)file.GPClient;
            file.AddSpouse();
            var spouse = (T12011Client)file.GPSpouse;
            // Married to an Ontario spouse with a T4 of 6,000 who is disabled (T1Info B0), filing here.
            Enter(spouse.T1Info, 1, "193456787"); Enter(spouse.T1Info, 3, "Marie"); Enter(spouse.T1Info, 11, (byte)5);
            Enter(spouse.T4Table.GetBlank(), 1, 6000m);
            Enter(c.T1Info, 10, (byte)1); Enter(spouse.T1Info, 10, (byte)1); Enter(spouse.T1Info, 0, (byte)1);
            file.Couple();
            file.Calculate();
            // Schedule 2 line 318: the spouse's 7,341; 420 less 15% of it, 428 less 5.05% of Ontario's 7,355 (5864).
            Assert.Equal(new[] { 7341m, 5270.31m, 2990.92m }, new[] { c.Schedule2[32], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void InterestOnStudentLoansIsClaimedFederallyAndAsAlbertaLine5852()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            Enter(c.T1StudentTable.GetBlank(), 0, 500m);
            file.Calculate();
            // 319: all 500 paid this year is claimed; 420 less 75, 428 less 50.
            Assert.Equal(new[] { 500m, 500m, 500m, 6975.51m, 3483.62m },
                new[] { c.T1Student[3], c.Schedule1[108], c.AB428NRTC[23], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void TuitionAndEducationAmountsFromTheT2202ASlip()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            TSingleGroup slip = c.T2202ATable.GetBlank();
            Enter(slip, 0, 4000m); Enter(slip, 2, 8m);
            file.Calculate();
            // Schedule 11: tuition 4,000 (320) and 8 full-time months (322); 323 = 4,000 + 8 x 400 + 8 x 65, all claimed,
            // nothing left to carry forward. Alberta 5856: 4,000 + 8 x 660. 420 less 15% of 7,720, 428 less 10% of 9,280.
            Assert.Equal(new[] { 4000m, 8m, 7720m, 0m, 9280m, 5892.51m, 2605.62m },
                new[] { c.Schedule11[1], c.Schedule11[3], c.Schedule1[109], c.Schedule11[16], c.AB428NRTC[24], c.T1[310], c.T1[313] });
        }

        [Fact]
        public void DividendTaxCreditOnEligibleDividends()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            TSingleGroup row = c.Schedule4TaxableDividendsTable.GetBlank();
            Enter(row, 0, "Bank shares"); Enter(row, 0, 1410m);
            file.Calculate();
            // 425: 16.4354% of the 1,410 taxable amount; 420: 7,050.51 + 15% of 1,410 less the credit.
            Assert.Equal(new[] { 231.74m, 7128.97m }, new[] { c.Schedule1[11], c.T1[310] });
        }

        [Fact]
        public void ForeignTaxCreditIsTheLesserOfTheTaxPaidAndTheFederalLimit()
        {
            var file = Base();
            var c = (T12011Client)file.GPClient;
            TSingleGroup income = c.Schedule4ForeignInvestmentIncomeTable.GetBlank();
            Enter(income, 0, "US bonds"); Enter(income, 0, 2000m);
            // The country's T1FTC copy, added with its T2209 and T2036 copies (one combination).
            TSingleGroup ftc = c.T1FTC[c.T1FTC.AddCombination(FieldFlags.None)];
            Enter(ftc, 0, "United States"); Enter(ftc, 0, 2000m); Enter(ftc, 45, 300m);
            file.Calculate();
            // 405: basic federal tax 7,490.51 x 2,000 / 57,000 = 262.8249 (less than the 300 paid); Alberta's credit the
            // 37.18 left of the 300 (under its limit of 2,000 / 57,000 of its tax).
            Assert.Equal(new[] { 262.82m, 7227.69m, 37.18m, 3696.44m }, new[] { c.Schedule1[30], c.T1[310], c.AB428[15], c.T1[313] });
        }

        [Fact]
        public void OntarioAdoptionAmountReachesThe428()
        {
            var file = Base(5);
            var c = (T12011Client)file.GPClient;
            file.Calculate();
            decimal tax = c.T1[313];
            Enter(c.T1OtherCreditsAdoptionExpenses.GetBlank(), 0, "Child");
            Enter(c.T1OtherCredits, 70, 5000m);
            file.Calculate();
            // 5833: the 5,000 of expenses; 428 less Ontario's 5.05% of it.
            Assert.Equal(new[] { 5000m, tax - 252.50m }, new[] { c.ON428NRTC[28], c.T1[313] });
        }
    }
}
