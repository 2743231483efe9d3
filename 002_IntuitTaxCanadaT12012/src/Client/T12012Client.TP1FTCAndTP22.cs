/*
 * Fills provincial calculation groups on a T12012Client from values already stored in its other
 * forms and slips. CalcTP1FTC walks the T1FTC copies and, for each one, builds the TP1FTC and
 * TP772 copies at the same index; the slip sums are matched on that copy's S[0] text. CalcTP25 and
 * CalcTP22 split an income total in proportion to T2203 amounts and set the result against
 * deductions. CalcRemainingTP22 finishes TP22 from slots 17 and 28, so it must run after CalcTP22.
 * CalcTP1FTC reads TP22 slot 38 through PeekR, so it sees an up-to-date ratio only if it runs
 * after CalcRemainingTP22.
 */
using System;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using TaxUtil = Intuit.Tax.Canada.T1.Util.T1TaxUtil;
using MathUtil= Intuit.Tax.ProfileSupport.Util.MathUtil;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{

		# region Calculation Diagram

		/// <summary>
		/// Does nothing unless TP1Calc.B[2] is positive. T1FTC, TP1FTC and TP772 are indexed
		/// together by copy number, so TP1FTC and TP772 need at least as many copies as T1FTC has.
		/// </summary>
		public static void CalcTP1FTC(T12012Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				TMultiForm multiCopies = T1Client.T1FTC;
				for (int numOfCopies = 0; numOfCopies < multiCopies.CopyCount; numOfCopies++)
				{
					TSingleGroup ip = T1Client.T1FTC[numOfCopies];

					TSingleGroup op = T1Client.TP1FTC[numOfCopies];
					TSingleGroup op772 = T1Client.TP772[numOfCopies];
					// Copies the S[0] text from the input copy first, because every Sum* call
					// below matches slips against op.S[0].
					op.S[0] = ip.S[0];
					// When S[0] is empty, the else branch clears the slots this branch would
					// assign. The totals after the branch still run either way.
					if (!string.IsNullOrEmpty(op.S[0]))
					{
						for (int i = 0; i <= 4; i++)
							op[i] = ip[i];
						// Each AssignR call gets the same slot number for op and ip, plus a value
						// summed from slips whose text matches op.S[0]. Here, the CFindPos of RL15
						// box 8 minus box 48 is added to the RL16, RL3, RL15 and foreign-table
						// amounts.
						op.AssignR(5, ip, 5, (SumRL16Box(T1Client, new int[] {5}, op.S[0], 1) + SumRL3Box(T1Client, 6,  op.S[0]) +
							SumFTCRL15Box(T1Client, 1,
							              new TRL15BusinessCode[]
							              	{
							              		TRL15BusinessCode.bcNA, TRL15BusinessCode.bc134LimitedPartnershipBusiness,
							              		TRL15BusinessCode.bc134LimitedPartnershipFarming,
							              		TRL15BusinessCode.bc134LimitedPartnershipFishing
							              	}, op.S[0])
							+ MathUtil.CFindPos(SumFTCRL15Box(T1Client, 8,
													op.S[0]) -
											SumFTCRL15Box(T1Client, 48,
											              op.S[0])) + SumTP1ForeignBox(T1Client, 6, op.S[0])));
						op.AssignR(6, ip, 6,
						           (SumFTCRL15Box(T1Client, 1, new TRL15BusinessCode[] {TRL15BusinessCode.bc136Rental},
						                          op.S[0]) +
						            SumFTCRL15Box(T1Client, 3, op.S[0])));
						// RL17 box 1 is added only when RL17's S[0] equals the copy's text,
						// ignoring case. The case-insensitive CompareTo test is used the same way
						// wherever RL17 and T626 are matched below.
						op.AssignR(7, ip, 7,
						           (SumTP1ForeignBox(T1Client, 2, op.S[0]) +
						            (T1Client.RL17.S[0].ToLower().CompareTo(op.S[0].ToLower()) == 0
						             	? T1Client.RL17[1]
						             	: 0)));
						// The RL16 box 2 and RL25 box 6 sums are scaled by 0.5. The foreign-table
						// boxes 5 and 10 are netted first, and RL15 box 62 plus foreign box 14 are
						// halved together.
						op.AssignR(8, ip, 8,
						           (SumRL16Box(T1Client, new int[] {2}, op.S[0], 0.5M) + SumRL25Box(T1Client, 6, op.S[0], 0.5M) +
						            SumRL25Box(T1Client, 5, op.S[0], 1) +
						            (SumTP1ForeignBox(T1Client, 5, op.S[0]) - SumTP1ForeignBox(T1Client, 10, op.S[0])) +
						            SumTP1ForeignBox(T1Client, 8, op.S[0]) +
						            SumTP1ForeignBox(T1Client, 9, op.S[0]) +
						            (SumFTCRL15Box(T1Client, 62, op.S[0]) + SumTP1ForeignBox(T1Client, 14, op.S[0])) * 0.5M));
						op.AssignR(9, ip, 9,
						           (SumRL16Box(T1Client, new int[] {4}, op.S[0], 1) +
						            SumFTCRL15Box(T1Client, 1,
						                          new TRL15BusinessCode[]
						                          	{
						                          		TRL15BusinessCode.bc13Business, TRL15BusinessCode.bc14AFarming,
						                          		TRL15BusinessCode.bc14PFishing, TRL15BusinessCode.bc15Professional,
						                          		TRL15BusinessCode.bc16Commissions, TRL15BusinessCode.bc154Other
						                          	},
						                          op.S[0])));
						for (int i = 45; i <= 49; i++)
							op[i] = ip[i];
						op.AssignR(50, ip, 50,
						           (SumRL16Box(T1Client, new int[] {12}, op.S[0], 1) +
						            SumRL3Box(T1Client, 7, op.S[0]) +
						            SumFTCRL15Box(T1Client, 25,
						                          new TRL15BusinessCode[]
						                          	{
						                          		TRL15BusinessCode.bc134LimitedPartnershipBusiness,
						                          		TRL15BusinessCode.bc134LimitedPartnershipFarming,
						                          		TRL15BusinessCode.bc134LimitedPartnershipFishing
						                          	}, op.S[0]) +
						            SumFTCRL15Box(T1Client, 15, op.S[0]) +
						            SumFTCForeignBox(T1Client, 7,
						                                   new int[] {6}, op.S[0])));
						op.AssignR(51, ip, 51,
						           (SumFTCRL15Box(T1Client, 25, new TRL15BusinessCode[] {TRL15BusinessCode.bc136Rental},
						                          op.S[0]) +
						            SumFTCRL15Box(T1Client, 26, op.S[0])));
						// Sums foreign-table rows whose S[2] matches the copy's text and that meet
						// the slot-52 condition: slots 7 and 2 positive, and slots 5, 6 and 8
						// zero.
						decimal sum = 0;
						for (int i = 0; i < T1Client.TP1ForeignTable.GroupCount; i++)
						{
							TSingleGroup gr = T1Client.TP1ForeignTable[i];
							if (gr.S[2].ToLower().CompareTo(op.S[0].ToLower()) == 0)
							{
								// Slot 1 is divided by 10000 to get a multiplier, and a zero
								// result becomes 1. For example, 12500 gives 1.25, so a slot-7
								// amount of 1000 adds CDollar(1250). A slot 1 of 0 adds the 1000
								// unchanged.
								double dr = (double) ((gr[1])/10000m);
								if (dr == 0)
									dr = 1;
								if (gr[7] > 0 && gr[2] > 0 && gr[5] == 0 && gr[6] == 0 && gr[8] == 0)
									sum +=
										MathUtil.CDollar((gr[7]) *
															(decimal) dr);
							}
						}
						// T626 slot 5 is added only when T626's S[0] matches this copy's text.
						op.AssignR(52, ip, 52,
						           (sum +
						            ((T1Client.T626.S[0].ToLower().CompareTo(op.S[0].ToLower()) == 0
						              	? T1Client.T626[5]
						              	: 0))));
						// The running sum is reset because the same variable is reused for slot
						// 53.
						sum = 0;
						for (int i = 0; i < T1Client.TP1ForeignTable.GroupCount; i++)
						{
							TSingleGroup gr = T1Client.TP1ForeignTable[i];
							if (gr.S[2].ToLower().CompareTo(op.S[0].ToLower()) == 0)
							{
								double dr = (double) ((gr[1])/10000m);
								if (dr == 0)
									dr = 1;
								// Takes the rows the slot-52 test left out: slot 2 and slot 6 are
								// zero, and at least one of slots 5, 8, 9 or 14 is positive. The
								// same rate and fallback to 1 apply.
								if (gr[2] == 0 && gr[6] == 0 &&
									(gr[5] > 0 || gr[8] > 0 || gr[9] > 0 || gr[14] > 0))
									sum += MathUtil.CDollar((gr[7])
															*
															(decimal) dr);
							}
						}
						op.AssignR(53, ip, 53,
						           (sum + (SumRL25Box(T1Client, 8, op.S[0], 1))
						            + SumFTCRL15Box(T1Client, 63, op.S[0]) +
						            SumRL16Box(T1Client, new int[] {18}, op.S[0], 1)));
						op.AssignR(54, ip, 54,
						           (SumRL16Box(T1Client, new int[] {11}, op.S[0], 1) +
						            SumFTCRL15Box(T1Client, 25,
						                          new TRL15BusinessCode[]
						                          	{
						                          		TRL15BusinessCode.bcNA, TRL15BusinessCode.bc13Business,
						                          		TRL15BusinessCode.bc14AFarming, TRL15BusinessCode.bc14PFishing,
						                          		TRL15BusinessCode.bc15Professional, TRL15BusinessCode.bc16Commissions,
						                          		TRL15BusinessCode.bc154Other
						                          	},
						                          op.S[0])));
						// Slots 20 to 24, 30, 31 and 80 pass through from the input copy
						// unchanged.
						for (int i = 20; i <= 24; i++)
							op[i] = ip[i];
						op[30] = ip[30];
						op[31] = ip[31];
						op[80] = ip[80];
					}
					else
						op.ClearReals(new int[]
						              	{
						              		0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 20, 21, 22, 23,
						              		24, 30, 31, 80, 81
						              	});

					// These totals run for every copy, including ones just cleared. Slot i of 15
					// to 19 is the NCSum of slots i-15 and i-10, and slot i of 65 to 69 is the
					// NCSum of slots i-20 and i-15.
					for (int i = 15; i <= 19; i++)
						op[i] = op.NCSum(i - 15, i - 10);
					for (int i = 65; i <= 69; i++)
						op[i] = op.NCSum(i - 20, i - 15);
					// Takes 15 percent of slot 15 away from slot 65. For example, 200 minus 1000
					// times 0.15 leaves 50 for CFindPos.
					op[25] = MathUtil.CFindPos(op[65] - op[15] * 0.15M);
					op[40] = op[15] - op[20] - op[25] - op[30];
					op[41] = op[16] - op[21] - op[31];
					op[42] = op[17] - op[22];
					// Slots 109 and 110 are not assigned in this method, so whatever they already
					// hold is subtracted here and in slot 78.
					op[43] = op[18] - op[23] - op[109];
					op[44] = op[19] - op[24];
					op[75] = MathUtil.CFindPos(op[65] - op[25] - op[30]);
					op[76] = MathUtil.CFindPos(op[66] - op[31]);
					op[77] = MathUtil.CFindPos(op[67]);
					op[78] = MathUtil.CFindPos(op[68] - op[110]);
					op[79] = MathUtil.CFindPos(op[69]);
					// The TP772 header is written before the emptiness check, so every copy gets
					// the tax year, name and S[1] text from T1Info.
					op772.S[0] = ip.S[0];
					op772[0] = TaxConstants.TaxYear;
					op772.S[1] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3].Trim();
					op772.S[2] = T1Client.T1Info.S[1];
					if (!string.IsNullOrEmpty(op772.S[0]))
					{
						// These TP772 slots come from the TP1 forms and the TP1FTC copy just
						// computed, so the op values above must be final before this block.
						op772[1] = T1Client.TP1ScheduleE[0];
						op772[34] = T1Client.TP1IncomeTax[47];
						op772[2] = T1Client.TP1ScheduleE[1];
						op772[4] = T1Client.TP1[124];
						op772[8] = T1Client.TP1[68];
						op772[9] = T1Client.TP1[77];
						op772[10] = T1Client.TP1[78];
						// Slot 11 adds TP1 slot 79, T4E slot 11 and TP1OtherIncome slot 35 to two
						// CFindPos results. One nets social-benefit repayment against TP1 slot 29,
						// and the other nets two deduction slots against TP1OtherDed slot 46.
						op772[11] = T1Client.TP1[79] +
									MathUtil.CFindPos(T1Client.TP1[29] - T1Client.T1SocialBenefitsRepayment[41]) +
									MathUtil.CFindPos(T1Client.TP1OtherDed[46] - T1Client.TP1OtherDed[40] -
													  T1Client.T1OtherDed[87]) +
									T1Client.TP1OtherIncome[35] + T1Client.T4E[11];
						op772[15] = op.NCSum(65, 66, 68, 67);
						op772[16] = op[25];
						op772[17] = op.Sum(30, 31);
						// Prorates T626 slot 5 by RL17 slot 0 over RL17 slot 1 through
						// CSafeDivide, only when RL17 matches the copy's text. Otherwise the slot
						// is 0.
						op772[18] = (T1Client.RL17.S[0].ToLower().CompareTo(op772.S[0].ToLower()) == 0
										 	? MathUtil.CDollar(
										MathUtil.CSafeDivide(
											T1Client.T626[5] * T1Client.RL17[0],
											T1Client.RL17[1]))
										 	: 0);
						op772[23] = op[80];
						op772[25] = op.NCSum(15, 16, 17, 18);
						op772[61] = (T1Client.RL17.S[0].ToLower().CompareTo(op772.S[0].ToLower()) == 0
										 	? T1Client.RL17[0]
										 	: 0);
						// Both arms add the same NCSum of op slots. The matched arm also adds T626
						// slot 17.
						op772[26] = (T1Client.RL17.S[0].ToLower().CompareTo(op772.S[0].ToLower()) == 0
										 	? (T1Client.T626[17] + op.NCSum(20, 21, 22, 23, 25, 30, 31))
										 	: op.NCSum(20, 21, 22, 23, 25, 30, 31));
						op772[63] = op772.NCSum(26, 61, 62, 76, 77);
						op772[35] = op[79];
						op772[67] = op772.NCSum(64, 65, 66, 78, 79, 80);
						op772[68] = MathUtil.CFindPos(op772[35] - op772[67]);
						// Fixed at 45, then divided by 100 and applied to slot 68 in slot 37.
						op772[36] = 45M;

						op772[38] = op772[81]-op772[82];
						op772[41] = op[44];
					}
					else
					{
						// Clears slots fed from other forms, one call each, so values from an
						// earlier match do not stay behind when the copy's text is empty.
						op772.ClearReals(1);
						op772.ClearReals(34);
						op772.ClearReals(2);
						op772.ClearReals(4);
						op772.ClearReals(8);
						op772.ClearReals(9);
						op772.ClearReals(10);
						op772.ClearReals(11);
						op772.ClearReals(15);
						op772.ClearReals(16);
						op772.ClearReals(17);
						op772.ClearReals(18);
						op772.ClearReals(23);
						op772.ClearReals(25);
						op772.ClearReals(26);
						op772.ClearReals(61);
						op772.ClearReals(35);
						op772.ClearReals(36);
						op772.ClearReals(38);
						op772.ClearReals(41);
					}
					// From here the chain runs for every copy. Several inputs (5, 19, 42, 52 to
					// 54, 62, 64 to 66, 72 to 75, 80 to 82) come from whatever is already stored
					// in those TP772 slots.
					op772[3] = op772.Sum(1, 2) + op772[34];
					op772[6] = op772.Sum(4, 5);
					op772[14] = MathUtil.CFindPos(op772[3] - op772[6]);
					// When TP1.B[17] is 1, slot 14 is scaled by TP22 slot 38 as a percentage. For
					// example, 10000 with a ratio of 40 gives CDollar(4000). Otherwise slot 14 is
					// used as is.
					if (T1Client.TP1.B[17] == 1)
						op772[7] = MathUtil.CDollar(op772[14] * T1Client.TP22.PeekR(38)/100);
					else
						op772[7] = op772[14];
					op772[12] = op772.Sum(9, 11);
					op772[13] = MathUtil.CFindPos(op772[8] - op772[12]);
					op772[21] = op772.Sum(16, 19) +
								op772.NCSum(23, 52, 53, 54, 72, 73, 74, 75);
					op772[24] = MathUtil.CFindPos(op772[15] - op772[21]);
					op772[27] = MathUtil.CFindPos(op772[25] - op772[63]);
					// Copies slots 7, 27 and 13 into 28 to 30 so that slot 31 is CMulDiv of them,
					// and slot 32 takes the CFindMinList of slots 7, 24 and 31.
					op772[28] = op772[7];
					op772[29] = op772[27];
					op772[30] = op772[13];
					op772[31] = MathUtil.CDollar(MathUtil.CMulDiv(op772[28],
																  op772[29],
																  op772[30]));
					op772[32] = MathUtil.CFindMinList(op772[7], op772[24],
													  op772[31]);
					op772[37] = MathUtil.CDollar(op772[68]*(op772[36]/100));
					op772[40] = op772.Sum(37, 38);
					op772[43] = MathUtil.CFindPos(op772[41] - op772[42]);
					// Repeats the same pattern with slot 43 as the middle term, producing slot 47.
					op772[44] = op772[7];
					op772[45] = op772[43];
					op772[46] = op772[13];
					op772[47] = MathUtil.CDollar(MathUtil.CMulDiv(op772[44],
																  op772[45],
																  op772[46]));
					// Slot 50 is what remains of slot 7 after slot 32. Slot 51 is the CFindMinList
					// of that value and slots 40 and 47, so slot 51 depends on slot 32 being set
					// first.
					op772[48] = op772[7];
					op772[49] = op772[32];
					op772[50] = MathUtil.CFindPos(op772[48] - op772[49]);
					op772[51] = MathUtil.CFindMinList(op772[40], op772[47],
													  op772[50]);
					op772[55] = op772[32];
					op772[57] = op772.NCSum(55, 51);
					op772[83] = op772[37];
					op772[84] = op772[51];
					op772[85] = op772[83] - op772[84];
					// Writes TP772 results back into the TP1FTC copy. This is why op's slots 82 to
					// 94 can only be finished after the TP772 chain.
					op[82] = op772[55];
					op[83] = op.NCSum(80, 82);
					
					// Slot 84 adds TP772 slot 18, which is non-zero only for the RL17-matched
					// copy.
					op[84] = MathUtil.CFindPos(op.Sum(75, 78)+op772[18] - op[83]);
					op[93] = op772[51];
					// Slot 64 is read but not assigned in this method.
					op[94] = MathUtil.CFindPos(op[79] * 0.45M + op[64] - op[93]);
				}
			}
		}

		/// <summary>
		/// Does nothing unless TP1Calc.B[2] is positive. Slot 4 totals the income sources, slot 1
		/// is the prorated part, and slot 3 is the remainder.
		/// </summary>
		public static void CalcTP25(T12012Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				T1Client.TP25[0] = TaxConstants.TaxYear;
				T1Client.TP25.S[0] = T1Client.T1Info.S[4];
				T1Client.TP25.S[1] = T1Client.T1Info.S[3];
				T1Client.TP25.S[2] = T1Client.T1Info.S[1];
				T1Client.TP25.S[3] = T1Client.TP1Calc.S[2];
				T1Client.TP25.S[4] = T1Client.T1Info.S[10];
				decimal partnershipIncome = 0;
				// Each partnership row's slot 0 goes through CFindPos before being added.
				for (int i = 0; i < T1Client.TP1NetPartnershipIncTable.GroupCount; i++)
				{
					TSingleGroup t1PartnershipIncomeGroup = (TSingleGroup) T1Client.TP1NetPartnershipIncTable[i];
					partnershipIncome += MathUtil.CFindPos(t1PartnershipIncomeGroup[0]);
				}
				T1Client.TP25[4] = (
				      	(T1Client.TP1ScheduleL[16] + partnershipIncome +
				      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1)) +
				      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1)) +
				      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1)) +
				      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1)) +
				      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1)) +
				      	 MathUtil.CFindPos(T1Client.TP1InvestIncome[12]) +
				      	 MathUtil.CFindPos(T1Client.TP1InvestIncome[13]) +
				      	 MathUtil.CFindPos(T1Client.TP1InvestIncome[14]) +
				      	 MathUtil.CFindPos(SumRL16Box(T1Client, new int[] {4}))));
				// Reads T2203Income group 5 only when more than five groups exist; otherwise the
				// prorated part is 0. For example, slot 4 of 20000 with group 5 R[2] of 5000 over
				// T2203 slot 6 of 20000 gives CDollar(5000).
				if (T1Client.T2203Income.GroupCount > 5)
					T1Client.TP25[1] = MathUtil.CDollar(
						T1Client.TP25[4]*
							MathUtil.CSafeDivide(((TSingleGroup) T1Client.T2203Income[5]).R[2], T1Client.T2203[6]));
				else
					T1Client.TP25[1] = 0;
				T1Client.TP25[3] = T1Client.TP25[4] - T1Client.TP25[1];
				T1Client.TP25[5] = T1Client.TP1[68] + T1Client.TP1OtherDed[128];
				T1Client.TP25[6] = T1Client.TP726202[61];
				T1Client.TP25[7] = T1Client.TP1OtherDed[13];
				T1Client.TP25[8] = T1Client.TP1OtherDed[14];
				T1Client.TP25[9] = T1Client.TP1OtherDed[15];
				T1Client.TP25[10] = T1Client.TP1OtherDed[17];
				T1Client.TP25[11] = T1Client.TP1OtherDed[18];
				T1Client.TP25[12] = T1Client.TP1OtherDed[19];
				T1Client.TP25[13] = T1Client.TP1OtherDed[42];
				T1Client.TP25[14] = T1Client.TP1OtherDed[27];
				T1Client.TP25[16] = T1Client.TP1OtherDed[65];
				T1Client.TP25[40] = T1Client.TP1OtherDed[72];
				T1Client.TP25[19] = T1Client.TP1OtherDed[45];
				// Adds the contiguous Sum of slots 6 to 14 and the NCSum of slots 16, 19 and 40
				// into slot 17, which slot 18 then takes away from slot 5.
				T1Client.TP25[17] = T1Client.TP25.Sum(6, 14) + T1Client.TP25.NCSum(16, 19, 40);
				T1Client.TP25[18] = MathUtil.CFindPos(T1Client.TP25[5] - T1Client.TP25[17]);
				// The two tests are exact opposites, so only one of slot 44 or slots 45 to 48
				// carries a value. Slot 49 adds both.
				if (T1Client.TP25[4] <= T1Client.TP25[18])
					T1Client.TP25[44] = T1Client.TP25[1];
				else
					T1Client.TP25[44] = 0;
				if (T1Client.TP25[4] > T1Client.TP25[18])
				{
					T1Client.TP25[45] = T1Client.TP25[18];
					T1Client.TP25[46] = T1Client.TP25[1];
					T1Client.TP25[47] = T1Client.TP25[4];
					// Scales slot 18 by slot 1 over slot 4. For example, 15000 times 5000 over
					// 20000 gives CDollar(3750).
					T1Client.TP25[48] = MathUtil.CDollar(T1Client.TP25[45]*
						MathUtil.CSafeDivide(T1Client.TP25[46],
						T1Client.TP25[47]));
				}
				else
					T1Client.TP25.ClearReals(45, 46, 47, 48);
				T1Client.TP25[49] = MathUtil.CFindPos(T1Client.TP25[44] + T1Client.TP25[48]);
				// Slot 21 is not assigned in this method and is subtracted as found.
				T1Client.TP25[22] = MathUtil.CFindPos(T1Client.TP25[49] - T1Client.TP25[21]);
				T1Client.TP25[29] = T1Client.TP1ScheduleE[0];
				T1Client.TP25[30] = T1Client.TP1ScheduleE[1];
				T1Client.TP25[31] = T1Client.TP25.Sum(29, 30);
				T1Client.TP25[32] = T1Client.TP1[124];
				T1Client.TP25[33] = T1Client.TP1[154];
				T1Client.TP25[34] = T1Client.TP25.Sum(32, 33);
				T1Client.TP25[35] = MathUtil.CFindPos(T1Client.TP25[31] - T1Client.TP25[34]);
				T1Client.TP25[36] = T1Client.TP25[22];
				T1Client.TP25[37] = T1Client.TP25[18];
				// Expresses slot 22 as a percentage of slot 18, for example 3000 over 12000 gives
				// 25. Slot 39 then applies that to slot 35.
				T1Client.TP25[38] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP25[36],
					T1Client.TP25[37])*100);
				T1Client.TP25[39] = MathUtil.CDollar(T1Client.TP25[35]*T1Client.TP25[38]/100);
				T1Client.TP25[61] = T1Client.TP1ScheduleE[17];
				T1Client.TP25[41] = T1Client.TP1OtherCredits[8];
			}
		}

		/// <summary>
		/// Runs whether or not TP1Calc.B[2] is set. Unlike CalcTP25, it splits income into three
		/// parts using T2203Income groups 5 and 12, and it reads both groups without checking
		/// GroupCount.
		/// </summary>
		public static void CalcTP22(T12012Client T1Client, T12012Client T1Spouse)
		{
			T1Client.TP22[0] = TaxConstants.TaxYear;
			T1Client.TP22.S[0] = T1Client.T1Info.S[4];
			T1Client.TP22.S[1] = T1Client.T1Info.S[3];
			T1Client.TP22.S[2] = T1Client.T1Info.S[1];
			T1Client.TP22.S[3] = T1Client.TP1Calc.S[2];
			T1Client.TP22.S[4] = T1Client.T1Info.S[10];
			decimal partnershipIncome = 0;
			for (int i = 0; i < T1Client.TP1NetPartnershipIncTable.GroupCount; i++)
			{
				TSingleGroup t1PartnershipIncomeGroup = (TSingleGroup) T1Client.TP1NetPartnershipIncTable[i];
				partnershipIncome += MathUtil.CFindPos(t1PartnershipIncomeGroup[0]);
			}
			T1Client.TP22[4] = (
			      	(T1Client.TP1ScheduleL[16] + partnershipIncome +
			      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1)) +
			      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1)) +
			      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1)) +
			      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1)) +
			      	 MathUtil.CFindPos(TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1)) +
			      	 MathUtil.CFindPos(SumRL16Box(T1Client, new int[] {4})) +
			      	 MathUtil.CFindPos(T1Client.TP1InvestIncome[12]) +
			      	 MathUtil.CFindPos(T1Client.TP1InvestIncome[13]) +
			      	 MathUtil.CFindPos(T1Client.TP1InvestIncome[14])));
			T1Client.TP22[1] = MathUtil.CDollar(
				T1Client.TP22[4]*
					MathUtil.CSafeDivide(((TSingleGroup) T1Client.T2203Income[5]).R[2], T1Client.T2203[6]));
			T1Client.TP22[3] = MathUtil.CDollar(
				T1Client.TP22[4]*
					MathUtil.CSafeDivide(((TSingleGroup) T1Client.T2203Income[12]).R[2], T1Client.T2203[6]));
			// Slot 2 is what remains after the two prorated parts. For example, 10000 with parts
			// of 2500 and 1000 leaves 6500 for CFindPos.
			T1Client.TP22[2] = MathUtil.CFindPos(T1Client.TP22[4] - T1Client.TP22[1] - T1Client.TP22[3]);
			T1Client.TP22[5] = T1Client.TP1[68] + T1Client.TP1OtherDed[128];
			T1Client.TP22[6] = T1Client.TP726202[61];
			T1Client.TP22[7] = T1Client.TP1OtherDed[13];
			T1Client.TP22[8] = T1Client.TP1OtherDed[14];
			T1Client.TP22[9] = T1Client.TP1OtherDed[15];
			T1Client.TP22[10] = T1Client.TP1OtherDed[17];
			T1Client.TP22[11] = T1Client.TP1OtherDed[18];
			T1Client.TP22[12] = T1Client.TP1OtherDed[19];
			T1Client.TP22[13] = T1Client.TP1OtherDed[42];
			T1Client.TP22[14] = T1Client.TP1OtherDed[27];
			T1Client.TP22[50] = T1Client.TP1OtherDed[65];
			// Slot 16 uses the contiguous Sum of slots 6 to 14 plus slot 50, which is copied from
			// TP1OtherDed just above.
			T1Client.TP22[16] = T1Client.TP22.Sum(6, 14) + T1Client.TP22.R[50];
			T1Client.TP22[17] = MathUtil.CFindPos(T1Client.TP22[5] - T1Client.TP22[16]);
			// Slots 18 to 28 are filled only when T1.B[6] is 6; otherwise they are cleared.
			// CalcRemainingTP22 reads slot 28 either way.
			if (T1Client.T1.B[6] == 6)
			{
				// The two tests are exact opposites, so slots 18 to 20 or slots 21 to 27 are
				// filled, and the other set is cleared before slot 28 adds slots 20 and 27.
				if (T1Client.TP22[4] <= T1Client.TP22[17])
				{
					T1Client.TP22[18] = T1Client.TP22[17];
					T1Client.TP22[19] = T1Client.TP22[2];
					T1Client.TP22[20] = MathUtil.CFindPos(T1Client.TP22[18] - T1Client.TP22[19]);
				}
				else
					T1Client.TP22.ClearReals(18, 19, 20);
				if (T1Client.TP22[4] > T1Client.TP22[17])
				{
					T1Client.TP22[21] = T1Client.TP22[17];
					T1Client.TP22[22] = T1Client.TP22[2];
					T1Client.TP22[23] = T1Client.TP22[4];
					// Prorates slot 17 by slot 2 over slot 4. Slot 27 then keeps the part of slot
					// 17 left after that amount.
					T1Client.TP22[24] = MathUtil.CDollar(T1Client.TP22[21]*
						MathUtil.CSafeDivide(T1Client.TP22[22],
						T1Client.TP22[23]));
					T1Client.TP22[25] = T1Client.TP22[17];
					T1Client.TP22[26] = T1Client.TP22[24];
					T1Client.TP22[27] = MathUtil.CFindPos(T1Client.TP22[25] - T1Client.TP22[26]);
				}
				else
					T1Client.TP22.ClearReals(21, 22, 23, 24, 25, 26, 27);
				T1Client.TP22[28] = T1Client.TP22.NCSum(20, 27);
			}
			else
				T1Client.TP22.ClearReals(18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28);
		}

		/// <summary>
		/// Needs CalcTP22 to have set slots 17 and 28. Its slot 38 is the ratio CalcTP1FTC reads
		/// through PeekR.
		/// </summary>
		public static void CalcRemainingTP22(T12012Client T1Client)
		{
			T1Client.TP22[29] = T1Client.TP1ScheduleE[0];
			T1Client.TP22[30] = T1Client.TP1ScheduleE[1];
			T1Client.TP22[31] = T1Client.TP22.Sum(29, 30);
			// TP1 slot 208 is taken out of slot 32 and then added back as slot 60 inside slot 42.
			T1Client.TP22[32] = T1Client.TP1[124] - T1Client.TP1[208];
			T1Client.TP22[33] = T1Client.TP1[154];
			T1Client.TP22[34] = T1Client.TP22.Sum(32, 33);
			// Not passed through CFindPos, unlike the matching line in CalcTP25, so slot 35 and
			// the final slot 43 can be negative.
			T1Client.TP22[35] = T1Client.TP22[31] - T1Client.TP22[34];
			T1Client.TP22[36] = T1Client.TP22[28];
			T1Client.TP22[37] = T1Client.TP22[17];
			// Slot 28 over slot 17 as a percentage. For example, 4000 over 16000 gives 25, so slot
			// 39 is a quarter of slot 35.
			T1Client.TP22[38] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP22[36],
				T1Client.TP22[37])*100);
			T1Client.TP22[39] = MathUtil.CDollar(T1Client.TP22[35]*(T1Client.TP22[38]/100));
			// TP1ScheduleE slot 5 counts only under the same T1.B[6] condition that fills slot 28.
			if (T1Client.T1.B[6] == 6)
				T1Client.TP22[40] = T1Client.TP1ScheduleE[5];
			else
				T1Client.TP22[40] = 0;
			T1Client.TP22[44] = T1Client.TP1ScheduleE[17];
			T1Client.TP22[41] = T1Client.TP1[153];
			T1Client.TP22[53] = T1Client.TP1[162];
			T1Client.TP22[54] = T1Client.TP1[159];
			T1Client.TP22[60] = T1Client.TP1[208];
			T1Client.TP22[42] = T1Client.TP22.NCSum(40, 41, 44, 53, 54, 60);
			T1Client.TP22[43] = T1Client.TP22[39] - T1Client.TP22[42];
		}

		#endregion

	}
}
