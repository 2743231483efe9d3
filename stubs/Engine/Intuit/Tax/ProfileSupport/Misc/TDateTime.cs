// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Misc.TDateTime, only what the modules call.
// A date as the engine stores it in the R fields: the serial day number counted from 30 Dec 1899.
using System;

namespace Intuit.Tax.ProfileSupport.Misc
{
    [Serializable]
    public struct TDateTime : IComparable<TDateTime>
    {
        private static readonly DateTime Epoch = new DateTime(1899, 12, 30);

        public TDateTime(decimal serial) { Value = serial; }
        public TDateTime(DateTime date) { Value = (decimal)(date - Epoch).TotalDays; }
        public TDateTime(int year, int month, int day) : this(new DateTime(year, month, day)) { }

        /// <summary>The serial day number (fraction = time of day).</summary>
        public decimal Value { get; }

        /// <summary>The serial day number of a date.</summary>
        public static decimal DateTimeToDecimal(DateTime date) => new TDateTime(date).Value;

        /// <summary>The date; a blank (zero) date has none: zero ticks.</summary>
        public DateTime Date => Value == 0m ? default(DateTime) : Epoch.AddDays((double)Math.Floor(Value));

        public static TDateTime Today => new TDateTime(DateTime.Today);
        public static TDateTime Now => new TDateTime(DateTime.Now);

        public string ToStringFormat(string format) => Date.ToString(format);
        public override string ToString() => Date.ToShortDateString();

        public static void DecodeDate(decimal date, ref int year, ref int month, ref int day)
        {
            DateTime d = new TDateTime(date).Date;
            year = d.Year;
            month = d.Month;
            day = d.Day;
        }

        public int CompareTo(TDateTime other) => Value.CompareTo(other.Value);
        public override bool Equals(object obj) => obj is TDateTime other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();

        public static implicit operator TDateTime(decimal serial) => new TDateTime(serial);
        public static implicit operator TDateTime(DateTime date) => new TDateTime(date);
        /// <summary>Stored in an R field (and counted in days) as the serial number.</summary>
        public static implicit operator decimal(TDateTime date) => date.Value;
        public static explicit operator int(TDateTime date) => (int)date.Value;
        public static explicit operator DateTime(TDateTime date) => date.Date;

        public static bool operator ==(TDateTime a, TDateTime b) => a.Value == b.Value;
        public static bool operator !=(TDateTime a, TDateTime b) => a.Value != b.Value;
        public static bool operator <(TDateTime a, TDateTime b) => a.Value < b.Value;
        public static bool operator >(TDateTime a, TDateTime b) => a.Value > b.Value;
        public static bool operator <=(TDateTime a, TDateTime b) => a.Value <= b.Value;
        public static bool operator >=(TDateTime a, TDateTime b) => a.Value >= b.Value;
    }
}
