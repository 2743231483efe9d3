/*
 * Prepares each business, farm, fishing and rental form copy of a client and optional spouse for
 * capital cost calculations. PreCalcBusiness drives the pass. It first runs the ownership step for
 * five form families: T2125, T2121, T2042, T1164 and T776. That step settles the owner share rows
 * and mirrors them into the spouse's matching copy. It then runs a per-copy pre-calculation for
 * each family, and finally the resource CCA groups of client and spouse. For each copy, the return
 * whose copy is flagged changed acts as the source and the other as its counterpart; with no
 * spouse the counterpart arguments are null. Each per-copy routine ends by handing groups, share
 * amounts, a year fraction and a name to PreCalcBusiness_PreCCA. CalcT2091 stands apart: it fills
 * a chain of computed lines on each T2091 copy.
 */
using System;
using System.Collections;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client
    {
        /// <summary>
        /// Pre-calculates one T1164 copy. Either return can be the source, but T1Client is always
        /// passed first to PreCCA. Owner shares come from the source's owner rows, and the CCA
        /// class group may come from a linked T2125 copy instead of aCopyNo.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT1164(T12011Client T1Client, T12011Client T1Spouse, int aCopyNo, bool Recurse)
        {
            T12011Client ChangedT1;
            T12011Client ChangedT2;

            // determine which client has changed
            if ( (T1Spouse != null) && (((int)T1Spouse.T1164.CombinationChanges(aCopyNo) & (int)FormChange.fcChanged) != 0) ) {
                ChangedT1 = T1Spouse;
                ChangedT2 = T1Client;
            }
            else {
                ChangedT1 = T1Client;
                ChangedT2 = T1Spouse;
            }

            // pre-calculates T1164 
            TExpandingGroup Changedln126Y350;
            TExpandingGroup Changedln126Y50;
            TExpandingGroup Changedln126Y5950;
            TExpandingGroup Changedln126Y55;
            TExpandingGroup Changedln126Y5900;

            TExpandingGroup UnChangedln126Y100A;
            TExpandingGroup UnChangedln126Y350;
            TExpandingGroup UnChangedln126Y50;
            TExpandingGroup UnChangedln126Y5950;
            TExpandingGroup UnChangedT2038STable;
            TExpandingGroup UnChangedln126Y5900;

            TSingleGroup ChangedlnLinked;

            TSingleGroup mln126Y100A = ChangedT1.T1164[aCopyNo];
            Changedln126Y350 = ChangedT1.T1164Owners[aCopyNo];
            Changedln126Y50 = ChangedT1.T1164CCAAsset[aCopyNo];
            Changedln126Y5950 = ChangedT1.T1164AssetList[aCopyNo];
            Changedln126Y55 = ChangedT1.T1164CCAClass[aCopyNo];
            TExpandingGroup mlnT2XXXCCA = ChangedT1.T1164CCATable[aCopyNo];

            // When B[1] marks this copy as linked to a T2125, the CCA class group is taken at the
            // linked form's CopyNo rather than aCopyNo, for both returns. If there is no link, or
            // the linked form is not found, both stay null.
            if (mln126Y100A.B[1] == (int)TFormType.ftLinkToT2125) {

                ChangedlnLinked = mln126Y100A.FindLinkSingle(ChangedT1.T1164);

                if (ChangedlnLinked != null) {
                    Changedln126Y5900 = ChangedT1.T1164CCAClass[(int)ChangedlnLinked.CopyNo];

                    if (ChangedT2 != null)
                        UnChangedln126Y5900 = ChangedT2.T1164CCAClass[(int)ChangedlnLinked.CopyNo];
                    else
                        UnChangedln126Y5900 = null;
                }
                else {
                    Changedln126Y5900 = null;
                    UnChangedln126Y5900 = null;
                }
            }
            else {
                Changedln126Y5900 = null;
                UnChangedln126Y5900 = null;
            }
            // With no counterpart, every counterpart group stays null and is passed to PreCCA as
            // null.
            if (ChangedT2 != null) {
                UnChangedln126Y100A = ChangedT2.T1164CCAAsset[aCopyNo];
                UnChangedln126Y350 = ChangedT2.T1164AssetList[aCopyNo];
                UnChangedln126Y50 = ChangedT2.T1164CCAClass[aCopyNo];

                UnChangedT2038STable = ChangedT2.T2038STable;

                UnChangedln126Y5950 = ChangedT2.T1164CCATable[aCopyNo];
            }
            else {
                UnChangedln126Y100A = null;
                UnChangedln126Y350 = null;
                UnChangedln126Y50 = null;

                UnChangedT2038STable = null;

                UnChangedln126Y5950 = null;
            }

            decimal ln126Y001;
            decimal ln126Y002;

            // Shares are read from field 0 of owner rows 0 and 1 only when the owners group has
            // more than two rows. Otherwise the source takes 100 and the counterpart 0.
            if (Changedln126Y350.GroupCount > 2) {
                ln126Y001 = Changedln126Y350[0].PeekR(0);
                ln126Y002 = Changedln126Y350[1].PeekR(0);
            }
            else {
                ln126Y001 = 100;
                ln126Y002 = 0;
            }

            // Gives the fraction of a year between fields 1 and 2, counting both ends. For
            // example, start 10 and end 191 give (191 - 10 + 1) / 365 = 0.4986. The result is
            // clamped to 0..1, so a reversed period gives 0 and one longer than 365 days gives 1.
            double Percentage = MathUtil.EFindMinMax(Convert.ToDouble((mln126Y100A.PeekR(2) - mln126Y100A.PeekR(1) + decimal.One) / 365), 0.0, 1.0);

            // String S[3] supplies the name, and the copy is always passed as rtNotRental.
            T12011Client.PreCalcBusiness_PreCCA(T1Client, ChangedT1, ln126Y001, Changedln126Y50, Changedln126Y5950, Changedln126Y55, Changedln126Y5900, ChangedT1.T2038STable, mlnT2XXXCCA,
                ChangedT2, ln126Y002, UnChangedln126Y100A, UnChangedln126Y350, UnChangedln126Y50, UnChangedln126Y5900, UnChangedT2038STable, UnChangedln126Y5950,
                mln126Y100A.S[3],
                Convert.ToDouble(mln126Y100A.PeekR(1)), Convert.ToDouble(mln126Y100A.PeekR(2)), Percentage, TRentalType.rtNotRental, Recurse);
        }
        /// <summary>
        /// Pre-calculates one T776 copy with T1Client always as the source. The caller decides
        /// which return goes first and whether a counterpart is passed at all.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT776(T12011Client T1Client, T12011Client T1Spouse, int aCopyNo, bool Recurse)
        {
            TExpandingGroup ChangedT2XXXOwners;
            TExpandingGroup ChangedT2XXXCCAAsset;
            TExpandingGroup ChangedT2XXXAssetList;
            TExpandingGroup ChangedT2XXXCCAClass;

            TSingleGroup UnChangedT2XXX;
            TExpandingGroup UnChangedT2XXXCCAAsset;
            TExpandingGroup UnChangedT2XXXAssetList;
            TExpandingGroup UnChangedT2XXXCCAClass;
            TExpandingGroup UnChangedT2038STable;
            TExpandingGroup UnChangedT2XXXCCATable;

            TSingleGroup ChangedlnLinked;
            TSingleGroup UnChangedlnLinked;

            TSingleGroup msln100 = T1Client.T776[aCopyNo];
            ChangedT2XXXOwners = T1Client.T776Owners[aCopyNo];
            ChangedT2XXXCCAAsset = T1Client.T776CCAAsset[aCopyNo];
            ChangedT2XXXAssetList = T1Client.T776AssetList[aCopyNo];
            ChangedT2XXXCCAClass = T1Client.T776CCAClass[aCopyNo];

            TExpandingGroup mlnT2XXXCCA = T1Client.T776CCATable[aCopyNo];

            // Every counterpart group is read at the same copy index; without a counterpart they
            // all stay null.
            if (T1Spouse != null) {
                UnChangedT2XXX = T1Spouse.T776[aCopyNo];
                UnChangedT2XXXCCAAsset = T1Spouse.T776CCAAsset[aCopyNo];
                UnChangedT2XXXAssetList = T1Spouse.T776AssetList[aCopyNo];
                UnChangedT2XXXCCAClass = T1Spouse.T776CCAClass[aCopyNo];
                UnChangedT2038STable = T1Spouse.T2038STable;
                UnChangedT2XXXCCATable = T1Spouse.T776CCATable[aCopyNo];
            }
            else {
                UnChangedT2XXX = null;
                UnChangedT2XXXCCAAsset = null;
                UnChangedT2XXXAssetList = null;
                UnChangedT2XXXCCAClass = null;
                UnChangedT2038STable = null;
                UnChangedT2XXXCCATable = null;
            }

            // Runs when field 3's flags include ffChanged and a counterpart exists. The
            // counterpart's asset, asset-list and class groups are resized to the source's row
            // counts, and the source's links are rebuilt on them by SlipNo, so both returns end up
            // with the same structure.
            if ((((int)msln100.BF[3] & (int)FieldFlags.ffChanged) == (int)FieldFlags.ffChanged) && (T1Spouse != null)) {
                UnChangedT2XXXCCAAsset.GroupCount = ChangedT2XXXCCAAsset.GroupCount;
                UnChangedT2XXXAssetList.GroupCount = ChangedT2XXXAssetList.GroupCount;
                UnChangedT2XXXCCAClass.GroupCount = ChangedT2XXXCCAClass.GroupCount;

                // Each source asset row linked to a class row gets a link to the counterpart's
                // class row with the same SlipNo.
                for (int Index = 0; Index < ChangedT2XXXCCAAsset.GroupCount; Index++) {
                    ChangedlnLinked = ChangedT2XXXCCAAsset[Index].FindLinkSingle(ChangedT2XXXCCAClass);
                    if (ChangedlnLinked != null) {
                        UnChangedT2XXXCCAAsset[Index].AddLink(UnChangedT2XXXCCAClass[(int)ChangedlnLinked.SlipNo]);
                    }
                }
                // Each source asset row linked to an asset-list row gets the matching link on the
                // counterpart.
                for (int Index = 0; Index < ChangedT2XXXCCAAsset.GroupCount; Index++) {
                    ChangedlnLinked = ChangedT2XXXCCAAsset[Index].FindLinkSingle(ChangedT2XXXAssetList);
                    if (ChangedlnLinked != null) {
                        UnChangedT2XXXCCAAsset[Index].AddLink(UnChangedT2XXXAssetList[(int)ChangedlnLinked.SlipNo]);
                    }
                }
                // Class-to-asset-list links are copied the same way, and each counterpart
                // asset-list row reached this way also gets B[0] set to 1.
                for (int Index = 0; Index < ChangedT2XXXCCAClass.GroupCount; Index++) {
                    ChangedlnLinked = ChangedT2XXXCCAClass[Index];
                    UnChangedlnLinked = ChangedlnLinked.FindLinkSingle(ChangedT2XXXAssetList);
                    if (UnChangedlnLinked != null) {
                        UnChangedT2XXXCCAClass[Index].AddLink(UnChangedT2XXXAssetList[(int)UnChangedlnLinked.SlipNo]);
                        UnChangedT2XXXAssetList[(int)UnChangedlnLinked.SlipNo].B[0] = 1;
                    }
                }
            }

            decimal ln100Num1;
            decimal ln100Num2;

            // Because && binds tighter than ||, the source takes 100 and the counterpart 0 in two
            // cases: at most two owner rows, or rental type rtRental with a positive share in row
            // 0. Otherwise rows 0 and 1 supply the shares.
            if (ChangedT2XXXOwners.GroupCount <= 2 || (msln100.B[3] == (int)TRentalType.rtRental) && ChangedT2XXXOwners[0].PeekR(0) > 0) {
                ln100Num1 = 100;
                ln100Num2 = 0;
            }
            else {
                ln100Num1 = ChangedT2XXXOwners[0].PeekR(0);
                ln100Num2 = ChangedT2XXXOwners[1].PeekR(0);
            }

            // This is the same inclusive-day year fraction as in the T1164 routine, clamped to
            // 0..1.
            double Percentage = MathUtil.EFindMinMax(Convert.ToDouble(
                (msln100.PeekR(2) - msln100.PeekR(1) + decimal.One) / 365),
                0.0, 1.0);

            string name = "";

            // Builds the name from the first income row as S[0], S[1] and trimmed S[2], joined by
            // spaces. With no income rows it stays empty.
            if (T1Client.T776IncomeTable[aCopyNo].GroupCount > 0) {
                TSingleGroup ln100 = T1Client.T776IncomeTable[aCopyNo][0];
                name = ln100.S[0] + " " + ln100.S[1] + " " + ln100.S[2].Trim();
            }

            // StructUtil.Spouse2Strings receives the source copy, the counterpart's copy (null
            // without one) and that name.
            StructUtil.Spouse2Strings(msln100, UnChangedT2XXX, 0, name, 0);

            // No linked class group is passed for T776, and the rental type is taken from B[3] of
            // the copy.
            T12011Client.PreCalcBusiness_PreCCA(T1Client, T1Client, ln100Num1, ChangedT2XXXCCAAsset, ChangedT2XXXAssetList, ChangedT2XXXCCAClass, null, T1Client.T2038STable, mlnT2XXXCCA,
                T1Spouse, ln100Num2, UnChangedT2XXXCCAAsset, UnChangedT2XXXAssetList, UnChangedT2XXXCCAClass, null,
                UnChangedT2038STable, UnChangedT2XXXCCATable,
                msln100.S[0],
                Convert.ToDouble(msln100.PeekR(1)), Convert.ToDouble(msln100.PeekR(2)), Percentage, (TRentalType)(msln100.B[3]), Recurse);
        }
        /// <summary>
        /// Settles the owner rows of one copy for the Changed return and mirrors them into the same
        /// copy of UnChanged. UnChanged and all of its groups may be null.
        /// </summary>
        public static void PreCalcBusiness_CalculateOwnership_TransferOwnership(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, T12011Client UnChanged,
            TMultiSingle ChangedT2XXX, TMultiSingle UnChangedT2XXX, TMultiExpanding ChangedT2XXXOwners, TMultiExpanding UnChangedT2XXXOwners, int ACopyNo, TBusinessFormType BusinessType)
        {
            bool Flag1;
            TSingleGroup ChangedlnLinked;
            TExpandingGroup ChangedOwners;
            TExpandingGroup ChangedLinkedOwners;
            TSingleGroup UnChangedlnLinked;
            TExpandingGroup UnChangedOwners;
            TExpandingGroup UnChangedLinkedOwners;
            TSingleGroup ChangedT5013Linked;

            TSingleGroup ChangedT2XXXR = ChangedT2XXX[ACopyNo];
            ChangedOwners = ChangedT2XXXOwners[ACopyNo];
            // A copy linked to a T2125 through B[1] takes its owner shares from the owners group
            // at the linked form's CopyNo.
            if (ChangedT2XXXR.B[1] == (int)TFormType.ftLinkToT2125) { 
                ChangedlnLinked = ChangedT2XXXR.FindLinkSingle(ChangedT2XXX);

                if (ChangedlnLinked != null)
                    ChangedLinkedOwners = ChangedT2XXXOwners[(int)ChangedlnLinked.CopyNo];
                else
                    ChangedLinkedOwners = null;
            }
            else {
                ChangedlnLinked = null;
                ChangedLinkedOwners = null;
            }

            TSingleGroup UnChangedT2XXXR;

            if (UnChanged != null) {
                UnChangedT2XXXR = UnChangedT2XXX[ACopyNo];
                UnChangedOwners = UnChangedT2XXXOwners[ACopyNo];
                if (UnChangedT2XXXR.B[1] == (int)TFormType.ftLinkToT2125) {
                    UnChangedlnLinked = UnChangedT2XXXR.FindLinkSingle(UnChangedT2XXX);

                    if (UnChangedlnLinked != null) {
                        UnChangedLinkedOwners = UnChangedT2XXXOwners[(int)UnChangedlnLinked.CopyNo];
                    }
                    else
                        UnChangedLinkedOwners = null;
                }
                else
                    UnChangedLinkedOwners = null;
            }
            else {
                UnChangedT2XXXR = null;
                UnChangedOwners = null;
                UnChangedLinkedOwners = null;
            }

            // Gives the counterpart the same number of owner rows as the source before any row is
            // touched.
            if (UnChangedOwners != null)
                UnChangedOwners.GroupCount = ChangedOwners.GroupCount;

            // In the unlinked case, rows from index 2 upward get ffNotChanged on field 0 in both
            // returns. Rows 0 and 1 are handled further down.
            if (ChangedlnLinked == null) {
                for (int Index = ChangedOwners.GroupCount - 1; Index >= 2; Index--) {
                    ChangedOwners[Index].AndOrRF(0, FieldFlags.ffNotChanged, 0);
                    if (UnChangedOwners != null) {
                        UnChangedOwners[Index].AndOrRF(0, FieldFlags.ffNotChanged, 0);
                    }
                }
            }
            else {
                // In the linked case, every row is handled from last to first. Each is flagged
                // with ffLinkedExactShare and ffLinked and takes field 0 from the same row of the
                // linked owners group. Debug is switched off around these writes and switched back
                // on afterwards.
                for (int Index = ChangedOwners.GroupCount - 1; Index >= 0; Index--) {
                    ChangedOwners[Index].AndOrRF(0, FieldFlags.ffLinkedExactShare, FieldFlags.ffLinked);

                    if (UnChangedT2XXXR != null) {
                        UnChangedOwners[Index].AndOrRF(0, FieldFlags.ffLinkedExactShare, FieldFlags.ffLinked);
                    }
                    CalcDebug.SetDebug(T1Client, T1Spouse, false);
                    // Rows above 1 go through StructUtil.Spouse2Values with the counterpart's
                    // group and index. Rows 0 and 1 are copied directly, and on the counterpart
                    // only when it has its own linked owners group.
                    if (Index > 1) {
                        StructUtil.Spouse2Values(ChangedOwners[Index], UnChangedOwners, Index, 0, ChangedLinkedOwners[Index].R[0]);
                    }
                    else {
                        ChangedOwners[Index].R[0] = ChangedLinkedOwners[Index].R[0];
                        if (UnChangedLinkedOwners != null) {
                            UnChangedOwners[Index].R[0] = UnChangedLinkedOwners[Index].R[0];
                        }
                    }
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);

                }
            }
            // Flag1 is set when bit 1 of row 0's field-0 flags is set in either return;
            // OwnershipPercentage receives it below.
            Flag1 = (((int)ChangedOwners[0].RF[0] & 1) != 0 || (UnChangedOwners != null && ((int)UnChangedOwners[0].RF[0] & 1) != 0));

            decimal ChangedT5013ln27;

            // Both values stay 0 unless a T5013 slip supplies them.
            ChangedT5013ln27 = 0;
            decimal ChangedT5013ln71 = 0;

            if (ChangedlnLinked == null) {
                // Applies to T2125, T2121 and T2042 copies whose B[3] is above 0. Their shares
                // come from a linked T5013 slip, looked up first in the source's table and then in
                // the counterpart's. The second lookup passes R[71] and R[72] in the reverse order
                // of the first.
                if (new ArrayList(new int[] { (int)TBusinessFormType.btT2125, (int)TBusinessFormType.btT2121, (int)TBusinessFormType.btT2042 }).Contains((int)BusinessType) && ChangedT2XXXR.PeekB(3) > 0) {
                    ChangedT5013Linked = ChangedT2XXXR.FindLinkSingle(Changed.T5013Table);

                    if (ChangedT5013Linked != null) {
                        GetT5013Values(ChangedT5013Linked[27], ChangedT5013Linked.R[72], ChangedT5013Linked.R[71], ref ChangedT5013ln27, ref ChangedT5013ln71);
                    }
                    else {
                        if (UnChanged != null)
                            ChangedT5013Linked = ChangedT2XXXR.FindLinkSingle(UnChanged.T5013Table);

                        if (ChangedT5013Linked != null) {
                            GetT5013Values(ChangedT5013Linked[27], ChangedT5013Linked.R[71], ChangedT5013Linked.R[72], ref ChangedT5013ln27, ref ChangedT5013ln71);
                        }
                    }

                    // A found slip sets rows 0 and 1 to the two values GetT5013Values returned and
                    // marks row 1 as linked. With no slip, both rows are left as they were.
                    if (ChangedT5013Linked != null) {
                        ChangedOwners[0].R[0] = ChangedT5013ln27;
                        ChangedOwners[1].R[0] = ChangedT5013ln71;
                        ChangedOwners[1].AndOrRF(0, FieldFlags.ffLinkedExactShare, FieldFlags.ffLinked);
                    }
                }
                else {
                    // This branch covers other form types, or a B[3] of 0. Row 1 is flagged
                    // ffNotChanged in both returns, and OwnershipPercentage recomputes the
                    // source's rows.
                    ChangedOwners[1].AndOrRF(0, FieldFlags.ffNotChanged, 0);

                    if (UnChangedOwners != null) {
                        UnChangedOwners[1].AndOrRF(0, FieldFlags.ffNotChanged, 0);
                    }
                    OwnershipPercentage(ChangedOwners, Flag1);
                }
            }

            // The mirror step runs only for unlinked copies that have a counterpart. In both
            // branches the counterpart's row 1 takes the source's row 0.
            if (UnChangedT2XXXR != null && ChangedlnLinked == null) {
                CalcDebug.SetDebug(Changed, UnChanged, false);
                // In the T5013 case, the counterpart's row 0 takes ChangedT5013ln71, which is 0 if
                // no slip was found, and row 1 is marked as linked. Otherwise OwnershipPercentage
                // recomputes the counterpart from its new row 1.
                if (new ArrayList(new int[] { (int)TBusinessFormType.btT2125, (int)TBusinessFormType.btT2121, (int)TBusinessFormType.btT2042 }).Contains((int)BusinessType) && ChangedT2XXXR.PeekB(3) > 0) {
                    UnChangedOwners[1].R[0] = ChangedOwners[0].R[0];
                    UnChangedOwners[1].AndOrRF(0, FieldFlags.ffLinkedExactShare, FieldFlags.ffLinked);
                    UnChangedOwners[0].R[0] = ChangedT5013ln71;
                }
                else {
                    UnChangedOwners[1].R[0] = ChangedOwners[0].R[0];
                    OwnershipPercentage(UnChangedOwners, Flag1);
                }
                CalcDebug.SetDebug(Changed, UnChanged, true);
            }
        }
        /// <summary>
        /// Runs the ownership step for every copy of one form family, with the copy count taken
        /// from the client's group. The spouse is the source for any copy whose spouse version
        /// reports fcChanged; otherwise the client is the source, with a null counterpart when
        /// there is no spouse.
        /// </summary>
        public static void PreCalcBusiness_CalculateOwnership(T12011Client T1Client, T12011Client T1Spouse,
                                                              TMultiSingle AT2XXX, TMultiSingle AT2XXXSpouse,
                                                              TMultiExpanding AT2XXXOwners,
                                                              TMultiExpanding AT2XXXOwnersSpouse, TBusinessFormType BusinessType)
        {
            int TotalCount = AT2XXX.CopyCount;
            for (int i = 0; i < TotalCount; i++) {
                if ((T1Spouse != null) && (((int)AT2XXXSpouse.CombinationChanges(i) & (int)FormChange.fcChanged) != 0)) {
                    T12011Client.PreCalcBusiness_CalculateOwnership_TransferOwnership(T1Client, T1Spouse, T1Spouse, T1Client, AT2XXXSpouse, AT2XXX,
                        AT2XXXOwnersSpouse, AT2XXXOwners, i, BusinessType);
                }
                else {
                    if (T1Spouse != null) {
                        T12011Client.PreCalcBusiness_CalculateOwnership_TransferOwnership(T1Client, T1Spouse, T1Client, T1Spouse, AT2XXX, AT2XXXSpouse,
                            AT2XXXOwners, AT2XXXOwnersSpouse, i, BusinessType);
                    }
                    else {
                        T12011Client.PreCalcBusiness_CalculateOwnership_TransferOwnership(T1Client, T1Spouse, T1Client, null, AT2XXX, null,
                                   AT2XXXOwners, null, i, BusinessType);
                    }
                }
            }
        }
        /// <summary>
        /// Ownership for all five families runs before any per-copy pre-calculation, because those
        /// routines read the owner rows 0 and 1 that the ownership step writes.
        /// </summary>
        public static void PreCalcBusiness(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
        {
            if (T1Spouse != null) {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T2125, T1Spouse.T2125, T1Client.T2125Owners,
                    T1Spouse.T2125Owners, TBusinessFormType.btT2125);
            }
            else {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T2125, null, T1Client.T2125Owners, null, TBusinessFormType.btT2125);
            }
            if (T1Spouse != null) {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T2121, T1Spouse.T2121, T1Client.T2121Owners, T1Spouse.T2121Owners, TBusinessFormType.btT2121);
            }
            else {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T2121, null, T1Client.T2121Owners, null, TBusinessFormType.btT2121);
            }
            if (T1Spouse != null) {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T2042, T1Spouse.T2042, T1Client.T2042Owners, T1Spouse.T2042Owners, TBusinessFormType.btT2042);
            }
            else {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T2042, null, T1Client.T2042Owners, null, TBusinessFormType.btT2042);
            }
            if (T1Spouse != null) {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T1164, T1Spouse.T1164, T1Client.T1164Owners, T1Spouse.T1164Owners, TBusinessFormType.btT1164);
            }
            else {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T1164, null, T1Client.T1164Owners, null, TBusinessFormType.btT1164);
            }
            if (T1Spouse != null) {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T776, T1Spouse.T776, T1Client.T776Owners, T1Spouse.T776Owners, TBusinessFormType.btT776);
            }
            else {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T776, null, T1Client.T776Owners, null, TBusinessFormType.btT776);
            }
            // The T2125, T2121, T2042 and T1164 copies are each pre-calculated by index. Each
            // routine picks its own source and counterpart.
            int TotalCount = T1Client.T2125.CopyCount;
            for (int i = 0; i < TotalCount; i++) {
                PreCalcBusiness_PreCalcT2125(T1Client, T1Spouse, i, Recurse);
            }

            TotalCount = T1Client.T2121.CopyCount;
            for (int i = 0; i < TotalCount; i++) {
                PreCalcBusiness_PreCalcT2121(T1Client, T1Spouse, i, Recurse);
            }

            TotalCount = T1Client.T2042.CopyCount;
            for (int i = 0; i < TotalCount; i++) {
                PreCalcBusiness_PreCalcT2042(T1Client, T1Spouse, i, Recurse);
            }

            TotalCount = T1Client.T1164.CopyCount;
            for (int i = 0; i < TotalCount; i++) {
                PreCalcBusiness_PreCalcT1164(T1Client, T1Spouse, i, Recurse);
            }

            // For T776 copies, the return whose copy changed goes first. When B[3] of the spouse's
            // copy equals 1, client and spouse are each pre-calculated alone with no counterpart.
            // Otherwise they are processed as a pair.
            TotalCount = T1Client.T776.CopyCount;
            for (int i = 0; i < TotalCount; i++) {
                if ((T1Spouse != null) && (((int)T1Spouse.T776.CombinationChanges(i) & (int)FormChange.fcChanged) != 0)) {
                    if (T1Spouse.T776[i].B[3] == 1) {
                        PreCalcBusiness_PreCalcT776(T1Spouse, null, i, Recurse);
                        PreCalcBusiness_PreCalcT776(T1Client, null, i, Recurse);
                    }
                    else {
                        PreCalcBusiness_PreCalcT776(T1Spouse, T1Client, i, Recurse);
                    }
                }
                else {
                    if (T1Spouse != null) {
                        if (T1Spouse.T776[i].B[3] == 1) {
                            PreCalcBusiness_PreCalcT776(T1Client, null, i, Recurse);
                            PreCalcBusiness_PreCalcT776(T1Spouse, null, i, Recurse);
                        }
                        else {
                            PreCalcBusiness_PreCalcT776(T1Client, T1Spouse, i, Recurse);
                        }
                    }
                    else {
                        PreCalcBusiness_PreCalcT776(T1Client, null, i, Recurse);
                    }
                }
            }

            // Resource CCA groups are run for each return on its own at 100 percent. They span the
            // whole tax year with a fraction of 1.0 and have no counterpart groups.
            PreCalcBusiness_PreCCA(T1Client, T1Client, 100, T1Client.T1ResourceCCAAsset, T1Client.T1ResourceAssetList, T1Client.T1ResourceCCAClass, null, null, T1Client.T1ResourceCCATable,
                null, 0, null, null, null, null,
                null, null, T1Client.ResourceStrings[T12011Main.mstResourceActivities],
                (double)TaxConstants.StartOfTaxYear, (double)TaxConstants.EndOfTaxYear, 1.0, TRentalType.rtNotRental, Recurse);

            if (T1Spouse != null) {
                PreCalcBusiness_PreCCA(T1Client, T1Spouse, 100, T1Spouse.T1ResourceCCAAsset, T1Spouse.T1ResourceAssetList, T1Spouse.T1ResourceCCAClass, null, null, T1Spouse.T1ResourceCCATable,
                    null, 0, null, null, null, null,
                    null, null, T1Spouse.ResourceStrings[T12011Main.mstResourceActivities],
                    (double)TaxConstants.StartOfTaxYear, (double)TaxConstants.EndOfTaxYear, 1.0, TRentalType.rtNotRental, Recurse);
            }
        }
        public static void CalcT2091(T12011Client T1Client)
        {
            for (int Index = T1Client.T2091.CopyCount - 1; Index >= 0; Index--) {
                TSingleGroup T2091 = T1Client.T2091[Index];

                T2091.S[2] = StrUtil.MakeName(T1Client.T1Info.S[4], T1Client.T1Info.S[3], "", "<NoName>");
                T2091.S[5] = T1Client.T1Info.S[1];

                T2091[0] = T1Client.T1Info[7];
                T2091[3] = T2091[1] + T2091[2];
                T2091[6] = T2091[4] + T2091[5];

                T2091[13] = T2091[7];
                T2091[14] = T2091[9];
                T2091[15] = T2091[8];
                T2091[16] = T2091[14] + T2091[15];
                T2091[17] = T2091[13] - T2091[16];
                T2091[18] = T2091[17];
                T2091[19] = T2091[3] + decimal.One;
                T2091[20] = MathUtil.CDollar(T2091[18] * T2091[19]);
                T2091[21] = T2091[6];
                T2091[22] = MathUtil.CSafeDivide(T2091[20], T2091[21]);
                T2091[23] = MathUtil.CFindPos(T2091[17] - T2091[22]);

                if ((T2091.B[1] == 1) && (T2091[3] != T2091[6])) {
                    T2091[24] = T2091[11];
                    T2091[25] = T2091[10];
                    T2091[26] = MathUtil.CFindPos(T2091[24] - T2091[25]);
                    T2091[27] = T2091[26];
                    T2091[28] = T2091[1] + decimal.One;
                    T2091[29] = MathUtil.CDollar(T2091[27] * T2091[28]);
                    T2091[30] = T2091[4];
                    T2091[31] = MathUtil.CRound(MathUtil.CSafeDivide(T2091[29], T2091[30]));
                    T2091[32] = MathUtil.CRound(MathUtil.CFindPos(T2091[26] - T2091[31]));
                }
                else {
                    T2091.ClearReals(new int[] { 24, 25, 26, 27, 28, 29, 30, 31, 32 });
                }
                if ((T2091.B[1] == 1) && (T2091[2] != T2091[5])) {
                    T2091[33] = T2091[7];
                    if (T2091[33] < T2091[11])
                        T2091[34] = decimal.Zero;
                    else
                        T2091[34] = T2091[11];
                    T2091[35] = T2091[12];
                    T2091[36] = T2091[8];
                    T2091[37] = T2091.Sum(34, 36);
                    T2091[38] = T2091[33] - T2091[37];
                    T2091[39] = T2091[38];
                    T2091[40] = T2091[2];
                    T2091[41] = MathUtil.CDollar(T2091[39] * T2091[40]);
                    T2091[42] = T2091[5];
                    T2091[43] = MathUtil.CSafeDivide(T2091[41], T2091[42]);
                    T2091[44] = MathUtil.CFindPos(T2091[38] - T2091[43]);
                }
                else {
                    T2091.ClearReals(new int[] { 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44 });
                }
                T2091[45] = T2091[11];
                T2091[46] = T2091[7];
                T2091[47] = MathUtil.CFindPos(T2091[45] - T2091[46]);
                T2091[48] = T2091[32];
                T2091[49] = T2091[44];
                T2091[50] = T2091[48] + T2091[49];
                T2091[51] = T2091[47];
                T2091[52] = MathUtil.CRound(MathUtil.CFindPos(T2091[50] - T2091[51]));

                if (T2091.B[1] == 1) {
                    T2091[53] = MathUtil.CRound(MathUtil.CFindMin(T2091[23], T2091[52]));
                }
                else {
                    T2091[53] = T2091[23];
                }
                T2091[54] = T2091[53];
            }
        }
    }
}
