// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISLivestockInformation, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISLivestockInformation
    {
    }
}
