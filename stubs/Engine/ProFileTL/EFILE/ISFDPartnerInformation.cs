// Stand-in for the host tax engine: ProFileTL.EFILE.ISFDPartnerInformation, one partner of a statement record;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ISFDPartnerInformation
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        string Percentage { get; set; }
        string SIN { get; set; }
    }
}
