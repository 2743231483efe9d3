/*
 * A text node whose assigned value is cut to at most 50 characters.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlAddressMunicipalityName : TXmlNode, IXMLAddressMunicipalityName
  {
    public TXmlAddressMunicipalityName()
      : base(50)
    {
    }
  }
}
