// Stand-in for the host tax engine: ProFileTL.Snapshot.ISnapShot, only what the modules call.
namespace ProFileTL.Snapshot
{
    public partial interface ISnapShot
    {
    }
}
