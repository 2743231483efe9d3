using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // TP1 entries that reach their lines, through the module's own calculation as the host runs it, then
    // from behind the licence check in Quebec mode as QuebecStepsTests does. Figures from 2011's Quebec rates: 16% of
    // taxable income up to 39,060, 20% above; the basic amount 10,640 gives a 2,128 credit (20%). Each return is a
    // Quebec resident all year, single unless said.
    public class QuebecLinesTests
    {
        static TGPFile Quebecer(int born, decimal employment = 0m, byte marital = 5)
        {
            var file = (TGPFile)new T12011Module().CreateGPFile(false, false);
            Person((T12011Client)file.GPClient, "046454286", born, employment, marital);
            return file;
        }

        static void Person(T12011Client c, string sin, int born, decimal employment, byte marital)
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
        static T12011Client Calculate(TGPFile file)
        {
            file.Calculate();
            foreach (var who in new[] { file.GPClient, file.GPSpouse })
                if (who != null) ((T12011Client)who).TP1Calc.B[2] = 2;
            foreach (uint pass in new uint[] { 2, 4, 8, 16 })
                T12011Client.T1Calculate((T12011File)file, pass, file.FamilyFileList(ProFileTL.File.FamilyFileOrder.ffoDescending), true);
            return (T12011Client)file.GPClient;
        }

        [Fact]
        public void MarriedCoupleIsOneHouseholdForScheduleKAndLine431()
        {
            // Married (T1Info B10 1): 60,000 and 8,000 of employment income, net 58,955 and 7,520 (less 6% for workers,
            // at most 1,045).
            var file = Quebecer(1970, 60000m, 1);
            file.AddSpouse();
            Person((T12011Client)file.GPSpouse, "193456787", 1972, 8000m, 1);
            var c = Calculate(file);
            // Schedule K: family income 66,475 less the couple's deduction, 23,360.
            Assert.Equal(new[] { 66475m, 23360m }, new[] { c.TP1ScheduleK[5], c.TP1ScheduleK[6] });
            // The spouse's 1,203.20 of tax leaves 924.80 of credits unused (line 430 -924.80), moved by line 431 to
            // reduce the client's 10,228.60 - 2,128 = 8,100.60: line 432 = 7,175.80.
            Assert.Equal(new[] { 924.80m, 924.80m, 7175.80m }, new[] { c.TP1[41], ((T12011Client)file.GPSpouse).TP1[41], c.TP1[160] });
        }

        [Fact]
        public void AdultDependantOfScheduleAPartCIsTakenOnTheIncomeItsRowUses()
        {
            // A son of 21 living with her (B 0), wholly supported (23), 6,000 of income (10) of which 5,000 earned after
            // secondary school (45): the row's amount, 2,855 less 80% of the 1,000 left (line 16, 800), is 2,055.
            var file = Quebecer(1970, 40000m);
            var c = (T12011Client)file.GPClient;
            TSingleGroup son = c.T1DependantTable.GetBlank();
            Enter(son, 1, new TDateTime(new DateTime(1990, 3, 1))); Enter(son, 10, 6000m); Enter(son, 45, 5000m);
            Enter(son, 23, 100m); Enter(son, 0, (byte)1); Enter(son, 1, (byte)T12011Client.TDependantType.dtSon);
            Calculate(file);
            Assert.Equal(new[] { 800m, 2055m }, new[] { c.TP1SAOtherTable[0][16], c.TP1SAOtherTable[0][7] });
        }

        [Fact]
        public void T4APensionGivesTheScheduleBPensionAmount()
        {
            // 71, living alone (T1Info B20), a T4A pension (box 16) of 20,000: line 361 = the age amount 2,290, the
            // living-alone amount 1,245 and the pension amount, 2,035 at most (family income under 30,875: no reduction).
            var file = Quebecer(1940);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1Info, 20, (byte)1);
            Enter(c.T4ATable.GetBlank(), 0, 20000m);
            Calculate(file);
            Assert.Equal(new[] { 20000m, 5570m }, new[] { c.TP1OtherIncome[9], c.TP1[101] });
        }

        [Fact]
        public void RL2PensionGoesToLine122UnlessItsT4AGivesIt()
        {
            // An RL-2 alone, box A 20,000: line 122 and total income (line 199) 20,000, and the pension amount as a T4A's.
            var file = Quebecer(1940);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1Info, 20, (byte)1);
            TSingleGroup rl2 = c.RL2Table.GetBlank();
            Enter(rl2, 0, 20000m);
            Calculate(file);
            Assert.Equal(new[] { 20000m, 20000m, 5570m }, new[] { c.TP1[21], c.TP1[33], c.TP1[101] });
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
            var c = (T12011Client)file.GPClient;
            TSingleGroup slip = c.T2202ATable.GetBlank();
            Enter(slip, 0, 4000m); Enter(slip, 2, 8m);
            Enter(c.Schedule11, 1, 4000m);
            Calculate(file);
            // Line 432: 16% of 18,955 (20,000 less 1,045) = 3,032.80, less 2,128 and 800.
            Assert.Equal(new[] { 4000m, 800m, 104.80m }, new[] { c.TP1ScheduleT[7], c.TP1ScheduleT[8], c.TP1[160] });
        }

        [Fact]
        public void FirstChildCountedIsTheSchedulePDesignatedChild()
        {
            var file = Quebecer(1975, 30000m);
            var c = (T12011Client)file.GPClient;
            TSingleGroup son = c.T1DependantTable.GetBlank();
            Enter(son, 1, "Leo"); Enter(son, 2, "Roy");
            Enter(son, 1, (byte)T12011Client.TDependantType.dtSon);
            Enter(son, 1, new TDateTime(new DateTime(2008, 6, 1)));
            Calculate(file);
            Assert.Equal(new[] { "Roy", "Leo" }, new[] { c.TP1ScheduleP.S[0], c.TP1ScheduleP.S[10] });
            // Work premium, single parent: 30% of (10,014 - 2,400) = 2,284.20 less 10% of family income above 10,014
            // (28,955 - 10,014 = 18,941): line 456 = 390.10.
            Assert.Equal(390.10m, c.TP1[56]);
        }

        [Fact]
        public void DividendTaxCreditOnLine415()
        {
            // 40,000 of employment income and an RL-3 (100%): eligible dividends 1,380 (box A, taxable amount) at 11.9%
            // = 164.22, other dividends 1,250 at 8% = 100.
            var file = Quebecer(1970, 40000m);
            var c = (T12011Client)file.GPClient;
            TSingleGroup rl3 = c.RL3Table.GetBlank();
            Enter(rl3, 0, 100m); Enter(rl3, 3, 1380m); Enter(rl3, 17, 1250m);
            Calculate(file);
            // Line 432: tax on 41,585 (42,630 less 1,045), 6,754.60, less 2,128 and 264.22.
            Assert.Equal(new[] { 264.22m, 264.22m, 4362.38m }, new[] { c.TP1[154], c.TP1[39], c.TP1[160] });
        }

        [Fact]
        public void IndemnityAdjustmentOfTP75206IsLine358()
        {
            var file = Quebecer(1970, 40000m);
            var c = (T12011Client)file.GPClient;
            // TP-752.0.6: yearly amounts 36,500 (0) and 73,000 (15), 50 (5), 60 (18), 100 days (28). Its line 41, the
            // lesser of its two methods: 100 x 1.46 = 146 (line 40) against 100 x 28 (line 29).
            foreach (var (line, amount) in new[] { (0, 36500m), (5, 50m), (15, 73000m), (18, 60m), (28, 100m) })
                Enter(c.TP752006, line, amount);
            Calculate(file);
            // Line 358 = 146, so line 359 = 10,640 - 146.
            Assert.Equal(new[] { 146m, 146m, 10494m }, new[] { c.TP752006[41], c.TP1[48], c.TP1[49] });
        }
    }
}
