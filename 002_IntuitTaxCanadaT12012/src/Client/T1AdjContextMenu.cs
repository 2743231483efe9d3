/*
 * Builds context-menu verbs, one for each saved snapshot after the first, and runs the matching
 * build on the client. Verb n maps to snapshot n+1 in GetVerb and in both Execute overrides, so
 * snapshot 0 never gets a verb. With 3 snapshots, verbs 0 and 1 label and build from snapshots 1
 * and 2.
 */
using System;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public class T1AdjContextMenuBase : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override string GetVerb(ProFileTL.Client.IGPClient agpClient, int aVerbId, ProFileTL.Field.IFieldCode aFieldCode, out string hint, out int helpContext, out int aShortCutValue)
        {
            ProFileTL.Collection.ISparseStrings localStrings = agpClient.GPFormSet.Strings;
            ProFileTL.Snapshot.ISnapShotList snapShtList = agpClient.SnapShotList;
            aShortCutValue = 0;
            helpContext = 0;
            // A verb id outside the range gets an empty caption and an empty hint.
            if (aVerbId < snapShtList.Count - 1)
            {
                ProFileTL.Snapshot.ISnapShot snapShot = snapShtList[aVerbId + 1];
                hint = String.Format(localStrings[T12012Main.mstAdjustHint], snapShot.Description);
                return String.Format(localStrings[T12012Main.mstAdjustCaption], snapShot.Description);
            }
            hint = String.Empty;
            return String.Empty;
        }

        public override int GetVerbCount(ProFileTL.Client.IGPClient agpClient, ProFileTL.Field.IFieldCode aFieldCode)
        {
            // The count passed on is the snapshot count minus one, the same bound that GetVerb
            // checks.
            return MathUtil.IFindPos(agpClient.SnapShotList.Count - 1);
        }
    }

    public class T1AdjContextMenu : T1AdjContextMenuBase
    {
        override public void Execute(ProFileTL.Client.IGPClient AGPClient, int AVerbId, ProFileTL.Field.IFieldCode AFieldCode)
        {
            (AGPClient as Client.T12012Client).BuildT1Adj(AFieldCode.CopyNo, AVerbId + 1);
            // Usage is reported only when a notification sink is attached.
            if (AGPClient.GPClientNotification != null)
                AGPClient.GPClientNotification.FeatureUsage(AGPClient, ProFileTL.Client.TFeature.TInterview);
        }
    }

    public class TP1RContextMenu : T1AdjContextMenuBase
    {
        override public void Execute(ProFileTL.Client.IGPClient agpClient, int aVerbId, ProFileTL.Field.IFieldCode aFieldCode)
        {
            (agpClient as Client.T12012Client).BuildTP1R(aFieldCode.CopyNo, aVerbId + 1);
        }
    }
}
