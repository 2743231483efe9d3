using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // Job: a new 2012 return calculated from entered data (federal steps that T1Calculate and its written steps now
    // run), as the host runs it: the module makes the file, the editor enters the fields (flagged as the user's), the
    // module calculates. Figures from 2012's rates. Each return is an Alberta resident's all year (SIN, name, birth
    // date, province) with a T4 of the province.
    public class FederalStepsTests
    {
        // A dependant: birth date (1), net income (2), relationship (B 1), lives with the client (B 0), infirm (B 4).
        static void AddDependant(T12012Client c, int birthYear, decimal netIncome, byte relationship, byte livesWith, byte infirm)
        {
            TSingleGroup d = c.T1DependantTable.GetBlank();
            d.S[1] = "Dependant" + relationship; d.SF[1] |= GlobalFieldFlagType.fAllUser;
            d.R[1] = (decimal)new System.DateTime(birthYear, 3, 1).ToOADate(); d.RF[1] |= GlobalFieldFlagType.fAllUser;
            d.R[2] = netIncome; d.RF[2] |= GlobalFieldFlagType.fAllUser;
            foreach (var (index, value) in new[] { (1, relationship), (0, livesWith), (4, infirm) })
            {
                d.B[index] = value; d.BF[index] |= GlobalFieldFlagType.fAllUser;
            }
        }

        [Fact]
        public void EIPremiumsGiveTheCreditUpToTheMaximumAndTheOverpaymentBack()
        {
            // An Alberta return: two T4s, 30,000 and 25,000; CPP 1,000 and 900; EI 500 and 400; tax 4,000 and 3,500.
            var file = NewReturn(2, 30000m, 4000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.T1Info, 4, "Martin");                                                          // last name
            Enter(c.T4Table[0], 2, 1000m); Enter(c.T4Table[0], 4, 500m);                           // box 16 CPP, 18 EI
            // The second T4: box 14 income (1), 16 CPP (2), 18 EI premiums (4), 22 tax deducted (6).
            TSingleGroup second = c.T4Table.GetBlank();
            Enter(second, 0, (byte)2); Enter(second, 1, 25000m); Enter(second, 2, 900m); Enter(second, 4, 400m); Enter(second, 6, 3500m);
            file.Calculate();
            // 312: the 900 of premiums paid, up to the 2012 maximum 1.83% of 45,900 = 839.97; 450: the 60.03 over it.
            Assert.Equal(new[] { 839.97m, 60.03m }, new[] { c.Schedule1[103], c.T1[320] });
            // 420: 6,406 on 42,707 + 22% of 12,293 = 9,110.46 less 15% of (10,822 + 1,900 + 839.97 + 1,095) = 2,198.55.
            Assert.Equal(6911.91m, c.T1[310]);
            Assert.Equal(7500m + 60.03m, c.T1[327]);                                               // 482: 437 + 450
        }

        [Fact]
        public void PostBankruptcyInsurableEarningsAreNoEIPremiumsDeducted()
        {
            // A bankrupt in the year (Bankrupt B 1 = 2) with a T4 of 30,000 and 549 of EI premiums (1.83%), and 5,000 of
            // insurable earnings after the bankruptcy (Bankrupt 43) with no premiums: nothing was overpaid (line 450).
            var file = NewReturn(2, 30000m, 4000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.T4Table[0], 4, 549m);
            Enter(c.Bankrupt, 1, (byte)2);
            Enter(c.Bankrupt, 43, 5000m);
            file.Calculate();
            Assert.Equal(new[] { 549m, 0m }, new[] { c.T2204[17], c.T1[320] });
        }

        [Fact]
        public void OtherDependantsGiveTheCaregiverAndInfirmDependantAmounts()
        {
            var file = NewReturn(2, 60000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.T1Info, 4, "Martin");                                                          // last name
            AddDependant(c, 1940, 5000m, 13, 1, 0);    // father, 72, living with the client
            AddDependant(c, 1982, 3000m, 1, 1, 1);     // infirm son, 30, living with the client
            AddDependant(c, 1987, 3000m, 2, 0, 1);     // infirm daughter, 25, living apart
            file.Calculate();
            // 315, caregiver amount: father 19,435 - 5,000 up to 4,402 = 4,402; the son, 18 or older and infirm, also
            // gets the family caregiver amount (his B 20 set from B 4): 21,435 - 3,000 up to 6,402 = 6,402.
            Assert.Equal(4402m + 6402m, c.Schedule1[105]);
            // 306, infirm dependant 18 or older: 10,822 + 2,000 - 3,000 up to 6,402 = 6,402.
            Assert.Equal(6402m, c.Schedule1[100]);
            Assert.Equal(new byte[] { 0, 1 }, new[] { c.T1DependantTable[0].B[20], c.T1DependantTable[1].B[20] });
        }

        [Fact]
        public void NetCapitalLossesAppliedComeOffTheBalanceCarriedForward()
        {
            var file = NewReturn(2, 40000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.T1Info, 4, "Martin");                                                          // last name
            c.T1NetCapitalLosses.R[1] = 5000m; c.T1NetCapitalLosses.RF[1] |= GlobalFieldFlagType.fAllUser;     // losses after 2000
            c.T1NetCapitalLosses.R[66] = 2000m; c.T1NetCapitalLosses.RF[66] |= GlobalFieldFlagType.fAllUser;   // applied this year
            file.Calculate();
            // 2,000 applied out of 5,000 (15); 3,000 left to carry forward (25).
            Assert.Equal(new[] { 2000m, 3000m, 3000m }, new[] { c.T1NetCapitalLosses[15], c.T1NetCapitalLosses[17], c.T1NetCapitalLosses[25] });
        }

        [Fact]
        public void PrincipalResidenceWorksheetWithoutItsT2091IsLeftAlone()
        {
            // A principal residence worksheet (T2091WS) with proceeds of 150,000 (7) over an adjusted cost base of
            // 100,000 (10), and no T2091 for it: the return is calculated all the same and no T2091 is made.
            var file = NewReturn(2, 30000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.T2091WS[0], 7, 150000m); Enter(c.T2091WS[0], 10, 100000m);
            file.Calculate();
            Assert.Equal(0, c.T2091.CopyCount);
            // Its T2091 entered (3 years designated, 1; 10 years owned, 4) and a second worksheet with no T2091 of its
            // own: the first is worked (the gain 100,000 less the 40,000 over 110% of it, 60,000, less 60,000 x 4 / 10:
            // 36,000 (27)) and no second T2091 is made.
            Enter(c.T2091[0], 1, 3m); Enter(c.T2091[0], 4, 10m);
            Enter(c.T2091WS[1], 7, 1000m);
            file.Calculate();
            Assert.Equal(1, c.T2091.CopyCount);
            Assert.Equal(36000m, c.T2091WS[0][27]);
        }
    }
}
