// Stand-in for the host tax engine: Intuit.Tax.Engine.STS, the field state flags of a value as entered.
using ProFileTL.Field;

namespace Intuit.Tax.Engine
{
    public static class STS
    {
        /// <summary>The value was typed in by the user.</summary>
        public const FieldFlags INP = FieldFlags.HasUserEntry;
        /// <summary>The value was left blank (cleared).</summary>
        public const FieldFlags BLK = FieldFlags.Cleared;
    }
}
