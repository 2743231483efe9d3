using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // Job: a new Quebec return calculated from entered data, as the host runs it (the module, licence checks on, makes
    // the file; the editor enters the fields, flagged as the user's; the module calculates). The TP1 sits behind the
    // licence check (never valid here): each test then runs T1Calculate's passes from behind it in Quebec mode, as
    // CalculationTests does. Figures from 2011's rates; the rules are those of the Quebec steps joined in T1Calculate.
    // Each return is a Quebec resident all year, born 1970, with one T4 (box 14 income, employment in Quebec).
    public class QuebecStepsTests
    {
        [Fact]
        public void DrugInsurancePremiumIsPayableOnlyWhereScheduleKApplies()
        {
            // 45,000 of employment income: TP1 net income 43,955 puts the premium at its 2011 ceiling, 581.50 (line 447),
            // and line 450 at 5,782.10 (CalculationTests' Quebec return).
            var c = CalculateTP1(NewReturn(6, 45000m));
            Assert.Equal(new[] { 581.50m, 5782.10m }, new[] { c.TP1[167], c.TP1[168] });
            // An exemption box of Schedule K (byte 12, one of TP1KExempt's): no premium.
            var file = NewReturn(6, 45000m);
            Enter(((T12011Client)file.GPClient).TP1ScheduleK, 12, (byte)1);
            c = CalculateTP1(file);
            Assert.Equal(new[] { 0m, 5200.60m }, new[] { c.TP1[167], c.TP1[168] });
            // Exempt, but paying the spouse's premium (T1Info byte 22): Schedule K applies again.
            file = NewReturn(6, 45000m);
            Enter(((T12011Client)file.GPClient).TP1ScheduleK, 12, (byte)1);
            Enter(((T12011Client)file.GPClient).T1Info, 22, (byte)1);
            c = CalculateTP1(file);
            Assert.Equal(new[] { 581.50m, 5782.10m }, new[] { c.TP1[167], c.TP1[168] });
        }

        [Fact]
        public void ChildrenCountedAreThoseOfDecembersChildAssistance()
        {
            // 21,000 of employment income: family income 19,955 (less the 1,045 deduction for workers). Schedule K
            // deducts 14,410 for a filer alone and 8,950 more with one child.
            foreach (var (born, premium) in new[]
            {
                // A son born in 2005: counted, the 23,360 deduction leaves nothing to pay.
                (new DateTime(2005, 3, 1), 0m),
                // A son born on December 15 of the year gets no child assistance for December: not counted.
                // 19,955 - 14,410 = 5,545: 301 on the first 5,000 plus 9.07% of 545 = 350.43.
                (new DateTime(2011, 12, 15), 350.43m),
            })
            {
                var file = NewReturn(6, 21000m);
                TSingleGroup son = ((T12011Client)file.GPClient).T1DependantTable.GetBlank();
                son.S[1] = "Leo"; son.SF[1] |= GlobalFieldFlagType.fAllUser;
                Enter(son, 1, (byte)T12011Client.TDependantType.dtSon);
                Enter(son, 1, new TDateTime(born));
                var c = CalculateTP1(file);
                Assert.Equal(premium, c.TP1[167]);   // line 447
            }
        }

        [Fact]
        public void RL7AmountsGiveTheTP96555DeductionOnLine287()
        {
            // An RL-7 slip with 1,000 of cost (part 1): TP-965.55 deducts it (below its limit, 10% of net income
            // 43,955), so taxable income (line 299) drops by 1,000 and tax payable (line 450) by 20% of it.
            var file = NewReturn(6, 45000m);
            Enter(((T12011Client)file.GPClient).RL7Table.GetBlank(), 11, 1000m);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 1000m, 1000m, 42955m, 5582.10m }, new[] { c.TP96555[68], c.TP1[75], c.TP1[85], c.TP1[168] });
        }

        [Fact]
        public void RL1BusinessIncomeGoesToATP80OfThatKind()
        {
            // An RL-1 slip with 5,000 of business income (index 23) and no T4A: a business statement (T2125 and its
            // TP-80, bytes 2 and 4 of the business kind) is added and linked, and its TP-80 sums the slip.
            var file = NewReturn(6, 45000m);
            Enter(((T12011Client)file.GPClient).RL1Table.GetBlank(), 23, 5000m);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 1, 1 }, new[] { c.T2125.CopyCount, c.TP_80.CopyCount });
            Assert.Equal(5000m, c.TP_80[0][12]);
            // Calculated again (the federal statement now gives its sole owner 100%): the slip keeps that statement,
            // none is added, and the 5,000 is in total income (line 199): 45,000 + 5,000.
            c = CalculateTP1(file);
            Assert.Equal(new[] { 1, 1 }, new[] { c.T2125.CopyCount, c.TP_80.CopyCount });
            Assert.Equal(50000m, c.TP1[33]);
        }

        [Fact]
        public void OtherIncomeLine154TotalsEveryCodedAmount()
        {
            // 1,000 in other-income field 47 alone: line 154 (field 68) takes it, under code 05 with field 46.
            var file = NewReturn(6, 45000m);
            Enter(((T12011Client)file.GPClient).TP1OtherIncome, 47, 1000m);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 1000m, 5m }, new[] { c.TP1OtherIncome[68], c.TP1OtherIncome[0] });
        }

        [Fact]
        public void LossesOfPriorYearsNotAppliedStayInTheBalanceCarriedForward()
        {
            // 5,000 of listed-personal-property losses carried in (T1LPP 1) and no gain to apply them to: all 5,000
            // remain (TP1LPP 26), for next year's carry-forward (TP1EndingCF 8).
            var file = NewReturn(6, 45000m);
            Enter(((T12011Client)file.GPClient).T1LPP, 1, 5000m);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 5000m, 5000m }, new[] { c.TP1LPP[26], c.TP1EndingCF[8] });
        }

        [Fact]
        public void ScheduleOLosesTheLineOfADependantNoLongerClaimed()
        {
            // A spouse line (T1Info byte 42) and a son of 21 claimed as a dependant (byte 3): Schedule O lists both and
            // is printed with its second line.
            var file = NewReturn(6, 45000m);
            var client = (T12011Client)file.GPClient;
            Enter(client.T1Info, 42, (byte)1);
            TSingleGroup son = client.T1DependantTable.GetBlank();
            Enter(son, 2, "Leo");
            Enter(son, 0, "Roy");
            Enter(son, 1, (byte)T12011Client.TDependantType.dtSon);
            Enter(son, 1, new TDateTime(new DateTime(1990, 3, 1)));
            Enter(son, 3, (byte)1);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 2, 1 }, new[] { c.TP1SOTableA.GroupCount, (int)c.TP1SOPrinting.B[0] });
            // The son no longer claimed: the next calculation leaves the spouse line alone.
            Enter(son, 3, (byte)0);
            c = CalculateTP1(file);
            Assert.Equal(new[] { 1, 0 }, new[] { c.TP1SOTableA.GroupCount, (int)c.TP1SOPrinting.B[0] });
        }

        [Fact]
        public void NextYearReturnCountsQPPOnThatYearsMaximumPensionableEarnings()
        {
            // A return made with next year's (2012) figures (T1Info byte 33) and 60,000 of employment income: the RL-1's
            // pensionable salary (box G) is 2012's maximum, 50,100, and the QPP worksheet takes it (line 22), so the
            // contribution required (line 26) is 4.95% of 50,100 - 3,500 = 2,306.70.
            var file = NewReturn(6, 60000m);
            Enter(((T12011Client)file.GPClient).T1Info, 33, (byte)1);
            try
            {
                var c = CalculateTP1(file);
                Assert.Equal(new[] { 50100m, 50100m, 2306.70m },
                    new[] { ((TSingleGroup)c.RL1Table[0])[8], c.TP1QPPContributions[22], c.TP1QPPContributions[26] });
            }
            finally
            {
                T12011Client.TaxConstants = TaxYearConstants.CurrentYearTaxConstants;
            }
        }
    }
}
