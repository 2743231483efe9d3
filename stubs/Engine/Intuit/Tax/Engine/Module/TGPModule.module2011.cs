// Stand-in for the host tax engine: Intuit.Tax.Engine.Module.TGPModule, the module base class the host creates
// (members that the module classes T12011Module and T12010TurboTaxCarryForward use or override).
// Host services, directories and the UI are plain: they do nothing or give the neutral answer.
using System;
using System.Collections.Generic;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.File;
using ProFileTL.Manifest;

namespace Intuit.Tax.Engine.Module
{
    public partial class TGPModule : Intuit.Tax.Engine.Form.TGPFormSet, ProFileTL.Module.IGPModule
    {
        public bool SkipLicenseChecks { get; set; }
        public bool DisplayCents { get; set; }
        public ProFileTL.Options.FilePrintOptions PrintOptions { get; set; }
        /// <summary>Errors met while the module started (e.g. a language set that would not load).</summary>
        public string LaunchErrors { get; set; } = string.Empty;
        public ProFileTL.Options.ITreeOption TreeOption { get; } = new ProFileTL.Options.TTreeOption(null, null, 0, 0, 0, false);
        public ProFileTL.Evaluator.TSyntaxEvaluator SyntaxEvaluator { get; } = new ProFileTL.Evaluator.TSyntaxEvaluator();
        /// <summary>The host's services; null when no host runs the module.</summary>
        public ProFileTL.Module.IGPServices GPServices { get; set; }
        public ProFileTL.FileDirectory.IDirectory DirectoryOpen { get; set; }
        public ProFileTL.FileDirectory.IDirectory DirectoryCarryForward { get; set; }
        public ProFileTL.FileDirectory.IDirectory DirectoryOther { get; set; }
        public List<Intuit.Tax.Engine.Form.TAuditTab> AuditTabs { get; } = new List<Intuit.Tax.Engine.Form.TAuditTab>();

        public virtual string CorrectFileID => string.Empty;
        public virtual string DefaultFileDirectory => GetDefaultFileDirectory();
        public virtual FeatureStatusFlags1 FeatureStatus1 => 0;
        public virtual FeatureStatusFlags2 FeatureStatus2 => 0;
        public virtual FeatureStatusFlags3 FeatureStatus3 => 0;
        public virtual string FileExtension => string.Empty;
        public virtual string FileExtensionAutoSave => string.Empty;
        public virtual string FileExtensionBackup => string.Empty;
        public virtual string FileExtensionList => string.Empty;
        public virtual string FileExtensionListBackup => string.Empty;
        public virtual string FileExtDescription => string.Empty;
        public virtual string FileExtDescriptionBackup => string.Empty;
        public virtual string FileDescription => string.Empty;
        public virtual string ModuleGroup => string.Empty;
        public virtual string ModuleIdentifier => ModuleName;
        public virtual string TCSModuleName => string.Empty;
        public virtual string TCSModuleVersion => string.Empty;
        public virtual string ModuleName => string.Empty;
        public virtual string ModuleVersion => GetType().Assembly.GetName().Version.ToString();
        public virtual int ModuleYear => 0;
        public virtual OModuleType ModuleType => 0;
        public virtual OSoftwareCompany SoftwareCreator => 0;
        public virtual IGPManifest PreviousYearModule => null;
        public virtual string QuickStartInfo => string.Empty;
        public virtual DateTime ReleaseDate => DateTime.MinValue;
        public virtual uint ScanPriority => 0;
        public virtual uint DirectoryPriority => 0;
        public virtual Guid GUID => Guid.Empty;
        public virtual string VersionString => ModuleName + "\t" + ModuleVersion;
        public virtual int YearEnd => 0;
        public virtual string SecondaryIndex => "SIN";

        public virtual void BillingClick(object sender) { }
        public virtual void BuildAuditTabs(Intuit.Tax.Engine.Form.TAuditTabCollection auditTabs) { }
        public virtual void BuildFieldTabs(Intuit.Tax.Engine.Field.TFieldTabs fieldTabs) { }
        public void AddAuditTab(int nameId, int imageIndex, int categories)
        {
            AuditTabs.Add(new Intuit.Tax.Engine.Form.TAuditTab { NameID = nameId, ImageIndex = imageIndex, Categories = categories });
        }

        /// <summary>Creates an empty file of this module (the module classes return their own file).</summary>
        public virtual IGPFile CreateGPFile(bool loadTemplate, bool skipLicenseCheck) => null;
        public virtual IGPFileHeader CreateGPFileHeader() => new Intuit.Tax.Engine.File.TGPFileHeader(this);
        public virtual IGPFile CarryForwardFile(string fileName) => null;
        /// <summary>Makes this year's file from last year's: a new file that carries the previous one forward.</summary>
        public virtual IGPFile CarryForwardData(IGPFile previousYearFile)
        {
            IGPFile file = CreateGPFile(true, SkipLicenseChecks);
            file?.CarryForward(previousYearFile);
            return file;
        }
        public virtual void LoadTemplate(IGPFile file) { }
        /// <summary>Calculates a file (all passes) with its family; a module class gives its own pass order.</summary>
        public virtual void Calculate(IGPFile file)
        {
            IFamilyFileList family = GetFamilyFileList(file, 0);
            // Each calculation raises the returns' audits anew.
            if (file is Intuit.Tax.Engine.File.TGPFile gpFile)
                foreach (Intuit.Tax.Engine.Client.TGPClient client in new[] { gpFile.GPClient, gpFile.GPSpouse })
                    client?.Audits.Clear();
            file.PreCalculate();
            try
            {
                file.DoCalculate(uint.MaxValue, family);
            }
            finally
            {
                file.PostCalculate();
            }
        }
        public virtual IGPFileHeader ReadFileHeader(string fileName) => null;
        public virtual IGPClient FindClientFromList(IFamilyFileList familyFileList, string sin, string firstName, decimal birthDate) => null;
        public virtual object GenericAction(GenericActionType genericActionType, object parameters) => null;
        public virtual string GetApprovalCode(string name) => null;
        public virtual string GetDefaultFileDirectory() => string.Empty;
        public virtual ProFileTL.Module.IExportToMenuItem GetExportTo(int index) => null;
        public virtual int GetExportToCount() => 0;
        public virtual IFamilyFileList GetFamilyFileList(IGPFile file, FamilyFileOrder familyFileOrder)
        {
            var list = new Intuit.Tax.Engine.File.TFamilyFileList();
            list.Add(file);
            return list;
        }
        /// <summary>No form is restricted unless the licence is upgraded (the stand-in licence never is).</summary>
        public virtual uint FormRestrictionValue(bool onePayUpgrade) => 0;
        public virtual void GetDatabaseQueryNames(List<string> strings) { }
        public virtual void PrepareModuleDatabaseQuery(int queryIndex, ProFileTL.Form.IGPDBQueryBuilder queryBuilder) { }
        public virtual Intuit.Tax.Engine.Form.TSplashInfo GetSplashInfo(int i) => new Intuit.Tax.Engine.Form.TSplashInfo();
        public virtual void InitializeDirectory(ProFileTL.Module.IRegisterDirectory registerDirectory) { }
        public virtual void RegisterPlugIns() { }
        public virtual ITaxConstants GetCurrentYearTaxConstants() => null;
        public virtual ITaxConstants GetNextYearTaxConstants() => null;
        public virtual ProFileTL.Field.IFieldPlugIn GetNewFieldPlugIn(string fieldPlugInName) => null;
        public virtual Intuit.Tax.Engine.Plugins.IDataPlugIn GetNewDataPlugIn(string dataPlugInName) => null;
        /// <summary>The host's registry of installed modules is absent here, so no module is found by GUID.</summary>
        public IGPManifest CreateGPModule(Guid guid) => null;
        public int GetBaseIcon() => 0;
    }
}
