using System;
using System.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;

namespace Tests.T12012
{
    // The Quebec (TP1) steps joined to the 2012 calculation. The TP1 sits behind the licence check (the stand-in
    // licence is never valid), so each return is calculated as the host does, then run from behind the check as
    // CalculationTests does: Quebec mode (TP1Calc.B[2] = 2) and T1Calculate's passes after setup, in their order.
    // Every return is a Quebec resident all year with one T4 of 45,000 (TP1 199 45,000; 275 and 299 43,925 after the
    // deduction for workers, as in CalculationTests). Figures from 2012's rates.
    public class QuebecStepsTests
    {
        static TGPFile NewQuebecReturn()
        {
            var file = (TGPFile)new T12012Module().CreateGPFile(false, false);
            var c = (T12012Client)file.GPClient;
            c.T1Info.S[1] = "046454286"; c.T1Info.SF[1] |= GlobalFieldFlagType.fAllUser;   // SIN
            c.T1Info.S[3] = "Anne"; c.T1Info.SF[3] |= GlobalFieldFlagType.fAllUser;        // first name
            Enter(c.T1Info, 3, new TDateTime(new DateTime(1970, 5, 17)));                    // birth date
            c.T1Info.B[11] = 6; c.T1Info.BF[11] |= GlobalFieldFlagType.fAllUser;            // Quebec
            TSingleGroup slip = c.T4Table.GetBlank();
            slip.B[0] = 6; slip.BF[0] |= GlobalFieldFlagType.fAllUser;                      // province of employment
            Enter(slip, 1, 45000m);                                                          // box 14
            return file;
        }

        static void Enter(TSingleGroup g, int i, decimal v) { g.R[i] = v; g.RF[i] |= GlobalFieldFlagType.fAllUser; }

        static void Enter(TSingleGroup g, int i, byte v) { g.B[i] = v; g.BF[i] |= GlobalFieldFlagType.fAllUser; }

        static T12012Client CalculateTP1(TGPFile file)
        {
            var c = (T12012Client)file.GPClient;
            file.Calculate();
            c.TP1Calc.B[2] = 2;
            foreach (uint pass in new uint[] { 2, 4, 8, 16 })
                T12012Client.T1Calculate((T12012File)file, pass, file.FamilyFileList(ProFileTL.File.FamilyFileOrder.ffoDescending), true);
            return c;
        }

        [Fact]
        public void RL7SlipGivesTheStockSavingsPlanDeduction()
        {
            var file = NewQuebecReturn();
            Enter(((T12012Client)file.GPClient).RL7Table.GetBlank(), 11, 3000m);   // RL-7 amount (TP-965.55 line 68)
            var c = CalculateTP1(file);
            // TP-965.55: the RL-7 amount, less nothing carried, is the deduction (75): the least of 3,000, the balance
            // 3,000 and 10% of net income 4,392; line 287 (TP1 75), and 299 is 43,925 - 3,000.
            Assert.Equal(new[] { 3000m, 3000m, 3000m, 40925m }, new[] { c.TP96555[77], c.TP96555[75], c.TP1[75], c.TP1[85] });
        }

        [Fact]
        public void ScheduleKPremiumFollowsItsExemptionAndTheDependentChildren()
        {
            var file = NewQuebecReturn();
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
            var file = NewQuebecReturn();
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
                var file = NewQuebecReturn();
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
    }
}
