/*
 * Computes the TP1 net-income lines and their supporting schedules from amounts already held in
 * the client's T1 groups, slip tables and summaries, writing each result into those same groups.
 * CalcTP1NetIncome is the main path: it copies and adjusts deductions into TP1OtherDed, fills
 * TP1ScheduleR through CalcTP1NetIncome_CalcTP1ScheduleRPartA, totals RL15 slip amounts for the
 * client and an optional spouse, then runs CalcTP35801 and CalcTP1NetIncomePart2 twice in turn.
 * Part2 totals fields that the earlier steps set, so it must follow them. CalcQPP,
 * CalcAutoReimbursement and GetCCAOtherAmounts are separate helpers, and only the last two return
 * values instead of writing into groups.
 */
using System;
using System.Linq;
#pragma warning disable 612,618

using ProFileTL.Client;
using ProFileTL.Field;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Fills the PPIP lines of TP1ScheduleR in two halves, employment income then
		/// self-employment income, with the second half drawing on the first half's totals in
		/// fields 13 and 15. CalcTP1NetIncome calls it before setting TP1[205], which reads field
		/// 10 produced here.
		/// </summary>
		public static void CalcTP1NetIncome_CalcTP1ScheduleRPartA(T12012Client T1Client) // TP1
		{
			T1Client.TP1ScheduleR[14] = TaxConstants.PPIPMaxEarnings;
			T1Client.TP1ScheduleR[18] = TaxConstants.PPIPPayableOnEmploymentIncomeRate;		
			// The employment amounts are kept only when T1Info.B[11] is 6, T1Info.B[28] is 0 and
			// Bankrupt.B[1] is not 1; otherwise fields 11, 12, 15 and 16 are cleared, so field 13
			// is 0 when the test fails.
			if (T1Client.T1Info.B[11] == 6 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != 1)
			{
				int I;
				decimal PossiblePPIP;
				PossiblePPIP = 0.0M;
				for (I = 0; I < T1Client.T4Table.GroupCount; I++)
				{
					// A T4 slip counts only when its B[3] is 0 and its B[0] is not 6; its R[1] is
					// added.
					if (T1Client.T4Table[I].B[3] == 0 && T1Client.T4Table[I].B[0] != 6)
					{
						PossiblePPIP += T1Client.T4Table[I].R[1];
					}
				}
				T1Client.TP1ScheduleR[11] = PossiblePPIP + T1Client.Bankrupt[44] + T1Client.Bankrupt[45];
				T1Client.TP1ScheduleR[12] = SumTP1ForeignBox(T1Client, 2);
				T1Client.TP1ScheduleR[15] = T1Client.RL1Summary[13] + T1Client.Bankrupt[46];
				// Field 16 is the earnings room left under the maximum in field 14, floored at
				// zero. Say field 14 is 66,000 and field 15 is 50,000: the room is 16,000, and if
				// field 13 is 20,000 then field 17 becomes 16,000.
				T1Client.TP1ScheduleR[16] = MathUtil.CFindPos(T1Client.TP1ScheduleR[14] - T1Client.TP1ScheduleR[15]);
			}
			else
			{
				T1Client.TP1ScheduleR.ClearReals(11, 12, 15, 16);
			}
			T1Client.TP1ScheduleR[13] = T1Client.TP1ScheduleR.Sum(11, 12);
			T1Client.TP1ScheduleR[17] = MathUtil.CFindMin(T1Client.TP1ScheduleR[13], T1Client.TP1ScheduleR[16]);
			// The premium in field 19 is charged only when the NCSum over fields 13 and 15, plus
			// TP1ScheduleL[9] and Bankrupt[36], exceeds 2,000; at exactly 2,000 it is cleared.
			if (T1Client.TP1ScheduleR.NCSum(13, 15) + T1Client.TP1ScheduleL[9] + T1Client.Bankrupt[36] > 2000.0M)
			{
				T1Client.TP1ScheduleR[19] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleR[17], T1Client.TP1ScheduleR[18], 100.0M));
			}
			else
			{
				T1Client.TP1ScheduleR.ClearReals(19);
			}
			T1Client.TP1ScheduleR[20] = T1Client.T1[320];
			T1Client.TP1ScheduleR[21] = T1Client.T1[329];
			T1Client.TP1ScheduleR[22] = MathUtil.CFindPos(T1Client.TP1ScheduleR[20] - T1Client.TP1ScheduleR[21]);
			// Field 23 is the premium left after subtracting the positive part of T1[320] minus
			// T1[329], never below zero.
			T1Client.TP1ScheduleR[23] = MathUtil.CFindPos(T1Client.TP1ScheduleR[19] - T1Client.TP1ScheduleR[22]);
			
			T1Client.TP1ScheduleR[1] = TaxConstants.PPIPMaxEarnings;
			T1Client.TP1ScheduleR[7] = TaxConstants.PPIPPayableOnSelfEmploymentIncomeRate;
			T1Client.TP1ScheduleR[9] = TaxConstants.PPIPDeductionForSelfEmploymentIncomeRate;
			// The self-employment half has the same T1Info and Bankrupt conditions and also adds
			// TP1ScheduleL[27] into the 2,000 test, which here passes at exactly 2,000.
			if (T1Client.T1Info.B[11] == 6 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != 1 && T1Client.TP1ScheduleR.NCSum(13, 15) + T1Client.TP1ScheduleL.NCSum(9, 27) + T1Client.Bankrupt[36] >= 2000.0M)
			{
				T1Client.TP1ScheduleR[0] = MathUtil.CFindPos(T1Client.TP1ScheduleL[9]) + T1Client.Bankrupt[36];
				T1Client.TP1ScheduleR[44] = T1Client.TP1ScheduleL[27];
				T1Client.TP1ScheduleR[45] = T1Client.TP1ScheduleR.NCSum(0, 44);
			}
			else
			{
				T1Client.TP1ScheduleR.ClearReals(0, 44, 45);
			}
			// Fields 2 and 3 carry the employment totals into the self-employment half only when
			// there is some self-employment base (field 45) or employment income (field 13).
			if (T1Client.TP1ScheduleR[45] > 0.0M || T1Client.TP1ScheduleR[13] > 0.0M)
			{
				T1Client.TP1ScheduleR[2] = T1Client.TP1ScheduleR[15];
				T1Client.TP1ScheduleR[3] = T1Client.TP1ScheduleR[13];
			}
			else
			{
				T1Client.TP1ScheduleR.ClearReals(2, 3);
			}
			T1Client.TP1ScheduleR[4] = T1Client.TP1ScheduleR.Sum(2, 3);
			// Field 5 is the earnings room left after the employment amounts, floored at zero, and
			// field 6 limits the self-employment base to that room.
			T1Client.TP1ScheduleR[5] = MathUtil.CFindPos(T1Client.TP1ScheduleR[1] - T1Client.TP1ScheduleR[4]);
			T1Client.TP1ScheduleR[6] = MathUtil.CFindMin(T1Client.TP1ScheduleR[45], T1Client.TP1ScheduleR[5]);
			// The self-employment premium is rounded with CDollar, then capped at the TaxConstants
			// limit.
			T1Client.TP1ScheduleR[8] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleR[6], T1Client.TP1ScheduleR[7], 100.0M)), TaxConstants.PPIPPayableOnSelfEmploymentIncomeLimit);
			// With no amount in field 44 the deduction is taken from the capped premium in field
			// 8. Otherwise it is recomputed from the smaller of fields 0 and 5 times both
			// percentages, without CDollar or the cap: fields 0 = 10,000, 5 = 8,000, 7 = 1.0 and 9
			// = 50 give 8,000 × 0.01 × 0.5 = 40.
			if (T1Client.TP1ScheduleR[44] == 0.0M)
			{
				T1Client.TP1ScheduleR[10] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleR[8], T1Client.TP1ScheduleR[9], 100.0M));
			}
			else
			{
				T1Client.TP1ScheduleR[10] = MathUtil.CFindMin(T1Client.TP1ScheduleR[0], T1Client.TP1ScheduleR[5]) * (T1Client.TP1ScheduleR[7] / 100.0M) * (T1Client.TP1ScheduleR[9] / 100.0M);
			}
		}
		
		/// <summary>
		/// Runs only when TP1Calc.B[2] is positive. T1Spouse may be null; the spouse's RL15 slips
		/// are then skipped.
		/// </summary>
		public static void CalcTP1NetIncome(T12012Client T1Client, T12012Client T1Spouse) // TP1
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				T1Client.TP1[52] = T1Client.TP9353.NCSum(12, 17);
				decimal RL15Temp1;
				// When T1RRSPDeduction[2] is positive, TP9353[6] is taken off the RRSP total, with
				// the result floored at zero.
				if (T1Client.T1RRSPDeduction[2] > 0.0M)
				{
					RL15Temp1 = MathUtil.CFindPos(T1Client.T1RRSPDeduction.NCSum(5, 44) - T1Client.TP9353[6]);
				}
				else
				{
					RL15Temp1 = T1Client.T1RRSPDeduction.NCSum(5, 44);
				}
				T1Client.TP1.AssignR(53, T1Client.T1, 104, RL15Temp1);
				T1Client.TP1OtherDed[20] = MathUtil.CFindPos(T1Client.T1OtherDed[24] - T1Client.T4E[15]);
				T1Client.TP1OtherDed[21] = T1Client.T1OtherDed[25];
				T1Client.TP1OtherDed[68] = T1Client.RL5Summary[3];
				T1Client.TP1OtherDed[89] = T1Client.RL5Summary[12];
				T1Client.TP1OtherDed[69] = T1Client.T1OtherDed[15];
				T1Client.TP1OtherDed[7] = T1Client.T1OtherDed[9];
				// Must run before TP1[205] is set below, because that branch reads
				// TP1ScheduleR[10].
				CalcTP1NetIncome_CalcTP1ScheduleRPartA(T1Client);
				T1Client.TP1OtherDed[50] = T1Client.T1[119];
				T1Client.TP1OtherDed[51] = T1Client.T1RPP[6];
				T1Client.TP1OtherDed[52] = T1Client.TP9353[6];
				T1Client.TP1OtherDed[53] = T1Client.T1OtherDed.Sum(10, 11);
				T1Client.TP1OtherDed[23] = T1Client.RL2Summary[9];
				T1Client.TP1OtherDed[25] = T1Client.T1OtherDed.Sum(19, 20);
				T1Client.TP1OtherDed[67] = T1Client.T1OtherDed[43];
				T1Client.TP1OtherDed[24] = T1Client.T1OtherDed.Sum(21, 23);
				T1Client.TP1OtherDed[28] = MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]);
				decimal RL15Temp1RF107;
				RL15Temp1RF107 = 0.0M;
				decimal RL15Temp2RF112115;
				RL15Temp2RF112115 = 0.0M;
				int I;
				decimal RL15Temp3;
				decimal RL15Temp4;
				decimal RL15Temp5;
				decimal RL15Temp6;
				RL15Temp3 = 0.0M;
				RL15Temp4 = 0.0M;
				RL15Temp5 = 0.0M;
				RL15Temp6 = 0.0M;
				TSingleGroup RL15Table;
				// For each RL15 slip a base is built: the positive part of field 4 less field 50,
				// minus the positive part of field 35 less field 53, plus 30% of the positive part
				// of field 28 less field 51, plus 10% of field 29 less field 52 and 10% of field
				// 30. The base is scaled by the slip's percentage in field 47. Slips with B[2]
				// equal to 2 add to RL15Temp1RF107 and all other slips add to RL15Temp2RF112115.
				// Example: field 4 = 1,000, field 50 = 200, field 28 = 100 and all else 0 give 800
				// + 30 = 830, and at 50% that adds 415.
				for (I = 0; I < T1Client.RL15Table.GroupCount; I++)
				{
					RL15Table = T1Client.RL15Table[I];
					if (RL15Table.B[2] == 2)
					{
						RL15Temp1 = MathUtil.CFindPos(RL15Table[4] - RL15Table[50]) - MathUtil.CFindPos(RL15Table[35] - RL15Table[53]) + MathUtil.CDollar(MathUtil.CFindPos(RL15Table[28] - RL15Table[51]) * 0.3M) + MathUtil.CDollar(MathUtil.CFindPos(RL15Table[29] - RL15Table[52]) * 0.1M) + MathUtil.CDollar(RL15Table[30] * 0.1M);
						RL15Temp1RF107 += MathUtil.CDollar(RL15Temp1 * (RL15Table[47] / 100.0M));
					}
					else
					{
						RL15Temp1 = MathUtil.CFindPos(RL15Table[4] - RL15Table[50]) - MathUtil.CFindPos(RL15Table[35] - RL15Table[53]) + MathUtil.CDollar(MathUtil.CFindPos(RL15Table[28] - RL15Table[51]) * 0.3M) + MathUtil.CDollar(MathUtil.CFindPos(RL15Table[29] - RL15Table[52]) * 0.1M) + MathUtil.CDollar(RL15Table[30] * 0.1M);
						RL15Temp2RF112115 += MathUtil.CDollar(RL15Temp1 * (RL15Table[47] / 100.0M));
					}
					// These four accumulators take every slip, whatever its B[2], each term
					// rounded with CDollar before it is added.
					RL15Temp3 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[35] - RL15Table[53]) * (RL15Table[47] / 100.0M));
					RL15Temp4 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[56] - RL15Table[49]) * (RL15Table[47] / 100.0M));
					RL15Temp5 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[54] - MathUtil.CFindPos(RL15Table[56] - RL15Table[49]) - RL15Table[58]) * (RL15Table[47] / 100.0M));
					RL15Temp6 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[55] - RL15Table[59]) * (RL15Table[47] / 100.0M));
				}
				TSingleGroup T1RL15Spouse;
				if (T1Spouse != null)
				{
					// The spouse's slips use the same formulas but take their percentage from
					// field 46 instead of field 47.
					for (I = 0; I < T1Spouse.RL15Table.GroupCount; I++)
					{
						T1RL15Spouse = T1Spouse.RL15Table[I];
						if (T1RL15Spouse.B[2] == 2)
						{
							RL15Temp1 = MathUtil.CFindPos(T1RL15Spouse[4] - T1RL15Spouse[50]) - MathUtil.CFindPos(T1RL15Spouse[35] - T1RL15Spouse[53]) + MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[28] - T1RL15Spouse[51]) * 0.3M) + MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[29] - T1RL15Spouse[52]) * 0.1M) + MathUtil.CDollar(T1RL15Spouse[30] * 0.1M);
							RL15Temp1RF107 += MathUtil.CDollar(RL15Temp1 * (T1RL15Spouse[46] / 100.0M));
						}
						else
						{
							RL15Temp1 = MathUtil.CFindPos(T1RL15Spouse[4] - T1RL15Spouse[50]) - MathUtil.CFindPos(T1RL15Spouse[35] - T1RL15Spouse[53]) + MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[28] - T1RL15Spouse[51]) * 0.3M) + MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[29] - T1RL15Spouse[52]) * 0.1M) + MathUtil.CDollar(T1RL15Spouse[30] * 0.1M);
							RL15Temp2RF112115 += MathUtil.CDollar(RL15Temp1 * (T1RL15Spouse[46] / 100.0M));
						}
						RL15Temp3 += MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[35] - T1RL15Spouse[53]) * (T1RL15Spouse[46] / 100.0M));
						RL15Temp4 += MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[56] - T1RL15Spouse[49]) * (T1RL15Spouse[46] / 100.0M));
						RL15Temp5 += MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[54] - MathUtil.CFindPos(T1RL15Spouse[56] - T1RL15Spouse[49]) - T1RL15Spouse[58]) * (T1RL15Spouse[46] / 100.0M));
						RL15Temp6 += MathUtil.CDollar(MathUtil.CFindPos(T1RL15Spouse[55] - T1RL15Spouse[59]) * (T1RL15Spouse[46] / 100.0M));
					}
				}
				T1Client.TP1OtherDed[29] = RL15Temp3 + RL15Temp4 + RL15Temp1RF107;
				// TP1[64] is set here from RL15Temp5 and RL15Temp6, and CalcTP1NetIncomePart2
				// later overwrites it with a value built from RL15Summary.
				T1Client.TP1[64] = T1Client.T1229ResourceExpenses.SumSlips() + MathUtil.CFindPos(T1Client.RL11Summary[1] - MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]) - T1Client.RL11Summary[10]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL11Summary[2] - T1Client.RL11Summary[11]) * 0.3M) + RL15Temp2RF112115 + RL15Temp5 + MathUtil.CDollar(RL15Temp6 * 0.3M);
				T1Client.TP1OtherDed[81] = T1Client.TP1Copyright[13];
				T1Client.TP1OtherDed[93] = T1Client.RL6Summary[1];
				T1Client.TP1OtherDed[131] = T1Client.T1OtherDed[92];
				T1Client.TP1OtherDed[73] = T1Client.T1OtherDed[32];
				T1Client.TP1OtherDed[30] = T1Client.T1OtherDed[26];
				T1Client.TP1OtherDed[48] = T1Client.TP931[7] + T1Client.TP931[19];
				T1Client.TP1OtherDed[31] = T1Client.T1OtherDed[28];
				T1Client.TP1OtherDed[32] = T1Client.T1OtherDed[29];
				T1Client.TP1OtherDed[33] = T1Client.T1OtherDed[33];
				// TP1OtherDed[117] is filled only when TP1ScheduleQ.B[0] is 1. When
				// SplitPensionIncome.B[1] is 2 it takes ScheduleQ field 21; otherwise it takes
				// fields 6 and 15 added together.
				if (T1Client.SplitPensionIncome.B[1] == 2)
				{
					if (T1Client.TP1ScheduleQ.B[0] == 1)
					{
						T1Client.TP1OtherDed[117] = T1Client.TP1ScheduleQ[21];
					}
					else
					{
						T1Client.TP1OtherDed[117] = 0.0M;
					}
				}
				else
				{
					if (T1Client.TP1ScheduleQ.B[0] == 1)
					{
						T1Client.TP1OtherDed[117] = T1Client.TP1ScheduleQ[6] + T1Client.TP1ScheduleQ[15];
					}
					else
					{
						T1Client.TP1OtherDed[117] = 0.0M;
					}
				}
				T1Client.TP1OtherDed[124] = T1Client.TP1IncomeTax[70];
				T1Client.TP1OtherDed[132] = T1Client.T1OtherDed[45];
				T1Client.TP1OtherDed[123] = T1Client.T1OtherDed[8];
				// TP1OtherDedOther has to be filled before Part2, which adds its SumSlips total
				// into TP1OtherDed[35] and into code 17.
				T1TaxUtil.LinkAndCopyTables(T1Client.T1OtherDedOtherDeductions, T1Client.TP1OtherDedOther, new int[] { 0 }, new int[] { 0 }, new int[] {  });
				// TP1[205] is 0 when T1Info.B[28] is nonzero. It takes T1[121] when T1.B[6] is not
				// 6 and either T4APSummary[6] is positive or T1Calc[0] exceeds 69. In every other
				// case it is the QPP contribution in field 34 plus the PPIP deduction in ScheduleR
				// field 10.
				if (T1Client.T1Info.B[28] == 0)
				{
					if (T1Client.T1.B[6] != 6 && (T1Client.T4APSummary[6] > 0.0M || T1Client.T1Calc[0] > 69.0M))
					{
						T1Client.TP1[205] = T1Client.T1[121];
					}
					else
					{
						T1Client.TP1[205] = T1Client.TP1QPPContributions[34] + T1Client.TP1ScheduleR[10];
					}
				}
				else
				{
					T1Client.TP1[205] = 0.0M;
				}
				// Each Part2 pass reads TP35801 fields 13 to 22 as left by the CalcTP35801 call
				// just before it.
				CalcTP35801(T1Client);
				CalcTP1NetIncomePart2(T1Client, RL15Temp2RF112115);
				CalcTP35801(T1Client);
				CalcTP1NetIncomePart2(T1Client, RL15Temp2RF112115);
			}
		}
		
		/// <summary>
		/// RL15Temp2 is the caller's total for RL15 slips whose B[2] is not 2. It is added into
		/// TP1[64].
		/// </summary>
		public static void CalcTP1NetIncomePart2(T12012Client T1Client, decimal RL15Temp2) // TP1
		{
			T1Client.TP1OtherDed[59] = T1Client.TP35801.NCSum(13, 22);
			// The TP1 date string in field 21 comes from the first row of TP1SupportTable2, and it
			// is cleared when that table has no rows.
			if (T1Client.TP1SupportTable2.GroupCount > 0)
			{
				StructUtil.AssignStrings(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.TP1, 21) }, T1Client.TP1SupportTable2[0].S[2], T1Client.TP1SupportTable2[0].SF[2]); // TP1[21,date]
			}
			else
			{
				T1Client.TP1.ClearStrings(21);
			}
			T1Client.TP1.AssignR(58, T1Client.T1, 112, T1Client.TP1Support[3]);
			CalcTP1NetIncome_CalcMovingExpenses(T1Client);
			T1Client.TP1.AssignR(59, T1Client.T1, 111, T1Client.TP347.SumForms(44));
			T1Client.TP1[60] = T1Client.TP1InvestIncome[11];
			T1Client.TP1[219] = T1Client.RL6Summary[0];
			T1Client.TP1[61] = T1Client.TP2321[6];
			T1Client.TP1[62] = T1Client.TP2321[26];
			T1Client.TP1[64] = T1Client.T1229ResourceExpenses.SumSlips() + MathUtil.CFindPos(T1Client.RL11Summary[1] - MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]) - T1Client.RL11Summary[10]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL11Summary[2] - T1Client.RL11Summary[11]) * 0.3M) + RL15Temp2 + MathUtil.CFindPos(T1Client.RL15Summary[54] - MathUtil.CFindPos(T1Client.RL15Summary[56] - T1Client.RL15Summary[49]) - T1Client.RL15Summary[58]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL15Summary[55] - T1Client.RL15Summary[59]) * 0.3M);
			// This assignment is identical to the previous one and leaves TP1[64] with the same
			// value.
			T1Client.TP1[64] = T1Client.T1229ResourceExpenses.SumSlips() + MathUtil.CFindPos(T1Client.RL11Summary[1] - MathUtil.CFindPos(T1Client.RL11Summary[6] - T1Client.RL11Summary[12]) - T1Client.RL11Summary[10]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL11Summary[2] - T1Client.RL11Summary[11]) * 0.3M) + RL15Temp2 + MathUtil.CFindPos(T1Client.RL15Summary[54] - MathUtil.CFindPos(T1Client.RL15Summary[56] - T1Client.RL15Summary[49]) - T1Client.RL15Summary[58]) + MathUtil.CDollar(MathUtil.CFindPos(T1Client.RL15Summary[55] - T1Client.RL15Summary[59]) * 0.3M);
			// TP1OtherDed[35] totals the listed deduction fields plus every row of
			// TP1OtherDedOther. It decides whether a coded breakdown is built.
			T1Client.TP1OtherDed[35] = T1Client.TP1OtherDed.NCSum(7, 20, 21, 68, 89, 69, 22, 50, 51, 52, 53, 54, 23, 25, 59, 67, 24, 28, 29, 11, 73, 30, 48, 31, 32, 33, 57, 81, 91, 93, 117, 123, 124, 131, 132, 111) + T1Client.TP1OtherDedOther.SumSlips();
			if (T1Client.TP1OtherDed[35] > 0.0M)
			{
				// When the total is positive, NewTP1Code builds the coded breakdown from the
				// fields grouped under each code number, and Assign2Values writes the result to
				// both TP1OtherDed[9] and TP1[65]. Code 17 collects the remaining fields and the
				// rows of TP1OtherDedOther.
				StructUtil.Assign2Values(T1Client.TP1OtherDed, 9, T1Client.TP1, 65, NewTP1Code(T1Client, new TTP1Code[] { TP1Code(1, T1Client.TP1OtherDed.NCSum(20, 21, 68, 89, 69, 7, 22, 93, 131, 111)), TP1Code(3, T1Client.TP1OtherDed[50]), TP1Code(4, T1Client.TP1OtherDed.NCSum(51, 52, 53, 54)), TP1Code(5, T1Client.TP1OtherDed[23]), TP1Code(6, T1Client.TP1OtherDed[25]), TP1Code(7, T1Client.TP1OtherDed[59]), TP1Code(8, T1Client.TP1OtherDed[24]), TP1Code(9, T1Client.TP1OtherDed.NCSum(28, 29)), TP1Code(10, T1Client.TP1OtherDed[11]), TP1Code(11, T1Client.TP1OtherDed[81]), TP1Code(12, T1Client.TP1OtherDed[91]), TP1Code(13, T1Client.TP1OtherDed[117]), TP1Code(14, T1Client.TP1OtherDed[123]), TP1Code(15, T1Client.TP1OtherDed[124]), TP1Code(16, T1Client.TP1OtherDed[132]), TP1Code(17, T1Client.TP1OtherDed.NCSum(73, 67, 30, 48, 31, 32, 33, 57) + T1Client.TP1OtherDedOther.SumSlips()) }, 17, 77, T1Client.TP1OtherDedOther, T1Client.TP1OtherDed[35], StructUtil.ValueRef(T1Client.TP1EFILE, 4)));
			}
			else
			{
				// A zero or negative total sets both targets to 0 and empties TP1EFILE string 4
				// along with its flags.
				StructUtil.Assign2Values(T1Client.TP1OtherDed, 9, T1Client.TP1, 65, 0);
				T1Client.TP1EFILE.AndOrSF(4, ~default(FieldFlags), FieldFlags.Assigned);
				T1Client.TP1EFILE.S[4] = string.Empty;
			}
			T1Client.TP1.AssignR(66, T1Client.T1, 116, T1Client.TP1OtherDed[35]);
			// Schedule L field 15 is the NCSum of fields 9, 16 and 10. It is copied to TP1[32]
			// before TP1[33] totals the listed TP1 fields, which include 32.
			T1Client.TP1ScheduleL[15] = T1Client.TP1ScheduleL.NCSum(9, 16, 10);
			T1Client.TP1[32] = T1Client.TP1ScheduleL[15];
			T1Client.TP1[33] = T1Client.TP1.NCSum(0, 10, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 31, 32, 219, 216);
			// Flag byte 0 of Schedule L becomes 1 when any listed field is nonzero, including
			// negative amounts, and 0 otherwise.
			T1Client.TP1ScheduleL.B[0] = Convert.ToByte(T1Client.TP1ScheduleL[1] != 0.0M || T1Client.TP1ScheduleL[3] != 0.0M || T1Client.TP1ScheduleL[5] != 0.0M || T1Client.TP1ScheduleL[7] != 0.0M || T1Client.TP1ScheduleL[17] != 0.0M || T1Client.TP1ScheduleL[2] != 0.0M || T1Client.TP1ScheduleL[4] != 0.0M || T1Client.TP1ScheduleL[18] != 0.0M || T1Client.TP1ScheduleL[6] != 0.0M || T1Client.TP1ScheduleL[8] != 0.0M || T1Client.TP1ScheduleL[16] != 0.0M || T1Client.TP1ScheduleL[15] != 0.0M || T1Client.TP1ScheduleL[10] != 0.0M);
		}
		
		/// <summary>
		/// Fills QPP self-employment fields 22 to 31 of TP1QPPContributions, and does nothing
		/// unless TP1Calc.B[2] is positive.
		/// </summary>
		public static void CalcQPP(T12012Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] <= 0)
			{
				return;
			}
			TSingleGroup TP1QPPContributions;
			TP1QPPContributions = T1Client.TP1QPPContributions;
			// Field 22 is the NCSum of fields 0, 1 and 8, capped by field 9. Field 24 is what
			// remains above field 10, floored at zero: a sum of 30,000 with a cap of 50,000 and
			// field 10 at 3,500 gives 26,500.
			TP1QPPContributions[22] = MathUtil.CFindMin(TP1QPPContributions.NCSum(0, 1, 8), TP1QPPContributions[9]);
			TP1QPPContributions[23] = TP1QPPContributions[10];
			TP1QPPContributions[24] = MathUtil.CFindPos(TP1QPPContributions[22] - TP1QPPContributions[23]);
			TP1QPPContributions[25] = TaxConstants.TP1QPPRate2;
			// The rate in field 25 is a percentage, so 26,500 at 10 gives 2,650, capped at
			// TaxConstants.TP1QPPRequiredOnSelfEmployment. This value is not rounded.
			TP1QPPContributions[26] = MathUtil.CFindMin(TaxConstants.TP1QPPRequiredOnSelfEmployment, TP1QPPContributions[24] * TP1QPPContributions[25] / 100.0M);
			TP1QPPContributions[27] = TP1QPPContributions[26];
			TP1QPPContributions[28] = TP1QPPContributions[2];
			TP1QPPContributions[29] = 2.0M;
			// Field 28 is doubled, capped at the same constant, and field 31 keeps only the
			// positive excess of field 27 over it.
			TP1QPPContributions[30] = MathUtil.CFindMin(TaxConstants.TP1QPPRequiredOnSelfEmployment, TP1QPPContributions[28] * TP1QPPContributions[29]);
			TP1QPPContributions[31] = MathUtil.CFindPos(TP1QPPContributions[27] - TP1QPPContributions[30]);
		}
		
		// A vehicle copy's fuel, maintenance, leasing and other expense fields, in TReimbursementType order.
		private static readonly int[] ExpenseFields = { 30, 31, 32, 33 };

		/// <summary>
		/// Splits each vehicle copy's reimbursement (field 42) across the four expense fields in
		/// proportion to each field's share of field 34, and totals the split amounts per expense
		/// type across all copies. Copies with no positive reimbursement add nothing.
		/// </summary>
		public static TReimbursement CalcAutoReimbursement(TMultiSingle T777Auto)
		{
			TReimbursement Result;
			Result = default(TReimbursement);
			Result.Fuel = 0.0M;
			Result.Leasing = 0.0M;
			Result.Maintenance = 0.0M;
			Result.Other = 0.0M;
			for (int I = 0; I < T777Auto.CopyCount; I++)
			{
				int B;
				TReimbursementType J;
				TSingleGroup T777AutoLine = T777Auto[I];
				if (T777AutoLine[42] > 0.0M)
				{
					// B counts the expense fields above zero. It drops by one after each such
					// field, so the last positive field is reached with B equal to 1.
					B = Convert.ToByte(T777AutoLine[ExpenseFields[0]] > 0.0M) + Convert.ToByte(T777AutoLine[ExpenseFields[1]] > 0.0M) + Convert.ToByte(T777AutoLine[ExpenseFields[2]] > 0.0M) + Convert.ToByte(T777AutoLine[ExpenseFields[3]] > 0.0M);
					decimal tempTotalValue, totalValue;
					totalValue=0;
					for (J = TReimbursementType.rtFuel; J <= TReimbursementType.rtOther; J++)
					{
						if (T777AutoLine[ExpenseFields[((int)J)]] > 0.0M)
						{
							if (B > 1)
							{
								// Each share is field 42 × expense / field 34, rounded with
								// CDollar. Field 34 is the divisor whenever two or more expenses
								// are positive.
								tempTotalValue = MathUtil.CDollar(MathUtil.CMulDiv(T777AutoLine[42], T777AutoLine[ExpenseFields[((int)J)]], T777AutoLine[34]));
								totalValue += tempTotalValue;
							}
							else if (B == 1)
							{
								// The last positive field takes whatever the rounded shares left
								// over, so the parts add up exactly to field 42. With field 42 at
								// 100, fuel at 300, other at 100 and field 34 at 400, fuel gets 75
								// and other gets 25.
								tempTotalValue = T777AutoLine[42]-totalValue;
								totalValue += tempTotalValue;
							}
							else
							{
								tempTotalValue = 0.0M;
							}
							switch (J)
							{
								case TReimbursementType.rtFuel :
									Result.Fuel += tempTotalValue;
									break;
								case TReimbursementType.rtMaintenance :
									Result.Maintenance += tempTotalValue;
									break;
								case TReimbursementType.rtLeasing :
									Result.Leasing += tempTotalValue;
									break;
								case TReimbursementType.rtOther :
									Result.Other += tempTotalValue;
									break;
							}
							B--;
						}
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Adds R[0] of each OtherAmountsDeductible row whose title S[0] equals one of three
		/// form-set strings. The match uses string.Equals, which is ordinal and case-sensitive.
		/// </summary>
		public static decimal GetCCAOtherAmounts(T12012Client T1Client, TExpandingGroup OtherAmountsDeductible)
		{
			int I;
			string OtherAmountsTitle;
			decimal Result;
			Result = 0.0M;
			if (OtherAmountsDeductible.GroupCount > 0)
			{
				// The loop walks backwards, which does not change the sum. An empty group returns
				// 0.
				for (I = OtherAmountsDeductible.GroupCount - 1; I >= 0; I--)
				{
					OtherAmountsTitle = OtherAmountsDeductible[I].S[0];
					if (OtherAmountsTitle.Equals(T1Client.GPFormSet.Strings[T12012Main.mstAutoCCAOtherAmounts]) || OtherAmountsTitle.Equals(T1Client.GPFormSet.Strings[T12012Main.mstRecapture]) || OtherAmountsTitle.Equals(T1Client.GPFormSet.Strings[T12012Main.mstTerminalLoss]))
					{
						Result += OtherAmountsDeductible[I].R[0];
					}
				}
			}
			return Result;
		}
	}
}
