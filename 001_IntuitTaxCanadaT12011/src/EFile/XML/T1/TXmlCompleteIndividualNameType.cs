/*
 * Builds a name fragment from two owned child nodes, given name before family name. Both are
 * created in the constructor, so the getters never return null. Each passes filingInfo.IsNetfile
 * as its last argument, so output can vary by filing mode.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCompleteIndividualNameType : TXmlNode, IXMLCompleteIndividualNameType
    {
        private readonly TXmlGivenName _givenName;
        private readonly TXmlFamilyName _familyName;
        public IXMLGivenName GivenName
        {
            get { return _givenName; }
        }
        public IXMLFamilyName FamilyName
        {
            get { return _familyName; }
        }
        
        public TXmlCompleteIndividualNameType()
        {
            _givenName = new TXmlGivenName();
            _familyName = new TXmlFamilyName();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildNode(parent, comm, "GivenName", GivenName, filingInfo, filingInfo.IsNetfile);
            AddChildNode(parent, comm, "FamilyName", FamilyName, filingInfo, filingInfo.IsNetfile);
        }
    }
}
