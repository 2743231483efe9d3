/*
 * Works out the multi-jurisdiction provincial and territorial tax groups on a client's return, and
 * also runs some checks and derived amounts used during recalculation. MultipleJurisdictionsPartII
 * is the entry point. When T2203[6] is positive, it fills or clears each jurisdiction's T2203 NRTC
 * group and adds up TransferredNRTC by reference. It then runs the per-jurisdiction 428MJ
 * calculations, sets YT428MJ[30] and calls CalcYT428MJ, which ends in CalcProvincialTaxMJ. The
 * remaining static methods read and write only the groups of the client passed in: an iterative
 * T1FTC adjustment with a convergence result, a loss-application tax total, and a net capital loss
 * waterfall.
 */
using System;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Provincial
        #region YT428MJ

        /// <summary>
        /// Fills YT428MJ in place, step by step. Each step reads fields written by earlier ones, so
        /// the order can't be changed: for example, step 28 writes [32] and [40], which steps 30,
        /// 33 and 49 then read. The method reads YT428MJ[30] but never assigns it, so the caller
        /// must set it first; MultipleJurisdictionsPartII does this at its Step 13.
        /// CalcTaxOnTaxableIncome writes into YT428MJToni, and step 3 then sums column 6 of those
        /// slips. Worked numbers for step 51: with [48] at 500 and [49] fixed at 80, the product
        /// 500 * 80 / 100 is 400 before CDollar.
        /// </summary>
        public static void CalcYT428MJ(T12012Client T1Client, T1Province Province)
        {
            // Step #1
            T1Client.YT428MJ[0] = T1Client.YT428[1];

            // Step #2
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.YT428MJ[0], T1Client.YT428MJToni, TaxConstants.YTTaxIncomeThreshold, TaxConstants.YTTaxTaxOnIncomeThreshold, TaxConstants.YTTaxRates);

            // Step #3
            T1Client.YT428MJ[11] = T1Client.YT428MJToni.SumSlips(6);

            // Step #4
            T1Client.YT428MJ[12] = T1Client.YT428[33];

            // Step #5
            T1Client.YT428MJ[13] = T1Client.YT428MJ.NCSum(new int[] { 11, 12 });

            // Step #6
            T1Client.YT428MJ[14] = T1Client.T2203YTNRTC[66];

            // Step #7
            T1Client.YT428MJ[17] = MathUtil.CFindMax(T1Client.YTCredits[82], T1Client.YTCredits[90]);

            // Step #8
            T1Client.YT428MJ[18] = T1Client.YT428[40];

            // Step #9
            T1Client.YT428MJ[19] = TaxConstants.YTOverseasEmploymentTaxCreditRate;

            // Step #10
            T1Client.YT428MJ[20] = MathUtil.CDollar(T1Client.YT428MJ[18] * MathUtil.CSafeDivide(T1Client.YT428MJ[19], 100));

            // Step #11
            T1Client.YT428MJ[21] = T1Client.YT428[43];

            // Step #12
            T1Client.YT428MJ[22] = TaxConstants.YTMinimumTaxCarryOverRate;

            // Step #13
            T1Client.YT428MJ[23] = MathUtil.CDollar(T1Client.YT428MJ[21] * MathUtil.CSafeDivide(T1Client.YT428MJ[22],100));

            // Step #14
            T1Client.YT428MJ[24] = T1Client.YT428MJ.NCSum(new int[] { 14, 17, 20, 23 });

            // Step #15
            T1Client.YT428MJ[25] = MathUtil.CFindPos(T1Client.YT428MJ[13] - T1Client.YT428MJ[24]);

            // Step #16
            T1Client.YT428MJ[26] = T1Client.YT428[114];

            // Step #17
            T1Client.YT428MJ[27] = TaxConstants.YTMinimumTaxCarryOverRate;

            // Step #18
            T1Client.YT428MJ[28] = MathUtil.CDollar(T1Client.YT428MJ[26] * MathUtil.CSafeDivide(T1Client.YT428MJ[27], 100));

            // Step #19
            T1Client.YT428MJ[29] = T1Client.YT428MJ.NCSum(new int[] { 25, 28 });

            // Step #20
            T1Client.YT428MJ[31] = MathUtil.CDollar(T1Client.YT428MJ[29] * MathUtil.CSafeDivide(T1Client.YT428MJ[30], 100));

            // Step #21
            T1Client.YT428MJ[53] = T1Client.T2203YTNRTC.NCSum(new int[] { 30, 71, 72, 74, 80, 85 });

            // Step #23
            T1Client.YT428MJ[59] = TaxConstants.YTTaxRates[0];

            // Step #24
            T1Client.YT428MJ[54] = MathUtil.CDollar(T1Client.YT428MJ[53] * T1Client.YT428MJ[59] / 100);

            // Step #25
            T1Client.YT428MJ[55] = 100 - T1Client.YT428MJ[30];

            // Step #26
            T1Client.YT428MJ[56] = MathUtil.CDollar(T1Client.YT428MJ[54] * T1Client.YT428MJ[55] / 100);

            // Step #27
            if (T1Client.T1Info.B[11] == (int)T1Province.YT)
            {
                // A client whose T1Info.B[11] is YT has [31] reduced by [56] through CFindPos.
                // [56] is [54] scaled by [55], and [55] is 100 minus [30]. Example: with [30] at
                // 40 and [54] at 1000, [55] is 60 and [56] is 1000 * 60 / 100 = 600 before
                // CDollar.
                T1Client.YT428MJ[57] = MathUtil.CFindPos(T1Client.YT428MJ[31] - T1Client.YT428MJ[56]);
            }
            else
            {
                // Any other province takes [31] without the step 26 reduction. Steps 28 onward
                // still read [57] in both cases.
                T1Client.YT428MJ[57] = T1Client.YT428MJ[31];
            }

            // Step #28
            StructUtil.Assign2Values(T1Client.YT428MJ, 32, T1Client.YT428MJ, 40, T1Client.YT428MJ[57]);

            // Step #29
            T1Client.YT428MJ[33] = TaxConstants.YTSurtaxBase;

            // Step #30
            T1Client.YT428MJ[34] = MathUtil.CFindPos(T1Client.YT428MJ[32] - T1Client.YT428MJ[33]);

            // Step #31
            T1Client.YT428MJ[35] = TaxConstants.YTSurtaxRate;

            // Step #32
            T1Client.YT428MJ[36] = MathUtil.CDollar(T1Client.YT428MJ[34] * MathUtil.CSafeDivide(T1Client.YT428MJ[35],100));

            // Step #33
            T1Client.YT428MJ[37] = T1Client.YT428MJ.NCSum(new int[] { 36, 40 });

            // Step #34
            T1Client.YT428MJ[38] = T1Client.YT428[9];

            // Step #35
            T1Client.YT428MJ[39] = MathUtil.CFindPos(T1Client.YT428MJ[37] - T1Client.YT428MJ[38]);

            // Step #40.1
            if (T1Client.T1Info.B[11] == (int)T1Province.YT)
            {
                // The [116]–[119] and [58] lines exist only for YT, taken from T1 fields 120, 135
                // and 19. The other branch clears all five, so values from an earlier pass don't
                // remain.
                T1Client.YT428MJ[116] = T1Client.T1[120];
                T1Client.YT428MJ[118] = T1Client.T1[135];
                // [119] adds [116] and [118] before [117] is assigned; that is safe because only
                // the later [58] step reads [117].
                T1Client.YT428MJ[119] = MathUtil.CFindPos(T1Client.YT428MJ[116] + T1Client.YT428MJ[118]);
                T1Client.YT428MJ[117] = T1Client.T1[19];
                // Example: with T1[120] at 900, T1[135] at 100 and T1[19] at 300, [119] is 1000
                // and [58] comes from 1000 - 300 = 700 through CFindPos.
                T1Client.YT428MJ[58] = MathUtil.CFindPos(T1Client.YT428MJ[119] - T1Client.YT428MJ[117]);
            }
            else
            {
                // Step #41
                T1Client.YT428MJ.ClearReals(new int[] { 58, 116, 117, 118, 119 });
            }

            // Step #42
            T1Client.YT428MJ[41] = T1Client.YT428[11];

            // Step #43
            T1Client.YT428MJ[42] = T1Client.YT428[12];

            // Step #44
            T1Client.YT428MJ[43] = T1Client.YT428[13];

            // Step #45
            T1Client.YT428MJ[44] = MathUtil.CFindPos(T1Client.YT428MJ[42] - T1Client.YT428MJ[43]);

            // Step #46
            T1Client.YT428MJ[45] = T1Client.YT428[15];

            // Step #47
            T1Client.YT428MJ[46] = MathUtil.CDollar(T1Client.YT428MJ[44] * MathUtil.CSafeDivide(T1Client.YT428MJ[45], 100));

            // Step #48
            T1Client.YT428MJ[47] = MathUtil.FindPos(T1Client.YT428MJ[41] - T1Client.YT428MJ[46]);

            // Step #49
            T1Client.YT428MJ[48] = T1Client.YT428MJ[40];

            // Step #50
            T1Client.YT428MJ[49] = 80;

            // Step #51
            T1Client.YT428MJ[50] = MathUtil.CDollar(T1Client.YT428MJ[48] * MathUtil.CSafeDivide(T1Client.YT428MJ[49], 100));

            // Step #52
            T1Client.YT428MJ[51] = MathUtil.CFindMin(T1Client.YT428MJ[47], T1Client.YT428MJ[50]);

            // Step #53
            T1Client.YT428MJ[52] = MathUtil.CFindPos(T1Client.YT428MJ[39] - T1Client.YT428MJ[51]);

            // Runs after every YT428MJ field above is written, including [52] from steps 42–53, so
            // it works from the finished form.
            CalcProvincialTaxMJ(T1Client, Province);
        }

        #endregion
        #endregion

        #region MultipleJurisdictionsPartII
        /// <summary>
        /// T1Spouse is used only by CalcNF428MJ; every other step works on T1Client alone. Rone,
        /// the residence province, comes from T1.B[6], while the NU, SK and YT-specific conditions
        /// test T1Info.B[11].
        /// </summary>
        public static void MultipleJurisdictionsPartII(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Shared accumulator passed by ref to every MultipleJurisdictionsTransferNRTC call.
            // Step 4.14 tests it only after all twelve jurisdictions have had their turn.
            decimal TransferredNRTC = 0;

            #region Step 4
            // Step #4 - Multiple jurisdictions (Form T2203)
            if (T1Client.T2203[6] > 0)
            {
                // Dual Jurisdictions Reported
                T1Province Rone = (T1Province)T1Client.T1.B[6];

                // Step (4).1 ~ (4).13 Generate T2203 NRTC values
                #region Step 4.1
                if (Rone == T1Province.NF || T1Client.T2203Income[9].R[2] > 0)
                {
                    // A jurisdiction is processed when it is the residence province, or when its
                    // T2203Income row has R[2] > 0. The row indexes don't follow this step order:
                    // BC 0, AB 1, SK 2, MB 3, ON 4, NB 6, NS 7, PE 8, NF 9, YT 10, NT 11, NU 13.
                    // The final argument tells the callee whether this is the residence province.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NF428NRTC, T1Client.T2203NFNRTC, T1Client.NFCredits,
                        TaxConstants.NFTaxRates[0], TaxConstants.NFTaxRates[2], T1Province.NF,
                        ref TransferredNRTC, Rone == T1Province.NF);
                }
                else
                {
                    // Clearing an uninvolved jurisdiction's group keeps its earlier values out of
                    // later totals.
                    ClearT2203MJ(T1Client.T2203NFNRTC);
                }
                #endregion
                #region Step 4.2
                if (Rone == T1Province.PE || T1Client.T2203Income[8].R[2] > 0)
                {
                    // Each call passes the first element of the jurisdiction's rate table plus a
                    // second rate. The index of that second rate differs between jurisdictions, so
                    // it must be checked per call.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.PE428NRTC, T1Client.T2203PENRTC, T1Client.PECredits,
                        TaxConstants.PETaxRates[0], TaxConstants.PETaxRates[2], T1Province.PE,
                        ref TransferredNRTC, Rone == T1Province.PE);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203PENRTC);
                }
                #endregion
                #region Step 4.3
                if (Rone == T1Province.NS || T1Client.T2203Income[7].R[2] > 0)
                {
                    // NS takes element 4 of its rate table as the second rate, where NF, PE, ON,
                    // MB and SK use element 2.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NS428NRTC, T1Client.T2203NSNRTC, T1Client.NSCredits,
                        TaxConstants.NSTaxRates[0], TaxConstants.NSTaxRates[4], T1Province.NS,
                        ref TransferredNRTC, Rone == T1Province.NS);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203NSNRTC);
                }
                #endregion
                #region Step 4.4
                if (Rone == T1Province.NB || T1Client.T2203Income[6].R[2] > 0)
                {
                    // NB is the only one passing a separate constant, NBDonationsGiftsRate,
                    // instead of a rate-table element.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NB428NRTC, T1Client.T2203NBNRTC, T1Client.NBCredits,
                        TaxConstants.NBTaxRates[0], TaxConstants.NBDonationsGiftsRate, T1Province.NB,
                        ref TransferredNRTC, Rone == T1Province.NB);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203NBNRTC);
                }
                #endregion
                #region Step 4.6
                if (Rone == T1Province.ON || T1Client.T2203Income[4].R[2] > 0)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.ON428NRTC, T1Client.T2203ONNRTC, T1Client.ONCredits,
                        TaxConstants.ONTaxRates[0], TaxConstants.ONTaxRates[2], T1Province.ON,
                        ref TransferredNRTC, Rone == T1Province.ON);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203ONNRTC);
                }
                #endregion
                #region Step 4.7
                if (Rone == T1Province.MB || T1Client.T2203Income[3].R[2] > 0)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.MB428NRTC, T1Client.T2203MBNRTC, T1Client.MBCredits,
                        TaxConstants.MBTaxRates[0], TaxConstants.MBTaxRates[2], T1Province.MB,
                        ref TransferredNRTC, Rone == T1Province.MB);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203MBNRTC);
                }
                #endregion
                #region Step 4.8
                if (Rone == T1Province.SK || T1Client.T2203Income[2].R[2] > 0)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.SK428NRTC, T1Client.T2203SKNRTC, T1Client.SKCredits,
                        TaxConstants.SKTaxRates[0], TaxConstants.SKTaxRates[2], T1Province.SK,
                        ref TransferredNRTC, Rone == T1Province.SK);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203SKNRTC);
                }
                #endregion
                #region Step 4.9
                if (Rone == T1Province.AB || T1Client.T2203Income[1].R[2] > 0)
                {
                    // AB passes element 1 of its rate table as the second rate.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.AB428NRTC, T1Client.T2203ABNRTC, T1Client.ABCredits,
                        TaxConstants.ABTaxRates[0], TaxConstants.ABTaxRates[1], T1Province.AB,
                        ref TransferredNRTC, Rone == T1Province.AB);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203ABNRTC);
                }
                #endregion
                #region Step 4.10
                if (Rone == T1Province.BC || T1Client.T2203Income[0].R[2] > 0)
                {
                    // BC, like NS, passes element 4 as the second rate.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.BC428NRTC, T1Client.T2203BCNRTC, T1Client.BCCredits,
                        TaxConstants.BCTaxRates[0], TaxConstants.BCTaxRates[4], T1Province.BC,
                        ref TransferredNRTC, Rone == T1Province.BC);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203BCNRTC);
                }
                #endregion
                #region Step 4.11
                if (Rone == T1Province.NT || T1Client.T2203Income[11].R[2] > 0)
                {
                    // NT, NU and YT all pass element 3 as their second rate.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NT428NRTC, T1Client.T2203NTNRTC, T1Client.NTCredits,
                        TaxConstants.NTTaxRates[0], TaxConstants.NTTaxRates[3], T1Province.NT,
                        ref TransferredNRTC, Rone == T1Province.NT);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203NTNRTC);
                }
                #endregion
                #region Step 4.12
                // T2203[101] takes NU428NRTC[48] only when T1Info.B[11] is NU and T1Info.B[28] is
                // zero; otherwise it is zeroed. It is read before the NU transfer call below runs.
                if (T1Client.T1Info.B[11] == (int)T1Province.NU && T1Client.T1Info.B[28] == 0)
                {
                    T1Client.T2203[101] = T1Client.NU428NRTC[48];
                }
                else
                {
                    T1Client.T2203[101] = 0;
                }

                // The NU row in T2203Income is 13, not 12, unlike the step numbering.
                if (Rone == T1Province.NU || T1Client.T2203Income[13].R[2] > 0)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NU428NRTC, T1Client.T2203NUNRTC, T1Client.NUCredits,
                        TaxConstants.NUTaxRates[0], TaxConstants.NUTaxRates[3], T1Province.NU,
                        ref TransferredNRTC, Rone == T1Province.NU);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203NUNRTC);
                }
                #endregion
                #region Step 4.13
                if (Rone == T1Province.YT || T1Client.T2203Income[10].R[2] > 0)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.YT428NRTC, T1Client.T2203YTNRTC, T1Client.YTCredits,
                        TaxConstants.YTTaxRates[0], TaxConstants.YTTaxRates[3], T1Province.YT,
                        ref TransferredNRTC, Rone == T1Province.YT);
                }
                else
                {
                    ClearT2203MJ(T1Client.T2203YTNRTC);
                }
                #endregion
                #region Step 4.14
                // T2203[41] picks up Schedule5[20] only if at least one transfer call above left
                // TransferredNRTC positive.
                if (TransferredNRTC > 0)
                {
                    T1Client.T2203[41] = T1Client.Schedule5[20];
                }
                else
                {
                    T1Client.T2203[41] = 0;
                }
                #endregion
                #region Step 4.15
                // Follows the same pattern as Step 4.12: SK428NRTC[12] is copied only for a
                // T1Info.B[11] of SK with T1Info.B[28] zero.
                if (T1Client.T1Info.B[11] == (int)T1Province.SK && T1Client.T1Info.B[28] == 0)
                {
                    T1Client.T2203[43] = T1Client.SK428NRTC[12];
                }
                else
                {
                    T1Client.T2203[43] = 0;
                }
                #endregion
                #region Steps 1.A ~ 13.E

                // Step 1, Steps A~E
                CalcNF428MJ(T1Client, T1Spouse, T1Province.NF);

                // Step 2, Steps A~E
                CalcPE428MJ(T1Client, T1Province.PE);

                // Step 3, Steps A~E
                CalcNS428MJ(T1Client, T1Province.NS);

                // Step 4, Steps A~E
                CalcNB428MJ(T1Client, T1Province.NB);
                // Step 6, Steps A~E
                CalcON428MJ(T1Client, T1Province.ON);
                // Step 7, Steps A~E
                CalcMB428MJ(T1Client, T1Province.MB);
                // Step 8, Steps A~E
                CalcSK428MJ(T1Client, T1Province.SK);
                // Step 9, Steps A~E
                CalcAB428MJ(T1Client, T1Province.AB);
                // Step 10, Steps A~E
                CalcBC428MJ(T1Client, T1Province.BC);
                // Step 11, Steps A~E
                CalcNT428MJ(T1Client, T1Province.NT);
                // Step 12, Steps A~E
                CalcNU428MJ(T1Client, T1Province.NU);
                #endregion
                #region Step 13
                // Step 13 Generate Taxable Income Amount for YT-428-MJ
                if (Rone == T1Province.YT || T1Client.T2203Income[10].R[2] > 0)
                {
                    // Must be set before CalcYT428MJ, because steps 20 and 25 there read [30]
                    // without assigning it. It uses T2203Income row 10, the same YT row tested in
                    // Step 4.13.
                    T1Client.YT428MJ[30] = T1Client.T2203Income[10].R[5];
                }
                else
                {
                    // Zero here makes step 20's [31] zero and step 25's [55] equal 100.
                    T1Client.YT428MJ[30] = 0;
                }
                #endregion
                #region Steps 14.A ~ 14-D
                // Step 14 YT-428-MJ A~E
                CalcYT428MJ(T1Client, T1Province.YT);
                #endregion Steps 14.A ~ 14-D

                // Calculating T2203 field[18] Total Taxable income for YT-428-MJ must come after other YT-428-MJ's
                T1Client.T2203[18] = T1Client.T2203Income.SumSlips(8);
                // The combined T2203 total is also written to T1[313], so any change to the sum
                // reaches the main return.
                T1Client.T1[313] = T1Client.T2203[18];
                #endregion 
            }
            else
            {
                // With T2203[6] not positive, all twelve NRTC groups are cleared and none of the
                // 428MJ calculations run. T2203[18], T1[313], T2203[41], [43], [101] and
                // YT428MJ[30] are left as they were.
                ClearT2203MJ(T1Client.T2203NFNRTC);
                ClearT2203MJ(T1Client.T2203PENRTC);
                ClearT2203MJ(T1Client.T2203NSNRTC);
                ClearT2203MJ(T1Client.T2203NBNRTC);
                ClearT2203MJ(T1Client.T2203ONNRTC);
                ClearT2203MJ(T1Client.T2203MBNRTC);
                ClearT2203MJ(T1Client.T2203SKNRTC);
                ClearT2203MJ(T1Client.T2203ABNRTC);
                ClearT2203MJ(T1Client.T2203BCNRTC);
                ClearT2203MJ(T1Client.T2203NTNRTC);
                ClearT2203MJ(T1Client.T2203NUNRTC);
                ClearT2203MJ(T1Client.T2203YTNRTC);
            }
        }
        #endregion

        #region Twelve Deduction 2023
        public static bool Calc20TwelveDeduction(T12012Client T1Client, bool LastTime)
        {
            bool ReturnValue;
            int Index;

            // Holds the largest difference seen over all copies. Starting at 0 means no copies, or
            // a skipped loop, counts as converged.
            decimal diffMax = 0;
            T1Client.Debugging = false;
            if (T1Client.T1.B[6] != (int)T1Province.QC)
            {
                if (!LastTime)
                {
                    // Walks the T2209 copies from last to first and uses the same index into T2036
                    // and T1FTC. Those groups therefore need at least as many copies as T2209.
                    for (Index = T1Client.T2209.CopyCount - 1; Index >= 0; Index--)
                    {
                        decimal Difference;

                        TSingleGroup S2209 = T1Client.T2209[Index];
                        TSingleGroup S2036 = T1Client.T2036[Index];
                        TSingleGroup S1FTC = T1Client.T1FTC[Index];

                        decimal Result = (S1FTC.Sum(30, 31) + (S2209[1] - S2209[4] - S2036[8]) * (1 + T1Client.Schedule1[5] / 100) * .144m).CFindPos().CDollar();
                        Result = Result.CFindMin((S1FTC[65] - S1FTC[25]).CFindPos() + S1FTC[66]);
                        if ((S1FTC.RF[30] & 1) == 0 && (S1FTC.RF[31] & 1) == 0)
                        {
                            Difference = Math.Abs(Result - S1FTC[30] - S1FTC[31]);
                        }
                        else
                        {
                            Difference = 0;
                        }
                        // Only the largest difference matters for the result, so one bad copy
                        // makes the whole pass fail.
                        diffMax = MathUtil.FindMax(Difference, diffMax);
                        if (Difference >= 3)
                        {
                            S1FTC[30] = Result.CFindMin((S1FTC[65] - S1FTC[25]).CFindPos());
                            Result = (Result - S1FTC[30]).CFindPos();
                            S1FTC[31] = Result.CFindMin((S1FTC[66]));
                        }
                    }
                }

                // A false value here means at least one copy was rewritten in this pass, since
                // every difference of 3 or more triggers a rewrite.
                ReturnValue = diffMax < 3;
            }
            else
            {
                ReturnValue = true;
            }
            // These two tolerance checks apply to every province, QC included, and whatever
            // LastTime is.
            ReturnValue = ReturnValue && Math.Abs(T1Client.T1Calc[7] - (T1Client.Schedule1[12] + T1Client.Schedule1[13])) < 3 && Math.Abs(T1Client.T1Calc[8] - T1Client.T1[318]) < 1;
            return ReturnValue;
        }

        #endregion

        #region adjustedLoss

        /// <summary>
        /// The base is the Schedule1 amounts listed, plus the Schedule2 part (through CFindPos
        /// after removing PeekR(18)) prorated by T1Calc[4] over DaysInYear and rounded with
        /// CDollar. The whole base is then taken through CMulDiv with the first federal rate over
        /// 100. Additions after that are not rated again.
        /// </summary>
        public static decimal GetLossApplicationTax(T12012Client T1Client)
        {
            decimal returnValue = (T1Client.Schedule1.NCSum(new int[] { 25, 94, 95, 98, 99, 101, 102, 103, 104, 106, 130, 131, 132, 133, 134, 135, 136, 137, 146, 148, 149 })
                                  + ((T1Client.Schedule2.NCSum(new int[] { 31, 32, 34, 4 }) - T1Client.Schedule2.PeekR(18)).CFindPos() * T1Client.T1Calc[4] / TaxConstants.DaysInYear).CDollar()
                ).CMulDiv(TaxConstants.FederalTaxRates[0], 100);

            // Schedule1[110] is added only when its RF low bit is set.
            if ((T1Client.Schedule1.RF[110] & 1) != 0)
                returnValue += T1Client.Schedule1[110];
            // Applies only when Schedule11[13] is zero. The donation amount is split at 200: the
            // first part takes the first federal rate, and the part above 200 takes the last
            // element of FederalTaxRates, found with GetUpperBound(0). With 500 donated, 200 and
            // 300 take the two rates.
            if (T1Client.Schedule11[13] == 0)
                returnValue += T1Client.T1Donations[20].CFindMin(200).CMulDiv(TaxConstants.FederalTaxRates[0], 100) + (T1Client.T1Donations[20] - 200).CFindPos().CMulDiv(TaxConstants.FederalTaxRates[TaxConstants.FederalTaxRates.GetUpperBound(0)], 100);
            // This final term is Schedule1[11] plus T1Calc[7] less Schedule1[8], through CFindPos,
            // added at face value.
            returnValue += (T1Client.Schedule1[11] + T1Client.T1Calc[7] -
                            (T1Client.Schedule1[8])).CFindPos();
            return returnValue;
        }

        /// <summary>
        /// Spreads T1NetCapitalLosses[66] over sources 6, 7, 8, 9, 28 and 29 in that order, writing
        /// the applied parts to 11, 12, 13, 14, 30 and 31. Each source is capped by what remains of
        /// [66] after the sources before it, so reordering the lines changes which sources absorb
        /// it.
        /// </summary>
        public static void CalcAdjustedNetCapLossesAppliedInTaxYear(T12012Client T1Client)
        {
            // The first source is limited only by [66] itself, since nothing has been applied yet.
            T1Client.T1NetCapitalLosses[11] = T1Client.T1NetCapitalLosses[6].CFindMin(T1Client.T1NetCapitalLosses[66]);
            T1Client.T1NetCapitalLosses[12] = T1Client.T1NetCapitalLosses[7].CFindMin((T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses[11]).CFindPos());
            T1Client.T1NetCapitalLosses[13] = T1Client.T1NetCapitalLosses[8].CFindMin((T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.Sum(11, 12)).CFindPos());
            T1Client.T1NetCapitalLosses[14] = T1Client.T1NetCapitalLosses[9].CFindMin((T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.Sum(11, 13)).CFindPos());
            T1Client.T1NetCapitalLosses[30] = T1Client.T1NetCapitalLosses[28].CFindMin((T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.Sum(11, 14)).CFindPos());
            // NCSum lists the indexes explicitly because 30 falls outside the 11–14 run summed on
            // earlier lines.
            T1Client.T1NetCapitalLosses[31] = T1Client.T1NetCapitalLosses[29].CFindMin((T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.NCSum(new int[] { 11, 12, 13, 14, 30 })).CFindPos());
            // The unapplied remainders go to 17–20, 32 and 33, each through CFindPos. Only [33]
            // adds another field, [47].
            T1Client.T1NetCapitalLosses[17] = (T1Client.T1NetCapitalLosses[6] - T1Client.T1NetCapitalLosses[11]).CFindPos();
            T1Client.T1NetCapitalLosses[18] = (T1Client.T1NetCapitalLosses[7] - T1Client.T1NetCapitalLosses[12]).CFindPos();
            T1Client.T1NetCapitalLosses[19] = (T1Client.T1NetCapitalLosses[8] - T1Client.T1NetCapitalLosses[13]).CFindPos();
            T1Client.T1NetCapitalLosses[20] = (T1Client.T1NetCapitalLosses[9] - T1Client.T1NetCapitalLosses[14]).CFindPos();
            T1Client.T1NetCapitalLosses[32] = (T1Client.T1NetCapitalLosses[28] - T1Client.T1NetCapitalLosses[30]).CFindPos();
            T1Client.T1NetCapitalLosses[33] = (T1Client.T1NetCapitalLosses[29] - T1Client.T1NetCapitalLosses[31]).CFindPos() + T1Client.T1NetCapitalLosses[47];
            // Each remainder is scaled through CMulDiv, rounded with CDollar and capped by its own
            // limit field. The pairs are 100/100 capped by [1], 100/100 by [2], 400/300 by [3],
            // and 300/200 by [4]. [34] is scaled by 2 × [38] over 100 and capped by [26], and [35]
            // copies [33] unscaled.
            T1Client.T1NetCapitalLosses[21] = T1Client.T1NetCapitalLosses[17].CMulDiv(100, 100).CDollar().CFindMin(T1Client.T1NetCapitalLosses[1]);
            T1Client.T1NetCapitalLosses[22] = T1Client.T1NetCapitalLosses[18].CMulDiv(100, 100).CDollar().CFindMin(T1Client.T1NetCapitalLosses[2]);
            T1Client.T1NetCapitalLosses[23] = T1Client.T1NetCapitalLosses[19].CMulDiv(400, 300).CDollar().CFindMin(T1Client.T1NetCapitalLosses[3]);
            T1Client.T1NetCapitalLosses[24] = T1Client.T1NetCapitalLosses[20].CMulDiv(300, 200).CDollar().CFindMin(T1Client.T1NetCapitalLosses[4]);
            T1Client.T1NetCapitalLosses[34] = T1Client.T1NetCapitalLosses[32].CMulDiv(2 * T1Client.T1NetCapitalLosses[38], 100).CDollar().CFindMin(T1Client.T1NetCapitalLosses[26]);
            T1Client.T1NetCapitalLosses[35] = T1Client.T1NetCapitalLosses[33];
        }

        #endregion
    }
}
