/*
 * Holds a shared carriage-return plus line-feed string for the EFile code.
 */
namespace Intuit.Tax.Canada.T12011.EFile
{
    public class EFileConstants
    {
        // Members
        public static string CRLF = "\r\n";
    }
}
