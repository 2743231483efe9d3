// Stand-in for the host tax engine: ProFileTL.Snapshot.ISnapShotItem, one kept value of a snapshot.
using ProFileTL.Language;
using ProFileTL.Field;

namespace ProFileTL.Snapshot
{
    public partial interface ISnapShotItem
    {
        IFieldCode FieldCode { get; }
        ILineNumber LineNumber { get; }
        decimal R { get; }
    }
}
