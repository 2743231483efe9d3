/*
 * Holds one partner's first name, last name, SIN and percentage as plain settable strings
 * implementing ISFDPartnerInformation.
 */
using ProFileTL.EFILE;
namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TSFDPartnerInformation : ISFDPartnerInformation
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SIN { get; set; }
        public string Percentage { get; set; }
    }
}
