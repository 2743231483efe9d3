namespace Intuit.Tax.Canada.T12012.Client
{
    using System.Security.Permissions;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.Engine;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using ProFileTL.Field;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T12011.Client;

    /// <summary>
    /// Summary description for T12012Client.
    /// </summary>
    public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        /// <summary>
        /// TP1_CalcTP1_Incometax
        /// Modified 2007-03-30 to ready for on/off quebec.
        /// </summary>
        public static void CalcTP1Incometax(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client, TSingleGroup IncomeTax, bool Marginal)
        {
            // Whole calculation is skipped when TP1Calc.B[2] is not positive, leaving every slot
            // of IncomeTax as it was.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Slot layout used by the loop below: thresholds in 3–5, rates in 9–11 and base
                // amounts in 15–17, one per bracket column, so column c's threshold, rate and base
                // sit at c+3, c+9 and c+15.
                IncomeTax[3] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCTaxableIncomeLowLevel;
                IncomeTax[4] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCTaxableIncomeMidLevel;
                IncomeTax[5] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCTaxableIncomeHighLevel;
                IncomeTax[9] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCLowTaxRate;
                IncomeTax[10] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCMidTaxRate;
                IncomeTax[11] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCHighTaxRate;
                IncomeTax[15] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCLowBaseAmount;
                IncomeTax[16] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCMidBaseAmount;
                IncomeTax[17] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCHighBaseAmount;
                // && binds tighter than ||, so the null check guards only the T2203Income test;
                // B[11] equal to 6 alone is enough to compute income.
                if (T1Client.T1Info.B[11] == 6 || T1Client.T2203Income != null && ((TSingleGroup)T1Client.T2203Income[5]).R[4] > 0)
                {
                    if (Marginal)
                    {
                        // Marginal mode starts from the client's own TP1IncomeTax[21], not the
                        // IncomeTax passed in, then subtracts TP1[216] and adds back
                        // TP1OtherDed[117].
                        IncomeTax[21] = T1Client.TP1IncomeTax[21] - T1Client.TP1[216] + T1Client.TP1OtherDed[117];
                    }
                    else
                    {
                        IncomeTax[21] = T1Client.TP1[85];
                    }
                }
                else
                {
                    // With slot 21 cleared the income lands in column 0 as zero, and the
                    // positive-income test in the loop then zeroes all three totals.
                    IncomeTax.ClearReals(21);
                }
                // Exactly one of slots 0–2 receives the income: up to and including the mid level
                // goes to column 0, above the high level to column 2, anything in between to
                // column 1; the other two are zeroed.
                if (IncomeTax[21] <= Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCTaxableIncomeMidLevel)
                {
                    IncomeTax[0] = IncomeTax[21];
                    IncomeTax[1] = 0;
                    IncomeTax[2] = 0;
                }
                else if (IncomeTax[21] > Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.QCTaxableIncomeHighLevel)
                {
                    IncomeTax[0] = 0;
                    IncomeTax[1] = 0;
                    IncomeTax[2] = IncomeTax[21];
                }
                else
                {
                    IncomeTax[0] = 0;
                    IncomeTax[1] = IncomeTax[21];
                    IncomeTax[2] = 0;
                }
                // For column c = t1Index-6: slot t1Index is the income's excess over threshold
                // c+3, slot t1Index+6 the rate applied to that excess, slot t1Index+12 the total.
                // Example with made-up values: income 60,000 in column 1, threshold 40,000, rate
                // 20, base 5,000 gives excess 20,000, tax 4,000 and total 9,000.
                for (int t1Index = 6; t1Index <= 8; t1Index++)
                {
                    IncomeTax[t1Index] = MathUtil.CFindPos(IncomeTax[t1Index - 6] - IncomeTax[t1Index - 3]);
                    IncomeTax[t1Index + 6] = MathUtil.CDollar(IncomeTax[t1Index] * IncomeTax[t1Index + 3] / 100);
                    if (IncomeTax[t1Index - 6] > 0)
                    {
                        // Only the column holding a positive income gets a total, so at most one
                        // of slots 18–20 is nonzero.
                        IncomeTax[t1Index + 12] = IncomeTax[t1Index + 6] + IncomeTax[t1Index + 9];
                    }
                    else
                    {
                        IncomeTax[t1Index + 12] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Regular (non-marginal) calculation, where taxable income comes from TP1[85].
        /// </summary>
        public static void CalcTP1Incometax (Intuit.Tax.Canada.T12012.Client.T12012Client client, TSingleGroup incomeTax)
        {
            CalcTP1Incometax(client, incomeTax, false);
        }

        /// <summary>
        /// TP1Calc_TP1129
        /// Modified 2005-05-04
        /// Modified 2007-03-30 to ready for on/off quebec.
        /// </summary>
        public static void CalcTP1129(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client)
        {
            // With the gate off, election amounts 1–8 are cleared but strings, R[0] and R[9] keep
            // their last values.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Header data: tax year, identity strings from T1Info and the street address built
                // by GetClientStreetAddress.
                T1Client.TP1129Election.R[0] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.TaxYear;
                T1Client.TP1129Election.S[0] = T1Client.T1Info.S[4];
                T1Client.TP1129Election.S[1] = T1Client.T1Info.S[3];
                T1Client.TP1129Election.S[2] = T1Client.T1Info.S[1];
                T1Client.TP1129Election.S[3] = Intuit.Tax.Canada.T12012.Client.T12012Client.GetClientStreetAddress(T1Client, true);
                T1Client.TP1129Election.S[4] = T1Client.T1Info.S[10];
                T1Client.TP1129Election.R[9] = T1Client.T1Info.R[7];
                // Amounts come from RC310 only when B[1] is 1; R[2] and R[7] are not written in
                // this branch, but both are cleared in the other one.
                if (T1Client.TP1129Election.B[1] == 1)
                {
                    T1Client.TP1129Election.R[1] = T1Client.RC310.R[2];
                    T1Client.TP1129Election.R[3] = MathUtil.CDollar(T1Client.TP1129Election.R[1] * Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.TP1129SecurityOptionRate / 100);
                    T1Client.TP1129Election.R[4] = T1Client.RC310.R[4];
                    // R[5] is the smaller of the RC310.R[2] amount and RC310.R[4].
                    T1Client.TP1129Election.R[5] = MathUtil.CFindMin(T1Client.TP1129Election.R[1], T1Client.TP1129Election.R[4]);
                    T1Client.TP1129Election.R[6] = T1Client.RC310.R[8];
                    T1Client.TP1129Election.R[8] = MathUtil.CDollar(T1Client.TP1129Election.R[6] * Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.TP1129SpecialTaxPayableRate / 100);
                }
                else
                {
                    T1Client.TP1129Election.ClearReals(1, 2, 3, 4, 5, 6, 7, 8);
                }
            }
            else
            {
                T1Client.TP1129Election.ClearReals(1, 2, 3, 4, 5, 6, 7, 8);
                return;
            }
        }

        /// <summary>
        /// TP1Calc_TP112964
        /// Modified 20050122
        /// Modified 2007-03-30 to ready for on/off quebec.
        /// Modified 2015-12-15 synched up with Profile
        /// </summary>
        public static void CalcTP112964(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client)
        {
            // Unlike CalcTP1129, nothing is cleared when the gate is off; every value keeps what
            // it last held.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                //Schedule E
                T1Client.TP1ScheduleE[0] = T1Client.TP1IncomeTax.Sum(18, 20);
                T1Client.TP1[150] = T1Client.TP1ScheduleE[0];
                T1Client.TP1ScheduleE[2] = T1Client.TP1ScheduleE.Sum(0, 1);
                //TP1129
                T1Client.TP1129.S[0] = T1Client.T1Info.S[4];
                T1Client.TP1129.S[4] = T1Client.T1Info.S[3];
                T1Client.TP1129.S[1] = T1Client.T1Info.S[1];
                T1Client.TP1129.S[2] = T1Client.TP1Calc.S[2];
                T1Client.TP1129.S[3] = T1Client.T1Info.S[10];
                T1Client.TP1129[0] = T1Client.T1172[1];
                T1Client.TP1129[1] = T1Client.T1172[2];
                T1Client.TP1129[11] = T1Client.T1172[0];
                T1Client.TP1129[12] = MathUtil.CFindPos(50000 - T1Client.TP1129[11]);
                T1Client.TP1129[2] = MathUtil.CFindMin(T1Client.TP1129[1], T1Client.TP1129[12]);
                T1Client.TP1129[3] = MathUtil.CFindPos(T1Client.TP1129[0] - T1Client.TP1129[2]);
                T1Client.TP1129[4] = 8;
                T1Client.TP1129[5] = MathUtil.CDollar(T1Client.TP1129[3] * (T1Client.TP1129[4] / 100));
                T1Client.TP1129[6] = T1Client.T1172[9];
                T1Client.TP1129[7] = 8;
                T1Client.TP1129[8] = MathUtil.CDollar(T1Client.TP1129[6] * (T1Client.TP1129[7] / 100));
                T1Client.TP1129[9] = T1Client.T1Info[7];
                T1Client.TP1129[10] = Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.TaxYear;
            }
        }

        /// <summary>
        /// TP1Calc_TP1ScheduleE
        /// Modified 2007-03-30 to ready for on/off quebec.
        /// </summary>
        public static void CalcTP1ScheduleE(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1ForestProd.CheckGroup(0);
                int t1Index = 0;
                decimal line125 = 0m;
                for (; t1Index < T1Client.TP1ForestProd.GroupCount; ++t1Index)
                {
                    TSingleGroup t1forestRow = T1Client.TP1ForestProd[t1Index];

                    t1forestRow[2] = t1forestRow.Sum(0, 1);
                    t1forestRow[4] = t1forestRow[2] - t1forestRow[3];
                    t1forestRow[8] = MathUtil.CSafeDivide(t1forestRow[6], t1forestRow[7]) * 100;
                    t1forestRow[9] = MathUtil.CDollar(t1forestRow[5] * t1forestRow[8] / 100);
                    t1forestRow[10] = t1forestRow[4] - t1forestRow[9];
                    if (t1forestRow[10] > 0)
                    {
                        line125 = line125 + t1forestRow[9];
                    }
                }
                T1Client.TP1ForestProd.AddBlankLine(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[0], new int[0]);
                T1Client.TP1ScheduleE[30] = line125;
                T1Client.TP1ScheduleE[31] = 85;
                T1Client.TP1ScheduleE[32] = MathUtil.CDollar(T1Client.TP1ScheduleE[30] * (T1Client.TP1ScheduleE[31] / 100));
            }
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyExpenses(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
        {
            // Column layout of an expenses row: 0 the rounded table amount, 1 basic service, 2
            // laundry, 3 housekeeping, 4 food, 5 nursing, 6 personal care; this method fills 0, 1,
            // 3 and 5 only.
            TP1ScheduleJExpensesRow[0] = MathUtil.CDollar(SeniorsTableItem[0]);
            // Basic service is charged only when the seniors-table row's amount is positive;
            // otherwise column 1 is zeroed.
            if (SeniorsTableItem[0] > 0)
            {
                TP1ScheduleJExpensesRow[1] = MathUtil.CDollar(SeniorsAmount.BasicService[1] * Multiply);
            }
            else
            {
                TP1ScheduleJExpensesRow[1] = 0;
            }
            // Selection codes in B[7] and B[9] are used directly as array indexes, so they must
            // lie within the Housekeeping and NursingService tables.
            TP1ScheduleJExpensesRow[3] = MathUtil.CDollar(SeniorsAmount.Housekeeping[(int)SeniorsTableItem.B[7]] * Multiply);
            TP1ScheduleJExpensesRow[5] = MathUtil.CDollar(SeniorsAmount.NursingService[(int)SeniorsTableItem.B[9]] * Multiply);
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyExpenses(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
        {
            CalcTP1ScheduleJ_CalcMonthlyExpenses(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
        }

        /// <summary>
        /// TP1_SyncUp_ClaimFlag
        /// Modified 2007-03-30 to ready for on/off quebec.
        /// </summary>
        public static void SyncUpClaimFlag(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client, Intuit.Tax.Canada.T12012.Client.T12012Client T1Spouse)
        {
            // Maps the payer's B[0] choice to the other spouse's: 0 becomes 1, 1 becomes 0, 2
            // stays 2; B[0] must be 0–2 to index it.
            int[] TP1Medical0 = new int[] { 1, 0, 2 };
            if (T1Client.TP1Calc.B[2] > 0)
            {
                Intuit.Tax.Canada.T12012.Client.T12012Client t1Payer, t1Other;
                // The spouse is treated as payer only when its TP1Medical group carries the Loaded
                // change flag; otherwise the client is.
                if (T1Spouse != null && ((int)T1Spouse.TP1Medical.Changes & (int)FieldFlags.Loaded) != 0)
                {
                    t1Payer = T1Spouse;
                    t1Other = T1Client;
                }
                else
                {
                    t1Payer = T1Client;
                    t1Other = T1Spouse;
                }
                if (T1Spouse != null)
                {
                    // Choice 2 splits the claim by percentage in R[8]; when neither side has one
                    // the payer takes 100.
                    if (t1Payer.TP1Medical.B[0] == 2)
                    {
                        if (t1Payer.TP1Medical.PeekR(8) == 0 && t1Other.TP1Medical.PeekR(8) == 0)
                        {
                            t1Payer.TP1Medical[8] = 100;
                        }
                        // Keeps both shares summing to 100, e.g. payer 60 forces the other to 40;
                        // the other's field is written only when it differs.
                        if (t1Other.TP1Medical.PeekR(8) != 100 - t1Payer.TP1Medical[8])
                        {
                            t1Other.TP1Medical[8] = 100 - t1Payer.TP1Medical[8];
                        }
                    }
                    // Pushes the mapped choice to the other spouse when the payer set B[0]
                    // explicitly or the other's current value disagrees with the mapping.
                    if ((t1Payer.TP1Medical.BF[0] & FieldFlags.userSet) == FieldFlags.userSet || t1Other.TP1Medical.PeekB(0) != TP1Medical0[t1Payer.TP1Medical.B[0]])
                    {
                        StructUtil.InitializeBooleans(TP1Medical0[t1Payer.TP1Medical.B[0]], StructUtil.ValueRef(t1Other.TP1Medical, 0));
                    }
                }
                else if (t1Payer.TP1Medical.B[0] == 2 && t1Payer.TP1Medical.PeekR(8) == 0)
                {
                    t1Payer.TP1Medical[8] = 100;
                }
            }
        }
        public static void CalcTP1ScheduleJ_CalcMonthlyLaundry(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
        {
            // Laundry column uses the code in B[6] as the index into LaundryService.
            TP1ScheduleJExpensesRow[2] = MathUtil.CDollar(SeniorsAmount.LaundryService[(int)SeniorsTableItem.B[6]] * Multiply);
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyLaundry(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
        {
            CalcTP1ScheduleJ_CalcMonthlyLaundry(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyFood(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
        {
            // Food column uses the code in B[8] as the index into FoodService.
            TP1ScheduleJExpensesRow[4] = MathUtil.CDollar(SeniorsAmount.FoodService[(int)SeniorsTableItem.B[8]] * Multiply);
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyFood(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
        {
            CalcTP1ScheduleJ_CalcMonthlyFood(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyFoodOneSeniorMiddleBracket(TSingleGroup TP1ScheduleJExpensesRow)
        {
            // Fixed constant for this case; neither a table lookup nor Multiply applies.
            TP1ScheduleJExpensesRow[4] = MathUtil.CDollar(Intuit.Tax.Canada.T12012.Client.T12012Client.TaxConstants.TP1JSeniorsTableHouseHoldOneMidBracketFoodAmount);
        }

        /// <summary>
        /// Synced up with Profile 2020-12-10.
        /// </summary>
        public static void CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal BracketDouble, decimal Multiply)
        {
            // Personal care depends on B[4] (2 or not), B[3] (1 or 2) and B[10]; B[10] equal to 2
            // zeroes column 6, and any other unmatched combination leaves it unchanged.
            if (SeniorsTableItem.B[4] != 2)
            {
                if (SeniorsTableItem.B[3] == 1 && SeniorsTableItem.B[10] == 1)
                {
                    TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[3]] * Multiply);
                }
                else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
                {
                    // PersonalCare[3] acts as a minimum for the second part and is not scaled.
                    // Example: PC[1] 100, PC[2] 50, PC[3] 80: with Multiply 1, 50 < 80 gives 180;
                    // with Multiply 2, 100 ≥ 80 gives 300.
                    if (SeniorsAmount.PersonalCare[2] * Multiply < SeniorsAmount.PersonalCare[3])
                    {
                        TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[1] * Multiply) + SeniorsAmount.PersonalCare[3];
                    }
                    else
                    {
                        TP1ScheduleJExpensesRow[6] = MathUtil.CDollar((SeniorsAmount.PersonalCare[1] + SeniorsAmount.PersonalCare[2]) * Multiply);
                    }
                }
                else if (SeniorsTableItem.B[10] == 2)
                {
                    TP1ScheduleJExpensesRow[6] = 0;
                }
            }
            else
            {
                if (SeniorsTableItem.B[3] == 1 && SeniorsTableItem.B[10] == 1)
                {
                    // B[4] is 2 here, so this compares PersonalCare[2] × Multiply with the
                    // unscaled PersonalCare[3], as in the B[4] ≠ 2 branch.
                    if (SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[4]] * Multiply < SeniorsAmount.PersonalCare[3])
                    {
                        TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[3]] * Multiply) + SeniorsAmount.PersonalCare[3];
                    }
                    else
                    {
                        TP1ScheduleJExpensesRow[6] = MathUtil.CDollar((SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[3]] + SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[4]]) * Multiply);
                    }
                }
                else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
                {
                    // Rows whose table amount is at most BracketDouble get PersonalCare[2] once;
                    // larger ones get it twice.
                    if (SeniorsTableItem[0] <= BracketDouble)
                    {
                        TP1ScheduleJExpensesRow[6] = MathUtil.CDollar((SeniorsAmount.PersonalCare[1] + SeniorsAmount.PersonalCare[2]) * Multiply);
                    }
                    else
                    {
                        TP1ScheduleJExpensesRow[6] = MathUtil.CDollar((SeniorsAmount.PersonalCare[1] + SeniorsAmount.PersonalCare[2] * 2) * Multiply);
                    }
                }
                else if (SeniorsTableItem.B[10] == 2)
                {
                    TP1ScheduleJExpensesRow[6] = 0;
                }
            }
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal BracketDouble)
        {
            CalcTP1ScheduleJ_CalcMonthlyPersonalCare(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, BracketDouble, 1);
        }

        /// <summary>
        /// Synced up with Profile 2020-12-10.
        /// </summary>
        public static void CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
        {
            // High-bracket variant scales PersonalCare[2] by the row's table amount;
            // PersonalCare[4] and PersonalCare[1] in the B[4] = 2, B[3] = 1 case are added
            // unscaled.
            if (SeniorsTableItem.B[4] != 2)
            {
                if (SeniorsTableItem.B[3] == 1 && SeniorsTableItem.B[10] == 1)
                {
                    TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[3]] * Multiply);
                }
                else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
                {
                    // Example: PC[4] 200, PC[2] 10, amount 5, Multiply 1 gives 250; the doubled
                    // B[4] = 2 case below gives 300.
                    TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[4] + SeniorsAmount.PersonalCare[2] * SeniorsTableItem[0] * Multiply);
                }
                else if (SeniorsTableItem.B[10] == 2)
                {
                    TP1ScheduleJExpensesRow[6] = 0;
                }
            }
            else
            {
                if (SeniorsTableItem.B[3] == 1 && SeniorsTableItem.B[10] == 1)
                {
                    TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[(int)SeniorsTableItem.B[3]] + SeniorsAmount.PersonalCare[2] * SeniorsTableItem[0] * Multiply);
                }
                else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
                {
                    TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[4] + SeniorsAmount.PersonalCare[2] * SeniorsTableItem[0] * 2 * Multiply);
                }
                else if (SeniorsTableItem.B[10] == 2)
                {
                    TP1ScheduleJExpensesRow[6] = 0;
                }
            }
        }

        public static void CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
        {
            CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
        }

        public static void CalcTP1ScheduleJ_CalcAutonomyStatus(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client)
        {
            // Holds the highest autonomy code seen across all seniors-table rows; an empty table
            // leaves it 0.
            byte line_35015 = 0;
            {
                int t1Index = 0;
                for (; t1Index < T1Client.TP1ScheduleJSeniorsTable.GroupCount; ++t1Index)
                {
                    TSingleGroup t1dataRow = T1Client.TP1ScheduleJSeniorsTable[t1Index];
                    byte t1temp = 0;
                    // B[2] of 1 or 2 maps B[3] 1 or 2 to codes 1 or 2; B[2] of 3 needs both B[3]
                    // and B[4] set, giving 3 when both are 1, 5 when both are 2, 4 otherwise; any
                    // other B[2] yields 0.
                    switch (t1dataRow.B[2])
                    {
                        case 1:
                        case 2:
                            if (t1dataRow.B[3] == 1)
                            {
                                t1temp = 1;
                            }
                            else if (t1dataRow.B[3] == 2)
                            {
                                t1temp = 2;
                            }

                            break;

                        case 3:
                            if (t1dataRow.B[3] > 0 && t1dataRow.B[4] > 0)
                            {
                                if (t1dataRow.B[3] == 1 && t1dataRow.B[4] == 1)
                                {
                                    t1temp = 3;
                                }
                                else if (t1dataRow.B[3] == 2 && t1dataRow.B[4] == 2)
                                {
                                    t1temp = 5;
                                }
                                else
                                {
                                    t1temp = 4;
                                }
                            }

                            break;
                    }

                    // Example: rows coding 2 and 4 leave 4 as the result.
                    line_35015 = System.Math.Max(line_35015, t1temp);
                }
            }
            // ~default(FieldFlags) has every bit set, passed here together with hasRelationField
            // for field 8 before its value is written.
            T1Client.TP1ScheduleJ.AndOrBF(8, ~default(FieldFlags), FieldFlags.hasRelationField);
            T1Client.TP1ScheduleJ.B[8] = line_35015;
        }
    }
}
