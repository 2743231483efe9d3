// Stand-in for the host tax engine: ProFileTL.Language.IGPLanguageSet, one language of a form set.
using ProFileTL.Collection;
using ProFileTL.Language;
using ProFileTL.Field;

namespace ProFileTL.Language
{
    public partial interface IGPLanguageSet
    {
        ISparseStrings Strings { get; }
        ushort LanguageID { get; }
        string FormatDecimalSeparator { get; set; }
        string FormatThousandSeparator { get; set; }
        string Disclaimer { get; set; }
        string NoYesString { get; set; }
        char[] MapMask { get; }
        IFieldDictionaryItem FindIFieldDictionaryItem(IFieldCode fieldCode);
        IFieldDictionaryItem FindLineInformation(ILineNumber lineNumber, bool exact);
        string GetFieldDescription(ProFileTL.Client.IGPClient client, IFieldDictionaryItem item, FieldPrefix prefix, string suffix);
        void OpenResource(System.Reflection.Assembly assembly, string resourcePath, string prefix, int signature);
    }
}
