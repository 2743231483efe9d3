/*
 * Builds the T5013 slip fields of the TP1 e-file and supplies static helpers that reshape phone
 * numbers, line codes and identification numbers into fixed formats. It also defines a plain
 * holder for a partner's name, SIN and percentage. BuildT5013 reads entries of the client's
 * TP1EFILE.S array, strips spaces and hyphens from each, and adds them to the return element under
 * fixed field codes. The formatting helpers share no state, and the line-code and identification
 * helpers return an empty string when the input is not usable.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    /// <summary>
    /// Generates a file for E-filing for TP1.
    /// </summary>
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        private static readonly string[] SlipLetter = new[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" };
        #region StaticHelper Methods

        private static void BuildT5013(T12012Client t1Client, XElement @return)
        {
            var T5013 = "T5013";
            var tP1EFILE = t1Client.TP1EFILE;
            // The S indexes do not follow the field-code order: for example, L232 reads S[29]
            // while L242 reads S[26]. Keep each pairing when editing.
            @return.AddFedSlipStringValue(T5013, "TP1362", tP1EFILE.S[8].StripSpacesAndHyphens(), true);
            @return.AddFedSlipStringValue(T5013, "L222", tP1EFILE.S[10].StripSpacesAndHyphens(), true);
            @return.AddFedSlipStringValue(T5013, "L232", tP1EFILE.S[29].StripSpacesAndHyphens(), true);
            @return.AddFedSlipStringValue(T5013, "L242", tP1EFILE.S[26].StripSpacesAndHyphens(), true);
            @return.AddFedSlipStringValue(T5013, "L252", tP1EFILE.S[12].StripSpacesAndHyphens(), true);
            @return.AddFedSlipStringValue(T5013, "L262", tP1EFILE.S[14].StripSpacesAndHyphens(), true);
            @return.AddFedSlipStringValue(T5013, "L292", tP1EFILE.S[16].StripSpacesAndHyphens(), true);
        }

        private static string StripPhoneNumberFormatting(string phoneNumber, int numDigits = 10)
        {
            // Keeps digits only, then cuts to numDigits. For example, "(514) 555-1234 x12" becomes
            // "514555123412" and then "5145551234".
            string result = Regex.Replace(phoneNumber, @"[^\d]", "");

            if (result.Length > numDigits)
            {
                result = result.Substring(0, numDigits);
            }
            return result;
        }

        private static string FormatLineCode(decimal codeValue)
        {
            // Drops the fraction before padding single digits to two, so 7.9 gives "07" and 12.3
            // gives "12". A value of 0.5 is positive, so it gives "00". Zero or negative values
            // give "".
            string sRes = Math.Truncate(codeValue).ToString("F0");

            if (codeValue > 0.0M)
            {
                if (codeValue < 10)
                    sRes = "0" + sRes;
            }
            else
            {
                sRes = "";
            }
            return sRes;
        }

        private static string FormatIdentificationNumber(string identificationNumber)
        {
            // Needs at least 14 characters and ignores any beyond them: "12345678900001" becomes
            // "1234567890TQ0001". Shorter or empty input yields "".
            return !string.IsNullOrEmpty(identificationNumber) && identificationNumber.Length >= 14 ? String.Format("{0}TQ{1}", identificationNumber.Substring(0, 10), identificationNumber.Substring(10, 4)) : "";
        }

        private static string FormatPartnershipIdentificationNumber(string identificationNumber)
        {
            // Same split as the TQ form but inserts "SP", so "12345678900001" becomes
            // "1234567890SP0001".
            return !string.IsNullOrEmpty(identificationNumber) && identificationNumber.Length >= 14 ? String.Format("{0}SP{1}", identificationNumber.Substring(0, 10), identificationNumber.Substring(10, 4)) : "";
        }

        #endregion
    }

    /// <summary>
    /// Plain settable data for one partner; Percentage is held as text, not a number.
    /// </summary>
    public class TSFDPartnerInformation : ProFileTL.EFILE.ISFDPartnerInformation
    {
        /// <summary>
        /// Gets or sets the first name of the partner.
        /// </summary>
        /// <value>The first name of the partner.</value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name of the partner.
        /// </summary>
        /// <value>The last name of the partner.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the partner SIN.
        /// </summary>
        /// <value>The partner SIN.</value>
        public string SIN { get; set; }

        /// <summary>
        /// Gets or sets the partner percentage.
        /// </summary>
        /// <value>The partner percentage.</value>
        public string Percentage { get; set; }
    }
}
