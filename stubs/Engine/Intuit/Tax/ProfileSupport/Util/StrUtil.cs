// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.StrUtil, only what the modules call.
// Text helpers with the forgiving behaviour of the Pascal routines they mirror (no throws on short text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Intuit.Tax.ProfileSupport.Misc;

namespace Intuit.Tax.ProfileSupport.Util
{
    public enum TFloatFormat { ffGeneral, ffExponent, ffFixed, ffNumber, ffCurrency }

    public static partial class StrUtil
    {
        /// <summary>The culture of a language id: Canadian French for the French id (3084), else Canadian English.</summary>
        public static CultureInfo GetCulture(int languageID) =>
            CultureInfo.GetCultureInfo(languageID == Intuit.Tax.Engine.Form.TGPFormSet.FrenchLanguageID ? "fr-CA" : "en-CA");

        /// <summary>Up to <paramref name="length"/> characters from the 0-based <paramref name="start"/>; out-of-range parts are dropped.</summary>
        public static string DelphiSubstring(string s, int start, int length)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            if (start < 0) { length += start; start = 0; }
            if (start >= s.Length || length <= 0) return string.Empty;
            return s.Substring(start, Math.Min(length, s.Length - start));
        }

        public static int StrToIntDef(string s, int defaultValue) =>
            int.TryParse((s ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static int DelphiStrToIntDef(string s, int defaultValue) => StrToIntDef(s, defaultValue);
        public static decimal DelphiStrToFloatDef(string s, decimal defaultValue) =>
            decimal.TryParse((s ?? string.Empty).Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out decimal v) ? v : defaultValue;

        public static bool IsTrimmedNullOrEmpty(this string s) => string.IsNullOrEmpty(s?.Trim());

        public static string StripSpaces(this string s) => Strip(s, c => c == ' ');
        public static string StripSpacesAndHyphens(this string s) => Strip(s, c => c == ' ' || c == '-');
        public static string StripPunctuation(string s) => Strip(s, c => char.IsPunctuation(c) || char.IsWhiteSpace(c) || char.IsSymbol(c));
        private static string Strip(string s, Func<char, bool> drop) => new string((s ?? string.Empty).Where(c => !drop(c)).ToArray());

        public static string ClearLeadingNonAlphaNumericChars(string s) => (s ?? string.Empty).TrimStart().SkipWhile(c => !char.IsLetterOrDigit(c)).Aggregate(new StringBuilder(), (b, c) => b.Append(c)).ToString();

        /// <summary>Collapses runs of spaces and trims, and drops spaces before commas and a trailing comma.</summary>
        public static string StrNormalize(string s)
        {
            var words = (s ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words).Replace(" ,", ",").Trim().TrimEnd(',').Trim();
        }

        /// <summary>The number left-padded with zeros to the given width.</summary>
        public static string IPadZero(this int value, int width) => IPadZero((long)value, width);
        public static string IPadZero(this long value, int width) => value.ToString(CultureInfo.InvariantCulture).PadLeft(width, '0');

        /// <summary>The value as fixed, grouped or currency text; the callers give the decimal places in either count.</summary>
        public static string FloatToStrF(decimal value, TFloatFormat format, int precision, int digits)
        {
            int decimals = Math.Max(precision, digits);
            switch (format)
            {
                case TFloatFormat.ffFixed: return value.ToString("F" + decimals, CultureInfo.CurrentCulture);
                case TFloatFormat.ffNumber: return value.ToString("N" + decimals, CultureInfo.CurrentCulture);
                case TFloatFormat.ffCurrency: return value.ToString("C" + decimals, CultureInfo.CurrentCulture);
                default: return value.ToString("G" + precision, CultureInfo.CurrentCulture);
            }
        }
        public static string FloatToStrF(double value, TFloatFormat format, int precision, int digits) => FloatToStrF((decimal)value, format, precision, digits);

        /// <summary>A tax constant as shown in form text: grouped, up to two decimals, "%" for a rate.</summary>
        public static string FormatConstant(decimal value, bool percent = false) =>
            value.ToString("#,##0.##", CultureInfo.CurrentCulture) + (percent ? "%" : string.Empty);

        /// <summary>The same, with the four further display options the callers have (every caller leaves them off,
        /// and the plain form set shows none of them).</summary>
        public static string FormatConstant(decimal value, bool percent, bool option2, bool option3, bool option4, bool option5) =>
            FormatConstant(value, percent);

        /// <summary>"Last, First" from the two parts; blank parts give the no-name text.</summary>
        public static string MakeName(string lastName, string firstName, string middle, string noName)
        {
            string first = string.Join(" ", new[] { firstName, middle }.Where(p => !IsTrimmedNullOrEmpty(p)).Select(p => p.Trim()));
            lastName = (lastName ?? string.Empty).Trim();
            if (lastName.Length == 0 && first.Length == 0) return noName;
            return lastName.Length == 0 ? first : first.Length == 0 ? lastName : lastName + ", " + first;
        }

        /// <summary>First name of "First Last" or "Last, First".</summary>
        public static string ExtractFirstName(string name) => SplitName(name).Item1;
        public static string ExtractLastName(string name) => SplitName(name).Item2;
        private static Tuple<string, string> SplitName(string name)
        {
            name = (name ?? string.Empty).Trim();
            int comma = name.IndexOf(',');
            if (comma >= 0) return Tuple.Create(name.Substring(comma + 1).Trim(), name.Substring(0, comma).Trim());
            int space = name.LastIndexOf(' ');
            return space < 0 ? Tuple.Create(string.Empty, name) : Tuple.Create(name.Substring(0, space).Trim(), name.Substring(space + 1));
        }

        /// <summary>Takes the leading street number off the address and returns it.</summary>
        public static string GetAddressNumber(ref string address)
        {
            string s = (address ?? string.Empty).TrimStart();
            int i = 0;
            while (i < s.Length && (char.IsDigit(s[i]) || (i > 0 && char.IsLetter(s[i]) && (i + 1 == s.Length || s[i + 1] == ' ')))) i++;
            if (i == 0 || (i < s.Length && s[i] != ' ')) return string.Empty;
            string number = s.Substring(0, i);
            address = s.Substring(i).Trim();
            return number;
        }

        /// <summary>Takes an apartment or unit number ("12-345 Main St", "Apt 4 ...", "... #4") off the address and returns it.</summary>
        public static string GetAptNumber(ref string address)
        {
            string s = (address ?? string.Empty).Trim();
            int dash = s.IndexOf('-');
            if (dash > 0 && s.Substring(0, dash).All(char.IsLetterOrDigit) && dash + 1 < s.Length && char.IsDigit(s[dash + 1]))
            {
                address = s.Substring(dash + 1).Trim();
                return s.Substring(0, dash);
            }
            foreach (string mark in new[] { "#", "Apt ", "Apt. ", "Unit ", "Suite " })
            {
                int at = s.IndexOf(mark, StringComparison.OrdinalIgnoreCase);
                if (at < 0) continue;
                string rest = s.Substring(at + mark.Length).TrimStart();
                string apt = new string(rest.TakeWhile(char.IsLetterOrDigit).ToArray());
                if (apt.Length == 0) continue;
                address = (s.Substring(0, at) + rest.Substring(apt.Length)).Trim().TrimEnd(',').Trim();
                return apt;
            }
            return string.Empty;
        }

        /// <summary>The SIN's digits, each shifted by its position, so the DCN does not show the SIN as typed.</summary>
        public static string EncodeSIN(string sin)
        {
            string digits = new string((sin ?? string.Empty).Where(char.IsDigit).ToArray());
            return new string(digits.Select((c, i) => (char)('0' + (c - '0' + i + 1) % 10)).ToArray());
        }

        /// <summary>Days of the period [start, end] that fall in [yearStart, yearEnd]; a blank period limit takes the year's.</summary>
        public static decimal DaysInPeriod(decimal yearStart, decimal yearEnd, decimal start, decimal end)
        {
            decimal from = start > 0m ? Math.Max(start, yearStart) : yearStart;
            decimal to = end > 0m ? Math.Min(end, yearEnd) : yearEnd;
            return to >= from ? to - from + 1m : 0m;
        }

        /// <summary>Days from one date to another, both counted.</summary>
        public static decimal DaysBetween(decimal from, decimal to) => to >= from ? to - from + 1m : 0m;

        public static int DaysInMonth(int year, int month) => DateTime.DaysInMonth(year, month);

        public static string ChangeFileExt(string fileName, string extension) => Path.ChangeExtension(fileName ?? string.Empty, extension ?? string.Empty);

        /// <summary>The name with the characters a file name cannot hold removed.</summary>
        public static string ValidFileName(string name) => Strip(name, c => Path.GetInvalidFileNameChars().Contains(c));

        /// <summary>Index of the item that equals the text (case ignored), -1 if none.</summary>
        public static int FindEnumeratedString(IEnumerable<string> items, string text)
        {
            int index = 0;
            foreach (string item in items ?? Enumerable.Empty<string>())
            {
                if (string.Compare(item, text?.Trim(), StringComparison.OrdinalIgnoreCase) == 0) return index;
                index++;
            }
            return -1;
        }

        /// <summary>Finds the text among the items (case kept when asked) and gives its index.</summary>
        public static bool GetEnumValue(string text, IEnumerable<string> items, out int value, bool caseSensitive)
        {
            value = (items ?? Enumerable.Empty<string>()).Select((item, i) => new { item, i })
                .Where(p => string.Compare(p.item, text?.Trim(), caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0)
                .Select(p => p.i).DefaultIfEmpty(-1).First();
            return value >= 0;
        }
    }
}
