/*
 * Holds an accounts payable type code and a year-end amount as strings. It writes them, in that
 * order, as two child elements in the sfd namespace. Each element is written even when its value
 * is null.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using System.Xml.Linq;
  using Intuit.Tax.Engine.EFile;
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlAccountsPayableDataType : TXmlNode, IXMLAccountsPayableDataType
  {
    public string AccountsPayableTypeCode { get; set; }

    public string AccountsPayableYearEndAmount { get; set; }

    public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
    {
      this.AddChildValue(parent, sfd, "AccountsPayableTypeCode", this.AccountsPayableTypeCode);
      this.AddChildValue(parent, sfd, "AccountsPayableYearEndAmount", this.AccountsPayableYearEndAmount);
    }
  }
}
