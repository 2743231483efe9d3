// Stand-in for the host tax engine: ProFileTL.Client.CanQueryFlags3, only what the modules call.
namespace ProFileTL.Client
{
    public enum CanQueryFlags3
    {
    }
}
