// Stand-in for the host tax engine: ProFileTL.Field.TFieldFlagValue, the flags of one field as kept in a group's
// RF/SF/BF arrays: read as FieldFlags or as the plain number (callers test it both ways, e.g. `RF[i] & 1` and
// `RF[i] & FieldFlags.ClearField`).
namespace ProFileTL.Field
{
    public struct TFieldFlagValue
    {
        private readonly FieldFlags value;

        private TFieldFlagValue(FieldFlags value)
        {
            this.value = value;
        }

        public static implicit operator FieldFlags(TFieldFlagValue f) => f.value;
        public static implicit operator TFieldFlagValue(FieldFlags f) => new TFieldFlagValue(f);
        public static implicit operator int(TFieldFlagValue f) => (int)f.value;
        public static implicit operator TFieldFlagValue(int f) => new TFieldFlagValue((FieldFlags)f);
        public static explicit operator uint(TFieldFlagValue f) => (uint)f.value;
        public static explicit operator byte(TFieldFlagValue f) => (byte)f.value;
        public static explicit operator SFs(TFieldFlagValue f) => (SFs)f.value;
        public static explicit operator Intuit.Tax.Engine.Group.TSingleFlags(TFieldFlagValue f) => (Intuit.Tax.Engine.Group.TSingleFlags)f.value;

        public static TFieldFlagValue operator |(TFieldFlagValue a, TFieldFlagValue b) => a.value | b.value;

        public bool HasFlag(FieldFlags flags) => (value & flags) == flags;
        public bool Has(FieldFlags flags) => HasFlag(flags);

        /// <summary>True when any of the given flags is set.</summary>
        public bool True(FieldFlags flags) => (value & flags) != 0;

        public override string ToString() => value.ToString();
    }
}
