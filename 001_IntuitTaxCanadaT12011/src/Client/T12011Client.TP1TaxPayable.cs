/*
 * Fills calculated slots of several T12011Client groups (TP1, TP1ScheduleE, TP77642 and its table,
 * TP22, TP25) from values already stored on the same return. It does this through static methods
 * that take the client object and write their results back into it. Every method does nothing
 * unless TP1Calc.B[2] is positive. CalcTP1IncomeTaxAndContributionsPayable builds Schedule E
 * totals and TP1[39], runs CalcRL10Part2, CalcTP22 and CalcRemainingTP22, then picks TP1[40] from
 * TP1, TP22 or TP25 slots. CalcTP77642 derives a long chain of TP77642 slots, reading TP1[40],
 * TP1[41] and TP22 and TP25 slots that the other methods write. CalcRemainingTP22PartII and
 * CalcTP25PartII each reduce an amount by a percentage share of TP1[41].
 */
using System.Linq;

using ProFileTL.Client;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// T1Spouse is used only to pass on to CalcTP22. Every path through the body ends by
        /// writing TP1[40]. That value is a plain difference and can be negative, unless the B[17]
        /// branch replaces it with a negative TP25 or TP22 amount.
        /// </summary>
        public static void CalcTP1IncomeTaxAndContributionsPayable(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Every method here shares this gate: when TP1Calc.B[2] is zero or negative, nothing
            // is written and the earlier values stay in place.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1ScheduleE[3] = T1Client.TP1[124];
                // SumForms(57) adds slot 57 across the copies of the TP772 multi-form, so copies
                // holding 100 and 250 give 350.
                T1Client.TP1ScheduleE[5] = ((TMultiForm)T1Client.TP772).SumForms(57);
                // Slot 38 totals slots 3, 5 and 17, and slot 6 then subtracts it from slot 2, so
                // 38 must be assigned before 6.
                T1Client.TP1ScheduleE[38] = T1Client.TP1ScheduleE.NCSum(new int[] { 3, 5, 17 });
                // When T1Info[4] is on or after StartOfTaxYear, the amount is forced to zero.
                // Otherwise RL26[1] is capped by the limit constant through CFindMin, so 7000
                // against a limit of 5000 would give 5000.
                if (T1Client.T1Info[4] >= TaxConstants.StartOfTaxYear)
                {
                    T1Client.TP1[162] = 0.00m;
                }
                else
                {
                    T1Client.TP1[162] = MathUtil.CFindMin(T1Client.RL26[1], TaxConstants.TP1TaxPurchaseTowardsPurchaseOfCapitalLimit);
                }
                T1Client.TP1ScheduleE[6] = T1Client.TP1ScheduleE[2] - T1Client.TP1ScheduleE[38];
                // CalcRL10Part2 runs after TP1[162] and Schedule E slot 6 are set, and before
                // TP1[39] is summed from slots 153, 154, 162 and 159.
                CalcRL10Part2(T1Client);
                T1Client.TP1[39] = T1Client.TP1.NCSum(new int[] { 153, 154, 162, 159 });
                T1Client.TP1[152] = T1Client.TP1ScheduleE[6];
                // The flag becomes 1 when either table's slot-0 slip total reaches 300 on its own.
                // Totals of 250 and 320 set it, while 299 and 299 leave it at 0, because the two
                // tables are never added together.
                if (T1Client.TP7662RetroactiveTable.SumSlips(0) >= 300.00m || T1Client.TP7662SupportTable.SumSlips(0) >= 300.00m)
                {
                    T1Client.TP1.B[18] = 1;
                }
                else
                {
                    T1Client.TP1.B[18] = 0;
                }
                // CalcTP22 and CalcRemainingTP22 run before the branch below, which reads TP22
                // slot 43 and TP25 slot 25.
                CalcTP22(T1Client, T1Spouse);
                CalcRemainingTP22(T1Client);
                // With TP1.B[17] equal to 1, a negative TP25[25] (when T1Info.B[11] is not 6) or a
                // negative TP22[43] (when it is 6) replaces the difference. This happens only if
                // T2203Income[5].R[4] is positive. A zero or positive amount falls through to the
                // plain difference.
                if (T1Client.TP1.B[17] == 1)
                {
                    if (T1Client.T1Info.B[11] != 6 && T1Client.T2203Income[5].R[4] > 0.00m && T1Client.TP25.PeekR(25) < 0.00m)
                    {
                        T1Client.TP1[40] = T1Client.TP25.PeekR(25);
                        return;
                    }
                    if (T1Client.T1Info.B[11] == 6 && T1Client.T2203Income[5].R[4] > 0.00m && T1Client.TP22.PeekR(43) < 0.00m)
                    {
                        T1Client.TP1[40] = T1Client.TP22.PeekR(43);
                        return;
                    }
                    // TP1[152] of 1200 and TP1[39] of 1500 give -300, and nothing clamps the
                    // result at zero.
                    T1Client.TP1[40] = T1Client.TP1[152] - T1Client.TP1[39];
                    return;
                }
                else
                {
                    T1Client.TP1[40] = T1Client.TP1[152] - T1Client.TP1[39];
                    return;
                }
            }
            else return;
        }
        /// <summary>
        /// Most statements read slots assigned just above them, so moving one can make it read a
        /// stale value. Inputs come from TP1 and its schedules, RL7Summary, RL15Table, the TP128
        /// copies, TP22, TP25 and T2203Income. TP1[40] and TP1[41] are read as they stand when this
        /// runs.
        /// </summary>
        public static void CalcTP77642(T12011Client T1Return)
        {
            if (T1Return.TP1Calc.B[2] > 0)
            {
                // Copies three T1Info strings in reverse order: S[4] goes to S[0], S[3] to S[1]
                // and S[1] to S[2].
                T1Return.TP77642.S[0] = T1Return.T1Info.S[4];
                T1Return.TP77642.S[1] = T1Return.T1Info.S[3];
                T1Return.TP77642.S[2] = T1Return.T1Info.S[1];
                // Table slot 23 totals the available amounts in slots 1, 5, 8, 11, 14, 17 and 20.
                // The allocation at the end of the method draws these same slots down, and
                // TP77642[38] is copied from this total.
                T1Return.TP77642Table[23] = T1Return.TP77642Table.NCSum(new int[] { 1, 5, 8, 11, 14, 17, 20 });
                T1Return.TP77642[61] = T1Return.TP1ScheduleG[95];
                // [63] is the positive part of 61 plus 62, and [64] is the positive part of 61, so
                // [65] is the amount 62 adds on top. For example, 61 = 400 with 62 = 150 gives
                // 550, 400 and 150, while 61 = -100 with 62 = 150 gives 50, 0 and 50.
                T1Return.TP77642[63] = MathUtil.CFindPos(T1Return.TP77642.Sum(61, 62));
                T1Return.TP77642[64] = MathUtil.CFindPos(T1Return.TP77642[61]);
                T1Return.TP77642[65] = MathUtil.CFindPos(T1Return.TP77642[63] - T1Return.TP77642[64]);
                decimal TP77642LossTotal;
                TP77642LossTotal = 0m;
                // Adds the size of each negative partnership R[0] and ignores positive ones, so
                // amounts of -500 and 300 add 500.
                for (int index = T1Return.TP1NetPartnershipIncTable.GroupCount - 1; index >= 0; index--)
                {
                    TSingleGroup partnership = T1Return.TP1NetPartnershipIncTable[index];
                    TP77642LossTotal = TP77642LossTotal + MathUtil.CFindPos(-partnership.R[0]);
                }
                // TP1OtherDed[73] joins the loss total only when TP1InvestIncome[14] is negative.
                // [80] takes it in the opposite case, so the amount lands in exactly one of the
                // two places.
                if (T1Return.TP1InvestIncome[14] < 0.00m)
                {
                    TP77642LossTotal = TP77642LossTotal + T1Return.TP1OtherDed[73];
                }
                decimal Line69_712;
                Line69_712 = 0m;
                decimal Line71_712;
                Line71_712 = 0m;
                // Each RL15 slip is sorted by B[1]. Slips with B[1] 6, B[2] not 2 and a negative
                // R[2]+R[0] feed Line69_712. Slips with B[1] 7 add the positive part of R[14] to
                // Line71_712. Separately, any B[1] 6 slip with a negative R[0] also adds that loss
                // to TP77642LossTotal.
                for (int index = T1Return.RL15Table.GroupCount - 1; index >= 0; index--)
                {
                    TSingleGroup rl15 = T1Return.RL15Table[index];
                    if (rl15.B[1] == 6 && rl15.B[2] != 2 && rl15.R[2] + rl15.R[0] < 0.00m)
                    {
                        Line69_712 = Line69_712 + MathUtil.CFindPos(-rl15.R[2] + rl15.R[0]);
                    }
                    else if (rl15.B[1] == 7)
                    {
                        Line71_712 = Line71_712 + MathUtil.CFindPos(rl15.R[14]);
                    }
                    if (rl15.B[1] == 6 && rl15.R[0] < 0.00m)
                    {
                        TP77642LossTotal = TP77642LossTotal + MathUtil.CFindPos(-rl15.R[0]);
                    }
                }
                // [66] adds the sizes of a negative TP1InvestIncome[13] and [14] to the
                // accumulated loss total, and [68] keeps the part above [67].
                T1Return.TP77642[66] = MathUtil.CFindPos(-T1Return.TP1InvestIncome[13]) + MathUtil.CFindPos(-T1Return.TP1InvestIncome[14]) + TP77642LossTotal;
                T1Return.TP77642[68] = MathUtil.CFindPos(T1Return.TP77642[66] - T1Return.TP77642[67]);
                // TP128, TP128Client and TP128Owners are read at the same index for each TP128
                // copy. The first owner's R[0] acts as a percentage, so 13 = 10000, 14 = 4000 and
                // an owner R[0] of 25 give a share of 1500.
                for (int index = T1Return.TP128.CopyCount - 1; index >= 0; index--)
                {
                    TSingleGroup tp128 = T1Return.TP128[index];
                    TSingleGroup tp128Client = T1Return.TP128Client[index];
                    TExpandingGroup tp128Owners = T1Return.TP128Owners[index];
                    // A copy with B[2] 0, a non-empty S[10] and a negative TP128Client[23] adds
                    // that loss to Line69_712. Every other copy adds its rounded owner share of 13
                    // minus 14 to Line71_712, even when that share is negative.
                    if (tp128.B[2] == 0 && tp128.S[10].Length > 0 && tp128Client[23] < 0.00m)
                    {
                        Line69_712 = Line69_712 + MathUtil.CFindPos(-tp128Client[23]);
                    }
                    else
                    {
                        Line71_712 = Line71_712 + MathUtil.CDollar((tp128[13] - tp128[14]) * (tp128Owners[0].R[0] / 100.00m));
                    }
                }
                T1Return.TP77642[69] = Line69_712;
                T1Return.TP77642[96] = Line71_712;
                // [72] sums 70 and 71, and [73] is the part of [69] not covered by it, floored at
                // zero.
                T1Return.TP77642[72] = T1Return.TP77642.Sum(70, 71);
                T1Return.TP77642[73] = MathUtil.CFindPos(T1Return.TP77642[69] - T1Return.TP77642[72]);
                T1Return.TP77642[75] = T1Return.TP77642.NCSum(new int[] { 68, 73, 74 });
                T1Return.TP77642[77] = T1Return.TP1InvestIncome[10];
                T1Return.TP77642[78] = T1Return.TP77642.Sum(76, 77);
                if (T1Return.TP1InvestIncome[14] >= 0.00m)
                {
                    T1Return.TP77642[80] = T1Return.TP1OtherDed[73];
                }
                else T1Return.TP77642[80] = 0.00m;
                T1Return.TP77642[84] = T1Return.TP77642.NCSum(new int[] { 79, 80, 83 });
                T1Return.TP77642[85] = MathUtil.CFindPos(T1Return.TP1InvestIncome[14]);
                T1Return.TP77642[86] = MathUtil.CFindPos(T1Return.TP77642[84] - T1Return.TP77642[85]);
                T1Return.TP77642[87] = T1Return.T1Resource[136];
                T1Return.TP77642[88] = T1Return.TP1[64];
                T1Return.TP77642[89] = T1Return.TP1OtherDed.NCSum(new int[] { 28, 29, 33 });
                T1Return.TP77642[90] = T1Return.TP1OtherDed[40];
                T1Return.TP77642[91] = T1Return.TP77642.Sum(87, 90);
                T1Return.TP77642[92] = MathUtil.CFindPos(T1Return.TP1InvestIncome[13]) + T1Return.TP1OtherIncome[67];
                T1Return.TP77642[93] = T1Return.TP1OtherIncome[66];
                T1Return.TP77642[94] = T1Return.TP77642.Sum(92, 93);
                T1Return.TP77642[95] = MathUtil.CFindPos(T1Return.TP77642[91] - T1Return.TP77642[94]);
                // Line71_712 restarts at zero for a second total. It collects the rounded owner
                // shares of the TP128 copies that pass the loss test, plus RL15 slips meeting the
                // same B[1] 6 test as before. [97] keeps the part of that total above [73].
                Line71_712 = 0.00m;
                for (int index = T1Return.TP128.CopyCount - 1; index >= 0; index--)
                {
                    TSingleGroup tp128 = T1Return.TP128[index];
                    TSingleGroup tp128Client = T1Return.TP128Client[index];
                    TExpandingGroup tp128Owners = T1Return.TP128Owners[index];
                    if (tp128.B[2] == 0 && tp128.S[10] != null && tp128.S[10] != "" && tp128Client[23] < 0.00m)
                    {
                        Line71_712 = Line71_712 + MathUtil.CDollar((tp128[13] - tp128[14]) * (tp128Owners[0].R[0] / 100.00m));
                    }
                }
                for (int index = T1Return.RL15Table.GroupCount - 1; index >= 0; index--)
                {
                    TSingleGroup rl15 = T1Return.RL15Table[index];
                    if (rl15.B[1] == 6 && rl15.B[2] != 2 && rl15.R[2] + rl15.R[0] < 0.00m)
                    {
                        Line71_712 = Line71_712 + MathUtil.CFindPos(-rl15.R[2] + rl15.R[0]);
                    }
                }
                T1Return.TP77642[97] = MathUtil.CFindPos(Line71_712 - T1Return.TP77642[73]);
                T1Return.TP77642[98] = T1Return.TP77642.Sum(96, 97);
                decimal Line72_712;
                Line72_712 = 0m;
                for (int index = T1Return.TP128.CopyCount - 1; index >= 0; index--)
                {
                    TSingleGroup tp128 = T1Return.TP128[index];
                    TSingleGroup tp128Client = T1Return.TP128Client[index];
                    TExpandingGroup tp128Owners = T1Return.TP128Owners[index];
                    // This condition is the exact negation of the loss test above, so each TP128
                    // copy falls in one of the two totals. Here the owner share counts only when
                    // it is positive.
                    if (tp128.B[2] != 0 || tp128.S[10] == null || tp128.S[10] == "" || tp128Client[23] >= 0.00m)
                    {
                        Line72_712 = Line72_712 + MathUtil.CFindPos((tp128[13] - tp128[14]) * (tp128Owners[0].R[0] / 100.00m));
                    }
                }
                for (int index = T1Return.RL15Table.GroupCount - 1; index >= 0; index--)
                {
                    TSingleGroup rl15 = T1Return.RL15Table[index];
                    // RL15 slips with B[1] 7 add the positive part of R[2] plus R[14].
                    if (rl15.B[1] == 7)
                    {
                        Line72_712 = Line72_712 + MathUtil.CFindPos(rl15.NCSum(new int[] { 2, 14 }));
                    }
                }
                T1Return.TP77642[99] = MathUtil.CFindPos(Line72_712);
                T1Return.TP77642[100] = MathUtil.CFindPos(T1Return.TP77642[98] - T1Return.TP77642[99]);
                T1Return.TP77642[214] = T1Return.TP1OtherDed[113];
                T1Return.TP77642[104] = T1Return.TP1OtherDed[115];
                T1Return.TP77642[111] = T1Return.TP77642.NCSum(new int[] { 106, 107, 109, 110 });
                T1Return.TP77642[112] = T1Return.TP1OtherDed[0];
                T1Return.TP77642[215] = T1Return.TP1OtherDed[44];
                T1Return.TP77642[113] = MathUtil.CDollar(T1Return.TP77642[215] * .5m);
                T1Return.TP77642[114] = T1Return.TP77642.Sum(112, 113);
                T1Return.TP77642[115] = T1Return.TP77642.NCSum(new int[] { 104, 111, 114, 214 });
                T1Return.TP77642[117] = T1Return.RL7Summary[8];
                T1Return.TP77642[119] = T1Return.TP1[22];
                // Line72_712 is reused here as a scratch value, and again for slot 23, independent
                // of its earlier total. [191] is TP1[22] less TP1[203] and TP1[217], floored at
                // zero.
                Line72_712 = T1Return.TP1[203] + T1Return.TP1[217];
                T1Return.TP77642[190] = Line72_712;
                T1Return.TP77642[191] = MathUtil.CFindPos(T1Return.TP77642[119] - T1Return.TP77642[190]);
                T1Return.TP77642[120] = T1Return.TP1[62];
                T1Return.TP77642[122] = T1Return.TP1[77];
                T1Return.TP77642[137] = T1Return.TP77642.NCSum(new int[] { 120, 122 });
                var T77642Struct_N1 = T1Return.TP77642;
                // AssignValues writes one amount, the positive part of [137] minus [125], into
                // both slot 126 and slot 127.
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T77642Struct_N1, 126), StructUtil.ValueRef(T77642Struct_N1, 127) }, MathUtil.CFindPos(T77642Struct_N1[137] - T77642Struct_N1[125]));
                // The rate is stored scaled by 10000, and the next line divides by 100 and then by
                // 10000, so [128] equals [127] times the rate over 100. For example, [127] = 1000
                // with [138] = 5000 gives 1000 × 50 / 10000 = 5.
                T1Return.TP77642[138] = TaxConstants.TP77642WC5Rate * 10000.00m;
                T1Return.TP77642[128] = MathUtil.CDollar(T1Return.TP77642[127] * (T1Return.TP77642[138] / 100.00m) / 10000.00m);
                T1Return.TP77642[129] = T1Return.TP77642.NCSum(new int[] { 117, 191, 128 });
                T1Return.TP77642[150] = T1Return.TP1ScheduleN[4];
                T1Return.TP77642[151] = T1Return.TP1ScheduleN[19];
                T1Return.TP77642[152] = T1Return.TP77642.NCSum(new int[] { 150, 151 });
                T1Return.TP77642[153] = T1Return.TP77642[75];
                T1Return.TP77642[154] = T1Return.TP77642[78];
                T1Return.TP77642[155] = T1Return.TP77642[84];
                T1Return.TP77642[158] = T1Return.TP77642[86];
                // CFindMin caps one amount by another here and again for [165], so 155 = 800 and
                // 158 = 600 give 600.
                T1Return.TP77642[159] = MathUtil.CFindMin(T1Return.TP77642[155], T1Return.TP77642[158]);
                T1Return.TP77642[160] = T1Return.TP77642[87];
                T1Return.TP77642[162] = T1Return.TP1ScheduleN[2];
                T1Return.TP77642[163] = T1Return.TP77642.NCSum(new int[] { 160, 162 });
                T1Return.TP77642[164] = T1Return.TP77642[95];
                T1Return.TP77642[165] = MathUtil.CFindMin(T1Return.TP77642[163], T1Return.TP77642[164]);
                T1Return.TP77642[166] = T1Return.TP77642[110];
                T1Return.TP77642[167] = T1Return.TP1ScheduleN[18];
                T1Return.TP77642[168] = T1Return.TP77642[125];
                T1Return.TP77642[169] = MathUtil.CFindPos(T1Return.TP77642[167] - T1Return.TP77642[168]);
                T1Return.TP77642[171] = T1Return.TP77642[169];
                // [172] is half of [171], rounded with CDollar. [181] and [113] use the same
                // halving.
                T1Return.TP77642[172] = MathUtil.CDollar(T1Return.TP77642[171] * 0.5m);
                T1Return.TP77642[173] = T1Return.TP77642.NCSum(new int[] { 153, 154, 159, 165, 166, 172 });
                T1Return.TP77642[24] = MathUtil.CFindPos(T1Return.TP77642[152] - T1Return.TP77642[173]);
                T1Return.TP77642[174] = T1Return.TP1ScheduleN[13];
                T1Return.TP77642[175] = T1Return.TP77642[65];
                T1Return.TP77642[176] = T1Return.TP1ScheduleN[12];
                T1Return.TP77642[177] = T1Return.TP77642[65];
                T1Return.TP77642[178] = T1Return.TP77642.NCSum(new int[] { 176, 177 });
                T1Return.TP77642[193] = MathUtil.CFindPos(T1Return.TP77642[178] - T1Return.TP77642[192]);
                T1Return.TP77642[180] = T1Return.TP77642[193];
                T1Return.TP77642[181] = MathUtil.CDollar(T1Return.TP77642[180] * 0.5m);
                T1Return.TP77642[182] = T1Return.TP77642.NCSum(new int[] { 174, 175, 181 });
                T1Return.TP77642[183] = T1Return.TP77642[191];
                // The slot indexed by TPF1YStringLengthMax holds the positive part of [182] minus
                // [183]. [184] subtracts it from [24], and [217] copies it again.
                T1Return.TP77642[TPF1YStringLengthMax] = MathUtil.CFindPos(T1Return.TP77642[182] - T1Return.TP77642[183]);
                T1Return.TP77642[184] = MathUtil.CFindPos(T1Return.TP77642[24] - T1Return.TP77642[TPF1YStringLengthMax]);
                T1Return.TP77642[186] = T1Return.TP1ScheduleN[14];
                T1Return.TP77642[187] = T1Return.TP1ScheduleN[23];
                T1Return.TP77642[188] = T1Return.TP77642.NCSum(new int[] { 186, 187 });
                T1Return.TP77642[189] = T1Return.TP77642[184];
                T1Return.TP77642[31] = MathUtil.CFindPos(T1Return.TP77642[188] - T1Return.TP77642[189]);
                T1Return.TP77642[216] = T1Return.TP1ScheduleN[34];
                T1Return.TP77642[217] = T1Return.TP77642[TPF1YStringLengthMax];
                T1Return.TP77642[218] = T1Return.TP77642[24];
                T1Return.TP77642[219] = MathUtil.CFindPos(T1Return.TP77642[217] - T1Return.TP77642[218]);
                // [221] is the smallest of 216, 219 and 220, and [222] is what remains of 216
                // after it. For example, 900, 400 and 600 give 400 and 500.
                T1Return.TP77642[221] = MathUtil.CFindMinList(new decimal[] { T1Return.TP77642[216], T1Return.TP77642[219], T1Return.TP77642[220] });
                T1Return.TP77642[222] = MathUtil.CFindPos(T1Return.TP77642[216] - T1Return.TP77642[221]);
                // Slot 0 is a signed mix of five TP1 slots and is not floored, so it can be
                // negative: slots 33, 43 and 69 add, while 67 and 84 subtract.
                T1Return.TP77642[0] = T1Return.TP1[33] - T1Return.TP1[67] + T1Return.TP1[43] + T1Return.TP1[69] - T1Return.TP1[84];
                T1Return.TP77642[1] = T1Return.TP77642[65];
                T1Return.TP77642[2] = T1Return.TP77642[75];
                T1Return.TP77642[3] = T1Return.TP77642[78];
                T1Return.TP77642[4] = T1Return.TP77642[86];
                T1Return.TP77642[5] = T1Return.TP77642[95];
                T1Return.TP77642[6] = T1Return.TP77642[100];
                T1Return.TP77642[7] = T1Return.TP77642[115];
                T1Return.TP77642[8] = T1Return.TP77642[63];
                // Slot 135 is fixed at 50, so [14] is half of [8] rounded with CDollar; 1234 gives
                // 617.
                T1Return.TP77642[135] = 50.00m;
                T1Return.TP77642[14] = MathUtil.CDollar(T1Return.TP77642[8] * (T1Return.TP77642[135] / 100.00m));
                T1Return.TP77642[210] = T1Return.TP77642[222];
                T1Return.TP77642[16] = MathUtil.CDollar(T1Return.TP77642.NCSum(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 14, 15, 210 }));
                T1Return.TP77642[17] = T1Return.TP77642[129];
                T1Return.TP77642[108] = T1Return.TP77642[31];
                T1Return.TP77642[130] = T1Return.TP77642.NCSum(new int[] { 17, 108 });
                // [18] is zero only when T1Info[4] is positive and strictly later than
                // StartOfTaxYear. A T1Info[4] equal to StartOfTaxYear, or zero, takes the
                // subtraction instead.
                if (T1Return.T1Info[4] > 0.00m && T1Return.T1Info[4] > TaxConstants.StartOfTaxYear)
                {
                    T1Return.TP77642[18] = 0.00m;
                }
                else T1Return.TP77642[18] = MathUtil.CFindPos(T1Return.TP77642[16] - T1Return.TP77642[130]);
                T1Return.TP77642[20] = TaxConstants.TP1MinimumTaxBasicExemption;
                // [21] is the excess of [18] over the exemption constant. [23] applies the rate
                // constant as a percentage and rounds the result, so an excess of 40000 at a rate
                // of 15 gives 6000.
                T1Return.TP77642[21] = MathUtil.CFindPos(T1Return.TP77642[18] - T1Return.TP77642[20]);
                T1Return.TP77642[22] = TaxConstants.TP1AMTRate;
                Line72_712 = T1Return.TP77642[21] * (T1Return.TP77642[22] / 100.00m);
                Line72_712 = MathUtil.CDollar(Line72_712);
                T1Return.TP77642[23] = Line72_712;
                T1Return.TP77642[212] = T1Return.TP77642.NCSum(new int[] { 23, 211 });
                T1Return.TP77642[27] = T1Return.TP1[124];
                T1Return.TP77642[223] = T1Return.TP1[222];
                // [224] is TP1[222] times the credit rate over 100, left unrounded. [225] keeps
                // the part of TP1[124] above it, and [28] keeps the part of [212] above [225].
                T1Return.TP77642[224] = T1Return.TP77642[223] * (TaxConstants.TP1NonRefundableCreditRate / 100.00m);
                T1Return.TP77642[225] = MathUtil.CFindPos(T1Return.TP77642[27] - T1Return.TP77642[224]);
                T1Return.TP77642[28] = MathUtil.CFindPos(T1Return.TP77642[212] - T1Return.TP77642[225]);
                // [143] is a percentage. It is 100 unless TP1.B[17] is 1; then it comes from
                // TP25[38] when T1Info.B[11] is not 6 and T2203Income[5].R[4] is positive, and
                // from TP22[38] otherwise. For example, [28] = 2000 at 60 gives an unrounded [144]
                // of 1200.
                if (T1Return.TP1.B[17] == 1)
                {
                    if (T1Return.T1Info.B[11] != 6 && T1Return.T2203Income[5].R[4] > 0.00m)
                    {
                        T1Return.TP77642[143] = T1Return.TP25[38];
                    }
                    else
                    {
                        T1Return.TP77642[143] = T1Return.TP22[38];
                    }
                }
                else T1Return.TP77642[143] = 100.00m;
                T1Return.TP77642[144] = T1Return.TP77642[28] * MathUtil.CSafeDivide(T1Return.TP77642[143], 100.00m);
                T1Return.TP77642[41] = T1Return.TP1ScheduleE[5];
                T1Return.TP77642[42] = MathUtil.CFindPos(T1Return.TP77642[144] - T1Return.TP77642[41]);
                T1Return.TP77642[29] = MathUtil.CFindPos(T1Return.TP1[40]);
                // [40] takes TP1[41] only when both TP1[41] and TP1[40] are positive; otherwise it
                // is zero.
                if (T1Return.TP1[41] > 0.00m && T1Return.TP1[40] > 0.00m)
                {
                    T1Return.TP77642[40] = T1Return.TP1[41];
                }
                else T1Return.TP77642[40] = 0.00m;
                // [121] reads TP25[43] or TP22[58], which CalcTP25PartII and
                // CalcRemainingTP22PartII write, using the same B[17] and B[11] split as [143].
                // Without that flag, it is the positive part of [29] minus [40].
                if (T1Return.TP1.B[17] == 1)
                {
                    if (T1Return.T1Info.B[11] != 6 && T1Return.T2203Income[5].R[4] > 0.00m)
                    {
                        T1Return.TP77642[121] = T1Return.TP25.PeekR(43);
                    }
                    else T1Return.TP77642[121] = T1Return.TP22.PeekR(58);
                }
                else
                {
                    T1Return.TP77642[121] = MathUtil.CFindPos(T1Return.TP77642[29] - T1Return.TP77642[40]);
                }
                T1Return.TP77642[32] = T1Return.TP1ScheduleE[2];
                T1Return.TP77642[11] = T1Return.TP1[124];
                T1Return.TP77642[213] = T1Return.TP1ScheduleE[17];
                T1Return.TP77642[33] = T1Return.TP1[154];
                T1Return.TP77642[12] = T1Return.TP77642[40];
                T1Return.TP77642[35] = T1Return.TP77642[28];
                T1Return.TP77642[38] = T1Return.TP77642Table[23];
                T1Return.TP77642[36] = T1Return.TP77642.NCSum(new int[] { 11, 33, 12, 35, 213 });
                T1Return.TP77642[37] = MathUtil.CFindPos(T1Return.TP77642[32] - T1Return.TP77642[36]);
                T1Return.TP77642[145] = T1Return.TP77642[143];
                T1Return.TP77642[146] = MathUtil.CDollar(T1Return.TP77642[37] * MathUtil.CSafeDivide(T1Return.TP77642[145], 100.00m));
                // [39] is the smallest of [38], [121] and [146], floored at zero. This is the
                // amount shared out across the table below.
                T1Return.TP77642[39] = MathUtil.CFindPos(MathUtil.CFindMin(T1Return.TP77642[38], MathUtil.CFindMin(T1Return.TP77642[121], T1Return.TP77642[146])));
                decimal TP77642NCSum;
                TP77642NCSum = T1Return.TP77642[39];
                // Table[1] is drawn first: Table[2] is the portion used and Table[3] the unused
                // remainder, floored at zero. The remainders the loop writes are plain differences
                // with no floor.
                T1Return.TP77642Table[2] = MathUtil.CFindMin(TP77642NCSum, T1Return.TP77642Table[1]);
                TP77642NCSum = TP77642NCSum - T1Return.TP77642Table[2];
                T1Return.TP77642Table[3] = MathUtil.CFindPos(T1Return.TP77642Table[1] - T1Return.TP77642Table[2]);
                // usedIndex steps 6, 9, 12, 15, 18, 21. The available amount sits one below it and the
                // remainder one above. With line 39 = 500, Table[1] = 300 and Table[5] = 400, the
                // result is Table[2] = 300, Table[6] = 200 and Table[7] = 200. All later used
                // amounts are zero.
                int usedIndex = 6;
                for (int step = 1; step <= 6; step++)
                {
                    T1Return.TP77642Table[usedIndex] = MathUtil.CFindMin(TP77642NCSum, T1Return.TP77642Table[usedIndex - 1]);
                    TP77642NCSum = TP77642NCSum - T1Return.TP77642Table[usedIndex];
                    T1Return.TP77642Table[usedIndex + 1] = T1Return.TP77642Table[usedIndex - 1] - T1Return.TP77642Table[usedIndex];
                    usedIndex = usedIndex + 3;
                }
                // When [144] is not positive, these slots are cleared instead of copied, and [55]
                // and [56] below work from the cleared slots.
                if (T1Return.TP77642[144] > 0.00m)
                {
                    T1Return.TP77642[13] = T1Return.TP77642[121];
                    T1Return.TP77642[147] = T1Return.TP1ScheduleE[5];
                    T1Return.TP77642[49] = T1Return.TP77642[144];
                    T1Return.TP77642[52] = T1Return.TP1[153];
                    T1Return.TP77642[19] = T1Return.TP1[162];
                    T1Return.TP77642[25] = T1Return.TP1[159];
                    T1Return.TP77642[53] = T1Return.TP77642.NCSum(new int[] { 13, 147, 52, 19, 25 });
                    T1Return.TP77642[54] = T1Return.TP77642[39];
                }
                else T1Return.TP77642.ClearReals(new int[] { 13, 147, 49, 52, 19, 25, 53, 54 });
                T1Return.TP77642[55] = MathUtil.CFindPos(T1Return.TP77642[53] - T1Return.TP77642[54]);
                T1Return.TP77642[56] = MathUtil.CFindPos(T1Return.TP77642[49] - T1Return.TP77642[55]);
                T1Return.TP77642[148] = T1Return.TP77642[38];
                T1Return.TP77642[149] = T1Return.TP77642[39];
                T1Return.TP77642[57] = MathUtil.CFindPos(T1Return.TP77642[148] - T1Return.TP77642[149]);
                T1Return.TP77642[58] = T1Return.TP77642.Sum(56, 57);
                T1Return.TP77642[59] = T1Return.TP77642Table[3];
                T1Return.TP77642[60] = MathUtil.CFindPos(T1Return.TP77642[58] - T1Return.TP77642[59]);
                decimal TP77642Table_1Overflow;
                // Table[24] totals the used portions and Table[25] repeats the first slot's
                // remainder. The TPF1YStringLengthMax slot adds the loop's remainders in slots 7
                // to 22 to [56], so Table[3] is left out of that sum.
                TP77642Table_1Overflow = T1Return.TP77642Table.NCSum(new int[] { 2, 6, 9, 12, 15, 18, 21 });
                T1Return.TP77642Table[24] = MathUtil.CFindPos(TP77642Table_1Overflow);
                T1Return.TP77642Table[25] = T1Return.TP77642Table[3];
                T1Return.TP77642Table[TPF1YStringLengthMax] = T1Return.TP77642Table.NCSum(new int[] { 7, 10, 13, 16, 19, 22 }) + T1Return.TP77642[56];
            }
            else return;
        }
        /// <summary>
        /// Writes TP22 slots 55 to 58 only when TP22[43] is positive and clears them otherwise.
        /// Slot 58 is the value CalcTP77642 reads through TP22.PeekR(58).
        /// </summary>
        public static void CalcRemainingTP22PartII(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                if (T1Client.TP22[43] > 0.00m)
                {
                    if (T1Client.TP1[40] > 0.00m)
                    {
                        T1Client.TP22[55] = T1Client.TP1[41];
                    }
                    else T1Client.TP22[55] = 0.00m;
                    T1Client.TP22[56] = T1Client.TP22[38];
                    decimal TP22Overflow;
                    // [57] is TP22[55] times the percentage in [56] over 100, rounded. For
                    // example, 1000 at 40 gives 400, and a TP22[43] of 700 then leaves 300 in
                    // [58]. When [57] exceeds [43], [58] is zero.
                    TP22Overflow = MathUtil.CSafeDivide(T1Client.TP22[55] * T1Client.TP22[56], 100.00m);
                    TP22Overflow = MathUtil.CDollar(TP22Overflow);
                    T1Client.TP22[57] = TP22Overflow;
                    T1Client.TP22[58] = MathUtil.CFindPos(T1Client.TP22[43] - T1Client.TP22[57]);
                }
                else
                    T1Client.TP22.ClearReals(new int[] { 55, 56, 57, 58 });
            }
            else return;
        }
        /// <summary>
        /// Sets TP25 slots from TP1[159], TP1[40] and TP1[41]. The first method reads TP25[25], and
        /// CalcTP77642 reads TP25[38] and TP25[43].
        /// </summary>
        public static void CalcTP25PartII(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP25[23] = T1Client.TP1[159];
                // [24] adds 41, 61 and the freshly copied 23, so [23] must be assigned first. [25]
                // is [39] above that total, floored at zero.
                T1Client.TP25[24] = T1Client.TP25.NCSum(new int[] { 41, 61, 23 });
                T1Client.TP25[25] = (MathUtil.CFindPos(T1Client.TP25[39] - T1Client.TP25[24]));

                if (T1Client.TP1[40] > 0.00m)
                {
                    T1Client.TP25[TPF1YStringLengthMax] = T1Client.TP1[41];
                }
                else T1Client.TP25[TPF1YStringLengthMax] = 0.00m;
                T1Client.TP25[27] = T1Client.TP25[38];
                // Unlike the TP22 counterpart, the share in [28] is not rounded: 1000 at 33.5
                // gives 335.00, and [43] keeps the part of [25] above it, floored at zero.
                T1Client.TP25[28] = T1Client.TP25[TPF1YStringLengthMax] * MathUtil.CSafeDivide(T1Client.TP25[27], 100.00m);
                T1Client.TP25[43] = MathUtil.CFindPos(T1Client.TP25[25] - T1Client.TP25[28]);
            }
            else return;
        }
    }
}
