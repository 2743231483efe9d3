/*
 * Writes one ReturnLine child node per entry, in list order and with no cap; an empty list adds
 * nothing. The list is created in the constructor but has a public setter, so assigning null makes
 * BuildFragment throw.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlEmploymentExpenseDataType : TXmlNode, IXMLEmploymentExpenseDataType
    {
        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }
        public TXmlEmploymentExpenseDataType()
        {
            ReturnLine = new List<IXMLGenericReturnLineType>();
        }
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            foreach (IXMLGenericReturnLineType returnLine in ReturnLine)
            {
                AddChildNode(parent, comm, "ReturnLine", returnLine, filingInfo, false);
            }
        }
    }
}
