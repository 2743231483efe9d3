// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Client.BankruptStatus, the bankruptcy status kept in
// byte field 1 of the client's Bankrupt group. The modules name the same few states under several names: each
// name below is set to the state it stands for (0 not bankrupt, 1 bankrupt in the year, 2 discharged, 3 any
// other status).
namespace Intuit.Tax.Canada.T1.Client
{
    public enum BankruptStatus : byte
    {
        None = 0,
        NotBankrupt = None,
        bsNotBankrupt = None,
        NoBankruptcy = None,
        NotSpecified = None,
        Deemed = None, NotFullyYr = None,

        Bankrupt = 1,
        Bankrupted = Bankrupt,
        bsBankruptFull = Bankrupt,
        Yes = Bankrupt,
        BankruptDuringTheYear = Bankrupt,
        Filling = Bankrupt,
        Abandonment = Bankrupt,
        BankruptOrTransferringToStudent = Bankrupt,
        BankruptedSpouse = Bankrupt,
        Individual = Bankrupt,
        PostBankrupt = Bankrupt, PreBankrupt = Bankrupt, brbrBankrupt = Bankrupt, BankruptYes_1 = Bankrupt, Declared = Bankrupt,
        AssignmentOffer = Bankrupt, Before = Bankrupt, DECEASED = Bankrupt,
        Lives = Bankrupt, On = Bankrupt, Somtime = Bankrupt,

        Discharged = 2,
        DischargedInYear = Discharged,
        Discharge = Discharged,
        bsBankruptPartial = Discharged,
        Inactive = Discharged,
        Assigned = Discharged, AssigneeAppointed = Discharged, FilledAssignment = Discharged, DischargedBankrupt = Discharged,
        After = Discharged, NotWholeYear = Discharged, Off = Discharged,

        Other = 3,
        SpouseDeceased = Other,
        FilingByLegalRepresenative = Other,
        DidNotFile = Other,
        SpouseNotResident = Other,
        ExSpouse = Other,
        MarriedAsAPrincipleResident = Other,
        UnMarriedAsAPrincipleResident = Other,
        NonResident = Other,
        NonResidentEntireYear = Other,
        MarriedandinaplanofArrangementafterSeptember181992 = Other,
        Dead = Other, Arranger = Other, Full = Other, PartialNo = Other, FullLeavingBC = Other, PartialLeavingBC = Other,
    }
}
