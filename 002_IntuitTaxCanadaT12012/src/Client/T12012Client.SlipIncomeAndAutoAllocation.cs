/*
 * Computes a return's slip income and, when a spouse return is given, the spouse's too, then
 * builds the automobile summary, the automobile allocation rows and asset transfer totals.
 * CalcSlipIncome runs a fixed chain of slip steps. Each step runs first for the client and then
 * for the spouse with the roles swapped. Two TCounter objects, one per person, are passed by ref
 * from step to step, so totals gathered early feed later writes such as the pension count and the
 * foreign tax credit country lists. The automobile allocation helpers parse row names, link rows
 * to business forms and split automobile amounts by each row's percentage, with the last working
 * row taking the remainder.
 */
using System;
using ProFileTL.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
    {
        /*******************************************************************
         * CalcSlipIncome - Totals the income from Slips Types 3, 4, 5, 5008
         * 626, and 25.
         *******************************************************************/
        public static void CalcSlipIncome(T12012Client T1Client, T12012Client T1Spouse)
        {
            String mPercentOf;
            
            // One counter per person; the spouse counter is created even with no spouse and then
            // only ever cleared, so reading it is harmless.
            TCounter mClientCount = new TCounter();
            TCounter mSpouseCount = new TCounter();
            
            mClientCount.Clear();
            mSpouseCount.Clear();

            // Included here is a Resource strings that will be passed to the subroutines for
            // inserting into the group.  This decreases the amount of times this function needs
            // executed in those subroutines.

            mPercentOf = T1Client.ResourceStrings[T12012Main.mstPercentOf];

            // Step #1: Total up the Type 3s.
            CalcSlipIncome_T3Slips(T1Client, T1Spouse, mPercentOf);
            // The spouse pass swaps the two returns, so each step sees the person being totalled
            // first and the other person second. Steps that take both counters get them in the
            // same swapped order.
            if (T1Spouse != null)
            {
                CalcSlipIncome_T3Slips(T1Spouse, T1Client, mPercentOf);
            }

            // Step #2: Total up the Type 4Slips
            CalcSlipIncome_T4PSSlips(T1Client, ref mClientCount);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T4PSSlips(T1Spouse, ref mSpouseCount);
            }

            // Step #3: Total up the Type 5s.
            CalcSlipIncome_T5Slips(T1Client, T1Spouse, ref mClientCount, ref mSpouseCount, mPercentOf);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T5Slips(T1Spouse, T1Client, ref mSpouseCount, ref mClientCount, mPercentOf);
            }

            // Step #3: Total up the Type 6-26's.
            CalcSlipIncome_T626Slip(T1Client, ref mClientCount);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T626Slip(T1Spouse, ref mSpouseCount);
            }

            // Step #4: Total up the Type 5008' s
            CalcSlipIncome_T5008Slips(T1Client, T1Spouse, ref mClientCount, ref mSpouseCount, mPercentOf);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T5008Slips(T1Spouse, T1Client, ref mSpouseCount, ref mClientCount, mPercentOf);
            }

            // Step #5: Total up the Type 5013's.
            CalcSlipIncome_T5013Slips(T1Client, T1Spouse, mPercentOf);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T5013Slips(T1Spouse, T1Client, mPercentOf);
            }

            // Step #8: Total up the Foreign forms.  Does not include the FTC forms.
            CalcSlipIncome_ForeignSlips(T1Client, T1Spouse, ref mClientCount, mPercentOf);
            if (T1Spouse != null)
            {
                // Yes, T1Spouse is correct.
                CalcSlipIncome_ForeignSlips(T1Spouse, T1Spouse, ref mSpouseCount, mPercentOf);
            }

            // The UCCB step runs only when there is a spouse and takes both returns in one call
            // rather than one call per person.
            if (T1Spouse != null)
            {
                // Step #9: Totals for UCCB Slips
                CalcSlipIncome_UCCBSlip(T1Client, T1Spouse);
            }

            if (T1Spouse != null)
            {
                // Each call pairs one Schedule 4 table with the slip tables whose rows may link
                // into it. Each person's table lists both people's slip tables. The foreign
                // investment list names only the owning person's ForeignTable, and the carrying
                // charges list names only T5008 tables.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table, T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T4PSTable, T1Spouse.T5013Table }, T1Client.Schedule4TaxableDividendsTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table, T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T4PSTable, T1Spouse.T5013Table }, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.T5008Table, T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5008Table, T1Spouse.T5013Table }, T1Client.Schedule4InvestmentIncomeTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T5008Table, T1Spouse.T5008Table }, T1Client.Schedule4CarryingChargesTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.ForeignTable, T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5013Table }, T1Client.Schedule4ForeignInvestmentIncomeTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Spouse.T3Table, T1Spouse.T4PSTable, T1Spouse.T5Table, T1Spouse.T5013Table, T1Client.T3Table, T1Client.T5Table, T1Client.T4PSTable, T1Client.T5013Table }, T1Spouse.Schedule4TaxableDividendsTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Spouse.T3Table, T1Spouse.T4PSTable, T1Spouse.T5Table, T1Spouse.T5013Table, T1Client.T3Table, T1Client.T5Table, T1Client.T4PSTable, T1Client.T5013Table }, T1Spouse.Schedule4TaxableDividendsOtherThanEligibleTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5013Table, T1Spouse.T5008Table, T1Client.T3Table, T1Client.T5Table, T1Client.T5008Table, T1Client.T5013Table }, T1Spouse.Schedule4InvestmentIncomeTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Spouse.T5008Table, T1Client.T5008Table }, T1Spouse.Schedule4CarryingChargesTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5013Table, T1Spouse.ForeignTable, T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table }, T1Spouse.Schedule4ForeignInvestmentIncomeTable);
            }
            else
            {
                // With no spouse, the same five client tables are handled with only the client's
                // slip tables listed.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table }, T1Client.Schedule4TaxableDividendsTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table }, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.T5008Table }, T1Client.Schedule4InvestmentIncomeTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T5008Table }, T1Client.Schedule4CarryingChargesTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.ForeignTable }, T1Client.Schedule4ForeignInvestmentIncomeTable);
            }

            // The pension count is copied out only after every slip step that takes a counter has
            // run, so moving this line earlier would drop counts added by those steps.
            T1Client.T1OtherIncome[29] = mClientCount.PensionIncome;
            if (T1Spouse != null)
            {
                T1Spouse.T1OtherIncome[29] = mSpouseCount.PensionIncome;
            }

            // Step #12 and #13: Totals up capital gains from T5/T3, caluclates inclusion rate, and calculates the CapGain line 

            CalcSlipIncome_CapGainsSlips(T1Client, T1Spouse, ref mClientCount, ref mSpouseCount);
            if (T1Spouse != null)
            {
                CalcSlipIncome_CapGainsSlips(T1Spouse, T1Client, ref mSpouseCount, ref mClientCount);
            }

            // Moved for v11 - [4609] - need to determine which is Long or Short before calculating
            // Taxable Capital Gains
            CapGainLengths(T1Client, T1Spouse);
            if (T1Spouse != null)
            {
                CapGainLengths(T1Spouse, T1Client);
            }

            // Step #17 and #18: Calculates the Schedule 3
            CalcCapitalGains(T1Client);
            if (T1Spouse != null)
            {
                CalcCapitalGains(T1Spouse);
            }

            // Step 20 and 21: Fills in RC310.
            CalcRC310(T1Client);
            if (T1Spouse != null)
            {
                CalcRC310(T1Spouse);
            }

            // RC359 also reads and updates the counter, so it must stay after the capital gains
            // steps.
            CalcRC359(T1Client, ref mClientCount);
            if (T1Spouse != null)
            {
                CalcRC359(T1Spouse, ref mSpouseCount);
            }

            // The carry-forward figure takes Schedule 3, RC310 and the net capital losses as
            // inputs, so it has to follow CalcCapitalGains and CalcRC310 for the same person.
            CalcT1ANetCapitalLossAvailableForCarryForward(T1Client.T1A, T1Client.Schedule3, T1Client.RC310, T1Client.T1NetCapitalLosses);
            if (T1Spouse != null)
            {
                CalcT1ANetCapitalLossAvailableForCarryForward(T1Spouse.T1A, T1Spouse.Schedule3, T1Spouse.RC310, T1Spouse.T1NetCapitalLosses);
            }

            // Step 21: Calculate the Net Taxable Capital Gains (RC66)
            CalcTaxableCapitalGains(T1Client);
            if (T1Spouse != null)
            {
                CalcTaxableCapitalGains(T1Spouse);
            }

            // No OP Alias required for Capital Gains from Mortgage. EF and OP will populate
            // line 14687 field Capital Gains from Mortgage

            CapitalGainsFromMortgageEFILE(T1Client, T1Spouse);
            if (T1Spouse != null)
            {
                CapitalGainsFromMortgageEFILE(T1Spouse, T1Client);
            }

            // Step #23: Total up the Foreign Tax from the Foreign table (2008 +).
            CalcSlipIncome_T3FTCSlips(T1Client, T1Spouse, ref mClientCount, ref mSpouseCount);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T3FTCSlips(T1Spouse, T1Client, ref mSpouseCount, ref mClientCount);
            }

            // The three FTC steps feed each person's counter before its CountryList is read below.
            CalcSlipIncome_T4PSFTCSlips(T1Client, ref mClientCount);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T4PSFTCSlips(T1Spouse, ref mSpouseCount);
            }

            CalcSlipIncome_T5013FTCSlips(T1Client, T1Spouse, ref mClientCount);
            if (T1Spouse != null)
            {
                CalcSlipIncome_T5013FTCSlips(T1Spouse, T1Client, ref mSpouseCount);
            }

            // Each person's FTC schedules are built from that person's country list, gathered by
            // the foreign tax steps above; running this earlier would see a partial list.
            CalcSlipIncome_BuildFTCSchedules(T1Client, mClientCount.CountryList);
            if (T1Spouse != null)
            {
                CalcSlipIncome_BuildFTCSchedules(T1Spouse, mSpouseCount.CountryList);
            }

            return;
        }

        /// <summary>
        /// Only copy 0 of T777AutoSummary is filled: it gets four rows, one per automobile copy 0
        /// to 3. Every later summary copy is emptied, and B[0] on its total is set to 1 only for
        /// copy 0. With zero automobile copies the loop does not run and nothing is touched.
        /// </summary>
        public static void CalcAutomobileSummary(T12012Client T1Client)
        {
            TExpandingGroup mGroup;
            TSingleGroup mLink;
            TSingleGroup mTotal;
            TSingleGroup mAuto;
            TExpandingGroup mCCA;

            for (int LoopIter2 = 0; LoopIter2 < T1Client.T777Auto.CopyCount; LoopIter2++)
            {
                mGroup = T1Client.T777AutoSummary[LoopIter2];
                mTotal = T1Client.T777AutoSummaryTotal[LoopIter2];

                mTotal.B[0] = Convert.ToByte(LoopIter2 == 0);

                if (LoopIter2 == 0)
                {
                    mGroup.GroupCount = 4;

                    // This is used to go up to 3 copies of Electic, Hydrogen, however we already have a summary form.
                    for (int LoopIter1 = 0; LoopIter1 <= 3; LoopIter1++)
                    {
                        // Row n stands for automobile copy n. Copies past the fourth never get a
                        // row, and rows with no matching copy are zeroed below.
                        mLink = mGroup[LoopIter1];

                        // Check to make sure outside bounds of the copycount
                        if (LoopIter1 < T1Client.T777Auto.CopyCount)
                        {
                            mAuto = T1Client.T777Auto[LoopIter1];
                            // A CCA link is made only when that copy's CCA table has at least one
                            // row, and then only to its first row.
                            if (T1Client.T777AutoCCA[LoopIter1].GroupCount > 0)
                            {
                                mCCA = T1Client.T777AutoCCA[LoopIter1];
                            }
                            else
                            {
                                mCCA = null;
                            }
                        }
                        else
                        {
                            mAuto = null;
                            mCCA = null;
                        }

                        if (mAuto != null)
                        {
                            mLink.AddLink(mAuto);
                            if (mCCA != null)
                            {
                                mLink.AddLink(mCCA[0]);
                            }

                            mLink[0] = mAuto[49]; // Fair Market Value 
                            mLink[1] = mAuto[78]; // Capital Cost 
                            mLink[2] = mAuto[57]; // Leased Portion 
                            mLink[3] = mAuto[61];
                        }
                        else
                        {
                            // For an empty row, field 3 is the sum of fields 0 to 2, which is zero
                            // here.
                            mLink[0] = 0;
                            mLink[1] = 0;
                            mLink[2] = 0;
                            mLink[3] = mLink.Sum(0, 2);
                        }
                    }

                    for (int LoopIter1 = 0; LoopIter1 <= 3; LoopIter1++)
                    {
                        // Total column n is the sum of column n over the four rows.
                        mTotal[LoopIter1] = mGroup.SumSlips(LoopIter1);
                    }
                }
                else
                {
                    mGroup.GroupCount = 0;
                }
            }

            return;
        }
        /// <summary>
        /// Returns the copy number embedded in an allocation name, or 0 if none can be read. The
        /// ':' form is tried before the '#' form, and any text that DelphiStrToIntDef cannot parse
        /// yields 0.
        /// </summary>
        public static int CalcBusinessAuto_CreateAutoAllocationTable_GetFormNumber(String FormName, String AllocationName)
        {
            int Result;
            string mString;

            int AutoFlagPosB = AllocationName.IndexOf(':');
            int AutoFlagPosA = AllocationName.IndexOf('#');

            if (AutoFlagPosB >= 0)
            {
                // Takes the text after the form name and its separator, then keeps it only up to
                // the next ':'. For a name shaped like the one in the comment, the number between
                // the first and second colons is returned.
                mString = StrUtil.DelphiSubstring(AllocationName,(FormName.Length + 1), AutoFlagPosB + 1);  // 'Automobile:1:4527'
                mString = mString.Substring(0, mString.IndexOf(':'));
                Result = StrUtil.DelphiStrToIntDef(mString, 0);
            }
            else if (AutoFlagPosA >= 0)
            {
                // Everything after the '#' is parsed, so a name like the one in the comment gives
                // 3.
                mString = StrUtil.DelphiSubstring(AllocationName, AutoFlagPosA + 1, AllocationName.Length); // 'Automobile#3'
                Result = StrUtil.DelphiStrToIntDef(mString, 0);
            }
            else
            {
                Result = 0;
            }

            return Result;
        }
        /// <summary>
        /// Writes the found link, or null, into BusinessLink; callers rely on this overwrite to
        /// learn which form matched.
        /// </summary>
        public static bool CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TSingleGroup BusinessLink, TSingleGroup AllocationItem, TMultiSingle BusinessGroup)
        {
            BusinessLink = AllocationItem.FindLinkSingle(BusinessGroup);
            return (BusinessLink != null);
        }
        /// <summary>
        /// Fills the description and ownership fields of one allocation row from the business form
        /// copy it is linked to.
        /// </summary>
        public static void CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T12012Client T1Client, TSingleGroup businessLink, ref TSingleGroup AllocationItem, TMultiExpanding OwnersGroug, int AFormID, String FormName)
        {
            string mString = T1Client.GetTitleFromID(ProFileTL.Misc.TTitleVariation.dvRequired, AFormID, businessLink.CopyNo, 0, (int )T1Client.LanguageID);

            string mString2 = string.IsNullOrEmpty(FormName) ? "" : string.Format(":{0}", FormName);

            // The description is the form title cut at its first ':', followed by ":" and FormName
            // when FormName is not empty, then trimmed.
            AllocationItem.S[0] = string.Format("{0}{1}", StrUtil.DelphiSubstring(mString, 0, mString.IndexOf(':')), mString2).Trim();

            // Field 5 comes from the first row of the owners table for the linked copy; with no
            // owner rows it is 0.
            if (OwnersGroug[(int)businessLink.CopyNo].GroupCount > 0)
            {
                AllocationItem[5] = OwnersGroug[(int)businessLink.CopyNo][0].PeekR(0);
            }
            else
            {
                AllocationItem[5] = 0;
            }

            // B[0] is 1 only when field 5 is exactly 100.
            AllocationItem.B[0] = Convert.ToByte(AllocationItem[5] == 100);
            return;
        }
        /// <summary>
        /// Links orphan allocation rows to business forms, refreshes the linked ones, and deletes
        /// orphans that name a form copy they cannot be linked to.
        /// </summary>
        public static void CalcBusinessAuto_CreateAutoAllocationTable(T12012Client T1Client, TExpandingGroup AutoAllocation, TSingleGroup aAuto)
        {
            TSingleGroup mTL;
            TSingleGroup TempLink = null;

            // Walks backwards so DeleteGroup(i) only shifts rows that have already been visited.
            for (int i = (AutoAllocation.GroupCount - 1); i >= 0; i--)
            {
                mTL = AutoAllocation[i];
                int LformID;
                string LformName;
                bool MarkForDeletion = false;

                if (mTL.LinkCount == 0)
                {
                    // Only rows named "Form#n" are candidates for re-linking; the part before '#'
                    // is the form name and n is the copy number.
                    if (mTL.PeekS(0).IndexOf('#') >= 0)
                    {
                        LformName = StrUtil.DelphiSubstring(mTL.PeekS(0), 0, mTL.PeekS(0).IndexOf('#'));
                        LformID = CalcBusinessAuto_CreateAutoAllocationTable_GetFormNumber(LformName, mTL.PeekS(0));
                    }
                    else
                    {
                        LformName = "";
                        LformID = 0;
                    }

                    // A number of 0, from a missing or unreadable suffix, leaves the row unlinked
                    // but not marked, so it is kept.
                    if (LformID > 0)
                    {
                        // Form names compare case-insensitively. Copy n maps to index n-1 and must
                        // be within CopyCount. A copy that already links into this table is not
                        // linked again, and the row is then deleted. The name "T1163-T1273" is
                        // matched against the T1164 table.
                        if (LformName.ToLower().CompareTo("T2125".ToLower()) == 0
                            && LformID <= T1Client.T2125.CopyCount
                            && T1Client.T2125[LformID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T2125[LformID - 1].AddLink(mTL);
                        }
                        else if (LformName.ToLower().CompareTo("T2121".ToLower()) == 0
                            && LformID <= T1Client.T2121.CopyCount
                            && T1Client.T2121[LformID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T2121[LformID - 1].AddLink(mTL);
                        }
                        else if (LformName.ToLower().CompareTo("T2042".ToLower()) == 0
                            && LformID <= T1Client.T2042.CopyCount
                            && T1Client.T2042[LformID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T2042[LformID - 1].AddLink(mTL);
                        }
                        else if (LformName.ToLower().CompareTo("T1163-T1273".ToLower()) == 0
                            && LformID <= T1Client.T1164.CopyCount
                            && T1Client.T1164[LformID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T1164[LformID - 1].AddLink(mTL);
                        }
                        else if (LformName.ToLower().CompareTo("T776".ToLower()) == 0
                            && LformID <= T1Client.T776.CopyCount
                            && T1Client.T776[LformID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T776[LformID - 1].AddLink(mTL);
                        }
                        else
                        {
                            MarkForDeletion = true;
                        }
                    }
                }

                if (mTL.LinkCount > 0)
                {
                    if (!string.IsNullOrEmpty(mTL.PeekS(0)))
                    {
                        // Field 0 gets AndOrSF with an all-bits mask and the Optional flag, but
                        // only when its text is not empty.
                        mTL.AndOrSF(0, ~default(ProFileTL.Field.FieldFlags), ProFileTL.Field.FieldFlags.Optional);
                    }

                    // The forms are tried in a fixed order: T2125, T2121, T2042, T1164, T776; the
                    // first linked form wins. T1164 takes its name from S[1], the others from
                    // S[3], and T776 from the first income row.
                    if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TempLink, mTL, T1Client.T2125))
                    {
                        CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, TempLink, ref mTL, T1Client.T2125Owners, T12012Main.fm2012T2125, T1Client.T2125[(int)TempLink.CopyNo].S[3]);
                    }
                    else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TempLink, mTL, T1Client.T2121))
                    {
                        CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, TempLink, ref mTL, T1Client.T2121Owners, T12012Main.fm2012T2121, T1Client.T2121[(int)TempLink.CopyNo].S[3]);
                    }
                    else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TempLink, mTL, T1Client.T2042))
                    {
                        CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, TempLink, ref mTL, T1Client.T2042Owners, T12012Main.fm2012T2042, T1Client.T2042[(int)TempLink.CopyNo].S[3]);
                    }
                    else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TempLink, mTL, T1Client.T1164))
                    {
                        CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, TempLink, ref mTL, T1Client.T1164Owners, T12012Main.fm2012T1164, T1Client.T1164[(int)TempLink.CopyNo].S[1]);
                    }
                    else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TempLink, mTL, T1Client.T776))
                    {
                        string BuildingName;
                        if (T1Client.T776IncomeTable[(int)TempLink.CopyNo].GroupCount >0)
                        {
                            BuildingName = T1Client.T776IncomeTable[(int)TempLink.CopyNo][0].S[0];
                        }
                        else
                        {
                            BuildingName = "";
                        }

                        CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, TempLink, ref mTL, T1Client.T776Owners, T12012Main.fm2012T776, BuildingName);
                    }

                    // Every CheckLink call overwrites TempLink, so if none of the five forms is
                    // linked it is null after the T776 check, and fields 3 and 4 are left
                    // unchanged.
                    if (TempLink != null)
                    {
                        mTL[3] = TempLink.PeekR(1);
                        mTL[4] = TempLink.PeekR(2);
                    }
                }
                else if (MarkForDeletion)
                {
                    AutoAllocation.DeleteGroup(i);
                }
            }
            return;
        }
        /// <summary>
        /// Splits the automobile amounts and CCA amounts across the allocation rows by each row's
        /// percentage in field 0. Rows with a percentage of zero or less are zeroed. aAuto and
        /// aAutoCCA must both be non-null whenever any row has a positive percentage.
        /// </summary>
        public static void CalcBusinessAuto_FinishAutoAllocationTable(TExpandingGroup AutoAllocation, TSingleGroup aAuto, TSingleGroup aAutoCCA)
        {
            TSingleGroup mTemp;
            int iCount = 0;
            int iIntLoopIter1, WorkingGroupCount;

            WorkingGroupCount = 0;

            // Counts the rows with a positive percentage, so the loop below can tell when it
            // reaches the last of them.
            for (iIntLoopIter1 = 0; iIntLoopIter1 < AutoAllocation.GroupCount; iIntLoopIter1++)
            {
                if (((TSingleGroup)AutoAllocation[iIntLoopIter1]).R[0] > 0)
                {
                    WorkingGroupCount++;
                }
            }

            decimal fs0 = 0;
            decimal f6 = 0;
            decimal f9 = 0;
            decimal f7_9 = 0;
            decimal f8_9 = 0;

            for (iIntLoopIter1 = 0; iIntLoopIter1 < AutoAllocation.GroupCount; iIntLoopIter1++)
            {
                mTemp = AutoAllocation[iIntLoopIter1];

                if (((TSingleGroup)AutoAllocation[iIntLoopIter1]).R[0] > 0)
                {
                    // The last working row gets the total minus what earlier rows received,
                    // whatever its own percentage, so rounding never leaves a gap. For example,
                    // with 1000 and rows of 33% and 67%, the first gets 330 and the last gets 1000
                    // - 330 = 670. A single working row gets the full amount.
                    if (WorkingGroupCount == 1)
                    {
                        mTemp[1] = aAuto[0] - fs0;
                        mTemp[2] = aAuto[53] - f6;
                        mTemp[6] = aAutoCCA[20] - f9;
                        mTemp[7] = aAutoCCA[11] - f7_9;
                        mTemp[8] = aAutoCCA[21] - f8_9;
                    }
                    else
                    {
                        // Field 1 goes through Convert.ToInt64 and so holds a whole number; fields
                        // 2 and 6 to 8 go through CDollar.
                        mTemp[1] = Convert.ToInt64(MathUtil.CMulDiv(aAuto[0], mTemp[0], 100));
                        fs0 = fs0 + mTemp[1];
                        mTemp[2] = MathUtil.CDollar(MathUtil.CMulDiv(aAuto[53], mTemp[0], 100));
                        f6 = f6 + mTemp[2];
                        mTemp[6] = MathUtil.CDollar(MathUtil.CMulDiv(aAutoCCA[20], mTemp[0], 100));
                        f9 = f9 + mTemp[6];
                        mTemp[7] = MathUtil.CDollar(MathUtil.CMulDiv(aAutoCCA[11], mTemp[0], 100));
                        f7_9 = f7_9 + mTemp.R[7];
                        mTemp[8] = MathUtil.CDollar(MathUtil.CMulDiv(aAutoCCA[21], mTemp[0], 100));
                        f8_9 = f8_9 + mTemp.R[8];
                    }

                    // Counting down after each working row makes the count reach 1 exactly at the
                    // last row with a positive percentage.
                    WorkingGroupCount--;
                }
                else
                {
                    mTemp[1] = 0;
                    mTemp[2] = 0;
                    mTemp[6] = 0;
                    mTemp[7] = 0;
                    mTemp[8] = 0;
                }
            }
            return;
        }
        /// <summary>
        /// Writes three preparer lines into S1/S2 at Index, Index+1 and Index+2: name with firm,
        /// street address, then city with province and postal code.
        /// </summary>
        public static void CalcBusiness_CalcPreparerAddress(T12012Client T1Client, TSingleGroup S1, TSingleGroup S2, int Index)
        {
            StructUtil.Spouse2Strings(S1, S2, Index, StrUtil.StrNormalize(T1Client.PreparerName + " " + T1Client.PreparerFirm), 0);
            StructUtil.Spouse2Strings(S1, S2, Index + 1, T1Client.PreparerAddress, 0);
            StructUtil.Spouse2Strings(S1, S2, Index + 2, StrUtil.StrNormalize(T1Client.PreparerCity + ", " + T1Client.PreparerProvince + " " + T1Client.PreparerPostalCode), 0);
            return;
        }
        /// <summary>
        /// Clears AssetTransfers and then adds up every asset whose linked class row has the given
        /// SlipNo. Returns true if at least one asset matched. Field pairs for the T1 side and the
        /// TP1 side sit 20 apart: 5/25, 8/28, 14/34 and 16/36.
        /// </summary>
        public static bool CalcBusiness_AssetTransfer(Intuit.Tax.ProfileSupport.Province.T1Province AProvince, TExpandingGroup AssetGroup, TExpandingGroup ClassGroup, int SlipNo,Decimal Class10Point1MinimumValue, ref AssetTransferRecord AssetTransfers)
        {
            bool Result = false;

            int c, d;
            TSingleGroup T1, T2;

            bool FirstInstance = true;
            
            AssetTransfers.Clear();

            d = AssetGroup.GroupCount - 1;
            for (c =0; c<=d;c++)
            {
                T1 = AssetGroup[c];
                // Assets with no link into ClassGroup, or linked to a different slip, are skipped.
                T2 = T1.FindLinkSingle(ClassGroup);

                if (T2 != null && T2.SlipNo == SlipNo)
                {
                    Result = true;

                    // The class numbers come only from the first matching asset; later assets do
                    // not change them.
                    if (FirstInstance)
                    {
                        AssetTransfers.T1Class = T1[5];
                        AssetTransfers.TP1Class = T1[25];
                        FirstInstance = false;
                    }

                    decimal LNormalAdditions, LExemptAdditions;

                    // The class 10.1 test reads the class kept from the first matching asset, not
                    // this asset's own field 5.
                    if (AssetTransfers.T1Class == 10.1M && (T1[8] > 0 || T1[28] > 0))
                    {
                        // For province codes up to 12 and code 17, both sides use the minimum
                        // value grossed up by the combined tax rate. For example, 30000 at a 13
                        // rate gives 33900.
                        if ((int)AProvince <= 12 || (int)AProvince == 17)
                        {
                            decimal GSTRate = GetGSTRate(AProvince, (TDateTime)T1[17]);
                            decimal PSTRate = GetPSTRate(AProvince, (TDateTime)T1[17]);
                            decimal TaxRate = GetCombinedTaxRate(AProvince, GSTRate, PSTRate);

                            LExemptAdditions = MathUtil.CDollar(Class10Point1MinimumValue * (1 + (TaxRate / 100)));
                            LNormalAdditions = MathUtil.CDollar(Class10Point1MinimumValue * (1 + (TaxRate / 100)));
                        }
                        else
                        {
                            // For other province codes, each side's amount is built with CSDDollar
                            // from the minimum times that side's addition and the addition itself.
                            LNormalAdditions = MathUtil.CSDDollar(Class10Point1MinimumValue * T1[8], T1[8]);
                            LExemptAdditions = MathUtil.CSDDollar(Class10Point1MinimumValue * T1[28], T1[28]);
                        }

                        // Both amounts are then reduced by the percentage in field 1. Continuing
                        // the example, with field 1 at 20: 33900 * 80 / 100 = 27120.
                        LNormalAdditions = (LNormalAdditions * (100 - T1[1]) / 100);
                        LExemptAdditions = (LExemptAdditions * (100 - T1[1]) / 100);
                    }
                    else
                    {
                        LNormalAdditions = T1[8];
                        LExemptAdditions = T1[28];
                    }
                        

                    // The T1-side amount goes to exempt or normal additions by flag B[1], and the
                    // TP1-side amount by flag B[6].
                    if (T1.B[1] == 1)
                    {
                        AssetTransfers.T1ExemptAdditions = AssetTransfers.T1ExemptAdditions + LNormalAdditions;
                    }
                    else
                    {
                        AssetTransfers.T1NormalAdditions = AssetTransfers.T1NormalAdditions + LNormalAdditions;
                    }

                    if (T1.B[6] == 1)
                    {
                        AssetTransfers.TP1ExemptAdditions = AssetTransfers.TP1ExemptAdditions + LExemptAdditions;
                    }
                    else
                    {
                        AssetTransfers.TP1NormalAdditions = AssetTransfers.TP1NormalAdditions + LExemptAdditions;
                    }

                    AssetTransfers.T1Dispositions = AssetTransfers.T1Dispositions + T1[16];
                    AssetTransfers.TP1Dispositions = AssetTransfers.TP1Dispositions + T1[36];

                    // Capital cost uses the addition fields 8/28 when field 8 is positive, and
                    // otherwise falls back to fields 14/34.
                    if (T1[8] > 0)
                    {
                        AssetTransfers.T1CapitalCost = AssetTransfers.T1CapitalCost + T1[8];
                        AssetTransfers.TP1CapitalCost = AssetTransfers.TP1CapitalCost + T1[28];
                    }
                    else
                    {
                        AssetTransfers.T1CapitalCost = AssetTransfers.T1CapitalCost + T1[14];
                        AssetTransfers.TP1CapitalCost = AssetTransfers.TP1CapitalCost + T1[34];
                    }

                    // For classes 13 and 14 the acquisition date prefers field 18 over 17. Each
                    // later matching asset of these classes overwrites the date.
                    if (T1[5] == 13.0M  || T1[5] == 14.0M)
                    {
                        if (T1[18] != 0)
                        {
                            AssetTransfers.DateAcquired = T1[18];
                        }
                        else
                        {
                            AssetTransfers.DateAcquired = T1[17];
                        }
                    }

                    // A class 10.1 asset with no date in field 17 but a positive field 6 raises an
                    // incomplete-date audit on field 17.
                    if (T1[5] == 10.1M && T1[17] == 0 && T1[6] > 0)
                    {
                        T1.Client.AddAudit2(T12012Main.adIncompleteClass101DateofAcquisition, T1, default(ProFileTL.OFDType), 17);
                    }
                }
            }
            return Result;
        }
    }
}
