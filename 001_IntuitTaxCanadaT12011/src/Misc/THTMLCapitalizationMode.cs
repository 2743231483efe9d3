namespace Intuit.Tax.Canada.T12011.Misc
{
    using System;
    using System.Xml.Xsl;

    /// <summary>
    /// Selects how text is cased before output. The order of the members sets their numeric values,
    /// so add new modes at the end.
    /// </summary>
    public enum THTMLCapitalizationMode
    {
        /// <summary>
        /// Value written exactly as entered.
        /// </summary>
        cmNormal,               // No capitalization
        cmAllUpperCase,         // Convert value to upper. Usually used for Address fields.
        cmSmartCapitalization   // Capitalize first letter of the first and last names, and in names containing a slash or hyphen.
    }
}
