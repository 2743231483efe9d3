/*
 * Defines the interface tree for building a T1 electronic-filing XML document, where each
 * interface is one node and its properties are its child elements or text fields. Every interface
 * here except IXMLNode extends IXMLNode, so every node carries a string Value and a BuildFragment
 * method that takes an XElement and an XmlFilingInfo. Two roots share one return shape:
 * IXMLT1EFileType pairs EFileData with a T1Return, and IXMLT1NetfileType holds only a T1Return.
 * The return branches into taxpayer, program, deceased and bankruptcy data, generic return lines
 * and a list of selected financial data records. Children come in three forms: get-only node
 * properties, get-only List<T> properties, and the *List interfaces with Add, Insert and an
 * indexer.
 */
namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    
    using Intuit.Tax.EFile;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.Engine.EFile;
    using Intuit.Tax.Canada.T12011.Misc;
    
    /// <summary>
    /// One accounts-payable entry in IXMLFarmingOperationDataType.AccountsPayableData; like most
    /// fields here, both the code and the amount are strings, so the interface sets no numeric
    /// format.
    /// </summary>
    public interface IXMLAccountsPayableDataType : IXMLNode
    {
        string AccountsPayableTypeCode { get; set; }

        string AccountsPayableYearEndAmount { get; set; }
    }

    /// <summary>
    /// Has no members of its own, like the other empty interfaces here such as the street,
    /// municipality, name and text types. Its text goes through the Value inherited from IXMLNode,
    /// and the distinct type keeps it from being passed where another text node is expected.
    /// </summary>
    public interface IXMLAddressCareOfLineText : IXMLNode
    {
    }

    public interface IXMLAddressMunicipalityName : IXMLNode
    {
    }

    public interface IXMLAddressStreetText : IXMLNode
    {
    }

    /// <summary>
    /// The largest record, reached through IXMLSelectedFinancialDataType. Most child nodes, such as
    /// the farm name, farm address, phone numbers and land description, are get-only, so a caller
    /// fills in the supplied object. ContactData alone also has a setter and can be replaced.
    /// </summary>
    public interface IXMLAgriStabilityAgriInvestProgramFarmingDataType : IXMLNode
    {
        List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; }

        List<IXMLCommodityTotalReturnLineType> CommodityTotalReturnLine { get; }

        List<IXMLGenericReturnLineType> ReturnLine { get; }

        /// <summary>
        /// Is1273 also appears on IXMLSelectedFinancialDataType, and nothing in these interfaces
        /// keeps the two values equal.
        /// </summary>
        bool Is1273 { get; set; }

        string MainFarmsteadProvinceCode { get; set; }

        string AccountingMethodCode { get; set; }

        string NAICSCode { get; set; }

        IXMLFarmName FarmName { get; }

        string PartnershipNumber { get; set; }

        IXMLBusinessAddressType FarmAddress { get; }

        IXMLNorthAmericanTelephoneNumberType ClientEveningTelephoneNumber { get; }

        IXMLNorthAmericanTelephoneNumberType ClientFaxNumber { get; }

        /// <summary>
        /// These three indicators are ints, while FinalBusinessYearIndicator and the other
        /// indicators on this interface are strings, so code that sets them must match each
        /// property's type.
        /// </summary>
        int FeederAssociationMemberIndicator { get; set; }

        int LandlordCropShareIndicator { get; set; }

        int TenantCropShareIndicator { get; set; }

        /// <summary>
        /// Start and end dates are plain strings, so no date type or ordering check is imposed at
        /// this layer.
        /// </summary>
        string FiscalPeriodStartDate { get; set; }

        string FiscalPeriodEndDate { get; set; }

        string AgriStabilityAgriInvestProgramBusinessTypeCode { get; set; }

        string BusinessOwnershipPercent { get; set; }

        string FinalBusinessYearIndicator { get; set; }

        IXMLContactDataType ContactData { get; set; }

        string FarmedYearCount { get; set; }

        string AgriStabilityAgriInvestProgramParticipantIDNumber { get; set; }

        string PublicOfficeAAFCEmployeeIndicator { get; set; }

        IXMLDistrictCountyMunicipalityName DistrictCountyMunicipalityName { get; }

        string DistrictCountyMunicipalityNumber { get; set; }

        IXMLLegalLandDescriptionType LegalLandDescription { get; }

        string CanadianWheatBoardAdjustmentWorksheetIndicator { get; set; }

        string ReceiptsIndicator { get; set; }

        string OtherCorrespondenceIndicator { get; set; }

        IXMLOtherCorrespondenceText OtherCorrespondenceText { get; }

        IXMLCombinedFarmOperationDataType CombinedFarmOperationData { get; }

        string ProductionCycleCompletionIndicator { get; set; }

        string ProductionCycleDisasterIndicator { get; set; }
    }

    /// <summary>
    /// Wraps only FarmingOperationData, which holds the inventory, capacity, input, receivable and
    /// payable lists.
    /// </summary>
    public interface IXMLAgriStabilityAgriInvestProgramHarmonizedDataType : IXMLNode
    {
        IXMLFarmingOperationDataType FarmingOperationData { get; }
    }

    /// <summary>
    /// Groups a string indicator with two post-bankruptcy amounts; all three are strings.
    /// </summary>
    public interface IXMLBankruptcyDataType : IXMLNode
    {
        string BankruptcyIndicator { get; set; }

        string PostBankruptcyNetIncomeAmount { get; set; }

        string PostBankruptcyAdjustedNetIncomeAmount { get; set; }
    }

    public interface IXMLBoatName : IXMLNode
    {
    }

    /// <summary>
    /// Shares its shape with the farming, fishing, professional and real estate records:
    /// identifying numbers, fiscal period, ownership percent, a partner list and generic return
    /// lines. Each record swaps in its own name or address node.
    /// </summary>
    public interface IXMLBusinessActivityDataType : IXMLNode
    {
        List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; }

        List<IXMLGenericReturnLineType> ReturnLine { get; }

        string BusinessNumber { get; set; }

        string NAICSCode { get; set; }

        IXMLBusinessName BusinessName { get; }

        string PartnershipNumber { get; set; }

        string TaxShelterNumber { get; set; }

        IXMLBusinessAddressType BusinessAddress { get; }

        string FiscalPeriodStartDate { get; set; }

        string FiscalPeriodEndDate { get; set; }

        string BusinessOwnershipPercent { get; set; }

        string FinalBusinessYearIndicator { get; set; }
    }

    public interface IXMLBusinessAddressStreetText : IXMLNode
    {
    }

    /// <summary>
    /// Holds only street text and a postal code, with no municipality or province, unlike
    /// IXMLCanadianMailingAddressType and IXMLContactAddressType.
    /// </summary>
    public interface IXMLBusinessAddressType : IXMLNode
    {
        IXMLBusinessAddressStreetText BusinessAddressStreetText { get; }

        string AddressPostalCode { get; set; }
    }

    public interface IXMLBusinessName : IXMLNode
    {
    }

    /// <summary>
    /// The Canadian address used inside IXMLMailingAddressType: street and municipality are text
    /// nodes, while province and postal code are plain strings.
    /// </summary>
    public interface IXMLCanadianMailingAddressType : IXMLNode
    {
        IXMLAddressStreetText AddressStreetText { get; }

        IXMLAddressMunicipalityName AddressMunicipalityName { get; }

        string AddressProvinceCode { get; set; }

        string AddressPostalCode { get; set; }
    }

    public interface IXMLCombinedFarmOperationChangeType : IXMLNode
    {
        string CombinedFarmOperationPIN { get; set; }

        string CombinedFarmOperationChangeCode { get; set; }
    }

    /// <summary>
    /// Pairs a string indicator with a list of change entries, each holding a PIN and a change
    /// code.
    /// </summary>
    public interface IXMLCombinedFarmOperationDataType : IXMLNode
    {
        List<IXMLCombinedFarmOperationChangeType> CombinedFarmOperationChange { get; }

        string CombinedFarmOperationIndicator { get; set; }
    }

    /// <summary>
    /// One total line: a field code and amount plus a list of commodity code and amount pairs.
    /// Nothing here ties FieldAmount to the sum of the commodity amounts.
    /// </summary>
    public interface IXMLCommodityTotalReturnLineType : IXMLNode
    {
        List<IXMLCommodityType> Commodity { get; }

        string CommodityTotalFieldCode { get; set; }

        string FieldAmount { get; set; }
    }

    public interface IXMLCommodityType : IXMLNode
    {
        string CommodityCode { get; set; }

        string CommodityAmount { get; set; }
    }

    /// <summary>
    /// Has the same two members as IXMLIndividualNameType, but the types are distinct, so an object
    /// of one can't be assigned where the other is declared.
    /// </summary>
    public interface IXMLCompleteIndividualNameType : IXMLNode
    {
        IXMLGivenName GivenName { get; }

        IXMLFamilyName FamilyName { get; }
    }

    /// <summary>
    /// Reuses IXMLBusinessAddressStreetText for the street, not IXMLAddressStreetText, and adds
    /// municipality, province and postal code.
    /// </summary>
    public interface IXMLContactAddressType : IXMLNode
    {
        IXMLBusinessAddressStreetText BusinessAddressStreetText { get; }

        IXMLAddressMunicipalityName AddressMunicipalityName { get; }

        string AddressProvinceCode { get; set; }

        string AddressPostalCode { get; set; }
    }

    public interface IXMLContactBusinessName : IXMLNode
    {
    }

    /// <summary>
    /// Contact for the AgriStability record, with a name node, business name, address, two phone
    /// numbers and two string indicators.
    /// </summary>
    public interface IXMLContactDataType : IXMLNode
    {
        string ContactPersonIndicator { get; set; }

        IXMLIndividualNameType ContactName { get; }

        IXMLContactBusinessName ContactBusinessName { get; }

        IXMLContactAddressType ContactAddress { get; }

        IXMLNorthAmericanTelephoneNumberType ContactTelephoneNumber { get; }

        IXMLNorthAmericanTelephoneNumberType ContactFaxNumber { get; }

        string CalculationOfBenefitsContactCopyIndicator { get; set; }
    }

    public interface IXMLCropFixedDataType : IXMLNode
    {
        string CropTypeCode { get; set; }

        string CropAcreQuantity { get; set; }
    }

    public interface IXMLCropInventoryValuationDataType : IXMLNode
    {
        string CropTypeCode { get; set; }

        string CropMeasurementUnitCode { get; set; }

        string CropAcreQuantity { get; set; }

        string CropProducedQuantity { get; set; }

        string CropYearEndQuantity { get; set; }

        string CropYearEndPriceAmount { get; set; }
    }

    /// <summary>
    /// DeceasedIndicator is an int while DeathDate is a string; the interface doesn't link the two.
    /// </summary>
    public interface IXMLDeceasedDataType : IXMLNode
    {
        int DeceasedIndicator { get; set; }

        string DeathDate { get; set; }
    }

    public interface IXMLDeferredIncomeReceivableDataType : IXMLNode
    {
        string DeferredIncomeReceivableTypeCode { get; set; }

        string DeferredIncomeReceivableYearEndAmount { get; set; }
    }

    public interface IXMLDistrictCountyMunicipalityName : IXMLNode
    {
    }

    /// <summary>
    /// The control number is split into two string parts, a preparer e-file number and a return
    /// control number.
    /// </summary>
    public interface IXMLDocumentControlNumberType : IXMLNode
    {
        string TaxPreparerEFileNumber { get; set; }

        string TaxPreparerReturnControlNumber { get; set; }
    }

    /// <summary>
    /// Filing metadata that exists only under IXMLT1EFileType, not under the Netfile root.
    /// TaxPreparerAuthorizationIndicator is an int; the other fields are strings, and
    /// DocumentControlNumber is a get-only child node.
    /// </summary>
    public interface IXMLEFileDataType : IXMLNode
    {
        string PasswordID { get; set; }

        IXMLDocumentControlNumberType DocumentControlNumber { get; }

        string DiscounterRegistrationNumber { get; set; }

        int TaxPreparerAuthorizationIndicator { get; set; }

        string TaxPreparerAuthorizationExpiryDate { get; set; }

        string TaxPreparerPreAssessmentReviewContactCode { get; set; }

        string TaxPreparerPostAssessmentReviewContactCode { get; set; }
    }

    public interface IXMLEmploymentExpenseDataType : IXMLNode
    {
        List<IXMLGenericReturnLineType> ReturnLine { get; }
    }

    public interface IXMLFamilyName : IXMLNode
    {
    }

    public interface IXMLFarmName : IXMLNode
    {
    }

    public interface IXMLFarmingActivityDataType : IXMLNode
    {
        List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; }

        List<IXMLGenericReturnLineType> ReturnLine { get; }

        string AccountingMethodCode { get; set; }

        string BusinessNumber { get; set; }

        string NAICSCode { get; set; }

        IXMLFarmName FarmName { get; }

        string PartnershipNumber { get; set; }

        string TaxShelterNumber { get; set; }

        IXMLBusinessAddressType FarmAddress { get; }

        string FiscalPeriodStartDate { get; set; }

        string FiscalPeriodEndDate { get; set; }

        string BusinessOwnershipPercent { get; set; }

        string FinalBusinessYearIndicator { get; set; }
    }

    /// <summary>
    /// Holds seven lists of farming-operation entries, two string disaster indicators and a
    /// get-only contract number list built through IXMLProductionInsuranceContractNumberList.
    /// </summary>
    public interface IXMLFarmingOperationDataType : IXMLNode
    {
        List<IXMLCropInventoryValuationDataType> CropInventoryValuationData { get; }

        List<IXMLCropFixedDataType> CropFixedData { get; }

        List<IXMLLivestockInventoryValuationDataType> LivestockInventoryValuationData { get; }

        List<IXMLLivestockProductiveCapacityDataType> LivestockProductiveCapacityData { get; }

        List<IXMLPurchasedInputDataType> PurchasedInputData { get; }

        List<IXMLDeferredIncomeReceivableDataType> DeferredIncomeReceivableData { get; }

        List<IXMLAccountsPayableDataType> AccountsPayableData { get; }

        string CropDisasterIndicator { get; set; }

        string LivestockDisasterIndicator { get; set; }

        IXMLProductionInsuranceContractNumberList ProductionInsuranceContractNumber { get; }
    }

    public interface IXMLFishingActivityDataType : IXMLNode
    {
        List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; }

        List<IXMLGenericReturnLineType> ReturnLine { get; }

        string BusinessNumber { get; set; }

        string NAICSCode { get; set; }

        IXMLBoatName BoatName { get; }

        string PartnershipNumber { get; set; }

        string TaxShelterNumber { get; set; }

        string FiscalPeriodStartDate { get; set; }

        string FiscalPeriodEndDate { get; set; }

        string BusinessOwnershipPercent { get; set; }

        string FinalBusinessYearIndicator { get; set; }
    }

    /// <summary>
    /// A field code paired with a value, both strings. The return and many activity and expense
    /// records reuse it through their ReturnLine lists.
    /// </summary>
    public interface IXMLGenericReturnLineType : IXMLNode
    {
        string FieldCode { get; set; }

        string FieldValue { get; set; }
    }

    public interface IXMLGivenName : IXMLNode
    {
    }

    /// <summary>
    /// Holds SIN, tax year, birth date and marital status as strings;
    /// SelfEmployedSpouseDeadlineIndicator is the one int.
    /// </summary>
    public interface IXMLIndividualBasicDataType : IXMLNode
    {
        string TaxpayerSocialInsuranceNumber { get; set; }
        
        string TaxYear { get; set; }
        
        string TaxpayerBirthDate { get; set; }
        
        string TaxpayerMaritalStatusCode { get; set; }
        
        int SelfEmployedSpouseDeadlineIndicator { get; set; }
    }
    
    /// <summary>
    /// Name, mailing address and home phone are get-only nodes; the name-change indicator,
    /// alternate address code and correspondence language code are strings.
    /// </summary>
    public interface IXMLIndividualContactDataType : IXMLNode
    {
        IXMLCompleteIndividualNameType TaxpayerName { get; }
        
        string NameChangeIndicator { get; set; }
        
        IXMLMailingAddressType TaxpayerMailingAddress { get; }
        
        IXMLNorthAmericanTelephoneNumberType TaxpayerHomeTelephoneNumber { get; }
        
        string AlternateAddressAuthorizationCode { get; set; }
        
        string CorrespondenceLanguageCode { get; set; }
    }
    
    public interface IXMLIndividualNameType : IXMLNode
    {
        IXMLGivenName GivenName { get; }
        
        IXMLFamilyName FamilyName { get; }
    }
    
    public interface IXMLIndividualResidenceDataType : IXMLNode
    {
        string TaxpayerYearEndResidenceProvinceCode { get; set; }
        
        string TaxpayerCurrentResidenceProvinceCode { get; set; }
        
        string TaxpayerSelfEmploymentProvinceCode { get; set; }
        
        string YukonFirstNationsSettlementNumber { get; set; }
        
        string AboriginalLandResidenceIndicator { get; set; }
    }
    
    /// <summary>
    /// Uses IXMLSpouseGivenName, not IXMLGivenName, and exposes only the given name, with no
    /// family-name node.
    /// </summary>
    public interface IXMLIndividualSpouseDataType : IXMLNode
    {
        string SpouseSocialInsuranceNumber { get; set; }
        
        IXMLSpouseGivenName SpousesGivenName { get; }
        
        string SpousesNetIncomeAmount { get; set; }
        
        string SpouseUniversalChildCareBenefitAmount { get; set; }
        
        string SpouseUniversalChildCareRepaymentAmount { get; set; }
    }
    
    public interface IXMLLegalLandDescriptionType : IXMLNode
    {
        string LegalLandDescriptionQuarterNumber { get; set; }
        
        string LegalLandDescriptionSectionNumber { get; set; }
        
        string LegalLandDescriptionTownshipNumber { get; set; }
        
        string LegalLandDescriptionRangeNumber { get; set; }
        
        string LegalLandDescriptionMeridianNumber { get; set; }
    }
    
    public interface IXMLLivestockInventoryValuationDataType : IXMLNode
    {
        string LivestockTypeCode { get; set; }
        
        string LivestockYearEndQuantity { get; set; }
        
        string LivestockYearEndPriceAmount { get; set; }
    }

    /// <summary>
    /// The first of the *List interfaces. Add and Insert return the new element for the caller to
    /// fill, and the indexer reads by position. The *List interfaces themselves extend IXMLNode.
    /// </summary>
    public interface IXMLLivestockInventoryValuationDataTypeList : IXMLNode
    {
        IXMLLivestockInventoryValuationDataType Add();

        IXMLLivestockInventoryValuationDataType Insert(int index);

        IXMLLivestockInventoryValuationDataType this[int index] { get; }
    }

    public interface IXMLLivestockProductiveCapacityDataType : IXMLNode
    {
        string LivestockTypeCode { get; set; }
        
        string LivestockQuantity { get; set; }
    }

    public interface IXMLLivestockProductiveCapacityDataTypeList : IXMLNode
    {
        IXMLLivestockProductiveCapacityDataType Add();

        IXMLLivestockProductiveCapacityDataType Insert(int index);

        IXMLLivestockProductiveCapacityDataType this[int index] { get; }
    }
    
    public interface IXMLMailingAddressType : IXMLNode
    {
        IXMLAddressCareOfLineText AddressCareOfLineText { get; }
        
        IXMLCanadianMailingAddressType CanadianMailingAddress { get; }
    }
    
    public interface IXMLMealLodgingExpenseDataType : IXMLNode
    {
        List<IXMLGenericReturnLineType> ReturnLine { get; }
    }
    
    public interface IXMLNetfileType : IXMLNode
    {
        IXMLT1NetfileTypeList T1Netfile { get; }
    }
    
    /// <summary>
    /// The base of every node type here, and the only interface in this file that extends no other.
    /// </summary>
    public interface IXMLNode
    {
        /// <summary>
        /// Holds the node's own text, which is the only data on the member-less types.
        /// </summary>
        string Value { get; set; }
        
        /// <summary>
        /// Returns nothing and takes an XElement named parent plus an XmlFilingInfo, so any output
        /// must reach the caller through those arguments or other side effects.
        /// </summary>
        void BuildFragment(XElement parent, XmlFilingInfo filingInfo);
    }
    
    /// <summary>
    /// A phone number stored as two strings, area code and local number, with no combined form on
    /// the interface.
    /// </summary>
    public interface IXMLNorthAmericanTelephoneNumberType : IXMLNode
    {
        string TelephoneAreaCode { get; set; }
        
        string TelephoneLocalNumber { get; set; }
    }
    
    public interface IXMLOtherCorrespondenceText : IXMLNode
    {
    }

    public interface IXMLPartnerCoOwnerDataType : IXMLNode
    {
        IXMLIndividualNameType PartnerName { get; }
        
        string PartnerPIN { get; set; }
        
        string PartnerBusinessOwnershipPercent { get; set; }
    }

    public interface IXMLPartnerCoOwnerDataTypeList : IXMLNode
    {
        IXMLPartnerCoOwnerDataType Add();

        IXMLPartnerCoOwnerDataType Insert(int index);

        IXMLPartnerCoOwnerDataType this[int index] { get; }
    }
    
    /// <summary>
    /// Unlike the other *List interfaces, Add and Insert take the string value directly and return
    /// a plain IXMLNode, since each entry is just one text value.
    /// </summary>
    public interface IXMLProductionInsuranceContractNumberList : IXMLNode
    {
        IXMLNode Add(string value);

        IXMLNode Insert(int index, string value);

        IXMLNode this[int index] { get; }
    }
    
    public interface IXMLProfessionalActivityDataType : IXMLNode
    {
        string BusinessNumber { get; set; }
        
        string NAICSCode { get; set; }
        
        IXMLBusinessName BusinessName { get; }
        
        string PartnershipNumber { get; set; }
        
        string TaxShelterNumber { get; set; }
        
        IXMLBusinessAddressType BusinessAddress { get; }
        
        string FiscalPeriodStartDate { get; set; }
        
        string FiscalPeriodEndDate { get; set; }
        
        string BusinessOwnershipPercent { get; set; }
        
        string FinalBusinessYearIndicator { get; set; }
        
        List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; }
        
        List<IXMLGenericReturnLineType> ReturnLine { get; }
    }

    public interface IXMLPurchasedInputDataType : IXMLNode
    {
        string PurchasedInputTypeCode { get; set; }
        
        string PurchasedInputYearEndAmount { get; set; }
    }

    public interface IXMLPurchasedInputDataTypeList : IXMLNode
    {
        IXMLPurchasedInputDataType Add();

        IXMLPurchasedInputDataType Insert(int index);

        IXMLPurchasedInputDataType this[int index] { get; }
    }
    
    public interface IXMLRealEstateRentalDataType : IXMLNode
    {
        string BusinessNumber { get; set; }

        string NAICSCode { get; set; }

        string FiscalPeriodStartDate { get; set; }

        string FiscalPeriodEndDate { get; set; }

        string PartnershipNumber { get; set; }

        string TaxShelterNumber { get; set; }

        IXMLBusinessAddressType BusinessAddress { get; }

        string BusinessOwnershipPercent { get; set; }

        string FinalBusinessYearIndicator { get; set; }

        List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; }

        List<IXMLGenericReturnLineType> ReturnLine { get; }
    }
    
    public interface IXMLRelatedProgramDataType : IXMLNode
    {
        string CanadianCitizenshipIndicator { get; set; }
        
        string ElectionsCanadaAuthorizationIndicator { get; set; }
        
        string GSTHSTCreditApplicationIndicator { get; set; }
    }

    /// <summary>
    /// One selected-financial-data record. Each of its child records is get-only, so a record
    /// exposes every kind at once and callers fill in the ones they need.
    /// </summary>
    public interface IXMLSelectedFinancialDataType : IXMLNode
    {
        bool Is1273 { get; set; }

        IXMLRealEstateRentalDataType RealEstateRentalData { get; }

        IXMLBusinessActivityDataType BusinessActivityData { get; }

        IXMLProfessionalActivityDataType ProfessionalActivityData { get; }

        IXMLFishingActivityDataType FishingActivityData { get; }

        IXMLFarmingActivityDataType FarmingActivityData { get; }

        IXMLAgriStabilityAgriInvestProgramFarmingDataType AgriStabilityAgriInvestProgramFarmingData { get; }

        IXMLEmploymentExpenseDataType EmploymentExpenseData { get; }

        IXMLMealLodgingExpenseDataType MealLodgingExpenseData { get; }

        IXMLAgriStabilityAgriInvestProgramHarmonizedDataType AgriStabilityAgriInvestProgramHarmonizedData { get; }
    }

    /// <summary>
    /// The only *List interface with Count and Delete, so entries can be counted and removed by
    /// reference. IXMLT1ReturnType.SelectedFinancialData is typed as
    /// List&lt;IXMLSelectedFinancialDataType&gt;, not as this interface.
    /// </summary>
    public interface IXMLSelectedFinancialDataTypeList : IXMLNode
    {
        IXMLSelectedFinancialDataType Add();

        IXMLSelectedFinancialDataType Insert(int index);

        IXMLSelectedFinancialDataType this[int index] { get; }

        int Count { get; }

        void Delete(IXMLSelectedFinancialDataType item);
    }
    
    public interface IXMLSpouseGivenName : IXMLNode
    {
    }

    /// <summary>
    /// The e-file root: filing metadata plus the return, both get-only.
    /// </summary>
    public interface IXMLT1EFileType : IXMLNode
    {
        IXMLEFileDataType EFileData { get; }
        
        IXMLT1ReturnType T1Return { get; }
    }

    public interface IXMLT1EFileTypeList : IXMLNode
    {
        IXMLT1EFileType Add();

        IXMLT1EFileType Insert(int index);

        IXMLT1EFileType this[int index] { get; }
    }
    
    /// <summary>
    /// The Netfile root holds only a T1Return, so no EFileData is present on this path.
    /// </summary>
    public interface IXMLT1NetfileType : IXMLNode
    {
        IXMLT1ReturnType T1Return { get; }
    }

    public interface IXMLT1NetfileTypeList : IXMLNode
    {
        IXMLT1NetfileType Add();

        IXMLT1NetfileType Insert(int index);

        IXMLT1NetfileType this[int index] { get; }
    }
    
    /// <summary>
    /// The shared return body under both roots, with software ID and revision date as strings and
    /// get-only child sections.
    /// </summary>
    public interface IXMLT1ReturnType : IXMLNode
    {
        string SoftwareID { get; set; }
        
        string SoftwareRevisionDate { get; set; }
        
        IXMLTaxpayerDataType TaxpayerData { get; }
        
        IXMLRelatedProgramDataType RelatedProgramData { get; }
        
        IXMLDeceasedDataType DeceasedData { get; }
        
        IXMLBankruptcyDataType BankruptcyData { get; }
        
        List<IXMLGenericReturnLineType> ReturnLine { get; }
        
        /// <summary>
        /// The record count is a string kept apart from SelectedFinancialData, and nothing here
        /// updates it when records are added to or removed from the list.
        /// </summary>
        string SelectedFinancialDataRecordCount { get; set; }
        
        List<IXMLSelectedFinancialDataType> SelectedFinancialData { get; }
    }
    
    public interface IXMLTaxpayerDataType : IXMLNode
    {
        IXMLIndividualBasicDataType TaxpayerBasicData { get; }
        
        IXMLIndividualResidenceDataType TaxpayerResidenceData { get; }
        
        /// <summary>
        /// One of only two child nodes in this file with a setter, alongside ContactData, so the
        /// spouse section can be assigned or replaced as a whole object.
        /// </summary>
        IXMLIndividualSpouseDataType TaxpayerSpouseData { get; set; }
        
        IXMLIndividualContactDataType TaxpayerContactData { get; }
    }
}
