namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Which months count for the CPP/QPP: in or out of Quebec, with or without self-employment.
    /// </summary>
    public enum EligibleMonths
    {
        A_NonQuebec_SelfEmployment,
        B_Quebec_SelfEmployment,
        C_NonQuebec_NoSelfEmployment,
        D_Quebec_NoSelfEmployment
    }
}
