// Stand-in for the host tax engine: ProFileTL.OClientStatus, only what the modules call.
namespace ProFileTL
{
    public enum OClientStatus
    {
    }
}
