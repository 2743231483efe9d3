namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>The year-end choice of a T776 statement (the module's field value).</summary>
    public enum eT776YearEnd
    {
        Undefined = 0, YearEnd = 1,
    }
}
