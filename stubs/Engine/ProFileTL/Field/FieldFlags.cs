// Stand-in for the host tax engine: ProFileTL.Field.FieldFlags, the per-field state bits kept beside each value
// (RF/SF/BF arrays) and the change modes of groups and combinations. Every name the modules use; names that
// mean the same state share its bit.
namespace ProFileTL.Field
{
    [System.Flags]
    public enum FieldFlags
    {
        None = 0, ffNone = None, _fnone = None, NONE = None, Null = None, NoFlags = None, DFTNONE = None, Empty = None,
        Zero = None, IsEmpty = None, And1 = None,

        // bit 0: the value was entered over the calculation (override) / there is data
        HasOverride = 0x1, Overridden = HasOverride, tOverride = HasOverride, HasStringOverride = HasOverride,
        HasUserEntry = HasOverride, Entered = HasOverride, Input = HasOverride,
        ffManual = HasOverride, Manual = HasOverride, SetManual = HasOverride, User1 = HasOverride,
        // bit 1: field used / present
        Used = 0x2, fwtFIELDPRESENT = Used, FoundOnForm = Used, FlagSet = Used, Checked = Used, Stored = Used,
        // bit 2: negative override
        NegOverride = 0x4, ENegative = NegOverride, fgCalcNeg = NegOverride,
        // bit 3: cleared
        Clear = 0x8, ClearField = Clear, _fclear = Clear, Cleared = Clear, ClearAll = Clear, ZeroOut = Clear,
        ffAutoClearSet = Clear, NLOCALZERO = Clear,
        // bit 4: recalculate
        Recalc = 0x10, cExecCalc = Recalc, LexSolve_Values = Recalc, LexSolve_Exec = Recalc, LexRecalc_Conditions = Recalc,
        ForceChange = Recalc,
        // bit 5: modified by the user
        Modified = 0x20, WasModified = Modified, ffChanged = Modified, Dirty = Modified, Updated = Modified,
        Revised = Modified, tChanged = Modified,
        // bit 6: changed (the groups' and combinations' change bit)
        Changed = 0x40, ChangeMade = Changed, AutoChanged = Changed, Mod63 = Changed,
        // bit 7: original value / carried in
        ffOriginal = 0x80, ofOriginalField = ffOriginal, InitVal = ffOriginal, DefVal0 = ffOriginal, rfDefaultUsed = ffOriginal,
        // bit 8: non-resident
        NonResident = 0x100, ForeignField = NonResident,
        // bit 9: user override mode 5
        User5_Overrride = 0x200, User3 = User5_Overrride, Super = User5_Overrride,
        // bit 10: permitted / editable
        Permitted = 0x400, AllowEdit = Permitted, OpenEntry = Permitted, Link_Edit = Permitted, App = Permitted,
        // bit 11: no slip
        FENoSlip = 0x800, Skip = FENoSlip, Exclude = FENoSlip, ENoCalc = FENoSlip, bfNoCalc = FENoSlip,
        // bit 12: amendment
        Amendment = 0x1000, New = Amendment, Added = Amendment, AddPrimary = Amendment,
        // bit 13: read only / locked
        ReadOnly = 0x2000, READONLY = ReadOnly, EditReadOnly = ReadOnly, Lock = ReadOnly, Locked = ReadOnly,
        LockedByCode = ReadOnly, Protected = ReadOnly, EProtect = ReadOnly, ADLocked = ReadOnly, Disabled = ReadOnly,
        UndoLock = ReadOnly, ff_Inhibited = ReadOnly,
        // bit 14: calculated only
        CalcOnly = 0x4000, Calculated = CalcOnly, ffCalculated = CalcOnly, fgCalcField = CalcOnly, bfCalc = CalcOnly,
        bfCalculated = CalcOnly, ADCalc = CalcOnly, _fcalcshow = CalcOnly, Auto = CalcOnly, f_auto = CalcOnly,
        CalculationOverrides = CalcOnly,
        // bit 15: wrong period / invalid
        fWrongPeriod = 0x8000, Invalid = fWrongPeriod, HasError = fWrongPeriod, csERROR = fWrongPeriod, WARN = fWrongPeriod,
        Denied = fWrongPeriod, HasRefusal = fWrongPeriod,
        // bit 16: carried forward
        fForwarded = 0x10000, CarryForward = fForwarded, CF = fForwarded, CFC = fForwarded, cmbCarriedForward = fForwarded,
        // bit 17: comparative load
        cmbComparativeLoad = 0x20000, OnlyIn2009 = cmbComparativeLoad, MatchYear = cmbComparativeLoad,
        // bit 18: client's data
        ffClientData = 0x40000, ChildCopy = ffClientData, RootCombination = ffClientData, EmbeddedOne = ffClientData,
        // bit 19: MUP bit
        MUPBitField = 0x80000, U4Proration = MUPBitField, Optimize = MUPBitField, EnableReferenceTracking = MUPBitField,
        // bit 20: inherited from the spouse
        Inherited = 0x100000, MatchSpouse = Inherited, SpouseCarryForward = Inherited, SetPartner = Inherited,
        ffLinked = Inherited, Gathered = Inherited,
        // bit 21: linked with an exact share
        ffLinkedExactShare = 0x200000, cmbUnequalAddition = ffLinkedExactShare,
        // bit 22: hidden
        _fhide = 0x400000, Temporary = _fhide, ShowMessage = _fhide,
        // bit 23: totals
        IsTotal = 0x800000, TotalRequired = IsTotal, Required = IsTotal, ExtRequired = IsTotal, f_ext = IsTotal,
        // bit 24: edit mask / origin
        EditMask = 0x1000000, TP1EditOrigin = EditMask, EditAttachR = EditMask, Plugged = EditMask, Mark = EditMask,
        Tag = EditMask, Audited = EditMask, qc2 = EditMask, qcData = EditMask, qcF = EditMask,
        // bit 25: not changed
        ffNotChanged = 0x2000000, Undo = ffNotChanged,
        // bit 26: line kinds
        T1Line = 0x4000000, FederalContUnused = T1Line, NoRRSPDed = T1Line, FldFlg_BothForms = T1Line, XVR = T1Line,
        RPR = T1Line, EPC = T1Line, PVC = T1Line, PFC = T1Line, PCC = T1Line, B12 = T1Line, B13 = T1Line, C = T1Line,
        CLIP = T1Line, R = T1Line, RF = T1Line,
        // bit 27: check
        CHECK = 0x8000000, bfActive = CHECK, bfFancyActiveCheck = CHECK, cArraySort = CHECK,
        // bit 28: the auto clear mask
        ffAutoClearMask = 0x10000000,
        // bit 29: the user may enter over the calculated value
        AllowOver = 0x20000000,

        // the names the 2012 module gives the same states
        Flag0 = HasOverride, V = HasOverride, K = HasOverride, OVERRIDE = HasOverride, OVR = HasOverride,
        OVL = HasOverride, Override = HasOverride, OverRidden = HasOverride, OverridedValue = HasOverride,
        ExplicitOverRidden = HasOverride, fOverRide = HasOverride, fOverride1 = HasOverride, fOverride2 = HasOverride,
        CmdOverride = HasOverride, User = HasOverride, InputField = HasOverride,
        Flag1 = Used, CF02 = Used, CDCF = Used, Active = Used, Assigned = Used, Loaded = Used, Show = Used,
        show = Used, Store = Used, IsForSave = Used, Valued = Used, Read = Used, Multi = Used,
        DependantDisabilityElegibleIndicator = Used,
        Flag2 = NegOverride,
        Blank = Clear, ClearValued = Clear, fvBlank = Clear, Delete = Clear, DeletedF = Clear,
        ResetObjectFlag = Clear,
        Compute = Recalc, calc = Recalc, FlagForce = Recalc,
        EDITED = Modified, fModified = HasOverride, DataChanged = Modified, Modify = Modified, CChanged = Modified,
        R_CHANGED = Modified, RFForcedModified = Modified, SFForcedModified = Modified, fTainted = Modified,
        IsChangeReset = Modified,
        FieldFlagChanged = Changed, FieldFlagLinkChanged = Changed, Flag6 = Changed, UserEntered = Changed,
        fErrored = Changed, userSet = Changed, ffInclude = Changed, HasObjectFlag = Changed,
        ChangedByCalculate = Changed, LinkReFlagAdd = Changed, fAddedCopy = Changed,
        fCombinationContentDifferences = Changed, CCurrent = Changed,
        PreFilled = ffOriginal, Legacy = ffOriginal, DataNotOld = ffOriginal, AutoFilled = ffOriginal,
        CopiedB = ffOriginal, Transferred = ffOriginal, Transfer = ffOriginal, FieldFlagTransfer = ffOriginal,
        NoClearTransfer = ffOriginal, DataCreation = ffOriginal, CreateOnReadData = ffOriginal,
        IsGenerated = ffOriginal, voAutoGenerate = ffOriginal,
        WriteEnabled = None, fvEnabled = Permitted, EditFixed = Permitted,
        NoRead = FENoSlip, Noentry = FENoSlip, DNC = FENoSlip, blkNeverAdd = FENoSlip, DoNotSaveToDb = FENoSlip,
        fNoStoreField = FENoSlip, ffSuppressed = FENoSlip, _ConditionalSave = FENoSlip,
        ffReadOnly = ReadOnly, fdInputReadOnly = ReadOnly, Uneditable = ReadOnly, CmdRO = ReadOnly,
        g_lCantEdit = ReadOnly, g_lCantReset = ReadOnly, CalculatedLocked = ReadOnly, D = ReadOnly,
        RecalculateDependancy = ReadOnly, ffEditSetAndGrayed = ReadOnly,
        Grayed = CalcOnly, DISABLED = CalcOnly, flDisabled = CalcOnly, fCalculated = Used, AutoCalc = Used,
        Function = CalcOnly, Output = CalcOnly, Estimated = CalcOnly, HardcodedItem = CalcOnly,
        Erroneous = Inherited, Warning = fWrongPeriod, ffValidationError = fWrongPeriod, fValidate = CalcOnly,
        NegativeOrOver = fWrongPeriod, fValid = fWrongPeriod,
        CF01 = fForwarded, CFNumeric = CalcOnly, FlagCalculated = fForwarded,
        OnFederal = cmbComparativeLoad,
        wfClient = ffClientData, MyData = NonResident, Local = Used, IsSprite = ffClientData,
        wfProgressive = MUPBitField,
        Linked = Inherited, LinkedIn = Inherited, hasRelationField = Inherited, ffLinkableT1164 = Inherited,
        HAS_CHILD = ffClientData,
        fvNone = _fhide, fvVisiblePDF = _fhide,
        Mandatory = IsTotal, IsAll = IsTotal, all = IsTotal, IsLastBand = IsTotal,
        ffManualReview = EditMask, tfReportSlip = EditMask, ffUpload = EditMask, OfxPreview = EditMask,
        voCorrectFlag = EditMask, voUpdate = EditMask, StrSpecialField1 = EditMask, Tcaches = EditMask,
        ConvertIntuitComma = EditMask, LongValue = EditMask, fLongDated = EditMask, ENUM = EditMask, Nsi = EditMask,
        U = T1Line, P = EditMask, B02 = EditMask,
        fIgnoreChangeAfterInit = ffNotChanged,
        Option = T1Line,
        CmdMask = Mask, InputMask = Mask, SaveMask = Mask, VMask = Mask, mskAllFlags = Mask, IgnoreMask = Mask,
        ftNormal = None, ftChanged = None, Optional = None, Unknown = None,

        SpouseMask = Inherited | ffLinkedExactShare,
        Mask = 0x7FFFFFFF, FULL = Mask,
        All = -1, ALL = All, AllFlags = All, tAll = All,
    }
}
