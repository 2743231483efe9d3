using System;
using System.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // The Quebec (TP1) steps joined to the 2012 calculation. The TP1 sits behind the licence check (the stand-in
    // licence is never valid), so each return is calculated as the host does, then run from behind the check as
    // CalculationTests does: Quebec mode (TP1Calc.B[2] = 2) and T1Calculate's passes after setup, in their order.
    // Every return is a Quebec resident all year with one T4 of 45,000 (TP1 199 45,000; 275 and 299 43,925 after the
    // deduction for workers, as in CalculationTests). Figures from 2012's rates.
    public class QuebecStepsTests
    {
        [Fact]
        public void RL7SlipGivesTheStockSavingsPlanDeduction()
        {
            var file = NewReturn(6, 45000m);
            Enter(((T12012Client)file.GPClient).RL7Table.GetBlank(), 11, 3000m);   // RL-7 amount (TP-965.55 line 68)
            var c = CalculateTP1(file);
            // TP-965.55: the RL-7 amount, less nothing carried, is the deduction (75): the least of 3,000, the balance
            // 3,000 and 10% of net income 4,392; line 287 (TP1 75), and 299 is 43,925 - 3,000.
            Assert.Equal(new[] { 3000m, 3000m, 3000m, 40925m }, new[] { c.TP96555[77], c.TP96555[75], c.TP1[75], c.TP1[85] });
        }

        [Fact]
        public void HomeBuyersPlanReversalIsInTheOtherIncomeTotal()
        {
            // 1,000 of home buyers' plan income reversal (other income 47) is in code 5 and so in the total (68) that
            // line 154 (TP1 31) takes.
            var file = NewReturn(6, 45000m);
            Enter(((T12012Client)file.GPClient).TP1OtherIncome, 47, 1000m);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 1000m, 1000m }, new[] { c.TP1OtherIncome[68], c.TP1[31] });
        }

        [Fact]
        public void UnappliedListedPersonalPropertyLossIsInTheBalance()
        {
            // 2,500 of listed personal property losses from earlier years (T1LPP 1) and no gain to apply them to: all of
            // it is left (TP1LPP 3) and is the balance carried forward (26).
            var file = NewReturn(6, 45000m);
            Enter(((T12012Client)file.GPClient).T1LPP, 1, 2500m);
            var c = CalculateTP1(file);
            Assert.Equal(new[] { 2500m, 2500m }, new[] { c.TP1LPP[3], c.TP1LPP[26] });
        }

        [Fact]
        public void ScheduleKPremiumFollowsItsExemptionAndTheDependentChildren()
        {
            var file = NewReturn(6, 45000m);
            var c = CalculateTP1(file);
            // Family income 43,925 less the single person's 14,410 = 29,515; 6.02% of the first 5,000 (301) and column B
            // above it, limited to the year's maximum 581.50, which line 447 takes.
            Assert.Equal(new[] { 14410m, 581.50m, 581.50m }, new[] { c.TP1ScheduleK[6], c.TP1ScheduleK[102], c.TP1[167] });

            // An exemption box ticked: Schedule K does not apply, no premium.
            Enter(c.TP1ScheduleK, 12, (byte)1);
            CalculateTP1(file);
            Assert.Equal(new[] { 0m, 0m }, new[] { c.TP1ScheduleK[102], c.TP1[167] });
            // T1Info B22 makes it apply all the same.
            Enter(c.T1Info, 22, (byte)1);
            CalculateTP1(file);
            Assert.Equal(581.50m, c.TP1ScheduleK[102]);

            // A son born on 15 December: child assistance starts after December 1, so he is not a dependent child of
            // Schedule P part B and the deduction stays 14,410.
            TSingleGroup son = c.T1DependantTable.GetBlank();
            Enter(son, 1, (byte)1);                                                     // son
            Enter(son, 1, new TDateTime(new DateTime(2012, 12, 15)));
            CalculateTP1(file);
            Assert.Equal(14410m, c.TP1ScheduleK[6]);
            // Born in 2005 he counts: 14,410 + 8,950 for one child of a single parent.
            Enter(son, 1, new TDateTime(new DateTime(2005, 3, 1)));
            CalculateTP1(file);
            Assert.Equal(23360m, c.TP1ScheduleK[6]);
        }

        [Fact]
        public void RL1BusinessIncomeIsLinkedToOneTP80Statement()
        {
            var file = NewReturn(6, 45000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.RL1Table.GetBlank(), 23, 5000m);   // RL-1 business income (the box the TP-80 of a business sums)
            CalculateTP1(file);
            CalculateTP1(file);
            // One business statement made for it (and found again by the next calculation), the TP-80 of a business
            // (B0 1) linked to the slip sums it (line 12), and the TP1 total income is 45,000 + 5,000.
            Assert.Equal(1, c.T2125.CopyCount);
            Assert.Equal(1, c.TP_80[0].B[0]);
            Assert.Equal(new[] { 5000m, 50000m }, new[] { c.TP_80[0][12], c.TP1[33] });
        }

        [Fact]
        public void DirectDepositRequestNeedsTheWholeBankAccount()
        {
            // The audits raised on a return whose direct deposit request (LMU3D) holds these bank details.
            int[] Incomplete(params string[] institutionBranchAccount)
            {
                var file = NewReturn(6, 45000m);
                var c = (T12012Client)file.GPClient;
                for (int i = 0; i < institutionBranchAccount.Length; i++)
                {
                    c.LMU3D.S[8 + i] = institutionBranchAccount[i]; c.LMU3D.SF[8 + i] |= GlobalFieldFlagType.fAllUser;
                }
                CalculateTP1(file);
                return c.Audits.Where(a => a.AuditID == T12012Main.adLMU3DIncompleteForm).Select(a => a.Index).Distinct().OrderBy(i => i).ToArray();
            }
            // The institution alone: the branch (9) and account (10) are reported missing; all three, or none, are fine.
            Assert.Equal(new[] { 9, 10 }, Incomplete("003"));
            Assert.Empty(Incomplete("003", "12345", "1234567"));
            Assert.Empty(Incomplete());
        }

        [Fact]
        public void ScheduleOLosesTheLineOfADependantNoLongerClaimed()
        {
            // A spouse line (T1Info byte 42) and a son of 22 claimed as a dependant (byte 3): Schedule O lists both and
            // is printed with its second line.
            var file = NewReturn(6, 45000m);
            var client = (T12012Client)file.GPClient;
            Enter(client.T1Info, 42, (byte)1);
            TSingleGroup son = client.T1DependantTable.GetBlank();
            Enter(son, 2, "Leo");
            Enter(son, 0, "Roy");
            Enter(son, 1, (byte)T12012Client.TDependantType.dtSon);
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
        public void RentalWithoutAnAddressTakesTheRentalNameInTheRentalSummary()
        {
            // A rental statement (T776 copy 0; B3 1, which the TP-128 takes as its B2, so the summary lists it in
            // TP1RentalAddress) with 12,000 of rents and no address: the TP-128's civic number (S3) and street (S4) are
            // empty, and the rental summary gives it the form set's rental name (string 1028, "Rental", with the copy
            // number where the text holds a place for it) instead of the blank between the two empty parts.
            var file = NewReturn(6, 45000m);
            var c = (T12012Client)file.GPClient;
            c.T776.AddCombination(FieldFlags.None);
            c.TP128.AddCombination(FieldFlags.None);
            Enter(c.T776IncomeTable[0].GetBlank(), 1, 12000m);
            Enter(c.T776[0], 3, (byte)1);
            CalculateTP1(file);
            Assert.Equal(1, c.TP1RentalAddress.GroupCount);
            Assert.Equal(new object[] { "Rental", 12000m }, new object[] { c.TP1RentalAddress[0].S[0], c.TP1RentalAddress[0][1] });
        }

        [Fact]
        public void PersonalRentalCCAClassGivesTheTP128CCASummary()
        {
            // A personal rental (T776 copy 0 with its TP-128, B2 0) with 12,000 of rents and one class 1 of 100,000 whose
            // Quebec CCA (33) is entered as 4,000: the TP-128's CCA table takes the class with that CCA (column 9), and
            // the TP-128 CCA summary (9) is its sum.
            var file = NewReturn(6, 45000m);
            var c = (T12012Client)file.GPClient;
            c.T776.AddCombination(FieldFlags.None);
            c.TP128.AddCombination(FieldFlags.None);
            Enter(c.T776IncomeTable[0].GetBlank(), 1, 12000m);
            TSingleGroup ccaClass = c.T776CCAClass[0].GetBlank();
            Enter(ccaClass, 0, 1m);
            Enter(ccaClass, 1, 100000m);
            Enter(ccaClass, 33, 4000m);
            CalculateTP1(file);
            Assert.Equal(new[] { 1m, 4000m, 4000m }, new[] { c.TP128CCATable[0].GroupCount, c.TP128CCATable[0][0][9], c.TP128CCASummary[0][9] });
        }
    }
}
