/*
 * Copies or pastes one whole form family (T2125, T2042, T2121, T776 or T1164, each with its
 * companion groups) for a single copy number. It gathers every group of that copy into one ordered
 * list and passes the list to CopyForm or PasteForm, along with a signature that names the family.
 * A Compare call only reports whether the form ID belongs to a family and sets the signature;
 * nothing is copied. A paste works in steps: it clears the target copy while keeping its per-copy
 * client groups, pastes, and then reorders owner rows through FixOwnerShip. FixOwnerShip compares
 * string field 2 of each owner row with identifiers held in T1Info and uses ExchangeSlips to move
 * the matching rows into slots 0 and 1.
 */
using System.Collections.Generic;
using System.IO;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Returns true only when AFormID is a page of one of the five families; otherwise nothing is
    /// copied, pasted or signed, and Signature is left as passed in. Any action other than Compare
    /// or Copy is handled as a paste.
    /// </summary>
    public override bool CopyOrPasteForm(int AFormID, int AFormNo, COPAction ACOPAction, ref string Signature, Stream AStream)
    {
      // Stays false unless one of the family checks below matches.
      bool flag = false;
      // The same list-building code serves both Copy and paste, so a family's groups reach
      // CopyForm and PasteForm in the same order; adding or reordering a group changes both sides
      // at once.
      List<TPrimativeGroup> primativeGroupList = new List<TPrimativeGroup>();
      // B[1] values of 2 or 3 on a family's main group are guarded during paste; see the check
      // after each PasteForm call.
      List<int> intList = new List<int>() { 2, 3 };
      // Any page of the family (main, asset, CCA, CCA class, CCS) selects the whole family, so
      // every page of that copy travels together.
      if (new List<int>()
      {
        T12011Main.fm2011T2125,
        T12011Main.fm2011T2125Asset,
        T12011Main.fm2011T2125CCA,
        T12011Main.fm2011T2125CCAClass,
        T12011Main.fm2011T2125CCS
      }.Contains(AFormID))
      {
        flag = true;
        // The signature is a fixed tag per family and is written before the Compare exit, so
        // Compare also reports it.
        Signature = "2011T2125";
        // Compare leaves here with the group list still empty.
        if (ACOPAction == COPAction.Compare)
          return flag;
        // Every group is indexed by AFormNo, so only that copy of each table is gathered; the
        // T2125 groups and the TP_80 groups go into the same list.
        primativeGroupList.Add((TPrimativeGroup) T2125[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125OtherIncomeTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125OtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125CCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125EquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125EquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125BuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125BuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125CEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125CCAClass[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) T2125CCAAsset[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80Table[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80OtherIncomeTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80OtherExpensesTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80Auto[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80CEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_801[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_80CCA[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_801086RecipientTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) TP_801086[AFormNo]);
        // Copy only hands the list to CopyForm; the form's own groups are not changed here.
        if (ACOPAction == COPAction.Copy)
        {
          this.CopyForm(primativeGroupList, AStream, Signature);
        }
        else
        {
          // The target reference names the form ID and copy number that ClearForm wipes.
          TFieldRef ATarget = new TFieldRef()
          {
            FieldID = AFormID,
            CopyNo = (short) AFormNo
          };
          // Detached snapshots of T2125Client and T2125CECClient, sized from their real, string
          // and byte counts, so their values survive ClearForm.
          TSingleGroup AGroup1 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T2125Client[AFormNo].RealCount, this.T2125Client[AFormNo].StringCount, this.T2125Client[AFormNo].ByteCount);
          TSingleGroup AGroup2 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T2125CECClient[AFormNo].RealCount, this.T2125CECClient[AFormNo].StringCount, this.T2125CECClient[AFormNo].ByteCount);
          // The snapshots must be taken before ClearForm runs; copying back the other way after
          // the clear restores the pre-paste values.
          AGroup1.CopyGroup((ISingleGroup) this.T2125Client[AFormNo]);
          AGroup2.CopyGroup((ISingleGroup) this.T2125CECClient[AFormNo]);
          // Clears the target copy so the paste lands on an empty form instead of on top of its
          // old values.
          base.ClearForm((IFieldRef) ATarget);
          // T2125Client and T2125CECClient are not in the pasted list, so after this restore they
          // keep the target's own values, not the source's.
          ISingleGroup tfarmType = (ISingleGroup) this.T2125Client[AFormNo];
          tfarmType.CopyGroup((ISingleGroup) AGroup1);
          ISingleGroup iSingleGroup = (ISingleGroup) this.T2125CECClient[AFormNo];
          iSingleGroup.CopyGroup((ISingleGroup) AGroup2);
          // Saves the target's B[1] before PasteForm overwrites it, for the guard below.
          byte b = this.T2125[AFormNo].B[1];
          this.PasteForm(primativeGroupList, AStream, Signature);
          // Owner rows arrive in the source's order; FixOwnerShip reorders them against this
          // client's T1Info identifiers.
          this.FixOwnerShip(this.T2125Owners[AFormNo]);
          // Only when the pasted real in field 33 is nonzero, AndOrRF is applied to that field
          // with an all-bits mask of -1 and FieldFlags.FlagSet.
          if (this.T2125[AFormNo].R[33] != 0M)
            this.T2125[AFormNo].AndOrRF(33, unchecked((FieldFlags) (-1)), FieldFlags.FlagSet);
          // The TP_80 owner table is reordered only when it has rows, because FixOwnerShip reads
          // slots 0 and 1 directly.
          if (this.TP_80Owners[AFormNo].GroupCount != 0)
            this.FixOwnerShip(this.TP_80Owners[AFormNo]);
          // If either the old or the pasted B[1] is 2 or 3, the old value is kept. For example,
          // old 2 with pasted 1 keeps 2, and old 1 with pasted 3 keeps 1. Old 1 with pasted 0
          // leaves the pasted 0.
          if (intList.Contains((int) b) || intList.Contains((int) this.T2125[AFormNo].B[1]))
            this.T2125[AFormNo].B[1] = b;
        }
      }
      // T2042 family, handled in the same steps as T2125 but with the TP1Farming groups, field 53
      // for the flag, and TP1FarmingOwners as the second owner table.
      if (new List<int>()
      {
        T12011Main.fm2011T2042,
        T12011Main.fm2011T2042Asset,
        T12011Main.fm2011T2042CCA,
        T12011Main.fm2011T2042CCAClass,
        T12011Main.fm2011T2042CCS
      }.Contains(AFormID))
      {
        flag = true;
        Signature = "2011T2042";
        if (ACOPAction == COPAction.Compare)
          return flag;
        // Same per-copy gathering; the T2042 groups come first, followed by the TP1Farming groups.
        primativeGroupList.Add((TPrimativeGroup) this.T2042[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042CCAAsset[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042CCAClass[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042OtherIncome[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042OtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042CCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042EquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042EquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042BuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042BuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042INV[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2042CEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1Farming[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingOwners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingOtherIncome[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingOtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingCCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingCCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingEquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingEquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingBuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingBuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingINV[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingCEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP801Farming[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FarmingAuto[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1Farm1086[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1Farm1086RecipientTable[AFormNo]);
        if (ACOPAction == COPAction.Copy)
        {
          this.CopyForm(primativeGroupList, AStream, Signature);
        }
        else
        {
          TFieldRef ATarget = new TFieldRef()
          {
            FieldID = AFormID,
            CopyNo = (short) AFormNo
          };
          // Same snapshot of the two client groups across ClearForm as in the T2125 branch.
          TSingleGroup AGroup1 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T2042Client[AFormNo].RealCount, this.T2042Client[AFormNo].StringCount, this.T2042Client[AFormNo].ByteCount);
          TSingleGroup AGroup2 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T2042CECClient[AFormNo].RealCount, this.T2042CECClient[AFormNo].StringCount, this.T2042CECClient[AFormNo].ByteCount);
          AGroup1.CopyGroup((ISingleGroup) this.T2042Client[AFormNo]);
          AGroup2.CopyGroup((ISingleGroup) this.T2042CECClient[AFormNo]);
          base.ClearForm((IFieldRef) ATarget);
          ISingleGroup iSingleGroup3 = (ISingleGroup) this.T2042Client[AFormNo];
          iSingleGroup3.CopyGroup((ISingleGroup) AGroup1);
          ISingleGroup iSingleGroup4 = (ISingleGroup) this.T2042CECClient[AFormNo];
          iSingleGroup4.CopyGroup((ISingleGroup) AGroup2);
          // Old B[1] saved for the same 2-or-3 guard as in the T2125 branch.
          byte b = this.T2042[AFormNo].B[1];
          this.PasteForm(primativeGroupList, AStream, Signature);
          this.FixOwnerShip(this.T2042Owners[AFormNo]);
          // Field 53 plays the role that field 33 plays for T2125.
          if (this.T2042[AFormNo].R[53] != 0M)
            this.T2042[AFormNo].AndOrRF(53, unchecked((FieldFlags) (-1)), FieldFlags.FlagSet);
          // The second owner table is reordered only when it has rows.
          if (this.TP1FarmingOwners[AFormNo].GroupCount > 0)
            this.FixOwnerShip(this.TP1FarmingOwners[AFormNo]);
          if (intList.Contains((int) b) || intList.Contains((int) this.T2042[AFormNo].B[1]))
            this.T2042[AFormNo].B[1] = b;
        }
      }
      // T2121 family, handled in the same steps with the TP1Fishing groups, field 28 for the flag,
      // and TP1FishingOwners as the second owner table.
      if (new List<int>()
      {
        T12011Main.fm2011T2121,
        T12011Main.fm2011T2121Asset,
        T12011Main.fm2011T2121CCA,
        T12011Main.fm2011T2121CCAClass,
        T12011Main.fm2011T2121CCS
      }.Contains(AFormID))
      {
        flag = true;
        Signature = "2011T2121";
        if (ACOPAction == COPAction.Compare)
          return flag;
        primativeGroupList.Add((TPrimativeGroup) this.T2121[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121CCAAsset[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121CCAClass[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121SharesmanTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121OtherIncomeTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121OtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121CCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121EquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121EquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121BuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121BuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T2121CEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1Fishing[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingOwners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingSharesmanTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingOtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingCCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingCCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingEquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingEquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingBuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingBuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingCEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP801Fishing[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1FishingAuto[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1Fish1086[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1Fish1086RecipientTable[AFormNo]);
        if (ACOPAction == COPAction.Copy)
        {
          this.CopyForm(primativeGroupList, AStream, Signature);
        }
        else
        {
          TFieldRef ATarget = new TFieldRef()
          {
            FieldID = AFormID,
            CopyNo = (short) AFormNo
          };
          // Snapshots of T2121Client and T2121CECClient, kept across ClearForm.
          TSingleGroup AGroup1 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T2121Client[AFormNo].RealCount, this.T2121Client[AFormNo].StringCount, this.T2121Client[AFormNo].ByteCount);
          TSingleGroup AGroup2 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T2121CECClient[AFormNo].RealCount, this.T2121CECClient[AFormNo].StringCount, this.T2121CECClient[AFormNo].ByteCount);
          AGroup1.CopyGroup((ISingleGroup) this.T2121Client[AFormNo]);
          AGroup2.CopyGroup((ISingleGroup) this.T2121CECClient[AFormNo]);
          base.ClearForm((IFieldRef) ATarget);
          ISingleGroup tfshType = (ISingleGroup) this.T2121Client[AFormNo];
          tfshType.CopyGroup((ISingleGroup) AGroup1);
          ISingleGroup iSingleGroup = (ISingleGroup) this.T2121CECClient[AFormNo];
          iSingleGroup.CopyGroup((ISingleGroup) AGroup2);
          // Old B[1] saved for the 2-or-3 guard.
          byte b = this.T2121[AFormNo].B[1];
          this.PasteForm(primativeGroupList, AStream, Signature);
          this.FixOwnerShip(this.T2121Owners[AFormNo]);
          // Field 28 is the flagged real for this family.
          if (this.T2121[AFormNo].R[28] != 0M)
            this.T2121[AFormNo].AndOrRF(28, unchecked((FieldFlags) (-1)), FieldFlags.FlagSet);
          if (this.TP1FishingOwners[AFormNo].GroupCount > 0)
            this.FixOwnerShip(this.TP1FishingOwners[AFormNo]);
          if (intList.Contains((int) b) || intList.Contains((int) this.T2121[AFormNo].B[1]))
            this.T2121[AFormNo].B[1] = b;
        }
      }
      // The T776 family has no CCS page, only one client group to preserve, and no B[1] guard.
      if (new List<int>()
      {
        T12011Main.fm2011T776,
        T12011Main.fm2011T776Asset,
        T12011Main.fm2011T776CCA,
        T12011Main.fm2011T776CCAClass
      }.Contains(AFormID))
      {
        flag = true;
        Signature = "2011T776";
        if (ACOPAction == COPAction.Compare)
          return flag;
        primativeGroupList.Add((TPrimativeGroup) this.T776[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776CCAAsset[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776CCAClass[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776OtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776CCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776EquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776EquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776BuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776BuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T776IncomeTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP128[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP128Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP128OtherExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP128CCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP128CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1086[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP1086RecipientTable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.TP128CCA[AFormNo]);
        if (ACOPAction == COPAction.Copy)
        {
          this.CopyForm(primativeGroupList, AStream, Signature);
        }
        else
        {
          TFieldRef ATarget = new TFieldRef()
          {
            FieldID = AFormID,
            CopyNo = (short) AFormNo
          };
          // Only T776Client is snapshotted and restored around ClearForm.
          TSingleGroup AGroup = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T776Client[AFormNo].RealCount, this.T776Client[AFormNo].StringCount, this.T776Client[AFormNo].ByteCount);
          AGroup.CopyGroup((ISingleGroup) this.T776Client[AFormNo]);
          base.ClearForm((IFieldRef) ATarget);
          ISingleGroup t776Client = (ISingleGroup) this.T776Client[AFormNo];
          t776Client.CopyGroup((ISingleGroup) AGroup);
          this.PasteForm(primativeGroupList, AStream, Signature);
          this.FixOwnerShip(this.T776Owners[AFormNo]);
          // Field 43 is the flagged real for this family; TP128Owners is the second owner table.
          if (this.T776[AFormNo].R[43] != 0M)
            this.T776[AFormNo].AndOrRF(43, unchecked((FieldFlags) (-1)), FieldFlags.FlagSet);
          if (this.TP128Owners[AFormNo].GroupCount > 0)
            this.FixOwnerShip(this.TP128Owners[AFormNo]);
        }
      }
      // The T1164 family also carries the T1165 groups; it has no second owner table, so only
      // T1164Owners is reordered.
      if (new List<int>()
      {
        T12011Main.fm2011T1164,
        T12011Main.fm2011T1164Asset,
        T12011Main.fm2011T1164CCA,
        T12011Main.fm2011T1164CCAClass,
        T12011Main.fm2011T1164CCS
      }.Contains(AFormID))
      {
        flag = true;
        Signature = "2011T1164";
        if (ACOPAction == COPAction.Compare)
          return flag;
        primativeGroupList.Add((TPrimativeGroup) this.T1164[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164Owners[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164CCAAsset[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164CCAClass[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164QualifyingIncome[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164NonQualifyingIncome[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164OtherIncome[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164QualifyingExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164NonQualifyingExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164NonEligibleExpenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164OtherDeductions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164CCATable[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164CCASummary[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164EquipmentAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164EquipmentDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164BuildingAdditions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164BuildingDispositions[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164INV[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1165[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1165Income[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1165Expenses[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164CEC[AFormNo]);
        primativeGroupList.Add((TPrimativeGroup) this.T1164SummaryIncome[AFormNo]);
        if (ACOPAction == COPAction.Copy)
        {
          this.CopyForm(primativeGroupList, AStream, Signature);
        }
        else
        {
          TFieldRef ATarget = new TFieldRef()
          {
            FieldID = AFormID,
            CopyNo = (short) AFormNo
          };
          // Snapshots of T1164Client and T1164CECClient, kept across ClearForm.
          TSingleGroup AGroup1 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T1164Client[AFormNo].RealCount, this.T1164Client[AFormNo].StringCount, this.T1164Client[AFormNo].ByteCount);
          TSingleGroup AGroup2 = new TSingleGroup((Intuit.Tax.Engine.Client.TGPClient) null, "", this.T1164CECClient[AFormNo].RealCount, this.T1164CECClient[AFormNo].StringCount, this.T1164CECClient[AFormNo].ByteCount);
          AGroup1.CopyGroup((ISingleGroup) this.T1164Client[AFormNo]);
          AGroup2.CopyGroup((ISingleGroup) this.T1164CECClient[AFormNo]);
          base.ClearForm((IFieldRef) ATarget);
          ISingleGroup iSingleGroup5 = (ISingleGroup) this.T1164Client[AFormNo];
          iSingleGroup5.CopyGroup((ISingleGroup) AGroup1);
          ISingleGroup iSingleGroup6 = (ISingleGroup) this.T1164CECClient[AFormNo];
          iSingleGroup6.CopyGroup((ISingleGroup) AGroup2);
          // Old B[1] saved for the 2-or-3 guard.
          byte b = this.T1164[AFormNo].B[1];
          this.PasteForm(primativeGroupList, AStream, Signature);
          this.FixOwnerShip(this.T1164Owners[AFormNo]);
          // Field 80 is the flagged real for this family.
          if (this.T1164[AFormNo].R[80] != 0M)
            this.T1164[AFormNo].AndOrRF(80, unchecked((FieldFlags) (-1)), FieldFlags.FlagSet);
          if (intList.Contains((int) b) || intList.Contains((int) this.T1164[AFormNo].B[1]))
            this.T1164[AFormNo].B[1] = b;
        }
      }
      // True when any family matched and was copied or pasted.
      return flag;
    }

    /// <summary>
    /// Reorders an owner table so that slot 0 holds the row whose string field 2 equals
    /// T1Info.S[1]. Slot 1 is then given to the row matching T1Info.S[21]; otherwise it is kept or
    /// cleared depending on its two reals. Rows move by ExchangeSlips, and only the clearing
    /// branches change row contents.
    /// </summary>
    private void FixOwnerShip(TExpandingGroup AClientOwnerShip)
    {
      // Slot 0 is read without a count check, so the table must already have a row there.
      TSingleGroup tsingleGroup = (TSingleGroup) AClientOwnerShip[0];
      // Slot 0 already matches, so slot 1 is not checked at all.
      if (tsingleGroup.S[2].Equals(this.T1Info.S[1]))
        return;
      // A match in slot 1 is swapped into slot 0; slot 1 then holds the old slot-0 row and is not
      // examined further.
      if (((TSingleGroup) AClientOwnerShip[1]).S[2].Equals(this.T1Info.S[1]))
      {
        AClientOwnerShip.ExchangeSlips(0, 1);
      }
      else
      {
        int index1;
        // Scans from the last row down to row 2 for a match on T1Info.S[1], stopping at the match
        // or at 1 if none is found. Example: with 5 rows and the match in row 3, index1 becomes 3.
        for (index1 = AClientOwnerShip.GroupCount - 1; index1 > 1 && ((TSingleGroup) AClientOwnerShip[index1]).S[2] != this.T1Info.S[1]; --index1)
          ;
        if (index1 <= 1)
        {
          // No match: picks the first empty-default row from 2, stopping at GroupCount - 1 if none
          // is empty. Example: with 5 rows and only row 3 empty, index1 is 3.
          index1 = 2;
          for (int groupCount = AClientOwnerShip.GroupCount - 1; index1 < groupCount && !((TPrimativeGroup) AClientOwnerShip[index1]).IsEmptyDefault(false); ++index1)
            ;
        }
        // Swaps the chosen row into slot 0, which moves the former slot-0 row to index1.
        if (index1 > 1)
          AClientOwnerShip.ExchangeSlips(index1, 0);
        // Slot 1 already matches a non-empty second identifier, so nothing more is moved.
        if (!string.IsNullOrEmpty(this.T1Info.S[21]) && ((TSingleGroup) AClientOwnerShip[1]).S[2] == this.T1Info.S[21])
          return;
        // When S[21] is empty the scan is skipped and index2 stays 1. Otherwise the scan runs from
        // the last row down to 2 for a match on S[21] and ends at 1 if none is found.
        int index2 = string.IsNullOrEmpty(this.T1Info.S[21]) ? 1 : AClientOwnerShip.GroupCount - 1;
        while (index2 > 1 && ((TSingleGroup) AClientOwnerShip[index2]).S[2] != this.T1Info.S[21])
          --index2;
        // A positive R[0] or R[1] in slot 1 means its row is moved out of slot 1 rather than
        // cleared.
        if (((TSingleGroup) AClientOwnerShip[1]).R[0] > 0M || ((TSingleGroup) AClientOwnerShip[1]).R[1] > 0M)
        {
          // No S[21] match: uses the first empty-default row from 2, or GroupCount if all are
          // filled. Example: with GroupCount 4 and rows 2 and 3 filled, index2 becomes 4.
          if (index2 == 1)
          {
            int groupCount = AClientOwnerShip.GroupCount;
            for (index2 = 2; index2 < groupCount && !((TPrimativeGroup) AClientOwnerShip[index2]).IsEmptyDefault(false); ++index2)
              ;
          }
          // The exchange is done only for target slots below 7; CheckGroup runs first when index2
          // does not exceed GroupCount.
          if (index2 != 1 && index2 < 7)
          {
            if (AClientOwnerShip.GroupCount >= index2)
              AClientOwnerShip.CheckGroup(index2);
            // The row at index2 and the old slot-1 row change places, so the old slot-1 row and
            // its amounts are kept.
            AClientOwnerShip.ExchangeSlips(index2, 1);
          }
          else
          {
            ((TSingleGroup) AClientOwnerShip[0]).AndOrRF(0, unchecked((FieldFlags) (-1)), FieldFlags.FlagSet);
            // With no slot below 7 available, slot 0's field 0 gets the flag above, and slot 1's
            // reals 0 and 1 and strings 0 to 3 are cleared in place.
            TSingleGroup tsingleGroup1 = (TSingleGroup) AClientOwnerShip[1];
            int[] afieldNums1 = new int[2] { 0, 1 };
            tsingleGroup1.ClearReals(afieldNums1);
            TSingleGroup tsingleGroup2 = (TSingleGroup) AClientOwnerShip[1];
            int[] afieldNums2 = new int[4] { 0, 1, 2, 3 };
            tsingleGroup2.ClearStrings(afieldNums2);
          }
        }
        else
        {
          // Slot 1 has no positive amounts, so its reals 0 and 1 and strings 0 to 3 are cleared
          // before any move.
          TSingleGroup tsingleGroup1 = (TSingleGroup) AClientOwnerShip[1];
          int[] afieldNums1 = new int[2] { 0, 1 };
          tsingleGroup1.ClearReals(afieldNums1);
          TSingleGroup tsingleGroup2 = (TSingleGroup) AClientOwnerShip[1];
          int[] afieldNums2 = new int[4] { 0, 1, 2, 3 };
          tsingleGroup2.ClearStrings(afieldNums2);
          // No S[21] match was found, so the cleared row stays in slot 1.
          if (index2 <= 1)
            return;
          // The matching row moves into slot 1, and the cleared row, now at index2, is deleted,
          // leaving the table one row shorter.
          AClientOwnerShip.ExchangeSlips(index2, 1);
          AClientOwnerShip.DeleteGroup(index2);
        }
      }
    }
  }
}
