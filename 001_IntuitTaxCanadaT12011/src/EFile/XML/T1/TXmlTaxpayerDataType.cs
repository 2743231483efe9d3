/*
 * Writes the taxpayer's basic, residence, spouse and contact data as four child elements in that
 * order. The basic, residence and contact nodes are created once in the constructor and exposed
 * read-only. The spouse node also starts as a new object, but its setter lets callers replace it
 * or set it to null.
 */
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlTaxpayerDataType : TXmlNode, IXMLTaxpayerDataType
    {
        private readonly TXmlIndividualBasicDataType _taxpayerBasicData;
        private readonly TXmlIndividualResidenceDataType _taxpayerResidenceData;
        private readonly TXmlIndividualContactDataType _taxpayerContactData;
        public IXMLIndividualBasicDataType TaxpayerBasicData => (IXMLIndividualBasicDataType)this._taxpayerBasicData;

        public IXMLIndividualResidenceDataType TaxpayerResidenceData => (IXMLIndividualResidenceDataType)this._taxpayerResidenceData;

        /// <summary>
        /// Settable, unlike its siblings; assigning null is how the spouse element is left out.
        /// </summary>
        public IXMLIndividualSpouseDataType TaxpayerSpouseData { get; set; }

        public IXMLIndividualContactDataType TaxpayerContactData => (IXMLIndividualContactDataType)this._taxpayerContactData;

        public TXmlTaxpayerDataType() {
            this._taxpayerBasicData = new TXmlIndividualBasicDataType();
            this._taxpayerResidenceData = new TXmlIndividualResidenceDataType();
            this.TaxpayerSpouseData = new TXmlIndividualSpouseDataType();
            this._taxpayerContactData = new TXmlIndividualContactDataType();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo) {

            this.AddChildNode(parent, TXmlNode.tp, "TaxpayerBasicData", this.TaxpayerBasicData, filingInfo, false);
            this.AddChildNode(parent, TXmlNode.tp, "TaxpayerResidenceData", this.TaxpayerResidenceData, filingInfo, false);
            // Only the spouse element is conditional; the other three are passed to AddChildNode
            // every time.
            if (this.TaxpayerSpouseData != null)
                this.AddChildNode(parent, TXmlNode.tp, "TaxpayerSpouseData", this.TaxpayerSpouseData, filingInfo, false);
            this.AddChildNode(parent, TXmlNode.tp, "TaxpayerContactData", this.TaxpayerContactData, filingInfo, false);
        }
    }
}
