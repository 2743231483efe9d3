/*
 * Fills the carry-forward summary for a T12011Client. Each numbered slot of BeginningCF gets an
 * opening balance, and the same slot of EndingCF gets a closing balance, both read from lines of
 * the return's forms, schedules and provincial worksheets. Every call recomputes all the slots it
 * lists. Some closing values are built from the opening value of the same slot, so those pairs
 * must be set in order, and the tally in EndingCF[0] must come last. CalcInvoice_BUOHCount is a
 * separate helper that counts the copies of a multi-copy form holding a positive value in one
 * field.
 */
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{ // orig:procedure RealClient2010;

	public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{ // orig:TRealClient2010

		/// <summary>
		/// All results land in T1Client.BeginningCF and T1Client.EndingCF. Whether a value is
		/// wrapped in MathUtil.CFindPos or taken as is differs from slot to slot, so keep each
		/// choice when editing a pair.
		/// </summary>
		public static void CalcCarryForwardBalance(T12011Client T1Client)
		{ // orig:procedure T12011Client.CalcCarryForwardBalance
			LogProcedure("procedure CalcCarryForwardBalance");
			// This procedure uses the Current Year amounts
			// for the Begining and Ending Carry Forward balances
			// Use the maximum form limit columns
			// This should always be done since amounts could be 
			// changed between forms, even on non-carry forward
			// lines

			T1Client.BeginningCF[1] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[45]);
			// Slot 1 takes its opening figure from a deduction line and its closing figure from a
			// limit line, so the two sides come from different forms.
			T1Client.EndingCF[1] = MathUtil.CFindPos(T1Client.T1RRSPLimit[48]);
			// Accumulator for slot 2; it starts at zero, so an empty contribution table gives an
			// opening balance of zero.
			decimal RRSPCEarned = 0m;
			{
				int tv0 = T1Client.T1RRSPContributionTable.GroupCount - 1;
				// Walks the groups from last to first, which does not change the total; only
				// groups whose B[0] is 2 or less are added.
				for (int Year = tv0; Year >= 0; Year--)
				{
					int I = Year;
					if (((TSingleGroup)(T1Client.T1RRSPContributionTable[I])).B[0] <= 2)
					{
						// Each qualifying group adds its Sum(0, 1); two qualifying groups giving
						// 1,500 and 2,000 put 3,500 into BeginningCF[2].
						RRSPCEarned = RRSPCEarned + (((TSingleGroup)(T1Client.T1RRSPContributionTable[I])).Sum(0, 1));
					}
				}
			}
			T1Client.BeginningCF[2] = RRSPCEarned;
			T1Client.EndingCF[2] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[6]);

			T1Client.BeginningCF[3] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[5]);
			T1Client.EndingCF[3] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[25]);


			// Section 111 losses
			T1Client.BeginningCF[4] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[24]);
			T1Client.EndingCF[4] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[26]);

			T1Client.BeginningCF[5] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[123]);
			T1Client.EndingCF[5] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[125]);

			T1Client.BeginningCF[6] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[73]);
			T1Client.EndingCF[6] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[75]);

			T1Client.BeginningCF[7] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[130]);
			T1Client.EndingCF[7] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[133]);

			T1Client.BeginningCF[8] = MathUtil.CFindPos(T1Client.T1LPP[24]);
			T1Client.EndingCF[8] = MathUtil.CFindPos(T1Client.T1LPP[26]);

			T1Client.BeginningCF[10] = MathUtil.CFindPos(T1Client.T2042Client.SumForms(7) + T1Client.T2121Client.SumForms(7) + T1Client.T2125Client.SumForms(7) + T1Client.T1164Client.SumForms(7));
			T1Client.EndingCF[10] = MathUtil.CFindPos(T1Client.T1139.SumForms(21));


			// Both sides add seven T2017 lines through NCSum and apply CFindPos only to the total.
			T1Client.BeginningCF[13] = MathUtil.CFindPos(T1Client.T2017.NCSum(new int[]{1, 7, 13, 18, 25, 71, 73}));
			T1Client.EndingCF[13] = MathUtil.CFindPos(T1Client.T2017.NCSum(new int[]{5, 11, 16, 22, 30, 66, 70}));

			// Opening balances 14 and 15 are copied without CFindPos, and their closing balances
			// add a current-year line to that opening value, so each Beginning entry must be set
			// before its Ending entry.
			T1Client.BeginningCF[14] = T1Client.T657[203];
			T1Client.EndingCF[14] = MathUtil.CFindPos(T1Client.BeginningCF[14] + T1Client.T1[129]);

			T1Client.BeginningCF[15] = T1Client.T657[200];
			T1Client.EndingCF[15] = MathUtil.CFindPos(T1Client.BeginningCF[15] + T1Client.T657[7]);

			// Here the opening value passes through CFindPos first, so the closing sum starts from
			// the adjusted figure.
			T1Client.BeginningCF[16] = MathUtil.CFindPos(T1Client.T657[26]);
			T1Client.EndingCF[16] = MathUtil.CFindPos(T1Client.BeginningCF[16] + T1Client.T1[110]);

			T1Client.BeginningCF[17] = MathUtil.CFindPos(T1Client.T936[41]);
			T1Client.EndingCF[17] = MathUtil.CFindPos(T1Client.T936[42]);

			T1Client.BeginningCF[18] = MathUtil.CFindPos(T1Client.T936[43]);
			T1Client.EndingCF[18] = MathUtil.CFindPos(T1Client.T936[44]);

			T1Client.BeginningCF[44] = T1Client.T657[41];
			T1Client.EndingCF[44] = T1Client.BeginningCF[44] - T1Client.T657[83];

			switch ((T1Province) (T1Client.T1Info.B[11]))
			{

				case T1Province.ON:
					T1Client.BeginningCF[40] = T1Client.ONS11[10];
					T1Client.EndingCF[40] = T1Client.ONS11[16];
					break;

				case T1Province.AB:
					T1Client.BeginningCF[40] = T1Client.ABS11[10];
					T1Client.EndingCF[40] = T1Client.ABS11[16];
					break;

				case T1Province.SK:
					T1Client.BeginningCF[40] = T1Client.SKS11[10];
					T1Client.EndingCF[40] = T1Client.SKS11[16];
					break;

				case T1Province.BC:
					T1Client.BeginningCF[40] = T1Client.BCS11[10];
					T1Client.EndingCF[40] = T1Client.BCS11[16];
					break;

				case T1Province.MB:
					T1Client.BeginningCF[40] = T1Client.MBS11[10];
					T1Client.EndingCF[40] = T1Client.MBS11[16];
					break;

				case T1Province.NB:
					T1Client.BeginningCF[40] = T1Client.NBS11[10];
					T1Client.EndingCF[40] = T1Client.NBS11[16];
					break;

				case T1Province.NS:
					T1Client.BeginningCF[40] = T1Client.NSS11[10];
					T1Client.EndingCF[40] = T1Client.NSS11[16];
					break;

				case T1Province.PE:
					T1Client.BeginningCF[40] = T1Client.PES11[10];
					T1Client.EndingCF[40] = T1Client.PES11[16];
					break;

				case T1Province.NF:
					T1Client.BeginningCF[40] = T1Client.NFS11[10];
					T1Client.EndingCF[40] = T1Client.NFS11[16];
					break;

				case T1Province.NT:
					T1Client.BeginningCF[40] = T1Client.NTS11[10];
					T1Client.EndingCF[40] = T1Client.NTS11[16];
					break;

				case T1Province.NU:
					T1Client.BeginningCF[40] = T1Client.NUS11[10];
					T1Client.EndingCF[40] = T1Client.NUS11[16];
					break;

				case T1Province.YT:
					T1Client.BeginningCF[40] = T1Client.YTS11[10];
					T1Client.EndingCF[40] = T1Client.YTS11[16];
					break;

				// Any province value not listed sets both slot 40 entries to zero, so no value
				// from an earlier call is left behind.
				default:
					T1Client.BeginningCF[40] = decimal.Zero;
					T1Client.EndingCF[40] = decimal.Zero;
					break;
			}

			T1Client.BeginningCF[41] = T1Client.SK428[67] + T1Client.T1231[15];
			T1Client.EndingCF[41] = T1Client.T1231[14] + MathUtil.CFindPos(T1Client.SK428[67]);

			T1Client.BeginningCF[47] = T1Client.T5006[28];
			T1Client.EndingCF[47] = T1Client.T5006[38];

			T1Client.BeginningCF[45] = decimal.Zero;
			T1Client.EndingCF[45] = MathUtil.CFindPos(T1Client.BeginningCF[45] - T1Client.SK428[120]);

			// Chart 9.2 note value in 2010
			T1Client.BeginningCF[48] = T1Client.SK479.NCSum(new int[]{19, 24, 25, 26, 27, 28});

			T1Client.EndingCF[48] = T1Client.SK479[36];

			T1Client.BeginningCF[51] = T1Client.SK428NRTC[9];
			decimal EducTax = T1Client.SK428NRTC[35] * MathUtil.CSafeDivide(TaxConstants.SKTaxRates[0], 100) - T1Client.SK428[40];
			// Only a positive remainder leaves a closing balance; zero or less clears slot 51.
			if (EducTax > decimal.Zero)
			{
				T1Client.EndingCF[51] = MathUtil.CDollar(MathUtil.CFindMinList(new decimal[]{MathUtil.CSafeDivide(EducTax, MathUtil.CSafeDivide(TaxConstants.SKTaxRates[0], 100)), TaxConstants.SKPostSecondaryGraduateTaxCredit, T1Client.SK428NRTC[9]}));
			}
			else
			{
				T1Client.EndingCF[51] = decimal.Zero;
			}


			T1Client.BeginningCF[19] = T1Client.BC479[40];

			T1Client.EndingCF[19] = MathUtil.CFindPos(T1Client.BC479[39] + T1Client.BC479[40] - T1Client.BC479[41]);

			T1Client.BeginningCF[20] = MathUtil.CFindPos(T1Client.T89[1]);
			T1Client.EndingCF[20] = MathUtil.CFindPos(T1Client.T89[6]);

			T1Client.BeginningCF[21] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[91]);
			// The ending balance is the lesser of the positive part of line 92 minus line 95 and
			// line 89.
			T1Client.EndingCF[21] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.T1RRSPDeduction[92] - T1Client.T1RRSPDeduction[95]), T1Client.T1RRSPDeduction[89]);

			T1Client.BeginningCF[23] = MathUtil.CFindPos(T1Client.T1285[2]) + T1Client.T1272[2];
			T1Client.EndingCF[23] = T1Client.T1285[14] + T1Client.T1272[14] + MathUtil.CFindPos(T1Client.PE428[79] - T1Client.PE428[78]);

			T1Client.BeginningCF[49] = T1Client.T1005[10];
			T1Client.EndingCF[49] = T1Client.T1005[18];

			T1Client.BeginningCF[46] = T1Client.T1241[11];  // Do not round to zero. might need to carry forward a negative value
			T1Client.EndingCF[46] = T1Client.T1241[9];

			// Carryover of minimum tax losses for earlier tax years
			T1Client.BeginningCF[24] = MathUtil.CFindPos(T1Client.T777[80] + CalcCarryForwardBalance_SumBusiness(T1Client.T2042Client, T1Client.T2042Owners, 37) + CalcCarryForwardBalance_SumBusiness(T1Client.T2121Client, T1Client.T2121Owners, 37) + CalcCarryForwardBalance_SumBusiness(T1Client.T2125Client, T1Client.T2125Owners, 37) + CalcCarryForwardBalance_SumBusiness(T1Client.T1164Client, T1Client.T1164Owners, 20));
			// Adjusted carryover of minimum tax losses for earlier tax years
			T1Client.EndingCF[24] = MathUtil.CFindPos(T1Client.T777[85] + CalcCarryForwardBalance_SumBusiness(T1Client.T2042Client, T1Client.T2042Owners, 40) + CalcCarryForwardBalance_SumBusiness(T1Client.T2121Client, T1Client.T2121Owners, 40) + CalcCarryForwardBalance_SumBusiness(T1Client.T2125Client, T1Client.T2125Owners, 40) + CalcCarryForwardBalance_SumBusiness(T1Client.T1164Client, T1Client.T1164Owners, 40));

			// Donations carry forward
			T1Client.BeginningCF[25] = T1Client.T1Donations.NCSum(new int[]{20, 23, 26, 29, 32});
			// The closing side reads a different set of five T1Donations lines through NCSum, and
			// neither side uses CFindPos.
			T1Client.EndingCF[25] = T1Client.T1Donations.NCSum(new int[]{25, 28, 31, 34, 35});


			// Chart 9.17
			T1Client.BeginningCF[50] = T1Client.T1Donations[14];
			T1Client.EndingCF[50] = T1Client.T1Donations[19];

			T1Client.BeginningCF[26] = T1Client.Schedule11[10];
			T1Client.EndingCF[26] = T1Client.Schedule11[16];

			T1Client.BeginningCF[32] = T1Client.T1Student[5];
			T1Client.EndingCF[32] = T1Client.T1Student[4];

			// T1M values are totalled across all copies with SumForms before CFindPos is applied.
			T1Client.BeginningCF[27] = MathUtil.CFindPos(T1Client.T1M.SumForms(35));
			T1Client.EndingCF[27] = MathUtil.CFindPos(T1Client.T1M.SumForms(40));


			T1Client.BeginningCF[28] = MathUtil.CFindPos(T1Client.T1RPP.NCSum(new int[]{10, 30, 22}));
			T1Client.EndingCF[28] = MathUtil.CFindPos(T1Client.T1RPP.NCSum(new int[]{19, 39, 41}));

			// Labour-Sponsored Funds Tax Credit
			T1Client.BeginningCF[30] = MathUtil.CFindPos(T1Client.T691Table[23]);
			T1Client.EndingCF[30] = MathUtil.CFindPos(T1Client.T691Table[26]);


			// Foreign tax credit lines are likewise totalled over every T1FTC copy before
			// CFindPos.
			T1Client.BeginningCF[31] = MathUtil.CFindPos(T1Client.T1FTC.SumForms(64));
			T1Client.EndingCF[31] = MathUtil.CFindPos(T1Client.T1FTC.SumForms(94));

			T1Client.BeginningCF[37] = T1Client.T5006[27];
			T1Client.EndingCF[37] = T1Client.T5006[37];

			T1Client.BeginningCF[33] = MathUtil.CFindPos(T1Client.T2038[60]);
			T1Client.EndingCF[33] = MathUtil.CFindPos(T1Client.T2038[68]);


			T1Client.BeginningCF[34] = T1Client.T1Resource[1];
			T1Client.EndingCF[34] = T1Client.T1Resource[81];


			T1Client.BeginningCF[35] = T1Client.T1Resource[2];
			T1Client.EndingCF[35] = T1Client.T1Resource[82];


			T1Client.BeginningCF[36] = T1Client.T1Resource[3];
			T1Client.EndingCF[36] = T1Client.T1Resource[83];


			T1Client.BeginningCF[38] = T1Client.T1Resource[4];
			T1Client.EndingCF[38] = T1Client.T1Resource[84];


			T1Client.BeginningCF[39] = T1Client.T1Resource.Sum(5, 6);
			T1Client.EndingCF[39] = T1Client.T1Resource.Sum(85, 86);
			// EndingCF[0] is recomputed from every other slot, so it must stay the last step; a
			// slot added above is not counted until it is listed here. Slot 10 of the ending side
			// is counted like the other slots, and slots 9, 11, 12, 22, 29, 42, 43 and
			// 46 to 51 are never counted.
			T1Client.EndingCF[0] = T1Client.BeginningCF.NCCount(new int[]{1, 2, 3, 4, 5, 6, 7, 8, 10}) + T1Client.BeginningCF.Count(13, 21) + T1Client.BeginningCF.Count(23, 28) + T1Client.BeginningCF.NCCount(new int[]{30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 44, 45}) + T1Client.EndingCF.Count(1, 8) + T1Client.EndingCF.NCCount(new int[]{10}) + T1Client.EndingCF.Count(13, 21) + T1Client.EndingCF.Count(23, 28) + T1Client.EndingCF.Count(30, 41) + T1Client.EndingCF.Count(44, 45);
		} // T12011Client.CalcCarryForwardBalance

		/// <summary>
		/// Counts the copies of AClient whose R[Index] is above zero, so three copies holding 5, 0
		/// and 2 give 2; with a CopyCount of zero the loop never runs and the result is 0.
		/// </summary>
		public static int CalcInvoice_BUOHCount(TMultiSingle AClient, int Index)
		{ // orig:function T12011Client.CalcInvoice_BUOHCount
			int Result = 0;
			{
				int tv1 = AClient.CopyCount - 1;
				for (int I = tv1; I >= 0; I--)
				{
					if (AClient[I].R[Index] > 0)
					{
						++Result;
					}
				}
			}

			return Result;
		}
	}
} // namespace Intuit.Tax.Canada.T12011.Client
