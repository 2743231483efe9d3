/*
 * Static helpers on the partial T12012Client that fill provincial tax form structures cell by
 * cell. They cover BC428, AB428 with its AB428NRTC credit sheet, and SK428 with the T1237 and
 * T1284 forms, starting from values already on the return such as T1[133]. Each method reads cells
 * written earlier and writes later ones, so call order matters: CalcABTax1 must run for both
 * partners before CalcABNRTC, whose credit sheet AB428NRTC[47] is then read by CalcABTax2. Most
 * branches are gated on T1.B[6], T1Info.B[11] and T1Info.B[28], and the multiple-jurisdiction flag
 * skips the final line-428 steps. Both CalcBCTax3 and CalcABTax2 write the shared cell T1[313].
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Util;
using static Intuit.Tax.ProfileSupport.Util.MathUtil;
using ProFileTL.Client;
using Province = Intuit.Tax.ProfileSupport.Province.T1Province;
namespace Intuit.Tax.Canada.T12012.Client 
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
        #region Reused Functions

        public static void CalcBCTax3(T12012Client T1Client, T12012Client T1Spouse, bool AMultipleJurisdictions)
        {
            // BC428[77] is filled from column 19 of the T5013 table only when T1.B[6] is 1;
            // otherwise it is zeroed, so a stale value cannot feed the sum on the next line.
            if (T1Client.T1.B[6] == 1)
                T1Client.BC428[77] = SumT5013Table(T1Client, 19);
            else
                T1Client.BC428[77] = 0;
            T1Client.BC428[79] = T1Client.BC428.Sum(77, 78);
            T1Client.BC428[83] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.BCCreditsPolitical, TaxConstants.BCPoliticalContributions, T1Client.BC428[79], TaxConstants.BCPoliticalFirstLimit, TaxConstants.BCPoliticalSecondLimit, 500);
            // BC428[84] is tax after the political credit, passed through CFindPos so that a
            // credit larger than [55] does not drive later steps negative.
            T1Client.BC428[84] = CFindPos(T1Client.BC428[55] - T1Client.BC428[83]);
            if (T1Client.T1.B[6] == 1 && T1Client.T1Info.B[28] == 0)
            {
                var temp = T1Client.T5006.Sum(23, 24) + CSafeDivide(T1Client.T5006[28], 0.15M);
                T1Client.T5006[32] = CFindPos(CFindMin(CDollar((temp * 0.15M)), 2000));
                if (T1Client.T2203[6] == 0)
                {
                    // The same value goes to T5006[35] and BC428[86]. It is the smallest of the
                    // available credit [32], the tax left after [85], and the room left under 2000
                    // after [85]. For example, [32] = 1,800, [84] = 1,500 and [85] = 0 give 1,500.
                    StructUtil.Assign2Values(T1Client.T5006, 35, T1Client.BC428, 86, CFindMin(T1Client.T5006[32], CFindMin(CFindPos(T1Client.BC428[84] - T1Client.BC428[85]), CFindPos(2000 - T1Client.BC428[85]))));
                    // T5006[38] is bounded three ways: 15% of T5006[24], the base credit plus [28]
                    // less the amount just claimed in [35], and 2000.
                    T1Client.T5006[38] = CFindMin(T1Client.T5006[24] * 0.15M, CFindMin(FindPos(T1Client.T5006.NCSum(23, 24) * 0.15M + T1Client.T5006[28] - T1Client.T5006[35]), 2000));
                }
            }
            // When T2203[6] is nonzero, BC428[87] and [89] are not recomputed here and keep
            // whatever values they already held.
            if (T1Client.T2203[6] == 0)
            {
                T1Client.BC428[87] = CFindMin(T1Client.BC428.Sum(85, 86), TaxConstants.BCEmpInvCreditLimit);
                T1Client.BC428[89] = CFindPos(T1Client.BC428[84] - T1Client.BC428[87]);
            }
            // Mining flow-through and BC428[88] are only computed for a single-jurisdiction
            // return; BC428[88] feeds the split below, which has the same gate.
            if (!AMultipleJurisdictions)
            {
                T1Client.BC428[90] = CalcBCMiningFlowThrough(T1Client, T1Client.BC428[89], false);
                T1Client.BC428[88] = CFindPos(T1Client.BC428[89] - T1Client.BC428[90]);
            }
            //Split Line 428
            if (!AMultipleJurisdictions)
            {
                // The split result overwrites T1[313]. CalcABTax2 writes the same cell, so
                // whichever province routine runs last decides its value.
                decimal SplitLine428 = ProvincialSplitLine428(T1Client, Province.BC, T1Client.BC428[34], T1Client.T1206RateTable[1].R[1], T1Client.BC428[51], T1Client.BC428[88], 100);
                T1Client.T1[313] = SplitLine428;
            }
        }

        #region Alberta

        /// <summary>
        /// Builds the first part of AB428: a flat rate on taxable income plus tax on split income.
        /// AB428[32] is the input CalcABNRTC later inverts.
        /// </summary>
        public static void CalcABTax1(T12012Client T1Client)
        {
            T1Client.AB428[1] = T1Client.T1[133];
            T1Client.AB428[26] = TaxConstants.ABTaxRates[0];
            // Tax = income × rate / 100 using the rate stored in [26]. For example, 50,000 at a
            // rate of 10 gives 5,000.
            T1Client.AB428[2] = CDollar(CMulDiv(T1Client.AB428[1], T1Client.AB428[26], 100));
            // Split income tax is only computed when T1.B[6] is 2 and T1Info.B[28] is 0; otherwise
            // [31] is zeroed so [32] holds just the flat tax.
            if (T1Client.T1.B[6] == 2 && T1Client.T1Info.B[28] == 0)
                T1Client.AB428[31] = ProvincialSplitIncomeTax(T1Client, Province.AB, T1Client.T1206RateTable[2].R[0]);
            else
                T1Client.AB428[31] = 0;
            T1Client.AB428[32] = T1Client.AB428[2] + T1Client.AB428[31];
        }

        /// <summary>
        /// Runs the Alberta non-refundable credit pipeline: part 1, part 2, disability transfers,
        /// tuition transfers, tuition/education, spouse transfers, then finish. With a spouse every
        /// step runs for both partners, and each partner's sheet is passed to the other's calls.
        /// TaxableIncome and Amount43 are passed by ref through the steps, so each step sees the
        /// base as the previous one left it.
        /// </summary>
        public static void CalcABNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal Amount4 = 0, Amount42 = 0;
            TaxConstantsBase tc = TaxConstants;
            // The base is recovered from AB428[32] by dividing by the first rate. For example,
            // 5,000 at rate 10 gives 50,000. Because [32] includes split income tax [31], that tax
            // is grossed up into the base as well.
            decimal TaxableIncome = CDollar(CMulDiv(T1Client.AB428[32], 100, tc.ABTaxRates[0]));
            // With no spouse, one partner runs the pipeline with null for every spouse argument
            // and returns early, skipping the tie-break between partners.
            if (T1Spouse is null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.AB428NRTC, T1Client.ABCredits, TaxConstants.ABAmounts);
                CalcProvincialNRTCPart2(T1Client, null, T1Client.AB428NRTC, T1Client.ABCredits, null, T1Client.ABCreditsTable, T1Client.ABCreditsTable2, T1Client.ABCreditsAllowableAmount, null, null, null, null, false, false, ref TaxableIncome, TaxConstants.ABAmounts, TaxConstants.ABTaxRates, false, Province.AB, T1Client.T1Info.B[11] == (int)Province.AB);
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.AB428NRTC, T1Client.ABCreditsDisabilityTransferTable, T1Client.ABCreditsTuitionEducationTable, null, tc.ABAmounts, ref TaxableIncome, true, Province.AB);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.AB428NRTC, T1Client.ABCreditsTuitionEducationTable, null, tc.ABAmounts, ref TaxableIncome, true);
                CalcProvincialTuitionEducation(T1Client, T1Client.AB428NRTC, T1Client.ABS11, ref TaxableIncome, tc.ABAmounts, Province.AB);
                Amount4 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.AB428NRTC, T1Client.ABS2, T1Client.ABS2A, T1Client.ABCredits, null, null, tc.ABAmounts, ref TaxableIncome, Province.AB);
                // The spouse transfer amount is prorated by days and written to both AB428NRTC[26]
                // and ABS2[8]. For example, 1,000 × 183 / 365 ≈ 501.37.
                StructUtil.Assign2Values(T1Client.AB428NRTC, 26, T1Client.ABS2, 8, Amount4 * T1Client.T1Calc[3] / tc.DaysInYear);
                FinishProvincialNRTC(T1Client, T1Client.AB428NRTC, T1Client.ABS11);
                return;
            }
            decimal Amount43 = CDollar(CMulDiv(T1Spouse.AB428[32], 100, tc.ABTaxRates[0]));
            CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.AB428NRTC, T1Client.ABCredits, tc.ABAmounts);
            // Part 1 runs for both partners before either part 2, because each part 2 call
            // receives the other partner's AB428NRTC and credit tables.
            CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.AB428NRTC, T1Spouse.ABCredits, tc.ABAmounts);
            CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.AB428NRTC, T1Client.ABCredits, null, T1Client.ABCreditsTable, T1Client.ABCreditsTable2, T1Client.ABCreditsAllowableAmount, T1Spouse.AB428NRTC, T1Spouse.ABCredits, T1Spouse.ABCreditsTable, T1Spouse.ABCreditsTable2, false, false, ref TaxableIncome, tc.ABAmounts, tc.ABTaxRates, false, Province.AB, T1Client.T1Info.B[11] == 2);
            CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.AB428NRTC, T1Spouse.ABCredits, null, T1Spouse.ABCreditsTable, T1Spouse.ABCreditsTable2, T1Spouse.ABCreditsAllowableAmount, T1Client.AB428NRTC, T1Client.ABCredits, T1Client.ABCreditsTable, T1Client.ABCreditsTable2, false, false, ref Amount43, tc.ABAmounts, tc.ABTaxRates, true, Province.AB, T1Spouse.T1Info.B[11] == 2);
            CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.AB428NRTC, T1Client.ABCreditsDisabilityTransferTable, T1Client.ABCreditsTuitionEducationTable, T1Spouse.ABCreditsDisabilityTransferTable, tc.ABAmounts, ref TaxableIncome, false, Province.AB);
            CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.AB428NRTC, T1Spouse.ABCreditsDisabilityTransferTable, T1Spouse.ABCreditsTuitionEducationTable, T1Client.ABCreditsDisabilityTransferTable, tc.ABAmounts, ref Amount43, true, Province.AB);
            // The partner with the larger recovered base runs the tuition transfer first with
            // false, and the other runs second with true. A tie sends the client first.
            if (TaxableIncome >= Amount43)
            {
                CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.AB428NRTC, T1Client.ABCreditsTuitionEducationTable, T1Spouse.ABCreditsTuitionEducationTable, tc.ABAmounts, ref TaxableIncome, false);
                CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.AB428NRTC, T1Spouse.ABCreditsTuitionEducationTable, T1Client.ABCreditsTuitionEducationTable, tc.ABAmounts, ref Amount43, true);
            }
            else
            {
                CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.AB428NRTC, T1Spouse.ABCreditsTuitionEducationTable, T1Client.ABCreditsTuitionEducationTable, tc.ABAmounts, ref Amount43, false);
                CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.AB428NRTC, T1Client.ABCreditsTuitionEducationTable, T1Spouse.ABCreditsTuitionEducationTable, tc.ABAmounts, ref TaxableIncome, true);
            }
            CalcProvincialTuitionEducation(T1Client, T1Client.AB428NRTC, T1Client.ABS11, ref TaxableIncome, tc.ABAmounts, Province.AB);
            CalcProvincialTuitionEducation(T1Spouse, T1Spouse.AB428NRTC, T1Spouse.ABS11, ref Amount43, tc.ABAmounts, Province.AB);
            Amount4 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.AB428NRTC, T1Client.ABS2, T1Client.ABS2A, T1Client.ABCredits, T1Spouse.AB428NRTC, T1Spouse.ABS11, tc.ABAmounts, ref TaxableIncome, Province.AB);
            Amount42 = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.AB428NRTC, T1Spouse.ABS2, T1Spouse.ABS2A, T1Spouse.ABCredits, T1Client.AB428NRTC, T1Client.ABS11, tc.ABAmounts, ref Amount43, Province.AB);
            // Only one partner keeps a spouse transfer amount, and the smaller one is zeroed. On a
            // tie, the partner with the smaller Schedule2[13] keeps it. If that also ties, the
            // return with ClientNumber 0 keeps it. For example, 800 vs 800 with Schedule2[13] of 0
            // and 100 leaves the client's 800 and zeroes the spouse's.
            if (Amount4 > Amount42)
                Amount42 = default;
            else if (Amount4 < Amount42)
                Amount4 = default;
            else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                Amount42 = default;
            else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                Amount4 = default;
            else if (T1Client.ClientNumber == 0)
                Amount42 = default;
            else
                Amount4 = default;
            StructUtil.Assign2Values(T1Client.AB428NRTC, 26, T1Client.ABS2, 8, Amount4 * T1Client.T1Calc[3] / tc.DaysInYear);
            StructUtil.Assign2Values(T1Spouse.AB428NRTC, 26, T1Spouse.ABS2, 8, Amount42 * T1Spouse.T1Calc[3] / tc.DaysInYear);
            FinishProvincialNRTC(T1Client, T1Client.AB428NRTC, T1Client.ABS11);
            FinishProvincialNRTC(T1Spouse, T1Spouse.AB428NRTC, T1Spouse.ABS11);
        }

        /// <summary>
        /// Completes AB428 from the credit total to net provincial tax, in this order: credits,
        /// minimum tax carryover, foreign tax credit, political credits, royalty rebate, then the
        /// split line. Each step subtracts from the previous result through CFindPos.
        /// </summary>
        public static void CalcABTax2(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.AB428[162] = T1Client.AB428NRTC[47];
            T1Client.AB428[36] = CalculateProvincialDividends(T1Client, T1Client.ABCredits, Province.AB, TaxConstants.ABDividendTaxCreditRate, TaxConstants.ABDividendTaxCreditRate2, 0.0M);
            T1Client.AB428[37] = CalcOverseasTaxCredit(T1Client, Province.AB);
            T1Client.AB428[38] = TaxConstants.ABOverseasEmploymentTaxCreditRate;
            // Rate cells hold percentages, so [38] / 100 turns the rate into a fraction before it
            // is applied to the overseas credit base in [37].
            T1Client.AB428[39] = CDollar(T1Client.AB428[37] * (T1Client.AB428[38] / 100.0M));
            T1Client.AB428[40] = T1Client.Schedule1[12];
            T1Client.AB428[41] = TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428[42] = CDollar(T1Client.AB428[40] * (T1Client.AB428[41] / 100.0M));
            // Total credits are dividends [36], minimum tax carryover [42], overseas [39] and the
            // non-refundable total copied into [162].
            T1Client.AB428[43] = T1Client.AB428.NCSum(new int[] { 36, 42, 39, 162 });
            T1Client.AB428[14] = CFindPos(T1Client.AB428[32] - T1Client.AB428[43]);
            // AB428[114] only takes the T691 difference when T691[122] is positive; otherwise it
            // is zeroed so [46] and [47] add nothing.
            if (T1Client.T691[122] > 0)
                T1Client.AB428[114] = CFindPos(T1Client.T691[134] - T1Client.T691[114]);
            else
                T1Client.AB428[114] = 0;
            T1Client.AB428[115] = TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428[46] = CSafeDivide(T1Client.AB428[114] * T1Client.AB428[115], 100.0M);
            T1Client.AB428[47] = T1Client.AB428.NCSum(new int[] { 14, 46 });
            // The foreign tax credit receives [47] plus [36] and [39], adding the dividend and
            // overseas credits back onto the tax after credits.
            if (T1Client.T1.B[6] == 2 && T1Client.T1Info.B[28] == 0)
                T1Client.AB428[15] = ProvincialFTC(T1Client, T1Client.T2203Income[1][4], T1Client.AB428.NCSum(new int[] { 47, 36, 39 }), AMultipleJurisdictions);
            else
                T1Client.AB428[15] = 0;
            T1Client.AB428[44] = CFindPos(T1Client.AB428[47] - T1Client.AB428[15]);
            if (T1Client.T1.B[6] == 2)
                T1Client.AB428[17] = SumT5013Table(T1Client, 19);
            else
                T1Client.AB428[17] = 0;
            T1Client.AB428[19] = T1Client.AB428.Sum(17, 18);
            T1Client.AB428[23] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.ABCreditsPoliticalAnnual, TaxConstants.ABPoliticalContributions, T1Client.AB428[19], TaxConstants.ABPoliticalFirstLimit, TaxConstants.ABPoliticalSecondLimit, TaxConstants.ABPoliticalMaximium);
            T1Client.AB428[54] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.ABCreditsPoliticalSenatorial, TaxConstants.ABPoliticalContributions, T1Client.AB428[50], TaxConstants.ABPoliticalFirstLimit, TaxConstants.ABPoliticalSecondLimit, TaxConstants.ABPoliticalMaximium);
            // The annual and senatorial credits are each computed with the same limits, and their
            // sum is capped at twice ABPoliticalMaximium. For example, a maximum of 1,000 caps the
            // pair at 2,000.
            T1Client.AB428[55] = CFindMin(T1Client.AB428.NCSum(new int[] { 23, 54 }), CDollar((2.0M * TaxConstants.ABPoliticalMaximium)));
            T1Client.AB428[45] = CFindPos(T1Client.AB428[44] - T1Client.AB428[55]);
            if (!AMultipleJurisdictions)
            {
                // Royalty rebate = AB428[163] × rate / 100. For example, 10,000 at 25 gives 2,500,
                // which comes off [45] to give [16].
                T1Client.AB428[164] = TaxConstants.ABRoyaltyTaxRebate;
                T1Client.AB428[8] = (T1Client.AB428[163] * T1Client.AB428[164]) / 100;
                T1Client.AB428[16] = CFindPos(T1Client.AB428[45] - T1Client.AB428[8]);
            }
            if (!AMultipleJurisdictions)
            {
                // The split uses split income tax [31], the second rate of rate-table row 2, the
                // foreign tax credit [15] and the net tax [16]. It is only reached for a single
                // jurisdiction, so [16] has been set.
                var SplitLine428 = ProvincialSplitLine428(T1Client, Province.AB, T1Client.AB428[31], T1Client.T1206RateTable[2].R[1], T1Client.AB428[15], T1Client.AB428[16], 100);
                T1Client.T1[313] = SplitLine428;
            }
        }

        #endregion

        #region Saskatchewan

        /// <summary>
        /// Reruns the bracket calculation into the separate SK428MJToni table so the
        /// multiple-jurisdiction tax is kept apart from SK428Toni. It needs SK428[1] set first. The
        /// total is the sum of column 6 of that table.
        /// </summary>
        public static void CalcSK428MJTaxOnTaxableIncome(T12012Client T1Client, Province Province)
        {
            T1Client.SK428MJ[0] = T1Client.SK428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.SK428MJ[0], T1Client.SK428MJToni, TaxConstants.SKTaxIncomeThreshold, TaxConstants.SKTaxTaxOnIncomeThreshold, TaxConstants.SKTaxRates);
            T1Client.SK428MJ[1] = T1Client.SK428MJToni.SumSlips(6);
        }

        /// <summary>
        /// Fills T1237 and returns true when the credit in T1237[26] is positive. It reads
        /// SK428[38], or SK428MJ[1] when MultipleJurisdictions is set, so CalcSKTax1 must have
        /// computed those first.
        /// </summary>
        public static bool CalcSKFarmAndSmallBusinessCapitalGainsTaxCredit(T12012Client T1Client, bool MultipleJurisdictions)
        {
            T1Client.T1237[1] = TaxConstants.TaxYear;
            T1Client.T1237[2] = T1Client.T1[133];
            decimal CPC = 0;
            // Adds column 17 of every capital gains row whose B[0] is 14; the total is subtracted
            // from the Schedule 3 amounts on the next line.
            for (int i = 0; i < T1Client.CapGainsTable.GroupCount; i++)
                if (T1Client.CapGainsTable[i].B[0] == 14)
                    CPC = CPC + T1Client.CapGainsTable[i].R[17];
            T1Client.T1237[3] = T1Client.Schedule3.NCSum(2, 11, 21) - CDollar(CPC);
            T1Client.T1237[4] = T1Client.T2017.NCSum(6, 12);
            T1Client.T1237[5] = T1Client.T1237.Sum(3, 4);
            T1Client.T1237[6] = 50;
            // Half of the combined gains: for example, 40,000 in [5] gives 20,000 in [7].
            T1Client.T1237[7] = CDollar(T1Client.T1237[5] * T1Client.T1237[6] / 100);
            // The same CFindPos of Schedule3[100] is written to both T1237[8] and T1237[11].
            StructUtil.AssignValues(new[] { StructUtil.ValueRef(T1Client.T1237, 8), StructUtil.ValueRef(T1Client.T1237, 11) }, CFindPos(T1Client.Schedule3[100]));
            T1Client.T1237[9] = T1Client.T1237.Sum(7, 8);
            T1Client.T1237[10] = CFindPos(T1Client.T1[33]);
            T1Client.T1237[12] = T1Client.T1237.Sum(10, 11);
            T1Client.T1237[13] = CFindPos(T1Client.T1[128]);
            // T1237[14] is not floored, so [15] takes the smaller of [9] and a value that can be
            // negative, and [17] can go negative too.
            T1Client.T1237[14] = T1Client.T1237[12] - T1Client.T1237[13];
            T1Client.T1237[15] = CFindMin(T1Client.T1237[9], T1Client.T1237[14]);
            T1Client.T1237[16] = T1Client.T1[129];
            T1Client.T1237[17] = T1Client.T1237[15] - T1Client.T1237[16];
            // The reduced income [18] is computed only when [17] is positive, T1Info.B[11] equals
            // the SK value and T1Info.B[28] is 0. Otherwise [18] is 0, which forces [24] and [26]
            // to 0 and the method to return false.
            if (T1Client.T1237[17] > 0 && T1Client.T1Info.B[11] == (int)Province.SK && T1Client.T1Info.B[28] == 0)
                T1Client.T1237[18] = CFindPos(T1Client.T1237[2] - T1Client.T1237[17]);
            else
                T1Client.T1237[18] = 0;
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.T1237[18], T1Client.T1237TONI, TaxConstants.SKTaxIncomeThreshold, TaxConstants.SKTaxTaxOnIncomeThreshold, TaxConstants.SKTaxRates);
            T1Client.T1237[19] = T1Client.T1237TONI.SumSlips(6);
            T1Client.T1237[20] = CFindPos(T1Client.T1237[17]);
            // The amount removed from income in [20] is taxed at the first SK rate, and [23] adds
            // this to the bracket tax on the reduced income.
            T1Client.T1237[21] = TaxConstants.SKTaxRates[0];
            T1Client.T1237[22] = CDollar(T1Client.T1237[20] * T1Client.T1237[21] / 100);
            T1Client.T1237[23] = T1Client.T1237.NCSum(19, 22);
            // The ordinary tax compared against is taken from the table matching the jurisdiction
            // mode.
            if (T1Client.T1237[18] > 0)
                if (MultipleJurisdictions)
                    T1Client.T1237[24] = T1Client.SK428MJ[1];
                else
                    T1Client.T1237[24] = T1Client.SK428[38];
            else
                T1Client.T1237[24] = 0;
            T1Client.T1237[25] = T1Client.T1237[23];
            // The credit is ordinary tax less alternative tax, floored by CFindPos. For example,
            // 10,000 and 8,500 give 1,500 and a true result.
            T1Client.T1237[26] = CFindPos(T1Client.T1237[24] - T1Client.T1237[25]);
            if (T1Client.T1237[26] > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Computes SK bracket tax, subtracts the T1237 credit, and adds split income tax.
        /// SK428[38] and SK428MJ[1] must be set before the credit routine runs, which is why they
        /// come first here.
        /// </summary>
        public static void CalcSKTax1(T12012Client T1Client, bool MultipleJurisdictions)
        {
            T1Client.SK428[1] = T1Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.SK428[1], T1Client.SK428Toni, TaxConstants.SKTaxIncomeThreshold, TaxConstants.SKTaxTaxOnIncomeThreshold, TaxConstants.SKTaxRates);
            T1Client.SK428[38] = T1Client.SK428Toni.SumSlips(6);
            if (MultipleJurisdictions)
                CalcSK428MJTaxOnTaxableIncome(T1Client, Province.SK);
            if (T1Client.T1.B[6] == 3 && T1Client.T1Info.B[28] == 0)
            {
                // Convert.ToByte stores the boolean result as 1 or 0 in T1237.B[0], while the
                // amount itself comes from T1237[26].
                T1Client.T1237.B[0] = System.Convert.ToByte(CalcSKFarmAndSmallBusinessCapitalGainsTaxCredit(T1Client, MultipleJurisdictions));
                T1Client.SK428[2] = T1Client.T1237[26];
            }
            else
            {
                T1Client.SK428[2] = 0L;
                T1Client.T1237.B[0] = 0;
            }
            T1Client.SK428[3] = CFindPos(T1Client.SK428[38] - T1Client.SK428[2]);
            // Unlike CalcABTax1, split income tax here is computed with no T1.B[6] or T1Info.B[28]
            // gate.
            T1Client.SK428[39] = ProvincialSplitIncomeTax(T1Client, Province.SK, T1Client.T1206RateTable[3].R[0]);
            T1Client.SK428[40] = T1Client.SK428.NCSum(3, 39);
        }

        /// <summary>
        /// Fills T1284 only when T1Info.B[11] equals the SK value and T1Info.B[28] is 0; any other
        /// return clears its reals 0–19 and strings 0, 1, 2 and 4. The entry credit [1] and the
        /// maintenance credit [10] are each picked from four constants by T1284.B[1], and at most
        /// one of them ends up nonzero.
        /// </summary>
        public static void CalcSKT1284(T12012Client T1Client)
        {
            if (T1Client.T1Info.B[11] == (int)Province.SK && T1Client.T1Info.B[28] == 0)
            {
                T1Client.T1284[0] = TaxConstants.TaxYear;
                T1Client.T1284.S[0] = T1Client.T1Calc.S[2];
                T1Client.T1284.S[4] = T1Client.T1Calc.S[2];
                T1Client.T1284.S[1] = T1Client.T1Info.S[1];
                T1Client.T1284.S[2] = T1Client.T1Calc.S[4];
                T1Client.T1284[19] = T1Client.T1Info[7];
                // Each of the four loops runs Index 0 to 3 and copies four constants, filling
                // cells 2–5, 6–9, 11–14 and 15–18 in turn.
                for (int Index = 0, loopTo = 5 - 2; Index <= loopTo; Index++)
                    T1Client.T1284[Index + 2] = TaxConstants.T1284SaskToolsG1EntryToolAllowance[Index];
                for (int Index = 0, loopTo1 = 9 - 6; Index <= loopTo1; Index++)
                    T1Client.T1284[Index + 6] = TaxConstants.T1284SaskToolsG1EntryCredit[Index];
                for (int Index = 0, loopTo2 = 14 - 11; Index <= loopTo2; Index++)
                    T1Client.T1284[Index + 11] = TaxConstants.T1284SaskToolsG1MaintenanceAmount[Index];
                for (int Index = 0, loopTo3 = 18 - 15; Index <= loopTo3; Index++)
                    T1Client.T1284[Index + 15] = TaxConstants.T1284SaskToolsG1MaintenanceCredit[Index];
                // The entry credit needs flags B[8], B[9], B[10] and B[2]–B[5] all set to 1. B[1]
                // then picks one of cells 6–9; for example, B[1] = 3 copies T1284[8]. Any other
                // B[1] value gives 0.
                if (T1Client.T1284.B[8] == 1 && T1Client.T1284.B[9] == 1 && T1Client.T1284.B[10] == 1)
                {
                    if (T1Client.T1284.B[2] == 1 && T1Client.T1284.B[3] == 1 && T1Client.T1284.B[4] == 1 && T1Client.T1284.B[5] == 1)
                        switch (T1Client.T1284.B[1])
                        {
                            case 1:
                                {
                                    T1Client.T1284[1] = T1Client.T1284[6];
                                    break;
                                }

                            case 2:
                                {
                                    T1Client.T1284[1] = T1Client.T1284[7];
                                    break;
                                }

                            case 3:
                                {
                                    T1Client.T1284[1] = T1Client.T1284[8];
                                    break;
                                }

                            case 4:
                                {
                                    T1Client.T1284[1] = T1Client.T1284[9];
                                    break;
                                }

                            default:
                                {
                                    T1Client.T1284[1] = 0;
                                    break;
                                }
                        }
                    else
                        T1Client.T1284[1] = 0;
                }
                else
                    T1Client.T1284[1] = 0;

                // The maintenance credit is only considered when the entry credit [1] came out 0
                // and B[6] and B[7] are 1. B[1] then picks one of cells 15–18 in the same way as
                // above.
                if (T1Client.T1284.B[8] == 1 && T1Client.T1284.B[9] == 1)
                {
                    if (T1Client.T1284[1] == 0 && T1Client.T1284.B[6] == 1 && T1Client.T1284.B[7] == 1)
                        switch (T1Client.T1284.B[1])
                        {
                            case 1:
                                {
                                    T1Client.T1284[10] = T1Client.T1284[15];
                                    break;
                                }

                            case 2:
                                {
                                    T1Client.T1284[10] = T1Client.T1284[16];
                                    break;
                                }

                            case 3:
                                {
                                    T1Client.T1284[10] = T1Client.T1284[17];
                                    break;
                                }

                            case 4:
                                {
                                    T1Client.T1284[10] = T1Client.T1284[18];
                                    break;
                                }

                            default:
                                {
                                    T1Client.T1284[10] = 0;
                                    break;
                                }
                        }
                    else
                        T1Client.T1284[10] = 0;
                }
                else
                    T1Client.T1284.ClearReals(new[] { 1, 10 });
            }
            else
            {
                // Clearing every real and these strings keeps nothing from an earlier calculation
                // on a return that no longer qualifies.
                T1Client.T1284.ClearReals(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 });
                T1Client.T1284.ClearStrings(new[] { 0, 1, 2, 4 });
            }
        }

    #endregion
    #endregion
}
}
