/*
 * Normalizes a commodity code and writes it, followed by its amount, as two plain values.
 */
using System;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCommodityType : TXmlNode, IXMLCommodityType
    {
        public string CommodityCode { get; set; }
        public string CommodityAmount { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Cuts at the first dot, then left-pads with zeros to three characters, e.g. "7.5"
            // becomes "7" and then "007"; codes of three or more characters are kept, the result
            // is stored back on the property, and a null code throws.
            if (CommodityCode.IndexOf('.') >= 0)
            {
                CommodityCode = CommodityCode.Substring(0, CommodityCode.IndexOf('.'));
            }
            if (CommodityCode.Length < 3)
            {
                CommodityCode = CommodityCode.PadLeft(3,'0');
            }
            AddChildValue(parent, sfd, "CommodityCode", CommodityCode, false);
            AddChildValue(parent, sfd, "CommodityAmount", CommodityAmount, false);
        }
    }
}
