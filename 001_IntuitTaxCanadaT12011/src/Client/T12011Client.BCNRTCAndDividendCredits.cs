/*
 * Computes the British Columbia provincial side of the return for a client and, if there is one, a
 * spouse: non-refundable credits, dividend tax credits, the provincial foreign tax credit, minimum
 * tax carry-over and the low-income tax reduction. CalcBCNRTC runs the shared provincial credit
 * helpers in a fixed order and leaves its total in BC428NRTC. CalcBCTax2 then reads that total as
 * BC428[36]. It calls CalculateProvincialDividends, which fills dividend lines and hands off to
 * DividendCalcForProvinces. It also calls CalcOverseasTaxCredit and ProvincialFTC. All state is
 * shared through the form groups on each T12011Client, so each step reads fields that earlier
 * steps wrote.
 */
using System;
using System.Collections;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region Compute

        /// <summary>
        /// Runs the BC non-refundable credit helpers for one person, or for a couple. The running
        /// credit amount is passed by ref so that each helper can draw it down in turn.
        /// </summary>
        public static void CalcBCNRTC(T12011Client T1Client, T12011Client T1Spouse)
        {
            decimal ClientSpouseTransfer, SpouseClientTransfer;
            TaxConstantsBase TaxConstants = T12011Client.TaxConstants;
            // Starts the running amount from BC428[35], scaled by 100 over the first BC tax rate.
            // For example, 506 with a first rate of 5.06 gives 10,000.
            decimal BCNonRefundTaxCredits = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.BC428[35], 100, TaxConstants.BCTaxRates[0]));
            // Without a spouse, each helper gets null for every spouse argument, and the method
            // returns before the couple logic. The single spouse transfer is still written to
            // BC428NRTC and BCS2 field 8 before FinishProvincialNRTC.
            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.BC428NRTC, T1Client.BCCredits, TaxConstants.BCAmounts);
                CalcProvincialNRTCPart2(T1Client, null, T1Client.BC428NRTC, T1Client.BCCredits, null,
                                        T1Client.BCCreditsTable, T1Client.BCCreditsTable2, T1Client.BCCreditsAllowableAmount,
                                        null, null, null, null, false, false, ref BCNonRefundTaxCredits,
                                        TaxConstants.BCAmounts, TaxConstants.BCTaxRates, false, T1Province.BC, T1Client.T1Info[TPQ.B, 11] == 1);
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.BC428NRTC, T1Client.BCCreditsDisabilityTransferTable,
                                                T1Client.BCCreditsTuitionEducationTable, null, TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, true, T1Province.BC);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.BC428NRTC, T1Client.BCCreditsTuitionEducationTable, null, TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, true);
                CalcProvincialTuitionEducation(T1Client, T1Client.BC428NRTC, T1Client.BCS11, ref BCNonRefundTaxCredits, TaxConstants.BCAmounts, T1Province.BC);
                ClientSpouseTransfer = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.BC428NRTC, T1Client.BCS2, T1Client.BCS2A, 
                    T1Client.BCCredits, null, null, TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, T1Province.BC);
                Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1Client.BC428NRTC, TPF1YStringLengthMax, T1Client.BCS2, 8, ClientSpouseTransfer);
                FinishProvincialNRTC(T1Client, T1Client.BC428NRTC, T1Client.BCS11);
                return;
            }
            // The spouse gets a separate running amount, derived from their own BC428[35] in the
            // same way.
            decimal SpouseBCNonRefundTaxCredits = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.BC428[35], 100, TaxConstants.BCTaxRates[0]));
            // Part1 runs for both people before Part2 runs for either. This is because each Part2
            // call reads the other person's BC428NRTC, BCCredits and credit tables.
            CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCredits, TaxConstants.BCAmounts);
            CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCredits, TaxConstants.BCAmounts);
            CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCredits, null,
                                    T1Client.BCCreditsTable, T1Client.BCCreditsTable2, T1Client.BCCreditsAllowableAmount,
                                    T1Spouse.BC428NRTC, T1Spouse.BCCredits, T1Spouse.BCCreditsTable, T1Spouse.BCCreditsTable2, false, false,
                                    ref BCNonRefundTaxCredits, TaxConstants.BCAmounts, TaxConstants.BCTaxRates, false, T1Province.BC, T1Client.T1Info[TPQ.B, 11] == 1);
            // This mirrors the client call with the roles swapped. The only other difference is
            // that the flag after BCTaxRates is true here and false for the client.
            CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCredits, null,
                                    T1Spouse.BCCreditsTable, T1Spouse.BCCreditsTable2, T1Spouse.BCCreditsAllowableAmount,
                                    T1Client.BC428NRTC, T1Client.BCCredits, T1Client.BCCreditsTable, T1Client.BCCreditsTable2, false, false,
                                    ref SpouseBCNonRefundTaxCredits, TaxConstants.BCAmounts, TaxConstants.BCTaxRates, true, T1Province.BC, T1Spouse.T1Info[TPQ.B, 11] == 1);
            // The disability transfer follows the same pattern: the client is called with false
            // and the spouse with true. Each call reads the other person's disability transfer
            // table.
            CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCreditsDisabilityTransferTable, T1Client.BCCreditsTuitionEducationTable,
                T1Spouse.BCCreditsDisabilityTransferTable, TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, false, T1Province.BC);
            CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCreditsDisabilityTransferTable, T1Spouse.BCCreditsTuitionEducationTable,
                T1Client.BCCreditsDisabilityTransferTable, TaxConstants.BCAmounts, ref SpouseBCNonRefundTaxCredits, true, T1Province.BC);

            // Whoever has the larger remaining running amount goes first, with the false flag. A
            // tie goes to the client. For example, client 3,000 and spouse 2,500 means the
            // client's tuition transfer is computed first.
            if (BCNonRefundTaxCredits >= SpouseBCNonRefundTaxCredits)
            {
                CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCreditsTuitionEducationTable, T1Spouse.BCCreditsTuitionEducationTable,
                    TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, false);
                CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCreditsTuitionEducationTable, T1Client.BCCreditsTuitionEducationTable,
                    TaxConstants.BCAmounts, ref SpouseBCNonRefundTaxCredits, true);
            }
            else
            {
                CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCreditsTuitionEducationTable, T1Client.BCCreditsTuitionEducationTable,
                    TaxConstants.BCAmounts, ref SpouseBCNonRefundTaxCredits, false);
                CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCreditsTuitionEducationTable, T1Spouse.BCCreditsTuitionEducationTable,
                    TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, true);
            }
            // Tuition and education are computed separately for each person, each against their
            // own running amount and BCS11.
            CalcProvincialTuitionEducation(T1Client, T1Client.BC428NRTC, T1Client.BCS11, ref BCNonRefundTaxCredits, TaxConstants.BCAmounts, T1Province.BC);
            CalcProvincialTuitionEducation(T1Spouse, T1Spouse.BC428NRTC, T1Spouse.BCS11, ref SpouseBCNonRefundTaxCredits, TaxConstants.BCAmounts, T1Province.BC);
            // Each transfer is computed against the other person's BC428NRTC and BCS11, so both
            // directions exist at this point.
            ClientSpouseTransfer = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.BC428NRTC, T1Client.BCS2, T1Client.BCS2A, T1Client.BCCredits, T1Spouse.BC428NRTC, T1Spouse.BCS11,
                TaxConstants.BCAmounts, ref BCNonRefundTaxCredits, T1Province.BC);
            SpouseClientTransfer = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.BC428NRTC, T1Spouse.BCS2, T1Spouse.BCS2A, T1Spouse.BCCredits, T1Client.BC428NRTC, T1Client.BCS11,
                TaxConstants.BCAmounts, ref SpouseBCNonRefundTaxCredits, T1Province.BC);
            // Only one direction of transfer is kept. The larger transfer wins. On a tie, the
            // person with the lower Schedule2[13] keeps theirs. If that also ties, the client
            // keeps theirs when ClientNumber is 0, and otherwise the spouse does. For example,
            // 1,200 against 800 zeroes the spouse's 800.
            if (ClientSpouseTransfer > SpouseClientTransfer)
            {
                SpouseClientTransfer = 0;
            }
            else if (ClientSpouseTransfer < SpouseClientTransfer)
            {
                ClientSpouseTransfer = 0;
            }
            else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
            {
                SpouseClientTransfer = 0;
            }
            else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
            {
                ClientSpouseTransfer = 0;
            }
            else if (T1Client.ClientNumber == 0)
            {
                SpouseClientTransfer = 0;
            }
            else
            {
                ClientSpouseTransfer = 0;
            }
            // The values are written only after the zeroing, so the discarded direction is stored
            // as 0 before both people are finished.
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1Client.BC428NRTC, TPF1YStringLengthMax, T1Client.BCS2, 8, ClientSpouseTransfer);
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1Spouse.BC428NRTC, TPF1YStringLengthMax, T1Spouse.BCS2, 8, SpouseClientTransfer);
            FinishProvincialNRTC(T1Client, T1Client.BC428NRTC, T1Client.BCS11);
            FinishProvincialNRTC(T1Spouse, T1Spouse.BC428NRTC, T1Spouse.BCS11);
        }

        /// <summary>
        /// Returns T1[28] only when T1Info field 28 is 0 and the province on T1 matches the one
        /// asked for. Otherwise it returns 0.
        /// </summary>
        public static decimal CalcDividendTaxCredit(T12011Client T1Client, T1Province province)
        {
            if ((T1Client.T1Info[TPQ.B, 28] == 0) && (T1Client.T1[TPQ.B, 6] == (int)province))
                return T1Client.T1[28];
            else
                return 0;
        }

        /// <summary>
        /// Uses the same gate as CalcDividendTaxCredit but returns T1[18].
        /// </summary>
        public static decimal CalcEligibleDividendTaxCredit(T12011Client T1Client, T1Province province)
        {
            if ((T1Client.T1Info[TPQ.B, 28] == 0) && (T1Client.T1[TPQ.B, 6] == (int)province))
                return T1Client.T1[18];
            else
                return 0;
        }

        public static void DividendCalcForProvinces(T12011Client T1Client, T1Province AProvince, TSingleGroup ProvCredits)
        {
            ProvCredits.R[82] = MathUtil.CDollar(ProvCredits.R[80] * ProvCredits.R[81] / 100);

            ProvCredits.R[86] = MathUtil.CDollar(ProvCredits.R[84] * ProvCredits.R[85] / 100);
            ProvCredits.R[87] = MathUtil.FindPos(ProvCredits.R[83] - ProvCredits.R[84]);

            ProvCredits.R[89] = MathUtil.CDollar(ProvCredits.R[87] * ProvCredits.R[88] / 100);
            ProvCredits.R[90] = MathUtil.CDollar(ProvCredits.R[82] + ProvCredits.R[86] + ProvCredits.R[89]);
        }

        /// <summary>
        /// Chooses the dividend amounts by province, sets the rate fields, and returns field 90 as
        /// worked out by DividendCalcForProvinces.
        /// </summary>
        public static decimal CalculateProvincialDividends(T12011Client T1Client, TSingleGroup ProvCredits, T1Province AProvince,
                                                           decimal DividendTaxCreditRate, decimal DividendTaxCreditRate2, decimal DividendTaxCreditRate3)
        {
            switch (AProvince)
            {
                case T1Province.AB:
                case T1Province.MB:
                case T1Province.NB:
                case T1Province.NL:
                case T1Province.NS:
                case T1Province.ON:
                case T1Province.PE:
                case T1Province.SK:
                // For these provinces the amounts pass through the residency and province gate, so
                // a return for another province yields zeros.
                case T1Province.BC:
                    {
                        // When T1[18] is 0, only field 80 gets T1[28]. When it is positive, 80 is
                        // 0 and 83 and 84 are filled. When it is negative, all three are 0.
                        if (T1Client.T1[18] == 0)
                            ProvCredits[80] = CalcDividendTaxCredit(T1Client, AProvince);
                        else
                            ProvCredits[80] = 0;
                        if (T1Client.T1[18] > 0)
                        {
                            ProvCredits[83] = CalcDividendTaxCredit(T1Client, AProvince);
                            ProvCredits[84] = CalcEligibleDividendTaxCredit(T1Client, AProvince);
                        }
                        else
                        {
                            ProvCredits[83] = 0;
                            ProvCredits[84] = 0;
                        }
                        break;
                    }
                case T1Province.NT:
                case T1Province.NU:
                // The territories take T1[28] and T1[18] directly, with no residency or province
                // gate.
                case T1Province.YT:
                    {
                        if (T1Client.T1[18] == 0)
                            ProvCredits[80] = T1Client.T1[28];
                        else
                            ProvCredits[80] = 0;
                        if (T1Client.T1[18] > 0)
                        {
                            ProvCredits[83] = T1Client.T1[28];
                            ProvCredits[84] = T1Client.T1[18];
                        }
                        else
                        {
                            ProvCredits[83] = 0;
                            ProvCredits[84] = 0;
                        }
                        break;
                    }
                // Other provinces leave fields 80, 83 and 84 at whatever they already held.
                default:
                    break;
            }

            // Fields 81 and 88 share the second rate, and 85 takes the first. Fields 107 and 113
            // get the third rate, but DividendCalcForProvinces does not read them.
            ProvCredits.R[81] = DividendTaxCreditRate2;
            ProvCredits.R[88] = DividendTaxCreditRate2;
            ProvCredits.R[85] = DividendTaxCreditRate;
            ProvCredits.R[107] = DividendTaxCreditRate3;
            ProvCredits.R[113] = DividendTaxCreditRate3;
            DividendCalcForProvinces(T1Client, AProvince, ProvCredits);
            return ProvCredits[90];
        }

        /// <summary>
        /// Returns Schedule1[13] under the same gate as the dividend credits, and 0 otherwise.
        /// </summary>
        public static decimal CalcOverseasTaxCredit(T12011Client T1Client, T1Province province)
        {
            if ((T1Client.T1Info[TPQ.B, 28] == 0) && (T1Client.T1[TPQ.B, 6] == (int)province))
                return T1Client.Schedule1[13];
            else
                return 0;
        }

        //This function calculates the tax credit with regards to foreign taxes that cannot be claimed on the federal return
        //Oct2015: For multiple jursidictions, the total income of the client will be calculated for Non-Residents instead of using the total income of the client from the T1 PG form.
        public static decimal ProvincialFTC(T12011Client T1Client, decimal ProvincialIncome, decimal ProvincialTax, bool AMultipleJurisdictions)
        {
            int i;
            TSingleGroup T2035; //Statement of Business Activities
            TSingleGroup T2209; // Federal Foreign Tax Credits
            TSingleGroup T1FTC; // Foreign Tax Credit
            decimal TotalIncomeLessExcludedIncome;

            if (AMultipleJurisdictions)
            {
                // The base is ProvincialIncome, less the listed T1 and T1OtherDed lines, floored
                // at zero.
                TotalIncomeLessExcludedIncome = MathUtil.CFindPos(ProvincialIncome - T1Client.T1.NCSum(new int[] { 122, 123, 124, 125, 128, 129 })
                                                - T1Client.T1OtherDed.NCSum(new int[] { 16, 18, 50, 51, 52, 54, 55, 59, 61 }));
            }
            else
            {
                // Without multiple jurisdictions, the base starts from T1[120] plus T1OtherDed[12]
                // instead, with the same lines subtracted.
                TotalIncomeLessExcludedIncome = MathUtil.CFindPos(T1Client.T1[120] + T1Client.T1OtherDed[12] - T1Client.T1.NCSum(new int[] { 122, 123, 124, 125, 128, 129 })
                                                - T1Client.T1OtherDed.NCSum(new int[] { 16, 18, 50, 51, 52, 54, 55, 59, 61 }));
            }

            // Walks every T2036 copy from last to first. It pairs copy i with T2209 copy i and
            // T1FTC copy i, so those collections are expected to have at least as many copies.
            for (i = T1Client.T2036.CopyCount - 1; i >= 0; i--)
            {
                T2035 = T1Client.T2036[i];
                T2209 = T1Client.T2209[i];
                T1FTC = T1Client.T1FTC[i];
                T2035[1] = MathUtil.CFindPos(T1FTC.Sum(75, 78));
                if (T1Client.T691[122] == decimal.Zero || (T1Client.T1[TPQ.B, 6] == (int)T1Province.BC))
                {
                    T2035[2] = T2209[6];
                }
                else
                {
                    T2035[2] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T691[109], T1Client.T691[105], T1Client.T691[107]) * MathUtil.CSafeDivide(T2035[1], T1Client.T691[104]));
                }
                T2035[5] = MathUtil.CFindPos(T2035[1] - T2035[2]);
                T2035[6] = T2209[2];
                T2035[7] = ProvincialTax;

                //Oct2015:If multiple jursidictions, the non-resident client's total income needs to be computed instead of using the Total Income of the Client
                T2035[9] = TotalIncomeLessExcludedIncome;
                T2035[8] = MathUtil.CSDDollar(T2035[6] * T2035[7], T2035[9]);
                if (T1Client.T1[TPQ.B, 6] == (int)T1Province.MB && T1Client.T1Info[TPQ.B, 28] == 0 && T1Client.T691[122] > decimal.Zero)
                {
                    T2035[10] = decimal.Zero;
                    T1FTC[82] = decimal.Zero;
                }
                else
                {
                    // Corresponds to a T1 Field
                    Intuit.Tax.Engine.Util.StructUtil.Assign2Values(
                        T2035, 10,      // where
                        T1FTC, 82,      // to assign
                        T2035.NCFindMin(new int[] { 5, 8 }));           // basic Foreign Tax Credit
                }
                // Direct Provincial Tax Credit - this form section
                T1FTC[83] = T1FTC.NCSum(new int[] { 80, 82 });
                // Limit check - foreign tax credit against dividend tax credit.
                T1FTC.AndOrRF(84, ~(FieldFlags.READONLY | FieldFlags.NLOCALZERO), FieldFlags.None);
                // The READONLY and NLOCALZERO flags on field 84 are cleared just before it is
                // written. It is set to fields 75 to 78 less field 83, floored at zero.
                T1FTC[84] = MathUtil.CFindPos(T1FTC.Sum(75, 78) - T1FTC[83]);
                //  Corresponds to a T1 Field
                T1FTC[93] = T1FTC[90];
                //  Corresponds to a T1 Field to carry forward
                T1FTC[94] = MathUtil.CFindPos(T1FTC.NCSum(new int[] { 64, 79 }) - T1FTC[93]);
            } /* For each foreign tax credit */
            return T1Client.T2036.SumForms(10);
        }

        /// <summary>
        /// Carries the BC428 calculation from the non-refundable credits to net BC tax. CalcBCNRTC
        /// must already have filled BC428NRTC[47].
        /// </summary>
        public static void CalcBCTax2(T12011Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.BC428[36] = T1Client.BC428NRTC[47];

            // A third rate of 0 is passed, so fields 107 and 113 are set to zero.
            T1Client.BC428[40] = CalculateProvincialDividends(T1Client, T1Client.BCCredits, T1Province.BC, TaxConstants.BCDividendTaxCreditRate,
                                                              TaxConstants.BCDividendTaxCreditRate2, 0.0M);

            // This also serves as an excess tax check
            T1Client.BCCredits[39] = MathUtil.CFindPos(T1Client.BC428[33] - T1Client.BC428[36] - T1Client.BC428[40]);
            // BCCredits[42] is Schedule1[7] less Schedule1[120] and Schedule1[11], floored at
            // zero. It is the denominator of the ratio below.
            T1Client.BCCredits[42] = MathUtil.CFindPos(T1Client.Schedule1[7] - T1Client.Schedule1[120] - T1Client.Schedule1[11]);
            T1Client.BCCredits[40] = CalcOverseasTaxCredit(T1Client, T1Province.BC);
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1Client.BCCredits, 41,     // where
                                                    T1Client.BC428, 43,     // to assign
                                                    MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.BCCredits[39], T1Client.BCCredits[42]) * T1Client.BCCredits[40]));

            // No. 12 is minimum carry-forward from previous year
            T1Client.BC428[44] = T1Client.Schedule1[12];
            T1Client.BC428[45] = TaxConstants.BCMinimumTaxCarryOverRate;
            T1Client.BC428[46] = MathUtil.CDollar(T1Client.BC428[44] * (T1Client.BC428[45] / 100M));
            T1Client.BC428[47] = T1Client.BC428[36] + T1Client.BC428.Sum(40, 46, 3);
            T1Client.BC428[48] = MathUtil.CFindPos(T1Client.BC428[35] - T1Client.BC428[47]);
            if (T1Client.T691[122] > decimal.Zero)
            {
                T1Client.BC428[114] = T1Client.T691[154];
            }
            else
            {
                T1Client.BC428.ClearReals(new int[] { 114 });
            }
            T1Client.BC428[115] = TaxConstants.BCMinimumTaxCarryOverRate;
            T1Client.BC428[49] = MathUtil.CSafeDivide(T1Client.BC428[114] * T1Client.BC428[115], 100);
            // BC456 (Forms about Minimum Tax)
            T1Client.BC428[50] = T1Client.BC428.Sum(48, 49);
            //  Foreign tax credit
            //  Check to make sure we're not in a Multiple Jurisdiction situation.
            if ((T1Client.T1[TPQ.B, 6] == (int)T1Province.BC) && (T1Client.T1Info[TPQ.B, 28] == 0))
            {
                T1Client.BC428[51] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[0])[4], T1Client.BC428[48], AMultipleJurisdictions);
            }
            else
            {
                T1Client.BC428[51] = decimal.Zero;
            }
            T1Client.BC428[52] = MathUtil.CFindPos(T1Client.BC428[50] - T1Client.BC428[51]);
            // Note that this is only for the permanent resident, not the multiple jurisdiction situation
            // 'tax reduction'
            if (T1Client.T1[TPQ.B, 6] == (int)T1Province.BC)
            {
                // The reduction is considered when T1Info field 28 is 0, or when it is 1 and
                // NonResident field 3 or 6 is at least 90.
                if ((T1Client.T1Info[TPQ.B, 28] == 0) || ((T1Client.T1Info[TPQ.B, 28] == 1) && ((T1Client.NonResident[3] >= 90) || (T1Client.NonResident[6] >= 90))))
                {
                    // Net income on T1[120] must be under the reduction limit, and the bankrupt
                    // status must not be either principal-resident status.
                    if ((T1Client.T1[120] < TaxConstants.BCTaxReductionLimit) &&
                        (!new ArrayList(new BankruptStatus[] { BankruptStatus.MarriedAsAPrincipleResident, BankruptStatus.UnMarriedAsAPrincipleResident }).Contains((BankruptStatus)T1Client.Bankrupt[TPQ.B, 1])))
                    {
                        // Both reduction amounts are prorated by T1Calc[3] over the days in the
                        // year. With 365 of 365 days, they are the full constants.
                        T1Client.BC428[61] = MathUtil.CDollar(TaxConstants.BCTaxReduction[0] * (T1Client.T1Calc[3]) / TaxConstants.DaysInYear);
                        T1Client.BC428[63] = MathUtil.CDollar(TaxConstants.BCTaxReduction[1] * (T1Client.T1Calc[3]) / TaxConstants.DaysInYear);
                        T1Client.BC428[62] = T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 }) + InitialAdjustNetIncome(T1Client);
                    }
                    else
                    {
                        // Every path that does not qualify clears 61, 62 and 63, so the lines
                        // below work out to a reduction of 0.
                        T1Client.BC428.ClearReals(new int[] { 61, 62, 63 });
                    }
                }
                else
                {

                    T1Client.BC428.ClearReals(new int[] { 61, 62, 63 });
                }

            }
            else
            {
                T1Client.BC428.ClearReals(new int[] { 61, 62, 63 });
            }

            T1Client.BC428[64] = MathUtil.CFindPos(T1Client.BC428[62] - T1Client.BC428[63]);
            T1Client.BC428[65] = TaxConstants.BCTaxReduction[2];
            T1Client.BC428[66] = MathUtil.CDollar(T1Client.BC428[64] * MathUtil.CSafeDivide(T1Client.BC428[65], 100));
            // For the two non-resident bankrupt statuses, the net reduction is also scaled by
            // T1Calc[4] over the days in the year.
            if (new ArrayList(new BankruptStatus[] { BankruptStatus.NonResident, BankruptStatus.NonResidentEntireYear }).Contains((BankruptStatus)T1Client.Bankrupt[TPQ.B, 1]))
            {
                // the fraction of the year adjustment only applies to taxpayers
                // that have been resident in the province but are becoming nonresidents (line K6229B of pre-tax98 return)
                T1Client.BC428[67] = MathUtil.CFindPos(T1Client.BC428[61] - T1Client.BC428[66]) * (T1Client.T1Calc[4] / TaxConstants.DaysInYear);
            }
            else
            {
                T1Client.BC428[67] = MathUtil.CFindPos(T1Client.BC428[61] - T1Client.BC428[66]);
            }
            T1Client.BC428[68] = MathUtil.CFindPos(T1Client.BC428[52] - T1Client.BC428[67]);
            T1Client.BC428[55] = MathUtil.CFindPos(T1Client.BC428[68] - T1Client.BC428[75]);
        }

        #endregion
    }
}
