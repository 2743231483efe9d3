/*
 * Fills a month-by-month expense table for a client from a list of senior rows, then caps and
 * totals it, and does both only for returns that pass one shared eligibility test.
 * CalcTP1ScheduleJ walks each senior row's month range. For each month it picks a TaxConstants
 * rate set from the row's category byte and its column 0 value, and passes that month's expense
 * row to the CalcTP1ScheduleJ_CalcMonthly* helpers. It then clears columns 0–6 of any month that
 * no row covered, and sets the two spouses' B[7] values to opposite choices. CalcTP1ScheduleJPart2
 * reads those month rows back, writes column 7 as the lesser of a row sum and column 0 times a
 * rate, and stores column totals in TP1ScheduleJExpenseTotals.
 */
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Collections;
using System.Linq;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region TP1ScheduleJ

        /// <summary>
        /// Writes only to T1Client; T1Spouse may be null and is read just to pair the B[7] choice.
        /// If the eligibility test fails, nothing is written, so rows from an earlier run stay as
        /// they were.
        /// </summary>
        public static void CalcTP1ScheduleJ(T12012Client T1Client, T12012Client T1Spouse)
        {
            T12012Client T1Primary;
            T12012Client T1Secondary;

            // Indexed by month 1–12. Slot 0 is never set, because month numbers below 1 are
            // rejected. Months still false after the loop are cleared at the end.
            bool[] monthCovered = new bool[13];

            // CalcTP1ScheduleJPart2 opens with the same eligibility test, so any change here must
            // be made there too, or the two methods would disagree on which returns get a
            // schedule. It needs a nonzero T1Info[3] below TaxConstants.Age70BirthDate, a
            // bankruptcy byte other than AssigneeAppointed, T1Info.B[11] equal to 6, residency
            // unset or Full, zero T1Info[5] and T1Info[6], and a positive TP1Calc.B[2].
            if (T1Client.T1Info[3] < TaxConstants.Age70BirthDate && T1Client.T1Info[3] > 0 &&
                !new ArrayList { BankruptStatus.AssigneeAppointed }.Contains((BankruptStatus)T1Client.Bankrupt.B[1]) &&
                T1Client.T1Info.B[11] == 6 &&
                new ArrayList { default(TResidencyStatus), TResidencyStatus.Full }.Contains((TResidencyStatus)T1Client.T1Info.B[28]) &&
                T1Client.T1Info[5] == 0 && T1Client.T1Info[6] == 0 && T1Client.TP1Calc.B[2] > 0)
            {
                // Copied on every eligible run, so these two schedule values always match the
                // current TP1Calc and T1Info.
                T1Client.TP1ScheduleJ.S[8] = T1Client.TP1Calc.S[2];
                T1Client.TP1ScheduleJ.S[9] = T1Client.T1Info.S[10];

                // With a spouse, the spouse is primary and T1Client is secondary. Without one,
                // T1Secondary is null, so the pairing below is skipped and the client's B[7] stays
                // unchanged.
                if (T1Spouse != null)
                {
                    T1Primary = T1Spouse;
                    T1Secondary = T1Client;
                }
                else
                {
                    T1Primary = T1Client;
                    T1Secondary = T1Spouse;

                }

                if (T1Secondary != null)
                {
                    // The client's B[7] is rewritten only when the spouse's field 7 carries
                    // g_lCantReset or the client's own stored value (PeekB) is zero. Otherwise a
                    // nonzero client choice stands.
                    if ((T1Primary.TP1ScheduleJ.BF[7] & FieldFlags.g_lCantReset) == FieldFlags.g_lCantReset ||
                        T1Secondary.TP1ScheduleJ.PeekB(7) == 0)
                    {
                        // Example: a spouse value of 1 gives the client 2, and 2 gives 1, so the
                        // pair stays opposite.
                        if (T1Primary.TP1ScheduleJ.B[7] == 1)
                        {
                            T1Secondary.TP1ScheduleJ.B[7] = (byte)2;
                        }
                        else if (T1Primary.TP1ScheduleJ.B[7] == 2)
                        {
                            T1Secondary.TP1ScheduleJ.B[7] = (byte)1;
                        }
                        else if (T1Primary.TP1ScheduleJ.PeekB(7) == 0 && T1Secondary.TP1ScheduleJ.PeekB(7) != 0)
                        {
                            // Reached only when the spouse's value is neither 1 nor 2. If the
                            // spouse has stored nothing and the client has, the client's value is
                            // cleared so both are empty.
                            T1Secondary.TP1ScheduleJ.B[7] = (byte)0;
                        }
                    }
                }

                // Forces at least 13 rows so that rows 1–12 can be addressed directly by month
                // number.
                if (T1Client.TP1ScheduleJExpensesTable.GroupCount < 13)
                {
                    T1Client.TP1ScheduleJExpensesTable.GroupCount = 13;
                }

                // Resets every flag, slot 0 included, before the senior rows mark their months.
                for (int i = 0; i < monthCovered.Length; i++)
                {
                    monthCovered[i] = false;
                }

                // Each senior row has a value in column 0, a start and an end month in columns 1
                // and 2, a category in B[2] and a second choice in B[3]. Rows may overlap; a later
                // row's helpers then act on the same month row again.
                for (int j = 0; j < T1Client.TP1ScheduleJSeniorsTable.GroupCount; j++)
                {
                    TSingleGroup seniorsRow;

                    seniorsRow = (TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j];

                    // Category is read through B, separately from the numeric seniorsRow[2] that
                    // holds the end month. For any category but 3, field 4 gets g_lCantEdit OR-ed
                    // in (the -1 mask keeps every other bit) and its byte is zeroed.
                    if (seniorsRow.B[2] != 3)
                    {
                        seniorsRow.AndOrBF(4, unchecked((FieldFlags)(-1)), FieldFlags.g_lCantEdit);
                        seniorsRow.B[4] = (byte)0;
                    }
                    else
                    {
                        // Category 3 ANDs field 4's flags with -8, which clears their three lowest
                        // bits and keeps the rest.
                        seniorsRow.AndOrBF(4, unchecked((FieldFlags)(-8)), 0);
                    }

                    // A row with a zero or negative month, or with an end before its start, marks
                    // no months and computes nothing, though its field-4 flags above are still
                    // set. Month numbers index both the 13-slot monthCovered and the 13-row table,
                    // so they are expected in 1–12.
                    if (Convert.ToInt64(seniorsRow[1]) > 0 &&
                        Convert.ToInt64(seniorsRow[2]) > 0 &&
                        Convert.ToInt64(seniorsRow[2]) >= Convert.ToInt64(seniorsRow[1]))
                    {
                        // The range is inclusive: a start of 3 and an end of 5 process months 3, 4
                        // and 5, each against its own expense row.
                        for (int currentMonthNumber = Convert.ToInt32(seniorsRow[1]); currentMonthNumber <= Convert.ToInt32(seniorsRow[2]); currentMonthNumber++)
                        {
                            // Marked before the category checks. A month covered only by a row
                            // whose column 0 is zero or negative, or whose category is not 1–3,
                            // keeps its old expense values instead of being cleared.
                            monthCovered[currentMonthNumber] = true;

                            // Category 1 uses the Individual brackets. Column 0 in (0, Bracket1]
                            // picks the Low rates, (Bracket1, Bracket2] picks Mid, and anything
                            // above Bracket2 picks High, so exactly one set runs per month.
                            if (seniorsRow.B[2] == 1)
                            {
                                decimal houseHoldValue;

                                // houseHoldValue passes column 0 through only in the mid bracket;
                                // in the low and high brackets the helpers receive 1.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableIndividualBracket1 &&
                                seniorsRow[0] <= TaxConstants.TP1JSeniorsTableIndividualBracket2)
                                {
                                    houseHoldValue = seniorsRow[0];
                                }
                                else
                                {
                                    houseHoldValue = 1;
                                }

                                if (seniorsRow[0] > 0 && seniorsRow[0] <= TaxConstants.TP1JSeniorsTableIndividualBracket1)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    // In every category the care helper also receives
                                    // HouseHoldTwoBracket1 as an extra bound. The high brackets
                                    // use CalcMonthlyPersonalCareHighBracket instead, which does
                                    // not take it.
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                else if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableIndividualBracket1 &&
                                seniorsRow[0] <= TaxConstants.TP1JSeniorsTableIndividualBracket2)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                else if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableIndividualBracket2)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                            }
                            else if (seniorsRow.B[2] == 2)
                            {
                                decimal houseHoldValue;

                                // Category 2 uses the HouseHoldOne brackets for expenses, care and
                                // laundry, and houseHoldValue again carries column 0 only in the
                                // mid bracket. The blocks below are separate ifs, not an else
                                // chain, so the food blocks keyed on B[3] == 3 run alongside the
                                // bracket blocks.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldOneBracket1 &&
                                seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldOneBracket2)
                                {
                                    houseHoldValue = seniorsRow[0];
                                }
                                else
                                {
                                    houseHoldValue = 1;
                                }

                                // In the low bracket, food follows this bracket only when B[3] is
                                // not 3.
                                if (seniorsRow[0] > 0 && seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldOneBracket1)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, houseHoldValue);
                                    // Laundry here uses the overload without houseHoldValue,
                                    // unlike the mid and high brackets.
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow);
                                    if (seniorsRow.B[3] != 3)
                                    {
                                        CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    }
                                }
                                // When B[3] is 3, food is picked by the separate HouseHoldBracket1
                                // and HouseHoldBracket2 limits instead, so food and the other
                                // expenses can land in different rate sets. Example: a column 0 in
                                // the HouseHoldOne mid range but at or below HouseHoldBracket1
                                // gets mid expenses and low food.
                                if (seniorsRow[0] > 0 && seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket1 &&
                                   seniorsRow.B[3] == 3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldOneBracket1 &&
                                seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldOneBracket2)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    if (seniorsRow.B[3] != 3)
                                    {
                                        // In the mid bracket with B[3] not 3, a column 0 at or
                                        // below HouseHoldBracket1 goes to the one-senior helper,
                                        // which takes only the month row and no rate set.
                                        if (seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket1)
                                        {
                                            CalcTP1ScheduleJ_CalcMonthlyFoodOneSeniorMiddleBracket((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber]);
                                        }
                                        else
                                        {
                                            CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                        }
                                    }

                                }
                                // Mid-rate food for B[3] == 3, when column 0 lies in
                                // (HouseHoldBracket1, HouseHoldBracket2].
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket1 &&
                                 seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket2 &&
                                  seniorsRow.B[3] == 3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                // In the high bracket, care uses the high-bracket helper, and food
                                // again runs here only when B[3] is not 3.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldOneBracket2)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    if (seniorsRow.B[3] != 3)
                                    {
                                        CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    }
                                }
                                // The last food range for B[3] == 3, above HouseHoldBracket2.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket2 &&
                                    seniorsRow.B[3] == 3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                            }
                            else if (seniorsRow.B[2] == 3)
                            {
                                decimal houseHoldValue;

                                // Category 3 uses the HouseHoldTwo brackets for expenses, care and
                                // food. Laundry has its own limits, HouseHoldTwoBracket3 and
                                // HouseHoldTwoBracket4, checked in three separate blocks.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1 &&
                                seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket2)
                                {
                                    houseHoldValue = seniorsRow[0];
                                }
                                else
                                {
                                    houseHoldValue = 1;
                                }

                                // No laundry is computed inside this category's bracket blocks;
                                // the laundry blocks handle it.
                                if (seniorsRow[0] > 0 && seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);

                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, houseHoldValue);

                                    if (seniorsRow.B[3] != 3)
                                    {
                                        CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    }

                                }
                                // As in category 2, B[3] == 3 moves food onto the
                                // HouseHoldBracket1 and HouseHoldBracket2 limits.
                                if (seniorsRow[0] > 0 && seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket1 &&
                                   seniorsRow.B[3] == 3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                // Low laundry always receives 1 as the household value, whatever
                                // houseHoldValue holds.
                                if (seniorsRow[0] > 0 && seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, 1);
                                }
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1 &&
                                seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket2)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, houseHoldValue);
                                    if (seniorsRow.B[3] != 3)
                                    {
                                        CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    }
                                }
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket1 &&
                                 seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket2 &&
                                  seniorsRow.B[3] == 3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                // Mid laundry passes houseHoldValue, which is column 0 only if
                                // column 0 also falls in (HouseHoldTwoBracket1,
                                // HouseHoldTwoBracket2]; otherwise it is 1.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket3 &&
                                 seniorsRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket4)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                // In the high bracket, care uses the high-bracket helper, as in
                                // the other categories.
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket2)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    if (seniorsRow.B[3] != 3)
                                    {
                                        CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                    }
                                }
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket2 &&
                                    seniorsRow.B[3] == 3)
                                {
                                    CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                                if (seniorsRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket4)
                                {
                                    // houseHoldValue is reset to 1 for high laundry. This is its
                                    // last use for the month, so the reset affects nothing else.
                                    houseHoldValue = 1;
                                    CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[currentMonthNumber], seniorsRow, houseHoldValue);
                                }
                            }
                        }
                    }
                }

                // Starts at 1, so row 0 is never cleared. Only columns 0–6 are cleared; column 7
                // is left for CalcTP1ScheduleJPart2 to recompute.
                for (int i = 1; i < monthCovered.Length; i++)
                {
                    if (!monthCovered[i])
                    {
                        ((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[i]).ClearReals(new int[] { 0, 1, 2, 3, 4, 5, 6 });
                    }
                }
            }
        }

        /// <summary>
        /// Reads the month rows that CalcTP1ScheduleJ fills and clears, so calling it first would
        /// use the previous values; T1Spouse is not read. If the eligibility test fails, column 7
        /// and the totals keep their old values.
        /// </summary>
        public static void CalcTP1ScheduleJPart2(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Holds the rate chosen for the current month.
            decimal num;
            // Holds one column total at a time while the totals are copied out.
            decimal num2;
            // Indexed like the expense rows; a slot is set when any senior row covering that month
            // has B[3] equal to 2.
            bool[] seniorIsDisabled = new bool[13];
            if (T1Client.T1Info[3] < TaxConstants.Age70BirthDate && T1Client.T1Info[3] > 0 &&
                !new ArrayList { BankruptStatus.AssigneeAppointed }.Contains((BankruptStatus)T1Client.Bankrupt.B[1]) &&
                T1Client.T1Info.B[11] == 6 &&
                new ArrayList { default(TResidencyStatus), TResidencyStatus.Full }.Contains((TResidencyStatus)T1Client.T1Info.B[28]) &&
                T1Client.T1Info[5] == 0 && T1Client.T1Info[6] == 0 && T1Client.TP1Calc.B[2] > 0)
            {
                // GetUpperBound(0) is 12, so slots 1–12 are reset and slot 0 is unused.
                for (int i = 1; i <= seniorIsDisabled.GetUpperBound(0); i++)
                {
                    seniorIsDisabled[i] = false;
                }
                // Makes sure rows 1–12 exist even if this method meets a table with fewer rows.
                if (T1Client.TP1ScheduleJExpensesTable.GroupCount < 13)
                {
                    T1Client.TP1ScheduleJExpensesTable.GroupCount = 13;
                }
                for (int j = 0; j < T1Client.TP1ScheduleJSeniorsTable.GroupCount; j++)
                {
                    // The same month-range test as in CalcTP1ScheduleJ, read here through R[1] and
                    // R[2]; rows that fail it flag no months.
                    if ((Convert.ToInt64(((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).R[1]) > 0) && (Convert.ToInt64(((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).R[2]) > 0) && (Convert.ToInt64(((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).R[2]) >= Convert.ToInt64(((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).R[1])))
                    {
                        for (int k = Convert.ToInt32(((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).R[1]); k <= Convert.ToInt32(((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).R[2]); k++)
                        {
                            // One such row is enough: a month stays flagged even if an overlapping
                            // row has a different B[3].
                            if (((TSingleGroup)T1Client.TP1ScheduleJSeniorsTable[j]).B[3] == 2)
                            {
                                seniorIsDisabled[k] = true;
                            }
                        }
                    }
                }
                // Runs from row 1 to GroupCount - 1. With the 13 forced rows this covers months
                // 1–12, matching the 13 slots of seniorIsDisabled.
                for (int i = 1; i < T1Client.TP1ScheduleJExpensesTable.GroupCount; i++)
                {
                    // Flagged months use TP1JSeniorsMaxRate2 and the rest use TP1JSeniorsMaxRate1.
                    // Column 7 then gets the smaller of Sum(1, 6) and column 0 times that rate,
                    // rounded by CDollar. Example: a Sum(1, 6) of 500 against a column 0 times
                    // rate of 400 gives 400.
                    if (seniorIsDisabled[i])
                    {
                        num = TaxConstants.TP1JSeniorsMaxRate2;
                    }
                    else
                    {
                        num = TaxConstants.TP1JSeniorsMaxRate1;
                    }
                    ((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[i])[7] = MathUtil.CDollar(MathUtil.CFindMin(((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[i]).Sum(1, 6), ((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[i])[0] * num));
                }
                // Totals columns 1–7 across the table into TP1ScheduleJExpenseTotals slots 0–6,
                // shifted down by one; column 0 is not totalled.
                for (int i = 1; i <= 7; i++)
                {
                    num2 = T1Client.TP1ScheduleJExpensesTable.SumSlips(i);
                    T1Client.TP1ScheduleJExpenseTotals[(i - 1)] = num2;
                }
            }
        }
        #endregion TP1ScheduleJ
    }
}
