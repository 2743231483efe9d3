// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TSnapShotList, the snapshots a return keeps (TGPClient's
// SnapShotList), also read as ProFileTL.Snapshot.ISnapShotList.
using System.Collections.Generic;
using ProFileTL.Snapshot;

namespace Intuit.Tax.Engine.Client
{
    public class TSnapShotList : List<TSnapShot>, ISnapShotList
    {
        ISnapShot ISnapShotList.this[int index] => this[index];
    }
}
