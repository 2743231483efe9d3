// Stand-in for the host tax engine: ProFileTL.EFILE.ISFDPartnerInformation, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ISFDPartnerInformation
    {
    }
}
