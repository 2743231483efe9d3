// Stand-in for the host tax engine: ProFileTL.Variant.IGPVariantArray / IGPVariant and a plain array of them, the
// values the host and a module pass each other by index (each value read in the form asked for).
using System.Collections.Generic;
using System.Globalization;

namespace ProFileTL.Variant
{
    public interface IGPVariant
    {
        VarType VarType { get; }
        string AsString { get; set; }
        int AsInteger { get; set; }
    }

    public partial interface IGPVariantArray
    {
        /// <summary>The value at that index (an empty one until set).</summary>
        IGPVariant Values(int index);
        int Count { get; }
    }

    public class TGPVariant : IGPVariant
    {
        private string FValue = string.Empty;

        public VarType VarType { get; private set; } = VarType.varEmpty;

        public string AsString
        {
            get => FValue;
            set { FValue = value ?? string.Empty; VarType = VarType.varString; }
        }

        public int AsInteger
        {
            get => int.TryParse(FValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
            set { FValue = value.ToString(CultureInfo.InvariantCulture); VarType = VarType.varInteger; }
        }
    }

    public class TGPVariantArray : IGPVariantArray
    {
        private readonly SortedDictionary<int, TGPVariant> FValues = new SortedDictionary<int, TGPVariant>();

        public IGPVariant Values(int index)
        {
            if (!FValues.TryGetValue(index, out TGPVariant value))
            {
                value = new TGPVariant();
                FValues.Add(index, value);
            }
            return value;
        }

        /// <summary>One more than the highest index set.</summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (int index in FValues.Keys)
                    count = index + 1;
                return count;
            }
        }
    }
}
