/*
 * Static calculation routines fill numbered real and string cells on QPP and TP1 work forms. They
 * read from the client's other groups (T1Info, TP1, T1212, T929, the T4, T4A and RL1 tables, T1M)
 * and from tax constants. Most cells are built as a ladder, each from earlier cells of the same
 * form, so the order of assignments inside a method matters. Cells that a method reads but never
 * assigns, such as TP752006[0], [5] and [10], get their values from outside these methods. The
 * moving-expenses routine repeats the ladder for each T1M copy, writing into the TP347 copy with
 * the same index.
 */
using System;
using System.Collections;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Copies the identity strings from T1Info, then runs three parallel ladders that start
		/// from the entered cells [0], [10] and [15]. Each is divided by DaysInYear and scaled by
		/// percentage constants. The ladders are then combined through differences and minimums
		/// into the final cell [41].
		/// </summary>
		public static void CalcTP752006(T12011Client T1Client)
		{
			T1Client.TP752006.S[0] = T1Client.T1Info.S[4];
			T1Client.TP752006.S[1] = T1Client.T1Info.S[3];
			T1Client.TP752006.S[2] = T1Client.T1Info.S[1];
			T1Client.TP752006[1] = (decimal)TaxConstants.DaysInYear;
			// [2] is [0] divided by [1], which was just set to DaysInYear, so [1] must be assigned
			// before this line.
			T1Client.TP752006[2] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[0], T1Client.TP752006[1]));
			T1Client.TP752006[3] = TaxConstants.TP1AdjustmentPerc;
			T1Client.TP752006[4] = MathUtil.CDollar((T1Client.TP752006[2] * T1Client.TP752006[3]) / (decimal)100);
			// [6] applies the entered percentage in [5] to [4]; it is reused in [22] and again in
			// the minimum at [33].
			T1Client.TP752006[6] = MathUtil.CDollar((T1Client.TP752006[4] * T1Client.TP752006[5]) / (decimal)100);

			T1Client.TP752006[7] = TaxConstants.TP1AdjustmentRate;
			T1Client.TP752006[8] = T1Client.TP752006[5];
			T1Client.TP752006[9] = MathUtil.CDollar((T1Client.TP752006[7] * T1Client.TP752006[8]) / (decimal)100);

			T1Client.TP752006[11] = (decimal)TaxConstants.DaysInYear;
			T1Client.TP752006[12] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[10], T1Client.TP752006[11]));
			T1Client.TP752006[13] = TaxConstants.TP1AdjustmentPerc;
			T1Client.TP752006[14] = MathUtil.CDollar((T1Client.TP752006[12] * T1Client.TP752006[13]) / (decimal)100);

			T1Client.TP752006[16] = (decimal)TaxConstants.DaysInYear;
			T1Client.TP752006[17] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[15], T1Client.TP752006[16]));
			// This ladder applies the entered percentage [18] before the adjustment percentage,
			// which is the reverse of the order used for [0] and [10].
			T1Client.TP752006[19] = MathUtil.CDollar((T1Client.TP752006[17] * T1Client.TP752006[18]) / (decimal)100);
			T1Client.TP752006[20] = TaxConstants.TP1AdjustmentPerc;
			T1Client.TP752006[21] = MathUtil.CDollar((T1Client.TP752006[19] * T1Client.TP752006[20]) / (decimal)100);
			T1Client.TP752006[22] = T1Client.TP752006[6];
			T1Client.TP752006[23] = MathUtil.CFindPos(T1Client.TP752006[21] - T1Client.TP752006[22]);

			// [24] is the complement of [5]. For example, [5] = 40 gives 60, and [23] = 1000 then
			// gives [25] = 600.
			T1Client.TP752006[24] = MathUtil.CDollar(100m - T1Client.TP752006[5]);
			T1Client.TP752006[25] = MathUtil.CDollar((T1Client.TP752006[23] * T1Client.TP752006[24]) / (decimal)100);
			// The cell indexed by TPF1YStringLengthMax takes [14] and is subtracted from [25] at
			// the next step; [37] later receives the same [14].
			T1Client.TP752006[(byte)TPF1YStringLengthMax] = T1Client.TP752006[14];
			T1Client.TP752006[27] = MathUtil.CFindPos(T1Client.TP752006[25] - T1Client.TP752006[(byte)TPF1YStringLengthMax]);
			// [28] is multiplied directly rather than divided by 100; [39] carries the same [28]
			// for the second branch at [40].
			T1Client.TP752006[29] = MathUtil.CDollar(T1Client.TP752006[27] * T1Client.TP752006[28]);
			T1Client.TP752006[30] = TaxConstants.TP1AdjustmentRate;
			T1Client.TP752006[31] = T1Client.TP752006[18];
			T1Client.TP752006[32] = MathUtil.CDollar((T1Client.TP752006[30] * T1Client.TP752006[31]) / (decimal)100);
			// [33] takes the lesser of [6] and [9] before it is subtracted from [32].
			T1Client.TP752006[33] = MathUtil.CFindMin(T1Client.TP752006[6], T1Client.TP752006[9]);
			T1Client.TP752006[34] = MathUtil.CFindPos(T1Client.TP752006[32] - T1Client.TP752006[33]);
			T1Client.TP752006[35] = T1Client.TP752006[24];
			T1Client.TP752006[36] = MathUtil.CDollar((T1Client.TP752006[34] * T1Client.TP752006[35]) / (decimal)100);
			T1Client.TP752006[37] = T1Client.TP752006[14];
			T1Client.TP752006[38] = MathUtil.CFindPos(T1Client.TP752006[36] - T1Client.TP752006[37]);
			T1Client.TP752006[39] = T1Client.TP752006[28];
			T1Client.TP752006[40] = MathUtil.CDollar(T1Client.TP752006[38] * T1Client.TP752006[39]);
			// The result is the lesser of the two branch results [29] and [40], passed through
			// CFindPos.
			T1Client.TP752006[41] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP752006[29], T1Client.TP752006[40]));
		}

		/// <summary>
		/// Computes the QPP contribution worksheet in TP1QPPContributions. The age value and the
		/// eligible-month count set proration and branch choice throughout, and RL1 slips are split
		/// into employment and other amounts through their linked T4 and T4A pages.
		/// </summary>
		public static void CalcQPPPart1(T12011Client T1Client)
		{
			decimal MonthsAbsentEligible;
			int i;
			TSingleGroup LinkedPageSingle;

			// This age is compared below against 17, 18 and 70, and the branch it selects decides
			// whether amounts are prorated.
			decimal IndAt1Jan = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1[5], (byte)18);
			// These months are used as a twelfths fraction. With 6 months, an amount of 1200
			// becomes 600.
			MonthsAbsentEligible = TP1FindEligibleMonths(T1Client, true);
			// Only deemed residents and non-residents over 17 get a nonzero [0]. It is prorated by
			// months at age 18 or when T4APSummary[1] is positive.
			if (new ArrayList(new TResidencyStatus[] { TResidencyStatus.Deemed_Resident, TResidencyStatus.Non_Resident }).Contains((TResidencyStatus)T1Client.T1Info.B[28]) && IndAt1Jan > 17)
			{
				if (IndAt1Jan == 18m || T1Client.T4APSummary[1] > 0)
				{
					T1Client.TP1QPPContributions.R[0] = MathUtil.CFindPos(MathUtil.CDollar((T1Client.TP1ScheduleL.R[9] + T1Client.Bankrupt.R[36]) * MonthsAbsentEligible / 12m));
				}
				else
				{
					T1Client.TP1QPPContributions.R[0] = MathUtil.CFindPos(T1Client.TP1ScheduleL.R[9] + T1Client.Bankrupt.R[36]);
				}
			}
			else
			{
				T1Client.TP1QPPContributions[0] = 0;
			}
			// [1] is filled only when flag B[1] is 1 and is cleared otherwise, so a stale value
			// cannot remain.
			if (T1Client.TP1QPPContributions.B[1] == 1)
			{
				T1Client.TP1QPPContributions.R[1] = T1Client.TP1[18] + T1Client.TP1[230];
			}
			else
			{
				T1Client.TP1QPPContributions.R[1] = 0;
			}
			//Hard coded Bankrupt to Individual (UT-93)
			if (new ArrayList(new BankruptStatus[] { BankruptStatus.Individual }).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
			{
				T1Client.TP1QPPContributions.R[2] = T1Client.TP1[11] + T1Client.Bankrupt[34];
			}
			else
			{
				T1Client.TP1QPPContributions.R[2] = T1Client.TP1[11];
			}
			T1Client.TP1QPPContributions[3] = TaxConstants.TP1QPPExemption;
			// [4] turns the contributions in [2] back into earnings by dividing by TP1QPPRate1.
			T1Client.TP1QPPContributions[4] = MathUtil.CDollar(T1Client.TP1QPPContributions[2] / TaxConstants.TP1QPPRate1);

			//Hard coded IndAt1Jan to 70 (UT-92)
			if (T1Client.T4APSummary.R[1] > 0 || T1Client.T1[6] > 0 || IndAt1Jan == 18m || (IndAt1Jan == 70m && T1Client.TP1QPPContributions.R[0] == 0 && HasWorkedOutsideQuebec(T1Client)))
			{
				// [5] and [10] always receive the same exemption, prorated by months here or in
				// full in the else branch. [10] is subtracted from [9] later.
				T1Client.TP1QPPContributions.R[5] = MathUtil.CDollar(TaxConstants.TP1QPPExemptionbaseAmount * (MonthsAbsentEligible / 12m));
				T1Client.TP1QPPContributions.R[10] = MathUtil.CDollar(TaxConstants.TP1QPPExemptionbaseAmount * (MonthsAbsentEligible / 12m));
			}
			else
			{
				T1Client.TP1QPPContributions.R[5] = TaxConstants.TP1QPPExemptionbaseAmount;
				T1Client.TP1QPPContributions.R[10] = TaxConstants.TP1QPPExemptionbaseAmount;
			}
			// [6] combines the earnings [4] and the exemption [5]; it is a cap for [8].
			T1Client.TP1QPPContributions[6] = T1Client.TP1QPPContributions.Sum(4, 5);
			decimal EmployComp;
			EmployComp = 0;
			decimal OtherComp;
			OtherComp = 0;

			// Each RL1 slip is checked against its linked T4 page and then its linked T4A page.
			// Because the two checks are independent, a slip linked to both is added twice. Box2
			// amounts are added only when the QuebecResident flag is 1.
			for (i = 0; i < T1Client.RL1Table.GroupCount; i++)
			{
				LinkedPageSingle = ((TPrimativeGroup)T1Client.RL1Table[i]).FindLinkSingle(T1Client.T4Table);
				// T4 pages flagged as excluded contribute nothing.
				if (LinkedPageSingle != null && LinkedPageSingle.B[(byte)TFT4Page.PageSingle.PageSingleExcluded] != 1)
				{
					//Box 45
					if (LinkedPageSingle.B[(byte)TFT4Page.PageSingle.PageSingleSlipCode] == (short)TFT4Page.T4SlipCodeOption.Category45Second)
					{
						EmployComp = EmployComp + ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Box] + (T1Client.TP1.B[(byte)TTP1.PageSingle.QuebecResident] == 1 ? ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Box2] : 0);
					}
					else
					{
						OtherComp = OtherComp + ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Box] + (T1Client.TP1.B[(byte)TTP1.PageSingle.QuebecResident] == 1 ? ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Box2] : 0);
					}
				}

				LinkedPageSingle = ((TPrimativeGroup)T1Client.RL1Table[i]).FindLinkSingle(T1Client.T4ATable);
				if (LinkedPageSingle != null)
				{
					// For T4A links, a nonMember flag of 0 counts the amount as employment, and
					// any other value counts it as other.
					if (((TSingleGroup)T1Client.RL1Table[i]).B[(int)TRL1Group.MultiBox.m_RL1FYnonMember] == 0)
					{
						EmployComp = EmployComp + ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Codes62and64] + (T1Client.TP1.B[(byte)TTP1.PageSingle.QuebecResident] == 1 ? ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Box2] : 0);
					}
					else
					{
						OtherComp = OtherComp + ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Codes62and64] + (T1Client.TP1.B[(byte)TTP1.PageSingle.QuebecResident] == 1 ? ((TSingleGroup)T1Client.RL1Table[i]).R[(int)TRL1Group.MultiBox.m_RL1FL14Box2] : 0);
					}
				}
			}

			//Hard coded IndAt1Jan and (70) (UT-92)
			if (IndAt1Jan < 18m)
			{
				// [7] is zero under 18. When T4APSummary.R[1] is positive, only OtherComp is
				// capped, at the prorated exemption limit. Otherwise the whole total is capped by
				// TP1.R[10]. Bankrupt status 2 adds Bankrupt[35] in both cases.
				T1Client.TP1QPPContributions.R[7] = 0;
			}
			else if (T1Client.T4APSummary.R[1] > 0)
			{
				//Hard coded Bankrupt to Indiviudal (UT-93)
				if (T1Client.Bankrupt.B[1] == (short)2)
				{
					T1Client.TP1QPPContributions.R[7] = MathUtil.CFindMin(MathUtil.CDollar(TaxConstants.TP1QPPExemptionLimit * (MonthsAbsentEligible / 12m)), OtherComp) + EmployComp + T1Client.T1212[4] + T1Client.Bankrupt[35];
				}
				else
				{
					T1Client.TP1QPPContributions.R[7] = MathUtil.CFindMin(MathUtil.CDollar(TaxConstants.TP1QPPExemptionLimit * (MonthsAbsentEligible / 12m)), OtherComp) + EmployComp + T1Client.T1212[4];
				}
			}
			else
			{
				//Hard coded Bankrupt to Indiviudal (UT-93)
				if (T1Client.Bankrupt.B[1] == (short)2)
				{
					T1Client.TP1QPPContributions.R[7] = MathUtil.CFindMin(T1Client.TP1.R[10], (T1Client.T1212[4] + EmployComp) + OtherComp) + T1Client.Bankrupt[35];
				}
				else
				{
					T1Client.TP1QPPContributions.R[7] = MathUtil.CFindMin(T1Client.TP1.R[10], T1Client.T1212[4] + EmployComp + OtherComp);
				}
			}
			T1Client.TP1QPPContributions[38] = T1Client.T1212[4];
			T1Client.TP1QPPContributions.R[41] = T1Client.TP1.R[230];
			// [42] sums [38] and [41]. For example, [7] = 5000 and [42] = 1200 give [39] = 3800.
			T1Client.TP1QPPContributions.R[42] = T1Client.TP1QPPContributions.NCSum(new byte[] { (byte)38, (byte)41 });
			T1Client.TP1QPPContributions.R[39] = MathUtil.CFindPos(T1Client.TP1QPPContributions.R[7] - T1Client.TP1QPPContributions.R[42]);
			// [8] is the lesser of [6] and [39].
			T1Client.TP1QPPContributions[8] = MathUtil.CFindMin(T1Client.TP1QPPContributions[6], T1Client.TP1QPPContributions[39]);
			//Hard coded IndAt1Jan (Important)
			if (IndAt1Jan == 18m || T1Client.T4APSummary.R[2] > (decimal)0 || (IndAt1Jan == 70m && T1Client.T4Table.SumSlips((byte)TT4Page.PageSlip.PensionPlanContributions) > (decimal)0 && T1Client.T4Table.SumSlips((byte)TT4Page.PageSlip.EmployeeCotribPensionPlan) == (decimal)0 && T1Client.TP1QPPContributions.R[0] == (decimal)0))
			{
				// [9] adds [0], [1] and [8] and caps the sum at the exemption limit. The cap is
				// prorated by months for age 18, for a positive T4APSummary.R[2], or for the
				// age-70 case with T4 contributions but no employee contributions and a zero [0].
				T1Client.TP1QPPContributions.R[9] = MathUtil.CFindMin(MathUtil.CDollar(TaxConstants.TP1QPPExemptionLimit * (MonthsAbsentEligible / 12m)), MathUtil.CDollar(T1Client.TP1QPPContributions.NCSum(new byte[] { (byte)0, (byte)1, (byte)8 })));
			}
			else
			{
				T1Client.TP1QPPContributions.R[9] = MathUtil.CFindMin(TaxConstants.TP1QPPExemptionLimit, T1Client.TP1QPPContributions.NCSum(new byte[] { (byte)0, (byte)1, (byte)8 }));
			}
			// For example, [9] = 40000 and [10] = 3500 give [11] = 36500. [13] then takes
			// TP1QPPRate2 percent of that.
			T1Client.TP1QPPContributions[11] = MathUtil.CFindPos(T1Client.TP1QPPContributions[9] - T1Client.TP1QPPContributions[10]);
			T1Client.TP1QPPContributions[12] = TaxConstants.TP1QPPRate2;
			T1Client.TP1QPPContributions[13] = MathUtil.CDollar(T1Client.TP1QPPContributions[11] * (T1Client.TP1QPPContributions[12] / 100m));
			T1Client.TP1QPPContributions.R[14] = T1Client.TP1QPPContributions.R[2];
			// [15] is double [2], copied through [14].
			T1Client.TP1QPPContributions[15] = T1Client.TP1QPPContributions.R[14] * 2m;

			//Hard coded BankruptsStatus(UT-93)
			if (!new ArrayList(new BankruptStatus[] { BankruptStatus.BankruptedSpouse }).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
			{
				// For a bankrupt spouse, [16] is forced to zero instead of being [13] minus [15].
				T1Client.TP1QPPContributions[16] = MathUtil.CFindPos(T1Client.TP1QPPContributions[13] - T1Client.TP1QPPContributions[15]);
			}
			else
			{
				T1Client.TP1QPPContributions[16] = 0;
			}
			//Hard coded IndAt1Jan (UT-92)
			if (IndAt1Jan > 17 && !(TP1FindEligibleMonths(T1Client, false) == 0))
			{
				// [32] carries [16] only when the age is over 17 and the second eligible-month
				// count, from the false argument, is not zero.
				T1Client.TP1QPPContributions[32] = T1Client.TP1QPPContributions[16];
			}
			else
			{
				T1Client.TP1QPPContributions[32] = 0;
			}

			T1Client.TP1QPPContributions[40] = TaxConstants.TP1QPPContributionsRate;
			// [34] applies the contributions rate percentage to [32].
			T1Client.TP1QPPContributions[34] = MathUtil.CDollar(T1Client.TP1QPPContributions[32] * T1Client.TP1QPPContributions[40] / 100m);
		}

		/// <summary>
		/// Builds the TP35801 worksheet from TP1 income, self-employment income and T929 amounts.
		/// T929[12] selects which pair of cells is filled, and that choice flows into [13], [16],
		/// [20] and the final cap [22].
		/// </summary>
		public static void CalcTP35801(T12011Client T1Client)
		{
			T1Client.TP35801[0] = (decimal)TaxConstants.TaxYear;
			T1Client.TP35801.S[0] = T1Client.T1Info.S[4];
			T1Client.TP35801.S[4] = T1Client.T1Info.S[3];
			T1Client.TP35801.S[1] = T1Client.T1Info.S[1];
			T1Client.TP35801.S[2] = T1Client.TP1Calc.S[2];
			T1Client.TP35801.S[3] = T1Client.T1Info.S[10];
			T1Client.TP35801[1] = T1Client.TP1.NCSum(new byte[] { (byte)10, (byte)18 }) + MathUtil.CFindPos(T1Client.TP1[16]);
			// Each of the five self-employment sources passes through CFindPos separately before
			// the values are added, so a loss in one source does not offset income in another.
			T1Client.TP35801[2] = MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, (byte)1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, (byte)1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, (byte)1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, (byte)1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, (byte)1));
			T1Client.TP35801[3] = T1Client.TP1OtherIncome.NCSum(new byte[] { (byte)35, (byte)16 });
			T1Client.TP35801[4] = T1Client.TP1OtherIncome[91];
			T1Client.TP35801[5] = T1Client.TP1OtherIncome[78];
			T1Client.TP35801[6] = T1Client.T4E[9] + T1Client.TP1OtherIncome[81];
			// [7] totals the income cells [1] to [6].
			T1Client.TP35801[7] = T1Client.TP35801.NCSum(new byte[] { (byte)1, (byte)2, (byte)3, (byte)4, (byte)5, (byte)6 });
			T1Client.TP35801[8] = T1Client.T929[1];
			T1Client.TP35801[9] = T1Client.T929[2];
			T1Client.TP35801[10] = MathUtil.CFindPos(T1Client.TP35801[8] - T1Client.TP35801[9]);

			// When T929[12] is zero, [11] and [12] carry [7] and [10]. When it is positive, and
			// also when it is negative, both are cleared.
			if (T1Client.T929[12] == 0)
			{
				T1Client.TP35801[11] = T1Client.TP35801[7];
				T1Client.TP35801[12] = T1Client.TP35801[10];
			}
			else
			{
				T1Client.TP35801.ClearReals(new byte[] { 11, 12 });
			}
			T1Client.TP35801[13] = MathUtil.CFindMin(T1Client.TP35801[11], T1Client.TP35801[12]);

			// A positive T929[12] fills [14] and [15]. Any other value clears them, which leaves
			// [16] based on cleared cells.
			if (T1Client.T929[12] > 0)
			{
				// [14] starts from EmployeeHomeRelHelpAmount, subtracts a long list of TP1
				// deductions, the listed TP1OtherDed cells and all TP1OtherDedOther slip amounts,
				// adds back MaintPaymentAllow, and passes the whole result through CFindPos.
				T1Client.TP35801[14] = MathUtil.CFindPos(
					(T1Client.TP1.PeekR((byte)TTP1.PageSingle.EmployeeHomeRelHelpAmount) -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.RepaymentSocSecurityRepayment) -
					T1Client.TP1[(int)TTP1.PageSingle.AdjCaregiveLine20400] -
					T1Client.TP1[(int)TTP1.PageSingle.RepaymentUCBenefits] -
					T1Client.TP1[(int)TTP1.PageSingle.NewBrunswickAdoption] -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.DisabilityProvinceAmount) -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.ChildCare) -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.ChildCareDisability) -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.EligibleSavingsPensionPlan) -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.EligibleSavingsFunds) -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.ContribSchoolPlan) -
					T1Client.TP1[(int)TTP1.PageSingle.ContribUnemployFund] -
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.LabourAdjQCAmount) -
					T1Client.TP1OtherDed.NCSum(new byte[] {
                        (byte)TTP1OtherDed.PageMulti.RealEstateRepay,
                        (byte)TTP1OtherDed.PageMulti.AllowAmount,
                        (byte)TTP1OtherDed.PageMulti.ChildAmount,
                        (byte)TTP1OtherDed.PageMulti.ChildAmountSecond,
                        (byte)TTP1OtherDed.PageMulti.ChildDependantNoDisab,
                        (byte)TTP1OtherDed.PageMulti.ChildAmountBusFarm,
                        (byte)TTP1OtherDed.PageMulti.DepByBirthBusFarm,
                        (byte)TTP1OtherDed.PageMulti.YouthAmountBusFarm,
                        (byte)TTP1OtherDed.PageMulti.EstateExpenses,
                        (byte)TTP1OtherDed.PageMulti.ReserveAmount,
                        (byte)TTP1OtherDed.PageMulti.OldAgeSecurity,
                        (byte)TTP1OtherDed.PageMulti.AdopexpAll,
                        (byte)TTP1OtherDed.PageMulti.CanadApprentice,
                        (byte)TTP1OtherDed.PageMulti.DisabilitySupports,
                        (byte)TTP1OtherDed.PageMulti.PreOper,
                        (byte)TTP1OtherDed.PageMulti.PreOperNon,
                        (byte)TTP1OtherDed.PageMulti.OtherSkilledTrade,
                        (byte)TTP1OtherDed.PageMulti.ApprenticeshipEmpl,
                        (byte)TTP1OtherDed.PageMulti.SocioEconomic,
                        (byte)TTP1OtherDed.PageMulti.CholarshipExempt,
                        (byte)TTP1OtherDed.PageMulti.HousingLoan,
                        (byte)TTP1OtherDed.PageMulti.ManitobaTuitionCredit,
                        (byte)TTP1OtherDed.PageMulti.OctroiVoted,
                        (byte)TTP1OtherDed.PageMulti.CumMinDistance,
                        (byte)TTP1OtherDed.PageMulti.PetrochemTaxCredit,
                        (byte)TTP1OtherDed.PageMulti.VolFireFighter,
                        (byte)TTP1OtherDed.PageMulti.EducationalExBook,
                        (byte)TTP1OtherDed.PageMulti.Canada49942151,
                        (byte)TTP1OtherDed.PageMulti.Canada4994}
                    ) -
					T1Client.TP1OtherDedOther.SumSlips((byte)TTP1OtherDedOther.SlipOtherDed.Amount)) +
					T1Client.TP1.PeekR((byte)TTP1.PageSingle.MaintPaymentAllow));
				T1Client.TP35801[15] = T1Client.TP35801[7];
			}
			else
			{
				T1Client.TP35801.ClearReals(new byte[] { 14, 15 });
			}

			T1Client.TP35801[16] = MathUtil.CFindPos(T1Client.TP35801[14] - T1Client.TP35801[15]);
			T1Client.TP35801[17] = T1Client.T929[12];
			// For example, T929[12] = 10 gives [18] = 3750, and with [16] = 20000, [19] becomes
			// 3750, the least of the three values.
			T1Client.TP35801[18] = T1Client.TP35801[17] * 375m;
			T1Client.TP35801[19] = MathUtil.CFindMinList(new decimal[] { T1Client.TP35801[16], T1Client.TP35801[18], 15000m });
			if (T1Client.T929[12] > 0)
			{
				T1Client.TP35801[20] = T1Client.TP35801[7];
			}
			else
			{
				T1Client.TP35801[20] = 0;
			}
			T1Client.TP35801[21] = T1Client.TP35801.NCSum(new byte[] { 19, 20 });
			// [22] caps the sum [21] at the T929 difference [10].
			T1Client.TP35801[22] = MathUtil.CFindMin(T1Client.TP35801[10], T1Client.TP35801[21]);
		}

		/// <summary>
		/// Fills the TP1Copyright worksheet only when TP1Calc.B[2] is positive. Otherwise its cells
		/// are left untouched.
		/// </summary>
		public static void CalcTP1Copyright(T12011Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				T1Client.TP1Copyright[0] = TaxConstants.TP1CopyRightBasicAmount;
				T1Client.TP1Copyright[2] = TaxConstants.TP1CopyRightSecondBasicAmount;
				// [3] is the amount in [1] above the second basic amount. [4] applies
				// TP1CopyRightRate to it, and [5] reduces the basic amount by [4].
				T1Client.TP1Copyright[3] = MathUtil.CFindPos(T1Client.TP1Copyright[1] - T1Client.TP1Copyright[2]);
				T1Client.TP1Copyright[4] = T1Client.TP1Copyright[3] * TaxConstants.TP1CopyRightRate;
				T1Client.TP1Copyright[5] = MathUtil.CFindPos(T1Client.TP1Copyright[0] - T1Client.TP1Copyright[4]);
				// The call receives TP1Copyright cell 6, TP1OtherDed cell 43, and the lesser of
				// [1] and [5]. [9] below reads [6], so the call must come first.
				StructUtil.Assign2Values(
					T1Client.TP1Copyright,
					(byte)6,
					T1Client.TP1OtherDed,
					(byte)43,
					MathUtil.CFindMin(T1Client.TP1Copyright[1], T1Client.TP1Copyright[5])
				);
				T1Client.TP1Copyright[8] = TaxConstants.TP1ArtisticActivitieAmount;
				T1Client.TP1Copyright[9] = T1Client.TP1Copyright[6];
				T1Client.TP1Copyright[10] = T1Client.TP1Copyright.NCSum(new byte[] { (byte)8, (byte)9 });
				// [11] is [7] minus the sum of [8] and [9], and [13] caps it at [12].
				T1Client.TP1Copyright[11] = MathUtil.CFindPos(T1Client.TP1Copyright[7] - T1Client.TP1Copyright[10]);
				T1Client.TP1Copyright[13] = MathUtil.CFindMin(T1Client.TP1Copyright[11], T1Client.TP1Copyright[12]);
			}
		}

		/// <summary>
		/// For each T1M copy, fills the TP347 copy at the same index: identity strings, joined
		/// address strings, amounts and a simplified-or-actual expense choice, then the allowed
		/// deduction. TP347 must have at least T1M.CopyCount copies.
		/// </summary>
		public static void CalcTP1NetIncome_CalcMovingExpenses(T12011Client T1Client)
		{
			int i, j;
			TSingleGroup T1MLink;
			TSingleGroup TPLink;
			decimal StatCalcRate;
			T1Province StatProv;
			T1Province StatProvMaxIndex;

			// The value count of T1Province minus one, cast back to the enum, is used as the last
			// province in both search loops.
			StatProvMaxIndex = (T1Province)(short)Enum.GetValues(typeof(T1Province)).GetUpperBound(0);
			for (i = 0; i < T1Client.T1M.CopyCount; i++)
			{
				TPLink = T1Client.TP347[i];
				T1MLink = T1Client.T1M[i];
				TPLink.B[3] = T1MLink.B[1];
				TPLink.S[0] = T1Client.T1Info.S[4];
				TPLink.S[1] = T1Client.T1Info.S[3];
				TPLink.S[2] = T1Client.T1Info.S[1];
				// The four address parts are joined with single spaces, and only the last part is
				// trimmed.
				TPLink.S[3] = T1MLink.S[2] + " " + T1MLink.S[3] + " " + T1MLink.S[4] + " " + T1MLink.S[5].Trim();
				TPLink.S[5] = T1MLink.S[6];
				TPLink.S[11] = T1MLink.S[20] + " " + T1MLink.S[21] + " " + T1MLink.S[22] + " " + T1MLink.S[23].Trim();
				TPLink.S[13] = T1MLink.S[24];
				TPLink.S[14] = T1MLink.S[30];
				TPLink.B[1] = T1MLink.B[0];
				TPLink.S[16] = T1MLink.S[31] + " " + T1MLink.S[32] + " " + T1MLink.S[33] + " " + T1MLink.S[34];
				TPLink.S[18] = T1MLink.S[35];
				TPLink[1] = T1MLink[2];
				TPLink[2] = T1MLink[13];
				TPLink[3] = T1MLink[44];
				TPLink[4] = T1MLink[45];
				// [5] is [3] minus [4]. It is compared with 39 before the deduction is allowed.
				TPLink[5] = MathUtil.CFindPos(TPLink[3] - TPLink[4]);
				TPLink[9] = T1Client.T1Info[7];
				TPLink[0] = (decimal)TaxConstants.TaxYear;
				TPLink[10] = T1MLink[20];
				TPLink.S[23] = T1MLink.S[40];
				TPLink[11] = T1MLink[4];
				TPLink.S[21] = T1MLink.S[42];
				TPLink[13] = T1MLink[5];
				TPLink[46] = T1MLink[0];
				TPLink[50] = T1MLink[8];
				TPLink[48] = T1MLink[12];
				TPLink[51] = T1MLink[1];
				TPLink[49] = T1MLink[3];

				// B[3] comes from T1M.B[1]. Any value other than 1 copies the actual amounts [46],
				// [51] and [49]. The value 1 uses the simplified method: a province rate for [14],
				// and meal counts [50] and [48] times TP347SimplifiedMealsRate.
				if (TPLink.B[3] != 1)
				{
					TPLink[14] = TPLink[46];
					TPLink[18] = TPLink[51];
					TPLink[22] = TPLink[49];
				}
				else
				{
					// j stays 0 unless S[4], and then S[22], matches a province's full, French or
					// abbreviated name, ignoring case. The search starts after ntw_int.
					j = 0;
					if (!string.IsNullOrEmpty(T1MLink.S[4]))
					{
						for (StatProv = T1Province.ntw_int + 1; StatProv <= StatProvMaxIndex; StatProv++)
						{
							if
								(string.Compare(T1MLink.S[4], BilingualProvListArray[(short)StatProv].FullName, true) == 0 ||
								string.Compare(T1MLink.S[4], BilingualProvListArray[(short)StatProv].FrenchName, true) == 0 ||
								string.Compare(T1MLink.S[4], BilingualProvListArray[(short)StatProv].Abbrev, true) == 0)
							{
								j = (short)StatProv;
								break; //Exit out of for loop
							}
						}//Next StatProv
					}
					if (j == 0 && !string.IsNullOrEmpty(T1MLink.S[22]))
					{
						for (StatProv = T1Province.ntw_int + 1; StatProv <= StatProvMaxIndex; StatProv++)
						{
							if ((string.Compare(T1MLink.S[22], BilingualProvListArray[(short)StatProv].FullName, true) == 0) || (string.Compare(T1MLink.S[22], BilingualProvListArray[(short)StatProv].FrenchName, true) == 0) || (string.Compare(T1MLink.S[22], BilingualProvListArray[(short)StatProv].Abbrev, true) == 0))
							{
								j = (short)StatProv;
								break; //Exit out of Loop
							}
						}//Next StatProv
					}
					if (j != 0)
					{
						StatCalcRate = TaxConstants.ProvincialRate[(short)(j)]; //Provincial Rate
					}
					else
					{
						// With no match the rate is 100, so [14] equals [13]. For example, 1000
						// stays 1000.
						StatCalcRate = (decimal)100; //Federal Rate
					}
					TPLink[14] = MathUtil.CDollar(TPLink[13] * StatCalcRate / (decimal)100);
					TPLink[18] = TPLink[50] * TaxConstants.TP347SimplifiedMealsRate;
					TPLink[22] = TPLink[48] * TaxConstants.TP347SimplifiedMealsRate;

				}
				TPLink[16] = T1MLink[22];
				TPLink[15] = T1MLink[6];
				TPLink[17] = T1MLink[7];
				TPLink[20] = T1MLink[24];
				TPLink[19] = T1MLink[9];
				TPLink[21] = T1MLink[10];
				TPLink[23] = T1MLink[27];
				TPLink[24] = T1MLink[42];
				TPLink[25] = T1MLink[15];
				TPLink[27] = T1MLink[28];
				TPLink[28] = T1MLink[29];
				TPLink[29] = T1MLink[30];
				TPLink[31] = T1MLink[31];
				TPLink.S[24] = T1MLink.S[51];
				TPLink[32] = T1MLink[16];
				TPLink[33] = T1MLink[32];
				TPLink[34] = T1MLink[33];
				TPLink[36] = T1MLink[41];
				// [37] totals the expense cells. It includes [12], [30] and [35], which this
				// method reads but never assigns.
				TPLink[37] = TPLink.NCSum(new byte[] { 10, 14, 16, 18, 20, 22, 23, 24, 27, 28, 29, 30, 31, 33, 34, 35, 36, 12 });
				// [38] is [6] plus [7], less [8], through CFindPos. [40] adds [39], and [42] is
				// the expenses in [37] above [40].
				TPLink[38] = MathUtil.CFindPos(TPLink.Sum(6, 7) - TPLink[8]);
				TPLink[40] = TPLink.Sum(38, 39);
				TPLink[42] = MathUtil.CFindPos(TPLink[37] - TPLink[40]);
				TPLink[43] = T1MLink[38];

				// For example, [3] = 100 and [4] = 50 give [5] = 50, which is above 39, so [44] is
				// the lesser of [42] and [43]. A [5] of 39 or less gives [44] = 0.
				if (TPLink[5] > 39m)
				{
					TPLink[44] = MathUtil.CFindMin(TPLink[42], TPLink[43]);
				}
				else
				{
					TPLink[44] = 0;
				}

				// [45] is whatever part of [42] is not claimed in [44].
				TPLink[45] = MathUtil.CFindPos(TPLink[42] - TPLink[44]);
			}//Next i
		}
	}
}
