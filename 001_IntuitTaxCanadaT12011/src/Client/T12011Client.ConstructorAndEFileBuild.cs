/*
 * Sets up one T1 return client and produces its electronic filing output. It picks the year's tax
 * constants before calculation, allows e-file and recalculation only under a valid non-trial
 * license, and turns the built return record into an XML, barcode or SFD string.
 * MatchingPreparerInfo compares the preparer fields stored on the return with the module's global
 * preparer options. Schema sets loaded from embedded resources feed ValidateXMLWithSchema, which
 * collects validation messages instead of stopping at the first one. The query-flag properties,
 * carry-forward defaults and condensed provincial copy all read and write the client's form groups
 * directly by field index.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine.EDI;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.OnePay;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.Xml.Schema;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Manifest;
using ProFileTL.Module;
using ProFileTL.Services;
using ProFileTL.Variant;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Adds no state of its own; the owning file and client information go straight to the base
        /// client.
        /// </summary>
        public T12011Client(TGPFile owner, Engine.Client.TClientInformation clientInformation) : base(owner, clientInformation)
        { }

        /// <summary>
        /// Both error counters start at zero and are only changed through their setters.
        /// </summary>
        public int GPEFILEErrorCount { get; set; } = 0;
        public int GPSENDErrorCount { get; set; } = 0;

        /// <summary>
        /// The base pre-calculation runs first, so the constants chosen here are the ones in place
        /// when the calculation itself runs.
        /// </summary>
        public override void PreCalculate()
        {
            base.PreCalculate();

            // Only the exact value 1 in this flag selects next year's constants. Any other byte,
            // including 0, falls through to the current year's constants.
            if (T1Info.B[33 /*INAReturnUsedInd*/] == 1)
            {
                TaxConstants = TaxYearConstants.NextYearTaxConstants;
                return;
            }

            TaxConstants = TaxYearConstants.CurrentYearTaxConstants;
        }
        /// <summary>
        /// Each entry N is a preparer option index, checked against T1Info.S[50 + N]. For example,
        /// entry 3 pairs PreparerInfo(3) with S[53]. MatchingPreparerInfo removes several entries
        /// before its loop and checks some of those separately.
        /// </summary>
        private int[] ValidPreparerInfoIndex = new int[] {0,
            1, 3,
            5, 6, 7,
            8, 9, 10,
            11, 64, 15,
            16, 20, 21,
            23, 25, 26,
            27, 28, 29,
            30, 31, 32,
            40, 41, 43,
            45, 46, 47,
            48, 49, 50,
            51, 52, 53,
            54, 55, 56 };
        /// <summary>
        /// Returns true when the module has no global options. Otherwise it returns true only if
        /// every checked preparer field on the return matches the global option, treating null and
        /// empty as equal. Checking stops at the first mismatch.
        /// </summary>
        public virtual bool MatchingPreparerInfo()
        {
            IGPModule gpmodule = (IGPModule)GPFormSet;
            bool bRet = true;
            if (gpmodule.GlobalOptions != null)
            {
                string Address1_Office = string.Empty;
                string Route_Office = string.Empty;
                string Email_Office = string.Empty;
                string NR4RRRoute_Office = string.Empty;

                // The ArrayList is built as a copy of the shared field array. The removals below
                // therefore apply to this call only and leave ValidPreparerInfoIndex intact.
                ArrayList ValidIndex = new ArrayList(ValidPreparerInfoIndex);
                ValidIndex.Remove(15);
                ValidIndex.Remove(16);
                ValidIndex.Remove(64);
                ValidIndex.Remove(105);
                // The address entries 5, 25 and 45 and the email entry 64 are taken out of the
                // plain comparison. They are checked in the blocks below against different return
                // slots, with the rural route split out.
                ValidIndex.Remove(5);
                ValidIndex.Remove(25);
                ValidIndex.Remove(45);

                // bRet is part of the loop condition, so the loop ends right after the first
                // mismatching field. A pair is compared only when at least one side is non-empty.
                // A null/empty pair counts as a match, while "" against "A" sets bRet to false.
                for (int index = 0; bRet && index <= 53; index++)
                {
                    if (ValidIndex.Contains(index))
                    {
                        // The IsNullOrEmpty guard keeps a null value on one side and an empty
                        // string on the other from counting as a mismatch, which plain == would
                        // report.
                        if (!string.IsNullOrEmpty(T1Info.S[50 + index]) || !string.IsNullOrEmpty(gpmodule.GlobalOptions.PreparerInfo(index)))
                        {
                            bRet = T1Info.S[50 + index] == gpmodule.GlobalOptions.PreparerInfo(index);
                        }
                    }
                }
                
                // Break out each of the fields with special attention.
                if (bRet)
                {
                    // Check the Preparer T1 contact information
                    Address1_Office = gpmodule.GlobalOptions.PreparerInfo(5);
                    // The office address is passed by ref, so whatever the route extraction leaves
                    // in Address1_Office is what gets compared against S[55]. The route value
                    // derived from it is compared against S[104].
                    Route_Office = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref Address1_Office));
                    Email_Office = gpmodule.GlobalOptions.PreparerInfo(64);
                    NR4RRRoute_Office = gpmodule.GlobalOptions.PreparerInfo(105);
                    // && binds tighter than ||, so each test reads as "both empty, or equal". For
                    // example, S[55] null and an empty office address gives true, while "1 Main"
                    // against "1 Main St" gives false.
                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[55]) && string.IsNullOrEmpty(Address1_Office) || T1Info.S[55] == Address1_Office);
                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[104]) && string.IsNullOrEmpty(Route_Office) || T1Info.S[104] == Route_Office);
                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[107]) && string.IsNullOrEmpty(Email_Office) || T1Info.S[107] == Email_Office);
                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[108]) && string.IsNullOrEmpty(NR4RRRoute_Office) || T1Info.S[108] == NR4RRRoute_Office);
                }
                // The account address (option 25) is compared against S[75] and its route against
                // S[105], using the same both-empty-or-equal rule.
                if (bRet)
                {
                    // Check the Preparer Account contact information
                    Address1_Office = gpmodule.GlobalOptions.PreparerInfo(25);
                    Route_Office = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref Address1_Office));

                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[75]) && string.IsNullOrEmpty(Address1_Office) || T1Info.S[75] == Address1_Office);
                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[105]) && string.IsNullOrEmpty(Route_Office) || T1Info.S[105] == Route_Office);
                }
                // The other-contact address (option 45) is compared against S[95] and its route
                // against S[106], using the same both-empty-or-equal rule.
                if (bRet)
                {
                    // Check the Preparer Other contact information
                    Address1_Office = gpmodule.GlobalOptions.PreparerInfo(45);
                    Route_Office = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref Address1_Office));

                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[95]) && string.IsNullOrEmpty(Address1_Office) || T1Info.S[95] == Address1_Office);
                    bRet = bRet && (string.IsNullOrEmpty(T1Info.S[106]) && string.IsNullOrEmpty(Route_Office) || T1Info.S[106] == Route_Office);
                }
            }
            return bRet;
        }
        /// <summary>
        /// E-file and recalculation need a license that is valid and not a trial. If the first
        /// check fails and services are available, the license wizard runs and the license is
        /// checked again. Any other action is decided by the base class.
        /// </summary>
        public override bool AllowAction(AllowClientAction Action)
        {
            if (AllowClientAction.actionEFILE.Equals(Action) || AllowClientAction.actionReRunCalculations.Equals(Action))
            {
                bool bRet = !ClientLicense.IsTrial && ClientLicense.IsValid;
                if (!bRet && ((IGPModule)GPFormSet).GPServices != null)
                {
                    ((IGPModule)GPFormSet).GPServices.RunLicenseWizard(this, LicenseWizardOptions.protectionWizard);
                    bRet = !ClientLicense.IsTrial && ClientLicense.IsValid;
                }
                return bRet;
            }
            return base.AllowAction(Action);
        }
        /// <summary>
        /// Delegates to the full overload with non-barcode, non-SFD, online filing and null
        /// software code and release date. The XML string it builds is discarded.
        /// </summary>
        public override object BuildRTURecord(ref int[] AEFILEErrors, bool AssignDCN)
        {
            string Dummy_P3SSData = "";
            return this.BuildRTURecord(ref AEFILEErrors, AssignDCN, ref Dummy_P3SSData, false, false, false, null, null);
        }

        /// <summary>
        /// Same defaults as the shortest overload, but the built XML string comes back to the
        /// caller through buildString.
        /// </summary>
        public override object BuildRTURecord(ref int[] AEFILEErrors, bool AssignDCN, ref string buildString)
        {
            return BuildRTURecord(ref AEFILEErrors, AssignDCN, ref buildString, false, false, false, null, null);
        }

        /// <summary>
        /// The return record is always built first and always returned; buildString only carries
        /// its text form. The empty-string reset means callers get "" whenever no branch below
        /// fills it.
        /// </summary>
        public override object BuildRTURecord(ref int[] AEFILEErrors, bool AssignDCN, ref string buildString, bool isBarCode, bool isSFD, bool isBatch, string softwareCode, DateTime? releaseDate)
        {
            EFile.TT1ReturnRecord returnRecord = T1BuildRTU(this, ref AEFILEErrors, AssignDCN, softwareCode, releaseDate, null, isBarCode, isSFD, isBatch, false);
            buildString = string.Empty;

            // Barcode takes priority when both isBarCode and isSFD are true. In the barcode and
            // SFD cases the string stays empty when T1Calc.B[9] equals 1.
            if (isBarCode)
            {
                if (this.T1Calc.B[9/*NA1*/] != 1)
                {
                    buildString = FormatEDIForBarcode(this, returnRecord);
                }
            }
            else if (isSFD)
            {
                if (this.T1Calc.B[9/*NA1*/] != 1)
                {
                    buildString = FormatEDIForSFDBarcode(this, returnRecord);
                }
            }
            else
            {
                // Passing false selects the non-TP1 builder. The record and the filing type must
                // be set on it before BuildXML reads them.
                IEFileBuilder fileBuilder = GetEFileBuilder(false);
                fileBuilder.SetValue(EFileKey.T1ReturnRecord, returnRecord);
                fileBuilder.SetValue(EFileKey.T1FilingType, isBatch ? T1FilingType.Batch : T1FilingType.Online);

                // The declaration states UTF-8 and standalone, and the builder's root element
                // becomes the document's only child.
                XDocument xdoc = new XDocument(
                    new XDeclaration("1.0", "UTF-8", "yes"),
                    fileBuilder.BuildXML(this));

                // The settings also name UTF-8 as the encoding. The string is read only after the
                // inner using has closed the XmlWriter, because written output may stay buffered
                // in it until then.
                using (Utf8StringWriter awriter = new Utf8StringWriter())
                {
                    System.Xml.XmlWriterSettings settings = new XmlWriterSettings
                    {
                        Encoding = Encoding.UTF8
                    };

                    using (XmlWriter ww = XmlWriter.Create(awriter, settings))
                    {
                        xdoc.Save(ww);
                    }
                    
                    buildString = awriter.ToString();
                }
            }


            return returnRecord;
        }
      
        /// <summary>
        /// Loads every embedded federal e-file XSD into one schema set, each under its target
        /// namespace URI. A resource name that does not match an embedded resource yields a null
        /// stream, and XmlReader.Create then throws ArgumentNullException.
        /// </summary>
        public static XmlSchemaSet GetT1Schema()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            XmlSchemaSet schemas = new XmlSchemaSet();

            Stream stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.efile.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/efile/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.efilecommon.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/ef/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.electronicfilingcommon.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/comm/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.eolpacknowledgement.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/ack/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.netfile.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/netfile/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.sfd.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/sfd/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.standarddatatypes.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/sdt/2-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.t1return.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/t1/2012/1-0-0", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.taxpayer.xsd");
            schemas.Add("http://www.cra-arc.gc.ca/xmlns/tp/2012/1-0-0", XmlReader.Create(stream));
            // This schema covers the reserved xml: namespace, so xml: attributes used in the other
            // schemas resolve.
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.xml.xsd");
            schemas.Add("http://www.w3.org/XML/1998/namespace", XmlReader.Create(stream));
            return schemas;
        }

        /// <summary>
        /// Returns all validation messages joined by CRLF. An empty string means the document
        /// passed against the full T1 schema set.
        /// </summary>
        public override string ValidateT1XML(string xml)
        {
            XmlSchemaSet schemas = GetT1Schema();
            return ValidateXMLWithSchema(xml, schemas);
        }
        
        /// <summary>
        /// Both Quebec schemas are added under the same target namespace, so the set combines them
        /// when validating. As with the T1 variant, an empty result means no messages.
        /// </summary>
        public override string ValidateTP1XML(string xml)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            XmlSchemaSet schemas = new XmlSchemaSet();

            Stream stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.TedSchemaTransmission.xsd");
            schemas.Add("http://www.revenuquebec.ca/T3", XmlReader.Create(stream));
            stream = thisAssembly.GetManifestResourceStream("Intuit.Tax.Canada.T12011.EFile.Schemas.TedTypesDonnees.xsd");
            schemas.Add("http://www.revenuquebec.ca/T3", XmlReader.Create(stream));
            
            return ValidateXMLWithSchema(xml, schemas);
        }

        /// <summary>
        /// Schema errors and warnings are collected through the event handler instead of being
        /// thrown. XML that is not well formed still throws from the reader. The loaded XDocument
        /// is discarded, because loading it only serves to drive the validating reader through the
        /// input.
        /// </summary>
        private static string ValidateXMLWithSchema(string xml, XmlSchemaSet schema)
        {
            XmlTextReader txtReader = new XmlTextReader(new StringReader(xml));
            // A null resolver stops the reader from fetching external resources referenced by the
            // input.
            txtReader.XmlResolver = null;
            var errors = new StringBuilder();
            XmlReaderSettings settings = new XmlReaderSettings
            {
                Schemas = schema,
                ValidationFlags = XmlSchemaValidationFlags.ProcessInlineSchema | XmlSchemaValidationFlags.ReportValidationWarnings,
                ValidationType = ValidationType.Schema
            };
            // Each message ends with CRLF, so two problems produce two lines.
            // ReportValidationWarnings makes warnings land here as well as errors.
            settings.ValidationEventHandler += delegate (object s, ValidationEventArgs e) { errors.Append(e.Message).Append("\r\n"); };

            XDocument.Load(XmlReader.Create(txtReader, settings));
            return errors.ToString();
        }

        /// <summary>
        /// true yields the Quebec TP1 builder and false the federal builder. Each call creates a
        /// new builder, so values set on one do not carry over to the next.
        /// </summary>
        public override IEFileBuilder GetEFileBuilder(bool isTP1)
        {
            if (isTP1)
            {
                return new TP1EFileBuilder();
            }
            else
            {
                return new EFileBuilder();
            }
        }

        /// <summary>
        /// Funnels every SEND error through one helper, passing MaxSENDErrors as the cap for the
        /// array.
        /// </summary>
        private void BuildSENDRecord_AddError(ref int[] SENDErrors, int errorCode)
        {
            StructUtil.AddErrorToErrorArray(ref SENDErrors, errorCode, StructUtil.MaxSENDErrors);
        }
        /// <summary>
        /// The error array is truncated to zero length first, so codes from an earlier call never
        /// remain. The method then checks the SIN, the amount in T1 field 5 and both name lines,
        /// and always returns null. Results reach the caller only through SENDErrors.
        /// </summary>
        public override object BuildSENDRecord(ref int[] SENDErrors, bool Special, bool AssignDCN)
        {
            Array.Resize(ref SENDErrors, 0);
            // Spaces are stripped before the SIN is tested, so a SIN entered in spaced groups is
            // validated as one run of digits. A missing SIN gives code 11 and an invalid one gives
            // code 9, never both.
            string HoldString = StrUtil.StripSpaces(T1.S[10/*SIN*/]);
            if (string.IsNullOrEmpty(HoldString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 11);
            }
            else if (!Validate.ValidSIN(HoldString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 9);
            }
            if (T1[5] == decimal.Zero)
            {
                BuildSENDRecord_AddError(ref SENDErrors, 41);
            }
            // Both name lines report the same codes: 42 when empty, 44 when invalid. The codes
            // alone do not say which line caused them.
            HoldString = T1.S[1/*Individual_Name_Line_1*/];
            if (string.IsNullOrEmpty(HoldString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 42);
            }
            else if (!Validate.ValidName(HoldString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 44);
            }
            HoldString = T1.S[2/*Individual_Name_Line_2*/];
            if (string.IsNullOrEmpty(HoldString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 42);
            }
            else if (!Validate.ValidName(HoldString))
            {
                BuildSENDRecord_AddError(ref SENDErrors, 44);
            }
            return null;
        }
        /// <summary>
        /// The TP1 EDI audit fills the result only under a TP1 license. Without one the new
        /// collection is cleared and returned empty.
        /// </summary>
        public override TEDIErrors CalcedEDIErrors()
        {
            TEDIErrors result = new TEDIErrors();
            if(TP1License)
                CalcTP1EDIAudit(this, result);
            else
                result.Clear();
            return result;
        }
        public override long CalculateOnePayChallenge(IGPVariantArray Fields)
        {
            // The challenge is computed from fields 0 and 3 of the given variant array.
            return OnePayLicense.CalcOnePayChallenge(Fields, new int[] { 0, 3 });
        }
        /// <summary>
        /// Always adds the consultant, license metering and client tax-information flags to the
        /// base flags. For return types 1–3 the non-resident flag goes to the spouse when one
        /// exists and otherwise to the client. For other types only the spouse flag can be added.
        /// </summary>
        public override CanQueryFlags1 CanQuery1
        {
            get
            {
                CanQueryFlags1 Flags = base.CanQuery1;
                Flags |= CanQueryFlags1.Can_Query_Consultant_Personal_Tax_Information;
                Flags |= CanQueryFlags1.Can_Query_Client_Personal_License_Metering_Value;
                Flags |= CanQueryFlags1.Can_Query_Client_Personal_Tax_Information;

                if (this.T1.B[3/*ReturnTypeIndicator*/].IsIn(new byte[] { 1, 2, 3 }))
                {
                    if (Spouse != null)
                    {
                        Flags |= CanQueryFlags1.Can_Query_Spouse_Non_Resident_Information;
                    }
                    else
                    {
                        Flags |= CanQueryFlags1.Can_Query_Client_Non_Resident_Information;
                    }
                }
                else if (Spouse != null)
                {
                    Flags |= CanQueryFlags1.Can_Query_Spouse_Non_Resident_Information;
                }
                return Flags;
            }
        }
        public override CanQueryFlags2 CanQuery2
        {
            get
            {
                CanQueryFlags2 flags = base.CanQuery2;
                flags |= CanQueryFlags2.can_query_eFileSubscription_Status;
                flags |= CanQueryFlags2.can_query_Advisor_Alert;

                // The interest/penalty group becomes queryable only for return types 1, 2 and 3.
                if (this.T1.B[3/*ReturnTypeIndicator*/].IsIn(new byte[] { 1/*ttNR3*/, 2/*ttNR4*/, 3/*ttNR5*/ }))
                {
                    flags |= CanQueryFlags2.can_query_Interest_Penalty_Group;
                }

                // Quebec TP1
                if (this.T1.B[6/*Province*/] == 6/*ProvinceCode.QC*/ && TP1License)
                {
                    flags |= CanQueryFlags2.can_query_QC_Don_Un_Aid_Dev_Claim_Cons;
                    flags |= CanQueryFlags2.can_query_QC_Don_Un_Aid_Dev_Claim_Prep;
                }

                return flags;
            }
        }
        public override CanQueryFlags3 CanQuery3
        {
            get
            {
                CanQueryFlags3 flags = base.CanQuery3;
                flags |= CanQueryFlags3.Can_Query_Calculation_Server_Version;
                flags |= CanQueryFlags3.can_query_TD1;

                if (ClientLicense.IsPremier)
                {
                    flags |= CanQueryFlags3.can_query_UFile;
                    flags |= CanQueryFlags3.can_query_Consultant_UFile_Information;
                }

                // Either a client ID or a previous-year file name is enough to allow the process
                // image number query.
                if (!string.IsNullOrEmpty(ClientID) || !string.IsNullOrEmpty(PreviousYearFileName))
                {
                    flags |= CanQueryFlags3.can_query_Process_Image_Number;
                }


                // Quebec TP1
                if (this.T1.B[6/*Province*/] == 6/*ProvinceCode.QC*/ && TP1License)
                {
                    flags |= CanQueryFlags3.can_query_QC_EDI_Confirmation_No;
                    flags |= CanQueryFlags3.can_query_QC_EDI_Transmission_Id;

                    // The ^= lines flip a bit instead of setting it, so the result depends on
                    // base.CanQuery3. For example, in the accepted group the signature flag
                    // becomes clear if the base had it set and set if it did not. Statuses not
                    // listed leave the flags as they are.
                    switch (TP1EDIStatus)
                    {
                        case OTP1EDIStatus.poAccepted:
                        case OTP1EDIStatus.poFiledBefore:
                        case OTP1EDIStatus.poReject:
                        case OTP1EDIStatus.poResubmit:
                        case OTP1EDIStatus.poXMLOnly:
                            flags |= CanQueryFlags3.can_query_QC_EDI_Validated;
                            flags ^= CanQueryFlags3.can_query_Electronic_Signature_Attached;
                            break;

                        case OTP1EDIStatus.poNoED0036:
                        case OTP1EDIStatus.poNoED0037:
                        case OTP1EDIStatus.poRTNOnly:
                            flags ^= CanQueryFlags3.can_query_QC_EDI_Validated;
                            flags ^= CanQueryFlags3.can_query_Electronic_Signature_Attached;
                            break;

                        case OTP1EDIStatus.poSupplementary:
                            flags ^= CanQueryFlags3.can_query_QC_EDI_Validated;
                            flags |= CanQueryFlags3.can_query_Electronic_Signature_Attached;
                            break;

                        default:
                            break;
                    }
                }

                return flags;
            }
        }
        /// <summary>
        /// When a form set exists, general options preset T1013 authorization, MR69, RC59 and the
        /// discounted flag before the base carry-forward runs. Without a form set only the base
        /// carry-forward happens.
        /// </summary>
        public override void CarryForwardDefaults(IGPClient ACFClient)
        {
            if (GPFormSet != null)
            {
                if (GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.DefaultCarryForwardT1013Key))
                {
                    this.T1013.B[0/*X1000*/] = 1;
                    int T1013Selection = GPFormSet.Get_GeneralOptionRadio(global::Intuit.Tax.Canada.T12011.Module.T12011Module.T1013AuthorizationTypeCFWDKey);
                    int iPreparer = GPFormSet.Get_GeneralOptionRadio(global::Intuit.Tax.Canada.T12011.Module.T12011Module.T1013RepresentativeCFWDKey);
                    // Convert.ToByte turns the checkbox into 1 for checked and 0 for unchecked,
                    // which is what the == 1 tests below rely on.
                    int Level2Authorization = Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.T1013Level2AuthorizationCFWDKey));

                    // With authorization type 0, the representative radio index shifts up by one,
                    // so radio 0 stores 1 and radio 1 stores 2. The authorization level string
                    // becomes "2" for level 2 and "1" otherwise.
                    if (T1013Selection == 0)
                    {
                        this.T1013.B[12] = Convert.ToByte(iPreparer + 1); // 1-Preparer, 2-Representative

                        if (Level2Authorization == 1)
                        {
                            this.T1013.S[14] = "2";
                        }
                        else
                        {
                            this.T1013.S[14] = "1";
                        }
                    }
                    else
                    {
                        // For other authorization types, field 13 gets 1 when the radio is the
                        // Individual or Group choice and 2 for anything else. Field 1 is then set
                        // to 1.
                        if ((int)(iPreparer) == global::Intuit.Tax.Canada.T12011.Module.T12011Module.Individual || (int)(iPreparer) == global::Intuit.Tax.Canada.T12011.Module.T12011Module.Group)
                        {
                            this.T1013.B[13] = 1;
                        }
                        else
                        {
                            this.T1013.B[13] = 2;
                        }
                        this.T1013.B[1] = 1;

                        if (Level2Authorization == 1)
                        {
                            this.T1013.S[TPF1YStringLengthMax] = "2";
                        }
                        else
                        {
                            this.T1013.S[TPF1YStringLengthMax] = "1";
                        }
                    }
                }
                else
                {
                    // When T1013 carry-forward is off, only field 9 is set. Fields 0, 12, 13 and
                    // 14 keep whatever values they already had.
                    this.T1013.B[9] = 1;
                }

                // Set all the default options if turned on, else clear them
                switch (GPFormSet.Get_GeneralOptionRadio(global::Intuit.Tax.Canada.T12011.Module.T12011Module.MR69KeyDefaultCarryForward))
                {
                    case 0:
                        this.MR69.AndOrBFList(new int[] { 0, 13, 16 }, ~FieldFlags.None, FieldFlags.ff_Inhibited);
                        this.MR69.B[16/*Selected_MR69*/] = 1;
                        this.MR69.B[13/*Type__MR69*/] = 1;
                        this.MR69.B[0/*Input_MR69*/] = 1;
                        break;

                    case 1:
                        this.MR69.AndOrBFList(new int[] { 0, 13, 16 }, ~FieldFlags.None, FieldFlags.ff_Inhibited);
                        this.MR69.B[16/*Selected_MR69*/] = 2;
                        this.MR69.B[13/*Type__MR69*/] = 1;
                        this.MR69.B[0/*Input_MR69*/] = 1;
                        break;

                    case 2:
                        this.MR69.B[16/*Selected_MR69*/] = 0;
                        this.MR69.B[13/*Type__MR69*/] = 0;
                        this.MR69.B[0/*Input_MR69*/] = 1;
                        this.MR69.AndOrBFList(new int[] { 0, 13, 16 }, ~FieldFlags.ff_Inhibited, FieldFlags.None);
                        break;
                }
                // RC59 fields 70 and 71 mirror their checkboxes exactly: 1 when checked, 0 when
                // not.
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.RC59OnLineAuthorizationCFWDKey)) == 1)
                {
                    RC59.B[70] = 1;
                }
                else
                {
                    RC59.B[70] = 0;
                }

                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.RC59DefaultAccountCFWDKey)) == 1)
                {
                    RC59.B[71] = 1;
                }
                else
                {
                    RC59.B[71] = 0;
                }

                // Field 72 becomes 2 for level 2, and 1 when only the default-account option is
                // on. With both options off it keeps its previous value.
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.RC59Level2AuthorizationCFWDKey)) == 1)
                {
                    RC59.B[72] = 2;
                }
                else
                {
                    if ((Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.RC59DefaultAccountCFWDKey)) == 1) &&
                        Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.RC59Level2AuthorizationCFWDKey)) == 0)
                        RC59.B[72] = 1;
                }

                // The discounted flag is only ever set here, never cleared, so an existing 1
                // survives with the option off.
                if (GPFormSet.Get_GeneralOptionCheckBox(global::Intuit.Tax.Canada.T12011.Module.T12011Module.DefaultDiscountedKey))
                {
                    this.T1Info.B[2] = 1;
                }
            }

            base.CarryForwardDefaults(ACFClient);
        }
        /// <summary>
        /// Renders a flag in the condensed T1 style: "x" when true, "0" when false.
        /// </summary>
        public static string PlaceXT1C(bool value)
        {
            if (!value)
            {
                return "0";
            }
            else
            {
                return "x";
            }
        }
        
        /// <summary>
        /// Copies selected provincial values into the condensed T1 groups. Schedule 2 values go
        /// into T1CSchedules 114–120, schedule 11 values into 121–124, and 428 values into
        /// T1CForms. All of T1CForms is cleared first, so slots not assigned below, such as 21, 31
        /// and 32, end up cleared.
        /// </summary>
        private static void CalcT1CondensedProvincial(T12011Client T1Client, TSingleGroup aProvincialS2, TSingleGroup aProvincialS11, TSingleGroup a428)
        {
            // ClearReals covers only 112–120. Of those, 112, 113, 115 and 116 receive nothing
            // below and so stay cleared.
            T1Client.T1CSchedules.ClearReals(new int[] { 112, 113, 114, 115, 116, 117, 118, 119, 120 });
            ((TPrimativeGroup)T1Client.T1CForms).Clear();

            // 2/ - Schedule 2
            T1Client.T1CSchedules[114] = aProvincialS2[0];
            // The schedule 2 source indices are not contiguous: index 7 lands in slot 120,
            // skipping source indices 4–6.
            T1Client.T1CSchedules[117] = aProvincialS2[1];
            T1Client.T1CSchedules[118] = aProvincialS2[2];
            T1Client.T1CSchedules[119] = aProvincialS2[3];
            T1Client.T1CSchedules[120] = aProvincialS2[7];

            // Schedule 11 - Tax Calculation Information
            T1Client.T1CSchedules[121] = aProvincialS11[1];  // Taxable Income
            // Slots 121–124 are outside the ClearReals list, so they take these values by direct
            // overwrite rather than after a clear.
            T1Client.T1CSchedules[122] = aProvincialS11[12]; // Federal Tax
            T1Client.T1CSchedules[123] = aProvincialS11[3];  // Provincial Tax
            T1Client.T1CSchedules[124] = aProvincialS11[15]; // Net Tax owing

            // 428/C
            T1Client.T1CForms[12] = a428[1];  // Worksheet Amount 3, Line 4
            // T1CForms slots run mostly in order while the 428 source indices jump around, for
            // example slot 19 takes index 49 and slot 34 takes index 56. Each line's own comment
            // names the value it carries.
            T1Client.T1CForms[13] = a428[2];  // Worksheet Amount 3, Line 8
            T1Client.T1CForms[14] = a428[5];  // Worksheet Amount 3, Line 12
            T1Client.T1CForms[15] = a428[8];  // Worksheet Amount 2, Line 4.
            T1Client.T1CForms[16] = a428[11]; // Worksheet Amount 1, Line 4.
            T1Client.T1CForms[17] = a428[14]; // Medical, Disability Expenses
            T1Client.T1CForms[18] = a428[15]; // Donations & Gifts
            T1Client.T1CForms[19] = a428[49]; // AmountC428C122
            T1Client.T1CForms[20] = a428[16]; // Additional Amount Under Federal Act
            T1Client.T1CForms[22] = a428[17]; // Tax Added with Permission, Line 8
            T1Client.T1CForms[23] = a428[62]; // Tax Added with Permission, Line 14
            T1Client.T1CForms[24] = a428[57]; // Tax Transferred - Line 9
            T1Client.T1CForms[25] = a428[58]; // Tax Transferred - Line 15
            T1Client.T1CForms[26] = a428[18];  //428(26)LineE3
            T1Client.T1CForms[27] = a428[28];  // Special Tax Calc for Partners Working-12
            T1Client.T1CForms[28] = a428[50]; // Special Tax Calc for Partners Working-4
            T1Client.T1CForms[29] = a428[51]; // Special Tax Calc for Partners Working-6
            T1Client.T1CForms[30] = a428[19]; // 428(29)FormTotal
            T1Client.T1CForms[33] = a428[20]; // Taxable Income
            T1Client.T1CForms[34] = a428[56]; // Prov Deduction/Index Factor - Latest Federal Method
            T1Client.T1CForms[35] = a428[21]; // Amount 6
            T1Client.T1CForms[36] = a428[22]; // ProvIndexAccum
            T1Client.T1CForms[37] = a428[29]; // Inheritance/Block Over Prov Claim
            T1Client.T1CForms[38] = a428[27]; // Tax on/TaxAftCrAmt
            T1Client.T1CForms[39] = a428[23]; // Tax After Ind Amt/NPA
            T1Client.T1CForms[40] = a428[24]; // 428(40)ResCapGains
            T1Client.T1CForms[41] = a428[25]; // 428(41) QFamTrustAllTax
            T1Client.T1CForms[42] = a428[26]; // 428(42) TaxTransferredLn15
            T1Client.T1CForms[43] = a428[30]; // 428(43) NetProvTaxPayable
            T1Client.T1CForms[44] = a428[33]; // 428(44) AmtToSpouseOrCom
            T1Client.T1CForms[45] = a428[34]; // 428(45) ProvAbated
            T1Client.T1CForms[46] = a428[9]; // 428(46) ResidentYear
            T1Client.T1CForms[47] = a428[35]; // 428(47) ProvTaxBCClaim
            T1Client.T1CForms[48] = a428[37]; // 428(48) BalancePartialYear
            T1Client.T1CForms[49] = a428[53]; // 428(49) Total Provincial Tax
            T1Client.T1CForms[50] = a428[46]; // 428(50) Neg 428(117)Line 31
            T1Client.T1CForms[71] = a428[47]; // 428(71) Affected Prov Income
        }
    }

}
