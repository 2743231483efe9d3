// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISLivestockOther, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISLivestockOther
    {
    }
}
