namespace Intuit.Tax.Canada.T12012.Client
{
    using ProFileTL.Client;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Province;

    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client,
        ProFileTL.Client.IGPClient,
        ProFileTL.Client.IGPClientTaxConstants,
        ProFileTL.Client.IGPClient4,
        ProFileTL.Client.IGPClient2,
        ProFileTL.Client.IClientT1013Batch,
        ProFileTL.Client.IGPClientTP1XMLBuilder,
        ProFileTL.Client.IOnlineChanges

    {
        public static void CalcYT432Part1(T12012Client T1Client)
        {
            // Slot 0 is never chosen, because the code is only taken when B[1] is greater than
            // zero. GetUpperBound(0) is 11, so valid selectors run from 1 to 11.
            int[] list = { 0, 11002, 11006, 11007, 11009, 11011, 11012, 11013, 11010, 11003, 11004, 11001 };

            // Tax on federal base amount
            if (T1Client.YT432.B[1] > 0 && T1Client.YT432.B[1] <= list.GetUpperBound(0))
                StructUtil.Assign2Strings(T1Client.YT432, 0, T1Client.T1, 13, list[T1Client.YT432.B[1]].ToString(),
                    0);
            else
                StructUtil.Assign2Strings(T1Client.YT432, 0, T1Client.T1, 13, "", 0);

            // Calculation
            if (T1Client.YT432.B[1] > 0)
                T1Client.YT432[0] = T1Client.Schedule1[18];
            else
                T1Client.YT432[0] = 0;
            // The selector set here must stay in step with the rate split: only selectors 8 to 11
            // get the lower rate.
            if (IsByteInArray(T1Client.YT432.B[1], new byte[] { 8, 9, 10, 11 }))
                T1Client.YT432[1] = 75;
            else
                T1Client.YT432[1] = 95;
            T1Client.YT432[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.YT432[0] * T1Client.YT432[1] / 100);
        }
        /// <summary>
        /// Turns the Yukon credit total into net territorial tax and the low-income reduction (the
        /// TB section). AMultipleJurisdictions is passed to ProvincialFTC, and when it is true the
        /// T1[313] write is skipped. The credit total at YT428NRTC[47] must already be computed
        /// when this runs. It finishes by calling CalcYT432Part1.
        /// </summary>
        public static void CalcYTTax2(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            //// Yukon tax
            // Schedule 428
            // non-refundable tax credits
            T1Client.YT428[35] = T1Client.YT428NRTC[47];
            // The dividend credit uses two territorial rates, with 0 passed as the last argument.
            T1Client.YT428[39] = CalculateProvincialDividends(T1Client, T1Client.YTCredits, T1Province.YT, TaxConstants.YTDividendTaxCreditRate, TaxConstants.YTDividendTaxCreditRate2, 0.0M);
            T1Client.YT428[40] = T1Client.Schedule1[13];
            T1Client.YT428[41] = TaxConstants.YTOverseasEmploymentTaxCreditRate;
            T1Client.YT428[42] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.YT428[40] * T1Client.YT428[41] / 100);
            T1Client.YT428[43] = T1Client.Schedule1[12];
            T1Client.YT428[44] = TaxConstants.YTMinimumTaxCarryOverRate;
            T1Client.YT428[45] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.YT428[43] * T1Client.YT428[44] / 100);
            T1Client.YT428[46] = T1Client.YT428.NCSum(new int[] { 35, 39, 42, 45 });
            // CFindPos floors the result at zero. Tax of 5000 against credits of 6200 gives 0, not
            // -1200.
            T1Client.YT428[47] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.YT428[34] - T1Client.YT428[46]);

            if (T1Client.T691[122] > 0)
                T1Client.YT428[114] = T1Client.T691[154];
            else
                T1Client.YT428[114] = 0;
            T1Client.YT428[115] = TaxConstants.YTMinimumTaxCarryOverRate;
            T1Client.YT428[48] = Intuit.Tax.ProfileSupport.Util.MathUtil.CSafeDivide(
                T1Client.YT428[114] * T1Client.YT428[115],
                100);
            StructUtil.Assign2Values(T1Client.YT428, 49, T1Client.YT428, 50, T1Client.YT428.Sum(47, 48));

            // Yukon tax payable
            T1Client.YT428[4] = T1Client.YT428[50];
            T1Client.YT428[5] = TaxConstants.YTSurtaxBase;
            T1Client.YT428[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.YT428[4] - T1Client.YT428[5]);
            T1Client.YT428[6] = TaxConstants.YTSurtaxRate;
            T1Client.YT428[7] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.YT428[2] * T1Client.YT428[6] / 100);
            T1Client.YT428[8] = T1Client.YT428.NCSum(new int[] { 7, 50 });
            if (T1Client.T1.B[6] == (byte)T1Province.YT
                && T1Client.T1Info.B[28] == 0)
                T1Client.YT428[9] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[10])[4],
                    T1Client.YT428[8], AMultipleJurisdictions);
            else
                T1Client.YT428[9] = 0;
            T1Client.YT428[10] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.YT428[8] - T1Client.YT428[9]);

            //// TB
            // TB
            T1Client.YT428[116] = T1Client.T1[120] + InitialAdjustNetIncome(T1Client);
            T1Client.YT428[117] = T1Client.T1[19];
            T1Client.YT428[119] = T1Client.T1[135];
            T1Client.YT428[120] = T1Client.YT428[116] + T1Client.YT428[119];
            StructUtil.Assign2Values(T1Client.YT428, 118, T1Client.YT428, 12, T1Client.YT428[120] - T1Client.YT428[117]);
            if (T1Client.YT428[118] < 25000 && (T1Client.T1[120] > T1Client.T1Info[2] || T1Client.T1[120] == T1Client.T1Info[2] && T1Client.ClientNumber == 0) && T1Client.T1.B[6] == (byte)T1Province.YT && T1Client.T1Info.B[28] == 0)
                T1Client.YT428[11] = 300 + InitialAdjustNetIncome(T1Client);
            else
                T1Client.YT428[11] = 0;
            T1Client.YT428[13] = 15000;
            T1Client.YT428[14] = Intuit.Tax.ProfileSupport.Util.MathUtil.FindPos(T1Client.YT428[12] - T1Client.YT428[13]);
            T1Client.YT428[15] = 3;
            T1Client.YT428[16] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.YT428[14] * T1Client.YT428[15] / 100);
            T1Client.YT428[17] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.YT428[11] - T1Client.YT428[16]);
            T1Client.YT428[18] = T1Client.YT428[10];
            T1Client.YT428[19] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.YT428[18] * .8M);
            T1Client.YT428[20] = T1Client.YT428.NCFindMin(new int[] { 17, 19 });
            T1Client.YT428[21] = Intuit.Tax.ProfileSupport.Util.MathUtil.FindPos(
                T1Client.YT428[10] - T1Client.YT428[20]);

            // split-fed-prov
            if (!AMultipleJurisdictions)
            {
                decimal result = ProvincialSplitLine428(T1Client,
                    T1Province.YT,
                    T1Client.YT428[33],
                    ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.YT]).R[1],
                    T1Client.YT428[9],
                    T1Client.YT428[21],
                    100);

                T1Client.T1[313] = result;
            }

            // Calc Yukon TC - Part 1
            CalcYT432Part1(T1Client);
        }
        public static void CalcNTTax1(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.NT428[1] = T1Client.T1[133];
            Intuit.Tax.Canada.T1.Util.T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NT428[1], T1Client.NT428Toni,
                TaxConstants.NTTaxIncomeThreshold, TaxConstants.NTTaxTaxOnIncomeThreshold, TaxConstants.NTTaxRates);
            // Column 6 of the NT428Toni slips holds the per-bracket tax filled by
            // CalcTaxOnTaxableIncome; summing it gives the tax on taxable income.
            T1Client.NT428[70] = T1Client.NT428Toni.SumSlips(6);
            T1Client.NT428[71] = ProvincialSplitIncomeTax(T1Client, T1Province.NT, ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NT]).R[0]);
            T1Client.NT428[72] = T1Client.NT428.Sum(70, 71);
        }
        /// <summary>
        /// Computes NT non-refundable credits for the client alone when T1Spouse is null, or for
        /// both spouses together. Each person's running ceiling (qDividends or rDividends) is
        /// passed by ref through every helper. The helper order therefore matters: each helper sees
        /// what the earlier ones left in the ceiling.
        /// </summary>
        public static void CalcNTNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal m, s;

            TaxConstantsBase taxConstants = TaxConstants;

            // The ceiling starts as NT428[72] grossed up at the first NT rate, via CMulDiv and
            // CDollar. For example, tax of 1000 at a first rate of 10 gives 10000.
            decimal qDividends = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(T1Client.NT428[72], 100, taxConstants.NTTaxRates[0]));

            if (T1Spouse == null)
            {
                // In the single path every spouse argument is null, and the flag passed to the
                // transfer helpers is true; the joint path passes false for the person handled
                // first.
                CalcProvincialNRTCPart1(T1Client, null, T1Client.NT428NRTC, T1Client.NTCredits, TaxConstants.NTAmounts);
                CalcProvincialNRTCPart2(T1Client, null, T1Client.NT428NRTC, T1Client.NTCredits, null, T1Client.NTCreditsTable, T1Client.NTCreditsTable2,
                    T1Client.NTCreditsAllowableAmount, null, null, null, null, false, false,
                    ref qDividends, TaxConstants.NTAmounts, TaxConstants.NTTaxRates, false, T1Province.NT,
                    T1Client.T1Info.B[11] == (byte)T1Province.NT);
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.NT428NRTC, T1Client.NTCreditsDisabilityTransferTable, T1Client.NTCreditsTuitionEducationTable, null,
                    taxConstants.NTAmounts, ref qDividends, true, T1Province.NT);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.NT428NRTC, T1Client.NTCreditsTuitionEducationTable, null,
                    taxConstants.NTAmounts, ref qDividends, true);
                CalcProvincialTuitionEducation(T1Client, T1Client.NT428NRTC, T1Client.NTS11, 
                    ref qDividends, taxConstants.NTAmounts, T1Province.NT);

                // Part of the spouse transfer is returned in m rather than written directly, so it
                // can be prorated first.
                m = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NT428NRTC, T1Client.NTS2, T1Client.NTS2A, T1Client.NTCredits, null, null,
                    taxConstants.NTAmounts, ref qDividends, T1Province.NT);
                // m is prorated by T1Calc[3] over DaysInYear, then written both to NT428NRTC at
                // index TPF1YStringLengthMax and to NTS2[8]. For example, m = 3650, T1Calc[3] = 73
                // and 365 days gives 730.
                StructUtil.Assign2Values(T1Client.NT428NRTC, TPF1YStringLengthMax, T1Client.NTS2, 8, m 
                    * T1Client.T1Calc[3] / TaxConstants.DaysInYear);

                // Runs last, after every transfer and the tuition amounts have been written into
                // NT428NRTC.
                FinishProvincialNRTC(T1Client, T1Client.NT428NRTC, T1Client.NTS11);
            }
            else
            {
                // The spouse's own ceiling is built the same way, from the spouse's NT428[72].
                decimal rDividends = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                    Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(T1Spouse.NT428[72], 100, taxConstants.NTTaxRates[0]));

                // Part1 runs for both spouses before either Part2 call. Each Part2 call receives
                // the other spouse's NRTC and credit groups, which Part1 has then already filled
                // for both.
                CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NT428NRTC, T1Client.NTCredits, taxConstants.NTAmounts);
                CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NT428NRTC, T1Spouse.NTCredits, taxConstants.NTAmounts);

                CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NT428NRTC, T1Client.NTCredits, null, T1Client.NTCreditsTable, T1Client.NTCreditsTable2,
                    T1Client.NTCreditsAllowableAmount, T1Spouse.NT428NRTC, T1Spouse.NTCredits, T1Spouse.NTCreditsTable, T1Spouse.NTCreditsTable2, false,
                    false, ref qDividends, taxConstants.NTAmounts, taxConstants.NTTaxRates, false, T1Province.NT,
                    T1Client.T1Info.B[11] == (byte)T1Province.NT);
                // Mirror of the client call with roles swapped. The argument after the tax rates
                // is true here and false for the client.
                CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NT428NRTC, T1Spouse.NTCredits, null, T1Spouse.NTCreditsTable, T1Spouse.NTCreditsTable2,
                    T1Spouse.NTCreditsAllowableAmount, T1Client.NT428NRTC, T1Client.NTCredits, T1Client.NTCreditsTable, T1Client.NTCreditsTable2,
                    false, false, ref rDividends, taxConstants.NTAmounts, taxConstants.NTTaxRates, true, T1Province.NT,
                    T1Spouse.T1Info.B[11] == (byte)T1Province.NT);
                CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.NT428NRTC, T1Client.NTCreditsDisabilityTransferTable, T1Client.NTCreditsTuitionEducationTable,
                    T1Spouse.NTCreditsDisabilityTransferTable, taxConstants.NTAmounts, ref qDividends, false, T1Province.NT);
                CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.NT428NRTC, T1Spouse.NTCreditsDisabilityTransferTable, T1Spouse.NTCreditsTuitionEducationTable,
                    T1Client.NTCreditsDisabilityTransferTable, taxConstants.NTAmounts, ref rDividends, true, T1Province.NT);
                // The spouse with the larger remaining ceiling handles tuition transfers first,
                // with the flag false; the other goes second with true. Equal ceilings favour the
                // client.
                if (qDividends >= rDividends)
                {
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NT428NRTC, T1Client.NTCreditsTuitionEducationTable, T1Spouse.NTCreditsTuitionEducationTable,
                        taxConstants.NTAmounts, ref qDividends, false);
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NT428NRTC, T1Spouse.NTCreditsTuitionEducationTable, T1Client.NTCreditsTuitionEducationTable,
                        taxConstants.NTAmounts, ref rDividends, true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NT428NRTC, T1Spouse.NTCreditsTuitionEducationTable, T1Client.NTCreditsTuitionEducationTable,
                        taxConstants.NTAmounts, ref rDividends, false);
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NT428NRTC, T1Client.NTCreditsTuitionEducationTable, T1Spouse.NTCreditsTuitionEducationTable,
                        taxConstants.NTAmounts, ref qDividends, true);
                }
                CalcProvincialTuitionEducation(T1Client, T1Client.NT428NRTC, T1Client.NTS11, ref qDividends, taxConstants.NTAmounts, T1Province.NT);
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NT428NRTC, T1Spouse.NTS11, ref rDividends, taxConstants.NTAmounts, T1Province.NT);

                // Each spouse's transfer amount is computed against the other's NRTC and NTS11
                // groups. Only one of the two is kept below.
                m = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NT428NRTC, T1Client.NTS2, T1Client.NTS2A, T1Client.NTCredits, T1Spouse.NT428NRTC,
                    T1Spouse.NTS11, taxConstants.NTAmounts, ref qDividends, T1Province.NT);
                s = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NT428NRTC, T1Spouse.NTS2, T1Spouse.NTS2A, T1Spouse.NTCredits, T1Client.NT428NRTC,
                    T1Client.NTS11, taxConstants.NTAmounts, ref rDividends, T1Province.NT);
                // Only one spouse keeps a transfer amount: the larger of m and s wins. On a tie,
                // the spouse with the smaller Schedule2[13] keeps it, and after that, client
                // number 0. For example, m = s = 500 with client Schedule2[13] = 100 and spouse
                // 200 gives s = 0, so the client keeps 500.
                if (m > s)
                    s = 0;
                else if (m < s)
                    m = 0;
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                    s = 0;
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                    m = 0;
                else if (T1Client.ClientNumber == 0)
                    s = 0;
                else
                    m = 0;
                // Both spouses are written even when zeroed, so the losing spouse's line is
                // cleared rather than left from an earlier run.
                StructUtil.Assign2Values(T1Client.NT428NRTC, TPF1YStringLengthMax, T1Client.NTS2, 8, m 
                    * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                StructUtil.Assign2Values(T1Spouse.NT428NRTC, TPF1YStringLengthMax, T1Spouse.NTS2, 8, s 
                    * T1Spouse.T1Calc[3] / TaxConstants.DaysInYear);

                FinishProvincialNRTC(T1Client, T1Client.NT428NRTC, T1Client.NTS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.NT428NRTC, T1Spouse.NTS11);
            }
        }
        public static void CalcNTTax2(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.NT428[73] = T1Client.NT428NRTC[47];
            T1Client.NT428[77] = CalculateProvincialDividends(T1Client, T1Client.NTCredits, T1Province.NT, TaxConstants.NTDividendTaxCreditRate, 
                TaxConstants.NTDividendTaxCreditRate2, 0.0M);
            T1Client.NT428[78] = T1Client.Schedule1[13];
            T1Client.NT428[79] = TaxConstants.NTOverseasEmploymentTaxCreditRate;
            T1Client.NT428[80] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.NT428[78] * T1Client.NT428[79] / 100);
            T1Client.NT428[81] = T1Client.Schedule1[12];
            T1Client.NT428[82] = TaxConstants.NTMinimumTaxCarryOverRate;
            T1Client.NT428[83] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                T1Client.NT428[81] * T1Client.NT428[82] / 100);
            T1Client.NT428[84] = T1Client.NT428.NCSum(new int[] { 73, 77, 80, 83 });
            // Net tax before minimum tax, floored at zero.
            T1Client.NT428[85] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.NT428[72] - T1Client.NT428[84]);
            if (T1Client.T691[122] > 0)
                T1Client.NT428[114] = T1Client.T691[154];
            else
                T1Client.NT428[114] = 0;
            T1Client.NT428[115] = TaxConstants.NTMinimumTaxCarryOverRate;
            T1Client.NT428[86] = Intuit.Tax.ProfileSupport.Util.MathUtil.CSafeDivide(
                T1Client.NT428[114] * T1Client.NT428[115],
                100);
            T1Client.NT428[87] = T1Client.NT428.Sum(85, 86);
            // Same residency and T1Info.B[28] gate as the Yukon foreign credit, but based on group
            // 11 of T2203Income.
            if (T1Client.T1.B[6] == (byte)T1Province.NT 
                && T1Client.T1Info.B[28] == 0)
                T1Client.NT428[88] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[11])[4],
                    T1Client.NT428[87], AMultipleJurisdictions);
            else
                T1Client.NT428[88] = 0;
            T1Client.NT428[89] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.NT428[87] - T1Client.NT428[88]);

            // Column 19 of the T5013 table is only summed for NT returns; other returns get 0.
            if (T1Client.T1.B[6] == (byte)T1Province.NT)
                T1Client.NT428[90] = SumT5013Table(T1Client, 19);
            else
                T1Client.NT428[90] = 0;

            T1Client.NT428[92] = T1Client.NT428.NCSum(new int[] { 90, 91 });

            T1Client.NT428[93] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.NTCreditsPolitical,
                TaxConstants.NTPoliticalContributions, T1Client.NT428[92], TaxConstants.NTPoliticalFirstLimit,
                0, 500,
                100);
            T1Client.NT428[94] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.NT428[89] - T1Client.NT428[93]);

            T1Client.NT428[134] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(
                T1Client.NT428[94] - Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.NT428[131], TaxConstants.NTRCITCAnnualLimit));

            // split-fed-prov
            if (!AMultipleJurisdictions)
            {
                decimal result = ProvincialSplitLine428(T1Client,
                    T1Province.NT,
                    T1Client.NT428[71],
                    ((TSingleGroup)T1Client.T1206RateTable[12]).R[1],
                    T1Client.NT428[88],
                    T1Client.NT428[134],
                    100);

                T1Client.T1[313] = result;
            }
        }

        /// <summary>
        /// First NU stage: same shape as CalcNTTax1, but it first fills NU428Children. CalcNUNRTC
        /// later counts young children from that table.
        /// </summary>
        public static void CalcNUTax1(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.NU428[1] = T1Client.T1[133];
            PopulateChildrenTable(T1Client, T1Province.NU, T1Client.NU428Children);
            Intuit.Tax.Canada.T1.Util.T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NU428[1], T1Client.NU428Toni,
                TaxConstants.NUTaxIncomeThreshold, TaxConstants.NUTaxTaxOnIncomeThreshold, TaxConstants.NUTaxRates);
            // Tax on taxable income is the sum of column 6 of the NU428Toni bracket slips.
            T1Client.NU428[66] = T1Client.NU428Toni.SumSlips(6);
            T1Client.NU428[67] = ProvincialSplitIncomeTax(T1Client, T1Province.NU, ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NU]).R[0]);
            T1Client.NU428[68] = T1Client.NU428.Sum(66, 67);
        }
        /// <summary>
        /// NU counterpart of CalcNTNRTC with the same ceiling, ordering and tie-break rules. It
        /// adds the young-children amount after dependant tuition transfers and before the tuition
        /// and education amounts.
        /// </summary>
        public static void CalcNUNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal m, s;

            TaxConstantsBase taxConstants = TaxConstants;

            // The NU ceiling comes from NU428[68], grossed up at the first NU rate.
            decimal qDividends = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(T1Client.NU428[68], 100, taxConstants.NUTaxRates[0]));

            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.NU428NRTC, T1Client.NUCredits, taxConstants.NUAmounts);
                CalcProvincialNRTCPart2(T1Client, null, T1Client.NU428NRTC, T1Client.NUCredits, null,
                    T1Client.NUCreditsTable, T1Client.NUCreditsTable2, T1Client.NUCreditsAllowableAmount,
                    null, null, null, null, false, false,
                    ref qDividends, taxConstants.NUAmounts, taxConstants.NUTaxRates, false, T1Province.NU,
                    T1Client.T1Info.B[11] == (byte)T1Province.NU);
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.NU428NRTC, T1Client.NUCreditsDisabilityTransferTable, T1Client.NUCreditsTuitionEducationTable, null,
                    taxConstants.NUAmounts, ref qDividends, true, T1Province.NU);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.NU428NRTC, T1Client.NUCreditsTuitionEducationTable, null,
                    taxConstants.NUAmounts, ref qDividends, true);

                // The count comes from NU428Children and T1Info[6]. In the single path the spouse
                // count is 0, and a Bankrupt.B[1] of 1 is passed as a flag.
                CalcAmountForYoungChildren(T1Client, null,
                    T1Client.NU428NRTC, null,
                    NumberofYoungChildren(T1Client.NU428Children, T1Client.T1Info[6]),
                    0,
                    taxConstants.NUAmounts.AmountForYoungChildren,
                    T1Client.Bankrupt.B[1] == 1, false);

                CalcProvincialTuitionEducation(T1Client, T1Client.NU428NRTC, T1Client.NUS11,
                    ref qDividends, taxConstants.NUAmounts, T1Province.NU);

                m = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NU428NRTC, T1Client.NUS2, T1Client.NUS2A, T1Client.NUCredits, null,
                    null, taxConstants.NUAmounts, ref qDividends, T1Province.NU);
                StructUtil.Assign2Values(T1Client.NU428NRTC, TPF1YStringLengthMax, T1Client.NUS2, 8, m
                    * T1Client.T1Calc[3] / TaxConstants.DaysInYear);

                FinishProvincialNRTC(T1Client, T1Client.NU428NRTC, T1Client.NUS11);
            }
            else
            {
                // The spouse's ceiling uses the spouse's own NU428[68].
                decimal rDividends = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                    Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(T1Spouse.NU428[68], 100, taxConstants.NUTaxRates[0]));

                // Part1 runs for both spouses before either Part2, as in the NT method, because
                // each Part2 call reads the other spouse's groups.
                CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NU428NRTC, T1Client.NUCredits, taxConstants.NUAmounts);
                CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NU428NRTC, T1Spouse.NUCredits, taxConstants.NUAmounts);

                CalcProvincialNRTCPart2(T1Client, T1Spouse,
                    T1Client.NU428NRTC, T1Client.NUCredits,
                    null, T1Client.NUCreditsTable, T1Client.NUCreditsTable2, T1Client.NUCreditsAllowableAmount,
                    T1Spouse.NU428NRTC, T1Spouse.NUCredits,
                    T1Spouse.NUCreditsTable, T1Spouse.NUCreditsTable2,
                    false, false,
                    ref qDividends, taxConstants.NUAmounts,
                    taxConstants.NUTaxRates, false, T1Province.NU,
                    T1Client.T1Info.B[11] == (byte)T1Province.NU);
                CalcProvincialNRTCPart2(T1Spouse, T1Client,
                    T1Spouse.NU428NRTC, T1Spouse.NUCredits,
                    null, T1Spouse.NUCreditsTable, T1Spouse.NUCreditsTable2, T1Spouse.NUCreditsAllowableAmount,
                    T1Client.NU428NRTC, T1Client.NUCredits,
                    T1Client.NUCreditsTable, T1Client.NUCreditsTable2,
                    false, false,
                    ref rDividends, taxConstants.NUAmounts,
                    taxConstants.NUTaxRates, true, T1Province.NU,
                    T1Spouse.T1Info.B[11] == (byte)T1Province.NU);

                CalcDependantDisabilityTransfer(T1Client, T1Spouse,
                    T1Client.NU428NRTC,
                    T1Client.NUCreditsDisabilityTransferTable,
                    T1Client.NUCreditsTuitionEducationTable,
                    T1Spouse.NUCreditsDisabilityTransferTable,
                    taxConstants.NUAmounts, ref qDividends,
                    false, T1Province.NU);
                CalcDependantDisabilityTransfer(T1Spouse, T1Client,
                    T1Spouse.NU428NRTC,
                    T1Spouse.NUCreditsDisabilityTransferTable,
                    T1Spouse.NUCreditsTuitionEducationTable,
                    T1Client.NUCreditsDisabilityTransferTable,
                    taxConstants.NUAmounts, ref rDividends,
                    true, T1Province.NU);

                // The spouse with the larger or equal remaining ceiling handles tuition transfers
                // first; ties favour the client.
                if (qDividends >= rDividends)
                {
                    CalcDependantTuitionTransfer(T1Client, T1Spouse,
                        T1Client.NU428NRTC,
                        T1Client.NUCreditsTuitionEducationTable,
                        T1Spouse.NUCreditsTuitionEducationTable,
                        taxConstants.NUAmounts,
                        ref qDividends, false);
                    CalcDependantTuitionTransfer(T1Spouse, T1Client,
                        T1Spouse.NU428NRTC,
                        T1Spouse.NUCreditsTuitionEducationTable,
                        T1Client.NUCreditsTuitionEducationTable,
                        taxConstants.NUAmounts,
                        ref rDividends, true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse, T1Client,
                        T1Spouse.NU428NRTC,
                        T1Spouse.NUCreditsTuitionEducationTable,
                        T1Client.NUCreditsTuitionEducationTable,
                        taxConstants.NUAmounts,
                        ref rDividends, false);
                    CalcDependantTuitionTransfer(T1Client, T1Spouse,
                        T1Client.NU428NRTC,
                        T1Client.NUCreditsTuitionEducationTable,
                        T1Spouse.NUCreditsTuitionEducationTable,
                        taxConstants.NUAmounts,
                        ref qDividends, true);
                }

                // Both spouses' child counts and bankruptcy flags go into one call, so the
                // young-children amount is settled jointly rather than per person.
                CalcAmountForYoungChildren(T1Client, T1Spouse,
                    T1Client.NU428NRTC, T1Spouse.NU428NRTC,
                    NumberofYoungChildren(T1Client.NU428Children, T1Client.T1Info[6]),
                    NumberofYoungChildren(T1Spouse.NU428Children, T1Spouse.T1Info[6]),
                    taxConstants.NUAmounts.AmountForYoungChildren,
                    T1Client.Bankrupt.B[1] == 1, T1Spouse.Bankrupt.B[1] == 1);

                CalcProvincialTuitionEducation(T1Client, T1Client.NU428NRTC, T1Client.NUS11, 
                    ref qDividends, taxConstants.NUAmounts, T1Province.NU);
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NU428NRTC, T1Spouse.NUS11, 
                    ref rDividends, taxConstants.NUAmounts, T1Province.NU);

                m = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NU428NRTC, T1Client.NUS2, T1Client.NUS2A, T1Client.NUCredits, T1Spouse.NU428NRTC,
                    T1Spouse.NUS11, taxConstants.NUAmounts, ref qDividends, T1Province.NU);
                s = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NU428NRTC, T1Spouse.NUS2, T1Spouse.NUS2A, T1Spouse.NUCredits, T1Client.NU428NRTC,
                    T1Client.NUS11, taxConstants.NUAmounts, ref rDividends, T1Province.NU);
                // Same winner rule as the NT method: the larger amount wins, then the smaller
                // Schedule2[13], then client number 0; the other is set to zero.
                if (m > s)
                    s = 0;
                else if (m < s)
                    m = 0;
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                    s = 0;
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                    m = 0;
                else if (T1Client.ClientNumber == 0)
                    s = 0;
                else
                    m = 0;
                // Both spouses' transfers are prorated by their own T1Calc[3] over DaysInYear,
                // then written to NU428NRTC and NUS2[8].
                StructUtil.Assign2Values(T1Client.NU428NRTC, TPF1YStringLengthMax, T1Client.NUS2, 8, m
                    * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                StructUtil.Assign2Values(T1Spouse.NU428NRTC, TPF1YStringLengthMax, T1Spouse.NUS2, 8, s
                    * T1Spouse.T1Calc[3] / TaxConstants.DaysInYear);

                // Totals are finished for both spouses only after the transfer winner has been
                // written.
                FinishProvincialNRTC(T1Client, T1Client.NU428NRTC, T1Client.NUS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.NU428NRTC, T1Spouse.NUS11);
            }
        }
    }
}
