/*
 * Fills Nunavut and Newfoundland provincial tax lines, maps a province byte to a short code,
 * totals prior-year comparative credit rows, and clears or fills the multiple-jurisdiction (T2203)
 * cells. Every method is static and reads and writes numbered cells on the groups held by a
 * T12011Client, so a cell written by one method is often read by a later one. CalcNF428MJ is the
 * longest chain: it builds NF428MJ from NF428, T2203NFNRTC and NFCredits, then calls CalcNLT5006,
 * CalcT1272, CalcT1297, CalcProvincialAdjustedFamilyIncomeMJ and CalcProvincialTaxMJ in that
 * order. Moving those calls breaks results, because the steps around them read cells such as
 * NF428MJ[42], [54], [132] and [47], which must already be set.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Base;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Field;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		public static void CalcNUTax2(T12011Client T1Client, bool AMultipleJurisdictions, TProvincialAmounts AProvincialAmounts)
		{
			T1Client.NU428[69] = T1Client.NU428NRTC[47];
			T1Client.NU428[73] = CalculateProvincialDividends(T1Client, T1Client.NUCredits, T1Province.NU, TaxConstants.NUDividendTaxCreditRate, TaxConstants.NUDividendTaxCreditRate2, 0.0m);

			// The rate is applied as a percentage and rounded by CDollar. For example, NU428[74] =
			// 10000 with a rate of 10 gives 10000 * 10 / 100 = 1000 in NU428[76].
			T1Client.NU428[74] = T1Client.Schedule1[13];
			T1Client.NU428[75] = TaxConstants.NUOverseasEmploymentTaxCreditRate;
			T1Client.NU428[76] = MathUtil.CDollar(T1Client.NU428[74] * T1Client.NU428[75] / 100);

			T1Client.NU428[77] = T1Client.Schedule1[12];
			T1Client.NU428[78] = TaxConstants.NUMinimumTaxCarryOverRate;
			T1Client.NU428[79] = MathUtil.CDollar(T1Client.NU428[77] * T1Client.NU428[78] / 100);

			T1Client.NU428[80] = T1Client.NU428.NCSum(69, 73, 76, 79);
			T1Client.NU428[81] = MathUtil.CFindPos(T1Client.NU428[68] - T1Client.NU428[80]);

			if (T1Client.T691[122] > 0)
				T1Client.NU428[114] = T1Client.T691[154];
			else
				T1Client.NU428[114] = 0;
			T1Client.NU428[115] = TaxConstants.NUMinimumTaxCarryOverRate;
			T1Client.NU428[82] = MathUtil.CSafeDivide(T1Client.NU428[114] * T1Client.NU428[115], 100);

			T1Client.NU428[83] = T1Client.NU428.Sum(81, 82);

			// The foreign tax credit is computed only when T1.B[6] is Nunavut and T1Info.B[28] is
			// 0. It uses cell 4 of T2203Income row 13, the same row the Nunavut case of
			// CalcProvincialTaxMJ uses.
			if ((T1Client.T1.B[6] == (byte)T1Province.NU) && (T1Client.T1Info.B[28] == 0))
				T1Client.NU428[84] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[13])[4], T1Client.NU428[83], AMultipleJurisdictions);
			else
				T1Client.NU428[84] = 0;

			T1Client.NU428[3] = MathUtil.CFindPos(T1Client.NU428[83] - T1Client.NU428[84]);

			if (T1Client.NU428.B[0] == (byte)EBool.True)
				T1Client.NU428[2] = AProvincialAmounts.VolunteerFireFighterTaxCredit;
			else
				T1Client.NU428[2] = 0;
			T1Client.NU428[85] = MathUtil.CFindPos(T1Client.NU428[3] - T1Client.NU428[2]);

			// The single-jurisdiction split passes 100 as its last argument. CalcProvincialTaxMJ
			// passes the T2203Income row's R[5] value in that position instead.
			if (!AMultipleJurisdictions)
			{
				decimal JuniorMining = ProvincialSplitLine428(T1Client, T1Province.NU, T1Client.NU428[67], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NU]).R[1], T1Client.NU428[84], T1Client.NU428[85], 100);
				T1Client.T1[313] = JuniorMining;
			}
		}
		public static string GetProvinceString(int ProvinceByte)
		{
			// Any value outside 0 to 17 falls to the default and returns an empty string.
			switch (ProvinceByte)
			{
				case 0: return "NA";
				case 1: return "BC";
				case 2: return "AB";
				case 3: return "SK";
				case 4: return "MB";
				case 5: return "ON";
				case 6: return "QC";
				case 7: return "NB";
				case 8: return "NS";
				case 9: return "PE";
				case 10: return "NL";
				case 11: return "YT";
				case 12: return "NT";
				case 13: return "NR";
				case 14: return "DR";
				case 15: return "NR1";
				case 16: return "NR2";
				case 17: return "NU";
				default: return "";
			}
		}
		/// <summary>
		/// Convenience overload that forwards every argument and supplies null as the sixth.
		/// </summary>
		public static void CalcNRTCSummary(TSingleGroup FedSummary, TSingleGroup aSchedule1, TSingleGroup aProvNRTC,
			TExpandingGroup ProvSummary, int Province)
		{
			CalcNRTCSummary(FedSummary, aSchedule1, aProvNRTC, ProvSummary, Province, null);
		}
		/// <summary>
		/// Recomputes the R[20] and R[23] totals of comparative rows 1 to 3; row 0 is not touched
		/// and aProvince is not used.
		/// </summary>
		public static void CalcProvNRTCYearPrevious(T12011Client T1Client, int aProvince)
		{
			// CheckGroup(3) is called before rows 1 to 3 are cast and indexed.
			T1Client.T1ComparativeNRTCProv.CheckGroup(3);

			((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).R[20] = ((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).Sum(0, 19) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).Sum(30, 38) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).Sum(40, 42) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).R[24];
			((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).R[23] = ((TSingleGroup)T1Client.T1ComparativeNRTCProv[1]).NCSum(21, 22);
			((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).R[20] = ((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).Sum(0, 19) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).Sum(30, 38) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).Sum(40, 42) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).R[24];
			((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).R[23] = ((TSingleGroup)T1Client.T1ComparativeNRTCProv[2]).NCSum(21, 22);
			((TSingleGroup)T1Client.T1ComparativeNRTCProv[3]).R[20] = ((TSingleGroup)T1Client.T1ComparativeNRTCProv[3]).Sum(0, 19) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[3]).Sum(30, 38) + ((TSingleGroup)T1Client.T1ComparativeNRTCProv[3]).Sum(40, 42);
			((TSingleGroup)T1Client.T1ComparativeNRTCProv[3]).R[23] = ((TSingleGroup)T1Client.T1ComparativeNRTCProv[3]).NCSum(21, 22);
		}
		/// <summary>
		/// Zeroes T2203[18] and the R[8] cell of every T2203Income row. R[8] is the cell
		/// CalcProvincialTaxMJ writes per province, so calling this first leaves no stale split
		/// result in provinces that are not recalculated.
		/// </summary>
		public static void ClearMultipleJurisdictions(T12011Client T1Client)
		{
			T1Client.T2203[18] = 0;
			for (int i = T1Client.T2203Income.GroupCount - 1; i >= 0; i--)
				((TSingleGroup)T1Client.T2203Income[i]).R[8] = 0;
		}
		public static void CalcT1206CapitalGains(T12011Client T1Client)
		{
			TSingleGroup SignalForm206 = T1Client.T1206;
			TSingleGroup Schedule4LinkedTable = null;

			// CSafeDivide is used for the ratio whose divisor is the cell [85]; the second formula
			// divides by the constant 100 directly.
			decimal FormulaOne = MathUtil.CSafeDivide(SignalForm206[79] * SignalForm206[84], SignalForm206[85]);
			decimal FormulaTwo = SignalForm206[79] * SignalForm206[86] / 100;


			SignalForm206[80] = MathUtil.CFindMin(FormulaOne, FormulaTwo);
			SignalForm206[81] = MathUtil.CFindPos(SignalForm206[79] - SignalForm206[80]);
			SignalForm206[83] = SignalForm206[81] + SignalForm206[82];

			// The row label is chosen by UI language on each call, so it follows a language switch
			// the next time this runs.
			string value = (WinUtil.IsFrench()) ? string.Intern("T1206 - Ligne E * 1.25")
				: string.Intern("T1206 - Line E * 1.25");

			if (SignalForm206[83] > 0)
			{
				// An existing link is reused before a new one is created, so repeated calls keep a
				// single linked row instead of adding one each time.
				Schedule4LinkedTable = SignalForm206.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
				if (Schedule4LinkedTable == null)
				{
					Schedule4LinkedTable = LinkToNonEditDualTable(SignalForm206, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable,
						FieldFlags.FldFlg_BothForms);
				}
				Schedule4LinkedTable.S[0] = value;
				Schedule4LinkedTable[0] = SignalForm206[83] * (decimal)1.25;
			}
			else
			{
				Schedule4LinkedTable = SignalForm206.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
				if (Schedule4LinkedTable != null)
				{
					Schedule4LinkedTable.RemoveAllLinks(); // Delete Row in grid
				}
			}
		}
		/// <summary>
		/// Zeroes a fixed list of real cells on the given T2203 credit group; cells not in the list
		/// keep their values.
		/// </summary>
		public static void ClearT2203MJ(TSingleGroup T2203NRTC)
		{
			T2203NRTC.ClearReals(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 30, 32, 33, 40, 60, 61, 62, 43, 63, 64, 65, 66, 67, 70, 71, 72, 73);
		}
		public static void CalcNLT5006(T12011Client T1Client)
		{
			if (T1Client.T1Info.B[11] == (byte)T1Province.NL && T1Client.T1Info.B[28] == 0)
			{
				T1Client.T5006[35] = MathUtil.CFindMin(T1Client.T5006[32], T1Client.NF428MJ[42]);
				// Takes R[23] times the first constant, capped at the second constant, adds R[24]
				// times the first constant, subtracts R[35], and passes the result through
				// CFindPos.
				T1Client.T5006[38] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T5006.R[23] * TaxConstants.NFLabourSponsoredCredit[0], TaxConstants.NFLabourSponsoredCredit[1])
					+ T1Client.T5006.R[24] * TaxConstants.NFLabourSponsoredCredit[0] - T1Client.T5006.R[35]);
				T1Client.NF428MJ[54] = T1Client.T5006[35];
				T1Client.NF428[36] = T1Client.T5006[35];
				T1Client.NF428[37] = MathUtil.CFindPos(T1Client.NF428[22] - T1Client.NF428[36]);
			}
			else
			{
				// When the residence check fails, only the NF428 and NF428MJ cells are zeroed;
				// T5006[35] and [38] keep their earlier values.
				T1Client.NF428MJ[54] = 0;
				T1Client.NF428[36] = 0;
				T1Client.NF428[37] = 0;
			}
		}
		/// <summary>
		/// Copies six source cells into the 122 to 129 range, pairing 151/152/154 and 156/157/159,
		/// and derives 130 to 132. For example, 122 = 30000, 124 = 5000 and 128 = 2000 give 126 =
		/// 35000 and 130 = 33000. With 131 = 0, 132 = 33000.
		/// </summary>
		public static void CalcProvincialAdjustedFamilyIncomeMJ(TSingleGroup ProvincialAdjustedIncomeSource, TSingleGroup ProvincialAdjustedIncomeMJ)
		{
			ProvincialAdjustedIncomeMJ[122] = ProvincialAdjustedIncomeSource[151];
			ProvincialAdjustedIncomeMJ[123] = ProvincialAdjustedIncomeSource[156];
			ProvincialAdjustedIncomeMJ[124] = ProvincialAdjustedIncomeSource[152];
			ProvincialAdjustedIncomeMJ[125] = ProvincialAdjustedIncomeSource[157];
			ProvincialAdjustedIncomeMJ[128] = ProvincialAdjustedIncomeSource[154];
			ProvincialAdjustedIncomeMJ[129] = ProvincialAdjustedIncomeSource[159];

			ProvincialAdjustedIncomeMJ[126] = ProvincialAdjustedIncomeMJ[122] + ProvincialAdjustedIncomeMJ[124];
			ProvincialAdjustedIncomeMJ[127] = ProvincialAdjustedIncomeMJ[123] + ProvincialAdjustedIncomeMJ[125];
			ProvincialAdjustedIncomeMJ[130] = MathUtil.CFindPos(ProvincialAdjustedIncomeMJ[126] - ProvincialAdjustedIncomeMJ[128]);
			ProvincialAdjustedIncomeMJ[131] = MathUtil.CFindPos(ProvincialAdjustedIncomeMJ[127] - ProvincialAdjustedIncomeMJ[129]);
			ProvincialAdjustedIncomeMJ[132] = ProvincialAdjustedIncomeMJ[130] + ProvincialAdjustedIncomeMJ[131];
		}
		/// <summary>
		/// For each listed province it reads R[5] of that province's T2203Income row, passes it
		/// with that province's 428 cells, MJ cell and T1206 rate R[1] to ProvincialSplitLine428,
		/// and stores the result in R[8] of the same row. The row index pairs are fixed in each
		/// case, for example BC uses row 0 and NU uses row 13. A province with no case, such as QC,
		/// gets no write.
		/// </summary>
		public static void CalcProvincialTaxMJ(T12011Client T1Client, T1Province province)
		{
			decimal Jan1ResidenceTaxes, ProvOp;

			switch (province)
			{
				case T1Province.NL:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[9]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.NL, T1Client.NF428[68], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NL]).R[1],
						T1Client.NF428[87], T1Client.NF428MJ[47], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[9]).R[8] = ProvOp;
					break;
				case T1Province.PE:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[8]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.PE, T1Client.PE428[44], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.PE]).R[1],
						T1Client.PE428[5], T1Client.PE428MJ[63], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[8]).R[8] = ProvOp;
					break;
				case T1Province.NS:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[7]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.NS, T1Client.NS428[34], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NS]).R[1],
						T1Client.NS428[56], T1Client.NS428MJ[72], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[7]).R[8] = ProvOp;
					break;
				case T1Province.NB:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[6]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.NB, T1Client.NB428[34], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NB]).R[1],
						T1Client.NB428[54], T1Client.NB428MJ[54], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[6]).R[8] = ProvOp;
					break;
				case T1Province.ON:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[4]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.ON, T1Client.ON428[34], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.ON]).R[1],
						T1Client.ON428[61], T1Client.ON428MJ[58], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[4]).R[8] = ProvOp;
					break;
				case T1Province.MB:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[3]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.MB, T1Client.MB428[60], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.MB]).R[1],
						T1Client.MB428[104], T1Client.MB428MJ[62], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[3]).R[8] = ProvOp;
					break;
				case T1Province.SK:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[2]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client,T1Province.SK, T1Client.SK428[39], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.SK]).R[1],
						T1Client.SK428[27], T1Client.SK428MJ[55], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[2]).R[8] = ProvOp;
					break;
				case T1Province.AB:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[1]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.AB, T1Client.AB428[31], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.AB]).R[1],
						T1Client.AB428[15], T1Client.AB428MJ[45], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[1]).R[8] = ProvOp;
					break;
				case T1Province.BC:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[0]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.BC, T1Client.BC428[34], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.BC]).R[1],
						T1Client.BC428[51], T1Client.BC428MJ[48], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[0]).R[8] = ProvOp;
					break;
				case T1Province.NT:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[11]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.NT, T1Client.NT428[71], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NT]).R[1],
						T1Client.NT428[88], T1Client.NT428MJ[46], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[11]).R[8] = ProvOp;
					break;
				case T1Province.NU:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[13]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.NU, T1Client.NU428[67], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NU]).R[1],
						T1Client.NU428[84], T1Client.NU428MJ[23], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[13]).R[8] = ProvOp;
					break;
				case T1Province.YT:
					Jan1ResidenceTaxes = ((TSingleGroup)T1Client.T2203Income[10]).R[5];
					ProvOp = ProvincialSplitLine428(T1Client, T1Province.YT, T1Client.YT428[33], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.YT]).R[1],
						T1Client.YT428[9], T1Client.YT428MJ[52], Jan1ResidenceTaxes);
					((TSingleGroup)T1Client.T2203Income[10]).R[8] = ProvOp;
					break;
			}
		}

		/// <summary>
		/// Fills the Newfoundland multiple-jurisdiction form. T1Spouse may be null; when it is
		/// given, this method reads the spouse's NF428MJ[74], which is the value this same method
		/// writes for the spouse at the end.
		/// </summary>
		public static void CalcNF428MJ(T12011Client T1Client, T12011Client T1Spouse, T1Province Province)
		{
			T1Client.NF428MJ[0] = T1Client.NF428[1];
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NF428MJ[0], T1Client.NF428MJToni, TaxConstants.NFTaxIncomeThreshold, TaxConstants.NFTaxTaxOnIncomeThreshold, TaxConstants.NFTaxRates);
			T1Client.NF428MJ[1] = T1Client.NF428MJToni.SumSlips(6);

			T1Client.NF428MJ[2] = T1Client.NF428[68];
			T1Client.NF428MJ[3] = T1Client.NF428MJ.NCSum(1, 2);

			T1Client.NF428MJ[4] = T1Client.T2203NFNRTC[66];

			T1Client.NF428MJ[7] = MathUtil.CFindMax(T1Client.NFCredits[82], T1Client.NFCredits[90]);

			T1Client.NF428MJ[8] = T1Client.NF428[74];
			T1Client.NF428MJ[9] = TaxConstants.NFOverseasEmploymentTaxCreditRate;
			// The rate is converted with CSafeDivide before multiplying. For example, 10000 at a
			// rate of 5 gives 10000 * 0.05 = 500.
			T1Client.NF428MJ[10] = MathUtil.CDollar(T1Client.NF428MJ[8] * MathUtil.CSafeDivide(T1Client.NF428MJ[9], 100));

			T1Client.NF428MJ[11] = T1Client.NF428[77];
			T1Client.NF428MJ[12] = TaxConstants.NFMinimumTaxCarryOverRate;
			T1Client.NF428MJ[13] = MathUtil.CDollar(T1Client.NF428MJ[11] * MathUtil.CSafeDivide(T1Client.NF428MJ[12], 100));

			T1Client.NF428MJ[14] = T1Client.NF428MJ.NCSum(new int[4] {4, 7, 10, 13});
			T1Client.NF428MJ[15] = MathUtil.CFindPos(T1Client.NF428MJ[3] - T1Client.NF428MJ[14]);

			T1Client.NF428MJ[16] = T1Client.NF428[114];
			T1Client.NF428MJ[17] = TaxConstants.NFMinimumTaxCarryOverRate;
			T1Client.NF428MJ[18] = MathUtil.CDollar(T1Client.NF428MJ[16] * MathUtil.CSafeDivide(T1Client.NF428MJ[17], 100));

			T1Client.NF428MJ[19] = T1Client.NF428MJ.NCSum(15, 18);
			T1Client.NF428MJ[20] = ((TSingleGroup)T1Client.T2203Income[9]).R[5];
			// NF428MJ[20] is R[5] of T2203Income row 9, the same value CalcProvincialTaxMJ uses
			// for NL, and it is applied here as a percentage. For example, [19] = 10000 and [20] =
			// 60 give [21] = 6000.
			T1Client.NF428MJ[21] = MathUtil.CDollar(T1Client.NF428MJ[19] * MathUtil.CSafeDivide(T1Client.NF428MJ[20], 100));

			T1Client.NF428MJ[22] = T1Client.T2203NFNRTC.NCSum(19, 30);
			T1Client.NF428MJ[23] = TaxConstants.NFTaxRates[0];

			T1Client.NF428MJ[24] = MathUtil.CDollar(T1Client.NF428MJ[22] * MathUtil.CSafeDivide(T1Client.NF428MJ[23], 100));
			T1Client.NF428MJ[25] = T1Client.NF428MJ[7];
			T1Client.NF428MJ[26] = T1Client.NF428MJ[10];
			T1Client.NF428MJ[27] = T1Client.NF428MJ.NCSum(24, 25, 26);

			T1Client.NF428MJ[28] = MathUtil.CDollar(100 - T1Client.NF428MJ[20]);
			T1Client.NF428MJ[29] = MathUtil.CDollar(T1Client.NF428MJ[27] * MathUtil.CSafeDivide(T1Client.NF428MJ[28], 100));
			T1Client.NF428MJ[30] = MathUtil.CFindPos(T1Client.NF428MJ[21] - T1Client.NF428MJ[29]);

			T1Client.NF428MJ[31] = T1Client.NF428MJ[30];

			T1Client.NF428MJ[38] = T1Client.NF428[87];
			T1Client.NF428MJ[39] = MathUtil.CFindPos(T1Client.NF428MJ[31] - T1Client.NF428MJ[38]);
			T1Client.NF428MJ[40] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.NFCreditsPolitical[0]).R[0], ((TSingleGroup)T1Client.NFCreditsPolitical[1]).R[0], ((TSingleGroup)T1Client.NFCreditsPolitical[2]).R[0]);
			T1Client.NF428MJ[41] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.NFCreditsPolitical[0]).R[6], ((TSingleGroup)T1Client.NFCreditsPolitical[1]).R[6], ((TSingleGroup)T1Client.NFCreditsPolitical[2]).R[6]);
			T1Client.NF428MJ[42] = MathUtil.CFindPos(T1Client.NF428MJ[39] - T1Client.NF428MJ[41]);

			CalcNLT5006(T1Client);
			T1Client.NF428MJ[55] = MathUtil.CFindPos(T1Client.NF428MJ[42] - T1Client.NF428MJ[54]);

			// CalcT1272 and CalcT1297 are called with true between the steps that read NF428[38]
			// and NF428MJ[118], so those cells are read only after each call has run.
			CalcT1272(T1Client, true);
			T1Client.NF428MJ[56] = T1Client.NF428[38];
			T1Client.NF428MJ[57] = MathUtil.CFindPos(T1Client.NF428MJ[55] - T1Client.NF428MJ[56]);

			CalcT1297(T1Client, true);
			T1Client.NF428MJ[119] = MathUtil.CFindPos(T1Client.NF428MJ[57] - T1Client.NF428MJ[118]);

			if (T1Spouse != null)
			{
				// When the spouse's row 9 cell 2 is positive, the spouse's NF428MJ[74] is peeked;
				// otherwise the client's own NF428[40] is used. With no spouse the amount is 0.
				if (((TSingleGroup)T1Spouse.T2203Income[9])[2] > 0)
					T1Client.NF428MJ[58] = T1Spouse.NF428MJ.PeekR(74);
				else
					T1Client.NF428MJ[58] = T1Client.NF428[40];
			}
			else
				T1Client.NF428MJ[58] = 0;

			T1Client.NF428MJ[59] = MathUtil.CFindPos(T1Client.NF428MJ[119] - T1Client.NF428MJ[58]);
			CalcProvincialAdjustedFamilyIncomeMJ(T1Client.NF428, T1Client.NF428MJ);
			T1Client.NF428MJ[120] = T1Client.NF428MJ[59];

			T1Client.NF428MJ[60] = T1Client.NF428[42];
			T1Client.NF428MJ[61] = T1Client.NF428[43];
			T1Client.NF428MJ[62] = T1Client.NF428[44];
			T1Client.NF428MJ[63] = T1Client.NF428MJ.NCSum(60, 61, 62);
			T1Client.NF428MJ[117] = T1Client.NF428MJ[132];
			T1Client.NF428MJ[67] = T1Client.NF428[49];
			T1Client.NF428MJ[68] = MathUtil.CFindPos(T1Client.NF428MJ[117] - T1Client.NF428MJ[67]);
			T1Client.NF428MJ[69] = TaxConstants.NFLowIncomeRate;
			T1Client.NF428MJ[70] = MathUtil.CDollar(T1Client.NF428MJ[68] * MathUtil.CSafeDivide(T1Client.NF428MJ[69], 100));
			T1Client.NF428MJ[71] = MathUtil.CFindPos(T1Client.NF428MJ[63] - T1Client.NF428MJ[70]);
			// NF428MJ[47] is read by the NL case of CalcProvincialTaxMJ, so it is set before the
			// call at the end.
			T1Client.NF428MJ[47] = MathUtil.CFindPos(T1Client.NF428MJ[120] - T1Client.NF428MJ[71]);

			T1Client.NF428MJ[72] = T1Client.NF428MJ[71];
			T1Client.NF428MJ[73] = T1Client.NF428MJ[119];
			T1Client.NF428MJ[74] = MathUtil.CFindPos(T1Client.NF428MJ[72] - T1Client.NF428MJ[73]);

			CalcProvincialTaxMJ(T1Client, Province);
		}
	}
}
