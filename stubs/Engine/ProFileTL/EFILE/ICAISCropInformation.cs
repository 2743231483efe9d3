// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISCropInformation, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISCropInformation
    {
    }
}
