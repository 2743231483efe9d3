/*
 * Prepares a client's and an optional spouse's business, farming, fishing, T1164, rental and
 * resource forms before the main calculation, and fills the computed fields of each T2091 copy.
 * PreCalcBusiness is the entry point, and its order matters. It first settles the owner-percentage
 * rows of every copy of each form type between the two spouses. Only then does it run the per-copy
 * steps, which read those percentages back, gather the capital cost allowance groups and pass them
 * to PreCalcBusiness_PreCCA. On each copy, bit 0x40 from CombinationChanges on the spouse's form
 * picks which spouse's copy is the source and which one is made to follow it. CalcT2091 is
 * separate from this chain and works on one client only.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using System.Collections;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, ProFileTL.Client.IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Prepares one T1164 copy for PreCalcBusiness_PreCCA. It reads that copy's owner
        /// percentages and date span from whichever spouse's copy is the source. It then passes
        /// that spouse's CCA groups, plus the other spouse's groups or nulls, along with a year
        /// fraction.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT1164(T12012Client T1Client, T12012Client T1Spouse, int aCopyNo, bool Recurse)
        {
            // changedClient is the spouse whose copy is read, and otherClient is the partner that
            // gets the matching groups. otherClient is null when there is no spouse.
            T12012Client changedClient;
            T12012Client otherClient;
            // The spouse's copy becomes the source only if a spouse exists and bit 0x40 is set in
            // its CombinationChanges for this copy. In every other case the client is the source.
            if ((T1Spouse != null) && (((int)T1Spouse.T1164.CombinationChanges(aCopyNo) & 0x40) != 0))
            {
                changedClient = T1Spouse;
                otherClient = T1Client;
            }
            else
            {
                changedClient = T1Client;
                otherClient = T1Spouse;
            }
            TExpandingGroup linkedCCAClass;
            TExpandingGroup otherCCAAsset;
            TExpandingGroup otherAssetList;
            TExpandingGroup otherCCAClass;
            TExpandingGroup otherLinkedCCAClass;
            TExpandingGroup otherT2038STable;
            decimal ownerPercent;
            decimal otherPercent;
            double yearFraction;
            // All groups come from the same copy number aCopyNo, so copy n of one group list lines
            // up with copy n of the others.
            TSingleGroup form = changedClient.T1164[aCopyNo];
            TExpandingGroup owners = changedClient.T1164Owners[aCopyNo];
            TExpandingGroup ccaAsset = changedClient.T1164CCAAsset[aCopyNo];
            TExpandingGroup assetList = changedClient.T1164AssetList[aCopyNo];
            TExpandingGroup ccaClass = changedClient.T1164CCAClass[aCopyNo];
            TSingleGroup linkedForm = null;
            TExpandingGroup otherCCATable = null;
            TExpandingGroup ccaTable = changedClient.T1164CCATable[aCopyNo];
            // When B[1] is 3, the form may be linked to another T1164 copy. The CCA class groups
            // of that linked copy are also passed on, for both spouses. If there is no link, or
            // B[1] has another value, both linked-class arguments are null.
            if (form.B[1] == 3)
            {
                linkedForm = form.FindLinkSingle(changedClient.T1164);
                if (linkedForm != null)
                {
                    linkedCCAClass = changedClient.T1164CCAClass[(int)linkedForm.CopyNo];
                    if (otherClient != null)
                    {
                        otherLinkedCCAClass = otherClient.T1164CCAClass[(int)linkedForm.CopyNo];
                    }
                    else
                    {
                        otherLinkedCCAClass = null;
                    }
                }
                else
                {
                    linkedCCAClass = null;
                    otherLinkedCCAClass = null;
                }
            }
            else
            {
                linkedCCAClass = null;
                otherLinkedCCAClass = null;
            }
            // The partner's groups are read with the same copy number as the source. Without a
            // spouse every partner argument is null, which PreCalcBusiness_PreCCA receives as-is.
            if (otherClient != null)
            {
                otherCCAAsset = otherClient.T1164CCAAsset[aCopyNo];
                otherAssetList = otherClient.T1164AssetList[aCopyNo];
                otherCCAClass = otherClient.T1164CCAClass[aCopyNo];
                otherT2038STable = otherClient.T2038STable;
                otherCCATable = otherClient.T1164CCATable[aCopyNo];
            }
            else
            {
                otherCCAAsset = null;
                otherAssetList = null;
                otherCCAClass = null;
                otherT2038STable = null;
                otherCCATable = null;
            }
            // Owner rows 0 and 1 hold the percentages that PreCalcBusiness_CalculateOwnership has
            // already written. If the owners group has two rows or fewer, the source is treated as
            // the sole owner: 100 for the owner and 0 for the partner.
            if (owners.GroupCount > 2)
            {
                ownerPercent = ((TSingleGroup)owners[0]).PeekR(0);
                otherPercent = ((TSingleGroup)owners[1]).PeekR(0);
            }
            else
            {
                ownerPercent = 100m;
                otherPercent = decimal.Zero;
            }
            // The span from field 1 to field 2, counted inclusively, is divided by 365 and bounded
            // by 0.0 and 1.0 through EFindMinMax. Example: field 1 = 100 and field 2 = 282 give
            // 183 / 365, about 0.501.
            yearFraction = MathUtil.EFindMinMax(Convert.ToDouble(((form.PeekR(2) - form.PeekR(1)) + decimal.One) / 365m), 0.0, 1.0);
            // T1Client is always passed first, even when the spouse is the source. The description
            // is string 3 of the form, and the rental type is fixed at not-rental.
            PreCalcBusiness_PreCCA(T1Client, changedClient, ownerPercent, ccaAsset, assetList, ccaClass, linkedCCAClass, changedClient.T2038STable, ccaTable, otherClient, otherPercent, otherCCAAsset, otherAssetList, otherCCAClass, otherLinkedCCAClass, otherT2038STable, otherCCATable, form.S[3], Convert.ToDouble(form.PeekR(1)), Convert.ToDouble(form.PeekR(2)), yearFraction, T12012Client.TRentalType.rtNotRental, Recurse);
        }

        /// <summary>
        /// Prepares one T776 copy with T1Client as the source and T1Spouse as the partner.
        /// PreCalcBusiness already decides which spouse goes first and passes null for the partner
        /// when each spouse's copy is to be handled alone.
        /// </summary>
        public static void PreCalcBusiness_PreCalcT776(T12012Client T1Client, T12012Client T1Spouse, int aCopyNo, bool Recurse)
        {
            TSingleGroup spouseForm;
            TExpandingGroup spouseCCAAsset;
            TExpandingGroup spouseAssetList;
            TExpandingGroup spouseCCAClass;
            TExpandingGroup spouseT2038STable;
            TExpandingGroup spouseCCATable;
            string description;
            decimal ownerPercent;
            decimal spousePercent;
            double yearFraction;
            TSingleGroup form = T1Client.T776[aCopyNo];
            TExpandingGroup owners = T1Client.T776Owners[aCopyNo];
            TExpandingGroup ccaAsset = T1Client.T776CCAAsset[aCopyNo];
            TExpandingGroup assetList = T1Client.T776AssetList[aCopyNo];
            TExpandingGroup ccaClass = T1Client.T776CCAClass[aCopyNo];
            TExpandingGroup ccaTable = T1Client.T776CCATable[aCopyNo];
            if (T1Spouse != null)
            {
                spouseForm = T1Spouse.T776[aCopyNo];
                spouseCCAAsset = T1Spouse.T776CCAAsset[aCopyNo];
                spouseAssetList = T1Spouse.T776AssetList[aCopyNo];
                spouseCCAClass = T1Spouse.T776CCAClass[aCopyNo];
                spouseT2038STable = T1Spouse.T2038STable;
                spouseCCATable = T1Spouse.T776CCATable[aCopyNo];
            }
            else
            {
                spouseForm = null;
                spouseCCAAsset = null;
                spouseAssetList = null;
                spouseCCAClass = null;
                spouseT2038STable = null;
                spouseCCATable = null;
            }
            // When flag bit 0x40 of field 3 is set and a partner exists, the partner's CCA asset,
            // asset-list and class groups are resized to the source's row counts. They are then
            // given the same links, index for index, so row i on one side corresponds to row i on
            // the other.
            if ((((int)form.BF[3] & 0x40) == 0x40) && (T1Spouse != null))
            {
                // The counts are set before the loops below, because those loops index the
                // partner's rows with the source's indexes and slip numbers.
                spouseCCAAsset.GroupCount = ccaAsset.GroupCount;
                spouseAssetList.GroupCount = assetList.GroupCount;
                spouseCCAClass.GroupCount = ccaClass.GroupCount;
                // For each asset row linked to a class row, the partner's asset row at the same
                // index gets a link to the partner's class row at that class row's SlipNo.
                for (int i = 0; i < ccaAsset.GroupCount; i++)
                {
                    TSingleGroup classLink = ((TSingleGroup)ccaAsset[i]).FindLinkSingle(ccaClass);
                    if (classLink != null)
                    {
                        ((TSingleGroup)spouseCCAAsset[i]).AddLink(spouseCCAClass[(int)classLink.SlipNo]);
                    }
                }
                // Uses the same index mapping as above, this time for asset rows linked to
                // asset-list rows.
                for (int j = 0; j < ccaAsset.GroupCount; j++)
                {
                    TSingleGroup assetLink = ((TSingleGroup)ccaAsset[j]).FindLinkSingle(assetList);
                    if (assetLink != null)
                    {
                        ((TSingleGroup)spouseCCAAsset[j]).AddLink(spouseAssetList[(int)assetLink.SlipNo]);
                    }
                }
                // Class rows linked to an asset-list row are mirrored the same way. The partner's
                // asset-list row at that SlipNo also gets B[0] set to 1.
                for (int k = 0; k < ccaClass.GroupCount; k++)
                {
                    TSingleGroup classRow = ccaClass[k];
                    TSingleGroup assetLink = ((TSingleGroup)classRow).FindLinkSingle(assetList);
                    if (assetLink != null)
                    {
                        ((TSingleGroup)spouseCCAClass[k]).AddLink(spouseAssetList[(int)assetLink.SlipNo]);
                        ((TSingleGroup)spouseAssetList[(int)assetLink.SlipNo]).B[0] = 1;
                    }
                }
            }
            // The owner rows are used only when there are more than two and either B[3] is not 1
            // or row 0 is zero or negative. Example: B[3] = 1 with row 0 = 50 gives 100 for the
            // source and 0 for the partner, whatever the rows hold.
            if ((owners.GroupCount > 2) && ((form.B[3] != 1) || (((TSingleGroup)owners[0]).PeekR(0) <= decimal.Zero)))
            {
                ownerPercent = ((TSingleGroup)owners[0]).PeekR(0);
                spousePercent = ((TSingleGroup)owners[1]).PeekR(0);
            }
            else
            {
                ownerPercent = 100m;
                spousePercent = decimal.Zero;
            }
            // Same inclusive-span fraction as for T1164: (field 2 - field 1 + 1) / 365, bounded by
            // 0.0 and 1.0.
            yearFraction = MathUtil.EFindMinMax(Convert.ToDouble(((form.PeekR(2) - form.PeekR(1)) + decimal.One) / 365m), 0.0, 1.0);
            // The description joins strings 0, 1 and 2 of the first income-table row with single
            // spaces, trimming only string 2. An empty income table gives an empty description.
            if (T1Client.T776IncomeTable[aCopyNo].GroupCount > 0)
            {
                TSingleGroup incomeRow = T1Client.T776IncomeTable[aCopyNo][0];
                description = incomeRow.S[0] + " " + incomeRow.S[1] + " " + incomeRow.S[2].Trim();
            }
            else
            {
                description = "";
            }
            // The description is handed to StructUtil.Spouse2Strings with the source form, the
            // partner form (null when there is no partner) and string index 0.
            StructUtil.Spouse2Strings(form, spouseForm, 0, description, FieldFlags.None);
            // Unlike T1164, no linked-class groups are passed, and the rental type is taken from
            // B[3] of the form by cast.
            PreCalcBusiness_PreCCA(T1Client, T1Client, ownerPercent, ccaAsset, assetList, ccaClass, null, T1Client.T2038STable, ccaTable, T1Spouse, spousePercent, spouseCCAAsset, spouseAssetList, spouseCCAClass, null, spouseT2038STable, spouseCCATable, form.S[0], Convert.ToDouble(form.PeekR(1)), Convert.ToDouble(form.PeekR(2)), yearFraction, (T12012Client.TRentalType)form.B[3], Recurse);
        }

        /// <summary>
        /// Settles the owner rows of one copy. Changed is the source side and UnChanged is the side
        /// brought into line with it, or null. Rows come either from a linked copy, from a T5013
        /// slip, or from OwnershipPercentage.
        /// </summary>
        public static void PreCalcBusiness_CalculateOwnership_TransferOwnership(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client UnChanged, TMultiSingle ChangedT2XXX, TMultiSingle UnChangedT2XXX, TMultiExpanding ChangedT2XXXOwners, TMultiExpanding UnChangedT2XXXOwners, int ACopyNo, T12012Client.TBusinessFormType BusinessType)
        {
            TSingleGroup linkedForm;
            TSingleGroup unChangedForm;
            TSingleGroup unChangedLinkedForm;
            TSingleGroup t5013Row;
            TExpandingGroup unChangedOwners;
            TExpandingGroup linkedOwners;
            TExpandingGroup unChangedLinkedOwners;
            // changedOwners holds one row per owner. Rows 0 and 1 are the client and the spouse,
            // and the code treats rows from 2 onward as further owners.
            TSingleGroup changedForm = ChangedT2XXX[ACopyNo];
            TExpandingGroup changedOwners = (TExpandingGroup)ChangedT2XXXOwners[ACopyNo];
            // B[1] = 3 marks a form that may be linked to another copy of the same type. The
            // owners of that linked copy then drive every row below.
            if (changedForm.B[1] == 3)
            {
                linkedForm = ((TSingleGroup)changedForm).FindLinkSingle(ChangedT2XXX);
                if (linkedForm != null)
                {
                    linkedOwners = (TExpandingGroup)ChangedT2XXXOwners[(int)linkedForm.CopyNo];
                }
                else
                {
                    linkedOwners = null;
                }
            }
            else
            {
                linkedForm = null;
                linkedOwners = null;
            }
            // The unchanged side looks up its own linked copy, so its rows 0 and 1 can come from
            // its own linked owners rather than from the changed side.
            if (UnChanged != null)
            {
                unChangedForm = UnChangedT2XXX[ACopyNo];
                unChangedOwners = (TExpandingGroup)UnChangedT2XXXOwners[ACopyNo];
                if (unChangedForm.B[1] == 3)
                {
                    unChangedLinkedForm = ((TSingleGroup)unChangedForm).FindLinkSingle(UnChangedT2XXX);
                    if (unChangedLinkedForm != null)
                    {
                        unChangedLinkedOwners = (TExpandingGroup)UnChangedT2XXXOwners[(int)unChangedLinkedForm.CopyNo];
                    }
                    else
                    {
                        unChangedLinkedOwners = null;
                    }
                }
                else
                {
                    unChangedLinkedOwners = null;
                }
            }
            else
            {
                unChangedForm = null;
                unChangedOwners = null;
                unChangedLinkedOwners = null;
            }
            // Both owner groups are given the same row count before any row is touched, so each
            // index used below exists on both sides.
            if (unChangedOwners != null)
            {
                unChangedOwners.GroupCount = changedOwners.GroupCount;
            }
            // Without a link, rows 2 and above lose both the Transfer and the Calculated flags on
            // field 0. Rows 0 and 1 are handled further down.
            if (linkedForm == null)
            {
                // The loop runs from the last row down to row 2. With two or fewer rows it does
                // nothing.
                for (int j = changedOwners.GroupCount - 1; j >= 2; j--)
                {
                    ((TSingleGroup)changedOwners[j]).AndOrRF(0, ~(FieldFlags.Transfer | FieldFlags.Calculated), FieldFlags.None);
                    if (unChangedOwners != null)
                    {
                        ((TSingleGroup)unChangedOwners[j]).AndOrRF(0, ~(FieldFlags.Transfer | FieldFlags.Calculated), FieldFlags.None);
                    }
                }
            }
            else
            {
                // With a link, every row, 0 included, is flagged Calculated and takes its value
                // from the same row of the linked copy.
                for (int i = changedOwners.GroupCount - 1; i >= 0; i--)
                {
                    ((TSingleGroup)changedOwners[i]).AndOrRF(0, ~FieldFlags.None, FieldFlags.Calculated);
                    if (unChangedForm != null)
                    {
                        ((TSingleGroup)unChangedOwners[i]).AndOrRF(0, ~FieldFlags.None, FieldFlags.Calculated);
                    }
                    // Debug output is switched off for these writes and switched back on after
                    // each row.
                    CalcDebug.SetDebug(T1Client, T1Spouse, false);
                    // Rows above 1 go through StructUtil.Spouse2Values with the linked row's
                    // value. Rows 0 and 1 are copied directly, the changed side from its linked
                    // owners and the unchanged side from its own linked owners.
                    if (i > 1)
                    {
                        StructUtil.Spouse2Values((TSingleGroup)changedOwners[i], unChangedOwners, i, 0, ((TSingleGroup)linkedOwners[i]).R[0]);
                    }
                    else
                    {
                        ((TSingleGroup)changedOwners[i]).R[0] = ((TSingleGroup)linkedOwners[i]).R[0];
                        // If the unchanged side has no linked owners of its own, its rows 0 and 1
                        // are left as they were.
                        if (unChangedLinkedOwners != null)
                        {
                            ((TSingleGroup)unChangedOwners[i]).R[0] = ((TSingleGroup)unChangedLinkedOwners[i]).R[0];
                        }
                    }
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);
                }
            }
            // Reads the state after the flag changes above: true if row 0 field 0 carries the
            // Transfer flag on either side.
            bool fTransferred = ((((TSingleGroup)changedOwners[0]).RF[0] & FieldFlags.Transfer) != FieldFlags.None) || ((unChangedOwners != null) && ((((TSingleGroup)unChangedOwners[0]).RF[0] & FieldFlags.Transfer) != FieldFlags.None));
            // Both stay zero unless a linked T5013 slip is found. They are written to the rows
            // only in the slip-driven case below.
            decimal clientValue = decimal.Zero;
            decimal spouseValue = decimal.Zero;
            // When a link exists, the linked copy has already supplied every row, and both
            // branches below are skipped.
            if (linkedForm == null)
            {
                // T2125, T2121 and T2042 copies with field 3 above zero take their split from a
                // linked T5013 slip. The slip is looked up first in the changed client's table and
                // then in the other spouse's table.
                if (new ArrayList(new T12012Client.TBusinessFormType[] { T12012Client.TBusinessFormType.btT2125, T12012Client.TBusinessFormType.btT2121, T12012Client.TBusinessFormType.btT2042 }).Contains(BusinessType) && (changedForm.PeekB(3) > 0))
                {
                    t5013Row = ((TSingleGroup)changedForm).FindLinkSingle(Changed.T5013Table);
                    if (t5013Row != null)
                    {
                        GetT5013Values(t5013Row[27], t5013Row.R[72], t5013Row.R[71], ref clientValue, ref spouseValue);
                    }
                    else
                    {
                        if (UnChanged != null)
                        {
                            t5013Row = ((TSingleGroup)changedForm).FindLinkSingle(UnChanged.T5013Table);
                        }
                        if (t5013Row != null)
                        {
                            // The slip was found on the other spouse's T5013 table, so fields 71
                            // and 72 are passed in the opposite order from the call above. That
                            // way clientValue always goes to the changed client's row 0 and spouseValue to row 1,
                            // whichever table holds the slip.
                            GetT5013Values(t5013Row[27], t5013Row.R[71], t5013Row.R[72], ref clientValue, ref spouseValue);
                        }
                    }
                    // If no slip is found on either table, the changed side's rows 0 and 1 keep
                    // their values.
                    if (t5013Row != null)
                    {
                        ((TSingleGroup)changedOwners[0]).R[0] = clientValue;
                        ((TSingleGroup)changedOwners[1]).R[0] = spouseValue;
                        ((TSingleGroup)changedOwners[1]).AndOrRF(0, ~FieldFlags.None, FieldFlags.Calculated);
                    }
                }
                else
                {
                    ((TSingleGroup)changedOwners[1]).AndOrRF(0, ~(FieldFlags.Transfer | FieldFlags.Calculated), FieldFlags.None);
                    if (unChangedOwners != null)
                    {
                        ((TSingleGroup)unChangedOwners[1]).AndOrRF(0, ~(FieldFlags.Transfer | FieldFlags.Calculated), FieldFlags.None);
                    }
                    // Forms not driven by a slip first clear the flags on row 1, then leave the
                    // split of the rows to OwnershipPercentage, passing whether row 0 was
                    // transferred.
                    Intuit.Tax.Canada.T12012.Client.T12012Client.OwnershipPercentage(changedOwners, fTransferred);
                }
            }
            // The unchanged side is updated only when it has a form and the changed form has no
            // link.
            if ((unChangedForm != null) && (linkedForm == null))
            {
                CalcDebug.SetDebug(Changed, UnChanged, false);
                // For slip-driven forms the unchanged side is the mirror image: its row 1 takes
                // the changed client's row 0, and its own row 0 takes spouseValue.
                if (new ArrayList(new T12012Client.TBusinessFormType[] { T12012Client.TBusinessFormType.btT2125, T12012Client.TBusinessFormType.btT2121, T12012Client.TBusinessFormType.btT2042 }).Contains(BusinessType) && (changedForm.PeekB(3) > 0))
                {
                    ((TSingleGroup)unChangedOwners[1]).R[0] = ((TSingleGroup)changedOwners[0]).R[0];
                    ((TSingleGroup)unChangedOwners[1]).AndOrRF(0, ~FieldFlags.None, FieldFlags.Calculated);
                    ((TSingleGroup)unChangedOwners[0]).R[0] = spouseValue;
                }
                else
                {
                    ((TSingleGroup)unChangedOwners[1]).R[0] = ((TSingleGroup)changedOwners[0]).R[0];
                    // Otherwise the unchanged row 1 takes the changed client's row 0, and
                    // OwnershipPercentage then works out the unchanged side's rows with the same
                    // transfer state.
                    Intuit.Tax.Canada.T12012.Client.T12012Client.OwnershipPercentage(unChangedOwners, fTransferred);
                }
                CalcDebug.SetDebug(Changed, UnChanged, true);
            }
        }

        /// <summary>
        /// Runs the ownership transfer for every copy of one form type. Per copy, it decides which
        /// spouse is the changed side.
        /// </summary>
        public static void PreCalcBusiness_CalculateOwnership(T12012Client T1Client, T12012Client T1Spouse, TMultiSingle AT2XXX, TMultiSingle AT2XXXSpouse, TMultiExpanding AT2XXXOwners, TMultiExpanding AT2XXXOwnersSpouse, T12012Client.TBusinessFormType BusinessType)
        {
            // The copy count comes from the client's list and is used to index the spouse's lists
            // as well.
            for (int i = 0; i < AT2XXX.CopyCount; i++)
            {
                // If bit 0x40 is set on the spouse's copy, the spouse's lists become the changed
                // side and the client's lists the unchanged side. Otherwise the client leads.
                if ((T1Spouse != null) && (((int)AT2XXXSpouse.CombinationChanges(i) & 0x40) != 0))
                {
                    PreCalcBusiness_CalculateOwnership_TransferOwnership(T1Client, T1Spouse, T1Spouse, T1Client, AT2XXXSpouse, AT2XXX, AT2XXXOwnersSpouse, AT2XXXOwners, i, BusinessType);
                }
                else if (T1Spouse != null)
                {
                    PreCalcBusiness_CalculateOwnership_TransferOwnership(T1Client, T1Spouse, T1Client, T1Spouse, AT2XXX, AT2XXXSpouse, AT2XXXOwners, AT2XXXOwnersSpouse, i, BusinessType);
                }
                else
                {
                    // With no spouse, every unchanged-side argument is null, so only the client's
                    // own rows are touched.
                    PreCalcBusiness_CalculateOwnership_TransferOwnership(T1Client, T1Spouse, T1Client, null, AT2XXX, null, AT2XXXOwners, null, i, BusinessType);
                }
            }
        }

        /// <summary>
        /// Ownership for all five form types is settled before any per-copy step runs. The per-copy
        /// steps read owner rows 0 and 1, so reversing the two stages would make them read
        /// percentages that have not yet been reconciled.
        /// </summary>
        public static void PreCalcBusiness(T12012Client T1Client, T12012Client T1Spouse, bool Recurse)
        {
            if (T1Spouse != null)
            {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T2125, T1Spouse.T2125, T1Client.T2125Owners, T1Spouse.T2125Owners, T12012Client.TBusinessFormType.btT2125);
            }
            else
            {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T2125, null, T1Client.T2125Owners, null, T12012Client.TBusinessFormType.btT2125);
            }
            if (T1Spouse != null)
            {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T2121, T1Spouse.T2121, T1Client.T2121Owners, T1Spouse.T2121Owners, T12012Client.TBusinessFormType.btT2121);
            }
            else
            {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T2121, null, T1Client.T2121Owners, null, T12012Client.TBusinessFormType.btT2121);
            }
            if (T1Spouse != null)
            {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T2042, T1Spouse.T2042, T1Client.T2042Owners, T1Spouse.T2042Owners, T12012Client.TBusinessFormType.btT2042);
            }
            else
            {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T2042, null, T1Client.T2042Owners, null, T12012Client.TBusinessFormType.btT2042);
            }
            if (T1Spouse != null)
            {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T1164, T1Spouse.T1164, T1Client.T1164Owners, T1Spouse.T1164Owners, T12012Client.TBusinessFormType.btT1164);
            }
            else
            {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T1164, null, T1Client.T1164Owners, null, T12012Client.TBusinessFormType.btT1164);
            }
            if (T1Spouse != null)
            {
                PreCalcBusiness_CalculateOwnership(T1Client, T1Spouse, T1Client.T776, T1Spouse.T776, T1Client.T776Owners, T1Spouse.T776Owners, T12012Client.TBusinessFormType.btT776);
            }
            else
            {
                PreCalcBusiness_CalculateOwnership(T1Client, null, T1Client.T776, null, T1Client.T776Owners, null, T12012Client.TBusinessFormType.btT776);
            }
            // Each per-copy step is called with the client first and the spouse or null second.
            // For T1164, the step itself decides which spouse is the source.
            for (int j = 0; j < T1Client.T2125.CopyCount; j++)
            {
                T12012Client.PreCalcBusiness_PreCalcT2125(T1Client, T1Spouse, j, Recurse);
            }
            for (int k = 0; k < T1Client.T2121.CopyCount; k++)
            {
                T12012Client.PreCalcBusiness_PreCalcT2121(T1Client, T1Spouse, k, Recurse);
            }
            for (int m = 0; m < T1Client.T2042.CopyCount; m++)
            {
                T12012Client.PreCalcBusiness_PreCalcT2042(T1Client, T1Spouse, m, Recurse);
            }
            for (int n = 0; n < T1Client.T1164.CopyCount; n++)
            {
                T12012Client.PreCalcBusiness_PreCalcT1164(T1Client, T1Spouse, n, Recurse);
            }
            // For T776, this loop rather than the step chooses the source. The source spouse goes
            // first, as with the other forms.
            for (int i = 0; i < T1Client.T776.CopyCount; i++)
            {
                if ((T1Spouse != null) && (((int)T1Spouse.T776.CombinationChanges(i) & 0x40) != 0))
                {
                    // When B[3] is 1 on the spouse's copy, the spouse's and the client's copies
                    // are each prepared alone, with no partner. Their order follows which spouse
                    // changed.
                    if (T1Spouse.T776[i].B[3] == 1)
                    {
                        T12012Client.PreCalcBusiness_PreCalcT776(T1Spouse, null, i, Recurse);
                        T12012Client.PreCalcBusiness_PreCalcT776(T1Client, null, i, Recurse);
                    }
                    else
                    {
                        T12012Client.PreCalcBusiness_PreCalcT776(T1Spouse, T1Client, i, Recurse);
                    }
                }
                else if (T1Spouse != null)
                {
                    // This is the same test as above, with the client going first because the
                    // spouse's copy carries no change bit.
                    if (T1Spouse.T776[i].B[3] == 1)
                    {
                        T12012Client.PreCalcBusiness_PreCalcT776(T1Client, null, i, Recurse);
                        T12012Client.PreCalcBusiness_PreCalcT776(T1Spouse, null, i, Recurse);
                    }
                    else
                    {
                        T12012Client.PreCalcBusiness_PreCalcT776(T1Client, T1Spouse, i, Recurse);
                    }
                }
                else
                {
                    T12012Client.PreCalcBusiness_PreCalcT776(T1Client, null, i, Recurse);
                }
            }

            // Resource groups are prepared for the client alone: 100 percent, year fraction 1.0
            // and the tax-year bounds, with no partner, linked class or T2038 table.
            PreCalcBusiness_PreCCA(T1Client, T1Client, 100m, T1Client.T1ResourceCCAAsset, T1Client.T1ResourceAssetList, T1Client.T1ResourceCCAClass, null, null, T1Client.T1ResourceCCATable, null, decimal.Zero, null, null, null, null, null, null, T1Client.ResourceStrings[T12012Main.mstResourceActivities], (double)TaxConstants.StartOfTaxYear, (double)TaxConstants.EndOfTaxYear, 1.0, T12012Client.TRentalType.rtNotRental, Recurse);

            if (T1Spouse != null)
            {
                // The spouse's resource groups are prepared the same way, with T1Client still
                // passed as the first argument and the spouse as the source.
                PreCalcBusiness_PreCCA(T1Client, T1Spouse, 100m, T1Spouse.T1ResourceCCAAsset, T1Spouse.T1ResourceAssetList, T1Spouse.T1ResourceCCAClass, null, null, T1Spouse.T1ResourceCCATable, null, decimal.Zero, null, null, null, null, null, null, T1Spouse.ResourceStrings[T12012Main.mstResourceActivities], (double)TaxConstants.StartOfTaxYear, (double)TaxConstants.EndOfTaxYear, 1.0, T12012Client.TRentalType.rtNotRental, Recurse);
            }
        }

        /// <summary>
        /// Fills each T2091 copy's computed fields from its entered ones.
        /// </summary>
        public static void CalcT2091(T12012Client T1Client)
        {
            // Each copy is computed on its own, from last to first, with no state carried between
            // copies.
            TSingleGroup group;
            for (int i = ((TMultiForm)T1Client.T2091).CopyCount - 1; i >= 0; i--)
            {
                group = T1Client.T2091[i];

                // The name is built from T1Info strings 4 and 3, with "<NoName>" passed to
                // StrUtil.MakeName as its last argument.
                group.S[2] = StrUtil.MakeName(T1Client.T1Info.S[4], T1Client.T1Info.S[3], "", "<NoName>");
                group.S[5] = T1Client.T1Info.S[1];

                group[0] = T1Client.T1Info[7];

                // Fields 3 and 6 are totals, [1] + [2] and [4] + [5]. They feed both the first
                // part and the test on the first block below.
                group[3] = group[1] + group[2];
                group[6] = group[4] + group[5];

                // Example: [7] = 10,000, [9] = 1,000 and [8] = 1,000 give [16] = 2,000 and [17] =
                // 8,000, which can be negative because it is not floored.
                group[13] = group[7];
                group[14] = group[9];
                group[15] = group[8];

                group[16] = group[14] + group[15];
                group[17] = group[13] - group[16];
                group[18] = group[17];
                group[19] = group[3] + decimal.One;
                // Continuing the example with [1] = 1, [2] = 1, [4] = 2 and [5] = 2: [19] = 3 and
                // [20] = 24,000. [21] = 4 gives [22] = 6,000.
                group[20] = MathUtil.CDollar(group[18] * group[19]);
                group[21] = group[6];
                group[22] = MathUtil.CSafeDivide(group[20], group[21]);
                // [23] = 8,000 - 6,000 = 2,000 in the example. It is computed before both blocks
                // and becomes [53] unless B[1] is 1.
                group[23] = MathUtil.CFindPos(group[17] - group[22]);

                // This block runs only when B[1] is 1 and [3] differs from [6]. Otherwise fields
                // 24 to 32 are cleared, so values from an earlier calculation do not remain.
                if ((group.B[1] == 1) && (group[3] != group[6]))
                {
                    group[24] = group[11];
                    group[25] = group[10];
                    // Example: [11] = 8,000, [10] = 2,000, [1] = 1 and [4] = 4 give [26] =
                    // 6,000, [29] = 12,000, [31] = 3,000 and [32] = 3,000.
                    group[26] = MathUtil.CFindPos(group[24] - group[25]);
                    group[27] = group[26];
                    group[28] = group[1] + decimal.One;
                    group[29] = MathUtil.CDollar(group[27] * group[28]);
                    group[30] = group[4];
                    group[31] = MathUtil.CRound(MathUtil.CSafeDivide(group[29], group[30]));
                    group[32] = MathUtil.CRound(MathUtil.CFindPos(group[26] - group[31]));
                }
                else
                {
                    group.ClearReals(new int[] { 24, 25, 26, 27, 28, 29, 30, 31, 32 });
                }
                // This block runs only when B[1] is 1 and [2] differs from [4]. Otherwise fields
                // 33 to 44 are cleared.
                if ((group.B[1] == 1) && (group[2] != group[4]))
                {
                    // The second block takes [2] as its multiplier in [40] without adding one,
                    // whereas the first block uses [1] + 1 in [28].
                    group[33] = group[7];
                    // [34] takes [11] only when [7] is at least [11]; otherwise it is zero.
                    if (group[33] < group[11])
                    {
                        group[34] = decimal.Zero;
                    }
                    else
                    {
                        group[34] = group[11];
                    }
                    group[35] = group[12];
                    group[36] = group[8];
                    // The sum over 34 to 36 covers [34], [12] (copied to 35) and [8]
                    // (copied to 36).
                    group[37] = group.Sum(34, 36);
                    // [38] is not floored at zero, so [41] and [43] can be negative before [44] is
                    // floored.
                    group[38] = group[33] - group[37];
                    group[39] = group[38];
                    group[40] = group[2];
                    // Example: [7] = 10,000, [11] = 4,000, [12] = 500 and [8] = 1,500 give [37] =
                    // 6,000 and [38] = 4,000. With [2] = 3 and [5] = 6, [41] = 12,000, [43] =
                    // 2,000 and [44] = 2,000.
                    group[41] = MathUtil.CDollar(group[39] * group[40]);
                    group[42] = group[5];
                    group[43] = MathUtil.CSafeDivide(group[41], group[42]);
                    group[44] = MathUtil.CFindPos(group[38] - group[43]);
                }
                else
                {
                    group.ClearReals(new int[] { 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44 });
                }
                group[45] = group[11];
                group[46] = group[7];
                group[47] = MathUtil.CFindPos(group[45] - group[46]);
                // [48] and [49] read the results of the two blocks, which hold zero whenever their
                // block was cleared.
                group[48] = group[32];
                group[49] = group[44];
                group[50] = group[48] + group[49];
                group[51] = group[47];
                // [52] is the two partial results, 32 and 44, less the floor-at-zero excess
                // of [11] over [7], and is never below zero.
                group[52] = MathUtil.CRound(MathUtil.CFindPos(group[50] - group[51]));
                // With B[1] = 1, [23] is capped at [52]; otherwise it passes through
                // unchanged. Example: [23] = 5,000 and [52] = 3,200 give 3,200.
                if (group.B[1] == 1)
                {
                    group[53] = MathUtil.CRound(MathUtil.CFindMin(group[23], group[52]));
                }
                else
                {
                    group[53] = group[23];
                }
                group[54] = group[53];
            }
        }
    }
}
