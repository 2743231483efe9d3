using System;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T12012.Client;
using ProFileTL.Options;

namespace Intuit.Tax.Canada.T12012.Module;

/// <summary>
/// The 2012 T1 module the host creates: its form set and language sets, options, tabs, the family
/// file it makes and the calculation of that file.
/// </summary>
[Serializable]
public class T12012Module : T1Module
{
    private readonly bool _isOnlineEngine;

    public override bool IsOnlineEngine => _isOnlineEngine;

    public T12012Module() : this(false) { }

    public T12012Module(bool isOnlineEngine, bool skipLicenseCheck = false)
    {
        SkipLicenseChecks = skipLicenseCheck;
        // Both flags are set before LoadFormSet runs.
        _isOnlineEngine = isOnlineEngine;
        // The form set is loaded first: the options tree and the language sets read its strings.
        LoadFormSet(System.Reflection.Assembly.GetExecutingAssembly(), ResourcePath, Prefix, ProfileSupport.Util.WinUtil.DefaultRegistryPath() + "\\2012 T1");

        this.DisplayCents = true;
        PrintOptions = FilePrintOptions.fpoShowBold | FilePrintOptions.fpoShowNA | FilePrintOptions.fpoShowBackLine;
        Initialize_BuildTree(TreeOption);

        var languageSet = GetLanguageSet(ProFileTL.FormSet.LanguageType.lstEnglish);
        // When the English set is absent, its separators and disclaimer are skipped without an
        // error.
        if (languageSet != null)
        {
            languageSet.FormatDecimalSeparator = ".";
            languageSet.FormatThousandSeparator = ",";
            languageSet.Disclaimer = T12012DefaultDisclaimer;
        }

        // A French set that fails to load leaves the module in English, with the error in LaunchErrors.
        languageSet = new Engine.Language.TGPLanguageSet(this);
        try
        {
            languageSet.OpenResource(System.Reflection.Assembly.GetExecutingAssembly(), ResourcePathFRC, Prefix, T12012Main.signature_2012T1_French);
            languageSet.FormatDecimalSeparator = ",";
            languageSet.FormatThousandSeparator = " ";
            // The entries are separated and ended by NUL, with No first and Yes second.
            languageSet.NoYesString = "Non\0Oui\0";
            languageSet.MapMask[(int)Convert.ToInt16('Y')] = 'A';
            languageSet.MapMask[(int)Convert.ToInt16('y')] = 'a';
            languageSet.MapMask[(int)Convert.ToInt16('D')] = 'J';
            languageSet.MapMask[(int)Convert.ToInt16('d')] = 'j';
            languageSet.Disclaimer = T12012DefaultDisclaimerFrench;
        }
        catch (Exception E)
        {
            LaunchErrors += E.Message;
        }
    }

    public override void BuildAuditTabs(Engine.Form.TAuditTabCollection AAuditTabs)
    {
        // The positions run from 0 to 8 in the order the tabs are added.
        AddAuditTab(T12012Main.mstSummary, 0, -1);
        AddAuditTab(T12012Main.mstWarnings, 1, 1);
        AddAuditTab(T12012Main.mstNotices, 2, 2);
        AddAuditTab(T12012Main.mstSignOffs, 3, 12);
        AddAuditTab(T12012Main.mstIssues, 4, 48);
        AddAuditTab(T12012Main.mstOverrides, 5, 64);
        AddAuditTab(T12012Main.mstMemos, 6, 128);
        AddAuditTab(T12012Main.mstEFILE, 7, 768);
        AddAuditTab(T12012Main.mstCarryForwards, 8, 265216);
    }

    public override void BuildFieldTabs(Engine.Field.TFieldTabs fieldTabs)
    {
        var personalInfoTab = new Engine.Field.TFieldTab { TabNameID = T12012Main.mstPersonalInfo };
        personalInfoTab.FormList.Add(T12012Main.fm2012T1Information);
        fieldTabs.Add(personalInfoTab);

        var jacketTab = new Engine.Field.TFieldTab { TabNameID = T12012Main.mstT1Jacket };
        jacketTab.FormList.Add(T12012Main.fm2012T1);
        fieldTabs.Add(jacketTab);

        var schedulesTab = new Engine.Field.TFieldTab { TabNameID = T12012Main.mstT1Schedules };
        foreach (int form in new[] { T12012Main.fm2012Schedule1, T12012Main.fm2012Schedule2, T12012Main.fm2012Schedule3, T12012Main.fm2012Schedule4, T12012Main.fm2012Schedule5, T12012Main.fm2012Schedule7, T12012Main.fm2012Schedule8, T12012Main.fm2012Schedule9, T12012Main.fm2012Schedule11 })
            schedulesTab.FormList.Add(form);
        fieldTabs.Add(schedulesTab);
    }

    public override string CorrectFileID => T12012FileID;

    public override string FileExtension => T12012FileExtension;

    public override string FileExtensionList => T12012FileExtensionList;

    public override string FileExtDescription => T12012FileExtDescription;

    /// <summary>
    /// FileDescription follows ModuleName, so it changes with the licence.
    /// </summary>
    public override string FileDescription => ModuleName;

    public override string ModuleGroup => "T1";

    /// <summary>
    /// Without a valid non-Quebec licence the module is the T1/TP1 one.
    /// </summary>
    public override string ModuleName => ModuleLicense.IsValid && !ModuleLicense.IsQuebec ? T12012ModuleName : TP12012ModuleName;

    public override int ModuleYear => 2012;

    public override ProFileTL.OModuleType ModuleType => ProFileTL.OModuleType.mtT1;

    public override Guid GUID => new Guid("{4DD1F37C-3275-4957-B0E1-0E88BAE46CED}");

    public override int YearEnd => Engine.Misc.DateConst.Dec31of2012;

    /// <summary>
    /// Field 33 of T1Info (next year's rates) is first made the same on both returns; then every
    /// file of the family runs each pass before any file runs the next one.
    /// </summary>
    public override void Calculate(ProFileTL.File.IGPFile @file)
    {
        // The list holds only this file; the spouse is reached through it. The spouse's rates are
        // shared before PreCalculate runs.
        var familyFileList = new Engine.File.TFamilyFileList();
        familyFileList.Add(@file);
        if (@file.SpouseInterface != null)
        {
            ShareNextYearRates(((T12012Client)@file.ClientInterface.ObjectPointer).T1Info, ((T12012Client)@file.SpouseInterface.ObjectPointer).T1Info, 33);
        }
        foreach (ProFileTL.File.IGPFile familyFile in familyFileList)
            familyFile.PreCalculate();
        // PreCalculate runs outside the try, so a failure there skips PostCalculate. Once the
        // passes start, PostCalculate runs for every file even if a pass throws.
        try
        {
            // Each pass is a single bit of the Phases mask (1, 2, 4, 8, 16), so DoCalculate gets
            // one phase per call.
            foreach (uint pass in new uint[] { 1u, 2u, 4u, 8u, 16u })
                foreach (ProFileTL.File.IGPFile familyFile in familyFileList)
                    familyFile.DoCalculate(pass, familyFileList);
        }
        finally
        {
            foreach (ProFileTL.File.IGPFile familyFile in familyFileList)
                familyFile.PostCalculate();
        }
    }

    /// <summary>
    /// The field whose flags hold bit 64 (the spouse's, when both do) is copied to the other, with
    /// the shared-rate bits of its flags.
    /// </summary>
    private static void ShareNextYearRates(Engine.Group.TSingleGroup client, Engine.Group.TSingleGroup spouse, int index)
    {
        // When neither field carries bit 64, or only the client's does, the client's value is
        // copied to the spouse.
        Engine.Group.TSingleGroup source = ((int)spouse.BF[index] & 64) == 64 ? spouse : client;
        Engine.Group.TSingleGroup target = source == spouse ? client : spouse;
        target.B[index] = source.B[index];
        // An AND mask of all bits keeps the target's existing flags. The source's flags, masked
        // with 98336, are only added here and never cleared.
        target.AndOrBF(index, unchecked((ProFileTL.Field.FieldFlags)(-1)), source.BF[index] & (ProFileTL.Field.FieldFlags)98336);
    }

    public override ProFileTL.File.IGPFile CreateGPFile(bool loadTemplate, bool skipLicenseCheck)
    {
        // The new file takes the skipLicenseCheck passed in, not the module's SkipLicenseChecks.
        // The template is loaded only when loadTemplate is true.
        base.CreateGPFile(loadTemplate, skipLicenseCheck);
        var newFile = new File.T12012File(this, skipLicenseCheck);
        if (loadTemplate)
            LoadTemplate(newFile);
        return newFile;
    }

    public override void RegisterPlugIns()
    {
        T12012Attachments.RegisterPlugIns(this);
    }

    /// <summary>
    /// Creates a new client file carrying forward the data of a previous-year (2011) return of the other vendor, as 2011's module
    /// does with 2010's; the new file keeps the module's licence checks.
    /// </summary>
    public ProFileTL.File.IGPFile UploadPreviousYearTurboTaxFile(string fileName)
    {
        var myNewFile = new File.T12012File(this, SkipLicenseChecks);
        new T12011TurboTaxCarryForward().CalcCarryForward(myNewFile, fileName);
        return myNewFile;
    }

    public override ProFileTL.Client.ITaxConstants GetCurrentYearTaxConstants()
    {
        return TaxYearConstants.CurrentYearTaxConstants;
    }

    public override ProFileTL.Client.ITaxConstants GetNextYearTaxConstants()
    {
        return TaxYearConstants.NextYearTaxConstants;
    }

    public static readonly string ModuleNamespaceName = "T12012";
    public static readonly string Prefix = "2012T1";
    public static readonly string ResourcePath = "Intuit.Tax.Canada.T12012.Forms.2012T1.GRS";
    public static readonly string ResourcePathFRC = "Intuit.Tax.Canada.T12012.Forms.2012T1.frc_res";

    public static readonly string T12012FileID = "SAMPLEFILEX\r\u001A";
    public static readonly string T12012FileExtension = ".12T";
    public static readonly string T12012FileExtensionList = "*.12T";
    public static readonly string T12012ModuleName = "2012 T1";
    public static readonly string TP12012ModuleName = "2012 T1/TP1";
    public static readonly string T12012FileExtDescription = "2012 T1 (" + T12012FileExtensionList + ")";
    public static readonly int T12012CalculationVersion = 4352;
    public static readonly string T12012DefaultDisclaimer = "Prepared without audit based on information provided by the taxpayer.";
    public static readonly string T12012DefaultDisclaimerFrench = "Préparé sans vérification des données du contribuable.";

    public static readonly string ElectionsCanadaKey = "ElectionsCanada";
    public static readonly string ForeignPropertyKey = "ForeignProperty";
    public static readonly string SalutationKey = "Salutation";
    public static readonly string CasualValue = "Casual";
    public static readonly string FormalValue = "Formal";
    public static readonly string CompleteMaximumOASKey = "CompleteMaximumOAS";
    public static readonly string RecalculateInvoiceKey = "RecalculateDataLockedInvoice";
    public static readonly string JointClientLetterKey = "JointClientLetter";
    public static readonly string DefaultT1013Key = "DefaultT1013";
    public static readonly string DefaultCarryForwardT1013Key = "DefaultCarryForwardT1013";
    public static readonly string DefaultDiscountedKey = "DefaultDiscounted";
    public static readonly string PreAssessmentReviewKey = "PreAssessmentContact";
    public static readonly string PostAssessmentReviewKey = "PostAssessmentContact";
    public static readonly string ByFaxValue = "ByFax";
    public static readonly string ByMailValue = "ByMail";
    public static readonly string ContactClientValue = "ContactClient";
    public static readonly string ContactValueBlank = "ContactValueBlank";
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
    public static readonly int lsFormal = 0;
    public static readonly int lsCasual = 1;
    public static readonly int Individual = 0;
    public static readonly int Group = 1;
    public static readonly int Business = 2;

    /// <summary>
    /// The module's options: each key the returns read, under the folder the preparer finds it in.
    /// A radio's value is the position of its chosen check, so the checks keep the order the
    /// readers compare with (lsFormal, Individual, Group...).
    /// </summary>
    public void Initialize_BuildTree(ProFileTL.Options.ITreeOption aTreeOption)
    {
        ProFileTL.Options.ITreeOptionAbstract treeRoot = aTreeOption;

        var carryForwardOptions = treeRoot.AddFolder(T12012Main.mstCarryForward, 0, 0);
        carryForwardOptions.AddCheck(ElectionsCanadaKey, T12012Main.mstElectionsCanada, 52284, false);
        carryForwardOptions.AddCheck(ForeignPropertyKey, T12012Main.mstForeignProperty, 52285, false);
        carryForwardOptions.AddCheck(RC59DefaultAccountCFWDKey, T12012Main.mstRC59DefaultAllAccountsCFWD, 52067, false);
        carryForwardOptions.AddCheck(RC59OnLineAuthorizationCFWDKey, T12012Main.mstRC59OnLineAuthorization, 52622, false);
        carryForwardOptions.AddCheck(RC59Level2AuthorizationCFWDKey, T12012Main.mstRC59Level2Authorization, 52623, false);
        // The carry-forward and new-file folders share one layout but store under their own keys,
        // so each folder keeps its own default.
        AddMR69(carryForwardOptions, MR69KeyDefaultCarryForward, MR69AuthorizationCarryForward, MR69PowerOfAttorneyCarryForward, MR69NoneCarryForward);
        AddT1013(carryForwardOptions, DefaultCarryForwardT1013Key, T1013Level2AuthorizationCFWDKey, T1013AuthorizationTypeCFWDKey, T1013RepresentativeCFWDKey);

        var newFileOptions = treeRoot.AddFolder(T12012Main.mstNewFiles, 0, 0);
        newFileOptions.AddCheck(RC59DefaultAccountKey, T12012Main.mstRC59DefaultAllAccounts, 52067, false);
        newFileOptions.AddCheck(RC59OnLineAuthorization, T12012Main.mstRC59OnLineAuthorization, 52622, false);
        newFileOptions.AddCheck(RC59Level2Authorization, T12012Main.mstRC59Level2Authorization, 52068, false);
        newFileOptions.AddCheck(DefaultDiscountedKey, T12012Main.mstDefaultDiscounted, 52062, false);
        var language = newFileOptions.AddRadio(LanguageOfCorrespondenceDefault, T12012Main.mstLanguageOfCorrespondenceOption, 0, 0);
        // Blank is position 0 and is checked by default.
        language.AddCheck(LanguageOfCorrespondenceBlank, T12012Main.mstLanguageOfCorrespondenceBlank, 0, true);
        language.AddCheck(LanguageOfCorrespondenceEnglish, T12012Main.mstLanguageOfCorrespondenceEnglish, 0, false);
        language.AddCheck(LanguageOfCorrespondenceFrench, T12012Main.mstLanguageOfCorrespondenceFrench, 0, false);
        AddMR69(newFileOptions, MR69KeyDefault, MR69Authorization, MR69PowerOfAttorney, MR69None);
        AddT1013(newFileOptions, DefaultT1013Key, T1013Level2AuthorizationKey, T1013AuthorizationTypeKey, T1013RepresentativeKey);
        // Both review radios share this layout. Each one's help number is used for the radio
        // itself and for every one of its checks.
        foreach (var (key, caption, help) in new[] { (PreAssessmentReviewKey, T12012Main.mstPreAssessmentReview, 52287), (PostAssessmentReviewKey, T12012Main.mstPostAssessmentReview, 53000) })
        {
            var review = newFileOptions.AddRadio(key, caption, help, 0);
            review.AddCheck(ContactValueBlank, T12012Main.mstLanguageOfCorrespondenceBlank, help, true);
            review.AddCheck(ByFaxValue, T12012Main.mstByFax, help, false);
            review.AddCheck(ByMailValue, T12012Main.mstByMail, help, false);
            review.AddCheck(ContactClientValue, T12012Main.mstContactClient, help, false);
        }

        // Formal is added first and Casual second, so their positions 0 and 1 match lsFormal and
        // lsCasual. The default 0 picks Formal.
        var salutationOptions = treeRoot.AddRadio(SalutationKey, T12012Main.mstSalutationChoice, 51522, 0);
        salutationOptions.AddCheck(FormalValue, T12012Main.mstFormal, 0, false);
        salutationOptions.AddCheck(CasualValue, T12012Main.mstCasual, 0, false);

        var options = treeRoot.AddFolder(T12012Main.mstOptions, 0, 0);
        options.AddCheck(JointClientLetterKey, T12012Main.mstJointClientLetter, 51607, true);

        var calcOptions = treeRoot.AddFolder(T12012Main.mstCalculationOptions, 0, 0);
        calcOptions.AddCheck(CompleteMaximumOASKey, T12012Main.mstCompleteMaximumOAS, 52217, false);
        calcOptions.AddCheck(RecalculateInvoiceKey, T12012Main.mstRecalculateInvoice, 52288, true);

        // The last value is the position of the default check, counted from 0. So 5 gives the
        // client Cream, 4 gives the spouse Pink, and 3 and 2 give LightPurple and LightYellow for
        // the TP1 colours. Reordering the colours changes these defaults.
        foreach (var (key, caption, help, chosen) in new[] { (ClientColourKey, T12012Main.mstClientColour, 52063, 5), (SpouseColourKey, T12012Main.mstSpouseColour, 52064, 4), (ClientTP1ColourKey, T12012Main.mstClientTP1Colour, 52063, 3), (SpouseTP1ColourKey, T12012Main.mstSpouseTP1Colour, 52064, 2) })
        {
            var colour = treeRoot.AddRadio(key, caption, help, chosen);
            colour.AddCheck("LightBlue", T12012Main.mstLightBlue, 0, false);
            colour.AddCheck("LightGreen", T12012Main.mstLightGreen, 0, false);
            colour.AddCheck("LightYellow", T12012Main.mstLightYellow, 0, false);
            colour.AddCheck("LightPurple", T12012Main.mstLightPurple, 0, false);
            colour.AddCheck("Pink", T12012Main.mstPink, 0, false);
            colour.AddCheck("Cream", T12012Main.mstCream, 0, false);
            colour.AddCheck("Silver", T12012Main.mstSilver, 0, false);
            colour.AddCheck("White", T12012Main.mstWhite, 0, false);
        }
    }

    private static void AddMR69(ProFileTL.Options.ITreeOptionAbstract folder, string defaultKey, string authorization, string powerOfAttorney, string none)
    {
        var mr69 = folder.AddRadio(defaultKey, T12012Main.mstMR69Default, 52286, 0);
        mr69.AddCheck(authorization, T12012Main.mstMR69Authorization, 52286, false);
        mr69.AddCheck(powerOfAttorney, T12012Main.mstMR69PowerOfAttorney, 52286, false);
        mr69.AddCheck(none, T12012Main.mstMR69None, 52286, false);
    }

    private static void AddT1013(ProFileTL.Options.ITreeOptionAbstract parent, string defaultKey, string level2Key, string authorizationTypeKey, string representativeKey)
    {
        var folder = parent.AddFolder(T12012Main.mstT1013Options, 0, 0);
        folder.AddCheck(defaultKey, T12012Main.mstDefaultT1013, 52061, false);
        folder.AddCheck(level2Key, T12012Main.mstT1013Level2Authorization, 52061, false);
        var accessType = folder.AddRadio(authorizationTypeKey, T12012Main.mstT1013AuthorizationDefaults, 0, 0);
        accessType.AddCheck(T1013AuthorizationOnline, T12012Main.mstT1013OnlineAccess, 0, true);
        accessType.AddCheck(T1013AuthorizationNotOnline, T12012Main.mstT1013OtherThanOnlineAccess, 0, false);
        var representative = folder.AddRadio(representativeKey, T12012Main.mstT1013RepresentativeDefaults, 0, 0);
        // These are added in the order of the Individual (0), Group (1) and Business (2) constants
        // that readers compare with.
        representative.AddCheck(T1013Individual, T12012Main.mstT1013RepresentativeInd, 0, true);
        representative.AddCheck(T1013Group, T12012Main.mstT1013RepresentativeGroup, 0, false);
        representative.AddCheck(T1013Business, T12012Main.mstT1013RepresentativeBusiness, 0, false);
    }
}
