// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, the members a module's client class
// overrides. The bases give the host's neutral answer (nothing to add, nothing to print, no colours, no queries).
using System.IO;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Misc;
using ProFileTL.Variant;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient
    {
        public virtual string ClientID => string.Empty;
        public virtual string ClientName => string.Empty;
        public virtual string EmailAddress => string.Empty;
        public virtual string ModuleNamespaceName => GetType().Namespace;
        /// <summary>The first and last day of the return's year, as TDateTime day numbers (0 when unknown).</summary>
        public virtual int YearStart => 0;
        public virtual int YearEnd => 0;
        public virtual int GetYearEnd() => YearEnd;

        /// <summary>Runs before each calculation of the file.</summary>
        public virtual void PreCalculate()
        {
        }

        /// <summary>Whether the host may take that action on the return (the module refuses what its licence does not allow).</summary>
        public virtual bool AllowAction(AllowClientAction action) => true;

        public virtual CanQueryFlags1 CanQuery1 => 0;
        public virtual CanQueryFlags2 CanQuery2 => 0;
        public virtual CanQueryFlags3 CanQuery3 => 0;

        /// <summary>Sets the office's defaults on a return carried forward from that client.</summary>
        public virtual void CarryForwardDefaults(IGPClient carryForwardClient)
        {
        }

        /// <summary>Copies a form to, or pastes it from, the stream; false when the module does not copy that form.</summary>
        public virtual bool CopyOrPasteForm(int formID, int formNo, COPAction action, ref string signature, Stream stream) => false;

        public virtual THTMLColorSet GetFormColor(IFormInformationAbstract formInformation) => null;
        public virtual string GetPageHeader(int param, ushort flags, ushort languageID) => string.Empty;
        public virtual string GetPreparerInfo(int index) => string.Empty;
        public virtual bool IsInvoiceForm(int formID) => false;
        /// <summary>The provinces (one bit each) whose lines apply to the return.</summary>
        public virtual uint GetProvinceMask() => 0;

        /// <summary>Copies the office's preparer details into the return.</summary>
        public virtual void TransferPreparerInfo()
        {
        }

        /// <summary>Takes one amount from a personal finance program into the return.</summary>
        public virtual void ImportQuickenDataItem(string profileCode, int incomeExpense, double amount)
        {
        }

        /// <summary>Runs before the spouse leaves the file.</summary>
        public virtual void PreUncouple()
        {
        }

        /// <summary>The fields a OnePay licence locks (the module fills in names, values, types and lengths).</summary>
        public virtual IGPVariantArray GetOnePayLockedFields() => new TGPVariantArray();

        public virtual void SaveOnePayLockedFieldData(IGPVariantArray fields)
        {
        }

        public virtual long CalculateOnePayChallenge(IGPVariantArray fields) => 0;
    }
}
