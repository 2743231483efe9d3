/*
 * Builds and checks the e-filing output of a T1 client, and tells the host what the client
 * supports. The three public BuildRTURecord overloads all call one eleven-argument version. That
 * version builds the return record, then either formats a barcode string or has an e-file builder
 * produce XML, which is checked against XSD schemas embedded in the assembly. BuildSENDRecord
 * returns no record; it only checks fields and reports numeric codes through a capped error-array
 * helper. Other members pick tax constants before calculation, gate licensed actions, compare
 * preparer details with global options, report capability flags, and write carry-forward defaults
 * before the base class runs its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.EFile;
using Intuit.Tax.Canada.T12012.EFile.XML;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EDI;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.OnePay;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Manifest;
using ProFileTL.Module;
using ProFileTL.Services;
using ProFileTL.Variant;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges 
    {
        /// <summary>
        /// Preparer-info indexes that MatchingPreparerInfo starts from; it removes some entries
        /// before its loop and compares those fields separately.
        /// </summary>
        private int[] ValidPreparerInfoIndex = new int[] { 0, 1, 3, 5, 6, 7, 8, 9, 10, 11, 64, 15, 16, 20, 21, 23, 25, 26, 27, 28, 29, 30, 31, 32, 40, 41, 43, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56 };

        /// <param name="owner">      File that owns this client</param>
        public T12012Client(TGPFile owner, TClientInformation clientInformation)
        : base(owner, clientInformation)
        {
        }

        #region "Misc Accessors"

        /// <summary>
        /// Error counters exposed as plain read-write properties; nothing in this class sets or
        /// reads them.
        /// </summary>
        public int GPEFILEErrorCount { get; set; }
        public int GPSENDErrorCount { get; set; }
        // End:  #Region  "Misc Accessors"
        #endregion

        public override void PreCalculate()
        {
            // The base step runs first, so the constants chosen here are what TaxConstants holds
            // on return. A value of 1 in T1Info.B[33] selects next year's constants; any other
            // value, including 0, selects the current year's.
            base.PreCalculate();
            if (T1Info.B[33] == 1)
                TaxConstants = TaxYearConstants.NextYearTaxConstants;
            else
                TaxConstants = TaxYearConstants.CurrentYearTaxConstants;
        }

        /// <summary>
        /// Copies provincial amounts from Schedule 2, Schedule 11 and the 428 credits group into
        /// the condensed T1 schedule and form fields. T1CSchedules 112 to 120 and every T1CForms
        /// field are cleared first, so targets that are not assigned below (112, 113, 115, 116, and
        /// form slots such as 21, 24 or 25) come out empty or zero. The source indexes do not
        /// follow the target order; for example, form slot 19 takes 428 index 49.
        /// </summary>
        private static void CalcT1CondensedProvincial(T12012Client T1Client,
                                                      TSingleGroup aProvincialS2,
                                                      TSingleGroup aProvincialS11,
                                                      TSingleGroup a428NRTC)
        {
            // Clear Schedules 112 to 120
            T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118,
                                           119, 120);

            // Clear Forms and Line Fields  
            T1Client.T1CForms.Clear();


            // then assign the fields.
            T1Client.T1CSchedules[114] = aProvincialS2[0];
            T1Client.T1CSchedules[117] = aProvincialS2[1];
            T1Client.T1CSchedules[118] = aProvincialS2[2];
            T1Client.T1CSchedules[119] = aProvincialS2[3];
            T1Client.T1CSchedules[120] = aProvincialS2[7];

            // Schedule 11 values go to schedule slots 121 to 124 in the source order 1, 12, 3, 15.
            // These slots are outside the range cleared above, so they are overwritten, not
            // cleared.
            T1Client.T1CSchedules[121] = aProvincialS11[1];
            T1Client.T1CSchedules[122] = aProvincialS11[12];
            T1Client.T1CSchedules[123] = aProvincialS11[3];
            T1Client.T1CSchedules[124] = aProvincialS11[15];

            // Each form slot receives one 428 credits field. Slots 21, 24, 25, 31, 32, 49 and
            // slots 51 to 70 are not set here, so they stay as the Clear call left them.
            T1Client.T1CForms[12] = a428NRTC[1];
            T1Client.T1CForms[13] = a428NRTC[2];
            T1Client.T1CForms[14] = a428NRTC[5];
            T1Client.T1CForms[15] = a428NRTC[8];
            T1Client.T1CForms[16] = a428NRTC[11];
            T1Client.T1CForms[17] = a428NRTC[14];
            T1Client.T1CForms[18] = a428NRTC[15];
            T1Client.T1CForms[19] = a428NRTC[49];
            T1Client.T1CForms[20] = a428NRTC[16];
            T1Client.T1CForms[22] = a428NRTC[17];
            T1Client.T1CForms[23] = a428NRTC[62];
            T1Client.T1CForms[26] = a428NRTC[18];
            T1Client.T1CForms[27] = a428NRTC[28];
            T1Client.T1CForms[28] = a428NRTC[50];
            T1Client.T1CForms[29] = a428NRTC[51];
            T1Client.T1CForms[30] = a428NRTC[19];
            T1Client.T1CForms[33] = a428NRTC[20];
            T1Client.T1CForms[34] = a428NRTC[56];
            T1Client.T1CForms[35] = a428NRTC[21];
            T1Client.T1CForms[36] = a428NRTC[22];
            T1Client.T1CForms[37] = a428NRTC[29];
            T1Client.T1CForms[38] = a428NRTC[27];
            T1Client.T1CForms[39] = a428NRTC[23];
            T1Client.T1CForms[40] = a428NRTC[24];
            T1Client.T1CForms[41] = a428NRTC[25];

            T1Client.T1CForms[42] = a428NRTC[26];
            T1Client.T1CForms[43] = a428NRTC[30];
            T1Client.T1CForms[44] = a428NRTC[33];
            T1Client.T1CForms[45] = a428NRTC[34];
            T1Client.T1CForms[46] = a428NRTC[9];
            T1Client.T1CForms[47] = a428NRTC[35];
            T1Client.T1CForms[48] = a428NRTC[37];
            T1Client.T1CForms[50] = a428NRTC[46];
            T1Client.T1CForms[71] = a428NRTC[47];
        }

        /// <summary>
        /// Maps a check-box state to its condensed T1 text: false gives "0", true gives "x".
        /// </summary>
        public static string PlaceXT1C(bool value)
        {

            if (false == value)
            {
                return "0";
            }
            return "x";
        }

        /// <summary>
        /// Returns true when this client's preparer fields (T1Info.S from index 50 onward) agree
        /// with the global preparer options. It also returns true when there are no global options.
        /// The loop stops at the first mismatch, and each later block runs only while everything
        /// still agrees.
        /// </summary>
        public virtual bool MatchingPreparerInfo()
        {
            bool Missing = true;

            if (null != GPFormSet.GlobalOptions)
            {
                string PrepPOBox = string.Empty;
                string PrepRoute = string.Empty;
                string FaxCNTRY = string.Empty;
                string FaxPfx = string.Empty;
                // The list is rebuilt on each call from the field, so these removals never change
                // ValidPreparerInfoIndex. Indexes 5, 25 and 45 are PO-box fields that are compared
                // further down together with their derived routes; 15, 16 and 64 are taken out of
                // the plain comparison.
                ArrayList Fields = new ArrayList(ValidPreparerInfoIndex);
                Fields.Remove(15);
                Fields.Remove(16);
                Fields.Remove(64);
                Fields.Remove(105);
                Fields.Remove(5);
                Fields.Remove(25);
                Fields.Remove(45);

                // Only indexes from 0 to 53 that are still in the list are compared, each as
                // T1Info.S[50 + i] against PreparerInfo(i). For example, i = 3 compares S[53] with
                // option 3.
                for (int i = 0; Missing && i <= 53; i++)
                {
                    if (Fields.Contains(i))
                    {
                        // A pair where both sides are null or empty is skipped and counts as a
                        // match. Otherwise the two strings must be exactly equal.
                        if (!string.IsNullOrEmpty(T1Info.S[50 + i]) || !string.IsNullOrEmpty(GPFormSet.GlobalOptions.PreparerInfo(i)))
                        {
                            Missing = T1Info.S[50 + i] == GPFormSet.GlobalOptions.PreparerInfo(i);
                        }
                    }
                }

                // The first PO box (option 5) is compared with S[55], which is 50 + 5. Its derived
                // route is compared with S[104], fax country (option 64) with S[107], and fax
                // prefix (option 105) with S[108].
                if (Missing)
                {
                    PrepPOBox = GPFormSet.GlobalOptions.PreparerInfo(5);
                    // The PO box is passed by ref, so the route helper can change PrepPOBox before
                    // it is compared. The route and the PO-box string therefore come from the same
                    // call.
                    PrepRoute = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref PrepPOBox));
                    FaxCNTRY = GPFormSet.GlobalOptions.PreparerInfo(64);
                    FaxPfx = GPFormSet.GlobalOptions.PreparerInfo(105);
                    // Each pair matches when both values are empty or both are equal. Once Missing
                    // is false, the && makes every later line keep it false.
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[55]) && string.IsNullOrEmpty(PrepPOBox)) || T1Info.S[55] == PrepPOBox);
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[104]) && string.IsNullOrEmpty(PrepRoute)) || T1Info.S[104] == PrepRoute);
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[107]) && string.IsNullOrEmpty(FaxCNTRY)) || T1Info.S[107] == FaxCNTRY);
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[108]) && string.IsNullOrEmpty(FaxPfx)) || T1Info.S[108] == FaxPfx);
                }
                // Same PO-box and route check for option 25, compared with S[75] (50 + 25) and
                // with route slot S[105].
                if (Missing)
                {
                    PrepPOBox = GPFormSet.GlobalOptions.PreparerInfo(25);
                    PrepRoute = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref PrepPOBox));
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[75]) && string.IsNullOrEmpty(PrepPOBox)) || T1Info.S[75] == PrepPOBox);
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[105]) && string.IsNullOrEmpty(PrepRoute)) || T1Info.S[105] == PrepRoute);
                }

                // Same check for option 45, compared with S[95] (50 + 45) and with route slot
                // S[106].
                if (Missing)
                {
                    PrepPOBox = GPFormSet.GlobalOptions.PreparerInfo(45);
                    PrepRoute = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref PrepPOBox));
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[95]) && string.IsNullOrEmpty(PrepPOBox)) || T1Info.S[95] == PrepPOBox);
                    Missing = Missing && ((string.IsNullOrEmpty(T1Info.S[106]) && string.IsNullOrEmpty(PrepRoute)) || T1Info.S[106] == PrepRoute);
                }
            }
            // Despite its name, Missing is true here only when every compared field agreed.
            return Missing;
        }

        /// <summary>
        /// Adds a SEND error code through the shared helper, passing StructUtil.MaxSENDErrors as
        /// the limit for the array.
        /// </summary>
        private void BuildSENDRecord_AddError(ref int[] SENDErrors, int errorCode)
        {
            StructUtil.AddErrorToErrorArray(ref SENDErrors, errorCode,
                StructUtil.MaxSENDErrors);
        }

        /// <summary>
        /// E-file readiness and online access need a licence that is valid and not a trial. Every
        /// other action is decided by the base class.
        /// </summary>
        public override bool AllowAction(AllowClientAction Action)
        {
            bool retVal;

            if (AllowClientAction.EFileReady.Equals(Action) || AllowClientAction.OnlineAccess.Equals(Action))
            {
                retVal = false == ClientLicense.IsTrial && ClientLicense.IsValid;
                // If the check fails and services are available, the licence wizard is shown and
                // the licence is checked again. A licence entered in the wizard therefore takes
                // effect in this same call.
                if (!retVal && null != GPFormSet.GPServices)
                {
                    // GP will return "true" when it starts and wants the user to continue, but it could be a trial license...  This is handled here.
                    GPFormSet.GPServices.RunLicenseWizard(this, LicenseWizardOptions.OnlineAccess);
                    retVal = false == ClientLicense.IsTrial && ClientLicense.IsValid;
                }
            }
            else
            {
                // Actions other than EFileReady and OnlineAccess keep the base class's behaviour
                // unchanged.
                retVal = base.AllowAction(Action);
            }

            return retVal;
        }

        /// <summary>
        /// Paper XML build with no barcode, SFD or batch output. The error text and the XML
        /// document are produced but thrown away; only the record is returned.
        /// </summary>
        public override object BuildRTURecord(ref int[] AEFILEErrors, bool AssignDCN)
        {
            string errorString = "";
            string NetfileBuildString = "";
            XDocument xmlDocument;
            return BuildRTURecord(ref AEFILEErrors, ref errorString, ref NetfileBuildString, out xmlDocument, AssignDCN, false, false, false, T1FilingType.Paper, null, null);
        }

        /// <summary>
        /// Same as the paper build above, but the generated XML string is handed back through
        /// buildString.
        /// </summary>
        public override object BuildRTURecord(ref int[] AEFILEErrors, bool AssignDCN, ref string buildString)
        {
            string errorString = "";
            XDocument xmlDocument;

            return BuildRTURecord(ref AEFILEErrors, ref errorString, ref buildString, out xmlDocument, AssignDCN, false, false, false, T1FilingType.Paper, null, null);
        }

        /// <summary>
        /// The filing type follows isBatch only: true gives Batch, false gives Paper. NetFile can
        /// only be requested through the eleven-argument overload.
        /// </summary>
        public override object BuildRTURecord(ref int[] AEFILEErrors, bool AssignDCN, ref string buildString, bool isBarCode, bool isSFD, bool isBatch, string softwareCode, DateTime? releaseDate)
        {
            string errorString = "";
            XDocument xmlDocument;
            // For example, isBatch = true with isBarCode = false produces batch XML, encoded as
            // iso-8859-1 further down.
            T1FilingType filingType = isBatch ? T1FilingType.Batch : T1FilingType.Paper;

            return BuildRTURecord(ref AEFILEErrors, ref errorString, ref buildString, out xmlDocument, AssignDCN, isBarCode, isSFD, isBatch, filingType, softwareCode, releaseDate);
        }

        /// <summary>
        /// Builds the return record and one output form of it. A barcode or SFD barcode string is
        /// produced when asked for; otherwise the XML is built, placed in buildString, and
        /// validated. A validation failure appends code 999173 to AEFILEErrors and puts the schema
        /// messages in errorString.
        /// </summary>
        public object BuildRTURecord(ref int[] AEFILEErrors, ref string errorString, ref string buildString, out XDocument xmlDocument, bool AssignDCN,
                                     bool isBarCode, bool isSFD, bool isBatch, T1FilingType filingType, string softwareCode, DateTime? releaseDate)
        {

            bool isNetfile = filingType == T1FilingType.NetFile;

            // The record is built before any output step runs, and it is returned whichever output
            // path is taken.
            TT1ReturnRecord retVal = T1BuildRTU(this, ref AEFILEErrors, AssignDCN, softwareCode, releaseDate, null, isBarCode, isSFD, isBatch, isNetfile);

            // Both outputs are reset first. In the barcode paths, xmlDocument stays an empty
            // document, and buildString stays empty when T1Calc.B[9] is 1.
            buildString = string.Empty;
            xmlDocument = new XDocument();

            // Barcode takes priority over SFD. If both flags are set, only the plain barcode path
            // runs.
            if (isBarCode)
            {
                // When T1Calc.B[9] is 1, no barcode text is produced and buildString stays empty.
                if (T1Calc.B[9] != 1)
                {
                    buildString = FormatEDIForBarcode(this, retVal);
                }
            }
            else if (isSFD)
            {
                if (T1Calc.B[9] != 1)
                {
                    buildString = FormatEDIForSFDBarcode(this, retVal);

                }
            }
            else
            {

                // Passes false, so this is the standard T1 builder, not the TP1 one. The builder
                // receives the record and the filing type before BuildXML runs.
                IEFileBuilder efileBuilder = GetEFileBuilder(false);

                efileBuilder.SetValue(EFileKey.EFileData, retVal);
                efileBuilder.SetValue(EFileKey.FilingType, filingType);
                // The NetFile flag and the software code are passed to the builder in the filing
                // info.
                XmlFilingInfo xmlFilingInfo = new XmlFilingInfo { IsNetfile = (filingType == T1FilingType.NetFile), SoftwareID = softwareCode };
                XElement rootNode = efileBuilder.BuildXML(this, xmlFilingInfo);

                // Paper filings are declared as UTF-8; batch and NetFile filings are declared as
                // iso-8859-1.
                string xmlEncoding = filingType == T1FilingType.Paper ? "UTF-8" : "iso-8859-1";
                xmlDocument = new XDocument(new XDeclaration("1.0", xmlEncoding, "yes"), rootNode);

                // XDocument.ToString leaves out the XML declaration, so the declaration is
                // prepended by hand and the body is written without indentation.
                buildString = xmlDocument.Declaration + xmlDocument.ToString(SaveOptions.DisableFormatting);

                // validate the output
                string validationErrors = ValidateT1XML(buildString);
                // An empty result from the validator means the XML passed. T1EFILE.B[50] then
                // records 0 for pass and 1 for fail.
                if (string.IsNullOrEmpty(validationErrors))
                {
                    T1EFILE.B[50] = 0;
                }
                else
                {
                    // The error array is copied into a list so that code 999173 can be appended,
                    // then turned back into an array, growing it by one. A validator exception
                    // also lands here, because ValidateT1XML returns its exception text as a
                    // non-empty string.
                    T1EFILE.B[50] = 1;
                    List<int> errorList = new List<int>(AEFILEErrors);
                    errorList.Add(999173);
                    AEFILEErrors = errorList.ToArray();
                    errorString = validationErrors;
                }

            }
            return retVal;
        }

        /// <summary>
        /// Loads the T1 XSD set from resources embedded in this assembly. Each XML namespace maps
        /// to one schema file.
        /// </summary>
        public static XmlSchemaSet GetT1Schema()
        {
            Dictionary<XNamespace, string> schemaFiles = new Dictionary<XNamespace, string>();
            schemaFiles.Add(TXmlNode.efile, @"efile.xsd");
            schemaFiles.Add(TXmlNode.ef, @"efilecommon.xsd");
            schemaFiles.Add(TXmlNode.comm, @"electronicfilingcommon.xsd");
            schemaFiles.Add(TXmlNode.ack, @"eolpacknowledgement.xsd");
            schemaFiles.Add(TXmlNode.net, @"netfile.xsd");
            schemaFiles.Add(TXmlNode.sfd, @"sfd.xsd");
            schemaFiles.Add(TXmlNode.sdt, @"standarddatatypes.xsd");
            schemaFiles.Add(TXmlNode.t1, @"t1return.xsd");
            schemaFiles.Add(TXmlNode.tp, @"taxpayer.xsd");
            schemaFiles.Add(TXmlNode.xml, @"xml.xsd");


            // A new schema set is loaded from the resources on each call; nothing is cached
            // between validations.
            Assembly assembly = Assembly.GetExecutingAssembly();
            XmlSchemaSet returnValue = new XmlSchemaSet();
            foreach (KeyValuePair<XNamespace, string> item in schemaFiles)
            {
                // If a resource name does not exist, the stream is null and XmlReader.Create
                // throws. ValidateT1XML catches that and reports it as a validation failure.
                Stream resource = assembly.GetManifestResourceStream(@"Intuit.Tax.Canada.T12012.EFile.Schemas." + item.Value);
                returnValue.Add(item.Key.NamespaceName, XmlReader.Create(resource));
            }

            return returnValue;
        }
        /// <summary>
        /// Parses the XML while validating it against the given schemas. Returns every error and
        /// warning message, each followed by CRLF, or an empty string when there are none. Badly
        /// formed XML throws from Load instead; the callers catch that.
        /// </summary>
        private static string ValidateXMLWithSchema(string xml, XmlSchemaSet schema)
        {
            XmlTextReader tr = new XmlTextReader(new StringReader(xml));
            // With no resolver, the reader does not fetch any external resource named in the
            // document.
            tr.XmlResolver = null;
            StringBuilder errors = new StringBuilder();

            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();

            xmlReaderSettings.Schemas = schema;
            // Inline schemas are applied, and warnings are reported alongside errors, so a warning
            // alone makes the result non-empty.
            xmlReaderSettings.ValidationFlags = XmlSchemaValidationFlags.ProcessInlineSchema | XmlSchemaValidationFlags.ReportValidationWarnings;
            xmlReaderSettings.ValidationType = ValidationType.Schema;
            // The handler collects messages instead of throwing, so one parse reports every schema
            // problem rather than stopping at the first.
            xmlReaderSettings.ValidationEventHandler += (s, e) =>
            {
                errors.Append(e.Message).Append("\r\n");
            };

            // Wrapping the text reader in the validating reader means the Load call below
            // validates while it parses.
            XmlReader xmlReader = XmlReader.Create(tr, xmlReaderSettings);

            // Parse the file. 
            XDocument.Load(xmlReader);

            return errors.ToString();
        }
        /// <summary>
        /// Validates T1 XML and returns the messages; an empty string means valid. Any exception,
        /// such as a missing schema resource or badly formed XML, is logged and returned as text
        /// instead of being rethrown, so callers see a non-empty result.
        /// </summary>
        public override string ValidateT1XML(string xml)
        {
            try
            {
                XmlSchemaSet schemaset = GetT1Schema();
                return ValidateXMLWithSchema(xml, schemaset);
            }
            catch (Exception ex)
            {
                // The logged text and the returned text are the same: the stack trace plus a note
                // that validation did not run.
                LogUtils.WriteLog("Unexpected error: " + ex.StackTrace + " Validation didn't take place.");
                return "Unexpected error: " + ex.StackTrace + " Validation didn't take place.";
            }
        }
        /// <summary>
        /// Validates TP1 XML against two embedded schemas, transmission and data types, added under
        /// one target namespace. Errors are handled as in ValidateT1XML.
        /// </summary>
        public override string ValidateTP1XML(string xml)
        {
            try
            {

                Assembly assembly = Assembly.GetExecutingAssembly();
                XmlSchemaSet schemaSet = new XmlSchemaSet();

                // The same resource variable is reused for the second schema after the first has
                // been added.
                Stream resource = assembly.GetManifestResourceStream(@"Intuit.Tax.Canada.T12012.EFile.Schemas.TedSchemaTransmission_2012.xsd");
                schemaSet.Add("http://www.revenuquebec.ca/T3", XmlReader.Create(resource));
                resource = assembly.GetManifestResourceStream(@"Intuit.Tax.Canada.T12012.EFile.Schemas.TedTypesDonnees_2012.xsd");
                schemaSet.Add("http://www.revenuquebec.ca/T3", XmlReader.Create(resource));

                return ValidateXMLWithSchema(xml, schemaSet);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLog("Unexpected error: " + ex.StackTrace + " Validation didn't take place.");
                return "Unexpected error: " + ex.StackTrace + " Validation didn't take place.";
            }

        }

        /// <summary>
        /// A new builder is created on each call: the TP1 builder when isTP1 is true, the standard
        /// T1 builder otherwise.
        /// </summary>
        public override IEFileBuilder GetEFileBuilder(bool isTP1)
        {
            if (isTP1)
            {
                return new TP1EFileBuilder();
            }
            return new EFileBuilder();
        }

        /// <summary>
        /// Validates the SIN, tax owing and names; no record is returned.
        /// </summary>
        /// <param name="SENDErrors">Receives the validation errors</param>
        /// <returns>null</returns>
        public override object BuildSENDRecord(ref int[] SENDErrors,
                                               bool Special,
                                               bool AssignDCN)
        {
            // Individual, only validate primary SIN and Name.

            // Validate the SIN
            Array.Resize(ref SENDErrors, 0);
            // The error array was emptied just above, so only codes from this call are reported.
            // Spaces are removed from the SIN before it is tested: empty gives code 11, an invalid
            // number gives code 9.
            string thisString = StrUtil.StripSpaces(T1.S[10]);
            if (string.IsNullOrEmpty(thisString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 11);
            }
            else if (!Validate.ValidSIN(thisString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 9);
            }

            // Tax Owing
            if (T1[5] == decimal.Zero)
            {
                // A zero amount in T1 field 5 adds code 41.
                BuildSENDRecord_AddError(ref SENDErrors, 41);
            }

            // First Name.
            thisString = T1.S[1];
            // First name: empty gives 42, invalid gives 44. The surname below uses the same two
            // codes, so the codes alone do not show which name failed.
            if (string.IsNullOrEmpty(thisString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 42);
            }
            else if (!Validate.ValidName(thisString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 44);
            }
            // Surname
            thisString = T1.S[2];
            if (string.IsNullOrEmpty(thisString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 42);
            }
            else if (!Validate.ValidName(thisString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 44);
            }
            // The method always returns null; callers get their result only through SENDErrors.
            return null;

        }

        /// <summary>
        /// With a TP1 licence, the TP1 EDI audit fills a new error list. Without one, the list is
        /// cleared and returned empty.
        /// </summary>
        public override TEDIErrors CalcedEDIErrors()
        {
            TEDIErrors retVal = new TEDIErrors();

            if (TP1License)
            {
                CalcTP1EDIAudit(this, retVal);
            }
            else
            {
                retVal.Clear();
            }

            return retVal;
        }

        public override long CalculateOnePayChallenge(IGPVariantArray Fields)
        {
            // The challenge is computed only from the fields at indexes 0 and 3 of the given
            // array.
            return OnePayLicense.CalcOnePayChallenge(Fields, new int[] { 0, 3 });
        }


        public override CanQueryFlags1 CanQuery1
        {
            get
            {
                // Adds negative-amount and spouse support on top of the base flags, then chooses
                // the spouse mode.
                CanQueryFlags1 retVal = base.CanQuery1;

                retVal |= CanQueryFlags1.SupportsNegativeAmounts;
                retVal |= CanQueryFlags1.UsesSpouse;
                retVal |= CanQueryFlags1.AllowNoSpouseSelection;

                // When T1.B[3] is 1, 2 or 3, a linked spouse makes the spouse required and no
                // spouse makes it optional. For any other value, only a linked spouse adds
                // SpouseSpecifyNeeded; with no spouse, neither flag is added.
                if (SetUtil.IsIn<byte>(this.T1.B[3], 1, 2, 3))
                {
                    if (Spouse != null)
                    {
                        retVal |= CanQueryFlags1.SpouseSpecifyNeeded;
                    }
                    else
                    {
                        retVal |= CanQueryFlags1.SpouseOptional;
                    }
                }
                else if (Spouse != null)
                {
                    retVal |= CanQueryFlags1.SpouseSpecifyNeeded;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Specifies what the tax solution does or does not support. 
        /// </summary>
        /// <value>
        /// The support level.
        /// </value>
        public override CanQueryFlags2 CanQuery2
        {
            get
            {
                // Residency-date and bilingual-form support are always added to the base flags.
                CanQueryFlags2 retVal = base.CanQuery2;

                retVal |= CanQueryFlags2.TaxpayerChangeResidencyDateCompleteSupported;  //Toff_TaxpayerChangeResidencyDateComplete
                retVal |= CanQueryFlags2.BilingualFormOptionCapable;  //FRSP

                // Spouse signature dates are editable only for the same T1.B[3] values, 1 to 3,
                // that CanQuery1 treats as having a spouse.
                if (SetUtil.IsIn<byte>(this.T1.B[3], 1, 2, 3))
                {
                    retVal |= CanQueryFlags2.SpouseSignatureDateEditing;
                }
                // Filing-type and NET10 support need both a T1.B[6] value of 6 and a TP1 licence.
                if (T1.B[6] == 6 && TP1License)
                {
                    retVal |= CanQueryFlags2.SupportsFilingType;
                    retVal |= CanQueryFlags2.SupportsNET10;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Specifies what the tax solution does or does not support. 
        /// </summary>
        /// <value>
        /// The support level.
        /// </value>
        public override CanQueryFlags3 CanQuery3
        {
            get
            {
                // Minimum and maximum wage support are always added; the other flags depend on the
                // licence and on client data.
                CanQueryFlags3 retVal = base.CanQuery3;
                retVal |= CanQueryFlags3.SupportsMinimumWages;
                retVal |= CanQueryFlags3.SupportsMaximumWages;

                // Header editing, discounted returns and Schedule L are offered only with a
                // Premier licence.
                if (ClientLicense.IsPremier)
                {
                    retVal |= CanQueryFlags3.HdrEditing;
                    retVal |= CanQueryFlags3.SupportsDiscounted;
                    retVal |= CanQueryFlags3.SupportsScheduleL;
                }

                // Either a client ID or a previous-year file name is enough to allow picking last
                // year's file.
                if (!string.IsNullOrEmpty(ClientID) || !string.IsNullOrEmpty(PreviousYearFileName))
                {
                    retVal |= CanQueryFlags3.SupportsSpecifyLastYearFile;
                }
                // Automatic output generation uses the same test as TP1 filing support in
                // CanQuery2: T1.B[6] equal to 6 and a TP1 licence.
                if (T1.B[6] == 6 && TP1License)
                {
                    retVal |= CanQueryFlags3.SupportsAutomaticOutputGeneration;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Writes carry-forward defaults from the general options into the T1013, MR69, RC59 and
        /// T1Info groups. The base implementation runs afterwards, also when there is no form set,
        /// in which case none of these defaults are written.
        /// </summary>
        public override void CarryForwardDefaults(IGPClient ACFClient)
        {

            if (null != GPFormSet)
            {
                //Updting CF
                if (GPFormSet.Get_GeneralOptionCheckBox(T12012Module.DefaultCarryForwardT1013Key))
                {
                    // The T1013 default is turned on, and the saved radio and check-box options
                    // decide how it is filled in. Convert.ToByte turns the level-2 check box into
                    // 1 or 0.
                    T1013.B[0] = 1;
                    int authorizeType = GPFormSet.Get_GeneralOptionRadio(T12012Module.T1013AuthorizationTypeCFWDKey);
                    int representativeType = GPFormSet.Get_GeneralOptionRadio(T12012Module.T1013RepresentativeCFWDKey);
                    int level2Authorization = Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.T1013Level2AuthorizationCFWDKey));

                    // Online authorization stores the representative radio index plus one in
                    // B[12]; for example, radio 0 becomes 1. The access level goes in S[14] as "2"
                    // or "1".
                    if (authorizeType == 0 /* T1013 online authorization */)
                    {
                        T1013.B[12] = Convert.ToByte(representativeType + 1);
                        if (level2Authorization == 1)
                        {
                            T1013.S[14] = "2"; // T1013 Level 2 Access authorized                                  
                        }
                        else
                        {
                            T1013.S[14] = "1"; // T1013 Level 1 Access authorized                                  
                        }
                    }
                    else
                    {
                        // Other authorization types mark an individual or group representative as
                        // exclusive (1); any other type gets 2. The access level goes in S[26]
                        // instead of S[14].
                        if (representativeType == T12012Module.Individual /*T1013 Individual*/ || representativeType == T12012Module.Group/* T1013 Group*/)
                        {
                            T1013.B[13] = 1; // Filer is Exclusive Representative                                 
                        }
                        else
                        {
                            T1013.B[13] = 2;
                        }
                        T1013.B[1] = 1;
                        if (level2Authorization == 1)
                        {
                            T1013.S[26] = "2"; // T1013 Level 2 Access authorized                                  
                        }
                        else
                        {
                            T1013.S[26] = "1"; // T1013 Level 1 Access authorized                                  
                        }
                    }
                }
                else
                {
                    // When the T1013 carry-forward option is off, only B[9] is set, and no
                    // authorization fields are written.
                    T1013.B[9] = 1;
                }

                // The MR69 radio index chooses the defaults for fields 0, 13 and 16. Any value
                // other than 0, 1 or 2 leaves MR69 untouched.
                switch (GPFormSet.Get_GeneralOptionRadio(
                    T12012Module.MR69KeyDefaultCarryForward))
                {
                    // Fields 0, 13 and 16 get FieldFlags.Overridden ORed in, with an all-bits AND
                    // mask, and are then set to 1.
                    case 0:
                        MR69.AndOrBFList(new int[] { 0, 13, 16 },
                            ~FieldFlags.None, FieldFlags.Overridden);
                        MR69.B[16] = 1;
                        MR69.B[13] = 1;
                        MR69.B[0] = 1;
                        break;

                    // Same as case 0, except that field 16 is set to 2 instead of 1.
                    case 1:
                        MR69.AndOrBFList(new int[] { 0, 13, 16 },
                            ~FieldFlags.None, FieldFlags.Overridden);
                        MR69.B[16] = 2;
                        MR69.B[13] = 1;
                        MR69.B[0] = 1;
                        break;

                    // Fields 13 and 16 are zeroed and field 0 is set to 1. The values are written
                    // first, then the mask removes the Estimated and Overridden flags from all
                    // three fields.
                    case 2:
                        MR69.B[16] = 0;
                        MR69.B[13] = 0;
                        MR69.B[0] = 1;
                        MR69.AndOrBFList(new int[] { 0, 13, 16 },
                            ~(FieldFlags.Estimated | FieldFlags.Overridden), FieldFlags.None);
                        break;
                }

                // The two RC59 check boxes are copied directly as 1 or 0 into fields 70 and 71.
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59OnLineAuthorizationCFWDKey)) == 1)
                {
                    RC59.B[70] = 1;
                }
                else
                {
                    RC59.B[70] = 0;
                }

                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59DefaultAccountCFWDKey)) == 1)
                {
                    RC59.B[71] = 1;
                }
                else
                {
                    RC59.B[71] = 0;
                }


                //Level 2 Authorization
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59Level2AuthorizationCFWDKey)) == 1)
                {
                    // Level 2 gives 2. The default-account option without level 2 gives 1. With
                    // neither option, RC59.B[72] keeps its existing value.
                    RC59.B[72] = 2;
                }
                else if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59DefaultAccountCFWDKey)) == 1
                    && Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59Level2AuthorizationCFWDKey)) == 0)
                {
                    RC59.B[72] = 1;
                }

                // The discounted option can only set T1Info.B[2] to 1; this method never clears
                // it.
                if (GPFormSet.Get_GeneralOptionCheckBox(T12012Module.DefaultDiscountedKey))
                {
                    T1Info.B[2] = 1;
                }
            }
			
            // call the base implementation
            base.CarryForwardDefaults(ACFClient);

        }
    }
}
