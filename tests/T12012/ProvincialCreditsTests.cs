using System;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // The provincial credits that reach the 428 or line 479, through the module's own calculation as the host runs it:
    // the module makes the file, the editor enters the fields (flagged as the user's), the module calculates. Figures
    // from 2012's provincial tables and constants (the 2011 module's NextYearTaxConstants, as CurrentYearTaxConstants
    // copies them). Where a credit follows an entry, the return is calculated once without it and once with it, so the
    // figure is the credit's own.
    public class ProvincialCreditsTests
    {
        // The return calculated, then again after the entries; its line 428 (T1 313) before them.
        private static decimal CalculateBeforeAndAfter(TGPFile file, Action<T12012Client> entries)
        {
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            decimal before = c.T1[313];
            entries(c);
            file.Calculate();
            return before;
        }

        [Fact]
        public void SaskatchewanSeniorSupplementaryAndDependentChildAmounts()
        {
            // A Saskatchewan resident with 70,000 of employment income (the SK age amount all clawed back) turns 67,
            // with a daughter of 7 living with her (not claimed as an eligible dependant).
            var file = NewReturn(3, 70000m);
            var before = CalculateBeforeAndAfter(file, c =>
            {
                Enter(c.T1Info, 3, new TDateTime(new DateTime(1945, 2, 1)));
                TSingleGroup child = c.T1DependantTable.GetBlank();
                Enter(child, 1, new TDateTime(new DateTime(2005, 4, 1)));
                Enter(child, 0, (byte)1); Enter(child, 1, (byte)T12012Client.TDependantType.dtDaughter);
            });
            var client = (T12012Client)file.GPClient;
            // 5821: 5,668 for the child under 18; 5822: 1,202 at 65 or older; 428 less 11% of their 6,870.
            Assert.Equal(new[] { 5668m, 1202m }, new[] { client.SK428NRTC[14], client.SK428NRTC[15] });
            Assert.Equal(before - 755.70m, client.T1[313]);
        }

        [Fact]
        public void ManitobaFamilyTaxBenefitIsACreditAmount()
        {
            // A Manitoba resident with 14,000 of employment income; the benefit needs no entry, so the 428 is worked
            // out whole: the tax and the credits at the 10.8% rate.
            var file = NewReturn(4, 14000m);
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            // MB428-A: the 2,065 basic amount less 9% of the 14,000 net income (1,260): 805, on 6147 (MB428NRTC 60).
            Assert.Equal(new[] { 2065m, 1260m, 805m, 805m },
                new[] { c.MB428[86], c.MB428[87], c.MB428[88], c.MB428NRTC[60] });
            // 428: 10.8% of 14,000 (1,512) less 10.8% of the 8,634 basic amount and the 805 (1,019.41).
            Assert.Equal(492.59m, c.T1[313]);
        }

        [Fact]
        public void NovaScotiaPoliticalContributionCredit()
        {
            // A Nova Scotia resident with 55,000 of employment income gives 500 to a provincial party (NS428 line 119).
            var file = NewReturn(8, 55000m);
            var before = CalculateBeforeAndAfter(file, c => Enter(c.NS428, 119, 500m));
            var client = (T12012Client)file.GPClient;
            // 75% of the first 100 and 50% of the next 400: 275, off the 428.
            Assert.Equal(275m, client.NS428[120]);
            Assert.Equal(before - 275m, client.T1[313]);
        }

        [Fact]
        public void NorthwestTerritoriesCostOfLivingCreditIsLine479()
        {
            var file = NewReturn(12, 55000m);
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            // NT479 line 6: 762 on the first 48,000 of the 55,000 adjusted net income and 1% of the 7,000 above: 832,
            // line 479, and with no tax deducted the whole of the total credits (482).
            Assert.Equal(new[] { 832m, 832m, 832m }, new[] { c.NT479[6], c.T1[326], c.T1[327] });
        }

        [Fact]
        public void NunavutCostOfLivingCreditIsLine479()
        {
            var file = NewReturn(17, 55000m);
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            // NU479: 2% of the 55,000 adjusted net income (line 5), under the 1,200 maximum: 1,100 on line 6 and 479.
            Assert.Equal(new[] { 55000m, 1100m, 1100m }, new[] { c.NU479[5], c.NU479[6], c.T1[326] });
        }

        [Fact]
        public void ProvincialSpouseAmountFromTheProvincesOwnBase()
        {
            // A Saskatchewan resident with 55,000 of employment income marries (T1Info B10) a spouse with 12,000 of net
            // income (T1Info 2) who files elsewhere: above the federal base (10,822), below Saskatchewan's (16,437).
            var file = NewReturn(3, 55000m);
            var before = CalculateBeforeAndAfter(file, c =>
            {
                Enter(c.T1Info, 10, (byte)1);
                Enter(c.T1Info, 2, 12000m);
            });
            var client = (T12012Client)file.GPClient;
            // 5812: 16,437 less 12,000; 428 less 11% of 4,437.
            Assert.Equal(4437m, client.SK428NRTC[5]);
            Assert.Equal(before - 488.07m, client.T1[313]);
        }

        [Fact]
        public void SpouseTransfersProvincialTuitionToTheClient()
        {
            // An Ontario couple: the client with 55,000 of employment income, the spouse with 6,000, who then enters a
            // T2202A of 6,000 tuition and 8 full-time months (10,048 at Ontario's 506 a month) and needs none of it.
            var file = NewReturn(5, 55000m);
            file.AddSpouse();
            var spouse = (T12012Client)file.GPSpouse;
            Enter(spouse.T1Info, 1, "193456787"); Enter(spouse.T1Info, 3, "Marie"); Enter(spouse.T1Info, 11, (byte)5);
            Enter(spouse.T4Table.GetBlank(), 1, 6000m);
            Enter(((T12012Client)file.GPClient).T1Info, 10, (byte)1); Enter(spouse.T1Info, 10, (byte)1);
            file.Couple();
            var before = CalculateBeforeAndAfter(file, c =>
            {
                TSingleGroup slip = spouse.T2202ATable.GetBlank();
                Enter(slip, 0, 6000m); Enter(slip, 2, 8m);
            });
            var client = (T12012Client)file.GPClient;
            // ONS11 18: Ontario's 6,503 maximum goes across; the 3,545 left carries forward (16). The client's 428 drops
            // by 5.05% of it, 328.40, and the cent the credits' total rounds to.
            Assert.Equal(new[] { 6503m, 3545m }, new[] { spouse.ONS11[18], spouse.ONS11[16] });
            Assert.Equal(before - 328.41m, client.T1[313]);
        }
    }
}
