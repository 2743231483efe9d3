// Stand-in for the host tax engine: ProFileTL.Client.IGPClient (members the module, file and carry-forward
// classes call on a return: last year's return is read through this interface).
namespace ProFileTL.Client
{
    public partial interface IGPClient
    {
        object ObjectPointer { get; }
        ProFileTL.Field.FieldFlags ChangeMode { get; set; }
        ProFileTL.FormSet.IGPFormSet GPFormSet { get; }
        ProFileTL.Group.IGroup GetGroup(string name);
        void CarryForwardDefaults(IGPClient carryForwardClient);
        /// <summary>The amount of a field by its path ("T1Info.R[4]", "T1Info[4]").</summary>
        decimal Get_RealField(string path);
        Intuit.Tax.Engine.File.IFileFormRecord GetExplorerSelectionRecord(Intuit.Tax.Engine.Field.TFieldRef fieldRef, bool create);
        /// <summary>Adds this return's snapshot items (its variance lines) to the snapshot given.</summary>
        void BuildSnapShot(ProFileTL.Snapshot.ISnapShot snapShot, byte snapShotType, IGPClient target);
    }
}
