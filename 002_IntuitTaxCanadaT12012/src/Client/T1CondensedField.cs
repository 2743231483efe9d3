namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// One line of the condensed return: its line number (Prefix) and its amount, or its text in
    /// ValueString, with how the display shows it.
    /// </summary>
    public class T1CondensedField
    {
        public string Prefix { get; set; }
        public decimal Value { get; set; }
        public string ValueString { get; set; }
        public bool IsGlyphVisible { get; set; }
        public bool IsZeroBlankDisplay { get; set; }
        public bool IsDecimalZero { get; set; }
        public bool IsExceptionalPrinting { get; set; }
        public bool IsInternalUse { get; set; }
    }

    /// <summary>
    /// The provincial forms of the condensed return.
    /// </summary>
    public enum T1CondensedProvincialForms
    {
        cpfForm428,
        cpfForm479,
        cpfOnBen
    }
}
