/*
 * Writes bankruptcy data into the t1 namespace, and writes nothing when filingInfo.IsNetfile is
 * true. Otherwise the indicator is always written. Each of the two post-bankruptcy amounts follows
 * only if the indicator is not the string "0" and that amount is non-empty.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using System.Xml.Linq;
  using Engine.EFile;
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlBankruptcyDataType : TXmlNode, IXMLBankruptcyDataType
  {
    public string BankruptcyIndicator { get; set; }

    public string PostBankruptcyNetIncomeAmount { get; set; }

    public string PostBankruptcyAdjustedNetIncomeAmount { get; set; }

    public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
    {
      if (!filingInfo.IsNetfile)
      {
        this.AddChildValue(parent, t1, "BankruptcyIndicator", this.BankruptcyIndicator);

        // A null indicator also passes this test, so the amounts can follow an empty indicator
        // element.
        if (!"0".Equals(this.BankruptcyIndicator))
        {
          if (!string.IsNullOrEmpty(this.PostBankruptcyNetIncomeAmount))
          {
            this.AddChildValue(parent, t1, "PostBankruptcyNetIncomeAmount", this.PostBankruptcyNetIncomeAmount);
          }

          if (!string.IsNullOrEmpty(this.PostBankruptcyAdjustedNetIncomeAmount))
          {
            this.AddChildValue(parent, t1, "PostBankruptcyAdjustedNetIncomeAmount", this.PostBankruptcyAdjustedNetIncomeAmount);
          }
        }
      }
    }
  }
}
