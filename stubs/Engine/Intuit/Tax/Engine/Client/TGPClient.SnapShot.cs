// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, the return's snapshots.
using System.Collections.Generic;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using ProFileTL.Snapshot;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient
    {
        public TSnapShotList SnapShotList { get; } = new TSnapShotList();

        /// <summary>Starts a new (empty) snapshot of the return.</summary>
        public ISnapShot GetSnapShot()
        {
            var snapShot = new TSnapShot(this);
            SnapShotList.Add(snapShot);
            return snapShot;
        }

        /// <summary>The snapshot of that index (the last one when the index is past the end), or null when there is none.</summary>
        public ISnapShot GetSnapShot(int index) =>
            SnapShotList.Count == 0 ? null : SnapShotList[index >= 0 && index < SnapShotList.Count ? index : SnapShotList.Count - 1];

        /// <summary>Adds a line's amount to the last snapshot (a new one when there is none).</summary>
        public void AddSnapShotItem(int lineNumber, decimal value)
        {
            TSnapShot snapShot = SnapShotList.Count == 0 ? (TSnapShot)GetSnapShot() : SnapShotList[SnapShotList.Count - 1];
            snapShot.Add(Audit.TLineNumberHelper.LineNumber(0, lineNumber), value);
        }

        /// <summary>Keeps every amount of this return in the snapshot, by field code, with the lines of its own
        /// last snapshot (e.g. last year's lines read with it).</summary>
        public void BuildSnapShot(ISnapShot snapShot, byte snapShotType, ProFileTL.Client.IGPClient forClient)
        {
            if (!(snapShot is TSnapShot target))
                return;
            foreach (TPrimativeGroup group in Groups)
                AddToSnapShot(target, group, 0);
            if (SnapShotList.Count > 0 && SnapShotList[SnapShotList.Count - 1] != target)
                target.AddLines(SnapShotList[SnapShotList.Count - 1]);
        }

        private static void AddToSnapShot(TSnapShot snapShot, TPrimativeGroup group, int copyNo)
        {
            switch (group)
            {
                case TSingleGroup single:
                    for (int index = 0; index < single.RealCount; index++)
                    {
                        if (single.R[index] != 0)
                            snapShot.Add(TFieldCode.GetFieldCode(single.GroupID, copyNo, single.SlipNo, index, FieldData.Numeric), single.R[index]);
                    }
                    break;
                case TExpandingGroup table:
                    for (int row = 0; row < table.GroupCount; row++)
                        AddToSnapShot(snapShot, table[row], copyNo);
                    break;
                case TMultiForm form:
                    for (int copy = 0; copy < form.CopyCount; copy++)
                        AddToSnapShot(snapShot, form.Copy(copy), copy);
                    break;
            }
        }
    }
}
