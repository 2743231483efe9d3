/*
 * Builds the fixed-width barcode payloads for a return, checks a return for EFILE exclusion
 * conditions, and supplies sales-tax tables and rate lookups, exchange-rate lookup, dependant
 * counting, T5013 amount splitting and several credit worksheets. The barcode builders read an
 * IT1ReturnRecord field by field and pass text through PadString to reach fixed widths. Each
 * barcode record is prefixed with its own four-digit length. The GST and PST tables are indexed by
 * the numeric value of T1Province, so their row order must follow that enumeration. The credit
 * calculators write their results straight into the client's form groups rather than returning
 * them.
 */
using System;
using System.Collections;
using System.Linq;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Foreign;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.EFILE;
using ProFileTL.Group;
using ProFileTL.Field;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    using Intuit.Tax.Canada.T12011.EFile;


    public partial class T12011Client : T1Client,
                                            IGPClient,
                                            IGPClientTaxConstants,
                                            IGPClient4,
                                            IGPClient2,
                                            IClientT1013Batch,
                                            IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Scans every copy of four form types and returns true at the first copy where the
        /// client-side R[7] is positive while the form's own checked line and the client-side R[15]
        /// are both zero. Each form type checks a different line: 12, 43, 17 and 95. A return with
        /// no copies of any of these forms gives false.
        /// </summary>
        public static bool T1139AdditionalBusinessIncomeInvalid(T12011Client t1Return)
        {
            for (var i = 0; i < t1Return.T2125.CopyCount; i++)
            {
                if (t1Return.T2125Client[i].R[7] > 0 && t1Return.T2125[i].R[12] == 0 && t1Return.T2125Client[i].R[15] == 0)
                {
                    return true;
                }
            }

            for (var i = 0; i < t1Return.T2042.CopyCount; i++)
            {
                if (t1Return.T2042Client[i].R[7] > 0 && t1Return.T2042[i].R[43] == 0 && t1Return.T2042Client[i].R[15] == 0)
                {
                    return true;
                }
            }

            for (var i = 0; i < t1Return.T2121.CopyCount; i++)
            {
                if (t1Return.T2121Client[i].R[7] > 0 && t1Return.T2121[i].R[17] == 0 && t1Return.T2121Client[i].R[15] == 0)
                {
                    return true;
                }
            }

            for (var i = 0; i < t1Return.T1164.CopyCount; i++)
            {
                if (t1Return.T1164Client[i].R[7] > 0 && t1Return.T1164[i].R[95] == 0 && t1Return.T1164Client[i].R[15] == 0)
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Concatenates the main barcode record in a fixed field order. Text fields are trimmed and
        /// then padded or cut to width, and dollar amounts are rounded to whole numbers and
        /// zero-padded to nine digits. Optional blocks keep their width with zero fill, so a reader
        /// can rely on field positions until the free-form section.
        /// </summary>
        private static string FormatEDIForBarcode(T12011Client client, IT1ReturnRecord returnRecord)
        {
            string barcode = "";
            barcode += "01";
            barcode += TaxConstants.GetValue<int>("TaxYear").ToString();
            barcode += PadString(returnRecord.DiscounterNumber, 8, '0');
            barcode += PadString(returnRecord.SIN, 9, '0');
            barcode += returnRecord.BirthDate.ToStringFormat("yyyyMMdd");
            barcode += returnRecord.ProvOfResidenceAsString;
            barcode += returnRecord.TaxingProvinceAsString;
            barcode += returnRecord.MaritalStatusAsChar.ToString();
            barcode += PadString(returnRecord.SpousesSIN, 9, '0');
            barcode += PadString(returnRecord.SpousesName, 4);
            barcode += PadString(returnRecord.FirstNameAndInitial, 30);
            barcode += PadString(returnRecord.LastName, 30);
            barcode += PadString(returnRecord.AddressCareOf, TPF1YStringLengthMax);
            barcode += PadString(returnRecord.PresentAddress, 60);
            barcode += PadString(returnRecord.City, 50);
            barcode += returnRecord.ProvinceAsString;
            barcode += PadString(returnRecord.PostalCode, 6);

            // The area code is used only when it is exactly three characters; any other length,
            // including empty, becomes "000" so the field stays three wide. The phone number below
            // follows the same rule with seven characters.
            int areaCodeLength = !string.IsNullOrEmpty(returnRecord.AreaCode) ? returnRecord.AreaCode.Length : 0;
            barcode += areaCodeLength != 3 ? "000" : returnRecord.AreaCode;

            var phoneLength = !string.IsNullOrEmpty(returnRecord.PhoneNumber) ? returnRecord.PhoneNumber.Length : 0;
            barcode += phoneLength != 7 ? "0000000" : returnRecord.PhoneNumber;

            barcode += returnRecord.LanguageAsChar.ToString();
            barcode += returnRecord.ApplyingForGSTCreditAsChar.ToString();
            // Math.Round on a decimal uses banker's rounding by default, so 1234.5 becomes 1234
            // while 1235.5 becomes 1236, before zero-padding to nine digits.
            long netIncome = (long)System.Math.Round(returnRecord.SpousesNetIncome);
            barcode += netIncome.ToString().PadLeft(9, '0');
            long ccbenefit = (long)System.Math.Round(returnRecord.UniversalChildCareBenefit);
            barcode += ccbenefit.ToString().PadLeft(9, '0');
            long ccbenefitrepayment = (long)System.Math.Round(returnRecord.UniversalChildCareBenefitRepayment);
            barcode += ccbenefitrepayment.ToString().PadLeft(9, '0');
            // Both branches write nine characters: nine zeros, or "1" followed by an
            // eight-character yyyyMMdd date.
            if (returnRecord.DeceasedDate == 0)
            {
                barcode += "000000000";
            }
            else
            {
                barcode += "1";
                barcode += ((TDateTime)client.T1[6]).ToStringFormat("yyyyMMdd");
            }
            // The else branch writes "1" plus two nine-digit amounts, which is 19 characters, so
            // the zero fill keeps the same width.
            if (returnRecord.PreBankrupt == 0)
            {
                barcode += "0000000000000000000"; // There will be 19 zeros
            }
            else
            {
                barcode += "1";
                long preBankruptNetIncome = (long)System.Math.Round(returnRecord.PostBankruptNetIncome);
                barcode += preBankruptNetIncome.ToString().PadLeft(9, '0');
                long postBankruptAdjustedNetIncome = (long)System.Math.Round(returnRecord.PostBankruptAdjustedNetIncome);
                barcode += postBankruptAdjustedNetIncome.ToString().PadLeft(9, '0');
            }

            barcode += returnRecord.NumberOfSFDs.ToString().PadLeft(2, '0');
            barcode += GetVendorCertificationCode(client, returnRecord);
            barcode += returnRecord.SoftwareReleaseDate.ToStringFormat("yyyyMMdd");
            barcode += returnRecord.FilingDeadlineSelfEmplSpouseAsChar.ToString();
            barcode += returnRecord.ElectionsCanadaCanadianCitizenIdentifierAsChar.ToString();
            barcode += string.IsNullOrEmpty(returnRecord.NationalElectorRegistryAsString)
                ? "00"
                : returnRecord.NationalElectorRegistryAsString.PadLeft(2, '0');
            // A FirstNationsClient value of 3 is written as "0"; any other value is written as its
            // own digits.
            barcode += 3 == returnRecord.FirstNationsClient ? "0" : returnRecord.FirstNationsClient.ToString();
            barcode += returnRecord.FirstNationsID.ToString().PadLeft(5, '0');
            int numOfProvs = !string.IsNullOrEmpty(returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString)
                ? returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString.Length
                : 0;
            // When the text is empty, two spaces hold the field's place; otherwise the text is
            // appended as it is, with no padding or truncation.
            barcode += numOfProvs == 0 ? "  " : returnRecord.ProvOfResidenceIfDifferentFromMailingAddressAsString;

            // Each free-form item is written as line number, value and a "-" terminator, and the
            // list ends with "EOD". When FreeFormColl is null, nothing is written, not even "EOD".
            if (returnRecord.FreeFormColl != null)
            {
                // Free Forms
                foreach (IFreeFormCollectionItem ffInfo in returnRecord.FreeFormColl)
                {
                    barcode += ffInfo.linenum;
                    barcode += ffInfo.Value;
                    barcode += "-";
                }
                barcode += "EOD";
            }

            // The length prefix counts its own four digits, so a 300-character body becomes "0304"
            // + body. D4 pads to at least four digits.
            int counter = barcode.Length + 4;
            barcode = counter.ToString("D4") + barcode;
            return barcode;
        }

        /// <summary>
        /// Builds one record per statement (SFD) entry and joins them into one string. Each record
        /// carries its own four-digit length prefix and always ends with "EOD". Consecutive records
        /// are separated by the \x7 character, never at the start or end. An empty string comes
        /// back when the count test fails or every entry is skipped.
        /// </summary>
        private static string FormatEDIForSFDBarcode(T12011Client client, IT1ReturnRecord returnRecord)
        {
            string barcode = "";

            // Entries with business type 6 are counted here so that they are left out of the
            // threshold test below.
            int sfdLess3NumberOfSFDs = 0;
            foreach (ISFDRecord sfdRecord in returnRecord.SFDRecordArray)
            {
                if (6 == sfdRecord.BusinessType)
                {
                    sfdLess3NumberOfSFDs++;
                }
            }

            // Output is produced only when fewer than three entries are of a type other than 6.
            // For example, 4 entries with 2 of type 6 gives 2 and are written, while 4 entries
            // with 1 of type 6 gives 3 and returns "".
            if (returnRecord.NumberOfSFDs - sfdLess3NumberOfSFDs < 3)
            {
                for (int i = 0; i < returnRecord.NumberOfSFDs; i++)
                {
                    ISFDRecord sfdRecord = returnRecord.SFDRecordArray[i];

                    if (!sfdRecord.IsT1164 && !sfdRecord.IsT1274) //No need to create SFD again for forms - T1164 & T1274
                    {
                        string sfddata = "";

                        sfddata += "03";
                        // The sequence number comes from the array position, so skipped T1164 or
                        // T1274 entries leave gaps. For example, the entries written could be
                        // numbered 01 and 03.
                        sfddata += (i + 1).ToString().PadLeft(2, '0');
                        sfddata += sfdRecord.BusinessTypeAsChar.ToString();
                        sfddata += "  ";
                        sfddata += sfdRecord.AccountingMethodAsChar.ToString();
                        // For business type 8 the numeric SIC is zero-padded on the left; for
                        // every other type the SIC text is space-padded on the right.
                        if (sfdRecord.BusinessType != 8)
                        {
                            sfddata += PadString(sfdRecord.SICasString, 6);
                        }
                        else
                        {
                            sfddata += sfdRecord.SIC.ToString().PadLeft(6, '0');
                        }
                        sfddata += PadString(sfdRecord.SIN, 9, '0');
                        sfddata += PadString(sfdRecord.BusinessName, 30);
                        sfddata += PadString(sfdRecord.StreetAddress, 30);
                        sfddata += PadString(sfdRecord.PostalCode, 6);

                        if (sfdRecord.BusinessTypeAsChar == '7' || sfdRecord.BusinessTypeAsChar == '8') // Rental or Other
                        {
                            sfddata += "0000000000000000"; // There will be 16 zeros
                        }
                        else
                        {
                            sfddata += sfdRecord.FiscalPeriodStart.ToStringFormat("yyyyMMdd");
                            sfddata += sfdRecord.FiscalPeriodEnd.ToStringFormat("yyyyMMdd");
                        }
                        sfddata += sfdRecord.PartnershipIDNumber.PadLeft(9, '0');

                        // The percentage is multiplied by 100 and rounded to a whole number, so
                        // 12.5 becomes 1250, written as four digits with leading zeros.
                        decimal shareOfBusiness = System.Math.Round(sfdRecord.PercentShareOfBusiness * 100);
                        sfddata += shareOfBusiness.ToString().PadLeft(4, '0');

                        // A present tax shelter number is filled with '0' to eight characters. An
                        // absent one becomes eight spaces.
                        char padWith = string.IsNullOrEmpty(sfdRecord.TaxShelterNumber) ? ' ' : '0';
                        sfddata += PadString(sfdRecord.TaxShelterNumber, 8, padWith);

                        sfddata += sfdRecord.FinalYearOfBusiness.ToString();
                        sfddata += PadString(sfdRecord.GSTNumberOrBusinessNumber, 15);

                        // At least three partner blocks are always written, so records keep a
                        // minimum width even when fewer partners have a share. More blocks are
                        // written when more partners hold a positive percentage.
                        int numberOfPartners = System.Math.Max(GetNumberOfPartners(sfdRecord), 3);
                        for (int j = 0; j  < numberOfPartners; j ++)
                        {
                            sfddata += PadString(sfdRecord.GetPartnerFirstName(j ), 30);
                            sfddata += PadString(sfdRecord.GetPartnerLastName(j ), 30);
                            sfddata += PadString(sfdRecord.GetPartnerSIN(j ), 8, '0');
                            var partnerPercentage = sfdRecord.GetPartnerPercentage(j).ToString();
                            // A percentage whose text is longer than six characters is replaced by
                            // six zeros, so the field width never grows.
                            sfddata += partnerPercentage.Length > 6 ? "000000" : partnerPercentage.PadLeft(6, '0');
                        }

                        if (sfdRecord.FreeFormColl != null)
                        {
                            foreach (IFreeFormCollectionItem ffInfo in sfdRecord.FreeFormColl)
                            {
                                sfddata += ffInfo.linenum;
                                sfddata += ffInfo.Value;
                                sfddata += "-";
                            }

                        }
                        sfddata += "EOD";

                        int counter = sfddata.Length + 4;
                        // The separator goes in only after the first record has been written,
                        // which is why the check is on the accumulated barcode string.
                        if (!string.IsNullOrEmpty(barcode))
                        {
                            barcode += "\x7";
                        }
                        barcode += counter.ToString("D4") + sfddata;
                    }
                }
            }

            return barcode;
        }

        /// <summary>
        /// Counts partner slots, up to TSFDRecord.TsfdPartnerNumber, whose percentage is above
        /// zero. The slots do not need to be contiguous; for example, shares in slots 0 and 3 give
        /// a count of 2.
        /// </summary>
        private static int GetNumberOfPartners(ISFDRecord sfdRecord)
        {
            int numberOfPartners = 0;
            for (int i = 0; i < TSFDRecord.TsfdPartnerNumber; i ++)
            {
                if (sfdRecord.GetPartnerPercentage(i ) > 0)
                {
                    numberOfPartners ++;
                }
            }

            return numberOfPartners;
        }

        private static string PadString(string input, int length)
        {
            return PadString(input, length, ' ');
        }

        /// <summary>
        /// Trims the input, then pads on the right with padChar or truncates to exactly length
        /// characters. For example, (" AB ", 4, '0') gives "AB00" and ("ABCDEF", 4) gives "ABCD".
        /// Null or empty input yields length copies of padChar.
        /// </summary>
        private static string PadString(string input, int length, char padChar)
        {
            string output = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                output = input.Trim();
            }

            if (length > output.Length)
            {
                return output.PadRight(length, padChar);
            }

            if (length < output.Length)
            {
                return output.Substring(0, length);
            }

            return output;
        }

        /// <summary>
        /// Forms "0" + a two-digit developer code + an extension, with "F" when the record has no
        /// extension. A developer code of 80 with no extension gives "080F".
        /// </summary>
        private static string GetVendorCertificationCode(IGPClient client, IT1ReturnRecord returnRecord)
        {
            string vendorCertificationCode = string.Empty;

            short productDeveloperCode = GetProductDeveloperCode(client, returnRecord);
            var developerCodeExtension = string.IsNullOrEmpty(returnRecord.SoftwareCodeExtension) ? "F" : returnRecord.SoftwareCodeExtension;

            vendorCertificationCode = "0" + productDeveloperCode.ToString().PadLeft(2, '0') + developerCodeExtension;

            return vendorCertificationCode;
        }

        /// <summary>
        /// A nonzero DeveloperCode on the record takes precedence; zero falls back to 80.
        /// </summary>
        private static short GetProductDeveloperCode(IGPClient client, IT1ReturnRecord returnRecord)
        {
            if (returnRecord.DeveloperCode != 0)
            {
                return returnRecord.DeveloperCode;
            }

            short developerCode = 80;
            return developerCode;
        }

        // Days after the end of the tax year before the EFILE service opens for the year's returns (February 20).
        public const int DaysOfEFILE = 51;

        // The province abbreviation by province number (T1 B[6]), as the mailing-province text (T1 S[32]) holds it.
        private static readonly string[] ByteProvToString = EFileUtils.T1Post2001ProvinceAbbreviations;

        /// <summary>
        /// Every check runs and can only set the flag, never clear it, so the result is true if any
        /// one condition holds. These conditions are a listed exclusion box that is set (except the
        /// four exempted numbers), blank T1Info S[1], zero T1Info[3], a malformed marital text, a
        /// zero province number, a bad postal code, or a mailing-province mismatch.
        /// </summary>
        private static bool FindExclusions(T12011Client t1Return)
        {
            // An EFILEExclusion value t maps to box index t - 1010 in T1EFILE.B. For example, 1015
            // reads B[5].
            bool hasExclusion = EFILEExclusion.Any(t => t1Return.T1EFILE.B[t - 1010] > 0 && t != 1025 && t != 1033 && t != 1020 && t != 1022);
            if (t1Return.T1Info.S[1].IsTrimmedNullOrEmpty())
            {
                hasExclusion = true;
            }

            if (t1Return.T1Info[3] == 0)
            {
                hasExclusion = true;
            }

            string strMaritalStatus = t1Return.T1.S[6];
            // An empty marital-status text passes; a non-empty one must be exactly two characters.
            if (!string.IsNullOrEmpty(strMaritalStatus) && (strMaritalStatus.Length != 2))
            {
                hasExclusion = true;
            }

            if (t1Return.T1.B[6] == 0)
            {
                hasExclusion = true;
            }

            // Spaces are stripped before the checks, so "A1A 1A1" is tested as the six characters
            // "A1A1A1".
            string merPostalCode = t1Return.T1Info.S[10].StripSpaces();

            if (merPostalCode.Length != 6 || !(Validate.ValidPostalCode(merPostalCode)))
            {
                hasExclusion = true;
            }

            // Runs only when S[32] has non-blank text, and then compares it exactly, without
            // trimming or case folding, against the abbreviation at index B[6].
            if (t1Return.T1.S[32].IsTrimmedNullOrEmpty() == false && ByteProvToString[t1Return.T1.B[6]] != t1Return.T1.S[32])
            {
                hasExclusion = true;
            }

            return hasExclusion;
        }


        /// <summary>
        /// Rebuilds a TForeignExchangeCollection from TaxConstantsBase.ForeignExchangeArray on
        /// every call, then finds the currency by name. Find sets xCtr to the matching position. A
        /// null or empty currency, or one that is not found, yields 0.
        /// </summary>
        public static decimal GetExchangeRate(string aCurrency)
        {
            var xCtr = -1;
            decimal GetExchangeRateRet;
            var tempCurrency = new TForeignExchangeCollection();
            for (xCtr = 0; xCtr <= TaxConstantsBase.ForeignExchangeArray.GetUpperBound(0); xCtr++)
            {
                tempCurrency.Add(TaxConstantsBase.ForeignExchangeArray[xCtr]);
            }

            if (!string.IsNullOrEmpty(aCurrency) && tempCurrency.Find(aCurrency, ref xCtr))
                GetExchangeRateRet = (decimal)tempCurrency[xCtr].ExchangeRate;
            else
                GetExchangeRateRet = 0m;
            return GetExchangeRateRet;
        }


        /// <summary>
        /// Returns the index in CombinedSalesTaxChangedInYear of the last entry for the province,
        /// or -1 when none matches. With the single Quebec entry, T1Province.QC gives 0.
        /// </summary>
        public static int DidPSTChangeintheCurentYear(T1Province province)
        {
            int xCtr;
            int DidPSTChangeintheCurentYearRet = -1;
            for (xCtr = 0; xCtr <= CombinedSalesTaxChangedInYear.GetUpperBound(0); xCtr++)
            {

                if (province == CombinedSalesTaxChangedInYear[xCtr].Province)
                {
                    DidPSTChangeintheCurentYearRet = xCtr;
                }
            }

            return DidPSTChangeintheCurentYearRet;
        }

        /// <summary>
        /// Returns 1 when the flag is set and the period starts before DateConst.Jul01of2006, or
        /// when the end date falls strictly after DateConst.Jun30of2006 and strictly before
        /// DateConst.Jan01of2007. Otherwise it returns 0.
        /// </summary>
        public static int Auto2006LeaseRatePeriod(TDateTime startDate, TDateTime endDate, bool fiscalPeriodStartedBeforeJuly2006)
        {
            int Auto2006LeaseRatePeriodRet;
            if ((fiscalPeriodStartedBeforeJuly2006 && startDate < DateConst.Jul01of2006) || (endDate > DateConst.Jun30of2006 && endDate < DateConst.Jan01of2007))
                Auto2006LeaseRatePeriodRet = 1;
            else
                Auto2006LeaseRatePeriodRet = 0;
            return Auto2006LeaseRatePeriodRet;
        }
        /// <summary>
        /// Passing false means only the end-date test can give 1.
        /// </summary>
        public static int Auto2006LeaseRatePeriod(TDateTime startDate, TDateTime endDate)
        {
            return Auto2006LeaseRatePeriod(startDate, endDate, false);
        }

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
        /// Same layout as GSTSalesTax: one row per province number, and a zero date means the rate
        /// never switches. The BC and ON rows drop to 0 on their change date. The QC row moves from
        /// 7.5 to 8.5.
        /// </summary>
        public static readonly TSalesTax[] PSTSalesTax =
        {
            new TSalesTax(T1Province.National, 0, 0m, 0m), new TSalesTax(T1Province.BC, new TDateTime(2010, 7, 1), 7m, 0m),
            new TSalesTax(T1Province.AB, 0, 0m, 0m), new TSalesTax(T1Province.SK, 0, 5m, 5m), new TSalesTax(T1Province.MB, 0, 7m, 7m),
            new TSalesTax(T1Province.ON, new TDateTime(2010, 7, 1), 8m, 0m), new TSalesTax(T1Province.QC, DateConst.Jan01of2011, 7.5m, 8.5m),
            new TSalesTax(T1Province.NB, 0, 0m, 0m), new TSalesTax(T1Province.NS, 0, 0m, 0m), new TSalesTax(T1Province.PE, 0, 10m, 10m),
            new TSalesTax(T1Province.NL, 0, 0m, 0m), new TSalesTax(T1Province.YT, 0, 0m, 0m), new TSalesTax(T1Province.NT, 0, 0m, 0m),
            new TSalesTax(T1Province.NR, 0, 0m, 0m), new TSalesTax(T1Province.DR, 0, 0m, 0m), new TSalesTax(T1Province.N2, 0, 0m, 0m),
            new TSalesTax(T1Province.N3, 0, 0m, 0m), new TSalesTax(T1Province.NU, 0, 0m, 0m)
        };

        // The provinces whose combined sales tax rate changed during the tax year: Quebec's QST rose on January 1.
        public static readonly Record_2[] CombinedSalesTaxChangedInYear =
        {
            new Record_2(T1Province.QC, DateConst.Jan01of2011, 12.875m, 13.925m)
        };

        /// <summary>True for a province that levies the harmonized sales tax (its GST-table rate is above the GST).</summary>
        public static bool IsHSTProvince(T1Province province)
        {
            return GSTSalesTax[(int)province].NewRate > GSTSalesTax[(int)T1Province.National].NewRate;
        }

        public static decimal GetGSTRate(T1Province province, TDateTime dateAcquired)
        {
            decimal GetGSTRateRet;
            // A zero or negative date always takes the new rate, and so does any row whose change
            // date is 0. For example, ON gives 5 for a date before its change date and 13 on or
            // after it.
            if (dateAcquired > 0 && (decimal)dateAcquired < GSTSalesTax[(int)province].DateOfChange)
                GetGSTRateRet = GSTSalesTax[(int)province].OldRate;
            else
                GetGSTRateRet = GSTSalesTax[(int)province].NewRate;
            return GetGSTRateRet;
        }

        public static decimal GetPSTRate(T1Province province, TDateTime dateAcquired)
        {
            decimal GetPSTRateRet;
            // Uses the same rule on the PST table, so BC gives 7 before its change date and 0 on
            // or after it.
            if (dateAcquired > 0 && (decimal)dateAcquired < PSTSalesTax[(int)province].DateOfChange)
                GetPSTRateRet = PSTSalesTax[(int)province].OldRate;
            else
                GetPSTRateRet = PSTSalesTax[(int)province].NewRate;
            return GetPSTRateRet;
        }


        /// <summary>
        /// Most provinces add the two rates. The QB case compounds them by adding the
        /// MathUtil.CMulDiv(gst, pst, 100) term. The table values 12.875 = 5 + 7.5 + 5 × 7.5 / 100
        /// and 13.925 = 5 + 8.5 + 0.425 match that compounding.
        /// </summary>
        public static decimal GetCombinedTaxRate(T1Province province, decimal gst, decimal pst)
        {
            decimal GetCombinedTaxRateRet;
            switch (province)
            {
                case T1Province.QB:
                    GetCombinedTaxRateRet = gst + pst + MathUtil.CMulDiv(gst, pst, 100);
                    break;
                case T1Province.ON:
                    // For ON the two rates are simply added.
                    GetCombinedTaxRateRet = gst + pst;
                    break;
                default:
                    GetCombinedTaxRateRet = gst + pst;
                    break;
            }
            return GetCombinedTaxRateRet;
        }

        /// <summary>
        /// Fills the Code and Value fields of a TTP1Code struct value and returns it.
        /// </summary>
        public static TTP1Code TP1Code(int code, decimal value)
        {
            TTP1Code TP1CodeRet;
            TP1CodeRet.Code = code;
            TP1CodeRet.Value = value;
            return TP1CodeRet;
        }

        /// <summary>
        /// True when the dependant's relationship code in B[1] is one of the nine listed types:
        /// son, daughter, grandchild, brother, sister, nephew, niece, son-in-law or
        /// daughter-in-law.
        /// </summary>
        public static bool IsDependantChild(TSingleGroup aDependant)
        {
            return new ArrayList((TDependantType[])(new[]
            {
                TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild,
                TDependantType.dtBrother, TDependantType.dtSister, TDependantType.dtNephew, TDependantType.dtNiece,
                TDependantType.dtSonInLaw, TDependantType.dtDaughterInLaw
            })).Contains((TDependantType)aDependant.B[1]);
        }

        /// <summary>
        /// Counts child-type dependants that pass the date test below, and returns 0 for an empty
        /// table.
        /// </summary>
        public static int CountQCDependantsClaimedOnTP1AOrChildAssistance(TExpandingGroup aDependantTable)
        {
            int DependantCount = 0;
            {
                TSingleGroup xDependant;
                int xCtr = 0;
                for (; xCtr < aDependantTable.GroupCount; xCtr++)
                {
                    xDependant = aDependantTable[xCtr];
                    if (IsDependantChild(xDependant))
                    {
                        // A dependant counts when date field [1] lies from
                        // TaxConstants.Age18BirthDate inclusive up to
                        // TaxConstants.DecemberFirstThisTaxYear exclusive. A dependant also counts
                        // when [1] is before TaxConstants.Age18BirthDate, amount [25] is positive,
                        // and either [49] or [52] is positive.
                        if (((xDependant[1] < TaxConstants.DecemberFirstThisTaxYear) && (xDependant[1] >= TaxConstants.Age18BirthDate)
                            || ((xDependant[1] < TaxConstants.Age18BirthDate)
                                && (xDependant[25] > 0m) && (xDependant[49] > 0m || xDependant[52] > 0m))))

                            DependantCount += 1;
                    }
                }
            }

            return DependantCount;
        }

        /// <summary>
        /// The spouse share is rounded with MathUtil.CDollar. When the two percentages total
        /// exactly 100, the client gets Value minus the spouse share, so the two parts add back to
        /// Value with no rounding gap. For example, 1000 at 60/40 gives a spouse share of 400 and a
        /// client share of 600. With any other total, the client share is rounded separately.
        /// </summary>
        public static void GetT5013Values(decimal Value, decimal ClientPercent, decimal SpousePercent, ref decimal ClientValue, ref decimal SpouseValue)
        {
            if (SpousePercent > 0)
                SpouseValue = MathUtil.CDollar(Value * (SpousePercent / 100m));
            else
                SpouseValue = 0m;

            if (100 - ClientPercent - SpousePercent == 0)
            {
                ClientValue = Value - SpouseValue;
            }
            else
            {
                ClientValue = MathUtil.CDollar(Value * (ClientPercent / 100m));
            }
        }
        /// <summary>
        /// Applies the same split to each slip line listed in Values. It adds to ClientValue and
        /// SpouseValue instead of assigning them, so callers must start both at zero or they will
        /// carry an earlier total.
        /// </summary>
        public static void GetT5013Values(TSingleGroup T5013Slip, int[] Values, decimal ClientPercent, decimal SpousePercent, ref decimal ClientValue, ref decimal SpouseValue)
        {
            {
                decimal ValueToUse;
                int xCtr = Values.GetLowerBound(0);
                for (; xCtr <= Values.GetUpperBound(0); xCtr++)
                {
                    if (SpousePercent > 0)
                    {
                        ValueToUse = MathUtil.CDollar(T5013Slip[Values[xCtr]] * (SpousePercent / 100m));
                        SpouseValue += ValueToUse;
                    }
                    else
                        ValueToUse = 0m;

                    if (100 - ClientPercent - SpousePercent == 0)
                    {
                        ClientValue += T5013Slip[Values[xCtr]] - ValueToUse;
                    }
                    else
                    {
                        ClientValue += MathUtil.CDollar(T5013Slip[Values[xCtr]] * (ClientPercent / 100m));
                    }
                }
            }
        }

        #region "IGPClient implementations - these are called when creating a new Client class.  At this point nothing is calculated yet";
        /// <summary>
        /// These IGPClient members are empty and perform no work when called.
        /// </summary>
        public void initialization()
        {
        }
        public void finalization()
        {
        }
        public static void LogProcedure(string methodName)
        {
        }
        #endregion
        public static void CalcNorthernONEnergyCredit(T12011Client T1Client, bool marriedCommonLaw)
        {

            var isOntarioPublicService = T1Client.ONBEN.B[2] == 1;

            // Eligibility needs age 18 or more on July 1 of the following tax year, or
            // married/common-law status, or the ONBEN B[2] flag. On top of that, ONEnergyCredit
            // B[1] must be 1, the four listed amounts must total more than zero, and T1Info[4]
            // must be zero.
            bool eligible =
                      (MathUtil.FindAge(new TDateTime(TaxYearConstants.NextYearTaxConstants.TaxYear, 7, 1), T1Client.T1Info[3], 0) >= 18
                      || marriedCommonLaw || isOntarioPublicService)
                   && T1Client.ONEnergyCredit.B[1] == 1
                   && (T1Client.ON479[6] + T1Client.ON479[8] + T1Client.ONBEN[3] + T1Client.ONBEN[4]) > 0
                   && T1Client.T1Info[4] == 0;

            if (!eligible)
            {
                T1Client.ONNorthernEnergyCredit[0] = 0;
            }
            else if (marriedCommonLaw || isOntarioPublicService)
            {
                T1Client.ONNorthernEnergyCredit[0] = TaxConstants.ONNorthernEnergyCreditMarriedDep;
            }
            else
            {
                T1Client.ONNorthernEnergyCredit[0] = TaxConstants.ONNorthernEnergyCreditSingle;
            }

            if (eligible)
            {
                T1Client.ONNorthernEnergyCredit[1] = T1Client.GST[17];
            }
            else
            {
                T1Client.ONNorthernEnergyCredit[1] = 0;
            }

            if (marriedCommonLaw || isOntarioPublicService)
            {
                T1Client.ONNorthernEnergyCredit[2] = TaxConstants.ONNorthernEnergyDeductionMarriedDep;
            }
            else
            {
                T1Client.ONNorthernEnergyCredit[2] = TaxConstants.ONNorthernEnergyDeductionSingle;
            }

            T1Client.ONNorthernEnergyCredit[3] = MathUtil.CFindPos(T1Client.ONNorthernEnergyCredit[1] - T1Client.ONNorthernEnergyCredit[2]);
            T1Client.ONNorthernEnergyCredit[4] = T1Client.ONNorthernEnergyCredit[3] * 0.01M;
            T1Client.ONNorthernEnergyCredit[5] = MathUtil.CFindPos(T1Client.ONNorthernEnergyCredit[0] - T1Client.ONNorthernEnergyCredit[4]);
        }

        /// <summary>
        /// When both flags are set, fills GST rows 102–111 with the Nova Scotia worksheet. The
        /// dependant amount is the count times the per-dependant base, and row 106 is the NCSum of
        /// rows 102–105. Income from row 17 above TaxConstants.GSTNSBaseAmount is multiplied by the
        /// reduction rate and rounded to dollars. Row 111 is row 106 less that reduction, floored
        /// at zero.
        /// </summary>
        public static void CalcNSALTC(T12011Client T1Client, bool IsNS, bool PartlyEligible, int DependantCount)
        {
            if (IsNS && PartlyEligible)
            {
                T1Client.GST.R[102] = TaxConstants.GSTNSCreditbase;
                T1Client.GST.R[103] = DependantCount;
                T1Client.GST.R[104] = TaxConstants.GSTNSDependantCreditBase;
                T1Client.GST.R[105] = T1Client.GST.R[103] * T1Client.GST.R[104];
                T1Client.GST.R[106] = T1Client.GST.NCSum(102, 105);
                T1Client.GST.R[107] = T1Client.GST.R[17];
                T1Client.GST.R[108] = TaxConstants.GSTNSBaseAmount;
                T1Client.GST.R[109] = MathUtil.CFindPos(T1Client.GST.R[107] - T1Client.GST.R[108]);
                T1Client.GST.R[110] = MathUtil.CDollar(T1Client.GST.R[109] * TaxConstants.GSTNSReductionRate);
                T1Client.GST.R[111] = MathUtil.CFindPos(T1Client.GST.R[106] - T1Client.GST.R[110]);
            }
            else
            {
                // Clearing the rows when the credit does not apply keeps values from an earlier
                // calculation from remaining on the form.
                T1Client.GST.ClearReals(new int[] { 102, 103, 104, 105, 106, 107, 108, 109, 110, 111 });
            }


        }
        /// <summary>
        /// Shifts the month by six, so 1–6 become 7–12 and 7–12 become 1–6. At or above the cutoff
        /// age, it charges benefit1 and alberta1 for the shifted months and alberta2 for the
        /// remaining 12 minus shifted months. Below the cutoff age, it charges a full year of
        /// benefit1 plus alberta1.
        /// </summary>
        public static decimal CalcChildTaxBenefit_CalcBenefit(decimal cutoffAge, decimal age, decimal benefit1, decimal alberta1, decimal alberta2, UInt16 month)
        {
            if (month < 7)
            {
                month += 6;
            }
            else
            {
                month -= 6;
            }

            decimal temp;

            if (age >= cutoffAge)
            {
                // For example, with benefit1 100, alberta1 20, alberta2 30 and month 3 shifted to
                // 9, the total is 900 + 180 + 30 × 3 = 1170.
                temp = benefit1 * month + alberta1 * month + alberta2 * Math.Abs(month - 12);
            }
            else
            {
                temp = (benefit1 + alberta1) * 12; //do this separately
            }

            // Adding 0.5 and truncating rounds positive halves up, so 10.5 becomes 11, unlike the
            // banker's rounding of Math.Round.
            return Decimal.Truncate(temp + 0.5M);

        }
    }

}
