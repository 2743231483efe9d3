/*
 * Defines XML node types that each write their part of an electronic T1 return as child elements
 * under a parent element. Each BuildFragment emits elements in a fixed order, using
 * TXmlNode.AddChildValue for text and AddChildNode for nested nodes, which recurses into the
 * child's own BuildFragment. Composite types create their nested nodes and lists in the
 * constructor, so those members start out non-null. The small text types only pass a maximum
 * length, which truncates Value. Optional elements are left out when a guard string is empty or
 * equals a sentinel such as "10000", or, for bankruptcy data, when filingInfo.IsNetfile is true.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
 public class TXmlAccountsPayableDataType : TXmlNode, IXMLAccountsPayableDataType
 {
  public string AccountsPayableTypeCode { get; set; }

  public string AccountsPayableYearEndAmount { get; set; }

  public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
  {
   // Both elements are always written; a null or empty value still produces an empty element.
   AddChildValue(parent, sfd, "AccountsPayableTypeCode", AccountsPayableTypeCode);
   AddChildValue(parent, sfd, "AccountsPayableYearEndAmount", AccountsPayableYearEndAmount);
  }
 }

 public class TXmlAddressCareOfLineText : TXmlNode, IXMLAddressCareOfLineText
 {
  /// <summary>
  /// The base constructor sets MaxLength to 25, so any Value assigned is cut to its first 25
  /// characters.
  /// </summary>
  public TXmlAddressCareOfLineText() : base(25)
  {
  }
 }

 public class TXmlAddressMunicipalityName : TXmlNode, IXMLAddressMunicipalityName
 {
  /// <summary>
  /// Value is truncated to 50 characters.
  /// </summary>
  public TXmlAddressMunicipalityName() : base(50)
  {
  }
 }

 public class TXmlAddressStreetText : TXmlNode, IXMLAddressStreetText
 {
  /// <summary>
  /// Value is truncated to 60 characters.
  /// </summary>
  public TXmlAddressStreetText() : base(60)
  {
  }
 }
 public class TXmlAgriStabilityAgriInvestProgramFarmingDataType : TXmlNode,
  IXMLAgriStabilityAgriInvestProgramFarmingDataType
 {
  /// <summary>
  /// Nested nodes are readonly, created once in the constructor and exposed only through the
  /// interface-typed getters below.
  /// </summary>
  private readonly TXmlFarmName _farmName;
  private readonly TXmlBusinessAddressType _farmAddress;
  private readonly TXmlNorthAmericanTelephoneNumberType _clientEveningTelephoneNumber;
  private readonly TXmlNorthAmericanTelephoneNumberType _clientFaxNumber;
  private readonly TXmlDistrictCountyMunicipalityName _districtCountyMunicipalityName;
  private readonly TXmlLegalLandDescriptionType _legalLandDescription;
  private readonly TXmlOtherCorrespondenceText _otherCorrespondenceText;
  private readonly TXmlCombinedFarmOperationDataType _combinedFarmOperationData;

  public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }
  public List<IXMLCommodityTotalReturnLineType> CommodityTotalReturnLine { get; set; }
  public List<IXMLGenericReturnLineType> ReturnLine { get; set; }

  /// <summary>
  /// Decides whether BuildFragment writes the district, legal land, worksheet, receipts,
  /// correspondence and combined-operation elements.
  /// </summary>
  public bool Is1273 { get; set; }

  public string MainFarmsteadProvinceCode { get; set; }
  public string AccountingMethodCode { get; set; }
  public string NAICSCode { get; set; }
  public IXMLFarmName FarmName => _farmName;
  public string PartnershipNumber { get; set; }
  public IXMLBusinessAddressType FarmAddress => _farmAddress;
  public IXMLNorthAmericanTelephoneNumberType ClientEveningTelephoneNumber => _clientEveningTelephoneNumber;
  public IXMLNorthAmericanTelephoneNumberType ClientFaxNumber => _clientFaxNumber;
  public int FeederAssociationMemberIndicator { get; set; }
  public int LandlordCropShareIndicator { get; set; }
  public int TenantCropShareIndicator { get; set; }
  public string FiscalPeriodStartDate { get; set; }
  public string FiscalPeriodEndDate { get; set; }
  public string AgriStabilityAgriInvestProgramBusinessTypeCode { get; set; }
  public string BusinessOwnershipPercent { get; set; }
  public string FinalBusinessYearIndicator { get; set; }
  public IXMLContactDataType ContactData { get; set; }
  public string FarmedYearCount { get; set; }
  public string AgriStabilityAgriInvestProgramParticipantIDNumber { get; set; }
  public string PublicOfficeAAFCEmployeeIndicator { get; set; }
  public IXMLDistrictCountyMunicipalityName DistrictCountyMunicipalityName => _districtCountyMunicipalityName;
  public string DistrictCountyMunicipalityNumber { get; set; }
  public IXMLLegalLandDescriptionType LegalLandDescription => _legalLandDescription;
  public string CanadianWheatBoardAdjustmentWorksheetIndicator { get; set; }
  public string ReceiptsIndicator { get; set; }
  public string OtherCorrespondenceIndicator { get; set; }
  public IXMLOtherCorrespondenceText OtherCorrespondenceText => _otherCorrespondenceText;
  public IXMLCombinedFarmOperationDataType CombinedFarmOperationData => _combinedFarmOperationData;
  public string ProductionCycleCompletionIndicator { get; set; }
  public string ProductionCycleDisasterIndicator { get; set; }

  /// <summary>
  /// ContactData is settable and may later be set to null, which BuildFragment checks; the other
  /// nested nodes cannot be replaced.
  /// </summary>
  public TXmlAgriStabilityAgriInvestProgramFarmingDataType()
  {
   _farmName = new TXmlFarmName();
   _farmAddress = new TXmlBusinessAddressType();
   _clientFaxNumber = new TXmlNorthAmericanTelephoneNumberType();
   _clientEveningTelephoneNumber = new TXmlNorthAmericanTelephoneNumberType();
   PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
   ContactData = new TXmlContactDataType();
   _districtCountyMunicipalityName = new TXmlDistrictCountyMunicipalityName();
   _legalLandDescription = new TXmlLegalLandDescriptionType();
   _otherCorrespondenceText = new TXmlOtherCorrespondenceText();
   _combinedFarmOperationData = new TXmlCombinedFarmOperationDataType();
   CommodityTotalReturnLine = new List<IXMLCommodityTotalReturnLineType>();
   ReturnLine = new List<IXMLGenericReturnLineType>();
  }

  public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
  {
   // The order of these calls fixes the element order in the output, so moving a line reorders the
   // XML.
   AddChildValue(parent, sfd, "MainFarmsteadProvinceCode", MainFarmsteadProvinceCode);
   AddChildValue(parent, sfd, "AccountingMethodCode", AccountingMethodCode);
   AddChildValue(parent, sfd, "NAICSCode", NAICSCode);
   AddChildNode(parent, sfd, "FarmName", FarmName, filingInfo);
   AddChildValue(parent, sfd, "PartnershipNumber", PartnershipNumber, true);
   AddChildNode(parent, sfd, "FarmAddress", FarmAddress, filingInfo);
   // Telephone and fax elements are added only when their local number is non-empty, so a blank
   // number leaves no empty element behind.
   if (!string.IsNullOrEmpty(ClientEveningTelephoneNumber.TelephoneLocalNumber))
    AddChildNode(parent, sfd, "ClientEveningTelephoneNumber", ClientEveningTelephoneNumber, filingInfo);
   if (!string.IsNullOrEmpty(ClientFaxNumber.TelephoneLocalNumber))
    AddChildNode(parent, sfd, "ClientFaxNumber", ClientFaxNumber, filingInfo);
   AddChildValue(parent, sfd, "FeederAssociationMemberIndicator",
    FeederAssociationMemberIndicator.ToString());
   AddChildValue(parent, sfd, "LandlordCropShareIndicator", LandlordCropShareIndicator.ToString());
   AddChildValue(parent, sfd, "TenantCropShareIndicator", TenantCropShareIndicator.ToString());
   AddChildValue(parent, sfd, "FiscalPeriodStartDate", FiscalPeriodStartDate);
   AddChildValue(parent, sfd, "FiscalPeriodEndDate", FiscalPeriodEndDate);
   AddChildValue(parent, sfd, "AgriStabilityAgriInvestProgramBusinessTypeCode",
    AgriStabilityAgriInvestProgramBusinessTypeCode);
   // The percent is written only when it is not exactly "10000"; a null value passes this check
   // and is then dropped by skipEmpty.
   if (!"10000".Equals(BusinessOwnershipPercent))
    AddChildValue(parent, sfd, "BusinessOwnershipPercent", BusinessOwnershipPercent, true);
   AddChildValue(parent, sfd, "FinalBusinessYearIndicator", FinalBusinessYearIndicator);
   var firstPartner = true;
   foreach (var partnerCoOwnerDataType in PartnerCoOwnerData)
   {
    if (!partnerCoOwnerDataType.PartnerBusinessOwnershipPercent.Equals("000000") && !firstPartner)
     AddChildNode(parent, sfd, "PartnerCoOwnerData", partnerCoOwnerDataType, filingInfo);
    firstPartner = false;
   }

   // ContactData is settable, so it is checked for null before it is built.
   if (ContactData != null)
    AddChildNode(parent, sfd, "ContactData", ContactData, filingInfo);
   // FarmedYearCount is left-padded to two digits, so "7" becomes "07". It must not be null,
   // because PadLeft is called on it directly.
   AddChildValue(parent, sfd, "FarmedYearCount", FarmedYearCount.PadLeft(2, '0'));
   // The padded value is stored back into the property, so it stays padded after the build. "1234"
   // becomes "00001234", and a second build leaves it unchanged.
   AgriStabilityAgriInvestProgramParticipantIDNumber = AgriStabilityAgriInvestProgramParticipantIDNumber.PadLeft(8, '0');
   AddChildValue(parent, sfd, "AgriStabilityAgriInvestProgramParticipantIDNumber",
    AgriStabilityAgriInvestProgramParticipantIDNumber);
   AddChildValue(parent, sfd, "PublicOfficeAAFCEmployeeIndicator", PublicOfficeAAFCEmployeeIndicator);
   // These elements are written only when Is1273 is true; otherwise the output goes straight from
   // the employee indicator to the production-cycle indicators.
   if (Is1273)
   {
    AddChildNode(parent, sfd, "DistrictCountyMunicipalityName", DistrictCountyMunicipalityName, filingInfo);
    AddChildValue(parent, sfd, "DistrictCountyMunicipalityNumber", DistrictCountyMunicipalityNumber);
    // Legal land description needs a quarter number, and combined farm data needs its indicator,
    // before either element is written.
    if (!string.IsNullOrEmpty(LegalLandDescription.LegalLandDescriptionQuarterNumber))
     AddChildNode(parent, sfd, "LegalLandDescription", LegalLandDescription, filingInfo);
    AddChildValue(parent, sfd, "CanadianWheatBoardAdjustmentWorksheetIndicator",
     CanadianWheatBoardAdjustmentWorksheetIndicator);
    AddChildValue(parent, sfd, "ReceiptsIndicator", ReceiptsIndicator);
    AddChildNode(parent, sfd, "OtherCorrespondenceText", OtherCorrespondenceText, filingInfo);
    if (!string.IsNullOrEmpty(CombinedFarmOperationData.CombinedFarmOperationIndicator))
     AddChildNode(parent, sfd, "CombinedFarmOperationData", CombinedFarmOperationData, filingInfo);
   }
   AddChildValue(parent, sfd, "ProductionCycleCompletionIndicator", ProductionCycleCompletionIndicator);
   // The disaster indicator is skipped when empty, unlike the completion indicator before it.
   AddChildValue(parent, sfd, "ProductionCycleDisasterIndicator", ProductionCycleDisasterIndicator, true);
   foreach (var commodityTotalReturnLineType in CommodityTotalReturnLine)
    AddChildNode(parent, sfd, "CommodityTotalReturnLine", commodityTotalReturnLineType, filingInfo);

   // Return lines go into the comm namespace, not sfd like the rest of this fragment.
   foreach (var item in ReturnLine)
    AddChildNode(parent, comm, "ReturnLine", item, filingInfo);
  }
 }

 public class TXmlAgriStabilityAgriInvestProgramHarmonizedDataType : TXmlNode,
  IXMLAgriStabilityAgriInvestProgramHarmonizedDataType
 {
  private readonly TXmlFarmingOperationDataType _farmingOperationData;

  public IXMLFarmingOperationDataType FarmingOperationData => _farmingOperationData;

  public TXmlAgriStabilityAgriInvestProgramHarmonizedDataType()
  {
   _farmingOperationData = new TXmlFarmingOperationDataType();
  }

  public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
  {
   // Writes a single FarmingOperationData element whose content comes from the nested node's own
   // BuildFragment.
   AddChildNode(parent, sfd, "FarmingOperationData", FarmingOperationData, filingInfo);
  }
 }

 public class TXmlBankruptcyDataType : TXmlNode, IXMLBankruptcyDataType
 {
  public string BankruptcyIndicator { get; set; }

  public string PostBankruptcyNetIncomeAmount { get; set; }

  public string PostBankruptcyAdjustedNetIncomeAmount { get; set; }

  public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
  {
   // Nothing is written when filingInfo.IsNetfile is true. Otherwise the indicator is always
   // written, and each amount follows only when the indicator is not the string "0" and that
   // amount is non-empty. A null indicator counts as not "0".
   if (!filingInfo.IsNetfile)
   {
    AddChildValue(parent, t1, "BankruptcyIndicator", BankruptcyIndicator);
    if (!"0".Equals(BankruptcyIndicator))
    {
     if (!string.IsNullOrEmpty(PostBankruptcyNetIncomeAmount))
      AddChildValue(parent, t1, "PostBankruptcyNetIncomeAmount", PostBankruptcyNetIncomeAmount);
     if (!string.IsNullOrEmpty(PostBankruptcyAdjustedNetIncomeAmount))
      AddChildValue(parent, t1, "PostBankruptcyAdjustedNetIncomeAmount", PostBankruptcyAdjustedNetIncomeAmount);
    }
   }
  }
 }

 public class TXmlBoatName : TXmlNode, IXMLBoatName
 {
  /// <summary>
  /// Value is truncated to 30 characters.
  /// </summary>
  public TXmlBoatName() : base(30)
  {
  }
 }

 public class TXmlBusinessActivityDataType : TXmlNode, IXMLBusinessActivityDataType
 {
  private TXmlBusinessName _businessName;
  private TXmlBusinessAddressType _businessAddress;
  public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }
  public List<IXMLGenericReturnLineType> ReturnLine { get; set; }
  public string BusinessNumber { get; set; }
  public string NAICSCode { get; set; }
  public IXMLBusinessName BusinessName => _businessName;

  public string PartnershipNumber { get; set; }
  public string TaxShelterNumber { get; set; }
  public IXMLBusinessAddressType BusinessAddress => _businessAddress;
  public string FiscalPeriodStartDate { get; set; }
  public string FiscalPeriodEndDate { get; set; }
  public string BusinessOwnershipPercent { get; set; }
  public string FinalBusinessYearIndicator { get; set; }

  /// <summary>
  /// Creates the name, address and lists up front, so BuildFragment can read them without null
  /// checks.
  /// </summary>
  public TXmlBusinessActivityDataType()
  {
   _businessName = new TXmlBusinessName();
   _businessAddress = new TXmlBusinessAddressType();
   PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
   ReturnLine = new List<IXMLGenericReturnLineType>();
  }

  public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
  {
   // Business, partnership and tax shelter numbers are skipped when empty, while NAICSCode and the
   // fiscal dates are always written.
   AddChildValue(parent, sfd, "BusinessNumber", BusinessNumber, true);
   AddChildValue(parent, sfd, "NAICSCode", NAICSCode);
   AddChildNode(parent, sfd, "BusinessName", BusinessName, filingInfo);
   AddChildValue(parent, sfd, "PartnershipNumber", PartnershipNumber, true);
   AddChildValue(parent, sfd, "TaxShelterNumber", TaxShelterNumber, true);
   // The address is written only when its street text is non-empty.
   if (!string.IsNullOrEmpty(BusinessAddress.BusinessAddressStreetText.Value))
    AddChildNode(parent, sfd, "BusinessAddress", BusinessAddress, filingInfo);
   AddChildValue(parent, sfd, "FiscalPeriodStartDate", FiscalPeriodStartDate);
   AddChildValue(parent, sfd, "FiscalPeriodEndDate", FiscalPeriodEndDate);
   if (!"10000".Equals(BusinessOwnershipPercent))
    AddChildValue(parent, sfd, "BusinessOwnershipPercent", BusinessOwnershipPercent, true);
   AddChildValue(parent, sfd, "FinalBusinessYearIndicator", FinalBusinessYearIndicator);
   // Partners whose PartnerBusinessOwnershipPercent is exactly "000000" are left out. Equals is
   // called on that value, so it must not be null.
   foreach (var partner in PartnerCoOwnerData)
    if (!partner.PartnerBusinessOwnershipPercent.Equals("000000"))
     AddChildNode(parent, sfd, "PartnerCoOwnerData", partner, filingInfo);

   foreach (var item in ReturnLine)
    AddChildNode(parent, comm, "ReturnLine", item, filingInfo);
  }
 }
}
