using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Province;

// The module's choice values that the carry-forward of the other vendor's 2011 return writes into choice (B)
// fields: the same values 001's same carry-forward writes there.
namespace Intuit.Tax.Canada.T12012.Module
{
    /// <summary>The return read from the other vendor's file: the spouse's (joint) or the taxpayer's.</summary>
    public enum ReturnType
    {
        joint = 0,
        primary = 1
    }

    public enum OnCondition : byte
    {
        True = 1
    }

    /// <summary>Residence province (T1 province numbers); Political: left Canada in the year.</summary>
    public enum ProvinceUS : byte
    {
        Ontario = (byte)T1Province.Ontario,
        Political = TResidenceStatus.NonResident
    }

    public enum NonReturnType : byte
    {
        Yes = TDualCode.BYes,
        No = TDualCode.BNo
    }

    public enum NonResidentReason : byte
    {
        Reason1Income = TNonResidentType.MoveFromCanada,
        Reason2Family = TNonResidentType.NotResidentBeforeMove,
        Reason3Place = TNonResidentType.MoveToCanada,
        Reason4Other = TNonResidentType.NotResidentFromMove
    }

    /// <summary>The kind of income of a social-assistance period (T1 B[8]).</summary>
    public enum DocumentType : byte
    {
        Type1 = TSocCode.SocAssist,
        Type1Certificate = TSocCode.WorkersComp,
        Type2 = TSocCode.OldAge,
        Type3 = TSocCode.SunplInsurance,
        Type4 = TSocCode.AssistHDAged192,
        Type4Spec = TSocCode.CanadaPensionPlan,
        Type5 = TSocCode.QuebecPensionPlan,
        Type6 = TSocCode.WorkersCompensation,
        Type7 = TSocCode.EmploymentInsurance,
        TypeL = TSocCode.Error
    }

    public enum SEXType : byte
    {
        Male = TSexType.Male,
        Female = TSexType.Female
    }
}
