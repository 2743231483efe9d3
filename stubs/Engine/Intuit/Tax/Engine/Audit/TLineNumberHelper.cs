// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.TLineNumberHelper, makes and tests line numbers.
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

            public override bool Equals(object obj) => obj is ILineNumber other && other.FormNumber == FormNumber && other.Line == Line;
            public override int GetHashCode() => FormNumber ^ Line.GetHashCode();
            public override string ToString() => Line;
        }

        public static ILineNumber LineNumber(short formNumber, int line) => new TLineNumber(formNumber, line.ToString(CultureInfo.InvariantCulture));

        public static ILineNumber LineNumber(short formNumber, string line) => new TLineNumber(formNumber, line);

        public static bool HasLineNumber(ILineNumber lineNumber) => lineNumber != null && lineNumber.Line.Length > 0;
    }
}
