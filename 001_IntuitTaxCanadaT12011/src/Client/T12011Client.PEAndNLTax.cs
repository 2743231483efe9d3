/*
 * Computes PE, NF and YT provincial tax figures for one return and, where given, its spouse's, by
 * reading and writing numbered fields on form objects held by T12011Client. The two NRTC methods
 * seed a working tax value and pass it by ref through a fixed chain of shared credit helpers. For
 * couples they run each step for both partners and keep the spouse transfer for one partner only.
 * The NF low income steps share fields in a set order: CalcT1272 writes NF428[39], CalcT1297 reads
 * it and writes NF428[117], CalcNFLowIncomeReduction sets 46, the Part IIA step turns 46 into 53,
 * the unused step writes 41 and 165, and CalcNFTax3 reads 41 and 53.
 */
using System;

using System.Xml.Serialization;
using System.Linq;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;

using Util = Intuit.Tax.ProfileSupport.Util;



namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client
    {
        /// <summary>
        /// Runs the PE nonrefundable credit chain for the client alone, or for the client and
        /// spouse together. Each helper adjusts a per-person working tax value passed by ref, and
        /// each result lands in that person's PE428NRTC.
        /// </summary>
        public static void CalcPENRTC(T12011Client T1Client, T12011Client T1Spouse)
        {
            decimal TmpVal, SpouseCreditTmp;   // tmp, spouse return tmp
            decimal PETax1;
            TaxConstantsBase tempConstants = TaxConstants;

            // Working value for the client, scaled from PE428[45] through CMulDiv with 100 and the
            // first PE rate. Every client-side helper below updates it by ref, and the couple path
            // compares it with the spouse's value.
            PETax1 = Util.MathUtil.CDollar(Util.MathUtil.CMulDiv(T1Client.PE428[45], 100M, tempConstants.PETaxRates[0]));

            // Single path: partner arguments are passed as null or zero, and the transfer result
            // needs no comparison with a partner.
            if (T1Spouse == null)
            {
                T12011Client.CalcProvincialNRTCPart1(T1Client, null, T1Client.PE428NRTC, T1Client.PECredits, TaxConstants.PEAmounts);
                // The last argument is true only when T1Info.B[11] is 9, the same value
                // TransferNumberofYoungChildren tests to pick the PE field.
                T12011Client.CalcProvincialNRTCPart2(T1Client, null, T1Client.PE428NRTC, T1Client.PECredits, null,
                    T1Client.PECreditsTable, T1Client.PECreditsTable2, T1Client.PECreditsAllowableAmount, null, null, null, null,
                    false, false, ref PETax1,
                    TaxConstants.PEAmounts, TaxConstants.PETaxRates, false, T1Province.PE, T1Client.T1Info.B[11] == 9);
                // With no partner, the flag after the working value is true, as on the second call
                // of each pair in the couple path.
                T12011Client.CalcDependantDisabilityTransfer(T1Client, null, T1Client.PE428NRTC, T1Client.PECreditsDisabilityTransferTable,
                    T1Client.PECreditsTuitionEducationTable, null, tempConstants.PEAmounts, ref PETax1, true, T1Province.PE);
                T12011Client.CalcDependantTuitionTransfer(T1Client, null, T1Client.PE428NRTC, T1Client.PECreditsTuitionEducationTable, null,
                    tempConstants.PEAmounts, ref PETax1, true);

                // PE428[63] is cast to int, so any fraction is dropped. The partner count is 0 and
                // the partner bankrupt flag is false.
                T12011Client.CalcAmountForYoungChildren(T1Client, null, T1Client.PE428NRTC, null,
                    (int)T1Client.PE428[63], 0,
                    TaxConstants.PEAmounts.AmountForYoungChildren, T1Client.Bankrupt.B[1] == 1, false);
                T12011Client.CalcProvincialTuitionEducation(T1Client, T1Client.PE428NRTC, T1Client.PES11, ref PETax1, tempConstants.PEAmounts, T1Province.PE);

                // Transfer amount for the single filer, computed after tuition so that it sees the
                // S11 figures just written.
                TmpVal = T12011Client.CalcProvincialSpouseTransferAmounts(T1Client, T1Client.PE428NRTC, T1Client.PES2, T1Client.PES2A,
                    T1Client.PECredits, null, null,
                    tempConstants.PEAmounts, ref PETax1, T1Province.PE);

                // Stores the transfer amount through Assign2Values into PE428NRTC and PES2 before
                // the final step reads them.
                Engine.Util.StructUtil.Assign2Values(T1Client.PE428NRTC, TPF1YStringLengthMax, T1Client.PES2, 8, TmpVal);
                T12011Client.FinishProvincialNRTC(T1Client, T1Client.PE428NRTC, T1Client.PES11);
                // Returning here keeps the couple code below from dereferencing the null spouse.
                return;
            }

            // The spouse's own working value, built from the spouse's PE428[45] the same way as
            // the client's.
            decimal PETaxTmp = Util.MathUtil.CDollar(Util.MathUtil.CMulDiv(T1Spouse.PE428[45], 100M, tempConstants.PETaxRates[0]));   // Spouse result

            // Both Part1 calls run before either Part2 call, so each Part2 call sees the partner's
            // NRTC and credit tables after Part1 has processed them.
            T12011Client.CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECredits, tempConstants.PEAmounts);
            T12011Client.CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECredits, tempConstants.PEAmounts);
            T12011Client.CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECredits, null,
                T1Client.PECreditsTable, T1Client.PECreditsTable2, T1Client.PECreditsAllowableAmount,
                T1Spouse.PE428NRTC, T1Spouse.PECredits, T1Spouse.PECreditsTable, T1Spouse.PECreditsTable2,
                false, false, ref PETax1,
                TaxConstants.PEAmounts, TaxConstants.PETaxRates, false, T1Province.PE, T1Client.T1Info.B[11] == 9);
            // Mirror of the client call with the roles swapped. The flag after the rate table is
            // true here and false on the client call.
            T12011Client.CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECredits, null,
                T1Spouse.PECreditsTable, T1Spouse.PECreditsTable2, T1Spouse.PECreditsAllowableAmount,
                T1Client.PE428NRTC, T1Client.PECredits, T1Client.PECreditsTable, T1Client.PECreditsTable2,
                false, false, ref PETaxTmp,
                TaxConstants.PEAmounts, TaxConstants.PETaxRates, true, T1Province.PE, T1Spouse.T1Info.B[11] == 9);

            // Disability transfers run client first with flag false, then spouse with flag true,
            // each on its own working value.
            T12011Client.CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECreditsDisabilityTransferTable, T1Client.PECreditsTuitionEducationTable,
                T1Spouse.PECreditsDisabilityTransferTable, tempConstants.PEAmounts, ref PETax1, false, T1Province.PE);
            T12011Client.CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECreditsDisabilityTransferTable, T1Spouse.PECreditsTuitionEducationTable,
                T1Client.PECreditsDisabilityTransferTable, tempConstants.PEAmounts, ref PETaxTmp, true, T1Province.PE);

            // The partner with the larger working value, or the client on a tie, runs the tuition
            // transfer first with flag false. The other runs second with flag true. For example,
            // client 3000 and spouse 1200 puts the client first.
            if (PETax1 >= PETaxTmp)
            {
                T12011Client.CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECreditsTuitionEducationTable,
                    T1Spouse.PECreditsTuitionEducationTable, tempConstants.PEAmounts, ref PETax1, false);
                T12011Client.CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECreditsTuitionEducationTable,
                    T1Client.PECreditsTuitionEducationTable, tempConstants.PEAmounts, ref PETaxTmp, true);
            }
            else
            {
                T12011Client.CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECreditsTuitionEducationTable,
                    T1Client.PECreditsTuitionEducationTable, tempConstants.PEAmounts, ref PETaxTmp, false);
                T12011Client.CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECreditsTuitionEducationTable,
                    T1Spouse.PECreditsTuitionEducationTable, tempConstants.PEAmounts, ref PETax1, true);
            }

            // One call handles both partners' young-children counts and bankruptcy flags, writing
            // into both NRTC groups.
            T12011Client.CalcAmountForYoungChildren(T1Client, T1Spouse, T1Client.PE428NRTC, T1Spouse.PE428NRTC,
                (int)T1Client.PE428[63], (int)T1Spouse.PE428[63],
                TaxConstants.PEAmounts.AmountForYoungChildren, T1Client.Bankrupt.B[1] == 1, T1Spouse.Bankrupt.B[1] == 1);
            // Tuition for both partners must be finished before the transfers below, because each
            // transfer call reads the partner's PE428NRTC and PES11.
            T12011Client.CalcProvincialTuitionEducation(T1Client, T1Client.PE428NRTC, T1Client.PES11, ref PETax1, tempConstants.PEAmounts, T1Province.PE);
            T12011Client.CalcProvincialTuitionEducation(T1Spouse, T1Spouse.PE428NRTC, T1Spouse.PES11, ref PETaxTmp, tempConstants.PEAmounts, T1Province.PE);

            TmpVal = T12011Client.CalcProvincialSpouseTransferAmounts(T1Client, T1Client.PE428NRTC, T1Client.PES2, T1Client.PES2A,
                T1Client.PECredits, T1Spouse.PE428NRTC, T1Spouse.PES11,
                tempConstants.PEAmounts, ref PETax1, T1Province.PE);
            SpouseCreditTmp = T12011Client.CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.PE428NRTC, T1Spouse.PES2, T1Spouse.PES2A,
                T1Spouse.PECredits, T1Client.PE428NRTC, T1Client.PES11,
                tempConstants.PEAmounts, ref PETaxTmp, T1Province.PE);

            // Only one partner keeps the spouse transfer. For example, client 500 and spouse 300
            // zeroes the spouse's amount, and the reverse zeroes the client's.
            if (TmpVal > SpouseCreditTmp)
            {
                SpouseCreditTmp = 0;
            }
            else if (TmpVal < SpouseCreditTmp)
            {
                TmpVal = 0;
            }
            else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
            {
                // Equal amounts fall through to Schedule2[13]: the partner with the lower value
                // keeps the credit.
                SpouseCreditTmp = 0;
            }
            else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
            {
                TmpVal = 0;
            }
            // If still tied, break the tie by client number, in client/spouse order
            else if (T1Client.ClientNumber == 0)
            {
                SpouseCreditTmp = 0;
            }
            else
            {
                TmpVal = 0;
            }
            // Both results are stored even when zero, so a stale transfer from an earlier pass is
            // overwritten.
            Engine.Util.StructUtil.Assign2Values(T1Client.PE428NRTC, TPF1YStringLengthMax, T1Client.PES2, 8, TmpVal);
            Engine.Util.StructUtil.Assign2Values(T1Spouse.PE428NRTC, TPF1YStringLengthMax, T1Spouse.PES2, 8, SpouseCreditTmp);
            // Final step runs only after the transfer amounts are in place for each partner.
            T12011Client.FinishProvincialNRTC(T1Client, T1Client.PE428NRTC, T1Client.PES11);
            T12011Client.FinishProvincialNRTC(T1Spouse, T1Spouse.PE428NRTC, T1Spouse.PES11);
        }
        /// <summary>
        /// Builds PE tax after credits: it subtracts the foreign tax credit, adds slip and other
        /// amounts into the political contribution base, and subtracts the capped equity credit.
        /// When there is a single jurisdiction it writes the result to T1[313].
        /// </summary>
        public static void CalcPETax4(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            // PE428[166] minus PE428[29], passed through CFindPos.
            T1Client.PE428[4] = Util.MathUtil.CFindPos(T1Client.PE428[166]- 
                T1Client.PE428[29]);

            if (T1Client.T1.B[6] == 9 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.PE428[5] = ProvincialFTC(T1Client,((TSingleGroup)T1Client.T2203Income[8])[4],T1Client.PE428[4],
                    AMultipleJurisdictions);
            }
            else
            {
                T1Client.PE428[5] = 0;
            }
            T1Client.PE428[32] = Util.MathUtil.CFindPos(T1Client.PE428[4]- 
                T1Client.PE428[5]);
            if (T1Client.T1.B[6] == 9)
            {
                // With the same T1.B[6] test, PE428[7] comes from the T5013 table sum for column
                // 19. Otherwise it is 0.
                T1Client.PE428[7] = SumT5013Table(T1Client,19);
            }
            else
            {
                T1Client.PE428[7] = 0;
            }



            // PE428[8] is not set here, so it keeps whatever value was already entered or
            // computed.
            T1Client.PE428[9] = T1Client.PE428.Sum(7,8);


            // The political credit is based on the PE428[9] total and the PE contribution
            // constants and limits.
            T1Client.PE428[13] = ProvincialPoliticalContributionTaxCredit(T1Client,T1Client.PECreditsPolitical,TaxConstants.PEPoliticalContributions,
                T1Client.PE428[9],TaxConstants.PEPoliticalFirstLimit,TaxConstants.PEPoliticalSecondLimit,
                500M);

            T1Client.PE428[78] = Util.MathUtil.FindPos(T1Client.PE428[32]- 
                T1Client.PE428[13]);




            // PE428[79] is capped at PEEquityTaxCreditMax before it is subtracted from PE428[78].
            T1Client.PE428[15] = Util.MathUtil.CFindPos(T1Client.PE428[78]- 
                Util.MathUtil.CFindMin(T1Client.PE428[79],TaxConstants.PEEquityTaxCreditMax));

            // Multiple-jurisdiction returns skip this, so T1[313] is left to other code in that
            // case.
            if (!AMultipleJurisdictions)
            {
                decimal calc2 = ProvincialSplitLine428(T1Client, T1Province.PE, T1Client.PE428[44], ((TSingleGroup)T1Client.T1206RateTable[9]).R[1],
                    T1Client.PE428[5], T1Client.PE428[15],100M);


                T1Client.T1[313] = calc2;
            }
        }
        /// <summary>
        /// Copies the young-children count from the NRTC group of the province coded in
        /// T1Info.B[11]: 9 selects PE, 8 selects NS, and any other value yields 0.
        /// </summary>
        public static void TransferNumberofYoungChildren(T12011Client Client)
        {
            if (Client.T1Info.B[11] == 9)
            {
                Client.T2203[100] = Client.PE428NRTC[48];
            }
            else if (Client.T1Info.B[11] == 8)
            {
                Client.T2203[100] = Client.NS428NRTC[48];
            }
            else
            {
                Client.T2203[100] = 0;
            }
        }

        /// <summary>
        /// The client's PE428[31] is forced to 0 and the spouse's takes the client's PE428[165].
        /// Both arguments are dereferenced, so a spouse must be passed.
        /// </summary>
        public static void CalcPEUnusedLowIncomeReduction(T12011Client T1Client, T12011Client T1Spouse)
        {
            T1Client.PE428[31] = 0;
            T1Client.PE428[40] = Util.MathUtil.CFindPos(T1Client.PE428[6]- T1Client.PE428[31]);
            T1Spouse.PE428[31] = T1Client.PE428[165];
            T1Spouse.PE428[40] = Util.MathUtil.CFindPos(T1Spouse.PE428[6]- T1Spouse.PE428[31]);
        }
        //---------------------------------------------------
        //		Part 1 - Basic Tax
        //---
        //---------------------------------------------------

        public static void CalcNFTax1(T12011Client T1Client)
        {
            // Taxable income for NF comes from T1[133].
            T1Client.NF428[1] = T1Client.T1[133];

            // Calc tax & add slips
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NF428[1], T1Client.NF428Toni, TaxConstants.NFTaxIncomeThreshold, TaxConstants.NFTaxTaxOnIncomeThreshold,
                                                TaxConstants.NFTaxRates);
            // The slip sum must follow CalcTaxOnTaxableIncome, which fills NF428Toni from the NF
            // thresholds and rates.
            T1Client.NF428[67] = T1Client.NF428Toni.SumSlips(6);

            // Uses R[0] of T1206RateTable row 10. CalcNFTax3 uses R[1] of the same row, PE uses
            // row 9 and YT uses row 11.
            T1Client.NF428[68] = ProvincialSplitIncomeTax(T1Client, T1Province.NF, ((TSingleGroup)T1Client.T1206RateTable[10]).R[0]);

            T1Client.NF428[69] = T1Client.NF428.Sum(67, 68);

        }


        #region "NFCalcNRTC"
        //------------------------------------
        //		Newfoundland and Labrador NRTC
        //---
        //------------------------------------

        public static void CalcNFNRTC(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Same credit chain as CalcPENRTC with NF fields and constants, except that no
            // young-children call is made.
            decimal TmpVal, SpouseCreditTmp;   // tmp, spouse return tmp
            decimal NFTax1;
            TaxConstantsBase tempConstants = TaxConstants;

            // Client working value, scaled from NF428[69] by 100 over the first NF rate.
            NFTax1 = Util.MathUtil.CDollar(Util.MathUtil.CMulDiv(T1Client.NF428[69], 100M, tempConstants.NFTaxRates[0]));

            if(T1Spouse == null)
            {
              
                T12011Client.CalcProvincialNRTCPart1(T1Client, null, T1Client.NF428NRTC, T1Client.NFCredits, TaxConstants.NFAmounts);
                // The last argument is true when T1Info.B[11] is 10.
                T12011Client.CalcProvincialNRTCPart2(T1Client, null, T1Client.NF428NRTC, T1Client.NFCredits, null,
                    T1Client.NFCreditsTable, T1Client.NFCreditsTable2, T1Client.NFCreditsAllowableAmount, null, null, null, null,
                    false, false, ref NFTax1,
                    TaxConstants.NFAmounts, TaxConstants.NFTaxRates, false, T1Province.NF, T1Client.T1Info.B[11] == 10);
                T12011Client.CalcDependantDisabilityTransfer(T1Client, null, T1Client.NF428NRTC, T1Client.NFCreditsDisabilityTransferTable,
                    T1Client.NFCreditsTuitionEducationTable, null, tempConstants.NFAmounts, ref NFTax1, true, T1Province.NF);
                T12011Client.CalcDependantTuitionTransfer(T1Client, null, T1Client.NF428NRTC, T1Client.NFCreditsTuitionEducationTable, null,
                    tempConstants.NFAmounts, ref NFTax1, true);
                T12011Client.CalcProvincialTuitionEducation(T1Client, T1Client.NF428NRTC, T1Client.NFS11, ref NFTax1, tempConstants.NFAmounts, T1Province.NF);

                TmpVal = T12011Client.CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NF428NRTC, T1Client.NFS2, T1Client.NFS2A,
                    T1Client.NFCredits, null, null,
                    tempConstants.NFAmounts, ref NFTax1, T1Province.NF);

                Engine.Util.StructUtil.Assign2Values(T1Client.NF428NRTC, TPF1YStringLengthMax, T1Client.NFS2, 8, TmpVal);
                T12011Client.FinishProvincialNRTC(T1Client, T1Client.NF428NRTC, T1Client.NFS11);

                // The early return keeps the null spouse out of the couple steps below.
                return;
            }

            decimal NFTaxTmp = Util.MathUtil.CDollar(Util.MathUtil.CMulDiv(T1Spouse.NF428[69], 100M, tempConstants.NFTaxRates[0]));   // Spouse result

            T12011Client.CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCredits, tempConstants.NFAmounts);
            T12011Client.CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCredits, tempConstants.NFAmounts);
            T12011Client.CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCredits, null,
                T1Client.NFCreditsTable, T1Client.NFCreditsTable2, T1Client.NFCreditsAllowableAmount,
                T1Spouse.NF428NRTC, T1Spouse.NFCredits, T1Spouse.NFCreditsTable, T1Spouse.NFCreditsTable2,
                false, false, ref NFTax1,
                TaxConstants.NFAmounts, TaxConstants.NFTaxRates, false, T1Province.NF, T1Client.T1Info.B[11] == 10);
            T12011Client.CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCredits, null,
                T1Spouse.NFCreditsTable, T1Spouse.NFCreditsTable2, T1Spouse.NFCreditsAllowableAmount,
                T1Client.NF428NRTC, T1Client.NFCredits, T1Client.NFCreditsTable, T1Client.NFCreditsTable2,
                false, false, ref NFTaxTmp,
                TaxConstants.NFAmounts, TaxConstants.NFTaxRates, true, T1Province.NF, T1Spouse.T1Info.B[11] == 10);

            T12011Client.CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCreditsDisabilityTransferTable, T1Client.NFCreditsTuitionEducationTable,
                T1Spouse.NFCreditsDisabilityTransferTable, tempConstants.NFAmounts, ref NFTax1, false, T1Province.NF);
            T12011Client.CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCreditsDisabilityTransferTable, T1Spouse.NFCreditsTuitionEducationTable,
                T1Client.NFCreditsDisabilityTransferTable, tempConstants.NFAmounts, ref NFTaxTmp, true, T1Province.NF);

            // Same ordering rule as PE: the larger working value, or the client on a tie, goes
            // first with flag false.
            if (NFTax1 >= NFTaxTmp)
            {
                T12011Client.CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCreditsTuitionEducationTable,
                    T1Spouse.NFCreditsTuitionEducationTable, tempConstants.NFAmounts, ref NFTax1, false);
                T12011Client.CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCreditsTuitionEducationTable,
                    T1Client.NFCreditsTuitionEducationTable, tempConstants.NFAmounts, ref NFTaxTmp, true);
            }
            else
            {
                T12011Client.CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCreditsTuitionEducationTable,
                    T1Client.NFCreditsTuitionEducationTable, tempConstants.NFAmounts, ref NFTaxTmp, false);
                T12011Client.CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCreditsTuitionEducationTable,
                    T1Spouse.NFCreditsTuitionEducationTable, tempConstants.NFAmounts, ref NFTax1, true);
            }

            T12011Client.CalcProvincialTuitionEducation(T1Client, T1Client.NF428NRTC, T1Client.NFS11, ref NFTax1, tempConstants.NFAmounts, T1Province.NF);
            T12011Client.CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NF428NRTC, T1Spouse.NFS11, ref NFTaxTmp, tempConstants.NFAmounts, T1Province.NF);

            TmpVal = T12011Client.CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NF428NRTC, T1Client.NFS2, T1Client.NFS2A,
                T1Client.NFCredits, T1Spouse.NF428NRTC, T1Spouse.NFS11,
                tempConstants.NFAmounts, ref NFTax1, T1Province.NF);
            SpouseCreditTmp = T12011Client.CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NF428NRTC, T1Spouse.NFS2, T1Spouse.NFS2A,
                T1Spouse.NFCredits, T1Client.NF428NRTC, T1Client.NFS11,
                tempConstants.NFAmounts, ref NFTaxTmp, T1Province.NF);

            // Tie-breaking matches the PE chain: first the larger amount, then the lower
            // Schedule2[13], then the client number.
            if (TmpVal > SpouseCreditTmp)
            {
                SpouseCreditTmp = 0;
            }
            else if (TmpVal < SpouseCreditTmp)
            {
                TmpVal = 0;
            }
            else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
            {
                SpouseCreditTmp = 0;
            }
            else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
            {
                TmpVal = 0;
            }// If still tied, break the tie by client number, in client/spouse order
            else if (T1Client.ClientNumber == 0)
            {
                SpouseCreditTmp = 0;
            }
            else
            {
                TmpVal = 0;
            }
            // Both partners' results are written, with the non-kept one zeroed.
            Engine.Util.StructUtil.Assign2Values(T1Client.NF428NRTC, TPF1YStringLengthMax, T1Client.NFS2, 8, TmpVal);
            Engine.Util.StructUtil.Assign2Values(T1Spouse.NF428NRTC, TPF1YStringLengthMax, T1Spouse.NFS2, 8, SpouseCreditTmp);
            T12011Client.FinishProvincialNRTC(T1Client, T1Client.NF428NRTC, T1Client.NFS11);
            T12011Client.FinishProvincialNRTC(T1Spouse, T1Spouse.NF428NRTC, T1Spouse.NFS11);
        }

        #endregion "NFCalcNRTC"

        //------------------------------------------
        //		Newfoundland and Labrador Low Income Reduction
        //---
        //------------------------------------------
        public static void CalcNFLowIncomeReduction(T12011Client T1Client, T12011Client T1Spouse, bool CMultipleJurisdictions, bool SMultipleJurisdictions)
        {
            // Flag for low income reduction.  Set to true if there is no spouse, if NF428(117) is greater
            // than the spouse's NF428(117), or if both are equal and client number = 0
            if (T1Spouse == null)
            {
                T1Client.NF428.B[0] = 1;
            }
            else
            {
                // PeekR reads field 117 for both partners, and Convert.ToByte turns the bool into
                // 1 or 0. Field 117 is written by CalcT1297, so that step must already have run.
                T1Client.NF428.B[0] = System.Convert.ToByte((T1Client.NF428.PeekR(117) > T1Spouse.NF428.PeekR(117)) ||
                                                     (T1Client.NF428.PeekR(117) == T1Spouse.NF428.PeekR(117) && T1Client.ClientNumber == 0));
            }

            // NF428[46] takes NF428[161]. CalcNFLowIncomeReductionPartIIA reads it as its income
            // figure.
            T1Client.NF428[46] = T1Client.NF428[161];
        }

        //-----------------------------------------------------------------------
        //		T1272
        //-------------
        //-----------------------------------------------------------------------

        public static void CalcT1272(T12011Client T1Client, bool AMultipleJurisdictions)
        {
            // Form T1272: the claim is capped at 50,000 and at the NF tax available, and the
            // amount used flows back into NF428[38] and [39].
            T1Client.T1272[0] = TaxConstants.TaxYear;      // Tax year
            // NCSum over fields 1 and 2 gives the total available before any cap.
            T1Client.T1272[3] = T1Client.T1272.NCSum(1, 2);
            T1Client.T1272[4] = Util.MathUtil.CFindMin(T1Client.T1272[3], 50000M);

            // The available tax comes from NF428MJ[55] for multiple jurisdictions and from
            // NF428[37] otherwise.
            if (AMultipleJurisdictions)
            {
                T1Client.T1272[5] = T1Client.NF428MJ[55];
            }
            else
            {
                T1Client.T1272[5] = T1Client.NF428[37];
            }

            // Amount used is the smaller of the capped claim and the available tax. For example, a
            // claim of 60000 against 8000 of tax gives 8000.
            T1Client.T1272[6] = Util.MathUtil.CFindMin(T1Client.T1272[4], T1Client.T1272[5]);
            T1Client.T1272[7] = T1Client.T1272[3];
            T1Client.T1272[8] = T1Client.T1272[6];
            // Unused balance is the total minus the amount used. NCSum of 10 to 12 is then
            // subtracted from it to give field 14.
            T1Client.T1272[9] = Util.MathUtil.CFindPos(T1Client.T1272[7]- T1Client.T1272[8]);
            T1Client.T1272[13] = T1Client.T1272.NCSum(10, 11, 12);
            T1Client.T1272[14] = Util.MathUtil.CFindPos(T1Client.T1272[9]- T1Client.T1272[13]);
            T1Client.T1272[15] = T1Client.T1Info[7];

            // NF428[39] becomes the input to CalcT1297, so this method must run first.
            T1Client.NF428[38] = T1Client.T1272[6];
            T1Client.NF428[39] = Util.MathUtil.CFindPos(T1Client.NF428[37]- T1Client.NF428[38]);
        }
        //-----------------------------------------------------------------------------------
        //	T1297 - Resort credit
        //------------------------------------------------------
        //-----------------------------------------------------------------------------------

        public static void CalcT1297(T12011Client T1Client, bool AMultipleJurisdictions)
        {

            // Form T1297 follows the T1272 pattern: the claim is capped at NFResortCredit and at
            // the remaining NF tax.
            T1Client.T1297[0] = TaxConstants.TaxYear;      // Tax year            
            T1Client.T1297[3] = T1Client.T1297.Sum(1, 2);
            T1Client.T1297[4] = Util.MathUtil.CFindMin(T1Client.T1297[3], TaxConstants.NFResortCredit);

            if (AMultipleJurisdictions)
            {
                // The remaining tax comes from NF428MJ[57] for multiple jurisdictions, otherwise
                // from NF428[39] as left by CalcT1272.
                T1Client.T1297[5] = T1Client.NF428MJ[57];
            }
            else
            {
                T1Client.T1297[5] = T1Client.NF428[39];
            }

            T1Client.T1297[6] = Util.MathUtil.CFindMin(T1Client.T1297[4], T1Client.T1297[5]);
            T1Client.T1297[7] = T1Client.T1297[3];
            T1Client.T1297[8] = T1Client.T1297[6];
            T1Client.T1297[9] = Util.MathUtil.CFindPos(T1Client.T1297[7]- T1Client.T1297[8]);
            // NCSum here covers fields 10, 11 and 15, not 10 to 12. The result is subtracted from
            // the unused balance in field 13.
            T1Client.T1297[12] = T1Client.T1297.NCSum(10, 11, 15);
            T1Client.T1297[13] = Util.MathUtil.CFindPos(T1Client.T1297[9]- T1Client.T1297[12]);

            // The credit used, T1297[6], is passed to Assign2Values with NF428 field 116 and
            // NF428MJ field 118.
            Engine.Util.StructUtil.Assign2Values(T1Client.NF428, 116, T1Client.NF428MJ, 118, T1Client.T1297[6]);
            // NF428[117] is the tax left after this credit. The low income flag and the
            // unused-reduction step read it through PeekR.
            T1Client.NF428[117] = Util.MathUtil.CFindPos(T1Client.NF428[39]- T1Client.NF428[116]);

        }

        //------------------------------------------
        //		Newfoundland and Labrador Low Income Reduction
        //			Partial II A
        //---
        //------------------------------------------
        public static void CalcNFLowIncomeReductionPartIIA(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            // The base amount depends on the couple: NFLowIncomeBaseAmount applies if either
            // partner's NCSum of fields 43 and 44 is positive, otherwise NFLowIncomeBaseAmount2.
            if (T1Client.NF428.NCSum(43, 44) > 0 || (T1Spouse != null && T1Spouse.NF428.NCSum(43, 44) > 0))
            {
                T1Client.NF428[49] = TaxConstants.NFLowIncomeBaseAmount;
            }
            else
            {
                T1Client.NF428[49] = TaxConstants.NFLowIncomeBaseAmount2;
            }
            T1Client.NF428[50] = Util.MathUtil.CFindPos(T1Client.NF428[46]- T1Client.NF428[49]);
            T1Client.NF428[51] = TaxConstants.NFLowIncomeRate;
            // The rate is stored as a percent and divided by 100. For example, 2000 at a rate of
            // 16 gives 320 before CDollar.
            T1Client.NF428[52] = Util.MathUtil.CDollar(T1Client.NF428[50] * (T1Client.NF428[51] / 100));
            // NF428[53] is the reduction left after subtracting that clawback from NF428[45].
            T1Client.NF428[53] = Util.MathUtil.CFindPos(T1Client.NF428[45]- T1Client.NF428[52]);

        }
        //----------------------------------------------------------
        //		Newfoundland and Labrador Unused Low Income Reduction
        //			Maximize Tax NRTCs
        //---
        //----------------------------------------------------------
        public static void CalcNFUnusedLowIncomeReduction(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Spreads any reduction the client cannot use to the spouse. Both arguments are
            // dereferenced, so a spouse must be passed.
            T1Client.NF428[40] = 0;
            T1Client.NF428[41] = Util.MathUtil.CFindPos(T1Client.NF428.PeekR(117)- T1Client.NF428[40]);
            T1Client.NF428[163] = T1Client.NF428[53];
            T1Client.NF428[164] = T1Client.NF428.PeekR(117);
            // Client's leftover reduction: the reduction in field 53 minus the tax in field 117,
            // passed through CFindPos.
            T1Client.NF428[165] = Util.MathUtil.CFindPos(T1Client.NF428[163]- T1Client.NF428[164]);
            T1Spouse.NF428[163] = T1Spouse.NF428[53];
            T1Spouse.NF428[164] = T1Spouse.NF428.PeekR(117);
            T1Spouse.NF428[165] = Util.MathUtil.CFindPos(T1Spouse.NF428[163]- T1Spouse.NF428[164]);
            // The client's leftover becomes the spouse's field 40, which is subtracted from the
            // spouse's field 117 to give the spouse's field 41.
            T1Spouse.NF428[40] = T1Client.NF428[165];
            T1Spouse.NF428[41] = Util.MathUtil.CFindPos(T1Spouse.NF428.PeekR(117)- T1Spouse.NF428[40]);

        }
        //----------------------------------------------
        //		Part 3
        //---
        //---------------------------------------------

        public static void CalcNFTax3(T12011Client T1Client, bool AMultipleJurisdictions)
        {

            // NF428[41] minus the reduction in NF428[53], passed through CFindPos, gives NF tax
            // after the low income reduction.
            T1Client.NF428[18] = Util.MathUtil.CFindPos(T1Client.NF428[41]- T1Client.NF428[53]);
            if (!AMultipleJurisdictions)
            {
                decimal c = 100M;
                decimal calc2 = ProvincialSplitLine428(T1Client, T1Province.NF, T1Client.NF428[68], ((TSingleGroup)T1Client.T1206RateTable[10]).R[1],
                    T1Client.NF428[87], T1Client.NF428[18], c);
                // T1[313] is written only for a single jurisdiction, using NF428[87] and NF428[18]
                // with the factor 100.
                T1Client.T1[313] = calc2;
            }

        }
        //----------------------------------------------
        //		Part 1 - Basic Tax
        //---
        //---------------------------------------------

        public static void CalcYTTax1(T12011Client T1Client, bool AMultipleJurisdictions)
        {
            // YT taxable income is read from T1[133] and then taxed with the YT thresholds and
            // rates.
            T1Client.YT428[1] = T1Client.T1[133];

            // Calc tax & add slips
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.YT428[1], T1Client.YT428Toni, TaxConstants.YTTaxIncomeThreshold, TaxConstants.YTTaxTaxOnIncomeThreshold,
                                                TaxConstants.YTTaxRates);
            // The slip sum must follow CalcTaxOnTaxableIncome, which fills YT428Toni.
            T1Client.YT428[32] = T1Client.YT428Toni.SumSlips(6);

            T1Client.YT428[33] = ProvincialSplitIncomeTax(T1Client, T1Province.YT, ((TSingleGroup)T1Client.T1206RateTable[11]).R[0]);

            T1Client.YT428[34] = T1Client.YT428.Sum(32, 33);
        }

        // YT432 - Part 1
        public static void CalcYT432Part1(T12011Client T1Client)
        {

            // Lookup of codes by YT432.B[1]. Entry 0 is never read, because a selector of 0 is
            // excluded, and GetUpperBound(0) is 11.
            int[] Y432TaxType ={0, 11002, 11006, 11007, 11009, 11011, 11012, 11013,
                  11010, 11003, 11004, 11001 };
            string Y432TaxTypeString;
            // A selector of 0 or above 11 yields an empty string rather than an index error.
            if (T1Client.YT432.B[1] > 0 && T1Client.YT432.B[1] <= Y432TaxType.GetUpperBound(0))
            {
                Y432TaxTypeString = Y432TaxType[T1Client.YT432.B[1]].ToString();
            }
            else
            {
                Y432TaxTypeString = "";
            }

            // The code string, or an empty string, is written to YT432 field 0 and T1 field 13.
            Engine.Util.StructUtil.Assign2Strings(T1Client.YT432, 0, T1Client.T1, 13, Y432TaxTypeString, FieldFlags.None);

            // Any positive selector copies Schedule1[18], even one above 11 that produced an empty
            // code.
            if (T1Client.YT432.B[1] > 0)
            {
                T1Client.YT432[0] = T1Client.Schedule1[18];
            }
            else
            {
                T1Client.YT432[0] = 0;
            }

            // Selectors 8 to 11 use 75 percent and all others use 95. For a selector of 0,
            // YT432[0] is already 0, so the product is 0.
            if (IsByteInArray(T1Client.YT432.B[1], new byte[] { 8, 9, 10, 11 }))
            {
                T1Client.YT432[1] = 75M;
            }
            else
            {
                T1Client.YT432[1] = 95M;
            }
            // For example, Schedule1[18] of 1000 with selector 9 gives 1000 × 75 / 100 = 750
            // before CDollar.
            T1Client.YT432[2] = Util.MathUtil.CDollar(T1Client.YT432[0] * T1Client.YT432[1] / 100M);
        }
    }
}
