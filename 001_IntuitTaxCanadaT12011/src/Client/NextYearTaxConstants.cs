/*
 * Holds one tax year's worth of fixed figures: the single constructor assigns dates, thresholds,
 * rates, bracket tables and grouped records (provincial amounts, political contribution tiers,
 * WITB figures, senior-service tables) to inherited members, and the class has no other logic.
 * Callers read values from a constructed instance, and nothing in this class writes them again
 * after the constructor returns. Rates are kept on two scales side by side, some as percentages
 * such as 15.0m and some as fractions such as 0.15m, so each member has to be read on the scale it
 * was written in. The only ordering need inside the constructor is that the two adjusted taxable
 * income rates are computed from the dividend gross-up values, so those must be assigned first.
 */
using System;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// Declares no members of its own, so every name assigned below is inherited from
    /// TaxConstantsBase, and adding a new figure means declaring it there first. The attribute opts
    /// instances into formatter-based serialization. The runtime only accepts that when the base
    /// class is also marked serializable and every nested object assigned here, such as
    /// TProvincialAmounts and TWITBAmounts, is serializable too.
    /// </summary>
    [Serializable]
    public class NextYearTaxConstants : TaxConstantsBase
    {
        #region Constructor
        
        /// <summary>
        /// Constructor - sets all constants to the current tax year 'Next Year' values
        /// </summary>
        public NextYearTaxConstants()
        {
            // TaxYear is one more than PreviousTaxYear, and DaysInYear is 366, a leap-year length.
            // DaysInYear is not derived from TaxYear, so it has to be rechecked by hand each time
            // the year advances.
            TaxYear = 2012;
            PreviousTaxYear = 2011;
            DaysInYear = 366;
            // Every date here is a reference to a shared DateConst member rather than a value
            // built from TaxYear. Advancing the year therefore means repointing each one by hand,
            // and one stale reference leaves that single cutoff a year behind while the rest move.
            StartOfTaxYear = DateConst.Jan01of2012;
            StartofNextTaxYear = DateConst.Jan01of2013;
            EndOfTaxYear = DateConst.Dec31of2012;
            EndOfPreviousTaxYear = DateConst.Dec31of2011;
            EndOfNextTaxYear = DateConst.Dec31of2013;
            // The birth-date cutoffs for ages 65, 66, 70, 71, 60, 18 and 19 are separate members,
            // not offsets computed from StartOfTaxYear or TaxYear, so each has to be updated on
            // its own.
            Age65BirthDate = DateConst.Jan01of1948;
            Age66BirthDate = DateConst.Jan01of1947;
            Age70BirthDate = DateConst.Jan01of1943;
            Age71BirthDate = DateConst.Jan01of1942;
            Age60BirthDate = DateConst.Jan01of1953;
            Age60BirthDateDec31 = DateConst.Jan01of1953;
            Age18BirthDate = DateConst.Jan01of1994;
            // Age18BirthYear is a plain number kept beside the DateConst-valued Age18BirthDate.
            // Nothing links the two, so the number has to be edited whenever the date member
            // changes.
            Age18BirthYear = 1994;
            Age18TP1Dependant = DateConst.Dec01of2012;
            Age18TP1DSecondHalf = DateConst.Jun01of1996;
            Age18TP1DFirstHalf = DateConst.Jul01of1995;        
            Jul01ofTaxYear = DateConst.Jul01of2012;
            Jun30ofTaxYear = DateConst.Jun30of2012;
            S8EligibilityDate = DateConst.Dec31of2012;
            CTBCutoffDate = DateConst.Jun30of2013;
            EIOverpaymentExpirationDate = DateConst.Dec31of2015;
            // Monthly figures elsewhere in this constructor are annual amounts divided by 12:
            // TP1ScheduleBSingleParentMonthlyAmount 132.08 ≈ 1585 ÷ 12, and
            // TP1SMonthlyTransferContributionParental 257.08 ≈ 3085 ÷ 12. A change to an annual
            // amount needs its monthly partner recomputed.
            MonthsInAYear = 12;
            DecemberFirstThisTaxYear = DateConst.Dec01of2012;
            DecemberFirst18YearsAgo = DateConst.Dec01of1994;
            Age19BirthDate = DateConst.Jan01of1995;   
         
            // Schedule K
            TP1ScheduleKNetFederalSupplementsThreshold = 4989.0m;
            TP1ScheduleKNetFederalSupplementsThreshold2 = 7586.0m;
            TP1ScheduleKNetFederalSupplementsThreshold3 = 7856.0m;
            TP1ScheduleKNetFederalSupplementsThreshold4 = 5200.0m;

            // Schedule K premium figures come in pairs for filers with and without a spouse. The
            // without-spouse member is about twice the with-spouse one (3.04 and 6.02, 4.55 and
            // 9.07, 152 and 301), so both members of a pair have to be edited together.
            TP1KColAPremiumRateWSpouse = 3.04m;
            TP1KColAPremiumRateWOutSpouse = 6.02m;
            TP1KColBPremiumRateWSpouse = 4.55m;
            TP1KColBPremiumRateWOutSpouse = 9.07m;
            TP1KColBPremiumAmountWSpouse = 152.00m;
            TP1KColBPremiumAmountWOutSpouse = 301.00m;
            TP1KPremiumLimit = 600.0m;
            TP1KPremiumLimit2 = 581.50m;
            TP1KIncomeThreshold = 5000.0m;
            // TP1KCondition32Amount and TP1KCondition34Amount are repeated as the first two
            // entries of TP1IncomeThresholds further down (14410 and 23360). The two copies are
            // independent literals and have to be kept equal by hand.
            TP1KCondition32Amount = 14410.0m;
            TP1KCondition34Amount = 23360.0m;
            // The Line42 and Line44 amounts fit the threshold figures: 14410 + 8950
            // (TP1KLine44OneChildAmount) = 23360, and 8950 + 3095 = 12045. So
            // TP1KLine44MoreThanOneChildAmount is TP1KLine44OneChildAmount plus
            // TP1KLine42OneChildAmount, and changing one of these breaks those sums.
            TP1KLine42OneChildAmount = 3095.0m;
            TP1KLine42MoreThanOneChildAmount = 5950.0m;
            TP1KLine44OneChildAmount = 8950.0m;
            TP1KLine44MoreThanOneChildAmount = 12045.0m;
            TP1KAmount1 = 50.0m;
            TP1KAmount2 = 46.92m;

            // GST/HST credit
            HSTRate = 13.0m;
            // HSTRateTotal and GSTRateTotal are 100 plus HSTRate and GSTRate (113 = 100 + 13, 105
            // = 100 + 5). A tax-included 226 therefore corresponds to 226 × 100 ÷ 113 = 200 before
            // HST. Each total is a separate literal and must change with its rate.
            HSTRateTotal = 113.0m;
            GSTRate = 5.0m;
            GSTRateTotal = 105.0m;
            GSTEligibilityDate = DateConst.Mar31of2013;
            GSTAge19Date = DateConst.Jun30of2012;
            GSTCreditBase = 260.0m;
            GSTDependantCreditBase = 137.0m;
            GSTAdditionalCreditbaseAmount = 8439.0m;
            // GSTCreditReductionBaseAmount equals the federal AgeClawbackMinimum (33884), which is
            // also the AgeClawbackMinimum in the SK, NT, NU and YT provincial blocks. Each
            // occurrence is its own literal.
            GSTCreditReductionBaseAmount = 33884.0m;
            GSTNewFoundLandBaseCredit = 40.0m;
            GSTNewFoundLandChildAmount = 60.0m;
            GSTNewFoundLandBaseAmount = 15000.0m;
            // Reduction rates in this section mix scales. GSTNewFoundLandReductionRate 5.0 and
            // GSTNewFoundLandSeniorsReductionRate 11.66 are percentages, while GSTSKReductionRate,
            // GSTONReductionRate, GSTBCReductionRate, GSTNSReductionRate and HSTBCReductionRate
            // are fractions such as 0.02 and 0.04. The two groups cannot be read the same way.
            GSTNewFoundLandReductionRate = 5.0m;
            GSTNewFoundLandSeniorsReductionRate = 11.66m;
            GSTNewFoundLandSeniorsBaseAmount = 26976.0m;
            GSTNewFoundLandSeniorsBasicCredit = 928.0m;
            GSTSKCreditbase = 232.0m;
            GSTSKDependantCreditBase = 90.0m;
            GSTSKBaseAmount = 30442.0m;
            GSTSKReductionRate = 0.02m;
            GSTONEligibilityDate = DateConst.Jul01of1994;
            GSTONCreditBase = 273.0m;
            GSTONDependantCreditBase = 273.0m;
            // GSTONBaseAmountSingleNoKids is 80% of GSTONBaseAmount (0.8 × 26290 = 21032), the
            // same ratio HSTBCBaseAmountSingleNoKids has to HSTBCBaseAmount (0.8 × 25600 = 20480).
            // The values 21032 and 26290 also reappear as ONWithoutPartnerReduction and
            // ONWithPartnerReduction.
            GSTONBaseAmountSingleNoKids = 21032.0m;
            GSTONBaseAmount = 26290.0m;
            GSTONReductionRate = 0.04m;
            GSTBCCreditBase = 118.30m;
            GSTBCDependantCreditBase = 35.30m;
            GSTBCBaseAmountSingleNoKids = 31928.0m;
            GSTBCBaseAmount = 37250.0m;
            GSTBCReductionRate = 0.04m;
            GSTNSCreditbase = 245.28m;
            GSTNSDependantCreditBase = 58.25m;
            GSTNSBaseAmount = 30000.0m;
            GSTNSReductionRate = 0.05m;
            HSTCBCBasicCredit = 235.0m;
            HSTBCBaseAmountSingleNoKids = 20480.0m;
            HSTBCBaseAmount = 25600.0m;
            HSTBCReductionRate = 0.02m;

            RRIFRate = 0.25m;

            #region TP1J
            // These three TP1J rates are written as whole-number percentages (30 rather than
            // 0.30), unlike the decimal fractions used in the senior-service tables later in this
            // region.
            TP1JHomeSupportCreditRate = 3;
            TP1JHousingCreditRate = 5;
            TP1JEligibleCostofServicesRate = 30;

            // TP1JFamilyRevenueThreshold repeats TP1ScheduleOFamilyRevenueThreshold (52080), set
            // further down; the two are separate literals.
            TP1JFamilyRevenueThreshold = 52080.0m;
            TP1JApartmentBuildingMaxRent = 600.0m;
            // The home-support caps are built in steps: 15600 for one autonomous person, 6000 more
            // when that person is not autonomous (21600), twice 15600 for two spouses (31200), and
            // 6000 more for each non-autonomous spouse (37200 and 43200). Raising one step means
            // updating every cap that contains it.
            TP1JHomeSupportMaximumEligibleExpensesAutonomous = 15600.0m;
            TP1JHomeSupportMaximumEligibleExpensesNonAutonomous = 21600.0m;
            TP1JHomeSupportMaximumEligibleExpensesBothSpouses = 31200.0m;
            TP1JHomeSupportMaximumEligibleExpensesBothSpousesOneNonAutonomous = 37200.0m;
            TP1JHomeSupportMaximumEligibleExpensesBothSpousesBothNonAutonomous = 43200.0m;

            TP1JSeniorsMaxRate1 = 0.65m;
            TP1JSeniorsMaxRate2 = 0.75m;
            // In the individual tables the Mid instance holds rates, and the Low and High
            // instances hold dollar amounts equal to those rates times Bracket1 and Bracket2. For
            // example, BasicService 0.15 × 1000 = 150 in the Low table and 0.15 × 2000 = 300 in
            // the High table, so the three tables agree at the bracket edges.
            TP1JSeniorsTableIndividualBracket1 = 1000.0m;
            TP1JSeniorsTableIndividualBracket2 = 2000.0m;
            // The one-person household brackets are the individual brackets divided by 0.7 (1000 ÷
            // 0.7 ≈ 1428.57, 2000 ÷ 0.7 ≈ 2857.14). The last two brackets use 0.675 instead (1000
            // ÷ 0.675 ≈ 1481.48, 2000 ÷ 0.675 ≈ 2962.96).
            TP1JSeniorsTableHouseHoldOneBracket1 = 1428.57m;
            TP1JSeniorsTableHouseHoldOneMidBracketFoodAmount = 200.00m;
            TP1JSeniorsTableHouseHoldOneBracket2 = 2857.14m;
            TP1JSeniorsTableHouseHoldTwoBracket1 = 1428.57m;
            TP1JSeniorsTableHouseHoldTwoBracket2 = 2857.14m;
            // TP1JSeniorsTableHouseHoldTwoBracket3 and Bracket4 (1500 and 2000) line up with the
            // two-person LaundryService figures: 0.05 × 1500 = 75 in the BothLow table and 0.05 ×
            // 2000 = 100 in the BothHigh table.
            TP1JSeniorsTableHouseHoldTwoBracket3 = 1500.0m;
            TP1JSeniorsTableHouseHoldTwoBracket4 = 2000.0m;
            TP1JSeniorsTableHouseHoldBracket1 = 1481.48m;
            TP1JSeniorsTableHouseHoldBracket2 = 2962.96m;

            // Every array in the TSeniorsAmounts tables holds 0 at index 0. BasicService,
            // LaundryService, Housekeeping and NursingService have three entries, FoodService four
            // and PersonalCare five. The Low, Mid and High tables of each household type keep
            // those lengths, so one index is valid across all three.
            TP1JSeniorsIndividualLow = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 150.0m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 50.0m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 50.0m, 0.0m },
                FoodService = new decimal[] { 0.0m, 100.0m, 150.0m, 200.0m },
                NursingService = new decimal[] { 0.0m, 100.0m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 100.0m, 100.0m, 0.0m, 0.0m } 
            };

            // FoodService shows the Mid-to-Low/High link across several levels. The rates 0.1,
            // 0.15 and 0.2 times Bracket1 (1000) give the Low amounts 100, 150 and 200, and times
            // Bracket2 (2000) give the High amounts 200, 300 and 400.
            TP1JSeniorsIndividualMid = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 0.15m, 0.0m },
                LaundryService = new decimal[] { 0.0m , 0.05m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 0.05m, 0.0m },
                FoodService = new decimal[] { 0.0m, 0.1m, 0.15m, 0.2m },
                NursingService = new decimal[] { 0.0m, 0.1m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 0.1m, 0.1m, 0.0m, 0.0m } 
            };

            TP1JSeniorsIndividualHigh = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 300.0m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 100.0m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 100.0m, 0.0m },
                FoodService = new decimal[] { 0.0m, 200.0m, 300.0m, 400.0m },
                NursingService = new decimal[] { 0.0m, 200.0m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 200m, 0.10m, 0.0m, 200.0m } 
            };

            // The one-person household Low table repeats the individual Low table entry for entry.
            // They are separate objects, so an edit to one does not reach the other.
            TP1JSeniorsHouseHoldOneLow = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 150.0m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 50.0m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 50.0m, 0.0m },
                FoodService = new decimal[] { 0.0m, 100.0m, 150.0m, 200.0m },
                NursingService = new decimal[] { 0.0m, 100.0m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 100.0m, 100m, 0.0m, 0.0m } 
            };

            // The BasicService, LaundryService, Housekeeping and NursingService Mid rates here are
            // the individual ones times 0.7 (0.15 × 0.7 = 0.105, 0.05 × 0.7 = 0.035). Paired with
            // brackets divided by 0.7, this keeps the Low amounts: 0.105 × 1428.57 ≈ 150 and 0.035
            // × 1428.57 ≈ 50.
            TP1JSeniorsHouseHoldOneMid = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 0.105m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 0.035m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 0.035m, 0.0m },
                FoodService = new decimal[] { 0.0m, 0.07m, 0.105m, 0.135m },
                NursingService = new decimal[] { 0.0m, 0.07m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 0.07m, 0.07m, 0.0m, 0.0m } 
            };

            TP1JSeniorsHouseHoldOneHigh = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 300.0m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 100.0m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 100.0m, 0.0m },
                FoodService = new decimal[] { 0.0m, 200.0m, 300.0m, 400.0m },
                NursingService = new decimal[] { 0.0m, 200m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 200.0m, 0.07m, 0.0m, 200.0m } 
            };

            // For two-person households the Low FoodService and PersonalCare amounts are double
            // the one-person amounts (200, 300, 400 against 100, 150, 200). LaundryService rises
            // by half (50 to 75), and BasicService, Housekeeping and NursingService keep the
            // one-person values.
            TP1JSeniorsHouseHoldBothLow = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 150m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 75m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 50.0m, 0.0m },
                FoodService = new decimal[] { 0.0m, 200.0m, 300.0m, 400.0m },
                NursingService = new decimal[] { 0.0m, 100.0m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 200.0m, 200.0m, 0.0m, 0.0m } 
            };

            // The two-person FoodService Mid rates 0.14 and 0.21 are twice the one-person rates
            // 0.07 and 0.105. They match the doubled Low amounts at the same 1428.57 bracket: 0.14
            // × 1428.57 ≈ 200 and 0.21 × 1428.57 ≈ 300.
            TP1JSeniorsHouseHoldBothMid = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 0.105m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 0.05m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 0.035m, 0.0m },
                FoodService = new decimal[] { 0.0m, 0.14m, 0.21m, 0.27m },
                NursingService = new decimal[] { 0.0m, 0.07m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 0.14m, 0.07m, 200.0m, 0.0m } 
            };

            // The two-person High FoodService amounts are twice the Low ones. They agree with the
            // Mid rates at the 2857.14 bracket: 0.14 × 2857.14 ≈ 400 and 0.21 × 2857.14 ≈ 600.
            TP1JSeniorsHouseHoldBothHigh = new TSeniorsAmounts 
            { 
                BasicService = new decimal[] { 0.0m, 300.0m, 0.0m },
                LaundryService = new decimal[] { 0.0m, 100.0m, 0.0m },
                Housekeeping = new decimal[] { 0.0m, 100.0m, 0.0m },
                FoodService = new decimal[] { 0.0m, 400.0m, 600.0m, 800.0m },
                NursingService = new decimal[] { 0.0m, 200.0m, 0.0m },
                PersonalCare = new decimal[] { 0.0m, 400.0m, 0.07m, 0.14m, 400.0m } 
            };
            #endregion
            
            TP1HomeRenoMax1 = 7500.0m;
            TP1HomeRenoMax2 = 2500.0m;
            TP1HomeRenoRate = 20.0m;
                                    
            // 029836
            TP1029836VehicleThreshold = new int[] { 0, 12, 24, 36, 48, 60, 72 };            
            // TP1029836VehicleThreshold (whole numbers stepping by 12 from 0 to 72) and
            // TP1029836VehicleRates both hold seven entries, so one index reads a matching pair,
            // such as 36 with 55.00. The three TP1029836TaxCredit arrays that follow hold nine
            // entries each, so indexes 7 and 8 exist only in them.
            TP1029836VehicleRates     = new decimal[] { 0.00m, 25.00m, 40.00m, 55.00m, 70.00m, 80.00m, 85.00m };
            TP1029836TaxCreditPre2011 = new decimal[] { 0.00m, 2000.00m, 2000.00m, 3000.00m, 3000.00m, 4000.00m, 8000.00m, 0.00m, 0.00m };
            TP1029836TaxCreditTY2011_A = new decimal[] { 0.00m, 1500.00m, 1500.00m, 3000.00m, 3000.00m, 4000.00m, 8000.00m, 0.00m, 0.00m };
            TP1029836TaxCredit         = new decimal[] { 0.00m, 1500.00m, 1500.00m, 7769.00m, 7769.00m, 4000.00m, 8000.00m, 7769.00m, 8000.00m };
            Nov30ofCurrentTaxYear = DateConst.Nov30of2012;

            // Federal

            BasicPersonalAmount = 10822.0m;
            // CECIncomeinclusionRate is two thirds written as a percentage (66.6667).
            // TP1CECRateAfterOct18of2000 further down holds the same figure as an independent
            // literal.
            CECIncomeinclusionRate = 66.6667m;
            DonationsLimit = 200.0m;
            FederalAdoption = 11440.0m;
            // MedicalExpenseThreshold 2109 is also the MedicalExpenseThreshold in the SK, NT, NU
            // and YT blocks. MedicalExpensePercentageOfNetIncome is the fraction 0.03, the same
            // value TP1ScheduleBMedicalPercentageofFamilyIncome holds.
            MedicalExpenseThreshold = 2109.0m;
            MedicalExpensePercentageOfNetIncome = 0.03m;
            FederalInstalmentThreeshold = 3000.0m;
            QuebecInstalmentThreeshold = 1800.0m;
            // NonRefundableTaxCreditPercentage is the fraction form (0.15) of the lowest federal
            // bracket rate, which FederalTaxRates[0] stores as the percentage 15.0.
            // MinTaxFederalRate and TaxCreditRate repeat the figure on their own scales.
            NonRefundableTaxCreditPercentage = 0.15m;
            
            // Credits
            SpousalAmountBase = 10822.0m;
            // The spousal and eligible-dependant base and maximum amounts, and
            // InfirmDependantAmountBase, all repeat BasicPersonalAmount (10822) as separate
            // literals. A change to the basic amount must be carried to each of them.
            SpousalAmountMaximum = 10822.0m;
            EligibleDependantBase = 10822.0m;
            EligibleDependantMaximum = 10822.0m;
            MaximumAgeAmount = 6720.0m;
            AgeClawbackMinimum = 33884.0m;
            // AgeClawbackRate here is a fraction (0.15), while every TProvincialAmounts block
            // below stores its AgeClawbackRate as the percentage 15.0. The federal and provincial
            // members cannot be read the same way.
            AgeClawbackRate = 0.15m;

            HomeBuyersCredit = 5000.0m;

            // T691 - MI
            T691AMTBasicExemption = 40000.0m;
            // T691AMTBasicExemption 40000 is repeated as TP1MinimumTaxBasicExemption and
            // QCTP77647Exemption in the Quebec section, and T691AllowableRate is on the percentage
            // scale (80.0).
            T691AllowableRate = 80.0m;

            // Dividends 
            DividendTaxCredit = 0.133333;
            // DividendTaxCredit and DividendTaxCredit2 are assigned unsuffixed literals, which are
            // double. C# has no implicit double-to-decimal conversion, so these members are not
            // decimal, unlike the gross-up values beside them. DividendTaxCredit2 0.150198
            // reappears as the decimal S4DividendTaxCreditRate.
            DividendTaxCredit2 = 0.150198;
            // The gross-up factors 1.38 and 1.25 are repeated as S4EligibleDividendMultiplyer and
            // S4OtherDividendMultiplyer. Their excess over 1 reappears as TP6719EligibleDividends
            // 0.38, TP6719OrdinaryDividends 0.25 and Schedule8GrossUpDividendesRate 38.0, all of
            // them independent literals.
            DividendGrossUp = 1.38m;
            DividendGrossUp2 = 1.25m;
            // These two rates are computed, not written out: (1.38 − 1) ÷ 1.38 ≈ 0.27536 and (1.25
            // − 1) ÷ 1.25 = 0.2, the part of a grossed-up dividend that the gross-up adds. A 100
            // dividend grossed up to 138 contains 38, and 38 ÷ 138 ≈ 0.27536. Both lines must stay
            // below the DividendGrossUp assignments: placed above them they would read the earlier
            // value, and a zero there makes decimal division throw DivideByZeroException.
            AdjustedTaxableIncomeRate = (DividendGrossUp - 1.0m)/DividendGrossUp;
            AdjustedTaxableIncomeRate2 = (DividendGrossUp2 - 1.0m)/DividendGrossUp2;

            // Minimum Tax
            MinTaxRate = 30.0m;
            MinTaxAdjustedtaxableIncomeRate = 60.0m;
            // MinTaxRate 30, MinTaxAdjustedtaxableIncomeRate 60 and MinTaxFederalRate 15 are on
            // the percentage scale. MinTaxFederalRate repeats the lowest federal bracket rate.
            MinTaxFederalRate = 15.0m;

            SpecialForeignTaxCreditRate = 66.6666m;

            // The federal disability figures 7546, 4402 and 2578 are copied into YTAmounts, and
            // 4402 and 2578 also into NTAmounts and NUAmounts. The value 4402 is further reused
            // for InfirmDependantAmountMaximum and CareGiverAmountMaximum, and each copy is a
            // separate literal.
            DisabilitySupplement = 4402.0m;
            DisabilitySupplementBaseAmount = 2578.0m;
            DisabilityAmount = 7546.0m;

            // Education and textbook amounts come in full-time and part-time pairs (400 and 120,
            // 65 and 20). SK, MB, NB, PE, NT, NU and YT repeat 400 and 120 as their education
            // rates. Only NUAmounts and YTAmounts repeat the textbook pair; the other provincial
            // blocks set both textbook rates to zero.
            FullTimeEducationAmount = 400.0m;
            PartTimeEducationAmount = 120.0m;
            FullTimeTextBookAmount = 65.0m;
            PartTimeTextBookAmount = 20.0m;
            // EducationAmountMaximumTransfer 5000 is also the EducationMaximumTransfer in every
            // provincial block except ONAmounts, which uses 6503.
            EducationAmountMaximumTransfer = 5000.0m;

            FederalChildAmount = 2191.0m;
            Schedule7HBPLimit = 25000.0m;
            Schedule7LLPLimit = 10000.0m;

            Schedule10MinimumIncome = 3268.0m;
            Schedule10MaximumFamilyNetIncome = 47173.0m;
            Schedule10MaximumAllowableMedicalExpenses = 1119.0m;
            Schedule10MedicalExpenseSupplementBaseAmount = 24783.0m;

            Schedule12Maximum = 0m;
            Schedule12BaseAmount = 0m;

            // Each annual child-care maximum is its weekly figure times 40: 175 × 40 = 7000, 100 ×
            // 40 = 4000 and 250 × 40 = 10000. A weekly amount and its maximum are separate
            // literals and have to be changed together.
            ChildCareUnder7Maximum = 7000.0m;
            ChildCareOver7Maximum = 4000.0m;
            ChildCareDisabledMaximum = 10000.0m;
            ChildCareUnder7Weekly = 175.0m;
            ChildCareDisabledWeekly = 250.0m;
            ChildCareOver7Weekly = 100.0m;

            PensionIncomeAmount = 2000.0m;

            InfirmDependantAmountBase = 10822.0m;
            InfirmDependantAmountMaximum = 4402.0m;

            // CareGiverAmountBase 19435 also appears as CaregiverAmountBase in NTAmounts,
            // NUAmounts and YTAmounts.
            CareGiverAmountBase = 19435.0m;
            CareGiverAmountMaximum = 4402.0m;

            // CPP/QPP 
            CPPBasicExemption = 3500.0m;
            // The CPP figures are tied by arithmetic: 50100 − 3500 = 46600, and 46600 × 0.0495 =
            // 2306.70, which is CPPMaximum. Changing CPPMaxPensionableEarnings, CPPBasicExemption
            // or CPPEmployeeRate therefore means recomputing CPPMaxEarningsSubjectToContribution
            // and CPPMaximum.
            CPPMaxEarningsSubjectToContribution = 46600.0m;
            CPPMaxPensionableEarnings = 50100.0m;
            CPPMaxEarnings = 50100.0m;
            CPPMaximum = 2306.70m;
            CPPEmployeeRate = 0.0495m;
            // CPPTotalContributionRate is twice CPPEmployeeRate (2 × 0.0495 = 0.099).
            // RC269MaxEarnings, RC269BasicCPPExemption and RC269ContributionRatePercentage repeat
            // 50100, 3500 and 4.95, the last on a percentage scale. TP1QPPExemptionLimit and
            // TP1QPPExemptionbaseAmount repeat 50100 and 3500.
            CPPTotalContributionRate = 0.099m;

            // PPIP
            PPIPMaxEarnings         = 66000.0m;
            PPIPPayableOnSelfEmploymentIncomeRate = 0.955m;
            PPIPPayableOnSelfEmploymentIncomeLimit = 611.20m;
            PPIPDeductionForSelfEmploymentIncomeRate = 43.770m;
            // The PPIP rates are on a percentage scale. PPIPPayableOnEmploymentIncomeLimit equals
            // PPIPMaxEarnings times 0.559% (66000 × 0.00559 = 368.94), so 0.559 here means 0.559
            // per cent, not a fraction.
            PPIPPayableOnEmploymentIncomeRate = 0.559m;
            PPIPPayableOnEmploymentIncomeLimit = 368.94m;

            // OAS
            OASMaximum = 6481.44m;
            OASRepaymentBaseAmount = 69562.0m;
            OASRepaymentRate = 0.15m;
            CanadaEmploymentAmount = 1095.0m;

            // FederalTaxIncomeThreshold, FederalTaxTaxOnIncomeThreshold and FederalTaxRates are
            // parallel four-entry arrays. Each tax-on-income entry is the previous one plus the
            // previous bracket's width times its rate, to within a dollar: 42707 × 15% ≈ 6406,
            // 6406 + (85414 − 42707) × 22% ≈ 15802, and 15802 + (132406 − 85414) × 26% ≈ 28020.
            // Thresholds are whole numbers, while rates are decimal percentages.
            FederalTaxIncomeThreshold = new int[] { 0, 42707, 85414, 132406 };
            FederalTaxTaxOnIncomeThreshold = new int[] { 0, 6406, 15802, 28020 };
            FederalTaxRates = new decimal[] { 15.0m, 22.0m, 26.0m, 29.0m };
            // NRSurtaxRate 48.0 is repeated as T2203FederalSurtaxRate in the T2203 section.
            NRSurtaxRate = 48.0m;
            T1OtherCreditsBaseAmountClaim = 3135.0m;
            VolunteerFireFightersAmount = 3000.0m;
            VolunteerFireFightersMaxClaim = 1000.0m;

            // BC
            BCTaxIncomeThreshold = new int[] { 0, 37013, 74028, 84993, 103205 };
            // The five BC arrays follow the same cumulative pattern: 37013 × 5.06% ≈ 1873, 1873 +
            // 37015 × 7.7% ≈ 4723, 4723 + 10965 × 10.5% ≈ 5874, and 5874 + 18212 × 12.29% ≈ 8112.
            // A new bracket has to be added to all three arrays at the same index.
            BCTaxTaxOnIncomeThreshold = new int[] { 0, 1873, 4723, 5874, 8112 };
            BCTaxRates = new decimal[] { 5.06m, 7.7m, 10.5m, 12.29m, 14.7m };
            // BCTaxReduction holds a dollar amount, an income level and a percentage in one array
            // ({394, 17493, 3.2}), so its entries are read by position. BCTaxReductionLimit
            // follows from them: 17493 + 394 ÷ 3.2% = 29805.5, which rounds to 29806, the income
            // at which 394 reduced by 3.2% of the excess reaches zero.
            BCTaxReduction = new decimal[] { 394.0m, 17493.0m, 3.2m };
            BCTaxReductionLimit = 29806.0m;
            BCDividendTaxCreditRate = 3.4m;
            BCDividendTaxCreditRate2 = 10.00m;
            BCFlowThroughMiningTaxCreditRate = 20.0m;
            BCOverseasEmploymentTaxCreditRate = 36.77m;
            BCMinimumTaxCarryOverRate = 33.7m;
            BCBasicSalesTaxCredit = 75.0m;
            BCVentureCapitalCreditLimit = 60000.0m;
            BCEmpInvCreditLimit = 2000.0m;
            // Each province's PoliticalFirstLimit and PoliticalSecondLimit equal Base2 and Base3
            // of its TProvincialPoliticalAmounts block: BC 100 and 550, AB 200 and 1100, SK and MB
            // 400 and 750, ON 372 and 1240, NB 200 and 550, and NS, PE, NF and YT 100 and 550. The
            // scalar and object copies are independent.
            BCPoliticalFirstLimit = 100.0m;
            BCPoliticalSecondLimit = 550.0m;

            // The TProvincialAmounts blocks carry a Province code: BC 1, AB 2, SK 3, MB 4, ON 5,
            // NB 7, NS 8, PE 9, NF 10, YT 11, NT 12 and NU 17. The codes are not contiguous and
            // cannot serve as positions in a list of these blocks. ProvincialRate further down has
            // 18 entries, indexes 0 to 17, which covers every code used here.
            BCAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 11354.0m,
                AgeAmountMaximum = 4356.0m,
                AgeClawbackMinimum = 32424.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 10960.0m,
                SpouseAmountMaximum = 9964.0m,
                EligibleDependantBase = 10960.0m,
                EligibleDependantMaximum = 9964.0m,
                InfirmDependantAmountBase = 11020.0m,
                InfirmDependantAmountMaximum = 4250.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 18635.0m,
                CaregiverAmountMaximum = 4250.0m,
                DisabilityAmount = 7285.0m,
                DisabilitySupplement = 4251.0m,
                DisabilitySupplementBaseAmount = 2468.0m,
                EducationPartTimeRate = 60.0m,
                EducationFullTimeRate = 200.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 2020.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 1
            };

            // BC's political credits are running totals at each tier start. Credit2 is Base2 ×
            // Rate1 (100 × 0.75 = 75), and Credit3 is Credit2 plus the middle tier (75 + (550 −
            // 100) × 0.5 = 300). By the same arithmetic, a contribution of 300 comes to 75 + (300
            // − 100) × 0.5 = 175.
            BCPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 100.0m,
                Rate2 = 0.5m,
                Credit2 = 75.0m,
                Base3 = 550.0m,
                Rate3 = 0.3333m,
                Credit3 = 300.0m
            };

            BCAdoption = 11440.0m;
            BC1014Level1 = 1000.0m;
            BC1014Level2 = 1000.0m;
            BC1014Level3 = 2000.0m;
            BC1014Level4 = 2500.0m;
            BC10141Basic = 4000.0m;
            BC10141CompletionTaxRate1 = 20.0m;
            BC10141CompletionTaxRate2 = 15.0m;
            BC10141CompletionTaxRate3 = 50.0m;
            BC10141CompletionTaxRate4 = 5.5m;
            BC10141CompletionTaxCredit = 3000.0m;
            BCOtherThanEligibleDividendTaxRate = 36.32m;
            BCDividendTaxRate = 17.0m;

            // TWITBAmounts pairs most figures as Single and EligibleDepOrSpouse; in this BC block
            // both Base1 values are 4750 and both Rate1 values 21.0, while Base2, Base3 and Base5
            // differ by household. QCWITBAmounts near the end assigns extra members,
            // AdjFamilyNetIncome6 to 10 among them, that no other block here sets. Its
            // AdjFamilyNetIncome1 to 4 repeat its Base5Single, Base5EligibleDepOrSpouse,
            // Base5EligibleDependantNoEligibleSpouse and Base5EligibleDependantAndEligibleSpouse.
            BCWITBAmounts = new TWITBAmounts
            {
                Base1Single = 4750.0m,
                Base1EligibleDepOrSpouse = 4750.0m,
                Rate1Single = 21.0m,
                Rate1EligibleDepOrSpouse = 21.0m,
                Base2Single = 1173.0m,
                Base2EligibleDepOrSpouse = 1862.0m,
                Base3Single = 11731.0m,
                Base3EligibleDepOrSpouse = 15811.0m,
                Rate2Single = 17.0m,
                Rate2EligibleDepOrSpouse = 17.0m,
                Base4 = 2295.0m,
                Rate3 = 21.0m,
                WITBLimit = 525.0m,
                Base5Single = 18632.0m,
                Base5EligibleDepOrSpouse = 26762.0m,
                Rate4Single = 17.0m,
                Rate4SpouseDisability = 8.5m,
                IncomeLevelDisabilitySupp = 21423.0m,
                IncomeLevelDisabilitySpouseSupp = 29440.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32487.0m,
                AdjFamilyNetIncome1 = 18631.0m,
                AdjFamilyNetIncome2 = 26764.0m,
                AdjFamilyNetIncome3 = 21721.0m,
                AdjFamilyNetIncome4 = 29851.0m,
                AdjFamilyNetIncome5 = 32939.0m
            };
      
            // AB
            ABTaxRates = new decimal[] { 10.0m, 21.0m };

            // ABTaxRates above has two entries and no income-threshold or tax-on-income array
            // beside it. It does not follow the three-array layout used for BC, SK, MB, ON, NB,
            // NS, PE, NF, NT, NU and YT.
            ABDividendTaxCreditRate = 3.5m;
            ABDividendTaxCreditRate2 = 10.0m;
            ABDonationsTaxCreditRate1 = 10.0m;
            ABDonationsTaxCreditRate2 = 12.75m;
            ABDonationsTaxCreditRate3 = 21.0m;
            ABOverseasEmploymentTaxCreditRate = 35.0m;
            ABMinimumTaxCarryOverRate = 35.0m;

            // ABPoliticalThirdLimit 2300 and ABPoliticalMaximium 1000 have no counterpart in the
            // AB political tier objects, which stop at Base3 1100.
            ABPoliticalFirstLimit = 200.0m;
            ABPoliticalSecondLimit = 1100.0m;
            ABPoliticalThirdLimit = 2300.0m;
            ABPoliticalMaximium = 1000.0m;

            ABAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 17282.0m,
                AgeAmountMaximum = 4816.0m,
                AgeClawbackMinimum = 35851.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 17282.0m,
                SpouseAmountMaximum = 17282.0m,
                EligibleDependantBase = 17282.0m,
                EligibleDependantMaximum = 17282.0m,
                InfirmDependantAmountBase = 16613.0m,
                InfirmDependantAmountMaximum = 10004.0m,
                PensionIncomeAmount = 1331.0m,
                CaregiverAmountBase = 25910.0m,
                CaregiverAmountMaximum = 10004.0m,
                DisabilityAmount = 13331.0m,
                DisabilitySupplement = 10005.0m,
                DisabilitySupplementBaseAmount = 2728.0m,
                EducationPartTimeRate = 202.0m,
                EducationFullTimeRate = 672.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 2233.0m,
                MedicalExpenseThresholdOtherDependants = 11820.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 2
            };
            
            // The AB tiers follow the running-total pattern: 200 × 0.75 = 150, and 150 + (1100 −
            // 200) × 0.5 = 600.
            ABPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 200.0m,
                Rate2 = 0.5m,
                Credit2 = 150.0m,
                Base3 = 1100.0m,
                Rate3 = 0.3333m,
                Credit3 = 600.0m
            };

            // ABSenatorialSelection carries the same tier values as ABPoliticalContributions but
            // is a separate object, so editing one leaves the other unchanged.
            ABSenatorialSelection = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 200.0m,
                Rate2 = 0.5m,
                Credit2 = 150.0m,
                Base3 = 1100.0m,
                Rate3 = 0.3333m,
                Credit3 = 600.0m
            };

            ABAdoption = 11820.0m;
            ABRoyaltyTaxRebate = 10.0m;
            ABOtherThanEligibleDividendTaxRate = 36.32m;
            ABDividendTaxRate = 17.5m;

            ABWITBAmounts = new TWITBAmounts
            {
                Base1Single = 2760.0m,
                Base1EligibleDepOrSpouse = 2760.0m,
                Rate1Single = 20.0m,
                Rate1EligibleDepOrSpouse = 20.0m,
                Base2Single = 1030.0m,
                Base2EligibleDepOrSpouse = 1545.0m,
                Base3Single = 11221.0m,
                Base3EligibleDepOrSpouse = 15301.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 910.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 18089.0m,
                Base5EligibleDepOrSpouse = 25604.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 20939.0m,
                IncomeLevelDisabilitySpouseSupp = 28351.0m,
                IncomeLevelDisabilitySpouseJointSupp = 31451.0m,
                AdjFamilyNetIncome1 = 18088.0m,
                AdjFamilyNetIncome2 = 25601.0m,
                AdjFamilyNetIncome3 = 21236.0m,
                AdjFamilyNetIncome4 = 28751.0m,
                AdjFamilyNetIncome5 = 31898.0m
            };
     
            // SK
            SKTaxIncomeThreshold = new int[] { 0, 42065, 120185 };
            // The SK arrays follow the cumulative pattern with three entries: 42065 × 11% ≈ 4627,
            // and 4627 + (120185 − 42065) × 13% ≈ 14783.
            SKTaxTaxOnIncomeThreshold = new int[] { 0, 4627, 14783 };
            SKTaxRates = new decimal[] { 11.00m, 13.00m, 15.0m };

            SKDividendTaxCreditRate = 4.0m;
            SKDividendTaxCreditRate2 = 11.0m;
            SKOverseasEmploymentTaxCreditRate = 50.0m;
            SKMinimumTaxCarryOverRate = 50.0m;

            // SKAmounts is the only provincial block that also sets DependantUnder18Amount and
            // SeniorsAmount. The others leave those members at the value TProvincialAmounts gives
            // them by default.
            SKAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 14942.0m,
                AgeAmountMaximum = 4552.0m,
                AgeClawbackMinimum = 33884.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 16437.0m,
                SpouseAmountMaximum = 14942.0m,
                EligibleDependantBase = 16437.0m,
                EligibleDependantMaximum = 14942.0m,
                InfirmDependantAmountBase = 15049.0m,
                InfirmDependantAmountMaximum = 8803.0m,
                DependantUnder18Amount = 5668.0m,
                SeniorsAmount = 1202.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 23837.0m,
                CaregiverAmountMaximum = 8803.0m,
                DisabilityAmount = 8803.0m,
                DisabilitySupplement = 8803.0m,
                DisabilitySupplementBaseAmount = 2579.0m,
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 2109.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 3
            };
            
            SKPoliticalFirstLimit = 400.0m;
            SKPoliticalSecondLimit = 750.0m;
            SKPostSecondaryGraduateTaxCredit = 10000.0m;
            
            // The SK tiers follow the running-total pattern: 400 × 0.75 = 300, and 300 + (750 −
            // 400) × 0.5 = 475.
            SKPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 400.0m,
                Rate2 = 0.5m,
                Credit2 = 300.0m,
                Base3 = 750.0m,
                Rate3 = 0.3333m,
                Credit3 = 475.0m
            };

            // The four Sask tools arrays are parallel, and each credit is 11% of the amount at the
            // same index: 1350 × 0.11 = 148.5, 12500 × 0.11 = 1375, 300 × 0.11 = 33 and 2500 ×
            // 0.11 = 275. That is the same 11 that SKTaxRates[0] holds as a percentage.
            T1284SaskToolsG1EntryToolAllowance = new decimal[] { 1350.0m, 5000.0m, 9000.0m, 12500.0m };
            T1284SaskToolsG1EntryCredit = new decimal[] { 148.5m, 550.0m, 990.0m, 1375.0m };
            T1284SaskToolsG1MaintenanceAmount = new decimal[] { 300.0m, 1000.0m, 1500.0m, 2500.0m };
            T1284SaskToolsG1MaintenanceCredit = new decimal[] { 33.0m, 110.0m, 165.0m, 275.0m };

            SKGraduateAnnualMax = 0.0m;
            SKGraduateLifetimeMax = 0.0m;

            // The SK, MB, ON, NB, NS, PE, NF, NT, YT and DR WITB blocks carry identical figures,
            // while BC, AB, NU, QC and NR have their own. Each is a separate object, so a shared
            // change has to be typed into every block. NRWITBAmounts is all zeros except its two
            // Rate2 values of 15.
            SKWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };
            
            // SKLabourSponsoredCredit is a two-entry array of a fraction followed by a dollar cap
            // (0.2 and 1000). NBLabourSponsoredCredit and NFLabourSponsoredCredit use the same
            // layout with a 2000 cap.
            SKLabourSponsoredCredit = new decimal[] { 0.2m, 1000.0m };

            SKOtherThanEligibleDividendTaxRate = 39.95m;
            SKDividendTaxRate = 20.0m;

            // The seven SK graduate retention rates add up to 100 (four years at 10 and three at
            // 20), so changing one rate changes that total.
            SKGraduateRetentionProgramRateFirstYear = 10.0m;
            SKGraduateRetentionProgramRateSecondYear = 10.0m;
            SKGraduateRetentionProgramRateThirdYear = 10.0m;
            SKGraduateRetentionProgramRateFourthYear = 10.0m;
            SKGraduateRetentionProgramRateFifthYear = 20.0m;
            SKGraduateRetentionProgramRateSixthYear = 20.0m;
            SKGraduateRetentionProgramRateSeventhYear = 20.0m;
            
            // MB
            MBTaxIncomeThreshold = new int[] { 0, 31000, 67000 };
            // MB gives an exact case of the cumulative pattern: 31000 × 10.8% = 3348, and 3348 +
            // (67000 − 31000) × 12.75% = 3348 + 4590 = 7938. Tax at 40000 is then 3348 + 9000 ×
            // 12.75% = 4495.50 without summing the first bracket separately.
            MBTaxTaxOnIncomeThreshold = new int[] { 0, 3348, 7938 };
            MBTaxRates = new decimal[] { 10.8m, 12.75m, 17.4m };

            MBDividendTaxCreditRate = 1.75m;
            MBDividendTaxCreditRate2 = 8.0m;
            MBOverseasEmploymentTaxCreditRate = 50.0m;
            MBMinimumTaxCarryOverRate = 50.0m;

            MBCommunityEmterpriseInvestmentTacCredit = 45000.0m;

            MBBookPublishingLabourCost = 65.0m;
            MBBookPublishingTaxCredit = 40.0m;
            MBBookPublishingRate = 10.0m;
            MBBookPublishingMax = 100000.0m;
            MBBookPublishingRate2 = 15.0m;
    
            MBOtherThanEligibleDividendTaxRate = 29.05m;
            MBDividendTaxRate = 8.75m;
            MBNetIncomeTaxRate   = 9.0m;

            // T1M
            MBDependantCredit = 25.0m;
            // Among the MBTR credits, the basic, spousal and age figures share 2065, which is also
            // used as MBFamilyTaxBenefit. The disability and dependant figures share 2752.
            MBTRBasicCredit = 2065.0m;
            MBTRSpousalCredit = 2065.0m;
            MBTRAgeCredit = 2065.0m ;
            MBTRDisabilityCredit = 2752.0m;
            MBTRDisabledDependantCredit = 2752.0m;
            MBTRDependantCredit = 2752.0m;

            //T1Schedule3
            MBPoliticalFirstLimit = 400.0m;
            MBPoliticalSecondLimit = 750.0m;
            MBPoliticalMaximum = 650.0m;

            //T1Schedule5
            MBFlowThroughMiningExpendituresRate = 30.0m;

            // T1 Schedule MB479
            MBPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 400.0m,
                Rate2 = 0.5m,
                Credit2 = 300.0m,
                Base3 = 750.0m,
                Rate3 = 0.3333m,
                Credit3 = 475.0m
            };

            //T1Schedule6
            MBAdoption = 10000.0m;

            // 479 Childrens Fitness Tax Credit
            MBChildrensFitnessTaxCredit = 500.0m;

            // MBFamilyReductionRate 10.8 repeats MBTaxRates[0], and MBFamilyTaxBenefitRate 0.09 is
            // the fraction form of MBNetIncomeTaxRate 9.0.
            MBFamilyReductionRate = 10.8m;
            MBFamilyTaxBenefit = 2065m;
            MBFamilyTaxBenefitRate = 0.09m;
            MBAdvanceTuitionFeeRate = 0.05m;
            MBAdvanceTuitionAmount = 250.0m;
            MBFertilityRate = 0.4m;
            MBFertilityAmount = 8000.0m;

            // The MBT1C credits fall into groups: 195 for the basic, spouse and
            // equivalent-to-spouse credits, and 113 for the age, spousal age, spouse disability
            // and disability credits. MBT1CRentRate 0.2 is a fraction.
            MBT1CBasicCredit = 195.0m;
            MBT1CAgeCredit = 113.0m;
            MBT1CSpouseCredit = 195.0m;
            MBT1CSpousalAgeCredit = 113.0m;
            MBT1CSpouseDisabilityCredit = 113.0m;
            MBT1CEquivToSpouseCredit = 195.0m;
            MBT1CDisabilityCredit = 113.0m;
            MBT1CDisabledDependantCredit = 62.0m;
            MBT1CDependantChildrenCredit = 26.0m;
            MBT1CRentRate = 0.2m;
            MBT1CPropertyTaxBaseAmount = 250.0m;
            MBT1CPropertyTaxBasicCredit = 950.0m;
            MBT1CPropertyTaxAgeCredit = 275.0m;
            MBT1CSchoolTaxBase = 160.0m;
            MBPropertyTaxCreditLimit = 700.0m;
            MBRHTA = 600.0m;
            MBOdourControlCreditRate = 10.0m;
            MBT1005TuitionRate1 = 60.0m;
            MBT1005TuitionRate2 = 10.0m;
            // MBT1005TuitionRate3 is a fraction near one sixth (0.1667), on a different scale from
            // the percentage rates 60.0 and 10.0 above it.
            MBT1005TuitionRate3 = 0.1667m;
            MBT1005TuitionMaxClaimAmount1 = 25000.0m;
            MBT1005TuitionMaxClaimAmount2 = 2500.0m;
            MBMaxCaregiverTaxCredit = 1275.0m;
			
            // MBAmounts sets the spouse and eligible-dependant base and maximum equal to
            // BasicPersonalAmount (8634), as AB, NT, NU and YT do with their own basic amounts.
            MBAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 8634.0m,
                AgeAmountMaximum = 3728.0m,
                AgeClawbackMinimum = 27749.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 8634.0m,
                SpouseAmountMaximum = 8634.0m,
                EligibleDependantBase = 8634.0m,
                EligibleDependantMaximum = 8634.0m,
                InfirmDependantAmountBase = 8720.0m,
                InfirmDependantAmountMaximum = 3605.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 15917.0m,
                CaregiverAmountMaximum = 3605.0m,
                DisabilityAmount = 6180.0m,
                DisabilitySupplement = 3605.0m,
                DisabilitySupplementBaseAmount = 2112.0m,
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 1728.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 4
            };

            // T1 Line 150
            MBWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };
            
            // ON
            ONTaxIncomeThreshold = new int[] { 0, 39020, 78043 };
            // The ON arrays follow the cumulative pattern: 39020 × 5.05% ≈ 1971, and 1971 + (78043
            // − 39020) × 9.15% ≈ 5542.
            ONTaxTaxOnIncomeThreshold = new int[] { 0, 1971, 5542 };
            ONTaxRates = new decimal[] { 5.05m, 9.15m, 11.16m };

            ONOverseasEmploymentTaxCreditRate = 38.5m;
            ONDividendTaxCreditRate = 4.50m;
            ONDividendTaxCreditRate2 = 6.4m;
            ONMinimumTaxCarryOverRate = 33.67m;
            ONMinimumTaxRate = 33.67m;

            // The ON surtax figures are two dollar amounts (4213 and 5392) and two rates on the
            // percentage scale (20.0 and 36.0), numbered 1 and 2 alike.
            ONSurtaxAmount1 = 4213.0m;
            ONSurtaxAmount2 = 5392.0m;
            ONSurtaxRate1 = 20.0m;
            ONSurtaxRate2 = 36.0m;

            ONAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 9405.0m,
                AgeAmountMaximum = 4592.0m,
                AgeClawbackMinimum = 34183.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 8784.0m,
                SpouseAmountMaximum = 7986.0m,
                EligibleDependantBase = 8784.0m,
                EligibleDependantMaximum = 7986.0m,
                InfirmDependantAmountBase = 10734.0m,
                InfirmDependantAmountMaximum = 4433.0m,
                PensionIncomeAmount = 1300.0m,
                CaregiverAmountBase = 19598.0m,
                CaregiverAmountMaximum = 4433.0m,
                DisabilityAmount = 7598.0m,
                DisabilitySupplement = 4432.0m,
                DisabilitySupplementBaseAmount = 2595.0m,
                EducationPartTimeRate = 151.0m,
                EducationFullTimeRate = 506.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 6503.0m,
                MedicalExpenseThreshold = 2128.0m,
                MedicalExpenseThresholdOtherDependants = 11474.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 5
            };

            ONPoliticalFirstLimit = 372.0m;
            ONPoliticalSecondLimit = 1240.0m;
            ONPoliticalMaximum = 1240.0m;

            // The ON tiers follow the running-total pattern: 372 × 0.75 = 279, and 279 + (1240 −
            // 372) × 0.5 = 713. ONPoliticalMaximum repeats the Base3 figure 1240.
            ONPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 372.0m,
                Rate2 = 0.5m,
                Credit2 = 279.0m,
                Base3 = 1240.0m,
                Rate3 = 0.3333m,
                Credit3 = 713.0m
            };

            ONAdoption = 11474.0m;
            ONOtherThanEligibleDividendTaxRate = 23.24m;
            ONDividendTaxRate = 22.50m;
            ONFocusedFlowThroughShareRate = 0.05m;
            ONRIOFEligibleSharesRate = 0.05m;
            ONRIOFEligibleSharesMaximum = 250.0m;
            ONBasicSalesTaxCredit = 100.0m;
            ONBasicReduction = 217.0m;
            ONDependantReduction = 401.0m;
            ONWorkplaceChildTaxCreditRate = 5.0m;
            ONWorkplaceAccessibilityCreditRate = 15.0m;
            ONSchoolBusSafetyTaxCreditTaxRate = 0.0m;
            ONUnder65Reduction = 4000.0m;
            // The ON reduction thresholds step by fixed ratios. ONWithPartnerReduction 26290 is
            // ONWithoutPartnerReduction 21032 × 1.25, ONOverSixtyFiveWithoutPartnerReduction
            // repeats 26290, and ONOverSixtyFiveWithPartnerReduction 31548 is 26290 × 1.2.
            ONWithPartnerReduction = 26290.0m;
            ONWithoutPartnerReduction = 21032.0m;
            ONOverSixtyFiveWithPartnerReduction = 31548.0m;
            ONOverSixtyFiveWithoutPartnerReduction = 26290.0m;
            ONAdjustedFamilyIncomeRate = 0.02m;
            ONOver65WithPartnerReduction = 24750.0m;
            ONOver65WithoutPartnerReduction = 22000.0m;
            ONLSIFTaxCreditCertificateA = 375.0m;
            ONLSIFTaxCreditCertificateB = 375.0m;
            ChildrensActivityTaxRate = 10.0m;
            
            ONWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };

            // T1052    
            ONNetincomeforthePropertyTaxCreditConst1 = 60000.0m;
            ONNetincomeforthePropertyTaxCreditConst2 = 50000.0m;
            ONPropertyandSalesTaxCreditConst1 = 1125.0m;
            ONPropertyandSalesTaxCreditConst2 = 1000.0m;

            //T1 Line 169
            ONStudentAmount = 25.0m;

            // Schedule 12
            ONLongTermCareRate = .20m;

            ONEnergyMaxAmount   = 210.0m;

            // Ontario SBTC
            ONUnderSixtyFiveMax  = 683.0m;
            ONOverSixtyFiveMax   = 421.0m;
            ONUnderSixtyFiveBaseAmount = 53.0m;
            ONOverSixtyFiveBaseAmount = 447.0m;
            
            // ON Health Premiums
            ONHealthPremiums = new THealthPremiums
            {
                HealthPremiumLevel1 = 0.0m,             //Health premium at HPLevel 1
                HealthPremiumLevel2 = 300.0m,           //Health premium at HPLevel 2
                HealthPremiumLevel3 = 450.0m,           //Health premium at HPLevel 3
                HealthPremiumLevel4 = 600.0m,           //Health premium at HPLevel 4
                HealthPremiumLevel5 = 750.0m,           //Health premium at HPLevel 5
                HealthPremiumMax = 900.0m,              //Health premium max per annum
                HealthPremiumLevel1Rate = .06m,         //Health premium rate at level 1
                HealthPremiumLevel2Rate = .06m,         //Health premium rate at level 2
                HealthPremiumLevel3Rate = .25m,         //Health premium rate at level 3
                HealthPremiumLevel4Rate = .25m,         //Health premium rate at level 4
                HealthPremiumLevel5Rate = .25m,         //Health premium rate at level 5
                HealthPremiumtaxableIncomeMinimum = 20000.0m,        //HP taxable income minimum
                HealthPremiumtaxableIncomeMaximum = 200600.0m,       //HP taxable income maximum
                HealthPremiumtaxableIncomeLevel1Maximum = 25000.0m,  //HP taxable income level 1 
                HealthPremiumtaxableIncomeLevel2Minimum = 36000.0m,  //HP taxable income level 2 minimum
                HealthPremiumtaxableIncomeLevel2Maximum = 38500.0m,  //HP taxable income level 2 maximum
                HealthPremiumtaxableIncomeLevel3Minimum = 48000.0m,  //HP taxable income level 3 minimum
                HealthPremiumtaxableIncomeLevel3Maximum = 48600.0m,  //HP taxable income level 3 maximum
                HealthPremiumtaxableIncomeLevel4Minimum = 72000.0m,  //HP taxable income level 4 minimum
                HealthPremiumtaxableIncomeLevel4Maximum = 72600.0m,  //HP taxable income level 4 maximum
                HealthPremiumtaxableIncomeLevel5Minimum = 200000.0m  //HP taxable income level 5 minimum
            };

            // ONLSIF and ONROIF hold 0.05 as fractions, as do ONRIOFEligibleSharesRate and
            // ONFocusedFlowThroughShareRate. The decimal casts on these two lines do not change
            // the value.
            ONLSIF = (decimal)0.050m;
            ONROIF = (decimal)0.050m;

            //Northern Energy Credit constants
            ONNorthernEnergyCreditSingle = 137.0m;
            // ONNorthernEnergyCreditMarriedDep (210) repeats ONEnergyMaxAmount as a separate
            // literal.
            ONNorthernEnergyCreditMarriedDep = 210.0m;
            ONNorthernEnergyDeductionSingle = 36806.0m;
            ONNorthernEnergyDeductionMarriedDep = 47322.0m;
            
            // NB
            NBTaxIncomeThreshold = new int[] { 0, 38190, 76380, 124178 };
            // The NB arrays follow the cumulative pattern: 38190 × 9.1% ≈ 3475, 3475 + 38190 ×
            // 12.1% ≈ 8096, and 8096 + (124178 − 76380) × 12.4% ≈ 14023.
            NBTaxTaxOnIncomeThreshold = new int[] { 0, 3475, 8096, 14023 };
            NBTaxRates = new decimal[] { 9.10m, 12.10m, 12.4m, 14.3m };

            NBAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 9203.0m,
                AgeAmountMaximum = 4494.0m,
                AgeClawbackMinimum = 33455.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 8597.0m,
                SpouseAmountMaximum = 7815.0m,
                EligibleDependantBase = 8597.0m,
                EligibleDependantMaximum = 7815.0m,
                InfirmDependantAmountBase = 10514.0m,
                InfirmDependantAmountMaximum = 4347.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 19190.0m,
                CaregiverAmountMaximum = 4346.0m,
                DisabilityAmount = 7451.0m,
                DisabilitySupplement = 4346.0m,
                DisabilitySupplementBaseAmount = 2545.0m,
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 2083.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 7
            };

            // The NB tiers follow the running-total pattern: 200 × 0.75 = 150, and 150 + (550 −
            // 200) × 0.5 = 325.
            NBPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 200.0m,
                Rate2 = 0.5m,
                Credit2 = 150.0m,
                Base3 = 550.0m,
                Rate3 = 0.3333m,
                Credit3 = 325.0m
            };

            NBOtherThanEligibleDividendTaxRate = 43.58m;
            NBDividendTaxRate = 26.50m;
            NBDividendTaxCreditRate = 5.3m;
            NBDividendTaxCreditRate2 = 12.00m;
            NBOverseasEmploymentTaxCreditRate = 57.0m;
            NBMinimumTaxCarryOverRate = 57.0m;
            NBReductionClaim = 594.0m;
            NBReductionMaximum = 1090.0m;
            NBLowIncomeBaseAmount = 15359.0m;
            NBLowIncomeRate = 3.0m;
            NBPoliticalFirstLimit = 200.0m;
            NBPoliticalSecondLimit = 550.0m;
            NBHomeEnergyAssistanceProgram = 100.0m;

            NBWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };

            NBSmallBusinessInvestorTaxCredit = 75000.0m;

            NBLabourSponsoredCredit = new decimal[] { 0.2m, 2000.0m };

            NBDonationsGiftsRate = 14.3m;

            // NS
            NSTaxIncomeThreshold = new int[] { 0, 29590, 59180, 93000, 150000 };
            // The NS arrays have five brackets: 29590 × 8.79% ≈ 2601, 2601 + 29590 × 14.95% ≈
            // 7025, then about 12662, and 12662 + 57000 × 17.5% = 22637.
            NSTaxTaxOnIncomeThreshold = new int[] { 0, 2601, 7025, 12662, 22637 };
            NSTaxRates = new decimal[] { 8.79m, 14.95m, 16.67m, 17.50m, 21.0m };

            NSDividendTaxCreditRate = 7.7m;
            NSDividendTaxCreditRate2 = 8.85m;
            NSOverseasEmploymentTaxCreditRate = 57.5m;
            NSMinimumTaxCarryOverRate = 57.5m;

            // NSAmounts, PEAmounts and NUAmounts are the only blocks with a non-zero
            // AmountForYoungChildren (100, 100 and 1200).
            NSAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 8481.0m,
                AgeAmountMaximum = 4141.0m,
                AgeClawbackMinimum = 30828.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 7921.0m,
                SpouseAmountMaximum = 7201.0m,
                EligibleDependantBase = 7921.0m,
                EligibleDependantMaximum = 7201.0m,
                InfirmDependantAmountBase = 8481.0m,
                InfirmDependantAmountMaximum = 2798.0m,
                PensionIncomeAmount = 1173.0m,
                CaregiverAmountBase = 18575.0m,
                CaregiverAmountMaximum = 4898.0m,
                DisabilityAmount = 5035.0m,
                DisabilitySupplement = 3449.0m,
                DisabilitySupplementBaseAmount = 2346.0m,
                EducationPartTimeRate = 60.0m,
                EducationFullTimeRate = 200.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 1637.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 100.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 8
            };

            NSPoliticalFirstLimit = 100.0m;
            NSPoliticalSecondLimit = 550.0m;

            // The NS tiers match BC's, PE's, NF's and YT's: a running credit of 75 at 100 and 300
            // at 550.
            NSPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 100.0m,
                Rate2 = 0.5m,
                Credit2 = 75.0m,
                Base3 = 550.0m,
                Rate3 = 0.3333m,
                Credit3 = 300.0m
            };

            NSChildrensSportandRecExpense = 500.0m;

            NSOtherThanEligibleDividendTaxRate = 32.14m;
            NSDividendTaxRate = 38.5m;
            NSIncomeTaxRate = 57.75m;
            NSSurtaxBase = 10000.0m;
            NSSurtaxRate = 10.0m;
            NSLowIncomeCredit = 300.0m;
            NSDependantCredit = 165.0m;
            NSLowIncomeBaseAmount = 15000.0m;
            NSLowIncomeRate = 5.0m;
            NSEquityTaxCreditLimit = 17500.0m;
            NSGraduateTaxCredit = 2000.0m;
            NSFirefighterTaxCredit = 500.0m;
            NSLabourSponsoredVentureTaxCredit = 2000m;
            NSPostSecondaryGraduateTaxCreditClaimAmount = 2000m;
            // NSGraduateRetentionCollege is half of NSGraduateRetentionUniversity.
            // NSPriorYearGraduateRetention repeats both as entries 1 and 2 after a zero at index
            // 0, so index 1 reads the university figure and index 2 the college one.
            NSGraduateRetentionUniversity = 2500m;
            NSGraduateRetentionCollege = 1250m;
            NSPriorYearGraduateRetention = new decimal[] { 0.0m, 2500.0m, 1250.0m };

            NSWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };
            
            // PE
            PETaxIncomeThreshold = new int[] { 0, 31984, 63969 };
            // The PE arrays follow the cumulative pattern: 31984 × 9.8% ≈ 3134, and 3134 + 31985 ×
            // 13.8% ≈ 7548.
            PETaxTaxOnIncomeThreshold = new int[] { 0, 3134, 7548 };
            PETaxRates = new decimal[] { 9.8m, 13.8m, 16.7m };

            PEDividendTaxCreditRate = 1.0m;
            PEDividendTaxCreditRate2 = 10.5m;
            PEOverseasEmploymentTaxCreditRate = 57.5m;
            PEMinimumTaxCarryOverRate = 57.5m;

            PEPoliticalFirstLimit = 100.0m;
            PEPoliticalSecondLimit = 550.0m;

            // PEAmounts is the only provincial block whose eligible-dependant figures (6923 and
            // 6294) differ from its spouse figures (7201 and 6546).
            PEAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 7708.0m,
                AgeAmountMaximum = 3764.0m,
                AgeClawbackMinimum = 28019.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 7201.0m,
                SpouseAmountMaximum = 6546.0m,
                EligibleDependantBase = 6923.0m,
                EligibleDependantMaximum = 6294.0m,
                InfirmDependantAmountBase = 7412.0m,
                InfirmDependantAmountMaximum = 2446.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 14399.0m,
                CaregiverAmountMaximum = 2446.0m,
                DisabilityAmount = 6890.0m,
                DisabilitySupplement = 4019.0m,
                DisabilitySupplementBaseAmount = 2354.0m,
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 1678.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 100.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 9
            };

            PEPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 100.0m,
                Rate2 = 0.5m,
                Credit2 = 75.0m,
                Base3 = 550.0m,
                Rate3 = 0.3333m,
                Credit3 = 300.0m
            };

            PEOtherThanEligibleDividendTaxRate = 38.13m;
            PEDividendTaxRate = 5.0m;
            PESurtaxBase = 12500.0m;
            PESurtaxRate = 10.0m;
            PESurtaxRedClaim = 250.0m;
            PEChildRedClaim = 200.0m;
            PELowIncomeBaseAmount = 15000.0m;
            PELowIncomeRate = 5.0m;

            PEWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };

            // PEEquityTaxCreditMax is cast from a double literal. 7000.00 is exact in double, so
            // the decimal value is exactly 7000.
            PEEquityTaxCreditMax = (decimal)7000.00; 

            // NF
            NFTaxIncomeThreshold = new int[] { 0, 32893, 65785 };
            // The NF arrays follow the cumulative pattern: 32893 × 7.7% ≈ 2533, and 2533 + 32892 ×
            // 12.5% ≈ 6644.
            NFTaxTaxOnIncomeThreshold = new int[] { 0, 2533, 6644 };
            NFTaxRates = new decimal[] { 7.7m, 12.5m, 13.3m };

            NFDividendTaxCreditRate = 5.0m;
            NFDividendTaxCreditRate2 = 11.0m;
            NFDividendTaxCreditRate3 = 11.0m;
            NFOverseasEmploymentTaxCreditRate = 51.3m;
            NFMinimumTaxCarryOverRate = 51.3m;

            NFAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 8237.0m,
                AgeAmountMaximum = 5258.0m,
                AgeClawbackMinimum = 28814.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 7405.0m,
                SpouseAmountMaximum = 6731.0m,
                EligibleDependantBase = 7405.0m,
                EligibleDependantMaximum = 6731.0m,
                InfirmDependantAmountBase = 8237.0m,
                InfirmDependantAmountMaximum = 2616.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 15399.0m,
                CaregiverAmountMaximum = 2615.0m,
                DisabilityAmount = 5558.0m,
                DisabilitySupplement = 2616.0m,
                DisabilitySupplementBaseAmount = 2223.0m,
                EducationPartTimeRate = 60.0m,
                EducationFullTimeRate = 200.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 1794.0m,
                MedicalExpenseThresholdOtherDependants = 10000.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 10
            };

            NFSurtaxBase1 = 0.0m;
            NFSurtaxRate1 =  0.0m;

            NFRandDCreditRate = 0.15m;
            NFPoliticalFirstLimit = 100.0m;
            NFPoliticalSecondLimit = 550.0m;
            NFPoliticalMaximum = 500.0m;

            NFPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0.0m,
                Rate1 = 0.75m,
                Credit1 = 0.0m,
                Base2 = 100.0m,
                Rate2 = 0.5m,
                Credit2 = 75m,
                Base3 = 550.0m,
                Rate3 = 0.3333m,
                Credit3 = 300.0m
            };

            NFAdoption = 11116.0m;
            NFResortCredit = 50000.0m;
            NFLSVCC = .2m;
            NFOtherThanEligibleDividendTaxRate = 37.83m;
            NFDividendTaxRate = 25.0m;
            NFDividendTaxRate2 = 31.42m;
            NFReductionClaim = 572.0m;
            NFReductionClaim2 = 288.0m;
            NFReductionMaximum = 860.0m;
            NFLowIncomeBaseAmount = 27348.0m;
            NFLowIncomeBaseAmount2 = 16343.0m;
            NFLowIncomeRate = 16.0m;
            NFWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };

            NFLabourSponsoredCredit = new decimal[] { 0.2m, 2000.0m };

            //NT
            NTTaxIncomeThreshold = new int[] { 0, 38679, 77360, 125771 };
            // The NT arrays have four brackets: 38679 × 5.9% ≈ 2282, 2282 + 38681 × 8.6% ≈ 5609,
            // and 5609 + 48411 × 12.2% ≈ 11515.
            NTTaxTaxOnIncomeThreshold = new int[] { 0, 2282, 5609, 11515 };
            NTTaxRates = new decimal[] { 5.9m, 8.6m, 12.20m, 14.05m };

            NTDividendTaxCreditRate = 6.0m;
            NTDividendTaxCreditRate2 = 11.50m;
            NTOverseasEmploymentTaxCreditRate = 45.0m;
            NTMinimumTaxCarryOverRate = 45.0m;

            NTCostOfLivingIncomeThreshold = new int[] { 0, 12000, 48000 };
            // The NT cost-of-living table uses the same three-array layout, but its rates fall
            // rather than rise (2.6, 1.25, 1.0). Its cumulative column is exact: 12000 × 2.6% =
            // 312, and 312 + 36000 × 1.25% = 762.
            NTCostOfLivingTaxOnIncomeThreshold = new int[] { 0, 312, 762 };
            NTCostOfLivingRates = new decimal[] { 2.6m, 1.25m, 1.0m };

            NTCostOfLivingMaximum = 942.0m;
            NTCostOfLivingBasicSupplement = 350.0m;
            NTPoliticalFirstLimit = 100.0m;
            NTCostOfSharesLimit = 5000.0m;

            // NTLSVCCTCRate1 and NTLSVCCTCRate2 are percentages (15.0 and 30.0), while the
            // matching NULSVCCTCRate1 and NULSVCCTCRate2 are fractions (0.15 and 0.30).
            NTLSVCCTCRate1 = 15.0m; 
            NTLSVCCTCRate2 = 30.0m; 

            NTRCITCAnnualLimit = 30000.0m;
            T1129Rate = 0.15m;

            NTWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };

            // NTAmounts sets MedicalExpenseThresholdOtherDependants to 5000, half the 10000 used
            // in most other provincial blocks.
            NTAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 13280.0m,
                AgeAmountMaximum = 6496.0m,
                AgeClawbackMinimum = 33884.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 13280.0m,
                SpouseAmountMaximum = 13280.0m,
                EligibleDependantBase = 13280.0m,
                EligibleDependantMaximum = 13280.0m,
                InfirmDependantAmountBase = 10648.0m,
                InfirmDependantAmountMaximum = 4402.0m,
                PensionIncomeAmount = 1000.0m,
                CaregiverAmountBase = 19435.0m,
                CaregiverAmountMaximum = 4402.0m,
                DisabilityAmount = 10770.0m,
                DisabilitySupplement = 4402.0m,
                DisabilitySupplementBaseAmount = 2578.0m,
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 2109.0m,
                MedicalExpenseThresholdOtherDependants = 5000.0m,
                AmountForYoungChildren = 0.0m,
                VolunteerFireFighterTaxCredit = 0.0m,
                Province = 12
            };

            // NT political contributions use only the first tier (Base1 100, Rate1 0.5, Credit1
            // 100), with every other tier zero, a different shape from the three-tier blocks.
            // NUPoliticalContributions has the same values.
            NTPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 100.0m,
                Rate1 = 0.5m,
                Credit1 = 100.0m,
                Base2 = 0.0m,
                Rate2 = 0.0m,
                Credit2 = 0.0m,
                Base3 = 0.0m,
                Rate3 = 0.0m,
                Credit3 = 0.0m
            };

            NTUnusedRiskCapitalInvestmentTaxCreditLimit = 30000.0m;
            NTFamilyTaxBenefitRate = 30000.0m;

            //NU
            NUTaxIncomeThreshold = new int[] { 0, 40721, 81442, 132406 };
            // The NU arrays follow the cumulative pattern: 40721 × 4% ≈ 1629, 1629 + 40721 × 7% ≈
            // 4479, and 4479 + 50964 × 9% ≈ 9066. The top threshold 132406 is also the top federal
            // threshold.
            NUTaxTaxOnIncomeThreshold = new int[] { 0, 1629, 4479, 9066 };
            NUTaxRates = new decimal[] { 4.0m, 7.0m, 9.0m, 11.5m };

            NUDividendTaxCreditRate = 4.0m;
            NUDividendTaxCreditRate2 = 5.51m;
            NUOverseasEmploymentTaxCreditRate = 45.0m;
            NUMinimumTaxCarryOverRate = 45m;

            NUOtherThanEligibleDividendTaxRate = 20.00M;
            NUDividendTaxRate = 20.0M;

            // The NU cost-of-living figures are single scalars rather than the NT three-array
            // table. NUCostOfLivingRates and NUCostOfLivingSupplementRate are 2.0 on the
            // percentage scale.
            NUCostOfLivingRates = 2.0m;
            NUCostOfLivingMaximum = 1200.0m;
            NUCostOfLivingSupplementIncomeThreshold = 60000.0m;
            NUCostOfLivingSupplementRate = 2.0m;
            NUCostOfLivingSupplementMaximim = 255.12m;
            
            NUPoliticalFirstLimit = 100.0m;
            NUCostOfSharesLimit = 5000.0m;

            NULSVCCTCRate1 = .15m; 
            NULSVCCTCRate2 = .30m;

            NURCITCAnnualLimit = 30000.0m;

            // NUWITBAmounts differs from the shared block: its Rate1 and Rate2 are not the same
            // for single filers and for filers with an eligible dependant or spouse (5 against 10,
            // 4 against 8). In the shared block each of these pairs is equal.
            NUWITBAmounts = new TWITBAmounts
            {
                Base1Single = 6000.0m,
                Base1EligibleDepOrSpouse = 6000.0m,
                Rate1Single = 5.0m,
                Rate1EligibleDepOrSpouse = 10.0m,
                Base2Single = 592.0m,
                Base2EligibleDepOrSpouse = 1183.0m,
                Base3Single = 20402.0m,
                Base3EligibleDepOrSpouse = 26012.0m,
                Rate2Single = 4.0m,
                Rate2EligibleDepOrSpouse = 8.0m,
                Base4 = 4800.0m,
                Rate3 = 25.0m,
                WITBLimit = 296.0m,
                Base5Single = 35193.0m,
                Base5EligibleDepOrSpouse = 40803.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 36654.0m,
                IncomeLevelDisabilitySpouseSupp = 42187.0m,
                IncomeLevelDisabilitySpouseJointSupp = 44134.0m,
                AdjFamilyNetIncome1 = 35202.0m,
                AdjFamilyNetIncome2 = 40800.0m,
                AdjFamilyNetIncome3 = 37167.0m,
                AdjFamilyNetIncome4 = 42777.0m,
                AdjFamilyNetIncome5 = 44750.0m
            };
            
            NUBusinessTrainingBeneficiaryRate = 10.0m;
            NUBusinessTrainingNonBenFinancialAssistanceNonBenRate = 30.0m;
            NUBusinessTrainingNonBenFinancialAssistanceBenRate = 50.0m;
            NUBusinessTrainingMax = 10000.0m;
            NUBusinessTrainingMaxTotal = 20000.0m;

            // NUAmounts sets DisabilityAmount to its BasicPersonalAmount (12211). It also carries
            // the largest AmountForYoungChildren and the only non-zero
            // VolunteerFireFighterTaxCredit among these blocks.
            NUAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 12211.0m,
                AgeAmountMaximum = 9158.0m,
                AgeClawbackMinimum = 33884.0m,
                AgeClawbackRate = 15.0m,
                SpouseAmountBase = 12211.0m,
                SpouseAmountMaximum = 12211.0m,
                EligibleDependantBase = 12211.0m,
                EligibleDependantMaximum = 12211.0m,
                InfirmDependantAmountBase = 10648.0m,
                InfirmDependantAmountMaximum = 4402.0m,
                PensionIncomeAmount = 2000.0m,
                CaregiverAmountBase = 19435.0m,
                CaregiverAmountMaximum = 4402.0m,
                DisabilityAmount = 12211.0m,
                DisabilitySupplement = 4402.0m,
                DisabilitySupplementBaseAmount = 2578.0m,
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 20.0m,
                TextBookFullTimeRate = 65.0m,
                EducationMaximumTransfer = 5000.0m,
                MedicalExpenseThreshold = 2109.0m,
                MedicalExpenseThresholdOtherDependants = 10000m,
                AmountForYoungChildren = 1200.0m,
                VolunteerFireFighterTaxCredit = 523.0m,
                Province = 17
            };

            NUPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 100.0m,
                Rate1 = 0.5m,
                Credit1 = 100.0m,
                Base2 = 0.0m,
                Rate2 = 0.0m,
                Credit2 = 0.0m,
                Base3 = 0.0m,
                Rate3 = 0.0m,
                Credit3 = 0.0m
            };

            //SK479
            SK479MaximumEligibleTuitionAmount = 20000.0m; 

            // SK479MaximumEligibleTuitionRebate rises from 0 to 20000 over five entries. Its last
            // entry equals both SK479MaximumEligibleTuitionAmount and SK479LifeTimeLimit.
            SK479MaximumEligibleTuitionRebate = new decimal[] 
                { 
                    0.0m, 
                    3000.0m,
                    6400.0m,
                    15000.0m,
                    20000.0m
                };

            SK479MaximumActiveFamiliesBenefitClaimAmount = 150.0m;
            SK479LifeTimeLimit = 20000.0m;

            // The SK479 rebate rates are fractions (0.1 and 0.2).
            SK479RebateEarnedRate1 = 0.1m;
            SK479RebateEarnedRate2 = 0.2m;
          
            // YT
            YTTaxIncomeThreshold = new int[] { 0, 42707, 85414, 132406 };
            // YT uses the federal thresholds. Its cumulative column follows the same pattern to
            // within a dollar: 42707 × 7.04% ≈ 3006, 3006 + 42707 × 9.68% ≈ 7140, and 7140 + 46992
            // × 11.44% ≈ 12515.
            YTTaxTaxOnIncomeThreshold = new int[] { 0, 3006, 7140, 12515 };
            YTTaxRates = new decimal[] { 7.04m, 9.68m, 11.44m, 12.76m };

            YTDividendTaxCreditRate = 4.51m;
            YTDividendTaxCreditRate2 = 15.08m;
            YTOverseasEmploymentTaxCreditRate = 44m;
            YTMinimumTaxCarryOverRate = 44m;

            YTSurtaxBase = 6000.0m;
            YTSurtaxRate = 5.0m;
            T1199Rate = 25.0m;
            T1199Maximum = 300000.0m;
            YTAdoption = 10975;

            // The YT political limits are whole-number literals. 100 and 550 match Base2 and Base3
            // of YTPoliticalContributions, while YTPoliticalThirdLimit 1150 has no tier there.
            YTPoliticalFirstLimit = 100;
            YTPoliticalSecondLimit = 550;
            YTPoliticalThirdLimit = 1150;
            YTPoliticalMaximium = 500;

            YTPoliticalContributions = new TProvincialPoliticalAmounts
            {
                Base1 = 0m,
                Rate1 = 0.75m,
                Credit1 = 0m,
                Base2 = 100m,
                Rate2 = 0.5m,
                Credit2 = 75m,
                Base3 = 550m,
                Rate3 = 0.3333m,
                Credit3 = 300m
            };

            YTOtherThanEligibleDividendTaxRate = 54.76M;
            YTDividendTaxRate = 22.57M;

            // YTAmounts repeats the federal basic, spouse, eligible-dependant, age, pension,
            // caregiver, disability and medical figures. InfirmDependantAmountBase and
            // InfirmDependantAmountMaximum are 2000 above the federal ones (12822 against 10822,
            // 6402 against 4402).
            YTAmounts = new TProvincialAmounts
            {
                BasicPersonalAmount = 10822m,
                AgeAmountMaximum = 6720m,
                AgeClawbackMinimum = 33884m,
                AgeClawbackRate = 15m,
                SpouseAmountBase = 10822m,
                SpouseAmountMaximum = 10822m,
                EligibleDependantBase = 10822m,
                EligibleDependantMaximum = 10822m,
                InfirmDependantAmountBase = 12822m,
                InfirmDependantAmountMaximum = 6402m,
                PensionIncomeAmount = 2000m,
                CaregiverAmountBase = 19435m,
                CaregiverAmountMaximum = 4402m,
                DisabilityAmount = 7546m,
                DisabilitySupplement = 4402m,
                DisabilitySupplementBaseAmount = 2578m,
                EducationPartTimeRate = 120m,
                EducationFullTimeRate = 400m,
                TextBookPartTimeRate = 20m,
                TextBookFullTimeRate = 65m,
                EducationMaximumTransfer = 5000m,
                MedicalExpenseThreshold = 2109m,
                MedicalExpenseThresholdOtherDependants = 10000m,
                AmountForYoungChildren = 0m,
                VolunteerFireFighterTaxCredit = 0m,
                Province = 11
            };
            
            YTWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };

            // Non-Residents
            T657InclusionPreviousYearRate = 50.0m;
            // T657InclusionPreviousYearRate is the percentage 50.0 and T657InclusionRate the
            // fraction 0.5. InclusionRate, QCInclusionRate, TP1CapitalGainsRate,
            // T936CapitalGainsRate and S5ClaimRateReal hold the same half on one scale or the
            // other.
            T657InclusionRate = 0.5m;
            
            // 375000 and 250000 recur as S5MaxCapitalGainsDeduction and S5MaxCapitalGains, and as
            // TP7267BasicReduction and TP7267CapitalGainsDeductionAmount. 250000 is two thirds of
            // 375000.
            T657MaximumCapitalGainsDeduction = 375000.0m;
            T657CapitalGainsDeductionLimit = 250000.0m;
            
            // The TP66 trip rates and the TP80 meals rates are fractions (0.5 and 0.8).
            // T2125MealsRate and T2125MealsRateTruckers hold the same pair as percentages (50 and
            // 80).
            TP66NonLongHaulTripExpenseRate = 0.5m;
            TP66LongHaulTripExpenseRate = 0.8m;

            T777ApprenticeMechanicPercentOfIncomeRate = 5.0m;
            T777ApprenticeMechanicPercentOfIncomeLimit = 1000.0m;
            T777TradespersonToolsMaxDeduction = 500.0m;
            T777TradespersonToolsBaseRate = 1065.0m;
            
            // The TP78 apprentice-mechanic figures repeat the T777 ones above (5.0 and 1000) as
            // separate literals.
            TP78ApprenticeMechanicPercentOfIncomeRate = 5.0m;
            TP78ApprenticeMechanicPercentOfIncomeLimit = 1000.0m;
            
            T936CapitalGainsRate = 0.5m;

            // EI
            EIMaximumEarnings = 45900.0M;
            EIMaximumEarningsRate = 1.25M;
            // EIMaximumPremiums is EIMaximumEarnings times EIPremiumRate: 45900 × 0.0183 = 839.97.
            EIMaximumPremiums = 839.97M;
            EIPremiumRate = 0.0183M;
            EIRepaymentRate = 0.3M;

            QCEIMaximumEarnings = 45900.0m;
            // QCEIMaximumEarningsRate 1.47 is QCEIPremiumRate 0.0147 written on the percentage
            // scale.
            QCEIMaximumEarningsRate = 1.47m;
            QCEIMaximumPremiums = 674.732m;
            QCEIPremiumRate = 0.0147m;

            // CTB 
            CTBBasicBenefitFirstChild = 117.08m;
            CTBThreePlusChildren = 8.17m;
            // CTBNetFamilyincomeBaseAmount 42707 equals the first non-zero federal threshold, as a
            // separate literal.
            CTBNetFamilyincomeBaseAmount = 42707.0m;
            // CTBNationalBenefitReduction and CTBNationalChildBenefit are three-entry arrays of
            // the same length. CTBNationalBenefitReductionLineB has four entries starting with
            // zero, and its entries 1 to 3 (0.122, 0.23, 0.333) are repeated by
            // PCTBBCFamilyBonusRate.
            CTBNationalBenefitReduction = new decimal[] { 0.0m, 0.02m, 0.04m };
            CTBNationalChildBenefit = new decimal[] { 181.42m, 160.50m, 152.67m };
            CTBNetFamilyincomeBaseAmount2 = 24863.0m;
            CTBNationalBenefitReductionLineB = new decimal[] { 0.0m, 0.122m, 0.23m, 0.333m };
            CTBChildDisabilitySupplement = new decimal[] { 42707.0m, 42702.0m, 42686.0m, 48187.0m, 53689.0m, 57574.0m, 64692.0m, 70193.0m, 75695.0m };

            // CDB 
            CDBMonthlyAmount = 214.58m;

            // CTB - Alberta
            CTBAlbertaBBUnder7 = 104.66m;
            CTBAlbertaBB7to11 = 111.83m;
            CTBAlbertaBB12to15 = 125.08m;
            CTBAlbertaBB16to17 = 132.5m;

            // Child Tax Figure - Alberta
            PCTBAlbertaBasic = new decimal[] { 58.5m, 53.25m, 31.91m, 10.66m };

            // Alberta Energy Tax
            AFETCMaximumAmount = 1852.0m;
            AFETCAlbertaIncomeBase = 2760.0m;
            AFETCIncomeThreshold = 34280.0m;

            // Child Tax Figure - BC
            PCTBBCBasic = 111.0m;
            // The BC child reduction rates are fractions, and the multiple-child rate 0.18 is
            // twice the single-child rate 0.09.
            PCTBBCIncomeThreshold = 20500.0m;
            PCTBBCSingleChildReductionRate = 0.09m;
            PCTBBCMultipleChildReductionRate = 0.18m;

            PCTBBCFamilyBonusBasicBenefit = new decimal[] { 1937.0m, 1711.0m, 1585.0m };
            PCTBBCFamilyBonusAjustedFamilyIncomeThreshold = 23855.0m;

            PCTBBCFamilyBonusRate = new decimal[] { 0.122m, 0.23m, 0.333m };

            PCTBBCAdjustedIncomeBasicBenefit = new decimal[] { 101.0m, 85.0m, 144.0m };
            // PCTBBCEA2 and PCTBBCEA3 below add up to this value: 3750 + 6250 = 10000.
            PCTBBCEA = 10000.0m;
            // PCTBBCEA2 for low income b.c families after jul2007
            PCTBBCEA2 = 3750.0m;
            // PCTBBCEA3 for medium/high income b.c. families after jul2007
            PCTBBCEA3 = 6250.0m;
            PCTBBCAjustedFamilyIncomeEAThreshold = 21480.0m;

            PCTBBCEarnedIncomeRate = new decimal[] { 0.06m, 0.19m, 0.076m };
            
            // Child Tax Figure - NB
            PCTBNBBasic = 20.83m;
            PCTBNBIncomeThreshold = 20000.0m;
            PCTBNBWISMinimumIncome = 3750.0m;
            PCTBNBWISMaximumIncome = 20921.0m;

            // Child Tax Figure - NF
            PCTBNFBasic = new decimal[] { 28.66m, 30.41m, 32.66m, 35.00m };
            PCTBNLIncomeThreshold = 17397.0m;

            // The NWT child figures are repeated for NU: PCTBNUBasic 27.5, the same PCTBNUWorkers
            // pair, and the 20921 threshold. 3750 and 20921 also appear as the NB WIS minimum and
            // maximum incomes.
            PCTBNWTBasic = 27.5m;
            PCTBNWTWorkersMinimumIncome = 3750.0m;
            PCTBNWTWorkers = new decimal[] { 22.91m, 29.16m };
            PCTBNWTWorkersIncomeThreshold = 20921.0m;

            // Child Tax Figure - NS
            PCTBNSBasic = new decimal[] { 45.24m, 65.57m, 73.20m };
            // PCTBNSBasic and PCTBNSReduction both hold three entries, and the reduction entries
            // are fractions.
            PCTBNSIncomeThreshold = 18000.0m;
            PCTBNSReduction = new decimal[] { 0.09041m, 0.2215m, 0.1463m };

            // Child Tax Figure - NU
            PCTBNUBasic = 27.5m;
            PCTBNUWorkers = new decimal[] { 22.91m, 29.16m };
            PCTBNUIncomeThreshold = 20921.0m;

            // Child Tax Figure - ON
            CTBONBasic = 85.0m;
            PCTBONOCBBasicBenefit = 91.66m;
            PCTBONOCBIncomeThreshold = 20000.0m;
            PCTBONSingleChildReductionRate = 0.08m;
            PCTBONBasic = new decimal[] { 91.67m, 109.17m };

            // Child Tax Figure - YT
            PCTBYKBasic = 57.50m;
            PCTBYTIncomeThreshold = 30000.0m;

            // RRSP
            RRSPDeductionLimitCurrentYear = 22970.0m;
            // RRSPDeductionLimitNextYear 23820 is repeated as RC268PurchaseLimit,
            // RC267PurchaseLimit and RC269PurchaseLimit.
            RRSPDeductionLimitNextYear = 23820.0m;
            RRSPSPPDeductionLimit = 2500.0m;

            // Child Tax Credit
            ChildTaxCredit = 2000.0m;

            Section217Rate = 25.0m;

            // T1223
            T1223MonthlyAllowanceAmount = 1000.0m;

            // T1232
            T1232Rate1 = 15.0m;
            T1232Rate2 = 5.0m;

            // T1258 Carry Back Maximums
            T1258TaxYearMinusOneCarryBackMax = 75000.0m;
            T1258TaxYearMinusTwoCarryBackMax = 75000.0m;
            T1258TaxYearMinusThreeCarryBackMax = 24000.0m;
 
            //T2203
            T2203FederalSurtaxRate = 48.0m;
            // T2203RefundableQuebecAbatementRate 16.5 is repeated as QCRefundableRate near the
            // end.
            T2203RefundableQuebecAbatementRate = 16.5m;

            // T2222 Limitations
            T2222ZoneA = 8.25m;
            // T2222ZoneB is half of T2222ZoneA (8.25 ÷ 2 = 4.125).
            T2222ZoneB = 4.125m;

            // Line 229
            T2125MealsRate                = 50.0m;
            T2125MealsRateTruckers        = 80.0m;

            //Provincial Indexing
            ProvincialRate = new decimal[] 
                { 
                    100.0m, 52.0m, 53.0m, 47.5m, 49.0m, 57.0m, 59.0m, 52.0m, 53.0m,
                    52.0m, 55.0m, 63.5m, 61.5m, 100.0m, 100.0m, 100.0m, 100.0m, 61.5m
                };

            // T1M Meals and Accomadations
            T1MMealsAccomadations = 17.0m;
            T1MMaximumMealsPerDay = 3.0m;

            // TL2SimpleBase repeats T1MMealsAccomadations and TP347SimplifiedMealsRate (17), and
            // TL2BatchBase is twice that (34). TL2MealPercent is a fraction (0.8).
            TL2SimpleBase = 17.0m;
            TL2BatchBase = 34.0m;
            TL2MealPercent = 0.8m;

            // TP1NonRefundableCreditRate 20.0 repeats QCFlatTaxRate and TP1IncometaxRateB on the
            // percentage scale.
            TP1NonRefundableCreditRate = 20.0m;
            TP1NonRefundableCreditBasicAmount = 10925.0m;
            TP1NonRefundableCreditQPPEIRQAPFSSBasicAmount = 0.0m;

            TP1DisabilityAmount = 2485.0m;
            TP1HealthCredit = 100.0m;

            // Entries 0 and 1 repeat TP1KCondition32Amount and TP1KCondition34Amount. Entries 2
            // and 3 are 23360 plus TP1KLine42OneChildAmount (3095) and
            // TP1KLine42MoreThanOneChildAmount (5950), giving 26455 and 29310.
            TP1IncomeThresholds = new decimal[] { 14410.0m, 23360.0m, 26455.0m, 29310.0m };
 
            // TP1ScheduleAPartDLimit and TP1ScheduleAImpairmentBaseAmount are both 2290. The
            // impairment transfer rates 5.0 and 20.0 are percentages.
            TP1ScheduleAPartDLimit = 2290.0m;
            TP1ScheduleAImpairmentBaseAmount = 2290.0m;
            TP1ScheduleAImpairmentDepTransferRate = 5.0m;
            TP1ScheduleAImpairmentDepTransferCreditRate = 20.0m;
            TP1ScheduleABaseAmountForLivingAloneOrWithDependants = 1280.0m;

            TP1ScheduleBFamilyIncomeBasicReduction = 31695.0m;
            TP1ScheduleBMedicalExpenseTaxCreditLimit = 1103.0m;
            TP1ScheduleBMedicalExpenseTaxCreditRate = 0.25m;
            TP1ScheduleBMedicalExpenseTaxCreditRate2 = 0.05m;
            TP1ScheduleBMedicalPercentageofFamilyIncome = 0.03m;
            TP1ScheduleBMedicalExpenseTaxCreditBasicAmount = 21340.0m;
            // TP1ScheduleBMaximumPropertyTaxSpouseThreshold is twice the without-spouse figure (2
            // × 495 = 990). The two property-tax rates below are fractions (0.4 and 0.03).
            TP1ScheduleBMaximumPropertyTaxSpouseThreshold = 990.0m;
            TP1ScheduleBMaximumPropertyTaxWithoutSpouseThreshold = 495.0m;
            TP1ScheduleBMaximumPropertyTax = 1510.0m;
            TP1ScheduleBMaximumPropertyTaxRate1 = 0.4m;
            TP1ScheduleBMaximumPropertyTaxRate2 = 0.03m;
            TP1ScheduleBMaximumPropertyTaxRefundLimit = 604.0m;
            TP1ScheduleBSingleParentAmount = 1585.0m;
            TP1ScheduleBSingleParentMonthlyAmount = 132.08m;
            TP1ScheduleBLine50Rate = 2825.0m;

            // TP1ScheduleOExpensesThreshold 5200 repeats
            // TP1ScheduleKNetFederalSupplementsThreshold4. The Schedule O percentages are on the
            // percentage scale (3.0 and 30.0), unlike the fraction 0.03 in
            // TP1ScheduleBMedicalPercentageofFamilyIncome.
            TP1ScheduleOFamilyRevenueThreshold = 52080.0m;
            TP1ScheduleOPercentageOfNetFamilyIncome = 3.0m;
            TP1ScheduleOExpensesThreshold = 5200.0m;
            TP1ScheduleOPercentageOfExpenses = 30.0m;

            TP1AgeAmount = 2350.0m;
            TP1LimitPensionIncome = 2090.0m;

            TP1AdjustmentRate = 29.15m; 
            TP1AdjustmentLimit = 9576.00m;
            TP1AdjustmentPerc = 80.0m;

            // The Schedule C limits 10000, 9000 and 4000 sit beside the federal child-care
            // maximums 10000, 7000 and 4000; only the middle figure differs.
            TP1ScheduleCDisabledExpenseLimit = 10000.0m;
            TP1ScheduleCAfter2002ExpenseLimit = 9000.0m;
            TP1ScheduleCAfter1992ExpenseLimit = 4000.0m;

            TP1DBaseFamilyIncomeJulyToDecember = 31800.0m;
            TP1DBasePercentReduction = 6.0m;
            TP1DBaseFamilyIncomeJanuaryToJune = 32645.0m;

            // In this set the individual and spouse sales-tax bases are equal, as are the two
            // Nordic village bases. Each part-time child figure is half the full-time one, rounded
            // up where needed (55 ÷ 2 → 28, 170 ÷ 2 = 85).
            TP1DAmountsBeforeJan01NextYear = new TTP1DConstants
            {
                BaseIndividualSalesTaxCredit = 133.0m,
                BaseSpouseSalesTaxCredit = 133.0m,
                EligiblePersonalSalesTaxCredit = 65.0m,
                LivingSelfPropertyTaxCredit = 258.0m,
                LivingWithSpouseOrRoomatePropertyTaxCredit = 313.0m,
                ChildFullTime = 55.0m,
                ChildPartTime = 28.0m,
                BaseIndividualNordicVillage = 395.0m,
                BaseSpouseNordicVillage = 395.0m,
                ChildFullTimeNordic = 170.0m,
                ChildPartTimeNordic = 85.0m,
                PercentageAlternativeCreditScheme = 3.0m
            };
   
            // This second set has the same twelve members as the first, and every value is equal
            // to or greater than its counterpart there (133 to 136, 395 to 405).
            // PercentageAlternativeCreditScheme stays 3.0 in both.
            TP1DAmountsAfterDec31CurrYear = new TTP1DConstants
            {
                BaseIndividualSalesTaxCredit = 136.0m,
                BaseSpouseSalesTaxCredit = 136.0m,
                EligiblePersonalSalesTaxCredit = 66.0m,
                LivingSelfPropertyTaxCredit = 264.0m,
                LivingWithSpouseOrRoomatePropertyTaxCredit = 320.0m,
                ChildFullTime = 56.0m,
                ChildPartTime = 28.0m,
                BaseIndividualNordicVillage = 405.0m,
                BaseSpouseNordicVillage = 405.0m,
                ChildFullTimeNordic = 174.0m,
                ChildPartTimeNordic = 87.0m,
                PercentageAlternativeCreditScheme = 3.0m
            };
            
            TP1ScheduleDCIPRate = 0.3m;
            QCFlatTaxRate               = 20.0m ;
            // The TP1 brackets are scalars rather than arrays, and the limits are exactly
            // cumulative: 39060 × 16% = 6249.6, and 6249.6 + (78120 − 39060) × 20% = 14061.6.
            TP1IncometaxRateA = 16.0m;
            TP1IncometaxRateB = 20.0m;
            TP1IncometaxRateC = 24.0m;
            TP1IncomeTaxThresholdA = 0.0m;
            TP1IncomeTaxThresholdB = 39060.0m;
            TP1IncomeTaxThresholdC = 78120.0m;
            TP1IncomeTaxLimitA = 0.0m;
            TP1IncomeTaxLimitB = 6249.6m;
            TP1IncomeTaxLimitC = 14061.6m;
 
            // The QC scalars use the same three rates as the TP1 set above but different
            // thresholds (40100 and 80200 rather than 39060 and 78120). Their base amounts are
            // cumulative too: 40100 × 16% = 6416, and 6416 + 40100 × 20% = 14436. The two sets are
            // independent.
            QCLowTaxRate = 16.0m;
            QCMidTaxRate = 20.0m;
            QCHighTaxRate = 24.0m;
            QCTaxableIncomeLowLevel = 0.0m;
            QCTaxableIncomeMidLevel = 40100.0m;
            QCTaxableIncomeHighLevel = 80200.0m;
            QCLowBaseAmount = 0.0m;
            QCMidBaseAmount = 6416.0m;
            QCHighBaseAmount = 14436.0m;

            // QuebecPSTRateOld and QuebecPSTRate are fractions (0.085 and 0.095).
            QuebecPSTRateOld = 0.085m;
            QuebecPSTRate = 0.095m;

            // TP1CopyRightSecondBasicAmount is twice TP1CopyRightBasicAmount, and TP1CopyRightRate
            // is a fraction.
            TP1CopyRightBasicAmount = 15000.0m;
            TP1CopyRightSecondBasicAmount = 30000.0m;
            TP1CopyRightRate = 0.5m;
            
            TP1ArtisticActivitieAmount = 25000.0m;
            TP1DonationsWorkOfArtRate = 1.25m;
            TP1DonationsLimitIncomeRate = 0.75m;
            TP1DonationsLimitPropertyGiftsRate = 0.25m;
            TP1DonationsCharitableDonationsRate = 1.2m;
            TP1DonationsLowRateLimit = 40.0m;
            // QCLowDonationsRate 0.20 and QCHighDonationsRate 0.24 are the fraction forms of the
            // 20.0 and 24.0 TP1 income tax rates. QCDonationPlateau is a dollar amount.
            QCLowDonationsRate = 0.20m;
            QCHighDonationsRate = 0.24m;
            QCDonationPlateau = 200.0m;
            
            QCScheduleERate1 = 11.4m;
            QCScheduleERateIfCorporation = 11.9m;
            QCScheduleERatioLine175 = 0.716m;
            QCTP77247BusinessClaimed = 100.00m;
 
            QCS231Rate = 50.0m;
            QCTP7267Rate = 50.0m;
            QCTP7267Multiplier = 2.0m;
            QCTP77647Multiplier = 2.0m;
            QCTP77647ApplicableRate = 25.0m;
            QCTP77647Line45Rate = 50.0m;
            QCTP77647Exemption = 40000.0m;
            QCTP77647MinTaxRate = 16.0m;
            QCScheduleBRate = 41.0m;
            QCScheduleBRateCol2 = 25.0m;
            QCScheduleBRateCol3 = 25.0m;
            GrossUpRateCol1 = 0.409244m;
            GrossUpRateCol2 = 0.5415m;
            GrossUpRateCol3 = 0.4m;
            TP1MinimumTaxBasicExemption = 40000.0m;
            TP1ProvincialPoliticalContributionLimit = 400.0m;
            TP1MunicipalPoliticalContributionLimit = 200.0m;
            TP1TotalPoliticalContributionLimit = 465.0m;
            TP1TaxPurchaseTowardsPurchaseOfCapitalLimit = 2500.0m;
            TP1OtherCreditsFinancialCompPercentage = 30.0m;
            TP1VolunteerFireFightersAmount = 480.0m;
            Class10Point1MinimumValue = 30000.0m;
            Class10AutoRate = 30.0m;
            TP80MealsRate = 0.50m;
            TP80MealsRateTruckers = 0.80m;
            TP802Rate = 40.0m;
            // TP1ScheduleAPostSecondaryTwoTerms and TP1ScheduleAMinorDependantMax are twice the
            // single-term figure and TP1ScheduleAIncomeMax (2 × 2015 = 4030).
            TP1ScheduleAIncomeMax = 2015.0m;
            TP1ScheduleAMinorDependantMax = 4030.0m;
            TP1ScheduleAMajorDependantMax = 0.0m;
            TP1ScheduleADependantChildrenBaseAmount = 0.0m;
            TP1ScheduleADependantChildrenSingleParentBaseAmount = 0.0m;
            TP1ScheduleAOtherDependantsBaseAmount = 2930.0m;
            TP1ScheduleAOtherDependantsInfirmityAmount = 0.0m;
            TP1ScheduleAPostSecondarySingleTerm = 2015.0m;
            TP1ScheduleAPostSecondaryTwoTerms = 4030.0m;
            TP1ScheduleAAdditionalAmount = 0m;
            TP1ScheduleAPartARate = 0.8m;
            TP1ScheduleAPartCRate = 0.8m;
            TP1AMTRate = 16.0m;
            TP1ScheduleFAmount1 = 13305.0m;
            TP1ScheduleFAmount2 = 46260.0m;
            TP1ScheduleFAmount3 = 28305.0m;
            // TP1ScheduleFMax3 equals the first two maxima added together (150 + 850 = 1000).
            TP1ScheduleFMax1 = 150.0m;
            TP1ScheduleFMax2 = 850.0m;
            TP1ScheduleFMax3 = 1000.0m;
            TP1PSupplWorkpremium = 200.0m;
            // In the TP1P figures, Const3 and Adapted3 repeat Const1 and Adapted1 both with and
            // without a spouse (15368 and 18116, 10014 and 12588). Const4 and Adapted4 are 10 in
            // both cases.
            TP1PWithSpouseConst1 = 15368.0m;
            TP1PWithSpouseAdapted1 = 18116.0m;
            TP1PWithSpouseConst2 = 3600.0m;
            TP1PWithSpouseAdapted2 = 1200.0m;
            TP1PWithSpouseConst3 = 15368.0m;
            TP1PWithSpouseAdapted3 = 18116.0m;
            TP1PWithSpouseConst4 = 10.0m;
            TP1PWithSpouseAdapted4 = 10.0m;
            TP1PWithoutSpouseConst1 = 10014.0m;
            TP1PWithoutSpouseAdapted1 = 12588.0m;
            TP1PWithoutSpouseConst2 = 2400.0m;
            TP1PWithoutSpouseAdapted2 = 1200.0m;
            TP1PWithoutSpouseConst3 = 10014.0m;
            TP1PWithoutSpouseAdapted3 = 12588.0m;
            TP1PWithoutSpouseConst4 = 10.0m;
            TP1PWithoutSpouseAdapted4 = 10.0m;
            // The TP1P kids rates come in plain and adapted pairs on the percentage scale (25 and
            // 20, 30 and 25, 7 and 9).
            TP1PHasKidsRate = 25.0m;
            TP1PHasKidsRateAdapted = 20.0m;
            TP1PSingleHasKidsRate = 30.0m;
            TP1PSingleHasKidsRateAdapted = 25.0m;
            TP1PNoKidsRate = 7.0m;
            TP1PNoKidsRateAdapted = 9.0m;
            TP1PNetIncomeOfDependant = 2400.0m;
            TP1HCreditMaximum = 1075.0m;
            TP1HIncomeLimit = 21505.0m;
            TP1HPercent = 16.0m;
            TP1HCreditLimit = 484.0m;
            TP1HCreditCaringforSpouse = 591.0m;
            TP1RMaxRevenu = 57000.0m;
            TP1RRQAPPercentage = 0.737m;
            TP1RRQAPDeduction = 43555m;
            TP1RRQAPPercentage2 = 0.416m;

            // TP1CTBIncrease is a rectangular decimal[,] of 12 rows by 7 columns, indexed as [row,
            // column]; GetLength(0) is 12 and GetLength(1) is 7. Within a row's rising cells,
            // neighbours differ by about 586 (583, 1169, 1755). From one row to the next, column 2
            // falls by about 136 to 137 (856, 720, 583, 446).
            TP1CTBIncrease = new decimal[,]
                {
                    { 0.0m, 270.0m, 856.0m, 1091.0m, 1208.0m, 0.0m, 0.0m },
                    { 0.0m, 134.0m, 720.0m, 1306.0m, 1540.0m, 1657.0m, 0.0m },
                    { 0.0m, 0.0m, 583.0m, 1169.0m, 1755.0m, 1989.0m, 2107.0m },
                    { 0.0m, 0.0m, 446.0m, 1032.0m, 1618.0m, 2204.0m, 2439.0m },
                    { 0.0m, 0.0m, 310.0m, 896.0m, 1482.0m, 2068.0m, 2654.0m },
                    { 0.0m, 0.0m, 173.0m, 759.0m, 1345.0m, 1931.0m, 2517.0m },
                    { 0.0m, 0.0m, 36.0m, 622.0m, 1208.0m, 1794.0m, 2380.0m },
                    { 0.0m, 0.0m, 0.0m, 486.0m, 1072.0m, 1658.0m, 2244.0m },
                    { 0.0m, 0.0m, 0.0m, 349.0m, 935.0m, 1521.0m, 2107.0m },
                    { 0.0m, 0.0m, 0.0m, 213.0m, 798.0m, 1384.0m, 1970.0m },
                    { 0.0m, 0.0m, 0.0m, 76.0m, 662.0m, 1248.0m, 1834.0m },
                    { 0.0m, 0.0m, 0.0m, 0.0m, 525.0m, 1111.0m, 1697.0m }
                };

            TP1AttendantCareDeductionAmount = 15000.0m;
            // The three TP1CEC rates are the percentage forms of 2/3, 8/9 and 1 (66.6667, 88.8889
            // and 100.00).
            TP1CECRateAfterOct18of2000 = 66.6667m;
            TP1CECRateBetweenFeb27of2000AndAfterOct18of2000 = 88.8889m;
            TP1CECRateBeforeFeb27of2000 = 100.00m;
            TP1ChildAssistanceMarriedBaseAmount = 44788.0m;
            TP1ChildAssistanceSingleBaseAmount = 32856.0m;
            TP1ChildAssistanceRate = 0.04m;
            // The TP1ChildAssistance monthly figures carry four decimals and multiply back to
            // whole annual amounts: 64.3333 × 12 = 772, 25.75 × 12 = 309, 183.6667 × 12 = 2204 and
            // 51.5833 × 12 = 619.
            TP1ChildAssistanceMinSingleParentMonthAmount = 25.75m;
            TP1ChildAssistanceMaxSingleParentMonthAmount = 64.3333m;
            // TP1ChildAssistanceMaxBaseAmount has three entries and
            // TP1ChildAssistanceMinBaseAmount two, so index 2 exists only in the first.
            TP1ChildAssistanceMaxBaseAmount = new decimal[] { 183.6667m, 91.8333m, 137.6667m };
            TP1ChildAssistanceMinBaseAmount = new decimal[] { 51.5833m, 47.5833m };
            TP1ChildAssistanceHandicappedAmount = 174.0m;
            TP1SCAdmisibleChildAmount = 6731.0m;
            // The TP1LossesToApply rates 0.16, 0.20 and 0.24 are the fraction forms of
            // TP1IncometaxRateA, B and C.
            TP1LossesToApplyFirstRate = 0.16m;
            TP1LossesToApplySecondRate = 0.20m;
            TP1LossesToApplyThirdRate = 0.24m;
            TP1LossesToApplyCreditRate = 0.20m;
            TP1LossesToApplyFirstAmount = 4593.60m;
            TP1LossesToApplySecondAmount = 10337.60m;
            TP1LabourSponsoredCreditRate = 0.15m;
            TP1OtherIncomeScholarshipAmount = 3000.0m;

            TP1BRefundableMedicalExpensesThreshold = 41745.0m;
            TP1JRate = 0.25m;
            TP1JMax = 3750.0m;

            TP1STransferContributionParental = 3085.0m;
            TP1SMonthlyTransferContributionParental = 257.08m;
            TP1STransferRate = 0.80m;

            TP10299BasicAmount = 521.00m;
            TP102993Rate = 1.37m;
            TP1029863Rate = 50.0m;
            TP1029863ChildAmount = 10000.0m;
            // TP10298InfertilityMaximum is TP1029InfertilityCeiling at TP10298InfertilityRate:
            // 20000 × 50% = 10000.
            TP1029InfertilityCeiling = 20000.0m;
            TP10298InfertilityRate = 50.0m;
            TP10298InfertilityMaximum = 10000.0m;

            // Lease Expenses
            LeaseExpenseDailyMaximums = new double[] { 24.9259175, 20.887035, 24.692965, 26.584535, 30.38 };
            // The four lease-expense arrays have five entries each, so one index reads one row
            // across them. They are double[] rather than decimal, so combining them with the
            // decimal figures elsewhere needs an explicit conversion.
            LeaseExpenseDailyMaximumsConstant = new double[] { 740.675, 626.725, 740.675, 797.65, 911.6 };
            LeaseExpenseDailyMaximumAllowed = new double[] { 32175.19425, 33516.4446, 35183.847, 36537.69125, 40596.9235 };
            LeaseExpenseDailyMaximumBase = new double[] { 29412.0, 29412.0, 30588.0, 31765.0, 35294.0 };

            // The TP1Auto interest rates 10.0 and 8.33 are repeated as TP59InterestRate1 and
            // TP59InterestRate2.
            TP1AutoInterestRateAfter2000 = 10.0m;
            TP1AutoInterestRateBetweenAug31of1989AndBefore1997 = 10.0m;
            TP1AutoInterestRateAfter1996AndBefore2001 = 8.33m;
            TP1AutoClassTenOneAddition = 34507.5m;

            TP347SimplifiedTravelExpenseRate = 0.475m;
            TP347SimplifiedMealsRate = 17.0m;

            TP59CommissionRate = 0.06m;
            TP59CommissionMaximumDeduction = 750.0m;
            TP59InterestRate1 = 10.0m;
            TP59InterestRate2 = 8.33m;

            // Eligible and ordinary dividends
            TP6719EligibleDividends = 0.38m;
            TP6719OrdinaryDividends = 0.25m;
             
            // TP752 Maximums 
            TP752EligibleToolLimit = 1085.0m;
            // TP752EligibleToolClaimLimit 500 repeats T777TradespersonToolsMaxDeduction.
            // TP752EligibleToolExpenseRate 5.0 repeats the apprentice-mechanic percentage set for
            // T777 and TP78.
            TP752EligibleToolClaimLimit = 500.0m;
            TP752EligibleToolExpenseRate = 5.0m;
            TP752EligibleToolLimitApprenticeMechanic = 1555.0m;

            TP729NetCapitalLossDeduction = 1000.0m;

            // TP76
            TP76MonthlyAllowanceAmount = 1000.0m;

            TP77642WC5Rate = 50.0m;
            TP77642WC5Rate2 = 25.0m;

            TP7267BasicReduction    = 375000.0m;
            TP7267CapitalGainsDeductionAmount   = 250000.0m;

            TP1AcceleratedRefundDate           = DateConst.May01of2012;
            TP1AcceleratedRefundDateSelfEmployed = DateConst.Jun15of2012;

            // TP1QSTAmount1WithSpouse is twice the without-spouse figure (2 × 178 = 356), and
            // TP1QSTRate is a percentage (3.0).
            TP1QSTAmount                = 30345.0m;
            TP1QSTRate                  = 3.0m;
            TP1QSTAmount1WithSpouse     = 356.0m;
            TP1QSTAmount1WithoutSpouse  = 178.0m;
            TP1QSTAmount2               = 121.0m;
			
            TP1DeductionForWorkers      = 1075.0m;

            TP1DividendTaxCreditRate     = 0.0m;
            TP1DividendTaxCreditRate2    = 8.0m;
            TP1DividendTaxCreditRate3    = 11.9m;

            // Equals (50100 − 3500) × 9.9% = 4613.4, using TP1QPPExemptionLimit,
            // TP1QPPExemptionbaseAmount and TP1QPPRate2.
            TP1QPPRequiredOnSelfEmployment = 4613.4m;

            QPPMaximum = 2163.15m;

            TP1SeniorHomeSupportCreditMaximum = 2760.0m;

            VD358RebateFactor           = 0.0783m;

            // Next Year WITB
            QCWITBAmounts = new TWITBAmounts
            {
                Base1Single = 2400.0m,
                Base1EligibleDepOrSpouse = 3600.0m,
                Rate1Single = 20.5m,
                Rate1EligibleDepOrSpouse = 8.0m,
                Base2Single = 1560.87m,
                Base2EligibleDepOrSpouse = 941.44m,
                Base3Single = 10653.19m,
                Base3EligibleDepOrSpouse = 16348.94m,
                Rate2Single = 20.0m,
                Rate2EligibleDepOrSpouse = 20.0m,
                Base4 = 1200.0m,
                Rate3 = 20.0m,
                WITBLimit = 488.43m,
                Base5Single = 18457.54m,
                Base5EligibleDepOrSpouse = 28411.14m,
                Rate4Single = 20.0m,
                Rate4SpouseDisability = 10.0m,
                IncomeLevelDisabilitySupp = 20869.04m,
                IncomeLevelDisabilitySpouseSupp = 30822.64m,
                IncomeLevelDisabilitySpouseJointSupp = 33234.14m,
                IncomeLevelDisabilitySpouseNoDep = 17633.09m,
                IncomeLevelDisabilityBoth = 23467.64m,
                IncomeLevelDisabilitySpouseBothII = 25879.14m,
                Rate1EligibleDepNoEligibleSpouse = 12.0m,
                Base2EligibleSpouseNoEligibleDependant = 2412.44m,
                Base2EligibleDepNoEligibleSpouse = 913.68m,
                Rate3SpouseOrDep = 40.0m,
                Base5EligibleDependantNoEligibleSpouse = 15221.59m,
                Base5EligibleDependantAndEligibleSpouse = 21056.14m,
                AdjFamilyNetIncome1 = 18457.54m,
                AdjFamilyNetIncome2 = 28411.14m,
                AdjFamilyNetIncome3 = 15221.59m,
                AdjFamilyNetIncome4 = 21056.14m,
                AdjFamilyNetIncome5 = 20899.69m,
                AdjFamilyNetIncome6 = 30853.29m,
                AdjFamilyNetIncome7 = 17663.74m,
                AdjFamilyNetIncome8 = 23498.29m,
                AdjFamilyNetIncome9 = 33295.44m,
                AdjFamilyNetIncome10 = 25940.44m
            };
			
            // Quebec 
            TP1QPPExemption             = 20.202m;
            // The Quebec QPP rates use mixed scales for related figures: TP1QPPRate1 is the
            // fraction 0.0495, TP1QPPRate2 the percentage 9.9, and TP1QPPRate3 the percentage
            // 4.95, half of Rate2 and the same value as CPPEmployeeRate on the percentage scale.
            TP1QPPRate1                 = 0.0495m;
            TP1QPPRate2                 = 9.9m;
            TP1QPPRate3                 = 4.95m;
            TP1QPPExemptionbaseAmount   = 3500.0m;
            TP1QPPExemptionLimit        = 50100.0m;
            TP1QPPContributionsRate     = 50.0m;
            TP1CapitalGainsRate         = 0.5m;           
            
            // NR
            NRWITBAmounts = new TWITBAmounts
            {
                Base1Single = 0.0m,
                Base1EligibleDepOrSpouse = 0.0m,
                Rate1Single = 0.0m,
                Rate1EligibleDepOrSpouse = 0.0m,
                Base2Single = 0.0m,
                Base2EligibleDepOrSpouse = 0.0m,
                Base3Single = 0.0m,
                Base3EligibleDepOrSpouse = 0.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 0.0m,
                Rate3 = 0.0m,
                WITBLimit = 0.0m,
                Base5Single = 0.0m,
                Base5EligibleDepOrSpouse = 0.0m,
                Rate4Single = 0.0m,
                Rate4SpouseDisability = 0.0m,
                IncomeLevelDisabilitySupp = 0.0m,
                IncomeLevelDisabilitySpouseSupp = 0.0m,
                IncomeLevelDisabilitySpouseJointSupp = 0.0m,
                AdjFamilyNetIncome1 = 0.0m,
                AdjFamilyNetIncome2 = 0.0m,
                AdjFamilyNetIncome3 = 0.0m,
                AdjFamilyNetIncome4 = 0.0m,
                AdjFamilyNetIncome5 = 0.0m
            };
            
            // DR
            DRWITBAmounts = new TWITBAmounts
            {
                Base1Single = 3000.0m,
                Base1EligibleDepOrSpouse = 3000.0m,
                Rate1Single = 25.0m,
                Rate1EligibleDepOrSpouse = 25.0m,
                Base2Single = 944.0m,
                Base2EligibleDepOrSpouse = 1714.0m,
                Base3Single = 10711.0m,
                Base3EligibleDepOrSpouse = 14791.0m,
                Rate2Single = 15.0m,
                Rate2EligibleDepOrSpouse = 15.0m,
                Base4 = 1150.0m,
                Rate3 = 25.0m,
                WITBLimit = 472.0m,
                Base5Single = 17002.0m,
                Base5EligibleDepOrSpouse = 26216.0m,
                Rate4Single = 15.0m,
                Rate4SpouseDisability = 7.5m,
                IncomeLevelDisabilitySupp = 19867.0m,
                IncomeLevelDisabilitySpouseSupp = 28954.0m,
                IncomeLevelDisabilitySpouseJointSupp = 32054.0m,
                AdjFamilyNetIncome1 = 17005.0m,
                AdjFamilyNetIncome2 = 26218.0m,
                AdjFamilyNetIncome3 = 20149.0m,
                AdjFamilyNetIncome4 = 29363.0m,
                AdjFamilyNetIncome5 = 32510.0m
            };
			
            // TP1Schedule P
            TP1SchedulePMonthLimit = 12;
			
            InclusionRate               = 50.0m;
            QCInclusionRate             = 50.0m;

            // RC268AmountPercentage, RC267PensionPercentage and the first RC269 percentages are
            // whole numbers (10, 18, 15, 9, 18, 50), while RC269ContributionRatePercentage keeps a
            // decimal (4.95).
            RC268AmountPercentage = 10;
            RC268PurchaseLimit = 23820.0m;

            RC267PensionPercentage = 18;
            RC267PurchaseLimit = 23820.0m;

            RC269TaxRefundPercentage = 15;
            RC269DeductionPercentage = 9;
            RC269PensionPercentage = 18;
            RC269ForeignPurchaseLimitPercentage = 50;
            RC269ContributionRatePercentage = 4.95m;
            RC269MaxEarnings = 50100.0m;
            RC269PurchaseLimit = 23820.0m;
            RC269ForeignPurchaseLimit = 1100.0m;
            RC269BasicCPPExemption = 3500.0m;
           
            // RC310QCRate 0.6667 is about two thirds as a fraction, while
            // RC310AdditionalSecurityRate is the percentage 50.0.
            RC310AdditionalSecurityRate = 50.0m;
            RC310QCRate = 0.6667m;
            
            // T3
            T3RCATableMultiplier = 2.0m ;

            T3Contributionrate = 50.0m ;
            T3RCARefundableRate = 50.0m ;
            T3RCAAdjustmentRate = 50.0m ;
            
            // T184
            BeneficiaryPercentageConversion = 1000000.0m ;
            // T184FedTaxRate 29.0 repeats the top federal rate FederalTaxRates[3], and
            // T184ABTaxRate 10.0 repeats ABTaxRates[0].
            T184FedTaxRate = 29.0m;
            T184ABTaxRate = 10.0m;
            // T184NFProvincialRate, T184NSProvincialRate, T184NBProvincialRate,
            // T184PEProvincialRate and T184YTProvincialRate equal the matching
            // MinimumTaxCarryOverRate members (51.3, 57.5, 57.0, 57.5, 44). MinTaxRates further
            // down lists the twelve carry-over rates again, beginning with NF, NS, NB, PE and ON
            // and ending with AB 35, BC 33.7, NT and NU 45 and YT 44. Positions in that array
            // follow this order, not the Province codes.
            T184NFProvincialRate = 51.3m;
            T184NSProvincialRate = 57.5m;
            T184NBProvincialRate = 57.0m;
            T184PEProvincialRate = 57.5m;
            T184MBProvincialRate = 0.0m;
            T184SKProvincialRate = 51.72m;
            T184BCProvincialRate = 50.69m;
            T184NTProvincialRate = 48.45m;
            T184YTProvincialRate = 44.0m;
            T184NUProvincialRate = 39.66m;
            // T184ONProvincialRate 11.16 is the top ONTaxRates entry, and
            // T184ONCapitalGainsRefundRate is half of it (5.58). T184MBCapGainsRefundRate 17.4 is
            // the top MBTaxRates entry, and T184MBPortionRate is half of it (8.7).
            T184ONProvincialRate = 11.16m;
            T184ONCapitalGainsRefundRate = 5.58m;
            T184ABMultiplyrate = 100.0m;
            T184ABDividerate = 5.0m;
            T184Line21Rate = 2.0m;
            T184Line23Rate = 5.0m;
            T184FedMultipleAmount = 2.0m;
            T184FedRefundRate = 14.5m;
            T184FedMultiplyRate = 100.0m;
            T184MBCapGainsRefundRate = 17.4m;
            T184MBPortionRate = 8.7m;

            // T3 MB and SK
            T3MBCRate = 10.0m;
            T3MSKRate = 12.0m;
            T3MOnRate = 11.75m;
            
            // Schedule 4
            S4EligibleDividendMultiplyer = 1.38m;
            S4OtherDividendMultiplyer = 1.25m;
            S4DividendTaxCreditRate = 0.150198m;

            // Schedule 5
            S5ClaimRateString = "1/2";
            // S5ClaimRateString "1/2" and S5ClaimRateReal 0.5 are a display form and a numeric
            // form of the same rate. Nothing ties them together, so both must change together.
            S5ClaimRateReal = 0.5M;
            S5MaxCapitalGains = 250000.0m;
            S5MaxCapitalGainsDeduction = 375000.0m;

            // Schedule 8
            Schedule8GrossUpDividendesRate = 38.0m;

            Schedule11DividendTaxCreditRate = 0.5454m;

            // Schedule 12
            S12ForeignIncomeRate = 15.0m;
            S12NonBusinessTxRate = 66.67m;

            S1ClaimRate = 50.0m;

            // Min Tax references
            MinTaxRates = new decimal[] { 51.3m, 57.5m, 57.0m, 57.5m, 33.67m, 50.0m, 50.0m, 35.0m, 33.7m, 45.0m, 45.0m, 44.0m };

            // 1129
            TP1129TaxPayableRate2008 = 10.79m;
            TP1129TaxPayableRate2009 = 11.40m;
            TP1129TaxPayableRate2010 = 11.90m;
            TP1129HighRate = 100m;
            TP1129MidRate = 87.5m;
            TP1129LowRate = 75m;
            TP1129Rate = 50.0m;

            QCRefundableRate = 16.5m;

            // T5006
            TaxCreditRate2007 = 0.1525m;
            TaxCreditRate = 0.15m;

            // BCT1014
            BCT1014ApplicableTaxRate = 50.0m;
            
            // Attendant care
            AttendantCareFederalAmount = 10000.0m;
            // AttendantCareVanFederalAmount is half of AttendantCareFederalAmount, and
            // AttendantCareMovingFederalAmount is a fifth of it.
            AttendantCareVanFederalAmount = 5000.0m;
            AttendantCareMovingFederalAmount = 2000.0m;
            // The ON attendant-care amounts are the federal ones times 1.259: 10000 gives 12590,
            // 5000 gives 6295 and 2000 gives 2518.
            AttendantCareONAmount = 12590.0m;
            AttendantCareVanONAmount = 6295.0m;
            AttendantCareMovingONAmount = 2518.0m;

        }
        #endregion
    }
}
