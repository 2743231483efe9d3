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
        ushort GetLanguageID(LanguageType languageType);
        int GetFormIDFromUniqueName(string uniqueName);
        bool Get_GeneralOptionCheckBox(string key);
        int Get_GeneralOptionRadio(string key);
        ProFileTL.EFILE.IGPEFILEOptions EFILEOptions { get; }
        IGPGlobalOptions GlobalOptions { get; }
        Intuit.Tax.Engine.Form.TDataStructure DataStructure { get; }
        IEnumerable<IFieldDictionaryItem> FieldDictionary { get; }
        ILineInformationList LineInformationList { get; }
        IFieldDictionaryItem FindFieldDictionaryItem(IFieldCode fieldCode);
        IFieldDictionaryItem FindLineInformation(ILineNumber lineNumber, bool exact);
        void RegisterPlugIn(System.Type plugInType);
    }
}
