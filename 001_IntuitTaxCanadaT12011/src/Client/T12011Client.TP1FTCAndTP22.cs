using System;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport;
using System.Linq;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        public static void CalcTP1FTC(T12011Client T1Client)
        {
            // When TP1Calc flag 2 is zero or negative nothing is written or cleared, so TP1FTC and
            // TP772 keep whatever they held before.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                for (int i = 0; i < T1Client.T1FTC.CopyCount; i++)
                {
                    var T1FTC = T1Client.T1FTC[i];
                    // TP1FTC is read back later in this iteration, when TP772 takes its sums and
                    // its final lines depend on TP772.
                    var TP1FTC = T1Client.TP1FTC[i];
                    // The TP772 copy at the same index receives the schedule for this copy's
                    // country, with its header strings set even when the country is empty.
                    var TP772 = T1Client.TP772[i];

                    // TP1FTC-S1
                    TP1FTC.S[0] = T1FTC.S[0];

                    if (!string.IsNullOrEmpty(TP1FTC.S[0]))
                    {
                        // 1 // 2
                        for (int j = 0; j <= 4; j++)
                        {
                            // Slots 0 to 4 are copied as they stand. Slots 5 to 9 are rebuilt
                            // below from SumRL16Box, SumRL3Box, SumFTCRL15Box and SumTP1ForeignBox
                            // totals filtered by this country, each passed to AssignR with the
                            // matching T1FTC slot number.
                            TP1FTC[j] = T1FTC[j];
                        }

                        // TP1FTC-R5 - Line 5
                        TP1FTC.AssignR(5, T1FTC, 5, SumRL16Box(T1Client, new int[] { 5 }, TP1FTC.S[0], 1) + SumRL3Box(T1Client, 6, TP1FTC.S[0]) + SumFTCRL15Box(T1Client, 1, new int[] { 0, 6 }, TP1FTC.S[0]) + MathUtil.CFindPos(SumFTCRL15Box(T1Client, 8, TP1FTC.S[0]) - SumFTCRL15Box(T1Client, 48, TP1FTC.S[0])) + SumTP1ForeignBox(T1Client, 6, TP1FTC.S[0]));
                        // TP1FTC-R6 - Line 6
                        TP1FTC.AssignR(6, T1FTC, 6, SumFTCRL15Box(T1Client, 1, new int[] { 7 }, TP1FTC.S[0]) + SumFTCRL15Box(T1Client, 3, TP1FTC.S[0]));

                        //CRA T777 C1
                        decimal dCountry = SumTP1ForeignBox(T1Client, 2, TP1FTC.S[0]);
                        // TP1FTC-R7 - Line 7
                        if (T1Client.RL17.S[0].ToLower().CompareTo(TP1FTC.S[0].ToLower()) == 0)
                        {
                            TP1FTC.AssignR(7, T1FTC, 7, dCountry + T1Client.RL17[1]);
                        }
                        else
                        {
                            TP1FTC.AssignR(7, T1FTC, 7, dCountry);
                        }

                        // CRA T777 C2
                        // TP1FTC-R8 - Line 8
                        TP1FTC.AssignR(8, T1FTC, 8,
                            SumRL16Box(T1Client, new int[] { 2 }, TP1FTC.S[0], 0.5M) +
                            SumRL25Box(T1Client, 6, TP1FTC.S[0], 0.5M) +
                            SumRL25Box(T1Client, 5, TP1FTC.S[0], 1) +
                            (SumTP1ForeignBox(T1Client, 5, TP1FTC.S[0]) - SumTP1ForeignBox(T1Client, 10, TP1FTC.S[0])) +
                            SumTP1ForeignBox(T1Client, 8, TP1FTC.S[0]) +
                            SumTP1ForeignBox(T1Client, 9, TP1FTC.S[0]) +
                            ((SumFTCRL15Box(T1Client, 62, TP1FTC.S[0]) + SumTP1ForeignBox(T1Client, 14, TP1FTC.S[0])) * 0.5M)
                          );

                        // TP1FTC-R9 - Line 9
                        TP1FTC.AssignR(9, T1FTC, 9,
                            SumRL16Box(T1Client, new int[] { 4 }, TP1FTC.S[0], 1) +
                            SumFTCRL15Box(T1Client, 1, new int[] { 1, 2, 3, 4, 5, 8 }, TP1FTC.S[0])
                          );

                        // CRA T777 C3
                        // TP1FTC-S45 - Non-Business
                        for (int j = 45; j <= 49; j++)
                        {
                            // Slots 45 to 49 are copied, and 50 to 54 are derived below, in the
                            // same relation as 0-4 and 5-9, so the loops after the branch can pair
                            // j with j+5.
                            TP1FTC[j] = T1FTC[j];
                        }

                        // TP1FTC-R50 - Line 50
                        TP1FTC.AssignR(50, T1FTC, 50,
                            SumRL16Box(T1Client, new int[] { 12 }, TP1FTC.S[0], 1) +
                            SumRL3Box(T1Client, 7, TP1FTC.S[0]) +
                            SumFTCRL15Box(T1Client, 25, new int[] { 6 }, TP1FTC.S[0]) +
                            SumFTCRL15Box(T1Client, 15, TP1FTC.S[0]) +
                            SumFTCForeignBox(T1Client, 7, new int[] { 6 }, TP1FTC.S[0])
                          );

                        // TP1FTC-R51 - Line 51
                        TP1FTC.AssignR(51, T1FTC, 51,
                            SumFTCRL15Box(T1Client, 25, new int[] { 7 }, TP1FTC.S[0]) +
                            SumFTCRL15Box(T1Client, 26, TP1FTC.S[0])
                          );

                        // Table
                        decimal Amount777 = 0.0M;
                        for (int j = 0; j < T1Client.TP1ForeignTable.GroupCount; j++)
                        {
                            var TP1ForeignTable = T1Client.TP1ForeignTable[j];

                            // The row's country is in S[2], not S[0]; both sides are lowered, so a
                            // difference in letter case alone still matches.
                            if (TP1ForeignTable.S[2].ToLower().CompareTo(TP1FTC.S[0].ToLower()) == 0)
                            {
                                // The rate is stored scaled by 10000. A stored 12500 gives 1.25,
                                // so an R7 amount of 400 contributes CDollar(400 × 1.25) = 500.
                                // The value passes through double before returning to decimal.
                                double dExchangeRate = (double)(TP1ForeignTable[1] / 10000M);
                                // A stored rate of zero falls back to 1.0, leaving the row amount
                                // unchanged instead of zeroing it.
                                if (dExchangeRate == 0)
                                    dExchangeRate = 1.0;

                                if (TP1ForeignTable[7] > 0 && TP1ForeignTable[2] > 0 && TP1ForeignTable[5] == 0 && TP1ForeignTable[6] == 0 && TP1ForeignTable[8] == 0)
                                {
                                    // Each row is rounded by CDollar before it is added, so the
                                    // total is a sum of rounded amounts rather than one rounding
                                    // of the sum.
                                    Amount777 += MathUtil.CDollar(TP1ForeignTable[7] * (decimal)dExchangeRate);
                                }
                            }
                        }

                        // TP1FTC-R52 - Line 52
                        if (T1Client.T626.S[0].ToLower().CompareTo(TP1FTC.S[0].ToLower()) == 0)
                        {
                            // When T626's country matches this copy, T626 slot 5 is added on top
                            // of the table total.
                            TP1FTC.AssignR(52, T1FTC, 52, Amount777 + T1Client.T626[5]);
                        }
                        else
                        {
                            TP1FTC.AssignR(52, T1FTC, 52, Amount777);
                        }

                        // Table
                        Amount777 = 0.0M;
                        for (int j = 0; j < T1Client.TP1ForeignTable.GroupCount; j++)
                        {
                            var TP1ForeignTable = T1Client.TP1ForeignTable[j];

                            if (TP1ForeignTable.S[2].ToLower().CompareTo(TP1FTC.S[0].ToLower()) == 0)
                            {
                                double dExchangeRate = (double)(TP1ForeignTable[1] / 10000M);
                                if (dExchangeRate == 0)
                                    dExchangeRate = 1.0;

                                // TP1ForeignTable-R2-Description Canadian source other income eligible for foreign tax credit (Other social security income is no longer eligible)
                                // TP1ForeignTable-R6-Description Non-business income
                                if (TP1ForeignTable[2] == 0 && TP1ForeignTable[6] == 0)
                                {
                                    // TP1ForeignTable-R5-Description Employee security option benefits, limited to one-half
                                    // TP1ForeignTable-R8-Description Other income
                                    // TP1ForeignTable-R9-Description Net capital losses
                                    // TP1ForeignTable-R14-Description  Amount k Other income
                                    if (TP1ForeignTable[5] > 0 || TP1ForeignTable[8] > 0 || TP1ForeignTable[9] > 0 || TP1ForeignTable[14] > 0)
                                    {
                                        // Qualifying rows have R2 and R6 at zero and at least one
                                        // of R5, R8, R9 or R14 positive. The converted R7 amount
                                        // is still what is added, not the flagged slot.
                                        Amount777 += MathUtil.CDollar(TP1ForeignTable[7] * (decimal)dExchangeRate);
                                    }
                                }
                            }
                        }

                        // TP1FTC-R53 - Line 53
                        TP1FTC.AssignR(53, T1FTC, 53,
                              Amount777 +
                              SumRL25Box(T1Client, 8, TP1FTC.S[0], 1) +
                              SumFTCRL15Box(T1Client, 63, TP1FTC.S[0]) +
                              SumRL16Box(T1Client, new int[] { 18 }, TP1FTC.S[0], 1)
                            );

                        // TP1FTC-R54 - Line 54
                        TP1FTC.AssignR(54, T1FTC, 54,
                              SumRL16Box(T1Client, new int[] { 11 }, TP1FTC.S[0], 1) +
                              SumFTCRL15Box(T1Client, 25, new int[] { 0, 1, 2, 3, 4, 5, 8 }, TP1FTC.S[0])
                            );

                        // TP1FTC-S20-S24 - Na2, Na3, Na4, Na5, Na6
                        for (int j = 20; j <= 24; j++)
                        {
                            TP1FTC[j] = T1FTC[j];
                        }

                        // TP1FTC-R30 - Line 30
                        TP1FTC[30] = T1FTC[30];
                        // TP1FTC-R31 - Line 31
                        TP1FTC[31] = T1FTC[31];
                        // TP1FTC-R80 - Line 80
                        TP1FTC[80] = T1FTC[80];
                    }
                    else
                    {
                        // 1                                                // 2
                        TP1FTC.ClearReals(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 20, 21, 22, 23, 24, 30, 31, 80, 81 });
                    }

                    // Non-Business
                    for (int j = 15; j <= 19; j++)
                    {
                        // TP1FTC-R15 - Line 15
                        // TP1FTC-R16 - Line 16
                        // TP1FTC-R17 - Line 17
                        // TP1FTC-R18 - Line 18
                        // TP1FTC-R19 - Line 19
                        TP1FTC[j] = TP1FTC.NCSum(new int[] { j - 15, j - 10 });
                    }

                    // Available Inc - Delete Numbered Comment
                    for (int j = 65; j <= 69; j++)
                    {
                        // TP1FTC-R65 - Line 65
                        // TP1FTC-R66 - Line 66
                        // TP1FTC-R67 - Line 67
                        // TP1FTC-R68 - Line 68
                        // TP1FTC-R69 - Line 69
                        TP1FTC[j] = TP1FTC.NCSum(new int[] { j - 20, j - 15 });
                    }

                    // TP1FTC-R25 - Line 25
                    TP1FTC[25] = MathUtil.CFindPos(TP1FTC[65] - (TP1FTC[15] * 0.15M));
                    // TP1FTC-R40 - Line 40
                    TP1FTC[40] = TP1FTC[15] - TP1FTC[20] - TP1FTC[25] - TP1FTC[30];
                    // TP1FTC-R41 - Line 41
                    TP1FTC[41] = TP1FTC[16] - TP1FTC[21] - TP1FTC[31];
                    // TP1FTC-R42 - Line 42
                    TP1FTC[42] = TP1FTC[17] - TP1FTC[22];
                    // TP1FTC-R43 - Line 43
                    TP1FTC[43] = TP1FTC[18] - TP1FTC[23] - TP1FTC[109];
                    // TP1FTC-R44 - Line 44
                    TP1FTC[44] = TP1FTC[19] - TP1FTC[24];
                    // TP1FTC-R75 - Line 75
                    TP1FTC[75] = MathUtil.CFindPos(TP1FTC[65] - TP1FTC[25] - TP1FTC[30]);
                    // TP1FTC-R76 - Line 76
                    TP1FTC[76] = MathUtil.CFindPos(TP1FTC[66] - TP1FTC[31]);
                    // TP1FTC-R77 - Line 77
                    TP1FTC[77] = MathUtil.CFindPos(TP1FTC[67]);
                    // TP1FTC-R78 - Line 78
                    TP1FTC[78] = MathUtil.CFindPos(TP1FTC[68] - TP1FTC[110]);
                    // TP1FTC-R79 - Line 79
                    TP1FTC[79] = MathUtil.CFindPos(TP1FTC[69]);

                    // TP777-S1
                    TP772.S[0] = T1FTC.S[0];
                    // TP777-R1
                    TP772[0] = TaxConstants.TaxYear;
                    // TP777-S2
                    TP772.S[1] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3].Trim();
                    // TP777-S3
                    TP772.S[2] = T1Client.T1Info.S[1];

                    // F10/F21 Schedule 777
                    if (!string.IsNullOrEmpty(TP772.S[0]))
                    {
                        // CRA T777 C4
                        // TP777-R2
                        TP772[1] = T1Client.TP1ScheduleE[0];
                        // TP777-R3
                        TP772[34] = T1Client.TP1IncomeTax[47];
                        // TP777-R4
                        TP772[2] = T1Client.TP1ScheduleE[1];
                        // TP777-R6
                        TP772[4] = T1Client.TP1[124];
                        // TP777-R7
                        TP772[8] = T1Client.TP1[68];

                        // CRA T777 C5
                        // TP777-R9
                        TP772[9] = T1Client.TP1[77];
                        // TP777-R10
                        TP772[10] = T1Client.TP1[78];
                        // TP777-R11
                        TP772[11] = T1Client.TP1[79] + MathUtil.CFindPos(T1Client.TP1[29] - T1Client.T1SocialBenefitsRepayment[41]) + MathUtil.CFindPos(T1Client.TP1OtherDed[46] - T1Client.TP1OtherDed[40] - T1Client.T1OtherDed[87]) + T1Client.TP1OtherIncome[35] + T1Client.T4E[11];
                        // TP777-R15
                        TP772[15] = TP1FTC.NCSum(new int[] { 65, 66, 68, 67 });
                        // TP777-R16
                        TP772[16] = TP1FTC[25];
                        // TP777-R17 - Line 17
                        TP772[17] = TP1FTC.Sum(30, 31);

                        // TP777-R18 - Line 18
                        if (T1Client.RL17.S[0].ToLower().CompareTo(TP772.S[0].ToLower()) == 0)
                        {
                            // R18 scales T626 slot 5 by RL17 slot 0 over RL17 slot 1, only when
                            // RL17's country matches this copy. With 300, 200 and 1000 the product
                            // 60000 is divided by 1000, and CDollar gives 60. Earlier in this
                            // block, R11 adds TP1 slot 79, T4E slot 11, TP1OtherIncome slot 35 and
                            // two CFindPos differences.
                            TP772[18] = MathUtil.CDollar(MathUtil.CSafeDivide((T1Client.T626[5] * T1Client.RL17[0]), T1Client.RL17[1]));
                        }
                        else
                        {
                            TP772[18] = 0;
                        }

                        // TP777-R23 - Line 23
                        TP772[23] = TP1FTC[80];
                        // TP777-R25 - Line 25
                        TP772[25] = TP1FTC.NCSum(new int[] { 15, 16, 17, 18 });

                        // TP777-R61
                        if (T1Client.RL17.S[0].ToLower().CompareTo(TP772.S[0].ToLower()) == 0)
                        {
                            // R61 takes RL17 slot 0 under the same country test; R63 later sums it
                            // with the R62.1 slot and R62.
                            TP772[61] = T1Client.RL17[0];
                        }
                        else
                        {
                            TP772[61] = 0;
                        }

                        // TP777-R62.1 - Line 26 -> Columns TP777-R26 & TP777-R62.1
                        if (T1Client.RL17.S[0].ToLower().CompareTo(TP772.S[0].ToLower()) == 0)
                        {
                            // The slot indexed by TPF1YStringLengthMax holds what the labels call
                            // R62.1. It is the TP1FTC NCSum of 20 to 23, 25, 30 and 31, plus T626
                            // slot 17 when RL17's country matches.
                            TP772[TPF1YStringLengthMax] = T1Client.T626[17] + TP1FTC.NCSum(new int[] { 20, 21, 22, 23, 25, 30, 31 });
                        }
                        else
                        {
                            // Without an RL17 match the R62.1 slot is only the TP1FTC deduction
                            // sum.
                            TP772[TPF1YStringLengthMax] = TP1FTC.NCSum(new int[] { 20, 21, 22, 23, 25, 30, 31 });
                        }

                        // TP777-R63
                        TP772[63] = TP772.NCSum(new int[] { TPF1YStringLengthMax, 61, 62 });

                        // TP777-R35 - Line 35
                        TP772[35] = TP1FTC[79];
                        // TP777-R67
                        TP772[67] = TP772.NCSum(new int[] { 64, 65, 66 });
                        // TP777-R68
                        TP772[68] = MathUtil.CFindPos(TP772[35] - TP772[67]);
                        // TP777-R36 - Line 36
                        TP772[36] = 45.0M;
                        // TP777-R38
                        TP772[38] = TP1FTC[64];
                        // TP777-R41 - Line 41
                        TP772[41] = TP1FTC[44];
                    }
                    else
                    {
                        // TP777-F21
                        // 1        // 2
                        TP772.ClearReals(new int[] { 1, 34, 2, 4, 8, 9, 10, 11, 15, 16, 17, 18, 23, 25, 26, 61, 35, 36, 38, 41 });
                    }
                    //TP772 (T777)

                    // TP777-R3 - Line 3
                    TP772[3] = TP772.Sum(1, 2) + TP772[34];
                    // TP777-R6 - Line 6
                    TP772[6] = TP772.Sum(4, 5);
                    // TP777-R14
                    TP772[14] = MathUtil.CFindPos(TP772[3] - TP772[6]);

                    // See BR2029927
                    //Moved. Instead of putting code in side of Active Files AND 
                    //not in side of Active Files, take it OUT of filing status controls and put it down here. 
                    //Assuming that the Canada codes don't automatically use the TP777 calculations, 
                    //due to whatever reason, then this would fix it by ALWAYS calculating the Line 7 result.
                    // TP777-R7 - Line 7
                    if (T1Client.TP1.B[17] == 1) // 17 - TP1-B18-DisablColabFrguest16
                    {
                        // R7 runs for every copy whether or not the country is set. It works from
                        // R14, which is CFindPos of R3 (R1 + R2 + R34) less R6 (R4 + R5). When TP1
                        // flag 17 equals 1, R14 is scaled by TP22 slot 38 as a percentage: R14 of
                        // 5000 with slot 38 at 40 gives 2000. TP22 slot 38 comes from
                        // CalcRemainingTP22, so this reads whatever that slot holds when
                        // CalcTP1FTC runs.
                        TP772[7] = MathUtil.CDollar(TP772[14] * T1Client.TP22.PeekR(38) / 100);
                    }
                    else
                    {
                        TP772[7] = TP772[14];
                    }

                    // TP777-R12
                    TP772[12] = TP772.Sum(9, 11);
                    // TP777-R13
                    TP772[13] = MathUtil.CFindPos(TP772[8] - TP772[12]);
                    // TP777-R21
                    TP772[21] = TP772.Sum(16, 19) + TP772.NCSum(new int[] { 23, 52, 53, 54 });
                    // TP777-R24
                    TP772[24] = MathUtil.CFindPos(TP772[15] - TP772[21]);
                    // TP777-R27
                    TP772[27] = MathUtil.CFindPos(TP772[25] - TP772[63]);
                    // TP777-R28
                    TP772[28] = TP772[7];
                    // TP777-R29
                    TP772[29] = TP772[27];
                    // TP777-R30
                    TP772[30] = TP772[13];
                    // TP777-R31
                    TP772[31] = MathUtil.CDollar(MathUtil.CMulDiv(TP772[28], TP772[29], TP772[30]));
                    // TP777-R32
                    TP772[32] = MathUtil.CFindMinList(new[] { TP772[7], TP772[24], TP772[31] });

                    // TP777-R37 - Line 37
                    TP772[37] = MathUtil.CDollar(TP772[68] * (TP772[36] / 100));
                    // TP777-R40 - Line 40
                    TP772[40] = TP772.Sum(37, 38);
                    // TP777-R43 - Line 43
                    TP772[43] = MathUtil.CFindPos(TP772[41] - TP772[42]);
                    // TP777-R44
                    TP772[44] = TP772[7];
                    // TP777-R45
                    TP772[45] = TP772[43];
                    // TP777-R46
                    TP772[46] = TP772[13];
                    // TP777-R47
                    TP772[47] = MathUtil.CDollar(MathUtil.CMulDiv(TP772[44], TP772[45], TP772[46]));
                    // TP777-R48
                    TP772[48] = TP772[7];
                    // TP777-R49
                    TP772[49] = TP772[32];
                    // TP777-R50
                    TP772[50] = MathUtil.CFindPos(TP772[48] - TP772[49]);
                    // TP777-R51
                    TP772[51] = MathUtil.CFindMinList(new decimal[] { TP772[40], TP772[47], TP772[50] });
                    // TP777-R55
                    TP772[55] = TP772[32];
                    // TP777-R57
                    TP772[57] = TP772.NCSum(new int[] { 55, 51 });

                    // TP1FTC-R82 - Line 82
                    TP1FTC[82] = TP772[55];
                    // TP1FTC-R83 - Line 83
                    TP1FTC[83] = TP1FTC.NCSum(new int[] { 80, 82 });
                    // TP1FTC-R84 - Line 84
                    TP1FTC[84] = MathUtil.CFindPos(TP1FTC.Sum(75, 78) + TP772[18] - TP1FTC[83]);
                    // TP1FTC-R93 - Line 93
                    TP1FTC[93] = TP772[51];
                    // TP1FTC-R94 - Line 94
                    TP1FTC[94] = MathUtil.CFindPos(TP1FTC[79] * .45M + TP1FTC[64] - TP1FTC[93]);                    
                }
            }
        }
        /// <summary>
        /// Builds TP25 from income, deduction and credit slots elsewhere on the client, under the
        /// same TP1Calc flag 2 gate as CalcTP1FTC. It follows the shape of CalcTP22, but with a
        /// single prorated portion in R1 and with slots 16, 19 and 40 added to the deductions.
        /// </summary>
        public static void CalcTP25(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Header: the tax year in slot 0, plus identifying strings copied from T1Info
                // slots 4, 3, 1 and 10 and from TP1Calc slot 2.
                T1Client.TP25[0] = TaxConstants.TaxYear;
                T1Client.TP25.S[0] = T1Client.T1Info.S[4];
                T1Client.TP25.S[1] = T1Client.T1Info.S[3];
                T1Client.TP25.S[2] = T1Client.T1Info.S[1];
                T1Client.TP25.S[3] = T1Client.TP1Calc.S[2];
                T1Client.TP25.S[4] = T1Client.T1Info.S[10];
                decimal dTP1NetPartnershipIncTable;
                dTP1NetPartnershipIncTable = 0;

                // Each partnership row passes through CFindPos on its own before being added,
                // rather than the total being passed once; the result feeds R4.
                for (int row1 = 0; row1 < T1Client.TP1NetPartnershipIncTable.GroupCount; row1++)
                {
                    TSingleGroup TP1NetPartnershipIncTable = T1Client.TP1NetPartnershipIncTable[row1];

                    dTP1NetPartnershipIncTable += MathUtil.CFindPos(TP1NetPartnershipIncTable[0]);
                }

                //TP25-R4 - Net Income
                T1Client.TP25[4] = MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1))
                 + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1))
                 + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1))
                 + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1))
                 + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1))
                 + T1Client.TP1ScheduleL[16]
                 + dTP1NetPartnershipIncTable
                 + MathUtil.CFindPos(T1Client.TP1InvestIncome[12])
                 + MathUtil.CFindPos(T1Client.TP1InvestIncome[13])
                 + MathUtil.CFindPos(T1Client.TP1InvestIncome[14])
                 + MathUtil.CFindPos(SumRL16Box(T1Client, new int[] { 4 })); // [CRA F10 Enhancements] RL16

                // TP25-R1
                if (T1Client.T2203Income.GroupCount > 5)
                {
                    // R1 prorates net income R4 by group 5's R[2] over T2203 slot 6. R4 of 10000
                    // with 30000 over 100000 gives 3000. The GroupCount check keeps index 5 in
                    // range; with five or fewer groups R1 is zero and R3 equals R4.
                    T1Client.TP25[1] = MathUtil.CDollar(T1Client.TP25[4] * MathUtil.CSafeDivide(((TSingleGroup)T1Client.T2203Income[5]).R[2], T1Client.T2203[6]));
                }
                else
                {
                    T1Client.TP25[1] = 0;
                }


                // TP25-R3
                T1Client.TP25[3] = T1Client.TP25[4] - T1Client.TP25[1];
                // TP25-R5
                T1Client.TP25[5] = T1Client.TP1[68] + T1Client.TP1OtherDed[128];
                // TP25-R6
                T1Client.TP25[6] = T1Client.TP726202[61];
                // TP25-R7
                T1Client.TP25[7] = T1Client.TP1OtherDed[13];
                // TP25-R8
                T1Client.TP25[8] = T1Client.TP1OtherDed[14];
                // TP25-R9
                T1Client.TP25[9] = T1Client.TP1OtherDed[15];
                // TP25-R10
                T1Client.TP25[10] = T1Client.TP1OtherDed[17];
                // TP25-R11
                T1Client.TP25[11] = T1Client.TP1OtherDed[18];
                // TP25-R12
                T1Client.TP25[12] = T1Client.TP1OtherDed[19];
                // TP25-R13
                T1Client.TP25[13] = T1Client.TP1OtherDed[42];
                // TP25-R14
                T1Client.TP25[14] = T1Client.TP1OtherDed[27];

                // TP25-R16
                T1Client.TP25[16] = T1Client.TP1OtherDed[65];

                // TP25-R40
                T1Client.TP25[40] = T1Client.TP1OtherDed[72];

                // TP25-R17
                T1Client.TP25[19] = T1Client.TP1OtherDed [45];
                // R19 is set from TP1OtherDed slot 45 just before this sum because R17 reads it
                // through NCSum of 16, 19 and 40. Setting it afterwards would leave R17 with
                // whatever R19 held before.
                T1Client.TP25[17] = T1Client.TP25.Sum(6, 14) + T1Client.TP25.NCSum(new int[] { 16, 19, 40 });
                // TP25-R18 - Taxable Income
                T1Client.TP25[18] = MathUtil.CFindPos(T1Client.TP25[5] - T1Client.TP25[17]);

                // TP25-R44 - Line 44
                if (T1Client.TP25[4] <= T1Client.TP25[18])
                {
                    // Two complementary cases turn on whether net income R4 exceeds taxable income
                    // R18. When it does not, R44 takes R1 whole and R45 to R48 are cleared. When
                    // it does, R44 is zero and R48 prorates R1 by R18 over R4.
                    T1Client.TP25[44] = T1Client.TP25[1];
                }
                else
                {
                    // R44 is zero here, so R49 comes from R48 alone. Further on, R22 is R49 less
                    // R21, with R21 read as it stands on TP25. R38 is R22 (via R36) over R18 (via
                    // R37) as a CDollar-rounded percentage: 2400 over 8000 gives 30. R39 applies
                    // that to R35, so 30% of 5000 is 1500.
                    T1Client.TP25[44] = 0;
                }
                // TP25-R45
                // TP25-R46
                // TP25-R47
                // TP25-R48
                if (T1Client.TP25[4] > T1Client.TP25[18])
                {
                    T1Client.TP25[45] = T1Client.TP25[18];
                    T1Client.TP25[46] = T1Client.TP25[1];
                    T1Client.TP25[47] = T1Client.TP25[4];
                    // With R18 at 8000, R1 at 3000 and R4 at 10000, R48 is CDollar(8000 × 0.3) =
                    // 2400.
                    T1Client.TP25[48] = MathUtil.CDollar(T1Client.TP25[45] * MathUtil.CSafeDivide(T1Client.TP25[46], T1Client.TP25[47]));
                }
                else
                {
                    // Clearing matters because R49 adds R48; a value left from an earlier
                    // calculation would otherwise be counted.
                    T1Client.TP25.ClearReals(new int[] { 45, 46, 47, 48 });
                }
                // TP25-R49
                T1Client.TP25[49] = MathUtil.CFindPos(T1Client.TP25[44] + T1Client.TP25[48]);
                // TP25-R22
                T1Client.TP25[22] = MathUtil.CFindPos(T1Client.TP25[49] - T1Client.TP25[21]);
                // TP25-R29
                T1Client.TP25[29] = T1Client.TP1ScheduleE[0];
                // TP25-R30
                T1Client.TP25[30] = T1Client.TP1ScheduleE[1];
                // TP25-R31
                T1Client.TP25[31] = T1Client.TP25.Sum(29, 30);
                // TP25-R32
                T1Client.TP25[32] = T1Client.TP1[124];

                // TP25-R33
                T1Client.TP25[33] = T1Client.TP1[154];

                // TP25-R34
                T1Client.TP25[34] = T1Client.TP25.Sum(32, 33);
                // TP25-R35
                T1Client.TP25[35] = MathUtil.CFindPos(T1Client.TP25[31] - T1Client.TP25[34]);
                // TP25-R36
                T1Client.TP25[36] = T1Client.TP25[22];
                // TP25-R37
                T1Client.TP25[37] = T1Client.TP25[18];
                // TP25-R38
                T1Client.TP25[38] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP25[36], T1Client.TP25[37]) * 100);
                // TP25-R39
                T1Client.TP25[39] = MathUtil.CDollar(T1Client.TP25[35] * T1Client.TP25[38] / 100);

                // TP25-R61
                T1Client.TP25[61] = T1Client.TP1ScheduleE[17];
                // TP25-R41
                T1Client.TP25[41] = T1Client.TP1OtherCredits[8];
            }
        }
        
        /// <summary>
        /// Computes TP22's net income as CalcTP25 does, but with no TP1Calc gate. R4 is split into
        /// three parts: R1 and R3 prorate it by T2203Income groups 5 and 12 over T2203 slot 6, and
        /// R2 is CFindPos of what remains. R4 10000, R1 3000 and R3 1000 give R2 of 6000. R16 adds
        /// Sum(6, 14) and R50, and R17 is CFindPos of R5 less R16.
        /// </summary>
        public static void CalcTP22(T12011Client T1Client, T12011Client T1Spouse)
        {
            // TP22-R1
            T1Client.TP22[0] = TaxConstants.TaxYear;
            // Header strings come from the same T1Info and TP1Calc slots as TP25's header.
            T1Client.TP22.S[0] = T1Client.T1Info.S[4];
            T1Client.TP22.S[1] = T1Client.T1Info.S[3];
            T1Client.TP22.S[2] = T1Client.T1Info.S[1];
            T1Client.TP22.S[3] = T1Client.TP1Calc.S[2];
            T1Client.TP22.S[4] = T1Client.T1Info.S[10];
            decimal dTP1NetPartnershipIncTable;
            dTP1NetPartnershipIncTable = 0;

            // Partnership rows are summed row by row through CFindPos, as in CalcTP25, and feed
            // R4.
            for (int row1 = 0; row1 < T1Client.TP1NetPartnershipIncTable.GroupCount; row1++)
            {
                TSingleGroup TP1NetPartnershipIncTable = T1Client.TP1NetPartnershipIncTable[row1];

                dTP1NetPartnershipIncTable += MathUtil.CFindPos(TP1NetPartnershipIncTable[0]);
            }

            // TP22-R4 - Net Income
            T1Client.TP22[4] = MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1))
                + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1))
                + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1))
                + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1))
                + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1))
                + T1Client.TP1ScheduleL[16]
                + dTP1NetPartnershipIncTable
                + MathUtil.CFindPos(SumRL16Box(T1Client, new int[] { 4 })) //[CRA F10 Enhancements] RL16
                + MathUtil.CFindPos(T1Client.TP1InvestIncome[12])
                + MathUtil.CFindPos(T1Client.TP1InvestIncome[13])
                + MathUtil.CFindPos(T1Client.TP1InvestIncome[14]);

            // TP22-R1
            T1Client.TP22[1] = MathUtil.CDollar(T1Client.TP22[4] * MathUtil.CSafeDivide(((TSingleGroup)T1Client.T2203Income[5]).R[2], T1Client.T2203[6]));
            // TP22-R3
            T1Client.TP22[3] = MathUtil.CDollar(T1Client.TP22[4] * MathUtil.CSafeDivide(((TSingleGroup)T1Client.T2203Income[12]).R[2], T1Client.T2203[6]));

            // TP22-R2
            T1Client.TP22[2] = MathUtil.CFindPos(T1Client.TP22[4] - T1Client.TP22[1] - T1Client.TP22[3]);

            // TP22-R5
            T1Client.TP22[5] = T1Client.TP1[68] + T1Client.TP1OtherDed[128];
            // TP22-R6
            T1Client.TP22[6] = T1Client.TP726202[61];
            // TP22-R7
            T1Client.TP22[7] = T1Client.TP1OtherDed[13];
            // TP22-R8
            T1Client.TP22[8] = T1Client.TP1OtherDed[14];
            // TP22-R9
            T1Client.TP22[9] = T1Client.TP1OtherDed[15];
            // TP22-R10
            T1Client.TP22[10] = T1Client.TP1OtherDed[17];
            // TP22-R11
            T1Client.TP22[11] = T1Client.TP1OtherDed[18];
            // TP22-R12
            T1Client.TP22[12] = T1Client.TP1OtherDed[19];
            // TP22-R13
            T1Client.TP22[13] = T1Client.TP1OtherDed[42];
            // TP22-R14
            T1Client.TP22[14] = T1Client.TP1OtherDed[27];
            // TP22-R50
            T1Client.TP22[50] = T1Client.TP1OtherDed[65];

            // TP22-R16
            T1Client.TP22[16] = T1Client.TP22.Sum(6, 14) + T1Client.TP22.R[50];
            // TP22-R17 - Line 17
            T1Client.TP22[17] = MathUtil.CFindPos(T1Client.TP22[5] - T1Client.TP22[16]);

            if (T1Client.T1.B[6] == 6) // [6] - TP1-B7-PrReClaims
            {
                // TP22-R18
                // TP22-R19
                // TP22-R20
                if (T1Client.TP22[4] <= T1Client.TP22[17])
                {
                    // R4 not above R17: R18 copies R17, R19 takes the remainder R2, and R20 is
                    // their difference through CFindPos.
                    T1Client.TP22[18] = T1Client.TP22[17];
                    T1Client.TP22[19] = T1Client.TP22[2];
                    T1Client.TP22[20] = MathUtil.CFindPos(T1Client.TP22[18] - T1Client.TP22[19]);
                }
                else
                {
                    T1Client.TP22.ClearReals(new int[] { 18, 19, 20 });
                }

                // Exactly one of the two cases fills its slots while the other clears its own.
                // R28's NCSum of 20 and 27 therefore takes a value from one case only.
                if (T1Client.TP22[4] > T1Client.TP22[17])
                {
                    // TP22-R21
                    // TP22-R22
                    // TP22-R23
                    // TP22-R24
                    T1Client.TP22[21] = T1Client.TP22[17]; // TP22-R21
                    T1Client.TP22[22] = T1Client.TP22[2];  // TP22-R22
                    T1Client.TP22[23] = T1Client.TP22[4];  // TP22-R23
                    // R24 prorates R17 by R2 over R4: R17 8000, R2 2000 and R4 10000 give
                    // CDollar(8000 × 0.2) = 1600.
                    T1Client.TP22[24] = MathUtil.CDollar(T1Client.TP22[21] * MathUtil.CSafeDivide(T1Client.TP22[22], T1Client.TP22[23])); // TP22-R24

                    // TP22-R25
                    // TP22-R62.1
                    // TP22-R27
                    T1Client.TP22[25] = T1Client.TP22[17]; // TP22-R25;
                    T1Client.TP22[TPF1YStringLengthMax] = T1Client.TP22[24]; // TP22-R62.1
                    // R27 is CFindPos of R25 less the R62.1 slot. With the numbers above, 8000 −
                    // 1600 = 6400, and that becomes R28.
                    T1Client.TP22[27] = MathUtil.CFindPos(T1Client.TP22[25] - T1Client.TP22[TPF1YStringLengthMax]); // TP22-R27
                }
                else
                {
                    // R4 not above R17: the second case's slots are cleared so R28 takes only R20.
                    T1Client.TP22.ClearReals(new int[] { 21, 22, 23, 24, 25, TPF1YStringLengthMax, 27 });
                }

                // TP22-R28
                T1Client.TP22[28] = T1Client.TP22.NCSum(new int[] { 20, 27 });
            }
            else
            {
                T1Client.TP22.ClearReals(new int[] { 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 27, 28 });
            }
        }
                
        /// <summary>
        /// Finishes TP22 from slots CalcTP22 sets: R36 takes R28 and R37 takes R17, so running this
        /// first would use stale values. R38 is R36 over R37 through CSafeDivide, times 100 and
        /// rounded by CDollar: 6400 over 8000 gives 80. R39 applies that to R35, which is CFindPos
        /// of R31 less R34. CalcTP1FTC reads R38 through PeekR. R43 is R39 less R42 without a
        /// floor, so it can be negative.
        /// </summary>
        public static void CalcRemainingTP22(T12011Client T1Client)
        {
            // TP22-R29
            T1Client.TP22[29] = T1Client.TP1ScheduleE[0];
            // TP22-R30
            T1Client.TP22[30] = T1Client.TP1ScheduleE[1];
            // TP22-R31
            T1Client.TP22[31] = T1Client.TP22.Sum(29, 30);
            // TP22-R32
            T1Client.TP22[32] = T1Client.TP1[124];
            // TP22-R33
            T1Client.TP22[33] = T1Client.TP1[154];
            // TP22-R34
            T1Client.TP22[34] = T1Client.TP22.Sum(32, 33);
            // TP22-R35
            T1Client.TP22[35] = MathUtil.CFindPos(T1Client.TP22[31] - T1Client.TP22[34]);
            // TP22-R36
            T1Client.TP22[36] = T1Client.TP22[28];
            // TP22-R37
            T1Client.TP22[37] = T1Client.TP22[17];
            // TP22-R38
            T1Client.TP22[38] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP22[36], T1Client.TP22[37]) * 100);
            // TP22-R39
            T1Client.TP22[39] = MathUtil.CDollar(T1Client.TP22[35] * (T1Client.TP22[38] / 100));

            // TP22-R40
            if (T1Client.T1.B[6] == 6) // [6] - TP1-B7-PrReClaims
            {
                // R40 follows the same T1 flag 6 test as CalcTP22 and is zero otherwise. R42 then
                // sums R40, R41, R44, R53 and R54.
                T1Client.TP22[40] = T1Client.TP1ScheduleE[5];
            }
            else
            {
                // Flag 6 not equal to 6: R40 is zero, so R42 holds only R41, R44, R53 and R54.
                T1Client.TP22[40] = 0;
            }

            // TP22-R44
            T1Client.TP22[44] = T1Client.TP1ScheduleE[17];
            // TP22-R41
            T1Client.TP22[41] = T1Client.TP1[153];
            // TP22-R53
            T1Client.TP22[53] = T1Client.TP1[162];
            // TP22-R54
            T1Client.TP22[54] = T1Client.TP1[159];
            // TP22-R42
            T1Client.TP22[42] = T1Client.TP22.NCSum(new int[] { 40, 41, 44, 53, 54 });
            // TP22-R43
            T1Client.TP22[43] = T1Client.TP22[39] - T1Client.TP22[42];
        }
    }
}
