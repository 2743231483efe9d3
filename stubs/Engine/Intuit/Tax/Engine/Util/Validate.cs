// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.Validate, only what the modules call.
// Checks of entered identity and address text, by the published formats.
using System.Linq;
using System.Text.RegularExpressions;

namespace Intuit.Tax.Engine.Util
{
    public static class Validate
    {
        /// <summary>Nine digits (spaces and hyphens allowed between) passing the SIN check digit (Luhn).</summary>
        public static bool ValidSIN(string sin)
        {
            string digits = (sin ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
            if (digits.Length != 9 || !digits.All(char.IsDigit) || digits == "000000000")
                return false;
            int sum = 0;
            for (int i = 0; i < 9; i++)
            {
                int d = (digits[i] - '0') * (i % 2 == 1 ? 2 : 1);
                sum += d > 9 ? d - 9 : d;
            }
            return sum % 10 == 0;
        }

        /// <summary>A business number: nine digits passing the check digit, optionally followed by its program
        /// account (two letters and four digits, e.g. RT0001).</summary>
        public static bool ValidBusinessIdOptionalPart2(string businessId)
        {
            string id = (businessId ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).ToUpperInvariant();
            if (id.Length != 9 && id.Length != 15)
                return false;
            string part2 = id.Substring(9);
            return ValidSIN(id.Substring(0, 9))
                && (part2.Length == 0 || (part2.Take(2).All(c => c >= 'A' && c <= 'Z') && part2.Skip(2).All(char.IsDigit)));
        }

        /// <summary>A Canadian postal code: A9A9A9, with or without the middle space.</summary>
        public static bool ValidPostalCode(string code) =>
            Regex.IsMatch((code ?? string.Empty).Trim().ToUpperInvariant(), @"^[ABCEGHJ-NPRSTVXY]\d[ABCEGHJ-NPR-TV-Z] ?\d[ABCEGHJ-NPR-TV-Z]\d$");

        /// <summary>A name: letters with spaces, hyphens, apostrophes and periods, starting with a letter.</summary>
        public static bool ValidName(string name) => Regex.IsMatch(name ?? string.Empty, @"^\p{L}[\p{L} '\-.]*$");

        /// <summary>An address line: letters, digits and common address punctuation.</summary>
        public static bool ValidAddress(string address) => Regex.IsMatch(address ?? string.Empty, @"^[\p{L}\d][\p{L}\d '\-.,#/&]*$");

        public static bool ValidCity(string city) => Regex.IsMatch(city ?? string.Empty, @"^\p{L}[\p{L} '\-.]*$");
    }
}
