// Stand-in for the host tax engine: ProFileTL.Services.TFormMessageData / TDependantInfo / GPMsgDlgType /
// TGPMsgDlgBtn, what a plug-in passes to the host's messages and dialogs (e.g. to open a dependant's return).
namespace ProFileTL.Services
{
    public enum GPMsgDlgType
    {
        mtWarning,
        mtError,
        mtInformation,
        mtConfirmation,
    }

    public enum TGPMsgDlgBtn
    {
        OK,
        OKCancel,
        YesNo,
    }

    public class TDependantInfo
    {
        public string ClientID { get; set; }
        public string ClientName { get; set; }
        public ProFileTL.FormSet.IGPFormSet GPFormSet { get; set; }
        public ProFileTL.Group.ISingleGroup Dependant { get; set; }
    }

    public class TFormMessageData
    {
        public int GPMessage { get; set; }
        public int TGPClientCOMDelphiPointer { get; set; }
        public TDependantInfo DependantInfo { get; set; }
    }
}
