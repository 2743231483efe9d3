// Stand-in for the host tax engine: Intuit.Tax.Canada.IT1ReturnRecord (and IT1ReturnRecord2), the T1 return record of an e-file; only the members the
// modules call.
using System.Collections.Generic;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada
{
    public interface IT1ReturnRecord
    {
        string AddressCareOf { get; }
        char ApplyingForGSTCreditAsChar { get; }
        string AreaCode { get; }
        TDateTime BirthDate { get; }
        string City { get; }
        byte DeceasedDate { get; }
        short DeveloperCode { get; }
        string DiscounterNumber { get; }
        char ElectionsCanadaCanadianCitizenIdentifierAsChar { get; }
        char FilingDeadlineSelfEmplSpouseAsChar { get; }
        string FirstNameAndInitial { get; }
        byte FirstNationsClient { get; }
        int FirstNationsID { get; }
        List<IFreeFormCollectionItem> FreeFormColl { get; }
        char LanguageAsChar { get; }
        string LastName { get; }
        char MaritalStatusAsChar { get; }
        string NationalElectorRegistryAsString { get; }
        byte NumberOfSFDs { get; }
        string PhoneNumber { get; }
        decimal PostBankruptAdjustedNetIncome { get; }
        decimal PostBankruptNetIncome { get; }
        string PostalCode { get; }
        byte PreBankrupt { get; }
        string PresentAddress { get; }
        string ProvOfResidenceAsString { get; }
        string ProvOfResidenceIfDifferentFromMailingAddressAsString { get; }
        string ProvinceAsString { get; }
        List<ISFDRecord> SFDRecordArray { get; }
        string SIN { get; }
        string SoftwareCodeExtension { get; }
        TDateTime SoftwareReleaseDate { get; }
        string SpousesName { get; }
        decimal SpousesNetIncome { get; }
        string SpousesSIN { get; }
        string TaxingProvinceAsString { get; }
        decimal UniversalChildCareBenefit { get; }
        decimal UniversalChildCareBenefitRepayment { get; }
    }
}

namespace Intuit.Tax.Canada
{
    /// <summary>The T1 return record as the 2012 e-file (and its bar code) reads it.</summary>
    public interface IT1ReturnRecord2 : IT1ReturnRecord
    {
        TDateTime ProvinceOfResidenceEffectiveDate { get; }
        byte HomeAddressSameAsMailingAddressIndicator { get; }
        byte FirstNationsIndicator { get; }
    }
}
