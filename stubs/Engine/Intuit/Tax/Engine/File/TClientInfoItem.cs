// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TClientInfoItem, one item of a file header's client
// information (name, SIN, age...), kept as text.
using System.Globalization;

namespace Intuit.Tax.Engine.File
{
    public class TClientInfoItem
    {
        public string AsString { get; set; } = string.Empty;

        public int AsInteger
        {
            get => int.TryParse(AsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
            set => AsString = value.ToString(CultureInfo.InvariantCulture);
        }

        public bool AsBoolean
        {
            get => AsInteger != 0;
            set => AsInteger = value ? 1 : 0;
        }

        /// <summary>A date number (days since 30 Dec 1899).</summary>
        public decimal AsTDateTime
        {
            get => decimal.TryParse(AsString, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : 0;
            set => AsString = value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
