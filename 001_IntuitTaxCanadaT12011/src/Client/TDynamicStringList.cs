/*
 * Builds the drop-down lists and runs the form buttons for several T1 forms. The lists cover
 * CAIS/NISA account descriptions, T777 expense descriptions, and T4A links to T2125 business
 * copies. The buttons sort, prune and move donation rows to the spouse, and pick a medical expense
 * claim start date. Each class overrides FieldPlugIn hooks. GetStringList fills the inherited
 * FLineList, and Execute, GetVerb and GetVerbCount drive the verbs. Most actions that change data
 * end with Owner.Calculate so the return is recalculated after rows move.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.FormSet;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
    #region T777
    public class TCAISAccountsDescription : FieldPlugIn
    {
        /// <summary>
        /// Codes left out of the account list; SetExclusionSet replaces it before every rebuild, so
        /// subclasses only need to override that method.
        /// </summary>
        protected List<int> exclusions = new List<int>();

        protected virtual void SetExclusionSet()
        {
            // A fresh empty list means the base class excludes nothing, and a subclass's earlier
            // exclusions cannot carry over.
            exclusions = new List<int>();
        }

        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            // The list is cached in FLineList and reused while the requested language matches. A
            // call with a different language ID drops the cache and builds the list again.
            if (FLineList != null && FLineList.LanguageID == ALanguageID)
            {
                return FLineList;
            }
            // The exclusion set is refreshed after the new list is created and before any item is
            // added, because both loops below test against it.
            FLineList = new TLineList { Sorted = true, LanguageID = ALanguageID };
            SetExclusionSet();
            // Descriptions are always read from the English string set; ALanguageID only controls
            // whether the cache is reused and is stored on the list.
            var setStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
            // NISA inventory items FIRST
            foreach (var nisaItem in T12011Attachments.NISAArray)
            {
                // Each entry pairs the resource text with its numeric code through AddNumber, so
                // the field can store the code while showing the text.
                if (!exclusions.Contains(nisaItem.Code))
                    FLineList.AddNumber(setStrings[nisaItem.ResourceCode], nisaItem.Code);
            }
            // Then CAIS inventory items AFTER
            foreach (var caisItem in T12011CAISAttachments.CAISExpenseCodeArray)
            {
                if (!exclusions.Contains(caisItem.Code))
                    FLineList.AddNumber(setStrings[caisItem.ResourceCode], caisItem.Code);
            }
            return FLineList;
        }

        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            // Always reports a list, so the field is always treated as a drop-down.
            return true;
        }
    }

    public class TCAISAccountsDescriptionSection12 : TCAISAccountsDescription
    {
        protected override void SetExclusionSet()
        {
            exclusions = new List<int>();
            // A copy of the section 12 list is added to a new list, so later changes to exclusions
            // do not touch the shared array.
            exclusions.AddRange(T12011Attachments.ExclusionListSection12);
        }
    }

    public class T777Details : FieldPlugIn
    {
        /// <summary>
        /// Determines if a description has already been added to a table. 
        /// </summary>
        /// <param name="table"></param>
        /// <param name="English"></param>
        /// <param name="French"></param>
        /// <returns></returns>
        protected bool DescriptionExist(TExpandingGroup table, string English, string French)
        {
            // Only column S[0] of each row is examined; an empty table has no rows and so yields
            // false.
            for (int i = 0; i < table.GroupCount; i++)
            {
                // A row matches if its text equals either the English or the French wording,
                // ignoring case. A description typed in either language therefore counts as
                // already used.
                if (((TSingleGroup)table[i]).S[0].Equals(English, StringComparison.OrdinalIgnoreCase) || ((TSingleGroup)table[i]).S[0].Equals(French, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
    }

    public class TT777DetailsSalariedEmployee : T777Details
    {
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            T12011Client client = (T12011Client)AGPClient;
            // Rebuilt on every call with no cache, so the offered choices always reflect the
            // current rows of the salary expense table.
            FLineList = new TLineList();

            ISparseStrings englishStrings = client.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
            ISparseStrings frenchStrings = client.GPFormSet.GetLanguageSet(LanguageType.French).Strings;

            // Each standard description is offered only while no row of T777DetailsSalaryExpenses
            // uses it yet. Once a row holds "Office rent" in either language, that entry drops out
            // of the list; the added text is always the English wording.
            if (!DescriptionExist(client.T777DetailsSalaryExpenses, englishStrings[T12011Main.mstT777DetailsSalaryPaidToAnAssistant], frenchStrings[T12011Main.mstT777DetailsSalaryPaidToAnAssistant]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsSalaryPaidToAnAssistant]);
            }
            if (!DescriptionExist(client.T777DetailsSalaryExpenses, englishStrings[T12011Main.mstT777DetailsTelecommunicationsExpenses], frenchStrings[T12011Main.mstT777DetailsTelecommunicationsExpenses]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsTelecommunicationsExpenses]);
            }
            if (!DescriptionExist(client.T777DetailsSalaryExpenses, englishStrings[T12011Main.mstT777DetailsOfficeRent], frenchStrings[T12011Main.mstT777DetailsOfficeRent]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsOfficeRent]);
            }
            if (!DescriptionExist(client.T777DetailsSalaryExpenses, englishStrings[T12011Main.mstT777DetailsOtherExpenses], frenchStrings[T12011Main.mstT777DetailsOtherExpenses]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsOtherExpenses]);
            }
            return FLineList;
        }
    }

    public class TT777DetailsCommissionEmployee : T777Details
    {
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            T12011Client client = (T12011Client)AGPClient;
            // Same pattern as the salaried list, but checked against the commission expense table
            // with six standard descriptions.
            FLineList = new TLineList();

            ISparseStrings englishStrings = client.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
            ISparseStrings frenchStrings = client.GPFormSet.GetLanguageSet(LanguageType.French).Strings;

            if (!DescriptionExist(client.T777DetailsCommissionExpenses, englishStrings[T12011Main.mstT777DetailsLicences], frenchStrings[T12011Main.mstT777DetailsLicences]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsLicences]);
            }
            if (!DescriptionExist(client.T777DetailsCommissionExpenses, englishStrings[T12011Main.mstT777DetailsBoudingPremiums], frenchStrings[T12011Main.mstT777DetailsBoudingPremiums]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsBoudingPremiums]);
            }
            if (!DescriptionExist(client.T777DetailsCommissionExpenses, englishStrings[T12011Main.mstT777DetailsLeasingCostForComputerAndOther], frenchStrings[T12011Main.mstT777DetailsLeasingCostForComputerAndOther]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsLeasingCostForComputerAndOther]);
            }
            if (!DescriptionExist(client.T777DetailsCommissionExpenses, englishStrings[T12011Main.mstT777DetailsTrainingCosts], frenchStrings[T12011Main.mstT777DetailsTrainingCosts]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsTrainingCosts]);
            }
            if (!DescriptionExist(client.T777DetailsCommissionExpenses, englishStrings[T12011Main.mstT777DetailsTravelFare], frenchStrings[T12011Main.mstT777DetailsTravelFare]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsTravelFare]);
            }
            if (!DescriptionExist(client.T777DetailsCommissionExpenses, englishStrings[T12011Main.mstT777DetailsOtherExpenses], frenchStrings[T12011Main.mstT777DetailsOtherExpenses]))
            {
                FLineList.Add(englishStrings[T12011Main.mstT777DetailsOtherExpenses]);
            }

            return FLineList;
        }
    }
    #endregion

    public class TT4A : FieldPlugIn
    {
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            // Always reports a list, so both T4A subclasses below are always shown as drop-downs.
            return true;
        }
    }

    public class TT4ABox20DropDownList : TT4A
    {
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            T12011Client client = (T12011Client)AGPClient;
            FLineList = new TLineList();
            TExpandingGroup table = client.T4ATable;
            // Columns 2 and 28 of the current T4A slip are summed; the T2125 choices are offered
            // only when that sum is positive.
            int[] columns = new int[] { 2, 28 };
            // SlipNo is checked against GroupCount before indexing, so a field on a slip past the
            // last row falls to the not-available branch instead of failing.
            if (table.GroupCount > 0 && AFieldCode.SlipNo < table.GroupCount
                && ((TSingleGroup)table[(int)AFieldCode.SlipNo]).NCSum(columns) > 0)
            {
                // Walks every T2125 copy. A copy qualifies when its owner group's R[0] is positive
                // and B[3] is zero. If none qualify the list stays empty, without the
                // not-available text.
                for (int T2125 = 0; T2125 < client.T2125.CopyCount; ++T2125)
                {
                    if (((TSingleGroup)client.T2125Owners[T2125][0]).R[0] > 0	//If the client has business income
                        && client.T2125[T2125].B[3] == 0)		//If the client has selected 'Business Name' as their active business
                    {
                        // Entries are plain labels such as "T2125 #3" for copy index 2, with no
                        // numeric code attached.
                        FLineList.Add(string.Format(CultureInfo.CurrentCulture, "T2125 #{0}", T2125 + 1)); // +1 is what T2125 is labelling its forms as, starting with 1
                    }
                }
            }
            else
            {
                var strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings; 
                // When the slip has nothing in the checked columns, the only choice is the
                // not-available text from the English string set.
                FLineList.Add(strings[T12011Main.mstNotAvailable]);
            }
            return FLineList;
        }
    }

    public class TT4ABusinessDropDownList : TT4A
    {
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            T12011Client client = (T12011Client)AGPClient;
            FLineList = new TLineList();
            TExpandingGroup table = client.T4ATable;
            // This list checks columns 28 and 29 of the current slip instead of 2 and 28, and each
            // column also decides which T2125 copies match.
            int[] columns = new int[] { 28, 29 };
            if (table.GroupCount > 0 && AFieldCode.SlipNo < table.GroupCount
                && ((TSingleGroup)table[(int)AFieldCode.SlipNo]).NCSum(columns) > 0)
            {
                // The current slip row is read once here and reused for the per-copy column tests
                // inside the loop.
                TExpandingGroupRow current = table[(int)AFieldCode.SlipNo];
                for (int T2125 = 0; T2125 < client.T2125.CopyCount; ++T2125)
                {
                    if (((TSingleGroup)client.T2125Owners[T2125][0]).R[0] > 0	//If the client has business income
                        && client.T2125[T2125].B[3] == 0)		//If the client has selected 'Business Name' as their active business
                    {
                        // A copy is listed when the slip has an amount in column 28 and the copy
                        // has B[2] and B[4] both zero, or an amount in column 29 and B[4] equal to
                        // 1. For example, with column 28 = 500 and column 29 = 0, only copies with
                        // B[2] = 0 and B[4] = 0 appear.
                        if ((((TSingleGroup)current)[28] > 0 && client.T2125[T2125].B[2] == 0 && client.T2125[T2125].B[4] == 0)
                            || (((TSingleGroup)current)[29] > 0 && client.T2125[T2125].B[4] == 1))
                        {
                            FLineList.Add(string.Format(CultureInfo.CurrentCulture, "T2125 #{0}", T2125 + 1)); // +1 is what T2125 is labelling its forms as, starting with 1
                        }
                    }
                }
            }
            else
            {
                var strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
                FLineList.Add(strings[T12011Main.mstNotAvailable]);
            }
            return FLineList;
        }
    }

    public class TDonationsTransfer : FieldPlugIn
    {
        /// <summary>
        /// Comparer object used to sort expanding groups before performing a transfer.
        /// </summary>
        protected class TDonationsComparer : IComparer<TExpandingGroupRow>
        {
            /// <summary>
            /// Compares two expanding group rows by the 'Qualified Recipient' column value
            /// </summary>
            /// <param name="row1">The first row to compare</param>
            /// <param name="row2">The second row to compare</param>
            /// <returns>A negative number if row1 should appear above row2; A positive number if row1 should appear below row2; and zero if they are the same</returns>
            public int Compare(TExpandingGroupRow row1, TExpandingGroupRow row2)
            {
                // Ordinal comparison ignoring case, so "abc" and "ABC" compare equal and keep
                // whatever order Sort gives them.
                int result = string.Compare(((TSingleGroup)row1).S[0], ((TSingleGroup)row2).S[0], StringComparison.OrdinalIgnoreCase);
                // The empty-value override runs only when the two names differ, so two empty names
                // still compare as equal.
                if (result != 0)
                {
                    // Sort empty values last
                    if (string.IsNullOrEmpty(((TSingleGroup)row1).S[0]) || string.IsNullOrEmpty(((TSingleGroup)row2).S[0]))
                    {
                        if (string.IsNullOrEmpty(((TSingleGroup)row1).S[0]))
                        {
                            // Row1 is the empty one, so it is reported as greater and sorts after
                            // row2. For row1 = "" and row2 = "Red Cross", this yields 1.
                            result = 1;
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sorts and performs tasks based on the verb id value.
        /// </summary>
        /// <param name="client">The client initiating the change</param>
        /// <param name="spouse">The spouse to transfer donations to, if required</param>
        /// <param name="AVerbId">The verb ID</param>
        /// <param name="AFieldCode">The field code</param>
        /// <param name="tableClient">The client's donation table</param>
        /// <param name="tableSpouse">The spouse's donation table</param>
        /// <param name="clientT1DonationsRef">The client group containing the reference to the client's donations, only used when transferring all donations</param>
        /// <param name="spouseT1DonationsRef">The group containing the reference to the spouse's donations, only used when transferring all donations</param>
        /// <param name="reassignBytes">Should the 'Created by' flags be reassigned, only used when transferring all donations</param>
        protected void ExecuteWithParameters(T12011Client client, T12011Client spouse, int AVerbId, IFieldCode AFieldCode, TExpandingGroup tableClient, TExpandingGroup tableSpouse, TSingleGroup clientT1DonationsRef, TSingleGroup spouseT1DonationsRef, bool reassignBytes)
        {
            // One comparer serves every verb that sorts: the client table for verb 0 and the
            // spouse table after a transfer.
            IComparer<TExpandingGroupRow> comparer = new TDonationsComparer();
            switch (AVerbId)
            {
                case 0: // Sort table
                    // Sorting reorders the rows, and ResetSlipNumbers brings their slip numbers
                    // back in line with the new positions before recalculating.
                    tableClient.Sort(comparer);
                    tableClient.ResetSlipNumbers();
                    client.Owner.Calculate();
                    break;
                case 1: //RemoveZeroLines
                    bool deleted = false;
                    // Rows are deleted from the last index down, so removing row i never shifts a
                    // row that has not been checked yet.
                    for (int i = tableClient.GroupCount - 1; i >= 0; i--)
                    {
                        // A row counts as a zero line when its amount column R[0] is exactly 0.
                        if (((TSingleGroup)tableClient[i]).R[0] == 0)
                        {
                            deleted = true;
                            tableClient.DeleteGroup(i);
                        }
                    }

                    // Renumbering and recalculation happen only when at least one row was removed,
                    // so running the verb on a clean table changes nothing.
                    if (deleted)
                    {
                        tableClient.ResetSlipNumbers();
                        client.Owner.Calculate();
                    }
                    break;

                case 2: //TransferAllDonations
                    // Transfers need a spouse and both returns unlocked; otherwise the verb
                    // silently does nothing and no recalculation runs.
                    if (!(client).DataLocked &&
                        spouse != null && !(spouse).DataLocked)
                    {
                        // Like the zero-line removal, this walks from the last row to the first
                        // and hands each row to StructUtil.TransferGroup.
                        for (int i = tableClient.GroupCount - 1; i >= 0; i--)
                        {
                            // Rows that IsEmptyIncludes reports as empty for the given column
                            // lists stay behind in the client table.
                            if (!((TSingleGroup)tableClient[i]).IsEmptyIncludes(new int[1], new int[1], new int[0]))
                            {
                                StructUtil.TransferGroup(tableClient, i, tableSpouse);
                            }
                        }
                        // The flags are set only when the caller asks for it. The US and TP-1 US
                        // variants pass false with null references, so this block never
                        // dereferences their null groups.
                        if (reassignBytes)
                        {
                            clientT1DonationsRef.B[1] = (byte)2; // No transfer from client
                            spouseT1DonationsRef.B[1] = (byte)1; // Transfer from client
                        }
                        // Transferred rows are appended to the spouse table, so it is sorted and
                        // renumbered to merge them with the spouse's existing donations.
                        tableSpouse.Sort(comparer);
                        tableSpouse.ResetSlipNumbers();
                        client.Owner.Calculate();
                    }
                    break;
                
                case 3: //TransferCurrentDonation
                    // Besides the lock and spouse checks, SlipNo must name an existing row, since
                    // it is used directly as the row index to transfer.
                    if (!(client).DataLocked &&
                        spouse != null && !(spouse).DataLocked &&
                        tableClient.GroupCount > AFieldCode.SlipNo)
                    {
                        StructUtil.TransferGroup(tableClient, (int)AFieldCode.SlipNo, tableSpouse);
                        tableSpouse.Sort(comparer);
                        tableSpouse.ResetSlipNumbers();
                        client.Owner.Calculate();
                    }
                    break;
            }
        }

        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            // The client is taken from ObjectPointer rather than from AGPClient itself, and the
            // spouse may be null for a single return.
            T12011Client client = (T12011Client)AGPClient.ObjectPointer;
            T12011Client spouse = (T12011Client)client.Spouse;
            TExpandingGroup tableClient = client.T1DonationsTable;
            TSingleGroup clientT1DonationsRef = client.T1Donations;
            // The spouse table and reference stay null when there is no spouse. Verbs 0 and 1
            // never touch them, and verbs 2 and 3 check spouse before use.
            TExpandingGroup tableSpouse = null;
            TSingleGroup spouseT1DonationsRef = null;
            if (spouse != null)
            {
                tableSpouse = spouse.T1DonationsTable;
                spouseT1DonationsRef = spouse.T1Donations;
            }
            // Passes true so a full transfer also updates the transfer flags on both T1Donations
            // groups.
            ExecuteWithParameters(client, spouse, AVerbId, AFieldCode, tableClient, tableSpouse, clientT1DonationsRef, spouseT1DonationsRef, true);
        }

        /// <summary>
        /// Return the verb type, caption and hint, depending on verb id.
        /// </summary>
        /// <param name="AGPClient">The current client.</param>
        /// <param name="AVerbId">The id of the calling verb</param>
        /// <param name="AFieldCode">The field code</param>
        /// <param name="Hint">The hint string.</param>
        /// <param name="HelpContext">The context of the help file</param>
        /// <param name="AShortCutValue">The shortcut value</param>
        /// <returns>The type of verb to be displayed on the button or in the form menu.</returns>
        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
        {
            // Verb ids 0 to 3 match the cases handled in ExecuteWithParameters; any other id is
            // passed to the base class.
            ISparseStrings strings = AGPClient.GPFormSet.Strings;
            AShortCutValue = 0;
            HelpContext = 0;
            switch (AVerbId)
            {
                case 0:
                    Hint = strings[T12011Main.mstSortDonationsHint];
                    return strings[T12011Main.mstSortDonationsCaption];
                case 1:
                    Hint = strings[T12011Main.mstRemoveZeroLinesHint];
                    return strings[T12011Main.mstRemoveZeroLinesCaption];
                case 2:
                    Hint = strings[T12011Main.mstTransferAllDonationsHint];
                    return strings[T12011Main.mstTransferAllDonationsCaption];
                case 3:
                    Hint = strings[T12011Main.mstTransferCurrentDonationHint];
                    return strings[T12011Main.mstTransferCurrentDonationCaption];
                default:
                    return base.GetVerb(AGPClient, AVerbId, AFieldCode, out Hint, out HelpContext, out AShortCutValue);
            }
        }

        /// <summary>
        /// Returns the number of verbs for the verb highlighter. 
        /// </summary>
        /// <param name="AGPClient">The current client.</param>
        /// <param name="AFieldCode">The field code.</param>
        /// <returns>The number of verbs for the verb highlighter.</returns>
        public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            // A file with one client exposes only verbs 0 and 1, sort and remove zero lines. With
            // a spouse in the file all four appear, including the two transfers.
            if (((IGPFileHeader)AGPClient.Owner).ClientCount <= 1) return 2;
            return 4;
        }
    }

    public class TDonationsUSTransfer : TDonationsTransfer
    {
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            T12011Client client = (T12011Client)AGPClient.ObjectPointer;
            T12011Client spouse = (T12011Client)client.Spouse;
            // Same flow as the base Execute, but on the US donations table, with no donation
            // reference groups and no flag update.
            TExpandingGroup tableClient = client.T1DonationsUSTable;
            TExpandingGroup tableSpouse = null;
            if (spouse != null)
            {
                tableSpouse = spouse.T1DonationsUSTable;
            }
            ExecuteWithParameters(client, spouse, AVerbId, AFieldCode, tableClient, tableSpouse, null, null, false);
        }
    }
    
    public class TP1DonationsTransfer : TDonationsTransfer
    {
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            T12011Client client = (T12011Client)AGPClient.ObjectPointer;
            T12011Client spouse = (T12011Client)client.Spouse;
            // The TP-1 variant works on the same T1 donation table and reference groups as
            // TDonationsTransfer; only its verb text lookup is its own.
            TExpandingGroup tableClient = client.T1DonationsTable;
            TSingleGroup clientT1DonationsRef = client.T1Donations;
            TExpandingGroup tableSpouse = null;
            TSingleGroup spouseT1DonationsRef = null;
            if (spouse != null)
            {
                tableSpouse = spouse.T1DonationsTable;
                spouseT1DonationsRef = spouse.T1Donations;
            }
            ExecuteWithParameters(client, spouse, AVerbId, AFieldCode, tableClient, tableSpouse, clientT1DonationsRef, spouseT1DonationsRef, true);
        }

        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
        {
            ISparseStrings strings = AGPClient.GPFormSet.Strings;
            AShortCutValue = 0;
            HelpContext = 0;
            switch (AVerbId)
            {
                case 0:
                    Hint = strings[T12011Main.mstSortDonationsHint];
                    return strings[T12011Main.mstSortDonationsCaption];
                case 1:
                    Hint = strings[T12011Main.mstRemoveZeroLinesHint];
                    return strings[T12011Main.mstRemoveZeroLinesCaption];
                case 2:
                    Hint = strings[T12011Main.mstTransferAllDonationsHint];
                    return strings[T12011Main.mstTransferAllDonationsCaption];
                case 3:
                    Hint = strings[T12011Main.mstTransferCurrentDonationHint];
                    return strings[T12011Main.mstTransferCurrentDonationCaption];
                default:
                    return base.GetVerb(AGPClient, AVerbId, AFieldCode, out Hint, out HelpContext, out AShortCutValue);
            }
        }
    }

    public class TP1DonationsUSTransfer : TP1DonationsTransfer
    {
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            T12011Client client = (T12011Client)AGPClient.ObjectPointer;
            T12011Client spouse = (T12011Client)client.Spouse;
            // Works on the TP-1 US donation table, again passing null references and false so the
            // flag bytes are left alone.
            TExpandingGroup tableClient = client.TP1DonationsUSTable;
            TExpandingGroup tableSpouse = null;
            if (spouse != null)
            {
                tableSpouse = spouse.TP1DonationsUSTable;
            }
            ExecuteWithParameters(client, spouse, AVerbId, AFieldCode, tableClient, tableSpouse, null, null, false);
        }
    }

    public abstract class TMedicalExpensesAbstract : FieldPlugIn
    {
        /// <summary>
        /// Comparer object used to sort expense rows by their first column, with empty values last.
        /// </summary>
        protected class TMedicalExpensesComparer : IComparer<TExpandingGroupRow>
        {
            /// <summary>
            /// Compares two expanding group rows by the column value
            /// </summary>
            /// <param name="firstGroup">The first row to compare</param>
            /// <param name="secondGroup">The second row to compare</param>
            /// <returns>A negative number if firstGroup should appear above secondGroup; A positive number if firstGroup should appear below secondGroup; and zero if they are the same</returns>
            public int Compare(TExpandingGroupRow firstGroup, TExpandingGroupRow secondGroup)
            {
                // A zero in column R[0] is replaced by 100000 before comparing, so rows with no
                // value there sort after rows whose value is below that.
                decimal firstbox = (((TSingleGroup)firstGroup).R[0] == 0 ? 100000 : ((TSingleGroup)firstGroup).R[0]);
                decimal secondbox = (((TSingleGroup)secondGroup).R[0] == 0 ? 100000 : ((TSingleGroup)secondGroup).R[0]);
                return firstbox.CompareTo(secondbox);
            }
        }

        protected decimal CalculateMaxClaimStartDate(TExpandingGroup AMedicalTable)
        {
            // The table is sorted in place before the search, so callers see its rows reordered.
            AMedicalTable.Sort(new TMedicalExpensesComparer());
            // The start of the tax year is the first candidate. With ties the earlier candidate is
            // kept, because later ones replace it only when their total is strictly larger.
            int leftStartDate = TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear;
            decimal maxExpenseAmount = this.CalculateExpenseClaim(leftStartDate, AMedicalTable);
            // The second candidate set is each row's own R[0] value, taken as a possible start of
            // the claim window.
            for (int i = 0; i < AMedicalTable.GroupCount; i++)
            {
                int intstartDate = (int)((TSingleGroup)AMedicalTable[i]).R[0];
                decimal expenseValue = this.CalculateExpenseClaim(intstartDate, AMedicalTable);
                if (expenseValue > maxExpenseAmount)
                {
                    maxExpenseAmount = expenseValue;
                    leftStartDate = intstartDate;
                }
            }
            // The third set is the DateUtil.YearStart value of each row's R[0]; its total is
            // compared with the best found so far.
            for (int i = 0; i < AMedicalTable.GroupCount; i++)
            {
                int intstartDate = DateUtil.YearStart((int)((TSingleGroup)AMedicalTable[i]).R[0]);
                decimal expenseValue = this.CalculateExpenseClaim(intstartDate, AMedicalTable);
                if (expenseValue > maxExpenseAmount)
                {
                    maxExpenseAmount = expenseValue;
                    leftStartDate = intstartDate;
                }
            }
            // If no candidate gives a positive total, 0 is returned, which Optimize treats as
            // "leave the current start date unchanged".
            return maxExpenseAmount > 0 ? (decimal)leftStartDate : (decimal)0;
        }

        private decimal CalculateExpenseClaim(int FirstDate, TExpandingGroup MedicalTable)
        {
            decimal ResultValue = 0;
            // The window runs from FirstDate to the DateUtil.YearEnd value for it. The window is
            // used only when that end falls inside the current tax year; otherwise the claim is 0.
            int end = DateUtil.YearEnd(FirstDate);
            if (end >= TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear && end <= TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear)
            {
                for (int i = 0; i < MedicalTable.GroupCount; i++)
                {
                    // Sums column R[1] of every row whose R[0] lies in the closed range from
                    // FirstDate to end. For rows (10, 100), (20, 50) and (40, 30) with FirstDate
                    // 15 and end 30, only the middle row fits, giving 50.
                    if (((TSingleGroup)MedicalTable[i]).R[0] >= FirstDate && ((TSingleGroup)MedicalTable[i]).R[0] <= end)
                        ResultValue += ((TSingleGroup)MedicalTable[i]).R[1];
                }
            }
            return ResultValue;
        }

        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            // Verb 0 optimizes and then sorts the source tables; verb 1 only optimizes. Any other
            // id skips both but still recalculates.
            switch (AVerbId)
            {
                case 0:
                    Optimize(AGPClient);
                    SortTables(AGPClient);
                    break;
                case 1:
                    Optimize(AGPClient);
                    break;
            }
            AGPClient.Owner.Calculate();
        }

        /// <summary>
        /// Subclasses supply the tables: Optimize picks and stores the start date, and SortTables
        /// orders the tables shown to the user.
        /// </summary>
        protected abstract void Optimize(IGPClient AGPClient);
        protected abstract void SortTables(IGPClient AGPClient);

        /// <summary>
        /// Return the verb type, caption and hint, depending on verb id.
        /// </summary>
        /// <param name="AGPClient">The current client.</param>
        /// <param name="AVerbId">The id of the calling verb</param>
        /// <param name="AFieldCode">The field code</param>
        /// <param name="Hint">The hint string.</param>
        /// <param name="HelpContext">The context of the help file</param>
        /// <param name="AShortCutValue">The shortcut value</param>
        /// <returns>The type of verb to be displayed on the button or in the form menu.</returns>
        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
        {
            ISparseStrings strings = AGPClient.GPFormSet.Strings;
            AShortCutValue = 0;
            string Caption = string.Empty;
            HelpContext = 0;
            switch (AVerbId)
            {
                case 0:
                    Caption = strings[T12011Main.mstMedicalOptimizeCaption];
                    Hint = strings[T12011Main.mstMedicalOptimizeHint];
                    break;
                case 1:
                    Caption = strings[T12011Main.mstMedicalOptimizeCaptionNoSort];
                    Hint = strings[T12011Main.mstMedicalOptimizeHint];
                    break;
                default:
                    // Unknown verb ids get empty text for both caption and hint instead of calling
                    // the base class.
                    Hint = string.Empty;
                    break;
            }
            return Caption;
        }

        /// <summary>
        /// Returns the number of verbs for the verb highlighter. 
        /// </summary>
        /// <param name="AGPClient">The current client.</param>
        /// <param name="AFieldCode">The field code.</param>
        /// <returns>The number of verbs for the verb highlighter.</returns>
        public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            // Fixed at two, matching the two cases handled in Execute and GetVerb.
            return 2;
        }
    }

    public class TMedicalExpenses : TMedicalExpensesAbstract
    {
        protected override void Optimize(IGPClient AGPClient)
        {
            T12011Client client = (T12011Client)AGPClient;
            // The combined table is rebuilt from the four source tables on every run, so the
            // search always sees their current rows.
            TExpandingGroup medicalTable = this.GetMedicalTable(AGPClient);
            decimal claimStart = this.CalculateMaxClaimStartDate(medicalTable);
            // Field 20 of T1MedicalExpenses is written only for a positive result, so an earlier
            // value survives when no window yields a claim.
            if (claimStart > 0)
                client.T1MedicalExpenses[20] = claimStart;
        }

        protected override void SortTables(IGPClient AGPClient)
        {
            T12011Client client = (T12011Client)AGPClient;
            // Each source table is sorted on its own with the same comparer and renumbered so its
            // slip numbers follow the new order.
            TMedicalExpensesComparer comparer = new TMedicalExpensesComparer();
            client.T1MedicalTableDependants.Sort(comparer);
            client.T1MedicalTableDependants.ResetSlipNumbers();
            client.T1MedicalTableOtherDependant1st.Sort(comparer);
            client.T1MedicalTableOtherDependant1st.ResetSlipNumbers();
            client.T1MedicalTableOtherDependant2nd.Sort(comparer);
            client.T1MedicalTableOtherDependant2nd.ResetSlipNumbers();
            client.T1MedicalTableOtherDependant3rd.Sort(comparer);
            client.T1MedicalTableOtherDependant3rd.ResetSlipNumbers();
        }

        private TExpandingGroup GetMedicalTable(IGPClient AGPClient)
        {
            T12011Client client = (T12011Client)AGPClient;
            // Clearing first keeps rows from an earlier run from being counted twice when the four
            // tables are appended again.
            client.T1MedicalTable.Clear();
            // Copies columns 0 and 1, the date and amount read by CalculateExpenseClaim, from each
            // source table into the combined table, in the order shown.
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableDependants, new int[] { 0, 1 }, new int[] { }, new int[] { });
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableOtherDependant1st, new int[] { 0, 1 }, new int[] { }, new int[] { });
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableOtherDependant2nd, new int[] { 0, 1 }, new int[] { }, new int[] { });
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableOtherDependant3rd, new int[] { 0, 1 }, new int[] { }, new int[] { });
            return client.T1MedicalTable;
        }
    }
}
