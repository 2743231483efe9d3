// Stand-in for the host tax engine: ProFileTL.Snapshot.ISnapShotList, the snapshots a return keeps, oldest first.
namespace ProFileTL.Snapshot
{
    public interface ISnapShotList
    {
        int Count { get; }
        ISnapShot this[int index] { get; }
    }
}
