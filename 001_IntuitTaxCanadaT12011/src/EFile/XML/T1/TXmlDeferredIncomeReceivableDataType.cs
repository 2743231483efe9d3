/*
 * Writes a deferred-income-receivable type code and then its year-end amount as two plain values
 * under the parent, with no formatting or checks.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlDeferredIncomeReceivableDataType : TXmlNode, IXMLDeferredIncomeReceivableDataType
    {
        public string DeferredIncomeReceivableTypeCode { get; set; }
        public string DeferredIncomeReceivableYearEndAmount { get; set; }
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "DeferredIncomeReceivableTypeCode", DeferredIncomeReceivableTypeCode, false);
            AddChildValue(parent, sfd, "DeferredIncomeReceivableYearEndAmount", DeferredIncomeReceivableYearEndAmount,
                          false);
        }
    }
}
