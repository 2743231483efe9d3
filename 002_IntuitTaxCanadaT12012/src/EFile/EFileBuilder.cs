using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.EFile.XML;
using Intuit.Tax.Canada.T12011.EFile.XML.T1;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL;
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12012.EFile
{
    /* ======================================================================================================================================
       EFILEBUILDER
       This is the main class responsible for generating the EFile XML.

        1) BuildXML() is the entry point into generating the XML to A) Parse the customer's return (stored in TGPClient) and populate new return recrods
            used by the engine that are suited for EFile.  B) Build the transaction and complete building of the XML.
        2) SetValue() provides an interface in which we can pass values (for example the return record) to populate the class in 1).
       The 2012 builder: 2011's (T12011.EFile.EFileBuilder) on 2012's client, return record and tax year, under the 2013 root and
       schema locations, every element in the 2013 namespaces; the residence and spouse data, the free-form lines and the selected financial statements are written by
       2011's builder.
       ===================================================================================================================================== */
    public class EFileBuilder : IEFileBuilder
    {
        private TT1ReturnRecord _returnRecord;
        private T1FilingType _filingType;


        /// <summary>
        /// This is the public interface to get the XML.
        /// </summary>
        public XElement BuildXML(TGPClient client)
        {
            XmlFilingInfo filingInfo = new XmlFilingInfo(); filingInfo.IsNetfile = false;
            return BuildXML(client, filingInfo);
        }

        public XElement BuildXML(TGPClient client, XmlFilingInfo filingInfo)
        {
            // A client that is not a T12012Client becomes null here.
            T12012Client rr = client as T12012Client;

            string schemaLocation;
            // Netfile uses the netfile schema and root element; every other filing type uses
            // efile.
            if (_filingType == T1FilingType.Netfile)
            {
                schemaLocation = "http://www.cra-arc.gc.ca/xmlns/netfile/2013/1-0-0 " + "netfile.xsd";
            }
            else
            {
                // local, remote and simulated
                schemaLocation = "http://www.cra-arc.gc.ca/xmlns/efile/2013/1-0-0 " + "efile.xsd";
            }

            XNamespace xmlns = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

            // Builds the inner XML in each case of the eFile schema.
            var builder = BuildXMLTransaction(rr, _returnRecord, _filingType);

            // Final efile output which includes both the user transmitter and server data.
            XElement element = new XElement(_filingType == T1FilingType.Netfile ? TXmlNode.net + "Netfile" : TXmlNode.efile + "Efile");
            element.Add(new XAttribute(xmlns + "schemaLocation", schemaLocation));

            element.Add( _filingType == T1FilingType.Netfile ? new XAttribute(XNamespace.Xmlns + "net", TXmlNode.net) : new XAttribute(XNamespace.Xmlns + "efile", TXmlNode.efile));
            
            element.Add(new XAttribute(XNamespace.Xmlns + "t1", TXmlNode.t1),
                        new XAttribute(XNamespace.Xmlns + "comm", TXmlNode.comm),
                        new XAttribute(XNamespace.Xmlns + "tp", TXmlNode.tp),
                        new XAttribute(XNamespace.Xmlns + "sfd", TXmlNode.sfd));

            // The ef prefix is declared only for local and simulated filings.
            if (_filingType == T1FilingType.Local || _filingType == T1FilingType.Simulated)
            {
                element.Add(new XAttribute(XNamespace.Xmlns + "ef", TXmlNode.ef));
            }
            element.Add(new XAttribute(XNamespace.Xmlns + "xsi", xmlns.NamespaceName));

            // The inner fragment is built only after all the namespace declarations are on the
            // root, so that child elements can use these prefixes.
            builder.BuildFragment(element, filingInfo);

            // 2011's XML types write their elements in the 2012 namespaces; this return's are the 2013 ones of its root.
            foreach (XElement node in element.Descendants())
                node.Name = XNamespace.Get(node.Name.NamespaceName.Replace("/2012/1-0-0", "/2013/1-0-0")) + node.Name.LocalName;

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
            // Unknown keys are ignored. For the filing type, the value must be a T1FilingType or
            // the cast throws.
            switch (key)
            {
                case EFileKey.T1ReturnRecord:
                    _returnRecord = value as TT1ReturnRecord;
                    break;
                case EFileKey.T1FilingType:
                    _filingType = (T1FilingType)value;
                    break;
            }
        }

        /// <summary>
        /// Builds the nodes of the transaction: for NETFILE the return alone, otherwise the EFILE envelope of the
        /// preparer's EFILE data and the return.
        /// </summary>
        private static IXMLNode BuildXMLTransaction(T12012Client client, TT1ReturnRecord returnRecord, T1FilingType filingType)
        {
            IXMLNode transaction;
            IXMLT1ReturnType t1ReturnNode;
            if (filingType == T1FilingType.Netfile)
            {
                TXmlT1NetfileType netfile = new TXmlT1NetfileType();
                t1ReturnNode = netfile.T1Return;
                transaction = netfile;
            }
            else
            {
                TXMLEfileType efile = new TXMLEfileType();
                TXmlT1EFileType taxReturn = new TXmlT1EFileType();
                efile.TaxReturns.Add(taxReturn);
                DoEFILEData(returnRecord, client.GPFormSet?.EFILEOptions, taxReturn);
                t1ReturnNode = taxReturn.T1Return;
                transaction = efile;
            }

            DoTaxReturnData(returnRecord, t1ReturnNode);
            DoTaxPayerBasicData(returnRecord, t1ReturnNode);
            T12011.EFile.EFileBuilder.DoTaxPayerResidenceData(returnRecord, t1ReturnNode);
            // Without a spouse (nine zeros) or with an invalid spouse SIN (none) the spouse data is left out.
            if (string.IsNullOrEmpty(returnRecord.SpousesSIN) || returnRecord.SpousesSIN == "000000000")
                t1ReturnNode.TaxpayerData.TaxpayerSpouseData = null;
            else
                T12011.EFile.EFileBuilder.DoTaxPayerSpouseData(returnRecord, t1ReturnNode);
            DoTaxPayerContactData(returnRecord, t1ReturnNode);
            DoRelatedProgramData(returnRecord, t1ReturnNode);
            DoDeceasedData(returnRecord, t1ReturnNode);
            DoBankruptcyData(returnRecord, t1ReturnNode);
            T12011.EFile.EFileBuilder.DoFreeFormData(returnRecord.FreeFormColl, t1ReturnNode.ReturnLine);
            T12011.EFile.EFileBuilder.DoSelectedFinancialStatements(returnRecord, t1ReturnNode);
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
            IXMLEFileDataType eFileData = taxReturnNode.EFileData;

            // Without options a fixed PIN, preparer number and control number are used in place of
            // real values.
            eFileData.PasswordID = efileOptions != null ? efileOptions.Option(OEFILEOptions.OEFILE_Opt_PIN).AsString : "1234567";

            // Document Control Number
            // The return record could potentially have 12 digits because of ATED, so to pull out the correct data send back just the first 11 (if 12, the 1st was already removed upstream).
            // Pull out the TaxPreparerReturnControlNumber [TaxYear + CCRA TaxPreparer# + TaxPreparerReturnControlNumber]
            eFileData.DocumentControlNumber.TaxPreparerEFileNumber = efileOptions != null ? efileOptions.Option(OEFILEOptions.OEFILE_Opt_TaxPreparerType).AsString : "A1234";
            // Characters 5 to 12 of the DCN are taken, so the DCN must be at least 13 characters
            // long or Substring throws.
            eFileData.DocumentControlNumber.TaxPreparerReturnControlNumber = returnRecord.DCN != null ? returnRecord.DCN.Substring(5, 8) : "12345678";

            // EZ-File -- Discounter Number
            if (returnRecord.DiscounterNumber != null && !returnRecord.DiscounterNumber.Equals("00000000", StringComparison.InvariantCulture))
            {
                eFileData.DiscounterRegistrationNumber = returnRecord.DiscounterNumber; // Allow2ContactCRA from Form.    
            }

            if (returnRecord.AllowTaxPreparerContact == 1)
            {
                // allow CRA to contact the tax preparer
                eFileData.TaxPreparerAuthorizationIndicator = 1;

                // Add in the expirationDate (0002-01-01 is the value is set to 0 aka night, otherwise set it to the user's choice)
                if ((decimal)returnRecord.TaxPreparerAuthorizationExpiryDate != decimal.Zero)
                {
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
            // The software ID is "0", then the developer code, then "E" for a batch return or "F"
            // otherwise.
            t1ReturnNode.SoftwareID = String.Format("0{0}{1}", EFileUtils.ProductDeveloperCode(isCCRAVolunteer), formType);
            t1ReturnNode.SoftwareRevisionDate = FormatCRADateTime(returnRecord.SoftwareReleaseDate);
        }
        #endregion

        #region Doing TaxPayer Basic Data
        /// <summary>
        /// Populates the taxpayer basic data.
        /// </summary>
        private static void DoTaxPayerBasicData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            IXMLIndividualBasicDataType taxpayerBasicData = t1ReturnNode.TaxpayerData.TaxpayerBasicData;

            taxpayerBasicData.TaxpayerSocialInsuranceNumber = returnRecord.SIN;
            // The tax year comes from the current-year constants, not from the return record.
            taxpayerBasicData.TaxYear = TaxYearConstants.CurrentYearTaxConstants.TaxYear.ToString();
            taxpayerBasicData.TaxpayerBirthDate = FormatCRADateTime(returnRecord.BirthDate);
            taxpayerBasicData.TaxpayerMaritalStatusCode = returnRecord.MaritalStatusAsChar.ToString();
            taxpayerBasicData.SelfEmployedSpouseDeadlineIndicator = returnRecord.FilingDeadlineSelfEmplSpouse == 1 ? 1 : 0;
        }
        #endregion

        #region Doing TaxPayer Contact Data

        /// <summary>
        /// Populates the taxpayer's contact data
        /// </summary>
        private static void DoTaxPayerContactData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            IXMLIndividualContactDataType taxpayerContactData = t1ReturnNode.TaxpayerData.TaxpayerContactData;

            var individualName = taxpayerContactData.TaxpayerName;
            individualName.GivenName.Value = returnRecord.FirstNameAndInitial;
            individualName.FamilyName.Value = returnRecord.LastName;
            taxpayerContactData.NameChangeIndicator = returnRecord.NameChanged.ToString();

            var mailingAddress = taxpayerContactData.TaxpayerMailingAddress;
            if (!string.IsNullOrEmpty(returnRecord.AddressCareOf))
            {
                mailingAddress.AddressCareOfLineText.Value = returnRecord.AddressCareOf;
            }

            var canadianMailingAddress = mailingAddress.CanadianMailingAddress;
            canadianMailingAddress.AddressStreetText.Value = returnRecord.PresentAddress;            
            canadianMailingAddress.AddressMunicipalityName.Value = returnRecord.City;
            
            canadianMailingAddress.AddressProvinceCode = returnRecord.ProvinceAsString;
            canadianMailingAddress.AddressPostalCode = returnRecord.PostalCode;

            // The home phone is omitted when either the area code or the number is the all-zero
            // placeholder.
            if (!"000".Equals(returnRecord.AreaCode) && !"0000000".Equals(returnRecord.PhoneNumber))
            {
                taxpayerContactData.TaxpayerHomeTelephoneNumber.TelephoneAreaCode = returnRecord.AreaCode;
                taxpayerContactData.TaxpayerHomeTelephoneNumber.TelephoneLocalNumber = returnRecord.PhoneNumber;
            }

            // The alternate address code is left-padded to two characters, so "1" becomes "01".
            taxpayerContactData.AlternateAddressAuthorizationCode = returnRecord.UseAlternateAddressAsString.PadLeft(2, '0');
            taxpayerContactData.CorrespondenceLanguageCode = returnRecord.LanguageAsChar.ToString();
        }
        #endregion

        #region Doing Related Program Data

        /// <summary>
        /// Populates the related program data, indicating the taxpayer's citizenship, EFILEElector, and GST Credit data.
        /// </summary>
        private static void DoRelatedProgramData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            IXMLRelatedProgramDataType relatedProgramData = t1ReturnNode.RelatedProgramData;
            relatedProgramData.CanadianCitizenshipIndicator = returnRecord.ElectionsCanadaCanadianCitizenIdentifierAsChar.ToString();
            // A registry value of 0 or less sends null, which leaves the element out; 1 becomes
            // "01".
            relatedProgramData.ElectionsCanadaAuthorizationIndicator = returnRecord.NationalElectorRegistry > 0 ? returnRecord.NationalElectorRegistry.ToString().PadLeft(2, '0') : null;
            relatedProgramData.GSTHSTCreditApplicationIndicator = returnRecord.ApplyingForGSTCreditAsChar.ToString();
        }
        #endregion

        #region Doing Deceased Data

        /// <summary>
        /// Populates the date of death if applicable for the taxpayer.
        /// </summary>
        private static void DoDeceasedData(TT1ReturnRecord returnRecord, IXMLT1ReturnType t1ReturnNode)
        {
            IXMLDeceasedDataType deceasedData = t1ReturnNode.DeceasedData;

            deceasedData.DeceasedIndicator = returnRecord.DeceasedDate;
            // The date of death is written only when the deceased flag is exactly 1.
            if (returnRecord.DeceasedDate == 1)
            {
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
            var bankruptcyData = t1ReturnNode.BankruptcyData;

            bankruptcyData.BankruptcyIndicator = returnRecord.PreBankruptAsChar.ToString();
            if (returnRecord.PreBankrupt > 0)
            {
                // This amount is rounded to a whole number using decimal midpoint rounding, which
                // is to even. The adjusted amount below is added only for Manitoba.
                bankruptcyData.PostBankruptcyNetIncomeAmount = Math.Round(returnRecord.PostBankruptNetIncome).ToString();
                // CRS 1.0.66 - Post Bankruptcy Adjusted Net Income
                if (returnRecord.TaxingProvinceAsString.Equals("MB"))
                {
                    bankruptcyData.PostBankruptcyAdjustedNetIncomeAmount = Math.Round(returnRecord.PostBankruptAdjustedNetIncome).ToString();
                }
            }
        }
        #endregion
    }
}
