/*
 * Links each person's capital-gain rows into the TP1 gain tables and prunes rows left without a
 * link, fills the TP1RPP chain of limits, prepares TP784 with its per-row CCA figures, and sums
 * expense rows by name. The three calculation methods each read and write fields on the same
 * T12012Client objects, and each does nothing unless TP1Calc.B[2] is positive; FindExpense has no
 * such test. Inside ShareTP1CapitalGainsTables, sharing must finish before any checking or pruning
 * starts. In CalcTP1RPP, each limit reads lines written by earlier steps. In PreCalcTP784, the
 * per-row CCA figures feed the form totals.
 */
using System;
using System.Security.Permissions;

using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
        /// <summary>
        /// Links capital-gain rows between a client and an optional spouse and prunes each TP1 gain
        /// table. It runs only when TP1Calc.B[2] is positive. T1Spouse may be null.
        /// </summary>
        public static void ShareTP1CapitalGainsTables(T12012Client T1Client, T12012Client T1Spouse)
        {
            // When B[2] is zero or negative, no sharing, checking or pruning happens, so the TP1
            // gain tables keep whatever rows they already held.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Sharing runs in both directions before any table is checked or pruned. That way
                // each spouse's CapGainsTable already holds the shared entries when the checks
                // below run.
                ShareTP1CapitalGainsTables_ShareGains(T1Client, T1Spouse);

                // The same routine runs with the arguments swapped, so the spouse side gets the
                // same sharing step as the client side.
                if (T1Spouse != null)
                    ShareTP1CapitalGainsTables_ShareGains(T1Spouse, T1Client);


                // With no spouse, CheckGainType gets null as its second table, and only the
                // client's CapGainsTable is passed as the source for pruning.
                if (T1Spouse == null)
                {
                    // Each gain table is handled as a pair of calls. CheckGainType gets that table
                    // and the gain types that belong to it, and then a removal call prunes the
                    // same table against CapGainsTable. Keep each pair together and in this order,
                    // so the pruning sees the table as CheckGainType left it.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalQSBCSTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1QSBC });
                    // RemoveUnlinkedGroups takes only groups as sources. It is used for the tables
                    // that have no asset list or form attached.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalQSBCSTable);

                    // The QFP table is given two gain types in one array, TP1QFP and TP1STAV, so
                    // rows of either type are checked against this one table.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalQFPTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1QFP, Intuit.Tax.Canada.T1.Util.TGainType.TP1STAV });
                    // This variant also gets five asset lists and an empty form array. The QFP,
                    // real-estate and fish tables all pass the same five lists in the same order,
                    // so a new asset list has to be added to every one of those calls in all three
                    // blocks.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Client.TP1CapitalQFPTable);

                    // Shares, resource, bonds and LPP each pass a single gain type and prune with
                    // the plain RemoveUnlinkedGroups.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalSharesTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1SHARES });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalSharesTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalResourceTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1RESOURCE });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalResourceTable);

                    // Real estate, like QFP, checks two gain types, TP1RREI and TP1GREI, against
                    // one table.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalRealEstateTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1RREI, Intuit.Tax.Canada.T1.Util.TGainType.TP1GREI });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Client.TP1CapitalRealEstateTable);

                    // The fish table takes both the removal and the disposition gain types.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalFishTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1FISHREMOVAL, Intuit.Tax.Canada.T1.Util.TGainType.TP1FISHDISPOSITION });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Client.TP1CapitalFishTable);

                    // Bonds use only TP1BOND.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalBondsTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1BOND });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalBondsTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalPersonalPropertyTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1PERSONALPROPERTY });
                    // Personal-property rows are pruned along with the TP274 form, and with no
                    // asset lists, unlike the QFP, real-estate and fish tables.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { }
                                                                            , new TMultiForm[] { T1Client.TP274 }
                                                                            , T1Client.TP1CapitalPersonalPropertyTable);

                    // The LPP table is the last pair in each block. The three blocks list the
                    // tables in the same sequence, and a new gain table needs a pair added to each
                    // block.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.TP1CapitalLPPTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1LIFE });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.TP1CapitalLPPTable);
                }
                else
                {
                    // With a spouse, CheckGainType gets both CapGainsTables, the client's first,
                    // and each removal call gets both tables as sources.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalQSBCSTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1QSBC });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalQSBCSTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalQFPTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1QFP, Intuit.Tax.Canada.T1.Util.TGainType.TP1STAV });
                    // The asset lists here are still the client's own, even though the spouse's
                    // CapGainsTable is one of the sources.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Client.TP1CapitalQFPTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalSharesTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1SHARES });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalSharesTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalResourceTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1RESOURCE });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalResourceTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalRealEstateTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1RREI, Intuit.Tax.Canada.T1.Util.TGainType.TP1GREI });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Client.TP1CapitalRealEstateTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalFishTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1FISHREMOVAL, Intuit.Tax.Canada.T1.Util.TGainType.TP1FISHDISPOSITION });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Client.TP_80AssetList, T1Client.TP1FarmingAssetList, T1Client.TP1FishingAssetList, T1Client.T1164AssetList, T1Client.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Client.TP1CapitalFishTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalBondsTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1BOND });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalBondsTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalPersonalPropertyTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1PERSONALPROPERTY });
                    // Only the client's TP274 form is pruned here. The spouse's TP274 is handled
                    // in the block below.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }
                                                                            , new TMultiExpanding[] { }
                                                                            , new TMultiForm[] { T1Client.TP274 }
                                                                            , T1Client.TP1CapitalPersonalPropertyTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.TP1CapitalLPPTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1LIFE });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.TP1CapitalLPPTable);

                }


                // The spouse's own tables go through the same steps with the pair reversed, so the
                // spouse's CapGainsTable comes first.
                if (T1Spouse != null)
                {
                    // In the spouse block, the asset lists and the TP274 form passed in come from
                    // T1Spouse. That keeps each person's own lists and forms tied to that person's
                    // tables.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalQSBCSTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1QSBC });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalQSBCSTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalQFPTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1QFP, Intuit.Tax.Canada.T1.Util.TGainType.TP1STAV });
                    // The same five asset lists as on the client side, taken from the spouse, in
                    // the same order.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Spouse.TP_80AssetList, T1Spouse.TP1FarmingAssetList, T1Spouse.TP1FishingAssetList, T1Spouse.T1164AssetList, T1Spouse.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Spouse.TP1CapitalQFPTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalSharesTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1SHARES });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalSharesTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalResourceTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1RESOURCE });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalResourceTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalRealEstateTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1RREI, Intuit.Tax.Canada.T1.Util.TGainType.TP1GREI });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Spouse.TP_80AssetList, T1Spouse.TP1FarmingAssetList, T1Spouse.TP1FishingAssetList, T1Spouse.T1164AssetList, T1Spouse.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Spouse.TP1CapitalRealEstateTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalFishTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1FISHREMOVAL, Intuit.Tax.Canada.T1.Util.TGainType.TP1FISHDISPOSITION });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { T1Spouse.TP_80AssetList, T1Spouse.TP1FarmingAssetList, T1Spouse.TP1FishingAssetList, T1Spouse.T1164AssetList, T1Spouse.TP128AssetList }
                                                                            , new TMultiForm[] { }
                                                                            , T1Spouse.TP1CapitalFishTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalBondsTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1BOND });
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalBondsTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalPersonalPropertyTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1PERSONALPROPERTY });
                    // The spouse's TP274 is pruned together with the spouse's personal-property
                    // table.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }
                                                                            , new TMultiExpanding[] { }
                                                                            , new TMultiForm[] { T1Spouse.TP274 }
                                                                            , T1Spouse.TP1CapitalPersonalPropertyTable);

                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.CheckGainType(T1Spouse.CapGainsTable, T1Client.CapGainsTable, T1Spouse.TP1CapitalLPPTable, new Intuit.Tax.Canada.T1.Util.TGainType[] { Intuit.Tax.Canada.T1.Util.TGainType.TP1LIFE });
                    // This block runs only after the client's tables are done. By then both
                    // CapGainsTables hold their shared rows from the first step.
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Spouse.CapGainsTable, T1Client.CapGainsTable }, T1Spouse.TP1CapitalLPPTable);
                }
            }
        }

        /// <summary>
        /// Fills TP1RPP from the T1 RPP form, the slip summaries and RL1Summary. It runs only when
        /// TP1Calc.B[2] is positive. The steps form a chain in which each limit uses results set
        /// earlier, so their order matters.
        /// </summary>
        public static void CalcTP1RPP(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1RPP.AssignR(1, T1Client.T1RPP, 1, T1Client.RL1Summary[5]);

                T1Client.TP1RPP[2] = T1Client.T1RPP[2];
                T1Client.TP1RPP[6] = T1Client.T1RPP[7];
                T1Client.TP1RPP[7] = T1Client.T1RPP[8];
                // [50] holds RL1Summary.R[59]. It is read only when [5] subtracts it from [8].
                T1Client.TP1RPP[50] = T1Client.RL1Summary.R[59];
                // [8] totals the four copied lines. For example, [1] = 3000, [2] = 0, [6] = 500
                // and [7] = 200 give [8] = 3700.
                T1Client.TP1RPP[8] = T1Client.TP1RPP.NCSum(new int[] { 1, 2, 6, 7 });
                // [3] and [4] include [6] and [7], so those two copies from T1RPP must stay ahead
                // of these lines and ahead of [8].
                T1Client.TP1RPP[3] = T1Client.T4Summary[17] + T1Client.T4ASummary[25] + T1Client.TP1RPP[6];
                T1Client.TP1RPP[4] = T1Client.T4Summary[16] + T1Client.T4ASummary[24] + T1Client.TP1RPP[7];
                // [5] is [8] less [3], [4] and [50], floored at zero, so it never goes negative.
                // It needs [3] and [4], which are computed just above.
                T1Client.TP1RPP[5] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[8] - T1Client.TP1RPP.NCSum(new int[] { 3, 4, 50 }));
                // [18] mirrors [3], so [11] is [10] plus [3]. [10] is not assigned in this method,
                // so whatever it already holds is used.
                T1Client.TP1RPP[18] = T1Client.TP1RPP[3];
                // For example, [10] = 1000 and [3] = 3000 give [11] = 4000. That is the amount the
                // first limit tests in [17].
                T1Client.TP1RPP[11] = T1Client.TP1RPP.NCSum(new int[] { 10, 18 });
                // The 5500 figure is also written into [14], [23] and [32]. All four must change
                // together, or the cascade of limits falls out of step.
                T1Client.TP1RPP[12] = 5500m;
                // [13] is a count taken from T1RPP. [14] multiplies it by 5500, and [15] is not
                // set in this method.
                T1Client.TP1RPP[13] = T1Client.T1RPP[13];
                T1Client.TP1RPP[14] = T1Client.TP1RPP[13] * 5500m;
                // [16] is [13] times 5500, less [15], floored at zero. For example, [13] = 2 and
                // [15] = 3000 give 11000 - 3000 = 8000.
                T1Client.TP1RPP[16] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[14] - T1Client.TP1RPP[15]);

                // When TP1[8] is on or after StartOfTaxYear, [17] takes the full [11] with no cap.
                // Otherwise [17] is the smallest of [11], 5500 and [16].
                if (T1Client.TP1[8] >= TaxConstants.StartOfTaxYear)
                    T1Client.TP1RPP[17] = T1Client.TP1RPP[11];
                else
                    T1Client.TP1RPP[17] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.TP1RPP[11], Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.TP1RPP[12], T1Client.TP1RPP[16]));

                // The second limit works like the first: [36] mirrors [4], and [31] is [30] plus
                // [36]. [30] is also not set here.
                T1Client.TP1RPP[36] = T1Client.TP1RPP[4];
                // For example, [30] = 0 and [4] = 3000 give [31] = 3000.
                T1Client.TP1RPP[31] = T1Client.TP1RPP.NCSum(new int[] { 30, 36 });
                T1Client.TP1RPP[32] = 5500m;
                // [37] and [38] repeat [5] and [17], so [33] holds what was already used from the
                // 5500 before this limit applies.
                T1Client.TP1RPP[37] = T1Client.TP1RPP[5];
                T1Client.TP1RPP[38] = T1Client.TP1RPP[17];
                T1Client.TP1RPP[33] = T1Client.TP1RPP.Sum(37, 38);
                // [34] is the room left in the 5500 limit after [5] and [17]. For example, with
                // [5] = 2000 and [17] = 1500, [34] = 2000. A [31] of 3000 is then cut to 2000 in
                // [35] unless the date test below lifts the cap.
                T1Client.TP1RPP[34] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[32] - T1Client.TP1RPP[33]);

                // This uses the same >= date test as [17]. The two tests must change together, or
                // the two limits treat the same date in different ways.
                if (T1Client.TP1[8] >= TaxConstants.StartOfTaxYear)
                    T1Client.TP1RPP[35] = T1Client.TP1RPP[31];
                else
                    T1Client.TP1RPP[35] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.TP1RPP[31], T1Client.TP1RPP[34]);

                // This third limit takes whatever room is left after [5], [17] and [35] from the
                // same 5500. It needs all three computed above, so this block must stay after the
                // [17] and [35] steps.
                T1Client.TP1RPP[22] = T1Client.TP1RPP[20] - T1Client.TP1RPP[21];
                // The third limit uses the same 5500 figure as [12] and [32].
                T1Client.TP1RPP[23] = 5500m;
                // [24] to [26] repeat [5], [17] and [35], so [27] holds what the first three
                // amounts used and [28] holds the room left.
                T1Client.TP1RPP[24] = T1Client.TP1RPP[5];
                T1Client.TP1RPP[25] = T1Client.TP1RPP[17];
                T1Client.TP1RPP[26] = T1Client.TP1RPP[35];
                T1Client.TP1RPP[27] = T1Client.TP1RPP.Sum(24, 26);
                // For example, [5] = 2000, [17] = 1500 and [35] = 1000 give [27] = 4500 and [28] =
                // 1000.
                T1Client.TP1RPP[28] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[23] - T1Client.TP1RPP[27]);

                // Here the test is strictly later than StartOfTaxYear, unlike the >= tests above,
                // so a TP1[8] equal to StartOfTaxYear still caps [29] by [28]. Either way [29] is
                // floored at zero.
                if (T1Client.TP1[8] > TaxConstants.StartOfTaxYear)
                {
                    // With the cap lifted, [29] is [22] floored at zero. For example, [22] = 3000
                    // gives 3000 even when [28] is 1000.
                    T1Client.TP1RPP[29] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[22]);
                }
                else
                {
                    // For example, [22] = 3000 and [28] = 1000 give [29] = 1000. A [22] of -500
                    // takes the minimum of -500, and the floor turns it into 0.
                    T1Client.TP1RPP[29] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(T1Client.TP1RPP[22], T1Client.TP1RPP[28]));
                }

                // [46] to [48] repeat the amounts allowed by each limit. [40] floors [29] again,
                // so every part of [45] is taken from the lines above.
                T1Client.TP1RPP[46] = T1Client.TP1RPP[5];
                T1Client.TP1RPP[47] = T1Client.TP1RPP[17];
                T1Client.TP1RPP[48] = T1Client.TP1RPP[35];
                T1Client.TP1RPP[40] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[29]);
                // [45] is the total allowed. For example, 2000 + 1500 + 1000 + 1000 gives 5500,
                // matching the shared limit when every cap applies.
                T1Client.TP1RPP[45] = T1Client.TP1RPP.NCSum(new int[] { 46, 47, 48, 40 });

                T1Client.TP1.AssignR(51, T1Client.T1, 103, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.TP1RPP[45] + T1Client.RC267[2] + T1Client.RC268[6] + T1Client.RC269[17]));

                // [19] is the part of [11] that [17] did not take. For example, [11] = 4000 and
                // [17] = 1500 leave 2500.
                T1Client.TP1RPP[19] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[11] - T1Client.TP1RPP[47]);
                // Each leftover is the amount that did not fit its limit: [19] from [11], [39]
                // from [31], [41] from [22]. Each is floored at zero.
                T1Client.TP1RPP[39] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[31] - T1Client.TP1RPP[48]);
                T1Client.TP1RPP[41] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP1RPP[22] - T1Client.TP1RPP[40]);

            }
        }

        /// <summary>
        /// Prepares TP784 from T777Details and T1Info. It runs only when TP1Calc.B[2] is positive.
        /// </summary>
        public static void PreCalcTP784(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // [30] is stamped with the tax year each time this runs.
                T1Client.TP784[30] = TaxConstants.TaxYear;
                // The string fields from T1Info do not map index to index: S[0] comes from S[4],
                // S[6] from S[3], and S[1] from S[1].
                T1Client.TP784.S[0] = T1Client.T1Info.S[4];
                T1Client.TP784.S[6] = T1Client.T1Info.S[3];
                T1Client.TP784.S[1] = T1Client.T1Info.S[1];
                // The amounts come from T777Details: [2] from 132, [5] and [6] from the sums
                // starting at 116 and 119, and [7] from 124.
                T1Client.TP784[2] = T1Client.T777Details[132];
                T1Client.TP784[5] = T1Client.T777Details.Sum(116, (118));
                T1Client.TP784[6] = T1Client.T777Details.Sum(119, (121));
                T1Client.TP784[7] = T1Client.T777Details[124];
                // Each row of T777DetailsCCATable is copied into TP784CCATable.
                for (int i = 0; i < T1Client.T777DetailsCCATable.GroupCount; i++)
                {
                    // Rows are read by position, from 0 up to GroupCount minus 1, so an empty
                    // source table skips the loop.
                    TSingleGroup R777CC = T1Client.T777DetailsCCATable[i];
                    // CreateLink is asked for a TP784CCATable row tied to R777CC, and only a
                    // non-null result is filled in.
                    TSingleGroup TP784CC = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(R777CC, T1Client.TP784CCATable);
                    // If CreateLink returns null, nothing is copied, but the removal and totals
                    // below still run.
                    if (TP784CC != null)
                    {
                        // Columns 1 to 4 and the rate column 8 are copied as they are. Every
                        // derived column below is recomputed from these on each run.
                        TP784CC[1] = R777CC[1];
                        TP784CC[2] = R777CC[2];
                        TP784CC[3] = R777CC[3];
                        TP784CC[4] = R777CC[4];
                        TP784CC[8] = R777CC[8];

                        // [5] goes negative when [4] is larger than [2] plus [3]. For example, [2]
                        // = 0, [3] = 1000 and [4] = 3000 give -2000.
                        TP784CC[5] = TP784CC[2] + TP784CC[3] - TP784CC[4];
                        // [6] is half of [3] less [4], floored at zero and rounded with CDollar.
                        // For example, [2] = 10000, [3] = 4000 and [4] = 1000 give [5] = 13000,
                        // [6] = 1500 and [7] = 11500. At a rate [8] of 4, [9] = 460 and [10] =
                        // 12540.
                        TP784CC[6] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(TP784CC[3] - TP784CC[4]) * 0.5m);
                        // [7] is the base that the rate in [8] is applied to, once half of the net
                        // addition has been taken off.
                        TP784CC[7] = TP784CC[5] - TP784CC[6];
                        // A negative [5] is carried into [9] as is, with no rate applied, so [10]
                        // comes out as zero.
                        if (TP784CC[5] < decimal.Zero)
                            TP784CC[9] = TP784CC[5];
                        else
                            TP784CC[9] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(TP784CC[7] * TP784CC[8] / 100m);
                        // For a positive [5], [10] is what remains after the claim in [9].
                        TP784CC[10] = TP784CC[5] - TP784CC[9];
                    }
                }
                // This runs whether or not a row was linked. TP784CCATable is then pruned against
                // T777DetailsCCATable even when that table is empty.
                Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T777DetailsCCATable }, T1Client.TP784CCATable);
                // [13] is read from column 9 of TP784CCATable after the pruning. It must stay
                // after the removal call, so rows dropped there are not counted.
                T1Client.TP784[13] = T1Client.TP784CCATable.SumSlips(9);
                // [13] may be negative when a row's [5] was negative. [8] floors it at zero, so a
                // negative CCA total never lowers the claim.
                T1Client.TP784[8] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP784[13]);
                // [9] comes from TP784's own Sum starting at 5. [10] is not assigned in this
                // method.
                T1Client.TP784[9] = T1Client.TP784.Sum(5, 8);
                // [11] is not floored, so [10] larger than [9] leaves it negative.
                T1Client.TP784[11] = T1Client.TP784[9] - T1Client.TP784[10];
            }
        }

        /// <summary>
        /// Adds R[3] of every row whose S[0] equals English or French, ignoring case. Duplicate
        /// rows are all counted, and no match returns 0.
        /// </summary>
        public static decimal FindExpense(string English, string French, TExpandingGroup Table)
        {
            // The total starts at zero, so an empty table returns 0.
            decimal EX = 0.0m;
            // Every row is visited, with no early exit, so each matching duplicate adds its
            // amount.
            for (int i = 0; (i < Table.GroupCount); i = (i + 1))
            {
                // English and each row's S[0] must not be null, since ToLower on null throws.
                // French is read only when English does not match.
                if (English.ToLower().CompareTo(((TSingleGroup)Table[i]).S[0].ToLower()) == 0 || French.ToLower().CompareTo(((TSingleGroup)Table[i]).S[0].ToLower()) == 0)
                {
                    // Because the two tests are joined with ||, a row whose S[0] matches both
                    // English and French is added only once. ToLower and CompareTo follow the
                    // current culture, so the match can depend on it.
                    EX += ((TSingleGroup)Table[i]).R[3];
                }
            }
            // The result is a plain sum of R[3] values, with no rounding or floor, so negative
            // entries lower it.
            return EX;
        }
    }
}
