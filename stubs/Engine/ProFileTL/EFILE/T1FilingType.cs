// Stand-in for the host tax engine: ProFileTL.EFILE.T1FilingType, only what the modules call.
namespace ProFileTL.EFILE
{
    public enum T1FilingType
    {
    }
}
