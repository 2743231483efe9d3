using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // The deductions typed on their schedules, through the module's own calculation as the host runs it: the module
    // makes the file, the editor enters the fields (flagged as the user's), the module calculates. Each return is an
    // Alberta one with a T4 of 55,000 (unless said): total income (150) 55,000, so net income (236) is 55,000 less
    // the deduction and taxable income (260) 236 less the deductions after it.
    public class DeductionsTests
    {
        [Fact]
        public void RRSPContributionsLessTheHBPRepaymentAreDeductedUpToTheLimit()
        {
            var file = NewReturn(2, 55000m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1RRSPDeduction, 45, 10000m);                   // deduction limit
            Enter(c.T1RRSPContributionTable.GetBlank(), 1, 12000m); // one contribution
            Enter(c.T1RRSPDeduction, 56, 1000m);                    // of it, a Home Buyers' Plan repayment
            Enter(c.T1RRSPDeduction, 44, 2000m);                    // a transfer
            file.Calculate();
            // Schedule 7: 245 = 12,000, 246 = 1,000; 11,000 left, deducted up to the 10,000 limit (6); 1,000 unused
            // (9); 240 = 2,000. 208 = 10,000 + 2,000; 236 = 55,000 - 12,000.
            Assert.Equal(new[] { 12000m, 1000m, 10000m, 1000m, 2000m }, new[] { c.Schedule7[11], c.Schedule7[12], c.Schedule7[6], c.Schedule7[9], c.Schedule7[7] });
            Assert.Equal(new[] { 12000m, 43000m }, new[] { c.T1[104], c.T1[120] });
        }

        [Fact]
        public void UnionDuesPaidOutsideAT4AreDeducted()
        {
            var file = NewReturn(2, 55000m);
            var c = (T12011Client)file.GPClient;
            TSingleGroup dues = c.T1OtherDedUnionDuesTable.GetBlank();
            Enter(dues, 0, "Local 42 dues"); Enter(dues, 0, 600m);
            file.Calculate();
            // 212: the 600 of the table (no T4 box 44); 236 = 55,000 - 600.
            Assert.Equal(new[] { 600m, 54400m }, new[] { c.T1[106], c.T1[120] });
        }

        [Fact]
        public void DisabilitySupportsExpensesLessReimbursementsAreDeducted()
        {
            var file = NewReturn(2, 55000m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1Info, 0, (byte)1);        // disabled
            Enter(c.T929, 1, 3500m);            // T929 line 1: expenses
            Enter(c.T929, 2, 500m);             // line 2: reimbursed
            file.Calculate();
            // Line 3: 3,500 - 500; 215: line 3, well under the 55,000 earned; 236 = 55,000 - 3,000.
            Assert.Equal(new[] { 3000m, 3000m, 52000m }, new[] { c.T929[3], c.T1[108], c.T1[120] });
        }

        [Fact]
        public void MovingExpensesCarriedInAreDeductedUpToTheIncomeAndTheRestCarried()
        {
            var file = NewReturn(2, 1500m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1M[c.T1M.AddCombination(FieldFlags.None)], 35, 2000m);   // unused moving expenses of last year
            file.Calculate();
            // 219: the 2,000 up to the 1,500 of employment income; 500 carried forward (40); 236 = 0.
            Assert.Equal(new[] { 1500m, 500m, 0m }, new[] { c.T1[111], c.T1M[0][40], c.T1[120] });
        }

        [Fact]
        public void NorthernResidentsDeductionFromTheDaysInZoneA()
        {
            var file = NewReturn(2, 55000m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T2222, 30, 365m);   // days in zone A
            Enter(c.T2222, 35, 500m);   // board and lodging benefits not taxed
            file.Calculate();
            // 365 days at 8.25 = 3,011.25 (34), less 500; up to 20% of net income (11,000): 255 = 2,511.25;
            // 260 = 55,000 - 2,511.25.
            Assert.Equal(new[] { 3011.25m, 2511.25m, 52488.75m }, new[] { c.T2222[34], c.T1[130], c.T1[133] });
        }

        [Fact]
        public void LossesOfOtherYearsAppliedComeOffTaxableIncome()
        {
            var file = NewReturn(2, 55000m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1NonCapitalLosses, 1, 10000m);    // non-capital losses of other years
            Enter(c.T1NonCapitalLosses, 2, 4000m);     // applied this year
            Enter(c.T1NetCapitalLosses, 1, 5000m);     // net capital losses after 2000
            Enter(c.T1NetCapitalLosses, 66, 2000m);    // applied this year
            file.Calculate();
            // 252: the 4,000 applied (also the e-file's 252); 253: none, with no taxable capital gains (127) to take
            // it; 260 = 55,000 - 4,000.
            Assert.Equal(new[] { 4000m, 4000m, 0m, 51000m }, new[] { c.T1[127], c.T1EFILE[63], c.T1[128], c.T1[133] });
        }
    }
}
