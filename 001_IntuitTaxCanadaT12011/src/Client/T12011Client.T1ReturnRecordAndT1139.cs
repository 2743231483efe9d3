/*
 * Builds the T1 return record for electronic filing from a client's form data, collects eFILE
 * error codes along the way, and also fills T1139 forms from linked business forms. T1BuildRTU
 * first sets identity fields such as SIN, names, address, phone and province, validating each one.
 * It then writes many numbered free-form fields through the FF helpers and ProvincialNRTC, builds
 * the SFDs, and copies the error list back into the caller's array. It reads and writes shared
 * state: the static TaxConstants, client info items 104 and 105 when a DCN is assigned, and three
 * account-number flags on T1EFILE. CalcAllT1139 walks four business form families and passes each
 * copy that has a linked T1139 to CalcAllT1139_CalcT1139FromBusiness, which copies text and
 * amounts and then runs the common totals and the choice logic, in that order.
 */
using System;
using ProFileTL;
using ProFileTL.Client;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using ProFileTL.Module;
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.ProfileSupport.Province;
using Province = Intuit.Tax.ProfileSupport.Province.T1Province;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using System.Xml.Serialization;
using System.Linq;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Group;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// T12011Client : class that contains the client side source code
    /// </summary>
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Builds the return record and collects eFILE error codes. New errors are added to a
        /// working list and copied back to AEFILEErrors before each return, the two early ones
        /// included.
        /// </summary>
        public static Intuit.Tax.Canada.T12011.EFile.TT1ReturnRecord T1BuildRTU(T12011Client client,
                                                                   ref int[] AEFILEErrors, bool AssignDCN, string softwareCode,
                                                                   DateTime? releaseDate,
                                                                   System.Xml.Linq.XDocument xmlSubmissionDoc = null,
                                                                   bool isBarCode = false, bool isSFD = false, bool isBatch = false,
                                                                   bool isNetfile = false)
        {
            // Errors go into a copy so they reach the caller as one array at the end. Codes
            // already passed in are kept, and AddError appends to them.
            List<int> ErrItems = new List<int>(AEFILEErrors);
            // The record is created before any check. Even the early returns therefore hand back a
            // record that carries these two constructor settings, plus whatever developer code,
            // extension and release date are set just below.
            var returnRecord = new TT1ReturnRecord(){IsBatch = isBatch, GenerateFreeFormCollection = true};

            // The last character of the software code is the extension and everything before it is
            // the developer code. For example, "1234A" gives developer code 1234 and extension
            // "A". If the prefix does not parse as Int16, DeveloperCode keeps its default but the
            // extension is still set.
            if (!string.IsNullOrEmpty(softwareCode) && softwareCode.Length >= 2)
            {
                // Holds the parsed prefix. TryParse sets it to 0 on failure, but it is copied to
                // the record only when parsing succeeds, so a failed parse leaves DeveloperCode at
                // its default rather than forcing 0.
                Int16 developerCode;
                // The prefix must fit an Int16. A numeric prefix above 32767, such as "40000A",
                // fails to parse, and DeveloperCode stays untouched while the extension "A" is
                // still stored.
                if (Int16.TryParse(softwareCode.Substring(0, softwareCode.Length - 1), out developerCode))
                {
                    returnRecord.DeveloperCode = developerCode;
                }
                // Taking one character from the last index gives exactly one character. A
                // two-character code such as "7B" yields extension "B" and developer code 7. A
                // one-character code never reaches this block because of the length test above.
                returnRecord.SoftwareCodeExtension = softwareCode.Substring(softwareCode.Length - 1, 1);
            }
            // A null release date leaves SoftwareReleaseDate unset. The cast unwraps the nullable
            // only after HasValue has been confirmed.
            if (releaseDate.HasValue && releaseDate.HasValue)
                returnRecord.SoftwareReleaseDate = new TDateTime((DateTime)releaseDate);

            {

                // A next-year return stops here with only error 1130 added, copied back to the
                // caller. None of the checks or fields below are applied.
                if (client.T1Info.B[(int)TTIInfo.iaNextYear] == 1)
                {
                    // 1130 is appended after any codes the caller passed in, because ErrItems
                    // started as a copy of AEFILEErrors.
                    AddError(1130, ErrItems); // must use the current version of eFILE software
                    // This copy is required here because the early return skips the single
                    // copy-back at the end of the method. Without it the caller would keep its old
                    // array and never see 1130.
                    AEFILEErrors = ErrItems.ToArray();
                    // The record returned on this path has only the constructor settings,
                    // developer code, extension and release date. No DCN, SIN, address or
                    // free-form field has been set.
                    return returnRecord;
                }

                // tempStr is reused for every text field in turn, so each block assigns it before
                // testing it, and a value from one field never carries into the next.
                string tempStr;
                // provCode is set once from the stored province byte and reused by the later
                // province tests, including the Quebec, Ontario and British Columbia checks and
                // the province switch near the end.
                T1Province provCode;

                // TaxConstants is static and is chosen only when it is still null. Later calls
                // reuse whichever year set was picked first, whatever that client's flag says.
                if (TaxConstants == null)
                {
                    // On this path the next-year flag cannot be 1, because that value returned
                    // above. Only another nonzero value could pick NextYearTaxConstants here.
                    TaxConstants = client.T1Info.B[(int)TTIInfo.iaNextYear] != 0
                        ? (TaxConstantsBase) TaxYearConstants.NextYearTaxConstants
                        : (TaxConstantsBase) TaxYearConstants.CurrentYearTaxConstants;
                }

                // Item 105 is cleared and the suffix is copied into item 104 before CreateDCN
                // runs, so the new DCN is built from these values.
                if (AssignDCN)
                {
                    // Item 105 is cleared even when EFILEOptions is null, so a DCN built without
                    // options still starts from an empty 105 and from whatever 104 already holds.
                    client.ClientInfoItem(105).AsString = "";
                    if (client.GPFormSet.EFILEOptions != null)
                        client.ClientInfoItem(104).AsString = client.GPFormSet.EFILEOptions.Option(OEFILEOptions.eoEFILETransTypeDCNSuffix).AsString;
                    // The DCN stored here is the one later passed to SFDBuilders.BuildSFDs. When
                    // AssignDCN is false, the record's DCN is left as the constructor set it, and
                    // BuildSFDs receives that value instead.
                    returnRecord.DCN = client.CreateDCN(true);
                }

                // The transmitter password is copied only when EFILEOptions exists. Otherwise
                // PreparerPassword stays at its default.
                if (client.GPFormSet.EFILEOptions != null)
                    returnRecord.PreparerPassword = client.GPFormSet.EFILEOptions.Option(OEFILEOptions.eoTransmitterPassword).AsString;

                // The open-date check runs only for a what-if flag of 0, and the readiness check
                // below runs only for a flag of 1. A flag of 2 or more therefore skips both
                // checks.
                if (client.T1Info.B[(int)TTIInfo.iaWhatIfFile] == 0)
                {
                    // Today's date is compared with the end of the tax year plus DaysOfEFILE, so
                    // only a record made before that day gets 10020.
                    if ((decimal)TDateTime.Today <= TaxConstants.EndOfTaxYear + DaysOfEFILE)
                        AddError(10020, ErrItems); // the e-file program has not opened yet
                }

                if (client.T1Info.B[(int)TTIInfo.iaWhatIfFile] == 1)
                {
                    // ReadyToFile is called only for what-if flag 1. Its result is not kept; it
                    // only decides whether 1003 is added.
                    if (!client.ReadyToFile())
                        AddError(1003, ErrItems); // client not ready to be filed
                }

                // A discounter needs global options and a registration number of at least 8
                // characters, or the return gets 1102 and DiscounterNumber stays unset. A
                // non-discounted return always sends eight zeros.
                if (client.T1Info.B[(int)TTIInfo.iaDiscounter] > 0)
                {
                    // Both conditions lead to the same error, so the caller cannot tell a
                    // discounter with no global options from one with a short number. A
                    // registration number of exactly 8 characters passes the length test.
                    if ((client.GPFormSet as IGPModule).GlobalOptions == null || client.DiscounterRegistrationNumber.Length < 8)
                        AddError(1102, ErrItems);
                    else returnRecord.DiscounterNumber = client.DiscounterRegistrationNumber;
                }
                else returnRecord.DiscounterNumber = "00000000";

                // Spaces are removed before validating the SIN. Empty gives 11 and invalid gives
                // 9. The leading-zero check (2) and the same-as-spouse check (70) run on their
                // own, so one SIN can raise several codes. The stripped value is stored even when
                // errors were added.
                tempStr = StrUtil.StripSpaces(client.T1.S[(int)TTI1.sSIN].Trim(' '));
                // The emptiness test uses the trimmed value with spaces stripped, so a SIN typed
                // as only spaces counts as missing and gets 11 rather than 9.
                if (string.IsNullOrEmpty(tempStr))
                    AddError(11, ErrItems);
                else if (!Validate.ValidSIN(tempStr))
                    AddError(9, ErrItems);
                // This test sits outside the else-if chain above, so a SIN that starts with '0'
                // gets 2 whether or not ValidSIN accepted it. Both tests can fire for the same
                // value.
                if (!string.IsNullOrEmpty(tempStr) && tempStr[0] == '0')
                    AddError(2, ErrItems);
                // The spouse SIN is stripped of spaces the same way before the exact comparison.
                // For example, "123 456 789" on one side and "123456789" on the other are treated
                // as equal and raise 70.
                if (tempStr.Length > 0 && tempStr.Equals(StrUtil.StripSpaces(client.T1Info.S[(int)TTIInfo.isSpousesSIN])))
                    AddError(70, ErrItems);  // person's sin cannot be equal to spouses sin
                returnRecord.SIN = tempStr;

                if (client.T1[(int)TTI1.rBirth] == 0)
                    AddError(41, ErrItems);
                // The birth date is stored even when it is zero and error 41 was raised.
                returnRecord.BirthDate = (TDateTime)client.T1[(int)TTI1.rBirth];

                // A province byte of 0 counts as missing and gets 59. The cast below still
                // converts that 0 to a T1Province value, and the record receives it.
                if (client.T1.B[(int)TTI1.iProvince] == 0)
                    AddError(59, ErrItems);
                provCode = (T1Province)client.T1.B[(int)TTI1.iProvince];
                // The same province value is written as both the residence and the taxing
                // province. No separate taxing-province input is read.
                returnRecord.ProvOfResidence = provCode;
                returnRecord.TaxingProvince = provCode;
                // The free-text residence province is sent only when it is at most 2 characters.
                // Longer text is sent as an empty string.
                returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString = client.T1.S[(int)TTI1.sProvinceResidence].Length <= 2 ? client.T1.S[(int)TTI1.sProvinceResidence] : "";

                // MaritalStatus is copied as the raw byte. The spouse SIN test below compares the
                // same byte with MaritalStatus.Single.
                returnRecord.MaritalStatus = client.T1Info.B[(int)TTIInfo.iaMarital];
                // tempStr is reloaded here, so the taxpayer SIN is no longer held in it after this
                // line.
                tempStr = StrUtil.StripSpaces(client.T1Info.S[(int)TTIInfo.isSpousesSIN]);
                // A single taxpayer or an empty spouse SIN sends nine zeros. An invalid spouse SIN
                // adds 68 and leaves SpousesSIN unset.
                if (client.T1Info.B[(int)TTIInfo.iaMarital] == (int)MaritalStatus.Single || string.IsNullOrEmpty(tempStr))
                    returnRecord.SpousesSIN = "000000000";
                else if (!Validate.ValidSIN(tempStr))
                    AddError(68, ErrItems);  // Invalid SIN number of spouse
                else returnRecord.SpousesSIN = tempStr;
                // The spouse name is copied for every marital status, including Single, and is not
                // validated.
                returnRecord.SpousesName = client.T1Info.S[(int)TTIInfo.isSpousesName];

                // First and last name share codes: 42 for empty and 44 for invalid. Unlike the
                // address and city fields, names are not trimmed, so a name made only of spaces is
                // not empty and goes to ValidName.
                tempStr = client.T1.S[(int)TTI1.sFirstNameAndInitial];
                if (tempStr.Length == 0) AddError(42, ErrItems);
                else {
                    // An invalid name is still stored in the record after 44 is added.
                    if (!Validate.ValidName(tempStr)) AddError(44, ErrItems);
                    returnRecord.FirstNameAndInitial = tempStr;
                }

                // When both names are empty, 42 is passed to AddError twice, through two separate
                // calls.
                tempStr = client.T1.S[(int)TTI1.sLastName];
                if (tempStr.Length == 0) AddError(42, ErrItems);
                else {
                    if (!Validate.ValidName(tempStr))
                        AddError(44, ErrItems);
                    returnRecord.LastName = tempStr;
                }

                // Care-of text is optional. Empty text passes with no error, and the empty string
                // is still stored.
                tempStr = client.T1.S[(int)TTI1.sAddressCareOf].Trim();
                if (tempStr.Length > 0 && !Validate.ValidAddress(tempStr))
                    AddError(49, ErrItems);
                returnRecord.AddressCareOf = tempStr;

                // Street, apartment and PO box are joined with spaces and trimmed, so empty parts
                // leave no stray spaces at the ends. The 60-character limit (1050) applies to the
                // joined text.
                tempStr = string.Format("{0} {1} {2}", client.T1.S[(int)TTI1.sAddress], client.T1.S[(int)TTI1.sApt], client.T1.S[(int)TTI1.sPOBox]).Trim();
                // The length test runs before the emptiness test and separately from ValidAddress.
                // A joined address of 61 valid characters gets 1050 and is still stored in
                // PresentAddress.
                if (tempStr.Length > 60)
                    AddError(1050, ErrItems);
                // When every part is empty, the format yields "  " and the trim leaves "", so the
                // address gets 47 and PresentAddress stays unset.
                if (string.IsNullOrEmpty(tempStr.Trim()))
                    AddError(47, ErrItems);
                else
                    {
                        if (!Validate.ValidAddress(tempStr))
                            AddError(50, ErrItems);
                        returnRecord.PresentAddress = tempStr;
                    }

                // The city is trimmed before it is tested, so surrounding spaces neither cause 51
                // nor reach the record.
                tempStr = client.T1.S[(int)TTI1.sCity].Trim();
                if (string.IsNullOrEmpty(tempStr))
                    AddError(52, ErrItems);
                else
                    {
                        if (!Validate.ValidCity(tempStr))
                            AddError(51, ErrItems);
                        returnRecord.City = tempStr;
                    }

                // Error 54 depends only on this T1EFILE byte, not on any address field checked
                // above.
                if (client.T1EFILE.B[(int)TTI1EFILE.iaExemptPrevious] == 0)
                    AddError(54, ErrItems);
                // CalcProvince is called on the client and also receives the client as its
                // argument. Its result fills Province, which is a different record field from
                // ProvOfResidence set earlier.
                returnRecord.Province = client.CalcProvince(client);

                // Spaces are removed first, so a code entered as "K1A 0B1" is validated and stored
                // as "K1A0B1".
                tempStr = StrUtil.StripSpaces(client.T1.S[(int)TTI1.sPostalCode]);
                if (string.IsNullOrEmpty(tempStr))
                    AddError(56, ErrItems);
                else
                    {
                        if (!Validate.ValidPostalCode(tempStr))
                            AddError(55, ErrItems);
                        returnRecord.PostalCode = tempStr;
                    }

                // Punctuation is removed first, so "(613) 555-1234" becomes "6135551234", which
                // splits into area code "613" and number "5551234". With fewer than 10 digits the
                // return gets 67 and both parts stay unset. Digits past the tenth stay in
                // PhoneNumber.
                tempStr = StrUtil.StripPunctuation(client.T1Info.S[(int)TTIInfo.isPhoneNo]);
                // An empty phone number is not an error. It sends the all-zero area code and
                // number instead.
                if (string.IsNullOrEmpty(tempStr))
                {
                    returnRecord.AreaCode = "000";
                    returnRecord.PhoneNumber = "0000000";
                }
                else if (tempStr.Length < 10)
                    AddError(67, ErrItems);
                else {
                    // The first three digits always become the area code. With exactly 10 digits,
                    // the remaining seven fill PhoneNumber.
                    returnRecord.AreaCode = tempStr.Substring(0, 3);
                    returnRecord.PhoneNumber = tempStr.Substring(3);
                }

                // A marriage breakup flag or the Quebec name flag of 1 sends OtherChanges. Every
                // other case sends VitalStatisticsChanged.
                if (client.T1Info.B[(int)TTIInfo.iaMarriageBrkUp] == 1 || client.T1Info.B[(int)TTIInfo.iaName_QC] == 1)
                    returnRecord.NameChanged = (byte)NameChange.OtherChanges;
                else
                    returnRecord.NameChanged = (byte)NameChange.VitalStatisticsChanged;

                // client.Discounted is a separate property from the iaDiscounter byte tested
                // earlier for the discounter number. This block reads only Discounted.
                if (client.Discounted)
                {
                    // A discounted return may not use the alternate address value or the web
                    // version.
                    if (client.T1EFILE[(int)TTI1EFILE.rDiscounter]  > (0) || client.T1Info.B[(int)TTIInfo.iaVersion] == (int)IDVersion.Web)
                        AddError(88, ErrItems); // Can't use alternate or april1st address with discounter filing
                }

                // The fraction is dropped before the cast, so 1.9 sends 1. Values outside 0 to 255
                // do not fit a byte.
                returnRecord.UseAlternateAddress = (byte) Math.Truncate(client.T1EFILE[(int)TTI1EFILE.rDiscounter]);

                // Both child care benefit amounts are copied as stored, with no check on sign or
                // size.
                returnRecord.UniversalChildCareBenefit = client.T1[(int)TTI1.rAmount_1_RC213];
                returnRecord.UniversalChildCareBenefitRepayment = client.T1[(int)TTI1.rAmount_2_RC215];

                // Only a count above 1 raises 87. A count of 0 or 1 passes this test.
                if (client.T1Info.B[(int)TTIInfo.iaSignedCount] > 1)
                    AddError(87, ErrItems); // client has more than one signature

                byte tempByte = client.T1.B[(int)TTI1.iLanguage];
                // Stored language 0 maps to 1, and any other value is shifted up by one, so 1
                // becomes 2.
                returnRecord.Language = (tempByte == 0) ? (byte)1 : (byte)(tempByte + 1);
                // The GST credit answer, the spouse's net income and the extended-date byte are
                // copied as stored. None of them adds an error.
                returnRecord.ApplyingForGSTCredit = client.T1.B[(int)TTI1.iApplyGST];
                returnRecord.SpousesNetIncome = client.T1[(int)TTI1.rSpouseNetIncome];
                returnRecord.FilingDeadlineSelfEmplSpouse = client.T1.B[(int)TTI1.iExtendedDate];
                // Only the lowest bit of T183 byte 4 decides the contact permission. The expiry
                // date is sent only when that bit is set and a date exists.
                returnRecord.AllowTaxPreparerContact = (byte)(client.T183.B[4] & 1);
                // Because of the mask above, a stored byte of 3 also counts as 1 and sends the
                // expiry date, while a stored 2 counts as 0 and sends none.
                if (returnRecord.AllowTaxPreparerContact == 1 && client.T183[8] > 0)
                    returnRecord.TaxPreparerAuthorizationExpiryDate = (TDateTime)client.T183[8];

                // The enrolment byte is copied before the permission checks, so it is sent even
                // when 1081 or 1082 is raised.
                returnRecord.NationalElectorRegistry = client.T1.B[(int)TTI1.iNEREnrolment];

                // Register permission 0 means not answered (1081). Answering yes while NER
                // enrolment is 0 raises 1082.
                if (client.T1.B[(int)TTI1.iRegisterPermission] == 0) //0= Not Answered
                    AddError(1081, ErrItems);
                else if (client.T1.B[(int)TTI1.iRegisterPermission] == 1 && client.T1.B[(int)TTI1.iNEREnrolment] == 0) //1= YES 0 = NO
                    AddError(1082, ErrItems);

                // The permission byte itself is sent as the identifier, including a 0 that has
                // just raised 1081.
                returnRecord.ElectionsCanadaCanadianCitizenIdentifier = client.T1.B[(int)TTI1.iRegisterPermission];

                // A death date counts only between the start of the tax year and the end of the
                // following year, both ends included. Any other value, including zero, sends
                // DeceasedDate 0.
                if (client.T1[(int)TTI1.rDeceased] >= TaxConstants.StartOfTaxYear &&
                    client.T1[(int)TTI1.rDeceased] <= TaxConstants.EndOfNextTaxYear)
                {
                    // DeceasedDate acts as a flag: it is 1 when the date falls inside the range,
                    // and the date itself goes into DeceasedDateOfDeath.
                    returnRecord.DeceasedDate = 1;
                    returnRecord.DeceasedDateOfDeath = (TDateTime)client.T1[(int)TTI1.rDeceased];
                }
                else
                    returnRecord.DeceasedDate = 0;

                // Only a stored 1 marks the return as pre-bankrupt; every other byte sends 0. On
                // the next line, a bankrupt net income strictly between -1 and 1 is sent as 1. For
                // example, 0 and 0.5 both send 1, while -1 and 2 pass through unchanged.
                returnRecord.PreBankrupt = client.Bankrupt.B[(int)TTI1Bankrupt.iaIncome] == 1 ? (byte)1 : (byte)0;

                // The Net Income that corresponds to a "pre-bankruptcy" return
                returnRecord.PostBankruptNetIncome = client.Bankrupt[(int)TTI1Bankrupt.rBankruptNetIncome] < 1 && client.Bankrupt[(int)TTI1Bankrupt.rBankruptNetIncome] > -1 ? 1 : client.Bankrupt[(int)TTI1Bankrupt.rBankruptNetIncome];

                // The Manitoba test reads the raw province byte rather than provCode, although
                // both come from the same T1 field.
                if (client.T1.B[(int)TTI1.iProvince] == (byte)Province.Manitoba)
                {
                    // For Manitoba the adjusted figure is net income plus item 29 minus item 31,
                    // with a floor of 1. For example, 100 + 0 - 300 = -200 sends 1. Other
                    // provinces always send 0.
                    returnRecord.PostBankruptAdjustedNetIncome = client.Bankrupt.R[(int)TTI1Bankrupt.rBankruptNetIncome] + client.Bankrupt.R[(int)TTI1Bankrupt.iaIncome29] - client.Bankrupt.R[(int)TTI1Bankrupt.iaIncome31];
                    
                    if (returnRecord.PostBankruptAdjustedNetIncome < 1) returnRecord.PostBankruptAdjustedNetIncome = 1;
                }
                else
                {
                    returnRecord.PostBankruptAdjustedNetIncome = 0m;
                }
              

                // This is a fixed value that is always sent.
                returnRecord.InspectionReportNumber = "ABCDEFGHIJKLMNO";
                // 3 is the default for every province. Only the NT, YT and NL blocks below can
                // replace it, and only with a stored answer of 0, 1 or 2. Any other stored answer
                // keeps 3.
                returnRecord.FirstNationsClient = 3;

                // Each territory block reads its own registration byte. The province byte matches
                // at most one of these three tests, so at most one block can change
                // FirstNationsClient.
                if (client.T1.B[(int)TTI1.iProvince] == (byte)Province.NorthwestTerritories)
                {
                    if (client.T1.B[(int)TTI1.iRegisteredNWT] == 0)
                        returnRecord.FirstNationsClient = 0;
                    else if (client.T1.B[(int)TTI1.iRegisteredNWT] == 1)
                        returnRecord.FirstNationsClient = 1;
                    else if (client.T1.B[(int)TTI1.iRegisteredNWT] == 2)
                        returnRecord.FirstNationsClient =2;
                }
                // For Yukon the answer comes from the iRegisteredNU byte. The same Yukon test also
                // decides whether FirstNationsID is read below.
                if (client.T1.B[(int)TTI1.iProvince] == (byte)Province.Yukon)
                {
                    if (client.T1.B[(int)TTI1.iRegisteredNU] == 0)
                        returnRecord.FirstNationsClient = 0;
                    else if (client.T1.B[(int)TTI1.iRegisteredNU] == 1)
                        returnRecord.FirstNationsClient = 1;
                    else if (client.T1.B[(int)TTI1.iRegisteredNU] == 2)
                        returnRecord.FirstNationsClient =2;
                }
                // For Newfoundland the answer comes from the iRegisteredYT byte. Values 0 to 2 are
                // copied across, and any other value keeps 3.
                if (client.T1.B[(int)TTI1.iProvince] == (byte)Province.Newfoundland)
                {
                    if (client.T1.B[(int)TTI1.iRegisteredYT] == 0)
                        returnRecord.FirstNationsClient = 0;
                    else if (client.T1.B[(int)TTI1.iRegisteredYT] == 1)
                        returnRecord.FirstNationsClient = 1;
                    else if (client.T1.B[(int)TTI1.iRegisteredYT] == 2)
                        returnRecord.FirstNationsClient = 2;
                }

                // The First Nation's number is read only for Yukon. Text that is not numeric sends 0.
                returnRecord.FirstNationsID = client.T1.B[(int)TTI1.iProvince] == (byte)Province.Yukon 
                    ? StrUtil.StrToIntDef(client.T1.S[(int)TTI1.s_RC150NunavutFRS], 0) 
                    : 0;

                // Each contact code must lie between 1 and 3. Either code out of range, including
                // an unanswered 0, raises 89 once, even when both are out of range.
                if ((client.T1Info.B[(int)TTIInfo.iaPreAssessmentContactPermission] < 1 || client.T1Info.B[(int)TTIInfo.iaPreAssessmentContactPermission] > 3)
                    || (client.T1Info.B[(int)TTIInfo.iaPostAssessmentContactPermission] < 1 || client.T1Info.B[(int)TTIInfo.iaPostAssessmentContactPermission] > 3))
                    AddError(89, ErrItems);

                // The contact codes are copied as stored, whatever the check above decided.
                returnRecord.PreAssessmentContactCode = client.T1Info.B[(int)TTIInfo.iaPreAssessmentContactPermission];
                returnRecord.PostAssessmentContactCode = client.T1Info.B[(int)TTIInfo.iaPostAssessmentContactPermission];
                // Exclusion errors are added after the identity checks and before any free-form
                // field is written.
                AddExclusions(client, ErrItems);

                // the following is only to check for errors
                if ((isBarCode || isSFD) && client.T1Calc.B[9] == 1)
                {
                    // Barcode and SFD callers stop here when T1Calc byte 9 is 1. They get the
                    // identity checks and exclusion errors, but no free-form fields, SFDs or later
                    // errors. The copy-back is repeated here because this return also skips the
                    // one at the end.
                    AEFILEErrors = ErrItems.ToArray();
                    return returnRecord;
                }

                // Fields from here on go into the record's free-form collection by field number.
                // Each helper may also add errors.
                FFNumber(returnRecord, 101, client.T1[(int)TTI1.r_22CapitalGainsMinusDeduction], true, ErrItems);
                // The 441 check below compares the raw T1 amounts that fields 101 and 102 were
                // given, not anything FFNumber produced.
                FFNumber(returnRecord, 102, client.T1[(int)TTI1.r_23GrossPatronageDividends], true, ErrItems);
                // Field 102 may not exceed field 101.
                if (client.T1[(int)TTI1.r_23GrossPatronageDividends] > client.T1[(int)TTI1.r_22CapitalGainsMinusDeduction])
                    AddError(441, ErrItems);
                // Field 104 is written without 103 or 105 in between. Only the field numbers
                // passed in these calls are filled.
                FFNumber(returnRecord, 104, client.T1[(int)TTI1.r_24EligibleDividend], true, ErrItems);
                // FFSupportingFields takes two field numbers with their amounts in one call. Here
                // 106 gets the pension adjustment and 107 gets the spousal plan amount.
                FFSupportingFields(returnRecord, 106, client.Schedule3[(int)TTISched3.r_PensionAdjustment], 107, client.Schedule3[(int)TTISched3.r_PensionAdjustmentSpousalPlan], ErrItems);
                // Fields 109 and 110 form one pair, taken from two Schedule 3 amounts.
                FFSupportingFields(returnRecord, 109, client.Schedule3[(int)TTISched3.r_WorkersCompenationBenefit], 110, client.Schedule3[(int)TTISched3.r_SocialAssistancePayment], ErrItems);
                // Fields 113 to 117 each send one T1 amount with the flag true. None of them has a
                // check of its own.
                FFNumber(returnRecord, 113, client.T1[(int)TTI1.r_119DevelopmentalDisabilityAmount], true, ErrItems);
                FFNumber(returnRecord, 114, client.T1[(int)TTI1.r_120LimitedWorkingIncome], true, ErrItems);
                FFNumber(returnRecord, 115, client.T1[(int)TTI1.r_121OtherIncome], true, ErrItems);
                FFNumber(returnRecord, 116, client.T1[(int)TTI1.r_122EIAndOtherAccountsDeduction], true, ErrItems);
                FFNumber(returnRecord, 117, client.T1[(int)TTI1.r_123PenaltyOnAccountWithdrawal], true, ErrItems);
                // Fields 119 to 122 take the four T1 amounts named for the spouse, in the order
                // shown.
                FFNumber(returnRecord, 119, client.T1[(int)TTI1.rSpouseGrossRoyaltyInc], true, ErrItems);
                FFNumber(returnRecord, 120, client.T1[(int)TTI1.rSpouseGrossPensionSuperIncome], true, ErrItems);
                FFNumber(returnRecord, 121, client.T1[(int)TTI1.rSpouseEarnedIncome], true, ErrItems);
                FFNumber(returnRecord, 122, client.T1[(int)TTI1.rSpouseOtherIncome], true, ErrItems);
                // Fields 123 and 124 form another Schedule 3 pair, built like 109 and 110 but from
                // the spouse-named members.
                FFSupportingFields(returnRecord, 123, client.Schedule3[(int)TTISched3.rSpouseWorkersCompensBen], 124, client.Schedule3[(int)TTISched3.rSpouseSocialAssistancePymts], ErrItems);
                FFNumber(returnRecord, 125, client.T1[(int)TTI1.rSpousal_RRSPContributions], true, ErrItems);
                // FFDependantFields and FFSupportingFields take two field/value pairs at a time.
                // Keep each pair together when you move lines.
                FFDependantFields(returnRecord, 126, client.T1[(int)TTI1.r_26CDividendTax], 160, client.T1[(int)TTI1.r_26BRecoveryFarmFishingProperty], ErrItems);
                FFNumber(returnRecord, 127, client.T1[(int)TTI1.r_27AForeignIncome], true, ErrItems);
                // The pair is passed with 156 first and 128 second. The argument positions, not
                // the numeric order, decide which amount each field receives.
                FFSupportingFields(returnRecord, 156, client.T1[(int)TTI1.r_26ATaxableCapGains], 128, client.T1[(int)TTI1.r_27BProvTaxUnusedInvestTaxCr], ErrItems);
                FFNumber(returnRecord, 129, client.T1[(int)TTI1.r_28OtherIncome], true, ErrItems);
                FFNumber(returnRecord, 130, client.T1[(int)TTI1.rSup_CRAtoRepay], true, ErrItems);
                // When the override total is positive, field 131 also includes T1170 pension
                // income. Otherwise only the Schedule 3 amount is sent.
                if (client.Schedule3[(int)TTISched3.r_AUOverrideLineTotal]> 0)
                    FFSupportingFields(returnRecord, 131, client.Schedule3[(int)TTISched3.r_PensionIncome] + client.T1170[(int)TTI1170.rPensionIncome], 132, client.Schedule3[(int)TTISched3.r_PartAOncCosts], ErrItems);
                else
                    FFSupportingFields(returnRecord, 131, client.Schedule3[(int)TTISched3.r_PensionIncome], 132, client.Schedule3[(int)TTISched3.r_PartAOncCosts], ErrItems);
                // Fields 135 and 162 go to FFDependantFields as one pair, in the same way as 126
                // and 160 above.
                FFDependantFields(returnRecord, 135, client.T1[(int)TTI1.rPartage], 162, client.T1[(int)TTI1.rPartageSpouse], ErrItems);
                FFSupportingFields(returnRecord, 136, client.Schedule3[(int)TTISched3.r_DisabilityPensionCPP], 138, client.Schedule3[(int)TTISched3.r_DisabilityPensionQPP], ErrItems);
                // The amount for field 164 is read from T1 by raw index 39, not by a named member.
                // The same raw index is tested again in the Quebec check for field 379.
                FFDependantFields(returnRecord, 137, client.T1[(int)TTI1.r_27EOtherPension], 164, client.T1[39], ErrItems);
                FFDependantFields(returnRecord, 139, client.T1[(int)TTI1.r_27GOtherWithRefTaxOwing], 166, client.T1[(int)TTI1.r_27GOtherWithRefTaxOwingSpouse], ErrItems);
                FFDependantFields(returnRecord, 141, client.T1[(int)TTI1.rSplitPensionInc], 168, client.T1[(int)TTI1.r_26CDividendTaxCreditSpouse], ErrItems);
                FFDependantFields(returnRecord, 143, client.T1[(int)TTI1.r_26DTotalPaidOnPrescribedForm], 170, client.T1[(int)TTI1.r146TotalPaidOnPrescribedFormSpgSup], ErrItems);
                FFNumber(returnRecord, 144, client.T1[(int)TTI1.r_27HUnused_IncTaxCrAbatmnt], true, ErrItems);
                FFNumber(returnRecord, 145, client.T1[(int)TTI1.r_RESP_IncTaxCr], true, ErrItems);
                FFNumber(returnRecord, 146, client.T1[(int)TTI1.r_147OtherPaymentCredit], true, ErrItems);

                // Field 150 sends the principal residence designation. The same amount is added
                // into X_xxx_value near the end, which drives the 99915 and 1040 checks.
                FFNumber(returnRecord, 150, client.T1[(int)TTI1.rPrincipleResidenceDesignation], true, ErrItems);
                // Same pattern for field 151. A positive Schedule3[54] adds the T1170 OAS net
                // repayment amount.
                if (client.Schedule3[54] > 0)
                    FFSupportingFields(returnRecord, 151, client.Schedule3[(int)TTISched3.r_OldAgeSecurity] + client.T1170[(int)TTI1170.rOldAgeSecurNetRepaymentRefund], 153, client.Schedule3[(int)TTISched3.r_AboriginalAmt], ErrItems);
                else
                    FFSupportingFields(returnRecord, 151, client.Schedule3[(int)TTISched3.r_OldAgeSecurity], 153, client.Schedule3[(int)TTISched3.r_AboriginalAmt], ErrItems);
                // Field 152 is written between the two FFSupportingFields calls for 151/153 and
                // 154/155, so the call order does not follow field numbers here.
                FFNumber(returnRecord, 152, client.T1[(int)TTI1.rMedicalExpenseSupplement], true, ErrItems);
                FFSupportingFields(returnRecord, 154, client.Schedule3[(int)TTISched3.r_FirstHomeSuperWithdrawalAmount], 155, client.Schedule3[(int)TTISched3.r_FederalTaxWithheld], ErrItems);
                // Fields 158 to 174 come from Schedule 3 and are each sent as one amount with the
                // flag true.
                FFNumber(returnRecord, 158, client.Schedule3[(int)TTISched3.r_AUWorkingIncomeTaxBenefit], true, ErrItems);
                FFNumber(returnRecord, 159, client.Schedule3[(int)TTISched3.r_AUAgeBasedCreditAmount], true, ErrItems);
                FFNumber(returnRecord, 161, client.Schedule3[(int)TTISched3.r_41TuitionEducationAmount], true, ErrItems);
                FFNumber(returnRecord, 173, client.Schedule3[(int)TTISched3.r_46SchoolSupplies], true, ErrItems);
                FFNumber(returnRecord, 174, client.Schedule3[(int)TTISched3.r_47CaregiverAmount], true, ErrItems);
                // Counts T3 groups with a nonzero first amount. The count is used only to force
                // field 176 below.
                int invNum = 0;
                // GroupCount bounds the loop, so an empty T3 table leaves invNum at 0, and only a
                // nonzero Schedule 3 amount can then raise field 176 to 1.
                for (int schedX = 0; schedX < client.T3Table.GroupCount; schedX++)
                {
                    // The cast to TSingleGroup gives access to R. Only index 1 of each group is
                    // tested, and a negative value counts as well because the test is for nonzero.
                    if (((TSingleGroup) client.T3Table[schedX]).R[1] != 0)
                        invNum += 1;
                }

                // rTITCLine1 starts as the stored amount. After the adjustment below, it is reused
                // to decide fields 5334 and 5365.
                decimal rTITCLine1 = client.Schedule3[(int)TTISched3.r_CIT_TIT_TaxSchedule];
                // A value strictly between -1 and 1 is raised to 1 when it is nonzero or any T3
                // investment exists. For example, 0.30 sends 1, and 0 with one investment sends 1.
                // Zero with no investments stays 0, and values of 1 or more pass unchanged.
                if (client.Schedule3[(int)TTISched3.r_CIT_TIT_TaxSchedule] < 1 && client.Schedule3[(int)TTISched3.r_CIT_TIT_TaxSchedule] > -1)
                {
                    if (client.Schedule3[(int)TTISched3.r_CIT_TIT_TaxSchedule] != 0 || invNum > 0)
                        rTITCLine1 = 1;
                }
                // Field 176 sends the adjusted value, not the raw Schedule 3 amount. For example,
                // -0.5 becomes 1, and -3 is sent unchanged.
                FFNumber(returnRecord, 176, rTITCLine1, true, ErrItems);
                FFNumber(returnRecord, 178, client.Schedule3[(int)TTISched3.r_CPP_CNTResidentsOfChile], true, ErrItems);

                FFNumber(returnRecord, 180, client.T1.R[(int)TTI1.r195Totp2RevTransitionalProvTaxCredit], true, ErrItems);
                // Fields 180 and 185 read T1 through R, and the lines that follow use the plain
                // indexer. Both give the amount at the named index.
                FFNumber(returnRecord, 185, client.T1.R[(int)TTI1.r_AlbertaRoyaltyTaxCredit], true, ErrItems);
                FFNumber(returnRecord, 206, client.T1[(int)TTI1.r_401RRSPPaid], true, ErrItems);
                FFNumber(returnRecord, 207, client.T1[(int)TTI1.r_40LPPAndRITOption], true, ErrItems);
                FFNumber(returnRecord, 208, client.T1[(int)TTI1.r_40GAmateurSportPurchases], true, ErrItems);
                FFNumber(returnRecord, 210, client.T1[(int)TTI1.r_40IEventExpenses], true, ErrItems);
                FFNumber(returnRecord, 212, client.T1[(int)TTI1.r_42PrescribedZoneRes], true, ErrItems);

                // Fields 213 to 215 are sent unconditionally, like the other plain FFNumber lines
                // around them.
                FFNumber(returnRecord, 213, client.T1[(int)TTI1.rDeductionsFromIncomeTotal], true, ErrItems);
                FFNumber(returnRecord, 214, client.T1[(int)TTI1.r_43AShelterCosts], true, ErrItems);
                FFNumber(returnRecord, 215, client.T1[(int)TTI1.r_131CaregiverAmount], true, ErrItems);

                FFNumber(returnRecord, 217, client.T1[(int)TTI1.r_45EmplOnlyEIPremiumsPaid], true, ErrItems);
                // EI premiums reported with no union dues raise 90228.
                if (client.T1[(int)TTI1.r_45EmplOnlyEIPremiumsPaid] > 0 && client.T1[(int)TTI1.r_44UnionDues] == 0)
                    AddError(90228, ErrItems);
                FFNumber(returnRecord, 219, client.T1[(int)TTI1.r_46DeductFromIncCert], true, ErrItems);
                // In this pair the field numbers are given as 230 first and 220 second.
                FFSupportingFields(returnRecord, 230, client.T1[(int)TTI1.r_CreditsToBeTransferred], 220, client.T1[(int)TTI1.r_48AddtlDeductionInclNetIncLossRes], ErrItems);
                FFNumber(returnRecord, 221, client.T1[(int)TTI1.r_50AOtherVehicleAllowance], true, ErrItems);
                // FFDollar takes no flag argument, unlike FFNumber. Fields 222, 223 and 235 in
                // this stretch go through it.
                FFDollar(returnRecord, 222, client.T1[(int)TTI1.r_49LoanInterestInvestOrg], ErrItems);
                FFDollar(returnRecord, 223, client.T1[(int)TTI1.r_48ClergyResDeduction], ErrItems);
                FFNumber(returnRecord, 224, client.T1[(int)TTI1.r_RC32OtherDeductions], true, ErrItems);

                // Field 228 sends the union dues amount that the 90228 check above reads. The
                // check runs before the field is written, so that order carries no dependency.
                FFNumber(returnRecord, 228, client.T1[(int)TTI1.r_44UnionDues], true, ErrItems);
                FFNumber(returnRecord, 229, client.T1[(int)TTI1.r_TotalDeductions], true, ErrItems);
                FFNumber(returnRecord, 231, client.T1[(int)TTI1.rOtherExpTotal_RC88], true, ErrItems);
                FFNumber(returnRecord, 232, client.T1[(int)TTI1.r_ChildrensArtAndCultureCreditExpenses], true, ErrItems);
                FFDollar(returnRecord, 235, client.T1[(int)TTI1.r_HousingLossesCarryForAmt], ErrItems);
                // Field 240 is written before the 2198 comparison, so an amount that is too large
                // is still sent.
                FFNumber(returnRecord, 240, client.Schedule7[(int)TTISched7.r_NonCapitalLossesWaterOnly], true, ErrItems);
                // The water-only non-capital loss may not exceed the amount on line 208.
                if (client.Schedule7[(int)TTISched7.r_NonCapitalLossesWaterOnly] > client.T1[(int)TTI1.r_40GAmateurSportPurchases])
                    AddError(2198, ErrItems);
                FFNumber(returnRecord, 245, client.Schedule7[(int)TTISched7.r247CapGainWaterOnly], true, ErrItems);
                FFNumber(returnRecord, 246, client.Schedule7[(int)TTISched7.r_252CapGainWaterOnly], true, ErrItems);
                FFNumber(returnRecord, 247, client.Schedule7[(int)TTISched7.r_254CapGainWaterOnly], true, ErrItems);
                // Field 244 is written after fields 245 to 247. Each call names its own field
                // number.
                FFNumber(returnRecord, 244, client.T1[(int)TTI1.rPensionIncomeForWater], true, ErrItems);

                FFNumber(returnRecord, 248, client.T1[(int)TTI1.r255HomeBuyerPlanWater], true, ErrItems);
                FFNumber(returnRecord, 249, client.T1[(int)TTI1.r256LifelongLearningPlanWtr], true, ErrItems);
                FFNumber(returnRecord, 250, client.T1[(int)TTI1.r_DisabilitySuppOptWater], true, ErrItems);
                // The second condition for 90250 reads T1 by raw index 50.
                if (client.T1[(int)TTI1.r_DisabilitySuppOptWater] > 0 && client.T1[50] == 0)
                    AddError(90250, ErrItems);
                FFNumber(returnRecord, 251, client.T1[(int)TTI1.rRepaySocialBenefitIfMoreThanNetIncomeWater], true, ErrItems);
                // Field 252 is read from T1EFILE rather than T1, unlike its neighbours.
                FFNumber(returnRecord, 252, client.T1EFILE[(int)TTI1EFILE.r_206PartnershipLossesFromPreviousYear], true, ErrItems);
                FFNumber(returnRecord, 253, client.T1[(int)TTI1.r260YukonTerritoryIndianResidence], true, ErrItems);
                FFNumber(returnRecord, 254, client.T1[(int)TTI1.r262DepletionAllowanceWater], true, ErrItems);
                FFNumber(returnRecord, 255, client.T1[(int)TTI1.r263NonArableFarmLandWater], true, ErrItems);
                FFNumber(returnRecord, 256, client.T1[(int)TTI1.r264EmploymentExpensesNL], true, ErrItems);

                // Checkbox bytes are cast to decimal and sent with the flag false, unlike the
                // money lines.
                FFNumber(returnRecord, 259, (decimal)client.Schedule7.B[(int)TTISched7.iaGainWaterOnly], false, ErrItems);
                FFNumber(returnRecord, 260, client.T1[(int)TTI1.r275PartialUseOfYourHomeWater], true, ErrItems);
                FFNumber(returnRecord, 262, client.Schedule7[(int)TTISched7.r280UndepClassOne], true, ErrItems);
                FFNumber(returnRecord, 263, client.Schedule7[(int)TTISched7.r289UndepClassThree], true, ErrItems);
                // Field 264 casts its Schedule 7 byte to decimal and sends it with the flag false,
                // the same way as field 259.
                FFNumber(returnRecord, 264, (decimal)client.Schedule7.B[(int)TTISched7.iaNonArableFarmLand], false, ErrItems);

                FFNumber(returnRecord, 266, (decimal)client.T1.B[(int)TTI1.iaResidentsOfChile], false, ErrItems);
                // A return where this answer is 0 always gets 1080.
                if(client.T1.B[(int)TTI1.iaResidentsOfChile] == 0)
                    AddError(1080, ErrItems); //checkBoxOnResidentChile

                // Schedule 1
                FFNumber(returnRecord, 300, client.Schedule1[(int)TTISched1.r1895ReducePensionSplitWorksheet], true, ErrItems);
                // Fields 300 and 301 are the first Schedule 1 fields, and both are sent
                // unconditionally.
                FFNumber(returnRecord, 301, client.Schedule1[(int)TTISched1.r3230_1895_25], true, ErrItems);
                FFNumber(returnRecord, 303, client.Schedule1[(int)TTISched1.rSpousalAmount], true, ErrItems);
                // Both the spousal amount and the eligible dependant amount are checked against
                // SpousalAmountMaximum.
                if (client.Schedule1[(int)TTISched1.rSpousalAmount] > TaxConstants.SpousalAmountMaximum)
                    AddError(2038, ErrItems);
                FFNumber(returnRecord, 305, client.Schedule1[(int)TTISched1.rEligibDependant], true, ErrItems);
                if (client.Schedule1[(int)TTISched1.rEligibDependant] > TaxConstants.SpousalAmountMaximum)
                    AddError(2168, ErrItems);
                FFNumber(returnRecord, 306, client.Schedule1[(int)TTISched1.rSpousalEligibDependantReduction], true, ErrItems);
                // Fields 308 and 310 come from T1EFILE amounts and are sent through FFDollar.
                FFDollar(returnRecord, 308, client.T1EFILE[(int)TTI1EFILE.rForeign_May1st_RC9], ErrItems);
                FFDollar(returnRecord, 310, client.T1EFILE[(int)TTI1EFILE.rForeign_Oct31st_RC10], ErrItems);
                // Field 312 is sent only when CPP/QPP is due and no designated plan payment
                // exists.
                if(client.Schedule1[(int)TTISched1.rCPPQPPDueIfSelfEmpl] > 0 && client.T1EFILE[(int)TTI1EFILE.r_DesignatedPlanOrFundPayment] == 0)
                    FFDollar(returnRecord, 312, client.Schedule1[(int)TTISched1.rCPPQPPDueIfSelfEmpl], ErrItems);
                FFNumber(returnRecord, 313, client.Schedule1[(int)TTISched1.r31EDisabilityAmt], true, ErrItems);
                FFNumber(returnRecord, 314, client.Schedule1[(int)TTISched1.rAgeAmount], true, ErrItems);
                // Fields 315 to 319 are sent unconditionally from Schedule 1. Field 317 reads
                // through R with FFDollar.
                FFNumber(returnRecord, 315, client.Schedule1[(int)TTISched1.rMedExpense], true, ErrItems);
                FFNumber(returnRecord, 316, client.Schedule1[(int)TTISched1.r1DonationsAndGiftsResidual], true, ErrItems);
                FFDollar(returnRecord, 317, client.Schedule1.R[(int)TTISched1.rTotalDonationsFed], ErrItems);
                FFNumber(returnRecord, 318, client.Schedule1[(int)TTISched1.r35CPPAndEIEarnedNotElsewhere], true, ErrItems);
                FFNumber(returnRecord, 319, client.Schedule1[(int)TTISched1.rNetFederalTaxCredits], true, ErrItems);
                // Fields 320 to 322 and 327 come from Schedule 11, placed between the Schedule 1
                // fields in field-number order.
                FFNumber(returnRecord, 320, client.Schedule11[(int)TTISched11.rR3_Employee_Cnt], true, ErrItems);
                FFNumber(returnRecord, 321, client.Schedule11[(int)TTISched11.rPartAQPPExlTotal], true, ErrItems);
                FFNumber(returnRecord, 322, client.Schedule11[(int)TTISched11.rR1_QPP_EmplovirCnt], true, ErrItems);
                FFNumber(returnRecord, 323, client.Schedule1[(int)TTISched1.rAllow_EmploymentDeduction], true, ErrItems);
                FFNumber(returnRecord, 324, client.Schedule1[(int)TTISched1.rNondeductible], true, ErrItems);
                // Field 326 reads Schedule 1 at the iNeedsTable index as an amount and sends it
                // with the flag true.
                FFNumber(returnRecord, 326, client.Schedule1[(int)TTISched1.iNeedsTable], true, ErrItems);

                FFNumber(returnRecord, 327, client.Schedule11[(int)TTISched11.rQPPExmptAmt], true, ErrItems);
                // Field 330 sends the foreign income reduction that the 70332 check below also
                // reads.
                FFNumber(returnRecord, 330, client.Schedule1[(int)TTISched1.rReductionForeignIncome], true, ErrItems);
                FFNumber(returnRecord, 331, client.Schedule1[(int)TTISched1.rF_TOTAL_CPP_QPPDue], true, ErrItems);
                FFNumber(returnRecord, 332, client.Schedule1[(int)TTISched1.rTOTAL_CPP_QPPDue], true, ErrItems);
                // Field 332 without 331 and without a foreign income reduction raises 70332.
                if (client.Schedule1[(int)TTISched1.rTOTAL_CPP_QPPDue] > 0 && client.Schedule1[(int)TTISched1.rF_TOTAL_CPP_QPPDue] == 0 && client.Schedule1[(int)TTISched1.rReductionForeignIncome] == 0)
                    AddError(70332, ErrItems); // Abnormal submission - An amount is entered on line 332 but line 331 is not completed and there is no reduction for foreign income.
                // Fields 333, 334, 337 and 339 to 342 come from Schedule 9, interleaved by field
                // number with the Schedule 1 fields 335 and 338.
                FFNumber(returnRecord, 333, client.Schedule9[(int)TTISched9.rDividendTaxCredit], true, ErrItems);
                FFNumber(returnRecord, 334, client.Schedule9[(int)TTISched9.rDividendTaxCredit2], true, ErrItems);
                FFNumber(returnRecord, 335, client.Schedule1[(int)TTISched1.r40PensionIncomeAmt], true, ErrItems);
                FFNumber(returnRecord, 337, client.Schedule9[(int)TTISched9.rOtherCredits], true, ErrItems);
                FFNumber(returnRecord, 338, client.Schedule1[(int)TTISched1.rBasicPersonalAmt_49], true, ErrItems);
                FFNumber(returnRecord, 339, client.Schedule9[(int)TTISched9.rNonrefundableTaxCredits], true, ErrItems);
                FFNumber(returnRecord, 340, client.Schedule9[(int)TTISched9.rTaxDeducted], true, ErrItems);
                FFNumber(returnRecord, 342, client.Schedule9[(int)TTISched9.rBalanceOwing], true, ErrItems);
                FFNumber(returnRecord, 349, client.Schedule1[(int)TTISched1.r_AmtForDiscoveryActivities], true, ErrItems);
                FFNumber(returnRecord, 350, client.Schedule1[(int)TTISched1.rCorpInvestSpecialGrant], true, ErrItems);

                // Fields 351 to 361 are sent only when the reduced activity level is positive. A
                // missing operating quarter sends 1, as the existing comment notes.
                if (client.Schedule2[(int)TTISched2.rReducedActivityLevel] > 0)
                {
                    if(client.Schedule2[(int)TTISched2.rQtrOfYearOperating] > 0)
                        FFNumber(returnRecord, 351, client.Schedule2[(int)TTISched2.rQtrOfYearOperating], true, ErrItems);
                    else
                        FFNumber(returnRecord, 351, 1, true, ErrItems); // 1 = 100%
                    // Inside this block, field 361 is written before 355, 357 and 360. Each call
                    // names its own field.
                    FFNumber(returnRecord, 353, client.Schedule2[(int)TTISched2.rNBasedSBDApprovedGrossInc], true, ErrItems);
                    FFNumber(returnRecord, 361, client.Schedule2[(int)TTISched2.r438YTD_ExpensesPaidToNonResidents], true, ErrItems);
                    FFNumber(returnRecord, 355, client.Schedule2[(int)TTISched2.rNBasedSBDActiveBusinessLimit], true, ErrItems);
                    FFNumber(returnRecord, 357, client.Schedule2[(int)TTISched2.r30_6_13_ManufacturingEquity_Nature], true, ErrItems);
                    FFNumber(returnRecord, 360, client.Schedule2[(int)TTISched2.r6_2005Unused_Cr_SBDReduct], true, ErrItems);
                }

                FFNumber(returnRecord, 362, client.Schedule1[(int)TTISched1.rBasicPersonalAmt], true, ErrItems);
                FFNumber(returnRecord, 363, client.Schedule1[(int)TTISched1.r45BasicPersonalAmtGST], true, ErrItems);
                FFNumber(returnRecord, 364, client.Schedule1[(int)TTISched1.rYouthFitness], true, ErrItems);
                FFNumber(returnRecord, 365, client.Schedule1[(int)TTISched1.rSR_NER_FTT], true, ErrItems);
                // Field 366 is the only Schedule 1 amount in this run that is sent with the flag
                // false.
                FFNumber(returnRecord, 366, client.Schedule1[(int)TTISched1.rBurstPipe], false, ErrItems);
                FFNumber(returnRecord, 367, client.Schedule1[(int)TTISched1.rTaxPaidForeignResidents], true, ErrItems);
                FFNumber(returnRecord, 369, client.Schedule1[(int)TTISched1.rCrAmtHighValHomeYT], true, ErrItems);
                FFNumber(returnRecord, 370, client.Schedule1[(int)TTISched1.rC333FederalTrulPaid], true, ErrItems);
                // Error 1020 depends only on this T1EFILE byte being exactly 1. It does not depend
                // on the fields written around it.
                if(client.T1EFILE.B[(int)TTI1EFILE.iaT1135T1134] == 1)
                    AddError(1020, ErrItems);
                // Field 371 for Quebec is forced to 1 when the provincial amount is 0, any of
                // lines 37 to 45 is nonzero and no positive self-employed QPP is due. Outside
                // Quebec it is sent only as 1, and only when the flag equals 1.
                if (provCode == T1Province.Quebec)
                {
                    if (client.Schedule8[(int)TTISched8.b413ProvAmount] == 0 && client.T1.NCSum(37, 39, 41, 43, 45) != 0 && MathUtil.CFindPos(client.TP1ScheduleL.R[(int)TTITP1SchedL.rQPPDueOnSelf]) == 0)
                        FFNumber(returnRecord, 371, 1, true, ErrItems);
                    else
                        FFNumber(returnRecord, 371, client.Schedule8[(int)TTISched8.b413ProvAmount], true, ErrItems);
                }
                // Outside Quebec, a flag other than exactly 1 leaves field 371 out altogether.
                if(provCode != T1Province.Quebec) 
                    if (client.T1EFILE[(int)TTI1EFILE.r102003FTTUn] == 1)
                        FFNumber(returnRecord, 371, 1, true, ErrItems);

                FFNumber(returnRecord, 373, client.Schedule8[(int)TTISched8.b414ProvNonRefundableCredits], true, ErrItems);
                // Fields 375 and 376 are Schedule 1 amounts sent through FFDollar.
                FFDollar(returnRecord, 375, client.Schedule1[(int)TTISched1.rNL_FIRST_TIME_DONORS], ErrItems);
                FFDollar(returnRecord, 376, client.Schedule1[(int)TTISched1.rNL_CARE_GIVERS], ErrItems);
                FFNumber(returnRecord, 377, client.Schedule10[(int)TTISched10.rPreOMaritimeProvinceFlag], true, ErrItems);

                // Field 378 is sent before the Quebec branch for field 379 and does not depend on
                // it.
                FFDollar(returnRecord, 378, client.Schedule1[(int)TTISched1.r42PensionIncomeAmt_2016], ErrItems);
                // For Quebec below 1, field 379 is sent as 1 only when a split or pension line is
                // nonzero, and is otherwise omitted. Quebec at 1 or more, and every other
                // province, send the Schedule 10 amount.
                if (provCode == T1Province.Quebec && client.Schedule10[(int)TTISched10.rHSTFITaxPayable] < 1)
                {
                    // The ten lines tested here are the same T1 amounts sent earlier through the
                    // FFDependantFields pairs for fields 135 to 170. Any one of them being nonzero
                    // is enough.
                    if (client.T1[(int)TTI1.rPartageSpouse] != 0 || client.T1[(int)TTI1.rPartage] != 0 || client.T1[39] != 0 || client.T1[(int)TTI1.r_27EOtherPension] != 0 || client.T1[(int)TTI1.r_27GOtherWithRefTaxOwingSpouse] != 0 || client.T1[(int)TTI1.r_27GOtherWithRefTaxOwing] != 0 || client.T1[(int)TTI1.r_26CDividendTaxCreditSpouse] != 0 || client.T1[(int)TTI1.rSplitPensionInc] != 0 || client.T1[(int)TTI1.r146TotalPaidOnPrescribedFormSpgSup] != 0 || client.T1[(int)TTI1.r_26DTotalPaidOnPrescribedForm] != 0)
                        FFNumber(returnRecord, 379, 1, true, ErrItems);
                }
                else
                    FFNumber(returnRecord, 379, client.Schedule10[(int)TTISched10.rHSTFITaxPayable], true, ErrItems);

                // Field 380 is sent only for Quebec. It is forced to 1 when employment income is
                // below 1 and line 22 is positive, and is otherwise capped at PPIPMaxEarnings.
                if (provCode == T1Province.Quebec)
                {
                    if (client.Schedule10[(int)TTISched10.rREEmploymentIncome] < 1 && client.T1[(int)TTI1.r_22CapitalGainsMinusDeduction] > 0)
                        FFNumber(returnRecord, 380, 1, true, ErrItems);
                    else
                    {
                        // The cap uses a strict greater-than. Income equal to PPIPMaxEarnings is
                        // sent unchanged, while anything above it sends only the maximum.
                        if (client.Schedule10[(int)TTISched10.rREEmploymentIncome] > TaxConstants.PPIPMaxEarnings )
                            FFNumber(returnRecord, 380, TaxConstants.PPIPMaxEarnings, true, ErrItems);
                        else
                            FFNumber(returnRecord, 380, client.Schedule10[(int)TTISched10.rREEmploymentIncome], true, ErrItems);
                    }
                }

                // Only the positive part of the difference counts, before the T2038 amount is
                // added. For example, 500 - 800 gives 0, so only the T2038 amount is sent. 900 -
                // 800 gives 100 plus that amount.
                decimal F406 = MathUtil.CFindPos(client.Schedule1[(int)TTISched1.r42PensionIncomeAmt_51] - client.Schedule1[(int)TTISched1.r42PensionIncomeAmt_16]) + client.T2038[(int)TTI2038.iAUSimplifiedMethodPensionAmount];

                // Field 406 receives F406 as computed, so it is 0 only when the difference is not
                // positive and the T2038 amount is 0.
                FFDollar(returnRecord, 406, F406, ErrItems);
                // Field 409 is the only FFNumber call in this run of Schedule 1 amounts. Its
                // neighbours go through FFDollar.
                FFNumber(returnRecord, 409, client.Schedule1[(int)TTISched1.rAmtDuesProfOrgan], true, ErrItems);
                FFDollar(returnRecord, 410, client.Schedule1[(int)TTISched1.rNL_CHARITY_FOREST], ErrItems);
                FFDollar(returnRecord, 412, client.Schedule1[(int)TTISched1.rNL_VETERANS], ErrItems);
                FFNumber(returnRecord, 413, client.Schedule1[(int)TTISched1.rAmtPhysicalFitness], true, ErrItems);
                // Adoption expenses with no physical fitness amount raise 408.
                if (client.Schedule1[(int)TTISched1.rAmt_434_AdoptionExpenses] > 0 && client.Schedule1[(int)TTISched1.rAmtPhysicalFitness] == 0)
                    AddError(408, ErrItems);

                FFDollar(returnRecord, 414, client.Schedule1[(int)TTISched1.rAmt_434_AdoptionExpenses], ErrItems);
                // Fields 415 to 427 are Schedule 1 amounts sent through FFDollar without any
                // condition.
                FFDollar(returnRecord, 415, client.Schedule1[(int)TTISched1.rNL_ACCESSIBILITY], ErrItems);
                FFDollar(returnRecord, 417,   client.Schedule1[(int)TTISched1.rNL_MUSICAL_INSTRUMENT_ACQUISITION], ErrItems);
                FFDollar(returnRecord, 418, client.Schedule1[(int)TTISched1.rNL_MUSICAL_INSTRUMENT_DONATE],ErrItems);
                FFDollar(returnRecord, 424, client.Schedule1[(int)TTISched1.rNL_COMMERCIAL_FARM_PROD], ErrItems);
                FFDollar(returnRecord, 425, client.Schedule1[(int)TTISched1.rNL_ENTERTAINERS], ErrItems);
                FFDollar(returnRecord, 427, client.Schedule1[(int)TTISched1.r621_801_NL_MINERAL_EXPNDTRS], ErrItems);
                FFDollar(returnRecord, 428, client.T1[(int)TTI1.r_DesignatedEducationalInstitutionAmt], ErrItems);
                // Field 431 sends the remittance amount summed over all T2209 copies by SumForms.
                FFDollar(returnRecord, 431, client.T2209.SumForms((Int32)TTI2209MF.rRemittance), ErrItems);
                FFDollar(returnRecord, 432, client.T1[(int)TTI1.r_TotalImmigrantInvestorsAmount], ErrItems);
                // Page1Item433 accumulates over every T2209 copy first. Only afterwards does the
                // remittance test decide whether field 433 is sent at all.
                decimal Page1Item433 = 0;
                // Adds the truncated pool value of each copy whose BB amount is positive. Copies
                // with BB at 0 or less add nothing.
                for (int i = 0; i < client.T2209.CopyCount; i++) {
                    // The condition is evaluated inside Truncate. A copy with a positive BB amount
                    // and a pool of 12.7 adds 12. A negative pool on such a copy is added too,
                    // truncated toward zero.
                    Page1Item433 += Math.Truncate(client.T2209[(int) i][(int)TTI2209MF.rBBAmounts] > 0 ? client.T2209[(int) i][(int)TTI2209MF.rStringsManufacturingPool] : 0);
                }

                // Field 433 is sent only when both remittances are positive, and never below 1.
                // For example, a sum of 0 sends 1.
                if (client.T2209S[(int)TTI2209S.rRemittanceToFDR] > 0 && client.T2209S[(int)TTI2209S.rRemittanceToNAT] > 0)
                    FFNumber(returnRecord, 433, Math.Max(Page1Item433, 1), true, ErrItems);
                // Fields 435 to 440 are sent through FFDollar for every province. The 90440 check
                // below concerns only field 440's amount.
                FFDollar(returnRecord, 435, client.T1[(int)TTI1.r_NL_ANNUITY_FUNDING_AMOUNT], ErrItems);
                FFDollar(returnRecord, 437, client.T1[(int)TTI1.r_NL_RESOURCE_SELF_EMPLOYMENT], ErrItems);
                FFDollar(returnRecord, 438, client.T1[(int)TTI1.r_NL_HOME_CHILD_CARE], ErrItems);
                FFDollar(returnRecord, 440, client.T1[(int)TTI1.r_NL_Pooled_Contribution_Amount], ErrItems);
                // Outside Quebec, any positive pooled amount raises 90440.
                if(provCode != T1Province.Quebec && client.T1[(int)TTI1.r_NL_Pooled_Contribution_Amount] > 0)
                    AddError(90440, ErrItems); // Value cannot be greater than 0.
                // Fields 441 to 453 are more T1 amounts sent through FFDollar without conditions.
                FFDollar(returnRecord, 441, client.T1[(int)TTI1.rNL_BioUnivTel_Amount], ErrItems);
                FFDollar(returnRecord, 448, client.T1[(int)TTI1.r_NL_MEDICAL_EXTRA_EXPENSES], ErrItems);
                FFDollar(returnRecord, 450, client.T1[(int)TTI1.r_NL_HOME_BUYERS], ErrItems);
                FFDollar(returnRecord, 452, client.T1[(int)TTI1.r_435_Newf_Lab_Farm_Housing], ErrItems);
                FFDollar(returnRecord, 453, client.T1[(int)TTI1.r_NL_SANDBOX_AMOUNT], ErrItems);

                // The Schedule 6 block runs only when either spouse has positive Canadian-source
                // business income. Yes/no answers go out as 1 for yes and 2 for anything else.
                if (client.Schedule6[(int)TTISched6.rCanadaSourceBusinessIncome] > 0 || client.Schedule6[(int)TTISched6.rSpouseCanadaSourceBusinessIncome] > 0)
                {
                    // Each answer is tested for exactly 1, so an unanswered 0 also sends 2.
                    if (client.Schedule6.B[(int)TTISched6.iaNaturalizationCLSpouseExempt] == 1)
                        FFNumber(returnRecord, 381, 1, false, ErrItems);
                    else
                        FFNumber(returnRecord, 381, 2, false, ErrItems);
                    if (client.Schedule6.B[(int)TTISched6.iaNaturalizationCLIRExempt_2008_09] == 1)
                        FFNumber(returnRecord, 382, 1, false, ErrItems);
                    else
                        FFNumber(returnRecord, 382, 2, false, ErrItems);

                    // Fields 383 to 386 send four Schedule 6 amounts as stored, only inside this
                    // block.
                    FFNumber(returnRecord, 383, client.Schedule6[(int)TTISched6.rForeignSourceBusinessIncome], true, ErrItems);
                    FFNumber(returnRecord, 384, client.Schedule6[(int)TTISched6.r13a_ForeignSourceBusincEarnedInS2O], true, ErrItems);
                    FFNumber(returnRecord, 385, client.Schedule6[(int)TTISched6.rSpouseForeignSourceBusinessIncome], true, ErrItems);
                    FFNumber(returnRecord, 386, client.Schedule6[(int)TTISched6.r13c_SpouseFSourceBusIncomeEarnedInS2O], true, ErrItems);

                    // Marital status 1 or 2, a zero lesser amount and the 2008-09 exemption
                    // together force field 387 to 1.
                    if ((client.T1Info.B[(int)TTIInfo.iaMarital] == 1 || client.T1Info.B[(int)TTIInfo.iaMarital] == 2) && client.Schedule6[(int)TTISched6.rSpouseLesser_15_14_Amt] == 0 && client.Schedule6.B[(int)TTISched6.iaNaturalizationCLIRExempt_2008_09] == 1)
                        FFNumber(returnRecord, 387, 1, true, ErrItems);
                    else
                        FFNumber(returnRecord, 387, client.Schedule6[(int)TTISched6.rSpouseLesser_15_14_Amt], true, ErrItems);

                    // Fields 388 to 390 send Schedule 6 amounts as stored.
                    FFNumber(returnRecord, 388, client.Schedule6[(int)TTISched6.r15_Total_Foreign_Non_Business_Income], true, ErrItems);
                    FFNumber(returnRecord, 389, client.Schedule6[(int)TTISched6.r14a_ForeignDividends], true, ErrItems);
                    FFNumber(returnRecord, 390, client.Schedule6[(int)TTISched6.r16_T1Sched2_3_Can_Deduct_For_S6_13], true, ErrItems);

                    if (client.Schedule6.B[(int)TTISched6.iaNaturalizationCLSpouseExempt2013AndLater] == 1)
                        FFNumber(returnRecord, 391, 1, false, ErrItems);
                    else
                        FFNumber(returnRecord, 391, 2, false, ErrItems);

                    if (client.Schedule6.B[(int)TTISched6.iaNaturalizationCLIRExempt_2010_12] == 1)
                        FFNumber(returnRecord, 392, 1, false, ErrItems);
                    else
                        FFNumber(returnRecord, 392, 2, false, ErrItems);

                    // Field 394 is sent only when the 2008-09 exemption is answered 1.
                    if (client.Schedule6.B[(int)TTISched6.iaNaturalizationCLIRExempt_2008_09] == 1)
                    {
                        // The nested answer uses the same 1-or-2 coding as fields 381 and 382.
                        FFNumber(returnRecord, 394, client.Schedule6.B[(int)TTISched6.iaNaturalizationCLIR_FromCanada_Exempt] == 1 ? 1 : 2, false, ErrItems);
                    }

                }

                // Fields 454 to 457 are sent for every return through FFDollar.
                FFDollar(returnRecord, 454, client.T1[(int)TTI1.rMarinePractAmt], ErrItems);
                FFDollar(returnRecord, 456,  client.T1[(int)TTI1.rTradespersonAmt], ErrItems);
                FFDollar(returnRecord, 457, client.T1[(int)TTI1.r_460CIT_OR_TIT_Trust_Owed], ErrItems);
                // For an American institution, fields 460 to 462 are sent even when the length
                // checks fail. The name must be 5 characters and the province code 3 once
                // punctuation is stripped, and the code must not be empty.
                if (client.T1DD.B[2] == (int)DesignatedEducationalInstitution.American)
                {
                    // StripPunctuation runs before the length test, so punctuation does not count
                    // toward the 5 characters.
                    tempStr = StrUtil.StripPunctuation(client.T1.S[(int)TTI1.sInstName]);
                    if (tempStr.Length != 5)
                        AddError(1060, ErrItems);
                    // The stripped text is sent even when 1060 has been raised.
                    FFString(returnRecord, 460, tempStr, ErrItems);

                    // The province code is stripped and measured the same way. A length other than
                    // 3, including 0, raises 1061.
                    tempStr = StrUtil.StripPunctuation(client.T1.S[(int)TTI1.sProvCode]);
                    if (tempStr.Length != 3)
                        AddError(1061, ErrItems);
                    FFString(returnRecord, 461, tempStr, ErrItems);

                    // Only an empty institution code raises 1062. Any length above 0 passes.
                    tempStr = StrUtil.StripPunctuation(client.T1.S[(int)TTI1.sInstCode]);
                    if (string.IsNullOrEmpty(tempStr))
                        AddError(1062, ErrItems);
                    FFString(returnRecord, 462, tempStr, ErrItems);
                }
                // Only a stored value of exactly 1 sends 1. Every other value sends 0.
                FFNumber(returnRecord, 463, client.T1.B[(int)TTI1.iRemote] == 1 ? 1 : 0, false, ErrItems);
                // Field 491 compares the member class with the Class11 value, and field 492
                // compares it with a raw 2. Each sends 1 on a match and 0 otherwise.
                FFNumber(returnRecord, 491, client.T1DD.B[(int)TTI1DD.iaMemberClassType] == (int)MemberClassType.Class11 ? 1 : 0, false, ErrItems);
                FFNumber(returnRecord, 492, client.T1DD.B[(int)TTI1DD.iaMemberClassType] == 2 ? 1 : 0, false, ErrItems);
                // The three T1DD strings for fields 493 to 495 are sent for every return, with no
                // checks here.
                FFString(returnRecord, 493, client.T1DD.S[(int)TTI1DD.sIDESInstitutionNo], ErrItems);
                FFString(returnRecord, 494, client.T1DD.S[(int)TTI1DD.sFISInstId], ErrItems);
                FFString(returnRecord, 495, client.T1DD.S[(int)TTI1DD.sProvStateAcronym_RevTrans], ErrItems);

                if (provCode == T1Province.Ontario && client.T1[(int)TTI1.r459ADevelopingIndustriesAmount_RepTax] > 0)
                {
                    FFDollar(returnRecord, 465, client.T1[(int)TTI1.r459ADevelopingIndustriesAmount_RepTax], ErrItems);
                    FFDollar(returnRecord, 466, client.T1[(int)TTI1.r_460CIT_OR_TIT_Trust_Owed_NL], ErrItems);
                }
                // The beneficiary institution fields follow the same length rules as the American
                // institution block, with codes 1070, 1072 and 1073.
                if (client.T1DD.B[(int)TTI1DD.icOwnershipType] == (Int32)OwnershipType.CanadianEligibleBenificiaries)
                {
                    tempStr = StrUtil.StripPunctuation(client.T1DD.S[(int)TTI1DD.sBenInstName]);
                    if (tempStr.Length != 5) AddError(1070, ErrItems);
                    // The beneficiary name is sent even when 1070 has been raised.
                    FFString(returnRecord, 471, tempStr, ErrItems);

                    tempStr = StrUtil.StripPunctuation(client.T1DD.S[(int)TTI1DD.sBenProvCode]);
                    if (tempStr.Length != 3) AddError(1072, ErrItems);
                    FFString(returnRecord, 472, tempStr, ErrItems);

                    tempStr = StrUtil.StripPunctuation(client.T1DD.S[(int)TTI1DD.sBenInstInfo]);
                    if (string.IsNullOrEmpty(tempStr)) AddError(1073, ErrItems);
                    FFString(returnRecord, 473, tempStr, ErrItems);
                }

                // Fields 476 to 485 are T1 amounts sent through FFDollar for every return.
                FFDollar(returnRecord, 476, client.T1[(int)TTI1.rTransitNA], ErrItems);
                FFDollar(returnRecord, 479, client.T1[(int)TTI1.rASPP_NA], ErrItems);
                FFDollar(returnRecord, 484, client.T1[(int)TTI1.r_MineralFutureAddBudgetNA], ErrItems);
                FFDollar(returnRecord, 485, client.T1[(int)TTI1.r_MineralFutureAddBonusNA], ErrItems);

                // Fields 487 and 488 send T1EFILE amounts with the flag false.
                FFNumber(returnRecord, 487, client.T1EFILE[(int)TTI1EFILE.r_T1036XPAmount], false, ErrItems);
                FFNumber(returnRecord, 488, client.T1EFILE[(int)TTI1EFILE.rAselDispTimes10], false, ErrItems);
                // A NETFILE return always sends 2 here, whatever is stored.
                FFNumber(returnRecord, 490, isNetfile ? 2 : client.T1EFILE[(int)TTI1EFILE.rPageAdded], false, ErrItems);
                FFDollar(returnRecord, 5026, client.T1EFILE[(int)TTI1EFILE.r_DesignatedPlanOrFundPayment], ErrItems);
                // Fields 5027 and 5028 go through FFDollar, while 5029 goes through FFNumber with
                // the flag false.
                FFDollar(returnRecord, 5027, client.T1EFILE[(int)TTI1EFILE.rENDOW_r_1025WDS_CrUn], ErrItems);
                FFDollar(returnRecord, 5028, client.T1EFILE[(int)TTI1EFILE.rQCSummaryPage], ErrItems);
                FFNumber(returnRecord, 5029, client.T1EFILE[(int)TTI1EFILE.r_EnergyUtilitySystemsCr], false, ErrItems);

                // Field 5030 is written before its check, so a value other than 0 or 5 is sent and
                // also flagged with 45030.
                FFNumber(returnRecord, 5030, client.T1EFILE[(int)TTI1EFILE.r_InstalmentOption], false, ErrItems);
                // Only 0 and 5 are accepted for the instalment option.
                if (client.T1EFILE[(int)TTI1EFILE.r_InstalmentOption] != 0 && client.T1EFILE[(int)TTI1EFILE.r_InstalmentOption] != 5)
                    AddError(45030, ErrItems);

                FFDollar(returnRecord, 5031, client.T1EFILE[(int)TTI1EFILE.r_1207ContribFrShrsOrInvest], ErrItems);
                // Fields 5032 to 5034 are T1EFILE amounts sent through FFDollar.
                FFDollar(returnRecord, 5032, client.T1EFILE[(int)TTI1EFILE.r_1208_CG_CrUn], ErrItems);
                FFDollar(returnRecord, 5033, client.T1EFILE[(int)TTI1EFILE.r_PhysicalFitnessUn], ErrItems);
                FFDollar(returnRecord, 5034, client.T1EFILE[(int)TTI1EFILE.r_SR_NER_FTT_Un], ErrItems);

                // Field 5117 reads T1EFILE by raw index 76.
                FFNumber(returnRecord, 5117, client.T1EFILE[76], false, ErrItems);

                // Fields 5122 and 5123 are also written by the RC268 and RC269 blocks below, so
                // the order of these three blocks matters when more than one applies.
                if (client.RC267.R[(int)TTIRC267.rARCTax] > 0 || client.RC267.R[(int)TTIRC267.rERCTax] > 0)
                {
                    // The RC267 test reads through R, while the values are read through the plain
                    // indexer. Field 5122 gets the question value through that indexer.
                    FFNumber(returnRecord, 5122, client.RC267[(int)TTIRC267.iaAccelDepDispQuestion], true, ErrItems);
                    FFNumber(returnRecord, 5123, client.RC267[(int)TTIRC267.rERCTax], true, ErrItems);
                    FFNumber(returnRecord, 5124, client.RC267[(int)TTIRC267.rARCTax], true, ErrItems);
                }

                // The RC268 block never writes 5122, so only RC267 and RC269 write that field,
                // while all three blocks can write 5123.
                if (client.RC268.R[(int)TTIRC268.rARCTax] > 0 || client.RC268.R[(int)TTIRC268.r8MiningLossForYear] > 0)
                {
                    // A zero mining loss sends 1 in field 5123 so that the field is never blank
                    // while this block applies.
                    if (client.RC268[(int)TTIRC268.r8MiningLossForYear] == 0)
                        FFNumber(returnRecord, 5123, 1, true, ErrItems);
                    else
                        FFNumber(returnRecord, 5123, client.RC268[(int)TTIRC268.r8MiningLossForYear], true, ErrItems);

                    FFNumber(returnRecord, 5125, client.RC268[(int)TTIRC268.iaOptMineralExplor], true, ErrItems);
                }

                // The RC269 block is entered when the lottery question, raw R index 17 or the game
                // winnings tax is positive. Any one of the three is enough.
                if (client.RC269.R[(int)TTIRC269.iaLotSaleQuestion] > 0 || client.RC269.R[17] > 0 || client.RC269.R[(int)TTIRC269.rBalanceGameWinningsTax] > 0)
                {
                    FFNumber(returnRecord, 5118, client.RC269[(int)TTIRC269.iaGameQuestion], true, ErrItems);
                    FFNumber(returnRecord, 5119, client.RC269[(int)TTIRC269.rTaxOnGameWinningsTot], true, ErrItems);
                    FFNumber(returnRecord, 5120, client.RC269[(int)TTIRC269.iaLotSaleQuestion], true, ErrItems);
                    FFNumber(returnRecord, 5121, client.RC269[(int)TTIRC269.rTaxOnLessRestrictedGame], true, ErrItems);
                    FFNumber(returnRecord, 5122, client.RC269[(int)TTIRC269.iaIndianResReserve], true, ErrItems);
                    FFNumber(returnRecord, 5123, client.RC269[(int)TTIRC269.rBalanceGameWinningsTax], true, ErrItems);
                }

                FFNumber(returnRecord, 5229, client.T1EFILE.R[(int)TTI1EFILE.r70_1163PartnershipLossesFromCurrentYear], true, ErrItems);
                // Field 5230 is sent unconditionally from T1EFILE.
                FFNumber(returnRecord, 5230, client.T1EFILE[(int)TTI1EFILE.r_1013P32_or_mulSlipsMulTransSlips], true, ErrItems);

                // Only the first three T2209 groups are reported. Each sends its pool value with a
                // floor of 1, and only when both of its amounts are positive.
                if (client.T2209S[(int)TTI2209S.rRemittanceToFDR] > 0)
                {
                    // Groups.Count guards each index. A T2209 with only one group can send just
                    // fields 5277 and 5273.
                    if (client.T2209.Groups.Count > 0 && client.T2209[0][(int)TTI2209MF.rBBAmounts] > 0 && client.T2209[0][(int)TTI2209MF.rStringsManufacturingPool] > 0)
                    {
                        FFDollar(returnRecord, 5277, client.T2209[0][(int)TTI2209MF.rBBAmounts], ErrItems);
                        // Both amounts must already be positive, so Math.Max affects only a pool
                        // between 0 and 1, such as 0.4, which is sent as 1.
                        FFNumber(returnRecord, 5273, Math.Max(client.T2209[0][(int)TTI2209MF.rStringsManufacturingPool], 1), true, ErrItems);
                    }
                    if (client.T2209.Groups.Count > 1 && client.T2209[1][(int)TTI2209MF.rBBAmounts] > 0 && client.T2209[1][(int)TTI2209MF.rStringsManufacturingPool] > 0)
                    {
                        FFDollar(returnRecord, 5278, client.T2209[1][(int)TTI2209MF.rBBAmounts], ErrItems);
                        FFNumber(returnRecord, 5274, Math.Max(client.T2209[1][(int)TTI2209MF.rStringsManufacturingPool], 1), true, ErrItems);
                    }
                    if (client.T2209.Groups.Count > 2 && client.T2209[2][(int)TTI2209MF.rBBAmounts] > 0 && client.T2209[2][(int)TTI2209MF.rStringsManufacturingPool] > 0)
                    {
                        FFDollar(returnRecord, 5279, client.T2209[2][(int)TTI2209MF.rBBAmounts], ErrItems);
                        FFNumber(returnRecord, 5275, Math.Max(client.T2209[2][(int)TTI2209MF.rStringsManufacturingPool], 1), true, ErrItems);
                    }
                }

                // Fields 5285 and 5308 are sent for every return. Field 5308's amount is also part
                // of the British Columbia 474 test that follows.
                FFNumber(returnRecord, 5285, client.T1EFILE[(int)TTI1EFILE.rTaxExemptedIncome], true, ErrItems);
                FFDollar(returnRecord, 5308, client.T1EFILE[(int)TTI1EFILE.rFldTaxWthCottageTax], ErrItems);
                // Code 474 is checked both here for British Columbia and below for Quebec, each
                // against different fields.
                if (provCode == T1Province.BritishColumbia && client.Schedule1[(int)TTISched1.r42PensionIncomeAmt] > 0)
                    if (client.T1EFILE[(int)TTI1EFILE.rFldTaxWthCottageTax] == 0 || client.T1EFILE[(int)TTI1EFILE.rProvGSTOnExIncome] == 0)
                        AddError(474, ErrItems);
                FFDollar(returnRecord, 5321, client.T1EFILE[(int)TTI1EFILE.r98Ref], ErrItems);
                if (provCode == T1Province.Quebec && client.Schedule1[(int)TTISched1.r42PensionIncomeAmt] > 0)
                    if (client.T1EFILE[(int)TTI1EFILE.r98Ref] == 0)
                        AddError(474, ErrItems);
                // Field 5330 is sent only when its amount is nonzero, and a negative amount is
                // sent as well.
                if (client.T1EFILE[(int)TTI1EFILE.r53ProvForeign_Un] != 0)
                    FFNumber(returnRecord, 5330, client.T1EFILE[(int)TTI1EFILE.r53ProvForeign_Un], false, ErrItems);
                // Field 5334 is forced to 1 when field 176 was positive and the ATL amount is
                // below 1. When neither branch applies, nothing is sent.
                if (rTITCLine1 > 0 && client.T936[(int)TTI936.rATLInvestmentNewInvestment] < 1)
                    FFNumber(returnRecord, 5334, 1, true, ErrItems);
                else if (client.T936[(int)TTI936.rATLInvestmentNewInvestment] >= 1)
                    FFNumber(returnRecord, 5334, client.T936[(int)TTI936.rATLInvestmentNewInvestment], true, ErrItems);
                // Field 5335 sends the amount that the British Columbia 474 test above reads.
                FFNumber(returnRecord, 5335, client.T1EFILE[(int)TTI1EFILE.rProvGSTOnExIncome], true, ErrItems);
                FFNumber(returnRecord, 5337, client.T1EFILE[(int)TTI1EFILE.rNuacaArcticAccel_Un], true, ErrItems);
                FFNumber(returnRecord, 5344, client.T1EFILE[(int)TTI1EFILE.rProvForestUn], true, ErrItems);
                // Field 5345 is written before the 377 check. That check adds this same housing
                // amount to the NCSum total.
                FFNumber(returnRecord, 5345, client.T1EFILE[(int)TTI1EFILE.rHousingUn], true, ErrItems);
                // A positive resource self-employment amount needs at least one of the listed
                // lines, or 377 is raised.
                if (client.T1[(int)TTI1.r_NL_RESOURCE_SELF_EMPLOYMENT] > 0 && (client.T1.NCSum(20, 23, 24, 26, 27, 35, 52) + client.T1EFILE[(int)TTI1EFILE.rHousingUn] + client.T1EFILE[(int)TTI1EFILE.rC_W_CreditCollegiate]) == 0)
                    AddError(377, ErrItems); //Abnormal submission - There is missing information in your return.
                FFNumber(returnRecord, 5347, client.T1EFILE[(int)TTI1EFILE.rC_W_CreditCollegiate], true, ErrItems);
                // Fields 5349 to 5353 are sent for every return.
                FFDollar(returnRecord, 5349, client.T1EFILE[(int)TTI1EFILE.rENDOW_r_EngSkilledTrdCrUn], ErrItems);
                FFNumber(returnRecord, 5350, client.T1EFILE[(int)TTI1EFILE.r21MineSustainDevelopmentCrUn], true, ErrItems);
                FFNumber(returnRecord, 5351, client.T1EFILE[(int)TTI1EFILE.r1Moving_Un], true, ErrItems);
                FFNumber(returnRecord, 5353, client.T1EFILE[(int)TTI1EFILE.rZSEP_rZSEPCertif_Un], true, ErrItems);
                // Field 5354 is forced to 1 only when the QPP amount is at least 1, spouse other
                // income is 0 and line 26C is positive. Otherwise it sends the stored amount.
                if (client.T1EFILE[(int)TTI1EFILE.r94WithdrawalsFromQPP_Un] >= 1 && client.T1[(int)TTI1.rSpouseOtherIncome] == 0 && client.T1[(int)TTI1.r_26CDividendTax] > 0)
                    FFNumber(returnRecord, 5354, 1, true, ErrItems);
                else
                    FFNumber(returnRecord, 5354, client.T1EFILE[(int)TTI1EFILE.r94WithdrawalsFromQPP_Un], true, ErrItems);

                FFNumber(returnRecord, 5355, client.T1EFILE.R[(int)TTI1EFILE.r72_1164PartnershipLossesAtRiskAdj], true, ErrItems);
                // Fields 5359 and 5363 are sent for every return from T1EFILE.
                FFNumber(returnRecord, 5359, client.T1EFILE[(int)TTI1EFILE.r_AllowanceFarmFishingProperty], true, ErrItems);
                FFNumber(returnRecord, 5363, client.T1EFILE[(int)TTI1EFILE.r_OtherIncome_NonTaxableIncome], true, ErrItems);
                // Field 5365 is forced to 1 when 5334 had a reason to be sent and the ATL
                // employment amount is below 1.
                if ((client.T936[(int)TTI936.rATLInvestmentNewInvestment] >= 1 || (rTITCLine1 > 0 && client.T936[(int)TTI936.rATLInvestmentNewInvestment] < 1))
                    && client.T936[(int)TTI936.rATLEmployment] < 1)
                    FFNumber(returnRecord, 5365, 1, true, ErrItems);
                else
                    FFNumber(returnRecord, 5365, client.T936[(int)TTI936.rATLEmployment], true, ErrItems);
                FFNumber(returnRecord, 5367, client.T1EFILE[(int)TTI1EFILE.r_IntClaimTaxablePortion], true, ErrItems);
                // Fields 5378, 5478 and 5479 are sent for every return with the flag true.
                FFNumber(returnRecord, 5378, client.T1EFILE[(int)TTI1EFILE.r79QtyOxygWSubInhalerReserve], true, ErrItems);
                FFNumber(returnRecord, 5478, client.T1EFILE[(int)TTI1EFILE.r80MinedOutSiteRes], true, ErrItems);
                FFNumber(returnRecord, 5479, client.T1EFILE[(int)TTI1EFILE.r81MedicalSuppliesReserveCr], true, ErrItems);

                FFNumber(returnRecord, 5492, client.T1EFILE[(int)TTI1EFILE.r90OilAndGasContribution], true, ErrItems);
                // Fields 5493 and 5494 come from Schedule 13 through R.
                FFNumber(returnRecord, 5493, client.Schedule13.R[(int)TTISched13.rOilAndGasContributions], true, ErrItems);
                FFNumber(returnRecord, 5494, client.Schedule13.R[(int)TTISched13.rQualifiesFiftyToSeventyPercentIncome], true, ErrItems);

                FFNumber(returnRecord, 5495, client.T1EFILE[(int)TTI1EFILE.r95CapitalCostOnTaxableBenefits], true, ErrItems);
                FFNumber(returnRecord, 5496, client.T1EFILE[(int)TTI1EFILE.rIndNonProfLibCorp], true, ErrItems);
                FFNumber(returnRecord, 5507, client.T1EFILE[(int)TTI1EFILE.r_WindPoweredGenerationEquipProdCost], true, ErrItems);
                // The 95507 test reads the 2022 amount, while field 5507 above sends the base
                // amount.
                if (client.T1EFILE[(int)TTI1EFILE.r_WindPoweredGenerationEquipProdCost2022] != 0 && client.T1[(int)TTI1.rSplitPensionInc] == 0 && client.T1[(int)TTI1.r_26DTotalPaidOnPrescribedForm] == 0)
                    AddError(95507, ErrItems);
                FFNumber(returnRecord, 5508, client.T1EFILE[(int)TTI1EFILE.r_NEW_DIESEL_ELEC_PRODUCTION_EQUIP], true, ErrItems);
                if (client.T1EFILE[(int)TTI1EFILE.r_NEW_DIESEL_ELEC_PRODUCTION_EQUIP] > client.T1[(int)TTI1.r_28OtherIncome])
                    AddError(75508, ErrItems); // Abnormal submission - Line 5508 contains an amount greater than allowed.

                FFNumber(returnRecord, 5511, client.T1EFILE[(int)TTI1EFILE.r_StandbyChargeRealParkPrsnlCarElectQuesti], false, ErrItems);
                FFNumber(returnRecord, 5522, client.T1EFILE[(int)TTI1EFILE.r_CompFuelTaxPaid], false, ErrItems);
                // Field 5527 is sent only for Ontario and Manitoba.
                if (provCode == T1Province.Ontario || provCode == T1Province.Manitoba)
                    FFNumber(returnRecord, 5527, client.T1EFILE[(int)TTI1EFILE.r_DiesFuelUse_RevtransitionalPropTax], false, ErrItems);
                FFNumber(returnRecord, 5529, client.T1EFILE[(int)TTI1EFILE.rHousHoldFulAmt_GreenEnegery], false, ErrItems);
                // The same positive shelter-cost test also decides whether the T778 fields and
                // fields 9902 to 9904, 9921, 9971 and 9972 are sent further down.
                if (client.T1[(int)TTI1.r_43AShelterCosts] > 0)
                    FFNumber(returnRecord, 5530, client.T1EFILE[(int)TTI1EFILE.r_NEW_DELTAIC_GROUND_SOURCE_HEAT_PUMP], true, ErrItems);

                FFNumber(returnRecord, 5532, client.T1EFILE[(int)TTI1EFILE.r_SmallBusinessDeduction], true, ErrItems);
                // Fields 5536 and 5538 read T1EFILE by raw indexes 106 and 108.
                FFNumber(returnRecord, 5536, client.T1EFILE[106], true, ErrItems);
                FFNumber(returnRecord, 5537, client.T1EFILE[(int)TTI1EFILE.rFO11FishingLoss], true, ErrItems);
                FFNumber(returnRecord, 5538, client.T1EFILE[108], true, ErrItems);
                FFNumber(returnRecord, 5548, client.T1EFILE[(int)TTI1EFILE.r_1160_1161ResidualUnusedPartnershipLosses], true, ErrItems);
                FFNumber(returnRecord, 5549, client.T1EFILE[(int)TTI1EFILE.rEclatAmt], true, ErrItems);

                FFNumber(returnRecord, 5554, client.T1EFILE[(int)TTI1EFILE.rPubKey_MultSlip], true, ErrItems);
                // Field 5555 is written before its range check, so a value of 13 is both sent and
                // flagged with 45555.
                FFNumber(returnRecord, 5555, client.T1EFILE[(int)TTI1EFILE.rMonthsVideoResidence], false, ErrItems);
                // More than 12 months raises 45555. The stored value is still sent.
                if (client.T1EFILE[(int)TTI1EFILE.rMonthsVideoResidence] > 12)
                    AddError(45555, ErrItems);

                if (client.T1EFILE[(int)TTI1EFILE.rMonthsVideoResidence] > 0 && client.T1[(int)TTI1.r_120LimitedWorkingIncome] == 0)
                    AddError(90114, ErrItems);

                FFNumber(returnRecord, 5566, client.T1EFILE[(int)TTI1EFILE.rProRate], true, ErrItems);
                // Fields 5569 to 5571 come from T691 and are sent for every return.
                FFNumber(returnRecord, 5569, client.T691[(int)TTI691.rEstLifeInsFactorBasicAmt], true, ErrItems);
                FFNumber(returnRecord, 5570, client.T691[(int)TTI691.rEstLifeInsFactorNumDependantAmt_Num], true, ErrItems);
                FFNumber(returnRecord, 5571, client.T691[(int)TTI691.r9WIPReductionPPIPSalariedEmployee], true, ErrItems);

                // Only one province case runs, so fields 6151 to 6154 and 5833 can be reused by
                // every province without collision. Quebec and any province without a case add no
                // provincial fields here.
                switch (provCode)
                {
                    // For Alberta, 5833 is written before ProvincialNRTC, while British Columbia
                    // and Manitoba write it after. Each case passes its own province's NRTC, S2
                    // and S11 forms to ProvincialNRTC.
                    case T1Province.Alberta:
                        FFNumber(returnRecord, 5833, client.AB428NRTC[(int)TTIAB428NRTC.iaTaxYear], true, ErrItems);
                        ProvincialNRTC(client, returnRecord, client.AB428NRTC, client.ABS2, client.ABS11, ErrItems);
                        FFNumber(returnRecord, 6003, client.AB428[(int)TTIAB428.r8_50TaxableEmployee], true, ErrItems);
                        FFNumber(returnRecord, 6004, client.AB428[(int)TTIAB428.r16_2SeniorTaxCredit], true, ErrItems);
                        FFDollar(returnRecord, 6006, client.AB428[(int)TTIAB428.r14_2Dividends], ErrItems);
                        // Every province case writes fields 6151 to 6154, each from its own
                        // provincial form lines. Quebec has no case, so it sends none of them.
                        FFDollar(returnRecord, 6151, client.AB428[(int)TTIAB428.r18_87TuitionOptPay], ErrItems);
                        FFDollar(returnRecord, 6152, client.AB428[(int)TTIAB428.r25_88NonRefundTaxOnIncFacTrust], ErrItems);
                        FFDollar(returnRecord, 6153, client.AB428[(int)TTIAB428.r28_89NB_Credit], ErrItems);
                        FFDollar(returnRecord, 6154, client.AB428[(int)TTIAB428.r30_89Years2005_2009NB_Credit], ErrItems);
                        break;
                    case T1Province.BritishColumbia:
                        ProvincialNRTC(client, returnRecord, client.BC428NRTC, client.BCS2, client.BCS11, ErrItems);
                        FFNumber(returnRecord, 5833, client.BC428NRTC[(int)TTIBC428NRTC.iaTaxYear], true, ErrItems);
                        // Fields 6040 to 6055 come from BC428 and BC479. Some go through FFNumber
                        // and others through FFDollar.
                        FFNumber(returnRecord, 6040, client.BC428[(int)TTIBC428.r81_1BHomeownerGrantEligible], true, ErrItems);
                        FFDollar(returnRecord, 6045, client.BC428[(int)TTIBC428.r86_13AdoptionExpenses], ErrItems);
                        FFDollar(returnRecord, 6047, client.BC428[(int)TTIBC428.r88_14TrdFtTrdBkTlAmt], ErrItems);
                        FFDollar(returnRecord, 6049, client.BC479[(int)TTIBC479.rB_16_MiningFuture], ErrItems);
                        FFDollar(returnRecord, 6050, client.BC479[(int)TTIBC479.rB_17_MiningAllowanceBonus], ErrItems);
                        FFDollar(returnRecord, 6051, client.BC479[(int)TTIBC479.rB_19_MiningSalary], ErrItems);
                        FFNumber(returnRecord, 6053, client.BC479[(int)TTIBC479.rB_26_MiningConsult], true, ErrItems);
                        FFNumber(returnRecord, 6055, client.BC479[(int)TTIBC479.r86_1BHomeownerGrantEligible], true, ErrItems);
                        // The T1014 and T10141 fields are sent only in the British Columbia case.
                        FFNumber(returnRecord, 6343, client.T1014[(int)TTI1014.rPhoneBillCreditFederalS1Line47], true, ErrItems);
                        FFNumber(returnRecord, 6344, client.T1014[(int)TTI1014.rPhoneBillCreditBCS1Line48], true, ErrItems);
                        FFNumber(returnRecord, 6345, client.T1014[(int)TTI1014.rTreeplantingf50Activeb51NotElsewhere1_OrOr], true, ErrItems);
                        FFNumber(returnRecord, 6346, client.T1014[(int)TTI1014.rLineBC12011_217_CorporateIncomeTaxRate], true, ErrItems);
                        // Field 6056 is written between the T1014 and T10141 fields, so the call
                        // order does not follow the field numbers.
                        FFDollar(returnRecord, 6056, client.BC479[(int)TTIBC479.rQualificationInSV_OrMV], ErrItems);
                        FFDollar(returnRecord, 6347, client.T10141[(int)TTI10141.rGreenTechEquip10141_406A], ErrItems);
                        FFDollar(returnRecord, 6348, client.T10141[(int)TTI10141.rGreenTechEquip10141_406B], ErrItems);
                        FFDollar(returnRecord, 6349, client.T10141[(int)TTI10141.rGreenTechEquip10141_406C], ErrItems);
                        FFDollar(returnRecord, 6151, client.BC428[(int)TTIBC428.r87_16ForResInterortiTrdSB], ErrItems);
                        FFDollar(returnRecord, 6152, client.BC428[(int)TTIBC428.r89_17TotCPPEIManualTrdandBkTr], ErrItems);
                        FFDollar(returnRecord, 6153, client.BC428[(int)TTIBC428.r92_18NBCreditAmt], ErrItems);
                        FFDollar(returnRecord, 6154, client.BC428[(int)TTIBC428.r95_19NBCreditAmt], ErrItems);
                        break;
                    case T1Province.Ontario:
                        FFNumber(returnRecord, 5833, client.ON428NRTC[(int)TTION428NRTC.iaTaxYear], true, ErrItems);
                        ProvincialNRTC(client, returnRecord, client.ON428NRTC, client.ONS2, client.ONS11, ErrItems);
                        // Ontario writes 6097 here, and Manitoba's MB479 block also writes 6097.
                        // Only one case runs, so the two never overlap.
                        FFNumber(returnRecord, 6097, client.ON428.R[(int)TTION428.r66_1QualMedExpenses], false, ErrItems);
                        // The three question bytes are sent as decimals whatever their value. Only
                        // the block below depends on them being 1.
                        FFNumber(returnRecord, 6118, (decimal)client.ONEnergyCredit.B[(int)TTIONEnergyCredit.iLargeIndustrialQuestion], false, ErrItems);
                        FFNumber(returnRecord, 6119, (decimal)client.ONEnergyCredit.B[(int)TTIONEnergyCredit.iIndustrialQuestion], false, ErrItems);
                        FFNumber(returnRecord, 6113, (decimal)client.ON479.B[(int)TTION479.iMiningAllowance], false, ErrItems);
                        // The Ontario industry fields are sent only when one of the three
                        // questions is answered 1.
                        if (client.ONEnergyCredit.B[(int)TTIONEnergyCredit.iLargeIndustrialQuestion] == 1 || client.ON479.B[(int)TTION479.iMiningAllowance] == 1 || client.ONEnergyCredit.B[(int)TTIONEnergyCredit.iIndustrialQuestion] == 1)
                        {
                            // Field 6089 carries the industry number here. Manitoba sends the same
                            // field inside its MB479 block.
                            FFNumber(returnRecord, 6089, client.T1EFILE[(int)TTI1EFILE.rIndustryNum], false, ErrItems);
                            FFNumber(returnRecord, 6110, client.ON479[(int)TTION479.r210MiningProfit], true, ErrItems);
                            FFNumber(returnRecord, 6112, client.ON479[(int)TTION479.r925MiningOrMiningAndMill], true, ErrItems);
                            FFNumber(returnRecord, 6114, (decimal)client.ONBEN.B[(int)TTIONBEN.iProduceMetalMine], false, ErrItems);
                            FFNumber(returnRecord, 6121, client.ONBEN.R[(int)TTIONBEN.r12OperatingProfit], true, ErrItems);
                            FFNumber(returnRecord, 6123, client.ONBEN.R[(int)TTIONBEN.r13NetGross], true, ErrItems);
                        }
                        FFDollar(returnRecord, 6151, client.ON428[(int)TTION428.r88_7OntarForChildTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6152, client.ON428[(int)TTION428.r94_8OntarEmploymentTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6153, client.ON428[(int)TTION428.r97_9TotalTaxOwingtrustee], ErrItems);
                        FFDollar(returnRecord, 6154, client.ON428[(int)TTION428.r100_10OntarEduPropTaxCredit], ErrItems);
                        // Fields 6266 to 6310 are sent for every Ontario return.
                        FFNumber(returnRecord, 6266, client.ON479[(int)TTION479.r1610SectionEOntarioOperatingProfit], true, ErrItems);
                        FFNumber(returnRecord, 6269, client.ON428[(int)TTION428.r89_19OntarLicenseInvestMedCorp], true, ErrItems);
                        FFDollar(returnRecord, 6275, client.ON428[(int)TTION428.r130_27MarketIncomeEstate], ErrItems);
                        FFDollar(returnRecord, 6276, client.ON428[(int)TTION428.r132_28OntarMaterialIncComp], ErrItems);
                        FFNumber(returnRecord, 6309, client.ON479.R[(int)TTION479.r40LoggingTimberProcCorp], true, ErrItems);
                        FFNumber(returnRecord, 6310, client.ON479[(int)TTION479.r155FarmPropTax], true, ErrItems);

                        // Qualified Resource Expenses (QRE) - Mining Exploration Cost detail fields 6320, 6322, 6324, 6325, 6326, 6327
                        if (client.ON479[(int)TTION479.rQRE_MiningExplorationCost]>0 || client.ON479[(int)TTION479.rQRE_IndianMiningExploration] > 0)
                        {
                            // Both QRE amounts are sent once either one is positive, so a zero
                            // amount is still passed to FFDollar.
                            FFDollar(returnRecord, 6320, client.ON479[(int)TTION479.rQRE_MiningExplorationCost], ErrItems);
                            FFDollar(returnRecord, 6322, client.ON479[(int)TTION479.rQRE_IndianMiningExploration], ErrItems);
                            // overline indexes
                            if (client.ON479[(int)TTION479.rQRE_IndianMiningExploration] > 0)
                            {
                                // Each overline index is sent only with its own positive amount.
                                FFNumber(returnRecord, 6324, client.ON479[(int)TTION479.rOverlineIndin], false, ErrItems);
                            }
                            if (client.ON479[(int)TTION479.rQRE_MiningExplorationCost] > 0)
                            {
                                FFNumber(returnRecord, 6325, client.ON479[(int)TTION479.rOverlineMining], false, ErrItems);
                            }

                            // ON479.B[3] sends 1 or 2 in field 6326. Any other value omits the
                            // field, and only 1 adds the business number in field 6327.
                            switch (client.ON479.B[3])
                            {
                                case 1:
                                    FFNumber(returnRecord, 6326, 1, false, ErrItems);
                                    break;
                                case 2:
                                    FFNumber(returnRecord, 6326, 2, false, ErrItems);
                                    break;
                            }

                            if (client.ON479.B[3] == 1)
                            {
                                //business number
                                FFString(returnRecord, 6327, client.ON479.S[(int)TTION479.r_BusinessNumber], ErrItems);
                            }
                        }
                        break;
                    case T1Province.NovaScotia:
                        // Nova Scotia sends 5849 and 6372 before ProvincialNRTC and does not write
                        // 5833.
                        FFNumber(returnRecord, 5849, client.NS428NRTC[(int)TTINS428NRTC.rTaxYearBeginning], true, ErrItems);
                        FFNumber(returnRecord, 6372, client.NS428NRTC[(int)TTINS428NRTC.iTerminationYear_NS4B], false, ErrItems);
                        ProvincialNRTC(client, returnRecord, client.NS428NRTC, client.NSS2, client.NSS11, ErrItems);
                        FFDollar(returnRecord, 6151, client.NS428[(int)TTINS428.r87_4NonRefundableTaxCredits], ErrItems);
                        FFDollar(returnRecord, 6152, client.NS428[(int)TTINS428.r93_5SealBasicCalcDAmt], ErrItems);
                        FFDollar(returnRecord, 6153, client.NS428[(int)TTINS428.r96_6TrusteeNSTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6154, client.NS428[(int)TTINS428.r99_7NSTaxCredit], ErrItems);
                        FFNumber(returnRecord, 6195, client.NS428[(int)TTINS428.r123_13SalariedHeros], true, ErrItems);
                        FFNumber(returnRecord, 6197, client.NS428[(int)TTINS428.r110_14NSInternTaxCredAmt], true, ErrItems);
                        FFNumber(returnRecord, 6199, client.NS428[(int)TTINS428.r126_15NSTaxBorrowingAmt], true, ErrItems);
                        FFNumber(returnRecord, 6099, client.NS428[(int)TTINS428.r69_7_1AmtAfterRestoration], false, ErrItems);
                        FFNumber(returnRecord, 6210, client.NS428[(int)TTINS428.r141_12EnergyHomeAmt], true, ErrItems);
                        // Fields 6220 to 6227 read T1285 using TTINS428 member indexes.
                        FFDollar(returnRecord, 6220, client.T1285[(int)TTINS428.r2_1Nomeeq], ErrItems);
                        FFDollar(returnRecord, 6225, client.T1285[(int)TTINS428.r4_16NetNSTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6226, client.T1285[(int)TTINS428.r7_27PersonalInformation], ErrItems);
                        FFDollar(returnRecord, 6227, client.T1285[(int)TTINS428.r10_28mvTrd], ErrItems);
                        FFNumber(returnRecord, 6228, client.NS428[(int)TTINS428.r138_19FirefighterAmt], true, ErrItems);
                        FFDollar(returnRecord, 6238, client.NS428[(int)TTINS428.r153_4FreeburAmt], ErrItems);
                        FFNumber(returnRecord, 6378, (decimal)client.NS428.B[(int)TTINS428.icShortYear], false, ErrItems);
                        FFNumber(returnRecord, 6379, client.NS428[(int)TTINS428.r171_4_1_11Proross], true, ErrItems);
                        break;
                    case T1Province.Manitoba:
                        ProvincialNRTC(client, returnRecord, client.MB428NRTC, client.MBS2, client.MBS11, ErrItems);
                        FFNumber(returnRecord, 5833, client.MB428NRTC[(int)TTIMB428NRTC.iTaxYear], true, ErrItems);
                        FFNumber(returnRecord, 5839, client.MB428NRTC[(int)TTIMB428NRTC.r55_4MBPstsecndInsceNum], true, ErrItems);
                        FFNumber(returnRecord, 5841, client.MB428NRTC[(int)TTIMB428NRTC.r81_11TermbNinty2], true, ErrItems);
                        // The five school tax fields need a positive property tax debit. Otherwise
                        // none of them is sent.
                        if (client.MB428[(int)TTIMB428.r99_6_8PropTaxDebitOwing] > 0)
                        {
                            FFNumber(returnRecord, 6070, client.MB428[(int)TTIMB428.iSchoolTaxOwing], true, ErrItems);
                            FFNumber(returnRecord, 6071, client.MB428[(int)TTIMB428.r102_6_12SchoolTaxOwing], true, ErrItems);
                            // Fields 6072, 6074 and 6076 are sent with the flag false, unlike 6070
                            // and 6071.
                            FFNumber(returnRecord, 6072, client.MB428[(int)TTIMB428.r106_6_16NetSchoolTaxOwing], false, ErrItems);
                            FFNumber(returnRecord, 6074, client.MB428[(int)TTIMB428.r110_6_20Ownershare], false, ErrItems);
                            FFNumber(returnRecord, 6076, client.MB428[(int)TTIMB428.r114_6_24School], false, ErrItems);
                        }
                        FFNumber(returnRecord, 6147, client.MB428NRTC[(int)TTIMB428NRTC.r89_20KeyManAveSalary], true, ErrItems);
                        FFDollar(returnRecord, 6080, client.MB428[(int)TTIMB428.r128_18NaturalResTax], ErrItems);
                        // Field 6885 comes from T1241 but is sent only with a positive child care
                        // credit, together with 6083.
                        if (client.MB428[(int)TTIMB428.r136_19ChildCareCredit] > 0)
                        {
                            FFDollar(returnRecord, 6885, client.T1241[(int)TTIMB1241.r130_1_TotalTax], ErrItems);
                            FFDollar(returnRecord, 6083, client.MB428[(int)TTIMB428.r136_19ChildCareCredit], ErrItems);
                        }
                        // The area code and the mining answer are both gated on the same positive
                        // total, but field 6087 below sends that total in every Manitoba case.
                        if (client.T1005[(int)TTIMBT1005.rTotalQualifyingEmpConstBeforeSpecialClaims] > 0)
                        {
                            FFString(returnRecord, 6084, client.T1005.S[(int)TTIMBT1005.sEmployAreaCode], ErrItems);
                        }
                        if (client.T1005[(int)TTIMBT1005.rTotalQualifyingEmpConstBeforeSpecialClaims] > 0)
                        {
                            // Only a mining answer of exactly 1 sends 1. The cast to decimal is
                            // applied to the 1-or-0 result.
                            FFNumber(returnRecord, 6088, (decimal)(client.T1005.B[(int)TTIMBT1005.iMiningQuestion] == 1 ? 1 : 0), false, ErrItems);
                        }
                        FFNumber(returnRecord, 6087, client.T1005[(int)TTIMBT1005.rTotalQualifyingEmpConstBeforeSpecialClaims], true, ErrItems);
                        FFDollar(returnRecord, 6086, client.MB428[(int)TTIMB428.r156_6SchoolTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6085, client.MB428[(int)TTIMB428.r94_6IndTransitSalAW], ErrItems);
                        FFDollar(returnRecord, 6092, client.MB428[(int)TTIMB428.r199CreditBal], ErrItems);
                        FFDollar(returnRecord, 6093, client.T12561[(int)TTIMB1256.rTotalDonation], ErrItems);

                        // Everything down to field 6130 needs a positive MB479 total.
                        if (client.MB479[(int)TTIMB479.rTotalAdm] > 0)
                        {
                            FFNumber(returnRecord, 6089, client.T1EFILE[(int)TTI1EFILE.rIndustryNum], false, ErrItems);
                            FFNumber(returnRecord, 6090, client.MB479[(int)TTIMB479.r137EdShare], true, ErrItems);
                            FFNumber(returnRecord, 6095, client.MB479[(int)TTIMB479.r151AssessPriorOffsetTaxes], false, ErrItems);
                            FFNumber(returnRecord, 6097, client.MB479[(int)TTIMB479.r152OffsetTaxes], false, ErrItems);
                            FFNumber(returnRecord, 6099, client.MB479[(int)TTIMB479.r153CreditForOffsetTax], false, ErrItems);
                            FFNumber(returnRecord, 6105, client.MB479[(int)TTIMB479.r157LimbiAmt], true, ErrItems);
                            FFNumber(returnRecord, 6110, client.MB479[(int)TTIMB479.r158MaxCrLimi], true, ErrItems);
                            FFNumber(returnRecord, 6112, client.MB479[(int)TTIMB479.r159SchoolTaxWithEdShare], true, ErrItems);
                            FFNumber(returnRecord, 6114, client.MB479[(int)TTIMB479.r161EnterA], true, ErrItems);

                            // Error 2018 compares the field 6114 amount with
                            // MBPropertyTaxCreditLimit from the static TaxConstants chosen at the
                            // start.
                            if (client.MB479[(int)TTIMB479.r161EnterA] > TaxConstants.MBPropertyTaxCreditLimit)
                                AddError(2018, ErrItems);

                            // A positive 6114 amount with transmit reason 7 raises 96114. The same
                            // reason value is what field 9914 sends later.
                            if (client.MB479[(int)TTIMB479.r161EnterA] > 0 && client.T1EFILE[(int)TTI1EFILE.r52ReasonTransmitting] == 7)
                                AddError(96114, ErrItems);  // FIELD 6114

                            FFNumber(returnRecord, 6116, client.MB479[(int)TTIMB479.r162NetAmtPayable], true, ErrItems);
                            // Field 6120 is sent only with a positive refund, but 6122 sends the
                            // refund itself either way.
                            if (client.MB479[(int)TTIMB479.r164PropTaxRefund] > 0)
                            {
                                FFNumber(returnRecord, 6120, client.MB479[(int)TTIMB479.rBalance164aTwoMinus163], true, ErrItems);
                            }
                            FFNumber(returnRecord, 6122, client.MB479[(int)TTIMB479.r164PropTaxRefund], true, ErrItems);
                            FFNumber(returnRecord, 6124, client.MB479[(int)TTIMB479.r30_168NetPropTaxRefAfterRevUDC], true, ErrItems);
                            FFNumber(returnRecord, 6126, client.MB479[(int)TTIMB479.r171SchoolPropTax], true, ErrItems);
                            // Field 6130 is coded as follows. A tier of 0 sends 101. A tier of
                            // exactly 1 with a positive RESP credit sends 100. A fractional tier
                            // sends its whole percentage padded to three digits, so 0.075 gives 7
                            // and is sent as "007". Any other case leaves the field unset.
                            if (client.MB479[(int)TTIMB479.rTerminationCareerTier] == 0 && client.MB479[(int)TTIMB479.rTotalAdm] > 0)
                                FFNumber(returnRecord, 6130, 101, false, ErrItems);
                            else if (client.T1[(int)TTI1.r_RESP_IncTaxCr] > 0 && client.MB479[(int)TTIMB479.rTerminationCareerTier] == 1.0m && client.MB479[(int)TTIMB479.rTotalAdm] > 0)
                                FFNumber(returnRecord, 6130, 100, false, ErrItems);
                            else if (client.MB479[(int)TTIMB479.rTerminationCareerTier] > 0 && client.MB479[(int)TTIMB479.rTerminationCareerTier] < 1.0m && client.MB479[(int)TTIMB479.rTotalAdm] > 0)
                                FFString(returnRecord, 6130, StrUtil.IPadZero((long)Math.Truncate(client.MB479[(int)TTIMB479.rTerminationCareerTier] * 100), 3), ErrItems);
                        }
                        // From 6125 on, the Manitoba fields are sent for every Manitoba return,
                        // not only those with a positive MB479 total.
                        FFDollar(returnRecord, 6125, client.MB479[(int)TTIMB479.r174BalancedDue], ErrItems);
                        FFDollar(returnRecord, 6127, client.T4164[(int)TTIMBT4164.r_MBPayrollTaxGAWField_175], ErrItems);
                        FFDollar(returnRecord, 6128, client.T4164.R[(int)TTIMBT4164.r_PayrollTaxWithinInc], ErrItems);
                        FFDollar(returnRecord, 6129, client.T4164[(int)TTIMBT4164.r_PayrollTaxPaidAmt], ErrItems);
                        FFDollar(returnRecord, 6131, client.MB479.R[(int)TTIMB479.r182_Minus_181MinusCreditDeduction], ErrItems);
                        FFNumber(returnRecord, 6132, client.T4164.R[(int)TTIMBT4164.rMBCentRevPUTDiff], true, ErrItems);
                        FFNumber(returnRecord, 6133, client.T4164.R[(int)TTIMBT4164.iCondition1], true, ErrItems);
                        FFDollar(returnRecord, 6134, client.MB479.R[(int)TTIMB479.r185CreditRestrictandPrivCloseCorp], ErrItems);
                        FFDollar(returnRecord, 6138, client.MB479[(int)TTIMB479.r192HealthEduTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6139, client.MB479[(int)TTIMB479.r193DividendTaxCredit115x], ErrItems);
                        FFNumber(returnRecord, 6140, client.MB428.R[(int)TTIMB428.r94TtlSalaryA], true, ErrItems);
                        FFNumber(returnRecord, 6141, client.T4164.R[(int)TTIMBT4164.iCondition2], true, ErrItems);
                        FFNumber(returnRecord, 6142, client.T4164.R[(int)TTIMBT4164.iCondition4], true, ErrItems);
                        FFDollar(returnRecord, 6143, client.MB479.R[(int)TTIMB479.r200OtherTaxCredit], ErrItems);
                        FFNumber(returnRecord, 6144, client.T4164.R[(int)TTIMBT4164.iCondition3], true, ErrItems);
                        FFNumber(returnRecord, 6145, client.MB479.R[(int)TTIMB479.r202Aprime], true, ErrItems);
                        FFNumber(returnRecord, 6146, client.MB479.R[(int)TTIMB479.r204MBTermCorp], true, ErrItems);
                        FFDollar(returnRecord, 6148, client.MB479.R[(int)TTIMB479.r209None], ErrItems);
                        FFDollar(returnRecord, 6151, client.MB428[(int)TTIMB428.r116_7SpecRetiredCorpControl], ErrItems);
                        FFDollar(returnRecord, 6152, client.MB428[(int)TTIMB428.r121_7SpecRetiredCorpControl], ErrItems);
                        FFDollar(returnRecord, 6153, client.MB428[(int)TTIMB428.r124_7SpecRetiredCorpControl], ErrItems);
                        FFDollar(returnRecord, 6154, client.MB428[(int)TTIMB428.r127_7SpecRetiredCorpControl], ErrItems);
                        break;
                    case T1Province.Saskatchewan:
                        ProvincialNRTC(client, returnRecord, client.SK428NRTC, client.SKS2, client.SKS11, ErrItems);
                        // Field 5901 is sent only when the number of weeks is positive, and it
                        // carries a different SKS2 value, not the weeks.
                        if (client.SKS2[(int)TTISKS2.r51a_6NumberOfWeeks] > 0)
                            FFNumber(returnRecord, 5901, client.SKS2[(int)TTISKS2.r51b_7WeekOrDays], true, ErrItems);
                        FFNumber(returnRecord, 5879, client.SK428NRTC[(int)TTISK428NRTC.r5879], true, ErrItems);
                        FFDollar(returnRecord, 6151, client.SK428[(int)TTISK428.r150_35Giveback], ErrItems);
                        FFDollar(returnRecord, 6152, client.SK428[(int)TTISK428.r156_36Payroll], ErrItems);
                        FFDollar(returnRecord, 6153, client.SK428[(int)TTISK428.r159_37NonRefundable], ErrItems);
                        FFDollar(returnRecord, 6154, client.SK428[(int)TTISK428.r162_38PropTaxCred], ErrItems);
                        FFDollar(returnRecord, 6355, client.SK428[(int)TTISK428.r166_4_39SI_AmntOfDistributFromSI], ErrItems);
                        FFDollar(returnRecord, 6360, client.SK428[(int)TTISK428.r179_45_N_SI_15sl], ErrItems);
                        FFDollar(returnRecord, 6361, client.SK428[(int)TTISK428.r184_46ProvLimitedPartnerInc], ErrItems);
                        FFDollar(returnRecord, 6362, client.SK428[(int)TTISK428.r189_47ProvLimitedPartnerInv], ErrItems);
                        FFDollar(returnRecord, 6363, client.SK428[(int)TTISK428.r192_48ResThreeCarb], ErrItems);
                        FFNumber(returnRecord, 6368, client.SK428[(int)TTISK428.r204_53SKTaxRate], true, ErrItems);
                        FFNumber(returnRecord, 6370, client.SK428NRTC[(int)TTISK428NRTC.iTerminate_SK_5b], false, ErrItems);
                        FFDollar(returnRecord, 6374, client.SK428[(int)TTISK428.r209MultiOwnerProp], ErrItems);
                        FFDollar(returnRecord, 6356, client.SK428[(int)TTISK428.r143SI_54_4_2_5], ErrItems);
                        FFDollar(returnRecord, 6357, client.SK428[(int)TTISK428.r145SI_54_4_2_5], ErrItems);
                        // The three SK479 sub-blocks and field 5979 need a positive non-table
                        // amount. Each sub-block then also needs its own positive amount.
                        if (client.SK479[(int)TTISK479.r213NonTableAmt] > 0)
                        {
                            if (client.SK479[(int)TTISK479.r201aAddCptlWtr] > 0)
                            {
                                FFNumber(returnRecord, 5970, (decimal)client.SK479.B[(int)TTISK479.iaSubmittal55c], false, ErrItems);
                                FFNumber(returnRecord, 5971, client.SK479[(int)TTISK479.r213prdAddCap], true, ErrItems);
                                FFNumber(returnRecord, 5972, client.SK479[(int)TTISK479.r206newAddCap], true, ErrItems);
                            }
                            if (client.SK479[(int)TTISK479.r201ReinvestCoat] > 0)
                            {
                                FFNumber(returnRecord, 5973, (decimal)client.SK479.B[(int)TTISK479.iaSubmittal56c], false, ErrItems);
                                FFNumber(returnRecord, 5974, client.SK479[(int)TTISK479.r211prdReinvestCoat], true, ErrItems);
                                FFNumber(returnRecord, 5975, client.SK479[(int)TTISK479.r204newReinvestCoat], true, ErrItems);
                            }
                            if (client.SK479[(int)TTISK479.r201aEnergyEqpt] > 0)
                            {
                                FFNumber(returnRecord, 5976, (decimal)client.SK479.B[(int)TTISK479.iaSubmittal57c], false, ErrItems);
                                FFNumber(returnRecord, 5977, client.SK479[(int)TTISK479.r209prdEnergyEqpt], true, ErrItems);
                                FFNumber(returnRecord, 5978, client.SK479[(int)TTISK479.r202newEnergyEqpt], true, ErrItems);
                            }
                            FFDollar(returnRecord, 5979, client.SK479[(int)TTISK479.r213NonTableAmt], ErrItems);
                        }
                        // Field 5980 is sent for every Saskatchewan return.
                        FFDollar(returnRecord, 5980, client.SK479[(int)TTISK479.r216BokkenDevilLake], ErrItems);
                        break;
                    case T1Province.NorthwestTerritories:
                        ProvincialNRTC(client, returnRecord, client.NT428NRTC, client.NTS2, client.NTS11, ErrItems);
                        FFNumber(returnRecord, 6255, client.NT428[(int)TTINT428.r219TotNonrefundTaxCrdts], true, ErrItems);
                        FFNumber(returnRecord, 6054, client.NT479[(int)TTINT479.rNorthernResidentDeduction], true, ErrItems);
                        // Field 8001 is sent only in the Northwest Territories case.
                        FFNumber(returnRecord, 8001, client.T1EFILE[(int)TTI1EFILE.r_TDEnroll_Joint_Combined], false, ErrItems);
                        FFDollar(returnRecord, 6151, client.NT428[(int)TTINT428.r218_4TotTaxCredits], ErrItems);
                        FFDollar(returnRecord, 6152, client.NT428[(int)TTINT428.r227_5SealBasicTaxAmt], ErrItems);
                        FFDollar(returnRecord, 6153, client.NT428[(int)TTINT428.r230_6DistrBeyondFSMAqs], ErrItems);
                        FFDollar(returnRecord, 6154, client.NT428[(int)TTINT428.r233_7ResTaxCredit], ErrItems);

                        // Field 6247 is written before its check, so a rejected loss is still
                        // sent.
                        FFNumber(returnRecord, 6247, client.NT479[(int)TTINT479.r253MinsTotLoss], true, ErrItems);
                        // A positive loss is rejected unless T1.B[3] is 1 or 2.
                        if (client.NT479[(int)TTINT479.r253MinsTotLoss] > 0 && client.T1.B[3] != 1 &&
                            client.T1.B[3] != 2)
                        {
                            AddError(96247, ErrItems);
                        }

                        FFNumber(returnRecord, 6248, client.NT479[(int)TTINT479.r259DivExp], true, ErrItems);
                        FFNumber(returnRecord, 6249, client.NT479[(int)TTINT479.r261NWTRoyals], true, ErrItems);
                        FFNumber(returnRecord, 6250, client.NT479[(int)TTINT479.r265NWTCapGain], true, ErrItems);
                        FFNumber(returnRecord, 6251, client.NT479[(int)TTINT479.r267TrdRef], true, ErrItems);
                        break;
                    case T1Province.Nunavut:
                        ProvincialNRTC(client, returnRecord, client.NU428NRTC, client.NUS2, client.NUS11, ErrItems);
                        // As in the Saskatchewan case, the weeks test gates a field that carries a
                        // different NUS2 value.
                        if (client.NUS2[(int)TTINUS2.r63_6Weeks] > 0)
                            FFNumber(returnRecord, 5900, client.NUS2[(int)TTINUS2.r64_9Weeks], true, ErrItems);
                        FFNumber(returnRecord, 6371, client.NU428NRTC[(int)TTINU428NRTC.iTerminate_5B], false, ErrItems);
                        // Nunavut writes field 6054 from NU479, the same field that the Northwest
                        // Territories case fills from NT479.
                        FFNumber(returnRecord, 6054, client.NU479[(int)TTINU479.rTermAmt], true, ErrItems);
                        FFDollar(returnRecord, 6151, client.NU428[(int)TTINU428.r285_30AggregateNonRefTaxCredits], ErrItems);
                        FFDollar(returnRecord, 6152, client.NU428[(int)TTINU428.r291_31SealBasicTaxDetermAmt], ErrItems);
                        FFDollar(returnRecord, 6153, client.NU428[(int)TTINU428.r294_32TrusteeNunavutTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6154, client.NU428[(int)TTINU428.r299_33NunavutBudgetTaxCredit], ErrItems);
                        FFNumber(returnRecord, 6229, client.NU428[(int)TTINU428.r304_34QualEnerEffReno], true, ErrItems);
                        FFDollar(returnRecord, 6394, client.NU479[(int)TTINU479.r361], ErrItems);
                        FFDollar(returnRecord, 6390, client.NU479[(int)TTINU479.r375_1MinInc], ErrItems); // Mining or Mining and Milling Income
                        FFNumber(returnRecord, 6391, client.NU479[(int)TTINU479.rR3_6OthDday], true, ErrItems);
                        FFDollar(returnRecord, 6399, client.NU479[(int)TTINU479.rR361_6CmpChrdR3369], ErrItems);
                        break;
                    case T1Province.NewBrunswick:
                        // New Brunswick writes 6151 to 6154, then 6156 to 6159, and then 6155.
                        ProvincialNRTC(client, returnRecord, client.NB428NRTC, client.NBS2, client.NBS11, ErrItems);
                        FFDollar(returnRecord, 6151, client.NB428[(int)TTINB428.r109_NB_Credit], ErrItems);
                        FFDollar(returnRecord, 6152, client.NB428[(int)TTINB428.r124_87NB_Credit], ErrItems);
                        FFDollar(returnRecord, 6153, client.NB428[(int)TTINB428.r127_88NB_Credit], ErrItems);
                        FFDollar(returnRecord, 6154, client.NB428[(int)TTINB428.r130_89NB_Credit], ErrItems);
                        FFDollar(returnRecord, 6156, client.NB428[(int)TTINB428.r140_28NonrfbCrs], ErrItems);
                        FFNumber(returnRecord, 6157, client.NB428[(int)TTINB428.r143_1119NB], true, ErrItems);
                        FFNumber(returnRecord, 6158, client.NB428[(int)TTINB428.r146_1120NB], true, ErrItems);
                        FFNumber(returnRecord, 6159, client.NB428[(int)TTINB428.r149_1121NB], true, ErrItems);
                        FFNumber(returnRecord, 6155, client.NB428[(int)TTINB428.r119_8SP], true, ErrItems);
                        FFDollar(returnRecord, 6167, client.NB428[(int)TTINB428.r157_1123NB], ErrItems);
                        // Fields 6169 to 6172 come from T1258.
                        FFDollar(returnRecord, 6169, client.T1258[(int)TTINB1258.r6_1NovScotTaxCrd], ErrItems);
                        FFDollar(returnRecord, 6170, client.T1258[(int)TTINB1258.r7_1NewfldTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6171, client.T1258[(int)TTINB1258.r8_1PrinceEdwdIslTaxCridt], ErrItems);
                        FFDollar(returnRecord, 6172, client.T1258[(int)TTINB1258.r11_19612Bnobusnsge], ErrItems);
                        break;
                    case T1Province.Newfoundland:
                        // Newfoundland sends 5830, 5831 and 5833 before ProvincialNRTC.
                        FFNumber(returnRecord, 5830, client.NF428NRTC[(int)TTINF428NRTC.r5830], true, ErrItems);
                        FFNumber(returnRecord, 5831, client.NF428NRTC[(int)TTINF428NRTC.r5831], true, ErrItems);
                        FFNumber(returnRecord, 5833, client.NF428NRTC[(int)TTINF428NRTC.iTaxYear], true, ErrItems);
                        ProvincialNRTC(client, returnRecord, client.NF428NRTC, client.NFS2, client.NFS11, ErrItems);
                        FFDollar(returnRecord, 6151, client.NF428[(int)TTINF428.r82_NLTaxCredits], ErrItems);
                        FFDollar(returnRecord, 6152, client.NF428[(int)TTINF428.r87_QualCapitTaxPaid], ErrItems);
                        FFDollar(returnRecord, 6153, client.NF428[(int)TTINF428.r90_TrusteeTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6154, client.NF428[(int)TTINF428.r93_HomTaxCredit], ErrItems);
                        FFNumber(returnRecord, 6175, client.NF428[(int)TTINF428.r100_IISCTaxCred], true, ErrItems);
                        FFDollar(returnRecord, 6176, client.NF428[(int)TTINF428.r105_QualCapTaxCred], ErrItems);
                        FFDollar(returnRecord, 6177, client.T1272[(int)TTINF1272.rNetNLTaxCred], ErrItems);
                        FFDollar(returnRecord, 6178, client.T1272[(int)TTINF1272.r3_FirstTimeHomeBuyerCred], ErrItems);
                        FFDollar(returnRecord, 6179, client.T1272[(int)TTINF1272.r4_PhysFitness], ErrItems);
                        FFDollar(returnRecord, 6180, client.T1272[(int)TTINF1272.r5_ResStudentLoan], ErrItems);
                        FFNumber(returnRecord, 6174, client.T1297[(int)TTINF1297.r1_HomeOwnersInvestIncrsCond1], true, ErrItems);
                        FFDollar(returnRecord, 6183, client.T1297[(int)TTINF1297.r2_HomeOwnersInvestIncrsCond2], ErrItems);
                        FFDollar(returnRecord, 6184, client.T1297[(int)TTINF1297.r3_HomeOwnersInvestIncrsCond3], ErrItems);
                        FFDollar(returnRecord, 6185, client.T1297[(int)TTINF1297.r4_HomeOwnersInvestIncrsCond4], ErrItems);
                        // Field 6186 reads NF428 by raw index 40.
                        FFDollar(returnRecord, 6186, client.NF428[40], ErrItems);
                        FFNumber(returnRecord, 6187, client.NF428[(int)TTINF428.r117_ORC_SeesFactor], true, ErrItems);
                        FFNumber(returnRecord, 6188, client.NF428[(int)TTINF428.r118_ORC_SeesFactor], true, ErrItems);
                        FFNumber(returnRecord, 6189, client.NF428[(int)TTINF428.r119_ORC_SeesFactor], true, ErrItems);
                        break;
                    case T1Province.PrinceEdwardIsland:
                        ProvincialNRTC(client, returnRecord, client.PE428NRTC, client.PES2, client.PES11, ErrItems);
                        FFNumber(returnRecord, 6372, client.PE428NRTC[(int)TTIPE428NRTC.iTermNS5b], false, ErrItems);
                        FFNumber(returnRecord, 5850, client.PE428NRTC[(int)TTIPE428NRTC.r5850], true, ErrItems);
                        // The positive PE428 total gates 6099 here and 6339 to 6341 below.
                        if (client.PE428[(int)TTIPE428.r31_2YTotalProvTaxCr] > 0)
                            FFNumber(returnRecord, 6099, client.PE428[(int)TTIPE428.iR4_PEITaxableAmt], false, ErrItems);

                        FFDollar(returnRecord, 6151, client.PE428[(int)TTIPE428.r46_4TaxCredits], ErrItems);
                        FFDollar(returnRecord, 6152, client.PE428[(int)TTIPE428.r51_5PrelBasicPEITax], ErrItems);
                        FFDollar(returnRecord, 6153, client.PE428[(int)TTIPE428.r54_6BasicPEITax], ErrItems);
                        FFDollar(returnRecord, 6154, client.PE428[(int)TTIPE428.r57_7TaxCred], ErrItems);
                        FFNumber(returnRecord, 6338, client.PE428[(int)TTIPE428.r11_9PlanBenefAmt], true, ErrItems);
                        if (client.PE428[(int)TTIPE428.r31_2YTotalProvTaxCr] > 0)
                        {
                            FFNumber(returnRecord, 6339, client.PE428[(int)TTIPE428.iR19_BenefsIndCorpMinEmploymentThres], true, ErrItems);
                            FFNumber(returnRecord, 6340, client.PE428[(int)TTIPE428.iR20_BenefsIndCorpThres], true, ErrItems);
                            FFNumber(returnRecord, 6341, client.PE428[(int)TTIPE428.iR21_NumTaxDaysIfNotEntireYear], true, ErrItems);
                        }
                        FFDollar(returnRecord, 6342, client.PE428[(int)TTIPE428.r34_2ZProvAmWriteOffFromXCr], ErrItems);
                        FFNumber(returnRecord, 6350, client.PE428[(int)TTIPE428.rR4_6PrCBenefThre], true, ErrItems);
                        break;
                    case T1Province.Yukon:
                        // Yukon sends 5825 and 5833 to 5838 after ProvincialNRTC.
                        ProvincialNRTC(client, returnRecord, client.YT428NRTC, client.YTS2, client.YTS11, ErrItems);
                        FFNumber(returnRecord, 5825, client.YT428NRTC[(int)TTIYT428NRTC.iTerminate_5B], true, ErrItems);
                        FFNumber(returnRecord, 5833, client.YT428NRTC[(int)TTIYT428NRTC.iTaxYear], true, ErrItems);
                        FFNumber(returnRecord, 5834, client.YT428NRTC[(int)TTIYT428NRTC.r5834], true, ErrItems);
                        FFNumber(returnRecord, 5835, client.YT428NRTC[(int)TTIYT428NRTC.r5835], true, ErrItems);
                        FFNumber(returnRecord, 5838, client.YT428NRTC[(int)TTIYT428NRTC.r5838], true, ErrItems);
                        FFDollar(returnRecord, 6151, client.YT428[(int)TTIYT428.r76_4NonrefTaxCr], ErrItems);
                        FFDollar(returnRecord, 6152, client.YT428[(int)TTIYT428.r82_5TrdTaxLess4b], ErrItems);
                        FFDollar(returnRecord, 6153, client.YT428[(int)TTIYT428.r85_6PerTaxCredit], ErrItems);
                        FFDollar(returnRecord, 6154, client.YT428[(int)TTIYT428.r88_7YukonTaxCr], ErrItems);
                        FFDollar(returnRecord, 6352, client.YT479[(int)TTIYT479.r103_A1CnsttMll], ErrItems);
                        FFDollar(returnRecord, 6353, client.YT479[(int)TTIYT479.r106_A2SlrAlwncs], ErrItems);
                        FFDollar(returnRecord, 6354, client.YT479[(int)TTIYT479.r115_A3OilGasSub], ErrItems);
                        FFDollar(returnRecord, 6380, client.YT479[(int)TTIYT479.r128_NonRfndblCrd], ErrItems);
                        FFDollar(returnRecord, 6381, client.YT479[(int)TTIYT479.r131_B1SlrAlwnc], ErrItems);
                        FFDollar(returnRecord, 6382, client.YT479[(int)TTIYT479.r140_B2OilGasSlrAlwnc], ErrItems);
                        FFDollar(returnRecord, 6383, client.YT479[(int)TTIYT479.r146_B3CrBckAlwnc], ErrItems);
                        FFNumber(returnRecord, 6384, client.YT428[(int)TTIYT428.r51_2IndustDiversProj], true, ErrItems);
                        FFNumber(returnRecord, 6385, client.YT479[(int)TTIYT479.r241_4MiningPostings], true, ErrItems);
                        FFDollar(returnRecord, 6386, client.YT479[(int)TTIYT479.r250_D1MineralExpl], ErrItems);
                        FFDollar(returnRecord, 6387, client.YT479[(int)TTIYT479.r262_5BalAfterCr], ErrItems);
                        FFDollar(returnRecord, 6389, client.YT479[(int)TTIYT479.r286_6R3Less5_D2], ErrItems);
                        break;
                }

                if (client.T1[(int)TTI1.r_460CIT_OR_TIT_Trust_Owed] > 0)
                {
                    FFNumber(returnRecord, 6485, client.GST370[(int)TTI370GST.rISP], true, ErrItems);
                    FFNumber(returnRecord, 6486, client.GST370[(int)TTI370GST.rB73INFClaimed], true, ErrItems);
                    FFNumber(returnRecord, 6487, client.GST370[(int)TTI370GST.rPeriodsClaimPooledRegPenPlan], true, ErrItems);
                }

                // Discounter fee fields are sent only for discounted returns that are not NETFILE.
                // When a fee tax exists, its date must be set and is sent as yyyyMMdd. Without a
                // discounted return, any date raises 1103.
                if (client.Discounted && !isNetfile)
                {
                    // A discounted NETFILE return goes to the else branch, so a positive rebate
                    // date there raises 1103 as well.
                    FFDollar(returnRecord, 6505, client.RC71[(int)TTI71.rRefundDiscounterFee], ErrItems);
                    FFDollar(returnRecord, 6507, client.RC71[(int)TTI71.rRefundDiscounterFeeTax], ErrItems);
                    // The date is tested only when the fee tax is positive. With no fee tax, a
                    // date is neither sent nor flagged in this branch.
                    if (client.RC71[(int)TTI71.rRefundDiscounterFeeTax] > 0.0m)
                    {
                        // The stored number is turned into a TDateTime, and ToString("yyyyMMdd")
                        // writes it as eight digits with no separators.
                        if (client.RC71[(int)TTI71.rRebateCheckDate] > 0.0m)
                            FFString(returnRecord, 6509, new TDateTime(client.RC71[(int)TTI71.rRebateCheckDate]).Date.ToString("yyyyMMdd"), ErrItems);
                        else
                            AddError(1101, ErrItems); // Missing release date
                    }
                }
                else if (client.RC71[(int)TTI71.rRebateCheckDate] > 0)
                    AddError(1103, ErrItems); // If the return is not discounted, the return cannot have a Discounted Fee Tax Date


                // Fields 6517 to 6522 are sent for every return from RC310 and T1212.
                FFNumber(returnRecord, 6517, client.RC310.R[(int)TTIRC310.rHealthSolutionsPlatform], true, ErrItems);
                FFNumber(returnRecord, 6518, client.RC310.R[(int)TTIRC310.rCADQualifiedExpenditureOnScientificResearch], true, ErrItems);
                FFDollar(returnRecord, 6519, client.RC310.R[(int)TTIRC310.rCADProvBasedExpenditureOnScientificResearch], ErrItems);


                FFNumber(returnRecord, 6521, client.T1212[(int)TTI1212.r1_InterestAmount], true, ErrItems);
                FFNumber(returnRecord, 6522, client.T1212[(int)TTI1212.r2_InterestOnTaxExemptIncomeAmount], true, ErrItems);

                // The T1A, T2017, T2038, T2222 and T5004 fields below are sent for every return,
                // with no conditions.
                FFNumber(returnRecord, 6625, client.T1A[(int)TTI1A.r49_CanadianOliandGas_ExplorationExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6626, client.T1A[(int)TTI1A.r50_CanadianOliandGasDevelopmentalExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6627, client.T1A[(int)TTI1A.r51_CanadianOilAndGasIntangibleExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6630, client.T1A[(int)TTI1A.r78_AccComDivCanadianOlianGasExplorExpendit], true, ErrItems);
                FFNumber(returnRecord, 6631, client.T1A[(int)TTI1A.r79_AccComDivCanadianOiliandGasDeveleopmental], true, ErrItems);
                FFNumber(returnRecord, 6632, client.T1A[(int)TTI1A.r80_AccomdivCanadianOliandGasIntanExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6636, client.T1A[(int)TTI1A.r101_canadianExploratoryExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6637, client.T1A[(int)TTI1A.r102_CanadianDevelopmentalExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6638, client.T1A[(int)TTI1A.r103_CanadianTeminalExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6642, client.T1A[(int)TTI1A.r121_ForeignExplorationExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6643, client.T1A[(int)TTI1A.r122_ForeignDevelopmentalExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6644, client.T1A[(int)TTI1A.r123_ForeignTerminalExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6648, client.T1A[(int)TTI1A.r141_ForeignExplorationExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6649, client.T1A[(int)TTI1A.r142_ForeignDevelopmentalExpenditure], true, ErrItems);
                FFNumber(returnRecord, 6650, client.T1A[(int)TTI1A.r143_ForeignTerminalExpenditure], true, ErrItems);

                FFNumber(returnRecord, 6680, client.T2017[(int)TTI2017.r1_CorpName], true, ErrItems);
                FFNumber(returnRecord, 6681, client.T2017[(int)TTI2017.r5_Control], true, ErrItems);
                FFNumber(returnRecord, 6684, client.T2017[(int)TTI2017.r66_Corp1StateOrProv], true, ErrItems);
                FFNumber(returnRecord, 6688, client.T2017[(int)TTI2017.r11_Corp1Employment], true, ErrItems);
                FFNumber(returnRecord, 6685, client.T2017[(int)TTI2017.r70_Corp1Address], true, ErrItems);
                FFNumber(returnRecord, 6687, client.T2017[(int)TTI2017.r7_Corp1TIN], true, ErrItems);
                FFNumber(returnRecord, 6691, client.T2017[(int)TTI2017.r13_Corp1_1_CostOfProperty], true, ErrItems);
                FFNumber(returnRecord, 6692, client.T2017[(int)TTI2017.r16_Corp1_2_Proceeds], true, ErrItems);
                FFNumber(returnRecord, 6696, client.T2017[(int)TTI2017.r18_Corp1_3_NetOvedr], true, ErrItems);
                FFNumber(returnRecord, 6699, client.T2017[(int)TTI2017.r22_Corp1_4_NetOvedr], true, ErrItems);
                FFNumber(returnRecord, 6703, client.T2017[(int)TTI2017.r25_Corp1_5_LowrVlu], true, ErrItems);
                FFNumber(returnRecord, 6704, client.T2017[(int)TTI2017._1_6], true, ErrItems);
                FFNumber(returnRecord, 6706, client.T2017[(int)TTI2017.r28_Corp3OtherValue], true, ErrItems);
                FFNumber(returnRecord, 6708, client.T2017[(int)TTI2017.r71_Corp13_1CostOfAdvisory], true, ErrItems);
                FFNumber(returnRecord, 6709, client.T2017[(int)TTI2017.r73_Corp13_2OtherCost], true, ErrItems);

                FFNumber(returnRecord, 6710, client.T2038[(int)TTI2038.iaK7_SpousalRRSPIncomeLimit], true, ErrItems);
                FFNumber(returnRecord, 6711, client.T2038[(int)TTI2038.rTP1_401_RRSP_Spousal_Contribution], true, ErrItems);
                FFNumber(returnRecord, 6712, client.T2038[(int)TTI2038.rLine2005_Contribution2005SpousalPDSPPRPP], true, ErrItems);
                FFNumber(returnRecord, 6713, client.T2038[(int)TTI2038.rTP1_203_RRSP_Spousal_Unused_Contributions], true, ErrItems);
                FFNumber(returnRecord, 6714, client.T2038[(int)TTI2038.rTP1_Line2007_NumberOfDays], true, ErrItems);
                FFNumber(returnRecord, 6715, client.T2038[(int)TTI2038.iaK8_CurrentYearAndPriorIncome], true, ErrItems);
                // Field 6716 reads T2038 by raw index 11.
                FFNumber(returnRecord, 6716, client.T2038[11], true, ErrItems);
                FFNumber(returnRecord, 6717, client.T2038[(int)TTI2038.rNetIncomeBalanceattheendofcurrenttaxyear], true, ErrItems);
                FFNumber(returnRecord, 6718, client.T2038[(int)TTI2038.rApprovalAuthDeferralCroatia], true, ErrItems);
                FFNumber(returnRecord, 6719, client.T2038[(int)TTI2038.iaApprovalAuthDeferralHalfAmts], true, ErrItems);
                FFDollar(returnRecord, 6720, client.T2038[(int)TTI2038.r_NewNSITandCarryOver], ErrItems);
                FFDollar(returnRecord, 6721, client.T2038[(int)TTI2038.r_CarryOverTaxAndNodes], ErrItems);
                FFDollar(returnRecord, 6722, client.T2038[(int)TTI2038.r_ShareInCIT_TIT], ErrItems);
                FFNumber(returnRecord, 6730, client.T2038[(int)TTI2038.r_NumberOfEmployees], true, ErrItems);

                FFNumber(returnRecord, 6749, client.T2222[(int)TTI2222.r3_Intangibles], true, ErrItems);
                FFNumber(returnRecord, 6752, client.T2222[(int)TTI2222.r20_Intangibles], true, ErrItems);
                FFNumber(returnRecord, 6754, client.T2222[(int)TTI2222.r43_TradeUpgradeAllowance], true, ErrItems);
                FFNumber(returnRecord, 6756, client.T2222[(int)TTI2222.r45_AssetCosts], true, ErrItems);
                FFNumber(returnRecord, 6757, client.T2222[(int)TTI2222.r4_Intangibles], true, ErrItems);
                FFNumber(returnRecord, 6759, client.T2222[(int)TTI2222.r21_Intangibles], true, ErrItems);

                FFNumber(returnRecord, 6765, client.T5004[(int)TTI5004.rAmendedAmount], true, ErrItems);

                // The T626 fields need a positive Schedule 1 amount at raw index 13.
                if (client.Schedule1[13] > 0)
                {
                    FFNumber(returnRecord, 6770, client.T626[(int)TTIT626.iaT626_5PreYap1ContractorPayer], false, ErrItems);
                    FFNumber(returnRecord, 6772, client.T626[(int)TTIT626.r11YAP1Employer], true, ErrItems);
                    FFNumber(returnRecord, 6773, client.T626[(int)TTIT626.CODE60], true, ErrItems);
                    FFDollar(returnRecord, 6774, client.T626[(int)TTIT626.r_TotalEi_PriorYap1Amt], ErrItems);
                }

                // Fields 6782 to 6786 send 1 instead of 0 when the base is 0 but a related amount
                // shows activity. Otherwise the stored value is sent.
                if (client.T691.R[(int)TTI691.rA_Base] == 0
                    && (client.T1.R[(int)TTI1.r150AdjustedNetIncome] - client.T1OtherDed.R[(int)TTI1_OtherDed.rR164BalanceInvestCredit] - client.T1OtherDed.R[(int)TTI1_OtherDed.rNW_TerritorySalaryCredit] >= 1 || client.T691.R[(int)TTI691.rA_QCTaxCredit] != 0 || client.T691.R[(int)TTI691.rA_NWTaxCredit] != 0 || client.T1.R[(int)TTI1.r_38TotalOtherCredits] >= 1))
                    FFNumber(returnRecord, 6782, 1m, true, ErrItems);
                else
                    FFNumber(returnRecord, 6782, client.T691.R[(int)TTI691.rA_Base], true, ErrItems);

                // For field 6783, a negative foreign tax total counts as activity, unlike the
                // at-least-1 tests used for 6782.
                if (client.T691.R[(int)TTI691.rB_Factor] == 0
                    && (client.T1.R[(int)TTI1.r_33TotalForeignTax] < 0 || client.T691.R[(int)TTI691.rB_ManitobaTaxCredit] != 0 || client.T691.R[(int)TTI691.rB_QuebecTaxCredit] != 0))
                    FFNumber(returnRecord, 6783, 1m, true, ErrItems);
                else
                    FFNumber(returnRecord, 6783, client.T691.R[(int)TTI691.rB_Factor], true, ErrItems);

                // For field 6784, any nonzero property tax or shelter amount counts as activity.
                if (client.T691.R[(int)TTI691.rC_Number] == 0
                    && (client.T691.R[(int)TTI691.rC_MunicipalRealPropertyTax] != 0 || client.T691.R[(int)TTI691.rC1MBShelterAmt] != 0 || client.T691.R[(int)TTI691.rC2MBShelterAmount] != 0))
                    FFNumber(returnRecord, 6784, 1m, true, ErrItems);
                else
                    FFNumber(returnRecord, 6784, client.T691.R[(int)TTI691.rC_Number], true, ErrItems);

                // Field 6786 uses the same shape of test as 6782, but reads the D-series credits
                // instead of the A-series. It also counts total personal tax credits of at least
                // 1.
                if (client.T691.R[(int)TTI691.iAbsoluteValue] == 0
                    && (client.T1.R[(int)TTI1.r150AdjustedNetIncome] - client.T1OtherDed.R[(int)TTI1_OtherDed.rR164BalanceInvestCredit] - client.T1OtherDed.R[(int)TTI1_OtherDed.rNW_TerritorySalaryCredit] >= 1 || client.T691.R[(int)TTI691.rD_QuebecTaxCredit] != 0 || client.T691.R[(int)TTI691.rD_NWTaxCredit] != 0 || client.T1.R[(int)TTI1.r_38TotalOtherCredits] >= 1 || client.T1.R[(int)TTI1.r164TotPersnTaxCr] >= 1))
                    FFNumber(returnRecord, 6786, 1m, true, ErrItems);
                else
                    FFNumber(returnRecord, 6786, client.T691.R[(int)TTI691.iAbsoluteValue], true, ErrItems);

                FFNumber(returnRecord, 6787, client.T691[(int)TTI691.rQCAbated], true, ErrItems);
                FFNumber(returnRecord, 6788, client.T691[(int)TTI691.rQCAbsolute], true, ErrItems);
                FFNumber(returnRecord, 6789, client.T691[(int)TTI691.r36BrassFoldUp], true, ErrItems);
                
                // Field 6791 is sent only when the classic value is positive, and it carries a
                // different T691 amount.
                if (client.T691[(int)TTI691.rClassicValue] > 0)
                {
                    FFNumber(returnRecord, 6791, client.T691[(int)TTI691.rClassicAbsolute], true, ErrItems);
                }

                if (client.T1[(int)TTI1.r_43AShelterCosts] > 0)
                {
                    FFNumber(returnRecord, 6795, client.T778[(int)TTI778.start_of_range], true, ErrItems);
                    FFNumber(returnRecord, 6796, client.T778[(int)TTI778.r_Base], true, ErrItems);
                    FFNumber(returnRecord, 6798, client.T778[(int)TTI778.r_Mileage], true, ErrItems);
                    FFNumber(returnRecord, 6801, client.T778[(int)TTI778.r_T2WLD_Allowance_Eligible], true, ErrItems);
                }

                if (client.T1032[(int)TTI1032.r24_DoctorNurseAMinning] > 0)
                {
                    FFNumber(returnRecord, 6802, client.T1032[(int)TTI1032.rWorkingMonths1_9_Q1], true, ErrItems);

                    // Field 6803 is sent only for fewer than 12 months, so a full year leaves it
                    // out.
                    if (client.T1032[(int)TTI1032.rWorkingMonths2_10_Q2] < 12)
                        FFNumber(returnRecord, 6803, client.T1032[(int)TTI1032.rWorkingMonths2_10_Q2], false, ErrItems);

                    FFDollar(returnRecord, 6804, client.T1032[(int)TTI1032.r84_NonResident10_4_Salary1Q1], ErrItems);
                    FFDollar(returnRecord, 6805, client.T1032[(int)TTI1032.r85_NonResident10_4_Salary2Q2], ErrItems);
                }
                FFNumber(returnRecord, 6808, client.T936[(int)TTI936.rATLInvestment_TotAmt_on_S2], true, ErrItems);
                // 96808 needs a positive 6808 amount and zeros on all three listed T1 lines.
                if (client.T936[(int)TTI936.rATLInvestment_TotAmt_on_S2] > 0 && client.T1[(int)TTI1.rSplitPensionInc] == 0 && client.T1[(int)TTI1.r_26DTotalPaidOnPrescribedForm] == 0 && client.T1[(int)TTI1.r150AdjustedNetIncome] == 0)
                    AddError(96808, ErrItems);

                FFNumber(returnRecord, 6810, client.T936[(int)TTI936.rCleanEnergyPropertyExpenditureLimit_65_Percent], true, ErrItems);
                // 96810 fires only when all six listed T1 amounts are zero.
                if (client.T936[(int)TTI936.rCleanEnergyPropertyExpenditureLimit_65_Percent] > 0 && 
                    client.T1[(int)TTI1.r_121OtherIncome] == 0 && 
                    client.T1[(int)TTI1.rSup_CRAtoRepay] == 0 && 
                    client.T1[(int)TTI1.rSplitPensionInc] == 0 && 
                    client.T1[(int)TTI1.r_26DTotalPaidOnPrescribedForm] == 0 && 
                    client.T1[(int)TTI1.rRepaySocialBenefitIfMoreThanNetIncomeWater] == 0 && 
                    client.T1[(int)TTI1.r_120LimitedWorkingIncome] == 0)
                {
                    AddError(96810, ErrItems);
                }

                FFNumber(returnRecord, 6811, client.T936[(int)TTI936.rTotalEligibleProgressivePaymnts_65_Percent], true, ErrItems);
                if (client.T936[(int)TTI936.rTotalEligibleProgressivePaymnts_65_Percent] > 0 && client.T1[(int)TTI1.rSup_CRAtoRepay] == 0)
                {
                    AddError(96811, ErrItems);
                }
                // Fields 6822 to 6825 send the T1170 amounts for every return. This includes the
                // two amounts that were added into fields 131 and 151 when their conditions held.
                FFNumber(returnRecord, 6822, client.T1170[(int)TTI1170.rPensionIncome], true, ErrItems);
                FFNumber(returnRecord, 6823, client.T1170[(int)TTI1170.rOtherMisclTravelExpenses], true, ErrItems);
                FFNumber(returnRecord, 6824, client.T1170[(int)TTI1170.rOldAgeSecurNetRepaymentRefund], true, ErrItems);
                FFNumber(returnRecord, 6825, client.T1170[(int)TTI1170.rGISNetRepaymentRefund], true, ErrItems);
                // The T1172 fields need a positive Schedule 1 amount at raw index 128.
                if (client.Schedule1[128] > 0)
                {
                    FFNumber(returnRecord, 6827, client.T1172[(int)TTI1172.rMileage], true, ErrItems);
                    FFNumber(returnRecord, 6828, client.T1172[(int)TTI1172.rTotalPayments], true, ErrItems);
                }

                FFNumber(returnRecord, 6834, client.T1206[(int)TTI1206.rForeignNonBusinessTaxPaidForDeduction], true, ErrItems);
                FFNumber(returnRecord, 6835, client.T1206[(int)TTI1206.iaNonresident], true, ErrItems);
                FFNumber(returnRecord, 6836, client.T1206[(int)TTI1206.iaProvinceOrTerritory], true, ErrItems);
                FFNumber(returnRecord, 6837, client.T1206[(int)TTI1206.rNetProportionTaxCreditAmount], true, ErrItems);
                // Field 6838 is sent only when the province answer is positive.
                if (client.T1206[(int)TTI1206.iaProvinceOrTerritory] > 0)
                    FFNumber(returnRecord, 6838, client.T1206[(int)TTI1206.rNetAbatement], true, ErrItems);

                FFDollar(returnRecord, 6846, client.T1256[(int)TTI1256.r6_1CharitableDonateDonDetFedCr], ErrItems);
                FFDollar(returnRecord, 6847, client.T1256[(int)TTI1256.r7_1CharityDonaDeteAmoNL], ErrItems);
                FFDollar(returnRecord, 6848, client.T1256[(int)TTI1256.r8_1CharityDonaDetePE], ErrItems);
                FFDollar(returnRecord, 6849, client.T1256[(int)TTI1256.r11_28UsedItemsForRecipient], ErrItems);

                FFDollar(returnRecord, 6880, client.T1231[(int)TTI1231.r2_1IndianTaxExemptIncomeAmt], ErrItems);
                FFDollar(returnRecord, 6881, client.T1231[(int)TTI1231.r6_1BandorCouncilDistribution], ErrItems);
                FFDollar(returnRecord, 6882, client.T1231[(int)TTI1231.r10_11Shrths_QETypAndBlockA], ErrItems);
                FFDollar(returnRecord, 6883, client.T1231[(int)TTI1231.r11_11Shrths_QETyBandSAcc526], ErrItems);
                FFDollar(returnRecord, 6884, client.T1231[(int)TTI1231.r12_11Shrths_QETypeSr525], ErrItems);

                FFNumber(returnRecord, 9900, client.T1EFILE[(int)TTI1EFILE.r_EmployerSourceDeductions], true, ErrItems);
                FFNumber(returnRecord, 9901, client.T1EFILE[(int)TTI1EFILE.ENDOW_r_1025WDS_CrDue], true, ErrItems);
                if (client.T1[(int)TTI1.r_43AShelterCosts] > 0)
                {
                    FFNumber(returnRecord, 9902, client.T1EFILE[(int)TTI1EFILE.r_1253MineralFuturesAllwDue], false, ErrItems);
                    FFNumber(returnRecord, 9903, client.T1EFILE[(int)TTI1EFILE.r_1254MineralFuturesBonusDue], true, ErrItems);
                    FFNumber(returnRecord, 9904, client.T1EFILE[(int)TTI1EFILE.r_CharityTreatment], false, ErrItems);
                }
                // Each 0-or-7 check runs after its field is written, so a bad value is both sent
                // and flagged.
                FFNumber(returnRecord, 9905, client.T1EFILE[(int)TTI1EFILE.r_ReturnInstall], false, ErrItems);
                // Fields 9905, 9906, 9915 and 9922 accept only 0 or 7.
                if (client.T1EFILE[(int)TTI1EFILE.r_ReturnInstall] != 0 && client.T1EFILE[(int)TTI1EFILE.r_ReturnInstall] != 7)
                    AddError(49905, ErrItems);

                FFNumber(returnRecord, 9906, client.T1EFILE[(int)TTI1EFILE.r904ReturnNot], false, ErrItems);
                if (client.T1EFILE[(int)TTI1EFILE.r904ReturnNot] != 0 && client.T1EFILE[(int)TTI1EFILE.r904ReturnNot] != 7)
                    AddError(49906, ErrItems);

                FFNumber(returnRecord, 9907, client.T1EFILE[(int)TTI1EFILE.r_Approval52e], true, ErrItems);
                FFNumber(returnRecord, 9908, client.T1EFILE[(int)TTI1EFILE.r_Exception52d], true, ErrItems);
                FFNumber(returnRecord, 9909, client.T1EFILE[(int)TTI1EFILE.r_SpecialExpenses52c], true, ErrItems);
                FFNumber(returnRecord, 9910, client.T1EFILE[(int)TTI1EFILE.r_SpecialInterest52b], true, ErrItems);
                FFNumber(returnRecord, 9911, client.T1EFILE[(int)TTI1EFILE.r_Health52c], true, ErrItems);
                FFNumber(returnRecord, 9912, client.T1EFILE[(int)TTI1EFILE.r_NoExam52d], true, ErrItems);
                FFNumber(returnRecord, 9913, client.T1EFILE[(int)TTI1EFILE.r_InsurCrunchiness52c], true, ErrItems);

                // Field 9914 has no 0-or-7 check. Its value 7 is what the Manitoba 96114 test
                // looks for.
                FFNumber(returnRecord, 9914, client.T1EFILE[(int)TTI1EFILE.r52ReasonTransmitting], false, ErrItems);
                FFNumber(returnRecord, 9915, client.T1EFILE[(int)TTI1EFILE.iaT1026T1138Return], false, ErrItems); 
                if (client.T1EFILE[(int)TTI1EFILE.iaT1026T1138Return] != 0 && client.T1EFILE[(int)TTI1EFILE.iaT1026T1138Return] != 7)
                    AddError(49915, ErrItems);
                
                // Adds the designation amount to the count of listed lines that hold values. Zero
                // here with 9915 at 0 raises 99915, and a nonzero value with 9915 at 7 raises
                // 1040.
                decimal X_xxx_value = client.T1[(int)TTI1.rPrincipleResidenceDesignation] + client.T1.NCCount(31,32,37,38,39,40,41,42,43,44,45,46);
                if (client.T1EFILE[(int)TTI1EFILE.iaT1026T1138Return] == 0 && X_xxx_value == 0) 
                    AddError(99915, ErrItems);
                if (client.T1EFILE[(int)TTI1EFILE.iaT1026T1138Return] == 7 && X_xxx_value != 0)
                    AddError(1040, ErrItems);
                
                FFNumber(returnRecord, 9916, client.T1EFILE[(int)TTI1EFILE.rCaseNumber], true, ErrItems);

                FFNumber(returnRecord, 9917, client.T1EFILE[(int)TTI1EFILE.r9972_T1082T1087ReturnNotToCba], false, ErrItems);
                // Field 9917 has no 0-or-7 check of its own. The only error tied to it is 99917
                // here.
                if (client.T1[(int)TTI1.r_119DevelopmentalDisabilityAmount] > 0 && client.T1EFILE[(int)TTI1EFILE.r9972_T1082T1087ReturnNotToCba] == 7)
                    AddError(99917, ErrItems);

                FFNumber(returnRecord, 9918, client.T1EFILE[(int)TTI1EFILE.r_INBCINCDCH], false, ErrItems);

                FFNumber(returnRecord, 9919, client.T1EFILE[(int)TTI1EFILE.r_InternetF], true, ErrItems);

                if (client.T1[(int)TTI1.r_43AShelterCosts] > 0)
                {
                    FFNumber(returnRecord, 9921, client.T1EFILE[(int)TTI1EFILE.r_1253MineralFuturesAllowanceAmount], false, ErrItems);
                }

                FFNumber(returnRecord, 9922, client.T1EFILE[(int)TTI1EFILE.r_RESPContribution], false, ErrItems);
                if (client.T1EFILE[(int)TTI1EFILE.r_RESPContribution] != 0 && client.T1EFILE[(int)TTI1EFILE.r_RESPContribution] != 7)
                    AddError(49922, ErrItems);

                if (client.T1[(int)TTI1.r_43AShelterCosts] > 0)
                {
                    FFNumber(returnRecord, 9971, client.T1EFILE[(int)TTI1EFILE.r_1253MineralFuturesAllowAvailAmt], true, ErrItems);
                    FFNumber(returnRecord, 9972, client.T1EFILE[(int)TTI1EFILE.r_1254MineralFuturesBonusAvailAmt], true, ErrItems);
                }
                // The two SFD checks run before the SFDs are built below, and each adds its error
                // independently.
                if (SFDAddressesInvalid(client))
                    AddError(1120, ErrItems);

                if (SFDSICCodeInvalid(client))
                    AddError(80002, ErrItems);

                // The three flags start false and can be set only by BuildSFDs through ref.
                bool accNumberError = false;
                bool accNumberDuplicateError = false;
                bool accNumberMissingError = false;
                // SFDs are built after every field is filled, using the DCN set above. The three
                // error flags come back by reference, and the count is cast to byte.
                returnRecord.NumberOfSFDs = (byte)SFDBuilders.BuildSFDs(client,true, returnRecord.DCN, returnRecord, ref accNumberError, ref accNumberDuplicateError, ref accNumberMissingError,
                    ErrItems);
                // The flags are stored on the client as well as raised, and each flag is reset to
                // 0 when its error is absent.
                if (accNumberError)
                {
                    // Writing to T1EFILE changes the client itself, so building a record also
                    // leaves these flags on the client for later reads.
                    client.T1EFILE.B[(int)TTI1EFILE.iaEFILEOnTheWebHasAccountNumberError] = 1;
                    AddError(1032, ErrItems);
                }
                else
                {
                    client.T1EFILE.B[(int)TTI1EFILE.iaEFILEOnTheWebHasAccountNumberError] = 0;
                }

                if (accNumberDuplicateError)
                {
                    client.T1EFILE.B[(int)TTI1EFILE.iaEFILEOnTheWebHasDuplicateError] = 1;
                    // A duplicate account number raises 98 only outside batch mode, while a
                    // missing number always raises 98.
                    if (!isBatch)
                    {
                        AddError(98, ErrItems);
                    }
                }
                else
                {
                    client.T1EFILE.B[(int)TTI1EFILE.iaEFILEOnTheWebHasDuplicateError] = 0;
                }

                if (accNumberMissingError)
                {
                    // A missing and a duplicate account number can both add 98 in one run, through
                    // two separate calls.
                    client.T1EFILE.B[(int)TTI1EFILE.iaEFILEOnTheWebHasMissingError] = 1;
                    AddError(98, ErrItems);
                }
                else
                {
                    client.T1EFILE.B[(int)TTI1EFILE.iaEFILEOnTheWebHasMissingError] = 0;
                }

                // The T1139 business income check is the last error added before the copy back to
                // the caller.
                if (T1139AdditionalBusinessIncomeInvalid(client))
                    AddError(93, ErrItems);
            }

            // This is the only place the collected errors are copied back to the caller.
            AEFILEErrors = ErrItems.ToArray();
            return returnRecord;
        }
        /// <summary>
        /// For each form that can carry a T1139, a partnership copy (answer 2) picks up the linked
        /// partner copy's stub so both shares reach the T1139.
        /// </summary>
        public static void CalcAllT1139(T12011Client client)
        {
            // stubClient holds the partner copy's client group for the current iteration, and
            // first is the current business form copy.
            TSingleGroup stubClient, first;

            // Each of the four loops follows the same steps for its own form family. Only the form
            // collections and the three field indexes passed on differ.
            for (int i = 0; i < client.T2125.CopyCount; i++)
            {
                first = client.T2125[i];

                //Find partner/client t2125 to get stub
                if (first.B[1] == 2)
                {
                    // The cast result is used without a null check, so a partnership copy has to
                    // have a linked partner.
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T2125);
                    // The partner's copy number indexes the matching Client collection, so the
                    // partner's stub comes from the same form family.
                    stubClient = client.T2125Client[other.CopyNo];

                }
                else
                {
                    // Any answer other than 2 leaves no stub, so the later steps treat the copy as
                    // the client's own.
                    stubClient = null;
                }

                // The T1139 is found through the business copy's own link. A copy with no linked
                // T1139 is skipped.
                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    // For T2125 the name, business number and SIN indexes are 3, 12 and 2.
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2125Client[i], stubClient, T1139, 3, 12, 2);
                }
            }


            // The T1164 loop passes indexes 1, 2 and 4, along with the T1163 copy at the same
            // position.
            for (int i = 0; i < client.T1164.CopyCount; i++)
            {
                first = client.T1164[i];

                //Find partner/client t1164 to get stub
                if (first.B[1] == 2)
                {
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T1164);
                    stubClient = client.T1164Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    // For T1164 the SIN comes from the matching T1163 copy, not from the client
                    // stub.
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T1164Client[i], stubClient, T1139, 1, 2, 4, client.T1163[i]);
                }
            }


            // T2042 uses indexes 3, 14 and 2.
            for (int i = 0; i < client.T2042.CopyCount; i++)
            {
                first = client.T2042[i];

                //Find partner/client t2042 to get stub
                if (first.B[1] == 2)
                {
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T2042);
                    stubClient = client.T2042Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2042Client[i], stubClient, T1139, 3, 14, 2);
                }
            }

            // T2121 uses the same indexes as T2125: 3, 12 and 2.
            for (int i = 0; i < client.T2121.CopyCount; i++)
            {
                first = client.T2121[i];

                //Find partner/client t2121 to get stub
                if (first.B[1] == 2)
                {
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T2121);
                    stubClient = client.T2121Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2121Client[i], stubClient, T1139, 3, 12, 2);
                }
            }
        }

        /// <summary>
        /// Passes a null T1163, so the SIN is taken from firstClient at SINNumberIndex.
        /// </summary>
        public static void CalcAllT1139_CalcT1139FromBusiness(T12011Client client, TSingleGroup first, TSingleGroup firstClient, TSingleGroup stubClient, TSingleGroup T1139, int businessNameIndex, int businessNumberIndex, int SINNumberIndex)
        {
            CalcAllT1139_CalcT1139FromBusiness(client, first, firstClient, stubClient, T1139, businessNameIndex, businessNumberIndex, SINNumberIndex, null);
        }

        public static void CalcAllT1139_CalcT1139FromBusiness(T12011Client client, TSingleGroup first, TSingleGroup firstClient, TSingleGroup stubClient, TSingleGroup T1139, int businessNameIndex, int businessNumberIndex, int SINNumberIndex, TSingleGroup AT1163)
        {
            //initialize T1139
            T1139.OverrideReals(new int[] { 0, 1, 4, 12, 20, 21, 24, 33 });//net profit and loss may be manually overridden.
            // Each AndOrSF keeps every existing flag bit, by ANDing with all ones, and ORs in the
            // value 2 before the text is written.
            T1139.AndOrSF(3, ~(FieldFlags)0, (FieldFlags)2);
            T1139.S[3] = first.S[businessNameIndex];
            T1139.AndOrSF(2, ~(FieldFlags)0, (FieldFlags)2);
            T1139.S[2] = first.S[businessNumberIndex];
            T1139.AndOrSF(1, ~(FieldFlags)0, (FieldFlags)2);
            // When a T1163 copy is given, it supplies the SIN instead of firstClient. Only the
            // T1164 loop passes one.
            if (AT1163 == null)
            {
                T1139.S[1] = firstClient.S[SINNumberIndex];
            }
            else
            {
                T1139.S[1] = AT1163.S[SINNumberIndex];
            }
            T1139.AndOrRFList(new int[] { 0, 1 }, ~(FieldFlags)0, (FieldFlags)2);

            // With a partner, lines 0 and 1 hold each partner's line 15. With no partner, all of
            // line 15 goes on line 1 and line 0 is zero. Answer 1 clears both.
            if (first.B[1] != 1)
            {
                if (stubClient != null)
                {
                    T1139[0] = firstClient[15];
                    T1139[1] = stubClient[15];
                }
                else
                {
                    T1139[0] = 0;
                    T1139[1] = firstClient[15];
                }
            }
            else
            {
                T1139.ClearReals(new int[] { 0, 1 });
            }

            CalcAllT1139_CalcT1139Common(client, T1139);

            CalcAllT1139_DoT1139Choice(first, stubClient, T1139);
        }

        public static void CalcAllT1139_CalcT1139Common(T12011Client client, TSingleGroup T1139)
        {
            // A T1139 with no links is flagged for audit, but its calculation still goes ahead.
            if (T1139.Links == null)
            {
                client.AddAudit2(T12011Main.adInvalidT1139, T1139);
            }

            T1139[3] = T1139.Sum(0, 1);
            T1139[46] = T1139[3] - T1139[4];

            T1139[23] = T1139.Sum(20, 21);
            T1139[25] = T1139[23] - T1139[24];

            T1139[39] = client.T1Info[7];

            // Set to 1 when any of lines 4, 21 or 24 is counted.
            T1139.B[1] = System.Convert.ToByte(T1139.NCCount(4, 21, 24) > 0);
        }

        public static void CalcAllT1139_DoT1139Choice(TSingleGroup first, TSingleGroup stub, TSingleGroup T1139)
        {
            if (first.B[1] != 1)//net profit
            {
                if (stub != null)
                {
                    T1139.B[0] = 2;//both clients are partners for sure
                }
                else
                {
                    T1139.B[0] = 0;//just client
                }
            }
            else //net loss
            {
                // The adjustment is chosen only when line 24 is empty and line 25 is not zero.
                if (T1139[24] == 0 && T1139[25] != 0)
                {
                    T1139.B[0] = 1;//do tax adjustment
                }
                else
                {
                    T1139.B[0] = 0;//don't do a tax adjustment
                }
            }
        }
    } // class T12011Client
} // namespace Intuit.Tax.Canada.T12011.Client
