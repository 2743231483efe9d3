using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Engine.Group;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // Job: a new return calculated from entered data, as the host runs it: the module (licence checks on) makes the
    // file, the editor enters the fields (flagged as the user's), the module calculates. Figures from 2011's rates.
    public class CalculationTests
    {
        [Fact]
        public void OntarioReturnGivesFederalAndProvincialTaxAndBalanceOwing()
        {
            var file = NewReturn(5, 52000m, 9000m, cpp: 2217.60m, ei: 786.76m);
            file.Calculate();
            var t1 = ((T12011Client)file.GPClient).T1;
            Assert.Equal(new[] { 52000m, 52000m, 52000m }, new[] { t1[100], t1[120], t1[133] });   // 150, 236, 260
            // 420: 6,232 on 41,544 + 22% of 10,456 = 8,532.32, less 15% of (10,527 + 2,217.60 + 786.76 + 1,065) = 2,189.45.
            Assert.Equal(6342.87m, t1[310]);
            // 428: 1,908 on 37,774 + 9.15% of 14,226 = 3,209.68, less 5.05% of (9,104 + 2,217.60 + 786.76) = 611.47,
            // plus the Ontario health premium at 52,000 (600).
            Assert.Equal(3198.21m, t1[313]);
            Assert.Equal(9541.08m, t1[314]);                                                            // 435
            Assert.Equal(new[] { 9000m, 9000m }, new[] { t1[315], t1[327] });                           // 437, 482
            Assert.Equal(new[] { 0m, 541.08m }, new[] { t1[350], t1[351] });                            // 484, 485
        }

        [Fact]
        public void QuebecReturnGivesTheAbatementRefundAndTheTP1()
        {
            var file = NewReturn(6, 45000m, 5000m, ei: 623.22m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T4Table[0], 3, 2054.25m);   // QPP
            file.Calculate();
            Assert.Equal(0, c.TP1Calc.B[2]);   // no TP1 licence: the TP1 is skipped
            // From behind the licence check: Quebec mode, then T1Calculate's passes after setup, in its order.
            c.TP1Calc.B[2] = 2;
            foreach (uint pass in new uint[] { 2, 4, 8, 16 })
                T12011Client.T1Calculate((T12011File)file, pass, file.FamilyFileList(ProFileTL.File.FamilyFileOrder.ffoDescending), true);
            // 420: 6,232 + 22% of 3,456 = 6,992.32 less 15% of (10,527 + 2,054.25 + 623.22 at Quebec's EI rate + 1,065);
            // 440: 16.5% of it; 484: 5,000 + 800.56 - 4,851.90.
            Assert.Equal(new[] { 4851.90m, 800.56m, 948.66m, 0m }, new[] { c.T1[310], c.T1[318], c.T1[350], c.T1[351] });
            // TP1 199, 275 and 299: less the deduction for workers (6%, at most 1,045).
            Assert.Equal(new[] { 45000m, 43955m, 43955m }, new[] { c.TP1[33], c.TP1[68], c.TP1[85] });
            // 432: 16% of 39,060 + 20% of 4,895 = 7,228.60 less 20% of 10,640. 450: plus the drug insurance premium
            // (its 2011 ceiling, 581.50) and the health contribution (100). No work premium at this family income.
            Assert.Equal(new[] { 5100.60m, 5782.10m, 0m }, new[] { c.TP1[160], c.TP1[168], c.TP1ScheduleP[55] });
            Assert.Equal(new[] { 0m, 5782.10m }, new[] { c.TP1[193], c.TP1[197] });                     // 478, 479
        }

        [Fact]
        public void ContributionsAboveTheYearsMaximumComeBackAsOverpayments()
        {
            // Two employers, 60,000 in all: each deducts on its own part, above the 2,217.60 CPP and 786.76 EI maximums.
            var file = NewReturn(5, 40000m, cpp: 1806.75m, ei: 712m);
            var c = (T12011Client)file.GPClient;
            TSingleGroup second = c.T4Table.GetBlank();
            Enter(second, 0, (byte)5); Enter(second, 1, 20000m); Enter(second, 2, 816.75m); Enter(second, 4, 356m);
            file.Calculate();
            Assert.Equal(new[] { 2217.60m, 786.76m }, new[] { c.Schedule1[101], c.Schedule1[103] });   // 308, 312
            Assert.Equal(new[] { 405.90m, 281.24m }, new[] { c.T1[319], c.T1[320] });                   // 448, 450
        }
    }
}
