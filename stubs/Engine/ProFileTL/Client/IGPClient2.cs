// Stand-in for the host tax engine: ProFileTL.Client.IGPClient2, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface IGPClient2
    {
    }
}
