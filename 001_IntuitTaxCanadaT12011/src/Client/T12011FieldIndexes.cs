/*
 * Holds only compile-time constants: integer slot numbers in static classes, some with nested
 * classes, plus a few ProFileTL.Field.FieldFlags values and small sets of answer codes. Nothing
 * here runs, keeps state or needs a call order. A value matters only where other code indexes a
 * group's array with it; the partial T12011Client class above uses literal numbers such as
 * T1Info.S[3] and T1.B[6] instead, so renumbering a constant here does not move that code. A
 * number is unique only within its class, and not always there: several classes give two names one
 * value, and one member name can carry different numbers in different classes. Being const, each
 * value is copied into the code that uses it when that code is compiled, so a change needs those
 * callers rebuilt.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    // The generated indexes of the groups' fields (R, B and S arrays) that the e-file records and
    // calculations name: each is the index the code reads for that field by number.
    public static class _R
    {
        /// <summary>
        /// The CCA_ClassList names take 1, 3, 4, 5 and 7, and CCA_ClassOfAsset takes 0, so 2 and 6
        /// have no name in this run; a new list slot should be checked against these before taking
        /// a number.
        /// </summary>
        public const int CCA_ClassList_ACB = 3;
        public const int CCA_ClassList_ClassNo = 1;
        public const int CCA_ClassList_NetProceeds = 5;
        public const int CCA_ClassList_Proceeds = 4;
        public const int CCA_ClassList_UCC = 7;
        public const int CCA_ClassOfAsset = 0;
        public const int CCA_Class_TP1_125B_ClassNo = 20;
        /// <summary>
        /// Here the number in the name is the value (100, and 33 below), so renaming one to another
        /// number without changing the value would put the name and the slot out of step.
        /// </summary>
        public const int IN_100 = 100;
        public const int IN_33 = 33;
        /// <summary>
        /// The digits after IV_A give the value, here and in the _B names below: A4 is 4, A5 is 5,
        /// A6 is 6 and A0028 is 28, the leading zeros adding nothing.
        /// </summary>
        public const int IV_A4 = 4;
        public const int T1C_9 = 9;
        public const int TP1029836CR_Calculated = 2;
        public const int TP1029836CR_MandatoryCommuterCredit = 4;
        public const int TP1029836_CreditApplied = 5;
        /// <summary>
        /// TP1029836_MandatoryBPRate and TP1029836_Total both hold 3, so either name reaches the
        /// same slot, and one switch over these values could not list both as cases, since C#
        /// rejects two case labels with the same constant.
        /// </summary>
        public const int TP1029836_MandatoryBPRate = 3;
        public const int TP1029836_MaxCredit = 0;
        public const int TP1029836_Percentage = 1;
        public const int TP1029836_Total = 3;
        /// <summary>
        /// The three _V_ names reuse 0, 1 and 2, which TP1029836_MaxCredit, TP1029836_Percentage
        /// and TP1029836CR_Calculated also hold, so within _R a number alone does not single out
        /// one name.
        /// </summary>
        public const int TP1029836_V_AcquiredDate = 0;
        public const int TP1029836_V_DisposedDate = 1;
        public const int TP1029836_V_ServicePerformed = 2;
    }
    public static class _B
    {
        public const int IV_A0028 = 28;
        public const int IV_A5 = 5;
        public const int IV_A6 = 6;
        /// <summary>
        /// Shares 6 with IV_A6; the two names differ only before the underscore, so a slot read by
        /// value cannot be told apart between them.
        /// </summary>
        public const int SCH89_A6 = 6;
        public const int TP1029836_Jurisdiction = 0;
    }
    public static class _S
    {
        /// <summary>
        /// The two TP1029836 strings sit at 2 and 3, while the TP1_IV names use 1, 2 and 10, so 2
        /// is held by both TP1029836_UnusedTaxCreditAgency and TP1_IV_FirstName.
        /// </summary>
        public const int TP1029836_OwnerOperatorName = 3;
        public const int TP1029836_UnusedTaxCreditAgency = 2;
        public const int TP1_IV_BusinessNumber = 10;
        public const int TP1_IV_FirstName = 2;
        public const int TP1_IV_LastName = 1;
    }
    public static class AdvFlg
    {
        /// <summary>
        /// The only AdvFlg value is 0, which is also the default of an int, so an int variable
        /// never assigned compares equal to Calc and the test alone cannot tell the two apart.
        /// </summary>
        public const int Calc = 0;
    }
    public static class BusinessNumberType
    {
        public const int bn2BusinessNumber = 2;
    }
    public static class CapCostAllowanceClient
    {
        public const int LegacyClosing_CostBeforeDEC = 20;
    }
    public static class CapGainDecBlockEnum
    {
        /// <summary>
        /// LosIncLifetime at 1 and UnusedLosIncLifetime at 2 sit side by side; no member is 0, so
        /// an int left at its default matches neither.
        /// </summary>
        public const int LosIncLifetime = 1;
        public const int UnusedLosIncLifetime = 2;
    }
    public static class CPPContributionType
    {
        /// <summary>
        /// ctCPPorQPP is 0, the default of an int, so a value never set reads as this choice.
        /// </summary>
        public const int ctCPPorQPP = 0;
    }
    public static class DesignatedEducationalInstitution
    {
        /// <summary>
        /// The only member is 1; any other number, including 0, matches no name in this class.
        /// </summary>
        public const int American = 1;
    }
    public static class EBool
    {
        /// <summary>
        /// There is no False member, so a test against True is false both for 0 and for any other
        /// number such as 2; a check for the negative needs some other value.
        /// </summary>
        public const int True = 1;
    }
    public static class FormInstance
    {
        /// <summary>
        /// Left is 0 and Right is 1, so the two can index a two-slot array directly, Left first.
        /// </summary>
        public const int Left = 0;
        public const int Right = 1;
    }
    public static class IDVersion
    {
        /// <summary>
        /// The only member is 3; 0, 1 and 2 have no name in this class.
        /// </summary>
        public const int Web = 3;
    }
    public static class Jurisdiction
    {
        /// <summary>
        /// jsNewBrunswick is 1 and jsManitoba 2, so the declared order is not the numeric order,
        /// and no name here is 0.
        /// </summary>
        public const int jsManitoba = 2;
        public const int jsNewBrunswick = 1;
    }
    public static class OwnershipType
    {
        public const int CanadianEligibleBenificiaries = 2;
    }
    public static class MaritalStatusType
    {
        /// <summary>
        /// The only member is 2; a value of 0 or 1 matches no name in this class.
        /// </summary>
        public const int married = 2;
    }
    public static class MemberClassType
    {
        /// <summary>
        /// The 11 in the name is not the value, which is 1; unlike _R.IN_33, the digits here do not
        /// give the number.
        /// </summary>
        public const int Class11 = 1;
    }
    public static class NameChange
    {
        public const int OtherChanges = 2;
        /// <summary>
        /// VitalStatisticsChanged is 1 and OtherChanges 2; neither is 0, so an int left at its
        /// default matches no member.
        /// </summary>
        public const int VitalStatisticsChanged = 1;
    }
    public static class RL15Slip
    {
        /// <summary>
        /// Dividends at 7 and ForeignNonBusinessIncome at 8 sit next to the limited partnership
        /// code at 6, giving a run from 6 to 8.
        /// </summary>
        public const int Dividends = 7;
        /// <summary>
        /// Eligible (47) and Eligible_Spouse (46) are adjacent, with the spouse slot one below.
        /// </summary>
        public const int Eligible = 47;
        /// <summary>
        /// The 99 in the name is not the value; the slot is 18.
        /// </summary>
        public const int Eligible99PercentGain = 18;
        public const int Eligible_Spouse = 46;
        public const int ForeignNonBusinessIncome = 8;
        public const int Gain = 14;
        // A business code (byte 1) value: the limited partnership code.
        public const int OtherEligibleDivsFromAmericanExpress = 6;
        /// <summary>
        /// TaxablePatronageDividend is 41 and TaxableNonPatronageDividend 43, two apart, while
        /// RL25Slip holds 1 and 14 under the same two names, so a member name does not carry one
        /// value across slip classes.
        /// </summary>
        public const int TaxableNonPatronageDividend = 43;
        public const int TaxablePatronageDividend = 41;
    }
    public static class RL16Slip
    {
        /// <summary>
        /// TaxableDiv10IneligibleOverride is 26 and TaxableDiv13EligibleOverride is 10; the 10 in
        /// the first name is not its value but the second name's.
        /// </summary>
        public const int TaxableDiv10IneligibleOverride = 26;
        public const int TaxableDiv13EligibleOverride = 10;
    }
    public static class RL18Slip
    {
        public const int Income = 6;
    }
    public static class RL1Entry
    {
        /// <summary>
        /// TP1InvestInc gives InvestmentInc 19 and CanadianCorporationDiv 20, so these member names
        /// map to 45 and 52 only when read through RL1Entry.
        /// </summary>
        public const int Div_CanCorp = 52;
        public const int InvestmentInc = 45;
    }
    public static class RL25Slip
    {
        public const int TaxableNonPatronageDividend = 14;
        public const int TaxablePatronageDividend = 1;
    }
    public static class RL7Entry
    {
        /// <summary>
        /// The four names fill 11 to 14 with no gap: Part1 11, Line3_Area 12, Part2 13, Line2_Area
        /// 14, so Part1 is followed by Line3's area and Part2 by Line2's.
        /// </summary>
        public const int RL7Line2_Area = 14;
        public const int RL7Line3_Area = 12;
        public const int RL7Part1 = 11;
        public const int RL7Part2 = 13;
    }
    public static class Sch4CarryingCharges
    {
        /// <summary>
        /// This and Sch4PartnershipIncome, TP1CarryingCharges and TP1NetPartnershipInc each have
        /// one member and all four use 0, the first slot of whatever array they index.
        /// </summary>
        public const int TP1CarryingChargesValue = 0;
    }
    public static class Sch4PartnershipIncome
    {
        public const int TP1NetPartnershipIncValue = 0;
    }
    public static class T1013Info
    {
        public const int Sch4CapitalGainsLine = 34;
    }
    public static class T1202LineType
    {
        public const int pxLineGM = 6;
    }
    public static class T1CalcFlag
    {
        public const int TriggerType = 2;
    }
    public static class T1DependantBFields
    {
        public const int Type = 1;
    }
    public static class T1DependantRFields
    {
        /// <summary>
        /// None of DURING (1), INCOME (24) or PERCENTAGE (38) is among the literal slots the
        /// dependant loops in CalculateOntarioActivityAmount, CalculateFitnessCredit and
        /// CalculateArtCredit read (11 to 14, 60, 61), and T1DependantBFields.Type at 1 is not the
        /// B[3] those loops test, so changes here do not move those loops.
        /// </summary>
        public const int DURING = 1;
        public const int INCOME = 24;
        public const int PERCENTAGE = 38;
    }
    public static class T1DependantSFields
    {
        /// <summary>
        /// The order runs last, middle, first (0, 1, 2), while TDependantSFields puts LastName at
        /// 3, so the two dependant string layouts differ.
        /// </summary>
        public const int FirstName = 2;
        public const int LastName = 0;
        public const int MiddleName = 1;
    }
    public static class T1Entry
    {
        /// <summary>
        /// CityClient and UnitNumberClient both hold 8; used on one array, a write through either
        /// name replaces what the other holds.
        /// </summary>
        public const int CityClient = 8;
        /// <summary>
        /// CalcYTCredits builds T1232.S[0] from T1Info.S[3] and T1Info.S[4] joined by a space, the
        /// same numbers as FirstNameClient and LastNameClient, but with literals, so renumbering
        /// these names leaves that code unchanged.
        /// </summary>
        public const int FirstNameClient = 3;
        /// <summary>
        /// Each spouse slot is the client slot plus 20: FirstName 3 to 23, LastName 4 to 24,
        /// SocialInsuranceNumber 1 to 21.
        /// </summary>
        public const int FirstNameSpouse = 23;
        public const int LastNameClient = 4;
        public const int LastNameSpouse = 24;
        /// <summary>
        /// StreetClient, RRClient and POBoxClient fill 117 to 119, apart from the 8 to 10 run of
        /// city, province and postal code.
        /// </summary>
        public const int POBoxClient = 119;
        public const int PostalCodeClient = 10;
        public const int ProvinceClient = 9;
        public const int RRClient = 118;
        /// <summary>
        /// CalcYTCredits copies T1Info.S[1] into T1232.S[1] by literal, the same number this name
        /// holds.
        /// </summary>
        public const int SocialInsuranceNumberClient = 1;
        public const int SocialInsuranceNumberSpouse = 21;
        public const int StreetClient = 117;
        public const int UnitNumberClient = 8;
    }
    public static class T1OtherAmounts
    {
        /// <summary>
        /// The four names fill 0 to 3, but not in the order of their No numbers: No1 is 0, No3 is
        /// 1, No4 is 2 and No2 is 3.
        /// </summary>
        public const int No1OtherAmountDescription = 0;
        public const int No2NoTax = 3;
        public const int No3GSTHST = 1;
        public const int No4GSTHST = 2;
    }
    public static class T1TP1ProvIndex
    {
        /// <summary>
        /// Same number as TT1Info.ProvinceCode (11); they are separate constants, so changing one
        /// leaves the other at 11.
        /// </summary>
        public const int fsProvince = 11;
    }
    public static class T2031A
    {
        public const int No55Netincomelossofpartnershipbeforeadjustments = 0;
    }
    public static class T2124
    {
        /// <summary>
        /// The GST, HST and PST amounts run 50, 51, 52 in that order while No8 is 0; the No numbers
        /// in these names are not slot values.
        /// </summary>
        public const int No57GSTAmountincludedinTotalClaimableAutoexpenses = 50;
        public const int No58HSTAmountincludedinTotalClaimableAutoexpenses = 51;
        public const int No59PSTandnontaxpayingAmounts = 52;
        public const int No8ExpensesconsistingofAutomaxAmount = 0;
    }
    public static class T2124Allocation
    {
        /// <summary>
        /// No1, No7 and No8 sit one below their No number (0, 6, 7) but No10 sits two below, at 8,
        /// so no single offset turns a No number into a slot.
        /// </summary>
        public const int No10PartnerCCATerminalLoss = 8;
        public const int No1PartnerSharePercent = 0;
        public const int No7PartnerCCAAmount = 6;
        public const int No8PartnerCCARecaptured = 7;
    }
    public static class T2124B
    {
        public const int No1_IschangeinuseofAutoOption2to3 = 0;
    }
    public static class T2124CCA
    {
        public const int CCA3_FractionofS100 = 12;
    }
    public static class T2205Entry
    {
        public const int ControlSoftContingency = 16;
        public const int EmployeeSharesUnlnlimtedCostAdjustment = 5;
        public const int FixedMoneyPurchasePenContOfTotPensionAdj = 11;
        public const int ForeignLivingCost = 15;
        public const int MaxPSPPlusRSPDed = 2;
        /// <summary>
        /// The 1 suffix does not mean the next slot: MaxPSPPlusRSPDed is 2 and MaxPSPPlusRSPDed1 is
        /// 12.
        /// </summary>
        public const int MaxPSPPlusRSPDed1 = 12;
        public const int OldAge = 1;
        /// <summary>
        /// The PSP names take 24, 25 and 26 in the order withdrawals, contributions, PSPSa, and
        /// T1013RetireSavPlusPSPDed follows at 27.
        /// </summary>
        public const int PSPContributions = 25;
        public const int PSPSa = 26;
        public const int PSPWithdrawals = 24;
        public const int PreviousService = 10;
        public const int T1013RetireSavPlusPSPDed = 27;
    }
    public static class T657Map
    {
        public const int NetFR = 32;
        public const int TFSACapitalGainsLosses = 159;
        /// <summary>
        /// The YearsTo names rise with their year, from 103 for 1985 to 199 for 2008, but the steps
        /// vary from 5 (1994 to 1996, 1996 to 1997, 2000 to 2001) to 33 (1997 to 2000), so a slot
        /// cannot be worked out from the year.
        /// </summary>
        public const int YearsTo1985 = 103;
        public const int YearsTo1988 = 113;
        public const int YearsTo1991 = 123;
        public const int YearsTo1993 = 130;
        public const int YearsTo1994 = 136;
        public const int YearsTo1996 = 141;
        public const int YearsTo1997 = 146;
        public const int YearsTo2000 = 179;
        public const int YearsTo2001 = 184;
        public const int YearsTo2008 = 199;
    }
    public static class TaxCopy
    {
        /// <summary>
        /// tcDetail and tcDummy2 both hold 1, so a test for tcDetail is also true for a value set
        /// from tcDummy2; tcSummary alone is 0.
        /// </summary>
        public const int tcDetail = 1;
        public const int tcDummy2 = 1;
        public const int tcSummary = 0;
    }
    public static class TBankrupt
    {
        /// <summary>
        /// NetIncome and TotalTax both hold 30, so on one array they reach a single slot;
        /// TTI1Bankrupt.rBankruptNetIncome is 20 instead.
        /// </summary>
        public const int NetIncome = 30;
        public const int Status = 1;
        public const int TotalTax = 30;
    }
    public static class TCalc
    {
        public const int CalcLevel = 2;
        public const int ECHUMCC1_10_Link = 25;
    }
    public static class TDependantBFields
    {
        /// <summary>
        /// Relation is 1 here but 0 in TDependantSFields, so the same name means a different number
        /// depending on the class.
        /// </summary>
        public const int Relation = 1;
    }
    public static class TDependantRFields
    {
        public const int ECA = 0;
        public const int Interest = 1;
    }
    public static class TDependantSFields
    {
        /// <summary>
        /// Relation, Initials, Name and LastName fill 0 to 3 in that order, with LastName last,
        /// unlike T1DependantSFields where it is first.
        /// </summary>
        public const int Initials = 1;
        public const int LastName = 3;
        public const int Name = 2;
        public const int Relation = 0;
    }
    public static class TFormType
    {
        public const int ftLinkToT2125 = 3;
    }
    public static class TFT4Page
    {
        /// <summary>
        /// Nested classes are reached through the outer name, as
        /// TFT4Page.PageSingle.PageSingleSlipCode; PageSingleExcluded and PageSingleSlipCode take
        /// the first two slots, 0 and 1.
        /// </summary>
        public static class PageSingle
        {
            public const int PageSingleExcluded = 0;
            public const int PageSingleSlipCode = 1;
        }
        public static class T4SlipCodeOption
        {
            /// <summary>
            /// The only option is 0; the 45 in the name is not the value.
            /// </summary>
            public const int Category45Second = 0;
        }
    }
    public static class TP1CalcByteType
    {
        public const int Rl1Exists = 2;
    }
    public static class TP1CarryingCharges
    {
        public const int Total = 0;
    }
    public static class TP1Foreign
    {
        public const int ForeignIncome = 6;
        public const int OtherProperty = 12;
    }
    public static class TP1InvestInc
    {
        /// <summary>
        /// The nineteen names here use 1 to 15 and 17 to 20, each number once, so any two names in
        /// this class reach different slots; 0 and 16 have no name.
        /// </summary>
        public const int CanadianCorporationDiv = 20;
        public const int InvestIncome = 3;
        public const int InvestmentInc = 19;
        /// <summary>
        /// The Line names do not keep their numeric order: Line10129_OtherSourceInvest is 13 while
        /// Line10130_OtherSources is 7, and Line101398 is 12 but Line101399 is 10.
        /// </summary>
        public const int Line10111_Interest = 1;
        public const int Line10113_EligibleDividends = 2;
        public const int Line10114_IneligibleDividends = 4;
        public const int Line10121_CapitalGains = 5;
        public const int Line10127_Carrying = 6;
        public const int Line10129_OtherSourceInvest = 13;
        public const int Line10130_OtherSources = 7;
        public const int Line10131_Eligible = 8;
        public const int Line10132_Ineligible = 9;
        public const int Line101398_TotalOtherElgDivs = 12;
        public const int Line101399_SubTotal = 10;
        public const int Line10141_Share = 14;
        public const int TotalIneligibleSum = 18;
        public const int TotalInvestmentIncome = 11;
        public const int TotalNetIncome = 15;
        public const int TotalTDivEligibleSum = 17;
    }
    public static class TP1NetPartnershipInc
    {
        public const int Total = 0;
    }
    public static class TProvince
    {
        /// <summary>
        /// Both QC names, here and in TTaxProgram.TaxProgram, are 0, the default of an int, so a
        /// variable never assigned also compares equal to QC.
        /// </summary>
        public const int QC = 0;
    }
    public static class TRF
    {
        public const int rfUserEntered = 1;
    }
    public static class TRL1Group
    {
        public static class MultiBox
        {
            public const int m_RL1FL14Box = 1;
            /// <summary>
            /// m_RL1FL14Box2 and m_RL1FYnonMember both hold 0, so one switch cannot carry both as
            /// cases; m_RL1FL14Box is 1 and m_RL1FL14Codes62and64 is 2.
            /// </summary>
            public const int m_RL1FL14Box2 = 0;
            public const int m_RL1FL14Codes62and64 = 2;
            public const int m_RL1FYnonMember = 0;
        }
    }
    public static class TRL1Summary
    {
        /// <summary>
        /// ChildCare is 39 here and 59 in TTP1.PageSingle; the outer class decides the number.
        /// </summary>
        public const int ChildCare = 39;
    }
    public static class TRL5Summary
    {
        public const int AmountPaid = 5;
    }
    public static class TRL8Summary
    {
        public const int TotalPostSecondaryTuitionFees = 1;
    }
    public static class TT1
    {
        /// <summary>
        /// Both names hold 6, the same index CalcYTCredits reads as a literal T1.B[6] when it
        /// compares with 11; renumbering these constants does not reach that literal.
        /// </summary>
        public const int ProvinceOrTerritoryOfResidence = 6;
        public const int ResidentOfProvinceOrTerritory = 6;
    }
    public static class TT1Info
    {
        public const int AlbererInternet = 22;
        public const int DOB = 3;
        /// <summary>
        /// ECBalance and ECNetIncome both hold 8, and ECPartner and EE both hold 4, so on one array
        /// each pair reaches a single slot.
        /// </summary>
        public const int ECBalance = 8;
        public const int ECNetIncome = 8;
        public const int ECPartner = 4;
        public const int EE = 4;
        public const int EESE = 12;
        public const int ProvinceCode = 11;
    }
    public static class TT2202ASummary
    {
        public const int EligibleForBasicAmount = 2;
        public const int TuitionAmountEligibleUndergraduate = 1;
    }
    public static class TT2203Income
    {
        public const int AmountC = 4;
    }
    public static class TT4APSummary
    {
        public const int TaxableAmount = 1;
    }
    public static class TT4Page
    {
        public static class PageSlip
        {
            public const int EmployeeCotribPensionPlan = 0;
            public const int PensionPlanContributions = 1;
        }
    }
    public static class TT778
    {
        /// <summary>
        /// Same name and value, 0, as TTP1C.CalcMethodIndicator; each class keeps its own copy, so
        /// a change to one leaves the other at 0.
        /// </summary>
        public const int CalcMethodIndicator = 0;
    }
    public static class TTaxProgram
    {
        public static class TaxProgram
        {
            public const int QC = 0;
        }
    }
    // The jacket's names (S1, S2), SIN (S10), province (B6) and birth and death dates (R5, R6) are where the
    // module's own code reads and writes them.
    public static class TTI1
    {
        /// <summary>
        /// The i names take 1, 2, 4, 5, 6, 7, 9, 11, 12, 13 and 31, each once, so 0, 3, 8 and 10
        /// have no i name here.
        /// </summary>
        public const int iApplyGST = 5;
        public const int iExtendedDate = 4;
        public const int iLanguage = 1;
        public const int iNEREnrolment = 2;
        public const int iProvince = 6;
        public const int iRegisterPermission = 13;
        public const int iRegisteredNU = 12;
        public const int iRegisteredNWT = 9;
        public const int iRegisteredYT = 11;
        public const int iRemote = 31;
        public const int iaResidentsOfChile = 7;
        public const int r146TotalPaidOnPrescribedFormSpgSup = 45;
        /// <summary>
        /// Shares 116 with r_ChildrensArtAndCultureCreditExpenses, so both names reach one slot.
        /// </summary>
        public const int r150AdjustedNetIncome = 116;
        /// <summary>
        /// Shares 114 with r_RC32OtherDeductions, so both names reach one slot.
        /// </summary>
        public const int r164TotPersnTaxCr = 114;
        public const int r195Totp2RevTransitionalProvTaxCredit = 18;
        /// <summary>
        /// The values rise with the number after r for r255 to r275 (123, 124, 128 to 131, 133),
        /// but by 1 from r255 to r256 and by 4 from r256 to r260, so no fixed offset turns one into
        /// the other.
        /// </summary>
        public const int r255HomeBuyerPlanWater = 123;
        public const int r256LifelongLearningPlanWtr = 124;
        public const int r260YukonTerritoryIndianResidence = 128;
        public const int r262DepletionAllowanceWater = 129;
        public const int r263NonArableFarmLandWater = 130;
        public const int r264EmploymentExpensesNL = 131;
        public const int r275PartialUseOfYourHomeWater = 133;
        public const int r459ADevelopingIndustriesAmount_RepTax = 361;
        public const int rASPP_NA = 326;
        public const int rAmount_1_RC213 = 12;
        public const int rAmount_2_RC215 = 13;
        public const int rBirth = 5;
        public const int rDeceased = 6;
        public const int rDeductionsFromIncomeTotal = 135;
        public const int rMarinePractAmt = 321;
        public const int rMedicalExpenseSupplement = 25;
        public const int rNL_BioUnivTel_Amount = 335;
        public const int rOtherExpTotal_RC88 = 136;
        /// <summary>
        /// The spouse slot is one below the client's here (37 and 38), as for
        /// r_27GOtherWithRefTaxOwing (42, spouse 41), but r_26CDividendTax is 32 and its spouse
        /// form 43.
        /// </summary>
        public const int rPartage = 38;
        public const int rPartageSpouse = 37;
        public const int rPensionIncomeForWater = 122;
        public const int rPrincipleResidenceDesignation = 51;
        public const int rRepaySocialBenefitIfMoreThanNetIncomeWater = 126;
        public const int rSplitPensionInc = 44;
        public const int rSpousal_RRSPContributions = 363;
        /// <summary>
        /// rSpouseGrossRoyaltyInc, rSpouseGrossPensionSuperIncome, rSpouseEarnedIncome and
        /// rSpouseOtherIncome fill 27 to 30 in that order, while rSpouseNetIncome sits apart at 11.
        /// </summary>
        public const int rSpouseEarnedIncome = 29;
        public const int rSpouseGrossPensionSuperIncome = 28;
        public const int rSpouseGrossRoyaltyInc = 27;
        public const int rSpouseNetIncome = 11;
        public const int rSpouseOtherIncome = 30;
        public const int rSup_CRAtoRepay = 36;
        public const int rTradespersonAmt = 322;
        public const int rTransitNA = 324;
        public const int r_119DevelopmentalDisabilityAmount = 23;
        public const int r_120LimitedWorkingIncome = 24;
        public const int r_121OtherIncome = 26;
        public const int r_122EIAndOtherAccountsDeduction = 52;
        public const int r_123PenaltyOnAccountWithdrawal = 19;
        public const int r_131CaregiverAmount = 108;
        public const int r_147OtherPaymentCredit = 49;
        /// <summary>
        /// r_22, r_23 and r_24 take 20, 21 and 22, each two below the number in its name;
        /// r_26ATaxableCapGains at 3 does not follow that step.
        /// </summary>
        public const int r_22CapitalGainsMinusDeduction = 20;
        public const int r_23GrossPatronageDividends = 21;
        public const int r_24EligibleDividend = 22;
        public const int r_26ATaxableCapGains = 3;
        public const int r_26BRecoveryFarmFishingProperty = 31;
        /// <summary>
        /// r_26CDividendTax and r_33TotalForeignTax both hold 32, so the two names read and write
        /// one slot.
        /// </summary>
        public const int r_26CDividendTax = 32;
        public const int r_26CDividendTaxCreditSpouse = 43;
        public const int r_26DTotalPaidOnPrescribedForm = 46;
        public const int r_27AForeignIncome = 33;
        public const int r_27BProvTaxUnusedInvestTaxCr = 34;
        public const int r_27EOtherPension = 40;
        public const int r_27GOtherWithRefTaxOwing = 42;
        public const int r_27GOtherWithRefTaxOwingSpouse = 41;
        public const int r_27HUnused_IncTaxCrAbatmnt = 47;
        public const int r_28OtherIncome = 35;
        public const int r_33TotalForeignTax = 32;
        /// <summary>
        /// Shares 113 with r_50AOtherVehicleAllowance, so both names reach one slot.
        /// </summary>
        public const int r_38TotalOtherCredits = 113;
        /// <summary>
        /// r_401RRSPPaid, r_40LPPAndRITOption and r_40GAmateurSportPurchases fill 102 to 104;
        /// r_40IEventExpenses, with the same 40 start, is at 137.
        /// </summary>
        public const int r_401RRSPPaid = 102;
        public const int r_40GAmateurSportPurchases = 104;
        public const int r_40IEventExpenses = 137;
        public const int r_40LPPAndRITOption = 103;
        /// <summary>
        /// From r_42PrescribedZoneRes at 106 the slots rise one at a time to
        /// r_48AddtlDeductionInclNetIncLossRes at 112, with r_131CaregiverAmount taking 108 between
        /// r_43AShelterCosts and r_44UnionDues.
        /// </summary>
        public const int r_42PrescribedZoneRes = 106;
        public const int r_435_Newf_Lab_Farm_Housing = 330;
        public const int r_43AShelterCosts = 107;
        public const int r_44UnionDues = 109;
        public const int r_45EmplOnlyEIPremiumsPaid = 110;
        /// <summary>
        /// The NL form of this name is 362, not next to 323.
        /// </summary>
        public const int r_460CIT_OR_TIT_Trust_Owed = 323;
        public const int r_460CIT_OR_TIT_Trust_Owed_NL = 362;
        public const int r_46DeductFromIncCert = 111;
        public const int r_48AddtlDeductionInclNetIncLossRes = 112;
        public const int r_48ClergyResDeduction = 134;
        public const int r_49LoanInterestInvestOrg = 121;
        public const int r_50AOtherVehicleAllowance = 113;
        public const int r_AlbertaRoyaltyTaxCredit = 7;
        public const int r_ChildrensArtAndCultureCreditExpenses = 116;
        public const int r_CreditsToBeTransferred = 4;
        public const int r_DesignatedEducationalInstitutionAmt = 313;
        public const int r_DisabilitySuppOptWater = 125;
        public const int r_HousingLossesCarryForAmt = 119;
        public const int r_MineralFutureAddBonusNA = 351;
        public const int r_MineralFutureAddBudgetNA = 350;
        /// <summary>
        /// The r_NL_ names take 314, 315, 316, 318, 319 and 320, leaving 317 unnamed, plus 335 and
        /// 336 for the last two.
        /// </summary>
        public const int r_NL_ANNUITY_FUNDING_AMOUNT = 314;
        public const int r_NL_HOME_BUYERS = 320;
        public const int r_NL_HOME_CHILD_CARE = 316;
        public const int r_NL_MEDICAL_EXTRA_EXPENSES = 319;
        public const int r_NL_Pooled_Contribution_Amount = 318;
        public const int r_NL_RESOURCE_SELF_EMPLOYMENT = 315;
        public const int r_NL_SANDBOX_AMOUNT = 336;
        public const int r_RC32OtherDeductions = 114;
        public const int r_RESP_IncTaxCr = 48;
        public const int r_TotalDeductions = 115;
        public const int r_TotalImmigrantInvestorsAmount = 331;
        public const int sAddress = 4;
        public const int sAddressCareOf = 3;
        public const int sApt = 14;
        public const int sCity = 5;
        public const int sFirstNameAndInitial = 1;
        public const int sInstCode = 37;
        public const int sInstName = 35;
        public const int sLastName = 2;
        public const int sPOBox = 15;
        public const int sPostalCode = 7;
        public const int sProvCode = 36;
        public const int sProvinceResidence = 32;
        public const int sSIN = 10;
        public const int s_RC150NunavutFRS = 13;
    }
    public static class TTI1014
    {
        public const int rLineBC12011_217_CorporateIncomeTaxRate = 11;
        public const int rPhoneBillCreditBCS1Line48 = 4;
        public const int rPhoneBillCreditFederalS1Line47 = 3;
        public const int rTreeplantingf50Activeb51NotElsewhere1_OrOr = 20;
    }
    public static class TTI10141
    {
        /// <summary>
        /// 406A, 406B and 406C take 0, 1 and 2 in letter order, so the letter gives the offset from
        /// 406A.
        /// </summary>
        public const int rGreenTechEquip10141_406A = 0;
        public const int rGreenTechEquip10141_406B = 1;
        public const int rGreenTechEquip10141_406C = 2;
    }
    public static class TTI1032
    {
        public const int r24_DoctorNurseAMinning = 7;
        /// <summary>
        /// The two non-resident salary slots are 14 and 17, three apart, while the two
        /// working-month slots are adjacent at 1 and 2.
        /// </summary>
        public const int r84_NonResident10_4_Salary1Q1 = 14;
        public const int r85_NonResident10_4_Salary2Q2 = 17;
        public const int rWorkingMonths1_9_Q1 = 1;
        public const int rWorkingMonths2_10_Q2 = 2;
    }
    public static class TTI1170
    {
        /// <summary>
        /// The four names fill 1 to 4 in the reverse of their declared order.
        /// </summary>
        public const int rGISNetRepaymentRefund = 4;
        public const int rOldAgeSecurNetRepaymentRefund = 3;
        public const int rOtherMisclTravelExpenses = 2;
        public const int rPensionIncome = 1;
    }
    public static class TTI1172
    {
        public const int rMileage = 1;
        public const int rTotalPayments = 9;
    }
    public static class TTI1206
    {
        public const int iaNonresident = 0;
        public const int iaProvinceOrTerritory = 2;
        public const int rForeignNonBusinessTaxPaidForDeduction = 55;
        public const int rNetAbatement = 9;
        public const int rNetProportionTaxCreditAmount = 6;
    }
    public static class TTI1212
    {
        public const int r1_InterestAmount = 4;
        public const int r2_InterestOnTaxExemptIncomeAmount = 5;
    }
    public static class TTI1231
    {
        /// <summary>
        /// For all five names here the first number after r is the value, such as
        /// r6_1BandorCouncilDistribution at 6.
        /// </summary>
        public const int r10_11Shrths_QETypAndBlockA = 10;
        public const int r11_11Shrths_QETyBandSAcc526 = 11;
        public const int r12_11Shrths_QETypeSr525 = 12;
        public const int r2_1IndianTaxExemptIncomeAmt = 2;
        public const int r6_1BandorCouncilDistribution = 6;
    }
    public static class TTI1256
    {
        public const int r11_28UsedItemsForRecipient = 50;
        public const int r6_1CharitableDonateDonDetFedCr = 2;
        public const int r7_1CharityDonaDeteAmoNL = 10;
        public const int r8_1CharityDonaDetePE = 13;
    }
    public static class TTI1_OtherDed
    {
        public const int rNW_TerritorySalaryCredit = 91;
        public const int rR164BalanceInvestCredit = 24;
    }
    public static class TTI1A
    {
        /// <summary>
        /// For all fifteen names the number after r equals the value, in five runs of three: 49 to
        /// 51, 78 to 80, 101 to 103, 121 to 123 and 141 to 143.
        /// </summary>
        public const int r101_canadianExploratoryExpenditure = 101;
        public const int r102_CanadianDevelopmentalExpenditure = 102;
        public const int r103_CanadianTeminalExpenditure = 103;
        public const int r121_ForeignExplorationExpenditure = 121;
        public const int r122_ForeignDevelopmentalExpenditure = 122;
        public const int r123_ForeignTerminalExpenditure = 123;
        public const int r141_ForeignExplorationExpenditure = 141;
        public const int r142_ForeignDevelopmentalExpenditure = 142;
        public const int r143_ForeignTerminalExpenditure = 143;
        public const int r49_CanadianOliandGas_ExplorationExpenditure = 49;
        public const int r50_CanadianOliandGasDevelopmentalExpenditure = 50;
        public const int r51_CanadianOilAndGasIntangibleExpenditure = 51;
        public const int r78_AccComDivCanadianOlianGasExplorExpendit = 78;
        public const int r79_AccComDivCanadianOiliandGasDeveleopmental = 79;
        public const int r80_AccomdivCanadianOliandGasIntanExpenditure = 80;
    }
    public static class TTI1Bankrupt
    {
        /// <summary>
        /// iaIncome29 and iaIncome31 hold 29 and 31, as their names give, and iaIncome holds 1;
        /// rBankruptNetIncome is 20, not TBankrupt.NetIncome's 30.
        /// </summary>
        public const int iaIncome = 1;
        public const int iaIncome29 = 29;
        public const int iaIncome31 = 31;
        public const int rBankruptNetIncome = 20;
    }
    public static class TTI1DD
    {
        public const int iaMemberClassType = 5;
        public const int icOwnershipType = 3;
        /// <summary>
        /// The s names fill 25 to 27 (sBenInstName, sBenProvCode, sBenInstInfo) and 38 to 40
        /// (sIDESInstitutionNo, sFISInstId, sProvStateAcronym_RevTrans).
        /// </summary>
        public const int sBenInstInfo = 27;
        public const int sBenInstName = 25;
        public const int sBenProvCode = 26;
        public const int sFISInstId = 39;
        public const int sIDESInstitutionNo = 38;
        public const int sProvStateAcronym_RevTrans = 40;
    }
    public static class TTI1EFILE
    {
        /// <summary>
        /// ENDOW_r_1025WDS_CrDue is 34 while rENDOW_r_1025WDS_CrUn is 101; the Due and Un forms of
        /// one name are not adjacent.
        /// </summary>
        public const int ENDOW_r_1025WDS_CrDue = 34;
        /// <summary>
        /// The three iaEFILEOnTheWeb error names step by two, 22, 24 and 26, so 23 and 25 have no
        /// ia name.
        /// </summary>
        public const int iaEFILEOnTheWebHasAccountNumberError = 22;
        public const int iaEFILEOnTheWebHasDuplicateError = 24;
        public const int iaEFILEOnTheWebHasMissingError = 26;
        public const int iaExemptPrevious = 20;
        public const int iaT1026T1138Return = 47;
        public const int iaT1135T1134 = 10;
        public const int r102003FTTUn = 105;
        public const int r1Moving_Un = 14;
        public const int r21MineSustainDevelopmentCrUn = 13;
        public const int r52ReasonTransmitting = 55;
        public const int r53ProvForeign_Un = 103;
        public const int r70_1163PartnershipLossesFromCurrentYear = 89;
        public const int r72_1164PartnershipLossesAtRiskAdj = 90;
        public const int r79QtyOxygWSubInhalerReserve = 104;
        public const int r80MinedOutSiteRes = 21;
        public const int r81MedicalSuppliesReserveCr = 22;
        public const int r904ReturnNot = 39;
        public const int r90OilAndGasContribution = 24;
        public const int r94WithdrawalsFromQPP_Un = 16;
        public const int r95CapitalCostOnTaxableBenefits = 54;
        public const int r98Ref = 61;
        public const int r9972_T1082T1087ReturnNotToCba = 49;
        public const int rAselDispTimes10 = 64;
        public const int rC_W_CreditCollegiate = 11;
        public const int rCaseNumber = 48;
        public const int rDiscounter = 62;
        public const int rENDOW_r_1025WDS_CrUn = 101;
        public const int rENDOW_r_EngSkilledTrdCrUn = 12;
        public const int rEclatAmt = 88;
        public const int rFO11FishingLoss = 107;
        public const int rFldTaxWthCottageTax = 60;
        public const int rForeign_May1st_RC9 = 0;
        public const int rForeign_Oct31st_RC10 = 32;
        public const int rHousHoldFulAmt_GreenEnegery = 69;
        public const int rHousingUn = 10;
        public const int rIndNonProfLibCorp = 25;
        public const int rIndustryNum = 75;
        public const int rMonthsVideoResidence = 31;
        public const int rNuacaArcticAccel_Un = 8;
        public const int rPageAdded = 57;
        public const int rProRate = 74;
        public const int rProvForestUn = 9;
        public const int rProvGSTOnExIncome = 7;
        public const int rPubKey_MultSlip = 30;
        public const int rQCSummaryPage = 51;
        public const int rTaxExemptedIncome = 19;
        public const int rZSEP_rZSEPCertif_Un = 15;
        public const int r_1013P32_or_mulSlipsMulTransSlips = 66;
        public const int r_1160_1161ResidualUnusedPartnershipLosses = 87;
        public const int r_1207ContribFrShrsOrInvest = 3;
        public const int r_1208_CG_CrUn = 4;
        /// <summary>
        /// The mineral futures names pair up as allowance then bonus: AvailAmt 80 and 79, Due 35
        /// and 36, with r_1253MineralFuturesAllowanceAmount at 78 completing 78 to 80.
        /// </summary>
        public const int r_1253MineralFuturesAllowAvailAmt = 80;
        public const int r_1253MineralFuturesAllowanceAmount = 78;
        public const int r_1253MineralFuturesAllwDue = 35;
        public const int r_1254MineralFuturesBonusAvailAmt = 79;
        public const int r_1254MineralFuturesBonusDue = 36;
        public const int r_206PartnershipLossesFromPreviousYear = 63;
        public const int r_AllowanceFarmFishingProperty = 17;
        /// <summary>
        /// The seven names tagged 52b to 52e fill 40 to 46 with no gap: Approval52e 40,
        /// Exception52d 41, SpecialExpenses52c 42, SpecialInterest52b 43, Health52c 44, NoExam52d
        /// 45, InsurCrunchiness52c 46.
        /// </summary>
        public const int r_Approval52e = 40;
        public const int r_CharityTreatment = 37;
        public const int r_CompFuelTaxPaid = 28;
        public const int r_DesignatedPlanOrFundPayment = 100;
        public const int r_DiesFuelUse_RevtransitionalPropTax = 29;
        public const int r_EmployerSourceDeductions = 33;
        public const int r_EnergyUtilitySystemsCr = 102;
        public const int r_Exception52d = 41;
        public const int r_Health52c = 44;
        public const int r_INBCINCDCH = 56;
        public const int r_InstalmentOption = 2;
        public const int r_InsurCrunchiness52c = 46;
        public const int r_IntClaimTaxablePortion = 20;
        public const int r_InternetF = 50;
        public const int r_NEW_DELTAIC_GROUND_SOURCE_HEAT_PUMP = 77;
        public const int r_NEW_DIESEL_ELEC_PRODUCTION_EQUIP = 27;
        public const int r_NoExam52d = 45;
        public const int r_OtherIncome_NonTaxableIncome = 18;
        public const int r_PhysicalFitnessUn = 5;
        public const int r_RESPContribution = 53;
        public const int r_ReturnInstall = 38;
        public const int r_SR_NER_FTT_Un = 6;
        public const int r_SmallBusinessDeduction = 83;
        public const int r_SpecialExpenses52c = 42;
        public const int r_SpecialInterest52b = 43;
        public const int r_StandbyChargeRealParkPrsnlCarElectQuesti = 73;
        public const int r_T1036XPAmount = 1;
        public const int r_TDEnroll_Joint_Combined = 81;
        public const int r_WindPoweredGenerationEquipProdCost = 26;
        /// <summary>
        /// The 2022 form is 70, not next to r_WindPoweredGenerationEquipProdCost at 26.
        /// </summary>
        public const int r_WindPoweredGenerationEquipProdCost2022 = 70;
    }
    public static class TTI2017
    {
        /// <summary>
        /// The fourteen r names each hold the first number after r, such as r70_Corp1Address at 70;
        /// _1_6 alone is 26, so its digits do not give its slot.
        /// </summary>
        public const int _1_6 = 26;
        public const int r11_Corp1Employment = 11;
        public const int r13_Corp1_1_CostOfProperty = 13;
        public const int r16_Corp1_2_Proceeds = 16;
        public const int r18_Corp1_3_NetOvedr = 18;
        public const int r1_CorpName = 1;
        public const int r22_Corp1_4_NetOvedr = 22;
        public const int r25_Corp1_5_LowrVlu = 25;
        public const int r28_Corp3OtherValue = 28;
        public const int r5_Control = 5;
        public const int r66_Corp1StateOrProv = 66;
        public const int r70_Corp1Address = 70;
        public const int r71_Corp13_1CostOfAdvisory = 71;
        public const int r73_Corp13_2OtherCost = 73;
        public const int r7_Corp1TIN = 7;
    }
    public static class TTI2038
    {
        public const int iAUSimplifiedMethodPensionAmount = 15;
        public const int iaApprovalAuthDeferralHalfAmts = 123;
        public const int iaK7_SpousalRRSPIncomeLimit = 5;
        public const int iaK8_CurrentYearAndPriorIncome = 17;
        public const int rApprovalAuthDeferralCroatia = 120;
        public const int rLine2005_Contribution2005SpousalPDSPPRPP = 7;
        public const int rNetIncomeBalanceattheendofcurrenttaxyear = 0;
        public const int rTP1_203_RRSP_Spousal_Unused_Contributions = 13;
        public const int rTP1_401_RRSP_Spousal_Contribution = 3;
        public const int rTP1_Line2007_NumberOfDays = 9;
        /// <summary>
        /// r_NewNSITandCarryOver, r_CarryOverTaxAndNodes and r_ShareInCIT_TIT step by two: 81, 83,
        /// 85.
        /// </summary>
        public const int r_CarryOverTaxAndNodes = 83;
        public const int r_NewNSITandCarryOver = 81;
        public const int r_NumberOfEmployees = 146;
        public const int r_ShareInCIT_TIT = 85;
    }
    public static class TTI2209MF
    {
        /// <summary>
        /// rStringsManufacturingPool, rRemittance and rBBAmounts fill 17 to 19;
        /// TTI2209S.rRemittanceToNAT also holds 19 in its own class.
        /// </summary>
        public const int rBBAmounts = 19;
        public const int rRemittance = 18;
        public const int rStringsManufacturingPool = 17;
    }
    public static class TTI2209S
    {
        public const int rRemittanceToFDR = 0;
        public const int rRemittanceToNAT = 19;
    }
    public static class TTI2222
    {
        /// <summary>
        /// r3 and r4 sit 31 above their number (34, 35) while r20 and r21 sit 34 above (54, 55), so
        /// no one offset gives the slot.
        /// </summary>
        public const int r20_Intangibles = 54;
        public const int r21_Intangibles = 55;
        public const int r3_Intangibles = 34;
        public const int r43_TradeUpgradeAllowance = 72;
        public const int r45_AssetCosts = 73;
        public const int r4_Intangibles = 35;
    }
    public static class TTI370GST
    {
        public const int rB73INFClaimed = 74;
        public const int rISP = 7;
        public const int rPeriodsClaimPooledRegPenPlan = 15;
    }
    public static class TTI5004
    {
        public const int rAmendedAmount = 1;
    }
    public static class TTI691
    {
        public const int iAbsoluteValue = 18;
        public const int r36BrassFoldUp = 40;
        public const int r9WIPReductionPPIPSalariedEmployee = 91;
        /// <summary>
        /// The lettered names keep a run per letter: A at 6 to 8, B at 9 to 11, C at 12 and 13, D
        /// at 14 and 17; rC1MBShelterAmt and rC2MBShelterAmount sit apart at 204 and 205.
        /// </summary>
        public const int rA_Base = 8;
        public const int rA_NWTaxCredit = 7;
        public const int rA_QCTaxCredit = 6;
        public const int rB_Factor = 11;
        public const int rB_ManitobaTaxCredit = 9;
        public const int rB_QuebecTaxCredit = 10;
        public const int rC1MBShelterAmt = 204;
        public const int rC2MBShelterAmount = 205;
        public const int rC_MunicipalRealPropertyTax = 12;
        public const int rC_Number = 13;
        public const int rClassicAbsolute = 141;
        public const int rClassicValue = 122;
        public const int rD_NWTaxCredit = 17;
        public const int rD_QuebecTaxCredit = 14;
        public const int rEstLifeInsFactorBasicAmt = 1;
        public const int rEstLifeInsFactorNumDependantAmt_Num = 3;
        public const int rQCAbated = 0;
        public const int rQCAbsolute = 22;
    }
    public static class TTI71
    {
        public const int rRebateCheckDate = 21;
        public const int rRefundDiscounterFee = 5;
        public const int rRefundDiscounterFeeTax = 9;
    }
    public static class TTI778
    {
        public const int r_Base = 86;
        public const int r_Mileage = 57;
        public const int r_T2WLD_Allowance_Eligible = 76;
        /// <summary>
        /// Smaller than r_Mileage (57), r_T2WLD_Allowance_Eligible (76) and r_Base (86), so the
        /// other three names here lie above it.
        /// </summary>
        public const int start_of_range = 17;
    }
    public static class TTI936
    {
        public const int rATLEmployment = 74;
        public const int rATLInvestmentNewInvestment = 70;
        public const int rATLInvestment_TotAmt_on_S2 = 10;
        /// <summary>
        /// The two 65_Percent names are adjacent at 28 and 29; the ATL names use 10, 70 and 74.
        /// </summary>
        public const int rCleanEnergyPropertyExpenditureLimit_65_Percent = 28;
        public const int rTotalEligibleProgressivePaymnts_65_Percent = 29;
    }
    public static class TTIAB428
    {
        public const int r14_2Dividends = 8;
        public const int r16_2SeniorTaxCredit = 50;
        public const int r18_87TuitionOptPay = 31;
        public const int r25_88NonRefundTaxOnIncFacTrust = 36;
        /// <summary>
        /// r28_89NB_Credit 39 and r30_89Years2005_2009NB_Credit 42 are three apart, the same step
        /// as TTIBC428's 40, 43, 46 and TTINB428's r124, r127, r130.
        /// </summary>
        public const int r28_89NB_Credit = 39;
        public const int r30_89Years2005_2009NB_Credit = 42;
        public const int r8_50TaxableEmployee = 19;
    }
    public static class TTIAB428NRTC
    {
        /// <summary>
        /// TTIAB428NRTC, TTIBC428NRTC, TTIMB428NRTC, TTINF428NRTC, TTION428NRTC and TTIYT428NRTC
        /// all put the tax year at 28, with an ia or i start; TTINS428NRTC has rTaxYearBeginning at
        /// 29 instead.
        /// </summary>
        public const int iaTaxYear = 28;
    }
    public static class TTIBC428
    {
        /// <summary>
        /// r81_1BHomeownerGrantEligible is 79 here but TTIBC479.r86_1BHomeownerGrantEligible is 83;
        /// the two are separate constants.
        /// </summary>
        public const int r81_1BHomeownerGrantEligible = 79;
        public const int r86_13AdoptionExpenses = 85;
        public const int r87_16ForResInterortiTrdSB = 34;
        public const int r88_14TrdFtTrdBkTlAmt = 86;
        public const int r89_17TotCPPEIManualTrdandBkTr = 40;
        public const int r92_18NBCreditAmt = 43;
        public const int r95_19NBCreditAmt = 46;
    }
    public static class TTIBC428NRTC
    {
        public const int iaTaxYear = 28;
    }
    public static class TTIBC479
    {
        public const int r86_1BHomeownerGrantEligible = 83;
        public const int rB_16_MiningFuture = 39;
        public const int rB_17_MiningAllowanceBonus = 42;
        public const int rB_19_MiningSalary = 15;
        public const int rB_26_MiningConsult = 44;
        public const int rQualificationInSV_OrMV = 84;
    }
    public static class TTIInfo
    {
        public const int iaDiscounter = 2;
        public const int iaMarital = 10;
        public const int iaMarriageBrkUp = 3;
        public const int iaName_QC = 18;
        public const int iaNextYear = 33;
        public const int iaPostAssessmentContactPermission = 36;
        public const int iaPreAssessmentContactPermission = 25;
        public const int iaSignedCount = 24;
        public const int iaVersion = 4;
        public const int iaWhatIfFile = 1;
        public const int isPhoneNo = 11;
        /// <summary>
        /// isSpousesSIN 21 and isSpousesName 23 match T1Entry's spouse SIN and first-name numbers;
        /// they are separate constants, so each must be changed on its own.
        /// </summary>
        public const int isSpousesName = 23;
        public const int isSpousesSIN = 21;
    }
    public static class TTIMB1241
    {
        public const int r130_1_TotalTax = 3;
    }
    public static class TTIMB1256
    {
        public const int rTotalDonation = 1;
    }
    public static class TTIMB428
    {
        /// <summary>
        /// The school tax r names run 79, 80, 82 and 84 after iSchoolTaxOwing at 78, rising by 1
        /// and then by 2.
        /// </summary>
        public const int iSchoolTaxOwing = 78;
        public const int r102_6_12SchoolTaxOwing = 79;
        public const int r106_6_16NetSchoolTaxOwing = 80;
        public const int r110_6_20Ownershare = 82;
        public const int r114_6_24School = 84;
        /// <summary>
        /// The four r..._7SpecRetiredCorpControl names take 60, 65, 68 and 71: five apart, then
        /// three.
        /// </summary>
        public const int r116_7SpecRetiredCorpControl = 60;
        public const int r121_7SpecRetiredCorpControl = 65;
        public const int r124_7SpecRetiredCorpControl = 68;
        public const int r127_7SpecRetiredCorpControl = 71;
        public const int r128_18NaturalResTax = 100;
        public const int r136_19ChildCareCredit = 108;
        public const int r156_6SchoolTaxCredit = 122;
        public const int r199CreditBal = 168;
        /// <summary>
        /// r94TtlSalaryA holds 94, the number in its name, but r94_6IndTransitSalAW is 59, so the
        /// shared 94 does not give one value.
        /// </summary>
        public const int r94TtlSalaryA = 94;
        public const int r94_6IndTransitSalAW = 59;
        public const int r99_6_8PropTaxDebitOwing = 88;
    }
    public static class TTIMB428NRTC
    {
        public const int iTaxYear = 28;
        public const int r55_4MBPstsecndInsceNum = 52;
        public const int r81_11TermbNinty2 = 56;
        public const int r89_20KeyManAveSalary = 60;
    }
    public static class TTIMB479
    {
        public const int r137EdShare = 9;
        /// <summary>
        /// r151, r152 and r153 step by two: 11, 13, 15.
        /// </summary>
        public const int r151AssessPriorOffsetTaxes = 11;
        public const int r152OffsetTaxes = 13;
        public const int r153CreditForOffsetTax = 15;
        public const int r157LimbiAmt = 18;
        public const int r158MaxCrLimi = 21;
        public const int r159SchoolTaxWithEdShare = 23;
        public const int r161EnterA = 24;
        public const int r162NetAmtPayable = 25;
        public const int r164PropTaxRefund = 34;
        public const int r171SchoolPropTax = 39;
        public const int r174BalancedDue = 93;
        public const int r182_Minus_181MinusCreditDeduction = 84;
        public const int r185CreditRestrictandPrivCloseCorp = 86;
        public const int r192HealthEduTaxCredit = 88;
        public const int r193DividendTaxCredit115x = 89;
        public const int r200OtherTaxCredit = 92;
        public const int r202Aprime = 52;
        public const int r204MBTermCorp = 54;
        public const int r209None = 59;
        public const int r30_168NetPropTaxRefAfterRevUDC = 36;
        public const int rBalance164aTwoMinus163 = 33;
        public const int rTerminationCareerTier = 50;
        public const int rTotalAdm = 49;
    }
    public static class TTIMBT1005
    {
        public const int iMiningQuestion = 1;
        public const int rTotalQualifyingEmpConstBeforeSpecialClaims = 11;
        public const int sEmployAreaCode = 1;
    }
    public static class TTIMBT4164
    {
        /// <summary>
        /// iCondition1 to iCondition4 are 6, 22, 17 and 24, so the condition number does not order
        /// the slots.
        /// </summary>
        public const int iCondition1 = 6;
        public const int iCondition2 = 22;
        public const int iCondition3 = 17;
        public const int iCondition4 = 24;
        public const int rMBCentRevPUTDiff = 1;
        public const int r_MBPayrollTaxGAWField_175 = 12;
        public const int r_PayrollTaxPaidAmt = 23;
        public const int r_PayrollTaxWithinInc = 13;
    }
    public static class TTINB1258
    {
        public const int r11_19612Bnobusnsge = 50;
        /// <summary>
        /// TTINB1258 holds 50, 10 and 13 for its r11, r7 and r8 names, the same as TTI1256, but 1
        /// rather than TTI1256's 2 for r6.
        /// </summary>
        public const int r6_1NovScotTaxCrd = 1;
        public const int r7_1NewfldTaxCredit = 10;
        public const int r8_1PrinceEdwdIslTaxCridt = 13;
    }
    public static class TTINB428
    {
        /// <summary>
        /// r143, r146 and r149 take 59, 60 and 61, one apart, while r124, r127 and r130 take 40, 43
        /// and 46, three apart.
        /// </summary>
        public const int r109_NB_Credit = 34;
        public const int r119_8SP = 19;
        public const int r124_87NB_Credit = 40;
        public const int r127_88NB_Credit = 43;
        public const int r130_89NB_Credit = 46;
        public const int r140_28NonrfbCrs = 57;
        public const int r143_1119NB = 59;
        public const int r146_1120NB = 60;
        public const int r149_1121NB = 61;
        public const int r157_1123NB = 22;
    }
    public static class TTINF1272
    {
        /// <summary>
        /// r3, r4 and r5 take 10, 11 and 12 in order; rNetNLTaxCred is 1.
        /// </summary>
        public const int r3_FirstTimeHomeBuyerCred = 10;
        public const int r4_PhysFitness = 11;
        public const int r5_ResStudentLoan = 12;
        public const int rNetNLTaxCred = 1;
    }
    public static class TTINF1297
    {
        public const int r1_HomeOwnersInvestIncrsCond1 = 1;
        public const int r2_HomeOwnersInvestIncrsCond2 = 10;
        public const int r3_HomeOwnersInvestIncrsCond3 = 11;
        public const int r4_HomeOwnersInvestIncrsCond4 = 15;
    }
    public static class TTINF428
    {
        public const int r100_IISCTaxCred = 9;
        public const int r105_QualCapTaxCred = 36;
        /// <summary>
        /// The three r11x_ORC_SeesFactor names take 42, 43 and 44 for 117, 118 and 119, each 75
        /// below its number.
        /// </summary>
        public const int r117_ORC_SeesFactor = 42;
        public const int r118_ORC_SeesFactor = 43;
        public const int r119_ORC_SeesFactor = 44;
        public const int r82_NLTaxCredits = 68;
        public const int r87_QualCapitTaxPaid = 34;
        public const int r90_TrusteeTaxCredit = 76;
        public const int r93_HomTaxCredit = 79;
    }
    public static class TTINF428NRTC
    {
        public const int iTaxYear = 28;
        public const int r5830 = 57;
        public const int r5831 = 58;
    }
    public static class TTINS428
    {
        public const int icShortYear = 2;
        public const int r10_28mvTrd = 12;
        /// <summary>
        /// r123_13 is 59, r110_14 is 60 and r126_15 is 61, so these slots follow the second number
        /// in the name (13, 14, 15), not the first.
        /// </summary>
        public const int r110_14NSInternTaxCredAmt = 60;
        public const int r123_13SalariedHeros = 59;
        public const int r126_15NSTaxBorrowingAmt = 61;
        public const int r138_19FirefighterAmt = 137;
        public const int r141_12EnergyHomeAmt = 119;
        public const int r153_4FreeburAmt = 123;
        public const int r171_4_1_11Proross = 168;
        public const int r2_1Nomeeq = 1;
        public const int r4_16NetNSTaxCredit = 10;
        public const int r69_7_1AmtAfterRestoration = 62;
        public const int r7_27PersonalInformation = 11;
        public const int r87_4NonRefundableTaxCredits = 34;
        /// <summary>
        /// r93_5, r96_6 and r99_7 take 40, 43 and 46, three apart.
        /// </summary>
        public const int r93_5SealBasicCalcDAmt = 40;
        public const int r96_6TrusteeNSTaxCredit = 43;
        public const int r99_7NSTaxCredit = 46;
    }
    public static class TTINS428NRTC
    {
        /// <summary>
        /// iTerminationYear_NS4B is 48, as are TTINU428NRTC.iTerminate_5B and
        /// TTIPE428NRTC.iTermNS5b, but TTIYT428NRTC.iTerminate_5B is 54 and
        /// TTISK428NRTC.iTerminate_SK_5b is 12.
        /// </summary>
        public const int iTerminationYear_NS4B = 48;
        public const int rTaxYearBeginning = 29;
    }
    public static class TTINT428
    {
        public const int r218_4TotTaxCredits = 71;
        public const int r219TotNonrefundTaxCrdts = 92;
        /// <summary>
        /// r227, r230 and r233 take 77, 80 and 83, three apart.
        /// </summary>
        public const int r227_5SealBasicTaxAmt = 77;
        public const int r230_6DistrBeyondFSMAqs = 80;
        public const int r233_7ResTaxCredit = 83;
    }
    public static class TTINT479
    {
        public const int r253MinsTotLoss = 8;
        public const int r259DivExp = 11;
        public const int r261NWTRoyals = 13;
        public const int r265NWTCapGain = 6;
        public const int r267TrdRef = 14;
        public const int rNorthernResidentDeduction = 4;
    }
    public static class TTINU428
    {
        public const int r285_30AggregateNonRefTaxCredits = 67;
        /// <summary>
        /// r291, r294 and r299 take 73, 76 and 79; r299 is eight above r291 by name but six above
        /// by slot.
        /// </summary>
        public const int r291_31SealBasicTaxDetermAmt = 73;
        public const int r294_32TrusteeNunavutTaxCredit = 76;
        public const int r299_33NunavutBudgetTaxCredit = 79;
        public const int r304_34QualEnerEffReno = 2;
    }
    public static class TTINU428NRTC
    {
        public const int iTerminate_5B = 48;
    }
    public static class TTINU479
    {
        public const int r361 = 46;
        public const int r375_1MinInc = 6;
        public const int rR361_6CmpChrdR3369 = 47;
        public const int rR3_6OthDday = 9;
        public const int rTermAmt = 4;
    }
    public static class TTINUS2
    {
        /// <summary>
        /// r63_6Weeks and r64_9Weeks hold 8 and 9, the same values as TTISKS2's r51a_6NumberOfWeeks
        /// and r51b_7WeekOrDays.
        /// </summary>
        public const int r63_6Weeks = 8;
        public const int r64_9Weeks = 9;
    }
    public static class TTION428
    {
        /// <summary>
        /// r88_7, r94_8, r97_9 and r100_10 take 34, 40, 43 and 46: the second number in each name
        /// rises by one while the slot rises by 6, then 3, then 3.
        /// </summary>
        public const int r100_10OntarEduPropTaxCredit = 46;
        public const int r130_27MarketIncomeEstate = 110;
        public const int r132_28OntarMaterialIncComp = 2;
        public const int r66_1QualMedExpenses = 68;
        public const int r88_7OntarForChildTaxCredit = 34;
        public const int r89_19OntarLicenseInvestMedCorp = 65;
        public const int r94_8OntarEmploymentTaxCredit = 40;
        public const int r97_9TotalTaxOwingtrustee = 43;
    }
    public static class TTION428NRTC
    {
        public const int iaTaxYear = 28;
    }
    public static class TTION479
    {
        public const int iMiningAllowance = 5;
        public const int r155FarmPropTax = 25;
        public const int r1610SectionEOntarioOperatingProfit = 53;
        public const int r210MiningProfit = 6;
        public const int r40LoggingTimberProcCorp = 110;
        public const int r925MiningOrMiningAndMill = 8;
        public const int rOverlineIndin = 55;
        public const int rOverlineMining = 50;
        public const int rQRE_IndianMiningExploration = 4;
        public const int rQRE_MiningExplorationCost = 41;
        public const int r_BusinessNumber = 3;
    }
    public static class TTIONBEN
    {
        public const int iProduceMetalMine = 1;
        public const int r12OperatingProfit = 3;
        public const int r13NetGross = 4;
    }
    public static class TTIONEnergyCredit
    {
        public const int iIndustrialQuestion = 1;
        public const int iLargeIndustrialQuestion = 2;
    }
    public static class TTIPE428
    {
        /// <summary>
        /// The four i names fill 16 to 19, and iR4_PEITaxableAmt comes last at 19 though its number
        /// is the lowest.
        /// </summary>
        public const int iR19_BenefsIndCorpMinEmploymentThres = 16;
        public const int iR20_BenefsIndCorpThres = 17;
        public const int iR21_NumTaxDaysIfNotEntireYear = 18;
        public const int iR4_PEITaxableAmt = 19;
        public const int r11_9PlanBenefAmt = 9;
        public const int r31_2YTotalProvTaxCr = 29;
        public const int r34_2ZProvAmWriteOffFromXCr = 31;
        public const int r46_4TaxCredits = 44;
        public const int r51_5PrelBasicPEITax = 49;
        public const int r54_6BasicPEITax = 52;
        /// <summary>
        /// r51_5, r54_6 and r57_7 take 49, 52 and 55, three apart, after r46_4 at 44, five below.
        /// </summary>
        public const int r57_7TaxCred = 55;
        public const int rR4_6PrCBenefThre = 79;
    }
    public static class TTIPE428NRTC
    {
        public const int iTermNS5b = 48;
        public const int r5850 = 27;
    }
    public static class TTIRC267
    {
        public const int iaAccelDepDispQuestion = 3;
        /// <summary>
        /// rARCTax is 2 here but 6 in TTIRC268, which holds 2 for iaOptMineralExplor; the same
        /// member name gives a different slot per class.
        /// </summary>
        public const int rARCTax = 2;
        public const int rERCTax = 6;
    }
    public static class TTIRC268
    {
        public const int iaOptMineralExplor = 2;
        public const int r8MiningLossForYear = 15;
        public const int rARCTax = 6;
    }
    public static class TTIRC269
    {
        public const int iaGameQuestion = 1;
        public const int iaIndianResReserve = 14;
        public const int iaLotSaleQuestion = 10;
        public const int rBalanceGameWinningsTax = 21;
        public const int rTaxOnGameWinningsTot = 9;
        public const int rTaxOnLessRestrictedGame = 11;
    }
    public static class TTIRC310
    {
        public const int rCADProvBasedExpenditureOnScientificResearch = 9;
        public const int rCADQualifiedExpenditureOnScientificResearch = 5;
        public const int rHealthSolutionsPlatform = 3;
    }
    public static class TTISched1
    {
        public const int iNeedsTable = 111;
        public const int r1895ReducePensionSplitWorksheet = 94;
        public const int r1DonationsAndGiftsResidual = 106;
        public const int r31EDisabilityAmt = 130;
        public const int r3230_1895_25 = 95;
        public const int r35CPPAndEIEarnedNotElsewhere = 107;
        public const int r40PensionIncomeAmt = 117;
        /// <summary>
        /// The four r42PensionIncomeAmt forms take 31, 30, 135 and 17, so the suffix (none, _16,
        /// _2016, _51) decides the slot; the two rBasicPersonalAmt forms likewise split as 148 and
        /// 118.
        /// </summary>
        public const int r42PensionIncomeAmt = 31;
        public const int r42PensionIncomeAmt_16 = 30;
        public const int r42PensionIncomeAmt_2016 = 135;
        public const int r42PensionIncomeAmt_51 = 17;
        public const int r45BasicPersonalAmtGST = 131;
        public const int r621_801_NL_MINERAL_EXPNDTRS = 12;
        public const int rAgeAmount = 104;
        public const int rAllow_EmploymentDeduction = 109;
        public const int rAmtDuesProfOrgan = 121;
        public const int rAmtPhysicalFitness = 124;
        public const int rAmt_434_AdoptionExpenses = 125;
        public const int rBasicPersonalAmt = 148;
        public const int rBasicPersonalAmt_49 = 118;
        public const int rBurstPipe = 0;
        public const int rC333FederalTrulPaid = 149;
        public const int rCPPQPPDueIfSelfEmpl = 103;
        public const int rCorpInvestSpecialGrant = 120;
        public const int rCrAmtHighValHomeYT = 146;
        public const int rEligibDependant = 99;
        public const int rF_TOTAL_CPP_QPPDue = 115;
        public const int rMedExpense = 105;
        public const int rNL_ACCESSIBILITY = 141;
        public const int rNL_CARE_GIVERS = 134;
        public const int rNL_CHARITY_FOREST = 122;
        public const int rNL_COMMERCIAL_FARM_PROD = 8;
        public const int rNL_ENTERTAINERS = 11;
        public const int rNL_FIRST_TIME_DONORS = 133;
        public const int rNL_MUSICAL_INSTRUMENT_ACQUISITION = 127;
        public const int rNL_MUSICAL_INSTRUMENT_DONATE = 128;
        public const int rNL_VETERANS = 123;
        public const int rNetFederalTaxCredits = 108;
        public const int rNondeductible = 110;
        public const int rReductionForeignIncome = 112;
        public const int rSR_NER_FTT = 137;
        public const int rSpousalAmount = 98;
        public const int rSpousalEligibDependantReduction = 100;
        public const int rTOTAL_CPP_QPPDue = 116;
        public const int rTaxPaidForeignResidents = 136;
        public const int rTotalDonationsFed = 25;
        public const int rYouthFitness = 132;
        public const int r_AmtForDiscoveryActivities = 119;
    }
    public static class TTISched10
    {
        public const int rHSTFITaxPayable = 13;
        public const int rPreOMaritimeProvinceFlag = 0;
        public const int rREEmploymentIncome = 2;
    }
    public static class TTISched11
    {
        public const int rPartAQPPExlTotal = 12;
        public const int rQPPExmptAmt = 15;
        public const int rR1_QPP_EmplovirCnt = 3;
        public const int rR3_Employee_Cnt = 1;
    }
    public static class TTISched13
    {
        public const int rOilAndGasContributions = 2;
        public const int rQualifiesFiftyToSeventyPercentIncome = 3;
    }
    public static class TTISched2
    {
        public const int r30_6_13_ManufacturingEquity_Nature = 32;
        public const int r438YTD_ExpensesPaidToNonResidents = 4;
        public const int r6_2005Unused_Cr_SBDReduct = 50;
        public const int rNBasedSBDActiveBusinessLimit = 34;
        public const int rNBasedSBDApprovedGrossInc = 31;
        public const int rQtrOfYearOperating = 25;
        public const int rReducedActivityLevel = 37;
    }
    public static class TTISched3
    {
        /// <summary>
        /// Each spouse slot is ten above the client's: rSpouseSocialAssistancePymts 21 against
        /// r_SocialAssistancePayment 11, and rSpouseWorkersCompensBen 20 against
        /// r_WorkersCompenationBenefit 10.
        /// </summary>
        public const int rSpouseSocialAssistancePymts = 21;
        public const int rSpouseWorkersCompensBen = 20;
        public const int r_41TuitionEducationAmount = 99;
        public const int r_46SchoolSupplies = 100;
        public const int r_47CaregiverAmount = 101;
        public const int r_AUAgeBasedCreditAmount = 81;
        public const int r_AUOverrideLineTotal = 53;
        public const int r_AUWorkingIncomeTaxBenefit = 70;
        public const int r_AboriginalAmt = 51;
        public const int r_CIT_TIT_TaxSchedule = 15;
        public const int r_CPP_CNTResidentsOfChile = 102;
        /// <summary>
        /// The CPP and QPP disability pensions sit side by side at 40 and 41, as do
        /// r_PensionAdjustment and its spousal form at 1 and 2.
        /// </summary>
        public const int r_DisabilityPensionCPP = 40;
        public const int r_DisabilityPensionQPP = 41;
        public const int r_FederalTaxWithheld = 61;
        public const int r_FirstHomeSuperWithdrawalAmount = 60;
        public const int r_OldAgeSecurity = 50;
        public const int r_PartAOncCosts = 31;
        public const int r_PensionAdjustment = 1;
        public const int r_PensionAdjustmentSpousalPlan = 2;
        public const int r_PensionIncome = 30;
        public const int r_SocialAssistancePayment = 11;
        public const int r_WorkersCompenationBenefit = 10;
    }
    public static class TTISched6
    {
        /// <summary>
        /// The five ia names fill 1 to 5 with no gap.
        /// </summary>
        public const int iaNaturalizationCLIRExempt_2008_09 = 2;
        public const int iaNaturalizationCLIRExempt_2010_12 = 4;
        public const int iaNaturalizationCLIR_FromCanada_Exempt = 5;
        public const int iaNaturalizationCLSpouseExempt = 1;
        public const int iaNaturalizationCLSpouseExempt2013AndLater = 3;
        public const int r13a_ForeignSourceBusincEarnedInS2O = 6;
        public const int r13c_SpouseFSourceBusIncomeEarnedInS2O = 8;
        public const int r14a_ForeignDividends = 18;
        public const int r15_Total_Foreign_Non_Business_Income = 12;
        public const int r16_T1Sched2_3_Can_Deduct_For_S6_13 = 22;
        public const int rCanadaSourceBusinessIncome = 36;
        /// <summary>
        /// rForeignSourceBusinessIncome is 1 and its spouse form 3, but rCanadaSourceBusinessIncome
        /// is 36 and its spouse form 50, so the spouse offset is 2 for one and 14 for the other.
        /// </summary>
        public const int rForeignSourceBusinessIncome = 1;
        public const int rSpouseCanadaSourceBusinessIncome = 50;
        public const int rSpouseForeignSourceBusinessIncome = 3;
        public const int rSpouseLesser_15_14_Amt = 9;
    }
    public static class TTISched7
    {
        public const int iaGainWaterOnly = 2;
        public const int iaNonArableFarmLand = 1;
        public const int r247CapGainWaterOnly = 11;
        public const int r280UndepClassOne = 13;
        public const int r289UndepClassThree = 15;
        public const int r_252CapGainWaterOnly = 12;
        public const int r_254CapGainWaterOnly = 16;
        public const int r_NonCapitalLossesWaterOnly = 7;
    }
    public static class TTISched8
    {
        public const int b413ProvAmount = 1;
        public const int b414ProvNonRefundableCredits = 2;
    }
    public static class TTISched9
    {
        public const int rBalanceOwing = 18;
        public const int rDividendTaxCredit = 22;
        public const int rDividendTaxCredit2 = 23;
        public const int rNonrefundableTaxCredits = 5;
        public const int rOtherCredits = 4;
        public const int rTaxDeducted = 9;
    }
    public static class TTISK428
    {
        public const int r143SI_54_4_2_5 = 116;
        public const int r145SI_54_4_2_5 = 117;
        public const int r150_35Giveback = 39;
        public const int r156_36Payroll = 45;
        public const int r159_37NonRefundable = 48;
        public const int r162_38PropTaxCred = 51;
        public const int r166_4_39SI_AmntOfDistributFromSI = 2;
        public const int r179_45_N_SI_15sl = 168;
        /// <summary>
        /// r184, r189 and r192 take 173, 174 and 175, one apart, while r150, r156, r159 and r162
        /// take 39, 45, 48 and 51.
        /// </summary>
        public const int r184_46ProvLimitedPartnerInc = 173;
        public const int r189_47ProvLimitedPartnerInv = 174;
        public const int r192_48ResThreeCarb = 175;
        public const int r204_53SKTaxRate = 55;
        public const int r209MultiOwnerProp = 31;
    }
    public static class TTISK428NRTC
    {
        public const int iTerminate_SK_5b = 12;
        public const int r5879 = 9;
    }
    public static class TTISK479
    {
        /// <summary>
        /// The nine r2xx names fill 0 to 8 in three runs, new 0 to 2, prd 3 to 5 and r201 6 to 8,
        /// each run in the order add-cap, reinvest, energy equipment; the three ia names take 1 to
        /// 3.
        /// </summary>
        public const int iaSubmittal55c = 1;
        public const int iaSubmittal56c = 2;
        public const int iaSubmittal57c = 3;
        public const int r201ReinvestCoat = 7;
        public const int r201aAddCptlWtr = 6;
        public const int r201aEnergyEqpt = 8;
        public const int r202newEnergyEqpt = 2;
        public const int r204newReinvestCoat = 1;
        public const int r206newAddCap = 0;
        public const int r209prdEnergyEqpt = 5;
        public const int r211prdReinvestCoat = 4;
        public const int r213NonTableAmt = 21;
        public const int r213prdAddCap = 3;
        public const int r216BokkenDevilLake = 22;
    }
    public static class TTISKS2
    {
        public const int r51a_6NumberOfWeeks = 8;
        public const int r51b_7WeekOrDays = 9;
    }
    public static class TTIT626
    {
        /// <summary>
        /// The number in the name is the value, 60.
        /// </summary>
        public const int CODE60 = 60;
        public const int iaT626_5PreYap1ContractorPayer = 10;
        public const int r11YAP1Employer = 18;
        public const int r_TotalEi_PriorYap1Amt = 47;
    }
    public static class TTITP1SchedL
    {
        public const int rQPPDueOnSelf = 9;
    }
    public static class TTIYT428
    {
        public const int r51_2IndustDiversProj = 11;
        public const int r76_4NonrefTaxCr = 33;
        /// <summary>
        /// r82_5, r85_6 and r88_7 take 39, 42 and 45, three apart, with r76_4NonrefTaxCr six below
        /// at 33.
        /// </summary>
        public const int r82_5TrdTaxLess4b = 39;
        public const int r85_6PerTaxCredit = 42;
        public const int r88_7YukonTaxCr = 45;
    }
    public static class TTIYT428NRTC
    {
        public const int iTaxYear = 28;
        public const int iTerminate_5B = 54;
        /// <summary>
        /// r5834, r5835 and r5838 take 50, 51 and 52: consecutive slots, though 5836 and 5837 have
        /// no name.
        /// </summary>
        public const int r5834 = 50;
        public const int r5835 = 51;
        public const int r5838 = 52;
    }
    public static class TTIYT479
    {
        public const int r103_A1CnsttMll = 2;
        public const int r106_A2SlrAlwncs = 5;
        public const int r115_A3OilGasSub = 16;
        public const int r128_NonRfndblCrd = 42;
        /// <summary>
        /// The eleven names spread over 0 to 43 in no order of their line numbers: r131_B1SlrAlwnc
        /// is 0 and r146_B3CrBckAlwnc 43.
        /// </summary>
        public const int r131_B1SlrAlwnc = 0;
        public const int r140_B2OilGasSlrAlwnc = 4;
        public const int r146_B3CrBckAlwnc = 43;
        public const int r241_4MiningPostings = 9;
        public const int r250_D1MineralExpl = 39;
        public const int r262_5BalAfterCr = 31;
        public const int r286_6R3Less5_D2 = 3;
    }
    public static class TTP1
    {
        public const int CapitalGainsStatus = 17;
        public const int DividendTaxCredit = 161;
        public const int HealthContribution = 73;
        public const int IncomeORLOSSOrProfessions = 16;
        /// <summary>
        /// Three pairs share a number: InterestAndOtherInvestmentExpenses and
        /// MinisterResidenceAmount (14), LineBalancePayable and LineNetIncomeFromLine236 (68),
        /// LineEmploymentIncome and QPPWorksheetUsedIndicator (10); on one array each pair reaches
        /// a single slot.
        /// </summary>
        public const int InterestAndOtherInvestmentExpenses = 14;
        public const int LineBalancePayable = 68;
        public const int LineEmploymentIncome = 10;
        public const int LineNetIncomeFromLine236 = 68;
        public const int LineOtherEmploymentIncome = 18;
        public const int MinisterHousingExpensesClaimed = 54;
        public const int MinisterResidenceAmount = 14;
        public const int NetBusinessOrProfessionalLosses = 160;
        public const int OtherDeductions = 214;
        public const int ProvincialOrTerritorialCode = 166;
        public const int ProvincialTerritorialAmount = 167;
        public const int QPPWorksheetUsedIndicator = 10;
        /// <summary>
        /// Quebec760, Quebec761, ProvincialOrTerritorialCode, ProvincialTerritorialAmount and
        /// TotalOtherFederalTaxes fill 164 to 168 in that order.
        /// </summary>
        public const int Quebec760 = 164;
        public const int Quebec761 = 165;
        public const int SLNumber = 72;
        public const int StudentLoanIntPaid = 55;
        public const int TotalOtherFederalTaxes = 168;
        public const int TypeOfReturn = 4;
        /// <summary>
        /// Reached as TTP1.PageSingle.Name; ChildCare 59 and ChildCareDisability 60 are adjacent,
        /// as are RepaymentSocSecurityRepayment 204 and ContribUnemployFund 205.
        /// </summary>
        public static class PageSingle
        {
            public const int AdjCaregiveLine20400 = 51;
            public const int ChildCare = 59;
            public const int ChildCareDisability = 60;
            public const int ContribSchoolPlan = 64;
            public const int ContribUnemployFund = 205;
            public const int DisabilityProvinceAmount = 58;
            public const int EligibleSavingsFunds = 80;
            public const int EligibleSavingsPensionPlan = 62;
            public const int EmployeeHomeRelHelpAmount = 33;
            public const int LabourAdjQCAmount = 50;
            public const int MaintPaymentAllow = 43;
            public const int NewBrunswickAdoption = 53;
            public const int QuebecResident = 16;
            public const int RepaymentSocSecurityRepayment = 204;
            public const int RepaymentUCBenefits = 14;
        }
    }
    public static class TTP1C
    {
        public const int AmountPaidforlastChildUnder8 = 11;
        /// <summary>
        /// CalcMethodIndicator, Code and NetIncome all hold 0, FirstName and
        /// ChildCarePaymentSubTotal hold 1, LastName and Description hold 2, and
        /// CareExpensesClaimed and NetNonNonRefundableAmount hold 20, so one switch can list only
        /// one name for each of these values.
        /// </summary>
        public const int CalcMethodIndicator = 0;
        public const int CareExpensesClaimed = 20;
        /// <summary>
        /// Check1 to Check8 skip Check5 and take 7 to 10 and 12 to 14; each shares its number with
        /// another name, such as CheckBox at 7 or Producing760Amount at 13, and the gap at 11 goes
        /// to CheckBoxAchkbox7_2 and AmountPaidforlastChildUnder8.
        /// </summary>
        public const int Check1 = 7;
        public const int Check2 = 8;
        public const int Check3 = 9;
        public const int Check4 = 10;
        public const int Check6 = 12;
        public const int Check7 = 13;
        public const int Check8 = 14;
        public const int CheckBox = 7;
        public const int CheckBoxAchkbox10 = 9;
        public const int CheckBoxAchkbox11 = 10;
        public const int CheckBoxAchkbox14_2 = 12;
        public const int CheckBoxAchkbox7_2 = 11;
        public const int CheckBoxAchkbox8 = 8;
        public const int CheckBoxlblCQCT778Neg12 = 13;
        public const int ChildCarePaymentSubTotal = 1;
        /// <summary>
        /// Each maximum sits one above its child count: disabled children 15 and 16, under seven 17
        /// and 18, others over six 76 and 77.
        /// </summary>
        public const int ChildrenUnderSevenMaximum = 18;
        public const int ChildrenUnderSevenNumberOfChildren = 17;
        public const int Code = 0;
        public const int Description = 2;
        public const int DisabledChildrenMaximum = 16;
        public const int FirstName = 1;
        public const int LastName = 2;
        public const int MaximumAllowed = 19;
        public const int NetIncome = 0;
        public const int NetIncomeSubTotal = 41;
        public const int NetNonNonRefundableAmount = 20;
        public const int NetNonRefundableAmount = 21;
        public const int NumberOfDisabledChildren = 15;
        public const int OtherChildrenOver6Maximum = 77;
        public const int OtherChildrenOver6NumberOfChildren = 76;
        public const int PooledSharingIndicator = 14;
        public const int Producing760Amount = 13;
        public const int ReductionPercent = 48;
        public const int ReportNetIncome = 39;
        public const int SpouseNetIncome = 40;
        public const int Subtotal = 49;
        public const int TaxableBenefitAmount = 12;
        public const int TotalEligible = 25;
    }
    public static class TTP1D
    {
        /// <summary>
        /// Each first-half name is one above its full form: BaseFamilyIncome 13 and 14,
        /// PercentReduction 17 and 18; the two alternatives are 23 and 24, with the after-Dec31 one
        /// at 24.
        /// </summary>
        public const int BaseFamilyIncome = 13;
        public const int BaseFamilyIncomeFirstHalf = 14;
        public const int PercentReduction = 17;
        public const int PercentReductionFirstHalf = 18;
        public const int TP1DAfterDec31Alternative = 24;
        public const int TP1DBeforeJan01Alternative = 23;
    }
    public static class TTP1EndingCF
    {
        public const int EmployeeDeductionClaimed = 1;
        public const int T4FHSAIndicator = 0;
    }
    public static class TTP1IncTax
    {
        public const int ScheduleLTotal = 48;
    }
    public static class TTP1K
    {
        public const int ProvinceSchedule428Amount = 102;
    }
    public static class TTP1L
    {
        /// <summary>
        /// L11 is 0 while L31 and L32 are 5 and 6, so only the last two are adjacent.
        /// </summary>
        public const int L11 = 0;
        public const int L31 = 5;
        public const int L32 = 6;
    }
    public static class TTP1OtherDed
    {
        /// <summary>
        /// Reached as TTP1OtherDed.PageMulti.Name; its 29 values are all different, from 7 to 125,
        /// with EstateExpenses, ReserveAmount, OldAgeSecurity and AdopexpAll filling 50 to 53.
        /// </summary>
        public static class PageMulti
        {
            public const int AdopexpAll = 53;
            public const int AllowAmount = 21;
            public const int ApprenticeshipEmpl = 11;
            public const int CanadApprentice = 23;
            public const int Canada4994 = 125;
            public const int Canada49942151 = 33;
            public const int ChildAmount = 68;
            public const int ChildAmountBusFarm = 7;
            public const int ChildAmountSecond = 89;
            public const int ChildDependantNoDisab = 69;
            public const int CholarshipExempt = 91;
            public const int CumMinDistance = 30;
            public const int DepByBirthBusFarm = 93;
            public const int DisabilitySupports = 25;
            public const int EducationalExBook = 32;
            public const int EstateExpenses = 50;
            public const int HousingLoan = 117;
            public const int ManitobaTuitionCredit = 73;
            public const int OctroiVoted = 67;
            public const int OldAgeSecurity = 52;
            public const int OtherSkilledTrade = 29;
            public const int PetrochemTaxCredit = 48;
            public const int PreOper = 24;
            public const int PreOperNon = 28;
            public const int RealEstateRepay = 20;
            public const int ReserveAmount = 51;
            public const int SocioEconomic = 81;
            public const int VolFireFighter = 31;
            public const int YouthAmountBusFarm = 22;
        }
    }
    public static class TTP1OtherDedOther
    {
        public static class SlipOtherDed
        {
            public const int Amount = 0;
        }
    }
    public static class TTP1OtherInccome
    {
        public const int OtherIncomeT5007Amount = 16;
    }
    public static class TTP1QPP
    {
        public const int QPPContributionsWhileEmployed = 1;
        public const int ShareExemptionPensionPlan = 16;
    }
    public static class TTP1SCChildCare
    {
        /// <summary>
        /// Five pairs share a number: NameOfDependant and AmountPaid (2), SINOrBN and
        /// DependantsNetIncomeForCalculation (3), NameOfChildCarepProvider and NetAmount (4),
        /// DependantName and PooledSharingPercent (5), DependantNameForGapFill and ReimburseAmount
        /// (6); SocialInsuranceNumber alone has 1.
        /// </summary>
        public const int AmountPaid = 2;
        public const int DependantName = 5;
        public const int DependantNameForGapFill = 6;
        public const int DependantsNetIncomeForCalculation = 3;
        public const int NameOfChildCarepProvider = 4;
        public const int NameOfDependant = 2;
        public const int NetAmount = 4;
        public const int PooledSharingPercent = 5;
        public const int ReimburseAmount = 6;
        public const int SINOrBN = 3;
        public const int SocialInsuranceNumber = 1;
    }
    public static class TTP1SCChildCareSmall
    {
        /// <summary>
        /// ChildNetAmount and Description both hold 0; the dependant names take 1 to 4 in the order
        /// net amount, name, SIN, BN.
        /// </summary>
        public const int ChildNetAmount = 0;
        public const int DependantBN = 4;
        public const int DependantName = 2;
        public const int DependantNetAmount = 1;
        public const int DependantSIN = 3;
        public const int Description = 0;
    }
    public static class TTP22
    {
        public const int PercentageOfCapitalGainsEligibleForQPP = 38;
    }
    // The field and group flags the Schedule J, seniors, TP-128 and TP1 medical calculations test:
    // an answer entered (so it is not reset), a box forced on, a copy or table changed this pass.
    public static class TScheduleJMonthlyExpensesCheckBoxes
    {
        /// <summary>
        /// Typed as ProFileTL.Field.FieldFlags rather than int, so it compares with a field's flags
        /// of that type without a cast; its value is HasOverride itself.
        /// </summary>
        public const ProFileTL.Field.FieldFlags ExpensesDividedChecked = ProFileTL.Field.FieldFlags.HasOverride;
    }
    public static class TSeniorescheckbox1flag
    {
        public const ProFileTL.Field.FieldFlags MedicalChecked = ProFileTL.Field.FieldFlags.Checked;
    }
    public static class TP128CombinationChangesConstants
    {
        public const ProFileTL.Field.FieldFlags None = ProFileTL.Field.FieldFlags.None;
        /// <summary>
        /// IsOwner and TGroupStateFlags.Calc both equal FieldFlags.Changed, so a test for one is
        /// the same test as the other.
        /// </summary>
        public const ProFileTL.Field.FieldFlags IsOwner = ProFileTL.Field.FieldFlags.Changed;
    }
    public static class TGroupStateFlags
    {
        public const ProFileTL.Field.FieldFlags None = ProFileTL.Field.FieldFlags.None;
        public const ProFileTL.Field.FieldFlags Calc = ProFileTL.Field.FieldFlags.Changed;
    }
    // The answers of the seniors and Schedule J choices (0 is no answer).
    public static class TScheduleJMonthlyExpensesToggleValues
    {
        /// <summary>
        /// NoOption is 3, not 0, so an int left at its default matches none of the three choices.
        /// </summary>
        public const int DivideExpenses = 1;
        public const int DoNotDivideExpenses = 2;
        public const int NoOption = 3;
    }
    public static class TSeniorCombinedIncSel
    {
        /// <summary>
        /// Combined is 1 and Seperate 2; no member is 0.
        /// </summary>
        public const int Combined = 1;
        public const int Seperate = 2;
    }
    public static class TSeniorSelect
    {
        /// <summary>
        /// Individual is 3, after the two household choices at 1 and 2.
        /// </summary>
        public const int HouseholdWithOneSenior = 1;
        public const int HouseholdWithTwoSeniors = 2;
        public const int Individual = 3;
    }
    public static class TSeniorsToggleValues
    {
        /// <summary>
        /// Holds 1, as do TSeniorSelect.HouseholdWithOneSenior and TSeniorCombinedIncSel.Combined,
        /// so the value alone does not say which of these choices set it.
        /// </summary>
        public const int Checkbox1 = 1;
    }
}
