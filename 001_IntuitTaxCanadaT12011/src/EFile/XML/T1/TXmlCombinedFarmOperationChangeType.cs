/*
 * Writes two plain values under the parent, the operation PIN and then the change code; it owns no
 * child nodes and reads nothing from filingInfo itself.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCombinedFarmOperationChangeType : TXmlNode, IXMLCombinedFarmOperationChangeType
    {
        public string CombinedFarmOperationPIN { get; set; }
        public string CombinedFarmOperationChangeCode { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "CombinedFarmOperationPIN", CombinedFarmOperationPIN, false);
            AddChildValue(parent, sfd, "CombinedFarmOperationChangeCode", CombinedFarmOperationChangeCode, false);
        }
    }
}
