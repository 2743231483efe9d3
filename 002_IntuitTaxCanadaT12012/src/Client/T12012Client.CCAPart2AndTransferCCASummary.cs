/*
 * Computes capital cost allowance for a business across its class rows, then carries the results
 * into summary, table and rental-owner forms. CalcBusiness_CCAPart2 walks the class rows and caps
 * each claim by a running MaximumCCA. It passes that cap by ref to the auto CCA and Class 13
 * helpers, so later steps get what earlier ones left. Results go to each changed row and its
 * unchanged counterpart through StructUtil. CalcBusiness_TransferCCASummary mirrors class rows
 * into the summary table, prices the PartXVII rows and sorts asset rows into equipment and
 * building addition and disposition tables via the two link helpers.
 * CalcBusiness_CalcT776Part2_PersonalT776 splits a rental amount between owners and takes an
 * expense figure from GetOtherExpenses.
 */
using System;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Data.Common;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;


using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Form;
using ProFileTL.Util;

namespace Intuit.Tax.Canada.T12012.Client  
{   
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Methods
        #region Static Methods
        #region Class 13
        #region CalcBusiness_CCAPart2

        /// <summary>
        /// Returns the summed claims of rows that pass the main-class test, plus the Class 13
        /// result, plus auto CCA. MaximumCCA comes back reduced by every claim made here. Each
        /// class row is paired with the unchanged row of the same SlipNo when UnChangedCCAClass is
        /// non-null; otherwise null is passed as the counterpart. When Recurse is false, debug
        /// stays off after the Class 13 and sharing steps instead of being turned back on.
        /// </summary>
        public static decimal CalcBusiness_CCAPart2(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ChangedBusiness, TSingleGroup ChangedCCASummary, TExpandingGroup ChangedCCAClass, TExpandingGroup ChangedCCATable, TSingleGroup UnChangedBusiness, TSingleGroup UnChangedCCASummary, TExpandingGroup UnChangedCCAClass, TExpandingGroup UnChangedCCATable, int CCAIndex, decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA, double ProRate, bool Recurse)
        {
            // Initializations
            decimal RetVal = decimal.Zero;
            decimal AutoCCA = decimal.Zero;
            // Rows are added from the last index down. Whatever order this collection then keeps
            // decides which class draws on MaximumCCA first, because the cap shrinks row by row.
            TT1CCACollection workingColl = new TT1CCACollection();
            // Field 38 divided by field 39 for class 10 or 10.1 rows with B[2] set, and 1.0 (the
            // whole row) otherwise. ESafeDivide guards against a zero field 39.
            double partialUD;
            bool isMainCCA;
            // Set before any Add, so the duplicate rule applies to every class row added below.
            workingColl.DuplicateMode = ProFileTL.Collection.DuplicateMode.KeepSame;


            // build working collection that points to the original/changed forms. We cannot disturb the order
            for (int i = ChangedCCAClass.GroupCount - 1; i >= 0; i--)
                workingColl.Add(ChangedCCAClass[i]);
            
            for (int i = 0; i < workingColl.Count; i++)
            {
                TSingleGroup changedForm = workingColl[i];
                TSingleGroup unchangedForm;

                // Looked up by SlipNo rather than by position, so the pair matches even if the two
                // groups are ordered differently.
                if (UnChangedCCAClass != null) unchangedForm = UnChangedCCAClass[changedForm.SlipNo];
                else unchangedForm = null;

                // classes with the same taxable rate and half year rules are combined, we want to know if the
                // class is modified by the half year rule
                if ((changedForm[0] == 10 || changedForm[0] == 10.1M) && changedForm.B[2] == 1)
                    partialUD = Convert.ToDouble(MathUtil.ESafeDivide(changedForm[38], changedForm[39]));
                else
                    partialUD = 1.0;
                // Class 10.1 and 90 rows count as main even when B[1] is set. Only main rows add
                // to RetVal and lower the running cap. Rows whose field 13 already carries the
                // ClassCalcs flag skip the calculation; if main, they add only the positive part
                // of that stored value.
                isMainCCA = (changedForm.B[1] == 0 || changedForm[0] == 10.1M || changedForm[0] == 90);

                // We can only calculate the CCA from the original form value if we did not derive the 
                // original value from outside sources.
                if ((changedForm.RF[13] & RelEvalFlags.ClassCalcs) == 0)
                {
                    // Class 13 and 14 rows get no field 13 claim in this loop; Class 13 is handled
                    // after the loop by CalcBusiness_CalcClass13.
                    if (changedForm[0] != 13 && changedForm[0] != 14)
                    {
                        // && binds before ||, so this reads (B[1] is 0 and field 9 is positive) or
                        // class 10.1 or class 10. Class 10 and 10.1 rows are therefore calculated
                        // even with no positive field 9.
                        if (changedForm.B[1] == 0 && changedForm[9] > 0 || changedForm[0] == 10.1M || changedForm[0] == 10)
                        {
                            if (changedForm[0] == 10 || changedForm[0] == 10.1M)
                            {
                                // The field 45 part is taken as stored when flagged ClassCalcs.
                                // Otherwise it is the dollar-rounded field 11 * field 12 % *
                                // ProRate, scaled by 1 - partialUD. Example: 10000 at 30% with
                                // ProRate 1 and partialUD 0.5 gives 3000 * 0.5 = 1500.
                                decimal preProRateCCA;
                                if ((changedForm.RF[45] & RelEvalFlags.ClassCalcs) == RelEvalFlags.ClassCalcs)
                                    preProRateCCA = changedForm.PeekR(45);
                                else
                                    preProRateCCA =
                                        MathUtil.CDollar(changedForm[11] * (changedForm[12] / 100) * (decimal)ProRate)
                                        * (decimal)(1.0 - partialUD);

                                // normal flow
                                decimal postProRateCCA;
                                if ((changedForm.RF[13] & RelEvalFlags.ClassCalcs) == RelEvalFlags.ClassCalcs)
                                {
                                    preProRateCCA = changedForm.PeekR(13);
                                    postProRateCCA = decimal.Zero;
                                } 
                                else postProRateCCA = MathUtil.CDollar(changedForm[11] * (changedForm[12] / 100) * (decimal)ProRate);
                                decimal mainCCAPart;
                                decimal HYRPart;

                                // When the full rounded claim exceeds the cap, the partialUD share
                                // is capped first. Example: full claim 3000, MaximumCCA 2000,
                                // partialUD 0.5 gives unrestrictedMainCCA = min(2000, 1500) =
                                // 1500. mainCCAPart = min(1500 / 0.5, 3000) - 1500 = 1500, and
                                // HYRPart = 1500.
                                if (postProRateCCA > MaximumCCA)
                                {
                                    decimal unrestrictedMainCCA = MathUtil.CFindMin(MaximumCCA, MathUtil.CDollar(changedForm[11] * (changedForm[12] / 100) * (decimal)ProRate) * (decimal)partialUD);

                                    mainCCAPart = MathUtil.CFindMin(MathUtil.CSafeDivide(unrestrictedMainCCA, (decimal)partialUD), postProRateCCA) - unrestrictedMainCCA;
                                    HYRPart = unrestrictedMainCCA;
                                }
                                else
                                {
                                    // Within the cap, the field 45 part is the pre-pro-rate amount
                                    // capped, and the field 13 part is the rest of the full claim,
                                    // also capped. Example: full 3000, pre 1500, MaximumCCA 5000
                                    // gives 1500 and 1500.
                                    mainCCAPart = MathUtil.CFindMin(preProRateCCA, MaximumCCA);
                                    HYRPart = MathUtil.CFindMin(MathUtil.CFindPos(postProRateCCA - mainCCAPart), MaximumCCA);
                                }

                                // Only main rows keep the split; rows with B[1] set get zero in
                                // both fields.
                                if (changedForm.B[1] == 0 || changedForm[0] == 10.1M)
                                {
                                    // Each write passes the changed row together with its
                                    // unchanged counterpart, which is null when no
                                    // UnChangedCCAClass was given.
                                    StructUtil.Spouse2Values(changedForm, unchangedForm, 45, mainCCAPart);
                                    StructUtil.Spouse2Values(changedForm, unchangedForm, 13, HYRPart);
                                }
                                else
                                {
                                    StructUtil.Spouse2Values(changedForm, unchangedForm, 45, decimal.Zero);
                                    // set the HYR to zero so it doesn't immediately get applied when we return after the recalc below
                                    StructUtil.Spouse2Values(changedForm, unchangedForm, 13, decimal.Zero);
                                }
                            }
                            else
                            {
                                // Other classes claim field 11 * field 12 % * ProRate,
                                // dollar-rounded and capped by what is left of MaximumCCA.
                                // Example: 20000 at 20% with ProRate 0.5 gives 2000; with 1500
                                // left, the claim is 1500.
                                StructUtil.Spouse2Values(changedForm, unchangedForm, 13,
                                    MathUtil.CFindMin(MathUtil.CDollar(changedForm[11] * (changedForm[12] / 100) * (decimal)ProRate), MaximumCCA));
                            }
                        }
                        else
                        {
                            // Rows that fail the test above get field 13 cleared, so an old value
                            // cannot reach RetVal or the cap.
                            StructUtil.Spouse2Values(changedForm, unchangedForm, 13, decimal.Zero);
                        }
                        // Field 13 is read back after being written; class 10.1 rows count even
                        // when field 9 is not positive. Next, the cap drops by the positive field
                        // 13 of every main row outside classes 13 and 14, floored at zero: 5000
                        // less a 2000 claim leaves 3000.
                        if (changedForm[9] > decimal.Zero && isMainCCA || changedForm[0] == 10.1M) RetVal += changedForm[13];
                    }
                }
                else if (isMainCCA) RetVal += MathUtil.CFindPos(changedForm[13]);

                // Update maximum CCA
                if (changedForm[0] != 13 && changedForm[0] != 14 && (changedForm.B[1] == 0 | isMainCCA)) MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(changedForm[13]));
            }

            // Calc Auto CCA
            AutoCCA += CalcBusiness_CalcAutoCCA(ChangedCCAClass, ChangedCCATable, UnChangedCCAClass, UnChangedCCATable, ProRate, ref MaximumCCA);

            // Calc Class 13
            // Class 13 Since we are allocating amongst 2 sets of CCA forms, the allocation must be done after 
            // all of the regular CCA classes are allocated. We can now be sure that we have removed any rows we will not be showing
            // and updated the overall maximum CCA total taking into account the HYR
            CalcDebug.SetDebug(T1Client, T1Spouse, false);

            // Runs after auto CCA, so Class 13 gets whatever MaximumCCA is left. Its result joins
            // RetVal, while AutoCCA is kept apart so it can be added once to the return value and
            // to the summary totals.
            RetVal += CalcBusiness_CalcClass13(ChangedCCAClass, UnChangedCCAClass, StartOfYear, EndOfYear, ref MaximumCCA);

            if (Recurse) CalcDebug.SetDebug(T1Client, T1Spouse, true);


            // Set additional deductions fields now that we know the value of the regular deduction, and then reset the copies of the
            // UD value with all of the regular CCA classes
            for (int i = 0; i < workingColl.Count; i++)
            {
                // Every branch below writes field 17 and floors it at zero with CFindPos.
                TSingleGroup changedForm = workingColl[i];
                TSingleGroup unchangedForm;

                if (UnChangedCCAClass != null) unchangedForm = UnChangedCCAClass[changedForm.SlipNo];
                else unchangedForm = null;

                // Class 10.1 rows with a positive field 8 get field 17 cleared and skip the other
                // formulas.
                if (changedForm[0] == 10.1M && changedForm[8] > 0)
                {
                    StructUtil.Spouse2Values(changedForm, unchangedForm, 17, decimal.Zero);
                    continue;
                }

                // Class 13 adds field 44 back: field 9 - 13 - 16 + 44, e.g. 10000 - 3000 - 500 +
                // 200 = 6700.
                if (changedForm[0] == 13)
                    StructUtil.Spouse2Values(changedForm, unchangedForm, 17, MathUtil.CFindPos(changedForm[9] - changedForm[13] - changedForm[16] + changedForm[44]));
                else
                {
                    // Additional Deduction is pro-rated for recapture by adding 45 to 13 before removing 16
                    if (changedForm[0] == 10 || changedForm[0] == 10.1M)
                    {
                        if (changedForm.B[2] == 1)
                        {
                            // Class 10 rows with B[2] set and a positive field 16 get zero here;
                            // class 10.1 rows never take this exit.
                            if (changedForm[0] == 10 && changedForm[16] > 0)
                            {
                                StructUtil.Spouse2Values(changedForm, unchangedForm, 17, decimal.Zero);
                                continue;
                            }
                            // Example: 10000 - 1500 - 1500 - 500 = 6500.
                            StructUtil.Spouse2Values(changedForm, unchangedForm, 17, MathUtil.CFindPos(changedForm[9] - changedForm[13] - changedForm[45] - changedForm[16]));
                            continue;
                        }
                    }
                    // Reached by every other class, and by class 10 or 10.1 rows with B[2] clear:
                    // 10000 - 3000 - 500 = 6500.
                    StructUtil.Spouse2Values(changedForm, unchangedForm, 17, MathUtil.CFindPos(changedForm[9] - changedForm[13] - changedForm[16]));
                }
            }

            // The two branches differ only in field 10. For the client's own T1164 group, the
            // summed field 17 is truncated toward zero, so 1234.56 becomes 1234; otherwise it is
            // stored as summed. Field 9 gets field 13 summed over all class rows plus AutoCCA,
            // which can differ from the returned value, since that counts main rows only.
            if (ChangedBusiness.GroupID == T1Client.T1164.GroupID)
            {
                // When UnChangedCCASummary is present, the same total also goes to its field 9 and
                // to UnChangedBusiness at CCAIndex.
                if (UnChangedCCASummary != null)
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ChangedCCASummary, 9), 
                                                                         StructUtil.ValueRef(ChangedBusiness, CCAIndex),
                                                                         StructUtil.ValueRef(UnChangedCCASummary, 9),
                                                                         StructUtil.ValueRef(UnChangedBusiness, CCAIndex)
                                                                       }, ChangedCCAClass.SumSlips(13) + AutoCCA);
                else 
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ChangedCCASummary, 9), 
                                                                         StructUtil.ValueRef(ChangedBusiness, CCAIndex)
                                                                       }, ChangedCCAClass.SumSlips(13) + AutoCCA);
                StructUtil.Spouse2Values(ChangedCCASummary, UnChangedCCASummary, 10, Decimal.Truncate(ChangedCCAClass.SumSlips(17)));
            }
            else
            {
                if (UnChangedCCASummary != null)
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ChangedCCASummary, 9), 
                                                                         StructUtil.ValueRef(ChangedBusiness, CCAIndex),
                                                                         StructUtil.ValueRef(UnChangedCCASummary, 9),
                                                                         StructUtil.ValueRef(UnChangedBusiness, CCAIndex)
                                                                       }, ChangedCCAClass.SumSlips(13) + AutoCCA);
                else 
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ChangedCCASummary, 9), 
                                                                         StructUtil.ValueRef(ChangedBusiness, CCAIndex)
                                                                       }, ChangedCCAClass.SumSlips(13) + AutoCCA);
                StructUtil.Spouse2Values(ChangedCCASummary, UnChangedCCASummary, 10, ChangedCCAClass.SumSlips(17));
            }

            // Debug is suspended while rows and flags are shared between the changed and unchanged
            // class groups, and restored only when Recurse is set.
            CalcDebug.SetDebug(T1Client, T1Spouse, false);

            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCAClass, UnChangedCCAClass);
            if (Recurse) CalcDebug.SetDebug(T1Client, T1Spouse, true);

            // AutoCCA was kept out of RetVal above, so it is counted exactly once here.
            return RetVal + AutoCCA;
        }

        #endregion
        #endregion

        #region Class 776

        #region CalcBusiness_CalcT776Part2_PersonalT776

        /// <summary>
        /// Fills field 2 of owner row 0 and fields 20 and 21 of the client form, then copies text
        /// fields from T1Info and T1Calc onto owner rows 0 and 1. Rows 0 and 1 are both indexed, so
        /// at least two owner rows are expected.
        /// </summary>
        public static void CalcBusiness_CalcT776Part2_PersonalT776(T12012Client T1Client, TSingleGroup ClientT776, TSingleGroup ClientT776Client, TExpandingGroup ClientT776Owners, bool AOverrideOwnership)
        {
            int i; 
            decimal total = decimal.Zero;
            TSingleGroup oOwner1 = ClientT776Owners[0];
            
            // Sums field 1 of every owner row except row 0; two other owners with 2500 and 1500
            // give 4000.
            for (i = ClientT776Owners.GroupCount - 1; i >= 1; i--)
            {
                total += ((TSingleGroup)ClientT776Owners[i])[1];
            }
            
            // With the override, row 0 takes its own percentage (field 0) of field 19,
            // dollar-rounded: 60% of 10000 is 6000. Without it, row 0 gets what the other owners
            // leave: 10000 - 4000 = 6000.
            if (AOverrideOwnership)
            {
                oOwner1[2] = MathUtil.CDollar(ClientT776Client[19] * oOwner1[0] / 100);
            }
            else
            {
                oOwner1[2] = ClientT776Client[19] - total;
            }
            
            // Field 0 of owner row 0 is passed as the ownership percentage; zero or less makes
            // GetOtherExpenses return zero.
            ClientT776Client.R[20] = GetOtherExpenses(ClientT776, T1Client.AutoBusiness, T1Client.AutoAllocationBusiness, ClientT776Owners[0].PeekR(0));

            // Must follow both assignments above: owner share + field 50 - field 20, e.g. 6000 +
            // 500 - 900 = 5600.
            ClientT776Client[21] = oOwner1[2] + ClientT776Client[50] - ClientT776Client[20];

            ClientT776Owners[0].S[0] = T1Client.T1Info.S[3];
            ClientT776Owners[0].S[1] = T1Client.T1Info.S[4];
            ClientT776Owners[0].S[2] = T1Client.T1Info.S[1];
            ClientT776Owners[0].S[3] = T1Client.T1Calc.S[4];
            oOwner1 = ClientT776Owners[1];
            oOwner1.S[0] = T1Client.T1Info.S[23];
            oOwner1.S[1] = T1Client.T1Info.S[24];
            oOwner1.S[2] = T1Client.T1Info.S[21];
            oOwner1.S[3] = T1Client.T1Calc.S[5];
        }

        #endregion
        #endregion

        #region Schedule 10
        #region CalcBusiness_TransferCCASummary

        /// <summary>
        /// Links the asset into SourceTable and copies text field 0, the class in field 5 and
        /// fields 6 to 8 into link fields 0 and 2 to 4. It then unlinks the asset from WrongTable,
        /// so it sits in only one table of the building/equipment pair.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddAddition(TSingleGroup Assetitem, TExpandingGroup SourceTable, TExpandingGroup WrongTable)
        {
            TSingleGroup newLink = T1TaxUtil.CreateLink(Assetitem, SourceTable);

            newLink.S[0] = Assetitem.S[0];
            newLink[0] = Assetitem[5];
            newLink[2] = Assetitem[6];
            newLink[3] = Assetitem[7];
            newLink[4] = Assetitem[8];

            // newLink is reused for the lookup in the other table; the row just filled is not
            // touched again.
            newLink = Assetitem.FindLinkSingle(WrongTable);
            if (newLink != null) newLink.RemoveAllLinks();
        }

        /// <summary>
        /// Links like AddAddition, but the copied amounts depend on how field 14 compares with
        /// field 11.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddDisposition(TSingleGroup Assetitem, TExpandingGroup SourceTable, TExpandingGroup WrongTable)
        {
            TSingleGroup newLink = T1TaxUtil.CreateLink(Assetitem, SourceTable);

            newLink.S[0] = Assetitem.S[0];
            newLink[0] = Assetitem[5];
            
            // When field 14 is positive and below field 11, fields 12 and 13 are copied; otherwise
            // fields 9 and 10. Field 16 goes to link field 4 in both cases. Example: field 14 =
            // 400 with field 11 = 1000 picks 12 and 13, while field 14 = 0 picks 9 and 10.
            if (Assetitem[14] > 0 && Assetitem[14] < Assetitem[11])
            {
                newLink[2] = Assetitem[12];
                newLink[3] = Assetitem[13];
                newLink[4] = Assetitem[16];
            }
            else
            {
                newLink[2] = Assetitem[9];
                newLink[3] = Assetitem[10];
                newLink[4] = Assetitem[16];
            }

            newLink = Assetitem.FindLinkSingle(WrongTable);
            if (newLink != null) newLink.RemoveAllLinks();
        }

        /// <summary>
        /// Two passes over the asset rows, additions first and then dispositions. Each pass links
        /// qualifying assets into one table of its pair, strips links from the rest, then calls
        /// RemoveUnlinkedGroups on both tables with CCAAsset as the source.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions
                    (
                        TExpandingGroup CCAAsset,
                        TExpandingGroup EquipAdd, TExpandingGroup EquipDis,
                        TExpandingGroup BuildingAdd, TExpandingGroup BuildingDis
                    )
        {
            // cntIndex is fixed once and reused by the second pass.
            int i, cntIndex = CCAAsset.GroupCount - 1;

            TSingleGroup Assetitem;
            TSingleGroup link;

            for (i = 0; i <= cntIndex; i++)
            {
                Assetitem = CCAAsset[i];

                // An asset counts as an addition when any of fields 6, 7 or 8 is non-zero and its
                // class in field 5 is positive and not 90. Any other asset falls through and is
                // unlinked from both addition tables.
                if (Assetitem[6] != 0 || Assetitem[7] != 0 || Assetitem[8] != 0)
                {
                    if (Assetitem[5] > 0 && Assetitem[5] != 90)
                    {
                        // Convert.ToInt64 rounds field 5 to the nearest integer, ties to even, so
                        // 1.1 matches 1 and goes to the building table, but 1.5 rounds to 2 and
                        // does not. Classes 3 and 6 must match exactly.
                        if (Convert.ToInt64(Assetitem[5]) == 1L ||
                            Assetitem[5] == 3 ||
                            Assetitem[5] == 6)
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddAddition(Assetitem, BuildingAdd, EquipAdd);
                            continue;
                        }
                        else
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddAddition
                                (Assetitem, EquipAdd, BuildingAdd);
                            continue;
                        }
                    }
                }

                link = Assetitem.FindLinkSingle(EquipAdd);
                if (link != null) link.RemoveAllLinks();

                link = Assetitem.FindLinkSingle(BuildingAdd);
                if (link != null) link.RemoveAllLinks();
            }

            // Pruning runs once after the whole pass, so rows unlinked inside the loop are handled
            // together.
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, EquipAdd);
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, BuildingAdd);

            for (i = 0; i <= cntIndex; i++)
            {
                Assetitem = CCAAsset[i];

                // The disposition test uses fields 9, 10 and 11 with the same class rules: classes
                // 1, 3 and 6 go to BuildingDis, the rest to EquipDis.
                if (Assetitem[9] != 0 || Assetitem[10] != 0 || Assetitem[11] != 0)
                {
                    if (Assetitem[5] > 0 && Assetitem[5] != 90)
                    {
                        if (Convert.ToInt64(Assetitem[5]) == 1L ||
                            Assetitem[5] == 3 ||
                            Assetitem[5] == 6)
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddDisposition(Assetitem, BuildingDis, EquipDis);
                            continue;
                        }
                        else
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddDisposition
                                (Assetitem, EquipDis, BuildingDis);
                            continue;
                        }
                    }
                }

                link = Assetitem.FindLinkSingle(EquipDis);
                if (link != null) link.RemoveAllLinks();

                link = Assetitem.FindLinkSingle(BuildingDis);
                if (link != null) link.RemoveAllLinks();
            }

            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, EquipDis);
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, BuildingDis);
        }

        /// <summary>
        /// Mirrors each class row into ChangedCCATable, recomputes PartXVII amounts, rebuilds the
        /// addition and disposition tables when ChangedEquipAdd is non-null, and sets summary flags
        /// and totals. Summary fields 9 and 10 are only read here; CalcBusiness_CCAPart2 is where
        /// they are written.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary
                    (
                        TExpandingGroup ChangedCCAClass, TExpandingGroup ChangedCCAAsset,
                        TSingleGroup ChangedCCASummary, TExpandingGroup ChangedCCATable,
                        TExpandingGroup ChangedEquipAdd, TExpandingGroup ChangedEquipDis,
                        TExpandingGroup ChangedBuildingAdd, TExpandingGroup ChangedBuildingDis,
                        TExpandingGroup ChangedPartXVII, TMultiExpanding ChangedAutoCCA,
                        TMultiExpanding UnChangedAutoCCA
                    )
        {
            int i, cntIndex = ChangedCCAClass.GroupCount - 1;

            TSingleGroup Classitem;
            TSingleGroup link;

            for (i = 0; i <= cntIndex; i++)
            {
                Classitem = ChangedCCAClass[i];

                if (Classitem[0] != 90)
                {
                    // CreateLink may return null, and then the row gets no values; class 90 rows
                    // instead lose any existing table link.
                    link = T1TaxUtil.CreateLink(Classitem, ChangedCCATable);
                    if (link != null)
                    {
                        link[0] = Classitem[0];
                        // Example: field 1 = 5000 and field 7 = 200 give 4800. Link field 9 is
                        // field 13 - field 15 + field 16, e.g. 3000 - 0 + 500 = 3500.
                        link[2] = Classitem[1] - Classitem[7];
                        link[3] = Classitem[4];
                        link[4] = Classitem[8];
                        link[5] = Classitem[9];
                        link[6] = Classitem[10];
                        link[7] = Classitem[11];
                        link[8] = Classitem[12];
                        link[9] = Classitem[13] - Classitem[15] + Classitem[16];
                        link[10] = Classitem[17];
                    }
                }
                else
                {
                    link = Classitem.FindLinkSingle(ChangedCCATable);
                    if (link != null) link.RemoveAllLinks();
                }
            }

            if (ChangedPartXVII != null)
            {
                for (i = 0; i < ChangedPartXVII.GroupCount; i++)
                {
                    // A non-empty S[1] is converted to a number and divided by 12 to scale the
                    // amount: S[1] 6, R[2] 1000 and R[3] 10 give 6/12 * 1000 * 0.10 = 50. An empty
                    // S[1] gives the full 100. Convert.ToDecimal throws FormatException on
                    // non-numeric text.
                    if (((TSingleGroup)ChangedPartXVII[i]).S[1] != "")
                        ((TSingleGroup)ChangedPartXVII[i]).R[4] = MathUtil.CDollar(Convert.ToDecimal(((TSingleGroup)ChangedPartXVII[i]).S[1]) / 12M * ((TSingleGroup)ChangedPartXVII[i]).R[2] * MathUtil.CSafeDivide(((TSingleGroup)ChangedPartXVII[i]).R[3], 100));
                    else ((TSingleGroup)ChangedPartXVII[i]).R[4] = MathUtil.CDollar(((TSingleGroup)ChangedPartXVII[i]).R[2] * MathUtil.CSafeDivide(((TSingleGroup)ChangedPartXVII[i]).R[3], 100));
                }
                // Summed before AddBlankLine is called.
                ChangedCCASummary[8] = ChangedPartXVII.SumSlips(4);
                ChangedPartXVII.AddBlankLine(new int[] { 0, 2, 3, 4, 5 }, new int[] { 0, 1 }, new int[] { });
            }

            // Class 15 Transfer
            if (ChangedEquipAdd != null)
            {
                // A non-null ChangedEquipAdd is taken to mean all four asset tables are present,
                // both here and in the totals at the end.
                CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions
                    (
                        ChangedCCAAsset,
                        ChangedEquipAdd, ChangedEquipDis,
                        ChangedBuildingAdd, ChangedBuildingDis
                    );
            }

            // Class 16 Summation
            T1TaxUtil.SumLandAdditionsAndDispositions(ChangedCCAAsset, ChangedCCASummary, false);



            // The unchanged auto CCA set is included only when it is non-null.
            if (UnChangedAutoCCA != null) T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { ChangedCCAClass }, new TMultiExpanding[] { ChangedAutoCCA, UnChangedAutoCCA }, ChangedCCATable);
            else T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { ChangedCCAClass }, new TMultiExpanding[] { ChangedAutoCCA }, ChangedCCATable);

            // B[0] is 1 when either CCA total is non-zero or the table has any row, else 0. Fields
            // 9 and 10 hold whatever CalcBusiness_CCAPart2 last stored.
            ChangedCCASummary.B[0] = Convert.ToByte(ChangedCCASummary[9] != 0 || ChangedCCASummary[10] != 0 || ChangedCCATable.GroupCount > 0);

            if (ChangedEquipAdd != null)
            {
                // Each total is field 4 of a table, the field the link helpers fill from asset
                // field 8 for additions and field 16 for dispositions.
                ChangedCCASummary[11] = ChangedEquipAdd.SumSlips(4);
                ChangedCCASummary[12] = ChangedBuildingAdd.SumSlips(4);
                ChangedCCASummary[13] = ChangedEquipDis.SumSlips(4);
                ChangedCCASummary[14] = ChangedBuildingDis.SumSlips(4);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Object Properties Methods
        #region GetOtherExpenses

        /// <summary>
        /// Returns field 7 minus field 8 of the first linked auto allocation row that has B[0]
        /// clear, where the matching auto business copy has a positive field 0. Copy i of
        /// AutoBusiness is paired with AutoAllocationBusiness[i]. Returns zero when nothing
        /// qualifies or PercentOwnership is not positive. Example: 1200 and 300 give 900.
        /// </summary>
        public static decimal GetOtherExpenses(TSingleGroup T776, TMultiSingle AutoBusiness, TMultiExpanding AutoAllocationBusiness, decimal PercentOwnership)
        {
            int i;
            TSingleGroup oT2125;
            TSingleGroup oAutoT2125;
            decimal OtherExpenses = decimal.Zero;

            for (i = 0; i < AutoBusiness.CopyCount; i++)
            {
                oT2125 = AutoBusiness[i];
                oAutoT2125 = T776.FindLinkSingle(AutoAllocationBusiness[i]);
                if (oAutoT2125 != null && oAutoT2125.B[0] == 0 && PercentOwnership > 0 && oT2125[0] > 0)
                {
                    OtherExpenses = oAutoT2125.R[7] + (oAutoT2125.R[8] * -1);
                    // Only the first match counts; later copies are never added.
                    break;
                }
            }
            return OtherExpenses;
        }

        #endregion
        #endregion

        #endregion
    }
}
