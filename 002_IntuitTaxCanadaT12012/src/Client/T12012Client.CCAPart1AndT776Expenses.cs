/*
 * Computes capital cost allowance class tables: each row's balances, claim base, rate, spread
 * amounts, recapture and terminal loss. When a counterpart table is given, the same results go to
 * its matching rows. CalcBusiness_CCAPart1 first builds the table by transferring assets, linking
 * T2038 UCC rows, adding stub-period CCA, cleaning up and copying rows to the counterpart table.
 * It then hands off to CalcBusiness_CCAPart1_CalculateCCATable.
 * CalcBusiness_CalcT776Part1_CoOwnershipExpenses runs that pipeline for one T776 copy and totals
 * fields 15 and 16. CalcBusiness_SumAutoLinks totals linked allocation amounts.
 */
namespace Intuit.Tax.Canada.T12012.Client;

using System;
using System.Linq;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Engine.Group;
using Engine.Util;
using ProfileSupport.Util;
using T1.Client;

public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges {
    /// <summary>
    /// Treats field 0 of each CCATable row as the class. It fills derived fields on that row and on
    /// the ucCCATable row at the same index, so a non-null ucCCATable needs at least as many rows.
    /// StartOfYear and EndOfYear are compared with field 18 for the half-year case.
    /// </summary>
    public static void CalcBusiness_CCAPart1_CalculateCCATable(T12012Client T1Client, T12012Client Changed, T12012Client UnChanged, TExpandingGroup CCATable, TExpandingGroup AssetTable, TExpandingGroup ucCCATable, decimal StartOfYear, decimal EndOfYear, bool Recurse) {
        // Set by reference on each GetT12011CCARate lookup; false means the class was not
        // recognized. The second lookup reuses it.
        var HoldActiveUCC = false;

        decimal CaucasationFactor;

        // Counts class 13 rows. The two flags below record whether any such row has B[1] equal to
        // 1, and whether any has another value.
        var DepreciationClaims = 0;

        var SPFsHoldActiveUCC = false;
        var SPFsNoTerminalLossClaim = false;

        for (var I = 0; I < CCATable.GroupCount; I++) {
            var k = CCATable[I];

            var e = ucCCATable?[I];
            if (e != null) {
                // Byte 0, value 1, string 0 and value 6 are shared with the counterpart row before
                // computing, so both rows start from the same class inputs.
                StructUtil.Share2Bytes(k, 0, e, 0);
                StructUtil.Share2Values(k, 1, e, 1);
                StructUtil.Share2Strings(k, 0, e, 0);
                StructUtil.Share2Values(k, 6, e, 6);
            }

            // Debugging is switched off while field 20 is seeded and is switched back on only when
            // Recurse is set; the other methods wrap steps the same way.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            if ((k.RF[0] & FieldFlags.Noentry) != FieldFlags.Noentry) {
                StructUtil.Spouse2Values(k, e, 20, k[0]);
            }

            if (Recurse) {
                CalcDebug.SetDebug(Changed, UnChanged, true);
            }

            if (k[0] == 13) {
                // Field 41 is a year count from the dates in fields 18 and 19. For a 3650-day gap,
                // (3650 + 1.74) / 365.25 ≈ 9.998 rounds to 10, and then CFindPos, CFindMax(5) and
                // CFindMin(40) are applied.
                StructUtil.Spouse2Values(k, e, 41, Math.Round((k[19] - k[18] + 1.74M) / 365.25M).CFindPos().CFindMax(5)
                                                                          .CFindMin(40));

                var Spf = k.FindLinkSingle(AssetTable);
                // Field 42 is field 40 divided by field 41. It is halved when field 18 falls
                // within the year and the linked asset row exists with B[1] other than 1. For
                // example, 10000 over 10 gives 1000, or 500 when halved.
                if ((k[18] >= StartOfYear) && (k[18] <= EndOfYear) && (Spf != null) && (Spf.B[1] != 1)) {
                    StructUtil.Spouse2Values(k, e, 42, (k[40].CSafeDivide(k[41]) / 2).CDollar());
                } else {
                    StructUtil.Spouse2Values(k, e, 42, k[40].CSafeDivide(k[41]).CDollar());
                }

                ++DepreciationClaims;
                if (k.B[1] == 1) {
                    SPFsHoldActiveUCC = true;
                } else {
                    SPFsNoTerminalLossClaim = true;
                }
            } else {
                StructUtil.Spouse2Values(k, e, 41, 0);
                StructUtil.Spouse2Values(k, e, 42, 0);
            }

            // Field 4 = 2 + 3, field 7 = 5 + 6, and field 9 = 1 + 4 − 7 − 8. For example, 1000 +
            // 500 − 200 − 100 = 1200.
            StructUtil.Spouse2Values(k, e, 4, k.Sum(2, 3));
            StructUtil.Spouse2Values(k, e, 7, k[5] + k[6]);
            StructUtil.Spouse2Values(k, e, 9, k[1] + k[4] - k[7] - k[8]);
            // Truncation makes class 10.1 test as class 10. Field 10 is half the positive part of
            // field 2 less field 8.
            if (ClassSubjectTo50PercentRule((int)Math.Truncate(k[0]))) {
                StructUtil.Spouse2Values(k, e, 10, ((k[2] - k[8]).CFindPos() / 2).CDollar());
            } else {
                StructUtil.Spouse2Values(k, e, 10, 0);
            }

            // Field 11 is the base that the rate applies to. Class 13 takes field 9 unchanged.
            // Class 10.1 takes half of field 1 when field 8 is positive. Every other case takes
            // the positive part of field 9 minus field 10.
            if (k[0] == 13) {
                StructUtil.Spouse2Values(k, e, 11, k[9]);
            } else if (k[0] == 10.1M) {
                if (k[8] > 0) {
                    StructUtil.Spouse2Values(k, e, 11, (k[1] / 2).CDollar());
                } else {
                    StructUtil.Spouse2Values(k, e, 11, (k[9] - k[10]).CFindPos());
                }

                // A class 10.1 row with positive fields 1 and 4 raises the one-vehicle-per-class
                // audit on both rows.
                if ((k[1] > 0) & (k[4] > 0)) {
                    k.Client.AddAudit2(T12012Main.adOneVehiclePerClass, k, OFDType.None, 4);
                    if (e != null) {
                        e.Client.AddAudit2(T12012Main.adOneVehiclePerClass, e, OFDType.None, 4);
                    }
                }
            } else {
                StructUtil.Spouse2Values(k, e, 11, (k[9] - k[10]).CFindPos());
            }

            // Field 12 takes the class rate. An unrecognized class raises an audit on field 0; a
            // recognized class has IsLastBand adjusted on field 12 through AndOrRF.
            StructUtil.Spouse2Values(k, e, 12,
                                     Canada.T1.CommonAttachments.GetT12011CCARate(k[0], ref HoldActiveUCC));
            if (!HoldActiveUCC) {
                k.Client.AddAudit2(T12012Main.adUnrecognizedCCAClass, k, OFDType.None, 0);
                if (e != null) {
                    e.Client.AddAudit2(T12012Main.adUnrecognizedCCAClass, e, OFDType.None, 0);
                }
            } else {
                k.AndOrRF(12, ~FieldFlags.IsLastBand, FieldFlags.IsLastBand);
                e?.AndOrRF(12, ~FieldFlags.IsLastBand, FieldFlags.IsLastBand);
            }

            // Only class 10 rows with B[2] equal to 1 scale recapture and terminal loss, by field
            // 38 over field 39; for example, 3000 / 4000 gives 0.75. All other rows use 1.
            if ((k[0] == 10) && (k.B[2] == 1)) {
                CaucasationFactor = Convert.ToDecimal(k[38].ESafeDivide(k[39]));
            } else {
                CaucasationFactor = 1;
            }

            // Class 13 rows leave fields 15 and 16 unchanged. A negative field 9 puts its scaled
            // absolute value in field 15: −400 × 0.75 gives 300. A non-negative field 9 with B[1]
            // equal to 1 puts the scaled balance in field 16. Otherwise, and always for classes
            // 10.1 and 90, both fields are zero.
            if (k[0] != 13) {
                if ((k[0] != 10.1M) && (k[0] != 90)) {
                    if (k[9] < 0) {
                        if (CaucasationFactor == 0) {
                            k[15] = 0;
                        } else {
                            k[15] = (-k[9] * CaucasationFactor).CFindPos();
                        }

                        k[16] = 0;
                    } else if (k.B[1] == 1) {
                        k[15] = 0;
                        if (CaucasationFactor == 0) {
                            k[16] = 0;
                        } else {
                            k[16] = k[9] * CaucasationFactor;
                        }
                    } else {
                        k[15] = 0;
                        k[16] = 0;
                    }
                } else {
                    // personal not allowed to take terminal loss
                    // or recapture
                    k[15] = 0;
                    k[16] = 0;
                }
            }

            // When TP1License is set and TP1Calc byte 2 is positive, fields 20–36 and 60–63 repeat
            // the calculation. They use field 20 as the class and B[6], copied from B[1], as the
            // flag.
            if (T1Client.TP1License && (T1Client.TP1Calc.B[2] > 0)) {
                StructUtil.Spouse2Bytes(k, e, 6, k.B[1]);

                if (k[0] == 13) {
                    var Spf = k.FindLinkSingle(AssetTable);
                    // Unlike field 42, this test uses the TaxConstants year bounds rather than the
                    // StartOfYear and EndOfYear arguments. Field 62 divides field 60 by the same
                    // field 41.
                    if ((k[18] >= TaxConstants.StartOfTaxYear) && (k[18] <= TaxConstants.EndOfTaxYear) && (Spf != null) &&
                        (Spf.B[1] != 1)) {
                        StructUtil.Spouse2Values(k, e, 62, (k[60].CSafeDivide(k[41]) / 2).CDollar());
                    } else {
                        StructUtil.Spouse2Values(k, e, 62, k[60].CSafeDivide(k[41]).CDollar());
                    }
                } else {
                    StructUtil.Spouse2Values(k, e, 62, 0);
                }

                if ((k[0] == 13) || (k[0] == 14)) {
                    StructUtil.Spouse2Values(k, e, 63, k[43]);
                } else {
                    StructUtil.Spouse2Values(k, e, 63, 0);
                }

                // Field 21 follows field 1 only while it is not Protected, so a protected entry is
                // kept.
                if ((k.RF[21] & FieldFlags.Protected) != FieldFlags.Protected) {
                    StructUtil.Spouse2Values(k, e, 21, k[1]);
                }

                StructUtil.Spouse2Values(k, e, 24, k.Sum(22, 23));
                StructUtil.Spouse2Values(k, e, 25, k[5]);
                StructUtil.Spouse2Values(k, e, TPF1YStringLengthMax, k[6]);
                StructUtil.Spouse2Values(k, e, 27, k[25] + k[TPF1YStringLengthMax]);
                StructUtil.Spouse2Values(k, e, 29, k[21] + k[24] - k[27] - k[28]);
                if (ClassSubjectTo50PercentRule((int)Math.Truncate(k[0]))) {
                    StructUtil.Spouse2Values(k, e, 30, ((k[22] - k[28]).CFindPos() / 2).CDollar());
                } else {
                    StructUtil.Spouse2Values(k, e, 30, 0);
                }

                if (k[0] == 13) {
                    StructUtil.Spouse2Values(k, e, 31, k[29]);
                } else if (k[0] == 10.1M) {
                    if (k[28] > 0) {
                        StructUtil.Spouse2Values(k, e, 31, (k[21] / 2).CDollar());
                    } else {
                        StructUtil.Spouse2Values(k, e, 31, (k[29] - k[30]).CFindPos());
                    }
                } else {
                    StructUtil.Spouse2Values(k, e, 31, (k[29] - k[30]).CFindPos());
                }

                // An unrecognized class in field 20 is audited on field 20. No IsLastBand
                // adjustment is made on this side.
                StructUtil.Spouse2Values(k, e, 32, Canada.T1.CommonAttachments.GetT12011CCARate(k[20], ref HoldActiveUCC));
                if (!HoldActiveUCC) {
                    k.Client.AddAudit2(T12012Main.adUnrecognizedCCAClass, k, OFDType.None, 20);
                    if (e != null) {
                        e.Client.AddAudit2(T12012Main.adUnrecognizedCCAClass, e, OFDType.None, 20);
                    }
                }

                // Splits field 29 into fields 35 and 36 the same way fields 15 and 16 are split,
                // reusing the factor from fields 38 and 39.
                if (k[20] != 13) {
                    if ((k[20] != 10.1M) && (k[20] != 90)) {
                        if (k[29] < 0) {
                            k[35] = (-k[29] * CaucasationFactor).CFindPos();
                            k[36] = 0;
                        } else if (k.B[6] == 1) {
                            k[35] = 0;
                            k[36] = k[29] * CaucasationFactor;
                        } else {
                            k[35] = 0;
                            k[36] = 0;
                        }
                    } else {
                        // personal not allowed to take terminal loss
                        // or recapture
                        k[35] = 0;
                        k[36] = 0;
                    }
                }
            }
        }

        // Runs only when there is more than one class 13 row and those rows disagree on B[1].
        // Every class 13 row, and its counterpart when ucCCATable is not null, then gets the
        // terminal-loss audit.
        if ((DepreciationClaims > 1) & SPFsHoldActiveUCC & SPFsNoTerminalLossClaim) {
            for (var I = 0; I < CCATable.GroupCount; I++) {
                var b = CCATable[I];
                if (b[0] == 13) {
                    b.Client.AddAudit2(T12012Main.adCCAClass13TerminalLossClaim, b, OFDType.CCAFactor, 1);
                    if (ucCCATable is not null) {
                        var e = ucCCATable[I];
                        e.Client.AddAudit2(T12012Main.adCCAClass13TerminalLossClaim, e, OFDType.CCAFactor, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The uc arguments describe the counterpart set and may be null; when they are, the steps that
    /// depend on them are skipped.
    /// </summary>
    public static void CalcBusiness_CCAPart1(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed,
                                             decimal Percent, TExpandingGroup AssetTable,
                                             TExpandingGroup AssetListTable, TExpandingGroup CCATable,
                                             TExpandingGroup CCALink, TExpandingGroup AssetLink,
                                             TExpandingGroup ITCTable,
                                             T12012Client UnChanged, decimal ucPercent, TExpandingGroup ucAssetTable,
                                             TExpandingGroup ucAssetListTable, TExpandingGroup ucCCATable,
                                             TExpandingGroup ucCCALink, TExpandingGroup ucAssetLink,
                                             TExpandingGroup ucITCTable,
                                             string BusinessName, double StartOfYear, double EndOfYear, double ProRate,
                                             bool Recurse) {
        // Transfer runs first so that the linking, stub-period and cleanup steps see every class
        // row.
        CalcBusiness_CCAPart1_TransferAssetsToCCATable(T1Client, T1Spouse, CCATable, AssetTable, ucCCATable, Recurse,
                                                       (decimal)EndOfYear);

        if (ITCTable != null) {
            CalcDebug.SetDebug(Changed, UnChanged, false);

            // Each set is linked against its asset table's owning client. The counterpart set is
            // linked only when both its CCA and ITC tables exist.
            CalcBusiness_CCAPart1_LinkT2038UCC((T12012Client)AssetTable.Client, ITCTable, CCATable, AssetTable, CCALink);

            if (Recurse) {
                CalcDebug.SetDebug(Changed, UnChanged, true);
            }
        }

        if ((ucCCATable != null) && (ucITCTable != null)) {
            CalcDebug.SetDebug(Changed, UnChanged, false);
            CalcBusiness_CCAPart1_LinkT2038UCC((T12012Client)ucAssetTable.Client, ucITCTable, ucCCATable, ucAssetTable,
                                               ucCCALink);
            if (Recurse) {
                CalcDebug.SetDebug(Changed, UnChanged, true);
            }
        }

        if (CCALink != null) {
            CalcBusiness_CCAPart1_StubPeriodCCA(T1Client, T1Spouse, CCALink, AssetLink, CCATable, AssetTable, Recurse);
        }

        // The counterpart stub pass is gated on ucCCATable and CCALink.
        if ((ucCCATable != null) && (CCALink != null)) {
            CalcBusiness_CCAPart1_StubPeriodCCA(T1Client, T1Spouse, ucCCALink, ucAssetLink, ucCCATable, ucAssetTable,
                                                Recurse);
        }

        CalcBusiness_CleanUpCCATables(AssetTable, CCATable, CCALink, ITCTable);

        CalcBusiness_CCAPart1_ShowLinkTo(T1Client, Changed, UnChanged, CCATable, AssetTable, ucAssetTable, Recurse);

        CalcDebug.SetDebug(Changed, UnChanged, false);

        if (ucCCATable != null) {
            // Copies the fields selected by the index arrays, after cleanup, so the counterpart
            // rows match the final row set that the calculation pairs by index.
            StructUtil.Copy2ExpandingGroups(CCATable, ucCCATable, [0, 1, 6], new int[] { 0 }, new [] { 1, 7 });
        }

        if (Recurse) {
            CalcDebug.SetDebug(Changed, UnChanged, true);
        }

        // Calculation runs last, with the year bounds converted from double to decimal.
        CalcBusiness_CCAPart1_CalculateCCATable(T1Client, Changed, UnChanged, CCATable, AssetTable, ucCCATable,
                                                (decimal)StartOfYear, (decimal)EndOfYear, Recurse);
    }

    public static void CalcBusiness_CalcT776Part1_CoOwnershipExpenses(T12012Client T1Client, TSingleGroup ClientT776,
                                                                      TSingleGroup ClientT776Client,
                                                                      TExpandingGroup ClientT776Owners, int CopyNo,
                                                                      decimal RecaptureAuto, decimal TerminalLossAuto,
                                                                      T12012Client Changed, T12012Client UnChanged,
                                                                      bool Recurse) {
        // Field 13 is the first owner's R[1] less field 12.
        ClientT776Client[13] = ((TSingleGroup)ClientT776Owners[0]).R[1] - ClientT776Client[12];

        var CapitalGainsTransfer = T1Client.T776CCAClass[CopyNo];
        var CCAAssetListTable = T1Client.T776CCAAsset[CopyNo];
        var AssetListTable = T1Client.T776AssetList[CopyNo];
        // Runs the copy's tables with no spouse and no counterpart tables, using the tax-year
        // bounds and S[0] as the business name.
        CalcBusiness_CCAPart1(T1Client, null, Changed, 100, CCAAssetListTable, AssetListTable, CapitalGainsTransfer,
                              null, null,
                              T1Client.T2038STable, null, 0M, null, null, null, null, null, null, ClientT776.S[0],
                              TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear, 1,
                              Recurse);
        CalcDebug.SetDebug(Changed, UnChanged, false);
        // Sums fields 15 and 16 across the class rows just calculated.
        var RecaptureCCAClass = CapitalGainsTransfer.SumSlips(15);
        var TerminalLossCCAClass = CapitalGainsTransfer.SumSlips(16);

        if (Recurse) {
            CalcDebug.SetDebug(Changed, UnChanged, true);
        }

        // For example, field 13 = 5000 with class recapture 500 and RecaptureAuto 0 gives 14 = 500
        // and 15 = 5500. Terminal loss 100 with TerminalLossAuto 0 gives 16 = 100 and 17 = 5400.
        ClientT776Client[14] = RecaptureCCAClass + RecaptureAuto;
        ClientT776Client[15] = ClientT776Client[13] + ClientT776Client[14];
        ClientT776Client[16] = TerminalLossCCAClass + TerminalLossAuto;
        ClientT776Client[17] = ClientT776Client[15] - ClientT776Client[16];
    }

    public static decimal CalcBusiness_SumAutoLinks(TSingleGroup ABusiness, decimal Ownership, TMultiSingle AutoGroup,
                                                     TMultiExpanding AllocationGroup, bool Rental) {
        // Adds field 2 of the linked allocation row when the link exists, the copy's field 0 is
        // positive, and the link's B[0] is 1 or Rental is set. For example, links of 40 (B[0]=1)
        // and 60 (B[0]=0) give 40, or 100 when Rental is set. No qualifying copies gives 0.
        decimal r = default;
        for (var I = 0; I < AutoGroup.CopyCount; I++) {
            var b = AutoGroup[I];
            var m = ABusiness.FindLinkSingle(AllocationGroup[I]);
            if ((m != null) && (b[0] > 0) && (m.B[0] == 1 || Rental)) {
                r += m[2];
            }
        }

        return r;
    }

    public static decimal CalcBusiness_SumAutoLinks(TSingleGroup ABusiness, decimal Ownership, TMultiSingle AutoGroup,
                                                     TMultiExpanding AllocationGroup) {
        // Non-rental form, so only links with B[0] equal to 1 are counted.
        return CalcBusiness_SumAutoLinks(ABusiness, Ownership, AutoGroup, AllocationGroup, false);
    }
}
