/*
 * Builds a contact fragment from five owned child nodes and two indicator strings, writing them in
 * a fixed order: person indicator, name, business name, address, telephone, fax, then the
 * benefits-copy indicator. Each child object is created in the constructor and reachable only
 * through a read-only property, so callers fill them in place. Optional children are left out by
 * checks on their contents rather than on null, because none of them can be null.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlContactDataType : TXmlNode, IXMLContactDataType
    {
        private readonly TXmlIndividualNameType _contactName;
        private readonly TXmlContactBusinessName _contactBusinessName;
        private readonly TXmlContactAddressType _contactAddress;
        /// <summary>
        /// Telephone and fax share one type but are separate instances, so setting one never
        /// changes the other.
        /// </summary>
        private readonly TXmlNorthAmericanTelephoneNumberType _contactTelephoneNumber;
        private readonly TXmlNorthAmericanTelephoneNumberType _contactFaxNumber;
        public string ContactPersonIndicator { get; set; }
        public IXMLIndividualNameType ContactName
        {
            get { return _contactName; }
        }
        public IXMLContactBusinessName ContactBusinessName
        {
            get { return _contactBusinessName; }
        }
        public IXMLContactAddressType ContactAddress
        {
            get { return _contactAddress; }
        }
        public IXMLNorthAmericanTelephoneNumberType ContactTelephoneNumber
        {
            get { return _contactTelephoneNumber; }
        }
        public IXMLNorthAmericanTelephoneNumberType ContactFaxNumber
        {
            get { return _contactFaxNumber; }
        }

        public string CalculationOfBenefitsContactCopyIndicator { get; set; }

        public TXmlContactDataType()
        {
            _contactName = new TXmlIndividualNameType();
            _contactAddress = new TXmlContactAddressType();
            _contactBusinessName = new TXmlContactBusinessName();
            _contactTelephoneNumber = new TXmlNorthAmericanTelephoneNumberType();
            _contactFaxNumber = new TXmlNorthAmericanTelephoneNumberType();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "ContactPersonIndicator", ContactPersonIndicator, true);
            // The name is written only if both the given and family name have text; a contact with
            // only a family name produces no ContactName element at all.
            if (!string.IsNullOrEmpty(ContactName.GivenName.Value) && !string.IsNullOrEmpty(ContactName.FamilyName.Value))
            {
                AddChildNode(parent, sfd, "ContactName", ContactName, filingInfo, false);
            }
            AddChildNode(parent, sfd, "ContactBusinessName", ContactBusinessName, filingInfo, false);
            AddChildNode(parent, sfd, "ContactAddress", ContactAddress, filingInfo, false);
            // Telephone and fax are each skipped when their local number is null or empty,
            // whatever the object's other fields hold.
            if (!string.IsNullOrEmpty(ContactTelephoneNumber.TelephoneLocalNumber))
            {
                AddChildNode(parent, sfd, "ContactTelephoneNumber", ContactTelephoneNumber, filingInfo, false);
            }
            if (!string.IsNullOrEmpty(ContactFaxNumber.TelephoneLocalNumber))
            {
                AddChildNode(parent, sfd, "ContactFaxNumber", ContactFaxNumber, filingInfo, false);
            }
            AddChildValue(parent, sfd, "CalculationOfBenefitsContactCopyIndicator",
                          CalculationOfBenefitsContactCopyIndicator, true);
        }
    }
}
