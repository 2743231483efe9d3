/*
 * Computes Ontario provincial tax after credits, New Brunswick basic tax and non-refundable
 * credits, an RC310 income adjustment, a New Brunswick reduction carried to a spouse, and a
 * venture capital share credit. Every method is static and writes its results into numbered slots
 * of the client's form structures (ON428, NB428, NB428NRTC, T5006, T1), and later slots are built
 * from earlier ones, so the order of steps inside each method matters. CalcNBNRTC reads NB428[35],
 * which CalcNBTax1 writes, so CalcNBTax1 must run first for current values. CalcONTax2 and
 * CalculateLabourSponseredVentureCapTaxCredit both write T5006[32], so whichever runs last decides
 * that value.
 */
using System;
using System.Collections;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

using ProFileTL.Client;
using ProFileTL.Group;

using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;

using Province = Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Fills ON428 from credits, dividends, minimum tax, dependant reductions, surtax, the
        /// foreign tax credit and the LSIF/ROIF share credits. It reads ON428NRTC[47] and
        /// ON428[35], which must already be computed. T1Spouse may be null; AMultipleJurisdictions
        /// only decides whether T1[313] is written at the end.
        /// </summary>
        public static void CalcONTax2(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            T1Client.ON428[111] = T1Client.ON428NRTC[47]; // NON-REFUNDABLE TAX CREDITS


            // Ontario's dividend credit; the two rates and the 0.1 factor are handed to the shared
            // helper CalculateProvincialDividends.
            T1Client.ON428[40] = CalculateProvincialDividends(T1Client,
                                                                                                            T1Client.ONCredits, Province.T1Province.Ontario, TaxConstants.ONDividendTaxCreditRate,
                                                                                                            TaxConstants.ONDividendTaxCreditRate2, 0.1M);

            T1Client.ON428[41] = CalcOverseasTaxCredit(T1Client, Intuit.Tax.ProfileSupport.Province.T1Province.Ontario);

            T1Client.ON428[42] = TaxConstants.ONOverseasEmploymentTaxCreditRate;
            // The overseas amount in slot 41 times the rate in slot 42 as a percent; for example
            // 1000 at a rate of 5 gives 50 before CDollar.
            T1Client.ON428[43] = MathUtil.CDollar(T1Client.ON428[41] * (T1Client.ON428[42] / 100));

            T1Client.ON428[114] = T1Client.T691[122]; // A. FARM OPTION TP-KEYED
            T1Client.ON428[115] = TaxConstants.ONMinimumTaxRate;
            // Same percent pattern as the overseas credit, applied to the amount in T691[122]:
            // 2000 at a rate of 5 gives 100000 / 100 = 5000 / 100... that is, 2000 * 5 / 100 =
            // 100.
            T1Client.ON428[49] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.ON428[114] * T1Client.ON428[115], 100));
            // BASIC PERSONAL AMOUNT
            bool Selected = T1Client.T1.B[6] == (byte)Province.T1Province.Ontario && T1Client.T1[1] == 0 && T1Client.T1[2] == 0 && (T1Client.T1[120] > T1Client.T1Info[2] || (T1Client.T1[120] == T1Client.T1Info[2] && T1Client.ClientNumber == 0));
            // The basic reduction needs every condition of the Selected test except the T1[120]
            // comparison, plus T691[122] equal to zero, T1Info.B[28] equal to zero and a
            // bankruptcy status other than Other; otherwise slot 64 is zeroed.
            if (T1Client.T691[122] == 0 && T1Client.T1.B[6] == (byte)Province.T1Province.Ontario && T1Client.T1[1] == 0 && T1Client.T1[2] == 0 && T1Client.T1Info.B[28] == 0
                && T1Client.Bankrupt.B[1] != (byte)BankruptStatus.Other)
                T1Client.ON428[64] = TaxConstants.ONBasicReduction;
            else
                T1Client.ON428[64] = 0;
            // Selected, computed just above, decides which return counts dependants: T1[120] must
            // exceed T1Info[2], and on a tie only ClientNumber 0 qualifies. If Selected is false,
            // both counters stay at zero.
            int i;
            int dependantReductionCount = 0;
            int dependantReductionCount2 = 0;
            if (Selected)
            {

                // Convert.ToByte of a bool gives 1 or 0, so the second count starts at 1 only when
                // ONS2[2] and ONS2[8] are both positive.
                dependantReductionCount2 = Convert.ToByte(T1Client.ONS2[2] > 0 && T1Client.ONS2[8] > 0);
                for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
                {
                    TSingleGroup ss = T1Client.T1DependantTable[i];
                    // Dependants under 19 at the end of the tax year go to the first count; the
                    // second count only looks at older dependants.
                    if (MathUtil.UnderAge(
                        TaxConstants.EndOfTaxYear,
                        ss[1],
                        19))
                        dependantReductionCount++;
                    else
                    {
                        // Only older dependants with B[3] or B[4] set are examined. Their amount
                        // is the linked disability-transfer row's field 2 plus field 3 of any
                        // linked row in either credits table; a missing link adds 0.
                        if (ss.B[3] > 0 || ss.B[4] > 0)
                        {

                            TSingleGroup lc = ((TPrimativeGroup)ss).FindLinkSingle(T1Client.ONCreditsDisabilityTransferTable);
                            decimal applicableSchoolDayCareAmount;

                            if (lc != null)
                            {
                                applicableSchoolDayCareAmount = (lc)[2];
                            }
                            else
                            {
                                applicableSchoolDayCareAmount = 0M;
                            }
                            TSingleGroup d = ((TPrimativeGroup)ss).FindLinkSingle(T1Client.ONCreditsTable);
                            if (d != null)
                            {
                                applicableSchoolDayCareAmount = applicableSchoolDayCareAmount + (d)[3];
                            }
                            d = ((TPrimativeGroup)ss).FindLinkSingle(T1Client.ONCreditsTable2);
                            if (d != null)
                            {
                                applicableSchoolDayCareAmount = applicableSchoolDayCareAmount + (d)[3];
                            }

                            // The dependant counts when B[2] is set and ON428NRTC[8] is positive,
                            // or when any linked amount is positive. Otherwise the spouse's return
                            // gets the same test.
                            if ((ss.B[2] > 0 && T1Client.ON428NRTC[8] > 0) || applicableSchoolDayCareAmount > 0)
                                dependantReductionCount2++;
                            else if (T1Spouse != null)
                            {
                                // The spouse's dependant is read at the same index i, so both
                                // dependant tables are expected to line up row for row.
                                TExpandingGroupRow ed = T1Spouse.T1DependantTable[i];

                                lc = ((TPrimativeGroup)ed).FindLinkSingle(T1Spouse.ONCreditsDisabilityTransferTable);

                                if (lc != null)
                                {
                                    applicableSchoolDayCareAmount = (lc)[2];
                                }
                                else
                                {
                                    applicableSchoolDayCareAmount = 0M;
                                }
                                d = ((TPrimativeGroup)ed).FindLinkSingle(T1Spouse.ONCreditsTable);
                                if (d != null)
                                {
                                    applicableSchoolDayCareAmount = applicableSchoolDayCareAmount + (d)[3];
                                }
                                d = ((TPrimativeGroup)ed).FindLinkSingle(T1Spouse.ONCreditsTable2);
                                if (d != null)
                                {
                                    applicableSchoolDayCareAmount = applicableSchoolDayCareAmount + (d)[3];
                                }
                                // Same rule as for the client, using the spouse's links and the
                                // spouse's ON428NRTC[8]; the amount is rebuilt from zero, not
                                // added to the client's.
                                if (((TSingleGroup)ed).B[2] > 0 && T1Spouse.ON428NRTC[8] > 0 || applicableSchoolDayCareAmount > 0)
                                    dependantReductionCount2++;
                            }
                        }
                    }
                }

            }
            // Both counts are kept only under the same T691, T1Info and bankruptcy gate as the
            // basic reduction; otherwise they become zero.
            if (T1Client.T691[122] == 0 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != (byte)BankruptStatus.Other)
            {
                T1Client.ON428[65] = dependantReductionCount;
            }
            else
                T1Client.ON428[65] = 0;   // ELECTED DEPENDANTS UNDER 19:
            T1Client.ON428[66] = TaxConstants.ONDependantReduction;
            // Count times the per-dependant amount; for example 2 dependants at 250 gives 500.
            T1Client.ON428[67] = MathUtil.CDollar(T1Client.ON428[65] * T1Client.ON428[66]);
            if (T1Client.T691[122] == 0 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != (byte)BankruptStatus.Other)
            {
                T1Client.ON428[68] = dependantReductionCount2;
            }
            else
                T1Client.ON428[68] = 0;
            T1Client.ON428[69] = TaxConstants.ONDependantReduction;
            // The same product for the second count, here without CDollar.
            T1Client.ON428[70] = T1Client.ON428[68] * T1Client.ON428[69];

            T1Client.ON428.NCSum(new int[] { 64, 67, 70 }); // REDUCTION OF INCOME TAX PAYABLE

            T1Client.ON428[168] = T1Client.Schedule1[12]; // PREMIUMS PAID 
            T1Client.ON428[169] = TaxConstants.ONMinimumTaxRate;
            T1Client.ON428[46] = MathUtil.CDollar(T1Client.ON428[168] * (T1Client.ON428[169] / 100));
            // All of the credits are added together; slot 48 then takes this total off the basic
            // tax in slot 35, through CFindPos.
            T1Client.ON428[47] = T1Client.ON428.NCSum(new int[] { 40, 43, 46, 111 }); // TOTAL
            T1Client.ON428[48] = MathUtil.CFindPos(T1Client.ON428[35] - T1Client.ON428[47]);
            // Tax after credits plus the minimum-tax amount from slot 49.
            T1Client.ON428[50] = T1Client.ON428.Sum(48, 49); // TAX


            T1Client.ON428[51] = T1Client.ON428[50];
            T1Client.ON428[52] = TaxConstants.ONSurtaxAmount1;
            T1Client.ON428[53] = TaxConstants.ONSurtaxRate1;
            // First surtax tier: the part of slot 51 above the threshold times the rate as a
            // percent. With 5000 over a 4000 threshold at 20, this gives 1000 * 0.2 = 200.
            T1Client.ON428[54] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.ON428[51]
                - T1Client.ON428[52]) * (T1Client.ON428[53] / 100));
            T1Client.ON428[55] = T1Client.ON428[50];
            T1Client.ON428[56] = TaxConstants.ONSurtaxAmount2;
            T1Client.ON428[57] = TaxConstants.ONSurtaxRate2;
            // Second tier, taken on the same base (slot 50) but with its own threshold and rate;
            // slot 59 adds the two tiers.
            T1Client.ON428[58] = MathUtil.CDollar(MathUtil.CFindPos(
                T1Client.ON428[55] - T1Client.ON428[56]) * (T1Client.ON428[57] / 100));
            T1Client.ON428[59] = T1Client.ON428.NCSum(new int[] { 54, 58 });
            T1Client.ON428[60] = T1Client.ON428.NCSum(new int[] { 50, 59 }); // TOTAL
            T1Client.ON428[71] = T1Client.ON428.NCSum(new int[] { 64, 67, 70 });
            T1Client.ON428[72] = T1Client.ON428[71];
            // The reduction total from slots 64, 67 and 70 is doubled. For example, 300 becomes
            // 600; against 500 of tax in slot 74, slot 75 is 100 and slot 76 is 500 - 100 = 400.
            T1Client.ON428[73] = T1Client.ON428[72] * 2;
            T1Client.ON428[74] = T1Client.ON428[60];
            // The reduction is allowed only for these three bankruptcy statuses; any other status
            // sets slot 75 to 0, and slot 76 keeps the full total.
            if (new ArrayList(new[]
                                          {
                                              BankruptStatus.None,
                                              BankruptStatus.SpouseDeceased,
                                              BankruptStatus.FilingByLegalRepresenative
                                          }).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))

                T1Client.ON428[75] = MathUtil.CFindPos(T1Client.ON428[73] - T1Client.ON428[74]);
            else
                T1Client.ON428[75] = 0;
            T1Client.ON428[76] = MathUtil.CFindPos(T1Client.ON428[60] - T1Client.ON428[75]); // TOTAL

            // The foreign tax credit is worked out against tax after the reduction plus the
            // dividend and overseas credits (slots 40 and 43), using field 4 of T2203Income row 4.
            if (T1Client.T1.B[6] == (byte)Province.T1Province.Ontario &&
                T1Client.T1Info.B[28] == 0)
                T1Client.ON428[61] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[4])[4], MathUtil.CFindPos(T1Client.ON428.NCSum(new int[] { 76, 40, 43 })), AMultipleJurisdictions);
            else
                T1Client.ON428[61] = 0;
            T1Client.ON428[62] = MathUtil.CFindPos(T1Client.ON428[76] - T1Client.ON428[61]);
            // The share credits apply only under the same Ontario and T1Info.B[28] gate; otherwise
            // only slots 77 and 112 are cleared.
            if (T1Client.T1.B[6] == (byte)Province.T1Province.Ontario &&
                T1Client.T1Info.B[28] == 0)
            {
                // Only share rows with B[1] equal to 1 count. R[2] plus R[3] is taken at 0.05, and
                // each side of the sum in T5006[32] is held to its own certificate limit.
                decimal ROIFTotalShares = 0;
                for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T5006SharesTable[i]).B[1] == 1)
                        ROIFTotalShares += (((TSingleGroup)T1Client.T5006SharesTable[i]).R[2] + ((TSingleGroup)T1Client.T5006SharesTable[i]).R[3]) * 0.05M;
                }
                T1Client.T5006[32] = MathUtil.CFindPos(MathUtil.CDollar(MathUtil.CFindMin((T1Client.T5006.NCSum(new int[] { 21, 22, 23, 24 }) * TaxConstants.ONROIF) + T1Client.T5006[28], TaxConstants.ONLSIFTaxCreditCertificateA)
            + MathUtil.CFindMin(ROIFTotalShares + T1Client.T5006[30], TaxConstants.ONLSIFTaxCreditCertificateB)));
                decimal localoCGtotalShares = 0;
                for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T5006SharesTable[i]).B[1] == 1)
                        localoCGtotalShares += ((TSingleGroup)T1Client.T5006SharesTable[i]).R[3] * 0.05M;
                }
                decimal localROIFtotalShares = 0;
                for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T5006SharesTable[i]).B[1] == 1)
                        localROIFtotalShares += ((TSingleGroup)T1Client.T5006SharesTable[i]).R[2] * 0.05M + T1Client.T5006[30];
                }
                // Slots 21 to 24 plus T5006[28] turned back into an amount by dividing by ONROIF.
                // If ONROIF were 0.05, a 50 credit would add 1000.
                T1Client.ON428[77] = MathUtil.CDollar(T1Client.T5006.NCSum(new int[] { 21, 22, 23, 24 }) + MathUtil.CSafeDivide(T1Client.T5006[28], TaxConstants.ONROIF));
                // ROIFTotalShares is reused by each of the loops below and is reset to zero before
                // each one, so earlier sums don't carry over.
                ROIFTotalShares = 0;
                for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T5006SharesTable[i]).B[1] == 1)
                        ROIFTotalShares += ((TSingleGroup)T1Client.T5006SharesTable[i]).R[2] + ((TSingleGroup)T1Client.T5006SharesTable[i]).R[3];
                }
                // Share amounts from R[2] and R[3], plus T5006[30] grossed up by 0.05: a T5006[30]
                // of 50 adds 1000.
                T1Client.ON428[112] = ROIFTotalShares + MathUtil.CSafeDivide(T1Client.T5006[30], 0.05M);
                // theROIF2 is the full credit before any limit; theROIF7 caps it at the tax left
                // in slot 62.
                decimal theROIF2 = (((T1Client.ON428[77] * TaxConstants.ONROIF) + (T1Client.ON428[112] * TaxConstants.ONLSIF)));
                decimal theROIF7 = MathUtil.CFindMin(T1Client.ON428[62], theROIF2);

                // The credits are split into first parts (slots 21 and 23 with T5006[28]; R[2]
                // shares with T5006[30]) and second parts (slots 22 and 24; R[3] shares). These
                // parts are used when the tax limit binds.
                decimal theLSIFgbaFirstpart = T1Client.T5006.NCSum(new int[] { 21, 23 }) * TaxConstants.ONROIF + T1Client.T5006[28];

                ROIFTotalShares = 0;
                for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T5006SharesTable[i]).B[1] == 1)
                        ROIFTotalShares += ((TSingleGroup)T1Client.T5006SharesTable[i]).R[2];
                }
                decimal theLSIFfbaFirstpart = ROIFTotalShares * TaxConstants.ONLSIF + T1Client.T5006[30];

                decimal theLSIFgbaSecondpart = T1Client.T5006.NCSum(new int[] { 22, 24 }) * TaxConstants.ONROIF;

                ROIFTotalShares = 0;
                for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
                {
                    if (((TSingleGroup)T1Client.T5006SharesTable[i]).B[1] == 1)
                        ROIFTotalShares += ((TSingleGroup)T1Client.T5006SharesTable[i]).R[3];
                }
                decimal theLSIFfbaSecondpart = ROIFTotalShares * TaxConstants.ONLSIF; 

                // Slots 78, 113 and T5006[35] are set only when T2203[6] is zero; otherwise they
                // keep their earlier values.
                if (T1Client.T2203[6] == 0)
                {
                    // The full credit exceeds the tax in slot 62, so the tax must be shared
                    // between the two credits. Otherwise each credit is just held to its own
                    // certificate limit.
                    if (theROIF2 > theROIF7)
                    {
                        if (theLSIFgbaFirstpart + theLSIFfbaFirstpart >= theROIF7)
                        {
                            // The first parts alone cover the limit: slot 78 takes its first part
                            // up to the tax, and slot 113 takes what tax is left. With tax 1000,
                            // 600 and 700: 78 = 600, 113 = min(700, 400) = 400, before the
                            // certificate limits.
                            T1Client.ON428[78] = MathUtil.CFindMin(MathUtil.CFindMin(theLSIFgbaFirstpart, T1Client.ON428[62]),
                                        TaxConstants.ONLSIFTaxCreditCertificateA);
                            T1Client.ON428[113] = MathUtil.CFindMin(MathUtil.CFindMin(theLSIFfbaFirstpart, MathUtil.CFindPos(T1Client.ON428[62] - T1Client.ON428[78])),
                                                    TaxConstants.ONLSIFTaxCreditCertificateB);
                        }
                        else
                        {

                            // Here the first parts fall short of the limit. Slot 78 may include
                            // its second part but leaves room for the other first part; slot 113
                            // then takes the tax that remains.
                            T1Client.ON428[78] = MathUtil.CFindMin(MathUtil.CFindMin(

                                theLSIFgbaFirstpart + theLSIFgbaSecondpart, MathUtil.CFindPos(T1Client.ON428[62] - theLSIFfbaFirstpart)),

                                TaxConstants.ONLSIFTaxCreditCertificateA);
                            T1Client.ON428[113] = MathUtil.CFindMin(MathUtil.CFindMin(

                                theLSIFfbaFirstpart + theLSIFfbaSecondpart, MathUtil.CFindPos(T1Client.ON428[62] - T1Client.ON428[78])),

                                TaxConstants.ONLSIFTaxCreditCertificateB);
                        }



                    }
                    else
                    {
                        T1Client.ON428[78] = MathUtil.CFindMin(T1Client.ON428[77] * TaxConstants.ONROIF,
                                        TaxConstants.ONLSIFTaxCreditCertificateA);
                        T1Client.ON428[113] =
                            MathUtil.CFindMin(T1Client.ON428[112] * TaxConstants.ONLSIF,
                                        TaxConstants.ONLSIFTaxCreditCertificateB);
                    }

                    // The two credits actually claimed go into T5006[35], and T5006[38] is zeroed.
                    T1Client.T5006[35] = T1Client.ON428.NCSum(new int[] { 78, 113 });
                    T1Client.T5006[38] = 0;
                }
            }
            else
            {
                T1Client.ON428.ClearReals(new int[] { 77, 112 });
            }
            // Like the share credits, slots 82 and 83 and the health premium are recomputed only
            // when T2203[6] is zero.
            if (T1Client.T2203[6] == 0)
            {

                if (T1Client.T1.B[6] == (byte)Province.T1Province.Ontario &&
                    T1Client.T1Info.B[28] == 0)
                    T1Client.ON428[82] = T1Client.ON428.NCSum(new int[] { 78, 113 });
                else
                    T1Client.ON428[82] = 0;
                // Tax after the share credits. ProvHealthPremiumCalc then works on ON428 directly,
                // and its last argument carries the same Ontario gate.
                T1Client.ON428[83] = MathUtil.CFindPos(T1Client.ON428[62] - T1Client.ON428[82]);
                ProvHealthPremiumCalc(T1Client.ON428, T1Client.Bankrupt, TaxConstants.ONHealthPremiums,
                                       T1Client.T1.B[6] == (byte)Province.T1Province.Ontario && T1Client.T1Info.B[28] == 0);

            }


            // T1[313] is written only for a single jurisdiction. The call reads slots 34, 61 and
            // 83, including slot 83 when it was not recomputed above.
            if (!AMultipleJurisdictions)
            {
                // The province value 5, cast to T1Province, is passed as it stands, along with
                // R[1] of row 5 in T1206RateTable.
                decimal x = ProvincialSplitLine428(T1Client, (Intuit.Tax.ProfileSupport.Province.T1Province)5, T1Client.ON428[34], ((TSingleGroup)T1Client.T1206RateTable[5]).R[1], T1Client.ON428[61], T1Client.ON428[83], 100);



                T1Client.T1[313] = x;
            }
        }


        /// <summary>
        /// Fills NB428 slots 1, 33, 34 and 35; NB428[35] is the total that CalcNBNRTC later starts
        /// from. AMultipleJurisdictions is not read here.
        /// </summary>
        public static void CalcNBTax1(T12011Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.NB428[1] = T1Client.T1[133]; // NET FEDERAL TAX
            // Tax by bracket is computed on slot 1 into NB428Toni, using the thresholds, the tax
            // at each threshold and the rates. Slot 33 then adds column 6 of those slips.
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NB428[1], T1Client.NB428Toni,
                TaxConstants.NBTaxIncomeThreshold, TaxConstants.NBTaxTaxOnIncomeThreshold, TaxConstants.NBTaxRates);
            T1Client.NB428[33] = T1Client.NB428Toni.SumSlips(6); // BASIC PROVINCIAL OR TERRITORIAL TAX
            // Split-income tax, at R[0] of row 7 in T1206RateTable; slot 35 adds it to the bracket
            // tax.
            T1Client.NB428[34] = ProvincialSplitIncomeTax(T1Client, Province.T1Province.NewBrunswick, ((TSingleGroup)T1Client.T1206RateTable[7]).R[0]);

            T1Client.NB428[35] = T1Client.NB428.Sum(33, 34);
        }

        /// <summary>
        /// Works out New Brunswick non-refundable credits for the client and, if one is given, the
        /// spouse, including transfers between the two. Each return carries a limit, passed by ref
        /// through every call, so each step sees what the earlier steps left and the order of calls
        /// matters.
        /// </summary>
        public static void CalcNBNRTC(T12011Client T1Client, T12011Client T1Spouse)
        {
            decimal fRef1, fRef2;
            TaxConstantsBase Tax = TaxConstants;
            // NB428[35] is turned back into an income amount at the lowest rate: a tax of 968 at a
            // rate of 9.68 gives 968 * 100 / 9.68 = 10000. The spouse's own amount is computed
            // only in the spouse branch.
            decimal BasicPersonalLSIFandROIFFRef = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.NB428[35], 100, Tax.NBTaxRates[0]));
            // With no spouse, only the client is worked out, and the method returns early, so the
            // two finishing calls at the end run only when there is a spouse.
            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.NB428NRTC,
                    T1Client.NBCredits, TaxConstants.NBAmounts);
                CalcProvincialNRTCPart2(T1Client, null, T1Client.NB428NRTC,
                    T1Client.NBCredits, null, T1Client.NBCreditsTable, T1Client.NBCreditsTable2, T1Client.NBCreditsAllowableAmount,
                    null, null, null, null, false, false, ref BasicPersonalLSIFandROIFFRef, TaxConstants.NBAmounts, TaxConstants.NBTaxRates, false, (Intuit.Tax.ProfileSupport.Province.T1Province)7,
                    T1Client.T1Info.B[11] == (byte)Province.T1Province.NewBrunswick);
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.NB428NRTC, T1Client.NBCreditsDisabilityTransferTable, T1Client.NBCreditsTuitionEducationTable, null, Tax.NBAmounts, ref BasicPersonalLSIFandROIFFRef, true, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.NB428NRTC, T1Client.NBCreditsTuitionEducationTable, null, Tax.NBAmounts, ref BasicPersonalLSIFandROIFFRef, true);
                CalcProvincialTuitionEducation(T1Client, T1Client.NB428NRTC, T1Client.NBS11, ref BasicPersonalLSIFandROIFFRef, Tax.NBAmounts, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                decimal A = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NB428NRTC, T1Client.NBS2, T1Client.NBS2A, T1Client.NBCredits, null, null, Tax.NBAmounts,
                   ref BasicPersonalLSIFandROIFFRef, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                // The spouse transfer amount A is written into both NB428NRTC and field 8 of NBS2.
                StructUtil.Assign2Values(T1Client.NB428NRTC, TPF1YStringLengthMax, T1Client.NBS2, 8, A);
                FinishProvincialNRTC(T1Client, T1Client.NB428NRTC, T1Client.NBS11);
                return;
            }
            else
            {

                // The spouse's limit comes from the spouse's NB428[35] in the same way as the
                // client's.
                decimal BasicPersonalLSIFandROIFFRefSpouse = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.NB428[35], 100,
                    Tax.NBTaxRates[0]));
                CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NB428NRTC, T1Client.NBCredits, Tax.NBAmounts);
                CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NB428NRTC, T1Spouse.NBCredits, Tax.NBAmounts);
                CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NB428NRTC, T1Client.NBCredits, null, T1Client.NBCreditsTable, T1Client.NBCreditsTable2, T1Client.NBCreditsAllowableAmount, T1Spouse.NB428NRTC, T1Spouse.NBCredits, T1Spouse.NBCreditsTable, T1Spouse.NBCreditsTable2, false, false, ref BasicPersonalLSIFandROIFFRef, Tax.NBAmounts, Tax.NBTaxRates, false, (Intuit.Tax.ProfileSupport.Province.T1Province)7, T1Client.T1Info.B[11] == (byte)Province.T1Province.NewBrunswick);
                CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NB428NRTC, T1Spouse.NBCredits, null, T1Spouse.NBCreditsTable, T1Spouse.NBCreditsTable2, T1Spouse.NBCreditsAllowableAmount, T1Client.NB428NRTC, T1Client.NBCredits, T1Client.NBCreditsTable, T1Client.NBCreditsTable2, false, false, ref BasicPersonalLSIFandROIFFRefSpouse, Tax.NBAmounts, Tax.NBTaxRates, true, (Intuit.Tax.ProfileSupport.Province.T1Province)7, T1Spouse.T1Info.B[11] == (byte)Province.T1Province.NewBrunswick);

                CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.NB428NRTC, T1Client.NBCreditsDisabilityTransferTable, T1Client.NBCreditsTuitionEducationTable, T1Spouse.NBCreditsDisabilityTransferTable, Tax.NBAmounts, ref BasicPersonalLSIFandROIFFRef, false, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.NB428NRTC, T1Spouse.NBCreditsDisabilityTransferTable, T1Spouse.NBCreditsTuitionEducationTable, T1Client.NBCreditsDisabilityTransferTable, Tax.NBAmounts, ref BasicPersonalLSIFandROIFFRefSpouse, true, (Intuit.Tax.ProfileSupport.Province.T1Province)7);

                // The return with the larger limit takes the tuition transfer first (last argument
                // false), and the other return goes second (true). On a tie, the client goes
                // first.
                if (BasicPersonalLSIFandROIFFRef >= BasicPersonalLSIFandROIFFRefSpouse)
                {
                    CalcDependantTuitionTransfer(T1Client,
                 T1Spouse,
                 T1Client.NB428NRTC,
                 T1Client.NBCreditsTuitionEducationTable,
                 T1Spouse.NBCreditsTuitionEducationTable,
                 Tax.NBAmounts,
                 ref BasicPersonalLSIFandROIFFRef,
                 false);
                    CalcDependantTuitionTransfer(T1Spouse,
                         T1Client,
                         T1Spouse.NB428NRTC,
                         T1Spouse.NBCreditsTuitionEducationTable,
                         T1Client.NBCreditsTuitionEducationTable,
                         Tax.NBAmounts,
                         ref BasicPersonalLSIFandROIFFRefSpouse,
                         true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse,
                       T1Client,
                       T1Spouse.NB428NRTC,
                       T1Spouse.NBCreditsTuitionEducationTable,
                       T1Client.NBCreditsTuitionEducationTable,
                       Tax.NBAmounts,
                       ref BasicPersonalLSIFandROIFFRefSpouse,
                       false);
                    CalcDependantTuitionTransfer(T1Client,
                         T1Spouse,
                         T1Client.NB428NRTC,
                         T1Client.NBCreditsTuitionEducationTable,
                         T1Spouse.NBCreditsTuitionEducationTable,
                         Tax.NBAmounts,
                         ref BasicPersonalLSIFandROIFFRef,
                         true);
                }

                CalcProvincialTuitionEducation(T1Client, T1Client.NB428NRTC, T1Client.NBS11, ref BasicPersonalLSIFandROIFFRef, Tax.NBAmounts, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NB428NRTC, T1Spouse.NBS11, ref BasicPersonalLSIFandROIFFRefSpouse, Tax.NBAmounts, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                fRef1 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NB428NRTC, T1Client.NBS2, T1Client.NBS2A,
                    T1Client.NBCredits, T1Spouse.NB428NRTC, T1Spouse.NBS11, Tax.NBAmounts,
                    ref BasicPersonalLSIFandROIFFRef, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                fRef2 = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NB428NRTC, T1Spouse.NBS2, T1Spouse.NBS2A,
                    T1Spouse.NBCredits, T1Client.NB428NRTC, T1Client.NBS11, Tax.NBAmounts,
                    ref BasicPersonalLSIFandROIFFRefSpouse, (Intuit.Tax.ProfileSupport.Province.T1Province)7);
                // Only one spouse transfer survives. The larger amount wins; on equal amounts, the
                // one with the lower Schedule2[13] is kept; if that is also equal, ClientNumber 0
                // keeps its own. For example, 500 against 300 zeroes the 300.
                if (fRef1 > fRef2)
                    fRef2 = 0;
                else if (fRef1 < fRef2)
                    fRef1 = 0;
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                    fRef2 = 0;
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                    fRef1 = 0;
                else if (T1Client.ClientNumber == 0)
                    fRef2 = 0;
                else
                    fRef1 = 0;
                // Both amounts are written, and one of them is always zero after the choice above.
                StructUtil.Assign2Values(T1Client.NB428NRTC, TPF1YStringLengthMax, T1Client.NBS2, 8, fRef1);
                StructUtil.Assign2Values(T1Spouse.NB428NRTC, TPF1YStringLengthMax, T1Spouse.NBS2, 8, fRef2);
            }
            FinishProvincialNRTC(T1Client, T1Client.NB428NRTC, T1Client.NBS11);
            FinishProvincialNRTC(T1Spouse, T1Spouse.NB428NRTC, T1Spouse.NBS11);
        }


        /// <summary>
        /// Returns an income amount from RC310 or Schedule2. Either client may be null, and the
        /// result is 0 when both are.
        /// </summary>
        public static decimal GetRC310IncomeAdjustment(T12011Client GPClient, T12011Client GPSpouse)
        {
            decimal sum;
            decimal total_amount_working_income;
            int i;
            sum = 0;
            if (GPClient != null)
            {
                // For a client whose T1.B[3] is not 3, or whose T1Info[4] is zero, the result
                // comes from the client's own RC310 and the method returns at once.
                if (GPClient.T1.B[3] != 3 || GPClient.T1Info[4] == 0)
                {

                    // If T1Info.R[4] is on or after the start of the tax year, R[5] is used as it
                    // is; otherwise CFindMin and CFindPos are applied to R[5] and R[7].
                    if (GPClient.T1Info.R[4] >= (decimal)TaxConstants.StartOfTaxYear)
                    {
                        sum = GPClient.RC310.R[5];
                    }

                    else
                    {
                        sum = MathUtil.CFindPos(MathUtil.CFindMin(GPClient.RC310.R[5], GPClient.RC310.R[7]));
                    }
                    return sum;
                }
            }

            // A non-null client only reaches this point with T1.B[3] equal to 3, so the spouse
            // branch below runs only when GPClient is null.
            if (GPClient != null && GPClient.T1.B[3] == 3)
            {

                sum = GPClient.Schedule2.R[62];
            }
            else if (GPSpouse != null)
            {
                if (GPSpouse.T1.B[3] == 3)
                {
                    sum = GPSpouse.Schedule2.R[62];
                }
                else
                {

                    total_amount_working_income = 0;
                    // Adds R[0] of every Schedule2Income row whose S[0] contains "127", then
                    // applies CFindMin to the spouse's Schedule2.R[62] and that total.
                    for (i = 0; i < GPSpouse.Schedule2Income.GroupCount; i++)
                    {
                        TSingleGroup ss = GPSpouse.Schedule2Income[i];
                        if (ss.S[0].Contains("127"))
                        {
                            total_amount_working_income += ss.R[0];
                        }

                    }
                    sum = MathUtil.CFindPos(MathUtil.CFindMin(GPSpouse.Schedule2.R[62], total_amount_working_income));
                }
            }

            return sum;
        }

        /// <summary>
        /// Zeroes the client's slot 57 and sets the spouse's slot 57 to the client's slot 165; each
        /// slot 58 is slot 56 less slot 57. T1Spouse is used without a null check, so callers must
        /// pass one.
        /// </summary>
        public static void CalcNBUnusedLowIncomeReduction(T12011Client T1Client, T12011Client T1Spouse)
        {
            T1Client.NB428[57] = 0;
            T1Client.NB428[58] = MathUtil.CFindPos(T1Client.NB428[56] - T1Client.NB428[57]);

            T1Spouse.NB428[57] = T1Client.NB428[165];
            T1Spouse.NB428[58] = MathUtil.CFindPos(T1Spouse.NB428[56] - T1Spouse.NB428[57]);

        }

        /// <summary>
        /// Sums share amounts at the rate before or after, depending on each row's ByteField flag,
        /// and writes the capped total into T5006[32], which CalcONTax2 also writes.
        /// </summary>
        public static void CalculateLabourSponseredVentureCapTaxCredit(
           T12011Client T1Client,
           int ByteField,
           decimal beforeRate,
           decimal afterRate,
           decimal beforeMax,
           decimal afterMax)
        {
            int i;
            TSingleGroup ss;
            decimal beforeTotalShares = 0;
            decimal afterTotalShares = 0;
            for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
            {
                ss = T1Client.T5006SharesTable[i];
                // Column 0 and column 2 amounts count only when positive. A flag of 1 uses
                // beforeRate and a flag of 0 uses afterRate, so any other flag value leaves these
                // columns out.
                if (ByteField != 2 && ss[0] > 0 && ss.B[ByteField] == 1)
                    beforeTotalShares += ss[0] * beforeRate;      // OQOF1
                if (ss[2] > 0 && ss.B[ByteField] == 1)
                    beforeTotalShares += ss[2] * beforeRate;      // ROIF - SCOF - OQOF2&3
                if (ByteField != 2 && ss[0] > 0 && ss.B[ByteField] == 0)
                    afterTotalShares += ss[0] * afterRate;      // OQOF1
                if (ss[2] > 0 && ss.B[ByteField] == 0)
                    afterTotalShares += ss[2] * afterRate;      // ROIF - SCOF - OQOF2&3
                // Column 1 is always taken at afterRate unless ByteField is 2, which also leaves
                // out column 0. Column 3 is always taken at afterRate, with no sign or flag test.
                if (ByteField != 2)
                    afterTotalShares += ss[1] * afterRate;      // LSIF 2&3
                afterTotalShares += ss[3] * afterRate;      //QFE
            }
            // The before total plus T5006[28] is capped at beforeMax, then the after total is
            // added and the result is capped at afterMax. With 300 + 100 capped at 350, plus 200,
            // capped at 500: 350 + 200 = 550, so the result is 500.
            T1Client.T5006[32] = MathUtil.CFindMin((MathUtil.CFindMin(beforeTotalShares +
                                                T1Client.T5006[28], beforeMax) + afterTotalShares), afterMax);
        }
    }
}
