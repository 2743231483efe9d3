/*
 * Fills the multiple-jurisdiction schedules ON428MJ and MB428MJ on a T12011Client from values
 * already held on its single-jurisdiction schedules (ON428, MB428), its T2203 groups and
 * TaxConstants. CalcON428MJ is the ON entry point: it runs page one, then page two (which calls
 * CalcONT5006), then CalcProvincialTaxMJ, or clears the schedules when its condition fails.
 * CalcMB428MJ does the MB work in one pass, calling CalcMBT5006 and several CalcManitoba helpers
 * in a fixed order because later lines read cells those calls write. All state is shared through
 * the client's field groups, addressed by cell index, and several results are written to both an
 * MJ cell and a single-jurisdiction cell.
 */
using System;
using System.Collections;

//Project: Intuit.Tax.Canada.T12011.Client  Version: 1.0.0.0   Namespace: Intuit.Tax.Canada.T12011.Client
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
//----------------------

namespace Intuit.Tax.Canada.T12011.Client {
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder {
        /// <summary>
        /// Computes ON428MJ tax after credits, adds the minimum-tax amount, takes the percentage
        /// share in T2203Income[4].R[5], and for Province ON subtracts the complementary share of
        /// credits; surtax is then added to give cell 35, which page two reads.
        /// </summary>
        public static void CalcOn428MJPageOne(T12011Client T1Client,
                                              T1Province Province) {
            // Cell 0 takes taxable income from ON428[1]; CalcTaxOnTaxableIncome fills ON428MJToni
            // from it with the ON threshold and rate tables, and cell 1 reads the tax back with
            // SumSlips(6).
            T1Client.ON428MJ[0] = T1Client.ON428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.ON428MJ[0], T1Client.ON428MJToni, TaxConstants.ONTaxIncomeThreshold,
                                             TaxConstants.ONTaxTaxOnIncomeThreshold, TaxConstants.ONTaxRates);
            T1Client.ON428MJ[1] = T1Client.ON428MJToni.SumSlips(6);
            T1Client.ON428MJ[2] = T1Client.T2203ONNRTC[66];
            T1Client.ON428MJ[14] = MathUtil.CFindMax(T1Client.ONCredits[82], T1Client.ONCredits[90]);
            T1Client.ON428MJ[15] = T1Client.ON428[41];
            T1Client.ON428MJ[16] = TaxConstants.ONOverseasEmploymentTaxCreditRate;
            // CSafeDivide turns the percentage rate into a fraction before multiplying: with 1,000
            // in cell 15 and a rate of 5 in cell 16, cell 17 is CDollar(50).
            T1Client.ON428MJ[17] = MathUtil.CDollar(T1Client.ON428MJ[15]*MathUtil.CSafeDivide(T1Client.ON428MJ[16], 100m));
            T1Client.ON428MJ[140] = T1Client.ON428[168];
            T1Client.ON428MJ[141] = T1Client.ON428[169];
            // CMulDiv computes cell 140 times cell 141 divided by 100, so cell 141 acts as a
            // percentage of cell 140.
            T1Client.ON428MJ[20] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.ON428MJ[140], T1Client.ON428MJ[141], 100));
            // Cell 142 totals the credits in cells 2, 14, 17 and 20 before they reduce tax in cell
            // 3.
            T1Client.ON428MJ[142] = T1Client.ON428MJ.NCSum(2, 14, 17, 20);
            // CFindPos floors the difference at zero, so credits larger than the tax give 0 rather
            // than a negative amount.
            T1Client.ON428MJ[3] = MathUtil.CFindPos(T1Client.ON428MJ[1] - T1Client.ON428MJ[142]);
            T1Client.ON428MJ[22] = T1Client.ON428[114];
            T1Client.ON428MJ[23] = TaxConstants.ONMinimumTaxRate;
            T1Client.ON428MJ[24] = MathUtil.CDollar(T1Client.ON428MJ[22]*MathUtil.CSafeDivide(T1Client.ON428MJ[23], 100m));
            T1Client.ON428MJ[143] = T1Client.ON428MJ.NCSum(3, 24);
            T1Client.ON428MJ[4] = T1Client.T2203Income[4].R[5];
            // Cell 4 is a percentage, so cell 5 is the prorated share: 10,000 in cell 143 with 60
            // in cell 4 gives 6,000.
            T1Client.ON428MJ[5] = MathUtil.CDollar(T1Client.ON428MJ[143]*MathUtil.CSafeDivide(T1Client.ON428MJ[4], 100m));
            // Only when Province is ON is the credit share for the remaining percentage computed
            // and subtracted; cell 6 takes T2203ONNRTC cells 19 and 30 at the first ON bracket
            // rate.
            if (Province == T1Province.ON) {
                T1Client.ON428MJ[6] = T1Client.T2203ONNRTC.NCSum(19, 30);
                T1Client.ON428MJ[7] = TaxConstants.ONTaxRates[0];
                T1Client.ON428MJ[8] = MathUtil.CDollar(T1Client.ON428MJ[6]*MathUtil.CSafeDivide(T1Client.ON428MJ[7], 100m));
                T1Client.ON428MJ[144] = T1Client.ON428MJ[14];
                T1Client.ON428MJ[145] = T1Client.ON428MJ[17];
                T1Client.ON428MJ[146] = T1Client.ON428MJ.NCSum(8, 144, 145);
                // Complement of the percentage: with cell 4 at 60, cell 9 is 40 and cell 10 is 40%
                // of the credit total in cell 146.
                T1Client.ON428MJ[9] = 100m - T1Client.ON428MJ[4];
                T1Client.ON428MJ[10] = MathUtil.CDollar(T1Client.ON428MJ[146]*MathUtil.CSafeDivide(T1Client.ON428MJ[9],
                                                                                                   100m));
                // Floored at zero, so a credit share larger than the prorated tax leaves no tax.
                T1Client.ON428MJ[11] = MathUtil.CFindPos(T1Client.ON428MJ[5] - T1Client.ON428MJ[10]);
                T1Client.ON428MJ[28] = T1Client.ON428[34];
            } else {
                // Zeroes the ON-only cells so values from an earlier run with Province ON are not
                // carried into the totals, and passes the prorated tax in cell 5 through
                // unchanged.
                T1Client.ON428MJ.ClearReals(6, 7, 8, 144, 145, 146, 9, 10, 28);
                T1Client.ON428MJ[11] = T1Client.ON428MJ[5];
            }
            // Cell 29 is tax after the credit share plus ON428[34] (zero outside ON), the base for
            // both surtax tiers.
            T1Client.ON428MJ[29] = T1Client.ON428MJ.NCSum(11, 28);
            T1Client.ON428MJ[30] = T1Client.ON428MJ[29];
            // Each surtax tier charges its rate only on the part of the base above its threshold;
            // at or below the threshold CFindPos makes the tier 0. Cells 30 and 32 both copy cell
            // 29, so both tiers use the same base.
            T1Client.ON428MJ[31] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.ON428MJ[30] - TaxConstants.ONSurtaxAmount1)*
                                                    MathUtil.CSafeDivide(TaxConstants.ONSurtaxRate1, 100m));
            T1Client.ON428MJ[32] = T1Client.ON428MJ[29];
            T1Client.ON428MJ[33] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.ON428MJ[32] - TaxConstants.ONSurtaxAmount2)*
                                                    MathUtil.CSafeDivide(TaxConstants.ONSurtaxRate2, 100m));
            T1Client.ON428MJ[34] = T1Client.ON428MJ.NCSum(31, 33);
            // Cell 35 is tax plus both surtax tiers, the starting point of page two.
            T1Client.ON428MJ[35] = T1Client.ON428MJ.NCSum(29, 34);
        }

        /// <summary>
        /// Runs only when T1.B[6] is 5 and T1Info.B[28] is 0, otherwise clears ON428 cells 78 and
        /// 113 and ON428MJ cells 51 and 53. It limits the two credits written to ON428MJ 51 and 53
        /// (mirrored to ON428 78 and 113) by the tax left in ON428MJ[49] and by the two certificate
        /// constants, so page two must set cells 49, 50 and 52 before calling it.
        /// </summary>
        public static void CalcONT5006(T12011Client T1Client) {
            if (T1Client.T1.B[6]==5 && T1Client.T1Info.B[28]==0) {
                // The combined credit applies the ONROIF and ONLSIF factors to ON428 cells 77 and
                // 112; maxCredit is the lesser of that and the tax left in ON428MJ[49].
                decimal combinedCredit = T1Client.ON428[77]*TaxConstants.ONROIF + T1Client.ON428[112]*TaxConstants.ONLSIF;
                decimal maxCredit = MathUtil.CFindMin(T1Client.ON428MJ[49], combinedCredit);
                decimal roifCredit = T1Client.T5006.NCSum(21, 23)*
                                     TaxConstants.ONROIF + T1Client.T5006[28];
                decimal sharesTotal = 0;
                int index;
                // Only share rows whose B[1] is 1 count; this loop sums R[2] and the second loop
                // sums R[3], so an empty table gives 0 for both.
                for (index = 0; index < T1Client.T5006SharesTable.GroupCount; index++) {
                    if (T1Client.T5006SharesTable[index].B[1] == 1) {
                        sharesTotal += T1Client.T5006SharesTable[index].R[2];
                    }
                }
                decimal lsifCredit = sharesTotal*TaxConstants.ONLSIF + T1Client.T5006[30];
                decimal roifExtraCredit = T1Client.T5006.NCSum(22, 24)*
                                          TaxConstants.ONROIF;
                sharesTotal = 0;
                for (index = 0; index < T1Client.T5006SharesTable.GroupCount; index++) {
                    if (T1Client.T5006SharesTable[index].B[1] == 1) {
                        sharesTotal += T1Client.T5006SharesTable[index].R[3];
                    }
                }
                decimal lsifExtraCredit = sharesTotal*TaxConstants.ONLSIF;
                // When the combined credit exceeds the tax left, the first branch fills cell 51
                // first and gives cell 53 what remains of cell 49: with 49 at 500, roifCredit 300
                // and lsifCredit 400, cell 51 is 300 and cell 53 is min(400, 200) = 200, before
                // the certificate caps.
                if (combinedCredit > maxCredit) {
                    if (roifCredit + lsifCredit >= maxCredit) {
                        StructUtil.AssignValues(
                            new StructUtil.TValueRef[] {
                                                           StructUtil.ValueRef(T1Client.ON428MJ, 51),
                                                           StructUtil.ValueRef(T1Client.ON428, 78)
                                                       },
                            MathUtil.CFindMin(MathUtil.CFindMin(roifCredit, T1Client.ON428MJ[49]),
                                              TaxConstants.ONLSIFTaxCreditCertificateA));
                        StructUtil.AssignValues(
                            new StructUtil.TValueRef[] {
                                                           StructUtil.ValueRef(T1Client.ON428MJ, 53),
                                                           StructUtil.ValueRef(T1Client.ON428, 113)
                                                       },
                            MathUtil.CFindMin(MathUtil.CFindMin(lsifCredit,
                                                                MathUtil.CFindPos(
                                                                    T1Client.ON428MJ[49] - T1Client.ON428MJ[51])),
                                              TaxConstants.ONLSIFTaxCreditCertificateB));
                    } else {
                        // Here the base credits fall short of the limit, so the extra amounts are
                        // added; cell 51 is held to cell 49 minus lsifCredit so room stays for the
                        // second credit's base amount.
                        StructUtil.AssignValues(
                            new StructUtil.TValueRef[] {
                                                           StructUtil.ValueRef(T1Client.ON428MJ, 51),
                                                           StructUtil.ValueRef(T1Client.ON428, 78)
                                                       },
                            MathUtil.CFindMin(
                                MathUtil.CFindMin(roifCredit + roifExtraCredit, MathUtil.CFindPos(T1Client.ON428MJ[49] - lsifCredit)),
                                TaxConstants.ONLSIFTaxCreditCertificateA));
                        StructUtil.AssignValues(
                            new StructUtil.TValueRef[] {
                                                           StructUtil.ValueRef(T1Client.ON428MJ, 53),
                                                           StructUtil.ValueRef(T1Client.ON428, 113)
                                                       },
                            MathUtil.CFindMin(
                                MathUtil.CFindMin(lsifCredit + lsifExtraCredit,
                                                  MathUtil.CFindPos(T1Client.ON428MJ[49] - T1Client.ON428MJ[51])),
                                TaxConstants.ONLSIFTaxCreditCertificateB));
                    }
                } else {
                    // When the combined credit fits within the tax left, each credit is 5% of its
                    // amount in cell 50 or 52, rounded and capped by its certificate constant:
                    // 4,000 in cell 50 gives 200.
                    StructUtil.AssignValues(
                        new StructUtil.TValueRef[] {
                                                       StructUtil.ValueRef(T1Client.ON428MJ, 51),
                                                       StructUtil.ValueRef(T1Client.ON428, 78)
                                                   },
                        MathUtil.CDollar(MathUtil.CFindMin(T1Client.ON428MJ[50]*0.05M,
                                                           TaxConstants.ONLSIFTaxCreditCertificateA)));
                    StructUtil.AssignValues(
                        new StructUtil.TValueRef[] {
                                                       StructUtil.ValueRef(T1Client.ON428MJ, 53),
                                                       StructUtil.ValueRef(T1Client.ON428, 113)
                                                   },
                        MathUtil.CDollar(MathUtil.CFindMin(T1Client.ON428MJ[52]*0.05M,
                                                           TaxConstants.ONLSIFTaxCreditCertificateB)));
                }
                // T5006[35] records the total of both credits and T5006[38] is zeroed on this
                // path.
                T1Client.T5006[35] = T1Client.ON428MJ.NCSum(51, 53);
                T1Client.T5006[38] = decimal.Zero;
            } else {
                T1Client.ON428.ClearReals(78, 113);
                T1Client.ON428MJ.ClearReals(51, 53);
            }
        }

        /// <summary>
        /// Reduces the tax from page one: cell 44 is twice the sum in cell 42, cell 46 is that
        /// minus the tax, floored at zero, and cell 47 is the tax less cell 46. With tax 300 and
        /// cell 42 at 200, cell 44 is 400, cell 46 is 100 and cell 47 is 200, so the reduction
        /// shrinks as tax grows. Cell 49 then feeds CalcONT5006.
        /// </summary>
        public static void CalcOn428MJPageTwo(T12011Client T1Client,
                                              T1Province Province) {
            T1Client.ON428MJ[36] = T1Client.ON428MJ[35];
            T1Client.ON428MJ[37] = T1Client.ON428[64];
            T1Client.ON428MJ[38] = T1Client.ON428[65];
            // ON428 cells 65 and 68 are each multiplied by ONDependantReduction before joining
            // cell 37 in the total.
            T1Client.ON428MJ[39] = T1Client.ON428MJ[38]*TaxConstants.ONDependantReduction;
            T1Client.ON428MJ[40] = T1Client.ON428[68];
            T1Client.ON428MJ[41] = T1Client.ON428MJ[40]*TaxConstants.ONDependantReduction;
            T1Client.ON428MJ[42] = T1Client.ON428MJ.NCSum(37, 39, 41);
            T1Client.ON428MJ[43] = T1Client.ON428MJ[42];
            T1Client.ON428MJ[44] = T1Client.ON428MJ[43]*2;
            T1Client.ON428MJ[45] = T1Client.ON428MJ[36];
            T1Client.ON428MJ[46] = MathUtil.CFindPos(T1Client.ON428MJ[44] - T1Client.ON428MJ[45]);
            T1Client.ON428MJ[47] = MathUtil.CFindPos(T1Client.ON428MJ[36] - T1Client.ON428MJ[46]);
            T1Client.ON428MJ[48] = T1Client.ON428[61];
            T1Client.ON428MJ[49] = MathUtil.CFindPos(T1Client.ON428MJ[47] - T1Client.ON428MJ[48]);
            // Cells 50 and 52 are copied here because CalcONT5006 reads them in its 5% branch.
            T1Client.ON428MJ[50] = T1Client.ON428[77];
            T1Client.ON428MJ[52] = T1Client.ON428[112];
            CalcONT5006(T1Client);
            // Repeats the CalcONT5006 condition so ON428[82] is zero whenever cells 78 and 113
            // were cleared; ON428[83] then takes those credits from ON428[62], floored at zero.
            if (T1Client.T1.B[6]==5 && T1Client.T1Info.B[28]==0) {
                T1Client.ON428[82] = T1Client.ON428.NCSum(78, 113);
            } else {
                T1Client.ON428[82] = decimal.Zero;
            }
            T1Client.ON428[83] = MathUtil.CFindPos(T1Client.ON428[62] - T1Client.ON428[82]);
            // ProvHealthPremiumCalc runs only when T1.B[6] is 5, its last argument true only when
            // T1Info.B[28] is also 0; otherwise ON428[3] is zeroed. Cell 60 reads ON428[3]
            // afterwards, so this must stay before it.
            if (T1Client.T1.B[6]==5) {
                ProvHealthPremiumCalc(T1Client.ON428, T1Client.Bankrupt, TaxConstants.ONHealthPremiums,
                                      T1Client.T1.B[6]==5 && T1Client.T1Info.B[28]==0);
            } else {
                T1Client.ON428[3] = decimal.Zero;
            }
            // Cell 58 is the tax left after the two credits, floored at zero, and cell 61 adds
            // ON428[3] to it.
            T1Client.ON428MJ[57] = T1Client.ON428MJ.NCSum(51, 53);
            T1Client.ON428MJ[58] = MathUtil.CFindPos(T1Client.ON428MJ[49] - T1Client.ON428MJ[57]);
            T1Client.ON428MJ[60] = T1Client.ON428[3];
            T1Client.ON428MJ[61] = T1Client.ON428MJ.NCSum(58, 60);
        }

        /// <summary>
        /// Runs page one, page two and CalcProvincialTaxMJ in that order, since page two reads cell
        /// 35 from page one. When T1.B[6] is not 5 and T2203Income[4].R[2] is not positive, both
        /// ON428MJ groups and ON428[3] are cleared instead.
        /// </summary>
        public static void CalcON428MJ(T12011Client T1Client,
                                       T1Province Province) {
            if (T1Client.T1.B[6]==5 || T1Client.T2203Income[4].R[2] > decimal.Zero) {
                CalcOn428MJPageOne(T1Client, Province);
                CalcOn428MJPageTwo(T1Client, Province);
                CalcProvincialTaxMJ(T1Client, Province);
            } else {
                T1Client.ON428MJ.Clear();
                T1Client.ON428MJToni.Clear();
                T1Client.ON428[3] = decimal.Zero;
            }
        }

        /// <summary>
        /// Runs only when T1Info.B[11] is 4 and T1Info.B[28] is 0. The first amount, T5006[28] plus
        /// 15% of T5006[23], is capped at 750; 15% of cells 24 and 26 is added and the total capped
        /// at 1,800. With 100 and 2,000 in cells 28 and 23 and 5,000 in cell 24, that is 400 plus
        /// 750, so 1,150.
        /// </summary>
        public static void CalcMBT5006(T12011Client T1Client) {
            if (T1Client.T1Info.B[11]==4 && T1Client.T1Info.B[28]==0) {
                decimal roifCredit = MathUtil.CFindMin(
                    T1Client.T5006[28] + 0.15M*T1Client.T5006[23], 750M);
                decimal sharesCredit = MathUtil.CDollar(0.15M*
                                                        (T1Client.T5006[24] + T1Client.T5006[26]));
                T1Client.T5006[32] = MathUtil.CFindMin(1800M, roifCredit + sharesCredit);
                // The credit is the lesser of T5006[32] and the tax left in MB428MJ[52], written
                // to three cells at once: with 1,150 and 900, all three get 900.
                StructUtil.AssignValues(
                    new StructUtil.TValueRef[] {
                                                   StructUtil.ValueRef(T1Client.T5006, 35),
                                                   StructUtil.ValueRef(T1Client.MB428, 100),
                                                   StructUtil.ValueRef(T1Client.MB428MJ, 53)
                                               },
                    MathUtil.CFindMin(T1Client.T5006[32], T1Client.MB428MJ[52]));
                // Continuing the example with cell 26 at 0: min(750, 1,800) minus the positive
                // part of 900 minus (400 plus 0) gives 750 minus 500, so T5006[38] is 250.
                T1Client.T5006[38] = MathUtil.CFindMin(T1Client.T5006[24]*0.15M, 1800M) -
                                     MathUtil.FindPos(T1Client.T5006[35] -
                                                      MathUtil.FindPos(
                                                          MathUtil.CFindMin(T1Client.T5006[23]*0.15M +
                                                                            T1Client.T5006[28], 750M) +
                                                          MathUtil.CFindMin(T1Client.T5006[26]*0.15M, 1800M)));
            } else {
                // When the condition fails only MB428[100] and MB428MJ[53] are cleared.
                T1Client.MB428.ClearReals(100);
                T1Client.MB428MJ.ClearReals(53);
            }
        }

        /// <summary>
        /// Builds MB428MJ in one pass: tax on taxable income plus MB428[60], less credits, plus the
        /// minimum-tax amount, prorated by T2203Income[3].R[5], less the complementary credit
        /// share, political and T5006 credits, then the credits from the CalcManitoba helpers.
        /// MB428 cells are updated alongside, and each helper runs before the cell that reads its
        /// result.
        /// </summary>
        public static void CalcMB428MJ(T12011Client T1Client,
                                       T1Province Province) {
            T1Client.MB428MJ[0] = T1Client.MB428[1];
            // Same pattern as page one of ON428MJ, using the MB threshold and rate tables and
            // reading the tax back with SumSlips(6).
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.MB428MJ[0], T1Client.MB428MJToni, TaxConstants.MBTaxIncomeThreshold,
                                             TaxConstants.MBTaxTaxOnIncomeThreshold, TaxConstants.MBTaxRates);
            T1Client.MB428MJ[1] = T1Client.MB428MJToni.SumSlips(6);
            T1Client.MB428MJ[2] = T1Client.MB428[60];
            T1Client.MB428MJ[3] = T1Client.MB428MJ.NCSum(1, 2);
            T1Client.MB428MJ[4] = T1Client.T2203MBNRTC[66];
            T1Client.MB428MJ[7] = MathUtil.CFindMax(T1Client.MBCredits[82], T1Client.MBCredits[90]);
            T1Client.MB428MJ[8] = T1Client.MB428[66];
            T1Client.MB428MJ[9] = TaxConstants.MBOverseasEmploymentTaxCreditRate;
            T1Client.MB428MJ[10] = MathUtil.CDollar(T1Client.MB428MJ[8]*MathUtil.CSafeDivide(T1Client.MB428MJ[9], 100m));
            T1Client.MB428MJ[11] = T1Client.MB428[69];
            T1Client.MB428MJ[12] = TaxConstants.MBMinimumTaxCarryOverRate;
            T1Client.MB428MJ[13] = MathUtil.CDollar(T1Client.MB428MJ[11]*MathUtil.CSafeDivide(T1Client.MB428MJ[12], 100m));
            // Cell 14 totals the credits in cells 4, 7, 10 and 13; cell 15 takes them from the tax
            // in cell 3, floored at zero.
            T1Client.MB428MJ[14] = T1Client.MB428MJ.NCSum(4, 7, 10, 13);
            T1Client.MB428MJ[15] = MathUtil.CFindPos(T1Client.MB428MJ[3] - T1Client.MB428MJ[14]);
            T1Client.MB428MJ[16] = T1Client.MB428[74];
            T1Client.MB428MJ[17] = T1Client.MB428[75];
            T1Client.MB428MJ[18] = T1Client.MB428[76];
            T1Client.MB428MJ[19] = T1Client.MB428[77];
            T1Client.MB428MJ[20] = T1Client.MB428[78];
            T1Client.MB428MJ[21] = T1Client.MB428[79];
            T1Client.MB428MJ[22] = T1Client.MB428[80];
            // Cells 22, 24 and 26 are each multiplied by their own TaxConstants factor and rounded
            // before cell 28 totals the amounts in cells 16 to 27.
            T1Client.MB428MJ[23] = MathUtil.CDollar(T1Client.MB428MJ[22]*TaxConstants.MBTRDisabilityCredit);
            T1Client.MB428MJ[24] = T1Client.MB428[82];
            T1Client.MB428MJ[25] = MathUtil.CDollar(T1Client.MB428MJ[24]*TaxConstants.MBTRDisabledDependantCredit);
            T1Client.MB428MJ[26] = T1Client.MB428[84];
            T1Client.MB428MJ[27] = MathUtil.CDollar(T1Client.MB428MJ[26]*TaxConstants.MBTRDependantCredit);
            T1Client.MB428MJ[28] = T1Client.MB428MJ.NCSum(16, 17, 18, 19, 20, 21, 23, 25, 27);
            T1Client.MB428MJ[29] = T1Client.MB428[56];
            T1Client.MB428MJ[30] = TaxConstants.MBNetIncomeTaxRate;
            // Cell 31 is cell 29 at the MBNetIncomeTaxRate percentage, later taken away from cell
            // 28.
            T1Client.MB428MJ[31] = MathUtil.CDollar(T1Client.MB428MJ[29]*MathUtil.CSafeDivide(T1Client.MB428MJ[30], 100m));
            ArrayList bankruptStatuses = new ArrayList(new BankruptStatus[] {
                                                                                BankruptStatus.None,
                                                                                BankruptStatus.Bankrupt,
                                                                                BankruptStatus.Discharged
                                                                            });
            // Cell 32 is max(0, cell 28 minus cell 31) only when Bankrupt.B[1] is one of the three
            // listed statuses; any other value makes it 0.
            if (bankruptStatuses.Contains((BankruptStatus)T1Client.Bankrupt.B[1])) {
                T1Client.MB428MJ[32] = MathUtil.CFindPos(T1Client.MB428MJ[28] - T1Client.MB428MJ[31]);
            } else {
                T1Client.MB428MJ[32] = decimal.Zero;
            }
            T1Client.MB428MJ[35] = T1Client.MB428[114];
            T1Client.MB428MJ[36] = TaxConstants.MBMinimumTaxCarryOverRate;
            T1Client.MB428MJ[37] = MathUtil.CDollar(T1Client.MB428MJ[35]*MathUtil.CSafeDivide(T1Client.MB428MJ[36], 100m));
            // Cell 38 is tax after credits plus the minimum-tax amount, and cell 40 is its share
            // at the percentage in cell 39.
            T1Client.MB428MJ[38] = T1Client.MB428MJ.NCSum(15, 37);
            T1Client.MB428MJ[39] = T1Client.T2203Income[3].R[5];
            T1Client.MB428MJ[40] = MathUtil.CDollar(T1Client.MB428MJ[38]*MathUtil.CSafeDivide(T1Client.MB428MJ[39], 100m));
            // Cell 41 adds T2203MBNRTC cells 30, 19, 74 and 84, taken at the first MB bracket
            // rate.
            T1Client.MB428MJ[41] = T1Client.T2203MBNRTC[30] + T1Client.T2203MBNRTC[19] + T1Client.T2203MBNRTC[74] +
                                   T1Client.T2203MBNRTC[84];
            T1Client.MB428MJ[42] = TaxConstants.MBTaxRates[0];
            T1Client.MB428MJ[43] = MathUtil.CDollar(T1Client.MB428MJ[41]*MathUtil.CSafeDivide(T1Client.MB428MJ[42], 100m));
            T1Client.MB428MJ[44] = T1Client.MB428MJ[7];
            T1Client.MB428MJ[45] = T1Client.MB428MJ[10];
            T1Client.MB428MJ[46] = T1Client.MB428MJ.NCSum(43, 44, 45);
            // Complement of the percentage, as on the ON schedule: with cell 39 at 70, 30% of the
            // credit total in cell 46 is subtracted.
            T1Client.MB428MJ[47] = 100m - T1Client.MB428MJ[39];
            T1Client.MB428MJ[48] = MathUtil.CDollar(T1Client.MB428MJ[46]*MathUtil.CSafeDivide(T1Client.MB428MJ[47], 100m));
            T1Client.MB428MJ[49] = MathUtil.CFindPos(T1Client.MB428MJ[40] - T1Client.MB428MJ[48]);
            // Each political credit cell takes the largest of the three MBCreditsPolitical rows,
            // R[0] for cell 50 and R[6] for cell 51, which reduces cell 49.
            T1Client.MB428MJ[50] = MathUtil.CFindMaxList(
                T1Client.MBCreditsPolitical[0].R[0], T1Client.MBCreditsPolitical[1].R[0], T1Client.MBCreditsPolitical[2].R[0]);
            T1Client.MB428MJ[51] = MathUtil.CFindMaxList(
                T1Client.MBCreditsPolitical[0].R[6], T1Client.MBCreditsPolitical[1].R[6],
                T1Client.MBCreditsPolitical[2].R[6]);
            T1Client.MB428MJ[52] = MathUtil.CFindPos(T1Client.MB428MJ[49] - T1Client.MB428MJ[51]);
            // Must follow cell 52, which CalcMBT5006 caps the credit by, and precede cell 56,
            // which reads cell 53 that it writes.
            CalcMBT5006(T1Client);
            T1Client.MB428MJ[56] = MathUtil.CFindPos(T1Client.MB428MJ[52] - T1Client.MB428MJ[53]);
            T1Client.MB428[103] = MathUtil.CFindPos(T1Client.MB428[99] - T1Client.MB428[100]);
            // ProvincialFTC is used only when T1.B[6] is 4 and T1Info.B[28] is 0; its result
            // reduces MB428[103] and is copied to MB428MJ[57].
            if (T1Client.T1.B[6]==4 && T1Client.T1Info.B[28]==0) {
                T1Client.MB428[104] = ProvincialFTC(T1Client, T1Client.T2203Income[3][4],
                                                    T1Client.MB428[103], true);
            } else {
                T1Client.MB428[104] = decimal.Zero;
            }
            T1Client.MB428[107] = MathUtil.CFindPos(T1Client.MB428[103] - T1Client.MB428[104]);
            T1Client.MB428MJ[57] = T1Client.MB428[104];
            T1Client.MB428MJ[58] = MathUtil.CFindPos(T1Client.MB428MJ[56] - T1Client.MB428MJ[57]);
            // CalcManitobaT1256 must run before T1256[6] is read; the result reduces both MB428
            // and MB428MJ through cell 59.
            CalcManitobaT1256(T1Client, true);
            T1Client.MB428[59] = T1Client.T1256[6];
            T1Client.MB428MJ[59] = T1Client.MB428[59];
            T1Client.MB428MJ[60] = MathUtil.CFindPos(T1Client.MB428MJ[58] - T1Client.MB428MJ[59]);
            T1Client.MB428[58] = MathUtil.CFindPos(T1Client.MB428[107] - T1Client.MB428[59]);
            // CalcManitobaT12561 and CalcManitobaT1299 run before T12561[3] is read into
            // MB428[168] and MB428MJ[136].
            CalcManitobaT12561(T1Client, true);
            CalcManitobaT1299(T1Client, true);
            T1Client.MB428[168] = T1Client.T12561[3];
            T1Client.MB428MJ[136] = T1Client.MB428[168];
            T1Client.MB428MJ[137] = MathUtil.CFindPos(T1Client.MB428MJ[60] - T1Client.MB428MJ[136]);
            // CalcManitobaT1241 must run before T1241[6] is read into MB428[108] and MB428MJ[61].
            CalcManitobaT1241(T1Client, true);
            T1Client.MB428[108] = T1Client.T1241[6];
            T1Client.MB428MJ[61] = T1Client.MB428[108];
            T1Client.MB428MJ[63] = MathUtil.CFindPos(T1Client.MB428MJ[137] - T1Client.MB428MJ[61]);
            T1Client.MB428[169] = MathUtil.CFindPos(T1Client.MB428[58] - T1Client.MB428[168]);
            T1Client.MB428[121] = MathUtil.CFindPos(T1Client.MB428[169] - T1Client.MB428[108]);
            // CalcManitobaT1005 must run before T1005[7] is read; MB428[105] and MB428MJ[62] are
            // the amounts left after that credit, each floored at zero.
            CalcManitobaT1005(T1Client, true);
            T1Client.MB428[122] = T1Client.T1005[7];
            T1Client.MB428[105] = MathUtil.CFindPos(T1Client.MB428[121] - T1Client.MB428[122]);
            T1Client.MB428MJ[64] = T1Client.MB428[122];
            T1Client.MB428MJ[62] = MathUtil.CFindPos(T1Client.MB428MJ[63] - T1Client.MB428MJ[64]);
            // Copies MB428Dependants into MB428MJDependants before the final CalcProvincialTaxMJ
            // call.
            StructUtil.Copy2ExpandingGroups(T1Client.MB428Dependants, T1Client.MB428MJDependants, new int[1],
                                            new int[] {0, 1}, new int[1]);
            CalcProvincialTaxMJ(T1Client, Province);
        }
    }
}
