/*
 * Computes capital cost allowance for one fishing copy and copies fishing identification data onto
 * the TP1 fishing group, repeating each result in a second client's groups when one is given. The
 * CCA routine first settles the CCA amount (fishing field 18, summary field 9) from the T2121
 * summary. It then runs the shared TP1 CCA, additions and dispositions, and table-building
 * helpers, prunes unlinked groups, totals the table, and finally puts the NCSum of fields 18 and
 * 92 into field 44. Every group is looked up by ACopyNo, and each step that touches UnChanged is
 * skipped when it is null. The transfer routine copies bytes, strings and values field by field
 * from a T2121 group into both TP1 fishing groups, taking ownership percentages from an RL15 slip
 * when one is supplied.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Field;

namespace Intuit.Tax.Canada
{
    namespace T12012.Client
    {



        public partial class T12012Client
        {

            public static void CalcTP1Business_CalcTP1Fishing_DoTP1FishingCCA(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client UnChanged, TSingleGroup cTP1Fish, TSingleGroup ucTP1Fish, TExpandingGroup FishingOwners, TExpandingGroup ucFishingOwners, double CCAProRate, int ACopyNo)
            {
                // All groups are read at the same ACopyNo from both clients, so that copy index
                // must exist in each; every unchanged lookup yields null when UnChanged is null.
                TExpandingGroup ChangedFishingCCAClass = Changed.T2121CCAClass[ACopyNo];
                TExpandingGroup unChangedFishingCCAClass = UnChanged == null ? null : UnChanged.T2121CCAClass[ACopyNo];
                TExpandingGroup ChangedFishingAsset = Changed.T2121CCAAsset[ACopyNo];
                TExpandingGroup unChangedFishingAsset = UnChanged == null ? null : UnChanged.T2121CCAAsset[ACopyNo];
                TExpandingGroup ChangedTP1FishingAssetList = Changed.TP1FishingAssetList[ACopyNo];
                TExpandingGroup unChangedTP1FishingAssetList = UnChanged == null ? null : UnChanged.TP1FishingAssetList[ACopyNo];
                TSingleGroup ChangedFishingCCASummary = Changed.TP1FishingCCASummary[ACopyNo];
                TSingleGroup ChangedT2121CCASummary = Changed.T2121CCASummary[ACopyNo];
                TSingleGroup unChangedFish = UnChanged == null ? null : UnChanged.TP1FishingCCASummary[ACopyNo];
                // This before-table pair is used only in the null tests further down, which decide
                // whether field 92 is filled in one fishing group or in both.
                TExpandingGroup ChangedTP1FishingCCATable = Changed.TP1FishingCCABefore[ACopyNo];
                TExpandingGroup unChangedTP1FishingCCATable = UnChanged == null ? null : UnChanged.TP1FishingCCABefore[ACopyNo];

                // If the lowest RF flag bit is set on T2121 summary field 9, its amount is copied
                // into the fishing targets every time and they are marked HAS_CHILD. Otherwise
                // HAS_CHILD is cleared, and the copy happens only if a target already has that
                // bit.
                if ((ChangedT2121CCASummary.RF[9] & (FieldFlags)1) == (FieldFlags)1)
                {
                    if (UnChanged == null)
                    {
                        // Debugging is switched off just for the copy and then set to true,
                        // whatever its earlier value was.
                        Changed.Debugging = false;
                        StructUtil.Assign2Values(cTP1Fish, 18, ChangedFishingCCASummary, 9, ChangedT2121CCASummary[9]);
                        Changed.Debugging = true;
                        // The mask ~default(FieldFlags) keeps every existing bit, so this call
                        // only adds HAS_CHILD to summary field 9, and the next line does the same
                        // for fishing field 18.
                        ChangedFishingCCASummary.AndOrRF(9, ~default(FieldFlags), FieldFlags.HAS_CHILD);
                        cTP1Fish.AndOrRF(18, ~default(FieldFlags), FieldFlags.HAS_CHILD);
                    }
                    else
                    {
                        Changed.Debugging = false;
                        // One amount is written into all four references: field 18 of both fishing
                        // groups and field 9 of both summaries.
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(cTP1Fish, 18), StructUtil.ValueRef(ChangedFishingCCASummary, 9), StructUtil.ValueRef(ucTP1Fish, 18), StructUtil.ValueRef(unChangedFish, 9) }, ChangedT2121CCASummary[9]);
                        Changed.Debugging = true;
                        ChangedFishingCCASummary.AndOrRF(9, ~default(FieldFlags), FieldFlags.HAS_CHILD);
                        cTP1Fish.AndOrRF(18, ~default(FieldFlags), FieldFlags.HAS_CHILD);
                        unChangedFish.AndOrRF(9, ~default(FieldFlags), FieldFlags.HAS_CHILD);
                        ucTP1Fish.AndOrRF(18, ~default(FieldFlags), FieldFlags.HAS_CHILD);
                    }
                }
                else
                {
                    if (UnChanged == null)
                    {
                        // Masking with ~HAS_CHILD and adding no flags clears only HAS_CHILD and
                        // leaves the other bits as they were.
                        ChangedFishingCCASummary.AndOrRF(9, ~FieldFlags.HAS_CHILD, default(FieldFlags));
                        cTP1Fish.AndOrRF(18, ~FieldFlags.HAS_CHILD, default(FieldFlags));
                        Changed.Debugging = false;
                        // Either target having the bit is enough: if only summary field 9 has it,
                        // field 18 still receives the T2121 amount as well.
                        if ((cTP1Fish.RF[18] & (FieldFlags)1) == (FieldFlags)1 || (ChangedFishingCCASummary.RF[9] & (FieldFlags)1) == (FieldFlags)1)
                        {
                            StructUtil.Assign2Values(cTP1Fish, 18, ChangedFishingCCASummary, 9, ChangedT2121CCASummary[9]);
                        }
                        Changed.Debugging = true;
                    }
                    else
                    {
                        ChangedFishingCCASummary.AndOrRF(9, ~FieldFlags.HAS_CHILD, default(FieldFlags));
                        cTP1Fish.AndOrRF(18, ~FieldFlags.HAS_CHILD, default(FieldFlags));
                        unChangedFish.AndOrRF(9, ~FieldFlags.HAS_CHILD, default(FieldFlags));
                        ucTP1Fish.AndOrRF(18, ~FieldFlags.HAS_CHILD, default(FieldFlags));
                        Changed.Debugging = false;
                        // A bit on any one of the four targets refreshes all four, so the two
                        // clients stay equal.
                        if ((cTP1Fish.RF[18] & (FieldFlags)1) == (FieldFlags)1 || (ChangedFishingCCASummary.RF[9] & (FieldFlags)1) == (FieldFlags)1 || (ucTP1Fish.RF[18] & (FieldFlags)1) == (FieldFlags)1 || (unChangedFish.RF[9] & (FieldFlags)1) == (FieldFlags)1)
                        {
                            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(cTP1Fish, 18), StructUtil.ValueRef(ChangedFishingCCASummary, 9), StructUtil.ValueRef(ucTP1Fish, 18), StructUtil.ValueRef(unChangedFish, 9) }, ChangedT2121CCASummary[9]);
                        }
                        Changed.Debugging = true;
                    }
                }

                // Fishing fields 1 and 2 and CCAProRate go to the shared CCA routine; without an
                // unchanged client, its class, table and summary arguments are passed as null.
                if (UnChanged == null)
                {
                    CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2121CCAClass[ACopyNo], Changed.TP1FishingCCATable[ACopyNo], ChangedFishingCCASummary, null, null, null, cTP1Fish[1], cTP1Fish[2], CCAProRate);
                }
                else
                {
                    CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2121CCAClass[ACopyNo], Changed.TP1FishingCCATable[ACopyNo], ChangedFishingCCASummary, UnChanged.T2121CCAClass[ACopyNo], UnChanged.TP1FishingCCATable[ACopyNo], unChangedFish, cTP1Fish[1], cTP1Fish[2], CCAProRate);
                }
                // Additions and dispositions run after the CCA calculation, over the same class,
                // table and summary groups plus the equipment, building and before-table groups.
                // The changed client goes first.
                CalcTP1Business_DoAdditionsAndDispositions(Changed.T2121CCAClass[ACopyNo],
                        Changed.T2121CCAAsset[ACopyNo], ChangedFishingCCASummary,
                        Changed.TP1FishingCCATable[ACopyNo], Changed.TP1FishingEquipmentAdditions[ACopyNo],
                        Changed.TP1FishingEquipmentDispositions[ACopyNo], Changed.TP1FishingBuildingAdditions[ACopyNo],
                        Changed.TP1FishingBuildingDispositions[ACopyNo], Changed.T2121CCABefore[ACopyNo],
                        Changed.TP1FishingCCABefore[ACopyNo]);

                if (UnChanged != null)
                {
                    CalcTP1Business_DoAdditionsAndDispositions(UnChanged.T2121CCAClass[ACopyNo],
                        UnChanged.T2121CCAAsset[ACopyNo], unChangedFish,
                        UnChanged.TP1FishingCCATable[ACopyNo], UnChanged.TP1FishingEquipmentAdditions[ACopyNo],
                        UnChanged.TP1FishingEquipmentDispositions[ACopyNo], UnChanged.TP1FishingBuildingAdditions[ACopyNo],
                        UnChanged.TP1FishingBuildingDispositions[ACopyNo], UnChanged.T2121CCABefore[ACopyNo],
                        UnChanged.TP1FishingCCABefore[ACopyNo]);
                }


                TExpandingGroup ChangedFishingCCATable = Changed.TP1FishingCCATable[ACopyNo];
                TExpandingGroup unChangedFishingCCATable = UnChanged == null ? null : UnChanged.TP1FishingCCATable[ACopyNo];
                // The changed CCA table is rebuilt from the class group before pruning, so the
                // prune checks the class entries against a current table.
                CalcTP1Business_AddCCAToTable(ChangedFishingCCATable, Changed.T2121CCAClass[ACopyNo], false);

                if (UnChanged != null)
                {
                    // With an unchanged client, pruning checks the AutoBusinessCCA lists of both
                    // clients, with the changed client's list first.
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
                            new TExpandingGroup[] 
                            {
                                Changed.T2121CCAClass[ACopyNo]
                            },
                            new TMultiExpanding[] 
                            {
                                Changed.AutoBusinessCCA,
                                UnChanged.AutoBusinessCCA
                            },
                            new TMultiForm[0],
                            ChangedFishingCCATable);
                }
                else
                {
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
                            new TExpandingGroup[] 
                            {
                                Changed.T2121CCAClass[ACopyNo]
                            },
                            new TMultiExpanding[] 
                            {
                                Changed.AutoBusinessCCA
                            },
                            new TMultiForm[0],
                            ChangedFishingCCATable);
                }

                if (UnChanged != null)
                {
                    CalcTP1Business_AddCCAToTable(unChangedFishingCCATable, UnChanged.T2121CCAClass[ACopyNo], false);
                    // The unchanged table is rebuilt and pruned in the same way, with its own
                    // AutoBusinessCCA list placed before the changed one.
                    T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
                            new TExpandingGroup[] 
                            {
                                UnChanged.T2121CCAClass[ACopyNo]
                            },
                            new TMultiExpanding[] 
                            {
                                UnChanged.AutoBusinessCCA,
                                Changed.AutoBusinessCCA
                            },
                            new TMultiForm[0],
                            unChangedFishingCCATable);
                }

                // Unless the changed summary field 9 has the lowest flag bit, field 18 and summary
                // field 9 are reset to the SumTP80CCA total of the changed table. When UnChanged
                // exists, that same total is written into both clients.
                if (UnChanged != null)
                {
                    if ((ChangedFishingCCASummary.RF[9] & (FieldFlags)1) != (FieldFlags)1)
                    {
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(cTP1Fish, 18), StructUtil.ValueRef(ChangedFishingCCASummary, 9), StructUtil.ValueRef(ucTP1Fish, 18), StructUtil.ValueRef(unChangedFish, 9) }, T1TaxUtil.SumTP80CCA(ChangedFishingCCATable, false));
                    }
                }
                else if ((ChangedFishingCCASummary.RF[9] & (FieldFlags)1) != (FieldFlags)1)
                {
                    StructUtil.Assign2Values(cTP1Fish, 18, ChangedFishingCCASummary, 9, T1TaxUtil.SumTP80CCA(ChangedFishingCCATable, false));
                }

                // Asset lists are finished only when Changed.TP1License is true. The unchanged
                // client's list also needs byte 2 of its TP1Calc group to be above zero.
                if (Changed.TP1License)
                {
                    FinishAssetList(Changed, ChangedFishingAsset, ChangedTP1FishingAssetList, ChangedFishingCCAClass, 37, true);
                    if (UnChanged != null && UnChanged.TP1Calc.B[2] > (byte)0)
                    {
                        FinishAssetList(UnChanged, unChangedFishingAsset, unChangedTP1FishingAssetList, unChangedFishingCCAClass, 37, true);
                    }
                }

                // Field 92 takes summary field 8 when the changed before-table exists. The
                // unchanged fishing group also gets it only when its own before-table exists.
                if (ChangedTP1FishingCCATable != null)
                {
                    if (unChangedTP1FishingCCATable != null)
                    {
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(cTP1Fish, 92), StructUtil.ValueRef(ucTP1Fish, 92) }, ChangedFishingCCASummary[8]);
                    }
                    else
                    {
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(cTP1Fish, 92) }, ChangedFishingCCASummary[8]);
                    }
                }
                // Field 44 gets the NCSum of fields 18 and 92, which by now hold the CCA amount
                // and the summary field 8 value. With an unchanged client, both fishing groups get
                // the same result.
                if (UnChanged != null)
                {
                    StructUtil.Assign2Values(cTP1Fish, 44, ucTP1Fish, 44, cTP1Fish.NCSum(new int[] { 18, 92 }));
                }
                else
                {
                    cTP1Fish[44] = cTP1Fish.NCSum(new int[] { 18, 92 });
                }
            }


            /// <summary>
            /// Copies identification fields from ChangedT2121 into both TP1 fishing groups. Each
            /// Spouse2* call receives both target groups and one source value, plus the source
            /// field flags for most string fields.
            /// </summary>
            public static void CalcTP1Business_CalcTP1Fishing_TransferTP1FishingInfo(TSingleGroup ChangedTP1Fish, TSingleGroup UnChangedTP1Fish, TSingleGroup ChangedT2121, TSingleGroup RL15Slip)
            {
                //Lines 0 - 1 are Spouses' Net Income and Loss
                for (int index = 0; index <= 1; ++index)
                {
                    // Bytes 0 and 1 keep the same index in source and target.
                    StructUtil.Spouse2Bytes(ChangedTP1Fish, UnChangedTP1Fish, index, ChangedT2121.B[index]);
                }
                //Lines 3 - 5, Owner Info 1 Corp Name, Date, Corp No
                for (int index = 3; index <= 5; ++index)
                {
                    StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, index, ChangedT2121.S[index], ChangedT2121.SF[index]);
                }
                //Lines 7-9, Owner Info 2
                for (int index = 7; index <= 9; ++index)
                {
                    StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, index, ChangedT2121.S[index], ChangedT2121.SF[index]);
                }
                // Source and target indices don't always match. String 6 is zero-padded to four
                // characters with PadZeroes before it is copied, and T2121 string 14 goes into TP1
                // string 17.
                StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 6, T1TaxUtil.PadZeroes(ChangedT2121.S[6], 4), ChangedT2121.SF[6]);
                StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 15, ChangedT2121.S[15], ChangedT2121.SF[15]);
                StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 17, ChangedT2121.S[14], ChangedT2121.SF[14]);

                //NAICS Code (First Last)
                StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 0, ChangedT2121.S[42], ChangedT2121.SF[42]);
                //Lines 10 - 12 are Spouse Percent owned
                if (RL15Slip == null)
                {
                    // Without an RL15 slip, each of strings 10 to 12 is split between the pair by
                    // SpouseShare2Strings.
                    T1TaxUtil.SpouseShare2Strings(ChangedTP1Fish, 10, UnChangedTP1Fish, 10);
                    T1TaxUtil.SpouseShare2Strings(ChangedTP1Fish, 11, UnChangedTP1Fish, 11);
                    T1TaxUtil.SpouseShare2Strings(ChangedTP1Fish, 12, UnChangedTP1Fish, 12);
                }
                else
                {
                    // With a slip, strings 10 to 12 first go through OverrideFields and are then
                    // filled from the slip in reverse order: slip 10 to 10, slip 9 to 11 and slip
                    // 8 to 12. No source flags are passed for them.
                    T1TaxUtil.OverrideFields(ChangedTP1Fish, UnChangedTP1Fish, new int[] { }, new int[] { 10, 11, 12 }, new int[] { });

                    StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 10, RL15Slip.S[10]);
                    StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 11, RL15Slip.S[9]);
                    StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 12, RL15Slip.S[8]);
                }


                //Lines 1 - 2 are CCAOpting and FiscalYearEnd
                for (int index = 1; index <= 2; ++index)
                {
                    // Values are copied last, after the byte and string fields. Indices 1 and 2
                    // are reused here, but as values rather than bytes.
                    StructUtil.Spouse2Values(ChangedTP1Fish, UnChangedTP1Fish, index, ChangedT2121[index]);
                }
            }
        }
    }
}
