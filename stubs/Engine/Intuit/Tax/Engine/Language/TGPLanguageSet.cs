// Stand-in for the host tax engine: Intuit.Tax.Engine.Language.TGPLanguageSet, one language of a form set: its texts
// (read from the module's embedded resource, in the plain text form described in TGPFormSet.cs) and its
// number/date formats. The first set added to a form set is English, the second French; a text the French set
// lacks is taken from the English one.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.Language;

namespace Intuit.Tax.Engine.Language
{
    public partial class TGPLanguageSet : IGPLanguageSet
    {
        private readonly Form.TGPFormSet FFormSet;
        private readonly TLanguageStrings FStrings;

        public TGPLanguageSet(Form.TGPFormSet formSet)
        {
            FFormSet = formSet;
            FStrings = new TLanguageStrings(formSet.GetLanguageSet(ProFileTL.FormSet.LanguageType.English)?.Strings);
            formSet.AddLanguageSet(this);
            LanguageID = formSet.GetLanguageSet(ProFileTL.FormSet.LanguageType.French) == this ? Form.TGPFormSet.FrenchLanguageID : Form.TGPFormSet.EnglishLanguageID;
            for (int i = 0; i < MapMask.Length; i++)
                MapMask[i] = (char)i;
        }

        public ISparseStrings Strings => FStrings;
        /// <summary>The signature line of the resource (empty when it has none).</summary>
        public string Signature { get; private set; } = string.Empty;
        public ushort LanguageID { get; }
        public string FormatDecimalSeparator { get; set; } = ".";
        public string FormatThousandSeparator { get; set; } = ",";
        public string Disclaimer { get; set; } = string.Empty;
        /// <summary>The words for no and yes, each ended by a NUL.</summary>
        public string NoYesString { get; set; } = "No\0Yes\0";
        /// <summary>The letter shown for each letter of an input mask (a date mask's Y and D in French are A and J).</summary>
        public char[] MapMask { get; } = new char[128];

        /// <summary>Reads the texts of this language from the module's embedded resource. With a signature id
        /// (not -1) the resource must hold a text for it, or it is not this language's resource.</summary>
        public void OpenResource(Assembly assembly, string resourcePath, string prefix, int signature)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
            {
                if (stream == null)
                    throw new FileNotFoundException(string.Format("The resource {0} of {1} is not in the module.", resourcePath, prefix), resourcePath);
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    string line;
                    int lineNo = 0;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lineNo++;
                        if (line.Length == 0 || line[0] == '#')
                            continue;
                        string[] parts = line.Split(new[] { '\t' }, 3);
                        if (parts[0] == "signature" && parts.Length == 2)
                            Signature = parts[1];
                        else if (parts[0] == "@form" && parts.Length == 3 && int.TryParse(parts[1], out int formID))
                            FFormSet.AddForm(formID, parts[2]);
                        else if (parts[0] == "@enum" && parts.Length == 3 && parts[1].Split('.') is string[] field && field.Length == 2)
                            FFormSet.AddFieldItem(new FieldDictionaryItem(TFieldCode.GetFieldCode(int.Parse(field[0]), 0, 0, int.Parse(field[1]), FieldData.Enumerated)) { Items = parts[2].Split('|') });
                        else if (parts[0] == "@combination" && parts.Length == 3 && short.TryParse(parts[1], out short combinationID))
                            foreach (string groupID in parts[2].Split(' '))
                                FFormSet.DataStructure[int.Parse(groupID)].CombinationID = combinationID;
                        else if (parts.Length >= 2 && int.TryParse(parts[0], out int id))
                            FStrings[id] = Unescape(line.Substring(parts[0].Length + 1));
                        else
                            throw new InvalidDataException(string.Format("{0} line {1}: not a form set entry.", resourcePath, lineNo));
                    }
                }
            }
            if (signature != -1 && Signature != signature.ToString(System.Globalization.CultureInfo.InvariantCulture) && !FStrings.Contains(signature))
                throw new InvalidDataException(string.Format("{0} is not the {1} language resource (no signature {2}).", resourcePath, prefix, signature));
        }

        private sealed class TLanguageStrings : ISparseStrings
        {
            private readonly System.Collections.Generic.Dictionary<int, string> FTexts = new System.Collections.Generic.Dictionary<int, string>();
            private readonly ISparseStrings FFallback;

            public TLanguageStrings(ISparseStrings fallback) => FFallback = fallback;

            public string this[int id]
            {
                get => FTexts.TryGetValue(id, out string text) ? text : FFallback?[id] ?? string.Empty;
                set => FTexts[id] = value;
            }

            public bool Contains(int id) => FTexts.ContainsKey(id);
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
                return text;
            var result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    switch (text[i])
                    {
                        case 't': c = '\t'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case '0': c = '\0'; break;
                        default: c = text[i]; break;
                    }
                }
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>What the form set says of the field, or null.</summary>
        public IFieldDictionaryItem FindIFieldDictionaryItem(IFieldCode fieldCode) => FFormSet.FindFieldDictionaryItem(fieldCode);

        public IFieldDictionaryItem FindLineInformation(ILineNumber lineNumber, bool exact) => FFormSet.FindLineInformation(lineNumber, exact);

        /// <summary>The description of a field, after its line number when asked, then the suffix.</summary>
        public string GetFieldDescription(ProFileTL.Client.IGPClient client, IFieldDictionaryItem item, FieldPrefix prefix, string suffix)
        {
            string description = item?.Description ?? string.Empty;
            if (prefix == FieldPrefix.Number && item?.LineNumber != null && item.LineNumber.Line.Length > 0)
                description = item.LineNumber.Line + " " + description;
            return description + (suffix ?? string.Empty);
        }
    }
}
