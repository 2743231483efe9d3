/*
 * Computes the adoption expense credit for a client and, when a spouse is given, for both spouses.
 * It computes the federal credit and, for some provinces, a provincial credit, then posts the
 * results to Schedule1 and Schedule2. Expense rows and amounts are shared between the spouses, and
 * the claim percentages are split so that together they stay within 100. A second routine computes
 * the deductions that come before child care. It fills in the T746 and foreign tax credit form
 * lines, totals the other deductions into T1[116], and derives T1Calc[2] from T1[100] less the
 * listed deduction lines.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.Misc;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using T1Province = Intuit.Tax.ProfileSupport.Province.T1Province;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        private const int cChangedBit = 64;

        /// <summary>
        /// True when the group's Changes value has the cChangedBit bit set.
        /// </summary>
        private static bool Changed(TPrimativeGroup Group)
        {
            return ((int)Group.Changes & cChangedBit) != 0;
        }

        /// <summary>
        /// T1Spouse may be null, in which case only T1Client is computed. Recurse only controls
        /// whether SetDebug is called again with true after the percentage writes. Both clients are
        /// written: shared expense rows, the split percentage, credits, Schedule1[130] and
        /// Schedule2[49].
        /// </summary>
        public static void CalcAdoptionExpenses(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
        {
            var ThisClient = T1Client;
            var OtherClient = T1Spouse;

            // When any credit group of the spouse has changed, the roles swap. The spouse becomes
            // ThisClient, so its percentage drives the one given to the other client.
            if (OtherClient != null && (Changed(OtherClient.T1OtherCredits) || Changed(OtherClient.T1OtherCreditsAdoptionExpenses) || Changed(OtherClient.ABCredits) || Changed(OtherClient.BCCredits) || Changed(OtherClient.MBCredits) || Changed(OtherClient.ONCredits) || Changed(OtherClient.NFCredits) || Changed(OtherClient.YTCredits)))
            {
                ThisClient = T1Spouse;
                OtherClient = T1Client;
            }

            // Walks backwards so that deleting row L does not shift rows not yet visited.
            for (var L = ThisClient.T1OtherCreditsAdoptionExpenses.GroupCount - 1; L >= 0; L--)
            {
                if ((((TSingleGroup)ThisClient.T1OtherCreditsAdoptionExpenses[L]).SF[0] & FieldFlags.Super) == FieldFlags.Super)
                {
                    if (((TSingleGroup)ThisClient.T1OtherCreditsAdoptionExpenses[L]).S[0] == "")
                    {
                        // The same index is deleted in the other client's group to keep the two
                        // row lists aligned before they are shared below.
                        ThisClient.T1OtherCreditsAdoptionExpenses.DeleteGroup(L);
                        if (OtherClient != null)
                            OtherClient.T1OtherCreditsAdoptionExpenses.DeleteGroup(L);
                    }
                }
            }
            ThisClient.T1OtherCreditsAdoptionExpenses.AddBlankLine(new int[0], new int[1], new int[0]);
            if (OtherClient != null)
            {
                CalcDebug.SetDebug(ThisClient, OtherClient, false);
                // The other client gets what is left of 100 percent, capped at 100. If ThisClient
                // claims 60, the other gets 40. If ThisClient claims -20, the result is min(120,
                // 100) = 100.
                OtherClient.T1OtherCredits[79] = MathUtil.CFindMin(100m - ThisClient.T1OtherCredits[79], 100m);
                // Only AB, BC, MB, ON, NF and YT have a provincial percentage to split. Other
                // provinces are left unchanged.
                switch ((T1Province)ThisClient.T1Info.B[11])
                {
                    case T1Province.RT1Province_AB:
                        OtherClient.ABCredits[101] = MathUtil.CFindMin(100m - ThisClient.ABCredits[101], 100m);
                        break;
                    case T1Province.RT1Province_BC:
                        OtherClient.BCCredits[101] = MathUtil.CFindMin(100m - ThisClient.BCCredits[101], 100m);
                        break;
                    case T1Province.RT1Province_MB:
                        OtherClient.MBCredits[101] = MathUtil.CFindMin(100m - ThisClient.MBCredits[101], 100m);
                        break;
                    case T1Province.RT1Province_ON:
                        OtherClient.ONCredits[101] = MathUtil.CFindMin(100m - ThisClient.ONCredits[101], 100m);
                        break;
                    case T1Province.RT1Province_NF:
                        OtherClient.NFCredits[101] = MathUtil.CFindMin(100m - ThisClient.NFCredits[101], 100m);
                        break;
                    case T1Province.RT1Province_YT:
                        OtherClient.YTCredits[101] = MathUtil.CFindMin(100m - ThisClient.YTCredits[101], 100m);
                        break;
                }
                if (Recurse)
                    CalcDebug.SetDebug(ThisClient, OtherClient, true);
                StructUtil.Share2ExpandingGroups(ThisClient.T1OtherCreditsAdoptionExpenses, OtherClient.T1OtherCreditsAdoptionExpenses, new int[0], new int[1], new int[0]);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 70, OtherClient.T1OtherCredits, 70);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 71, OtherClient.T1OtherCredits, 71);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 72, OtherClient.T1OtherCredits, 72);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 73, OtherClient.T1OtherCredits, 73);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 74, OtherClient.T1OtherCredits, 74);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 75, OtherClient.T1OtherCredits, 75);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 76, OtherClient.T1OtherCredits, 76);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 77, OtherClient.T1OtherCredits, 77);
                StructUtil.Share2Values(ThisClient.T1OtherCredits, 92, OtherClient.T1OtherCredits, 92);
            }
            // One row is left out of the count, matching the blank line appended above, and the
            // result never drops below 0. With three rows, cnt is 2 and the cap is twice the
            // per-adoption constant.
            var cnt = MathUtil.IFindMax(ThisClient.T1OtherCreditsAdoptionExpenses.GroupCount - 1, 0);
            // The credit base is the smaller of the per-adoption cap and the summed expenses. With
            // a cap of 30000 and expenses of 12000, [78] is 12000.
            ThisClient.T1OtherCredits[78] = MathUtil.CFindMin(TaxConstants.FederalAdoption * cnt, ThisClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
            // The claimed share is [78] times [79]/100, rounded by CDollar. For example, 12000 at
            // 40 percent gives 4000.
            ThisClient.T1OtherCredits[80] = MathUtil.CDollar(ThisClient.T1OtherCredits[78] * MathUtil.CSafeDivide(ThisClient.T1OtherCredits[79], 100m));
            // Only the AB, BC, MB, ON and NF credit lines are computed here, each with the same
            // min-then-percentage steps as the federal figure.
            switch ((T1Province)ThisClient.T1Info.B[11])
            {
                case T1Province.RT1Province_AB:
                    ThisClient.ABCredits[100] = MathUtil.CFindMin(TaxConstants.ABAdoption * cnt, ThisClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                    ThisClient.ABCredits[102] = MathUtil.CDollar(ThisClient.ABCredits[100] * MathUtil.CSafeDivide(ThisClient.ABCredits[101], 100m));
                    break;
                case T1Province.RT1Province_BC:
                    ThisClient.BCCredits[100] = MathUtil.CFindMin(TaxConstants.BCAdoption * cnt, ThisClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                    ThisClient.BCCredits[102] = MathUtil.CDollar(ThisClient.BCCredits[100] * MathUtil.CSafeDivide(ThisClient.BCCredits[101], 100m));
                    break;
                case T1Province.RT1Province_MB:
                    ThisClient.MBCredits[100] = MathUtil.CFindMin(TaxConstants.MBAdoption * cnt, ThisClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                    ThisClient.MBCredits[102] = MathUtil.CDollar(ThisClient.MBCredits[100] * MathUtil.CSafeDivide(ThisClient.MBCredits[101], 100m));
                    break;
                case T1Province.RT1Province_ON:
                    ThisClient.ONCredits[100] = MathUtil.CFindMin(TaxConstants.ONAdoption * cnt, ThisClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                    ThisClient.ONCredits[102] = MathUtil.CDollar(ThisClient.ONCredits[100] * MathUtil.CSafeDivide(ThisClient.ONCredits[101], 100m));
                    break;
                case T1Province.RT1Province_NF:
                    ThisClient.NFCredits[100] = MathUtil.CFindMin(TaxConstants.NFAdoption * cnt, ThisClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                    ThisClient.NFCredits[102] = MathUtil.CDollar(ThisClient.NFCredits[100] * MathUtil.CSafeDivide(ThisClient.NFCredits[101], 100m));
                    break;
            }
            // The test is true only when the residence value in B[28] equals the enum's default
            // value. Any other value zeroes the remaining-credit fields instead.
            if (new ArrayList(new[] { default(TT1Residence) }).Contains((TT1Residence)ThisClient.T1Info.B[28]))
            {
                // The part of the base not claimed by this client is kept, clamped at zero.
                // Continuing the example, 12000 - 4000 gives 8000.
                ThisClient.T1OtherCredits[81] = MathUtil.CFindPos(ThisClient.T1OtherCredits[78] - ThisClient.T1OtherCredits[80]);
                switch ((T1Province)ThisClient.T1Info.B[11])
                {
                    case T1Province.RT1Province_AB:
                        ThisClient.ABCredits[103] = MathUtil.CFindPos(ThisClient.ABCredits[100] - ThisClient.ABCredits[102]);
                        break;
                    case T1Province.RT1Province_BC:
                        ThisClient.BCCredits[103] = MathUtil.CFindPos(ThisClient.BCCredits[100] - ThisClient.BCCredits[102]);
                        break;
                    case T1Province.RT1Province_MB:
                        ThisClient.MBCredits[103] = MathUtil.CFindPos(ThisClient.MBCredits[100] - ThisClient.MBCredits[102]);
                        break;
                    case T1Province.RT1Province_ON:
                        ThisClient.ONCredits[103] = MathUtil.CFindPos(ThisClient.ONCredits[100] - ThisClient.ONCredits[102]);
                        break;
                    case T1Province.RT1Province_NF:
                        ThisClient.NFCredits[103] = MathUtil.CFindPos(ThisClient.NFCredits[100] - ThisClient.NFCredits[102]);
                        break;
                }                
            }
            else
            {
                ThisClient.T1OtherCredits[81] = 0m;
                switch ((T1Province)ThisClient.T1Info.B[11])
                {
                    case T1Province.RT1Province_AB:
                        ThisClient.ABCredits[103] = 0m;
                        break;
                    case T1Province.RT1Province_BC:
                        ThisClient.BCCredits[103] = 0m;
                        break;
                    case T1Province.RT1Province_MB:
                        ThisClient.MBCredits[103] = 0m;
                        break;
                    case T1Province.RT1Province_ON:
                        ThisClient.ONCredits[103] = 0m; 
                        break;
                    case T1Province.RT1Province_NF:
                        ThisClient.NFCredits[103] = 0m;
                        break;
                }
            }
            // The federal remainder is what goes on Schedule1.
            ThisClient.Schedule1[130] = ThisClient.T1OtherCredits[81];
            // The spouse is computed with its own percentage and province but the same cnt. The
            // rows were shared above, so both clients have the same row count.
            if (OtherClient != null)
            {
                OtherClient.T1OtherCredits[78] = MathUtil.CFindMin(TaxConstants.FederalAdoption * cnt, OtherClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                OtherClient.T1OtherCredits[80] = MathUtil.CDollar(OtherClient.T1OtherCredits[78] * MathUtil.CSafeDivide(OtherClient.T1OtherCredits[79], 100m));
                switch ((T1Province)OtherClient.T1Info.B[11])
                {
                    case T1Province.RT1Province_AB:
                        OtherClient.ABCredits[100] = MathUtil.CFindMin(TaxConstants.ABAdoption * cnt, OtherClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                        OtherClient.ABCredits[102] = MathUtil.CDollar(OtherClient.ABCredits[100] * MathUtil.CSafeDivide(OtherClient.ABCredits[101], 100m));
                        break;
                    case T1Province.RT1Province_BC:
                        OtherClient.BCCredits[100] = MathUtil.CFindMin(TaxConstants.BCAdoption * cnt, OtherClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                        OtherClient.BCCredits[102] = MathUtil.CDollar(OtherClient.BCCredits[100] * MathUtil.CSafeDivide(OtherClient.BCCredits[101], 100m));
                        break;
                    case T1Province.RT1Province_MB:
                        OtherClient.MBCredits[100] = MathUtil.CFindMin(TaxConstants.MBAdoption * cnt, OtherClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                        OtherClient.MBCredits[102] = MathUtil.CDollar(OtherClient.MBCredits[100] * MathUtil.CSafeDivide(OtherClient.MBCredits[101], 100m));
                        break;
                    case T1Province.RT1Province_ON:
                        OtherClient.ONCredits[100] = MathUtil.CFindMin(TaxConstants.ONAdoption * cnt, OtherClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                        OtherClient.ONCredits[102] = MathUtil.CDollar(OtherClient.ONCredits[100] * MathUtil.CSafeDivide(OtherClient.ONCredits[101], 100m));
                        break;
                    case T1Province.RT1Province_NF:
                        OtherClient.NFCredits[100] = MathUtil.CFindMin(TaxConstants.NFAdoption * cnt, OtherClient.T1OtherCredits.NCSum(70, 71, 72, 73, 74, 75, 76, 77, 92));
                        OtherClient.NFCredits[102] = MathUtil.CDollar(OtherClient.NFCredits[100] * MathUtil.CSafeDivide(OtherClient.NFCredits[101], 100m));
                        break;
                }
                // Same default-residence test as above, applied to the other client's own B[28].
                if (new ArrayList(new[] { default(TT1Residence) }).Contains((TT1Residence)OtherClient.T1Info.B[28]))
                {
                    OtherClient.T1OtherCredits[81] = MathUtil.CFindPos(OtherClient.T1OtherCredits[78] - OtherClient.T1OtherCredits[80]);
                    switch ((T1Province)OtherClient.T1Info.B[11])
                    {
                        case T1Province.RT1Province_AB:
                            OtherClient.ABCredits[103] = MathUtil.CFindPos(OtherClient.ABCredits[100] - OtherClient.ABCredits[102]);
                            break;
                        case T1Province.RT1Province_BC:
                            OtherClient.BCCredits[103] = MathUtil.CFindPos(OtherClient.BCCredits[100] - OtherClient.BCCredits[102]);
                            break;
                        case T1Province.RT1Province_MB:
                            OtherClient.MBCredits[103] = MathUtil.CFindPos(OtherClient.MBCredits[100] - OtherClient.MBCredits[102]);
                            break;
                        case T1Province.RT1Province_ON:
                            OtherClient.ONCredits[103] = MathUtil.CFindPos(OtherClient.ONCredits[100] - OtherClient.ONCredits[102]);
                            break;
                        case T1Province.RT1Province_NF:
                            OtherClient.NFCredits[103] = MathUtil.CFindPos(OtherClient.NFCredits[100] - OtherClient.NFCredits[102]);
                            break;
                    }
                    
                }
                
                else
                {
                    OtherClient.T1OtherCredits[81] = 0m;
                    switch ((T1Province)OtherClient.T1Info.B[11])
                    {
                        case T1Province.RT1Province_AB:
                            OtherClient.ABCredits[103] = 0m;
                            break;
                        case T1Province.RT1Province_BC:
                            OtherClient.BCCredits[103] = 0m;
                            break;
                        case T1Province.RT1Province_MB:
                            OtherClient.MBCredits[103] = 0m;
                            break;
                        case T1Province.RT1Province_ON:
                            OtherClient.ONCredits[103] = 0m;
                            break;
                        case T1Province.RT1Province_NF:
                            OtherClient.NFCredits[103] = 0m;
                            break;
                    }

                }

                OtherClient.Schedule1[130] = OtherClient.T1OtherCredits[81];
            }
            // With a spouse, each Schedule2[49] receives the other client's Schedule1[130], so
            // both Schedule1 values must already be set.
            if (OtherClient != null)
            {
                ThisClient.Schedule2[49] = OtherClient.Schedule1[130];
                OtherClient.Schedule2[49] = ThisClient.Schedule1[130];
            }
            else if (ThisClient.T1OtherCredits[80] > 0m)
            {
                // Without a spouse, the client's own claimed amount is used when positive.
                ThisClient.Schedule2[49] = ThisClient.T1OtherCredits[80];
                // By its masks, the AND with ~None keeps the existing flags and the OR adds
                // Checked.
                ThisClient.Schedule2.AndOrRF(49, ~FieldFlags.None, FieldFlags.Checked);
            }
            else
            {
                // Clears the Revised and Checked flags on field 49 and adds none. The value itself
                // is left as it was.
                ThisClient.Schedule2.AndOrRF(49, ~(FieldFlags.Revised | FieldFlags.Checked), FieldFlags.None);
            }
            
        }


        /// <summary>
        /// Reads T746, T4RSPSummary, T4RIFSummary, the T1FTC copies, T1OtherDed and T1 lines. Its
        /// final result goes to T1Calc[2].
        /// </summary>
        public static void DeductionsBeforeChildCare(T12011Client T1Client)
        {
            var L = 0;
            // The difference is clamped at zero, so [2] exceeding [1] gives 0.
            T1Client.T746[3] = MathUtil.CFindPos(T1Client.T746[1] - T1Client.T746[2]);
            T1Client.T746[4] = TaxConstants.TaxYear;
            T1Client.T746[5] = T1Client.T4RSPSummary[2];
            T1Client.T746[6] = T1Client.T4RSPSummary[3];
            T1Client.T746[7] = T1Client.T4RIFSummary[6];
            // [9] is totaled with Sum(5, 8), called as shown rather than with an NCSum field list.
            T1Client.T746[9] = T1Client.T746.Sum(5, 8);
            // [10] is the smaller of the two figures and becomes T1OtherDed[19]. With [3] = 5000
            // and [9] = 3000, it is 3000.
            T1Client.T746[10] = MathUtil.CFindMin(T1Client.T746[3], T1Client.T746[9]);
            T1Client.T1OtherDed[19] = T1Client.T746[10];
            // Each foreign tax credit copy is recomputed on its own. Nothing is deleted, so
            // iteration order does not affect results.
            for (L = T1Client.T1FTC.CopyCount - 1; L >= 0; L--)
            {
                var F = T1Client.T1FTC[L];
                // [40], [41], [75] and [76] may go negative. The other derived lines are clamped
                // at zero by CFindPos.
                F[40] = F[15] - F.NCSum(20, 25, 30);
                F[41] = F[16] - F.NCSum(21, 31);
                F[42] = MathUtil.CFindPos(F[17] - F.NCSum(22, 32));
                F[43] = MathUtil.CFindPos(F[18] - F[23] - F[96]);
                F[44] = MathUtil.CFindPos(F[19] - F[24]);
                F[75] = F[65] - F.NCSum(25, 30);
                F[76] = F[66] - F[31];
                F[77] = MathUtil.CFindPos(F[67] - F[72]);
                F[78] = MathUtil.CFindPos(F[68] - F[95]);
                F[79] = MathUtil.CFindPos(F[69]);
            }
            // Fields 30 and 31 are summed across all T1FTC copies, so the per-copy loop does not
            // feed this total.
            T1Client.T1OtherDed[29] = T1Client.T1FTC.SumForms(30) + T1Client.T1FTC.SumForms(31);
            // The total is the listed T1OtherDed fields plus the sum of the other-deduction slips.
            // It depends on [19] and [29] being set above.
            T1Client.T1OtherDed[35] = T1Client.T1OtherDed.NCSum(8, 9, 10, 11, 12, 15, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 29, 30,
               31, 32, 33, 43, 45, 91, 92, 93) + T1Client.T1OtherDedOtherDeductions.SumSlips(0);
            // The T1 text field shows the resource string only while there is a positive total.
            // Otherwise it is cleared.
            if (T1Client.T1OtherDed[35] > 0m)
                T1Client.T1.S[31] = T1Client.ResourceStrings[T12011Main.mstSeeSchedule];
            else
                T1Client.T1.S[31] = "";
            T1Client.T1[116] = MathUtil.CDollar(T1Client.T1OtherDed[35]);
            // T1[100] less the listed T1 lines and the value PeekR returns for 134, clamped at
            // zero. For example, 50000 - 8000 - 2000 gives 40000. T1[116] is among the lines
            // subtracted, so it must be set first.
            T1Client.T1Calc[2] = MathUtil.CFindPos(T1Client.T1[100] - T1Client.T1.NCSum(103, 104, 105, 106, 108, 110, 111, 112, 113, 114, 115, 136, 116, 121, 135, 137) - T1Client.T1.PeekR(134));
        }
    }
}
