// Stand-in for the host tax engine: ProFileTL.Client.IGPClient, a return as the host and the plug-ins see it.
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Language;

namespace ProFileTL.Client
{
    public partial interface IGPClient
    {
        /// <summary>The object behind the interface (the module's client class).</summary>
        object ObjectPointer { get; }
        IGPFile Owner { get; }
        IGPFormSet GPFormSet { get; }
        IGPLanguageSet GPLanguageSet { get; }
        ISparseStrings ResourceStrings { get; }
        FieldFlags ChangeMode { get; set; }
        string InvoiceNumber { get; set; }
        IGPClientNotification GPClientNotification { get; }
        int CallBackDelphiPointer { get; }
        IGroup GetGroup(string name);
        ISingleGroup GroupByFieldCode(IFieldCode fieldCode, bool create = false);
        decimal Get_RealField(string path);
        void AssignInvoiceNumber();
        void CarryForwardDefaults(IGPClient carryForwardClient);
        Intuit.Tax.Engine.Client.TSnapShotList SnapShotList { get; }
        void BuildSnapShot(ProFileTL.Snapshot.ISnapShot snapShot, byte snapShotType, IGPClient forClient);
    }
}
