using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // Income typed on slips and on the capital gains table reaches the return's lines, through the module's own
    // calculation as the host runs it. Each return is an Alberta one with a T4 of 55,000 (line 150 before the slips).
    public class SlipIncomeTests
    {
        [Fact]
        public void T5AndT5013SlipsReachLines120And121ThroughSchedule4()
        {
            var file = NewReturn(2, 55000m, 7500m);
            var c = (T12011Client)file.GPClient;
            // A T5 at the client's 100% (0): box 11 (4) 1,000, box 25 (13) 2,000, interest (5) 300, foreign income (7) 400.
            TSingleGroup t5 = c.T5Table.GetBlank();
            Enter(t5, 0, "Bank"); Enter(t5, 0, 100m);
            Enter(t5, 4, 1000m); Enter(t5, 13, 2000m); Enter(t5, 5, 300m); Enter(t5, 7, 400m);
            // A T5013 held half by another (71), so the client's share (72) is 50%: foreign investment income (1) 1,000.
            TSingleGroup t5013 = c.T5013Table.GetBlank();
            Enter(t5013, 0, "LP"); Enter(t5013, 3, "USA"); Enter(t5013, 71, 50m); Enter(t5013, 1, 1000m);
            file.Calculate();
            // 180: 1,000; 120: 1,000 + 2,000; 121: 300 + 400 + half of 1,000; 150: 55,000 + 3,000 + 1,200.
            Assert.Equal(new[] { 1000m, 3000m, 1200m, 59200m }, new[] { c.T1[18], c.T1[28], c.T1[29], c.T1[100] });
        }

        [Fact]
        public void AnnuitiesT3AndForeignSlipIncomeReachLines115And130()
        {
            var file = NewReturn(2, 55000m, 7500m);
            var c = (T12011Client)file.GPClient;
            // A T5 marked as an annuity (B 0): box 19 (11) 1,000 is pension income, not investment income.
            TSingleGroup t5 = c.T5Table.GetBlank();
            Enter(t5, 0, "Insurer"); Enter(t5, 0, 100m); Enter(t5, 0, (byte)1); Enter(t5, 11, 1000m);
            // A T3 at the client's 100% (19): other income (6) 5,000; a foreign slip: income (5) 1,000, rate blank.
            TSingleGroup t3 = c.T3Table.GetBlank();
            Enter(t3, 0, "Trust"); Enter(t3, 19, 100m); Enter(t3, 6, 5000m);
            TSingleGroup foreign = c.ForeignTable.GetBlank();
            Enter(foreign, 0, "US pension"); Enter(foreign, 2, "USA"); Enter(foreign, 5, 1000m);
            file.Calculate();
            // 115: 1,000; 121: nothing; 130: 5,000 + 1,000; 150: 55,000 + 7,000.
            Assert.Equal(new[] { 1000m, 0m, 6000m, 62000m }, new[] { c.T1[26], c.T1[29], c.T1[36], c.T1[100] });
        }

        [Fact]
        public void CapitalGainsTableAndT5008SlipsReachSchedule3AndLine127()
        {
            var file = NewReturn(2, 55000m, 7500m);
            var c = (T12011Client)file.GPClient;
            // Shares (B 0 = 3) at the client's 50% (1): proceeds (20) 10,000, cost (23) 6,000, outlays (26) 400.
            TSingleGroup shares = c.CapGainsTable.GetBlank();
            Enter(shares, 0, "ABC shares"); Enter(shares, 0, (byte)3); Enter(shares, 1, 50m);
            Enter(shares, 20, 10000m); Enter(shares, 23, 6000m); Enter(shares, 26, 400m);
            // A T5008 for Schedule 3 (B 1) at the client's 100% (8): proceeds (3) 3,000, cost (4) 1,000.
            TSingleGroup t5008 = c.T5008Table.GetBlank();
            Enter(t5008, 0, "Broker"); Enter(t5008, 1, (byte)1); Enter(t5008, 8, 100m); Enter(t5008, 3, 3000m); Enter(t5008, 4, 1000m);
            file.Calculate();
            // 131: 5,000 + 3,000; 132: 5,000 - 3,000 - 200 + 3,000 - 1,000; the total, and 127 (its half).
            Assert.Equal(new[] { 8000m, 3800m, 3800m, 1900m, 56900m },
                new[] { c.Schedule3[30], c.Schedule3[31], c.Schedule3[107], c.T1[33], c.T1[100] });
        }
    }
}
