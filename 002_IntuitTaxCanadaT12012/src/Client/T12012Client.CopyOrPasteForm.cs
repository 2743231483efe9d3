/*
 * Serializes one copy of a multi-group form family to a stream, or replaces that copy from one,
 * for the T2125, T2042, T2121, T776 and T1164 families. CopyOrPasteForm matches the form ID
 * against each family's ID list, sets a family signature, and collects that copy's federal and
 * Quebec groups in a fixed order that CopyForm and PasteForm both walk. A paste first clears the
 * form while keeping the family's client groups, then pastes, then calls FixOwnerShip on the
 * ownership tables. FixOwnerShip reorders ownership rows so the row whose S[2] matches T1Info.S[1]
 * sits at index 0 and the row matching T1Info.S[21] sits at index 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;


namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Returns true only when AFormID belongs to one of the five families; otherwise Signature
        /// is left untouched, nothing is read or written, and false is returned. With GetSignature
        /// only Signature is set. With Copy the copy's groups are written to AStream. Any other
        /// action takes the paste path, which reads AStream. AFormNo indexes every group in the
        /// family, so a copy number selects the matching row of each group.
        /// </summary>
        public override bool CopyOrPasteForm(Int32 AFormID, Int32 AFormNo, COPAction ACOPAction, ref string Signature, Stream AStream)
        {
            // Starts false and stays false when no family list contains AFormID, which is the only
            // way the method reports an unhandled form.
            bool IsRecognizedForm = false;
            // Group list handed to CopyForm or PasteForm; the order of Add calls is the order
            // groups are written and read back, so a copy and its paste must build the same
            // sequence.
            List<TPrimativeGroup> lPPGCopy = new List<TPrimativeGroup>();

            // Byte values 2 and 3 of B[1] on the main group are the ones whose post-clear value is
            // kept over whatever the paste brings.
            List<int> lIsEmptyDefaultTypes = new List<int>() { 2, 3 };

            // Any page of the family (main form, asset, CCA, CCA class, CCS) maps to the same
            // family, so copying from any of them moves the whole set.
            if (new List<int>() { T12012Main.fm2012T2125, T12012Main.fm2012T2125Asset,
              T12012Main.fm2012T2125CCA, T12012Main.fm2012T2125CCAClass,
              T12012Main.fm2012T2125CCS }.Contains(AFormID))
            {
                IsRecognizedForm = true;
                Signature = "2012T2125";
                // GetSignature returns before any group is touched, so callers can learn the
                // family signature of a form without a stream.
                if (ACOPAction == COPAction.GetSignature)
                {
                    return IsRecognizedForm;
                }
                // Federal groups for this copy number, followed by the linked Quebec groups and
                // then the 1086 groups.
                lPPGCopy.Add(T2125[AFormNo]);
                lPPGCopy.Add(T2125Owners[AFormNo]);
                lPPGCopy.Add(T2125OtherIncomeTable[AFormNo]);
                lPPGCopy.Add(T2125OtherExpenses[AFormNo]);
                lPPGCopy.Add(T2125CCATable[AFormNo]);
                lPPGCopy.Add(T2125CCASummary[AFormNo]);
                lPPGCopy.Add(T2125EquipmentAdditions[AFormNo]);
                lPPGCopy.Add(T2125EquipmentDispositions[AFormNo]);
                lPPGCopy.Add(T2125BuildingAdditions[AFormNo]);
                lPPGCopy.Add(T2125BuildingDispositions[AFormNo]);
                lPPGCopy.Add(T2125CEC[AFormNo]);
                lPPGCopy.Add(T2125CCAClass[AFormNo]);
                lPPGCopy.Add(T2125CCAAsset[AFormNo]);

                lPPGCopy.Add(TP_80[AFormNo]);
                lPPGCopy.Add(TP_80Owners[AFormNo]);
                lPPGCopy.Add(TP_80Table[AFormNo]);
                lPPGCopy.Add(TP_80OtherIncomeTable[AFormNo]);
                lPPGCopy.Add(TP_80OtherExpensesTable[AFormNo]);
                lPPGCopy.Add(TP_80Auto[AFormNo]);
                lPPGCopy.Add(TP_80CCASummary[AFormNo]);
                lPPGCopy.Add(TP_80CEC[AFormNo]);
                lPPGCopy.Add(TP_801[AFormNo]);	// 801
                lPPGCopy.Add(TP_80CCA[AFormNo]);

                lPPGCopy.Add(TP_801086RecipientTable[AFormNo]);					// FORM TP-80-1086
                lPPGCopy.Add(TP_801086[AFormNo]);	// TP-80-1086
                // Copy leaves the form unchanged and only writes to AStream under the family
                // signature.
                if (ACOPAction == COPAction.Copy)
                {
                    CopyForm(lPPGCopy, AStream, Signature);
                }
                else
                {
                    // Reference naming this form and copy number, used to clear every field of the
                    // form before the paste refills it.
                    TFieldRef lClearReference = new TFieldRef() { FieldID = AFormID, CopyNo = (short)AFormNo };

                    // Detached groups sized with the same real, string and byte counts as the
                    // client groups, so CopyGroup can hold a full snapshot of them.
                    TSingleGroup lTG = new TSingleGroup(null, "", T2125Client[AFormNo].RealCount, T2125Client[AFormNo].StringCount, T2125Client[AFormNo].ByteCount);
                    TSingleGroup l80TG = new TSingleGroup(null, "", T2125CECClient[AFormNo].RealCount, T2125CECClient[AFormNo].StringCount, T2125CECClient[AFormNo].ByteCount);

                    // The snapshot must be taken before ClearForm; the client and CEC client
                    // groups are not in the paste list, so without it their data would be lost on
                    // paste.
                    lTG.CopyGroup(T2125Client[AFormNo]);
                    l80TG.CopyGroup(T2125CECClient[AFormNo]);

                    // Clears the whole form copy, then the two saved client groups are written
                    // back, so only the pasted groups start empty.
                    base.ClearForm(lClearReference);
                    T2125Client[AFormNo].CopyGroup(lTG);
                    T2125CECClient[AFormNo].CopyGroup(l80TG);

                    // Read after the clear and before the paste, so it holds the cleared value of
                    // B[1], not the pre-paste value.
                    byte OriginalEmptyDefault = T2125[AFormNo].B[1];
                    // Fills the listed groups from AStream; the stream must have been written with
                    // the same signature and group order by CopyForm.
                    PasteForm(lPPGCopy, AStream, Signature);
                    // The pasted ownership rows come from another copy, so they are reordered to
                    // put this return's taxpayer first.
                    FixOwnerShip(T2125Owners[AFormNo]);

                    // These change types are to compensate for the field GUIDs not getting copied over and we end up in the right place
                    if (T2125[AFormNo].R[33] != 0)
                        T2125[AFormNo].AndOrRF(33, FieldFlags.mskAllFlags, FieldFlags.AutoCalc);

                    // The Quebec ownership table is fixed only when it has rows; the federal table
                    // is fixed unconditionally.
                    if (TP_80Owners[AFormNo].GroupCount != 0)
                        FixOwnerShip(TP_80Owners[AFormNo]);

                    // Example: cleared value 2 and pasted 0 restores 2; cleared 0 and pasted 3
                    // restores 0; cleared 1 and pasted 1 is left as is.
                    if (lIsEmptyDefaultTypes.Contains(OriginalEmptyDefault) || lIsEmptyDefaultTypes.Contains(T2125[AFormNo].B[1]))
                        T2125[AFormNo].B[1] = OriginalEmptyDefault;
                }
            }

            // Same flow as the T2125 branch, with the farming groups and real field 53 in place of
            // field 33.
            if (new List<int>() { T12012Main.fm2012T2042, T12012Main.fm2012T2042Asset,
              T12012Main.fm2012T2042CCA, T12012Main.fm2012T2042CCAClass,
              T12012Main.fm2012T2042CCS }.Contains(AFormID))
            {
                IsRecognizedForm = true;
                Signature = "2012T2042";
                if (ACOPAction == COPAction.GetSignature)
                {
                    return IsRecognizedForm;
                }
                lPPGCopy.Add(T2042[AFormNo]);
                lPPGCopy.Add(T2042Owners[AFormNo]);
                lPPGCopy.Add(T2042CCAAsset[AFormNo]);
                lPPGCopy.Add(T2042CCAClass[AFormNo]);
                lPPGCopy.Add(T2042OtherIncome[AFormNo]);
                lPPGCopy.Add(T2042OtherExpenses[AFormNo]);
                lPPGCopy.Add(T2042CCATable[AFormNo]);
                lPPGCopy.Add(T2042CCASummary[AFormNo]);
                lPPGCopy.Add(T2042EquipmentAdditions[AFormNo]);
                lPPGCopy.Add(T2042EquipmentDispositions[AFormNo]);
                lPPGCopy.Add(T2042BuildingAdditions[AFormNo]);
                lPPGCopy.Add(T2042BuildingDispositions[AFormNo]);
                lPPGCopy.Add(T2042INV[AFormNo]);
                lPPGCopy.Add(T2042CEC[AFormNo]);

                lPPGCopy.Add(TP1Farming[AFormNo]);
                lPPGCopy.Add(TP1FarmingOwners[AFormNo]);
                lPPGCopy.Add(TP1FarmingOtherIncome[AFormNo]);
                lPPGCopy.Add(TP1FarmingOtherExpenses[AFormNo]);
                lPPGCopy.Add(TP1FarmingCCATable[AFormNo]);
                lPPGCopy.Add(TP1FarmingCCASummary[AFormNo]);
                lPPGCopy.Add(TP1FarmingEquipmentAdditions[AFormNo]);
                lPPGCopy.Add(TP1FarmingEquipmentDispositions[AFormNo]);
                lPPGCopy.Add(TP1FarmingBuildingAdditions[AFormNo]);
                lPPGCopy.Add(TP1FarmingBuildingDispositions[AFormNo]);
                lPPGCopy.Add(TP1FarmingINV[AFormNo]);
                lPPGCopy.Add(TP1FarmingCEC[AFormNo]);
                lPPGCopy.Add(TP801Farming[AFormNo]);
                lPPGCopy.Add(TP1FarmingAuto[AFormNo]);

                lPPGCopy.Add(TP1Farm1086[AFormNo]);
                lPPGCopy.Add(TP1Farm1086RecipientTable[AFormNo]);
                if (ACOPAction == COPAction.Copy)
                {
                    CopyForm(lPPGCopy, AStream, Signature);
                }
                else
                {
                    // Clear, snapshot and restore follow the same order as in the T2125 branch,
                    // here with the T2042 client and CEC client groups.
                    TFieldRef lClearReference = new TFieldRef() { FieldID = AFormID, CopyNo = (short)AFormNo };

                    TSingleGroup lTG = new TSingleGroup(null, "", T2042Client[AFormNo].RealCount, T2042Client[AFormNo].StringCount, T2042Client[AFormNo].ByteCount);
                    TSingleGroup l80TG = new TSingleGroup(null, "", T2042CECClient[AFormNo].RealCount, T2042CECClient[AFormNo].StringCount, T2042CECClient[AFormNo].ByteCount);

                    lTG.CopyGroup(T2042Client[AFormNo]);
                    l80TG.CopyGroup(T2042CECClient[AFormNo]);

                    base.ClearForm(lClearReference);
                    T2042Client[AFormNo].CopyGroup(lTG);
                    T2042CECClient[AFormNo].CopyGroup(l80TG);

                    byte OriginalEmptyDefault = T2042[AFormNo].B[1];
                    PasteForm(lPPGCopy, AStream, Signature);
                    FixOwnerShip(T2042Owners[AFormNo]);

                    // These change types are to compensate for the field GUIDs not getting copied over and we end up in the right place
                    if (T2042[AFormNo].R[53] != 0)
                        T2042[AFormNo].AndOrRF(53, FieldFlags.mskAllFlags, FieldFlags.AutoCalc);

                    // Quebec farming ownership rows are reordered only if the table holds at least
                    // one row.
                    if (TP1FarmingOwners[AFormNo].GroupCount > 0)
                        FixOwnerShip(TP1FarmingOwners[AFormNo]);

                    // Keeps the cleared B[1] when either it or the pasted value is 2 or 3, as in
                    // the T2125 branch.
                    if (lIsEmptyDefaultTypes.Contains(OriginalEmptyDefault) || lIsEmptyDefaultTypes.Contains(T2042[AFormNo].B[1]))
                        T2042[AFormNo].B[1] = OriginalEmptyDefault;
                }
            }

            // Same flow with the fishing groups and real field 28; T2121SharesmanTable and
            // TP1FishingSharesmanTable are part of the copied set.
            if (new List<int>() { T12012Main.fm2012T2121, T12012Main.fm2012T2121Asset,
              T12012Main.fm2012T2121CCA, T12012Main.fm2012T2121CCAClass,
              T12012Main.fm2012T2121CCS }.Contains(AFormID))
            {
                IsRecognizedForm = true;
                Signature = "2012T2121";
                if (ACOPAction == COPAction.GetSignature)
                {
                    return IsRecognizedForm;
                }
                lPPGCopy.Add(T2121[AFormNo]);
                lPPGCopy.Add(T2121Owners[AFormNo]);
                lPPGCopy.Add(T2121CCAAsset[AFormNo]);
                lPPGCopy.Add(T2121CCAClass[AFormNo]);
                lPPGCopy.Add(T2121SharesmanTable[AFormNo]);
                lPPGCopy.Add(T2121OtherIncomeTable[AFormNo]);
                lPPGCopy.Add(T2121OtherExpenses[AFormNo]);
                lPPGCopy.Add(T2121CCATable[AFormNo]);
                lPPGCopy.Add(T2121CCASummary[AFormNo]);
                lPPGCopy.Add(T2121EquipmentAdditions[AFormNo]);
                lPPGCopy.Add(T2121EquipmentDispositions[AFormNo]);
                lPPGCopy.Add(T2121BuildingAdditions[AFormNo]);
                lPPGCopy.Add(T2121BuildingDispositions[AFormNo]);
                lPPGCopy.Add(T2121CEC[AFormNo]);

                lPPGCopy.Add(TP1Fishing[AFormNo]);
                lPPGCopy.Add(TP1FishingOwners[AFormNo]);
                lPPGCopy.Add(TP1FishingSharesmanTable[AFormNo]);
                lPPGCopy.Add(TP1FishingOtherExpenses[AFormNo]);
                lPPGCopy.Add(TP1FishingCCATable[AFormNo]);
                lPPGCopy.Add(TP1FishingCCASummary[AFormNo]);
                lPPGCopy.Add(TP1FishingEquipmentAdditions[AFormNo]);
                lPPGCopy.Add(TP1FishingEquipmentDispositions[AFormNo]);
                lPPGCopy.Add(TP1FishingBuildingAdditions[AFormNo]);
                lPPGCopy.Add(TP1FishingBuildingDispositions[AFormNo]);
                lPPGCopy.Add(TP1FishingCEC[AFormNo]);
                lPPGCopy.Add(TP801Fishing[AFormNo]);
                lPPGCopy.Add(TP1FishingAuto[AFormNo]);

                lPPGCopy.Add(TP1Fish1086[AFormNo]);
                lPPGCopy.Add(TP1Fish1086RecipientTable[AFormNo]);
                if (ACOPAction == COPAction.Copy)
                {
                    CopyForm(lPPGCopy, AStream, Signature);
                }
                else
                {
                    TFieldRef lClearReference = new TFieldRef() { FieldID = AFormID, CopyNo = (short)AFormNo };

                    TSingleGroup lTG = new TSingleGroup(null, "", T2121Client[AFormNo].RealCount, T2121Client[AFormNo].StringCount, T2121Client[AFormNo].ByteCount);
                    TSingleGroup l80TG = new TSingleGroup(null, "", T2121CECClient[AFormNo].RealCount, T2121CECClient[AFormNo].StringCount, T2121CECClient[AFormNo].ByteCount);

                    lTG.CopyGroup(T2121Client[AFormNo]);
                    l80TG.CopyGroup(T2121CECClient[AFormNo]);

                    base.ClearForm(lClearReference);
                    T2121Client[AFormNo].CopyGroup(lTG);
                    T2121CECClient[AFormNo].CopyGroup(l80TG);

                    // Captured after the restore of the client groups and before the paste, like
                    // the other branches.
                    byte OriginalEmptyDefault = T2121[AFormNo].B[1];
                    PasteForm(lPPGCopy, AStream, Signature);
                    FixOwnerShip(T2121Owners[AFormNo]);

                    // These change types are to compensate for the field GUIDs not getting copied over and we end up in the right place
                    if (T2121[AFormNo].R[28] != 0)
                        T2121[AFormNo].AndOrRF(28, FieldFlags.mskAllFlags, FieldFlags.AutoCalc);

                    // Only non-empty Quebec fishing ownership tables are reordered.
                    if (TP1FishingOwners[AFormNo].GroupCount > 0)
                        FixOwnerShip(TP1FishingOwners[AFormNo]);

                    if (lIsEmptyDefaultTypes.Contains(OriginalEmptyDefault) || lIsEmptyDefaultTypes.Contains(T2121[AFormNo].B[1]))
                        T2121[AFormNo].B[1] = OriginalEmptyDefault;
                }
            }

            // This family has no CCS page, and its paste keeps only one client group and never
            // restores B[1].
            if (new List<int>() { T12012Main.fm2012T776, T12012Main.fm2012T776Asset,
              T12012Main.fm2012T776CCA, T12012Main.fm2012T776CCAClass }.Contains(AFormID))
            {
                IsRecognizedForm = true;
                Signature = "2012T776";
                if (ACOPAction == COPAction.GetSignature)
                {
                    return IsRecognizedForm;
                }
                lPPGCopy.Add(T776[AFormNo]);
                lPPGCopy.Add(T776Owners[AFormNo]);
                lPPGCopy.Add(T776CCAAsset[AFormNo]);
                lPPGCopy.Add(T776CCAClass[AFormNo]);
                lPPGCopy.Add(T776OtherExpenses[AFormNo]);
                lPPGCopy.Add(T776CCATable[AFormNo]);
                lPPGCopy.Add(T776CCASummary[AFormNo]);
                lPPGCopy.Add(T776EquipmentAdditions[AFormNo]);
                lPPGCopy.Add(T776EquipmentDispositions[AFormNo]);
                lPPGCopy.Add(T776BuildingAdditions[AFormNo]);
                lPPGCopy.Add(T776BuildingDispositions[AFormNo]);
                lPPGCopy.Add(T776IncomeTable[AFormNo]);

                lPPGCopy.Add(TP128[AFormNo]);
                lPPGCopy.Add(TP128Owners[AFormNo]);
                lPPGCopy.Add(TP128OtherExpenses[AFormNo]);
                lPPGCopy.Add(TP128CCATable[AFormNo]);
                lPPGCopy.Add(TP128CCASummary[AFormNo]);

                lPPGCopy.Add(TP1086[AFormNo]);
                lPPGCopy.Add(TP1086RecipientTable[AFormNo]);
                lPPGCopy.Add(TP128CCA[AFormNo]);
                if (ACOPAction == COPAction.Copy)
                {
                    CopyForm(lPPGCopy, AStream, Signature);
                }
                else
                {
                    TFieldRef lClearReference = new TFieldRef() { FieldID = AFormID, CopyNo = (short)AFormNo };

                    // Only T776Client is saved across the clear; there is no CEC client snapshot
                    // for this family.
                    TSingleGroup lTG = new TSingleGroup(null, "", T776Client[AFormNo].RealCount, T776Client[AFormNo].StringCount, T776Client[AFormNo].ByteCount);

                    lTG.CopyGroup(T776Client[AFormNo]);

                    base.ClearForm(lClearReference);
                    T776Client[AFormNo].CopyGroup(lTG);

                    // Nothing captures B[1] here, so the pasted value of T776 B[1] stands.
                    PasteForm(lPPGCopy, AStream, Signature);
                    FixOwnerShip(T776Owners[AFormNo]);

                    // Change types to compensate for the Field GUIDs not getting copied over and we are
                    // in the right place.
                    if (T776[AFormNo].R[43] != 0)
                        T776[AFormNo].AndOrRF(43, FieldFlags.mskAllFlags, FieldFlags.AutoCalc);

                    // TP128Owners is reordered only when it holds rows.
                    if (TP128Owners[AFormNo].GroupCount > 0)
                        FixOwnerShip(TP128Owners[AFormNo]);
                }
            }

            // This family has no Quebec groups; T1165 and its income and expense tables travel
            // with T1164.
            if (new List<int>() { T12012Main.fm2012T1164, T12012Main.fm2012T1164Asset,
              T12012Main.fm2012T1164CCA, T12012Main.fm2012T1164CCAClass,
              T12012Main.fm2012T1164CCS }.Contains(AFormID))
            {
                IsRecognizedForm = true;
                Signature = "2012T1164";
                if (ACOPAction == COPAction.GetSignature)
                {
                    return IsRecognizedForm;
                }
                lPPGCopy.Add(T1164[AFormNo]);
                lPPGCopy.Add(T1164Owners[AFormNo]);
                lPPGCopy.Add(T1164CCAAsset[AFormNo]);
                lPPGCopy.Add(T1164CCAClass[AFormNo]);
                lPPGCopy.Add(T1164QualifyingIncome[AFormNo]);
                lPPGCopy.Add(T1164NonQualifyingIncome[AFormNo]);
                lPPGCopy.Add(T1164OtherIncome[AFormNo]);
                lPPGCopy.Add(T1164QualifyingExpenses[AFormNo]);
                lPPGCopy.Add(T1164NonQualifyingExpenses[AFormNo]);
                lPPGCopy.Add(T1164NonEligibleExpenses[AFormNo]);
                lPPGCopy.Add(T1164OtherDeductions[AFormNo]);
                lPPGCopy.Add(T1164CCATable[AFormNo]);
                lPPGCopy.Add(T1164CCASummary[AFormNo]);
                lPPGCopy.Add(T1164EquipmentAdditions[AFormNo]);
                lPPGCopy.Add(T1164EquipmentDispositions[AFormNo]);
                lPPGCopy.Add(T1164BuildingAdditions[AFormNo]);
                lPPGCopy.Add(T1164BuildingDispositions[AFormNo]);
                lPPGCopy.Add(T1164INV[AFormNo]);
                lPPGCopy.Add(T1165[AFormNo]);
                lPPGCopy.Add(T1165Income[AFormNo]);
                lPPGCopy.Add(T1165Expenses[AFormNo]);
                lPPGCopy.Add(T1164CEC[AFormNo]);
                lPPGCopy.Add(T1164SummaryIncome[AFormNo]);

                // The T1164 set is written in the order added above, ending with
                // T1164SummaryIncome.
                if (ACOPAction == COPAction.Copy)
                {
                    CopyForm(lPPGCopy, AStream, Signature);
                }
                else
                {
                    TFieldRef lClearReference = new TFieldRef() { FieldID = AFormID, CopyNo = (short)AFormNo };

                    TSingleGroup lTG = new TSingleGroup(null, "", T1164Client[AFormNo].RealCount, T1164Client[AFormNo].StringCount, T1164Client[AFormNo].ByteCount);
                    // T1164CECClient is saved across the clear alongside T1164Client, as in the
                    // T2125 branch.
                    TSingleGroup l80TG = new TSingleGroup(null, "", T1164CECClient[AFormNo].RealCount, T1164CECClient[AFormNo].StringCount, T1164CECClient[AFormNo].ByteCount);

                    lTG.CopyGroup(T1164Client[AFormNo]);
                    l80TG.CopyGroup(T1164CECClient[AFormNo]);

                    base.ClearForm(lClearReference);
                    T1164Client[AFormNo].CopyGroup(lTG);
                    T1164CECClient[AFormNo].CopyGroup(l80TG);

                    // Taken after the clear, so it is the cleared value that may be restored
                    // below.
                    byte OriginalEmptyDefault = T1164[AFormNo].B[1];
                    PasteForm(lPPGCopy, AStream, Signature);
                    FixOwnerShip(T1164Owners[AFormNo]);

                    // These change types are to compensate for the field GUIDs not getting copied over and we end up in the right place
                    if (T1164[AFormNo].R[80] != 0)
                        T1164[AFormNo].AndOrRF(80, FieldFlags.mskAllFlags, FieldFlags.AutoCalc);

                    // There is no Quebec ownership table to fix in this family, so only the B[1]
                    // rule follows the paste.
                    if (lIsEmptyDefaultTypes.Contains(OriginalEmptyDefault) || lIsEmptyDefaultTypes.Contains(T1164[AFormNo].B[1]))
                        T1164[AFormNo].B[1] = OriginalEmptyDefault;
                }
            }
            // False here means none of the five family lists contained AFormID.
            return IsRecognizedForm;
        }
        /// <summary>
        /// Puts the taxpayer's row, matched by S[2] against T1Info.S[1], at index 0 and the row
        /// matching T1Info.S[21] at index 1. Rows are moved with ExchangeSlips, so their contents
        /// travel intact. If row 0 already matches, or row 1 matches and is swapped into 0, the
        /// method returns without touching row 1.
        /// </summary>
        private void FixOwnerShip(TExpandingGroup AClientOwnerShip)
        {
            // Equals compares string contents; an exact match means the table is already in order.
            if (AClientOwnerShip[0].S[2].Equals(T1Info.S[1]))
            {
                return;
            }
            else if (AClientOwnerShip[1].S[2].Equals(T1Info.S[1]))
            {
                // The taxpayer was in the second slot, so one swap finishes the work and the
                // spouse step is skipped.
                AClientOwnerShip.ExchangeSlips(0, 1);
                return;
            }

            // Scans from the last row down to index 2; the loop stops at 1 when no row matches,
            // which marks not found.
            int lIdx = AClientOwnerShip.GroupCount - 1;
            while (lIdx > 1 && AClientOwnerShip[lIdx].S[2] != T1Info.S[1])
                lIdx--;

            // No taxpayer row exists, so the first empty-default row from index 2 is used instead.
            // The loop stops before the last index, so with no empty row lIdx ends at GroupCount -
            // 1.
            if (lIdx <= 1)
            {
                lIdx = 2;
                for (int lEnd = AClientOwnerShip.GroupCount - 1; lIdx < lEnd; lIdx++)
                {
                    if (AClientOwnerShip[lIdx].IsEmptyDefault())
                        break;
                }
            }

            // lIdx is at least 2 after either search, so the found or empty row is always moved to
            // index 0 and the old row 0 goes to lIdx.
            if (lIdx > 1)
            {
                AClientOwnerShip.ExchangeSlips(lIdx, 0);
            }

            // A non-empty T1Info.S[21] is searched for by S[2] the same way; an empty one means
            // there is no second row to place.
            if (!String.IsNullOrEmpty(T1Info.S[21]))
            {
                // The matching row is already at index 1, so nothing more is needed.
                if (AClientOwnerShip[1].S[2] == T1Info.S[21])
                    return;

                // Search from the end down to 2, ending at 1 when no row matches.
                lIdx = AClientOwnerShip.GroupCount - 1;
                while (lIdx > 1 && AClientOwnerShip[lIdx].S[2] != T1Info.S[21])
                    lIdx--;
            }
            else
            {
                // 1 marks that no matching row was found.
                lIdx = 1;
            }

            // Row 1 holds nonzero amounts in R[0] or R[1], so it is moved aside rather than simply
            // cleared.
            if (AClientOwnerShip[1].R[0] > 0 || AClientOwnerShip[1].R[1] > 0)
            {
                if (lIdx == 1)
                {
                    // With no matching row, the first empty-default row from index 2 is chosen; if
                    // none is empty, lIdx ends at GroupCount.
                    int lEnd = AClientOwnerShip.GroupCount;
                    lIdx = 2;
                    while (lIdx < lEnd && !AClientOwnerShip[lIdx].IsEmptyDefault())
                        lIdx++;
                }

                // Example: a free or matching row at index 7 or beyond takes this path, so row 1
                // is cleared instead of being swapped there.
                if (lIdx == 1 || lIdx >= 7)
                {
                    // Row 0's first real gets its flags changed to AutoCalc while row 1's reals 0
                    // and 1 and strings 0 to 3 are cleared.
                    AClientOwnerShip[0].AndOrRF(0, FieldFlags.mskAllFlags, FieldFlags.AutoCalc);
                    AClientOwnerShip[1].ClearReals(0, 1);
                    AClientOwnerShip[1].ClearStrings(0, 1, 2, 3);
                }
                else
                {
                    // CheckGroup is called with the target index before the swap whenever
                    // GroupCount is at least lIdx.
                    if (AClientOwnerShip.GroupCount >= lIdx)
                        AClientOwnerShip.CheckGroup(lIdx);

                    // The matching or empty row moves into slot 1, and the old row 1 with its
                    // amounts moves to lIdx.
                    AClientOwnerShip.ExchangeSlips(lIdx, 1);
                }
            }
            else
            {
                // Row 1 has no amounts in R[0] or R[1], so its first two reals and first four
                // strings are cleared outright.
                AClientOwnerShip[1].ClearReals(0, 1);
                AClientOwnerShip[1].ClearStrings(0, 1, 2, 3);

                if (lIdx > 1)
                {
                    // The matching row moves into slot 1, and the cleared row now at lIdx is
                    // deleted, so the table shrinks by one row.
                    AClientOwnerShip.ExchangeSlips(lIdx, 1);
                    AClientOwnerShip.DeleteGroup(lIdx);
                }
            }
        }
    }
}
