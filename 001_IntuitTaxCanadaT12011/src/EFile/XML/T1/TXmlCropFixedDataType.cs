/*
 * Writes a crop type code and then its acreage as two plain values under the parent, with no
 * formatting or checks.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCropFixedDataType : TXmlNode, IXMLCropFixedDataType
    {
        public string CropTypeCode { get; set; }
        public string CropAcreQuantity { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "CropTypeCode", CropTypeCode, false);
            AddChildValue(parent, sfd, "CropAcreQuantity", CropAcreQuantity, false);
        }
    }
}
