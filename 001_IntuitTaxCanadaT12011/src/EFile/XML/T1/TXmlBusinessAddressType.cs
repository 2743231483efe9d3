/*
 * Builds a business-address fragment from an owned street-text child node and a postal code
 * string, writing the street element before the postal code under the parent.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;
namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlBusinessAddressType : TXmlNode, IXMLBusinessAddressType
    {
        /// <summary>
        /// Created once in the constructor and exposed only through the read-only interface
        /// property, so callers fill the street node in place rather than replace it, and the
        /// getter never returns null.
        /// </summary>
        private TXmlBusinessAddressStreetText _businessAddressStreetText;
        public IXMLBusinessAddressStreetText BusinessAddressStreetText 
        {
            get { return _businessAddressStreetText; }
        }

        public string AddressPostalCode { get; set; }

        public TXmlBusinessAddressType()
        {
            _businessAddressStreetText = new TXmlBusinessAddressStreetText();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {

            AddChildNode(parent, comm, "BusinessAddressStreetText", BusinessAddressStreetText, filingInfo,
                         false);
            AddChildValue(parent, comm, "AddressPostalCode", AddressPostalCode, false);
        }
    }
}
