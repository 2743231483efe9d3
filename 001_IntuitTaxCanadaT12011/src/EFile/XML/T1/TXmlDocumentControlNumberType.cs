/*
 * Writes the preparer e-file number and then the return control number as two plain values under
 * the parent.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlDocumentControlNumberType : TXmlNode, IXMLDocumentControlNumberType
    {
        public string TaxPreparerEFileNumber { get; set; }
        public string TaxPreparerReturnControlNumber { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // The element name TaxPreparerEfilerNumber differs from the property name, so renaming
            // the property leaves the output unchanged.
            AddChildValue(parent, ef, "TaxPreparerEfilerNumber", TaxPreparerEFileNumber, false);
            AddChildValue(parent, ef, "TaxPreparerReturnControlNumber", TaxPreparerReturnControlNumber, false);
        }
    }
}
