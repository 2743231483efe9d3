// Stand-in for the host tax engine: ProFileTL.Client.IOnlineChanges, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface IOnlineChanges
    {
    }
}
