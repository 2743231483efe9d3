/*
 * Converts between .NET values and the character arrays used for CRA record fields. The Get
 * methods read a field: provinces come from letter codes, numbers are parsed with non-numeric text
 * turned into 0, strings lose trailing blanks, and dates are read in year-month-day order. The Put
 * methods go the other way, and PutDateIntoChar writes the same date layout that GetDateFromChar
 * reads. A few helpers supply the developer code, a release date and tax shelter formatting. The
 * only state they share is the cached release date.
 */
namespace Intuit.Tax.Canada.T12011.EFile
{
    using Intuit.Tax.ProfileSupport.Misc;
    using Intuit.Tax.ProfileSupport.Province;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    public class EFileUtils
    {
        // Fields
        public static string[] T1Post2001ProvinceAbbreviations = new string[] { "NA", "BC", "AB", "SK", "MB", "ON", "QC", "NB", "NS", "PE", "NL", "YT", "NT", "NR", "DR", "N2", "N3", "NU" };
        /// <summary>
        /// ReleaseDate fills this cache on the first read. It refills it only while the cached Date
        /// has zero ticks, so the file timestamp is normally read once.
        /// </summary>
        private static TDateTime _releaseDate = default(TDateTime);
        /// <summary>
        /// This is the same value ProductDeveloperCode returns for a preparer who is not a
        /// volunteer.
        /// </summary>
        public const int DefaultDeveloperCode = 80;
        public const string DefaultSoftwareCodeExtension = "F";

        // Methods
        public static T1Province GetProvinceFromCCRAField(char[] chars)
        {
            // The first character decides the province, except after 'N', where the second
            // character is read as well. An 'N' field therefore needs at least two characters. For
            // example, 'NL' and 'NF' both give Newfoundland, while 'ON' gives Ontario.
            switch (chars[0])
            {
                case 'B':
                    return T1Province.British_Columbia;

                case 'M':
                    return T1Province.Manitoba;

                case 'N':
                    switch (chars[1])
                    {
                        case 'B':
                            return T1Province.New_Brunswick;

                        case 'F':
                        case 'L':
                            return T1Province.Newfoundland;

                        case 'S':
                            return T1Province.Nova_Scotia;

                        case 'T':
                            return T1Province.North_West_Territories;

                        case 'U':
                            return T1Province.Nunavut;
                    }
                    // An 'N' followed by a letter not listed here maps to Alberta, the same as the
                    // outer fallback.
                    return T1Province.Alberta;

                case 'O':
                    return T1Province.Ontario;

                case 'P':
                    return T1Province.Prince_Edward_Island;

                case 'Q':
                    return T1Province.Quebec;

                case 'S':
                    return T1Province.Saskatchewan;

                case 'Y':
                    return T1Province.Yukon;
            }
            // There is no 'A' case, so 'AB', 'NX' and any other leading letter all end up here as
            // Alberta.
            return T1Province.Alberta;
        }

        public static T1Province GetProvinceFromString(string province)
        {
            // Null or empty input returns National before the lookup, which would otherwise read
            // chars[0].
            if (string.IsNullOrEmpty(province))
            {
                return T1Province.National;
            }
            return GetProvinceFromCCRAField(province.ToCharArray());
        }

        public static int GetIntFromChar(char[] chars)
        {
            string s = new string(chars);
            int result = 0;

            try
            {
                // For example, '0042' gives 42, while '4a' or an all-blank field gives 0. An
                // OverflowException for a value beyond Int32 is not caught and reaches the caller.
                result = Convert.ToInt32(s);
            }
            catch (FormatException)
            {
            }
            return result;
        }

        public static int GetIntFromChar(char c)
        {
            string s = string.Format("{0}", c);
            int result = 0;

            try
            {
                // A digit such as '7' gives 7, and any non-digit, including a space or '-', gives
                // 0.
                result = Convert.ToInt32(s);
            }
            catch (FormatException)
            {
            }
            return result;
        }

        public static long GetLongFromChar(char[] chars)
        {
            string s = new string(chars);
            long result = 0L;

            try
            {
                // This works like the int version: unparseable text gives 0, but overflow beyond
                // Int64 still throws.
                result = Convert.ToInt64(s);
            }
            catch (FormatException)
            {
            }
            return result;
        }

        public static string GetStringFromCCRAField(char[] chars)
        {
            if (chars == null)
            {
                return "";
            }
            // TrimEnd with an empty array strips trailing white space, so the blank padding of a
            // fixed-width field is removed. Leading spaces are kept.
            return new string(chars).TrimEnd(new char[0]);
        }

        public static string GetStringFromCCRAField(char c)
        {
            return GetStringFromCCRAField(new char[] { c });
        }

        public static TDateTime GetDateFromChar(char[] chars)
        {
            if (chars == null)
            {
                return default(TDateTime);
            }
            // Characters 0-3 hold the year, 4-5 the month and 6-7 the day. Each part is parsed
            // separately, so a non-numeric part becomes 0 while the others keep their values. An
            // array shorter than eight characters makes Substring throw.
            string s = new string(chars);
            int year = 0;

            try
            {
                year = Convert.ToInt32(s.Substring(0, 4));
            }
            catch (FormatException)
            {
            }
            int month = 0;

            try
            {
                month = Convert.ToInt32(s.Substring(4, 2));
            }
            catch (FormatException)
            {
            }
            int day = 0;

            try
            {
                day = Convert.ToInt32(s.Substring(6, 2));
            }
            catch (FormatException)
            {
            }
            return new TDateTime(year, month, day);
        }

        public static char[] PutCurrIntoChar(decimal c)
        {
            // F2 always gives two decimals, so 12.5 becomes '12.50'. The decimal separator comes
            // from the current culture.
            return c.ToString("F2").ToCharArray();
        }

        public static char[] PutDateIntoChar(TDateTime d)
        {
            // The year is not padded, but month and day are zero-padded to two digits, so month 4
            // becomes '04'.
            return string.Format("{0}{1}{2}", d.Date.Year, d.Date.Month.ToString("00"), d.Date.Day.ToString("00")).ToCharArray();
        }

        public static char[] PutLongIntoChar(long n)
        {
            return n.ToString().ToCharArray();
        }

        public static char[] PutIntIntoChar(int n)
        {
            return n.ToString().ToCharArray();
        }

        public static char[] PutIntIntoChar(byte b)
        {
            return b.ToString("d").ToCharArray();
        }

        public static char[] PutStringIntoChar(string s, int length = 0)
        {
            char[] chArray = s.ToCharArray();

            // A shorter string is padded with '\0' characters up to length, so 'AB' with length 4
            // gives A, B, \0, \0. A longer string is returned whole and is never cut.
            if (chArray.Length < length)
            {
                char[] destinationArray = new char[length];
                Array.Copy(chArray, destinationArray, chArray.Length);
                chArray = destinationArray;
            }
            return chArray;
        }

        public static char[] PutIntIntoChar(decimal d)
        {
            // F0 rounds to a whole number, so 12.6 becomes '13'.
            return d.ToString("F0").ToCharArray();
        }

        public static char[] PutProvinceIntoCCRAField(T1Province pv)
        {
            // National becomes two spaces. Any other province indexes T1ProvinceConst's
            // abbreviation table by the enum's integer value, so the enum order must match that
            // table.
            return PutStringIntoCCRAField((pv != T1Province.National) ? T1ProvinceConst.T1Post2001ProvinceAbbreviations[(int)pv] : "  ");
        }

        public static char[] PutStringIntoCCRAField(string s, char padChar = ' ', int length = 0)
        {
            if (s == null)
            {
                return null;
            }
            // Padding only lengthens: with length 5, 'AB' becomes 'AB   ', while a longer string
            // keeps all its characters.
            if (length > 0)
            {
                StringBuilder builder = new StringBuilder(s);
                while (builder.Length < length)
                {
                    builder.Append(padChar);
                }
                s = builder.ToString();
            }
            // Encoding.ASCII turns any non-ASCII character, such as an accented letter, into '?'
            // before the bytes are copied back into chars.
            byte[] bytes = Encoding.ASCII.GetBytes(s.ToCharArray());
            char[] chArray2 = new char[bytes.Length];
            int index = 0;
            foreach (byte asciiByte in bytes)
            {
                chArray2[index++] = (char)asciiByte;
            }
            return chArray2;
        }

        public static int ProductDeveloperCode(bool isCraVolunteerPreparer = false)
        {
            if (!isCraVolunteerPreparer)
            {
                return 80;
            }
            // A volunteer preparer gets 0x51 (81) in place of the default 80.
            return 0x51;
        }

        // Properties
        public static TDateTime ReleaseDate
        {
            get
            {
                if (_releaseDate.Date.Ticks == 0L)
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    // The date is taken from the last write time of the executing assembly's file
                    // on disk.
                    _releaseDate = new TDateTime(File.GetLastWriteTime(executingAssembly.Location));
                }
                return _releaseDate;
            }
        }

        public static string FormatTaxShelterNumber(string taxShelterNumber)
        {
            // Only a non-empty value whose length is not exactly 8 gets the 'TS' prefix, so
            // '12345' becomes 'TS12345'. An 8-character value, null or empty is returned
            // unchanged.
            if (!string.IsNullOrEmpty(taxShelterNumber) && (taxShelterNumber.Length != 8))
            {
                return string.Format("TS{0}", taxShelterNumber);
            }
            return taxShelterNumber;
        }
    }
}
