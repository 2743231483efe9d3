/*
 * Static calculation routines on the client class, each taking the client and reading and writing
 * its field groups in place. ReviewWorkSheetCalc compares current and previous tax-summary rows,
 * stores dollar and percentage differences and raises audits past the thresholds; CalcT1Review and
 * CalcTP1Review supply its groups, audit IDs and excluded rows. CalcT2091WS and CalcTP274 build a
 * worksheet per copy from the T2091 copy at the same index, then create or remove a linked row in
 * a personal property table, always after all copies are computed. CalcTX19 copies header fields,
 * SumT5Box totals a slip box for the client and spouse, and CalcT657Chart1 fills year-group rows
 * from a carry-forward table, which it then grows or trims.
 */
using System;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Group;

using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.Client {
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder {

        #region "Calcs"

        /// <summary>
        /// Thresholds in AReviewThresholds are defaulted from the form set when unset, and AReview
        /// always ends with two groups: [0] holds dollar differences and [1] holds percentages.
        /// Each index below vCurrentTable.RealCount is computed only when the current or previous
        /// item is not calculated and the review item is not calculated; other rows are zeroed. An
        /// audit is raised when flag B[0] is 1, the row is not in TotalIndexes, and the thresholds
        /// pass in AND mode (B[1] == 1) or OR mode (B[1] == 2). With no form set or fewer than two
        /// summary groups, both review groups are cleared.
        /// </summary>
        public static void ReviewWorkSheetCalc(T12011Client T1Client, TExpandingGroup ATaxSummary, TExpandingGroup AReview, TSingleGroup AReviewThresholds, int AAuditID, Int32[] TotalIndexes) {
            TSingleGroup vCurrentTable;
            TSingleGroup vPreviousTable;
            TSingleGroup vReviewTable;
            TSingleGroup vPercentageTable;
            IGPFormSet vGPFormSet;
            IFieldDictionaryItem vCurrent;
            IFieldDictionaryItem vPrevious;
            IFieldDictionaryItem vReviewItem;
            Int32 I;

            vGPFormSet = T1Client.GPFormSet;

            if (vGPFormSet != null) {
                // Set the VarianceThresholds if not already set
                if (AReviewThresholds.PeekR(0) == 0.0M) {
                    // A stored zero counts as unset, so a threshold of exactly zero is replaced by
                    // the form set default on every run. Slot 0 is the dollar threshold and slot 1
                    // the percentage.
                    StructUtil.InitializeValues(vGPFormSet.VarianceThresholdDollar, StructUtil.ValueRef(AReviewThresholds, 0));
                }

                if (AReviewThresholds.PeekR(1) == 0.0M) {
                    StructUtil.InitializeValues(vGPFormSet.VarianceThresholdPercent, StructUtil.ValueRef(AReviewThresholds, 1));
                }

                // Set the OrFlag if it's not set
                if (AReviewThresholds.PeekB(1) == 0) {
                    // The option is stored plus one, so 0 means unset: option 0 becomes 1 and
                    // selects the AND test below, and option 1 becomes 2 and selects the OR test.
                    StructUtil.InitializeBooleans((byte)(vGPFormSet.VarianceThresholdAndOrOption + 1), StructUtil.ValueRef(AReviewThresholds, 1));
                }
            }

            // This is set before the branch, so both the compute path and the clearing path work
            // on exactly two groups.
            AReview.GroupCount = 2;

            // Group 0 of the tax summary is the current instance and group 1 the previous one, so
            // at least two groups are needed to compare.
            if (ATaxSummary.GroupCount > 1 && vGPFormSet != null) {
                vCurrentTable = ATaxSummary[0];
                vPreviousTable = ATaxSummary[1];
                vReviewTable = AReview[0];
                vPercentageTable = AReview[1];

                // This loop uses vGPFormSet, which the condition above has checked.
                for (I = 0; I < vCurrentTable.RealCount; I++) {
                    // We can't make the GroupID a Retained local because
                    // expanding groups change their GroupID. (Well, actually
                    // they don't but the engine does when it tries to load
                    // the table instances.)


                    vCurrent = vGPFormSet.FindFieldDictionaryItem(TGPClient.GetFieldCode(ATaxSummary.GroupID, 0, 0, (short)I, 0));

                    // The third GetFieldCode argument is 1 here and 0 above, which matches reading
                    // ATaxSummary[1] into vPreviousTable and ATaxSummary[0] into vCurrentTable.
                    vPrevious = vGPFormSet.FindFieldDictionaryItem(TGPClient.GetFieldCode(ATaxSummary.GroupID, 0, 1, (short)I, 0));

                    // One dictionary item, taken from AReview's group ID with instance 0, decides
                    // eligibility for both the dollar and the percentage cell of row I.
                    vReviewItem = vGPFormSet.FindFieldDictionaryItem(TGPClient.GetFieldCode(AReview.GroupID, 0, 0, (short)I, 0));

                    // Eligable for Review criteria
                    // 1) Current Fields are not calculated
                    // 2) Previous Fields are not calculated
                    // 3) Review field is not calculated
                    if (((vCurrent != null &&
                                vCurrent.FieldMode != HTMLFieldMode.Calculated &&
                                vCurrent.FieldMode != HTMLFieldMode.RequiredCalc)
                            ||
                            (vPrevious != null &&
                                vPrevious.FieldMode != HTMLFieldMode.Calculated &&
                                vPrevious.FieldMode != HTMLFieldMode.RequiredCalc))
                        &&
                        (vReviewItem != null &&
                            vReviewItem.FieldMode != HTMLFieldMode.Calculated &&
                            vReviewItem.FieldMode != HTMLFieldMode.RequiredCalc)) {

                        // eligable for Review.

                        vReviewTable[I] = vCurrentTable[I] - vPreviousTable[I];
                        // A change from a zero previous value is pinned at 100 percent rather than
                        // divided. Example: current 500 and previous 0 give a difference of 500
                        // and 100. Current 1200 and previous 1000 give 200, then CSafeDivide(200,
                        // 1000) * 100 = 20.
                        if (vReviewTable[I] != 0.0M && vPreviousTable[I] == 0.0M) {
                            vPercentageTable[I] = 100.0M;
                        } else {
                            vPercentageTable[I] = MathUtil.CSafeDivide(vReviewTable[I], vPreviousTable[I]) * 100.0M;
                        }

                        // Example with thresholds 100 dollars and 10 percent: a change of 200 and
                        // 20% passes both modes, while a change of 50 and 20% passes only OR mode.
                        // Rows in TotalIndexes still get their differences but never an audit.
                        if (AReviewThresholds.B[0] == 1 &&
                            !IsIntInArray(I, TotalIndexes) &&
                            ((AReviewThresholds.B[1] == 1 &&
                                Math.Abs(vReviewTable[I]) > AReviewThresholds[0] &&
                                Math.Abs(vPercentageTable[I]) > AReviewThresholds[1]) ||
                            (AReviewThresholds.B[1] == 2 &&
                                (Math.Abs(vReviewTable[I]) > AReviewThresholds[0] ||
                                Math.Abs(vPercentageTable[I]) > AReviewThresholds[1])))
                        ) {

                            // The audit needs to be added
                            if (Math.Abs(vReviewTable[I]) > AReviewThresholds[0]) {
                                // In AND mode the dollar test has always passed here, so the audit
                                // points at the dollar cell. The percentage cell is used only in
                                // OR mode, when just the percentage exceeded its threshold.
                                T1Client.AddAudit2(AAuditID, vReviewTable, OFDType.Decimal, I);
                            } else {
                                T1Client.AddAudit2(AAuditID, vPercentageTable, OFDType.Decimal, I);
                            }
                        }
                    } else {
                        // Ineligible rows are zeroed on every run, so values from an earlier
                        // calculation do not remain.
                        vReviewTable[I] = 0;
                        vPercentageTable[I] = 0;
                    }
                }

                for (I = 0; I < AReview.GroupCount; I++) {
                    // Each review group's B[0] becomes 1 when its S[0] is non-empty and 0
                    // otherwise, because Convert.ToByte(bool) yields 1 or 0.
                    AReview[I].B[0] = Convert.ToByte(AReview[I].S[0].Length > 0);
                }

            } else {
                for (I = 0; I < AReview.GroupCount; I++) {
                    // Nothing can be compared without a form set or a previous-year group, so both
                    // groups are emptied and no audits are added.
                    AReview[I].Clear();
                }
            }
        }

        /// <summary>
        /// The array lists T1 summary rows excluded from audits. Its declared size of 11 must equal
        /// the number of initializers, or the code does not compile.
        /// </summary>
        public static void CalcT1Review(T12011Client T1Client) {
            ReviewWorkSheetCalc(T1Client, T1Client.T1TaxSummary, T1Client.T1Review,
                T1Client.T1ReviewThresholds, T12011Main.adT1ReviewPleaseReview,
                new Int32[11] { 16, 31, 47, 71, 72, 74, 94, 88, 35, 103, 117 });
        }

        /// <summary>
        /// Same review for the TP1 groups, with their own audit ID and nine excluded rows.
        /// </summary>
        public static void CalcTP1Review(T12011Client T1Client) {
            ReviewWorkSheetCalc(T1Client, T1Client.TP1TaxSummary, T1Client.TP1Review,
                T1Client.TP1ReviewThresholds, T12011Main.adTP1ReviewPleaseReview,
                new Int32[9] { 18, 31, 47, 71, 72, 152, 39, 102, 117 });
        }

        /// <summary>
        /// Runs in two passes. The first loop fills each worksheet copy from the T2091 copy at the
        /// same index and writes results back into that copy's cells [55] and [56]. The second loop
        /// reads [56] to add or drop the linked property row, so it must come after the first.
        /// Worksheet copies whose index is at or beyond T2091.CopyCount are skipped.
        /// </summary>
        public static void CalcT2091WS(T12011Client T1Client) {
            TSingleGroup vWSTable;
            TSingleGroup vT1s;
            Int32 I;

            // First we'll do the schedule
            for (I = T1Client.T2091WS.CopyCount - 1; I >= 0; I--) {
                vT1s = null;
                // vT1s stays null when there is no T2091 copy at this index, and that worksheet
                // copy is then left as it is.
                if (I < T1Client.T2091.CopyCount) {
                    // This spouse has a 2091
                    vT1s = T1Client.T2091[I];
                }
                if (vT1s == null) {
                    continue;
                }

                vWSTable = T1Client.T2091WS[I];
                vWSTable[1] = vT1s[1];
                // Cells [3] and [6] are totals reused later: [23] is [3] + 1, and [25] copies [6].
                vWSTable[3] = vWSTable[1] + vWSTable[2];

                vWSTable[4] = vT1s[4];
                vWSTable[6] = vWSTable[4] + vWSTable[5];

                vWSTable[9] = vT1s[10];
                vWSTable[11] = vT1s[11];

                // Example: with [10] = 1000 and [7] = 1500, [14] = 1000, [15] = 1500, [16] = 1100,
                // [17] = CFindPos(400), and [18] = CFindPos(1000 - [17]) feeds [19].
                if (vWSTable[7] > vWSTable[10]) {
                    vWSTable[14] = vWSTable[10];
                    vWSTable[15] = vWSTable[7];
                    vWSTable[16] = vWSTable[14] * 1.1M;
                    vWSTable[17] = MathUtil.CFindPos(vWSTable[15] - vWSTable[16]);
                    vWSTable[18] = MathUtil.CFindPos(vWSTable[14] - vWSTable[17]);
                    vWSTable[19] = vWSTable[18];
                } else {
                    // When [7] does not exceed [10], cells 14 through 18 are zeroed and [10]
                    // passes straight to [19].
                    for (Int32 Ctr = 14; Ctr <= 18; Ctr++) {
                        vWSTable[Ctr] = 0.0M;
                    }
                    vWSTable[19] = vWSTable[10];
                }

                vWSTable[20] = vWSTable[8];
                vWSTable[21] = MathUtil.CFindPos(vWSTable[19] - vWSTable[20]);

                // [23] is written before [22], but neither reads the other, so the order does not
                // matter. Example: [21] = 600, [3] = 1 and [6] = 4 give [23] = 2, [24] =
                // CDollar(1200), [26] = 1200 / 4 = 300 and [27] = CFindPos(300).
                vWSTable[23] = vWSTable[3] + 1.0M;
                vWSTable[22] = vWSTable[21];
                vWSTable[24] = MathUtil.CDollar(vWSTable[22] * vWSTable[23]);
                vWSTable[25] = vWSTable[6];
                vWSTable[26] = MathUtil.CSafeDivide(vWSTable[24], vWSTable[25]);
                vWSTable[27] = MathUtil.CFindPos(vWSTable[21] - vWSTable[26]);

                // With vT1s.B[1] == 1, cells 28 through 58 are computed and [59] is the smaller of
                // [27] and [55]. Otherwise those cells are cleared and [59] takes [27] directly.
                // Each inner block runs only when its pair of T2091 values differs ([1] against
                // [4], [2] against [5]) and is zeroed otherwise.
                if (vT1s.B[1] == 1) {
                    if (vT1s[1] != vT1s[4]) {
                        vWSTable[28] = vWSTable[11];
                        vWSTable[29] = vWSTable[9];
                        vWSTable[30] = MathUtil.CFindPos(vWSTable[28] - vWSTable[29]);
                        vWSTable[31] = vWSTable[30];
                        vWSTable[32] = vWSTable[1] + 1.0M;
                        vWSTable[33] = MathUtil.CDollar(vWSTable[31] * vWSTable[32]);
                        vWSTable[34] = vWSTable[4];
                        // Here both the quotient and the difference pass through CRound, unlike
                        // [26] and [27] in the earlier block.
                        vWSTable[35] = MathUtil.CRound(MathUtil.CSafeDivide(vWSTable[33], vWSTable[34]));
                        vWSTable[36] = MathUtil.CRound(MathUtil.CFindPos(vWSTable[30] - vWSTable[35]));
                    } else {
                        for (Int32 Ctr = 28; Ctr <= 36; Ctr++) {
                            vWSTable[Ctr] = 0.0M;
                        }
                    }

                    if (vT1s[2] != vT1s[5]) {
                        vWSTable[37] = vWSTable[19];
                        vWSTable[38] = vWSTable[11];
                        vWSTable[39] = vWSTable[12];
                        vWSTable[40] = vWSTable[38] + vWSTable[39];
                        vWSTable[41] = MathUtil.CFindPos(vWSTable[37] - vWSTable[40]);
                        vWSTable[42] = vWSTable[41];
                        vWSTable[43] = vWSTable[2];
                        vWSTable[44] = MathUtil.CDollar(vWSTable[42] * vWSTable[43]);
                        vWSTable[45] = vWSTable[5];
                        vWSTable[46] = MathUtil.CSafeDivide(vWSTable[44], vWSTable[45]);
                        vWSTable[47] = MathUtil.CFindPos(vWSTable[41] - vWSTable[46]);
                    } else {
                        for (Int32 Ctr = 37; Ctr <= 47; Ctr++) {
                            vWSTable[Ctr] = 0.0M;
                        }
                    }

                    vWSTable[48] = vWSTable[11];
                    vWSTable[49] = vWSTable[19];
                    vWSTable[50] = MathUtil.CFindPos(vWSTable[48] - vWSTable[49]);
                    vWSTable[51] = vWSTable[36];
                    vWSTable[52] = vWSTable[47];
                    vWSTable[53] = vWSTable[51] + vWSTable[52];
                    vWSTable[54] = vWSTable[50];
                    vWSTable[55] = MathUtil.CFindPos(vWSTable[53] - vWSTable[54]);
                    vWSTable[56] = vWSTable[27];
                    vWSTable[57] = vWSTable[55];
                    vWSTable[58] = MathUtil.CFindMin(vWSTable[56], vWSTable[57]);
                    vWSTable[59] = vWSTable[58];
                } else {
                    // ClearReals covers 28 through 58 only; 59 is assigned on the next line.
                    vWSTable.ClearReals(28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58);
                    vWSTable[59] = vWSTable[27];
                }

                // Cells [60] and [62] are read but not written by this method, so they keep
                // whatever value they held before the call.
                vWSTable[61] = MathUtil.CDollar(vWSTable[59] * vWSTable[60]);
                vWSTable[63] = MathUtil.CSafeDivide(vWSTable[61], vWSTable[62]);
                vWSTable[64] = MathUtil.CFindPos(vWSTable[59] - vWSTable[63]);

                vWSTable[65] = vWSTable[13];
                // The final amount is the smaller of [64] and [13]. It is written into the T2091
                // copy, and [56] = CFindPos([54] - [55]) drives the link pass below.
                vWSTable[66] = MathUtil.CFindMin(vWSTable[64], vWSTable[65]);
                vT1s[55] = vWSTable[66];
                vT1s[56] = MathUtil.CFindPos(vT1s[54] - vT1s[55]);
            }

            // Now the Capital Personal Property Table
            TSingleGroup vCCPPTable;

            // This pass runs after every copy is final. A positive [56] gets a linked row from
            // CreateLink with the description, cleared cells 2 to 4 and the amount in [5].
            // Otherwise any linked row found is removed.
            for (I = 0; I <= T1Client.T2091.CopyCount - 1; I++) {
                vT1s = T1Client.T2091[I];
                if (vT1s[56] > 0.0M) {
                    // Create the link 
                    vCCPPTable = T1TaxUtil.CreateLink(vT1s, T1Client.S3PersonalPropertyTable);
                    vCCPPTable.S[1] = T1Client.ResourceStrings[T12011Main.mstT2091Description];
                    vCCPPTable.ClearReals(2, 3, 4);
                    vCCPPTable[5] = vT1s[56];
                } else {
                    vCCPPTable = vT1s.FindLinkSingle(T1Client.S3PersonalPropertyTable);
                    if (vCCPPTable != null) {
                        // The CCPP Line was generated by this schedule - remove it
                        vCCPPTable.RemoveLink(T1Client.T2091);
                    }
                }
            }
        }

        public static void CalcTP274(T12011Client T1Client) {
            TSingleGroup vMyTP664;
            TSingleGroup vTP664CCPPTable;
            TSingleGroup vT1s;
            Int32 I;

            // The whole method does nothing unless TP1Calc.B[2] is above zero; TP274 copies and
            // their links are then left untouched.
            if (T1Client.TP1Calc.B[2] > 0) {

                for (I = T1Client.TP274.CopyCount - 1; I >= 0; I--) {
                    vMyTP664 = T1Client.TP274[I];
                    // Each TP274 copy pairs with the T2091 copy at the same index, mirroring the
                    // pairing in CalcT2091WS.
                    vT1s = T1Client.T2091[I];

                    vMyTP664.S[0] = StrUtil.MakeName(T1Client.T1Info.S[4], T1Client.T1Info.S[3], "", "<NoName>");
                    vMyTP664.S[1] = T1Client.T1Info.S[1];
                    vMyTP664.S[2] = T1Client.T1Info.S[7] + " " + T1Client.T1Info.S[5] + " " + T1Client.GetPOBox(T1Client.T1Info.S[49]) + " " + T1Client.GetRR(T1Client.T1Info.S[62]).Trim();
                    vMyTP664.S[3] = T1Client.T1Info.S[8];
                    vMyTP664.S[4] = T1Client.T1Info.S[9];
                    vMyTP664.S[5] = T1Client.T1Info.S[10];
                    vMyTP664[3] = T1Client.T1Info[7];
                    vMyTP664.S[10] = T1Client.T1Info.S[11];
                    vMyTP664.S[6] = vT1s.S[1];
                    vMyTP664.S[8] = vT1s.S[3];
                    vMyTP664.S[9] = vT1s.S[4];
                    // Cells 4 to 15 mirror the T2091 copy. The cells after them form a chain where
                    // each reads only lower-numbered cells, so the assignment order must be kept.
                    vMyTP664[4] = vT1s[1];
                    vMyTP664[5] = vT1s[2];
                    vMyTP664[6] = vMyTP664[4] + vMyTP664[5];
                    vMyTP664[7] = vT1s[4];
                    vMyTP664[8] = vT1s[5];
                    vMyTP664[9] = vMyTP664[7] + vMyTP664[8];
                    vMyTP664[10] = vT1s[7];
                    vMyTP664[11] = vT1s[8];
                    vMyTP664[12] = vT1s[9];
                    vMyTP664[13] = vT1s[10];
                    vMyTP664[14] = vT1s[11];
                    vMyTP664[15] = vT1s[12];
                    vMyTP664[16] = vMyTP664[10];
                    vMyTP664[17] = vMyTP664[12];
                    vMyTP664[18] = vMyTP664[11];
                    vMyTP664[19] = vMyTP664[17] + vMyTP664[18];
                    vMyTP664[20] = MathUtil.CFindPos(vMyTP664[16] - vMyTP664[19]);
                    vMyTP664[21] = vMyTP664[20];
                    vMyTP664[23] = vMyTP664[6] + 1.0M;
                    vMyTP664[24] = vMyTP664[21] * vMyTP664[23];
                    vMyTP664[25] = vMyTP664[9];
                    vMyTP664[26] = MathUtil.CSafeDivide(vMyTP664[24], vMyTP664[25]);
                    vMyTP664[27] = MathUtil.CFindPos(vMyTP664[20] - vMyTP664[26]);

                    vMyTP664[28] = vMyTP664[14];
                    vMyTP664[29] = vMyTP664[13];
                    vMyTP664[30] = MathUtil.CFindPos(vMyTP664[28] - vMyTP664[29]);
                    vMyTP664[31] = vMyTP664[30];
                    vMyTP664[33] = vMyTP664[4] + 1.0M;
                    vMyTP664[34] = vMyTP664[31] * vMyTP664[33];
                    vMyTP664[35] = vMyTP664[7];
                    vMyTP664[36] = MathUtil.CRound(MathUtil.CSafeDivide(vMyTP664[34], vMyTP664[35]));
                    vMyTP664[37] = MathUtil.CRound(MathUtil.CFindPos(vMyTP664[30] - vMyTP664[36]));
                    vMyTP664[38] = vMyTP664[10];
                    vMyTP664[39] = vMyTP664[11];
                    vMyTP664[40] = vMyTP664[14];
                    vMyTP664[41] = vMyTP664[15];
                    vMyTP664[42] = vMyTP664[39] + vMyTP664[40] + vMyTP664[41];
                    vMyTP664[43] = MathUtil.CFindPos(vMyTP664[38] - vMyTP664[42]);
                    vMyTP664[44] = vMyTP664[43];
                    vMyTP664[45] = vMyTP664[5];
                    vMyTP664[46] = vMyTP664[44] * vMyTP664[45];
                    vMyTP664[47] = vMyTP664[8];
                    vMyTP664[48] = MathUtil.CSafeDivide(vMyTP664[46], vMyTP664[47]);
                    vMyTP664[49] = MathUtil.CFindPos(vMyTP664[43] - vMyTP664[48]);
                    vMyTP664[50] = vMyTP664[14];
                    vMyTP664[51] = vMyTP664[10];
                    vMyTP664[52] = MathUtil.CFindPos(vMyTP664[50] - vMyTP664[51]);
                    vMyTP664[53] = vMyTP664[37];
                    vMyTP664[55] = vMyTP664[49] - vMyTP664[52];
                    vMyTP664[57] = MathUtil.CFindPos(vMyTP664[53] + vMyTP664[55]);
                    // Example: with [52] = 0, [49] = 200, [27] = 300 and [57] = 250, the middle
                    // branch sets [59] to CFindMin(300, 250). If [52] is positive, or if both are
                    // zero or less, [59] is [27].
                    if (vMyTP664[52] > 0.0M) {
                        vMyTP664[59] = vMyTP664[27];
                    } else if (vMyTP664[49] > 0.0M) {
                        vMyTP664[59] = MathUtil.CFindMin(vMyTP664[27], vMyTP664[57]);
                    } else {
                        vMyTP664[59] = vMyTP664[27];
                    }

                    // [60] is not set here. [62] always receives the tax year from TaxConstants.
                    vMyTP664[61] = MathUtil.CFindPos(vMyTP664[59] - vMyTP664[60]);
                    vMyTP664[62] = T12011Client.TaxConstants.TaxYear;
                }


                // Now we can update the CCPP Links
                for (I = 0; I <= T1Client.TP274.CopyCount - 1; I++) {
                    vMyTP664 = T1Client.TP274[I];
                    if (vMyTP664[61] > 0.0M) {
                        vTP664CCPPTable = T1TaxUtil.CreateLink(vMyTP664, T1Client.TP1CapitalPersonalPropertyTable);
                        vTP664CCPPTable.S[1] = T1Client.ResourceStrings[T12011Main.mstTP274Description];
                        vTP664CCPPTable.ClearReals(2, 3, 4);
                        vTP664CCPPTable[5] = vMyTP664[61];
                    } else {
                        vTP664CCPPTable = vMyTP664.FindLinkSingle(T1Client.TP1CapitalPersonalPropertyTable);
                        if (vTP664CCPPTable != null) {
                            // The CCPP Line was generated by this schedule - remove it
                            vTP664CCPPTable.RemoveLink(T1Client.TP274);
                        }
                    }
                }
            }

        }

        public static void CalcTX19(T12011Client T1Client) {
            // This is plain concatenation, so two empty name parts still produce a single space.
            T1Client.TX19.S[0] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
            T1Client.TX19.S[3] = T1Client.T1Info.S[7];
            T1Client.TX19.S[6] = T1Client.T1Info.S[8];
            T1Client.TX19.S[7] = T1Client.T1Info.S[9];
            T1Client.TX19.S[5] = T1Client.T1Info.S[10];
            T1Client.TX19.S[1] = T1Client.T1Info.S[1];
            T1Client.TX19[0] = T1Client.T1Info[4];
        }

        /// <summary>
        /// Totals one box over the client's T5 slips and then the spouse's. Each slip's amount is
        /// multiplied by a shares factor, [2] / 10000, which is treated as 1 when zero, and by a
        /// percentage. The client's slips use [0] and the spouse's slips use [1]. Example: box
        /// 1000, [2] = 20000 and [0] = 50 give CDollar(1000 * 2 * 0.5) = 1000.
        /// </summary>
        public static decimal SumT5Box(T12011Client T1Client, Int32 Box) {
            T12011Client vSpouse;
            TSingleGroup vSlip;
            Int32 I;
            decimal Result;
            double vShares;

            Result = 0.0M;
            for (I = 0; I < T1Client.T5Table.GroupCount; I++) {
                vSlip = T1Client.T5Table[I];
                vShares = Convert.ToDouble(vSlip[2] / 10000.00M);
                if (vShares == 0) {
                    vShares = 1;
                }
                Result += MathUtil.CDollar(vSlip[Box] * (decimal)vShares * (vSlip[0] / 100));
            }

            // This is an explicit cast, so a non-null spouse of another client type throws
            // InvalidCastException.
            vSpouse = (T12011Client)T1Client.Spouse;
            if (vSpouse != null) {
                for (I = 0; I < vSpouse.T5Table.GroupCount; I++) {
                    vSlip = vSpouse.T5Table[I];
                    vShares = Convert.ToDouble(vSlip[2] / 10000.00M);
                    if (vShares == 0) {
                        vShares = 1;
                    }
                    Result += MathUtil.CDollar(vSlip[Box] * (decimal)vShares * (vSlip[1] / 100));
                }
            }

            return Result;
        }

        /// <summary>
        /// Stores the column sums 0 to 3 of the carry-forward table in T657 cells 200 to 203.
        /// </summary>
        public static void CalcT657CFWDChart(T12011Client T1Client) {
            LogProcedure("subprocedure CalcT657CFWDChart");

            T1Client.T657[200] = T1Client.T657CFWDTable.SumSlips((short)0);
            T1Client.T657[201] = T1Client.T657CFWDTable.SumSlips((short)1);
            T1Client.T657[202] = T1Client.T657CFWDTable.SumSlips((short)2);
            T1Client.T657[203] = T1Client.T657CFWDTable.SumSlips((short)3);
        }

        public static void CalcT657Chart1(T12011Client T1Client) {
            LogProcedure("subprocedure CalcT657Chart1");

            // Bit 32 of RF[119] is tested. When it is clear and any of the three cells is zero,
            // all three are set to 50; otherwise they are shared so they keep one value.
            if ((T1Client.T657.RF[119] & 32) != 32 // field 119 not of mode 2 HTMLFieldMode.Calculated
                && (T1Client.T657.PeekR(119) == 0.0M || T1Client.T1NetCapitalLosses.PeekR(38) == 0.0M || T1Client.T1ABIL.PeekR(28) == 0.0M)) {
                StructUtil.InitializeValues(50.0M, StructUtil.ValueRef(T1Client.T1NetCapitalLosses, 38), StructUtil.ValueRef(T1Client.T1ABIL, 28), StructUtil.ValueRef(T1Client.T657, 119));
            } else {
                StructUtil.ShareValues(StructUtil.ValueRef(T1Client.T1NetCapitalLosses, 38), StructUtil.ValueRef(T1Client.T1ABIL, 28), StructUtil.ValueRef(T1Client.T657, 119));
            }

            // The totals and year sums below read the table as it stands before the blank-row and
            // deletion steps at the end of this method.
            CalcT657CFWDChart(T1Client);

            // Each year group reads two amounts for its list of year strings, copies the second,
            // and keeps the positive difference. Example: [100] = 5000 and [101] = 2000 give [102]
            // = 2000 and [103] = CFindPos(3000).
            T1Client.T657[100] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1985", "1986", "1987" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[101] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1985", "1986", "1987" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[102] = T1Client.T657[101];
            T1Client.T657[103] = MathUtil.CFindPos(T1Client.T657[100] - T1Client.T657[102]);

            T1Client.T657[110] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1988", "1989" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[111] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1988", "1989" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[112] = T1Client.T657[111];
            T1Client.T657[113] = MathUtil.CFindPos(T1Client.T657[110] - T1Client.T657[112]);

            T1Client.T657[120] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1990", "1991" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[121] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1990", "1991" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[122] = T1Client.T657[121];
            T1Client.T657[123] = MathUtil.CFindPos(T1Client.T657[120] - T1Client.T657[122]);

            T1Client.T657[125] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1992" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[126] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1992" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            // The 1992 and 1993 groups subtract [127] and [133], which this method does not set,
            // before taking the difference.
            T1Client.T657[128] = MathUtil.CFindPos(T1Client.T657[126] - T1Client.T657[127]);
            T1Client.T657[129] = T1Client.T657[128];
            T1Client.T657[130] = MathUtil.CFindPos(T1Client.T657[125] - T1Client.T657[129]);
            T1Client.T657[131] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1993" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[132] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1993" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[134] = MathUtil.CFindPos(T1Client.T657[132] - T1Client.T657[133]);
            T1Client.T657[135] = T1Client.T657[134];
            T1Client.T657[136] = MathUtil.CFindPos(T1Client.T657[131] - T1Client.T657[135]);
            T1Client.T657[137] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1994" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[138] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1994" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[139] = T1Client.T657[138];
            T1Client.T657[140] = T1Client.T657[139];
            T1Client.T657[141] = MathUtil.CFindPos(T1Client.T657[137] - T1Client.T657[140]);
            T1Client.T657[142] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1995" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[143] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1995" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[144] = T1Client.T657[143];
            T1Client.T657[145] = T1Client.T657[144];
            T1Client.T657[146] = MathUtil.CFindPos(T1Client.T657[142] - T1Client.T657[145]);
            T1Client.T657[175] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1996", "1997", "1998", "1999" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[176] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1996", "1997", "1998", "1999" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[177] = T1Client.T657[176];
            T1Client.T657[178] = T1Client.T657[177];
            T1Client.T657[179] = MathUtil.CFindPos(T1Client.T657[175] - T1Client.T657[178]);
            T1Client.T657[180] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2000" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[181] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2000" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[182] = T1Client.T657[181];
            T1Client.T657[183] = T1Client.T657[182];
            T1Client.T657[184] = MathUtil.CFindPos(T1Client.T657[180] - T1Client.T657[183]);
            T1Client.T657[195] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010" }, (byte)CapGainDecBlockEnum.LosIncLifetime);
            T1Client.T657[196] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010" }, (byte)CapGainDecBlockEnum.UnusedLosIncLifetime);
            T1Client.T657[197] = T1Client.T657[196];
            T1Client.T657[198] = T1Client.T657[197];
            T1Client.T657[199] = MathUtil.CFindPos(T1Client.T657[195] - T1Client.T657[198]);

            // The NCSum of the listed year fields is passed to Assign2Values with two T657
            // targets, TFSACapitalGainsLosses and NetFR.
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1Client.T657, (int)T657Map.TFSACapitalGainsLosses, T1Client.T657, (int)T657Map.NetFR, T1Client.T657.NCSum((int)T657Map.YearsTo1985, (int)T657Map.YearsTo1988, (int)T657Map.YearsTo1991, (int)T657Map.YearsTo1993, (int)T657Map.YearsTo1994, (int)T657Map.YearsTo1996, (int)T657Map.YearsTo1997, (int)T657Map.YearsTo2000, (int)T657Map.YearsTo2001, (int)T657Map.YearsTo2008));

            //2016: add CFWD row when needed
            var yearDiff = TaxConstants.TaxYear - 1985;
            // The target row count is TaxYear - 1985; a tax year of 2011 would give 26. At most
            // one blank row is added per call.
            if (T1Client.T657CFWDTable.GroupCount < yearDiff)
            {
                T1Client.T657CFWDTable.AddBlankLine(new int[] { 0, 1, 2, 3 }, new int[1], new int[0]);
            }

            //2016: remove unused CFWD table rows             
            for (int i = T1Client.T657CFWDTable.GroupCount - 1; i >= 0; i--)
            {
                // The loop walks backward, so a deletion does not shift rows still to be visited.
                // GroupCount is checked on each pass, so deletions stop once the table is down to
                // yearDiff rows, and rows that are not empty are never removed.
                if (T1Client.T657CFWDTable.GroupCount > yearDiff && T1Client.T657CFWDTable[i].IsEmpty())
                {
                    T1Client.T657CFWDTable.DeleteGroup(i);
                }
            }
        }

        #endregion

    }
}
