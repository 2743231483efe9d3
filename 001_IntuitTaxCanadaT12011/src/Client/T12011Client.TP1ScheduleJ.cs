/*
 * Computes two stages of the seniors' monthly expense schedule over a twelve-month expenses table.
 * CalcTP1ScheduleJ first syncs the divide-expenses choice between spouses. It then reads each
 * seniors-table row, which covers a month range, picks a rate set and calls the monthly helpers
 * for every covered month, and clears items 0 through 6 of uncovered months. CalcTP1ScheduleJPart2
 * applies the same early-exit checks, caps each month's item 7 from items 0 through 6, and totals
 * items 1 through 7. Part2 reads the rows that the first method fills or clears, so it should run
 * after it.
 */
using System; using System.Collections; using System.Text; using System.IO; 
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IClientT1013Batch
	{

		/// <summary>
		/// T1Spouse may be null. When it is, only T1Client is read and written; the spouse is used
		/// only to copy the field 7 choice onto T1Client.
		/// </summary>
		public static void CalcTP1ScheduleJ(T12011Client T1Client, T12011Client T1Spouse)
		{
            // Indexed by month, 1 through 12, and set true when any seniors row covers that month.
            // Slot 0 is allocated so that month numbers can index the array directly.
            bool[] SeniorsCounted = new bool[13];
			// Recomputed for every covered month of every row: it is the row's amount (item 0)
			// when that amount is in the kind's middle bracket, and 1 otherwise. Each helper
			// receives it.
			decimal MonthlyExpenseThresholdAmount;
			int X, CurrentTable, i;
			T12011Client Row1Client, Row2Client;
			// Each check below ends the calculation without touching any table. Field 3 must be
			// positive and below TaxConstants.Age70BirthDate.
			if (T1Client.T1Info[3] >= TaxConstants.Age70BirthDate || T1Client.T1Info[3] <= 0) 
			{ 
				return;
			}
			// A one-element ArrayList used as a membership test: only the Inactive bankruptcy
			// status stops the calculation.
			if (new ArrayList {BankruptStatus.Inactive}.Contains((BankruptStatus) T1Client.Bankrupt.B[1]))
			{
				return;
			}
			// Continues only when choice field 11 holds exactly 6.
			if (T1Client.T1Info.B[11] != 6)
			{
				return;
			}
			// Only the Resident and NonResident residency statuses continue; any other status
			// returns.
			if (!(new ArrayList {TResidencyStatus.Resident, TResidencyStatus.NonResident}.Contains((TResidencyStatus) T1Client.T1Info.B[28])))
			{
				return;
			}
			// Amount fields 5 and 6 must both be zero, and choice field 2 of TP1Calc must be
			// positive, or nothing is computed.
			if (T1Client.T1Info[5] != 0)
			{
				return;
			}
			if (T1Client.T1Info[6] != 0)
			{
				return;
			}
			if (T1Client.TP1Calc.B[2] <= 0)
			{
				return;
			}
			// With a spouse, Row1 is the spouse and Row2 is this client, so the spouse's choice is
			// copied onto this client. Without one, Row2 is null and the sync block is skipped.
			if (T1Spouse != null)
			{
				Row1Client = T1Spouse;
				Row2Client = T1Client;
			}
			else
			{
				Row1Client = T1Client;
				Row2Client = T1Spouse;
			}
			if (Row2Client != null)
			{
				// The copy happens when the spouse has the ExpensesDividedChecked flag set on
				// field 7, or when this client has no value in field 7 yet. An existing answer is
				// therefore kept unless the spouse's flag forces it.
				if ((Row1Client.TP1ScheduleJ.BF[7] & TScheduleJMonthlyExpensesCheckBoxes.ExpensesDividedChecked) == TScheduleJMonthlyExpensesCheckBoxes.ExpensesDividedChecked || Row2Client.TP1ScheduleJ.PeekB(7) == 0)
				{
					// Spouse value 1 maps to DoNotDivideExpenses and value 2 maps to
					// DivideExpenses.
					if (Row1Client.TP1ScheduleJ.B[7] == 1)
					{
						Row2Client.TP1ScheduleJ.B[7] = TScheduleJMonthlyExpensesToggleValues.DoNotDivideExpenses;
					}
					else if (Row1Client.TP1ScheduleJ.B[7] == 2)
					{
						Row2Client.TP1ScheduleJ.B[7] = TScheduleJMonthlyExpensesToggleValues.DivideExpenses;
					}
					else if (Row1Client.TP1ScheduleJ.PeekB(7) == 0 && Row2Client.TP1ScheduleJ.PeekB(7) != 0)
					{
						// A spouse with no answer resets a client who has one to NoOption, so the
						// two records never disagree.
						Row2Client.TP1ScheduleJ.B[7] = TScheduleJMonthlyExpensesToggleValues.NoOption;
					}
				}
			}
			// Grows the table to 13 groups so that month numbers 1 through 12 can index it
			// directly. Tables with more groups are left as they are.
			if (T1Client.TP1ScheduleJExpensesTable.GroupCount < 13)
			{
				T1Client.TP1ScheduleJExpensesTable.GroupCount = 13;
			}
			// Resets every slot, including 0, before the rows are scanned.
			for (i = 0; i < SeniorsCounted.Length; i++) 
			{
				SeniorsCounted[i] = false;
			}
			TSingleGroup CurrentSeniorsTableRow;
			// Every seniors row is processed independently. Two rows that cover the same month
			// each call the helpers on that month's expense row, in table order.
			for (int RowIndex = 0; RowIndex < T1Client.TP1ScheduleJSeniorsTable.GroupCount; RowIndex++)
			{
				CurrentSeniorsTableRow = T1Client.TP1ScheduleJSeniorsTable[RowIndex];
					
				// Choice field 2 is the household kind. For any kind other than 3, field 4 gets
				// the MedicalChecked flag ORed in (the AND mask keeps all existing bits) and is
				// set to Checkbox1. For kind 3, the lowest three flag bits of field 4 are cleared
				// instead.
				if (CurrentSeniorsTableRow.B[2] != 3) 
				{
					CurrentSeniorsTableRow.AndOrBF(4, ~(FieldFlags)0, TSeniorescheckbox1flag.MedicalChecked); 
					CurrentSeniorsTableRow.B[4] = TSeniorsToggleValues.Checkbox1;
				} 
				else 
				{
					CurrentSeniorsTableRow.AndOrBF(4, ~(FieldFlags)7, 0);
				}
				// Item 1 is the first month and item 2 the last; both must be positive and in
				// order. For example, a row with 3 and 5 covers months 3, 4 and 5, while a row
				// with 5 and 3 is skipped entirely.
				if (Convert.ToInt64(CurrentSeniorsTableRow[1]) > 0 && Convert.ToInt64(CurrentSeniorsTableRow[2]) > 0 && Convert.ToInt64(CurrentSeniorsTableRow[2]) >= Convert.ToInt64(CurrentSeniorsTableRow[1]))
				{
					for (CurrentTable = Convert.ToInt32(CurrentSeniorsTableRow[1]); CurrentTable <= Convert.ToInt32(CurrentSeniorsTableRow[2]); CurrentTable++)
					{
						// A month is marked as covered even when the row's amount is zero or
						// negative and no helper runs, so the final clearing loop leaves that
						// month alone.
						SeniorsCounted[CurrentTable] = true;
						// Individual rows use three exclusive brackets on item 0: (0,
						// IndividualBracket1] low, (Bracket1, Bracket2] mid, and above Bracket2
						// high. Each bracket calls the expenses, personal care, laundry and food
						// helpers with its own rate set.
						if (CurrentSeniorsTableRow.B[2] == TSeniorSelect.Individual)
						{
							// In the mid bracket the threshold is the row amount itself. For
							// example, if the amount were 2 and the bounds 1 and 3, the helpers
							// would receive 2; in the other two brackets they receive 1.
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableIndividualBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableIndividualBracket2)
							{
								//Mid-range bracket
								MonthlyExpenseThresholdAmount = CurrentSeniorsTableRow[0];
							}
							else
							{
								//No partial year or lower bracket
								MonthlyExpenseThresholdAmount = 1;
							}
							// The low and mid personal care calls receive HouseHoldTwoBracket1 as
							// an extra bound. The high bracket uses the separate high-bracket
							// personal care helper, which takes no such bound.
							if (CurrentSeniorsTableRow[0] > 0 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableIndividualBracket1)
							{
								//Low-end bracket
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsIndividualLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							else if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableIndividualBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableIndividualBracket2)
							{
								//Mid-range bracket
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsIndividualMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							else if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableIndividualBracket2)
							{
								//TRAILING edge, no additional medical is applied
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsIndividualHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
						}
						else if (CurrentSeniorsTableRow.B[2] == TSeniorSelect.HouseholdWithOneSenior)
						{
							// One-senior households use the HouseHoldOne bounds for expenses,
							// personal care and laundry. Food depends on choice field 3: if the
							// row is not Combined, food follows the same bracket; if it is
							// Combined, food is chosen by the HouseHoldBracket1/Bracket2 bounds
							// below.
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldOneBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldOneBracket2)
							{
								//Mid-range bracket
								MonthlyExpenseThresholdAmount = CurrentSeniorsTableRow[0];
							}
							else
							{
								//No partial year or lower bracket
								MonthlyExpenseThresholdAmount = 1;
							}
							if (CurrentSeniorsTableRow[0] > 0 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldOneBracket1)
							{
								//Low-end bracket
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, MonthlyExpenseThresholdAmount);
								// In the low bracket this household calls the laundry overload
								// that takes no threshold argument.
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow);
								if (CurrentSeniorsTableRow.B[3] != TSeniorCombinedIncSel.Combined)
								{
									CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								}
							}
							// The Combined food check is independent of the low/mid/high blocks
							// around it. Depending on how the two sets of bounds compare, it can
							// run alongside any of them on the same month.
							if (CurrentSeniorsTableRow[0] > 0 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket1 && CurrentSeniorsTableRow.B[3] == TSeniorCombinedIncSel.Combined)
							{
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldOneBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldOneBracket2)
							{
								//Mid-range bracket
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								if (CurrentSeniorsTableRow.B[3] != TSeniorCombinedIncSel.Combined)
								{
									// A mid-bracket, non-Combined row whose amount is still at or
									// below HouseHoldBracket1 uses the dedicated middle-bracket
									// food helper, which takes only the expense row. Above that
									// bound, it uses the regular food helper with the Mid rates.
									if (CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket1)
									{
										CalcTP1ScheduleJ_CalcMonthlyFoodOneSeniorMiddleBracket((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable]);
									}
									else
									{
										CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
									}
								}
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket2 && CurrentSeniorsTableRow.B[3] == TSeniorCombinedIncSel.Combined)
							{
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							// Above HouseHoldOneBracket2 the high rate set is used, with the
							// high-bracket personal care helper.
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldOneBracket2)
							{
								//TRAILING edge, no additional medical is applied
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								if (CurrentSeniorsTableRow.B[3] != TSeniorCombinedIncSel.Combined)
								{
									CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								}
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket2 && CurrentSeniorsTableRow.B[3] == TSeniorCombinedIncSel.Combined)
							{
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldOneHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
						}
						else if (CurrentSeniorsTableRow.B[2] == TSeniorSelect.HouseholdWithTwoSeniors)
						{
							// Two-senior households follow the same pattern for expenses, personal
							// care and food. Laundry, however, has its own bounds: (0,
							// TwoBracket3] low with threshold 1, (Bracket3, Bracket4] mid, and
							// above Bracket4 high.
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket2)
							{
								//Mid-range bracket
								MonthlyExpenseThresholdAmount = CurrentSeniorsTableRow[0];
							}
							else
							{
								//No partial year or lower bracket
								MonthlyExpenseThresholdAmount = 1;
							}
							if (CurrentSeniorsTableRow[0] > 0 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1)
							{
								//Low-end bracket
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, MonthlyExpenseThresholdAmount);
								// As in the other household kinds, food follows the expense
								// bracket only when the row is not Combined.
								if (CurrentSeniorsTableRow.B[3] != TSeniorCombinedIncSel.Combined)
								{
									CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								}
							}
							if (CurrentSeniorsTableRow[0] > 0 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket1 && CurrentSeniorsTableRow.B[3] == TSeniorCombinedIncSel.Combined)
							{
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							// Low laundry always receives 1, not the computed threshold.
							if (CurrentSeniorsTableRow[0] > 0 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket3)
							{
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldBothLow, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, 1);
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket2)
							{
								//Mid-range bracket
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket1, MonthlyExpenseThresholdAmount);
								if (CurrentSeniorsTableRow.B[3] != TSeniorCombinedIncSel.Combined)
								{
									CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								}
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket1 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldBracket2 && CurrentSeniorsTableRow.B[3] == TSeniorCombinedIncSel.Combined)
							{
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							// Mid laundry receives the computed threshold. That threshold equals
							// the row amount only if the amount also falls within (TwoBracket1,
							// TwoBracket2]; otherwise it is 1.
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket3 && CurrentSeniorsTableRow[0] <= TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket4)
							{
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldBothMid, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket2)
							{
								//TRAILING edge, no additional medical is applied
								CalcTP1ScheduleJ_CalcMonthlyExpenses(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								if (CurrentSeniorsTableRow.B[3] != TSeniorCombinedIncSel.Combined)
								{
									CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
								}
							}
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldBracket2 && CurrentSeniorsTableRow.B[3] == TSeniorCombinedIncSel.Combined)
							{
								CalcTP1ScheduleJ_CalcMonthlyFood(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}

							//Above the last laundry bracket, apply the full laundry amount
							if (CurrentSeniorsTableRow[0] > TaxConstants.TP1JSeniorsTableHouseHoldTwoBracket4)
							{
								// The threshold is forced back to 1 for high laundry, whatever the
								// bracket logic above set it to. The value is recomputed at the
								// start of the next month anyway.
								MonthlyExpenseThresholdAmount = 1;
								CalcTP1ScheduleJ_CalcMonthlyLaundry(TaxConstants.TP1JSeniorsHouseHoldBothHigh, (TSingleGroup)T1Client.TP1ScheduleJExpensesTable[CurrentTable], CurrentSeniorsTableRow, MonthlyExpenseThresholdAmount);
							}
						}
					}
				}
			}
			// Starts at 1, so group 0 of the expenses table is never cleared here.
			for (X = 1; X < SeniorsCounted.Length; X++)
			{
				//Clear items 0-6 for months not covered by any senior row
				if (!SeniorsCounted[X])
				{
					((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[X]).ClearReals(new int[] {0, 1, 2, 3, 4, 5, 6});
				}
			}
		}

		/// <summary>
		/// Runs the same early-exit checks as CalcTP1ScheduleJ. It then caps item 7 of each month
		/// by a rate and totals the table; it reads items 0 through 6 as the first method left
		/// them.
		/// </summary>
		public static void CalcTP1ScheduleJPart2(T12011Client T1Client, T12011Client T1Spouse)
		{
            // Here a month is marked only when some row covering it has choice field 3 set to
            // Seperate.
            bool[] SeniorsCounted = new bool[13];
			decimal MonthlyExpenseThresholdAmount;
			int X, CurrentTable;
			if (T1Client.T1Info[3] >= TaxConstants.Age70BirthDate || T1Client.T1Info[3] <= 0)
			{
				return;
			}
			if (new ArrayList {BankruptStatus.Inactive}.Contains((BankruptStatus) T1Client.Bankrupt.B[1]))
			{
				return;
			}
			if (T1Client.T1Info.B[11] != 6)
			{
				return;
			}
			if (!(new ArrayList {TResidencyStatus.Resident, TResidencyStatus.NonResident}.Contains((TResidencyStatus) T1Client.T1Info.B[28])))
			{
				return;
			}
			if (T1Client.T1Info[5] != 0)
			{
				return;
			}
			if (T1Client.T1Info[6] != 0)
			{
				return;
			}
			if (T1Client.TP1Calc.B[2] <= 0)
			{
				return;
			}
			// Resets slots 1 through GetUpperBound(0), that is 1 through 12. Slot 0 stays at the
			// false it was created with.
			for (X = 1; X <= SeniorsCounted.GetUpperBound(0); X++) 
			{
				SeniorsCounted[X] = false;
			}

			// Check if we need to add extra rows to make room for section 2 calculations
			if (T1Client.TP1ScheduleJExpensesTable.GroupCount < 13)
			{
				T1Client.TP1ScheduleJExpensesTable.GroupCount = 13;
			}
			for (int RowIndex = 0; RowIndex < T1Client.TP1ScheduleJSeniorsTable.GroupCount; RowIndex++)
			{
				// Uses the same month-range test as the first method: first and last month
				// positive, and last not before first.
				if (Convert.ToInt64(T1Client.TP1ScheduleJSeniorsTable[RowIndex].R[1]) > 0 && Convert.ToInt64(T1Client.TP1ScheduleJSeniorsTable[RowIndex].R[2]) > 0 && Convert.ToInt64(T1Client.TP1ScheduleJSeniorsTable[RowIndex].R[2]) >= Convert.ToInt64(T1Client.TP1ScheduleJSeniorsTable[RowIndex].R[1]))
				{
					for (CurrentTable = Convert.ToInt32(T1Client.TP1ScheduleJSeniorsTable[RowIndex].R[1]); CurrentTable <= Convert.ToInt32(T1Client.TP1ScheduleJSeniorsTable[RowIndex].R[2]); CurrentTable++)
					{
						// Only a Seperate row marks a month. A month covered only by Combined rows
						// or other selections keeps the rate for unmarked months.
						if (T1Client.TP1ScheduleJSeniorsTable[RowIndex].B[3] == TSeniorCombinedIncSel.Seperate)
						{
							SeniorsCounted[CurrentTable] = true;
						}
					}
				}
			}

			// Visits every group from 1 upward, so each month gets item 7 written, including
			// months that no seniors row covers.
			for (CurrentTable = 1; CurrentTable < T1Client.TP1ScheduleJExpensesTable.GroupCount; CurrentTable++)
			{
				if (SeniorsCounted[CurrentTable])
				{
					// Marked months use TP1JSeniorsMaxRate2 and all other months use
					// TP1JSeniorsMaxRate1. The chosen rate is multiplied by the month's item 0.
					MonthlyExpenseThresholdAmount = TaxConstants.TP1JSeniorsMaxRate2;
				}
				else
				{
					MonthlyExpenseThresholdAmount = TaxConstants.TP1JSeniorsMaxRate1;
				}
				// Item 7 is the smaller of the row's Sum(1, 6) and item 0 times the rate, then
				// passed through CDollar. For example, if items 1 to 6 sum to 900, item 0 is 2 and
				// the rate is 400, the cap 800 wins. When item 0 is zero, the cap is zero.
				T1Client.TP1ScheduleJExpensesTable[CurrentTable][7] = MathUtil.CDollar(MathUtil.CFindMin(T1Client.TP1ScheduleJExpensesTable[CurrentTable].Sum(1, 6), T1Client.TP1ScheduleJExpensesTable[CurrentTable][0] * MonthlyExpenseThresholdAmount));
			}
			// Totals entry X-1 holds item X summed over the table's groups. Entries 0 through 6
			// therefore hold items 1 through 7, including the capped item 7 written just above.
			for (X = 1; X <= 7; X++) 
			{
				T1Client.TP1ScheduleJExpenseTotals[X - 1] = T1Client.TP1ScheduleJExpensesTable.SumSlips(X);
			}
		}

	}
}
