using Intuit.Tax.Canada.T12012.Client;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // The Manitoba credits (MB479) on line 479, through the module's own calculation as the host runs it: the module
    // makes the file, the editor enters the fields (flagged as the user's), the module calculates. Figures from 2012's
    // MBT1C constants (the 2011 module's NextYearTaxConstants, as 2011's). Each return is a single Manitoba resident
    // with a T4 of 14,000.
    public class MB479Tests
    {
        [Fact]
        public void PersonalTaxCreditIsTheBasicCreditLessOnePercentOfFamilyNetIncome()
        {
            var file = NewReturn(4, 14000m);
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            // The 195 basic credit (MB479 71) less 1% of the family's net income of 14,000 (3, 72): 55, on line 479.
            Assert.Equal(new[] { 14000m, 195m, 140m, 55m }, new[] { c.MB479[3], c.MB479[71], c.MB479[72], c.MB479[73] });
            Assert.Equal(55m, c.T1[326]);
        }

        [Fact]
        public void EducationPropertyTaxCreditFromTheOccupancyCostLessTheAdvance()
        {
            var file = NewReturn(4, 14000m);
            var c = (T12012Client)file.GPClient;
            // Rent of 3,000 (MB479 40), school tax of 100 (42), an advance of 50 on the property tax statement (24).
            Enter(c.MB479, 40, 3000m); Enter(c.MB479, 42, 100m); Enter(c.MB479, 24, 50m);
            file.Calculate();
            // Occupancy cost: 20% of the rent (600) plus 100 = 700, under the 950 basic credit; less the 250 base
            // amount, 450; less the advance, 400. Line 479: the 55 personal tax credit and the 400.
            Assert.Equal(new[] { 700m, 450m, 400m }, new[] { c.MB479[43], c.MB479[44], c.MB479[45] });
            Assert.Equal(455m, c.T1[326]);
        }
    }
}
