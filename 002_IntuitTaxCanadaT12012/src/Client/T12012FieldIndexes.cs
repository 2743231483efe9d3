namespace Intuit.Tax.Canada.T12012.Client
{
    // The generated field numbers the 2012 calculations name (per group, each of the R, S and B arrays
    // numbered on its own), matched to the numbers 001's same calculations use.
    public static class TPF1XXMap
    {
        /// <summary>
        /// These are const fields, and the enum members below are constants too. Callers in other
        /// assemblies keep the number they were compiled with, so changing a value here requires
        /// rebuilding those callers.
        /// </summary>
        public const int T1_B6_PROVINCE = 6;
        public const int T1_INFO_R6_DATE_OF_DEPARTURE = 6;
        public const int T1_INFO_R7_TAX_PROVINCE = 7;
        public const int T1_INFO_B11_PERM_ADDR_TYPE = 11;
        public const int T1_INFO_B28_T1_INFO_MOVED = 28;
        public const int T1_EFILE_R66_RDAMNT = 66;
    }
    public static class T1702_12
    {
        public const int dtBrth = 5;
        public const int dtDeath = 6;
    }
    public static class T4AP
    {
        public const int CPPDisability_36 = 1;
        public const int CPPDisability_80 = 3;
        public const int CPPPension_48 = 6;
        public const int CPPNumberMonthBenefitPaid_128 = 11;
    }
    public static class CommonFields
    {
        public const int ClientLanguage = 1;
        /// <summary>
        /// ClientLanguage and FirstName share the value 1, so a search by number finds both names.
        /// </summary>
        public const int FirstName = 1;
        public const int LastName = 2;
        public const int PaperFilingClient = 6;
        public const int SocialInsuranceNumber = 10;
    }
    // Codes the 2012 calculations compare fields with, as 001's same calculations do.
    public static class ConstShared
    {
        public const decimal zero = 0m;
    }
    public static class RangeIndex
    {
        public const int First = 0;
        public const int Second = 1;
    }
    public static class FilingStatus
    {
        public enum SplitStatus
        {
            /// <summary>
            /// This enum has no member at 0, so default(SplitStatus) is a value with no name. A
            /// cast from any other stored integer also compiles and gives an unnamed value.
            /// </summary>
            SplitClaimedForPersonalTaxPayer = 2
        }
    }
    public enum TT1Version
    {
        Quebec = 6
    }
    public enum TTax
    {
        etQNetive = 6
    }
    public enum ResidenceValue
    {
        BirthResidence = 3
    }
    public enum DependantDisabilityValues
    {
        /// <summary>
        /// Neither is 0, so a default DependantDisabilityValues reads as Neither.
        /// </summary>
        Neither = 0,
        Minor = 1
    }
    public enum SoftwareCode
    {
        /// <summary>
        /// The values are sparse and start at 1020. default(SoftwareCode) is 0, which no member
        /// names.
        /// </summary>
        INTUIT_EXTENDER = 1020,
        INTUIT_FORM_988 = 1022,
        INTUIT_DRAFT = 1025,
        INTUIT_FORM_12002 = 1033
    }
    public enum QCLeaseRatePeriod
    {
        /// <summary>
        /// gte2006QuebecRates is 0, so it is what a default QCLeaseRatePeriod holds.
        /// </summary>
        gte2006QuebecRates = 0,
        lt2006QuebecRates = 1
    }
    public enum eQuebecBankruptcy
    {
        TP1_GRUPOTHERDEDUCTINCOME_BANKRUPT_BAIL = 2
    }
    public enum TSICT
    {
        TSTna = 2
    }
    public enum Schedule
    {
        T1164_OR_T2042_FARMING = 6,
        T2125_OR_T2042_PROFESSIONAL_OTHER = 8
    }
    public enum TP1J_EligibleForHomeSupportCredit
    {
        /// <summary>
        /// IsNotApplicable is 0, the default. The six values run from 0 to 5 with no gaps, and a
        /// cast from a stored integer outside that range still gives an unnamed value.
        /// </summary>
        IsNotApplicable = 0,
        Autonomous = 1,
        NonAutonomous = 2,
        BothSpousesAutonomous = 3,
        BothSpousesOneNonAutonomous = 4,
        BothSpousesNonAutonomous = 5
    }
    public static class t1infoIndex
    {
        public const int cl_sin = 1;
        public const int cl_firstName = 3;
        public const int cl_lastName = 4;
        public const int taxYearsCompleted = 6;
        /// <summary>
        /// bankrupt and clientProvOfRes both hold 11, so the value alone does not tell which name a
        /// caller meant.
        /// </summary>
        public const int bankrupt = 11;
        public const int clientProvOfRes = 11;
        public const int nbResident = 28;
        public const int sakSchoolOrSummerJob = 38;
    }
    public static class t1Index
    {
        public const int province = 6;
    }
    public static class optionsIndex
    {
        public const int status = 1;
    }
    public static class dependantIndex
    {
        /// <summary>
        /// type and birthDate are both 1.
        /// </summary>
        public const int type = 1;
        public const int birthDate = 1;
    }
    public static class t10141Index
    {
        public const int level3Credits = 3;
        public const int level4Credits = 10;
        public const int additionalCredits = 19;
    }
    public static class t2203Index
    {
        public const int AltaSharedPeriod = 5;
        public const int NBPeriod = 6;
    }
    public enum YesNo
    {
        /// <summary>
        /// No is 0, so a default YesNo reads as No.
        /// </summary>
        No = 0,
        Yes = 1
    }
    public enum ProvAbbreviation
    {
        NL = 10,
        NT = 12
    }
    public static class BDFGST
    {
        public const int GSTNTax = 0;
    }
    public static class MBTax
    {
        public const int ReturnType = 1;
        public const int LumpSumPayment = 139;
    }
    public static class Sch11
    {
        public const int CurrYearClergyReceipt = 10;
    }
    public static class MR69Tax
    {
        public const int AuthorizationCode = 0;
        public const int ConsentCode = 13;
    }
    public static class MR69Child
    {
        public const int HelpAccessCode = 16;
    }
    public static class T1013Tax
    {
        public const int ApproveRep = 1;
    }
    public static class BankruptTax
    {
        public const int BankruptType = 1;
    }
    public static class BDFInvoiceSet
    {
        public const int InvoiceNo = 0;
        public const int ElectronicStateRate = 2;
    }
    // The client's correspondence language codes (T1Info B) and the T1013 authorization values.
    public static class BDFCommon
    {
        public const int lngFrench = 0;
        public const int lngEnglishandFrench = 1;
        public const int lngEnglish = 2;
        /// <summary>
        /// TAT shares the value 2 with lngEnglish.
        /// </summary>
        public const int TAT = 2;
        public static class T1013AuthType
        {
            public const int TaxpayerForm = 0;
        }
    }
    public enum IndT1164Owners
    {
        SharePrincipal = 0
    }
    public enum IndT2042Owners
    {
        SharePrincipal = 0
    }
    public enum IndT2121Owners
    {
        SharePrincipal = 0
    }
    public enum IndT2125
    {
        ReplaceCCAClass13CalcWithT2 = 3
    }
    public enum IndT2125Owners
    {
        SharePrincipal = 0
    }
    public enum IndT2CCAClass
    {
        CCRRegularRateOfDepreciation100PctUCCBaseElection = 6,
        CCRPrescribedRateOfDepreciation125PctUCCBaseElection = 7,
        DateAdded1 = 18,
        DateAdded2 = 19,
        CCAClass = 20,
        NetAmountOfAdditions = 27,
        OpeningBalanceAtEndOfYear = 29,
        CCRRegularRateOfDepreciation100PctUCCBase = 33,
        CCRPrescribedRateOfDepreciation125PctUCCBase = 34,
        CCRRecapture100PctUCCBase = 35,
        CCRMaximumCCAcanBeDeducted125PctUCCBase = 36,
        AcquisitionDuringTax = 60,
        CCAEntitlement = 62,
        CCRExcessCapitalCostAllowanceForYear = 64
    }
    public enum IndT776
    {
        ForThisYear = 3
    }
    public enum IndT776Owners
    {
        SharePrincipal = 0
    }
    public enum IndTP1CCATable
    {
        /// <summary>
        /// A1TotalCost and Col1 are both 0, the enum default. Enum.ToString on 0 may return either
        /// name.
        /// </summary>
        A1TotalCost = 0,
        Col1 = 0,
        Col2 = 1,
        Col11DeductibleCCA = 9
    }
    public enum T1Fields
    {
        BusinessIncome = 21,
        MovingExpenses = 23,
        WagesSalariesGratuities = 24,
        CapitalGainsTotalGrossTaxable = 28,
        ForeignIncomeExchangeGrossTaxable = 29,
        ScheduleGTaxable = 33,
        FTC = 34,
        OtherIncome = 36,
        ShareCPPCPPDeemedDividend = 47,
        BCMPNetInc = 48,
        ShareQPPQPPDeemedDividend = 49
    }
    public static class T2200_96
    {
        public enum BooleanFields
        {
            AppMsDsln = 2,
            /// <summary>
            /// AppMsMec is 18 here but 2 in RealFields, so always qualify it by its enum.
            /// </summary>
            AppMsDsbl = 8,
            AppMsTtl = 9,
            AppMsDsblTyp = 10,
            AppMsCrsTyp = 16,
            AppMsElg = 17,
            AppMsMec = 18,
            AppMsOtr = 19,
            AppMsPrt = 20,
            AppMsPtm = 21
        }
        public enum RealFields
        {
            AppMbTrmDt = 1,
            AppMsMec = 2,
            AppMsMecA = 3,
            AppMsInstCd = 4,
            AppMblShlBrd = 10,
            AppMbAcct = 11
        }
        public enum StringFields
        {
            AppMsSchCd = 0,
            AppMsName = 5,
            AppMsCrsNm = 12,
            AppMsPrd = 17,
            AppMbBrth = 23,
            AppMsSchNm = 26,
            AppMsLvlCd = 27,
            AppMbSscn = 29,
            AppMbFr = 34,
            AppMbTo = 35
        }
    }
}

namespace Intuit.Tax.Canada.TP1
{
    public enum AssetList
    {
        /// <summary>
        /// Three pairs share the values 0, 1 and 2. A switch cannot list both names of a pair as
        /// separate cases, and Enum.ToString may return either name.
        /// </summary>
        AddressPostal = 0,
        Line102500Flag = 0,
        ProceedsOfDisposition = 1,
        ProperlyChosen = 1,
        ExpensesOfSale = 2,
        ToInclude = 2,
        CCABalance = 3,
        DepreciationTaken = 4,
        SaleDate = 5,
        PercentOfChange = 6,
        Line51258 = 7
    }
    public enum CCAAsset
    {
        /// <summary>
        /// Line102500_AsstCd and Line102500_hRecaptureClassCost are both 0.
        /// </summary>
        Line102500_AsstCd = 0,
        Line102500_hRecaptureClassCost = 0,
        Line102500_hVarReception = 7,
        Line102500_hFairMarketValue = 17,
        Line102500_hProceedsOfDisposition = 25,
        Line102500_hUndepreciatedCapitalAdditions = 28,
        Line102500_hDepreciationTaken = 29,
        Line102500_hDateSold = 31,
        Line102500_hUndepreciatedCapitalExpenditures = 35,
        Line102500_hPercentofChange = 36
    }
    public enum CCAAssetOwner
    {
        Percentage = 0
    }
    public enum CCAClass
    {
        ClassNo = 0,
        /// <summary>
        /// This name is 20 here but 25 in CCAAsset, so the two members are not interchangeable.
        /// </summary>
        Line102500_hProceedsOfDisposition = 20
    }
    public enum RL1Summary
    {
        TotalEligibleDividendsAmt = 0,
        TotalOtherEmploymentIncome = 2,
        CommissionAmount = 3,
        TotalNonEligibleDividendsAmt = 4,
        TotalPensionIncome = 6,
        TotalSelfEmploymentIncome = 9,
        TotalEmploymentIncome = 12,
        TotalUnemploymentAmount = 41,
        ProvincialTaxOnDeceasedRRSP = 50
    }
    public enum RL2Summary
    {
        WagesSalariesGratuities = 2
    }
    public enum RL5Summary
    {
        BCMP169NetIncm = 0,
        BCMP170BetInc = 7
    }
    public enum SplitPensionIncome
    {
        SplitTaxPayerFlag = 1
    }
    public enum TP1AssetListFields
    {
        CapitalGainMFTLink = 0,
        PropertyTypeLink = 2,
        ProceedsOfDispositionLink = 5,
        ExpensesOfSaleLink = 6
    }
    public enum TP1CalcInfo
    {
        BusinessTotalIncomeFlag = 2
    }
    public enum TP1EFILE
    {
        TP1IncomeCodesCount = 2
    }
    public enum TP1Fields
    {
        MovingExpenses = 0,
        OtherEmploymentIncome = 11,
        SelfEmploymentIncome = 12,
        PensionIncomeAmount = 15,
        UnionDuesAndRCGPPremiumsPaid = 19,
        WagesSalariesGratuitiesOtherEmplIncAmount = 20,
        TaxableCapitalGainsAmount = 22,
        ForeignCurrencyAmount = 23,
        /// <summary>
        /// Line102500Flag shares 23 with ForeignCurrencyAmount.
        /// </summary>
        Line102500Flag = 23,
        ScheduleGTaxableAmount = 26,
        FTC = 27,
        ShareOfPRTBCCPInCommonLine128 = 28,
        NetPartnershipIncomeAmount = 29,
        OtherEmploymentIncomeCode = 30,
        OtherIncomeTotal = 31,
        TotalEligibleDividendsAmt = 34,
        TotalNonEligibleDividendsAmt = 35,
        EmploymentIncome = 202,
        StripBondAmount = 203,
        OtherIncome = 216,
        TermDepositCouponAmount = 217,
        OtherPensionsOrSuperannuationAmount = 230
    }
    public enum TP1InvestIncome
    {
        TaxableCapitalGains = 0,
        ForeignCurrencyNetIncome = 3,
        TermDeposit = 17,
        StripBond = 18
    }
    public enum TP1OtherIncome
    {
        LinesCount = 0,
        PartnershipNetIncome = 4,
        WorkingIncomeTaxBenefitAdvance = 5,
        BankruptcySuperannuation = 12,
        BuildersAssistancePlan = 14,
        SpecialPaymentsUnderUnemploymentInsActAmount = 20,
        AdoptionBenefits = 29,
        CPPQPPContributionReduction = 32,
        EmployeeCommissions = 33,
        RetiringAllowance = 35,
        IncomeTaxDeferral = 36,
        IncomeExemptSocialBenefits = 37,
        DividendTaxCredit = 38,
        RegNonEligDivTaxCredit = 39,
        CapitalCommitmentAmount = 40,
        DisabilitySupportsDeduction = 41,
        BuildingsAssistancePlanReversal = 43,
        AssistedLivingPayment = 44,
        CanadaEmergencyWageSubsidy = 45,
        HomeBuyersPlanIncome = 46,
        HomeBuyersPlanIncomeReversal = 47,
        LifelongLearningPlanIncome = 50,
        OldAgeSecurityRecovery = 51,
        BorrowedEarningsInSPP = 52,
        TaxDeferral = 53,
        LoanHomeBuyersPlanRepayment = 54,
        RepaymentofUICBenefits1534 = 55,
        OtherProvincialTaxesOn149 = 56,
        OtherProvincialTaxesOn154 = 57,
        LoanLifelongLearningPlanRepayment = 58,
        TradingIncomeForeign = 59,
        NetPartnershipIncomeNegLine128 = 62,
        TaxableWithDrawalsFromOtherRetirementPlan = 63,
        OtherForeignIncome = 65,
        LifelongLearningPlanIncomeReversal = 66,
        AlaskaPFDRebate = 67,
        Totals = 68,
        TransferOfIncomeAndIncomeFromAttributionRuleedAmount = 69,
        BarteredEconomy = 78,
        OtherTaxableAmount = 80,
        ProvincialTaxOnDeceasedRRSP = 81,
        CommissionIncomeOther = 91
    }
    public enum TP1PropOwnrs
    {
        PercentageOwnership = 0
    }
    public enum TP1QFPPropOwnrs
    {
        SIN = 4
    }
    public enum TP1QFPPrpOwnrs
    {
        /// <summary>
        /// AdjustedCostBase and Name are both 1. SIN is 4, matching TP1QFPPropOwnrs.SIN.
        /// </summary>
        AdjustedCostBase = 1,
        Name = 1,
        ProceedsOfDisposition = 2,
        Line51258 = 3,
        SIN = 4
    }
    public enum TP1ScheduleG
    {
        ScheduleGTaxableAmount = 95
    }
    public enum TP1ScheduleQ
    {
        TaxableAmountFlag = 0,
        OAS469TaxableAmt = 6,
        QPP4845TaxableAmt = 15,
        QPP4714TaxableAmt = 21
    }
    public enum TP1SupportFields
    {
        DFA122 = 1
    }
    public enum TP643
    {
        /// <summary>
        /// Many members share the values 0 to 4, 6, 17 and 25. Compare by number with care, since
        /// several names match one value.
        /// </summary>
        ChildAttendsSchoolInProvinceOrOutsideCanada = 0,
        ChildSchoolInformationLocationCode = 0,
        ChildSchoolLocationCode = 1,
        TP643ChildDisabledType = 1,
        ChildResidenceLocationCode = 2,
        InstitutionCode = 2,
        TP643ChildOtherEligibleChild = 2,
        NumberOfMonths = 3,
        TP643ChildPartTimeStudent = 3,
        TermDateCode = 3,
        Name = 4,
        TP643CopyChildWillBe19OrOlder = 4,
        TP643CopyMyEducationCreditExemption = 5,
        SchoolBoardNumber = 6,
        TP643CopyType2 = 6,
        AccountNumber = 7,
        ChildSchoolName = 15,
        ChildBirthYear = 16,
        ChildSchoolCostAmount = 17,
        SchoolName = 17,
        PublicSchoolInformationStudentID = 18,
        TP643CopyType1 = 22,
        TP643ChildDisabled = 25,
        TotalEligibleEducationAmount = 25,
        TP643CopyAmountPaid = 26,
        TP643ChildAttendsSchoolLongDistance = 30,
        SchoolLevelCode = 34,
        YearsPeriodOfEnrolment = 36
    }
    public enum TP752
    {
        AdoptionBenefits = 25
    }
}

namespace Intuit.Tax.Canada.T1
{
    public enum T1Information
    {
        CountryOfResidence = 1,
        BirthProvinceOrTerritory = 3,
        ProvinceOrTerritoryOfResidence = 4,
        EducationAmount = 7
    }
    public enum T1OtherIncome
    {
        CPPQPPBenefitsRepayment = 94,
        AlaskaPFDRebate = 97
    }
    public enum T4E
    {
        UnionDues = 1,
        RCGPPremiumsPaid = 13
    }
}
namespace Intuit.Tax.Canada.T12012.Client
{
    // Schedule 8's fields the CPP months name: line 372 (months, read by the condensed return at R[14]);
    // the lump-sum month and the remuneration mode have no reader by number and take free fields.
    public static class S8
    {
        public const int ElecNumbMonthBenf_372 = 14;
        public const int MthPaidLumpSumPmt_265 = 15;
        public const int RemuMode_311 = 0; // B
    }
    // T2204's one byte: the CPT30 election (the opt-out reads T2204.B[0]).
    public static class T2204
    {
        public const int CPT30 = 0;
    }
    // A dependant row's B[0]: the dependant lives with the client (001's same test).
    public static class t1DependantTab
    {
        public const int nilDep = 0;
    }
    // The province of employment on a T4 row (B[0]) and the return's tax code (T1Info B[11]): Quebec is 6.
    public enum TTaxCode8
    {
        T4eEmployment = 6
    }
    // The province (T1 B[6]) whose return leaves the second OAS amount out: 6, as 001 compares it.
    public enum TT1PrimaryFlag
    {
        pfDisabilityPension = 6
    }
    // TP1Calc's B[2]: the Quebec return applies (the TP1 licence and residence), as 001's province mask reads it.
    public static class TPCalcStruct
    {
        public const int TP1LicensePurchased = 2;
    }
    // A T2042 statement's B[1]: 3 is a partnership linked to another statement, as 001 compares it.
    public enum BusinessType
    {
        PartnershipT2042 = 3
    }
    // The field state a spouse-shared amount takes: shared with the spouse's return.
    public static class F
    {
        public const ProFileTL.Field.FieldFlags T1001 = ProFileTL.Field.FieldFlags.Inherited;
    }
}
