// Stand-in for the host tax engine: ProFileTL.Module.IGPServices, the host's dialogs and messages that a return's
// plug-ins open (the host's window is absent here: without a host there are no services).
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Services;

namespace ProFileTL.Module
{
    public partial interface IGPServices
    {
        void RunLicenseWizard(IGPClient client, LicenseWizardOptions options);
        void FormMessage(TFormMessageData data);
        int MessageDlg(string message, GPMsgDlgType dialogType, TGPMsgDlgBtn buttons, int helpContext);
        /// <summary>Lets the user pick a line of the list; value is the chosen line's code.</summary>
        bool PickListDialog(IStringList list, ref string value);
        bool PickList3ColsDialog(IStringList list, ref string value);
    }
}
