// Stand-in for the host tax engine: ProFileTL.FormSet.IGPFormSet, a module's form set as its clients see it
// (texts, language sets, options, data structure, field dictionary, plug-in registry).
using System.Collections.Generic;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.Language;
using ProFileTL.Options;

namespace ProFileTL.FormSet
{
    public partial interface IGPFormSet
    {
        ISparseStrings Strings { get; }
        ISparseStrings ResourceStrings { get; }
        IGPLanguageSet GetLanguageSet(LanguageType languageType);
        IGPLanguageSet GetLanguageSet(LanguageType languageType, bool create);
        /// <summary>Adds the names of the family's returns (each with its return) to the list.</summary>
        void OpenReturns(ProFileTL.File.IGPFile file, Intuit.Tax.Engine.Misc.TLineList list);
        ushort GetLanguageID(LanguageType languageType);
        int GetFormIDFromUniqueName(string uniqueName);
        /// <summary>The form id of a form named in the form set, looked up in that language (-1: any language).</summary>
        int GetFormIDFromUniqueName(string uniqueName, int language);
        bool Get_GeneralOptionCheckBox(string key);
        int Get_GeneralOptionRadio(string key);
        ProFileTL.EFILE.IGPEFILEOptions EFILEOptions { get; }
        /// <summary>True when the form set runs in the online engine (this host is the desktop one).</summary>
        bool IsOnlineEngine { get; }
        IGPGlobalOptions GlobalOptions { get; }
        Intuit.Tax.Engine.Form.TDataStructure DataStructure { get; }
        IEnumerable<IFieldDictionaryItem> FieldDictionary { get; }
        ILineInformationList LineInformationList { get; }
        IFieldDictionaryItem FindFieldDictionaryItem(IFieldCode fieldCode);
        IFieldDictionaryItem FindLineInformation(ILineNumber lineNumber, bool exact);
        void RegisterPlugIn(System.Type plugInType);
        ProFileTL.Module.IGPServices GPServices { get; }
        Intuit.Tax.Engine.Module.TModuleLicense ModuleLicense { get; }
        ProFileTL.Client.IGPClient FindClientFromList(ProFileTL.File.IFamilyFileList familyFileList, string sin, string firstName, decimal birthDate);
        /// <summary>The office's prices of forms and slips, for the invoice.</summary>
        ProFileTL.Group.ISingleGroup PricingSchedule { get; }
        decimal VarianceThresholdDollar { get; }
        decimal VarianceThresholdPercent { get; }
        int VarianceThresholdAndOrOption { get; }
        bool SuggestDataLock(OClientStatus clientStatus, OEFILEStatus eFileStatus);
        /// <summary>The form set's record of that e-file error, or null.</summary>
        ProFileTL.Audit.TAuditRecord EFILEError(int errorID);
        /// <summary>The form set's record of that EDI (Quebec) error, or null.</summary>
        ProFileTL.Audit.TAuditRecord GetEDIError(string errorCode);
        Intuit.Tax.Engine.Module.TLicenseManager Lima { get; }
        /// <summary>The field code of a field written as "Group.R[4]", "Group[2].S[0]" or "Group[4]" (an amount), the
        /// group found by the evaluator (the return); index is set past the text read.</summary>
        IFieldCode ParseFieldCode(Intuit.Tax.Engine.Client.TGPClient evaluator, string code, ref int index, ref IFieldDictionaryItem info);
    }
}
