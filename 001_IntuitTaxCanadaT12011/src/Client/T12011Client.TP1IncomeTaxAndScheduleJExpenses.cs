/*
 * Static calculation routines for a partial client class. Each routine reads and writes numbered
 * real (indexer or R), byte (B) and string (S) slots of the client's form groups. The client-level
 * routines, except CalcTP1ScheduleJ_CalcAutonomyStatus, do their work only when TP1Calc.B[2] is
 * positive. CalcTP112964 totals TP1IncomeTax slots 18 to 20, which CalcTP1Incometax fills, so the
 * income tax pass must run first. The Schedule J helpers each fill columns of one expense row from
 * TSeniorsAmounts arrays, indexed by byte choices in a seniors table row and scaled by a
 * multiplier that defaults to 1.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using Intuit.Tax.ProfileSupport.Util;
	using Intuit.Tax.Engine.Group;
	using Intuit.Tax.Engine.Util;
	using ProFileTL.Field;
	using ProFileTL.Client;
	using Intuit.Tax.Canada.T1.Client;

	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		#region Client Functions

		// Function CalcTP1Incometax Code - Quebec Income Tax Calculation

		public static void CalcTP1Incometax(T12011Client T1Client, TSingleGroup IncomeTax, bool Marginal)
		{
			// When TP1Calc.B[2] is not positive, IncomeTax is left exactly as it was.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// Thresholds go in slots 3-5, rates in 9-11 and base amounts in 15-17, so the loop
				// below can pair slot i-6 (income) with i-3 (threshold), i+3 (rate) and i+9 (base)
				// for each of the three brackets.
				IncomeTax[3] = TaxConstants.QCTaxableIncomeLowLevel;
				IncomeTax[4] = TaxConstants.QCTaxableIncomeMidLevel;
				IncomeTax[5] = TaxConstants.QCTaxableIncomeHighLevel;
				IncomeTax[9] = TaxConstants.QCLowTaxRate;
				IncomeTax[10] = TaxConstants.QCMidTaxRate;
				IncomeTax[11] = TaxConstants.QCHighTaxRate;
				IncomeTax[15] = TaxConstants.QCLowBaseAmount;
				IncomeTax[16] = TaxConstants.QCMidBaseAmount;
				IncomeTax[17] = TaxConstants.QCHighBaseAmount;

				// Slot 21 gets an income only when T1Info.B[11] is 6 or row 5 of T2203Income has a
				// positive R[4]; otherwise it is cleared and every bracket below ends up with
				// zero.
				if (T1Client.T1Info.B[11] == 6 || (T1Client.T2203Income != null && ((TSingleGroup)T1Client.T2203Income[5]).R[4] > 0))
				{
					if (Marginal)
					{
						// The marginal figure starts from the client's current TP1IncomeTax[21],
						// subtracts TP1[216] and adds TP1OtherDed[117]; it is read before
						// IncomeTax[21] is written, so passing TP1IncomeTax itself updates it in
						// place.
						IncomeTax[21] = T1Client.TP1IncomeTax[21] - T1Client.TP1[216] + T1Client.TP1OtherDed[117];
					}
					else //not marginal
					{
						IncomeTax[21] = T1Client.TP1[85];
					}
				}
				else
				{
					IncomeTax.ClearReals(21);
				}

				// The whole income goes into exactly one of slots 0-2 and the other two are
				// zeroed: at or below the mid threshold it goes to slot 0, above the high
				// threshold to slot 2, and otherwise to slot 1.
				if (IncomeTax[21] <= TaxConstants.QCTaxableIncomeMidLevel)
				{
					IncomeTax[0] = IncomeTax[21];
					IncomeTax[1] = 0;
					IncomeTax[2] = 0;
				}
				else if (IncomeTax[21] > TaxConstants.QCTaxableIncomeHighLevel)
				{
					IncomeTax[0] = 0;
					IncomeTax[1] = 0;
					IncomeTax[2] = IncomeTax[21];
				}
				else //must be between mid and high
				{
					IncomeTax[0] = 0;
					IncomeTax[1] = IncomeTax[21];
					IncomeTax[2] = 0;
				}

				// For each bracket, the taxable excess is floored at zero, the tax on it uses the
				// rate as a percentage, and the base amount is added. E.g. slot 0 = 50,000, slot 3
				// = 40,000 and slot 9 = 20 give slot 6 = 10,000, slot 12 = 2,000 and slot 18 =
				// 2,000 + slot 15.
				for (int i = 6; i <= 8; i++)
				{
					IncomeTax[i] = MathUtil.CFindPos(IncomeTax[i - 6] - IncomeTax[i - 3]);
					IncomeTax[i + 6] = MathUtil.CDollar(IncomeTax[i] * IncomeTax[i + 3] / 100);
					// A bracket holding no income gets a zero total even though its base amount is
					// set, so at most one of slots 18-20 is nonzero and their sum is the tax.
					if (IncomeTax[i - 6] > 0)
					{
						IncomeTax[i + 12] = IncomeTax[i + 6] + IncomeTax[i + 9];
					}
					else
					{
						IncomeTax[i + 12] = 0;
					}
				}
			}
		}

		public static void CalcTP1Incometax(T12011Client client, TSingleGroup incomeTax)
		{
			// The two-argument overload always uses the non-marginal income from TP1[85].
			CalcTP1Incometax(client, incomeTax, false);
		}

		// Function CalcTP1129 Code

		public static void CalcTP1129(T12011Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// Tax year, identity strings and T1Info.R[7] are copied whenever the guard passes,
				// whatever the election flag says.
				T1Client.TP1129Election.R[0] = (decimal)TaxConstants.TaxYear;
				T1Client.TP1129Election.S[0] = T1Client.T1Info.S[4];
				T1Client.TP1129Election.S[1] = T1Client.T1Info.S[3];
				T1Client.TP1129Election.S[2] = T1Client.T1Info.S[1];
				// The three address parts are joined with single spaces, so an empty part still
				// leaves its separating space.
				T1Client.TP1129Election.S[3] = T1Client.T1Info.S[7] + " " + T1Client.GetPOBox(T1Client.T1Info.S[49]) + " " + T1Client.GetRR(T1Client.T1Info.S[62]);
				T1Client.TP1129Election.S[4] = T1Client.T1Info.S[10];

				T1Client.TP1129Election.R[9] = T1Client.T1Info.R[7];

				// Only B[1] == 1 runs the election amounts; any other value clears reals 1-8 and
				// keeps R[0] and R[9].
				if (T1Client.TP1129Election.B[1] == 1)
				{
					T1Client.TP1129Election.R[1] = T1Client.RC310.R[2];
					// B[2] values 1, 2 and 3 pick the high, mid and low rate. Any other value
					// leaves R[2] at its previous content, and R[3] is then computed from that.
					switch (T1Client.TP1129Election.B[2])
					{
						case 1:
							T1Client.TP1129Election.R[2] = TaxConstants.TP1129HighRate;
							break;

						case 2:
							T1Client.TP1129Election.R[2] = TaxConstants.TP1129MidRate;
							break;

						case 3:
							T1Client.TP1129Election.R[2] = TaxConstants.TP1129LowRate;
							break;
					}

					T1Client.TP1129Election.R[3] = MathUtil.CDollar(T1Client.TP1129Election.R[1] * T1Client.TP1129Election.R[2] / 100);

					T1Client.TP1129Election.R[4] = T1Client.RC310.R[4];
					// R[5] is the lesser of the RC310 amount in R[1] and the one in R[4].
					T1Client.TP1129Election.R[5] = MathUtil.CFindMin(T1Client.TP1129Election.R[1], T1Client.TP1129Election.R[4]);

					T1Client.TP1129Election.R[6] = T1Client.RC310.R[8];
					T1Client.TP1129Election.R[7] = TaxConstants.TP1129Rate;
					T1Client.TP1129Election.R[8] = MathUtil.CDollar(T1Client.TP1129Election.R[6] * T1Client.TP1129Election.R[7] / 100);
				}
				else
				{
					T1Client.TP1129Election.ClearReals(1, 2, 3, 4, 5, 6, 7, 8);
				}
			}
			else
			{
				// Unlike the other guarded routines, this one clears its outputs when the guard
				// fails instead of leaving them.
				T1Client.TP1129Election.ClearReals(1, 2, 3, 4, 5, 6, 7, 8);
			}
		}

		// Function CalcTP112964 Code

		public static void CalcTP112964(T12011Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// Schedule E slot 0 sums the bracket totals 18-20 from CalcTP1Incometax, is
				// mirrored to TP1[150], and is then added to slot 1 in slot 2.
				T1Client.TP1ScheduleE[0] = T1Client.TP1IncomeTax.Sum(18, 20);
				T1Client.TP1[150] = T1Client.TP1ScheduleE[0];
				T1Client.TP1ScheduleE[2] = T1Client.TP1ScheduleE.Sum(0, 1);

				// The string mapping differs from the election form: S[4] takes T1Info.S[3] and
				// S[2] comes from TP1Calc.S[2].
				T1Client.TP1129.S[0] = T1Client.T1Info.S[4];
				T1Client.TP1129.S[4] = T1Client.T1Info.S[3];
				T1Client.TP1129.S[1] = T1Client.T1Info.S[1];
				T1Client.TP1129.S[2] = T1Client.TP1Calc.S[2];
				T1Client.TP1129.S[3] = T1Client.T1Info.S[10];

				T1Client.TP1129[0] = T1Client.T1172[1];
				T1Client.TP1129[1] = T1Client.T1172[2];
				T1Client.TP1129[11] = T1Client.T1172[0];
				// Slot 12 is the room left under 50000 after T1172[0], floored at zero, and slot 2
				// caps T1172[2] at that room. E.g. T1172[0] = 30,000 leaves 20,000; slot 1 =
				// 25,000 gives slot 2 = 20,000; slot 0 = 60,000 gives slot 3 = 40,000 and slot 5 =
				// 3,200 at 8%.
				T1Client.TP1129[12] = MathUtil.CFindPos(50000 - T1Client.TP1129[11]);
				T1Client.TP1129[2] = MathUtil.CFindMin(T1Client.TP1129[1], T1Client.TP1129[12]);
				T1Client.TP1129[3] = MathUtil.CFindPos(T1Client.TP1129[0] - T1Client.TP1129[2]);
				T1Client.TP1129[4] = 8;
				// The percentage is divided by 100 in decimal arithmetic before multiplying, so 8
				// becomes exactly 0.08.
				T1Client.TP1129[5] = MathUtil.CDollar(T1Client.TP1129[3] * (T1Client.TP1129[4] / 100));

				T1Client.TP1129[6] = T1Client.T1172[9];
				T1Client.TP1129[7] = 8;
				T1Client.TP1129[8] = MathUtil.CDollar(T1Client.TP1129[6] * (T1Client.TP1129[7] / 100));

				T1Client.TP1129[9] = T1Client.T1Info[7];
				T1Client.TP1129[10] = (decimal)TaxConstants.TaxYear;
			}
		}

		// Function CalcTP1ScheduleE Code
		// Forest Product Royalties table

		public static void CalcTP1ScheduleE(T12011Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				int i;
				TSingleGroup singleGroup;
				decimal fSubtractTotal = 0;
				T1Client.TP1ForestProd.CheckGroup(0);
				for (i = 0; i < T1Client.TP1ForestProd.GroupCount; i++)
				{
					singleGroup = T1Client.TP1ForestProd[i];
					// Per row: slot 2 = slots 0 + 1, slot 4 = slot 2 - slot 3, slot 8 = slot 6
					// over slot 7 as a percentage, and slot 9 applies that percentage to slot 5.
					// E.g. slots 6 and 7 of 30 and 120 give 25, and with slot 5 = 4,000, slot 9 =
					// 1,000.
					singleGroup[2] = singleGroup.Sum(0, 1);
					singleGroup[4] = singleGroup[2] - singleGroup[3];
					singleGroup[8] = MathUtil.CSafeDivide(singleGroup[6], singleGroup[7]) * 100;
					singleGroup[9] = MathUtil.CDollar(singleGroup[5] * singleGroup[8] / 100);
					singleGroup[10] = singleGroup[4] - singleGroup[9];

					// Only rows whose slot 10 remains positive add their slot 9 to the total; rows
					// at or below zero contribute nothing.
					if (singleGroup[10] > 0)
					{
						fSubtractTotal = fSubtractTotal + singleGroup[9];
					}
				}
				T1Client.TP1ForestProd.AddBlankLine(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[0], new int[0]);
				T1Client.TP1ScheduleE[30] = fSubtractTotal;
				// The total is taken at 85 percent, so 1,000 becomes 850 in slot 32.
				T1Client.TP1ScheduleE[31] = 85;
				T1Client.TP1ScheduleE[32] = MathUtil.CDollar(T1Client.TP1ScheduleE[30] * (T1Client.TP1ScheduleE[31] / 100));
			}
		}

		public static void CalcTP1ScheduleJ_CalcMonthlyExpenses(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
		{
			// Across these helpers the row columns are 0 count, 1 basic service, 2 laundry, 3
			// housekeeping, 4 food, 5 nursing and 6 personal care. Basic service is charged only
			// when item slot 0 is positive, while housekeeping and nursing are charged by the byte
			// choices in B[7] and B[9], which must be valid array indexes.
			TP1ScheduleJExpensesRow[0] = MathUtil.CDollar(SeniorsTableItem[0]);
			//basic service
			if (SeniorsTableItem[0] > 0)
			{
				TP1ScheduleJExpensesRow[1] = MathUtil.CDollar(SeniorsAmount.BasicService[1] * Multiply);
			}
			else
			{
				TP1ScheduleJExpensesRow[1] = 0;
			}

			TP1ScheduleJExpensesRow[3] = MathUtil.CDollar((SeniorsAmount.Housekeeping[SeniorsTableItem.B[7]] * Multiply));
			TP1ScheduleJExpensesRow[5] = MathUtil.CDollar(SeniorsAmount.NursingService[SeniorsTableItem.B[9]] * Multiply);
		}
		public static void CalcTP1ScheduleJ_CalcMonthlyExpenses(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
		{
			// The overload without a multiplier uses 1, so the monthly amounts go in unscaled.
			CalcTP1ScheduleJ_CalcMonthlyExpenses(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
		}

		// Function SyncUpClaimFlag Code
		// sync up both clients automatically

		public static void SyncUpClaimFlag(T12011Client T1Client, T12011Client T1Spouse)
		{
			// The lookup maps the changed client's choice to the partner's: 0 gives 1, 1 gives 0,
			// 2 gives 2, so B[0] must stay within 0..2.
			int[] comparison = new int[3] { 1, 0, 2 };

			if (T1Client.TP1Calc.B[2] > 0)
			{
				T12011Client ChangedClient;
				T12011Client OtherClient;

				//determine designated client, which is the one that have been modified
				if (T1Spouse != null && ((int)((TPrimativeGroup)T1Spouse.TP1Medical).Changes & 64) != 0)
				{
					// The spouse is the source only when bit 64 of its TP1Medical Changes is set;
					// otherwise the client is the source and OtherClient may be null when no
					// spouse exists.
					ChangedClient = T1Spouse;
					OtherClient = T1Client;
				}
				else
				{
					ChangedClient = T1Client;
					OtherClient = T1Spouse;
				}

				if (T1Spouse != null)
				{
					// With shared choice 2, both shares at zero default the changed one to 100,
					// and the partner is then forced to the remainder, so the two always sum to
					// 100; e.g. 60 on the changed side sets the other to 40.
					if (ChangedClient.TP1Medical.B[0] == 2)
					{
						if (ChangedClient.TP1Medical.PeekR(8) == 0 && OtherClient.TP1Medical.PeekR(8) == 0)
						{
							ChangedClient.TP1Medical[8] = 100;
						}

						if (OtherClient.TP1Medical.PeekR(8) != 100 - ChangedClient.TP1Medical[8])
						{
							OtherClient.TP1Medical[8] = 100 - ChangedClient.TP1Medical[8];
						}
					}

					//only sync up what has changed last time
					if (((int)ChangedClient.TP1Medical.BF[0] & 64) == 64 || OtherClient.TP1Medical.PeekB(0) != comparison[ChangedClient.TP1Medical.B[0]])
					{
						//always syncup from designated client, clean the other up automatically
						StructUtil.InitializeBooleans(comparison[ChangedClient.TP1Medical.B[0]], StructUtil.ValueRef(OtherClient.TP1Medical, 0));
					}
				}
				else
				{
					// With no spouse, a shared choice whose share is zero defaults to 100.
					if (ChangedClient.TP1Medical.B[0] == 2)
					{
						if (ChangedClient.TP1Medical.PeekR(8) == 0)
						{
							ChangedClient.TP1Medical[8] = 100;
						}
					}
				}
			}
		}

		public static void CalcTP1ScheduleJ_CalcMonthlyLaundry(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
		{
			// Laundry is looked up by item byte B[6] and written to column 2.
			TP1ScheduleJExpensesRow[2] = MathUtil.CDollar(SeniorsAmount.LaundryService[SeniorsTableItem.B[6]] * Multiply);
		}
		public static void CalcTP1ScheduleJ_CalcMonthlyLaundry(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
		{
			CalcTP1ScheduleJ_CalcMonthlyLaundry(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
		}

		public static void CalcTP1ScheduleJ_CalcMonthlyFood(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
		{
			// Food is looked up by item byte B[8] and written to column 4.
			TP1ScheduleJExpensesRow[4] = MathUtil.CDollar(SeniorsAmount.FoodService[SeniorsTableItem.B[8]] * Multiply);
		}
		public static void CalcTP1ScheduleJ_CalcMonthlyFood(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem)
		{
			CalcTP1ScheduleJ_CalcMonthlyFood(SeniorsAmount, TP1ScheduleJExpensesRow, SeniorsTableItem, 1);
		}


		// Function CalcTP1ScheduleJ_CalcMonthlyFoodOneSeniorMiddleBracket

		public static void CalcTP1ScheduleJ_CalcMonthlyFoodOneSeniorMiddleBracket(TSingleGroup TP1ScheduleJExpensesRow)
		{
			// Column 4 takes a fixed constant, replacing any food amount computed by the table
			// lookup.
			TP1ScheduleJExpensesRow[4] = MathUtil.CDollar(TaxConstants.TP1JSeniorsTableHouseHoldOneMidBracketFoodAmount);
		}

		// Function CalcTP1ScheduleJ_CalcMonthlyPersonalCare

		public static void CalcTP1ScheduleJ_CalcMonthlyPersonalCare(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal BracketDouble, decimal Multiply)
		{
			// Rows are split on whether B[4] is 2. In both branches B[10] == 2 zeroes column 6,
			// and a B[10] other than 1 or 2 leaves the column unchanged.
			if (SeniorsTableItem.B[4] != 2)
			{
				if (SeniorsTableItem.B[3] == 1 && SeniorsTableItem.B[10] == 1)
				{
					TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[SeniorsTableItem.B[3]] * Multiply);
				}
				else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
				{
					// When B[3] is 2, a scaled PersonalCare[2] below PersonalCare[3] is replaced
					// by that unscaled floor. E.g. with multiplier 1, [1] = 100 and [3] = 50, a
					// [2] of 30 gives 150, while 60 gives 160.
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
					if (SeniorsAmount.PersonalCare[SeniorsTableItem.B[4]] * Multiply < SeniorsAmount.PersonalCare[3])
					{
						TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[SeniorsTableItem.B[3]] * Multiply) + SeniorsAmount.PersonalCare[3];
					}
					else
					{
						TP1ScheduleJExpensesRow[6] = MathUtil.CDollar((SeniorsAmount.PersonalCare[SeniorsTableItem.B[3]] + SeniorsAmount.PersonalCare[SeniorsTableItem.B[4]]) * Multiply);
					}
				}
				else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
				{
					// The row count in item slot 0 picks between one and two PersonalCare[2]
					// amounts: at or below BracketDouble it counts once, above it twice.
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

		public static void CalcTP1ScheduleJ_CalcMonthlyPersonalCareHighBracket(TSeniorsAmounts SeniorsAmount, TSingleGroup TP1ScheduleJExpensesRow, TSingleGroup SeniorsTableItem, decimal Multiply)
		{
			// This variant scales PersonalCare[2] by the item count and the multiplier and adds an
			// unscaled base. E.g. [4] = 200, [2] = 30 and count 3 give 290, and the doubled branch
			// with B[4] of 2 gives 380.
			if (SeniorsTableItem.B[4] != 2)
			{
				if (SeniorsTableItem.B[3] == 1 && SeniorsTableItem.B[10] == 1)
				{
					TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[SeniorsTableItem.B[3]] * Multiply);
				}
				else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
				{
					TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[4] + (SeniorsAmount.PersonalCare[2] * SeniorsTableItem[0] * Multiply));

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
					TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[SeniorsTableItem.B[3]] + (SeniorsAmount.PersonalCare[2] * SeniorsTableItem[0] * Multiply));
				}
				else if (SeniorsTableItem.B[3] == 2 && SeniorsTableItem.B[10] == 1)
				{
					TP1ScheduleJExpensesRow[6] = MathUtil.CDollar(SeniorsAmount.PersonalCare[4] + (SeniorsAmount.PersonalCare[2] * SeniorsTableItem[0] * 2 * Multiply));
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

		//Function CalcTP1ScheduleJ_CalcAutonomyStatus - take the highest autonomy value of all rows

		public static void CalcTP1ScheduleJ_CalcAutonomyStatus(T12011Client T1Client)
		{
			// Row scores: B[2] of 1 or 2 gives B[3]'s 1 or 2. B[2] of 3 needs both B[3] and B[4]
			// positive, and gives 3 when both are 1, 5 when both are 2, and 4 when mixed. The
			// highest score wins, and an empty table yields 0.
			byte HighestAutonomy = 0;
			for (int MainGroup = 0; MainGroup < T1Client.TP1ScheduleJSeniorsTable.GroupCount; MainGroup++)
			{
				TSingleGroup AutonomyStatus = T1Client.TP1ScheduleJSeniorsTable[MainGroup];
				byte RowAutonomy = 0;

				switch (AutonomyStatus.B[2])
				{
					case 1:
					case 2:
						if (AutonomyStatus.B[3] == 1)
						{
							RowAutonomy = 1;
						}
						else if (AutonomyStatus.B[3] == 2)
						{
							RowAutonomy = 2;
						}
						break;

					case 3:
						if (AutonomyStatus.B[3] > 0 && AutonomyStatus.B[4] > 0)
						{
							if (AutonomyStatus.B[3] == 1 && AutonomyStatus.B[4] == 1)
							{
								RowAutonomy = 3;
							}
							else if (AutonomyStatus.B[3] == 2 && AutonomyStatus.B[4] == 2)
							{
								RowAutonomy = 5;
							}
							else
							{
								RowAutonomy = 4;
							}
						}
						break;
				}

				HighestAutonomy = System.Math.Max(HighestAutonomy, RowAutonomy);
			}

			T1Client.TP1ScheduleJ.AndOrBF(8, (FieldFlags)(-1), (FieldFlags)2);
			T1Client.TP1ScheduleJ.B[8] = HighestAutonomy;
		}

		#endregion
	}
}
