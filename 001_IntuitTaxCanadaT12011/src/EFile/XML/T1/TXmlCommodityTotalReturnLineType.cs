/*
 * Writes a commodity total line under the parent: the field code, its amount, then at most 29
 * commodity entries in list order.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCommodityTotalReturnLineType : TXmlNode, IXMLCommodityTotalReturnLineType
    {
        public List<IXMLCommodityType> Commodity { get; set; }
        public string CommodityTotalFieldCode { get; set; }
        public string FieldAmount { get; set; }

        public TXmlCommodityTotalReturnLineType()
        {
            Commodity = new List<IXMLCommodityType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Drops everything from the first dot onward, e.g. "9600.00" becomes "9600", and
            // stores the trimmed code back on the property; a null code throws here.
            if (CommodityTotalFieldCode.IndexOf('.') >=0)
            {
                CommodityTotalFieldCode = CommodityTotalFieldCode.Substring(0, CommodityTotalFieldCode.IndexOf('.'));
            }
            AddChildValue(parent, sfd, "CommodityTotalFieldCode", CommodityTotalFieldCode, false);
            AddChildValue(parent, sfd, "FieldAmount", FieldAmount, false);
            int index = 0;
            foreach (IXMLCommodityType item in Commodity)
            {
                AddChildNode(parent, sfd, "Commodity", item, filingInfo, false);
                // The pre-increment counts entries already added, so the 29th entry is written
                // before returning and a 30th never is; since the loop is last, return acts as a
                // break.
                if (++index == 29)
                {
                    return;
                }
            }
        }
    }
}
