// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.TLineNumberHelper, makes and tests line numbers
// (a form's number, e.g. 1001 for the T1, and the line, e.g. "101" or "12.5").
using System.Globalization;
using ProFileTL.Language;

namespace Intuit.Tax.Engine.Audit
{
    public static partial class TLineNumberHelper
    {
        private sealed class TLineNumber : ILineNumber
        {
            public TLineNumber(short formNumber, string line)
            {
                FormNumber = formNumber;
                Line = line ?? string.Empty;
            }

            public short FormNumber { get; }
            public string Line { get; }
            /// <summary>The whole number of the line (0 when the line is not a number).</summary>
            public int RSI => decimal.TryParse(Line, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal line) ? (int)line : 0;

            public override bool Equals(object obj) => obj is TLineNumber other && other.FormNumber == FormNumber && other.Line == Line;
            public override int GetHashCode() => FormNumber ^ Line.GetHashCode();
            public override string ToString() => Line;
        }

        public static ILineNumber LineNumber(short formNumber, int line) => new TLineNumber(formNumber, line.ToString(CultureInfo.InvariantCulture));

        public static ILineNumber LineNumber(short formNumber, string line) => new TLineNumber(formNumber, line);

        public static bool HasLineNumber(ILineNumber lineNumber) => lineNumber != null && lineNumber.Line.Length > 0;
    }
}
