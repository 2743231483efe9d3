/*
 * Works out per-class CCA claims for a business under a shrinking cap (MaximumCCA) and writes each
 * class's claim and remaining balance into its class group. Each value is passed with the matching
 * unchanged group to Spouse2Values. It then totals the claims into the CCA summary and the
 * business group. Other methods split a rental statement's net amount between owners, and copy
 * class rows and asset rows into the CCA, addition, disposition and Part XVII tables. At the end
 * those methods drop table rows whose source link was removed. GetOtherExpenses supplies the
 * automobile amount used by the owner split.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Collection;
using ProFileTL.Group;
using System;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client
    {
        /// <summary>
        /// Returns the claims counted by the Part 2 rules plus the auto CCA. The summary and
        /// business totals instead use the sum of slot 13 across all classes plus auto CCA, so the
        /// two figures can differ. MaximumCCA is passed by reference and comes back reduced by
        /// every claim made here, including the auto CCA and class 13 steps.
        /// </summary>
        public static decimal CalcBusiness_CCAPart2(T12011Client T1Client, T12011Client T1Spouse, TSingleGroup ChangedBusiness, TSingleGroup ChangedCCASummary, TExpandingGroup ChangedCCAClass, TExpandingGroup ChangedCCATable, TSingleGroup UnChangedBusiness, TSingleGroup UnChangedCCASummary, TExpandingGroup UnChangedCCAClass, TExpandingGroup UnChangedCCATable, int CCAIndex, decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA, double ProRate, bool Recurse)
        {
            double d1 = 0;
            bool Part2_55 = false;
            decimal CCA = 0;
            decimal d3 = 0;
            decimal d4 = 0;
            decimal d5 = 0;
            decimal CalcCCAPart2 = 0;
            TSingleGroup d6;
            TSingleGroup d7;
            // The classes are walked in classlist order, not ChangedCCAClass order. That order
            // decides which classes take the cap first. AllowDuplicates keeps every class group
            // even when two would compare equal.
            TT1CCACollection classlist = new TT1CCACollection();
            classlist.DuplicateMode = DuplicateMode.AllowDuplicates;
            for (int i1 = ChangedCCAClass.GroupCount - 1; i1 >= 0; i1--)
                classlist.Add(ChangedCCAClass[i1]);
            for (int i1 = 0; i1 < classlist.Count; i1++)
            {
                d6 = classlist[i1];
                // The unchanged group is looked up by the changed group's SlipNo. It is null when
                // no unchanged class group was passed.
                d7 = UnChangedCCAClass?[(int)d6.SlipNo];
                // d1 is the slot 38 / slot 39 ratio, used only for slot 0 values 10 and 10.1 with
                // B[2] set; every other case uses 1. For example, 5000 / 20000 gives 0.25.
                if ((d6[0] == 10 || d6[0] == 10.1M) && d6.B[2] == 1)
                    d1 = Convert.ToDouble(MathUtil.ESafeDivide(d6[38], d6[39]));
                else d1 = 1;
                // Part2_55 marks whether the class's slot 13 counts toward the returned Part 2
                // total and whether its claim reduces the cap.
                Part2_55 = (d6.B[1] == 0 || (d6[0] == 10.1M || d6[0] == 90)) ? true : false;
                // When bit 0 of RF[13] is set, this pass keeps the class's existing slot 13 and
                // only adds its positive part to the total when Part2_55 holds.
                if (((int)d6.RF[13] & 1) == 0)
                {
                    if (d6[0] != 13 && d6[0] != 14)
                    {
                        // A claim is computed only when B[1] is clear with a positive slot 9, or
                        // when slot 0 is 10 or 10.1. Otherwise slot 13 is set to 0.
                        if (d6.B[1] == 0 && d6[9] > 0 || d6[0] == 10.1M || d6[0] == 10)
                        {
                            if (d6[0] == 10 || d6[0] == 10.1M)
                            {
                                // When bit 0 of RF[45] is set, slot 45 is read as is. Otherwise it
                                // is the part of the prorated amount not covered by d1. For
                                // example, 20000 × 30% × 1 = 6000, and 6000 × (1 − 0.25) = 4500.
                                if (((int)d6.RF[45] & 1) == 1)
                                {
                                    d3 = d6.PeekR(45);
                                }
                                else
                                {
                                    d3 = MathUtil.CDollar(d6[11] * (d6[12] / 100) * (decimal)ProRate) * (decimal)(1.0 - d1);
                                }
                                if (((int)d6.RF[13] & 1) == 1)
                                {
                                    d3 = d6.PeekR(13);
                                    d4 = 0;
                                }
                                else
                                {
                                    // d4 is the full prorated amount for the class, for example
                                    // 20000 × 30% × 1 = 6000.
                                    d4 = MathUtil.CDollar(d6[11] * (d6[12] / 100) * (decimal)ProRate);
                                }
                                // When the cap is below the full amount, the claim is the cap or
                                // the d1 share, whichever is smaller. Slot 45 gets the rest of d4.
                                // With a cap of 3000 and d1 = 0.25: CCA = min(3000, 1500) = 1500,
                                // and d5 = min(1500 / 0.25, 6000) − 1500 = 4500.
                                if (d4 > MaximumCCA)
                                {
                                    CCA = MathUtil.CFindMin(MaximumCCA, (MathUtil.CDollar(d6[11] * (d6[12] / 100) * (decimal)ProRate) * (decimal)d1));
                                    d5 = MathUtil.CFindMin(MathUtil.CSafeDivide(CCA, (decimal)d1), d4) - CCA;
                                }
                                else
                                {
                                    // Otherwise slot 45 is taken first, limited by the cap, and
                                    // the claim is what remains of d4. With d3 = 4500 and a cap of
                                    // 10000: d5 = 4500 and CCA = min(6000 − 4500, 10000) = 1500.
                                    d5 = MathUtil.CFindMin(d3, MaximumCCA);
                                    CCA = MathUtil.CFindMin(MathUtil.CFindPos(d4 - d5), MaximumCCA);
                                }
                                // Slots 45 and 13 are written only when B[1] is clear or slot 0 is
                                // 10.1. Otherwise both are zeroed.
                                if (d6.B[1] == 0 || d6[0] == 10.1M)
                                {
                                    StructUtil.Spouse2Values(d6, d7, 45, d5);
                                    StructUtil.Spouse2Values(d6, d7, 13, CCA);
                                }
                                else
                                {
                                    StructUtil.Spouse2Values(d6, d7, 45, 0);
                                    StructUtil.Spouse2Values(d6, d7, 13, 0);
                                }
                            }
                            else
                            {
                                // All other qualifying classes claim the prorated amount up to the
                                // remaining cap. With a cap of 5000 and an amount of 6000, the
                                // claim is 5000.
                                StructUtil.Spouse2Values(d6, d7, 13, MathUtil.CFindMin(MathUtil.CDollar(d6[11] * (d6[12] / 100) * (decimal)ProRate), MaximumCCA));
                            }
                        }
                        else
                        {
                            StructUtil.Spouse2Values(d6, d7, 13, 0);
                        }
                        // Slot 0 value 10.1 always adds its slot 13. Other classes need a positive
                        // slot 9 and Part2_55.
                        if (d6[9] > 0 & Part2_55 || d6[0] == 10.1M)
                        {
                            CalcCCAPart2 += d6[13];
                        }
                    }
                }
                else if (Part2_55)
                {
                    CalcCCAPart2 += MathUtil.CFindPos(d6[13]);
                }
                // Each counted claim reduces the cap, floored at zero, so later classes in
                // classlist order get only what is left. With a cap of 5000 and a claim of 3000,
                // 2000 remains; a next claim of 2500 then leaves 0.
                if (d6[0] != 13 && d6[0] != 14 && (d6.B[1] == 0 | Part2_55))
                {
                    MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(d6[13]));
                }
            }
            // Auto CCA runs before the class 13 step because both consume the remaining MaximumCCA
            // through ref. Swapping the two calls would change which one is limited by the cap.
            decimal CalcAutoCCA = CalcBusiness_CalcAutoCCA(ChangedCCAClass, ChangedCCATable, UnChangedCCAClass, UnChangedCCATable, ProRate, ref MaximumCCA);
            // Debug output is turned off for the class 13 step. It is turned back on only when
            // Recurse is true.
            CalcDebug.SetDebug(T1Client, T1Spouse, false);
            CalcCCAPart2 += CalcBusiness_CalcClass13(ChangedCCAClass, UnChangedCCAClass, StartOfYear, EndOfYear, ref MaximumCCA);
            if (Recurse) CalcDebug.SetDebug(T1Client, T1Spouse, true);
            // This second pass runs after the class 13 step has written its claims, so slot 17
            // (the balance after the claim) uses the final slot 13 values.
            for (int i1 = 0; i1 < classlist.Count; i1++)
            {
                d6 = classlist[i1];
                d7 = UnChangedCCAClass?[(int)d6.SlipNo];
                // Slot 0 value 10.1 with a positive slot 8 is left with no balance.
                if (d6[0] == 10.1M && d6[8] > 0)
                {
                    StructUtil.Spouse2Values(d6, d7, 17, 0);
                }
                else if (d6[0] == 13)
                {
                    // For slot 0 value 13, slot 44 is added back. For example, 10000 − 3000 − 500
                    // + 200 = 6700.
                    StructUtil.Spouse2Values(d6, d7, 17, MathUtil.CFindPos(d6[9] - d6[13] - d6[16] + d6[44]));
                }
                else if (d6[0] == 10 || d6[0] == 10.1M)
                {
                    // With B[2] set, slot 10 gets no balance when slot 16 is positive. Otherwise
                    // slot 45 is also subtracted: 10000 − 1500 − 4500 − 0 = 4000.
                    if (d6.B[2] == 1)
                    {
                        if (d6[0] == 10 && d6[16] > 0)
                        {
                            StructUtil.Spouse2Values(d6, d7, 17, 0);
                        }
                        else
                        {
                            StructUtil.Spouse2Values(d6, d7, 17, MathUtil.CFindPos(d6[9] - d6[13] - d6[45] - d6[16]));
                        }
                    }
                    else
                    {
                        StructUtil.Spouse2Values(d6, d7, 17, MathUtil.CFindPos(d6[9] - d6[13] - d6[16]));
                    }
                }
                else
                {
                    // The default balance is slot 9 less slots 13 and 16, floored at zero. For
                    // example, 10000 − 3000 − 500 = 6500.
                    StructUtil.Spouse2Values(d6, d7, 17, MathUtil.CFindPos(d6[9] - d6[13] - d6[16]));
                }
            }
            // For the T1164 business group, slot 10 of the summary is cut to whole dollars, so
            // 1234.56 becomes 1234. Other businesses keep the exact sum.
            if (ChangedBusiness.GroupID == T1Client.T1164.GroupID)
            {
                // The same total goes into the summary's slot 9 and the business's CCAIndex slot.
                // It goes into the unchanged copies as well when an unchanged summary exists.
                if (UnChangedCCASummary != null)
                    StructUtil.AssignValues(
                        new StructUtil.TValueRef[] {
                            StructUtil.ValueRef(ChangedCCASummary, 9),
                            StructUtil.ValueRef(ChangedBusiness, CCAIndex),
                            StructUtil.ValueRef(UnChangedCCASummary, 9),
                            StructUtil.ValueRef(UnChangedBusiness, CCAIndex) },
                        ChangedCCAClass.SumSlips(13) + CalcAutoCCA
                        );
                else
                    StructUtil.AssignValues(
                        new StructUtil.TValueRef[] {
                            StructUtil.ValueRef(ChangedCCASummary, 9),
                            StructUtil.ValueRef(ChangedBusiness, CCAIndex) },
                        ChangedCCAClass.SumSlips(13) + CalcAutoCCA
                        );
                StructUtil.Spouse2Values(ChangedCCASummary, UnChangedCCASummary, 10, decimal.Truncate(ChangedCCAClass.SumSlips(17)));
            }
            else
            {
                if (UnChangedCCASummary != null)
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ChangedCCASummary, 9), StructUtil.ValueRef(ChangedBusiness, CCAIndex), StructUtil.ValueRef(UnChangedCCASummary, 9), StructUtil.ValueRef(UnChangedBusiness, CCAIndex) }, ChangedCCAClass.SumSlips(13) + CalcAutoCCA);
                else
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ChangedCCASummary, 9), StructUtil.ValueRef(ChangedBusiness, CCAIndex) }, ChangedCCAClass.SumSlips(13) + CalcAutoCCA);
                StructUtil.Spouse2Values(ChangedCCASummary, UnChangedCCASummary, 10, ChangedCCAClass.SumSlips(17));
            }
            // Debug is off while the class groups and their flags are shared between the changed
            // and unchanged sets, and it is restored only when Recurse is true.
            CalcDebug.SetDebug(T1Client, T1Spouse, false);
            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCAClass, UnChangedCCAClass);
            if (Recurse) CalcDebug.SetDebug(T1Client, T1Spouse, true);
            return CalcCCAPart2 + CalcAutoCCA;
        }

        /// <summary>
        /// Owner 0 is the client and the owners after it are others. Reading owner 1 at the end
        /// means at least two owner groups are expected.
        /// </summary>
        public static void CalcBusiness_CalcT776Part2_PersonalT776(T12011Client T1Client, TSingleGroup ClientT776, TSingleGroup ClientT776Client, TExpandingGroup ClientT776Owners, bool AOverrideOwnership)
        {
            int i1 = 0;
            decimal d1 = 0;
            TSingleGroup d2 = ClientT776Owners[0];
            // Sums slot 1 over every owner except the first, so the client's share can be found as
            // the remainder.
            for (i1 = ClientT776Owners.GroupCount - 1; i1 >= 1; i1--)
                d1 += ((TSingleGroup)ClientT776Owners[i1])[1];
            // With the override, the client's share is slot 19 times the client's percentage:
            // 10000 × 60 / 100 = 6000. Without it, the share is slot 19 minus the other owners'
            // amounts: 10000 − 4000 = 6000.
            if (AOverrideOwnership)
            {
                d2[2] = MathUtil.CDollar(ClientT776Client[19] * d2[0] / 100);
            }
            else
            {
                d2[2] = ClientT776Client[19] - d1;
            }

            // Line 10
            ClientT776Client.R[20] = GetOtherExpenses(ClientT776, T1Client.AutoBusiness, T1Client.AutoAllocationBusiness, ((TSingleGroup)ClientT776Owners[0]).PeekR(0));

            // Line 12
            ClientT776Client[21] = d2[2] + ClientT776Client[50] - ClientT776Client[20];

            ((TSingleGroup)ClientT776Owners[0]).S[0] = T1Client.T1Info.S[3];
            ((TSingleGroup)ClientT776Owners[0]).S[1] = T1Client.T1Info.S[4];
            ((TSingleGroup)ClientT776Owners[0]).S[2] = T1Client.T1Info.S[1];
            ((TSingleGroup)ClientT776Owners[0]).S[3] = T1Client.T1Calc.S[4];
            // The second owner group takes text from a different set of T1Info and T1Calc slots
            // than the first owner does.
            d2 = ClientT776Owners[1];
            d2.S[0] = T1Client.T1Info.S[23];
            d2.S[1] = T1Client.T1Info.S[24];
            d2.S[2] = T1Client.T1Info.S[21];
            d2.S[3] = T1Client.T1Calc.S[5];
        }


        /// <summary>
        /// Creates or reuses the asset's linked row in SourceTable and fills it. It then unlinks
        /// any row the asset has in WrongTable, so each asset ends up in only one of the two
        /// addition tables.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddAddition(TSingleGroup Assetitem, TExpandingGroup SourceTable, TExpandingGroup WrongTable)
        {
            TSingleGroup d1 = T1TaxUtil.CreateLink(Assetitem, SourceTable);
            d1.S[0] = Assetitem.S[0];
            d1[0] = Assetitem[5];   //Class
            d1[2] = Assetitem[6];   //Beginning of Year
            d1[3] = Assetitem[7];   // Additions
            // Slot 4 of the row is the one the summary later totals.
            d1[4] = Assetitem[8];
            d1 = Assetitem.FindLinkSingle(WrongTable);
            if (d1 != null)
            {
                d1.RemoveAllLinks();
            }
        }

        public static void CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddDisposition(TSingleGroup Assetitem, TExpandingGroup SourceTable, TExpandingGroup WrongTable)
        {
            TSingleGroup d1 = T1TaxUtil.CreateLink(Assetitem, SourceTable);
            d1.S[0] = Assetitem.S[0];
            d1[0] = Assetitem[5];   //Class
            // When slot 14 is positive but below slot 11, slots 12 and 13 are used instead of 9
            // and 10. For example, slot 14 = 50 with slot 11 = 100 picks 12 and 13; slot 14 = 0 or
            // 100 picks 9 and 10.
            if (Assetitem[14] > 0 && Assetitem[14] < Assetitem[11])
            {
                d1[2] = Assetitem[12];
                d1[3] = Assetitem[13];
                d1[4] = Assetitem[16];
            }
            else
            {
                d1[2] = Assetitem[9];   //DISPOSITIONS
                d1[3] = Assetitem[10];  //PROCEEDS
                d1[4] = Assetitem[16];  //REDUCTION
            }
            // Unlinking from the other table keeps a disposition from being listed in both tables.
            d1 = Assetitem.FindLinkSingle(WrongTable);
            if (d1 != null)
            {
                d1.RemoveAllLinks();
            }
        }

        /// <summary>
        /// Works in two passes, additions first and then dispositions. Each pass removes rows left
        /// without a link at its end. i2 is read once; the loops only change links, so the asset
        /// count stays the same.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions(TExpandingGroup CCAAsset, TExpandingGroup EquipAdd, TExpandingGroup EquipDis, TExpandingGroup BuildingAdd, TExpandingGroup BuildingDis)
        {
            int i1 = 0;
            int i2 = CCAAsset.GroupCount - 1;
            for (i1 = 0; i1 <= i2; i1++)
            {
                TSingleGroup d1 = (TSingleGroup)CCAAsset[i1];
                // An asset with nothing in slots 6, 7 and 8 is unlinked from both addition tables
                // instead of being routed.
                if (d1[6] != 0 || d1[7] != 0 || d1[8] != 0)
                {
                    // Slot 5 values of zero or below, and 90, are never listed and are unlinked
                    // from both tables.
                    if (d1[5] > 0 && d1[5] != 90)
                    {
                        // Values that round to 1 (Convert.ToInt64 rounds, so 1.2 counts), and
                        // exactly 3 or 6, go to the building table. Everything else goes to
                        // equipment.
                        if (Convert.ToInt64(d1[5]) == 1 || d1[5] == 3 || d1[5] == 6)
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddAddition((TSingleGroup)CCAAsset[i1], BuildingAdd, EquipAdd);
                        }
                        else
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddAddition((TSingleGroup)CCAAsset[i1], EquipAdd, BuildingAdd);
                        }
                    }
                    else
                    {
                        TSingleGroup d3 = d1.FindLinkSingle(EquipAdd);
                        if (d3 != null)
                        {
                            d3.RemoveAllLinks();
                        }
                        d3 = d1.FindLinkSingle(BuildingAdd);
                        if (d3 != null)
                        {
                            d3.RemoveAllLinks();
                        }
                    }
                }
                else
                {
                    TSingleGroup d3 = d1.FindLinkSingle(EquipAdd);
                    if (d3 != null)
                    {
                        d3.RemoveAllLinks();
                    }
                    d3 = d1.FindLinkSingle(BuildingAdd);
                    if (d3 != null)
                    {
                        d3.RemoveAllLinks();
                    }
                }
            }
            // Rows whose asset link was removed above are dropped here.
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, EquipAdd);
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, BuildingAdd);
            for (i1 = 0; i1 <= i2; i1++)
            {
                TSingleGroup d1 = (TSingleGroup)CCAAsset[i1];
                // The disposition pass tests slots 9, 10 and 11 rather than the addition slots.
                if ((d1[9] != 0) || (d1[10] != 0) || (d1[11] != 0))
                {
                    if (d1[5] > 0 && d1[5] != 90)
                    {
                        if (Convert.ToInt64(d1[5]) == 1 || d1[5] == 3 || d1[5] == 6)
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddDisposition((TSingleGroup)CCAAsset[i1], BuildingDis, EquipDis);
                        }
                        else
                        {
                            CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions_AddDisposition((TSingleGroup)CCAAsset[i1], EquipDis, BuildingDis);
                        }
                    }
                    else
                    {
                        TSingleGroup d3 = d1.FindLinkSingle(EquipDis);
                        if (d3 != null)
                        {
                            d3.RemoveAllLinks();
                        }
                        d3 = d1.FindLinkSingle(BuildingDis);
                        if (d3 != null)
                        {
                            d3.RemoveAllLinks();
                        }
                    }
                }
                else
                {
                    TSingleGroup d3 = d1.FindLinkSingle(EquipDis);
                    if (d3 != null)
                    {
                        d3.RemoveAllLinks();
                    }
                    d3 = d1.FindLinkSingle(BuildingDis);
                    if (d3 != null)
                    {
                        d3.RemoveAllLinks();
                    }
                }
            }
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, EquipDis);
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { CCAAsset }, BuildingDis);
        }

        /// <summary>
        /// Copies every class except slot 0 value 90 into the CCA table and works out Part XVII
        /// amounts. It rebuilds the addition and disposition tables only when ChangedEquipAdd is
        /// given; the other three tables are then used without a null check. Finally it prunes
        /// unlinked rows and sets the summary flag and totals.
        /// </summary>
        public static void CalcBusiness_TransferCCASummary(TExpandingGroup ChangedCCAClass, TExpandingGroup ChangedCCAAsset, TSingleGroup ChangedCCASummary, TExpandingGroup ChangedCCATable, TExpandingGroup ChangedEquipAdd, TExpandingGroup ChangedEquipDis, TExpandingGroup ChangedBuildingAdd, TExpandingGroup ChangedBuildingDis, TExpandingGroup ChangedPartXVII, TMultiExpanding ChangedAutoCCA, TMultiExpanding UnChangedAutoCCA)
        {
            int i1 = 0;
            int i2 = ChangedCCAClass.GroupCount - 1;
            for (i1 = 0; i1 <= i2; i1++)
            {
                TSingleGroup d1 = ChangedCCAClass[i1];
                // Slot 0 value 90 is never copied, and any table row it had is unlinked so the
                // pruning step removes it.
                if (d1[0] != 90)
                {
                    TSingleGroup d2 = T1TaxUtil.CreateLink(d1, ChangedCCATable);
                    if (d2 != null)
                    {
                        d2[0] = d1[0];
                        // Table slot 2 is class slot 1 less slot 7, for example 5000 − 1000 =
                        // 4000.
                        d2[2] = d1[1] - d1[7];
                        d2[3] = d1[4];
                        d2[4] = d1[8];
                        d2[5] = d1[9];
                        d2[6] = d1[10];
                        d2[7] = d1[11];
                        d2[8] = d1[12];
                        // Table slot 9 is slot 13 less slot 15 plus slot 16, for example 3000 −
                        // 200 + 100 = 2900.
                        d2[9] = d1[13] - d1[15] + d1[16];
                        d2[10] = d1[17];
                    }
                }
                else
                {
                    TSingleGroup d2 = d1.FindLinkSingle(ChangedCCATable);
                    if (d2 != null)
                    {
                        d2.RemoveAllLinks();
                    }
                }
            }
            if (ChangedPartXVII != null)
            {
                for (i1 = 0; i1 < ChangedPartXVII.GroupCount; i1++)
                {
                    // When text slot 1 is filled, it is read as a month count and the amount is
                    // prorated over 12. For example, "6" with R[2] = 1000 and R[3] = 50 gives 6 /
                    // 12 × 1000 × 0.5 = 250. Convert.ToDecimal throws a FormatException if the
                    // text is not a number.
                    if (ChangedPartXVII[i1].S[1] != "")
                    {
                        ChangedPartXVII[i1].R[4] = MathUtil.CDollar
                        (System.Convert.ToDecimal(ChangedPartXVII[i1].S[1])
                        / 12m * ChangedPartXVII[i1].R[2] * MathUtil.CSafeDivide
                        (ChangedPartXVII[i1].R[3], 100));
                    }
                    else
                    {
                        ChangedPartXVII[i1].R[4] = MathUtil.CDollar
                        (ChangedPartXVII[i1].R[2] * MathUtil.CSafeDivide
                        (ChangedPartXVII[i1].R[3], 100));
                    }
                }
                // The summary's slot 8 is filled before the blank line is added.
                ChangedCCASummary[8] = ChangedPartXVII.SumSlips(4);
                ChangedPartXVII.AddBlankLine(new int[] { 0, 2, 3, 4, 5 }, new int[] { 0, 1 });
            }
            if (ChangedEquipAdd != null)
            {
                CalcBusiness_TransferCCASummary_BuildAdditionsAndDispositions(ChangedCCAAsset, ChangedEquipAdd, ChangedEquipDis, ChangedBuildingAdd, ChangedBuildingDis);
            }
            T1TaxUtil.SumLandAdditionsAndDispositions(ChangedCCAAsset, ChangedCCASummary, false);
            // Pruning happens before the flag below, so the table row count reflects the rows
            // removed.
            if (UnChangedAutoCCA != null)
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { ChangedCCAClass }, new TMultiExpanding[] { ChangedAutoCCA, UnChangedAutoCCA }, ChangedCCATable);
            else
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { ChangedCCAClass }, new TMultiExpanding[] { ChangedAutoCCA }, ChangedCCATable);
            // B[0] becomes 1 when either summary total is nonzero or the table has any rows, and 0
            // otherwise.
            ChangedCCASummary.B[0] = System.Convert.ToByte(ChangedCCASummary[9] != 0
                || ChangedCCASummary[10] != 0 || ChangedCCATable.GroupCount > 0);
            if (ChangedEquipAdd != null)
            {
                ChangedCCASummary[11] = ChangedEquipAdd.SumSlips(4);
                ChangedCCASummary[12] = ChangedBuildingAdd.SumSlips(4);
                ChangedCCASummary[13] = ChangedEquipDis.SumSlips(4);
                ChangedCCASummary[14] = ChangedBuildingDis.SumSlips(4);
            }
        }

        /// <summary>
        /// AutoBusiness and AutoAllocationBusiness are read at the same index, so they must line up
        /// copy for copy. The first automobile whose linked allocation row has B[0] clear, and
        /// whose slot 0 is positive, decides the result: R[7] − R[8], for example 1200 − 200 =
        /// 1000. The result is 0 when no automobile matches or ownership is not positive.
        /// </summary>
        public static decimal GetOtherExpenses(TSingleGroup T776, TMultiSingle AutoBusiness, TMultiExpanding AutoAllocationBusiness, decimal PercentOwnership)
        {
            int i1 = 0;
            TSingleGroup d1;
            TSingleGroup d2;
            decimal d3 = 0;

            for (i1 = 0; i1 < AutoBusiness.CopyCount; i1++)
            {
                d1 = AutoBusiness[i1];
                d2 = T776.FindLinkSingle(AutoAllocationBusiness[i1]);
                if (d2 != null && d2.B[0] == 0 && PercentOwnership > 0 && d1[0] > 0)
                {
                    d3 = d2.R[7] + d2.R[8] * (-1);
                    // Stops at the first match, so later matching automobiles are not added.
                    break;
                }
            }

            return d3;
        }

    }
}
