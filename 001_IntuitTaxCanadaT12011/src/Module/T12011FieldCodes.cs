// The module's field codes: the indexes, in the module's groups, of the fields the carry-forward of the other
// vendor's return writes (generated with the form set; the indexes are the ones the calculation reads).
namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>Fields of T1Info (S = text, B = choice, R = amount/date).</summary>
    public static class T1InfoCode
    {
        public const int DateOfWidowing = 0;        // R
        public const int SpouseDateOfBirth = 1;     // R
        public const int DateOfBirth = 3;           // R
        public const int DateOfPassing = 4;         // R
        public const int SIN = 1;                   // S
        public const int DisplayTitle = 2;          // S
        public const int Initial = 3;               // S (first name)
        public const int Surname = 4;               // S
        public const int AptNum = 5;                // S
        public const int StreetNumber = 7;          // S
        public const int CityOrTown = 8;            // S
        public const int Province = 9;              // S
        public const int PostalCode = 10;           // S
        public const int TelephoneNumber = 11;      // S
        public const int ProvinceOfEmployment = 12; // S
        public const int CountryOfResidence = 18;   // S
        public const int SpouseSIN = 21;            // S
        public const int SpouseFirstName = 23;      // S
        public const int SpouseLastName = 24;       // S (the client's field 20 codes lower)
        public const int SpouseAptNum = 25;         // S
        public const int SpouseStreetNumber = 27;   // S
        public const int SpouseCityOrTown = 28;     // S
        public const int SpouseProvince = 29;       // S
        public const int SpousePostalCode = 30;     // S
        public const int SpouseTelephone = 31;      // S
        public const int ProvinceOfResidenceAtDec31 = 32; // S
        public const int SpouseDepartment = 48;     // S (the client's field is the next code)
        public const int Department = 49;           // S
        public const int Indian = 0;                // B
        public const int MaritalStatus = 10;        // B
        public const int ResidenceProvince = 11;    // B
        public const int ElectionsCanadaOptIn = 14; // B
        public const int ForeignPropertyOwnership = 17; // B
        public const int FamilyCaregiver = 20;      // B
        public const int Sex = 23;                  // B
        public const int Frenchable = 24;           // B
        public const int NWTTerritoriesNorthAt20091231 = 35; // B
        public const int ForeignCountryIncome = 39; // B
    }

    /// <summary>Choice fields of T1.</summary>
    public static class T1Code
    {
        public const int ResidenceStatus = 6;
        public const int SocialAssistancePeriod = 8;
        public const int NonResidentWhere = 10;
    }

    /// <summary>Fields of a T1DependantTable row.</summary>
    public enum T1DependantCode
    {
        SIN = 0, FirstName = 1, LastName = 2, DisabilityNature = 4,   // S
        DateOfBirth = 1,                                                // R
        RelationshipType = 1, EligibleForSpousalAmount = 2, HasDependantDisability = 3, HasDisabilityTaxCredit = 4, // B
    }

    public static class T1OtherIncomeCode
    {
        public const int T1OtherIncomeAmount1 = 0;
    }

    /// <summary>The copies of T1TaxSummary / TP1TaxSummary.</summary>
    public enum T1TaxSummaryColumn
    {
        Current = 0, Prior = 1, PY2Amounts = 2,
    }

    /// <summary>The client information items of a file header.</summary>
    public enum T12011ClientInfoTags
    {
        LastName = 1, FirstName = 2, Sin = 11, Age = 36, Name = 79,
    }

    /// <summary>Fields of a partner row of an owners table.</summary>
    public enum NisaPartner
    {
        FirstName = 0, LastName = 1, CorporationName = 4, PartnerIdentificationNumber = 5, // S
        Share = 0,                                                                        // R
    }
}
