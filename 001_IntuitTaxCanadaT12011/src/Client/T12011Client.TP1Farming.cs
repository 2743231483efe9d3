/*
 * Moves farming figures from the T2042 groups into the TP1 farming groups for one copy number and
 * computes the TP1 farming amounts from them. PersonalTP1Farming works on one client: it sets the
 * first owner's share, adds up amounts from the auto table, links the other-deductible and home
 * tables, and runs a chain of fields that ends at field 16. TransferTP1FarmingInfo hands bytes,
 * strings and values from the changed T2042 to StructUtil helpers that take both the changed and
 * unchanged TP1 farm groups. DoTP1FarmingCCA keeps the override state of CCA summary field 9 and
 * TP1 field 108 in line, runs the CCA and additions/dispositions calculations, and writes totals
 * to fields 108, 92 and 44. When UnChanged is null, it works only the Changed side.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Form;
using ProFileTL.Util;
using ProFileTL.File;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Computes the TP1 farming figures for copy CopyNo of Changed. Field 103 to 105 values and
        /// strings 1 and 2 are copied from the T2042 groups first. The owner share then goes into
        /// R[1] of owner row 0. The later fields read one another in order, so the order of the
        /// assignments matters. ChangedPercentField and UnChangedPercentField are indexes into the
        /// RL15 slip's R array and are only used when byte 6 is set and a slip is given.
        /// </summary>
        public static void CalcTP1Business_CalcTP1Farming_PersonalTP1Farming(T12011Client Changed, Intuit.Tax.Engine.Group.TSingleGroup ATP1Farming, Intuit.Tax.Engine.Group.TSingleGroup ATP1FarmingClient, Intuit.Tax.Engine.Group.TSingleGroup RL15Slip, Intuit.Tax.Engine.Group.TExpandingGroup ATP1FarmingOwners, int CopyNo, bool AOverrideOwnership, int ChangedPercentField, int UnChangedPercentField)
        {
            Intuit.Tax.Engine.Group.TSingleGroup T2042;
            Intuit.Tax.Engine.Group.TSingleGroup T2042Client;
            Intuit.Tax.Engine.Group.TExpandingGroup TP1Auto;
            decimal ChangedShare = 0.00M;
            decimal UnChangedShare = 0.00M;
            // The T2042 groups are taken from Changed by the same CopyNo as the TP1 groups, so
            // both must hold that copy.
            T2042 = Changed.T2042[CopyNo];
            T2042Client = Changed.T2042Client[CopyNo];
            ATP1FarmingClient.S[1] = T2042Client.S[1];
            ATP1FarmingClient.S[2] = T2042Client.S[2];
            ATP1Farming[103] = T2042[103];
            ATP1Farming[104] = T2042[104];
            ATP1Farming[105] = T2042[105];
            // Byte 6 picks the source of the first owner's share: zero uses field 79 and the owner
            // table, non-zero uses the RL15 slip if one is given and zero otherwise.
            if (ATP1Farming.B[6] == 0)
            {
                if (AOverrideOwnership)
                {
                    // With ownership overridden, owner 0's R[0] is a percentage of field 79. For
                    // example, 10,000 with R[0] of 40 gives 10,000 * 40 / 100 = 4,000 before
                    // CDollar.
                    ChangedShare = MathUtil.CDollar(ATP1Farming[79] * ((Intuit.Tax.Engine.Group.TSingleGroup)(ATP1FarmingOwners[0])).R[0] / 100);
                }
                else
                {
                    // Without the override, owner 0 gets field 79 minus every other owner's R[1].
                    // For example, 10,000 less 3,000 and 2,500 leaves 4,500. With one owner row
                    // the loop does not run and owner 0 gets all of field 79.
                    ChangedShare = ATP1Farming[79];
                    for (int i = ATP1FarmingOwners.GroupCount - 1; i >= 1; i--)
                    {
                        ChangedShare -= ((Intuit.Tax.Engine.Group.TSingleGroup)(ATP1FarmingOwners[i])).R[1];
                    }
                }
                ((Intuit.Tax.Engine.Group.TSingleGroup)(ATP1FarmingOwners[0])).R[1] = ChangedShare;
            }
            else if (RL15Slip != null)
            {
                // Slip field 0 and the two caller-chosen percent fields go to GetT5013Values, and
                // only the changed share it returns is stored. UnChangedShare is filled but not
                // written anywhere here.
                GetT5013Values(RL15Slip[0], RL15Slip.R[ChangedPercentField], RL15Slip.R[UnChangedPercentField], ref ChangedShare, ref UnChangedShare);
                ((Intuit.Tax.Engine.Group.TSingleGroup)(ATP1FarmingOwners[0])).R[1] = ChangedShare;
            }
            else
            {
                ((Intuit.Tax.Engine.Group.TSingleGroup)(ATP1FarmingOwners[0])).R[1] = 0.00M;
            }
            TP1Auto = Changed.TP1FarmingAuto[CopyNo];
            decimal ExcessInt = 0.00M;
            // Field 20 totals R[21] of every auto-table row whose byte 0 is zero. Rows with a
            // non-zero byte 0 are left out, and an empty table gives 0.
            for (int r = 0; r < TP1Auto.GroupCount; r++)
            {
                if ((((Intuit.Tax.Engine.Group.TSingleGroup)(TP1Auto[r])).B[0] == 0))
                {
                    ExcessInt = ExcessInt + (((Intuit.Tax.Engine.Group.TSingleGroup)(TP1Auto[r])).R[21]);
                }
            }
            ATP1FarmingClient[20] = ExcessInt;
            ATP1FarmingClient[47] = T2042Client[72];
            // Field 49 comes from the CEC client group of the same copy, not from T2042Client like
            // fields 47 and 48.
            ATP1FarmingClient.R[49] = Changed.TP1FarmingCECClient[CopyNo].R[27];
            ATP1FarmingClient[48] = T2042Client[82];
            T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherAmountsDeductible[CopyNo], Changed.TP1FarmingOtherAmountsDeductible[CopyNo], new int[] { 0 }, new int[] { 0 }, new int[] { });
            // Field 21 is the NCSum of fields 20, 48 and 49, plus the slip total of the
            // other-deductible table, less field 47.
            ATP1FarmingClient[21] = ATP1FarmingClient.NCSum(20, 48, 49) + Changed.TP1FarmingOtherAmountsDeductible[CopyNo].SumSlips(0) - ATP1FarmingClient[47];
            ATP1FarmingClient[10] = T2042Client[10];
            ATP1FarmingClient[12] = ATP1FarmingClient[21];
            // Field 11 adds the owner share stored above to field 10. Field 13 then subtracts
            // field 12, which holds the same amount as field 21.
            ATP1FarmingClient[11] = ((Intuit.Tax.Engine.Group.TSingleGroup)(ATP1FarmingOwners[0])).R[1] + ATP1FarmingClient[10];
            ATP1FarmingClient[13] = ATP1FarmingClient[11] - ATP1FarmingClient[12];
            ATP1FarmingClient[25] = T2042Client[25];
            ATP1FarmingClient[26] = T2042Client[26];
            ATP1FarmingClient[27] = T2042Client[27];
            ATP1FarmingClient[28] = T2042Client[28];
            // T2042Client fields 29 to 32 land in TP1 fields 33 to 36, because 29 and 30 here are
            // computed below.
            ATP1FarmingClient[33] = T2042Client[29];
            ATP1FarmingClient[34] = T2042Client[30];
            ATP1FarmingClient[35] = T2042Client[31];
            ATP1FarmingClient[36] = T2042Client[32];
            // The Sum of fields 27 and 28 is scaled by one minus field 25 over field 26. For
            // example, 4,000 with 300 over 1,200 gives 4,000 * 0.75 = 3,000 before CDollar. Field
            // 30 then takes CFindPos of 4,000 less that result.
            ATP1FarmingClient[29] = MathUtil.CDollar(ATP1FarmingClient.Sum(27, 28) * (1 - MathUtil.CSafeDivide(ATP1FarmingClient[25], ATP1FarmingClient[26])));
            ATP1FarmingClient[30] = MathUtil.CFindPos(ATP1FarmingClient.Sum(27, 28) - ATP1FarmingClient[29]);
            T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherHomeExpenses[CopyNo], Changed.TP1FarmingOtherHomeDeductible[CopyNo], new int[] { 0 }, new int[] { 0 }, new int[] { });
            ATP1FarmingClient[37] = ATP1FarmingClient.Sum(33, 36) + Changed.TP1FarmingOtherHomeDeductible[CopyNo].SumSlips(0);
            ATP1FarmingClient[38] = MathUtil.CDollar(ATP1FarmingClient[37] * (1 - MathUtil.CSafeDivide(ATP1FarmingClient[25], ATP1FarmingClient[26])));
            ATP1FarmingClient[39] = ATP1FarmingClient[37] - ATP1FarmingClient[38];
            ATP1FarmingClient[40] = MathUtil.CDollar(ATP1FarmingClient[39] * 0.5M);
            ATP1FarmingClient[41] = ATP1FarmingClient.NCSum(30, 40);
            ATP1FarmingClient[43] = ATP1FarmingClient.NCSum(41, 42);
            // Field 44 is CFindPos of field 13. Fields 45 and 46 compare it with field 43, and
            // field 46 is copied to field 14.
            ATP1FarmingClient[44] = MathUtil.CFindPos(ATP1FarmingClient[13]);
            ATP1FarmingClient[45] = MathUtil.CFindPos(ATP1FarmingClient[43] - ATP1FarmingClient[44]);
            ATP1FarmingClient[46] = MathUtil.CFindMin(ATP1FarmingClient[43], ATP1FarmingClient[44]);
            ATP1FarmingClient[14] = ATP1FarmingClient[46];
            // Field 16 is field 13 less the field 14 just set, plus field 15, which this method
            // reads but does not write.
            ATP1FarmingClient[16] = ATP1FarmingClient[13] - ATP1FarmingClient[14] + ATP1FarmingClient[15];
        }

        /// <summary>
        /// Passes identification bytes, strings and values from the changed T2042 group to
        /// StructUtil Spouse2 helpers together with both TP1 farm groups. Most fields keep the same
        /// index. String 42 goes to TP1 field 15, and fields 12 to 14 come from the RL15 slip when
        /// one is given.
        /// </summary>
        public static void CalcTP1Business_CalcTP1Farming_TransferTP1FarmingInfo(Intuit.Tax.Engine.Group.TSingleGroup ChangedTP1Farm, Intuit.Tax.Engine.Group.TSingleGroup UnChangedTP1Farm, Intuit.Tax.Engine.Group.TSingleGroup ChangedT2042, Intuit.Tax.Engine.Group.TSingleGroup RL15Slip, int ACopyNo)
        {
          int i;
          // Bytes 0 to 2 and strings 3, 4, 6, 7 and 9 to 11 keep their index. Each string is
          // passed with its SF flags.
          for (i = 0; i <= 2; i++)
            StructUtil.Spouse2Bytes(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042.B[i]);
          for (i = 3; i <= 4; i++)
            StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042.S[i], ChangedT2042.SF[i]);
          for (i = 6; i <= 7; i++)
            StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042.S[i], ChangedT2042.SF[i]);
          for (i = 9; i <= 11; i++)
            StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042.S[i], ChangedT2042.SF[i]);
          // Without a slip, strings 12 to 14 go through SpouseShare2Strings between the two TP1
          // groups and are not taken from the T2042.
          if (RL15Slip == null)
          {
            T1TaxUtil.SpouseShare2Strings(ChangedTP1Farm, 12, UnChangedTP1Farm, 12);
            T1TaxUtil.SpouseShare2Strings(ChangedTP1Farm, 13, UnChangedTP1Farm, 13);
            T1TaxUtil.SpouseShare2Strings(ChangedTP1Farm, 14, UnChangedTP1Farm, 14);
          }
          else
          {
            // With a slip, fields 12 to 14 first go through OverrideFields. Slip strings 10, 9 and
            // 8 then fill TP1 strings 12, 13 and 14 in that reversed order, with FieldFlags.None.
            T1TaxUtil.OverrideFields(ChangedTP1Farm, UnChangedTP1Farm, new int[0], new int[3]
            {
              12,
              13,
              14
            }, new int[0]);
            StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 12, RL15Slip.S[10], FieldFlags.None);
            StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 13, RL15Slip.S[9], FieldFlags.None);
            StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 14, RL15Slip.S[8], FieldFlags.None);
          }
          // String 8 is passed through PadZeroes with width 4 before it is handed on.
          StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 8, T1TaxUtil.PadZeroes(ChangedT2042.S[8], 4), ChangedT2042.SF[8]);
          StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 5, ChangedT2042.S[5], ChangedT2042.SF[5]);
          StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 15, ChangedT2042.S[42], ChangedT2042.SF[42]);
          // Values 1 and 2, 10 to 18 and 20 to 41 keep their index.
          for (i = 1; i <= 2; i++)
            StructUtil.Spouse2Values(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042[i]);
          for (i = 10; i <= 18; i++)
            StructUtil.Spouse2Values(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042[i]);
          for (i = 20; i <= 41; i++)
            StructUtil.Spouse2Values(ChangedTP1Farm, UnChangedTP1Farm, i, ChangedT2042[i]);
        }

        /// <summary>
        /// Runs the TP1 farming CCA for copy ACopyNo. First it decides whether TP1 field 108 and
        /// summary field 9 take the T2042 summary's overridden value. Then it runs the CCA,
        /// additions/dispositions and table cleanup for each side. Last it writes the CCA total to
        /// fields 108 and 9, the before-amount to field 92, and their NCSum to field 44. T1Client
        /// and T1Spouse are only passed on to CalcTP1Business_TP1CalcCCA.
        /// </summary>
        public static void CalcTP1Business_CalcTP1Farming_DoTP1FarmingCCA(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, T12011Client UnChanged, Intuit.Tax.Engine.Group.TSingleGroup cTP1Farm, Intuit.Tax.Engine.Group.TSingleGroup ucTP1Farm, Intuit.Tax.Engine.Group.TExpandingGroup FarmingOwners, Intuit.Tax.Engine.Group.TExpandingGroup ucFarmingOwners, Intuit.Tax.Engine.Group.TSingleGroup cTP1FarmCCASummary, Intuit.Tax.Engine.Group.TSingleGroup ucTP1FarmCCASummary, double CCAProRate, int ACopyNo)
        {
          Intuit.Tax.Engine.Group.TExpandingGroup ucCCAClassTable;
          Intuit.Tax.Engine.Group.TExpandingGroup ucCCAAssetTable;
          Intuit.Tax.Engine.Group.TExpandingGroup ucFarmingAssetTable;
          Intuit.Tax.Engine.Group.TSingleGroup ucFarmCCASummary;
          Intuit.Tax.Engine.Group.TExpandingGroup UnChangedTP1CCABefore;
          Intuit.Tax.Engine.Group.TExpandingGroup cFarmingCCATable;
          Intuit.Tax.Engine.Group.TExpandingGroup cCCAClassTable = Changed.T2042CCAClass[ACopyNo];
          Intuit.Tax.Engine.Group.TExpandingGroup cCCAAssetTable = Changed.T2042CCAAsset[ACopyNo];
          Intuit.Tax.Engine.Group.TExpandingGroup cFarmingAssetTable = Changed.TP1FarmingAssetList[ACopyNo];
          Intuit.Tax.Engine.Group.TSingleGroup cFarmCCASummary = Changed.TP1FarmingCCASummary[ACopyNo];
          Intuit.Tax.Engine.Group.TSingleGroup T2042CCASummary = Changed.T2042CCASummary[ACopyNo];
          Intuit.Tax.Engine.Group.TExpandingGroup ChangedTP1CCABefore = Changed.TP1FarmingCCABefore[ACopyNo];
          // With no UnChanged client, every spouse-side local is null. The later branches test
          // UnChanged, not these locals, before using them.
          if (UnChanged != null)
          {
            ucCCAClassTable = UnChanged.T2042CCAClass[ACopyNo];
            ucCCAAssetTable = UnChanged.T2042CCAAsset[ACopyNo];
            ucFarmingAssetTable = UnChanged.TP1FarmingAssetList[ACopyNo];
            ucFarmCCASummary = UnChanged.TP1FarmingCCASummary[ACopyNo];
            UnChangedTP1CCABefore = UnChanged.TP1FarmingCCABefore[ACopyNo];
          }
          else
          {
            ucCCAClassTable = null;
            ucCCAAssetTable = null;
            ucFarmingAssetTable = null;
            ucFarmCCASummary = null;
            UnChangedTP1CCABefore = null;
          }
          // When the T2042 summary's field 9 carries NegOverride, its value is copied into TP1
          // field 108 and summary field 9 on every side worked, and those fields are marked
          // CalcOnly.
          if ((T2042CCASummary.RF[9] & FieldFlags.NegOverride) == FieldFlags.NegOverride)
          {
            if (UnChanged == null)
            {
              // Debugging is turned off only around the assignment. Afterwards it is set to true,
              // not restored to its earlier value.
              Changed.Debugging = false;
              StructUtil.Assign2Values(cTP1Farm, 108, cFarmCCASummary, 9, T2042CCASummary[9]);
              Changed.Debugging = true;
              cFarmCCASummary.AndOrRF(9, FieldFlags.ALL, FieldFlags.CalcOnly);
              cTP1Farm.AndOrRF(108, FieldFlags.ALL, FieldFlags.CalcOnly);
            }
            else
            {
              Changed.Debugging = false;
              StructUtil.AssignValues(new StructUtil.TValueRef[4]
              {
                StructUtil.ValueRef(cTP1Farm, 108),
                StructUtil.ValueRef(cFarmCCASummary, 9),
                StructUtil.ValueRef(ucTP1Farm, 108),
                StructUtil.ValueRef(ucFarmCCASummary, 9)
              }, T2042CCASummary[9]);
              Changed.Debugging = true;
              cFarmCCASummary.AndOrRF(9, FieldFlags.ALL, FieldFlags.CalcOnly);
              cTP1Farm.AndOrRF(108, FieldFlags.ALL, FieldFlags.CalcOnly);
              ucFarmCCASummary.AndOrRF(9, FieldFlags.ALL, FieldFlags.CalcOnly);
              ucTP1Farm.AndOrRF(108, FieldFlags.ALL, FieldFlags.CalcOnly);
            }
          }
          else if (UnChanged == null)
          {
            // Without the T2042 override, CalcOnly is cleared and the other flags are kept. The
            // T2042 value is still copied if field 108 or summary field 9 carries its own
            // NegOverride.
            cFarmCCASummary.AndOrRF(9, FieldFlags.ALL & ~FieldFlags.CalcOnly, FieldFlags.None);
            cTP1Farm.AndOrRF(108, FieldFlags.ALL & ~FieldFlags.CalcOnly, FieldFlags.None);
            Changed.Debugging = false;
            if ((cTP1Farm.RF[108] & FieldFlags.NegOverride) == FieldFlags.NegOverride || (cFarmCCASummary.RF[9] & FieldFlags.NegOverride) == FieldFlags.NegOverride)
              StructUtil.Assign2Values(cTP1Farm, 108, cFarmCCASummary, 9, T2042CCASummary[9]);
            Changed.Debugging = true;
          }
          else
          {
            cFarmCCASummary.AndOrRF(9, FieldFlags.ALL & ~FieldFlags.CalcOnly, FieldFlags.None);
            cTP1Farm.AndOrRF(108, FieldFlags.ALL & ~FieldFlags.CalcOnly, FieldFlags.None);
            ucFarmCCASummary.AndOrRF(9, FieldFlags.ALL & ~FieldFlags.CalcOnly, FieldFlags.None);
            ucTP1Farm.AndOrRF(108, FieldFlags.ALL & ~FieldFlags.CalcOnly, FieldFlags.None);
            Changed.Debugging = false;
            // In the two-sided case, a NegOverride on any one of the four fields is enough to copy
            // the T2042 value into all four.
            if ((cTP1Farm.RF[108] & FieldFlags.NegOverride) == FieldFlags.NegOverride || (cFarmCCASummary.RF[9] & FieldFlags.NegOverride) == FieldFlags.NegOverride || (ucTP1Farm.RF[108] & FieldFlags.NegOverride) == FieldFlags.NegOverride || (ucFarmCCASummary.RF[9] & FieldFlags.NegOverride) == FieldFlags.NegOverride)
              StructUtil.AssignValues(new StructUtil.TValueRef[4]
              {
                StructUtil.ValueRef(cTP1Farm, 108),
                StructUtil.ValueRef(cFarmCCASummary, 9),
                StructUtil.ValueRef(ucTP1Farm, 108),
                StructUtil.ValueRef(ucFarmCCASummary, 9)
              }, T2042CCASummary[9]);
            Changed.Debugging = true;
          }
          // The spouse's class table, CCA table and summary are null unless UnChanged is given.
          // Fields 1 and 2 of cTP1Farm and CCAProRate are passed on the same way in both calls.
          if (UnChanged == null)
            CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2042CCAClass[ACopyNo], Changed.TP1FarmingCCATable[ACopyNo], cFarmCCASummary, null, null, null, cTP1Farm[1], cTP1Farm[2], CCAProRate);
          else
            CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2042CCAClass[ACopyNo], Changed.TP1FarmingCCATable[ACopyNo], cFarmCCASummary, UnChanged.T2042CCAClass[ACopyNo], UnChanged.TP1FarmingCCATable[ACopyNo], ucFarmCCASummary, cTP1Farm[1], cTP1Farm[2], CCAProRate);
          // Each side's additions and dispositions run with its own summary group, the one passed
          // in for that side.
          CalcTP1Business_DoAdditionsAndDispositions(Changed.T2042CCAClass[ACopyNo], Changed.T2042CCAAsset[ACopyNo], cTP1FarmCCASummary, Changed.TP1FarmingCCATable[ACopyNo], Changed.TP1FarmingEquipmentAdditions[ACopyNo], Changed.TP1FarmingEquipmentDispositions[ACopyNo], Changed.TP1FarmingBuildingAdditions[ACopyNo], Changed.TP1FarmingBuildingDispositions[ACopyNo], Changed.T2042CCABefore[ACopyNo], Changed.TP1FarmingCCABefore[ACopyNo]);
          // The spouse's pass uses the spouse's own T2042CCABefore as the before-table source.
          if (UnChanged != null)
            CalcTP1Business_DoAdditionsAndDispositions(UnChanged.T2042CCAClass[ACopyNo], UnChanged.T2042CCAAsset[ACopyNo], ucTP1FarmCCASummary, UnChanged.TP1FarmingCCATable[ACopyNo], UnChanged.TP1FarmingEquipmentAdditions[ACopyNo], UnChanged.TP1FarmingEquipmentDispositions[ACopyNo], UnChanged.TP1FarmingBuildingAdditions[ACopyNo], UnChanged.TP1FarmingBuildingDispositions[ACopyNo], UnChanged.T2042CCABefore[ACopyNo], UnChanged.TP1FarmingCCABefore[ACopyNo]);
          Intuit.Tax.Engine.Group.TExpandingGroup ChangedTP1FarmingCCATable = Changed.TP1FarmingCCATable[ACopyNo];
          if (UnChanged != null)
          {
            cFarmingCCATable = UnChanged.TP1FarmingCCATable[ACopyNo];
          }
          else
          {
            cFarmingCCATable = null;
          }
          // The changed CCA table is filled from the changed class table. Rows not linked to that
          // class table or to the AutoBusinessCCA lists are then removed, and both clients' lists
          // are counted when a spouse exists.
          CalcTP1Business_AddCCAToTable(ChangedTP1FarmingCCATable, Changed.T2042CCAClass[ACopyNo], false);
          if (UnChanged != null)
            T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new Intuit.Tax.Engine.Group.TExpandingGroup[1]
            {
              Changed.T2042CCAClass[ACopyNo]
            }, new Intuit.Tax.Engine.Group.TMultiExpanding[2]
            {
              Changed.AutoBusinessCCA,
              UnChanged.AutoBusinessCCA
            }, new Intuit.Tax.Engine.Group.TMultiForm[0], ChangedTP1FarmingCCATable);
          else
            T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new Intuit.Tax.Engine.Group.TExpandingGroup[1]
            {
              Changed.T2042CCAClass[ACopyNo]
            }, new Intuit.Tax.Engine.Group.TMultiExpanding[1]
            {
              Changed.AutoBusinessCCA
            }, new Intuit.Tax.Engine.Group.TMultiForm[0], ChangedTP1FarmingCCATable);
          // The spouse's table is filled and cleaned the same way, with the lists given spouse
          // first.
          if (UnChanged != null)
          {
            CalcTP1Business_AddCCAToTable(cFarmingCCATable, UnChanged.T2042CCAClass[ACopyNo], false);
            T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new Intuit.Tax.Engine.Group.TExpandingGroup[1]
            {
              UnChanged.T2042CCAClass[ACopyNo]
            }, new Intuit.Tax.Engine.Group.TMultiExpanding[2]
            {
              UnChanged.AutoBusinessCCA,
              Changed.AutoBusinessCCA
            }, new Intuit.Tax.Engine.Group.TMultiForm[0], cFarmingCCATable);
          }

          // Unless the changed summary's field 9 carries NegOverride, fields 108 and 9 on both
          // sides get SumTP80CCA of the changed CCA table. The spouse's own table is not summed
          // here.
          if (UnChanged != null)
          {
            if ((cFarmCCASummary.RF[9] & FieldFlags.NegOverride) != FieldFlags.NegOverride)
            StructUtil.AssignValues(new StructUtil.TValueRef[4]
            {
              StructUtil.ValueRef(cTP1Farm, 108),
              StructUtil.ValueRef(cFarmCCASummary, 9),
              StructUtil.ValueRef(ucTP1Farm, 108),
              StructUtil.ValueRef(ucFarmCCASummary, 9)
            }, T1TaxUtil.SumTP80CCA(ChangedTP1FarmingCCATable, false));
          }
          else if ((cFarmCCASummary.RF[9] & FieldFlags.NegOverride) != FieldFlags.NegOverride)
            StructUtil.Assign2Values(cTP1Farm, 108, cFarmCCASummary, 9, T1TaxUtil.SumTP80CCA(ChangedTP1FarmingCCATable, false));
          // Asset lists are finished only with TP1License. The spouse's list is finished only when
          // its TP1Calc byte 2 is positive.
          if (Changed.TP1License)
          {
            FinishAssetList(Changed, cCCAAssetTable, cFarmingAssetTable, cCCAClassTable, 37, true);
            if (UnChanged != null && UnChanged.TP1Calc.B[2] > 0)
              FinishAssetList(UnChanged, ucCCAAssetTable, ucFarmingAssetTable, ucCCAClassTable, 37, true);
          }
          // Field 92 takes summary field 8 when the changed before-table exists. The spouse's
          // field 92 is set only when its before-table exists too.
          if (ChangedTP1CCABefore != null)
          {
            if (UnChangedTP1CCABefore != null)
              StructUtil.AssignValues(new StructUtil.TValueRef[2]
              {
                StructUtil.ValueRef(cTP1Farm, 92),
                StructUtil.ValueRef(ucTP1Farm, 92)
              }, cFarmCCASummary[8]);
            else
              StructUtil.AssignValues(new StructUtil.TValueRef[1]
              {
                StructUtil.ValueRef(cTP1Farm, 92)
              }, cFarmCCASummary[8]);
          }
          // Field 44 must come last because it reads fields 108 and 92 as set above. The spouse
          // gets the changed side's NCSum, not its own.
          if (UnChanged != null)
            StructUtil.Assign2Values(cTP1Farm, 44, ucTP1Farm, 44, cTP1Farm.NCSum(108, 92));
          else
            cTP1Farm[44] = cTP1Farm.NCSum(108, 92);
        }

    }
}
