/*
 * Copies last year's values into the current year's tax groups during carry-forward. It covers
 * partnership slips and the business forms linked to them, capital cost allowance classes and
 * assets, partner class-8 and auto tables, owner-share tables, reserves and five-year
 * comparatives. Most methods read last-year data through ISingleGroup or IExpandingGroup and write
 * into TSingleGroup or TExpandingGroup objects. Carried values that must stay as entered are
 * flagged with HasOverride or HasStringOverride through AndOrRF or AndOrSF, and values that need a
 * second look get a memo attached. The CCA carry-forward writes byte 4 of each last-year class as
 * a marker, so those last-year groups are changed as a side effect.
 */
using System;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.CarryForward;

internal static partial class T12010ProfileCarryForward
{
    /// <summary>
    /// Flags a real field as overridden only when it holds a nonzero value, so zero fields are left
    /// unflagged. The all-bits mask (FieldFlags)(-1) is passed with HasOverride, which is how every
    /// override in this class is set.
    /// </summary>
    public static void OverrideIfNotZero(TSingleGroup Dest, int DestIndex)
    {
        if (Dest[DestIndex] != decimal.Zero)
        {
            Dest.AndOrRF(DestIndex, (FieldFlags)(-1), FieldFlags.HasOverride);
        }
    }

    /// <summary>
    /// Returns the business copy already linked to the slip, or links one: BusinessSP when
    /// supplied, otherwise a new copy added with the Added flag. Either way, byte 3 of the business
    /// is set to 1. String 4 of the slip is labelled with the form name and the 1-based copy
    /// number, e.g. FormName "T2125" and CopyNo 0 give "T2125#1".
    /// </summary>
    public static TSingleGroup LinkBusiness(TSingleGroup a5013Slip, TMultiSingle Business, string FormName, TSingleGroup BusinessSP)
    {
        // An existing link takes priority, so calling this again for the same slip reuses that
        // business instead of adding another.
        TSingleGroup result = (TSingleGroup)a5013Slip.FindLinkSingle(Business);
        if (result == null)
        {
            result = ((BusinessSP != null) ? BusinessSP : Business[Business.AddCombination(FieldFlags.Added)]);
            result.AddLink(a5013Slip);
        }
        result.B[3] = 1;
        a5013Slip.S[4] = string.Format(FormName + "#{0}", result.CopyNo + 1);
        return result;
    }

    /// <summary>
    /// Passes null for BusinessSP, so an unlinked slip always gets a newly added business copy.
    /// </summary>
    public static TSingleGroup LinkBusiness(TSingleGroup a5013Slip, TMultiSingle Business, string FormName)
    {
        return LinkBusiness(a5013Slip, Business, FormName, null);
    }

    /// <summary>
    /// Like LinkBusiness, but it never adds a copy. An unlinked slip is tied to the existing copy
    /// at fBusiness.CopyNo, and if fBusiness is null the result stays null. When Taxpayer is false,
    /// a found or newly linked business gets ChangeMode Changed. It sets byte 6 instead of byte 3
    /// and labels string 4 in the same way. A null slip returns null.
    /// </summary>
    public static TSingleGroup LinkBusinessTP1(TSingleGroup RL15Slip, TMultiSingle Business, ISingleGroup fBusiness, string FormName, bool Taxpayer)
    {
        TSingleGroup business;
        if (RL15Slip != null)
        {
            // The assignment inside the condition keeps any found link. When no link exists and
            // fBusiness is null, business stays null and the else-if test fails as well, so
            // nothing is marked or labelled.
            if ((business = (TSingleGroup)RL15Slip.FindLinkSingle(Business)) == null && fBusiness != null)
            {
                business = Business[(int)fBusiness.CopyNo];
                if (!Taxpayer)
                {
                    business.ChangeMode = FieldFlags.Changed;
                }
                business.AddLink(RL15Slip);
            }
            else if (!Taxpayer && business != null)
            {
                business.ChangeMode = FieldFlags.Changed;
            }
            if (business != null)
            {
                business.B[6] = 1;
                RL15Slip.S[4] = string.Format(FormName + "#{0}", business.CopyNo + 1);
            }
        }
        else
        {
            business = null;
        }
        return business;
    }

    /// <summary>
    /// Copies the identifying strings and bytes of a T5013 slip from last year. It returns without
    /// changes if either T5013 slip is null. The RL-15 slips are read only when WasTP1 is true and
    /// must then be non-null.
    /// </summary>
    public static void TransferT5013Info(T12011Client T1Client, TSingleGroup T5013Slip, ISingleGroup LastYearT5013Slip, TSingleGroup RL15Slip, ISingleGroup LastYearRL15Slip, bool WasTP1)
    {
        if (T5013Slip == null || LastYearT5013Slip == null)
        {
            return;
        }
        T5013Slip.S[0] = LastYearT5013Slip.S[0];
        T5013Slip.B[1] = LastYearT5013Slip.B[1];
        T5013Slip.B[2] = LastYearT5013Slip.B[2];
        T5013Slip.B[0] = LastYearT5013Slip.B[0];
        // Real field 27 is copied only when positive, so a zero or negative value last year leaves
        // the current value as it is.
        if (LastYearT5013Slip[27] > decimal.Zero)
        {
            T5013Slip[27] = LastYearT5013Slip[27];
        }
        T5013Slip.AssignS(6, LastYearT5013Slip, 6);
        // A nonempty string 7 is carried and gets a comparison memo from mstReviewNAICSCode. An
        // empty one is not copied and gets no memo.
        if (!string.IsNullOrEmpty(LastYearT5013Slip.S[7]))
        {
            T5013Slip.S[7] = LastYearT5013Slip.S[7];
            T5013Slip.AppendMemo(OFDType.Comparison, 7, T1Client.ResourceStrings[T12011Main.mstReviewNAICSCode], true);
        }
        T5013Slip.AssignS(1, LastYearT5013Slip, 1);
        T5013Slip.AssignS(2, LastYearT5013Slip, 2);
        // If string 2 carried a string override last year, the flag is set before the value is
        // assigned so the text stays fixed. Otherwise string.Format turns a null value into an
        // empty string.
        if ((LastYearT5013Slip.SF[2] & FieldFlags.HasStringOverride) == FieldFlags.HasStringOverride)
        {
            T5013Slip.AndOrSF(2, (FieldFlags)(-1), FieldFlags.HasStringOverride);
            T5013Slip.S[2] = LastYearT5013Slip.S[2];
        }
        else
        {
            T5013Slip.S[2] = string.Format("{0}", LastYearT5013Slip.S[2]);
        }
        T5013Slip.AssignS(3, LastYearT5013Slip, 3);
        // Only TP1 returns carry strings 8, 9 and 10 of the RL-15 slip.
        if (WasTP1)
        {
            RL15Slip.AssignS(8, LastYearRL15Slip, 8);
            RL15Slip.AssignS(9, LastYearRL15Slip, 9);
            RL15Slip.AssignS(10, LastYearRL15Slip, 10);
        }
    }

    /// <summary>
    /// Linear search for the first copy of T2042, T2121 or T776 whose key field (124, 49 or 5
    /// respectively) equals FormNumber. It returns that copy's zero-based index, or -1 when nothing
    /// matches. The form names are compared exactly, including the trailing '#' in "T776#", and any
    /// other string also gives -1.
    /// </summary>
    public static int FindBusiness(T12011Client T1Client, string Form, int FormNumber)
    {
        int result = -1;
        if (Form == "T2042")
        {
            // With CopyCount 0, last is -1 and the loop body never runs.
            int last = ((TMultiForm)T1Client.T2042).CopyCount - 1;
            for (int i = 0; i <= last; i++)
            {
                if (T1Client.T2042[i][124] == (decimal)FormNumber)
                {
                    result = i;
                    break;
                }
            }
        }
        if (Form == "T2121")
        {
            int last = ((TMultiForm)T1Client.T2121).CopyCount - 1;
            for (int i = 0; i <= last; i++)
            {
                if (T1Client.T2121[i][49] == (decimal)FormNumber)
                {
                    result = i;
                    break;
                }
            }
        }
        if (Form == "T776#")
        {
            int last = ((TMultiForm)T1Client.T776).CopyCount - 1;
            for (int i = 0; i <= last; i++)
            {
                if (T1Client.T776[i][5] == (decimal)FormNumber)
                {
                    result = i;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Creates one current-year CCA class row from a last-year class. This happens only when field
    /// 17 is nonzero, or for TP1 when field 37 is nonzero; otherwise it returns null. The row is
    /// taken from CCAClass through GetBlank. It receives field and string 0, and last year's field
    /// 17 becomes this year's field 1.
    /// </summary>
    public static TSingleGroup ProFileCCACarryForward_LoadCCAItem(ISingleGroup LastYearCCAItem, TExpandingGroup CCAClass, bool IsTP1)
    {
        TSingleGroup item = null;
        if (LastYearCCAItem[17] != decimal.Zero || (IsTP1 && LastYearCCAItem[37] != decimal.Zero))
        {
            item = (TSingleGroup)CCAClass.GetBlank();
            item[0] = LastYearCCAItem[0];
            item.S[0] = LastYearCCAItem.S[0];
            item[1] = LastYearCCAItem[17];
            // Only rows whose field 0 is 13 or 14 carry field 19. For 13, field 43 becomes last
            // year's 43 plus 13, e.g. 400 + 100 gives 500.
            if (item[0] == 13m || item[0] == 14m)
            {
                item[19] = LastYearCCAItem[19];
                if (item[0] == 13m)
                {
                    item[43] = LastYearCCAItem.NCSum(new int[] { 43, 13 });
                }
            }
            item.B[2] = LastYearCCAItem.B[2];
            // For TP1, field 20 is always carried but is flagged only when it differed from field
            // 0. Fields 21 and 63 are set and flagged only when they differed from field 17 and
            // from the 13 + 43 sum respectively.
            if (IsTP1)
            {
                item[20] = LastYearCCAItem[20];
                if (LastYearCCAItem[0] != LastYearCCAItem[20])
                {
                    item.AndOrRF(20, (FieldFlags)(-1), FieldFlags.HasOverride);
                }
                if (LastYearCCAItem[17] != LastYearCCAItem[37])
                {
                    item[21] = LastYearCCAItem[37];
                    item.AndOrRF(21, (FieldFlags)(-1), FieldFlags.HasOverride);
                }
                // Example: if 13 + 43 is 500 and 33 + 63 is 450, the sums differ, so item field 63
                // is set to 450 and flagged.
                if (LastYearCCAItem.NCSum(new int[] { 13, 43 }) != LastYearCCAItem.NCSum(new int[] { 33, 63 }))
                {
                    item[63] = LastYearCCAItem.NCSum(new int[] { 63, 33 });
                    item.AndOrRF(63, (FieldFlags)(-1), FieldFlags.HasOverride);
                }
            }
        }
        return item;
    }

    /// <summary>
    /// Works in three passes. First it clears byte 4 on every last-year class, which then marks
    /// classes already handled. Next it creates rows for classes with no linked asset. Last, it
    /// walks every asset: qualifying assets get a new current-year row, and the asset's class row
    /// is created the first time that class is met, linked to the new asset, and marked. AcDate is
    /// the fallback value for asset field 18.
    /// </summary>
    public static void ProFileCCACarryForward(T12011Client T1Client, TExpandingGroup CCAClass, TExpandingGroup CCAAsset, IExpandingGroup LastYearCCAClass, IExpandingGroup LastYearCCAAsset, bool IsTP1, decimal AcDate)
    {
        for (int i = LastYearCCAClass.GroupCount - 1; i >= 0; i--)
        {
            LastYearCCAClass.Group(i).B[4] = 0;
        }
        // Classes with no linked asset are created here, because the asset pass reaches a class
        // only through an asset's link. The return value is not needed.
        for (int i = 0; i < LastYearCCAClass.GroupCount; i++)
        {
            ISingleGroup lastYearClass = LastYearCCAClass.Group(i);
            ISingleGroup lastYearAsset = lastYearClass.FindLinkISingle(LastYearCCAAsset);
            if (lastYearAsset == null)
            {
                ProFileCCACarryForward_LoadCCAItem(lastYearClass, CCAClass, IsTP1);
            }
        }
        for (int i = 0; i < LastYearCCAAsset.GroupCount; i++)
        {
            TSingleGroup asset = null;
            ISingleGroup lastYearAsset = LastYearCCAAsset.Group(i);
            ISingleGroup lastYearClass = lastYearAsset.FindLinkISingle(LastYearCCAClass);
            // An asset is carried when field 9 is zero or byte 2 is 1. Its class must also pass
            // the same nonzero test that LoadCCAItem applies.
            if ((lastYearAsset[9] == decimal.Zero || lastYearAsset.B[2] == 1) && lastYearClass != null && (lastYearClass[17] != decimal.Zero || (IsTP1 && lastYearClass[37] != decimal.Zero)))
            {
                asset = CCAAsset[CCAAsset.AddGroup()];
                // A carried asset with byte 2 set gets an automatic memo on field 12 when its
                // field 9 or its class's field 1 is positive.
                if (lastYearAsset.B[2] == 1 && ((lastYearAsset[9] > decimal.Zero) || (lastYearClass[1] > decimal.Zero)))
                {
                    asset.AppendMemo(OFDType.Automatic, 12, T1Client.ResourceStrings[T12011Main.mstTaxprepAssetDisposed], false);
                }
                asset.S[0] = lastYearAsset.S[0];
                // Field 18 takes last year's 18, else 17, else AcDate when field 6 is positive. If
                // none of these apply, it stays unset.
                if (lastYearAsset[18] != decimal.Zero)
                {
                    asset[18] = lastYearAsset[18];
                }
                else if (lastYearAsset[17] != decimal.Zero)
                {
                    asset[18] = lastYearAsset[17];
                }
                else if (lastYearAsset[6] > decimal.Zero)
                {
                    asset[18] = AcDate;
                }
                asset[1] = lastYearAsset[1];
                asset[5] = lastYearAsset[5];
                // Byte 0 is set for field 5 values 13, 14 and 10.1, and is later copied to the
                // class row this asset is linked to.
                if (asset[5] == 13m || asset[5] == 14m || asset[5] == 10.1m)
                {
                    asset.B[0] = (byte)1;
                }
                asset.B[2] = lastYearAsset.B[2];
                // Unless field 0 is 2005 and fields 6 and 12 are equal, the new field 12 is last
                // year's 12 + 6 − 9 passed through CFindPos, e.g. 1000 + 200 − 300 gives 900. In
                // the 2005 case field 12 is copied as is. Field 13 follows the same rule with
                // fields 7 and 10.
                asset[12] = ((!(lastYearAsset[0] == 2005m) || !(lastYearAsset[6] == lastYearAsset[12])) ? MathUtil.CFindPos(lastYearAsset[12] + lastYearAsset[6] - lastYearAsset[9]) : lastYearAsset[12]);
                asset[13] = ((!(lastYearAsset[0] == 2005m) || !(lastYearAsset[7] == lastYearAsset[13])) ? MathUtil.CFindPos(lastYearAsset[13] + lastYearAsset[7] - lastYearAsset[10]) : lastYearAsset[13]);
                asset[19] = lastYearAsset[19];
                if (IsTP1)
                {
                    if (lastYearAsset[25] != lastYearAsset[5])
                    {
                        asset[25] = lastYearAsset[25];
                        asset.AndOrRF(25, (FieldFlags)(-1), FieldFlags.HasOverride);
                    }
                    // Field 32 follows the same rule with fields 26 and 29. It is stored and
                    // flagged only when it differs from the matching field-12 value, so equal
                    // figures stay computed. Field 33 is handled the same way against field 13.
                    if (lastYearAsset[0] == 2005m && lastYearAsset[26] == lastYearAsset[32])
                    {
                        if (lastYearAsset[12] != lastYearAsset[32])
                        {
                            asset[32] = lastYearAsset[32];
                            asset.AndOrRF(32, (FieldFlags)(-1), FieldFlags.HasOverride);
                        }
                    }
                    else
                    {
                        // Example: 800 + 100 − 50 gives 850. If asset field 12 is 900, then 850 is
                        // stored in field 32 and flagged.
                        decimal quebecCost = MathUtil.CFindPos(lastYearAsset[32] + lastYearAsset[26] - lastYearAsset[29]);
                        if (quebecCost != asset[12])
                        {
                            asset[32] = quebecCost;
                            asset.AndOrRF(32, (FieldFlags)(-1), FieldFlags.HasOverride);
                        }
                    }
                    if (lastYearAsset[0] == 2005m && lastYearAsset[27] == lastYearAsset[33])
                    {
                        if (lastYearAsset[13] != lastYearAsset[33])
                        {
                            asset[33] = lastYearAsset[33];
                            asset.AndOrRF(33, (FieldFlags)(-1), FieldFlags.HasOverride);
                        }
                    }
                    else
                    {
                        decimal quebecCost2 = MathUtil.CFindPos(lastYearAsset[33] + lastYearAsset[27] - lastYearAsset[30]);
                        if (quebecCost2 != asset[13])
                        {
                            asset[33] = quebecCost2;
                            asset.AndOrRF(33, (FieldFlags)(-1), FieldFlags.HasOverride);
                        }
                    }
                    // Field 39 is flagged only when it differed from field 19 last year.
                    if (lastYearAsset[19] != lastYearAsset[39])
                    {
                        asset[39] = lastYearAsset[39];
                        asset.AndOrRF(39, (FieldFlags)(-1), FieldFlags.HasOverride);
                    }
                }
            }
            // This runs for every asset, carried or not, so a class can get a row even when none
            // of its assets qualified. Byte 4 limits this to one row per class. The class is
            // marked even when LoadCCAItem returns null.
            lastYearClass = lastYearAsset.FindLinkISingle(LastYearCCAClass);
            if (lastYearClass != null && lastYearClass.B[4] == 0)
            {
                TSingleGroup item = ProFileCCACarryForward_LoadCCAItem(lastYearClass, CCAClass, IsTP1);
                if (item != null && asset != null)
                {
                    asset.AddLink(item);
                    // The class row inherits byte 0 from its first carried asset.
                    if (asset.B[0] == 1)
                    {
                        item.B[0] = 1;
                    }
                }
                lastYearClass.B[4] = 1;
            }
        }
    }

    /// <summary>
    /// Passes zero for AcDate, so an asset whose only positive source is field 6 gets field 18 set
    /// to zero.
    /// </summary>
    public static void ProFileCCACarryForward(T12011Client T1Client, TExpandingGroup CCAClass, TExpandingGroup CCAAsset, IExpandingGroup LastYearCCAClass, IExpandingGroup LastYearCCAAsset, bool IsTP1)
    {
        ProFileCCACarryForward(T1Client, CCAClass, CCAAsset, LastYearCCAClass, LastYearCCAAsset, IsTP1, decimal.Zero);
    }

    /// <summary>
    /// Adds one current-year TP72630 copy for each copy from last year. Fields 11, 14 and 22 move
    /// to 23, 1 and 18, but only when positive. Strings 1, 3, 4, 5, 6 and 8 and real 17 are copied,
    /// and the date in field 0 is advanced one year.
    /// </summary>
    public static void DoTP72630(T12011Client T1Client, IGPClient LastYear)
    {
        IMultiSingle lastYearForms = (IMultiSingle)LastYear.GetGroup("TP72630");
        for (int i = 0; i < lastYearForms.CopyCount; i++)
        {
            ISingleGroup lastYearForm = lastYearForms[i];
            TSingleGroup form = T1Client.TP72630[T1Client.TP72630.AddCombination(FieldFlags.Added)];
            if (lastYearForm[11] > decimal.Zero)
            {
                form[23] = lastYearForm[11];
            }
            if (lastYearForm[14] > decimal.Zero)
            {
                form[1] = lastYearForm[14];
            }
            if (lastYearForm[22] > decimal.Zero)
            {
                form[18] = lastYearForm[22];
            }
            TDateTime date = new TDateTime(lastYearForm[0]);
            int day = date.Date.Day;
            // February 29 becomes February 28 before the year is advanced, because the following
            // year is never a leap year and that day would not exist. Any other date keeps its day
            // and month.
            if (DateTime.IsLeapYear(date.Date.Year) && date.Date.Month == 2 && day == 29)
            {
                day--;
            }
            form[0] = (decimal)new TDateTime(date.Date.Year + 1, date.Date.Month, day);
            T1TaxUtil.CopyStrings(form, lastYearForm, new int[] { 1, 3, 4, 5, 6, 8 });
            T1TaxUtil.CopyReals(form, lastYearForm, new int[] { 17 });
        }
    }

    /// <summary>
    /// Sizes both partner tables to last year's row counts. Each row's field 1 becomes last year's
    /// field 9 minus the rebates computed from field 8, and each rebate applies only when its flag
    /// is set. For QCAdjustForGST, the rebate is field 8 × 0.07 through CDollar: 1000 gives 70, so
    /// 5000 − 70 leaves 4930. Any positive rebate adds an automatic memo on field 1.
    /// </summary>
    public static void DoCCAAutoTransfer(T12011Client T1Client, TExpandingGroup PartnerCCAClass8, IExpandingGroup LastYearPartnerCCAClass8, TExpandingGroup PartnerCCAAuto, IExpandingGroup LastYearPartnerCCAAuto, bool AdjustForGST, bool QCAdjustForGST, bool AdjustForHST)
    {
        PartnerCCAClass8.GroupCount = LastYearPartnerCCAClass8.GroupCount;
        for (int i = 0; i < LastYearPartnerCCAClass8.GroupCount; i++)
        {
            TSingleGroup row = PartnerCCAClass8[i];
            ISingleGroup lastYearRow = LastYearPartnerCCAClass8.Group(i);
            decimal gstRebate = (AdjustForGST ? MathUtil.CDollar(lastYearRow[8] * 0m) : decimal.Zero);
            decimal qstRebate = (QCAdjustForGST ? MathUtil.CDollar(lastYearRow[8] * 0.07m) : decimal.Zero);
            decimal hstRebate = (AdjustForHST ? MathUtil.CDollar(lastYearRow[8] * 0m) : decimal.Zero);
            row[1] = lastYearRow[9] - gstRebate - qstRebate - hstRebate;
            if (gstRebate > decimal.Zero || qstRebate > decimal.Zero || hstRebate > decimal.Zero)
            {
                row.AppendMemo(OFDType.Automatic, 1, T1Client.GPFormSet.Strings[T12011Main.mstAdjustingUCCforRebates], false);
            }
        }
        // The auto table is resized to match before rows are indexed, so PartnerCCAAuto[i] exists
        // for every last-year row.
        PartnerCCAAuto.GroupCount = LastYearPartnerCCAAuto.GroupCount;
        for (int i = 0; i < LastYearPartnerCCAAuto.GroupCount; i++)
        {
            TSingleGroup autoRow = PartnerCCAAuto[i];
            ISingleGroup lastYearAutoRow = LastYearPartnerCCAAuto.Group(i);
            // Auto rows with field 9 not positive stay blank, while every class-8 row above is
            // written.
            if (!(lastYearAutoRow[9] > decimal.Zero))
            {
                continue;
            }
            autoRow.S[0] = lastYearAutoRow.S[0];
            autoRow.S[1] = lastYearAutoRow.S[1];
            autoRow[0] = lastYearAutoRow[0];
            decimal gstRebate = (AdjustForGST ? MathUtil.CDollar(lastYearAutoRow[8] * 0m) : decimal.Zero);
            decimal qstRebate = (QCAdjustForGST ? MathUtil.CDollar(lastYearAutoRow[8] * 0.07m) : decimal.Zero);
            decimal hstRebate = (AdjustForHST ? MathUtil.CDollar(lastYearAutoRow[8] * 0m) : decimal.Zero);
            autoRow[1] = lastYearAutoRow[9] - gstRebate - qstRebate - hstRebate;
            if (gstRebate > decimal.Zero || qstRebate > decimal.Zero || hstRebate > decimal.Zero)
            {
                autoRow.AppendMemo(OFDType.Automatic, 1, T1Client.GPFormSet.Strings[T12011Main.mstAdjustingUCCforRebates], false);
            }
        }
    }

    /// <summary>
    /// Resizes both owner tables to seven rows. Client row 0 goes to T5013 field 27 when a slip is
    /// given; otherwise it is copied only if it was overridden last year. Spouse row 0 is likewise
    /// copied only if overridden. Spouse row 1 always gets the client's row-0 value.
    /// LastYearClientOwners must have at least one row.
    /// </summary>
    public static void DoBusinessOwnersTables(TExpandingGroup ClientOwners, TExpandingGroup SpouseOwners, IExpandingGroup LastYearClientOwners, IExpandingGroup LastYearSpouseOwners, TSingleGroup aT5013Slip)
    {
        ClientOwners.GroupCount = 7;
        if (SpouseOwners != null)
        {
            SpouseOwners.GroupCount = 7;
        }
        ISingleGroup lastYearOwner = LastYearClientOwners.Group(0);
        if (aT5013Slip != null)
        {
            aT5013Slip[27] = lastYearOwner[0];
        }
        else if ((lastYearOwner.RF[0] & FieldFlags.HasOverride) != 0)
        {
            TSingleGroup owner = ClientOwners[0];
            owner[0] = lastYearOwner[0];
            owner.AndOrRF(0, (FieldFlags)(-1), FieldFlags.HasOverride);
        }
        if (SpouseOwners != null && LastYearSpouseOwners != null)
        {
            ISingleGroup lastYearSpouseOwner = LastYearSpouseOwners.Group(0);
            if ((lastYearSpouseOwner.RF[0] & FieldFlags.HasOverride) != 0)
            {
                TSingleGroup spouseOwner = (TSingleGroup)SpouseOwners[0];
                spouseOwner[0] = lastYearSpouseOwner[0];
                spouseOwner.AndOrRF(0, (FieldFlags)(-1), FieldFlags.HasOverride);
            }
            TSingleGroup clientShare = (TSingleGroup)SpouseOwners[1];
            clientShare[0] = lastYearOwner[0];
        }
        // Other owners in rows 1 to 6 are copied with strings 0 to 3 when field 0 is nonzero. Rows
        // beyond last year's count keep the blank rows created by the resize.
        for (int j = 1; j <= 6; j++)
        {
            if (LastYearClientOwners.GroupCount <= j)
            {
                continue;
            }
            TSingleGroup owner = ClientOwners[j];
            lastYearOwner = LastYearClientOwners.Group(j);
            if (lastYearOwner[0] != decimal.Zero)
            {
                owner[0] = lastYearOwner[0];
                owner.AssignS(0, lastYearOwner, 0);
                owner.AssignS(1, lastYearOwner, 1);
                owner.AssignS(2, lastYearOwner, 2);
                owner.AssignS(3, lastYearOwner, 3);
            }
        }
    }

    /// <summary>
    /// Same as DoBusinessOwnersTables, except the loop starts at row 0, so client row 0 is also
    /// copied when nonzero. Strings 4 and 5 are carried instead of 2 and 3.
    /// </summary>
    public static void DoT1164BusinessOwnersTable(TExpandingGroup ClientOwners, TExpandingGroup SpouseOwners, IExpandingGroup LastYearClientOwners, IExpandingGroup LastYearSpouseOwners, TSingleGroup aT5013Slip)
    {
        ClientOwners.GroupCount = 7;
        if (SpouseOwners != null)
        {
            SpouseOwners.GroupCount = 7;
        }
        ISingleGroup lastYearOwner = LastYearClientOwners.Group(0);
        if (aT5013Slip != null)
        {
            aT5013Slip[27] = lastYearOwner[0];
        }
        else if ((lastYearOwner.RF[0] & FieldFlags.HasOverride) != 0)
        {
            TSingleGroup owner = ClientOwners[0];
            owner[0] = lastYearOwner[0];
            owner.AndOrRF(0, (FieldFlags)(-1), FieldFlags.HasOverride);
        }
        if (SpouseOwners != null && LastYearSpouseOwners != null)
        {
            ISingleGroup lastYearSpouseOwner = LastYearSpouseOwners.Group(0);
            if ((lastYearSpouseOwner.RF[0] & FieldFlags.HasOverride) != 0)
            {
                TSingleGroup spouseOwner = (TSingleGroup)SpouseOwners[0];
                spouseOwner[0] = lastYearSpouseOwner[0];
                spouseOwner.AndOrRF(0, (FieldFlags)(-1), FieldFlags.HasOverride);
            }
            TSingleGroup clientShare = (TSingleGroup)SpouseOwners[1];
            clientShare[0] = lastYearOwner[0];
        }
        for (int j = 0; j <= 6; j++)
        {
            if (LastYearClientOwners.GroupCount <= j)
            {
                continue;
            }
            TSingleGroup owner = ClientOwners[j];
            lastYearOwner = LastYearClientOwners.Group(j);
            if (lastYearOwner[0] != decimal.Zero)
            {
                owner[0] = lastYearOwner[0];
                owner.AssignS(0, lastYearOwner, 0);
                owner.AssignS(1, lastYearOwner, 1);
                owner.AssignS(4, lastYearOwner, 4);
                owner.AssignS(5, lastYearOwner, 5);
            }
        }
    }

    /// <summary>
    /// Fills reserve fields of the current business. When last year's byte 1 is 3, the T1139 is
    /// found through a linked business, and that business's CopyNo replaces the one passed in.
    /// Otherwise the directly linked T1139 is used.
    /// </summary>
    public static void DoReserves(TSingleGroup aBusinessClient, ISingleGroup LastYearBusiness, IMultiSingle BusinessGroup, IMultiSingle T1139Group, IMultiSingle TP1801Group, int CopyNo)
    {
        ISingleGroup linkedBusiness;
        ISingleGroup t1139;
        if (LastYearBusiness.B[1] == 3)
        {
            linkedBusiness = LastYearBusiness.FindLinkISingle(BusinessGroup);
            t1139 = ((linkedBusiness != null) ? linkedBusiness.FindLinkISingle(T1139Group) : null);
        }
        else
        {
            t1139 = LastYearBusiness.FindLinkISingle(T1139Group);
            linkedBusiness = null;
        }
        // Field 7 is left unchanged when no T1139 is found.
        if (t1139 != null)
        {
            aBusinessClient[7] = t1139[21];
        }
        if (linkedBusiness != null)
        {
            CopyNo = linkedBusiness.CopyNo;
        }
        // TP1801Group may be null, which leaves field 6 unchanged. Otherwise CopyNo must index an
        // existing copy, and field 6 is set to the sum of fields 9 and 22 only when that sum is
        // nonzero.
        if (TP1801Group != null && TP1801Group[CopyNo].NCSum(new int[] { 9, 22 }) != decimal.Zero)
        {
            aBusinessClient[6] = TP1801Group[CopyNo].NCSum(new int[] { 9, 22 });
        }
    }

    /// <summary>
    /// Calls CombinationChanges on the spouse's T2125 for each client T2125 index, from last to
    /// first. Without a spouse it does nothing.
    /// </summary>
    public static void CheckT2125(T12011Client T1Client, T12011Client T1Spouse)
    {
        if (T1Spouse == null)
        {
            return;
        }
        for (int i = ((TMultiForm)T1Client.T2125).CopyCount - 1; i >= 0; i--)
        {
            ((TMultiForm)T1Spouse.T2125).CombinationChanges(i);
        }
    }

    /// <summary>
    /// For every copy of the five-year table, sets ChangeMode to Changed and inserts a group at
    /// position 0.
    /// </summary>
    public static void FinishBusinessComparative(TMultiExpanding a5Year)
    {
        for (int i = 0; i < ((TMultiForm)a5Year).CopyCount; i++)
        {
            a5Year[i].ChangeMode = FieldFlags.Changed;
            a5Year[i].InsertGroup(0);
        }
    }

    /// <summary>
    /// Copies the first four rows of last year's comparative table field by field. Each loop is
    /// bounded by the smaller real and byte counts of the two sides, so rows of different sizes
    /// never index past either one. Last year must have at least four rows.
    /// </summary>
    public static void DoBusinessComparative(TExpandingGroup a5Year, IExpandingGroup LastYear5Year, bool LinkedToT5013, params int[] TotalsToOverride)
    {
        a5Year.GroupCount = 4;
        for (int i = 0; i <= 3; i++)
        {
            for (int j = 0; j < MathUtil.IFindMin(a5Year[i].RealCount, LastYear5Year.Group(i).RealCount); j++)
            {
                ((TSingleGroup)a5Year[i]).R[j] = LastYear5Year.Group(i)[j];
            }
            for (int j = 0; j < MathUtil.IFindMin(((TSingleGroup)a5Year[i]).ByteCount, LastYear5Year.Group(i).ByteCount); j++)
            {
                ((TSingleGroup)a5Year[i]).B[j] = LastYear5Year.Group(i).B[j];
            }
            // With a linked T5013, each index in TotalsToOverride is flagged in every row whenever
            // its value is nonzero.
            if (LinkedToT5013)
            {
                for (int k = 0; k <= TotalsToOverride.GetUpperBound(0); k++)
                {
                    OverrideIfNotZero(a5Year[i], TotalsToOverride[k]);
                }
            }
        }
    }

    /// <summary>
    /// Carries T2125 identification into the new year. Field 1 is last year's field 2 plus one,
    /// e.g. 2 gives 3. Byte 1 becomes 1 only when it was 1 and 0 for any other value, and byte 2 is
    /// copied only when byte 4 was 0.
    /// </summary>
    public static void DoT2125_DoT2125Info(T12011Client T1Client, TSingleGroup aT2125, TSingleGroup aT2125Client, TSingleGroup AT2125CEC, TSingleGroup AT2125CECClient, ISingleGroup LastYearT2125, ISingleGroup LastYearT2125Client, ISingleGroup LastYearT2125CEC, ISingleGroup LastYearT2125CECClient)
    {
        aT2125[1] = LastYearT2125[2] + decimal.One;
        if (LastYearT2125.B[1] == 1)
        {
            aT2125.B[1] = 1;
        }
        else
        {
            aT2125.B[1] = 0;
        }
        aT2125.B[4] = LastYearT2125.B[4];
        if (LastYearT2125.B[4] == 0)
        {
            aT2125.B[2] = LastYearT2125.B[2];
        }
        aT2125.S[3] = LastYearT2125.S[3];
        aT2125.S[4] = LastYearT2125.S[4];
        aT2125.S[5] = LastYearT2125.S[5];
        // String 6 gets the same review memo rule as the T5013 NAICS string.
        if (!string.IsNullOrEmpty(LastYearT2125.S[6]))
        {
            aT2125.S[6] = LastYearT2125.S[6];
            aT2125.AppendMemo(OFDType.Comparison, 6, T1Client.ResourceStrings[T12011Main.mstReviewNAICSCode], true);
        }
        aT2125.S[7] = LastYearT2125.S[7];
        aT2125.S[8] = LastYearT2125.S[8];
        // String 9 keeps its override flag when it had one; otherwise string.Format turns a null
        // value into an empty string.
        if ((LastYearT2125.SF[9] & FieldFlags.HasStringOverride) == FieldFlags.HasStringOverride)
        {
            aT2125.AndOrSF(9, (FieldFlags)(-1), FieldFlags.HasStringOverride);
            aT2125.S[9] = LastYearT2125.S[9];
        }
        else
        {
            aT2125.S[9] = string.Format("{0}", LastYearT2125.S[9]);
        }
        aT2125.S[10] = LastYearT2125.S[10];
        aT2125.S[11] = LastYearT2125.S[11];
        aT2125.S[12] = LastYearT2125.S[12];
        aT2125[10] = LastYearT2125[47];
        aT2125[13] = LastYearT2125[19];
        // Client field 10 is the sum of last year's 50 and 51, and field 37 takes last year's 40.
        // The CEC fields take last year's fields 8 and 6.
        aT2125Client[10] = LastYearT2125Client.NCSum(new int[] { 50, 51 });
        aT2125Client[25] = LastYearT2125Client[25];
        aT2125Client[26] = LastYearT2125Client[26];
        aT2125Client[37] = LastYearT2125Client[40];
        AT2125CEC[1] = LastYearT2125CEC[8];
        AT2125CECClient[1] = LastYearT2125CECClient[6];
    }
}
