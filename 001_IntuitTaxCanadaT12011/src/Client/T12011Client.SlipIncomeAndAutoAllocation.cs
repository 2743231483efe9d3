/*
 * Computes slip-based income and the related auto, preparer and asset figures for a client return
 * and an optional spouse return. CalcSlipIncome runs a fixed sequence of slip routines, each first
 * for the client and then again for the spouse with the two returns swapped. Two TCounter
 * accumulators are passed by ref through that chain, and their PensionIncome and CountryList are
 * read only after the routines that receive them have run. The auto-allocation helpers parse names
 * such as "T2125#2" to link allocation rows to business form copies, fill in each row's owner
 * share, and split the auto totals so the last row absorbs any rounding.
 * CalcBusiness_AssetTransfer totals the additions, dispositions and capital cost of the assets
 * linked to one class slip.
 */
using System;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch,
        IGPClientTP1XMLBuilder
    {
        /// <remarks>  
        /// This subroutine calculates taxable slip income for area P
        /// </remarks> 
        public static void CalcSlipIncome(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Looked up once from the client's resource strings and handed to every slip routine
            // that takes a name argument, so the spouse calls reuse the client's wording.
            string aPtcOfName;
            // Client and Spouse collect running totals across the routines below. Each routine
            // gets them by ref, so additions from one routine are kept for the next. When the
            // spouse is the primary argument, the counters are passed in swapped order.
            TCounter Client = new TCounter();
            TCounter Spouse = new TCounter();
            Client.Clear();
            Spouse.Clear();

            // The same string serves both the client and the spouse passes.
            aPtcOfName = T1Client.ResourceStrings[T12011Main.mstPercentOf];

            //  T3s
            CalcSlipIncome_T3Slips(T1Client, T1Spouse, aPtcOfName);
            // When a spouse exists, each slip routine runs a second time with the two returns
            // swapped, so the spouse is processed as the primary return. With no spouse, only the
            // client pass runs.
            if (T1Spouse != null)
                CalcSlipIncome_T3Slips(T1Spouse, T1Client, aPtcOfName);

            //  T4PSs
            CalcSlipIncome_T4PSSlips(T1Client, ref Client);
            // T4PS processing takes only its own return and counter and is never given the other
            // spouse.
            if (T1Spouse != null)
                CalcSlipIncome_T4PSSlips(T1Spouse, ref Spouse);

            //  T5s
            CalcSlipIncome_T5Slips(T1Client, T1Spouse, ref Client, ref Spouse, aPtcOfName);

            // The counters are swapped along with the returns, so totals for the primary person of
            // this call go into Spouse and totals for the other person go into Client.
            if (T1Spouse != null)
                CalcSlipIncome_T5Slips(T1Spouse, T1Client, ref Spouse, ref Client, aPtcOfName);

            // T626
            CalcSlipIncome_T626Slip(T1Client, ref Client);
            // T626 processing, like T4PS, needs only the person's own return and counter.
            if (T1Spouse != null)
                CalcSlipIncome_T626Slip(T1Spouse, ref Spouse);

            // T5008s
            CalcSlipIncome_T5008Slips(T1Client, T1Spouse, ref Client, ref Spouse, aPtcOfName);
            // Mirrors the client T5008 call, with the returns and counters swapped.
            if (T1Spouse != null)
                CalcSlipIncome_T5008Slips(T1Spouse, T1Client, ref Spouse, ref Client, aPtcOfName);

            // T5013s
            CalcSlipIncome_T5013Slips(T1Client, T1Spouse, aPtcOfName);
            // T5013 processing, like T3, uses no counter.
            if (T1Spouse != null)
                CalcSlipIncome_T5013Slips(T1Spouse, T1Client, aPtcOfName);

            // NR4
            CalcSlipIncome_ForeignSlips(T1Client, T1Spouse, ref Client, aPtcOfName);
            // The foreign-slip routine receives only the primary person's counter, so the spouse
            // pass adds to Spouse alone.
            if (T1Spouse != null)
                CalcSlipIncome_ForeignSlips(T1Spouse, T1Client, ref Spouse, aPtcOfName);

            // Unlike the other slip routines, this one is called once, and only when a spouse
            // exists; it is not mirrored.
            if (T1Spouse != null)
                CalcSlipIncome_UCCBSlip(T1Client, T1Spouse);

            // Runs only after every slip routine above has finished for both people. With a
            // spouse, each Schedule 4 table is checked against source lists that include the other
            // person's slip tables as well, eight tables for the dividend and investment lists.
            // Without a spouse, the lists hold only the client's tables.
            if (T1Spouse != null)
            {
                // i) RemoveDualTablesUnlinked from Schedule4TaxableDividendsTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table,
                        T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T4PSTable, T1Spouse.T5013Table
                    }, T1Client.Schedule4TaxableDividendsTable);
                // ii) RemoveDualTablesUnlinked from Schedule4TaxableDividendsOtherThanEligibleTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table,
                        T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T4PSTable, T1Spouse.T5013Table
                    }, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                // iii) RemoveDualTablesUnlinked from Schedule4InvestmentIncomeTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.T5008Table,
                        T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5008Table, T1Spouse.T5013Table
                    }, T1Client.Schedule4InvestmentIncomeTable);
                // iv) RemoveDualTablesUnlinked(T5008 only) from Schedule4CarryingChargesTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] { T1Client.T5008Table, T1Spouse.T5008Table }, T1Client.Schedule4CarryingChargesTable);
                // v) RemoveDualTablesUnlinked from Schedule4ForeignInvestmentIncomeTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.ForeignTable,
                        T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5013Table
                    }, T1Client.Schedule4ForeignInvestmentIncomeTable);

                // the same for the spouse's schedule 4 tables
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Spouse.T3Table, T1Spouse.T4PSTable, T1Spouse.T5Table, T1Spouse.T5013Table,
                        T1Client.T3Table, T1Client.T5Table, T1Client.T4PSTable, T1Client.T5013Table
                    }, T1Spouse.Schedule4TaxableDividendsTable);
                // The spouse's lists mirror the client's, with the spouse's tables placed first.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Spouse.T3Table, T1Spouse.T4PSTable, T1Spouse.T5Table, T1Spouse.T5013Table,
                        T1Client.T3Table, T1Client.T5Table, T1Client.T4PSTable, T1Client.T5013Table
                    }, T1Spouse.Schedule4TaxableDividendsOtherThanEligibleTable);
                // Investment income is checked against the T5008 tables, not the T4PS tables,
                // matching the client's list.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5013Table, T1Spouse.T5008Table,
                        T1Client.T3Table, T1Client.T5Table, T1Client.T5008Table, T1Client.T5013Table
                    }, T1Spouse.Schedule4InvestmentIncomeTable);
                // Carrying charges are checked against the two T5008 tables only.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] { T1Spouse.T5008Table, T1Client.T5008Table }, T1Spouse.Schedule4CarryingChargesTable);
                // Only the spouse's own ForeignTable appears here, just as the client's foreign
                // list includes only the client's ForeignTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Spouse.T3Table, T1Spouse.T5Table, T1Spouse.T5013Table, T1Spouse.ForeignTable,
                        T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table
                    }, T1Spouse.Schedule4ForeignInvestmentIncomeTable);
            }
            else
            {
                // i) RemoveDualTablesUnlinked from Schedule4TaxableDividendsTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table
                    }, T1Client.Schedule4TaxableDividendsTable);
                // ii) RemoveDualTablesUnlinked from Schedule4TaxableDividendsOtherThanEligibleTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T4PSTable, T1Client.T5Table, T1Client.T5013Table
                    }, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
                // iii) RemoveDualTablesUnlinked from Schedule4InvestmentIncomeTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] {
                        T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.T5008Table
                    }, T1Client.Schedule4InvestmentIncomeTable);
                // iv) RemoveDualTablesUnlinked(T5008 only) from Schedule4CarryingChargesTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { T1Client.T5008Table },
                    T1Client.Schedule4CarryingChargesTable);
                // v) RemoveDualTablesUnlinked from Schedule4ForeignInvestmentIncomeTable.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u,
                    new TExpandingGroup[] { T1Client.T3Table, T1Client.T5Table, T1Client.T5013Table, T1Client.ForeignTable },
                    T1Client.Schedule4ForeignInvestmentIncomeTable);
            }
            // copy pension sided stuff to P
            T1Client.T1OtherIncome[29] = Client.PensionIncome;

            // Spouse.PensionIncome holds what the spouse-primary calls above added to the Spouse
            // counter. This copy must stay after all of those calls, or the spouse's figure would
            // be incomplete.
            if (T1Spouse != null)
                T1Spouse.T1OtherIncome[29] = Spouse.PensionIncome;

            // Capital Gains Slips
            CalcSlipIncome_CapGainsSlips(T1Client, T1Spouse, ref Client, ref Spouse);

            // The counters are again swapped to follow the spouse-primary order.
            if (T1Spouse != null)
                CalcSlipIncome_CapGainsSlips(T1Spouse, T1Client, ref Spouse, ref Client);

            // caculate lenghts of the capital gains and losses
            CapGainLengths(T1Client, T1Spouse);

            // The lengths step receives both returns and is mirrored in the same way.
            if (T1Spouse != null)
                CapGainLengths(T1Spouse, T1Client);


            // capital gains calcs
            CalcCapitalGains(T1Client);

            // Capital gains are calculated per person with no access to the other return. The step
            // comes after the slip and length steps in this sequence.
            if (T1Spouse != null)
                CalcCapitalGains(T1Spouse);

            // RC310
            CalcRC310(T1Client);

            // RC310 runs after that person's capital gains step, and before the carry-forward
            // calculation that receives the RC310 group.
            if (T1Spouse != null)
                CalcRC310(T1Spouse);


            // Receives only the person's own T1A, Schedule 3, RC310 and net capital loss groups.
            CalcT1ANetCapitalLossAvailableForCarryForward(T1Client.T1A, T1Client.Schedule3, T1Client.RC310,
                T1Client.T1NetCapitalLosses);
            if (T1Spouse != null)
                CalcT1ANetCapitalLossAvailableForCarryForward(T1Spouse.T1A, T1Spouse.Schedule3, T1Spouse.RC310,
                    T1Spouse.T1NetCapitalLosses);


            // Taxable Cap gains
            CalcTaxableCapitalGains(T1Client);

            // Taxable capital gains follow the carry-forward step for each person.
            if (T1Spouse != null)
                CalcTaxableCapitalGains(T1Spouse);


            // must be done after both client and spouse's totals are finished
            // capital gains from mortgage
            CapitalGainsFromMortgageEFILE(T1Client, T1Spouse);

            // The client call receives the spouse as its second argument, and the spouse call then
            // receives the client.
            if (T1Spouse != null)
                CapitalGainsFromMortgageEFILE(T1Spouse, T1Client);

            // foreign tax credit slips
            CalcSlipIncome_T3FTCSlips(T1Client, T1Spouse, ref Client, ref Spouse);

            // The T3 foreign tax credit pass takes both returns and both counters, in swapped
            // order for the spouse.
            if (T1Spouse != null)
                CalcSlipIncome_T3FTCSlips(T1Spouse, T1Client, ref Spouse, ref Client);

            // The T4PS foreign tax credit pass uses only the person's own return and counter.
            CalcSlipIncome_T4PSFTCSlips(T1Client, ref Client);

            if (T1Spouse != null)
                CalcSlipIncome_T4PSFTCSlips(T1Spouse, ref Spouse);

            // The T5013 foreign tax credit pass receives the other return but only the primary
            // person's counter.
            CalcSlipIncome_T5013FTCSlips(T1Client, T1Spouse, ref Client);

            if (T1Spouse != null)
                CalcSlipIncome_T5013FTCSlips(T1Spouse, T1Client, ref Spouse);

            // T2209
            CalcSlipIncome_BuildFTCSchedules(T1Client, Client.CountryList);

            // Each person's foreign tax credit schedules are built from the CountryList in that
            // person's own counter. This must come after the three foreign tax credit passes above
            // that receive those counters.
            if (T1Spouse != null)
                CalcSlipIncome_BuildFTCSchedules(T1Spouse, Spouse.CountryList);
        }

        /// <remarks>
        /// This procedure calculates the automobile summary.
        /// </remarks>
        public static void CalcAutomobileSummary(T12011Client T1Client)
        {
            TSingleGroup Total, A;
            TExpandingGroup Summary, CCA;
            int i, C;

            // Only copy 0 of the auto forms carries the summary table. For every later copy the
            // summary is emptied and its total flag is cleared.
            for (C = 0; C < T1Client.T777Auto.CopyCount; C++)
            {
                Summary = T1Client.T777AutoSummary[C];
                Total = T1Client.T777AutoSummaryTotal[C];
                // B[0] becomes 1 on copy 0 and 0 on every other copy.
                Total.B[0] = Convert.ToByte(C == 0);
                if (C == 0)
                {
                    // The summary has exactly four rows, one for each of auto copies 0 to 3. A
                    // fifth or later auto never appears in it.
                    Summary.GroupCount = 4;
                    for (i = 0; i <= 3; i++)
                    {
                        // get allocation

                        if (i < T1Client.T777Auto.CopyCount)
                        {
                            // Row i describes auto copy i, when that copy exists.
                            A = T1Client.T777Auto[i];

                            // A CCA table with no rows gives no CCA link. When rows exist, only
                            // the first row is linked.
                            if (T1Client.T777AutoCCA[i].GroupCount > 0)
                            {
                                CCA = T1Client.T777AutoCCA[i];
                            }
                            else
                            {
                                CCA = null;
                            }
                        }
                        else
                        {
                            // A row beyond the number of auto copies becomes a blank row.
                            A = null;
                            CCA = null;
                        }


                        if (A != null)
                        {
                            // set link if available
                            Summary[i].AddLink(A);

                            if (CCA != null)
                            {
                                // set CCA link if available
                                Summary[i].AddLink(CCA[0]);
                            }

                            // populate all the columns
                            Summary[i][0] = A[49];
                            // The four summary columns are copied from fixed fields of the auto
                            // copy.
                            Summary[i][1] = A[78];
                            Summary[i][2] = A[57];
                            Summary[i][3] = A[61];
                        }
                        else
                        {
                            // blank row
                            Summary[i][0] = 0m;
                            // Column 3 of a blank row is taken from Sum(0, 2) over columns that
                            // were just set to zero, not assigned directly.
                            Summary[i][1] = 0m;
                            Summary[i][2] = 0m;
                            Summary[i][3] = Summary[i].Sum(0, 2);
                        }
                    }

                    // sum the total column for each auto
                    for (i = 0; i <= 3; i++)
                    {
                        // Total receives SumSlips for each of the four column indices 0 to 3, one
                        // value per column over the four rows.
                        Total[i] = Summary.SumSlips(i);
                    }
                }
                else
                {
                    // Copies after the first get no summary rows.
                    Summary.GroupCount = 0;
                }
            }
        }

        /// <remarks>
        /// This subroutine takes the form name and the allocation name returning the form number
        /// </remarks>
        public static int CalcBusinessAuto_CreateAutoAllocationTable_GetFormNumber(string FormName,
            string AllocationName)
        {
            // Returns 0 when the name has neither ':' nor '#', or when the extracted text is not a
            // number.
            int aResult;
            string AString;

            // get form return number
            if (AllocationName.IndexOf(':') >= 0)
            {
                // The colon form is tested first. The text starts one character past the form
                // name. For "T2125#3:Shop" with FormName "T2125", the substring starting at offset
                // 6 is "3:Shop", and cutting it at ':' leaves "3", which gives 3.
                AString = StrUtil.DelphiSubstring(AllocationName, FormName.Length + 1, AllocationName.IndexOf(':') + 1);
                AString = AString.Substring(0, AString.IndexOf(':'));
                aResult = StrUtil.DelphiStrToIntDef(AString, 0);
            }
            else if (AllocationName.IndexOf('#') >= 0)
            {
                // Takes everything after the first '#'. For "T2121#2", this gives "2", so the
                // result is 2.
                AString = StrUtil.DelphiSubstring(AllocationName, AllocationName.IndexOf('#') + 1, AllocationName.Length);
                aResult = StrUtil.DelphiStrToIntDef(AString, 0);
            }
            else
            {
                aResult = 0;
            }
            return aResult;
        }

        /// <remarks>
        /// This function tries to find the allocationitem 's link to the current form and
        /// returns True if it is linked.
        /// </remarks>
        public static bool CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref TSingleGroup BusinessLink,
            TSingleGroup AllocationItem, TMultiSingle BusinessGroup)
        {
            bool aResult;
            // BusinessLink is overwritten on every call. If no linked row exists in BusinessGroup,
            // it ends up null. Callers read it after the call.
            BusinessLink = AllocationItem.FindLinkSingle(BusinessGroup);
            aResult = BusinessLink != null;
            return aResult;
        }

        /// <remarks>
        /// This procedure sets the AllocationItem's s0 (business title and item name)
        /// and r5 (percent) to the owner's share of the linked business.
        /// </remarks>
        public static void CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T12011Client T1Client,
            TSingleGroup businessLink, ref TSingleGroup AllocationItem, TMultiExpanding OwnersGroug, int AFormID,
            string FormName)
        {
            string BusinessTitle;
            string tempBusinessTitleAppendix;
            // Gets the title of the linked business copy, using title variation 4 and the client's
            // language.
            BusinessTitle =
                T1Client.GetTitleFromID((ProFileTL.Misc.TTitleVariation)4, AFormID, businessLink.CopyNo, 0u,
                    (int)T1Client.LanguageID);
            // trim title to portion before :
            // append allocation designation (if any) as form itemname
            tempBusinessTitleAppendix = string.IsNullOrEmpty(FormName) ? "" : string.Format(":{0}", FormName);

            // Keeps only the part of the title before its first ':' and appends ":" plus FormName
            // when FormName is non-empty. A title "Shop: main" with FormName "Van" gives
            // "Shop:Van".
            AllocationItem.S[0] = string.Format("{0}{1}", StrUtil.DelphiSubstring(BusinessTitle, 0, BusinessTitle.IndexOf(':')),
                tempBusinessTitleAppendix).Trim();

            // The share is read from column 0 of the first owner row for that business copy. If
            // the copy has no owner rows, the share is 0.
            if (OwnersGroug[(int)businessLink.CopyNo].GroupCount > 0)
            {
                AllocationItem[5] = ((TSingleGroup)OwnersGroug[(int)businessLink.CopyNo][0]).PeekR(0);
            }
            else
            {
                AllocationItem[5] = 0;
            }

            // B[0] is set to 1 only when the share is exactly 100.
            AllocationItem.B[0] = Convert.ToByte(AllocationItem[5] == 100);
        }

        /// <remarks>
        /// This procedure takes the Allocation groups and assigns the links
        /// to the forms and row numbers for each linked automobile
        /// </remarks>
        public static void CalcBusinessAuto_CreateAutoAllocationTable(T12011Client T1Client,
            TExpandingGroup AutoAllocation, TSingleGroup aAuto)
        {
            // BusinessLink is not reset for each row. For a linked row, the CheckLink chain below
            // always reassigns it before it is read.
            TSingleGroup AllocationItem, BusinessLink = null;
            int BusinessIndex;
            int AFormID;
            bool NoLink;
            string FormName, tempAllocationPeekS0;

            // process allocation table
            for (BusinessIndex = AutoAllocation.GroupCount - 1; BusinessIndex >= 0; BusinessIndex--)
            {
                AllocationItem = AutoAllocation[BusinessIndex];
                // NoLink becomes true only when a positive form number was parsed but no form copy
                // could take the link. Unlinked rows with no usable number are kept.
                NoLink = false;
                // does the allocation item have a link?
                if (AllocationItem.LinkCount == 0)
                {
                    // try to create a link
                    if (AllocationItem.PeekS(0).IndexOf('#') >= 0)
                    {
                        // The form name is the text before the first '#', for example "T2125" from
                        // "T2125#1".
                        FormName = StrUtil.DelphiSubstring(AllocationItem.PeekS(0), 0, AllocationItem.PeekS(0).IndexOf('#'));

                        // get form return number
                        AFormID =
                            CalcBusinessAuto_CreateAutoAllocationTable_GetFormNumber(FormName, AllocationItem.PeekS(0));
                    }
                    else
                    {
                        FormName = "";
                        AFormID = 0;
                    }

                    // A link is added only when three things hold: the form name matches
                    // case-insensitively, the 1-based number is within that form's copy count, and
                    // that copy has no link yet to any row of this allocation table. So each form
                    // copy links to at most one row. "T1163-T1273" maps to the T1164 copies.
                    if (AFormID > 0)
                    {
                        // if possible
                        // create a link to the identified business
                        if (string.Compare(FormName, "T2125", true) == 0 &&
                            AFormID <= T1Client.T2125.CopyCount &&
                            T1Client.T2125[AFormID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T2125[AFormID - 1].AddLink(AllocationItem);
                        }
                        else if (String.Compare(FormName, "T2121", true) == 0 &&
                                 AFormID <= T1Client.T2121.CopyCount &&
                                 T1Client.T2121[AFormID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T2121[AFormID - 1].AddLink(AllocationItem);
                        }
                        else if (String.Compare(FormName, "T2042", true) == 0 &&
                                 AFormID <= T1Client.T2042.CopyCount &&
                                 T1Client.T2042[AFormID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T2042[AFormID - 1].AddLink(AllocationItem);
                        }
                        else if (String.Compare(FormName, "T1163-T1273", true) == 0 &&
                                 AFormID <= T1Client.T1164.CopyCount &&
                                 T1Client.T1164[AFormID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T1164[AFormID - 1].AddLink(AllocationItem);
                        }
                        else if (String.Compare(FormName, "T776", true) == 0 &&
                                 AFormID <= T1Client.T776.CopyCount &&
                                 T1Client.T776[AFormID - 1].FindLinkSingle(AutoAllocation) == null)
                        {
                            T1Client.T776[AFormID - 1].AddLink(AllocationItem);
                        }
                        else
                        {
                            NoLink = true;
                        }
                    }
                }

                // Rows linked earlier, as well as rows just linked above, are both handled here.
                if (AllocationItem.LinkCount > 0)
                {
                    if (!string.IsNullOrEmpty(AllocationItem.PeekS(0)))
                    {
                        // The field flags of S0 are adjusted only when S0 holds text.
                        AllocationItem.AndOrSF(0, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)4);
                    }
                    // The forms are tried in a fixed order: T2125, T2121, T2042, T1164, T776. The
                    // first one with a linked copy supplies the owners table, the form ID and the
                    // name appended to the title. T2125, T2121 and T2042 use S[3] of the copy as
                    // that name, and T1164 uses S[1].
                    if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref BusinessLink,
                        AllocationItem, T1Client.T2125))
                    {
                        // T2125 Business
                        CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, BusinessLink,
                            ref AllocationItem, T1Client.T2125Owners, T12011Main.fm2011T2125,
                            T1Client.T2125[(int)BusinessLink.CopyNo].S[3]);
                    }
                    else
                    {
                        // T2121 Business
                        if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref BusinessLink,
                            AllocationItem, T1Client.T2121))
                        {
                            CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, BusinessLink,
                                ref AllocationItem, T1Client.T2121Owners, T12011Main.fm2011T2121,
                                T1Client.T2121[(int)BusinessLink.CopyNo].S[3]);
                        }
                        else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref BusinessLink,
                            AllocationItem, T1Client.T2042))
                        {
                            // T2042 Business
                            CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, BusinessLink,
                                ref AllocationItem, T1Client.T2042Owners, T12011Main.fm2011T2042,
                                T1Client.T2042[(int)BusinessLink.CopyNo].S[3]);
                        }
                        else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref BusinessLink,
                            AllocationItem, T1Client.T1164))
                        {
                            // T1164 Business
                            CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, BusinessLink,
                                ref AllocationItem, T1Client.T1164Owners, T12011Main.fm2011T1164,
                                T1Client.T1164[(int)BusinessLink.CopyNo].S[1]);
                        }
                        else if (CalcBusinessAuto_CreateAutoAllocationTable_CheckLink(ref BusinessLink,
                            AllocationItem, T1Client.T776))
                        {
                            // T776 Business

                            if (T1Client.T776IncomeTable[(int)BusinessLink.CopyNo].GroupCount > 0)
                            {
                                // For T776, the appended name comes from S[0] of the copy's first
                                // income row. If the copy has no income rows, it is empty.
                                tempAllocationPeekS0 =
                                    ((TSingleGroup)T1Client.T776IncomeTable[(int)BusinessLink.CopyNo][0]).S[0];
                            }
                            else
                            {
                                tempAllocationPeekS0 = "";
                            }

                            CalcBusinessAuto_CreateAutoAllocationTable_AutoAllocationCalc(T1Client, BusinessLink,
                                ref AllocationItem, T1Client.T776Owners, T12011Main.fm2011T776, tempAllocationPeekS0);
                        }
                    }

                    // update km count and new lease cost
                    if (BusinessLink != null)
                    {
                        // The two values are taken from the business row found by the last
                        // successful CheckLink.
                        AllocationItem[3] = BusinessLink.PeekR(1);
                        AllocationItem[4] = BusinessLink.PeekR(2);
                    }
                }
                else if (NoLink)
                {
                    // A row whose form reference named a number but could not be linked is removed
                    // from the table.
                    AutoAllocation.DeleteGroup(BusinessIndex);
                }
            }
        }

        /// <remarks>
        /// This procedure finish the allocation of the Business Auto expenses.
        /// </remarks>
        public static void CalcBusinessAuto_FinishAutoAllocationTable(TExpandingGroup AutoAllocation,
            TSingleGroup aAuto, TSingleGroup aAutoCCA)
        {
            TSingleGroup AllocationItem;
            int i;
            int Block;
            // Block counts the rows with a positive percentage. It is decremented for each such
            // row, so it equals 1 exactly at the last positive row.
            Block = 0;
            for (i = 0; i < AutoAllocation.GroupCount; i++)
            {
                if (((TSingleGroup)AutoAllocation[i]).R[0] > 0)
                {
                    Block++;
                }
            }

            decimal TotalWork, TotalDriving, TotalCCA1, TotalCCA2, TotalCCA3;
            TotalWork = 0;
            TotalDriving = 0;
            TotalCCA1 = 0;
            TotalCCA2 = 0;
            TotalCCA3 = 0;
            // Each positive row but the last gets its percentage of each auto total, and those
            // shares are added to running totals.
            for (i = 0; i < AutoAllocation.GroupCount; i++)
            {
                AllocationItem = AutoAllocation[i];
                if (((TSingleGroup)AutoAllocation[i]).R[0] > 0)
                {
                    // The last positive row gets the total minus what the earlier rows received,
                    // so the shares always add up to the auto totals despite rounding. For
                    // example, if the total is 1001 and the first row's share comes to 500, the
                    // last row gets 501. The percentages are not checked to sum to 100: with rows
                    // of 30 and 30, the last row still receives the remaining 70 percent. A single
                    // positive row gets the full totals.
                    if (Block == 1)
                    {
                        AllocationItem[1] = aAuto[0] - TotalWork;
                        AllocationItem[2] = aAuto[53] - TotalDriving;
                        AllocationItem[6] = aAutoCCA[20] - TotalCCA1;
                        AllocationItem[7] = aAutoCCA[11] - TotalCCA2;
                        AllocationItem[8] = aAutoCCA[21] - TotalCCA3;
                    }
                    else
                    {
                        // Column 1 is converted to a whole number with Convert.ToInt64. The other
                        // shared columns are rounded with CDollar.
                        AllocationItem[1] = Convert.ToInt64(MathUtil.CMulDiv(aAuto[0], AllocationItem[0], 100));
                        TotalWork += AllocationItem[1];
                        AllocationItem[2] =
                            MathUtil.CDollar(MathUtil.CMulDiv(aAuto[53], AllocationItem[0], 100));
                        TotalDriving += AllocationItem[2];
                        AllocationItem[6] =
                            MathUtil.CDollar(MathUtil.CMulDiv(aAutoCCA[20], AllocationItem[0], 100));
                        TotalCCA1 += AllocationItem[6];
                        AllocationItem[7] =
                            MathUtil.CDollar(MathUtil.CMulDiv(aAutoCCA[11], AllocationItem[0], 100));
                        TotalCCA2 += AllocationItem[7];
                        AllocationItem[8] =
                            MathUtil.CDollar(MathUtil.CMulDiv(aAutoCCA[21], AllocationItem[0], 100));
                        TotalCCA3 += AllocationItem[8];
                    }

                    // Counting down only on positive rows keeps the Block == 1 test aimed at the
                    // last positive row.
                    Block--;
                }
                else
                {
                    // Rows with zero or negative percentage receive nothing and do not affect the
                    // running totals.
                    AllocationItem[1] = 0;
                    AllocationItem[2] = 0;
                    AllocationItem[6] = 0;
                    AllocationItem[7] = 0;
                    AllocationItem[8] = 0;
                }
            }
        }

        /// <remarks>
        /// This procedure calculates the first part of the preparer address.
        /// </remarks>
        public static void CalcBusiness_CalcPreparerAddress(T12011Client T1Client, TSingleGroup S1, TSingleGroup S2,
            int Index)
        {
            // places preparer address name, street, city in the returns
            StructUtil.Spouse2Strings(S1, S2, Index,
                StrUtil.StrNormalize(T1Client.PreparerName + " " + T1Client.PreparerFirm), 0);
            // The three preparer lines go into consecutive string slots starting at Index: the
            // name with the firm, then the address, then city, province and postal code. The first
            // and third are joined strings passed through StrNormalize.
            StructUtil.Spouse2Strings(S1, S2, Index + 1, T1Client.PreparerAddress, 0);
            StructUtil.Spouse2Strings(S1, S2, Index + 2,
                StrUtil.StrNormalize(T1Client.PreparerCity + ", " + T1Client.PreparerProvince + " " +
                                     T1Client.PreparerPostalCode), 0);
        }

        /// <remarks>
        /// This procedure loops through all the assets to gather asset transfer information
        /// The function result is true if any asset is linked to the given class slip
        /// </remarks>
        public static bool CalcBusiness_AssetTransfer(T1Province AProvince, TExpandingGroup AssetGroup,
            TExpandingGroup ClassGroup, int SlipNo, decimal Class10Point1MinimumValue, ref AssetTransferRecord AssetTransfers)
        {
            // Holds true once any asset is linked to a class row whose SlipNo matches.
            bool CalcBusiness_AssetTransfer;
            int i, Count;
            TSingleGroup Asset, ClassItem;
            bool HasClass101 = false;
            bool FirstClass101 = true;

            // The record is cleared first, so its totals cover only the assets matched in this
            // call.
            AssetTransfers.Clear();

            // fetch assets' info in link order
            Count = AssetGroup.GroupCount - 1;
            for (i = 0; i <= Count; i++)
            {
                Asset = AssetGroup[i];
                // Assets with no link into ClassGroup are skipped.
                ClassItem = Asset.FindLinkSingle(ClassGroup);
                if (ClassItem != null)
                {
                    if (((TPrimativeGroup)ClassItem).SlipNo == SlipNo)
                    {
                        HasClass101 = true;
                        if (FirstClass101)
                        {
                            // Both class values come from the first matching asset only. Later
                            // matches do not change them.
                            AssetTransfers.T1Class = Asset[5];
                            AssetTransfers.TP1Class = Asset[25];
                            FirstClass101 = false;
                        }

                        decimal temp101Value;
                        decimal tempPartner101Value;

                        // This test uses the class of the first matched asset, not the class of
                        // the current asset. It applies only when either of the two cost fields is
                        // positive.
                        if (AssetTransfers.T1Class == 10.1m && (Asset[8] > 0 || Asset[28] > 0))
                        {
                            // For provinces numbered up to 12, or 17, the minimum value is grossed
                            // up by the combined sales tax rate at the asset's date. For example,
                            // a minimum of 30000 at a combined rate of 13 gives 33900, and the
                            // partner value is the same figure.
                            if ((int)AProvince <= 12 || AProvince == (T1Province)17)
                            {
                                decimal GSTRate = GetGSTRate(AProvince, (TDateTime)Asset[17]);
                                decimal PSTRate = GetPSTRate(AProvince, (TDateTime)Asset[17]);
                                decimal CombinedRate = GetCombinedTaxRate(AProvince, GSTRate, PSTRate);
                                temp101Value = MathUtil.CDollar(Class10Point1MinimumValue *
                                                                (1 + CombinedRate / 100));
                                tempPartner101Value = MathUtil.CDollar(Class10Point1MinimumValue *
                                                                       (1 + CombinedRate / 100));
                            }
                            else
                            {
                                temp101Value = MathUtil.CSDDollar(Class10Point1MinimumValue * Asset[8],
                                    Asset[8]);
                                tempPartner101Value = MathUtil.CSDDollar(Class10Point1MinimumValue * Asset[28],
                                    Asset[28]);
                            }

                            // Both values are then reduced by the percentage in Asset[1]. With
                            // Asset[1] = 20, 33900 becomes 27120. No dollar rounding is applied
                            // after this step.
                            temp101Value = temp101Value * (100 - Asset[1]) / 100;
                            tempPartner101Value = tempPartner101Value * (100 - Asset[1]) / 100;
                        }
                        else
                        {
                            // Other assets contribute their two cost fields unchanged.
                            temp101Value = Asset[8];
                            tempPartner101Value = Asset[28];
                        }

                        // B[1] decides whether the first value counts as an exempt or a normal
                        // addition. B[6] makes the same choice for the partner value.
                        if (Asset.B[1] == 1)
                        {
                            AssetTransfers.T1ExemptAdditions = AssetTransfers.T1ExemptAdditions + temp101Value;
                        }
                        else
                        {
                            AssetTransfers.T1NormalAdditions = AssetTransfers.T1NormalAdditions + temp101Value;
                        }

                        if (Asset.B[6] == 1)
                        {
                            AssetTransfers.TP1ExemptAdditions = AssetTransfers.TP1ExemptAdditions + tempPartner101Value;
                        }
                        else
                        {
                            AssetTransfers.TP1NormalAdditions = AssetTransfers.TP1NormalAdditions + tempPartner101Value;
                        }

                        AssetTransfers.T1Dispositions = AssetTransfers.T1Dispositions + Asset[16];
                        AssetTransfers.TP1Dispositions = AssetTransfers.TP1Dispositions + Asset[36];

                        // When Asset[8] is positive, both capital costs add fields 8 and 28.
                        // Otherwise both add fields 14 and 34. The partner side follows the same
                        // test on Asset[8].
                        if (Asset[8] > 0)
                        {
                            AssetTransfers.T1CapitalCost = AssetTransfers.T1CapitalCost + Asset[8];
                            AssetTransfers.TP1CapitalCost = AssetTransfers.TP1CapitalCost + Asset[28];
                        }
                        else
                        {
                            AssetTransfers.T1CapitalCost = AssetTransfers.T1CapitalCost + Asset[14];
                            AssetTransfers.TP1CapitalCost = AssetTransfers.TP1CapitalCost + Asset[34];
                        }

                        // For class 13 or 14, the date acquired is Asset[18] when it is nonzero,
                        // else Asset[17]. Each later matching asset of these classes overwrites
                        // the earlier date.
                        if (Asset[5] == 13 || Asset[5] == 14)
                        {
                            if (Asset[18] != 0)
                            {
                                AssetTransfers.DateAcquired = Asset[18];
                            }
                            else
                            {
                                AssetTransfers.DateAcquired = Asset[17];
                            }
                        }

                        // An audit is raised for a class 10.1 asset that has no field 17 date but
                        // a positive Asset[6].
                        if (Asset[5] == 10.1m && Asset[17] == 0 && Asset[6] > 0)
                        {
                            Asset.Client.AddAudit2(T12011Main.adIncompleteClass101DateofAcquisition, Asset,
                                (ProFileTL.OFDType)0, 17);
                        }
                    }
                }
            }
            // False when no asset was linked to the given slip. The record then keeps only the
            // values set by Clear.
            CalcBusiness_AssetTransfer = HasClass101;
            return CalcBusiness_AssetTransfer;
        }
    }
}
