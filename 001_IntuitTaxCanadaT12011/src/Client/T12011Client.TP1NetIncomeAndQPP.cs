/*
 * Fills numbered fields of the client's TP1 schedules from values already held on the same client:
 * T1 fields, slip summaries, slip tables and other TP1 schedules. CalcTP1NetIncome and CalcQPP do
 * nothing unless TP1Calc.B[2] is positive. CalcTP1NetIncome calls
 * CalcTP1NetIncome_CalcTP1ScheduleRPartA, CalcQPPPart1, CalcTP35801 and
 * CalcTP1NetIncome_CalcMovingExpenses partway through, so later statements read what those calls
 * wrote. When a spouse is passed, the spouse's RL15 slips are added to the client's totals,
 * weighted by a different share field. The only shared state is the field arrays on the client
 * objects; each step overwrites fields and never appends to them.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;

#pragma warning disable 108

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    ///  TP1 Tax Year Client Class for 2011.
    /// </summary>
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// CalcTP1NetIncome_CalcTP1ScheduleRPartA
        /// </summary>
        /// <param name="T1Client">T12011Client</param>
        public static void CalcTP1NetIncome_CalcTP1ScheduleRPartA(T12011Client T1Client)
        {
            // Fields 14 and 18 are loaded from constants whether or not the test below passes, so
            // the cap and the rate are always present for the later steps.
            T1Client.TP1ScheduleR[14] = TaxConstants.PPIPMaxEarnings;
            T1Client.TP1ScheduleR[18] = TaxConstants.PPIPPayableOnEmploymentIncomeRate;
            // Employment amounts count only when T1Info.B[11] is 6, T1Info.B[28] is 0 and
            // Bankrupt.B[1] is not 1. Otherwise fields 11, 12, 15 and 16 are zeroed, so field 13
            // becomes zero and field 17 becomes zero.
            if (T1Client.T1Info.B[11] == 6 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != 1)
            {
                int i;
                decimal r1cAmount;

                r1cAmount = decimal.Zero;
                // Adds R[1] from every T4 slip whose B[0] is not 6. Slips with B[0] equal to 6 are
                // skipped, and an empty table gives zero.
                for (i = 0; i < T1Client.T4Table.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T4Table[i]).B[0] != 6)
                    {
                        r1cAmount = r1cAmount + ((TSingleGroup)T1Client.T4Table[i]).R[1];
                    }
                }

                T1Client.TP1ScheduleR[11] = r1cAmount + T1Client.Bankrupt[44] + T1Client.Bankrupt[45];
                T1Client.TP1ScheduleR[12] = SumTP1ForeignBox(T1Client, 2);
                T1Client.TP1ScheduleR[15] = T1Client.RL1Summary[13] + T1Client.Bankrupt[46];
                // Room left under the cap, floored at zero. For example, a cap of 60000 with 20000
                // in field 15 gives 40000, while 70000 in field 15 gives 0 instead of -10000.
                T1Client.TP1ScheduleR[16] = MathUtil.CFindPos(T1Client.TP1ScheduleR[14] - T1Client.TP1ScheduleR[15]);
            }
            else
            {
                T1Client.TP1ScheduleR.ClearReals(new[] { 11, 12, 15, 16 });
            }

            T1Client.TP1ScheduleR[13] = T1Client.TP1ScheduleR.Sum(11, 12);
            // The amount charged is the lesser of the earnings total and the remaining room. For
            // example, 13 = 50000 and 16 = 40000 give 17 = 40000.
            T1Client.TP1ScheduleR[17] = MathUtil.CFindMin(T1Client.TP1ScheduleR[13], T1Client.TP1ScheduleR[16]);
            // The test is strict: the combined total of fields 13 and 15, ScheduleL[9] and
            // Bankrupt[36] must be above 2000, or field 19 is cleared.
            if (T1Client.TP1ScheduleR.NCSum(new[] { 13, 15 }) + T1Client.TP1ScheduleL[9] + T1Client.Bankrupt[36] > 2000m)
            {
                // Applies rate 18 (scaled by Percent100) to field 17, and CDollar rounds the
                // product to a dollar amount.
                T1Client.TP1ScheduleR[19] = MathUtil.CDollar(MathUtil.CMulDiv((T1Client.TP1ScheduleR[17]), (T1Client.TP1ScheduleR[18]), TaxConstants.Percent100));
            }
            else
            {
                T1Client.TP1ScheduleR.ClearReals(new[] { 19 });
            }

            T1Client.TP1ScheduleR[20] = T1Client.T1[320];
            T1Client.TP1ScheduleR[21] = T1Client.T1[329];
            // Field 22 is 20 minus 21 floored at zero, and field 23 is what is left of 19 after
            // 22. For example, 19 = 230 and 22 = 180 give 23 = 50, while 22 = 300 gives 0.
            T1Client.TP1ScheduleR[22] = MathUtil.CFindPos(T1Client.TP1ScheduleR[20] - T1Client.TP1ScheduleR[21]);
            T1Client.TP1ScheduleR[23] = MathUtil.CFindPos(T1Client.TP1ScheduleR[19] - T1Client.TP1ScheduleR[22]);
            T1Client.TP1ScheduleR[1] = TaxConstants.PPIPMaxEarnings;
            T1Client.TP1ScheduleR[7] = TaxConstants.PPIPPayableOnSelfEmploymentIncomeRate;
            T1Client.TP1ScheduleR[9] = TaxConstants.PPIPDeductionForSelfEmploymentIncomeRate;
            // Uses the same eligibility test as the employment part, but here a total of exactly
            // 2000 is enough. When it passes, field 0 is the positive part of ScheduleL[9] plus
            // Bankrupt[36].
            if (T1Client.T1Info.B[11] == 6 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != 1 && T1Client.TP1ScheduleR.NCSum(new[] { 13, 15 }) + T1Client.TP1ScheduleL[9] + T1Client.Bankrupt[36] >= 2000m)
            {
                T1Client.TP1ScheduleR[0] = MathUtil.CFindPos(T1Client.TP1ScheduleL[9]) + T1Client.Bankrupt[36];
            }
            else
            {
                T1Client.TP1ScheduleR.ClearReals(new[] { 0 });
            }

            // Employment figures reduce the self-employment room only when field 0 is positive.
            // Otherwise fields 2 and 3 are zero, and field 5 becomes the full cap.
            if (T1Client.TP1ScheduleR[0] > decimal.Zero)
            {
                T1Client.TP1ScheduleR[2] = T1Client.TP1ScheduleR[15];
                T1Client.TP1ScheduleR[3] = T1Client.TP1ScheduleR[13];
            }
            else
            {
                T1Client.TP1ScheduleR.ClearReals(new[] { 2, 3 });
            }

            T1Client.TP1ScheduleR[4] = T1Client.TP1ScheduleR.Sum(2, 3);
            // Trace: a cap of 60000 and field 4 of 40000 give 5 = 20000. With field 0 at 30000,
            // field 6 is 20000. Field 8 applies rate 7 to that, and field 10 applies rate 9 to
            // field 8, each rounded by CDollar.
            T1Client.TP1ScheduleR[5] = MathUtil.CFindPos(T1Client.TP1ScheduleR[1] - T1Client.TP1ScheduleR[4]);
            T1Client.TP1ScheduleR[6] = MathUtil.CFindMin(T1Client.TP1ScheduleR[0], T1Client.TP1ScheduleR[5]);
            T1Client.TP1ScheduleR[8] = MathUtil.CDollar(MathUtil.CMulDiv((T1Client.TP1ScheduleR[6]), (T1Client.TP1ScheduleR[7]), TaxConstants.Percent100));
            T1Client.TP1ScheduleR[10] = MathUtil.CDollar(MathUtil.CMulDiv((T1Client.TP1ScheduleR[8]), (T1Client.TP1ScheduleR[9]), TaxConstants.Percent100));
        }

        /// <summary>
        /// CalcTP1NetIncome
        /// </summary>
        /// <param name="T1Client">T12011Client</param>
        /// <param name="T1Spouse">T12011Client</param>
        public static void CalcTP1NetIncome(T12011Client T1Client, T12011Client T1Spouse)
        {
            int i;
            decimal r1cAmount;
            decimal r22cAmount;
            decimal r22gAmount;
            decimal r22iAmount;
            decimal r22nAmount;
            decimal r22qAmount;
            decimal r22uAmount;
            TSingleGroup t15;
            // Nothing below runs, and no field is touched, unless TP1Calc.B[2] is positive.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1[52] = T1Client.TP9353.NCSum(new[] { 12, 17 });
                // When T1RRSPDeduction[2] is positive, TP9353[6] is taken off the sum of fields 5
                // and 44, floored at zero. Otherwise the full sum is used. The amount is passed to
                // AssignR for TP1 field 53.
                if (T1Client.T1RRSPDeduction[2] > decimal.Zero)
                {
                    r22qAmount = MathUtil.CFindPos(T1Client.T1RRSPDeduction.NCSum(new[] { 5, 44 }) - T1Client.TP9353[6]);
                }
                else
                {
                    r22qAmount = T1Client.T1RRSPDeduction.NCSum(new[] { 5, 44 });
                }

                T1Client.TP1.AssignR(53, T1Client.T1, 104, r22qAmount);
                // Field 20 is T1OtherDed[24] less T4E[15], never below zero.
                T1Client.TP1OtherDed[20] = MathUtil.CFindPos(T1Client.T1OtherDed[24] - T1Client.T4E[15]);
                T1Client.TP1OtherDed[21] = T1Client.T1OtherDed[25];
                T1Client.TP1OtherDed[68] = T1Client.RL5Summary[3];
                T1Client.TP1OtherDed[89] = T1Client.RL5Summary[12];
                T1Client.TP1OtherDed[69] = T1Client.T1OtherDed[15];
                T1Client.TP1OtherDed[7] = T1Client.T1OtherDed[9];
                // Schedule R must be computed here, before TP1[205] reads TP1ScheduleR[10] further
                // down. Otherwise field 205 would use values from an earlier pass.
                CalcTP1NetIncome_CalcTP1ScheduleRPartA(T1Client);
                T1Client.TP1OtherDed[50] = T1Client.T1[119];
                T1Client.TP1OtherDed[51] = T1Client.T1RPP[6];
                T1Client.TP1OtherDed[52] = T1Client.TP9353[6];
                T1Client.TP1OtherDed[53] = T1Client.T1OtherDed.Sum(10, 11);
                T1Client.TP1OtherDed[23] = T1Client.RL2Summary[9];
                T1Client.TP1OtherDed[25] = T1Client.T1OtherDed.Sum(19, 20);
                T1Client.TP1OtherDed[67] = T1Client.T1OtherDed[43];
                T1Client.TP1OtherDed[24] = T1Client.T1OtherDed.Sum(21, 23);
                T1Client.TP1OtherDed[28] = MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]);
                // The six accumulators start at zero. From here on, r22qAmount is reused as a
                // scratch value for each slip.
                r22cAmount = decimal.Zero;
                r22gAmount = decimal.Zero;
                r1cAmount = decimal.Zero;
                r22iAmount = decimal.Zero;
                r22uAmount = decimal.Zero;
                r22nAmount = decimal.Zero;
                // For each RL15 slip the net amount is: positive(4−50) − positive(35−53) +
                // 0.3×positive(28−51) + 0.1×positive(29−52) + 0.1×field 30, each product rounded.
                // It is then weighted by share t15[47]. For example, 4 = 1000, 35 = 200, 28 = 100
                // with the rest 0 gives 830, and a share of 50 gives 415.
                for (i = 0; i < T1Client.RL15Table.GroupCount; i++)
                {
                    t15 = T1Client.RL15Table[i];
                    // Slips whose B[2] is 2 add to r22cAmount; all other slips add to r22gAmount.
                    // The remaining four accumulators take every slip.
                    if (t15.B[2] == 2)
                    {
                        r22qAmount = MathUtil.CFindPos(t15[4] - t15[50]) - MathUtil.CFindPos(t15[35] - t15[53]) + MathUtil.CDollar(MathUtil.CFindPos(t15[28] - t15[51]) * 0.3m) + MathUtil.CDollar(MathUtil.CFindPos(t15[29] - t15[52]) * 0.1m) + MathUtil.CDollar((t15[30]) * 0.1m);
                        r22cAmount = r22cAmount + MathUtil.CDollar(r22qAmount * ((t15[47]) / TaxConstants.Percent100));
                    }
                    else
                    {
                        r22qAmount = MathUtil.CFindPos(t15[4] - t15[50]) - MathUtil.CFindPos(t15[35] - t15[53]) + MathUtil.CDollar(MathUtil.CFindPos(t15[28] - t15[51]) * 0.3m) + MathUtil.CDollar(MathUtil.CFindPos(t15[29] - t15[52]) * 0.1m) + MathUtil.CDollar((t15[30]) * 0.1m);
                        r22gAmount = r22gAmount + MathUtil.CDollar(r22qAmount * ((t15[47]) / TaxConstants.Percent100));
                    }

                    r1cAmount = r1cAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[35] - t15[53]) * ((t15[47]) / TaxConstants.Percent100));
                    r22iAmount = r22iAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[56] - t15[49]) * ((t15[47]) / TaxConstants.Percent100));
                    r22nAmount = r22nAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[54] - MathUtil.CFindPos(t15[56] - t15[49]) - t15[58]) * ((t15[47]) / TaxConstants.Percent100));
                    r22uAmount = r22uAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[55] - t15[59]) * ((t15[47]) / TaxConstants.Percent100));
                }

                // The spouse's slips go into the same accumulators but are weighted by t15[46]
                // instead of t15[47]. They are skipped when no spouse is passed.
                if (T1Spouse != null)
                {
                    for (i = 0; i < T1Spouse.RL15Table.GroupCount; i++)
                    {
                        t15 = T1Spouse.RL15Table[i];
                        if (t15.B[2] == 2)
                        {
                            r22qAmount = MathUtil.CFindPos(t15[4] - t15[50]) - MathUtil.CFindPos(t15[35] - t15[53]) + MathUtil.CDollar(MathUtil.CFindPos(t15[28] - t15[51]) * 0.3m) + MathUtil.CDollar(MathUtil.CFindPos(t15[29] - t15[52]) * 0.1m) + MathUtil.CDollar((t15[30]) * 0.1m);
                            r22cAmount = r22cAmount + MathUtil.CDollar(r22qAmount * ((t15[46]) / TaxConstants.Percent100));
                        }
                        else
                        {
                            r22qAmount = MathUtil.CFindPos(t15[4] - t15[50]) - MathUtil.CFindPos(t15[35] - t15[53]) + MathUtil.CDollar(MathUtil.CFindPos(t15[28] - t15[51]) * 0.3m) + MathUtil.CDollar(MathUtil.CFindPos(t15[29] - t15[52]) * 0.1m) + MathUtil.CDollar((t15[30]) * 0.1m);
                            r22gAmount = r22gAmount + MathUtil.CDollar(r22qAmount * ((t15[46]) / TaxConstants.Percent100));
                        }

                        r1cAmount = r1cAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[35] - t15[53]) * ((t15[46]) / TaxConstants.Percent100));
                        r22iAmount = r22iAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[56] - t15[49]) * ((t15[46]) / TaxConstants.Percent100));
                        r22nAmount = r22nAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[54] - MathUtil.CFindPos(t15[56] - t15[49]) - t15[58]) * ((t15[46]) / TaxConstants.Percent100));
                        r22uAmount = r22uAmount + MathUtil.CDollar(MathUtil.CFindPos(t15[55] - t15[59]) * ((t15[46]) / TaxConstants.Percent100));
                    }
                }

                // Field 29 combines the client's and spouse's weighted amounts from fields 35/53,
                // 56/49 and the B[2] = 2 slips.
                T1Client.TP1OtherDed[29] = r1cAmount + r22iAmount + r22cAmount;
                T1Client.TP1[64] = T1Client.T1229ResourceExpenses.SumSlips(0) + MathUtil.CFindPos(T1Client.RL11Summary[1] - MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]) - T1Client.RL11Summary[10]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL11Summary[2] - T1Client.RL11Summary[11]) * 0.3m) + r22gAmount + r22nAmount + MathUtil.CDollar(r22uAmount * 0.3m);
                T1Client.TP1OtherDed[81] = T1Client.TP1Copyright[13];
                T1Client.TP1OtherDed[93] = T1Client.RL6Summary[1];
                T1Client.TP1OtherDed[131] = T1Client.T1OtherDed[92];
                T1Client.TP1OtherDed[73] = T1Client.T1OtherDed[32];
                T1Client.TP1OtherDed[30] = T1Client.T1OtherDed[26];
                T1Client.TP1OtherDed[48] = T1Client.TP931[7] + T1Client.TP931[19];
                T1Client.TP1OtherDed[31] = T1Client.T1OtherDed[28];
                T1Client.TP1OtherDed[32] = T1Client.T1OtherDed[29];
                T1Client.TP1OtherDed[33] = T1Client.T1OtherDed[33];
                // When ScheduleQ.B[0] is not 1, field 117 is zero. Otherwise it is ScheduleQ[21]
                // when SplitPensionIncome.B[1] is 2, and ScheduleQ[6] plus ScheduleQ[15] in any
                // other case.
                if (T1Client.SplitPensionIncome.B[1] == 2)
                {
                    if (T1Client.TP1ScheduleQ.B[0] == 1)
                    {
                        T1Client.TP1OtherDed[117] = T1Client.TP1ScheduleQ[21];
                    }
                    else
                    {
                        T1Client.TP1OtherDed[117] = decimal.Zero;
                    }
                }
                else
                {
                    if (T1Client.TP1ScheduleQ.B[0] == 1)
                    {
                        T1Client.TP1OtherDed[117] = T1Client.TP1ScheduleQ[6] + T1Client.TP1ScheduleQ[15];
                    }
                    else
                    {
                        T1Client.TP1OtherDed[117] = decimal.Zero;
                    }
                }

                T1Client.TP1OtherDed[124] = T1Client.TP1IncomeTax[70];
                T1Client.TP1OtherDed[132] = T1Client.T1OtherDed[45];
                T1Client.TP1OtherDed[123] = T1Client.T1OtherDed[8];
                // Fills TP1OtherDedOther from the T1 other-deductions table. Column 0 of that
                // table is summed into field 35 and code 17 below.
                T1TaxUtil.LinkAndCopyTables(T1Client.T1OtherDedOtherDeductions, T1Client.TP1OtherDedOther, new[] { 0 }, new[] { 0 }, new int[0]);
                CalcQPPPart1(T1Client);
                // Field 205 is zero when T1Info.B[28] is nonzero. Otherwise it is T1[121] when
                // T1.B[6] is not 6 and either T4APSummary[6] is positive or T1Calc[0] is above 69.
                // In the remaining cases it is TP1QPPContributions[34] plus ScheduleR[10], read
                // after CalcQPPPart1 has run.
                if (T1Client.T1Info.B[28] == 0)
                {
                    if (T1Client.T1.B[6] != 6 && (T1Client.T4APSummary[6] > decimal.Zero || T1Client.T1Calc[0] > 69m))
                    {
                        T1Client.TP1[205] = T1Client.T1[121];
                    }
                    else
                    {
                        T1Client.TP1[205] = T1Client.TP1QPPContributions[34] + T1Client.TP1ScheduleR[10];
                    }
                }
                else
                {
                    T1Client.TP1[205] = decimal.Zero;
                }

                // CalcTP35801 has to run first, because field 59 is built from TP35801 fields 13
                // and 22.
                CalcTP35801(T1Client);
                T1Client.TP1OtherDed[59] = T1Client.TP35801.NCSum(new[] { 13, 22 });
                // Only the first row of TP1SupportTable2 matters: its string 2 and flags SF[2] go
                // to TP1 string 21. An empty table clears that string.
                if (T1Client.TP1SupportTable2.GroupCount > 0)
                {
                    StructUtil.AssignStrings(new[] {
                        StructUtil.ValueRef(T1Client.TP1, 21) }, ((TSingleGroup)T1Client.TP1SupportTable2[0]).S[2], ((TSingleGroup)T1Client.TP1SupportTable2[0]).SF[2]);
                }
                else
                {
                    T1Client.TP1.ClearStrings(new[] { 21 });
                }

                T1Client.TP1.AssignR(58, T1Client.T1, 112, T1Client.TP1Support[3]);
                CalcTP1NetIncome_CalcMovingExpenses(T1Client);
                T1Client.TP1.AssignR(59, T1Client.T1, 111, T1Client.TP347.SumForms(44));
                T1Client.TP1[60] = T1Client.TP1InvestIncome[11];
                T1Client.TP1[219] = T1Client.RL6Summary[0];
                T1Client.TP1[61] = T1Client.TP2321[6];
                T1Client.TP1[62] = T1Client.TP2321[26];
                T1Client.TP1[64] = T1Client.T1229ResourceExpenses.SumSlips(0) + MathUtil.CFindPos(T1Client.RL11Summary[1] - MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]) - T1Client.RL11Summary[10]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL11Summary[2] - T1Client.RL11Summary[11]) * 0.3m) + r22gAmount + MathUtil.CFindPos(T1Client.RL15Summary[54] - MathUtil.CFindPos(T1Client.RL15Summary[56] - T1Client.RL15Summary[49]) - T1Client.RL15Summary[58]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL15Summary[55] - T1Client.RL15Summary[59]) * 0.3m);
                T1Client.TP1[64] = T1Client.T1229ResourceExpenses.SumSlips(0) + MathUtil.CFindPos(T1Client.RL11Summary[1] - MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]) - T1Client.RL11Summary[10]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL11Summary[2] - T1Client.RL11Summary[11]) * 0.3m) + r22gAmount + MathUtil.CFindPos(T1Client.RL15Summary[54] - MathUtil.CFindPos(T1Client.RL15Summary[56] - T1Client.RL15Summary[49]) - T1Client.RL15Summary[58]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL15Summary[55] - T1Client.RL15Summary[59]) * 0.3m);
                // Field 35 totals 36 OtherDed fields plus column 0 of the other-deductions table.
                // Each of these fields appears in exactly one of the codes built below.
                T1Client.TP1OtherDed[35] = T1Client.TP1OtherDed.NCSum(new[] { 7, 20, 21, 68, 89, 69, 22, 50, 51, 52, 53, 54, 23, 25, 59, 67, 24, 28, 29, 11, 73, 30, 48, 31, 32, 33, 57, 81, 91, 93, 117, 123, 124, 131, 132, 111 }) + T1Client.TP1OtherDedOther.SumSlips(0);
                // A positive total is split into codes 1 and 3 to 17; no code 2 is built. Because
                // every field in the total falls in exactly one code, the code amounts add up to
                // field 35. The result goes to OtherDed 9 and TP1 65, with TP1EFILE string 4
                // passed along.
                if (T1Client.TP1OtherDed[35] > decimal.Zero)
                {
                    StructUtil.Assign2Values(
                        T1Client.TP1OtherDed, 9,
                        T1Client.TP1, 65,
                        NewTP1Code(T1Client, new[] {
                        TP1Code(1, T1Client.TP1OtherDed.NCSum(new[] { 20, 21, 68, 89, 69, 7, 22, 93, 131, 111 })),
                        TP1Code(3, T1Client.TP1OtherDed[50]),
                        TP1Code(4, T1Client.TP1OtherDed.NCSum(new[] { 51, 52, 53, 54 })),
                        TP1Code(5, T1Client.TP1OtherDed[23]),
                        TP1Code(6, T1Client.TP1OtherDed[25]),
                        TP1Code(7, T1Client.TP1OtherDed[59]),
                        TP1Code(8, T1Client.TP1OtherDed[24]),
                        TP1Code(9, T1Client.TP1OtherDed.NCSum(new[] { 28, 29 })),
                        TP1Code(10, T1Client.TP1OtherDed[11]),
                        TP1Code(11, T1Client.TP1OtherDed[81]),
                        TP1Code(12, T1Client.TP1OtherDed[91]),
                        TP1Code(13, T1Client.TP1OtherDed[117]),
                        TP1Code(14, T1Client.TP1OtherDed[123]),
                        TP1Code(15, T1Client.TP1OtherDed[124]),
                        TP1Code(16, T1Client.TP1OtherDed[132]),
                        TP1Code(17, T1Client.TP1OtherDed.NCSum(new[] { 73, 67, 30, 48, 31, 32, 33, 57 }) + T1Client.TP1OtherDedOther.SumSlips(0))},
                        17, 77,
                        T1Client.TP1OtherDedOther,
                        T1Client.TP1OtherDed[35], StructUtil.ValueRef(T1Client.TP1EFILE, 4)));
                }
                else
                {
                    // When the total is zero or negative, both targets get 0. TP1EFILE string 4 is
                    // emptied and its flags reset, so no code text is left over from an earlier
                    // pass.
                    StructUtil.Assign2Values(
                        T1Client.TP1OtherDed, 9,
                        T1Client.TP1, 65,
                        0);
                    T1Client.TP1EFILE.AndOrSF(4, (FieldFlags) ~0, FieldFlags.DFTNONE);
                    T1Client.TP1EFILE.S[4] = string.Empty;
                }

                // Field 66 is written through AssignR from the total in field 35, paired with T1
                // field 116.
                T1Client.TP1.AssignR(66, T1Client.T1, 116, T1Client.TP1OtherDed[35]);
                // ScheduleL[15] sums fields 9, 16 and 10. It is copied to TP1[32], which is one of
                // the fields summed into TP1[33].
                T1Client.TP1ScheduleL[15] = T1Client.TP1ScheduleL.NCSum(new[] { 9, 16, 10 });
                T1Client.TP1[32] = T1Client.TP1ScheduleL[15];
                T1Client.TP1[33] = T1Client.TP1.NCSum(new[] { 0, 10, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 31, 32, 219, 216 });
                // The flag is 1 when any listed ScheduleL field is nonzero, negatives included,
                // and 0 when all are zero.
                T1Client.TP1ScheduleL.B[0] = Convert.ToByte((T1Client.TP1ScheduleL[1] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[3] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[5] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[7] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[17] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[2] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[4] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[18] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[6] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[8] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[16] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[15] != decimal.Zero
                                                             || T1Client.TP1ScheduleL[10] != decimal.Zero)
                                                                ? 1
                                                                : 0);
            }
        }

        /// <summary>
        /// CalcQPP
        /// </summary>
        /// <param name="T1Client">T12011Client</param>
        public static void CalcQPP(T12011Client T1Client)
        {
            // As with net income, nothing is written unless TP1Calc.B[2] is positive.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1QPPContributions[17] = T1Client.TP1QPPContributions[15];
                T1Client.TP1QPPContributions[18] = T1Client.TP1QPPContributions[13];
                // Field 19 is field 15 minus field 13 (copied through 17 and 18), floored at zero.
                T1Client.TP1QPPContributions[19] = MathUtil.CFindPos(T1Client.TP1QPPContributions[17] - T1Client.TP1QPPContributions[18]);
                T1Client.TP1QPPContributions[20] = TaxConstants.TP1QPPContributionsRate;
                // Field 21 is computed only when Bankrupt.B[1] is not BankruptDuringTheYear and
                // T1Info[6] is zero. The product has 0.001 subtracted before CDollar rounds it.
                if (!new ArrayList(new[] {
                    BankruptStatus.BankruptDuringTheYear
                }).Contains((BankruptStatus)T1Client.Bankrupt.B[1])
                    && T1Client.T1Info[6] == decimal.Zero)
                {
                    T1Client.TP1QPPContributions[21] = MathUtil.CDollar(T1Client.TP1QPPContributions[19] * (T1Client.TP1QPPContributions[20] / TaxConstants.Percent100) - 0.001m);
                }
                else
                {
                    T1Client.TP1QPPContributions[21] = decimal.Zero;
                }

                // The two QPP blocks below are gated by the same test: an age above 17 from
                // FindAge and a nonzero month count from TP1FindEligibleMonths(false).
                decimal r23b_aged = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1[5], 18);
                if (r23b_aged > 17m
                    && TP1FindEligibleMonths(T1Client, false) != decimal.Zero)
                {
                    decimal r23a = TP1FindEligibleMonths(T1Client, true);
                    // Field 22 is the exemption limit prorated by eligible months, capped by field
                    // 39 when field 38 is positive and RL1Summary[8] exceeds field 39, and capped
                    // by RL1Summary[8] otherwise. For example, a limit of 3500 with 6 of 12 months
                    // gives 1750.
                    if (T1Client.TP1QPPContributions[38] > decimal.Zero
                        && (T1Client.RL1Summary[8] > T1Client.TP1QPPContributions[39]))
                    {
                        T1Client.TP1QPPContributions[22] = MathUtil.CFindMin(T1Client.TP1QPPContributions[39], MathUtil.CDollar(TaxConstants.TP1QPPExemptionLimit * (r23a / TaxConstants.MonthsInYear)));
                    }
                    else
                    {
                        T1Client.TP1QPPContributions[22] = MathUtil.CFindMin(T1Client.RL1Summary[8], MathUtil.CDollar(TaxConstants.TP1QPPExemptionLimit * (r23a / TaxConstants.MonthsInYear)));
                    }

                    T1Client.TP1QPPContributions[23] = T1Client.TP1QPPContributions[5];
                    T1Client.TP1QPPContributions[25] = TaxConstants.TP1QPPRate3;
                    // Field 28 takes T2204[6] only when T1.B[6] is 6 and T1Info[6] is nonzero.
                    // Otherwise it reuses field 21 from above.
                    if (T1Client.T1.B[6] == 6 && T1Client.T1Info[6] != decimal.Zero)
                    {
                        T1Client.TP1QPPContributions[28] = T1Client.T2204[6];
                    }
                    else
                    {
                        T1Client.TP1QPPContributions[28] = T1Client.TP1QPPContributions[21];
                    }
                }
                else
                {
                    // When the gate fails, fields 22, 23, 25 and 28 are all zeroed. That makes
                    // fields 24 and 26 zero as well.
                    T1Client.TP1QPPContributions[22] = decimal.Zero;
                    T1Client.TP1QPPContributions[23] = decimal.Zero;
                    T1Client.TP1QPPContributions[25] = decimal.Zero;
                    T1Client.TP1QPPContributions[28] = decimal.Zero;
                }

                // Field 24 is 22 minus 23, floored at zero. Field 26 applies rate 25 to it and
                // CDollar rounds the result.
                T1Client.TP1QPPContributions[24] = MathUtil.CFindPos(T1Client.TP1QPPContributions[22] - T1Client.TP1QPPContributions[23]);
                T1Client.TP1QPPContributions[26] = MathUtil.CDollar(T1Client.TP1QPPContributions[24] * (T1Client.TP1QPPContributions[25] / TaxConstants.Percent100));
                if (r23b_aged > 17m
                    && TP1FindEligibleMonths(T1Client, false) != decimal.Zero)
                {
                    // Field 27 is field 2 normally, but the computed field 26 when the client went
                    // bankrupt during the year.
                    if (!new ArrayList(new[] {
                        BankruptStatus.BankruptDuringTheYear
                    }).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
                    {
                        T1Client.TP1QPPContributions[27] = T1Client.TP1QPPContributions[2];
                    }
                    else
                    {
                        T1Client.TP1QPPContributions[27] = T1Client.TP1QPPContributions[26];
                    }
                }
                else
                {
                    T1Client.TP1QPPContributions[27] = decimal.Zero;
                }

                T1Client.TP1QPPContributions[29] = T1Client.TP1QPPContributions[26];
                // Field 30 is 28 plus 29, where 29 is a copy of 26. Field 31 is 27 minus 30,
                // floored at zero. For example, 27 = 2000, 28 = 1500 and 29 = 100 give 400.
                T1Client.TP1QPPContributions[30] = T1Client.TP1QPPContributions.NCSum(new[] { 28, 29 });
                T1Client.TP1QPPContributions[31] = MathUtil.CFindPos(T1Client.TP1QPPContributions[27] - T1Client.TP1QPPContributions[30]);
                // Field 35 is copied from Bankrupt[34] whenever the calculation runs, whatever the
                // result of the gates above.
                T1Client.TP1QPPContributions[35] = T1Client.Bankrupt[34];
            }
        }
    }
}
