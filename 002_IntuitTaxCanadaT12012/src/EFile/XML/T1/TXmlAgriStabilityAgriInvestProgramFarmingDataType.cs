/*
 * Builds the farming-program section of the XML return from scalar strings and integers, nested
 * sub-nodes, and lists of partners, commodity lines and generic return lines. The constructor
 * creates every sub-node and list, so BuildFragment can read them without null checks; ContactData
 * is the one that is checked. BuildFragment writes the elements in a fixed order, mostly in the
 * sfd namespace. Several optional parts are left out when their value is empty or matches a set
 * string. A block of district, land and correspondence elements is written only when Is1273 is
 * true.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using System.Collections.Generic;
  using System.Xml.Linq;
  using Engine.EFile;
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlAgriStabilityAgriInvestProgramFarmingDataType : TXmlNode, IXMLAgriStabilityAgriInvestProgramFarmingDataType
  {
    /// <summary>
    /// These sub-nodes are created once in the constructor and exposed only through getters.
    /// Callers fill them in place rather than replacing them.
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
    /// When true, BuildFragment also writes the district, legal land, wheat board, receipts,
    /// correspondence and combined-operation elements.
    /// </summary>
    public bool Is1273 { get; set; }

    public string MainFarmsteadProvinceCode { get; set; }

    public string AccountingMethodCode { get; set; }

    public string NAICSCode { get; set; }

    public IXMLFarmName FarmName
    {
      get
      {
        return _farmName;
      }
    }

    public string PartnershipNumber { get; set; }

    public IXMLBusinessAddressType FarmAddress
    {
      get
      {
        return _farmAddress;
      }
    }

    public IXMLNorthAmericanTelephoneNumberType ClientEveningTelephoneNumber
    {
      get
      {
        return _clientEveningTelephoneNumber;
      }
    }

    public IXMLNorthAmericanTelephoneNumberType ClientFaxNumber
    {
      get
      {
        return _clientFaxNumber;
      }
    }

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

    public IXMLDistrictCountyMunicipalityName DistrictCountyMunicipalityName
    {
      get
      {
        return _districtCountyMunicipalityName;
      }
    }

    public string DistrictCountyMunicipalityNumber { get; set; }

    public IXMLLegalLandDescriptionType LegalLandDescription
    {
      get
      {
        return _legalLandDescription;
      }
    }

    public string CanadianWheatBoardAdjustmentWorksheetIndicator { get; set; }

    public string ReceiptsIndicator { get; set; }

    public string OtherCorrespondenceIndicator { get; set; }

    public IXMLOtherCorrespondenceText OtherCorrespondenceText
    {
      get
      {
        return _otherCorrespondenceText;
      }
    }

    public IXMLCombinedFarmOperationDataType CombinedFarmOperationData
    {
      get
      {
        return _combinedFarmOperationData;
      }
    }

    public string ProductionCycleCompletionIndicator { get; set; }

    public string ProductionCycleDisasterIndicator { get; set; }

    /// <summary>
    /// Every list and sub-node gets a value here, so the unconditional AddChildNode calls and
    /// foreach loops in BuildFragment never see null. ContactData is settable and may later be set
    /// to null.
    /// </summary>
    public TXmlAgriStabilityAgriInvestProgramFarmingDataType()
    {
      this._farmName = new TXmlFarmName();
      this._farmAddress = new TXmlBusinessAddressType();
      this._clientFaxNumber = new TXmlNorthAmericanTelephoneNumberType();
      this._clientEveningTelephoneNumber = new TXmlNorthAmericanTelephoneNumberType();
      this.PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
      ContactData = new TXmlContactDataType();
      _districtCountyMunicipalityName = new TXmlDistrictCountyMunicipalityName();
      _legalLandDescription = new TXmlLegalLandDescriptionType();
      _otherCorrespondenceText = new TXmlOtherCorrespondenceText();
      _combinedFarmOperationData = new TXmlCombinedFarmOperationDataType();
      this.CommodityTotalReturnLine = new List<IXMLCommodityTotalReturnLineType>();
      this.ReturnLine = new List<IXMLGenericReturnLineType>();
    }

    public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
    {
      this.AddChildValue(parent, sfd, "MainFarmsteadProvinceCode", this.MainFarmsteadProvinceCode);
      this.AddChildValue(parent, sfd, "AccountingMethodCode", this.AccountingMethodCode);
      this.AddChildValue(parent, sfd, "NAICSCode", this.NAICSCode);
      this.AddChildNode(parent, sfd, "FarmName", this.FarmName, filingInfo);
      // With skipEmpty true, this element is left out when the number is null or empty. Values
      // passed without that flag still produce an empty element.
      this.AddChildValue(parent, sfd, "PartnershipNumber", this.PartnershipNumber, true);
      this.AddChildNode(parent, sfd, "FarmAddress", this.FarmAddress, filingInfo);
      // Each phone node is written only when its TelephoneLocalNumber is non-empty. Otherwise no
      // element for it appears.
      if (!string.IsNullOrEmpty(this.ClientEveningTelephoneNumber.TelephoneLocalNumber))
      {
        this.AddChildNode(parent, sfd, "ClientEveningTelephoneNumber", this.ClientEveningTelephoneNumber, filingInfo);
      }

      if (!string.IsNullOrEmpty(this.ClientFaxNumber.TelephoneLocalNumber))
      {
        this.AddChildNode(parent, sfd, "ClientFaxNumber", this.ClientFaxNumber, filingInfo);
      }

      // These integers are always written, so 0 appears as "0" rather than being left out.
      this.AddChildValue(parent, sfd, "FeederAssociationMemberIndicator", this.FeederAssociationMemberIndicator.ToString());
      this.AddChildValue(parent, sfd, "LandlordCropShareIndicator", this.LandlordCropShareIndicator.ToString());
      this.AddChildValue(parent, sfd, "TenantCropShareIndicator", this.TenantCropShareIndicator.ToString());
      this.AddChildValue(parent, sfd, "FiscalPeriodStartDate", this.FiscalPeriodStartDate);
      this.AddChildValue(parent, sfd, "FiscalPeriodEndDate", this.FiscalPeriodEndDate);
      this.AddChildValue(parent, sfd, "AgriStabilityAgriInvestProgramBusinessTypeCode", this.AgriStabilityAgriInvestProgramBusinessTypeCode);
      // Left out when the value is exactly the string "10000", and also, through skipEmpty, when
      // it is null or empty.
      if (!"10000".Equals(this.BusinessOwnershipPercent))
      {
        this.AddChildValue(parent, sfd, "BusinessOwnershipPercent", this.BusinessOwnershipPercent, true);
      }

      this.AddChildValue(parent, sfd, "FinalBusinessYearIndicator", this.FinalBusinessYearIndicator);

      // The first partner in the list is never written. Each later partner is written only if its
      // percent string is not "000000". For example, with partners P1, P2 at "000000" and P3 at
      // "05000", only P3 is written.
      bool isFirstPartner = true;
      foreach (var partner in this.PartnerCoOwnerData)
      {
        if (!partner.PartnerBusinessOwnershipPercent.Equals("000000") && !isFirstPartner)
        {
          this.AddChildNode(parent, sfd, "PartnerCoOwnerData", partner, filingInfo);
        }

        isFirstPartner = false;
      }

      if (this.ContactData != null)
      {
        this.AddChildNode(parent, sfd, "ContactData", this.ContactData, filingInfo);
      }
      
      // Pads to two digits, so "5" becomes "05". FarmedYearCount must not be null here.
      this.AddChildValue(parent, sfd, "FarmedYearCount", this.FarmedYearCount.PadLeft(2, '0'));
      // Writes the padded value back into the property, so building changes the object: "1234"
      // becomes "00001234". A second build leaves an eight-digit value as it is.
      AgriStabilityAgriInvestProgramParticipantIDNumber = AgriStabilityAgriInvestProgramParticipantIDNumber.PadLeft(8, '0');
      this.AddChildValue(parent, sfd, "AgriStabilityAgriInvestProgramParticipantIDNumber", this.AgriStabilityAgriInvestProgramParticipantIDNumber);
      this.AddChildValue(parent, sfd, "PublicOfficeAAFCEmployeeIndicator", this.PublicOfficeAAFCEmployeeIndicator);
      if (this.Is1273)
      {
        this.AddChildNode(parent, sfd, "DistrictCountyMunicipalityName", this.DistrictCountyMunicipalityName, filingInfo);
        this.AddChildValue(parent, sfd, "DistrictCountyMunicipalityNumber", this.DistrictCountyMunicipalityNumber);
        // The legal land description is written only when its quarter number is non-empty.
        if (!string.IsNullOrEmpty(this.LegalLandDescription.LegalLandDescriptionQuarterNumber))
        {
          this.AddChildNode(parent, sfd, "LegalLandDescription", this.LegalLandDescription, filingInfo);
        }

        this.AddChildValue(parent, sfd, "CanadianWheatBoardAdjustmentWorksheetIndicator", this.CanadianWheatBoardAdjustmentWorksheetIndicator);
        this.AddChildValue(parent, sfd, "ReceiptsIndicator", this.ReceiptsIndicator);
        this.AddChildValue(parent, sfd, "OtherCorrespondenceIndicator", this.OtherCorrespondenceIndicator, true);
        // Written whenever Is1273 is true, even when the indicator above was left out as empty.
        this.AddChildNode(parent, sfd, "OtherCorrespondenceText", this.OtherCorrespondenceText, filingInfo);
        // The combined farm operation node is included only when its indicator string is
        // non-empty.
        if (!string.IsNullOrEmpty(this.CombinedFarmOperationData.CombinedFarmOperationIndicator))
        {
          this.AddChildNode(parent, sfd, "CombinedFarmOperationData", this.CombinedFarmOperationData, filingInfo);
        }
      }

      this.AddChildValue(parent, sfd, "ProductionCycleCompletionIndicator", this.ProductionCycleCompletionIndicator);
      this.AddChildValue(parent, sfd, "ProductionCycleDisasterIndicator", this.ProductionCycleDisasterIndicator, true);
      // Commodity lines go in the sfd namespace and come before the generic return lines. The
      // return lines are the only elements here written in the comm namespace.
      foreach (var line in this.CommodityTotalReturnLine)
      {
        this.AddChildNode(parent, sfd, "CommodityTotalReturnLine", line, filingInfo);
      }
      
      foreach (var line in this.ReturnLine)
      {
        this.AddChildNode(parent, comm, "ReturnLine", line, filingInfo);
      }
    }
  }
}
