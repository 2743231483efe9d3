using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;

namespace Tests.T12012
{
    // Job: a new 2012 return calculated from entered data, as the host runs it: the module (licence checks on) makes
    // the file, the editor enters the fields (flagged as the user's), the module calculates. Figures from 2012's rates.
    public class CalculationTests
    {
        [Fact]
        public void OntarioReturnGivesFederalTaxAndTheBalance()
        {
            var file = (TGPFile)new T12012Module().CreateGPFile(false, false);
            var c = (T12012Client)file.GPClient;
            c.T1Info.B[11] = 5; c.T1Info.BF[11] |= GlobalFieldFlagType.fAllUser;
            TSingleGroup slip = c.T4Table.GetBlank();
            slip.B[0] = 5; slip.BF[0] |= GlobalFieldFlagType.fAllUser;            // province of employment
            slip.R[1] = 52000m; slip.RF[1] |= GlobalFieldFlagType.fAllUser;       // box 14
            slip.R[6] = 9000m; slip.RF[6] |= GlobalFieldFlagType.fAllUser;        // tax deducted
            file.Calculate();
            var t1 = c.T1;
            Assert.Equal(new[] { 52000m, 52000m, 52000m }, new[] { t1[100], t1[120], t1[133] });   // 150, 236, 260
            // 420: 6,406 on 42,707 + 22% of 9,293 = 8,450.46, less 15% of (10,822 + 1,095) = 1,787.55.
            Assert.Equal(6662.91m, t1[310]);
            Assert.Equal(t1[310] + t1[313], t1[314]);                                                // 435 = 420 + 428
            Assert.Equal(new[] { 9000m, 9000m }, new[] { t1[315], t1[327] });                        // 437, 482
            Assert.Equal(t1[314] - 9000m, t1[351] - t1[350]);                                       // 485 or 484
        }
    }
}
