// Stand-in for the host program's services to a module (ProFileTL.Module.IGPServices), as far as a console host goes:
// its dialogs and messages are written to the console; a pick list shows each line's code (its number) and reads the
// chosen code from the console
// (an empty line, or none, cancels). The licence wizard activates nothing: the licence stays as it is. No other
// module is installed beside this one, no other file is open, and there is no accounting program to invoice through.
using System;
using System.IO;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Module;
using ProFileTL.Services;

namespace Host
{
    internal class HostServices : IGPServices
    {
        public void QuickBooksInvoice() => Console.WriteLine("Invoice: no accounting program to send it to.");

        public void OpenFileList(ProFileTL.File.IFamilyFileList fileList) { }

        public Guid GetCurrentYearModuleGuid(OModuleType moduleType) => Guid.Empty;

        public object CopyDocument(object document)
        {
            if (!(document is Stream stream))
                return document;
            var copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            return copy;
        }

        public void RunLicenseWizard(IGPClient client, LicenseWizardOptions options) =>
            Console.WriteLine("Licence wizard ({0}): nothing is activated; the licence stays as it is.", options);

        public void FormMessage(TFormMessageData data) =>
            Console.WriteLine("Message {0:X} to the host{1}", data.GPMessage, data.DependantInfo == null ? "" : ": open the return of "
                + data.DependantInfo.ClientName + " (SIN " + data.DependantInfo.ClientID + ")");

        public int MessageDlg(string message, GPMsgDlgType dialogType, TGPMsgDlgBtn buttons, int helpContext)
        {
            Console.WriteLine("{0}: {1}", dialogType, message);
            return 1;   // the first button (OK, Yes)
        }

        public bool PickListDialog(IStringList list, ref string value) => PickList3ColsDialog(list, ref value);

        public bool PickList3ColsDialog(IStringList list, ref string value)
        {
            Console.WriteLine("Pick list ({0} lines; current: '{1}'):", list.Count, value);
            for (int i = 0; i < list.Count; i++)
                Console.WriteLine("  {0}: {1}", list.GetNumber(i), list[i]);
            Console.Write("Code picked (empty: cancel): ");
            string picked = Console.In.ReadLine()?.Trim();
            Console.WriteLine();
            if (string.IsNullOrEmpty(picked))
                return false;
            value = picked;
            return true;
        }
    }
}
