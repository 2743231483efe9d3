// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TGPFormSet, a module's form set: its language sets
// (English first, then the others a module opens) and the strings of the current language, by id.
// LoadFormSet reads the module's form set from the module assembly's embedded resource, in the plain text form
// TGPLanguageSet.Load reads (see there).
using System.Collections.Generic;
using System.Reflection;
using Intuit.Tax.Engine.Language;

namespace Intuit.Tax.Engine.Form
{
    public partial class TGPFormSet : ProFileTL.FormSet.IGPFormSet
    {
        public List<TGPLanguageSet> LanguageSets { get; } = new List<TGPLanguageSet>();
        /// <summary>The language shown: an index into LanguageSets (0 English).</summary>
        public int CurrentLanguage { get; set; }
        public string Prefix { get; private set; } = string.Empty;
        public string RegistryPath { get; private set; } = string.Empty;

        public TGPLanguageSet GPLanguageSet => CurrentLanguage < LanguageSets.Count ? LanguageSets[CurrentLanguage] : null;
        /// <summary>The strings of the current language set.</summary>
        public TStringTable Strings => GPLanguageSet?.Strings ?? TStringTable.Empty;
        public TStringTable ResourceStrings => Strings;

        /// <summary>The language set of that language (its index in the order the sets were opened), or null.</summary>
        public TGPLanguageSet GetLanguageSet(ProFileTL.FormSet.LanguageType languageType)
        {
            int index = (int)languageType;
            return index >= 0 && index < LanguageSets.Count ? LanguageSets[index] : null;
        }

        /// <summary>Loads the form set (its English language set) from the assembly's resource; throws when the
        /// resource is missing or not a form set.</summary>
        public void LoadFormSet(Assembly assembly, string resourcePath, string prefix, string registryPath)
        {
            Prefix = prefix;
            RegistryPath = registryPath;
            LanguageSets.Clear();
            new TGPLanguageSet(this).Open(assembly, resourcePath, null);
        }
    }
}
