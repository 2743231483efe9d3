// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TGPFormSet, a module's form set: the texts of its
// language sets, its options (general, e-file and global), its data structure and its plug-in registry.
//
// The form set and each language set are read from a resource embedded in the module, in this plain text form
// (UTF-8, one entry a line; blank lines and lines that start with '#' are skipped):
//
//     <string id><TAB><text>                 the text of a string id (the mst*, ad*, mt*, fm* ids of the module)
//     signature<TAB><signature>              the set's signature (the French set's is the module's signature id)
//     @form<TAB><form id><TAB><unique name>   a form that GetFormIDFromUniqueName finds by its unique name
//     @combination<TAB><id><TAB><group ids>   groups (ids separated by spaces) of one combination in the data structure
//     @enum<TAB><group id>.<index><TAB><choices>   an enumerated field (B[index] of the group) and its choices, split by |
//
// In a text, \t \n \r \0 and \\ stand for a tab, line feed, carriage return, NUL and backslash.
// A language set opened with a signature id must have that signature (or a text for that id), or it is refused.
using System;
using System.Collections.Generic;
using System.Reflection;
using ProFileTL;
using ProFileTL.Collection;
using ProFileTL.FormSet;
using ProFileTL.Language;
using ProFileTL.Options;

namespace Intuit.Tax.Engine.Form
{
    public partial class TGPFormSet : IGPFormSet
    {
        public const ushort EnglishLanguageID = 4105;
        public const ushort FrenchLanguageID = 3084;

        private readonly List<Language.TGPLanguageSet> FLanguageSets = new List<Language.TGPLanguageSet>();
        private readonly Dictionary<string, int> FGeneralOptions = new Dictionary<string, int>();
        private readonly Dictionary<Type, int> FPlugIns = new Dictionary<Type, int>();
        private readonly Dictionary<string, int> FFormsByUniqueName = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private static readonly ISparseStrings NoStrings = new TSparseStrings();

        /// <summary>The language the form set shows (English until French is chosen).</summary>
        public LanguageType Language { get; set; } = LanguageType.English;

        /// <summary>The texts of the language shown.</summary>
        public ISparseStrings Strings => GetLanguageSet(LanguageType.Current)?.Strings ?? NoStrings;

        /// <summary>The texts of the module's resources in the language shown.</summary>
        public ISparseStrings ResourceStrings => Strings;

        public ProFileTL.EFILE.IGPEFILEOptions EFILEOptions { get; } = new TGPOptionList();
        public virtual bool IsOnlineEngine => false;
        public IGPGlobalOptions GlobalOptions { get; } = new TGPGlobalOptions();
        public TDataStructure DataStructure { get; } = new TDataStructure();

        /// <summary>Reads the form set of the module from its embedded resource and makes its English language set;
        /// then the module registers its plug-ins with it.</summary>
        public void LoadFormSet(Assembly assembly, string resourcePath, string prefix, string registryPath)
        {
            var english = new Language.TGPLanguageSet(this);
            english.OpenResource(assembly, resourcePath, prefix, -1);
            (this as Module.TGPModule)?.RegisterPlugIns();
        }

        internal void AddLanguageSet(Language.TGPLanguageSet languageSet) => FLanguageSets.Add(languageSet);

        internal void AddForm(int formID, string uniqueName) => FFormsByUniqueName[uniqueName] = formID;

        /// <summary>The language set of that language: the first set added is English, the second French.</summary>
        public IGPLanguageSet GetLanguageSet(LanguageType languageType)
        {
            if (languageType == LanguageType.Current)
                languageType = Language;
            int index = languageType == LanguageType.French ? 1 : 0;
            return index < FLanguageSets.Count ? FLanguageSets[index] : null;
        }

        /// <summary>The language set of that language; when it is missing, a new (empty) one if create is set.</summary>
        public IGPLanguageSet GetLanguageSet(LanguageType languageType, bool create) =>
            GetLanguageSet(languageType) ?? (create ? new Language.TGPLanguageSet(this) : null);

        public void OpenReturns(ProFileTL.File.IGPFile file, Misc.TLineList list)
        {
            foreach (ProFileTL.File.IGPFile member in file.FamilyFileList(ProFileTL.File.FamilyFileOrder.foPrimaryFirst))
            {
                foreach (ProFileTL.Client.IGPClient client in new[] { member.ClientInterface, member.SpouseInterface })
                {
                    if (client != null)
                        list.AddObject(((Client.TGPClient)client.ObjectPointer).ClientName, client);
                }
            }
        }

        public ushort GetLanguageID(LanguageType languageType)
        {
            if (languageType == LanguageType.Current)
                languageType = Language;
            return languageType == LanguageType.French ? FrenchLanguageID : EnglishLanguageID;
        }

        /// <summary>The form id of a form named in the form set, or -1.</summary>
        public int GetFormIDFromUniqueName(string uniqueName, int language) => GetFormIDFromUniqueName(uniqueName);

        public int GetFormIDFromUniqueName(string uniqueName) => uniqueName != null && FFormsByUniqueName.TryGetValue(uniqueName, out int id) ? id : -1;

        /// <summary>A general option: the value the user set, else the option's default.</summary>
        public bool Get_GeneralOptionCheckBox(string key) => GetGeneralOption(key) != 0;

        public int Get_GeneralOptionRadio(string key) => GetGeneralOption(key);

        public void Set_GeneralOption(string key, int value) => FGeneralOptions[key] = value;

        private int GetGeneralOption(string key) => FGeneralOptions.TryGetValue(key, out int value) ? value : GetGeneralOptionDefault(key);

        /// <summary>The default of an option nobody set (a module gives the defaults of its options tree).</summary>
        protected virtual int GetGeneralOptionDefault(string key) => 0;

        /// <summary>Records a plug-in class of the module (the host creates it by name when a field needs it).</summary>
        public void RegisterPlugIn(Type plugInType)
        {
            if (plugInType != null && !FPlugIns.ContainsKey(plugInType))
                FPlugIns.Add(plugInType, FPlugIns.Count);
        }

        public IEnumerable<Type> PlugIns => FPlugIns.Keys;

        // What the form set answers from the module it is (a form set read on its own has no module).
        ProFileTL.Module.IGPServices IGPFormSet.GPServices => (this as ProFileTL.Module.IGPModule)?.GPServices;

        private static readonly Module.TModuleLicense NoModuleLicense = new Module.TModuleLicense();

        Module.TModuleLicense IGPFormSet.ModuleLicense => (this as Module.TGPModule)?.ModuleLicense ?? NoModuleLicense;

        ProFileTL.Client.IGPClient IGPFormSet.FindClientFromList(ProFileTL.File.IFamilyFileList familyFileList, string sin, string firstName, decimal birthDate) =>
            (this as Module.TGPModule)?.FindClientFromList(familyFileList, sin, firstName, birthDate);

        // The office's settings: prices for the invoice, review thresholds and data locks. None is set until the
        // office sets it.
        public ProFileTL.Group.ISingleGroup PricingSchedule { get; } = new Group.TSingleGroup(null, "PricingSchedule", 1000, 0, 1000);
        public decimal VarianceThresholdDollar { get; set; }
        public decimal VarianceThresholdPercent { get; set; }
        /// <summary>0: a change passes either threshold; 1: it passes both.</summary>
        public int VarianceThresholdAndOrOption { get; set; }
        /// <summary>Whether the office locks a return's data once it is filed.</summary>
        public bool LockDataWhenFiled { get; set; }

        /// <summary>Suggests locking the return's data: when the office asks for it and the return was e-filed.</summary>
        public bool SuggestDataLock(OClientStatus clientStatus, OEFILEStatus eFileStatus) => LockDataWhenFiled && eFileStatus != 0;
    }

    /// <summary>The form set's data structure: for each group id, the combination (set of forms copied together)
    /// that the group belongs to. A group nobody placed makes a combination of its own.</summary>
    public class TDataStructure
    {
        private readonly Dictionary<int, TDataStructureItem> FItems = new Dictionary<int, TDataStructureItem>();

        public TDataStructureItem this[int groupID]
        {
            get
            {
                if (!FItems.TryGetValue(groupID, out TDataStructureItem item))
                {
                    item = new TDataStructureItem { GroupID = groupID, CombinationID = (short)groupID };
                    FItems.Add(groupID, item);
                }
                return item;
            }
        }
    }
}
