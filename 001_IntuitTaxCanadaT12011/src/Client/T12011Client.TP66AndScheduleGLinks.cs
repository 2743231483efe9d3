/*
 * Fills derived forms of a T12011Client from values already on its other forms. Each static method
 * takes the client and writes into its field-indexed groups. CalcTP1TotalIncome_CalcTP66 works
 * copy by copy: it mirrors rows of two source tables into linked tables, sets a per-row amount by
 * a mode flag, and splits and totals the results. CalcTP1TotalIncome_CalcTP2321 scales copied
 * amounts and caps a total against a limit. The LPP method spreads one amount over rows in order.
 * Inputs are read as they stand when a method is called, so the forms they come from must be
 * computed first.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client: T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Reads TL2, the tables and the trip tables at each TP66 copy index, so each of them needs
		/// at least TP66.CopyCount copies.
		/// </summary>
		static public void CalcTP1TotalIncome_CalcTP66(T12011Client T1Client)
		{
			for (int IndexClient = 0; IndexClient < T1Client.TP66.CopyCount; IndexClient++)
			{
				var TP66 = T1Client.TP66[IndexClient];
				var TL2 = T1Client.TL2[IndexClient];
				var TP66Table = T1Client.TP66Table[IndexClient];
				var TP66JanMarTripExpenses = T1Client.TP66JanMarTripExpenses[IndexClient];
				var TL2Table = T1Client.TL2Table[IndexClient];
				var TL2Part2BTable = T1Client.Tl2Part2BTable[IndexClient];
				TP66[18] = TaxConstants.TaxYear;
				int Year = 0;
				int Month = 0;
				int Day = 0;
				// TP66[25] gets the first day of TL2[2]'s month; e.g. a date on the 15th becomes
				// the 1st of that month.
				TDateTime.DecodeDate(TL2[2], ref Year, ref Month, ref Day);
				TP66[25] = new TDateTime(Year, Month, 1);
				// The end date moves to the last day of its month, but only when TL2[3] is
				// positive; otherwise TP66[26] keeps its earlier value.
				if (TL2[3] > 0)
				{
					TDateTime.DecodeDate(TL2[3], ref Year, ref Month, ref Day);
					Day = StrUtil.DaysInMonth(Year, Month);
					TP66[26] = new TDateTime(Year, Month, Day);
				}
				TP66.S[1] = T1Client.TP1.S[1];
				TP66.S[2] = T1Client.TP1.S[2];
				TP66.S[3] = T1Client.TP1.S[10];
				TP66.B[1] = TL2.B[1];
				// B[13] is left unchanged when both TL2 flags are zero. It becomes 1 when either
				// flag is 1, and 2 when a flag holds any other value.
				if (TL2.B[4] != 0 || TL2.B[5] != 0)
				{
					if (TL2.B[4] == 1 || TL2.B[5] == 1)
					{
						TP66.B[13] = 1;
					}
					else
					{
						TP66.B[13] = 2;
					}
				}
				TSingleGroup TP66Group;
				// Each TL2 row with data in fields 1–4, 6, 7 or strings 1–2 gets a linked TP66 row
				// refreshed from it. An empty row loses its link instead.
				for (int IndexTable = 0; IndexTable < TL2Table.GroupCount; IndexTable++)
				{
					var TL2SourceGroup = (TSingleGroup)TL2Table[IndexTable];
					if (!TL2SourceGroup.IsEmptyIncludes(new int[] {1, 2, 3, 4, 6, 7}, new int[] {1, 2}, new int[0]))
					{
						TP66Group = T1TaxUtil.CreateLink(TL2SourceGroup, TP66Table);
						TP66Group[1] = TL2SourceGroup[1];
						TP66Group[2] = TL2SourceGroup[2];
						TP66Group[3] = TL2SourceGroup[3];
						TP66Group.S[1] = TL2SourceGroup.S[1];
						TP66Group.S[2] = TL2SourceGroup.S[2];
						TP66Group[4] = TL2SourceGroup[4];
						TP66Group[6] = TL2SourceGroup[6];
						TP66Group[7] = TL2SourceGroup[7];
					}
					else
					{
						TP66Group = ((TPrimativeGroup)TL2SourceGroup).FindLinkSingle(TP66Table);
						if (TP66Group != null)
						{
							((TPrimativeGroup)TP66Group).RemoveLink((TPrimativeGroup)TL2SourceGroup);
						}
					}
				}
				// Deletes the TP66 rows left without a link, then links and copies the Part 2B
				// table into the trip-expense table using the same field lists.
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {TL2Table}, TP66Table);
				T1TaxUtil.LinkAndCopyTables(TL2Part2BTable, TP66JanMarTripExpenses, new int[] {1, 2, 3, 4, 6, 7}, new int[] {1, 2}, new int[0]);
				int BottomIndex = TP66Table.GroupCount - 1;
				for (int IndexTable = 0; IndexTable <= BottomIndex; IndexTable++)
				{
					TSingleGroup P66EmploymentIncomeGroup;
					var TP66TripGroup = TP66Table[IndexTable];
					// Field 5 depends on B[1], copied from TL2.B[1]. Above 1 it is field 1 times
					// TL2BatchBase. Below 1 it comes from field 5 of the linked TL2 row, and is
					// left as is when there is no link. At exactly 1 it is field 4 times
					// TL2SimpleBase.
					if (TP66.B[1] > 1)
					{
						TP66TripGroup[5] = TP66TripGroup[1] * TaxConstants.TL2BatchBase;
					}
					else if (TP66.B[1] < 1)
					{
						P66EmploymentIncomeGroup = ((TPrimativeGroup)(TP66TripGroup)).FindLinkSingle(TL2Table);
						if (P66EmploymentIncomeGroup != null)
						{
							TP66TripGroup[5] = P66EmploymentIncomeGroup[5];
						}
					}
					else
					{
						TP66TripGroup[5] = TP66TripGroup[4] * TaxConstants.TL2SimpleBase;
					}
				}
				TP66[4] = TP66Table.SumSlips(5);
				TP66[5] = TP66Table.SumSlips(7);
				BottomIndex = TP66JanMarTripExpenses.GroupCount - 1;
				for (int IndexTable = 0; IndexTable <= BottomIndex; IndexTable++)
				{
					TSingleGroup TP66TripGroup = TP66JanMarTripExpenses[IndexTable];
					if (TP66.B[1] > 1)
					{
						TP66TripGroup[5] = TP66TripGroup[1] * TaxConstants.TL2BatchBase;
					}
					else if (TP66.B[1] < 1)
					{
						var P66EmploymentIncomeGroup = ((TPrimativeGroup)(TP66TripGroup)).FindLinkSingle(TL2Part2BTable);
						if (P66EmploymentIncomeGroup != null)
						{
							TP66TripGroup[5] = P66EmploymentIncomeGroup[5];
						}
					}
					else
					{
						TP66TripGroup[5] = TP66TripGroup[4] * TaxConstants.TL2SimpleBase;
					}
				}
				TP66[35] = TP66JanMarTripExpenses.SumSlips(5);
				TP66[36] = TP66JanMarTripExpenses.SumSlips(7);
				// Splits TL2[13] in proportion to the field-7 totals of the two tables. E.g.
				// TL2[13] 1000, TP66[5] 3000 and TP66[36] 1000 give TP66[7] 750, so TP66[38] gets
				// the other 250.
				TP66[7] = MathUtil.CDollar(TL2[13] * MathUtil.CSafeDivide(TP66[5], TP66.NCSum(new int[] {5, 36})));
				TP66[37] = TL2[41];
				TP66[38] = MathUtil.CFindPos(TL2[13] - TP66[7]);
				TP66[39] = MathUtil.CFindPos(TP66[35] - TP66[37]);
				TP66[40] = MathUtil.CFindPos(TP66[36] - TP66[38]);
				TP66[41] = MathUtil.CDollar(TP66[39] * TaxConstants.TP66LongHaulTripExpenseRate);
				// Writes the sum of fields 40 and 41 into both 42 and 31. The same pattern below
				// puts 9 plus 10 into 11 and 30.
				StructUtil.Assign2Values(TP66, 42, TP66, 31, TP66.Sum(40, 41));
				TP66[6] = MathUtil.CFindPos(TL2[10]);
				TP66[8] = MathUtil.CFindPos(TP66[4] - TP66[6]);
				TP66[9] = MathUtil.CFindPos(TP66[5] - TP66[7]);
				TP66[10] = MathUtil.CDollar(TP66[8] * TaxConstants.TP66NonLongHaulTripExpenseRate);
				StructUtil.Assign2Values(TP66, 11, TP66, 30, TP66.Sum(9, 10));
				TP66[32] = TP66.Sum(30, 31);
				TP66[12] = T1Client.T1Info[7];
				TP66.S[4] = T1Client.T1Info.S[11];
				TP66.B[5] = TL2.B[3];
				// Fields 13 to 15 are copied only when their flag is exactly 1; any other value
				// zeroes them, so no earlier amount remains.
				if (TP66.B[5] == 1)
				{
					TP66[13] = TL2[30];
				}
				else
				{
					TP66[13] = 0M;
				}
				if (TL2.B[4] == 1)
				{
					TP66[14] = TL2[31];
				}
				else
				{
					TP66[14] = 0M;
				}
				if (TL2.B[5] == 1)
				{
					TP66[15] = TL2[32];
				}
				else
				{
					TP66[15] = 0M;
				}
				TP66[17] = T1Client.T1Info[7];
				TP66.S[8] = TL2.S[11];
				TP66.S[9] = TL2.S[13];
				TP66.S[20] = TL2.S[12];
				TP66.B[9] = TL2.B[6];
				if (TP66.B[9] == 1)
				{
					// TP66[51] is used as it stands. The result is floored at zero.
					TP66[0] = MathUtil.CFindPos(TP66[11] + TP66[51] - TL2[36]);
				}
				else
				{
					TP66[0] = 0M;
				}
			}
		}

		static public void CalcTP1TotalIncome_CalcTP2321(T12011Client T1Client)
		{
			T1Client.TP2321[0] = TaxConstants.TaxYear;
			T1Client.TP2321.S[0] = T1Client.T1Info.S[4];
			T1Client.TP2321.S[1] = T1Client.T1Info.S[3];
			T1Client.TP2321.S[2] = T1Client.T1Info.S[1];
			T1Client.TP2321.S[3] = T1Client.TP1Calc.S[2];
			T1Client.TP2321.S[4] = T1Client.T1Info.S[10];
			// Each odd field from 9 to 17 is copied, and the next even field holds it scaled by 2,
			// 3/2 or 4/3 through CDollar; e.g. 300 in [13] gives 400 in [14].
			T1Client.TP2321[9] = T1Client.TP7267[97];
			T1Client.TP2321[10] = T1Client.TP2321[9] * 2;
			T1Client.TP2321[11] = T1Client.TP7267[98];
			T1Client.TP2321[12] = MathUtil.CDollar(T1Client.TP2321[11] * 3 / 2);
			T1Client.TP2321[13] = T1Client.TP7267[103];
			T1Client.TP2321[14] = MathUtil.CDollar(T1Client.TP2321[13] * 4 / 3);
			T1Client.TP2321[15] = T1Client.TP7267[102];
			T1Client.TP2321[16] = MathUtil.CDollar(T1Client.TP2321[15] * 4 / 3);
			T1Client.TP2321[17] = T1Client.TP726202[62];
			T1Client.TP2321[18] = MathUtil.CDollar(T1Client.TP2321[17] * 4 / 3);
			T1Client.TP2321[27] = T1Client.TP7267[126] + T1Client.TP726202[63];
			// [28] is used as it stands, divided by 10000 first; e.g. [27] 500 and [28] 25000 give
			// 200.
			T1Client.TP2321[29] = MathUtil.CSafeDivide(T1Client.TP2321[27], T1Client.TP2321[28] / 10000.00M);
			T1Client.TP2321[34] = T1Client.TP7267[124] + T1Client.TP726202[64];
			T1Client.TP2321[36] = T1Client.TP2321[34] * 2;
			// Sum(10, 18, 2) adds only the even scaled fields. [21] below is this total less
			// T1ABIL[30], floored at zero.
			T1Client.TP2321[19] = T1Client.TP2321.Sum(10, 18, 2) + T1Client.TP2321.NCSum(new int[] {29, 36});
			T1Client.TP2321[20] = T1Client.T1ABIL[30];
			T1Client.TP2321[21] = MathUtil.CFindPos(T1Client.TP2321[19] - T1Client.TP2321[20]);
			T1TaxUtil.LinkAndCopyTables(T1Client.T1ABILTable, T1Client.TP2321InvestmentTable, new int[] {1, 3, 4, 5, 6}, new int[] {1}, new int[0]);
			T1Client.TP2321[1] = T1Client.TP2321InvestmentTable.SumSlips(4);
			T1Client.TP2321[2] = T1Client.TP2321InvestmentTable.SumSlips(5);
			T1Client.TP2321[3] = T1Client.TP2321InvestmentTable.SumSlips(3);
			T1Client.TP2321[4] = T1Client.TP2321InvestmentTable.SumSlips(6);
			T1Client.TP2321[5] = SumRL15Table(T1Client, 11);
			T1Client.TP2321[6] = T1Client.TP2321.Sum(4, 5);
			// [32] caps [6] at [21] and [33] keeps the excess, half of which goes to [26]; e.g.
			// [6] 900 and [21] 600 give 600, 300 and 150.
			T1Client.TP2321[32] = MathUtil.CFindMin(T1Client.TP2321[6], T1Client.TP2321[21]);
			T1Client.TP2321[33] = T1Client.TP2321[6] - T1Client.TP2321[32];
			T1Client.TP2321[26] = MathUtil.CDollar(T1Client.TP2321[33] / 2);
		}
		/// <summary>
		/// Walks the destination rows from last to first, so a deletion does not shift rows not yet
		/// visited. A row is deleted when it links to any row of any source table.
		/// </summary>
		static public void CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(TExpandingGroup[] SourceGroups, TExpandingGroup DestGroup)
		{
			for (int IndexDest = DestGroup.GroupCount - 1; IndexDest >= 0; IndexDest--)
			{
				var DestGroupSingle = DestGroup[IndexDest];
				var FoundFlag = false;
				for (int IndexSourceTables = 0; IndexSourceTables <= SourceGroups.GetUpperBound(0); IndexSourceTables++)
				{
					TExpandingGroup SourceGroup = SourceGroups[IndexSourceTables];
					for (int IndexSource = 0; IndexSource < SourceGroup.GroupCount; IndexSource++)
					{
						TSingleGroup SourceGroupSingle = SourceGroup[IndexSource];
						if (((TPrimativeGroup)(DestGroupSingle)).FindLinkSingle(SourceGroupSingle) != null)
						{
							FoundFlag = true;
						}
					}
				}
				if (FoundFlag)
				{
					DestGroup.DeleteGroup(IndexDest);
				}
			}
		}
		/// <summary>
		/// Copies the available amounts into fields 1, 5, 8, 11, 14, 17 and 20, the first field of
		/// each three-field row.
		/// </summary>
		static public void CalcTP1TotalIncome_CalcScheduleG_CalcLPPApplied(T12011Client T1Client)
		{
			T1Client.TP1LPP[1] = T1Client.T1LPP[1];
			for (int IndexT1LPPRowParameter = 5; IndexT1LPPRowParameter < 21; IndexT1LPPRowParameter += 3)
			{
				T1Client.TP1LPP[IndexT1LPPRowParameter] = T1Client.T1LPP[IndexT1LPPRowParameter];
			}
			// The Schedule G amount, floored at zero, is used up row by row. Each row's middle
			// field takes the smaller of what is left and the row's amount, and its third field
			// keeps the unused part. E.g. 1000 against rows of 600, 300 and 500 applies 600, 300
			// and 100, leaves 0, 0 and 400 unused, and later rows apply 0.
			var ScheduleGApplyAmount = MathUtil.CFindPos(T1Client.TP1ScheduleG[104]);
			T1Client.TP1LPP[2] = MathUtil.CFindMin(ScheduleGApplyAmount, T1Client.TP1LPP[1]);
			ScheduleGApplyAmount = MathUtil.CFindPos(ScheduleGApplyAmount - T1Client.TP1LPP[2]);
			T1Client.TP1LPP[3] = MathUtil.CFindPos(T1Client.TP1LPP[1] - T1Client.TP1LPP[2]);
			// The index is each row's third field, 7 to 22, so the rows written are fields 5–7
			// through 20–22; the row of fields 1 to 3 is handled above.
			for (int IndexLPPRow0 = 7; IndexLPPRow0 < 23; IndexLPPRow0 += 3)
			{
				T1Client.TP1LPP[IndexLPPRow0 - 1] = MathUtil.CFindMin(ScheduleGApplyAmount, T1Client.TP1LPP[IndexLPPRow0 - 2]);
				ScheduleGApplyAmount = MathUtil.CFindPos(ScheduleGApplyAmount - T1Client.TP1LPP[IndexLPPRow0 - 1]);
				T1Client.TP1LPP[IndexLPPRow0] = MathUtil.CFindPos(T1Client.TP1LPP[IndexLPPRow0 - 2] - T1Client.TP1LPP[IndexLPPRow0 - 1]);
			}
			// Fields 24 and 25 then total the available and applied columns.
			T1Client.TP1LPP[23] = T1Client.TP1012A[55];
			T1Client.TP1LPP[24] = T1Client.TP1LPP.NCSum(new int[] {1, 5, 8, 11, 14, 17, 20});
			T1Client.TP1LPP[25] = T1Client.TP1LPP.NCSum(new int[] {2, 6, 9, 12, 15, 18, 21});
			// Adds the remaining columns 7 to 22 in steps of 3, plus column 3, the first
			// row's remainder, then adds TP1012A[55] through column 23.
			T1Client.TP1LPP[26] = T1Client.TP1LPP.Sum(7, 23, 3) + T1Client.TP1LPP[3] + T1Client.TP1LPP[23];
		}
	}
}
