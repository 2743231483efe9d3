/*
 * Turns T1 return data held in property bags into XML elements. Each class derives from TXmlNode
 * and overrides BuildFragment to append child elements to a given parent XElement in a fixed
 * order, one element per call. It uses AddChildValue for scalar strings and AddChildNode for
 * nested nodes, which recurse through their own BuildFragment. The same XmlFilingInfo is passed
 * down unchanged, and its IsNetfile flag changes what several classes emit. Composite classes
 * create their nested nodes in constructors and expose them through read-only, interface-typed
 * getters, so callers fill them in place; some BuildFragment methods normalize properties and
 * store the result back, so building changes the object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlGenericReturnLineType : TXmlNode, IXMLGenericReturnLineType, IXMLNode
    {
        public string FieldCode { get; set; }

        public string FieldValue { get; set; }

        /// <summary>
        /// Emits exactly two children, FieldCode then FieldValue, so a ReturnLine element built
        /// from this node holds a code/value pair.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Keeps only the text before the first dot, e.g. "12345.2" gives "12345" and "12345"
            // stays unchanged. The property itself is not modified, and a null FieldCode throws at
            // IndexOf.
            var fieldCode = FieldCode.IndexOf('.') < 0 ? FieldCode : FieldCode.Substring(0, FieldCode.IndexOf('.'));
            AddChildValue(parent, comm, "FieldCode", fieldCode);
            AddChildValue(parent, comm, "FieldValue", FieldValue);
        }
    }

    /// <summary>
    /// Same shape as the class above and the same interface, so either can sit in a ReturnLine
    /// list. This one writes FieldCode as is, with any dot suffix kept.
    /// </summary>
    public class TxmlGenericReturnLineType : TXmlNode, IXMLGenericReturnLineType, IXMLNode
    {
        public string FieldCode { get; set; }

        public string FieldValue { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, comm, "FieldCode", FieldCode);
            AddChildValue(parent, comm, "FieldValue", FieldValue);
        }
    }

    /// <summary>
    /// Has no members of its own; all of its behavior comes from TXmlNode, constructed with 30.
    /// </summary>
    public class TXmlGivenName : TXmlNode, IXMLGivenName
    {
        public TXmlGivenName()
            : base(30) { }
    }

    public class TXmlIndividualBasicDataType : TXmlNode, IXMLIndividualBasicDataType, IXMLNode
    {
        public string TaxpayerSocialInsuranceNumber { get; set; }

        public string TaxYear { get; set; }

        public string TaxpayerBirthDate { get; set; }

        public string TaxpayerMaritalStatusCode { get; set; }

        public int SelfEmployedSpouseDeadlineIndicator { get; set; }

        /// <summary>
        /// The five children are written in declaration order, all under the same prefix.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, tp, "TaxpayerSocialInsuranceNumber", TaxpayerSocialInsuranceNumber);
            AddChildValue(parent, tp, "TaxYear", TaxYear);
            AddChildValue(parent, tp, "TaxpayerBirthDate", TaxpayerBirthDate);
            AddChildValue(parent, tp, "TaxpayerMaritalStatusCode", TaxpayerMaritalStatusCode);
            // The int is written as plain decimal text, e.g. 1 becomes "1". Since it is a value
            // type it always produces an element, even when never set.
            AddChildValue(parent, tp, "SelfEmployedSpouseDeadlineIndicator",
                          SelfEmployedSpouseDeadlineIndicator.ToString());
        }
    }


    public class TXmlIndividualContactDataType : TXmlNode, IXMLIndividualContactDataType, IXMLNode
    {
        /// <summary>
        /// The three nested nodes are created once in the constructor and never replaced. The
        /// getters hand them out as interfaces, so callers fill them in place and BuildFragment can
        /// dereference them without null checks.
        /// </summary>
        private readonly TXmlCompleteIndividualNameType _taxpayerName;
        private readonly TXmlMailingAddressType _taxpayerMailingAddress;
        private readonly TXmlNorthAmericanTelephoneNumberType _taxpayerHomeTelephoneNumber;


        public IXMLCompleteIndividualNameType TaxpayerName
        {
            get { return _taxpayerName; }
        }

        public string NameChangeIndicator { get; set; }

        public IXMLMailingAddressType TaxpayerMailingAddress
        {
            get { return _taxpayerMailingAddress; }
        }

        public IXMLNorthAmericanTelephoneNumberType TaxpayerHomeTelephoneNumber
        {
            get { return _taxpayerHomeTelephoneNumber; }
        }

        public string AlternateAddressAuthorizationCode { get; set; }

        public string CorrespondenceLanguageCode { get; set; }


        public TXmlIndividualContactDataType()
        {
            _taxpayerName = new TXmlCompleteIndividualNameType();
            _taxpayerMailingAddress = new TXmlMailingAddressType();
            _taxpayerHomeTelephoneNumber = new TXmlNorthAmericanTelephoneNumberType();
        }
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // The name is written first and under a different prefix from the rest of this type's
            // children.
            AddChildNode(parent, comm, "TaxpayerName", TaxpayerName, filingInfo);

            // NameChangeIndicator is only emitted for non-Netfile filings; Netfile output goes
            // straight from the name to the mailing address.
            if (!filingInfo.IsNetfile)
            {
                AddChildValue(parent, tp, "NameChangeIndicator", NameChangeIndicator);
            }

            AddChildNode(parent, tp, "TaxpayerMailingAddress", TaxpayerMailingAddress, filingInfo);

            // The phone element is written only when the local number is non-empty. An area code
            // alone does not trigger it, and a local number with no area code still writes both
            // children.
            if (!string.IsNullOrEmpty(TaxpayerHomeTelephoneNumber.TelephoneLocalNumber))
            {
                AddChildNode(parent, tp, "TaxpayerHomeTelephoneNumber", TaxpayerHomeTelephoneNumber, filingInfo);
            }

            // For Netfile the code is always "00", whatever the property holds; otherwise the
            // property value is written.
            AddChildValue(parent, tp, "AlternateAddressAuthorizationCode",
                          filingInfo.IsNetfile ? "00" : AlternateAddressAuthorizationCode);
            AddChildValue(parent, tp, "CorrespondenceLanguageCode", CorrespondenceLanguageCode);
        }
    }

    public class TXmlIndividualNameType : TXmlNode, IXMLIndividualNameType
    {
        /// <summary>
        /// Both parts are created in the constructor and exposed read-only, so a caller sets their
        /// values rather than replacing them.
        /// </summary>
        private TXmlGivenName _givenName;
        private TXmlFamilyName _familyName;

        public IXMLGivenName GivenName
        {
            get { return _givenName; }
        }

        public IXMLFamilyName FamilyName
        {
            get { return _familyName; }
        }

        public TXmlIndividualNameType()
        {
            _givenName = new TXmlGivenName();
            _familyName = new TXmlFamilyName();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Given name is written before family name; the order of these calls is the element
            // order.
            AddChildNode(parent, comm, "GivenName", GivenName, filingInfo);
            AddChildNode(parent, comm, "FamilyName", FamilyName, filingInfo);
        }
    }

    public class TXmlIndividualResidenceDataType : TXmlNode, IXMLIndividualResidenceDataType, IXMLNode
    {
        public string TaxpayerYearEndResidenceProvinceCode { get; set; }

        public string TaxpayerCurrentResidenceProvinceCode { get; set; }

        public string TaxpayerSelfEmploymentProvinceCode { get; set; }

        public string YukonFirstNationsSettlementNumber { get; set; }

        public string AboriginalLandResidenceIndicator { get; set; }

        /// <summary>
        /// All five codes go through the AddChildValue overload that takes the extra true argument.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, tp, "TaxpayerYearEndResidenceProvinceCode", TaxpayerYearEndResidenceProvinceCode, true);
            AddChildValue(parent, tp, "TaxpayerCurrentResidenceProvinceCode", TaxpayerCurrentResidenceProvinceCode, true);
            AddChildValue(parent, tp, "TaxpayerSelfEmploymentProvinceCode", TaxpayerSelfEmploymentProvinceCode, true);
            AddChildValue(parent, tp, "YukonFirstNationsSettlementNumber", YukonFirstNationsSettlementNumber, true);
            AddChildValue(parent, tp, "AboriginalLandResidenceIndicator", AboriginalLandResidenceIndicator, true);
        }
    }


    public class TXmlIndividualSpouseDataType : TXmlNode, IXMLIndividualSpouseDataType
    {

        private readonly TXmlSpouseGivenName _spousesGivenName;


        public string SpouseSocialInsuranceNumber { get; set; }

        public IXMLSpouseGivenName SpousesGivenName { get { return _spousesGivenName; } }

        public string SpousesNetIncomeAmount { get; set; }

        public string SpouseUniversalChildCareBenefitAmount { get; set; }

        public string SpouseUniversalChildCareRepaymentAmount { get; set; }


        public TXmlIndividualSpouseDataType()
        {
            _spousesGivenName = new TXmlSpouseGivenName();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {

            // Normalizes the SIN and stores the result back into the property, so a second build
            // sees the changed value. Null becomes "000000000".
            if (SpouseSocialInsuranceNumber == null)
            {
                SpouseSocialInsuranceNumber = "000000000";
            }

            // A trimmed value shorter than nine characters is right-padded with zeros, e.g. "
            // 12345 " becomes "123450000". A value of nine or more characters keeps its original
            // spacing and length.
            if (SpouseSocialInsuranceNumber.Trim().Length < 9)
            {
                SpouseSocialInsuranceNumber = SpouseSocialInsuranceNumber.Trim().PadRight(9, '0');
            }
            AddChildValue(parent, tp, "SpouseSocialInsuranceNumber", SpouseSocialInsuranceNumber);
            // The given name is written only when non-empty and is cut to its first four
            // characters, e.g. "Margaret" gives "Marg"; the property is left untouched. The
            // element name differs from the property name.
            if (!string.IsNullOrEmpty(SpousesGivenName.Value))
            {
                var parts = SpousesGivenName.Value;
                if (parts.Length > 4)
                {
                    parts = parts.Substring(0, 4);
                }
                AddChildValue(parent, tp, "SpouseGivenName", parts);
            }
            // Net income uses the plain overload, while both child care amounts pass the extra
            // true argument.
            AddChildValue(parent, tp, "SpouseNetIncomeAmount", SpousesNetIncomeAmount);
            AddChildValue(parent, tp, "SpouseUniversalChildCareBenefitAmount", SpouseUniversalChildCareBenefitAmount, true);
            AddChildValue(parent, tp, "SpouseUniversalChildCareRepaymentAmount", SpouseUniversalChildCareRepaymentAmount, true);
        }
    }

    public class TXmlLegalLandDescriptionType : TXmlNode, IXMLLegalLandDescriptionType, IXMLNode
    {
        public string LegalLandDescriptionQuarterNumber { get; set; }

        public string LegalLandDescriptionSectionNumber { get; set; }

        public string LegalLandDescriptionTownshipNumber { get; set; }

        public string LegalLandDescriptionRangeNumber { get; set; }

        public string LegalLandDescriptionMeridianNumber { get; set; }

        /// <summary>
        /// All five land description parts are written in quarter, section, township, range,
        /// meridian order, each with the extra true argument.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "LegalLandDescriptionQuarterNumber", LegalLandDescriptionQuarterNumber, true);
            AddChildValue(parent, sfd, "LegalLandDescriptionSectionNumber", LegalLandDescriptionSectionNumber, true);
            AddChildValue(parent, sfd, "LegalLandDescriptionTownshipNumber", LegalLandDescriptionTownshipNumber, true);
            AddChildValue(parent, sfd, "LegalLandDescriptionRangeNumber", LegalLandDescriptionRangeNumber, true);
            AddChildValue(parent, sfd, "LegalLandDescriptionMeridianNumber", LegalLandDescriptionMeridianNumber, true);
        }
    }

    public class TXmlLivestockInventoryValuationDataType : TXmlNode, IXMLLivestockInventoryValuationDataType, IXMLNode
    {
        public string LivestockTypeCode { get; set; }

        public string LivestockYearEndQuantity { get; set; }

        public string LivestockYearEndPriceAmount { get; set; }

        /// <summary>
        /// Writes type code, year-end quantity and year-end price, none with the extra argument.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "LivestockTypeCode", LivestockTypeCode);
            AddChildValue(parent, sfd, "LivestockYearEndQuantity", LivestockYearEndQuantity);
            AddChildValue(parent, sfd, "LivestockYearEndPriceAmount", LivestockYearEndPriceAmount);
        }
    }

    public class TXmlLivestockProductiveCapacityDataType : TXmlNode, IXMLLivestockProductiveCapacityDataType, IXMLNode
    {
        public string LivestockTypeCode { get; set; }

        public string LivestockQuantity { get; set; }

        /// <summary>
        /// Writes the type code, then the quantity.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "LivestockTypeCode", LivestockTypeCode);
            AddChildValue(parent, sfd, "LivestockQuantity", LivestockQuantity);
        }
    }

    public class TXmlMailingAddressType : TXmlNode, IXMLMailingAddressType
    {

        /// <summary>
        /// Both nested nodes are created once in the constructor and exposed read-only.
        /// </summary>
        private readonly TXmlAddressCareOfLineText _addressCareOfLineText;
        private readonly TXmlCanadianMailingAddressType _canadianMailingAddress;


        public IXMLAddressCareOfLineText AddressCareOfLineText { get { return _addressCareOfLineText; } }

        public IXMLCanadianMailingAddressType CanadianMailingAddress { get { return _canadianMailingAddress; } }


        public TXmlMailingAddressType()
        {
            _addressCareOfLineText = new TXmlAddressCareOfLineText();
            _canadianMailingAddress = new TXmlCanadianMailingAddressType();
        }
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // The care-of line is written only when it has text and the filing is not Netfile; the
            // Canadian address is always written after it.
            if (!String.IsNullOrEmpty(AddressCareOfLineText.Value) && !filingInfo.IsNetfile)
            {
                AddChildNode(parent, comm, "AddressCareOfLineText", AddressCareOfLineText, filingInfo);
            }

            AddChildNode(parent, comm, "CanadianMailingAddress", CanadianMailingAddress, filingInfo);
        }
    }

    public class TXmlMealLodgingExpenseDataType : TXmlNode, IXMLMealLodgingExpenseDataType
    {

        /// <summary>
        /// Each entry becomes one ReturnLine element in list order; an empty list writes nothing.
        /// </summary>
        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }

        public TXmlMealLodgingExpenseDataType()
        {
            ReturnLine = new List<IXMLGenericReturnLineType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            foreach (var child in ReturnLine)
            {
                AddChildNode(parent, comm, "ReturnLine", child, filingInfo);
            }
        }

    }

    public class TXMLNetfileType : TXmlNode
    {
        /// <summary>
        /// A public field rather than a property; each return in it becomes one T1Netfile element,
        /// in list order.
        /// </summary>
        public List<IXMLT1NetfileType> TaxReturns = new List<IXMLT1NetfileType>();
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            foreach(var child in TaxReturns)
            {
                AddChildNode(parent, net, "T1Netfile", child, filingInfo);
            }
        }
    }

    public class TXmlNorthAmericanTelephoneNumberType : TXmlNode, IXMLNorthAmericanTelephoneNumberType, IXMLNode
    {
        public string TelephoneAreaCode { get; set; }

        public string TelephoneLocalNumber { get; set; }

        /// <summary>
        /// Both parts are always written. The caller in TXmlIndividualContactDataType is what
        /// decides whether this node is emitted at all.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, comm, "TelephoneAreaCode", TelephoneAreaCode);
            AddChildValue(parent, comm, "TelephoneLocalNumber", TelephoneLocalNumber);
        }
    }


    /// <summary>
    /// Has no members of its own; it is constructed with 50 and relies on TXmlNode for the rest.
    /// </summary>
    public class TXmlOtherCorrespondenceText : TXmlNode, IXMLOtherCorrespondenceText
    {
        public TXmlOtherCorrespondenceText()
            : base(50) { }
    }

    public class TXmlPartnerCoOwnerDataType : TXmlNode, IXMLPartnerCoOwnerDataType, IXMLNode
    {
        /// <summary>
        /// Created in the constructor and exposed read-only, so the partner name is filled in
        /// place.
        /// </summary>
        private TXmlIndividualNameType _partnerName;

        public IXMLIndividualNameType PartnerName
        {
            get { return _partnerName; }
        }

        public string PartnerPIN { get; set; }

        public string PartnerBusinessOwnershipPercent { get; set; }

        public TXmlPartnerCoOwnerDataType()
        {
            _partnerName = new TXmlIndividualNameType();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildNode(parent, sfd, "PartnerName", PartnerName, filingInfo);
            // An empty or null PIN is replaced with "00000000" and stored back into the property
            // before being written.
            if (string.IsNullOrEmpty(PartnerPIN))
            {
                PartnerPIN = "00000000";
            }
            AddChildValue(parent, sfd, "PartnerPIN", PartnerPIN);
            // The exact string "1000000" is written as "000000"; any other value is written
            // unchanged and the property is not modified. A null percent throws here.
            var partnerOwnershipPercent = (PartnerBusinessOwnershipPercent.Equals("1000000")) ? "000000" : PartnerBusinessOwnershipPercent;
            AddChildValue(parent, sfd, "PartnerBusinessOwnershipPercent", partnerOwnershipPercent);
        }
    }


    /// <summary>
    /// Wraps a list of bare TXmlNode objects. Add and Insert wrap a string in a new node with that
    /// Value and return the node so the caller can keep working with it.
    /// </summary>
    public class TXmlProductionInsuranceContractNumberList : TXmlNode, IXMLProductionInsuranceContractNumberList, IEnumerable<TXmlNode>
    {
        private readonly List<TXmlNode> _collection;

        public IXMLNode Add(string value)
        {
            var node = new TXmlNode() { Value = value };
            _collection.Add(node);
            return node;
        }

        public IXMLNode Insert(int index, string value)
        {
            var node = new TXmlNode() { Value = value };
            // List.Insert rules apply: an index from 0 to the current count is accepted, and
            // anything else throws ArgumentOutOfRangeException.
            _collection.Insert(index, node);
            return node;
        }

        /// <summary>
        /// Read-only indexer; an index outside the list throws, as with List.
        /// </summary>
        public IXMLNode this[int index]
        {
            get { return _collection[index]; }
        }

        public TXmlProductionInsuranceContractNumberList()
        {
            _collection = new List<TXmlNode>();
        }

        public IEnumerator<TXmlNode> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both walk the same list in
        /// insertion order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TXmlProfessionalActivityDataType : TXmlNode, IXMLProfessionalActivityDataType
    {

        /// <summary>
        /// Name and address nodes are created in the constructor, as are both lists, so
        /// BuildFragment can use them without null checks.
        /// </summary>
        private TXmlBusinessName _businessName;
        private TXmlBusinessAddressType _businessAddress;


        public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }

        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }

        public string BusinessNumber { get; set; }

        public string NAICSCode { get; set; }

        public IXMLBusinessName BusinessName
        {
            get { return _businessName; }
        }

        public string PartnershipNumber { get; set; }

        public string TaxShelterNumber { get; set; }

        public IXMLBusinessAddressType BusinessAddress
        {
            get { return _businessAddress; }
        }

        public string FiscalPeriodStartDate { get; set; }

        public string FiscalPeriodEndDate { get; set; }

        public string BusinessOwnershipPercent { get; set; }

        public string FinalBusinessYearIndicator { get; set; }


        public TXmlProfessionalActivityDataType()
        {
            _businessName = new TXmlBusinessName();
            _businessAddress = new TXmlBusinessAddressType();

            PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
            ReturnLine = new List<IXMLGenericReturnLineType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "BusinessNumber", BusinessNumber, true);
            AddChildValue(parent, sfd, "NAICSCode", NAICSCode);
            AddChildNode(parent, sfd, "BusinessName", BusinessName, filingInfo);
            AddChildValue(parent, sfd, "PartnershipNumber", PartnershipNumber, true);
            AddChildValue(parent, sfd, "TaxShelterNumber", TaxShelterNumber, true);
            // The whole address element is skipped when its street text is empty, even if other
            // address parts are set.
            if (!string.IsNullOrEmpty(BusinessAddress.BusinessAddressStreetText.Value))
            {
                AddChildNode(parent, sfd, "BusinessAddress", BusinessAddress, filingInfo);
            }
            AddChildValue(parent, sfd, "FiscalPeriodStartDate", FiscalPeriodStartDate);
            AddChildValue(parent, sfd, "FiscalPeriodEndDate", FiscalPeriodEndDate);
            // Only the exact string "10000" suppresses the element; any other value, including
            // null, is passed to AddChildValue with the extra true argument.
            if (!"10000".Equals(BusinessOwnershipPercent))
            {
                AddChildValue(parent, sfd, "BusinessOwnershipPercent", BusinessOwnershipPercent, true);
            }
            AddChildValue(parent, sfd, "FinalBusinessYearIndicator", FinalBusinessYearIndicator);

            // Partners whose stored percent is exactly "000000" are skipped; a null percent
            // throws. The check reads the property, so a partner holding "1000000" passes here and
            // is then written as "000000" by its own BuildFragment.
            foreach (var child in PartnerCoOwnerData)
            {
                if (!child.PartnerBusinessOwnershipPercent.Equals("000000"))
                {
                    AddChildNode(parent, sfd, "PartnerCoOwnerData", child, filingInfo);
                }
            }

            // Return lines come last and use a different prefix from the other children.
            foreach (var child in ReturnLine)
            {
                AddChildNode(parent, comm, "ReturnLine", child, filingInfo);
            }
        }
    }

    public class TXmlPurchasedInputDataType : TXmlNode, IXMLPurchasedInputDataType, IXMLNode
    {
        public string PurchasedInputTypeCode { get; set; }

        public string PurchasedInputYearEndAmount { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "PurchasedInputTypeCode", PurchasedInputTypeCode);
            AddChildValue(parent, sfd, "PurchasedInputYearEndAmount", PurchasedInputYearEndAmount);
        }
    }

    public class TXmlRealEstateRentalDataType : TXmlNode, IXMLRealEstateRentalDataType, IXMLNode
    {

        /// <summary>
        /// Created in the constructor, so the address check in BuildFragment can dereference it
        /// directly.
        /// </summary>
        private IXMLBusinessAddressType _businessAddress;


        public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }

        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }


        public IXMLBusinessAddressType BusinessAddress
        {
            get { return _businessAddress; }
        }

        public string BusinessNumber { get; set; }

        public string NAICSCode { get; set; }

        public string FiscalPeriodStartDate { get; set; }

        public string FiscalPeriodEndDate { get; set; }

        public string PartnershipNumber { get; set; }

        public string TaxShelterNumber { get; set; }

        public string BusinessOwnershipPercent { get; set; }

        public string FinalBusinessYearIndicator { get; set; }


        public TXmlRealEstateRentalDataType()
        {
            PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
            ReturnLine = new List<IXMLGenericReturnLineType>();

            _businessAddress = new TXmlBusinessAddressType();
        }

        /// <summary>
        /// Same rules as TXmlProfessionalActivityDataType, but there is no business name. Here the
        /// fiscal dates come before the partnership and tax shelter numbers and the address, so
        /// element order differs between the two types.
        /// </summary>
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "BusinessNumber", BusinessNumber, true);
            AddChildValue(parent, sfd, "NAICSCode", NAICSCode);
            AddChildValue(parent, sfd, "FiscalPeriodStartDate", FiscalPeriodStartDate);
            AddChildValue(parent, sfd, "FiscalPeriodEndDate", FiscalPeriodEndDate);
            AddChildValue(parent, sfd, "PartnershipNumber", PartnershipNumber, true);
            AddChildValue(parent, sfd, "TaxShelterNumber", TaxShelterNumber, true);

            if (!string.IsNullOrEmpty(BusinessAddress.BusinessAddressStreetText.Value))
            {
                AddChildNode(parent, sfd, "BusinessAddress", BusinessAddress, filingInfo);
            }   
            
            // The exact string "10000" suppresses the element, as in the professional activity
            // type.
            if (!"10000".Equals(BusinessOwnershipPercent))
            {
                AddChildValue(parent, sfd, "BusinessOwnershipPercent", BusinessOwnershipPercent, true);
            }
            AddChildValue(parent, sfd, "FinalBusinessYearIndicator", FinalBusinessYearIndicator);

            // The same partner filter applies: an exact "000000" percent skips the partner, and a
            // null percent throws.
            foreach (var child in PartnerCoOwnerData)
            {
                if (!child.PartnerBusinessOwnershipPercent.Equals("000000"))
                {
                    AddChildNode(parent, sfd, "PartnerCoOwnerData", child, filingInfo);
                }
            }

            foreach (var child in ReturnLine)
            {
                AddChildNode(parent, comm, "ReturnLine", child, filingInfo);
            }
        }
    }


    public class TXmlRelatedProgramDataType : TXmlNode, IXMLRelatedProgramDataType
    {
        public string CanadianCitizenshipIndicator { get; set; }

        public string ElectionsCanadaAuthorizationIndicator { get; set; }

        public string GSTHSTCreditApplicationIndicator { get; set; }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // Citizenship is always written. The elections authorization follows only when
            // citizenship is exactly "1", so "0", null or any other value omits it.
            AddChildValue(parent, t1, "CanadianCitizenshipIndicator", CanadianCitizenshipIndicator);
            if ("1".Equals(CanadianCitizenshipIndicator))
            {
                AddChildValue(parent, t1, "ElectionsCanadaAuthorizationIndicator", ElectionsCanadaAuthorizationIndicator, true);
            }
            // The GST/HST credit indicator is always written last, whatever the citizenship value.
            AddChildValue(parent, t1, "GSTHSTCreditApplicationIndicator", GSTHSTCreditApplicationIndicator);
        }
    }
}
