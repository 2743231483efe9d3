/*
 * Builds the business-activity section of the XML return from identifier strings, a name node and
 * an address node, plus lists of partners and generic return lines. The constructor creates the
 * sub-nodes and lists so that BuildFragment can use them directly. BuildFragment writes elements
 * in a fixed order in the sfd namespace, and the return lines go last in the comm namespace.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using System.Collections.Generic;
  using System.Xml.Linq;
  using Intuit.Tax.Engine.EFile;
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlBusinessActivityDataType : TXmlNode, IXMLBusinessActivityDataType
  {
    private TXmlBusinessName _businessName;
    private TXmlBusinessAddressType _businessAddress;

    public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }

    public List<IXMLGenericReturnLineType> ReturnLine { get; set; }

    public string BusinessNumber { get; set; }

    public string NAICSCode { get; set; }

    public IXMLBusinessName BusinessName
    {
      get
      {
        return this._businessName;
      }
    }

    public string PartnershipNumber { get; set; }

    public string TaxShelterNumber { get; set; }

    public IXMLBusinessAddressType BusinessAddress
    {
      get
      {
        return this._businessAddress;
      }
    }

    public string FiscalPeriodStartDate { get; set; }

    public string FiscalPeriodEndDate { get; set; }

    public string BusinessOwnershipPercent { get; set; }

    public string FinalBusinessYearIndicator { get; set; }

    public TXmlBusinessActivityDataType()
    {
      this._businessName = new TXmlBusinessName();
      this._businessAddress = new TXmlBusinessAddressType();
      this.PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
      this.ReturnLine = new List<IXMLGenericReturnLineType>();
    }

    public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
    {
      // The business, partnership and tax shelter numbers use skipEmpty, so each is left out when
      // null or empty. The NAICS code and the dates are always written.
      this.AddChildValue(parent, sfd, "BusinessNumber", this.BusinessNumber, true);
      this.AddChildValue(parent, sfd, "NAICSCode", this.NAICSCode);
      this.AddChildNode(parent, sfd, "BusinessName", this.BusinessName, filingInfo);
      this.AddChildValue(parent, sfd, "PartnershipNumber", this.PartnershipNumber, true);
      this.AddChildValue(parent, sfd, "TaxShelterNumber", this.TaxShelterNumber, true);
      // The whole address is left out when its street text Value is null or empty, whatever the
      // other address fields hold.
      if (!string.IsNullOrEmpty(this.BusinessAddress.BusinessAddressStreetText.Value))
      {
        this.AddChildNode(parent, sfd, "BusinessAddress", this.BusinessAddress, filingInfo);
      }

      this.AddChildValue(parent, sfd, "FiscalPeriodStartDate", this.FiscalPeriodStartDate);
      this.AddChildValue(parent, sfd, "FiscalPeriodEndDate", this.FiscalPeriodEndDate);
      // Left out when the value is exactly "10000", or, through skipEmpty, when it is empty.
      if (!"10000".Equals(this.BusinessOwnershipPercent))
      {
        this.AddChildValue(parent, sfd, "BusinessOwnershipPercent", this.BusinessOwnershipPercent, true);
      }

      if (!string.IsNullOrEmpty(this.FinalBusinessYearIndicator))
      {
        this.AddChildValue(parent, sfd, "FinalBusinessYearIndicator", this.FinalBusinessYearIndicator);
      }

      // Every partner is checked, including the first. A partner is written unless its percent
      // string is "000000".
      foreach (var partner in this.PartnerCoOwnerData)
      {
        if (!partner.PartnerBusinessOwnershipPercent.Equals("000000"))
        {
          this.AddChildNode(parent, sfd, "PartnerCoOwnerData", partner, filingInfo);
        }
      }

      foreach (var line in this.ReturnLine)
      {
        this.AddChildNode(parent, comm, "ReturnLine", line, filingInfo);
      }
    }
  }
}
