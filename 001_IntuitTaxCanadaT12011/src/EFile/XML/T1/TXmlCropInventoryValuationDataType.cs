/*
 * Writes six plain crop-inventory values under the parent in a fixed order: type code, measurement
 * unit, acres, quantity produced, year-end quantity, year-end price. The stored strings pass
 * through unchanged, with no trimming or padding as done for commodity codes, and nothing is read
 * from filingInfo.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCropInventoryValuationDataType : TXmlNode, IXMLCropInventoryValuationDataType
    {
        public string CropTypeCode { get; set; }
        public string CropMeasurementUnitCode { get; set; }
        public string CropAcreQuantity { get; set; }
        public string CropProducedQuantity { get; set; }
        public string CropYearEndQuantity { get; set; }
        public string CropYearEndPriceAmount { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "CropTypeCode", CropTypeCode, false);
            AddChildValue(parent, sfd, "CropMeasurementUnitCode", CropMeasurementUnitCode, false);
            AddChildValue(parent, sfd, "CropAcreQuantity", CropAcreQuantity, false);
            AddChildValue(parent, sfd, "CropProducedQuantity", CropProducedQuantity, false);
            AddChildValue(parent, sfd, "CropYearEndQuantity", CropYearEndQuantity, false);
            AddChildValue(parent, sfd, "CropYearEndPriceAmount", CropYearEndPriceAmount, false);
        }
    }
}
