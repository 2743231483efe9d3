/*
 * Ties each client's and optional spouse's business, farming, fishing, rental and T1164 groups to
 * their TP1 counterparts, and computes automatic CCA, class 13 and class 14 amounts for TP1.
 * PreCalcTP1Business runs first: for each copy it links owner tables, builds the TP1 asset lists
 * with one person as primary, then links the CCA summary tables. CalcTP1Business_CalcTP1AutoCCA
 * and CalcTP1Business_CalcTP1Class13 each take MaximumCCA by ref and lower it row by row, so any
 * later caller sees only the room that is left. The class 13 routine makes three passes over the
 * same rows, and each pass reads totals that the pass before it produced.
 */
using Intuit.Tax.Engine.Group;
using ProFileTL.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Util;
using ProFileTL.Client;
using Intuit;
using Intuit.Tax;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;
using System.Xml.XPath;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.Engine.Util;
using ProFileTL;
using Intuit.Tax.Engine;
namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        #region Public Methods

        /// <summary>
        /// Does nothing unless TP1Calc.B[2] is positive for the client or for the spouse. Every
        /// loop counts copies with the client's CopyCount and indexes the spouse's groups with the
        /// same i. The spouse may be null, and each spouse access is guarded.
        /// </summary>
        public static void PreCalcTP1Business(T12012Client T1Client, T12012Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0 || (T1Spouse != null && T1Spouse.TP1Calc.B[2] > 0))
            {
                // The T2125 pass: shares owners, builds the asset list with a chosen primary
                // person, then links the CCA summary table for each person.
                for (int i = 0; i <= T1Client.T2125.CopyCount - 1; i += 1)
                {
                    // Owner sharing runs before the asset-list step because the step below reads
                    // row 0 of the spouse's owner table.
                    T1TaxUtil.ShareBusinessOwners(T1Client.T2125Owners[i], T1Client.TP_80Owners[i]);
                    if (T1Spouse != null)
                    {
                        T1TaxUtil.ShareBusinessOwners(T1Spouse.T2125Owners[i], T1Spouse.TP_80Owners[i]);
                    }
                    if (T1Spouse != null)
                    {
                        // The spouse becomes primary when the spouse's first owner row holds a 100
                        // share, when bit 64 of CombinationChanges is set for this copy, or when
                        // the ReplaceCCAClass13CalcWithT2 flag is on. Otherwise the client is
                        // primary.
                        if ((T1Spouse.T2125Owners[i][0].PeekR((int)IndT2125Owners.SharePrincipal) == 100) || ((int)T1Spouse.T2125.CombinationChanges(i) & 64) != 0 || T1Spouse.T2125[i].B[(int)IndT2125.ReplaceCCAClass13CalcWithT2] > 0)
                        {
                            // The spouse's groups fill the primary slots and the client's groups
                            // fill the secondary slots.
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T2125CCAClass[i], T1Spouse.T2125CCAAsset[i], T1Spouse.TP_80AssetList[i], T1Spouse.T2125AssetList[i], T1Spouse.TP_80Owners[i], T1Spouse.T2125Owners[i], T1Client, T1Client.T2125CCAClass[i], T1Client.T2125CCAAsset[i], T1Client.TP_80AssetList[i], T1Client.T2125AssetList[i], false);
                        }
                        else
                        {
                            // The mirror of the spouse-primary call: the client's groups come
                            // first and the spouse's groups second.
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2125CCAClass[i], T1Client.T2125CCAAsset[i], T1Client.TP_80AssetList[i], T1Client.T2125AssetList[i], T1Client.TP_80Owners[i], T1Client.T2125Owners[i], T1Spouse, T1Spouse.T2125CCAClass[i], T1Spouse.T2125CCAAsset[i], T1Spouse.TP_80AssetList[i], T1Spouse.T2125AssetList[i], false);
                        }
                    }
                    else
                    {
                        // With no spouse, all five secondary arguments are null and only the
                        // client's groups are processed.
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2125CCAClass[i], T1Client.T2125CCAAsset[i], T1Client.TP_80AssetList[i], T1Client.T2125AssetList[i], T1Client.TP_80Owners[i], T1Client.T2125Owners[i], null, null, null, null, null, false);
                    }
                    // Each person's summary table is linked after both asset lists are built. The
                    // flag passed in is that person's own TP1Calc.B[2] test, not the combined test
                    // at the top of the method.
                    PreCalcTP1Business_LinkTP1CCASummaryTables(T1Client.TP1Calc.B[2] > 0, T1Client.T2125CCAClass[i], T1Client.TP_80CCA[i]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables(T1Spouse.TP1Calc.B[2] > 0, T1Spouse.T2125CCAClass[i], T1Spouse.TP_80CCA[i]);
                    }
                }
                // The farming pass follows the T2125 pattern. It uses LinkAndCopyTables in place
                // of ShareBusinessOwners, and B[3] is the third test for spouse priority.
                for (int i = 0; i <= T1Client.T2042.CopyCount - 1; i += 1)
                {
                    // The same column arrays are used for the farming, fishing and rental owner
                    // links.
                    T1TaxUtil.LinkAndCopyTables(T1Client.T2042Owners[i], T1Client.TP1FarmingOwners[i], new int[] { 0 }, new int[] { 0, 1, 2, 3 }, new int[] { }, false);
                    if (T1Spouse != null)
                    {
                        T1TaxUtil.LinkAndCopyTables(T1Spouse.T2042Owners[i], T1Spouse.TP1FarmingOwners[i], new int[] { 0 }, new int[] { 0, 1, 2, 3 }, new int[] { }, false);
                    }
                    if (T1Spouse != null)
                    {
                        // A 100 share on the spouse's first owner row, bit 64 of
                        // CombinationChanges, or a positive B[3] makes the spouse primary.
                        if ((T1Spouse.T2042Owners[i][0].PeekR((int)IndT2042Owners.SharePrincipal) == 100) || ((int)T1Spouse.T2042.CombinationChanges(i) & 64) != 0 || T1Spouse.T2042[i].B[3] > 0)
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T2042CCAClass[i], T1Spouse.T2042CCAAsset[i], T1Spouse.TP1FarmingAssetList[i], T1Spouse.T2042AssetList[i], T1Spouse.TP1FarmingOwners[i], T1Spouse.T2042Owners[i], T1Client, T1Client.T2042CCAClass[i], T1Client.T2042CCAAsset[i], T1Client.TP1FarmingAssetList[i], T1Client.T2042AssetList[i], false);
                        }
                        else
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2042CCAClass[i], T1Client.T2042CCAAsset[i], T1Client.TP1FarmingAssetList[i], T1Client.T2042AssetList[i], T1Client.TP1FarmingOwners[i], T1Client.T2042Owners[i], T1Spouse, T1Spouse.T2042CCAClass[i], T1Spouse.T2042CCAAsset[i], T1Spouse.TP1FarmingAssetList[i], T1Spouse.T2042AssetList[i], false);
                        }
                    }
                    else
                    {
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2042CCAClass[i], T1Client.T2042CCAAsset[i], T1Client.TP1FarmingAssetList[i], T1Client.T2042AssetList[i], T1Client.TP1FarmingOwners[i], T1Client.T2042Owners[i], null, null, null, null, null, false);
                    }
                    PreCalcTP1Business_LinkTP1CCASummaryTables(T1Client.TP1Calc.B[2] > 0, T1Client.T2042CCAClass[i], T1Client.TP1FarmingCCATable[i]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables(T1Spouse.TP1Calc.B[2] > 0, T1Spouse.T2042CCAClass[i], T1Spouse.TP1FarmingCCATable[i]);
                    }
                }
                // The T1164 copies have no primary selection. Capital-gains links are built for
                // each person on their own.
                for (int i = 0; i <= T1Client.T1164.CopyCount - 1; i += 1)
                {
                    // The same asset list is passed as both of the first two arguments. The share
                    // comes from row 0 of the owner table, so that row must exist for every copy.
                    PreCalcTP1Business_TP1CreateCapGainsLinks(T1Client.T1164AssetList[i], T1Client.T1164AssetList[i], T1Client.T1164CCAAsset[i], T1Client.TP1CapitalRealEstateTable, T1Client.S3RealEstateTable, T1Client.TP1CapitalQFPTable, T1Client.S3QFPTable1, T1Client.TP1CapitalFishTable, T1Client.T1164Owners[i][0].PeekR((int)IndT1164Owners.SharePrincipal), 0, false, false);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_TP1CreateCapGainsLinks(T1Spouse.T1164AssetList[i], T1Spouse.T1164AssetList[i], T1Spouse.T1164CCAAsset[i], T1Spouse.TP1CapitalRealEstateTable, T1Spouse.S3RealEstateTable, T1Spouse.TP1CapitalQFPTable, T1Spouse.S3QFPTable1, T1Spouse.TP1CapitalFishTable, T1Spouse.T1164Owners[i][0].PeekR((int)IndT1164Owners.SharePrincipal), 0, false, false);
                    }
                }
                // The fishing pass matches the farming pass, except that the final argument to the
                // asset-list step is true here and false in the other passes.
                for (int i = 0; i <= T1Client.T2121.CopyCount - 1; i += 1)
                {
                    T1TaxUtil.LinkAndCopyTables(T1Client.T2121Owners[i], T1Client.TP1FishingOwners[i], new int[] { 0 }, new int[] { 0, 1, 2, 3 }, new int[] { }, false);
                    if (T1Spouse != null)
                    {
                        T1TaxUtil.LinkAndCopyTables(T1Spouse.T2121Owners[i], T1Spouse.TP1FishingOwners[i], new int[] { 0 }, new int[] { 0, 1, 2, 3 }, new int[] { }, false);
                    }
                    if (T1Spouse != null)
                    {
                        if ((T1Spouse.T2121Owners[i][0].PeekR((int)IndT2121Owners.SharePrincipal) == 100) || ((int)T1Spouse.T2121.CombinationChanges(i) & 64) != 0 || T1Spouse.T2121[i].B[3] > 0)
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T2121CCAClass[i], T1Spouse.T2121CCAAsset[i], T1Spouse.TP1FishingAssetList[i], T1Spouse.T2121AssetList[i], T1Spouse.TP1FishingOwners[i], T1Spouse.T2121Owners[i], T1Client, T1Client.T2121CCAClass[i], T1Client.T2121CCAAsset[i], T1Client.TP1FishingAssetList[i], T1Client.T2121AssetList[i], true);
                        }
                        else
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2121CCAClass[i], T1Client.T2121CCAAsset[i], T1Client.TP1FishingAssetList[i], T1Client.T2121AssetList[i], T1Client.TP1FishingOwners[i], T1Client.T2121Owners[i], T1Spouse, T1Spouse.T2121CCAClass[i], T1Spouse.T2121CCAAsset[i], T1Spouse.TP1FishingAssetList[i], T1Spouse.T2121AssetList[i], true);
                        }
                    }
                    else
                    {
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2121CCAClass[i], T1Client.T2121CCAAsset[i], T1Client.TP1FishingAssetList[i], T1Client.T2121AssetList[i], T1Client.TP1FishingOwners[i], T1Client.T2121Owners[i], null, null, null, null, null, true);
                    }
                    PreCalcTP1Business_LinkTP1CCASummaryTables(T1Client.TP1Calc.B[2] > 0, T1Client.T2121CCAClass[i], T1Client.TP1FishingCCATable[i]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables(T1Spouse.TP1Calc.B[2] > 0, T1Spouse.T2121CCAClass[i], T1Spouse.TP1FishingCCATable[i]);
                    }
                    // Runs only when the client passes its own TP1Calc test and a spouse exists.
                    // For each row of the client's fishing asset list, SetDebug is called with
                    // false and then with true.
                    if (T1Client.TP1Calc.B[2] > 0 && T1Spouse != null)
                    {
                        for (int k = 0; k < T1Client.TP1FishingAssetList[i].GroupCount; k++)
                        {
                            SetDebug(T1Client, T1Spouse, false);
                            SetDebug(T1Client, T1Spouse, true);
                        }
                    }
                }
                // The rental pass adds a second test, ForThisYear, which decides whether the two
                // people are paired or processed separately.
                for (int i = 0; i <= T1Client.T776.CopyCount - 1; i += 1)
                {
                    T1TaxUtil.LinkAndCopyTables(T1Client.T776Owners[i], T1Client.TP128Owners[i], new int[] { 0 }, new int[] { 0, 1, 2, 3 }, new int[] { }, false);
                    if (T1Spouse != null)
                    {
                        T1TaxUtil.LinkAndCopyTables(T1Spouse.T776Owners[i], T1Spouse.TP128Owners[i], new int[] { 0 }, new int[] { 0, 1, 2, 3 }, new int[] { }, false);
                    }
                    if (T1Spouse != null)
                    {
                        if ((T1Spouse.T776Owners[i][0].PeekR((int)IndT776Owners.SharePrincipal) == 100) || ((int)T1Spouse.T776.CombinationChanges(i) & 64) != 0 || T1Spouse.T776[i].B[3] > 0)
                        {
                            // When ForThisYear is 1 on the spouse's copy, each person is processed
                            // alone, with null secondaries and an extra true argument. The spouse
                            // is handled first.
                            if (T1Spouse.T776[i].B[(int)IndT776.ForThisYear] == 1)
                            {
                                // Two separate calls: the spouse's groups here, then the client's
                                // groups on the next line. Neither call receives a partner.
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T776CCAClass[i], T1Spouse.T776CCAAsset[i], T1Spouse.TP128AssetList[i], T1Spouse.T776AssetList[i], T1Spouse.TP128Owners[i], T1Spouse.T776Owners[i], null, null, null, null, null, false, true);
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[i], T1Client.T776CCAAsset[i], T1Client.TP128AssetList[i], T1Client.T776AssetList[i], T1Client.TP128Owners[i], T1Client.T776Owners[i], null, null, null, null, null, false, true);
                            }
                            else
                            {
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T776CCAClass[i], T1Spouse.T776CCAAsset[i], T1Spouse.TP128AssetList[i], T1Spouse.T776AssetList[i], T1Spouse.TP128Owners[i], T1Spouse.T776Owners[i], T1Client, T1Client.T776CCAClass[i], T1Client.T776CCAAsset[i], T1Client.TP128AssetList[i], T1Client.T776AssetList[i], false);
                            }
                        }
                        else
                        {
                            // On the client-primary side, the same split reads the client's
                            // ForThisYear flag, and the client is processed before the spouse.
                            if (T1Client.T776[i].B[(int)IndT776.ForThisYear] == 1)
                            {
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[i], T1Client.T776CCAAsset[i], T1Client.TP128AssetList[i], T1Client.T776AssetList[i], T1Client.TP128Owners[i], T1Client.T776Owners[i], null, null, null, null, null, false, true);
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T776CCAClass[i], T1Spouse.T776CCAAsset[i], T1Spouse.TP128AssetList[i], T1Spouse.T776AssetList[i], T1Spouse.TP128Owners[i], T1Spouse.T776Owners[i], null, null, null, null, null, false, true);
                            }
                            else
                            {
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[i], T1Client.T776CCAAsset[i], T1Client.TP128AssetList[i], T1Client.T776AssetList[i], T1Client.TP128Owners[i], T1Client.T776Owners[i], T1Spouse, T1Spouse.T776CCAClass[i], T1Spouse.T776CCAAsset[i], T1Spouse.TP128AssetList[i], T1Spouse.T776AssetList[i], false);
                            }
                        }
                    }
                    else
                    {
                        // A lone client gets the extra argument only when B[3] of its T776 copy
                        // equals 1.
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[i], T1Client.T776CCAAsset[i], T1Client.TP128AssetList[i], T1Client.T776AssetList[i], T1Client.TP128Owners[i], T1Client.T776Owners[i], null, null, null, null, null, false, T1Client.T776[i].B[3] == 1);
                    }
                    // Summary linking comes after every asset-list call for this copy, whichever
                    // branch ran above.
                    PreCalcTP1Business_LinkTP1CCASummaryTables(T1Client.TP1Calc.B[2] > 0, T1Client.T776CCAClass[i], T1Client.TP128CCATable[i]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables(T1Spouse.TP1Calc.B[2] > 0, T1Spouse.T776CCAClass[i], T1Spouse.TP128CCATable[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the automatic CCA taken from TP1 CCA table rows whose A1TotalCost value is 10 or
        /// 10.1 and that have no link into CCAClass. As each row is taken, MaximumCCA drops by the
        /// amount that row received.
        /// </summary>
        public static decimal CalcTP1Business_CalcTP1AutoCCA(TExpandingGroup CCAClass, TExpandingGroup CCATable, TExpandingGroup ucCCAClass, TExpandingGroup ucCCATable,
            double ProRate, ref decimal MaximumCCA)
        {
            decimal CCATotal;
            CCATotal = 0;
            // Rows are visited in order, so earlier rows take from MaximumCCA first.
            for (int i = 0; i <= CCATable.GroupCount - 1; i += 1)
            {
                TSingleGroup Class = CCATable[i];
                // Only rows holding exactly 10 or 10.1 in A1TotalCost are considered. Every other
                // row leaves the total and MaximumCCA untouched.
                if ((Class.PeekR((int)IndTP1CCATable.A1TotalCost) == 10) || (Class.PeekR((int)IndTP1CCATable.A1TotalCost) == 10.1m))
                {

                    // A row that already links into CCAClass is skipped entirely.
                    if (Class.FindLinkSingle(CCAClass) == null)
                    {
                        // The unchanged table's row at the same index is used as the partner row
                        // when that table is supplied. Otherwise the partner is null.
                        TSingleGroup ucClass = null;
                        if(ucCCATable!=null)
                            ucClass=ucCCATable[i];
                        // The flag is true when the Col1 value is 10.1 or Col1's B flag is 0.
                        bool IsModifiedOrRevertDeletion = (Class[(int)IndTP1CCATable.Col1] == 10.1m || Class.B[(int)IndTP1CCATable.Col1] == 0);
                        // Because && binds tighter than ||, this reads as "Col1 is 10.1, or
                        // (Col1's B flag is 0 and Col2 is positive)". Example: Col2 = 700 with
                        // MaximumCCA = 500 gives a deductible of 500.
                        if (Class[(int)IndTP1CCATable.Col1] == 10.1m || Class.B[(int)IndTP1CCATable.Col1] == 0 && Class[(int)IndTP1CCATable.Col2] > 0)
                        {
                            StructUtil.Spouse2Values(Class, ucClass, (int)IndTP1CCATable.Col11DeductibleCCA, MathUtil.CFindMin(Class[(int)IndTP1CCATable.Col2], MaximumCCA));
                        }
                        else
                        {
                            // In every other case, the deductible column is set to 0 through the
                            // same helper.
                            StructUtil.Spouse2Values(Class, ucClass, (int)IndTP1CCATable.Col11DeductibleCCA, 0);
                        }
                        // Adds the deductible when it is positive and the row is flagged, or when
                        // A1TotalCost is 10.1.
                        if ((Class[(int)IndTP1CCATable.Col11DeductibleCCA] > 0) & IsModifiedOrRevertDeletion || Class[(int)IndTP1CCATable.A1TotalCost] == 10.1m)
                            CCATotal += Class[(int)IndTP1CCATable.Col11DeductibleCCA];

                        // Shrinks the remaining room by the row's positive deductible. Example:
                        // 500 - 500 leaves 0, so a later row's CFindMin gives it 0.
                        if(IsModifiedOrRevertDeletion || Class.B[(int)IndTP1CCATable.Col1] == 0)
                            MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(Class[(int)IndTP1CCATable.Col11DeductibleCCA]));
                    }
                }
            }
            // The total can be smaller than the amount taken from MaximumCCA, because the test for
            // adding to the total differs from the test for reducing the room.
            return CCATotal;
        }

        /// <summary>
        /// Fills the 100% base, 125% base, maximum-deductible, recapture and excess columns for
        /// class 13 rows, and fills the 100% base for class 14 rows. Returns the summed class 13
        /// base amounts and lowers MaximumCCA by what the rows consume.
        /// </summary>
        public static decimal CalcTP1Business_CalcTP1Class13(TExpandingGroup ChangedCCAClass, TExpandingGroup UnChangedCCAClass, decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA)
        {
            decimal CCATotal;
            int Count = 0;
            // Count is the number of class 13 rows. It chooses between the single-row rules and
            // the pooled rules used below.
            for (int i = ChangedCCAClass.GroupCount - 1; i >= 0; i--)
                if (((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCAClass] == 13)
                {
                    Count++;
                }

            CCATotal = 0;
            decimal CCADaysInPeriodBalanceRemainingCalc = 0;



            // These accumulators are built only from class 13 rows and are read by the later
            // passes.
            decimal MinRecoupUnusedCCA = 0;
            decimal MaxTotalExcessCCA = 0;
            bool MinRecoupUnusedCCAComputed = false;
            bool AllClass13Elected = true;


            for (int i = ChangedCCAClass.GroupCount - 1; i >= 0; i--)
            {
                if (((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCAClass] == 13)
                {
                    // MaxTotalExcessCCA is total balance minus total entitlement. A negative value
                    // means the class 13 rows together are entitled to more than their combined
                    // balance.
                    MaxTotalExcessCCA += ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] -
                                ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCAEntitlement];
                    // MinRecoupUnusedCCA starts as the combined balance and is drawn down as rows
                    // are served in the pooled case.
                    MinRecoupUnusedCCA += ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear];
                    // A single class 13 row without the 100% base election makes AllClass13Elected
                    // false.
                    if (((TSingleGroup)ChangedCCAClass[i]).B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] != 1)
                    {
                        AllClass13Elected = false;
                    }
                }
            }

            // The sum of the amounts by which rows' base exceeds their balance. The excess pass
            // spreads this sum over the rows that have balance left.
            decimal ExcessCCARemaining = 0;
            for (int i = 0; i <= ChangedCCAClass.GroupCount - 1; i++)
            {
                TSingleGroup Class = ChangedCCAClass[i];
                if (Class[(int)IndT2CCAClass.CCAClass] == 13)
                {
                    // Only rows without the election get a base. Elected rows get 0 in the else
                    // branch.
                    if (Class.B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] == 0)
                    {
                        // A single row is capped at its balance and at MaximumCCA. A single
                        // row with a zero or negative balance gets 0.
                        if (Count == 1 && Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] > 0)
                            Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = MathUtil.CFindMinList(MathUtil.CFindPos(Class[(int)IndT2CCAClass.CCAEntitlement]), Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear], MaximumCCA);
                        else if (Count > 1)
                        {
                            // Pooled case. Example: balances 100 and 50 (pool 150), entitlements
                            // 120 and 80, MaximumCCA 1000. The first row gets min(120, 150, 1000)
                            // = 120, which leaves a pool of 30. The second row gets min(80, 30,
                            // 880) = 30.
                            if (MaxTotalExcessCCA < 0)
                            {
                                Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = MathUtil.CFindMinList(Class[(int)IndT2CCAClass.CCAEntitlement], MathUtil.CFindPos(MinRecoupUnusedCCA), MaximumCCA);
                                MinRecoupUnusedCCA = MathUtil.CFindPos(MinRecoupUnusedCCA - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]);
                            }
                            else
                            {
                                // When the combined balance covers the combined entitlement, each
                                // row is capped only by its positive entitlement and by the
                                // remaining MaximumCCA.
                                Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = MathUtil.CFindMin(MathUtil.CFindPos(Class[(int)IndT2CCAClass.CCAEntitlement]), MaximumCCA);
                            }
                        }
                        else
                            Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = 0;
                    }
                    else
                        Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = 0;
                    // The 125% amount is a quarter of the 100% base, capped by the room still left
                    // after this row's base. That base has not yet been subtracted from
                    // MaximumCCA. Example: base 400 and MaximumCCA 1000 give min(100, 600) = 100.
                    if (Class.B[(int)IndT2CCAClass.CCRPrescribedRateOfDepreciation125PctUCCBaseElection] == 1)
                        Class[(int)IndT2CCAClass.CCRPrescribedRateOfDepreciation125PctUCCBase] = MathUtil.CFindMin(MathUtil.CDollar(Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] * 0.25m), MathUtil.CFindPos(MaximumCCA - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]));
                    else
                        Class[(int)IndT2CCAClass.CCRPrescribedRateOfDepreciation125PctUCCBase] = 0;


                    // Only rows with a positive balance add to the returned total. A pooled row
                    // with a zero or negative balance can still receive a base and still consume
                    // room.
                    if (Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] > 0 && Class.B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] == 0)
                        CCATotal += Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase];

                    // The base is subtracted from the room only for rows without the election. The
                    // 125% amount is never subtracted here.
                    if (Class.B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] == 0)
                        MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]));

                    // Flags that at least one class 13 row's base exceeds its balance. The excess
                    // pass checks this flag.
                    if ((Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]) < 0)
                    {
                        MinRecoupUnusedCCAComputed = true;
                    }

                    // The net balance left after the base, summed over all class 13 rows. Its sign
                    // chooses the recapture and excess branches below.
                    CCADaysInPeriodBalanceRemainingCalc += (Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]);
                    ExcessCCARemaining += MathUtil.CFindPos(-(Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]));
                    
                    // Elected rows report their positive balance as the maximum deductible only
                    // when they are the single class 13 row or when every class 13 row is elected.
                    if (Class.B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] == 1 && (Count == 1 | AllClass13Elected))
                    {
                        Class[(int)IndT2CCAClass.CCRMaximumCCAcanBeDeducted125PctUCCBase] = MathUtil.CFindPos(Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear]);
                    }
                    else
                    {
                        Class[(int)IndT2CCAClass.CCRMaximumCCAcanBeDeducted125PctUCCBase] = 0;
                    }
                }
                else if (Class[(int)IndT2CCAClass.CCAClass] == 14)
                {
                    // Class 14 rows with a negative balance or with the election get a zero base.
                    if (Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] < 0 || Class.B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] == 1)
                    {
                        Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = 0;
                    }
                    else
                    {
                        // Days are computed from the year bounds and the two added dates. The
                        // dates are handled as numbers throughout.
                        decimal DaysInPeriod = (StrUtil.DaysInPeriod(StartOfYear, EndOfYear, Class[(int)IndT2CCAClass.DateAdded1], Class[(int)IndT2CCAClass.DateAdded2]));
                        decimal DaysInPeriodCount;
                        // Both dates must be positive to count days. Example: DateAdded1 = 100 and
                        // DateAdded2 = 464 give 464 - 100 + 1 = 365.
                        if (Class[(int)IndT2CCAClass.DateAdded1] > 0 && Class[(int)IndT2CCAClass.DateAdded2] > 0)
                        {
                            DaysInPeriodCount = (MathUtil.CFindPos(Class[(int)IndT2CCAClass.DateAdded2] - Class[(int)IndT2CCAClass.DateAdded1] + 1));
                        }
                        else
                        {
                            DaysInPeriodCount = 0;
                        }
                        // Bit 1 of the balance column's RF value must be clear. When it is set,
                        // the base column keeps whatever value it already had.
                        if (Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] >= 0 && Class.B[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBaseElection] == 0 && ((int)Class.RF[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] & 1) != 1)
                        {
                            // The summed additions columns times DaysInPeriod go to CSDDollar with
                            // the day count. The result is capped by the remaining room and by the
                            // balance, and it does not enter the returned total.
                            Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] = MathUtil.CFindMinList(MathUtil.CSDDollar((Class.NCSum((int)IndT2CCAClass.AcquisitionDuringTax, (int)IndT2CCAClass.NetAmountOfAdditions) * DaysInPeriod), DaysInPeriodCount), MaximumCCA, Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear]);
                            MaximumCCA = MathUtil.CFindPos(MaximumCCA - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]);
                        }
                    }
                }
            }
            // PositiveLimit is the combined shortfall when the net class 13 balance is negative,
            // and 0 otherwise.
            decimal PositiveLimit = MathUtil.CFindPos(-CCADaysInPeriodBalanceRemainingCalc);
            for (int i = 0; i <= ChangedCCAClass.GroupCount - 1; i++)
            {
                TSingleGroup Class = ChangedCCAClass[i];
                if (Class[(int)IndT2CCAClass.CCAClass] == 13)
                {
                    // With several rows, recapture is spread from PositiveLimit only when the net
                    // is negative. With a single row, recapture is just that row's negative
                    // balance turned positive.
                    if (Count > 1)
                    {
                        if (CCADaysInPeriodBalanceRemainingCalc >= 0)
                        {
                            Class[(int)IndT2CCAClass.CCRRecapture100PctUCCBase] = 0;
                        }
                        else
                        {
                            // Example: remaining balances of -80 and +30 give a net of -50 and a
                            // PositiveLimit of 50. The first row gets min(80, 50) = 50, which
                            // leaves 0. The second row gets min(0, 0) = 0.
                            Class[(int)IndT2CCAClass.CCRRecapture100PctUCCBase] = MathUtil.CFindMin(MathUtil.CFindPos(-(Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - Class[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase])), PositiveLimit);
                            PositiveLimit -= Class[(int)IndT2CCAClass.CCRRecapture100PctUCCBase];
                        }
                    }
                    else
                        Class[(int)IndT2CCAClass.CCRRecapture100PctUCCBase] = MathUtil.CFindPos(-Class[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear]);
                }
            }

            // Sets the excess CCA for every row. Rows outside class 13, and a sole class 13 row,
            // get 0.
            for (int i = 0; i <= ChangedCCAClass.GroupCount - 1; i++)
            {
                if (((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCAClass] == 13)
                {
                    if (Count == 1)
                    {
                        ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear] = 0;
                    }
                    else
                    {
                        // With a non-negative net and some overshoot, overdrawn rows report their
                        // overshoot as a positive amount. Rows with balance left report a negative
                        // amount that absorbs that overshoot. Example: remaining amounts -40 and
                        // +100 give 40 and -min(100, 40) = -40. With a negative net, each row gets
                        // -(remaining + recapture). Example: -80 and +30 with recaptures 50 and 0
                        // give 30 and -30.
                        if (MinRecoupUnusedCCAComputed && CCADaysInPeriodBalanceRemainingCalc >= 0)
                        {
                            if (((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] < 0)
                            {
                                ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear] = -(((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase]);
                            }
                            else
                            {
                                ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear] = -MathUtil.CFindMin(((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase], ExcessCCARemaining);
                                // Adding the negative excess shrinks the overshoot still to be
                                // absorbed. Later rows therefore take only what is left.
                                ExcessCCARemaining += ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear];
                            }
                        }
                        else if (CCADaysInPeriodBalanceRemainingCalc < 0)
                        {
                            ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear] = -(((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.OpeningBalanceAtEndOfYear] - ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRRegularRateOfDepreciation100PctUCCBase] + ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRRecapture100PctUCCBase]);
                        }
                        else
                        {
                            ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear] = 0;
                        }
                    }
                }
                else
                {
                    ((TSingleGroup)ChangedCCAClass[i]).R[(int)IndT2CCAClass.CCRExcessCapitalCostAllowanceForYear] = 0;
                }
            }

            // Only class 13 bases for rows with a positive balance and without the election make
            // up the return value.
            return CCATotal;
        }

 
        #endregion

    }
}
