// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFile, a return file of a module: its client, the
// optional spouse, coupling/uncoupling, calculation through the module, carry-forward and the file header.
// Members that the module's file class (T12011File) and module classes use or override.
using System;
using System.Collections.Generic;
using ProFileTL.Field;
using Intuit.Tax.Engine.Group;
using System.Globalization;
using Intuit.Tax.Engine.Client;
using ProFileTL.Client;
using ProFileTL.File;
using ProFileTL.FormSet;
using ProFileTL.Module;

namespace Intuit.Tax.Engine.File
{
    public partial class TGPFile : IGPFile, IGPFileHeader
    {
        protected IGPFormSet FGPFormSet;
        protected string FFileName = string.Empty;
        protected string FFileIdentificationNumber = string.Empty;
        private readonly TGPFileHeader _header;

        public TGPFile(IGPModule module, bool skipLicenseCheck)
        {
            FGPFormSet = (IGPFormSet)module;
            _header = new TGPFileHeader(module as Intuit.Tax.Engine.Module.TGPModule);
            GPClient = NewGPClient(0, new TClientInformation());
            Initialize();
        }

        public TGPClient GPClient { get; private set; }
        public TGPClient GPSpouse { get; private set; }
        public TGPClient Spouse => GPSpouse;
        public IGPClient ClientInterface => GPClient as IGPClient;
        public IGPClient SpouseInterface => GPSpouse as IGPClient;
        public IGPFormSet GPFormSet => FGPFormSet;
        public Intuit.Tax.Engine.Module.TGPModule GPModule => FGPFormSet as Intuit.Tax.Engine.Module.TGPModule;
        public bool AllowFormBroadcast { get; set; } = true;
        public bool Calculating { get; private set; }
        public int FileVersion { get; set; }
        public int CalculationVersion { get; set; }
        public TGPFileDirectory GPFileDirectory { get; set; }
        public string FileName { get => FFileName; set => FFileName = value ?? string.Empty; }
        public string FileExtension => GPModule?.FileExtension ?? string.Empty;

        protected virtual string CorrectFileID => string.Empty;
        protected virtual int CorrectCalculationVersion => 0;
        public virtual string FileIdentificationNumber { get => FFileIdentificationNumber; set => FFileIdentificationNumber = value; }
        public virtual string FriendlyNames => string.Empty;
        public virtual string ClientNames => string.Empty;
        public virtual string SuggestFileName => FileName;
        public virtual int MaxReturns => 1;

        protected virtual TGPClient NewGPClient(int clientNumber, TClientInformation clientInformation) => null;
        protected virtual Intuit.Tax.Engine.Calculator.ICalculator CreateNewCalculator() => null;
        protected virtual void DoCouple() { }
        protected virtual void DoUnCouple() { }
        protected virtual void DoCarryForward(IGPFile carryForwardFile) { }
        protected virtual void ConvertFileVersion() { }
        protected virtual void SynchronizeSpouse(TSynchronizeSpouseMode synchronizeSpouseMode) { }
        public virtual void Initialize() { }
        public virtual void DoCalculate(uint phases, IFamilyFileList familyFileList) { }
        public virtual bool IsFamilyMember(IGPFile file, FileRelationship fileRelationship, ref int position)
        {
            position = -1;
            return false;
        }
        public virtual void UpdateHeader(IFamilyFileList familyFileList) { }
        public virtual object GenericAction(GenericActionType genericActionType, object parameters) => null;
        public virtual void ReadFromTCS() { }
        public virtual void WriteToTCS() { }

        /// <summary>Adds an empty spouse return to the file (no coupling of data: see Couple).</summary>
        public void AddSpouse()
        {
            if (GPSpouse == null && MaxReturns > 1)
                GPSpouse = NewGPClient(1, new TClientInformation());
        }

        /// <summary>Couples a spouse to the client: adds the spouse return and shares the family's data.</summary>
        public void Couple()
        {
            AddSpouse();
            if (GPSpouse != null)
                DoCouple();
        }

        /// <summary>Uncouples the spouse: the client keeps only its own data and the spouse return leaves the file.</summary>
        public void UnCouple()
        {
            if (GPSpouse == null)
                return;
            DoUnCouple();
            GPSpouse = null;
        }

        /// <summary>Reads a return file in the plain form the stand-in host keeps returns in, one field a line:
        /// "client|spouse&lt;TAB&gt;Group[.copy[.row]]&lt;TAB&gt;R|S|B&lt;TAB&gt;index&lt;TAB&gt;value" (an R value may be a date
        /// yyyy-MM-dd); '#' lines and blank lines are ignored. Each value is set as the editor sets a typed field: flagged as
        /// the user's own entry, its group marked changed. A line "client|spouse&lt;TAB&gt;form&lt;TAB&gt;UniqueName[.copy]" lists
        /// that form (copy) in the return's form explorer, as the user adds it there: the forms the return uses.</summary>
        public void ReadFromFile(string fileName, bool readClients, bool convert, bool template)
        {
            FileName = fileName;
            int lineNumber = 0;
            foreach (string line in System.IO.File.ReadAllLines(fileName))
            {
                lineNumber++;
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                string[] p = line.Split('\t');
                // A formset line sets an office setting, as the host's user does: a price of the invoice's pricing schedule
                // (PricingSchedule, its R fields), an office option by its OGlobalOptions name or number (GlobalOptions), or a
                // detail of the preparer (PreparerInfo, kept with the host's global options).
                if (p.Length == 5 && p[0] == "formset")
                {
                    switch (p[1])
                    {
                        case "PricingSchedule" when p[2] == "R" && int.TryParse(p[3], out int price):
                            ((TSingleGroup)FGPFormSet.PricingSchedule).R[price] = decimal.Parse(p[4], CultureInfo.InvariantCulture);
                            continue;
                        case "GlobalOptions" when p[2] == "S" && Enum.TryParse(p[3], out ProFileTL.OGlobalOptions option):
                            FGPFormSet.GlobalOptions.Option(option).AsString = p[4];
                            continue;
                        case "PreparerInfo" when p[2] == "S" && int.TryParse(p[3], out int detail):
                            FGPFormSet.GlobalOptions.SetPreparerInfo(detail, p[4]);
                            continue;
                    }
                }
                if (p.Length == 3 && (p[0] == "client" || p[0] == "spouse") && p[1] == "form")
                {
                    if (p[0] == "spouse")
                        AddSpouse();
                    TGPClient client = p[0] == "client" ? GPClient : GPSpouse;
                    string[] name = p[2].Split('.');
                    IFieldRef form = client.GetFieldRef("", name[0]);
                    if (form.FormID < 0)
                        throw new System.IO.InvalidDataException(fileName + " line " + lineNumber + ": the form set has no form " + name[0]);
                    if (name.Length > 1)
                        form.CopyNo = short.Parse(name[1], CultureInfo.InvariantCulture);
                    client.MarkFormUsed(form);
                    continue;
                }
                if (p.Length != 5 || (p[0] != "client" && p[0] != "spouse") || !int.TryParse(p[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
                    throw new System.IO.InvalidDataException(fileName + " line " + lineNumber + ": not client|spouse<TAB>group<TAB>R|S|B<TAB>index<TAB>value");
                if (p[0] == "spouse")
                    AddSpouse();
                TSingleGroup group = FieldGroup(p[0] == "client" ? GPClient : GPSpouse, p[1], fileName);
                switch (p[2])
                {
                    case "R":
                        group.R[index] = DateTime.TryParseExact(p[4], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                            ? new Intuit.Tax.ProfileSupport.Misc.TDateTime(date).Value : decimal.Parse(p[4], CultureInfo.InvariantCulture);
                        group.RF[index] = (FieldFlags)group.RF[index] | GlobalFieldFlagType.fAllUser;
                        break;
                    case "S":
                        group.S[index] = p[4];
                        group.SF[index] = (FieldFlags)group.SF[index] | GlobalFieldFlagType.fAllUser;
                        break;
                    case "B":
                        group.B[index] = byte.Parse(p[4], CultureInfo.InvariantCulture);
                        group.BF[index] = (FieldFlags)group.BF[index] | GlobalFieldFlagType.fAllUser;
                        break;
                    default:
                        throw new System.IO.InvalidDataException(fileName + " line " + lineNumber + ": the kind is R, S or B");
                }
                // The editor marks what the user typed in as changed (the group, its copy and its form).
                for (TPrimativeGroup g = group; g != null; g = g.Owner)
                    g.Changes |= FieldFlags.ChangeMade;
            }
            if (convert)
                ConvertFileVersion();
        }

        /// <summary>The group "Name", "Name.copy", "Name.row" or "Name.copy.row" of a return; copies (of the whole
        /// combination) and rows are added up to the one named.</summary>
        public static TSingleGroup FieldGroup(TGPClient client, string path, string fileName)
        {
            string[] p = path.Split('.');
            object group = client.GroupByName(p[0]) ?? throw new System.IO.InvalidDataException(fileName + ": no group " + p[0]);
            for (int i = 1; i < p.Length; i++)
            {
                int n = int.Parse(p[i], CultureInfo.InvariantCulture);
                if (group is TMultiForm form)
                {
                    while (form.CountCombination() <= n)
                        form.AddCombination(FieldFlags.None);
                    group = form.Copy(n);
                }
                else if (group is TExpandingGroup table)
                {
                    table.CheckGroup(n);
                    group = table[n];
                }
            }
            return group as TSingleGroup ?? throw new System.IO.InvalidDataException(fileName + ": " + path + " is not a group of fields (give its copy or row)");
        }

        /// <summary>Starts a calculation: each return of the file gets ready for it (e.g. picks its year's constants).</summary>
        public void PreCalculate()
        {
            Calculating = true;
            GPClient?.PreCalculate();
            GPSpouse?.PreCalculate();
        }
        public void PostCalculate() => Calculating = false;

        /// <summary>Calculates the file (and its family) through its module.</summary>
        public void Calculate() => GPModule.Calculate(this);

        /// <summary>Fills this new file from last year's file.</summary>
        public void CarryForward(IGPFile previousYearFile) => DoCarryForward(previousYearFile);

        public IGPFileHeader Header => _header;
        public ProFileTL.OSoftwareCompany SoftwareCreator { get => _header.SoftwareCreator; set => _header.SoftwareCreator = value; }
        public DateTime YearEnd { get => _header.YearEnd; set => _header.YearEnd = value; }
        public TClientInfoItem ClientInfoItem(int client, int tag) => _header.ClientInfoItem(client, tag);
        void IGPFileHeader.AddSpouse() => AddSpouse();
        public virtual void ReadHeader(ProFileTL.File.IGPBinaryReader binaryReader, IGPFormSet formSet, string correctFileID, bool template)
        {
            _header.ReadHeader(binaryReader, formSet, correctFileID, template);
            FileVersion = _header.FileVersion;
            CalculationVersion = _header.CalculationVersion;
        }

        /// <summary>True when the id has the form "name.ext" with this extension.</summary>
        public static bool IsExpectedFileId(string fileId, string extension)
        {
            return !string.IsNullOrEmpty(fileId) && fileId.EndsWith(extension, StringComparison.OrdinalIgnoreCase) && fileId.Length > extension.Length;
        }

        /// <summary>A file id made of the names and the SIN (digits and letters only) with the extension; the id
        /// given is kept when it already has that form.</summary>
        public static string CalculateFileIdentificationNumber(string fileId, string firstName, string lastName, string sin, string extension)
        {
            if (IsExpectedFileId(fileId, extension))
                return fileId;
            var id = new System.Text.StringBuilder();
            foreach (char c in (lastName ?? string.Empty) + (firstName ?? string.Empty) + (sin ?? string.Empty))
                if (char.IsLetterOrDigit(c))
                    id.Append(char.ToUpperInvariant(c));
            return id.ToString() + extension;
        }
    }
}
