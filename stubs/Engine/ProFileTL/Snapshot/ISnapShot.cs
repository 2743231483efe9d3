// Stand-in for the host tax engine: ProFileTL.Snapshot.ISnapShot, the values of a return kept at a point in time
// (to show what changed since).
using ProFileTL.Language;
using ProFileTL.Field;

namespace ProFileTL.Snapshot
{
    public partial interface ISnapShot
    {
        /// <summary>What the snapshot was taken for (shown in the adjustment menu).</summary>
        string Description { get; }
        ISnapShotItem FindFieldCode(IFieldCode fieldCode);
        ISnapShotItem FindLineNumber(ILineNumber lineNumber);
        void DeleteCombination(int combinationId, short copyNo);
    }
}
