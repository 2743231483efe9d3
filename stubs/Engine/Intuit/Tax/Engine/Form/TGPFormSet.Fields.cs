// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TGPFormSet, its field dictionary and line information.
// The plainest form set (see TGPFormSet.cs) describes only the enumerated fields its "@enum" entries name, and no
// error records.
using System.Collections.Generic;
using ProFileTL.Field;
using ProFileTL.Language;

namespace Intuit.Tax.Engine.Form
{
    public partial class TGPFormSet
    {
        private readonly TLineInformationList FLineInformationList = new TLineInformationList();

        public IEnumerable<IFieldDictionaryItem> FieldDictionary => FLineInformationList;

        public ILineInformationList LineInformationList => FLineInformationList;

        private readonly Dictionary<IFieldCode, IFieldDictionaryItem> FFieldItems = new Dictionary<IFieldCode, IFieldDictionaryItem>();

        /// <summary>Describes a field (the form set's "@enum" entries: an enumerated field and its choices).</summary>
        public void AddFieldItem(IFieldDictionaryItem item) => FFieldItems[item.FieldCode] = item;

        public IFieldDictionaryItem FindFieldDictionaryItem(IFieldCode fieldCode) =>
            fieldCode != null && FFieldItems.TryGetValue(fieldCode, out IFieldDictionaryItem item) ? item : null;

        public IFieldDictionaryItem FindLineInformation(ILineNumber lineNumber, bool exact) => null;

        /// <summary>The plainest form set holds no e-file or EDI error records.</summary>
        public ProFileTL.Audit.TAuditRecord EFILEError(int errorID) => null;

        public ProFileTL.Audit.TAuditRecord GetEDIError(string errorCode) => null;

        public Module.TLicenseManager Lima { get; } = new Module.TLicenseManager();

        private static readonly System.Text.RegularExpressions.Regex FieldCodeText =
            new System.Text.RegularExpressions.Regex(@"^(\w+)(?:\[(\d+)\])?(?:\.([RSBrsb])\[(\d+)\])?");

        public IFieldCode ParseFieldCode(Client.TGPClient evaluator, string code, ref int index, ref IFieldDictionaryItem info)
        {
            var match = FieldCodeText.Match(code ?? string.Empty);
            Group.TPrimativeGroup group = match.Success ? evaluator?.GroupByName(match.Groups[1].Value) : null;
            if (group == null)
                throw new System.ArgumentException("Not a field of the return: " + code);
            int number = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0;
            index = match.Length;
            if (!match.Groups[3].Success)
                return TFieldCode.GetFieldCode(group.GroupID, 0, 0, number, FieldData.Numeric);
            char kind = char.ToUpperInvariant(match.Groups[3].Value[0]);
            FieldData fdType = kind == 'S' ? FieldData.Alpha : kind == 'B' ? FieldData.Enumerated : FieldData.Numeric;
            return TFieldCode.GetFieldCode(group.GroupID, number, 0, int.Parse(match.Groups[4].Value), fdType);
        }
    }
}
