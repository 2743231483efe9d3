/*
 * Prepares the capital-cost tables of one business-form copy before calculation runs. A PreCalc
 * entry point for T2125, T2121 or T2042 decides whether the client or the spouse is the Changed
 * side. It gathers that side's asset, asset-list, class and summary tables, plus the other side's
 * matching tables when a spouse is given, and derives ownership percents and a proration fraction.
 * PreCalcBusiness_PreCCA then sets sync flags, sizes and copies the UnChanged tables to match, and
 * runs a fixed series of asset and class steps. Finally it rebuilds each asset list, refreshes
 * capital-gains links and links classes to the summary table, doing each of these once per side.
 */
using ProFileTL;
using ProFileTL.Group;
using ProFileTL.Field;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Misc;

using TBLUtil = Intuit.Tax.ProfileSupport.Util.TableUtil;
using TMATHUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;



namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client
    {
        // Begin T1013Algorithm BATCH Code

        public static void PreCalcBusiness_PreCCA_LinkAssetList(
            T12011Client T1Client,
            TExpandingGroup CCAClassTable, TExpandingGroup CCAAssetTable, TExpandingGroup AssetListTable,
            TExpandingGroup ucCCAClassTable, TExpandingGroup ucCCAAssetTable, TExpandingGroup ucAssetListTable)
        {
            // Rebuilds AssetListTable so that each class has one base row, marked by B[0] = 1,
            // with the rows of that class's assets placed just before it. It then refills every
            // remaining row from the class or asset it is linked to. It relies on assets already
            // being linked to their class rows.
            int I, I_ = CCAClassTable.GroupCount - 1;
            int J, J_;
            int K, K_;
            int L, M;
            int N;

            TSingleGroup CCAClass;
            TSingleGroup CCAClassComp;
            TSingleGroup CCAAsset;
            TSingleGroup Base;

            // Scans every asset for every class, so the work grows with classes times assets;
            // Found records whether the class had any asset at all.
            for (I = 0; I <= I_; I++)
            {
                CCAClass = CCAClassTable[I];
                bool Found = false;
                J_ = CCAAssetTable.GroupCount - 1;
                for (J = 0; J <= J_; J++)
                {
                    CCAAsset = CCAAssetTable[J];
                    // An asset with no class link is skipped here and gets no base row handling.
                    CCAClassComp = (TSingleGroup)CCAAsset.FindLinkSingle(CCAClassTable);
                    if (CCAClassComp is not null)
                    {
                        if (CCAClassComp.SlipNo == CCAClass.SlipNo)
                        {
                            Found = true;
                            // The base row is found through the class's own link and created only
                            // on first need, so several assets of one class share one base row.
                            Base = (TSingleGroup)CCAClass.FindLinkSingle(AssetListTable);
                            if (Base is null)
                            {
                                Base = T1TaxUtil.CreateLink(CCAClass, AssetListTable);
                                Base.B[0] = 1;
                            }    // Line 300
                            // Walks back from the row just above the base to the nearest earlier
                            // row with B[0] = 1, which is the previous class's base. If none is
                            // found, PreviousBase stays 0.
                            int PreviousBase = 0;
                            K = Base.SlipNo - 1;
                            while (K >= 0)
                            {
                                if (AssetListTable[K].PeekB(0) == 1)
                                {
                                    PreviousBase = K;
                                    break;
                                }
                                K--;
                            }    // Line 320
                            TSingleGroup AssetList = (TSingleGroup)CCAAsset.FindLinkSingle(AssetListTable);
                            if (AssetList is null)
                            {
                                // A new asset row is inserted at the base row's slot index;
                                // IFindMax keeps that index from going below 0.
                                N = TMATHUtil.IFindMax(0, Base.SlipNo + 0);
                                AssetListTable.InsertGroup(N);
                                AssetList = AssetListTable[N];
                                AssetList.AddLink(CCAAsset);
                            }
                            else
                            {
                                // An existing row that lies before the previous base is bubbled
                                // forward by pairwise swaps until it sits just above this base.
                                // For example, with the base at 5, PreviousBase 3 and the row at
                                // 1, the swaps are (1,2), (2,3), (3,4), and the row ends at 4. A
                                // row that already lies between PreviousBase and the base is left
                                // where it is.
                                if (AssetList.SlipNo < PreviousBase)
                                {
                                    var First = AssetList.SlipNo;
                                    var Last = Base.SlipNo - 2;
                                    for (L = First; L <= Last; L++)
                                    {
                                        AssetListTable.ExchangeSlips(L, L + 1);
                                    }    // Line 350
                                }
                                else if (AssetList.SlipNo > Base.SlipNo)
                                {
                                    // A row below the base is swapped back one slot at a time
                                    // until it takes the base's slot, which pushes the base down
                                    // one. For example, with the base at 2 and the row at 6, the
                                    // swaps are (6,5), (5,4), (4,3), (3,2): the row ends at 2 and
                                    // the base moves to 3.
                                    var First = AssetList.SlipNo;
                                    var Last = Base.SlipNo + 1;
                                    for (M = First; M >= Last; M--)
                                    {
                                        AssetListTable.ExchangeSlips(M, M - 1);
                                    }    // Line 370
                                }
                            }
                        }    // Line 230
                    }
                }    // Line 190
                // A class with no assets loses its link to its base row, so the row is no longer
                // tied to any class when the unlinked-row cleanup below runs.
                if (!Found)
                {
                    Base = (TSingleGroup)CCAClass.FindLinkSingle(AssetListTable);
                    if (Base is not null)
                        Base.RemoveLink(CCAClass);
                }    // Line 240
            }    // Line 200
            // This cleanup runs after all links are settled, so the refill loop below only visits
            // rows still linked to an asset or a class.
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAssetTable, CCAClassTable }, AssetListTable);
            int J__ = AssetListTable.GroupCount - 1;
            // Each row is filled from its class if it has one, and otherwise from its asset. A row
            // with neither link is left untouched.
            for (J = 0; J <= J__; J++)
            {
                Base = AssetListTable[J];
                CCAClass = (TSingleGroup)Base.FindLinkSingle(CCAClassTable);
                if (CCAClass is not null)
                {
                    Base.AndOrRFList([3, 4, 5, 7], ~(FieldFlags)0, (FieldFlags)2);
                    Base.AndOrRFList([1, 2, 6], ~(FieldFlags)3, (FieldFlags)4);
                    Base.AndOrSF(0, ~(FieldFlags)3, (FieldFlags)4);
                    Base.AndOrBFList([1, 2], ~(FieldFlags)3, (FieldFlags)4);
                    // A base row shows the total resource text, indented by the leading spaces,
                    // and takes its first amount from the class row's field 0.
                    Base.S[0] = "                                               " + T1Client.ResourceStrings[T12011Main.mstAssetListTotal];
                    Base[1] = CCAClass.PeekR(0);
                    Base.B[1] = 2;
                    Base.B[2] = 2;
                    // The continue stops a class row from also being filled by the asset branch
                    // below.
                    continue;
                }    // Line 450
                CCAAsset = (TSingleGroup)Base.FindLinkSingle(CCAAssetTable);
                if (CCAAsset is not null)
                {
                    Base.AndOrRFList([2, 3, 5, 6], ~(FieldFlags)0, (FieldFlags)2);
                    Base.AndOrSF(0, ~(FieldFlags)0, (FieldFlags)2);
                    Base.AndOrRFList([1, 7], ~(FieldFlags)0, (FieldFlags)4);
                    Base.AndOrRF(4, ~(FieldFlags)7, 0);
                    // An asset row copies the asset's name and its field 5 amount.
                    Base[1] = CCAAsset[5];
                    Base.S[0] = CCAAsset.S[0];
                    // Field 2 takes asset field 17, or falls back to field 18 when field 17 is
                    // exactly zero.
                    if (CCAAsset[17] == decimal.Zero)
                        Base[2] = CCAAsset[18];
                    else
                        Base[2] = CCAAsset[17];
                    // Field 3 is the NCSum of asset fields 8 through 15.
                    Base[3] = CCAAsset.NCSum(8, 15);
                    Base[5] = CCAAsset[11];
                    Base[6] = CCAAsset[16];
                }    // Line 510
            }
        }
        // End T12011Client.PreCalcBusiness_PreCCA_LinkAssetList Function


        public static void PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(
            TExpandingGroup Group, TSingleGroup Asset)
        {
            // Removes the asset's link to Group only if one exists, so it does nothing for an
            // asset with no such link.
            if (Asset.FindLinkSingle(Group) is not null)
            {
                Asset.RemoveLink(Group); // Line 130
            }
        }
        // End T12011Client.PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink Function


        public static void PreCalcBusiness_PreCCA_CreateCapGainsLinks(
            TExpandingGroup AssetTable, TExpandingGroup RealEstateTable, TExpandingGroup QualifiedFarmPropertyTable,
            decimal Percent, decimal ucPercent, bool Coupled)
        {
            int I;
            int I_ = AssetTable.GroupCount - 1;
            // Walks every row of the table passed in; from PreCalcBusiness_PreCCA this is the
            // asset list, so base rows are visited too.
            for (I = 0; I <= I_; I++)
            {
                TSingleGroup Asset = AssetTable[I];
                // A capital-gains link is kept only for a row without the diSuper flag whose field
                // 5 is greater than field 6, and only when Percent is above zero. Every other row
                // loses both links. For example, an UnChanged side with ucPercent 0 has all its
                // links cleared.
                if (((SFs)Asset.SF[0] & SFs.diSuper) != SFs.diSuper && Asset[5] > Asset[6] && Percent > decimal.Zero)
                {
                    // Line 230
                    TSingleGroup Link;
                    // When B[2] is 0 the row links to the real-estate table, otherwise to the
                    // other table. The link to the table not chosen is cleared first, so a row
                    // never keeps links to both.
                    if (Asset.PeekB(2) == 0L)
                    {
                        PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(QualifiedFarmPropertyTable, Asset);
                        Link = T1TaxUtil.CreateLink(Asset, RealEstateTable);
                    }    // Line 240
                    else
                    {
                        PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(RealEstateTable, Asset);
                        Link = T1TaxUtil.CreateLink(Asset, QualifiedFarmPropertyTable);
                    }    // Line 250
                    if (Link != null)
                    {
                        Link.S[1] = Asset.S[0];
                        // Field 1 takes the year of the date held in asset field 2, or 0 when no
                        // date is entered.
                        if (Asset[2] != decimal.Zero)
                        {
                            ushort Temp;
                            TDateTime DateTypeTemp = (TDateTime)Asset[2];
                            Temp = (ushort)DateTypeTemp.Date.Year;
                            Link[1] = Temp;

                        }    // Line 270
                        else
                            Link[1] = decimal.Zero;
                        // Both amounts are scaled by the owner's share. For example, 200000 at
                        // Percent 50 gives 200000 * 50 / 100 = 100000, which is then passed
                        // through CDollar.
                        Link[2] = TMATHUtil.CDollar(Asset[5] * Percent / 100M);
                        Link[3] = TMATHUtil.CDollar(Asset[6] * Percent / 100M);
                        Link.AndOrRF(4, ~(FieldFlags)3, 0);
                    }
                }
                else
                {
                    // Rows that fail the test lose any link to either table, so links left from an
                    // earlier run are dropped.
                    PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(RealEstateTable, Asset); // Line 290
                    PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(QualifiedFarmPropertyTable, Asset); // Line 300
                }
            }
        }
        // End T12011Client.PreCalcBusiness_PreCCA_CreateCapGainsLinks Function


        public static void PreCalcBusiness_PreCCA_LinkCCASummaryTables(
            TExpandingGroup CCAClassTable, TExpandingGroup CCASummaryTable)
        {
            int I;
            int I_ = CCAClassTable.GroupCount - 1;
            // Every class row except one whose field 0 equals 90 is linked to a summary row by
            // CreateLink.
            for (I = 0; I <= I_; I++)
            {
                TSingleGroup CCAClass = CCAClassTable[I];
                if (CCAClass[0] != 90.0M)
                {
                    T1TaxUtil.CreateLink(CCAClass, CCASummaryTable);
                }    // Line 160
                else
                {
                    // For a class 90 row, any summary row it is already linked to has all its
                    // links removed rather than being deleted here.
                    TSingleGroup Link = (TSingleGroup)CCAClass.FindLinkSingle(CCASummaryTable);
                    if (Link is not null)
                        Link.RemoveAllLinks();
                }    // Line 170
            }
        }
        // End T12011Client.PreCalcBusiness_PreCCA_LinkCCASummaryTables Function

        public static void PreCalcBusiness_PreCCA(
                T12011Client T1Client, T12011Client Changed, decimal Percent,
                TExpandingGroup AssetTable,
                TExpandingGroup AssetListTable, TExpandingGroup CCATable, TExpandingGroup CCALink,
                TExpandingGroup ITCTable, TExpandingGroup CCASummaryTable,
                T12011Client UnChanged, decimal ucPercent,
                TExpandingGroup ucAssetTable,
               TExpandingGroup ucAssetListTable,
               TExpandingGroup ucCCATable, TExpandingGroup ucCCALink,
               TExpandingGroup ucITCTable, TExpandingGroup ucCCASummaryTable,
               string BusinessName, double StartOfYear,
               double EndOfYear, double ProRate,
               T12011Client.TRentalType RentalType, byte T5013LinkedBusiness, bool Recurse)
        {
            // Partnership rentals set bit 2 in the SyncFlags of the class and asset tables, and
            // co-ownership clears it. Any other rental type, including rtNotRental from the
            // PreCalc entry points, leaves the flags as they are.
            switch (RentalType)
            {
                case TRentalType.rtPartnership:
                    CCATable.SyncFlags = CCATable.SyncFlags | 2;
                    AssetTable.SyncFlags = AssetTable.SyncFlags | 2;
                    if (UnChanged is not null)
                    {
                        ucCCATable.SyncFlags = ucCCATable.SyncFlags | 2;
                        ucAssetTable.SyncFlags = ucAssetTable.SyncFlags | 2;
                    }
                    break;
                case TRentalType.rtCoOwnership:
                    CCATable.SyncFlags = CCATable.SyncFlags & ~2;
                    AssetTable.SyncFlags = AssetTable.SyncFlags & ~2;
                    if (UnChanged is not null)
                    {
                        ucCCATable.SyncFlags = ucCCATable.SyncFlags & ~2;
                        ucAssetTable.SyncFlags = ucAssetTable.SyncFlags & ~2;
                    }
                    break;
            }
            // The UnChanged class table is sized to match before the copy, so each row has a
            // counterpart.
            if (ucCCATable is not null && ucCCATable.GroupCount != CCATable.GroupCount)
                ucCCATable.GroupCount = CCATable.GroupCount;
            // Debug is switched off around each copy into the UnChanged tables and back on
            // afterwards.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            if (ucCCATable is not null)
                StructUtil.Copy2ExpandingGroups(CCATable, ucCCATable, [0, 1, 6], [0], [1, 7]);
            // The asset table is copied only when the row counts differ. Equal counts leave the
            // UnChanged assets as they are.
            if (ucAssetTable is not null && ucAssetTable.GroupCount != AssetTable.GroupCount)
                T1TaxUtil.Copy2ExpandingGroupsAndFlags(AssetTable, ucAssetTable, [5], [], [0]);
            CalcDebug.SetDebug(Changed, UnChanged, true);
            if (ucAssetListTable is not null && ucAssetListTable.GroupCount != AssetListTable.GroupCount)
                ucAssetListTable.GroupCount = AssetListTable.GroupCount;
            // These steps run in a fixed order, each on both sides where it takes UnChanged
            // tables. LinkAssetsAndCCA comes last, before the class table is copied again.
            PreCalcBusiness_PreCCA_CheckForClass10(CCATable);
            PreCalcBusiness_PreCCA_CheckForSeparateClass(AssetTable, ucAssetTable, CCATable, ucCCATable);
            PreCalcBusiness_PreCCA_CreateAssetForUserInputClass13And14(Changed, UnChanged, AssetTable, ucAssetTable, CCATable, ucCCATable);
            PreCalcBusiness_PreCCA_ShareAssetAndAssetList(Changed, UnChanged, AssetTable, ucAssetTable, AssetListTable, ucAssetListTable);
            PreCalcBusiness_PreCCA_CalculateAssetTable(Changed, UnChanged, T1Client, AssetTable, ucAssetTable);
            PreCalcBusiness_PreCCA_LinkAssetsAndCCA(Changed, UnChanged, AssetTable, ucAssetTable, CCATable, ucCCATable, CCALink, ITCTable);
            // The second class-table copy carries the result of the steps above over to the
            // UnChanged side.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            if (ucCCATable is not null)
                StructUtil.Copy2ExpandingGroups(CCATable, ucCCATable, [0, 1, 6], [0], [1, 7]);
            CalcDebug.SetDebug(Changed, UnChanged, true);
            // Debug is turned on and at once off again, so it stays off through the asset-list
            // rebuild. It is switched back on only when Recurse is set; otherwise it stays off for
            // the rest of this method.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            // The asset list is rebuilt for each side separately, using that side's own class,
            // asset and list tables.
            PreCalcBusiness_PreCCA_LinkAssetList(T1Client, CCATable, AssetTable, AssetListTable, null, null, null);
            if (UnChanged is not null)
                PreCalcBusiness_PreCCA_LinkAssetList(T1Client, ucCCATable, ucAssetTable, ucAssetListTable, null, null, null);
            if (Recurse)
                CalcDebug.SetDebug(Changed, UnChanged, true);
            // Each side's capital-gains rows go into that side's own real-estate and S3QFPTable1
            // tables, scaled by that side's own percent.
            PreCalcBusiness_PreCCA_CreateCapGainsLinks(AssetListTable, Changed.S3RealEstateTable, Changed.S3QFPTable1, Percent, ucPercent, UnChanged is not null && ucPercent > decimal.Zero);
            if (UnChanged is not null)
                PreCalcBusiness_PreCCA_CreateCapGainsLinks(ucAssetListTable, UnChanged.S3RealEstateTable, UnChanged.S3QFPTable1, ucPercent, Percent, false);
            // Summary links are made after the class tables are final for both sides.
            PreCalcBusiness_PreCCA_LinkCCASummaryTables(CCATable, CCASummaryTable);
            if (UnChanged is not null)
                PreCalcBusiness_PreCCA_LinkCCASummaryTables(ucCCATable, ucCCASummaryTable);
        }
        // End T12011Client.PreCalcBusiness_PreCCA Function


        public static void PreCalcBusiness_PreCCA(
            T12011Client T1Client, T12011Client Changed, decimal Percent,
             TExpandingGroup AssetTable,
                TExpandingGroup AssetListTable, TExpandingGroup CCATable, TExpandingGroup CCALink,
                TExpandingGroup ITCTable, TExpandingGroup CCASummaryTable,
                T12011Client UnChanged, decimal ucPercent,
                TExpandingGroup ucAssetTable,
               TExpandingGroup ucAssetListTable,
               TExpandingGroup ucCCATable, TExpandingGroup ucCCALink,
               TExpandingGroup ucITCTable, TExpandingGroup ucCCASummaryTable,
               string BusinessName, double StartOfYear,
               double EndOfYear, double ProRate,
               T12011Client.TRentalType RentalType, bool Recurse)
        {
            // Forwards every argument unchanged, passing the default value (0) for
            // T5013LinkedBusiness.
            PreCalcBusiness_PreCCA(T1Client, Changed, Percent,
                AssetTable,
                AssetListTable, CCATable, CCALink,
                ITCTable, CCASummaryTable,
                UnChanged, ucPercent,
                ucAssetTable,
               ucAssetListTable,
               ucCCATable, ucCCALink,
               ucITCTable, ucCCASummaryTable,
               BusinessName, StartOfYear,
               EndOfYear, ProRate,
               RentalType, default, Recurse);
        }

        // End T12011Client.PreCalcBusiness_PreCCA Function


        public static void PreCalcBusiness_PreCalcT2125(T12011Client T1Client, T12011Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12011Client Changed, UnChanged;
            // The spouse becomes the Changed side only if its copy of the form has diLinkChanged
            // among its combination changes or is linked to a T5013Table row. Otherwise the client
            // is the Changed side.
            if (T1Spouse is not null)
            {
                if (((SFs)T1Spouse.T2125.CombinationChanges(aCopyNo)).HasFlag(SFs.diLinkChanged) || T1Spouse.T2125[aCopyNo].FindLinkSingle(T1Spouse.T5013Table) != null)
                {
                    Changed = T1Spouse;
                    UnChanged = T1Client;
                }
                else
                {
                    Changed = T1Client;
                    UnChanged = T1Spouse;
                }
            }
            else
            {
                Changed = T1Client;
                // With no spouse, UnChanged is null here, and every uc table below stays null.
                UnChanged = T1Spouse;
            }
            
            // All of these tables come from the Changed side at the same copy index aCopyNo.
            TExpandingGroup T2125Owners = Changed.T2125Owners[aCopyNo];
            TExpandingGroup AssetTable = Changed.T2125CCAAsset[aCopyNo];
            TExpandingGroup AssetListTable = Changed.T2125AssetList[aCopyNo];
            TExpandingGroup CCATable = Changed.T2125CCAClass[aCopyNo];
            TExpandingGroup CCASummaryTable = Changed.T2125CCATable[aCopyNo];
            TSingleGroup T2125Base = Changed.T2125[aCopyNo];
            TSingleGroup BusinessGroup;
            TExpandingGroup CCALink, ucCCALink;
            // When B[1] is 3 and the copy is linked to another T2125 copy, CCALink is that copy's
            // class table, on each side. Otherwise both links are null.
            if (T2125Base.B[1] == 3)
            {
                BusinessGroup = (TSingleGroup)T2125Base.FindLinkSingle(Changed.T2125);
                if (BusinessGroup is not null)
                {
                    CCALink = Changed.T2125CCAClass[(int)BusinessGroup.CopyNo];
                    if (UnChanged is not null) // Combination
                        ucCCALink = UnChanged.T2125CCAClass[(int)BusinessGroup.CopyNo];
                    else
                        ucCCALink = null;
                }
                else
                {
                    CCALink = null;
                    ucCCALink = null;
                }
            }
            else
            {
                CCALink = null;
                ucCCALink = null;
            }
            TExpandingGroup ucAssetTable, ucAssetListTable, ucCCATable, ucITCTable, ucCCASummaryTable;
            // The UnChanged side shares its T2038STable as the ITC table rather than taking a
            // per-copy table.
            if (UnChanged is not null) // Combination
            {
                ucAssetTable = UnChanged.T2125CCAAsset[aCopyNo];
                ucAssetListTable = UnChanged.T2125AssetList[aCopyNo];
                ucCCATable = UnChanged.T2125CCAClass[aCopyNo];
                ucITCTable = UnChanged.T2038STable;
                ucCCASummaryTable = UnChanged.T2125CCATable[aCopyNo];
            }
            else
            {
                ucAssetTable = default;
                ucAssetListTable = default;
                ucCCATable = default;
                ucITCTable = default;
                ucCCASummaryTable = default;
            }
            decimal Percent;
            decimal ucPercent;
            // Owner percents are read from the first two owner rows only when there are more than
            // two rows. For example, three rows give Percent from row 0 and ucPercent from row 1.
            // Otherwise Percent is 100 and ucPercent is 0.
            if (T2125Owners.GroupCount > 2) // Preventing invalid argument
            {
                Percent = ((TSingleGroup)T2125Owners[0]).PeekR(0);
                ucPercent = ((TSingleGroup)T2125Owners[1]).PeekR(0);
            }
            else
            {
                Percent = 100M;
                ucPercent = default;
            }
            // ProRate is the inclusive day count from field 1 to field 2 over 365, clamped to
            // 0..1. For example, 100 to 282 gives 183 / 365 ≈ 0.501. An end before the start gives
            // 0, and a span of 365 days or more gives 1.
            double ProRate = TMATHUtil.EFindMinMax((double)((T2125Base.PeekR(2) - T2125Base.PeekR(1) + decimal.One) / 365M), 0.0d, 1.0d);
            
            // The Changed side's T2038STable is the ITC table, fields 1 and 2 are also passed as
            // start and end of year, and PeekB(3) supplies T5013LinkedBusiness.
            PreCalcBusiness_PreCCA(T1Client, Changed, Percent, AssetTable, AssetListTable, CCATable, CCALink, Changed.T2038STable, CCASummaryTable, UnChanged, ucPercent, ucAssetTable, ucAssetListTable, ucCCATable, ucCCALink, ucITCTable, ucCCASummaryTable, T2125Base.S[3], (double)T2125Base.PeekR(1), (double)T2125Base.PeekR(2), ProRate, TRentalType.rtNotRental, T2125Base.PeekB(3), Recurse);
        }
        // End T12011Client.PreCalcBusiness_PreCalcT2125 Function

        public static void PreCalcBusiness_PreCalcT2121(T12011Client T1Client, T12011Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12011Client Changed;
            T12011Client UnChanged;
            if (T1Spouse is not null)
            {
                // Follows the same client-or-spouse test as the T2125 entry point, applied to the
                // T2121 copy.
                if (((SFs)T1Spouse.T2121.CombinationChanges(aCopyNo)).HasFlag(SFs.diLinkChanged) || T1Spouse.T2121[aCopyNo].FindLinkSingle(T1Spouse.T5013Table) != null)
                {
                    Changed = T1Spouse;
                    UnChanged = T1Client;
                }
                else
                {
                    Changed = T1Client;
                    UnChanged = T1Spouse;
                }
            }
            else
            {
                Changed = T1Client;
                UnChanged = T1Spouse;
            }

            TExpandingGroup T2121Owners = Changed.T2121Owners[aCopyNo];
            TExpandingGroup AssetTable = Changed.T2121CCAAsset[aCopyNo];
            TExpandingGroup AssetListTable = Changed.T2121AssetList[aCopyNo];
            TExpandingGroup CCATable = Changed.T2121CCAClass[aCopyNo];
            TExpandingGroup CCASummaryTable = Changed.T2121CCATable[aCopyNo];
            TSingleGroup T2121Base = Changed.T2121[aCopyNo];
            TSingleGroup BusinessGroup;
            TExpandingGroup CCALink, ucCCALink;
            // A T2121 copy with B[1] = 3 takes the class table of the T2121 copy it links to;
            // otherwise both links are null.
            if (T2121Base.B[1] == 3)
            {
                BusinessGroup = (TSingleGroup)T2121Base.FindLinkSingle(Changed.T2121);
                if (BusinessGroup is not null)
                {
                    CCALink = Changed.T2121CCAClass[(int)BusinessGroup.CopyNo];
                    if (UnChanged is not null) // Combination
                        ucCCALink = UnChanged.T2121CCAClass[(int)BusinessGroup.CopyNo];
                    else
                        ucCCALink = null;
                }
                else
                {
                    CCALink = null;
                    ucCCALink = null;
                }
            }
            else
            {
                CCALink = null;
                ucCCALink = null;
            }
            TExpandingGroup ucAssetTable, ucAssetListTable, ucCCATable, ucITCTable, ucCCASummaryTable;
            if (UnChanged is not null) // Combination
            {
                ucAssetTable = UnChanged.T2121CCAAsset[aCopyNo];
                ucAssetListTable = UnChanged.T2121AssetList[aCopyNo];
                ucCCATable = UnChanged.T2121CCAClass[aCopyNo];
                ucITCTable = UnChanged.T2038STable;
                ucCCASummaryTable = UnChanged.T2121CCATable[aCopyNo];
            }
            else
            {
                ucAssetTable = default;
                ucAssetListTable = default;
                ucCCATable = default;
                ucITCTable = default;
                ucCCASummaryTable = default;
            }
            decimal Percent;
            decimal ucPercent;
            // Uses the same owner-row rule as T2125: more than two rows are needed before rows 0
            // and 1 are read.
            if (T2121Owners.GroupCount > 2) // Preventing invalid argument
            {
                Percent = ((TSingleGroup)T2121Owners[0]).PeekR(0);
                ucPercent = ((TSingleGroup)T2121Owners[1]).PeekR(0);
            }
            else
            {
                Percent = 100M;
                ucPercent = default;
            }
            // Uses the same clamped inclusive day-count fraction, built from this copy's fields 1
            // and 2.
            double ProRate = TMATHUtil.EFindMinMax((double)((T2121Base.PeekR(2) - T2121Base.PeekR(1) + decimal.One) / 365M), 0.0d, 1.0d);

            // Unlike the T2125 entry point, this reads T5013LinkedBusiness with B[3] rather than
            // PeekB(3).
            PreCalcBusiness_PreCCA(T1Client, Changed, Percent, AssetTable, AssetListTable, CCATable, CCALink, Changed.T2038STable, CCASummaryTable, UnChanged, ucPercent, ucAssetTable, ucAssetListTable, ucCCATable, ucCCALink, ucITCTable, ucCCASummaryTable, T2121Base.S[3], (double)T2121Base.PeekR(1), (double)T2121Base.PeekR(2), ProRate, TRentalType.rtNotRental, T2121Base.B[3], Recurse);
        }
        // End T12011Client.PreCalcBusiness_PreCalcT2121 Function

        public static void PreCalcBusiness_PreCalcT2042(T12011Client T1Client, T12011Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12011Client Changed;
            T12011Client UnChanged;
            if (T1Spouse is not null)
            {
                // Follows the same client-or-spouse test, applied to the T2042 copy and its
                // T5013Table link.
                if (((SFs)T1Spouse.T2042.CombinationChanges(aCopyNo)).HasFlag(SFs.diLinkChanged) || T1Spouse.T2042[aCopyNo].FindLinkSingle(T1Spouse.T5013Table) != null)
                {
                    Changed = T1Spouse;
                    UnChanged = T1Client;
                }
                else
                {
                    Changed = T1Client;
                    UnChanged = T1Spouse;
                }
            }
            else
            {
                Changed = T1Client;
                UnChanged = T1Spouse;
            }

            TExpandingGroup T2042Owners = Changed.T2042Owners[aCopyNo];
            TExpandingGroup AssetTable = Changed.T2042CCAAsset[aCopyNo];
            TExpandingGroup AssetListTable = Changed.T2042AssetList[aCopyNo];
            TExpandingGroup CCATable = Changed.T2042CCAClass[aCopyNo];
            TExpandingGroup CCASummaryTable = Changed.T2042CCATable[aCopyNo];
            TSingleGroup T2042Base = Changed.T2042[aCopyNo];
            TSingleGroup BusinessGroup;
            TExpandingGroup CCALink, ucCCALink;
            // CCALink is set only for a copy with B[1] = 3 that links to another T2042 copy.
            if (T2042Base.B[1] == 3)
            {
                BusinessGroup = (TSingleGroup)T2042Base.FindLinkSingle(Changed.T2042);
                if (BusinessGroup is not null)
                {
                    CCALink = Changed.T2042CCAClass[(int)BusinessGroup.CopyNo];
                    if (UnChanged is not null) // Combination
                        ucCCALink = UnChanged.T2042CCAClass[(int)BusinessGroup.CopyNo];
                    else
                        ucCCALink = null;
                }
                else
                {
                    CCALink = null;
                    ucCCALink = null;
                }
            }
            else
            {
                CCALink = null;
                ucCCALink = null;
            }
            TExpandingGroup ucAssetTable, ucAssetListTable, ucCCATable, ucITCTable, ucCCASummaryTable;
            if (UnChanged is not null) // Combination
            {
                ucAssetTable = UnChanged.T2042CCAAsset[aCopyNo];
                ucAssetListTable = UnChanged.T2042AssetList[aCopyNo];
                ucCCATable = UnChanged.T2042CCAClass[aCopyNo];
                ucITCTable = UnChanged.T2038STable;
                ucCCASummaryTable = UnChanged.T2042CCATable[aCopyNo];
            }
            else
            {
                ucAssetTable = default;
                ucAssetListTable = default;
                ucCCATable = default;
                ucITCTable = default;
                ucCCASummaryTable = default;
            }
            decimal Percent;
            decimal ucPercent;
            // Owner percents follow the same rule: rows 0 and 1 are read only when there are more
            // than two owner rows, else 100 and 0.
            if (T2042Owners.GroupCount > 2) // Preventing invalid argument
            {
                Percent = ((TSingleGroup)T2042Owners[0]).PeekR(0);
                ucPercent = ((TSingleGroup)T2042Owners[1]).PeekR(0);
            }
            else
            {
                Percent = 100M;
                ucPercent = default;
            }
            // Uses the same proration as the other forms: the inclusive days from field 1 to field
            // 2 over 365, clamped to 0..1.
            double ProRate = TMATHUtil.EFindMinMax((double)((T2042Base.PeekR(2) - T2042Base.PeekR(1) + decimal.One) / 365M), 0.0d, 1.0d);

            // As in the T2121 entry point, B[3] supplies T5013LinkedBusiness, and the rental type
            // is rtNotRental, so SyncFlags are left unchanged.
            PreCalcBusiness_PreCCA(T1Client, Changed, Percent, AssetTable, AssetListTable, CCATable, CCALink, Changed.T2038STable, CCASummaryTable, UnChanged, ucPercent, ucAssetTable, ucAssetListTable, ucCCATable, ucCCALink, ucITCTable, ucCCASummaryTable, T2042Base.S[3], (double)T2042Base.PeekR(1), (double)T2042Base.PeekR(2), ProRate, TRentalType.rtNotRental, T2042Base.B[3], Recurse);
        }
        // End T12011Client.PreCalcBusiness_PreCalcT2042 Function


        // End T1013Algorithm BATCH Code
    }
}
