using System;
using Intuit.Tax.Canada.T12011.Client;
using Util = Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1.Client.T1Client , ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
	{
		#region Static methods

		/// <summary>
		/// Zeroes reals 5 to 22 of the schedule and reals 0 to 35 of every table row; an empty
		/// table leaves only the schedule cleared.
		/// </summary>
		public static void ClearTP1ScheduleFields(Engine.Group.TSingleGroup ATP1D, Engine.Group.TExpandingGroup ATP1DTable)
		{
			int[] lFieldsRealsToClear = {5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22};
			ATP1D.ClearReals(lFieldsRealsToClear);
			// Builds the index list 0..35, so each row is cleared across its whole real range.
			int[] lTable = new int[36];
			for (int lRow = 0; lRow < 36; lRow++)
			{
				lTable[lRow] = lRow;
			}
			for (int lRow = 0; lRow < ATP1DTable.GroupCount; lRow++)
			{
				(((Engine.Group.TSingleGroup)ATP1DTable[lRow])).ClearReals(lTable);
			}
		}

		/// <summary>
		/// Reads table rows 0 and 1, so the table must already hold at least two rows. Each entry k
		/// of lFieldsRealsToClear names a triple: R[k-1] times R[k] is stored in R[k+1]. For
		/// example, k=1 writes R[0]*R[1] to R[2]. Reals 15 to 17 sit outside these triples and are
		/// handled on their own.
		/// </summary>
		public static void CalcTP1DSolidarityTaxCredit(T12012Client T1Client, T12012Client T1Spouse)
		{
			int[] lFieldsRealsToClear = {1, 4, 7, 10, 13, 19, 22, 25, 28, 31, 34};
			Engine.Group.TSingleGroup lTP1D;
			Engine.Group.TExpandingGroup lTP1DTabe;
			TTP1DConstants lTP1DAmounts;
			decimal lSolidarityCreditFinal;
			bool lFieldsPartTimeAndPhysicalDisability;
			int lYearsNo;
			int i;
			int j;
			decimal lTotalCreditBeforeReductionCurrYear;
			decimal lT1GrossEmploymentIncome;

			lSolidarityCreditFinal = 0M;

			// Default divisors of 6, passed by ref so SetTP1ScheduleDConstants can replace them
			// before they divide the totals at the end of each period.
			int lFieldsMonthDifference = 6;
			int lFieldsNoOfYearsWorking = 6;

			lTP1D = T1Client.TP1ScheduleD;
			lTP1DTabe = T1Client.TP1ScheduleDTable;

			SetTP1ScheduleDConstants(T1Client, lFieldsRealsToClear, ref lFieldsMonthDifference, ref lFieldsNoOfYearsWorking);

			lFieldsPartTimeAndPhysicalDisability = (lTP1D.B[4] == 1 || lTP1D.B[6] == 1);

			// Period 0 uses these constants and the month-difference divisor; period 1 switches
			// both below.
			lTP1DAmounts = TaxConstants.TP1DAmountsBeforeJan01NextYear;
			lYearsNo = lFieldsMonthDifference;

			for (i = 0; i <= 1; i++)
			{
				if (i == 1)
				{
					lTP1DAmounts = TaxConstants.TP1DAmountsAfterDec31CurrYear;
					lYearsNo = lFieldsNoOfYearsWorking;
				}

				// R[3] and R[6] become 0/1 multipliers for the products R[3]*R[4]→R[5] and
				// R[6]*R[7]→R[8].
				if (lTP1D.B[2] == 1)
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[3] = 1;
				else
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[3] = 0;

				if (lTP1D.B[3] == 1)
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[6] = 1;
				else
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[6] = 0;

				(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[15] = Math.Round(lTP1D.R[2]);

				// Exactly one of R[9] and R[12] is set to 1, choosing which product survives:
				// R[9]*R[10]→R[11] or R[12]*R[13]→R[14]. R[16] receives the matching constant
				// amount.
				if (lTP1D.B[2] == 1 || (lTP1D.B[2] == 2 && lTP1D.R[2] > 0))
				{
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[9] = 0;
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[12] = 1;
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[16] = lTP1DAmounts.LivingWithSpouseOrRoomatePropertyTaxCredit;
				}
				else
				{
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[9] = 1;
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[12] = 0;
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[16] = lTP1DAmounts.LivingSelfPropertyTaxCredit;
				}

				// A negative adjustment that shares R[16] across R[15]+1 people. With R[16]=1000
				// and R[15]=1, the result is 500-1000 = -500.
				if ((((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[15] >= 1)
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[17] = Math.Round(Convert.ToDecimal(Util.MathUtil.ESafeDivide((((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[16], (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[15] + 1) - Convert.ToDouble((((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[16])), MidpointRounding.AwayFromZero);
				else
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[17] = 0;

				// Rounded away from zero, then passed through Int32 before it is stored as a
				// decimal.
				lTotalCreditBeforeReductionCurrYear = Convert.ToInt32(Math.Round(lTP1D.R[3], MidpointRounding.AwayFromZero));

				(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[21] = Math.Round(lTP1D.R[4], MidpointRounding.AwayFromZero);

				// R[18] is assigned only when the total reaches R[21]; otherwise it is not written
				// here.
				if (lTotalCreditBeforeReductionCurrYear >= (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[21])
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[18] = lTotalCreditBeforeReductionCurrYear - (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[21];

				if (lTP1D.B[8] == 1)
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[24] = 1;
				else
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[24] = 0;

				if (lTP1D.B[12] == 1)
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[27] = 1;
				else
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[27] = 0;

				// When B[10] is 1, R[18] and R[21] are copied into R[30] and R[33], feeding the
				// products in R[32] and R[35].
				if (lTP1D.B[10] == 1)
				{
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[30] = (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[18];
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[33] = (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[21];
				}
				else
				{
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[30] = 0;
					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[33] = 0;
				}

				// Despite its name, this accumulates the row total: every product, plus the R[17]
				// adjustment.
				lT1GrossEmploymentIncome = 0;
				for (j = lFieldsRealsToClear.GetLowerBound(0); j <= lFieldsRealsToClear.GetUpperBound(0); j++)
				{
					lSolidarityCreditFinal = (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[lFieldsRealsToClear[j] - 1] * (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[lFieldsRealsToClear[j]];
					// Unless B[4] or B[6] is 1, the products landing in R[11], R[14], R[20] and
					// R[23] are forced to zero.
					if (!(lFieldsPartTimeAndPhysicalDisability))
						switch (lFieldsRealsToClear[j] + 1)
						{
							case 11:
							case 14:
							case 20:
							case 23:
								lSolidarityCreditFinal = 0;
								break;
						}

					(((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[lFieldsRealsToClear[j] + 1] = lSolidarityCreditFinal;
					lT1GrossEmploymentIncome = lT1GrossEmploymentIncome + (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[lFieldsRealsToClear[j] + 1];
				} //end for

				lT1GrossEmploymentIncome = lT1GrossEmploymentIncome + (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[17];
				lTP1D.R[i + 9] = lT1GrossEmploymentIncome;

				decimal lIncomeOfParticipantAndSpouse = T1Client.TP1[68] + T1Client.Bankrupt[30];
				if (T1Client.TP1.B[4] == 2)
				{
					if (T1Spouse != null)
					{
						lIncomeOfParticipantAndSpouse = lIncomeOfParticipantAndSpouse + T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
					}
					else
					{
						lIncomeOfParticipantAndSpouse += (T1Client.T1Info[8]);
					}
				}

				// Halved and rounded away from zero, so 50001 gives 25001.
				lTP1D.R[i + 11] = Math.Round(lIncomeOfParticipantAndSpouse / 2, MidpointRounding.AwayFromZero);
				// Excess over the threshold in R[13+i], floored at zero.
				lTP1D.R[i + 15] = Util.MathUtil.CFindPos(lTP1D.R[i + 11] - lTP1D.R[i + 13]);
				// Percentage reduction: an excess of 10000 at a rate of 6 in R[17+i] gives 600.
				lTP1D.R[i + 19] = Math.Round(Util.MathUtil.EMulDiv(lTP1D.R[i + 15], lTP1D.R[i + 17], 100), MidpointRounding.AwayFromZero);
				//added to get the total s/b amount in text box for T1D last year
				lTP1D.R[21 + i] = (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[2] + (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[5] + (((Engine.Group.TSingleGroup)lTP1DTabe[i])).R[8];

				// Second reduction on the same excess, using the rate in R[23+i].
				lTP1D.R[i + 25] = Math.Round(Util.MathUtil.EMulDiv(lTP1D.R[i + 15], lTP1D.R[i + 23], 100), MidpointRounding.AwayFromZero);
				// Takes the larger of the two reduced amounts, each floored at zero: the row total
				// minus the first reduction, and the R[21+i] sum minus the second.
				lTP1D.R[i + 5] = Math.Round(Util.MathUtil.CFindMax(Util.MathUtil.CFindPos(lTP1D[i + 9] - lTP1D.R[i + 19]), Util.MathUtil.CFindPos(lTP1D[i + 21] - lTP1D.R[i + 25])), MidpointRounding.AwayFromZero);
				// Spread over the period's divisor, for example 1200 / 6 = 200.
				lTP1D.R[i + 7] = Math.Round(Util.MathUtil.CSafeDivide(lTP1D.R[i + 5], lYearsNo), MidpointRounding.AwayFromZero);
			} //End For

		}

		/// <summary>
		/// Runs only for a present client whose TP1Calc.B[2] is positive; otherwise nothing on TP1
		/// is touched.
		/// </summary>
		public static void CalcTP1RefundOrBalanceDue(T12012Client T1Client, T12012Client T1Spouse)
		{
			if (T1Client != null && T1Client.TP1Calc.B[2] > 0)
			{
				//T1 - the amount (if any) of Schedule B, line 97200.
				if (T1Client.T1.B[6] == 6)
				{
					T1Client.TP1[181] = T1Client.TP1QPPContributions[21];
				}
				else
				{
					T1Client.TP1[181] = 0;
				}

				//TP1 - the total of lines 16900 to 17400.
				Engine.Util.StructUtil.AssignValues(new Engine.Util.StructUtil.TValueRef[]{Engine.Util.StructUtil.ValueRef(T1Client.TP1, 182)}, T1Client.TP1OtherCredits[24]);
				//TP1 - the amount (if any) of T1S25, line 16900.
				Engine.Util.StructUtil.AssignValues(new Engine.Util.StructUtil.TValueRef[]{Engine.Util.StructUtil.ValueRef(T1Client.TP1, 183)}, T1Client.T1OtherCredits[8]);

				//Tax credit for medical expenses is allowed only if client is not a bankrupt.
				if (!(new System.Collections.ArrayList() {Intuit.Tax.Canada.T1.Client.BankruptStatus.BankruptYes_1}.Contains((Intuit.Tax.Canada.T1.Client.BankruptStatus)T1Client.Bankrupt.B[1])))
				{
					//TP1 - line 40500 of Schedule P
					if (T1Client.TP1.B[17] == 1)
					{
						if (T1Client.T1.B[6] == 6)
						{
							// Applies a percentage from TP22 or TP25, chosen by T1.B[6], and
							// rounds with CDollar. For example, 1000 at 50 gives 500.
							T1Client.TP1[184] = Util.MathUtil.CDollar(T1Client.TP1ScheduleC[49] * (T1Client.TP22[38] / 100));
						}
						else
						{
							T1Client.TP1[184] = Util.MathUtil.CDollar(T1Client.TP1ScheduleC[49] * (T1Client.TP25[38] / 100));
						}
					}
					else
					{
						T1Client.TP1[184] = T1Client.TP1ScheduleC[49];
					}
				}
				else
				{
					T1Client.TP1[184] = 0;
				}

				//TP1 - the amount of Schedule P, line 75100.
				Engine.Util.StructUtil.AssignValues(new Engine.Util.StructUtil.TValueRef[]{Engine.Util.StructUtil.ValueRef(T1Client.TP1, 56)}, T1Client.TP1ScheduleP[55]);

				T1Client.TP1[185] = T1Client.VD358[12];

				if (T1Client.TP1ScheduleQ.B[0] == 1)
				{
					T1Client.TP1[223] = T1Client.TP1ScheduleQ[20];
				}
				else
				{
					T1Client.TP1[223] = 0;
				}

				if (T1Spouse != null)
				{
					T1Client.TP1.AndOrRF(225, ProFileTL.Field.FieldFlags.ClearAll, ProFileTL.Field.FieldFlags.Valued);
					T1Client.TP1[225] = T1Spouse.TP1ScheduleQ[20];
				}
				else if (T1Client.TP1.RF[225] == ProFileTL.Field.FieldFlags.Valued)
				{
						T1Client.TP1.AndOrRF(225, ProFileTL.Field.FieldFlags.ClearValued, ProFileTL.Field.FieldFlags.Blank);
				}

				T1Client.TP1[224] = Util.MathUtil.CFindPos(T1Client.TP1[180] - T1Client.TP1[223]);

				T1Client.TP1[189] = T1Client.TP1.NCSum(new int[] {181, 182, 183, 185, 184, 186, 188, 56, 215, 226, 224, 225});

				//line 45400 S11 [TP1OtherCredits - 75400]
				//Calculation changes with J-24 blank and J-1,2,3 and J-5 = '1'
				if (T1Client.TP1ScheduleJ[24] == 0 && T1Client.TP1ScheduleJ.B[1] == 1 && T1Client.TP1ScheduleJ.B[2] == 1 && T1Client.TP1ScheduleJ.B[3] == 1 && T1Client.TP1ScheduleJ.B[5] == 1)
				{
					T1Client.TP1[227] = 0;
				}
				else
				{
					T1Client.TP1[227] = T1Client.TP1OtherCredits[75];
				}

				T1Client.TP1[228] = T1Client.TP1.NCSum(new int[] {189, 227});

				T1Client.TP1[190] = T1Client.TP1[168] - T1Client.TP1[228];

				T1Client.TP1[191] = Util.MathUtil.CFindPos(-T1Client.TP1[190]);

				T1Client.TP1[195] = Util.MathUtil.CFindPos(T1Client.TP1[190]);
			}
		}

		public static void CalcTP1RefundOrBalanceTransfer(T12012Client T1Client, T12012Client T1Spouse)
		{
			// Transfers happen only when the client and any linked spouse have both been
			// calculated.
			if (T1Client.TP1Calc.B[2] > 0 && (T1Spouse == null || T1Spouse.TP1Calc.B[2] > 0))
			{
				// All three conditions must hold: both spouses set T1Info.B[30] to 1, and the
				// client's TP1Calc.B[0] is nonzero.
				if (T1Spouse != null && T1Client.T1Info.B[30] == 1 && T1Spouse.T1Info.B[30] == 1 && T1Client.TP1Calc.B[0] != 0)
				{ //if client wants to  use elect to use transferred amount
					if (T1Spouse.TP1[195] > 0 && T1Client.TP1[191] > 0)
					{
						Engine.Util.StructUtil.Assign2Values(T1Spouse.TP1, 196, T1Client.TP1, 192, Util.MathUtil.CFindMin(T1Spouse.TP1[195], T1Client.TP1[191]));
						// Zeroes the opposite pair so only one direction of transfer remains.
						Engine.Util.StructUtil.Assign2Values(T1Spouse.TP1, 192, T1Client.TP1, 196, 0);
					}
					else if (T1Spouse.TP1[191] > 0 && T1Client.TP1[195] > 0)
					{
						// Mirror case: the client owes and the spouse has a refund.
						Engine.Util.StructUtil.Assign2Values(T1Spouse.TP1, 192, T1Client.TP1, 196, Util.MathUtil.CFindMin(T1Spouse.TP1[191], T1Client.TP1[195]));
						Engine.Util.StructUtil.Assign2Values(T1Spouse.TP1, 196, T1Client.TP1, 192, 0);
					}
					else
					{
						// No matching refund and balance, so both sides are cleared.
						T1Client.TP1.ClearReals(new int[]{192, 196});
						T1Spouse.TP1.ClearReals(new int[]{192, 196});
					}
				}
				else
				{
					T1Client.TP1.ClearReals(new int[]{192, 196});

					if (T1Spouse != null)
					{
						T1Spouse.TP1.ClearReals(new int[]{192, 196});
					}
				}
			}
			else
			{
				// If either side is uncalculated, only the calculated side's transfer lines are
				// cleared.
				if (T1Client.TP1Calc.B[2] > 0)
				{
					T1Client.TP1.ClearReals(new int[]{192, 196});
				}

				if (T1Spouse != null && T1Spouse.TP1Calc.B[2] > 0)
				{
					T1Spouse.TP1.ClearReals(new int[]{192, 196});
				}
			}

		}

		public static void CalcTP1FinishJacket(T12012Client T1Client, T12012Client T1Spouse)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				T1Client.TP1[193] = T1Client.TP1[191] - T1Client.TP1[192];

				// Every listed condition must hold, including a refund of at most 3000, no
				// transfer, and a positive remaining refund.
				if (T1Client.TP1.B[9] == 0 && T1Client.Bankrupt.B[1] == 0 && T1Client.T1Info[4] == 0 && T1Client.TP1[191] <= 3000m && T1Client.TP1[192] == 0 && T1Client.TP1[193] > 0 && T1Client.T1Info.B[3] != 1 && T1Client.T1Info.B[18] != 1)
				{
					if (T1Client.T1Info[7] < TaxConstants.TP1AcceleratedRefundDate ||
					    T1Client.T1Info[7] < TaxConstants.TP1AcceleratedRefundDateSelfEmployed && (T1Client.TP1[32] > 0 || T1Spouse != null && T1Spouse.TP1[32] > 0))
					{
						T1Client.TP1[194] = T1Client.TP1[193];
					}
					else
					{
						T1Client.TP1[194] = 0;
					}
				}
				else
				{
					T1Client.TP1[194] = 0;
				}

				T1Client.TP1[197] = Util.MathUtil.CFindPos(T1Client.TP1[195] - T1Client.TP1[196]);
			}
		}

		#endregion
	}
}
