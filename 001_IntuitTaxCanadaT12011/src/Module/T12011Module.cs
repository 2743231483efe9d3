/*
 * Defines the 2011 T1 module object, which tells the host how this year's files are named,
 * located, listed, opened and carried forward, and which drives the family-wide calculation. The
 * constructor loads the English and French form resources, sets print and separator options and
 * builds the options tree through Initialize_BuildTree. Calculate first collects the linked family
 * with GetFamilyFileList, which walks up to the top ancestor and then places dependants through
 * the recursive AddFileAndDependants. It then fills each person's optimizer tables by
 * recalculating the whole family with trial transfer amounts and putting the entered amounts back.
 * It finishes with the real calculation passes, chosen by the client's SplitPensionIncome.B[1].
 */
using System;
using System.Collections.Generic;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T12011.Client;
using ProFileTL.Manifest;
using ProFileTL.Options;

namespace Intuit.Tax.Canada.T12011.Module;

/// <summary>
/// Overrides the T1Module hooks for tax year 2011. Its instance state is only the online flag and
/// the cached default directory. The rest is static readonly values used as option keys, file
/// extensions and descriptions.
/// </summary>
[Serializable]
public class T12011Module : T1Module
{
    /// <summary>
    /// Set once in the constructor; IsOnlineEngine reports it, and nothing in this class changes it
    /// afterwards.
    /// </summary>
    private readonly bool _isOnlineEngine;
    
    /// <summary>
    /// Determines if the module is an Online Engine module.
    /// </summary>
    public override bool IsOnlineEngine => _isOnlineEngine;

    /// <summary>
    /// These are the values returned by TCSModuleName and TCSModuleVersion. They are fixed strings
    /// and are not derived from ModuleYear or ModuleVersion.
    /// </summary>
    private const string _TCSModuleName = "CanadaT12011";
    private const string _TCSModuleVersion = "1";


    //Strings we support
    private const string MRQCode = "RQ11-TP57";            //String to retrieve MRQ Code
    /// <summary>
    /// GetApprovalCode compares the requested name against these keys, and hands back MRQCode
    /// either whole or as its last character.
    /// </summary>
    private const string AbbreviatedMRQBarCode = "AbbreviatedMRQBarCode";   //String to retrieve abbreviated MRQ Barcode
    private const string MRQApprovalcode = "MRQApprovalcode";           //String to retrieve the full version of the MRQ Code

    /// <summary>
    /// GetApprovalCode answers a request named UnitTest with the text of UnitTestPass.
    /// </summary>
    private const string UnitTest = "UnitTest";                    //String to retrieve unit test results.
    private const string UnitTestPass = "UnitTestPass";                //Return Value to be used and passed to the unit test framework

    /// <summary>
    /// Casting -1 through unchecked gives a FieldFlags value with every bit set. ShareNextYearRates
    /// passes it to AndOrBF together with the source flags masked by SharedRateFlags, so the flags
    /// handed over contain only bits that are also in SharedRateFlags.
    /// </summary>
    private const ProFileTL.Field.FieldFlags AllFieldFlags = unchecked((ProFileTL.Field.FieldFlags)(-1));
    private const ProFileTL.Field.FieldFlags SharedRateFlags = (ProFileTL.Field.FieldFlags)98336;

    //Variables
    private string _DefaultfileDirectory;

    /// <summary>
    /// Default construction builds a module that is not an online engine and keeps license checks
    /// on.
    /// </summary>
    public T12011Module() : this(false) { }

    /// <summary>
    /// Both flags are assigned before any resources load. Forms come from this assembly's embedded
    /// ResourcePath with Prefix, paired with the default registry path plus "\2011 T1". The English
    /// set is adjusted next. The French set is then loaded into a separate TGPLanguageSet, and a
    /// failure there is only recorded, so construction still completes when the French resource
    /// cannot be opened.
    /// </summary>
    public T12011Module(bool isOnlineEngine, bool skipLicenseCheck = false) 
    {
        SkipLicenseChecks = skipLicenseCheck;
        _isOnlineEngine = isOnlineEngine;
        LoadFormSet(System.Reflection.Assembly.GetExecutingAssembly(), ResourcePath, Prefix, ProfileSupport.Util.WinUtil.DefaultRegistryPath() + "\\2011 T1");
        
        this.DisplayCents = true;
        // PrintOptions is cleared first, so only the bold, N/A and back-line flags end up set,
        // whatever value the base class left in it.
        PrintOptions = 0;
        PrintOptions = PrintOptions | FilePrintOptions.fpoShowBold | FilePrintOptions.fpoShowNA | FilePrintOptions.fpoShowBackLine;
        // Initialize_BuildTree fills the base TreeOption with every option folder and radio group,
        // and it runs before either language set is touched.
        Initialize_BuildTree(TreeOption);

        // When GetLanguageSet returns null, the English separators and disclaimer are left as they
        // were.
        var languageSet = GetLanguageSet(ProFileTL.FormSet.LanguageType.lstEnglish);

        if (languageSet != null)
        {
            languageSet.FormatDecimalSeparator = ".";
            languageSet.FormatThousandSeparator = ",";

            languageSet.Disclaimer = T12011DefaultDisclaimer;      //reset at file level
        }

        // A new language set bound to this module receives the French resources; the English set
        // fetched above is not reused.
        languageSet = new Engine.Language.TGPLanguageSet(this);

        try
        {
            // OpenResource reads the French resource from this assembly using the French main
            // signature. If it throws, the catch skips every French setting below.
            languageSet.OpenResource(System.Reflection.Assembly.GetExecutingAssembly(), ResourcePathFRC, Prefix, Client.T12011Main.signature_2011T1_French);
            languageSet.FormatDecimalSeparator = ",";
            languageSet.FormatThousandSeparator = " ";
            // Two null-terminated entries: the "no" text followed by the "yes" text.
            languageSet.NoYesString = "Non\0Oui\0";
            // MapMask is indexed by character code, so Convert.ToInt16('Y') gives 89 and entry 89
            // now holds 'A'. The same is done for y to a, D to J and d to j.
            languageSet.MapMask[(int)Convert.ToInt16('Y')] = 'A';
            languageSet.MapMask[(int)Convert.ToInt16('y')] = 'a';
            languageSet.MapMask[(int)Convert.ToInt16('D')] = 'J';
            languageSet.MapMask[(int)Convert.ToInt16('d')] = 'j';
            languageSet.Disclaimer = T12011DefaultDisclaimerFrench;     //reset at file level
        }
        catch (Exception E)
        {
            // unable to load from French file Load error messages here (this will cause no assert messages)
            LaunchErrors += E.Message;
        }
        // After all resources are loaded, the SyntaxEvaluator real variable UseBucketPricing is
        // set to 0 for this module.
        SyntaxEvaluator.SetRealVariable("UseBucketPricing", 0, "");
    }

    private static readonly object InstanceLock = new object();

    // Register / Unregister 
    [System.Runtime.InteropServices.ComRegisterFunction()]
    public static void RegisterFunction(Type t)
    {
    }

    /// <summary>
    /// Both COM registration hooks have empty bodies, so registering or unregistering the assembly
    /// with COM adds nothing beyond the default registration.
    /// </summary>
    [System.Runtime.InteropServices.ComUnregisterFunction()]
    public static void UnregisterFunction(Type t)
    {
    }

    /// <summary>
    /// This has the EventHandler shape. GenericAction wraps it in the billing form's context menu
    /// item, and it forwards to the one-argument override.
    /// </summary>
    public void BillingClick(object Sender, EventArgs e)
    {
        BillingClick(Sender);
    }

    /// <summary>
    /// The invoice action on GPServices runs first and the base billing handling only afterwards.
    /// If the invoice call throws, the base handler is not reached.
    /// </summary>
    public override void BillingClick(object Sender)
    {
        GPServices.QuickBooksInvoice();
        base.BillingClick(Sender);
    }

    /// <summary>
    /// Each call registers one audit tab: the second argument is the tab index and the third a mask
    /// value. The indexes do not follow call order, since the EDI tab takes 11 while the
    /// carry-forward tab registered after it takes 8.
    /// </summary>
    public override void BuildAuditTabs(Engine.Form.TAuditTabCollection AAuditTabs)
    {
        AddAuditTab(T12011Main.mstSummary, 0, -1);
        AddAuditTab(T12011Main.mstWarnings, 1, 1);
        AddAuditTab(T12011Main.mstNotices, 2, 2);
        AddAuditTab(T12011Main.mstSignOffs, 3, 12);
        AddAuditTab(T12011Main.mstIssues, 4, 48);
        AddAuditTab(T12011Main.mstOverrides, 5, 64);
        AddAuditTab(T12011Main.mstMemos, 6, 128);
        AddAuditTab(T12011Main.mstEFILE, 7, 768);
        AddAuditTab(T12011Main.mstEDI, 11, 49152);
        AddAuditTab(T12011Main.mstCarryForwards, 8, 265216);
        AddAuditTab(T12011Main.mstTapes, 9, 4096);
        AddAuditTab(T12011Main.mstVariance, 10, 532480);
    }

    /// <summary>
    /// Adds four field tabs in this order: personal information, the T1 jacket, the schedules and
    /// the invoice. Each tab lists the forms it holds, and the schedules tab lists nine schedule
    /// forms in ascending number.
    /// </summary>
    public override void BuildFieldTabs(Engine.Field.TFieldTabs fieldTabs)
    {
        var personalInfoTab = new Engine.Field.TFieldTab { TabNameID = T12011Main.mstPersonalInfo };
        personalInfoTab.FormList.Add(T12011Main.fm2011T1Information);
        fieldTabs.Add(personalInfoTab);

        var jacketTab = new Engine.Field.TFieldTab { TabNameID = T12011Main.mstT1Jacket };
        jacketTab.FormList.Add(T12011Main.fm2011T1);
        fieldTabs.Add(jacketTab);

        var schedulesTab = new Engine.Field.TFieldTab { TabNameID = T12011Main.mstT1Schedules };
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule1);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule2);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule3);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule4);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule5);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule7);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule8);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule9);
        schedulesTab.FormList.Add(T12011Main.fm2011Schedule11);
        fieldTabs.Add(schedulesTab);

        var invoiceTab = new Engine.Field.TFieldTab { TabNameID = T12011Main.mstInvoice };
        invoiceTab.FormList.Add(T12011Main.fm2011T1Billing);
        fieldTabs.Add(invoiceTab);
    }

    /// <summary>
    /// Loads a prior-year file into a fresh module file and converts it with CarryForwardData,
    /// returning the converted file rather than the one read. If CreateGPFile yields null, null is
    /// returned.
    /// </summary>
    public override ProFileTL.File.IGPFile CarryForwardFile(string FileName)
    {
        ProFileTL.File.IGPFile carriedForward = null;
        ProFileTL.File.IGPFile previousYearFile = CreateGPFile(false, true);
        if (previousYearFile != null)
        {
            // Form broadcasting is switched off before ReadFromFile. The header FileName is set
            // after reading and before CarryForwardData runs.
            previousYearFile.AllowFormBroadcast = false;
            previousYearFile.ReadFromFile(FileName, true, true, false);
            ((ProFileTL.File.IGPFileHeader)previousYearFile).FileName = FileName;
            carriedForward = this.CarryForwardData(previousYearFile);
        }
        return carriedForward;
    }

    /// <summary>
    /// Matches one client against the search keys. A non-empty sin decides alone: it is compared
    /// case-insensitively with T1Info.S[1], and names are ignored. Without a sin, both a non-empty
    /// first name and a nonzero birth date are needed, so a name with birthDate 0 gives false. A
    /// client whose ObjectPointer is not a T12011Client makes the cast throw.
    /// </summary>
    private static bool IsMatch(ProFileTL.Client.IGPClient client, string sin, string firstName, decimal birthDate)
    {
        bool isMatch = false;
        var t1Client = (T12011Client)client.ObjectPointer;
        if (!string.IsNullOrEmpty(sin))
        {
            isMatch = string.Compare(sin, t1Client.T1Info.S[1], true) == 0;
        }
        else if (!string.IsNullOrEmpty(firstName) && birthDate != 0)
        {
            isMatch = string.Compare(firstName, t1Client.T1Info.S[3], true) == 0 && birthDate == t1Client.T1Info[3];
        }
        return isMatch;
    }

    /// <summary>
    /// Scans the family list from last to first, checking the client before the spouse within each
    /// file. The first match wins, so a later file in the list is preferred over an earlier one. A
    /// null list, or no match, returns null.
    /// </summary>
    public override ProFileTL.Client.IGPClient FindClientFromList(ProFileTL.File.IFamilyFileList familyFileList, string sin, string firstName, decimal birthDate)
    {
        if (familyFileList != null)
        {
            for (int index = familyFileList.Count - 1; index >= 0; index--)
            {
                ProFileTL.File.IGPFile familyFile = familyFileList[index];
                if (IsMatch(familyFile.ClientInterface, sin, firstName, birthDate))
                    return familyFile.ClientInterface;
                if (familyFile.SpouseInterface != null && IsMatch(familyFile.SpouseInterface, sin, firstName, birthDate))
                    return familyFile.SpouseInterface;
            }
        }
        return null;
    }

    /// <summary>
    /// Answers the two form context menu queries for the billing form: a count of 1, and a single
    /// item whose click runs BillingClick. For any other form, both queries return null. Every
    /// other action type goes to the base class. The catch swallows any exception, including one
    /// from the base call or from casting Parameters to int, and null is then returned.
    /// </summary>
    public override object GenericAction(ProFileTL.Client.GenericActionType genericActionType, object Parameters)
    {
        object result = null;
        try
        {
            switch (genericActionType)
            {
                case ProFileTL.Client.GenericActionType.gatFormContextMenuCount:
                    if ((int)Parameters == T12011Main.fm2011T1Billing)
                        result = 1;
                    break;
                case ProFileTL.Client.GenericActionType.gatFormContextMenuItem:
                    if ((int)Parameters == T12011Main.fm2011T1Billing)
                        result = new Engine.Module.TFormContextMenuItem(Strings[T12011Main.mstCreateQuickBooksInvoiceCaption], null, (int)Parameters, new EventHandler(BillingClick), this, ProFileTL.Client.GenericActionType.gatFormContextMenuItem);
                    break;
                default:
                    return base.GenericAction(genericActionType, Parameters);
            }
        }
        catch (Exception)
        {
        }
        return result;
    }

    /// <summary>
    /// Maps a request name to a code using string.CompareTo. For AbbreviatedMRQBarCode it returns
    /// MRQCode.Substring(Length - 1), the last character of "RQ11-TP57", which is "7". A null Name
    /// compares as greater on every check and falls through to null, as does any unknown name.
    /// </summary>
    public override string GetApprovalCode(string Name)
    {
        if (AbbreviatedMRQBarCode.CompareTo(Name) == 0)
            return MRQCode.Substring(MRQCode.Length - 1);
        if (MRQApprovalcode.CompareTo(Name) == 0)
            return MRQCode;
        if (UnitTest.CompareTo(Name) == 0)
            return UnitTestPass;
        return null;
    }

    public override string CorrectFileID => T12011FileID;

    /// <summary>
    /// The value is computed on first read and cached in _DefaultfileDirectory. It is recomputed
    /// only while the cache is null or empty, so later changes to the tax files folder do not reach
    /// this property.
    /// </summary>
    public override string DefaultFileDirectory
    {
        get
        {
            if (string.IsNullOrEmpty(_DefaultfileDirectory))
                _DefaultfileDirectory = GetDefaultFileDirectory();
            return _DefaultfileDirectory;
        }
    }

    /// <summary>
    /// "2011T1\" is appended straight onto the tax files folder with no separator inserted. The
    /// result is a subfolder path only if that folder string ends with a backslash: C:\Tax\ gives
    /// C:\Tax\2011T1\.
    /// </summary>
    public override string GetDefaultFileDirectory()
    {
        return string.Format("{0}2011T1\\", ProfileSupport.Util.WinUtil.GetMyTaxFilesFolder());
    }

    /// <summary>
    /// Index 0 describes an export to the FX module type and index 1 to T3, each pointing at that
    /// type's current-year module GUID. Any other index returns an item with none of these set.
    /// GetExportToCount reports 2, matching the two cases.
    /// </summary>
    public override ProFileTL.Module.IExportToMenuItem GetExportTo(int index)
    {
        var menuItem = new Engine.Module.TExportToMenuItem();
        switch (index)
        {
            case 0:
                menuItem.Caption = Strings[T12011Main.mstCreateFXCaption];
                menuItem.Hint = Strings[T12011Main.mstCreateFXHint];
                menuItem.Enabled = true;
                menuItem.ModuleGuid = Engine.Util.StructUtil.GetCurrentYearModuleGuid(ProFileTL.OModuleType.mtFX, GPServices);
                break;
            case 1:
                menuItem.Caption = Strings[T12011Main.mstCreateT3Caption];
                menuItem.Hint = Strings[T12011Main.mstCreateT3Hint];
                menuItem.Enabled = true;
                menuItem.ModuleGuid = Engine.Util.StructUtil.GetCurrentYearModuleGuid(ProFileTL.OModuleType.mtT3, GPServices);
                break;
        }
        return menuItem;
    }

    public override int GetExportToCount()
    {
        return 2;
    }

    /// <summary>
    /// Inserts ParentFile into the output list at the position its sort key gives, then recurses
    /// into every remaining open file that IsFamilyMember reports as its dependant. Order holds the
    /// keys parallel to AFamilyFileList. Each placed file is removed from InterfaceList, so it is
    /// not placed twice. APosition goes by reference into IsFamilyMember, so a dependant's key uses
    /// whatever position that call leaves. The return value starts as ALevel &lt; 3 and is replaced
    /// by each recursive call's result.
    /// </summary>
    private static bool AddFileAndDependants(IList<int> Order, IList<ProFileTL.File.IGPFile> InterfaceList, ProFileTL.File.FamilyFileOrder AFamilyFileOrder, IList<ProFileTL.File.IGPFile> AFamilyFileList, ProFileTL.File.IGPFile ParentFile, int ALevel, ref int APosition)
    {
        bool result = ALevel < 3;
        // The level sits above bit 16 and the position below it, so files sort by level first.
        // Level 1 at position 3 gives 65536 + 3 = 65539, which is above any level 0 key whose
        // position is below 65536.
        int sortKey = (ALevel << 16) + APosition;
        int insertAt;
        // In descending order the scan moves right past every larger key, so the new key lands
        // before equal keys. With keys [65539, 3, 1], a new key of 2 is inserted at index 2.
        if (AFamilyFileOrder == ProFileTL.File.FamilyFileOrder.ffoDescending)
        {
            insertAt = 0;
            while (insertAt < Order.Count && sortKey < Order[insertAt])
                insertAt++;
        }
        else
        {
            // In ascending order the scan moves left from the end past every larger key, so the
            // new key lands after equal keys. With keys [1, 3, 65539], a new key of 2 is inserted
            // at index 1.
            insertAt = Order.Count;
            while (insertAt > 0 && sortKey < Order[insertAt - 1])
                insertAt--;
        }
        AFamilyFileList.Insert(insertAt, ParentFile);
        Order.Insert(insertAt, sortKey);
        // Removing the file before the scan below means neither this call nor deeper calls can
        // reach it again.
        InterfaceList.Remove(ParentFile);

        // the list may shrink while dependants are added, so keep the index within its bounds
        for (int index = InterfaceList.Count - 1; index >= 0; index = ProfileSupport.Util.MathUtil.IFindMin(InterfaceList.Count, index) - 1)
        {
            // A worked case of the clamp: with 5 files left and index 4, a recursive call that
            // removes 2 files leaves Count at 3. The next index is then min(3, 4) - 1 = 2 rather
            // than 3, which would now be out of range.
            ProFileTL.File.IGPFile candidate = InterfaceList[index];
            if (ParentFile.IsFamilyMember(candidate, ProFileTL.File.FileRelationship.frDependant, ref APosition))
                result = AddFileAndDependants(Order, InterfaceList, AFamilyFileOrder, AFamilyFileList, candidate, ALevel + 1, ref APosition);
        }
        return result;
    }

    /// <summary>
    /// Builds the ordered family for a file. The pool is the file plus whatever
    /// GPServices.OpenFileList adds. The walk climbs at most three times to the file that has the
    /// current top as a dependant, and the family is then rebuilt downward from that top. If the
    /// walk climbs three times, the list holds the file alone. If AddFileAndDependants returns
    /// false, the file is appended after the members already placed.
    /// </summary>
    public override ProFileTL.File.IFamilyFileList GetFamilyFileList(ProFileTL.File.IGPFile @file, ProFileTL.File.FamilyFileOrder familyFileOrder)
    {
        // The starting file goes in first. Without GPServices the pool holds only this file, and
        // the result is a list with that file alone.
        var openFiles = new Engine.File.TFamilyFileList();
        openFiles.Add(@file);
        if (GPServices != null)
            GPServices.OpenFileList(openFiles);

        // walk up to the top of the family
        ProFileTL.File.IGPFile topFile = @file;
        int generations = 0;
        int position = 0;
        // Each hit makes the candidate the new top, counts a generation and resets index to Count,
        // so after the decrement the scan restarts from the last file. If the file is a dependant
        // of one file that is itself a dependant of another, two restarts leave generations at 2
        // and the top at the second parent. The scan stops once a full pass finds no parent, or
        // when generations reaches 3.
        for (int index = openFiles.Count - 1; index >= 0 && generations < 3; index--)
        {
            ProFileTL.File.IGPFile candidate = openFiles[index];
            if (candidate.IsFamilyMember(topFile, ProFileTL.File.FileRelationship.frDependant, ref position))
            {
                topFile = candidate;
                generations++;
                index = openFiles.Count;
            }
        }

        Engine.File.TFamilyFileList familyFileList;
        // generations can exceed 2 only by reaching 3, the loop's limit.
        if (generations > 2)
        {
            familyFileList = new Engine.File.TFamilyFileList();
            familyFileList.Add(@file);
        }
        else
        {
            var order = new List<int>();
            familyFileList = new Engine.File.TFamilyFileList();
            // position still holds what the last IsFamilyMember call left, and it becomes the
            // starting position for the top file's key.
            if (!AddFileAndDependants(order, openFiles, familyFileOrder, familyFileList, topFile, 0, ref position))
                familyFileList.Add(@file);
        }
        return familyFileList;
    }

    /// <summary>
    /// The base feature bits are always reported. The extra group is added only when the license is
    /// both valid and premier.
    /// </summary>
    public override FeatureStatusFlags1 FeatureStatus1
    {
        get
        {
            int flags = 1 | 2 | 4 | 16 | 32 | 64 | 128 | 524288 | 256 | 1048576 | 65536 | 16777216 | 268435456 | 536870912 | 1073741824 | 1024 | 2048;
            if (ModuleLicense.IsValid && ModuleLicense.IsPremier)
                flags |= 131072 | 262144 | 4194304 | 8388608 | 134217728 | 33554432;
            return (FeatureStatusFlags1)flags;
        }
    }

    public override FeatureStatusFlags2 FeatureStatus2
    {
        get
        {
            int flags = 2 | 1024 | 2048 | 4096;
            return (FeatureStatusFlags2)flags;
        }
    }

    public override FeatureStatusFlags3 FeatureStatus3 => 0;

    public override uint FormRestrictionValue(bool onePayUpgrade)
    {
        return base.FormRestrictionValue(onePayUpgrade);
    }

    public override string FileExtension => T12011FileExtension;

    public override string FileExtensionAutoSave => T12011FileExtensionAutoSave;

    public override string FileExtensionBackup => T12011FileExtensionBackup;

    public override string FileExtensionList => T12011FileExtensionList;

    public override string FileExtensionListBackup => T12011FileExtensionListBackup;

    public override string FileExtDescription => T12011FileExtDescription;

    public override string FileExtDescriptionBackup => T12011FileExtDescriptionBackup;

    /// <summary>
    /// A valid license that is not Quebec selects the T1 description. An invalid license, or a
    /// Quebec one, selects the T1/TP1 description. ModuleName and QuickStartInfo below use the same
    /// test.
    /// </summary>
    public override string FileDescription
    {
        get
        {
            if (ModuleLicense.IsValid && !ModuleLicense.IsQuebec)
                return T12011FileDescription;
            return TP12011FileDescription;
        }
    }

    public override string ModuleGroup => T12011ModuleGroup;

    public override string TCSModuleName => _TCSModuleName;

    public override string TCSModuleVersion => _TCSModuleVersion;

    public override string ModuleName
    {
        get
        {
            if (ModuleLicense.IsValid && !ModuleLicense.IsQuebec)
                return T12011ModuleName;
            return TP12011ModuleName;
        }
    }

    public override int ModuleYear => 2011;

    /// <summary>
    /// Adds one query name, formed from the resource string with the previous and current tax years
    /// as {0} and {1}. PrepareModuleDatabaseQuery uses the same two years in the same order.
    /// </summary>
    public override void GetDatabaseQueryNames(List<string> strings)
    {
        strings.Add(string.Format(ResourceStrings[T12011Main.mstNonReturningClientsQuery], TaxYearConstants.CurrentYearTaxConstants.PreviousTaxYear, TaxYearConstants.CurrentYearTaxConstants.TaxYear));
    }

    public override ProFileTL.OModuleType ModuleType => ProFileTL.OModuleType.mtT1;

    /// <summary>
    /// The base class answer is preferred. Only when it is null is the module with the fixed GUID
    /// below created.
    /// </summary>
    public override IGPManifest PreviousYearModule
    {
        get
        {
            IGPManifest previousYearModule = base.PreviousYearModule;
            if (previousYearModule == null)
                previousYearModule = CreateGPModule(new Guid("C3491DE9-2BB5-4545-8D20-0B6C4011639F"));
            return previousYearModule;
        }
    }

    public override string QuickStartInfo
    {
        get
        {
            string quickStart = "QuickStartTP1";
            if (ModuleLicense.IsValid && !ModuleLicense.IsQuebec)
                quickStart = "QuickStart";
            return quickStart;
        }
    }

    public override DateTime ReleaseDate => ProfileSupport.Misc.IRDConstants.T12011InternalReleaseDate;

    /// <summary>
    /// Makes the two fields at the given indexes agree. If bit 64 of Group2's BF entry is set,
    /// Group2's B value and masked flags are copied into Group1. Otherwise Group1's are copied into
    /// Group2, so Group1 is the source by default. Calculate calls this for index 33 of both
    /// spouses' T1Info.
    /// </summary>
    private static void ShareNextYearRates(Engine.Group.TSingleGroup Group1, int Group1Index, Engine.Group.TSingleGroup Group2, int Group2Index)
    {
        if (((int)Group2.BF[Group2Index] & 64) == 64)
        {
            Group1.B[Group1Index] = Group2.B[Group2Index];
            Group1.AndOrBF(Group1Index, AllFieldFlags, Group2.BF[Group2Index] & SharedRateFlags);
            return;
        }
        Group2.B[Group2Index] = Group1.B[Group1Index];
        Group2.AndOrBF(Group2Index, AllFieldFlags, Group1.BF[Group1Index] & SharedRateFlags);
    }

    private static void PreCalculateFamily(ProFileTL.File.IFamilyFileList familyFileList)
    {
        foreach (ProFileTL.File.IGPFile familyFile in familyFileList)
            familyFile.PreCalculate();
    }

    private static void PostCalculateFamily(ProFileTL.File.IFamilyFileList familyFileList)
    {
        foreach (ProFileTL.File.IGPFile familyFile in familyFileList)
            familyFile.PostCalculate();
    }

    /// <summary>
    /// Each requested pass runs across the whole family before the next one starts. Passes 2 and 4
    /// give pass 2 for every file, then pass 4 for every file. Each DoCalculate call also receives
    /// the family list.
    /// </summary>
    private static void DoCalculatePasses(ProFileTL.File.IFamilyFileList familyFileList, params uint[] passes)
    {
        foreach (uint pass in passes)
        {
            foreach (ProFileTL.File.IGPFile familyFile in familyFileList)
                familyFile.DoCalculate(pass, familyFileList);
        }
    }

    /// <summary>
    /// PreCalculate runs on every file before any pass. PostCalculate runs on every file even when
    /// a pass throws, after which the exception continues to the caller.
    /// </summary>
    private static void RecalculateFamily(ProFileTL.File.IFamilyFileList familyFileList, params uint[] passes)
    {
        PreCalculateFamily(familyFileList);
        try
        {
            DoCalculatePasses(familyFileList, passes);
        }
        finally
        {
            PostCalculateFamily(familyFileList);
        }
    }

    /// <summary>
    /// AssignValues gives the same amount to every referenced field: SplitPensionIncome field 2 and
    /// T1032 field 7 of the client, and, when a spouse exists, the same two fields of the spouse.
    /// </summary>
    private static void AssignSplitPensionAmount(T12011Client client, T12011Client spouse, decimal amount)
    {
        if (spouse != null)
        {
            Engine.Util.StructUtil.AssignValues(new Engine.Util.StructUtil.TValueRef[]
            {
                Engine.Util.StructUtil.ValueRef(client.SplitPensionIncome, 2),
                Engine.Util.StructUtil.ValueRef(client.T1032, 7),
                Engine.Util.StructUtil.ValueRef(spouse.SplitPensionIncome, 2),
                Engine.Util.StructUtil.ValueRef(spouse.T1032, 7)
            }, amount);
        }
        else
        {
            Engine.Util.StructUtil.AssignValues(new Engine.Util.StructUtil.TValueRef[]
            {
                Engine.Util.StructUtil.ValueRef(client.SplitPensionIncome, 2),
                Engine.Util.StructUtil.ValueRef(client.T1032, 7)
            }, amount);
        }
    }

    /// <summary>
    /// Fills the client's split pension calculator. Each row whose RF[0] has bit 64 set holds a
    /// trial amount. The family is recalculated once with nothing transferred and once with the
    /// row's amount, and the row records the results and the change against zero. The entered
    /// amount is then put back but not recalculated here, so the passes Calculate runs next give
    /// the final figures. Other rows are left untouched.
    /// </summary>
    private static void DoT1032OptCalculator(T12011Client Client, T12011Client T1Spouse, ProFileTL.File.IFamilyFileList FamilyFileList)
    {
        for (int rowIndex = 0, rowCount = Client.SplitPensionCalculator.GroupCount; rowIndex < rowCount; rowIndex++)
        {
            Engine.Group.TSingleGroup row = Client.SplitPensionCalculator[rowIndex];
            if (((int)row.RF[0] & 64) != 64)
                continue;

            // The saved amount is read from the client's T1032 field 7 only. Restoring it writes
            // that same value to the spouse's fields as well.
            decimal savedAmount = Client.T1032[7];

            // calculate without any transfer
            AssignSplitPensionAmount(Client, T1Spouse, 0);
            // Each trial runs only passes 2 and 4, with PreCalculate and PostCalculate around
            // them.
            RecalculateFamily(FamilyFileList, 2u, 4u);

            var zeroTransfer = Client.SplitPensionZeroTransfer;
            zeroTransfer[0] = 0;
            // The zero-transfer group is rewritten for every qualifying row from a fresh
            // zero-amount recalculation. Entries [1] and [2] take T1[314] of the client and the
            // spouse, [4] and [5] take T1[328], and [3] and [6] come from Sum over those pairs.
            // Without a spouse, [2] and [5] are 0.
            zeroTransfer[1] = Client.T1[314];
            if (T1Spouse != null)
            {
                zeroTransfer[2] = T1Spouse.T1[314];
                zeroTransfer[5] = T1Spouse.T1[328];
            }
            else
            {
                zeroTransfer[2] = 0;
                zeroTransfer[5] = 0;
            }
            zeroTransfer[3] = zeroTransfer.Sum(1, 2);
            zeroTransfer[4] = Client.T1[328];
            zeroTransfer[6] = zeroTransfer.Sum(4, 5);
            zeroTransfer.S[0] = "0";
            zeroTransfer.S[1] = "0";
            zeroTransfer.S[2] = string.Format("{0:C}", zeroTransfer[3]);
            zeroTransfer.S[3] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(-zeroTransfer[6]));
            zeroTransfer.S[4] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(zeroTransfer[6]));

            // calculate with the amount of this row
            AssignSplitPensionAmount(Client, T1Spouse, row[0]);
            if (row[0] != 0)
            {
                RecalculateFamily(FamilyFileList, 2u, 4u);
                row[1] = Client.T1[314];
                if (T1Spouse != null)
                {
                    row[2] = T1Spouse.T1[314];
                    row[5] = T1Spouse.T1[328];
                }
                else
                {
                    row[2] = 0;
                    row[5] = 0;
                }
                row[3] = row.Sum(1, 2);
                row[4] = Client.T1[328];
                row[6] = row.Sum(4, 5);
                // Entry [7] is the zero-transfer total minus this row's total. With
                // zeroTransfer[6] = 5000 and row[6] = 4200, row[7] = -(4200 - 5000) = 800.
                row[7] = -(row[6] - zeroTransfer[6]);
            }
            else
            {
                // A zero amount skips the second recalculation, so entries 1 to 7 are cleared
                // rather than computed.
                row.ClearReals(new int[] { 1, 2, 3, 4, 5, 6, 7 });
            }
            // The text entries are rebuilt for every qualifying row in the current culture's
            // currency format, whether or not the amount is zero.
            row.S[0] = string.Format("{0:C}", row[0]);
            row.S[1] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(-row[7]));
            row.S[2] = string.Format("{0:C}", row[3]);
            row.S[3] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(-row[6]));
            row.S[4] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(row[6]));

            // restore the amount entered
            AssignSplitPensionAmount(Client, T1Spouse, savedAmount);
        }
    }

    /// <summary>
    /// With a spouse, both TP1ScheduleQ field 21 entries receive the amount through AssignValues.
    /// Without one, only the client's field is set directly.
    /// </summary>
    private static void AssignRetirementIncomeTransfer(T12011Client client, T12011Client clientSpouse, decimal amount)
    {
        if (clientSpouse != null)
        {
            Engine.Util.StructUtil.AssignValues(new Engine.Util.StructUtil.TValueRef[]
            {
                Engine.Util.StructUtil.ValueRef(client.TP1ScheduleQ, 21),
                Engine.Util.StructUtil.ValueRef(clientSpouse.TP1ScheduleQ, 21)
            }, amount);
        }
        else
        {
            client.TP1ScheduleQ[21] = amount;
        }
    }

    /// <summary>
    /// Uses the same trial scheme as DoT1032OptCalculator, applied to
    /// RetirementIncomeTransferCalculator rows. The amount is TP1ScheduleQ field 21, and the
    /// recorded values are TP1[168] and TP1[190]. Each trial recalculates with passes 2, 4, 8 and
    /// 16.
    /// </summary>
    private static void DoTP1QOptCalculator(T12011Client Client, T12011Client T1Spouse, ProFileTL.File.IFamilyFileList FamilyFileList)
    {
        for (int rowIndex = 0, rowCount = Client.RetirementIncomeTransferCalculator.GroupCount; rowIndex < rowCount; rowIndex++)
        {
            Engine.Group.TSingleGroup row = Client.RetirementIncomeTransferCalculator[rowIndex];
            if (((int)row.RF[0] & 64) != 64)
                continue;

            // SplitPensionIncome.B[1] is set to 2 while a row's trials run and reset to 0 once the
            // entered amount is restored. So after the client's own qualifying rows, Calculate
            // finds 0 there and runs its full pass list.
            Client.SplitPensionIncome.B[1] = 2;
            Engine.Client.TGPClient baseClient = Client;
            // The spouse used for assigning amounts and for the zero-transfer group comes from the
            // client's Spouse property, cast only when it is not null.
            T12011Client clientSpouse = baseClient.Spouse != null ? (T12011Client)baseClient.Spouse : null;
            decimal savedAmount = Client.TP1ScheduleQ[21];

            // calculate without any transfer
            AssignRetirementIncomeTransfer(Client, clientSpouse, 0);
            RecalculateFamily(FamilyFileList, 2u, 4u, 8u, 16u);

            var zeroTransfer = Client.RetirementIncomeTransferZeroTransfer;
            zeroTransfer[0] = 0;
            zeroTransfer[1] = Client.TP1[168];
            if (clientSpouse != null)
            {
                zeroTransfer[2] = clientSpouse.TP1[168];
                zeroTransfer[5] = clientSpouse.TP1[190];
            }
            else
            {
                zeroTransfer[2] = 0;
                zeroTransfer[5] = 0;
            }
            zeroTransfer[3] = zeroTransfer.Sum(1, 2);
            zeroTransfer[4] = Client.TP1[190];
            zeroTransfer[6] = zeroTransfer.Sum(4, 5);
            zeroTransfer.S[0] = "0";
            zeroTransfer.S[1] = "0";
            zeroTransfer.S[2] = string.Format("{0:C}", zeroTransfer[3]);
            zeroTransfer.S[3] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(-zeroTransfer[6]));
            zeroTransfer.S[4] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(zeroTransfer[6]));

            // calculate with the amount of this row
            AssignRetirementIncomeTransfer(Client, clientSpouse, row[0]);
            if (row[0] != 0)
            {
                RecalculateFamily(FamilyFileList, 2u, 4u, 8u, 16u);
                row[1] = Client.TP1[168];
                if (T1Spouse != null)
                {
                    row[2] = T1Spouse.TP1[168];
                    row[5] = T1Spouse.TP1[190];
                }
                else
                {
                    row[2] = 0;
                    row[5] = 0;
                }
                row[3] = row.Sum(1, 2);
                row[4] = Client.TP1[190];
                row[6] = row.Sum(4, 5);
                row[7] = -(row[6] - zeroTransfer[6]);
            }
            else
            {
                row.ClearReals(new int[] { 1, 2, 3, 4, 5, 6, 7 });
            }
            row.S[0] = string.Format("{0:C}", row[0]);
            row.S[1] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(-row[7]));
            row.S[2] = string.Format("{0:C}", row[3]);
            row.S[3] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(-row[6]));
            row.S[4] = string.Format("{0:C}", ProfileSupport.Util.MathUtil.CFindPos(row[6]));

            AssignRetirementIncomeTransfer(Client, clientSpouse, savedAmount);
            Client.SplitPensionIncome.B[1] = 0;
        }
    }

    /// <summary>
    /// This is the entry point for recalculating a file, with the family gathered in descending
    /// order. With a spouse, the rates at T1Info index 33 are made to agree, and both optimizer
    /// tables are filled for each spouse in turn, client first. A single filer gets only its own
    /// tables. The final run then depends on the client's SplitPensionIncome.B[1].
    /// </summary>
    public override void Calculate(ProFileTL.File.IGPFile @file)
    {
        try
        {
            ProFileTL.File.IFamilyFileList familyFileList = GetFamilyFileList(@file, ProFileTL.File.FamilyFileOrder.ffoDescending);
            var client = (T12011Client)@file.ClientInterface.ObjectPointer;

            if (@file.SpouseInterface != null)
            {
                var spouse = (T12011Client)@file.SpouseInterface.ObjectPointer;
                ShareNextYearRates(client.T1Info, 33, spouse.T1Info, 33);
                DoT1032OptCalculator(client, spouse, familyFileList);
                DoT1032OptCalculator(spouse, client, familyFileList);
                DoTP1QOptCalculator(client, spouse, familyFileList);
                DoTP1QOptCalculator(spouse, client, familyFileList);
            }
            else
            {
                DoT1032OptCalculator(client, null, familyFileList);
                DoTP1QOptCalculator(client, null, familyFileList);
            }

            // At 0, all five passes 1, 2, 4, 8 and 16 run. Any other value runs only 2 and 4, plus
            // 8 and 16 when the value is 2, so pass 1 is skipped in that branch.
            if (client.SplitPensionIncome.B[1] == 0)
            {
                PreCalculateFamily(familyFileList);
                try
                {
                    try
                    {
                        DoCalculatePasses(familyFileList, 1u, 2u, 4u, 8u, 16u);
                    }
                    catch (Exception e)
                    {
                        // A failure in the passes is logged here with its stack trace and
                        // rethrown. PostCalculateFamily still runs in the finally, and the outer
                        // handler logs the same exception again before rethrowing it.
                        ProfileSupport.Util.LogUtils.WriteLog("T12011Module.Calculate: " + e.Message + "\r\n" + e.StackTrace);
                        throw;
                    }
                }
                finally
                {
                    PostCalculateFamily(familyFileList);
                }
            }
            else
            {
                PreCalculateFamily(familyFileList);
                try
                {
                    try
                    {
                        DoCalculatePasses(familyFileList, 2u, 4u);
                        if (client.SplitPensionIncome.B[1] == 2)
                            DoCalculatePasses(familyFileList, 8u, 16u);
                    }
                    catch (Exception e)
                    {
                        ProfileSupport.Util.LogUtils.WriteLog("T12011Module.Calculate: " + e.Message + "\r\n" + e.StackTrace);
                        throw;
                    }
                }
                finally
                {
                    PostCalculateFamily(familyFileList);
                }
            }
        }
        catch (Exception e)
        {
            // The outer handler also catches failures before the final passes, such as a client
            // object that is not a T12011Client or an error during the optimizer trials, and logs
            // them before rethrowing.
            ProfileSupport.Util.LogUtils.WriteLog("T12011Module.Calculate: " + e.Message + "\r\n" + e.StackTrace);
            throw;
        }
    }

    /// <summary>
    /// The base CreateGPFile runs first but its result is not used; a new T12011File for this
    /// module is returned instead. It gets the template only when loadTemplate is true.
    /// CarryForwardFile calls this with no template and skipLicenseCheck true.
    /// </summary>
    public override ProFileTL.File.IGPFile CreateGPFile(bool loadTemplate, bool skipLicenseCheck)
    {
        base.CreateGPFile(loadTemplate, skipLicenseCheck);
        var newFile = new File.T12011File(this, skipLicenseCheck);
        if (loadTemplate)
            LoadTemplate(newFile);
        return newFile;
    }

    public override uint ScanPriority => T12011ScanPriority;

    /// <summary>
    /// Index 0 gives the main splash bitmap and index 1 the year overlay. Index 2 gives the Special
    /// overlay only when the license is invalid or Quebec; otherwise it, like any other index,
    /// returns an item with no bitmap set. Beta is cleared in every case.
    /// </summary>
    public override Engine.Form.TSplashInfo GetSplashInfo(int i)
    {
        var splashInfo = new Engine.Form.TSplashInfo();
        switch (i)
        {
            case 0:
                splashInfo.BitmapName = "Splash";
                splashInfo.X = 25;
                splashInfo.Y = 59;
                break;
            case 1:
                splashInfo.BitmapName = "Year";
                splashInfo.X = 153;
                splashInfo.Y = 95;
                break;
            case 2:
                if (!ModuleLicense.IsValid || ModuleLicense.IsQuebec)
                {
                    splashInfo.BitmapName = "Special";
                    splashInfo.X = 191;
                    splashInfo.Y = 97;
                }
                break;
        }
        splashInfo.Beta = false;
        return splashInfo;
    }

    /// <summary>
    /// A new Guid is built on every read, but it always holds the same value.
    /// </summary>
    public override Guid GUID => new Guid("{A2C67935-A16E-4557-A6CA-93BC63EE7A70}");

    /// <summary>
    /// The module name and version, separated by a tab character.
    /// </summary>
    public override string VersionString => ModuleName + "\t" + ModuleVersion;

    public override int YearEnd => Engine.Misc.DateConst.Dec31of2011;

    public static readonly string ModuleNamespaceName = "T12011";
    public static readonly string Prefix = "2011T1";
    public static readonly string ResourcePath = "Intuit.Tax.Canada.T12011.Forms.2011T1.GRS";
    public static readonly string ResourcePathFRC = "Intuit.Tax.Canada.T12011.Forms.2011T1.frc_res";

    public static readonly string T12011FileID = "SAMPLEFILEX\r\u001A";
    public static readonly string T12011FileExtension = ".11T";
    public static readonly string T12011FileExtensionAutoSave = ".11A";
    public static readonly string T12011FileExtensionBackup = ".11B";
    public static readonly string T12011FileExtensionList = "*.11T";
    public static readonly string T12011FileExtensionListBackup = "*.11A;*.11B";
    public static readonly string T12011ModuleGroup = "T1";
    public static readonly string T12011ModuleName = "2011 T1";
    public static readonly string T12011FileDescription = "2011 T1";
    public static readonly string T12011FileExtDescription = "2011 ProFile T1 (" + T12011FileExtensionList + ")";
    public static readonly string T12011FileExtDescriptionBackup = "2011 ProFile T1 Backup (" + T12011FileExtensionListBackup + ")";
    public static readonly string TP12011ModuleName = "2011 T1/TP1";
    public static readonly string TP12011FileDescription = "2011 T1/TP1";
    public static readonly string TP12011FileExtDescription = "2011 ProFile T1/TP1 (" + T12011FileExtensionList + ")";
    public static readonly string TP12011FileExtDescriptionBackup = "2011 ProFile T1/TP1 Backup (" + T12011FileExtensionListBackup + ")";
    public static readonly int T12011CalculationVersion = 4352;
    public static readonly uint T12011ScanPriority = 134217728u;
    public static readonly string T12011DefaultDisclaimer = "Prepared without audit based on information provided by the taxpayer.";
    public static readonly string T12011DefaultDisclaimerFrench = "Préparé sans vérification des données du contribuable.";
    public static readonly string FrenchResourceExt = ".FRC";

    public static readonly string SlipDescriptionsKey = "SlipDescriptions";
    public static readonly string DonationDescriptionsKey = "DonationDescriptions";
    public static readonly string FreeFormNotesKey = "FreeFormNotes";
    public static readonly string UniqueNameNotes = "Notes";
    public static readonly string AuthorizationKey = "Authorization";
    public static readonly string ElectionsCanadaKey = "ElectionsCanada";
    public static readonly string ForeignPropertyKey = "ForeignProperty";
    public static readonly string SalutationKey = "Salutation";
    public static readonly string CasualValue = "Casual";
    public static readonly string FormalValue = "Formal";
    public static readonly string CompletePreparerInfoKey = "CompletePreparerInfo";
    public static readonly string CurrentSigningDateKey = "CurrentSigningDate";
    public static readonly string CompleteMaximumOASKey = "CompleteMaximumOAS";
    public static readonly string RecalculateInvoiceKey = "RecalculateDataLockedInvoice";
    public static readonly string CompleteLine6509Key = "CompleteLine6509";
    public static readonly string JointClientLetterKey = "JointClientLetter";
    public static readonly string JointClientInvoiceKey = "JointClientInvoice";
    public static readonly string DefaultT1013Key = "DefaultT1013";
    public static readonly string DefaultCarryForwardT1013Key = "DefaultCarryForwardT1013";
    public static readonly string DefaultDiscountedKey = "DefaultDiscounted";
    public static readonly string PreAssessmentReviewKey = "PreAssessmentContact";
    public static readonly string PostAssessmentReviewKey = "PostAssessmentContact";
    public static readonly string ByFaxValue = "ByFax";
    public static readonly string ByMailValue = "ByMail";
    public static readonly string ContactClientValue = "ContactClient";
    public static readonly string ContactValueBlank = "ContactValueBlank";
    public static readonly string FileNamingKey = "FileNaming";
    public static readonly string ClientColourKey = "ClientColour";
    public static readonly string SpouseColourKey = "SpouseColour";
    public static readonly string ClientTP1ColourKey = "ClientTP1Colour";
    public static readonly string SpouseTP1ColourKey = "SpouseTP1Colour";
    public static readonly string MR69KeyDefault = "MR69Default";
    public static readonly string MR69Authorization = "MR69Authorization";
    public static readonly string MR69PowerOfAttorney = "MR69PowerOfAttorney";
    public static readonly string MR69None = "MR69None";
    public static readonly string RC59DefaultAccountKey = "RC59DefaultAccount";
    public static readonly string RC59OnLineAuthorization = "RC59DefaultOnline";
    public static readonly string RC59Level2Authorization = "RC59Level2";
    public static readonly string RC59DefaultAccountCFWDKey = "RC59DefaultAccountCFWD";
    public static readonly string RC59OnLineAuthorizationCFWDKey = "RC59DefaultOnlineCFWD";
    public static readonly string RC59Level2AuthorizationCFWDKey = "RC59Level2CFWD";
    public static readonly string LanguageOfCorrespondenceDefault = "LanguageOfCorrespondenceDefault";
    public static readonly string LanguageOfCorrespondenceEnglish = "LanguageOfCorrespondenceEnglish";
    public static readonly string LanguageOfCorrespondenceFrench = "LanguageOfCorrespondenceFrench";
    public static readonly string LanguageOfCorrespondenceBlank = "LanguageOfCorrespondenceBlank";
    public static readonly string T1013Level2AuthorizationKey = "T1013Level2AuthorizationII";
    public static readonly string T1013Level2AuthorizationCFWDKey = "T1013Level2AuthorizationCFWD";
    public static readonly string T1013RepresentativeKey = "T1013Representative";
    public static readonly string T1013RepresentativeCFWDKey = "T1013RepresentativeCFWD";
    public static readonly string T1013Individual = "T1013Individual";
    public static readonly string T1013Group = "T1013Group";
    public static readonly string T1013Business = "T1013Business";
    public static readonly string T1013AuthorizationTypeKey = "T1013AuthorizationType";
    public static readonly string T1013AuthorizationTypeCFWDKey = "T1013AuthorizationTypeCFWD";
    public static readonly string T1013AuthorizationOnline = "T1013AuthorizationOnline";
    public static readonly string T1013AuthorizationNotOnline = "T1013AuthorizationNotOnline";
    public static readonly string MR69KeyDefaultCarryForward = "MR69DefaultCarryForward";
    public static readonly string MR69AuthorizationCarryForward = "MR69AuthorizationCarryForward";
    public static readonly string MR69PowerOfAttorneyCarryForward = "MR69PowerOfAttorneyCarryForward";
    public static readonly string MR69NoneCarryForward = "MR69NoneCarryForward";
    public static readonly string DefaultCarryForwardInvoiceDescriptionOfServicesKey = "DefaultCarryForwardInvoiceDescriptionOfServices";
    public static readonly string DefaultCarryForwardT1DDInformationKey = "DefaultCarryForwardT1DDInformation";
    /// <summary>
    /// These small integers follow the order in which the matching choices are added in
    /// Initialize_BuildTree: Formal before Casual, and Individual, Group, Business.
    /// </summary>
    public static readonly int lsFormal = 0;
    public static readonly int lsCasual = 1;
    public static readonly int Individual = 0;
    public static readonly int Group = 1;
    public static readonly int Business = 2;

    /// <summary>
    /// Builds the module's options tree. Each AddCheck passes a string key, a caption ID from
    /// T12011Main, a number and a default checked state. AddRadio creates a group whose children
    /// are its choices, with an integer as the last argument. The keys come from the static strings
    /// above, so changing one of those strings changes the key its option is registered under.
    /// </summary>
    public void Initialize_BuildTree(ProFileTL.Options.ITreeOption aTreeOption)
    {
        ProFileTL.Options.ITreeOptionAbstract treeRoot = aTreeOption;

        // add/change Carry Forward options here
        var carryForwardOptions = treeRoot.AddFolder(Client.T12011Main.mstCarryForward, 0, 0);
        carryForwardOptions.AddCheck(SlipDescriptionsKey, Client.T12011Main.mstSlipDescriptions, 51609, true);
        carryForwardOptions.AddCheck(DonationDescriptionsKey, Client.T12011Main.mstDonationDescriptions, 51610, true);
        carryForwardOptions.AddCheck(FreeFormNotesKey, Client.T12011Main.mstFreeFormNotes, 51611, true);
        carryForwardOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_CarryforwardPreparer, Client.T12011Main.mstCarryForwardPreparer, 52319, false);
        carryForwardOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_CarryforwardPartner, Client.T12011Main.mstCarryForwardPartner, 52320, false);
        carryForwardOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_CarryforwardReviewer, Client.T12011Main.mstCarryForwardReviewer, 0, false);
        carryForwardOptions.AddCheck(AuthorizationKey, Client.T12011Main.mstAuthorization, 52283, false);
        carryForwardOptions.AddCheck(ElectionsCanadaKey, Client.T12011Main.mstElectionsCanada, 52284, false);
        carryForwardOptions.AddCheck(ForeignPropertyKey, Client.T12011Main.mstForeignProperty, 52285, false);
        carryForwardOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_CarryforwardToSameLocation, Client.T12011Main.mstCarryforwardToSameLocation, 0, false);
        carryForwardOptions.AddCheck(RC59DefaultAccountCFWDKey, Client.T12011Main.mstRC59DefaultAllAccountsCFWD, 52067, false);
        carryForwardOptions.AddCheck(RC59OnLineAuthorizationCFWDKey, Client.T12011Main.mstRC59OnLineAuthorization, 52622, false);
        carryForwardOptions.AddCheck(RC59Level2AuthorizationCFWDKey, Client.T12011Main.mstRC59Level2Authorization, 52623, false);
        carryForwardOptions.AddCheck(DefaultCarryForwardInvoiceDescriptionOfServicesKey, Client.T12011Main.mstDefaultDescriptionOfServices, 0, false);
        carryForwardOptions.AddCheck(DefaultCarryForwardT1DDInformationKey, Client.T12011Main.mstDefaultT1DDInformation, 0, false);
        // The carry-forward MR69 group uses its own CarryForward keys, while the new-file group
        // below uses the plain MR69 keys, so the two groups never share a key.
        var mr69CfwdTreeOption = carryForwardOptions.AddRadio(MR69KeyDefaultCarryForward, Client.T12011Main.mstMR69Default, 52286, 0);
        mr69CfwdTreeOption.AddCheck(MR69AuthorizationCarryForward, Client.T12011Main.mstMR69Authorization, 52286, false);
        mr69CfwdTreeOption.AddCheck(MR69PowerOfAttorneyCarryForward, Client.T12011Main.mstMR69PowerOfAttorney, 52286, false);
        mr69CfwdTreeOption.AddCheck(MR69NoneCarryForward, Client.T12011Main.mstMR69None, 52286, false);


        var t1013_cfwd_folder = carryForwardOptions.AddFolder(Client.T12011Main.mstT1013Options, 0, 0);
        t1013_cfwd_folder.AddCheck(DefaultCarryForwardT1013Key, Client.T12011Main.mstDefaultT1013, 52061, false);
        t1013_cfwd_folder.AddCheck(T1013Level2AuthorizationCFWDKey, Client.T12011Main.mstT1013Level2Authorization, 52061, false);
        // The T1013 choice keys (online or not, Individual, Group or Business) are the same
        // strings in the carry-forward and new-file folders. Only the parent radio keys differ:
        // the CFWD ones here and the plain ones under new files.
        var t1013_cfwd_AccessType = t1013_cfwd_folder.AddRadio(T1013AuthorizationTypeCFWDKey, Client.T12011Main.mstT1013AuthorizationDefaults, 0, 0);
        t1013_cfwd_AccessType.AddCheck(T1013AuthorizationOnline, Client.T12011Main.mstT1013OnlineAccess, 0, true);
        t1013_cfwd_AccessType.AddCheck(T1013AuthorizationNotOnline, Client.T12011Main.mstT1013OtherThanOnlineAccess, 0, false);
        var t1013_RepType = t1013_cfwd_folder.AddRadio(T1013RepresentativeCFWDKey, Client.T12011Main.mstT1013RepresentativeDefaults, 0, 0);
        t1013_RepType.AddCheck(T1013Individual, Client.T12011Main.mstT1013RepresentativeInd, 0, true);
        t1013_RepType.AddCheck(T1013Group, Client.T12011Main.mstT1013RepresentativeGroup, 0, false);
        t1013_RepType.AddCheck(T1013Business, Client.T12011Main.mstT1013RepresentativeBusiness, 0, false);

        // add/change New File options here
        var newFileOptions = treeRoot.AddFolder(Client.T12011Main.mstNewFiles, 0, 0);
        newFileOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_DefaultPreparer, Client.T12011Main.mstDefaultPreparer, 52321, true);
        newFileOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_DefaultPartner, Client.T12011Main.mstDefaultPartner, 52322, true);
        newFileOptions.AddCheck(RC59DefaultAccountKey, Client.T12011Main.mstRC59DefaultAllAccounts, 52067, false);
        newFileOptions.AddCheck(RC59OnLineAuthorization, Client.T12011Main.mstRC59OnLineAuthorization, 52622, false);
        newFileOptions.AddCheck(RC59Level2Authorization, Client.T12011Main.mstRC59Level2Authorization, 52068, false);
        newFileOptions.AddCheck(DefaultDiscountedKey, Client.T12011Main.mstDefaultDiscounted, 52062, false);
        var t1013_lang = newFileOptions.AddRadio(LanguageOfCorrespondenceDefault, Client.T12011Main.mstLanguageOfCorrespondenceOption, 0, 0);
        t1013_lang.AddCheck(LanguageOfCorrespondenceBlank, Client.T12011Main.mstLanguageOfCorrespondenceBlank, 0, true);
        t1013_lang.AddCheck(LanguageOfCorrespondenceEnglish, Client.T12011Main.mstLanguageOfCorrespondenceEnglish, 0, false);
        t1013_lang.AddCheck(LanguageOfCorrespondenceFrench, Client.T12011Main.mstLanguageOfCorrespondenceFrench, 0, false);
        var mr69TreeOption = newFileOptions.AddRadio(MR69KeyDefault, Client.T12011Main.mstMR69Default, 52286, 0);
        mr69TreeOption.AddCheck(MR69Authorization, Client.T12011Main.mstMR69Authorization, 52286, false);
        mr69TreeOption.AddCheck(MR69PowerOfAttorney, Client.T12011Main.mstMR69PowerOfAttorney, 52286, false);
        mr69TreeOption.AddCheck(MR69None, Client.T12011Main.mstMR69None, 52286, false);
        var t1013_folder = newFileOptions.AddFolder(Client.T12011Main.mstT1013Options, 0, 0);
        t1013_folder.AddCheck(DefaultT1013Key, Client.T12011Main.mstDefaultT1013, 52061, false);
        t1013_folder.AddCheck(T1013Level2AuthorizationKey, Client.T12011Main.mstT1013Level2Authorization, 52061, false);
        var t1013_AccessType = t1013_folder.AddRadio(T1013AuthorizationTypeKey, Client.T12011Main.mstT1013AuthorizationDefaults, 0, 0);
        t1013_AccessType.AddCheck(T1013AuthorizationOnline, Client.T12011Main.mstT1013OnlineAccess, 0, true);
        t1013_AccessType.AddCheck(T1013AuthorizationNotOnline, Client.T12011Main.mstT1013OtherThanOnlineAccess, 0, false);
        var t1013_repType = t1013_folder.AddRadio(T1013RepresentativeKey, Client.T12011Main.mstT1013RepresentativeDefaults, 0, 0);
        t1013_repType.AddCheck(T1013Individual, Client.T12011Main.mstT1013RepresentativeInd, 0, true);
        t1013_repType.AddCheck(T1013Group, Client.T12011Main.mstT1013RepresentativeGroup, 0, false);
        t1013_repType.AddCheck(T1013Business, Client.T12011Main.mstT1013RepresentativeBusiness, 0, false);
        // The pre- and post-assessment groups reuse ContactValueBlank, ByFaxValue, ByMailValue and
        // ContactClientValue as choice keys, and the blank choice starts checked in both.
        var aPreReview = newFileOptions.AddRadio(PreAssessmentReviewKey, Client.T12011Main.mstPreAssessmentReview, 52287, 0);
        aPreReview.AddCheck(ContactValueBlank, Client.T12011Main.mstLanguageOfCorrespondenceBlank, 52287, true);
        aPreReview.AddCheck(ByFaxValue, Client.T12011Main.mstByFax, 52287, false);
        aPreReview.AddCheck(ByMailValue, Client.T12011Main.mstByMail, 52287, false);
        aPreReview.AddCheck(ContactClientValue, Client.T12011Main.mstContactClient, 52287, false);
        var aPostReview = newFileOptions.AddRadio(PostAssessmentReviewKey, Client.T12011Main.mstPostAssessmentReview, 53000, 0);
        aPostReview.AddCheck(ContactValueBlank, Client.T12011Main.mstLanguageOfCorrespondenceBlank, 52287, true);
        aPostReview.AddCheck(ByFaxValue, Client.T12011Main.mstByFax, 53000, false);
        aPostReview.AddCheck(ByMailValue, Client.T12011Main.mstByMail, 53000, false);
        aPostReview.AddCheck(ContactClientValue, Client.T12011Main.mstContactClient, 53000, false);

        // add/change Salutation options here
        var salutationOptions = treeRoot.AddRadio(SalutationKey, Client.T12011Main.mstSalutationChoice, 51522, 0);
        salutationOptions.AddCheck(FormalValue, Client.T12011Main.mstFormal, 0, false);
        salutationOptions.AddCheck(CasualValue, Client.T12011Main.mstCasual, 0, false);

        // add/change Options options here
        var options = treeRoot.AddFolder(Client.T12011Main.mstOptions, 0, 0);
        options.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_UpdatePreparerInfo, Client.T12011Main.mstUpdatePreparerInfo, 52489, false);
        options.AddCheck(CompletePreparerInfoKey, Client.T12011Main.mstCompletePreparerInfo, 51605, true);
        options.AddCheck(CurrentSigningDateKey, Client.T12011Main.mstCurrentSigningDate, 51606, true);
        options.AddCheck(CompleteLine6509Key, Client.T12011Main.mstCompleteLine6509, 52060, false);
        options.AddCheck(JointClientLetterKey, Client.T12011Main.mstJointClientLetter, 51607, true);
        options.AddCheck(JointClientInvoiceKey, Client.T12011Main.mstJointClientInvoice, 51608, true);
        options.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_CarryforwardFormSelection, Client.T12011Main.mstCarryforwardFormSelectionSettings, 0, true);

        // add/change Calculation options here
        var calcOptions = treeRoot.AddFolder(Client.T12011Main.mstCalculationOptions, 0, 0);
        calcOptions.AddCheck(Engine.Util.StructUtil.ModuleOptionsKey_AllowFamilyLinking, Client.T12011Main.mstAllowFamilyLinking, 52323, true);
        calcOptions.AddCheck(CompleteMaximumOASKey, Client.T12011Main.mstCompleteMaximumOAS, 52217, false);
        calcOptions.AddCheck(RecalculateInvoiceKey, Client.T12011Main.mstRecalculateInvoice, 52288, true);

        // add/change File Naming options here
        var fileNaming = treeRoot.AddRadio(FileNamingKey, Client.T12011Main.mstFileNaming, 51512, 0);
        fileNaming.AddCheck("LongNames", Client.T12011Main.mstLongNames, 0, false);
        fileNaming.AddCheck("LongWithSIN", Client.T12011Main.mstLongWithSIN, 0, false);
        fileNaming.AddCheck("SINOnly", Client.T12011Main.mstSINOnly, 0, false);
        fileNaming.AddCheck("LongUsingSINs", Client.T12011Main.mstLongUsingSINs, 0, false);
        fileNaming.AddCheck("ClientReferenceNumber", Client.T12011Main.mstClientReferenceNumber, 0, false);

        // add/change Client Colour options here
        var clientColour = treeRoot.AddRadio(ClientColourKey, Client.T12011Main.mstClientColour, 52063, 5);
        clientColour.AddCheck("LightBlue", Client.T12011Main.mstLightBlue, 0, false);
        clientColour.AddCheck("LightGreen", Client.T12011Main.mstLightGreen, 0, false);
        clientColour.AddCheck("LightYellow", Client.T12011Main.mstLightYellow, 0, false);
        clientColour.AddCheck("LightPurple", Client.T12011Main.mstLightPurple, 0, false);
        clientColour.AddCheck("Pink", Client.T12011Main.mstPink, 0, false);
        clientColour.AddCheck("Cream", Client.T12011Main.mstCream, 0, false);
        clientColour.AddCheck("Silver", Client.T12011Main.mstSilver, 0, false);
        clientColour.AddCheck("White", Client.T12011Main.mstWhite, 0, false);

        // add/change Spouse Colour options here
        var spouseColour = treeRoot.AddRadio(SpouseColourKey, Client.T12011Main.mstSpouseColour, 52064, 4);
        spouseColour.AddCheck("LightBlue", Client.T12011Main.mstLightBlue, 0, false);
        spouseColour.AddCheck("LightGreen", Client.T12011Main.mstLightGreen, 0, false);
        spouseColour.AddCheck("LightYellow", Client.T12011Main.mstLightYellow, 0, false);
        spouseColour.AddCheck("LightPurple", Client.T12011Main.mstLightPurple, 0, false);
        spouseColour.AddCheck("Pink", Client.T12011Main.mstPink, 0, false);
        spouseColour.AddCheck("Cream", Client.T12011Main.mstCream, 0, false);
        spouseColour.AddCheck("Silver", Client.T12011Main.mstSilver, 0, false);
        spouseColour.AddCheck("White", Client.T12011Main.mstWhite, 0, false);

        // add/change Client TP1 Colour options here
        var clientTP1Colour = treeRoot.AddRadio(ClientTP1ColourKey, Client.T12011Main.mstClientTP1Colour, 52063, 3);
        clientTP1Colour.AddCheck("LightBlue", Client.T12011Main.mstLightBlue, 0, false);
        clientTP1Colour.AddCheck("LightGreen", Client.T12011Main.mstLightGreen, 0, false);
        clientTP1Colour.AddCheck("LightYellow", Client.T12011Main.mstLightYellow, 0, false);
        clientTP1Colour.AddCheck("LightPurple", Client.T12011Main.mstLightPurple, 0, false);
        clientTP1Colour.AddCheck("Pink", Client.T12011Main.mstPink, 0, false);
        clientTP1Colour.AddCheck("Cream", Client.T12011Main.mstCream, 0, false);
        clientTP1Colour.AddCheck("Silver", Client.T12011Main.mstSilver, 0, false);
        clientTP1Colour.AddCheck("White", Client.T12011Main.mstWhite, 0, false);

        // add/change Spouse TP1 Colour options here
        var spouseTP1Colour = treeRoot.AddRadio(SpouseTP1ColourKey, Client.T12011Main.mstSpouseTP1Colour, 52064, 2);
        spouseTP1Colour.AddCheck("LightBlue", Client.T12011Main.mstLightBlue, 0, false);
        spouseTP1Colour.AddCheck("LightGreen", Client.T12011Main.mstLightGreen, 0, false);
        spouseTP1Colour.AddCheck("LightYellow", Client.T12011Main.mstLightYellow, 0, false);
        spouseTP1Colour.AddCheck("LightPurple", Client.T12011Main.mstLightPurple, 0, false);
        spouseTP1Colour.AddCheck("Pink", Client.T12011Main.mstPink, 0, false);
        spouseTP1Colour.AddCheck("Cream", Client.T12011Main.mstCream, 0, false);
        spouseTP1Colour.AddCheck("Silver", Client.T12011Main.mstSilver, 0, false);
        spouseTP1Colour.AddCheck("White", Client.T12011Main.mstWhite, 0, false);
    }

    /// <summary>
    /// Matches the priority passed for the current-year directory in InitializeDirectory; the
    /// carry-forward directory is registered one higher, at 376.
    /// </summary>
    public override uint DirectoryPriority => 375u;

    /// <summary>
    /// Registers two directories with the host. The first, for opening 2011 files, uses
    /// 2011T1DB.GDT in the classic DB folder, the "SIN" argument and this module's default file
    /// folder; it gets the base icon and the basic DB actions. The second points at the 2010
    /// database for carrying files forward. It keeps an icon already assigned and takes the base
    /// icon only when IconIndex is negative.
    /// </summary>
    public override void InitializeDirectory(ProFileTL.Module.IRegisterDirectory aRegisterDirectory)
    {
        string classic = ProfileSupport.Util.WinUtil.GetClassicDBFolder();

        DirectoryOpen = aRegisterDirectory.Execute("T1", "2011 T1", "SIN", classic + "2011T1DB.GDT", GetDefaultFileDirectory(), 375u);
        DirectoryOpen.IconIndex = GetBaseIcon();
        DirectoryOpen.AddGPModule(ProFileTL.FileDirectory.DBActionSet.dbasBasic, this);
        DirectoryOpen.AddContains(this);

        DirectoryCarryForward = aRegisterDirectory.Execute("T1", "2010 T1", "SIN", classic + "2010T1DB.GDT", GetDefaultFileDirectory(), 376u);
        DirectoryCarryForward.AddGPModule(ProFileTL.FileDirectory.DBActionSet.dbasCarryForward, this);
        if (DirectoryCarryForward.IconIndex < 0)
            DirectoryCarryForward.IconIndex = GetBaseIcon();
    }

    /// <summary>
    /// queryIndex is not consulted, so every index gets the same SQL. The query lists clients that
    /// have a module type 1 file for the previous tax year and none for the current one, ordered by
    /// CL_FILEAS and then CL_REFNUM. The two years are formatted in the same order as in
    /// GetDatabaseQueryNames.
    /// </summary>
    public override void PrepareModuleDatabaseQuery(int queryIndex, ProFileTL.Form.IGPDBQueryBuilder queryBuilder)
    {
        queryBuilder.SetSQLQuery(string.Format("SELECT CL_REFNUM, CF_ITEM, CL_FILEAS " +
                                 "FROM CLIENTS INNER JOIN CLIENTFILESV2 " +
                                 "ON (CL_REFNUM=CF_REFNUM) AND (CL_REFNUM IN " +
                                 "(SELECT CF_REFNUM FROM CLIENTFILESV2 WHERE (CF_MODULETYPE = 1) AND (T1_TAXYEAR = {0}))) AND " +
                                 "(CL_REFNUM NOT IN (SELECT CF_REFNUM FROM CLIENTFILESV2 WHERE (CF_MODULETYPE = 1) AND (T1_TAXYEAR = {1}))) " +
                                 "ORDER BY CL_FILEAS, CL_REFNUM",
                                 TaxYearConstants.CurrentYearTaxConstants.PreviousTaxYear,
                                 TaxYearConstants.CurrentYearTaxConstants.TaxYear));
    }

    // Read the file comment area
    public override ProFileTL.File.IGPFileHeader ReadFileHeader(string FileName)
    {
        // Reads only a file's header without loading the return. FileShare.ReadWrite lets the read
        // succeed while another handle has the file open for writing. Any exception, from opening
        // the file to parsing the header, becomes a null result, so a missing file and an
        // unreadable header both give null.
        var fileHeader = CreateGPFileHeader();

        try
        {
            using (var stream = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                var filer = new Engine.File.TGPFiler(stream);
                try
                {
                    fileHeader.FileName = FileName;
                    // ReadHeader gets an empty TGPFormSet and the expected T12011FileID. The
                    // YearEnd set next comes from the current tax constants, not from the file.
                    fileHeader.ReadHeader(new Engine.Misc.GPBinaryReader(filer.Stream), new Engine.Form.TGPFormSet(), T12011FileID, false);
                    // get end of taxation year for user
                    fileHeader.YearEnd = new ProfileSupport.Misc.TDateTime((decimal)TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear).Date;
                }
                finally
                {
                    // ReleaseStream runs before the using block disposes the FileStream, whether
                    // or not ReadHeader threw.
                    filer.ReleaseStream();
                }
            }
        }
        catch (Exception)
        {
            return null;
        }
        return fileHeader;
    }

    public override void RegisterPlugIns()
    {
        Client.T12011Attachments.RegisterPlugIns(this);
    }

    #region Carry Forward
    /// <summary>
    /// Creates a new client file carrying forward the data of a previous-year TurboTax file.
    /// </summary>
    public ProFileTL.File.IGPFile UploadPreviousYearTurboTaxFile(string fileName)
    {
        // The new file skips license checks and gets no template. CalcCarryForward on a new
        // carry-forward helper fills it from fileName, and the helper is not kept.
        var myNewFile = new File.T12011File(this, true);
        new T12010TurboTaxCarryForward().CalcCarryForward(myNewFile, fileName);

        return myNewFile;
    }
    #endregion Carry Forward

    public override ProFileTL.Client.ITaxConstants GetCurrentYearTaxConstants()
    {
        return TaxYearConstants.CurrentYearTaxConstants;
    }

    public override ProFileTL.Client.ITaxConstants GetNextYearTaxConstants()
    {
        return TaxYearConstants.NextYearTaxConstants;
    }

    /// <summary>
    /// Each call maps a plug-in name to a new instance. The match is exact and case-sensitive, and
    /// an unknown or null name returns null.
    /// </summary>
    public override ProFileTL.Field.IFieldPlugIn GetNewFieldPlugIn(string fieldPlugInName)
    {
        switch (fieldPlugInName)
        {
            case "TDonationsTransfer":
                return new Client.TDonationsTransfer();
            case "TDonationsUSTransfer":
                return new Client.TDonationsUSTransfer();
            case "TP1DonationsTransfer":
                return new Client.TP1DonationsTransfer();
            case "TP1DonationsUSTransfer":
                return new Client.TP1DonationsUSTransfer();
            case "TT1SplitPension":
                return new Client.TT1SplitPension();
            case "TTP1SplitPension":
                return new Client.TTP1SplitPension();

            default:
                return null;
        }
    }

    // Read a DataPlugIn object which has no matching FieldPlugIn object
    public override Engine.Plugins.IDataPlugIn GetNewDataPlugIn(string dataPlugInName)
    {
        // Every data plug-in name yields null, so this module never creates a data plug-in that
        // has no matching field plug-in.
        return null;
    }
}
