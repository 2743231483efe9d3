/*
 * Provides the static routines that keep the business CCA Part 1 tables in step: asset transfers
 * are copied into CCA class rows and each row's field flags are set by class, T2038 rows are
 * linked into UCC rows, stub-period link rows are copied into production class and asset rows,
 * unused class rows are deleted, and asset rows get a description of their linked class. Most
 * writes are made to a class row and, when present, to its parallel row in the unchanged table,
 * often through StructUtil.Spouse2Values. Several routines turn debugging off before writing and
 * turn it back on only when Recurse is true.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Form;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using ProFileTL.Group;
using ProFileTL.Field;
using Intuit.Tax.Canada.T12011.Client;


namespace Intuit.Tax.Canada.T12012.Client {
  public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client {
    /// <summary>
    /// Sets field Index from a provincial amount and its federal amount. When they differ, the
    /// provincial amount is written and OVERRIDE is added. When they match, the shared amount is
    /// written and OVERRIDE is removed. Example: ATP1Amount 5000 and AT1Amount 4000 store 5000
    /// flagged OVERRIDE, while 4000 and 4000 store 4000 with no override. The unchanged row gets
    /// the same flag change only when it is not null.
    /// </summary>
    public static void CalcBusiness_CCAPart1_ProvincialCCAOverride(TSingleGroup Classitem, TSingleGroup UnChangedClassItem, int Index, decimal ATP1Amount, decimal AT1Amount) {
      if (ATP1Amount != AT1Amount) {
        StructUtil.Spouse2Values(Classitem, UnChangedClassItem, Index, ATP1Amount);
        // Judging by the calls in this file, the first mask is ANDed and the second is ORed, so
        // ~NONE keeps the existing flags and only OVERRIDE is added.
        Classitem.AndOrRF(Index, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
        if (UnChangedClassItem != null) {
          UnChangedClassItem.AndOrRF(Index, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
        }

      }
      else {
        StructUtil.Spouse2Values(Classitem, UnChangedClassItem, Index, AT1Amount);
        Classitem.AndOrRF(Index, ~FieldFlags.OVERRIDE, 0);
        if (UnChangedClassItem != null) {
          UnChangedClassItem.AndOrRF(Index, ~FieldFlags.OVERRIDE, 0);
        }

      }
    }
    
    /// <summary>
    /// For each CCA class row, looks up an asset transfer, sets the row's field flags for its
    /// class, and then either copies the transfer amounts in or clears them. It ends by raising
    /// audits for class 13 and 14 rows that are missing an expiry date or prior-year CCA.
    /// ucCCATable is read at the same index I, so when given it needs at least as many rows as
    /// CCATable.
    /// </summary>
    static public void CalcBusiness_CCAPart1_TransferAssetsToCCATable(T12012Client T1Client, T12012Client T1Spouse, TExpandingGroup CCATable, TExpandingGroup AssetTable, TExpandingGroup ucCCATable, bool Recurse, decimal EndOfYear) {
      int I;
      int O;
      TSingleGroup ClassItem;
      TSingleGroup UnChangedClassItem;
      TSingleGroup AssetRow;
      AssetTransferRecord Transfer;


      // One transfer record is made and cleared once, then passed by ref to every lookup in the
      // loop.
      Transfer = new AssetTransferRecord();
      Transfer.Clear();
      for (O = CCATable.GroupCount - 1, I = 0; I <= O; I++) {
        ClassItem = CCATable[I];
        if (ucCCATable != null) {
          UnChangedClassItem = ucCCATable[I];
        }
        else {
          UnChangedClassItem = null;
        }
        // The province comes from T1Info.B[11]. When a transfer is found, its T1Class decides the
        // flag branch below. Otherwise the row's own field 0 decides it.
        bool TransferFound = CalcBusiness_AssetTransfer((T1Province)T1Client.T1Info.B[11], AssetTable, CCATable, ClassItem.SlipNo, TaxConstants.Class10Point1MinimumValue, ref Transfer);
        // Class 13: fields 19 and 43 become fully editable. Field 18, the capital-cost fields 40
        // to 44 and the provincial fields become read-only but enabled. Fields 10 to 12 and 30 to
        // 32 are disabled and lose their edit marks.
        if ((TransferFound && Transfer.T1Class == 13) || (!TransferFound && ClassItem[0] == 13)) {
          ClassItem.AndOrRFList(new int[] { 19, 43 }, ~(FieldFlags.DISABLED|FieldFlags.EDITED|FieldFlags.READONLY), 0);
          ClassItem.AndOrRFList(new int[] {
            18, 40, 41, 42, 44, 60, 62, 63, 64
          }, (~FieldFlags.DISABLED), FieldFlags.READONLY);
          ClassItem.AndOrRFList(new int[] {
            10, 11, 12, 30, 31, 32
          }, ~(FieldFlags.EDITED|FieldFlags.READONLY), FieldFlags.DISABLED);
        } else if ((TransferFound && Transfer.T1Class == 14) || (!TransferFound && ClassItem[0] == 14)) {
          // Class 14: only field 19 is left fully editable, fields 11, 18, 31, 40 and 60 are
          // read-only, and the remaining listed fields are disabled.
          ClassItem.AndOrRFList(new int[] {
            19
          }, ~(FieldFlags.DISABLED|FieldFlags.EDITED|FieldFlags.READONLY), 0);
          ClassItem.AndOrRFList(new int[] {
            11, 18, 31, 40, 60
          }, (~FieldFlags.DISABLED), FieldFlags.READONLY);
          ClassItem.AndOrRFList(new int[] {
            10, 12, 30, 32, 41, 42, 43, 44, 62, 63, 64
          }, ~(FieldFlags.EDITED|FieldFlags.READONLY), FieldFlags.DISABLED);
        } else if ((TransferFound && IsIntInArray((int)Transfer.T1Class, new int[] { 15, 52 })) || (!TransferFound && IsIntInArray((int)ClassItem[0], new int[] { 15, 52 }))) {
          // Classes 15 and 52: fields 11, 12 and 30 to 32 are read-only. Fields 10 and 19 are
          // disabled with their other flags kept. Fields 18, 40 to 44 and 60 to 64 are disabled
          // and lose EDITED and READONLY.
          ClassItem.AndOrRFList(new int[] {
            11, 12, 30, 31, 32
          }, (~FieldFlags.DISABLED), FieldFlags.READONLY);
          ClassItem.AndOrRFList(new int[] {
            10, 19
          }, ~FieldFlags.NONE, FieldFlags.DISABLED);
          ClassItem.AndOrRFList(new int[] {
            18, 40, 41, 42, 43, 44, 60, 62, 63, 64
          }, ~(FieldFlags.EDITED|FieldFlags.READONLY), FieldFlags.DISABLED);
        }
        else {
          // Every other class: fields 10 to 12 and 30 to 32 are read-only, and the class
          // 13/14-only fields are disabled.
          ClassItem.AndOrRFList(new int[] {
            10, 11, 12, 30, 31, 32
          }, (~FieldFlags.DISABLED), FieldFlags.READONLY);
          ClassItem.AndOrRFList(new int[] {
            19
          }, ~FieldFlags.NONE, FieldFlags.DISABLED);
          ClassItem.AndOrRFList(new int[] {
            18, 40, 41, 42, 43, 44, 60, 62, 63, 64
          }, ~(FieldFlags.EDITED|FieldFlags.READONLY), FieldFlags.DISABLED);
        }
        if (TransferFound) {
          // Fields 18 and 40 are passed to OverrideFields, and field 0 is passed to CCASetNonEdit,
          // before the transferred values are written.
          T1TaxUtil.OverrideFields(ClassItem, UnChangedClassItem, new int[] { 18, 40 }, new int[0], new int [0] );
          T1TaxUtil.CCASetNonEdit(ClassItem, UnChangedClassItem, true, new int[1] { 0 }, new int[0], new int[0]);
          // Debugging is off only while the class numbers in fields 0 and 20 are written. It is
          // turned back on before the amounts are copied, but only when Recurse is true.
          CalcDebug.SetDebug(T1Client, T1Spouse, false);
          // Fields 0 and 20 are written only when they differ from the transfer, so unchanged
          // class numbers are not rewritten.
          if (ClassItem.PeekR(0) != Transfer.T1Class) {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 0, Transfer.T1Class);
          }
          if (ClassItem.PeekR(20) != Transfer.TP1Class) {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 20, Transfer.TP1Class);
          }
          if (Recurse) {
            CalcDebug.SetDebug(T1Client, T1Spouse, true);
          }
          // Normal additions, exempt additions and dispositions go to fields 2, 3 and 8.
          StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 2, Transfer.T1NormalAdditions);
          StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 3, Transfer.T1ExemptAdditions);
          StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 8, Transfer.T1Dispositions);
          // Field 0 was set to T1Class just above, so this test agrees with the flag branch.
          // Capital cost (field 40) and date acquired (field 18) are kept only for classes 13 and
          // 14 and are zeroed for every other class.
          if ((ClassItem.PeekR(0) == 13) || (ClassItem.PeekR(0) == 14)) {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 40, Transfer.T1CapitalCost);
          }
          else {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 40, 0);
          }
          if ((ClassItem.PeekR(0) == 13) || (ClassItem.PeekR(0) == 14)) {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 18, Transfer.DateAcquired);
          }
          else {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 18, 0);
          }
          // Provincial amounts are written only when TP1License is set and TP1Calc.B[2] is
          // positive. Fields 22, 23, 28 and 60 line up with federal fields 2, 3, 8 and 40.
          // Example: a TP1NormalAdditions of 1200 against a T1 figure of 1000 leaves 1200 in field
          // 22, flagged OVERRIDE.
          if (T1Client.TP1License && (T1Client.TP1Calc.B[2] > 0)) {
            if (ClassItem.PeekR(20) != Transfer.TP1Class) {
              StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 20, Transfer.TP1Class);
            }
            CalcBusiness_CCAPart1_ProvincialCCAOverride(ClassItem, UnChangedClassItem, 22, Transfer.TP1NormalAdditions, Transfer.T1NormalAdditions);
            CalcBusiness_CCAPart1_ProvincialCCAOverride(ClassItem, UnChangedClassItem, 23, Transfer.TP1ExemptAdditions, Transfer.T1ExemptAdditions);
            CalcBusiness_CCAPart1_ProvincialCCAOverride(ClassItem, UnChangedClassItem, 28, Transfer.TP1Dispositions, Transfer.T1Dispositions);
            if ((ClassItem.PeekR(0) == 13) || (ClassItem.PeekR(0) == 14)) {
              CalcBusiness_CCAPart1_ProvincialCCAOverride(ClassItem, UnChangedClassItem, 60, Transfer.TP1CapitalCost, Transfer.T1CapitalCost);
            }
            else {
              CalcBusiness_CCAPart1_ProvincialCCAOverride(ClassItem, UnChangedClassItem, 60, 0, 0);
            }
          }
        }
        else {
          // With no transfer, the transferred amounts in fields 2, 3 and 8 are cleared on both
          // rows.
          ClassItem.ClearReals(new int[] { 2, 3, 8 });
          if (UnChangedClassItem != null) {
            UnChangedClassItem.ClearReals(new int[] { 2, 3, 8 });
          }
          // At this point field 40 is READONLY only for class 13 or 14 rows, because the flag
          // branches above set it there, so only those rows have field 40 zeroed. The unchanged
          // row is zeroed based on the main row's flag.
          if ((ClassItem.RF[40] & FieldFlags.READONLY) == FieldFlags.READONLY) {
            ClassItem[40] = 0;
            if (UnChangedClassItem != null) {
              UnChangedClassItem[40] = 0;
            }
          }
          // Fields 18 and 40 then lose EDITED and READONLY on both rows.
          ClassItem.AndOrRFList(new int[] { 18, 40 }, ~(FieldFlags.EDITED|FieldFlags.READONLY), 0);
          if (UnChangedClassItem != null) {
            UnChangedClassItem.AndOrRFList(new int[] { 18, 40 }, ~(FieldFlags.EDITED|FieldFlags.READONLY), 0);
          }
          // The provincial fields take the federal values just set, with OVERRIDE removed. Fields
          // 2, 3 and 8 were cleared above, so fields 22, 23 and 28 become zero, and field 60
          // copies field 40.
          if (T1Client.TP1License && (T1Client.TP1Calc.B[2] > 0)) {
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 22, ClassItem[2]);
            ClassItem.AndOrRF(22, ~FieldFlags.OVERRIDE, 0);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.AndOrRF(22, ~FieldFlags.OVERRIDE, 0);
            }
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 23, ClassItem[3]);
            ClassItem.AndOrRF(23, ~FieldFlags.OVERRIDE, 0);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.AndOrRF(23, ~FieldFlags.OVERRIDE, 0);
            }
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 28, ClassItem[8]);
            ClassItem.AndOrRF(28, ~FieldFlags.OVERRIDE, 0);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.AndOrRF(28, ~FieldFlags.OVERRIDE, 0);
            }
            StructUtil.Spouse2Values(ClassItem, UnChangedClassItem, 60, ClassItem[40]);
            ClassItem.AndOrRF(60, ~FieldFlags.OVERRIDE, 0);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.AndOrRF(60, ~FieldFlags.OVERRIDE, 0);
            }
          }
        }
        // Class 14 row with an acquisition date in field 18 but nothing in field 19: an audit
        // points at field 19.
        if (ClassItem.PeekR(0) == 14) {
          if (((ClassItem[18] > 0) && (ClassItem[19] == 0))) {
            ClassItem.Client.AddAudit2(T12012Main.adCCAClass14EnterExpiryDate, ClassItem, 0, 19);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.Client.AddAudit2(T12012Main.adCCAClass14EnterExpiryDate, UnChangedClassItem, 0, 19);
            }
          }
        }
        // Class 13 gets the same expiry-date audit, plus a check on the CCA claimed in prior
        // years.
        if (ClassItem.PeekR(0) == 13) {
          if (((ClassItem[18] > 0) && (ClassItem[19] == 0))) {
            ClassItem.Client.AddAudit2(T12012Main.adCCAClass13EnterExpiryDate, ClassItem, 0, 19);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.Client.AddAudit2(T12012Main.adCCAClass13EnterExpiryDate, UnChangedClassItem, 0, 19);
            }
          }
          // Class 13 audit on field 43. It needs a linked asset row and a zero field 43, plus
          // either a positive asset field 12 or a field 18 date whose year is earlier than the
          // year of EndOfYear. Example: an acquisition in an earlier year with field 43 still 0
          // raises the audit.
          AssetRow = ClassItem.FindLinkSingle(AssetTable);
          if ((AssetRow != null)
            && (ClassItem[43] == 0)
            && ((AssetRow[12] > 0) || ((ClassItem[18] > 0) && (MathUtil.FindYear(ClassItem[18])) < MathUtil.FindYear(EndOfYear)))) {
            ClassItem.Client.AddAudit2(T12012Main.adCCAClass13EnterCCAClaimedInPriorYears, ClassItem, 0, 43);
            if (UnChangedClassItem != null) {
              UnChangedClassItem.Client.AddAudit2(T12012Main.adCCAClass13EnterCCAClaimedInPriorYears, UnChangedClassItem, 0, 43);
            }
            
          }
        }
      }
    }

    /// <summary>
    /// Reads the linked form name from T2038.S[0], which may carry a "#n" copy suffix. Only when
    /// that form has the same combination ID as CCAClassGroup and the group's CopyNo matches the
    /// copy does each T2038S row get a UCC row through CreateT2038CCALink_2009. An empty name does
    /// nothing.
    /// </summary>
    static public void CalcBusiness_CCAPart1_LinkT2038UCC(T12012Client Client, TExpandingGroup AT2038STable, TExpandingGroup CCAClassGroup, TExpandingGroup AssetGroup, TExpandingGroup StubCCALink) {
      TSingleGroup T2038Row;
      TSingleGroup UCCRow;
      string LinkFormString; // form name in T2038

      int I;
      int FormID;
      int LinkCopy = 0;
      int tError = 0;
      LinkFormString = Client.T2038.S[0];
      if (!string.IsNullOrEmpty(LinkFormString)) {
        int T2038SIndex = LinkFormString.IndexOf('#');
        if (T2038SIndex >= 0) { //ind# is copy
          // The text after '#' is parsed as a 1-based copy number and stored 0-based. Example:
          // "NAME#3" gives LinkCopy 2 and the name "NAME". If parsing fails and sets tError, copy
          // 0 is used.
          MathUtil.Val(StrUtil.DelphiSubstring(LinkFormString, T2038SIndex + 1, 5), ref LinkCopy, ref tError);
          if (tError > 0) {
            LinkCopy = 0;
          } else {
            LinkCopy = LinkCopy - 1;
          }
          LinkFormString = StrUtil.DelphiSubstring(LinkFormString, 0, T2038SIndex);
        } else {
          LinkCopy = 0;
        }
        FormID = Client.GPFormSet.GetFormIDFromUniqueName(LinkFormString);
        IFormInformationAbstract FormInformation = Client.GetFormInformation(FormID);
        if (FormInformation != null && FormInformation.CombinationID == ((TDataStructureItem)(Client.GPFormSet.DataStructure[(int)CCAClassGroup.GroupID])).CombinationID && CCAClassGroup.CopyNo == LinkCopy) {
          AT2038STable = Client.T2038STable;
          for (I = 0; I < AT2038STable.GroupCount; I++) {
            T2038Row = AT2038STable[I];
            UCCRow = T1TaxUtil.CreateT2038CCALink_2009(T2038Row, CCAClassGroup, AssetGroup, StubCCALink, Client.T2038STable, Client.TP1Calc.B[2] > 0);
            if (UCCRow != null) {
              // The UCC row takes its class from T2038 field 0 and makes it read-only. It mirrors
              // that class into the provincial class field 20 and takes field 5 from T2038 field
              // 31.
              UCCRow[0] = T2038Row[0];
              UCCRow.RF[0] |= FieldFlags.READONLY;
              UCCRow[20] = UCCRow[0];
              UCCRow[5] = T2038Row[31];
            }
          }
        }
      }
      
    }

    /// <summary>
    /// For each stub-period class link row, either copies it into a production class row or unlinks
    /// that row. A row is copied when its field 17 is non-zero, or when provincial calculation is
    /// active and field 37 is non-zero. The class row and its linked stub asset row are created
    /// through CreateLink if missing, and the copied fields are made read-only. Nothing happens
    /// when CCAClassLink is null.
    /// </summary>
    public static void CalcBusiness_CCAPart1_StubPeriodCCA(T12012Client T1Client, T12012Client T1Spouse, TExpandingGroup CCAClassLink, TExpandingGroup CCAAssetLink, TExpandingGroup CCAClass, TExpandingGroup CCAAsset, bool Recurse)
    {
      if (CCAClassLink != null)
      {
        int I;
        TSingleGroup CCAClassLinkRow;
        TSingleGroup CCAStubClassLinkRow;
        TSingleGroup CCAClassRow;
        TSingleGroup CCAAssetRow;
        for (I = 0; I < CCAClassLink.GroupCount; I++)
        {

          CCAClassLinkRow = CCAClassLink[I];
          CCAStubClassLinkRow = CCAClassLinkRow.FindLinkSingle(CCAAssetLink);
          // Debugging is turned off for every row. It is turned back on at the end only in the
          // copy branch, and only when Recurse is true.
          CalcDebug.SetDebug(T1Client, T1Spouse, false);
          if ((CCAClassLinkRow[17] != 0 ||
              (T1Client.TP1License
              && (T1Client.TP1Calc.B[2] > 0)
              && (CCAClassLinkRow.PeekR(37) != 0))))
          {
            // attempt to find class row in prod table, creating a link if necessary
            CCAClassRow = CCAClassLinkRow.FindLinkSingle(CCAClass);
            if (CCAClassRow == null) {
              CCAClassRow = T1TaxUtil.CreateLink(CCAClassLinkRow, CCAClass);
            }

            //copy class info
            CCAClassRow.S[0] = CCAClassLinkRow.S[0];
            CCAClassRow.AndOrSF(0, ~FieldFlags.NONE, FieldFlags.READONLY);
            CCAClassRow[0] = CCAClassLinkRow[0];
            CCAClassRow.AndOrRF(0, ~FieldFlags.NONE, FieldFlags.READONLY);
            // Production field 1 takes the link row's field 17, the same field that decides
            // whether the row is copied.
            CCAClassRow[1] = CCAClassLinkRow[17];
            CCAClassRow.AndOrRF(1, ~FieldFlags.NONE, FieldFlags.READONLY);
            // Classes 13 and 14 set byte 0 to 1 and copy fields 19 and 40. Class 13 also sets
            // field 43 from the link row's NCSum of fields 43 and 13.
            if ((CCAClassRow[0] == 14) || (CCAClassRow[0] == 13))
            {
              CCAClassRow.B[0] = 1;
              CCAClassRow[19] = CCAClassLinkRow[19];
              CCAClassRow.AndOrRF(19, ~FieldFlags.NONE, FieldFlags.READONLY);
              CCAClassRow[40] = CCAClassLinkRow[40];
              CCAClassRow.AndOrRF(40, ~FieldFlags.NONE, FieldFlags.READONLY);
              if (CCAClassRow[0] == 13) {
                CCAClassRow[43] = CCAClassLinkRow.NCSum(new int[] { 43, 13 });
                CCAClassRow.AndOrRF(43, ~FieldFlags.NONE, FieldFlags.READONLY);
              }
            }
            if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
            {
              // The provincial class in field 20 is flagged OVERRIDE only when the link's
              // provincial class differs from its federal class. Otherwise it takes the federal
              // class with OVERRIDE and EDITED removed.
              if (CCAClassLinkRow[0] != CCAClassLinkRow.PeekR(20))
              {
                CCAClassRow[20] = CCAClassLinkRow.PeekR(20);
                CCAClassRow.AndOrRF(20, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
              }
              else
              {
                CCAClassRow[20] = CCAClassLinkRow.PeekR(0);
                CCAClassRow.AndOrRF(20, ~(FieldFlags.OVERRIDE|FieldFlags.EDITED), 0);
              }
              // Provincial field 21 is written and overridden only when link fields 17 and 37
              // differ. Otherwise only its flags are cleared, and its value is not touched.
              if (CCAClassLinkRow.PeekR(17) != CCAClassLinkRow.PeekR(37))
              {
                CCAClassRow[21] = CCAClassLinkRow.PeekR(37);
                CCAClassRow.AndOrRF(21, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
              }
              else
              {
                CCAClassRow.AndOrRF(21, ~(FieldFlags.OVERRIDE|FieldFlags.EDITED), 0);
              }
              // Byte 7 is copied and flagged OVERRIDE on every pass.
              CCAClassRow.B[7] = CCAClassLinkRow.PeekB(7);
              CCAClassRow.AndOrBF(7, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
              if (CCAClassRow.PeekR(20) == 13)
              {
                // For a provincial class 13, field 63 is set to link fields 63 + 33 only when that
                // sum differs from the federal 43 + 13. Example: 500 + 200 against 600 + 100
                // writes nothing, while 500 + 200 against 400 + 100 writes 700 flagged OVERRIDE.
                if (CCAClassLinkRow.PeekR(63) + CCAClassLinkRow.PeekR(33) != CCAClassLinkRow.PeekR(43) + CCAClassLinkRow.PeekR(13))
                {
                  CCAClassRow[63] = CCAClassLinkRow.PeekR(63) + CCAClassLinkRow.PeekR(33);
                  CCAClassRow.AndOrRF(63, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
                }
              }
            }



            if (CCAStubClassLinkRow != null)
            {
              // Because && binds tighter than ||, the asset is copied when stub field 9 is zero,
              // or when field 9 is positive and byte 2 equals 1.
              if ((CCAStubClassLinkRow.PeekR(9) > 0) && (CCAStubClassLinkRow.PeekB(2) == 1) || CCAStubClassLinkRow.PeekR(9) == 0)
              {
                // attempt to find asset row in prod table, creating a link if necessary
                CCAAssetRow = CCAStubClassLinkRow.FindLinkSingle(CCAAsset);
                if (CCAAssetRow == null) {
                  // A new production asset row is also linked to the class row found or created
                  // above.
                  TSingleGroup CCAAssetClassLink = T1TaxUtil.CreateLink(CCAStubClassLinkRow, CCAAsset);
                  CCAAssetClassLink.AddLink(CCAClassRow);
                  CCAAssetRow = CCAAssetClassLink;
                }

                // copy asset data
                CCAAssetRow.S[0] = CCAStubClassLinkRow.S[0];
                CCAAssetRow.AndOrSF(0, ~FieldFlags.NONE, FieldFlags.READONLY);
                CCAAssetRow[5] = CCAStubClassLinkRow[5];
                CCAAssetRow.AndOrRF(5, ~FieldFlags.NONE, FieldFlags.READONLY);
                if (CCAAssetRow[5] == 14 || CCAAssetRow[5] == 13)
                {
                  CCAAssetRow.B[0] = 1;
                }
                // Field 13 gets MathUtil.CFindPos of stub fields 13 + 7 − 10. Example: 1000 + 200
                // − 300 passes 900.
                CCAAssetRow[13] = MathUtil.CFindPos(CCAStubClassLinkRow.PeekR(13) + CCAStubClassLinkRow.PeekR(7) - CCAStubClassLinkRow.PeekR(10));
                CCAAssetRow.AndOrRF(13, ~FieldFlags.NONE, FieldFlags.READONLY);
                // Field 18 comes from stub field 18 when positive, or from stub field 17 when
                // field 6 is positive. Otherwise it keeps its value but is still made read-only.
                if (CCAStubClassLinkRow.PeekR(18) > 0)
                {
                  CCAAssetRow[18] = CCAStubClassLinkRow.PeekR(18);
                }
                else if (CCAStubClassLinkRow[6] > 0)
                {
                  CCAAssetRow[18] = CCAStubClassLinkRow.PeekR(17);
                }
                CCAAssetRow.AndOrRF(18, ~FieldFlags.NONE, FieldFlags.READONLY);
                // Field 12 works the same way from stub fields 12 + 6 − 9.
                CCAAssetRow[12] = MathUtil.CFindPos(CCAStubClassLinkRow.PeekR(12) + CCAStubClassLinkRow.PeekR(6) - CCAStubClassLinkRow.PeekR(9));
                CCAAssetRow.AndOrRF(12, ~FieldFlags.NONE, FieldFlags.READONLY);
                CCAAssetRow[19] = CCAStubClassLinkRow.PeekR(19);
                CCAAssetRow.AndOrRF(19, ~FieldFlags.NONE, FieldFlags.READONLY);

                if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
                {
                  // The provincial class in field 25 is overridden only when it differs from the
                  // federal class in field 5. Otherwise it mirrors field 5 with its flags cleared.
                  if (CCAAssetRow[5] != CCAStubClassLinkRow.PeekR(25))
                  {
                    CCAAssetRow[25] = CCAStubClassLinkRow.PeekR(25);
                    CCAAssetRow.AndOrRF(25, ~FieldFlags.NONE, FieldFlags.OVERRIDE);
                  }
                  else
                  {
                    CCAAssetRow[25] = CCAAssetRow.PeekR(5);
                    CCAAssetRow.AndOrRF(25, ~(FieldFlags.OVERRIDE|FieldFlags.EDITED), 0);
                  }
                  if (CCAAssetRow[12] != MathUtil.CFindPos(CCAStubClassLinkRow.PeekR(32) + CCAStubClassLinkRow.PeekR(TPF1YStringLengthMax) - CCAStubClassLinkRow.PeekR(29)))
                  {
                    CCAAssetRow[32] = MathUtil.CFindPos(CCAStubClassLinkRow.PeekR(32) + CCAStubClassLinkRow.PeekR(TPF1YStringLengthMax) - CCAStubClassLinkRow.PeekR(29));
                    CCAAssetRow.AndOrRF(32, ~FieldFlags.NONE, FieldFlags.READONLY);
                  }

                  // Provincial field 33 is written from stub fields 33 + 27 − 30 only when that
                  // result differs from federal field 13, and is otherwise left as it is.
                  if (CCAAssetRow[13] != MathUtil.CFindPos(CCAStubClassLinkRow.PeekR(33) + CCAStubClassLinkRow.PeekR(27) - CCAStubClassLinkRow.PeekR(30)))
                  {
                    CCAAssetRow[33] = MathUtil.CFindPos(CCAStubClassLinkRow.PeekR(33) + CCAStubClassLinkRow.PeekR(27) - CCAStubClassLinkRow.PeekR(30));
                    CCAAssetRow.AndOrRF(33, ~FieldFlags.NONE, FieldFlags.READONLY);
                  }
                  if (CCAAssetRow[19] != CCAAssetRow.PeekR(29))
                  {
                    CCAAssetRow[29] = CCAStubClassLinkRow.PeekR(29);
                    CCAAssetRow.AndOrRF(29, ~FieldFlags.NONE, FieldFlags.READONLY);

                  }
                }
              }
            }
            if (Recurse) {
              CalcDebug.SetDebug(T1Client, T1Spouse, true);
            }
          }
          else {
            // Rows with nothing to copy keep their production class row but lose all of its links.
            CCAClassRow = CCAClassLinkRow.FindLinkSingle(CCAClass);
            if (CCAClassRow != null) {
              CCAClassRow.RemoveAllLinks();
            }
          }

        }
      }
    }

    public static void CalcBusiness_CleanUpCCATables(TExpandingGroup CCAAssetGroup, TExpandingGroup CCAClassGroup, TExpandingGroup CCALink, TExpandingGroup ChangedT2038Table)
    {
      int I;
      int O;
      TSingleGroup CCAClassRow;
      // O is reused as the flag-scan counter below. The outer loop tests only I, so that reuse
      // does not change its course.
      for (O = CCAClassGroup.GroupCount - 1, I = O; I >= 0; I--)
      {
        CCAClassRow = CCAClassGroup[I];
        if (ChangedT2038Table == null || CCAClassRow.FindLinkSingle(ChangedT2038Table) == null)
        {
          CCAClassRow[5] = 0;
          if (((int)CCAClassRow.RF[0] & (int)FieldFlags.R_CHANGED) == (int)FieldFlags.R_CHANGED && CCAClassRow.FindLinkSingle(CCAAssetGroup) == null)
          { // delete if there are no edits in here and empty and not linked to an asset or ucc
            if (CCALink == null || CCAClassRow.FindLinkSingle(CCALink) == null)
            {
              bool OtherEdits = false;
              // The three scans stop at the first real, string or byte field marked EDITED.
              for (O = CCAClassRow.RealCount - 1; (!OtherEdits) && O >= 0; O--)
              {
                if (((int)CCAClassRow.RF[O] & (int)FieldFlags.EDITED) == (int)FieldFlags.EDITED)
                {
                  OtherEdits = true;
                }
              }
              for (O = CCAClassRow.StringCount - 1; (!OtherEdits) && O >= 0; O--)
              {
                if (((int)CCAClassRow.SF[O] & (int)FieldFlags.EDITED) == (int)FieldFlags.EDITED)
                {
                  OtherEdits = true;
                }
              }
              for (O = CCAClassRow.ByteCount - 1; (!OtherEdits) && O >= 0; O--)
              {
                if (((int)CCAClassRow.BF[O] & (int)FieldFlags.EDITED) == (int)FieldFlags.EDITED)
                {
                  OtherEdits = true;
                }
              }
              // A row is deleted when, with no edits, IsEmptyIncludes over the index lists {1, 6},
              // {0} and {} is true. It is also deleted when CCALink is given, there are no edits,
              // and field 1 is READONLY.
              if ((CCAClassRow.IsEmptyIncludes(new int[2] { 1, 6 }, new int[1] { 0 }, new int[0]) && !OtherEdits) || (CCALink != null && !OtherEdits && (CCAClassRow.RF[1] & FieldFlags.READONLY) == FieldFlags.READONLY))
              {
                CCAClassGroup.DeleteGroup(I);
              }
              else
              {
                // Rows that are kept lose the flags on fields 0 and 1, so they are not
                // reconsidered as changed.
                CCAClassRow.AndOrRF(0, ~(FieldFlags.EDITED|FieldFlags.READONLY|FieldFlags.R_CHANGED), 0);
                CCAClassRow.AndOrRF(1, ~(FieldFlags.EDITED|FieldFlags.READONLY), 0);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// For each asset row linked to a CCA class row, builds a description from the
    /// mstCCALinkDescription resource using the class row's 1-based slip number and its string 0.
    /// Example: SlipNo 0 gives "1". The unchanged asset row is found by index through
    /// FindSpouseCCARow.
    /// </summary>
    static public void CalcBusiness_CCAPart1_ShowLinkTo(T12012Client T1Client, T12012Client Changed, T12012Client UnChanged, TExpandingGroup CCATable, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, bool Recurse) {
      int I;
      TSingleGroup AssetRow;
      TSingleGroup UnChangedAssetRow;
      TSingleGroup CCAClassGroup;
      string S;

      for (I = 0; I < AssetTable.GroupCount; I++) {
        AssetRow = AssetTable[I];
        UnChangedAssetRow = T1TaxUtil.FindSpouseCCARow(ucAssetTable, I);
        CCAClassGroup = AssetRow.FindLinkSingle(CCATable);
        if (CCAClassGroup != null) {
          S = String.Format(T1Client.ResourceStrings[T12012Main.mstCCALinkDescription], (CCAClassGroup.SlipNo + 1).ToString(), CCAClassGroup.PeekS(0));
          // The texts are compared in lower case, so a difference only in case causes no write.
          // Debugging is off for each write and is turned back on only when Recurse is true.
          if (AssetRow.S[1].ToLower().CompareTo(S.ToLower()) != 0) {
            Changed.Debugging = false;
            AssetRow.S[1] = S;
            if (Recurse) {
              Changed.Debugging = true;
            }

            if (UnChangedAssetRow != null) {
              UnChanged.Debugging = false;
              UnChangedAssetRow.S[1] = S;
              if (Recurse) {
                UnChanged.Debugging = true;
              }
            }
          }
        }
      }
    }
  }
}
