/*
 * Works out the multi-jurisdiction and linked-return parts of a client's return.
 * MultipleJurisdictionsPartII transfers non-refundable credits into each jurisdiction's T2203
 * group, runs each jurisdiction's 428MJ calculation, and posts the T2203 slip total to T1[313].
 * Calc20TwelveDeduction re-splits foreign tax credits and reports whether the figures have
 * settled. Other methods compute a tax figure for loss application, spread T1NetCapitalLosses[66]
 * over the loss buckets, push values into dependants' returns, and copy one spouse's amounts into
 * the other's Schedule2. TransferItem appends one labelled, flagged row to an expanding group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.File;
using ProFileTL.Group;
using ProFileTL.Client;
using ProFileTL.Language;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// T12011Client
    /// </summary>
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Multiple jurisdiction part II
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="T1Spouse"></param>
        public static void MultipleJurisdictionsPartII(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Passed by ref to every MultipleJurisdictionsTransferNRTC call below. After all the
            // transfers, a positive total decides whether T2203[41] takes Schedule5[20].
            decimal nrtc;
            T1Province prlast;

            nrtc = decimal.Zero;
            // Everything runs only when T2203[6] is positive. Otherwise the else branch clears all
            // twelve T2203 NRTC groups, so no stale transfers remain.
            if (T1Client.T2203[6] > decimal.Zero)
            {
                // The jurisdiction code stored in T1.B[6]. It is compared with each jurisdiction
                // below, and the last argument of each transfer call says whether they match.
                prlast = (T1Province)T1Client.T1.B[6];
                // A jurisdiction is transferred when it equals prlast or when column 2 of its
                // T2203Income row is positive. Otherwise its NRTC group is cleared. The
                // T2203Income row numbers do not follow the call order: NF uses row 9 and BC uses
                // row 0.
                if (prlast == T1Province.NF || (T1Client.T2203Income[9])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NF428NRTC, T1Client.T2203NFNRTC, T1Client.NFCredits, TaxConstants.NFTaxRates[0], TaxConstants.NFTaxRates[2], T1Province.NF, ref nrtc, prlast == T1Province.NF);
                }
                else
                    ClearT2203MJ(T1Client.T2203NFNRTC);
                if (prlast == T1Province.PE || (T1Client.T2203Income[8])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.PE428NRTC, T1Client.T2203PENRTC, T1Client.PECredits, TaxConstants.PETaxRates[0], TaxConstants.PETaxRates[2], T1Province.PE, ref nrtc, prlast == T1Province.PE);
                }
                else
                    ClearT2203MJ(T1Client.T2203PENRTC);
                if (prlast == T1Province.NS || (T1Client.T2203Income[7])[2] > decimal.Zero)
                {
                    // The second rate passed differs by jurisdiction: index 4 for NS and BC, 3 for
                    // NT, NU and YT, 1 for AB, and the named donations rate for NB.
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NS428NRTC, T1Client.T2203NSNRTC, T1Client.NSCredits, TaxConstants.NSTaxRates[0], TaxConstants.NSTaxRates[4], T1Province.NS, ref nrtc, prlast == T1Province.NS);
                }
                else
                    ClearT2203MJ(T1Client.T2203NSNRTC);

                if (prlast == T1Province.NB || (T1Client.T2203Income[6])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NB428NRTC, T1Client.T2203NBNRTC, T1Client.NBCredits, TaxConstants.NBTaxRates[0], TaxConstants.NBDonationsGiftsRate, T1Province.NB, ref nrtc, prlast == T1Province.NB);
                }
                else
                    ClearT2203MJ(T1Client.T2203NBNRTC);
                if (prlast == T1Province.ON || (T1Client.T2203Income[4])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.ON428NRTC, T1Client.T2203ONNRTC, T1Client.ONCredits, TaxConstants.ONTaxRates[0], TaxConstants.ONTaxRates[2], T1Province.ON, ref nrtc, prlast == T1Province.ON);
                }
                else
                    ClearT2203MJ(T1Client.T2203ONNRTC);
                if (prlast == T1Province.MB || (T1Client.T2203Income[3])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.MB428NRTC, T1Client.T2203MBNRTC, T1Client.MBCredits, TaxConstants.MBTaxRates[0], TaxConstants.MBTaxRates[2], T1Province.MB, ref nrtc, prlast == T1Province.MB);
                }
                else
                    ClearT2203MJ(T1Client.T2203MBNRTC);
                if (prlast == T1Province.SK || (T1Client.T2203Income[2])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.SK428NRTC, T1Client.T2203SKNRTC, T1Client.SKCredits, TaxConstants.SKTaxRates[0], TaxConstants.SKTaxRates[2], T1Province.SK, ref nrtc, prlast == T1Province.SK);
                }
                else
                    ClearT2203MJ(T1Client.T2203SKNRTC);
                if (prlast == T1Province.AB || (T1Client.T2203Income[1])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.AB428NRTC, T1Client.T2203ABNRTC, T1Client.ABCredits, TaxConstants.ABTaxRates[0], TaxConstants.ABTaxRates[1], T1Province.AB, ref nrtc, prlast == T1Province.AB);
                }
                else
                    ClearT2203MJ(T1Client.T2203ABNRTC);
                if (prlast == T1Province.BC || (T1Client.T2203Income[0])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.BC428NRTC, T1Client.T2203BCNRTC, T1Client.BCCredits, TaxConstants.BCTaxRates[0], TaxConstants.BCTaxRates[4], T1Province.BC, ref nrtc, prlast == T1Province.BC);
                }
                else
                    ClearT2203MJ(T1Client.T2203BCNRTC);
                if (prlast == T1Province.NT || (T1Client.T2203Income[11])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NT428NRTC, T1Client.T2203NTNRTC, T1Client.NTCredits, TaxConstants.NTTaxRates[0], TaxConstants.NTTaxRates[3], T1Province.NT, ref nrtc, prlast == T1Province.NT);
                }
                else
                    ClearT2203MJ(T1Client.T2203NTNRTC);
                // Set only when T1Info.B[11] is 17 and T1Info.B[28] is 0. It reads NU428NRTC[48]
                // before the NU transfer call further down runs.
                if (T1Client.T1Info.B[11] == 17 && T1Client.T1Info.B[28] == 0)
                    T1Client.T2203[101] = T1Client.NU428NRTC[48];
                else
                    T1Client.T2203[101] = decimal.Zero;
                if (prlast == T1Province.NU || (T1Client.T2203Income[13])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.NU428NRTC, T1Client.T2203NUNRTC, T1Client.NUCredits, TaxConstants.NUTaxRates[0], TaxConstants.NUTaxRates[3], T1Province.NU, ref nrtc, prlast == T1Province.NU);
                }
                else
                    ClearT2203MJ(T1Client.T2203NUNRTC);
                if (prlast == T1Province.YT || (T1Client.T2203Income[10])[2] > decimal.Zero)
                {
                    MultipleJurisdictionsTransferNRTC(T1Client, T1Client.YT428NRTC, T1Client.T2203YTNRTC, T1Client.YTCredits, TaxConstants.YTTaxRates[0], TaxConstants.YTTaxRates[3], T1Province.YT, ref nrtc, prlast == T1Province.YT);
                }
                else
                    ClearT2203MJ(T1Client.T2203YTNRTC);
                // A positive nrtc copies Schedule5[20] into T2203[41]. Zero or less clears it, so
                // a value from an earlier pass does not survive.
                if (nrtc > decimal.Zero)
                {
                    T1Client.T2203[41] = T1Client.Schedule5[20];
                }
                else
                    T1Client.T2203[41] = decimal.Zero;
                // Same pattern as T2203[101], but with code 3 and SK428NRTC[12], read after the SK
                // transfer above.
                if (T1Client.T1Info.B[11] == 3 && T1Client.T1Info.B[28] == 0)
                    T1Client.T2203[43] = T1Client.SK428NRTC[12];
                else
                    T1Client.T2203[43] = decimal.Zero;
                // The 428MJ calculations run for every jurisdiction, after all transfers are done,
                // whether or not that jurisdiction was transferred. Only the NF calculation
                // receives the spouse.
                CalcNF428MJ(T1Client, T1Spouse, T1Province.NF);
                CalcPE428MJ(T1Client, T1Province.PE);
                CalcNS428MJ(T1Client, T1Province.NS);
                CalcNB428MJ(T1Client, T1Province.NB);
                CalcON428MJ(T1Client, T1Province.ON);
                CalcMB428MJ(T1Client, T1Province.MB);
                CalcSK428MJ(T1Client, T1Province.SK);
                CalcAB428MJ(T1Client, T1Province.AB);
                CalcBC428MJ(T1Client, T1Province.BC);
                CalcNT428MJ(T1Client, T1Province.NT);
                CalcNU428MJ(T1Client, T1Province.NU);
                // YT428MJ[30] is seeded from column 5 of T2203Income row 10 before CalcYT428MJ
                // runs. It uses the same test as the YT transfer above.
                if (prlast == T1Province.YT || (T1Client.T2203Income[10])[2] > decimal.Zero)
                {
                    T1Client.YT428MJ[30] = (T1Client.T2203Income[10])[5];
                }
                else
                    T1Client.YT428MJ[30] = decimal.Zero;
                CalcYT428MJ(T1Client, T1Province.YT);
                // The total of slip column 8 is posted to T1[313]. This happens only in this
                // branch; the else branch leaves T2203[18] and T1[313] untouched.
                T1Client.T2203[18] = T1Client.T2203Income.SumSlips(8);
                T1Client.T1[313] = T1Client.T2203[18];
            }
            else
            {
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

        /// <summary>
        /// Calculates 20 twelve deduction
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="LastTime"></param>
        /// <returns></returns>
        public static bool Calc20TwelveDeduction(T12011Client T1Client, bool LastTime)
        {
            // Returns true only when three tests pass: foreign tax credit differences are under 3,
            // T1Calc[7] is within 3 of Schedule1[12] + Schedule1[13], and T1Calc[8] is within 1 of
            // T1[318]. A false result means values still moved on this pass.
            bool balance;
            int i;
            decimal xcredit, xdiff;
            xdiff = decimal.Zero;
            // Reset on every call.
            T1Client.Debugging = false;
            // When T1.B[6] is 6, the credit loop is skipped and balance starts true. When LastTime
            // is true, the loop is also skipped, so xdiff stays 0 and balance starts true.
            if (T1Client.T1.B[6] != 6)
            {
                if (!LastTime) // some forms need T2036 info to clear
                {
                    // Walks the copies from last to first. The same index i is used for T2209,
                    // T2036 and T1FTC, so those groups need at least T2209.CopyCount copies.
                    for (i = T1Client.T2209.CopyCount - 1; i >= 0; i--)
                    {
                        var xmax3755 = T1Client.T2209[i]; // T2209AddInfoGroup
                        var hold_2036 = T1Client.T2036[i]; // T1OpCalc
                        var ftc = T1Client.T1FTC[i]; // T1ForeignTaxCredit
                        // The target credit is the non-negative part of ftc[30] + ftc[31] +
                        // (xmax3755[1] - xmax3755[4] - hold_2036[8]) × (1 + Schedule1[5]/100) ×
                        // 0.0144. Example: a current sum of 100, a difference of 1000 and
                        // Schedule1[5] of 50 give 100 + 21.6 = 121.6.
                        decimal ftc_amount = MathUtil.CFindPos(ftc.Sum(30, 31) +
                                              (xmax3755[1] - xmax3755[4] - hold_2036[8]) *
                                              (1.0M + T1Client.Schedule1[5] / 100.0M) * 0.0144M);
                        // Capped by the two limits used in the split below: the positive part of
                        // ftc[65] - ftc[25], plus ftc[66].
                        ftc_amount = MathUtil.CFindMin(ftc_amount,
                                        MathUtil.CFindPos(ftc[65] - ftc[25]) +
                                        ftc[66]);
                        // If either line carries the RPR flag, the difference counts as zero. That
                        // copy is then neither rewritten nor counted against convergence.
                        if (((ftc.RF[30] | ftc.RF[31]) & FieldFlags.RPR) == 0)
                            xcredit = Math.Abs(ftc_amount - ftc[30] - ftc[31]);
                        else
                            xcredit = decimal.Zero;

                        // Keeps the largest difference seen across all copies. This drives the
                        // balance test after the loop.
                        xdiff = MathUtil.FindMax(xcredit, xdiff);
                        // Differences of at least 3 rewrite the split. ftc[30] takes up to the
                        // positive part of ftc[65] - ftc[25], and the rest goes to ftc[31], capped
                        // by ftc[66]. Example: target 121.6 with limits 100 and 50 gives ftc[30] =
                        // 100 and ftc[31] = 21.6.
                        if (xcredit >= 3M)
                        {
                            ftc[30] = MathUtil.CFindMin(ftc_amount,
                                            MathUtil.CFindPos(ftc[65] - ftc[25]));
                            ftc_amount = MathUtil.CFindPos(ftc_amount - ftc[30]);
                            ftc[31] = MathUtil.CFindMin(ftc_amount, ftc[66]);
                        }
                    } // T1FTC doesn't have changes to be released yet, so we don't have to check.
                }
                balance = xdiff < 3;
            }
            else
                balance = true;

            // Checked even when the credit loop was skipped, so the T1Calc tolerances always
            // apply.
            balance = balance &&
                        (Math.Abs(T1Client.T1Calc[7] -
                                        (T1Client.Schedule1[12] + T1Client.Schedule1[13])) < 3M) &&
                        (Math.Abs(T1Client.T1Calc[8] - T1Client.T1[318]) < 1);
            return balance;
        }

        /// <summary>
        /// Gets loss application tax
        /// </summary>
        /// <param name="T1Client"></param>
        /// <returns></returns>
        public static decimal GetLossApplicationTax(T12011Client T1Client)
        {
            // Adds the listed Schedule1 lines to a dollar-rounded, day-prorated Schedule2 amount,
            // then scales the total by FederalTaxRates[0]/100. Example: a Schedule2 excess of 2000
            // with T1Calc[4] at half of DaysInYear adds 1000 before scaling.
            decimal losstest = MathUtil.CMulDiv(T1Client.Schedule1.NCSum(25, 94, 95, 98, 99, 101, 102, 103, 104, 106, 
                        130, 131, 132, 133, 134, 135, 136, 137, 146, 148, 149) +
                        MathUtil.CDollar(MathUtil.CFindPos(T1Client.Schedule2.NCSum(31, 32, 34, 4) - T1Client.Schedule2.PeekR(18)) *
                        T1Client.T1Calc[4] / TaxConstants.DaysInYear),
                        TaxConstants.FederalTaxRates[0], 100); // We need the correct subset plus T1Calc

            if ((T1Client.Schedule1.RF[110] & FieldFlags.RPR) != 0) // we blocked S1_110, we'll re-add to get correct number.
                losstest += T1Client.Schedule1[110];

            // Applies only when Schedule11[13] is zero. The first 200 of T1Donations[20] is taken
            // at the first federal rate and any excess at the last rate. Example: donations of 500
            // split as 200 and 300.
            if (T1Client.Schedule11[13] == decimal.Zero)
                losstest += MathUtil.CMulDiv(MathUtil.CFindMin(T1Client.T1Donations[20], 200M), TaxConstants.FederalTaxRates[0], 100)
                            + MathUtil.CMulDiv(MathUtil.CFindPos(T1Client.T1Donations[20] - 200M), TaxConstants.FederalTaxRates[TaxConstants.FederalTaxRates.GetUpperBound(0)], 100);

            // Adds the non-negative part of Schedule1[11] + T1Calc[7] - Schedule1[8], with no rate
            // applied.
            losstest += MathUtil.CFindPos(T1Client.Schedule1[11] + T1Client.T1Calc[7] - T1Client.Schedule1[8]);

            return losstest;
        }
        /// <summary>
        /// Calculates adjusted NetCap losses applied in taxyear
        /// </summary>
        /// <param name="T1Client"></param>
        public static void CalcAdjustedNetCapLossesAppliedInTaxYear(T12011Client T1Client)
        {
            // T1NetCapitalLosses[66] is spread in a fixed order over buckets 6, 7, 8, 9, 28 and
            // 29, into fields 11, 12, 13, 14, 30 and 31. Each bucket takes the lesser of its own
            // amount and what earlier buckets left. Example: [66] = 1000, [6] = 400 and [7] = 800
            // give [11] = 400 and [12] = 600, and every later bucket gets 0.
            T1Client.T1NetCapitalLosses[11] = MathUtil.CFindMin(T1Client.T1NetCapitalLosses[6], T1Client.T1NetCapitalLosses[66]);
            T1Client.T1NetCapitalLosses[12] = MathUtil.CFindMin(T1Client.T1NetCapitalLosses[7], MathUtil.CFindPos(T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses[11]));
            T1Client.T1NetCapitalLosses[13] = MathUtil.CFindMin(T1Client.T1NetCapitalLosses[8], MathUtil.CFindPos(T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.Sum(11, 12)));
            T1Client.T1NetCapitalLosses[14] = MathUtil.CFindMin(T1Client.T1NetCapitalLosses[9], MathUtil.CFindPos(T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.Sum(11, 13)));
            T1Client.T1NetCapitalLosses[30] = MathUtil.CFindMin(T1Client.T1NetCapitalLosses[28], MathUtil.CFindPos(T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.Sum(11, 14)));
            T1Client.T1NetCapitalLosses[31] = MathUtil.CFindMin(T1Client.T1NetCapitalLosses[29], MathUtil.CFindPos(T1Client.T1NetCapitalLosses[66] - T1Client.T1NetCapitalLosses.NCSum(11, 12, 13, 14, 30)));
            // The unused part of each bucket after the allocation, never negative. Field 33 also
            // adds T1NetCapitalLosses[47].
            T1Client.T1NetCapitalLosses[17] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[6] - T1Client.T1NetCapitalLosses[11]);
            T1Client.T1NetCapitalLosses[18] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[7] - T1Client.T1NetCapitalLosses[12]);
            T1Client.T1NetCapitalLosses[19] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[8] - T1Client.T1NetCapitalLosses[13]);
            T1Client.T1NetCapitalLosses[20] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[9] - T1Client.T1NetCapitalLosses[14]);
            T1Client.T1NetCapitalLosses[32] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[28] - T1Client.T1NetCapitalLosses[30]);
            T1Client.T1NetCapitalLosses[33] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[29] - T1Client.T1NetCapitalLosses[31]) + T1Client.T1NetCapitalLosses[47];
            // Each remainder is scaled, rounded to dollars and capped by another field. The ratios
            // are 1:1 for the first two, 4/3 for field 19, 3/2 for field 20, and 2 × [38]/100 for
            // field 32. Example: [19] = 300 becomes 400, limited by [3].
            T1Client.T1NetCapitalLosses[21] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[17], 100M, 100M)), T1Client.T1NetCapitalLosses[1]);
            T1Client.T1NetCapitalLosses[22] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[18], 100M, 100M)), T1Client.T1NetCapitalLosses[2]);
            T1Client.T1NetCapitalLosses[23] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[19], 400M, 300M)), T1Client.T1NetCapitalLosses[3]);
            T1Client.T1NetCapitalLosses[24] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[20], 300M, 200M)), T1Client.T1NetCapitalLosses[4]);
            T1Client.T1NetCapitalLosses[34] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[32], 2M * T1Client.T1NetCapitalLosses[38], 100M)), T1Client.T1NetCapitalLosses[TPF1YStringLengthMax]);
            // Copied without scaling or a cap.
            T1Client.T1NetCapitalLosses[35] = T1Client.T1NetCapitalLosses[33];
        }
        /// <summary>
        /// Links to dependants
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="T1Spouse"></param>
        /// <param name="FamilyFileList"></param>
        public static void LinkToDependants(T12011Client T1Client, T12011Client T1Spouse, IFamilyFileList FamilyFileList)
        {
            TSingleGroup xmax370, xmax3711, xmax3710;
            decimal sum_s11_18;
            IGPClient gpclient;
            T12011Client tclient;
            List<IGPClient> processed;

            // Stops a dependant client from being updated twice when several dependant rows
            // resolve to the same file.
            processed = new List<IGPClient>();
            for (int j = 0; j < T1Client.T1DependantTable.GroupCount; j++)
            {
                xmax370 = T1Client.T1DependantTable[j];
                // Looks up the dependant's return in the family list using the row's two strings
                // and its field 1.
                gpclient = T1Client.GPFormSet.FindClientFromList(FamilyFileList, xmax370.S[0],
                                        xmax370.S[1], xmax370[1]);

                // This is a direct cast, so a client found here that is not a T12011Client throws.
                tclient = (T12011Client)gpclient;
                // Only returns other than the taxpayer's and the spouse's are updated. When the
                // lookup returns one of those two, the else-if branch below runs instead.
                if (tclient != null && tclient != T1Client && tclient != T1Spouse)
                {
                    if (processed.IndexOf(gpclient) < 0)
                    {
                        xmax3711 = xmax370.FindLinkSingle(T1Client.T1TuitionEducationTable);
                        // Uses the spouse's dependant row at the same index j, so the spouse's
                        // table needs at least as many rows as the taxpayer's.
                        if (T1Spouse != null)
                            xmax3710 = T1Spouse.T1DependantTable[j].FindLinkSingle(T1Spouse.T1TuitionEducationTable);
                        else
                            xmax3710 = null;

                        // Adds column 2 of the linked tuition rows from both spouses; a missing
                        // link contributes 0. Example: 1500 and 500 give 2000.
                        if (xmax3711 != null)
                            sum_s11_18 = xmax3711[2];
                        else
                            sum_s11_18 = 0;
                        if (xmax3710 != null)
                            sum_s11_18 += xmax3710[2];

                        tclient.Schedule11.AndOrRF(18, unchecked((FieldFlags)~FieldFlags.None), FieldFlags.XVR);
                        // The write happens under PVC|PFC mode. The finally block sets PCC even if
                        // the write throws. A CFC mode is left alone both times.
                        if (tclient.Schedule11.ChangeMode != FieldFlags.CFC)
                            tclient.Schedule11.ChangeMode = FieldFlags.PVC | FieldFlags.PFC;
                        try
                        {
                            tclient.Schedule11[18] = sum_s11_18;
                        }
                        finally
                        {
                            if (tclient.Schedule11.ChangeMode != FieldFlags.CFC)
                                tclient.Schedule11.ChangeMode = FieldFlags.PCC;
                        }

                        // Copies the relationship code and the parents' names into the dependant's
                        // return. The full name is built as "S[4] S[3]".
                        tclient.T1Calc.B[10] = xmax370.B[1];
                        tclient.TP1CalcRelation.S[0] = string.Format("{0} {1}", T1Client.T1Info.S[4], T1Client.T1Info.S[3]);
                        tclient.TP1CalcRelation.B[0] = T1Client.T1Info.B[23];
                        tclient.TP1CalcRelation.B[2] = xmax370.B[1];
                        tclient.TP1CalcRelation.S[2] = T1Client.T1Info.S[3];
                        tclient.TP1CalcRelation.S[3] = T1Client.T1Info.S[4];
                        tclient.TP1CalcRelation.S[4] = T1Client.T1Info.S[1];

                        if (T1Spouse != null)
                        {
                            tclient.TP1CalcRelation.S[1] = string.Format("{0} {1}", T1Spouse.T1Info.S[4], T1Spouse.T1Info.S[3]);
                            tclient.TP1CalcRelation.B[1] = T1Spouse.T1Info.B[23];
                            tclient.TP1CalcRelation.S[5] = T1Spouse.T1Info.S[3];
                            tclient.TP1CalcRelation.S[6] = T1Spouse.T1Info.S[4];
                            tclient.TP1CalcRelation.S[7] = T1Spouse.T1Info.S[1];
                        }
                        else
                        {
                            // Without a spouse file, the second parent comes from the taxpayer's
                            // own fields 21 to 24. Trim makes the name empty when both parts are
                            // blank.
                            tclient.TP1CalcRelation.S[1] = string.Format("{0} {1}", T1Client.T1Info.S[24], T1Client.T1Info.S[23]).Trim();
                            tclient.TP1CalcRelation.S[5] = T1Client.T1Info.S[23];
                            tclient.TP1CalcRelation.S[6] = T1Client.T1Info.S[24];
                            tclient.TP1CalcRelation.S[7] = T1Client.T1Info.S[21];
                            if (tclient.TP1CalcRelation.S[1] != "")
                            {
                                // When a second parent name exists, B[1] is set to the opposite of
                                // B[0]: 2 if B[0] is 1, otherwise 1. It is 0 when there is no
                                // name.
                                if (tclient.TP1CalcRelation.B[0] == 1)
                                    tclient.TP1CalcRelation.B[1] = 2;
                                else
                                    tclient.TP1CalcRelation.B[1] = 1;
                            }
                            else
                                tclient.TP1CalcRelation.B[1] = 0;
                        }
                        processed.Add(gpclient);
                    }
                }
                else if (tclient != null) // not child claimed by taxpayer.
                {
                    tclient.Schedule11.AndOrRF(18, unchecked((FieldFlags)~(FieldFlags.RPR | FieldFlags.XVR)), FieldFlags.None);
                    tclient.T1Calc.B[10] = 0;
                }
            }
        }
        /// <summary>
        /// Coupled spouse prep
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Dest"></param>
        public static void CoupledSpousePrep(T12011Client Source, T12011Client Dest)
        {
            // Marks the Schedule2 lines filled from the other spouse's return with XVR.
            Dest.Schedule2.AndOrRFList(new int[] { 1, 2, 3, 33, 6, 9, 38, 39, 10, 21, 22, 23, 56, 57, 0, 49, 51, 64, 61, 63 }, unchecked((FieldFlags)~FieldFlags.None), FieldFlags.XVR);
            Dest.Schedule2.AndOrBF(0, unchecked((FieldFlags)~FieldFlags.None), FieldFlags.XVR);
            Dest.Schedule11.AndOrRF(17, unchecked((FieldFlags)~FieldFlags.None), FieldFlags.XVR);
            // Sets Schedule2 boolean 0 to 1 before the amounts are copied from Source.
            Dest.Schedule2.B[0] = 1;
            Dest.Schedule2[1] = Source.T1[23];
            Dest.Schedule2[2] = Source.T1[24];
            Dest.Schedule2[3] = Source.T1[TPF1YStringLengthMax];
            Dest.Schedule2[6] = Source.T1[35];
            Dest.Schedule2[21] = Source.Schedule1[94];
            Dest.Schedule2[56] = Source.Schedule1[131];
            Dest.Schedule2[57] = Source.Schedule1[132];
            Dest.Schedule2[0] = Source.Schedule1[137];
            Dest.Schedule2[63] = Source.Schedule1[148];
            Dest.Schedule2[64] = Source.Schedule1[149];
            Dest.Schedule2[61] = Source.Schedule1.NCSum(145, 146);
            Dest.Schedule2[22] = Source.Schedule1.NCSum(101, 102);
            Dest.Schedule2[23] = Source.Schedule1[103] + Source.Schedule1[25];
            Dest.Schedule2[30] = Source.T1[5];
            Dest.Schedule2[32] = MathUtil.CDollar(Source.Schedule1[106]);
            Dest.Schedule2[34] = MathUtil.CDollar(Source.Schedule1[104]);
        }
        /// <summary>
        /// Transfers item
        /// </summary>
        /// <param name="DestGroup"></param>
        /// <param name="FieldCode"></param>
        /// <param name="Value"></param>
        /// <param name="Count"></param>
        public static void TransferItem(TExpandingGroup DestGroup, TFieldCode FieldCode, decimal Value, ref int Count)
        {
            IGPLanguageSet GPLanguageSet;
            IFieldDictionaryItem FieldDictionaryItem;
            // A zero value adds no row and leaves Count unchanged, so repeated calls fill
            // consecutive rows.
            if (Value != decimal.Zero)
            {
                GPLanguageSet = DestGroup.Client.GPLanguageSet;
                FieldDictionaryItem = GPLanguageSet.FindIFieldDictionaryItem(FieldCode);

                // Called with the row index Count before that row is indexed.
                DestGroup.CheckGroup(Count);
                if (FieldDictionaryItem != null)
                {
                    // The description is the field's numbered label. It is empty when the field
                    // code is not found in the language dictionary.
                    DestGroup[Count].S[0] = GPLanguageSet.GetFieldDescription(null, FieldDictionaryItem, FieldPrefix.Number, null);
                }
                else
                {
                    DestGroup[Count].S[0] = "";
                }
                // EPC is OR'd onto both the description and the amount, keeping any flags already
                // set.
                DestGroup[Count].SF[0] = DestGroup[Count].SF[0] | FieldFlags.EPC;
                DestGroup[Count].R[0] = Value;
                DestGroup[Count].RF[0] = DestGroup[Count].RF[0] | FieldFlags.EPC;
                // Count comes back through ref, so the caller can chain calls on the same group.
                ++Count;
            }
        }
    }
}
