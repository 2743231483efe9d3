/*
 * A text node whose assigned value is cut to at most 30 characters.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlBoatName : TXmlNode, IXMLBoatName
  {
    public TXmlBoatName()
      : base(30)
    {
    }
  }
}
