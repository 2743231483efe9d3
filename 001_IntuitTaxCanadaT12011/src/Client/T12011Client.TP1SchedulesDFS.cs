/*
 * Static routines that fill numbered amount, text and flag slots of a client's form groups from
 * other groups of the same client and, where passed, the spouse's. CalcScheduleD builds two groups
 * from TP1 amounts and slip tables, and writes a total into TP1OtherDed. CalcScheduleF and
 * CalcTP1ScheduleS run only when TP1Calc.B[2] is above zero. PreCalcScheduleQ, under the same
 * gate, makes the client's and spouse's TP1ScheduleQ.B[0] choices agree. Every routine reads rates
 * and thresholds from the static TaxConstants field, which all instances share and which must be
 * assigned before any routine runs. Inside each routine, later slots read earlier ones, so
 * reordering the steps changes results.
 */
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Handles to the form groups the static routines read and write; each single group is
        /// addressed by slot number through its indexer and its S, B, R and flag arrays.
        /// </summary>
        public TSingleGroup Bankrupt;
        public TSingleGroup RetirementIncomeTransfer;
        /// <summary>
        /// Expanding groups hold one TSingleGroup row per slip; CalcScheduleD walks rows 0 to
        /// GroupCount - 1.
        /// </summary>
        public TExpandingGroup RL11Table;
        public TExpandingGroup RL15Table;
        public TSingleGroup RL7Summary;
        public TSingleGroup RL8Summary;
        public TSingleGroup T1032;
        public TSingleGroup T1Info;
        public TSingleGroup T1SocialBenefitsRepayment;
        public TSingleGroup TP1;
        public TSingleGroup TP1Calc;
        public TSingleGroup TP1CalcRelation;
        public TSingleGroup TP1OtherDed;
        public TSingleGroup TP1OtherIncome;
        public TSingleGroup TP1ScheduleF;
        public TSingleGroup TP1ScheduleQ;
        public TSingleGroup TP1ScheduleS;
        public TExpandingGroup TP1STransfer;
        public TSingleGroup TP96532;
        public TSingleGroup TP96555;

        /// <summary>
        /// Hides the base class's TaxConstants with one shared instance; the routines below
        /// dereference it without a null check.
        /// </summary>
        public static new TaxConstantsBase TaxConstants;
        
        /// <summary>
        /// T1Spouse may be null; the spouse is used only to add its own RL15 rows to the Amt3 and
        /// Amt4 totals.
        /// </summary>
        public static void CalcScheduleD(T12011Client T1Client, T12011Client T1Spouse)
        {
            T1Client.TP96555[0] = T1Client.TP1[68];
            T1Client.TP96555[1] = T1Client.TP1[78];
            T1Client.TP96555[2] = T1Client.TP1[29];
            T1Client.TP96555[3] = T1Client.TP96555.Sum(1, 2);
            T1Client.TP96555[4] = MathUtil.CFindPos(T1Client.TP96555[0] - T1Client.TP96555[3]);
            // Slots 77, 106 and 97 are read from this same group and are not set here, so they
            // must already hold their values.
            T1Client.TP96555[92] = T1Client.TP96555[77];
            T1Client.TP96555[72] = T1Client.RL7Summary[14];
            T1Client.TP96555[94] = T1Client.TP96555.NCSum(new int[] { 72, 76, 93 });
            T1Client.TP96555[78] = MathUtil.CFindPos(T1Client.TP96555[92] - T1Client.TP96555[94]);
            T1Client.TP96555[95] = T1Client.TP96555[106];
            T1Client.TP96555[101] = T1Client.TP96555[97];
            T1Client.TP96555[102] = MathUtil.FindPos(T1Client.TP96555[95] - T1Client.TP96555[101]);
            // Slot 96 needs both 78 and 102 from the lines above, and 75 below needs 96 and 74, so
            // these lines must keep this order.
            T1Client.TP96555[96] = MathUtil.FindPos(T1Client.TP96555[78] - T1Client.TP96555[102]);
            T1Client.TP96555[73] = T1Client.TP96555[4];
            // Slot 74 is 10% of 73 rounded by CDollar; for example 73 = 12,345 gives 1,234.50.
            T1Client.TP96555[74] = MathUtil.CDollar(T1Client.TP96555[73] * 0.1M);
            T1Client.TP96555[75] = MathUtil.CFindMinList(new decimal[]{T1Client.TP96555[68], T1Client.TP96555[96], T1Client.TP96555[74]});
            T1Client.TP96532.S[0] = T1Client.T1Info.S[4];
            T1Client.TP96532.S[1] = T1Client.T1Info.S[3];
            T1Client.TP96532.S[2] = T1Client.T1Info.S[1];
            T1Client.TP96532[60] = T1Client.TP1[68];
            T1Client.TP96532[61] = T1Client.TP1[78];
            T1Client.TP96532[62] = T1Client.TP1[29];
            T1Client.TP96532[63] = T1Client.TP96532.NCSum(new int[] { 61, 62 });
            T1Client.TP96532[64] = MathUtil.FindPos(T1Client.TP96532[60] - T1Client.TP96532[63]);
            // Slot 32 comes from the group's own Sum over 27 to 31, which must already be entered;
            // it feeds 65 together with the RL7 amount in 33.
            T1Client.TP96532[32] = T1Client.TP96532.Sum(27, 31);
            TSingleGroup RL11 = null;
            TSingleGroup RL15 = null;
            decimal taxloss11_12_Total = 0.00M;
            int i;
            // Each RL11 row adds a quarter of the CFindPos of field 6 minus field 12; the running
            // total is rounded only once, when TP1OtherDed[116] is built.
            for (i = 0; i < T1Client.RL11Table.GroupCount; ++i)
            {
                RL11 = (TSingleGroup)T1Client.RL11Table[i];
                taxloss11_12_Total += MathUtil.CFindPos(RL11[6] - RL11[12]) * 0.25M;
            }
            decimal taxloss11_14_Total = 0.00M;
            for(i = 0; i < T1Client.RL11Table.GroupCount; ++i)
            {
                RL11 = (TSingleGroup)T1Client.RL11Table[i];
                taxloss11_14_Total += MathUtil.CFindPos(RL11[7] - RL11[13]) * 0.25M;
            }
            decimal taxloss15_12_Total = 0.00M;
            for (i = 0; i < T1Client.RL15Table.GroupCount; ++i)
            {
                RL15 = (TSingleGroup)T1Client.RL15Table[i];
                taxloss15_12_Total += MathUtil.CFindPos(RL15[56] - RL15[49]) * 0.25M;
            }
            decimal taxloss15_14_Total = 0.00M;
            for (i = 0; i < T1Client.RL15Table.GroupCount; ++i)
            {
                RL15 = (TSingleGroup)T1Client.RL15Table[i];
                taxloss15_14_Total += MathUtil.CFindPos(RL15[57] - RL15[61]) * 0.25M;
            }
            // RL15 Amt3 and Amt4 lines are weighted by the slip's percentage (field 47 / 100) and
            // rounded per slip by CDollar. Example: 35 = 1,000, 53 = 200 and 47 = 50 give 800 ×
            // 0.5 = 400.
            decimal taxloss15_Amt3_Total = 0.00M, taxloss15_Amt4_Total = 0.00M;
            for (i = 0; i < T1Client.RL15Table.GroupCount; ++i)
            {
                RL15 = (TSingleGroup)T1Client.RL15Table[i];
                taxloss15_Amt3_Total += MathUtil.CDollar(MathUtil.CFindPos(RL15[35] - RL15[53]) * (RL15[47] / 100));
                taxloss15_Amt4_Total += MathUtil.CDollar(MathUtil.CFindPos(RL15[36] - RL15[60]) * (RL15[47] / 100));
            }
            if (T1Spouse != null)
            {
                // The spouse's RL15 slips add into the same totals, but are weighted by field 46
                // rather than 47.
                for (i = 0; i < T1Spouse.RL15Table.GroupCount; ++i)
                {
                    RL15 = (TSingleGroup)T1Spouse.RL15Table[i];
                    taxloss15_Amt3_Total += MathUtil.CDollar(MathUtil.CFindPos(RL15[35] - RL15[53]) * (RL15[46] / 100));
                    taxloss15_Amt4_Total += MathUtil.CDollar(MathUtil.CFindPos(RL15[36] - RL15[60]) * (RL15[46] / 100));
                }
            }
            // Each of the six totals is rounded separately before adding. The Amt3 and Amt4 totals
            // take their quarter here, while the other four already had it in their loops; 400
            // from Amt3 alone adds 100.
            T1Client.TP1OtherDed[116] = MathUtil.CDollar(taxloss15_Amt3_Total * 0.25M) + MathUtil.CDollar(taxloss15_Amt4_Total * 0.25M) + MathUtil.CDollar(taxloss11_12_Total) + MathUtil.CDollar(taxloss11_14_Total) + MathUtil.CDollar(taxloss15_12_Total) + MathUtil.CDollar(taxloss15_14_Total);
            T1Client.TP96532[33] = T1Client.RL7Summary[6];
            T1Client.TP96532[65] = T1Client.TP96532.NCSum(new int[] { 32, 33 });
            T1Client.TP96532[66] = T1Client.TP96532[64];
            // Slot 67 scales 66 by the rate constant; 34 then takes the smaller of that and 65,
            // and serves as the limit shared out by the cascade below.
            T1Client.TP96532[67] = MathUtil.CDollar(T1Client.TP96532[66] * TaxConstants.TP1ScheduleDCIPRate);
            T1Client.TP96532[34] = MathUtil.CFindMin(T1Client.TP96532[65], T1Client.TP96532[67]);
            T1Client.TP96532[35] = T1Client.TP96532[27];
            // The cascade applies limit 34 in a fixed order to 35, 38, 41, 44, 47 and 50 (copies
            // of 27, 28, 29, 30, 31 and 33). Each step takes the smaller of what is left of 34 and
            // its own amount, and the unused part goes to 40, 43, 46, 49 and 52. Example: 34 =
            // 100, 35 = 60, 38 = 70 gives 36 = 60, 39 = 40, 40 = 30, and 42 onward get 0. When 34
            // is not positive, every applied slot is set to zero.
            if (T1Client.TP96532[34] > 0.00M)
            {
                T1Client.TP96532[36] = MathUtil.CFindMin(T1Client.TP96532[34], T1Client.TP96532[35]);
            }
            else
            {
                T1Client.TP96532[36] = 0.00M;
            }
            T1Client.TP96532[38] = T1Client.TP96532[28];
            if (T1Client.TP96532[34] > 0.00M)
            {
                T1Client.TP96532[39] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP96532[34] - T1Client.TP96532[36]), T1Client.TP96532[38]);
            }
            else
            {
                T1Client.TP96532[39] = 0.00M;
            }
            T1Client.TP96532[40] = MathUtil.CFindPos(T1Client.TP96532[38] - T1Client.TP96532[39]);
            T1Client.TP96532[41] = T1Client.TP96532[29];
            if (T1Client.TP96532[34] > 0.00M)
            {
                T1Client.TP96532[42] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39]), T1Client.TP96532[41]);
            }
            else
            {
                T1Client.TP96532[42] = 0.00M;
            }
            T1Client.TP96532[43] = MathUtil.CFindPos(T1Client.TP96532[41] - T1Client.TP96532[42]);
            T1Client.TP96532[44] = T1Client.TP96532[30];
            if (T1Client.TP96532[34] > 0.00M)
            {
                T1Client.TP96532[45] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] - T1Client.TP96532[42]), T1Client.TP96532[44]);
            }
            else
            {
                T1Client.TP96532[45] = 0.00M;
            }
            T1Client.TP96532[46] = MathUtil.CFindPos(T1Client.TP96532[44] - T1Client.TP96532[45]);
            T1Client.TP96532[47] = T1Client.TP96532[31];
            if (T1Client.TP96532[34] > 0.00M)
            {
                T1Client.TP96532[48] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] - T1Client.TP96532[42] - T1Client.TP96532[45]), T1Client.TP96532[47]);
            }
            else
            {
                T1Client.TP96532[48] = 0.00M;
            }
            T1Client.TP96532[49] = MathUtil.CFindPos(T1Client.TP96532[47] - T1Client.TP96532[48]);
            T1Client.TP96532[50] = T1Client.TP96532[33];
            if (T1Client.TP96532[34] > 0.00M)
            {
                T1Client.TP96532[51] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] - T1Client.TP96532[42] - T1Client.TP96532[45] - T1Client.TP96532[48]), T1Client.TP96532[50]);
            }
            else
            {
                T1Client.TP96532[51] = 0.00M;
            }
            T1Client.TP96532[52] = MathUtil.CFindPos(T1Client.TP96532[50] - T1Client.TP96532[51]);
            // Slot 53 totals the parts applied from limit 34 across the six steps.
            T1Client.TP96532[53] = T1Client.TP96532.NCSum(new int[] { 36, 39, 42, 45, 48, 51 });
            // Set to 1 when any leftover or limit 34 is positive, otherwise 0.
            T1Client.TP96532.B[0] = Convert.ToByte(T1Client.TP96532[40] > 0.00M || T1Client.TP96532[43] > 0.00M || T1Client.TP96532[46] > 0.00M || T1Client.TP96532[49] > 0.00M || T1Client.TP96532[52] > 0.00M || T1Client.TP96532[34] > 0.00M);
            // Slot 91 is not set in this method; its value comes from elsewhere.
            T1Client.TP96555.B[0] = Convert.ToByte(T1Client.TP96555[91] > 0.00M || T1Client.TP96555[75] > 0.00M);
        }

        /// <summary>
        /// Does nothing unless TP1Calc.B[2] is positive, and then computes every slot below in
        /// order.
        /// </summary>
        public static void CalcScheduleF(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1ScheduleF[0] = T1Client.TP1[33] + T1Client.Bankrupt[37];
                T1Client.TP1ScheduleF[1] = T1Client.TP1[10];
                T1Client.TP1ScheduleF[2] = T1Client.TP1[16];
                T1Client.TP1ScheduleF[3] = T1Client.TP1ScheduleF.Sum(1, 2);
                // Slot 4 is a plain difference and may go negative, unlike the CFindPos results
                // around it.
                T1Client.TP1ScheduleF[4] = T1Client.TP1ScheduleF[0] - T1Client.TP1ScheduleF[3];
                T1Client.TP1ScheduleF[5] = T1Client.TP1OtherIncome.NCSum(new int[] { 19, 91 });
                T1Client.TP1ScheduleF[6] = T1Client.TP1[0];
                T1Client.TP1ScheduleF[7] = T1Client.TP1[22];
                T1Client.TP1ScheduleF[69] = T1Client.TP1[203] + T1Client.TP1[217];
                T1Client.TP1ScheduleF[8] = MathUtil.CFindPos(T1Client.TP1ScheduleF[7] - T1Client.TP1ScheduleF[69]);
                T1Client.TP1ScheduleF[9] = T1Client.TP1[27];
                T1Client.TP1ScheduleF[11] = T1Client.TP1[28];
                T1Client.TP1ScheduleF[12] = T1Client.TP1[29];
                T1Client.TP1ScheduleF[48] = T1Client.TP1OtherIncome[35];
                T1Client.TP1ScheduleF[72] = T1Client.TP1OtherIncome[47];
                T1Client.TP1ScheduleF[49] = T1Client.TP1OtherIncome.NCSum(new int[] { 46, 78, 80 });
                T1Client.TP1ScheduleF[14] = T1Client.TP1ScheduleF.NCSum(new int[] { 5, 6, 8, 9, 11, 12, 49, 48, 72 });
                T1Client.TP1ScheduleF[36] = T1Client.T1SocialBenefitsRepayment[10];
                // Adds the deduction slots and the CFindPos of 69 minus 126 from TP1OtherDed,
                // which CalcScheduleD does not touch in these slots.
                T1Client.TP1ScheduleF[50] = T1Client.TP1OtherDed.NCSum(new int[] { 20, 22, 7, 93 }) + MathUtil.CFindPos(T1Client.TP1OtherDed[69] - T1Client.TP1OtherDed[126]);
                T1Client.TP1ScheduleF[71] = T1Client.TP1OtherDed[80];
                T1Client.TP1ScheduleF[70] = T1Client.TP1[205];
                T1Client.TP1ScheduleF[15] = T1Client.TP1ScheduleF[4] - T1Client.TP1ScheduleF[14];
                T1Client.TP1ScheduleF[51] = T1Client.TP1OtherDed.NCSum(new int[] { 51, 52, 53, 54, 23, 25, 81, 117, 123, 124 });
                T1Client.TP1ScheduleF[52] = T1Client.TP1[58];
                T1Client.TP1ScheduleF[53] = T1Client.TP1[60];
                T1Client.TP1ScheduleF[54] = T1Client.TP1[62];
                T1Client.TP1ScheduleF[55] = MathUtil.CFindPos(T1Client.TP1OtherDed[110] - T1Client.TP1OtherDed[105]);
                // When TP1[10] is zero, slots 18, 41 and 45 join the deduction sum in 56;
                // otherwise only 19, 36, 37, 39 and 63 are summed.
                if (T1Client.TP1[10] == 0)
                {
                    T1Client.TP1ScheduleF[56] = T1Client.TP1OtherDed.NCSum(new int[] { 18, 19, 36, 37, 39, 41, 45, 63 });
                }
                else
                {
                    T1Client.TP1ScheduleF[56] = T1Client.TP1OtherDed.NCSum(new int[] { 19, 36, 37, 39, 63 });
                }
                // Slot 57 combines the range Sum over 50 to 56 with slots 36, 70 and 71; 58 is the
                // result compared with the thresholds below.
                T1Client.TP1ScheduleF[57] = T1Client.TP1ScheduleF.Sum(50, 56) + T1Client.TP1ScheduleF.NCSum(new int[] { 36, 70, 71 });
                T1Client.TP1ScheduleF[58] = T1Client.TP1ScheduleF[15] - T1Client.TP1ScheduleF[57];
                // First band: 59 takes 58 only when Amount1 < 58 <= Amount3, and 61 is the excess
                // over Amount1. For example, 58 = 1,500 against Amount1 = 1,000 gives the CFindPos
                // of 500, and 1% of that is 5.00 before the Max1 cap.
                if (T1Client.TP1ScheduleF[58] > TaxConstants.TP1ScheduleFAmount1 && T1Client.TP1ScheduleF[58] <= TaxConstants.TP1ScheduleFAmount3)
                {
                    T1Client.TP1ScheduleF[59] = MathUtil.CFindPos(T1Client.TP1ScheduleF[58]);
                }
                else
                {
                    T1Client.TP1ScheduleF[59] = 0.00M;
                }
                T1Client.TP1ScheduleF[60] = TaxConstants.TP1ScheduleFAmount1;
                T1Client.TP1ScheduleF[61] = MathUtil.CFindPos(T1Client.TP1ScheduleF[59] - T1Client.TP1ScheduleF[60]);
                T1Client.TP1ScheduleF[42] = 1;
                // A set Bankrupt.B[1] flag zeroes the 1% amount in both bands.
                if (T1Client.Bankrupt.B[1] == 1)
                {
                    T1Client.TP1ScheduleF[62] = 0.00M;
                }
                else
                {
                    T1Client.TP1ScheduleF[62] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.TP1ScheduleF[61] * 0.01M), TaxConstants.TP1ScheduleFMax1);
                }
                T1Client.TP1ScheduleF[44] = 0.00M;
                // Between Amount3 and Amount2, 45 is fixed at Max1; elsewhere it is 62 capped at
                // Max1, which is zero outside the first band.
                if (T1Client.TP1ScheduleF[58] > TaxConstants.TP1ScheduleFAmount3 && T1Client.TP1ScheduleF[58] <= TaxConstants.TP1ScheduleFAmount2)
                {
                    T1Client.TP1ScheduleF[45] = TaxConstants.TP1ScheduleFMax1;
                }
                else
                {
                    T1Client.TP1ScheduleF[45] = MathUtil.CFindMin(T1Client.TP1ScheduleF[62], TaxConstants.TP1ScheduleFMax1);
                }
                T1Client.TP1ScheduleF[63] = TaxConstants.TP1ScheduleFMax1;
                // Second band: above Amount2, 66 is the excess over Amount2; its 1% is capped at
                // Max2 and then added to Max1 (slot 63) under the overall cap Max3.
                if (T1Client.TP1ScheduleF[58] > TaxConstants.TP1ScheduleFAmount2)
                {
                    T1Client.TP1ScheduleF[64] = MathUtil.CFindPos(T1Client.TP1ScheduleF[58]);
                }
                else
                {
                    T1Client.TP1ScheduleF[64] = 0.00M;
                }
                T1Client.TP1ScheduleF[65] = TaxConstants.TP1ScheduleFAmount2;
                T1Client.TP1ScheduleF[66] = MathUtil.CFindPos(T1Client.TP1ScheduleF[64] - T1Client.TP1ScheduleF[65]);
                T1Client.TP1ScheduleF[43] = 1;
                if (T1Client.Bankrupt.B[1] == 1)
                {
                    T1Client.TP1ScheduleF[67] = 0.00M;
                }
                else
                {
                    T1Client.TP1ScheduleF[67] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.TP1ScheduleF[66] * 0.01M), TaxConstants.TP1ScheduleFMax2);
                }
                if (T1Client.TP1ScheduleF[64] > 0.00M)
                {
                    T1Client.TP1ScheduleF[68] = MathUtil.CFindMin(T1Client.TP1ScheduleF.NCSum(new int[] { 67, 63 }), TaxConstants.TP1ScheduleFMax3);
                }
                else
                {
                    T1Client.TP1ScheduleF[68] = 0.00M;
                }
            }
        }

        /// <summary>
        /// Does nothing unless TP1Calc.B[2] is positive. It first fixes the relationship rows, then
        /// computes the amounts.
        /// </summary>
        public static void CalcTP1ScheduleS(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // The transfer table is forced to four rows on every run, whatever count it had
                // before.
                T1Client.TP1STransfer.GroupCount = 4;
                decimal age;

                int i;
                for (i = 0; i < T1Client.TP1STransfer.GroupCount; ++i)
                {
                    TSingleGroup group = T1Client.TP1STransfer[i];
                    byte col = 0;

                    // The 0x40 flag on text slot 1 (or slot 0 below) decides whether the row is
                    // matched by the relationship word or by the person's name.
                    if ((group.SF[1] & 0x40) == 0x40 && (!string.IsNullOrEmpty(group.PeekS(1))))
                    {
                        // Matching ignores case, and Mother/Mère maps to column 2 only when
                        // TP1CalcRelation.B[2] is found by IsByteInArray in {1, 2}; otherwise col
                        // stays 0.
                        if (group.S[1].ToLower().CompareTo("Mother".ToLower()) == 0 || group.S[1].ToLower().CompareTo("Mère".ToLower()) == 0)
                        {
                            if (IsByteInArray(T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 }))
                            {
                                col = 2;
                            }
                            else
                            {
                                col = 0;
                            }
                        }
                        if (group.S[1].ToLower().CompareTo("Father".ToLower()) == 0 || group.S[1].ToLower().CompareTo("Père".ToLower()) == 0)
                        {
                            if (IsByteInArray(T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 }))
                            {
                                col = 1;
                            }
                            else
                            {
                                col = 0;
                            }
                        }

                        // For any other relationship word col stays 0, so this first copy also
                        // fires when TP1CalcRelation.B[1] is 0. The slot order differs between the
                        // two sources: 1, 6, 5, 7 versus 0, 3, 2, 4.
                        if (T1Client.TP1CalcRelation.B[1] == col && T1Client.TP1CalcRelation.S[1] != string.Empty)
                        {
                            group.S[0] = T1Client.TP1CalcRelation.S[1];
                            group.S[2] = T1Client.TP1CalcRelation.S[6];
                            group.S[3] = T1Client.TP1CalcRelation.S[5];
                            group.S[4] = T1Client.TP1CalcRelation.S[7];
                        }
                        else if (col != 0 && T1Client.TP1CalcRelation.S[0] != string.Empty)
                        {
                            group.S[0] = T1Client.TP1CalcRelation.S[0];
                            group.S[2] = T1Client.TP1CalcRelation.S[3];
                            group.S[3] = T1Client.TP1CalcRelation.S[2];
                            group.S[4] = T1Client.TP1CalcRelation.S[4];
                        }
                    }
                    else if ((group.SF[0] & 0x40) == 0x40 && (!string.IsNullOrEmpty(group.PeekS(0))))
                    {
                        // A name row takes the column stored beside the first matching name in
                        // TP1CalcRelation, checking name slot 1 before slot 0, and copies that
                        // person's other three text slots.
                        if (!string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[1]) && group.S[0].ToLower().CompareTo(T1Client.TP1CalcRelation.S[1].ToLower()) == 0)
                        {
                            col = T1Client.TP1CalcRelation.B[1];
                            group.S[2] = T1Client.TP1CalcRelation.S[6];
                            group.S[3] = T1Client.TP1CalcRelation.S[5];
                            group.S[4] = T1Client.TP1CalcRelation.S[7];
                        }
                        else if (!string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[0]) && group.S[0].ToLower().CompareTo(T1Client.TP1CalcRelation.S[0].ToLower()) == 0)
                        {
                            col = T1Client.TP1CalcRelation.B[0];
                            group.S[2] = T1Client.TP1CalcRelation.S[3];
                            group.S[3] = T1Client.TP1CalcRelation.S[2];
                            group.S[4] = T1Client.TP1CalcRelation.S[4];
                        }
                        else
                        {
                            col = 0;
                        }

                        // Writes the resource string for the matched column into slot 1. The final
                        // check below compares against the literal English and French words, so
                        // B[0] is 3 only if the resource text equals one of them.
                        if (col == 2)
                        {
                            group.S[1] = T1Client.ResourceStrings[T12011Main.mstMother];
                        }
                        else if (col == 1)
                        {
                            group.S[1] = T1Client.ResourceStrings[T12011Main.mstFather];
                        }
                    }
                    if (group.S[1].ToLower().CompareTo("Mother".ToLower()) == 0 || group.S[1].ToLower().CompareTo("Mère".ToLower()) == 0 ||
                        group.S[1].ToLower().CompareTo("Father".ToLower()) == 0 || group.S[1].ToLower().CompareTo("Père".ToLower()) == 0)
                    {
                        group.B[0] = 3;
                    }
                    else
                    {
                        group.B[0] = 0;
                    }
                }
                // Slot 0 starts from the parental contribution constant before slip income is
                // added.
                T1Client.TP1ScheduleS[0] = TaxConstants.TP1STransferContributionParental;

                // Age is measured at the end of the tax year from the birth value in T1Info[3].
                // Only exactly 18 gets the monthly proration, and Amt3_2 stays 0 otherwise.
                age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 0);

                decimal Amt3_2 = 0.0M;
                if (age == 18)
                {
                    T1Client.TP1ScheduleS.R[13] = TaxConstants.TP1SMonthlyTransferContributionParental;
                    //The count of age >= 18 is till the month person reach their 18-year old birthday month(eg. if born on Jan 1, then month is 1 and if born on Aug 01, then month will be 8)
                    T1Client.TP1ScheduleS.R[14] = MathUtil.FindMonth(T1Client.T1Info[3]);
                    // Example: a monthly amount of 100 with a birth month of 8 gives 800.
                    T1Client.TP1ScheduleS.R[15] = MathUtil.CDollar(T1Client.TP1ScheduleS.R[13] * T1Client.TP1ScheduleS.R[14]);
					Amt3_2 = T1Client.TP1ScheduleS.R[15];
                }
                else
                {
                    T1Client.TP1ScheduleS.ClearReals(new int[] { 13, 14, 15 });
                }

                // Income slots are filled only when the RL8 amount is positive and age is at least
                // 18; otherwise they are cleared.
                if (T1Client.RL8Summary[1] > 0.0M && age >= 18)
                {
                    T1Client.TP1ScheduleS[1] = T1Client.RL8Summary[1];
                    T1Client.TP1ScheduleS[2] = T1Client.TP1ScheduleS.Sum(0, 1);
					T1Client.TP1ScheduleS[3] = Amt3_2;
                    T1Client.TP1ScheduleS.R[10] = T1Client.TP1.R[48];
                    // R[12] is five times R[41], which this method does not set.
                    T1Client.TP1ScheduleS.R[12] = MathUtil.CDollar(T1Client.TP1ScheduleS.R[41] * 5M);
                    T1Client.TP1ScheduleS.R[11] = T1Client.TP1ScheduleS.NCSum(new int[] { 3, 10, 12 });
                }
                else
                {
                    T1Client.TP1ScheduleS.ClearReals(new int[] { 1, 2, 3, 10, 11, 12 });
                }
				// Runs in both branches, so it reads 2 and 11 as either just computed or just
				// cleared.
				T1Client.TP1ScheduleS[4] = MathUtil.CFindPos(T1Client.TP1ScheduleS[2] - T1Client.TP1ScheduleS[11]);
                T1Client.TP1ScheduleS[5] = T1Client.TP1[85];
                // Slot 6 scales TP1[85] by the transfer rate, and 7 is what remains of 4 after it.
                T1Client.TP1ScheduleS[6] = MathUtil.CDollar(T1Client.TP1ScheduleS[5] * TaxConstants.TP1STransferRate);
                T1Client.TP1ScheduleS[7] = MathUtil.CFindPos(T1Client.TP1ScheduleS[4] - T1Client.TP1ScheduleS[6]);
                // Records the forced row count of 4.
                T1Client.TP1ScheduleS.B[1] = (byte)T1Client.TP1STransfer.GroupCount;
            }
        }

        /// <summary>
        /// Does nothing unless the client's TP1Calc.B[2] is positive. T1Spouse may be null.
        /// </summary>
        public static void PreCalcScheduleQ(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T12011Client T1ClientQ;
                T12011Client T1SpouseQ;

                // When change bit 64 is set on the spouse's T1032 group, the spouse becomes the
                // primary side so that its choice drives the other.
                if (T1Spouse != null && ((int)((TPrimativeGroup)T1Spouse.T1032).Changes & 64) != 0)
                {
                    T1ClientQ = T1Spouse;
                    T1SpouseQ = T1Client;
                }
                else
                {
                    T1ClientQ = T1Client;
                    T1SpouseQ = T1Spouse;
                }
                if (T1SpouseQ != null)
                {
                    // If either side has bit 1 of BF[0] set, the other side's B[0] becomes the
                    // opposite choice: 1 when it holds 2, and 2 for any other value. The spouse
                    // side is checked first, so it wins when both are flagged.
                    if ((T1ClientQ.TP1ScheduleQ.BF[0] & 1) == 1 || (T1SpouseQ.TP1ScheduleQ.BF[0] & 1) == 1)
                    {
                        if ((T1SpouseQ.TP1ScheduleQ.BF[0] & 1) == 1)
                        {
                            if (T1SpouseQ.TP1ScheduleQ.B[0] == 2)
                            {
                                T1ClientQ.TP1ScheduleQ.B[0] = 1;
                            }
                            else
                            {
                                T1ClientQ.TP1ScheduleQ.B[0] = 2;
                            }
                        }
                        else
                        {
                            if (T1ClientQ.TP1ScheduleQ.B[0] == 2)
                            {
                                T1SpouseQ.TP1ScheduleQ.B[0] = 1;
                            }
                            else
                            {
                                T1SpouseQ.TP1ScheduleQ.B[0] = 2;
                            }
                        }
                    }
                    else
                    {
                        // When neither side is flagged, each side's B[0] is copied from its own
                        // T1032.B[0].
                        T1ClientQ.TP1ScheduleQ.B[0] = T1ClientQ.T1032.B[0];
                        T1SpouseQ.TP1ScheduleQ.B[0] = T1SpouseQ.T1032.B[0];
                    }
                }
                else
                {
                    T1ClientQ.TP1ScheduleQ.B[0] = T1ClientQ.T1032.B[0];
                }

                // Copies the same two T1Info text slots into RetirementIncomeTransfer for the
                // client, and for the spouse when one is present.
                T1Client.RetirementIncomeTransfer.S[1] = T1Client.T1Info.S[3];
                T1Client.RetirementIncomeTransfer.S[2] = T1Client.T1Info.S[23];
                if (T1Spouse != null)
                {
                    T1Spouse.RetirementIncomeTransfer.S[1] = T1Spouse.T1Info.S[3];
                    T1Spouse.RetirementIncomeTransfer.S[2] = T1Spouse.T1Info.S[23];
                }
            }
        }
    }
}
