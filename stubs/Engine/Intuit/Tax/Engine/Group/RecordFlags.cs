// Stand-in for the host tax engine: Intuit.Tax.Engine.Group's named bits of a field's flags (the RF/SF/BF values of
// a group), under the names the 2012 module reads them by; each is the bit the 2011 module tests by number.
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Group
{
    public static class RState
    {
        /// <summary>The value was entered over the calculation.</summary>
        public const FieldFlags Property = FieldFlags.HasOverride;
        public const FieldFlags ARPValue = FieldFlags.HasOverride;
        /// <summary>The value is locked to the calculation.</summary>
        public const FieldFlags AutoCalc = FieldFlags.ReadOnly;
    }

    public static class RelEvalFlags
    {
        public const FieldFlags ClassCalcs = FieldFlags.HasOverride;
    }

    public static class DynaFlags
    {
        public const FieldFlags Override = FieldFlags.HasOverride;
    }

    public static class EntryFlag
    {
        public const FieldFlags RealValid = FieldFlags.HasOverride;
    }

    public static class ReturnFlag
    {
        public const FieldFlags T420 = FieldFlags.HasOverride;
        public const FieldFlags CCANR = FieldFlags.HasOverride;
    }

    public static class GROUP_FLAG
    {
        /// <summary>The row was loaded (changed) on this pass.</summary>
        public const FieldFlags GF_LOADED = FieldFlags.Changed;
    }

    /// <summary>The access bits of a tax-plan field: active (carried from the return) and the calculation bits.</summary>
    public static class T1Flags
    {
        public const FieldFlags AccessCF2 = FieldFlags.bfActive;
        public const FieldFlags ReadOnly = FieldFlags.bfActive;
        public const FieldFlags TableElement = FieldFlags.bfCalc;
    }

    /// <summary>The bits of a row's first field as a single group's flags (an owner row's share entered by hand).</summary>
    [System.Flags]
    public enum TSingleFlags
    {
        None = 0,
        Modified = 1,
    }

    public enum eRecordFlag : uint
    {
        bNON_ZERO = 1,
    }
}
