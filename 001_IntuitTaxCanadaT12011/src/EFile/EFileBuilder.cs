/*
 * Turns one individual tax return into the XML document used to file it electronically, as either
 * a NETFILE or an EFILE transmission. SetValue stores the return record and filing type in two
 * fields, so it must be called for both keys before BuildXML reads them. BuildXML makes the root
 * element and its namespace declarations, and BuildXMLTransaction builds the transaction tree by
 * calling the Do… methods in a fixed order, each filling one part of the return node. Selected
 * financial statements are dispatched by business type to a Build… method per form. Free-form and
 * commodity lines are copied out of the record's collections, and those collections are then
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.EFile.XML;
using Intuit.Tax.Canada.T12011.EFile.XML.T1;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.EFILE;
using ProFileTL.FormSet;

namespace Intuit.Tax.Canada.T12011.EFile
{
    /* ======================================================================================================================================
       EFILEBUILDER
       This is the main class responsible for generating the EFile XML.

        1) BuildXML() is the entry point into generating the XML to A) Parse the customer's return (stored in TGPClient) and populate new return recrods
            used by the engine that are suited for EFile.  B) Build the transaction and complete building of the XML.
        2) SetValue() provides an interface in which we can pass values (for example the return record) to populate the class in 1).
       ===================================================================================================================================== */
    public class EFileBuilder : IEFileBuilder
    {
        // CRS Release 1.0.66
        public enum T1BusinessType : byte
        {
            /// <summary>
            /// These values are compared as integers with each SFD record's BusinessType in
            /// DoSelectedFinancialStatements. pcT12741164 has no case in that switch; the code
            /// writes it onto the extra node it adds after each pcT1274 record.
            /// </summary>
            pcT1None = 0,
            pcT776 = 1,
            pcT2125 = 2,
            pcT2125Alt = 3,
            pcT2121 = 4,
            pcT2042 = 5,
            pcT1164 = 6,
            pcT777 = 7,
            pcTL2 = 8,
            pcT1274 = 9,       // only for T1FAA
            pcT12741164 = 10,  // only for T1FAA
        };
        

        /// <summary>
        /// Set through SetValue and read by BuildXML. Every section builder dereferences it, so it
        /// must be set before BuildXML runs.
        /// </summary>
        private TT1ReturnRecord _returnRecord;
        /// <summary>
        /// Set through SetValue. It picks the root element, the schema location, the extra
        /// namespace prefix and whether the EFILE envelope is built.
        /// </summary>
        private T1FilingType _filingType;


        /// <summary>
        /// This is the public interface to get the XML.
        /// </summary>
        public XElement BuildXML(TGPClient client)
        {
            // Uses a filing info with IsNetfile false. The root element and envelope still follow
            // _filingType, not this flag.
            XmlFilingInfo filingInfo = new XmlFilingInfo(); filingInfo.IsNetfile = false;
            return BuildXML(client, filingInfo);
        }

        public XElement BuildXML(TGPClient client, XmlFilingInfo filingInfo)
        {
            // The `as` cast gives null for any other client type. Only the non-NETFILE path reads
            // the client, through GPFormSet, so EFILE callers must pass a T12011Client.
            T12011Client rr = client as T12011Client;

            string schemaLocation;
            // NETFILE gets its own schema; every other filing type shares the EFILE schema.
            if (_filingType == T1FilingType.Netfile)
            {
                schemaLocation = "http://www.cra-arc.gc.ca/xmlns/netfile/2012/1-0-0 " + "netfile.xsd";
            }
            else
            {
                // local, remote and simulated
                schemaLocation = "http://www.cra-arc.gc.ca/xmlns/efile/2012/1-0-0 " + "efile.xsd";
            }

            // This is the standard XML Schema instance namespace. It qualifies the schemaLocation
            // attribute and is declared under the xsi prefix below.
            XNamespace xmlns = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

            // Builds the inner XML in each case of the eFile schema.
            var builder = BuildXMLTransaction(rr, _returnRecord, _filingType);

            // Final efile output which includes both the user transmitter and server data.
            XElement element = new XElement(_filingType == T1FilingType.Netfile ? TXmlNode.net + "Netfile" : TXmlNode.efile + "Efile");
            // The attribute value is a namespace URI, a space, then the schema file name, which is
            // the pair form that xsi:schemaLocation expects.
            element.Add(new XAttribute(xmlns + "schemaLocation", schemaLocation));

            // Only the prefix that matches the root element's own namespace is declared.
            element.Add( _filingType == T1FilingType.Netfile ? new XAttribute(XNamespace.Xmlns + "net", TXmlNode.net) : new XAttribute(XNamespace.Xmlns + "efile", TXmlNode.efile));
            
            // These prefixes are declared on the root so that child elements in these namespaces
            // can use them when the document is serialized, instead of redeclaring them on each
            // node.
            element.Add(new XAttribute(XNamespace.Xmlns + "t1", TXmlNode.t1),
                        new XAttribute(XNamespace.Xmlns + "comm", TXmlNode.comm),
                        new XAttribute(XNamespace.Xmlns + "tp", TXmlNode.tp),
                        new XAttribute(XNamespace.Xmlns + "sfd", TXmlNode.sfd));

            // Only Local and Simulated filings declare the ef prefix. Remote and NETFILE documents
            // leave it out.
            if (_filingType == T1FilingType.Local || _filingType == T1FilingType.Simulated)
            {
                element.Add(new XAttribute(XNamespace.Xmlns + "ef", TXmlNode.ef));
            }
            // Declared last. The attribute order only affects how the root start tag is written.
            element.Add(new XAttribute(XNamespace.Xmlns + "xsi", xmlns.NamespaceName));

            // The root and its namespace attributes must exist before this call, because the
            // transaction writes its content beneath this element together with the filing info.
            builder.BuildFragment(element, filingInfo);

            return element;
        }

        /// <summary>
        /// CRA requires the dates in a specific format.
        /// </summary>
        private static string FormatCRADateTime(TDateTime date)
        {
            // for now CRA only accepts YYYY-MM-DD
            return date.Date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Pass a value to the class.  The main values passed are:
        ///  Key = EFileKey.T1ReturnRecord, Value = TT1ReturnRecord
        ///  Key = EFileKey.T1FilingType, Value = T1FilingType converted from GPFilingType [Local, Remote, Simulated or NetFile]        
        /// </summary>
        public void SetValue(EFileKey key, object value)
        {
            // Keys other than these two are ignored and change nothing.
            switch (key)
            {
                case EFileKey.T1ReturnRecord:
                    // A value of any other type silently stores null here, and BuildXML will then
                    // fail when it reads the record.
                    _returnRecord = value as TT1ReturnRecord;
                    break;
                case EFileKey.T1FilingType:
                    // The value is unboxed, so it must be a T1FilingType (or a value of its
                    // underlying type) or the cast throws. A null value throws as well.
                    _filingType = (T1FilingType)value;
                    break;
            }
        }

        /// <summary>
        /// Builds the nodes of the transaction: for NETFILE the return alone, otherwise the EFILE envelope of the
        /// preparer's EFILE data and the return.
        /// </summary>
        private static TXmlNode BuildXMLTransaction(T12011Client client, TT1ReturnRecord returnRecord, T1FilingType filingType)
        {
            // Holds the outer node that is returned. For NETFILE this is the NETFILE node itself;
            // otherwise it is the EFILE envelope.
            TXmlNode transaction;
            // Points at the return node inside whichever container was built, so the shared
            // section builders below can fill it the same way in both cases.
            IXMLT1ReturnType t1ReturnNode;
            if (filingType == T1FilingType.Netfile)
            {
                // NETFILE carries no preparer EFILE data, so DoEFILEData is not called on this
                // path.
                TXmlT1NetfileType netfile = new TXmlT1NetfileType();
                t1ReturnNode = netfile.T1Return;
                transaction = netfile;
            }
            else
            {
                // The envelope holds a list of tax returns; exactly one is added per call here.
                TXMLEfileType efile = new TXMLEfileType();
                TXmlT1EFileType taxReturn = new TXmlT1EFileType();
                efile.TaxReturns.Add(taxReturn);
                // The null-conditional passes null options when the form set is missing, and
                // DoEFILEData then falls back to fixed strings.
                DoEFILEData(returnRecord, client.GPFormSet?.EFILEOptions, taxReturn);
                t1ReturnNode = taxReturn.T1Return;
                transaction = efile;
            }

            // The sections are filled in this order. DoFreeFormData consumes the return-level
            // free-form collection, so nothing later in this method can read those lines.
            DoTaxReturnData(returnRecord, t1ReturnNode);
            DoTaxPayerBasicData(returnRecord, t1ReturnNode);
            DoTaxPayerResidenceData(returnRecord, t1ReturnNode);
            // Without a spouse (nine zeros) or with an invalid spouse SIN (none) the spouse data is left out.
            if (string.IsNullOrEmpty(returnRecord.SpousesSIN) || returnRecord.SpousesSIN == "000000000")
                t1ReturnNode.TaxpayerData.TaxpayerSpouseData = null;
            else
                DoTaxPayerSpouseData(returnRecord, t1ReturnNode);
            DoTaxPayerContactData(returnRecord, t1ReturnNode);
            DoRelatedProgramData(returnRecord, t1ReturnNode);
            DoDeceasedData(returnRecord, t1ReturnNode);
            DoBankruptcyData(returnRecord, t1ReturnNode);
            // The return-level free-form lines go into the return node's generic ReturnLine list.
            // The statement builders use the same method on their own per-statement collections.
            DoFreeFormData(returnRecord.FreeFormColl, t1ReturnNode.ReturnLine);
            // Runs last. It returns early when there are no statements or when PreBankrupt is
            // positive.
            DoSelectedFinancialStatements(returnRecord, t1ReturnNode);
            return transaction;
        }

        #region Doing EFILE Data
        /// <summary>
        /// Populates the tax preparation data.
        /// </summary>
        /// <param name="returnRecord"></param>
        /// <param name="efileOptions"></param>
        /// <param name="taxReturnNode"></param>
        public static void DoEFILEData(TT1ReturnRecord returnRecord, IGPEFILEOptions efileOptions, IXMLT1EFileType taxReturnNode)
        {
            // All fields below are written onto the EFILE data node that belongs to this tax
            // return.
            IXMLEFileDataType eFileData = taxReturnNode.EFileData;

            // When no options object is present, a fixed seven-character string is used for the
            // PIN.
            eFileData.PasswordID = efileOptions != null ? efileOptions.Option(OEFILEOptions.OEFILE_Opt_PIN).AsString : "1234567";

            // Document Control Number
            // The return record could potentially have 12 digits because of ATED, so to pull out the correct data send back just the first 11 (if 12, the 1st was already removed upstream).
            // Pull out the TaxPreparerReturnControlNumber [TaxYear + CCRA TaxPreparer# + TaxPreparerReturnControlNumber]
            eFileData.DocumentControlNumber.TaxPreparerEFileNumber = efileOptions != null ? efileOptions.Option(OEFILEOptions.OEFILE_Opt_TaxPreparerType).AsString : "A1234";
            // Substring(5, 8) takes the 8 characters that start at index 5. For a 13-character DCN
            // "ABCDE12345678" this gives "12345678". A DCN shorter than 13 characters throws here.
            eFileData.DocumentControlNumber.TaxPreparerReturnControlNumber = returnRecord.DCN != null ? returnRecord.DCN.Substring(5, 8) : "12345678";

            // EZ-File -- Discounter Number
            if (returnRecord.DiscounterNumber != null && !returnRecord.DiscounterNumber.Equals("00000000", StringComparison.InvariantCulture))
            {
                // A null number or one of eight zeros counts as "no discounter", and the field is
                // not set.
                eFileData.DiscounterRegistrationNumber = returnRecord.DiscounterNumber; // Allow2ContactCRA from Form.    
            }

            // Only the value 1 grants contact. In every other case the indicator and the expiry
            // date are left unset.
            if (returnRecord.AllowTaxPreparerContact == 1)
            {
                // allow CRA to contact the tax preparer
                eFileData.TaxPreparerAuthorizationIndicator = 1;

                // Add in the expirationDate (0002-01-01 is the value is set to 0 aka night, otherwise set it to the user's choice)
                if ((decimal)returnRecord.TaxPreparerAuthorizationExpiryDate != decimal.Zero)
                {
                    // A date whose decimal value is zero counts as unset, so no expiry date is
                    // written in that case.
                    eFileData.TaxPreparerAuthorizationExpiryDate = FormatCRADateTime(returnRecord.TaxPreparerAuthorizationExpiryDate);
                }
            }

            // Pre-Assessment Review contact code set by the return, empty or 8
            eFileData.TaxPreparerPreAssessmentReviewContactCode = returnRecord.PreAssessmentContactCode.ToString();

            // Post-Assessment Review contact code set by the return, empty or 8
            eFileData.TaxPreparerPostAssessmentReviewContactCode = returnRecord.PostAssessmentContactCode.ToString();
        }
        #endregion

        #region Doing Tax Return Data

        /// <summary>
        /// Populates the tax return data.
        /// </summary>
        private static void DoTaxReturnData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode, bool isCCRAVolunteer = false)
        {
            // FormType.F = return created by UP_TaxYear Equals T1
            // FormType.E = batch processed by UP_TaxYear equals T1BATCH
            // FormType.A = 1st amended not currently supported
            var formType = returnRecord.IsBatch ? "E" : "F";
            // The software ID is a literal "0", then the developer code, then the form type
            // letter. A developer code "XY" on a batch return gives "0XYE". The volunteer flag
            // keeps its default of false in the call above.
            t1ReturnNode.SoftwareID = String.Format("0{0}{1}", EFileUtils.ProductDeveloperCode(isCCRAVolunteer), formType);
            // The revision date comes from the record's software release date and has the same
            // yyyy-MM-dd shape as every other date here.
            t1ReturnNode.SoftwareRevisionDate = FormatCRADateTime(returnRecord.SoftwareReleaseDate);
        }
        #endregion

        #region Doing TaxPayer Basic Data
        /// <summary>
        /// Populates the taxpayer basic data.
        /// </summary>
        private static void DoTaxPayerBasicData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // Fills the basic data node that already sits under the return's TaxpayerData.
            IXMLIndividualBasicDataType taxpayerBasicData = t1ReturnNode.TaxpayerData.TaxpayerBasicData;

            taxpayerBasicData.TaxpayerSocialInsuranceNumber = returnRecord.SIN;
            // The tax year comes from the current-year constants, not from the return record.
            taxpayerBasicData.TaxYear = TaxYearConstants.CurrentYearTaxConstants.TaxYear.ToString();
            taxpayerBasicData.TaxpayerBirthDate = FormatCRADateTime(returnRecord.BirthDate);
            taxpayerBasicData.TaxpayerMaritalStatusCode = returnRecord.MaritalStatusAsChar.ToString();
            // Only the value 1 maps to 1. Any other value, including 2, is written as 0.
            taxpayerBasicData.SelfEmployedSpouseDeadlineIndicator = returnRecord.FilingDeadlineSelfEmplSpouse == 1 ? 1 : 0;
        }
        #endregion

        #region Doing TaxPayer Residence Data
        /// <summary>
        /// Populates the taxpayer residence data.
        /// </summary>
        public static void DoTaxPayerResidenceData(IT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // The taxing province is read once. It is used both as the year-end residence code and
            // for the FSD province check below, so it must not be null.
            var province = returnRecord.TaxingProvinceAsString;

            var taxpayerResidenceData = t1ReturnNode.TaxpayerData.TaxpayerResidenceData;
            // The year-end residence code is always written. A current residence code is added
            // only when the record supplies one.
            taxpayerResidenceData.TaxpayerYearEndResidenceProvinceCode = province;

            // The current residence code is written only when the record supplies a non-empty
            // residence province.
            if (!string.IsNullOrEmpty(returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString))
            {
                taxpayerResidenceData.TaxpayerCurrentResidenceProvinceCode = returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString;
            }
            // code acts on only if and only if 509 is a valid number
            if (returnRecord.FirstNationsID != 0)
            {
                // Zero means no settlement number was entered, so the element is left unset.
                taxpayerResidenceData.YukonFirstNationsSettlementNumber = returnRecord.FirstNationsID.ToString();
            }

            // FSD Only
            if (province.Equals("YT") || province.Equals("NT") || province.Equals("NL"))
            {
                // per xml requirements, only value 1 and 2 is valid
                // per form requirements, set to 2 if none is selected
                if (returnRecord.FirstNationsClient == 1 || returnRecord.FirstNationsClient == 2)
                {
                    // Only 1 and 2 pass through. For 0, 3 or any other value the else branch
                    // writes "2", so a YT, NT or NL return always carries this indicator.
                    taxpayerResidenceData.AboriginalLandResidenceIndicator = returnRecord.FirstNationsClient.ToString();
                }
                else
                {
                    taxpayerResidenceData.AboriginalLandResidenceIndicator = "2";
                }
            }            
        }
        #endregion

        #region Doing TaxPayer Spouse Data

        /// <summary>
        /// Populates the taxpayer's spouse data.
        /// </summary>
        public static void DoTaxPayerSpouseData(IT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // This is reached only when the spouse SIN is present and is not nine zeros; otherwise
            // BuildXMLTransaction nulls this node.
            IXMLIndividualSpouseDataType taxpayerSpouseData = t1ReturnNode.TaxpayerData.TaxpayerSpouseData;

            // The SIN is copied as given. The nine-zero case never gets here.
            taxpayerSpouseData.SpouseSocialInsuranceNumber = returnRecord.SpousesSIN;
            if (!string.IsNullOrEmpty(returnRecord.SpousesName))
            {
                // An empty spouse name leaves the given-name element unset.
                taxpayerSpouseData.SpousesGivenName.Value = returnRecord.SpousesName;
            }
            
            // Truncate drops the fraction toward zero, and "F0" prints no decimals. So 45210.87
            // becomes "45210" and -12.5 becomes "-12", with no rounding up.
            taxpayerSpouseData.SpousesNetIncomeAmount = Math.Truncate(returnRecord.SpousesNetIncome).ToString("F0");
            taxpayerSpouseData.SpouseUniversalChildCareBenefitAmount = Math.Truncate(returnRecord.UniversalChildCareBenefit).ToString("F0");
            taxpayerSpouseData.SpouseUniversalChildCareRepaymentAmount = Math.Truncate(returnRecord.UniversalChildCareBenefitRepayment).ToString("F0");
            
        }
        #endregion

        #region Doing TaxPayer Contact Data

        /// <summary>
        /// Populates the taxpayer's contact data
        /// </summary>
        private static void DoTaxPayerContactData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // Fills the contact data node under the return's TaxpayerData: name, mailing address,
            // phone and codes.
            IXMLIndividualContactDataType taxpayerContactData = t1ReturnNode.TaxpayerData.TaxpayerContactData;

            var individualName = taxpayerContactData.TaxpayerName;
            // The first name and initial go into the given-name element; the last name goes into
            // the family-name element.
            individualName.GivenName.Value = returnRecord.FirstNameAndInitial;
            individualName.FamilyName.Value = returnRecord.LastName;
            // The name-change flag is written as the number's own string form.
            taxpayerContactData.NameChangeIndicator = returnRecord.NameChanged.ToString();

            var mailingAddress = taxpayerContactData.TaxpayerMailingAddress;
            // The care-of line is set only when it has text; the street, city, province and postal
            // code are always copied.
            if (!string.IsNullOrEmpty(returnRecord.AddressCareOf))
            {
                mailingAddress.AddressCareOfLineText.Value = returnRecord.AddressCareOf;
            }

            // Only the Canadian mailing address shape is filled. This method writes no foreign
            // address.
            var canadianMailingAddress = mailingAddress.CanadianMailingAddress;
            canadianMailingAddress.AddressStreetText.Value = returnRecord.PresentAddress;            
            canadianMailingAddress.AddressMunicipalityName.Value = returnRecord.City;
            
            canadianMailingAddress.AddressProvinceCode = returnRecord.ProvinceAsString;
            canadianMailingAddress.AddressPostalCode = returnRecord.PostalCode;

            // The home phone is written only when neither part is all zeros. A null area code or
            // number passes this check, because Equals(null) returns false.
            if (!"000".Equals(returnRecord.AreaCode) && !"0000000".Equals(returnRecord.PhoneNumber))
            {
                taxpayerContactData.TaxpayerHomeTelephoneNumber.TelephoneAreaCode = returnRecord.AreaCode;
                taxpayerContactData.TaxpayerHomeTelephoneNumber.TelephoneLocalNumber = returnRecord.PhoneNumber;
            }

            // Pads to two digits, so "1" becomes "01". Strings of two or more characters are left
            // unchanged.
            taxpayerContactData.AlternateAddressAuthorizationCode = returnRecord.UseAlternateAddressAsString.PadLeft(2, '0');
            // The correspondence language code is the record's language character written as a
            // one-character string.
            taxpayerContactData.CorrespondenceLanguageCode = returnRecord.LanguageAsChar.ToString();
        }
        #endregion

        #region Doing Related Program Data

        /// <summary>
        /// Populates the related program data, indicating the taxpayer's citizenship, EFILEElector, and GST Credit data.
        /// </summary>
        private static void DoRelatedProgramData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // Fills the related program node with the citizenship, elector and GST/HST credit
            // indicators.
            IXMLRelatedProgramDataType relatedProgramData = t1ReturnNode.RelatedProgramData;
            // The citizenship indicator is the record's identifier character, written as a
            // one-character string.
            relatedProgramData.CanadianCitizenshipIndicator = returnRecord.ElectionsCanadaCanadianCitizenIdentifierAsChar.ToString();
            // A positive value is padded to two digits, so 1 becomes "01". Zero or a negative
            // value stores null.
            relatedProgramData.ElectionsCanadaAuthorizationIndicator = returnRecord.NationalElectorRegistry > 0 ? returnRecord.NationalElectorRegistry.ToString().PadLeft(2, '0') : null;
            // The GST credit application flag is also written as a single character.
            relatedProgramData.GSTHSTCreditApplicationIndicator = returnRecord.ApplyingForGSTCreditAsChar.ToString();
        }
        #endregion

        #region Doing Deceased Data

        /// <summary>
        /// Populates the date of death if applicable for the taxpayer.
        /// </summary>
        private static void DoDeceasedData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // Fills the deceased node under the return: the indicator is always set, the death
            // date only for deceased taxpayers.
            IXMLDeceasedDataType deceasedData = t1ReturnNode.DeceasedData;

            // The raw value of the DeceasedDate field is the indicator. Only the value 1 also
            // brings in a date of death.
            deceasedData.DeceasedIndicator = returnRecord.DeceasedDate;
            if (returnRecord.DeceasedDate == 1)
            {
                // Uses the same yyyy-MM-dd format as every other date in the return.
                deceasedData.DeathDate = FormatCRADateTime(returnRecord.DeceasedDateOfDeath);
            }
        }
        #endregion

        #region Doing Bankruptcy Data

        /// <summary>
        /// Populates the pre-Bankruptcy data if applicable; sets the indicator.
        /// </summary>
        private static void DoBankruptcyData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // Fills the bankruptcy node under the return: the indicator is always set, the amounts
            // only for pre-bankruptcy returns.
            var bankruptcyData = t1ReturnNode.BankruptcyData;

            // The indicator is always written from its character form. The amounts below depend on
            // PreBankrupt being positive.
            bankruptcyData.BankruptcyIndicator = returnRecord.PreBankruptAsChar.ToString();
            if (returnRecord.PreBankrupt > 0)
            {
                // Math.Round on a decimal rounds halves to even and gives a whole number, so
                // 1234.5 becomes "1234" and 1235.5 becomes "1236". The spouse amounts above are
                // truncated instead.
                bankruptcyData.PostBankruptcyNetIncomeAmount = Math.Round(returnRecord.PostBankruptNetIncome).ToString();
                // CRS 1.0.66 - Post Bankruptcy Adjusted Net Income
                if (returnRecord.TaxingProvinceAsString.Equals("MB"))
                {
                    // Only Manitoba returns carry the adjusted post-bankruptcy amount.
                    bankruptcyData.PostBankruptcyAdjustedNetIncomeAmount = Math.Round(returnRecord.PostBankruptAdjustedNetIncome).ToString();
                }
            }
        }
        #endregion

        #region Doing FreeForm Line

        /// <summary>
        /// Populate passed in "required" lines
        /// </summary>
        public static void DoFreeFormData(List<IFreeFormCollectionItem> freeFormColl, List<IXMLGenericReturnLineType> returnLine)
        {
            // A null or empty collection adds no lines and is not cleared.
            if (freeFormColl == null || freeFormColl.Count == 0)
            {
                return;
            }

            // Each item becomes one generic line, and the lines keep the collection's order. An
            // item whose Value is null throws on the Length check.
            foreach (var returnFormItem in freeFormColl)
            {
                // Value is the item's raw string. A leading '&' marks a negative amount.
                var value = returnFormItem.Value;
                var temp = value;
                // The leading '&' becomes a minus sign, so "&250" is written as "-250". An empty
                // string passes through unchanged.
                if (value.Length > 0 && value[0] == '&')
                {
                    temp = string.Format("-{0}", value.Substring(1));
                }

                // The item's linenum becomes the field code and the converted string becomes the
                // field value.
                returnLine.Add(new TXmlGenericReturnLineType
                {
                    FieldCode = returnFormItem.linenum,
                    FieldValue = temp
                });
            }

            // Clearing consumes the source. A second call with the same collection adds nothing,
            // and the record no longer holds these lines afterwards.
            freeFormColl.Clear();
        }
        #endregion

        #region Doing Selected Financial Data

        /// <summary>
        /// If non agricultural statement is populated, it also updates the interruptedcondition field.
        /// </summary>
        public static void DoSelectedFinancialStatements(IT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            // Returns with no statement nodes when the record has no statements or is a
            // pre-bankruptcy return. In that case the record count is not set either.
            if (returnRecord.NumberOfSFDs == 0 || returnRecord.PreBankrupt > 0)
            {
                return;
            }

            // The count comes from NumberOfSFDs, not from the nodes this loop adds. Removed T1164
            // parents and the extra pcT1274 nodes can make the two differ.
            t1ReturnNode.SelectedFinancialDataRecordCount = StrUtil.IPadZero(returnRecord.NumberOfSFDs, 2);

            // Only the first pcT1274 record sees true, so only that record carries the combined
            // farm operation data.
            var IsFirstPass = true;
            // Holds the T1164 record that was selected as parent. Each later pcT1274 record uses
            // it as the main record, so it must come earlier in the array, or BuildAgriStatement
            // is given null.
            TSFDRecord saveAgriRecord = null;
            foreach (ISFDRecord SFD in returnRecord.SFDRecordArray)
            {
                // A fresh node is made for each record and added before it is filled, so the nodes
                // come out in record order.
                TXmlSelectedFinancialDataType selectedFinancialData = new TXmlSelectedFinancialDataType();
                t1ReturnNode.SelectedFinancialData.Add(selectedFinancialData);

                // The record's raw type is copied first. The pcT1274 case later changes the type
                // on its second node.
                selectedFinancialData.BusinessType = SFD.BusinessType;

                // Each business type goes to its own builder, which fills only the child data node
                // that matches that type.
                switch (SFD.BusinessType)
                {
                    case (int)T1BusinessType.pcT776:
                        BuildRentalStatement(SFD, selectedFinancialData.RealEstateRentalData);
                        break;
                    case (int)T1BusinessType.pcT2125:
                        BuildBusinessStatement(SFD, selectedFinancialData.BusinessActivityData);
                        break;
                    case (int)T1BusinessType.pcT2125Alt:
                        BuildProfessionalStatement(SFD, selectedFinancialData.ProfessionalActivityData);
                        break;
                    case (int)T1BusinessType.pcT2121:
                        BuildFishingStatement(SFD, selectedFinancialData.FishingActivityData);
                        break;
                    case (int)T1BusinessType.pcT2042:
                        BuildFarmingStatement(SFD, selectedFinancialData.FarmingActivityData);
                        break;
                    case (int)T1BusinessType.pcT1164:
                        // With the selection box at 0, the T1164 record builds its own standalone
                        // node. Otherwise it is held back as the parent for the T1274 records.
                        if (SFD.CAISSelectionBox == 0)
                        {
                            BuildAgriStatement(SFD, selectedFinancialData);
                        }
                        else
                        {
                            // save this agriculture record as the parent; remove the node for now
                            saveAgriRecord = SFD as TSFDRecord;
                            // The node added above is taken back out, so a selected parent T1164
                            // gives no node of its own.
                            t1ReturnNode.SelectedFinancialData.Remove(selectedFinancialData);
                        }
                        break;
                    case (int)T1BusinessType.pcTL2:
                        BuildMealLodgingsStatement(SFD, selectedFinancialData.MealLodgingExpenseData);
                        break;
                    case (int)T1BusinessType.pcT1274:
                        // This flag must be set before BuildAgriStatement, which copies it from
                        // the node into the agri data.
                        selectedFinancialData.Is1273 = true;
                        // The saved parent supplies the main farm data, and this record adds the
                        // district, legal land and first-pass combined operation details.
                        BuildAgriStatement(saveAgriRecord, selectedFinancialData, SFD, IsFirstPass);
                        IsFirstPass = false;
                        // Each T1274 record makes a second node for the harmonized data, added
                        // right after the first one.
                        selectedFinancialData = new TXmlSelectedFinancialDataType();
                        t1ReturnNode.SelectedFinancialData.Add(selectedFinancialData);
                        BuildHarmonizedAgriStatement(SFD, selectedFinancialData);
                        // The type is set after the harmonized data is built, which marks this
                        // second node as pcT12741164.
                        selectedFinancialData.BusinessType = (int)T1BusinessType.pcT12741164;
                        break;
                    case (int)T1BusinessType.pcT777:
                        BuildEmploymentStatement(SFD, selectedFinancialData.EmploymentExpenseData);
                        break;
                    // For other types, including pcT1None, the node stays in the list with only
                    // its BusinessType set.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a rental statement. It writes the header fields, the address, the ownership
        /// share, the partners, and finally the statement's own free-form lines.
        /// </summary>
        private static void BuildRentalStatement(ISFDRecord returnRecord, IXMLRealEstateRentalDataType businessActivityData)
        {
            // The business number is set only when the string is not empty.
            if (returnRecord.GSTNumberOrBusinessNumber.Length > 0)
            {
                businessActivityData.BusinessNumber = returnRecord.GSTNumberOrBusinessNumber;
            }

            // The NAICS code comes from the record's SIC field.
            businessActivityData.NAICSCode = returnRecord.SICasString;
            businessActivityData.FiscalPeriodStartDate = FormatCRADateTime(returnRecord.FiscalPeriodStart);
            businessActivityData.FiscalPeriodEndDate = FormatCRADateTime(returnRecord.FiscalPeriodEnd);

            // Here only an empty partnership number is skipped. The other statement builders also
            // skip nine zeros.
            if (returnRecord.PartnershipIDNumber.Length > 0)
            {
                businessActivityData.PartnershipNumber = returnRecord.PartnershipIDNumber;
            }

            // Eight zeros means no tax shelter number. Any other value is passed to
            // FormatTaxShelterNumber.
            if (!returnRecord.TaxShelterNumber.Equals("00000000"))
            {
                businessActivityData.TaxShelterNumber = EFileUtils.FormatTaxShelterNumber(returnRecord.TaxShelterNumber);
            }

            {
                // The rental address is always written, whatever the Is5013 flag says.
                var businessAddress = businessActivityData.BusinessAddress;
                businessAddress.BusinessAddressStreetText.Value = StrUtil.DelphiSubstring(returnRecord.StreetAddress, 0, 30);
                businessAddress.AddressPostalCode = returnRecord.PostalCode;
            }

            
            // A zero share leaves the ownership percent unset.
            if (returnRecord.PercentShareOfBusiness != decimal.Zero)
            {
                // The share is a fraction, scaled to whole percent, rounded half to even and
                // padded to four digits. 0.5 becomes "0050", 1 becomes "0100", and 0.125 becomes
                // 12.5, which rounds to "0012".
                businessActivityData.BusinessOwnershipPercent = Math.Round((returnRecord.PercentShareOfBusiness * 100m)).ToString("F0").PadLeft(4, '0');
            }

            // The final-year flag is written as the number's own string form.
            businessActivityData.FinalBusinessYearIndicator = returnRecord.FinalYearOfBusiness.ToString();

            // Partners go into this statement's own partner list.
            BuildPartnerData(returnRecord, businessActivityData.PartnerCoOwnerData);
            // The statement's own free-form lines go into this statement's own line list. The
            // source collection is cleared afterwards.
            DoFreeFormData(returnRecord.FreeFormColl, businessActivityData.ReturnLine);
        }

        /// <summary>
        /// Adds one partner node per partner, in the record's order. A name part, SIN or percentage
        /// that is empty is simply not written.
        /// </summary>
        private static void BuildPartnerData(ISFDRecord returnRecord, List<IXMLPartnerCoOwnerDataType> partnerCoOwnerData)
        {
            foreach (ISFDPartnerInformation partnerInfo in returnRecord.Partners)
            {
                // Each node is added to the list before it is filled.
                TXmlPartnerCoOwnerDataType partnerData = new TXmlPartnerCoOwnerDataType();
                partnerCoOwnerData.Add(partnerData);

                if (!string.IsNullOrEmpty(partnerInfo.FirstName))
                {
                    // The given name is optional; the family name below is always copied.
                    partnerData.PartnerName.GivenName.Value = partnerInfo.FirstName;
                }
                partnerData.PartnerName.FamilyName.Value = partnerInfo.LastName;

                if (!string.IsNullOrEmpty(partnerInfo.SIN))
                {
                    // Pads to eight characters, so "1234567" becomes "01234567". A longer value is
                    // kept whole, since PadLeft does not cut.
                    partnerData.PartnerPIN = partnerInfo.SIN.PadLeft(8, '0');
                }
                if (!string.IsNullOrEmpty(partnerInfo.Percentage))
                {
                    // Pads to six characters, so "50.5" becomes "0050.5". The string is otherwise
                    // used as given.
                    partnerData.PartnerBusinessOwnershipPercent = partnerInfo.Percentage.PadLeft(6, '0');
                }
            }
        }

        /// <summary>
        /// Builds a business statement. It writes the same fields as the rental statement plus the
        /// business name, and writes the address only for records that are not Is5013.
        /// </summary>
        private static void BuildBusinessStatement(ISFDRecord returnRecord, IXMLBusinessActivityDataType businessActivityData)
        {
            if (returnRecord.GSTNumberOrBusinessNumber.Length > 0)
            {
                businessActivityData.BusinessNumber = returnRecord.GSTNumberOrBusinessNumber;
            }

            businessActivityData.NAICSCode = returnRecord.SICasString;
            // Business statements carry the business name. The fishing and farming builders use
            // the same field for the boat and farm name.
            businessActivityData.BusinessName.Value = returnRecord.BusinessName;

            // The partnership number is skipped when it is null, empty or nine zeros.
            if (!string.IsNullOrEmpty(returnRecord.PartnershipIDNumber) &&
                !returnRecord.PartnershipIDNumber.Equals("000000000"))
            {
                businessActivityData.PartnershipNumber = returnRecord.PartnershipIDNumber;
            }

            if (!returnRecord.TaxShelterNumber.Equals("00000000"))
            {
                // The tax shelter number is reformatted through FormatTaxShelterNumber; eight
                // zeros means none.
                businessActivityData.TaxShelterNumber = EFileUtils.FormatTaxShelterNumber(returnRecord.TaxShelterNumber);
            }
            // Records with Is5013 set give no business address.
            if (!returnRecord.Is5013)
            {
                var businessAddress = businessActivityData.BusinessAddress;
                businessAddress.BusinessAddressStreetText.Value = StrUtil.DelphiSubstring(returnRecord.StreetAddress, 0, 30);
                businessAddress.AddressPostalCode = returnRecord.PostalCode;
            }
            // The fiscal dates are written after the address here; the order of these assignments
            // only affects property values.
            businessActivityData.FiscalPeriodStartDate = FormatCRADateTime(returnRecord.FiscalPeriodStart);
            businessActivityData.FiscalPeriodEndDate = FormatCRADateTime(returnRecord.FiscalPeriodEnd);

            // Same percent scaling as the rental statement: 0.25 becomes "0025".
            if (returnRecord.PercentShareOfBusiness != decimal.Zero)
            {
                businessActivityData.BusinessOwnershipPercent = Math.Round((returnRecord.PercentShareOfBusiness * 100m)).ToString("F0").PadLeft(4, '0');
            }
            businessActivityData.FinalBusinessYearIndicator = returnRecord.FinalYearOfBusiness.ToString();
            
            // The partners and then the free-form lines are added last, as in every statement
            // builder.
            BuildPartnerData(returnRecord, businessActivityData.PartnerCoOwnerData);
            DoFreeFormData(returnRecord.FreeFormColl, businessActivityData.ReturnLine);
        }

        /// <summary>
        /// Builds a professional statement. It follows the same rules as BuildBusinessStatement,
        /// but writes into the professional activity node.
        /// </summary>
        private static void BuildProfessionalStatement(ISFDRecord returnRecord, IXMLProfessionalActivityDataType professionalActivityData)
        {
            if (returnRecord.GSTNumberOrBusinessNumber.Length > 0)
            {
                professionalActivityData.BusinessNumber = returnRecord.GSTNumberOrBusinessNumber;
            }

            professionalActivityData.NAICSCode = returnRecord.SICasString;
            professionalActivityData.BusinessName.Value = returnRecord.BusinessName;

            // The same skip rule as for business statements: null, empty or nine zeros.
            if (!string.IsNullOrEmpty(returnRecord.PartnershipIDNumber) && !returnRecord.PartnershipIDNumber.Equals("000000000"))
            {
                professionalActivityData.PartnershipNumber = returnRecord.PartnershipIDNumber;
            }

            if (!returnRecord.TaxShelterNumber.Equals("00000000"))
            {
                // The tax shelter number goes through the same formatting call.
                professionalActivityData.TaxShelterNumber = EFileUtils.FormatTaxShelterNumber(returnRecord.TaxShelterNumber);
            }

            // Records with Is5013 set give no address here either.
            if (!returnRecord.Is5013)
            {
                var businessAddress = professionalActivityData.BusinessAddress;
                businessAddress.BusinessAddressStreetText.Value = StrUtil.DelphiSubstring(returnRecord.StreetAddress, 0, 30);
                businessAddress.AddressPostalCode = returnRecord.PostalCode;
            }
            // The fiscal dates use the yyyy-MM-dd format.
            professionalActivityData.FiscalPeriodStartDate = FormatCRADateTime(returnRecord.FiscalPeriodStart);
            professionalActivityData.FiscalPeriodEndDate = FormatCRADateTime(returnRecord.FiscalPeriodEnd);

            if (returnRecord.PercentShareOfBusiness != decimal.Zero)
            {
                // Same percent scaling: 0.75 becomes "0075".
                professionalActivityData.BusinessOwnershipPercent = Math.Round((returnRecord.PercentShareOfBusiness * 100m)).ToString("F0").PadLeft(4, '0');
            }

            // The final-year flag is written last before the lists.
            professionalActivityData.FinalBusinessYearIndicator = returnRecord.FinalYearOfBusiness.ToString();

            BuildPartnerData(returnRecord, professionalActivityData.PartnerCoOwnerData);
            DoFreeFormData(returnRecord.FreeFormColl, professionalActivityData.ReturnLine);
        }

        /// <summary>
        /// Builds a fishing statement. It writes no address, and the record's business name becomes
        /// the boat name.
        /// </summary>
        public static void BuildFishingStatement(ISFDRecord returnRecord, IXMLFishingActivityDataType fishingActivityData)
        {
            if (returnRecord.GSTNumberOrBusinessNumber.Length > 0)
            {
                fishingActivityData.BusinessNumber = returnRecord.GSTNumberOrBusinessNumber;
            }

            fishingActivityData.NAICSCode = returnRecord.SICasString;
            fishingActivityData.BoatName.Value = returnRecord.BusinessName;

            // The number is skipped when it is empty or nine zeros. The Length check assumes it is
            // not null.
            if (returnRecord.PartnershipIDNumber.Length > 0 && !returnRecord.PartnershipIDNumber.Equals("000000000"))
            {
                fishingActivityData.PartnershipNumber = returnRecord.PartnershipIDNumber;
            }

            if (!returnRecord.TaxShelterNumber.Equals("00000000"))
            {
                // Eight zeros means no tax shelter number.
                fishingActivityData.TaxShelterNumber = EFileUtils.FormatTaxShelterNumber(returnRecord.TaxShelterNumber);
            }

            // The fiscal period dates come straight from the record.
            fishingActivityData.FiscalPeriodStartDate = FormatCRADateTime(returnRecord.FiscalPeriodStart);
            fishingActivityData.FiscalPeriodEndDate = FormatCRADateTime(returnRecord.FiscalPeriodEnd);

            if (returnRecord.PercentShareOfBusiness != decimal.Zero)
            {
                // Same percent scaling as the other statements.
                fishingActivityData.BusinessOwnershipPercent = Math.Round((returnRecord.PercentShareOfBusiness * 100m)).ToString("F0").PadLeft(4, '0');
            }
            fishingActivityData.FinalBusinessYearIndicator = returnRecord.FinalYearOfBusiness.ToString();

            // The partner list and then the free-form lines close the statement.
            BuildPartnerData(returnRecord, fishingActivityData.PartnerCoOwnerData);
            DoFreeFormData(returnRecord.FreeFormColl, fishingActivityData.ReturnLine);
        }

        /// <summary>
        /// Builds a farming statement. It writes the accounting method first, and the farm address
        /// only when a street is given.
        /// </summary>
        public static void BuildFarmingStatement(ISFDRecord returnRecord, IXMLFarmingActivityDataType farmingActivityData)
        {
            // The accounting method is written as the number's string form. The agri builder uses
            // its character form instead.
            farmingActivityData.AccountingMethodCode = returnRecord.AccountingMethod.ToString();

            if (returnRecord.GSTNumberOrBusinessNumber.Length > 0)
            {
                farmingActivityData.BusinessNumber = returnRecord.GSTNumberOrBusinessNumber;
            }

            farmingActivityData.NAICSCode = returnRecord.SICasString;
            // The business name becomes the farm name.
            farmingActivityData.FarmName.Value = returnRecord.BusinessName;

            if (returnRecord.PartnershipIDNumber.Length > 0 && !returnRecord.PartnershipIDNumber.Equals("000000000"))
            {
                // The same nine-zero rule as for the other statements.
                farmingActivityData.PartnershipNumber = returnRecord.PartnershipIDNumber;
            }

            if (!returnRecord.TaxShelterNumber.Equals("00000000"))
            {
                // The tax shelter number is reformatted unless it is eight zeros.
                farmingActivityData.TaxShelterNumber = EFileUtils.FormatTaxShelterNumber(returnRecord.TaxShelterNumber);
            }

            // An empty street leaves the whole farm address out, including the postal code.
            if (!string.IsNullOrEmpty(returnRecord.StreetAddress))
            {
                var farmAddress = farmingActivityData.FarmAddress;
                farmAddress.BusinessAddressStreetText.Value = StrUtil.DelphiSubstring(returnRecord.StreetAddress, 0, 30);
                farmAddress.AddressPostalCode = returnRecord.PostalCode;
            }
            farmingActivityData.FiscalPeriodStartDate = FormatCRADateTime(returnRecord.FiscalPeriodStart);
            farmingActivityData.FiscalPeriodEndDate = FormatCRADateTime(returnRecord.FiscalPeriodEnd);

            // Same percent scaling as the other statements.
            if (returnRecord.PercentShareOfBusiness != decimal.Zero)
            {
                farmingActivityData.BusinessOwnershipPercent = Math.Round((returnRecord.PercentShareOfBusiness * 100m)).ToString("F0").PadLeft(4, '0');
            }
            farmingActivityData.FinalBusinessYearIndicator = returnRecord.FinalYearOfBusiness.ToString();

            // Partners and then free-form lines, as in the other builders.
            BuildPartnerData(returnRecord, farmingActivityData.PartnerCoOwnerData);
            DoFreeFormData(returnRecord.FreeFormColl, farmingActivityData.ReturnLine);
        }

        /// <summary>
        /// The main record supplies the farm data. For T1274 processing, t1273ReturnRecord adds the
        /// district, legal land, receipts and combined-operation fields, and isFirstPass decides
        /// whether the combined farm operation data is written.
        /// </summary>
        private static void BuildAgriStatement(ISFDRecord returnRecord, IXMLSelectedFinancialDataType topNode, ISFDRecord t1273ReturnRecord = null, bool isFirstPass = true)
        {
            var forms1273 = topNode.AgriStabilityAgriInvestProgramFarmingData;
            // The flag is copied from the node, so the caller must set topNode.Is1273 before
            // calling.
            forms1273.Is1273 = topNode.Is1273;
            forms1273.MainFarmsteadProvinceCode = returnRecord.NISAProvinceFarmsteadAsString;
            forms1273.AccountingMethodCode = returnRecord.AccountingMethodAsChar.ToString();
            forms1273.NAICSCode = returnRecord.SICasString;
            forms1273.FarmName.Value = returnRecord.BusinessName;

            // The partnership number is skipped when it is empty or nine zeros.
            if (returnRecord.PartnershipIDNumber.Length > 0 && !returnRecord.PartnershipIDNumber.Equals("000000000"))
            {
                forms1273.PartnershipNumber = returnRecord.PartnershipIDNumber;
            }

            var farmAddress = forms1273.FarmAddress;
            // Here the street is used whole, with no DelphiSubstring, and the address is written
            // even when it is empty.
            farmAddress.BusinessAddressStreetText.Value = returnRecord.StreetAddress;
            farmAddress.AddressPostalCode = returnRecord.PostalCode;

            // there is a phone area code if and only if there is a phone number; 
            if (!returnRecord.AgriClientEveningAreaCode.Equals("000") && !returnRecord.AgriClientEveningPhone.Equals("0000000"))
            {
                var eveningPhoneNumber = forms1273.ClientEveningTelephoneNumber;
                eveningPhoneNumber.TelephoneAreaCode = returnRecord.AgriClientEveningAreaCode;
                eveningPhoneNumber.TelephoneLocalNumber = returnRecord.AgriClientEveningPhone;
            }

            // The fax number follows the same all-zero rule as the evening phone.
            if (!returnRecord.AgriClientFaxAreaCode.Equals("000") && !returnRecord.AgriClientFaxNumber.Equals("0000000"))
            {
                var eveningFaxNumber = forms1273.ClientFaxNumber;
                eveningFaxNumber.TelephoneAreaCode = returnRecord.AgriClientFaxAreaCode;
                eveningFaxNumber.TelephoneLocalNumber = returnRecord.AgriClientFaxNumber;
            }

            // These three indicators come straight from the record's NISA farming-operation
            // fields.
            forms1273.FeederAssociationMemberIndicator = returnRecord.NISAFarmingOperationFeeder;
            forms1273.LandlordCropShareIndicator = returnRecord.NISAFarmingOperationLanlord;
            forms1273.TenantCropShareIndicator = returnRecord.NISAFarmingOperationTenant;
            // The fiscal dates are taken from the main record, not from the T1273 record.
            forms1273.FiscalPeriodStartDate = FormatCRADateTime(returnRecord.FiscalPeriodStart);
            forms1273.FiscalPeriodEndDate = FormatCRADateTime(returnRecord.FiscalPeriodEnd);
            // The program business type code is the record's character code written as a string.
            forms1273.AgriStabilityAgriInvestProgramBusinessTypeCode = returnRecord.NISABusinessTypeCodeAsChar.ToString();

            if (returnRecord.PercentShareOfBusiness != decimal.Zero)
            {
                // Same percent scaling as the statements, from the main record's share.
                forms1273.BusinessOwnershipPercent = Math.Round((returnRecord.PercentShareOfBusiness * 100m)).ToString("F0").PadLeft(4, '0');
            }
            forms1273.FinalBusinessYearIndicator = returnRecord.FinalYearOfBusiness.ToString();

            // Partners come from the main record.
            BuildPartnerData(returnRecord, forms1273.PartnerCoOwnerData);

            // contact person
            if (returnRecord.NISAContactPersonIndicatorCode == 1)
            {
                // Contact details are written only when the indicator code is 1.
                var contactData = forms1273.ContactData;
                contactData.ContactPersonIndicator = returnRecord.NISAContactPersonIndicatorCodeAsChar.ToString();
                // A name is written only when both the first and last names are present; a single
                // name part is dropped.
                if (!string.IsNullOrEmpty(returnRecord.NISAContactFirstName) && !string.IsNullOrEmpty(returnRecord.NISAContactLastName))
                {
                    contactData.ContactName.GivenName.Value = returnRecord.NISAContactFirstName;
                    contactData.ContactName.FamilyName.Value = returnRecord.NISAContactLastName;
                }
                // The business name is optional and independent of the personal name.
                if (!string.IsNullOrEmpty(returnRecord.NISAContactBusinessName))
                {
                    contactData.ContactBusinessName.Value = returnRecord.NISAContactBusinessName;
                }

                // The contact address fields are copied without any empty check.
                var contactAddress = contactData.ContactAddress;
                contactAddress.BusinessAddressStreetText.Value = returnRecord.NISAContactAddress;   // FSD: might need to make this a 30 character field only
                contactAddress.AddressMunicipalityName.Value = returnRecord.NISAContactCity;
                contactAddress.AddressProvinceCode = returnRecord.NISAContactProvinceAsString; // FSD: valid codes between BC, AB and ON
                contactAddress.AddressPostalCode = returnRecord.NISAContactPostalCode;

                // The contact phone is skipped when the area code is "000" or the number is
                // "0000000".
                if ((!returnRecord.AgriContactEveningAreaCode.Equals("000")) && (!returnRecord.AgriContactEveningPhone.Equals("0000000")))
                {
                    contactData.ContactTelephoneNumber.TelephoneAreaCode = returnRecord.AgriContactEveningAreaCode;
                    contactData.ContactTelephoneNumber.TelephoneLocalNumber = returnRecord.AgriContactEveningPhone;
                }

                // The contact fax follows the same all-zero rule.
                if ((!returnRecord.AgriContactFaxAreaCode.Equals("000")) && (!returnRecord.AgriContactFaxNumber.Equals("0000000")))
                {
                    contactData.ContactFaxNumber.TelephoneAreaCode = returnRecord.AgriContactFaxAreaCode;
                    contactData.ContactFaxNumber.TelephoneLocalNumber = returnRecord.AgriContactFaxNumber;
                }

                // The copy indicator is set only for a non-zero value, from its character form.
                if (returnRecord.NISASendBenefitsCalc != 0)
                {
                    contactData.CalculationOfBenefitsContactCopyIndicator = returnRecord.NISASendBenefitsCalcAsChar.ToString();
                }
            }
            else
            {
                // Without a contact person the whole contact node is set to null rather than left
                // empty.
                forms1273.ContactData = null;
            }

            // The farmed-year count is copied as the record's string form.
            forms1273.FarmedYearCount = returnRecord.NISAYearsFarmedasString;

            // The participant ID is copied from NISAPIN as given.
            forms1273.AgriStabilityAgriInvestProgramParticipantIDNumber = returnRecord.NISAPIN;

            // added 1.0.38/release 1.0.28
            if (returnRecord.CAISPublicServant != 0)
            {
                // Zero leaves the public-servant indicator unset.
                forms1273.PublicOfficeAAFCEmployeeIndicator = returnRecord.CAISPublicServantAsChar.ToString();
            }

            // 1273 record: we add just these fields.
            if (t1273ReturnRecord != null)
            {
                // FSD: this is technically an optional field
                if (!t1273ReturnRecord.CAISDistrictName.Equals("0000000000000000"))
                {
                    forms1273.DistrictCountyMunicipalityName.Value = t1273ReturnRecord.CAISDistrictName;
                }
                // pad out 1, 2 or 3 character district number for CRA purposes
                if (!t1273ReturnRecord.CAISDistrictNumber.Equals("000"))
                {
                    // Pads to three digits, so "7" becomes "007". "000" itself is skipped by the
                    // check above.
                    forms1273.DistrictCountyMunicipalityNumber = t1273ReturnRecord.CAISDistrictNumber.PadLeft(3, '0');
                }
                if (!String.IsNullOrEmpty(t1273ReturnRecord.CAISQuarter))
                {
                    // Each legal land part is written only when it is present: a non-empty string
                    // or a non-zero number.
                    forms1273.LegalLandDescription.LegalLandDescriptionQuarterNumber = t1273ReturnRecord.CAISQuarter;
                }
                if (t1273ReturnRecord.CAISSection != 0)
                {
                    forms1273.LegalLandDescription.LegalLandDescriptionSectionNumber = t1273ReturnRecord.CAISSectionasString;
                }
                if (t1273ReturnRecord.CAISTownship != 0)
                {
                    forms1273.LegalLandDescription.LegalLandDescriptionTownshipNumber = t1273ReturnRecord.CAISTownshipasString;
                }
                if (t1273ReturnRecord.CAISRange != 0)
                {
                    forms1273.LegalLandDescription.LegalLandDescriptionRangeNumber = t1273ReturnRecord.CAISRangeasString;
                }
                if (!String.IsNullOrEmpty(t1273ReturnRecord.CAISMeridian))
                {
                    forms1273.LegalLandDescription.LegalLandDescriptionMeridianNumber = t1273ReturnRecord.CAISMeridian;
                }

                // Any character other than '0' gives "1"; '0' gives "2".
                forms1273.CanadianWheatBoardAdjustmentWorksheetIndicator = (!t1273ReturnRecord.CAISReceivablesAdjustmentWorksheetAsChar.ToString().Equals("0")) ? "1" : "2";
                // A non-zero receipts value gives "1"; zero gives "2".
                forms1273.ReceiptsIndicator = (t1273ReturnRecord.CAISReceipts != 0) ? "1" : "2";

                // id 2186043 truncating field for CRA
                forms1273.OtherCorrespondenceText.Value = t1273ReturnRecord.CAISSpecifyOtherDocs.Length <= 50 ? t1273ReturnRecord.CAISSpecifyOtherDocs : t1273ReturnRecord.CAISSpecifyOtherDocs.Substring(0, 50);

                // From CRA: if multiple records are submitted, only the first record may contain the Combined Farm Operation (CFO) details (the CombinedFarmOperationData element). 
                if (isFirstPass)
                {
                    // The combined-operation indicator is written on the first pass whatever its
                    // value. The change rows follow only when it is 1.
                    forms1273.CombinedFarmOperationData.CombinedFarmOperationIndicator = t1273ReturnRecord.CAISOperationCombined.ToString();
                    if (t1273ReturnRecord.CAISOperationCombined == 1)
                    {
                        // The four PIN and add/remove pairs are tried in order.
                        // AddCombinedFarmOperationChange drops any incomplete pair.
                        AddCombinedFarmOperationChange(t1273ReturnRecord.CAISPinField1, t1273ReturnRecord.CAISAddRemove1, forms1273.CombinedFarmOperationData.CombinedFarmOperationChange);
                        AddCombinedFarmOperationChange(t1273ReturnRecord.CAISPinField2, t1273ReturnRecord.CAISAddRemove2, forms1273.CombinedFarmOperationData.CombinedFarmOperationChange);
                        AddCombinedFarmOperationChange(t1273ReturnRecord.CAISPinField3, t1273ReturnRecord.CAISAddRemove3, forms1273.CombinedFarmOperationData.CombinedFarmOperationChange);
                        AddCombinedFarmOperationChange(t1273ReturnRecord.CAISPinField4, t1273ReturnRecord.CAISAddRemove4, forms1273.CombinedFarmOperationData.CombinedFarmOperationChange);
                    }
                }
            }

            // A cycle value of 0 gives the completion indicator "1" and leaves the disaster
            // indicator unset.
            if (returnRecord.CAISProductionCycle == 0)
            {
                forms1273.ProductionCycleCompletionIndicator = "1";
            }
            else
            {
                forms1273.ProductionCycleCompletionIndicator = returnRecord.CAISProductionCycleAsChar.ToString();
                // The disaster indicator is "2" when CAISDistrictCountyNumber is 0; otherwise it
                // is that field's character form.
                forms1273.ProductionCycleDisasterIndicator = returnRecord.CAISDistrictCountyNumber == 0 ? "2" : returnRecord.CAISDistrictCountyNumberAsChar.ToString();
            }
            // Income and expense totals share one list: the income totals come first, then the
            // expenses, then the free-form lines.
            DoCommodities(returnRecord.AgriIncomeCommoditiesColl, forms1273.CommodityTotalReturnLine);
            DoCommodities(returnRecord.AgriExpensesCommoditiesColl, forms1273.CommodityTotalReturnLine);
            DoFreeFormData(returnRecord.FreeFormColl, forms1273.ReturnLine);
        }

        /// <summary>
        /// Builds the harmonized farming node from a T1274 record: disaster flags, contracts,
        /// crops, fixed land uses, livestock, productive capacity and year-end balances.
        /// </summary>
        private static void BuildHarmonizedAgriStatement(ISFDRecord returnRecord, IXMLSelectedFinancialDataType topNode)
        {
            var forms1274 = topNode.AgriStabilityAgriInvestProgramHarmonizedData;
            // The value 1 gives its own character; anything else gives "2".
            forms1274.FarmingOperationData.CropDisasterIndicator = returnRecord.CAISDisasterCrop == 1 ? returnRecord.CAISDisasterCropAsChar.ToString() : "2";
            // The value 1 gives "1"; anything else gives "2".
            forms1274.FarmingOperationData.LivestockDisasterIndicator = returnRecord.CAISDisasterLivestock == 1 ? "1" : "2";

            foreach (ICAISContractNumbers cnrd in returnRecord.ContractNumbers)
            {
                if (!string.IsNullOrEmpty(cnrd.ContractNumber))
                {
                    // Empty contract numbers are skipped; the rest keep their order.
                    forms1274.FarmingOperationData.ProductionInsuranceContractNumber.Add(cnrd.ContractNumber);
                }
            }

            foreach (ICAISCropInformation cropRecord in returnRecord.Crops)
            {
                // Crop code 0 marks an unused row and adds no node.
                if (cropRecord.CropCode != 0)
                {
                    TXmlCropInventoryValuationDataType civd = new TXmlCropInventoryValuationDataType();
                    forms1274.FarmingOperationData.CropInventoryValuationData.Add(civd);

                    civd.CropTypeCode = cropRecord.CropCode.ToString();
                    // The units are trimmed and then padded to two digits, so " 3 " becomes "03".
                    civd.CropMeasurementUnitCode = cropRecord.Units.Trim().PadLeft(2, '0');
                    // Each empty quantity or price is written as "0" instead of being left out.
                    civd.CropAcreQuantity = string.IsNullOrEmpty(cropRecord.Acres) ? "0" : cropRecord.Acres;
                    civd.CropProducedQuantity = string.IsNullOrEmpty(cropRecord.CropQuantityProduced) ? "0" : cropRecord.CropQuantityProduced;
                    civd.CropYearEndQuantity = string.IsNullOrEmpty(cropRecord.CropEndingInventory) ? "0" : cropRecord.CropEndingInventory;
                    civd.CropYearEndPriceAmount = string.IsNullOrEmpty(cropRecord.MarketValue) ? "0" : cropRecord.MarketValue;
                }
            }

            //  Fallowland- Unseeded
            if (!string.IsNullOrEmpty(returnRecord.CAISUnseeded))
            {
                // The entry is added only when the acreage string is not empty, and the list keeps
                // this unseeded, summerfallow, pasture, wasteland order.
                TXmlCropFixedDataType cfd = new TXmlCropFixedDataType();
                forms1274.FarmingOperationData.CropFixedData.Add(cfd);

                cfd.CropTypeCode = "16";
                cfd.CropAcreQuantity = returnRecord.CAISUnseeded;
            }

            //  Fallowland- Summerfallow
            if (!string.IsNullOrEmpty(returnRecord.CAISSummerfallow))
            {
                TXmlCropFixedDataType cfd = new TXmlCropFixedDataType();
                forms1274.FarmingOperationData.CropFixedData.Add(cfd);

                cfd.CropTypeCode = "17";
                cfd.CropAcreQuantity = returnRecord.CAISSummerfallow;
            }

            //  Non Crop -- Tame Pasture
            if (!string.IsNullOrEmpty(returnRecord.CAISPasture))
            {
                TXmlCropFixedDataType cfd = new TXmlCropFixedDataType();
                forms1274.FarmingOperationData.CropFixedData.Add(cfd);

                cfd.CropTypeCode = "18";
                cfd.CropAcreQuantity = returnRecord.CAISPasture;
            }

            //  Non Crop -- Wasteland
            if (!string.IsNullOrEmpty(returnRecord.CAISWasteland))
            {
                TXmlCropFixedDataType cfd = new TXmlCropFixedDataType();
                forms1274.FarmingOperationData.CropFixedData.Add(cfd);

                cfd.CropTypeCode = "19";
                cfd.CropAcreQuantity = returnRecord.CAISWasteland;
            }

            foreach (ICAISLivestockInformation lsi in returnRecord.Livestock)
            {
                // A livestock row needs a non-zero code and a non-empty ending inventory. An empty
                // market value becomes "0".
                if ((lsi.LivestockCode != 0) && !string.IsNullOrEmpty(lsi.LivestockEndingInventory))
                {
                    TXmlLivestockInventoryValuationDataType lid = new TXmlLivestockInventoryValuationDataType();
                    forms1274.FarmingOperationData.LivestockInventoryValuationData.Add(lid);

                    lid.LivestockTypeCode = lsi.LivestockCode.ToString();
                    lid.LivestockYearEndQuantity = lsi.LivestockEndingInventory;
                    lid.LivestockYearEndPriceAmount = string.IsNullOrEmpty(lsi.LivestockMarketValue) ? "0" : lsi.LivestockMarketValue;
                }
            }

            // has prezero check
            ProcessLivestockProductiveCapacityData("104", returnRecord.CAISLivestock104, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            // The calls add entries in this fixed order, and each is skipped when its quantity is
            // empty.
            ProcessLivestockProductiveCapacityData("123", returnRecord.CAISLivestock123, forms1274.FarmingOperationData.LivestockProductiveCapacityData); 
            ProcessLivestockProductiveCapacityData("145", returnRecord.CAISLivestock145, forms1274.FarmingOperationData.LivestockProductiveCapacityData);      
            ProcessLivestockProductiveCapacityData("105", returnRecord.CAISLivestock105, forms1274.FarmingOperationData.LivestockProductiveCapacityData);  
            ProcessLivestockProductiveCapacityData("106", returnRecord.CAISLivestock106, forms1274.FarmingOperationData.LivestockProductiveCapacityData);  
            ProcessLivestockProductiveCapacityData("125", returnRecord.CAISLivestock125, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            ProcessLivestockProductiveCapacityData("124", returnRecord.CAISLivestock124, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            ProcessLivestockProductiveCapacityData("141", returnRecord.CAISLivestock141, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            ProcessLivestockProductiveCapacityData("142", returnRecord.CAISLivestock142, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            ProcessLivestockProductiveCapacityData("113", returnRecord.CAISLivestock113, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            ProcessLivestockProductiveCapacityData("108", returnRecord.CAISLivestock108, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            ProcessLivestockProductiveCapacityData("109", returnRecord.CAISLivestock109, forms1274.FarmingOperationData.LivestockProductiveCapacityData);  
            ProcessLivestockProductiveCapacityData("143", returnRecord.CAISLivestock143, forms1274.FarmingOperationData.LivestockProductiveCapacityData); 
            ProcessLivestockProductiveCapacityData("144", returnRecord.CAISLivestock144, forms1274.FarmingOperationData.LivestockProductiveCapacityData);  
            foreach (ICAISLivestockOther lso in returnRecord.LivestockOther)
            {
                // Other livestock rows use their own codes. A row whose code or amount is empty is
                // skipped.
                ProcessLivestockProductiveCapacityData(lso.LivestockOtherCode, lso.LivestockOtherAmount, forms1274.FarmingOperationData.LivestockProductiveCapacityData);
            }

            foreach (ICAISPurchaseInputs pri in returnRecord.PurchaseInputs)
            {
                // Rows without a purchase code are skipped. The year-end amount is copied as
                // given.
                if (!string.IsNullOrEmpty(pri.PurchaseCode))
                {
                    forms1274.FarmingOperationData.PurchasedInputData.Add(new TXmlPurchasedInputDataType
                    {
                        PurchasedInputTypeCode = pri.PurchaseCode,
                        PurchasedInputYearEndAmount = pri.PurchaseEnd,
                    });
                }
            }

            foreach (ICAISDeferredIncome di in returnRecord.DeferredIncome)
            {
                // Rows without a deferred-income code are skipped.
                if (!string.IsNullOrEmpty(di.DeferredCode))
                {
                    forms1274.FarmingOperationData.DeferredIncomeReceivableData.Add(new TXmlDeferredIncomeReceivableDataType
                    {
                        DeferredIncomeReceivableTypeCode = di.DeferredCode,
                        DeferredIncomeReceivableYearEndAmount = di.DeferredEnd,
                    });
                }
            }

            foreach (ICAISAccounts ar in returnRecord.Accounts)
            {
                // Rows without an accounts code are skipped.
                if (!string.IsNullOrEmpty(ar.AccountsCode))
                {
                    forms1274.FarmingOperationData.AccountsPayableData.Add(new TXmlAccountsPayableDataType
                    {
                        AccountsPayableTypeCode = ar.AccountsCode,
                        AccountsPayableYearEndAmount = ar.AccountsEnd,
                    });
                }
            }
        }

        private static void BuildEmploymentStatement(ISFDRecord returnRecord, IXMLEmploymentExpenseDataType employmentExpenseData)
        {
            // Employment expense statements carry only free-form lines, which also clears the
            // record's collection.
            DoFreeFormData(returnRecord.FreeFormColl, employmentExpenseData.ReturnLine);
        }

        private static void BuildMealLodgingsStatement(ISFDRecord returnRecord, IXMLMealLodgingExpenseDataType mealLodgingExpenseData)
        {
            // Meal and lodging statements likewise carry only free-form lines.
            DoFreeFormData(returnRecord.FreeFormColl, mealLodgingExpenseData.ReturnLine);
        }

        private static void AddCombinedFarmOperationChange(string pinField, byte addRemoveField, List<IXMLCombinedFarmOperationChangeType> operationChangeList)
        {
            // A change row needs both a PIN and a non-zero code. Add/remove code 1 is written as
            // "1".
            if (!string.IsNullOrEmpty(pinField) && (addRemoveField != 0))
            {
                operationChangeList.Add(new TXmlCombinedFarmOperationChangeType
                {
                    CombinedFarmOperationPIN = pinField,
                    CombinedFarmOperationChangeCode = addRemoveField.ToString()
                });
            }
        }

        // id2522167
        private static void DoCommodities(IAgriCommoditySummary agriCommodityRecord, List<IXMLCommodityTotalReturnLineType> commodityList)
        {
            // An empty summary amount skips the whole commodity group. Its lines are then not
            // cleared.
            if (string.IsNullOrEmpty(agriCommodityRecord.SummaryAmount))
            {
                return;
            }

            // The total line is added before its commodities are appended, so each total appears
            // once, ahead of its detail lines.
            TXmlCommodityTotalReturnLineType commodityTotalReturnLine = new TXmlCommodityTotalReturnLineType
            {
                CommodityTotalFieldCode = agriCommodityRecord.SummaryLineNumber,
                FieldAmount = agriCommodityRecord.SummaryAmount
            };
            commodityList.Add(commodityTotalReturnLine);

            // have to worry about line items of 0 values, accessed through FreeFormColl
            if ((agriCommodityRecord.CommodityLines != null) && (agriCommodityRecord.CommodityLines.Count > 0))
            {
                foreach (var returnFormItem in agriCommodityRecord.CommodityLines)
                {
                    var value = returnFormItem.Value;
                    var temp = value;
                    // The same '&' rule as the free-form lines: "&40" becomes "-40".
                    if (value.Length > 0 && value[0] == '&')
                    {
                        temp = string.Format("-{0}", value.Substring(1));
                    }

                    commodityTotalReturnLine.Commodity.Add(new TXmlCommodityType
                    {
                        CommodityCode = returnFormItem.linenum,
                        CommodityAmount = temp,
                    });
                }

                // Clearing consumes the commodity lines, so a repeat call adds only the total
                // again.
                agriCommodityRecord.CommodityLines.Clear();
            }
        }

        private static void ProcessLivestockProductiveCapacityData(string typeCode, string quantity, List<IXMLLivestockProductiveCapacityDataType> dataTypeList)
        {
            // An empty type code or quantity adds nothing. The fixed codes above are never empty,
            // so only the quantity decides for them.
            if (string.IsNullOrEmpty(typeCode) || string.IsNullOrEmpty(quantity))
            {
                return;
            }

            dataTypeList.Add(new TXmlLivestockProductiveCapacityDataType
            {
                LivestockTypeCode = typeCode,
                LivestockQuantity = quantity,
            });
        }

        #endregion
    }
}
