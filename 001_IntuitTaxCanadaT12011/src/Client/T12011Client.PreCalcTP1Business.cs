/*
 * Prepares and computes capital cost data for a primary return and an optional spouse return, both
 * of type T12011Client. PreCalcTP1Business runs only when either return's TP1Calc.B[2] is
 * positive. For each copy index of T2125, T2042, T2121 and T776 it shares or links owner tables,
 * picks which return drives the asset-list precalculation, and links class rows to a summary
 * table; for T1164 copies it builds capital-gains links. CalcTP1Business_CalcTP1AutoCCA and
 * CalcTP1Business_CalcTP1Class13 each add up claimed amounts while drawing down a MaximumCCA
 * passed by ref, so sequential calls sharing one variable see only what earlier calls left.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Base;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
        /// <summary>
        /// T1Spouse may be null, and every spouse access is guarded. The spouse's collections are
        /// indexed with the client's CopyCount, so the spouse must hold at least as many copies of
        /// each kind as the client.
        /// </summary>
        public static void PreCalcTP1Business(T12011Client T1Client, T12011Client T1Spouse)
        {
            // If neither return has a positive B[2], the method returns without touching any
            // table.
            if (T1Client.TP1Calc.B[2] > 0 || (T1Spouse != null && T1Spouse.TP1Calc.B[2] > 0))
            {
                // Per copy the order is fixed: owners are shared first, then the asset lists are
                // precalculated, then class rows are linked to the summary table. The owner tables
                // are passed into the asset-list call, so sharing has to run before it.
                for (int I = 0; I <= T1Client.T2125.CopyCount - 1; I++)
                {
                    T1TaxUtil.ShareBusinessOwners(T1Client.T2125Owners[I], T1Client.TP_80Owners[I]);
                    if (T1Spouse != null) 
                    {
                        T1TaxUtil.ShareBusinessOwners(T1Spouse.T2125Owners[I], T1Spouse.TP_80Owners[I]);
                    }

                    // The spouse drives when its first owner row reads 100 at position 0, when bit
                    // 64 of its CombinationChanges(I) is set, or when its B[3] is positive. In
                    // that case the spouse's groups come first and the client's groups are passed
                    // as the partner set. For example, a spouse owner value of 100 picks this path
                    // even if the client's B[3] is positive.
                    if (T1Spouse != null && (T1Spouse.T2125Owners[I][0].PeekR(0) == 100 
                        || (T1Spouse.T2125.CombinationChanges(I) & 64) != 0 
                        || T1Spouse.T2125[I].B[3] > 0)) 
                    {
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T2125CCAClass[I], T1Spouse.T2125CCAAsset[I], 
                            T1Spouse.TP_80AssetList[I], T1Spouse.T2125AssetList[I], T1Spouse.TP_80Owners[I], T1Spouse.T2125Owners[I], 
                            T1Client, T1Client.T2125CCAClass[I], T1Client.T2125CCAAsset[I], T1Client.TP_80AssetList[I], 
                            T1Client.T2125AssetList[I], false);
                    } 
                    else 
                    {
                        // Otherwise the client drives, and the spouse's groups go in as the
                        // partner set when a spouse exists.
                        if (T1Spouse != null) 
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2125CCAClass[I], T1Client.T2125CCAAsset[I], 
                                T1Client.TP_80AssetList[I], T1Client.T2125AssetList[I], T1Client.TP_80Owners[I], T1Client.T2125Owners[I], 
                                T1Spouse, T1Spouse.T2125CCAClass[I], T1Spouse.T2125CCAAsset[I], T1Spouse.TP_80AssetList[I], 
                                T1Spouse.T2125AssetList[I], false);
                        } 
                        else 
                        {
                            // With no spouse, all five partner arguments are null.
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2125CCAClass[I], T1Client.T2125CCAAsset[I], 
                                T1Client.TP_80AssetList[I], T1Client.T2125AssetList[I], T1Client.TP_80Owners[I], T1Client.T2125Owners[I], 
                                null, null, null, null, null, false);
                        }
                    }

                    // Linking is done per return whichever one drove. The flag is that return's
                    // own B[2] > 0, so a return whose B[2] is zero is still linked, but with
                    // false.
                    PreCalcTP1Business_LinkTP1CCASummaryTables((T1Client.TP1Calc.B[2] > 0), T1Client.T2125CCAClass[I], T1Client.TP_80CCA[I]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables((T1Spouse.TP1Calc.B[2] > 0), T1Spouse.T2125CCAClass[I], T1Spouse.TP_80CCA[I]);
                    }
                }
                // Same driver choice as the T2125 loop. Here the owner tables are copied with
                // LinkAndCopyTables using column sets {0} and {0,1,2,3} and an empty third set,
                // instead of ShareBusinessOwners.
                for (int I = 0; I <= T1Client.T2042.CopyCount - 1; I++)
                {
                    T1TaxUtil.LinkAndCopyTables(T1Client.T2042Owners[I], T1Client.TP1FarmingOwners[I], new int[]{0}, new int[]{0, 1, 2, 3}, new int[0], false);
                    if (T1Spouse != null) 
                    {
                        T1TaxUtil.LinkAndCopyTables(T1Spouse.T2042Owners[I], T1Spouse.TP1FarmingOwners[I], new int[]{0}, new int[]{0, 1, 2, 3}, new int[0], false);
                    }

                    if (T1Spouse != null && (T1Spouse.T2042Owners[I][0].PeekR(0) == 100 || (T1Spouse.T2042.CombinationChanges(I) & 64) != 0 || T1Spouse.T2042[I].B[3] > 0))
                    {
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T2042CCAClass[I], T1Spouse.T2042CCAAsset[I], 
                            T1Spouse.TP1FarmingAssetList[I], T1Spouse.T2042AssetList[I], T1Spouse.TP1FarmingOwners[I], T1Spouse.T2042Owners[I], 
                            T1Client, T1Client.T2042CCAClass[I], T1Client.T2042CCAAsset[I], T1Client.TP1FarmingAssetList[I], 
                            T1Client.T2042AssetList[I], false);
                    } 
                    else 
                    {
                        if (T1Spouse != null) 
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2042CCAClass[I], T1Client.T2042CCAAsset[I], 
                                T1Client.TP1FarmingAssetList[I], T1Client.T2042AssetList[I], T1Client.TP1FarmingOwners[I], T1Client.T2042Owners[I], 
                                T1Spouse, T1Spouse.T2042CCAClass[I], T1Spouse.T2042CCAAsset[I], T1Spouse.TP1FarmingAssetList[I], 
                                T1Spouse.T2042AssetList[I], false);
                        } 
                        else 
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2042CCAClass[I], T1Client.T2042CCAAsset[I], 
                                T1Client.TP1FarmingAssetList[I], T1Client.T2042AssetList[I], T1Client.TP1FarmingOwners[I], T1Client.T2042Owners[I], 
                                null, null, null, null, null, false);
                        }
                    }

                    PreCalcTP1Business_LinkTP1CCASummaryTables((T1Client.TP1Calc.B[2] > 0), T1Client.T2042CCAClass[I], T1Client.TP1FarmingCCATable[I]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables((T1Spouse.TP1Calc.B[2] > 0), T1Spouse.T2042CCAClass[I], T1Spouse.TP1FarmingCCATable[I]);
                    }
                }
                // This loop has no driver choice. Each return links its own asset list, passed
                // twice, against its own capital tables, using its first owner row's value at
                // position 0 and the fixed arguments 0m, false and false.
                for (int I = 0; I <= T1Client.T1164.CopyCount - 1; I++)
                {
                    PreCalcTP1Business_TP1CreateCapGainsLinks(T1Client.T1164AssetList[I], T1Client.T1164AssetList[I], T1Client.T1164CCAAsset[I], T1Client.TP1CapitalRealEstateTable, 
                        T1Client.S3RealEstateTable, T1Client.TP1CapitalQFPTable, T1Client.S3QFPTable1, T1Client.TP1CapitalFishTable,
                        T1Client.T1164Owners[I][0].PeekR(0), 0m, false, false);
                    if (T1Spouse != null) 
                    {
                        PreCalcTP1Business_TP1CreateCapGainsLinks(T1Spouse.T1164AssetList[I], T1Spouse.T1164AssetList[I], T1Spouse.T1164CCAAsset[I], T1Spouse.TP1CapitalRealEstateTable, 
                            T1Spouse.S3RealEstateTable, T1Spouse.TP1CapitalQFPTable, T1Spouse.S3QFPTable1, T1Spouse.TP1CapitalFishTable,
                            T1Spouse.T1164Owners[I][0].PeekR(0), 0m, false, false);
                    }
                }
                // Same flow as the T2042 loop, except that every asset-list call here ends with
                // true.
                for (int I = 0; I <= T1Client.T2121.CopyCount - 1; I++)
                {
                    T1TaxUtil.LinkAndCopyTables(T1Client.T2121Owners[I], T1Client.TP1FishingOwners[I], new int[]{0}, new int[]{0, 1, 2, 3}, new int[0], false);
                    if (T1Spouse != null) 
                    {
                        T1TaxUtil.LinkAndCopyTables(T1Spouse.T2121Owners[I], T1Spouse.TP1FishingOwners[I], new int[]{0}, new int[]{0, 1, 2, 3}, new int[0], false);
                    }

                    if (T1Spouse != null && (T1Spouse.T2121Owners[I][0].PeekR(0) == 100 || (T1Spouse.T2121.CombinationChanges(I) & 64) != 0 || T1Spouse.T2121[I].B[3] > 0))
                    {
                        PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T2121CCAClass[I], T1Spouse.T2121CCAAsset[I], 
                            T1Spouse.TP1FishingAssetList[I], T1Spouse.T2121AssetList[I], T1Spouse.TP1FishingOwners[I], T1Spouse.T2121Owners[I], 
                            T1Client, T1Client.T2121CCAClass[I], T1Client.T2121CCAAsset[I], T1Client.TP1FishingAssetList[I], 
                            T1Client.T2121AssetList[I], true);
                    } 
                    else 
                    {
                        if (T1Spouse != null) 
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2121CCAClass[I], T1Client.T2121CCAAsset[I], 
                                T1Client.TP1FishingAssetList[I], T1Client.T2121AssetList[I], T1Client.TP1FishingOwners[I], T1Client.T2121Owners[I], 
                                T1Spouse, T1Spouse.T2121CCAClass[I], T1Spouse.T2121CCAAsset[I], T1Spouse.TP1FishingAssetList[I], 
                                T1Spouse.T2121AssetList[I], true);
                        } 
                        else 
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T2121CCAClass[I], T1Client.T2121CCAAsset[I], 
                                T1Client.TP1FishingAssetList[I], T1Client.T2121AssetList[I], T1Client.TP1FishingOwners[I], T1Client.T2121Owners[I], 
                                null, null, null, null, null, true);
                        }
                    }

                    PreCalcTP1Business_LinkTP1CCASummaryTables((T1Client.TP1Calc.B[2] > 0), T1Client.T2121CCAClass[I], T1Client.TP1FishingCCATable[I]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables((T1Spouse.TP1Calc.B[2] > 0), T1Spouse.T2121CCAClass[I], T1Spouse.TP1FishingCCATable[I]);
                    }
                    // This runs only when the client's B[2] is positive and a spouse exists. The
                    // pair of SetDebug calls, false then true, repeats once per group in the
                    // client's fishing asset list for this copy and is skipped when that list is
                    // empty.
                    if (T1Client.TP1Calc.B[2] > 0 && T1Spouse != null)
                    {
                        for (int I2 = 0; I2 <= T1Client.TP1FishingAssetList[I].GroupCount - 1; I2++)
                        {
                            SetDebug(T1Client, T1Spouse, false);
                            SetDebug(T1Client, T1Spouse, true);
                        }
                    }
                }
                // Same driver test as the other loops. When the driving return's B[3] equals
                // exactly 1, each return is precalculated alone, with null partners and a trailing
                // true, instead of as a pair.
                for (int I = 0; I <= T1Client.T776.CopyCount - 1; I++)
                {
                    T1TaxUtil.LinkAndCopyTables(T1Client.T776Owners[I], T1Client.TP128Owners[I], new int[]{0}, new int[]{0, 1, 2, 3}, new int[0], false);
                    if (T1Spouse != null) 
                    {
                        T1TaxUtil.LinkAndCopyTables(T1Spouse.T776Owners[I], T1Spouse.TP128Owners[I], new int[]{0}, new int[]{0, 1, 2, 3}, new int[0], false);
                    }

                    if (T1Spouse != null && (T1Spouse.T776Owners[I][0].PeekR(0) == 100 || (T1Spouse.T776.CombinationChanges(I) & 64) != 0 || T1Spouse.T776[I].B[3] > 0))
                    {
                        // The spouse is processed alone first and then the client alone, so the
                        // spouse's results exist before the client's call runs.
                        if (T1Spouse.T776[I].B[3] == 1)
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T776CCAClass[I], T1Spouse.T776CCAAsset[I], T1Spouse.TP128AssetList[I], T1Spouse.T776AssetList[I], T1Spouse.TP128Owners[I], T1Spouse.T776Owners[I], null, null, null, null, null, false, true);
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[I], T1Client.T776CCAAsset[I], T1Client.TP128AssetList[I], T1Client.T776AssetList[I], T1Client.TP128Owners[I], T1Client.T776Owners[I], null, null, null, null, null, false, true);
                        }
                        else
                        {
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T776CCAClass[I], T1Spouse.T776CCAAsset[I], T1Spouse.TP128AssetList[I], T1Spouse.T776AssetList[I], T1Spouse.TP128Owners[I], T1Spouse.T776Owners[I], T1Client, T1Client.T776CCAClass[I], T1Client.T776CCAAsset[I], T1Client.TP128AssetList[I], T1Client.T776AssetList[I], false);
                        }
                    } 
                    else 
                    {
                        if (T1Spouse != null) 
                        {
                            // The client leads here, so the order is the reverse of the
                            // spouse-driven case: client alone, then spouse alone.
                            if (T1Client.T776[I].B[3] == 1)
                            {
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[I], T1Client.T776CCAAsset[I], T1Client.TP128AssetList[I], T1Client.T776AssetList[I], T1Client.TP128Owners[I], T1Client.T776Owners[I], null, null, null, null, null, false, true);
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Spouse, T1Spouse.T776CCAClass[I], T1Spouse.T776CCAAsset[I], T1Spouse.TP128AssetList[I], T1Spouse.T776AssetList[I], T1Spouse.TP128Owners[I], T1Spouse.T776Owners[I], null, null, null, null, null, false, true);
                            }
                            else
                            {
                                PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[I], T1Client.T776CCAAsset[I], T1Client.TP128AssetList[I], T1Client.T776AssetList[I], T1Client.TP128Owners[I], T1Client.T776Owners[I], T1Spouse, T1Spouse.T776CCAClass[I], T1Spouse.T776CCAAsset[I], T1Spouse.TP128AssetList[I], T1Spouse.T776AssetList[I], false);
                            }
                        } 
                        else 
                        {
                            // With a single return, the B[3] == 1 test result is passed straight
                            // through as the last argument.
                            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, T1Client, T1Client.T776CCAClass[I], T1Client.T776CCAAsset[I], T1Client.TP128AssetList[I], T1Client.T776AssetList[I], T1Client.TP128Owners[I], T1Client.T776Owners[I], null, null, null, null, null, false, T1Client.T776[I].B[3] == 1);
                        }
                    }

                    // Summary linking for T776 copies follows the same per-return rule as the
                    // other loops.
                    PreCalcTP1Business_LinkTP1CCASummaryTables((T1Client.TP1Calc.B[2] > 0), T1Client.T776CCAClass[I], T1Client.TP128CCATable[I]);
                    if (T1Spouse != null)
                    {
                        PreCalcTP1Business_LinkTP1CCASummaryTables((T1Spouse.TP1Calc.B[2] > 0), T1Spouse.T776CCAClass[I], T1Spouse.TP128CCATable[I]);
                    }
                }
            }
        }
        /// <summary>
        /// Adds up position 9 over rows of CCATable typed 10 or 10.1 that are not linked to any
        /// CCAClass row, and draws each amount down from MaximumCCA in row order. Spouse2Values
        /// writes each row's amount into both the row and the ucCCATable row at the same index, so
        /// ucCCATable, when given, needs at least as many rows as CCATable.
        /// </summary>
        public static decimal CalcTP1Business_CalcTP1AutoCCA(TExpandingGroup CCAClass, TExpandingGroup CCATable, TExpandingGroup ucCCAClass, TExpandingGroup ucCCATable, double ProRate, ref decimal MaximumCCA)
        {
            decimal Result = 0m;
            {
                var Table = CCATable;
                for (int j = 0; j <= Table.GroupCount - 1; j++)
                {
                    TSingleGroup A = Table[j];
                    // Only rows whose position 0 reads 10 or 10.1 are computed; all other rows
                    // keep their existing values.
                    if (A.PeekR(0) == 10 || A.PeekR(0) == 10.1m)
                    {
                        // Rows already linked to a row of CCAClass are skipped and contribute
                        // nothing to Result or to the drawdown.
                        if (A.FindLinkSingle(CCAClass) == null)
                        {
                            TSingleGroup uA;
                            if (ucCCATable != null)
                            {
                                uA = ucCCATable[j];
                            } 
                            else 
                            {
                                uA = null;
                            }
                            // A row is treated as normal when it is type 10.1 or its B[0] is zero.
                            bool NormalCCA = (A[0] == 10.1m) || (A.B[0] == 0);
                            // For example, with A[1] = 5,000 and MaximumCCA = 3,000, a 10.1 row
                            // gets 3,000 at position 9. A type 10 row with nonzero B[0], or with
                            // A[1] not positive, gets 0 instead.
                            if (A[0] == 10.1m || (A.B[0] == 0 && A[1] > 0))
                            {
                                StructUtil.Spouse2Values(A, uA, 9, MathUtil.CFindMin(A[1], MaximumCCA));
                            } 
                            else 
                            {
                                StructUtil.Spouse2Values(A, uA, 9, 0m);
                            }
                            // Normal rows count only when positive, while 10.1 rows are added to
                            // Result whatever their sign.
                            if ((A[9] > 0m) & NormalCCA || A[0] == 10.1m)
                            {
                                Result += A[9];
                            }
                            if (NormalCCA || A.B[0] == 0)
                            {
                                // The limit drops by the positive part of the amount and never
                                // goes below zero. Continuing the example, 3,000 - 3,000 leaves 0,
                                // so every later row is limited to 0.
                                MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(A[9]));
                            }
                        }
                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// Works in four passes over ChangedCCAClass. The first tallies the class 13 rows. The
        /// second sets the claims at positions 33, 34 and 36, and also sets 33 for class 14 rows.
        /// The third spreads any net shortfall into position 35, and the fourth sets position 64.
        /// Result holds class 13 claims only, even though class 14 claims also reduce MaximumCCA.
        /// </summary>
        public static decimal CalcTP1Business_CalcTP1Class13(TExpandingGroup ChangedCCAClass, TExpandingGroup UnChangedCCAClass, decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA)
        {
            decimal Result = 0m;
            int Class13Count = 0;
            decimal NetTotal = 0m;
            decimal NegativeTotal = 0m;
            decimal Remaining;
            bool HasNegative = false;
            decimal Balance = 0m;
            decimal Total = 0m;
            bool AllExcluded = true;

            // The first pass gathers the figures the second pass needs: Balance is the sum of
            // position 29 minus position 62, Total is the sum of position 29, plus the row count.
            // AllExcluded stays true only if every class 13 row has B[6] == 1. Because these are
            // plain sums, the reverse loop order does not change them.
            for (int I = ChangedCCAClass.GroupCount - 1; I >= 0; I--)
            {
                TSingleGroup A = ChangedCCAClass[I];
                if (A.R[20] == 13)
                {
                    Balance = Balance + A.R[29] - A.R[62];
                    Total += A.R[29];
                    Class13Count++;
                    if (A.B[6] != 1)
                    {
                        AllExcluded = false;
                    }
                }
            }

            // The second pass must run forward in row order, because Total and MaximumCCA are used
            // up as each row claims, so earlier rows are served first.
            for (int I = 0; I <= ChangedCCAClass.GroupCount - 1; I++)
            {
                TSingleGroup A = ChangedCCAClass[I];
                if (A[20] == 13)
                {
                    if (A.B[6] == 0)
                    {
                        // A lone class 13 row claims at most its own addition amount A[29] and
                        // MaximumCCA, and nothing if that amount is zero or negative.
                        if (Class13Count == 1 && A[29] > 0)
                        {
                            // For example, with A[62] = 800, A[29] = 500 and MaximumCCA = 1,000,
                            // the claim is 500.
                            A[33] = MathUtil.CFindMinList(new decimal[] { MathUtil.CFindPos(A[62]), A[29], MaximumCCA });
                        }
                        else if (Class13Count > 1)
                        {
                            // When Balance is negative, the rows share the remaining Total. For
                            // example, with Total = 1,000 and rows of 700 and 600 at position 62,
                            // the claims are 700 and then 300, so the class never claims more than
                            // Total.
                            if (Balance < 0)
                            {
                                A[33] = MathUtil.CFindMinList(new decimal[] { A[62], MathUtil.CFindPos(Total), MaximumCCA });
                                Total = MathUtil.CFindPos(Total - A[33]);
                            }
                            else
                            {
                                // When Balance is not negative, each row claims its own positive
                                // position 62, limited only by MaximumCCA.
                                A[33] = MathUtil.CFindMin(MathUtil.CFindPos(A[62]), MaximumCCA);
                            }
                        }
                        else
                        {
                            // A lone class 13 row whose position 29 is zero or negative claims
                            // nothing.
                            A[33] = 0m;
                        }
                    }
                    else
                    {
                        // Rows whose B[6] is nonzero claim nothing.
                        A[33] = 0m;
                    }
                    if (A.B[7] == 1)
                    {
                        // For example, with a claim of 400 and MaximumCCA = 1,000, this is the
                        // lesser of 100 and 600, which is 100. MaximumCCA is not reduced by this
                        // amount.
                        A[34] = MathUtil.CFindMin(MathUtil.CDollar(A[33] * 0.25m), MathUtil.CFindPos(MaximumCCA - A[33]));
                    }
                    else
                    {
                        A[34] = 0m;
                    }
                    // MaximumCCA drops for every row with B[6] == 0, but Result adds only those
                    // rows whose position 29 is also positive.
                    if (A[29] > 0 && A.B[6] == 0)
                    {
                        Result += A[33];
                    }
                    if (A.B[6] == 0)
                    {
                        MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(A[33]));
                    }
                    // A row claiming more than its position 29 marks a shortfall. For example, 500
                    // at position 29 and a claim of 700 adds -200 to NetTotal and 200 to
                    // NegativeTotal.
                    if (A[29] - A[33] < 0)
                    {
                        HasNegative = true;
                    }
                    NetTotal += A[29] - A[33];
                    NegativeTotal += MathUtil.CFindPos(-(A[29] - A[33]));
                    // Position 36 carries the positive part of position 29 only for an excluded
                    // row that is either the only class 13 row or one of a class whose rows are
                    // all excluded.
                    if (A.B[6] == 1 && (Class13Count == 1 || AllExcluded))
                    {
                        A[36] = MathUtil.CFindPos(A[29]);
                    }
                    else
                    {
                        A[36] = 0m;
                    }
                }
                else if (A[20] == 14)
                {
                    // Class 14 rows with a negative position 29 or with B[6] == 1 claim nothing.
                    if (A[29] < 0 || A.B[6] == 1)
                    {
                        A[33] = 0m;
                    }
                    else
                    {
                        // PeriodDays is the inclusive span from position 18 to position 19, and it
                        // is zero when either bound is zero.
                        decimal Days = StrUtil.DaysInPeriod(StartOfYear, EndOfYear, A[18], A[19]);
                        decimal PeriodDays;
                        if (A[18] > 0 && A[19] > 0)
                        {
                            PeriodDays = MathUtil.CFindPos(A[19] - A[18] + 1);
                        }
                        else
                        {
                            PeriodDays = 0m;
                        }
                        // When bit 1 of RF[29] is set, position 33 is not written and keeps its
                        // earlier value. Otherwise the claim is the smallest of the day-scaled sum
                        // of positions 60 and 27, MaximumCCA, and position 29, and it is drawn
                        // from MaximumCCA.
                        if (A[29] >= 0 && A.B[6] == 0 && ((int)A.RF[29] & 1) != 1)
                        {
                            A[33] = MathUtil.CFindMinList(new decimal[] { MathUtil.CSDDollar(A.NCSum(new int[] { 60, 27 }) * Days, PeriodDays), MaximumCCA, A[29] });
                            MaximumCCA = MathUtil.CFindPos(MaximumCCA - A[33]);
                        }
                    }
                }
            }

            // Remaining is how far the class 13 net total fell below zero, or zero if it did not.
            Remaining = MathUtil.CFindPos(-NetTotal);
            for (int I = 0; I <= ChangedCCAClass.GroupCount - 1; I++)
            {
                TSingleGroup A = ChangedCCAClass[I];
                if (A[20] == 13)
                {
                    // With several rows and a negative NetTotal, each row's shortfall is covered
                    // in order until Remaining runs out. For example, with NetTotal = -300 and
                    // shortfalls of 200 and 250, the rows get 200 and then 100.
                    if (Class13Count > 1)
                    {
                        if (NetTotal >= 0)
                        {
                            A[35] = 0m;
                        }
                        else
                        {
                            A[35] = MathUtil.CFindMin(MathUtil.CFindPos(-(A[29] - A[33])), Remaining);
                            Remaining -= A[35];
                        }
                    }
                    else
                    {
                        // A lone row uses the negative part of its own position 29, not its net
                        // after the claim.
                        A[35] = MathUtil.CFindPos(-A[29]);
                    }
                }
            }

            for (int I = 0; I <= ChangedCCAClass.GroupCount - 1; I++)
            {
                TSingleGroup A = ChangedCCAClass[I];
                if (A.R[20] == 13)
                {
                    if (Class13Count == 1)
                    {
                        A.R[64] = 0m;
                    }
                    else if (HasNegative && NetTotal >= 0)
                    {
                        if (A.R[29] - A.R[33] < 0)
                        {
                            A.R[64] = -(A.R[29] - A.R[33]);
                        }
                        else
                        {
                            A.R[64] = -MathUtil.CFindMin(A.R[29] - A.R[33], NegativeTotal);
                            NegativeTotal += A.R[64];
                        }
                    }
                    else if (NetTotal < 0)
                    {
                        // When NetTotal is negative, position 64 is minus the row's net plus the
                        // shortfall covered for it in the third pass.
                        A.R[64] = -(A.R[29] - A.R[33] + A.R[35]);
                    }
                    else
                    {
                        A.R[64] = 0m;
                    }
                }
                else
                {
                    // Rows other than class 13 are cleared at position 64 on every call.
                    A.R[64] = 0m;
                }
            }
            return Result;
        }
    }
}
