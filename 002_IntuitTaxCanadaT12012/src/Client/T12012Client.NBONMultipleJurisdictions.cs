/*
 * Computes the multiple-jurisdiction versions of the New Brunswick and Ontario provincial tax
 * forms, and the Ontario and Manitoba handling of T5006 fields, as static steps over one shared
 * T12012Client. Each MJ form starts from its regular form's taxable income and runs it through
 * that province's bracket tables into a Toni group. It then subtracts credits and scales the tax
 * by a percent share read from a T2203Income group row. The methods read from the regular forms
 * (NB428, ON428) and some write back into them, so those forms must be filled first. The NB and ON
 * entry points finish with CalcProvincialTaxMJ.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using MathUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;
using StructUtil = Intuit.Tax.Engine.Util.StructUtil;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient,
		ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4,
		ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch,
		ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
	{
		/// <summary>
		/// Walks NB428MJ field by field in a fixed order, because most lines read fields written a
		/// few lines earlier; moving a step would pick up a stale value. Besides NB428MJ it writes
		/// NB428[7], NB428[8] and NB428[55], and it runs CalcNBT5006 and CalcNewBrunswickT1258
		/// partway through.
		/// </summary>
		public static void CalcNB428MJ(T12012Client T1Client, T1Province Province)
		{
			// Field [0] carries taxable income from NB428[1] and must be set before the bracket
			// calculation reads it.
			T1Client.NB428MJ[0] = T1Client.NB428[1];
			// Fills NB428MJToni from the New Brunswick threshold, tax-on-threshold and rate
			// tables; the next line takes its SumSlips(6) total as the tax on income, and [3] adds
			// NB428[34] to it.
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NB428MJ[0],
				T1Client.NB428MJToni, TaxConstants.NBTaxIncomeThreshold,
				TaxConstants.NBTaxTaxOnIncomeThreshold,
				TaxConstants.NBTaxRates);
			T1Client.NB428MJ[1] = T1Client.NB428MJToni.SumSlips(6);
			//calc
			T1Client.NB428MJ[2] = T1Client.NB428[34];
			//calc
			T1Client.NB428MJ[3] = T1Client.NB428MJ.NCSum(1, 2);
			// Credits [4], [7], [10] and [13] are summed into [14] and taken off [3] to give [15];
			// [10], [13] and [18] apply rates given in percent, so [8] = 2000 at a rate of 3
			// yields 60. The share in [20] then splits the tax: with [19] = 10000 and [20] = 40,
			// [21] is 4000; with [27] = 1000, [28] is 60 and [29] is 600, so [30] is 3400.
			T1Client.NB428MJ[4] = T1Client.T2203NBNRTC[66];
			//calc
			T1Client.NB428MJ[7] =
				MathUtil.CFindMax(T1Client.NBCredits[82], T1Client.NBCredits[90]);

			//calc
			T1Client.NB428MJ[8] = T1Client.NB428[41];
			//calc
			T1Client.NB428MJ[9] = TaxConstants.NBOverseasEmploymentTaxCreditRate;
			//calc
			T1Client.NB428MJ[10] =
				MathUtil.CDollar(T1Client.NB428MJ[8]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[9], 100));
			//calc
			T1Client.NB428MJ[11] = T1Client.NB428[44];
			//calc
			T1Client.NB428MJ[12] = TaxConstants.NBMinimumTaxCarryOverRate;
			//calc
			T1Client.NB428MJ[13] =
				MathUtil.CDollar(T1Client.NB428MJ[11]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[12], 100));
			//calc
			T1Client.NB428MJ[14] =
				T1Client.NB428MJ.NCSum(4, 7, 10, 13);
			//calc
			T1Client.NB428MJ[15] =
				MathUtil.CFindPos(T1Client.NB428MJ[3] - T1Client.NB428MJ[14]);
			//calc
			T1Client.NB428MJ[16] = T1Client.NB428[114];
			//calc
			T1Client.NB428MJ[17] = TaxConstants.NBMinimumTaxCarryOverRate;
			//calc
			T1Client.NB428MJ[18] =
				MathUtil.CDollar(T1Client.NB428MJ[16]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[17], 100));
			//calc
			T1Client.NB428MJ[19] =
				T1Client.NB428MJ.NCSum(15, 18);
			//calc
			T1Client.NB428MJ[20] =
				((TSingleGroup) T1Client.T2203Income[6]).R[5];
			//calc
			T1Client.NB428MJ[21] =
				MathUtil.CDollar(T1Client.NB428MJ[19]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[20], 100));
			//calc
			T1Client.NB428MJ[22] = T1Client.T2203NBNRTC[19];
			//calc
			T1Client.NB428MJ[23] = TaxConstants.NBTaxRates[0];
			//calc
			T1Client.NB428MJ[24] =
				MathUtil.CDollar(T1Client.NB428MJ[22]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[23], 100));
			//calc
			T1Client.NB428MJ[25] = T1Client.NB428MJ[7];
			//calc
			T1Client.NB428MJ[26] = T1Client.NB428MJ[10];
			//calc
			T1Client.NB428MJ[27] =
				T1Client.NB428MJ.NCSum(24, 25, 26);
			//calc
			T1Client.NB428MJ[28] = MathUtil.CDollar(100 - T1Client.NB428MJ[20]);
			//calc
			T1Client.NB428MJ[29] =
				MathUtil.CDollar(T1Client.NB428MJ[27]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[28], 100));
			//calc
			T1Client.NB428MJ[30] =
				MathUtil.CFindPos(T1Client.NB428MJ[21] - T1Client.NB428MJ[29]);
			//calc
			T1Client.NB428MJ[31] = T1Client.NB428[54];
			//calc
			T1Client.NB428MJ[32] =
				MathUtil.CFindPos(T1Client.NB428MJ[30] - T1Client.NB428MJ[31]);
			//calc
			T1Client.NB428MJ[33] = T1Client.NB428MJ[32];
			//calc
			T1Client.NB428MJ[34] = T1Client.NB428[57];
			//calc
			T1Client.NB428MJ[136] =
				MathUtil.CFindPos(T1Client.NB428MJ[33] - T1Client.NB428MJ[34]);
			// Runs before [35] to [38] are set and before [117] is copied from [132], so those
			// lines see whatever this call leaves in NB428MJ. The reduction in [38], at most
			// NBReductionMaximum, is cut by NBLowIncomeRate percent of income above
			// NBLowIncomeBaseAmount: with [43] = 5000 and a rate of 3, [45] is 150. [47] takes
			// what remains, [46], off [136], and [50] then takes off [49], the largest R[6] of the
			// three political-credit groups.
			CalcProvincialAdjustedFamilyIncomeMJ(T1Client.NB428, T1Client.NB428MJ);
			//calc
			T1Client.NB428MJ[35] = T1Client.NB428[59];
			//calc
			T1Client.NB428MJ[36] = T1Client.NB428[60];
			//calc
			T1Client.NB428MJ[37] = T1Client.NB428[61];
			//calc
			T1Client.NB428MJ[38] =
				MathUtil.CFindMin(T1Client.NB428MJ.NCSum(35, 36, 37),
					TaxConstants.NBReductionMaximum);

			//calc
			T1Client.NB428MJ[117] = T1Client.NB428MJ[132];
			//calc
			T1Client.NB428MJ[42] = TaxConstants.NBLowIncomeBaseAmount;
			//calc
			T1Client.NB428MJ[43] =
				MathUtil.CFindPos(T1Client.NB428MJ[117] - T1Client.NB428MJ[42]);
			//calc
			T1Client.NB428MJ[44] = TaxConstants.NBLowIncomeRate;
			//calc
			T1Client.NB428MJ[45] =
				MathUtil.CDollar(T1Client.NB428MJ[43]*
				 MathUtil.CSafeDivide(T1Client.NB428MJ[44], 100));
			//calc
			T1Client.NB428MJ[46] =
				MathUtil.CFindPos(T1Client.NB428MJ[38] - T1Client.NB428MJ[45]);
			//calc
			T1Client.NB428MJ[47] =
				MathUtil.CFindPos(T1Client.NB428MJ[136] - T1Client.NB428MJ[46]);
			//calc
			T1Client.NB428MJ[48] = MathUtil.CFindMaxList(new decimal[]
			{
				((TSingleGroup) T1Client.NBCreditsPolitical[0]).R[0],
				((TSingleGroup) T1Client.NBCreditsPolitical[1]).R[0],
				((TSingleGroup) T1Client.NBCreditsPolitical[2]).R[0]
			});
			//calc
			T1Client.NB428MJ[49] = MathUtil.CFindMaxList(new decimal[]
			{
				((TSingleGroup) T1Client.NBCreditsPolitical[0]).R[6],
				((TSingleGroup) T1Client.NBCreditsPolitical[1]).R[6],
				((TSingleGroup) T1Client.NBCreditsPolitical[2]).R[6]
			});
			//calc
			T1Client.NB428MJ[50] =
				MathUtil.CFindPos(T1Client.NB428MJ[47] - T1Client.NB428MJ[49]);
			//calc
			CalcNBT5006(T1Client);
			//calc
			T1Client.NB428[7] =
				MathUtil.CFindPos(T1Client.NB428[21] - T1Client.NB428[22]);
			//calc
			T1Client.NB428MJ[52] =
				MathUtil.CFindPos(T1Client.NB428MJ[50] - T1Client.NB428MJ[51]);
			// Must run before NB428[8] is read from T1258[6]; that one value feeds both NB428[55]
			// and NB428MJ[53], so the regular and MJ forms take off the same amount. [52] reads
			// [51] only after CalcNBT5006 has run.
			CalcNewBrunswickT1258(T1Client, true);
			//calc
			T1Client.NB428[8] = T1Client.T1258[6];
			//calc
			T1Client.NB428[55] =
				MathUtil.CFindPos(T1Client.NB428[7] - T1Client.NB428[8]);
			//calc
			T1Client.NB428MJ[53] = T1Client.NB428[8];
			//calc
			T1Client.NB428MJ[54] =
				MathUtil.CFindPos(T1Client.NB428MJ[52] - T1Client.NB428MJ[53]);
			//calc
			T1Client.NB428MJ[133] = T1Client.NB428MJ[46];
			//calc
			T1Client.NB428MJ[134] = T1Client.NB428MJ[136];
			//calc
			T1Client.NB428MJ[135] =
				MathUtil.CFindPos(T1Client.NB428MJ[133] - T1Client.NB428MJ[134]);
			// Runs last, once every NB428MJ and NB428 field above is in place.
			CalcProvincialTaxMJ(T1Client, Province);
		}

		/// <summary>
		/// Computes ON428MJ up to [35]: bracket tax less credits, plus the minimum-tax carryover,
		/// scaled by the percent share in T2203Income[4].R[5], then the two surtax tiers.
		/// CalcOn428MJPageTwo reads [35], so this must run first.
		/// </summary>
		public static void CalcOn428MJPageOne(T12012Client T1Client,
											  T1Province Province)
		{
			// Taxable income goes into [0] before the bracket calculation reads it.
			T1Client.ON428MJ[0] = T1Client.ON428[1];
			// Fills ON428MJToni from the Ontario tables; [1] below is its SumSlips(6) total, and
			// [3] is that total less the credits summed into [142].
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.ON428MJ[0],
				T1Client.ON428MJToni, TaxConstants.ONTaxIncomeThreshold,
				TaxConstants.ONTaxTaxOnIncomeThreshold,
				TaxConstants.ONTaxRates);
			T1Client.ON428MJ[1] = T1Client.ON428MJToni.SumSlips(6);
			//Calc
			T1Client.ON428MJ[2] = T1Client.T2203ONNRTC[66];
			//Calc
			T1Client.ON428MJ[14] =
				MathUtil.CFindMax(T1Client.ONCredits[82], T1Client.ONCredits[90]);
			//Calc
			T1Client.ON428MJ[15] = T1Client.ON428[41];
			//Calc
			T1Client.ON428MJ[16] = TaxConstants.ONOverseasEmploymentTaxCreditRate;
			//Calc
			T1Client.ON428MJ[17] =
				MathUtil.CDollar(T1Client.ON428MJ[15]*
				 MathUtil.CSafeDivide(T1Client.ON428MJ[16], 100));
			//Calc
			T1Client.ON428MJ[140] = T1Client.ON428[168];
			//Calc
			T1Client.ON428MJ[141] = T1Client.ON428[169];
			//Calc
			T1Client.ON428MJ[20] =
				MathUtil.CDollar(
					MathUtil.CMulDiv(T1Client.ON428MJ[140], T1Client.ON428MJ[141], 100));
			//Calc
			T1Client.ON428MJ[142] =
				T1Client.ON428MJ.NCSum(2, 14, 17, 20);
			//Calc
			T1Client.ON428MJ[3] =
				MathUtil.CFindPos(T1Client.ON428MJ[1] - T1Client.ON428MJ[142]);
			//Calc
			T1Client.ON428MJ[22] = T1Client.ON428[114];
			//Calc
			T1Client.ON428MJ[23] = TaxConstants.ONMinimumTaxRate;
			//Calc
			T1Client.ON428MJ[24] =
				MathUtil.CDollar(T1Client.ON428MJ[22]*
				 MathUtil.CSafeDivide(T1Client.ON428MJ[23], 100));
			//Calc
			T1Client.ON428MJ[143] =
				T1Client.ON428MJ.NCSum(3, 24);
			//Calc
			T1Client.ON428MJ[4] =
				((TSingleGroup) T1Client.T2203Income[4]).R[5];
			//Calc
			T1Client.ON428MJ[5] =
				MathUtil.CDollar(T1Client.ON428MJ[143]*
				 MathUtil.CSafeDivide(T1Client.ON428MJ[4], 100));
			// Only when the province passed in is Ontario is [5] reduced. [8] applies the lowest
			// Ontario rate to T2203ONNRTC fields 19 and 30, and [146] adds the credits in [14] and
			// [17]. [10] keeps 100 minus [4] percent of that sum. Example: [5] = 3000, [146] =
			// 1000 and [4] = 70 give [9] = 30, [10] = 300 and [11] = 2700.
			if (Province == T1Province.Ontario)
			{
				//Calc
				T1Client.ON428MJ[6] = T1Client.T2203ONNRTC.NCSum(19, 30);
				//Calc
				T1Client.ON428MJ[7] = TaxConstants.ONTaxRates[0];
				//Calc
				T1Client.ON428MJ[8] =
					MathUtil.CDollar(T1Client.ON428MJ[6]*
					 MathUtil.CSafeDivide(T1Client.ON428MJ[7], 100));
				//Calc
				T1Client.ON428MJ[144] = T1Client.ON428MJ[14];
				//Calc
				T1Client.ON428MJ[145] = T1Client.ON428MJ[17];
				//Calc
				T1Client.ON428MJ[146] =
					T1Client.ON428MJ.NCSum(8, 144, 145);
				//Calc
				T1Client.ON428MJ[9] = 100 - T1Client.ON428MJ[4];
				//Calc
				T1Client.ON428MJ[10] =
					MathUtil.CDollar(T1Client.ON428MJ[146]*
					 MathUtil.CSafeDivide(T1Client.ON428MJ[9], 100));
				//Calc
				T1Client.ON428MJ[11] =
					MathUtil.CFindPos(T1Client.ON428MJ[5] - T1Client.ON428MJ[10]);
				//Calc
				T1Client.ON428MJ[28] = T1Client.ON428[34];
			}
			else
			{
				// Clears every field the Ontario branch sets except [11], including [28], so [29]
				// ends up equal to [5]. The surtax lines after this block charge each rate only on
				// the part of [29] above its amount: if [29] were 5000 and an amount 4000 at 20
				// percent, that tier would add 200. [35] is [29] plus both tiers.
				T1Client.ON428MJ.ClearReals(6, 7, 8, 144, 145, 146, 9, 10, 28);
				//Calc
				T1Client.ON428MJ[11] = T1Client.ON428MJ[5];
			}
			//Calc
			T1Client.ON428MJ[29] =
				T1Client.ON428MJ.NCSum(11, 28);
			//Calc
			T1Client.ON428MJ[30] = T1Client.ON428MJ[29];
			//Calc
			T1Client.ON428MJ[31] =
				MathUtil.CDollar(
					MathUtil.CFindPos(T1Client.ON428MJ[30] - TaxConstants.ONSurtaxAmount1)*
					MathUtil.CSafeDivide(TaxConstants.ONSurtaxRate1, 100));
			//Calc
			T1Client.ON428MJ[32] = T1Client.ON428MJ[29];
			//Calc
			T1Client.ON428MJ[33] =
				MathUtil.CDollar(
					MathUtil.CFindPos(T1Client.ON428MJ[32] - TaxConstants.ONSurtaxAmount2)*
					MathUtil.CSafeDivide(TaxConstants.ONSurtaxRate2, 100));
			//Calc
			T1Client.ON428MJ[34] =
				T1Client.ON428MJ.NCSum(31, 33);
			//Calc
			T1Client.ON428MJ[35] =
				T1Client.ON428MJ.NCSum(29, 34);
		}

		/// <summary>
		/// Zeroes T5006[35] and [38] when T1.B[6] is Ontario and T1Info.B[28] is 0; in every other
		/// case both fields keep their values.
		/// </summary>
		public static void CalcONT5006(T12012Client T1Client)
		{
			if (
				T1ProvinceExtensions.isProvince(T1Client.T1.B[6],
												T1Province.Ontario) &&
				T1Client.T1Info.B[28] == 0)
			{
				T1Client.T5006[35] = 0;
				T1Client.T5006[38] = 0;
			}
		}

		/// <summary>
		/// Builds the Ontario reduction and health premium on top of page one's [35]. The base [42]
		/// is ON428[64] plus ONDependantReduction times each of ON428[65] and ON428[68]. [46],
		/// twice the base less the tax, is taken off the tax: with [42] = 300 and [36] = 500, [44]
		/// is 600, [46] is 100 and [47] is 400.
		/// </summary>
		public static void CalcOn428MJPageTwo(T12012Client T1Client,
											  T1Province Province)
		{
			T1Client.ON428MJ[36] = T1Client.ON428MJ[35];
			//Calc
			T1Client.ON428MJ[37] = T1Client.ON428[64];
			//Calc
			T1Client.ON428MJ[38] = T1Client.ON428[65];
			//Calc
			T1Client.ON428MJ[39] = T1Client.ON428MJ[38]*TaxConstants.ONDependantReduction;
			//Calc
			T1Client.ON428MJ[40] = T1Client.ON428[68];
			//Calc
			T1Client.ON428MJ[41] = T1Client.ON428MJ[40]*TaxConstants.ONDependantReduction;
			//Calc
			T1Client.ON428MJ[42] =
				T1Client.ON428MJ.NCSum(37, 39, 41);
			//Calc
			T1Client.ON428MJ[43] = T1Client.ON428MJ[42];
			//Calc
			T1Client.ON428MJ[44] = T1Client.ON428MJ[43]*2;
			//Calc
			T1Client.ON428MJ[45] = T1Client.ON428MJ[36];
			//Calc
			T1Client.ON428MJ[46] =
				MathUtil.CFindPos(T1Client.ON428MJ[44] - T1Client.ON428MJ[45]);
			//Calc
			T1Client.ON428MJ[47] =
				MathUtil.CFindPos(T1Client.ON428MJ[36] - T1Client.ON428MJ[46]);
			//Calc
			T1Client.ON428MJ[48] = T1Client.ON428[61];
			//Calc
			T1Client.ON428MJ[49] =
				MathUtil.CFindPos(T1Client.ON428MJ[47] - T1Client.ON428MJ[48]);
			// Runs before the premium step, so T5006[35] and [38] are already zeroed when the
			// Ontario-and-B[28]-is-0 case holds.
			CalcONT5006(T1Client);
			//Calc
			if (T1Client.T1.B[6] != 5)
			{
				T1Client.ON428[3] = 0;
			}
			else
			{
				// The last argument repeats the test CalcONT5006 applies. [60] then copies
				// ON428[3], which is 0 whenever T1.B[6] is not 5, and [61] adds it to [49].
				ProvHealthPremiumCalc(T1Client.ON428, T1Client.Bankrupt,
					TaxConstants.ONHealthPremiums,
					((T1Province) T1Client.T1.B[6] == T1Province.Ontario &&
					 T1Client.T1Info.B[28] == 0));
			}
			T1Client.ON428MJ[60] = T1Client.ON428[3];
			//Calc
			T1Client.ON428MJ[61] =
				(T1Client.ON428MJ.NCSum(49, 60));
		}

		/// <summary>
		/// Runs page one, page two and CalcProvincialTaxMJ in that order when T1.B[6] is Ontario or
		/// T2203Income[4].R[2] is above zero; page two depends on [35] from page one.
		/// </summary>
		public static void CalcON428MJ(T12012Client T1Client,
									   T1Province Province)
		{
			if (T1Client.T1.B[6] == (int) T1Province.Ontario ||
				((TSingleGroup) T1Client.T2203Income[4]).R[2] > 0)
			{
				CalcOn428MJPageOne(T1Client, Province);
				CalcOn428MJPageTwo(T1Client, Province);
				CalcProvincialTaxMJ(T1Client, Province);
			}
			else
			{
				((TPrimativeGroup) T1Client.ON428MJ).Clear();
				((TPrimativeGroup) T1Client.ON428MJToni).Clear();
				// Otherwise both MJ groups are cleared and ON428[3] zeroed, so no earlier MJ
				// result or premium remains.
				T1Client.ON428[3] = 0;
			}
		}

		/// <summary>
		/// Applies the Manitoba caps to T5006 when T1Info.B[11] is Manitoba and T1Info.B[28] is 0.
		/// Otherwise only MB428[100] and MB428MJ[53] are cleared, and T5006 is left as it is.
		/// </summary>
		public static void CalcMBT5006(T12012Client T1Client)
		{
			if ((T1Province) T1Client.T1Info.B[11] ==
				T1Province.Manitoba &&
				T1Client.T1Info.B[28] == 0)
			{
				// The first part is [28] plus 15 percent of [23], capped at 750. The second is 15
				// percent of [24] plus [26], and [32] caps their sum at 1800. Example: [28] = 300
				// and [23] = 2000 give 600, [24] = 4000 and [26] = 0 give 600, so [32] is 1200.
				decimal MBApplyToManTax =
					T1Client.T5006[28] + .15M*T1Client.T5006[23];
				MBApplyToManTax = MathUtil.CFindMin(MBApplyToManTax, 750);
				decimal MBApplyToProvTax =
					MathUtil.CDollar(.15M*(T1Client.T5006[24] + T1Client.T5006[26]));
				T1Client.T5006[32] =
					MathUtil.CFindMin(1800, MBApplyToManTax + MBApplyToProvTax);
				// The allowed amount, the lesser of [32] and MB428MJ[52], is stored in T5006[35],
				// MB428[100] and MB428MJ[53] at once, so the three stay equal; with [32] = 1200
				// and [52] = 900, all three get 900. The [38] line reads T5006[35], so this step
				// must come first.
				StructUtil.AssignValues(new StructUtil.TValueRef[]
										{
											StructUtil.ValueRef(T1Client.T5006, 35),
											StructUtil.ValueRef(T1Client.MB428, 100),
											StructUtil.ValueRef(T1Client.MB428MJ, 53)
										},
										MathUtil.CFindMin(T1Client.T5006[32],
											T1Client.MB428MJ[52]));
				// Takes 15% of [24] (at most 1800) and subtracts whatever part of [35] goes beyond
				// the capped parts of [23], [28] and [26]. Example: with [35] at 1000 against 400 + 0,
				// 600 - 600 gives 0.
				T1Client.T5006[38] =
					MathUtil.CFindMin(T1Client.T5006[24]*.15M, 1800) -
					MathUtil.FindPos(T1Client.T5006[35] -
						MathUtil.FindPos(
							MathUtil.CFindMin(T1Client.T5006[23]*.15M + T1Client.T5006[28], 750) +
							MathUtil.CFindMin(T1Client.T5006[26]*.15M, 1800)));
			}
			else
			{
				T1Client.MB428.ClearReals(100);
				T1Client.MB428MJ.ClearReals(53);
			}
		}
	}
}
