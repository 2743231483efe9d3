// Stand-in for the host tax engine: ProFileTL.OFDType, only what the modules call.
namespace ProFileTL
{
    public enum OFDType
    {
    }
}
