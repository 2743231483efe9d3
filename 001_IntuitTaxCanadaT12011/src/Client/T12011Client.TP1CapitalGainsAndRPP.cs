/*
 * Fills the TP1-side tables and forms of a T12011Client from data already held on the same client,
 * and does nothing unless TP1Calc.B[2] is positive; FindExpense is the exception and always runs.
 * ShareTP1CapitalGainsTables first shares capital-gain rows between the client and spouse through
 * ShareTP1CapitalGainsTables_ShareGains, then syncs each TP1 capital table of each person against
 * the CapGainsTable of both people. CalcTP1RPP works through the TP1RPP cells in dependency order,
 * caps parts of the deduction at 5500, and posts the total to TP1. PreCalcTP784 copies T777 header
 * values and CCA rows into TP784 and totals them. FindExpense sums one column of a table over rows
 * whose label matches either of two names.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.ProfileSupport.Client;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Static so one call can handle a couple; T1Spouse may be null, and every spouse access is
        /// inside a null check or the else branch of one.
        /// </summary>
        public static void ShareTP1CapitalGainsTables(T12011Client T1Client, T12011Client T1Spouse)
        {
            // The whole method is skipped when TP1Calc.B[2] is not positive, so no sharing or
            // table sync happens.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Sharing runs in both directions before any table is synced, so each
                // CapGainsTable already holds the other person's shared rows when the
                // CheckGainType calls read it.
                ShareTP1CapitalGainsTables_ShareGains(T1Client, T1Spouse);

                if (T1Spouse != null)
                {
                    ShareTP1CapitalGainsTables_ShareGains(T1Spouse, T1Client);
                }

                // Without a spouse, each CheckGainType gets null for its second table and each
                // sync call gets only the client's CapGainsTable as its source list.
                if (T1Spouse == null)
                {
                    // Each target table gets a CheckGainType call with its gain types, then a sync
                    // call on the same target; QFP, real estate and fish also pass the client's
                    // five asset lists, and personal property passes TP274.
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalQSBCSTable, TGainType.QSBCS);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalQSBCSTable);
                    // QFP and QSBCSQFP rows both map to the QFP table, so a row of either type
                    // lands in the same target.
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalQFPTable, new TGainType[] { TGainType.QFP, TGainType.QSBCSQFP });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable },
                                                              new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList}, new TMultiForm[0],
                                                              T1Client.TP1CapitalQFPTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalSharesTable, TGainType.Shares);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalSharesTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalResourceTable, TGainType.Resource);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalResourceTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalRealEstateTable, new TGainType[] { TGainType.RealEstate, TGainType.FarmingFishing });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable },
                                                              new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList}, new TMultiForm[0],
                                                              T1Client.TP1CapitalRealEstateTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalFishTable,
                                                    new TGainType[] { TGainType.FishingVessel, TGainType.FishingQuotas });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable },
                                                              new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList}, new TMultiForm[0],
                                                              T1Client.TP1CapitalFishTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalBondsTable, TGainType.Bonds);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalBondsTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalPersonalPropertyTable, TGainType.PersonalProperty);
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP274 }, T1Client.TP1CapitalPersonalPropertyTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalLPPTable, TGainType.LPP);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalLPPTable);
                }
                else
                {
                    // With a spouse, the spouse's CapGainsTable is added as the second source for
                    // every client table, so the client's tables are built from both people's
                    // gains.
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalQSBCSTable, TGainType.QSBCS);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalQSBCSTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalQFPTable, new TGainType[] { TGainType.QFP, TGainType.QSBCSQFP });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable },
                                                              new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList}, new TMultiForm[0],
                                                              T1Client.TP1CapitalQFPTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalSharesTable, TGainType.Shares);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalSharesTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalResourceTable, TGainType.Resource);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalResourceTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalRealEstateTable, new TGainType[] { TGainType.RealEstate, TGainType.FarmingFishing });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable },
                                                              new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList}, new TMultiForm[0],
                                                              T1Client.TP1CapitalRealEstateTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalFishTable,
                                                    new TGainType[] { TGainType.FishingVessel, TGainType.FishingQuotas });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable },
                                                              new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList}, new TMultiForm[0],
                                                              T1Client.TP1CapitalFishTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalBondsTable, TGainType.Bonds);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalBondsTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalPersonalPropertyTable, TGainType.PersonalProperty);
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP274 }, T1Client.TP1CapitalPersonalPropertyTable);
                    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalLPPTable, TGainType.LPP);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalLPPTable);
                }

                // The spouse's tables are synced the same way, but with the spouse's CapGainsTable
                // listed first and with the spouse's own asset lists and TP274.
                if (T1Spouse != null)
                {
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalQSBCSTable, TGainType.QSBCS);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalQSBCSTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalQFPTable, new TGainType[] { TGainType.QFP, TGainType.QSBCSQFP });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable },
                                                              new TMultiExpanding[] { T1Spouse.TP_80AssetList, T1Spouse.TP1FarmingAssetList, T1Spouse.TP1FishingAssetList, T1Spouse.T1164AssetList, T1Spouse.TP128AssetList}, new TMultiForm[0],
                                                              T1Spouse.TP1CapitalQFPTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalSharesTable, TGainType.Shares);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalSharesTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalResourceTable, TGainType.Resource);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalResourceTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalRealEstateTable, new TGainType[] { TGainType.RealEstate, TGainType.FarmingFishing });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable },
                                                              new TMultiExpanding[] { T1Spouse.TP_80AssetList, T1Spouse.TP1FarmingAssetList, T1Spouse.TP1FishingAssetList, T1Spouse.T1164AssetList, T1Spouse.TP128AssetList}, new TMultiForm[0],
                                                              T1Spouse.TP1CapitalRealEstateTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalFishTable,
                                                    new TGainType[] { TGainType.FishingVessel, TGainType.FishingQuotas });
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable },
                                                              new TMultiExpanding[] { T1Spouse.TP_80AssetList, T1Spouse.TP1FarmingAssetList, T1Spouse.TP1FishingAssetList, T1Spouse.T1164AssetList, T1Spouse.TP128AssetList}, new TMultiForm[0],
                                                              T1Spouse.TP1CapitalFishTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalBondsTable, TGainType.Bonds);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalBondsTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalPersonalPropertyTable, TGainType.PersonalProperty);
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, new TMultiExpanding[0], new TMultiSingle[] { T1Spouse.TP274 }, T1Spouse.TP1CapitalPersonalPropertyTable);
                    T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalLPPTable, TGainType.LPP);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalLPPTable);
                }
            }
        }


        /// <summary>
        /// Reads cells 10, 15, 20, 21 and 30 of TP1RPP without setting them here, so their values
        /// must already be in place before this runs.
        /// </summary>
        public static void CalcTP1RPP(T12011Client T1Client)
        {
            // Nothing is computed, and TP1 cell 51 is left untouched, when TP1Calc.B[2] is not
            // positive.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Cell 1 is set through AssignR from RL1Summary[5], with T1RPP cell 1 passed
                // alongside it.
                T1Client.TP1RPP.AssignR(1, T1Client.T1RPP, 1, T1Client.RL1Summary[5]);
                T1Client.TP1RPP[2] = T1Client.T1RPP[2];
                T1Client.TP1RPP[6] = T1Client.T1RPP[7];
                T1Client.TP1RPP[7] = T1Client.T1RPP[8];
                // Cell 8 is the total of cells 1, 2, 6 and 7, so cells 6 and 7 must be copied from
                // T1RPP first.
                T1Client.TP1RPP[8] = T1Client.TP1RPP.NCSum(new int[] { 1, 2, 6, 7 });
                // Cells 3 and 4 add the T4 and T4A summary amounts to cells 6 and 7. Cell 5 is
                // what cell 8 has beyond them: with 8 = 10000, 3 = 4000 and 4 = 3000, cell 5 =
                // 3000.
                T1Client.TP1RPP[3] = T1Client.T4Summary[17] + T1Client.T4ASummary[25] + T1Client.TP1RPP[6];
                T1Client.TP1RPP[4] = T1Client.T4Summary[16] + T1Client.T4ASummary[24] + T1Client.TP1RPP[7];
                T1Client.TP1RPP[5] = MathUtil.CFindPos(T1Client.TP1RPP[8] - T1Client.TP1RPP.NCSum(new int[] { 3, 4 }));

                T1Client.TP1RPP[18] = T1Client.TP1RPP[3];
                T1Client.TP1RPP[11] = T1Client.TP1RPP.NCSum(new int[] { 10, 18 });
                // 5500 is the cap used by this part of the calculation; cells 32 and 23 below use
                // the same figure.
                T1Client.TP1RPP[12] = 5500m;
                T1Client.TP1RPP[13] = T1Client.T1RPP[13];
                // The limit from cell 16 grows with cell 13: 13 = 2 and 15 = 4000 give 14 = 11000
                // and 16 = 7000.
                T1Client.TP1RPP[14] = T1Client.TP1RPP[13] * 5500m;
                T1Client.TP1RPP[16] = MathUtil.CFindPos(T1Client.TP1RPP[14] - T1Client.TP1RPP[15]);
                // When TP1[8] is on or after StartOfTaxYear, cell 17 takes all of cell 11 with no
                // cap.
                if (T1Client.TP1[8] >= TaxConstants.StartOfTaxYear)
                {
                    T1Client.TP1RPP[17] = T1Client.TP1RPP[11];
                }
                else
                {
                    // Otherwise cell 17 is the least of cell 11, 5500 and cell 16: with 11 = 7000
                    // and 16 = 7000 it is 5500.
                    T1Client.TP1RPP[17] = MathUtil.CFindMin(T1Client.TP1RPP[11], MathUtil.CFindMin(T1Client.TP1RPP[12], T1Client.TP1RPP[16]));
                }
                T1Client.TP1RPP[36] = T1Client.TP1RPP[4];
                T1Client.TP1RPP[31] = T1Client.TP1RPP.NCSum(new int[] { 30, 36 });
                T1Client.TP1RPP[32] = 5500m;
                T1Client.TP1RPP[37] = T1Client.TP1RPP[5];
                T1Client.TP1RPP[38] = T1Client.TP1RPP[17];
                // Cell 33 totals what cells 5 and 17 have already used, so this part only gets
                // room the earlier parts left: 5 = 3000 and 17 = 2000 give 33 = 5000 and 34 = 500.
                T1Client.TP1RPP[33] = T1Client.TP1RPP.Sum(37, 38);
                T1Client.TP1RPP[34] = MathUtil.CFindPos(T1Client.TP1RPP[32] - T1Client.TP1RPP[33]);
                // Same date test as for cell 17: on or after StartOfTaxYear cell 35 is all of cell
                // 31; before it, with 31 = 1200 and 34 = 500, cell 35 = 500.
                if (T1Client.TP1[8] >= TaxConstants.StartOfTaxYear)
                {
                    T1Client.TP1RPP[35] = T1Client.TP1RPP[31];
                }
                else
                {
                    T1Client.TP1RPP[35] = MathUtil.CFindMin(T1Client.TP1RPP[31], T1Client.TP1RPP[34]);
                }
                // Cell 22 is cell 20 less cell 21 and can be negative here; the CFindPos calls on
                // cell 29 come after it.
                T1Client.TP1RPP[22] = T1Client.TP1RPP[20] - T1Client.TP1RPP[21];
                T1Client.TP1RPP[23] = 5500m;
                T1Client.TP1RPP[24] = T1Client.TP1RPP[5];
                T1Client.TP1RPP[25] = T1Client.TP1RPP[17];
                // Cell 35 is written into the cell indexed by TPF1YStringLengthMax, and that same
                // constant closes the Sum on the next line, so this copy is what that total picks
                // up.
                T1Client.TP1RPP[TPF1YStringLengthMax] = T1Client.TP1RPP[35];
                // Cell 27 totals cells 24 onward, holding the copies of cells 5 and 17 and this
                // copy of 35, and cell 28 is the 5500 room left after them.
                T1Client.TP1RPP[27] = T1Client.TP1RPP.Sum(24, TPF1YStringLengthMax);
                T1Client.TP1RPP[28] = MathUtil.CFindPos(T1Client.TP1RPP[23] - T1Client.TP1RPP[27]);
                // This test is strictly later than StartOfTaxYear, unlike the two above. When it
                // passes, cell 29 is cell 22 without the room limit from cell 28.
                if (T1Client.TP1[8] > TaxConstants.StartOfTaxYear)
                {
                    T1Client.TP1RPP[29] = MathUtil.CFindPos(T1Client.TP1RPP[22]);
                }
                else
                {
                    T1Client.TP1RPP[29] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP1RPP[22], T1Client.TP1RPP[28]));
                }

                // Cells 46, 47 and 48 copy cells 5, 17 and 35, and cell 40 copies cell 29, so cell
                // 45 is the sum of every part allowed above.
                T1Client.TP1RPP[46] = T1Client.TP1RPP[5];
                T1Client.TP1RPP[47] = T1Client.TP1RPP[17];
                T1Client.TP1RPP[48] = T1Client.TP1RPP[35];
                T1Client.TP1RPP[40] = MathUtil.CFindPos(T1Client.TP1RPP[29]);
                T1Client.TP1RPP[45] = T1Client.TP1RPP.NCSum(new int[] { 46, 47, 48, 40 });
                // The TP1RPP total is added to RC267[2], RC268[6] and RC269[17], rounded with
                // CDollar, and written to TP1 cell 51 through AssignR with T1 cell 103. This must
                // run after cell 45 is set.
                T1Client.TP1.AssignR(51, T1Client.T1, 103, MathUtil.CDollar(T1Client.TP1RPP[45] + T1Client.RC267[2] + T1Client.RC268[6] + T1Client.RC269[17]));
                // Cells 19, 39 and 41 hold what was not used from each part: with 11 = 7000 and 47
                // = 5500, cell 19 = 1500.
                T1Client.TP1RPP[19] = MathUtil.CFindPos(T1Client.TP1RPP[11] - T1Client.TP1RPP[47]);
                T1Client.TP1RPP[39] = MathUtil.CFindPos(T1Client.TP1RPP[31] - T1Client.TP1RPP[48]);
                T1Client.TP1RPP[41] = MathUtil.CFindPos(T1Client.TP1RPP[22] - T1Client.TP1RPP[40]);
            }
        }

        /// <summary>
        /// Reads TP784[10] without setting it, so cell 11 depends on a value put there before this
        /// runs.
        /// </summary>
        public static void PreCalcTP784(T12011Client T1Client)
        {
            // When TP1Calc.B[2] is not positive, TP784 and its CCA table are left as they are.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP784[30] = TaxConstants.TaxYear;
                // The header strings come from T1Info, with source slot 4 going to slot 0 and slot
                // 3 to slot 6.
                T1Client.TP784.S[0] = T1Client.T1Info.S[4];
                T1Client.TP784.S[6] = T1Client.T1Info.S[3];
                T1Client.TP784.S[1] = T1Client.T1Info.S[1];
                T1Client.TP784[2] = T1Client.T777Details[132];
                T1Client.TP784[5] = T1Client.T777Details.Sum(116, 118);
                T1Client.TP784[6] = T1Client.T777Details.Sum(119, 121);
                T1Client.TP784[7] = T1Client.T777Details[124];
                // Each T777 CCA group is copied. An empty T777 table skips this step,
                // and the prune below then clears the TP784 table.
                for (int i = 0; i < T1Client.T777DetailsCCATable.GroupCount; i++)
                {
                    TSingleGroup detail = (TSingleGroup)((T1Client.T777DetailsCCATable)[i]);
                    // CreateLink may return null; that group is then skipped and gets no TP784
                    // row.
                    TSingleGroup cca = T1TaxUtil.CreateLink(detail, T1Client.TP784CCATable);
                    if (cca != null)
                    {
                        cca[1] = detail[1];
                        cca[2] = detail[2];
                        cca[3] = detail[3];
                        cca[4] = detail[4];
                        cca[8] = detail[8];
                        // Worked row: 2 = 1000, 3 = 600, 4 = 200 gives 5 = 1400, 6 = 200 (half of
                        // 600 less 200), and 7 = 1200.
                        cca[5] = cca[2] + cca[3] - cca[4];
                        cca[6] = MathUtil.CDollar(MathUtil.CFindPos(cca[3] - cca[4]) * 0.5m);
                        cca[7] = cca[5] - cca[6];
                        // A negative cell 5 passes to cell 9 whole, so cell 10 comes out 0 for
                        // that row.
                        if (cca[5] < 0)
                        {
                            cca[9] = cca[5];
                        }
                        else
                        {
                            // Cell 8 acts as a percentage: with 7 = 1200 and 8 = 30, cell 9 is
                            // CDollar of 360 and cell 10 is 1400 less that.
                            cca[9] = MathUtil.CDollar(cca[7] * cca[8] / 100);
                        }
                        cca[10] = cca[5] - cca[9];
                    }
                }
                // The sync runs after the loop, with the T777 CCA table as its only source, so it
                // covers every group the loop linked or skipped.
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T777DetailsCCATable }, T1Client.TP784CCATable);
                // Cell 13 totals column 9 over the TP784 CCA rows; cell 8 passes that total
                // through CFindPos before it goes into cell 9, the total of cells 5 through 8.
                T1Client.TP784[13] = T1Client.TP784CCATable.SumSlips(9);
                T1Client.TP784[8] = MathUtil.CFindPos(T1Client.TP784[13]);
                T1Client.TP784[9] = T1Client.TP784.Sum(5, 8);
                T1Client.TP784[11] = T1Client.TP784[9] - T1Client.TP784[10];
            }

        }

        /// <summary>
        /// Returns 0 for a table with no groups. A row whose label matches either name is added
        /// only once, since the two tests are joined with or.
        /// </summary>
        static public decimal FindExpense(string English, string French, TExpandingGroup Table)
        {
            decimal total = 0;
            for (int i = 0; i < Table.GroupCount; i++)
            {
                // Matching lowercases both sides with the current culture and compares with
                // CompareTo, so case is ignored; a null name or a null label in S[0] would throw
                // on ToLower.
                if ((English.ToLower().CompareTo(((TSingleGroup)Table[i]).S[0].ToLower()) == 0)
                   || (French.ToLower().CompareTo(((TSingleGroup)Table[i]).S[0].ToLower()) == 0))
                {
                    // Only column 3 of each matching row is added; other columns play no part in
                    // the result.
                    total += ((TSingleGroup)Table[i]).R[3];
                }
            }
            return total;
        }

    }
}
