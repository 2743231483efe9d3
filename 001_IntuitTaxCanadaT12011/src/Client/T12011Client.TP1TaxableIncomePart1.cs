/*
 * Computes the Quebec TP-1 taxable-income figures for one return. CalcTP1TaxableIncomePart1 runs
 * the supporting calculations and fills TP-1 deduction rows 77, 78, 79, 80 and 204. It rebuilds
 * the TP-726.21 remote-area and trip tables from the T2222 residence and travel tables, then
 * totals deductions into TP1[67], [42], [68] and [38]. CalcTP1NonCapitalLosses spreads loss
 * carryforwards against the income left after credits and deductions, and writes TP1[76], [84] and
 * [85]. Both methods do nothing unless TP1Calc.B[2] is positive.
 */
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using StructUtil = Intuit.Tax.Engine.Util.StructUtil;
namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Works on three loss groups in TP1NonCapitalLosses: rows 1–29, 41–78 and 91–128. Each
		/// group has an opening row (1, 41, 91) and then year triples of available, applied and
		/// remaining, three rows apart. Each group also has a current-year row (23, 72, 122) and
		/// total rows.
		/// </summary>
		public static void CalcTP1NonCapitalLosses(T12011Client T1Client)
		{
			// Without this flag the whole table, including TP1[76], [84] and [85], is left as it
			// is.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// The available amounts come from the federal loss table, so only applied,
				// remaining and total rows are computed here.
				T1Client.TP1NonCapitalLosses[1] = T1Client.T1NonCapitalLosses[1];
				for (int index1 = 5; index1 < 21; index1 = index1 + 3)
					T1Client.TP1NonCapitalLosses[index1] = T1Client.T1NonCapitalLosses[index1];
				T1Client.TP1NonCapitalLosses[41] = T1Client.T1NonCapitalLosses[41];
				for (int index2 = 45; index2 < 70; index2 = index2 + 3)
					T1Client.TP1NonCapitalLosses[index2] = T1Client.T1NonCapitalLosses[index2];
				T1Client.TP1NonCapitalLosses[91] = T1Client.T1NonCapitalLosses[91];
				for (int index3 = 95; index3 < 120; index3 = index3 + 3)
					T1Client.TP1NonCapitalLosses[index3] = T1Client.T1NonCapitalLosses[index3];
				// Turns listed TP-1 credit lines plus donations into one credit amount, using the
				// credit rate.
				decimal creditAmount = (T1Client.TP1.NCSum(new int[7] { 49, 101, 107, 111, 113, 115, 116 }) + T1Client.TP1Donations[20]) * T12011Client.TaxConstants.TP1LossesToApplyCreditRate;
				// Converts the credit back into the income it covers, bracket by bracket. The
				// first bracket's credit is divided by its own rate.
				decimal firstBracketIncome = MathUtil.CFindMin(creditAmount, T12011Client.TaxConstants.TP1LossesToApplyFirstAmount) / T12011Client.TaxConstants.TP1LossesToApplyFirstRate;
				decimal excessCredit = MathUtil.CFindPos(creditAmount - T12011Client.TaxConstants.TP1LossesToApplyFirstAmount);
				decimal secondBracketIncome = firstBracketIncome + MathUtil.CFindMin(excessCredit, T12011Client.TaxConstants.TP1LossesToApplySecondAmount - T12011Client.TaxConstants.TP1LossesToApplyFirstAmount) / T12011Client.TaxConstants.TP1LossesToApplySecondRate;
				// Credit above QCHighBaseAmount is left over for the third-rate division on the
				// next line.
				decimal thirdBracketCredit = MathUtil.CFindPos(excessCredit - (T12011Client.TaxConstants.QCHighBaseAmount - T12011Client.TaxConstants.TP1LossesToApplyFirstAmount));
				// Income already covered by credits, plus other credit lines grossed up at the
				// credit rate, minus ScheduleE[1] grossed up the same way. Losses are only applied
				// to income above this amount.
				decimal shelteredIncome = MathUtil.CFindPos(secondBracketIncome + thirdBracketCredit / T12011Client.TaxConstants.TP1LossesToApplyThirdRate + MathUtil.CDollar((T1Client.TP1.NCSum(new int[2] { 153, 154 }) + T1Client.TP1.PeekR(162) + T1Client.TP1.PeekR(208) + T1Client.TP1ScheduleE.PeekR(17)) / T12011Client.TaxConstants.TP1LossesToApplyCreditRate) - MathUtil.CDollar(T1Client.TP1ScheduleE.PeekR(1) / T12011Client.TaxConstants.TP1LossesToApplyCreditRate));
				decimal incomeRemaining;
				// When Bankrupt.B[1] is 2, no income is left to absorb losses, so every applied
				// row comes out zero.
				if (T1Client.Bankrupt.B[1] != 2)
				{
					incomeRemaining = MathUtil.CFindPos(T1Client.TP1[71] - shelteredIncome - T1Client.TP1.NCSum(new int[4] { 75, 79, 81, 83 }));
				}
				else
				{
					incomeRemaining = 0;
				}
				decimal deductionLimit;
				// Bit 1 of RF marks the cell as set. Only then is the entered value used as a cap;
				// otherwise 999999999 serves as no cap.
				if (((int)T1Client.TP1.RF[76] & 1) != 0)
				{
					deductionLimit = MathUtil.CFindPos(T1Client.TP1.PeekR(76));
				}
				else
				{
					deductionLimit = 999999999.0m;
				}
				// The second group can never use more than the positive part of T1[44], and can be
				// capped further by row 74 when it is set.
				decimal secondGroupLimit = MathUtil.CFindPos(T1Client.T1[44]);
				if (((int)T1Client.TP1NonCapitalLosses.RF[74] & 1) != 0)
				{
					secondGroupLimit = MathUtil.CFindMin(secondGroupLimit, T1Client.TP1NonCapitalLosses.PeekR(74));
				}
				decimal thirdGroupLimit;
				if (((int)T1Client.TP1NonCapitalLosses.RF[124] & 1) != 0)
				{
					thirdGroupLimit = T1Client.TP1NonCapitalLosses.PeekR(124);
				}
				else
				{
					thirdGroupLimit = 999999999.0m;
				}
				decimal firstGroupLimit;
				if (((int)T1Client.TP1NonCapitalLosses.RF[25] & 1) != 0)
				{
					firstGroupLimit = T1Client.TP1NonCapitalLosses.PeekR(25);
				}
				else
				{
					firstGroupLimit = 999999999.0m;
				}
				// Each applied amount is the smallest of income left, group cap, overall cap and
				// amount available. Example: income 10000, group cap 4000, no overall cap,
				// available 6000 gives 4000. Income left then drops to 6000 and the group cap to
				// 0.
				T1Client.TP1NonCapitalLosses[42] = MathUtil.CFindMinList(new decimal[4] { incomeRemaining, secondGroupLimit, deductionLimit, T1Client.TP1NonCapitalLosses[41] });
				decimal secondGroupApplied = T1Client.TP1NonCapitalLosses[42];
				incomeRemaining = MathUtil.CFindPos(incomeRemaining - secondGroupApplied);
				secondGroupLimit = MathUtil.CFindPos(secondGroupLimit - secondGroupApplied);
				deductionLimit = MathUtil.CFindPos(deductionLimit - secondGroupApplied);
				T1Client.TP1NonCapitalLosses[92] = MathUtil.CFindMinList(new decimal[4] { incomeRemaining, thirdGroupLimit, deductionLimit, T1Client.TP1NonCapitalLosses[91] });
				decimal thirdGroupAmount = T1Client.TP1NonCapitalLosses[91];
				incomeRemaining = MathUtil.CFindPos(incomeRemaining - thirdGroupAmount);
				thirdGroupLimit = MathUtil.CFindPos(thirdGroupLimit - thirdGroupAmount);
				deductionLimit = MathUtil.CFindPos(deductionLimit - thirdGroupAmount);
				T1Client.TP1NonCapitalLosses[2] = MathUtil.CFindMinList(new decimal[4] { incomeRemaining, firstGroupLimit, deductionLimit, T1Client.TP1NonCapitalLosses[1] });
				decimal firstGroupAmount = T1Client.TP1NonCapitalLosses[1];
				incomeRemaining = MathUtil.CFindPos(incomeRemaining - firstGroupAmount);
				deductionLimit = MathUtil.CFindPos(deductionLimit - firstGroupAmount);
				firstGroupLimit = MathUtil.CFindPos(firstGroupLimit - firstGroupAmount);
				// For each year, the second group is applied first, then the third, then the
				// first. Earlier groups in this order take income first.
				for (int index = 1; index < 10; index++)
				{
					T1Client.TP1NonCapitalLosses[43 + index * 3] = MathUtil.CFindMinList(new decimal[4] { incomeRemaining, secondGroupLimit, deductionLimit, T1Client.TP1NonCapitalLosses[42 + index * 3] });
					decimal secondYearApplied = T1Client.TP1NonCapitalLosses[43 + index * 3];
					incomeRemaining = MathUtil.CFindPos(incomeRemaining - secondYearApplied);
					secondGroupLimit = MathUtil.CFindPos(secondGroupLimit - secondYearApplied);
					deductionLimit = MathUtil.CFindPos(deductionLimit - secondYearApplied);
					T1Client.TP1NonCapitalLosses[93 + index * 3] = MathUtil.CFindMinList(new decimal[4] { incomeRemaining, thirdGroupLimit, deductionLimit, T1Client.TP1NonCapitalLosses[92 + index * 3] });
					decimal thirdYearApplied = T1Client.TP1NonCapitalLosses[93 + index * 3];
					incomeRemaining = MathUtil.CFindPos(incomeRemaining - thirdYearApplied);
					thirdGroupLimit = MathUtil.CFindPos(thirdGroupLimit - thirdYearApplied);
					deductionLimit = MathUtil.CFindPos(deductionLimit - thirdYearApplied);
					// The first group has only six year triples (rows 5–22), against nine for the
					// other two groups.
					if (index <= 6)
					{
						T1Client.TP1NonCapitalLosses[3 + index * 3] = MathUtil.CFindMinList(new decimal[4] { incomeRemaining, firstGroupLimit, deductionLimit, T1Client.TP1NonCapitalLosses[2 + index * 3] });
						decimal firstYearApplied = T1Client.TP1NonCapitalLosses[3 + index * 3];
						incomeRemaining = MathUtil.CFindPos(incomeRemaining - firstYearApplied);
						firstGroupLimit = MathUtil.CFindPos(firstGroupLimit - firstYearApplied);
						deductionLimit = MathUtil.CFindPos(deductionLimit - firstYearApplied);
					}
				}
				// Row 4 is the remaining amount for opening row 1; row 28 is cleared.
				T1Client.TP1NonCapitalLosses[4] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[1] - T1Client.TP1NonCapitalLosses[2]);
				T1Client.TP1NonCapitalLosses[28] = 0;
				// Rows 23, 27 and 29 all receive TP1012A[87].
				StructUtil.AssignValues(new StructUtil.TValueRef[3]
				{
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 23),
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 27),
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 29)
				}, T1Client.TP1012A[87]);
				// Walks rows 22, 19, …, 7 and sets each to available minus applied. For example,
				// row 22 = row 20 − row 21, floored at zero.
				for (int index = 22; index > 6; index -= 3)
				{
					T1Client.TP1NonCapitalLosses[index] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[index - 2] - T1Client.TP1NonCapitalLosses[index - 1]);
				}
				T1Client.TP1NonCapitalLosses[43] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[41] - T1Client.TP1NonCapitalLosses[42]);
				// Row 77 repeats the opening remaining amount. Rows 72, 76 and 78 then take
				// TP1SelfEmploy[34].
				T1Client.TP1NonCapitalLosses[77] = T1Client.TP1NonCapitalLosses[43];
				StructUtil.AssignValues(new StructUtil.TValueRef[3]
				{
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 72),
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 76),
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 78)
				}, T1Client.TP1SelfEmploy[34]);
				for (int index = 71; index > 46; index -= 3)
				{
					T1Client.TP1NonCapitalLosses[index] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[index - 2] - T1Client.TP1NonCapitalLosses[index - 1]);
				}
				T1Client.TP1NonCapitalLosses[93] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[91] - T1Client.TP1NonCapitalLosses[92]);
				// Same pattern for the third group: row 127 repeats row 93, and rows 122, 126 and
				// 128 take TP1012A[36].
				T1Client.TP1NonCapitalLosses[127] = T1Client.TP1NonCapitalLosses[93];
				StructUtil.AssignValues(new StructUtil.TValueRef[3]
				{
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 122),
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 126),
					StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 128)
				}, T1Client.TP1012A[36]);
				for (int index = 121; index > 96; index -= 3)
				{
					T1Client.TP1NonCapitalLosses[index] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[index - 2] - T1Client.TP1NonCapitalLosses[index - 1]);
				}
				// Group totals: available, applied, then remaining. The remaining total includes
				// the current-year row (23, 72 or 122).
				T1Client.TP1NonCapitalLosses[24] = T1Client.TP1NonCapitalLosses.NCSum(new int[7] { 1, 5, 8, 11, 14, 17, 20 });
				T1Client.TP1NonCapitalLosses[25] = T1Client.TP1NonCapitalLosses.NCSum(new int[7] { 2, 6, 9, 12, 15, 18, 21 });
				T1Client.TP1NonCapitalLosses[26] = T1Client.TP1NonCapitalLosses.NCSum(new int[8] { 4, 7, 10, 13, 16, 19, 22, 23 });
				T1Client.TP1NonCapitalLosses[73] = T1Client.TP1NonCapitalLosses.NCSum(new int[10] { 41, 45, 48, 51, 54, 57, 60, 63, 66, 69 });
				T1Client.TP1NonCapitalLosses[74] = T1Client.TP1NonCapitalLosses.NCSum(new int[10] { 42, 46, 49, 52, 55, 58, 61, 64, 67, 70 });
				T1Client.TP1NonCapitalLosses[75] = T1Client.TP1NonCapitalLosses.NCSum(new int[10] { 47, 50, 53, 56, 59, 62, 65, 68, 71, 72 });
				T1Client.TP1NonCapitalLosses[123] = T1Client.TP1NonCapitalLosses.NCSum(new int[10] { 91, 95, 98, 101, 104, 107, 110, 113, 116, 119 });
				T1Client.TP1NonCapitalLosses[124] = T1Client.TP1NonCapitalLosses.NCSum(new int[10] { 92, 96, 99, 102, 105, 108, 111, 114, 117, 120 });
				T1Client.TP1NonCapitalLosses[125] = T1Client.TP1NonCapitalLosses.NCSum(new int[10] { 97, 100, 103, 106, 109, 112, 115, 118, 121, 122 });
				// The TP-1 loss deduction is the three applied totals plus row 129.
				T1Client.TP1[76] = T1Client.TP1NonCapitalLosses.NCSum(new int[4] { 25, 74, 124, 129 });
				T1Client.TP1[84] = T1Client.TP1.NCSum(new int[7] { 75, 76, 77, 78, 79, 81, 83 });
				// TP1[85] is net income TP1[71] minus the deductions summed on the line above,
				// floored at zero.
				T1Client.TP1[85] = MathUtil.CFindPos(T1Client.TP1[71] - T1Client.TP1[84]);
			}
		}

		/// <summary>
		/// Builds the TP-1 Other Deductions total in row 110 from the RL-1 and T4E amounts and the
		/// entered other-income rows.
		/// </summary>
		public static void CalcTP1TaxableIncomePart1_CalcTP1IndianDeduction(T12011Client T1Client)
		{
			T1Client.TP1OtherDed[105] = T1Client.RL1Summary[15];
			T1Client.TP1OtherDed[107] = T1Client.T4E[0];
			decimal otherIncomeTotal = 0;
			// Adds column 0 of every entered row; an empty table gives 0.
			for (int index = 0; index < T1Client.TP1OtherDedOtherIndianIncome.GroupCount; index++)
			{
				decimal otherIncome = ((TSingleGroup)T1Client.TP1OtherDedOtherIndianIncome[index]).R[0];
				otherIncomeTotal += otherIncome;
			}
			// Runs after the totalling loop, so any row it adds is not counted on this pass.
			T1Client.TP1OtherDedOtherIndianIncome.AddBlankLine(new int[1], new int[1], new int[0]);
			// Rows 105 and 107 are written above before this sum, so their new values are
			// included.
			T1Client.TP1OtherDed[110] = otherIncomeTotal + T1Client.TP1OtherDed.Sum(105, 109);
		}

		/// <summary>
		/// Computes the deduction for workers in TP1OtherDed[104] from employment-type TP-1 lines,
		/// other income and Schedule L.
		/// </summary>
		public static void CalcTP1TaxableIncomePart1_CalcDeductionForWorkers(T12011Client T1Client)
		{
			T1Client.TP1OtherDed[96] = MathUtil.CFindPos(T1Client.TP1[10] + T1Client.TP1[16] + T1Client.TP1[18]);
			T1Client.TP1OtherDed[121] = T1Client.TP1OtherDed[118] + T1Client.TP1OtherDed[119] + T1Client.TP1OtherDed[120];
			T1Client.TP1OtherDed[122] = MathUtil.CFindPos(T1Client.TP1OtherDed[96] - T1Client.TP1OtherDed[121]);
			T1Client.TP1OtherDed[97] = T1Client.TP1OtherIncome[78];
			T1Client.TP1OtherDed[98] = T1Client.TP1OtherIncome[16];
			T1Client.TP1OtherDed[55] = T1Client.TP1OtherIncome[91];
			T1Client.TP1OtherDed[99] = MathUtil.CFindPos(T1Client.TP1ScheduleL[9]);
			T1Client.TP1OtherDed[100] = T1Client.TP1OtherDed[122] + T1Client.TP1OtherDed.NCSum(new int[4] { 97, 98, 99, 55 });
			// Reads rows 105, 106 and 108, so the Indian-deduction calculation must already have
			// set rows 105 and 107.
			T1Client.TP1OtherDed[101] = T1Client.TP1OtherDed.NCSum(new int[3] { 105, 106, 108 });
			T1Client.TP1OtherDed[102] = MathUtil.CFindPos(T1Client.TP1OtherDed[100] - T1Client.TP1OtherDed[101]);
			T1Client.TP1OtherDed[103] = 6m;
			// Six percent of row 102, rounded by CDollar and capped at TP1DeductionForWorkers.
			// Example: 20000 gives 1200 unless the cap is lower.
			T1Client.TP1OtherDed[104] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.TP1OtherDed[102] * (T1Client.TP1OtherDed[103] / 100m)), T12011Client.TaxConstants.TP1DeductionForWorkers);
		}

		/// <summary>
		/// Each helper writes rows that the following lines copy into TP-1. The spouse is passed on
		/// only to CalcInvestments.
		/// </summary>
		public static void CalcTP1TaxableIncomePart1(T12011Client T1Client, T12011Client T1Spouse)
		{
			TSingleGroup currentRemoteArea = null;
			if (T1Client.TP1Calc.B[2] > 0)
			{
				CalcLPL(T1Client);
				CalcTP729(T1Client);
				T1Client.TP1[77] = T1Client.TP729.NCSum(new int[2] { 27, 88 });
				CalcInvestments(T1Client, T1Spouse);
				T1Client.TP1[43] = T1Client.TP1ScheduleN[14];
				CalcTP72602(T1Client);
				CalcTP72630(T1Client);
				T1Client.TP1[78] = T1Client.TP7267[130] + T1Client.TP726202[61];
				// The Indian deduction must run before the workers deduction, which reads its rows
				// 105 and 106.
				CalcTP1TaxableIncomePart1_CalcTP1IndianDeduction(T1Client);
				T1Client.TP1[79] = T1Client.TP1OtherDed[110];
				CalcTP1TaxableIncomePart1_CalcDeductionForWorkers(T1Client);
				T1Client.TP1[204] = T1Client.TP1OtherDed[104];
				T1Client.TP72621.S[0] = T1Client.T1Info.S[4];
				T1Client.TP72621.S[1] = T1Client.T1Info.S[3];
				T1Client.TP72621.S[2] = T1Client.T1Info.S[1];
				T1Client.TP72621[23] = T12011Client.TaxConstants.TaxYear;
				// Keeps one linked remote-area row for each residence row with a nonzero column 2
				// or 3.
				for (int index1 = 0; index1 < T1Client.T2222NewResidenceTable.GroupCount; index1++)
				{
					TSingleGroup residence = T1Client.T2222NewResidenceTable[index1];
					TSingleGroup matchingRemoteArea = null;
					// Walks backwards so DeleteGroup does not shift rows still to be visited. Rows
					// whose residence link is gone are removed.
					for (int index2 = T1Client.TP72621RemoteAreaTable.GroupCount - 1; index2 >= 0; index2--)
					{
						currentRemoteArea = T1Client.TP72621RemoteAreaTable[index2];
						TSingleGroup linkedResidence = ((TPrimativeGroup)currentRemoteArea).FindLinkSingle(T1Client.T2222NewResidenceTable);
						if (linkedResidence == null)
						{
							T1Client.TP72621RemoteAreaTable.DeleteGroup(index2);
						}
						else if (((TPrimativeGroup)residence).SlipNo == ((TPrimativeGroup)linkedResidence).SlipNo)
						{
							matchingRemoteArea = currentRemoteArea;
						}
					}
					// A residence with amounts gets a new or updated linked row. One without
					// amounts has its existing link removed, and the cleanup below drops that row.
					if (residence[2] != 0 || residence[3] != 0)
					{
						if (matchingRemoteArea == null)
						{
							matchingRemoteArea = T1Client.TP72621RemoteAreaTable.GetBlank();
							((TPrimativeGroup)residence).AddLink(matchingRemoteArea);
						}
						matchingRemoteArea[0] = residence[2];
						matchingRemoteArea[1] = residence[3];
						matchingRemoteArea.B[2] = residence.B[0];
						matchingRemoteArea.S[3] = residence.S[0];
						matchingRemoteArea.B[1] = residence.B[1];
					}
					else if (matchingRemoteArea != null)
					{
						((TPrimativeGroup)matchingRemoteArea).RemoveLink(residence);
					}
				}
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1] { T1Client.T2222NewResidenceTable }, T1Client.TP72621RemoteAreaTable);
				// Day counts are capped at 366, then multiplied by the zone rate T2222ZoneA.
				T1Client.TP72621[0] = MathUtil.CFindMin(366m, T1Client.T2222[30]);
				T1Client.TP72621[1] = MathUtil.CDollar(T1Client.TP72621[0] * T12011Client.TaxConstants.T2222ZoneA);
				T1Client.TP72621[2] = MathUtil.CFindMin(366m, T1Client.T2222[32]);
				T1Client.TP72621[3] = MathUtil.CDollar(T1Client.TP72621[2] * T12011Client.TaxConstants.T2222ZoneA);
				T1Client.TP72621[4] = T1Client.TP72621.NCSum(new int[2] { 1, 3 });
				T1Client.TP72621[5] = T1Client.T2222[35];
				T1Client.TP72621[6] = MathUtil.CFindPos(T1Client.TP72621[4] - T1Client.TP72621[5]);
				T1Client.TP72621[7] = MathUtil.CFindMin(366m, T1Client.T2222[50]);
				T1Client.TP72621[8] = MathUtil.CDollar(T1Client.TP72621[7] * T12011Client.TaxConstants.T2222ZoneA);
				T1Client.TP72621[9] = MathUtil.CFindMin(366m, T1Client.T2222[52]);
				T1Client.TP72621[10] = MathUtil.CDollar(T1Client.TP72621[9] * T12011Client.TaxConstants.T2222ZoneA);
				T1Client.TP72621[11] = T1Client.TP72621.NCSum(new int[2] { 8, 10 });
				T1Client.TP72621[12] = 50m;
				// Only half of the additional-residence amount counts.
				T1Client.TP72621[13] = MathUtil.CDollar(T1Client.TP72621[11] * (T1Client.TP72621[12] / 100m));
				T1Client.TP72621[14] = T1Client.T2222[55];
				T1Client.TP72621[15] = MathUtil.CFindPos(T1Client.TP72621[13] - T1Client.TP72621[14]);
				T1Client.TP72621[16] = T1Client.TP72621[6];
				T1Client.TP72621[17] = T1Client.TP72621[15];
				T1Client.TP72621[18] = T1Client.TP72621.Sum(16, 17);
				// Net income less the TP-1 deduction lines plus TP1[43]. Row 204 was set just
				// above. Row 80 is left out because it is the result being built.
				T1Client.TP72621[19] = MathUtil.CFindPos(T1Client.TP1[33] - T1Client.TP1.NCSum(new int[12] { 51, 14, 53, 58, 59, 60, 62, 64, 66, 50, 204, 205 }) + T1Client.TP1[43]);
				T1Client.TP72621[20] = 20m;
				T1Client.TP72621[21] = MathUtil.CDollar(T1Client.TP72621[19] * (T1Client.TP72621[20] / 100m));
				// The claim is the lesser of the residence amount and 20 percent of that income.
				// Example: 9000 against 40000 × 20% = 8000 puts 8000 in rows 22 and 30.
				StructUtil.Assign2Values(T1Client.TP72621, 22, T1Client.TP72621, 30, MathUtil.CFindMin(T1Client.TP72621[18], T1Client.TP72621[21]));
				// Copies ordinary and medical travel rows into one trip table. The cleanup then
				// drops trips whose source row no longer exists.
				T1TaxUtil.LinkAndCopyTables(T1Client.T2222TravelTable, T1Client.TP72621Trip, new int[4] { 1, 2, 3, 4 }, new int[0], new int[1] { 1 }, true, true);
				T1TaxUtil.LinkAndCopyTables(T1Client.T2222MedicalTravelTable, T1Client.TP72621Trip, new int[4] { 1, 2, 3, 4 }, new int[0], new int[1] { 1 }, true, true);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[2] { T1Client.T2222TravelTable, T1Client.T2222MedicalTravelTable }, T1Client.TP72621Trip);
				for (int index = T1Client.TP72621Trip.GroupCount - 1; index >= 0; index--)
				{
					// The smallest of columns 2–4 goes to column 5 when B[1] is 0 and to column 6
					// otherwise; the other column is cleared.
					if (((TSingleGroup)T1Client.TP72621Trip[index]).B[1] == 0)
					{
						((TSingleGroup)T1Client.TP72621Trip[index]).R[5] = MathUtil.CFindMin(MathUtil.CFindMin(((TSingleGroup)T1Client.TP72621Trip[index]).R[2], ((TSingleGroup)T1Client.TP72621Trip[index]).R[3]), ((TSingleGroup)T1Client.TP72621Trip[index]).R[4]);
						((TSingleGroup)T1Client.TP72621Trip[index]).R[6] = 0;
					}
					else
					{
						((TSingleGroup)T1Client.TP72621Trip[index]).R[6] = MathUtil.CFindMin(MathUtil.CFindMin(((TSingleGroup)T1Client.TP72621Trip[index]).R[2], ((TSingleGroup)T1Client.TP72621Trip[index]).R[3]), ((TSingleGroup)T1Client.TP72621Trip[index]).R[4]);
						((TSingleGroup)T1Client.TP72621Trip[index]).R[5] = 0;
					}
					// B[0] is 1 for trips linked to the medical travel table and 2 for the rest.
					if (((TPrimativeGroup)((TSingleGroup)T1Client.TP72621Trip[index])).FindLinkSingle(T1Client.T2222MedicalTravelTable) != null)
					{
						((TSingleGroup)T1Client.TP72621Trip[index]).B[0] = 1;
					}
					else
					{
						((TSingleGroup)T1Client.TP72621Trip[index]).B[0] = 2;
					}
				}
				StructUtil.Assign2Values(T1Client.TP72621, 25, T1Client.TP72621, 31, T1Client.TP72621Trip.SumSlips(5));
				StructUtil.Assign2Values(T1Client.TP72621, 26, T1Client.TP72621, 32, T1Client.TP72621Trip.SumSlips(6));
				T1Client.TP72621[33] = 50m;
				// Only half of the column-6 trip total is counted.
				T1Client.TP72621[34] = MathUtil.CDollar(T1Client.TP72621[32] * (T1Client.TP72621[33] / 100m));
				// Any positive column-0 amount in TP1STransfer sets the whole remote-area
				// deduction to 0.
				if (T1Client.TP1STransfer.SumSlips(0) > 0)
				{
					T1Client.TP72621[35] = 0;
				}
				else
				{
					T1Client.TP72621[35] = T1Client.TP72621.NCSum(new int[3] { 30, 31, 34 });
				}
				T1Client.TP72621[27] = T1Client.T1Info[7];
				T1Client.TP1[80] = T1Client.TP72621[35];
				// Same deduction lines as TP72621[19], now including row 80.
				T1Client.TP1[67] = T1Client.TP1.NCSum(new int[13] { 51, 14, 53, 58, 59, 60, 62, 64, 66, 80, 50, 204, 205 });
				// TP1[42] is not floored and can be negative. Only the total written to rows 68
				// and 38 is floored at zero.
				T1Client.TP1[42] = T1Client.TP1[33] - T1Client.TP1[67];
				StructUtil.Assign2Values(T1Client.TP1, 68, T1Client.TP1, 38, MathUtil.CFindPos(T1Client.TP1.NCSum(new int[2] { 42, 43 })));
			}
		}
	}
}
