/*
 * Computes the medical-expense amounts for a return and its optional spouse return, then the
 * Schedule 1 amounts that depend on them, plus a separate Schedule 2/2A transfer chain for a
 * single return. CalcMedicalExpensesPart2 sets a threshold for each of the first three rows of
 * T1MedicalTableDependantsOther, then either calls CalcMedicalExpensesOptimize or clears flags on
 * blocks 0 to 3, and then works out each row's allowable amount. It also shares blocks 35 and 36
 * between the two returns and totals blocks 7, 8 and 48.
 * CalcAmountsAfterNetAfterMedicalOptimization reads block 8 and the row amounts in column 2 to
 * fill Schedule 1 blocks 112 to 116, so it must run after Part2. Every method reads the static
 * TaxConstants, which has to be assigned first.
 */
using System;
using System.Collections.Generic;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using static Intuit.Tax.ProfileSupport.Util.MathUtil;

namespace Intuit.Tax.Canada.T12012.Client
{
    [Serializable]
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        // Data Dictionary based class member declarations
        public TSingleGroup Bankrupt;
        public TSingleGroup NonResident;
        public TSingleGroup Schedule1;
        public TSingleGroup Schedule2;
        public TSingleGroup Schedule2A;
        public TSingleGroup T1;
        public TSingleGroup T1Calc;
        public TExpandingGroup T1DependantTable;
        public TSingleGroup T1Info;
        public TSingleGroup T1MedicalExpenses;
        /// <summary>
        /// Only rows 0 to 2 are read here: a non-empty S[0] marks a row in use, block 1 is the base
        /// multiplied by the percentage, and block 2 receives the row's allowable amount.
        /// </summary>
        public TExpandingGroup T1MedicalTableDependantsOther;
        public TSingleGroup T4ASummary;
        public TSingleGroup T4Summary;

        #region BackwardCompatibility

        /// <summary>
        /// Static, so one instance is shared by every client object; if it is unassigned, each
        /// method below fails with a null reference on its first constant lookup.
        /// </summary>
        public static TaxConstantsBase TaxConstants;

        /// <summary>
        /// Runs the client return and, when T1Spouse is not null, the spouse return in one pass,
        /// because the spouse's blocks 35 and 36 are cross-shared with the client's. The order of
        /// steps matters: the thresholds in blocks 10, 14 and 18 are written before the row amounts
        /// subtract them, and block 7 is summed before block 8 reads it.
        /// </summary>
        public static void CalcMedicalExpensesPart2(T12012Client T1Client, T12012Client T1Spouse, bool Recurse)
        {
            // Establish whether to debug the medical expense calc for any time the tax calc is recursive.
            if (Recurse)
            {
                // Debug is switched on for both returns only on the recursive call; it is never
                // switched off here.
                CalcDebug.SetDebug(T1Client, T1Spouse, true);
            }

            //Set the fields T1Client.T1MedicalExpenses.T(10), T1Client.T1MedicalExpenses.T(14), and T1Client.T1MedicalExpenses.T(18)
            // to the Net Income * 3% threshold, whichever is less, or to 0.
            TSingleGroup tempLoopTable = T1Client.T1MedicalTableDependantsOther[0];
            // Line 10 (Client)
            if (!string.IsNullOrEmpty(tempLoopTable.S[0]))
            {
                // The threshold is CFindMin of the row base times the percentage and the fixed
                // cap. For example, a base of 40000 at 0.03 gives 1200, below a cap of 2000, while
                // a base of 80000 gives 2400 and the cap is taken.
                T1Client.T1MedicalExpenses[10] = CFindMin(tempLoopTable[1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                // An empty row has no base, so its threshold is forced to 0 rather than left at a
                // value from an earlier calculation.
                T1Client.T1MedicalExpenses[10] = 0;
            }

            // Row 1 pairs with block 14 and row 2 with block 18, matching the block groups 13/14
            // and 17/18 used further down.
            tempLoopTable = T1Client.T1MedicalTableDependantsOther[1];
            // Line 14 (Client)
            if (!string.IsNullOrEmpty(tempLoopTable.S[0]))
            {
                T1Client.T1MedicalExpenses[14] = CFindMin(tempLoopTable[1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                T1Client.T1MedicalExpenses[14] = 0;
            }

            tempLoopTable = T1Client.T1MedicalTableDependantsOther[2];
            // Line 18 (Client)
            if (!string.IsNullOrEmpty(tempLoopTable.S[0]))
            {
                T1Client.T1MedicalExpenses[18] = CFindMin(tempLoopTable[1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                T1Client.T1MedicalExpenses[18] = 0;
            }

            // With no spouse return, the spouse's thresholds are skipped entirely and later spouse
            // steps are skipped too.
            if (T1Spouse != null)
            {
                tempLoopTable = T1Spouse.T1MedicalTableDependantsOther[0];
                //Line 10 (Spouse)
                if (!string.IsNullOrEmpty(tempLoopTable.S[0]))
                {
                    T1Spouse.T1MedicalExpenses[10] = CFindMin(tempLoopTable[1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
                }
                else
                {
                    T1Spouse.T1MedicalExpenses[10] = 0;
                }

                tempLoopTable = T1Spouse.T1MedicalTableDependantsOther[1];
                // Line 14 (Spouse)
                if (!string.IsNullOrEmpty(tempLoopTable.S[0]))
                {
                    T1Spouse.T1MedicalExpenses[14] = CFindMin(tempLoopTable[1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
                }
                else
                {
                    T1Spouse.T1MedicalExpenses[14] = 0;
                }

                tempLoopTable = T1Spouse.T1MedicalTableDependantsOther[2];
                //Line 18 (Spouse)
                if (!string.IsNullOrEmpty(tempLoopTable.S[0]))
                {
                    T1Spouse.T1MedicalExpenses[18] = CFindMin(tempLoopTable[1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
                }
                else
                {
                    T1Spouse.T1MedicalExpenses[18] = 0;
                }
            }

            // The optimizer runs only when a spouse return exists and the client's B[6] selector
            // is 0. In every other case the CF01 and CF02 flags are cleared instead.
            if (T1Client.T1MedicalExpenses.B[6] == 0 && T1Spouse != null)
            {
                CalcMedicalExpensesOptimize(T1Client, T1Spouse);
            }
            else
            {
                // ANDing with the complement of CF01|CF02 and ORing NONE clears just those two
                // flags on blocks 0 to 3 and keeps all other flag bits.
                T1Client.T1MedicalExpenses.AndOrBFList(new[] { 0, 1, 2, 3 }, ~(FieldFlags.CF01 | FieldFlags.CF02), FieldFlags.NONE);
                if (T1Spouse != null)
                {
                    T1Spouse.T1MedicalExpenses.AndOrBFList(new[] { 0, 1, 2, 3 }, ~(FieldFlags.CF01 | FieldFlags.CF02), FieldFlags.NONE);
                }
            }

            //Line 325/327/333 (Self, Spouse, Scenario, 3, No Medical)
            tempLoopTable = T1Client.T1MedicalTableDependantsOther[0];
            // FindLinkSingle returns null when the row has no linked dependant, and that sends the
            // row to the zero branch below.
            TSingleGroup tempDependant = tempLoopTable.FindLinkSingle(T1Client.T1DependantTable);
            // A row gets an amount only when four things all hold: it is in use, the client's B[1]
            // is 0, the dependant link resolves, and ValidDependantForLine330Medical rejects that
            // dependant. Any other case writes 0.
            if (!string.IsNullOrEmpty(tempLoopTable.S[0]) && T1Client.T1MedicalExpenses.B[1] == 0 && tempDependant != null && !ValidDependantForLine330Medical(tempDependant, TaxConstants.EndOfTaxYear))
            {
                // Row 0 uses blocks 9 and 10. For example, 3500 in block 9 and 1200 in block 10
                // gives a difference of 2300, which is passed through CFindPos.
                tempLoopTable[2] = CFindPos(T1Client.T1MedicalExpenses[9] - T1Client.T1MedicalExpenses[10]);
                // Block 54 is the row's expenses plus block 53. It is written only in this branch,
                // so it keeps its earlier value when the row is rejected.
                T1Client.T1MedicalExpenses[54] = T1Client.T1MedicalExpenses[9] + T1Client.T1MedicalExpenses[53];
            }
            else
            {
                tempLoopTable[2] = 0;
            }

            tempLoopTable = T1Client.T1MedicalTableDependantsOther[1];
            tempDependant = tempLoopTable.FindLinkSingle(T1Client.T1DependantTable);
            // Row 1 uses selector B[2] and blocks 13, 14, 59 and 60.
            if (!string.IsNullOrEmpty(tempLoopTable.S[0]) && T1Client.T1MedicalExpenses.B[2] == 0 && tempDependant != null && !ValidDependantForLine330Medical(tempDependant, TaxConstants.EndOfTaxYear))
            {
                tempLoopTable[2] = CFindPos(T1Client.T1MedicalExpenses[13] - T1Client.T1MedicalExpenses[14]);
                T1Client.T1MedicalExpenses[60] = T1Client.T1MedicalExpenses[13] + T1Client.T1MedicalExpenses[59];
            }
            else
            {
                tempLoopTable[2] = 0;
            }

            tempLoopTable = T1Client.T1MedicalTableDependantsOther[2];
            tempDependant = tempLoopTable.FindLinkSingle(T1Client.T1DependantTable);
            // Row 2 uses selector B[3] and blocks 17, 18, 65 and 66.
            if (!string.IsNullOrEmpty(tempLoopTable.S[0]) && T1Client.T1MedicalExpenses.B[3] == 0 && tempDependant != null && !ValidDependantForLine330Medical(tempDependant, TaxConstants.EndOfTaxYear))
            {
                tempLoopTable[2] = CFindPos(T1Client.T1MedicalExpenses[17] - T1Client.T1MedicalExpenses[18]);
                T1Client.T1MedicalExpenses[66] = T1Client.T1MedicalExpenses[17] + T1Client.T1MedicalExpenses[65];
            }
            else
            {
                tempLoopTable[2] = 0;
            }

            //Line 21
            if (T1Client.T1MedicalExpenses[21] < TaxConstants.StartOfTaxYear ||
                T1Client.T1MedicalExpenses[21] > TaxConstants.EndOfTaxYear)
            {
                // A date in block 21 that falls outside the tax-year bounds only raises an audit;
                // the calculation goes on unchanged.
                T1Client.AddAudit(T12012Main.adInvalidMedicalExpensePeriod);
            }

            //Line 35
            T1Client.T1MedicalExpenses[35] = T1Client.T4Summary[30] + T1Client.T4ASummary[45];

            //Line 36
            if (T1Spouse == null)
            {
                // Without a spouse return, block 36 is zeroed only if CF02 is still set on it.
                // Because CF02 is set on every run that has a spouse, a value left over from that
                // state is cleared once, and then the CDCF flag bits are removed.
                if ((T1Client.T1MedicalExpenses.RF[36] & FieldFlags.CF02) == FieldFlags.CF02)
                    T1Client.T1MedicalExpenses[36] = 0;
                T1Client.T1MedicalExpenses.RF[36] = T1Client.T1MedicalExpenses.RF[36] & ~FieldFlags.CDCF;
            }
            else
            {
                // ANDing with ~NONE keeps every existing flag, so this only adds CF02 to block 36.
                T1Client.T1MedicalExpenses.AndOrRF(36, ~FieldFlags.NONE, FieldFlags.CF02);
            }

            /*****************************
            // Spouse
            *****************************/
            if (T1Spouse != null)
            {
                //Line 325/327/333 (Self, Spouse, Scenario, 3, No Medical)

                tempLoopTable = T1Spouse.T1MedicalTableDependantsOther[0];
                // The spouse rows follow the same rule as the client rows but look the dependant
                // up in the spouse's own dependant table.
                tempDependant = tempLoopTable.FindLinkSingle(T1Spouse.T1DependantTable);
                if (!string.IsNullOrEmpty(tempLoopTable.S[0]) && T1Spouse.T1MedicalExpenses.B[1] == 0 && tempDependant != null && !ValidDependantForLine330Medical(tempDependant, TaxConstants.EndOfTaxYear))
                {
                    tempLoopTable[2] = CFindPos(T1Spouse.T1MedicalExpenses[9] - T1Spouse.T1MedicalExpenses[10]);
                    T1Spouse.T1MedicalExpenses[54] = T1Spouse.T1MedicalExpenses[9] + T1Spouse.T1MedicalExpenses[53];
                }
                else
                {
                    tempLoopTable[2] = 0;
                }

                //Line 35
                T1Spouse.T1MedicalExpenses[35] = T1Spouse.T4Summary[30] + T1Spouse.T4ASummary[45];
                // This sets the same CF02 flag on the spouse's block 36 that the client's block 36
                // receives above.
                T1Spouse.T1MedicalExpenses.AndOrRF(36, ~FieldFlags.NONE, FieldFlags.CF02);

                tempLoopTable = T1Spouse.T1MedicalTableDependantsOther[1];
                tempDependant = tempLoopTable.FindLinkSingle(T1Spouse.T1DependantTable);
                if (!string.IsNullOrEmpty(tempLoopTable.S[0]) && T1Spouse.T1MedicalExpenses.B[2] == 0 && tempDependant != null && !ValidDependantForLine330Medical(tempDependant, TaxConstants.EndOfTaxYear))
                {
                    tempLoopTable[2] = CFindPos(T1Spouse.T1MedicalExpenses[13] - T1Spouse.T1MedicalExpenses[14]);
                    T1Spouse.T1MedicalExpenses[60] = T1Spouse.T1MedicalExpenses[13] + T1Spouse.T1MedicalExpenses[59];
                }
                else
                {
                    tempLoopTable[2] = 0;
                }

                tempLoopTable = T1Spouse.T1MedicalTableDependantsOther[2];
                tempDependant = tempLoopTable.FindLinkSingle(T1Spouse.T1DependantTable);
                if (!string.IsNullOrEmpty(tempLoopTable.S[0]) && T1Spouse.T1MedicalExpenses.B[3] == 0 && tempDependant != null && !ValidDependantForLine330Medical(tempDependant, TaxConstants.EndOfTaxYear))
                {
                    tempLoopTable[2] = CFindPos(T1Spouse.T1MedicalExpenses[17] - T1Spouse.T1MedicalExpenses[18]);
                    T1Spouse.T1MedicalExpenses[66] = T1Spouse.T1MedicalExpenses[17] + T1Spouse.T1MedicalExpenses[65];
                }
                else
                {
                    tempLoopTable[2] = 0;
                }

                if (T1Spouse.T1MedicalExpenses[21] < TaxConstants.StartOfTaxYear ||
                    T1Spouse.T1MedicalExpenses[21] > TaxConstants.EndOfTaxYear)
                {
                    T1Spouse.AddAudit(T12012Main.adInvalidMedicalExpensePeriod);
                }

                // The client's block 36 and the spouse's block 35 are linked in one call, and the
                // reverse pair in the next. Both calls come before either block 7 total, because
                // each total sums blocks 35 and 36.
                T1TaxUtil.SpouseShare2Values(T1Client.T1MedicalExpenses, 36, T1Spouse.T1MedicalExpenses, 35);
                T1TaxUtil.SpouseShare2Values(T1Spouse.T1MedicalExpenses, 36, T1Client.T1MedicalExpenses, 35);
                // Block 7 is the sum of blocks 1 to 6 plus blocks 35 and 36.
                T1Spouse.T1MedicalExpenses[7] = T1Spouse.T1MedicalExpenses.Sum(1, 6) + T1Spouse.T1MedicalExpenses.Sum(35, 36);
                // B[0] selects how block 8 is filled: 0 takes NCSum(0, 7), 1 gives 0, and 2
                // applies block 22 as a percentage. For example, a sum of 5000 with 40 in block 22
                // gives 2000. Any other value leaves block 8 unchanged.
                if (T1Spouse.T1MedicalExpenses.B[0] == 0)
                {
                    T1Spouse.T1MedicalExpenses[8] = T1Spouse.T1MedicalExpenses.NCSum(0, 7);
                }
                else if (T1Spouse.T1MedicalExpenses.B[0] == 1)
                {
                    T1Spouse.T1MedicalExpenses[8] = 0;
                }
                else if (T1Spouse.T1MedicalExpenses.B[0] == 2)
                {
                    T1Spouse.T1MedicalExpenses[8] = T1Spouse.T1MedicalExpenses.NCSum(0, 7) * CSafeDivide(T1Spouse.T1MedicalExpenses[22], 100);
                }

                // Block 48 is always recomputed from block 8, so any branch that leaves block 8
                // unchanged also carries its old value into block 48.
                T1Spouse.T1MedicalExpenses[48] = T1Spouse.T1MedicalExpenses[8] + T1Spouse.T1MedicalExpenses[47];
            }
            //Line 7
            T1Client.T1MedicalExpenses[7] = T1Client.T1MedicalExpenses.Sum(1, 6) + T1Client.T1MedicalExpenses.Sum(35, 36);
            // The client's block 7 is computed after the spouse section, so it already includes
            // the block 35/36 values linked there.
            if (T1Client.T1MedicalExpenses.B[0] == 0)
            {
                T1Client.T1MedicalExpenses[8] = T1Client.T1MedicalExpenses.NCSum(0, 7);
            }
            else if (T1Client.T1MedicalExpenses.B[0] == 1)
            {
                T1Client.T1MedicalExpenses[8] = 0;
            }
            else if (T1Client.T1MedicalExpenses.B[0] == 2)
            {
                T1Client.T1MedicalExpenses[8] = T1Client.T1MedicalExpenses.NCSum(0, 7) * CSafeDivide(T1Client.T1MedicalExpenses[22], 100);
            }

            // Line 48
            T1Client.T1MedicalExpenses[48] = T1Client.T1MedicalExpenses[8] + T1Client.T1MedicalExpenses[47];
        }

        /// <summary>
        /// Fills Schedule 1 blocks 112 to 116 together with their counterparts in T1MedicalExpenses
        /// (28 to 32), and then block 34. It depends on block 8 and on the column 2 row amounts
        /// that CalcMedicalExpensesPart2 writes.
        /// </summary>
        public static void CalcAmountsAfterNetAfterMedicalOptimization(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Line 11200
            if (T1Client.T1Info.B[28] == 3 || (T1Client.T1Info.B[28] == 1 && T1Client.NonResident.PeekR(3) < 90))
            {
                // Block 112 is 0 when T1Info.B[28] is 3, or when it is 1 and NonResident.PeekR(3)
                // is below 90. Otherwise it is block 8 passed through CDollar.
                StructUtil.Assign2Values(T1Client.Schedule1, 112, T1Client.T1MedicalExpenses, 28, 0);
            }
            else
            {
                StructUtil.Assign2Values(T1Client.Schedule1, 112, T1Client.T1MedicalExpenses, 28, CDollar(T1Client.T1MedicalExpenses[8]));
            }

            // Line 11300
            decimal TempData = 0;

            // The spouse branch and the final else branch contain identical code. Only the middle
            // branch, with no spouse and a T1Info.B[10] of 1 or 2 (or 3 with T1Info[0] above 0),
            // uses T1[120] alone, with no bankruptcy amounts and no CDollar.
            if (T1Spouse != null)
            {
                if (T1Client.Bankrupt.NCSum(18, 28) > 0)
                {
                    // When bankruptcy blocks 18 to 28 hold a total above 0, the threshold is taken
                    // on T1[120] plus bankruptcy blocks 10 to 20 and scaled by T1[120] over that
                    // combined amount. For example, 30000 plus 10000 at 0.03 gives 1200, and
                    // scaled by 30000/40000 that becomes 900.
                    TempData = CMulDiv(CFindMin(CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), TaxConstants.MedicalExpenseThreshold),
                        T1Client.T1[120], (T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)));
                }
                else
                {
                    TempData = CFindMin((CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome)),
                        TaxConstants.MedicalExpenseThreshold);
                }
            }
            else if (IsByteInArray(T1Client.T1Info.B[10], new byte[] { 1, 2 }) ||
                 (T1Client.T1Info.B[10] == 3 && T1Client.T1Info[0] > 0))
            {
                TempData = CFindMin(T1Client.T1[120] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                if (T1Client.Bankrupt.NCSum(18, 28) > 0)
                {
                    TempData = CMulDiv(CFindMin(CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), TaxConstants.MedicalExpenseThreshold),
                        T1Client.T1[120], (T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)));
                }
                else
                {
                    TempData = CFindMin((CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome)),
                        TaxConstants.MedicalExpenseThreshold);
                }
            }

            // A negative T1[33] with T1[100] above it switches to a formula that adds back the
            // negative amount. For example, T1[100] of 20000 and T1[33] of -2000, with blocks 117
            // and 119 at 0, gives a base of 22000 before the percentage and cap.
            if (T1Client.T1[33] < 0 && T1Client.T1[100] > T1Client.T1[33])
            {
                StructUtil.Assign2Values(T1Client.Schedule1, 113, T1Client.T1MedicalExpenses, 29, CFindMin(((T1Client.T1[100] + (-T1Client.T1[33]) - T1Client.T1[117] - T1Client.T1[119]) * TaxConstants.MedicalExpensePercentageOfNetIncome), TaxConstants.MedicalExpenseThreshold));
            }
            else
            {
                // Otherwise TempData from above is used, plus whatever AdjustNetIncome returns for
                // T1[33].
                StructUtil.Assign2Values(T1Client.Schedule1, 113, T1Client.T1MedicalExpenses, 29, CDollar(TempData) + AdjustNetIncome(T1Client.T1[33], T1Client));
            }

            // Line 11400 = t.1.medical expenses.28 - t.1.medical expenses.29
            StructUtil.Assign2Values(T1Client.Schedule1, 114, T1Client.T1MedicalExpenses, 30, CFindPos(T1Client.T1MedicalExpenses[28] - T1Client.T1MedicalExpenses[29]));

            // Line 11500
            if ((T1Client.T1Info.B[28] == 3) ||
               ((T1Client.T1Info.B[28] == 1 && T1Client.NonResident.PeekR(3) < 90) ||
                IsByteInArray(T1Client.Bankrupt.B[1], new byte[] { 1, 3, 4 })))
            {
                // Block 115 is zeroed under the same residency test as block 112, and also when
                // Bankrupt.B[1] is 1, 3 or 4. Otherwise it sums column 2 over the dependant rows.
                StructUtil.Assign2Values(T1Client.Schedule1, 115, T1Client.T1MedicalExpenses, 31, 0);
            }
            else
            {
                StructUtil.Assign2Values(T1Client.Schedule1, 115, T1Client.T1MedicalExpenses, 31, T1Client.T1MedicalTableDependantsOther.SumSlips(2));
            }

            //Line 11600
            StructUtil.Assign2Values(T1Client.Schedule1, 116, T1Client.T1MedicalExpenses, 32, CDollar(T1Client.T1MedicalExpenses.NCSum(30, 31)));
            //Line 12700
            T1Client.T1MedicalExpenses[34] = CFindPos(T1Client.T1MedicalExpenses[32]);
        }

        /// <summary>
        /// Works on one return and updates Schedule2A blocks in a fixed chain, where each step
        /// reads blocks set by earlier steps. For example, block 7 reads block 6, block 20 reads
        /// block 7, and block 21 reads both 7 and 20, so reordering the lines changes the results.
        /// It then writes Schedule 2 blocks 5, 24, 25, 35, 18 and 50 and Schedule 1 block 111.
        /// </summary>
        public static void UnCoupledSpouseTransfers(T12012Client T1Return)
        {
            //LINE 28500
            T1Return.Schedule2A[6] = T1Return.Schedule2.NCSum(0, 4, 21, 22, 23, 31, 34, 32, 49, 56, 57, 61);

            //LINE 2800
            T1Return.Schedule2A[7] = CFindPos(T1Return.Schedule2A[5] - T1Return.Schedule2A[6]);

            //LINE 29000
            T1Return.Schedule2A[20] = T1Return.Schedule2A.NCFindMin(10, 7);

            //LINE 29100
            T1Return.Schedule2A[21] = CFindPos(T1Return.Schedule2A[7] - T1Return.Schedule2A[20]);

            //LINE 3100
            T1Return.Schedule2A[22] = T1Return.Schedule2A.NCFindMin(4, 21);

            //LINE 7
            StructUtil.Assign2Values(T1Return.Schedule2, 5, T1Return.Schedule2A, 8, T1Return.Schedule2A.NCSum(20, 22));

            //LINE 33100
            T1Return.Schedule2A[9] = CFindPos(T1Return.Schedule2A[13] - T1Return.Schedule2A[8]);

            //LINE 12
            //Blocks 23 and up are part of Community Property Split
            T1Return.Schedule2A[23] = CFindMin(5000, T1Return.Schedule2A[4]);

            //LINE 33300
            T1Return.Schedule2A[24] = T1Return.Schedule2A[22];

            //LINE 33400
            T1Return.Schedule2A[25] = CFindPos(T1Return.Schedule2A[23] - T1Return.Schedule2A[24]);
            // Block 25 is passed on to Schedule 2 block 50 and Schedule2A block 17. This has to
            // happen before Schedule2A block 15, which sums blocks 17 and 18, and before Schedule
            // 2 block 35, which includes block 50.
            StructUtil.Assign2Values(T1Return.Schedule2, 50, T1Return.Schedule2A, 17, T1Return.Schedule2A[25]);

            //Line 5
            T1Return.Schedule2A[15] = T1Return.Schedule2A.Sum(17, 18);

            //Line 11
            T1Return.Schedule2A[16] = CFindPos(T1Return.Schedule2A[9] - T1Return.Schedule2A[15]);

            //Line 24
            StructUtil.Assign2Values(T1Return.Schedule2, 24, T1Return.Schedule2, 17, T1Return.Schedule2.NCSum(21, 22, 23, 5, 51, 56, 57, 0, 61, 49, 63, 64));

            //Line 25
            T1Return.Schedule2[25] = CDollar(CFindPos(T1Return.Schedule2[20] - T1Return.Schedule2[24]));

            //Line 35
            T1Return.Schedule2[35] = T1Return.Schedule2.NCSum(31, 32, 34, 50, 4);

            //Line 18
            T1Return.Schedule2[18] = CFindPos(T1Return.Schedule2[36] - T1Return.Schedule2[17]);

            // Line 964500
            if (Convert.ToBoolean(T1Return.T1Calc.B[1]))
            {
                // A non-zero T1Calc.B[1] becomes true in Convert.ToBoolean. The amount is scaled
                // by two day fractions, first T1Calc[3] and then T1Calc[4], each over DaysInYear.
                // CDollar wraps only the first scaling, so the second fraction is applied to that
                // result without it.
                StructUtil.Assign2Values(T1Return.Schedule1, 111, T1Return.Schedule2, 37,
                    CDollar(CFindPos(T1Return.Schedule2[35] - T1Return.Schedule2[18]) * T1Return.T1Calc[3] / TaxConstants.DaysInYear) * T1Return.T1Calc[4] / TaxConstants.DaysInYear);
            }
            else
            {
                // When the flag is 0, both targets are set to 0 so that no earlier prorated amount
                // stays behind.
                StructUtil.Assign2Values(T1Return.Schedule1, 111, T1Return.Schedule2, 37, 0);
            }
        }
        #endregion
    }
}
