/*
 * Fills numbered lines of the SK and MB provincial tax forms held on a T12012Client. It covers a
 * later SK tax stage, MB tax on taxable income, MB non-refundable credits for one filer or a filer
 * and spouse, and several MB credit forms. Every method reads and writes indexed slots of groups
 * on the client objects, so each statement relies on slots written by earlier statements or
 * earlier calls, and the order of lines matters. CalcMBTax1 writes MB428[61], which CalcMBNRTC
 * reads to set its credit limit. The credit-form methods take a flag that picks their limit from
 * MB428MJ when true and from MB428 otherwise.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// CalcSKTax2
        /// </summary>
        public static void CalcSKTax2(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            T12012Client Client;

            // Slot 53 totals slots 41, 45, 48 and 51, each computed just above; slots 47 and 50
            // only hold the rates used to derive 48 and 51.
            Client = T1Client;
            Client.SK428[41] = Client.SK428NRTC[47];
            Client.SK428[45] = CalculateProvincialDividends((T12012Client)Client, Client.SKCredits, T1Province.SK, TaxConstants.SKDividendTaxCreditRate, TaxConstants.SKDividendTaxCreditRate2, 0.0m);
            Client.SK428[46] = CalcOverseasTaxCredit((T12012Client)Client, T1Province.SK);
            Client.SK428[47] = TaxConstants.SKOverseasEmploymentTaxCreditRate;
            // Slot 48 is slot 46 times the percentage in slot 47, passed through CDollar; 2000 at
            // a rate of 5 gives 100 before CDollar.
            Client.SK428[48] = MathUtil.CDollar(Client.SK428[46] * (Client.SK428[47] / 100m));
            Client.SK428[49] = Client.Schedule1[12];
            Client.SK428[50] = TaxConstants.SKMinimumTaxCarryOverRate;
            Client.SK428[51] = MathUtil.CDollar(Client.SK428[49] * (Client.SK428[50] / 100m));
            Client.SK428[53] = Client.SK428.NCSum(new int[4]
            {
                41, 45, 48, 51
            });
            // Slot 114 is derived from T691 only when T691[122] is positive; otherwise it is
            // zeroed, so slot 4 below also becomes zero.
            if (Client.T691[122] > 0m)
            {
                Client.SK428[114] = MathUtil.CFindPos(Client.T691[134] - Client.T691[114]);
            }
            else
            {
                Client.SK428[114] = 0m;
            }
            Client.SK428[115] = TaxConstants.SKMinimumTaxCarryOverRate;
            Client.SK428[4] = MathUtil.CSafeDivide(Client.SK428[114] * Client.SK428[115], 100m);
            // The TPF1YStringLengthMax slot holds CFindPos of slot 40 less the total in slot 53,
            // and slot 5 adds slot 4 to it.
            Client.SK428[TPF1YStringLengthMax] = MathUtil.CFindPos(Client.SK428[40] - Client.SK428[53]);
            Client.SK428[5] = MathUtil.CDollar(Client.SK428.NCSum(new int[2]
            {
                4, TPF1YStringLengthMax
            }));
            // ProvincialFTC runs only when T1.B[6] is 3 and T1Info.B[28] is 0; its result in slot
            // 27 is then taken off slot 5 to give slot 6.
            if (Client.T1.B[6] == 3 && Client.T1Info.B[28] == 0)
            {
                Client.SK428[27] = ProvincialFTC(Client, ((TSingleGroup)Client.T2203Income[2])[4], Client.SK428[5], AMultipleJurisdictions);
            }
            else
            {
                Client.SK428[27] = 0m;
            }
            Client.SK428[6] = MathUtil.CFindPos(Client.SK428[5] - Client.SK428[27]);
            Client.SK428[28] = MathUtil.CFindPos(Client.SK428[6] - Client.SK428[7]);
            // Slot 20 comes from column 19 of the T5013 table under the same T1.B[6] == 3 test,
            // but without the T1Info.B[28] check used for slots 27 and 29 to 31.
            if (Client.T1.B[6] == 3)
            {
                Client.SK428[20] = SumT5013Table((T12012Client)Client, 19);
            }
            else
            {
                Client.SK428[20] = 0m;
            }
            Client.SK428[55] = Client.SK428.Sum(20, 21);
            // ProvincialPoliticalContributionTaxCredit receives slot 55 (20 plus 21), two limits
            // from TaxConstants and the fixed 650; slot 57 is CFindPos of slot 28 less that
            // credit.
            Client.SK428[56] = ProvincialPoliticalContributionTaxCredit((T12012Client)Client, Client.SKCreditsPolitical, TaxConstants.SKPoliticalContributions, Client.SK428[55], TaxConstants.SKPoliticalFirstLimit, TaxConstants.SKPoliticalSecondLimit, 650m);
            Client.SK428[57] = MathUtil.CFindPos(Client.SK428[28] - Client.SK428[56]);
            // T5006 and SK428 slots 29 to 31 are recomputed only under this condition; otherwise
            // they keep what they held, and slot 31 is still read when slot 61 is computed.
            if (Client.T1.B[6] == 3 && Client.T1Info.B[28] == 0)
            {
                // T5006[32] adds two parts, each bounded by SKLabourSponsoredCredit[1]: (21+22)
                // times rate [0], and (23+24) times rate [0] plus T5006[28]; the sum is bounded
                // again by the same value.
                Client.T5006[32] = MathUtil.CFindPos(MathUtil.CFindMin(MathUtil.CFindMin(Client.T5006.Sum(21, 22) * TaxConstants.SKLabourSponsoredCredit[0], TaxConstants.SKLabourSponsoredCredit[1]) + MathUtil.CFindMin(Client.T5006.Sum(23, 24) * TaxConstants.SKLabourSponsoredCredit[0] + Client.T5006[28], TaxConstants.SKLabourSponsoredCredit[1]), TaxConstants.SKLabourSponsoredCredit[1]));
                if (!AMultipleJurisdictions)
                {
                    // Slot 29 takes the (23+24) part first, limited by both the cap and the tax in
                    // slot 57; slot 30 then takes the (21+22) part, limited by what T5006[32] and
                    // slot 57 leave after slot 29, so slot 29 must be set first.
                    Client.SK428[29] = MathUtil.CFindMin(MathUtil.CFindMin(Client.T5006.NCSum(new int[2]
                    {
                        23, 24
                    }) * TaxConstants.SKLabourSponsoredCredit[0] + Client.T5006[28], TaxConstants.SKLabourSponsoredCredit[1]), Client.SK428[57]);
                    Client.SK428[30] = MathUtil.CFindMin(MathUtil.CFindMin(Client.T5006.NCSum(new int[2]
                    {
                        21, 22
                    }) * TaxConstants.SKLabourSponsoredCredit[0], MathUtil.CFindPos(Client.T5006[32] - Client.SK428[29])), MathUtil.CFindMin(MathUtil.CFindPos(Client.SK428[57] - Client.SK428[29]), TaxConstants.SKLabourSponsoredCredit[1]));
                    Client.T5006[35] = Client.SK428.NCSum(new int[2]
                    {
                        29, 30
                    });
                    Client.SK428[31] = MathUtil.CFindMin(Client.SK428.Sum(29, 30), TaxConstants.SKLabourSponsoredCredit[1]);
                    // T5006[38] is built from T5006[22] and [24] alone, each times rate [0] and
                    // capped, bounded by the full computed amount less slot 31 and by the cap
                    // again.
                    Client.T5006[38] = MathUtil.CFindMin(MathUtil.CFindMin(MathUtil.CFindMin(Client.T5006[22] * TaxConstants.SKLabourSponsoredCredit[0], TaxConstants.SKLabourSponsoredCredit[1]) + MathUtil.CFindMin(Client.T5006[24] * TaxConstants.SKLabourSponsoredCredit[0], TaxConstants.SKLabourSponsoredCredit[1]), MathUtil.CFindPos(Client.T5006.NCSum(new int[2]
                    {
                        21, 22
                    }) * TaxConstants.SKLabourSponsoredCredit[0] + Client.T5006.NCSum(new int[2]
                    {
                        23, 24
                    }) * TaxConstants.SKLabourSponsoredCredit[0] + Client.T5006[28] - Client.SK428[31])), TaxConstants.SKLabourSponsoredCredit[1]);
                }
            }
            // CalcSKT1284 must run before the block below, which reads T1284[1] and T1284[10].
            CalcSKT1284(T1Client);
            // The chain from slot 61 to slot 32 runs only when T2203[6] is zero; otherwise slot 32
            // keeps its prior value for ProvincialSplitLine428 below.
            if (Client.T2203[6] == 0m)
            {
                Client.SK428[61] = MathUtil.CFindPos(Client.SK428[57] - Client.SK428[31]);
                Client.SK428[116] = Client.T1284[1];
                Client.SK428[117] = Client.T1284[10];
                // Slot 13 adds slot 10 to the T1284[10] copy in slot 117, and slot 119 adds the
                // T1284[1] copy in slot 116, so slots 116 and 117 must be set first.
                Client.SK428[13] = Client.SK428.NCSum(new int[2]
                {
                    10, 117
                });
                Client.SK428[119] = Client.SK428.NCSum(new int[2]
                {
                    116, 13
                });
                Client.SK428[120] = MathUtil.FindPos(Client.SK428[61] - Client.SK428[119]);
                Client.SK428[171] = Client.SK428[120];
                // The sum of slots 67 and 168 goes into both slots 169 and 170: 169 is taken off
                // slot 120 to give 178, while 170 is set against the slot 171 copy of 120 to give
                // 172.
                StructUtil.Assign2Values(Client.SK428, 169, Client.SK428, 170, Client.SK428.NCSum(new int[2]
                {
                    67, 168
                }));
                Client.SK428[178] = MathUtil.CFindPos(Client.SK428[120] - Client.SK428[169]);
                // RC360[1] is read here, before CalcRC360 runs at the end of this method, so slot
                // 177 uses the RC360 value already on the client.
                Client.SK428[177] = Client.RC360[1];
                Client.SK428[32] = MathUtil.CFindPos(Client.SK428[178] - Client.SK428[177]);
                Client.SK428[172] = MathUtil.CFindPos(Client.SK428[170] - Client.SK428[171]);
            }
            // Only a single-jurisdiction return writes T1[313], from slots 39, 27 and 32 and the
            // first rate in T1206RateTable[3].
            if (!AMultipleJurisdictions)
            {
                decimal num2 = ProvincialSplitLine428((T12012Client)Client, T1Province.SK, Client.SK428[39], ((TSingleGroup)Client.T1206RateTable[3]).R[1], Client.SK428[27], Client.SK428[32], 100m);
                Client.T1[313] = num2;
            }
            CalcRC360(T1Client);
        }
        /// <summary>
        /// CalcMBTax1
        /// </summary>
        public static void CalcMBTax1(T12012Client T1Client)
        {
            // MB428[1] starts from T1[133] and goes, with MB428Toni and the threshold and rate
            // tables, to CalcTaxOnTaxableIncome; slot 55 sums column 6 of MB428Toni slips, and
            // slot 61 adds the split-income amount in slot 60.
            T12012Client Client = T1Client;
            Client.MB428[1] = Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(Client.MB428[1], Client.MB428Toni, TaxConstants.MBTaxIncomeThreshold, TaxConstants.MBTaxTaxOnIncomeThreshold, TaxConstants.MBTaxRates);
            Client.MB428[55] = Client.MB428Toni.SumSlips(6);
            Client.MB428[60] = ProvincialSplitIncomeTax((T12012Client)Client, T1Province.MB, ((TSingleGroup)Client.T1206RateTable[4]).R[0]);
            Client.MB428[61] = Client.MB428.NCSum(new int[2]
            {
                55, 60
            });
        }

        /// <summary>
        /// CalcMBNRTC
        /// </summary>
        public static void CalcMBNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            T12012Client Client = T1Client;
            TaxConstantsBase mBTaxCons = TaxConstants;
            // The limit turns the tax in MB428[61] back into an amount at the first rate: CMulDiv
            // of the tax by 100 over MBTaxRates[0], then CDollar, so tax 1000 at a rate of 10
            // gives 10000. It is passed by ref, so each later call works with the limit as the
            // previous call left it.
            decimal nRTCLimit = MathUtil.CDollar(MathUtil.CMulDiv(Client.MB428[61], 100m, mBTaxCons.MBTaxRates[0]));
            // Without a spouse, every spouse-side argument is null and each step runs once, for
            // the client only.
            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1((T12012Client)Client, null, Client.MB428NRTC, Client.MBCredits, TaxConstants.MBAmounts);
                CalcProvincialNRTCPart2((T12012Client)Client, null, Client.MB428NRTC, Client.MBCredits, null, Client.MBCreditsTable, Client.MBCreditsTable2, Client.MBCreditsAllowableAmount, null, null, null, null, AReduceClientTransfer: false, AReduceSpouseTransfer: false, ref nRTCLimit, TaxConstants.MBAmounts, TaxConstants.MBTaxRates, AReverse: false, T1Province.MB, Client.T1Info.B[11] == 4);
                // On this path the disability transfer runs with AReverse true, whereas in the
                // spouse path the client's call uses false and only the spouse's uses true.
                CalcDependantDisabilityTransfer((T12012Client)Client, null, Client.MB428NRTC, Client.MBCreditsDisabilityTransferTable, Client.MBCreditsTuitionEducationTable, null, mBTaxCons.MBAmounts, ref nRTCLimit, AReverse: true, T1Province.MB);
                CalcDependantTuitionTransfer((T12012Client)Client, null, Client.MB428NRTC, Client.MBCreditsTuitionEducationTable, null, mBTaxCons.MBAmounts, ref nRTCLimit, true);
                CalcProvincialTuitionEducation(Client, Client.MB428NRTC, Client.MBS11, ref nRTCLimit, mBTaxCons.MBAmounts, T1Province.MB);
                decimal clientTransfer = CalcProvincialSpouseTransferAmounts(Client, Client.MB428NRTC, Client.MBS2, Client.MBS2A, Client.MBCredits, null, null, mBTaxCons.MBAmounts, ref nRTCLimit, T1Province.MB);
                // The transfer is prorated by T1Calc[3] over DaysInYear and written to MB428NRTC
                // at TPF1YStringLengthMax and to MBS2[8]; 1000 with T1Calc[3] of 73 and DaysInYear
                // of 365 gives 200.
                StructUtil.Assign2Values(Client.MB428NRTC, TPF1YStringLengthMax, Client.MBS2, 8, clientTransfer * Client.T1Calc[3] / TaxConstants.DaysInYear);
                // The family benefit and finishing steps come last, after all transfers are set.
                CalcMBFamilyTaxBenefit(Client, T1Spouse);
                FinishProvincialNRTC(Client, Client.MB428NRTC, Client.MBS11);
            }
            else
            {
                // The spouse gets a separate limit from the spouse's own MB428[61]; client and
                // spouse calls alternate step by step, so each call sees the partner's groups as
                // filled by the step before.
                decimal nRTCLimit2 = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.MB428[61], 100m, mBTaxCons.MBTaxRates[0]));
                CalcProvincialNRTCPart1((T12012Client)Client, T1Spouse, Client.MB428NRTC, Client.MBCredits, mBTaxCons.MBAmounts);
                CalcProvincialNRTCPart1(T1Spouse, (T12012Client)Client, T1Spouse.MB428NRTC, T1Spouse.MBCredits, mBTaxCons.MBAmounts);
                CalcProvincialNRTCPart2((T12012Client)Client, T1Spouse, Client.MB428NRTC, Client.MBCredits, null, Client.MBCreditsTable, Client.MBCreditsTable2, Client.MBCreditsAllowableAmount, T1Spouse.MB428NRTC, T1Spouse.MBCredits, T1Spouse.MBCreditsTable, T1Spouse.MBCreditsTable2, AReduceClientTransfer: false, AReduceSpouseTransfer: false, ref nRTCLimit, mBTaxCons.MBAmounts, mBTaxCons.MBTaxRates, AReverse: false, T1Province.MB, Client.T1Info.B[11] == 4);
                CalcProvincialNRTCPart2(T1Spouse, (T12012Client)Client, T1Spouse.MB428NRTC, T1Spouse.MBCredits, null, T1Spouse.MBCreditsTable, T1Spouse.MBCreditsTable2, T1Spouse.MBCreditsAllowableAmount, Client.MB428NRTC, Client.MBCredits, Client.MBCreditsTable, Client.MBCreditsTable2, AReduceClientTransfer: false, AReduceSpouseTransfer: false, ref nRTCLimit2, mBTaxCons.MBAmounts, mBTaxCons.MBTaxRates, AReverse: true, T1Province.MB, T1Spouse.T1Info.B[11] == 4);
                CalcDependantDisabilityTransfer(Client, T1Spouse, Client.MB428NRTC, Client.MBCreditsDisabilityTransferTable, Client.MBCreditsTuitionEducationTable, T1Spouse.MBCreditsDisabilityTransferTable, mBTaxCons.MBAmounts, ref nRTCLimit, AReverse: false, T1Province.MB);
                CalcDependantDisabilityTransfer(T1Spouse, Client, T1Spouse.MB428NRTC, T1Spouse.MBCreditsDisabilityTransferTable, T1Spouse.MBCreditsTuitionEducationTable, Client.MBCreditsDisabilityTransferTable, mBTaxCons.MBAmounts, ref nRTCLimit2, AReverse: true, T1Province.MB);
                // Whoever has the larger remaining limit runs the tuition transfer first, with the
                // last argument false, and the other follows with true; on a tie the client goes
                // first.
                if (nRTCLimit >= nRTCLimit2)
                {
                    CalcDependantTuitionTransfer(Client, T1Spouse, Client.MB428NRTC, Client.MBCreditsTuitionEducationTable, T1Spouse.MBCreditsTuitionEducationTable, mBTaxCons.MBAmounts, ref nRTCLimit, false);
                    CalcDependantTuitionTransfer(T1Spouse, Client, T1Spouse.MB428NRTC, T1Spouse.MBCreditsTuitionEducationTable, Client.MBCreditsTuitionEducationTable, mBTaxCons.MBAmounts, ref nRTCLimit2, true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse, Client, T1Spouse.MB428NRTC, T1Spouse.MBCreditsTuitionEducationTable, Client.MBCreditsTuitionEducationTable, mBTaxCons.MBAmounts, ref nRTCLimit2, false);
                    CalcDependantTuitionTransfer(Client, T1Spouse, Client.MB428NRTC, Client.MBCreditsTuitionEducationTable, T1Spouse.MBCreditsTuitionEducationTable, mBTaxCons.MBAmounts, ref nRTCLimit, true);
                }
                CalcProvincialTuitionEducation(Client, Client.MB428NRTC, Client.MBS11, ref nRTCLimit, mBTaxCons.MBAmounts, T1Province.MB);
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.MB428NRTC, T1Spouse.MBS11, ref nRTCLimit2, mBTaxCons.MBAmounts, T1Province.MB);
                decimal clientTransfer = CalcProvincialSpouseTransferAmounts(Client, Client.MB428NRTC, Client.MBS2, Client.MBS2A, Client.MBCredits, T1Spouse.MB428NRTC, T1Spouse.MBS11, mBTaxCons.MBAmounts, ref nRTCLimit, T1Province.MB);
                decimal spouseTransfer = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.MB428NRTC, T1Spouse.MBS2, T1Spouse.MBS2A, T1Spouse.MBCredits, Client.MB428NRTC, Client.MBS11, mBTaxCons.MBAmounts, ref nRTCLimit2, T1Province.MB);
                // Only one spouse transfer is kept: the larger wins; if equal, the person with the
                // smaller Schedule2[13] keeps theirs; if that ties too, ClientNumber 0 keeps it.
                // So 400 against 250 zeroes the spouse's, and 300 against 300 with Schedule2[13]
                // of 5 and 8 also zeroes the spouse's.
                if (clientTransfer > spouseTransfer)
                {
                    spouseTransfer = 0m;
                }
                else if (clientTransfer < spouseTransfer)
                {
                    clientTransfer = 0m;
                }
                else if (Client.Schedule2[13] < T1Spouse.Schedule2[13])
                {
                    spouseTransfer = 0m;
                }
                else if (Client.Schedule2[13] > T1Spouse.Schedule2[13])
                {
                    clientTransfer = 0m;
                }
                else if (Client.ClientNumber == 0)
                {
                    spouseTransfer = 0m;
                }
                else
                {
                    clientTransfer = 0m;
                }
                // Both values are prorated and written after the choice, so the zeroed one clears
                // the slots of the person who does not claim.
                StructUtil.Assign2Values(Client.MB428NRTC, TPF1YStringLengthMax, Client.MBS2, 8, clientTransfer * Client.T1Calc[3] / TaxConstants.DaysInYear);
                StructUtil.Assign2Values(T1Spouse.MB428NRTC, TPF1YStringLengthMax, T1Spouse.MBS2, 8, spouseTransfer * T1Spouse.T1Calc[3] / TaxConstants.DaysInYear);
                // Each person's family benefit and finishing step runs with the partner passed
                // second, after both transfers are written.
                CalcMBFamilyTaxBenefit(Client, T1Spouse);
                CalcMBFamilyTaxBenefit(T1Spouse, Client);
                FinishProvincialNRTC(Client, Client.MB428NRTC, Client.MBS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.MB428NRTC, T1Spouse.MBS11);
            }
        }

        /// <summary>
        /// CalcManitobaT1256
        /// </summary>
        public static void CalcManitobaT1256(T12012Client T1Client, bool MultipleJurisdiction)
        {
            T12012Client Client = T1Client;
            // Slot 3 totals slots 1 and 2, and slot 4 bounds it by 9000 through CFindMin. Slot 6
            // bounds slot 4 again by the limit in slot 5, and slot 9 is slot 3 less slot 6 through
            // copies in 7 and 8. With 12000 in slot 3 and 4000 in slot 5, slot 6 is 4000 and slot
            // 9 is 8000.
            Client.T1256[0] = TaxConstants.TaxYear;
            Client.T1256[3] = Client.T1256.NCSum(new int[2]
            {
                1, 2
            });
            Client.T1256[4] = MathUtil.CFindMin(Client.T1256[3], 9000m);
            // The limit comes from MB428MJ[58] for multiple jurisdictions and from MB428[107]
            // otherwise.
            if (MultipleJurisdiction)
            {
                Client.T1256[5] = Client.MB428MJ[58];
            }
            else
            {
                Client.T1256[5] = Client.MB428[107];
            }
            Client.T1256[6] = MathUtil.CFindMin(Client.T1256[4], Client.T1256[5]);
            Client.T1256[7] = Client.T1256[3];
            Client.T1256[8] = Client.T1256[6];
            Client.T1256[9] = MathUtil.CFindPos(Client.T1256[7] - Client.T1256[8]);
            // Slot 11 is CFindPos of slot 9 less the total of slots 10, 13 and 50; slot 12 copies
            // T1Info[7].
            Client.T1256[14] = Client.T1256.NCSum(new int[3]
            {
                10, 13, 50
            });
            Client.T1256[11] = MathUtil.CFindPos(Client.T1256[9] - Client.T1256[14]);
            Client.T1256[12] = Client.T1Info[7];
        }

        /// <summary>
        /// CalcManitobaT1241
        /// </summary>
        public static void CalcManitobaT1241(T12012Client T1Client, bool MultiJurisdiction)
        {
            T12012Client Client = T1Client;
            Client.T1241[0] = TaxConstants.TaxYear;
            // Slot 1 adds CFindPos of T101Summary[14] to column 43 of the T5013 table; slot 3
            // applies the percentage in slot 2 and CDollar, so 10000 at 10 gives 1000 before
            // CDollar.
            Client.T1241[1] = MathUtil.CFindPos(Client.T101Summary[14]) + SumT5013Table(Client, 43);
            Client.T1241[2] = TaxConstants.MBFlowThroughMiningExpendituresRate;
            Client.T1241[3] = MathUtil.CDollar(Client.T1241[1] * Client.T1241[2] / 100m);
            if (MultiJurisdiction)
            {
                Client.T1241[5] = Client.MB428MJ[137];
            }
            else
            {
                Client.T1241[5] = Client.MB428[169];
            }
            // Slot 12 adds slot 11 to the new amount in slot 3; the claim in slot 13 (copied to 6
            // and 8) is bounded by the limit in slot 5, and slot 9 keeps the rest of slot 12, read
            // through its copy in 7.
            Client.T1241[12] = Client.T1241.NCSum(new int[2]
            {
                11, 3
            });
            Client.T1241[7] = Client.T1241[12];
            Client.T1241[13] = MathUtil.CFindMin(Client.T1241[12], Client.T1241[5]);
            Client.T1241[6] = Client.T1241[13];
            Client.T1241[8] = Client.T1241[6];
            Client.T1241[10] = Client.T1Info[7];
            Client.T1241[9] = MathUtil.CFindPos(Client.T1241[7] - Client.T1241[8]);
        }

        /// <summary>
        /// CalcManitobaT12561
        /// </summary>
        public static void CalcManitobaT12561(T12012Client T1Client, bool MultipleJurisdiction)
        {
            T12012Client Client = T1Client;
            Client.T12561[0] = TaxConstants.TaxYear;
            // The limit in slot 2 comes from MB428MJ[60] for multiple jurisdictions and from
            // MB428[58] otherwise.
            if (MultipleJurisdiction)
            {
                Client.T12561[2] = Client.MB428MJ[60];
            }
            else
            {
                Client.T12561[2] = Client.MB428[58];
            }
            // Slot 9 totals slots 8 and 1; the claim in slot 3 is the least of that total as
            // capped in slot 10, the limit in slot 2 and the constant cap.
            Client.T12561[9] = Client.T12561.NCSum(new int[2]
            {
                8, 1
            });
            Client.T12561[10] = MathUtil.CFindMin(Client.T12561[9], TaxConstants.MBCommunityEmterpriseInvestmentTacCredit);
            Client.T12561[3] = MathUtil.CFindMinList(new decimal[3]
            {
                Client.T12561[10], Client.T12561[2], TaxConstants.MBCommunityEmterpriseInvestmentTacCredit
            });
            // Slots 4 to 6 show the excess of slot 9 over the claim only when there is one;
            // otherwise ClearReals resets them. With 1000 in slot 9 and 600 claimed, slot 6 gets
            // 400.
            if (Client.T12561[9] > Client.T12561[3])
            {
                Client.T12561[4] = Client.T12561[9];
                Client.T12561[5] = Client.T12561[3];
                Client.T12561[6] = MathUtil.CFindPos(Client.T12561[4] - Client.T12561[5]);
            }
            else
            {
                Client.T12561.ClearReals(new int[3]
                {
                    4, 5, 6
                });
            }
        }

        /// <summary>
        /// CalcManitobaT1299
        /// </summary>
        public static void CalcManitobaT1299(T12012Client T1Client, bool MultipleJurisdiction)
        {
            T12012Client Client = T1Client;
            Client.T1299[0] = TaxConstants.TaxYear;
            // S[0] is T1Info.S[3] and S[4] joined by one space, so "A" and "B" give "A B".
            string[] s = Client.T1299.S;
            int num = 0;
            string format = "{0} {1}";
            object[] array = new string[2]
            {
                Client.T1Info.S[3],
                Client.T1Info.S[4]
            };
            s[num] = string.Format(format, array);
            Client.T1299.S[1] = Client.T1Info.S[1];
            Client.T1299.S[2] = Client.T1Info.S[7];
            // Slot 4 applies the percentage in slot 3 to slot 2, and slot 5 adds it to slot 1.
            Client.T1299[3] = TaxConstants.MBBookPublishingLabourCost;
            Client.T1299[4] = MathUtil.CSafeDivide(Client.T1299[2] * Client.T1299[3], 100m);
            Client.T1299[5] = Client.T1299.NCSum(new int[2]
            {
                1, 4
            });
            // Slot 10 scales slot 8 by slot 9 over slot 11 through CMulDiv; these are copies of
            // slots 5, 6 and 7, so slot 10 is slot 5 times the ratio of slot 6 to slot 7.
            Client.T1299[8] = Client.T1299[5];
            Client.T1299[9] = Client.T1299[6];
            Client.T1299[11] = Client.T1299[7];
            Client.T1299[10] = MathUtil.CMulDiv(Client.T1299[8], Client.T1299[9], Client.T1299[11]);
            Client.T1299[12] = Client.T1299[10];
            Client.T1299[14] = Client.T1299.NCSum(new int[2]
            {
                12, 13
            });
            // Slot 16 applies the rate to slot 14 (12 plus 13), bounded by MBBookPublishingMax;
            // slot 52 applies a second rate to slot 50 with no bound, and slot 20 totals both.
            Client.T1299[15] = TaxConstants.MBBookPublishingTaxCredit;
            Client.T1299[16] = MathUtil.CFindMin(TaxConstants.MBBookPublishingMax, MathUtil.CSafeDivide(Client.T1299[14] * Client.T1299[15], 100m));
            Client.T1299[51] = TaxConstants.MBBookPublishingRate2;
            Client.T1299[52] = MathUtil.CSafeDivide(Client.T1299[50] * Client.T1299[51], 100m);
            Client.T1299[20] = Client.T1299.NCSum(new int[2]
            {
                16, 52
            });
        }

        /// <summary>
        /// CalcManitobaT1005
        /// </summary>
        public static void CalcManitobaT1005(T12012Client T1Client, bool MultiJurisdiction)
        {
            T12012Client Client = T1Client;
            // Slot 9 copies T1Info[7]. S[1] gets characters 2 and 3 of TaxYear's text, the last
            // two digits of a four-digit year, only when slot 11 is positive; otherwise it gets
            // two spaces.
            Client.T1005[9] = Client.T1Info[7];
            if (Client.T1005[11] > 0m)
            {
                string text = TaxConstants.TaxYear.ToString();
                Client.T1005.S[1] = text.Substring(2, 2);
            }
            else
            {
                Client.T1005.S[1] = "  ";
            }
            Client.T1005[1] = TaxConstants.MBT1005TuitionRate1;
            Client.T1005[TPF1YStringLengthMax] = TaxConstants.MBT1005TuitionRate2;
            // Slot 20 adds slots 14 and 11; slot 5 takes it at rate 2, bounded by 2500, and slot 2
            // takes the same amount (through slot 8) at rate 1, bounded by 25000.
            Client.T1005[20] = Client.T1005[14] + Client.T1005[11];
            Client.T1005[5] = MathUtil.CFindMin(MathUtil.CMulDiv(Client.T1005[20], Client.T1005[TPF1YStringLengthMax], 100m), 2500.0m);
            Client.T1005[8] = Client.T1005[20];
            Client.T1005[2] = MathUtil.CFindMin(MathUtil.CMulDiv(Client.T1005[8], Client.T1005[1], 100m), 25000.0m);
            // Slot 25 (27 plus 10) is taken off slot 2, and the result is written to both slot 23
            // and slot 16.
            Client.T1005[25] = Client.T1005[27] + Client.T1005[10];
            StructUtil.Assign2Values(Client.T1005, 23, Client.T1005, 16, MathUtil.CFindPos(Client.T1005[2] - Client.T1005[25]));
            if (MultiJurisdiction)
            {
                Client.T1005[6] = Client.MB428MJ[63];
            }
            else
            {
                Client.T1005[6] = Client.MB428[121];
            }
            // A claim in slots 7 and 17 is made only when T1.B[6] is 4 and T1Info[6] is zero. A
            // nonzero T1Info[4] drops the slot 5 bound, leaving the lesser of slot 23 and the
            // limit in slot 6. Otherwise both slots are zero.
            if (Client.T1.B[6] == 4 && Client.T1Info[6] == 0m)
            {
                if (Client.T1Info[4] != 0m)
                {
                    StructUtil.Assign2Values(Client.T1005, 7, Client.T1005, 17, MathUtil.CFindMinList(new decimal[2]
                    {
                        Client.T1005[23],
                        Client.T1005[6]
                    }));
                }
                else
                {
                    StructUtil.Assign2Values(Client.T1005, 7, Client.T1005, 17, MathUtil.CFindMinList(new decimal[3]
                    {
                        Client.T1005[5],
                        Client.T1005[6],
                        Client.T1005[23]
                    }));
                }
            }
            else
            {
                StructUtil.Assign2Values(Client.T1005, 7, Client.T1005, 17, 0);
            }
            // Slot 18 is CFindPos of slot 16 less the claim in slot 17.
            Client.T1005[18] = MathUtil.CFindPos(Client.T1005[16] - Client.T1005[17]);
        }
    }
}
