/*
 * Builds a mailing-address fragment: street text and municipality name as owned child nodes, then
 * province code and postal code as plain values, in that order. Both child nodes are created once
 * in the constructor and never replaced, so their getters never return null and callers fill them
 * in place.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCanadianMailingAddressType : TXmlNode, IXMLCanadianMailingAddressType
    {
        private readonly TXmlAddressStreetText _addressStreetText;
        private readonly TXmlAddressMunicipalityName _addressMunicipalityName;
        public IXMLAddressStreetText AddressStreetText
        {
            get { return _addressStreetText; }

        }
        public IXMLAddressMunicipalityName AddressMunicipalityName
        {
            get { return _addressMunicipalityName; }

        }
        public string AddressProvinceCode { get; set; }
        public string AddressPostalCode { get; set; }

        public TXmlCanadianMailingAddressType()
        {
            _addressStreetText = new TXmlAddressStreetText();
            _addressMunicipalityName = new TXmlAddressMunicipalityName();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Street and municipality pass filingInfo.IsNetfile as their last argument, so their
            // output can depend on the filing mode; the two plain values always pass false.
            AddChildNode(parent, comm, "AddressStreetText", AddressStreetText, filingInfo, filingInfo.IsNetfile);
            AddChildNode(parent, comm, "AddressMunicipalityName", AddressMunicipalityName, filingInfo, filingInfo.IsNetfile);
            AddChildValue(parent, comm, "AddressProvinceCode", AddressProvinceCode, false);
            AddChildValue(parent, comm, "AddressPostalCode", AddressPostalCode, false);
        }
    }
}
