// Stand-in for the host tax engine: ProFileTL.OGlobalOptions, only what the modules call.
namespace ProFileTL
{
    public enum OGlobalOptions
    {
        NUMBER = 0,
        CALCBUSPH = 1,
        LAWTELEPH = 2,
        InvoiceSurchargePercent = 3,
        InvoiceTaxOnSurcharge = 4,
        InvoiceTaxPercent = 5,
        ogInsuranceCompany = 6,
        ogInvestmentCompany = 7,
        ogPlanSponsor = 8,
        SocialInsuranceNoFileProtection = 9,
        SINSpouseFileProtection = 10,
        goCapitalNameOnOrginalAssessmentAddress = 11,
        optPreparerFirmName = 12,
        optPreparerGroupName = 13,
        optReturnAccessFirmName = 14,
    }
}
