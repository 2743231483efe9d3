/*
 * Computes the MB portion of a T12011Client return. CalcMBNRTC works out non-refundable credits
 * for one filer or for a couple. CalcMBTax2 then walks the MB428 tax lines and fills the T1256,
 * T12561, T1299, T1241 and T1005 forms, whose results feed back into MB428. CalcONTax1 fills the
 * first ON428 lines. In CalcMBNRTC, running amounts pass by ref through shared static helpers, and
 * the method decides which partner keeps the spouse transfer. In CalcMBTax2, each form reads as
 * its cap the MB428 line written just before it, so the order of calls carries the data.
 */
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;


namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client
    {
        #region NRTC
        /// <summary>
        /// Works the credits for the client alone when T1Spouse is null, and otherwise for both
        /// partners side by side. TIAClient and TIASpouse go by ref through each helper, so every
        /// call receives what the previous call left in them, and reordering the calls changes each
        /// helper's input. At the end, one partner's spouse-transfer result is zeroed so only one
        /// return keeps it.
        /// </summary>
        public static void CalcMBNRTC(T12011Client T1Client, T12011Client T1Spouse)
        {
            // NonRefundableTaxCredits

            // Save client's BPA prior to calculation so we can use it later
            decimal TIAClient = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.MB428[61], 100, TaxConstants.MBTaxRates[0]));
            decimal TIASpouse = 0;
            // On the single-filer path TIASpouse stays zero; only the couple branch derives it
            // from the spouse's MB428[61].
            if (T1Spouse == null)
            {
                // Every partner-side argument is null here, but the helpers run in the same
                // sequence as in the couple branch, each updating TIAClient for the next.
                CalcProvincialNRTCPart1(T1Client, null, T1Client.MB428NRTC, T1Client.MBCredits, TaxConstants.MBAmounts);
                // The final argument is true only when T1Info.B[11] equals 4. The flag before
                // T1Province.MB is false here, as it is for the client in the couple branch.
                CalcProvincialNRTCPart2(T1Client, null, T1Client.MB428NRTC, T1Client.MBCredits, null, T1Client.MBCreditsTable, T1Client.MBCreditsTable2, T1Client.MBCreditsAllowableAmount, null, null, null, null, false, false, ref TIAClient, TaxConstants.MBAmounts, TaxConstants.MBTaxRates, false, T1Province.MB, T1Client.T1Info.B[11] == 4);
                // Unlike the client call in the couple branch, this call passes true as the flag
                // before T1Province.MB.
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.MB428NRTC, T1Client.MBCreditsDisabilityTransferTable, T1Client.MBCreditsTuitionEducationTable, null, TaxConstants.MBAmounts, ref TIAClient, true, T1Province.MB);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.MB428NRTC, T1Client.MBCreditsTuitionEducationTable, null, TaxConstants.MBAmounts, ref TIAClient, true);
                CalcProvincialTuitionEducation(T1Client, T1Client.MB428NRTC, T1Client.MBS11, ref TIAClient, TaxConstants.MBAmounts, T1Province.MB);
                decimal TIATemp1 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.MB428NRTC, T1Client.MBS2, T1Client.MBS2A, T1Client.MBCredits, null, null, TaxConstants.MBAmounts, ref TIAClient, T1Province.MB);
                // Assign new client BPA
                StructUtil.Assign2Values(T1Client.MB428NRTC, 26, T1Client.MBS2, 8, TIATemp1);

                // Runs only after the BPA fields are written. FinishProvincialNRTC runs last, on
                // the finished MB428NRTC and MBS11.
                CalcMBFamilyTaxBenefit(T1Client, T1Spouse);
                FinishProvincialNRTC(T1Client, T1Client.MB428NRTC, T1Client.MBS11);
            }
            else
            {
                // Derived the same way as TIAClient, from the spouse's MB428[61]. For example,
                // 1080 against a rate of 10.8 gives 1080 × 100 / 10.8 = 10000 before CDollar.
                TIASpouse = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.MB428[61], 100, TaxConstants.MBTaxRates[0]));
                // Part1 runs for both partners before Part2 runs for either, with the roles
                // swapped in the second call, so each Part2 call receives both partners'
                // structures after Part1.
                CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.MB428NRTC, T1Client.MBCredits,
                TaxConstants.MBAmounts);
                CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.MB428NRTC, T1Spouse.MBCredits,
                TaxConstants.MBAmounts);
                // The flag before T1Province.MB is false for the client and true for the spouse,
                // and each call updates only that partner's running amount.
                CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.MB428NRTC, T1Client.MBCredits, null, T1Client.MBCreditsTable,
                T1Client.MBCreditsTable2,
                T1Client.MBCreditsAllowableAmount, T1Spouse.MB428NRTC, T1Spouse.MBCredits,
                T1Spouse.MBCreditsTable, T1Spouse.MBCreditsTable2, false, false,
                ref TIAClient, TaxConstants.MBAmounts, TaxConstants.MBTaxRates, false, T1Province.MB, T1Client.T1Info.B[11] == 4);
                CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.MB428NRTC, T1Spouse.MBCredits, null, T1Spouse.MBCreditsTable,
                T1Spouse.MBCreditsTable2, T1Spouse.MBCreditsAllowableAmount,
                T1Client.MB428NRTC, T1Client.MBCredits, T1Client.MBCreditsTable,
                T1Client.MBCreditsTable2,
                false, false, ref TIASpouse, TaxConstants.MBAmounts, TaxConstants.MBTaxRates, true, T1Province.MB, T1Spouse.T1Info.B[11] == 4);
                // Same pattern as Part2: the client call passes false and the spouse call passes
                // true, each against its own running amount.
                CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.MB428NRTC,
                T1Client.MBCreditsDisabilityTransferTable,
                T1Client.MBCreditsTuitionEducationTable,
                T1Spouse.MBCreditsDisabilityTransferTable, TaxConstants.MBAmounts, ref TIAClient, false, T1Province.MB);
                CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.MB428NRTC,
                T1Spouse.MBCreditsDisabilityTransferTable,
                T1Spouse.MBCreditsTuitionEducationTable, T1Client.MBCreditsDisabilityTransferTable,
                TaxConstants.MBAmounts, ref TIASpouse, true, T1Province.MB);

                //Assign Tution to Most Needy
                if (TIAClient >= TIASpouse)
                {
                    // The partner whose running amount is larger or equal goes first with flag
                    // false, and the other follows with true; ties favour the client. For example,
                    // TIAClient 5000 and TIASpouse 8000 take the else branch, so the spouse goes
                    // first.
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.MB428NRTC,
                    T1Client.MBCreditsTuitionEducationTable,
                    T1Spouse.MBCreditsTuitionEducationTable, TaxConstants.MBAmounts,
                    ref TIAClient, false);
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.MB428NRTC,
                    T1Spouse.MBCreditsTuitionEducationTable,
                    T1Client.MBCreditsTuitionEducationTable,
                    TaxConstants.MBAmounts, ref TIASpouse, true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.MB428NRTC,
                    T1Spouse.MBCreditsTuitionEducationTable,
                    T1Client.MBCreditsTuitionEducationTable,
                    TaxConstants.MBAmounts, ref TIASpouse, false);
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.MB428NRTC,
                    T1Client.MBCreditsTuitionEducationTable,
                    T1Spouse.MBCreditsTuitionEducationTable,
                    TaxConstants.MBAmounts, ref TIAClient, true);
                }

                // Runs after both tuition transfers, so it receives the running amounts those
                // transfers left.
                CalcProvincialTuitionEducation(T1Client, T1Client.MB428NRTC, T1Client.MBS11,
                 ref TIAClient, TaxConstants.MBAmounts, T1Province.MB);
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.MB428NRTC,
                 T1Spouse.MBS11, ref TIASpouse, TaxConstants.MBAmounts, T1Province.MB);

                // Each call is given the other partner's MB428NRTC and MBS11, so both results are
                // computed the same way before one is discarded.
                decimal Temp1 = CalcProvincialSpouseTransferAmounts(T1Client,
                 T1Client.MB428NRTC, T1Client.MBS2, T1Client.MBS2A,
                 T1Client.MBCredits, T1Spouse.MB428NRTC, T1Spouse.MBS11,
                 TaxConstants.MBAmounts, ref TIAClient, T1Province.MB);
                decimal Temp2 = CalcProvincialSpouseTransferAmounts(T1Spouse,
                 T1Spouse.MB428NRTC, T1Spouse.MBS2, T1Spouse.MBS2A,
                 T1Spouse.MBCredits, T1Client.MB428NRTC, T1Client.MBS11,
                 TaxConstants.MBAmounts, ref TIASpouse, T1Province.MB);


                // Only one result survives, the larger. On a tie, the partner with the smaller
                // Schedule2[13] keeps it; if that also ties, ClientNumber decides. For example,
                // Temp1 = Temp2 = 1200 with client Schedule2[13] 300 and spouse 500: Temp2 becomes
                // 0 and the client keeps 1200.
                if (Temp1 > Temp2)
                {
                    Temp2 = 0;
                }
                else if (Temp1 < Temp2)
                {
                    Temp1 = 0;
                }
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                {
                    Temp2 = 0;
                }
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                {
                    Temp1 = 0;
                }
                else
                {
                    // Last tie-break: a client with ClientNumber 0 keeps the value; otherwise the
                    // spouse keeps it.
                    if (T1Client.ClientNumber == 0)
                        Temp2 = 0;
                    else
                        Temp1 = 0;
                }

                // Assign new client BPA
                StructUtil.Assign2Values(T1Client.MB428NRTC, 26, T1Client.MBS2,
                 8, Temp1);
                // Written for both partners, so the zeroed side's fields are overwritten with 0
                // rather than keeping an earlier value.
                StructUtil.Assign2Values(T1Spouse.MB428NRTC, 26, T1Spouse.MBS2,
                 8, Temp2);

                // The family benefit and finishing steps run for each partner only after the
                // transfer winner is settled and written.
                CalcMBFamilyTaxBenefit(T1Client, T1Spouse);
                CalcMBFamilyTaxBenefit(T1Spouse, T1Client);
                FinishProvincialNRTC(T1Client, T1Client.MB428NRTC, T1Client.MBS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.MB428NRTC, T1Spouse.MBS11);
            }
        }
        #endregion

        #region MB Schedule/Form
        public static void CalcManitobaT1256(T12011Client T1Client, bool MultipleJurisdiction)
        {
            T1Client.T1256[0] = TaxConstants.TaxYear;

            T1Client.T1256[3] = T1Client.T1256.NCSum(new int[] { 1, 2 });
            T1Client.T1256[4] = MathUtil.CFindMin(T1Client.T1256[3], 9000m);

            if (MultipleJurisdiction)
                T1Client.T1256[5] = T1Client.MB428MJ[58];
            else
                T1Client.T1256[5] = T1Client.MB428[107];

            T1Client.T1256[6] = MathUtil.CFindMin(T1Client.T1256[4], T1Client.T1256[5]);
            T1Client.T1256[7] = T1Client.T1256[3];
            T1Client.T1256[8] = T1Client.T1256[6];
            T1Client.T1256[9] = MathUtil.CFindPos(T1Client.T1256[7] - T1Client.T1256[8]);
            T1Client.T1256[14] = T1Client.T1256.NCSum(new int[] { 10, 13, 50 });
            T1Client.T1256[11] = MathUtil.CFindPos(T1Client.T1256[9] - T1Client.T1256[14]);
            T1Client.T1256[12] = T1Client.T1Info[7];
        }

        public static void CalcManitobaT1241(T12011Client T1Client, bool MultiJurisdiction)
        {
            T1Client.T1241[0] = TaxConstants.TaxYear;

            T1Client.T1241[1] = MathUtil.CFindPos(T1Client.T101Summary[14]) + SumT5013Table(T1Client, 43);
            T1Client.T1241[2] = TaxConstants.MBFlowThroughMiningExpendituresRate;
            T1Client.T1241[3] = MathUtil.CDollar(T1Client.T1241[1] * T1Client.T1241[2] / 100);

            if (MultiJurisdiction)
                T1Client.T1241[5] = T1Client.MB428MJ[137];
            else
                T1Client.T1241[5] = T1Client.MB428[169];

            T1Client.T1241[12] = T1Client.T1241.NCSum(new int[] { 11, 3 });
            T1Client.T1241[7] = T1Client.T1241[12];
            T1Client.T1241[13] = MathUtil.CFindMin(T1Client.T1241[12], T1Client.T1241[5]);
            T1Client.T1241[6] = T1Client.T1241[13];
            T1Client.T1241[8] = T1Client.T1241[6];
            T1Client.T1241[10] = T1Client.T1Info[7];
            T1Client.T1241[9] = MathUtil.CFindPos(T1Client.T1241[7] - T1Client.T1241[8]);
        }

        public static void CalcManitobaT12561(T12011Client T1Client, bool MultipleJurisdiction)
        {
            T1Client.T12561[0] = TaxConstants.TaxYear;

            if (MultipleJurisdiction)
                T1Client.T12561[2] = T1Client.MB428MJ[60];
            else
                T1Client.T12561[2] = T1Client.MB428[58];

            T1Client.T12561[9] = T1Client.T12561.NCSum(new int[] { 8, 1 });
            T1Client.T12561[10] = MathUtil.CFindMin(T1Client.T12561[9], TaxConstants.MBCommunityEmterpriseInvestmentTacCredit);
            T1Client.T12561[3] = MathUtil.CFindMinList(new decimal[] { T1Client.T12561[10], T1Client.T12561[2], TaxConstants.MBCommunityEmterpriseInvestmentTacCredit });

            if (T1Client.T12561[9] > T1Client.T12561[3])
            {
                T1Client.T12561[4] = T1Client.T12561[9];
                T1Client.T12561[5] = T1Client.T12561[3];
                T1Client.T12561[6] = MathUtil.CFindPos(T1Client.T12561[4] - T1Client.T12561[5]);
            }
            else
                T1Client.T12561.ClearReals(new int[] { 4, 5, 6 });
        }

        public static void CalcManitobaT1299(T12011Client T1Client, bool MultipleJurisdiction)
        {
            T1Client.T1299[0] = TaxConstants.TaxYear;
            // S[0] joins T1Info.S[3] and S[4] with a single space between them.
            T1Client.T1299.S[0] = string.Format("{0} {1}", T1Client.T1Info.S[3], T1Client.T1Info.S[4]);
            T1Client.T1299.S[1] = T1Client.T1Info.S[1];
            T1Client.T1299.S[2] = T1Client.T1Info.S[7];
            T1Client.T1299[3] = TaxConstants.MBBookPublishingLabourCost;
            T1Client.T1299[4] = MathUtil.CSafeDivide(T1Client.T1299[2] * T1Client.T1299[3], 100);
            T1Client.T1299[5] = T1Client.T1299.NCSum(new int[] { 1, 4 });
            T1Client.T1299[8] = T1Client.T1299[5];
            T1Client.T1299[9] = T1Client.T1299[6];
            T1Client.T1299[11] = T1Client.T1299[7];
            T1Client.T1299[10] = MathUtil.CMulDiv(T1Client.T1299[8], T1Client.T1299[9], T1Client.T1299[11]);
            T1Client.T1299[12] = T1Client.T1299[10];

            T1Client.T1299[14] = T1Client.T1299.NCSum(new int[] { 12, 13 });
            T1Client.T1299[15] = TaxConstants.MBBookPublishingTaxCredit;
            T1Client.T1299[16] = MathUtil.CFindMin(TaxConstants.MBBookPublishingMax, MathUtil.CSafeDivide(T1Client.T1299[14] * T1Client.T1299[15], 100));
            T1Client.T1299[18] = TaxConstants.MBBookPublishingRate;
            T1Client.T1299[19] = MathUtil.CSafeDivide(T1Client.T1299[17] * T1Client.T1299[18], 100);
            T1Client.T1299[51] = TaxConstants.MBBookPublishingRate2;
            T1Client.T1299[52] = MathUtil.CSafeDivide(T1Client.T1299[50] * T1Client.T1299[51], 100);
            T1Client.T1299[53] = T1Client.T1299.NCSum(new int[] { 19, 52 });
            T1Client.T1299[20] = T1Client.T1299.NCSum(new int[] { 16, 53 });
        }

        public static void CalcManitobaT1005(T12011Client T1Client, bool MultiJurisdiction)
        {
            T1Client.T1005[9] = T1Client.T1Info[7];
            //Tax Year
            if (T1Client.T1005[11] > 0)
            {
                string x = TaxConstants.TaxYear.ToString();
                T1Client.T1005.S[1] = x.Substring(2, 2);
            }
            else
                T1Client.T1005.S[1] = "  ";

            T1Client.T1005[1] = TaxConstants.MBT1005TuitionRate1;
            T1Client.T1005[26] = TaxConstants.MBT1005TuitionRate2;
            T1Client.T1005[20] = T1Client.T1005[14] + T1Client.T1005[11];
            T1Client.T1005[5] = MathUtil.CFindMin(MathUtil.CMulDiv(T1Client.T1005[20], T1Client.T1005[26], 100), 2500);
            T1Client.T1005[8] = T1Client.T1005[20];
            T1Client.T1005[2] = MathUtil.CFindMin(MathUtil.CMulDiv(T1Client.T1005[8], T1Client.T1005[1], 100), 25000);
            T1Client.T1005[25] = T1Client.T1005[27] + T1Client.T1005[10];
            StructUtil.Assign2Values(T1Client.T1005, 23, T1Client.T1005, 16, MathUtil.CFindPos(T1Client.T1005[2] - T1Client.T1005[25]));

            if (MultiJurisdiction)
                T1Client.T1005[6] = T1Client.MB428MJ[63];
            else
                T1Client.T1005[6] = T1Client.MB428[121];

            if (T1Client.T1.B[6] == (int)T1Province.MB && T1Client.T1Info[6] == 0)
            {
                if (T1Client.T1Info[4] != 0)
                    StructUtil.Assign2Values(T1Client.T1005, 7, T1Client.T1005, 17, MathUtil.CFindMinList(new decimal[] { T1Client.T1005[23], T1Client.T1005[6] }));
                else
                    StructUtil.Assign2Values(T1Client.T1005, 7, T1Client.T1005, 17, MathUtil.CFindMinList(new decimal[] { T1Client.T1005[5], T1Client.T1005[6], T1Client.T1005[23] }));
            }
            else
                StructUtil.Assign2Values(T1Client.T1005, 7, T1Client.T1005, 17, 0);

            T1Client.T1005[18] = MathUtil.CFindPos(T1Client.T1005[16] - T1Client.T1005[17]);
        }
        #endregion

        public static void CalcMBTax2(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            T1Client.MB428[62] = T1Client.MB428NRTC[47];

            // Tax Credit - Overseas
            T1Client.MB428[66] = CalcOverseasTaxCredit(T1Client, T1Province.MB);
            T1Client.MB428[65] = CalculateProvincialDividends(T1Client, T1Client.MBCredits, T1Province.MB, TaxConstants.MBDividendTaxCreditRate, TaxConstants.MBDividendTaxCreditRate2, 0m);

            T1Client.MB428[67] = TaxConstants.MBOverseasEmploymentTaxCreditRate;
            T1Client.MB428[68] = MathUtil.CDollar(T1Client.MB428[66] * (T1Client.MB428[67] / 100));

            T1Client.MB428[69] = T1Client.Schedule1[12];
            T1Client.MB428[70] = TaxConstants.MBMinimumTaxCarryOverRate;
            T1Client.MB428[71] = MathUtil.CDollar(T1Client.MB428[69] * (T1Client.MB428[70] / 100));
            T1Client.MB428[72] = T1Client.MB428.NCSum(new int[] { 62, 65, 68, 71 });
            T1Client.MB428[73] = MathUtil.CFindPos(T1Client.MB428[61] - T1Client.MB428[72]);
            T1Client.MB428[89] = MathUtil.CFindPos(T1Client.MB428[73] - T1Client.MB428[88]);

            if (T1Client.T691[122] > 0)
                T1Client.MB428[114] = MathUtil.CFindPos(T1Client.T691[134] - T1Client.T691[114]);
            else
                T1Client.MB428[114] = 0;
            T1Client.MB428[115] = TaxConstants.MBMinimumTaxCarryOverRate;
            T1Client.MB428[90] = MathUtil.CSafeDivide(T1Client.MB428[114] * T1Client.MB428[115], 100);
            T1Client.MB428[91] = T1Client.MB428.NCSum(new int[] { 73, 90 });

            // The T5013 column 19 total counts only when T1.B[6] equals T1Province.MB.
            if (T1Client.T1.B[6] == (int)T1Province.MB)
                T1Client.MB428[92] = SumT5013Table(T1Client, 19);
            else
                T1Client.MB428[92] = 0;
            T1Client.MB428[94] = MathUtil.CDollar(T1Client.MB428.Sum(92, 93));
            T1Client.MB428[98] = ProvincialPoliticalContributionTaxCredit(
                T1Client, T1Client.MBCreditsPolitical, TaxConstants.MBPoliticalContributions,
                T1Client.MB428[94], TaxConstants.MBPoliticalFirstLimit,
                TaxConstants.MBPoliticalSecondLimit, TaxConstants.MBPoliticalMaximum);
            T1Client.MB428[99] = MathUtil.CFindPos(T1Client.MB428[91] - T1Client.MB428[98]);

            if (T1Client.T1.B[6] == (int)T1Province.MB && T1Client.T1Info.B[28] == 0 &&
                T1Client.T2203[6] == 0)
            {
                decimal Temp1 = MathUtil.CFindMin(T1Client.T5006[28] + 0.15m * T1Client.T5006[23], 750) + MathUtil.CDollar(0.15m * (T1Client.T5006[24] + T1Client.T5006[26]));
                T1Client.T5006[32] = MathUtil.CFindMin(1800, Temp1);
                StructUtil.Assign2Values(T1Client.T5006, 35, T1Client.MB428, 100, MathUtil.CFindMin(T1Client.T5006[32], T1Client.MB428[99]));
                T1Client.T5006[38] = MathUtil.CFindMin(T1Client.T5006[24] * 0.15m, 1800) - MathUtil.FindPos(T1Client.T5006[35] - MathUtil.FindPos(MathUtil.CFindMin(T1Client.T5006[23] * 0.15m + T1Client.T5006[28], 750) + MathUtil.CFindMin(T1Client.T5006[26] * 0.15m, 1800)));
            }

            if (T1Client.T2203[6] == 0)
            { // only calc this if needed
                T1Client.MB428[103] = MathUtil.CFindPos(T1Client.MB428[99] - T1Client.MB428[100]);
                if (T1Client.T1.B[6] == (int)T1Province.MB && T1Client.T1Info.B[28] == 0)
                    T1Client.MB428[104] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[3])[4], T1Client.MB428[103], AMultipleJurisdictions);
                else
                    T1Client.MB428[104] = 0;
                T1Client.MB428[107] = MathUtil.CFindPos(T1Client.MB428[103] - T1Client.MB428[104]);
            }

            // The form routines run as a chain: each reads as its cap the MB428 line written just
            // before it (107 for T1256, 58 for T12561, 169 for T1241, 121 for T1005), and its
            // result is subtracted to produce the next line. Moving any call would give it a stale
            // line.
            if (T1Client.T2203[6] == 0)
            { // only calc this if needed
                CalcManitobaT1256(T1Client, false);
                T1Client.MB428[59] = T1Client.T1256[6];
                T1Client.MB428[58] = MathUtil.CFindPos(T1Client.MB428[107] - T1Client.MB428[59]);

                CalcManitobaT12561(T1Client, false);
                CalcManitobaT1299(T1Client, true);

                T1Client.MB428[168] = T1Client.T12561[3];
                T1Client.MB428[169] = MathUtil.CFindPos(T1Client.MB428[58] - T1Client.MB428[168]);
                CalcManitobaT1241(T1Client, false);
                T1Client.MB428[108] = T1Client.T1241[6];
                T1Client.MB428[121] = MathUtil.CFindPos(T1Client.MB428[169] - T1Client.MB428[108]);

                CalcManitobaT1005(T1Client, false);
                T1Client.MB428[122] = T1Client.T1005[7];
                T1Client.MB428[105] = MathUtil.CFindPos(T1Client.MB428[121] - T1Client.MB428[122]);
            }

            if (!AMultipleJurisdictions)
            {
                T1Client.T1[313] = ProvincialSplitLine428(T1Client, T1Province.MB, T1Client.MB428[60], T1Client.T1206RateTable[4].R[1], T1Client.MB428[104], T1Client.MB428[105], 100);
            }
        }

        public static void CalcONTax1(T12011Client T1Client)
        {
            T1Client.ON428[1] = T1Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.ON428[1], T1Client.ON428Toni, TaxConstants.ONTaxIncomeThreshold, TaxConstants.ONTaxTaxOnIncomeThreshold, TaxConstants.ONTaxRates);
            T1Client.ON428[33] = T1Client.ON428Toni.SumSlips(6);

            if ((T1Client.T1.B[6] == (int)T1Province.ON) && (T1Client.T1Info.B[28] == 0))
                T1Client.ON428[34] = ProvincialSplitIncomeTax(T1Client, T1Province.ON, T1Client.T1206RateTable[5].R[0]);
            else
                T1Client.ON428[34] = 0;

            T1Client.ON428[35] = T1Client.ON428.Sum(33, 34);
        }
    }

}
