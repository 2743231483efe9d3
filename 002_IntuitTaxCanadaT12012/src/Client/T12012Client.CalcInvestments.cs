/*
 * Two static calculations on a client return, with an optional spouse return, written as chains of
 * field reads and writes on the client's forms. CalcInvestments builds TP7267, TP7266,
 * TP1ScheduleN and the TP1ScheduleNAdj rows from the client's schedules, the client's and spouse's
 * T5013 and RL15 rows, and the RL2 and RL16 data. It then repeats a block that calls
 * CalcInvestments_FindTP1NExemptions before and after rewriting these forms, stopping when the
 * helper's outputs and TP7267[134] stop changing. CalcTP1SchedulePPart1 fills TP1ScheduleP from
 * the client's figures and, if a spouse return exists, the spouse's, and sets field flags on the
 * spouse-side fields. Both methods write only to T1Client and read T1Spouse, which may be null.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Public functions

        /// <summary>
        /// Statement order matters throughout: many fields are read a few lines after they are
        /// written. For example, TP7267[12] is set before TP7266.R[9] and TP1ScheduleN[12] read it,
        /// and TP7267[104] is set before [133] and [136]. Moving a line ahead of the field it reads
        /// would leave it using a stale value.
        /// </summary>
        public static void CalcInvestments(T12012Client T1Client, T12012Client T1Spouse)
        {
            // The High total collects R[6] from the QSBCS table, and the Low total collects R[5]
            // from the QFP and Fish tables. Both totals then feed eligibleCapitalGains.
            decimal cNetOrNoNetThresholdIncomeHigh = 0;
            decimal cNetOrNoNetThresholdIncomeLow = 0;
            // Accumulates a share-weighted amount from the T5013 rows of both spouses before it
            // enters eligibleCapitalGains.
            decimal tp1Line199 = 0;
            // The FirstPass and SecondPass pairs are written through ref by the helper at the
            // start and end of each loop pass. Equal pairs are part of the convergence test.
            decimal exemptionFirstPass = 0;
            decimal adjustmentFirstPass = 0;
            decimal exemptionSecondPass = 0;
            decimal adjustmentSecondPass = 0;

            // Copies the same three T1Info S entries into both TP7267 and TP7266, in the order 4,
            // 3, 1 into slots 0, 1, 2.
            T1Client.TP7267.S[0] = T1Client.T1Info.S[4];
            T1Client.TP7267.S[1] = T1Client.T1Info.S[3];
            T1Client.TP7267.S[2] = T1Client.T1Info.S[1];
            T1Client.TP7266.S[0] = T1Client.T1Info.S[4];
            T1Client.TP7266.S[1] = T1Client.T1Info.S[3];
            T1Client.TP7266.S[2] = T1Client.T1Info.S[1];

            T1Client.TP7267[0] = T1Client.TP1ScheduleG[46] - T1Client.TP1ScheduleG[91];
            T1Client.TP7267[101] = MathUtil.CDollar(T1Client.TP7267[0] / 2M);
            // Writes ScheduleG[49] into both TP7267 field 1 and field 6.
            StructUtil.AssignValues(new[] { StructUtil.ValueRef(T1Client.TP7267, 1), StructUtil.ValueRef(T1Client.TP7267, 6) }, T1Client.TP1ScheduleG[49]);
            T1Client.TP7267[2] = MathUtil.CFindPos(T1Client.TP7267.NCSum(new[] { 1, 101 }));
            // TP7267[139] is the smaller of field 2 and half of ScheduleG[181], passed through
            // CFindPos. Later, whether it is above zero decides whether [136] receives [104].
            T1Client.TP7267[139] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP7267[2], T1Client.TP1ScheduleG[181] * .5M));

            for (int CapitalQSBCSTableRow = 0; CapitalQSBCSTableRow < T1Client.TP1CapitalQSBCSTable.GroupCount; ++CapitalQSBCSTableRow)
            {
                cNetOrNoNetThresholdIncomeHigh += ((TSingleGroup) T1Client.TP1CapitalQSBCSTable[CapitalQSBCSTableRow]).R[6];
            }
            for (int CapitalQFPTableRow = 0; CapitalQFPTableRow < T1Client.TP1CapitalQFPTable.GroupCount; ++CapitalQFPTableRow)
            {
                cNetOrNoNetThresholdIncomeLow += ((TSingleGroup) T1Client.TP1CapitalQFPTable[CapitalQFPTableRow]).R[5];
            }
            for (int FishTableRow = 0; FishTableRow < T1Client.TP1CapitalFishTable.GroupCount; ++FishTableRow)
            {
                cNetOrNoNetThresholdIncomeLow += ((TSingleGroup) T1Client.TP1CapitalFishTable[FishTableRow]).R[5];
            }
            // Sums boxes 7 and 8 over the client's RL16 data. The sum is combined with tp1Line199
            // and passed through its own CFindPos before it joins eligibleCapitalGains.
            decimal rl16BoxEligibleFarmFishProperty = SumRL16Box(T1Client, new[] { 7, 8 });

            // For each row, fields 10 and 23 are subtracted from the sum of fields 21, 9 and 55,
            // the result goes through CFindPos, and it is scaled by R[72] / 100. An R[72] of 50
            // therefore halves the row's amount.
            foreach (TExpandingGroupRow T5013Record in T1Client.T5013Table)
            {
                tp1Line199 += MathUtil.CDollar(MathUtil.CFindPos(
                    ((TSingleGroup)T5013Record).NCSum(new[] { 21, 9, 55 }) -
                    ((TSingleGroup)T5013Record).NCSum(new[] { 10, 23 })) *
                    (((TSingleGroup)T5013Record).R[72] / 100M));
            }
            // The spouse's T5013 rows go into the same total, but they are weighted by R[71]
            // instead of R[72].
            if (T1Spouse != null)
            {
                foreach (TExpandingGroupRow T5013Record in T1Spouse.T5013Table)
                {
                    tp1Line199 += MathUtil.CDollar(MathUtil.CFindPos(
                        ((TSingleGroup)T5013Record).NCSum(new[] { 21, 9, 55 }) -
                        ((TSingleGroup)T5013Record).NCSum(new[] { 10, 23 })) *
                        (((TSingleGroup)T5013Record).R[71] / 100M));
                }
            }

            // Adds the High and Low totals and the clamped RL16 plus T5013 amount, then subtracts
            // T2017 fields 76 and 77. The whole result goes through CFindPos, is halved and is
            // rounded with CDollar.
            decimal eligibleCapitalGains = MathUtil.CDollar(MathUtil.CFindPos(cNetOrNoNetThresholdIncomeHigh
                                                                              + cNetOrNoNetThresholdIncomeLow
                                                                              - T1Client.T2017.NCSum(new[] { 76, 77 })
                                                                              + MathUtil.CFindPos(rl16BoxEligibleFarmFishProperty + tp1Line199))
                                                           * 0.5M);
            T1Client.TP7267[131] = eligibleCapitalGains;

            // TP7267[5] is ScheduleG[95] less half of RL16 box 1 minus boxes 7, 8 and 21. Here
            // CFindPos is applied only once, to the full difference. Inside the loop,
            // rl16TaxableCapitalGains clamps box 1 minus boxes 7 and 8 before box 21 is
            // subtracted.
            T1Client.TP7267[5] = T1Client.TP1ScheduleG[95]
                                 - MathUtil.CDollar(
                                     MathUtil.CFindPos(
                                         (SumRL16Box(T1Client, new[] { 1 })
                                          - SumRL16Box(T1Client, new[] { 7 })
                                          - SumRL16Box(T1Client, new[] { 8 })
                                          - SumRL16Box(T1Client, new[] { 21 })) / 2.0M));
            // Field 7 and field 10 both receive the clamped result of Sum(5, 6).
            StructUtil.Assign2Values(T1Client.TP7267, 7, T1Client.TP7267, 10, MathUtil.CFindPos(T1Client.TP7267.Sum(5, 6)));
            T1Client.TP7267[8] = MathUtil.CFindMin(T1Client.TP7267[2], T1Client.TP7267[7]);
            T1Client.TP7267[9] = T1Client.TP1[77];
            // Field 8 is copied into both 11 and 17. Field 12 then measures how far field 10
            // exceeds field 11.
            StructUtil.Assign2Values(T1Client.TP7267, 11, T1Client.TP7267, 17, T1Client.TP7267[8]);
            T1Client.TP7267[12] = MathUtil.CFindPos(T1Client.TP7267[10] - T1Client.TP7267[11]);
            T1Client.TP7267[105] = MathUtil.CFindPos(T1Client.TP7267[9] - T1Client.TP7267[12]);
            T1Client.TP7267[13] = T1Client.TP1[62];
            // Fields 14 and 23 both take field 13 plus field 105. Field 15 is what remains of
            // field 8 after field 14.
            StructUtil.Assign2Values(T1Client.TP7267, 14, T1Client.TP7267, 23, T1Client.TP7267.NCSum(new[] { 13, 105 }));
            T1Client.TP7267[15] = MathUtil.CFindPos(T1Client.TP7267[8] - T1Client.TP7267[14]);

            // InvestIncome[15] and TP1[25] are split by sign: the negated values go to TP7266
            // fields 0 and 1, and the positive sides go to fields 15 and 16 further down.
            T1Client.TP7266[0] = MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]);
            T1Client.TP7266[1] = MathUtil.CFindPos(-T1Client.TP1[25]);
            T1Client.TP7266[2] = T1Client.TP1[60];
            T1Client.TP7266[4] = MathUtil.CDollar(T1Client.TP1[64] * 0.5M);
            T1Client.TP7266[5] = T1Client.TP1OtherDed.Sum(31, 32);
            T1Client.TP7266.S[3] = T1Client.T936.S[1];
            T1Client.TP7266[6] = T1Client.T936[9];
            T1Client.TP7266[7] = T1Client.TP7266.Sum(5, 6);
            T1Client.TP7266[8] = T1Client.TP1NonCapitalLosses[129];
            // Ties TP7266 to TP7267: R[9] takes TP7267.R[12], which was computed just above, and
            // R[11] is the smaller of it and TP1.R[77].
            T1Client.TP7266.R[9] = T1Client.TP7267.R[12];
            T1Client.TP7266.R[10] = T1Client.TP1.R[77];
            T1Client.TP7266.R[11] = MathUtil.CFindMin(T1Client.TP7266.R[9], T1Client.TP7266.R[10]);
            // TP7266[12] leaves out slots 3, 5, 6, 9 and 10, because slot 7 already holds Sum(5,
            // 6) and slot 11 already holds the minimum of 9 and 10.
            T1Client.TP7266.R[12] = T1Client.TP7266.NCSum(new[] { 0, 1, 2, 4, 7, 8, 11 });
            T1Client.TP7266[13] = T1Client.TP1[22];
            T1Client.TP7266[14] = T1Client.TP1[23];
            T1Client.TP7266[15] = MathUtil.CFindPos(T1Client.TP1InvestIncome[15]);
            T1Client.TP7266[16] = MathUtil.CFindPos(T1Client.TP1[25]);
            T1Client.TP7266[17] = MathUtil.CDollar(T1Client.TP1OtherIncome[66] * 0.5M);
            T1Client.TP7266[19] = T1Client.TP1OtherIncome[63];
            T1Client.TP7266[20] = T1Client.T936[25];
            T1Client.TP7266[21] = T1Client.T936[26];
            T1Client.TP7266[22] = T1Client.T936[27];
            T1Client.TP7266.S[4] = T1Client.T936.S[2];
            T1Client.TP7266[23] = T1Client.TP7266.Sum(19, 22);
            T1Client.TP7266[24] = T1Client.TP7266[9];
            // TP7266[25] is later copied into [27] inside the loop and subtracted from [26].
            T1Client.TP7266[25] = T1Client.TP7266.NCSum(new[] { 13, 14, 15, 16, 17, 23, 24 });

            T1Client.TP7267[16] = T1Client.TP7267[93];
            T1Client.TP7267[18] = T1Client.TP7267.Sum(16, 17);
            // CFindMin is given T657[25] and the fixed figure 1000M.
            T1Client.TP7267[19] = MathUtil.CFindMin(T1Client.T657[25], 1000M);
            T1Client.TP7267[20] = T1Client.T657[26];
            T1Client.TP7267[21] = T1Client.TP7267[94];

            decimal tax7267Line891GBXFlagTotals = 0;

            // Only T5013 rows whose B[1] equals 12 and that have a linked RL15 row through
            // FindLinkSingle contribute. For each one, the sum of RL15 fields 0 and 2 is negated,
            // passed through CFindPos and scaled by RL15 field 47 / 100.
            foreach (TExpandingGroupRow T5013Record in T1Client.T5013Table)
            {
                TSingleGroup RL15Record = ((TPrimativeGroup)T5013Record).FindLinkSingle(T1Client.RL15Table);
                if (T5013Record != null && RL15Record != null && ((TSingleGroup)T5013Record).B[1] == 12)
                {
                    tax7267Line891GBXFlagTotals += MathUtil.CDollar(MathUtil.CFindPos(-RL15Record.NCSum(new[] { 0, 2 })) * (RL15Record[47] / 100M));
                }
            }

            // The spouse's rows use RL15 field 46 as the percentage instead of field 47. Apart
            // from that, they are filtered and added the same way.
            if (T1Spouse != null)
            {
                for (int T5013RecordIndex = 0; T5013RecordIndex < T1Spouse.T5013Table.GroupCount; T5013RecordIndex++)
                {
                    TExpandingGroupRow T5013Record = T1Spouse.T5013Table[T5013RecordIndex];
                    TSingleGroup RL15Record = ((TPrimativeGroup)T5013Record).FindLinkSingle(T1Spouse.RL15Table);
                    if (T5013Record != null && RL15Record != null && ((TSingleGroup)T5013Record).B[1] == 12)
                    {
                        tax7267Line891GBXFlagTotals += MathUtil.CDollar(MathUtil.CFindPos(-RL15Record.NCSum(new[] { 0, 2 })) * (RL15Record[46] / 100M));
                    }
                }
            }

            T1Client.TP1ScheduleN[0] = tax7267Line891GBXFlagTotals + MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]);
            T1Client.TP1ScheduleN[1] = T1Client.TP1[60];
            T1Client.TP1ScheduleN[2] = MathUtil.CDollar(T1Client.TP1[64] * 0.5M);
            T1Client.TP1ScheduleN[27] = T1Client.TP1OtherDed[73];
            // Field 3 sums 26 to 29, after 27 is refreshed from TP1OtherDed[73]. Field 4 then
            // totals 0 to 3 and is the amount that field 13 is measured against.
            T1Client.TP1ScheduleN[3] = T1Client.TP1ScheduleN.NCSum(new[] { 26, 27, 28, 29 });
            T1Client.TP1ScheduleN[4] = T1Client.TP1ScheduleN.NCSum(new[] { 0, 1, 2, 3 });
            T1Client.TP1ScheduleN[5] = T1Client.TP1[22];
            T1Client.TP1ScheduleN[6] = T1Client.TP1[23];
            // Any value of InvestIncome[15] that is zero or below is stored as 0.
            if (T1Client.TP1InvestIncome[15] > 0)
            {
                T1Client.TP1ScheduleN[7] = T1Client.TP1InvestIncome[15];
            }
            else
            {
                T1Client.TP1ScheduleN[7] = 0;
            }
            T1Client.TP1ScheduleN[8] = T1Client.RL3Summary[11];
            T1Client.TP1ScheduleN[9] = MathUtil.CDollar(T1Client.TP1OtherIncome.NCSum(new[] { 66, 67 }) * 0.5M);

            decimal tp1ScheduleNMembership = 0;
            // Only RL2 rows whose B[1] equals 1 add their R[1]. The total is stored in
            // ScheduleN[10] and is also passed to every helper call in the loop.
            foreach (TExpandingGroupRow RL2Record in T1Client.RL2Table)
            {
                if (((TSingleGroup)RL2Record).B[1] == 1)
                {
                    tp1ScheduleNMembership += ((TSingleGroup)RL2Record).R[1];
                }
            }

            T1Client.TP1ScheduleN[10] = tp1ScheduleNMembership;

            T1Client.TP7267[132] = TaxConstants.TP7267BasicReduction;
            // Scales fields 98, 102 and 103 by 3/4, 2/3 and 2/3, and rounds each with CDollar.
            T1Client.TP7267[100] = MathUtil.CDollar(T1Client.TP7267[98] * 3M / 4M);
            T1Client.TP7267[123] = MathUtil.CDollar(T1Client.TP7267[102] * 2M / 3M);
            // Field 126 is divided by field 127 / 10000 and then halved. For example, a field 127
            // of 5000 gives a divisor of 0.5, which doubles 126 before it is halved back.
            T1Client.TP7267[128] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP7267[126], T1Client.TP7267[127] / 10000.00M) * 1.0M / 2.0M);
            T1Client.TP7267[125] = MathUtil.CDollar(T1Client.TP7267[103] * 2M / 3M);
            T1Client.TP7267[104] = T1Client.TP7267.NCSum(new[] { 97, 100, 123, 124, 125, 128 });

            if (T1Client.TP7267[139] > 0)
            {
                T1Client.TP7267[136] = T1Client.TP7267[104];
            }
            else
            {
                T1Client.TP7267[136] = 0;
            }
            // TP7267[133] is the basic reduction constant less field 104, clamped. It bounds both
            // [134] and [140] in the loop.
            T1Client.TP7267[133] = MathUtil.CFindPos(T1Client.TP7267[132] - T1Client.TP7267[104]);

            #region CIRCULAR LOOP

            // The loop runs at least once and at most 11 times. pass is incremented before the
            // test, and the loop condition pass <= 10 ends it after the pass that takes pass to
            // 11.
            int pass = 0;
            decimal rl16TaxableCapitalGains;
            do
            {
                LogProcedure(string.Format("CIRCULAR CALC: T1Client.TP7267. Iteration: #{0}", pass + 1));
                // Debugging is switched off from the second pass on, so only the first pass runs
                // with it unchanged.
                if (pass > 0)
                {
                    T1Client.Debugging = false;
                }

                // Field 134 is rebuilt from 131 and 133 at the start of each pass. The exit test
                // compares its stored value with the same expression.
                T1Client.TP7267[134] = MathUtil.CFindMin(T1Client.TP7267[131], T1Client.TP7267[133]);
                T1Client.TP7267[135] = TaxConstants.TP7267CapitalGainsDeductionAmount;
                T1Client.TP7267[137] = MathUtil.CFindPos(T1Client.TP7267[135] - T1Client.TP7267[136]);
                T1Client.TP7267[138] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP7267[137], T1Client.TP7267[139]));

                // The clamped box 1 minus boxes 7 and 8 has box 21 subtracted, is clamped again
                // and is halved. The result feeds ScheduleN[12] and both helper calls.
                rl16TaxableCapitalGains = MathUtil.CDollar(MathUtil.CFindPos(MathUtil.CFindPos(SumRL16Box(T1Client, new[] { 1 }) -
                                                                                               SumRL16Box(T1Client, new[] { 7 }) -
                                                                                               SumRL16Box(T1Client, new[] { 8 })) -
                                                                             SumRL16Box(T1Client, new[] { 21 })) * 0.5M);
                T1Client.TP7267[31] = T1Client.TP7267.NCSum(new[] { 134, 138 });

                // The first helper call of each pass produces the exemption and adjustment used by
                // ScheduleN[12] and TP7266[32] below.
                CalcInvestments_FindTP1NExemptions(T1Client, tp1ScheduleNMembership, rl16TaxableCapitalGains, ref exemptionFirstPass, ref adjustmentFirstPass);

                T1Client.TP1ScheduleN[12] = T1Client.TP7267[12] + rl16TaxableCapitalGains + adjustmentFirstPass;
                T1Client.TP1ScheduleN[13] = T1Client.TP1ScheduleN.NCSum(new[] { 5, 6, 7, 8, 9, 10, 11, 12 });
                T1Client.TP1ScheduleN[14] = MathUtil.CFindPos(T1Client.TP1ScheduleN[4] - T1Client.TP1ScheduleN[13]);
                T1Client.TP1ScheduleN[17] = T1Client.TP1NonCapitalLosses[129];
                // Field 18 is the smaller of TP7267[9] and field 12, which was just computed.
                T1Client.TP1ScheduleN[18] = MathUtil.CFindMin(T1Client.TP7267[9], T1Client.TP1ScheduleN[12]);

                // The carry-forward block 19 to 23 is computed only when TP1 field 76 or 77 is
                // above zero. Otherwise the block is cleared, so the later sums of 4 with 19 and
                // of 14 with 23 see the cleared values.
                if (T1Client.TP1.PeekR(76) > 0 || T1Client.TP1.PeekR(77) > 0)
                {
                    T1Client.TP1ScheduleN[19] = T1Client.TP1ScheduleN.NCSum(new[] { 17, 18 });
                    T1Client.TP1ScheduleN[20] = T1Client.TP1ScheduleN[13];
                    T1Client.TP1ScheduleN[21] = T1Client.TP1ScheduleN[4];
                    T1Client.TP1ScheduleN[22] = MathUtil.CFindPos(T1Client.TP1ScheduleN[20] - T1Client.TP1ScheduleN[21]);
                    T1Client.TP1ScheduleN[23] = MathUtil.CFindPos(T1Client.TP1ScheduleN[19] - T1Client.TP1ScheduleN[22]);
                }
                else
                {
                    T1Client.TP1ScheduleN.ClearReals(new[] { 19, 20, 21, 22, 23 });
                }

                // A positive exemption from the helper overrides the ScheduleN figure for
                // TP7266[32].
                if (exemptionFirstPass > 0)
                {
                    T1Client.TP7266[32] = exemptionFirstPass;
                }
                else
                {
                    T1Client.TP7266[32] = MathUtil.CFindPos(T1Client.TP1ScheduleN[14] + T1Client.TP1ScheduleN[23]);
                }
                T1Client.TP7266[33] = MathUtil.CFindPos(T1Client.TP7266[12] - T1Client.TP7266[32]);

                // The row count grows with the tax year. For example, a TaxYear of 2012 gives
                // iIndex 9 and kIndex 7. TP1ScheduleNAdj is then sized to 9 rows, and only rows 0
                // to 7 get an allocation.
                var iIndex = TaxConstants.TaxYear - 2004 + 1;
                var kIndex = iIndex - 2;
                T1Client.TP1ScheduleNAdj.GroupCount = iIndex;

                decimal nonCapitalLossesLine16 = 0;
                // Rows are served in index order. Each row's R[1] is limited by its own R[0] and
                // by ScheduleN[13] less fields 4 and 19 and less everything earlier rows took.
                // After rows take 600 and 300, the next row is measured against that base less
                // 900.
                for (int adjIndex = 0; adjIndex <= kIndex; adjIndex++)
                {
                    TSingleGroup rowAdjusted = T1Client.TP1ScheduleNAdj[adjIndex];

                    rowAdjusted.R[1] =
                        MathUtil.CFindMin(
                            rowAdjusted.R[0],
                            MathUtil.CFindPos(T1Client.TP1ScheduleN[13] -
                                              T1Client.TP1ScheduleN.NCSum(new[] { 4, 19 }) - nonCapitalLossesLine16));

                    nonCapitalLossesLine16 += rowAdjusted.R[1];
                }

                // ScheduleN[37] uses the same base as the row allocation, without the running
                // total. It is copied into TP1[50].
                T1Client.TP1ScheduleN[37] =
                    MathUtil.CFindMin(
                        T1Client.TP1ScheduleN[36],
                        MathUtil.CFindPos(
                            T1Client.TP1ScheduleN[13] -
                            T1Client.TP1ScheduleN.NCSum(new[] { 4, 19 })
                        )
                    );

                T1Client.TP1[50] = T1Client.TP1ScheduleN[37];
                T1Client.TP1ScheduleN[38] = T1Client.TP1ScheduleN.NCSum(new[] { 14, 23 });

                // Calls Share2Values to link TP1012B fields 6, 7 and 8 with field 3 of Adj rows 0,
                // 1 and 2.
                for (int iPtr = 0; iPtr <= 2; iPtr++)
                {
                    TSingleGroup sgTP1ScheduleNAdj = T1Client.TP1ScheduleNAdj[iPtr];
                    StructUtil.Share2Values(T1Client.TP1012B, 6 + iPtr, sgTP1ScheduleNAdj, 3);
                }

                // Sums field 3 over the Adj rows after they are linked to TP1012B. Each row's R[4]
                // is then its R[0] less R[1] and R[3], clamped.
                T1Client.TP1ScheduleN[39] = T1Client.TP1ScheduleNAdj.SumSlips(3);
                for (int adjIndex = 0; adjIndex <= kIndex; adjIndex++)
                {
                    TSingleGroup rowAdjusted = T1Client.TP1ScheduleNAdj[adjIndex];
                    rowAdjusted.R[4] =
                        MathUtil.CFindPos(
                            rowAdjusted.R[0]
                            - rowAdjusted.R[1]
                            - rowAdjusted.R[3]
                        );
                }

                // ScheduleN[40] is 36 less 37, plus 38, less 39, clamped.
                T1Client.TP1ScheduleN[40] = MathUtil.CFindPos(
                    T1Client.TP1ScheduleN[36] -
                    T1Client.TP1ScheduleN[37] +
                    T1Client.TP1ScheduleN[38] -
                    T1Client.TP1ScheduleN[39]
                );

                // Fields 30 to 32 restate 36, 14 and 23. Field 35 is their total less field 37.
                T1Client.TP1ScheduleN[30] = T1Client.TP1ScheduleN[36];
                T1Client.TP1ScheduleN[31] = T1Client.TP1ScheduleN[14];
                T1Client.TP1ScheduleN[32] = T1Client.TP1ScheduleN[23];
                T1Client.TP1ScheduleN[33] = T1Client.TP1ScheduleN.NCSum(new[] { 30, 31, 32 });
                T1Client.TP1ScheduleN[34] = T1Client.TP1ScheduleN[37];
                T1Client.TP1ScheduleN[35] = MathUtil.CFindPos(T1Client.TP1ScheduleN[33] - T1Client.TP1ScheduleN[34]);

                T1Client.TP7266[34] = T1Client.TP1ScheduleN[34];
                T1Client.TP7266[35] = T1Client.TP7266.NCSum(new[] { 33, 34 });
                T1Client.TP7266[26] = T1Client.TP7266[35];
                T1Client.TP7266[27] = T1Client.TP7266[25];
                T1Client.TP7266[28] = T1Client.TP7266[26] - T1Client.TP7266[27];
                // The same Sum(28, 29) is split by sign: CFindNeg goes to field 30 and CFindPos
                // goes to field 31. Field 31 is then carried into TP7267[22].
                T1Client.TP7266[30] = MathUtil.CFindNeg(T1Client.TP7266.Sum(28, 29));
                T1Client.TP7266[31] = MathUtil.CFindPos(T1Client.TP7266.Sum(28, 29));

                T1Client.TP7267[22] = T1Client.TP7266[31];
                T1Client.TP7267[24] = T1Client.TP7267[95];
                T1Client.TP7267[25] = T1Client.TP7267.Sum(19, 24);
                T1Client.TP7267[27] = MathUtil.CFindPos(T1Client.TP7267[18] - T1Client.TP7267[25]);
                // TP7267[140] is the minimum of four figures. Two of them, 27 and 31, are
                // recomputed in this pass.
                T1Client.TP7267[140] =
                    MathUtil.CFindMinList(new[]
                    {
                        T1Client.TP7267[15],
                        T1Client.TP7267[27],
                        T1Client.TP7267[31],
                        T1Client.TP7267[133]
                    });

                T1Client.TP7267[141] = T1Client.T657[241];
                T1Client.TP7267[142] = T1Client.T657[83];
                // Field 130 takes 140 when 140 does not exceed 142, or when 141 equals 142, and
                // otherwise takes 142. For example, with 140 at 5000 and 142 at 3000, 130 is 5000
                // if 141 is 3000 and 3000 if 141 is 2000.
                if (T1Client.TP7267[140] <= T1Client.TP7267[142])
                {
                    T1Client.TP7267[130] = T1Client.TP7267[140];
                }
                else if (T1Client.TP7267[141] == T1Client.TP7267[142])
                {
                    T1Client.TP7267[130] = T1Client.TP7267[140];
                }
                else
                {
                    T1Client.TP7267[130] = T1Client.TP7267[142];
                }

                // Rerunning the helper after the fields have been rewritten shows whether the pass
                // changed its inputs. The loop stops only when both the exemption and the
                // adjustment match the first call and field 134 still equals the minimum of 131
                // and 133.
                CalcInvestments_FindTP1NExemptions(T1Client, tp1ScheduleNMembership, rl16TaxableCapitalGains, ref exemptionSecondPass, ref adjustmentSecondPass);
                pass++;
                if (T1Client.TP7267.PeekR(134) == MathUtil.CFindMin(T1Client.TP7267[131], T1Client.TP7267[133]) &&
                    exemptionFirstPass == exemptionSecondPass &&
                    adjustmentFirstPass == adjustmentSecondPass)
                {
                    break;
                }
            } while (pass <= 10);

            // The loop body always runs, so pass is at least 1 here and Debugging is set to true
            // whenever the method reaches this point.
            if (pass > 0)
            {
                T1Client.Debugging = true;
            }

            #endregion
        }

        /// <summary>
        /// Does nothing unless TP1Calc.B[2] is above zero. The client column draws on the client's
        /// TP1, TP1OtherIncome, TP1OtherDed and TP1ScheduleL figures. The spouse column, fields 1,
        /// 3, 5, 9, 13, 21, 58 and 94, is filled from T1Spouse when that return exists. When
        /// TP1.B[4] equals 2 without a spouse return, those fields are not overwritten; their flags
        /// are changed with a ~3 mask instead.
        /// </summary>
        public static void CalcTP1SchedulePPart1(T12012Client T1Client, T12012Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1ScheduleP[0] = MathUtil.CFindPos(T1Client.TP1[10] + MathUtil.CFindPos(T1Client.TP1[16]) - T1Client.TP1OtherDed[118]);
                T1Client.TP1ScheduleP[2] = T1Client.TP1[18];
                T1Client.TP1ScheduleP[57] = T1Client.TP1OtherIncome[16];
                // Each of the five Schedule L fields is clamped with CFindPos on its own before
                // they are added, so one negative field cannot reduce the others.
                T1Client.TP1ScheduleP[4] = MathUtil.CFindPos(T1Client.TP1ScheduleL[2])
                                           + MathUtil.CFindPos(T1Client.TP1ScheduleL[4])
                                           + MathUtil.CFindPos(T1Client.TP1ScheduleL[6])
                                           + MathUtil.CFindPos(T1Client.TP1ScheduleL[8])
                                           + MathUtil.CFindPos(T1Client.TP1ScheduleL[18]);
                T1Client.TP1ScheduleP[93] = T1Client.TP1OtherIncome[91];
                T1Client.TP1ScheduleP[8] = MathUtil.CFindPos(T1Client.TP1ScheduleP.NCSum(0, 2, 4, 57, 93));
                T1Client.TP1ScheduleP[12] = T1Client.TP1[79];
                T1Client.TP1ScheduleP[20] = MathUtil.CFindPos(T1Client.TP1ScheduleP[8] - T1Client.TP1ScheduleP[12]);
                // Family income (line 54, which part E reads): net income (line 275) plus the spouse's, as
                // Schedule K takes it.
                T1Client.TP1ScheduleP[27] = T1Client.TP1[68] + (T1Client.TP1.B[4] == 2 ? T1Client.T1Info[8] : 0);

                // The spouse column is handled when a spouse return exists or when TP1.B[4] equals
                // 2. Otherwise, the else branch sets the flags on those fields.
                if (T1Spouse != null || T1Client.TP1.B[4] == 2)
                {
                    if (T1Spouse != null)
                    {
                        // With a spouse return, the six spouse-side fields receive FieldFlags.V
                        // under an all-bits ~0 mask. Without one, they get a ~3 mask with no flag
                        // added.
                        T1Client.TP1ScheduleP.AndOrRFList(new[] { 1, 3, 5, 13, 58, 94 }, ~(FieldFlags)0, FieldFlags.V);
                    }
                    else
                    {
                        T1Client.TP1ScheduleP.AndOrRFList(new[] { 1, 3, 5, 13, 58, 94 }, ~(FieldFlags)3, 0);
                    }

                    if (T1Spouse != null)
                    {
                        T1Client.TP1ScheduleP[1] = MathUtil.CFindPos(T1Spouse.TP1[10] + MathUtil.CFindPos(T1Spouse.TP1[16]) - T1Spouse.TP1OtherDed[118]);
                        T1Client.TP1ScheduleP[3] = T1Spouse.TP1[18];
                        // Fields 58 and 5 receive FieldFlags.V again right before their values are
                        // copied from the spouse's return.
                        T1Client.TP1ScheduleP.AndOrRF(58, ~(FieldFlags)0, FieldFlags.V);
                        T1Client.TP1ScheduleP[58] = T1Spouse.TP1OtherIncome[16];
                        T1Client.TP1ScheduleP.AndOrRF(5, ~(FieldFlags)0, FieldFlags.V);
                        T1Client.TP1ScheduleP[5] = MathUtil.CFindPos(T1Spouse.TP1ScheduleL[2])
                                                   + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[4])
                                                   + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[6])
                                                   + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[8])
                                                   + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[18]);
                        T1Client.TP1ScheduleP[94] = T1Spouse.TP1OtherIncome[91];
                    }
                    else
                    {
                        // Only fields whose flag is exactly FieldFlags.V get the ~3 mask. Fields
                        // in any other flag state keep their flags.
                        if (T1Client.TP1ScheduleP.RF[5] == FieldFlags.V)
                        {
                            T1Client.TP1ScheduleP.AndOrRF(5, ~(FieldFlags)3, 0);
                        }
                        if (T1Client.TP1ScheduleP.RF[58] == FieldFlags.V)
                        {
                            T1Client.TP1ScheduleP.AndOrRF(58, ~(FieldFlags)3, 0);
                        }
                    }
                    T1Client.TP1ScheduleP[9] = MathUtil.CFindPos(T1Client.TP1ScheduleP.NCSum(1, 3, 5, 58, 94));
                    // Field 13 is written only when a spouse return exists. Otherwise, field 21 is
                    // computed from whatever field 13 already holds.
                    if (T1Spouse != null)
                    {
                        T1Client.TP1ScheduleP[13] = T1Spouse.TP1[79];
                    }
                    T1Client.TP1ScheduleP[21] = MathUtil.CFindPos(T1Client.TP1ScheduleP[9] - T1Client.TP1ScheduleP[13]);
                }
                else
                {
                    // With no spouse return and TP1.B[4] not equal to 2, the six fields get
                    // FieldFlags.V. Fields 5 and 58 are then masked with ~FieldFlags.U.
                    T1Client.TP1ScheduleP.AndOrRFList(new[] { 1, 3, 5, 13, 58, 94 }, ~(FieldFlags)0, FieldFlags.V);
                    T1Client.TP1ScheduleP.AndOrRF(5, ~FieldFlags.U, 0);
                    T1Client.TP1ScheduleP.AndOrRF(58, ~FieldFlags.U, 0);
                }
            }
        }

        #endregion
    }
}
