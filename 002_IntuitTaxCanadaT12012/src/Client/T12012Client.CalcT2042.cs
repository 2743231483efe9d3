/*
 * Computes one numbered copy of a T2042 business group for a client and, when present, the spouse.
 * It first picks whose records drive the calculation. It then sets the period dates and read-only
 * flags from any linked partnership copy, runs the CCA and CEC routines, and builds income,
 * expense and net totals. MandatoryInventoryAdjustment then adds the inventory adjustment, the net
 * amount is split over the owner rows, and the per-person step runs for each side. Almost every
 * write goes through StructUtil with both the data group and the opposite group, so the order of
 * writes matters: each total reads fields set just before it.
 */
using System;
using ProFileTL;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
  public partial class T12012Client : T1Client
  {
    /// <summary>
    /// Works on an inventory group and its business group, each optionally paired with the other
    /// spouse's copy. Every step writes its value through StructUtil with both copies. A null
    /// UnChangedInv or UnChangedBus means there is no spouse side. The business group's Name
    /// chooses which of two field layouts to read and write: 76, 77 and 78, or 97, 102 and 103.
    /// Field 4 is the result, and it is written back into the business group.
    /// </summary>
    public static void MandatoryInventoryAdjustment(TSingleGroup ChangedInv, TSingleGroup UnChangedInv, TSingleGroup ChangedBus, TSingleGroup UnChangedBus, decimal DesignatedRate, bool AClientOwns, bool ASpouseOwns)
    {
      LogProcedure("subprocedure MandatoryInventoryAdjustment");
      int I;
      // Shares every sixth field from 39 to 159, which is the first field of each row used below,
      // with the spouse copy.
      if (UnChangedInv != null)
      {
        for (I = 39; I <= 162; I = I + 6)
          StructUtil.Share2Values(ChangedInv, I, UnChangedInv, I);
      }
      if (UnChangedInv != null)
      {
        for (I = 40; I <= 148; I = I + 6)
        {
          StructUtil.Share2Values(ChangedInv, I, UnChangedInv, I);
          StructUtil.Share2Values(ChangedInv, I + 1, UnChangedInv, I + 1);
        }
        StructUtil.Share2Values(ChangedInv, 160, UnChangedInv, 160);
        StructUtil.Share2Values(ChangedInv, 161, UnChangedInv, 161);
      }
      // Runs one row per step for I = 42, 48, … 162. For I = 42, field 42 gets DesignatedRate,
      // field 43 gets CDollar((field 40 + field 41) × field 42 / 100), and field 44 gets the
      // smaller of field 39 and field 43. The next lines read ChangedInv[I] back as that
      // percentage.
      for (I = 42; I <= 165; I = I + 6)
      {
        StructUtil.Spouse2Values(ChangedInv, UnChangedInv, I, DesignatedRate);
        // Only the row with I = 156 takes its base from the single field I-3 instead of the sum of
        // fields I-2 and I-1.
        if (I + 1 == 157)
          StructUtil.Spouse2Values(ChangedInv, UnChangedInv, I + 1, MathUtil.CDollar(ChangedInv[I - 3] * ChangedInv[I] / 100));
        else
          StructUtil.Spouse2Values(ChangedInv, UnChangedInv, I + 1, MathUtil.CDollar(ChangedInv.Sum(I - 2, I - 1) * ChangedInv[I] / 100));
        StructUtil.Spouse2Values(ChangedInv, UnChangedInv, I + 2, MathUtil.CFindMin(ChangedInv[I - 3], ChangedInv[I + 1]));
        // When field I+2 holds the minimum just computed, it can never exceed field I-3. The audit
        // therefore fires when the rate-based amount is larger than field I-3. For example, field
        // I-3 = 1000 and field I+1 = 1400 give 1000, which is below 1400. The audit is raised on
        // each side whose ownership flag is set.
        if (ChangedInv[I + 2] > ChangedInv[I - 3] || ChangedInv[I + 2] < ChangedInv[I + 1])
        {
          if (AClientOwns)
            ChangedInv.Client.AddAudit2(T12012Main.adInvalidT2042Inventory, ChangedInv, OFDType.General, I + 2);
          if (ASpouseOwns)
            UnChangedInv.Client.AddAudit2(T12012Main.adInvalidT2042Inventory, UnChangedInv, OFDType.General, I + 2);
        }
      }
      // Field 0 totals the capped amounts of the last six rows only (I = 132 to 162). Earlier rows
      // do not feed it.
      StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 0, ChangedInv.NCSum(134, 140, 146, 152, 158, 164));
      if (UnChangedInv != null)
        StructUtil.Share2Values(ChangedInv, 1, UnChangedInv, 1);
      StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 2, ChangedInv.Sum(0, 1));
      // Field 3 is taken from the negated business amount through CFindPos. Field 4 is the smaller
      // of the sum in field 2 and that amount. Field 4 is written back to field 78 or field 103 of
      // the business group, depending on its layout.
      if (ChangedBus.Name == "T2042")
        StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 3, MathUtil.CFindPos(-ChangedBus[76]));
      else
        StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 3, MathUtil.CFindPos(-ChangedBus[97]));
      StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 4, MathUtil.CFindMin(ChangedInv[2], ChangedInv[3]));
      if (ChangedBus.Name == "T2042")
        StructUtil.Spouse2Values(ChangedBus, UnChangedBus, 78, ChangedInv[4]);
      else
        StructUtil.Spouse2Values(ChangedBus, UnChangedBus, 103, ChangedInv[4]);
      if (UnChangedInv != null)
        StructUtil.Share2Values(ChangedInv, 10, UnChangedInv, 10);
      StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 11, ChangedInv[4]);
      // Field 12 is CFindPos of field 10 minus field 11. Field 11 repeats field 4, the adjustment
      // just written to the business group.
      StructUtil.Spouse2Values(ChangedInv, UnChangedInv, 12, MathUtil.CFindPos(ChangedInv[10] - ChangedInv[11]));
      // Field 13 is tied to field 77 or field 102 of the business group. With a spouse, all four
      // copies are shared in one call; without one, only the two data groups are linked.
      if (UnChangedInv != null)
      {
        if (ChangedBus.Name == "T2042")
          StructUtil.ShareValues(StructUtil.ValueRef(ChangedInv, 13), StructUtil.ValueRef(UnChangedInv, 13), StructUtil.ValueRef(ChangedBus, 77), StructUtil.ValueRef(UnChangedBus, 77));
        else
          StructUtil.ShareValues(StructUtil.ValueRef(ChangedInv, 13), StructUtil.ValueRef(UnChangedInv, 13), StructUtil.ValueRef(ChangedBus, 102), StructUtil.ValueRef(UnChangedBus, 102));
      }
      else
      {
        if (ChangedBus.Name == "T2042")
          StructUtil.Share2Values(ChangedInv, 13, ChangedBus, 77);
        else
          StructUtil.Share2Values(ChangedInv, 13, ChangedBus, 102);
      }
      // An amount in field 13 above the limit in field 12 raises an audit on the data copy. It is
      // also raised on the spouse copy when one exists.
      if (ChangedInv[13] > ChangedInv[12])
      {
        ChangedInv.Client.AddAudit2(T12012Main.adInvalidOptionalInventoryAdjustment, ChangedInv, OFDType.General, 13);
        if (UnChangedInv != null)
          UnChangedInv.Client.AddAudit2(T12012Main.adInvalidOptionalInventoryAdjustment, UnChangedInv, OFDType.General, 13);
      }
    }
    /// <summary>
    /// ACopyNo selects the same copy number in every per-copy group of both persons. Recurse is
    /// passed on unchanged to CalcBusiness_CalcCCA.
    /// </summary>
    public static void CalcBusiness_CalcT2042(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo, bool Recurse)
    {
      T12012Client T1Data;
      T12012Client T1Opposite;
      TSingleGroup T2042Data;
      TSingleGroup T2042Link;
      TSingleGroup T2042SpouseData;
      TSingleGroup T2042SpouseLink;
      TSingleGroup T2042Client;
      TSingleGroup T2042SpouseClient;
      TSingleGroup T2042INV;
      TSingleGroup T2042SpouseINV;
      TSingleGroup T5013;
      TExpandingGroup T2042Owners;
      TExpandingGroup T2042SpouseOwners;
      TExpandingGroup T2042CCALinkClass;
      TExpandingGroup T2042CCALinkAsset;
      TExpandingGroup T2042CCASpouseClass;
      TExpandingGroup T2042CCASpouseAsset;
      int I;
      decimal TPA = 0m;
      decimal NetCapitalDeduction = 0m;
      decimal LoggingBalance = 0m;
      decimal SUCCAProceeds = 0m;

      if (T1Spouse != null)
      {
        // Choosing the spouse here swaps the roles for the rest of the method. Every "Data" group
        // then comes from the spouse, and every "Spouse"/"Opposite" group comes from the client.
        if ((T1Spouse.T2042.CombinationChanges(ACopyNo) & FormCombination.C2042Personal) != 0 || T1Spouse.T2042[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null)   // spouse is Personal business(have link with T5013)
        {
          T1Data = T1Spouse;
          T1Opposite = T1Client;
        }
        else
        {
          T1Data = T1Client;
          T1Opposite = T1Spouse;
        }
      }
      else
      {
        T1Data = T1Client;
        T1Opposite = T1Spouse;
      }
      T2042Data = T1Data.T2042[ACopyNo];
      T2042Client = T1Data.T2042Client[ACopyNo];
      T2042Owners = T1Data.T2042Owners[ACopyNo];
      T2042INV = T1Data.T2042INV[ACopyNo];
      // Only a partnership-type copy, with byte 1 set to PartnershipT2042, looks for a linked
      // T2042 copy. Its CCA class and asset groups are taken from the linked copy's CopyNo, not
      // from ACopyNo.
      if (T2042Data.B[1] == (byte)BusinessType.PartnershipT2042)
      {
        T2042Link = T2042Data.FindLinkSingle(T1Data.T2042);
        if (T2042Link != null)
        {
          T2042CCALinkClass = T1Data.T2042CCAClass[T2042Link.CopyNo];
          T2042CCALinkAsset = T1Data.T2042CCAAsset[T2042Link.CopyNo];
        }
        else
        {
          T2042CCALinkClass = null;
          T2042CCALinkAsset = null;
        }
      }
      else
      {
        T2042Link = null;
        T2042CCALinkClass = null;
        T2042CCALinkAsset = null;
      }
      if (T1Opposite != null)
      {
        T2042SpouseData = T1Opposite.T2042[ACopyNo];
        T2042SpouseClient = T1Opposite.T2042Client[ACopyNo];
        T2042SpouseOwners = T1Opposite.T2042Owners[ACopyNo];
        T2042SpouseINV = T1Opposite.T2042INV[ACopyNo];
        // The opposite side's CCA link is looked up only when the data side is a partnership. Any
        // failed lookup leaves both spouse CCA groups null.
        if (T2042Data.B[1] == (byte)BusinessType.PartnershipT2042)
        {
          if (T2042SpouseData.FindLinkSingle(T1Opposite.T2042) != null)
          {
            T2042SpouseLink = T2042SpouseData.FindLinkSingle(T1Opposite.T2042);
            if (T2042SpouseLink != null)
            {
              T2042CCASpouseClass = T1Opposite.T2042CCAClass[T2042SpouseLink.CopyNo];
              T2042CCASpouseAsset = T1Opposite.T2042CCAAsset[T2042SpouseLink.CopyNo];
            }
            else
            {
              T2042CCASpouseClass = null;
              T2042CCASpouseAsset = null;
            }
          }
          else
          {
            T2042CCASpouseClass = null;
            T2042CCASpouseAsset = null;
          }
        }
        else
        {
          T2042CCASpouseClass = null;
          T2042CCASpouseAsset = null;
        }
      }
      else
      {
        T2042SpouseData = null;
        T2042SpouseClient = null;
        T2042SpouseOwners = null;
        T2042SpouseINV = null;
        T2042CCASpouseClass = null;
        T2042CCASpouseAsset = null;
      }
      // For business type 0, a blank line is appended to the other-income and other-expense lists.
      // With a spouse, both lists and their flags are shared so that the two copies stay aligned.
      if (T2042Data.PeekB(3) == (byte)0)
      {
        T1Data.T2042OtherIncome[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
        T1Data.T2042OtherExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
        if (T1Opposite != null)
        {
          StructUtil.Share2ExpandingGroupsAndFlags(T1Data.T2042OtherIncome[ACopyNo], T1Opposite.T2042OtherIncome[ACopyNo]);
          StructUtil.Share2ExpandingGroupsAndFlags(T1Data.T2042OtherExpenses[ACopyNo], T1Opposite.T2042OtherExpenses[ACopyNo]);
        }
      }
      // These are the column indices into T5013.R used for the two caps. They are swapped when the
      // T5013 is found through the opposite person, and they are passed in reverse order to the
      // opposite person's per-person step.
      int tFarmingCap = 72;
      int tFishingCap = 71;
      if (T2042Data.PeekB(3) == (byte)1)  // Farming
      {
        // The T5013 is looked up on the data side first, then on the opposite side. If neither
        // side has a link, Spouse2Bytes rewrites byte 3 to 2, so the later tests of B[3] == 0 take
        // the non-zero branches.
        T5013 = T2042Data.FindLinkSingle(T1Data.T5013Table);
        if (T5013 == null && T2042SpouseData != null)
        {
          T5013 = T2042SpouseData.FindLinkSingle(T1Opposite.T5013Table);
          tFarmingCap = 71;
          tFishingCap = 72;
        }
        if (T5013 == null)
        {
          StructUtil.Spouse2Bytes(T2042Data, T2042SpouseData, 3, (byte)2);   // Change to SmallBusiness
        }
      }
      else
      {
        T5013 = null;
      }
      CalcBusiness_CalcPreparerAddress(T1Client, T2042Data, T2042SpouseData, 9);
      // Copies two identity strings from each person's own T1 records into the matching client
      // group.
      T2042Client.S[1] = T1Data.T1Calc.S[0];
      if (T2042SpouseClient != null)
        T2042SpouseClient.S[1] = T1Opposite.T1Calc.S[0];
      T2042Client.S[2] = T1Data.T1.S[10];
      if (T2042SpouseClient != null)
        T2042SpouseClient.S[2] = T1Opposite.T1.S[10];

      // Eligible for cindition of fetch
      if (T2042Link == null)
      {
        // Without a link, the command bits on field 1 are cleared so the start date stays
        // editable. An empty start date defaults to TaxConstants.StartOfTaxYear. The end date in
        // field 2 is the earlier of EndOfTaxYear and DateUtil.YearEnd of the start date.
        T2042Data.RF[1] = (T2042Data.RF[1] & ~FieldFlags.CmdMask);
        if (T2042SpouseData != null)
          T2042SpouseData.RF[1] = (T2042SpouseData.RF[1] & ~FieldFlags.CmdMask);
        if (T2042Data.PeekR(1) == 0)
        {
          if (T2042SpouseData != null)
            StructUtil.Assign2Values(T2042Data, 1, T2042SpouseData, 1, TaxConstants.StartOfTaxYear);
          else
            T2042Data[1] = TaxConstants.StartOfTaxYear;
        }
        else
        {
          T1TaxUtil.SpouseShare2Values(T2042Data, 1, T2042SpouseData, 1);
        }
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 2, MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(Convert.ToInt32(T2042Data[1]))));
      }
      else
      {
        // With a link, fields 1 to 4 are made read-only and driven by the linked copy. The start
        // date is the day after the link's field 2, but no later than EndOfTaxYear. The end date
        // is always EndOfTaxYear.
        T2042Data.RF[1] = T2042Data.RF[1] | FieldFlags.CmdRO;
        if (T2042SpouseData != null)
          T2042SpouseData.RF[1] = T2042SpouseData.RF[1] | FieldFlags.CmdRO;
        StructUtil.Spouse2Values(T2042Data,
                                 T2042SpouseData,
                                 1, MathUtil.CFindMin((T2042Link[2] + 1), TaxConstants.EndOfTaxYear));
        StructUtil.Spouse2Values(T2042Data,
                                 T2042SpouseData,
                                 2, TaxConstants.EndOfTaxYear);
      }
      if (T2042Link == null)
      {
        // Fields 3 and 4 follow the same rule as field 1. Without a link they are freed; with a
        // link they are locked and copied from the same fields of the linked copy.
        for (I = 3; I <= 4; I = I + 1)
        {
          T2042Data.RF[I] = (T2042Data.RF[I] & ~FieldFlags.CmdMask);
          if (T2042SpouseData != null)
            T2042SpouseData.RF[I] = (T2042SpouseData.RF[I] & ~FieldFlags.CmdMask);

        }
      }
      else
      {
        for (I = 3; I <= 4; I = I + 1)
        {
          T2042Data.RF[I] = T2042Data.RF[I] | FieldFlags.CmdRO;
          if (T2042SpouseData != null)
            T2042SpouseData.RF[I] = T2042SpouseData.RF[I] | FieldFlags.CmdRO;
          StructUtil.Spouse2Values(T2042Data,
                                   T2042SpouseData,
                                   I, T2042Link[I]);
        }
      }
      if (T2042Data.B[3] == (byte)0)
      {
        // The day count from start to end, inclusive, is divided by 365 and passed to EFindMinMax
        // with bounds 0 and 1. For example, a 183-day period gives about 0.501.
        double aFiscalYearRatio = Convert.ToDouble(MathUtil.EFindMinMax(Convert.ToDouble((T2042Data[2] - T2042Data[1] + 1) / 365m), 0d, 1d));
        decimal tOldTPA = 0m;
        decimal tOldTPASpouse = 0m;
        // tOldTPA and tOldTPASpouse accumulate across the calls through ref. With a spouse, the
        // routine runs twice, once with each person's auto groups. Both totals feed fields 122 and
        // 85 below.
        if (T1Spouse == null)
          CalcBusiness_LinkBusinessAutoCCA(T2042Data, null, T1Data.T2042CCATable[ACopyNo], T1Data.AutoBusiness, T1Data.AutoAllocationBusiness, T1Data.AutoBusinessCCA, null, null, ref tOldTPA, ref tOldTPASpouse);
        else
        {
          // After the auto links, CalcBusiness_CalcCCA runs in its single or two-person form. It
          // fills NetCapitalDeduction and SUCCAProceeds by ref. It receives ownership from
          // T2042Owners rows 0 and 1 and field 108 as its disposal field.
          CalcBusiness_LinkBusinessAutoCCA(T2042Data, T2042SpouseData, T1Data.T2042CCATable[ACopyNo], T1Data.AutoBusiness, T1Data.AutoAllocationBusiness, T1Data.AutoBusinessCCA, T2042SpouseData, T1Opposite.T2042CCATable[ACopyNo], ref tOldTPA, ref tOldTPASpouse);
          CalcBusiness_LinkBusinessAutoCCA(T2042Data, T2042SpouseData, T1Data.T2042CCATable[ACopyNo], T1Opposite.AutoBusiness, T1Opposite.AutoAllocationBusiness, T1Opposite.AutoBusinessCCA, T2042SpouseData, T1Opposite.T2042CCATable[ACopyNo], ref tOldTPA, ref tOldTPASpouse);
        }

        // run calc CCA
        if (T1Spouse == null)
          CalcBusiness_CalcCCA(
                               T1Client,
                               T1Spouse,
                               T1Data,                               // TaxClient1
                               T2042Data,                            // T2042Data
                               108,                                  // CostOfBusDisp
                               T1Data.T2042CCAAsset[ACopyNo],        // T2042CCAAsset
                               T1Data.T2042AssetList[ACopyNo],       // T2042AssetList
                               T1Data.T2042CCAClass[ACopyNo],        // T2042CCAClass
                               T2042CCALinkClass,                    // T2042CcaSpouseClass
                               T2042CCALinkAsset,                    // T2042CcaSpouseAsset
                               T1Data.T2038STable,                   // T2038STable
                               T1Data.T2042CCASummary[ACopyNo],      // T2042CCASummary
                               T1Data.T2042CCATable[ACopyNo],        // T2042CCATable
                               T1Data.T2042EquipmentAdditions[ACopyNo], // T2042EquipmentAdditions
                               T1Data.T2042EquipmentDispositions[ACopyNo],                         // T2042EquipmentDispositions
                               T1Data.T2042BuildingAdditions[ACopyNo], // T2042BuildingAdditions
                               T1Data.T2042BuildingDispositions[ACopyNo], // T2042BuildingDispositions
                               T1Data.T2042CCABefore[ACopyNo],
                               null,                                 // Tax Client2
                               null,                                 // T2042Spouse
                               null,                                 // T2042CCAAssetSpouse
                               null,
                               null,                                 // T2042CCAClassSpouse
                               null,
                               null,
                               null,                                 // T2038STableSpouse
                               null,                                 // T2042CCASummarySpouse
                               null,                                 // T2042CCATableSpouse
                               null,                                 // T2042EquipmentAdditionsSpouse
                               null,                                 // T2042EquipmentDispositionsSpouse
                               null,                                 // T2042BuildingAdditionsSpouse
                               null,                                 // T2042BuildingDispositionsSpouse
                               T2042CCALinkClass,
                               T2042CCALinkAsset,
                               aFiscalYearRatio,                     // aFiscalYearRatio
                               T2042Data[1],                         // StartDate
                               T2042Data[2],                         // EndDate
                               T2042Owners[0].R[0],                  // CenturyOwnership
                               T2042Owners[1].R[0],                  // SpouseOwnership
                               ref NetCapitalDeduction,              // NetCapitalDeduction
                               ref SUCCAProceeds,
                               T2042Data.S[3],
                               Recurse);
        else
          CalcBusiness_CalcCCA(
                       T1Client,
                       T1Spouse,
                       T1Data,                              // TaxClient1
                       T2042Data,                           // T2042Data
                       108,                                 // CostOfBusDisp
                       T1Data.T2042CCAAsset[ACopyNo],       // T2042CCAAsset
                       T1Data.T2042AssetList[ACopyNo],      // T2042AssetList
                       T1Data.T2042CCAClass[ACopyNo],       // T2042CCAClass
                       T2042CCALinkClass,                   // T2042CcaSpouseClass
                       T2042CCALinkAsset,                   // T2042CcaSpouseAsset
                       T1Data.T2038STable,                  // T2038STable
                       T1Data.T2042CCASummary[ACopyNo],     // T2042CCASummary
                       T1Data.T2042CCATable[ACopyNo],       // T2042CCATable
                       T1Data.T2042EquipmentAdditions[ACopyNo], // T2042EquipmentAdditions
                       T1Data.T2042EquipmentDispositions[ACopyNo],                         // T2042EquipmentDispositions
                       T1Data.T2042BuildingAdditions[ACopyNo], // T2042BuildingAdditions
                       T1Data.T2042BuildingDispositions[ACopyNo], // T2042BuildingDispositions
                       T1Data.T2042CCABefore[ACopyNo],
                       T1Opposite,                          // Tax Client2
                       T2042SpouseData,                     // T2042Spouse
                       T1Opposite.T2042CCAAsset[ACopyNo],   // T2042CCAAssetSpouse
                       T1Opposite.T2042AssetList[ACopyNo],
                       T1Opposite.T2042CCAClass[ACopyNo],   // T2042CCAClassSpouse
                       T2042CCASpouseClass,
                       T2042CCASpouseAsset,
                       T1Opposite.T2038STable,              // T2038STableSpouse
                       T1Opposite.T2042CCASummary[ACopyNo], // T2042CCASummarySpouse
                       T1Opposite.T2042CCATable[ACopyNo],   // T2042CCATableSpouse
                       T1Opposite.T2042EquipmentAdditions[ACopyNo], // T2042EquipmentAdditionsSpouse
                       T1Opposite.T2042EquipmentDispositions[ACopyNo], // T2042EquipmentDispositionsSpouse
                       T1Opposite.T2042BuildingAdditions[ACopyNo], // T2042BuildingAdditionsSpouse
                       T1Opposite.T2042BuildingDispositions[ACopyNo], // T2042BuildingDispositionsSpouse
                       T1Opposite.T2042CCABefore[ACopyNo],  // T2042CCABeforeSpouse
                       T2042CCALinkClass,
                       aFiscalYearRatio,                    // aFiscalYearRatio
                       T2042Data[1],                        // StartDate
                       T2042Data[2],                        // EndDate
                       T2042Owners[0].R[0],                 // CenturyOwnership
                       T2042Owners[1].R[0],                 // SpouseOwnership
                       ref NetCapitalDeduction,             // NetCapitalDeduction
                       ref SUCCAProceeds,
                       T2042Data.S[3],
                       Recurse);
        // calc CEC
        if (T1Spouse == null)
        {
          // Without a spouse, the spouse CEC groups are null and the spouse ownership is 0. TPA is
          // returned, and LoggingBalance is filled by ref. The flag passed is whether byte 0 of
          // the data group equals 1.
          TPA = CalcBusiness_CalcCEC(T1Data.T2042CEC[ACopyNo],
                                     T1Data.T2042CECClient[ACopyNo],
                                     null,
                                     null,
                                     T2042Data[2],
                                     T2042Owners[0].R[0],
                                     0,
                                     ref LoggingBalance,
                                     (T2042Data.B[0] == 1),
                                     aFiscalYearRatio,
                                     true);
        }
        else
        {
          TPA = CalcBusiness_CalcCEC(T1Data.T2042CEC[ACopyNo],
                                     T1Data.T2042CECClient[ACopyNo],
                                     T1Opposite.T2042CEC[ACopyNo],
                                     T1Opposite.T2042CECClient[ACopyNo],
                                     T2042Data[2],
                                     T2042Owners[0].R[0],
                                     T2042SpouseOwners[0].R[0],
                                     ref LoggingBalance,
                                     (T2042Data.B[0] == 1),
                                     aFiscalYearRatio,
                                     true);
        }
        // The order matters here. Field 85 must be set before field 42 adds the column-0 total of
        // the other-income slips, and field 42 before field 43 sums fields 10 to 18 and 20 to 42.
        // Field 19 is left out of that sum.
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 85, NetCapitalDeduction + LoggingBalance + tOldTPASpouse);
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 122, SUCCAProceeds + tOldTPA);
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 42, T2042Data[85] + T1Data.T2042OtherIncome[ACopyNo].SumSlips(0));
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 74, TPA);
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 43, T2042Data.Sum(10, 18) + T2042Data.Sum(20, 42));
      }
      else
      {
        // Other business types take the income total from field 13 of the linked T5013. Without a
        // T5013 it is 0.
        if (T5013 != null)
          StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 43, T5013[13]);
        else
          StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 43, 0M);
      }
      if (T2042Data.B[3] == (byte)0)
      {
        decimal tSum;
        if (T2042SpouseData != null)
        {
          // With a spouse, the auto-link totals of both persons are added, each using that
          // person's row-0 ownership.
          tSum = CalcBusiness_SumAutoLinks(T2042Data, T2042Owners[0].R[0], T1Data.AutoBusiness, T1Data.AutoAllocationBusiness) + CalcBusiness_SumAutoLinks(T2042SpouseData, T2042SpouseOwners[0].R[0], T1Opposite.AutoBusiness, T1Opposite.AutoAllocationBusiness);
        }
        else
        {
          tSum = CalcBusiness_SumAutoLinks(T2042Data, T2042Owners[0].R[0], T1Data.AutoBusiness, T1Data.AutoAllocationBusiness);
        }
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 53, tSum);
        // Each total reads the one before it: 53 feeds 124, then 122 to 128 and the other-expense
        // slips give 6, then 72, then 75. Field 76 is field 43 minus field 75. For example, 50000
        // minus 32000 gives 18000, and a negative result means expenses are larger.
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 124, T2042Data.NCSum(53, 125));     // Total
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 6, T2042Data.NCSum(122, 128) + T1Data.T2042OtherExpenses[ACopyNo].SumSlips(0));
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 72, T2042Data.Sum(45, 52) + T2042Data.Sum(54, 71) + T2042Data.NCSum(6, 124));
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 75, T2042Data.NCSum(72, 74, 92, 108));  // Total
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 76, T2042Data[43] - T2042Data[75]);
      }
      else
      {
        StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 76, 0);
      }
      // The rate falls from 100 by up to 30 in proportion to the period length, capped at 365
      // days. A full year gives 100 − 30 = 70. A 183-day period takes off about 15.04 before
      // CDollar is applied.
      decimal DesignatedRate = 100 - MathUtil.CDollar(30m * MathUtil.CFindMin(T2042Data[2] - T2042Data[1] + 1, 365m) / 365m);
      // The data side counts as an owner when its row-0 percentage is above zero. The spouse side
      // counts only when spouse data exists and its row-0 percentage is above zero. These flags
      // decide which side receives the inventory audits.
      MandatoryInventoryAdjustment(T2042INV, T2042SpouseINV, T2042Data, T2042SpouseData, DesignatedRate, (T2042Owners[0].PeekR(0) > 0), (T2042SpouseData != null && T2042SpouseOwners[0].PeekR(0) > 0));
      // Field 79 sums fields 76 to 78. This is the net amount plus whatever
      // MandatoryInventoryAdjustment placed in the business fields it shares.
      StructUtil.Spouse2Values(T2042Data, T2042SpouseData, 79, T2042Data.Sum(76, 78));
      if (T2042Data.B[3] == (byte)0)
      {
        // Owner rows are filled from the last row down to row 2, each with CDollar(field 79 × its
        // percentage / 100). For example, 18000 at 25% gives 4500. Row 1 is set directly and its
        // command bits are cleared.
        for (I = T2042Owners.GroupCount - 1; I >= 2; I = I - 1)
        {
          StructUtil.Spouse2Values(T2042Owners[I], T2042SpouseOwners, I, 1, MathUtil.CDollar(T2042Data[79] * T2042Owners[I].R[0] / 100));
        }
        T2042Owners[1].R[1] = MathUtil.CDollar(T2042Data[79] * T2042Owners[1].R[0] / 100);
        T2042Owners[1].AndOrRF(0, ~FieldFlags.CmdMask, FieldFlags.None);
      }
      else
      {
        // For other business types, the owner rows from 2 up are zeroed. Row 1 gets the second
        // value that GetT5013Values returns from the T5013 cap columns.
        for (I = T2042Owners.GroupCount - 1; I >= 2; I = I - 1)
        {
          StructUtil.Spouse2Values(T2042Owners[I], T2042SpouseOwners, I, 1, 0M);
        }
        if (T5013 != null)
        {
          decimal AFarmingCap = 0m;
          decimal AFishingCap = 0m;
          GetT5013Values(T5013[0], T5013.R[tFarmingCap], T5013.R[tFishingCap], ref AFarmingCap, ref AFishingCap);
          T2042Owners[1].R[1] = AFishingCap;
        }
      }
      // Business-use-of-home data is shared only when both client groups exist. A blank line is
      // then appended to each person's other-home-expense list.
      if (T2042SpouseClient != null)
        CalcBusiness_ShareBUOH(T2042Client, T2042SpouseClient, T1Data.T2042OtherHomeExpenses[ACopyNo], T1Opposite.T2042OtherHomeExpenses[ACopyNo]);
      T1Data.T2042OtherHomeExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
      if (T1Opposite != null)
        T1Opposite.T2042OtherHomeExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
      // calc T2042
      bool SimpleCalc = ((T2042Owners[0].RF[0] & FieldFlags.CmdOverride) != 0 || T2042SpouseOwners != null && (T2042SpouseOwners[0].RF[0] & FieldFlags.CmdOverride) != 0);   // User typed ownership percentages
      // The data side runs first. The opposite side then receives row 0's R[1] from the data side
      // as its row 1, so this order must be kept. It also receives the two cap indices reversed.
      CalcBusiness_CalcT2042_PersonalT2042(T1Data, T2042Data, T2042Client, T2042Owners, SimpleCalc, T5013, tFarmingCap, tFishingCap, ACopyNo);
      T1TaxUtil.AssetListPrintCondition(T1Data.T2042AssetListPrint[ACopyNo], T1Data.T2042AssetList[ACopyNo]);
      if (T2042SpouseClient != null)
      {
        T2042SpouseOwners[1].R[1] = T2042Owners[0].R[1];
        CalcBusiness_CalcT2042_PersonalT2042(T1Opposite, T2042SpouseData, T2042SpouseClient, T2042SpouseOwners, SimpleCalc, T5013, tFishingCap, tFarmingCap, ACopyNo);
        T1TaxUtil.AssetListPrintCondition(T1Opposite.T2042AssetListPrint[ACopyNo], T1Opposite.T2042AssetList[ACopyNo]);
      }
    }

  }
}
