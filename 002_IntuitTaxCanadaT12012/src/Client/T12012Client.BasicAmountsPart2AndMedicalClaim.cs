/*
 * Works out a block of federal and Ontario credit and deduction amounts for one return, writing
 * results into numbered cells of the client's form groups. CalcBasicAmountsPart2 runs as one long,
 * ordered chain: other credits, pension amount, Schedule 3 and T936 totals, the T657 and net
 * capital loss helpers, student and donation totals, disability amounts, benefit repayment,
 * foreign tax credit copies and finally CalcT1A. CalcPostLoop then shares out the available tax
 * against student and donation carry-forward columns and checks whether T2038 credits are linked
 * to a source form. The medical-expense methods set table visibility bytes and spread
 * attendant-care claims for a table's rows over a fixed set of slots, with an Ontario top-up above
 * the federal cap.
 */
namespace Intuit.Tax.Canada.T12012.Client {

	using System;
	using T1.Client;
	using Intuit.Tax.Engine.Misc;
	using ProFileTL.Client;
	using Intuit.Tax.ProfileSupport.Misc;
	using Intuit.Tax.ProfileSupport.Util;
	using Engine.Group;
	using Intuit.Tax.Engine;
	using Intuit.Tax.Engine.Util;

	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges {
        /// <summary>
        /// Later steps read cells written by earlier ones (T936[76] feeds T936[30], Donations[2]
        /// feeds Donations[6]), so the order of statements matters. When T1Spouse is given, the
        /// spouse's slips add to the donation base.
        /// </summary>
        public static void CalcBasicAmountsPart2(T12012Client T1Client, T12012Client T1Spouse, bool Taxpayer) {
            int i;
            decimal d;
            // Cell 17 of T1032 goes to T1OtherCredits[95] when T1032 byte 0 is 2, or to [97] for
            // any other nonzero byte. Both cells are cleared when byte 0 is zero or T1032[7] is
            // zero.
            T1Client.T1OtherCredits[68] = SumT5013Table(T1Client, 12);
            if (T1Client.T1032.B[0] != 0 && T1Client.T1032[7] != decimal.Zero) {
                if (T1Client.T1032.B[0] == 2) {
                    T1Client.T1OtherCredits[97] = decimal.Zero;
                    T1Client.T1OtherCredits[95] = T1Client.T1032[17];
                } else {
                    T1Client.T1OtherCredits[97] = T1Client.T1032[17];
                    T1Client.T1OtherCredits[95] = decimal.Zero;
                }
            } else {
                T1Client.T1OtherCredits.ClearReals(new int[] {95, 97});
            }
            // Cell 96 is the gross total and cell 97 is taken off it. T1[315] and
            // T1OtherCredits[69] both get the net, so with 96 = 1200 and 97 = 200 each gets 1000.
            T1Client.T1OtherCredits[96] = T1Client.T1OtherCredits[95] + T1Client.T1OtherCredits.NCSum(new int[] {60, 61, 62, 63, 28, 65, 66, 67, 68, 116}) + T1Client.T1OtherCrTotalTaxDeductedTable.SumSlips(1);
            StructUtil.Assign2Values(T1Client.T1, ((int)(315)), T1Client.T1OtherCredits, ((int)(69)), T1Client.T1OtherCredits[96] - T1Client.T1OtherCredits[97]);
            // Called only after SumSlips(1) has read the table, so the added row is not part of
            // the total above.
            T1Client.T1OtherCrTotalTaxDeductedTable.AddBlankLine(new int[] {1}, new int[] {1}, new int[] {});
            // The base d uses the same T1032 test as above. It takes cell 13 when byte 0 is 2,
            // cell 10 for other active choices, and otherwise the credits cell indexed by
            // TPF1YStringLengthMax.
            if (T1Client.T1032.B[0] != 0 && T1Client.T1032[7] != decimal.Zero) {
                if (T1Client.T1032.B[0] == 2) {
                    d = T1Client.T1032[13];
                } else {
                    d = T1Client.T1032[10];
                }
            } else {
                d = T1Client.T1OtherCredits[TPF1YStringLengthMax];
            }
            // The base is prorated by d over d plus Bankrupt cells 17 and 27, capped at d and
            // rounded to dollars. For example d = 3000 and Bankrupt cells summing to 1000 give the
            // smaller of 3000 and three quarters of PensionIncomeAmount. Both Schedule1[104] and
            // T1OtherCredits[27] receive it.
            StructUtil.Assign2Values(T1Client.Schedule1, ((int)(104)), T1Client.T1OtherCredits, ((int)(27)), MathUtil.CDollar(MathUtil.CFindMin(d, MathUtil.CMulDiv(TaxConstants.PensionIncomeAmount, d, d + T1Client.Bankrupt.NCSum(new int[] {17, 27})))));
            T1Client.Schedule3[100] = T1Client.T1164CEC.SumForms(33) + T1Client.T2121CEC.SumForms(33) + T1Client.T2042CEC.SumForms(33) + SumT5013Table(T1Client, 62) + SumT3Box(T1Client, 35);
            // The byte becomes 1 when any listed table row or Schedule 3 cell is in use, and 0
            // otherwise.
            T1Client.Schedule3.B[0] = Convert.ToByte((((((T1Client.S3LPPTable.UsedSlipEntriesCount(new int[] {2, 5}) > 0) || (T1Client.S3PersonalPropertyTable.UsedSlipEntriesCount(new int[] {2}) > 0)) || (T1Client.Schedule3.NCCount(new int[] {1, 2, 10, 11, 20, 21, 30, 31, 40, 41, 50, 51, 60, 61, 100, 101, 102, 107}) > decimal.Zero)))));
            T1Client.T936[60] = T1Client.Schedule3[108];
            T1Client.T936[61] = T1Client.Schedule3[100];
            // Cells 62 and 63 are the combined and the cell-60-only amounts, each floored at zero.
            T1Client.T936[62] = MathUtil.CFindPos(T1Client.T936.Sum(60, 61));
            T1Client.T936[63] = MathUtil.CFindPos(T1Client.T936[60]);
            T1Client.T936[64] = T1Client.Schedule3.NCSum(new int[] {2, 11, 21});
            // T2017 cells 6 and 12 are added only when Schedule3[104] holds a nonzero amount.
            if (T1Client.Schedule3[104] != decimal.Zero) {
                T1Client.T936[65] = T1Client.T2017.NCSum(new int[] {6, 12});
            } else {
                T1Client.T936[65] = decimal.Zero;
            }
            T1Client.T936[66] = MathUtil.CFindPos(T1Client.T936.Sum(64, 65));
            // Cell 67 is cell 66 times T936CapitalGainsRate, rounded to dollars. Cell 68 is cell
            // 60 less that, floored at zero, and cell 69 keeps the smaller of 62 and 68.
            T1Client.T936[67] = MathUtil.CDollar((T1Client.T936[66] * TaxConstants.T936CapitalGainsRate));
            T1Client.T936[68] = MathUtil.CFindPos((T1Client.T936[60] - T1Client.T936[67]));
            T1Client.T936[69] = MathUtil.CFindMin(T1Client.T936[62], T1Client.T936[68]);
            T1Client.T936[70] = SumT3Box(T1Client, 1);
            T1Client.T936[71] = SumT3Box(T1Client, 7) + SumT3Box(T1Client, 8);
            // T3 box 1 less boxes 7 and 8 is floored at zero and scaled by the same rate. Cell 76
            // is then cell 69 reduced by that result, never below zero.
            T1Client.T936[74] = MathUtil.CFindPos((T1Client.T936[70] - T1Client.T936[71]));
            T1Client.T936[75] = MathUtil.CDollar((T1Client.T936[74] * TaxConstants.T936CapitalGainsRate));
            T1Client.T936[76] = MathUtil.CFindPos((T1Client.T936[69] - T1Client.T936[75]));
            T1Client.T936[1] = T1Client.T1[113];
            // Negative results are split from positive ones. If T1[32] is -400, T936[2] gets 400
            // and T936[21] gets 0; if it is 400, the reverse. The same split applies to T1[30] and
            // to the self-employment cells 22 and 12.
            T1Client.T936[2] = System.Math.Abs(MathUtil.CFindNeg(T1Client.T1[32]));
            T1Client.T936[3] = System.Math.Abs(MathUtil.CFindNeg(T1Client.T1[30]));
            // Half of T1[114], rounded to dollars.
            T1Client.T936[5] = MathUtil.CDollar((T1Client.T1[114] * 0.5m));
            T1Client.T936[7] = T1Client.T1OtherDed[32];
            T1Client.T936[8] = MathUtil.CFindPos(-T1Client.T1SelfEmploy[22]);
            T1Client.T936[13] = MathUtil.CFindPos(-T1Client.T1SelfEmploy[12]);
            T1Client.T936[20] = T1Client.T1.Sum(28, 29);
            T1Client.T936[21] = MathUtil.CFindPos(T1Client.T1[32]);
            T1Client.T936[22] = MathUtil.CFindPos(T1Client.T1[30]);
            T1Client.T936[23] = MathUtil.CFindPos(T1Client.T1SelfEmploy[22]);
            T1Client.T936[14] = MathUtil.CFindPos(T1Client.T1SelfEmploy[12]);
            T1Client.T936[24] = T1Client.T1OtherIncome[41];
            T1Client.T936[0] = T1Client.T1OtherIncome[66];
            T1Client.T936[80] = T1Client.T4APSummary[9];
            // The index list includes TPF1YStringLengthMax, used as a cell index as it stands.
            T1Client.T936[28] = MathUtil.CDollar(T1Client.T936.NCSum(new int[] {0, 23, 14, 24, 25, TPF1YStringLengthMax, 27, 80}));
            T1Client.T936[29] = MathUtil.CDollar((0.5m * T1Client.T1OtherIncome[61]));
            T1Client.T936[30] = T1Client.T936[76];
            T1Client.T936[31] = T1Client.T936.NCSum(new int[] {20, 21, 22, 28, 29, 30});
            // These three calls run only after every T936 cell above has been set.
            CalcBasicAmountsPart2_CalcT657Part1(T1Client);
            CalcBasicAmountsPart2_CalcT657Part2(T1Client);
            CalcT1NetCapitalLosses(T1Client);
            // T1Student cells 1 and 2 both take the slip total from column 0 of the student table.
            StructUtil.Assign2Values(T1Client.T1Student, ((int)(1)), T1Client.T1Student, ((int)(2)), T1Client.T1StudentTable.SumSlips(0));
            StructUtil.Assign2Values(T1Client.T1Student, ((int)(5)), T1Client.T1Student, ((int)(34)), T1Client.T1Student.Sum(10, TPF1YStringLengthMax, 4));
            // Cell 6 adds the current-year amount in cell 2 to the amount held in cell 5.
            T1Client.T1Student[6] = T1Client.T1Student.NCSum(new int[] {2, 5});
            T1Client.T1StudentTable.AddBlankLine(new int[1], new int[1], new int[] {});
            // PeekB(1) of 0 or 1 builds the base from the client's T3 box 16, T4, T4A, T2202A and
            // T5013 amounts. Any other value makes it zero. Only a value of 1 with a spouse
            // present also adds the spouse's same amounts.
            if (IsByteInArray(T1Client.T1Donations.PeekB(1), new byte[] {0, 1})) {
                d = SumT3Box(T1Client, 16) + T1Client.T4Summary[11] + T1Client.T4ASummary[22] + T1Client.T2202ASummary[3] + SumT5013Table(T1Client, 16);
            } else {
                d = decimal.Zero;
            }
            if (T1Client.T1Donations.PeekB(1) == 1 && (T1Spouse != null)) {
                d = d + SumT3Box(T1Spouse, 16) + T1Spouse.T4Summary[11] + T1Spouse.T4ASummary[22] + T1Spouse.T2202ASummary[3] + SumT5013Table(T1Spouse, 16);
            }
            T1Client.T1Donations[1] = d;
            // Cell 2 adds the donation slips in column 0 to that base.
            T1Client.T1Donations[2] = T1Client.T1Donations[1] + T1Client.T1DonationsTable.SumSlips(0);
            T1Client.T1Donations[64] = T1Client.T1Donations.Sum(65, 67);
            T1Client.T1Donations[3] = T1Client.T1Donations.R[20];
            T1Client.T1Donations[62] = T1Client.T1Donations.NCSum(new int[] {23, TPF1YStringLengthMax, 29, 32});
            // Cells 60 and 40 both receive the US donation slip total.
            StructUtil.Assign2Values(T1Client.T1Donations, ((int)(60)), T1Client.T1Donations, ((int)(40)), T1Client.T1DonationsUSTable.SumSlips(0));
            T1Client.T1DonationsUSTable.AddBlankLine(new int[1], new int[1], new int[] {});
            T1Client.T1Donations[42] = T1Client.T1Donations.NCSum(new int[] {40, 41, 61});
            TSingleGroup g;
            // The date in T1Info[4] decides the share of cell 44 counted. A year equal to TaxYear
            // keeps all of it; any other year keeps 75%, so 1000 becomes 750.
            TDateTime tDateTime = ((TDateTime)(T1Client.T1Info[4]));
            ushort wYear = ((ushort)(tDateTime.Date.Year));
            if (wYear == TaxConstants.TaxYear) {
                T1Client.T1Donations[46] = T1Client.T1Donations[44];
            } else {
                T1Client.T1Donations[46] = MathUtil.CDollar((T1Client.T1Donations[44] * 0.75m));
            }
            T1Client.T1Donations[49] = T1Client.T1Donations.Sum(47, 48);
            // A quarter of cells 47 plus 48, rounded to dollars. With 49 = 400, cell 50 is 100,
            // and cells 51 and 54 get 46 plus 100.
            T1Client.T1Donations[50] = MathUtil.CDollar((T1Client.T1Donations[49] * 0.25m));
            StructUtil.Assign2Values(T1Client.T1Donations, ((int)(51)), T1Client.T1Donations, ((int)(54)), T1Client.T1Donations.NCSum(new int[] {46, 50}));
            T1Client.T1Donations[6] = T1Client.T1Donations.NCSum(new int[] {2, 64, 62, 3});
            T1Client.T1Donations[43] = T1Client.T1Donations.NCSum(new int[] {42, 6});
            T1Client.Schedule9[20] = T1Client.T1Donations.NCSum(new int[] {2, 62, 3});
            T1Client.Schedule9.R[21] = T1Client.T1Donations.R[65];
            T1Client.Schedule9.R[22] = T1Client.T1Donations.R[66];
            T1Client.Schedule9.R[23] = T1Client.T1Donations.R[67];
            T1Client.Schedule9.R[1] = T1Client.Schedule9.Sum(20, 23);
            CalcT1Schedule5EligibleDependants(T1Client, T1Client.T1DependantTable, TaxConstants.EndOfTaxYear);
            // The supplement is set only when T1Calc[0] is under 18 and T1Info byte 0 is 1. Cell
            // 54 then reduces it by whatever cell 51 exceeds the base amount, never below zero.
            if ((T1Client.T1Calc[0] < 18m) && (T1Client.T1Info.B[0] == 1)) {
                T1Client.T1OtherCredits[50] = TaxConstants.DisabilitySupplement;
            } else {
                T1Client.T1OtherCredits[50] = decimal.Zero;
            }
            T1Client.T1OtherCredits[52] = TaxConstants.DisabilitySupplementBaseAmount;
            T1Client.T1OtherCredits[53] = MathUtil.CFindPos((T1Client.T1OtherCredits[51] - T1Client.T1OtherCredits[52]));
            T1Client.T1OtherCredits[54] = MathUtil.CFindPos((T1Client.T1OtherCredits[50] - T1Client.T1OtherCredits[53]));
            if (T1Client.T1Info.B[0] == 1) {
                // The amount is prorated twice by day counts. With T1Calc[3] equal to DaysInYear
                // and T1Calc[4] half of it, half of the disability amount plus supplement is
                // claimed.
                T1Client.Schedule1[106] = MathUtil.CDollar((((((TaxConstants.DisabilityAmount + T1Client.T1OtherCredits[54]) * T1Client.T1Calc[3]) / TaxConstants.DaysInYear) * T1Client.T1Calc[4]) / TaxConstants.DaysInYear));
            } else {
                T1Client.Schedule1[106] = decimal.Zero;
            }
            int i1;
            // Searches T4E rows from last to first for one whose R[3] is 30. If none is found, i
            // ends at -1 and cell 1 is zeroed.
            for (i = (T1Client.T4ETable.GroupCount - 1); i >= 0; i--) {
                if (T1Client.T4ETable[i].R[3] == 30m) {
                    break;
                }
            }
            if (i >= 0) {
                T1Client.T1SocialBenefitsRepayment[1] = T1Client.T4E[4];
            } else {
                T1Client.T1SocialBenefitsRepayment[1] = decimal.Zero;
            }
            T1Client.T1SocialBenefitsRepayment[4] = T1Client.T4E[8];
            // Cell 5 is the repayment base less T4E[8], floored at zero.
            T1Client.T1SocialBenefitsRepayment[5] = MathUtil.CFindPos((T1Client.T1SocialBenefitsRepayment[1] - T1Client.T1SocialBenefitsRepayment[4]));
            for (i = (T1Client.T1FTC.CopyCount - 1); i >= 0; i--) {
                g = T1Client.T1FTC[i];
                // Columns 15 to 18 add columns 0 to 3 to columns 5 to 8, and 65 to 68 add 45 to 48
                // to 50 to 53. Cells 19 and 69 handle the fifth column the same way.
                for (i1 = 0; i1 <= 3; i1++) {
                    g[(15 + i1)] = g.NCSum(new int[] {i1, (5 + i1)});
                    g[(65 + i1)] = g.NCSum(new int[] {(45 + i1), (50 + i1)});
                }
                g[19] = g.NCSum(new int[] {4, 9});
                g[69] = g.NCSum(new int[] {49, 54});
                // Cell 65 less 15% of cell 15, floored at zero. With 65 = 200 and 15 = 1000 this
                // gives 50. Cells 30 and 31 are reset on every copy.
                g[25] = MathUtil.CFindPos((g[65] - MathUtil.CDollar((g[15] * 0.15m))));
                g[30] = decimal.Zero;
                g[31] = decimal.Zero;
            }
            // The deduction totals cell 25 over all FTC copies, so it must follow the loop.
            T1Client.T1OtherDed[28] = T1Client.T1FTC.SumForms(25);
            CalcT1A(T1Client);
        }

        /// <summary>
        /// Must run after the main calculation has filled T1Student[3] and T1Donations[13], the
        /// amounts shared out across the five carry-forward columns.
        /// </summary>
        public static void CalcPostLoop(T12012Client client, T12012Client spouse) {
            int iCol;
            decimal dFreeAmt;
            int i, j;
            string dAmt;
            dFreeAmt = client.T1Student[3];
            iCol = 11;
            // Columns 11, 15, 19, 23 and 27 each take the lesser of the amount left and the column
            // just before them, and the rest moves on. With 500 left and columns 10 = 300 and 14 =
            // 400, column 11 gets 300 and column 15 gets 200. Column 17 keeps the unused 200.
            for (i = 1; i <= 5; i++) {
                client.T1Student[iCol] = MathUtil.CFindMin(dFreeAmt, client.T1Student[(iCol- 1)]);
                dFreeAmt -= client.T1Student[iCol];
                if (i > 1) {
                    client.T1Student[(iCol + 2)] = (client.T1Student[(iCol - 1)] - client.T1Student[iCol]);
                }
                iCol += 4;
            }
            // The first column's unused part is set here because the loop writes it only from the
            // second pass on.
            client.T1Student[12] = (client.T1Student[10] - client.T1Student[11]);
            // What is left of cell 6 after the amount used in cell 3 and the unused cell 12,
            // floored at zero.
            client.T1Student[4] = MathUtil.CFindPos((client.T1Student[6] - client.T1Student[3] - client.T1Student[12]));
            StructUtil.Assign2Values(client.T1Student, ((int)(32)), client.T1Student, ((int)(33)), client.T1Student.NCFindMin(new int[] {2, 4}));
            client.T1Student[35] = client.T1Student.Sum(11, 27, 4);
            client.T1Student[36] = client.T1Student[12];
            client.T1Student[37] = client.T1Student[32];
            client.T1Student[38] = client.T1Student.Sum(17, 33, 4);
            dFreeAmt = client.T1Donations[13];
            iCol = 21;
            // Donation columns step by three: 21, 24, 27, 30 and 33 take what is used, and the
            // next cell keeps the unused part.
            for (j = 1; j <= 5; j++) {
                client.T1Donations[iCol] = MathUtil.CFindMin(dFreeAmt, client.T1Donations[(iCol - 1)]);
                dFreeAmt -= client.T1Donations[iCol];
                client.T1Donations[(iCol + 1)] = (client.T1Donations[(iCol- 1)] - client.T1Donations[iCol]);
                iCol += 3;
            }
            client.T1Donations[36] = client.T1Donations.NCSum(new int[] {20, 23, TPF1YStringLengthMax, 29, 32});
            client.T1Donations[37] = client.T1Donations.NCSum(new int[] {21, 24, 27, 30, 33});
            // Unused donation room is cell 13 less the total used in cell 37. With 13 = 1000, 37 =
            // 800 and cells 2 plus 64 = 500, cell 35 becomes 300.
            client.T1Donations[35] = MathUtil.CFindPos((((client.T1Donations[2] + client.T1Donations[64]) - MathUtil.CFindPos((client.T1Donations[13] - client.T1Donations[37])))));
            StructUtil.Assign2Values(client.T1Donations, ((int)(38)), client.T1Donations, ((int)(5)), client.T1Donations.NCSum(new int[] {25, 28, 31, 34, 35}));
            client.T1Donations[59] = client.T1Donations.NCSum(new int[] {58, 5});
            client.T1DonationsTable.AddBlankLine(new int[1], new int[1], new int[] {});
            dAmt = client.T2038.S[0];
            bool bDep = false;
            // The form counts as linked when every T2038S row has R[0] of 91. The loop stops at
            // the first row that does not, and an empty table leaves it unlinked.
            if ((client.T2038STable.GroupCount > 0)) {
                bDep = true;
                for (i = (client.T2038STable.GroupCount - 1); ((i >= 0) & bDep); i--) {
                    bDep = (client.T2038STable[i].R[0] == 91m);
                }
            }
            // S[0] may hold a form name with an optional '#' and copy number. Up to five
            // characters from j + 1 are read as an integer, defaulting to 1, and one is
            // subtracted. That copy index must be below the named form's copy count.
            if (!string.IsNullOrEmpty(dAmt) && !bDep) {
                i = 0;
                j = dAmt.IndexOf('#');
                if (j >= 0) {
                    i = (StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(dAmt, j + 1, 5), 1) - 1);
                    dAmt = dAmt.Substring(0, j);
                }
                // Names are compared ignoring case. "T1163" is checked against the T1164 copy
                // count.
                if ((string.Compare("T2042", dAmt, true) == 0 && i < client.T2042.CopyCount)) {
                    bDep = true;
                } else { 
                    if ((string.Compare("T2121", dAmt, true) == 0 && i < client.T2121.CopyCount)) {
                        bDep = true;
                    } else {
                        if ((string.Compare("T2125", dAmt, true) == 0 && i < client.T2125.CopyCount)) {
                            bDep = true;
                        } else {
                            if ((string.Compare("T1163", dAmt, true) == 0 && i < client.T1164.CopyCount)) {
                                bDep = true;
                            }
                        }
                    }
                }
            }
            // The audit is added only when nothing links the credit and T2038 cells 64, 65, 67 or
            // summary cells 31 to 32 are in use.
            if (!bDep) {
                if (((client.T2038.NCCount(new int[] {64, 65, 67}) > decimal.Zero) || (client.T2038SSummary.Count(31, 32) > decimal.Zero))) {
                    client.AddAudit(T12012Main.adITCLinkToForm);
                }
            }
            client.T1206[11] = (client.Schedule1[32] + client.T2038[15]);
            client.T1206[12] = client.Schedule1[126];
            // Cell 13 is Schedule1[32] plus T2038[15] less Schedule1[126], floored at zero. Cell
            // 14 keeps the larger of it and cell 10.
            client.T1206[13] = MathUtil.CFindPos((client.T1206[11] - client.T1206[12]));
            client.T1206[14] = MathUtil.CFindMax(client.T1206[10], client.T1206[13]);
        }

		/// <summary>
		/// The credit is zero when IsSubjectTo90PercentRule holds, and otherwise comes from
		/// CalculateFitnessCredit.
		/// </summary>
		public static void CalcFitnessCredit(T12012Client client) {
			if (IsSubjectTo90PercentRule(client))
				client.Schedule1[137] = 0;
			else
				client.Schedule1[137] = CalculateFitnessCredit(client);
		}
		/// <summary>
		/// Same rule as the fitness credit, writing Schedule1[149] from CalculateArtCredit.
		/// </summary>
		public static void CalcArtCredit(T12012Client client) {
			if (IsSubjectTo90PercentRule(client))
				client.Schedule1[149] = 0;
			else
				client.Schedule1[149] = CalculateArtCredit(client);
		}

        #region Medical Expenses
        /// <summary>
        /// Byte 4 shows when any of the first three other-dependant rows has a name, and byte 5
        /// only when row 1 or 2 does. With a spouse return, Spouse2Bytes is passed both groups;
        /// otherwise only the changed return's byte is set.
        /// </summary>
        public static void CalcMedicalExpensesPart1_ShowOtherDependantTables(T12012Client Changed, T12012Client Unchanged) {
            if (!string.IsNullOrEmpty(Changed.T1MedicalTableDependantsOther[0].S[0]) || !string.IsNullOrEmpty(Changed.T1MedicalTableDependantsOther[1].S[0]) || !string.IsNullOrEmpty(Changed.T1MedicalTableDependantsOther[2].S[0])) {
                if (Unchanged != null)
                    StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 4, 1);
                else
                    Changed.T1MedicalExpenses.B[4] = 1;
            } else {
                if (Unchanged != null)
                    StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 4, 0);
                else
                    Changed.T1MedicalExpenses.B[4] = 0;
            }
            if (!string.IsNullOrEmpty(Changed.T1MedicalTableDependantsOther[1].S[0]) || !string.IsNullOrEmpty(Changed.T1MedicalTableDependantsOther[2].S[0])) {
                if (Unchanged != null)
                    StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 5, 1);
                else
                    Changed.T1MedicalExpenses.B[5] = 1;
            } else {
                if (Unchanged != null)
                    StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 5, 0);
                else
                    Changed.T1MedicalExpenses.B[5] = 0;
            }
        }
        /// <summary>
        /// Fills slot indexCount of calcArray and visibleArray, returning zero when every slot up
        /// to maxIndex is already taken. The top-up applies only when byte claimIndex is not 1 and
        /// T1Info byte 11 is 5. For example ONAmount 10000, FedAmount 5000 and expenses 8000 give
        /// 3000.
        /// </summary>
        private static decimal CalcMedicalExpensesPart1_MedicalClaimOntario(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup T1MedicalExpenses, TSingleGroup MedicalDependant, int[] calcArray, int[] visibleArray, int indexCount, decimal FedAmount, decimal ONAmount, int claimIndex, int maxIndex, bool doubleClaim) {
            decimal Answer = 0.0m;
            if (indexCount == maxIndex) {
                return Answer;
            }

            int calcIndex = calcArray[indexCount];
            int visibleIndex = visibleArray[indexCount];

            if ((T1MedicalExpenses.B[claimIndex] != 1) && (T1Client.T1Info.B[11] == 5)) {
                Answer = MathUtil.CFindPos(MathUtil.CFindMin(ONAmount, MedicalDependant[1]) - FedAmount);
                // When doubling is allowed and the dependant's normalized name matches a taxpayer
                // or spouse whose T1Info[4] year is the tax year, the top-up doubles: 3000 becomes
                // 6000.
                if (doubleClaim) {
                    if ((((MathUtil.FindYear(T1Client.T1Info[4]) == TaxConstants.TaxYear) && (StrUtil.StrNormalize(T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4]).Equals(MedicalDependant.S[0]))) || ((T1Spouse != null) && (MathUtil.FindYear(T1Spouse.T1Info[4]) == TaxConstants.TaxYear) && (StrUtil.StrNormalize(T1Spouse.T1Info.S[3] + " " + T1Spouse.T1Info.S[4]).Equals(MedicalDependant.S[0])))))
                        Answer *= 2;
                }
                // A zero result writes nothing here, so the slot keeps whatever the caller cleared
                // it to.
                if (Answer > decimal.Zero) {
                    T1MedicalExpenses[calcIndex] = Answer;
                    T1MedicalExpenses.B[visibleIndex] = 1;
                }
            } else {
                T1MedicalExpenses[calcIndex] = decimal.Zero;
                T1MedicalExpenses.B[visibleIndex] = 0;
            }
            return Answer;
        }
        /// <summary>
        /// otherMedicalIndex 1 to 3 gives one slot each at fixed cells, and any other value gives
        /// three slots for each kind of claim. nextPayAmount is the byte set when any row earns an
        /// Ontario top-up.
        /// </summary>
        public static void CalcMedicalExpensesPart1_MedicalClaim(T12012Client T1Client, TExpandingGroup MedicalTable, TSingleGroup T1MedicalExpenses, T12012Client T1Spouse, int otherMedicalIndex) {
            TSingleGroup MedicalDependant;
            decimal t;
            int AttendantCount = 0;
            int AttendantVanCount = 0;
            int AttendantMovingCount = 0;

            int[] AttendantCareCalcIndex;
            int[] AttendantCareVanCalcIndex;
            int[] AttendantCareMovingCalcIndex;
            int nextPayVisible;
            int[] AttendantCareCalcIndexV;
            int[] AttendantCareVanCalcIndexV;
            int[] AttendantCareMovingCalcIndexV;
            int nextPayAmount;
            int maxMedical = 1;
            int maxAttendant = 1;
            int maxAttendantMoving = 1;
            switch (otherMedicalIndex) {
                case 1:
                    AttendantCareCalcIndex = new int[1] { 49 };
                    AttendantCareVanCalcIndex = new int[1] { 50 };
                    AttendantCareMovingCalcIndex = new int[1] { 51 };
                    AttendantCareCalcIndexV = new int[1] { 19 };
                    AttendantCareVanCalcIndexV = new int[1] { 20 };
                    AttendantCareMovingCalcIndexV = new int[1] { 21 };
                    nextPayVisible = 1;
                    nextPayAmount = 18;
                    break;
                case 2:
                    AttendantCareCalcIndex = new int[1] { 55 };
                    AttendantCareVanCalcIndex = new int[1] { 56 };
                    AttendantCareMovingCalcIndex = new int[1] { 57 };
                    AttendantCareCalcIndexV = new int[1] { 23 };
                    AttendantCareVanCalcIndexV = new int[1] { 24 };
                    AttendantCareMovingCalcIndexV = new int[1] { 25 };
                    nextPayVisible = 2;
                    nextPayAmount = 22;
                    break;
                case 3:
                    AttendantCareCalcIndex = new int[1] { 61 };
                    AttendantCareVanCalcIndex = new int[1] { 62 };
                    AttendantCareMovingCalcIndex = new int[1] { 63 };
                    AttendantCareCalcIndexV = new int[1] { 27 };
                    AttendantCareVanCalcIndexV = new int[1] { 28 };
                    AttendantCareMovingCalcIndexV = new int[1] { 29 };
                    nextPayVisible = 3;
                    nextPayAmount = 26;
                    break;
                default:
                    AttendantCareCalcIndex = new int[3] { 37, 38, 39 };
                    AttendantCareVanCalcIndex = new int[3] { 40, 41, 42 };
                    AttendantCareMovingCalcIndex = new int[3] { 43, 44, 45 };
                    AttendantCareCalcIndexV = new int[3] { 9, 10, 11 };
                    AttendantCareVanCalcIndexV = new int[3] { 12, 13, 14 };
                    AttendantCareMovingCalcIndexV = new int[3] { 15, 16, 17 };
                    nextPayVisible = 0;
                    nextPayAmount = 8;
                    maxMedical = 3;
                    maxAttendant = 3;
                    maxAttendantMoving = 3;
                    break;
            }
            // Slots and flags are cleared first, so a table with no qualifying rows leaves them
            // zero.
            T1Client.T1MedicalExpenses.B[nextPayAmount] = 0;

            T1Client.T1MedicalExpenses.ClearReals(AttendantCareCalcIndex);
            T1Client.T1MedicalExpenses.ClearReals(AttendantCareVanCalcIndex);
            T1Client.T1MedicalExpenses.ClearReals(AttendantCareMovingCalcIndex);
            T1Client.T1MedicalExpenses.ClearBytes(AttendantCareCalcIndexV);
            T1Client.T1MedicalExpenses.ClearBytes(AttendantCareVanCalcIndexV);
            T1Client.T1MedicalExpenses.ClearBytes(AttendantCareMovingCalcIndexV);
            // A row counts only when its cell 0 lies between cells 20 and 21 of the passed group,
            // inclusive. Rows outside that range get a claim of zero.
            for (int i = 0; i < MedicalTable.GroupCount - 1; i++) {
                MedicalDependant = MedicalTable[i];
                if ((MedicalDependant[0] >= T1MedicalExpenses[20]) && (MedicalDependant[0] <= T1MedicalExpenses[21])) {
                    switch (MedicalDependant.B[0]) {
                        case 2:
                            // Attendant care is capped at AttendantCareFederalAmount. The cap
                            // doubles when the name matches a taxpayer or spouse as in the Ontario
                            // helper.
                            if ((((MathUtil.FindYear(T1Client.T1Info[4]) == TaxConstants.TaxYear) && (StrUtil.StrNormalize(T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4]).Equals(MedicalDependant.S[0]))) || ((T1Spouse != null) && (MathUtil.FindYear(T1Spouse.T1Info[4]) == TaxConstants.TaxYear) && (StrUtil.StrNormalize(T1Spouse.T1Info.S[3] + " " + T1Spouse.T1Info.S[4]).Equals(MedicalDependant.S[0])))))
                                MedicalDependant[2] = MathUtil.CFindMin(MedicalDependant[1], 2 * TaxConstants.AttendantCareFederalAmount);
                            else
                                MedicalDependant[2] = MathUtil.CFindMin(MedicalDependant[1], TaxConstants.AttendantCareFederalAmount);
                            // Each row that earns a top-up advances its counter, so the next
                            // qualifying row goes to the next slot. Rows past the last slot return
                            // zero and are not counted.
                            if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1Spouse, T1MedicalExpenses, MedicalDependant, AttendantCareCalcIndex, AttendantCareCalcIndexV, AttendantCount, TaxConstants.AttendantCareFederalAmount, TaxConstants.AttendantCareONAmount, otherMedicalIndex, maxMedical, true) > 0.0m) {
                                T1Client.T1MedicalExpenses.B[nextPayAmount] = 1;
                                AttendantCount++;
                            }
                            break;
                        case 3:
                            MedicalDependant[2] = MathUtil.CFindMin(MedicalDependant[1], TaxConstants.AttendantCareVanFederalAmount);
                            if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1Spouse, T1MedicalExpenses, MedicalDependant, AttendantCareVanCalcIndex, AttendantCareVanCalcIndexV, AttendantVanCount, TaxConstants.AttendantCareVanFederalAmount, TaxConstants.AttendantCareVanONAmount, otherMedicalIndex, maxAttendant, false) > 0.0m) {
                                T1Client.T1MedicalExpenses.B[nextPayAmount] = 1;
                                AttendantVanCount++;
                            }
                            break;
                        case 4:
                            MedicalDependant[2] = MathUtil.CFindMin(MedicalDependant[1], TaxConstants.AttendantCareMovingFederalAmount);
                            if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1Spouse, T1MedicalExpenses, MedicalDependant, AttendantCareMovingCalcIndex, AttendantCareMovingCalcIndexV, AttendantMovingCount, TaxConstants.AttendantCareMovingFederalAmount, TaxConstants.AttendantCareMovingONAmount, otherMedicalIndex, maxAttendantMoving, false) > 0.0m) {
                                T1Client.T1MedicalExpenses.B[nextPayAmount] = 1;
                                AttendantMovingCount++;
                            }
                            break;
                        default:
                            // Any other type claims its full amount with no cap.
                            MedicalDependant[2] = MedicalDependant[1];
                            break;
                    }
                } else {
                    MedicalDependant[2] = decimal.Zero;
                }
            }
            // The percentage applied is 100 for byte 0 of 0, zero for 1, and cell 22 for any other
            // value.
            if (T1Client.T1MedicalExpenses.B[0] == 0)
                t = 100.0m;
            else {
                if (T1Client.T1MedicalExpenses.B[0] == 1)
                    t = 0.0m;
                else
                    t = T1Client.T1MedicalExpenses[22];
            }
            // Totals are written only when T1Info byte 11 is 5.
            if (T1Client.T1Info.B[11] == 5) {
                switch (otherMedicalIndex) {
                    case 1:
                        T1Client.T1MedicalExpenses[52] = T1Client.T1MedicalExpenses.Sum(49, 51);
                        T1Client.T1MedicalExpenses[53] = T1Client.T1MedicalExpenses[52];
                        break;
                    case 2:
                        T1Client.T1MedicalExpenses[58] = T1Client.T1MedicalExpenses.Sum(55, 57);
                        T1Client.T1MedicalExpenses[59] = T1Client.T1MedicalExpenses[58];
                        break;
                    case 3:
                        T1Client.T1MedicalExpenses[64] = T1Client.T1MedicalExpenses.Sum(61, 63);
                        T1Client.T1MedicalExpenses[65] = T1Client.T1MedicalExpenses[64];
                        break;
                    default:
                        T1Client.T1MedicalExpenses[46] = T1Client.T1MedicalExpenses.Sum(37, 45);
                        // Only the three-slot layout is scaled, by t / 100. A total of 900 with t
                        // = 60 gives 540.
                        T1Client.T1MedicalExpenses[47] = T1Client.T1MedicalExpenses[46] * MathUtil.CSafeDivide(t, 100m);
                        break;
                }
            }
        }
        #endregion

    }
}
