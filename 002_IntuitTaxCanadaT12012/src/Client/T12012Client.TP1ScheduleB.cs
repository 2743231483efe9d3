/*
 * Computes the TP1OtherCredits fields 62–75 with their TP1OtherCreditsFinancialCompensation rows,
 * and the TP1ScheduleB income, age, pension, medical and section E fields, for a client and an
 * optional spouse. Neither public calc does anything unless TP1Calc.B[2] is positive.
 * CalcTP1OtherCreditsLine466 groups the monthly rows of TP1ScheduleJExpensesTable by expense. It
 * puts the first group in fixed fields and the later groups in expanding rows through
 * CalcTP1OtherCreditsFinancialCompensation, then trims leftover rows with
 * TP1OtherFinancialCompensationCleanup. CalcScheduleB must run CalcScheduleB_TP1BPartBValidDep
 * before it tests T1Dependant.B[3], because that helper sets the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;


namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Calc Methods
                /// <summary>
                /// Runs only when T1Info[3] is before Age70BirthDate, TP1ScheduleJ[24] is positive
                /// and RL19[4] is positive. The first run of equal monthly expenses goes into
                /// TP1OtherCredits 62–73. Each later run with a different positive expense becomes
                /// one compensation row, and every row is capped by the months still left. For
                /// example, RL19[4]=1000 and TP1ScheduleJ[160]=2400 give a monthly deduction [63]
                /// of 200 and a net [64] of 800.
                /// </summary>
                public static void CalcTP1OtherCreditsLine466(T12012Client T1Client)
                {
                    // When this flag is zero, every field here keeps its old value, including [74]
                    // and [75].
                    if (T1Client.TP1Calc.B[2] > 0)
                    {
                        if (T1Client.T1Info[3] < TaxConstants.Age70BirthDate && T1Client.TP1ScheduleJ[24] > 0 && T1Client.RL19[4] > 0)
                        {
                            // Month budget shared by the fixed line and the compensation rows. A
                            // zero or empty RL19[5] leaves the full 12 months.
                            decimal months = 12;
                            if (T1Client.RL19[5] > 0)
                            {
                                // A date before the tax year allows no months. A date on or after
                                // the day before the next tax year allows all 12.
                                if (T1Client.RL19[5] < TaxConstants.StartOfTaxYear)
                                {
                                    months = 0;
                                }
                                else
                                {
                                    if (T1Client.RL19[5] >= TaxConstants.StartofNextTaxYear - 1)
                                    {
                                        months = 12;
                                    }
                                    else
                                    {
                                        // Adding one day before FindMonth makes a date on the last
                                        // day of a month count that month as complete. For
                                        // example, 31 March plus one day is 1 April, month 4, so
                                        // months is 3, while 15 March gives 2.
                                        months = MathUtil.FindMonth(T1Client.RL19[5] + 1) - 1;
                                    }
                                }
                            }
                            // Growing the table to 13 groups gives the grouping loop rows 1
                            // through 12. Row 0 is never read.
                            if (T1Client.TP1ScheduleJExpensesTable.GroupCount < 13)
                            {
                                T1Client.TP1ScheduleJExpensesTable.GroupCount = 13;
                            }
                            // Only consecutive rows with the same column-7 value merge into one
                            // group. For example, rows 1–4 at 500 and rows 5–12 at 600 give
                            // {500,4} and {600,8}. A value that comes back later starts a new
                            // group.
                            List<TP1JExpenseGroup> expenseGroupList = new List<TP1JExpenseGroup>();
                            TP1JExpenseGroup expenseGroup = new TP1JExpenseGroup
                            {
                                Expense = T1Client.TP1ScheduleJExpensesTable[1][7],
                                Months = 1
                            };
                            for (int fx = 2; fx < T1Client.TP1ScheduleJExpensesTable.GroupCount; fx++)
                            {
                                if (expenseGroup.Expense == T1Client.TP1ScheduleJExpensesTable[fx][7])
                                {
                                    expenseGroup.Months += 1;
                                }
                                else
                                {
                                    expenseGroupList.Add(expenseGroup);
                                    expenseGroup = new TP1JExpenseGroup
                                    {
                                        Expense = T1Client.TP1ScheduleJExpensesTable[fx][7],
                                        Months = 1
                                    };
                                }
                            }
                            // The loop only adds a group when the value changes, so the last run
                            // must be added here. The list therefore always holds at least one
                            // group.
                            expenseGroupList.Add(expenseGroup);
                            TP1JExpenseGroup groupWithExpense = expenseGroupList.First();
                            // True when any group, not only the first, has a zero expense. This
                            // chooses between the per-group rows and the single TP1ScheduleJ[126]
                            // row below.
                            bool expenseIsZero = expenseGroupList.Where(expense => expense.Expense == 0).Count() > 0;

                            T1Client.TP1OtherCredits[62] = T1Client.RL19[4];
                            // Fields 63 and 68 both hold one twelfth of TP1ScheduleJ[160], rounded
                            // by CDollar. CSafeDivide is used for the division.
                            StructUtil.Assign2Values(T1Client.TP1OtherCredits, 63, T1Client.TP1OtherCredits, 68, MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP1ScheduleJ[160], TaxConstants.MonthsInAYear)));
                            T1Client.TP1OtherCredits[64] = MathUtil.CFindPos(T1Client.TP1OtherCredits[62] - T1Client.TP1OtherCredits[63]);
                            // TP1ScheduleJ[125] is added when no group is zero, or when the first
                            // group itself is zero. In that second case [65] is just
                            // TP1ScheduleJ[125].
                            T1Client.TP1OtherCredits[65] = groupWithExpense.Expense + (!expenseIsZero || groupWithExpense.Expense == 0 ? T1Client.TP1ScheduleJ[125] : 0);
                            T1Client.TP1OtherCredits[66] = TaxConstants.TP1OtherCreditsFinancialCompPercentage;
                            T1Client.TP1OtherCredits[67] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1OtherCredits[65], T1Client.TP1OtherCredits[66], 100));
                            // Worked chain: if [67] comes to 150 against [68]=200, [69] is 0. [70]
                            // then stays at [64]'s 800, because CFindPos floors every difference
                            // at zero.
                            T1Client.TP1OtherCredits[69] = MathUtil.CFindPos(T1Client.TP1OtherCredits[67] - T1Client.TP1OtherCredits[68]);
                            T1Client.TP1OtherCredits[70] = MathUtil.CFindPos(T1Client.TP1OtherCredits[64] - T1Client.TP1OtherCredits[69]);
                            // With a zero first expense, the month count comes from
                            // TP1ScheduleJ[127] instead of the group length. For example, months
                            // 12 and a first group of 4 give [71]=4, which leaves 8 for the rows
                            // below.
                            T1Client.TP1OtherCredits[71] = MathUtil.CFindMin(months, (groupWithExpense.Expense == 0 ? T1Client.TP1ScheduleJ[127] : groupWithExpense.Months));
                            months = MathUtil.CFindPos(months - T1Client.TP1OtherCredits[71]);
                            // Fields 72 and 73 both receive the monthly net times the months. For
                            // example, 800 × 4 = 3200.
                            StructUtil.Assign2Values(T1Client.TP1OtherCredits, 72, T1Client.TP1OtherCredits, 73, MathUtil.CDollar(T1Client.TP1OtherCredits[70] * T1Client.TP1OtherCredits[71]));

                            // Next compensation row to fill. Rows from this index onward are
                            // cleared or removed by the cleanup call.
                            int fci = 0;
                            if (!expenseIsZero)
                            {
                                foreach (TP1JExpenseGroup exGroup in expenseGroupList)
                                {
                                    // Groups whose expense equals the first group's are skipped
                                    // even when they are not next to it. Once the month budget
                                    // reaches zero, no more rows are filled.
                                    if (exGroup.Expense > 0 && exGroup.Expense != groupWithExpense.Expense && months > 0)
                                    {
                                        T1Client.TP1OtherCreditsFinancialCompensation.CheckGroup(fci);
                                        CalcTP1OtherCreditsFinancialCompensation(T1Client, T1Client.TP1OtherCreditsFinancialCompensation[fci], exGroup.Expense, MathUtil.CFindMin(months, exGroup.Months));
                                        months = MathUtil.CFindPos(months - exGroup.Months);
                                        fci++;
                                    }
                                }
                            }
                            else if (groupWithExpense.Expense == 0 && months > 0)
                            {
                                // CheckGroup is called before indexing so that row fci can be
                                // written.
                                T1Client.TP1OtherCreditsFinancialCompensation.CheckGroup(fci);
                                // This single row uses TP1ScheduleJ[126] as its cost and is capped
                                // at TP1ScheduleJ[128] months.
                                CalcTP1OtherCreditsFinancialCompensation(T1Client, T1Client.TP1OtherCreditsFinancialCompensation[fci], T1Client.TP1ScheduleJ[126],
                                    MathUtil.CFindMin(months, T1Client.TP1ScheduleJ[128]));
                                months = MathUtil.CFindPos(months - T1Client.TP1ScheduleJ[128]);
                                fci++;
                            }
                            // Removes or resets any rows from fci onward that an earlier, longer
                            // run had left.
                            TP1OtherFinancialCompensationCleanup(T1Client, fci);
                            // When the rows plus [71] cover fewer than 12 months, one zeroed row
                            // is appended. The test on the last row's months is zero after such a
                            // row exists, so repeated runs do not stack more blank rows.
                            if (T1Client.TP1OtherCreditsFinancialCompensation.SumSlips(7) + T1Client.TP1OtherCredits[71] < 12 &&
                                (T1Client.TP1OtherCreditsFinancialCompensation.GroupCount == 0 || T1Client.TP1OtherCreditsFinancialCompensation[T1Client.TP1OtherCreditsFinancialCompensation.GroupCount - 1][7] > 0))
                            {
                                int global = T1Client.TP1OtherCreditsFinancialCompensation.AddGroup();
                                CalcTP1OtherCreditsFinancialCompensation(T1Client, T1Client.TP1OtherCreditsFinancialCompensation[global], 0, 0);
                            }
                        }
                        else
                        {
                            // Field 71 is not in this list, so it keeps its last value when the
                            // eligibility test fails.
                            T1Client.TP1OtherCredits.ClearReals(62, 63, 64, 65, 66, 67, 68, 69, 70, 72, 73);
                            TP1OtherFinancialCompensationCleanup(T1Client, 0);
                        }
                        // Totals column 8, the dollar result, across all compensation rows. Field
                        // 75 then combines it with field 73.
                        T1Client.TP1OtherCredits[74] = T1Client.TP1OtherCreditsFinancialCompensation.SumSlips(8);
                        T1Client.TP1OtherCredits[75] = T1Client.TP1OtherCredits.Sum(73, 74);
                    }
                }

                /// <summary>
                /// Starting at expenseGroupIndex, clears computed fields 0–8 of each row. A row is
                /// kept only if some field carries FlagForce or holds a positive value. A kept row
                /// is recomputed with zero cost and zero months.
                /// </summary>
                private static void TP1OtherFinancialCompensationCleanup(T12012Client T1Client, int expenseGroupIndex)
                {
                    // GroupCount is read again on each pass because deletions shrink the table.
                    while (expenseGroupIndex < T1Client.TP1OtherCreditsFinancialCompensation.GroupCount)
                    {
                        TExpandingGroupRow expense = T1Client.TP1OtherCreditsFinancialCompensation[expenseGroupIndex];
                        expense.ClearReals(0, 1, 2, 3, 4, 5, 6, 7, 8);
                        bool reals = false;
                        for (int i = 0; i < expense.RealCount; i++)
                        {
                            // RF holds each field's flags and R its value. The check covers every
                            // field of the row, not only 0–8.
                            reals = reals || ((expense.RF[i] & FieldFlags.FlagForce) == FieldFlags.FlagForce) || expense.R[i] > 0;
                        }
                        if (!reals)
                        {
                            // The index is not advanced after a delete, so the row that now sits
                            // at this index is examined next.
                            T1Client.TP1OtherCreditsFinancialCompensation.DeleteGroup(expenseGroupIndex);
                        }
                        else
                        {
                            CalcTP1OtherCreditsFinancialCompensation(T1Client, expense, 0, 0);
                            expenseGroupIndex++;
                        }
                    }
                }
                /// <summary>
                /// Fills one compensation row with the same steps as TP1OtherCredits 64–73, using
                /// that line's net amount [64] and monthly deduction [63]. With zero cost and zero
                /// months, [3] and [5] are 0, [6] equals [0], and [8] is 0.
                /// </summary>
                private static void CalcTP1OtherCreditsFinancialCompensation(T12012Client T1Client, TSingleGroup FinancialCompGroup, decimal costServices, decimal numberMonths)
                {
                    FinancialCompGroup[0] = T1Client.TP1OtherCredits[64];
                    FinancialCompGroup[1] = costServices;
                    FinancialCompGroup[2] = TaxConstants.TP1OtherCreditsFinancialCompPercentage;
                    FinancialCompGroup[3] = MathUtil.CDollar(MathUtil.CMulDiv(FinancialCompGroup[1], FinancialCompGroup[2], 100));
                    FinancialCompGroup[4] = T1Client.TP1OtherCredits[63];
                    // Floors at zero, so a cost share below the monthly deduction leaves the full
                    // net in [6].
                    FinancialCompGroup[5] = MathUtil.CFindPos(FinancialCompGroup[3] - FinancialCompGroup[4]);
                    FinancialCompGroup[6] = MathUtil.CFindPos(FinancialCompGroup[0] - FinancialCompGroup[5]);
                    FinancialCompGroup[7] = numberMonths;
                    FinancialCompGroup[8] = MathUtil.CDollar(FinancialCompGroup[6] * FinancialCompGroup[7]);
                }
                /// <summary>
                /// Returns the reduced single-parent amount for dependants that IsDependantChild
                /// accepts, are 18 or older at the end of the tax year, and have field 25 set.
                /// T1Dependant.B[3] is set to 1 only when no such dependant is under 18 and the
                /// amount is positive. The returned value can still be nonzero when B[3] is 0, so
                /// callers must check the flag.
                /// </summary>
                public static decimal CalcScheduleB_TP1BPartBValidDep(T12012Client T1Client)
                {
                    decimal oFTB = 0;
                    int i;
                    decimal yob;
                    TSingleGroup dependantrow;
                    bool childfound = false;

                    for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
                    {
                        dependantrow = T1Client.T1DependantTable[i];

                        // Once a child under 18 is found, the remaining dependants are skipped,
                        // but a value already set in oFTB stays.
                        if (!childfound && IsDependantChild(dependantrow))
                        {
                            // Despite the variable's name, the value is an age computed at
                            // EndOfTaxYear from the birth date in field 1.
                            yob = MathUtil.FindAge(TaxConstants.EndOfTaxYear, dependantrow[1], 0);
                            if (yob < 18)
                            {
                                childfound = true;
                            }
                            else
                            {
                                //dependant is not eligable
                                if (dependantrow[25] > 0)
                                {
                                    // For a dependant exactly 18 born before December, the amount
                                    // is cut by the birth month's number of monthly amounts. For
                                    // example, an April birth removes 4 ×
                                    // TP1ScheduleBSingleParentMonthlyAmount.
                                    if (yob == 18 && MathUtil.FindMonth(dependantrow[1]) < 12)
                                    {
                                        decimal reduceamt = MathUtil.FindMonth(dependantrow[1]) * TaxConstants.TP1ScheduleBSingleParentMonthlyAmount;
                                        // The first qualifying dependant always sets oFTB. After
                                        // that, the reduction is compared with the amount already
                                        // stored in oFTB.
                                        if (oFTB == 0 || reduceamt < oFTB)
                                        {
                                            oFTB = TaxConstants.TP1ScheduleBSingleParentAmount - reduceamt;
                                        }
                                    }
                                    else
                                    {
                                        // A full amount is only stored when nothing has been set
                                        // yet. It never replaces a reduced amount.
                                        if (oFTB == 0)
                                        {
                                            oFTB = TaxConstants.TP1ScheduleBSingleParentAmount;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    T1Client.T1Dependant.B[3] = Convert.ToByte(!childfound && oFTB > 0);
                    return oFTB;
                }

                
                public static void CalcScheduleB(T12012Client T1Client, T12012Client T1Spouse, bool Taxpayer)
                {
                    if (T1Client.TP1Calc.B[2] > 0)
                    {
                        // start TP1B calcs
                        T1Client.TP1ScheduleB[0] = T1Client.TP1[68] + T1Client.Bankrupt[30];
                        // A B[4] value of 2 is the married or common-law case, as in the other
                        // tests below.
                        if (T1Client.TP1.B[4] == 2)
                        {// Married or Common
                            if (T1Spouse != null)
                            {
                                T1Client.TP1ScheduleB[1] = T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
                            }
                            else
                            {
                                // With no spouse return, T1Info[8] supplies the spouse's figure.
                                T1Client.TP1ScheduleB[1] = T1Client.T1Info[8];
                            }
                        }
                        else
                        {
                            T1Client.TP1ScheduleB[1] = 0m;
                        }
                        // When T1Info fields 5 or 6 are nonzero for either person, [2] uses NCSum
                        // of [0] and [1] plus T1Info 9 and 11. Otherwise it is the plain Sum of
                        // [0] and [1].
                        if (T1Spouse != null) { if (T1Client.T1Info.NCSum(5, 6) > 0 || T1Spouse.T1Info.NCSum(5, 6) > 0) { T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.NCSum(0, 1) + T1Client.T1Info.NCSum(9, 11); } else { T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.Sum(0, 1); } }
                        else if (T1Client.T1Info.NCSum(5, 6) > 0) { T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.NCSum(0, 1) + T1Client.T1Info.NCSum(9, 11); }
                        else { T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.Sum(0, 1); }
                           
                        T1Client.TP1ScheduleB[3] = TaxConstants.TP1ScheduleBFamilyIncomeBasicReduction;
                        // Fields 4 and 11 both get the excess over [3], floored at zero. When [2]
                        // is below [3], both are 0.
                        StructUtil.Assign2Values(T1Client.TP1ScheduleB, 4, T1Client.TP1ScheduleB, 11, MathUtil.CFindPos(T1Client.TP1ScheduleB[2] - T1Client.TP1ScheduleB[3]));
                         

                        
                        T1Client.TP1ScheduleB[53] = T1Client.TP1OtherIncome[9] + T1Client.TP1[216] + T1Client.Bankrupt[32];
                        T1Client.TP1ScheduleB[55] = MathUtil.CFindMin(T1Client.T4RIFSummary[7], T1Client.T1RRSPDeduction[5]) + T1Client.T1OtherDed[10];
                        T1Client.TP1ScheduleB.R[59] = MathUtil.CDollar(T1Client.TP1OtherDed.NCSum(36, 37, 63) + T1Client.TP1ForeignSummary.R[11] + T1Client.Bankrupt.R[33]);
                        T1Client.TP1ScheduleB[70] = T1Client.TP1OtherDed[117];
                        T1Client.TP1ScheduleB.R[61] = MathUtil.CDollar(T1Client.TP1ScheduleB.NCSum(55, 57, 59, 70));
                        // The client's pension amount is [53] less the deductions totalled in
                        // [61], floored at zero and capped at TP1LimitPensionIncome.
                        T1Client.TP1ScheduleB[67] = MathUtil.CFindMin(TaxConstants.TP1LimitPensionIncome, MathUtil.CFindPos(T1Client.TP1ScheduleB[53] - T1Client.TP1ScheduleB[61]));
                        // 3rd party change for Spouse benefit per spouse
                        if (T1Client.TP1.B[4] == 2)
                        {
                            if (T1Spouse != null)
                            {
                                // The masks keep the existing flags of 54, 56 and 60 and add
                                // FlagCalculated, since their values come from the spouse return.
                                T1Client.TP1ScheduleB.AndOrRFList(new int[] { 54, 56, 60 }, ~default(FieldFlags), FieldFlags.FlagCalculated);
                                T1Client.TP1ScheduleB[54] = T1Spouse.TP1OtherIncome[9] + T1Spouse.TP1[216] + T1Spouse.Bankrupt[32];
                                T1Client.TP1ScheduleB[56] = MathUtil.CFindMin(T1Spouse.T4RIFSummary[7], T1Spouse.T1RRSPDeduction[5]) + T1Spouse.T1OtherDed[10];
                                T1Client.TP1ScheduleB.R[60] = MathUtil.CDollar(T1Spouse.TP1OtherDed.NCSum(36, 37, 63) + T1Spouse.TP1ForeignSummary.R[11] + T1Spouse.Bankrupt.R[33]);
                                T1Client.TP1ScheduleB[71] = T1Spouse.TP1OtherDed[117];
                            }
                            else
                            {
                                // With no spouse return, FlagForce and FlagCalculated are cleared
                                // on 54, 56 and 60 so that any entered values stay. Only [71] is
                                // zeroed.
                                T1Client.TP1ScheduleB.AndOrRFList(new int[] { 54, 56, 60 }, ~(FieldFlags.FlagForce | FieldFlags.FlagCalculated), default(FieldFlags));
                                T1Client.TP1ScheduleB[71] = 0;
                            }
                        }
                        else
                        {
                            T1Client.TP1ScheduleB.AndOrRFList(new int[] { 54, 56, 60 }, ~default(FieldFlags), FieldFlags.FlagCalculated);
                            // For a single client the spouse pension inputs are marked calculated
                            // and cleared, so [62] and [68] come out zero.
                            T1Client.TP1ScheduleB.ClearReals(54, 56, 60);
                        }

                        T1Client.TP1ScheduleB.R[62] = MathUtil.CDollar(T1Client.TP1ScheduleB.NCSum(56, 58, 60, 71));
                        T1Client.TP1ScheduleB[68] = MathUtil.CFindMin(TaxConstants.TP1LimitPensionIncome, MathUtil.CFindPos(T1Client.TP1ScheduleB[54] - T1Client.TP1ScheduleB[62]));

                        // SS change 053
                        if (T1Client.T1Info.B[20] == 1) { T1Client.TP1ScheduleB[5] = TaxConstants.TP1ScheduleABaseAmountForLivingAloneOrWithDependants; } // Was hard coded 10824
                        else { T1Client.TP1ScheduleB[5] = 0; }

                        decimal oFTB = CalcScheduleB_TP1BPartBValidDep(T1Client);

                        // All three flags must be 1, and B[3] was set by the helper call just
                        // above. Otherwise [69] is 0 even when oFTB is positive.
                        if (T1Client.T1Info.B[20] == 1 && T1Client.T1Dependant.B[1] == 1 && T1Client.T1Dependant.B[3] == 1) T1Client.TP1ScheduleB[69] = oFTB;
                        else T1Client.TP1ScheduleB[69] = 0;

                        if (T1Client.T1Calc[0] > 64)
                        {
                            // The age amount needs T1Calc[0] above 64. It also needs T1[6] to be
                            // zero, or FindAge from T1[6] and T1[5] to be above 64.
                            if (T1Client.T1[6] == 0 || MathUtil.FindAge(T1Client.T1[6], T1Client.T1[5], 21) > 64)
                            {
                                T1Client.TP1ScheduleB[6] = TaxConstants.TP1AgeAmount;
                            }
                            else
                            {
                                T1Client.TP1ScheduleB[6] = 0;
                            }
                        }
                        else
                        {
                            T1Client.TP1ScheduleB[6] = 0;
                        }
                        if (T1Client.T1Calc[1] > 64)
                        {
                            if (T1Client.TP1.B[4] == 2)
                            {
                                // The spouse test follows the client's, using T1Info[12] and
                                // T1Info[1], and only applies in the married case.
                                if (T1Client.T1Info[12] == 0 || MathUtil.FindAge(T1Client.T1Info[12], T1Client.T1Info[1], 21) > 64)
                                {
                                    T1Client.TP1ScheduleB[7] = TaxConstants.TP1AgeAmount;
                                }
                                else { T1Client.TP1ScheduleB[7] = 0; }
                            }
                            else { T1Client.TP1ScheduleB[7] = 0; }
                        }
                        else { T1Client.TP1ScheduleB[7] = 0; }
                        T1Client.TP1ScheduleB[8] = T1Client.TP1ScheduleB[67];
                        T1Client.TP1ScheduleB[9] = T1Client.TP1ScheduleB[68];
                        T1Client.TP1ScheduleB[10] = T1Client.TP1ScheduleB.NCSum(5, 6, 7, 8, 9, 69);
                        // The reduction is 15% of [11]. For example, [11]=10000 gives [12]=1500,
                        // so [10]=12000 gives [13]=10500.
                        T1Client.TP1ScheduleB[12] = MathUtil.CDollar(T1Client.TP1ScheduleB[11] * 0.15m);
                        T1Client.TP1ScheduleB[13] = MathUtil.CFindPos(T1Client.TP1ScheduleB[10] - T1Client.TP1ScheduleB[12]);
                        
                        if (T1Client.TP1.B[4] == 2) // Married or Common-Law
                        {
                            if (T1Spouse != null)
                            {
                                // With a spouse return, field 14 is only marked calculated here.
                                // Its value is not written in this method.
                                T1Client.TP1ScheduleB.RF[14] = T1Client.TP1ScheduleB.RF[14] | FieldFlags.FlagCalculated;
                            }
                            else
                            {
                                // 3rd Party new fix Mar25, 2011 that when spouse calcID for Taxpayer is decreasing from 2 to 1, but the line 58366 is not cleared.
                                //Check if the field is calculated before clearing the field. 
                                if ((T1Client.TP1ScheduleB.RF[14] & FieldFlags.FlagCalculated) == FieldFlags.FlagCalculated)
                                {
                                    // Debug mode is switched off for the clear and back on after
                                    // it. A value is only cleared when it was calculated, so an
                                    // entered field 14 is kept.
                                    SetDebug(T1Client, T1Spouse, false);
                                    T1Client.TP1ScheduleB.ClearReals(14);
                                    SetDebug(T1Client, T1Spouse, true);
                                }
                                T1Client.TP1ScheduleB.RF[14] = T1Client.TP1ScheduleB.RF[14] & ~FieldFlags.FlagCalculated;
                            }
                        }
                        else
                        {
                            // For a single client the calculated mark is removed but the value is
                            // not cleared, unlike the married case without a spouse return.
                            T1Client.TP1ScheduleB.RF[14] = T1Client.TP1ScheduleB.RF[14] & ~FieldFlags.FlagCalculated;
                        }
                    
                        T1Client.TP1ScheduleB[20] = T1Client.TP1Medical[20];
                        T1Client.TP1ScheduleB[21] = T1Client.TP1ScheduleB.NCSum(0, 1);
                        // Stores the rate as a whole percentage figure (the fraction times 100).
                        // [22] uses the fraction itself.
                        T1Client.TP1ScheduleB[75] = TaxConstants.TP1ScheduleBMedicalPercentageofFamilyIncome * 100;
                        T1Client.TP1ScheduleB[22] = MathUtil.CDollar(T1Client.TP1ScheduleB[21] * TaxConstants.TP1ScheduleBMedicalPercentageofFamilyIncome);
                        T1Client.TP1ScheduleB[23] = MathUtil.CFindPos(T1Client.TP1ScheduleB[20] - T1Client.TP1ScheduleB[22]);
                        // Fields 33 and 17 are filled only when [2] is at or below
                        // TP1BRefundableMedicalExpensesThreshold. Otherwise both are cleared, so
                        // [18] is 0.
                        if (T1Client.TP1ScheduleB[2] <= TaxConstants.TP1BRefundableMedicalExpensesThreshold )
                        {
                            T1Client.TP1ScheduleB[33] = T1Client.TP1ScheduleB[23];
                            T1Client.TP1ScheduleB[17] = T1Client.TP1OtherDed[59];
                        }
                        else
                        {
                            T1Client.TP1ScheduleB.ClearReals(33, 17);
                        }
                        T1Client.TP1ScheduleB[18] = T1Client.TP1ScheduleB.NCSum(33, 17);


                        // new translation T1/T2125 previous year Line 50 difference between rev2.1 (fixed to same age on) and non-same age on tables.
                        decimal selfemploy = MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1));
                        // Requires T1.B[6]=6, zero T1Info 5 and 6, T1Calc[0] above 17, and an
                        // income total at least TP1ScheduleBLine50Rate. Only the first term and
                        // the self-employment and Bankrupt[39] parts are floored at zero. The
                        // later subtractions can pull the total below zero.
                        if (T1Client.T1.B[6] == 6 && T1Client.T1Info[5] == 0 && T1Client.T1Info[6] == 0 && T1Client.T1Calc[0] > 17 && MathUtil.CFindPos(T1Client.TP1[10] + T1Client.TP1[16] - T1Client.TP1OtherDed[118]) - T1Client.TP1[51] - T1Client.TP1OtherIncome[26] - T1Client.TP1OtherDed[10] + T1Client.TP1OtherIncome[78] + T1Client.TP1[18] + T1Client.TP1OtherIncome[91] + selfemploy + MathUtil.CFindPos(T1Client.Bankrupt[39]) >= TaxConstants.TP1ScheduleBLine50Rate)
                        {
                            // The credit is [18] times the rate, capped at
                            // TP1ScheduleBMedicalExpenseTaxCreditLimit. The field at index
                            // TPF1YStringLengthMax then holds the family income from [2] for the
                            // reduction steps.
                            T1Client.TP1ScheduleB[25] = MathUtil.CFindMin(TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditLimit, MathUtil.CDollar(T1Client.TP1ScheduleB[18] * TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditRate));
                            T1Client.TP1ScheduleB[TPF1YStringLengthMax] = T1Client.TP1ScheduleB[2];
                            T1Client.TP1ScheduleB[27] = TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditBasicAmount;
                            T1Client.TP1ScheduleB[28] = MathUtil.CFindPos(T1Client.TP1ScheduleB[TPF1YStringLengthMax] - T1Client.TP1ScheduleB[27]);
                            T1Client.TP1ScheduleB[30] = MathUtil.CDollar(T1Client.TP1ScheduleB[28] * TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditRate2);
                            // The credit less the reduction, floored at zero. For example,
                            // [25]=1000 and [30]=300 give [31]=700.
                            T1Client.TP1ScheduleB[31] = MathUtil.CFindPos(T1Client.TP1ScheduleB[25] - T1Client.TP1ScheduleB[30]);
                        }
                        else
                        {
                            T1Client.TP1ScheduleB.ClearReals(25, TPF1YStringLengthMax, 28, 30, 31);
                            // The basic amount is still shown when the conditions fail. Only the
                            // computed lines are cleared.
                            T1Client.TP1ScheduleB[27] = TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditBasicAmount;
                        }

                        T1Client.TP1ScheduleB[77] = TaxConstants.TP1BSectionEEligibleThreshold;
                        // [76] and [79] are inputs not set in this method. Only the part of [76]
                        // above TP1BSectionEEligibleThreshold counts.
                        T1Client.TP1ScheduleB[78] = MathUtil.CFindPos(T1Client.TP1ScheduleB[76] - T1Client.TP1ScheduleB[77]);
                        T1Client.TP1ScheduleB[80] = MathUtil.CFindPos(T1Client.TP1ScheduleB[78] + T1Client.TP1ScheduleB[79]);
                        // Unlike most lines here, the product is not rounded with CDollar.
                        T1Client.TP1ScheduleB[81] = MathUtil.CFindPos(T1Client.TP1ScheduleB[80] * TaxConstants.TP1BSectionEEligiblePercentage);
                    }
                }
                #endregion
    }
}
