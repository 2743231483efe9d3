/*
 * Fills one TaxConstantsBase-derived object with the fixed figures for the year in TaxYear, which
 * is set one above PreviousTaxYear. The constructor assigns inherited members in one pass: scalar
 * rates and amounts, DateConst values, bracket arrays, and nested table objects
 * (TProvincialAmounts, TProvincialPoliticalAmounts, TWITBAmounts, TSeniorsAmounts,
 * THealthPremiums, TTP1DConstants). Nothing is computed except the two adjusted taxable income
 * rates, which read DividendGrossUp and DividendGrossUp2, so those two lines must stay after the
 * gross-up assignments. Rates use two conventions side by side, whole percentages such as 15.0m
 * and fractions such as 0.15m, so each edit must keep the form the field already uses. Every array
 * and table object is created with new, so each instance owns its own copies.
 */
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	
	/// <summary>
	/// SerializableAttribute is not inherited, so it has to be placed on this class even if
	/// TaxConstantsBase carries it too; every object graph reachable from the assigned members must
	/// also be serializable for runtime serialization to succeed.
	/// </summary>
	[global::System.Serializable]
	internal class NextYearTaxConstants : TaxConstantsBase
	{
		/// <summary>
		/// Assignments are independent of one another except where an expression reads a member set
		/// earlier in the constructor (the adjusted taxable income rates). Several values repeat
		/// elsewhere in the constructor (for example 11038, 23820 and the shared WITB block), and
		/// each copy has to be changed separately because none is derived from another.
		/// </summary>
		public NextYearTaxConstants()
		{
			// DaysInYear is a fixed 365 rather than being derived from TaxYear, and MonthsInAYear
			// is likewise a fixed 12 further down.
			TaxYear = 2013;
			PreviousTaxYear = 2012;
			DaysInYear = 365;
			// All calendar fields take DateConst members instead of constructed DateTime values,
			// so moving to another year means choosing other DateConst members for every one of
			// these lines; none follows automatically from TaxYear.
			StartOfTaxYear = DateConst.Jan01of2013;
			StartofNextTaxYear = DateConst.Jan01of2014;
			EndOfTaxYear = DateConst.Dec31of2013;
			EndOfPreviousTaxYear = DateConst.Dec31of2012;
			EndOfNextTaxYear = DateConst.Dec31of2014;
			// The age cut-offs are each set by hand from a DateConst member rather than computed
			// from TaxYear, so each must be moved individually when the year changes.
			Age61BirthDate = DateConst.Jan01of1953;
			Age65BirthDate = DateConst.Jan01of1949;
			Age66BirthDate = DateConst.Jan01of1948;
			Age70BirthDate = DateConst.Jan01of1944;
			Age71BirthDate = DateConst.Jan01of1943;
			Age72BirthDate = DateConst.Jan01of1942;
			Age60BirthDate = DateConst.Jan01of1954;
			// Age60BirthDateDec31 receives the same DateConst member as Age60BirthDate, despite
			// its different name.
			Age60BirthDateDec31 = DateConst.Jan01of1954;
			Age18BirthDate = DateConst.Jan01of1995;
			// Age18BirthYear is an int holding the same year as the DateConst member assigned to
			// Age18BirthDate just above; the two must be changed together to stay consistent.
			Age18BirthYear = 1995;
			// Age18TP1Dependant uses the same DateConst member that DecemberFirstThisTaxYear
			// receives further down.
			Age18TP1Dependant = DateConst.Dec01of2013;
			Age18TP1DSecondHalf = DateConst.Jun01of1997;
			Age18TP1DFirstHalf = DateConst.Jul01of1996;
			Jul01ofTaxYear = DateConst.Jul01of2013;
			Jun30ofTaxYear = DateConst.Jun30of2013;
			// S8EligibilityDate receives the same DateConst member as EndOfTaxYear.
			S8EligibilityDate = DateConst.Dec31of2013;
			CTBCutoffDate = DateConst.Jun30of2014;
			EIOverpaymentExpirationDate = DateConst.Dec31of2016;
			MonthsInAYear = 12;
			DecemberFirstThisTaxYear = DateConst.Dec01of2013;
			Age19BirthDate = DateConst.Jan01of1996;
			// The four ScheduleK supplement thresholds are not in ascending order (5102, 7783,
			// 8341, 5529), so the numeric suffix is only a label, not a rank.
			TP1ScheduleKNetFederalSupplementsThreshold = 5102.0m;
			TP1ScheduleKNetFederalSupplementsThreshold2 = 7783.0m;
			TP1ScheduleKNetFederalSupplementsThreshold3 = 8341.0m;
			TP1ScheduleKNetFederalSupplementsThreshold4 = 5529.0m;
			// These premium rates are whole percentages. Each without-spouse figure is roughly
			// double its with-spouse counterpart: 2.99 against 5.92, 4.47 against 8.91, and the
			// amounts 149.50 against 296.00.
			TP1KColAPremiumRateWSpouse = 2.99m;
			TP1KColAPremiumRateWOutSpouse = 5.92m;
			TP1KColBPremiumRateWSpouse = 4.47m;
			TP1KColBPremiumRateWOutSpouse = 8.91m;
			TP1KColBPremiumAmountWSpouse = 149.50m;
			TP1KColBPremiumAmountWOutSpouse = 296.00m;
			TP1KPremiumLimit = 579.0m;
			TP1KPremiumLimit2 = 571.0m;
			TP1KIncomeThreshold = 5000.0m;
			// The Condition32 and Condition34 amounts equal the first two entries of
			// TP1IncomeThresholds. Line44OneChildAmount is their gap (23880 − 14730 = 9150), and
			// Line44MoreThanOneChildAmount adds Line42OneChildAmount to it (9150 + 3175 = 12325).
			TP1KCondition32Amount = 14730.0m;
			TP1KCondition34Amount = 23880.0m;
			TP1KLine42OneChildAmount = 3175.0m;
			TP1KLine42MoreThanOneChildAmount = 6105.0m;
			TP1KLine44OneChildAmount = 9150.0m;
			TP1KLine44MoreThanOneChildAmount = 12325.0m;
			TP1KAmount1 = 46.92m;
			TP1KAmount2 = 48.25m;
			// HSTRate and GSTRate are whole percentages. GSTRateTotal is 100 plus GSTRate (100 + 5
			// = 105), so the three must be changed together.
			HSTRate = 13.0m;
			GSTRate = 5.0m;
			GSTRateTotal = 105.0m;
			GSTEligibilityDate = DateConst.Mar31of2014;
			GSTAge19Date = DateConst.Jun30of2013;
			GSTCreditBase = 265.0m;
			GSTDependantCreditBase = 139.0m;
			GSTAdditionalCreditbaseAmount = 8608.0m;
			GSTCreditReductionBaseAmount = 34561.0m;
			// This block mixes conventions: the NewFoundLand reduction rates are whole percentages
			// (5.0, 11.66), while the SK, ON and NS reduction rates below are fractions (0.02,
			// 0.04, 0.05).
			GSTNewFoundLandBaseCredit = 40.0m;
			GSTNewFoundLandChildAmount = 60.0m;
			GSTNewFoundLandBaseAmount = 15000.0m;
			GSTNewFoundLandReductionRate = 5.0m;
			GSTNewFoundLandSeniorsReductionRate = 11.66m;
			GSTNewFoundLandSeniorsBaseAmount = 27515.0m;
			GSTNewFoundLandSeniorsBasicCredit = 946.0m;
			GSTSKCreditbase = 232.0m;
			GSTSKDependantCreditBase = 90.0m;
			GSTSKBaseAmount = 30465.0m;
			GSTSKReductionRate = 0.02m;
			// GSTONBaseAmountSingleNoKids and GSTONBaseAmount carry the same figures as
			// ONWithoutPartnerReduction (21410) and ONWithPartnerReduction (26763), set separately
			// further down.
			GSTONEligibilityDate = DateConst.Jul01of1995;
			GSTONCreditBase = 278.0m;
			GSTONDependantCreditBase = 278.0m;
			GSTONBaseAmountSingleNoKids = 21410.0m;
			GSTONBaseAmount = 26763.0m;
			GSTONReductionRate = 0.04m;
			GSTBCCreditBase = 115.5m;
			GSTBCDependantCreditBase = 34.5m;
			GSTBCBaseAmountSingleNoKids = 31711.0m;
			GSTBCBaseAmount = 36997.0m;
			GSTNSCreditbase = 255.0m;
			GSTNSDependantCreditBase = 60.0m;
			GSTNSBaseAmount = 30000.0m;
			GSTNSReductionRate = 0.05m;
			// HSTBCReductionRate is a fraction, equal in value to GSTSKReductionRate.
			HSTBCReductionRate = 0.02m;
			RRIFRate = 0.25m;
			// The first three TP1J rates are ints holding whole percentages, unlike the decimal
			// rates around them; an integer field cannot take a fractional percent.
			TP1JHomeSupportCreditRate = 3;
			TP1JHousingCreditRate = 5;
			TP1JEligibleCostofServicesRate = 31;
			// TP1JFamilyRevenueThreshold has the same value as TP1ScheduleOFamilyRevenueThreshold
			// further down; they are separate members and are not linked.
			TP1JFamilyRevenueThreshold = 54790.0m;
			TP1JApartmentBuildingMaxRent = 600.0m;
			// The combined home-support ceilings are sums of the single ones: both spouses 19500 ×
			// 2 = 39000; one non-autonomous 19500 + 25500 = 45000; both non-autonomous 25500 × 2 =
			// 51000.
			TP1JHomeSupportMaximumEligibleExpensesAutonomous = 19500.0m;
			TP1JHomeSupportMaximumEligibleExpensesNonAutonomous = 25500.0m;
			TP1JHomeSupportMaximumEligibleExpensesBothSpouses = 39000.0m;
			TP1JHomeSupportMaximumEligibleExpensesBothSpousesOneNonAutonomous = 45000.0m;
			TP1JHomeSupportMaximumEligibleExpensesBothSpousesBothNonAutonomous = 51000.0m;
			// The seniors max rates are fractions. In each table family Bracket2 is twice Bracket1
			// (1000/2000, 1428.57/2857.14, 1481.48/2962.96), while the HouseHoldTwo table adds
			// third and fourth brackets of 1500 and 2000.
			TP1JSeniorsMaxRate1 = 0.65m;
			TP1JSeniorsMaxRate2 = 0.75m;
			TP1JSeniorsTableIndividualBracket1 = 1000.0m;
			TP1JSeniorsTableIndividualBracket2 = 2000.0m;
			TP1JSeniorsTableHouseHoldOneBracket1 = 1428.57m;
			TP1JSeniorsTableHouseHoldOneMidBracketFoodAmount = 200m;
			TP1JSeniorsTableHouseHoldOneBracket2 = 2857.14m;
			TP1JSeniorsTableHouseHoldTwoBracket1 = 1428.57m;
			TP1JSeniorsTableHouseHoldTwoBracket2 = 2857.14m;
			TP1JSeniorsTableHouseHoldTwoBracket3 = 1500.0m;
			TP1JSeniorsTableHouseHoldTwoBracket4 = 2000.0m;
			TP1JSeniorsTableHouseHoldBracket1 = 1481.48m;
			TP1JSeniorsTableHouseHoldBracket2 = 2962.96m;
			// Each TSeniorsAmounts table uses the same array lengths per service (Basic 3, Laundry
			// 3, Housekeeping 3, Food 4, Nursing 3, PersonalCare 5) and starts every array with 0,
			// so an index refers to the same position across all nine tables.
			TP1JSeniorsIndividualLow = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, 150.00m, .00m },
				LaundryService = new decimal[] { .00m, 50.00m, .00m },
				Housekeeping = new decimal[] { .00m, 50.00m, .00m },
				FoodService = new decimal[] { .00m, 100.00m, 150.00m, 200.00m },
				NursingService = new decimal[] { .00m, 100.00m, .00m },
				PersonalCare = new decimal[] { .00m, 100.00m, 100.00m, .00m, .00m }
			};
			// The Mid tables hold small fractions where Low and High hold dollars. Every
			// IndividualMid entry equals the matching IndividualLow entry divided by
			// TP1JSeniorsTableIndividualBracket1: 150 / 1000 = 0.15 and 50 / 1000 = 0.05.
			TP1JSeniorsIndividualMid = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, .15m, .00m },
				LaundryService = new decimal[] { .00m, .05m, .00m },
				Housekeeping = new decimal[] { .00m, .05m, .00m },
				FoodService = new decimal[] { .00m, .10m, .15m, .20m },
				NursingService = new decimal[] { .00m, .10m, .00m },
				PersonalCare = new decimal[] { .00m, .10m, .10m, .00m, .00m }
			};
			// Most IndividualHigh entries are twice IndividualLow (150 → 300, food 100/150/200 →
			// 200/300/400). PersonalCare follows a different pattern, with 200 at indexes 1 and 4.
			TP1JSeniorsIndividualHigh = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, 300.00m, .00m },
				LaundryService = new decimal[] { .00m, 100.00m, .00m },
				Housekeeping = new decimal[] { .00m, 100.00m, .00m },
				FoodService = new decimal[] { .00m, 200.00m, 300.00m, 400.00m },
				NursingService = new decimal[] { .00m, 200.00m, .00m },
				PersonalCare = new decimal[] { .00m, 200.00m, .10m, .00m, 200.00m }
			};
			// HouseHoldOneLow repeats IndividualLow entry for entry, but it is a separate object,
			// so editing one does not change the other.
			TP1JSeniorsHouseHoldOneLow = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, 150.00m, .00m },
				LaundryService = new decimal[] { .00m, 50.00m, .00m },
				Housekeeping = new decimal[] { .00m, 50.00m, .00m },
				FoodService = new decimal[] { .00m, 100.00m, 150.00m, 200.00m },
				NursingService = new decimal[] { .00m, 100.00m, .00m },
				PersonalCare = new decimal[] { .00m, 100.00m, 100m, .00m, .00m }
			};
			// Most HouseHoldOneMid entries are the Low entry divided by
			// TP1JSeniorsTableHouseHoldOneBracket1, rounded: 150 / 1428.57 ≈ 0.105 and 100 /
			// 1428.57 ≈ 0.07.
			TP1JSeniorsHouseHoldOneMid = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, .105m, .00m },
				LaundryService = new decimal[] { .00m, .035m, .00m },
				Housekeeping = new decimal[] { .00m, .035m, .00m },
				FoodService = new decimal[] { .00m, .07m, .105m, .135m },
				NursingService = new decimal[] { .00m, .07m, .00m },
				PersonalCare = new decimal[] { .00m, .07m, .07m, .00m, .00m }
			};
			// HouseHoldOneHigh matches IndividualHigh except at PersonalCare index 2, which holds
			// 0.07 instead of 0.10.
			TP1JSeniorsHouseHoldOneHigh = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, 300.00m, .00m },
				LaundryService = new decimal[] { .00m, 100.00m, .00m },
				Housekeeping = new decimal[] { .00m, 100.00m, .00m },
				FoodService = new decimal[] { .00m, 200.00m, 300.00m, 400.00m },
				NursingService = new decimal[] { .00m, 200m, .00m },
				PersonalCare = new decimal[] { .00m, 200.00m, .07m, .00m, 200.00m }
			};
			// The two-person Low table raises Laundry to 75 and doubles the food and personal care
			// amounts of HouseHoldOneLow (food 200/300/400, personal care 200/200).
			TP1JSeniorsHouseHoldBothLow = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, 150m, .00m },
				LaundryService = new decimal[] { .00m, 75m, .00m },
				Housekeeping = new decimal[] { .00m, 50.00m, .00m },
				FoodService = new decimal[] { .00m, 200.00m, 300.00m, 400.00m },
				NursingService = new decimal[] { .00m, 100.00m, .00m },
				PersonalCare = new decimal[] { .00m, 200.00m, 200.00m, .00m, .00m }
			};
			// The BothMid food fractions are exactly double the HouseHoldOneMid ones: 0.07 → 0.14,
			// 0.105 → 0.21, 0.135 → 0.27.
			TP1JSeniorsHouseHoldBothMid = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, .105m, .00m },
				LaundryService = new decimal[] { .00m, .05m, .00m },
				Housekeeping = new decimal[] { .00m, .035m, .00m },
				FoodService = new decimal[] { .00m, .14m, .21m, .27m },
				NursingService = new decimal[] { .00m, .07m, .00m },
				PersonalCare = new decimal[] { .00m, .14m, .07m, 200.00m, .00m }
			};
			// The BothHigh food amounts double IndividualHigh food (200/300/400 → 400/600/800),
			// and PersonalCare index 1 and 4 likewise double 200 to 400.
			TP1JSeniorsHouseHoldBothHigh = new TSeniorsAmounts
			{
				BasicService = new decimal[] { .00m, 300.00m, .00m },
				LaundryService = new decimal[] { .00m, 100.00m, .00m },
				Housekeeping = new decimal[] { .00m, 100.00m, .00m },
				FoodService = new decimal[] { .00m, 400.00m, 600.00m, 800.00m },
				NursingService = new decimal[] { .00m, 200.00m, .00m },
				PersonalCare = new decimal[] { .00m, 400.00m, .07m, .14m, 400.00m }
			};
			// The threshold and rate arrays both have seven entries and line up by index. The
			// thresholds step by 12 from 0 to 72, and the rates rise monotonically from 0 to 85.
			TP1029836VehicleThreshold = new int[] { 0, 12, 24, 36, 48, 60, 72 };
			TP1029836VehicleRates = new decimal[] { .00m, 25.00m, 40.00m, 55.00m, 70.00m, 80.00m, 85.00m };
			// The three tax credit arrays have nine entries each, so they do not line up
			// index-for-index with the seven-entry threshold and rate arrays. Each starts with 0,
			// and the current-year array differs from the older ones at indexes 1–4, 7 and 8.
			TP1029836TaxCreditPre2011 = new decimal[] { .00m, 2000.00m, 2000.00m, 3000.00m, 3000.00m, 4000.00m, 8000.00m, .00m, .00m };
			TP1029836TaxCreditTY2011_A = new decimal[] { .00m, 1500.00m, 1500.00m, 3000.00m, 3000.00m, 4000.00m, 8000.00m, .00m, .00m };
			TP1029836TaxCredit = new decimal[] { .00m, 1500.00m, 1500.00m, 7769.00m, 7769.00m, 4000.00m, 8000.00m, 7769.00m, 8000.00m };
			Nov30ofCurrentTaxYear = DateConst.Nov30of2013;
			// SpousalAmountBase/Maximum and EligibleDependantBase/Maximum below are each given the
			// same 11038 literal; raising BasicPersonalAmount does not move them.
			BasicPersonalAmount = 11038.0m;
			// CECIncomeinclusionRate is a whole percentage approximating two thirds and equals
			// TP1CECRateAfterOct18of2000. It differs in the last digit from
			// SpecialForeignTaxCreditRate (66.6666), so the two are not interchangeable.
			CECIncomeinclusionRate = 66.6667m;
			DonationsLimit = 200.0m;
			FederalAdoption = 11669.0m;
			// The medical threshold and the percentage meet where 0.030 × income = 2152, that is
			// near an income of 71733.33; below that income the percentage gives the smaller
			// figure.
			MedicalExpenseThreshold = 2152.0m;
			MedicalExpensePercentageOfNetIncome = 0.030m;
			FederalInstalmentThreeshold = 3000.0m;
			QuebecInstalmentThreeshold = 1800.0m;
			// NonRefundableTaxCreditPercentage is a fraction (0.15), whereas FederalTaxRates holds
			// the same first-bracket rate as a whole percentage (15.0).
			NonRefundableTaxCreditPercentage = 0.15m;
			SpousalAmountBase = 11038.0m;
			SpousalAmountMaximum = 11038.0m;

			EligibleDependantBase = 11038.0m;
			EligibleDependantMaximum = 11038.0m;

			// With MaximumAgeAmount 6854, AgeClawbackMinimum 34562 and the fractional rate 0.15, a
			// 0.15 reduction per dollar uses up the full amount 6854 / 0.15 = 45693.33 above the
			// minimum, at an income of 80255.33.
			MaximumAgeAmount = 6854.0m;
			AgeClawbackMinimum = 34562.0m;
			AgeClawbackRate = 0.15m;
			HomeBuyersCredit = 5000.0m;
			HomeBuyersCreditSK = 10000.0m;

			// T691AMTBasicExemption has the same value as TP1MinimumTaxBasicExemption;
			// T691AllowableRate is a whole percentage.
			T691AMTBasicExemption = 40000.0m;
			T691AllowableRate = 80.0m;

			// Both dividend tax credit values are double literals (no m suffix), unlike the
			// decimal values around them, so the members must be double-typed or accept a double.
			DividendTaxCredit = 0.133333; // 2/15
			DividendTaxCredit2 = 0.150198;
    		DividendGrossUp = 1.38m;
			DividendGrossUp2 = 1.25m;
			// Must come after both gross-up assignments, since it reads them. Worked: (1.38 − 1) /
			// 1.38 ≈ 0.27536, and (1.25 − 1) / 1.25 = 0.2. Both results are exact decimal
			// division, not rounded further here.
			AdjustedTaxableIncomeRate = (DividendGrossUp - 1.0m) / DividendGrossUp;
			AdjustedTaxableIncomeRate2 = (DividendGrossUp2 - 1.0m) / DividendGrossUp2 ;
			// These minimum tax rates are whole percentages, in contrast to the fractional
			// DividendGrossUp values above.
			MinTaxRate = 30.0m;
			MinTaxAdjustedtaxableIncomeRate = 60.0m;
			MinTaxFederalRate = 15.0m;

			SpecialForeignTaxCreditRate = 66.6666m;
			// DisabilitySupplement equals CareGiverAmountMaximum (4490), and
			// DisabilitySupplementBaseAmount 2630 reappears in the NT, NU and YT provincial
			// tables.
			DisabilitySupplement = 4490.0m;
			DisabilitySupplementBaseAmount = 2630.0m;
			DisabilityAmount = 7697.0m;
			FullTimeEducationAmount = 400.0m;
			PartTimeEducationAmount = 120.0m;
			FullTimeTextBookAmount = 65.0m;
			PartTimeTextBookAmount = 20.0m;
			EducationAmountMaximumTransfer = 5000.0m;
			FederalChildAmount = 2234.00m; // FEDAGE

			Schedule7HBPLimit = 25000.0m;
			Schedule7LLPLimit = 10000.0m;

			EmployeeProfitSharingPlayRate = 20.0m;
			Schedule10MinimumIncome = 3333.00m;
			Schedule10MaximumFamilyNetIncome = 48118.00m;
			Schedule10MaximumAllowableMedicalExpenses = 1142.00m;
			Schedule10MedicalExpenseSupplementBaseAmount = 25278.00m;
			Schedule12Maximum = 0.00m;
			Schedule12BaseAmount = 0.00m;
			// The annual child care limits are forty times the weekly ones: 175 × 40 = 7000, 250 ×
			// 40 = 10000, 100 × 40 = 4000.
			ChildCareUnder7Maximum = 7000.00m;
			ChildCareOver7Maximum = 4000.00m;
			ChildCareDisabledMaximum = 10000.00m;
			ChildCareUnder7Weekly = 175.00m;
			ChildCareDisabledWeekly = 250.00m;
			ChildCareOver7Weekly = 100.00m;
			// PensionIncomeAmount 2000 is repeated in the NU and YT provincial tables; other
			// provinces use their own values.
			PensionIncomeAmount = 2000.00m;
			InfirmDependantAmountBase = 11078.00m;
			InfirmDependantAmountMaximum = 4530.00m;
			CareGiverAmountBase = 19824.00m;
			CareGiverAmountMaximum = 4490.00m;

			// CPPMaxEarningsSubjectToContribution is the max pensionable earnings less the
			// exemption (51100 − 3500 = 47600). CPPMaximum is that times the employee rate (47600
			// × 0.0495 = 2356.20), and the total rate is twice the employee rate (0.099).
			CPPBasicExemption = 3500.00m;
			CPPMaxEarningsSubjectToContribution = 47600.00m;
			CPPMaxPensionableEarnings = 51100.00m;
			CPPMaxEarnings = 51100.00m;
			CPPMaximum = 2356.20m;

			CPPEmployeeRate = 0.0495m;
			CPPTotalContributionRate = 0.099m;
			// The PPIP payable rates are percentages written as .993 and .559, so each limit is
			// max earnings times rate / 100: 67500 × 0.00993 = 670.275 → 670.28, and 67500 ×
			// 0.00559 = 377.325 → 377.33.
			PPIPMaxEarnings = 67500.00m;
			PPIPPayableOnSelfEmploymentIncomeRate = .993m;
			PPIPPayableOnSelfEmploymentIncomeLimit = 670.28m;
			// The deduction rate equals (0.993 − 0.559) / 0.993 ≈ 43.706 percent. PPIPRateFederal
			// holds that figure to three decimals, while this field rounds it to 43.71.
			PPIPDeductionForSelfEmploymentIncomeRate = 43.71m;
			PPIPPayableOnEmploymentIncomeRate = .559m;
			PPIPPayableOnEmploymentIncomeLimit = 377.33m;
			PPIPRateFederal = 43.706M;

			// At the fractional repayment rate 0.15, OASMaximum is reached 6552.84 / 0.15 =
			// 43685.60 above OASRepaymentBaseAmount, at an income of 114639.60.
			OASMaximum = 6552.84m;
			OASRepaymentBaseAmount = 70954.00m;
			OASRepaymentRate = 0.15m;
			CanadaEmploymentAmount = 1117.00m;

			// The three bracket arrays are parallel and must keep the same length. Each
			// TaxOnIncomeThreshold entry is the running tax at that threshold, built from the
			// unrounded running total and then rounded: 43561 × 15% = 6534.15 → 6534; 6534.15 +
			// 43562 × 22% = 16117.79 → 16118; 16117.79 + 47931 × 26% = 28579.85 → 28580.
			FederalTaxIncomeThreshold = new int[] { 0, 43561, 87123, 135054 };
			FederalTaxTaxOnIncomeThreshold = new int[] { 0, 6534, 16118, 28580 };
			FederalTaxRates = new decimal[] { 15.0m, 22.0m, 26.0m, 29.0m };
			// NRSurtaxRate has the same value as T2203FederalSurtaxRate further down.
			NRSurtaxRate = 48.0m;

			VolunteerFireFightersAmount = 3000.00m;
			VolunteerFireFightersMaxClaim = 1000.00m;

			// This bracket set has five bands and follows the same running-total rule as the
			// federal one: 37568 × 5.06% = 1900.94 → 1901; 1900.94 + 37570 × 7.7% = 4793.83 →
			// 4794.
			BCTaxIncomeThreshold = new int[] { 0, 37568, 75138, 86268, 104754 };
			BCTaxTaxOnIncomeThreshold = new int[] { 0, 1901, 4794, 5963, 8235 };
			BCTaxRates = new decimal[] { 5.06m, 7.7m, 10.5m, 12.29m, 14.7m };
			// The first and third entries relate to BCTaxReductionLimit: 403 / 3.2% = 12593.75,
			// and 17913 + 12593.75 = 30506.75, which rounds to 30507.
			BCTaxReduction = new decimal[] { 403.00m, 17913.00m, 3.2m };
			BCTaxReductionLimit = 30507.00m;
			BCDividendTaxCreditRate = 3.4m;
			BCDividendTaxCreditRate2 = 10.0m;
			BCHomeRenoTaxCreditRate = 10.0m;
			BCFlowThroughMiningTaxCreditRate = 20.0m;
			BCOverseasEmploymentTaxCreditRate = 36.77m;
			BCMinimumTaxCarryOverRate = 33.7m;
			BCVentureCapitalCreditLimit = 60000.00m;
			BCEmpInvCreditLimit = 2000.00m;
			// The two limits repeat Base2 and Base3 of BCPoliticalContributions (100 and 550); the
			// same pairing holds for the AB, SK, MB, ON, NB, PE, NF and YT limits and their
			// tables.
			BCPoliticalFirstLimit = 100.00m;
			BCPoliticalSecondLimit = 550.00m;
			// AgeClawbackRate inside every TProvincialAmounts block is a whole percentage (15.0),
			// unlike the federal fractional AgeClawbackRate (0.15). The enum value is cast to int
			// because the Province member is stored as an int.
			BCAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 10276.00m,
				AgeAmountMaximum = 4421.00m,
				AgeClawbackMinimum = 32911.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 9746.00m,
				SpouseAmountMaximum = 8860.00m,
				EligibleDependantBase = 9746.00m,
				EligibleDependantMaximum = 8860.00m,
				InfirmDependantAmountBase = 11186.00m,
				InfirmDependantAmountMaximum = 4314.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 18914.00m,
				CaregiverAmountMaximum = 4314.00m,
				DisabilityAmount = 7394.00m,
				DisabilitySupplement = 4315.00m,
				DisabilitySupplementBaseAmount = 2505.00m,

				EducationPartTimeRate = 60.00m,
				EducationFullTimeRate = 200.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2050.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.BC
			};
			// Credit2 and Credit3 are the running credit at Base2 and Base3: 100 × 0.75 = 75, then
			// 75 + (550 − 100) × 0.5 = 300. The same rule gives AB 150/600, SK and MB 300/475, ON
			// 279/713, and NB 150/325.
			BCPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 100.00m,
				Rate2 = 0.5m,
				Credit2 = 75.00m,
				Base3 = 550.00m,
				Rate3 = 0.3333m,
				Credit3 = 300.00m
			};
			// BCAdoption has the same value as FederalAdoption.
			BCAdoption = 11669.00m;
			BC1014Level1 = 1000.00m;
			BC1014Level2 = 1000.00m;
			BC1014Level3 = 2000.00m;
			BC1014Level4 = 2500.00m;

			BC10141Basic = 4000.00m;
			BC10141CompletionTaxRate1 = 20.00m;
			BC10141CompletionTaxRate2 = 15.00m;
			BC10141CompletionTaxRate3 = 50.00m;
			BC10141CompletionTaxRate4 = 5.50m;
			BC10141CompletionTaxCredit = 3000.00m;
			BC10142BasicTaxCreditRate = 20.00m;
			BC10142BasicTaxCreditMax = 5250.00m;
			BC10142CompletionLevel3Rate = 20.00m;
			BC10142CompletionLevel3Max = 5250.00m;
			BC10142CompletionLevel4Rate = 20.00m;
			BC10142CompletionLevel4Max = 5250.00m;
			// BC10142EnhancedTaxCreditMax is one and a half times the 5250 maxima above it (5250 ×
			// 1.5 = 7875).
			BC10142EnhancedTaxCreditMax = 7875.00m;
			BC10142EnhancedTaxCreditBasicRate = 50.00m;
			BC10142EnhancedTaxCreditCompletionRate = 50.00m;

			// In every WITB block AdjFamilyNetIncome1 and 2 equal Base3 plus Base2 divided by
			// Rate2, rounded up. Here 12059 + 1206 / 0.17 = 19153.1 → 19154, and 16254 + 1914 /
			// 0.17 = 27512.8 → 27513. Rate4SpouseDisability is half Rate4Single (17 → 8.50).
			BCWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 4750.00m,
				Base1EligibleDepOrSpouse = 4750.00m,
				Rate1Single = 21.00m,
				Rate1EligibleDepOrSpouse = 21.00m,
				Base2Single = 1206.00m,
				Base2EligibleDepOrSpouse = 1914.00m,
				Base3Single = 12059.00m,
				Base3EligibleDepOrSpouse = 16254.00m,
				Rate2Single = 17.00m,
				Rate2EligibleDepOrSpouse = 17.00m,
				Base4 = 2295.00m,
				Rate3 = 21.00m,
				WITBLimit = 540.00m,
				Base5Single = 19154.00m,
				Base5EligibleDepOrSpouse = 27511.00m,
				Rate4Single = 17.00m,
				Rate4SpouseDisability = 8.50m,
				IncomeLevelDisabilitySupp = 21423.00m,
				IncomeLevelDisabilitySpouseSupp = 29440.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32487.00m,
				AdjFamilyNetIncome1 = 19154.00m,
				AdjFamilyNetIncome2 = 27513.00m,
				AdjFamilyNetIncome3 = 22331.00m,
				AdjFamilyNetIncome4 = 30688.00m,
				AdjFamilyNetIncome5 = 33864.00m
			};

			// ABTaxRates has two entries, whole percentages like the other provincial rate arrays.
			ABTaxRates = new decimal[] { 10.0m, 21.0m };
			ABDividendTaxCreditRate = 3.5m;
			ABDividendTaxCreditRate2 = 10.00m;
			ABDonationsTaxCreditRate3 = 21.00m;
			ABOverseasEmploymentTaxCreditRate = 35.00m;
			ABMinimumTaxCarryOverRate = 35.00m;
			ABPoliticalFirstLimit = 200.00m;
			ABPoliticalSecondLimit = 1100.00m;
			ABPoliticalMaximium = 1000.00m;
			// AB uses the same 17593 figure for the basic personal, spouse and eligible dependant
			// members; each is its own literal, so all four must be changed together.
			ABAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 17593.00m,
				AgeAmountMaximum = 4903.00m,
				AgeClawbackMinimum = 36497.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 17593.00m,
				SpouseAmountMaximum = 17593.00m,
				EligibleDependantBase = 17593.00m,
				EligibleDependantMaximum = 17593.00m,
				InfirmDependantAmountBase = 16912.00m,
				InfirmDependantAmountMaximum = 10184.00m,
				PensionIncomeAmount = 1355.00m,
				CaregiverAmountBase = 26377.00m,
				CaregiverAmountMaximum = 10185.00m,
				DisabilityAmount = 13571.00m,
				DisabilitySupplement = 10184.00m,
				DisabilitySupplementBaseAmount = 2777.00m,

				EducationPartTimeRate = 205.00m,
				EducationFullTimeRate = 684.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2273.00m,
				MedicalExpenseThresholdOtherDependants = 12033.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.AB
			};

			ABPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 200.00m,
				Rate2 = 0.5m,
				Credit2 = 150.00m,
				Base3 = 1100.00m,
				Rate3 = 0.3333m,
				Credit3 = 600.00m
			};

			// ABSenatorialSelection holds the same figures as ABPoliticalContributions but is a
			// separate object, so changing one table leaves the other untouched.
			ABSenatorialSelection = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 200.00m,
				Rate2 = 0.5m,
				Credit2 = 150.00m,
				Base3 = 1100.00m,
				Rate3 = 0.3333m,
				Credit3 = 600.00m
			};

			ABAdoption = 12033.00m;
			ABRoyaltyTaxRebate = 10.00m;
			// Follows the WITB rule described for BC: 11535 + 1059 / 0.15 = 18595 gives
			// AdjFamilyNetIncome1, and 15730 + 1589 / 0.15 = 26323.3 → 26324 gives
			// AdjFamilyNetIncome2.
			ABWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 2760.00m,
				Base1EligibleDepOrSpouse = 2760.00m,
				Rate1Single = 20.00m,
				Rate1EligibleDepOrSpouse = 20.00m,
				Base2Single = 1059.00m,
				Base2EligibleDepOrSpouse = 1589.00m,
				Base3Single = 11535.00m,
				Base3EligibleDepOrSpouse = 15730.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 910.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 18596.00m,
				Base5EligibleDepOrSpouse = 26321.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 20939.00m,
				IncomeLevelDisabilitySpouseSupp = 28351.00m,
				IncomeLevelDisabilitySpouseJointSupp = 31451.00m,
				AdjFamilyNetIncome1 = 18595.00m,
				AdjFamilyNetIncome2 = 26324.00m,
				AdjFamilyNetIncome3 = 21830.00m,
				AdjFamilyNetIncome4 = 29555.00m,
				AdjFamilyNetIncome5 = 32788.00m
			};

			// Same running-total layout with three bands: 42906 × 11% = 4719.66 → 4720; 4719.66 +
			// 79683 × 13% = 15078.45 → 15079.
			SKTaxIncomeThreshold = new int[] { 0, 42906, 122589 };
			SKTaxTaxOnIncomeThreshold = new int[] { 0, 4720, 15079 };
			SKTaxRates = new decimal[] { 11.00m, 13.00m, 15.0m };
			SKDividendTaxCreditRate = 4.0m;
			SKDividendTaxCreditRate2 = 11.0m;
			SKOverseasEmploymentTaxCreditRate = 50.00m;
			SKMinimumTaxCarryOverRate = 50.00m;
			// SK is the only provincial table here that also sets DependantUnder18Amount and
			// SeniorsAmount; other blocks do not assign them.
			SKAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 15241.00m,
				AgeAmountMaximum = 4643.00m,
				AgeClawbackMinimum = 34562.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 16766.00m,
				SpouseAmountMaximum = 15241.00m,
				EligibleDependantBase = 16766.00m,
				EligibleDependantMaximum = 15241.00m,
				InfirmDependantAmountBase = 15350.00m,
				InfirmDependantAmountMaximum = 8979.00m,
				DependantUnder18Amount = 5782.00m,
				SeniorsAmount = 1226.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 24314.00m,
				CaregiverAmountMaximum = 8979.00m,
				DisabilityAmount = 8979.00m,
				DisabilitySupplement = 8979.00m,
				DisabilitySupplementBaseAmount = 2631.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2152.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.SK
			};
			SKPoliticalFirstLimit = 400.00m;
			SKPoliticalSecondLimit = 750.00m;
			SKPostSecondaryGraduateTaxCredit = 10000.00m;

			SKPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 400.00m,
				Rate2 = 0.5m,
				Credit2 = 300.00m,
				Base3 = 750.00m,
				Rate3 = 0.3333m,
				Credit3 = 475.00m
			};
			// Each credit is 11 percent of the matching allowance or amount: 1350 × 0.11 = 148.5,
			// 12500 × 0.11 = 1375, and for maintenance 300 × 0.11 = 33 and 2500 × 0.11 = 275. The
			// paired arrays must keep equal lengths.
			T1284SaskToolsG1EntryToolAllowance = new decimal[] { 1350.00m, 5000.00m, 9000.00m, 12500.00m };
			T1284SaskToolsG1EntryCredit = new decimal[] { 148.5m, 550.00m, 990.00m, 1375.00m };

			T1284SaskToolsG1MaintenanceAmount = new decimal[] { 300.00m, 1000.00m, 1500.00m, 2500.00m };
			T1284SaskToolsG1MaintenanceCredit = new decimal[] { 33.00m, 110.00m, 165.00m, 275.00m };
			// The SK block carries the figures that MB, ON, NB, NS, PE, NF, NT, YT and DR repeat
			// in their own separate objects; a change meant for one of them must be made only in
			// that block. WITB rule: 11011 + 970 / 0.15 = 17477.67 → 17478, and 15205 + 1762 /
			// 0.15 = 26951.67 → 26952.
			SKWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			// A two-entry array pairing a fraction (0.20) with an amount (1000); NB and NF use the
			// same shape with 2000 as the amount.
			SKLabourSponsoredCredit = new decimal[] { 0.20m, 1000.00m };
			SKGraduateRetentionProgramRateFirstYear = 10;

			// Running-total rule with three bands: 31000 × 10.8% = 3348, then 3348 + 36000 ×
			// 12.75% = 7938, both exact.
			MBTaxIncomeThreshold = new int[] { 0, 31000, 67000 };
			MBTaxTaxOnIncomeThreshold = new int[] { 0, 3348, 7938 };
			MBTaxRates = new decimal[] { 10.8m, 12.75m, 17.4m };
			MBDividendTaxCreditRate = 1.75m;
			MBDividendTaxCreditRate2 = 8.0m;
			MBOverseasEmploymentTaxCreditRate = 50.00m;
			MBMinimumTaxCarryOverRate = 50.00m;
			MBCommunityEmterpriseInvestmentTacCredit = 45000.00m;

			MBBookPublishingLabourCost = 65.00m;
			MBBookPublishingTaxCredit = 40.00m;
			MBBookPublishingMax = 100000.00m;
			MBBookPublishingRate2 = 15.00m;

			MBNetIncomeTaxRate = 9.00m;
			MBTRBasicCredit = 2065.00m;
			MBTRSpousalCredit = 2065.00m;
			MBTRAgeCredit = 0.0m;
			MBTRDisabilityCredit = 2752.00m;
			MBTRDisabledDependantCredit = 2752.00m;
			MBTRDependantCredit = 2752.00m;
			MBPoliticalFirstLimit = 400.00m;
			MBPoliticalSecondLimit = 750.00m;
			MBPoliticalMaximum = 650.00m;

			MBFlowThroughMiningExpendituresRate = 30.00m;

			MBPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 400.00m,
				Rate2 = 0.5m,
				Credit2 = 300.00m,
				Base3 = 750.00m,
				Rate3 = 0.3333m,
				Credit3 = 475.00m
			};

			MBAdoption = 10000.00m;

			// MBAdvanceTuitionFeeRate and MBFertilityRate are fractions, while the MBT1005 tuition
			// rates further down are whole percentages.
			MBAdvanceTuitionFeeRate = .05m;
			MBAdvanceTuitionAmount = 500.00m;

			MBFertilityRate = .4m;
			MBFertilityAmount = 8000.00m;
			MBT1CBasicCredit = 195.00m;
			MBT1CAgeCredit = 113.00m;
			MBT1CSpouseCredit = 195.00m;
			MBT1CSpousalAgeCredit = 113.00m;
			MBT1CEquivToSpouseCredit = 195.00m;
			MBT1CDisabilityCredit = 113.00m;
			MBT1CDisabledDependantCredit = 62.00m;
			MBT1CDependantChildrenCredit = 26.00m;
			MBT1CRentRate = .2m;
			MBT1CNutrientManagementRate = 10.00m;
			MBT1CPropertyTaxBaseAmount = 250.00m;
			MBT1CPropertyTaxBasicCredit = 1100m;
			MBT1CSchoolTaxBase = 160.00m;
			MBPropertyTaxCreditLimit = 700.00m;
			MBOdourControlCreditRate = 10.00m;

			MBT1005TuitionRate1 = 60.00m;
			MBT1005TuitionRate2 = 10.00m;
			MBMaxCaregiverTaxCredit = 1275.00m;
			MBAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 8884.00m,
				AgeAmountMaximum = 3728.00m,
				AgeClawbackMinimum = 27749.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 8884.00m,
				SpouseAmountMaximum = 8884.00m,
				EligibleDependantBase = 8884.00m,
				EligibleDependantMaximum = 8884.00m,
				InfirmDependantAmountBase = 8720.00m,
				InfirmDependantAmountMaximum = 3605.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 15917.00m,
				CaregiverAmountMaximum = 3605.00m,
				DisabilityAmount = 6180.00m,
				DisabilitySupplement = 3605.00m,
				DisabilitySupplementBaseAmount = 2112.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 1728.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.MB
			};
			MBWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			// Running-total rule: 39723 × 5.05% = 2006.01 → 2006; 2006.01 + 39725 × 9.15% =
			// 5640.85 → 5641; then 429552 × 11.16% is added to reach 53579.
			ONTaxIncomeThreshold = new int[] { 0, 39723, 79448, 509000 };
			ONTaxTaxOnIncomeThreshold = new int[] { 0, 2006, 5641, 53579 };
			ONTaxRates = new decimal[] { 5.05m, 9.15m, 11.16m, 13.16m };
			ONOverseasEmploymentTaxCreditRate = 38.5m;
			ONDividendTaxCreditRate = 4.50m;
			ONDividendTaxCreditRate2 = 6.4m;
			// ONMinimumTaxCarryOverRate and ONMinimumTaxRate hold the same percentage as two
			// separate members.
			ONMinimumTaxCarryOverRate = 33.67M;
			ONMinimumTaxRate = 33.670m;
			ONSurtaxAmount1 = 4289.00m;
			ONSurtaxAmount2 = 5489.00m;
			ONSurtaxRate1 = 20.00m;
			ONSurtaxRate2 = 36.00m;
			// ON sets EducationMaximumTransfer to 6620, where every other provincial table in the
			// constructor uses 5000.
			ONAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 9574.00m,
				AgeAmountMaximum = 4674.00m,
				AgeClawbackMinimum = 34798.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 8942.00m,
				SpouseAmountMaximum = 8129.00m,
				EligibleDependantBase = 8129.00m,
				EligibleDependantMaximum = 7986.00m,
				InfirmDependantAmountBase = 10927.00m,
				InfirmDependantAmountMaximum = 4513.00m,
				PensionIncomeAmount = 1324.00m,
				CaregiverAmountBase = 19951.00m,
				CaregiverAmountMaximum = 4513.00m,
				DisabilityAmount = 7735.00m,
				DisabilitySupplement = 4511.00m,
				DisabilitySupplementBaseAmount = 2642.00m,

				EducationPartTimeRate = 154.00m,
				EducationFullTimeRate = 515.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 6620.00m,
				MedicalExpenseThreshold = 2167.00m,
				MedicalExpenseThresholdOtherDependants = 11680.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.ON
			};
			ONPoliticalFirstLimit = 372.00m;
			ONPoliticalSecondLimit = 1240.00m;
			ONPoliticalMaximum = 1240.00m;

			ONHomeRenoCreditMax = 10000.00m;

			ONPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 372.00m,
				Rate2 = 0.5m,
				Credit2 = 279.00m,
				Base3 = 1240.00m,
				Rate3 = 0.3333m,
				Credit3 = 713.00m
			};
			ONAdoption = 11680.00m;
			ONFocusedFlowThroughShareRate = 0.05m;
			ONBasicReduction = 221.00m;
			ONDependantReduction = 409.00m;
			// ONOverSixtyFiveWithoutPartnerReduction repeats ONWithPartnerReduction (26763).
			// ONAdjustedFamilyIncomeRate is a fraction, while ChildrensActivityTaxRate is a whole
			// percentage.
			ONWithPartnerReduction = 26763.00m;
			ONWithoutPartnerReduction = 21410.00m;
			ONOverSixtyFiveWithPartnerReduction = 32116.00m;
			ONOverSixtyFiveWithoutPartnerReduction = 26763.00m;
			ONAdjustedFamilyIncomeRate = 0.02M;
			ONOver65WithPartnerReduction = 24750.00m;
			ONOver65WithoutPartnerReduction = 22000.00m;
			ChildrensActivityTaxRate = 10m;
			ONWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			ONNetincomeforthePropertyTaxCreditConst1 = 60000.00m;
			ONNetincomeforthePropertyTaxCreditConst2 = 50000.00m;
			ONStudentAmount = 25.00m;

			ONLongTermCareRate = 0.20m;
			ONEnergyMaxAmount = 214.00m;
			ONUnderSixtyFiveMax = 695.00m;
			ONOverSixtyFiveMax = 428.00m;
			ONUnderSixtyFiveBaseAmount = 54.00m;
			ONOverSixtyFiveBaseAmount = 455.00m;
			ONChildrenAdditionalAmountDisability = 526.00m;
			ONHomeRenoTaxCreditRate = 0.15m;

			// The premium levels are running totals over each income band: 0.06 × (25000 − 20000)
			// = 300; 300 + 0.06 × (38500 − 36000) = 450; 450 + 0.25 × (48600 − 48000) = 600; 600 +
			// 0.25 × 600 = 750; 750 + 0.25 × (200600 − 200000) = 900, which is HealthPremiumMax.
			ONHealthPremiums = new THealthPremiums()
			{
				HealthPremiumLevel1 = 0.00m,
				HealthPremiumLevel2 = 300.00m,
				HealthPremiumLevel3 = 450.00m,
				HealthPremiumLevel4 = 600.00m,
				HealthPremiumLevel5 = 750.00m,
				HealthPremiumMax = 900.00m,
				HealthPremiumLevel1Rate = 0.06m,
				HealthPremiumLevel2Rate = 0.06m,
				HealthPremiumLevel3Rate = 0.25m,
				HealthPremiumLevel4Rate = 0.25m,
				HealthPremiumLevel5Rate = 0.25m,
				HealthPremiumtaxableIncomeMinimum = 20000.00m,
				HealthPremiumtaxableIncomeMaximum = 200600.00m,
				HealthPremiumtaxableIncomeLevel1Maximum = 25000.00m,
				HealthPremiumtaxableIncomeLevel2Minimum = 36000.00m,
				HealthPremiumtaxableIncomeLevel2Maximum = 38500.00m,
				HealthPremiumtaxableIncomeLevel3Minimum = 48000.00m,
				HealthPremiumtaxableIncomeLevel3Maximum = 48600.00m,
				HealthPremiumtaxableIncomeLevel4Minimum = 72000.00m,
				HealthPremiumtaxableIncomeLevel4Maximum = 72600.00m,
				HealthPremiumtaxableIncomeLevel5Minimum = 200000.00m
			};

			ONLSIF = 0.05m;
			ONROIF = 0.05m;
			ONNorthernEnergyCreditSingle = 139.00m;
			ONNorthernEnergyCreditMarriedDep = 214.00m;
			ONNorthernEnergyDeductionSingle = 37468.00m;
			ONNorthernEnergyDeductionMarriedDep = 48174.00m;
			ONTrilliumLowThreshold = 2.00m;
			ONTrilliumMinPayment = 10.00m;

			ONTrilliumMonthlyThreshold = 360.00m;

			// Running-total rule: 38954 × 9.39% = 3657.78 → 3658; 3657.78 + 38954 × 13.46% =
			// 8900.99 → 8901; then 48754 × 14.46% is added to reach 15951.
			NBTaxIncomeThreshold = new int[] { 0, 38954, 77908, 126662 };
			NBTaxTaxOnIncomeThreshold = new int[] { 0, 3658, 8901, 15951 };
			NBTaxRates = new decimal[] { 9.39m, 13.46m, 14.46m, 16.07m };
			NBAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 9388.00m,
				AgeAmountMaximum = 4584.00m,
				AgeClawbackMinimum = 34124.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 8769.00m,
				SpouseAmountMaximum = 7971.00m,
				EligibleDependantBase = 8769.00m,
				EligibleDependantMaximum = 7971.00m,
				InfirmDependantAmountBase = 10724.00m,
				InfirmDependantAmountMaximum = 4434.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 19574.00m,
				CaregiverAmountMaximum = 4434.00m,
				DisabilityAmount = 7600.00m,
				DisabilitySupplement = 4433.00m,
				DisabilitySupplementBaseAmount = 2596.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2125.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.NB
			};
			NBPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 200.00m,
				Rate2 = 0.5m,
				Credit2 = 150.00m,
				Base3 = 550.00m,
				Rate3 = 0.3333m,
				Credit3 = 325.00m
			};

			NBDividendTaxCreditRate = 5.3m;
			NBDividendTaxCreditRate2 = 12.00m;
			NBOverseasEmploymentTaxCreditRate = 57.00m;
			NBMinimumTaxCarryOverRate = 57.00m;
			// NBReductionMaximum is twice NBReductionClaim (572 × 2 = 1144); NBLowIncomeRate is a
			// whole percentage.
			NBReductionClaim = 572.00m;
			NBReductionMaximum = 1144.00m;
			NBLowIncomeBaseAmount = 15667.00m;
			NBLowIncomeRate = 3.0m;
			NBPoliticalFirstLimit = 200.00m;
			NBPoliticalSecondLimit = 550.00m;
			NBWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};
			NBSmallBusinessInvestorTaxCredit = 75000.00m;

			NBLabourSponsoredCredit = new decimal[] { 0.20m, 2000.00m };
			NBDonationsGiftsRate = 17.95m;

			// Five bands, and the rounding only works from the unrounded running total: 2600.96 +
			// 4423.71 + 33820 × 16.67% = 12662.46 → 12662. Summing the already rounded entries
			// would give 12663 instead.
			NSTaxIncomeThreshold = new int[] { 0, 29590, 59180, 93000, 150000 };
			NSTaxTaxOnIncomeThreshold = new int[] { 0, 2601, 7025, 12662, 22637 };
			NSTaxRates = new decimal[] { 8.79m, 14.95m, 16.67m, 17.50m, 21.0m };
			NSDividendTaxCreditRate = 7.7m;
			NSDividendTaxCreditRate2 = 8.85m;
			NSOverseasEmploymentTaxCreditRate = 57.50m;
			NSMinimumTaxCarryOverRate = 57.50m;
			// AmountForYoungChildren is non-zero only in the NS, PE and NU tables.
			NSAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 8481.00m,
				AgeAmountMaximum = 4141.00m,
				AgeClawbackMinimum = 30828.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 9329.00m,
				SpouseAmountMaximum = 8481.00m,
				EligibleDependantBase = 9329.00m,
				EligibleDependantMaximum = 8481.00m,
				InfirmDependantAmountBase = 8481.00m,
				InfirmDependantAmountMaximum = 2798.00m,
				PensionIncomeAmount = 1173.00m,
				CaregiverAmountBase = 18575.00m,
				CaregiverAmountMaximum = 4898.00m,
				DisabilityAmount = 7341.00m,
				DisabilitySupplement = 3449.00m,
				DisabilitySupplementBaseAmount = 2346.00m,

				EducationPartTimeRate = 60.00m,
				EducationFullTimeRate = 200.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 1637.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 100.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.NS
			};

			NSSurtaxBase = 10000.00m;
			NSSurtaxRate = 10.00M;
			NSLowIncomeCredit = 300.00m;
			NSDependantCredit = 165.00m;
			NSEquityTaxCreditLimit = 17500.00m;
			NSFirefighterTaxCredit = 500.00m;
			NSLabourSponsoredVentureTaxCredit = 2000;
			NSGraduateRetentionUniversity = 2500;
			NSGraduateRetentionCollege = 1250;
			// The three entries are 0 followed by the NSGraduateRetentionUniversity and
			// NSGraduateRetentionCollege figures; they are literals and do not follow those
			// members if they change.
			NSPriorYearGraduateRetention = new decimal[] { 0.00m, 2500.00m, 1250.00m };
			NSWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			// Running-total rule: 31984 × 9.8% = 3134.43 → 3134; 3134.43 + 31985 × 13.8% = 7548.36
			// → 7548.
			PETaxIncomeThreshold = new int[] { 0, 31984, 63969 };
			PETaxTaxOnIncomeThreshold = new int[] { 0, 3134, 7548 };
			PETaxRates = new decimal[] { 9.8m, 13.8m, 16.7m };
			PEDividendTaxCreditRate = 1.0m;
			PEDividendTaxCreditRate2 = 10.5m;
			PEOverseasEmploymentTaxCreditRate = 57.50m;
			PEMinimumTaxCarryOverRate = 57.50m;
			PEPoliticalFirstLimit = 100.00m;
			PEPoliticalSecondLimit = 550.00m;
			PEAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 7708.00m,
				AgeAmountMaximum = 3764.00m,
				AgeClawbackMinimum = 28019.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 7201.00m,
				SpouseAmountMaximum = 6546.00m,
				EligibleDependantBase = 6923.00m,
				EligibleDependantMaximum = 6294.00m,
				InfirmDependantAmountBase = 7412.00m,
				InfirmDependantAmountMaximum = 2446.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 14399.00m,
				CaregiverAmountMaximum = 2446.00m,
				DisabilityAmount = 6890.00m,
				DisabilitySupplement = 4019.00m,
				DisabilitySupplementBaseAmount = 2354.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 1678.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 100.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.PE
			};
			PEPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 100.00m,
				Rate2 = 0.5m,
				Credit2 = 75.00m,
				Base3 = 550.00m,
				Rate3 = 0.3333m,
				Credit3 = 300.00m
			};

			PEFirefighterTaxCredit = 500.00m;
			PESurtaxBase = 12500.00m;
			PESurtaxRate = 10.00m;
			PESurtaxRedClaim = 250.00m;
			PEChildRedClaim = 200.00m;
			PELowIncomeBaseAmount = 15000.00m;
			PELowIncomeRate = 5.0m;
			PEWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			PEEquityTaxCreditMax = 7000.00m;

			// Running-total rule: 33748 × 7.7% = 2598.60 → 2599; 2598.60 + 33748 × 12.5% = 6817.10
			// → 6817.
			NFTaxIncomeThreshold = new int[] { 0, 33748, 67496 };
			NFTaxTaxOnIncomeThreshold = new int[] { 0, 2599, 6817 };
			NFTaxRates = new decimal[] { 7.7m, 12.5m, 13.3m };
			NFDividendTaxCreditRate = 5m;
			NFDividendTaxCreditRate2 = 11.0m;
			NFDividendTaxCreditRate3 = 11.00m;
			NFOverseasEmploymentTaxCreditRate = 51.30m;
			NFMinimumTaxCarryOverRate = 51.30m;
			NFAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 8451.00m,
				AgeAmountMaximum = 5395.00m,
				AgeClawbackMinimum = 29563.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 7597.00m,
				SpouseAmountMaximum = 6906.00m,
				EligibleDependantBase = 7597.00m,
				EligibleDependantMaximum = 6906.00m,
				InfirmDependantAmountBase = 8451.00m,
				InfirmDependantAmountMaximum = 2683.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 15800.00m,
				CaregiverAmountMaximum = 2684.00m,
				DisabilityAmount = 5703.00m,
				DisabilitySupplement = 2684.00m,
				DisabilitySupplementBaseAmount = 2281.00m,

				EducationPartTimeRate = 60.00m,
				EducationFullTimeRate = 200.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 1841.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.NF
			};

			NFSurtaxBase1 = 0.00m;
			NFSurtaxRate1 = 0.0m;
			NFPoliticalFirstLimit = 100.00m;
			NFPoliticalSecondLimit = 550.00m;
			NFPoliticalMaximum = 500.00m;
			NFPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 100.00m,
				Rate2 = 0.5m,
				Credit2 = 75.00m,
				Base3 = 550.00m,
				Rate3 = 0.3333m,
				Credit3 = 300.00m
			};

			NFAdoption = 11404.00m;

			NFResortCredit = 50000.00m;
			// NFReductionMaximum is the sum of the two claims (589 + 296 = 885).
			NFReductionClaim = 589.00m;
			NFReductionClaim2 = 296.00m;
			NFReductionMaximum = 885.00m;
			NFLowIncomeBaseAmount = 28195.00m;
			NFLowIncomeBaseAmount2 = 16849.00m;
			NFLowIncomeRate = 16.0m;
			NFWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			NFLabourSponsoredCredit = new decimal[] { 0.20m, 2000.00m };

			// Running-total rule: 39453 × 5.9% = 2327.73 → 2328; 2327.73 + 39455 × 8.6% = 5720.86
			// → 5721.
			NTTaxIncomeThreshold = new int[] { 0, 39453, 78908, 128286 };
			NTTaxTaxOnIncomeThreshold = new int[] { 0, 2328, 5721, 11745 };
			NTTaxRates = new decimal[] { 5.9m, 8.6m, 12.20m, 14.05m };
			NTDividendTaxCreditRate = 6.0m;
			NTDividendTaxCreditRate2 = 11.50m;
			NTOverseasEmploymentTaxCreditRate = 45.00m;
			NTMinimumTaxCarryOverRate = 45.00m;

			// Same layout as a tax bracket set: 12000 × 2.6% = 312, then 312 + 36000 × 1.25% =
			// 762, both exact.
			NTCostOfLivingIncomeThreshold = new int[] { 0, 12000, 48000 };
			NTCostOfLivingTaxOnIncomeThreshold = new int[] { 0, 312, 762 };
			NTCostOfLivingRates = new decimal[] { 2.6m, 1.25m, 1.0m };
			NTCostOfLivingMaximum = 942.00m;
			NTCostOfLivingBasicSupplement = 350.00m;
			NTPoliticalFirstLimit = 100.00m;
			NTRCITCAnnualLimit = 30000.00m;
			T1129Rate = .15M;

			NTWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			NTAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 13546.00m,
				AgeAmountMaximum = 6626.00m,
				AgeClawbackMinimum = 34562.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 13546.00m,
				SpouseAmountMaximum = 13546.00m,
				EligibleDependantBase = 13546.00m,
				EligibleDependantMaximum = 13546.00m,
				InfirmDependantAmountBase = 10861.00m,
				InfirmDependantAmountMaximum = 4490.00m,
				PensionIncomeAmount = 1000.00m,
				CaregiverAmountBase = 19824.00m,
				CaregiverAmountMaximum = 4490.00m,
				DisabilityAmount = 10985.00m,
				DisabilitySupplement = 4490.00m,
				DisabilitySupplementBaseAmount = 2630.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 0.00m,
				TextBookFullTimeRate = 0.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2152.00m,
				MedicalExpenseThresholdOtherDependants = 5000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.NT
			};

			// Unlike the three-tier tables, NT and NU fill only the first tier (Base1 100, Rate1
			// 0.5, Credit1 100) and leave tiers two and three at zero.
			NTPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 100.00m,
				Rate1 = .5m,
				Credit1 = 100.00m,
				Base2 = 0.00m,
				Rate2 = 0.00m,
				Credit2 = 0.00m,
				Base3 = 0.00m,
				Rate3 = 0.00m,
				Credit3 = 0.00m
			};

			// The top NU threshold is the same 135054 used as the top federal threshold.
			// Running-total rule: 41535 × 4% = 1661.40 → 1661; 1661.40 + 41536 × 7% = 4568.92 →
			// 4569.
			NUTaxIncomeThreshold = new int[] { 0, 41535, 83071, 135054 };
			NUTaxTaxOnIncomeThreshold = new int[] { 0, 1661, 4569, 9247 };
			NUTaxRates = new decimal[] { 4.0m, 7.0m, 9.0m, 11.5m };
			NUDividendTaxCreditRate = 4.0m;
			NUDividendTaxCreditRate2 = 5.5100m;
			NUOverseasEmploymentTaxCreditRate = 45.00m;
			NUMinimumTaxCarryOverRate = 45.00m;
			NUCostOfLivingMaximum = 1200.00m;
			NUCostOfLivingSupplementIncomeThreshold = 60000.00m;
			NUCostOfLivingSupplementRate = 2.0m;
			NUCostOfLivingSupplementMaximim = 255.12m;
			NUPoliticalFirstLimit = 100.00m;

			// NU uses its own WITB figures, and the AdjFamilyNetIncome rule holds exactly: 20973 +
			// 608 / 0.04 = 36173 and 26740 + 1216 / 0.08 = 41940.
			NUWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 6000.00m,
				Base1EligibleDepOrSpouse = 6000.00m,
				Rate1Single = 5.00m,
				Rate1EligibleDepOrSpouse = 10.00m,
				Base2Single = 608.00m,
				Base2EligibleDepOrSpouse = 1216.00m,
				Base3Single = 20973.00m,
				Base3EligibleDepOrSpouse = 26740.00m,
				Rate2Single = 4.00m,
				Rate2EligibleDepOrSpouse = 8.00m,
				Base4 = 4800.00m,
				Rate3 = 25.00m,
				WITBLimit = 304.00m,
				Base5Single = 36178.00m,
				Base5EligibleDepOrSpouse = 41946.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 36654.00m,
				IncomeLevelDisabilitySpouseSupp = 42187.00m,
				IncomeLevelDisabilitySpouseJointSupp = 44134.00m,
				AdjFamilyNetIncome1 = 36173.00m,
				AdjFamilyNetIncome2 = 41940.00m,
				AdjFamilyNetIncome3 = 38205.00m,
				AdjFamilyNetIncome4 = 43973.00m,
				AdjFamilyNetIncome5 = 46000.00m
			};

			NUBusinessTrainingBeneficiaryRate = 10.00m;
			NUBusinessTrainingNonBenFinancialAssistanceNonBenRate = 30.00m;
			NUBusinessTrainingNonBenFinancialAssistanceBenRate = 50.00m;
			NUBusinessTrainingMax = 10000.00m;
			NUBusinessTrainingMaxTotal = 20000.00m;

			// NU and YT are the only provincial tables that set non-zero textbook rates (20 and
			// 65), matching the federal textbook amounts; NU alone sets a non-zero
			// VolunteerFireFighterTaxCredit.
			NUAmounts = new TProvincialAmounts
			{
				BasicPersonalAmount = 12455.00m,
				AgeAmountMaximum = 9341.00m,
				AgeClawbackMinimum = 34562.00m,
				AgeClawbackRate = 15.0m,
				SpouseAmountBase = 12455.00m,
				SpouseAmountMaximum = 12455.00m,
				EligibleDependantBase = 12455.00m,
				EligibleDependantMaximum = 12455.00m,
				InfirmDependantAmountBase = 10861.00m,
				InfirmDependantAmountMaximum = 4490.00m,
				PensionIncomeAmount = 2000.00m,
				CaregiverAmountBase = 19824.00m,
				CaregiverAmountMaximum = 4490.00m,
				DisabilityAmount = 12455.00m,
				DisabilitySupplement = 4490.00m,
				DisabilitySupplementBaseAmount = 2630.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 20.00m,
				TextBookFullTimeRate = 65.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2152.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00M,
				AmountForYoungChildren = 1200.00m,
				VolunteerFireFighterTaxCredit = 537.00m,
				Province = (int)ProvinceType.NU
			};

			NUPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 100.00m,
				Rate1 = .5m,
				Credit1 = 100.00m,
				Base2 = 0.00m,
				Rate2 = 0.00m,
				Credit2 = 0.00m,
				Base3 = 0.00m,
				Rate3 = 0.00m,
				Credit3 = 0.00m
			};

			SK479MaximumEligibleTuitionAmount = 20000;
			// A five-entry array of rebate amounts; the last entry equals
			// SK479MaximumEligibleTuitionAmount and SK479LifeTimeLimit (20000). The two rebate
			// earned rates are fractions.
			SK479MaximumEligibleTuitionRebate = new decimal[] { 0.0M, 3000M, 6400M, 15000M, 20000.0M };
			SK479MaximumActiveFamiliesBenefitClaimAmount = 150;
			SK479LifeTimeLimit = 20000;
			SK479RebateEarnedRate1 = 0.10M;
			SK479RebateEarnedRate2 = 0.20M;

			// The YT thresholds are the federal ones. The first entry follows the running-total
			// rule (43561 × 7.04% = 3066.69 → 3067), but the second is 7284, whereas the same rule
			// gives 7283.49.
			YTTaxIncomeThreshold = new int[] { 0, 43561, 87123, 135054 };
			YTTaxTaxOnIncomeThreshold = new int[] { 0, 3067, 7284, 12767 };
			YTTaxRates = new decimal[] { 7.04m, 9.68m, 11.44m, 12.76m };
			YTDividendTaxCreditRate = 4.51m;
			YTDividendTaxCreditRate2 = 15.08m;
			YTOverseasEmploymentTaxCreditRate = 44.00m;
			YTMinimumTaxCarryOverRate = 44.00m;
			YTSurtaxBase = 6000.00m;
			YTSurtaxRate = 5.00m;
			YTPoliticalFirstLimit = 100.00m;
			YTPoliticalSecondLimit = 550.00m;
			YTPoliticalMaximium = 500.00m;
			YTPoliticalContributions = new TProvincialPoliticalAmounts
			{
				Base1 = 0.00m,
				Rate1 = 0.75m,
				Credit1 = 0.00m,
				Base2 = 100.00m,
				Rate2 = 0.5m,
				Credit2 = 75.00m,
				Base3 = 550.00m,
				Rate3 = 0.3333m,
				Credit3 = 300.00m

			};

			// The YT basic, age, spouse, dependant and disability figures repeat the federal
			// scalar values (11038, 6854, 34562, 7697), each as its own literal.
			YTAmounts = new TProvincialAmounts()
			{
				BasicPersonalAmount = 11038.00m,
				AgeAmountMaximum = 6854.00m,
				AgeClawbackMinimum = 34562.00m,
				AgeClawbackRate = 15m,
				SpouseAmountBase = 11038.00m,
				SpouseAmountMaximum = 11038.00m,
				EligibleDependantBase = 11038.00m,
				EligibleDependantMaximum = 11038.00m,
				InfirmDependantAmountBase = 13078.00m,
				InfirmDependantAmountMaximum = 6530.00m,
				PensionIncomeAmount = 2000.00m,
				CaregiverAmountBase = 19824.00m,
				CaregiverAmountMaximum = 4490.00m,
				DisabilityAmount = 7697.00m,
				DisabilitySupplement = 4490.00m,
				DisabilitySupplementBaseAmount = 2630.00m,

				EducationPartTimeRate = 120.00m,
				EducationFullTimeRate = 400.00m,
				TextBookPartTimeRate = 20.00m,
				TextBookFullTimeRate = 65.00m,
				EducationMaximumTransfer = 5000.00m,
				MedicalExpenseThreshold = 2152.00m,
				MedicalExpenseThresholdOtherDependants = 10000.00m,
				AmountForYoungChildren = 0.00m,
				VolunteerFireFighterTaxCredit = 0.00m,
				Province = (int)ProvinceType.YT
			};


			YTWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};


			// T657InclusionRate and T936CapitalGainsRate are fractions; the two T657 capital gains
			// amounts reappear in TP7267BasicReduction and TP7267CapitalGainsDeductionAmount.
			T657InclusionRate = .5M;
			T657MaximumCapitalGainsDeduction = 375000m;
			T657CapitalGainsDeductionLimit = 250000m;
			TP66NonLongHaulTripExpenseRate = 0.5m;
			TP66LongHaulTripExpenseRate = 0.8m;
			T777ApprenticeMechanicPercentOfIncomeRate = 5.0m;
			T777TradespersonToolsMaxDeduction = 500m;

			T936CapitalGainsRate = 0.5m;

			// Each premium maximum is max earnings times the fractional rate: 47400 × 0.0188 =
			// 891.12 and 47400 × 0.01520 = 720.48. QCEIMaximumEarningsRate holds the same QC rate
			// as a whole percentage (1.520).
			EIMaximumEarnings = 47400.00m;
			EIMaximumEarningsRate = 1.25m;
			EIMaximumPremiums = 891.12m;
			EIPremiumRate = 0.0188m;
			EIRepaymentRate = 0.30m;
			QCEIMaximumEarnings = 47400.00m;
			QCEIMaximumEarningsRate = 1.520m;
			QCEIMaximumPremiums = 720.48m;
			QCEIPremiumRate = 0.01520m;

			CTBBasicBenefitFirstChild = 119.42m;
			CTBThreePlusChildren = 8.34m;
			// CTBNetFamilyincomeBaseAmount equals the first federal bracket threshold (43561) and
			// the first CTBChildDisabilitySupplement entry; all three are separate literals.
			CTBNetFamilyincomeBaseAmount = 43561.0M;
			// The reduction array has three entries, parallel to the three-entry
			// CTBNationalChildBenefit. The LineB array below has four, and its last three entries
			// repeat PCTBBCFamilyBonusRate.
			CTBNationalBenefitReduction = new decimal[] { 0.00m, .020m, .040m };
			CTBNationalChildBenefit = new decimal[] { 185.08m, 163.67m, 155.75m };

			CTBNetFamilyincomeBaseAmount2 = 25356.0M;
			CTBNationalBenefitReductionLineB = new decimal[] { 0.00m, .122m, .23m, .333m };
			// Nine income figures; the second and third are slightly below the first, so the array
			// is not sorted ascending.
			CTBChildDisabilitySupplement = new decimal[] { 43561.0m, 43552.0m, 43536.0m, 49149.0m, 54761.0m, 57574.0m, 65987.0m, 71599.0m, 77212.0m };
			CDBMonthlyAmount = 218.83m;
			CTBAlbertaBBUnder7 = 104.66M;
			CTBAlbertaBB7to11 = 111.83m;
			CTBAlbertaBB12to15 = 125.08m;
			CTBAlbertaBB16to17 = 132.5m;
			PCTBAlbertaBasic = new decimal[] { 59.58m, 54.17m, 32.50m, 10.83m };
			AFETCMaximumAmount = 1885.0m;
			AFETCAlbertaIncomeBase = 2760.00m;
			AFETCIncomeThreshold = 34897.00m;
			PCTBBCBasic = 111.0m;
			PCTBBCIncomeThreshold = 20500.00m;
			PCTBBCSingleChildReductionRate = 0.09m;
			PCTBBCMultipleChildReductionRate = 0.18m;
			PCTBBCFamilyBonusBasicBenefit = new decimal[] { 1937.00m, 1711.00m, 1585.00m };
			PCTBBCFamilyBonusAjustedFamilyIncomeThreshold = 23855.00m;
			PCTBBCFamilyBonusRate = new decimal[] { .122m, .23m, .333m };
			PCTBBCAdjustedIncomeBasicBenefit = new decimal[] { 12.0m, 7.0m, 70.0m };
			PCTBBCEA = 10000.00m;
			PCTBBCEA2 = 3750.00m;
			PCTBBCEA3 = 6250.00m;
			PCTBBCAjustedFamilyIncomeEAThreshold = 21480;
			PCTBBCEarnedIncomeRate = new decimal[] { .06m, .19m, .076m };
			PCTBNBBasic = 20.83m;
			PCTBNBIncomeThreshold = 20000;
			PCTBNBWISMinimumIncome = 3750.00m;
			PCTBNBWISMaximumIncome = 20921.00m;
			PCTBNFBasic = new decimal[] { 29.58m, 31.33m, 33.66m, 36.08m };
			PCTBNLIncomeThreshold = 17397.00m;
			PCTBNWTBasic = 27.50m;
			PCTBNWTWorkersMinimumIncome = 3750.00m;
			// The NWT and NU worker arrays hold the same two values but are separate arrays.
			PCTBNWTWorkers = new decimal[] { 22.91m, 29.16m };
			PCTBNWTWorkersIncomeThreshold = 20921.00m;
			PCTBNSBasic = new decimal[] { 52.08m, 68.75m, 75.00m };
			PCTBNSIncomeThreshold = 18000.00m;
			PCTBNUBasic = 27.5m;
			PCTBNUWorkers = new decimal[] { 22.91m, 29.16m };
			PCTBNUIncomeThreshold = 20921.00m;
			PCTBONOCBBasicBenefit = 91.66m;
			PCTBONOCBIncomeThreshold = 20000.00m;
			PCTBONSingleChildReductionRate = 0.08m;
			PCTBONBasic = new decimal[] { 91.67m, 109.17m };
			PCTBYKBasic = 57.50m;
			PCTBYTIncomeThreshold = 30000;


			// RRSPDeductionLimitCurrentYear's 23820 is repeated as the RC268, RC267 and RC269
			// purchase limits further down; each is its own literal.
			RRSPDeductionLimitCurrentYear = 23820.00m;
			RRSPDeductionLimitNextYear = 24280.00m;
			RRSPSPPDeductionLimit = 2500.00m;
			T1223MonthlyAllowanceAmount = 1000.00m;
			T1232Rate1 = 15.0m;
			T1232Rate2 = 5.0m;
			T1258TaxYearMinusOneCarryBackMax = 75000.00m;
			T1258TaxYearMinusTwoCarryBackMax = 75000.00m;
			T1258TaxYearMinusThreeCarryBackMax = 24000.00m;
			T2203FederalSurtaxRate = 48.0M;
			T2203RefundableQuebecAbatementRate = 16.5M;
			T2204BasicAmount = 2000.00m;
			T2222ZoneA = 8.25m;
			T2222ZoneB = 4.125m;
			T2125MealsRate = 50.00m;
			T2125MealsRateTruckers = 80.00m;
			// An eighteen-entry array of whole percentages, several of them 100.00; positions
			// carry their meaning only by index, so entries must not be reordered or removed.
			ProvincialRate = new decimal[] { 100.00m, 49.5m, 50.00m, 45.0m, 47.0m, 55.0m, 57.0m, 49.0m, 50.5m, 49.5m, 52.0m, 61.5m, 58.0m, 100.00m, 100.00m, 100.00m, 100.00m, 58.0m };
			T1MMealsAccomadations = 17.00m;
			T1MMaximumMealsPerDay = 3.00m;
			TL2SimpleBase = 17.00m;
			TL2BatchBase = 34.00m;
			TL2MealPercent = .8m;
			TP1NonRefundableCreditRate = 20.0m;
			TP1NonRefundableCreditBasicAmount = 11195.0m;
			TP1NonRefundableCreditQPPEIRQAPFSSBasicAmount = 0.0m;
			TP1DisabilityAmount = 2545.0m;
			TP1HealthCredit = 200.0m;
			// The third and fourth thresholds are the second plus the Line42 child amounts: 23880
			// + 3175 = 27055 and 23880 + 6105 = 29985.
			TP1IncomeThresholds = new decimal[] { 14730.0m, 23880.0m, 27055.0m, 29985.0m };

			TP1ScheduleABaseAmountForLivingAloneOrWithDependants = 1310m;
			TP1ScheduleBFamilyIncomeBasicReduction = 32480.0m;
			TP1ScheduleBMedicalExpenseTaxCreditLimit = 1130.0m;
			TP1ScheduleBMedicalExpenseTaxCreditRate = 0.25m;

			TP1ScheduleBMedicalExpenseTaxCreditRate2 = 0.05m;
			TP1ScheduleBMedicalPercentageofFamilyIncome = 0.03m;
			TP1ScheduleBMedicalExpenseTaxCreditBasicAmount = 21870.0m;
			TP1ScheduleBSingleParentAmount = 1625.0m;
			// Monthly amounts here and below are the annual ones divided by twelve and rounded;
			// for example TP1ScheduleAOtherDependantsBaseAmountMonthly 250.42 × 12 ≈ 3005, and
			// TP1SMonthlyTransferContributionParental 264.16 × 12 ≈ 3170.
			TP1ScheduleBSingleParentMonthlyAmount = 132.08m;
			TP1ScheduleBLine50Rate = 2825.0m;
			TP1VolunteerCompNotIncluded = 1100m;
			TP1ScheduleOFamilyRevenueThreshold = 54790.0m;
			TP1ScheduleOPercentageOfNetFamilyIncome = 3.0m;
			TP1ScheduleOExpensesThreshold = 5200m;
			TP1ScheduleOPercentageOfExpenses = 30.0m;
			TP1AgeAmount = 2410.0m;
			TP1LimitPensionIncome = 2140.0m;
			TP1AdjustmentRate = 29.85m;
			TP1AdjustmentLimit = 9832.50m;
			TP1AdjustmentPerc = 80.0m;
			TP1ScheduleCDisabledExpenseLimit = 10000m;
			TP1ScheduleCAfter2002ExpenseLimit = 9000m;
			TP1ScheduleCAfter1992ExpenseLimit = 4000m;
			TP1DBaseFamilyIncomeJulyToDecember = 32480m;
			TP1DBasePercentReduction = 6.0m;
			TP1DBaseFamilyIncomeJanuaryToJune = 32480m;
			// The before and after TTP1DConstants objects currently hold identical values but are
			// separate instances, so either can be changed alone.
			TP1DAmountsBeforeJan01NextYear = new TTP1DConstants()
			{
				BaseIndividualSalesTaxCredit = 136m,
				BaseSpouseSalesTaxCredit = 136m,
				EligiblePersonalSalesTaxCredit = 66m,
				LivingSelfPropertyTaxCredit = 264m,
				LivingWithSpouseOrRoomatePropertyTaxCredit = 320m,
				ChildFullTime = 56m,
				ChildPartTime = 28m,
				BaseIndividualNordicVillage = 405m,
				BaseSpouseNordicVillage = 405.0m,
				ChildFullTimeNordic = 174m,
				ChildPartTimeNordic = 87m,
				PercentageAlternativeCreditScheme = 3.0m

			};
			TP1DAmountsAfterDec31CurrYear = new TTP1DConstants()
			{
				BaseIndividualSalesTaxCredit = 136m,
				BaseSpouseSalesTaxCredit = 136m,
				EligiblePersonalSalesTaxCredit = 66m,
				LivingSelfPropertyTaxCredit = 264m,
				LivingWithSpouseOrRoomatePropertyTaxCredit = 320m,
				ChildFullTime = 56m,
				ChildPartTime = 28m,
				BaseIndividualNordicVillage = 405m,
				BaseSpouseNordicVillage = 405.0m,
				ChildFullTimeNordic = 174m,
				ChildPartTimeNordic = 87m,
				PercentageAlternativeCreditScheme = 3.0m
			};

			TP1ScheduleDCIPRate = 0.3m;
			// The TP1 limits are the running tax at each threshold: 39060 × 16% = 6249.6, then
			// 6249.6 + 39060 × 20% = 14061.6.
			TP1IncometaxRateA = 16.0m;
			TP1IncometaxRateB = 20.0m;
			TP1IncometaxRateC = 24.0m;
			TP1IncomeTaxThresholdA = 0.00m;
			TP1IncomeTaxThresholdB = 39060.00m;
			TP1IncomeTaxThresholdC = 78120.00m;
			TP1IncomeTaxLimitA = 0.00m;
			TP1IncomeTaxLimitB = 6249.6m;
			TP1IncomeTaxLimitC = 14061.6m;
			// The QC rates duplicate the TP1 rates but use their own thresholds: 41095 × 16% =
			// 6575.2 → 6575, then 6575.2 + 41095 × 20% = 14794.2 → 14794.
			QCLowTaxRate = 16.0m;
			QCMidTaxRate = 20.0m;
			QCHighTaxRate = 24.0m;

			QCTaxableIncomeLowLevel = 0.0m;
			QCTaxableIncomeMidLevel = 41095.0m;
			QCTaxableIncomeHighLevel = 82190.0m;
			QCLowBaseAmount = 0.0m;
			QCMidBaseAmount = 6575.0m;
			QCHighBaseAmount = 14794;



			TP1CopyRightBasicAmount = 15000.0m;
			TP1CopyRightSecondBasicAmount = 30000.0m;
			TP1CopyRightRate = 0.50m;
			TP1ArtisticActivitieAmount = 25000.0m;

			// The donation rates mix forms: 1.25 and 1.2 are multipliers, 0.75 and 0.25 are
			// fractions, and TP1DonationsLowRateLimit is an amount, not a rate.
			TP1DonationsWorkOfArtRate = 1.25m;
			TP1DonationsLimitIncomeRate = 0.75M;
			TP1DonationsLimitPropertyGiftsRate = .25M;
			TP1DonationsCharitableDonationsRate = 1.2M;
			TP1DonationsLowRateLimit = 40.0m;
			QCLowDonationsRate = .2m;
			QCHighDonationsRate = .24m;


			TP1MinimumTaxBasicExemption = 40000.0m;
			TP1ProvincialPoliticalContributionLimit = 400.00m;
			TP1MunicipalPoliticalContributionLimit = 200.00m;
			TP1TotalPoliticalContributionLimit = 465.00m;
			TP1TaxPurchaseTowardsPurchaseOfCapitalLimit = 2500.00m;
			TP1OtherCreditsFinancialCompPercentage = 30.0m;
			TP1VolunteerFireFightersAmount = 480.00m;
			TP1MinimumVolunteerHours = 200.00m;
			TP1LabourSponsoredFundsMaxTaxCredit = 1250.00m;
			TP1LabourSponsoredFundsExcess = 5000.00m;



			TP1CreditForWorkersOver65Line6 = 5000.00m;
			TP1CreditForWorkersOver65Line7Max = 3000.00m;
			// Line8Max equals Line7Max times the multiplier: 3000 × 0.1504 = 451.20.
			TP1CreditForWorkersOver65Line8Max = 451.20m;
			TP1CreditForWorkersOver65Line8Multiplier = 0.1504m;
			TP1CreditForWorkersOver65TaxRate = 0.20m;




			Class10Point1MinimumValue = 30000.00m;
			Class10AutoRate = 30.00m;
			TP80MealsRate = 0.5m;
			TP80MealsRateTruckers = 0.80m;

			// TP1ScheduleAPostSecondaryTwoTerms is twice the single-term amount (2065 × 2 = 4130)
			// and equals TP1ScheduleAMinorDependantMax.
			TP1ScheduleAMinorDependantMax = 4130.00m;
			TP1ScheduleAOtherDependantsBaseAmount = 3005.00m;
			TP1ScheduleAOtherDependantsBaseAmountMonthly = 250.42m;
			TP1ScheduleAPostSecondarySingleTerm = 2065.00m;
			TP1ScheduleAPostSecondaryTwoTerms = 4130.00m;
			TP1ScheduleAPartARate = 0.80m;
			TP1ScheduleAPartCRate = 0.80m;

			TP1AMTRate = 16.0m;
			TP1ScheduleFAmount1 = 14000.0m;
			TP1ScheduleFAmount2 = 48669.000m;
			TP1ScheduleFAmount3 = 28660.0m;
			TP1ScheduleFMax1 = 150.00m;
			TP1ScheduleFMax2 = 850.00m;
			TP1ScheduleFMax3 = 1000.00m;
			TP1PSupplWorkpremium = 200.00m;
			TP1PWithSpouseConst1 = 15472.00m;
			TP1PWithSpouseAdapted1 = 18402.0m;
			// Some TP1P constants are int literals (3600, 1200) while their neighbours are
			// decimals; both widen implicitly to decimal.
			TP1PWithSpouseConst2 = 3600;
			TP1PWithSpouseAdapted2 = 1200;
			TP1PWithSpouseConst3 = 15472.00m;
			TP1PWithSpouseAdapted3 = 18402.0m;
			TP1PWithSpouseConst4 = 10.00m;
			TP1PWithSpouseAdapted4 = 10.00m;
			TP1PWithoutSpouseConst1 = 10014.00m;
			TP1PWithoutSpouseAdapted1 = 12676.00m;
			TP1PWithoutSpouseConst2 = 2400.00m;
			TP1PWithoutSpouseAdapted2 = 1200.00m;
			TP1PWithoutSpouseConst3 = 12676.00m;
			TP1PWithoutSpouseAdapted3 = 12588.00m;
			TP1PWithoutSpouseConst4 = 10.00m;
			TP1PWithoutSpouseAdapted4 = 10.00m;

			TP1PHasKidsRate = 25.00m;
			TP1PHasKidsRateAdapted = 20.00m;
			TP1PSingleHasKidsRate = 30.00m;
			TP1PSingleHasKidsRateAdapted = 25.00m;
			TP1PNoKidsRate = 7.00m;
			TP1PNoKidsRateAdapted = 9.00m;
			TP1PNetIncomeOfDependant = 2400.00m;
			TP1HCreditMaximum = 1131.00m;
			TP1HIncomeLimit = 22620.00m;
			TP1HPercent = 16.0m;
			TP1HCreditLimit = 509.00m;
			TP1HCreditCaringforSpouse = 775.00m;

			TP1CECRateAfterOct18of2000 = 66.6667m;
			TP1CECRateBetweenFeb27of2000AndAfterOct18of2000 = 88.8889m;
			TP1CECRateBeforeFeb27of2000 = 100.00m;
			// The monthly child assistance figures are annual amounts divided by twelve: 193.25 ×
			// 12 = 2319, 96.5833 × 12 ≈ 1159, 54.25 × 12 = 651.
			TP1ChildAssistanceMarriedBaseAmount = 46271.77m;
			TP1ChildAssistanceSingleBaseAmount = 33670.83m;
			TP1ChildAssistanceRate = .04m;
			TP1ChildAssistanceMinSingleParentMonthAmount = 27.0833m;
			TP1ChildAssistanceMaxSingleParentMonthAmount = 67.75m;
			TP1ChildAssistanceMaxBaseAmount = new decimal[] { 193.25m, 96.5833m, 144.8333m };
			TP1ChildAssistanceMinBaseAmount = new decimal[] { 54.25m, 50.0833m };
			TP1ChildAssistanceHandicappedAmount = 183.0m;
			TP1SCAdmisibleChildAmount = 7380.0m;
			// Each row is {lower bound, upper bound, rate percent}. Each row's lower bound equals
			// the previous row's upper bound, and the rate falls from 75 to 26. The final row
			// holds 0 where the other rows hold an upper bound.
			TP1CTaxCreditRateArray = new int[,]
			{
				{ 0, 32925, 75 },
				{ 32925, 34140, 74 },
				{ 34140, 35365, 73 },
				{ 35365, 36580, 72 },
				{ 36580, 37800, 71 },
				{ 37800, 39010, 70 },
				{ 39010, 40245, 69 },
				{ 40245, 41460, 68 },
				{ 41460, 42670, 67 },
				{ 42670, 43885, 66 },
				{ 43885, 45115, 65 },
				{ 45115, 46335, 64 },
				{ 46335, 47555, 63 },
				{ 47555, 48770, 62 },
				{ 48770, 49995, 61 },
				{ 49995, 90225, 60 },
				{ 90225, 129530, 57 },
				{ 129530, 130760, 54 },
				{ 130760, 131985, 52 },
				{ 131985, 133210, 50 },
				{ 133210, 134445, 48 },
				{ 134445, 135670, 46 },
				{ 135670, 136895, 44 },
				{ 136895, 138125, 42 },
				{ 138125, 139350, 40 },
				{ 139350, 140575, 38 },
				{ 140575, 141805, 36 },
				{ 141805, 143030, 34 },
				{ 143030, 144265, 32 },
				{ 144265, 145490, 30 },
				{ 145490, 146715, 28 },
				{ 146715, 0, 26 }
			};
			// The four loss rates are fractions matching the TP1 whole-percentage rates (16, 20,
			// 24) divided by 100.
			TP1LossesToApplyFirstRate = .16m;
			TP1LossesToApplySecondRate = .20m;
			TP1LossesToApplyThirdRate = .24m;
			TP1LossesToApplyCreditRate = .20m;
			TP1LossesToApplyFirstAmount = 4593.60m;
			TP1LossesToApplySecondAmount = 10337.60m;
			TP1BRefundableMedicalExpensesThreshold = 41745.0m;
			TP1BSectionEEligibleThreshold = 500.0m;
			TP1BSectionEEligiblePercentage = .20m;
			TP1STransferContributionParental = 3170.0m;
			TP1SMonthlyTransferContributionParental = 264.16m;
			TP1STransferRate = .80m;
			TP10299BasicAmount = 548.00m;
			TP1029863Rate = 50.0m;
			TP1029InfertilityCeiling = 20000.0m;
			TP10298InfertilityRate = 50.0m;
			TP10298InfertilityMaximum = 10000.0m;
			// The two lease arrays are doubles, not decimals, and are parallel with five entries
			// each; they must keep the same length.
			LeaseExpenseDailyMaximums = new double[] { 24.9259175, 20.887035, 24.692965, 26.584535, 30.66 };
			LeaseExpenseDailyMaximumBase = new double[] { 29412.0, 29412.0, 30588.0, 31765.0, 35294.0 };
			TP347SimplifiedMealsRate = 17.0m;
			// The two dividend fractions equal DividendGrossUp − 1 and DividendGrossUp2 − 1 (0.38
			// and 0.25), but are not computed from them.
			TP6719EligibleDividends = .38m;
			TP6719OrdinaryDividends = .25m;
			TP752EligibleToolLimit = 1110.0m;
			TP752EligibleToolClaimLimit = 500.0m;
			TP752EligibleToolExpenseRate = 5.0m;
			TP752EligibleToolLimitApprenticeMechanic = 1585.0m;
			TP729NetCapitalLossDeduction = 1000.0m;
			TP76MonthlyAllowanceAmount = 1000.0m;
			TP77642WC5Rate = 50.0m;
			TP7267BasicReduction = 375000.0m;
			TP7267CapitalGainsDeductionAmount = 250000.0m;
			TP1AcceleratedRefundDate = DateConst.May01of2013;
			TP1AcceleratedRefundDateSelfEmployed = DateConst.Jun15of2013;
			TP1DeductionForWorkers = 1100.0m;
			TP1DividendTaxCreditRate2 = 8.0m;
			TP1DividendTaxCreditRate3 = 11.9m;
			// QPPMaximum is the federal contributory earnings times TP1QPPRate1 (47600 × 0.051 =
			// 2427.60), and the self-employed requirement is twice that (4855.20). TP1QPPRate2
			// (10.20) is likewise twice TP1QPPRate3 (5.10).
			TP1QPPRequiredOnSelfEmployment = 4855.2m;
			TP1SeniorHomeSupportCreditMaximum = 2760.0m;
			QPPMaximum = 2427.60m;
			VD358RebateFactor = .0868m;
			// Only the QC block sets the extra members IncomeLevelDisabilitySpouseNoDep through
			// Base5EligibleDependantAndEligibleSpouse and AdjFamilyNetIncome6–10; the other WITB
			// blocks leave them unassigned.
			QCWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 2400.0m,
				Base1EligibleDepOrSpouse = 3600.0m,
				Rate1Single = 20.5m,
				Rate1EligibleDepOrSpouse = 8.0m,
				Base2Single = 1560.87m,
				Base2EligibleDepOrSpouse = 949.76m,
				Base3Single = 10653.19m,
				Base3EligibleDepOrSpouse = 16459.57m,
				Rate2Single = 20.0m,
				Rate2EligibleDepOrSpouse = 20.0m,
				Base4 = 1200.0m,
				Rate3 = 20.0m,
				WITBLimit = 501.42m,
				Base5Single = 18457.54m,
				Base5EligibleDepOrSpouse = 28628.37m,
				Rate4Single = 20.0m,
				Rate4SpouseDisability = 10.0m,
				IncomeLevelDisabilitySupp = 20869.04m,
				IncomeLevelDisabilitySpouseSupp = 30822.64m,
				IncomeLevelDisabilitySpouseJointSupp = 33234.14m,
				IncomeLevelDisabilitySpouseNoDep = 17633.09m,
				IncomeLevelDisabilityBoth = 23467.64m,
				IncomeLevelDisabilitySpouseBothII = 25879.14m,
				Rate1EligibleDepNoEligibleSpouse = 12.0m,
				Base2EligibleSpouseNoEligibleDependant = 2433.76m,
				Base2EligibleDepNoEligibleSpouse = 913.68m,
				Rate3SpouseOrDep = 40.0m,
				Base5EligibleDependantNoEligibleSpouse = 15221.59m,
				Base5EligibleDependantAndEligibleSpouse = 21208.37m,
				AdjFamilyNetIncome1 = 18457.54m,
				AdjFamilyNetIncome2 = 28628.37m,
				AdjFamilyNetIncome3 = 15221.59m,
				AdjFamilyNetIncome4 = 21208.37m,
				AdjFamilyNetIncome5 = 20964.64m,
				AdjFamilyNetIncome6 = 31135.47m,
				AdjFamilyNetIncome7 = 17728.69m,
				AdjFamilyNetIncome8 = 23715.47m,
				AdjFamilyNetIncome9 = 33642.57m,
				AdjFamilyNetIncome10 = 26222.57m
			};
			TP1QPPExemption = 19.9005m;
			TP1QPPRate1 = .051m;
			TP1QPPRate2 = 10.20m;
			TP1QPPRate3 = 5.10m;
			TP1QPPExemptionbaseAmount = 3500.0m;
			TP1QPPExemptionLimit = 51100.0m;
			TP1QPPContributionsRate = 50.0m;
			TP1CapitalGainsRate = 0.5m;
			// Every NR figure is zero except the two Rate2 entries (15.0).
			NRWITBAmounts = new TWITBAmounts()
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
			// DR repeats the SK WITB figures in its own object.
			DRWITBAmounts = new TWITBAmounts()
			{
				Base1Single = 3000.00m,
				Base1EligibleDepOrSpouse = 3000.00m,
				Rate1Single = 25.00m,
				Rate1EligibleDepOrSpouse = 25.00m,
				Base2Single = 970.00m,
				Base2EligibleDepOrSpouse = 1762.00m,
				Base3Single = 11011.00m,
				Base3EligibleDepOrSpouse = 15205.00m,
				Rate2Single = 15.00m,
				Rate2EligibleDepOrSpouse = 15.00m,
				Base4 = 1150.00m,
				Rate3 = 25.00m,
				WITBLimit = 485.00m,
				Base5Single = 17478.00m,
				Base5EligibleDepOrSpouse = 26950.00m,
				Rate4Single = 15.00m,
				Rate4SpouseDisability = 7.50m,
				IncomeLevelDisabilitySupp = 19867.00m,
				IncomeLevelDisabilitySpouseSupp = 28954.00m,
				IncomeLevelDisabilitySpouseJointSupp = 32054.00m,
				AdjFamilyNetIncome1 = 17478.00m,
				AdjFamilyNetIncome2 = 26952.00m,
				AdjFamilyNetIncome3 = 20712.00m,
				AdjFamilyNetIncome4 = 30184.00m,
				AdjFamilyNetIncome5 = 33417.00m
			};

			TP1SchedulePMonthLimit = 12;
			RC268AmountPercentage = 10;
			RC268PurchaseLimit = 23820.00m;
			RC267PensionPercentage = 18;
			RC267PurchaseLimit = 23820.00m;
			RC269TaxRefundPercentage = 15;
			RC269DeductionPercentage = 9;
			RC269PensionPercentage = 18;
			RC269ForeignPurchaseLimitPercentage = 50;
			RC269ContributionRatePercentage = 4.95M;
			RC269MaxEarnings = 48300.00m;
			RC269PurchaseLimit = 23820m;
			RC310AdditionalSecurityRate = 50;
			// RC310QCRate is a fraction, while RC310AdditionalSecurityRate and the RC269
			// percentages are whole numbers.
			RC310QCRate = 0.6667M;
			S5CaregiverAmount = 2000m;

			TP1129SecurityOptionRate = 75m;
			TP1129SpecialTaxPayableRate = 50m;
			// TaxCreditRate2007 and TaxCreditRate are fractions; TaxCreditRate equals
			// NonRefundableTaxCreditPercentage.
			TaxCreditRate2007 = 0.1525m;
			TaxCreditRate = 0.15M;
			  BCT1014ApplicableTaxRate= 50m;




			// Each ON attendant care figure is the federal one times 1.3005, rounded: 10000 →
			// 13005, 5000 → 6502.5 → 6503, 2000 → 2601.
			AttendantCareFederalAmount = 10000.0m;
			AttendantCareVanFederalAmount = 5000.0m;
			AttendantCareMovingFederalAmount = 2000.0m;
			AttendantCareONAmount = 13005.0m;
			AttendantCareVanONAmount = 6503.0m;
			AttendantCareMovingONAmount = 2601.0m;
			GISSingleIncomeLevel = 16512.0m;
			GISCoupleBoth65 = 39600.0m;
			GISCoupleOne65 = 21840.0m;
		}
	}
}
