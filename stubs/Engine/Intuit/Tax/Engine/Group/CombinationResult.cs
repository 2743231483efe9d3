// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.CombinationResult, the named change bits of a
// copy of a combination of forms (as CombinationChanges reports them), under each name the modules use.
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Group
{
    public static class CombinationResult
    {
        /// <summary>The copy differs from the other spouse's (its designation or taxable share was changed).</summary>
        public const FieldFlags DifferentDesignatedTaxable = FieldFlags.Changed;
        /// <summary>The farm's co-ownership was changed on the other spouse's copy (2011 tests the same bit, 0x40).</summary>
        public const FieldFlags FarmCoProprietorship = FieldFlags.Changed;
    }

    /// <summary>The same change bit under the names the 2012 module reads it by.</summary>
    public static class FormCombination
    {
        public const FieldFlags C2042Personal = FieldFlags.Changed;
    }

    /// <summary>The change bit of a copy of a form (2011 reads it as fcChanged, 2012 as SPCH).</summary>
    public static class FormChange
    {
        public const FieldFlags fcChanged = FieldFlags.Changed;
        public const FieldFlags SPCH = FieldFlags.Changed;
    }

    public static class GroupInt
    {
        public static class TChanging
        {
            public static class TCombination
            {
                public const FieldFlags Form = FieldFlags.Changed;
            }
        }
    }
}
