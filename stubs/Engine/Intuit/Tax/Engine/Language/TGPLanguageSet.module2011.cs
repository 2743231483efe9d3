// Stand-in for the host tax engine: Intuit.Tax.Engine.Language.TGPLanguageSet, one language of a form set: its
// strings and number/date formatting. Members the module classes use.
//
// The form set resources are plain UTF-8 text (the module's own stand-in format):
//   id<TAB>text         the string of that id (id: the module's generated constant, a number); text is the rest
//                       of the line, "\n" in it stands for a line break
//   signature<TAB>sig   the set's signature; OpenResource with a signature refuses a set without that one
//   # ... and blank lines are ignored
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Intuit.Tax.Engine.Language
{
    public partial class TGPLanguageSet
    {
        private readonly Intuit.Tax.Engine.Form.TGPFormSet _formSet;

        public TGPLanguageSet(Intuit.Tax.Engine.Form.TGPFormSet formSet)
        {
            _formSet = formSet;
            Strings = new TStringTable(formSet != null && formSet.LanguageSets.Count > 0 ? formSet.LanguageSets[0].Strings : null);
            MapMask = new char[char.MaxValue + 1];
            for (int i = 0; i < MapMask.Length; i++)
                MapMask[i] = (char)i;
        }

        /// <summary>The set's strings; an id it lacks is taken from the form set's first (English) set.</summary>
        public TStringTable Strings { get; }
        public string Signature { get; private set; }
        public string FormatDecimalSeparator { get; set; } = ".";
        public string FormatThousandSeparator { get; set; } = ",";
        public string Disclaimer { get; set; } = string.Empty;
        /// <summary>The words for no and yes, each ended by '\0'.</summary>
        public string NoYesString { get; set; } = "No\0Yes\0";
        /// <summary>Maps each letter of a date mask to this language's letter.</summary>
        public char[] MapMask { get; }

        /// <summary>Reads the language set from the assembly's resource and adds it to the form set's languages.
        /// Throws when the resource is missing, a line is not id/text, or the signature asked for is not the set's.</summary>
        public void OpenResource(Assembly assembly, string resourcePath, string prefix, int signature) => Open(assembly, resourcePath, signature.ToString(CultureInfo.InvariantCulture));

        internal void Open(Assembly assembly, string resourcePath, string signature)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
            {
                if (stream == null)
                    throw new FileNotFoundException("Form set resource not found: " + resourcePath);
                using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                    Load(reader);
            }
            if (signature != null && signature != Signature)
                throw new InvalidDataException("Language set " + resourcePath + " does not have the signature " + signature);
            _formSet?.LanguageSets.Add(this);
        }

        public void Load(TextReader reader)
        {
            string line;
            int lineNumber = 0;
            while ((line = reader.ReadLine()) != null)
            {
                lineNumber++;
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                int tab = line.IndexOf('\t');
                string key = tab < 0 ? line : line.Substring(0, tab);
                string text = tab < 0 ? string.Empty : line.Substring(tab + 1).Replace("\\n", "\n");
                if (key == "signature")
                    Signature = text;
                else if (tab > 0 && int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                    Strings[id] = text;
                else
                    throw new InvalidDataException("Form set line " + lineNumber + " is not id<TAB>text: " + line);
            }
        }
    }
}
