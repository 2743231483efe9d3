using System;
using System.Collections;
using System.Collections.Generic;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.FormSet;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// Every member is public and static, so the arrays below are shared by all callers in the
    /// process, and any change made to an array is seen by the next list that is built.
    /// </summary>
    public class T12011Attachments
    {
        /// <summary>
        /// Codes left out of the lists built for the table name "T1164QualifyingIncome". Exclusion
        /// is tested by equality against each item's Code, so a value that matches no Code in
        /// NISAArray has no effect.
        /// </summary>
        public static int[] ExclusionListSection4 = { 9662, 9663, 9664 };
        /// <summary>
        /// Codes left out for "T1164QualifyingExpenses". With the current NISAArray, this list and
        /// ExclusionListSection4 split the six codes into two disjoint halves, so each of the two
        /// tables gets exactly the three codes the other one loses.
        /// </summary>
        public static int[] ExclusionListSection5 = { 9371, 9372, 9373 };
        /// <summary>
        /// Direct-deposit institutions: a few public Canadian financial institution numbers; their names are
        /// string 80000 plus the number in the module's form set.
        /// </summary>
        public static TInstitutionItem[] T1DDInstitutionList = {
            new TInstitutionItem(1, 80001), new TInstitutionItem(2, 80002), new TInstitutionItem(3, 80003),
            new TInstitutionItem(4, 80004), new TInstitutionItem(6, 80006), new TInstitutionItem(10, 80010),
            new TInstitutionItem(815, 80815)
        };
        /// <summary>
        /// Codes left out by GetCAISOtherCodeList when tableType is "A". They are filtered from the
        /// appended CAISExpenseCodeArray entries as well as from NISAArray. The values equal those
        /// of ExclusionListSection5, but the arrays are separate objects, so changing one leaves
        /// the other alone.
        /// </summary>
        public static int[] ExclusionListSection10 = { 9371, 9372, 9373 };
        /// <summary>
        /// Codes left out by GetCAISOtherCodeList when tableType is "C". Within this class it is
        /// read only there; GetCAISOtherDescriptionList applies no exclusion list at all.
        /// </summary>
        public static int[] ExclusionListSection12 = { 9371, 9372, 9373 };
        /// <summary>
        /// Master list of codes. Every builder walks it in array order, so the order here is the
        /// unsorted order of code lists. The plainest set: three income and three expense codes of the public
        /// farming code list (T2042, AgriStability); each description is string 60000 plus the code in the form set.
        /// </summary>
        public static TNISAItem[] NISAArray = {
            new TNISAItem(9371, 69371), new TNISAItem(9372, 69372), new TNISAItem(9373, 69373),
            new TNISAItem(9662, 69662), new TNISAItem(9663, 69663), new TNISAItem(9664, 69664)
        };

        /// <summary>
        /// Registers plug-in types with the given form set, one RegisterPlugIn call per type,
        /// passing the Type object rather than an instance. A new plug-in needs its own line here,
        /// because this method hands the form set no type that isn't listed. formSet must not be
        /// null, since the first call already uses it.
        /// </summary>
        public static void RegisterPlugIns(IGPFormSet formSet)
        {
            // TT1Information is a field plug-in with a single verb, which calls
            // TransferPreparerInfo on the client and then recalculates.
            formSet.RegisterPlugIn(typeof (TT1Information));
            formSet.RegisterPlugIn(typeof (TMedicalDependantsOther));
            formSet.RegisterPlugIn(typeof (TT1CCAClassList));
            formSet.RegisterPlugIn(typeof (TT1CCADropDownList));
            formSet.RegisterPlugIn(typeof (TT1Province));
            formSet.RegisterPlugIn(typeof (TT1CanadianProvince));
            formSet.RegisterPlugIn(typeof (TT1Country));
            formSet.RegisterPlugIn(typeof (T1AdjContextMenu));
            formSet.RegisterPlugIn(typeof (TP1RContextMenu));
            formSet.RegisterPlugIn(typeof (T5013IncomeCode));
            formSet.RegisterPlugIn(typeof (TSINFileProtection));
            formSet.RegisterPlugIn(typeof (TTP1TParentRelation));
            formSet.RegisterPlugIn(typeof (TCurrencyList));
            formSet.RegisterPlugIn(typeof (TForeignCountryList));
            formSet.RegisterPlugIn(typeof (TT1BillingInvoiceGenerator));
            formSet.RegisterPlugIn(typeof (TT4ClergyHousingAllowanceDropDownList));
            formSet.RegisterPlugIn(typeof (TT4FDropDownList));
            formSet.RegisterPlugIn(typeof (TT4TaxiAndHairDropDownList));
            formSet.RegisterPlugIn(typeof (TT1BusinessAutoAllocation));
            formSet.RegisterPlugIn(typeof (TTP1Line106Code));
            formSet.RegisterPlugIn(typeof (TTP1Line148Code));
            formSet.RegisterPlugIn(typeof (TTP1Line153Code));
            formSet.RegisterPlugIn(typeof (TTP1Line206Code));
            formSet.RegisterPlugIn(typeof (TTP1Line249Code));
            formSet.RegisterPlugIn(typeof (TTP1Line276Code));
            formSet.RegisterPlugIn(typeof (TTP1Line287Code));
            formSet.RegisterPlugIn(typeof (TTP1Line296Code));
            formSet.RegisterPlugIn(typeof (TTP1Line461Code));
            formSet.RegisterPlugIn(typeof (T1AdoptionExpenses));
            formSet.RegisterPlugIn(typeof (TT657Years));
            formSet.RegisterPlugIn(typeof (T1DependantName));
            formSet.RegisterPlugIn(typeof (TTP1SParentRelation));
            formSet.RegisterPlugIn(typeof (TS2IncomeList));
            formSet.RegisterPlugIn(typeof (TS2Deductions1List));
            formSet.RegisterPlugIn(typeof (TS2Deductions2List));
            formSet.RegisterPlugIn(typeof (TT777AutoClass));
            formSet.RegisterPlugIn(typeof (TT1CCAClassT2038SList));
            formSet.RegisterPlugIn(typeof (TBusinessFormList));
            formSet.RegisterPlugIn(typeof (TMedicalDependants));
            formSet.RegisterPlugIn(typeof (TT1Dependant));
            formSet.RegisterPlugIn(typeof (TT1DDInstitutionName));
            formSet.RegisterPlugIn(typeof (TT1DDInstitutionNumber));
            formSet.RegisterPlugIn(typeof (TCAISDistrictList));
            formSet.RegisterPlugIn(typeof (TCAISDistrictListCode));
            formSet.RegisterPlugIn(typeof (TNISAQualifyingIncomeSection4));
            formSet.RegisterPlugIn(typeof (TNISAQualifyingIncomeSection5));
            formSet.RegisterPlugIn(typeof (TT1SplitPension));
            formSet.RegisterPlugIn(typeof (TTP1SplitPension));
            formSet.RegisterPlugIn(typeof (TPartnerCCAAutoClass));
            formSet.RegisterPlugIn(typeof (TCAISInventoryList));
            formSet.RegisterPlugIn(typeof (TCAISInventoryListSection8));
            formSet.RegisterPlugIn(typeof (TCAISUnit));
            formSet.RegisterPlugIn(typeof (TCAISPurchaseDescriptionSection10));
            formSet.RegisterPlugIn(typeof (TNISAQualifyingIncome));
            formSet.RegisterPlugIn(typeof (TCAISAccountsDescriptionSection12));
            formSet.RegisterPlugIn(typeof (T1AdjLineList));
            formSet.RegisterPlugIn(typeof (TBusAutoClass));
            formSet.RegisterPlugIn(typeof (T2125SICCode));
            formSet.RegisterPlugIn(typeof (T5013SICCode));
            formSet.RegisterPlugIn(typeof (T2121SICCode));
            formSet.RegisterPlugIn(typeof (T2042SICCode));
            formSet.RegisterPlugIn(typeof (RL15SICCode));
            formSet.RegisterPlugIn(typeof (TP1FarmingSICCode));
            formSet.RegisterPlugIn(typeof (TP1FishingSICCode));
            formSet.RegisterPlugIn(typeof (TP80SICCode));
            formSet.RegisterPlugIn(typeof (T1SpouseSurName));
            formSet.RegisterPlugIn(typeof (TT777DetailsSalariedEmployee));
            formSet.RegisterPlugIn(typeof (TT777DetailsCommissionEmployee));
            formSet.RegisterPlugIn(typeof (TT4ABox20DropDownList));
            formSet.RegisterPlugIn(typeof (TT4ABusinessDropDownList));
            formSet.RegisterPlugIn(typeof (TDonationsTransfer));
            formSet.RegisterPlugIn(typeof (TDonationsUSTransfer));
            formSet.RegisterPlugIn(typeof (TP1DonationsTransfer));
            formSet.RegisterPlugIn(typeof (TP1DonationsUSTransfer));
            formSet.RegisterPlugIn(typeof (TMedicalExpenses));
            formSet.RegisterPlugIn(typeof (TP1MedicalExpenses));
            formSet.RegisterPlugIn(typeof (TP1JSeniorsDateRange));
            formSet.RegisterPlugIn(typeof (TPopulateTaxPlan));
            formSet.RegisterPlugIn(typeof (TTaxPlanTaxGraph));
            formSet.RegisterPlugIn(typeof (TTaxPlanMTRGraph));
            formSet.RegisterPlugIn(typeof (TSplitPensionGraph1));
            formSet.RegisterPlugIn(typeof (TRetirementIncomeTransferGraph));
            formSet.RegisterPlugIn(typeof (TP1RLineList));
            formSet.RegisterPlugIn(typeof (TBusinessAddressList));
            formSet.RegisterPlugIn(typeof (TBusinessCityList));
            formSet.RegisterPlugIn(typeof (TBusinessPostalCodeList));
            formSet.RegisterPlugIn(typeof (TClientAddressList));
        }

        public static bool DoesT1ADJSupportLine(T12011Client client, IFieldDictionaryItem FDItem)
        {
            // Only the group part of the field code is compared. The field's own identity plays no
            // part, and the line number counts only for Schedule1.
            int groupId = FDItem.FieldCode.GroupID;
            if (groupId != client.T1.GroupID)
            {
                // This block is entered for any group other than Schedule1, and also for Schedule1
                // when the line parses to 420. A Schedule1 line that gives any other number,
                // including the default 0, skips the block and is supported. Example: a Schedule1
                // field on line "421" goes straight to the final return true. On line "420" it is
                // compared against every later group, and unless one of them shares Schedule1's ID
                // it ends at the false of the last comparison.
                if (groupId != client.Schedule1.GroupID ||
                    StrUtil.DelphiStrToIntDef(FDItem.LineNumber.Line, 0) == 420)
                {
                    // Schedule2 through Schedule6 share one test. The parentheses don't change its
                    // meaning, because all five IDs must differ from groupId before the next level
                    // is reached.
                    if (groupId != client.Schedule2.GroupID && groupId != client.Schedule3.GroupID &&
                        (groupId != client.Schedule4.GroupID && groupId != client.Schedule5.GroupID) &&
                        groupId != client.Schedule6.GroupID)
                    {
                        // From here on, each level compares groupId with one group held in the
                        // reused variable, and any match skips every deeper block and reaches the
                        // final return true. Because each level only narrows the set, the order of
                        // the comparisons never changes the result.
                        TPrimativeGroup group = client.Schedule7;
                        // Schedule7 through Schedule10 are tested together here, in the same way
                        // as Schedule2 through Schedule6.
                        if (groupId != group.GroupID && groupId != client.Schedule8.GroupID &&
                            (groupId != client.Schedule9.GroupID && groupId != client.Schedule10.GroupID))
                        {
                            group = client.Schedule11;
                            if (groupId != group.GroupID)
                            {
                                group = client.WorldIncome;
                                if (groupId != group.GroupID)
                                {
                                    group = client.NonResident;
                                    if (groupId != group.GroupID)
                                    {
                                        // For each of the twelve prefixes, the NRTC group is
                                        // compared before the MJ group. The plain 428 groups of
                                        // all twelve come after these pairs, and the S11 groups
                                        // come after the 428 groups.
                                        group = client.BC428NRTC;
                                        if (groupId != group.GroupID)
                                        {
                                            group = client.BC428MJ;
                                            if (groupId != group.GroupID)
                                            {
                                                group = client.AB428NRTC;
                                                if (groupId != group.GroupID)
                                                {
                                                    group = client.AB428MJ;
                                                    if (groupId != group.GroupID)
                                                    {
                                                        group = client.SK428NRTC;
                                                        if (groupId != group.GroupID)
                                                        {
                                                            group = client.SK428MJ;
                                                            if (groupId != group.GroupID)
                                                            {
                                                                group = client.MB428NRTC;
                                                                if (groupId != group.GroupID)
                                                                {
                                                                    group = client.MB428MJ;
                                                                    if (groupId != group.GroupID)
                                                                    {
                                                                        group = client.ON428NRTC;
                                                                        if (groupId != group.GroupID)
                                                                        {
                                                                            group = client.ON428MJ;
                                                                            if (groupId != group.GroupID)
                                                                            {
                                                                                group = client.NB428NRTC;
                                                                                if (groupId != group.GroupID)
                                                                                {
                                                                                    group = client.NB428MJ;
                                                                                    if (groupId != group.GroupID)
                                                                                    {
                                                                                        group = client.NS428NRTC;
                                                                                        if (groupId != group.GroupID)
                                                                                        {
                                                                                            group = client.NS428MJ;
                                                                                            if (groupId != group.GroupID)
                                                                                            {
                                                                                                group = client.PE428NRTC;
                                                                                                if (groupId != group.GroupID)
                                                                                                {
                                                                                                    group = client.PE428MJ;
                                                                                                    if (groupId != group.GroupID)
                                                                                                    {
                                                                                                        group = client.NF428NRTC;
                                                                                                        if (groupId != group.GroupID)
                                                                                                        {
                                                                                                            group = client.NF428MJ;
                                                                                                            if (groupId != group.GroupID)
                                                                                                            {
                                                                                                                group = client.YT428NRTC;
                                                                                                                if (groupId != group.GroupID)
                                                                                                                {
                                                                                                                    group = client.YT428MJ;
                                                                                                                    if (groupId != group.GroupID)
                                                                                                                    {
                                                                                                                        group = client.NT428NRTC;
                                                                                                                        if (groupId != group.GroupID)
                                                                                                                        {
                                                                                                                            group = client.NT428MJ;
                                                                                                                            if (groupId != group.GroupID)
                                                                                                                            {
                                                                                                                                group = client.NU428NRTC;
                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                {
                                                                                                                                    group = client.NU428MJ;
                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                    {
                                                                                                                                        group = client.BC428;
                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                        {
                                                                                                                                            group = client.AB428;
                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                            {
                                                                                                                                                group = client.SK428;
                                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                                {
                                                                                                                                                    group = client.MB428;
                                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                                    {
                                                                                                                                                        group = client.ON428;
                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                        {
                                                                                                                                                            group = client.NB428;
                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                            {
                                                                                                                                                                group = client.NS428;
                                                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                                                {
                                                                                                                                                                    group = client.PE428;
                                                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                                                    {
                                                                                                                                                                        group = client.NF428;
                                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                                        {
                                                                                                                                                                            group = client.YT428;
                                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                                            {
                                                                                                                                                                                group = client.NT428;
                                                                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                                                                {
                                                                                                                                                                                    group = client.NU428;
                                                                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                                                                    {
                                                                                                                                                                                        // These are the S11 groups, in the same order of
                                                                                                                                                                                        // prefixes as the 428 groups above.
                                                                                                                                                                                        group = client.BCS11;
                                                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                                                        {
                                                                                                                                                                                            group = client.ABS11;
                                                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                                                            {
                                                                                                                                                                                                group = client.SKS11;
                                                                                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                                                                                {
                                                                                                                                                                                                    group = client.MBS11;
                                                                                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                                                                                    {
                                                                                                                                                                                                        group = client.ONS11;
                                                                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                                                                        {
                                                                                                                                                                                                            group = client.NBS11;
                                                                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                                                                            {
                                                                                                                                                                                                                group = client.NSS11;
                                                                                                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                                                                                                {
                                                                                                                                                                                                                    group = client.PES11;
                                                                                                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                                                                                                    {
                                                                                                                                                                                                                        group = client.NFS11;
                                                                                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                                                                                        {
                                                                                                                                                                                                                            group = client.YTS11;
                                                                                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                group = client.NTS11;
                                                                                                                                                                                                                                if (groupId != group.GroupID)
                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                    group = client.NUS11;
                                                                                                                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                        // T2209, T2209S and T1272 close the chain. A new
                                                                                                                                                                                                                                        // supported group can be added as one more level
                                                                                                                                                                                                                                        // anywhere in it without changing how the other
                                                                                                                                                                                                                                        // groups are treated.
                                                                                                                                                                                                                                        group = client.T2209;
                                                                                                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                            group = client.T2209S;
                                                                                                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                group = client.T1272;
                                                                                                                                                                                                                                                // This is the only path that can yield false: a
                                                                                                                                                                                                                                                // group that matched none of the earlier comparisons
                                                                                                                                                                                                                                                // is supported only if it is T1272's.
                                                                                                                                                                                                                                                return groupId == group.GroupID;
                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                }
                                                                                                                                                                                                                            }
                                                                                                                                                                                                                        }
                                                                                                                                                                                                                    }
                                                                                                                                                                                                                }
                                                                                                                                                                                                            }
                                                                                                                                                                                                        }
                                                                                                                                                                                                    }
                                                                                                                                                                                                }
                                                                                                                                                                                            }
                                                                                                                                                                                        }
                                                                                                                                                                                    }
                                                                                                                                                                                }
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached directly for T1 and for Schedule1 lines other than 420, and for every other
            // group that matched one of the comparisons along the chain.
            return true;
        }

        /// <summary>
        /// Returns the English descriptions of the NISAArray codes, each paired with its int code
        /// as the list object, after dropping the codes excluded for ClientTableName.
        /// "T1164QualifyingIncome" drops ExclusionListSection4 and "T1164QualifyingExpenses" drops
        /// ExclusionListSection5. The match is exact and case-sensitive, so any other name, or
        /// null, drops nothing. The English language set is read with no check that it exists.
        /// </summary>
        public static TNISAAlphaList GetNISAAlphaList(string ClientTableName, IGPFormSet formSet)
        {
            TNISAAlphaList frenchList = new TNISAAlphaList();
            // Each description is looked up by the item's ResourceCode in these English strings,
            // so code 9371 takes its text from entry 69371.
            ISparseStrings strings = (ISparseStrings) formSet.GetLanguageSet(LanguageType.ltEnglish).Strings;
            // This list holds boxed ints. ArrayList.Contains compares with Equals, so a boxed code
            // matches another boxed int of the same value even though they are different objects.
            ArrayList arrayList = new ArrayList();
            TNISAAlphaList tnisaAlphaList1 = null;
            // Example: for "T1164QualifyingIncome" the exclusion list gets 9662, 9663 and 9664, so
            // only the items for 9371, 9372 and 9373 pass the loops below.
            if ("T1164QualifyingIncome".Equals(ClientTableName))
            {
                // The values are copied into the local list on each call, so the static exclusion
                // array is only read and never modified.
                foreach (int num in ExclusionListSection4)
                    arrayList.Add(num);
            }
            else if ("T1164QualifyingExpenses".Equals(ClientTableName))
            {
                // Example: for "T1164QualifyingExpenses" the codes 9371, 9372 and 9373 are
                // excluded, leaving 9662, 9663 and 9664.
                foreach (int num in ExclusionListSection5)
                    arrayList.Add(num);
            }
            TNISAAlphaList tnisaAlphaList2 = new TNISAAlphaList();
            // Sorted is switched on before the first AddObject, and it is set to true again just
            // before the list is returned.
            tnisaAlphaList2.Sorted = true;
            tnisaAlphaList1 = tnisaAlphaList2;
            // The upper bound is inclusive: GetUpperBound(0) is Length - 1, so with six entries
            // the loop visits indexes 0 to 5.
            for (int index = 0; index <= NISAArray.GetUpperBound(0); ++index)
            {
                // Each kept code adds its description text with the code boxed as the item's
                // object, so a chosen text can be mapped back to its code.
                if (!arrayList.Contains((object) NISAArray[index].Code))
                    tnisaAlphaList1.AddObject(strings[NISAArray[index].ResourceCode], (object) NISAArray[index].Code);
            }
            // The French pass runs only when the two-argument GetLanguageSet call finds a French
            // set; the one-argument call then fetches that set's strings.
            if (formSet.GetLanguageSet(LanguageType.ltFrench, false) != null)
            {
                strings = (ISparseStrings) formSet.GetLanguageSet(LanguageType.ltFrench).Strings;
                // This pass uses the same exclusion list as the English pass, so frenchList holds
                // the same codes as the English list, each with its French text.
                for (int index = 0; index <= NISAArray.GetUpperBound(0); ++index)
                {
                    if (!arrayList.Contains((object) NISAArray[index].Code))
                        frenchList.AddObject(strings[NISAArray[index].ResourceCode], (object) NISAArray[index].Code);
                }
            }
            tnisaAlphaList1.Sorted = true;
            return tnisaAlphaList1;
        }

        /// <summary>
        /// Returns the NISAArray items themselves rather than their text, in array order and
        /// unsorted, minus the codes excluded for ClientTableName. The exact-match rule is the same
        /// as in GetNISAAlphaList. No strings are looked up, so no form set is needed. Example:
        /// "T1164QualifyingExpenses" returns the items for 9662, 9663 and 9664.
        /// </summary>
        public static TNISACodeList GetNISACodeList(string ClientTableName)
        {
            ArrayList arrayList = new ArrayList();
            // This is the same table-name test as in GetNISAAlphaList. If the two ever differed, a
            // table's code list and its text list would hold different codes.
            if ("T1164QualifyingIncome".Equals(ClientTableName))
            {
                foreach (int num in ExclusionListSection4)
                    arrayList.Add(num);
            }
            else if ("T1164QualifyingExpenses".Equals(ClientTableName))
            {
                foreach (int num in ExclusionListSection5)
                    arrayList.Add(num);
            }
            TNISACodeList tnisaCodeList = new TNISACodeList();
            // This is the same inclusive GetUpperBound loop as in GetNISAAlphaList. An empty
            // NISAArray would give an upper bound of -1 and therefore an empty list.
            for (int index = 0; index <= NISAArray.GetUpperBound(0); ++index)
            {
                if (!arrayList.Contains((object) NISAArray[index].Code))
                    tnisaCodeList.Add(NISAArray[index]);
            }
            // With no exclusion the result has all six items, in array order: 9371, 9372, 9373,
            // 9662, 9663, 9664.
            return tnisaCodeList;
        }

        /// <summary>
        /// Builds the code list for a CAIS table named by a one-letter type. "A" excludes
        /// ExclusionListSection10 and also every NISAArray item whose Category is
        /// gtLargeIncomeObjectionCategory. "C" excludes ExclusionListSection12. "B" excludes
        /// nothing but gets no expense codes. For every type except "B", the non-excluded entries
        /// of CAISExpenseCodeArray follow the NISAArray items, and those entries are not filtered
        /// by category. Any other value, including null, excludes nothing and adds the expense
        /// codes.
        /// </summary>
        public static TNISACodeList GetCAISOtherCodeList(string tableType)
        {
            TNISACodeList tnisaCodeList = new TNISACodeList();
            // This is a typed List<int>, unlike the ArrayList of the NISA builders, so Contains
            // compares the int codes directly.
            List<int> intList = new List<int>();
            if ("A".Equals(tableType))
                intList.AddRange((IEnumerable<int>) ExclusionListSection10);
            else if ("C".Equals(tableType))
                intList.AddRange((IEnumerable<int>) ExclusionListSection12);
            for (int index = 0; index <= NISAArray.GetUpperBound(0); ++index)
            {
                // Read this as: keep the code unless it is excluded, and for type "A" also unless
                // its category is gtLargeIncomeObjectionCategory. The category half takes effect
                // only when tableType is "A". Example: for "C", 9371 to 9373 are dropped and 9662
                // to 9664 are kept whatever their category.
                if (!intList.Contains(NISAArray[index].Code) &&
                    ("A".CompareTo(tableType) != 0 ||
                     "A".CompareTo(tableType) == 0 &&
                     NISAArray[index].Category != TNISACategory.gtLargeIncomeObjectionCategory))
                    tnisaCodeList.Add(NISAArray[index]);
            }
            // CompareTo returns 0 only for an equal string, and "B".CompareTo(null) is positive,
            // so a null tableType also gets the expense codes.
            if ("B".CompareTo(tableType) != 0)
            {
                // CAISExpenseCodeArray is bounded with Length and NISAArray with GetUpperBound;
                // both forms cover every index.
                for (int index = 0;
                    index < T12011CAISAttachments.CAISExpenseCodeArray.Length;
                    ++index)
                {
                    // The exclusion list applies to expense codes as well, so for "A" and "C" an
                    // expense entry whose code is 9371, 9372 or 9373 is dropped. Each kept entry
                    // is wrapped in a new TNISAItem built from it, while the NISAArray entries
                    // above are passed to Add as they are.
                    if (!intList.Contains(T12011CAISAttachments.CAISExpenseCodeArray[index].Code))
                        tnisaCodeList.Add(
                            new TNISAItem(T12011CAISAttachments.CAISExpenseCodeArray[index]));
                }
            }
            return tnisaCodeList;
        }

        /// <summary>
        /// Builds the text list for a CAIS table in several passes. First come the English
        /// descriptions of NISAArray, skipping gtLargeIncomeObjectionCategory items for type "A".
        /// Unless the type is "B", the English descriptions of CAISExpenseCodeArray follow. When a
        /// French set exists, the same entries are added again in French. Everything goes into one
        /// list, which is sorted at the end. Unlike GetCAISOtherCodeList, no exclusion list is
        /// applied, so 9371 to 9373 stay in for "A" and "C".
        /// </summary>
        public static TLineList GetCAISOtherDescriptionList(IGPFormSet formSet, string tableType)
        {
            TLineList lineList = new TLineList();
            ISparseStrings strings = (ISparseStrings) formSet.GetLanguageSet(LanguageType.ltEnglish).Strings;
            for (int index = 0; index < NISAArray.Length; ++index)
            {
                TNISAItem itemValue = NISAArray[index];
                // tableType must not be null here, because CompareTo is called on it and a null
                // would throw NullReferenceException. Example: "B" keeps all six NISAArray items
                // and gets no expense codes, so with a French set present the list ends with 12
                // entries, each code appearing twice.
                if (tableType.CompareTo("A") != 0 ||
                    tableType.CompareTo("A") == 0 &&
                    NISAArray[index].Category != TNISACategory.gtLargeIncomeObjectionCategory)
                    lineList.AddObject(strings[itemValue.ResourceCode], (object) itemValue.Code);
            }
            if ("B".CompareTo(tableType) != 0)
            {
                for (int index = 0;
                    index < T12011CAISAttachments.CAISExpenseCodeArray.Length;
                    ++index)
                {
                    // Expense entries are added with neither an exclusion test nor a category
                    // test; the "B" check above is their only filter.
                    TNISAItem cisExpenseCode =
                        T12011CAISAttachments.CAISExpenseCodeArray[index];
                    lineList.AddObject(strings[cisExpenseCode.ResourceCode], (object) cisExpenseCode.Code);
                }
            }
            // The French entries go into the same lineList as the English ones, and an entry
            // records only its text and code, not its language. A code therefore appears once
            // under each of its two descriptions.
            if (formSet.GetLanguageSet(LanguageType.ltFrench, false) != null)
            {
                ISparseStrings sparseStrings =
                    (ISparseStrings) formSet.GetLanguageSet(LanguageType.ltFrench).Strings;
                for (int index = 0; index <= NISAArray.GetUpperBound(0); ++index)
                {
                    TNISAItem itemValue = NISAArray[index];
                    // This is the same category test as in the English pass, written with "A" as
                    // the receiver. For a non-null tableType the two forms give the same answer.
                    if ("A".CompareTo(tableType) != 0 ||
                        "A".CompareTo(tableType) == 0 &&
                        NISAArray[index].Category != TNISACategory.gtLargeIncomeObjectionCategory)
                        lineList.AddObject(sparseStrings[itemValue.ResourceCode], (object) itemValue.Code);
                }
                if ("B".CompareTo(tableType) != 0)
                {
                    for (int index = 0;
                        index < T12011CAISAttachments.CAISExpenseCodeArray.Length;
                        ++index)
                    {
                        TNISAItem cisExpenseCode =
                            T12011CAISAttachments.CAISExpenseCodeArray[index];
                        lineList.AddObject(sparseStrings[cisExpenseCode.ResourceCode], (object) cisExpenseCode.Code);
                    }
                }
            }
            // Sorted is set only after all entries, English and French, have been added.
            lineList.Sorted = true;
            return lineList;
        }
    }
}
