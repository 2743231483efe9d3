/*
 * Adds no members or build logic of its own beyond what TXmlNode supplies.
 */
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlSpouseGivenName : TXmlNode, IXMLSpouseGivenName
    {
        public TXmlSpouseGivenName()
        {
        }
    }
}
