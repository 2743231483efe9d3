// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, the members the 2012 module reads: the
// preparer's e-file number, a general option check box, the invoice's global option ids, the change mode of the
// user's edits, whether a form copy is included, and the host's hooks a module overrides (the Quebec TP1 XML
// document, an audit for a field changed online).
using System.Xml.Linq;
using Intuit.Tax.Engine.Form;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Form;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient
    {
        /// <summary>The global options of the invoice by the ids 2012 reads them by (2011 names them in OGlobalOptions).</summary>
        public const int DefGPOMSCOutZoneFeeRate = (int)OGlobalOptions.InvoiceSurchargePercent;
        public const int DefGPOPSTFromWaterFee = (int)OGlobalOptions.InvoiceTaxOnSurcharge;
        public const int DefGPOMSCGSTRate = (int)OGlobalOptions.InvoiceTaxPercent;

        /// <summary>The preparer's e-file number, from the e-file options (blank without them), as 2011 reads it for T183.</summary>
        public string PreparerEfileNumber => GPFormSet?.EFILEOptions?.Option(OEFILEOptions.DOCUMENT_TO_CANADA).AsString ?? string.Empty;

        /// <summary>The change mode of what the user enters: entered values.</summary>
        public FieldFlags UserMode { get; set; } = FieldFlags.Entered;

        /// <summary>A copy that exists is a normal copy of the return; a copy number below zero is not included.</summary>
        public TIncludeFormMask VisibleItem(IFormInformationAbstract formInformation, short copyNo) =>
            copyNo < 0 ? TIncludeFormMask.NotIncluded : TIncludeFormMask.NormalCopy;

        /// <summary>A check box of the module's general options; without a form set, the default given.</summary>
        public bool Get_GeneralOptionCheckBox(string key, bool defaultValue) =>
            GPFormSet?.Get_GeneralOptionCheckBox(key) ?? defaultValue;

        /// <summary>The Quebec TP1 return as an XML document; a client without one returns none.</summary>
        public virtual XDocument BuildTp1XmlDocument(string noPrep, string noReper, string noLogcl, string noSerieLogcl, string noAutoLogcl, bool isTesting) => null;

        /// <summary>Raises the audit for a field changed online; the plain client raises none.</summary>
        public virtual void AddOnlineChangeReviewMarkAudit(IFieldCode fieldCode, OFieldReviewMark fieldReviewMark) { }
    }
}
