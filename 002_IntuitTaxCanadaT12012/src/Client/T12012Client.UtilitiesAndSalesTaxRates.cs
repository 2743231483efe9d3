/*
 * Builds fixed-width, length-prefixed barcode text for a return and for its business statements,
 * and holds the validation, rate and split helpers that the client's calculations call. The two
 * barcode builders add fields one by one in a fixed order, using PadString and the vendor-code
 * helpers to keep each field at its set width. The static sales tax tables are indexed by province
 * number, and the GST and PST lookups choose the old or new rate by comparing a date with each
 * entry's change date. The other static helpers check whether the return can be e-filed and
 * whether business statements lack income. They also look up exchange rates, pick a lease rate
 * period, count Quebec dependants and split T5013 amounts between client and spouse.
 * CalcQuebecConditions writes a per-return flag into TP1Calc and may create a shared serial
 * number.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Collections;
using System.Linq;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.EFile;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Foreign;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Module;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Provinces = Intuit.Tax.ProfileSupport.Province.T1Province;
using EFILE = ProFileTL.EFILE;
using ISingleGroup = ProFileTL.Group.ISingleGroup;
using StrUtil = Intuit.Tax.ProfileSupport.Util.StrUtil;
using Validate = Intuit.Tax.Engine.Util.Validate;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Language;
using Intuit.Tax.ProfileSupport;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Returns true at the first copy of T2125, T2042, T2121 or T1164 (checked in that order)
        /// whose client record has R[07] above zero while both that form's own line (R[12], R[43],
        /// R[17] or R[95]) and the client record's R[15] are zero. It returns false when no copy
        /// matches, including when every form has zero copies.
        /// </summary>
        public static bool T1139AdditionalBusinessIncomeInvalid(T12012Client t1Return)
        {
            for (var idx = 0; idx < t1Return.T2125.CopyCount; idx++)
            {
                if (t1Return.T2125Client[idx].R[07] > 0 && t1Return.T2125[idx].R[12] == 0 && t1Return.T2125Client[idx].R[15] == 0)
                {
                    return true;
                }
            }
            // Same test as the T2125 loop, but each form compares a different line number on the
            // form itself, so the form and its line must change together.
            for (var idx = 0; idx < t1Return.T2042.CopyCount; idx++)
            {
                if (t1Return.T2042Client[idx].R[07] > 0 && t1Return.T2042[idx].R[43] == 0 && t1Return.T2042Client[idx].R[15] == 0)
                {
                    return true;
                }
            }
            for (var idx = 0; idx < t1Return.T2121.CopyCount; idx++)
            {
                if (t1Return.T2121Client[idx].R[07] > 0 && t1Return.T2121[idx].R[17] == 0 && t1Return.T2121Client[idx].R[15] == 0)
                {
                    return true;
                }
            }
            for (var idx = 0; idx < t1Return.T1164.CopyCount; idx++)
            {
                if (t1Return.T1164Client[idx].R[07] > 0 && t1Return.T1164[idx].R[95] == 0 && t1Return.T1164Client[idx].R[15] == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the main barcode record by appending every field in a fixed order at a fixed
        /// width. A reader takes fields by position, so changing a width or the order shifts every
        /// later field. The record ends with the free-form lines, and a four-digit total length is
        /// prepended last.
        /// </summary>
        private static string FormatEDIForBarcode(T12012Client client, IT1ReturnRecord2 returnRecord)
        {
            var TP1 = "";

            TP1 += "01";
            TP1 += TaxConstants.GetValue<int>("TaxYear").ToString();
            // PadString trims, then pads on the right or cuts to the width. With '0' as the pad, a
            // seven-character value becomes that value plus one trailing '0'.
            TP1 += PadString(returnRecord.DiscounterNumber, 8, '0');
            TP1 += PadString(returnRecord.SIN, 9, '0');
            TP1 += returnRecord.BirthDate.ToStringFormat("yyyyMMdd");
            TP1 += returnRecord.ProvOfResidenceAsString;
            TP1 += returnRecord.TaxingProvinceAsString;
            TP1 += returnRecord.MaritalStatusAsChar;
            TP1 += PadString(returnRecord.SpousesSIN, 9, '0');
            TP1 += PadString(returnRecord.SpousesName, 4);
            TP1 += PadString(returnRecord.FirstNameAndInitial, 30);
            TP1 += PadString(returnRecord.LastName, 30);
            TP1 += PadString(returnRecord.AddressCareOf, TPF1YStringLengthMax);
            TP1 += PadString(returnRecord.PresentAddress, 60);
            TP1 += PadString(returnRecord.City, 50);
            TP1 += returnRecord.ProvinceAsString;
            TP1 += PadString(returnRecord.PostalCode, 6);
            // A zero effective date is written as eight zeros, so the field keeps the width of a
            // yyyyMMdd date.
            TP1 += returnRecord.ProvinceOfResidenceEffectiveDate == 0 ? "00000000" : returnRecord.ProvinceOfResidenceEffectiveDate.ToStringFormat("yyyyMMdd");
            TP1 += returnRecord.HomeAddressSameAsMailingAddressIndicator.ToString();

            // The area code is kept only when it is exactly three characters and the number only
            // when it is exactly seven. Anything else, including null or empty, is replaced by the
            // same count of zeros.
            var nPhoneNumberLen = !string.IsNullOrEmpty(returnRecord.AreaCode) ? returnRecord.AreaCode.Length : 0;
            TP1 += nPhoneNumberLen != 3 ? "000" : returnRecord.AreaCode;
            nPhoneNumberLen = !string.IsNullOrEmpty(returnRecord.PhoneNumber) ? returnRecord.PhoneNumber.Length : 0;
            TP1 += nPhoneNumberLen != 7 ? "0000000" : returnRecord.PhoneNumber;

            TP1 += returnRecord.LanguageAsChar.ToString();
            TP1 += returnRecord.ApplyingForGSTCreditAsChar.ToString();
            // Amounts are rounded to whole dollars with Math.Round, then left-padded to nine
            // digits. For example, 45210.60 becomes 45211 and is written as 000045211.
            TP1 += ((long)Math.Round(returnRecord.SpousesNetIncome)).ToString().PadLeft(9, '0');
            TP1 += ((long)Math.Round(returnRecord.UniversalChildCareBenefit)).ToString().PadLeft(9, '0');
            TP1 += ((long)Math.Round(returnRecord.UniversalChildCareBenefitRepayment)).ToString().PadLeft(9, '0');
            // Both branches write nine characters: nine zeros, or the flag "1" followed by an
            // eight-digit date taken from the client's T1 field 0006.
            if (returnRecord.DeceasedDate == 0)
            {
                TP1 += "000000000";
            }
            else
            {
                TP1 += "1";
                TP1 += ((TDateTime)client.T1[0006]).ToStringFormat("yyyyMMdd");
            }
            // Both branches write nineteen characters: all zeros, or "1" followed by two
            // nine-digit rounded amounts.
            if (returnRecord.PreBankrupt == 0)
            {
                TP1 += "0000000000000000000";
            }
            else
            {
                TP1 += "1";
                TP1 += ((long)Math.Round(returnRecord.PostBankruptNetIncome)).ToString().PadLeft(9, '0');
                TP1 += ((long)Math.Round(returnRecord.PostBankruptAdjustedNetIncome)).ToString().PadLeft(9, '0');
            }
            TP1 += returnRecord.NumberOfSFDs.ToString().PadLeft(2, '0');
            // Adds the four-character vendor certification code built from the developer code and
            // the software code extension.
            TP1 += GetVendorCertificationCode(client, returnRecord);
            TP1 += returnRecord.SoftwareReleaseDate.ToStringFormat("yyyyMMdd");
            TP1 += returnRecord.FilingDeadlineSelfEmplSpouseAsChar;
            TP1 += returnRecord.ElectionsCanadaCanadianCitizenIdentifierAsChar;

            // A blank registry value becomes "00"; any other value is left-padded with zeros to
            // two characters.
            TP1 += String.IsNullOrEmpty(returnRecord.NationalElectorRegistryAsString) ? "00" : returnRecord.NationalElectorRegistryAsString.PadLeft(2, '0');
            // A FirstNationsClient value of 3 is written as "0"; every other value is written as
            // its own digits.
            TP1 += returnRecord.FirstNationsClient == 3 ? "0" : returnRecord.FirstNationsClient.ToString() ;
            TP1 += returnRecord.FirstNationsID.ToString().PadLeft(5, '0');
            TP1 += returnRecord.FirstNationsIndicator.ToString();

            var nProvOfResidenceIfDifferentFromMailingAddressLen = !string.IsNullOrEmpty(returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString) ? returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString.Length : 0;
            // A blank province of residence takes two spaces, so the field width stays the same as
            // a two-letter abbreviation.
            TP1 += nProvOfResidenceIfDifferentFromMailingAddressLen == 0 ? "  " : returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString;

            // Each free-form entry is written as its line number, its value and a hyphen. The
            // "EOD" marker is added only when the collection exists, so a null collection writes
            // neither entries nor marker.
            if (returnRecord.FreeFormColl != null)
            {
                foreach (var item in returnRecord.FreeFormColl)
                {
                    TP1 += item.linenum;
                    TP1 += item.Value;
                    TP1 += "-";
                }

                TP1 += "EOD";
            }

            // The length counts its own four digits. For example, 300 characters of fields give
            // 304, so the record starts with "0304" and is 304 characters long.
            var lengthOfTP1 = TP1.Length + 4;
            TP1 = lengthOfTP1.ToString("D4") + TP1;

            return TP1;
        }

        /// <summary>
        /// Builds one barcode per business statement, each length-prefixed, and joins them with a
        /// bell character. It returns an empty string when three or more statements are not farming
        /// statements, or when every statement is skipped.
        /// </summary>
        private static string FormatEDIForSFDBarcode(T12012Client client, IT1ReturnRecord returnRecord)
        {
            var TP1 = "";
            var T1164Count = 0;
            // Counts the farming (T1164_OR_T2042_FARMING) records, which do not count toward the
            // limit of three statements tested below.
            foreach (EFILE.ISFDRecord record in returnRecord.SFDRecordArray)
            {
                if (record.BusinessType == (int)Schedule.T1164_OR_T2042_FARMING)
                {
                    T1164Count++;
                }
            }

            if ((returnRecord.NumberOfSFDs - T1164Count) < 3)
            {
                for (var recordCount = 0; recordCount < returnRecord.NumberOfSFDs; recordCount++)
                {
                    var record = returnRecord.SFDRecordArray[recordCount];

                    // QC-I-168506: Do not create SFD barcode with T1164 slip.
                    if (record.IsT1164 || record.IsT1274)
                    {
                        // Skipped records still use up their position. If the first record is
                        // skipped, the next barcode is numbered "02", not "01".
                        continue;
                    }

                    var sfdBarcode = "";

                    sfdBarcode += "03";
                    var num = recordCount + 1;
                    sfdBarcode += num.ToString().PadLeft(2, '0');
                    sfdBarcode += record.BusinessTypeAsChar;
                    sfdBarcode += "  ";
                    sfdBarcode += record.AccountingMethodAsChar;
                    // For professional or other businesses the numeric SIC is left-padded with
                    // zeros; for all other types the SIC text is right-padded with spaces to six
                    // characters.
                    if (record.BusinessType != (int)Schedule.T2125_OR_T2042_PROFESSIONAL_OTHER)
                    {
                        sfdBarcode += PadString(record.SICasString, 6);
                    }
                    else
                    {
                        sfdBarcode += record.SIC.ToString().PadLeft(6, '0');
                    }

                    sfdBarcode += PadString(record.SIN, 9, '0');
                    sfdBarcode += PadString(record.BusinessName, 30);
                    sfdBarcode += PadString(record.StreetAddress, 30);
                    sfdBarcode += PadString(record.PostalCode, 6);
                    // Types '7' and '8' have no fiscal period, so sixteen zeros fill the width of
                    // the two eight-digit dates.
                    if (record.BusinessTypeAsChar == '7' || record.BusinessTypeAsChar == '8')
                    {
                        sfdBarcode += "0000000000000000"; // FPS and FPE 16 Zeros
                    }
                    else
                    {
                        sfdBarcode += record.FiscalPeriodStart.ToStringFormat("yyyyMMdd");
                        sfdBarcode += record.FiscalPeriodEnd.ToStringFormat("yyyyMMdd");
                    }

                    // Unlike most fields here, the partnership ID is only left-padded with '0'. It
                    // is neither trimmed nor cut to nine characters.
                    sfdBarcode += record.PartnershipIDNumber.PadLeft(9, '0');
                    // The share is scaled by 100, rounded, and left-padded with zeros to four
                    // characters.
                    sfdBarcode += (Math.Round(record.PercentShareOfBusiness * 100)).ToString().PadLeft(4, '0');
                    // A blank tax shelter number becomes eight spaces; a present one is trimmed
                    // and right-padded with '0' to eight characters.
                    var emptyChar = String.IsNullOrEmpty(record.TaxShelterNumber) ? ' ' : '0';
                    sfdBarcode += PadString(record.TaxShelterNumber, 8, emptyChar);
                    sfdBarcode += record.FinalYearOfBusiness;
                    sfdBarcode += PadString(record.GSTNumberOrBusinessNumber, 15);
                    // At least three partner blocks are always written, even with fewer partners.
                    // Each block is 30 + 30 + 8 + 6 = 74 characters, so unused slots still fill
                    // the fixed layout.
                    var numberOfPartners = Math.Max(GetNumberOfPartners(record), 3);
                    for (var i = 0; i < numberOfPartners; i++)
                    {
                        sfdBarcode += PadString(record.GetPartnerFirstName(i), 30);
                        sfdBarcode += PadString(record.GetPartnerLastName(i), 30);
                        sfdBarcode += PadString(record.GetPartnerSIN(i), 8, '0');
                        var percent = record.GetPartnerPercentage(i).ToString();
                        // Percentage text longer than six characters is replaced by six zeros
                        // instead of being cut.
                        sfdBarcode += percent.Length > 6 ? "000000" : percent.PadLeft(6, '0');
                    }

                    if (record.FreeFormColl != null)
                    {
                        foreach (var item in record.FreeFormColl)
                        {
                            sfdBarcode += item.linenum;
                            sfdBarcode += item.Value;
                            sfdBarcode += "-";
                        }
                    }
                    // Unlike the main record, "EOD" is appended here even when there are no
                    // free-form lines.
                    sfdBarcode += "EOD";
                    var lengthOfSFD = sfdBarcode.Length + 4;
                    // The separator goes only between barcodes, never before the first one,
                    // because TP1 is still empty at that point.
                    if (!String.IsNullOrEmpty(TP1))
                    {
                        TP1 += "\x0007";  //Seperator is the bell character
                    }
                    TP1 += lengthOfSFD.ToString("D4") + sfdBarcode;
                }
            }

            return TP1;
        }

        /// <summary>
        /// Counts the partner slots, up to TSFDRecord.TsfdPartnerNumber, that have a positive
        /// percentage. Slots are counted wherever they fall, not only as a run from the start.
        /// </summary>
        private static int GetNumberOfPartners(EFILE.ISFDRecord sfdRecord)
        {
            var numberOfPartners = 0;
            for (var i = 0; i < TSFDRecord.TsfdPartnerNumber; i++)
            {
                if (sfdRecord.GetPartnerPercentage(i) > 0) //Percentage not blank indicates that the line exists.
                {
                    numberOfPartners++;
                }
            }
            return numberOfPartners;
        }

        private static string PadString(string input, int length)
        {
            return PadString(input, length, ' ');
        }

        /// <summary>
        /// Trims the input, then right-pads it with padChar or cuts it to length. Null or empty
        /// input gives length pad characters. For example, ("  Abc ", 5) gives "Abc  ", and
        /// ("Abcdef", 4) gives "Abcd".
        /// </summary>
        private static string PadString(string input, int length, char padChar)
        {
            var paddedString = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                paddedString = input.Trim();
            }

            if (length > paddedString.Length)
            {
                return paddedString.PadRight(length, padChar);
            }

            if (length < paddedString.Length)
            {
                return paddedString.Substring(0, length);
            }

            return paddedString;
        }

        /// <summary>
        /// Builds "0", then the developer code left-padded to two digits, then the extension, or
        /// "F" when the extension is blank. With no developer code set and no extension the result
        /// is "080F".
        /// </summary>
        private static string GetVendorCertificationCode(IGPClient client, IT1ReturnRecord returnRecord)
        {
            var developerCode = GetProductDeveloperCode(client, returnRecord);
            var extensionCode = string.IsNullOrEmpty(returnRecord.SoftwareCodeExtension) ? "F" : returnRecord.SoftwareCodeExtension;
            return "0" + developerCode.ToString().PadLeft(2, '0') + extensionCode;
        }

        /// <summary>
        /// Uses the record's developer code when it is non-zero and falls back to 80 otherwise; the
        /// client argument is not read.
        /// </summary>
        private static short GetProductDeveloperCode(IGPClient client, IT1ReturnRecord returnRecord)
        {

            if (returnRecord.DeveloperCode != 0)
                return returnRecord.DeveloperCode;

            return 80;
        }

        /// <summary>
        /// Returns true when the return must not be e-filed. All checks run, and any one of them
        /// failing sets the result, so their order does not change the outcome.
        /// </summary>
        private static bool FindExclusions(T12012Client t1Return)
        {
            // Each exclusion code maps to a T1EFILE byte at index code minus 1010. A set byte
            // excludes the return unless the code is one of the four codes listed here.
            var bResult = EFILEExclusion
                            .Any(e => t1Return.T1EFILE.B[e - 1010] > 0 &&
                                e != (int)SoftwareCode.INTUIT_DRAFT &&
                                e != (int)SoftwareCode.INTUIT_FORM_12002 &&
                                e != (int)SoftwareCode.INTUIT_EXTENDER &&
                                e != (int)SoftwareCode.INTUIT_FORM_988);
            if (StrUtil.IsTrimmedNullOrEmpty(t1Return.T1Info.S[1])) bResult = true;
            if (t1Return.T1Info[3] == 0) bResult = true;

            // An empty T1 S[6] passes; a non-empty one must be exactly two characters.
            string sTemp = t1Return.T1.S[6];
            if (!string.IsNullOrEmpty(sTemp) && sTemp.Length != 2)
            {
                bResult = true;
            }

            if (t1Return.T1.B[6] == 0) bResult = true;

            // The postal code is checked with spaces removed, so "A1A 1A1" is tested as the six
            // characters "A1A1A1".
            var sPostal = StrUtil.StripSpaces(t1Return.T1Info.S[10]);
            if (sPostal.Length != 6 || !Validate.ValidPostalCode(sPostal))
                bResult = true;

            // A non-blank T1 S[32] must equal the abbreviation at index T1 B[6] in
            // ByteProvToString.
            if (!(StrUtil.IsTrimmedNullOrEmpty(t1Return.T1.S[32]))
                && ByteProvToString[t1Return.T1.B[6]] != t1Return.T1.S[32])
                bResult = true;

            return bResult;
        }

        /// <summary>
        /// Get Fix Foreign Exchange Rate.
        /// </summary>
        public static decimal GetExchangeRate(String aCurrency)
        {
            // Rebuilds a TForeignExchangeCollection from TaxConstantsBase.ForeignExchangeArray on
            // every call. X is first the loop counter and then receives the index found by Find.
            Int32 X = -1;
            decimal retval;
            var exchangeRate = new TForeignExchangeCollection();

            for (X = 0; X <= TaxConstantsBase.ForeignExchangeArray.GetUpperBound(0); X++)
            {
                exchangeRate.Add(TaxConstantsBase.ForeignExchangeArray[X]);
            }
            // Null, empty or unknown currencies all give 0. Callers therefore cannot tell a
            // missing rate from a rate of zero.
            if (!String.IsNullOrEmpty(aCurrency) && exchangeRate.Find(aCurrency, ref X))
            {
                retval = (decimal)exchangeRate[X].ExchangeRate;
            }
            else
            {
                retval = 0.0M;
            }
            return retval;
        }


        /// <summary>
        /// This method returns the index of the array indicating whether PST has changed during the current fiscal year .
        /// </summary>
        public static Int32 DidPSTChangeintheCurentYear(T1Province province)
        {
            // Scans the whole CombinedSalesTaxChangedInYear array and keeps the last matching
            // index, or -1 when no entry matches. With the single QC entry, QC returns 0 and every
            // other province returns -1.
            Int32 X = 0;
            Int32 z = -1;
            for (X = 0; X <= (CombinedSalesTaxChangedInYear.GetUpperBound(0)); X++)
            {
                if ((province == CombinedSalesTaxChangedInYear[X].Province))
                {
                    z = X;
                }
            }
            return z;
        }

        /// <summary>
        /// Picks the earlier Quebec lease rates when the flag is set and the start is before 1 July
        /// 2006, or when the period ends after 30 June 2006 but before 1 January 2007. Otherwise it
        /// picks the later rates. For example, with the flag false, a period ending 31 December
        /// 2006 gets the earlier rates.
        /// </summary>
        public static Int32 Auto2006LeaseRatePeriod(TDateTime startDate, TDateTime endDate, bool fiscalPeriodStartedBeforeJuly2006)
        {
            Int32 retval;
            if ((fiscalPeriodStartedBeforeJuly2006 && (startDate < DateConst.Jul01of2006)) || ((endDate > DateConst.Jun30of2006) && (endDate < DateConst.Jan01of2007)))
            {
                retval = (Int32)(QCLeaseRatePeriod.lt2006QuebecRates);
            }
            else
            {
                retval = (Int32)(QCLeaseRatePeriod.gte2006QuebecRates);
            }
            return retval;
        }

        /// <summary>
        /// Passes false for the flag, so the start date is ignored and only the end date decides
        /// the period.
        /// </summary>
        public static Int32 Auto2006LeaseRatePeriod(TDateTime startDate, TDateTime endDate)
        {
            return Auto2006LeaseRatePeriod(startDate, endDate, false);
        }

        // Days after the end of the tax year before the EFILE service opens for the year's returns (February 18).
        public const int DaysOfEFILE = 49;

        // The province abbreviation by province number (T1 B[6]), as the mailing-province text (T1 S[32]) holds it.
        private static readonly string[] ByteProvToString = EFileUtils.T1Post2001ProvinceAbbreviations;

        // The GST (or, in a harmonized province, the HST) and the provincial sales tax rates in percent, by
        // province number, with the date a rate changed (none: 0) and the rates before and after it.
        public static readonly TSalesTax[] GSTSalesTax =
        {
            new TSalesTax(T1Province.National, 0, 5m, 5m), new TSalesTax(T1Province.BC, new TDateTime(2010, 7, 1), 5m, 12m),
            new TSalesTax(T1Province.AB, 0, 5m, 5m), new TSalesTax(T1Province.SK, 0, 5m, 5m), new TSalesTax(T1Province.MB, 0, 5m, 5m),
            new TSalesTax(T1Province.ON, new TDateTime(2010, 7, 1), 5m, 13m), new TSalesTax(T1Province.QC, 0, 5m, 5m),
            new TSalesTax(T1Province.NB, 0, 13m, 13m), new TSalesTax(T1Province.NS, new TDateTime(2010, 7, 1), 13m, 15m),
            new TSalesTax(T1Province.PE, 0, 5m, 5m), new TSalesTax(T1Province.NL, 0, 13m, 13m), new TSalesTax(T1Province.YT, 0, 5m, 5m),
            new TSalesTax(T1Province.NT, 0, 5m, 5m), new TSalesTax(T1Province.NR, 0, 5m, 5m), new TSalesTax(T1Province.DR, 0, 5m, 5m),
            new TSalesTax(T1Province.N2, 0, 5m, 5m), new TSalesTax(T1Province.N3, 0, 5m, 5m), new TSalesTax(T1Province.NU, 0, 5m, 5m)
        };

        /// <summary>
        /// Provincial sales tax rates in percent by province number, with the same layout as
        /// GSTSalesTax. The lookups index both tables by (int)province and never read an entry's
        /// Province, so the entry order must match the province numbering.
        /// </summary>
        public static readonly TSalesTax[] PSTSalesTax =
        {
            new TSalesTax(T1Province.National, 0, 0m, 0m), new TSalesTax(T1Province.BC, new TDateTime(2010, 7, 1), 7m, 0m),
            new TSalesTax(T1Province.AB, 0, 0m, 0m), new TSalesTax(T1Province.SK, 0, 5m, 5m), new TSalesTax(T1Province.MB, 0, 7m, 7m),
            new TSalesTax(T1Province.ON, new TDateTime(2010, 7, 1), 8m, 0m), new TSalesTax(T1Province.QC, DateConst.Jan01of2012, 8.5m, 9.5m),
            new TSalesTax(T1Province.NB, 0, 0m, 0m), new TSalesTax(T1Province.NS, 0, 0m, 0m), new TSalesTax(T1Province.PE, 0, 10m, 10m),
            new TSalesTax(T1Province.NL, 0, 0m, 0m), new TSalesTax(T1Province.YT, 0, 0m, 0m), new TSalesTax(T1Province.NT, 0, 0m, 0m),
            new TSalesTax(T1Province.NR, 0, 0m, 0m), new TSalesTax(T1Province.DR, 0, 0m, 0m), new TSalesTax(T1Province.N2, 0, 0m, 0m),
            new TSalesTax(T1Province.N3, 0, 0m, 0m), new TSalesTax(T1Province.NU, 0, 0m, 0m)
        };

        // The provinces whose combined sales tax rate changed during the tax year: Quebec's QST rose on January 1.
        public static readonly Record_2[] CombinedSalesTaxChangedInYear =
        {
            new Record_2(T1Province.QC, DateConst.Jan01of2012, 13.925m, 14.975m)
        };

        /// <summary>True for a province that levies the harmonized sales tax (its GST-table rate is above the GST).</summary>
        public static bool IsHSTProvince(T1Province province)
        {
            // Only the new rates are compared. ON gives 13 > 5, which is true; QC gives 5 > 5,
            // which is false.
            return GSTSalesTax[(int)province].NewRate > GSTSalesTax[(int)T1Province.National].NewRate;
        }

        /// <summary>
        /// Return the GST rate based on the date aquired (will identify if in new or old period)
        /// </summary>
        public static decimal GetGSTRate(T1Province province, TDateTime dateAcquired)
        {
            decimal GSTRateValue;
            // A positive date earlier than the change date takes the old rate. A zero date, or any
            // date on or after the change, takes the new rate. For ON, 30 June 2010 gives 5 and 1
            // July 2010 gives 13. Entries with change date 0 always give the new rate.
            if ((dateAcquired > 0) && (dateAcquired < GSTSalesTax[(int)province].DateOfChange))
            {
                GSTRateValue = GSTSalesTax[(int)province].OldRate;
            }
            else
            {
                GSTRateValue = GSTSalesTax[(int)province].NewRate;
            }
            return GSTRateValue;
        }

        /// <summary>
        /// Return the PST rate based on the date aquired (will identify if in new or old period)
        /// </summary>
        public static decimal GetPSTRate(T1Province province, TDateTime dateAcquired)
        {
            decimal PSTRateValue;
            // Same rule as GetGSTRate. For QC, a date in December 2011 gives 8.5, a later date
            // gives 9.5, and a zero date also gives 9.5.
            if ((dateAcquired > 0) && (dateAcquired < PSTSalesTax[(int)province].DateOfChange))
            {
                PSTRateValue = PSTSalesTax[(int)province].OldRate;
            }
            else
            {
                PSTRateValue = PSTSalesTax[(int)province].NewRate;
            }
            return PSTRateValue;
        }

        /// <summary>
        /// Return the calculated Combined Tax Rate for a given province where only one exact combined rate exists.
        /// </summary>
        public static decimal GetCombinedTaxRate(T1Province province, decimal gst, decimal pst)
        {
            decimal combinedTaxValue;
            // For NB and PE, the rates are added along with MathUtil.CMulDiv(gst, pst, 100), a
            // cross term of the two rates over 100. Every other province gets the plain sum; for
            // example, SK with 5 and 5 gives 10.
            switch (province)
            {
                case T1Province.NB:
                    combinedTaxValue = gst + pst + (MathUtil.CMulDiv(gst, pst, 100));
                    break;
                case T1Province.PE:
                    combinedTaxValue = gst + pst + (MathUtil.CMulDiv(gst, pst, 100));
                    break;
                default:
                    combinedTaxValue = gst + pst;
                    break;
            }
            return combinedTaxValue;
        }

        /// <summary>
        /// Fills both fields of a TTP1Code value and returns it.
        /// </summary>
        public static TTP1Code TP1Code(Int32 code, decimal value)
        {
            TTP1Code record;
            record.Code = code;
            record.Value = value;
            return record;
        }

        public static bool IsDependantChild(TSingleGroup aDependant)
        {

            // A dependant counts as a child when its byte B[1], read as a TDependantType, is one
            // of these nine relationship types. The list is rebuilt on every call.
            var childTypes = new ArrayList(new[]{
                                TDependantType.dtSon, TDependantType.dtDaughter,
                                TDependantType.dtGrandchild, TDependantType.dtBrother,
                                TDependantType.dtSister, TDependantType.dtNephew,
                                TDependantType.dtNiece, TDependantType.dtSonInLaw,
                                TDependantType.dtDaughterInLaw });
            
            return childTypes.Contains((TDependantType)aDependant.B[1]);
        }

        

        
       
        /// <summary>
        /// Count of children under 18, considers Universal Child Care Benefit first
        /// </summary>
        /// <param name="aDependantTable"></param>
        /// <returns>Integer, the count of children that must be displayed in the REFUNDABLE TAX CREDITS and SOCIAL BENEFIT REPAYMENT chapter</returns>
        public static Int32 CountQCDependantsClaimedOnTP1AOrChildAssistance(TExpandingGroup aDependantTable)
        {
            Int32 Count = 0;
            TSingleGroup CurrentDependant;
            for (var i = 0; i < aDependantTable.GroupCount; i++)
            {
                CurrentDependant = aDependantTable[i];
                if (IsDependantChild(CurrentDependant))
                {
                    // A child is counted in either of two cases. In the first, its date field [1]
                    // falls before DecemberFirstThisTaxYear and on or after Age18BirthDate. In the
                    // second, field [1] is before Age18BirthDate, field [25] is positive, and
                    // field [49] or field [52] is positive.
                    if (
                            //Born in the taxation year (less than or equal to December 1)
                            ((CurrentDependant[1] < TaxConstants.DecemberFirstThisTaxYear) &&
                             //And, dependant is greater than or equal to 18 years old on December 31.
                             (CurrentDependant[1] >= TaxConstants.Age18BirthDate))
                            ||
                            //And, dependant is under 18 years old on December 31
                            ((CurrentDependant[1] < TaxConstants.Age18BirthDate) &&
                             //And, throw back. Credit is claimed on the TP1A or the Child Assistance Statement
                             (CurrentDependant[25] > 0) && ((CurrentDependant[49] > 0) || (CurrentDependant[52] > 0))))
                    {
                        Count++;
                    }
                }
            }
            return Count;
        }

        /// <summary>
        /// The Function determines the Values in box 160 and box 170 for T5013 forms Siplits 
        /// based upon the client and spouse percents entered from the T5013_7601a
        /// </summary>
        public static void GetT5013Values(decimal Value, decimal ClientPercent, decimal SpousePercent, ref decimal ClientValue, ref decimal SpouseValue)
        {
            // The spouse gets MathUtil.CDollar of Value times SpousePercent/100, or 0 when the
            // spouse percent is zero or negative.
            if (SpousePercent > 0)
            {
                SpouseValue = MathUtil.CDollar(Value * (SpousePercent / 100));
            }
            else
            {
                SpouseValue = 0.0M;
            }

            //This becomes complex when the client percent is less than 100
            //* 50.00 is different to * .50
            if ((100 - (ClientPercent + SpousePercent) == 0))
            {
                // When the percents total exactly 100, the client gets the remainder, so the two
                // shares add back to Value. For example, 1000 split 60/40 gives the spouse
                // CDollar(400) and the client 1000 minus that. For other totals, such as 50/30,
                // each share is computed on its own.
                ClientValue = Value - SpouseValue;
            }
            else ClientValue = MathUtil.CDollar(Value * (ClientPercent / 100));
        }


        /// <summary>
        /// The Function determines the Values in box 160 and box 170 for T5013 forms Siplits 
        /// based upon the client and spouse percents entered from the T5013_7601adata from the T5013 structure 
        /// </summary>
        public static void GetT5013Values
            (
            TSingleGroup T5013Slip,
            Int32[] Values,
            decimal ClientPercent,
            decimal SpousePercent,
            ref decimal ClientValue,
            ref decimal SpouseValue
            )
        {
            // Reads each slip field listed in Values and adds that field's client and spouse
            // shares to the ref totals. The totals are not reset here, so callers must start them
            // at zero.
            for (var i = Values.GetLowerBound(0); i <= Values.GetUpperBound(0); i++)
            {
                decimal ValTemp;
                if (SpousePercent > 0)
                {
                    ValTemp = MathUtil.CDollar(T5013Slip[Values[i]] * (SpousePercent / 100));
                    SpouseValue += ValTemp;
                }
                else
                {
                    ValTemp = 0.0M;
                }


                //This becomes complex when the client percent is less than 100
                //* 50.00 is different to * .50
                if ((100 - (ClientPercent + SpousePercent) == 0))
                {
                    // The same remainder rule as the single-value overload is applied per field,
                    // so each field's two shares sum to that field when the percents total 100.
                    ClientValue += (T5013Slip[Values[i]]) - ValTemp;
                }
                else ClientValue += MathUtil.CDollar(T5013Slip[Values[i]] * (ClientPercent / 100));
            }
        }

        public void initialization()
        {
        }

        public void finalization()
        {
        }

        public static void LogProcedure(string methodName)
        {
        }

        /// <summary>
        /// Sets TP1Calc.B[2] for the client and, when present, the spouse only if either return
        /// holds the TP1 licence; otherwise both are set to 0. The value is 2 for the Quebec case,
        /// 1 for a licensed return whose T1Info S[12] is exactly "Multiple", and 0 otherwise.
        /// </summary>
        public static void CalcQuebecConditions(T12012Client GPClient, T12012Client GPSpouse)
        {
            if (GPClient.TP1License || (GPSpouse != null && GPSpouse.TP1License))
            {
                // The Quebec case is either a licensed return with T1 province byte QC, or
                // T2203Income with more than five groups whose group 5 has a positive R[1], R[2]
                // or R[4]. The second test does not check this return's own licence.
                if ((GPClient.TP1License && GPClient.T1.B[6] == (int)Provinces.QC) ||
                    (GPClient.T2203Income.GroupCount > 5 &&
                        (GPClient.T2203Income[5].PeekR(1) > 0 ||
                         GPClient.T2203Income[5].PeekR(2) > 0 ||
                         GPClient.T2203Income[5].PeekR(4) > 0)))
                {
                    GPClient.TP1Calc.B[2] = (byte)2;
                    // The Schedule8 to TP1QPPContributions call happens only in the value-2 case.
                    StructUtil.Share2Bytes(GPClient.Schedule8, 1, GPClient.TP1QPPContributions, 1);
                }
                else if (GPClient.TP1License && String.Compare(GPClient.T1Info.S[12], "Multiple") == 0)
                {
                    GPClient.TP1Calc.B[2] = (byte)1;
                }
                else
                {
                    GPClient.TP1Calc.B[2] = (byte)0;
                }

                // The spouse goes through the same three-way test, using only the spouse's own
                // fields.
                if (GPSpouse != null)
                {
                    if ((GPSpouse.TP1License && GPSpouse.T1.B[6] == (int)Provinces.QC) ||
                        (GPSpouse.T2203Income.GroupCount > 5 &&
                             (GPSpouse.T2203Income[5].PeekR(1) > 0 ||
                              GPSpouse.T2203Income[5].PeekR(2) > 0 ||
                              GPSpouse.T2203Income[5].PeekR(4) > 0)))
                    {
                        GPSpouse.TP1Calc.B[2] = (byte)2;
                        StructUtil.Share2Bytes(GPSpouse.Schedule8, 1, GPSpouse.TP1QPPContributions, 1);
                    }
                    else if (GPSpouse.TP1License && String.Compare(GPSpouse.T1Info.S[12], "Multiple") == 0)
                    {
                        GPSpouse.TP1Calc.B[2] = (byte)1;
                    }
                    else
                    {
                        GPSpouse.TP1Calc.B[2] = (byte)0;
                    }
                }

                //Generate TP1 serial number when licensed module uploaded e.g ProFile is not launched through I&S Admin ONV.
                TGPFormSet gpFormSet = (TGPFormSet)GPClient.GPFormSet;
                // A serial number is generated only when the form set exists and is not the online
                // engine, and only when TP1Calc S[4] is still empty, so an existing number is
                // kept.
                if (gpFormSet != null && !gpFormSet.IsOnlineEngine)
                {
                    if (string.IsNullOrEmpty(GPClient.TP1Calc.PeekS(4)))
                    {
                        GPClient.TP1Calc.S[4] = StrUtil.StripSpacesAndHyphens(GPClient.GPFormSet.Lima.GenerateTP1SerialNumber());
                    }

                    if (GPSpouse != null && string.IsNullOrEmpty(GPSpouse.TP1Calc.PeekS(4)))
                    {
                        // An empty spouse serial copies the client's, so the client's must be set
                        // first and the two returns share one number.
                        GPSpouse.TP1Calc.S[4] = GPClient.TP1Calc.S[4];
                    }
                }
            } //Not licensed for ITC, so will go on a T1 Paper form to no TP1XML should be built
            else
            {
                // Without a licence on either return, both flags are cleared to 0 and no serial
                // number is generated.
                GPClient.TP1Calc.B[2] = (byte)0;
                if (GPSpouse != null)
                {
                    GPSpouse.TP1Calc.B[2] = (byte)0;
                }
            }
        }
    }
}
