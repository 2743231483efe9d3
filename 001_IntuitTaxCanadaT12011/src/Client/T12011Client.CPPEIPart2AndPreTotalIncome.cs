using System;
using System.Collections.Generic;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{

	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		public static void CalcCPPandEIPart2(T12011Client T1Client)
		{
			decimal eiEarningsThreshold = 2000m;
			decimal overpayment;
			// isQuebec marks the Quebec case; Quebec uses its own premium rate and maximum, and a
			// filled Schedule10 replaces the T2204 calculation entirely.
			bool isQuebec = T1Client.T1Info.B[11] == 6;
			if (!isQuebec || T1Client.Schedule10.B[0] == 0)
			{
				// Insurable earnings at or below the threshold give no EI earnings, and amounts
				// above it are capped at the annual maximum. For example, 1,500 gives 0, while
				// 30,000 gives the smaller of 30,000 and EIMaximumEarnings.
				if (T1Client.T4Summary.R[7] + T1Client.Bankrupt.R[16] <= eiEarningsThreshold)
				{
					T1Client.T2204.R[10] = decimal.Zero;
				}
				else
				{
					T1Client.T2204.R[10] = MathUtil.CFindMin(T1Client.T4Summary.R[7] + T1Client.Bankrupt.R[16], TaxConstants.EIMaximumEarnings);
				}
				if (isQuebec)
				{
					// Line 11 and line 17 both receive premiums deducted; outside Quebec slip
					// fields 25 and 42 are added as well.
					StructUtil.Assign2Values(T1Client.T2204, 11, T1Client.T2204, 17, T1Client.T4Summary[4] + T1Client.Bankrupt[15]);
				}
				else
				{
					StructUtil.Assign2Values(T1Client.T2204, 11, T1Client.T2204, 17, T1Client.T4Summary.NCSum(new int[]
					{
						4,
						25
					}) + T1Client.Bankrupt.NCSum(new int[]
					{
						15,
						42
					}));
				}
				// R[15] is the earnings above the threshold, floored at zero. R[16] is the part of
				// premiums deducted that goes beyond R[15]. For example, R[10]=2,500 and R[11]=800
				// give R[15]=500 and R[16]=300, and R[10]=0 makes all of R[11] overpaid.
				T1Client.T2204.R[15] = MathUtil.CFindPos(T1Client.T2204.R[10] - eiEarningsThreshold);
				T1Client.T2204.R[16] = MathUtil.CFindPos(T1Client.T2204.R[11] - T1Client.T2204.R[15]);
				if (isQuebec)
				{
					T1Client.T2204.R[12] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.T2204.R[10] * TaxConstants.QCEIPremiumRate), TaxConstants.QCEIMaximumPremiums);
				}
				else
				{
					T1Client.T2204.R[12] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.T2204.R[10] * TaxConstants.EIPremiumRate), TaxConstants.EIMaximumPremiums);
				}
				T1Client.T2204.R[13] = MathUtil.CFindPos(T1Client.T2204.R[17] - T1Client.T2204.R[12]);
				// A Bankrupt.B[1] value of 1 forces a zero overpayment, and otherwise the larger
				// of the two overpayment measures is used.
				if (T1Client.Bankrupt.B[1] != 1)
				{
					overpayment = MathUtil.CFindMax(T1Client.T2204.R[16], T1Client.T2204.R[13]);
				}
				else
				{
					overpayment = 0m;
				}
				T1Client.T2204.R[14] = overpayment;
				if (overpayment > decimal.One)
				{
					T1Client.T1.R[320] = overpayment;
				}
				else
				{
					T1Client.T1.R[320] = decimal.Zero;
				}
			}
			else
			{
				T1Client.T2204.ClearReals(new int[]
				{
					10,
					11,
					12,
					13,
					14,
					15,
					16,
					17
				});
				T1Client.T1.R[320] = T1Client.Schedule10.R[12];
			}
			if (T1Client.Bankrupt.B[1] != 2)
			{
				if (!isQuebec || T1Client.Schedule10.B[0] == 0)
				{
					T1Client.Schedule1.R[103] = MathUtil.CFindMinList(new decimal[]
					{
						T1Client.T2204.R[15],
						T1Client.T2204.R[17],
						T1Client.T2204.R[12]
					});
				}
				else
				{
					T1Client.Schedule1.R[103] = MathUtil.CFindMin(T1Client.Schedule10.R[9], T1Client.Schedule10.R[10]);
				}
				T1Client.T2204.ClearReals(new int[]
				{
					20,
					21,
					22
				});
				return;
			}
			T1Client.T2204.R[20] = MathUtil.CFindMinList(new decimal[]
			{
				T1Client.T2204.R[15],
				T1Client.T2204.R[17],
				T1Client.T2204.R[12]
			});
			if (isQuebec)
			{
				// The Quebec variant uses only Bankrupt fields 15 and 16, while the other branch
				// adds fields 42 and 43 to them.
				T1Client.T2204.R[21] = MathUtil.CFindMinList(new decimal[]
				{
					MathUtil.CFindPos(MathUtil.CFindMin(T1Client.Bankrupt.R[16], TaxConstants.QCEIMaximumEarnings) - eiEarningsThreshold),
					T1Client.Bankrupt.R[15],
					MathUtil.CFindMin(T1Client.Bankrupt.R[16] * TaxConstants.QCEIPremiumRate, TaxConstants.QCEIMaximumPremiums)
				});
			}
			else
			{
				T1Client.T2204.R[21] = MathUtil.CFindMinList(new decimal[]
				{
					MathUtil.CFindPos(MathUtil.CFindMin(T1Client.Bankrupt.R[16], TaxConstants.EIMaximumEarnings) - eiEarningsThreshold),
					T1Client.Bankrupt.NCSum(new int[]
					{
						15,
						42
					}),
					MathUtil.CFindMin(T1Client.Bankrupt.NCSum(new int[]
					{
						16,
						43
					}) * TaxConstants.EIPremiumRate, TaxConstants.EIMaximumPremiums)
				});
			}
			StructUtil.Assign2Values(T1Client.Schedule1, 103, T1Client.T2204, 22, MathUtil.CFindPos(T1Client.T2204.R[20] - T1Client.T2204.R[21]));
		}

		/// <summary>
		/// Field 1 holds the exchange rate scaled by 10,000, so 13,500 means 1.35. A zero rate is
		/// treated as 1, so the box amount is added unconverted. Each row is rounded with CDollar
		/// before it is added, and an empty table returns 0.
		/// </summary>
		public static decimal SumForeignBox(T12011Client T1Client, int Box)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.ForeignTable.GroupCount; i++)
			{
				TSingleGroup foreignRow = T1Client.ForeignTable[i];
				decimal exchangeRate = foreignRow[1] / 10000.00m;
				if (exchangeRate == decimal.Zero)
				{
					exchangeRate = decimal.One;
				}
				result += MathUtil.CDollar(foreignRow[Box] * exchangeRate);
			}
			return result;
		}
		/// <summary>
		/// For each T3 row, fields 6 and 20 minus fields 9, 13, 14 and 15 are floored at zero. The
		/// result is multiplied by the rate in field 21 divided by 10,000 and by the share
		/// percentage in field 19. For example, 1,000 minus 200 at rate 0 (treated as 1) and share
		/// 50 gives 400.
		/// </summary>
		public static decimal SumT3OtherIncome(T12011Client T1Client)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.T3Table.GroupCount; i++)
			{
				TSingleGroup t3 = T1Client.T3Table[i];
				double exchangeRate = Convert.ToDouble(t3[21] / 10000.00m);
				if (exchangeRate == 0.0)
				{
					exchangeRate = 1.0;
				}
				result += MathUtil.CDollar(MathUtil.CFindPos(t3.NCSum(new int[]
				{
					6,
					20
				}) - t3.NCSum(new int[]
				{
					9,
					13,
					14,
					15
				})) * Convert.ToDecimal(exchangeRate) * (t3[19] / 100m));
			}
			// A null Spouse skips the spouse loop. The direct cast throws if Spouse is a different
			// client type. Spouse rows take their percentage from field 0 rather than field 19.
			T12011Client spouseClient = (T12011Client)T1Client.Spouse;
			if (spouseClient != null)
			{
				for (int i = 0; i < spouseClient.T3Table.GroupCount; i++)
				{
					TSingleGroup spouseT3 = spouseClient.T3Table[i];
					double exchangeRate = Convert.ToDouble(spouseT3[21] / 10000.00m);
					if (exchangeRate == 0.0)
					{
						exchangeRate = 1.0;
					}
					result += MathUtil.CDollar(MathUtil.CFindPos(spouseT3.NCSum(new int[]
					{
						6,
						20
					}) - spouseT3.NCSum(new int[]
					{
						9,
						13,
						14,
						15
					})) * Convert.ToDecimal(exchangeRate) * (spouseT3[0] / 100m));
				}
			}
			return result;
		}


		/// <summary>
		/// Adds field 10 of every T2125 and T2042 copy, field 92 of every T2121 copy and field 50
		/// of every T776 copy, without rounding.
		/// </summary>
		public static decimal GetGSTRebateForPartners(T12011Client T1Client)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.T2125Client.CopyCount; i++)
			{
				result += T1Client.T2125Client[i][10];
			}
			for (int i = 0; i < T1Client.T2042Client.CopyCount; i++)
			{
				result += T1Client.T2042Client[i][10];
			}
			for (int i = 0; i < T1Client.T2121Client.CopyCount; i++)
			{
				result += T1Client.T2121Client[i][92];
			}
			for (int i = 0; i < T1Client.T776Client.CopyCount; i++)
			{
				result += T1Client.T776Client[i][50];
			}
			return result;
		}
		public static void CalcPensionAdjustment(T12011Client GPClient)
		{
			int[] rc268Lines = new int[]
			{
				8,
				10,
				14
			};
			GPClient.RC267[32] = TaxConstants.RC267PensionPercentage;
			GPClient.RC267[2] = MathUtil.CFindMin(GPClient.RC267[0], GPClient.RC267[1]);
			GPClient.RC267[4] = MathUtil.CDollar(GPClient.RC267[3] * TaxConstants.RC267PensionPercentage / 100);
			GPClient.RC267[5] = TaxConstants.RC267PurchaseLimit;
			GPClient.RC267[6] = MathUtil.CFindMin(GPClient.RC267[4], GPClient.RC267[5]);
			if (GPClient.RC268[0] > decimal.Zero)
			{
				GPClient.RC268[2] = MathUtil.CFindMin(GPClient.RC268[0], GPClient.RC268[1]);
				GPClient.RC268[3] = GPClient.T1RRSPDeduction[45];
				GPClient.RC268[4] = GPClient.Schedule7[6];
				GPClient.RC268[5] = MathUtil.CFindPos(GPClient.RC268[3] - GPClient.RC268[4]);
				GPClient.RC268[6] = MathUtil.CFindMin(GPClient.RC268[2], GPClient.RC268[5]);
			}
			else
			{
				GPClient.RC268.ClearReals(new int[]
				{
					2,
					3,
					4,
					5,
					6
				});
			}
			GPClient.RC268[7] = TaxConstants.RC268PurchaseLimit;
			GPClient.RC268[10] = MathUtil.CDollar(GPClient.RC268[9] * TaxConstants.RC268AmountPercentage / 100);
			GPClient.RC268[13] = MathUtil.CDollar(GPClient.RC268[12] * TaxConstants.RC268AmountPercentage / 100);
			GPClient.RC268[14] = MathUtil.CFindMax(GPClient.RC268[11], GPClient.RC268[13]);
			decimal smallestAmount = TaxConstants.RC268PurchaseLimit;
			if (!GPClient.RC268.IsEmptyIncludes(rc268Lines, new int[0], new int[0]))
			{
				for (int i = 0; i <= rc268Lines.GetUpperBound(0); i++)
				{
					if (GPClient.RC268[rc268Lines[i]] > decimal.Zero && MathUtil.CFindMin(GPClient.RC268[7], GPClient.RC268[rc268Lines[i]]) < smallestAmount)
					{
						smallestAmount = MathUtil.CFindMin(GPClient.RC268[7], GPClient.RC268[rc268Lines[i]]);
					}
				}
				GPClient.RC268[15] = smallestAmount;
			}
			else
			{
				GPClient.RC268[15] = 0m;
			}
			decimal eligibleMonths;
			// When T1.B[6] is 6, eligible months come from the TP1 routine; otherwise they come
			// from FindEligibleMonths.
			if (GPClient.T1.B[6] == 6)
			{
				eligibleMonths = TP1FindEligibleMonths(GPClient, true);
			}
			else
			{
				eligibleMonths = FindEligibleMonths(GPClient);
			}
			GPClient.RC269[32] = TaxConstants.RC269DeductionPercentage;
			GPClient.RC269[33] = TaxConstants.RC269PensionPercentage;
			// The CPP maximum earnings and basic exemption are prorated by eligible months over a
			// year, so 6 eligible months give half of each.
			GPClient.RC269[0] = MathUtil.CFindMin(GPClient.T4Summary[8] + GPClient.Bankrupt[13], MathUtil.CDollar(TaxConstants.CPPMaxEarnings * (eligibleMonths / TaxConstants.MonthsInAYear)));
			GPClient.RC269[2] = MathUtil.CFindMin(GPClient.RC269.Sum(0, 1), TaxConstants.CPPMaxEarnings);
			GPClient.RC269[3] = MathUtil.CDollar(TaxConstants.CPPBasicExemption * (eligibleMonths / TaxConstants.MonthsInAYear));
			GPClient.RC269[4] = MathUtil.CFindPos(GPClient.RC269[2] - GPClient.RC269[3]);
			GPClient.RC269[5] = TaxConstants.RC269ContributionRatePercentage;
			GPClient.RC269[6] = MathUtil.CDollar(GPClient.RC269[4] * GPClient.RC269[5] / 100);
			GPClient.RC269[7] = GPClient.Schedule1[101];
			GPClient.RC269[8] = MathUtil.CFindPos(GPClient.RC269[6] - GPClient.RC269[7]);
			GPClient.RC269[10] = MathUtil.CFindMin(GPClient.RC269[8], GPClient.RC269[9]);
			GPClient.RC269[12] = MathUtil.CFindPos(GPClient.RC269[9] - GPClient.RC269[10]);
			GPClient.RC269[13] = GPClient.RC269.Sum(11, 12);
			GPClient.RC269[15] = MathUtil.CDollar(GPClient.RC269[14] * TaxConstants.RC269DeductionPercentage / 100);
			GPClient.RC269[16] = MathUtil.CDollar(TaxConstants.RC269PurchaseLimit * 0.5m);
			GPClient.RC269[17] = MathUtil.CFindMinList(new decimal[]
			{
				GPClient.RC269[13],
				GPClient.RC269[15],
				GPClient.RC269[16]
			});
			GPClient.RC269[19] = MathUtil.CDollar(GPClient.RC269[18] * TaxConstants.RC269PensionPercentage / 100);
			GPClient.RC269[20] = TaxConstants.RC269PurchaseLimit;
			GPClient.RC269[21] = MathUtil.CFindMin(GPClient.RC269[19], GPClient.RC269[20]);
			GPClient.T1[102] = GPClient.T4Summary[12] + GPClient.T4ASummary[21] + GPClient.RC267[6] + GPClient.RC268[15] + GPClient.RC269[21];
			GPClient.T1[103] = MathUtil.CDollar(GPClient.T1RPP[45]) + GPClient.RC267[2] + GPClient.RC268[6] + GPClient.RC269[17];
		}

		/// <summary>
		/// Amounts are added to the ref arguments, so the caller must initialise them. PercentField
		/// selects which T5013 field holds the percentage share. Rows with an empty S[1] and B[2]
		/// of 0, 1 or 3 add the positive part of field 2 to rental income, and B[1]=12 also adds
		/// CCA and the positive part of field 0. The negative parts of fields 0 and 2 become
		/// losses, and a non-empty S[1] adds field 14 to carrying charges. One row can feed several
		/// totals.
		/// </summary>
		public static void GetT5013RentalLPLandTaxShelter(T12011Client T1Client, int PercentField, ref decimal RentalCCA, ref decimal RentalIncome, ref decimal LimitedPartnershipLosses, ref decimal TaxShelterCarryingCharges)
		{
			for (int i = T1Client.T5013Table.GroupCount - 1; i >= 0; i--)
			{
				TSingleGroup t5013 = T1Client.T5013Table[i];
				if (string.IsNullOrEmpty(t5013.S[1]) && new List<int>(new int[]{0, 1, 3 }).Contains(t5013.B[2]))
				{
					RentalIncome += MathUtil.CDollar(MathUtil.CFindPos(t5013[2]) * (t5013[PercentField] / 100m));
					if (t5013.B[1] == 12)
					{
						RentalCCA += MathUtil.CDollar(t5013[14] * (t5013[PercentField] / 100m));
						RentalIncome += MathUtil.CDollar(MathUtil.CFindPos(t5013[0]) * (t5013[PercentField] / 100m));
					}
				}
				if (!string.IsNullOrEmpty(t5013.S[1]) || new List<int>(new int[]{ 0, 1, 3 }).Contains(t5013.B[2]))
				{
					LimitedPartnershipLosses = LimitedPartnershipLosses + MathUtil.CDollar(MathUtil.CFindPos(-t5013[0]) * (t5013[PercentField] / 100m)) + MathUtil.CDollar(MathUtil.CFindPos(-t5013[2]) * (t5013[PercentField] / 100m));
				}
				if (!string.IsNullOrEmpty(t5013.S[1]))
				{
					TaxShelterCarryingCharges += MathUtil.CDollar(t5013[14] * (t5013[PercentField] / 100m));
				}
			}
		}
		public static void PreTotalIncome(T12011Client T1Client)
		{
			// Each support table column is summed into Support and copied to T1 before
			// AddBlankLine runs.
			T1Client.Support[0] = T1Client.SupportTable1.SumSlips(0);
			T1Client.T1[3] = T1Client.Support[0];
			T1Client.Support[1] = T1Client.SupportTable1.SumSlips(1);
			T1Client.T1[34] = T1Client.Support[1];
			T1Client.SupportTable1.AddBlankLine(new int[]
			{
				0,
				1
			}, new int[1], new int[1]);
			T1Client.Support[2] = T1Client.SupportTable2.SumSlips(0);
			T1Client.T1[4] = T1Client.Support[2];
			T1Client.Support[3] = T1Client.SupportTable2.SumSlips(1);
			T1Client.T1[112] = T1Client.Support[3];
			T1Client.SupportTable2.AddBlankLine(new int[]
			{
				0,
				1
			}, new int[]
			{
				0,
				1,
				2
			}, new int[0]);
			// Each T1223 copy gets identification fields copied from T1Info and T1Calc, and field
			// 12 totals R[20] of every T4 slip linked to it.
			for (int i = 0; i < T1Client.T1223.CopyCount; i++)
			{
				TSingleGroup t1223 = T1Client.T1223[i];
				t1223.S[0] = T1Client.T1Info.S[4];
				t1223.S[1] = T1Client.T1Info.S[3];
				t1223[14] = TaxConstants.TaxYear;
				t1223.S[2] = T1Client.T1Info.S[1];
				t1223.S[3] = T1Client.T1Calc.S[4];
				t1223[13] = T1Client.T1Info[7];
				decimal linkedT4Total = 0m;
				for (int j = 0; j < T1Client.T4Table.GroupCount; j++)
				{
					if (T1Client.T4Table[j].FindLinkSingle(t1223) != null)
					{
						linkedT4Total += T1Client.T4Table[j].R[20];
					}
				}
				t1223[12] = linkedT4Total;
				// Field 2 is a third of field 1, for example 9,000 gives 3,000. Field 4 is the
				// months in field 3 times the monthly allowance, and field 5 takes the larger of
				// the two. The caps that follow bring field 11 down to no more than fields 1, 6
				// and 8.
				t1223[2] = MathUtil.CDollar(t1223[1] / 3m);
				t1223[4] = t1223[3] * TaxConstants.T1223MonthlyAllowanceAmount;
				t1223[5] = MathUtil.CFindMax(t1223[2], t1223[4]);
				t1223[8] = MathUtil.CFindPos(t1223[6] - t1223[7]);
				t1223[9] = MathUtil.CFindMin(t1223[5], t1223[8]);
				t1223[10] = MathUtil.CFindMin(t1223[6], t1223[9]);
				t1223[11] = MathUtil.CFindMin(t1223[1], t1223[10]);
			}
			if (T1Client.T1223.SumForms(11) > decimal.Zero)
			{
				StructUtil.Assign2Values(T1Client.T1OtherDed, 27, T1Client.T1, 136, MathUtil.CFindMin(T1Client.T1223.SumForms(1), T1Client.T1223.SumForms(11) + T1Client.T1223.SumForms(12)));
			}
			else
			{
				StructUtil.Assign2Values(T1Client.T1OtherDed, 27, T1Client.T1, 136, T1Client.T1223.SumForms(12));
			}
			T1Client.T1OtherDed[6] = T1Client.T1OtherDed.Sum(1, 5) + T1Client.T1OtherDed[57] + T1Client.T1OtherDed[76] + T1Client.T1OtherDedEmploymentExpenses.SumSlips(0);
			T1Client.T1[115] = MathUtil.CDollar(T1Client.T1OtherDed[6]);
			T1Client.T929[6] = T1Client.T1.NCSum(new int[]
				{
					20,
					22
				}) + T1Client.T1Calc[10] + T1Client.T1OtherIncome[49] + T1Client.T4E[9] + T1Client.T4ASummary[30] + T1Client.T4ASummary[35];
			T1Client.T929[9] = MathUtil.CFindPos(T1Client.T1.PeekR(100) - T1Client.T1.NCSum(new int[]
			{
				103,
				104,
				105,
				106,
				110,
				111,
				112,
				113,
				114,
				115,
				121,
				135,
				136
			}) - T1Client.T1.PeekR(107) - T1Client.T1.PeekR(116) - T1Client.T1.PeekR(134) - T1Client.T1.PeekR(137));
			T1Client.T929[10] = T1Client.T929[6];
			T1Client.T929[11] = MathUtil.CFindPos(T1Client.T929[9] - T1Client.T929[10]);
			// Field 14 is field 12 times 375, so 20 gives 7,500. Field 15 is the smallest of field
			// 11, field 14 and 15,000.
			T1Client.T929[14] = MathUtil.CDollar(T1Client.T929[12] * 375m);
			T1Client.T929[15] = MathUtil.CFindMinList(new decimal[]
			{
				T1Client.T929[11],
				T1Client.T929[14],
				15000m
			});
			T1Client.T929[13] = T1Client.T929.NCSum(new int[]
			{
				6,
				15
			});
			T1Client.T929[18] = MathUtil.CFindMin(T1Client.T929[3], T1Client.T929[13]);
			T1Client.T1[108] = T1Client.T929[18];
		}


	}
}
