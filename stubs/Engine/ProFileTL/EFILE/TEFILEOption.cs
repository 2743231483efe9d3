// Stand-in for the host tax engine: one value of the EFILE options (ProFileTL.EFILE.IGPEFILEOptions.Option), kept as text.
using System.Globalization;

namespace ProFileTL.EFILE
{
    public class TEFILEOption
    {
        public string AsString { get; set; } = string.Empty;

        public int AsInteger
        {
            get => int.TryParse(AsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
            set => AsString = value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
