namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
    {
        // A business statement's B[0]: ty12, 0, when the fiscal period begins in the tax year.
        public enum TTaxYear
        {
            ty12 = 0
        }

        // T1Info's fields the return's identification, preparer and option code names (S strings,
        // R amounts, B bytes), as 001 numbers them.
        public const int T1InfoClientID = 1; // S
        public const int T1InfoTaxClientFirstName = 3; // S
        public const int T1InfoTaxClientLastName = 4; // S
        public const int T1InfoClientNumber = 5; // S
        public const int T1InfoReturnShipInstructions = 7; // S
        public const int T1InfoClientTitle = 8; // S
        public const int T1InfoTaxClientEMAIL = 10; // S
        public const int T1InfoForm1_PreparerName = 13; // S
        public const int T1InfoForm3_PreparerName = 14; // S
        public const int T1InfoClientEMAIL = 37; // S
        public const int T1InfoSINNumber = 49; // S
        public const int T1InfoSPTelephoneAC = 55; // S
        public const int T1InfoSPTelephone = 104; // S
        public const int T1InfoFilePhoneAC = 75; // S
        public const int T1InfoFilePhone = 105; // S
        public const int T1InfoFaxAC = 95; // S
        public const int T1InfoFax = 106; // S
        public const int T1InfoSpousalSupport = 3; // R
        public const int T1InfoDeceased = 4; // R
        public const int T1InfoPrintReturn = 0; // B
        public const int T1InfoClientDiscounted = 2; // B
        public const int T1InfoReturnProvince = 11; // B
        public const int T1InfoClientLanguage = 24; // B
        public const int T1InfoPreAssessmentReview = 25; // B
        public const int T1InfoPostAssessmentReview = 36; // B

        // The preparer information items whose two parts GetPreparerInfo joins.
        public const int RScheduledPayment = 5;
        public const int RFilePhone = 25;
        public const int RFaxPhone = 45;

        // The positions of the module's option radios' choices the returns read.
        public const int GeneralOptions_Form_English = 0;
        public const int GeneralOptions_Form_French = 1;
        public const int GeneralOptions_Form_English_and_French = 2;
        public const int MR69ClearAll = 0;
        public const int MR69ReviewAll = 1;
        public const int MR69DoNotSend = 2;

        // Field numbers of the groups the Quebec schedule A and 1029.8.ND code names. A name ends in S for a
        // string, B for a byte and D or P (or nothing) for an amount; each kind is numbered on its own.
        public enum BankruptFields // Bankrupt
        {
            StatusB = 1
        }
        public enum T1CalcFields // T1Calc
        {
            PeriodNonBankruptDays = 3,
            MonthsInBenefitPeriod = 4
        }
        public enum T1DependantFields // T1DependantTable rows
        {
            SINS = 0,
            FirstNameS = 1,
            LastNameS = 2,
            BirthDateD = 1,
            IncomeP = 10,
            CBSupportPercentage = 23,
            CostsP = 24,
            SPSchoolMinorP = 25,
            NPEarnedAfterSecondarySchooling = 45,
            CBTransferAmount = 49,
            GrandparentAmountP = 51,
            LivedWithYouB = 0,
            Relationship = 1
        }
        public enum T1InfoFields // T1Info
        {
            SINS = 1,
            Name1S = 3,
            SurnameS = 4,
            PostalCodeS = 10,
            SpouseOrCommonLawSINS = 21,
            DrugPremiumPaidBySpouseB = 21,
            PaysSpouseDrugPremiumB = 22
        }
        public enum T778Fields // T778
        {
            HockeyB = 2,
            FigureSkatingB = 3,
            LanguageCampB = 4,
            ArtsCampB = 5,
            PerformingArtsB = 6,
            ActiveSportCampB = 7,
            ActorsB = 8
        }
        public enum TP10298NDFields // TP10298ND
        {
            FirstNameS = 0,
            LastNameS = 1,
            SINS = 2,
            Address = 3,
            PostalCode = 4,
            NonResidence = 0,
            TaxYear = 0,
            SchedIncomeThresholdAmt = 4,
            Percentage1 = 5,
            CalculatedIncomeThresholdAmount = 6,
            PreRESIncomeThresholdAmt = 8,
            CFederalIncomeAmount = 9,
            ResidencyIncomeThresholdAmount = 10,
            AbalebleCreditPreRes = 11,
            ExcessFederalFoodAmount = 13,
            ExcessAlbertaEnergySolutionAmount = 14,
            PreResEnergyDividentAdj = 15,
            RemainingCreditAmount = 16,
            MaxCeiling = 17,
            LowerAmount = 18,
            CalculatedIncomeThresholdAmount2 = 19,
            Percentage2 = 20,
            Line52SchedIncomeThresholdAmt = 21,
            Less = 22,
            LesserAmount = 23,
            ProvIncome = 24,
            CProvIncome = 25,
            CalculatedIncome = 26,
            ResidencyIncome = 27,
            PreResNetIncome = 28
        }
        public enum TP1CalcFields // TP1Calc
        {
            TP1LicenceB = 2
        }
        public enum TP1Fields // TP1
        {
            AdjCntrToPublLPPGross = 107,
            ExcessFederalFoodAmountP = 150,
            FedLowIncomeTaxRebate = 208
        }
        public enum TP1SAOtherTableFields // TP1SAOtherTable rows
        {
            SINS = 0,
            FirstNameS = 1,
            LastNameS = 2,
            Recipient = 0,
            OtherTypeB = 1,
            ModifiedFlagB = 2,
            DateOfBirthD = 1,
            Number47P = 2,
            SchoolFeesP = 5,
            Number413P = 7,
            Number422P = 10,
            ScheduleAPartCRateP = 11,
            AmountEarnedP = 12,
            AmountEarned2P = 13,
            CostsLessP = 14,
            NetEarnedP = 15,
            GiftedAmountP = 16
        }
        public enum TP1SAPrintingFields // TP1SAPrinting
        {
            DependantFormNeededB = 0,
            SchedAMinorDepFormNeededB = 1,
            SchedAPartBFormNeededB = 2,
            SchedAPartCFormNeededB = 3,
            SchedAPartDFormNeededB = 4
        }
        public enum TP1SASectionDTableFields // TP1SASectionDTable rows
        {
            LastNameS = 0,
            FirstNameS = 1,
            SINS = 2,
            OtherTypeB = 0,
            Recipient = 1,
            DateOfBirthD = 0,
            AmountTransferredP = 1
        }
        public enum TP1SATransferTableFields // TP1SATransferTable rows
        {
            LastNameS = 0,
            FirstNameS = 1,
            SINS = 2,
            OtherTypeB = 0,
            Recipient = 1,
            ModifiedFlagB = 2,
            DateOfBirthD = 0,
            NamountTransferredP = 1
        }
        public enum TP1ScheduleAFields // TP1ScheduleA
        {
            Number0 = 0,
            Number1 = 1,
            Number2 = 2,
            ChildCareProviderSINS = 5,
            SchoolSINS = 6,
            ScheduleAPartDTotalTuition = 34
        }
        public enum TPASAMinorDepenFields // TP1SAMinorDepenTable rows
        {
            LastNameS = 0,
            FirstNameS = 1,
            SINS = 2,
            OtherTypeB = 0,
            Recipient = 1,
            ModifiedFlagB = 2,
            DateOfBirthD = 0,
            ElibibleTuitionAmountP = 1,
            ExceptionalCarePaymentP = 2,
            AmountDiffP = 3,
            AmountEarnedP = 4,
            AmountEarned2P = 5,
            ChildCarePaymentP = 6,
            Number45P = 7,
            Number46P = 8
        }
    }
}
