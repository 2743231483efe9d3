/*
 * Leaf node type with no members of its own; it only passes 24 to the TXmlNode constructor.
 */
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlDistrictCountyMunicipalityName : TXmlNode, IXMLDistrictCountyMunicipalityName
    {
        public TXmlDistrictCountyMunicipalityName() : base(24) { } 
    }
}
