/*
 * Builds a contact-address fragment: a business street text node and a municipality node, then
 * province and postal code values, in that order. The street uses TXmlBusinessAddressStreetText
 * rather than the plain street type, and both child nodes are created once in the constructor.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlContactAddressType : TXmlNode, IXMLContactAddressType
    {
        private readonly TXmlBusinessAddressStreetText _businessAddressStreetText;
        private readonly TXmlAddressMunicipalityName _addressMunicipalityName;
        public IXMLBusinessAddressStreetText BusinessAddressStreetText
        {
            get { return _businessAddressStreetText; }
        }
        public IXMLAddressMunicipalityName AddressMunicipalityName
        {
            get { return _addressMunicipalityName; }
        }
        public string AddressProvinceCode { get; set; }
        public string AddressPostalCode { get; set; }

        public TXmlContactAddressType()
        {
            _businessAddressStreetText = new TXmlBusinessAddressStreetText();
            _addressMunicipalityName = new TXmlAddressMunicipalityName();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Unlike the mailing address, none of the last arguments here depend on
            // filingInfo.IsNetfile; each passes false.
            AddChildNode(parent, comm, "BusinessAddressStreetText", BusinessAddressStreetText, filingInfo, false);
            AddChildNode(parent, comm, "AddressMunicipalityName", AddressMunicipalityName, filingInfo, false);
            AddChildValue(parent, comm, "AddressProvinceCode", AddressProvinceCode, false);
            AddChildValue(parent, comm, "AddressPostalCode", AddressPostalCode, false);
        }
    }
}
