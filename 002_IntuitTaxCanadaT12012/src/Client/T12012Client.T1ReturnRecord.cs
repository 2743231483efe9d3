/*
 * Turns one client's tax forms into a TT1ReturnRecord for electronic filing, checking the inputs
 * as it goes and collecting numeric error codes. T1BuildRTU works in a fixed order. It fills the
 * software header fields and exits early on T1Info.B[33]. It then chooses the shared static
 * TaxConstants once, creates the DCN, and sets the identity and address fields directly on the
 * record, followed by AddExclusions and an optional early exit for barcode or SFD output. After
 * that, a long run of FFNumber, FFDollar, FFString and related calls maps form cells to numbered
 * fields, and a switch adds the fields for the province of residence. SFDBuilders.BuildSFDs runs
 * last and writes its flags back into T1EFILE on the client. Errors gather in a local list seeded
 * from the caller's array, and that array is overwritten from the list at every return, so the
 * caller sees the codes it passed in plus the new ones.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.EFile;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using static Intuit.Tax.ProfileSupport.Province.T1Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL;
using ProFileTL.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2,
                                        IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Builds the filing record from the client's forms and returns it; AEFILEErrors is read as
        /// the starting error list and replaced with the final list before each return, the early
        /// returns for B[33] and for barcode/SFD included.
        /// </summary>
        public static TT1ReturnRecord T1BuildRTU(T12012Client client, ref int[] AEFILEErrors, bool AssignDCN,
                                                 string softwareCode, DateTime? releaseDate,
                                                 XDocument xmlSubmissionDoc = null, bool isBarCode = false, bool isSFD = false,
                                                 bool isBatch = false, bool isNetfile = false)
        {
            // Errors go into a copy so that AddError can append to it; the ref array is
            // overwritten from this list just before each return.
            var errors = new List<int>(AEFILEErrors);
            // A new record is made on every call, so nothing carries over from an earlier build
            // except the static TaxConstants and the flags written onto the client.
            var rec = new TT1ReturnRecord();
            
            // The same isBatch value decides near the end whether an SFD warning adds error 98.
            rec.IsBatch = isBatch;
            // Set before any FF* call below adds fields to the record.
            rec.GenerateFreeFormCollection = true;
            
            // A software code of at least two characters is split into a numeric developer code
            // (all but the last character) and a one-character extension. For example "1234A"
            // gives developer code 1234 and extension "A". If the leading part does not fit Int16
            // the developer code stays unset, but the extension is still taken.
            if (!string.IsNullOrEmpty(softwareCode) && softwareCode.Length >= 2)
            {
                short developerCode;
                // Int16.TryParse with default styles accepts a leading sign and surrounding
                // spaces. So "-12A" gives developer code -12, while "40000A" is out of the Int16
                // range and leaves DeveloperCode unset.
                if (Int16.TryParse(softwareCode.Substring(0, softwareCode.Length - 1), out developerCode))
                {
                    rec.DeveloperCode = developerCode;
                }
                // The extension is taken even when the developer part did not parse. For example
                // "ABZ" sets no developer code but still gives extension "Z".
                rec.SoftwareCodeExtension = softwareCode.Substring(softwareCode.Length - 1, 1);
            }

            // When no release date is given, SoftwareReleaseDate is left as the new record had it.
            if (releaseDate.HasValue && releaseDate.HasValue)
            {
                rec.SoftwareReleaseDate = new TDateTime(releaseDate.Value);
            }

            // When T1Info.B[33] is 1, error 1130 is added and the record is returned at once with
            // only the software fields filled in.
            if (client.T1Info.B[33] == 1)
            {
                // The developer code, extension and release date are already set, so the
                // early-exit record still carries the software header.
                AddError(1130, errors);
                // Every return in this method repeats this copy. A return that skipped it would
                // leave the caller holding only its original codes.
                AEFILEErrors = errors.ToArray();
                return rec;
            }

            // TaxConstants is shared state and is chosen only once, on the first call. B[33] other
            // than 0 here (it cannot be 1 at this point) selects next year's constants, and later
            // calls reuse whatever was picked first.
            if (TaxConstants == null)
            {
                // The choice is made after the B[33] early return, so a first call that exits
                // there leaves TaxConstants null for the next call to set.
                TaxConstants = client.T1Info.B[33] != 0
                               ? TaxYearConstants.NextYearTaxConstants
                               : TaxYearConstants.CurrentYearTaxConstants;
            }

            // Clears item 105 and copies the option eCCID into item 104 before CreateDCN runs, so
            // the new DCN is made from the current options and not from an old value.
            if (AssignDCN)
            {
                // Item 105 is cleared even when EFILEOptions is null. In that case item 104 keeps
                // whatever it already held when CreateDCN runs.
                client.ClientInfoItem(105).AsString = "";
                if (client.GPFormSet.EFILEOptions != null)
                {
                    client.ClientInfoItem(104).AsString = client.GPFormSet.EFILEOptions.Option(OEFILEOptions.eCCID).AsString;
                }
                // rec.DCN is passed to SFDBuilders.BuildSFDs near the end, so with AssignDCN false
                // the builder receives whatever DCN the new record started with.
                rec.DCN = client.CreateDCN(true);
            }

            if (client.GPFormSet.EFILEOptions != null)
            {
                // Without EFILEOptions the password stays unset, and no error code is added for
                // that.
                rec.PreparerPassword = client.GPFormSet.EFILEOptions.Option(OEFILEOptions.ePassword).AsString;
            }

            // Today's date is compared with the end of the tax year plus DaysOfEFILE; error 10020
            // is raised only when B[1] is 0 and that day has not yet passed.
            if (client.T1Info.B[1] == 0 && (decimal)TDateTime.Today <= TaxConstants.EndOfTaxYear + DaysOfEFILE)
            {
                // This comparison needs TaxConstants, which is why the constants block runs first.
                // Both sides are decimals, so EndOfTaxYear plus DaysOfEFILE must use the same
                // numbering as the TDateTime cast.
                AddError(10020, errors);
            }
            
            // With B[1] at 1, a client that fails ReadyToFile gets 1003. B[1] values other than 0
            // and 1 skip both this check and the date check.
            if (client.T1Info.B[1] == 1 && !client.ReadyToFile())
            {
                AddError(1003, errors);
            }

            // A discounted return needs a registration number of at least 8 characters. A
            // non-discounted return sends the placeholder "00000000".
            if (client.T1Info.B[2] > 0)
            { // option 2 if set
                // The || short-circuits, so when GlobalOptions is null error 1102 is raised
                // without reading DiscounterRegistrationNumber. For example "1234567" has seven
                // characters and gets 1102, while "12345678" is sent.
                if (client.GPFormSet.GlobalOptions == null || client.DiscounterRegistrationNumber.Length < 8)
                {
                    AddError(1102, errors);
                }
                else
                {
                    // Only a minimum length is checked. A number longer than eight characters is
                    // copied unchanged.
                    rec.DiscounterNumber = client.DiscounterRegistrationNumber;
                }
            }
            else
            {
                // The same placeholder is sent whenever B[2] is 0, whatever registration number
                // the client holds.
                rec.DiscounterNumber = "00000000";
            }

            // The SIN is trimmed and has its spaces stripped before it is checked. A blank SIN
            // only raises error 11, so the format check (9) and the leading-zero check (2) do not
            // fire on empty input.
            var sSIN = StrUtil.StripSpaces(client.T1.S[10].Trim(' '));
            // For example " 123 456 789 " becomes "123456789" before the checks run.
            if (string.IsNullOrEmpty(sSIN))
            {
                AddError(11, errors);
            }
            else if (!Validate.ValidSIN(sSIN))
            {
                AddError(9, errors);
            }

            // This test is separate from the ValidSIN branch, so a SIN that fails the format check
            // and also starts with '0' raises both 9 and 2.
            if (!string.IsNullOrEmpty(sSIN) && sSIN[0] == '0')
            {
                AddError(2, errors);
            }

            // Error 70 is raised when the taxpayer's SIN equals the spouse's SIN after spaces are
            // removed from both.
            if (sSIN.Length > 0 && sSIN.Equals(StrUtil.StripSpaces(client.T1Info.S[21])))
            {
                // The taxpayer's SIN is not required to be valid here. For example "123 456 789"
                // against a spouse entry of "123456789" matches after stripping and raises 70.
                AddError(70, errors);
            }
            // The stripped SIN is stored whatever the checks found, including an empty string.
            rec.SIN = sSIN;

            // A birth date of 0 raises 41 but is still copied into BirthDate.
            if (client.T1[5] == 0)
            {
                AddError(41, errors);
            }
            rec.BirthDate = client.T1[5];

            if (client.T1.B[6] == 0)
            {    // Province Of Residence > 0
                // Error 59 does not stop the build; the province cast below still runs on the 0
                // value.
                AddError(59, errors);
            }
            // The province byte is cast straight to T1Province, so B[6] values must line up with
            // the enum's numbering. A value of 0 still flows through after error 59 is added.
            var provResidence = (T1Province)client.T1.B[6];
            // Residence and taxing province always carry the same value here, and provResidence
            // drives every province-specific branch later on.
            rec.ProvOfResidence = provResidence;
            rec.TaxingProvince = provResidence;
            // The override province is sent only when it is two characters or shorter; any longer
            // text is replaced with an empty string.
            rec.ProvOfResidenceIfDifferentFromMailingAddressAsString = client.T1.S[32].Length <= 2 ? client.T1.S[32] : "";

            // The effective date is copied as it stands, with no range check.
            rec.ProvinceOfResidenceEffectiveDate = client.T1Info[19];

            // The marital status is sent unchanged. The value 6 is also tested below for the
            // spouse SIN, and 1 or 2 are tested for Schedule 6 field 387.
            rec.MaritalStatus = client.T1Info.B[10];
            // sSIN is reused here for the spouse's SIN. Marital status 6 or a blank spouse SIN
            // sends nine zeros. An invalid spouse SIN raises error 68 and leaves SpousesSIN unset.
            sSIN = StrUtil.StripSpaces(client.T1Info.S[21]);
            if (client.T1Info.B[10] == 6 || string.IsNullOrEmpty(sSIN))
            {
                // With status 6 any typed spouse SIN is ignored, so a spouse SIN that is present
                // but invalid does not raise 68 in that case.
                rec.SpousesSIN = "000000000";
            }
            else if (!Validate.ValidSIN(sSIN))
            {
                AddError(68, errors);
            }
            else
            {
                rec.SpousesSIN = sSIN;
            }
            // The spouse name is sent even when marital status is 6 and the spouse SIN is zeroed.
            rec.SpousesName = client.T1Info.S[23];

            var sFirstName = client.T1.S[1];
            if (sFirstName.Length == 0)
            {
                // A blank first name leaves FirstNameAndInitial unset. If the last name is also
                // blank, AddError receives 42 a second time below.
                AddError(42, errors);
            }
            else
            {
                // An invalid name raises 44 but is still sent.
                if (!Validate.ValidName(sFirstName)) AddError(44, errors);
                // The raw S[1] value is stored untrimmed, unlike the care-of, city and address
                // values.
                rec.FirstNameAndInitial = sFirstName;
            }
            var sName = client.T1.S[2]; // Last Name
            if (sName.Length == 0)
            {
                // Error 42 is shared by the first and last names, so the code alone does not say
                // which one is blank.
                AddError(42, errors);
            }
            else
            {
                // As with the first name, an invalid last name raises 44 and is still sent.
                if (!Validate.ValidName(sName)) AddError(44, errors);
                rec.LastName = sName;
            }

            var sAddress = client.T1.S[3].Trim();  // care of
            // An empty care-of line passes, because the address check runs only on non-empty text.
            if (sAddress.Length > 0 && !Validate.ValidAddress(sAddress))
            {
                AddError(49, errors);
            }
            // The trimmed care-of text is sent even when it failed ValidAddress.
            rec.AddressCareOf = sAddress;

            // The home/mailing indicator byte is copied without any check.
            rec.HomeAddressSameAsMailingAddressIndicator = client.T1Info.B[54];

            // The street line is joined from three parts with single spaces and then trimmed, so
            // blank parts only leave inner gaps. The joined length is limited to 60 characters
            // (error 1050), but the value is still sent when it is longer.
            var sAddr = string.Format("{0} {1} {2}", client.T1.S[4], client.T1.S[14], client.T1.S[15]).Trim();
            // For example "12", "" and "Main St" join to "12  Main St", with two inner spaces. A
            // 61-character join raises 1050 and is still sent.
            if (sAddr.Length > 60)
            {
                AddError(1050, errors);
            }

            // sAddr has already been trimmed, so this test is true only when all three parts are
            // blank or spaces.
            if (string.IsNullOrEmpty(sAddr.Trim()))
            {
                AddError(47, errors);
            }
            else
            {
                // The address check runs on the joined text, so the spaces added between parts are
                // part of what ValidAddress sees.
                if (!Validate.ValidAddress(sAddr))
                {
                    AddError(50, errors);
                }
                rec.PresentAddress = sAddr;
            }
            // The city is trimmed before the check, so "  Ottawa " is validated and sent as
            // "Ottawa".
            var sCity = client.T1.S[5].Trim();
            if (string.IsNullOrEmpty(sCity))
            {
                AddError(52, errors);
            }
            else
            {
                if (!Validate.ValidCity(sCity))
                {
                    AddError(51, errors);
                }
                rec.City = sCity;
            }

            // Error 54 depends only on T1EFILE.B[20], whatever the address fields above hold.
            if (client.T1EFILE.B[20] == 0) AddError(54, errors); // Address Validation

            // The mailing province comes from CalcProvince and is set separately from the
            // residence province cast from B[6].
            rec.Province = client.CalcProvince(client);

            // sAddress is reused for the postal code with spaces removed, so "K1A 0B1" is checked
            // and sent as "K1A0B1".
            sAddress = StrUtil.StripSpaces(client.T1.S[7]);
            if (string.IsNullOrEmpty(sAddress))
            {
                AddError(56, errors);
            }
            else
            {
                if (!Validate.ValidPostalCode(sAddress))
                {
                    AddError(55, errors);
                }
                rec.PostalCode = sAddress;
            }
            // After punctuation is stripped, the first three digits are the area code and the rest
            // is the number. For example "(613) 555-1234" gives "613" and "5551234". An empty
            // phone sends zeros; fewer than 10 digits raises error 67 and sends nothing.
            var phone = StrUtil.StripPunctuation(client.T1Info.S[11]);
            if (string.IsNullOrEmpty(phone))
            {
                rec.AreaCode = "000";
                rec.PhoneNumber = "0000000";
            }
            else if (phone.Length < 10)
            {
                // For example "555-1234" leaves seven digits, which raises 67 and leaves both
                // AreaCode and PhoneNumber unset.
                AddError(67, errors);
            }
            else
            {
                rec.AreaCode = phone.Substring(0, 3);
                // Digits past ten stay in PhoneNumber. For example "16135551234" gives area code
                // "161" and number "35551234".
                rec.PhoneNumber = phone.Substring(3);
            }

            // NameChanged is 2 when either T1Info.B[3] or B[18] flag is set, and 1 otherwise.
            if (client.T1Info.B[3] == 1 || client.T1Info.B[18] == 1)
            {
                rec.NameChanged = 2;
            }
            else
            {
                rec.NameChanged = 1;
            }

            // A discounted return may not use the alternate address (T1EFILE[62]) or have
            // T1Info.B[4] set to 3; either one raises error 88.
            if (((TGPClient)client).Discounted)
            {
                // The cast to TGPClient is used to read Discounted. The same flag gates the RC71
                // fields near the end.
                if (client.T1EFILE[62] > 0 || client.T1Info.B[4] == 3)
                {
                    AddError(88, errors);
                }
            }
            // Any fractional part of T1EFILE[62] is dropped. A value above 255 wraps when cast to
            // byte.
            rec.UseAlternateAddress = (byte)Math.Truncate(client.T1EFILE[62]);
            // Both child care benefit amounts are copied straight from T1 without checks.
            rec.UniversalChildCareBenefit = client.T1[12];
            rec.UniversalChildCareBenefitRepayment = client.T1[13];

            // Only 0 and 1 pass; any larger B[24] raises 87.
            if (client.T1Info.B[24] > 1)
            {
                AddError(87, errors);
            }

            var lang = client.T1.B[1];
            // The stored language index starts at 0, while the record expects it to start at 1.
            rec.Language = (byte)(lang + 1);

            // These three T1 values are copied unchanged, with no checks.
            rec.ApplyingForGSTCredit = client.T1.B[5];
            rec.SpousesNetIncome = client.T1[11];
            rec.FilingDeadlineSelfEmplSpouse = client.T1.B[4];

            // Only the lowest bit of T183.B[4] is used as the contact consent. The expiry date is
            // sent only when consent is given and a date is present.
            rec.AllowTaxPreparerContact = (byte)(client.T183.B[4] & 1);
            // For example B[4] = 3 gives 3 & 1 = 1, so consent is sent, while B[4] = 2 gives 0.
            if (rec.AllowTaxPreparerContact == 1)
            {
                if (client.T183[8] > 0)
                {
                    // A consent with no positive date leaves TaxPreparerAuthorizationExpiryDate
                    // unset.
                    rec.TaxPreparerAuthorizationExpiryDate = client.T183[8];
                }
            }

            // The registry byte is stored before the checks, so it is sent even when 1082 fires.
            rec.NationalElectorRegistry = client.T1.B[2];
            // The citizenship answer is required (error 1081). Answering 1 also requires an
            // elector-registry choice (error 1082).
            if (client.T1.B[13] == 0)
            {
                AddError(1081, errors);
            }
            else if (client.T1.B[13] == 1 && client.T1.B[2] == 0)
            {
                AddError(1082, errors);
            }
            // The citizenship answer is stored even when it is 0 and error 1081 was raised.
            rec.ElectionsCanadaCanadianCitizenIdentifier = client.T1.B[13];
            // A date of death is reported only when it falls between the start of the tax year and
            // the end of the next tax year; any other value, including 0, gives DeceasedDate 0.
            if (client.T1[6] >= TaxConstants.StartOfTaxYear && client.T1[6] <= TaxConstants.EndOfNextTaxYear)
            {
                // DeceasedDate is only a 1/0 flag; the date itself goes into DeceasedDateOfDeath,
                // which stays unset in the else branch.
                rec.DeceasedDate = 1;
                rec.DeceasedDateOfDeath = client.T1[6];
            }
            else
            {
                rec.DeceasedDate = 0;
            }

            // Only exactly 1 counts as bankrupt; any other B[1] value sends 0.
            rec.PreBankrupt = client.Bankrupt.B[1] == 1 ? (byte)1 : (byte)0;
            // Post-bankruptcy net income strictly between -1 and 1 is sent as 1. For example 0.40
            // becomes 1, while -5 is sent unchanged.
            rec.PostBankruptNetIncome = (client.Bankrupt[20] < 1) && (client.Bankrupt[20] > -1m) ? 1m : client.Bankrupt[20];
            // Only Manitoba residents send an adjusted post-bankruptcy income, computed as R[20] +
            // R[29] - R[31] with a floor of 1. For example 500 + 0 - 800 = -300, which is sent as
            // 1.
            if (provResidence == MB)
            {
                rec.PostBankruptAdjustedNetIncome = client.Bankrupt.R[20] + client.Bankrupt.R[29] - client.Bankrupt.R[31];
                if (rec.PostBankruptAdjustedNetIncome < 1) rec.PostBankruptAdjustedNetIncome = 1m;
            }
            else
            {
                // Every province other than MB sends 0 here, whatever the bankruptcy form holds.
                rec.PostBankruptAdjustedNetIncome = 0m;
            }
            // The same fixed text is written for every client; no form value is read.
            rec.InspectionReportNumber = "ABCDEFGHIJKLMNO";
            // FirstNationsClient defaults to 3. Only NT, YT and NF residents replace it, each from
            // its own B field, and only when that field is 0, 1 or 2. Any other value keeps 3.
            rec.FirstNationsClient = 3;
            if (provResidence == NT)
            {
                if (client.T1.B[9] == 0)
                {
                    rec.FirstNationsClient = 0;
                }
                else if (client.T1.B[9] == 1)
                {
                    rec.FirstNationsClient = 1;
                }
                else if (client.T1.B[9] == 2)
                {
                    rec.FirstNationsClient = 2;
                }
            }
            // YT reads B[12], while NT reads B[9] and NF reads B[11], so a filer in any other
            // province keeps the default of 3.
            if (provResidence == YT)
            {
                if (client.T1.B[12] == 0)
                {
                    rec.FirstNationsClient = 0;
                }
                else if (client.T1.B[12] == 1)
                {
                    rec.FirstNationsClient = 1;
                }
                else if (client.T1.B[12] == 2)
                {
                    rec.FirstNationsClient = 2;
                }
            }
            if (provResidence == NF)
            {
                if (client.T1.B[11] == 0)
                {
                    rec.FirstNationsClient = 0;
                }
                else if (client.T1.B[11] == 1)
                {
                    rec.FirstNationsClient = 1;
                }
                else if (client.T1.B[11] == 2)
                {
                    rec.FirstNationsClient = 2;
                }
            }
            // FirstNationsID and FirstNationsIndicator apply only to YT. Text that does not parse
            // as a number gives an ID of 0.
            rec.FirstNationsID = provResidence == YT ? StrUtil.StrToIntDef(client.T1.S[13], 0) : 0;
            // The indicator byte is copied only for YT; every other province sends 0.
            rec.FirstNationsIndicator = provResidence == YT ? client.T1.B[40] : (byte)0;
            // preassessment/post-assessment contact options
            if (client.T1Info.B[25] < 1 || client.T1Info.B[25] > 3 ||
                client.T1Info.B[36] < 1 || client.T1Info.B[36] > 3)
            {
                // For example B[25] = 2 with B[36] = 0 raises 89. The allowed range for each code
                // is 1 to 3.
                AddError(89, errors);
            }
            // Both codes are stored even when they are out of range and 89 was raised.
            rec.PreAssessmentContactCode = client.T1Info.B[25];
            rec.PostAssessmentContactCode = client.T1Info.B[36];

            // This runs before the barcode/SFD early return, so exclusion errors are part of the
            // list in both paths.
            AddExclusions(client, errors); // add any exclusion errors

            // For barcode or SFD output, when T1Calc.B[9] is 1 the record stops after the identity
            // fields, and no amount fields are added.
            if ((isBarCode || isSFD) && client.T1Calc.B[9] == 1)
            {
                AEFILEErrors = errors.ToArray();
                return rec;
            }

            // From here on, each FF* call gets the record, a field code first, the source value
            // and the shared errors list, so every call can add to the same list.
            FFNumber(rec, 101, client.T1[20], true, errors);
            FFNumber(rec, 102, client.T1[21], true, errors);
            if (client.T1[21] > client.T1[20])
            {
                // For example T1[20] of 50000 and T1[21] of 60000 raise 441; equal amounts pass.
                // Both fields are still passed on above.
                AddError(441, errors);
            }
            FFNumber(rec, 104, client.T1[22], true, errors);
            // FFSupportingFields takes two code and value pairs, here 106 with Schedule3[1] and
            // 107 with Schedule3[2].
            FFSupportingFields(rec, 106, client.Schedule3[1], 107, client.Schedule3[2], errors);
            FFSupportingFields(rec, 109, client.Schedule3[10], 110, client.Schedule3[11], errors);
            FFNumber(rec, 113, client.T1[23], true, errors);
            FFNumber(rec, 114, client.T1[24], true, errors);
            FFNumber(rec, 115, client.T1[26], true, errors);
            FFNumber(rec, 116, client.T1[52], true, errors);
            FFNumber(rec, 117, client.T1[19], true, errors);
            FFNumber(rec, 119, client.T1[27], true, errors);
            FFNumber(rec, 120, client.T1[28], true, errors);
            FFNumber(rec, 121, client.T1[29], true, errors);
            FFNumber(rec, 122, client.T1[30], true, errors);
            FFSupportingFields(rec, 123, client.Schedule3[20], 124, client.Schedule3[21], errors);
            FFNumber(rec, 125, client.T1[363], true, errors);
            // FFDependantFields also takes two pairs; here 126 carries T1[32] and 160 carries
            // T1[31].
            FFDependantFields(rec, 126, client.T1[32], 160, client.T1[31], errors);
            FFNumber(rec, 127, client.T1[33], true, errors);
            // In this pair, code 156 comes first with T1[3], ahead of 128 with T1[34].
            FFSupportingFields(rec, 156, client.T1[3], 128, client.T1[34], errors);
            FFNumber(rec, 129, client.T1[35], true, errors);
            FFNumber(rec, 130, client.T1[36], true, errors);
            // When Schedule3[53] is set, the T1170 amount is added into field 131's base. Fields
            // 151/153 do the same with Schedule3[54] and T1170[3].
            if (client.Schedule3[53] > 0)
            {
                // For example Schedule3[30] of 1000 with T1170[1] of 250 passes 1250 as field 131.
                FFSupportingFields(rec, 131, client.Schedule3[30] + client.T1170[1], 132, client.Schedule3[31],
                                   errors);
            }
            else
            {
                FFSupportingFields(rec, 131, client.Schedule3[30], 132, client.Schedule3[31], errors);
            }
            // Each of these dependent pairs sets a 13x/14x code with one T1 line and a 16x/170
            // code with the line before it.
            FFDependantFields(rec, 135, client.T1[38], 162, client.T1[37], errors);
            FFSupportingFields(rec, 136, client.Schedule3[40], 138, client.Schedule3[41], errors);
            FFDependantFields(rec, 137, client.T1[40], 164, client.T1[39], errors);
            FFDependantFields(rec, 139, client.T1[42], 166, client.T1[41], errors);
            FFDependantFields(rec, 141, client.T1[44], 168, client.T1[43], errors);
            FFDependantFields(rec, 143, client.T1[46], 170, client.T1[45], errors);
            FFNumber(rec, 144, client.T1[47], true, errors);
            FFNumber(rec, 145, client.T1[48], true, errors);
            FFNumber(rec, 146, client.T1[49], true, errors);
            FFNumber(rec, 150, client.T1[51], true, errors);
            if (client.Schedule3[54] > 0)
            {
                // Same pattern as 131: for example Schedule3[50] of 800 plus T1170[3] of 200
                // passes 1000 as field 151.
                FFSupportingFields(rec, 151, client.Schedule3[50] + client.T1170[3], 153, client.Schedule3[51],
                                   errors);
            }
            else
            {
                FFSupportingFields(rec, 151, client.Schedule3[50], 153, client.Schedule3[51], errors);
            }
            FFNumber(rec, 152, client.T1[25], true, errors);
            FFSupportingFields(rec, 154, client.Schedule3[60], 155, client.Schedule3[61], errors);
            // Fields 158 to 174 all read Schedule3 cells directly, with no checks.
            FFNumber(rec, 158, client.Schedule3[70], true, errors);
            FFNumber(rec, 159, client.Schedule3[81], true, errors);
            FFNumber(rec, 161, client.Schedule3[99], true, errors);
            FFNumber(rec, 173, client.Schedule3[100], true, errors);
            FFNumber(rec, 174, client.Schedule3[101], true, errors);

            // Counts the T3 rows with a nonzero R[1], so that field 176 can be forced to at least
            // 1 when such rows exist.
            var iCommission = 0;
            for (var i = 0; i < client.T3Table.GroupCount; i++)
            {
                // Only R[1] is checked; rows whose other cells are filled but R[1] is 0 are not
                // counted.
                if (client.T3Table[i].R[1] != 0) iCommission++;
            }

            // A nonzero value below 1 in magnitude, or any value when commission rows exist, is
            // sent as 1. For example 0.3 becomes 1, and 0 with two commission rows also becomes 1;
            // 2500 is sent unchanged. The status value is also used later for fields 5334 and
            // 5365.
            decimal status = client.Schedule3[15];
            if (client.Schedule3[15] < 1 && client.Schedule3[15] > -1)
            {
                if (client.Schedule3[15] != 0 || iCommission > 0)
                {
                    status = 1;
                }

            }

            // status is passed here and kept for the 5334 and 5365 decisions further down.
            FFNumber(rec, 176, status, true, errors);

            FFNumber(rec, 178, client.Schedule3[102], true, errors);
            FFNumber(rec, 180, client.T1.R[18], true, errors);
            FFNumber(rec, 185, client.T1.R[7], true, errors);
            FFNumber(rec, 206, client.T1[102], true, errors);
            FFNumber(rec, 207, client.T1[103], true, errors);
            FFNumber(rec, 208, client.T1[104], true, errors);
            FFNumber(rec, 210, client.T1[137], true, errors);
            FFNumber(rec, 212, client.T1[106], true, errors);
            FFNumber(rec, 213, client.T1[135], true, errors);
            FFNumber(rec, 214, client.T1[107], true, errors);
            FFNumber(rec, 215, client.T1[108], true, errors);
            FFNumber(rec, 217, client.T1[110], true, errors);
            if (client.T1[110] > 0 && client.T1[109] == 0)
            {
                // For example T1[110] of 300 with T1[109] of 0 raises 90228. Both values are still
                // sent as 217 and 228.
                AddError(90228, errors);
            }
            FFNumber(rec, 219, client.T1[111], true, errors);
            // The supporting code 230 with T1[4] comes before 220 with T1[112] in this call.
            FFSupportingFields(rec, 230, client.T1[4], 220, client.T1[112], errors);
            FFNumber(rec, 221, client.T1[113], true, errors);
            // FFDollar calls take no boolean; only FFNumber is given the true/false argument.
            FFDollar(rec, 222, client.T1[121], errors);
            FFDollar(rec, 223, client.T1[134], errors);
            FFNumber(rec, 224, client.T1[114], true, errors);
            FFNumber(rec, 228, client.T1[109], true, errors);
            FFNumber(rec, 229, client.T1[115], true, errors);
            FFNumber(rec, 231, client.T1[136], true, errors);
            FFNumber(rec, 232, client.T1[116], true, errors);
            FFDollar(rec, 235, client.T1[119], errors);
            FFNumber(rec, 240, client.Schedule7[7], true, errors);
            if (client.Schedule7[7] > client.T1[104])
            {
                // Error 2198 compares the Schedule 7 amount sent as 240 with T1[104], which was
                // sent as 208 above.
                AddError(2198, errors);
            }
            FFNumber(rec, 245, client.Schedule7[11], true, errors);
            FFNumber(rec, 246, client.Schedule7[12], true, errors);
            FFNumber(rec, 247, client.Schedule7[16], true, errors);
            FFNumber(rec, 244, client.T1[122], true, errors);
            FFNumber(rec, 248, client.T1[123], true, errors);
            FFNumber(rec, 249, client.T1[124], true, errors);
            FFNumber(rec, 250, client.T1[125], true, errors);
            if (client.T1[125] > 0 && client.T1[50] == 0)
            {
                // For example T1[125] of 100 with T1[50] of 0 raises 90250.
                AddError(90250, errors);
            }
            FFNumber(rec, 251, client.T1[126], true, errors);
            FFNumber(rec, 252, client.T1EFILE[63], true, errors);
            FFNumber(rec, 253, client.T1[128], true, errors);
            FFNumber(rec, 254, client.T1[129], true, errors);
            FFNumber(rec, 255, client.T1[130], true, errors);
            FFNumber(rec, 256, client.T1[131], true, errors);
            // The Schedule7 B values for 259 and 264 are passed with false, like most byte-sourced
            // fields in this method.
            FFNumber(rec, 259, client.Schedule7.B[2], false, errors);
            FFNumber(rec, 260, client.T1[133], true, errors);
            FFNumber(rec, 262, client.Schedule7[13], true, errors);
            FFNumber(rec, 263, client.Schedule7[15], true, errors);
            FFNumber(rec, 264, client.Schedule7.B[1], false, errors);
            FFNumber(rec, 266, client.T1.B[7], false, errors);
            if (client.T1.B[7] == 0)
            {
                // T1.B[7] is sent as 266 before this check, so a 0 raises 1080 and is still passed
                // on.
                AddError(1080, errors);
            }

            FFNumber(rec, 300, client.Schedule1[94], true, errors);
            FFNumber(rec, 301, client.Schedule1[95], true, errors);
            FFNumber(rec, 303, client.Schedule1[98], true, errors);
            // Error 2038 fires when the spousal amount is more than the maximum plus
            // Schedule5[41]. For example a maximum of 10000 plus 500 allows up to 10500.
            if (client.Schedule1[98] > TaxConstants.SpousalAmountMaximum + client.Schedule5[41])
            {
                // With a maximum of 10000 and Schedule5[41] of 0, a claim of 10001 raises 2038
                // while 10000 passes.
                AddError(2038, errors);
            }
            // When the provincial NRTC form has a value in [8], field 305 is sent with the extra
            // flag set even if the federal amount is 0. This matches the condition used for 5106.
            var provNRTC = GetProvNRTC(client);
            if (provNRTC != null && provNRTC[8] > 0)
            {
                // Only this call and field 326 pass the extra trailing true argument.
                FFNumber(rec, 305, client.Schedule1[99], true, errors, true);
            }
            else
            {
                FFNumber(rec, 305, client.Schedule1[99], true, errors);
            }
            if (client.Schedule1[99] > TaxConstants.EligibleDependantBase + client.Schedule5[46])
            {
                // For example an EligibleDependantBase of 10000 plus Schedule5[46] of 200 allows
                // up to 10200; 10201 raises 2168.
                AddError(2168, errors);
            }
            FFNumber(rec, 306, client.Schedule1[100], true, errors);
            FFDollar(rec, 308, client.T1EFILE[0], errors);
            // Fields 308 and 310 come from T1EFILE cells, not from Schedule1.
            FFDollar(rec, 310, client.T1EFILE[32], errors);
            // Field 312 is sent only when T1EFILE[100] is 0, so only one of 312 and 5026 carries
            // the amount.
            if (client.Schedule1[103] > 0 && client.T1EFILE[100] == 0)
            {
                FFDollar(rec, 312, client.Schedule1[103], errors);
            }
            FFNumber(rec, 313, client.Schedule1[130], true, errors);
            FFNumber(rec, 314, client.Schedule1[104], true, errors);
            FFNumber(rec, 315, client.Schedule1[105], true, errors);
            FFNumber(rec, 316, client.Schedule1[106], true, errors);
            FFDollar(rec, 317, client.Schedule1.R[25], errors);
            FFNumber(rec, 318, client.Schedule1[107], true, errors);
            FFNumber(rec, 319, client.Schedule1[108], true, errors);
            // Fields 320, 321, 322 and 327 read Schedule11, interleaved with Schedule1 fields in
            // code order.
            FFNumber(rec, 320, client.Schedule11[1], true, errors);
            FFNumber(rec, 321, client.Schedule11[12], true, errors);
            FFNumber(rec, 322, client.Schedule11[3], true, errors);
            FFNumber(rec, 323, client.Schedule1[109], true, errors);
            FFNumber(rec, 324, client.Schedule1[110], true, errors);
            FFNumber(rec, 327, client.Schedule11[15], true, errors);
            FFNumber(rec, 330, client.Schedule1[112], true, errors);
            FFNumber(rec, 331, client.Schedule1[115], true, errors);
            FFNumber(rec, 332, client.Schedule1[116], true, errors);
            if (client.Schedule1[116] > 0 && client.Schedule1[112] == 0 && client.Schedule1[115] == 0)
            {
                // For example Schedule1[116] of 50 with both [112] and [115] at 0 raises 70332; a
                // value in either of the other two avoids it.
                AddError(70332, errors);
            }

            // Fields 333 to 342 mix Schedule9 and Schedule1 cells in code order.
            FFNumber(rec, 333, client.Schedule9[22], true, errors);
            FFNumber(rec, 334, client.Schedule9[23], true, errors);
            FFNumber(rec, 335, client.Schedule1[117], true, errors);
            FFNumber(rec, 337, client.Schedule9[4], true, errors);
            FFNumber(rec, 338, client.Schedule1[118], true, errors);
            FFNumber(rec, 339, client.Schedule9[5], true, errors);
            FFNumber(rec, 340, client.Schedule9[9], true, errors);
            FFNumber(rec, 342, client.Schedule9[18], true, errors);
            FFNumber(rec, 349, client.Schedule1[119], true, errors);
            FFNumber(rec, 350, client.Schedule1[120], true, errors);

            // Fields 351/326/361/355/357/360 are sent when either the federal transfer
            // (Schedule2[37]) or the provincial one (provS2[8]) exists. A missing Schedule2[25] is
            // sent as 1 so that 351 is never blank. Field 353 needs the federal one only.
            var provS2 = GetProvS2(client);
            // With no provincial Schedule 2 form, prov347 is 0 and only the federal Schedule2[37]
            // can open the block.
            var prov347 = provS2 == null ? 0 : provS2[8];
            if (client.Schedule2[37] > 0 || prov347 > 0)
            {
                if (client.Schedule2[25] > 0)
                {
                    FFNumber(rec, 351, client.Schedule2[25], true, errors);
                }
                else
                {
                    FFNumber(rec, 351, 1, true, errors);
                }

                // Field 326 is sent only inside this transfer block, even though its value comes
                // from Schedule1 and not Schedule2.
                FFNumber(rec, 326, client.Schedule1[111], true, errors, true);
                FFNumber(rec, 361, client.Schedule2[04], true, errors);
                FFNumber(rec, 355, client.Schedule2[34], true, errors);
                FFNumber(rec, 357, client.Schedule2[32], true, errors);
                FFNumber(rec, 360, client.Schedule2[50], true, errors);
            }
            if (client.Schedule2[37] > 0)
            {
                // With only the provincial transfer present, 353 is skipped while 351 and the rest
                // of the block are still sent.
                FFNumber(rec, 353, client.Schedule2[31], true, errors);
            }
            FFNumber(rec, 362, client.Schedule1[148], true, errors);
            FFNumber(rec, 363, client.Schedule1[131], true, errors);
            FFNumber(rec, 364, client.Schedule1[132], true, errors);
            FFNumber(rec, 365, client.Schedule1[137], true, errors);
            // Fields 366 and 352 are passed with false, unlike the other Schedule1 amounts around
            // them.
            FFNumber(rec, 366, client.Schedule1[0], false, errors);
            FFNumber(rec, 352, client.Schedule1[190], false, errors);
            FFNumber(rec, 367, client.Schedule1[136], true, errors);
            FFNumber(rec, 369, client.Schedule1[146], true, errors);
            FFNumber(rec, 370, client.Schedule1[149], true, errors);

            if (client.T1EFILE.B[10] == 1)
            {
                // Error 1020 is raised from the flag alone; no field is sent for it.
                AddError(1020, errors);
            }

            // For Quebec, 371 is forced to 1 when Schedule8[1] is not positive, any of T1 lines
            // 37–46 is nonzero, and TP1 Schedule L R[9] has no positive value. Outside Quebec,
            // T1EFILE[105] equal to 1 forces 371 to 1.
            if (provResidence == QC)
            {
                if (client.Schedule8[1] <= 0 &&
                    client.T1.NCCount(37, 38, 39, 40, 41, 42, 43, 44, 45, 46) != 0 &&
                    MathUtil.CFindPos(client.TP1ScheduleL.R[9]) == 0)
                {
                    // When any of these three conditions fails, 371 carries Schedule8[1] as it
                    // stands, which can be 0.
                    FFNumber(rec, 371, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 371, client.Schedule8[1], true, errors);
                }
            }

            // Outside Quebec 371 is sent only in this case. With T1EFILE[105] at any other value
            // the field is not passed at all.
            if (provResidence != QC && client.T1EFILE[105] == 1)
            {
                FFNumber(rec, 371, 1, true, errors);
            }

            // Fields 372 and 373 are sent for every province, unlike 371 just above.
            FFNumber(rec, 372, client.T1EFILE[138], true, errors);
            FFNumber(rec, 373, client.Schedule8[2], true, errors);
            FFDollar(rec, 375, client.Schedule1[133], errors);
            FFDollar(rec, 376, client.Schedule1[134], errors);
            FFNumber(rec, 377, client.Schedule10[0], true, errors);
            FFDollar(rec, 378, client.Schedule1[135], errors);

            // In Quebec, a Schedule10[13] below 1 sends 379 only when lines 37–46 have a value,
            // and then sends it as 1. Outside Quebec, 379 always carries Schedule10[13], including
            // 0.
            if (provResidence == QC && client.Schedule10[13] < 1)
            {
                // If NCCount over those lines is 0, a Quebec return with Schedule10[13] below 1
                // passes no 379 at all.
                if (client.T1.NCCount(37, 38, 39, 40, 41, 42, 43, 44, 45, 46) != 0)
                {
                    FFNumber(rec, 379, 1, true, errors);
                }
            }
            else
            {
                FFNumber(rec, 379, client.Schedule10[13], true, errors);
            }

            // Quebec field 380 is raised to 1 when there is employment income but Schedule10[2] is
            // below 1, and it is capped at PPIPMaxEarnings.
            if (provResidence == QC)
            {
                // Outside Quebec, 380 is never passed.
                if (client.Schedule10[2] < 1 && client.T1[20] > 0)
                {
                    FFNumber(rec, 380, 1, true, errors);
                }
                else if (client.Schedule10[2] > TaxConstants.PPIPMaxEarnings)
                {
                    // For example with PPIPMaxEarnings of 60000, a Schedule10[2] of 70000 sends
                    // 60000.
                    FFNumber(rec, 380, TaxConstants.PPIPMaxEarnings, true, errors);
                }
                else
                {
                    // For example Schedule10[2] of 0.5 with T1[20] at 0 skips the first branch and
                    // sends 0.5 unchanged.
                    FFNumber(rec, 380, client.Schedule10[2], true, errors);
                }
            }

            // The negative part is removed first and the T2038 amount is added after. For example
            // 300 - 500 becomes 0, then 0 + 120 gives 120.
            var o238 = MathUtil.CFindPos(client.Schedule1[17] - client.Schedule1[30]) + client.T2038[15];
            // The combined amount is sent as 406. T2038[15] is also listed among the T2038 fields
            // near the end, but not as 406.
            FFDollar(rec, 406, o238, errors);

            FFNumber(rec, 409, client.Schedule1[121], true, errors);
            FFDollar(rec, 410, client.Schedule1[122], errors);
            FFDollar(rec, 412, client.Schedule1[123], errors);
            FFNumber(rec, 413, client.Schedule1[124], true, errors);
            if (client.Schedule1[125] > 0 && client.Schedule1[124] == 0)
            {
                // For example Schedule1[125] of 40 with [124] at 0 raises 408. The amount is still
                // passed as 414 just below.
                AddError(408, errors);
            }

            FFDollar(rec, 414, client.Schedule1[125], errors);
            FFDollar(rec, 415, client.Schedule1[141], errors);
            FFDollar(rec, 417, client.Schedule1[127], errors);
            FFDollar(rec, 418, client.Schedule1[128], errors);
            FFDollar(rec, 424, client.Schedule1[8], errors);
            FFDollar(rec, 425, client.Schedule1[11], errors);
            FFDollar(rec, 427, client.Schedule1[12], errors);
            FFDollar(rec, 428, client.T1[313], errors);
            // The three cells summed here are also sent one by one as 5277, 5278 and 5279 further
            // down.
            FFDollar(rec, 431, client.T1EFILE.NCSum(130, 131, 132), errors);
            FFDollar(rec, 432, client.T1[331], errors);
            // Cells 126 to 128 are summed for 433 and sent singly as 5273, 5274 and 5275 later.
            FFNumber(rec, 433, client.T1EFILE.NCSum(126, 127, 128), true, errors);
            // Cells 129, 136 and 137 are summed for 434 and sent singly as 5276, 5283 and 5284.
            FFDollar(rec, 434, client.T1EFILE.NCSum(129, 136, 137), errors);
            FFDollar(rec, 435, client.T1[314], errors);
            FFDollar(rec, 437, client.T1[315], errors);
            FFDollar(rec, 438, client.T1[316], errors);
            // Cells 133, 134 and 135 are summed for 439 and sent singly as 5280, 5281 and 5282.
            FFNumber(rec, 439, client.T1EFILE.NCSum(133, 134, 135), true, errors);
            // T1[318] is passed as 440 for every province before the Quebec-only check below.
            FFDollar(rec, 440, client.T1[318], errors);
            // Line 318 belongs only to Quebec residents; any positive value elsewhere raises error
            // 90440.
            if (provResidence != QC && client.T1[318] > 0)
            {
                AddError(90440, errors);
            }
            FFDollar(rec, 441, client.T1[335], errors);
            FFDollar(rec, 448, client.T1[319], errors);
            FFDollar(rec, 450, client.T1[320], errors);
            FFDollar(rec, 452, client.T1[330], errors);
            FFDollar(rec, 453, client.T1[336], errors);

            if (client.Schedule5[44] > 0)
            {
                // The trigger cell differs from the one sent: Schedule5[44] opens the field, but
                // 5109 carries Schedule5[41].
                FFNumber(rec, 5109, client.Schedule5[41], true, errors);
            }

            if (client.Schedule5[21] > 0)
            {
                // Likewise 5110 is opened by Schedule5[21] but carries Schedule5[46].
                FFNumber(rec, 5110, client.Schedule5[46], true, errors);
            }
            if (client.Schedule1[99] > 0 || (provNRTC != null && provNRTC[8] > 0))
            {
                // For example a Schedule5[20] of 0 is sent as 1, while 3 is sent as 3.
                var eligDepP = MathUtil.FindMax(1m, client.Schedule5[20]);
                FFNumber(rec, 5106, eligDepP, true, errors);
            }
            if (client.Schedule1[105] > 0)
            {
                // 5112 carries Schedule5[48] with false, and only when Schedule1[105] is positive.
                FFNumber(rec, 5112, client.Schedule5[48], false, errors);
            }

            // Schedule 6 fields are sent only when [36] or [50] shows a claim. The yes/no answers
            // use 1 for yes and 2 for anything else. Field 394 is sent only when B[2] is 1.
            if (client.Schedule6[36] > 0 || client.Schedule6[50] > 0)
            {
                if (client.Schedule6.B[1] == 1)
                {
                    FFNumber(rec, 381, 1, false, errors);
                }
                else
                {
                    FFNumber(rec, 381, 2, false, errors);
                }

                if (client.Schedule6.B[2] == 1)
                {
                    FFNumber(rec, 382, 1, false, errors);
                }
                else
                {
                    FFNumber(rec, 382, 2, false, errors);
                }

                // Fields 383 to 386 carry Schedule6 amounts as they stand, in the order [1], [6],
                // [3], [8].
                FFNumber(rec, 383, client.Schedule6[1], true, errors);
                FFNumber(rec, 384, client.Schedule6[6], true, errors);
                FFNumber(rec, 385, client.Schedule6[3], true, errors);
                FFNumber(rec, 386, client.Schedule6[8], true, errors);
                // A married or common-law filer (status 1 or 2) who answered yes to B[2] but has
                // no spouse amount sends 387 as 1 rather than 0.
                if ((client.T1Info.B[10] == 1 || client.T1Info.B[10] == 2) &&
                    (client.Schedule6[9] == 0 && client.Schedule6.B[2] == 1))
                {
                    FFNumber(rec, 387, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 387, client.Schedule6[9], true, errors);
                }

                // Fields 388 to 390 read Schedule6 [12], [18] and [22] without checks.
                FFNumber(rec, 388, client.Schedule6[12], true, errors);
                FFNumber(rec, 389, client.Schedule6[18], true, errors);
                FFNumber(rec, 390, client.Schedule6[22], true, errors);

                if (client.Schedule6.B[3] == 1)
                {
                    FFNumber(rec, 391, 1, false, errors);
                }
                else
                {
                    FFNumber(rec, 391, 2, false, errors);
                }

                if (client.Schedule6.B[4] == 1)
                {
                    FFNumber(rec, 392, 1, false, errors);
                }
                else
                {
                    FFNumber(rec, 392, 2, false, errors);
                }

                if (client.Schedule6.B[2] == 1)
                {
                    if (client.Schedule6.B[5] == 1)
                    {
                        FFNumber(rec, 394, 1, false, errors);
                    }
                    else
                    {
                        FFNumber(rec, 394, 2, false, errors);
                    }
                }
            }

            // Fields 454, 456 and 457 are sent for every return. T1[323], sent as 457, also gates
            // the GST370 fields further down.
            FFDollar(rec, 454, client.T1[321], errors);
            FFDollar(rec, 456, client.T1[322], errors);
            FFDollar(rec, 457, client.T1[323], errors);

            // The boxes for the first set of account details are checked only when T1DD.B[2] is 1.
            // The 5-digit and 3-digit values are checked after punctuation is removed, but they
            // are sent even when the length is wrong.
            if (client.T1DD.B[2] == 1)
            {
                // The first set reads T1.S[35] to S[37]. The second set below reads T1DD.S[25] to
                // S[27] instead.
                var postal = StrUtil.StripPunctuation(client.T1.S[35]);
                if (postal.Length != 5)
                {
                    // For example "12-345" strips to "12345" and passes; "1234" raises 1060.
                    AddError(1060, errors);
                }
                FFString(rec, 460, postal, errors);
                var zip = StrUtil.StripPunctuation(client.T1.S[36]);
                if (zip.Length != 3)
                {
                    // A three-character value passes; "0012" raises 1061.
                    AddError(1061, errors);
                }
                FFString(rec, 461, zip, errors);
                var name = StrUtil.StripPunctuation(client.T1.S[37]);
                if (name.Length == 0)
                {
                    // Only emptiness is checked for this value, and only after punctuation has
                    // been stripped.
                    AddError(1062, errors);
                }
                FFString(rec, 462, name, errors);
            }
            // Only exactly 1 in T1.B[31] sends 1; any other value sends 0.
            FFNumber(rec, 463, client.T1.B[31] == 1 ? 1 : 0, false, errors);
            // T1DD.B[5] of 1 gives 491 = 1 and 492 = 0, while 2 gives 491 = 0 and 492 = 1. Any
            // other value sends 0 for both.
            FFNumber(rec, 491, client.T1DD.B[5] == 1 ? 1 : 0, false, errors);
            FFNumber(rec, 492, client.T1DD.B[5] == 2 ? 1 : 0, false, errors);
            // These three strings are sent whatever T1DD.B[2] and B[3] hold.
            FFString(rec, 493, client.T1DD.S[38], errors);
            FFString(rec, 494, client.T1DD.S[39], errors);
            FFString(rec, 495, client.T1DD.S[40], errors);

            switch (provResidence)
            {
            case ON:
                // Only Ontario has a case here, so other provinces never send 465 or 466. The main
                // province switch further down has a separate ON case.
                if (client.T1[361] > 0)
                {
                    FFDollar(rec, 465, client.T1[361], errors);
                    FFDollar(rec, 466, client.T1[362], errors);
                }
                break;
            }

            // The same checks apply to the second account, which is used when T1DD.B[3] is 2, with
            // error codes 1070/1072/1073.
            if (client.T1DD.B[3] == 2)
            {
                var postal = StrUtil.StripPunctuation(client.T1DD.S[25]);
                if (postal.Length != 5)
                {
                    AddError(1070, errors);
                }
                // The same length rules as for 460 and 461 apply, and the value is sent even after
                // 1070.
                FFString(rec, 471, postal, errors);
                var zip = StrUtil.StripPunctuation(client.T1DD.S[26]);
                if (zip.Length != 3)
                {
                    AddError(1072, errors);
                }
                FFString(rec, 472, zip, errors);
                var name = StrUtil.StripPunctuation(client.T1DD.S[27]);
                if (name.Length == 0)
                {
                    AddError(1073, errors);
                }
                FFString(rec, 473, name, errors);
            }
            FFDollar(rec, 476, client.T1[324], errors);
            FFDollar(rec, 479, client.T1[326], errors);
            FFDollar(rec, 484, client.T1[350], errors);
            FFDollar(rec, 485, client.T1[351], errors);
            // Both values are passed with false, without checks.
            FFNumber(rec, 487, client.T1EFILE[1], false, errors);
            FFNumber(rec, 488, client.T1EFILE[64], false, errors);
            if (client.T1EFILE[57].IsIn(1, 3))
            {
                // T1.S[46] is sent only when [57] is 1 or 3, even for NETFILE, where 490 itself is
                // forced to 2.
                FFString(rec, 489, client.T1.S[46], errors);
            }
            // A NETFILE submission always sends 2 for 490, whatever T1EFILE[57] holds. Field 489
            // is sent only when [57] is 1 or 3.
            FFNumber(rec, 490, isNetfile ? 2 : client.T1EFILE[57], false, errors);
            FFDollar(rec, 5026, client.T1EFILE[100], errors);
            FFDollar(rec, 5027, client.T1EFILE[101], errors);
            FFDollar(rec, 5028, client.T1EFILE[51], errors);
            // 5029 is passed with false, unlike the dollar amounts on either side.
            FFNumber(rec, 5029, client.T1EFILE[102], false, errors);
            FFNumber(rec, 5030, client.T1EFILE[2], false, errors);
            if (client.T1EFILE[2] != 0 && client.T1EFILE[2] != 5)
            {
                // For example a value of 3 raises 45030 but is still passed as 5030 above.
                AddError(45030, errors);
            }
            FFDollar(rec, 5031, client.T1EFILE[3], errors);
            FFDollar(rec, 5032, client.T1EFILE[4], errors);
            FFDollar(rec, 5033, client.T1EFILE[5], errors);
            FFDollar(rec, 5034, client.T1EFILE[6], errors);
            // 5117 carries T1EFILE[76] with false and no checks.
            FFNumber(rec, 5117, client.T1EFILE[76], false, errors);
            // Fields 5122 and 5123 can each be written by more than one of RC267, RC268 and RC269.
            // This order runs RC269 last, so its values are written after the others when more
            // than one applies. RC268 sends 1 in place of 0 for 5123.
            var rc267 = client.RC267.R[2] > 0 || client.RC267.R[6] > 0;
            if (rc267)
            {
                // 5122 and 5123 written here may be written again below by RC268 or RC269 when
                // those also apply.
                FFNumber(rec, 5122, client.RC267[3], true, errors);
                FFNumber(rec, 5123, client.RC267[6], true, errors);
                FFNumber(rec, 5124, client.RC267[2], true, errors);
            }

            var rc268 = client.RC268.R[6] > 0 || client.RC268.R[15] > 0;
            if (rc268)
            {
                // For example RC268[15] of 0 sends 1, while 750 is sent as 750.
                FFNumber(rec, 5123, (client.RC268[15] == 0) ? 1m : client.RC268[15], true, errors);
                FFNumber(rec, 5125, client.RC268[2], true, errors);
            }

            var rc269 = client.RC269.R[10] > 0 || client.RC269.R[17] > 0 || client.RC269.R[21] > 0;
            if (rc269)
            {
                // RC269 sends 5118 to 5121 only from its own form; no other block in this method
                // writes those codes.
                FFNumber(rec, 5118, client.RC269[1], true, errors);
                FFNumber(rec, 5119, client.RC269[9], true, errors);
                FFNumber(rec, 5120, client.RC269[10], true, errors);
                FFNumber(rec, 5121, client.RC269[11], true, errors);
                FFNumber(rec, 5122, client.RC269[14], true, errors);
                FFNumber(rec, 5123, client.RC269[21], true, errors);
            }

            // 5229 and 5230 are passed for every return, with no gate.
            FFNumber(rec, 5229, client.T1EFILE.R[89], true, errors);
            FFNumber(rec, 5230, client.T1EFILE[66], true, errors);

            // Each dollar/count pair is sent only when both the amount and its count are positive.
            if (client.T1EFILE[130] > 0 && client.T1EFILE[126] > 0)
            {
                // For example T1EFILE[130] of 400 with count [126] of 0 sends neither 5277 nor
                // 5273, though both still went into the sums for 431 and 433.
                FFDollar(rec, 5277, client.T1EFILE[130], errors);
                FFNumber(rec, 5273, client.T1EFILE[126], true, errors);
            }
            if (client.T1EFILE[129] > 0 && client.T1EFILE[133] > 0)
            {
                FFDollar(rec, 5276, client.T1EFILE[129], errors);
                FFNumber(rec, 5280, client.T1EFILE[133], true, errors);
            }
            if (client.T1EFILE[131] > 0 && client.T1EFILE[127] > 0)
            {
                FFDollar(rec, 5278, client.T1EFILE[131], errors);
                FFNumber(rec, 5274, client.T1EFILE[127], true, errors);
            }
            if (client.T1EFILE[136] > 0 && client.T1EFILE[134] > 0)
            {
                FFDollar(rec, 5283, client.T1EFILE[136], errors);
                FFNumber(rec, 5281, client.T1EFILE[134], true, errors);
            }
            if (client.T1EFILE[132] > 0 && client.T1EFILE[128] > 0)
            {
                FFDollar(rec, 5279, client.T1EFILE[132], errors);
                FFNumber(rec, 5275, client.T1EFILE[128], true, errors);
            }
            if (client.T1EFILE[137] > 0 && client.T1EFILE[135] > 0)
            {
                FFDollar(rec, 5284, client.T1EFILE[137], errors);
                FFNumber(rec, 5282, client.T1EFILE[135], true, errors);
            }
            // 5285 carries T1EFILE[19] with no gate.
            FFNumber(rec, 5285, client.T1EFILE[19], true, errors);

            // 5308 is passed for every province; only the check below is limited to BC.
            FFDollar(rec, 5308, client.T1EFILE[60], errors);
            if (provResidence == BC)
            {
                if (client.Schedule1[31] > 0 &&
                    (client.T1EFILE[60] == 0 || client.T1EFILE[7] == 0))
                {
                    // For example Schedule1[31] of 100 with T1EFILE[60] of 500 but [7] of 0 still
                    // raises 474.
                    AddError(474, errors);
                }
            }

            FFDollar(rec, 5321, client.T1EFILE[61], errors);
            if (provResidence == QC && client.Schedule1[31] > 0 &&
                client.T1EFILE[61] == 0)
            {
                // Quebec checks only T1EFILE[61]; [7] plays no part here, unlike the BC check
                // above.
                AddError(474, errors);
            }
            if (client.T1EFILE[103] != 0)
            {
                // A zero value leaves 5330 unpassed.
                FFNumber(rec, 5330, client.T1EFILE[103], false, errors);
            }

            // 5334 is 1 when status is positive and T936[70] is below 1; otherwise it is T936[70]
            // when that is at least 1. When neither holds, 5334 is not sent.
            if (status > 0 && client.T936[70] < 1)
            {
                // For example a status of 1 with T936[70] of 0 sends 1. A status of 0 with
                // T936[70] of 0.5 matches neither branch, so 5334 is skipped.
                FFNumber(rec, 5334, 1, true, errors);
            }
            else if (client.T936[70] >= 1)
            {
                FFNumber(rec, 5334, client.T936[70], true, errors);
            }

            // Fields 5335 to 5345 are passed straight from T1EFILE, with no gates.
            FFNumber(rec, 5335, client.T1EFILE[7], true, errors);
            FFNumber(rec, 5337, client.T1EFILE[8], true, errors);
            FFNumber(rec, 5344, client.T1EFILE[9], true, errors);
            FFNumber(rec, 5345, client.T1EFILE[10], true, errors);
            if (client.T1[315] > 0 &&
                (client.T1.NCSum(20, 23, 24, 26, 27, 35, 52) + client.T1EFILE[10] + client.T1EFILE[11]) == 0)
            {
                // For example T1[315] of 200 with every listed amount at 0 raises 377. Any nonzero
                // term in the sum avoids it.
                AddError(377, errors);
            }
            // T1EFILE[11] is both part of the 377 check above and the value sent as 5347.
            FFNumber(rec, 5347, client.T1EFILE[11], true, errors);
            FFDollar(rec, 5349, client.T1EFILE[12], errors);
            FFNumber(rec, 5350, client.T1EFILE[13], true, errors);
            FFNumber(rec, 5351, client.T1EFILE[14], true, errors);
            FFNumber(rec, 5353, client.T1EFILE[15], true, errors);
            if (client.T1EFILE[16] >= 1 && client.T1[30] == 0 && client.T1[32] > 0)
            {
                // For example T1EFILE[16] of 2 with T1[30] at 0 and T1[32] at 500 sends 1 instead
                // of 2.
                FFNumber(rec, 5354, 1, true, errors);
            }
            else
            {
                // Any case outside that trigger sends T1EFILE[16] as it stands, including 0.
                FFNumber(rec, 5354, client.T1EFILE[16], true, errors);
            }
            // 5355 reads the R collection of T1EFILE, not the plain index used for most fields
            // around it.
            FFNumber(rec, 5355, client.T1EFILE.R[90], true, errors);

            FFNumber(rec, 5359, client.T1EFILE[17], true, errors);
            FFNumber(rec, 5363, client.T1EFILE[18], true, errors);
            // 5365 takes the same trigger as 5334 and is then at least 1. Outside that trigger it
            // carries T936[74] unchanged.
            if (client.T936[70] >= 1 || (status > 0 && client.T936[70] < 1))
            {
                if (client.T936[74] < 1)
                {
                    // For example T936[70] of 2 with T936[74] of 0 sends 5365 as 1.
                    FFNumber(rec, 5365, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 5365, client.T936[74], true, errors);
                }
            }
            else
            {
                // Outside the trigger, a T936[74] of 0 is passed as 0.
                FFNumber(rec, 5365, client.T936[74], true, errors);
            }

            // 5367 and 5378 are passed unconditionally.
            FFNumber(rec, 5367, client.T1EFILE[20], true, errors);

            FFNumber(rec, 5378, client.T1EFILE[104], true, errors);

            FFNumber(rec, 5478, client.T1EFILE[21], true, errors);
            FFNumber(rec, 5479, client.T1EFILE[22], true, errors);

            FFNumber(rec, 5492, client.T1EFILE[24], true, errors);
            // 5493 and 5494 take Schedule13 R values; the neighbouring fields use T1EFILE.
            FFNumber(rec, 5493, client.Schedule13.R[2], true, errors);
            FFNumber(rec, 5494, client.Schedule13.R[3], true, errors);
            FFNumber(rec, 5495, client.T1EFILE[54], true, errors);
            FFNumber(rec, 5496, client.T1EFILE[25], true, errors);
            FFNumber(rec, 5507, client.T1EFILE[26], true, errors);

            if (client.T1EFILE[70] != 0 && client.T1[44] == 0 && client.T1[46] == 0)
            {
                // The trigger here is T1EFILE[70], not [26], which is the value passed as 5507
                // above.
                AddError(95507, errors);
            }
            FFNumber(rec, 5508, client.T1EFILE[27], true, errors);
            if (client.T1EFILE[27] > client.T1[35])
            {
                // For example T1EFILE[27] of 600 against T1[35] of 500 raises 75508; the 600 is
                // still passed on.
                AddError(75508, errors);
            }
            FFNumber(rec, 5511, client.T1EFILE[73], false, errors);
            FFNumber(rec, 5522, client.T1EFILE[28], false, errors);
            // 5527 applies only to Ontario and Manitoba.
            if (provResidence == ON || provResidence == MB)
            {
                FFNumber(rec, 5527, client.T1EFILE[29], false, errors);
            }
            FFNumber(rec, 5529, client.T1EFILE[69], false, errors);
            if (client.T1[107] > 0)
            {
                // T1[107] > 0 gates 5530 here, and also the T778 fields, 9902 to 9904, 9921, 9971
                // and 9972 further down.
                FFNumber(rec, 5530, client.T1EFILE[77], true, errors);
            }
            FFNumber(rec, 5532, client.T1EFILE[83], true, errors);
            FFNumber(rec, 5536, client.T1EFILE[106], true, errors);
            FFNumber(rec, 5537, client.T1EFILE[107], true, errors);
            FFNumber(rec, 5538, client.T1EFILE[108], true, errors);
            FFNumber(rec, 5540, client.T1EFILE[125], false, errors);
            // Month counts above 12 raise errors 45540 and 45555, but the values are still sent.
            if (client.T1EFILE[125] > 12)
            {
                // For example 13 raises 45540 and is still sent.
                AddError(45540, errors);
            }
            FFNumber(rec, 5548, client.T1EFILE[87], true, errors);
            FFNumber(rec, 5549, client.T1EFILE[88], true, errors);
            FFNumber(rec, 5554, client.T1EFILE[30], true, errors);
            FFNumber(rec, 5555, client.T1EFILE[31], false, errors);
            if (client.T1EFILE[31] > 12)
            {
                AddError(45555, errors);
            }
            if ((client.T1EFILE[31] > 0) && (client.T1[24] == 0))
            {
                // Any positive month count in T1EFILE[31] with T1[24] at 0 raises 90114.
                AddError(90114, errors);
            }
            FFNumber(rec, 5566, client.T1EFILE[74], true, errors);
            // The T691 fields 5569 to 5571 are passed with no gate.
            FFNumber(rec, 5569, client.T691[1], true, errors);
            FFNumber(rec, 5570, client.T691[3], true, errors);
            FFNumber(rec, 5571, client.T691[91], true, errors);

            // Each province sends its own set of fields. Several provinces write 6151–6154 and
            // 6089/6099 from their own forms, and at most one case runs.
            switch (provResidence)
            {
            case AB:
                // Alberta passes 5833 before calling ProvincialNRTC, while BC and MB call it
                // first; field codes are unaffected by this order.
                FFNumber(rec, 5833, client.AB428NRTC[28], true, errors);
                ProvincialNRTC(client, rec, client.AB428NRTC, client.ABS2, client.ABS11, errors);
                FFNumber(rec, 6003, client.AB428[19], true, errors);
                FFNumber(rec, 6004, client.AB428[50], true, errors);
                FFDollar(rec, 6006, client.AB428[8], errors);
                FFDollar(rec, 6151, client.AB428[31], errors);
                FFDollar(rec, 6152, client.AB428[36], errors);
                FFDollar(rec, 6153, client.AB428[39], errors);
                FFDollar(rec, 6154, client.AB428[42], errors);
                break;
            case BC:
                ProvincialNRTC(client, rec, client.BC428NRTC, client.BCS2, client.BCS11, errors);
                FFNumber(rec, 5833, client.BC428NRTC[28], true, errors);
                FFNumber(rec, 5838, client.BC428NRTC[52], true, errors);
                FFNumber(rec, 5841, client.BC428NRTC[56], true, errors);
                FFNumber(rec, 6040, client.BC428[79], true, errors);
                FFDollar(rec, 6045, client.BC428[85], errors);
                FFDollar(rec, 6047, client.BC428[86], errors);
                FFNumber(rec, 6048, client.BC479[86], true, errors);
                FFDollar(rec, 6049, client.BC479[39], errors);
                FFDollar(rec, 6050, client.BC479[42], errors);
                FFDollar(rec, 6051, client.BC479[15], errors);
                FFNumber(rec, 6053, client.BC479[44], true, errors);
                FFNumber(rec, 6055, client.BC479[83], true, errors);
                // 6089 always carries T1EFILE[75]. ON and MB pass it only under their own
                // conditions, and BC passes it unconditionally.
                FFNumber(rec, 6089, client.T1EFILE[75], false, errors);
                FFNumber(rec, 6343, client.T1014[3], true, errors);
                FFNumber(rec, 6344, client.T1014[4], true, errors);
                FFNumber(rec, 6345, client.T1014[20], true, errors);
                FFNumber(rec, 6346, client.T1014[11], true, errors);
                FFDollar(rec, 6056, client.BC479[84], errors);
                FFDollar(rec, 6347, client.T10141[0], errors);
                FFDollar(rec, 6348, client.T10141[1], errors);
                FFDollar(rec, 6349, client.T10141[2], errors);
                FFDollar(rec, 6063, client.BC479[89], errors);
                FFDollar(rec, 6151, client.BC428[34], errors);
                FFDollar(rec, 6152, client.BC428[40], errors);
                FFDollar(rec, 6153, client.BC428[43], errors);
                FFDollar(rec, 6154, client.BC428[46], errors);
                break;
            case ON:
                FFNumber(rec, 5833, client.ON428NRTC[28], true, errors);
                ProvincialNRTC(client, rec, client.ON428NRTC, client.ONS2, client.ONS11, errors);
                // 6097 is written by ON from ON428.R[68] and by MB from MB479[13]; only one case
                // runs.
                FFNumber(rec, 6097, client.ON428.R[68], false, errors);
                FFNumber(rec, 6118, client.ONEnergyCredit.B[2], false, errors);
                FFNumber(rec, 6119, client.ONEnergyCredit.B[1], false, errors);
                FFNumber(rec, 6113, client.ON479.B[5], false, errors);
                // The Ontario benefit details are sent only when one of the three application
                // flags is 1.
                if (client.ONEnergyCredit.B[2] == 1 || client.ON479.B[5] == 1 || client.ONEnergyCredit.B[1] == 1)
                {
                    FFNumber(rec, 6089, client.T1EFILE[75], false, errors);
                    FFNumber(rec, 6110, client.ON479[6], true, errors);
                    FFNumber(rec, 6112, client.ON479[8], true, errors);
                    FFNumber(rec, 6114, client.ONBEN.B[1], false, errors);
                    FFNumber(rec, 6121, client.ONBEN.R[3], true, errors);
                    FFNumber(rec, 6123, client.ONBEN.R[4], true, errors);
                }
                FFDollar(rec, 6151, client.ON428[34], errors);
                FFDollar(rec, 6152, client.ON428[40], errors);
                FFDollar(rec, 6153, client.ON428[43], errors);
                FFDollar(rec, 6154, client.ON428[46], errors);
                FFNumber(rec, 6266, client.ON479[53], true, errors);
                FFNumber(rec, 6269, client.ON428[65], true, errors);
                FFNumber(rec, 6309, client.ON479.R[110], true, errors);
                FFNumber(rec, 6310, client.ON479[25], true, errors);
                FFNumber(rec, 6311, client.ON479[119], true, errors);
                if (client.ON479[41] > 0 || client.ON479[4] > 0)
                {
                    FFDollar(rec, 6320, client.ON479[41], errors);
                    FFDollar(rec, 6322, client.ON479[4], errors);
                    if (client.ON479[4] > 0)
                    {
                        // 6324 is sent only with a positive ON479[4], and 6325 only with a
                        // positive ON479[41], inside the block opened by either amount.
                        FFNumber(rec, 6324, client.ON479[55], false, errors);
                    }
                    if (client.ON479[41] > 0)
                    {
                        FFNumber(rec, 6325, client.ON479[50], false, errors);
                    }
                    switch (client.ON479.B[3])
                    {
                    case 1:
                        // Only B[3] values 1 and 2 pass 6326; any other value leaves it unset.
                        FFNumber(rec, 6326, 1, false, errors);
                        break;
                    case 2:
                        FFNumber(rec, 6326, 2, false, errors);
                        break;
                    }
                    if (client.ON479.B[3] == 1)
                    {
                        // The text for 6327 is sent only with B[3] at 1, even though 6326 also
                        // accepts 2.
                        FFString(rec, 6327, client.ON479.S[3], errors);
                    }
                }
                break;
            case NS:
                FFNumber(rec, 5849, client.NS428NRTC[29], true, errors);
                // 6372 is also written by PE from its own NRTC form.
                FFNumber(rec, 6372, client.NS428NRTC[48], false, errors);
                ProvincialNRTC(client, rec, client.NS428NRTC, client.NSS2, client.NSS11, errors);
                FFDollar(rec, 6151, client.NS428[34], errors);
                FFDollar(rec, 6152, client.NS428[40], errors);
                FFDollar(rec, 6153, client.NS428[43], errors);
                FFDollar(rec, 6154, client.NS428[46], errors);
                FFNumber(rec, 6195, client.NS428[59], true, errors);
                FFNumber(rec, 6197, client.NS428[60], true, errors);
                FFNumber(rec, 6199, client.NS428[61], true, errors);
                // 6099 here comes from NS428[62]; MB and PE write the same code from their own
                // forms.
                FFNumber(rec, 6099, client.NS428[62], false, errors);
                FFNumber(rec, 6210, client.NS428[119], true, errors);
                FFDollar(rec, 6220, client.T1285[1], errors);
                FFDollar(rec, 6225, client.T1285[10], errors);
                FFDollar(rec, 6226, client.T1285[11], errors);
                FFDollar(rec, 6227, client.T1285[12], errors);
                FFNumber(rec, 6228, client.NS428[137], true, errors);
                FFDollar(rec, 6238, client.NS428[123], errors);
                FFNumber(rec, 6378, client.NS428.B[2], false, errors);
                FFNumber(rec, 6379, client.NS428[168], true, errors);
                break;
            case MB:
                ProvincialNRTC(client, rec, client.MB428NRTC, client.MBS2, client.MBS11, errors);
                FFNumber(rec, 5833, client.MB428NRTC[28], true, errors);
                FFNumber(rec, 5839, client.MB428NRTC[52], true, errors);
                FFNumber(rec, 5841, client.MB428NRTC[56], true, errors);
                if (client.MB428[88] > 0)
                {
                    // The five fields 6070 to 6076 are sent only when MB428[88] is positive; three
                    // of them use false.
                    FFNumber(rec, 6070, client.MB428[78], true, errors);
                    FFNumber(rec, 6071, client.MB428[79], true, errors);
                    FFNumber(rec, 6072, client.MB428[80], false, errors);
                    FFNumber(rec, 6074, client.MB428[82], false, errors);
                    FFNumber(rec, 6076, client.MB428[84], false, errors);
                }
                FFNumber(rec, 6147, client.MB428NRTC[60], true, errors);
                FFDollar(rec, 6080, client.MB428[100], errors);
                if (client.MB428[108] > 0)
                {
                    // 6885 is sent only together with 6083, both gated by MB428[108].
                    FFDollar(rec, 6885, client.T1241[3], errors);
                    FFDollar(rec, 6083, client.MB428[108], errors);
                }
                if (client.T1005[11] > 0)
                {
                    // 6084 and 6088 share the same T1005[11] gate in two separate ifs, while 6087
                    // below is sent unconditionally.
                    FFString(rec, 6084, client.T1005.S[1], errors);
                }
                if (client.T1005[11] > 0)
                {
                    // Only T1005.B[1] of exactly 1 sends 1; any other value sends 0.
                    FFNumber(rec, 6088, client.T1005.B[1] == 1 ? 1 : 0, false, errors);
                }
                FFNumber(rec, 6087, client.T1005[11], true, errors);
                FFDollar(rec, 6086, client.MB428[122], errors);
                FFDollar(rec, 6085, client.MB428[59], errors);
                FFDollar(rec, 6092, client.MB428[168], errors);
                FFDollar(rec, 6093, client.T12561[1], errors);
                if (client.MB479[49] > 0)
                {
                    // Everything in this block depends on MB479[49] being positive, so the checks
                    // on [49] in the 6130 tests below always pass.
                    FFNumber(rec, 6089, client.T1EFILE[75], false, errors);
                    FFNumber(rec, 6090, client.MB479[9], true, errors);
                    FFNumber(rec, 6095, client.MB479[11], false, errors);
                    FFNumber(rec, 6097, client.MB479[13], false, errors);
                    FFNumber(rec, 6099, client.MB479[15], false, errors);
                    FFNumber(rec, 6105, client.MB479[18], true, errors);
                    FFNumber(rec, 6110, client.MB479[21], true, errors);
                    FFNumber(rec, 6112, client.MB479[23], true, errors);
                    FFNumber(rec, 6114, client.MB479[24], true, errors);
                    if (client.MB479[24] > TaxConstants.MBPropertyTaxCreditLimit)
                    {
                        // For example with MBPropertyTaxCreditLimit of 525, a value of 600 raises
                        // 2018 and is still sent as 6114.
                        AddError(2018, errors);
                    }

                    if (client.MB479[24] > 0 && client.T1EFILE[55] == 7)
                    {
                        // T1EFILE[55] is the same cell passed later as 9914, so a value of 7 there
                        // together with a Manitoba property claim raises 96114.
                        AddError(96114, errors);
                    }

                    FFNumber(rec, 6116, client.MB479[25], true, errors);


                    if (client.MB479[34] > 0)
                    {
                        // 6120 is sent only with a positive MB479[34], while 6122 below carries
                        // [34] in every case.
                        FFNumber(rec, 6120, client.MB479[33], true, errors);
                    }
                    FFNumber(rec, 6122, client.MB479[34], true, errors);
                    FFNumber(rec, 6124, client.MB479[36], true, errors);
                    FFNumber(rec, 6126, client.MB479[39], true, errors);
                    // 6130 is sent as 101 when MB479[50] is 0, as 100 when it is exactly 1 and
                    // T1[48] is positive, and as three digits with leading zeros for a fraction.
                    // For example 0.25 becomes "025". Other values leave 6130 unset.
                    if (client.MB479[50] == 0 && client.MB479[49] > 0)
                    {
                        FFNumber(rec, 6130, 101, false, errors);
                    }
                    else if (client.T1[48] > 0 && client.MB479[50] == 1 && client.MB479[49] > 0)
                    {
                        FFNumber(rec, 6130, 100, false, errors);
                    }
                    else if (client.MB479[50] > 0 && client.MB479[50] < 1 && client.MB479[49] > 0)
                    {
                        // The fraction is scaled and truncated before padding. For example 0.999
                        // gives 99.9, truncates to 99 and is sent as "099".
                        FFString(rec, 6130, StrUtil.IPadZero((long)Math.Truncate(client.MB479[50] * 100), 3), errors);
                    }
                }
                // From here to the end of the case, the Manitoba fields are passed
                // unconditionally, outside the MB479[49] block.
                FFDollar(rec, 6125, client.MB479[93], errors);
                FFDollar(rec, 6127, client.T4164[12], errors);
                FFDollar(rec, 6128, client.T4164.R[13], errors);
                FFDollar(rec, 6129, client.T4164[23], errors);
                FFDollar(rec, 6131, client.MB479.R[84], errors);
                FFNumber(rec, 6132, client.T4164.R[1], true, errors);
                FFNumber(rec, 6133, client.T4164.R[6], true, errors);
                FFDollar(rec, 6134, client.MB479.R[86], errors);
                FFNumber(rec, 6136, client.MB479.R[95], true, errors);
                FFDollar(rec, 6138, client.MB479[88], errors);
                FFDollar(rec, 6139, client.MB479[89], errors);
                FFNumber(rec, 6140, client.MB428.R[94], true, errors);
                FFNumber(rec, 6141, client.T4164.R[22], true, errors);
                FFNumber(rec, 6142, client.T4164.R[24], true, errors);
                FFDollar(rec, 6143, client.MB479.R[92], errors);
                FFNumber(rec, 6144, client.T4164.R[17], true, errors);
                FFNumber(rec, 6145, client.MB479.R[52], true, errors);
                FFNumber(rec, 6146, client.MB479.R[54], true, errors);
                FFDollar(rec, 6148, client.MB479.R[59], errors);
                FFDollar(rec, 6151, client.MB428[60], errors);
                FFDollar(rec, 6152, client.MB428[65], errors);
                FFDollar(rec, 6153, client.MB428[68], errors);
                FFDollar(rec, 6154, client.MB428[71], errors);
                break;
            case SK:
                ProvincialNRTC(client, rec, client.SK428NRTC, client.SKS2, client.SKS11, errors);
                if (client.SKS2[8] > 0)
                {
                    // 5901 carries SKS2[9] only when SKS2[8] is positive; NU uses the same pattern
                    // for 5900.
                    FFNumber(rec, 5901, client.SKS2[9], true, errors);
                }
                FFNumber(rec, 5879, client.SK428NRTC[9], true, errors);
                FFDollar(rec, 6151, client.SK428[39], errors);
                FFDollar(rec, 6152, client.SK428[45], errors);
                FFDollar(rec, 6153, client.SK428[48], errors);
                FFDollar(rec, 6154, client.SK428[51], errors);
                FFDollar(rec, 6355, client.SK428[2], errors);
                FFDollar(rec, 6360, client.SK428[168], errors);
                FFDollar(rec, 6361, client.SK428[173], errors);
                FFDollar(rec, 6362, client.SK428[174], errors);
                FFDollar(rec, 6363, client.SK428[175], errors);
                FFDollar(rec, 6364, client.SK428[177], errors);
                FFNumber(rec, 6368, client.SK428[55], true, errors);
                FFNumber(rec, 6370, client.SK428NRTC[12], false, errors);
                FFDollar(rec, 6374, client.SK428[31], errors);
                FFDollar(rec, 6356, client.SK428[116], errors);
                FFDollar(rec, 6357, client.SK428[117], errors);
                FFNumber(rec, 5837, client.SK428NRTC[65], true, errors);
                if (client.SK479[21] > 0)
                {
                    if (client.SK479[06] > 0)
                    {
                        // Each of the three groups is opened by its own cell, [06], [07] or [08],
                        // inside the outer SK479[21] gate.
                        FFNumber(rec, 5970, client.SK479.B[1], false, errors);
                        FFNumber(rec, 5971, client.SK479[03], true, errors);
                        FFNumber(rec, 5972, client.SK479[00], true, errors);
                    }
                    if (client.SK479[07] > 0)
                    {
                        FFNumber(rec, 5973, client.SK479.B[2], false, errors);
                        FFNumber(rec, 5974, client.SK479[04], true, errors);
                        FFNumber(rec, 5975, client.SK479[01], true, errors);
                    }
                    if (client.SK479[08] > 0)
                    {
                        FFNumber(rec, 5976, client.SK479.B[3], false, errors);
                        FFNumber(rec, 5977, client.SK479[05], true, errors);
                        FFNumber(rec, 5978, client.SK479[02], true, errors);
                    }
                    // 5979 is sent only under the SK479[21] gate, while 5980 below is sent for
                    // every SK return.
                    FFDollar(rec, 5979, client.SK479[50], errors);
                }
                FFDollar(rec, 5980, client.SK479[22], errors);
                break;
            case NT:
                ProvincialNRTC(client, rec, client.NT428NRTC, client.NTS2, client.NTS11, errors);
                FFNumber(rec, 6255, client.NT428[92], true, errors);
                FFNumber(rec, 6054, client.NT479[04], true, errors);
                // 8001 is passed only for NT residents, with false.
                FFNumber(rec, 8001, client.T1EFILE[81], false, errors);
                FFDollar(rec, 6151, client.NT428[71], errors);
                FFDollar(rec, 6152, client.NT428[77], errors);
                FFDollar(rec, 6153, client.NT428[80], errors);
                FFDollar(rec, 6154, client.NT428[83], errors);
                FFNumber(rec, 6247, client.NT479[08], true, errors);
                if (client.NT479[08] > 0 && client.T1.B[3] != 1 && client.T1.B[3] != 2)
                {
                    // For example NT479[08] of 100 with T1.B[3] of 0 raises 96247; B[3] of 1 or 2
                    // passes.
                    AddError(96247, errors);
                }
                FFNumber(rec, 6248, client.NT479[11], true, errors);
                FFNumber(rec, 6249, client.NT479[13], true, errors);
                FFNumber(rec, 6250, client.NT479[06], true, errors);
                FFNumber(rec, 6251, client.NT479[14], true, errors);
                break;
            case NU:
                ProvincialNRTC(client, rec, client.NU428NRTC, client.NUS2, client.NUS11, errors);
                if (client.NUS2[8] > 0)
                {
                    FFNumber(rec, 5900, client.NUS2[9], true, errors);
                }
                // 6054 is written by both NT and NU, each from its own 479 form.
                FFNumber(rec, 6371, client.NU428NRTC[48], false, errors);
                FFNumber(rec, 6054, client.NU479[04], true, errors);
                FFDollar(rec, 6151, client.NU428[67], errors);
                FFDollar(rec, 6152, client.NU428[73], errors);
                FFDollar(rec, 6153, client.NU428[76], errors);
                FFDollar(rec, 6154, client.NU428[79], errors);
                FFNumber(rec, 6229, client.NU428[02], true, errors);
                FFDollar(rec, 6394, client.NU479[46], errors);
                FFDollar(rec, 6390, client.NU479[06], errors);
                FFNumber(rec, 6391, client.NU479[09], true, errors);
                FFDollar(rec, 6399, client.NU479[47], errors);
                break;
            case NB:
                ProvincialNRTC(client, rec, client.NB428NRTC, client.NBS2, client.NBS11, errors);
                FFDollar(rec, 6151, client.NB428[34], errors);
                FFDollar(rec, 6152, client.NB428[40], errors);
                FFDollar(rec, 6153, client.NB428[43], errors);
                FFDollar(rec, 6154, client.NB428[46], errors);
                // NB passes 6155 to 6159 out of numeric order; the field codes, not the order,
                // identify them.
                FFDollar(rec, 6156, client.NB428[57], errors);
                FFNumber(rec, 6157, client.NB428[59], true, errors);
                FFNumber(rec, 6158, client.NB428[60], true, errors);
                FFNumber(rec, 6159, client.NB428[61], true, errors);
                FFNumber(rec, 6155, client.NB428[19], true, errors);
                FFDollar(rec, 6167, client.NB428[22], errors);
                FFDollar(rec, 6169, client.T1258[1], errors);
                FFDollar(rec, 6170, client.T1258[10], errors);
                FFDollar(rec, 6171, client.T1258[13], errors);
                FFDollar(rec, 6172, client.T1258[50], errors);
                break;
            case NF:
                // NF passes 5830, 5831 and 5833 before ProvincialNRTC, each from NF428NRTC.
                FFNumber(rec, 5830, client.NF428NRTC[57], true, errors);
                FFNumber(rec, 5831, client.NF428NRTC[58], true, errors);
                FFNumber(rec, 5833, client.NF428NRTC[28], true, errors);
                ProvincialNRTC(client, rec, client.NF428NRTC, client.NFS2, client.NFS11, errors);
                FFDollar(rec, 6151, client.NF428[68], errors);
                // Unlike the other provinces, NF takes 6152 from a lower NF428 cell than 6151.
                FFDollar(rec, 6152, client.NF428[34], errors);
                FFDollar(rec, 6153, client.NF428[76], errors);
                FFDollar(rec, 6154, client.NF428[79], errors);
                FFNumber(rec, 6175, client.NF428[9], true, errors);
                FFDollar(rec, 6176, client.NF428[36], errors);
                FFDollar(rec, 6177, client.T1272[1], errors);
                FFDollar(rec, 6178, client.T1272[10], errors);
                FFDollar(rec, 6179, client.T1272[11], errors);
                FFDollar(rec, 6180, client.T1272[12], errors);
                FFNumber(rec, 6174, client.T1297[1], true, errors);
                FFDollar(rec, 6183, client.T1297[10], errors);
                FFDollar(rec, 6184, client.T1297[11], errors);
                FFDollar(rec, 6185, client.T1297[15], errors);
                FFDollar(rec, 6186, client.NF428[40], errors);
                FFNumber(rec, 6187, client.NF428[42], true, errors);
                FFNumber(rec, 6188, client.NF428[43], true, errors);
                FFNumber(rec, 6189, client.NF428[44], true, errors);
                break;
            case PE:
                ProvincialNRTC(client, rec, client.PE428NRTC, client.PES2, client.PES11, errors);
                FFNumber(rec, 6372, client.PE428NRTC[48], false, errors);
                FFNumber(rec, 5850, client.PE428NRTC[27], true, errors);
                if (client.PE428[29] > 0)
                {
                    // 6099 and fields 6339 to 6341 are sent only when PE428[29] is positive.
                    FFNumber(rec, 6099, client.PE428[19], false, errors);
                }
                FFDollar(rec, 6151, client.PE428[44], errors);
                FFDollar(rec, 6152, client.PE428[49], errors);
                FFDollar(rec, 6153, client.PE428[52], errors);
                FFDollar(rec, 6154, client.PE428[55], errors);
                FFNumber(rec, 6338, client.PE428[9], true, errors);
                if (client.PE428[29] > 0)
                {
                    FFNumber(rec, 6339, client.PE428[16], true, errors);
                    FFNumber(rec, 6340, client.PE428[17], true, errors);
                    FFNumber(rec, 6341, client.PE428[18], true, errors);
                }
                FFDollar(rec, 6342, client.PE428[31], errors);
                FFNumber(rec, 6350, client.PE428[79], true, errors);
                FFNumber(rec, 6351, client.PE428[170], true, errors);
                break;
            case YT:
                ProvincialNRTC(client, rec, client.YT428NRTC, client.YTS2, client.YTS11, errors);
                // YT passes six NRTC fields from YT428NRTC after ProvincialNRTC.
                FFNumber(rec, 5825, client.YT428NRTC[54], true, errors);
                FFNumber(rec, 5833, client.YT428NRTC[28], true, errors);
                FFNumber(rec, 5834, client.YT428NRTC[50], true, errors);
                FFNumber(rec, 5835, client.YT428NRTC[51], true, errors);
                FFNumber(rec, 5838, client.YT428NRTC[52], true, errors);
                FFNumber(rec, 5841, client.YT428NRTC[56], true, errors);

                FFDollar(rec, 6151, client.YT428[33], errors);
                FFDollar(rec, 6152, client.YT428[39], errors);
                FFDollar(rec, 6153, client.YT428[42], errors);
                FFDollar(rec, 6154, client.YT428[45], errors);
                // The YT479 fields from 6352 to 6389 are passed with no gates.
                FFDollar(rec, 6352, client.YT479[2], errors);
                FFDollar(rec, 6353, client.YT479[5], errors);
                FFDollar(rec, 6354, client.YT479[16], errors);
                FFDollar(rec, 6380, client.YT479[42], errors);
                FFDollar(rec, 6381, client.YT479[0], errors);
                FFDollar(rec, 6382, client.YT479[4], errors);
                FFDollar(rec, 6383, client.YT479[43], errors);
                FFNumber(rec, 6384, client.YT428[11], true, errors);
                FFNumber(rec, 6385, client.YT479[9], true, errors);
                FFDollar(rec, 6386, client.YT479[39], errors);
                FFDollar(rec, 6387, client.YT479[31], errors);
                FFDollar(rec, 6389, client.YT479[3], errors);
                break;
            }

            if (client.T1[323] > 0)
            {
                // The three GST370 fields depend on T1[323], the same value sent as 457 above.
                FFNumber(rec, 6485, client.GST370[7], true, errors);
                FFNumber(rec, 6486, client.GST370[74], true, errors);
                FFNumber(rec, 6487, client.GST370[15], true, errors);
            }

            // RC71 dates are sent only for discounted returns that are not NETFILE. Such a return
            // with RC71[9] set needs the date (error 1101). A date on any other return raises
            // error 1103.
            if (((TGPClient)client).Discounted && !isNetfile)
            {
                FFDollar(rec, 6505, client.RC71[5], errors);
                FFDollar(rec, 6507, client.RC71[9], errors);
                if (client.RC71[9] > 0)
                {
                    if (client.RC71[21] > 0)
                    {
                        // The RC71 date is wrapped in a TDateTime and formatted as eight digits,
                        // year then month then day.
                        FFString(rec, 6509, new TDateTime(client.RC71[21]).Date.ToString("yyyyMMdd"), errors);
                    }
                    else
                    {
                        AddError(1101, errors);
                    }
                }

            }
            else if (client.RC71[21] > 0)
            {
                // This branch also covers a discounted NETFILE return, so any date entered there
                // raises 1103.
                AddError(1103, errors);
            }
            // The RC310 and T1212 fields are passed for every return.
            FFNumber(rec, 6517, client.RC310.R[3], true, errors);
            FFNumber(rec, 6518, client.RC310.R[5], true, errors);
            FFDollar(rec, 6519, client.RC310.R[9], errors);
            FFNumber(rec, 6521, client.T1212[4], true, errors);
            FFNumber(rec, 6522, client.T1212[5], true, errors);
            // The T1A fields come in groups of three codes with three cells each, passed with no
            // gates.
            FFNumber(rec, 6625, client.T1A[49], true, errors);
            FFNumber(rec, 6626, client.T1A[50], true, errors);
            FFNumber(rec, 6627, client.T1A[51], true, errors);
            FFNumber(rec, 6630, client.T1A[78], true, errors);
            FFNumber(rec, 6631, client.T1A[79], true, errors);
            FFNumber(rec, 6632, client.T1A[80], true, errors);
            FFNumber(rec, 6636, client.T1A[101], true, errors);
            FFNumber(rec, 6637, client.T1A[102], true, errors);
            FFNumber(rec, 6638, client.T1A[103], true, errors);
            FFNumber(rec, 6642, client.T1A[121], true, errors);
            FFNumber(rec, 6643, client.T1A[122], true, errors);
            FFNumber(rec, 6644, client.T1A[123], true, errors);
            FFNumber(rec, 6648, client.T1A[141], true, errors);
            FFNumber(rec, 6649, client.T1A[142], true, errors);
            FFNumber(rec, 6650, client.T1A[143], true, errors);
            // T2017 codes are not passed in numeric order; for example 6688 comes before 6685.
            FFNumber(rec, 6680, client.T2017[1], true, errors);
            FFNumber(rec, 6681, client.T2017[5], true, errors);
            FFNumber(rec, 6684, client.T2017[66], true, errors);
            FFNumber(rec, 6688, client.T2017[11], true, errors);
            FFNumber(rec, 6685, client.T2017[70], true, errors);
            FFNumber(rec, 6687, client.T2017[07], true, errors);
            FFNumber(rec, 6691, client.T2017[13], true, errors);
            FFNumber(rec, 6692, client.T2017[16], true, errors);
            FFNumber(rec, 6696, client.T2017[18], true, errors);
            FFNumber(rec, 6699, client.T2017[22], true, errors);
            FFNumber(rec, 6703, client.T2017[25], true, errors);
            FFNumber(rec, 6704, client.T2017[26], true, errors);
            FFNumber(rec, 6706, client.T2017[28], true, errors);
            FFNumber(rec, 6708, client.T2017[71], true, errors);
            FFNumber(rec, 6709, client.T2017[73], true, errors);
            // The T2038 fields are passed unconditionally, including T2038[00] for 6717.
            FFNumber(rec, 6710, client.T2038[05], true, errors);
            FFNumber(rec, 6711, client.T2038[03], true, errors);
            FFNumber(rec, 6712, client.T2038[07], true, errors);
            FFNumber(rec, 6713, client.T2038[13], true, errors);
            FFNumber(rec, 6714, client.T2038[09], true, errors);
            FFNumber(rec, 6715, client.T2038[17], true, errors);
            FFNumber(rec, 6716, client.T2038[11], true, errors);
            FFNumber(rec, 6717, client.T2038[00], true, errors);
            FFNumber(rec, 6718, client.T2038[120], true, errors);
            FFNumber(rec, 6719, client.T2038[123], true, errors);
            FFDollar(rec, 6720, client.T2038[81], errors);
            FFDollar(rec, 6721, client.T2038[83], errors);
            FFDollar(rec, 6722, client.T2038[85], errors);
            FFNumber(rec, 6730, client.T2038[146], true, errors);
            // The T2222 and T5004 fields are passed with no gates.
            FFNumber(rec, 6749, client.T2222[34], true, errors);
            FFNumber(rec, 6752, client.T2222[54], true, errors);
            FFNumber(rec, 6754, client.T2222[72], true, errors);
            FFNumber(rec, 6756, client.T2222[73], true, errors);
            FFNumber(rec, 6757, client.T2222[35], true, errors);
            FFNumber(rec, 6759, client.T2222[55], true, errors);
            FFNumber(rec, 6765, client.T5004[1], true, errors);

            if (client.Schedule1[13] > 0)
            {
                // The four T626 fields are sent only when Schedule1[13] is positive; 6770 uses
                // false.
                FFNumber(rec, 6770, client.T626[10], false, errors);
                FFNumber(rec, 6772, client.T626[18], true, errors);
                FFNumber(rec, 6773, client.T626[60], true, errors);
                FFDollar(rec, 6774, client.T626[47], errors);
            }
            // Each of 6782, 6783, 6784 and 6786 is forced to 1 when its T691 total is 0 but one of
            // the listed inputs shows activity; otherwise the total is sent as it is.
            if (client.T691.R[8] == 0)
            {
                // For example T1.R[116] of 500 minus R[24] of 300 and R[91] of 199.5 leaves 0.5.
                // That term alone does not trigger, since it must reach 1.
                if (client.T1.R[116] - client.T1OtherDed.R[24] - client.T1OtherDed.R[91] >= 1 ||
                    client.T691.R[06] != 0 || client.T691.R[07] != 0 || client.T1.R[113] >= 1)
                {
                    FFNumber(rec, 6782, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 6782, client.T691.R[08], true, errors);
                }
            }
            else
            {
                FFNumber(rec, 6782, client.T691.R[08], true, errors);
            }

            if (client.T691.R[11] == 0)
            {
                // Here a negative T1.R[32] counts as activity, unlike the other three fields,
                // which test for values of at least 1 or nonzero.
                if (client.T1.R[32] < 0 || client.T691.R[09] != 0 || client.T691.R[10] != 0)
                {
                    FFNumber(rec, 6783, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 6783, client.T691.R[11], true, errors);
                }
            }
            else
            {
                FFNumber(rec, 6783, client.T691.R[11], true, errors);
            }
            if (client.T691.R[13] == 0)
            {
                // The T691 cells 204 and 205 take part in this test only.
                if (client.T691.R[12] != 0 || client.T691.R[204] != 0 || client.T691.R[205] != 0)
                {
                    FFNumber(rec, 6784, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 6784, client.T691.R[13], true, errors);
                }
            }
            else
            {
                FFNumber(rec, 6784, client.T691.R[13], true, errors);
            }
            if (client.T691.R[18] == 0)
            {
                // This test matches the one for 6782 but also checks T691.R[17] and T1.R[114].
                if (client.T1.R[116] - client.T1OtherDed.R[24] - client.T1OtherDed.R[91] >= 1 ||
                    client.T691.R[14] != 0 || client.T691.R[17] != 0 ||
                    client.T1.R[113] >= 1 || client.T1.R[114] >= 1)
                {
                    FFNumber(rec, 6786, 1, true, errors);
                }
                else
                {
                    FFNumber(rec, 6786, client.T691.R[18], true, errors);
                }
            }
            else
            {
                FFNumber(rec, 6786, client.T691.R[18], true, errors);
            }
            // 6787 to 6789 carry T691 cells with no gate.
            FFNumber(rec, 6787, client.T691[00], true, errors);
            FFNumber(rec, 6788, client.T691[22], true, errors);
            FFNumber(rec, 6789, client.T691[40], true, errors);
            if (client.T691[122] > 0)
            {
                // 6791 carries T691[141] only when T691[122] is positive.
                FFNumber(rec, 6791, client.T691[141], true, errors);
            }
            if (client.T1[107] > 0)
            {
                FFNumber(rec, 6795, client.T778[17], true, errors);
                FFNumber(rec, 6796, client.T778[86], true, errors);
                FFNumber(rec, 6798, client.T778[57], true, errors);
                FFNumber(rec, 6801, client.T778[76], true, errors);
            }
            if (client.T1032[7] > 0)
            {
                FFNumber(rec, 6802, client.T1032[1], true, errors);
                if (client.T1032[2] <= 12)
                {
                    // For example a T1032[2] of 13 leaves 6803 unset, while 6802, 6804 and 6805
                    // are still passed.
                    FFNumber(rec, 6803, client.T1032[2], false, errors);
                }
                FFDollar(rec, 6804, client.T1032[14], errors);
                FFDollar(rec, 6805, client.T1032[17], errors);
            }
            FFNumber(rec, 6808, client.T936[10], true, errors);
            if (client.T936[10] > 0 && client.T1[44] == 0 && client.T1[46] == 0 && client.T1[116] == 0)
            {
                // Error 96808 fires only when all three T1 lines, 44, 46 and 116, are 0.
                AddError(96808, errors);
            }
            FFNumber(rec, 6810, client.T936[28], true, errors);
            if (client.T936[28] > 0 && client.T1[26] == 0 && client.T1[36] == 0 && client.T1[44] == 0 && client.T1[46] == 0 && client.T1[126] == 0 && client.T1[24] == 0)
            {
                // For example T936[28] of 100 with all six listed T1 lines at 0 raises 96810.
                AddError(96810, errors);
            }
            FFNumber(rec, 6811, client.T936[29], true, errors);
            if (client.T936[29] > 0 && client.T1[36] == 0)
            {
                // 96811 checks only T1[36].
                AddError(96811, errors);
            }
            // The value for 6821 comes from RC359.SumForms(6), taken across the RC359 forms.
            FFNumber(rec, 6821, client.RC359.SumForms(6), true, errors);
            FFNumber(rec, 6822, client.T1170[1], true, errors);
            FFNumber(rec, 6823, client.T1170[2], true, errors);
            FFNumber(rec, 6824, client.T1170[3], true, errors);
            FFNumber(rec, 6825, client.T1170[4], true, errors);
            if (client.Schedule1[128] > 0)
            {
                // 6827 and 6828 are sent only when Schedule1[128] is positive.
                FFNumber(rec, 6827, client.T1172[1], true, errors);
                FFNumber(rec, 6828, client.T1172[9], true, errors);
            }
            FFNumber(rec, 6834, client.T1206[55], true, errors);
            FFNumber(rec, 6835, client.T1206[0], true, errors);
            FFNumber(rec, 6836, client.T1206[2], true, errors);
            FFNumber(rec, 6837, client.T1206[6], true, errors);
            if (client.T1206[2] > 0)
            {
                // 6838 depends on T1206[2], which is also sent as 6836 above.
                FFNumber(rec, 6838, client.T1206[9], true, errors);
            }
            // The T1256 and T1231 amounts use FFDollar with no gate.
            FFDollar(rec, 6846, client.T1256[2], errors);
            FFDollar(rec, 6847, client.T1256[10], errors);
            FFDollar(rec, 6848, client.T1256[13], errors);
            FFDollar(rec, 6849, client.T1256[50], errors);
            FFDollar(rec, 6880, client.T1231[2], errors);
            FFDollar(rec, 6881, client.T1231[6], errors);
            FFDollar(rec, 6882, client.T1231[10], errors);
            FFDollar(rec, 6883, client.T1231[11], errors);
            FFDollar(rec, 6884, client.T1231[12], errors);
            // 9900 and 9901 carry T1EFILE[33] and [34] unconditionally.
            FFNumber(rec, 9900, client.T1EFILE[33], true, errors);
            FFNumber(rec, 9901, client.T1EFILE[34], true, errors);

            if (client.T1[107] > 0)
            {
                FFNumber(rec, 9902, client.T1EFILE[35], false, errors);
                FFNumber(rec, 9903, client.T1EFILE[36], true, errors);
                FFNumber(rec, 9904, client.T1EFILE[37], false, errors);
            }
            FFNumber(rec, 9905, client.T1EFILE[38], false, errors);
            // Those indicators take only 0 or 7; any other value raises the 4xxxx error that
            // matches the field.
            if (client.T1EFILE[38] != 0 && client.T1EFILE[38] != 7)
            {
                // For example 3 raises 49905 and is still passed as 9905.
                AddError(49905, errors);
            }
            FFNumber(rec, 9906, client.T1EFILE[39], false, errors);
            if (client.T1EFILE[39] != 0 && client.T1EFILE[39] != 7)
            {
                AddError(49906, errors);
            }
            FFNumber(rec, 9907, client.T1EFILE[40], true, errors);
            FFNumber(rec, 9908, client.T1EFILE[41], true, errors);
            FFNumber(rec, 9909, client.T1EFILE[42], true, errors);
            FFNumber(rec, 9910, client.T1EFILE[43], true, errors);
            FFNumber(rec, 9911, client.T1EFILE[44], true, errors);
            FFNumber(rec, 9912, client.T1EFILE[45], true, errors);
            FFNumber(rec, 9913, client.T1EFILE[46], true, errors);
            // T1EFILE[55] is passed with no 0-or-7 check, though it also drives 96114 for
            // Manitoba.
            FFNumber(rec, 9914, client.T1EFILE[55], false, errors);
            FFNumber(rec, 9915, client.T1EFILE[47], false, errors);
            if (client.T1EFILE[47] != 0 && client.T1EFILE[47] != 7)
            {
                AddError(49915, errors);
            }

            // eF adds T1[51] to the count of nonzero T1 lines. Indicator 9915 cannot be 0 when eF
            // is 0 (error 99915), and cannot be 7 when eF is nonzero (error 1040).
            var eF = client.T1[51] + client.T1.NCCount(31, 32, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46);
            if (client.T1EFILE[47] == 0 && eF == 0)
            {
                // For example T1[51] of 0 with no listed lines in use gives eF 0, so [47] at 0
                // raises 99915.
                AddError(99915, errors);
            }

            if (client.T1EFILE[47] == 7 && eF != 0)
            {
                // For example T1[51] of 250 with no listed lines gives eF 250, so [47] at 7 raises
                // 1040.
                AddError(1040, errors);
            }

            FFNumber(rec, 9916, client.T1EFILE[48], true, errors);
            FFNumber(rec, 9917, client.T1EFILE[49], false, errors);
            if (client.T1[23] > 0 && client.T1EFILE[49] == 7)
            {
                // For example T1[23] of 1000 with T1EFILE[49] at 7 raises 99917.
                AddError(99917, errors);
            }

            FFNumber(rec, 9918, client.T1EFILE[56], false, errors);
            FFNumber(rec, 9919, client.T1EFILE[50], true, errors);
            if (client.T1[107] > 0)
            {
                // 9921 shares the T1[107] gate with 5530, the T778 fields and 9902 to 9904.
                FFNumber(rec, 9921, client.T1EFILE[78], false, errors);
            }

            FFNumber(rec, 9922, client.T1EFILE[53], false, errors);
            if (client.T1EFILE[53] != 0 && client.T1EFILE[53] != 7)
            {
                // 9922 follows the same 0-or-7 rule as 9905, 9906 and 9915.
                AddError(49922, errors);
            }

            if (client.T1[107] > 0)
            {
                FFNumber(rec, 9971, client.T1EFILE[80], true, errors);
                FFNumber(rec, 9972, client.T1EFILE[79], true, errors);
            }

            if (SFDAddressesInvalid(client))
            {
                // Both SFD checks run before the builder and add their codes whatever the builder
                // reports.
                AddError(1120, errors);
            }

            if (SFDSICCodeInvalid(client))
            {
                AddError(80002, errors);
            }

            // These flags start false on every call and are set only through the ref arguments of
            // BuildSFDs.
            bool eD = false, eW = false, eB = false;

            // The SFD builder writes its flags back to T1EFILE as it runs, so these bytes change
            // on the client even though the return is only being built. A warning raises error 98
            // except in batch mode; B[26] raises 98 in every mode.
            rec.NumberOfSFDs = (byte)SFDBuilders.BuildSFDs(client, true, rec.DCN, rec, ref eD, ref eW, ref eB, errors);
            if (eD)
            {
                // Every full build sets B[22], B[24] and B[26] to 0 or 1, so a flag left from an
                // earlier build is always overwritten.
                client.T1EFILE.B[22] = 1;
                AddError(1032, errors);
            }
            else
            {
                client.T1EFILE.B[22] = 0;
            }

            if (eW)
            {
                client.T1EFILE.B[24] = 1;
                if (!isBatch)
                {
                    // In batch mode a warning still sets B[24] to 1 but adds no error code.
                    AddError(98, errors);
                }
            }
            else
            {
                client.T1EFILE.B[24] = 0;
            }

            if (eB)
            {
                client.T1EFILE.B[26] = 1;
                AddError(98, errors);
            }
            else
            {
                client.T1EFILE.B[26] = 0;
            }

            if (T1139AdditionalBusinessIncomeInvalid(client))
            {
                // This is the last check before the final copy of the error list.
                AddError(93, errors);
            }
            
            // The ref error array is replaced only here.
            AEFILEErrors = errors.ToArray();

            // The caller's array now holds its starting codes followed by every code added above,
            // in the order they were raised.
            return rec;
        }
    }
}
