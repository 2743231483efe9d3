/*
 * Fills the AB428MJ, BC428MJ, NT428MJ and NU428MJ row arrays of a T12012Client. The inputs are
 * computed rows of the matching AB428, BC428, NT428 or NU428 form, rates from TaxConstants, and a
 * percentage read from R[5] of one T2203Income group. Each Calc method is a top-to-bottom chain in
 * which later rows read earlier ones, so the assignment order matters. Tax on income comes from a
 * flat first rate for AB, and from T1TaxUtil.CalcTaxOnTaxableIncome into a slip collection for the
 * other three. The percentage scales the tax, while 100 minus it scales the credits set against
 * that tax. Each method ends with CalcProvincialTaxMJ, and the BC path also calls CalcBCT5006
 * midway and writes some BC428 rows itself.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Province;
    using Intuit.Tax.ProfileSupport.Util;

    using ProFileTL.Client;

	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		#region Public Functions

        /// <summary>
        /// Tax on income here uses a single flat rate, AB428[1] times ABTaxRates[0] percent, with
        /// no bracket table. AB428, ABCredits, T2203ABNRTC and the political contribution groups
        /// must already be filled, since the rows below read them.
        /// </summary>
        public static void CalcAB428MJ(T12012Client T1Client, T1Province Province)
        {

            T1Client.AB428MJ[0] = T1Client.AB428[1];
            T1Client.AB428MJ[1] = TaxConstants.ABTaxRates[0];
            // CSafeDivide turns the percent rate into a fraction before the product goes through
            // CDollar. For example, income of 50000 at rate 10 gives 50000 × 0.1 = 5000.
            T1Client.AB428MJ[2] = MathUtil.CDollar(T1Client.AB428MJ[0] * MathUtil.CSafeDivide(T1Client.AB428MJ[1], 100));
            T1Client.AB428MJ[3] = T1Client.AB428[31];
            T1Client.AB428MJ[4] = T1Client.AB428MJ.NCSum(2, 3);
            T1Client.AB428MJ[5] = T1Client.T2203ABNRTC[66];
            T1Client.AB428MJ[9] = T1Client.AB428[37];
            // Takes the larger of the two ABCredits rows. The value is copied again into row 26,
            // so it enters both the deduction total in row 15 and the credit total scaled in row
            // 30.
            T1Client.AB428MJ[8] = MathUtil.CFindMax(T1Client.ABCredits[82], T1Client.ABCredits[90]);
            T1Client.AB428MJ[10] = TaxConstants.ABOverseasEmploymentTaxCreditRate;
            T1Client.AB428MJ[11] = MathUtil.CDollar(T1Client.AB428MJ[9] * MathUtil.CSafeDivide(T1Client.AB428MJ[10], 100));
            T1Client.AB428MJ[12] = T1Client.AB428[40];
            T1Client.AB428MJ[13] = TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428MJ[14] = MathUtil.CDollar(T1Client.AB428MJ[12] * MathUtil.CSafeDivide(T1Client.AB428MJ[13], 100));
            T1Client.AB428MJ[15] = T1Client.AB428MJ.NCSum(5, 8, 11, 14);
            T1Client.AB428MJ[16] = MathUtil.CFindPos(T1Client.AB428MJ[4] - T1Client.AB428MJ[15]);
            T1Client.AB428MJ[17] = T1Client.AB428[114];
            T1Client.AB428MJ[18] = TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428MJ[19] = MathUtil.CDollar(T1Client.AB428MJ[17] * MathUtil.CSafeDivide(T1Client.AB428MJ[18], 100));
            T1Client.AB428MJ[20] = T1Client.AB428MJ.NCSum(16, 19);
            // R[5] of T2203Income group 1 is used as a percentage: divided by 100, it applies to
            // row 20, and row 29 uses 100 minus it.
            T1Client.AB428MJ[21] = ((TSingleGroup) T1Client.T2203Income[1]).R[5];
            T1Client.AB428MJ[22] = MathUtil.CDollar(T1Client.AB428MJ[20] * MathUtil.CSafeDivide(T1Client.AB428MJ[21], 100));
            T1Client.AB428MJ[23] = T1Client.T2203ABNRTC.NCSum(19, 30);
            T1Client.AB428MJ[24] = TaxConstants.ABTaxRates[0];
            T1Client.AB428MJ[25] = MathUtil.CDollar(T1Client.AB428MJ[23] * MathUtil.CSafeDivide(T1Client.AB428MJ[24], 100));
            T1Client.AB428MJ[26] = T1Client.AB428MJ[8];
            T1Client.AB428MJ[27] = T1Client.AB428MJ[11];
            T1Client.AB428MJ[28] = T1Client.AB428MJ.NCSum(25, 26, 27);
            // Complement of row 21. For example, 70 gives 30, so 30 percent of the credit total in
            // row 28 is set against the scaled tax in row 22.
            T1Client.AB428MJ[29] = 100 - T1Client.AB428MJ[21];
            T1Client.AB428MJ[30] = MathUtil.CDollar(T1Client.AB428MJ[28] * MathUtil.CSafeDivide(T1Client.AB428MJ[29], 100));
            T1Client.AB428MJ[31] = MathUtil.CFindPos(T1Client.AB428MJ[22] - T1Client.AB428MJ[30]);
            T1Client.AB428MJ[32] = T1Client.AB428MJ[3];
            // Same complement as row 29, applied here to row 32, the value carried from AB428[31].
            T1Client.AB428MJ[33] = 100 - T1Client.AB428MJ[21];
            T1Client.AB428MJ[34] = MathUtil.CDollar(T1Client.AB428MJ[32] * MathUtil.CSafeDivide(T1Client.AB428MJ[33], 100));
            T1Client.AB428MJ[35] = T1Client.AB428MJ.NCSum(31, 34);
            T1Client.AB428MJ[36] = T1Client.AB428[15];
            T1Client.AB428MJ[37] = MathUtil.CFindPos(T1Client.AB428MJ[35] - T1Client.AB428MJ[36]);
            // Rows 38 and 40 keep the largest R[0] across groups 0 to 2 of each contribution list.
            // Only the R[6] maxima in rows 39 and 41 feed row 42.
            T1Client.AB428MJ[38] = MathUtil.CFindMaxList(((TSingleGroup) T1Client.ABCreditsPoliticalAnnual[0]).R[0], ((TSingleGroup) T1Client.ABCreditsPoliticalAnnual[1]).R[0], ((TSingleGroup) T1Client.ABCreditsPoliticalAnnual[2]).R[0]);
            T1Client.AB428MJ[39] = MathUtil.CFindMaxList(((TSingleGroup) T1Client.ABCreditsPoliticalAnnual[0]).R[6], ((TSingleGroup) T1Client.ABCreditsPoliticalAnnual[1]).R[6], ((TSingleGroup) T1Client.ABCreditsPoliticalAnnual[2]).R[6]);
            T1Client.AB428MJ[40] = MathUtil.CFindMaxList(((TSingleGroup) T1Client.ABCreditsPoliticalSenatorial[0]).R[0], ((TSingleGroup) T1Client.ABCreditsPoliticalSenatorial[1]).R[0], ((TSingleGroup) T1Client.ABCreditsPoliticalSenatorial[2]).R[0]);
            T1Client.AB428MJ[41] = MathUtil.CFindMaxList(((TSingleGroup) T1Client.ABCreditsPoliticalSenatorial[0]).R[6], ((TSingleGroup) T1Client.ABCreditsPoliticalSenatorial[1]).R[6], ((TSingleGroup) T1Client.ABCreditsPoliticalSenatorial[2]).R[6]);
            T1Client.AB428MJ[42] = T1Client.AB428MJ.NCSum(39, 41);
            T1Client.AB428MJ[43] = MathUtil.CFindPos(T1Client.AB428MJ[37] - T1Client.AB428MJ[42]);
            // CalcABT79 runs once AB428MJ is complete, and CalcProvincialTaxMJ comes last, as in
            // every Calc method here.
            CalcABT79(T1Client);
            CalcProvincialTaxMJ(T1Client, Province);
        }
        
        /// <summary>
        /// Called from CalcBC428MJ after BC428MJ rows 40 and 41 are set, because it reads both. Its
        /// results in BC428[86] and BC428MJ[42] are summed by the caller right after it returns.
        /// </summary>
        public static void CalcBCT5006(T12012Client T1Client)
        {
            // Values are computed only when B[11] is 1 and B[28] is 0. Any other flag pair goes to
            // the clearing branch.
            if(T1Client.T1Info.B[11] == 1 && T1Client.T1Info.B[28] == 0)
            {
                // One value goes to three cells at once: the smallest of T5006[32], the room
                // between BC428MJ rows 40 and 41, and 2000 minus row 41. For example, with row 40
                // at 1500, row 41 at 300 and T5006[32] at 800, the candidates are 800, 1200 and
                // 1700, so 800 is stored in all three.
                StructUtil.AssignValues
                (
                     new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.T5006, 35), StructUtil.ValueRef(T1Client.BC428, 86), StructUtil.ValueRef(T1Client.BC428MJ, 42) },
                     MathUtil.CFindMin(T1Client.T5006[32], MathUtil.CFindMin(MathUtil.CFindPos(T1Client.BC428MJ[40] - T1Client.BC428MJ[41]), MathUtil.CFindPos(2000 - T1Client.BC428MJ[41])))
                );
                // Capped three ways: 15 percent of T5006[24]; 15 percent of NCSum over rows 23 and
                // 24, plus T5006[28], less T5006[35]; and 2000. It needs the assignment above to
                // run first, because it reads T5006[35].
                T1Client.T5006[38] = MathUtil.CFindMin
                (
					T1Client.T5006[24] * 0.15m, 
					MathUtil.CFindMin(MathUtil.FindPos(T1Client.T5006.NCSum(23, 24) * 0.15m + T1Client.T5006[28] - T1Client.T5006[35]), 2000)
                );
            }
            else
            {
                // Clearing both cells keeps an earlier run's amount out of the sums in CalcBC428MJ
                // that read BC428[86] and BC428MJ[42]. T5006 rows are not touched in this branch.
                T1Client.BC428.ClearReals(86);
                T1Client.BC428MJ.ClearReals(42);
            }     
        }

        /// <summary>
        /// BC tax comes from a bracket table. CalcTaxOnTaxableIncome writes into BC428MJToni and
        /// row 1 reads SumSlips(6) from it, so the call must come first.
        /// </summary>
        public static void CalcBC428MJ(T12012Client T1Client, T1Province Province)
        {
            T1Client.BC428MJ[0] = T1Client.BC428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.BC428MJ[0], T1Client.BC428MJToni, TaxConstants.BCTaxIncomeThreshold, TaxConstants.BCTaxTaxOnIncomeThreshold, TaxConstants.BCTaxRates);
            T1Client.BC428MJ[1] = T1Client.BC428MJToni.SumSlips(6);
            T1Client.BC428MJ[2] = T1Client.BC428[34];
            T1Client.BC428MJ[3] = T1Client.BC428MJ.NCSum(1, 2);
            T1Client.BC428MJ[4] = T1Client.T2203BCNRTC[66];
            T1Client.BC428MJ[7] = MathUtil.CFindMax(T1Client.BCCredits[82], T1Client.BCCredits[90]);
            T1Client.BC428MJ[8] = T1Client.BC428[43];
            T1Client.BC428MJ[9] = T1Client.BC428[44];
            T1Client.BC428MJ[10] = TaxConstants.BCMinimumTaxCarryOverRate;
            T1Client.BC428MJ[11] = MathUtil.CDollar(T1Client.BC428MJ[9] * MathUtil.CSafeDivide(T1Client.BC428MJ[10], 100));
            T1Client.BC428MJ[12] = T1Client.BC428MJ.NCSum(4, 7, 8, 11);
            T1Client.BC428MJ[13] = MathUtil.CFindPos(T1Client.BC428MJ[3] - T1Client.BC428MJ[12]);
            T1Client.BC428MJ[14] = T1Client.BC428[114];
            T1Client.BC428MJ[15] = TaxConstants.BCMinimumTaxCarryOverRate;
            T1Client.BC428MJ[16] = MathUtil.CDollar(T1Client.BC428MJ[14] * MathUtil.CSafeDivide(T1Client.BC428MJ[15], 100));
            T1Client.BC428MJ[17] = T1Client.BC428MJ.NCSum(13, 16);
            // Group 0 of T2203Income supplies the BC percentage, which is reused in row 68 for the
            // tax reduction.
            T1Client.BC428MJ[18] = ((TSingleGroup) T1Client.T2203Income[0]).R[5];
            T1Client.BC428MJ[19] = MathUtil.CDollar(T1Client.BC428MJ[17] * MathUtil.CSafeDivide(T1Client.BC428MJ[18], 100));
            // Four T2203BCNRTC rows are added one by one, and the total is taxed at the first BC
            // rate in row 22.
            T1Client.BC428MJ[20] = T1Client.T2203BCNRTC[19] + T1Client.T2203BCNRTC[30] + T1Client.T2203BCNRTC[85] + T1Client.T2203BCNRTC[86];
            T1Client.BC428MJ[21] = TaxConstants.BCTaxRates[0];
            T1Client.BC428MJ[22] = MathUtil.CDollar(T1Client.BC428MJ[20] * MathUtil.CSafeDivide(T1Client.BC428MJ[21], 100));
            T1Client.BC428MJ[23] = T1Client.BC428MJ[7];
            T1Client.BC428MJ[24] = T1Client.BC428MJ[8];
            T1Client.BC428MJ[25] = T1Client.BC428MJ.NCSum(22, 23, 24);
            T1Client.BC428MJ[26] = 100 - T1Client.BC428MJ[18];
            T1Client.BC428MJ[27] = MathUtil.CDollar(T1Client.BC428MJ[25] * MathUtil.CSafeDivide(T1Client.BC428MJ[26], 100));
            T1Client.BC428MJ[28] = MathUtil.CFindPos(T1Client.BC428MJ[19] - T1Client.BC428MJ[27]);
            T1Client.BC428MJ[29] = T1Client.BC428[51];
            T1Client.BC428MJ[30] = MathUtil.CFindPos(T1Client.BC428MJ[28] - T1Client.BC428MJ[29]);
            T1Client.BC428MJ[37] = T1Client.BC428MJ[30];
            T1Client.BC428MJ[61] = T1Client.BC428[61];
            T1Client.BC428MJ[62] = T1Client.BC428[62];
            // The reduction is row 62 less BCTaxReduction[1], times BCTaxReduction[2] percent,
            // taken off row 61. For example, 30000 less 20000 at 5 percent gives 500.
            T1Client.BC428MJ[63] = TaxConstants.BCTaxReduction[1];
            T1Client.BC428MJ[64] = MathUtil.CFindPos(T1Client.BC428MJ[62] - T1Client.BC428MJ[63]);
            T1Client.BC428MJ[65] = TaxConstants.BCTaxReduction[2];
            T1Client.BC428MJ[66] = MathUtil.CDollar(T1Client.BC428MJ[64] * MathUtil.CSafeDivide(T1Client.BC428MJ[65], 100));
            T1Client.BC428MJ[67] = MathUtil.CFindPos(T1Client.BC428MJ[61] - T1Client.BC428MJ[66]);
            T1Client.BC428MJ[68] = T1Client.BC428MJ[18];
            // What is left of the reduction is scaled by the same percentage as the tax, then
            // taken off row 37.
            T1Client.BC428MJ[69] = MathUtil.CDollar(T1Client.BC428MJ[67] * MathUtil.CSafeDivide(T1Client.BC428MJ[68], 100));
            T1Client.BC428MJ[70] = MathUtil.CFindPos(T1Client.BC428MJ[37] - T1Client.BC428MJ[69]);
            // Rows 33 and 34 are set after row 70, though numbered lower, because row 34 needs row
            // 70.
            T1Client.BC428MJ[33] = T1Client.BC428[75];
            T1Client.BC428MJ[34] = MathUtil.CFindPos(T1Client.BC428MJ[70] - T1Client.BC428MJ[33]);
            T1Client.BC428MJ[38] = MathUtil.CFindMaxList(((TSingleGroup) T1Client.BCCreditsPolitical[0]).R[0], ((TSingleGroup) T1Client.BCCreditsPolitical[1]).R[0], ((TSingleGroup) T1Client.BCCreditsPolitical[2]).R[0]);
            T1Client.BC428MJ[39] = MathUtil.CFindMaxList(((TSingleGroup) T1Client.BCCreditsPolitical[0]).R[6], ((TSingleGroup) T1Client.BCCreditsPolitical[1]).R[6], ((TSingleGroup) T1Client.BCCreditsPolitical[2]).R[6]);
            T1Client.BC428MJ[40] = MathUtil.CFindPos(T1Client.BC428MJ[34] - T1Client.BC428MJ[39]);
            T1Client.BC428MJ[41] = T1Client.BC428[85];
            // Rows 40 and 41 must be set before this call, and its outputs must exist before rows
            // 87 and 43 sum them.
            CalcBCT5006(T1Client);
            // BC428 itself is updated here, not only BC428MJ. Rows 85 and 86 are summed, capped at
            // BCEmpInvCreditLimit, and the capped amount is taken off row 84 in row 89.
            T1Client.BC428[87] = MathUtil.CFindMin(T1Client.BC428.Sum(85, 86), TaxConstants.BCEmpInvCreditLimit);
            T1Client.BC428[89] = MathUtil.CFindPos(T1Client.BC428[84] - T1Client.BC428[87]);
            // The same cap applies to the BC428MJ pair, with row 42 coming from CalcBCT5006.
            T1Client.BC428MJ[43] = MathUtil.CFindMin(T1Client.BC428MJ.NCSum(41, 42), TaxConstants.BCEmpInvCreditLimit);
            T1Client.BC428MJ[44] = MathUtil.CFindPos(T1Client.BC428MJ[40] - T1Client.BC428MJ[43]);
            // Row 89 must be final before CalcBCMiningFlowThrough reads it. Row 88 then keeps what
            // is left of row 89 after the amount returned into row 90.
            T1Client.BC428[90] = CalcBCMiningFlowThrough(T1Client, T1Client.BC428[89], true);
            T1Client.BC428[88] = MathUtil.CFindPos(T1Client.BC428[89] - T1Client.BC428[90]);
            // T1231[6] is taken off the tax remaining in row 44, and row 48 then subtracts row 47
            // from that result.
            T1Client.BC428MJ[45] = T1Client.T1231[6];
            T1Client.BC428MJ[46] = MathUtil.CFindPos(T1Client.BC428MJ[44] - T1Client.BC428MJ[45]);
            T1Client.BC428MJ[48] = MathUtil.CFindPos(T1Client.BC428MJ[46] - T1Client.BC428MJ[47]);
            CalcProvincialTaxMJ(T1Client, Province);
        }
		
        /// <summary>
        /// Same shape as the BC path, using the NT bracket table, NTCredits, T2203NTNRTC and group
        /// 11 of T2203Income, with no tax reduction step.
        /// </summary>
        public static void CalcNT428MJ(T12012Client T1Client, T1Province Province)
		{
            T1Client.NT428MJ[0] = T1Client.NT428[1];
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NT428MJ[0], T1Client.NT428MJToni, TaxConstants.NTTaxIncomeThreshold, TaxConstants.NTTaxTaxOnIncomeThreshold, TaxConstants.NTTaxRates);
			T1Client.NT428MJ[1] = T1Client.NT428MJToni.SumSlips(6);
			T1Client.NT428MJ[2] = T1Client.NT428[71];
            T1Client.NT428MJ[3] = T1Client.NT428MJ.NCSum(1, 2);
            T1Client.NT428MJ[4] = T1Client.T2203NTNRTC[66];
			T1Client.NT428MJ[7] = MathUtil.CFindMax(T1Client.NTCredits[82], T1Client.NTCredits[90]);
            T1Client.NT428MJ[8] = T1Client.NT428[78];
			T1Client.NT428MJ[9] = TaxConstants.NTOverseasEmploymentTaxCreditRate;
			T1Client.NT428MJ[10] = MathUtil.CDollar(T1Client.NT428MJ[8] * MathUtil.CSafeDivide(T1Client.NT428MJ[9], 100));
            T1Client.NT428MJ[11] = T1Client.NT428[81];
			T1Client.NT428MJ[12] = TaxConstants.NTMinimumTaxCarryOverRate;
			T1Client.NT428MJ[13] = MathUtil.CDollar(T1Client.NT428MJ[11] * MathUtil.CSafeDivide(T1Client.NT428MJ[12], 100));
            T1Client.NT428MJ[14] = T1Client.NT428MJ.NCSum(4, 7, 10, 13);
            T1Client.NT428MJ[15] = MathUtil.CFindPos(T1Client.NT428MJ[3] - T1Client.NT428MJ[14]);
            T1Client.NT428MJ[16] = T1Client.NT428[114];
			T1Client.NT428MJ[17] = TaxConstants.NTMinimumTaxCarryOverRate;
			T1Client.NT428MJ[18] = MathUtil.CDollar(T1Client.NT428MJ[16] * MathUtil.CSafeDivide(T1Client.NT428MJ[17], 100));
            T1Client.NT428MJ[19] = T1Client.NT428MJ.NCSum(15, 18);
            // If R[5] of group 11 is 40, row 21 is 40 percent of row 19.
            T1Client.NT428MJ[20] = ((TSingleGroup) T1Client.T2203Income[11]).R[5];
            T1Client.NT428MJ[21] = MathUtil.CDollar(T1Client.NT428MJ[19] * MathUtil.CSafeDivide(T1Client.NT428MJ[20], 100));
            T1Client.NT428MJ[22] = T1Client.NT428[88];
            T1Client.NT428MJ[23] = MathUtil.CFindPos(T1Client.NT428MJ[21] - T1Client.NT428MJ[22]);
			// Row 24 is copied from NT428[92], but row 26 subtracts row 25 only.
			T1Client.NT428MJ[24] = T1Client.NT428[92];
			T1Client.NT428MJ[25] = T1Client.NT428[93];
			T1Client.NT428MJ[26] = MathUtil.CFindPos(T1Client.NT428MJ[23] - T1Client.NT428MJ[25]);
			// NT428[131] is the last amount taken off before the provincial step.
			T1Client.NT428MJ[43] = T1Client.NT428[131];
			T1Client.NT428MJ[46] = MathUtil.CFindPos(T1Client.NT428MJ[26] - T1Client.NT428MJ[43]);
            CalcProvincialTaxMJ(T1Client, Province);
		}
		
        /// <summary>
        /// Follows the NT layout with NU constants, NUCredits, T2203NUNRTC and group 13 of
        /// T2203Income.
        /// </summary>
        public static void CalcNU428MJ(T12012Client T1Client, T1Province Province)
		{
            T1Client.NU428MJ[0] = T1Client.NU428[1];
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NU428MJ[0], T1Client.NU428MJToni, TaxConstants.NUTaxIncomeThreshold, TaxConstants.NUTaxTaxOnIncomeThreshold, TaxConstants.NUTaxRates);
			T1Client.NU428MJ[1] = T1Client.NU428MJToni.SumSlips(6);
			T1Client.NU428MJ[2] = T1Client.NU428[67];
            T1Client.NU428MJ[3] = T1Client.NU428MJ.NCSum(1, 2);
            T1Client.NU428MJ[4] = T1Client.T2203NUNRTC[66];
			T1Client.NU428MJ[7] = MathUtil.CFindMax(T1Client.NUCredits[82], T1Client.NUCredits[90]);
            T1Client.NU428MJ[8] = T1Client.NU428[74];
			T1Client.NU428MJ[9] = TaxConstants.NUOverseasEmploymentTaxCreditRate;
			T1Client.NU428MJ[10] = MathUtil.CDollar(T1Client.NU428MJ[8] * MathUtil.CSafeDivide(T1Client.NU428MJ[9], 100));
            T1Client.NU428MJ[11] = T1Client.NU428[77];
			T1Client.NU428MJ[12] = TaxConstants.NUMinimumTaxCarryOverRate;
			T1Client.NU428MJ[13] = MathUtil.CDollar(T1Client.NU428MJ[11] * MathUtil.CSafeDivide(T1Client.NU428MJ[12], 100));
            T1Client.NU428MJ[14] = T1Client.NU428MJ.NCSum(4, 7, 10, 13);
            T1Client.NU428MJ[15] = MathUtil.CFindPos(T1Client.NU428MJ[3] - T1Client.NU428MJ[14]);
            T1Client.NU428MJ[16] = T1Client.NU428[114];
			T1Client.NU428MJ[17] = TaxConstants.NUMinimumTaxCarryOverRate;
			T1Client.NU428MJ[18] = MathUtil.CDollar(T1Client.NU428MJ[16] * MathUtil.CSafeDivide(T1Client.NU428MJ[17], 100));
            T1Client.NU428MJ[19] = T1Client.NU428MJ.NCSum(15, 18);
            T1Client.NU428MJ[20] = ((TSingleGroup) T1Client.T2203Income[13]).R[5];
            T1Client.NU428MJ[21] = MathUtil.CDollar(T1Client.NU428MJ[19] * MathUtil.CSafeDivide(T1Client.NU428MJ[20], 100));
            T1Client.NU428MJ[22] = T1Client.NU428[84];
            // Row 24 is written before row 23 because row 23 is row 24 less row 25, which holds
            // NU428[2].
            T1Client.NU428MJ[24] = MathUtil.CFindPos(T1Client.NU428MJ[21] - T1Client.NU428MJ[22]);
			T1Client.NU428MJ[25] = T1Client.NU428[2];
			T1Client.NU428MJ[23] = MathUtil.CFindPos(T1Client.NU428MJ[24] - T1Client.NU428MJ[25]);
            CalcProvincialTaxMJ(T1Client, Province);
		}

		#endregion Public Functions
	}
}
