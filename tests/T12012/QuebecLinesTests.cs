using System;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // TP1 entries that reach their lines, through the module's own calculation as the host runs it, then
    // from behind the licence check in Quebec mode as QuebecStepsTests does. Figures from 2012's Quebec rates: 16% of
    // taxable income up to 40,100, 20% above; the basic amount 10,925 gives a 2,185 credit (20%); the deduction for
    // workers is 6% of employment income, at most 1,075. Each return is a Quebec resident all year, single unless said.
    public class QuebecLinesTests
    {
        static TGPFile Quebecer(int born, decimal employment = 0m, byte marital = 5)
        {
            var file = (TGPFile)new T12012Module().CreateGPFile(false, false);
            Person((T12012Client)file.GPClient, "046454286", born, employment, marital);
            return file;
        }

        static void Person(T12012Client c, string sin, int born, decimal employment, byte marital)
        {
            Enter(c.T1Info, 1, sin);
            Enter(c.T1Info, 3, "Anne");
            Enter(c.T1Info, 4, "Roy");
            Enter(c.T1Info, 3, new TDateTime(new DateTime(born, 5, 17)));
            Enter(c.T1Info, 10, marital);
            Enter(c.T1Info, 11, (byte)6);
            if (employment == 0m) return;
            TSingleGroup slip = c.T4Table.GetBlank();
            Enter(slip, 0, (byte)6);
            Enter(slip, 1, employment);
        }

        // CalculateTP1 with the spouse, if any, in Quebec mode too.
        static T12012Client Calculate(TGPFile file)
        {
            file.Calculate();
            foreach (var who in new[] { file.GPClient, file.GPSpouse })
                if (who != null) ((T12012Client)who).TP1Calc.B[2] = 2;
            foreach (uint pass in new uint[] { 2, 4, 8, 16 })
                T12012Client.T1Calculate((T12012File)file, pass, file.FamilyFileList(ProFileTL.File.FamilyFileOrder.ffoDescending), true);
            return (T12012Client)file.GPClient;
        }

        [Fact]
        public void MarriedCoupleIsOneHouseholdForScheduleKAndLine431()
        {
            // Married (T1Info B10 1): 60,000 and 8,000 of employment income, net 58,925 and 7,520.
            var file = Quebecer(1970, 60000m, 1);
            file.AddSpouse();
            Person((T12012Client)file.GPSpouse, "193456787", 1972, 8000m, 1);
            var c = Calculate(file);
            // Schedule K: family income 66,445 less the couple's deduction, 23,360.
            Assert.Equal(new[] { 66445m, 23360m }, new[] { c.TP1ScheduleK[5], c.TP1ScheduleK[6] });
            // The spouse's 1,203.20 of tax leaves 981.80 of credits unused (line 430 -981.80), moved by line 431 to
            // reduce the client's 10,181 - 2,185 = 7,996: line 432 = 7,014.20.
            Assert.Equal(new[] { 981.80m, 981.80m, 7014.20m }, new[] { c.TP1[41], ((T12012Client)file.GPSpouse).TP1[41], c.TP1[160] });
        }

        [Fact]
        public void T4APensionGivesTheScheduleBPensionAmount()
        {
            // 72, living alone (T1Info B20), a T4A pension (box 16) of 20,000: line 361 = the age and living-alone
            // amounts, 3,630, and the pension amount, 2,090 at most (family income below the reduction threshold).
            var file = Quebecer(1940);
            var c = (T12012Client)file.GPClient;
            Enter(c.T1Info, 20, (byte)1);
            Enter(c.T4ATable.GetBlank(), 0, 20000m);
            Calculate(file);
            Assert.Equal(new[] { 20000m, 5720m }, new[] { c.TP1OtherIncome[9], c.TP1[101] });
        }

        [Fact]
        public void RL2PensionGoesToLine122UnlessItsT4AGivesIt()
        {
            // An RL-2 alone, box A 20,000: line 122 and total income (line 199) 20,000, and the pension amount as a T4A's.
            var file = Quebecer(1940);
            var c = (T12012Client)file.GPClient;
            Enter(c.T1Info, 20, (byte)1);
            TSingleGroup rl2 = c.RL2Table.GetBlank();
            Enter(rl2, 0, 20000m);
            Calculate(file);
            Assert.Equal(new[] { 20000m, 20000m, 5720m }, new[] { c.TP1[21], c.TP1[33], c.TP1[101] });
            // The RL-2 linked to the T4A of the same pension: line 115 has it already, line 122 stays at 20,000.
            TSingleGroup t4a = c.T4ATable.GetBlank();
            Enter(t4a, 0, 20000m);
            rl2.AddLink(t4a);
            Calculate(file);
            Assert.Equal(new[] { 20000m, 20000m }, new[] { c.TP1[21], c.TP1[33] });
        }

        [Fact]
        public void TuitionReachesScheduleT()
        {
            // A T2202A of 4,000 (8 months full-time) and Schedule 11 line 1 at 4,000, as typed here (the federal steps
            // build it from the slip): Schedule T takes 4,000, a credit of 800 at 20%.
            var file = Quebecer(1990, 20000m, 6);
            var c = (T12012Client)file.GPClient;
            TSingleGroup slip = c.T2202ATable.GetBlank();
            Enter(slip, 0, 4000m); Enter(slip, 2, 8m);
            Enter(c.Schedule11, 1, 4000m);
            Calculate(file);
            // Line 432: 16% of 18,925 (20,000 less 1,075) = 3,028, less 2,185 and 800.
            Assert.Equal(new[] { 4000m, 800m, 43m }, new[] { c.TP1ScheduleT[7], c.TP1ScheduleT[8], c.TP1[160] });
        }

        [Fact]
        public void FirstChildCountedIsTheSchedulePDesignatedChild()
        {
            var file = Quebecer(1975, 30000m);
            var c = (T12012Client)file.GPClient;
            TSingleGroup son = c.T1DependantTable.GetBlank();
            Enter(son, 1, "Leo"); Enter(son, 2, "Roy");
            Enter(son, 1, (byte)T12012Client.TDependantType.dtSon);
            Enter(son, 1, new TDateTime(new DateTime(2008, 6, 1)));
            Calculate(file);
            Assert.Equal(new[] { "Roy", "Leo" }, new[] { c.TP1ScheduleP.S[0], c.TP1ScheduleP.S[10] });
            // Work premium, single parent: 30% of (10,014 - 2,400) = 2,284.20 less 10% of family income above 10,014
            // (28,925 - 10,014 = 18,911): line 456 = 393.10.
            Assert.Equal(393.10m, c.TP1[56]);
        }

        [Fact]
        public void WorkPremiumIsReducedByFamilyIncome()
        {
            // Single, no child, 60,000 of employment income: family income (line 54) 58,925. 7% of (10,014 - 2,400) =
            // 532.98 less 10% of 48,911 (above 10,014) leaves no work premium (line 456).
            var c = Calculate(Quebecer(1970, 60000m));
            Assert.Equal(new[] { 58925m, 0m }, new[] { c.TP1ScheduleP[27], c.TP1[56] });
        }

        [Fact]
        public void DividendTaxCreditOnLine415()
        {
            // 40,000 of employment income and an RL-3 (100%): eligible dividends 1,380 (box A, taxable amount) at 11.9%
            // = 164.22, other dividends 1,250 at 8% = 100.
            var file = Quebecer(1970, 40000m);
            var c = (T12012Client)file.GPClient;
            TSingleGroup rl3 = c.RL3Table.GetBlank();
            Enter(rl3, 0, 100m); Enter(rl3, 3, 1380m); Enter(rl3, 17, 1250m);
            Calculate(file);
            // Line 432: tax on 41,555 (42,630 less 1,075), 6,707, less 2,185 and 264.22.
            Assert.Equal(new[] { 264.22m, 264.22m, 4257.78m }, new[] { c.TP1[154], c.TP1[39], c.TP1[160] });
        }

        [Fact]
        public void IndemnityAdjustmentOfTP75206IsLine358()
        {
            var file = Quebecer(1970, 40000m);
            var c = (T12012Client)file.GPClient;
            // TP-752.0.6: yearly amounts 36,500 (0) and 73,000 (15), 50 (5), 60 (18), 100 days (28). Its line 41, the
            // lesser of its two methods: 100 x 1.46 = 146 (line 40) against 100 x 27.93 (line 29; 366 days).
            foreach (var (line, amount) in new[] { (0, 36500m), (5, 50m), (15, 73000m), (18, 60m), (28, 100m) })
                Enter(c.TP752006, line, amount);
            Calculate(file);
            // Line 358 = 146, so line 359 = 10,925 - 146.
            Assert.Equal(new[] { 146m, 146m, 10779m }, new[] { c.TP752006[41], c.TP1[48], c.TP1[49] });
        }

        [Fact]
        public void QPIPEarningsAreWorkedBackFromThePremiumAsAPercentage()
        {
            // A Quebec T4 (B 0 = 6) with no earnings, only the QPIP premium (25) of 279.50: the QPIP earnings are
            // 279.50 / 0.559% = 50,000, so the premium paid is credited in full (Schedule 1 line 375).
            var file = Quebecer(1970);
            var c = (T12012Client)file.GPClient;
            TSingleGroup slip = c.T4Table.GetBlank();
            Enter(slip, 0, (byte)6); Enter(slip, 25, 279.50m);
            Calculate(file);
            Assert.Equal(new[] { 50000m, 279.50m }, new[] { c.Schedule10[2], c.Schedule1[133] });
        }

        [Fact]
        public void SpousePensionAmountWithoutTheSpousesReturnTakesNoneOfTheClientsOwnPension()
        {
            // Married (T1Info B10 1), 70, no spouse return: the pension split from the spouse (TP1 216) 5,000 and the
            // spouse's pension income typed on Schedule B line 54, 3,000. The spouse's line 62 holds none of the
            // client's amounts, so line 68 is 2,090, the most it can be.
            var file = Quebecer(1942, 0m, 1);
            var c = (T12012Client)file.GPClient;
            Enter(c.TP1, 216, 5000m);
            Enter(c.TP1ScheduleB, 54, 3000m);
            Calculate(file);
            Assert.Equal(new[] { 0m, 0m, 2090m }, new[] { c.TP1ScheduleB[71], c.TP1ScheduleB[62], c.TP1ScheduleB[68] });
        }
    }
}
