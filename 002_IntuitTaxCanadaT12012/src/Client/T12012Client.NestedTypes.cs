/*
 * Fills the VD358 form from other forms of a T12012Client, and declares the small structs, enums,
 * exception and writer class nested in the client. CalcVD358 is the entry point. It copies header
 * strings, then builds pairs of eligible and non-eligible amounts from TP59n, T777Details, TP66,
 * TP59Auto and the four business forms. It stores each pair's difference through CFindPos and
 * finally totals those differences into the rebate lines. CalculateValues and the inline loops add
 * into the shared locals tmpSum and NonEligibleExpenseSum, so each section resets them before it
 * starts. TCopyFormWriter keeps only the links whose groups belong to a given group combination.
 */
using System;
using System.Collections.Generic;

using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;

using ProFileTL.Collection;
using ProFileTL.Client;
using ProFileTL.FormSet;
using ProFileTL.Group;
using System.IO;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Links;
using ProFileTL.Links;
using Intuit.Tax.Canada.T1.Client;
using System.Linq;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region helpers

        /// <summary>
        /// Route the calculation value to non-eligible expense or not depend on if the expense is related to a GST/HST T776
        /// </summary>
        /// <param name="T1Client">The TaxEngine client object</param>
        /// <param name="Value">The calculated expense.</param>
        /// <param name="NonEligibleValue">The calculated non-eligible expense.</param>
        /// <param name="Client">Income multiform.</param>
        /// <param name="OtherAmountsDeductible">Income multiform other amounts deductible.</param>
        /// <param name="IsT1164">If true use T1164 else T2042</param>
        public static void CalculateValues(T12012Client T1Client, ref decimal Value,
            ref decimal NonEligibleValue, TMultiSingle Client, TMultiExpanding OtherAmountsDeductible, bool IsT1164)
        {
            // Adds into the caller's running totals and never resets them, so the caller must zero
            // Value and NonEligibleValue before the first of a chain of calls. Only copies with
            // B[1] equal to 1 (B[0] for T1164) contribute. OtherAmountsDeductible is read at the
            // same index i, so it needs at least as many copies as Client.
            for (int i = Client.CopyCount - 1; i >= 0; i--)
            {
                // T1164 copies are tested on B[0] while the other three business forms use B[1].
                // The same split is repeated in the inline loops of CalcVD358. Any other flag
                // value skips the copy entirely.
                if (Client[i].B[IsT1164 ? 0 : 1] == 1) // did file a T776
                {
                    // Computed only for contributing copies. The same GetCCAOtherAmounts figure is
                    // subtracted here and added back to the CCA total (VD358[151]) in CalcVD358.
                    decimal CCAOtherAmounts = GetCCAOtherAmounts(T1Client, OtherAmountsDeductible[i]);
                    if (IsT1164)
                    {
                        // T1164 subtracts R[23] where the other forms subtract R[20]. The rest of
                        // the formula is identical.
                        Value = Value + Client[i].R[21] - Client[i].R[23] - Client[i].R[82] - CCAOtherAmounts;
                    }
                    else
                    {
                        // Example: starting from Value 0, with R[21]=1000, R[20]=200, R[82]=50 and
                        // a CCA amount of 100, Value becomes 650.
                        Value = Value + Client[i].R[21] - Client[i].R[20] - Client[i].R[82] - CCAOtherAmounts;
                    }
                    // The non-eligible part is the same for every form type:
                    // R[48]-R[44]-R[81]+R[47]-R[43]-R[80]. For example, 300-100-20+200-50-10 adds
                    // 320.
                    NonEligibleValue = NonEligibleValue + Client[i].R[48] - Client[i].R[44] - Client[i].R[81] + Client[i].R[47] - Client[i].R[43] - Client[i].R[80];
                }
            }
        }


        /// <summary>
        /// Calculate the field values for 358
        /// </summary>
        /// <param name="T1Client">T12012Client used to calculate the field values.</param>
        public static void CalcVD358(T12012Client T1Client)
        {
            //if the form is used, calculate the values. These values appear in the T3 supp received from the trust
            if (T1Client.TP1Calc.B[2] > 0)
            {
                ISparseStrings English = T1Client.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
                ISparseStrings French = T1Client.GPFormSet.GetLanguageSet(LanguageType.French).Strings;

                // These locals are reused across every section below. tmpSum and
                // NonEligibleExpenseSum are set back to 0 before each section that accumulates
                // into them.
                decimal tmpSum, NonEligibleExpenseSum, HSTExpenseSum;
                TReimbursement AutoReimbursementValues;
                decimal HSTandNonEligibleExpense;
                #region T776S Part 1

                // Header strings are copied field by field from GST370 and T1Info. They are copied
                // whenever the form is in use, without any further condition.
                T1Client.VD358.S[4] = T1Client.GST370.S[4]; // BN
                T1Client.VD358.S[9] = T1Client.GST370.S[14]; // Employers GST/HST number
                T1Client.VD358.S[5] = T1Client.GST370.S[15];
                T1Client.VD358.S[6] = T1Client.GST370.S[16];
                T1Client.VD358.S[7] = T1Client.GST370.S[17];
                T1Client.VD358.S[8] = T1Client.GST370.S[18];
                // The first real of VD358 is always set to the tax year constant, independent of
                // any input.
                T1Client.VD358[0] = TaxConstants.TaxYear;
                T1Client.VD358.S[0] = T1Client.T1Info.S[4];
                T1Client.VD358.S[1] = T1Client.T1Info.S[3];
                T1Client.VD358.S[2] = T1Client.T1Info.S[1];
                T1Client.VD358[16] = T1Client.T1Info[7];
                // Sets B[1] from the trimmed length of the number in S[9]. 10 characters gives 1,
                // 14 gives 2, and any other length, including an empty value, gives 0.
                if (T1Client.VD358.S[9].Trim().Length == 10)
                    T1Client.VD358.B[1] = 1;
                else if (T1Client.VD358.S[9].Trim().Length == 14)
                    T1Client.VD358.B[1] = 2;
                else
                    T1Client.VD358.B[1] = 0;

                // This result is used twice, and in both places only when TP59n.B[10] is 1. It is
                // added to the non-eligible other-expenses amount VD358[109], and it is subtracted
                // from VD358[112].
                HSTandNonEligibleExpense = FindHSTandNonEligibleExpense(English[T12012Main.mstT777DetailsTelecommunicationsExpenses], French[T12012Main.mstT777DetailsTelecommunicationsExpenses], T1Client.T777DetailsSalaryExpenses);
                // Eligible for an input tax crudit - Salaries/commissions, etc.
                if (T1Client.TP59n.B[10] == 1)
                {
                    T1Client.VD358[90] = T1Client.TP59n[5];
                    T1Client.VD358[91] = T1Client.T777Details[71] + T1Client.T777Details[70];
                    T1Client.VD358[93] = T1Client.TP59n[6];
                    T1Client.VD358[94] = T1Client.T777Details[74] + T1Client.T777Details[73];
                    T1Client.VD358[96] = T1Client.TP59n[7] + T1Client.TP59n[9];
                    T1Client.VD358[97] = T1Client.T777Details[80] + T1Client.T777Details[79];
                    // Eligible for an input tax crudit - Interest on borrowing
                    T1Client.VD358[105] = T1Client.TP59n[14];
                    T1Client.VD358[106] = T1Client.T777Details[35] + T1Client.T777Details[34];
                    // Eligible for an input tax crudit - Other expenses
                    T1Client.VD358[108] = T1Client.TP59n[15] + T1Client.TP59n[16];
                    // HSTandNonEligibleExpense is added here and subtracted again from VD358[112]
                    // under the same flag, so it shifts between these two lines.
                    T1Client.VD358[109] = T1Client.T777Details[54] + T1Client.T777Details[53] + HSTandNonEligibleExpense;
                }
                else
                {
                    T1Client.VD358.ClearReals(new int[] { 90,  91,
																	93,  94,
																	96,  97,
																	105, 106,
																	108, 109});
                }
                // The home-use and child-care lines depend on T777Details.B[1], not on
                // TP59n.B[10], so the two blocks can be on or off independently.
                if (T1Client.T777Details.B[1] == 1)
                {
                    // T777 Indirect Business Use of Home, GST/HST
                    T1Client.VD358[114] = MathUtil.CFindPos(T1Client.TP784[12] - MathUtil.CDollar(T1Client.TP784[12] * MathUtil.CSafeDivide(T1Client.T777Details.NCSum(new int[] { 125, 56, 57 }), T1Client.T777Details[131])));
                    // The numerator takes columns 117, 118, 120, 121 and 124. The denominator is
                    // Sum(116, 121) plus column 124.
                    T1Client.VD358[115] = MathUtil.CDollar(T1Client.VD358[114] * MathUtil.CSafeDivide(T1Client.T777Details.NCSum(new int[] { 117, 118, 120, 121, 124 }), T1Client.T777Details.Sum(116, 121) + T1Client.T777Details[124]));
                    // Old Child Care Expenses - GST/HST
                    T1Client.VD358[117] = T1Client.TP752.NCSum(new int[] { 6, 19 });
                    // Two prorations are added together. TP752[6] uses columns 207-208 over 209,
                    // and TP752[19] uses columns 1-2 over 3. Each part goes through CDollar
                    // separately.
                    T1Client.VD358[118] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[6], T1Client.T777Details.NCSum(new int[] { 207, 208 }), T1Client.T777Details[209])) + MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[19], T1Client.T777Details.NCSum(new int[] { 1, 2 }), T1Client.T777Details[3]));
                }
                else
                {
                    T1Client.VD358.ClearReals(new int[] { 114, 115, 117, 118 });
                }
                // The differences are computed after both branches, so they always reflect the
                // current values or the cleared zeros.
                T1Client.VD358[92] = MathUtil.CFindPos(T1Client.VD358[90] - T1Client.VD358[91]);
                T1Client.VD358[95] = MathUtil.CFindPos(T1Client.VD358[93] - T1Client.VD358[94]);
                T1Client.VD358[98] = MathUtil.CFindPos(T1Client.VD358[96] - T1Client.VD358[97]);
                T1Client.VD358[107] = MathUtil.CFindPos(T1Client.VD358[105] - T1Client.VD358[106]);
                T1Client.VD358[110] = MathUtil.CFindPos(T1Client.VD358[108] - T1Client.VD358[109]);
                T1Client.VD358[116] = MathUtil.CFindPos(T1Client.VD358[114] - T1Client.VD358[115]);
                T1Client.VD358[119] = MathUtil.CFindPos(T1Client.VD358[117] - T1Client.VD358[118]);
                // Other - Not in T777
                tmpSum = 0m;
                // TP59n[12] is only the starting point when T777.B[1] is 1. TP66 copies are added
                // regardless of that flag.
                if (T1Client.T777.B[1] == 1)
                {
                    tmpSum = T1Client.TP59n[12];
                }
                // Only TP66 copies with B[9] equal to 1 contribute. Columns 10, 41 and 49 are
                // summed per copy.
                for (int i = T1Client.TP66.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP66[i].B[9] == 1)
                    {
                        tmpSum += T1Client.TP66[i].NCSum(new int[] { 10, 41, 49 });
                    }
                }
                // Unlike the salary pairs, this eligible amount is paired with a non-eligible
                // amount that is set explicitly to 0 when T777.B[1] is not 1.
                T1Client.VD358[99] = tmpSum;
                if (T1Client.T777.B[1] == 1)
                {
                    T1Client.VD358[100] = T1Client.T777Details[23] + T1Client.T777Details[22];
                }
                else
                {
                    T1Client.VD358[100] = 0;
                }
                T1Client.VD358[101] = MathUtil.CFindPos(T1Client.VD358[99] - T1Client.VD358[100]);
                // GST/HST Amount paid - Not in T777
                tmpSum = 0m;
                // Same pattern as the block above: T777Details[233] seeds the sum under T777.B[1],
                // then each flagged TP66 copy adds columns 9, 40 and 48.
                if (T1Client.T777.B[1] == 1)
                {
                    tmpSum = T1Client.T777Details[233];
                }
                for (int i = T1Client.TP66.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP66[i].B[9] == 1)
                    {
                        // "other travel expense"
                        tmpSum += T1Client.TP66[i].NCSum(new int[] { 9, 40, 48 });
                    }
                }
                T1Client.VD358[102] = tmpSum;
                if (T1Client.T777.B[1] == 1)
                {
                    T1Client.VD358[103] = T1Client.T777Details[TPF1YStringLengthMax] + T1Client.T777Details[25];
                }
                else
                {
                    T1Client.VD358[103] = 0;
                }
                T1Client.VD358[104] = MathUtil.CFindPos(T1Client.VD358[102] - T1Client.VD358[103]);
                //The calculations are complex for amounts entered for a T2042, T2121 and T1164
                tmpSum = 0m;
                // Both accumulators must be set before the four CalculateValues calls, because
                // that method only adds to them.
                NonEligibleExpenseSum = 0m;
                // S[11] is copied from TP59n regardless of TP59n.B[10].
                T1Client.VD358.S[11] = T1Client.TP59n.S[4];
                // Salaries, commissions, bonuses expenses" else ""
                if (T1Client.TP59n.B[10] == 1)
                {
                    // When TP59n.B[10] is not 1, both sums start at 0 and only the business forms
                    // and tool costs below feed VD358[111] and VD358[112].
                    tmpSum = T1Client.TP59n[17];
                    // TP59
                    for (int i = T1Client.T777DetailsSalaryExpenses.GroupCount - 1; i >= 0; i--)
                    {
                        // Each salary expense group adds its columns 1 and 2 to the non-eligible
                        // side.
                        NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.T777DetailsSalaryExpenses[i].R[1] + T1Client.T777DetailsSalaryExpenses[i].R[2];
                    } // for i
                      // " Supporting_Documents!$O$26032  and  Supporting_Documents!$O$26021" else" "
                    if (T1Client.T777Details[107] >= T1Client.T777Details[68])
                    {
                        // Supporting_Documents!$O$25980
                        for (int i = T1Client.T777DetailsCommissionExpenses.GroupCount - 1; i >= 0; i--)
                        {
                            NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.T777DetailsCommissionExpenses[i].R[1] + T1Client.T777DetailsCommissionExpenses[i].R[2];
                        } // for i
                    }
                }
                // The four calls run in sequence on the same running totals, so their order does
                // not change the result. T1164 passes true to switch its flag and subtraction
                // column.
                CalculateValues(T1Client, ref tmpSum, ref NonEligibleExpenseSum, T1Client.T2125Client, T1Client.T2125OtherAmountsDeductible, false);
                CalculateValues(T1Client, ref tmpSum, ref NonEligibleExpenseSum, T1Client.T2042Client, T1Client.T2042OtherAmountsDeductible, false);
                CalculateValues(T1Client, ref tmpSum, ref NonEligibleExpenseSum, T1Client.T2121Client, T1Client.T2121OtherAmountsDeductible, false);
                CalculateValues(T1Client, ref tmpSum, ref NonEligibleExpenseSum, T1Client.T1164Client, T1Client.T1164OtherAmountsDeductible, true);
                // Tool costs
                if (T1Client.T777Details.B[1] == 1)
                {
                    // Tool costs are added after the business forms and only when T777Details.B[1]
                    // is 1. The non-eligible side gains six T777Details columns.
                    tmpSum = tmpSum + T1Client.TP78[25] + T1Client.TP78[62];
                    NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.T777Details.NCSum(new int[] { 153, 154, 163, 164, 221, 222 });
                }
                // Eligible - CCA (Classes 8, 10, 12, 14.1, 44 and 46 only)
                T1Client.VD358[111] = tmpSum;
                // Supporting_Documents!$O$25914
                // Less non-eligible portions (not qualifying for an ITC) 
                if (T1Client.TP59n.B[10] == 1)
                {
                    T1Client.VD358[112] = NonEligibleExpenseSum - HSTandNonEligibleExpense;
                }
                else
                {
                    T1Client.VD358[112] = NonEligibleExpenseSum;
                }
                // VD358[113] is one of the difference lines summed into VD358[150].
                T1Client.VD358[113] = MathUtil.CFindPos(T1Client.VD358[111] - T1Client.VD358[112]);

                AutoReimbursementValues = CalcAutoReimbursement(T1Client.T777Auto);
                // Auto reimbursement
                tmpSum = 0m;
                NonEligibleExpenseSum = 0m;
                // Every auto section uses the same filter. A copy with B[1] of 0 counts only when
                // TP59n.B[10] is 1, and a copy with B[1] of 1 counts only when T777.B[1] is 1.
                // Other values are skipped.
                for (int i = T1Client.TP59Auto.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP59Auto[i].B[1] == 0)
                    {
                        if (T1Client.TP59n.B[10] == 1)
                        {
                            tmpSum = tmpSum + T1Client.TP59Auto[i].R[12];
                            // The non-eligible share adds R[11] plus the unclaimed fraction of
                            // R[10]. For example, with R[2]=80 and R[10]=500, (1-0.8)*500 adds
                            // 100.
                            NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[11] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[10];
                        }
                    }
                    else if (T1Client.TP59Auto[i].B[1] == 1 && T1Client.T777.B[1] == 1)
                    {
                        tmpSum += T1Client.TP59Auto[i].R[12];
                        NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[11] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[10];
                    }
                } // for i
                T1Client.VD358[120] = tmpSum;
                // The CDollar-rounded sum of copies is added to the Fuel part of the reimbursement
                // totals.
                T1Client.VD358[121] = MathUtil.CDollar(NonEligibleExpenseSum) + AutoReimbursementValues.Fuel;
                // Auto maintenance
                tmpSum = 0m;
                NonEligibleExpenseSum = 0m;
                // Same filter as the fuel loop, using columns 15, 14 and 13 in place of 12, 11 and
                // 10.
                for (int i = T1Client.TP59Auto.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP59Auto[i].B[1] == 0)
                    {
                        if (T1Client.TP59n.B[10] == 1)
                        {
                            tmpSum = tmpSum + T1Client.TP59Auto[i].R[15];
                            NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[14] + (1M - T1Client.TP59Auto[i].R[2]/100) * T1Client.TP59Auto[i].R[13];
                        }
                    }
                    else if (T1Client.TP59Auto[i].B[1] == 1 && T1Client.T777.B[1] == 1)
                    {
                        tmpSum += T1Client.TP59Auto[i].R[15];
                        NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[14] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[13];
                    }
                } // for i
                T1Client.VD358[123] = tmpSum;
                T1Client.VD358[124] = MathUtil.CDollar(NonEligibleExpenseSum) + AutoReimbursementValues.Maintenance;
                // Leasing costs
                tmpSum = 0m;
                NonEligibleExpenseSum = 0m;
                // Leasing reads columns 24, 23 and 22 with the same R[2] proration.
                for (int i = T1Client.TP59Auto.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP59Auto[i].B[1] == 0)
                    {
                        if (T1Client.TP59n.B[10] == 1)
                        {
                            tmpSum = tmpSum + T1Client.TP59Auto[i].R[24];
                            NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[23] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[22];
                        }
                    }
                    else if (T1Client.TP59Auto[i].B[1] == 1 && T1Client.T777.B[1] == 1)
                    {
                        tmpSum += T1Client.TP59Auto[i].R[24];
                        NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[23] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[22];
                    }
                } // for i
                T1Client.VD358[129] = tmpSum;
                T1Client.VD358[130] = MathUtil.CDollar(NonEligibleExpenseSum) + AutoReimbursementValues.Leasing;
                // The three differences are taken only after all three loops have filled their
                // lines.
                T1Client.VD358[122] = MathUtil.CFindPos(T1Client.VD358[120] - T1Client.VD358[121]);
                T1Client.VD358[125] = MathUtil.CFindPos(T1Client.VD358[123] - T1Client.VD358[124]);
                T1Client.VD358[131] = MathUtil.CFindPos(T1Client.VD358[129] - T1Client.VD358[130]);
                // Other automobile expenses (describe in space provided)
                if (T1Client.TP59Auto.CopyCount > 0)
                {
                    // Only the first auto copy's description is copied. It is left unchanged when
                    // there are no copies.
                    T1Client.VD358.S[12] = T1Client.TP59Auto[0].S[1];
                }
                tmpSum = 0m;
                NonEligibleExpenseSum = 0m;
                // This loop's eligible column is R[27] and its prorated column is R[25].
                for (int i = T1Client.TP59Auto.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP59Auto[i].B[1] == 0)
                    {
                        if (T1Client.TP59n.B[10] == 1)
                        {
                            tmpSum = tmpSum + T1Client.TP59Auto[i].R[27];
                            NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[TPF1YStringLengthMax] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[25];
                        }
                    }
                    else if (T1Client.TP59Auto[i].B[1] == 1 && T1Client.T777.B[1] == 1)
                    {
                        tmpSum += T1Client.TP59Auto[i].R[27];
                        NonEligibleExpenseSum = NonEligibleExpenseSum + T1Client.TP59Auto[i].R[TPF1YStringLengthMax] + (1M - T1Client.TP59Auto[i].R[2] / 100) * T1Client.TP59Auto[i].R[25];
                    }
                } // for i
                // The business forms add their R[42] only to the eligible side of other auto
                // expenses. Their non-eligible side comes from the auto copies alone.
                for (int i = T1Client.T2125Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T2125Client[i].B[1] == 1)
                    {
                        tmpSum += T1Client.T2125Client[i].R[42];
                        // Car expenses," Other expenses "
                    }
                } // for i
                for (int i = T1Client.T2042Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T2042Client[i].B[1] == 1)
                    {
                        tmpSum += T1Client.T2042Client[i].R[42];
                        // Car expenses," Other expenses "
                    }
                } // for i
                for (int i = T1Client.T2121Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T2121Client[i].B[1] == 1)
                    {
                        tmpSum += T1Client.T2121Client[i].R[42];
                        // Car expenses," Other expenses "
                    }
                } // for i
                for (int i = T1Client.T1164Client.CopyCount - 1; i >= 0; i--)
                {
                    // T1164 uses B[0] as its flag here as well, matching CalculateValues.
                    if (T1Client.T1164Client[i].B[0] == 1)
                    {
                        tmpSum += T1Client.T1164Client[i].R[42];
                        // Car expenses," Other expenses "
                    }
                } // for i
                T1Client.VD358[132] = tmpSum;
                // Adds the Other part of the reimbursement totals to the rounded non-eligible sum.
                T1Client.VD358[133] = MathUtil.CDollar(NonEligibleExpenseSum) + AutoReimbursementValues.Other;
                T1Client.VD358[134] = MathUtil.CFindPos(T1Client.VD358[132] - T1Client.VD358[133]);
                #endregion T776S Part 1
                #region T776S Part 2
                if (T1Client.TP59n.B[10] == 1)
                { // (Bank Charges) row (Part E, line 13) of the T776S shows the total eligible amounts for which an ITC can be claimed
                    // Each Part 2 eligible amount from TP59n is paired with a non-eligible amount
                    // built from two T777Details columns plus a prorated third column.
                    T1Client.VD358[135] = T1Client.TP59n[55];
                    // GST/HST- T777.Line61+Line256+(1-(Line250/Line251))*Line255
                    T1Client.VD358[136] = T1Client.T777Details[171] + T1Client.T777Details[170] + MathUtil.CDollar((1M - MathUtil.CSafeDivide(T1Client.T777Details[167], T1Client.T777Details[168])) * T1Client.T777Details[169]);
                    T1Client.VD358[138] = T1Client.TP59n[56];
                    T1Client.VD358[139] = T1Client.T777Details[178] + T1Client.T777Details[177] + MathUtil.CDollar((1M - MathUtil.CSafeDivide(T1Client.T777Details[167], T1Client.T777Details[168])) * T1Client.T777Details[176]);
                    // Workspace
                    T1Client.VD358[147] = T1Client.TP59n[59];
                    // Workspace uses the same proration ratio, applied to the sums of slip columns
                    // 1, 2 and 0 of the work-from-home expense groups.
                    T1Client.VD358[148] = T1Client.T777DetailsWorkHomeExpenses.SumSlips(1) + T1Client.T777DetailsWorkHomeExpenses.SumSlips(2) + MathUtil.CDollar((1M - MathUtil.CSafeDivide(T1Client.T777Details[167], T1Client.T777Details[168])) * T1Client.T777DetailsWorkHomeExpenses.SumSlips(0));
                    if (T1Client.T777DetailsCommissionExpenses.GroupCount > 0)
                    {
                        // S[13] takes the label of the first commission expense group, when one
                        // exists.
                        T1Client.VD358.S[13] = T1Client.T777DetailsCommissionExpenses[0].S[0];
                    }
                }
                else
                {
                    T1Client.VD358.ClearReals(new int[] { 135, 136,
																	138, 139,
																	147, 148});
                }
                T1Client.VD358[137] = MathUtil.CFindPos(T1Client.VD358[135] - T1Client.VD358[136]);
                T1Client.VD358[140] = MathUtil.CFindPos(T1Client.VD358[138] - T1Client.VD358[139]);
                T1Client.VD358[149] = MathUtil.CFindPos(T1Client.VD358[147] - T1Client.VD358[148]);
                // Sums the 17 difference lines filled above. This total feeds VD358[1] and the
                // rebate base.
                T1Client.VD358[150] = T1Client.VD358.NCSum(new int[] { 92, 95, 98, 101, 104, 107, 110, 113, 116, 119, 122, 125, 131, 134, 137, 140, 149});
                tmpSum = 0m;
                // Reset again because the CCA section below uses the same accumulators.
                NonEligibleExpenseSum = 0m;
                for (int i = T1Client.TP59Auto.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.TP59Auto[i].B[1] == 0)
                    {
                        if (T1Client.TP59n.B[10] == 1)
                        {
                            // The CCA auto amounts are scaled with 100 and R[2] through CMulDiv
                            // before CDollar, unlike the raw column values used in the earlier
                            // auto sections.
                            tmpSum = tmpSum + MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[i].R[45], 100, T1Client.TP59Auto[i].R[2]));
                            NonEligibleExpenseSum = NonEligibleExpenseSum + MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[i].R[44], 100, T1Client.TP59Auto[i].R[2]))
                                + (1M - T1Client.TP59Auto[i].R[2] / 100) * MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[i].R[43], 100, T1Client.TP59Auto[i].R[2]));
                        }
                    }
                    else if (T1Client.TP59Auto[i].B[1] == 1 && T1Client.T777.B[1] == 1)
                    {
                        tmpSum = tmpSum + MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[i].R[45], 100, T1Client.TP59Auto[i].R[2]));
                        NonEligibleExpenseSum = NonEligibleExpenseSum + MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[i].R[44], 100, T1Client.TP59Auto[i].R[2]))
                            + (1M - T1Client.TP59Auto[i].R[2] / 100) * MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[i].R[43], 100, T1Client.TP59Auto[i].R[2]));
                    }
                }
                if (T1Client.T777.B[1] == 1)
                {
                    // Adds the TP784[12] share given by T777Details column 125 over column 131,
                    // gated on T777.B[1].
                    tmpSum = tmpSum + MathUtil.CDollar(T1Client.TP784[12] * MathUtil.CSafeDivide(T1Client.T777Details[125], T1Client.T777Details[131]));
                }
                for (int i = T1Client.T2125Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T2125Client[i].B[1] == 1)
                    {
                        // Each flagged business copy adds R[79] together with the
                        // GetCCAOtherAmounts value that CalculateValues subtracted from the same
                        // copy. The OtherAmountsDeductible form must have a copy at index i.
                        tmpSum = tmpSum + T1Client.T2125Client[i].R[79] + GetCCAOtherAmounts(T1Client, T1Client.T2125OtherAmountsDeductible[i]);
                    }
                } // for i
                for (int i = T1Client.T2042Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T2042Client[i].B[1] == 1)
                    {
                        tmpSum = tmpSum + T1Client.T2042Client[i].R[79] + GetCCAOtherAmounts(T1Client, T1Client.T2042OtherAmountsDeductible[i]);
                    }
                } // for i
                for (int i = T1Client.T2121Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T2121Client[i].B[1] == 1)
                    {
                        tmpSum = tmpSum + T1Client.T2121Client[i].R[79] + GetCCAOtherAmounts(T1Client, T1Client.T2121OtherAmountsDeductible[i]);
                    }
                } // for i
                for (int i = T1Client.T1164Client.CopyCount - 1; i >= 0; i--)
                {
                    if (T1Client.T1164Client[i].B[0] == 1)
                    {
                        tmpSum = tmpSum + T1Client.T1164Client[i].R[79] + GetCCAOtherAmounts(T1Client, T1Client.T1164OtherAmountsDeductible[i]);
                    }
                } // for i
                T1Client.VD358[151] = tmpSum;
                // Only the non-eligible total is rounded here. The eligible total is stored as
                // accumulated.
                T1Client.VD358[152] = MathUtil.CDollar(NonEligibleExpenseSum);
                T1Client.VD358[153] = MathUtil.CFindPos(T1Client.VD358[151] - T1Client.VD358[152]);
                // The rebate base VD358[3] combines TP1OtherCredits[49] with the total of the
                // difference lines.
                T1Client.VD358[59] = T1Client.TP1OtherCredits[49];
                T1Client.VD358[1] = T1Client.VD358[150];
                T1Client.VD358[3] = T1Client.VD358[59] + T1Client.VD358[1];
                T1Client.VD358[70] = TaxConstants.VD358RebateFactor;
                // Example: a base of 1000 and the rebate factor constant give CDollar(1000 ×
                // factor) in VD358[79].
                T1Client.VD358[79] = MathUtil.CDollar(T1Client.VD358[3] * T1Client.VD358[70]);
                T1Client.VD358[4] = T1Client.VD358[153];
                T1Client.VD358[71] = T1Client.VD358[70];
                // The CCA line VD358[4] is multiplied by the same factor, copied into VD358[71],
                // without a CDollar call.
                T1Client.VD358[72] = T1Client.VD358[4] * T1Client.VD358[71];
                if (T1Client.T1Info.B[28] == 0 && T1Client.T1.B[6] == 6) // identify filers in QC and at least single selected
                {
                    // The final amount is the sum of both rebate parts. It is forced to 0 when
                    // either condition fails.
                    T1Client.VD358[12] = T1Client.VD358[79] + T1Client.VD358[72];
                }
                else
                {
                    T1Client.VD358[12] = 0;
                }
                #endregion

            }




        }

        /// <summary>
        /// Bilingual list of provinces
        /// </summary>
        public struct BilingualProvList
        {
            /// <summary>
            /// The three names are public fields and can be changed after construction. Copies of
            /// the struct are independent.
            /// </summary>
            public string FullName;
            public string FrenchName;
            public string Abbrev;


            /// <summary>
            /// The arguments fill the fields in order: English name, French name, abbreviation.
            /// </summary>
            public BilingualProvList(string fullName, string frenchName, string abbrev)
            {
                this.FullName = fullName;
                this.FrenchName = frenchName;
                this.Abbrev = abbrev;
            }
        }
        #endregion helpers

        /// <summary>
        /// Base used for calculation errors
        /// </summary>
        public class ECalcError : Exception
        {
            /// <summary>
            /// Both constructors only pass their arguments to Exception. No calculation-specific
            /// data is stored.
            /// </summary>
            public ECalcError(string message) : base(message)
            {
            }

            public ECalcError(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Explicit values 0 and 1, so stored integers convert directly to these members.
        /// </summary>
        public enum TRL1BusinessType
        {
            rlbtBusiness = 0,
            rlbtCommission = 1
        }

        public enum TRL15BusinessCode
        {
            /// <summary>
            /// Explicit values 0 to 10 are the stored numbers. The codes in the trailing comments
            /// are separate and do not follow the enum values.
            /// </summary>
            bcNA = 0,               //Code 9936
            bc13Business = 1,       //Code 1013 - Self employed for one person 
            bc14AFarming = 2,       //Code 1014
            bc14PFishing = 3,       //Code 1414
            bc15Professional = 4,   //Code 1015
            bc16Commissions = 5,    //Code 1016
            bc134LimitedPartnershipBusiness = 6, //Code 1314
            bc136Rental = 7,	    //Code 1316
            bc154Other = 8,         //Code 1351
            bc134LimitedPartnershipFarming = 9,
            bc134LimitedPartnershipFishing = 10
        }

        //Struct to save the code with its value
        public struct TTP1Code
        {
            /// <summary>
            /// Pairs an integer code with its amount. The constructor sets both fields.
            /// </summary>
            public int Code;
            public decimal Value;

            public TTP1Code(int code, decimal value)
            {
                this.Code = code;
                this.Value = value;
            }
        }

        //Struct used to store CCA(Automobile) amounts
        public struct BusAutoCCAAmounts
        {
            /// <summary>
            /// Five independent amounts with no computed relation between them. The constructor
            /// takes them in this field order.
            /// </summary>
            public decimal NoTaxAmount;
            public decimal GSTAmount;
            public decimal HSTAmount;
            public decimal TotalGSTAmount;
            public decimal TotalHSTAmount;

            public BusAutoCCAAmounts(decimal noTaxAmount, decimal gstAmount, decimal hstAmount, decimal totalGSTAmount, decimal totalHSTAmount)
            {
                this.NoTaxAmount = noTaxAmount;
                this.GSTAmount = gstAmount;
                this.HSTAmount = hstAmount;
                this.TotalGSTAmount = totalGSTAmount;
                this.TotalHSTAmount = totalHSTAmount;
            }
        }

        public enum TDependantType
        {
            /// <summary>
            /// No explicit values are given, so each member's value is its position, starting at 0.
            /// </summary>
            dtUnknown,          //0   none
            dtSon,              //1   Child
            dtDaughter,         //2   Child
            dtNotUsed2,         //3   Child
            dtGrandparent,      //4   a Parent or grandparent
            dtGrandchild,       //5   a Child of my child.
            dtBrother,          //6   Sibling
            dtSister,           //7   Sibling
            dtAunt,             //8   Parent's Sibling
            dtUncle,            //9   Parent's Sibling
            dtNephew,           //10  Sibling's Child
            dtNiece,            //11  Sibling's Child
            dtNotUsed,          //12  none
            dtFather,           //13  Parent
            dtMother,           //14  Parent
            dtGrandFather,      //15  Grandparent
            dtGrandMother,      //16  Grandparent
            dtGreataunt,        //17  Grandparent's Sibling
            dtGreatuncle,       //18  Grandparent's Sibling
            dtSonInLaw,         //19  Spouse's Child.
            dtDaughterInLaw     //20  Spouse's Child.
        }

        public enum TExpenseType
        {
            /// <summary>
            /// Explicit values 0 to 2.
            /// </summary>
            etGST = 0,
            etHST = 1,
            etNonEligible = 2
        }

        public enum TBusinessType
        {
            /// <summary>
            /// Explicit values 0 to 14. The limited-partnership members carry distinct numbers
            /// rather than their name suffixes.
            /// </summary>
            btNA = 0,
            btRental = 1,
            btOther = 2,
            btBusiness = 3,
            btProfessional = 4,
            btCommission = 5,
            btFarming = 6,
            btFishing = 7,
            btLimited1220 = 8,
            btLimited1221 = 9,
            btLimited1223 = 10,
            btLimited1225 = 11,
            btLimited1226 = 12,
            btLimited1227 = 13,
            btLimited1229 = 14
        }

        public enum TRL1QCStatementType
        {
            /// <summary>
            /// Explicit values 0 to 3, with 0 for the not-applicable case.
            /// </summary>
            rlqstNA = 0,
            rlqstBusiness = 1,
            rlqstCommission = 2,
            rlqstProfessional = 3
        }

        public enum TNISATableType
        {
            nttQualifying,     //0 Qualifying Arrangement
            nttNonQualifying,   //1 Non-Qualifying Arrangement
            /// <summary>
            /// Implicitly 2, following the two members above it.
            /// </summary>
            nttSDRM
        }

        /// <summary>
        /// Sales tax rate change for a province
        /// </summary>
        public struct TSalesTax
        {
            /// <summary>
            /// Describes a rate change by province, change date, and the rates before and after it.
            /// </summary>
            public T1Province Province;
            public TDateTime DateOfChange;
            public decimal OldRate;
            public decimal NewRate;
            public TSalesTax(T1Province province, TDateTime dateOfChange, decimal oldRate, decimal newRate)
            {
                this.Province = province;
                this.DateOfChange = dateOfChange;
                this.OldRate = oldRate;
                this.NewRate = newRate;
            }
        }

        /// <summary>
        /// Province/DateTime/GST Rates Tables
        /// </summary>
        public struct Record_2
        {
            /// <summary>
            /// Has the same fields and constructor shape as TSalesTax, but is a separate type, so
            /// values do not convert between them.
            /// </summary>
            public T1Province Province;
            public TDateTime DateOfChange;
            public decimal OldRate;
            public decimal NewRate;
            public Record_2(T1Province province, TDateTime dateOfChange, decimal oldRate, decimal newRate)
            {
                this.Province = province;
                this.DateOfChange = dateOfChange;
                this.OldRate = oldRate;
                this.NewRate = newRate;
            }
        }


        /// <summary>
        /// Invoice Number along with FormId. Ex: id="123" Remark="2012-10-25_001_123"
        /// DateTime as: yyyy-mm-dd, Sequence (3 digitds) and FormId is AgDNumber/ClientNumber
        /// </summary>
        public struct TFormInvoice
        {
            /// <summary>
            /// The form identifier is an int here, while TSlipInvoice stores it as a string.
            /// </summary>
            public int invoiceNumber;
            public int formId;

            public TFormInvoice(int invoiceNumber, int formId)
            {
                this.invoiceNumber = invoiceNumber;
                this.formId = formId;
            }
        }

        /// <summary>
        /// Invoice Number along with formID. Ex: id="123" Remark="2012-10-25_001_T4_123"
        /// DateTime as: yyyy-mm-dd, Sequence (3 digits), Slip id and Client Number
        /// </summary>
        public struct TSlipInvoice
        {
            public int invoiceNumber;
            /// <summary>
            /// Stored as a string, so a slip identifier and a client number can be held together.
            /// </summary>
            public string formId;

            public TSlipInvoice(int invoiceNumber, string formId)
            {
                this.invoiceNumber = invoiceNumber;
                this.formId = formId;
            }
        }

        public enum TBudgetPeriod
        {
            /// <summary>
            /// Values follow declaration order, so dtPeriod2 is 0, dtPeriod1 is 1, dtPeriod3 is 2
            /// and dtAll is 3.
            /// </summary>
            dtPeriod2,
            dtPeriod1,
            dtPeriod3,
            dtAll
        }

        /// <summary>
        /// A binary writer that passes String.Empty to its base and keeps a group combination used
        /// to filter links during writing.
        /// </summary>
        private class TCopyFormWriter: GPBinaryWriter, IGPGroupWriter
        {
            /// <summary>
            /// Held by reference, so later changes to the caller's list affect filtering.
            /// </summary>
            IList<TPrimativeGroup> groupCombination;

            public TCopyFormWriter(Stream stream, IList<TPrimativeGroup> aGroupCombination) : base (stream, String.Empty)
            {
                this.groupCombination = aGroupCombination;
            }

            /// <summary>
            /// The new modifier hides the base class method. A call made through a
            /// GPBinaryWriter-typed reference reaches the base version instead of this filter.
            /// </summary>
            new public ILinkCollection PersistLinks(ILinkCollection aLinkCollection)
            {
                // Stays null unless a group matches, so null input, an empty collection, or no
                // matches all return null rather than an empty collection.
                ILinkCollection rLinkCollection = null;
                if (aLinkCollection != null)
                {
                    for (int i = 0; i < aLinkCollection.Count; i++)
                    {
                        IPrimativeGroup group = aLinkCollection[i];
                        // Each link is checked against the whole combination, so the cost grows
                        // with the product of the two counts.
                        if (IsInCombination(group, this.groupCombination))
                        {
                            if (rLinkCollection == null)
                            {
                                rLinkCollection = new TLinkCollection();
                            }
                            rLinkCollection.Add(group);
                        }
                    }
                }
                return rLinkCollection;
            }

            public static bool IsInCombination(IPrimativeGroup aGroup, IEnumerable<TPrimativeGroup> aGroupCombination)
            {
                // Two groups match when client number, group ID and copy number are all equal. An
                // empty combination makes every check return false.
                return aGroupCombination.Any(group => 
                {   
                    return group.LinkID.ClientNumber == aGroup.LinkID.ClientNumber 
                        && group.LinkID.GroupID == aGroup.LinkID.GroupID 
                        && group.LinkID.CopyNo == aGroup.LinkID.CopyNo;
                });
            }
        }

        public enum TBusinessIncomeSet2
        {
            /// <summary>
            /// Member values are 0 to 4 in the same order as TBusinessIncomeType.
            /// </summary>
            biBusiness,
            biCommission,
            biProfessional,
            biFarming,
            biFishing
        }

        public enum TBusinessFormType
        {
           /// <summary>
           /// Values follow declaration order, from 0 for btT2125 to 4 for btT776.
           /// </summary>
           btT2125,
           btT2121,
           btT2042,
           btT1164,
           btT776
        }

        public struct TBusinessIncomeSet
        {
            /// <summary>
            /// A default-constructed struct leaves this list null. Only the params constructor
            /// creates it.
            /// </summary>
            public List<TBusinessIncomeType> incomes;

            public TBusinessIncomeSet(params TBusinessIncomeType[] businessIncomeList)
            {
                // The list is a new copy of the argument array, so later changes to the array do
                // not affect it.
                this.incomes = new List<TBusinessIncomeType>(businessIncomeList);
            }
        }
        //Business Income Types and Forms
        public enum TBusinessIncomeType
        {
            /// <summary>
            /// Values 0 to 4 follow declaration order, matching the numbers in the comments.
            /// </summary>
            biBusiness,         //0_T2125
            biCommission,		//1_T2121
            biProfessional,		//2_T2042
            biFarming,		    //3_T1164
            biFishing		    //4_T776
        }


        /// <summary>
        /// Based on http://www.cra-arc.gc.ca/formspubs/t1-110/t1-110-08e.pdf page 29
        /// </summary>
        public enum TLeaseExpenseDailyMaximums
        {
            /// <summary>
            /// Values follow declaration order, from 0 for leBefore1997 to 4 for leIn2001.
            /// </summary>
            leBefore1997,
            leIn1997,
            leIn1998or1999,
            leIn2000,
            leIn2001
        }
    }
}
