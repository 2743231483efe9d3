// Stand-in for the host tax engine: ProFileTL.OEFILEStatus, only what the modules call.
namespace ProFileTL
{
    public enum OEFILEStatus
    {
    }
}
