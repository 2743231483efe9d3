using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Field;
using ProFileTL.FormSet;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The 2012 plug-in registration and adjustment-line rule. The code, exclusion and institution lists and
    /// the list builders are 2011's (T12011Attachments), which don't change.
    /// </summary>
    public class T12012Attachments : T12011Attachments
    {
        /// <summary>
        /// Codes left out of the list of section 11 of the balancing attachment: none is known to be, so it lists them all.
        /// </summary>
        public static int[] ExclusionListSection11 = { };

        /// <summary>
        /// Makes every field plug-in of this module known to the form set. A type left out here is
        /// never offered to its fields, so each new plug-in class must be added to this list.
        /// </summary>
        public static new void RegisterPlugIns(IGPFormSet formSet)
        {
            // This method hides the 2011 method of the same name. It does not override it, since
            // static methods cannot be virtual. A call written as
            // T12011Attachments.RegisterPlugIns still runs the 2011 list, and this method never
            // calls the base one. So every plug-in the 2012 forms need must be listed here, even
            // when the 2011 list already has it.
            formSet.RegisterPlugIn(typeof (T1164NISACode));
            // Each unqualified type name in these calls is looked up first among nested types of
            // this class and its base classes, then in Intuit.Tax.Canada.T12012.Client, and only
            // then in the namespaces brought in by using directives. A 2012 class given the same
            // name as a 2011 one is therefore picked here with no change to this line. A name
            // found in two imported namespaces at the same level stops the build as ambiguous.
            formSet.RegisterPlugIn(typeof (T1164NISACodeSection4));
            // The section 4, 5 and 11 variants each get their own call, as the
            // TNISAQualifyingIncome variants do further down. No entry in this list stands in for
            // another type, so a new section variant needs a line of its own.
            formSet.RegisterPlugIn(typeof (T1164NISACodeSection5));
            formSet.RegisterPlugIn(typeof (T1164NISACodeSection11));
            formSet.RegisterPlugIn(typeof (T1AdjContextMenu));
            formSet.RegisterPlugIn(typeof (TP1RContextMenu));
            // TMedicalExpenses and TP1MedicalExpenses are separate types with separate entries,
            // like the other T and TP1 pairs in this list. Registering one does nothing here for
            // the other.
            formSet.RegisterPlugIn(typeof (TMedicalExpenses));
            formSet.RegisterPlugIn(typeof (TP1MedicalExpenses));
            formSet.RegisterPlugIn(typeof (TNISAQualifyingIncome));
            formSet.RegisterPlugIn(typeof (T5013IncomeCode));
            // The six business address and city plug-ins are one type per field kind. Leaving one
            // out affects only the fields that use that type; the others still get theirs.
            formSet.RegisterPlugIn(typeof (TBusinessAddressAptList));
            formSet.RegisterPlugIn(typeof (TBusinessAddressList));
            formSet.RegisterPlugIn(typeof (TBusinessAddressNumberList));
            formSet.RegisterPlugIn(typeof (TBusinessAddressStreetList));
            formSet.RegisterPlugIn(typeof (TBusinessCityList));
            formSet.RegisterPlugIn(typeof (TBusinessPostalCodeList));
            formSet.RegisterPlugIn(typeof (TCAISDistrictList));
            formSet.RegisterPlugIn(typeof (TCAISDistrictListCode));
            formSet.RegisterPlugIn(typeof (TCAISInventoryList));
            formSet.RegisterPlugIn(typeof (TClientAddressList));
            formSet.RegisterPlugIn(typeof (TMaritalStatus));
            formSet.RegisterPlugIn(typeof (TNISAQualifyingIncomeSection4));
            formSet.RegisterPlugIn(typeof (TNISAQualifyingIncomeSection5));
            formSet.RegisterPlugIn(typeof (TP1JSeniorsDateRange));
            formSet.RegisterPlugIn(typeof (TP1RLineList));
            formSet.RegisterPlugIn(typeof (TPartnerCCAAutoClass));
            formSet.RegisterPlugIn(typeof (TPopulateTaxPlan));
            formSet.RegisterPlugIn(typeof (TT1CanadianProvince));
            // Institution name and number are two plug-ins. Both lines are needed for both kinds
            // of field to be served.
            formSet.RegisterPlugIn(typeof (TT1DDInstitutionName));
            formSet.RegisterPlugIn(typeof (TT1DDInstitutionNumber));
            formSet.RegisterPlugIn(typeof (TT1ProvList));
            formSet.RegisterPlugIn(typeof (TT1Province));
            formSet.RegisterPlugIn(typeof (TT1Relationship));
            formSet.RegisterPlugIn(typeof (TTP1Line106Code));
            formSet.RegisterPlugIn(typeof (TTP1Line148Code));
            formSet.RegisterPlugIn(typeof (TTP1Line153Code));
            formSet.RegisterPlugIn(typeof (TTP1Line206Code));
            formSet.RegisterPlugIn(typeof (TTP1Line249Code));
            formSet.RegisterPlugIn(typeof (TTP1TParentRelation));
            formSet.RegisterPlugIn(typeof (TTaxPlanMTRGraph));
            formSet.RegisterPlugIn(typeof (TTaxPlanTaxGraph));
            // The SICCode plug-ins are one type per form, eight in all. A further form of this
            // kind needs its own type and its own line here.
            formSet.RegisterPlugIn(typeof (T2125SICCode));
            formSet.RegisterPlugIn(typeof (T5013SICCode));
            formSet.RegisterPlugIn(typeof (T2121SICCode));
            formSet.RegisterPlugIn(typeof (T2042SICCode));
            formSet.RegisterPlugIn(typeof (RL15SICCode));
            formSet.RegisterPlugIn(typeof (TP1FarmingSICCode));
            formSet.RegisterPlugIn(typeof (TP1FishingSICCode));
            // Each type appears exactly once in this list of 49 calls.
            formSet.RegisterPlugIn(typeof (TP80SICCode));
        }

        /// <summary>
        /// Decides whether an adjustment request may cover a field. The answer is true when the
        /// field's group is the main return, a schedule from 1 to 11, the world income or
        /// non-resident group, or a provincial or territorial form, and false for any other group.
        /// </summary>
        public static bool DoesT1ADJSupportLine(T12012Client client, IFieldDictionaryItem FDItem)
        {
            // A null FDItem throws here, and a null client throws on the next test, before any
            // answer is given. The group ID is read once, and every test below compares against
            // this value. LineNumber is read only for fields on Schedule 1, because the || test
            // stops at its first true operand.
            int groupId = FDItem.FieldCode.GroupID;
            // Fields on the main return itself are always allowed and skip every check below.
            if (groupId != client.T1.GroupID)
            {
                // Schedule 1 is allowed except for line 420. A line number that does not parse
                // counts as 0 and stays allowed.
                if (groupId != client.Schedule1.GroupID ||
                    StrUtil.DelphiStrToIntDef(FDItem.LineNumber.Line, 0) == 420)
                {
                    // The rest of the chain only compares group IDs. When any comparison matches,
                    // control falls through to the final return true.
                    if (groupId != client.Schedule2.GroupID && groupId != client.Schedule3.GroupID &&
                        (groupId != client.Schedule4.GroupID && groupId != client.Schedule5.GroupID) &&
                        groupId != client.Schedule6.GroupID)
                    {
                        // The variable is only reused to hold the group being compared. Its last
                        // value has no effect after the chain ends.
                        TPrimativeGroup group = client.Schedule7;
                        if (groupId != group.GroupID && groupId != client.Schedule8.GroupID &&
                            (groupId != client.Schedule9.GroupID && groupId != client.Schedule10.GroupID))
                        {
                            // Schedule 11 gets its own level instead of joining the && test above.
                            // Either form sends a match straight to the final return true, so the
                            // split has no effect on the result.
                            group = client.Schedule11;
                            if (groupId != group.GroupID)
                            {
                                // World income and non-resident are tested after the schedules.
                                // Every test is an equality against the same ID, and any match
                                // gives true. So the order of the chain changes only how many
                                // groups are read before a match, never the answer.
                                group = client.WorldIncome;
                                if (groupId != group.GroupID)
                                {
                                    group = client.NonResident;
                                    if (groupId != group.GroupID)
                                    {
                                        // The provincial and territorial forms follow in four
                                        // sets: NRTC and MJ in pairs, then the plain 428 forms,
                                        // then the S11 forms. Each set runs over the same twelve
                                        // codes in the same order: BC, AB, SK, MB, ON, NB, NS, PE,
                                        // NF, YT, NT and NU.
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
                                                                                                                                    // This closes the NRTC and MJ pairs, 24 groups in
                                                                                                                                    // all. A group is read only when every test before
                                                                                                                                    // it failed, so later groups are never touched for a
                                                                                                                                    // field that matched earlier.
                                                                                                                                    group = client.NU428MJ;
                                                                                                                                    if (groupId != group.GroupID)
                                                                                                                                    {
                                                                                                                                        // Each set tests its groups on its own, and a code
                                                                                                                                        // listed in one set is not covered by the others. A
                                                                                                                                        // form for a new code has to be added to every set
                                                                                                                                        // in which it is to be accepted.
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
                                                                                                                                                                                                                                        // T2209, T2209S and T1272 close the chain and are
                                                                                                                                                                                                                                        // accepted in the same way as every group above.
                                                                                                                                                                                                                                        group = client.T2209;
                                                                                                                                                                                                                                        if (groupId != group.GroupID)
                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                            group = client.T2209S;
                                                                                                                                                                                                                                            if (groupId != group.GroupID)
                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                // Last group in the chain. A field whose group
                                                                                                                                                                                                                                                // matches none of the listed groups gets false here.
                                                                                                                                                                                                                                                group = client.T1272;
                                                                                                                                                                                                                                                // To add a group after T1272, turn this line into
                                                                                                                                                                                                                                                // another != test with the new group's test nested
                                                                                                                                                                                                                                                // inside it. A match on T1272 then still falls to
                                                                                                                                                                                                                                                // the final return true. A group inserted anywhere
                                                                                                                                                                                                                                                // else in the chain must likewise have its match
                                                                                                                                                                                                                                                // skip the inner block rather than return false.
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
            // Reached by every branch in which the group matched.
            return true;
        }
    }
}
