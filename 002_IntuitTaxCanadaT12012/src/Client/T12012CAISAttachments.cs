namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The CAIS code lists of 2012: 2011's districts, inventory and expense codes, which don't change.
    /// </summary>
    public class T12012CAISAttachments : T12011.Client.T12011CAISAttachments
    {
    }
}
