// Stand-in for the host tax engine: ProFileTL.Options.IGPOptionValue / IGPGlobalOptions and their plain lists, the
// office options the host keeps (e-file numbers, invoice rates, preparer and company details).
// Nothing is set until someone sets it: an option never set reads as empty, zero or false.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ProFileTL.Options
{
    public interface IGPOptionValue
    {
        string AsString { get; set; }
        int AsInteger { get; set; }
        decimal AsCurrency { get; set; }
        bool AsBoolean { get; set; }
    }

    public interface IGPGlobalOptions
    {
        IGPOptionValue Option(OGlobalOptions option);
        /// <summary>The preparer (office) detail of that index.</summary>
        string PreparerInfo(int index);
        void SetPreparerInfo(int index, string value);
    }

    /// <summary>An option's value, kept as text and read in the form asked for.</summary>
    public class TGPOptionValue : IGPOptionValue
    {
        public string AsString { get; set; } = string.Empty;

        public int AsInteger
        {
            get => int.TryParse(AsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
            set => AsString = value.ToString(CultureInfo.InvariantCulture);
        }

        public decimal AsCurrency
        {
            get => decimal.TryParse(AsString, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : 0m;
            set => AsString = value.ToString(CultureInfo.InvariantCulture);
        }

        public bool AsBoolean
        {
            get => AsInteger != 0 || string.Equals(AsString, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            set => AsString = value ? "1" : "0";
        }
    }

    public class TGPOptionList : ProFileTL.EFILE.IGPEFILEOptions
    {
        private readonly Dictionary<OEFILEOptions, ProFileTL.EFILE.TEFILEOption> FEFILEValues = new Dictionary<OEFILEOptions, ProFileTL.EFILE.TEFILEOption>();
        private readonly Dictionary<int, TGPOptionValue> FValues = new Dictionary<int, TGPOptionValue>();

        protected IGPOptionValue Value(int key)
        {
            if (!FValues.TryGetValue(key, out TGPOptionValue value))
            {
                value = new TGPOptionValue();
                FValues.Add(key, value);
            }
            return value;
        }

        public ProFileTL.EFILE.TEFILEOption Option(OEFILEOptions option)
        {
            if (!FEFILEValues.TryGetValue(option, out ProFileTL.EFILE.TEFILEOption value))
            {
                value = new ProFileTL.EFILE.TEFILEOption();
                FEFILEValues.Add(option, value);
            }
            return value;
        }
    }

    public class TGPGlobalOptions : TGPOptionList, IGPGlobalOptions
    {
        private readonly Dictionary<int, string> FPreparerInfo = new Dictionary<int, string>();

        public IGPOptionValue Option(OGlobalOptions option) => Value((int)option);

        public string PreparerInfo(int index) => FPreparerInfo.TryGetValue(index, out string value) ? value : string.Empty;

        public void SetPreparerInfo(int index, string value) => FPreparerInfo[index] = value ?? string.Empty;
    }
}
