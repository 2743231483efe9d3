/*
 * Copies figures from a client's TP1 group into a five-row TP1 tax summary and derives totals for
 * the other rows. It also supplies static helpers that fill provincial credit groups from Schedule
 * 1, Schedule 9, provincial amounts and tax constants. Each helper reads numbered TSingleGroup
 * fields and writes results into numbered fields of the groups it is given, so callers must fill
 * the source fields first. CalcTP1Summary and T1ToTP1Link both act only when TP1Calc.B[2] is
 * greater than zero. In the summary, row 0 takes values straight from TP1, while rows 1 to 4
 * compute totals from their own fields, each total reading fields set earlier.
 */
using System;

using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient,
        IGPClientTaxConstants,
        IGPClient4, IGPClient2,
        IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Works only when TP1Calc.B[2] is greater than zero; otherwise TP1TaxSummary is left as it
        /// was. Row 0 is loaded from TP1 and a few schedule groups. Rows 1 to 4 only receive
        /// derived totals computed from their own fields, which this method does not fill, so those
        /// rows must already hold values before the call.
        /// </summary>
        public static void CalcTP1Summary(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Setting GroupCount to 5 before any indexing provides rows 0 to 4 for the loops
                // below; index 0 is the primary row.
                T1Client.TP1TaxSummary.GroupCount = 5;

                TSingleGroup PrimaryTaxSummaryEntry = T1Client.TP1TaxSummary[0];
                // Each row 0 assignment rounds one TP1 field with CRound, and summary and TP1
                // field numbers differ, so a layout change on either side has to be matched here
                // line by line.
                PrimaryTaxSummaryEntry[1] = MathUtil.CRound(T1Client.TP1[10]);
                PrimaryTaxSummaryEntry[2] = MathUtil.CRound(T1Client.TP1[14]);
                PrimaryTaxSummaryEntry[4] = MathUtil.CRound(T1Client.TP1[16]);
                PrimaryTaxSummaryEntry[5] = MathUtil.CRound(T1Client.TP1[18]);
                PrimaryTaxSummaryEntry[150] = MathUtil.CRound(T1Client.TP1[219]);
                PrimaryTaxSummaryEntry[6] = MathUtil.CRound(T1Client.TP1[19]);
                PrimaryTaxSummaryEntry[7] = MathUtil.CRound(T1Client.TP1[0]);
                PrimaryTaxSummaryEntry[8] = MathUtil.CRound(T1Client.TP1[20]);
                PrimaryTaxSummaryEntry[9] = MathUtil.CRound(T1Client.TP1[21]);
                PrimaryTaxSummaryEntry[151] = MathUtil.CRound(T1Client.TP1[216]);
                PrimaryTaxSummaryEntry[10] = MathUtil.CRound(T1Client.TP1[22]);
                PrimaryTaxSummaryEntry[11] = MathUtil.CRound(T1Client.TP1[23]);
                PrimaryTaxSummaryEntry[12] = MathUtil.CRound(T1Client.TP1[25]);
                PrimaryTaxSummaryEntry[13] = MathUtil.CRound(T1Client.TP1[TPF1YStringLengthMax]);
                PrimaryTaxSummaryEntry[14] = MathUtil.CRound(T1Client.TP1[27]);
                PrimaryTaxSummaryEntry[19] = MathUtil.CRound(T1Client.TP1[28]);
                PrimaryTaxSummaryEntry[15] = MathUtil.CRound(T1Client.TP1[29]);
                PrimaryTaxSummaryEntry[16] = MathUtil.CRound(T1Client.TP1[31]);
                PrimaryTaxSummaryEntry[17] = MathUtil.CRound(T1Client.TP1[32]);
                PrimaryTaxSummaryEntry[18] = MathUtil.CRound(T1Client.TP1[33]);
                // Rows 1 to 4 get field 18 as the NCSum of fields 1, 19, 150 and 151 plus Sum(4,
                // 17) of their own values; row 0 keeps the TP1[33] copy made on the line above.
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup CurTaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    CurTaxSummaryEntry.R[18] = MathUtil.CRound(CurTaxSummaryEntry.NCSum(new int[] { 1, 19, 150, 151 }) + CurTaxSummaryEntry.Sum(4, 17));
                }
                PrimaryTaxSummaryEntry[124] = MathUtil.CRound(T1Client.TP1[204]);
                PrimaryTaxSummaryEntry[20] = MathUtil.CRound(T1Client.TP1[51]);
                PrimaryTaxSummaryEntry[21] = MathUtil.CRound(T1Client.TP1[53]);
                PrimaryTaxSummaryEntry[24] = MathUtil.CRound(T1Client.TP1[58]);
                PrimaryTaxSummaryEntry[25] = MathUtil.CRound(T1Client.TP1[59]);
                PrimaryTaxSummaryEntry[TPF1YStringLengthMax] = MathUtil.CRound(T1Client.TP1[60]);
                PrimaryTaxSummaryEntry[27] = MathUtil.CRound(T1Client.TP1[62]);
                PrimaryTaxSummaryEntry[29] = MathUtil.CRound(T1Client.TP1[64]);
                PrimaryTaxSummaryEntry[125] = MathUtil.CRound(T1Client.TP1[205]);
                PrimaryTaxSummaryEntry[30] = MathUtil.CRound(T1Client.TP1[66]);
                PrimaryTaxSummaryEntry[77] = MathUtil.CRound(T1Client.TP1[50]);
                PrimaryTaxSummaryEntry[23] = MathUtil.CRound(T1Client.TP1[43]);
                PrimaryTaxSummaryEntry[31] = MathUtil.CRound(T1Client.TP1[68]);
                PrimaryTaxSummaryEntry[32] = MathUtil.CRound(T1Client.TP1[69]);
                PrimaryTaxSummaryEntry[126] = MathUtil.CRound(T1Client.TP1[206]);
                PrimaryTaxSummaryEntry[52] = MathUtil.CRound(T1Client.TP1[80]);
                PrimaryTaxSummaryEntry[53] = MathUtil.CRound(T1Client.TP1[83]);
                PrimaryTaxSummaryEntry[41] = MathUtil.CRound(T1Client.TP1[76]);
                PrimaryTaxSummaryEntry[42] = MathUtil.CRound(T1Client.TP1[77]);
                PrimaryTaxSummaryEntry[51] = MathUtil.CRound(T1Client.TP1[78]);
                PrimaryTaxSummaryEntry[43] = MathUtil.CRound(T1Client.TP1[79]);
                PrimaryTaxSummaryEntry[44] = MathUtil.CRound(T1Client.TP1[81]);
                PrimaryTaxSummaryEntry[47] = MathUtil.CRound(T1Client.TP1[85]);
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    switch (I)
                    {
                        case 1:
                        default:
                            TaxSummaryEntry.R[31] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 18, 23 }) - TaxSummaryEntry.NCSum(new int[] { 124, 20, 2, 21, 24, 25, TPF1YStringLengthMax, 27, 52, 29, 125, 30, 77 })));
                            continue;
                        case 2:
                        case 3:
                        case 4:
                            TaxSummaryEntry.R[31] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 18, 23 }) - TaxSummaryEntry.NCSum(new int[] { 20, 2, 21, 24, 25, TPF1YStringLengthMax, 27, 52, 29, 30, 77, 124, 125 })));
                            continue;
                    }
                }

                // All four cases use the same expression for field 47: fields 31, 32 and 126 minus
                // fields 33, 41, 42, 51, 43, 44 and 53. The loop must follow the field 31 loop,
                // which it reads. Row 0 field 47 was copied from TP1[85].
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    switch (I)
                    {
                        case 1:
                        default:
                            TaxSummaryEntry.R[47] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 31, 32, 126 }) - TaxSummaryEntry.NCSum(new int[] { 33, 41, 42, 51, 43, 44, 53 })));
                            continue;
                        case 2:
                            TaxSummaryEntry.R[47] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 31, 32, 126 }) - TaxSummaryEntry.NCSum(new int[] { 33, 41, 42, 51, 43, 44, 53 })));
                            continue;
                        case 3:
                            TaxSummaryEntry.R[47] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 31, 32, 126 }) - TaxSummaryEntry.NCSum(new int[] { 33, 41, 42, 51, 43, 44, 53 })));
                            continue;
                        case 4:
                            TaxSummaryEntry.R[47] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 31, 32, 126 }) - TaxSummaryEntry.NCSum(new int[] { 33, 41, 42, 51, 43, 44, 53 })));
                            continue;
                    }
                }

                PrimaryTaxSummaryEntry[33] = MathUtil.CRound(T1Client.TP1[75]);
                PrimaryTaxSummaryEntry[60] = MathUtil.CRound(T1Client.TP1[100]);
                PrimaryTaxSummaryEntry[61] = MathUtil.CRound(T1Client.TP1[101]);
                PrimaryTaxSummaryEntry[54] = MathUtil.CRound(T1Client.TP1[107]);
                PrimaryTaxSummaryEntry[64] = MathUtil.CRound(T1Client.TP1[113]);
                PrimaryTaxSummaryEntry[159] = MathUtil.CRound(T1Client.TP1[63]);
                PrimaryTaxSummaryEntry[129] = MathUtil.CRound(T1Client.TP1[208]);
                // The two TP1 fields are added before rounding, so CRound is applied once to their
                // sum.
                PrimaryTaxSummaryEntry[69] = MathUtil.CRound(T1Client.TP1[211] + T1Client.TP1[213]);
                PrimaryTaxSummaryEntry[153] = MathUtil.CRound(T1Client.TP1[222]);
                // Row 0 field 71 must be in place before the loop at 139, which reads field 71 for
                // every row including row 0.
                PrimaryTaxSummaryEntry[71] = MathUtil.CRound(T1Client.TP1[122]);
                // Rows 1 to 4 take field 71 as the NCSum of ten fields minus field 59; case 4 also
                // adds field 58. Example: members summing to 30,000 with field 59 at 2,000 gives
                // 28,000.
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    switch (I)
                    {
                        case 1:
                        case 2:
                        case 3:
                        default:
                            TaxSummaryEntry.R[71] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 60, 61, 54, 56, 64, 66, 35, 76, 36, 153 }) - TaxSummaryEntry.R[59]);
                            continue;
                        case 4:
                            TaxSummaryEntry.R[71] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 60, 58, 61, 54, 56, 64, 66, 35, 76, 36, 153 }) - TaxSummaryEntry.R[59]);
                            continue;
                    }
                }

                // Unlike the other loops this one starts at 0, so row 0 also gets field 152 from
                // its copied field 71. Example: field 71 of 12,345 gives 12,345 × 0.20 = 2,469,
                // passed through CDollar and then CRound.
                for (int I = 0; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    TaxSummaryEntry.R[152] = MathUtil.CRound(MathUtil.CDollar(TaxSummaryEntry.R[71] * 0.20M));
                }
                // Row 0 field 72 comes straight from TP1[124]. Rows 1 to 4 sum fields 152, 159,
                // 129 and 69, so this loop has to follow the field 152 loop.
                PrimaryTaxSummaryEntry[72] = MathUtil.CRound(T1Client.TP1[124]);
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    TaxSummaryEntry.R[72] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 152, 159, 129, 69 }));
                }
                PrimaryTaxSummaryEntry[66] = MathUtil.CRound(T1Client.TP1[115]);
                PrimaryTaxSummaryEntry[35] = MathUtil.CRound(T1Client.TP1[116]);
                PrimaryTaxSummaryEntry[59] = T1Client.TP1[48];
                PrimaryTaxSummaryEntry[56] = MathUtil.CRound(T1Client.TP1[111]);
                PrimaryTaxSummaryEntry[76] = MathUtil.CRound(T1Client.TP1[117]);
                PrimaryTaxSummaryEntry[36] = MathUtil.CRound(T1Client.TP1[118]);
                PrimaryTaxSummaryEntry[91] = MathUtil.CRound(T1Client.TP1[151]);
                // Field 118 is the NCSum of ScheduleE fields 5 and 17 and, unlike most row 0
                // values, is not rounded.
                PrimaryTaxSummaryEntry[118] = T1Client.TP1ScheduleE.NCSum(new int[] { 5, 17 });
                PrimaryTaxSummaryEntry[92] = MathUtil.CRound(T1Client.TP1[153]);
                PrimaryTaxSummaryEntry[139] = MathUtil.CRound(T1Client.TP1[162]);
                PrimaryTaxSummaryEntry[96] = MathUtil.CRound(T1Client.TP1[159]);
                // Row 0 field 39 is TP1[160] rounded and passed through CFindPos; rows 1 to 4
                // derive it in the next loop.
                PrimaryTaxSummaryEntry[39] = MathUtil.CFindPos(MathUtil.CRound(T1Client.TP1[160]));
                // For rows 1 to 4, field 39 is fields 90 plus 97 minus fields 91, 118, 92, 93,
                // 139, 96, 38, 98 and 119, rounded and then passed to CFindPos. Example: 20,000
                // plus 500 less 8,000 gives CFindPos(12,500).
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    TaxSummaryEntry.R[39] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 90, 97 }) - TaxSummaryEntry.NCSum(new int[] { 91, 118, 92, 93, 139, 96, 38, 98, 119 })));
                }
                PrimaryTaxSummaryEntry[78] = MathUtil.CRound(T1Client.TP1[54]);
                PrimaryTaxSummaryEntry[127] = MathUtil.CRound(T1Client.TP1[214]);
                // Fields 99 and 88 each join two TP1 fields with NCSum before rounding.
                PrimaryTaxSummaryEntry[99] = MathUtil.CRound(T1Client.TP1.NCSum(new int[] { 161, 55 }));
                PrimaryTaxSummaryEntry[100] = MathUtil.CRound(T1Client.TP1[164]);
                PrimaryTaxSummaryEntry[88] = MathUtil.CRound(T1Client.TP1.NCSum(new int[] { 165, 73 }));
                PrimaryTaxSummaryEntry[101] = MathUtil.CRound(T1Client.TP1[167]);
                PrimaryTaxSummaryEntry[102] = MathUtil.CFindPos(MathUtil.CRound(T1Client.TP1[168]));
                // For rows 1 to 4, field 102 is CFindPos of the rounded sum of fields 39, 78, 127,
                // 99, 100, 88 and 101. The three case groups only reorder those seven fields, and
                // the default case leaves field 102 unchanged. The loop reads field 39, so it must
                // run after that loop.
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    switch (I)
                    {
                        case 1:
                            TaxSummaryEntry.R[102] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 39, 78, 127, 99, 100, 88, 101 })));
                            continue;
                        case 2:
                        case 3:
                            TaxSummaryEntry.R[102] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 39, 78, 99, 100, 88, 101, 127 })));
                            continue;
                        case 4:
                            TaxSummaryEntry.R[102] = MathUtil.CFindPos(MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 39, 99, 100, 88, 101, 127, 78 })));
                            continue;
                        default:
                            continue;
                    }
                }

                // Row 0 fields 90, 93, 97, 98, 119 and 38 are set only here. The field 39 loop
                // above reads these fields, but only in rows 1 to 4.
                PrimaryTaxSummaryEntry[90] = MathUtil.CRound(T1Client.TP1ScheduleE[2]);
                PrimaryTaxSummaryEntry[93] = MathUtil.CRound(T1Client.TP1[154]);
                // Field 97 keeps only a positive excess of ScheduleE[23] over ScheduleE[22]: 500
                // and 300 give 200, while 300 and 500, or two equal values, give 0.
                if (T1Client.TP1ScheduleE[23] > T1Client.TP1ScheduleE[22])
                {
                    PrimaryTaxSummaryEntry[97] = MathUtil.CRound(T1Client.TP1ScheduleE[23] - T1Client.TP1ScheduleE[22]);
                }
                else
                {
                    PrimaryTaxSummaryEntry[97] = 0M;
                }

                PrimaryTaxSummaryEntry[98] = MathUtil.CRound(T1Client.TP1ScheduleE[21]);
                PrimaryTaxSummaryEntry[119] = MathUtil.CRound(T1Client.TP1ScheduleE[25]);
                PrimaryTaxSummaryEntry[38] = MathUtil.CRound(T1Client.TP1[41]);
                // Field 103 rounds the sum of TP1[224] and TP1[225] once.
                PrimaryTaxSummaryEntry[103] = MathUtil.CRound(T1Client.TP1[224] + T1Client.TP1[225]);
                PrimaryTaxSummaryEntry[104] = MathUtil.CRound(T1Client.TP1[181]);
                PrimaryTaxSummaryEntry[111] = MathUtil.CRound(T1Client.TP1[182]);
                PrimaryTaxSummaryEntry[112] = MathUtil.CRound(T1Client.TP1[183]);
                PrimaryTaxSummaryEntry[121] = MathUtil.CRound(T1Client.TP1[184]);
                PrimaryTaxSummaryEntry[80] = MathUtil.CRound(T1Client.TP1[56]);
                PrimaryTaxSummaryEntry[128] = MathUtil.CRound(T1Client.TP1[215]);
                PrimaryTaxSummaryEntry[154] = MathUtil.CRound(T1Client.TP1[226]);
                PrimaryTaxSummaryEntry[113] = MathUtil.CRound(T1Client.TP1[185]);
                PrimaryTaxSummaryEntry[115] = MathUtil.CRound(T1Client.TP1[188]);
                PrimaryTaxSummaryEntry[116] = MathUtil.CRound(T1Client.TP1[227]);
                // Row 0 field 117 comes directly from TP1[228]; rows 1 to 4 build it in the loop
                // below.
                PrimaryTaxSummaryEntry[117] = MathUtil.CRound(T1Client.TP1[228]);
                // For rows 1 to 4, field 117 is the rounded NCSum of twelve fields: 103, 104, 111,
                // 112, 121, 80, 128, 113, 114, 115, 154 and 116. The cases only change their
                // order, and the default case leaves the field unchanged.
                for (int I = 1; I <= 4; I++)
                {
                    TSingleGroup TaxSummaryEntry = T1Client.TP1TaxSummary[I];
                    switch (I)
                    {
                        case 1:
                            TaxSummaryEntry.R[117] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 103, 104, 111, 112, 121, 80, 128, 113, 114, 115, 154, 116 }));
                            continue;
                        case 2:
                            TaxSummaryEntry.R[117] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 103, 104, 111, 112, 121, 80, 113, 114, 115, 128, 154, 116 }));
                            continue;
                        case 3:
                            TaxSummaryEntry.R[117] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 103, 104, 111, 112, 121, 113, 114, 115, 80, 128, 154, 116 }));
                            continue;
                        case 4:
                            TaxSummaryEntry.R[117] = MathUtil.CRound(TaxSummaryEntry.NCSum(new int[] { 103, 104, 111, 112, 121, 113, 114, 115, 80, 128, 154, 116 }));
                            continue;
                        default:
                            continue;
                    }
                }

                // Field 105 is field 102 minus field 117 for every row, with no CFindPos. Example:
                // 10,000 and 12,000 gives CRound(-2,000). It must run after both totals exist,
                // which for row 0 means after the copies at 173 and 219.
                PrimaryTaxSummaryEntry[105] = MathUtil.CRound(PrimaryTaxSummaryEntry[102] - PrimaryTaxSummaryEntry[117]);
                for (int I = 1; I <= 4; I++)
                    T1Client.TP1TaxSummary[I][105] = MathUtil.CRound(((TSingleGroup)T1Client.TP1TaxSummary[I])[102] - ((TSingleGroup)T1Client.TP1TaxSummary[I])[117]);
                // Field 122 is copied from ScheduleD[7] without rounding.
                PrimaryTaxSummaryEntry[123] = MathUtil.CRound(T1Client.TP1ChildAssist[20]);
                PrimaryTaxSummaryEntry[122] = T1Client.TP1ScheduleD[7];
            }
        }

        /// <summary>
        /// Adds TP1 as a link of the T1 group when TP1Calc.B[2] is above zero and FindLinkSingle
        /// returns null for TP1. The null check means repeated calls add no further link once
        /// FindLinkSingle returns one. Nothing is unlinked when B[2] is zero.
        /// </summary>
        public static void T1ToTP1Link(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0 && T1Client.T1.FindLinkSingle(T1Client.TP1) == null)
            {
                T1Client.T1.AddLink(T1Client.TP1);
            }
        }


        /// <summary>
        /// Writes ProvCredits fields 32 to 36 in order, each later step reading earlier ones: 33 is
        /// the child care expense, 34 the base amount, 35 CFindPos of 33 minus 34, and 36 CFindPos
        /// of 32 minus 35. Example: supplement 2,000, expense 3,500 and base 2,500 gives 35 from
        /// 1,000 and 36 from 2,000 − 1,000.
        /// </summary>
        public static void CalcDisabilityAmount(TSingleGroup ProvCredits, decimal ChildCareExpense, decimal Age, TProvincialAmounts AProvincialAmounts, byte DisabilityClaim)
        {
            // DisabilityClaim must be exactly 1. Any other byte value, or an Age of 18 or more,
            // sets field 32 to zero.
            if (Age < 18 && DisabilityClaim == 1)
            {
                ProvCredits[32] = AProvincialAmounts.DisabilitySupplement;
            }
            else
            {
                ProvCredits[32] = 0M;
            }
            ProvCredits[33] = ChildCareExpense;
            ProvCredits[34] = AProvincialAmounts.DisabilitySupplementBaseAmount;
            ProvCredits[35] = MathUtil.CFindPos(ProvCredits[33] - ProvCredits[34]);
            ProvCredits[36] = MathUtil.CFindPos(ProvCredits[32] - ProvCredits[35]);
        }

        /// <summary>
        /// Splits Schedule9 donation amounts across three percentage rates from TaxConstants and
        /// adds the three CDollar results into ABCredits[138], which is copied back to
        /// AB428NRTC[46]. AB428NRTC[53] is written first because ABCredits[128] reads it.
        /// </summary>
        public static void ABDonationsAndGifts(TSingleGroup ABCredits,  TSingleGroup AB428NRTC, TSingleGroup T1Donations, TSingleGroup Schedule9, TaxConstantsBase TaxConstants)
        {
            // Adds three CFindMin pairs of T1Donations fields: 56 with 41, 13 with 3, and 18 with
            // 14.
            AB428NRTC[53] = MathUtil.CFindMin(T1Donations[56], T1Donations[41]) + MathUtil.CFindMin(T1Donations[13], T1Donations[3]) + MathUtil.CFindMin(T1Donations[18], T1Donations[14]);
            ABCredits[125] = Schedule9[12];
            ABCredits[126] = TaxConstants.ABDonationsTaxCreditRate1;
            // Rates are percentages, so an amount of 200 at a rate of 60 gives CDollar(200 × 60 /
            // 100) = CDollar(120).
            ABCredits[127] = MathUtil.CDollar(ABCredits[125] * ABCredits[126] / 100);
            ABCredits[128] = AB428NRTC[53];
            ABCredits[129] = MathUtil.CFindMin(ABCredits[125], ABCredits[128]);
            // Field 130 is field 128 less CFindMin of 125 and 128. For example, 125 = 200 and 128
            // = 500 gives 500 − CFindMin(200, 500).
            ABCredits[130] = ABCredits[128] - ABCredits[129];
            ABCredits[131] = TaxConstants.ABDonationsTaxCreditRate2;
            ABCredits[132] = MathUtil.CDollar(ABCredits[130] * ABCredits[131] / 100);
            ABCredits[133] = Schedule9[14];
            // Field 134 repeats field 130, so field 135 is Schedule9[14] less the amount that took
            // the second rate: 1,000 less 300 leaves 700 at the third rate.
            ABCredits[134] = ABCredits[130];
            ABCredits[135] = ABCredits[133] - ABCredits[134];
            ABCredits[136] = TaxConstants.ABDonationsTaxCreditRate3;
            ABCredits[137] = MathUtil.CDollar(ABCredits[135] * ABCredits[136] / 100);
            ABCredits[138] = ABCredits.NCSum(new int[] { 127, 132, 137 });
            AB428NRTC[46] = ABCredits[138];
        }

        /// <summary>
        /// Applies ProvTaxRates[0] to Schedule9[12] and a second rate to Schedule9[14], storing
        /// each CDollar result and their NCSum in field 46. ProvTaxRates needs at least one
        /// element. The second rate is its last element, since GetUpperBound(0) gives 3 for a
        /// four-element array, except when Province is 7. With a single element, both portions use
        /// the same rate.
        /// </summary>
        public static void DonationsAndGifts(TSingleGroup ProvNRTC, TSingleGroup Schedule9, decimal[] ProvTaxRates, byte Province, TaxConstantsBase TaxConstants)
        {
            ProvNRTC[40] = Schedule9[12];
            ProvNRTC[41] = ProvTaxRates[0];
            ProvNRTC[42] = MathUtil.CDollar(ProvNRTC[40] * ProvNRTC[41] / 100);
            ProvNRTC[43] = Schedule9[14];
            if (Province == 7)
            {
                ProvNRTC[44] = TaxConstants.NBDonationsGiftsRate;
            }
            else
            {
                ProvNRTC[44] = ProvTaxRates[ProvTaxRates.GetUpperBound(0)];
            }
            ProvNRTC[45] = MathUtil.CDollar(ProvNRTC[43] * ProvNRTC[44] / 100);
            ProvNRTC[46] = ProvNRTC.NCSum(new int[] { 42, 45 });
        }
        /// <summary>
        /// When T1Calc.B[1] converts to true, which for a number means nonzero, BasicPersonalAmount
        /// is scaled by T1Calc[3] and by T1Calc[4], each over DaysInYear, and then passed through
        /// CDollar. Example: [3] equal to DaysInYear and [4] half of it turns 10,000 into 5,000.
        /// Each multiplication comes before its division.
        /// </summary>
        public static void BasicPersonalAmount(TSingleGroup ProvNRTC, TSingleGroup T1Calc, TProvincialAmounts AProvincialAmounts, TaxConstantsBase TaxConstants)
        {
            if (Convert.ToBoolean(T1Calc.B[1]))
            {
                ProvNRTC[1] = MathUtil.CDollar(AProvincialAmounts.BasicPersonalAmount * T1Calc[3] / (decimal)TaxConstants.DaysInYear * T1Calc[4] / (decimal)TaxConstants.DaysInYear);
            }
            else
            {
                ProvNRTC[1] = 0M;
            }
        }
        /// <summary>
        /// Copies Schedule1 fields 101 to 103 into fields 16 to 18, and Schedule1[25] into field 62
        /// through the R indexer.
        /// </summary>
        public static void CPPandEI(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            ProvNRTC[16] = Schedule1[101];
            ProvNRTC[17] = Schedule1[102];
            ProvNRTC[18] = Schedule1[103];
            ProvNRTC.R[62] = Schedule1[25];
        }
        public static void AmountForChildren(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            ProvNRTC[54] = Schedule1[136];
        }
        public static void ChildrensFitnessAmount(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            ProvNRTC[52] = Schedule1[137];
        }
        /// <summary>
        /// Only a Province value of 11 takes Schedule1[131]; every other value sets field 50 to
        /// zero.
        /// </summary>
        public static void CanadaEmploymentAmount(TSingleGroup ProvNRTC, TSingleGroup Schedule1, byte Province)
        {
            if (Province != 11)
            {
                ProvNRTC[50] = 0M;
            }
            else
            {
                ProvNRTC[50] = Schedule1[131];
            }
        }
        public static void PublicTransitAmount(TSingleGroup ProvNRTC, TSingleGroup Schedule1)
        {
            ProvNRTC[51] = Schedule1[132];
        }
        /// <summary>
        /// Computes one dependant's claim into ProvInfirmDependantItem[3]. With count 0 it starts
        /// from ProvCredits[11] and also records its steps in ProvCredits fields 12 to 15. Any
        /// other count starts from the prorated InfirmDependantAmountBase and writes only to the
        /// item. Both paths subtract ProvNRTC[8] and SpouseProvCredits[10] under the same
        /// conditions, then apply the percentage or spouse rules and the CreditsToClaim cap.
        /// </summary>
        public static void AmountForInfirmDependants_CalculateTheClaim(TSingleGroup ProvCredits, TSingleGroup ProvNRTC, TProvincialAmounts AProvincialAmounts, TSingleGroup T1Calc, bool LowerNet, int count, int I, TSingleGroup SpouseProvCredits, TSingleGroup SpouseProvInfirmDependantItem, TSingleGroup ProvInfirmDependantItem, TSingleGroup Dependant, decimal CreditsToClaim, decimal DependantNetIncome, bool HasSpouse)
        {
            decimal OutAmount, IntAmount;
            if (count == 0)
            {
                // Passes Dependant[2] to Assign2Values with item field 2 and ProvCredits field 12;
                // the next line reads ProvCredits[12], so this call must come first.
                StructUtil.Assign2Values(ProvInfirmDependantItem, 2, ProvCredits, 12, Dependant[2]);
                // Field 13 is CFindMinMax of field 11 minus field 12, with 0 and the maximum
                // scaled by T1Calc[3] over DaysInYear. Example: 5,000 minus 1,000 gives
                // CFindMinMax(4,000, 0, maximum).
                ProvCredits[13] = MathUtil.CFindMinMax(ProvCredits[11] - ProvCredits[12], 0, AProvincialAmounts.InfirmDependantAmountMaximum * T1Calc[3] / (decimal)TaxConstants.DaysInYear);

                // IntAmount first collects the deductions kept in field 14 and is later reused for
                // the claim itself.
                if (Dependant.B[2] > 0)
                {
                    IntAmount = ProvNRTC[8];
                }
                else
                {
                    IntAmount = 0;
                }
                if (HasSpouse && DependantNetIncome > 0)
                {
                    IntAmount = IntAmount + SpouseProvCredits[10];
                }

                ProvCredits[14] = IntAmount;
                // Both deductions come off in one step: field 13 of 4,000 and field 14 of 500 give
                // CFindPos(3,500).
                OutAmount = MathUtil.CFindPos(ProvCredits[13] - ProvCredits[14]);

                // When bit 0 of Dependant.RF[0] is set, the claim is Dependant[0] percent of
                // OutAmount (4,000 at 50 gives CDollar(2,000)). The method then returns, skipping
                // the spouse reduction and the CreditsToClaim cap.
                if ((Dependant.RF[0] & 1) != 0)
                {
                    StructUtil.Assign2Values(ProvInfirmDependantItem, 3, ProvCredits, 15, MathUtil.CDollar(OutAmount * Dependant[0] / 100));
                    return;
                }
                else if ((object)SpouseProvInfirmDependantItem != null)
                {
                    // Reached only when the spouse item is not null; the cast to object makes that
                    // test a reference comparison. If LowerNet is true or bit 0 of the spouse
                    // item's RF[3] is set, the spouse's claim in field 3 is taken off: 3,500 less
                    // 1,200 gives CFindPos(2,300).
                    if (LowerNet || ((SpouseProvInfirmDependantItem.RF[3] & 1) != 0))
                    {
                        IntAmount = MathUtil.CFindPos(OutAmount - SpouseProvInfirmDependantItem[3]);
                    }
                    else
                    {
                        IntAmount = OutAmount;
                    }
                }
                else
                {
                    IntAmount = OutAmount;
                }
                // The CreditsToClaim cap applies only when LowerNet is false and a spouse is
                // present.
                if (!LowerNet && HasSpouse)
                {
                    IntAmount = MathUtil.CFindMin(IntAmount, CreditsToClaim);
                }
                StructUtil.Assign2Values(ProvInfirmDependantItem, 3, ProvCredits, 15, IntAmount);
                return;
            }
            // For a nonzero count, only item fields are written. The start amount is the prorated
            // base less Dependant[2], given to CFindMinMax with 0 and the prorated maximum.
            ProvInfirmDependantItem[2] = Dependant[2];
            OutAmount = MathUtil.CFindMinMax(AProvincialAmounts.InfirmDependantAmountBase * T1Calc[3] / (decimal)TaxConstants.DaysInYear - ProvInfirmDependantItem[2], 0, AProvincialAmounts.InfirmDependantAmountMaximum * T1Calc[3] / (decimal)TaxConstants.DaysInYear);

            // Unlike the count 0 path, each deduction here is taken on its own, with CFindPos
            // applied after each one rather than after their sum.
            if (Dependant.B[2] > 0)
            {
                OutAmount = MathUtil.CFindPos(OutAmount - ProvNRTC[8]);
            }
            if (HasSpouse && DependantNetIncome > 0)
            {
                OutAmount = MathUtil.CFindPos(OutAmount - SpouseProvCredits[10]);
            }

            // Same percentage shortcut as in the count 0 path, storing the result only in item
            // field 3.
            if ((Dependant.RF[0] & 1) != 0)
            {
                ProvInfirmDependantItem[3] = MathUtil.CDollar(OutAmount * Dependant[0] / 100);
                return;
            }
            else if ((object)SpouseProvInfirmDependantItem != null)
            {
                if (LowerNet || ((SpouseProvInfirmDependantItem.RF[3] & 1) != 0))
                {
                    IntAmount = MathUtil.CFindPos(OutAmount - SpouseProvInfirmDependantItem[3]);
                }
                else
                {
                    IntAmount = OutAmount;
                }
            }
            else
            {
                IntAmount = OutAmount;
            }
            if (!LowerNet && HasSpouse)
            {
                IntAmount = MathUtil.CFindMin(IntAmount, CreditsToClaim);
            }
            // The result lands only in the item's field 3; ProvCredits is not touched on this
            // path.
            ProvInfirmDependantItem[3] = IntAmount;
            return;
        }
    }
}
