/*
 * Computes medical-expense worksheet fields for a return and an optional spouse return, carries
 * the results into Schedule1, and separately runs a fixed transfer chain across Schedule2 and
 * Schedule2A for one return. CalcMedicalExpensesPart2 fills per-row figures for three rows of the
 * dependants-other table, may hand both returns to CalcMedicalExpensesOptimize, shares fields 35
 * and 36 between spouses, and ends with the totals in fields 7, 8 and 48.
 * CalcAmountsAfterNetAfterMedicalOptimization then reads field 8 and the table rows' index 2
 * values that Part2 writes, so Part2 should have run first for those values to be current. All
 * shared state lives in the groups of the T12011Client objects passed in, since every method is
 * static. UnCoupledSpouseTransfers is a straight sequence in which most steps read fields written
 * a few steps earlier.
 */
using System;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1.Util;
namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client
        {
        /// <summary>
        /// Per-return steps run for the client and, when T1Spouse is not null, repeat for the
        /// spouse. Rows 0, 1 and 2 of T1MedicalTableDependantsOther map to medical field pairs
        /// 9/10, 13/14 and 17/18, flags B[1], B[2] and B[3], and result fields 54/53, 60/59 and
        /// 66/65.
        /// </summary>
        public static void CalcMedicalExpensesPart2(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
            {
            // When Recurse is false, no CalcDebug.SetDebug call is made here.
            if (Recurse)
                CalcDebug.SetDebug(T1Client, T1Spouse, true);

            // A row counts only when S[0] is non-empty; its index 1 value times the percentage,
            // passed with the threshold to CFindMin, gives field 10. An empty row resets the field
            // to 0, so a cleared row leaves no stale figure.
            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[0].S[0]))
            {
                T1Client.T1MedicalExpenses[10] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.T1MedicalTableDependantsOther[0][1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                T1Client.T1MedicalExpenses[10] = 0;
            }

            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[1].S[0]))
            {
                T1Client.T1MedicalExpenses[14] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.T1MedicalTableDependantsOther[1][1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                T1Client.T1MedicalExpenses[14] = 0;
            }

            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[2].S[0]))
            {
                T1Client.T1MedicalExpenses[18] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.T1MedicalTableDependantsOther[2][1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
            }
            else
            {
                T1Client.T1MedicalExpenses[18] = 0;
            }

            // Fields 10, 14 and 18 must be set on both returns before the optimize step and the
            // row subtractions below, which read them.
            if (T1Spouse != null)
            {
                if (!string.IsNullOrEmpty(T1Spouse.T1MedicalTableDependantsOther[0].S[0]))
                {
                    T1Spouse.T1MedicalExpenses[10] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Spouse.T1MedicalTableDependantsOther[0][1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
                }
                else
                {
                    T1Spouse.T1MedicalExpenses[10] = 0;
                }

                if (!string.IsNullOrEmpty(T1Spouse.T1MedicalTableDependantsOther[1].S[0]))
                {
                    T1Spouse.T1MedicalExpenses[14] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Spouse.T1MedicalTableDependantsOther[1][1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
                }
                else
                {
                    T1Spouse.T1MedicalExpenses[14] = 0;
                }

                if (!string.IsNullOrEmpty(T1Spouse.T1MedicalTableDependantsOther[2].S[0]))
                {
                    T1Spouse.T1MedicalExpenses[18] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Spouse.T1MedicalTableDependantsOther[2][1] * TaxConstants.MedicalExpensePercentageOfNetIncome, TaxConstants.MedicalExpenseThreshold);
                }
                else
                {
                    T1Spouse.T1MedicalExpenses[18] = 0;
                }
            }

            // The optimize call needs both a spouse and B[6] equal to 0. In every other case,
            // including any return without a spouse, the flags on fields 0 to 3 are reset instead.
            if (T1Client.T1MedicalExpenses.B[6] == 0 && T1Spouse != null)
            {
                CalcMedicalExpensesOptimize(T1Client, T1Spouse);
            }
            else
            {
                // Masks entries 0, 1, 2 and 3 with ~(FieldFlags)3 and passes 0 as the other
                // operand.
                T1Client.T1MedicalExpenses.AndOrBFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags)3, 0);
                if (T1Spouse != null)
                    T1Spouse.T1MedicalExpenses.AndOrBFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags)3, 0);
            }

            TSingleGroup C = T1Client.T1MedicalTableDependantsOther[0];
            // D is the entry in T1DependantTable that FindLinkSingle finds for the row; a null D
            // sends the row to the else branch.
            TSingleGroup D = C.FindLinkSingle(T1Client.T1DependantTable);
            // All four tests must pass: the row is named, flag B[1] is 0, a linked dependant
            // exists, and ValidDependantForLine330Medical rejects it as of the end of the tax
            // year. Any failure zeroes the row's index 2.
            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[0].S[0]) && T1Client.T1MedicalExpenses.B[1] == 0 && D != null && !ValidDependantForLine330Medical(D, TaxConstants.EndOfTaxYear))
            {
                // Index 2 gets CFindPos of field 9 minus field 10. For example, field 9 at 2500
                // and field 10 at 1800 give CFindPos(700). Field 10 was set above, which is why
                // that block comes first.
                T1Client.T1MedicalTableDependantsOther[0][2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.T1MedicalExpenses[9] - T1Client.T1MedicalExpenses[10]);

                T1Client.T1MedicalExpenses[54] = T1Client.T1MedicalExpenses[9] + T1Client.T1MedicalExpenses[53];
            }
            else
            {
                T1Client.T1MedicalTableDependantsOther[0][2] = 0;
            }

            C = T1Client.T1MedicalTableDependantsOther[1];
            D = C.FindLinkSingle(T1Client.T1DependantTable);
            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[1].S[0]) && T1Client.T1MedicalExpenses.B[2] == 0 && D != null && !ValidDependantForLine330Medical(D, TaxConstants.EndOfTaxYear))
            {
                T1Client.T1MedicalTableDependantsOther[1][2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.T1MedicalExpenses[13] - T1Client.T1MedicalExpenses[14]);

                T1Client.T1MedicalExpenses[60] = T1Client.T1MedicalExpenses[13] + T1Client.T1MedicalExpenses[59];
            }
            else
            {
                T1Client.T1MedicalTableDependantsOther[1][2] = 0;
            }

            C = T1Client.T1MedicalTableDependantsOther[2];
            D = C.FindLinkSingle(T1Client.T1DependantTable);
            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[2].S[0]) && T1Client.T1MedicalExpenses.B[3] == 0 && D != null && !ValidDependantForLine330Medical(D, TaxConstants.EndOfTaxYear))
            {
                T1Client.T1MedicalTableDependantsOther[2][2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.T1MedicalExpenses[17] - T1Client.T1MedicalExpenses[18]);

                T1Client.T1MedicalExpenses[66] = T1Client.T1MedicalExpenses[17] + T1Client.T1MedicalExpenses[65];
            }
            else
            {
                T1Client.T1MedicalTableDependantsOther[2][2] = 0;
            }

            //*** Check the expense period against the tax year
            if (T1Client.T1MedicalExpenses[21] < TaxConstants.StartOfTaxYear || T1Client.T1MedicalExpenses[21] > TaxConstants.EndOfTaxYear)
            {
                // The audit is only recorded; the calculation carries on with the out-of-range
                // value.
                T1Client.AddAudit(Intuit.Tax.Canada.T12011.Client.T12011Main.adInvalidMedicalExpensePeriod);
            }

            // Field 35 is rebuilt from T4Summary[30] and T4ASummary[45] on each run, so it always
            // reflects the current slip totals.
            T1Client.T1MedicalExpenses[35] = T1Client.T4Summary[30] + T1Client.T4ASummary[45];

            if (T1Spouse == null)
            {
                // Without a spouse, field 36 is zeroed only if flag value 2 is set in RF[36]. The
                // coupled branch passes that same value 2 to AndOrRF for this field. The flags are
                // then masked with ~(FieldFlags)278535.
                if ((T1Client.T1MedicalExpenses.RF[36] & (FieldFlags)2) == (FieldFlags)2)
                {
                    T1Client.T1MedicalExpenses[36] = 0;
                }
                T1Client.T1MedicalExpenses.RF[36] = T1Client.T1MedicalExpenses.RF[36] & ~(FieldFlags)278535;
            }
            else
            {
                // With a spouse, AndOrRF receives an all-ones mask (~0) and flag value 2 for field
                // 36.
                T1Client.T1MedicalExpenses.AndOrRF(36, ~(FieldFlags)0, (FieldFlags)2);
            }

            if (T1Spouse != null)
            {
                TSingleGroup T1MedicalExpensesCDRowSpouse = T1Spouse.T1MedicalTableDependantsOther[0];
                TSingleGroup D2 = T1MedicalExpensesCDRowSpouse.FindLinkSingle(T1Spouse.T1DependantTable);
                // The spouse rows follow the same rules as the client rows, using D2 from the
                // spouse's own dependant table. The spouse's field 35 and RF[36] flag are set
                // between row 0 and row 1; neither row calculation reads them.
                if (!string.IsNullOrEmpty(T1Spouse.T1MedicalTableDependantsOther[0].S[0]) && T1Spouse.T1MedicalExpenses.B[1] == 0 && D2 != null && !ValidDependantForLine330Medical(D2, TaxConstants.EndOfTaxYear))
                {
                    T1MedicalExpensesCDRowSpouse[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Spouse.T1MedicalExpenses[9] - T1Spouse.T1MedicalExpenses[10]);

                    T1Spouse.T1MedicalExpenses[54] = T1Spouse.T1MedicalExpenses[9] + T1Spouse.T1MedicalExpenses[53];
                }
                else
                {
                    T1MedicalExpensesCDRowSpouse[2] = 0;
                }

                T1Spouse.T1MedicalExpenses[35] = T1Spouse.T4Summary[30] + T1Spouse.T4ASummary[45];
                T1Spouse.T1MedicalExpenses.AndOrRF(36, ~(FieldFlags)0, (FieldFlags)2);

                T1MedicalExpensesCDRowSpouse = T1Spouse.T1MedicalTableDependantsOther[1];
                D2 = T1MedicalExpensesCDRowSpouse.FindLinkSingle(T1Spouse.T1DependantTable);
                if (!string.IsNullOrEmpty(T1Spouse.T1MedicalTableDependantsOther[1].S[0]) && T1Spouse.T1MedicalExpenses.B[2] == 0 && D2 != null && !ValidDependantForLine330Medical(D2, TaxConstants.EndOfTaxYear))
                {
                    T1MedicalExpensesCDRowSpouse[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Spouse.T1MedicalExpenses[13] - T1Spouse.T1MedicalExpenses[14]);

                    T1Spouse.T1MedicalExpenses[60] = T1Spouse.T1MedicalExpenses[13] + T1Spouse.T1MedicalExpenses[59];
                }
                else
                {
                    T1MedicalExpensesCDRowSpouse[2] = 0;
                }

                T1MedicalExpensesCDRowSpouse = T1Spouse.T1MedicalTableDependantsOther[2];
                D2 = T1MedicalExpensesCDRowSpouse.FindLinkSingle(T1Spouse.T1DependantTable);
                if (!string.IsNullOrEmpty(T1Spouse.T1MedicalTableDependantsOther[2].S[0]) && T1Spouse.T1MedicalExpenses.B[3] == 0 && D2 != null && !ValidDependantForLine330Medical(D2, TaxConstants.EndOfTaxYear))
                {
                    T1MedicalExpensesCDRowSpouse[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Spouse.T1MedicalExpenses[17] - T1Spouse.T1MedicalExpenses[18]);

                    T1Spouse.T1MedicalExpenses[66] = T1Spouse.T1MedicalExpenses[17] + T1Spouse.T1MedicalExpenses[65];
                }
                else
                {
                    T1MedicalExpensesCDRowSpouse[2] = 0;
                }

                //*** Check the expense period against the tax year
                if (T1Spouse.T1MedicalExpenses[21] < TaxConstants.StartOfTaxYear || T1Spouse.T1MedicalExpenses[21] > TaxConstants.EndOfTaxYear)
                {
                    T1Spouse.AddAudit(Intuit.Tax.Canada.T12011.Client.T12011Main.adInvalidMedicalExpensePeriod);
                }

                // SpouseShare2Values is called in both directions, pairing each return's field 36
                // with the other's field 35. Both calls come before either field 7 total, so
                // Sum(35, 36) sees field 36 as these calls leave it.
                T1TaxUtil.SpouseShare2Values(T1Client.T1MedicalExpenses, 36, T1Spouse.T1MedicalExpenses, 35);
                T1TaxUtil.SpouseShare2Values(T1Spouse.T1MedicalExpenses, 36, T1Client.T1MedicalExpenses, 35);

                // Field 7 adds Sum(1, 6) and Sum(35, 36) of the spouse's medical group.
                T1Spouse.T1MedicalExpenses[7] = T1Spouse.T1MedicalExpenses.Sum(1, 6) + T1Spouse.T1MedicalExpenses.Sum(35, 36);

                // B[0] chooses how field 8 is formed: 0 uses NCSum(0, 7), 1 gives 0, and 2 scales
                // NCSum(0, 7) by field 22 over 100. Any other value leaves field 8 as it was.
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
                    // Field 22 is read as a percentage. For example, NCSum(0, 7) of 1000 and field
                    // 22 of 60 give 1000 × 60/100 = 600, with the division done by CSafeDivide.
                    T1Spouse.T1MedicalExpenses[8] = T1Spouse.T1MedicalExpenses.NCSum(0, 7) * Intuit.Tax.ProfileSupport.Util.MathUtil.CSafeDivide(T1Spouse.T1MedicalExpenses[22], 100);
                }

                // Field 48 is the spouse's field 8 plus field 47, matching the client's total
                // below.
                T1Spouse.T1MedicalExpenses[48] = T1Spouse.T1MedicalExpenses[8] + T1Spouse.T1MedicalExpenses[47];
            }

            // The client's totals are computed after the spouse block, so the client's field 36
            // includes any change from the sharing calls.
            T1Client.T1MedicalExpenses[7] = T1Client.T1MedicalExpenses.Sum(1, 6) + T1Client.T1MedicalExpenses.Sum(35, 36);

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
                T1Client.T1MedicalExpenses[8] = T1Client.T1MedicalExpenses.NCSum(0, 7) * Intuit.Tax.ProfileSupport.Util.MathUtil.CSafeDivide(T1Client.T1MedicalExpenses[22], 100);
            }

            //Note: This is added to the Medical WS for convenience.
            T1Client.T1MedicalExpenses[48] = T1Client.T1MedicalExpenses[8] + T1Client.T1MedicalExpenses[47];
            }

        /// <summary>
        /// Works only on T1Client. T1Spouse is used just to choose how the net-income-based figure
        /// is capped.
        /// </summary>
        public static void CalcAmountsAfterNetAfterMedicalOptimization(T12011Client T1Client, T12011Client T1Spouse)
            {
            // When T1Info.B[28] is 3, or is 1 with NonResident.PeekR(3) below 90, field 28 and
            // Schedule1 field 112 get 0. Otherwise they get field 8 passed through CDollar. The
            // difference step later reads field 28 back.
            if (T1Client.T1Info.B[28] == 3 || (T1Client.T1Info.B[28] == 1 && T1Client.NonResident.PeekR(3) < 90))
            {
                T1Client.Schedule1.Assign2Values(112, T1Client.T1MedicalExpenses, 28, 0);
            }
            else
            {
                T1Client.Schedule1.Assign2Values(112, T1Client.T1MedicalExpenses, 28, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.T1MedicalExpenses[8]));
            }


            // T1MedicalCalc12 is assigned on every branch below, so it is set before its use in
            // the else branch of the T1[33] test.
            decimal T1MedicalCalc12;
            if (T1Spouse != null)
            {
                // A positive Bankrupt.NCSum(18, 28) switches to the scaled form. The capped
                // amount, computed on T1[120] plus Bankrupt.NCSum(10, 20), goes to CMulDiv with
                // T1[120] and that same combined total. For example, T1[120] of 30000 and
                // Bankrupt.NCSum(10, 20) of 10000 pair the capped amount with 30000 and 40000.
                if (T1Client.Bankrupt.NCSum(18, 28) > 0)
                {
                    T1MedicalCalc12 = Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv
                    (
                        Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin
                        (
                            Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome)),
                            TaxConstants.MedicalExpenseThreshold
                        ),
                        T1Client.T1[120],
                        T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)
                    );
                }
                else
                {
                    // Without the bankrupt figures, the CDollar-rounded amount, still computed on
                    // the combined total, is passed with the threshold to CFindMin.
                    T1MedicalCalc12 = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin
                    (
                        Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome)),
                        TaxConstants.MedicalExpenseThreshold
                    );
                }
            }
            else if (IsByteInArray(T1Client.T1Info.B[10], new byte[] { 1, 2 }) || (T1Client.T1Info.B[10] == 3 && T1Client.T1Info[0] > 0))
                T1MedicalCalc12 = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin
                (
                    (T1Client.T1[120] * TaxConstants.MedicalExpensePercentageOfNetIncome),
                    TaxConstants.MedicalExpenseThreshold
                );
            else
                if (T1Client.Bankrupt.NCSum(18, 28) > 0)
            {
                // This branch and the one after it repeat the spouse-present formulas. They apply
                // only when the T1Info.B[10] test above fails: B[10] not 1 or 2, and not 3 with
                // T1Info[0] positive.
                T1MedicalCalc12 = Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(
                Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), TaxConstants.MedicalExpenseThreshold),
                T1Client.T1[120],
                T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20));
            }
            else
                T1MedicalCalc12 = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), TaxConstants.MedicalExpenseThreshold);

            // When T1[33] is negative and T1[100] exceeds it, subtracting T1[33] adds its size.
            // For example, T1[33] of -2000 adds 2000 before T1[117] and T1[119] are taken off.
            // T1MedicalCalc12 is not used on this path.
            if (T1Client.T1[33] < 0 && T1Client.T1[100] > T1Client.T1[33])
            {
                T1Client.Schedule1.Assign2Values(113, T1Client.T1MedicalExpenses, 29,
                Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(((T1Client.T1[100] + -(T1Client.T1[33]) - T1Client.T1[117] - T1Client.T1[119]) * TaxConstants.MedicalExpensePercentageOfNetIncome), TaxConstants.MedicalExpenseThreshold));
            }
            else
            {
                // Otherwise field 29 is the rounded T1MedicalCalc12 plus whatever AdjustNetIncome
                // returns for T1[33].
                T1Client.Schedule1.Assign2Values(113, T1Client.T1MedicalExpenses, 29,
                Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1MedicalCalc12) + AdjustNetIncome(T1Client.T1[33], T1Client));
            }

            // Field 30 is CFindPos of field 28 minus field 29. For example, 3000 and 2000 give
            // CFindPos(1000).
            T1Client.Schedule1.Assign2Values(114, T1Client.T1MedicalExpenses, 30, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.T1MedicalExpenses[28] - T1Client.T1MedicalExpenses[29]));

            // Field 31 is zeroed in the same residency cases as field 28, and also when
            // Bankrupt.B[1] is 1, 3 or 4.
            if (T1Client.T1Info.B[28] == 3 || ((T1Client.T1Info.B[28] == 1 && T1Client.NonResident.PeekR(3) < 90) || (IsByteInArray(T1Client.Bankrupt.B[1], new byte[] { 1, 3, 4 }))))
            {
                T1Client.Schedule1.Assign2Values(115, T1Client.T1MedicalExpenses, 31, 0);
            }
            else
            {
                // SumSlips(2) runs over the table whose rows' index 2 CalcMedicalExpensesPart2
                // sets or zeroes.
                T1Client.Schedule1.Assign2Values(115, T1Client.T1MedicalExpenses, 31, T1Client.T1MedicalTableDependantsOther.SumSlips(2));
            }

            // Field 32 is CDollar of NCSum(30, 31), and field 34 is CFindPos of field 32.
            T1Client.Schedule1.Assign2Values(116, T1Client.T1MedicalExpenses, 32, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.T1MedicalExpenses.NCSum(30, 31)));

            T1Client.T1MedicalExpenses[34] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.T1MedicalExpenses[32]);
            }
        /// <summary>
        /// Each assignment feeds later ones, so reordering the statements changes the results.
        /// Assign2Values passes a Schedule2 field and a Schedule2A or Schedule2 field together.
        /// </summary>
        public static void UnCoupledSpouseTransfers(T12011Client T1Return)
            {
            // Field 6 sums a fixed list of Schedule2 fields, which includes field 4 but not field
            // 5. Field 5 is only written further down.
            T1Return.Schedule2A[6] = T1Return.Schedule2.NCSum(0, 4, 21, 22, 23, 31, 34, 32, 49, 56, 57, 61);
            // Field 7 is CFindPos of field 5 minus field 6. For example, 8000 and 3000 give
            // CFindPos(5000). NCFindMin then splits that remainder into field 20 and field 22.
            T1Return.Schedule2A[7] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2A[5] - T1Return.Schedule2A[6]);
            T1Return.Schedule2A[20] = T1Return.Schedule2A.NCFindMin(10, 7);
            T1Return.Schedule2A[21] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2A[7] - T1Return.Schedule2A[20]);
            T1Return.Schedule2A[22] = T1Return.Schedule2A.NCFindMin(4, 21);
            // Schedule2 field 5 is written here from NCSum(20, 22) before the later Schedule2
            // NCSum that lists field 5 reads it.
            T1Return.Schedule2.Assign2Values(5, T1Return.Schedule2A, 8, T1Return.Schedule2A.NCSum(20, 22));
            T1Return.Schedule2A[9] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2A[13] - T1Return.Schedule2A[8]);

            // Field 23 is CFindMin of the literal 5000 and field 4. Field 24 repeats field 22, so
            // field 25 is what remains of field 23 after field 22.
            T1Return.Schedule2A[23] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(5000, T1Return.Schedule2A[4]);
            T1Return.Schedule2A[24] = T1Return.Schedule2A[22];
            T1Return.Schedule2A[25] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2A[23] - T1Return.Schedule2A[24]);
            // Schedule2 field 50 receives field 25 here, and the NCSum for Schedule2 field 35
            // includes field 50 further down.
            T1Return.Schedule2.Assign2Values(50, T1Return.Schedule2A, 17, T1Return.Schedule2A[25]);
            T1Return.Schedule2A[15] = T1Return.Schedule2A.Sum(17, 18);
            T1Return.Schedule2A[16] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2A[9] - T1Return.Schedule2A[15]);
            // Schedule2 fields 24 and 17 take the sum of the listed Schedule2 fields, including
            // field 5 set above. Field 17 then feeds field 18.
            T1Return.Schedule2.Assign2Values(24, T1Return.Schedule2, 17, T1Return.Schedule2.NCSum(21, 22, 23, 5, 51, 56, 57, 0, 61, 49, 63, 64));
            T1Return.Schedule2[25] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2[20] - T1Return.Schedule2[24]));
            T1Return.Schedule2[35] = T1Return.Schedule2.NCSum(31, 32, 34, 50, 4);
            // Field 18 must follow the field 17 assignment above, and field 35 must be summed
            // before the proration reads both fields.
            T1Return.Schedule2[18] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2[36] - T1Return.Schedule2[17]);
            // Convert.ToBoolean on the byte is true for any nonzero B[1]. A zero value puts 0 in
            // Schedule1 field 111 and Schedule2 field 37.
            if (Convert.ToBoolean(T1Return.T1Calc.B[1]))
            {
                // CFindPos of field 35 minus field 18 is prorated by T1Calc[4] days over
                // TaxConstants.DaysInYear, then rounded by CDollar. For example, T1Calc[4] at half
                // of DaysInYear yields half the difference.
                T1Return.Schedule1.Assign2Values(111, T1Return.Schedule2, 37,
                Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Return.Schedule2[35] - T1Return.Schedule2[18]) * T1Return.T1Calc[4] / TaxConstants.DaysInYear));
            }
            else
            {
                T1Return.Schedule1.Assign2Values(111, T1Return.Schedule2, 37, 0);
            }

            }
        }
    }
