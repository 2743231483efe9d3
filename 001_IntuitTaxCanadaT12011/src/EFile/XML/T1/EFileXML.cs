namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    
    using Intuit.Tax.EFile;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.Engine.EFile;
    using Intuit.Tax.Canada.T12011.Misc;
    
    public interface IXMLIndividualBasicDataType : IXMLNode
    {
        string TaxpayerSocialInsuranceNumber { get; set; }
        
        string TaxYear { get; set; }
        
        string TaxpayerBirthDate { get; set; }
        
        string TaxpayerMaritalStatusCode { get; set; }
        
        /// <summary>
        /// Stored as an int, unlike the string indicator fields nearby. Converting this value to
        /// text is the job of the code that builds the fragment.
        /// </summary>
        int SelfEmployedSpouseDeadlineIndicator { get; set; }
    }
    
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
    
    public interface IXMLIndividualSpouseDataType : IXMLNode
    {
        string SpouseSocialInsuranceNumber { get; set; }
        
        IXMLSpouseGivenName SpousesGivenName { get; }
        
        string SpousesNetIncomeAmount { get; set; }
        
        string SpouseUniversalChildCareBenefitAmount { get; set; }
        
        string SpouseUniversalChildCareRepaymentAmount { get; set; }
    }
    
    /// <summary>
    /// Each part of a legal land description is held as a string, so leading zeros and the exact
    /// format pass through unchanged.
    /// </summary>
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
    /// Typed list wrapper. Add appends a new empty item and returns it so the caller fills it in
    /// place. Insert does the same at a given position, which fixes the order of siblings in the
    /// output.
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
        /// <summary>
        /// A plain List with no Add or Insert factory, so callers create return line nodes
        /// themselves and the list order is the output order.
        /// </summary>
        List<IXMLGenericReturnLineType> ReturnLine { get; }
    }
    
    public interface IXMLNetfileType : IXMLNode
    {
        /// <summary>
        /// A Netfile envelope holds T1 returns without the EFileData that IXMLT1EFileType carries.
        /// </summary>
        IXMLT1NetfileTypeList T1Netfile { get; }
    }
    
    /// <summary>
    /// Common contract for every node in the filing model. Each node holds a text value and writes
    /// itself into the XML tree passed to it, so a return is serialized by walking from the root
    /// node down.
    /// </summary>
    public interface IXMLNode
    {
        string Value { get; set; }
        
        /// <summary>
        /// Adds this node's elements under the given parent. A node that receives only the parent
        /// cannot replace it, so every node must write beneath it.
        /// </summary>
        void BuildFragment(XElement parent, XmlFilingInfo filingInfo);
    }
    
    public interface IXMLNorthAmericanTelephoneNumberType : IXMLNode
    {
        string TelephoneAreaCode { get; set; }
        
        string TelephoneLocalNumber { get; set; }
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
    /// Unlike the other list wrappers, items here are plain text values, so Add and Insert take the
    /// value directly and return a bare node.
    /// </summary>
    public interface IXMLProductionInsuranceContractNumberList : IXMLNode
    {
        /// <summary>
        /// Returns the created node so its value can be changed after it is added.
        /// </summary>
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
        
        /// <summary>
        /// Partner list held as a plain List, separate from the IXMLPartnerCoOwnerDataTypeList
        /// wrapper.
        /// </summary>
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
    /// One financial data record, which exposes a child node for each kind of activity.
    /// </summary>
    public interface IXMLSelectedFinancialDataType : IXMLNode
    {
        /// <summary>
        /// Flag that marks this record as the 1273 variant. Check how the harmonized and farming
        /// program nodes are used before changing it.
        /// </summary>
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
    /// The only list wrapper here that also exposes Count and Delete, so a financial data record
    /// can be dropped after it has been created.
    /// </summary>
    public interface IXMLSelectedFinancialDataTypeList : IXMLNode
    {
        IXMLSelectedFinancialDataType Add();

        IXMLSelectedFinancialDataType Insert(int index);

        IXMLSelectedFinancialDataType this[int index] { get; }

        /// <summary>
        /// The return also carries SelectedFinancialDataRecordCount as a separate string. When
        /// items are deleted, that field has to be set to match this count, because nothing in the
        /// interfaces links the two.
        /// </summary>
        int Count { get; }

        void Delete(IXMLSelectedFinancialDataType item);
    }
    
    /// <summary>
    /// An EFile envelope pairs the filer's EFileData with a single T1 return.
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
        /// Kept as a string, like the other numeric fields, so the value is written to the XML
        /// exactly as given.
        /// </summary>
        string SelectedFinancialDataRecordCount { get; set; }
        
        List<IXMLSelectedFinancialDataType> SelectedFinancialData { get; }
    }
    
    public interface IXMLTaxpayerDataType : IXMLNode
    {
        IXMLIndividualBasicDataType TaxpayerBasicData { get; }
        
        IXMLIndividualResidenceDataType TaxpayerResidenceData { get; }
        
        /// <summary>
        /// The only child node with a setter. A caller can replace the spouse data or clear it to
        /// null, so code that builds the fragment must handle a null spouse.
        /// </summary>
        IXMLIndividualSpouseDataType TaxpayerSpouseData { get; set; }
        
        IXMLIndividualContactDataType TaxpayerContactData { get; }
    }
}
