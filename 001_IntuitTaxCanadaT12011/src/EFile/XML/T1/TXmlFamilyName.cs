/*
 * Leaf node type with no members of its own; it only passes 30 to the TXmlNode constructor.
 */
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlFamilyName : TXmlNode, IXMLFamilyName
    {
        public TXmlFamilyName() : base(30) { }
    }
}
