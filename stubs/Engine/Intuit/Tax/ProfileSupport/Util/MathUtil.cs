// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.MathUtil, only what the modules call.
// Money helpers (C* = currency/decimal, E* = extended/double, I* = integer); dates are serial day numbers
// (days since 30 Dec 1899, as stored in the R fields).
using System;
using System.Globalization;
using System.Linq;
using Intuit.Tax.ProfileSupport.Misc;

namespace Intuit.Tax.ProfileSupport.Util
{
    public static partial class MathUtil
    {
        public enum TPaymentTime { AtEndOfPeriod, AtStartOfPeriod }

        /// <summary>Rounds to dollars and cents, halves away from zero (required CPP/EI on a slip's earnings is
        /// then the slip's own figure, e.g. 41,500 x 4.95% = 2,054.25, with no overpayment of cents).</summary>
        public static decimal CDollar(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);

        /// <summary>Rounds to cents, halves away from zero.</summary>
        public static decimal CRound(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);

        public static decimal CFindPos(decimal value) => value > 0m ? value : 0m;
        public static decimal FindPos(decimal value) => CFindPos(value);
        public static int IFindPos(int value) => value > 0 ? value : 0;
        public static decimal CFindNeg(decimal value) => value < 0m ? value : 0m;

        public static decimal CFindMin(decimal a, decimal b) => a < b ? a : b;
        public static decimal CFindMax(decimal a, decimal b) => a > b ? a : b;
        public static decimal FindMin(decimal a, decimal b) => CFindMin(a, b);
        public static decimal FindMax(decimal a, decimal b) => CFindMax(a, b);
        public static int IFindMin(int a, int b) => a < b ? a : b;
        public static int IFindMax(int a, int b) => a > b ? a : b;
        public static decimal CFindMinList(params decimal[] values) => values.Min();
        public static decimal CFindMaxList(params decimal[] values) => values.Max();

        /// <summary>The value held between a lower and an upper limit.</summary>
        public static decimal CFindMinMax(decimal value, decimal min, decimal max) => CFindMin(CFindMax(value, min), max);
        public static double EFindMinMax(double value, double min, double max) => Math.Min(Math.Max(value, min), max);

        /// <summary>Divides; a zero divisor gives 0.</summary>
        public static decimal CSafeDivide(decimal dividend, decimal divisor) => divisor == 0m ? 0m : dividend / divisor;
        public static double ESafeDivide(decimal dividend, decimal divisor) => divisor == 0m ? 0d : (double)dividend / (double)divisor;
        public static double ESafeDivide(double dividend, double divisor) => divisor == 0d ? 0d : dividend / divisor;
        public static decimal CSDDollar(decimal dividend, decimal divisor) => CDollar(CSafeDivide(dividend, divisor));
        public static decimal CSDInt(decimal dividend, decimal divisor) => Math.Truncate(CSafeDivide(dividend, divisor));

        /// <summary>a * b / c, multiplying first; a zero divisor gives 0.</summary>
        public static decimal CMulDiv(decimal a, decimal b, decimal c) => c == 0m ? 0m : a * b / c;
        public static decimal EMulDiv(decimal a, decimal b, decimal c) => CMulDiv(a, b, c);

        /// <summary>Whole years from the birth date to the given date; a blank birth date gives the default age.</summary>
        public static int FindAge(decimal asOf, decimal birthDate, int defaultAge = 0) => FindAge(new TDateTime(asOf).Date, birthDate, defaultAge);

        public static int FindAge(DateTime on, decimal birthDate, int defaultAge = 0)
        {
            if (birthDate <= 0m)
                return defaultAge;
            DateTime born = new TDateTime(birthDate).Date;
            int age = on.Year - born.Year;
            if (on.Month < born.Month || (on.Month == born.Month && on.Day < born.Day))
                age--;
            return age;
        }

        /// <summary>True when a birth date is given and the person is younger than the age on the date.</summary>
        public static bool UnderAge(decimal asOf, decimal birthDate, int age) => birthDate > 0m && FindAge(asOf, birthDate) < age;

        public static int FindMonth(decimal date) => new TDateTime(date).Date.Month;
        public static int FindYear(decimal date) => new TDateTime(date).Date.Year;

        public static string FormatCurr(string format, decimal value) => value.ToString(format, CultureInfo.CurrentCulture);
        public static string FormatFloat(string format, decimal value) => value.ToString(format, CultureInfo.CurrentCulture);

        public static int StrToIntDef(string s, int defaultValue) => StrUtil.StrToIntDef(s, defaultValue);

        /// <summary>Pascal Val: reads an integer; code is 0 on success, else the 1-based position of the first bad character.</summary>
        public static void Val(string s, ref int value, ref int code)
        {
            s = s ?? string.Empty;
            int i = 0;
            while (i < s.Length && s[i] == ' ') i++;
            int start = i;
            if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
            while (i < s.Length && char.IsDigit(s[i])) i++;
            if (i < s.Length || i == start || !int.TryParse(s.Substring(start, i - start), out int result))
            {
                code = i + 1;
                return;
            }
            value = result;
            code = 0;
        }

        /// <summary>Future value of a present value and a series of payments at a rate per period.</summary>
        public static decimal FutureValue(decimal rate, int periods, decimal payment, decimal presentValue, TPaymentTime paymentTime)
        {
            if (rate == 0m)
                return -(presentValue + payment * periods);
            double r = (double)rate, growth = Math.Pow(1 + r, periods);
            double annuity = (double)payment * (growth - 1) / r * (paymentTime == TPaymentTime.AtStartOfPeriod ? 1 + r : 1);
            return (decimal)(-((double)presentValue * growth + annuity));
        }
    }
}
