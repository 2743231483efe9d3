/*
 * Computes several provincial tax figures by reading and writing numbered slots in form objects
 * held on the T12011Client passed in, so one call's stored results become the next call's inputs.
 * ProvincialPoliticalContributionTaxCredit fills a three-row or one-row group and returns a
 * credit. CalcBCTax3 then chains it with CalcBCMiningFlowThrough and ProvincialSplitLine428
 * through BC428 slots and ends by writing T1[313]. CalcABTax1 fills AB428[32], which CalcABNRTC
 * reads to derive a basic tax amount that its credit routines draw on through a ref argument. With
 * a spouse, each routine runs for both returns, and one spouse transfer amount is dropped.
 */
using ProFileTL.Client;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Fills ProvPolitical and returns the total of R[6] over its rows. When singleColumnMax is
        /// zero, the contribution goes into R[0] of exactly one of three rows by comparison with
        /// the two limits; otherwise one row is used. Example: with limits 100 and 300, a
        /// contribution of 150 is not at most 100, so row 0 gets 0. It is above 100 and at most
        /// 300, so row 1 gets 150. It is not above 300, so row 2 gets 0.
        /// </summary>
        public static decimal ProvincialPoliticalContributionTaxCredit(T12011Client T1Client,
            TExpandingGroup ProvPolitical,
            TProvincialPoliticalAmounts AProvincialPoliticRates,
            decimal ProvPoliticalContribution,
            decimal Prov1stLimit,
            decimal Prov2ndLimit,
            decimal maximum,
            decimal singleColumnMax)
        {
            {
                decimal result;
                // A zero singleColumnMax selects the banded layout, and the seven-argument
                // overload always passes zero.
                if (singleColumnMax == 0m)
                {
                    ProvPolitical.CheckGroup(3);
					// Each row either receives the contribution or has R[0] set to zero, so an
					// amount left from an earlier calculation cannot flow into that row's R[6] and
					// the final sum.
					if (ProvPoliticalContribution <= Prov1stLimit)
					{
						((TSingleGroup)ProvPolitical[0]).R[0] = ProvPoliticalContribution;
					}
					else
					{
						((TSingleGroup)ProvPolitical[0]).R[0] = 0;
					}
					((TSingleGroup)ProvPolitical[0]).R[1] = AProvincialPoliticRates.Base1;
                    ((TSingleGroup)ProvPolitical[0]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[0]).R[0] - ((TSingleGroup)ProvPolitical[0]).R[1]);
                    ((TSingleGroup)ProvPolitical[0]).R[3] = AProvincialPoliticRates.Rate1 * 100;
                    ((TSingleGroup)ProvPolitical[0]).R[4] = ((TSingleGroup)ProvPolitical[0]).R[2] * AProvincialPoliticRates.Rate1;
                    ((TSingleGroup)ProvPolitical[0]).R[5] = AProvincialPoliticRates.Credit1;
                    // R[6] is the dollar-rounded sum of R[4] and R[5] only when R[4] is nonzero,
                    // so a row whose R[4] is zero adds nothing even if Credit1 in R[5] is nonzero.
                    if (((TSingleGroup)ProvPolitical[0]).R[4] != 0)
                    {
                        ((TSingleGroup)ProvPolitical[0]).R[6] = MathUtil.CDollar(((TSingleGroup)ProvPolitical[0]).NCSum(new int[]{4, 5}));
                    } else
                    {
                        ((TSingleGroup)ProvPolitical[0]).R[6] = 0;
                    }
                    // The test is strictly above the first limit and at most the second. Together
                    // with the tests for rows 0 and 2, it places each value in exactly one row,
                    // provided Prov1stLimit is not greater than Prov2ndLimit.
                    if (ProvPoliticalContribution > Prov1stLimit && ProvPoliticalContribution <= Prov2ndLimit)
                    {
						((TSingleGroup)ProvPolitical[1]).R[0] = ProvPoliticalContribution;
					} else
                    {
						((TSingleGroup)ProvPolitical[1]).R[0] = 0;
					}
					((TSingleGroup)ProvPolitical[1]).R[1] = AProvincialPoliticRates.Base2;
                    ((TSingleGroup)ProvPolitical[1]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[1]).R[0] - ((TSingleGroup)ProvPolitical[1]).R[1]);
                    ((TSingleGroup)ProvPolitical[1]).R[3] = AProvincialPoliticRates.Rate2 * 100;
                    ((TSingleGroup)ProvPolitical[1]).R[4] = ((TSingleGroup)ProvPolitical[1]).R[2] * AProvincialPoliticRates.Rate2;
                    ((TSingleGroup)ProvPolitical[1]).R[5] = AProvincialPoliticRates.Credit2;
                    // Same rule as row 0: R[6] is taken from R[4] and R[5] only when R[4] is
                    // nonzero.
                    if (((TSingleGroup)ProvPolitical[1]).R[4] != 0)
                    {
                        ((TSingleGroup)ProvPolitical[1]).R[6] = MathUtil.CDollar(((TSingleGroup)ProvPolitical[1]).NCSum(new int[]{4, 5}));

                    } else
                    {
                        ((TSingleGroup)ProvPolitical[1]).R[6] = 0;
                    }
                    // The top row takes only contributions strictly above Prov2ndLimit, so a
                    // contribution equal to that limit stays in row 1.
                    if (ProvPoliticalContribution > Prov2ndLimit)
                    {
						((TSingleGroup)ProvPolitical[2]).R[0] = ProvPoliticalContribution;
					} else
                    {
						((TSingleGroup)ProvPolitical[2]).R[0] = 0m;
					}
					((TSingleGroup)ProvPolitical[2]).R[1] = AProvincialPoliticRates.Base3;
                    ((TSingleGroup)ProvPolitical[2]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[2]).R[0] - ((TSingleGroup)ProvPolitical[2]).R[1]);
                    ((TSingleGroup)ProvPolitical[2]).R[3] = AProvincialPoliticRates.Rate3 * 100;
                    ((TSingleGroup)ProvPolitical[2]).R[4] = ((TSingleGroup)ProvPolitical[2]).R[2] * 0.3333333333333333333333333333m;
                    ((TSingleGroup)ProvPolitical[2]).R[5] = AProvincialPoliticRates.Credit3;
                    // Only this top row caps R[6] with maximum through CFindMin, while rows 0 and
                    // 1 keep their rounded sum as is.
                    if (((TSingleGroup)ProvPolitical[2]).R[4] != 0)
                    {
                        ((TSingleGroup)ProvPolitical[2]).R[6] = MathUtil.CFindMin(MathUtil.CDollar(((TSingleGroup)ProvPolitical[2]).NCSum(new int[]{4, 5})), maximum);

                    } else
                    {
                        ((TSingleGroup)ProvPolitical[2]).R[6] = 0;
                    }
                    // The returned credit is SumSlips over entry 6 of the rows filled above.
                    result = ProvPolitical.SumSlips(6);
                    return result;
                }
                else
                {
                    ProvPolitical.CheckGroup(0);
                    // Contributions at or below singleColumnMax are returned unchanged as the
                    // credit. For example, with singleColumnMax 100, a contribution of 80 returns
                    // 80, and row 0 entries 0 to 6 are cleared so the group shows no earlier
                    // figures.
                    if (ProvPoliticalContribution <= singleColumnMax)
                    {
                        result = ProvPoliticalContribution;
                        ((TSingleGroup)ProvPolitical[0]).ClearReals(new int[]{0, 1, 2, 3, 4, 5, 6});
                        return result;
                    } else
                    {
                        ((TSingleGroup)ProvPolitical[0]).R[0] = ProvPoliticalContribution;
                        ((TSingleGroup)ProvPolitical[0]).R[1] = AProvincialPoliticRates.Base1;
                        ((TSingleGroup)ProvPolitical[0]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[0]).R[0] - ((TSingleGroup)ProvPolitical[0]).R[1]);
                        ((TSingleGroup)ProvPolitical[0]).R[3] = AProvincialPoliticRates.Rate1 * 100;
                        ((TSingleGroup)ProvPolitical[0]).R[4] = MathUtil.CDollar(((TSingleGroup)ProvPolitical[0]).R[2] * AProvincialPoliticRates.Rate1);
                        ((TSingleGroup)ProvPolitical[0]).R[5] = AProvincialPoliticRates.Credit1;
                        ((TSingleGroup)ProvPolitical[0]).R[6] = MathUtil.CFindMin(((TSingleGroup)ProvPolitical[0]).NCSum(new int[]{4, 5}), maximum);
                        // In this path R[4] is rounded with CDollar before the sum, whereas the
                        // banded rows round R[4] plus R[5]. R[6] is capped by maximum, and the
                        // return is the SumSlips total of entry 6.
                        result = ProvPolitical.SumSlips(6);
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Banded form only: it passes zero for singleColumnMax, so calls through this overload
        /// always take the three-row path. CalcBCTax3 calls it with a maximum of 500.
        /// </summary>
        public static decimal ProvincialPoliticalContributionTaxCredit(T12011Client T1Client, TExpandingGroup ProvPolitical, TProvincialPoliticalAmounts AProvincialPoliticRates, decimal ProvPoliticalContribution, decimal Prov1stLimit,
            decimal Prov2ndLimit, decimal maximum)
        {
            return ProvincialPoliticalContributionTaxCredit(T1Client, ProvPolitical, AProvincialPoliticRates, ProvPoliticalContribution, Prov1stLimit, Prov2ndLimit, maximum, 0m);
        }

        /// <summary>
        /// Fills T1231 and returns T1231[6], the smaller of the computed total in slot 17 and a tax
        /// limit in slot 4. The limit is BC428MJ[44] when MultipleJurisdiction is true, and
        /// BCTaxPayable otherwise. The steps after the result is captured fill the remaining T1231
        /// slots but do not change the return.
        /// </summary>
        public static decimal CalcBCMiningFlowThrough(T12011Client T1Client, decimal BCTaxPayable, bool MultipleJurisdiction)
        {
            decimal result;
            // Since 2011 TaxYear specific
            {
                // Slot 16 is stamped with TaxConstants.TaxYear on every call.
                T1Client.T1231[16] = TaxConstants.TaxYear;

                // The base is T101Summary[11] plus the T5013 table total for column 41, passed
                // through CFindPos.
                T1Client.T1231[0] = MathUtil.CFindPos(T1Client.T101Summary[11] +
                                                SumT5013Table(T1Client, 41));
                T1Client.T1231[1] = TaxConstants.BCFlowThroughMiningTaxCreditRate;
                // The rate stored in slot 1 is applied as a percentage, and Assign2Values writes
                // the rounded product into both slot 2 and slot 3.
                StructUtil.Assign2Values(T1Client.T1231, 2, T1Client.T1231, 3,
                                                MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1231[0],
                                                                 T1Client.T1231[1],
                                                                 100)));
                // Slot 17 is the NCSum of slots 3 and 15, and it is this total, not slot 3 alone,
                // that is weighed against the tax limit.
                T1Client.T1231[17] = T1Client.T1231.NCSum(new int[]{3, 15});

                if (MultipleJurisdiction)
                {
                    T1Client.T1231[4] = T1Client.BC428MJ[44];
                }
                else
                {
                    T1Client.T1231[4] = BCTaxPayable;
                }

                // Example: a slot 17 total of 1200 against a tax limit of 900 puts 900 into slots
                // 5 and 6, and 900 is returned.
                T1Client.T1231[5] = T1Client.T1231.NCFindMin(new int[]{4, 17});
                T1Client.T1231[6] = T1Client.T1231[5];

                result = T1Client.T1231[6];

                // Slot 9 holds the part of slot 17 not used, 1200 minus 900 = 300 in the example
                // above. Slot 14 reduces that by T1231.Sum(10, 12).
                T1Client.T1231[7] = T1Client.T1231[17];
                T1Client.T1231[8] = T1Client.T1231[6];
                T1Client.T1231[9] = MathUtil.CFindPos(T1Client.T1231[7] - T1Client.T1231[8]);
                T1Client.T1231[13] = T1Client.T1231.Sum(10, 12);
                T1Client.T1231[14] = MathUtil.CFindPos(T1Client.T1231[9] - T1Client.T1231[13]);
                // Slot 19 is copied from T1Info[7] and plays no part in the returned value.
                T1Client.T1231[19] = T1Client.T1Info[7];
            }

            return result;
        }

        /// <summary>
        /// Returns the larger of ProvincialTax and a computed figure, with Allocation applied as a
        /// percentage. When T1Info.B[11] equals AProvince, the steps are written into T1206 slots
        /// 18 to 28 and 61 to 64, and ON adds ON428[3]. For any other province, the steps run in
        /// locals that use ASplitIncomeTax and T1206[0], and T1206 is left untouched.
        /// </summary>
        public static decimal ProvincialSplitLine428(T12011Client T1Client, T1Province AProvince, decimal ASplitIncomeTax, decimal DTCRate, decimal ProvincialFTC, decimal ProvincialTax, decimal Allocation)
        {
            decimal result;
            if (T1Client.T1Info.B[11] == (int)AProvince)
            {
                var t1206 = T1Client.T1206;

                t1206[18] = t1206[59];
                t1206[19] = DTCRate;

                t1206[20] = MathUtil.CDollar(t1206[18] * t1206[19] / 100);
                t1206[61] = t1206[57];
                // The slot 62 rate is R[2] from the T1206RateTable row indexed by the client's
                // province code; the other branch has no slot 61 to 64 term.
                t1206[62] = ((TSingleGroup)T1Client.T1206RateTable[(int)T1Client.T1Info.B[11]]).R[2];
                t1206[63] = MathUtil.CMulDiv(t1206[61], t1206[62], 100);
                t1206[64] = t1206.NCSum(new int[]{20, 63});
                t1206[21] = MathUtil.CFindPos(t1206[17] - t1206[64]);
                t1206[22] = t1206[6];
                t1206[25] = t1206[9];
                t1206[23] = ProvincialFTC;
                // Slot 24 scales ProvincialFTC by slot 22 over slot 25 with CMulDiv, and slot 25
                // holds T1206[9] as the divisor.
                t1206[24] = MathUtil.CDollar(MathUtil.CMulDiv(t1206[22], t1206[23], t1206[25]));
                // An Allocation of 100 keeps the whole remainder of slot 21 after slot 24.
                // CalcBCTax3 passes 100.
                t1206[26] = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CFindPos(t1206[21] - t1206[24]), Allocation, 100));

                t1206[27] = ProvincialTax;
                // ON428[3] is added after the CFindMax, so for ON it is always added on top of the
                // larger value; every other province adds zero.
                t1206[28] = MathUtil.CFindMax(t1206[27], t1206[26]) + ((AProvince == T1Province.ON) ? T1Client.ON428[3] : 0); // Adding ON S5 tax, if required.

                result = t1206[28];
            }
            else
            {
                // Example: T1206[0] of 2000 and a DTCRate of 10 give 200 before CDollar, and d is
                // ASplitIncomeTax less that amount, passed through CFindPos.
                decimal c = MathUtil.CDollar(T1Client.T1206[0] * DTCRate / 100);
                decimal d = MathUtil.CFindPos(ASplitIncomeTax - c);
                decimal e = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1206[6], ProvincialFTC, T1Client.T1206[9]));
                decimal f = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CFindPos(d - e), Allocation, 100));
                result = MathUtil.CFindMax(ProvincialTax, f);
            }

            return result;
        }

        /// <summary>
        /// Runs the BC428 steps in a fixed order, because each step reads slots the one before it
        /// wrote. The order is the political credit into slot 83, slot 84 from slot 55, the T5006
        /// block, slots 87 and 89, and then, for a single jurisdiction, CalcBCMiningFlowThrough and
        /// ProvincialSplitLine428, which sets T1[313].
        /// </summary>
        public static void CalcBCTax3(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            // For 2011, and forward, utilization of the BC Venture Capital Non-refundable tax credit
            // On Slip T5006 for fiscal period starting in 2011, less tax - payable window should be removed.
            if (T1Client.T1.B[6] == 1)
            {
                // BC428[77] is taken from T5013 column 19 only when T1.B[6] is 1. Zeroing it
                // otherwise keeps an earlier value out of the slot 79 total.
                T1Client.BC428[77] = SumT5013Table(T1Client, 19);
            }
            else
            {
                T1Client.BC428[77] = 0;
            }
            T1Client.BC428[79] = T1Client.BC428.Sum(77, 78);

            // Slot 79 is the contribution, and 500 is the cap applied to the top band.
            T1Client.BC428[83] = ProvincialPoliticalContributionTaxCredit(T1Client,
                                                                            T1Client.BCCreditsPolitical,
                                                                            TaxConstants.BCPoliticalContributions,
                                                                            T1Client.BC428[79],
                                                                            TaxConstants.BCPoliticalFirstLimit,
                                                                            TaxConstants.BCPoliticalSecondLimit,
                                                                            500);
            // Slot 84 is slot 55 less the political credit, passed through CFindPos, and both the
            // T5006 block and slot 89 draw on it.
            T1Client.BC428[84] = MathUtil.CFindPos(T1Client.BC428[55] - T1Client.BC428[83]);

            if (T1Client.T1.B[6] == 1 && T1Client.T1Info.B[28] == 0)
            {
                // BCVCMax grosses up line 28 by dividing it by 0.15, so that 15% of the total is
                // applied once. For example, 23 + 24 = 1000 and 28 = 30 give 1000 + 200 = 1200,
                // and 15% of that is 180. The credit is then capped at 2000.
                var BCVCMax = T1Client.T5006.Sum(23, 24) + MathUtil.CSafeDivide(T1Client.T5006[28], 0.15m);
                T1Client.T5006[32] = MathUtil.CFindPos(MathUtil.CFindMin(MathUtil.CDollar(BCVCMax * 15 / 100), 2000m));

                // T5006 slots 35 and 38 and BC428 slots 86, 87 and 89 are recomputed only when
                // T2203[6] is zero; otherwise they keep the values they already held.
                if (T1Client.T2203[6] == 0)
                {
                    // The amount for T5006[35] and BC428[86] is the smallest of T5006[32],
                    // BC428[84] less BC428[85], and 2000 less BC428[85]. Example: 1800, 1500 and
                    // 300 give the minimum of 1800, 1200 and 1700, which is 1200.
                    StructUtil.Assign2Values(T1Client.T5006, 35, T1Client.BC428, 86, MathUtil.CFindMin(T1Client.T5006[32], MathUtil.CFindMin(MathUtil.CFindPos(T1Client.BC428[84] - T1Client.BC428[85]), MathUtil.CFindPos(2000m - T1Client.BC428[85]))));
                    // The first candidate is 15 percent of T5006[24], so 1000 gives 150. The
                    // second is 15 percent of slots 23 and 24 plus slot 28 less slot 35, capped at
                    // 2000.
                    T1Client.T5006[38] = MathUtil.CFindMin(T1Client.T5006[24] * 15 / 100, MathUtil.CFindMin(MathUtil.FindPos(T1Client.T5006.NCSum(new int[] { 23, 24 }) * 15 / 100 + T1Client.T5006[28] - T1Client.T5006[35]), 2000m));
				}
            }

            if (T1Client.T2203[6] == 0)
            {
                // Slot 87 caps slots 85 and 86 by BCEmpInvCreditLimit, and slot 89 is what remains
                // of slot 84 after it.
                T1Client.BC428[87] = MathUtil.CFindMin(T1Client.BC428.Sum(85, 86), TaxConstants.BCEmpInvCreditLimit);
                T1Client.BC428[89] = MathUtil.CFindPos(T1Client.BC428[84] - T1Client.BC428[87]);
            }

            // With multiple jurisdictions this block and the next are skipped, so BC428[88],
            // BC428[90] and T1[313] are not set here.
            if (!AMultipleJurisdictions)
            {
                // BC428[89] serves as the tax limit for the call, and slot 88 is slot 89 less the
                // returned amount.
                T1Client.BC428[90] = CalcBCMiningFlowThrough(T1Client, T1Client.BC428[89], false);
                T1Client.BC428[88] = MathUtil.CFindPos(T1Client.BC428[89] - T1Client.BC428[90]);
            }

            if (!AMultipleJurisdictions)
            {
                // The rate is R[1] of row 1 of T1206RateTable, BC428[88] is the floor passed as
                // ProvincialTax, and Allocation is 100.
                decimal r = ProvincialSplitLine428(T1Client, T1Province.BC, T1Client.BC428[34], ((TSingleGroup)T1Client.T1206RateTable[1]).R[1], T1Client.BC428[51], T1Client.BC428[88], 100);
                T1Client.T1[313] = r;
            }
        }

        /// <summary>
        /// Sets AB428[1] from T1[133], stores ABTaxRates[0] at index TPF1YStringLengthMax, and
        /// rounds slot 1 times that rate percent into slot 2. Slot 32 adds slot 31, and CalcABNRTC
        /// reads slot 32, so this method must run first.
        /// </summary>
        public static void CalcABTax1(T12011Client T1Client)
        {
            {
                var ab428 = T1Client.AB428;
                ab428[1] = T1Client.T1[133];
                ab428[TPF1YStringLengthMax] = TaxConstants.ABTaxRates[0];
                ab428[2] = MathUtil.CDollar(MathUtil.CMulDiv(ab428[1], ab428[TPF1YStringLengthMax], 100));
                // Split income tax is computed only when T1.B[6] is 2 and T1Info.B[28] is 0; the
                // zero otherwise keeps an earlier slot 31 amount out of slot 32.
                if (T1Client.T1.B[6] == 2 && T1Client.T1Info.B[28] == 0)
                    ab428[31] = ProvincialSplitIncomeTax(T1Client, T1Province.AB, ((TSingleGroup)T1Client.T1206RateTable[2]).R[0]);
                else
                    ab428[31] = 0m;
                ab428[32] = ab428[2] + ab428[31];
            }
        }

        /// <summary>
        /// Derives a basic tax amount from AB428[32] and passes it by ref through each credit
        /// routine in turn, so each routine sees what the earlier ones left. Without a spouse, the
        /// partner arguments are null. With a spouse, each routine runs for both returns, each with
        /// its own amount.
        /// </summary>
        public static void CalcABNRTC(T12011Client T1Client, T12011Client T1Spouse)
        {
            decimal r, s;

            TaxConstantsBase ATaxConstants = TaxConstants;
            // AB428[32] is scaled by 100 over ABTaxRates[0] and rounded, so CalcABTax1 must
            // already have filled slot 32.
            decimal BasicProvTaxForNRTCs = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.AB428[32], 100, ATaxConstants.ABTaxRates[0]));


            // Client
            if (T1Spouse == null)
            {
                // Single-return chain: the order is Part1, Part2, the disability transfer, the
                // tuition transfer, tuition and education, the spouse transfer, and then
                // FinishProvincialNRTC.
                CalcProvincialNRTCPart1(T1Client, null,
                    T1Client.AB428NRTC,
                    T1Client.ABCredits,
                    TaxConstants.ABAmounts);

                CalcProvincialNRTCPart2(T1Client, null,
                    T1Client.AB428NRTC,
                    T1Client.ABCredits,
                    null,
                    T1Client.ABCreditsTable,
                    T1Client.ABCreditsTable2,
                    T1Client.ABCreditsAllowableAmount,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    ref BasicProvTaxForNRTCs,
                    TaxConstants.ABAmounts,
                    TaxConstants.ABTaxRates, false, T1Province.AB, T1Client.T1Info.B[11] == (int)T1Province.AB);

                CalcDependantDisabilityTransfer(T1Client, null,
                    T1Client.AB428NRTC,
                    T1Client.ABCreditsDisabilityTransferTable,
                    T1Client.ABCreditsTuitionEducationTable,
                    null, ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs, true, T1Province.AB);

                CalcDependantTuitionTransfer(T1Client, null,
                    T1Client.AB428NRTC,
                    T1Client.ABCreditsTuitionEducationTable,
                    null,
                    ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs, true);

                CalcProvincialTuitionEducation(T1Client, T1Client.AB428NRTC,
                    T1Client.ABS11,
                    ref BasicProvTaxForNRTCs,
                    ATaxConstants.ABAmounts, T1Province.AB);

                r = CalcProvincialSpouseTransferAmounts(T1Client,
                    T1Client.AB428NRTC,
                    T1Client.ABS2,
                    T1Client.ABS2A,
                    T1Client.ABCredits,
                    null,
                    null,
                    ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs,
                    T1Province.AB);
                // Assign2Values writes r into both AB428NRTC at TPF1YStringLengthMax and ABS2[8].
                StructUtil.Assign2Values(T1Client.AB428NRTC, TPF1YStringLengthMax, T1Client.ABS2, 8, r);

                FinishProvincialNRTC(T1Client,
                    T1Client.AB428NRTC,
                    T1Client.ABS11);
            }
            else
            {
                // Spouse
                decimal BasicProvTaxSpouse = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.AB428[32], 100, ATaxConstants.ABTaxRates[0]));

                // Part1 runs for both returns before either Part2, because Part2 receives the
                // other person's AB428NRTC and credit tables.
                CalcProvincialNRTCPart1(T1Client, T1Spouse,
                    T1Client.AB428NRTC,
                    T1Client.ABCredits,
                    ATaxConstants.ABAmounts);

                CalcProvincialNRTCPart1(T1Spouse, T1Client,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABCredits,
                    ATaxConstants.ABAmounts);

                CalcProvincialNRTCPart2(T1Client, T1Spouse,
                    T1Client.AB428NRTC,
                    T1Client.ABCredits,
                    null,
                    T1Client.ABCreditsTable,
                    T1Client.ABCreditsTable2,
                    T1Client.ABCreditsAllowableAmount,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABCredits,
                    T1Spouse.ABCreditsTable,
                    T1Spouse.ABCreditsTable2,
                    false,
                    false,
                    ref BasicProvTaxForNRTCs,
                    ATaxConstants.ABAmounts,
                    ATaxConstants.ABTaxRates,
                    false,
                    T1Province.AB, T1Client.T1Info.B[11] == (int)T1Province.AB);

                // This call mirrors the client call with the roles swapped; the only other
                // difference is that the flag before T1Province is true here and false for the
                // client.
                CalcProvincialNRTCPart2(T1Spouse, T1Client,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABCredits,
                    null,
                    T1Spouse.ABCreditsTable,
                    T1Spouse.ABCreditsTable2,
                    T1Spouse.ABCreditsAllowableAmount,
                    T1Client.AB428NRTC,
                    T1Client.ABCredits,
                    T1Client.ABCreditsTable,
                    T1Client.ABCreditsTable2,
                    false,
                    false,
                    ref BasicProvTaxSpouse,
                    ATaxConstants.ABAmounts,
                    ATaxConstants.ABTaxRates,
                    true,
                    T1Province.AB, T1Spouse.T1Info.B[11] == (int)T1Province.AB);


                // The client's disability transfer is passed false and the spouse's is passed
                // true, and each draws down its own basic tax amount.
                CalcDependantDisabilityTransfer(T1Client, T1Spouse,
                    T1Client.AB428NRTC,
                    T1Client.ABCreditsDisabilityTransferTable,
                    T1Client.ABCreditsTuitionEducationTable,
                    T1Spouse.ABCreditsDisabilityTransferTable,
                    ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs,
                    false,
                    T1Province.AB);

                CalcDependantDisabilityTransfer(T1Spouse, T1Client,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABCreditsDisabilityTransferTable,
                    T1Spouse.ABCreditsTuitionEducationTable,
                    T1Client.ABCreditsDisabilityTransferTable,
                    ATaxConstants.ABAmounts, ref BasicProvTaxSpouse,
                    true,
                    T1Province.AB);

                // The person with the greater or equal basic tax runs the tuition transfer first
                // with false, and the other runs second with true. Example: a client at 5000 and a
                // spouse at 3000 puts the client first, and ties go to the client.
                if (BasicProvTaxForNRTCs >= BasicProvTaxSpouse)
                {
                    CalcDependantTuitionTransfer(T1Client, T1Spouse,
                        T1Client.AB428NRTC,
                        T1Client.ABCreditsTuitionEducationTable,
                        T1Spouse.ABCreditsTuitionEducationTable,
                        ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs, false);

                    CalcDependantTuitionTransfer(T1Spouse, T1Client,
                        T1Spouse.AB428NRTC,
                        T1Spouse.ABCreditsTuitionEducationTable,
                        T1Client.ABCreditsTuitionEducationTable,
                        ATaxConstants.ABAmounts, ref BasicProvTaxSpouse, true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse, T1Client,
                        T1Spouse.AB428NRTC,
                        T1Spouse.ABCreditsTuitionEducationTable,
                        T1Client.ABCreditsTuitionEducationTable,
                        ATaxConstants.ABAmounts, ref BasicProvTaxSpouse, false);

                    CalcDependantTuitionTransfer(T1Client, T1Spouse,
                        T1Client.AB428NRTC,
                        T1Client.ABCreditsTuitionEducationTable,
                        T1Spouse.ABCreditsTuitionEducationTable,
                        ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs, true);
                }

                CalcProvincialTuitionEducation(T1Client, T1Client.AB428NRTC,
                    T1Client.ABS11,
                    ref BasicProvTaxForNRTCs,
                    ATaxConstants.ABAmounts, T1Province.AB);
                CalcProvincialTuitionEducation(T1Spouse,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABS11,
                    ref BasicProvTaxSpouse,
                    ATaxConstants.ABAmounts, T1Province.AB);

                // Both transfer amounts are computed against the partner's AB428NRTC and ABS11,
                // and then only one is kept.
                r = CalcProvincialSpouseTransferAmounts(T1Client,
                    T1Client.AB428NRTC,
                    T1Client.ABS2,
                    T1Client.ABS2A,
                    T1Client.ABCredits,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABS11,
                    ATaxConstants.ABAmounts, ref BasicProvTaxForNRTCs,
                    T1Province.AB);
                s = CalcProvincialSpouseTransferAmounts(T1Spouse,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABS2,
                    T1Spouse.ABS2A,
                    T1Spouse.ABCredits,
                    T1Client.AB428NRTC,
                    T1Client.ABS11,
                    ATaxConstants.ABAmounts, ref BasicProvTaxSpouse,
                    T1Province.AB);

                // The larger amount is kept. On equal amounts, the one with the smaller
                // Schedule2[13] keeps it, and then ClientNumber 0 keeps it. Example: r = s = 400
                // with a client value of 100 and a spouse value of 250 sets s to 0.
                if (r > s)
                {
                    s = 0m;
                }
                else if (r < s)
                {
                    r = 0m;
                }
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                {
                    s = 0m;
                }
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                {
                    r = 0m;
                }
                else if (T1Client.ClientNumber == 0)
                {
                    s = 0m;
                }
                else
                {
                    r = 0m;
                }

                // Both returns are written, including the zeroed one, so neither keeps an amount
                // from an earlier calculation.
                StructUtil.Assign2Values(T1Client.AB428NRTC, TPF1YStringLengthMax, T1Client.ABS2, 8, r);
                StructUtil.Assign2Values(T1Spouse.AB428NRTC, TPF1YStringLengthMax, T1Spouse.ABS2, 8, s);

                // FinishProvincialNRTC runs last for each return, after every transfer above has
                // drawn on the basic tax amounts.
                FinishProvincialNRTC(T1Client,
                    T1Client.AB428NRTC,
                    T1Client.ABS11);
                FinishProvincialNRTC(T1Spouse,
                    T1Spouse.AB428NRTC,
                    T1Spouse.ABS11);
            }
        }

    }
}

// End of File
