/*
 * Builds and orders the capital cost allowance asset list for business statements and derives
 * capital gains and CCA summary links from it, for both the primary return and an optional spouse
 * return. Each per-form entry point picks which spouse's copy of the form drives the calculation
 * and collects that copy's tables. It works out the ownership percentages and the fraction of a
 * year the business ran, then calls the shared PreCalcBusiness_PreCCA. That routine syncs the
 * spouse tables and runs a fixed sequence of steps. It then calls LinkAssetList to lay out the
 * asset list, CreateCapGainsLinks to push disposals into the real estate or qualified farm
 * property tables, and LinkCCASummaryTables to link CCA classes to the summary table.
 */
using System;
using System.Xml.Schema;

using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{

    public partial class T12012Client
    {
        #region Business
        #region Rental Proc FedState
        #region PreCalcBusiness PreCCA 

        /// <summary>
        /// Lays out the asset list table in blocks, one per CCA class: the class's detail rows,
        /// then one total row for that class. It first finds or creates the total row for each
        /// class and moves or inserts each asset's detail row directly above it. It then fills
        /// every row from its linked class or asset row and sets the field flags. The code treats
        /// SlipNo as a row's position in the table. Total rows are marked with B[0] = 1 when they
        /// are created. The six uc tables are not read here, and the caller passes null for them.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_LinkAssetList(T12012Client T1Client, TExpandingGroup CCAClassTable, TExpandingGroup CCAAssetTable, TExpandingGroup AssetListTable, TExpandingGroup ucCCAClassTable, TExpandingGroup ucCCAAssetTable, TExpandingGroup ucAssetListTable)
        {
            int i;
            int Count;
            int j;
            int k;
            int End;
            int Index;
            short SlipNo;
            TSingleGroup Asset;
            TSingleGroup AssetClass;
            TSingleGroup AssetList;
            TSingleGroup AssetList2;
            TSingleGroup AssetList3;
            bool hadAssets;

            // The outer loop runs once per class row. For each class it scans the whole asset
            // table, so the cost grows with classes × assets.
            Count = (int)(CCAClassTable.GroupCount - 1);
            for (i = 0; i <= Count; ++i)
            {
                AssetClass = CCAClassTable[i];
                hadAssets = false;

                // The end index is recomputed for each class because End is reused below as a loop
                // bound for the row exchanges.
                End = (CCAAssetTable.GroupCount - 1);
                for (j = 0; j <= End; ++j)
                {
                    Asset = CCAAssetTable[j];
                    // An asset belongs to this class when its linked class row has the same slip
                    // number. The matching row is held in AssetList for now and is reused as a
                    // list row in the second pass.
                    if ((AssetList = Asset.FindLinkSingle(CCAClassTable)) != null && AssetList.SlipNo == AssetClass.SlipNo)
                    {
                        hadAssets = true;

                        // #1 find existing row in list table, or create one.
                        if ((AssetList2 = AssetClass.FindLinkSingle(AssetListTable)) == null)
                        {
                            // A new total row is flagged with B[0] = 1. The backward search below
                            // relies on this flag to find where the previous class's block ends.
                            AssetList2 = T1TaxUtil.CreateLink(AssetClass, AssetListTable);
                            AssetList2.B[0] = 1;
                        }

                        // find top row
                        SlipNo = 0;
                        // The search walks upward from just above this class's total row to the
                        // nearest earlier total row. SlipNo ends at that row's position, or 0 if
                        // there is none, so it marks the upper edge of this class's block.
                        for (k = ((int)AssetList2.SlipNo) - 1; k >= 0; --k)
                        {
                            if (AssetListTable[k].PeekB(0) == 1)
                            {
                                SlipNo = (short)k;
                                break;
                            }
                        }

                        // #3 find the linked row for the current asset
                        if ((AssetList3 = Asset.FindLinkSingle(AssetListTable)) == null)
                        {
                            // A new detail row is inserted at the total row's own position, which
                            // pushes the total row down one place. The asset row therefore lands
                            // directly above it. The index is taken as the larger of 0 and the
                            // total row's slip number.
                            Index = MathUtil.IFindMax(0, AssetList2.SlipNo);

                            AssetListTable.InsertGroup(Index);
                            AssetList3 = AssetListTable[Index];
                            AssetList3.AddLink(Asset);
                        }
                        else
                        {
                            // A detail row above the previous class's total row sits in an earlier
                            // block and is moved down one place at a time. For example, with the
                            // asset row at 1 and the total row at 5, the swaps are 1↔2, 2↔3 and
                            // 3↔4. The asset row ends at 4, just above the total row, and rows 2
                            // to 4 each shift up one place.
                            if ((int)AssetList3.SlipNo < (int)SlipNo)
                            {
                                short z;
                                short lb1;

                                lb1 = (short)((int)AssetList3.SlipNo);
                                End = (int)AssetList2.SlipNo - 2;
                                for (z = lb1; z <= End; ++z)
                                    AssetListTable.ExchangeSlips((int)z, (int)z + 1);
                            }
                            else
                            {
                                // A detail row below this class's total row is moved up one place
                                // at a time. For example, with the asset row at 8 and the total
                                // row at 5, the swaps are 8↔7, 7↔6 and 6↔5. The asset row takes
                                // position 5 and the total row moves down to 6. A row already
                                // between the two total rows is left where it is.
                                if ((int)AssetList3.SlipNo > (int)AssetList2.SlipNo)
                                {
                                    short z;
                                    short lb2;

                                    lb2 = (short)((int)AssetList3.SlipNo);
                                    End = (int)AssetList2.SlipNo + 1;
                                    for (z = lb2; z >= End; --z)
                                        AssetListTable.ExchangeSlips((int)z, (int)z - 1);
                                }
                            }
                        }
                    }
                }

                // A class with no matching assets loses the link from its total row. This leaves
                // that row unlinked, so the cleanup call after the loop can drop it.
                if (!hadAssets)
                {

                    // need to clear left over links
                    if ((AssetList2 = AssetClass.FindLinkSingle(AssetListTable)) != null)
                        AssetList2.RemoveLink(AssetClass);
                }
            }

            // remove links in AssetList that are to asset link row that no longer exist 
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAssetTable, CCAClassTable }, AssetListTable);

            // In the second pass, each list row is filled according to what it links to. A row
            // linked to a class row is handled as a total row before any asset link is checked.
            End = (int)AssetListTable.GroupCount - 1;
            for (j = 0; j <= End; ++j)
            {
                AssetList = AssetListTable[j];

                if ((AssetClass = AssetList.FindLinkSingle(CCAClassTable)) != null)
                {
                    // class row link found, total rate row
                    AssetList.AndOrRFList(new int[] { 3, 4, 5, 7 }, unchecked((FieldFlags)~0), FieldFlags.Read);
                    // Total rows keep fields 3, 4, 5 and 7 and gain Read on them. Fields R1, R2
                    // and R6, S0, B1 and B2 have their two lowest flag bits cleared and gain
                    // Store. CreateCapGainsLinks later tests the Store bit on S0 to skip total
                    // rows.
                    AssetList.AndOrRFList(new int[] { 1, 2, 6 }, unchecked((FieldFlags)~3), FieldFlags.Store);
                    AssetList.AndOrSF(0, unchecked((FieldFlags)~3), FieldFlags.Store);
                    AssetList.AndOrBFList(new int[] { 1, 2 }, unchecked((FieldFlags)~3), FieldFlags.Store);

                    // The caption is the resource text indented with a run of spaces. Field 1
                    // carries the class's field 0, and B1 and B2 are both set to 2.
                    AssetList.S[0] = "                                               " + T1Client.ResourceStrings[T12012Main.mstAssetListTotal];
                    AssetList[1] = AssetClass.PeekR(0);
                    AssetList.B[1] = 2;
                    AssetList.B[2] = 2;
                }
                else
                {
                    // A row linked to neither table is left unchanged in this pass.
                    if ((Asset = AssetList.FindLinkSingle(CCAAssetTable)) != null)
                    {
                        // asset row link found, detail row
                        AssetList.AndOrRFList(new int[] { 2, 3, 5, 6 }, unchecked((FieldFlags)~0), FieldFlags.Read);
                        AssetList.AndOrSF(0, unchecked((FieldFlags)~0), FieldFlags.Read);
                        AssetList.AndOrRFList(new int[] { 1, 7 }, unchecked((FieldFlags)~0), FieldFlags.Store);
                        // Field 4 has its three lowest flag bits cleared and gains no new flags.
                        AssetList.AndOrRF(4, unchecked((FieldFlags)~7), FieldFlags.None);

                        AssetList[1] = Asset[5];
                        AssetList.S[0] = Asset.S[0];

                        // Field 2 takes the asset's field 17, or its field 18 when field 17 is
                        // zero. CreateCapGainsLinks reads this field as a date to get a year.
                        if (Asset[17] == 0)
                            AssetList[2] = Asset[18];
                        else
                            AssetList[2] = Asset[17];

                        // Field 3 is the NCSum of the asset's fields 8 and 15. Fields 5 and 6 copy
                        // the asset's fields 11 and 16, and CreateCapGainsLinks compares these
                        // two.
                        AssetList[3] = Asset.NCSum(new int[] { 8, 15 });
                        AssetList[5] = Asset[11];
                        AssetList[6] = Asset[16];
                    }
                }
            }
        }

        /// <summary>
        /// Removes the asset row's link into Group, but only when such a link exists.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(TExpandingGroup Group, TSingleGroup Asset)
        {
            if ((TSingleGroup)(Asset.FindLinkSingle(Group)) != null)
                Asset.RemoveLink(Group);
        }

        /// <summary>
        /// Walks the rows it is given, which PreCalcBusiness_PreCCA passes as an asset list table.
        /// Each detail row whose field 5 exceeds field 6 is linked to exactly one of the two
        /// disposal tables, and any link to the other table is removed. Rows that do not qualify
        /// lose both links. ucPercent and Coupled are not read.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_CreateCapGainsLinks(TExpandingGroup AssetTable, TExpandingGroup RealEstateTable, TExpandingGroup QualifiedFarmPropertyTable, decimal Percent, decimal ucPercent, bool Coupled)
        {
            int i, Count;
            TSingleGroup Asset, ReSale;

            for (Count = (int)(AssetTable.GroupCount - 1), i = 0; i <= Count; ++i)
            {
                Asset = AssetTable[i];

                // Total rows fail the first test because LinkAssetList sets Store on their S0. A
                // Percent of zero or less clears the links of every row.
                if ((Asset.SF[0] & FieldFlags.Store) != FieldFlags.Store && Asset[5] > Asset[6] && Percent > 0)
                {
                    // B(2) picks the target table: 0 means the real estate table, and any other
                    // value means the qualified farm property table. The link to the other table
                    // is cleared first, so a row never stays linked to both.
                    if (Asset.PeekB(2) == 0)
                    {
                        PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(QualifiedFarmPropertyTable, Asset);
                        ReSale = T1TaxUtil.CreateLink(Asset, RealEstateTable);
                    }
                    else
                    {
                        PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(RealEstateTable, Asset);
                        ReSale = T1TaxUtil.CreateLink(Asset, QualifiedFarmPropertyTable);
                    }

                    // The target row gets the asset's description in S[1] and a year in field 1.
                    if (ReSale != null)
                    {
                        ReSale.S[1] = Asset.S[0];
                        // A zero date field gives year 0. Otherwise only the year of the date is
                        // written. The month and day are read into locals but not stored.
                        if (Asset[2] != 0)
                        {
                            ushort aUShort;
                            byte aByte;
                            byte aShort;

                            TDateTime aTDateTime = (TDateTime)Asset[ /* AcquisitionDate */2];
                            aUShort = (ushort)aTDateTime.Date.Year;
                            aByte = (byte)aTDateTime.Date.Month;
                            aShort = (byte)aTDateTime.Date.Day;

                            ReSale[1] = aUShort;
                        }
                        else
                            ReSale[1] = 0;
                        // Fields 5 and 6 are scaled by the owner's percentage and rounded with
                        // CDollar. For example, 200000 and 150000 at 50 percent become 100000 and
                        // 75000.
                        ReSale[2] = MathUtil.CDollar(Asset[5] * Percent / 100);
                        ReSale[3] = MathUtil.CDollar(Asset[6] * Percent / 100);

                        // Field 4 of the target row has its two lowest flag bits cleared.
                        ReSale.AndOrRF(4, unchecked((FieldFlags)~3), FieldFlags.None);
                    }
                }
                else
                {
                    // Rows with no gain, total rows and a zero percentage all leave no disposal
                    // link behind.
                    PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(RealEstateTable, Asset);
                    PreCalcBusiness_PreCCA_CreateCapGainsLinks_ClearCapGainsLink(QualifiedFarmPropertyTable, Asset);
                }
            }
        }

        /// <summary>
        /// Links each CCA class row to the summary table, except rows whose field 0 is 90. For a
        /// class-90 row, any summary row already linked to it has all of its links removed.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_LinkCCASummaryTables(TExpandingGroup CCAClassTable, TExpandingGroup CCASummaryTable)
        {
            int i;
            int Count;
            TSingleGroup CCAClass;
            TSingleGroup CCALink;

            for (Count = (int)(CCAClassTable.GroupCount - 1), i = 0; i <= Count; ++i)
            {
                CCAClass = CCAClassTable[i];

                if (CCAClass[0] != 90)
                {
                    T1TaxUtil.CreateLink(CCAClass, CCASummaryTable);
                }
                else
                {
                    if ((CCALink = CCAClass.FindLinkSingle(CCASummaryTable)) != null)
                        CCALink.RemoveAllLinks();
                }
            }
        }

        /// <summary>
        /// Runs the pre-calculation steps for one business statement on the primary (Changed)
        /// tables and, when UnChanged is non-null, on the matching uc tables. The order is: sync
        /// flags, copy CCA fields, run the class and asset steps, copy again, build the asset
        /// lists, then create the capital gains and summary links.
        /// </summary>
        public static void PreCalcBusiness_PreCCA(T12012Client T1Client, T12012Client Changed, decimal Percent, TExpandingGroup AssetTable, TExpandingGroup AssetListTable, TExpandingGroup CCATable, TExpandingGroup CCALink, TExpandingGroup ITCTable, TExpandingGroup CCASummaryTable, T12012Client UnChanged, decimal ucPercent, TExpandingGroup ucAssetTable, TExpandingGroup ucAssetListTable, TExpandingGroup ucCCATable, TExpandingGroup ucCCALink, TExpandingGroup ucITCTable, TExpandingGroup ucCCASummaryTable, string BusinessName, double StartOfYear, double EndOfYear, double ProRate, TRentalType RentalType, byte T5013LinkedBusiness, bool Recurse)
        {
            // Partnership sets bit value 2 in SyncFlags on the CCA and asset tables, and
            // co-ownership clears it. Any other rental type leaves the flags unchanged.
            switch (RentalType)
            {
                case TRentalType.rtPartnership:
                    CCATable.SyncFlags |= 2;
                    AssetTable.SyncFlags |= 2;
                    if (UnChanged != null)
                    {
                        ucCCATable.SyncFlags |= 2;
                        ucAssetTable.SyncFlags |= 2;
                    }
                    break;
                case TRentalType.rtCoOwnership:
                    CCATable.SyncFlags &= ~2;
                    AssetTable.SyncFlags &= ~2;
                    if (UnChanged != null)
                    {
                        ucCCATable.SyncFlags &= ~2;
                        ucAssetTable.SyncFlags &= ~2;
                    }
                    break;
            }

            // The uc CCA table is resized to the primary table's row count before copying, so rows
            // line up by index.
            if (ucCCATable != null && ucCCATable.GroupCount != CCATable.GroupCount)
                ucCCATable.GroupCount = CCATable.GroupCount;

            // Debug tracing is switched off while fields are copied to the uc tables and switched
            // back on afterwards.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            if (ucCCATable != null)
                StructUtil.Copy2ExpandingGroups(CCATable, ucCCATable, new int[] { 0, 1, 6 }, new int[] { 0 }, new int[] { 1, 7 });
            // The asset table is copied only when the two row counts differ. Equal counts skip the
            // copy entirely.
            if (ucAssetTable != null && ucAssetTable.GroupCount != AssetTable.GroupCount)
                T1TaxUtil.Copy2ExpandingGroupsAndFlags(AssetTable, ucAssetTable, new int[] { 5 }, new int[] { }, new int[] { 0 });
            CalcDebug.SetDebug(Changed, UnChanged, true);

            // The uc asset list is resized to match the primary one before LinkAssetList runs on
            // each side.
            if (ucAssetListTable != null && ucAssetListTable.GroupCount != AssetListTable.GroupCount)
                ucAssetListTable.GroupCount = AssetListTable.GroupCount;

            // These steps run in a fixed order on the class and asset tables of both sides. The
            // later calls use what the earlier ones wrote to those tables.
            PreCalcBusiness_PreCCA_CheckForClass10(CCATable);
            PreCalcBusiness_PreCCA_CheckForSeparateClass(AssetTable, ucAssetTable, CCATable, ucCCATable);
            PreCalcBusiness_PreCCA_CreateAssetForUserInputClass13And14(Changed, UnChanged, AssetTable, ucAssetTable, CCATable, ucCCATable);
            PreCalcBusiness_PreCCA_ShareAssetAndAssetList(Changed, UnChanged, AssetTable, ucAssetTable, AssetListTable, ucAssetListTable);
            PreCalcBusiness_PreCCA_CalculateAssetTable(Changed, UnChanged, T1Client, AssetTable, ucAssetTable);
            PreCalcBusiness_PreCCA_LinkAssetsAndCCA(Changed, UnChanged, AssetTable, ucAssetTable, CCATable, ucCCATable, CCALink, ITCTable);

            // The CCA copy is repeated after the steps above, so the uc CCA table receives any
            // values they wrote to the copied fields.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            if (ucCCATable != null)
                StructUtil.Copy2ExpandingGroups(CCATable, ucCCATable, new int[] { 0, 1, 6 }, new int[] { 0 }, new int[] { 1, 7 });
            CalcDebug.SetDebug(Changed, UnChanged, true);

            // Tracing is switched off again for the asset list build. It comes back on only when
            // Recurse is true; otherwise it stays off for the remaining calls.
            CalcDebug.SetDebug(Changed, UnChanged, false);
            // Each side's asset list is built from its own class and asset tables, and null is
            // passed for the uc tables.
            PreCalcBusiness_PreCCA_LinkAssetList(T1Client, CCATable, AssetTable, AssetListTable, null, null, null);
            if (UnChanged != null)
                PreCalcBusiness_PreCCA_LinkAssetList(T1Client, ucCCATable, ucAssetTable, ucAssetListTable, null, null, null);
            if (Recurse)
                CalcDebug.SetDebug(Changed, UnChanged, true);

            // The primary side links into the Changed client's real estate and farm property
            // tables using Percent. The spouse side uses UnChanged's tables and ucPercent.
            PreCalcBusiness_PreCCA_CreateCapGainsLinks(AssetListTable, Changed.S3RealEstateTable, Changed.S3QFPTable1, Percent, ucPercent, UnChanged != null && ucPercent > 0);
            if (UnChanged != null)
                PreCalcBusiness_PreCCA_CreateCapGainsLinks(ucAssetListTable, UnChanged.S3RealEstateTable, UnChanged.S3QFPTable1, ucPercent, Percent, false);

            // Summary links are made last, after the class tables have been brought up to date.
            PreCalcBusiness_PreCCA_LinkCCASummaryTables(CCATable, CCASummaryTable);
            if (UnChanged != null)
                PreCalcBusiness_PreCCA_LinkCCASummaryTables(ucCCATable, ucCCASummaryTable);
        }

        /// <summary>
        /// An overload without the linked-business byte, which forwards to the full method with 0.
        /// </summary>
        public static void PreCalcBusiness_PreCCA(T12012Client T1Client, T12012Client Changed, decimal Percent, TExpandingGroup AssetTable, TExpandingGroup AssetListTable, TExpandingGroup CCATable, TExpandingGroup CCALink, TExpandingGroup ITCTable, TExpandingGroup CCASummaryTable, T12012Client UnChanged, decimal ucPercent, TExpandingGroup ucAssetTable, TExpandingGroup ucAssetListTable, TExpandingGroup ucCCATable, TExpandingGroup ucCCALink, TExpandingGroup ucITCTable, TExpandingGroup ucCCASummaryTable, string BusinessName, double StartOfYear, double EndOfYear, double ProRate, TRentalType RentalType, bool Recurse)
        {
            PreCalcBusiness_PreCCA(T1Client, Changed, Percent, AssetTable, AssetListTable, CCATable, CCALink, ITCTable, CCASummaryTable, UnChanged, ucPercent, ucAssetTable, ucAssetListTable, ucCCATable, ucCCALink, ucITCTable, ucCCASummaryTable, BusinessName, StartOfYear, EndOfYear, ProRate, RentalType, 0, Recurse);
        }
        #endregion
        #region PreCalcBusiness_PreCalcT2125 Procnet

        /// <summary>
        /// Prepares one copy of form T2125 for PreCalcBusiness_PreCCA. It chooses the driving
        /// spouse, gathers that spouse's tables and the other spouse's matching tables, and derives
        /// the ownership percentages and the fraction of the year.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT2125(T12012Client T1Client, T12012Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12012Client T1Joint;
            T12012Client T1;
            TSingleGroup Business;
            TExpandingGroup Owners;
            TExpandingGroup AssetTable;
            TExpandingGroup AssetListTable;
            TExpandingGroup CCAClassTable;
            TExpandingGroup CCATable;
            TExpandingGroup CCALink;
            TExpandingGroup OwnerAssetTable;
            TExpandingGroup OwnerAssetListTable;
            TExpandingGroup OwnerCCAClassTable;
            TExpandingGroup OwnerCCATable;
            TExpandingGroup OwnerCCALink;
            decimal Percent;
            decimal Percent2;
            double ProRate;

            // The spouse's copy drives the calculation when its combination flags contain Changed
            // or when it is linked to a T5013 row. In that case the client becomes the owner side.
            // Otherwise the client drives and the owner side is the spouse, which may be null.
            if ((T1Spouse != null) && ((((TMultiForm)(T1Spouse.T2125)).CombinationChanges(aCopyNo) & FieldFlags.Changed) != 0 || T1Spouse.T2125[aCopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                T1Joint = T1Spouse;
                T1 = T1Client;
            }
            else
            {
                T1Joint = T1Client;
                T1 = T1Spouse;
            }

            // All primary tables come from the same copy number on the driving spouse.
            Business = T1Joint.T2125[aCopyNo];
            Owners = T1Joint.T2125Owners[aCopyNo];
            AssetTable = T1Joint.T2125CCAAsset[aCopyNo];
            AssetListTable = T1Joint.T2125AssetList[aCopyNo];
            CCAClassTable = T1Joint.T2125CCAClass[aCopyNo];
            CCATable = T1Joint.T2125CCATable[aCopyNo];

            // Only when B[1] is 3 and the business links to another T2125 copy is that copy's CCA
            // class table used as CCALink. Every other case leaves both links null.
            if (Business.B[1] == 3)
            {
                TSingleGroup aSG = Business.FindLinkSingle(T1Joint.T2125);
                if (aSG != null)
                {
                    CCALink = T1Joint.T2125CCAClass[aSG.CopyNo];

                    if (T1 != null)
                    {
                        OwnerCCALink = T1.T2125CCAClass[aSG.CopyNo];
                    }
                    else
                        OwnerCCALink = null;
                }
                else
                {
                    CCALink = null;
                    OwnerCCALink = null;
                }
            }
            else
            {
                CCALink = null;
                OwnerCCALink = null;
            }

            TExpandingGroup T3Table;
            if (T1 != null)
            {
                OwnerAssetTable = T1.T2125CCAAsset[aCopyNo];
                OwnerAssetListTable = T1.T2125AssetList[aCopyNo];
                OwnerCCAClassTable = T1.T2125CCAClass[aCopyNo];
                T3Table = T1.T2038STable;
                OwnerCCATable = T1.T2125CCATable[aCopyNo];
            }
            else
            {
                OwnerAssetTable = null;
                OwnerAssetListTable = null;
                OwnerCCAClassTable = null;
                T3Table = null;
                OwnerCCATable = null;
            }

            // The percentages come from the first two owner rows only when there are more than two
            // owner rows. Two or fewer rows give 100 and 0.
            if (Owners.GroupCount > 2)
            {
                Percent = Owners[0].PeekR(0) /* PercentOfBenefitOwner */;
                Percent2 = Owners[1].PeekR(0) /* PercentOfBenefitSpouse */;
            }
            else
            {
                Percent = 100;
                Percent2 = 0;
            }

            // ProRate is the number of days from field 1 to field 2, inclusive, divided by 365 and
            // clamped to the range 0 to 1. For example, a 100-day span gives about 0.274, and a
            // 400-day span gives 1.
            ProRate = MathUtil.EFindMinMax((double)((Business.PeekR(2) - Business.PeekR(1) + 1) / 365), 0d, 1d);

            // The class table is passed as PreCCA's CCATable, and this method's CCATable is passed
            // as its summary table. The owner tables fill the uc slots in the same pattern.
            PreCalcBusiness_PreCCA(T1Client, T1Joint, Percent, AssetTable, AssetListTable, CCAClassTable, CCALink, T1Joint.T2038STable, CCATable, T1, Percent2, OwnerAssetTable, OwnerAssetListTable, OwnerCCAClassTable, OwnerCCALink, T3Table, OwnerCCATable, Business.S[3], (double)Business.PeekR(1), (double)Business.PeekR(2), ProRate, TRentalType.rtNotRental, Business.PeekB(3), Recurse);
        }
        #endregion
        #region PreCalcBusiness_PreCalcT2121 Procnet
        /// <summary>
        /// Performs the same spouse selection, table gathering and percentage and ProRate
        /// derivation as the T2125 path, but for form T2121 copies.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT2121(T12012Client T1Client, T12012Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12012Client T1Joint;
            T12012Client T1;
            TSingleGroup Business;
            TExpandingGroup Owners;
            TExpandingGroup AssetTable;
            TExpandingGroup AssetListTable;
            TExpandingGroup CCAClassTable;
            TExpandingGroup CCATable;
            TExpandingGroup CCALink;
            TExpandingGroup OwnerAssetTable;
            TExpandingGroup OwnerAssetListTable;
            TExpandingGroup OwnerCCAClassTable;
            TExpandingGroup OwnerCCATable;
            TExpandingGroup OwnerCCALink;
            decimal Percent;
            decimal Percent2;
            double ProRate;

            // The spouse's T2121 copy drives when it has Changed flags or a T5013 link. Otherwise
            // the client drives.
            if ((T1Spouse != null) && ((((TMultiForm)(T1Spouse.T2121)).CombinationChanges(aCopyNo) & FieldFlags.Changed) != 0 || T1Spouse.T2121[aCopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                T1Joint = T1Spouse;
                T1 = T1Client;
            }
            else
            {
                T1Joint = T1Client;
                T1 = T1Spouse;
            }

            Business = T1Joint.T2121[aCopyNo];
            Owners = T1Joint.T2121Owners[aCopyNo];
            AssetTable = T1Joint.T2121CCAAsset[aCopyNo];
            AssetListTable = T1Joint.T2121AssetList[aCopyNo];
            CCAClassTable = T1Joint.T2121CCAClass[aCopyNo];
            CCATable = T1Joint.T2121CCATable[aCopyNo];

            // A linked T2121 copy's class table becomes CCALink only when B[1] is 3.
            if (Business.B[1] == 3)
            {
                TSingleGroup aSG = Business.FindLinkSingle(T1Joint.T2121);
                if (aSG != null)
                {
                    CCALink = T1Joint.T2121CCAClass[aSG.CopyNo];

                    if (T1 != null)
                    {
                        OwnerCCALink = T1.T2121CCAClass[aSG.CopyNo];
                    }
                    else
                        OwnerCCALink = null;
                }
                else
                {
                    CCALink = null;
                    OwnerCCALink = null;
                }
            }
            else
            {
                CCALink = null;
                OwnerCCALink = null;
            }

            TExpandingGroup T3Table;
            if (T1 != null)
            {
                OwnerAssetTable = T1.T2121CCAAsset[aCopyNo];
                OwnerAssetListTable = T1.T2121AssetList[aCopyNo];
                OwnerCCAClassTable = T1.T2121CCAClass[aCopyNo];
                T3Table = T1.T2038STable;
                OwnerCCATable = T1.T2121CCATable[aCopyNo];
            }
            else
            {
                OwnerAssetTable = null;
                OwnerAssetListTable = null;
                OwnerCCAClassTable = null;
                T3Table = null;
                OwnerCCATable = null;
            }

            // The first two owner rows are used only when there are more than two rows; otherwise
            // the percentages are 100 and 0.
            if (Owners.GroupCount > 2)
            {
                Percent = Owners[0].PeekR(0) /* PercentOfBenefitOwner */;
                Percent2 = Owners[1].PeekR(0) /* PercentOfBenefitSpouse */;
            }
            else
            {
                Percent = 100;
                Percent2 = 0;
            }

            // The inclusive day span over 365 is clamped to the range 0 to 1. B[3] is read
            // directly here, where the T2125 path uses PeekB(3).
            ProRate = MathUtil.EFindMinMax((double)((Business.PeekR(2) - Business.PeekR(1) + 1) / 365), 0d, 1d);
            // As in the T2125 path, the class table fills PreCCA's CCATable slot and this method's
            // CCATable fills its summary slot.
            PreCalcBusiness_PreCCA(T1Client, T1Joint, Percent, AssetTable, AssetListTable, CCAClassTable, CCALink, T1Joint.T2038STable, CCATable, T1, Percent2, OwnerAssetTable, OwnerAssetListTable, OwnerCCAClassTable, OwnerCCALink, T3Table, OwnerCCATable, Business.S[3], (double)Business.PeekR(1), (double)Business.PeekR(2), ProRate, TRentalType.rtNotRental, Business.B[3], Recurse);
        }
        #endregion
        #region PreCalcBusiness_PreCalcT2042 Procnet
        /// <summary>
        /// Performs the same preparation as the T2125 and T2121 paths, for form T2042 copies.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT2042(T12012Client T1Client, T12012Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12012Client T1Joint;
            T12012Client T1;
            TSingleGroup Business;
            TExpandingGroup Owners;
            TExpandingGroup AssetTable;
            TExpandingGroup AssetListTable;
            TExpandingGroup CCAClassTable;
            TExpandingGroup CCATable;
            TExpandingGroup CCALink;
            TExpandingGroup OwnerAssetTable;
            TExpandingGroup OwnerAssetListTable;
            TExpandingGroup OwnerCCAClassTable;
            TExpandingGroup OwnerCCATable;
            TExpandingGroup OwnerCCALink;
            decimal Percent;
            decimal Percent2;
            double ProRate;

            // The spouse drives when their T2042 copy has Changed flags or a T5013 link. The
            // client then fills the owner slots.
            if ((T1Spouse != null) && ((((TMultiForm)(T1Spouse.T2042)).CombinationChanges(aCopyNo) & FieldFlags.Changed) != 0 || T1Spouse.T2042[aCopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                T1Joint = T1Spouse;
                T1 = T1Client;
            }
            else
            {
                T1Joint = T1Client;
                T1 = T1Spouse;
            }

            Business = T1Joint.T2042[aCopyNo];
            Owners = T1Joint.T2042Owners[aCopyNo];
            AssetTable = T1Joint.T2042CCAAsset[aCopyNo];
            AssetListTable = T1Joint.T2042AssetList[aCopyNo];
            CCAClassTable = T1Joint.T2042CCAClass[aCopyNo];
            CCATable = T1Joint.T2042CCATable[aCopyNo];

            // CCALink is set only for B[1] equal to 3 with a linked T2042 copy. Otherwise both
            // links stay null.
            if (Business.B[1] == 3)
            {
                TSingleGroup aSG = Business.FindLinkSingle(T1Joint.T2042);
                if (aSG != null)
                {
                    CCALink = T1Joint.T2042CCAClass[aSG.CopyNo];

                    if (T1 != null)
                    {
                        OwnerCCALink = T1.T2042CCAClass[aSG.CopyNo];
                    }
                    else
                        OwnerCCALink = null;
                }
                else
                {
                    CCALink = null;
                    OwnerCCALink = null;
                }
            }
            else
            {
                CCALink = null;
                OwnerCCALink = null;
            }

            TExpandingGroup T3Table;
            if (T1 != null)
            {
                OwnerAssetTable = T1.T2042CCAAsset[aCopyNo];
                OwnerAssetListTable = T1.T2042AssetList[aCopyNo];
                OwnerCCAClassTable = T1.T2042CCAClass[aCopyNo];
                T3Table = T1.T2038STable;
                OwnerCCATable = T1.T2042CCATable[aCopyNo];
            }
            else
            {
                OwnerAssetTable = null;
                OwnerAssetListTable = null;
                OwnerCCAClassTable = null;
                T3Table = null;
                OwnerCCATable = null;
            }

            // More than two owner rows are needed to use their percentages; otherwise the split is
            // 100 and 0.
            if (Owners.GroupCount > 2)
            {
                Percent = Owners[0].PeekR(0) /* PercentOfBenefitOwner */;
                Percent2 = Owners[1].PeekR(0) /* PercentOfBenefitSpouse */;
            }
            else
            {
                Percent = 100;
                Percent2 = 0;
            }

            // ProRate is the inclusive day span over 365, clamped to the range 0 to 1. For
            // example, a 365-day span gives exactly 1.
            ProRate = MathUtil.EFindMinMax((double)((Business.PeekR(2) - Business.PeekR(1) + 1) / 365), 0d, 1d);
            // The arguments follow the same mapping as the other two forms, with the class table
            // going to the CCATable slot and the CCA table going to the summary slot.
            PreCalcBusiness_PreCCA(T1Client, T1Joint, Percent, AssetTable, AssetListTable, CCAClassTable, CCALink, T1Joint.T2038STable, CCATable, T1, Percent2, OwnerAssetTable, OwnerAssetListTable, OwnerCCAClassTable, OwnerCCALink, T3Table, OwnerCCATable, Business.S[3], (double)Business.PeekR(1), (double)Business.PeekR(2), ProRate, TRentalType.rtNotRental, Business.B[3], Recurse);
        }
        #endregion
        #endregion
        #endregion
    }
}
