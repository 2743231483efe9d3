/*
 * Builds all of the form groups that T12012Client holds. The Groups list's capacity is set to 1238
 * first, and then one group object is constructed per member and stored in the member whose name
 * matches the string passed. Four classes are used: TSingleGroup and TExpandingGroup for most
 * groups, and TMultiSingle and TMultiExpanding for families such as T2032, T2125, T776, TP80 and
 * TaxPlan. Each constructor receives this client instance, a name string and three integers, and
 * the group constructors give those integers their meaning. The method holds no branching and no
 * other state, so what it produces depends only on the literal values and the order of the
 * assignments.
 */
using Intuit.Tax.Engine.Group;
using System.Collections.Generic;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Provides methods and properties for working with the client tax forms.
    /// </summary>
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        /// <summary>
        /// Create the tax form groups for each Tax form.
        /// </summary>
        protected override void CreateGroups()
        {
            ((List<TPrimativeGroup>)this.Groups).Capacity = 1238;
            // Counting from this AB428 assignment through the final YTS2A one gives exactly 1238
            // constructions, which matches the capacity set just before, so adding or removing a
            // group and changing that number together keeps the list sized exactly. The cast
            // requires Groups to be a List<TPrimativeGroup> at run time, or it throws
            // InvalidCastException. If Groups already held more than 1238 items, List<T> would
            // reject the smaller Capacity with ArgumentOutOfRangeException. Going past 1238 only
            // makes the list enlarge itself.
            AB428 = new TSingleGroup(this, "AB428", 168, 1, 4);
            // A 428MJ TSingleGroup exists for each two-letter prefix that also has a 428 group:
            // AB, BC, MB, NB, NF, NS, NT, NU, ON, PE, SK and YT. Ten of these twelve pass 151 as
            // the first argument, while PE428MJ passes 155 and SK428MJ passes 153. NS428MJ is the
            // only one whose third argument is 4 instead of 0, so it cannot be made to match the
            // others without a deliberate change.
            AB428MJ = new TSingleGroup(this, "AB428MJ", 151, 0, 0);
            // All twelve 428NRTC groups, from AB428NRTC through YT428NRTC, are TSingleGroup
            // instances built with the same triple (66, 0, 5). The values are repeated as literals
            // on each line rather than shared through a constant, so a change to one prefix's
            // triple leaves the other eleven untouched unless each line is edited.
            AB428NRTC = new TSingleGroup(this, "AB428NRTC", 66, 0, 5);
            // The Credits single groups pass 139 as the first argument for every prefix except MB,
            // whose MBCredits passes 153. The third argument is 2 for MBCredits, NBCredits and
            // ONCredits and 0 for the rest. As a worked comparison, ABCredits (139, 0, 0) and
            // NBCredits (139, 0, 2) differ only in that last value.
            ABCredits = new TSingleGroup(this, "ABCredits", 139, 0, 0);
            // The CreditsAllowableAmount expanding groups use (5, 2, 5) for ten prefixes.
            // NTCreditsAllowableAmount and YTCreditsAllowableAmount pass (5, 2, 0) instead. Those
            // two prefixes, together with NU, are also the only ones that get a
            // CreditsCostOfLivingCredit group.
            ABCreditsAllowableAmount = new TExpandingGroup(this, "ABCreditsAllowableAmount", 5, 2, 5);
            // Each CreditsDisabilityTransferTable and each CreditsTuitionEducationTable is built
            // with (20, 5, 0), so in every prefix these two groups differ only in their name
            // string. T1DisabilityTransferTable (11, 3, 0) and T1TuitionEducationTable (11, 3, 0)
            // follow the same pairing with their own values.
            ABCreditsDisabilityTransferTable = new TExpandingGroup(this, "ABCreditsDisabilityTransferTable", 20, 5, 0);
            // AB is the one prefix with two political groups, ABCreditsPoliticalAnnual and
            // ABCreditsPoliticalSenatorial, both (8, 0, 0). BC, MB, NB, NF, NS, NT, NU, PE, SK and
            // YT each get a single CreditsPolitical group with the same triple. The ON prefix's
            // (8, 0, 0) political group is ON479political, and NB428MJPolitical and
            // PE428MJPolitical reuse the same triple as well.
            ABCreditsPoliticalAnnual = new TExpandingGroup(this, "ABCreditsPoliticalAnnual", 8, 0, 0);
            ABCreditsPoliticalSenatorial = new TExpandingGroup(this, "ABCreditsPoliticalSenatorial", 8, 0, 0);
            // CreditsTable and CreditsTable2 take (4, 6, 2) in every prefix, and CreditsTable3
            // takes (2, 1, 0). The (4, 6, 2) triple also appears in MB428MJDependants,
            // SK428MJDependants, Schedule5Table, Schedule5Table2, T1OtherCreditsDependantTable and
            // T1OtherCreditsInfirmDependantTable. Checking those groups side by side can help when
            // one of them changes.
            ABCreditsTable = new TExpandingGroup(this, "ABCreditsTable", 4, 6, 2);
            ABCreditsTable2 = new TExpandingGroup(this, "ABCreditsTable2", 4, 6, 2);
            ABCreditsTable3 = new TExpandingGroup(this, "ABCreditsTable3", 2, 1, 0);
            ABCreditsTuitionEducationTable = new TExpandingGroup(this, "ABCreditsTuitionEducationTable", 20, 5, 0);
            // S11 groups are (30, 0, 1) and S2A groups are (30, 0, 0) for every prefix except NU
            // and YT, which pass 36 as the first argument in both places: NUS11 and YTS11 take
            // (36, 0, 1), and NUS2A and YTS2A take (36, 0, 0). Every S2 group, in contrast, is
            // (22, 0, 1) with no exceptions.
            ABS11 = new TSingleGroup(this, "ABS11", 30, 0, 1);
            ABS2 = new TSingleGroup(this, "ABS2", 22, 0, 1);
            ABS2A = new TSingleGroup(this, "ABS2A", 30, 0, 0);
            // AutoAllocationBusiness is the first TMultiExpanding built here. The class is chosen
            // group by group rather than by name prefix: AutoBusiness, next, is a TMultiSingle,
            // while Bankrupt and the AB and BC groups around it are TSingleGroup or
            // TExpandingGroup.
            AutoAllocationBusiness = new TMultiExpanding(this, "AutoAllocationBusiness", 9, 1, 2);
            // AutoBusiness, T777Auto and TP59Auto are all TMultiSingle with (100, 3, 4), and each
            // has a Lease companion built with (45, 0, 1). Their CCA companions differ in the
            // first argument: AutoBusinessCCA passes 27, T777AutoCCA passes 25, and TP59AutoCCA
            // passes 22.
            AutoBusiness = new TMultiSingle(this, "AutoBusiness", 100, 3, 4);
            AutoBusinessCCA = new TMultiExpanding(this, "AutoBusinessCCA", 27, 0, 2);
            AutoBusinessLease = new TMultiExpanding(this, "AutoBusinessLease", 45, 0, 1);
            // Bankrupt stands alone with (80, 1, 2) and no companion tables. Its position between
            // AutoBusinessLease and BC428 follows the case-insensitive alphabetical order that the
            // assignments keep.
            Bankrupt = new TSingleGroup(this, "Bankrupt", 80, 1, 2);
            // The twelve 428 groups pass 168 as the first argument for AB, BC, NB, NF, NT, NU and
            // YT; 170 for MB; 171 for NS and PE; 178 for ON; and 179 for SK. The third argument is
            // 4 except in NS428, which passes 5. AB428 is the only one whose second argument is 1
            // rather than 0.
            BC428 = new TSingleGroup(this, "BC428", 168, 0, 4);
            BC428MJ = new TSingleGroup(this, "BC428MJ", 151, 0, 0);
            // Every group whose name ends in Toni is a TExpandingGroup built with (7, 0, 0).
            // Eleven prefixes, BC through YT, have both a 428MJToni and a 428Toni group, and
            // Schedule1Toni matches them. T1237TONI also takes (7, 0, 0), but TaxPlanTONI is a
            // TMultiExpanding with (3, 1, 0), so the suffix alone does not fix the class or the
            // values.
            BC428MJToni = new TExpandingGroup(this, "BC428MJToni", 7, 0, 0);
            BC428NRTC = new TSingleGroup(this, "BC428NRTC", 66, 0, 5);
            BC428Toni = new TExpandingGroup(this, "BC428Toni", 7, 0, 0);
            // The 479 groups share no common triple. BC479 is (90, 1, 2), MB479 (98, 2, 6), NS479
            // (50, 0, 0), NT479 (52, 0, 2), NU479 (50, 0, 2), ON479 (121, 6, 6), SK479 (51, 0, 5)
            // and YT479 (48, 0, 0), so each line has to be read on its own.
            BC479 = new TSingleGroup(this, "BC479", 90, 1, 2);
            BCCredits = new TSingleGroup(this, "BCCredits", 139, 0, 0);
            BCCreditsAllowableAmount = new TExpandingGroup(this, "BCCreditsAllowableAmount", 5, 2, 5);
            BCCreditsDisabilityTransferTable = new TExpandingGroup(this, "BCCreditsDisabilityTransferTable", 20, 5, 0);
            BCCreditsPolitical = new TExpandingGroup(this, "BCCreditsPolitical", 8, 0, 0);
            BCCreditsTable = new TExpandingGroup(this, "BCCreditsTable", 4, 6, 2);
            BCCreditsTable2 = new TExpandingGroup(this, "BCCreditsTable2", 4, 6, 2);
            BCCreditsTable3 = new TExpandingGroup(this, "BCCreditsTable3", 2, 1, 0);
            BCCreditsTuitionEducationTable = new TExpandingGroup(this, "BCCreditsTuitionEducationTable", 20, 5, 0);
            BCS11 = new TSingleGroup(this, "BCS11", 30, 0, 1);
            // BCS12 and ONS12 both pass 7 and 3 as their first two arguments and differ in the
            // third: 2 for BC and 3 for ON. Each has a RenoTable expanding group built with (2, 3,
            // 0), and these are the only two prefixes with S12 groups.
            BCS12 = new TSingleGroup(this, "BCS12", 7, 3, 2);
            BCS12RenoTable = new TExpandingGroup(this, "BCS12RenoTable", 2, 3, 0);
            BCS2 = new TSingleGroup(this, "BCS2", 22, 0, 1);
            BCS2A = new TSingleGroup(this, "BCS2A", 30, 0, 0);
            // BeginningCF and EndingCF are built identically with (53, 0, 0). Their TP1
            // counterparts differ from each other: TP1BeginningCF takes (46, 0, 0) and TP1EndingCF
            // takes (46, 1, 2).
            BeginningCF = new TSingleGroup(this, "BeginningCF", 53, 0, 0);
            // CapGainsTable (34, 2, 4) is an expanding group with no single group sharing its
            // prefix. This shows that a TExpandingGroup does not need a TSingleGroup partner to be
            // constructed here.
            CapGainsTable = new TExpandingGroup(this, "CapGainsTable", 34, 2, 4);
            // COA (2, 12, 0) and DC905 (6, 20, 7) pass a second argument larger than the first.
            // This method places no ordering or range rule on the three integers, and any such
            // checks would sit in the group constructors.
            COA = new TSingleGroup(this, "COA", 2, 12, 0);
            // CPT20 (30, 21, 0) and CPT20DetailsTable (30, 20, 0) share the first argument 30 and
            // differ by one in the second.
            CPT20 = new TSingleGroup(this, "CPT20", 30, 21, 0);
            CPT20DetailsTable = new TExpandingGroup(this, "CPT20DetailsTable", 30, 20, 0);
            DC905 = new TSingleGroup(this, "DC905", 6, 20, 7);
            EETC = new TExpandingGroup(this, "EETC", 20, 2, 0);
            EndingCF = new TSingleGroup(this, "EndingCF", 53, 0, 0);
            // ForeignSummary (14, 1, 0) and ForeignTable (14, 3, 1) share the first argument, as
            // do TP1ForeignSummary (15, 1, 0) and TP1ForeignTable (15, 3, 1). This is the same
            // pairing seen in the many Summary and Table groups further on.
            ForeignSummary = new TSingleGroup(this, "ForeignSummary", 14, 1, 0);
            ForeignTable = new TExpandingGroup(this, "ForeignTable", 14, 3, 1);
            // GST (112, 0, 1) and GST370 (90, 20, 0) are independent single groups whose triples
            // share no values, despite the common name prefix.
            GST = new TSingleGroup(this, "GST", 112, 0, 1);
            GST370 = new TSingleGroup(this, "GST370", 90, 20, 0);
            HRPowerOfAttorney = new TSingleGroup(this, "HRPowerOfAttorney", 2, 15, 0);
            // Invoice passes 550, the largest literal first argument in the method. TaxPlan (530)
            // and the T1CProvFormsDisplay groups (500) come next.
            Invoice = new TSingleGroup(this, "Invoice", 550, 12, 9);
            LMU3D = new TSingleGroup(this, "LMU3D", 5, 15, 5);
            // MB428Dependants and SK428Dependants are both (1, 2, 1), and MB428MJDependants and
            // SK428MJDependants are both (4, 6, 2). MB and SK are the only prefixes that carry
            // Dependants groups alongside their 428 forms.
            MB428 = new TSingleGroup(this, "MB428", 170, 0, 4);
            MB428Dependants = new TExpandingGroup(this, "MB428Dependants", 1, 2, 1);
            MB428MJ = new TSingleGroup(this, "MB428MJ", 151, 0, 0);
            MB428MJDependants = new TExpandingGroup(this, "MB428MJDependants", 4, 6, 2);
            MB428MJToni = new TExpandingGroup(this, "MB428MJToni", 7, 0, 0);
            MB428NRTC = new TSingleGroup(this, "MB428NRTC", 66, 0, 5);
            MB428Toni = new TExpandingGroup(this, "MB428Toni", 7, 0, 0);
            // MB479 has four companions: MB479Residence (3, 5, 0), MB479Tenants (3, 3, 0), a
            // single MB479Worksheet (1, 0, 0) and an expanding MB479WorksheetTable (3, 1, 0). A
            // Worksheet group can therefore be a TSingleGroup while its Table counterpart is
            // expanding.
            MB479 = new TSingleGroup(this, "MB479", 98, 2, 6);
            MB479Residence = new TExpandingGroup(this, "MB479Residence", 3, 5, 0);
            MB479Tenants = new TExpandingGroup(this, "MB479Tenants", 3, 3, 0);
            MB479Worksheet = new TSingleGroup(this, "MB479Worksheet", 1, 0, 0);
            MB479WorksheetTable = new TExpandingGroup(this, "MB479WorksheetTable", 3, 1, 0);
            MBCredits = new TSingleGroup(this, "MBCredits", 153, 0, 2);
            MBCreditsAllowableAmount = new TExpandingGroup(this, "MBCreditsAllowableAmount", 5, 2, 5);
            MBCreditsDisabilityTransferTable = new TExpandingGroup(this, "MBCreditsDisabilityTransferTable", 20, 5, 0);
            MBCreditsPolitical = new TExpandingGroup(this, "MBCreditsPolitical", 8, 0, 0);
            MBCreditsTable = new TExpandingGroup(this, "MBCreditsTable", 4, 6, 2);
            MBCreditsTable2 = new TExpandingGroup(this, "MBCreditsTable2", 4, 6, 2);
            MBCreditsTable3 = new TExpandingGroup(this, "MBCreditsTable3", 2, 1, 0);
            MBCreditsTuitionEducationTable = new TExpandingGroup(this, "MBCreditsTuitionEducationTable", 20, 5, 0);
            MBS11 = new TSingleGroup(this, "MBS11", 30, 0, 1);
            MBS2 = new TSingleGroup(this, "MBS2", 22, 0, 1);
            MBS2A = new TSingleGroup(this, "MBS2A", 30, 0, 0);
            // The third argument here is the named constant TPF1YStringLengthMax rather than a
            // literal. The same constant fills the first argument of Schedule2A, Schedule8, T1317,
            // TP_80Auto, TP80Auto and TP80PAuto, the second of T1142, the third of T1CAIS, and
            // both the first and second of TP663. Changing its value therefore alters all of these
            // groups together.
            MR69 = new TSingleGroup(this, "MR69", 10, 51, TPF1YStringLengthMax);
            NB428 = new TSingleGroup(this, "NB428", 168, 0, 4);
            NB428MJ = new TSingleGroup(this, "NB428MJ", 151, 0, 0);
            // NB428MJPCT, NF428MJPCT and PE428MJPCT are the three PCT groups, each (7, 0, 0), the
            // same triple used by the Toni groups. NB and PE are also the prefixes with a
            // 428MJPolitical group.
            NB428MJPCT = new TExpandingGroup(this, "NB428MJPCT", 7, 0, 0);
            NB428MJPolitical = new TExpandingGroup(this, "NB428MJPolitical", 8, 0, 0);
            NB428MJToni = new TExpandingGroup(this, "NB428MJToni", 7, 0, 0);
            NB428NRTC = new TSingleGroup(this, "NB428NRTC", 66, 0, 5);
            NB428Toni = new TExpandingGroup(this, "NB428Toni", 7, 0, 0);
            NBCredits = new TSingleGroup(this, "NBCredits", 139, 0, 2);
            NBCreditsAllowableAmount = new TExpandingGroup(this, "NBCreditsAllowableAmount", 5, 2, 5);
            NBCreditsDisabilityTransferTable = new TExpandingGroup(this, "NBCreditsDisabilityTransferTable", 20, 5, 0);
            NBCreditsPolitical = new TExpandingGroup(this, "NBCreditsPolitical", 8, 0, 0);
            NBCreditsTable = new TExpandingGroup(this, "NBCreditsTable", 4, 6, 2);
            NBCreditsTable2 = new TExpandingGroup(this, "NBCreditsTable2", 4, 6, 2);
            NBCreditsTable3 = new TExpandingGroup(this, "NBCreditsTable3", 2, 1, 0);
            NBCreditsTuitionEducationTable = new TExpandingGroup(this, "NBCreditsTuitionEducationTable", 20, 5, 0);
            NBS11 = new TSingleGroup(this, "NBS11", 30, 0, 1);
            NBS2 = new TSingleGroup(this, "NBS2", 22, 0, 1);
            NBS2A = new TSingleGroup(this, "NBS2A", 30, 0, 0);
            NF428 = new TSingleGroup(this, "NF428", 168, 0, 4);
            NF428MJ = new TSingleGroup(this, "NF428MJ", 151, 0, 0);
            NF428MJPCT = new TExpandingGroup(this, "NF428MJPCT", 7, 0, 0);
            NF428MJToni = new TExpandingGroup(this, "NF428MJToni", 7, 0, 0);
            NF428NRTC = new TSingleGroup(this, "NF428NRTC", 66, 0, 5);
            NF428Toni = new TExpandingGroup(this, "NF428Toni", 7, 0, 0);
            NFCredits = new TSingleGroup(this, "NFCredits", 139, 0, 0);
            NFCreditsAllowableAmount = new TExpandingGroup(this, "NFCreditsAllowableAmount", 5, 2, 5);
            NFCreditsDisabilityTransferTable = new TExpandingGroup(this, "NFCreditsDisabilityTransferTable", 20, 5, 0);
            NFCreditsPolitical = new TExpandingGroup(this, "NFCreditsPolitical", 8, 0, 0);
            NFCreditsTable = new TExpandingGroup(this, "NFCreditsTable", 4, 6, 2);
            NFCreditsTable2 = new TExpandingGroup(this, "NFCreditsTable2", 4, 6, 2);
            NFCreditsTable3 = new TExpandingGroup(this, "NFCreditsTable3", 2, 1, 0);
            NFCreditsTuitionEducationTable = new TExpandingGroup(this, "NFCreditsTuitionEducationTable", 20, 5, 0);
            NFS11 = new TSingleGroup(this, "NFS11", 30, 0, 1);
            NFS2 = new TSingleGroup(this, "NFS2", 22, 0, 1);
            NFS2A = new TSingleGroup(this, "NFS2A", 30, 0, 0);
            // NonResident is a plain single group with (10, 0, 1). Nothing in this method connects
            // it to the ResStatus or Section217 groups built later.
            NonResident = new TSingleGroup(this, "NonResident", 10, 0, 1);
            NS428 = new TSingleGroup(this, "NS428", 171, 0, 5);
            // NS428Children and PE428Children use (2, 2, 3), while NU428Children uses (1, 2, 3).
            // These three prefixes are the only ones with Children groups.
            NS428Children = new TExpandingGroup(this, "NS428Children", 2, 2, 3);
            NS428MJ = new TSingleGroup(this, "NS428MJ", 151, 0, 4);
            NS428MJToni = new TExpandingGroup(this, "NS428MJToni", 7, 0, 0);
            NS428NRTC = new TSingleGroup(this, "NS428NRTC", 66, 0, 5);
            NS428Toni = new TExpandingGroup(this, "NS428Toni", 7, 0, 0);
            NS479 = new TSingleGroup(this, "NS479", 50, 0, 0);
            NSCredits = new TSingleGroup(this, "NSCredits", 139, 0, 0);
            NSCreditsAllowableAmount = new TExpandingGroup(this, "NSCreditsAllowableAmount", 5, 2, 5);
            NSCreditsDisabilityTransferTable = new TExpandingGroup(this, "NSCreditsDisabilityTransferTable", 20, 5, 0);
            NSCreditsPolitical = new TExpandingGroup(this, "NSCreditsPolitical", 8, 0, 0);
            NSCreditsTable = new TExpandingGroup(this, "NSCreditsTable", 4, 6, 2);
            NSCreditsTable2 = new TExpandingGroup(this, "NSCreditsTable2", 4, 6, 2);
            NSCreditsTable3 = new TExpandingGroup(this, "NSCreditsTable3", 2, 1, 0);
            NSCreditsTuitionEducationTable = new TExpandingGroup(this, "NSCreditsTuitionEducationTable", 20, 5, 0);
            NSS11 = new TSingleGroup(this, "NSS11", 30, 0, 1);
            NSS2 = new TSingleGroup(this, "NSS2", 22, 0, 1);
            NSS2A = new TSingleGroup(this, "NSS2A", 30, 0, 0);
            NT428 = new TSingleGroup(this, "NT428", 168, 0, 4);
            NT428MJ = new TSingleGroup(this, "NT428MJ", 151, 0, 0);
            NT428MJToni = new TExpandingGroup(this, "NT428MJToni", 7, 0, 0);
            NT428NRTC = new TSingleGroup(this, "NT428NRTC", 66, 0, 5);
            NT428Toni = new TExpandingGroup(this, "NT428Toni", 7, 0, 0);
            NT479 = new TSingleGroup(this, "NT479", 52, 0, 2);
            NTCredits = new TSingleGroup(this, "NTCredits", 139, 0, 0);
            NTCreditsAllowableAmount = new TExpandingGroup(this, "NTCreditsAllowableAmount", 5, 2, 0);
            // The CostOfLivingCredit groups exist only for NT, NU and YT, each (7, 0, 0). Each
            // sits directly after that prefix's CreditsAllowableAmount in the alphabetical run.
            NTCreditsCostOfLivingCredit = new TExpandingGroup(this, "NTCreditsCostOfLivingCredit", 7, 0, 0);
            NTCreditsDisabilityTransferTable = new TExpandingGroup(this, "NTCreditsDisabilityTransferTable", 20, 5, 0);
            NTCreditsPolitical = new TExpandingGroup(this, "NTCreditsPolitical", 8, 0, 0);
            NTCreditsTable = new TExpandingGroup(this, "NTCreditsTable", 4, 6, 2);
            NTCreditsTable2 = new TExpandingGroup(this, "NTCreditsTable2", 4, 6, 2);
            NTCreditsTable3 = new TExpandingGroup(this, "NTCreditsTable3", 2, 1, 0);
            NTCreditsTuitionEducationTable = new TExpandingGroup(this, "NTCreditsTuitionEducationTable", 20, 5, 0);
            NTS11 = new TSingleGroup(this, "NTS11", 30, 0, 1);
            NTS2 = new TSingleGroup(this, "NTS2", 22, 0, 1);
            NTS2A = new TSingleGroup(this, "NTS2A", 30, 0, 0);
            NU428 = new TSingleGroup(this, "NU428", 168, 0, 4);
            NU428Children = new TExpandingGroup(this, "NU428Children", 1, 2, 3);
            NU428MJ = new TSingleGroup(this, "NU428MJ", 151, 0, 0);
            NU428MJToni = new TExpandingGroup(this, "NU428MJToni", 7, 0, 0);
            NU428NRTC = new TSingleGroup(this, "NU428NRTC", 66, 0, 5);
            NU428Toni = new TExpandingGroup(this, "NU428Toni", 7, 0, 0);
            NU479 = new TSingleGroup(this, "NU479", 50, 0, 2);
            NUCredits = new TSingleGroup(this, "NUCredits", 139, 0, 0);
            NUCreditsAllowableAmount = new TExpandingGroup(this, "NUCreditsAllowableAmount", 5, 2, 5);
            NUCreditsCostOfLivingCredit = new TExpandingGroup(this, "NUCreditsCostOfLivingCredit", 7, 0, 0);
            NUCreditsDisabilityTransferTable = new TExpandingGroup(this, "NUCreditsDisabilityTransferTable", 20, 5, 0);
            NUCreditsPolitical = new TExpandingGroup(this, "NUCreditsPolitical", 8, 0, 0);
            NUCreditsTable = new TExpandingGroup(this, "NUCreditsTable", 4, 6, 2);
            NUCreditsTable2 = new TExpandingGroup(this, "NUCreditsTable2", 4, 6, 2);
            NUCreditsTable3 = new TExpandingGroup(this, "NUCreditsTable3", 2, 1, 0);
            NUCreditsTuitionEducationTable = new TExpandingGroup(this, "NUCreditsTuitionEducationTable", 20, 5, 0);
            NUS11 = new TSingleGroup(this, "NUS11", 36, 0, 1);
            NUS2 = new TSingleGroup(this, "NUS2", 22, 0, 1);
            NUS2A = new TSingleGroup(this, "NUS2A", 36, 0, 0);
            // ON428 passes 178 as its first argument. The ON479 family is ON479 (121, 6, 6),
            // ON479political (8, 0, 0) and ON479Property (3, 3, 0). ONBEN (7, 0, 3) has no
            // counterpart under other prefixes.
            ON428 = new TSingleGroup(this, "ON428", 178, 0, 4);
            ON428MJ = new TSingleGroup(this, "ON428MJ", 151, 0, 0);
            ON428MJToni = new TExpandingGroup(this, "ON428MJToni", 7, 0, 0);
            ON428NRTC = new TSingleGroup(this, "ON428NRTC", 66, 0, 5);
            ON428Toni = new TExpandingGroup(this, "ON428Toni", 7, 0, 0);
            ON479 = new TSingleGroup(this, "ON479", 121, 6, 6);
            ON479political = new TExpandingGroup(this, "ON479political", 8, 0, 0);
            ON479Property = new TExpandingGroup(this, "ON479Property", 3, 3, 0);
            ONBEN = new TSingleGroup(this, "ONBEN", 7, 0, 3);
            ONCredits = new TSingleGroup(this, "ONCredits", 139, 0, 2);
            ONCreditsAllowableAmount = new TExpandingGroup(this, "ONCreditsAllowableAmount", 5, 2, 5);
            ONCreditsDisabilityTransferTable = new TExpandingGroup(this, "ONCreditsDisabilityTransferTable", 20, 5, 0);
            ONCreditsTable = new TExpandingGroup(this, "ONCreditsTable", 4, 6, 2);
            ONCreditsTable2 = new TExpandingGroup(this, "ONCreditsTable2", 4, 6, 2);
            ONCreditsTable3 = new TExpandingGroup(this, "ONCreditsTable3", 2, 1, 0);
            ONCreditsTuitionEducationTable = new TExpandingGroup(this, "ONCreditsTuitionEducationTable", 20, 5, 0);
            // ONEETC (0, 0, 1) and ONEnergyCredit (0, 0, 3) pass zero for both of their first two
            // arguments. Zero is passed through unchanged here, and how a group treats it is up to
            // the TSingleGroup constructor. The earlier EETC group is a separate expanding group
            // with (20, 2, 0).
            ONEETC = new TSingleGroup(this, "ONEETC", 0, 0, 1);
            ONEnergyCredit = new TSingleGroup(this, "ONEnergyCredit", 0, 0, 3);
            ONNorthernEnergyCredit = new TSingleGroup(this, "ONNorthernEnergyCredit", 6, 0, 0);
            ONS11 = new TSingleGroup(this, "ONS11", 30, 0, 1);
            ONS12 = new TSingleGroup(this, "ONS12", 7, 3, 3);
            ONS12RenoTable = new TExpandingGroup(this, "ONS12RenoTable", 2, 3, 0);
            ONS2 = new TSingleGroup(this, "ONS2", 22, 0, 1);
            ONS2A = new TSingleGroup(this, "ONS2A", 30, 0, 0);
            // PE428 uses (171, 0, 4), and PE428MJ, at 155, has the highest first argument among
            // the MJ groups. PE is the only prefix with both a Children group and an MJPolitical
            // group.
            PE428 = new TSingleGroup(this, "PE428", 171, 0, 4);
            PE428Children = new TExpandingGroup(this, "PE428Children", 2, 2, 3);
            PE428MJ = new TSingleGroup(this, "PE428MJ", 155, 0, 0);
            PE428MJPCT = new TExpandingGroup(this, "PE428MJPCT", 7, 0, 0);
            PE428MJPolitical = new TExpandingGroup(this, "PE428MJPolitical", 8, 0, 0);
            PE428MJToni = new TExpandingGroup(this, "PE428MJToni", 7, 0, 0);
            PE428NRTC = new TSingleGroup(this, "PE428NRTC", 66, 0, 5);
            PE428Toni = new TExpandingGroup(this, "PE428Toni", 7, 0, 0);
            PECredits = new TSingleGroup(this, "PECredits", 139, 0, 0);
            PECreditsAllowableAmount = new TExpandingGroup(this, "PECreditsAllowableAmount", 5, 2, 5);
            PECreditsDisabilityTransferTable = new TExpandingGroup(this, "PECreditsDisabilityTransferTable", 20, 5, 0);
            PECreditsPolitical = new TExpandingGroup(this, "PECreditsPolitical", 8, 0, 0);
            PECreditsTable = new TExpandingGroup(this, "PECreditsTable", 4, 6, 2);
            PECreditsTable2 = new TExpandingGroup(this, "PECreditsTable2", 4, 6, 2);
            PECreditsTable3 = new TExpandingGroup(this, "PECreditsTable3", 2, 1, 0);
            PECreditsTuitionEducationTable = new TExpandingGroup(this, "PECreditsTuitionEducationTable", 20, 5, 0);
            PES11 = new TSingleGroup(this, "PES11", 30, 0, 1);
            PES2 = new TSingleGroup(this, "PES2", 22, 0, 1);
            PES2A = new TSingleGroup(this, "PES2A", 30, 0, 0);
            // RC210 (1, 0, 1), RC267 (33, 0, 0), RC268 (32, 0, 0) and RC269 (34, 0, 0) are single
            // groups. Among the RC groups, only RC359 is a TMultiSingle.
            RC210 = new TSingleGroup(this, "RC210", 1, 0, 1);
            RC267 = new TSingleGroup(this, "RC267", 33, 0, 0);
            RC268 = new TSingleGroup(this, "RC268", 32, 0, 0);
            RC269 = new TSingleGroup(this, "RC269", 34, 0, 0);
            RC310 = new TSingleGroup(this, "RC310", 20, 10, 10);
            RC359 = new TMultiSingle(this, "RC359", 10, 18, 0);
            RC360 = new TSingleGroup(this, "RC360", 5, 0, 0);
            // RC59 passes three large values, 80, 88 and 91, unlike most single groups, whose
            // second and third arguments are small or zero.
            RC59 = new TSingleGroup(this, "RC59", 80, 88, 91);
            RC71 = new TSingleGroup(this, "RC71", 25, 25, 0);
            RC72 = new TSingleGroup(this, "RC72", 11, 11, 0);
            // ResStatus passes zeros for its first two arguments and 4 for the third, the same
            // shape as ONEETC and ONEnergyCredit.
            ResStatus = new TSingleGroup(this, "ResStatus", 0, 0, 4);
            // RetirementIncomeTransfer (5, 3, 4) and SplitPensionIncome (5, 3, 4) head two
            // parallel sets of 14 groups each, and each set has a base calc group, Calc2 to Calc9,
            // a Calculator, LowestPayable, LowestPayable2 and ZeroTransfer. Matching names in the
            // two sets receive identical triples, so keeping the sets aligned means editing both
            // when one changes.
            RetirementIncomeTransfer = new TSingleGroup(this, "RetirementIncomeTransfer", 5, 3, 4);
            // The unnumbered Calc group plus Calc2 through Calc9 make nine expanding groups, all
            // (7, 0, 0). Numbering starts at 2 because the first group carries no suffix, which
            // matters when a tenth is added or one is looked up by name.
            RetirementIncomeTransferCalc = new TExpandingGroup(this, "RetirementIncomeTransferCalc", 7, 0, 0);
            RetirementIncomeTransferCalc2 = new TExpandingGroup(this, "RetirementIncomeTransferCalc2", 7, 0, 0);
            RetirementIncomeTransferCalc3 = new TExpandingGroup(this, "RetirementIncomeTransferCalc3", 7, 0, 0);
            RetirementIncomeTransferCalc4 = new TExpandingGroup(this, "RetirementIncomeTransferCalc4", 7, 0, 0);
            RetirementIncomeTransferCalc5 = new TExpandingGroup(this, "RetirementIncomeTransferCalc5", 7, 0, 0);
            RetirementIncomeTransferCalc6 = new TExpandingGroup(this, "RetirementIncomeTransferCalc6", 7, 0, 0);
            RetirementIncomeTransferCalc7 = new TExpandingGroup(this, "RetirementIncomeTransferCalc7", 7, 0, 0);
            RetirementIncomeTransferCalc8 = new TExpandingGroup(this, "RetirementIncomeTransferCalc8", 7, 0, 0);
            RetirementIncomeTransferCalc9 = new TExpandingGroup(this, "RetirementIncomeTransferCalc9", 7, 0, 0);
            // The Calculator is a TExpandingGroup with (8, 5, 1), while LowestPayable and
            // LowestPayable2 are TSingleGroup instances with the same triple. ZeroTransfer (8, 5,
            // 0) differs from them only in the last argument.
            RetirementIncomeTransferCalculator = new TExpandingGroup(this, "RetirementIncomeTransferCalculator", 8, 5, 1);
            RetirementIncomeTransferLowestPayable = new TSingleGroup(this, "RetirementIncomeTransferLowestPayable", 8, 5, 1);
            RetirementIncomeTransferLowestPayable2 = new TSingleGroup(this, "RetirementIncomeTransferLowestPayable2", 8, 5, 1);
            RetirementIncomeTransferZeroTransfer = new TSingleGroup(this, "RetirementIncomeTransferZeroTransfer", 8, 5, 0);
            // RL10 (51, 0, 1) is paired with RL10SharesTable (20, 0, 3) rather than with an
            // RL10Table, and the two do not share a first argument.
            RL10 = new TSingleGroup(this, "RL10", 51, 0, 1);
            RL10SharesTable = new TExpandingGroup(this, "RL10SharesTable", 20, 0, 3);
            // Each RL Summary group passes 0 as its second argument, and its Table group passes a
            // positive one while sharing the first. RL1 pairs (61, 0, 0) with (61, 2, 3), RL15
            // pairs (64, 0, 1) with (64, 12, 7), and RL2 pairs (40, 0, 0) with (40, 2, 2).
            RL11Summary = new TSingleGroup(this, "RL11Summary", 14, 0, 0);
            RL11Table = new TExpandingGroup(this, "RL11Table", 14, 2, 3);
            RL15Summary = new TSingleGroup(this, "RL15Summary", 64, 0, 1);
            RL15Table = new TExpandingGroup(this, "RL15Table", 64, 12, 7);
            RL16Summary = new TSingleGroup(this, "RL16Summary", 46, 0, 0);
            RL16Table = new TExpandingGroup(this, "RL16Table", 46, 4, 0);
            // RL17 (3, 2, 2), RL19 (6, 0, 0), RL20 (2, 0, 0) and RL26 (3, 0, 1) are single groups
            // with no Summary and Table pair.
            RL17 = new TSingleGroup(this, "RL17", 3, 2, 2);
            RL18Summary = new TSingleGroup(this, "RL18Summary", 14, 0, 0);
            RL18Table = new TExpandingGroup(this, "RL18Table", 13, 3, 4);
            RL19 = new TSingleGroup(this, "RL19", 6, 0, 0);
            RL1Summary = new TSingleGroup(this, "RL1Summary", 61, 0, 0);
            RL1Table = new TExpandingGroup(this, "RL1Table", 61, 2, 3);
            RL20 = new TSingleGroup(this, "RL20", 2, 0, 0);
            RL22Summary = new TSingleGroup(this, "RL22Summary", 3, 0, 0);
            RL22Table = new TExpandingGroup(this, "RL22Table", 3, 2, 0);
            // RL23 and RL23Table both take (5, 5, 0). They differ only in class, TSingleGroup
            // versus TExpandingGroup, and in name.
            RL23 = new TSingleGroup(this, "RL23", 5, 5, 0);
            RL23Table = new TExpandingGroup(this, "RL23Table", 5, 5, 0);
            RL25Summary = new TSingleGroup(this, "RL25Summary", 18, 0, 0);
            RL25Table = new TExpandingGroup(this, "RL25Table", 18, 2, 1);
            RL26 = new TSingleGroup(this, "RL26", 3, 0, 1);
            RL29Summary = new TSingleGroup(this, "RL29Summary", 4, 0, 0);
            RL29Table = new TExpandingGroup(this, "RL29Table", 4, 1, 0);
            RL2Summary = new TSingleGroup(this, "RL2Summary", 40, 0, 0);
            RL2Table = new TExpandingGroup(this, "RL2Table", 40, 2, 2);
            RL3Summary = new TSingleGroup(this, "RL3Summary", 19, 0, 0);
            RL3Table = new TExpandingGroup(this, "RL3Table", 19, 3, 2);
            RL5Summary = new TSingleGroup(this, "RL5Summary", 17, 0, 0);
            RL5Table = new TExpandingGroup(this, "RL5Table", 17, 2, 0);
            RL6Summary = new TSingleGroup(this, "RL6Summary", 3, 0, 0);
            RL6Table = new TExpandingGroup(this, "RL6Table", 3, 1, 0);
            RL7Summary = new TSingleGroup(this, "RL7Summary", 20, 0, 0);
            RL7Table = new TExpandingGroup(this, "RL7Table", 20, 1, 0);
            RL8Summary = new TSingleGroup(this, "RL8Summary", 4, 0, 0);
            RL8Table = new TExpandingGroup(this, "RL8Table", 4, 1, 0);
            // The S3 tables mostly use 3 as the second argument: S3BondsTable (8, 3, 1), the LPP,
            // Mortgage, PersonalProperty, QFP and RealEstate tables (6, 3, 1) and S3SharesTable
            // (7, 3, 2). S3QSBCSTable is the exception, with (7, 2, 1).
            S3BondsTable = new TExpandingGroup(this, "S3BondsTable", 8, 3, 1);
            S3LPPTable = new TExpandingGroup(this, "S3LPPTable", 6, 3, 1);
            S3MortgageTable = new TExpandingGroup(this, "S3MortgageTable", 6, 3, 1);
            S3PersonalPropertyTable = new TExpandingGroup(this, "S3PersonalPropertyTable", 6, 3, 1);
            S3QFPTable1 = new TExpandingGroup(this, "S3QFPTable1", 6, 3, 1);
            S3QFPTable2 = new TExpandingGroup(this, "S3QFPTable2", 6, 3, 1);
            S3QSBCSTable = new TExpandingGroup(this, "S3QSBCSTable", 7, 2, 1);
            S3RealEstateTable = new TExpandingGroup(this, "S3RealEstateTable", 6, 3, 1);
            S3SharesTable = new TExpandingGroup(this, "S3SharesTable", 7, 3, 2);
            // Schedule1 (194, 1, 4) is one of the larger single groups, and its only companion is
            // Schedule1Toni.
            Schedule1 = new TSingleGroup(this, "Schedule1", 194, 1, 4);
            Schedule10 = new TSingleGroup(this, "Schedule10", 40, 0, 1);
            Schedule11 = new TSingleGroup(this, "Schedule11", 32, 0, 0);
            Schedule13 = new TSingleGroup(this, "Schedule13", 11, 0, 1);
            Schedule1Toni = new TExpandingGroup(this, "Schedule1Toni", 7, 0, 0);
            // Schedule2 (65, 10, 5) has three (1, 1, 0) expanding companions:
            // Schedule2Deductions1, Schedule2Deductions2 and Schedule2Income. Schedule2A takes its
            // first argument from TPF1YStringLengthMax.
            Schedule2 = new TSingleGroup(this, "Schedule2", 65, 10, 5);
            Schedule2A = new TSingleGroup(this, "Schedule2A", TPF1YStringLengthMax, 0, 0);
            Schedule2Deductions1 = new TExpandingGroup(this, "Schedule2Deductions1", 1, 1, 0);
            Schedule2Deductions2 = new TExpandingGroup(this, "Schedule2Deductions2", 1, 1, 0);
            Schedule2Income = new TExpandingGroup(this, "Schedule2Income", 1, 1, 0);
            // Schedule3 passes 219 with zeros after it, except for a final 1, and has no table
            // groups of its own in this method.
            Schedule3 = new TSingleGroup(this, "Schedule3", 219, 0, 1);
            Schedule4 = new TSingleGroup(this, "Schedule4", 61, 0, 0);
            // The nine Schedule4 tables, CarryingCharges through TaxableDividends, are all (1, 1,
            // 1). T1229DepletionAllowance and T1229ResourceExpenses use the same triple.
            Schedule4CarryingChargesTable = new TExpandingGroup(this, "Schedule4CarryingChargesTable", 1, 1, 1);
            Schedule4DepletionAllowanceTable = new TExpandingGroup(this, "Schedule4DepletionAllowanceTable", 1, 1, 1);
            Schedule4DevelopmentExpensesTable = new TExpandingGroup(this, "Schedule4DevelopmentExpensesTable", 1, 1, 1);
            Schedule4ForeignInvestmentIncomeTable = new TExpandingGroup(this, "Schedule4ForeignInvestmentIncomeTable", 1, 1, 1);
            Schedule4InvestmentIncomeTable = new TExpandingGroup(this, "Schedule4InvestmentIncomeTable", 1, 1, 1);
            Schedule4PartnershipIncomeTable = new TExpandingGroup(this, "Schedule4PartnershipIncomeTable", 1, 1, 1);
            Schedule4ResourceExpensesTable = new TExpandingGroup(this, "Schedule4ResourceExpensesTable", 1, 1, 1);
            Schedule4TaxableDividendsOtherThanEligibleTable = new TExpandingGroup(this, "Schedule4TaxableDividendsOtherThanEligibleTable", 1, 1, 1);
            Schedule4TaxableDividendsTable = new TExpandingGroup(this, "Schedule4TaxableDividendsTable", 1, 1, 1);
            // Schedule5 (51, 8, 7) has CaregiverDetails (8, 2, 3) and DependantDetails (8, 6, 3),
            // which share a first argument, and Schedule5Table and Schedule5Table2, both (4, 6,
            // 2).
            Schedule5 = new TSingleGroup(this, "Schedule5", 51, 8, 7);
            Schedule5CaregiverDetails = new TExpandingGroup(this, "Schedule5CaregiverDetails", 8, 2, 3);
            Schedule5DependantDetails = new TExpandingGroup(this, "Schedule5DependantDetails", 8, 6, 3);
            Schedule5Table = new TExpandingGroup(this, "Schedule5Table", 4, 6, 2);
            Schedule5Table2 = new TExpandingGroup(this, "Schedule5Table2", 4, 6, 2);
            Schedule6 = new TSingleGroup(this, "Schedule6", 55, 0, 7);
            Schedule7 = new TSingleGroup(this, "Schedule7", 20, 0, 3);
            Schedule8 = new TSingleGroup(this, "Schedule8", TPF1YStringLengthMax, 0, 3);
            Schedule9 = new TSingleGroup(this, "Schedule9", 24, 0, 0);
            // Section217 (70, 5, 0) is paired with Section217Income (3, 1, 0).
            Section217 = new TSingleGroup(this, "Section217", 70, 5, 0);
            Section217Income = new TExpandingGroup(this, "Section217Income", 3, 1, 0);
            // SK428 passes 179, the highest first argument among the 428 groups.
            // SK479ActiveFamilyBenefitTable (3, 1, 1) is the only table built for a 479 group
            // outside MB, ON and YT.
            SK428 = new TSingleGroup(this, "SK428", 179, 0, 4);
            SK428Dependants = new TExpandingGroup(this, "SK428Dependants", 1, 2, 1);
            SK428MJ = new TSingleGroup(this, "SK428MJ", 153, 0, 0);
            SK428MJDependants = new TExpandingGroup(this, "SK428MJDependants", 4, 6, 2);
            SK428MJToni = new TExpandingGroup(this, "SK428MJToni", 7, 0, 0);
            SK428NRTC = new TSingleGroup(this, "SK428NRTC", 66, 0, 5);
            SK428Toni = new TExpandingGroup(this, "SK428Toni", 7, 0, 0);
            SK479 = new TSingleGroup(this, "SK479", 51, 0, 5);
            SK479ActiveFamilyBenefitTable = new TExpandingGroup(this, "SK479ActiveFamilyBenefitTable", 3, 1, 1);
            SKCredits = new TSingleGroup(this, "SKCredits", 139, 0, 0);
            SKCreditsAllowableAmount = new TExpandingGroup(this, "SKCreditsAllowableAmount", 5, 2, 5);
            SKCreditsDisabilityTransferTable = new TExpandingGroup(this, "SKCreditsDisabilityTransferTable", 20, 5, 0);
            SKCreditsPolitical = new TExpandingGroup(this, "SKCreditsPolitical", 8, 0, 0);
            SKCreditsTable = new TExpandingGroup(this, "SKCreditsTable", 4, 6, 2);
            SKCreditsTable2 = new TExpandingGroup(this, "SKCreditsTable2", 4, 6, 2);
            SKCreditsTable3 = new TExpandingGroup(this, "SKCreditsTable3", 2, 1, 0);
            SKCreditsTuitionEducationTable = new TExpandingGroup(this, "SKCreditsTuitionEducationTable", 20, 5, 0);
            SKS11 = new TSingleGroup(this, "SKS11", 30, 0, 1);
            SKS2 = new TSingleGroup(this, "SKS2", 22, 0, 1);
            SKS2A = new TSingleGroup(this, "SKS2A", 30, 0, 0);
            // The SplitPension set repeats the RetirementIncomeTransfer triples exactly: nine calc
            // groups of (7, 0, 0), a Calculator of (8, 5, 1), LowestPayable and LowestPayable2 of
            // (8, 5, 1) and ZeroTransfer of (8, 5, 0).
            SplitPensionCalc = new TExpandingGroup(this, "SplitPensionCalc", 7, 0, 0);
            SplitPensionCalc2 = new TExpandingGroup(this, "SplitPensionCalc2", 7, 0, 0);
            SplitPensionCalc3 = new TExpandingGroup(this, "SplitPensionCalc3", 7, 0, 0);
            SplitPensionCalc4 = new TExpandingGroup(this, "SplitPensionCalc4", 7, 0, 0);
            SplitPensionCalc5 = new TExpandingGroup(this, "SplitPensionCalc5", 7, 0, 0);
            SplitPensionCalc6 = new TExpandingGroup(this, "SplitPensionCalc6", 7, 0, 0);
            SplitPensionCalc7 = new TExpandingGroup(this, "SplitPensionCalc7", 7, 0, 0);
            SplitPensionCalc8 = new TExpandingGroup(this, "SplitPensionCalc8", 7, 0, 0);
            SplitPensionCalc9 = new TExpandingGroup(this, "SplitPensionCalc9", 7, 0, 0);
            SplitPensionCalculator = new TExpandingGroup(this, "SplitPensionCalculator", 8, 5, 1);
            SplitPensionIncome = new TSingleGroup(this, "SplitPensionIncome", 5, 3, 4);
            SplitPensionLowestPayable = new TSingleGroup(this, "SplitPensionLowestPayable", 8, 5, 1);
            SplitPensionLowestPayable2 = new TSingleGroup(this, "SplitPensionLowestPayable2", 8, 5, 1);
            SplitPensionZeroTransfer = new TSingleGroup(this, "SplitPensionZeroTransfer", 8, 5, 0);
            // Support (5, 0, 0) and TP1Support (5, 0, 1) differ only in the third argument. Their
            // Table1 companions are both (2, 1, 1) and their Table2 companions both (2, 3, 0).
            Support = new TSingleGroup(this, "Support", 5, 0, 0);
            SupportTable1 = new TExpandingGroup(this, "SupportTable1", 2, 1, 1);
            SupportTable2 = new TExpandingGroup(this, "SupportTable2", 2, 3, 0);
            T1 = new TSingleGroup(this, "T1", 450, 47, 45);
            T1005 = new TSingleGroup(this, "T1005", 28, 2, 2);
            // T1013 (11, 38, 14) has one expanding companion, T1013SpecificYear (3, 3, 0).
            T1013 = new TSingleGroup(this, "T1013", 11, 38, 14);
            T1013SpecificYear = new TExpandingGroup(this, "T1013SpecificYear", 3, 3, 0);
            // T1014, T10141 and T10142 are single groups, while their two Worksheet groups,
            // T10141Worksheet (24, 3, 5) and T10142Worksheet (40, 10, 5), are TMultiSingle. The
            // class can therefore differ between a form and its worksheet.
            T1014 = new TSingleGroup(this, "T1014", 22, 0, 7);
            T10141 = new TSingleGroup(this, "T10141", 5, 0, 0);
            T10141Worksheet = new TMultiSingle(this, "T10141Worksheet", 24, 3, 5);
            T10142 = new TSingleGroup(this, "T10142", 20, 0, 5);
            T10142Worksheet = new TMultiSingle(this, "T10142Worksheet", 40, 10, 5);
            // T101Summary (15, 0, 0) and T101Table (15, 2, 0) follow the same Summary and Table
            // pairing as the RL groups.
            T101Summary = new TSingleGroup(this, "T101Summary", 15, 0, 0);
            T101Table = new TExpandingGroup(this, "T101Table", 15, 2, 0);
            T1032 = new TSingleGroup(this, "T1032", 30, 13, 2);
            T1129 = new TSingleGroup(this, "T1129", 8, 0, 0);
            T1132 = new TSingleGroup(this, "T1132", 7, 17, 2);
            T1135 = new TSingleGroup(this, "T1135", 10, 20, 17);
            T1139 = new TMultiSingle(this, "T1139", 60, 5, 2);
            T1141 = new TSingleGroup(this, "T1141", 15, 38, 7);
            // Three of the eight T1141 expanding groups, Beneficiaries, Governing and Settlors,
            // pass 0 as the first argument with (0, 2, 0). Trustees is (0, 3, 0), Distributions
            // and Transfers are (2, 2, 0), and Indebtedness and NonArmsLength are (1, 2, 0).
            T1141Beneficiaries = new TExpandingGroup(this, "T1141Beneficiaries", 0, 2, 0);
            T1141Distributions = new TExpandingGroup(this, "T1141Distributions", 2, 2, 0);
            T1141Governing = new TExpandingGroup(this, "T1141Governing", 0, 2, 0);
            T1141Indebtedness = new TExpandingGroup(this, "T1141Indebtedness", 1, 2, 0);
            T1141NonArmsLength = new TExpandingGroup(this, "T1141NonArmsLength", 1, 2, 0);
            T1141Settlors = new TExpandingGroup(this, "T1141Settlors", 0, 2, 0);
            T1141Transfers = new TExpandingGroup(this, "T1141Transfers", 2, 2, 0);
            T1141Trustees = new TExpandingGroup(this, "T1141Trustees", 0, 3, 0);
            // T1142 takes TPF1YStringLengthMax as its second argument. Its Distributions (2, 1,
            // 1), Indebtedness (5, 0, 1) and Trustees (0, 2, 0) groups use literals.
            T1142 = new TSingleGroup(this, "T1142", 15, TPF1YStringLengthMax, 5);
            T1142Distributions = new TExpandingGroup(this, "T1142Distributions", 2, 1, 1);
            T1142Indebtedness = new TExpandingGroup(this, "T1142Indebtedness", 5, 0, 1);
            T1142Trustees = new TExpandingGroup(this, "T1142Trustees", 0, 2, 0);
            T1153 = new TSingleGroup(this, "T1153", 5, 15, 0);
            // T1157 (7, 7, 3) and T1158 (8, 7, 3) are consecutive TMultiSingle groups that differ
            // only in the first argument.
            T1157 = new TMultiSingle(this, "T1157", 7, 7, 3);
            T1158 = new TMultiSingle(this, "T1158", 8, 7, 3);
            // T1159 (400, 45, 40) has large values in all three positions.
            T1159 = new TSingleGroup(this, "T1159", 400, 45, 40);
            T1161 = new TSingleGroup(this, "T1161", 10, 20, 0);
            T1161PropertyListTable = new TExpandingGroup(this, "T1161PropertyListTable", 2, 2, 2);
            T1162A = new TSingleGroup(this, "T1162A", 4, 14, 2);
            // T1163 is a TMultiSingle whose third argument, 38, is larger than its first, 10.
            T1163 = new TMultiSingle(this, "T1163", 10, 30, 38);
            T1164 = new TMultiSingle(this, "T1164", 152, 70, 10);
            // Name strings are passed exactly as written, so T11645Year, T11655Year, T7765Year and
            // TP1285Year run the form number straight into 5Year. Any code that refers to these
            // groups by name has to use the same spelling.
            T11645Year = new TMultiExpanding(this, "T11645Year", 103, 5, 1);
            T1164AssetList = new TMultiExpanding(this, "T1164AssetList", 10, 3, 3);
            // Every AssetListPrint group passes (0, 0, 1). It is a TMultiSingle in the multi
            // families and a TSingleGroup in T1ResourceAssetListPrint and
            // TP1ResourceAssetListPrint.
            T1164AssetListPrint = new TMultiSingle(this, "T1164AssetListPrint", 0, 0, 1);
            T1164BuildingAdditions = new TMultiExpanding(this, "T1164BuildingAdditions", 6, 1, 1);
            T1164BuildingDispositions = new TMultiExpanding(this, "T1164BuildingDispositions", 6, 1, 0);
            // CCAAsset groups use (40, 5, 10) in the T1164, T2032, T2042, T2121, T2124, T2125 and
            // T776 families, and in the expanding T1ResourceCCAAsset and TP1ResourceCCAAsset.
            T1164CCAAsset = new TMultiExpanding(this, "T1164CCAAsset", 40, 5, 10);
            T1164CCABefore = new TMultiExpanding(this, "T1164CCABefore", 15, 2, 2);
            // CCAClass groups pass 68 as the first argument in most families. T2032CCAClass passes
            // 70 and TP1ResourceCCAClass passes 65, while the second and third arguments stay at 2
            // and 10.
            T1164CCAClass = new TMultiExpanding(this, "T1164CCAClass", 68, 2, 10);
            T1164CCASummary = new TMultiSingle(this, "T1164CCASummary", 21, 0, 1);
            T1164CCATable = new TMultiExpanding(this, "T1164CCATable", 15, 1, 2);
            T1164CEC = new TMultiSingle(this, "T1164CEC", 42, 0, 0);
            T1164CECClient = new TMultiSingle(this, "T1164CECClient", 15, 0, 0);
            T1164Client = new TMultiSingle(this, "T1164Client", 93, 5, 3);
            T1164Comparative = new TMultiSingle(this, "T1164Comparative", 0, 2, 0);
            T1164EquipmentAdditions = new TMultiExpanding(this, "T1164EquipmentAdditions", 6, 1, 3);
            T1164EquipmentDispositions = new TMultiExpanding(this, "T1164EquipmentDispositions", 6, 1, 0);
            // T1164INV and T2042INV are both TMultiSingle with (170, 0, 0). TP1FarmingINV uses
            // 160.
            T1164INV = new TMultiSingle(this, "T1164INV", 170, 0, 0);
            T1164NonEligibleExpenses = new TMultiExpanding(this, "T1164NonEligibleExpenses", 10, 1, 0);
            T1164NonQualifyingExpenses = new TMultiExpanding(this, "T1164NonQualifyingExpenses", 8, 1, 0);
            T1164NonQualifyingIncome = new TMultiExpanding(this, "T1164NonQualifyingIncome", 8, 1, 0);
            T1164OtherAllowableExpenses = new TMultiExpanding(this, "T1164OtherAllowableExpenses", 4, 4, 0);
            T1164OtherAmountsDeductible = new TMultiExpanding(this, "T1164OtherAmountsDeductible", 5, 1, 0);
            T1164OtherDeductions = new TMultiExpanding(this, "T1164OtherDeductions", 2, 1, 0);
            T1164OtherHomeExpenses = new TMultiExpanding(this, "T1164OtherHomeExpenses", 1, 1, 0);
            T1164OtherIncome = new TMultiExpanding(this, "T1164OtherIncome", 2, 1, 0);
            // Owners groups are (2, 4, 0) in most families. T1164Owners passes (2, 6, 0),
            // T776Owners (3, 4, 0) and TP_80Owners (4, 4, 0).
            T1164Owners = new TMultiExpanding(this, "T1164Owners", 2, 6, 0);
            T1164PartnerCCAAuto = new TMultiExpanding(this, "T1164PartnerCCAAuto", 13, 2, 0);
            T1164PartnerCCAClass8 = new TMultiExpanding(this, "T1164PartnerCCAClass8", 11, 0, 0);
            T1164QualifyingExpenses = new TMultiExpanding(this, "T1164QualifyingExpenses", 8, 1, 0);
            T1164QualifyingIncome = new TMultiExpanding(this, "T1164QualifyingIncome", 8, 1, 0);
            T1164SummaryIncome = new TMultiExpanding(this, "T1164SummaryIncome", 1, 1, 0);
            // T1165 (2, 0, 0) is a small TMultiSingle with T11655Year (15, 5, 1) and two (8, 1, 0)
            // tables, Expenses and Income.
            T1165 = new TMultiSingle(this, "T1165", 2, 0, 0);
            T11655Year = new TMultiExpanding(this, "T11655Year", 15, 5, 1);
            T1165Expenses = new TMultiExpanding(this, "T1165Expenses", 8, 1, 0);
            T1165Income = new TMultiExpanding(this, "T1165Income", 8, 1, 0);
            // T1170 (33, 0, 0) has T1170BondsTable (11, 1, 0) and T1170SharesTable (10, 1, 0) as
            // companions.
            T1170 = new TSingleGroup(this, "T1170", 33, 0, 0);
            T1170BondsTable = new TExpandingGroup(this, "T1170BondsTable", 11, 1, 0);
            T1170SharesTable = new TExpandingGroup(this, "T1170SharesTable", 10, 1, 0);
            T1172 = new TSingleGroup(this, "T1172", 20, 5, 0);
            T1198 = new TSingleGroup(this, "T1198", 50, 8, 0);
            T1199 = new TSingleGroup(this, "T1199", 35, 20, 0);
            T1199ProjectTable = new TExpandingGroup(this, "T1199ProjectTable", 0, 3, 0);
            T1199ResourcesTable = new TExpandingGroup(this, "T1199ResourcesTable", 0, 3, 0);
            // T1206 (89, 0, 1) is paired with T1206RateTable (3, 0, 0).
            T1206 = new TSingleGroup(this, "T1206", 89, 0, 1);
            T1206RateTable = new TExpandingGroup(this, "T1206RateTable", 3, 0, 0);
            T1212 = new TSingleGroup(this, "T1212", 10, 0, 1);
            T1219 = new TSingleGroup(this, "T1219", 115, 0, 1);
            // T1219Table is a TSingleGroup even though its name ends in Table, as are T691Table
            // and TP77642Table. A name never selects the class here; the constructor written on
            // each line does.
            T1219Table = new TSingleGroup(this, "T1219Table", 30, 0, 0);
            T1221 = new TSingleGroup(this, "T1221", 10, 10, 0);
            T1221Table = new TExpandingGroup(this, "T1221Table", 10, 10, 0);
            // T1223 is a TMultiSingle (40, 30, 10), while T1229, four lines later, is a
            // TSingleGroup whose second and third arguments match it, (70, 30, 10).
            T1223 = new TMultiSingle(this, "T1223", 40, 30, 10);
            T1229 = new TSingleGroup(this, "T1229", 70, 30, 10);
            T1229DepletionAllowance = new TExpandingGroup(this, "T1229DepletionAllowance", 1, 1, 1);
            T1229ResourceExpenses = new TExpandingGroup(this, "T1229ResourceExpenses", 1, 1, 1);
            // T1229Summary is a TExpandingGroup, as are T1TaxSummary and TP1TaxSummary. A Summary
            // suffix does not imply a single group.
            T1229Summary = new TExpandingGroup(this, "T1229Summary", 10, 4, 0);
            T1231 = new TSingleGroup(this, "T1231", 20, 5, 0);
            T1232 = new TSingleGroup(this, "T1232", 15, 5, 0);
            T1237 = new TSingleGroup(this, "T1237", 49, 0, 1);
            T1237TONI = new TExpandingGroup(this, "T1237TONI", 7, 0, 0);
            T1238 = new TSingleGroup(this, "T1238", 10, 0, 0);
            // T1238ChildrenAge4or5 and T1238ChildrenAge6to21 are both (5, 8, 0), and their name
            // strings are passed as spelled.
            T1238ChildrenAge4or5 = new TExpandingGroup(this, "T1238ChildrenAge4or5", 5, 8, 0);
            T1238ChildrenAge6to21 = new TExpandingGroup(this, "T1238ChildrenAge6to21", 5, 8, 0);
            T1241 = new TSingleGroup(this, "T1241", 50, 40, 0);
            T1243 = new TSingleGroup(this, "T1243", 2, 5, 1);
            // T1243 (2, 5, 1) has one companion, T1243Property (5, 2, 2).
            T1243Property = new TExpandingGroup(this, "T1243Property", 5, 2, 2);
            T1244 = new TSingleGroup(this, "T1244", 17, 5, 1);
            // T1256 and T1258 are both (51, 40, 0), and T1241 and T1272 are both (50, 40, 0), so
            // these four single groups differ by at most one in the first argument.
            T1256 = new TSingleGroup(this, "T1256", 51, 40, 0);
            T12561 = new TSingleGroup(this, "T12561", 11, 0, 1);
            T1258 = new TSingleGroup(this, "T1258", 51, 40, 0);
            T1272 = new TSingleGroup(this, "T1272", 50, 40, 0);
            T1284 = new TSingleGroup(this, "T1284", 20, 15, 15);
            T1285 = new TSingleGroup(this, "T1285", 20, 5, 0);
            T1297 = new TSingleGroup(this, "T1297", 20, 0, 1);
            T1299 = new TSingleGroup(this, "T1299", 54, 40, 1);
            // T1317 is a TMultiSingle whose first argument comes from TPF1YStringLengthMax.
            T1317 = new TMultiSingle(this, "T1317", TPF1YStringLengthMax, 5, 0);
            T183 = new TSingleGroup(this, "T183", 11, 25, 6);
            // T1A (155, 10, 2) stands alone, with no table groups sharing its prefix.
            T1A = new TSingleGroup(this, "T1A", 155, 10, 2);
            T1ABCTB = new TSingleGroup(this, "T1ABCTB", 33, 0, 2);
            T1ABIL = new TSingleGroup(this, "T1ABIL", 40, 0, 0);
            T1ABILTable = new TExpandingGroup(this, "T1ABILTable", 7, 2, 1);
            // T1Adj (4, 15, 4) is a TMultiSingle, and its table, T1AdjTable (4, 2, 1), is a
            // TMultiExpanding, which keeps the multi pairing.
            T1Adj = new TMultiSingle(this, "T1Adj", 4, 15, 4);
            T1AdjTable = new TMultiExpanding(this, "T1AdjTable", 4, 2, 1);
            T1Barcode = new TSingleGroup(this, "T1Barcode", 1, 0, 0);
            // T1BCChildTaxBenefitTable and T1ChildTaxBenefitTable are both (6, 2, 1). Of the CTB
            // single groups, T1NBCTB, T1NFCTB, T1NSCTB, T1NUCTB, T1NWTCTB and T1YTCTB take (35, 0,
            // 1), T1ONCTB (40, 0, 1), T1BCCTB (55, 0, 1) and T1ABCTB (33, 0, 2).
            T1BCChildTaxBenefitTable = new TExpandingGroup(this, "T1BCChildTaxBenefitTable", 6, 2, 1);
            T1BCCTB = new TSingleGroup(this, "T1BCCTB", 55, 0, 1);
            // T1CAIS is a TMultiSingle whose third argument is TPF1YStringLengthMax. Its six
            // companions are multi groups: AccountsPayable (30, 20, 2), CropInventory and
            // LivestockInventory (30, 40, 10), the two Purchase groups (30, 20, 3), and the
            // TMultiSingle LivestockInventoryUnits (32, 22, 4).
            T1CAIS = new TMultiSingle(this, "T1CAIS", 30, 44, TPF1YStringLengthMax);
            T1CAISAccountsPayable = new TMultiExpanding(this, "T1CAISAccountsPayable", 30, 20, 2);
            T1CAISCropInventory = new TMultiExpanding(this, "T1CAISCropInventory", 30, 40, 10);
            T1CAISLivestockInventory = new TMultiExpanding(this, "T1CAISLivestockInventory", 30, 40, 10);
            T1CAISLivestockInventoryUnits = new TMultiSingle(this, "T1CAISLivestockInventoryUnits", 32, 22, 4);
            T1CAISPurchaseDeferredIncomeReceivables = new TMultiExpanding(this, "T1CAISPurchaseDeferredIncomeReceivables", 30, 20, 3);
            T1CAISPurchaseInputsValuation = new TMultiExpanding(this, "T1CAISPurchaseInputsValuation", 30, 20, 3);
            T1Calc = new TSingleGroup(this, "T1Calc", 17, 10, 11);
            // T1CFederalForms (100, 0, 14), T1CForms (250, 10, 15) and T1CSchedules (150, 2, 17)
            // are ordinary single groups. The Display groups around them use much larger, uniform
            // values.
            T1CFederalForms = new TSingleGroup(this, "T1CFederalForms", 100, 0, 14);
            T1CForms = new TSingleGroup(this, "T1CForms", 250, 10, 15);
            // T1CFormsDisplay passes 300 in all three positions. T1CFormsDisplayCalc and
            // T1CFormsDisplaySupp pass 300 only in the third, while the T1CProvFormsDisplay and
            // T1CSchedulesDisplay groups pass 500 in all three.
            T1CFormsDisplay = new TSingleGroup(this, "T1CFormsDisplay", 300, 300, 300);
            T1CFormsDisplayCalc = new TSingleGroup(this, "T1CFormsDisplayCalc", 0, 0, 300);
            T1CFormsDisplaySupp = new TSingleGroup(this, "T1CFormsDisplaySupp", 0, 0, 300);
            // T1ChildCareExpenseTable passes (8, 8, 0).
            T1ChildCareExpenseTable = new TExpandingGroup(this, "T1ChildCareExpenseTable", 8, 8, 0);
            T1ChildTaxBenefit = new TSingleGroup(this, "T1ChildTaxBenefit", 43, 0, 2);
            T1ChildTaxBenefitTable = new TExpandingGroup(this, "T1ChildTaxBenefitTable", 6, 2, 1);
            // The comparative pair is split across classes: T1ComparativeNRTCFed is a single group
            // (150, 0, 0), while T1ComparativeNRTCProv is expanding (44, 2, 0).
            T1ComparativeNRTCFed = new TSingleGroup(this, "T1ComparativeNRTCFed", 150, 0, 0);
            T1ComparativeNRTCProv = new TExpandingGroup(this, "T1ComparativeNRTCProv", 44, 2, 0);
            // T1Condensed repeats the triple 450, 47, 45 used earlier in this method, so only its
            // name string sets it apart from that group.
            T1Condensed = new TSingleGroup(this, "T1Condensed", 450, 47, 45);
            T1CProvFormsDisplay = new TSingleGroup(this, "T1CProvFormsDisplay", 500, 500, 500);
            T1CProvFormsDisplayCalc = new TSingleGroup(this, "T1CProvFormsDisplayCalc", 500, 500, 500);
            T1CProvFormsDisplaySupp = new TSingleGroup(this, "T1CProvFormsDisplaySupp", 500, 500, 500);
            T1CSchedules = new TSingleGroup(this, "T1CSchedules", 150, 2, 17);
            T1CSchedulesDisplay = new TSingleGroup(this, "T1CSchedulesDisplay", 500, 500, 500);
            T1CSchedulesDisplaySupp = new TSingleGroup(this, "T1CSchedulesDisplaySupp", 500, 500, 500);
            // T1DD passes (5, 44, 6), with the second argument far above the first.
            T1DD = new TSingleGroup(this, "T1DD", 5, 44, 6);
            T1Dependant = new TSingleGroup(this, "T1Dependant", 8, 0, 6);
            // T1DependantTable (63, 11, 22) is far larger in every position than its single group
            // T1Dependant (8, 0, 6).
            T1DependantTable = new TExpandingGroup(this, "T1DependantTable", 63, 11, 22);
            T1DisabilityTransferTable = new TExpandingGroup(this, "T1DisabilityTransferTable", 11, 3, 0);
            // T1Donations (68, 3, 2) has T1DonationsTable and T1DonationsUSTable at (3, 1, 3). The
            // TP1 versions use TP1Donations (72, 0, 2) with tables at (2, 1, 2).
            T1Donations = new TSingleGroup(this, "T1Donations", 68, 3, 2);
            T1DonationsTable = new TExpandingGroup(this, "T1DonationsTable", 3, 1, 3);
            T1DonationsUSTable = new TExpandingGroup(this, "T1DonationsUSTable", 3, 1, 3);
            // T1EFILE (139, 15, 51) and TP1EFILE (104, 35, 64) are both single groups with sizable
            // values in every position.
            T1EFILE = new TSingleGroup(this, "T1EFILE", 139, 15, 51);
            // T1FTC (100, 1, 0) and TP1FTC (111, 1, 0) are TMultiSingle groups that differ only in
            // the first argument.
            T1FTC = new TMultiSingle(this, "T1FTC", 100, 1, 0);
            // T1Info has the largest second argument among the single groups, 120, apart from the
            // Display groups and TPF1X.
            T1Info = new TSingleGroup(this, "T1Info", 20, 120, 56);
            T1Instalments = new TSingleGroup(this, "T1Instalments", 60, 0, 2);
            T1License = new TSingleGroup(this, "T1License", 0, 0, 2);
            T1LPP = new TSingleGroup(this, "T1LPP", 31, 0, 0);
            // T1M is a TMultiSingle with (50, 60, 10), with no table group sharing its prefix.
            T1M = new TMultiSingle(this, "T1M", 50, 60, 10);
            // T1MedicalExpenses (67, 10, 30) has six expanding tables. T1MedicalTable is (3, 0,
            // 0), the Dependants table (3, 3, 1), DependantsOther (3, 1, 0), and
            // OtherDependant1st, 2nd and 3rd all (3, 2, 1).
            T1MedicalExpenses = new TSingleGroup(this, "T1MedicalExpenses", 67, 10, 30);
            T1MedicalTable = new TExpandingGroup(this, "T1MedicalTable", 3, 0, 0);
            T1MedicalTableDependants = new TExpandingGroup(this, "T1MedicalTableDependants", 3, 3, 1);
            T1MedicalTableDependantsOther = new TExpandingGroup(this, "T1MedicalTableDependantsOther", 3, 1, 0);
            T1MedicalTableOtherDependant1st = new TExpandingGroup(this, "T1MedicalTableOtherDependant1st", 3, 2, 1);
            T1MedicalTableOtherDependant2nd = new TExpandingGroup(this, "T1MedicalTableOtherDependant2nd", 3, 2, 1);
            T1MedicalTableOtherDependant3rd = new TExpandingGroup(this, "T1MedicalTableOtherDependant3rd", 3, 2, 1);
            T1NBCTB = new TSingleGroup(this, "T1NBCTB", 35, 0, 1);
            // T1NetCapitalLosses (100, 0, 1) differs from T1NonCapitalLosses, which matches
            // TP1NonCapitalLosses exactly at (138, 0, 0).
            T1NetCapitalLosses = new TSingleGroup(this, "T1NetCapitalLosses", 100, 0, 1);
            T1NFCTB = new TSingleGroup(this, "T1NFCTB", 35, 0, 1);
            T1NonCapitalLosses = new TSingleGroup(this, "T1NonCapitalLosses", 138, 0, 0);
            T1NSCTB = new TSingleGroup(this, "T1NSCTB", 35, 0, 1);
            T1NUCTB = new TSingleGroup(this, "T1NUCTB", 35, 0, 1);
            T1NWTCTB = new TSingleGroup(this, "T1NWTCTB", 35, 0, 1);
            T1ONCTB = new TSingleGroup(this, "T1ONCTB", 40, 0, 1);
            // T1OtherCredits (120, 0, 2) has five expanding companions. AdoptionExpenses (0, 2,
            // 2), the dependant tables (4, 6, 2), InstallmentTable (2, 1, 0) and
            // T1OtherCrTotalTaxDeductedTable (2, 2, 1) differ in shape.
            T1OtherCredits = new TSingleGroup(this, "T1OtherCredits", 120, 0, 2);
            T1OtherCreditsAdoptionExpenses = new TExpandingGroup(this, "T1OtherCreditsAdoptionExpenses", 0, 2, 2);
            T1OtherCreditsDependantTable = new TExpandingGroup(this, "T1OtherCreditsDependantTable", 4, 6, 2);
            T1OtherCreditsInfirmDependantTable = new TExpandingGroup(this, "T1OtherCreditsInfirmDependantTable", 4, 6, 2);
            T1OtherCreditsInstallmentTable = new TExpandingGroup(this, "T1OtherCreditsInstallmentTable", 2, 1, 0);
            T1OtherCrTotalTaxDeductedTable = new TExpandingGroup(this, "T1OtherCrTotalTaxDeductedTable", 2, 2, 1);
            // T1OtherDed (95, 0, 4) is followed by four (1, 1, 0) tables: AdditionalDeductions,
            // EmploymentExpenses, OtherDeductions and UnionDuesTable.
            T1OtherDed = new TSingleGroup(this, "T1OtherDed", 95, 0, 4);
            T1OtherDedAdditionalDeductions = new TExpandingGroup(this, "T1OtherDedAdditionalDeductions", 1, 1, 0);
            T1OtherDedEmploymentExpenses = new TExpandingGroup(this, "T1OtherDedEmploymentExpenses", 1, 1, 0);
            T1OtherDedOtherDeductions = new TExpandingGroup(this, "T1OtherDedOtherDeductions", 1, 1, 0);
            T1OtherDedUnionDuesTable = new TExpandingGroup(this, "T1OtherDedUnionDuesTable", 1, 1, 0);
            // T1OtherIncome (133, 2, 0) is followed by three (1, 1, 0) tables. Their names start
            // with T1OtherInc rather than T1OtherIncome.
            T1OtherIncome = new TSingleGroup(this, "T1OtherIncome", 133, 2, 0);
            T1OtherIncOtherEmploymentIncome = new TExpandingGroup(this, "T1OtherIncOtherEmploymentIncome", 1, 1, 0);
            T1OtherIncOtherIncome = new TExpandingGroup(this, "T1OtherIncOtherIncome", 1, 1, 0);
            T1OtherIncOtherPensions = new TExpandingGroup(this, "T1OtherIncOtherPensions", 1, 1, 0);
            T1Production = new TSingleGroup(this, "T1Production", 0, 0, 1);
            T1RentalSummary = new TSingleGroup(this, "T1RentalSummary", 5, 0, 1);
            // The T1Resource family uses single and expanding classes, yet T1ResourceAssetList
            // (10, 3, 3) and T1ResourceCCAAsset (40, 5, 10) pass the same triples as the multi
            // families' AssetList and CCAAsset. With the same numbers, the class choice is the
            // only difference.
            T1Resource = new TSingleGroup(this, "T1Resource", 243, 0, 0);
            // T1ResourceActivities is the one TMultiSingle in the T1Resource family, and
            // TP1ResourceActivities repeats that choice with the same (20, 2, 0).
            T1ResourceActivities = new TMultiSingle(this, "T1ResourceActivities", 20, 2, 0);
            T1ResourceAssetList = new TExpandingGroup(this, "T1ResourceAssetList", 10, 3, 3);
            T1ResourceAssetListPrint = new TSingleGroup(this, "T1ResourceAssetListPrint", 0, 0, 1);
            T1ResourceCCAAsset = new TExpandingGroup(this, "T1ResourceCCAAsset", 40, 5, 10);
            T1ResourceCCAClass = new TExpandingGroup(this, "T1ResourceCCAClass", 68, 2, 10);
            T1ResourceCCASummary = new TSingleGroup(this, "T1ResourceCCASummary", 21, 0, 1);
            T1ResourceCCATable = new TExpandingGroup(this, "T1ResourceCCATable", 15, 0, 1);
            T1ResourceCEC = new TSingleGroup(this, "T1ResourceCEC", 46, 0, 0);
            T1ResourceCECClient = new TSingleGroup(this, "T1ResourceCECClient", 7, 0, 0);
            T1ResourceExpenses = new TExpandingGroup(this, "T1ResourceExpenses", 1, 1, 0);
            T1ResourceIncome = new TExpandingGroup(this, "T1ResourceIncome", 1, 1, 0);
            T1ResourceOtherExpenses = new TExpandingGroup(this, "T1ResourceOtherExpenses", 1, 1, 0);
            T1ResourceOtherIncome = new TExpandingGroup(this, "T1ResourceOtherIncome", 1, 1, 0);
            // T1Review (163, 1, 1) and T1TaxSummary (163, 0, 0) share a first argument, as do
            // TP1Review and TP1TaxSummary at 162. Both Review groups are expanding, and their
            // ReviewThresholds companions are singles at (2, 0, 2).
            T1Review = new TExpandingGroup(this, "T1Review", 163, 1, 1);
            T1ReviewThresholds = new TSingleGroup(this, "T1ReviewThresholds", 2, 0, 2);
            // T1RPP (50, 0, 0) and TP1RPP (51, 0, 0) differ by one. The RRSP groups that follow
            // have their own values, from T1RRSPContributionTable (2, 1, 1) to T1RRSPDeduction
            // (109, 0, 0).
            T1RPP = new TSingleGroup(this, "T1RPP", 50, 0, 0);
            T1RRSPContributionTable = new TExpandingGroup(this, "T1RRSPContributionTable", 2, 1, 1);
            T1RRSPDeduction = new TSingleGroup(this, "T1RRSPDeduction", 109, 0, 0);
            T1RRSPLimit = new TSingleGroup(this, "T1RRSPLimit", 51, 5, 0);
            T1RRSPTransfer = new TSingleGroup(this, "T1RRSPTransfer", 10, 0, 0);
            // T1SelfEmploy (37, 0, 1) is followed by six (2, 1, 0) tables named after T2032,
            // T2042, T2121, T2124Business, T2124Commission and T776. These are ordinary expanding
            // groups, separate from the multi groups of those names.
            T1SelfEmploy = new TSingleGroup(this, "T1SelfEmploy", 37, 0, 1);
            T1SelfEmployT2032 = new TExpandingGroup(this, "T1SelfEmployT2032", 2, 1, 0);
            T1SelfEmployT2042 = new TExpandingGroup(this, "T1SelfEmployT2042", 2, 1, 0);
            T1SelfEmployT2121 = new TExpandingGroup(this, "T1SelfEmployT2121", 2, 1, 0);
            T1SelfEmployT2124Business = new TExpandingGroup(this, "T1SelfEmployT2124Business", 2, 1, 0);
            T1SelfEmployT2124Commission = new TExpandingGroup(this, "T1SelfEmployT2124Commission", 2, 1, 0);
            T1SelfEmployT776 = new TExpandingGroup(this, "T1SelfEmployT776", 2, 1, 0);
            // T1SocialBenefitsRepayment passes (53, 0, 2), and T1Student (40, 0, 0) has a single
            // (1, 1, 0) T1StudentTable.
            T1SocialBenefitsRepayment = new TSingleGroup(this, "T1SocialBenefitsRepayment", 53, 0, 2);
            T1Student = new TSingleGroup(this, "T1Student", 40, 0, 0);
            T1StudentTable = new TExpandingGroup(this, "T1StudentTable", 1, 1, 0);
            T1TaxSummary = new TExpandingGroup(this, "T1TaxSummary", 163, 0, 0);
            T1TuitionEducationTable = new TExpandingGroup(this, "T1TuitionEducationTable", 11, 3, 0);
            T1YTCTB = new TSingleGroup(this, "T1YTCTB", 35, 0, 1);
            T2017 = new TSingleGroup(this, "T2017", 80, 0, 0);
            // The T2032 family shows the usual shape of a multi family: a TMultiSingle head (111,
            // 42, 5), TMultiSingle CCASummary, CEC, CECClient, Client, Comparative and
            // AssetListPrint groups, and TMultiExpanding groups for every list-like part.
            T2032 = new TMultiSingle(this, "T2032", 111, 42, 5);
            T2032AssetList = new TMultiExpanding(this, "T2032AssetList", 10, 3, 3);
            T2032AssetListPrint = new TMultiSingle(this, "T2032AssetListPrint", 0, 0, 1);
            T2032BuildingAdditions = new TMultiExpanding(this, "T2032BuildingAdditions", 6, 1, 1);
            T2032BuildingDispositions = new TMultiExpanding(this, "T2032BuildingDispositions", 6, 1, 0);
            T2032CCAAsset = new TMultiExpanding(this, "T2032CCAAsset", 40, 5, 10);
            T2032CCAClass = new TMultiExpanding(this, "T2032CCAClass", 70, 2, 10);
            T2032CCASummary = new TMultiSingle(this, "T2032CCASummary", 21, 0, 1);
            T2032CCATable = new TMultiExpanding(this, "T2032CCATable", 15, 1, 2);
            T2032CEC = new TMultiSingle(this, "T2032CEC", 35, 0, 0);
            T2032CECClient = new TMultiSingle(this, "T2032CECClient", 7, 0, 0);
            T2032Client = new TMultiSingle(this, "T2032Client", 92, 5, 3);
            T2032ClientTable = new TMultiExpanding(this, "T2032ClientTable", 1, 1, 1);
            T2032Comparative = new TMultiSingle(this, "T2032Comparative", 0, 2, 0);
            // The Comparative5Year groups differ in their second argument: T2032Comparative5Year
            // passes (75, 8, 1), while T2042 (78, 2, 1) and T2121 (75, 2, 1) pass 2.
            T2032Comparative5Year = new TMultiExpanding(this, "T2032Comparative5Year", 75, 8, 1);
            T2032EquipmentAdditions = new TMultiExpanding(this, "T2032EquipmentAdditions", 6, 1, 3);
            T2032EquipmentDispositions = new TMultiExpanding(this, "T2032EquipmentDispositions", 6, 1, 0);
            T2032OtherAmountsDeductible = new TMultiExpanding(this, "T2032OtherAmountsDeductible", 5, 1, 0);
            T2032OtherExpenses = new TMultiExpanding(this, "T2032OtherExpenses", 1, 1, 0);
            T2032OtherHomeExpenses = new TMultiExpanding(this, "T2032OtherHomeExpenses", 1, 1, 0);
            T2032OtherIncomeTable = new TMultiExpanding(this, "T2032OtherIncomeTable", 1, 1, 0);
            T2032Owners = new TMultiExpanding(this, "T2032Owners", 2, 4, 0);
            T2032PartnerCCAAuto = new TMultiExpanding(this, "T2032PartnerCCAAuto", 13, 2, 0);
            T2032PartnerCCAClass8 = new TMultiExpanding(this, "T2032PartnerCCAClass8", 11, 0, 0);
            // T2036 (15, 0, 0) is a TMultiSingle with no companions.
            T2036 = new TMultiSingle(this, "T2036", 15, 0, 0);
            // T2038 (150, 10, 15) is a single group with expanding ITCDetails groups. ITCDetails
            // is (3, 1, 1), and ITCDetailsCode6 and ITCDetailsCode7 are (5, 3, 2), the same triple
            // as T2038Table.
            T2038 = new TSingleGroup(this, "T2038", 150, 10, 15);
            T2038ITCDetails = new TExpandingGroup(this, "T2038ITCDetails", 3, 1, 1);
            T2038ITCDetailsCode6 = new TExpandingGroup(this, "T2038ITCDetailsCode6", 5, 3, 2);
            T2038ITCDetailsCode7 = new TExpandingGroup(this, "T2038ITCDetailsCode7", 5, 3, 2);
            T2038S = new TSingleGroup(this, "T2038S", 6, 0, 0);
            T2038SSummary = new TSingleGroup(this, "T2038SSummary", 42, 0, 0);
            T2038STable = new TExpandingGroup(this, "T2038STable", 42, 0, 0);
            T2038Table = new TExpandingGroup(this, "T2038Table", 5, 3, 2);
            // T2042 (130, 44, 5) adds CCABefore, Comparative5Year and INV to the base family
            // shape. Its CEC (42, 0, 0) and CECClient (15, 0, 0) match T1164, T2121 and T2125
            // rather than T2032 and T2124.
            T2042 = new TMultiSingle(this, "T2042", 130, 44, 5);
            T2042AssetList = new TMultiExpanding(this, "T2042AssetList", 10, 3, 3);
            T2042AssetListPrint = new TMultiSingle(this, "T2042AssetListPrint", 0, 0, 1);
            T2042BuildingAdditions = new TMultiExpanding(this, "T2042BuildingAdditions", 6, 1, 1);
            T2042BuildingDispositions = new TMultiExpanding(this, "T2042BuildingDispositions", 6, 1, 0);
            T2042CCAAsset = new TMultiExpanding(this, "T2042CCAAsset", 40, 5, 10);
            // CCABefore groups, all (15, 2, 2), appear in the T1164, T2042, T2121, TP1Farming and
            // TP1Fishing families.
            T2042CCABefore = new TMultiExpanding(this, "T2042CCABefore", 15, 2, 2);
            T2042CCAClass = new TMultiExpanding(this, "T2042CCAClass", 68, 2, 10);
            T2042CCASummary = new TMultiSingle(this, "T2042CCASummary", 21, 0, 1);
            T2042CCATable = new TMultiExpanding(this, "T2042CCATable", 15, 1, 2);
            T2042CEC = new TMultiSingle(this, "T2042CEC", 42, 0, 0);
            T2042CECClient = new TMultiSingle(this, "T2042CECClient", 15, 0, 0);
            T2042Client = new TMultiSingle(this, "T2042Client", 93, 5, 3);
            T2042Comparative = new TMultiSingle(this, "T2042Comparative", 0, 2, 0);
            T2042Comparative5Year = new TMultiExpanding(this, "T2042Comparative5Year", 78, 2, 1);
            T2042EquipmentAdditions = new TMultiExpanding(this, "T2042EquipmentAdditions", 6, 1, 3);
            T2042EquipmentDispositions = new TMultiExpanding(this, "T2042EquipmentDispositions", 6, 1, 0);
            T2042INV = new TMultiSingle(this, "T2042INV", 170, 0, 0);
            T2042OtherAmountsDeductible = new TMultiExpanding(this, "T2042OtherAmountsDeductible", 5, 1, 0);
            T2042OtherExpenses = new TMultiExpanding(this, "T2042OtherExpenses", 1, 1, 0);
            T2042OtherHomeExpenses = new TMultiExpanding(this, "T2042OtherHomeExpenses", 1, 1, 0);
            T2042OtherIncome = new TMultiExpanding(this, "T2042OtherIncome", 1, 1, 0);
            T2042Owners = new TMultiExpanding(this, "T2042Owners", 2, 4, 0);
            T2042PartnerCCAAuto = new TMultiExpanding(this, "T2042PartnerCCAAuto", 13, 2, 0);
            T2042PartnerCCAClass8 = new TMultiExpanding(this, "T2042PartnerCCAClass8", 11, 0, 0);
            // T2091 (60, 14, 4) and T2091WS (67, 5, 0) are both TMultiSingle.
            T2091 = new TMultiSingle(this, "T2091", 60, 14, 4);
            T2091WS = new TMultiSingle(this, "T2091WS", 67, 5, 0);
            // T2121 (112, 43, 5) is the only T2 family with a SharesmanTable (1, 1, 0).
            // TP1FishingSharesmanTable uses the same triple.
            T2121 = new TMultiSingle(this, "T2121", 112, 43, 5);
            T2121AssetList = new TMultiExpanding(this, "T2121AssetList", 10, 3, 3);
            T2121AssetListPrint = new TMultiSingle(this, "T2121AssetListPrint", 0, 0, 1);
            T2121BuildingAdditions = new TMultiExpanding(this, "T2121BuildingAdditions", 6, 1, 1);
            T2121BuildingDispositions = new TMultiExpanding(this, "T2121BuildingDispositions", 6, 1, 0);
            T2121CCAAsset = new TMultiExpanding(this, "T2121CCAAsset", 40, 5, 10);
            T2121CCABefore = new TMultiExpanding(this, "T2121CCABefore", 15, 2, 2);
            T2121CCAClass = new TMultiExpanding(this, "T2121CCAClass", 68, 2, 10);
            T2121CCASummary = new TMultiSingle(this, "T2121CCASummary", 21, 0, 1);
            T2121CCATable = new TMultiExpanding(this, "T2121CCATable", 15, 1, 2);
            T2121CEC = new TMultiSingle(this, "T2121CEC", 42, 0, 0);
            T2121CECClient = new TMultiSingle(this, "T2121CECClient", 15, 0, 0);
            T2121Client = new TMultiSingle(this, "T2121Client", 94, 5, 3);
            T2121Comparative = new TMultiSingle(this, "T2121Comparative", 0, 2, 0);
            T2121Comparative5Year = new TMultiExpanding(this, "T2121Comparative5Year", 75, 2, 1);
            T2121EquipmentAdditions = new TMultiExpanding(this, "T2121EquipmentAdditions", 6, 1, 3);
            T2121EquipmentDispositions = new TMultiExpanding(this, "T2121EquipmentDispositions", 6, 1, 0);
            T2121OtherAmountsDeductible = new TMultiExpanding(this, "T2121OtherAmountsDeductible", 5, 1, 0);
            T2121OtherExpenses = new TMultiExpanding(this, "T2121OtherExpenses", 1, 1, 0);
            T2121OtherHomeExpenses = new TMultiExpanding(this, "T2121OtherHomeExpenses", 1, 1, 0);
            T2121OtherIncomeTable = new TMultiExpanding(this, "T2121OtherIncomeTable", 1, 1, 0);
            T2121Owners = new TMultiExpanding(this, "T2121Owners", 2, 4, 0);
            T2121PartnerCCAAuto = new TMultiExpanding(this, "T2121PartnerCCAAuto", 13, 2, 0);
            T2121PartnerCCAClass8 = new TMultiExpanding(this, "T2121PartnerCCAClass8", 11, 0, 0);
            T2121SharesmanTable = new TMultiExpanding(this, "T2121SharesmanTable", 1, 1, 0);
            // T21245year and T21255year use a lowercase y, unlike T7765Year and T11645Year. C#
            // member names are case-sensitive, so the exact casing has to be kept wherever these
            // members are used.
            T2124 = new TMultiSingle(this, "T2124", 65, 16, 5);
            T21245year = new TMultiExpanding(this, "T21245year", 50, 8, 1);
            T2124AssetList = new TMultiExpanding(this, "T2124AssetList", 10, 3, 3);
            T2124AssetListPrint = new TMultiSingle(this, "T2124AssetListPrint", 0, 0, 1);
            T2124BuildingAdditions = new TMultiExpanding(this, "T2124BuildingAdditions", 6, 1, 1);
            T2124BuildingDispositions = new TMultiExpanding(this, "T2124BuildingDispositions", 6, 1, 0);
            T2124CCAAsset = new TMultiExpanding(this, "T2124CCAAsset", 40, 5, 10);
            T2124CCAClass = new TMultiExpanding(this, "T2124CCAClass", 68, 2, 10);
            T2124CCASummary = new TMultiSingle(this, "T2124CCASummary", 21, 0, 1);
            T2124CCATable = new TMultiExpanding(this, "T2124CCATable", 15, 1, 2);
            T2124CEC = new TMultiSingle(this, "T2124CEC", 35, 0, 0);
            T2124CECClient = new TMultiSingle(this, "T2124CECClient", 7, 0, 0);
            T2124Client = new TMultiSingle(this, "T2124Client", 92, 5, 3);
            T2124ClientTable = new TMultiExpanding(this, "T2124ClientTable", 1, 1, 1);
            T2124Comparative = new TMultiSingle(this, "T2124Comparative", 0, 2, 0);
            T2124EquipmentAdditions = new TMultiExpanding(this, "T2124EquipmentAdditions", 6, 1, 3);
            T2124EquipmentDispositions = new TMultiExpanding(this, "T2124EquipmentDispositions", 6, 1, 0);
            T2124OtherAmountsDeductible = new TMultiExpanding(this, "T2124OtherAmountsDeductible", 5, 1, 0);
            T2124OtherExpenses = new TMultiExpanding(this, "T2124OtherExpenses", 1, 1, 0);
            T2124OtherHomeExpenses = new TMultiExpanding(this, "T2124OtherHomeExpenses", 1, 1, 0);
            T2124OtherIncomeTable = new TMultiExpanding(this, "T2124OtherIncomeTable", 1, 1, 0);
            T2124Owners = new TMultiExpanding(this, "T2124Owners", 2, 4, 0);
            T2124PartnerCCAAuto = new TMultiExpanding(this, "T2124PartnerCCAAuto", 13, 2, 0);
            T2124PartnerCCAClass8 = new TMultiExpanding(this, "T2124PartnerCCAClass8", 11, 0, 0);
            // T2125 (108, 18, 6) uses the full family shape with T21255year (52, 8, 1). Its CEC
            // (42) and CECClient (15) differ from T2124's 35 and 7.
            T2125 = new TMultiSingle(this, "T2125", 108, 18, 6);
            T21255year = new TMultiExpanding(this, "T21255year", 52, 8, 1);
            T2125AssetList = new TMultiExpanding(this, "T2125AssetList", 10, 3, 3);
            T2125AssetListPrint = new TMultiSingle(this, "T2125AssetListPrint", 0, 0, 1);
            T2125BuildingAdditions = new TMultiExpanding(this, "T2125BuildingAdditions", 6, 1, 1);
            T2125BuildingDispositions = new TMultiExpanding(this, "T2125BuildingDispositions", 6, 1, 0);
            T2125CCAAsset = new TMultiExpanding(this, "T2125CCAAsset", 40, 5, 10);
            T2125CCAClass = new TMultiExpanding(this, "T2125CCAClass", 68, 2, 10);
            T2125CCASummary = new TMultiSingle(this, "T2125CCASummary", 21, 0, 1);
            T2125CCATable = new TMultiExpanding(this, "T2125CCATable", 15, 1, 2);
            T2125CEC = new TMultiSingle(this, "T2125CEC", 42, 0, 0);
            T2125CECClient = new TMultiSingle(this, "T2125CECClient", 15, 0, 0);
            T2125Client = new TMultiSingle(this, "T2125Client", 92, 5, 3);
            // ClientTable groups (1, 1, 1) exist for T2032, T2124 and T2125.
            T2125ClientTable = new TMultiExpanding(this, "T2125ClientTable", 1, 1, 1);
            T2125Comparative = new TMultiSingle(this, "T2125Comparative", 0, 2, 0);
            T2125EquipmentAdditions = new TMultiExpanding(this, "T2125EquipmentAdditions", 6, 1, 3);
            T2125EquipmentDispositions = new TMultiExpanding(this, "T2125EquipmentDispositions", 6, 1, 0);
            T2125OtherAmountsDeductible = new TMultiExpanding(this, "T2125OtherAmountsDeductible", 5, 1, 0);
            T2125OtherExpenses = new TMultiExpanding(this, "T2125OtherExpenses", 1, 1, 0);
            T2125OtherHomeExpenses = new TMultiExpanding(this, "T2125OtherHomeExpenses", 1, 1, 0);
            T2125OtherIncomeTable = new TMultiExpanding(this, "T2125OtherIncomeTable", 1, 1, 0);
            T2125Owners = new TMultiExpanding(this, "T2125Owners", 2, 4, 0);
            T2125PartnerCCAAuto = new TMultiExpanding(this, "T2125PartnerCCAAuto", 13, 2, 0);
            T2125PartnerCCAClass8 = new TMultiExpanding(this, "T2125PartnerCCAClass8", 11, 0, 0);
            // T2200 (39, 38, 39) and T2201 (10, 25, 15) are TMultiSingle groups. T2201Table is a
            // TMultiExpanding whose first argument is 0.
            T2200 = new TMultiSingle(this, "T2200", 39, 38, 39);
            T2201 = new TMultiSingle(this, "T2201", 10, 25, 15);
            T2201Table = new TMultiExpanding(this, "T2201Table", 0, 4, 0);
            // T2202ASummary passes a nonzero second argument, (5, 20, 0), while its table
            // T2202ATable is (5, 1, 0).
            T2202ASummary = new TSingleGroup(this, "T2202ASummary", 5, 20, 0);
            T2202ATable = new TExpandingGroup(this, "T2202ATable", 5, 1, 0);
            // T2203 (102, 0, 3) heads a run where every NRTC group, from T2203ABNRTC to
            // T2203YTNRTC, is a single group with (87, 0, 0), twelve in all.
            T2203 = new TSingleGroup(this, "T2203", 102, 0, 3);
            T2203ABNRTC = new TSingleGroup(this, "T2203ABNRTC", 87, 0, 0);
            T2203BCNRTC = new TSingleGroup(this, "T2203BCNRTC", 87, 0, 0);
            T2203Income = new TExpandingGroup(this, "T2203Income", 10, 0, 0);
            T2203MBNRTC = new TSingleGroup(this, "T2203MBNRTC", 87, 0, 0);
            // T2203NB, T2203NF, T2203NS and T2203PE are single groups with (30, 0, 0), separate
            // from the NRTC groups for the same prefixes.
            T2203NB = new TSingleGroup(this, "T2203NB", 30, 0, 0);
            T2203NBNRTC = new TSingleGroup(this, "T2203NBNRTC", 87, 0, 0);
            T2203NF = new TSingleGroup(this, "T2203NF", 30, 0, 0);
            T2203NFNRTC = new TSingleGroup(this, "T2203NFNRTC", 87, 0, 0);
            // T2203NRTaxCredits and T2203Income are both expanding groups with (10, 0, 0).
            T2203NRTaxCredits = new TExpandingGroup(this, "T2203NRTaxCredits", 10, 0, 0);
            T2203NS = new TSingleGroup(this, "T2203NS", 30, 0, 0);
            T2203NSNRTC = new TSingleGroup(this, "T2203NSNRTC", 87, 0, 0);
            T2203NTNRTC = new TSingleGroup(this, "T2203NTNRTC", 87, 0, 0);
            T2203NUNRTC = new TSingleGroup(this, "T2203NUNRTC", 87, 0, 0);
            T2203ONNRTC = new TSingleGroup(this, "T2203ONNRTC", 87, 0, 0);
            T2203PE = new TSingleGroup(this, "T2203PE", 30, 0, 0);
            T2203PENRTC = new TSingleGroup(this, "T2203PENRTC", 87, 0, 0);
            T2203SKNRTC = new TSingleGroup(this, "T2203SKNRTC", 87, 0, 0);
            T2203YTNRTC = new TSingleGroup(this, "T2203YTNRTC", 87, 0, 0);
            T2204 = new TSingleGroup(this, "T2204", 39, 0, 1);
            T2205 = new TSingleGroup(this, "T2205", 31, 5, 0);
            // T2209 (20, 0, 0) is a TMultiSingle, and T2209S (20, 2, 1) is a TSingleGroup, so a
            // name and its S variant can use different classes.
            T2209 = new TMultiSingle(this, "T2209", 20, 0, 0);
            T2209S = new TSingleGroup(this, "T2209S", 20, 2, 1);
            // T2222 (95, 10, 5) has six expanding tables. DwellerTable and MedicalTravelInfo pass
            // 0 as the first argument, MedicalTravelTable and TravelTable are (7, 3, 2),
            // NewResidenceTable is (6, 1, 2) and ResidenceTable is (4, 1, 2).
            T2222 = new TSingleGroup(this, "T2222", 95, 10, 5);
            T2222DwellerTable = new TExpandingGroup(this, "T2222DwellerTable", 0, 4, 0);
            T2222MedicalTravelInfo = new TExpandingGroup(this, "T2222MedicalTravelInfo", 0, 2, 0);
            T2222MedicalTravelTable = new TExpandingGroup(this, "T2222MedicalTravelTable", 7, 3, 2);
            T2222NewResidenceTable = new TExpandingGroup(this, "T2222NewResidenceTable", 6, 1, 2);
            T2222ResidenceTable = new TExpandingGroup(this, "T2222ResidenceTable", 4, 1, 2);
            T2222TravelTable = new TExpandingGroup(this, "T2222TravelTable", 7, 3, 2);
            // T3Summary (40, 0, 0) and T3Table (40, 3, 0) share the first argument.
            T3Summary = new TSingleGroup(this, "T3Summary", 40, 0, 0);
            T3Table = new TExpandingGroup(this, "T3Table", 40, 3, 0);
            // T4164 (25, 0, 0) and T4AOAS (6, 0, 0) are single groups without tables.
            T4164 = new TSingleGroup(this, "T4164", 25, 0, 0);
            T4AOAS = new TSingleGroup(this, "T4AOAS", 6, 0, 0);
            // The T4 Summary groups all pass 0 for their last two arguments, and most of their
            // Table groups repeat the first argument. T4APSummary and T4APTable share 12, and
            // T4Summary and T4Table share 45.
            T4APSummary = new TSingleGroup(this, "T4APSummary", 12, 0, 0);
            T4APTable = new TExpandingGroup(this, "T4APTable", 12, 1, 0);
            T4ARCASummary = new TSingleGroup(this, "T4ARCASummary", 11, 0, 0);
            T4ARCATable = new TExpandingGroup(this, "T4ARCATable", 10, 2, 0);
            T4ASummary = new TSingleGroup(this, "T4ASummary", 67, 0, 0);
            T4ATable = new TExpandingGroup(this, "T4ATable", 67, 4, 3);
            T4E = new TSingleGroup(this, "T4E", 17, 0, 0);
            T4ETable = new TExpandingGroup(this, "T4ETable", 17, 1, 0);
            T4PSSummary = new TSingleGroup(this, "T4PSSummary", 16, 0, 0);
            T4PSTable = new TExpandingGroup(this, "T4PSTable", 16, 2, 1);
            T4RIFSummary = new TSingleGroup(this, "T4RIFSummary", 12, 0, 0);
            T4RIFTable = new TExpandingGroup(this, "T4RIFTable", 12, 1, 3);
            T4RSPSummary = new TSingleGroup(this, "T4RSPSummary", 16, 0, 0);
            T4RSPTable = new TExpandingGroup(this, "T4RSPTable", 16, 1, 5);
            T4Summary = new TSingleGroup(this, "T4Summary", 45, 0, 0);
            T4Table = new TExpandingGroup(this, "T4Table", 45, 4, 5);
            // T5004 (2, 5, 0) and T5004Table (5, 4, 2) do not share a first argument. T5006 (42,
            // 0, 2) is paired with T5006SharesTable (6, 0, 4).
            T5004 = new TSingleGroup(this, "T5004", 2, 5, 0);
            T5004Table = new TExpandingGroup(this, "T5004Table", 5, 4, 2);
            T5006 = new TSingleGroup(this, "T5006", 42, 0, 2);
            T5006SharesTable = new TExpandingGroup(this, "T5006SharesTable", 6, 0, 4);
            T5007Summary = new TSingleGroup(this, "T5007Summary", 10, 0, 0);
            T5007Table = new TExpandingGroup(this, "T5007Table", 10, 1, 0);
            T5008Summary = new TSingleGroup(this, "T5008Summary", 13, 0, 0);
            T5008Table = new TExpandingGroup(this, "T5008Table", 13, 2, 3);
            // T5013Summary (74, 0, 2) is one of the few Summary groups with a nonzero third
            // argument, and T5013Table passes (74, 8, 4).
            T5013Summary = new TSingleGroup(this, "T5013Summary", 74, 0, 2);
            T5013Table = new TExpandingGroup(this, "T5013Table", 74, 8, 4);
            T5Summary = new TSingleGroup(this, "T5Summary", 20, 0, 0);
            T5Table = new TExpandingGroup(this, "T5Table", 20, 3, 2);
            // T626 (65, 22, 12) has no companions.
            T626 = new TSingleGroup(this, "T626", 65, 22, 12);
            // T657 (250, 0, 0) is followed by eight expanding groups whose names end in digit
            // groups, all (5, 6, 0), and then T657CFWDTable (4, 1, 0). The digit suffixes are
            // passed only as parts of the name strings.
            T657 = new TSingleGroup(this, "T657", 250, 0, 0);
            T657_0001 = new TExpandingGroup(this, "T657_0001", 5, 6, 0);
            T657_0204 = new TExpandingGroup(this, "T657_0204", 5, 6, 0);
            T657_8587 = new TExpandingGroup(this, "T657_8587", 5, 6, 0);
            T657_8889 = new TExpandingGroup(this, "T657_8889", 5, 6, 0);
            T657_9091 = new TExpandingGroup(this, "T657_9091", 5, 6, 0);
            T657_9293 = new TExpandingGroup(this, "T657_9293", 5, 6, 0);
            T657_9495 = new TExpandingGroup(this, "T657_9495", 5, 6, 0);
            T657_9699 = new TExpandingGroup(this, "T657_9699", 5, 6, 0);
            T657CFWDTable = new TExpandingGroup(this, "T657CFWDTable", 4, 1, 0);
            // T691 (300, 0, 0) and T691Table (30, 0, 0) are both single groups.
            T691 = new TSingleGroup(this, "T691", 300, 0, 0);
            T691Table = new TSingleGroup(this, "T691Table", 30, 0, 0);
            T746 = new TSingleGroup(this, "T746", 12, 0, 0);
            // T776 (80, 39, 6) differs from the T2 family shape. T776CCATable passes 3 rather than
            // 2 as the third argument, and T776EquipmentAdditions passes 1 rather than 3. Its
            // IncomeTable (2, 4, 0) and OtherExpenses (2, 1, 0) replace the OtherIncome tables.
            T776 = new TMultiSingle(this, "T776", 80, 39, 6);
            T7765Year = new TMultiExpanding(this, "T7765Year", 50, 2, 2);
            T776AssetList = new TMultiExpanding(this, "T776AssetList", 10, 3, 3);
            T776AssetListPrint = new TMultiSingle(this, "T776AssetListPrint", 0, 0, 1);
            T776BuildingAdditions = new TMultiExpanding(this, "T776BuildingAdditions", 6, 1, 1);
            T776BuildingDispositions = new TMultiExpanding(this, "T776BuildingDispositions", 6, 1, 0);
            T776CCAAsset = new TMultiExpanding(this, "T776CCAAsset", 40, 5, 10);
            T776CCAClass = new TMultiExpanding(this, "T776CCAClass", 68, 2, 10);
            T776CCASummary = new TMultiSingle(this, "T776CCASummary", 21, 0, 1);
            T776CCATable = new TMultiExpanding(this, "T776CCATable", 15, 1, 3);
            T776Client = new TMultiSingle(this, "T776Client", 51, 5, 1);
            T776Comparative = new TMultiSingle(this, "T776Comparative", 0, 2, 0);
            T776EquipmentAdditions = new TMultiExpanding(this, "T776EquipmentAdditions", 6, 1, 1);
            T776EquipmentDispositions = new TMultiExpanding(this, "T776EquipmentDispositions", 6, 1, 0);
            T776IncomeTable = new TMultiExpanding(this, "T776IncomeTable", 2, 4, 0);
            T776OtherExpenses = new TMultiExpanding(this, "T776OtherExpenses", 2, 1, 0);
            T776Owners = new TMultiExpanding(this, "T776Owners", 3, 4, 0);
            // T777 (227, 24, 2) and T777Details (271, 0, 10) are separate single groups. The
            // Details tables that follow are expanding groups with mostly (4, 1, 0).
            T777 = new TSingleGroup(this, "T777", 227, 24, 2);
            // T777Auto heads a multi set: AutoCCA and AutoLease are TMultiExpanding, AutoSummary
            // (5, 0, 0) is TMultiExpanding and AutoSummaryTotal (5, 0, 1) is TMultiSingle. TP59
            // and TP78 use the same AutoSummary and AutoSummaryTotal triples.
            T777Auto = new TMultiSingle(this, "T777Auto", 100, 3, 4);
            T777AutoCCA = new TMultiExpanding(this, "T777AutoCCA", 25, 0, 1);
            T777AutoLease = new TMultiExpanding(this, "T777AutoLease", 45, 0, 1);
            T777AutoSummary = new TMultiExpanding(this, "T777AutoSummary", 5, 0, 0);
            T777AutoSummaryTotal = new TMultiSingle(this, "T777AutoSummaryTotal", 5, 0, 1);
            // T777CCAClass10, T777CCAClass101 and T777CCAClass8 are (11, 0, 0), as are
            // TP78CCAClass10 and TP78CCAClass101. TP59CCAClass10 and TP59CCAClass101 pass (12, 0,
            // 2).
            T777CCAClass10 = new TExpandingGroup(this, "T777CCAClass10", 11, 0, 0);
            T777CCAClass101 = new TExpandingGroup(this, "T777CCAClass101", 11, 0, 0);
            T777CCAClass8 = new TExpandingGroup(this, "T777CCAClass8", 11, 0, 0);
            T777Details = new TSingleGroup(this, "T777Details", 271, 0, 10);
            // T777DetailsCCATable is (11, 0, 0). The two DispositionofTools tables pass 5 rather
            // than 4 as the first argument, and the remaining Details tables and
            // T777TradespersonCostofTools are (4, 1, 0).
            T777DetailsCCATable = new TExpandingGroup(this, "T777DetailsCCATable", 11, 0, 0);
            T777DetailsCommissionEmployee = new TExpandingGroup(this, "T777DetailsCommissionEmployee", 4, 1, 0);
            T777DetailsCommissionExpenses = new TExpandingGroup(this, "T777DetailsCommissionExpenses", 4, 1, 0);
            T777DetailsCostofTools = new TExpandingGroup(this, "T777DetailsCostofTools", 4, 1, 0);
            T777DetailsDispositionofTools = new TExpandingGroup(this, "T777DetailsDispositionofTools", 5, 1, 0);
            T777DetailsDispositionofToolsYearsPrev = new TExpandingGroup(this, "T777DetailsDispositionofToolsYearsPrev", 5, 1, 0);
            T777DetailsExpenses = new TExpandingGroup(this, "T777DetailsExpenses", 4, 1, 0);
            T777DetailsSalaryExpenses = new TExpandingGroup(this, "T777DetailsSalaryExpenses", 4, 1, 0);
            T777DetailsWorkHomeExpenses = new TExpandingGroup(this, "T777DetailsWorkHomeExpenses", 4, 1, 0);
            T777TradespersonCostofTools = new TExpandingGroup(this, "T777TradespersonCostofTools", 4, 1, 0);
            // T778 (90, 2, 9) has a single companion, T778ExpenseTable (3, 2, 0).
            T778 = new TSingleGroup(this, "T778", 90, 2, 9);
            T778ExpenseTable = new TExpandingGroup(this, "T778ExpenseTable", 3, 2, 0);
            // T79, T82, T89, T929 and T936 are single groups. Of these, only T929 has a table,
            // T929AttendantCareTable (1, 3, 0).
            T79 = new TSingleGroup(this, "T79", 70, 3, 0);
            T82 = new TSingleGroup(this, "T82", 36, 3, 0);
            T89 = new TSingleGroup(this, "T89", 10, 5, 0);
            T929 = new TSingleGroup(this, "T929", 20, 10, 0);
            T929AttendantCareTable = new TExpandingGroup(this, "T929AttendantCareTable", 1, 3, 0);
            T936 = new TSingleGroup(this, "T936", 81, 5, 0);
            // TaxPlan is a TMultiSingle (530, 4, 7) with six TMultiExpanding companions. Five are
            // (1, 1, 0), and TaxPlanTONI is (3, 1, 0).
            TaxPlan = new TMultiSingle(this, "TaxPlan", 530, 4, 7);
            TaxPlanNonRefundable = new TMultiExpanding(this, "TaxPlanNonRefundable", 1, 1, 0);
            TaxPlanOtherDeduct = new TMultiExpanding(this, "TaxPlanOtherDeduct", 1, 1, 0);
            TaxPlanOtherIncome = new TMultiExpanding(this, "TaxPlanOtherIncome", 1, 1, 0);
            TaxPlanProvincialTaxOther = new TMultiExpanding(this, "TaxPlanProvincialTaxOther", 1, 1, 0);
            TaxPlanTaxableIncome = new TMultiExpanding(this, "TaxPlanTaxableIncome", 1, 1, 0);
            TaxPlanTONI = new TMultiExpanding(this, "TaxPlanTONI", 3, 1, 0);
            // TL2 (48, 15, 13) has two TMultiExpanding tables, Tl2Part2BTable and TL2Table, both
            // (8, 4, 2). Their names differ in the case of the l, which makes them distinct
            // members in C#.
            TL2 = new TMultiSingle(this, "TL2", 48, 15, 13);
            Tl2Part2BTable = new TMultiExpanding(this, "Tl2Part2BTable", 8, 4, 2);
            TL2Table = new TMultiExpanding(this, "TL2Table", 8, 4, 2);
            // The TP_80 family runs parallel to TP80 and starts from the same head triple (85, 44,
            // 8). It differs in TP_80CECClient (35 against 21), TP_80Owners ((4, 4, 0) against (2,
            // 4, 0)) and TP_805Year (71, 5, 1).
            TP_80 = new TMultiSingle(this, "TP_80", 85, 44, 8);
            TP_801 = new TMultiSingle(this, "TP_801", 24, 3, 3);
            // Every 1086 group except TP1086 is a TMultiSingle with (5, 15, 2), and each has a
            // RecipientTable TMultiExpanding with (1, 5, 0). TP1086 itself passes (5, 15, 5).
            TP_801086 = new TMultiSingle(this, "TP_801086", 5, 15, 2);
            TP_801086RecipientTable = new TMultiExpanding(this, "TP_801086RecipientTable", 1, 5, 0);
            TP_805Year = new TMultiExpanding(this, "TP_805Year", 71, 5, 1);
            TP_80AssetList = new TMultiExpanding(this, "TP_80AssetList", 10, 3, 3);
            TP_80AssetListPrint = new TMultiSingle(this, "TP_80AssetListPrint", 0, 0, 1);
            TP_80Auto = new TMultiExpanding(this, "TP_80Auto", TPF1YStringLengthMax, 0, 1);
            TP_80AutoSummary = new TMultiSingle(this, "TP_80AutoSummary", 52, 0, 0);
            TP_80CCA = new TMultiExpanding(this, "TP_80CCA", 15, 0, 1);
            TP_80CCASummary = new TMultiSingle(this, "TP_80CCASummary", 22, 0, 1);
            TP_80CEC = new TMultiSingle(this, "TP_80CEC", 50, 0, 0);
            TP_80CECClient = new TMultiSingle(this, "TP_80CECClient", 35, 0, 0);
            TP_80Client = new TMultiSingle(this, "TP_80Client", 55, 6, 1);
            TP_80Comparative = new TMultiSingle(this, "TP_80Comparative", 0, 2, 0);
            TP_80OtherExpensesTable = new TMultiExpanding(this, "TP_80OtherExpensesTable", 1, 1, 0);
            TP_80OtherIncomeTable = new TMultiExpanding(this, "TP_80OtherIncomeTable", 1, 1, 0);
            TP_80Owners = new TMultiExpanding(this, "TP_80Owners", 4, 4, 0);
            TP_80OwnersPrinting = new TMultiExpanding(this, "TP_80OwnersPrinting", 2, 1, 0);
            TP_80PartnerExpense = new TMultiExpanding(this, "TP_80PartnerExpense", 1, 2, 0);
            TP_80PartnerPrinting = new TMultiExpanding(this, "TP_80PartnerPrinting", 1, 1, 0);
            TP_80Table = new TMultiExpanding(this, "TP_80Table", 10, 0, 0);
            // TP1 (237, 25, 24) is a single group. TP1000 (14, 12, 1) follows it in the ordering.
            TP1 = new TSingleGroup(this, "TP1", 237, 25, 24);
            TP1000 = new TSingleGroup(this, "TP1000", 14, 12, 1);
            // TP1012A (91, 50, 10) and TP1012B (81, 50, 11) share their second argument.
            TP1012A = new TSingleGroup(this, "TP1012A", 91, 50, 10);
            TP1012B = new TSingleGroup(this, "TP1012B", 81, 50, 11);
            TP1026 = new TSingleGroup(this, "TP1026", 142, 0, 2);
            // TP10298 (15, 15, 1) precedes TP1029836EC with its TaxCredit (6, 0, 1) and
            // VehicleInfo (3, 4, 1) tables, then TP1029863 (20, 15, 1) with TP1029863Adoptees (0,
            // 1, 0), and then TP10298ND (32, 12, 2).
            TP10298 = new TSingleGroup(this, "TP10298", 15, 15, 1);
            TP1029836EC = new TSingleGroup(this, "TP1029836EC", 10, 10, 2);
            TP1029836ECTaxCredit = new TExpandingGroup(this, "TP1029836ECTaxCredit", 6, 0, 1);
            TP1029836ECVehicleInfo = new TExpandingGroup(this, "TP1029836ECVehicleInfo", 3, 4, 1);
            TP1029863 = new TSingleGroup(this, "TP1029863", 20, 15, 1);
            TP1029863Adoptees = new TExpandingGroup(this, "TP1029863Adoptees", 0, 1, 0);
            TP10298ND = new TSingleGroup(this, "TP10298ND", 32, 12, 2);
            // TP10299 has the largest second argument among the TP1029 groups, 97. Its Driver
            // table is (1, 2, 0) and its Permit table is (0, 5, 0), while TP102993Permit passes
            // (0, 4, 0).
            TP10299 = new TSingleGroup(this, "TP10299", 36, 97, 9);
            TP102993 = new TSingleGroup(this, "TP102993", 8, 32, 1);
            TP102993Permit = new TExpandingGroup(this, "TP102993Permit", 0, 4, 0);
            TP10299Driver = new TExpandingGroup(this, "TP10299Driver", 1, 2, 0);
            TP10299Permit = new TExpandingGroup(this, "TP10299Permit", 0, 5, 0);
            // TP1029MD5 is a TMultiSingle (13, 19, 40), and its name string is used only as an
            // identifier here.
            TP1029MD5 = new TMultiSingle(this, "TP1029MD5", 13, 19, 40);
            TP10796 = new TSingleGroup(this, "TP10796", 2, 3, 0);
            TP10796Table = new TExpandingGroup(this, "TP10796Table", 5, 3, 1);
            TP1086 = new TMultiSingle(this, "TP1086", 5, 15, 5);
            TP1086RecipientTable = new TMultiExpanding(this, "TP1086RecipientTable", 1, 5, 0);
            // TP1129 (13, 5, 0) and TP1129Election (13, 10, 3) share a first argument.
            TP1129 = new TSingleGroup(this, "TP1129", 13, 5, 0);
            TP1129Election = new TSingleGroup(this, "TP1129Election", 13, 10, 3);
            // TP128 (101, 44, 5) is a multi family without the Building and Equipment groups.
            // TP128CCA (12, 0, 1) is its CCA group, alongside TP128CCASummary (22, 0, 1) and
            // TP128CCATable (15, 1, 3).
            TP128 = new TMultiSingle(this, "TP128", 101, 44, 5);
            TP1281086 = new TMultiSingle(this, "TP1281086", 5, 15, 2);
            TP1281086RecipientTable = new TMultiExpanding(this, "TP1281086RecipientTable", 1, 5, 0);
            TP1285Year = new TMultiExpanding(this, "TP1285Year", 50, 5, 2);
            TP128AssetList = new TMultiExpanding(this, "TP128AssetList", 10, 3, 3);
            TP128AssetListPrint = new TMultiSingle(this, "TP128AssetListPrint", 0, 0, 1);
            TP128CCA = new TMultiExpanding(this, "TP128CCA", 12, 0, 1);
            TP128CCASummary = new TMultiSingle(this, "TP128CCASummary", 22, 0, 1);
            TP128CCATable = new TMultiExpanding(this, "TP128CCATable", 15, 1, 3);
            TP128Client = new TMultiSingle(this, "TP128Client", 50, 5, 0);
            TP128Comparative = new TMultiSingle(this, "TP128Comparative", 0, 2, 0);
            TP128OtherExpenses = new TMultiExpanding(this, "TP128OtherExpenses", 2, 1, 0);
            TP128Owners = new TMultiExpanding(this, "TP128Owners", 2, 4, 0);
            TP1Adjustment = new TSingleGroup(this, "TP1Adjustment", 20, 0, 0);
            TP1BeginningCF = new TSingleGroup(this, "TP1BeginningCF", 46, 0, 0);
            // TP1Calc (1, 5, 32) and TP1CalcRelation (0, 10, 3) each have a third argument larger
            // than their first.
            TP1Calc = new TSingleGroup(this, "TP1Calc", 1, 5, 32);
            TP1CalcRelation = new TSingleGroup(this, "TP1CalcRelation", 0, 10, 3);
            // The TP1Capital tables all pass 2 and 1 as their last two arguments, with first
            // arguments of 6, 7 or 8. The TP1SG tables follow the same pattern.
            TP1CapitalBondsTable = new TExpandingGroup(this, "TP1CapitalBondsTable", 8, 2, 1);
            TP1CapitalFishTable = new TExpandingGroup(this, "TP1CapitalFishTable", 7, 2, 1);
            TP1CapitalLPPTable = new TExpandingGroup(this, "TP1CapitalLPPTable", 6, 2, 1);
            TP1CapitalPersonalPropertyTable = new TExpandingGroup(this, "TP1CapitalPersonalPropertyTable", 6, 2, 1);
            TP1CapitalQFPTable = new TExpandingGroup(this, "TP1CapitalQFPTable", 7, 2, 1);
            TP1CapitalQSBCSTable = new TExpandingGroup(this, "TP1CapitalQSBCSTable", 7, 2, 1);
            TP1CapitalRealEstateTable = new TExpandingGroup(this, "TP1CapitalRealEstateTable", 6, 2, 1);
            TP1CapitalResourceTable = new TExpandingGroup(this, "TP1CapitalResourceTable", 7, 2, 1);
            TP1CapitalSharesTable = new TExpandingGroup(this, "TP1CapitalSharesTable", 7, 2, 1);
            TP1CapitalSummary = new TSingleGroup(this, "TP1CapitalSummary", 44, 0, 1);
            TP1CarryingChargesTable = new TExpandingGroup(this, "TP1CarryingChargesTable", 1, 1, 0);
            // TP1ChildAssist (24, 0, 1) has TP1ChildAssistEligibleDep (5, 1, 0) as its companion.
            TP1ChildAssist = new TSingleGroup(this, "TP1ChildAssist", 24, 0, 1);
            TP1ChildAssistEligibleDep = new TExpandingGroup(this, "TP1ChildAssistEligibleDep", 5, 1, 0);
            TP1Copyright = new TSingleGroup(this, "TP1Copyright", 20, 0, 0);
            TP1Donations = new TSingleGroup(this, "TP1Donations", 72, 0, 2);
            TP1DonationsTable = new TExpandingGroup(this, "TP1DonationsTable", 2, 1, 2);
            TP1DonationsUSTable = new TExpandingGroup(this, "TP1DonationsUSTable", 2, 1, 2);
            TP1EFILE = new TSingleGroup(this, "TP1EFILE", 104, 35, 64);
            TP1EndingCF = new TSingleGroup(this, "TP1EndingCF", 46, 1, 2);
            TP1Farm1086 = new TMultiSingle(this, "TP1Farm1086", 5, 15, 2);
            TP1Farm1086RecipientTable = new TMultiExpanding(this, "TP1Farm1086RecipientTable", 1, 5, 0);
            // TP1Farming (131, 42, 7) keeps the multi family shape, with CCASummary at (30, 0, 1),
            // CCATable at (18, 1, 3) and Building and Equipment groups passing 5 rather than 6 as
            // the first argument.
            TP1Farming = new TMultiSingle(this, "TP1Farming", 131, 42, 7);
            TP1FarmingAssetList = new TMultiExpanding(this, "TP1FarmingAssetList", 10, 3, 3);
            TP1FarmingAssetListPrint = new TMultiSingle(this, "TP1FarmingAssetListPrint", 0, 0, 1);
            TP1FarmingAuto = new TMultiExpanding(this, "TP1FarmingAuto", 25, 0, 1);
            TP1FarmingBuildingAdditions = new TMultiExpanding(this, "TP1FarmingBuildingAdditions", 5, 1, 1);
            TP1FarmingBuildingDispositions = new TMultiExpanding(this, "TP1FarmingBuildingDispositions", 5, 1, 0);
            TP1FarmingCCABefore = new TMultiExpanding(this, "TP1FarmingCCABefore", 15, 2, 2);
            TP1FarmingCCASummary = new TMultiSingle(this, "TP1FarmingCCASummary", 30, 0, 1);
            TP1FarmingCCATable = new TMultiExpanding(this, "TP1FarmingCCATable", 18, 1, 3);
            TP1FarmingCEC = new TMultiSingle(this, "TP1FarmingCEC", 50, 0, 0);
            TP1FarmingCECClient = new TMultiSingle(this, "TP1FarmingCECClient", 35, 0, 0);
            TP1FarmingClient = new TMultiSingle(this, "TP1FarmingClient", 50, 5, 1);
            TP1FarmingComparative = new TMultiSingle(this, "TP1FarmingComparative", 0, 2, 0);
            TP1FarmingComparative5Year = new TMultiExpanding(this, "TP1FarmingComparative5Year", 80, 2, 1);
            TP1FarmingEquipmentAdditions = new TMultiExpanding(this, "TP1FarmingEquipmentAdditions", 5, 1, 3);
            TP1FarmingEquipmentDispositions = new TMultiExpanding(this, "TP1FarmingEquipmentDispositions", 5, 1, 0);
            TP1FarmingINV = new TMultiSingle(this, "TP1FarmingINV", 160, 0, 0);
            TP1FarmingOtherAmountsDeductible = new TMultiExpanding(this, "TP1FarmingOtherAmountsDeductible", 1, 1, 0);
            TP1FarmingOtherExpenses = new TMultiExpanding(this, "TP1FarmingOtherExpenses", 1, 1, 0);
            TP1FarmingOtherHomeDeductible = new TMultiExpanding(this, "TP1FarmingOtherHomeDeductible", 1, 1, 0);
            TP1FarmingOtherIncome = new TMultiExpanding(this, "TP1FarmingOtherIncome", 1, 1, 0);
            TP1FarmingOwners = new TMultiExpanding(this, "TP1FarmingOwners", 2, 4, 0);
            TP1Fish1086 = new TMultiSingle(this, "TP1Fish1086", 5, 15, 2);
            TP1Fish1086RecipientTable = new TMultiExpanding(this, "TP1Fish1086RecipientTable", 1, 5, 0);
            // TP1Fishing (112, 42, 7) mirrors TP1Farming, but its CCASummary passes 22 rather than
            // 30, its Client passes 94 rather than 50, and EquipmentAdditions passes 1 rather than
            // 3 as the third argument.
            TP1Fishing = new TMultiSingle(this, "TP1Fishing", 112, 42, 7);
            TP1FishingAssetList = new TMultiExpanding(this, "TP1FishingAssetList", 10, 3, 3);
            TP1FishingAssetListPrint = new TMultiSingle(this, "TP1FishingAssetListPrint", 0, 0, 1);
            TP1FishingAuto = new TMultiExpanding(this, "TP1FishingAuto", 25, 0, 1);
            TP1FishingBuildingAdditions = new TMultiExpanding(this, "TP1FishingBuildingAdditions", 5, 1, 1);
            TP1FishingBuildingDispositions = new TMultiExpanding(this, "TP1FishingBuildingDispositions", 5, 1, 0);
            TP1FishingCCABefore = new TMultiExpanding(this, "TP1FishingCCABefore", 15, 2, 2);
            TP1FishingCCASummary = new TMultiSingle(this, "TP1FishingCCASummary", 22, 0, 1);
            TP1FishingCCATable = new TMultiExpanding(this, "TP1FishingCCATable", 18, 1, 3);
            TP1FishingCEC = new TMultiSingle(this, "TP1FishingCEC", 50, 0, 0);
            TP1FishingCECClient = new TMultiSingle(this, "TP1FishingCECClient", 35, 0, 0);
            TP1FishingClient = new TMultiSingle(this, "TP1FishingClient", 94, 5, 1);
            TP1FishingComparative = new TMultiSingle(this, "TP1FishingComparative", 0, 2, 0);
            TP1FishingComparative5Year = new TMultiExpanding(this, "TP1FishingComparative5Year", 75, 2, 1);
            TP1FishingEquipmentAdditions = new TMultiExpanding(this, "TP1FishingEquipmentAdditions", 5, 1, 1);
            TP1FishingEquipmentDispositions = new TMultiExpanding(this, "TP1FishingEquipmentDispositions", 5, 1, 0);
            TP1FishingOtherAmountsDeductible = new TMultiExpanding(this, "TP1FishingOtherAmountsDeductible", 1, 1, 0);
            TP1FishingOtherExpenses = new TMultiExpanding(this, "TP1FishingOtherExpenses", 1, 1, 0);
            TP1FishingOtherHomeDeductible = new TMultiExpanding(this, "TP1FishingOtherHomeDeductible", 1, 1, 0);
            TP1FishingOtherIncomeTable = new TMultiExpanding(this, "TP1FishingOtherIncomeTable", 1, 1, 0);
            TP1FishingOwners = new TMultiExpanding(this, "TP1FishingOwners", 2, 4, 0);
            TP1FishingSharesmanTable = new TMultiExpanding(this, "TP1FishingSharesmanTable", 1, 1, 0);
            TP1ForeignSummary = new TSingleGroup(this, "TP1ForeignSummary", 15, 1, 0);
            TP1ForeignTable = new TExpandingGroup(this, "TP1ForeignTable", 15, 3, 1);
            // TP1ForestProd (11, 0, 0) is an expanding group with no single partner.
            TP1ForestProd = new TExpandingGroup(this, "TP1ForestProd", 11, 0, 0);
            TP1FTC = new TMultiSingle(this, "TP1FTC", 111, 1, 0);
            TP1HaitiTable = new TExpandingGroup(this, "TP1HaitiTable", 2, 1, 2);
            // TP1IncomeTax (72, 0, 1) and TP1InvestIncome (21, 2, 0) are single groups. The four
            // TP1InvInc tables pass 1 or 2 as the first argument, with 1 and 0 after it.
            TP1IncomeTax = new TSingleGroup(this, "TP1IncomeTax", 72, 0, 1);
            TP1InvestIncome = new TSingleGroup(this, "TP1InvestIncome", 21, 2, 0);
            TP1InvIncForeignTable = new TExpandingGroup(this, "TP1InvIncForeignTable", 1, 1, 0);
            TP1InvIncOrdDivsTable = new TExpandingGroup(this, "TP1InvIncOrdDivsTable", 2, 1, 0);
            TP1InvIncTable = new TExpandingGroup(this, "TP1InvIncTable", 1, 1, 0);
            TP1InvIncTDivsTable = new TExpandingGroup(this, "TP1InvIncTDivsTable", 2, 1, 0);
            TP1LM53 = new TSingleGroup(this, "TP1LM53", 11, 8, 0);
            TP1LPP = new TSingleGroup(this, "TP1LPP", 27, 0, 0);
            TP1MarginalIncomeTax = new TSingleGroup(this, "TP1MarginalIncomeTax", 22, 0, 0);
            // TP1Medical (21, 10, 10) has two expanding companions, TP1MedicalOptimize (3, 0, 0)
            // and TP1MedicalTable (3, 3, 2).
            TP1Medical = new TSingleGroup(this, "TP1Medical", 21, 10, 10);
            TP1MedicalOptimize = new TExpandingGroup(this, "TP1MedicalOptimize", 3, 0, 0);
            TP1MedicalTable = new TExpandingGroup(this, "TP1MedicalTable", 3, 3, 2);
            TP1NetPartnershipIncTable = new TExpandingGroup(this, "TP1NetPartnershipIncTable", 1, 1, 0);
            TP1NonCapitalLosses = new TSingleGroup(this, "TP1NonCapitalLosses", 138, 0, 0);
            // TP1OtherCredits (101, 5, 3) is followed by TP1OtherCreditsFinancialCompensation (9,
            // 0, 0) and three smaller tables whose names start with TP1OtherCr or TP1OtherCredits.
            TP1OtherCredits = new TSingleGroup(this, "TP1OtherCredits", 101, 5, 3);
            TP1OtherCreditsFinancialCompensation = new TExpandingGroup(this, "TP1OtherCreditsFinancialCompensation", 9, 0, 0);
            TP1OtherCreditsInstallmentTable = new TExpandingGroup(this, "TP1OtherCreditsInstallmentTable", 2, 1, 0);
            TP1OtherCrTotalTaxDeductedTable = new TExpandingGroup(this, "TP1OtherCrTotalTaxDeductedTable", 1, 1, 0);
            TP1OtherCrUnionDuesTable = new TExpandingGroup(this, "TP1OtherCrUnionDuesTable", 1, 1, 0);
            // TP1OtherDed (139, 2, 2) has five (1, 1, 0) expanding tables.
            TP1OtherDed = new TSingleGroup(this, "TP1OtherDed", 139, 2, 2);
            TP1OtherDedAdditionalDeductions = new TExpandingGroup(this, "TP1OtherDedAdditionalDeductions", 1, 1, 0);
            TP1OtherDedEmployment = new TExpandingGroup(this, "TP1OtherDedEmployment", 1, 1, 0);
            TP1OtherDedOther = new TExpandingGroup(this, "TP1OtherDedOther", 1, 1, 0);
            TP1OtherDedOtherIndianIncome = new TExpandingGroup(this, "TP1OtherDedOtherIndianIncome", 1, 1, 0);
            TP1OtherDedRepayment = new TExpandingGroup(this, "TP1OtherDedRepayment", 1, 1, 0);
            TP1OtherIncEMPIncome = new TExpandingGroup(this, "TP1OtherIncEMPIncome", 1, 1, 0);
            // TP1OtherIncome (101, 1, 0) sits among its tables because the ordering compares names
            // without regard to case, which places TP1OtherIncEMPIncome before it.
            TP1OtherIncome = new TSingleGroup(this, "TP1OtherIncome", 101, 1, 0);
            TP1OtherIncPensions = new TExpandingGroup(this, "TP1OtherIncPensions", 1, 1, 0);
            TP1OtherIncTable1 = new TExpandingGroup(this, "TP1OtherIncTable1", 1, 1, 0);
            TP1PartnerRentaladdress = new TExpandingGroup(this, "TP1PartnerRentaladdress", 2, 1, 0);
            TP1QPPContributions = new TSingleGroup(this, "TP1QPPContributions", 47, 0, 2);
            TP1QSSP = new TSingleGroup(this, "TP1QSSP", 97, 1, 1);
            // TP1R is a TMultiSingle (3, 18, 4), and its tables TP1RTable and TP1RTableS are
            // TMultiExpanding with (4, 3, 0). TP1Rental and TP1Resource groups sit between them in
            // the ordering.
            TP1R = new TMultiSingle(this, "TP1R", 3, 18, 4);
            TP1Rental = new TSingleGroup(this, "TP1Rental", 5, 0, 0);
            TP1RentalAddress = new TExpandingGroup(this, "TP1RentalAddress", 2, 1, 0);
            TP1Resource = new TSingleGroup(this, "TP1Resource", 231, 0, 0);
            TP1ResourceActivities = new TMultiSingle(this, "TP1ResourceActivities", 20, 2, 0);
            TP1ResourceAssetList = new TExpandingGroup(this, "TP1ResourceAssetList", 10, 3, 3);
            TP1ResourceAssetListPrint = new TSingleGroup(this, "TP1ResourceAssetListPrint", 0, 0, 1);
            TP1ResourceCCAAsset = new TExpandingGroup(this, "TP1ResourceCCAAsset", 40, 5, 10);
            TP1ResourceCCAClass = new TExpandingGroup(this, "TP1ResourceCCAClass", 65, 2, 10);
            TP1ResourceCCASummary = new TSingleGroup(this, "TP1ResourceCCASummary", 21, 0, 1);
            TP1ResourceCCATable = new TExpandingGroup(this, "TP1ResourceCCATable", 15, 0, 1);
            TP1ResourceCEC = new TSingleGroup(this, "TP1ResourceCEC", 46, 0, 0);
            TP1ResourceCECClient = new TSingleGroup(this, "TP1ResourceCECClient", 7, 0, 0);
            TP1ResourceExpenses = new TExpandingGroup(this, "TP1ResourceExpenses", 1, 1, 0);
            TP1ResourceIncome = new TExpandingGroup(this, "TP1ResourceIncome", 1, 1, 0);
            TP1ResourceOtherExpenses = new TExpandingGroup(this, "TP1ResourceOtherExpenses", 1, 1, 0);
            TP1ResourceOtherIncome = new TExpandingGroup(this, "TP1ResourceOtherIncome", 1, 1, 0);
            // TP1Review passes 162, matching TP1TaxSummary, one less than the 163 used by T1Review
            // and T1TaxSummary.
            TP1Review = new TExpandingGroup(this, "TP1Review", 162, 1, 1);
            TP1ReviewThresholds = new TSingleGroup(this, "TP1ReviewThresholds", 2, 0, 2);
            TP1RPP = new TSingleGroup(this, "TP1RPP", 51, 0, 0);
            TP1RTable = new TMultiExpanding(this, "TP1RTable", 4, 3, 0);
            TP1RTableS = new TMultiExpanding(this, "TP1RTableS", 4, 3, 0);
            // The TP1SA tables use two shapes. TP1SAMinorDepenTable and TP1SATransferTable are
            // (15, 10, 3), while the SectionD and Summary tables are (14, 3, 2). TP1SAOtherTable
            // is (17, 3, 3), and TP1SAPrinting is a single (0, 0, 5).
            TP1SAMinorDepenTable = new TExpandingGroup(this, "TP1SAMinorDepenTable", 15, 10, 3);
            TP1SAOtherTable = new TExpandingGroup(this, "TP1SAOtherTable", 17, 3, 3);
            TP1SAPrinting = new TSingleGroup(this, "TP1SAPrinting", 0, 0, 5);
            TP1SASectionDTable = new TExpandingGroup(this, "TP1SASectionDTable", 14, 3, 2);
            TP1SASummaryBTable = new TExpandingGroup(this, "TP1SASummaryBTable", 14, 3, 2);
            TP1SASummaryTable = new TExpandingGroup(this, "TP1SASummaryTable", 14, 3, 2);
            TP1SATransferTable = new TExpandingGroup(this, "TP1SATransferTable", 15, 10, 3);
            TP1SCAdmisibleChild = new TExpandingGroup(this, "TP1SCAdmisibleChild", 1, 5, 1);
            TP1SCChildCare = new TExpandingGroup(this, "TP1SCChildCare", 4, 5, 2);
            // TP1Schedule0Other and TP1Schedule0OtherName are both (0, 30, 5).
            TP1Schedule0Other = new TExpandingGroup(this, "TP1Schedule0Other", 0, 30, 5);
            TP1Schedule0OtherName = new TExpandingGroup(this, "TP1Schedule0OtherName", 0, 30, 5);
            TP1ScheduleA = new TSingleGroup(this, "TP1ScheduleA", 40, 10, 4);
            TP1ScheduleB = new TSingleGroup(this, "TP1ScheduleB", 82, 3, 4);
            TP1ScheduleC = new TSingleGroup(this, "TP1ScheduleC", 100, 20, 20);
            TP1ScheduleD = new TSingleGroup(this, "TP1ScheduleD", 27, 3, 17);
            TP1ScheduleDTable = new TExpandingGroup(this, "TP1ScheduleDTable", 72, 0, 0);
            TP1ScheduleE = new TSingleGroup(this, "TP1ScheduleE", 45, 0, 2);
            TP1ScheduleF = new TSingleGroup(this, "TP1ScheduleF", 80, 1, 2);
            TP1ScheduleG = new TSingleGroup(this, "TP1ScheduleG", 183, 10, 5);
            TP1ScheduleH = new TSingleGroup(this, "TP1ScheduleH", 58, 15, 20);
            TP1ScheduleJ = new TSingleGroup(this, "TP1ScheduleJ", 175, 10, 9);
            TP1ScheduleJ2ReceiptsTable = new TExpandingGroup(this, "TP1ScheduleJ2ReceiptsTable", 3, 3, 0);
            TP1ScheduleJExpensesTable = new TExpandingGroup(this, "TP1ScheduleJExpensesTable", 12, 0, 0);
            TP1ScheduleJExpenseTotals = new TSingleGroup(this, "TP1ScheduleJExpenseTotals", 8, 0, 0);
            TP1ScheduleJSeniorsTable = new TExpandingGroup(this, "TP1ScheduleJSeniorsTable", 10, 10, 22);
            // TP1ScheduleK passes 82 as its third argument, far above the small third values of
            // the other lettered TP1 schedules.
            TP1ScheduleK = new TSingleGroup(this, "TP1ScheduleK", 110, 1, 82);
            TP1ScheduleL = new TSingleGroup(this, "TP1ScheduleL", 28, 1, 1);
            TP1ScheduleM = new TSingleGroup(this, "TP1ScheduleM", 25, 3, 1);
            TP1ScheduleN = new TSingleGroup(this, "TP1ScheduleN", 45, 1, 1);
            TP1ScheduleNAdj = new TExpandingGroup(this, "TP1ScheduleNAdj", 10, 0, 0);
            TP1ScheduleO = new TSingleGroup(this, "TP1ScheduleO", 36, 80, 20);
            TP1ScheduleP = new TSingleGroup(this, "TP1ScheduleP", 95, 11, 20);
            TP1ScheduleQ = new TSingleGroup(this, "TP1ScheduleQ", 22, 2, 2);
            TP1ScheduleR = new TSingleGroup(this, "TP1ScheduleR", 46, 0, 1);
            TP1ScheduleS = new TSingleGroup(this, "TP1ScheduleS", 42, 10, 2);
            TP1ScheduleT = new TSingleGroup(this, "TP1ScheduleT", 41, 10, 2);
            // TP1SelfEmploy (50, 0, 2) has TP1SelfEmployFarm (5, 1, 0) and four (4, 1, 0) tables,
            // for Fish, TP80, TP80C and TP80P.
            TP1SelfEmploy = new TSingleGroup(this, "TP1SelfEmploy", 50, 0, 2);
            TP1SelfEmployFarm = new TExpandingGroup(this, "TP1SelfEmployFarm", 5, 1, 0);
            TP1SelfEmployFish = new TExpandingGroup(this, "TP1SelfEmployFish", 4, 1, 0);
            TP1SelfEmployTP80 = new TExpandingGroup(this, "TP1SelfEmployTP80", 4, 1, 0);
            TP1SelfEmployTP80C = new TExpandingGroup(this, "TP1SelfEmployTP80C", 4, 1, 0);
            TP1SelfEmployTP80P = new TExpandingGroup(this, "TP1SelfEmployTP80P", 4, 1, 0);
            TP1SGBondsTable = new TExpandingGroup(this, "TP1SGBondsTable", 8, 2, 1);
            TP1SGLPPTable = new TExpandingGroup(this, "TP1SGLPPTable", 6, 2, 1);
            TP1SGPersonalPropertyTable = new TExpandingGroup(this, "TP1SGPersonalPropertyTable", 6, 2, 1);
            TP1SGQFishPTable = new TExpandingGroup(this, "TP1SGQFishPTable", 6, 2, 1);
            TP1SGQFPTable = new TExpandingGroup(this, "TP1SGQFPTable", 7, 2, 1);
            TP1SGQSBCSTable = new TExpandingGroup(this, "TP1SGQSBCSTable", 7, 2, 1);
            TP1SGRealEstateTable = new TExpandingGroup(this, "TP1SGRealEstateTable", 6, 2, 1);
            TP1SGResourceTable = new TExpandingGroup(this, "TP1SGResourceTable", 7, 2, 1);
            TP1SGSharesTable = new TExpandingGroup(this, "TP1SGSharesTable", 7, 2, 1);
            // TP1SO (15, 5, 2), TP1SOPrinting (0, 0, 2), TP1SOTableA (1, 4, 2) and TP1STransfer
            // (1, 5, 1) follow one another in the ordering.
            TP1SO = new TSingleGroup(this, "TP1SO", 15, 5, 2);
            TP1SOPrinting = new TSingleGroup(this, "TP1SOPrinting", 0, 0, 2);
            TP1SOTableA = new TExpandingGroup(this, "TP1SOTableA", 1, 4, 2);
            TP1STransfer = new TExpandingGroup(this, "TP1STransfer", 1, 5, 1);
            TP1Support = new TSingleGroup(this, "TP1Support", 5, 0, 1);
            TP1SupportTable1 = new TExpandingGroup(this, "TP1SupportTable1", 2, 1, 1);
            TP1SupportTable2 = new TExpandingGroup(this, "TP1SupportTable2", 2, 3, 0);
            // TP1TaxPlan is a TMultiSingle (420, 10, 10) with three TMultiExpanding tables at (2,
            // 1, 0), where TaxPlan's tables use (1, 1, 0).
            TP1TaxPlan = new TMultiSingle(this, "TP1TaxPlan", 420, 10, 10);
            TP1TaxPlanOtherDeduct = new TMultiExpanding(this, "TP1TaxPlanOtherDeduct", 2, 1, 0);
            TP1TaxPlanOtherIncome = new TMultiExpanding(this, "TP1TaxPlanOtherIncome", 2, 1, 0);
            TP1TaxPlanTaxableIncome = new TMultiExpanding(this, "TP1TaxPlanTaxableIncome", 2, 1, 0);
            TP1TaxSummary = new TExpandingGroup(this, "TP1TaxSummary", 162, 0, 0);
            // TP22 (61, 10, 0) and TP25 (62, 10, 0) are near matches. TP2321 (41, 10, 0) has
            // TP2321InvestmentTable (10, 4, 0).
            TP22 = new TSingleGroup(this, "TP22", 61, 10, 0);
            TP2321 = new TSingleGroup(this, "TP2321", 41, 10, 0);
            TP2321InvestmentTable = new TExpandingGroup(this, "TP2321InvestmentTable", 10, 4, 0);
            TP25 = new TSingleGroup(this, "TP25", 62, 10, 0);
            // TP274 (70, 13, 0) and TP347 (52, 27, 4) are TMultiSingle groups without companions.
            TP274 = new TMultiSingle(this, "TP274", 70, 13, 0);
            TP347 = new TMultiSingle(this, "TP347", 52, 27, 4);
            TP35801 = new TSingleGroup(this, "TP35801", 30, 5, 1);
            // TP59 (177, 6, 11) has TP59AssistantTable (0, 2, 0), the auto multi set, two CCA
            // class groups and TP59ExpensesTable2 (1, 1, 0).
            TP59 = new TSingleGroup(this, "TP59", 177, 6, 11);
            TP59AssistantTable = new TExpandingGroup(this, "TP59AssistantTable", 0, 2, 0);
            TP59Auto = new TMultiSingle(this, "TP59Auto", 100, 3, 4);
            TP59AutoCCA = new TMultiExpanding(this, "TP59AutoCCA", 22, 0, 1);
            TP59AutoLease = new TMultiExpanding(this, "TP59AutoLease", 45, 0, 1);
            TP59AutoSummary = new TMultiExpanding(this, "TP59AutoSummary", 5, 0, 0);
            TP59AutoSummaryTotal = new TMultiSingle(this, "TP59AutoSummaryTotal", 5, 0, 1);
            TP59CCAClass10 = new TExpandingGroup(this, "TP59CCAClass10", 12, 0, 2);
            TP59CCAClass101 = new TExpandingGroup(this, "TP59CCAClass101", 12, 0, 2);
            TP59ExpensesTable2 = new TExpandingGroup(this, "TP59ExpensesTable2", 1, 1, 0);
            // TP59n (177, 10, 11) differs from TP59 only in the second argument. Its
            // AssistantTable and ExpensesTable2 copy TP59's triples, and TP59nTable (12, 0, 2)
            // matches TP59's CCA class groups.
            TP59n = new TSingleGroup(this, "TP59n", 177, 10, 11);
            TP59nAssistantTable = new TExpandingGroup(this, "TP59nAssistantTable", 0, 2, 0);
            TP59nExpensesTable2 = new TExpandingGroup(this, "TP59nExpensesTable2", 1, 1, 0);
            TP59nTable = new TExpandingGroup(this, "TP59nTable", 12, 0, 2);
            // TP643 (38, 38, 31) is a TMultiSingle with TP643AllowanceTable (4, 1, 0).
            TP643 = new TMultiSingle(this, "TP643", 38, 38, 31);
            TP643AllowanceTable = new TMultiExpanding(this, "TP643AllowanceTable", 4, 1, 0);
            // TP66 (55, 22, 29) is a TMultiSingle with three TMultiExpanding trip and table
            // groups, all (10, 4, 0).
            TP66 = new TMultiSingle(this, "TP66", 55, 22, 29);
            // TP663 takes TPF1YStringLengthMax in both its first and second positions, the only
            // group that uses the constant twice.
            TP663 = new TSingleGroup(this, "TP663", TPF1YStringLengthMax, TPF1YStringLengthMax, 6);
            TP66JanMarTripExpenses = new TMultiExpanding(this, "TP66JanMarTripExpenses", 10, 4, 0);
            TP66MarDecTripExpenses = new TMultiExpanding(this, "TP66MarDecTripExpenses", 10, 4, 0);
            TP66Table = new TMultiExpanding(this, "TP66Table", 10, 4, 0);
            // TP726202 (71, 4, 0) and TP72621 (37, 6, 2) are single groups. TP72621 has
            // DwellerTable (0, 3, 0), RemoteAreaTable (2, 6, 3) and Trip (7, 0, 2), and TP72630 is
            // a TMultiSingle (50, 50, 1).
            TP726202 = new TSingleGroup(this, "TP726202", 71, 4, 0);
            TP72621 = new TSingleGroup(this, "TP72621", 37, 6, 2);
            TP72621DwellerTable = new TExpandingGroup(this, "TP72621DwellerTable", 0, 3, 0);
            TP72621RemoteAreaTable = new TExpandingGroup(this, "TP72621RemoteAreaTable", 2, 6, 3);
            TP72621Trip = new TExpandingGroup(this, "TP72621Trip", 7, 0, 2);
            TP72630 = new TMultiSingle(this, "TP72630", 50, 50, 1);
            TP726431 = new TSingleGroup(this, "TP726431", 10, 10, 0);
            TP7266 = new TSingleGroup(this, "TP7266", 40, 5, 0);
            // TP7267 (143, 5, 0) has three (7, 0, 0) expanding groups and TP7267WorkChartSO (6, 1,
            // 0).
            TP7267 = new TSingleGroup(this, "TP7267", 143, 5, 0);
            TP7267SummaryTable = new TExpandingGroup(this, "TP7267SummaryTable", 7, 0, 0);
            TP7267WC2 = new TExpandingGroup(this, "TP7267WC2", 7, 0, 0);
            TP7267WorkChartPRT = new TExpandingGroup(this, "TP7267WorkChartPRT", 7, 0, 0);
            TP7267WorkChartSO = new TExpandingGroup(this, "TP7267WorkChartSO", 6, 1, 0);
            TP729 = new TSingleGroup(this, "TP729", 120, 5, 1);
            // TP752 (44, 10, 10), TP752006 (45, 3, 0) and TP75201 (3, 11, 2) are single groups,
            // and TP752014 (7, 11, 9) is a TMultiSingle.
            TP752 = new TSingleGroup(this, "TP752", 44, 10, 10);
            TP752006 = new TSingleGroup(this, "TP752006", 45, 3, 0);
            TP75201 = new TSingleGroup(this, "TP75201", 3, 11, 2);
            TP752014 = new TMultiSingle(this, "TP752014", 7, 11, 9);
            // TP76 (30, 50, 25) is a TMultiSingle. TP7662 (18, 6, 1) has CarryOver (2, 1, 0) and
            // two tables at (3, 2, 2).
            TP76 = new TMultiSingle(this, "TP76", 30, 50, 25);
            TP7662 = new TSingleGroup(this, "TP7662", 18, 6, 1);
            TP7662CarryOver = new TExpandingGroup(this, "TP7662CarryOver", 2, 1, 0);
            TP7662RetroactiveTable = new TExpandingGroup(this, "TP7662RetroactiveTable", 3, 2, 2);
            TP7662SupportTable = new TExpandingGroup(this, "TP7662SupportTable", 3, 2, 2);
            // TP772 (86, 6, 0) is a TMultiSingle. TP77642 (226, 5, 0) and TP77642Table (27, 0, 0)
            // are single groups.
            TP772 = new TMultiSingle(this, "TP772", 86, 6, 0);
            TP77642 = new TSingleGroup(this, "TP77642", 226, 5, 0);
            TP77642Table = new TSingleGroup(this, "TP77642Table", 27, 0, 0);
            // TP78 (96, 14, 17) and TP784 (55, 8, 7) are single groups, and TP784CCATable and
            // TP78CCATable are both (11, 1, 0). The TP78AutoSummary and TP78AutoSummaryTotal multi
            // groups sit within this single family.
            TP78 = new TSingleGroup(this, "TP78", 96, 14, 17);
            TP784 = new TSingleGroup(this, "TP784", 55, 8, 7);
            TP784CCATable = new TExpandingGroup(this, "TP784CCATable", 11, 1, 0);
            TP78AutoSummary = new TMultiExpanding(this, "TP78AutoSummary", 5, 0, 0);
            TP78AutoSummaryTotal = new TMultiSingle(this, "TP78AutoSummaryTotal", 5, 0, 1);
            TP78CCAClass10 = new TExpandingGroup(this, "TP78CCAClass10", 11, 0, 0);
            TP78CCAClass101 = new TExpandingGroup(this, "TP78CCAClass101", 11, 0, 0);
            TP78CCATable = new TExpandingGroup(this, "TP78CCATable", 11, 1, 0);
            // The TP80 head (85, 44, 8) matches TP_80 and TP80P. TP801, TP801Farming,
            // TP801Fishing, TP801P and TP_801 are all TMultiSingle with (24, 3, 3).
            TP80 = new TMultiSingle(this, "TP80", 85, 44, 8);
            TP801 = new TMultiSingle(this, "TP801", 24, 3, 3);
            TP801Farming = new TMultiSingle(this, "TP801Farming", 24, 3, 3);
            TP801Fishing = new TMultiSingle(this, "TP801Fishing", 24, 3, 3);
            TP801P = new TMultiSingle(this, "TP801P", 24, 3, 3);
            TP80AssetList = new TMultiExpanding(this, "TP80AssetList", 10, 3, 3);
            TP80AssetListPrint = new TMultiSingle(this, "TP80AssetListPrint", 0, 0, 1);
            TP80Auto = new TMultiExpanding(this, "TP80Auto", TPF1YStringLengthMax, 0, 1);
            TP80AutoSummary = new TMultiSingle(this, "TP80AutoSummary", 52, 0, 0);
            // The TP80B groups, 1086, RecipientTable, 5Year (70, 5, 1), Comparative (0, 2, 0) and
            // Table (10, 0, 0), carry a B after TP80 and sit inside the TP80 run.
            TP80B1086 = new TMultiSingle(this, "TP80B1086", 5, 15, 2);
            TP80B1086RecipientTable = new TMultiExpanding(this, "TP80B1086RecipientTable", 1, 5, 0);
            TP80B5Year = new TMultiExpanding(this, "TP80B5Year", 70, 5, 1);
            TP80BComparative = new TMultiSingle(this, "TP80BComparative", 0, 2, 0);
            TP80BTable = new TMultiExpanding(this, "TP80BTable", 10, 0, 0);
            TP80CCA = new TMultiExpanding(this, "TP80CCA", 15, 0, 1);
            TP80CCASummary = new TMultiSingle(this, "TP80CCASummary", 22, 0, 1);
            TP80CEC = new TMultiSingle(this, "TP80CEC", 50, 0, 0);
            TP80CECClient = new TMultiSingle(this, "TP80CECClient", 21, 0, 0);
            TP80Client = new TMultiSingle(this, "TP80Client", 55, 6, 1);
            TP80OtherExpensesTable = new TMultiExpanding(this, "TP80OtherExpensesTable", 1, 1, 0);
            TP80OtherIncomeTable = new TMultiExpanding(this, "TP80OtherIncomeTable", 1, 1, 0);
            TP80Owners = new TMultiExpanding(this, "TP80Owners", 2, 4, 0);
            TP80OwnersPrinting = new TMultiExpanding(this, "TP80OwnersPrinting", 2, 1, 0);
            // TP80P repeats the TP80 head triple, and its sub-groups mostly copy TP80's values.
            // TP80P5Year (75, 5, 1) differs from TP80B5Year (70, 5, 1).
            TP80P = new TMultiSingle(this, "TP80P", 85, 44, 8);
            TP80P1086 = new TMultiSingle(this, "TP80P1086", 5, 15, 2);
            TP80P1086RecipientTable = new TMultiExpanding(this, "TP80P1086RecipientTable", 1, 5, 0);
            TP80P5Year = new TMultiExpanding(this, "TP80P5Year", 75, 5, 1);
            // TP80PartnerExpense (1, 2, 0) and TP80PPartnerExpense (1, 2, 0) are distinct members
            // with identical triples. One is named after TP80 and the other after TP80P.
            TP80PartnerExpense = new TMultiExpanding(this, "TP80PartnerExpense", 1, 2, 0);
            TP80PartnerPrinting = new TMultiExpanding(this, "TP80PartnerPrinting", 1, 1, 0);
            TP80PAssetList = new TMultiExpanding(this, "TP80PAssetList", 10, 3, 3);
            TP80PAssetListPrint = new TMultiSingle(this, "TP80PAssetListPrint", 0, 0, 1);
            TP80PAuto = new TMultiExpanding(this, "TP80PAuto", TPF1YStringLengthMax, 0, 1);
            TP80PCCA = new TMultiExpanding(this, "TP80PCCA", 15, 0, 1);
            TP80PCCASummary = new TMultiSingle(this, "TP80PCCASummary", 22, 0, 1);
            TP80PCEC = new TMultiSingle(this, "TP80PCEC", 50, 0, 0);
            TP80PCECClient = new TMultiSingle(this, "TP80PCECClient", 21, 0, 0);
            TP80PClient = new TMultiSingle(this, "TP80PClient", 55, 6, 1);
            TP80PComparative = new TMultiSingle(this, "TP80PComparative", 0, 2, 0);
            TP80POtherExpenses = new TMultiExpanding(this, "TP80POtherExpenses", 1, 1, 0);
            TP80POtherIncome = new TMultiExpanding(this, "TP80POtherIncome", 1, 1, 0);
            TP80POwners = new TMultiExpanding(this, "TP80POwners", 2, 4, 0);
            TP80POwnersPrinting = new TMultiExpanding(this, "TP80POwnersPrinting", 2, 1, 0);
            TP80PPartnerExpense = new TMultiExpanding(this, "TP80PPartnerExpense", 1, 2, 0);
            TP80PPartnerPrinting = new TMultiExpanding(this, "TP80PPartnerPrinting", 1, 1, 0);
            // TP931 (40, 7, 0), TP9353 (24, 10, 0), TP96532 (70, 3, 1) and TP96555 (107, 10, 1)
            // are single groups without companions.
            TP931 = new TSingleGroup(this, "TP931", 40, 7, 0);
            TP9353 = new TSingleGroup(this, "TP9353", 24, 10, 0);
            TP96532 = new TSingleGroup(this, "TP96532", 70, 3, 1);
            TP96555 = new TSingleGroup(this, "TP96555", 107, 10, 1);
            // TPF1U (0, 0, 1), TPF1W (183, 65, 2) and TPF1X (464, 113, 25) are single groups, and
            // TPF1Y (216, 131, 4) is a TMultiSingle.
            TPF1U = new TSingleGroup(this, "TPF1U", 0, 0, 1);
            TPF1W = new TSingleGroup(this, "TPF1W", 183, 65, 2);
            TPF1X = new TSingleGroup(this, "TPF1X", 464, 113, 25);
            TPF1Y = new TMultiSingle(this, "TPF1Y", 216, 131, 4);
            // TX19 (5, 14, 10), UCCB (3, 0, 1), VD358 (160, 15, 2) and WorldIncome (21, 3, 0) are
            // the last groups before the YT prefix.
            TX19 = new TSingleGroup(this, "TX19", 5, 14, 10);
            UCCB = new TSingleGroup(this, "UCCB", 3, 0, 1);
            VD358 = new TSingleGroup(this, "VD358", 160, 15, 2);
            WorldIncome = new TSingleGroup(this, "WorldIncome", 21, 3, 0);
            // YT closes the ordering with the same set of groups as the other prefixes. It shares
            // the (5, 2, 0) CreditsAllowableAmount and the CostOfLivingCredit group with NT, and
            // the 36 in S11 and S2A with NU.
            YT428 = new TSingleGroup(this, "YT428", 168, 0, 4);
            YT428MJ = new TSingleGroup(this, "YT428MJ", 151, 0, 0);
            YT428MJToni = new TExpandingGroup(this, "YT428MJToni", 7, 0, 0);
            YT428NRTC = new TSingleGroup(this, "YT428NRTC", 66, 0, 5);
            YT428Toni = new TExpandingGroup(this, "YT428Toni", 7, 0, 0);
            YT432 = new TSingleGroup(this, "YT432", 11, 2, 2);
            YT479 = new TSingleGroup(this, "YT479", 48, 0, 0);
            YTCredits = new TSingleGroup(this, "YTCredits", 139, 0, 0);
            YTCreditsAllowableAmount = new TExpandingGroup(this, "YTCreditsAllowableAmount", 5, 2, 0);
            YTCreditsCostOfLivingCredit = new TExpandingGroup(this, "YTCreditsCostOfLivingCredit", 7, 0, 0);
            YTCreditsDisabilityTransferTable = new TExpandingGroup(this, "YTCreditsDisabilityTransferTable", 20, 5, 0);
            YTCreditsPolitical = new TExpandingGroup(this, "YTCreditsPolitical", 8, 0, 0);
            YTCreditsTable = new TExpandingGroup(this, "YTCreditsTable", 4, 6, 2);
            YTCreditsTable2 = new TExpandingGroup(this, "YTCreditsTable2", 4, 6, 2);
            YTCreditsTable3 = new TExpandingGroup(this, "YTCreditsTable3", 2, 1, 0);
            YTCreditsTuitionEducationTable = new TExpandingGroup(this, "YTCreditsTuitionEducationTable", 20, 5, 0);
            YTS11 = new TSingleGroup(this, "YTS11", 36, 0, 1);
            YTS2 = new TSingleGroup(this, "YTS2", 22, 0, 1);
            // YTS2A is the 1238th and last construction, which brings the count to the capacity
            // set before AB428.
            YTS2A = new TSingleGroup(this, "YTS2A", 36, 0, 0);
        }
    }
}
