// Stand-in for the host tax engine: the T1 library's choice values (Intuit.Tax.Canada.T1.Client): what a T1 choice
// field (a B field) holds for each answer.
namespace Intuit.Tax.Canada.T1.Client
{
    /// <summary>A yes/no question: unanswered, yes, no.</summary>
    public static class TDualCode
    {
        public const byte BUndefined = 0;
        public const byte BYes = 1;
        public const byte BNo = 2;
    }

    public static class TSexType
    {
        public const byte Male = 1;
        public const byte Female = 2;
    }

    /// <summary>Province numbers of a residence field (T1 province numbering).</summary>
    public static class TProvinceCode
    {
        public const byte Undefined = (byte)Intuit.Tax.ProfileSupport.Province.T1Province.None;
        public const byte Alberta = (byte)Intuit.Tax.ProfileSupport.Province.T1Province.Alberta;
    }

    public static class TResidenceStatus
    {
        public const byte NonResident = (byte)Intuit.Tax.ProfileSupport.Province.T1Province.NonResident;
    }

    /// <summary>Why a non-resident part of the year.</summary>
    public static class TNonResidentType
    {
        public const byte MoveFromCanada = 1;
        public const byte NotResidentBeforeMove = 2;
        public const byte MoveToCanada = 3;
        public const byte NotResidentFromMove = 4;
    }

    /// <summary>The kind of income of a social-assistance period.</summary>
    public static class TSocCode
    {
        public const byte SocAssist = 1;
        public const byte WorkersComp = 2;
        public const byte OldAge = 3;
        public const byte SunplInsurance = 4;
        public const byte AssistHDAged192 = 5;
        public const byte CanadaPensionPlan = 6;
        public const byte QuebecPensionPlan = 7;
        public const byte WorkersCompensation = 8;
        public const byte EmploymentInsurance = 9;
        public const byte Error = 10;
    }
}

namespace Intuit.Tax.Canada.T1.Client
{
    /// <summary>The T1 province numbers by their two-letter codes.</summary>
    public enum ProvinceCode
    {
        NA = 0, BC = 1, AB = 2, SK = 3, MB = 4, ON = 5, QC = 6, NB = 7, NS = 8, PE = 9, NL = 10, YT = 11, NT = 12,
        NR = 13, DR = 14, NR1 = 15, NR2 = 16, NU = 17,
    }
}
