/*
 * Prepares the asset and capital-cost tables before the main calculation runs. It keeps each asset
 * row linked to a row in the CCA table, adding, relinking or deleting rows as needed. It also
 * computes per-asset amounts and raises audits for inconsistent entries. Each method takes a table
 * together with an optional uc twin, which it updates row by row at the same index or SlipNo.
 * CalcDebug.SetDebug is switched off around structural edits such as adding rows, links or
 * sharing, and switched back on afterwards.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using System;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL;
namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Named masks used with the AndOr* helpers, which clear the bits not in the and-mask and
        /// then set the bits in the or-mask; ~NoFieldFlags keeps every bit, so with it a call only
        /// sets flags.
        /// </summary>
        private const FieldFlags NoFieldFlags = 0;
        private const FieldFlags FieldFlag1 = (FieldFlags)1;
        private const FieldFlags FieldFlag2 = (FieldFlags)2;
        private const FieldFlags FieldFlag4 = (FieldFlags)4;
        private const FieldFlags FieldFlag64 = (FieldFlags)64;
        /// <summary>
        /// Kind passed to AddAudit2 for audits raised against an asset row's value fields.
        /// </summary>
        private const OFDType AssetAuditType = 0;
        /// <summary>
        /// Kind passed to AddAudit2 for the broken-link audit raised on the asset's
        /// link-description string.
        /// </summary>
        private const OFDType LinkAuditType = (OFDType)1;

        /// <summary>
        /// Gives owner row 0 whatever is left of 100 after subtracting R[0] of every other owner
        /// row, passed through MathUtil.CFindPos; for example, rows 1 and 2 holding 30 and 25 leave
        /// 45 for row 0. With AOverrideOwnership the remainder starts and stays at zero, so the
        /// other rows are not read.
        /// </summary>
        public static void OwnershipPercentage(TExpandingGroup Owners, bool AOverrideOwnership)
        {
            int I;
            decimal RemaingingPercentage;
            if (AOverrideOwnership)
            {
                RemaingingPercentage = decimal.Zero;
            }
            else
            {
                RemaingingPercentage = 100;
                for (I = Owners.GroupCount - 1; I >= 1; I--)
                {
                    RemaingingPercentage = RemaingingPercentage - ((TSingleGroup)Owners[I]).R[0];
                }
            }
            ((TSingleGroup)Owners[0]).R[0] = MathUtil.CFindPos(RemaingingPercentage);
        }
        /// <summary>
        /// Sets the edit flags of the class-10-specific fields on each CCA row according to the
        /// row's class in R[0].
        /// </summary>
        public static void PreCalcBusiness_PreCCA_CheckForClass10(TExpandingGroup CCATable)
        {
            for (var I = 0; I < CCATable.GroupCount; I++)
            {
                TSingleGroup Tmp;
                Tmp = CCATable[I];
                //Class 10 or 10.1
                if (Tmp.PeekR(0) == 10
                 || Tmp.PeekR(0) == 10.1M)
                {
                    // For class 10 or 10.1, flags 1, 2 and 4 are cleared on reals 38 and 39 and on
                    // byte 2, and reals 45 and 46 lose flag 4 but gain flag 2.
                    Tmp.AndOrRFList(new int[] { 38, 39 }, ~(FieldFlag1 | FieldFlag2 | FieldFlag4), 0);
                    Tmp.AndOrRFList(new int[] { 45, 46 }, ~FieldFlag4, FieldFlag2);
                    Tmp.AndOrBF(2, ~(FieldFlag1 | FieldFlag2 | FieldFlag4), 0);
                }
                else
                {
                    // For any other class, the class-10 fields are emptied only when the class
                    // field carries flag 64; flag 4 is then set on them whether or not they were
                    // emptied.
                    if ((Tmp.RF[0] & FieldFlag64) == FieldFlag64)
                    {
                        Tmp.ClearReals(new int[] { 38, 39, 45, 46 });
                        Tmp.B[2] = 0;
                    }
                    Tmp.AndOrRFList(new int[] { 38, 39, 45, 46 }, ~NoFieldFlags, FieldFlag4);
                    Tmp.AndOrBF(2, ~NoFieldFlags, FieldFlag4);
                }
            }
        }
        /// <summary>
        /// Walks the asset rows from last to first and detaches an asset from a CCA row of class
        /// 10.1, 13 or 14 when the asset's own class, marked by flag 64, is a different class.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_CheckForSeparateClass(TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup CCATable, TExpandingGroup ucCCATable)
        {
            TSingleGroup Cls13or14, CCARow, AU;
            int I;
            for (I = AssetTable.GroupCount - 1; I >= 0; I--)
            {
                AU = AssetTable[I];
                // The asset qualifies only while its bAssetRow byte is 1, so an asset that has
                // already been detached is not processed again.
                if ((AU.RF[5] & FieldFlag64) == FieldFlag64
                    && (AU[5] /*Class*/ != 10.1M)
                    && (AU[5] /*Class*/ != 13)
                    && (AU[5] /*Class*/ != 14)
                    && (AU.PeekB(0) /*bAssetRow*/ == 1))
                {
                    CCARow = AU.FindLinkSingle(CCATable);
                    if (CCARow.PeekR(0) == 10.1M
                        || CCARow.PeekR(0) == 13
                        || CCARow.PeekR(0) == 14)
                    {
                        // Both rows drop the bAssetRow mark and the CCA row takes the asset's
                        // class, so the CCA row now describes the asset's ordinary class instead
                        // of the separate one.
                        AU.B[0] /*bAssetRow*/ = 0;
                        CCARow.B[0] /*bAssetRow*/ = 0;
                        CCARow[0] /*Class*/ = AU[5] /*Class*/;
                        if (ucAssetTable != null)
                        {
                            // The uc side is reached with the same index I, and its linked CCA row
                            // is found through the uc CCA table.
                            Cls13or14 = ucAssetTable[I];
                            CCARow = Cls13or14.FindLinkSingle(ucCCATable);
                            Cls13or14.B[0] /*bAssetRow*/ = 0;
                            CCARow.B[0] /*bAssetRow*/ = 0;
                            CCARow[0] /*Class*/ = Cls13or14[5] /*Class*/;
                        }
                    }
                }
                else if ((AU[5] == 10.1M)
                  || (AU[5] == 13)
                  || (AU[5] == 14))
                {
                    // An asset whose own class is 10.1, 13 or 14 gets its bAssetRow mark back if
                    // it was cleared.
                    if (AU.PeekB(0)/*bAssetRow*/ == 0)
                    {
                        AU.B[0] /*bAssetRow*/ = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Ensures each CCA row of class 13 or 14 has a linked asset row, walking the CCA table
        /// from its last row to its first. When no asset is linked and flag 4 is absent from the
        /// class field, a new asset row is created and linked. When flag 4 is present, the CCA row
        /// is deleted instead.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_CreateAssetForUserInputClass13And14(T12012Client Changed, T12012Client UnChanged, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup CCATable, TExpandingGroup ucCCATable)
        {
            int I;
            TSingleGroup CCATableRow, AssetTableRow, AddAsset;
            TSingleGroup ucCCATableRow = null;
            for (I = CCATable.GroupCount - 1; I >= 0; I--)
            {
                CCATableRow = CCATable[I];    
                if (ucCCATable != null)
                {
                    // The uc CCA row is taken at the same index I, so it is read only when the uc
                    // table is given.
                    ucCCATableRow = ucCCATable[I];
                }
                if (CCATableRow.PeekR(0) == 13 || CCATableRow.PeekR(0) == 14)
                {
                    if (CCATableRow.FindLinkSingle(AssetTable) == null)
                    {
                        CalcDebug.SetDebug( Changed,   UnChanged, false);
                        if ((CCATableRow.RF[0] & FieldFlag4) != FieldFlag4)
                        {
                            // The new asset row takes the CCA row's class in field 5, and both
                            // rows get bAssetRow set to 1, which marks them as a pair built here.
                            AssetTableRow = AssetTable[AssetTable.AddGroup()];
                            AssetTableRow.AddLink(CCATableRow);
                            AssetTableRow[5] = CCATableRow[0];
                            AssetTableRow.B[0] /*bAssetRow*/ = 1;
                            CCATableRow.B[0] /*bAssetRow*/ = 1;
                            if (ucAssetTable != null)
                            {
                                // CheckGroup is called with the new row's SlipNo before indexing,
                                // so the uc asset table has a row at that position to receive the
                                // mirrored link, class and marks.
                                ucAssetTable.CheckGroup(AssetTableRow.SlipNo);
                                AddAsset = ucAssetTable[AssetTableRow.SlipNo];
                                AddAsset.AddLink( ucCCATableRow);
                                AddAsset[5] /*Class*/ = ucCCATableRow[0];
                                AddAsset.B[0] /*bAssetRow*/ = 1;
                                ucCCATableRow.B[0] /*bAssetRow*/ = 1;
                            }
                        }
                        else
                        {
                            CCATable.DeleteGroup(CCATableRow.SlipNo);
                        }
                        CalcDebug.SetDebug( Changed,  UnChanged, true);
                    }
                }
            }
        }
        /// <summary>
        /// Ties each asset-list row to its linked asset row so that both refer to shared storage:
        /// asset byte 2 with list byte 1, and asset value 9 with list value 4. List rows with no
        /// linked asset are skipped.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_ShareAssetAndAssetList(T12012Client Changed, T12012Client UnChanged, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup AssetListTable, TExpandingGroup ucAssetListTable)
        {
            TSingleGroup AssetTableRow, AssetListTableRow;
            TSingleGroup ucAssetTableRow, ucAssetListTableRow;
            CalcDebug.SetDebug( Changed,  UnChanged, false);
            for (int I = 0; I <= AssetListTable.GroupCount - 1; I++)
            {
                AssetListTableRow = AssetListTable[I];
                AssetTableRow = AssetListTableRow.FindLinkSingle( AssetTable); 
                if (AssetTableRow != null)
                {
                    if (UnChanged != null)
                    {
                        // The uc asset row is taken by the asset row's SlipNo, and its uc list row
                        // is found through its own link.
                        ucAssetTableRow = ucAssetTable[AssetTableRow.SlipNo];
                        ucAssetListTableRow = ucAssetTableRow.FindLinkSingle( ucAssetListTable);
                        if (ucAssetTableRow != null
                            && ucAssetListTableRow != null)
                        {
                            // When both uc rows exist, the list rows' byte 2 is shared between the
                            // two sides, and the asset and list pairs are shared four ways across
                            // both sides.
                            StructUtil.ShareBytes(new StructUtil.TValueRef[] { StructUtil.ValueRef(AssetListTableRow, 2), StructUtil.ValueRef(ucAssetListTableRow, 2) });
                            StructUtil.ShareBytes(new StructUtil.TValueRef[] { StructUtil.ValueRef(AssetTableRow, 2), StructUtil.ValueRef(AssetListTableRow, 1), StructUtil.ValueRef(ucAssetTableRow, 2), StructUtil.ValueRef(ucAssetListTableRow, 1) });
                            StructUtil.ShareValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(AssetTableRow, 9), StructUtil.ValueRef(AssetListTableRow, 4), StructUtil.ValueRef(ucAssetTableRow, 9), StructUtil.ValueRef(ucAssetListTableRow, 4) });
                        }
                        else
                        {
                            // Without a complete uc pair, only the two rows on the changed side
                            // are shared.
                            StructUtil.Share2Bytes(AssetTableRow, 2, AssetListTableRow, 1);
                            StructUtil.Share2Values(AssetTableRow, 9, AssetListTableRow, 4);
                        }
                    }
                    else
                    {
                        StructUtil.Share2Bytes(AssetTableRow, 2, AssetListTableRow, 1);
                        StructUtil.Share2Values(AssetTableRow, 9, AssetListTableRow, 4);
                    }
                }
            }
            CalcDebug.SetDebug( Changed,  UnChanged, true);
        }
        /// <summary>
        /// Computes derived amounts for every asset row and raises audits for entries that are
        /// inconsistent. Each uc row is first refreshed from its asset row with
        /// CopySingleGroupAndFlags. Results are written through Spouse2Values or Spouse2Bytes on
        /// the Asset and ucAsset pair.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_CalculateAssetTable(T12012Client Changed, T12012Client UnChanged, T12012Client T1Client, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable)
        {
            TSingleGroup Asset, ucAsset = null;
            int I, CurYear;
            int LCount;
            int K;
            for (I = 0; I <= AssetTable.GroupCount - 1; I++)
            {
                Asset = AssetTable[I];
                if (ucAssetTable != null)
                {
                    ucAsset = ucAssetTable[I];
                    CalcDebug.SetDebug( Changed,  UnChanged, false);
                    StructUtil.CopySingleGroupAndFlags(Asset, ucAsset);
                    CalcDebug.SetDebug( Changed, UnChanged, true);
                }
                // Field 0 gets the year of the deletion date when set, otherwise the year of the
                // acquisition date, otherwise 0.
                if (Asset[18] /*DateDeleted*/ > 0)
                {
                    CurYear = ((TDateTime)Asset[18]).Date.Year; //Date Deleted
                }
                else if (Asset[17] /*DateAcquired*/ > 0)
                {
                    CurYear = ((TDateTime)Asset[17]).Date.Year;  //Date Acquired
                }
                else
                {
                    CurYear = 0;
                }
                StructUtil.Spouse2Values(Asset, ucAsset, 0, CurYear); // Current year
                StructUtil.Spouse2Values(Asset, ucAsset, 25, Asset[5]); //Save class value


                // With the TP1 licence and TP1Calc.B[2] above zero, a second block is filled in,
                // starting 20 values and 5 bytes after the first: values 6, 9, 12, 13 and 19 are
                // copied to 26, 29, 32, 33 and 39, and bytes 0 to 2 to bytes 5 to 7. LCount 1 then
                // runs the loop below over that block as well.
                if (T1Client.TP1License
                    && T1Client.TP1Calc.B[2] > 0)
                {
                    LCount = 1;
                    StructUtil.Spouse2Values(Asset, ucAsset, 32, Asset[12]);
                    StructUtil.Spouse2Values(Asset, ucAsset, 33, Asset[13]);
                    StructUtil.Spouse2Values(Asset, ucAsset, 39, Asset[19]);
                    StructUtil.Spouse2Values(Asset, ucAsset, 26, Asset[6]);
                    StructUtil.Spouse2Values(Asset, ucAsset, 29, Asset[9]);
                    StructUtil.Spouse2Bytes(Asset, ucAsset, 5, Asset.B[0]);
                    StructUtil.Spouse2Bytes(Asset, ucAsset, 6, Asset.B[1]);
                    StructUtil.Spouse2Bytes(Asset, ucAsset, 7, Asset.B[2]);
                }
                else
                {
                    LCount = 0;
                }

                for (K = 0; K <= LCount; K++)
                {
                    // With base = K*20+5, field base+2 is base+1 scaled by the percentage in field
                    // 1 and base+3 is what remains. For K=0, R1=50 and R6=1000 give R7=500 and
                    // R8=500, and the same rule applied to R9=400 gives R10=200 and R11=200. R14
                    // is R12 minus R13, and R15 sums R14 and R19.
                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 2 + 5, MathUtil.CDollar(Asset[K * 20 + 1 + 5] * Asset[1] / 100));
                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 3 + 5, MathUtil.CFindPos(Asset[K * 20 + 1 + 5] - Asset[K * 20 + 2 + 5]));
                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 5 + 5, MathUtil.CDollar(Asset[K * 20 + 4 + 5] * Asset[1] / 100));
                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 6 + 5, MathUtil.CFindPos(Asset[K * 20 + 4 + 5] - Asset[K * 20 + 5 + 5]));
                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 9 + 5, MathUtil.CFindPos(Asset[K * 20 + 7 + 5] - Asset[K * 20 + 8 + 5]));
                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 10 + 5, Asset.NCSum(new int[] { K * 20 + 9 + 5, K * 20 + 14 + 5 }));
                    
                    // When the block's byte (B[2] or B[7]) is not 1, field base+11 is calculated
                    // and marked with flag 2. It takes the lesser of field base+6 and field
                    // base+3, or field base+6 alone when base+3 is not positive. When field base+7
                    // is set, it takes the lesser of field base+6 and the sum of base+3 and
                    // base+10. When field base+6 is not positive, it is 0. In the example above,
                    // R12=0 gives R16 = lesser of 200 and 500 = 200.
                    if (Asset.B[K * 5 + 2] != 1)
                    {
                        Asset.AndOrRF(K * 20 + 11 + 5, ~NoFieldFlags, FieldFlag2);
                        if (ucAsset != null)
                        {
                            ucAsset.AndOrRF(K * 20 + 11 + 5, ~NoFieldFlags, FieldFlag2);
                        }
                        if (Asset[K * 20 + 6 + 5] > 0)
                        {
                            if (Asset[K * 20 + 7 + 5] == 0)
                            {
                                if (Asset[K * 20 + 3 + 5] > 0)
                                {
                                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 11 + 5, MathUtil.CFindMin(Asset[K * 20 + 6 + 5], Asset[K * 20 + 3 + 5]));
                                }
                                else
                                {
                                    StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 11 + 5, Asset[K * 20 + 6 + 5]);
                                }
                            }
                            else
                            {
                                StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 11 + 5, MathUtil.CFindMin(Asset[K * 20 + 6 + 5], Asset.NCSum(new int[] { K * 20 + 3 + 5, K * 20 + 10 + 5 })));
                            }
                        }
                        else
                        {
                            StructUtil.Spouse2Values(Asset, ucAsset, K * 20 + 11 + 5, 0);
                        }
                    }
                    else
                    {
                        // Once the byte is 1, a value still carrying flag 2 was produced by the
                        // branch above, so it is zeroed once. Clearing flags 1 and 2 afterwards
                        // leaves whatever is then entered in place on later passes.
                        if ((Asset.RF[K * 20 + 11 + 5] & FieldFlag2) == FieldFlag2)
                        {
                            Asset[K * 20 + 11 + 5] = 0;
                            if (ucAsset != null)
                            {
                                ucAsset[K * 20 + 11 + 5] = 0;
                            }
                        }
                        Asset.AndOrRF(K * 20 + 11 + 5, ~(FieldFlag1 | FieldFlag2), 0);
                        if (ucAsset != null)
                        {
                            ucAsset.AndOrRF(K * 20 + 11 + 5, ~(FieldFlag1 | FieldFlag2), 0);
                        }
                    }
                }
                
                // The partial-disposition audit is raised when field 16 (or 36 in the second
                // block) is not positive, while field 11 (or 31) is positive and byte 2 (or 7) is
                // 1.
                if (Asset[16] <= 0 && Asset[11] > 0 && Asset.B[2] == 1)
                {
                    Asset.Client.AddAudit2(T12012Main.adCCAMissingPartialDisposition, Asset, AssetAuditType, 16);
                    if (ucAsset != null)
                    {
                        ucAsset.Client.AddAudit2(T12012Main.adCCAMissingPartialDisposition, Asset, AssetAuditType, 16);
                    }
                }
                
                if (Asset[36] <= 0 && Asset[31] > 0 && Asset.B[7] == 1)
                {
                    Asset.Client.AddAudit2(T12012Main.adCCAMissingPartialDisposition, Asset, AssetAuditType, 36);
                    if (ucAsset != null)
                    {
                        ucAsset.Client.AddAudit2(T12012Main.adCCAMissingPartialDisposition, Asset, AssetAuditType, 36);
                    }
                }

                // A class 10.1 asset whose field 6 is positive but below
                // TaxConstants.Class10Point1MinimumValue is flagged on its class field.
                if (Asset[5]  == 10.1M 
                    && Asset[6] > 0
                    && Asset[6] < TaxConstants.Class10Point1MinimumValue)
                {
                    Asset.Client.AddAudit2(T12012Main.adNotClass10Point1, Asset, AssetAuditType, 5);
                    if (ucAsset != null)
                    {
                        ucAsset.Client.AddAudit2(T12012Main.adNotClass10Point1, Asset, AssetAuditType, 5);
                    }
                }

                // A class 13 asset is flagged when it has both an acquisition and a deletion date,
                // or when fields 6 and 14 are both positive.
                if (Asset[5]  == 13)
                {
                    if (Asset[17] > 0
                     && Asset[18] > 0)
                    {
                        Asset.Client.AddAudit2(T12012Main.adCCAClass13RequiresSeparateClass, Asset, AssetAuditType, 17);
                        if (ucAsset != null)
                        {
                            ucAsset.Client.AddAudit2(T12012Main.adCCAClass13RequiresSeparateClass, Asset, AssetAuditType, 17);
                        }
                    }
                    if (Asset[6] > 0
                     && Asset[14] > 0)
                    {
                        Asset.Client.AddAudit2(T12012Main.adCCAClass13RequiresSeparateClass, Asset, AssetAuditType, 6);
                        if (ucAsset != null)
                        {
                            ucAsset.Client.AddAudit2(T12012Main.adCCAClass13RequiresSeparateClass, Asset, AssetAuditType, 6);
                        }
                    }
                }

                // Classes strictly between 1 and 2, and class 50, are flagged when the acquisition
                // date is set and falls before DateConst.Mar19of2007.
                if ((Asset[5] > 1)
                 && (Asset[5] < 2)
                 || (Asset[5] == 50))
                {
                    if (Asset[17] > 0)
                    {
                        if (Asset[17] < DateConst.Mar19of2007)
                        {
                            Asset.Client.AddAudit2(T12012Main.adCCAClassDoesNotApply, Asset, AssetAuditType, 17);
                            if (ucAsset != null)
                            {
                                ucAsset.Client.AddAudit2(T12012Main.adCCAClassDoesNotApply, Asset, AssetAuditType, 17);
                            }
                        }
                    }
                }

                // An asset with class 0 but a positive field 8 or field 11 is flagged as missing
                // its class number.
                if ((Asset[5] == 0)
                   && (Asset[8] > 0 || Asset[11] > 0))
                {
                    Asset.Client.AddAudit2(T12012Main.adAssetClassNumberMissing, Asset, AssetAuditType, 5);
                    if (ucAsset != null)
                    {
                        ucAsset.Client.AddAudit2(T12012Main.adAssetClassNumberMissing, ucAsset, AssetAuditType, 5);
                    }
                }

            }
            
        }
        /// <summary>
        /// Reads the CCA row number written in a link description: the text starting after '#' is
        /// taken, with a length based on where '(' appears, and parsed as an integer. Returns -1
        /// when either character is absent or the text does not parse.
        /// </summary>
        public static int PreCalcBusiness_PreCCA_FindCCALinkReference(string LinkDescription)
        {
            int Result = -1;

            int ValueStart = LinkDescription.IndexOf('#');
            int ValueEnd = LinkDescription.IndexOf('(');

            if (ValueStart != -1 && ValueEnd != -1)
            {
                Result = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(LinkDescription, ValueStart + 1, (ValueEnd - (ValueStart + 2))), -1);
            }

            return Result;
        }
        /// <summary>
        /// Makes each asset row point at the correct CCA row, according to the link description
        /// held in the asset's string 1. Row numbers in that text are one-based, so the row at
        /// index AssetCCARow - 1 is the target. The uc asset row is found with
        /// T1TaxUtil.FindSpouseCCARow.
        /// </summary>
        public static void PreCalcBusiness_PreCCA_LinkAssetsAndCCA(T12012Client Changed, T12012Client UnChanged, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup CCATable, TExpandingGroup ucCCATable, TExpandingGroup CCALink, TExpandingGroup ITCTable)
        {
            TSingleGroup Asset, ucAsset, CCAAsset = null, ucCCAAsset = null;      //just to make it easier to read the code.
            int I;
            int AssetCCARow;

            for (I = 0; I <= AssetTable.GroupCount - 1; I++)
            {
                Asset = AssetTable[I];
                ucAsset = T1TaxUtil.FindSpouseCCARow(ucAssetTable, I);

                // Fields of the asset row are made non-editable through T1TaxUtil.CCASetNonEdit,
                // depending on whether bAssetRow is 1.
                T1TaxUtil.CCASetNonEdit(Asset, ucAsset, Asset.B[0] == 1, new int[0], new int[] { 1 }, new int[0]);

                if (Asset.S[1].ToLower().CompareTo("New . . .".ToLower()) == 0 || Asset.S[1].ToLower().CompareTo("Nouveau . . .".ToLower()) == 0)
                {
                    //There can only be one New Grouping for every asset. Always remove and add (may have moved rows around).
                    CCAAsset = Asset.FindLinkSingle(CCATable);
                    if (CCAAsset != null)
                    {
                        Asset.RemoveLink(CCAAsset);
                    }

                    CCAAsset = CCATable[CCATable.AddGroup()];
                    Asset.AddLink(CCAAsset);
                    CCAAsset[0] = Asset[5];     //Row Class Code

                    if (ucAsset != null)
                    {
                        ucCCAAsset = ucAsset.FindLinkSingle(ucCCATable);
                        if (ucCCAAsset != null)
                        {
                            ucAsset.RemoveLink(ucCCAAsset);
                        }

                        ucCCAAsset = ucCCATable[ucCCATable.AddGroup()];
                        ucAsset.AddLink(ucCCAAsset);
                        ucCCAAsset[0] = ucAsset[5];     //Row Class Code
                    }
                    
                    AssetCCARow = CCAAsset.SlipNo + 1;
                }
                else
                {
                    CCAAsset = Asset.FindLinkSingle(CCATable);
                    // Otherwise the linked row and the number in the description are compared. For
                    // example, "#3 (" gives 3, meaning index 2, and a parse failure gives -1.
                    AssetCCARow = PreCalcBusiness_PreCCA_FindCCALinkReference(Asset.S[1]);
                }

                // The asset is relinked only when the description, marked by flag 64 on string 1,
                // names a row other than the linked one. The old link is removed on both sides
                // first.
                if (CCAAsset != null && AssetCCARow - 1 != CCAAsset.SlipNo &&  (Asset.SF[1] & FieldFlag64) == FieldFlag64)
                {
                    Asset.RemoveLink(CCAAsset);
                    if (ucAsset != null)
                    {
                        ucCCAAsset = T1TaxUtil.FindSpouseCCARow(ucCCATable, CCAAsset.SlipNo);
                        if (ucCCAAsset != null)
                        {
                            ucAsset.RemoveLink( ucCCAAsset);
                        }
                    }

                    // The named row is accepted only if it exists, has the same class as the asset
                    // in its R[0], and does not have bAssetRow set to 1. The uc asset then links
                    // to the uc CCA row at the same index.
                    if (AssetCCARow > 0 && AssetCCARow - 1 < CCATable.GroupCount && Asset[5] == ((TSingleGroup)CCATable[AssetCCARow - 1]).R[0] && ((TSingleGroup)CCATable[AssetCCARow - 1]).B[0] != 1)
                    {
                        CCAAsset = CCATable[AssetCCARow - 1];
                        Asset.AddLink(CCAAsset);
                        if (ucAsset != null)
                        {
                            ucAsset.AddLink( ucCCATable[AssetCCARow - 1]);
                        }
                    }
                    else
                    {
                        CCAAsset = null;
                    }

                    // If the named row was rejected, or the description held no number, the asset
                    // is left unlinked, and a broken-link audit is raised on string 1 for each
                    // client present.
                    if (CCAAsset == null || AssetCCARow < 0 || AssetCCARow - 1 != CCAAsset.SlipNo)
                    {
                        Changed.AddAudit2(T12012Main.adCCALinkBrokenLink, Asset, LinkAuditType, 1);
                        if (ucAsset != null)
                        {
                            UnChanged.AddAudit2(T12012Main.adCCALinkBrokenLink, ucAsset, LinkAuditType, 1);
                        }
                    }
                }
                else
                {
                    CalcDebug.SetDebug(Changed, UnChanged, false);
                    // In every other case T1TaxUtil.CreateCCALink supplies the CCA row. A uc asset
                    // with no link is then linked to the uc CCA row with the same SlipNo.
                    CCAAsset = T1TaxUtil.CreateCCALink(Asset, CCATable, AssetTable, CCALink, ITCTable);
                    if (ucAsset != null)
                    {
                        ucCCAAsset = ucAsset.FindLinkSingle(ucCCATable);
                        if (ucCCAAsset == null)
                        {
                            ucCCAAsset = ucCCATable[CCAAsset.SlipNo];
                            ucAsset.AddLink(ucCCAAsset);
                        }
                    }
                    CalcDebug.SetDebug(Changed, UnChanged, true);
                }
            }
        }
    }
}
