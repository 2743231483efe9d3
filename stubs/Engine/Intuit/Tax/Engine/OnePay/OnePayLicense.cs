// Stand-in for the host tax engine: Intuit.Tax.Engine.OnePay.OnePayLicense, the layout of the fields a OnePay
// (pay-per-return) licence locks, and the challenge the host shows for them. The challenge is only a checksum of
// the locked fields' values: nothing here makes or accepts a licence code.
using ProFileTL.Variant;

namespace Intuit.Tax.Engine.OnePay
{
    public static class OnePayLicense
    {
        /// <summary>The texts of the locked-fields prompt (StructStrings ids).</summary>
        public static class OnePayStrings
        {
            public const Util.StructString Prompt = Util.StructString.csOnePayPrompt;
            public const Util.StructString ConfirmAddingFields = Util.StructString.csOnePayConfirmAddingFields;
            public const Util.StructString ConfirmFieldsAdded = Util.StructString.csOnePayConfirmFieldsAdded;
        }

        /// <summary>The ranges of the locked-field array: names, values, types and lengths, one slot per field.</summary>
        public const int OpFieldNameBase = 0;
        public const int OpFieldValueBase = 16;
        public const int OpFieldTypeBase = 32;
        public const int OpFieldLengthBase = 48;

        /// <summary>The challenge of the locked fields at those offsets of the value range: a checksum of their
        /// text (case and spaces ignored), so the same person always gives the same challenge.</summary>
        public static long CalcOnePayChallenge(IGPVariantArray fields, int[] offsets)
        {
            long challenge = 17;
            foreach (int offset in offsets)
            {
                foreach (char c in fields.Values(OpFieldValueBase + offset).AsString.ToUpperInvariant())
                {
                    if (!char.IsWhiteSpace(c))
                        challenge = (challenge * 31 + c) % 999999937L;
                }
            }
            return challenge;
        }
    }
}
