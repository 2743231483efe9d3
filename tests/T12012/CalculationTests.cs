using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // Job: a new 2012 return calculated from entered data, as the host runs it: the module (licence checks on) makes
    // the file, the editor enters the fields (flagged as the user's), the module calculates. Figures from 2012's rates.
    public class CalculationTests
    {
        [Fact]
        public void SaskatchewanTaxAboveTheFirstBracketStartsFromTheTaxAtItsBound()
        {
            // 60,000 of taxable income: 11% of the first 42,065 (4,627) and 13% of the 17,935 above it (2,331.55).
            var file = NewReturn(3, 60000m);
            file.Calculate();
            var c = (T12012Client)file.GPClient;
            Assert.Equal(new[] { 60000m, 6958.55m }, new[] { c.SK428[1], c.SK428[38] });
        }

        [Fact]
        public void OntarioReturnGivesFederalTaxAndTheBalance()
        {
            var file = NewReturn(5, 52000m, 9000m);
            file.Calculate();
            var t1 = ((T12012Client)file.GPClient).T1;
            Assert.Equal(new[] { 52000m, 52000m, 52000m }, new[] { t1[100], t1[120], t1[133] });   // 150, 236, 260
            // 420: 6,406 on 42,707 + 22% of 9,293 = 8,450.46, less 15% of (10,822 + 1,095) = 1,787.55.
            Assert.Equal(6662.91m, t1[310]);
            Assert.Equal(t1[310] + t1[313], t1[314]);                                                // 435 = 420 + 428
            Assert.Equal(new[] { 9000m, 9000m }, new[] { t1[315], t1[327] });                        // 437, 482
            Assert.Equal(t1[314] - 9000m, t1[351] - t1[350]);                                       // 485 or 484
        }

        [Fact]
        public void QuebecReturnGivesTheAbatementAndTheTP1FromBehindTheLicence()
        {
            var file = NewReturn(6, 45000m, 5000m);
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            Assert.Equal(0, c.TP1Calc.B[2]);   // no TP1 licence: the TP1 is skipped
            // From behind the licence check: Quebec mode, then T1Calculate's passes after setup, in its order.
            c.TP1Calc.B[2] = 2;
            foreach (uint pass in new uint[] { 2, 4, 8, 16 })
                T12012Client.T1Calculate((T12012File)file, pass, file.FamilyFileList(ProFileTL.File.FamilyFileOrder.ffoDescending), true);
            // 420: 6,406 + 22% of 2,293 = 6,910.46 less 1,787.55; 440: the 16.5% Quebec abatement of it.
            Assert.Equal(new[] { 5122.91m, 845.28m }, new[] { c.T1[310], c.T1[318] });
            Assert.Equal(45000m, c.TP1[33]);                                                            // TP1 199
            // TP1 275 and 299: less the deduction for workers (at most 1,075); 432: 16% of 40,100 + 20% of 3,825 = 7,181
            // less 20% of the basic amount 10,925.
            Assert.Equal(new[] { 43925m, 43925m, 4996m }, new[] { c.TP1[68], c.TP1[85], c.TP1[160] });
        }
    }
}
