/*
 * A text node whose assigned value is cut to at most 60 characters.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlBusinessAddressStreetText : TXmlNode, IXMLBusinessAddressStreetText
  {
    public TXmlBusinessAddressStreetText()
      : base(60)
    {
    }
  }
}
