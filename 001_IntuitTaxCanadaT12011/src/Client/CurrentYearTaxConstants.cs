/*
 * Fills one tax-year constants object by running a single parameterless internal constructor that
 * assigns fixed values to members inherited from TaxConstantsBase, starting with TaxYear 2011.
 * Nothing branches: the constructor runs top to bottom, and every value comes from literals,
 * DateConst members or arithmetic on them. The only member read back is DividendGrossUp2, which
 * AdjustedTaxableIncomeRate2 needs. Grouped values are built in local table objects (provincial
 * amounts, political-contribution tiers, WITB amounts, seniors tables, health premiums) and then
 * stored in the matching member. Rates do not share one scale: some are percentages such as 15.0,
 * others fractions such as 0.15.
 */
using System;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client
{
	/// <summary>
	/// This is a class, CurrentYearTaxConstants , that defines the Taxconstants for the current processing year.
	/// </summary>
	[Serializable]
	public class CurrentYearTaxConstants : TaxConstantsBase
	{
		/// <summary>
		/// Only code in this assembly, or a friend assembly, can create this object. The
		/// [Serializable] attribute above marks it for runtime serialization, which also needs the
		/// base class and the stored table types to be serializable. base() runs the
		/// TaxConstantsBase parameterless constructor first, so any value it sets for a member
		/// assigned below is overwritten here.
		/// </summary>
		internal CurrentYearTaxConstants()
            : base()
		{
			// TaxYear and PreviousTaxYear are plain integers. None of the dates below are computed
			// from them, so changing TaxYear alone leaves every date and amount in this
			// constructor as it is.
			TaxYear = 2011;
			PreviousTaxYear=2010;
            // DaysInYear is a fixed 365 and is not derived from StartOfTaxYear and EndOfTaxYear,
            // so a year of a different length needs this value changed by hand.
            DaysInYear = 365;
			// The boundary dates cover three consecutive years: the end of the previous year, the
			// start and end of this year, and the start and end of the next year. Each is a
			// separate DateConst member, not arithmetic on TaxYear.
			StartOfTaxYear = DateConst.Jan01of2011;
			StartofNextTaxYear = DateConst.Jan01of2012;
			EndOfTaxYear = DateConst.Dec31of2011;
			EndOfPreviousTaxYear=DateConst.Dec31of2010;
			EndOfNextTaxYear = DateConst.Dec31of2012;
			// The age cut-off birth dates are fixed DateConst members and are not computed from
			// TaxYear. Their offsets from TaxYear differ: Age65BirthDate uses the 1947 member,
			// TaxYear minus 64, while Age18BirthDate uses 1993, TaxYear minus 18. Each date
			// therefore has to be checked on its own.
			Age65BirthDate = DateConst.Jan01of1947;
			Age66BirthDate=DateConst.Jan01of1946;
			Age70BirthDate = DateConst.Jan01of1942;
			Age71BirthDate=DateConst.Jan01of1941;
			// Age60BirthDate and Age60BirthDateDec31 are given the same DateConst member here,
			// despite their different names.
			Age60BirthDate = DateConst.Jan01of1952;
			Age60BirthDateDec31=DateConst.Jan01of1952;
			Age18BirthDate = DateConst.Jan01of1993;
			// Age18BirthYear is an integer that matches the year of Age18BirthDate. The two are
			// independent literals, so nothing keeps them in step if only one is edited.
			Age18BirthYear=1993;
			// Age18TP1Dependant is a date inside the tax year itself, unlike the birth dates
			// above. The two half-year dates that follow are earlier birth dates.
			Age18TP1Dependant = DateConst.Dec01of2011;
			Age18TP1DSecondHalf=DateConst.Jun01of1995;
			Age18TP1DFirstHalf=DateConst.Jul01of1994;
			// Jul01ofTaxYear and Jun30ofTaxYear divide the tax year into two halves at the end of
			// June.
			Jul01ofTaxYear = DateConst.Jul01of2011;
			Jun30ofTaxYear = DateConst.Jun30of2011;
			// The (decimal) cast shows that S8EligibilityDate holds its date as a decimal
			// converted from the DateConst value, while the date members above take DateConst
			// values directly. GSTEligibilityDate, GSTAge19Date, GSTONEligibilityDate and the two
			// TP1AcceleratedRefundDate members follow the same decimal pattern.
			S8EligibilityDate=(decimal)DateConst.Dec31of2011;
			// CTBCutoffDate and EIOverpaymentExpirationDate take DateConst members that fall after
			// EndOfTaxYear, so they are not limited to the tax year.
			CTBCutoffDate = DateConst.Jun30of2012;
			EIOverpaymentExpirationDate = DateConst.Dec31of2014;
			// MonthsInAYear is 12. TP1SchedulePMonthLimit near the end is another, independent 12.
			MonthsInAYear = 12;
			DecemberFirstThisTaxYear = DateConst.Dec01of2011;
			// DecemberFirst18YearsAgo is DecemberFirstThisTaxYear moved back 18 years, but both
			// are fixed members, so moving one does not move the other. Age19BirthDate is a
			// separate literal.
			DecemberFirst18YearsAgo=DateConst.Dec01of1993;
			Age19BirthDate=DateConst.Jan01of1994;
			// Literals written with an exponent, such as 4989.0E+000, are double literals that the
			// cast converts to decimal. The exponent only moves the decimal point, so 0.152E+003
			// is 152 and 0.6E+003 is 600.
			TP1ScheduleKNetFederalSupplementsThreshold = (decimal)4989.0E+000;
			TP1ScheduleKNetFederalSupplementsThreshold2=(decimal)7586.0E+000;
			TP1ScheduleKNetFederalSupplementsThreshold3=(decimal)7856.0E+000;
			TP1ScheduleKNetFederalSupplementsThreshold4 = (decimal)5.2E+003;
			// The TP1K premium values come in with-spouse and without-spouse pairs, and each
			// without-spouse value is about double its partner: 3.04 and 6.02, 4.55 and 9.07, and
			// the column B flat amounts 152 and 301.
			TP1KColAPremiumRateWSpouse=(decimal)3.04E+000;
			TP1KColAPremiumRateWOutSpouse=(decimal)6.02E+000;
			TP1KColBPremiumRateWSpouse=(decimal)4.55E+000;
			TP1KColBPremiumRateWOutSpouse=(decimal)9.07E+000;
			TP1KColBPremiumAmountWSpouse=(decimal)0.152E+003;
			TP1KColBPremiumAmountWOutSpouse=(decimal)0.301E+003;
			TP1KPremiumLimit=(decimal)0.6E+003;
			TP1KPremiumLimit2=(decimal)0.5815E+003;
			// TP1KCondition32Amount (14410) and TP1KCondition34Amount (23360) repeat the first two
			// entries of TP1IncomeThresholds, set much later. They are separate literals, so
			// editing one set does not update the other.
			TP1KIncomeThreshold = (decimal)0.5E+004;
			TP1KCondition32Amount=(decimal)1.441E+004;
			TP1KCondition34Amount=(decimal)2.336E+004;
			TP1KLine42OneChildAmount=(decimal)0.3095E+004;
			TP1KLine42MoreThanOneChildAmount=(decimal)5.95E+003;
			TP1KLine44OneChildAmount=(decimal)8.95E+003;
			TP1KLine44MoreThanOneChildAmount=(decimal)1.2045E+004;
			TP1KAmount1=(decimal)5E+001;
			TP1KAmount2=(decimal)4.692E+001;
			// HSTRateTotal is 100 plus HSTRate (113 = 100 + 13), and GSTRateTotal is 100 plus
			// GSTRate (105 = 100 + 5). These sums are literals, so a rate change needs its total
			// changed to match.
			HSTRate=(decimal)13.0E+000;
			HSTRateTotal=(decimal)113.0E+000;
			GSTRate=(decimal)5.0E+000;
			GSTRateTotal = (decimal)105.0E+000;
			GSTEligibilityDate = (decimal)DateConst.Mar31of2013;
			GSTAge19Date = (decimal)DateConst.Jun30of2012;
			GSTCreditBase=(decimal)2.6E+002;
			GSTDependantCreditBase = (decimal)1.37E+002;
			// A negative exponent shifts the point left. GSTAdditionalCreditbaseAmount
			// 84390.0E-001 is 8439.0 and GSTCreditReductionBaseAmount 338840.0E-001 is 33884.0,
			// not 84390 and 338840.
			GSTAdditionalCreditbaseAmount = (decimal)84390.0E-001;
			GSTCreditReductionBaseAmount=(decimal)338840.0E-001;
			// The Newfoundland-named GST values mix scales. GSTNewFoundLandReductionRate (5.0) and
			// GSTNewFoundLandSeniorsReductionRate (11.66) are percentages. 266880.0E-001 is 26688
			// and 9180.0E-001 is 918.
			GSTNewFoundLandBaseCredit = (decimal)4.0E+001;
			GSTNewFoundLandChildAmount = (decimal)6.0E+001;
			GSTNewFoundLandBaseAmount = (decimal)15000;
			GSTNewFoundLandReductionRate=(decimal)5.0E+000;
			GSTNewFoundLandSeniorsReductionRate=(decimal)11.66E+000;
			GSTNewFoundLandSeniorsBaseAmount=(decimal)266880.0E-001;
			GSTNewFoundLandSeniorsBasicCredit=(decimal)9180.0E-001;
			// GSTSKReductionRate 2.0E-002 is the fraction 0.02, whereas the Newfoundland reduction
			// rates above are percentages. The ON, BC, NS and HSTBC reduction rates below are also
			// fractions (0.04, 0.04, 0.05, 0.02).
			GSTSKCreditbase = (decimal)226E+000;
			GSTSKDependantCreditBase = (decimal)88E+000;
			GSTSKBaseAmount=(decimal)29619;
			GSTSKReductionRate=(decimal)2.0E-002;
			// GSTONEligibilityDate is cast to decimal like the other GST dates. GSTONCreditBase
			// and GSTONDependantCreditBase are both 273.
			GSTONEligibilityDate = (decimal)DateConst.Jul01of1993;
			GSTONCreditBase=(decimal)2.73E+002;
			GSTONDependantCreditBase=(decimal)273.0E+000;
			// GSTONBaseAmountSingleNoKids (21032) and GSTONBaseAmount (26290) hold the same values
			// as ONWithoutPartnerReduction and ONWithPartnerReduction, which are set later through
			// x2 and x1. The literals are independent of each other.
			GSTONBaseAmountSingleNoKids=(decimal)210320.0E-001;
			GSTONBaseAmount=(decimal)262900.0E-001;
			GSTONReductionRate=(decimal)4.0E-002;
			// GSTBCCreditBase 1155.0E-001 is 115.5 and GSTBCDependantCreditBase 345.0E-001 is
			// 34.5. 309680.0E-001 is 30968 and 361300.0E-001 is 36130.
			GSTBCCreditBase=(decimal)1155.0E-001;
			GSTBCDependantCreditBase=(decimal)345.0E-001;
			GSTBCBaseAmountSingleNoKids=(decimal)309680.0E-001;
			GSTBCBaseAmount=(decimal)361300.0E-001;
			GSTBCReductionRate=(decimal)4.0E-002;
			// GSTNSCreditbase 24528.0E-002 is 245.28 and GSTNSDependantCreditBase is 58.25.
			// GSTNSBaseAmount 3000E+001 is 30000.
			GSTNSCreditbase = (decimal)24528.0E-002;
			GSTNSDependantCreditBase=(decimal)5825.0E-002;
			GSTNSBaseAmount=(decimal)3000E+001;
			GSTNSReductionRate=(decimal)5.0E-002;
			// The HSTBC base amounts are plain integer literals converted to decimal, with no
			// exponent. HSTCBCBasicCredit is 230.
			HSTCBCBasicCredit=(decimal)230.0E+000;
			HSTBCBaseAmountSingleNoKids=(decimal)20000;
			HSTBCBaseAmount=(decimal)25000;
			HSTBCReductionRate=(decimal)2.0E-002;
			// RRIFRate is the fraction 0.25.
			RRIFRate = (decimal)0.25E+000;
			// The TP1J rates here are integers (3, 5, 30) and so read as percentages, unlike
			// TP1JSeniorsMaxRate1 and TP1JSeniorsMaxRate2 below, which are fractions (0.65, 0.75).
			TP1JHomeSupportCreditRate = 3;
			TP1JHousingCreditRate = 5;
			TP1JEligibleCostofServicesRate = 30;
			// TP1JFamilyRevenueThreshold (52080) holds the same value as
			// TP1ScheduleOFamilyRevenueThreshold, which is set later as a separate literal.
			TP1JFamilyRevenueThreshold = (decimal)52080.0E+000;
			TP1JApartmentBuildingMaxRent=(decimal)600;
			// The three combined home-support caps are sums of the two single caps: 31200 = 2 ×
			// 15600, 37200 = 15600 + 21600, and 43200 = 2 × 21600. They are literals, so changing
			// a single cap does not move the combined ones.
			TP1JHomeSupportMaximumEligibleExpensesAutonomous = (decimal)15600.0E+000;
			TP1JHomeSupportMaximumEligibleExpensesNonAutonomous=(decimal)21600.0E+000;
			TP1JHomeSupportMaximumEligibleExpensesBothSpouses=(decimal)3.12E+004;
			TP1JHomeSupportMaximumEligibleExpensesBothSpousesOneNonAutonomous = (decimal)37200.0E+000;
			TP1JHomeSupportMaximumEligibleExpensesBothSpousesBothNonAutonomous = (decimal)43200.0E+000;
			TP1JSeniorsMaxRate1=(decimal).65E+000;
			TP1JSeniorsMaxRate2=(decimal).75E+000;
			// TP1JSeniorsTableIndividualBracket1 100.0E+001 is 1000 and Bracket2 20.0E+002 is
			// 2000. The household brackets equal these divided by a factor, to two decimals:
			// 1428.57 and 2857.14 are 1000 / 0.7 and 2000 / 0.7, and 1481.48 and 2962.96 are 1000
			// / 0.675 and 2000 / 0.675.
			TP1JSeniorsTableIndividualBracket1=(decimal)100.0E+001;
			TP1JSeniorsTableIndividualBracket2=(decimal)20.0E+002;
			TP1JSeniorsTableHouseHoldOneBracket1=(decimal)1.42857E+003;
			TP1JSeniorsTableHouseHoldOneMidBracketFoodAmount=(decimal)2E+002;
			TP1JSeniorsTableHouseHoldOneBracket2=(decimal)2.85714E+003;
			TP1JSeniorsTableHouseHoldTwoBracket1=(decimal)142857.0E-002;
			TP1JSeniorsTableHouseHoldTwoBracket2=(decimal)285714.0E-002;
			TP1JSeniorsTableHouseHoldTwoBracket3 = (decimal)1.5E+003;
			TP1JSeniorsTableHouseHoldTwoBracket4 = (decimal)2E+003;
			TP1JSeniorsTableHouseHoldBracket1 = (decimal)148148.0E-002;
			TP1JSeniorsTableHouseHoldBracket2 = (decimal)296296.0E-002;
			// TP1JSeniorsTable is one local reused for all nine tables. Each block starts with a
			// new TSeniorsAmounts, so every stored member gets its own instance, and later writes
			// through the local cannot reach a table already assigned. In every table,
			// BasicService, LaundryService, Housekeeping and NursingService have three entries,
			// FoodService has four and PersonalCare has five, and each array starts with 0.
			TSeniorsAmounts TP1JSeniorsTable = new TSeniorsAmounts();
			// In the individual-low table, (decimal)15.0E+001 is 150 and 5.0E+001 is 50. The
			// .0E-001 entries are zero.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)15.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)5.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)5.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal)1.0E+002, (decimal)1.5E+002, (decimal)2.0E+002 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)1.0E+002, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)1.0E+002, (decimal)1.0E+002, (decimal).0E-001, (decimal).0E-001 };
			TP1JSeniorsIndividualLow=TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// The mid tables hold fractions instead of amounts. Numerically, 0.15 ×
			// TP1JSeniorsTableIndividualBracket1 (1000) gives the 150 in the low table, and 0.15 ×
			// Bracket2 (2000) gives the 300 in the high table. Laundry's 0.05 gives 50 and 100 in
			// the same way.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal).15E+000, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal).05E+000, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal).05E+000, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal).1E+000, (decimal).15E+000, (decimal).2E+000 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal).1E+000, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal).1E+000, (decimal).1E+000, (decimal).0E-001, (decimal).0E-001 };
			TP1JSeniorsIndividualMid = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// In the individual-high table, BasicService through NursingService hold exactly
			// double the individual-low values: 300 against 150, 100 against 50, and food
			// 200/300/400 against 100/150/200.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)30.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal)30.0E+001, (decimal)40.0E+001 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)2.0E+002, (decimal)10.0E-002, (decimal).0E-001, (decimal)20.0E+001 };
			TP1JSeniorsIndividualHigh = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// Household-one-low repeats the individual-low amounts entry for entry. Here 15.0E+001
			// is 150 and 10.0E+001 is 100.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)15.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)5.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)5.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal)1.0E+002, (decimal)15.0E+001, (decimal)2.0E+002 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)1.0E+002, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal)100.0E+000, (decimal).0E-001, (decimal).0E-001 };
			TP1JSeniorsHouseHoldOneLow = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// The household-one-mid fractions are smaller: 105.0E-003 is 0.105 and 35.0E-003 is
			// 0.035. Multiplied by TP1JSeniorsTableHouseHoldOneBracket1 (1428.57), 0.105 gives
			// about 150 and 0.035 about 50, the household-one-low amounts.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)105.0E-003, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)35.0E-003, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)35.0E-003, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal).07E+000, (decimal)105.0E-003, (decimal)135.0E-003 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)7.0E-002, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)7.0E-002, (decimal)70.0E-003, (decimal).0E-001, (decimal).0E-001 };
			TP1JSeniorsHouseHoldOneMid = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// Household-one-high matches individual-high from BasicService through NursingService,
			// where (decimal)2E+002 is 200.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)30.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal)30.0E+001, (decimal)40.0E+001 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)2E+002, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal).07E+000, (decimal).0E-001, (decimal)20.0E+001 };
			TP1JSeniorsHouseHoldOneHigh = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// In household-both-low, 150.0E+000 is 150, 75.0E+000 is 75 and 50.0E+000 is 50.
			// Compared with household-one-low, laundry rises to 75, and FoodService (200/300/400)
			// and the PersonalCare amounts (200) are doubled.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)150.0E+000, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)75.0E+000, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)50.0E+000, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal)30.0E+001, (decimal)40.0E+001 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal)20.0E+001, (decimal).0E-001, (decimal).0E-001 };
			TP1JSeniorsHouseHoldBothLow = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// Household-both-mid keeps 0.105 and 0.035 for basic service and housekeeping, and
			// uses 0.05 for laundry. Its FoodService fractions are .14E+000, .21E+000 and
			// .27E+000, that is 0.14, 0.21 and 0.27.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)105.0E-003, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal).05E+000, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)35.0E-003, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal).14E+000, (decimal).21E+000, (decimal).27E+000 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)7.0E-002, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal).14E+000, (decimal).07E+000, (decimal)20.0E+001, (decimal).0E-001 };
			TP1JSeniorsHouseHoldBothMid = TP1JSeniorsTable;

			TP1JSeniorsTable = new TSeniorsAmounts();
			// Household-both-high keeps 300/100/100/200 for basic service, laundry, housekeeping
			// and nursing. It doubles food (400/600/800) and the PersonalCare amounts (400)
			// compared with the household-one-high table.
			TP1JSeniorsTable.BasicService = new decimal[] { (decimal).0E-001, (decimal)30.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.LaundryService = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.Housekeeping = new decimal[] { (decimal).0E-001, (decimal)10.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.FoodService = new decimal[] { (decimal).0E-001, (decimal)40.0E+001, (decimal)60.0E+001, (decimal)80.0E+001 };
			TP1JSeniorsTable.NursingService = new decimal[] { (decimal).0E-001, (decimal)20.0E+001, (decimal).0E-001 };
			TP1JSeniorsTable.PersonalCare = new decimal[] { (decimal).0E-001, (decimal)40.0E+001, (decimal).07E+000, (decimal)14.0E-002, (decimal)40.0E+001 };
			TP1JSeniorsHouseHoldBothHigh = TP1JSeniorsTable;

			// (decimal)25E+002 is 2500. TP1HomeRenoRate is 20, a percentage-scale value rather
			// than 0.2.
			TP1HomeRenoMax1 = (decimal)7500.0E+000;
			TP1HomeRenoMax2 = (decimal)25E+002;
			TP1HomeRenoRate=(decimal)20E+000;
			// TP1029836VehicleThreshold and TP1029836VehicleRates are parallel seven-entry arrays.
			// Index i pairs a threshold from 0 to 72, in steps of 12, with a rate; for example 36
			// pairs with 5500.0E-002, that is 55. The thresholds are int, the rates decimal.
			TP1029836VehicleThreshold = new int[] { 0, 12, 24, 36, 48, 60, 72 };
			TP1029836VehicleRates = new decimal[] { (decimal)0E-002,(decimal)2500.0E-002, (decimal)4000.0E-002, (decimal)5500.0E-002, (decimal)7000.0E-002,(decimal)8000.0E-002,(decimal)8500.0E-002 };
			// The three TP1029836TaxCredit arrays have nine entries each, so indexes 7 and 8 exist
			// here but not in the vehicle arrays. 200000.0E-002 is 2000 and 776900.0E-002 is 7769.
			// The Pre2011 and TY2011_A rows differ only at indexes 1 and 2 (2000 against 1500),
			// and TP1029836TaxCredit changes TY2011_A at indexes 3, 4, 7 and 8.
			TP1029836TaxCreditPre2011 = new decimal[] { (decimal)0E-002, (decimal)200000.0E-002, (decimal)200000.0E-002, (decimal)300000.0E-002, (decimal)300000.0E-002, (decimal)400000.0E-002, (decimal)800000.0E-002,(decimal)0E-002,(decimal)0E-002 };
			TP1029836TaxCreditTY2011_A = new decimal[] { (decimal)0E-002, (decimal)150000.0E-002, (decimal)150000.0E-002, (decimal)300000.0E-002, (decimal)300000.0E-002, (decimal)400000.0E-002, (decimal)800000.0E-002,(decimal)0E-002,(decimal)0E-002 };
			TP1029836TaxCredit = new decimal[] { (decimal)0E-002, (decimal)150000.0E-002, (decimal)150000.0E-002, (decimal)776900.0E-002, (decimal)776900.0E-002, (decimal)400000.0E-002, (decimal)800000.0E-002,(decimal)776900.0E-002,(decimal)800000.0E-002 };
			Nov30ofCurrentTaxYear = DateConst.Nov30of2011;
			// BasicPersonalAmount 10527 is repeated as separate literals for SpousalAmountBase,
			// SpousalAmountMaximum, EligibleDependantBase, EligibleDependantMaximum and
			// YTTable.BasicPersonalAmount. Nothing links them, so each must be edited on its own.
			BasicPersonalAmount = (decimal)10527E+000;
			// CECIncomeinclusionRate 66.6667 equals TP1CECRateAfterOct18of2000, set later; both
			// are percentage-scale.
			CECIncomeinclusionRate=(decimal)66.6667E+000;
			DonationsLimit=(decimal)2E+002;
			FederalAdoption = (decimal)11128.0E+000;
			// MedicalExpenseThreshold 20520.0E-001 is 2052.0, the same value used as
			// MedicalExpenseThreshold in SKTable, NTTable, NUTable and YTTable.
			// MedicalExpensePercentageOfNetIncome 3.0E-002 is the fraction 0.03.
			MedicalExpenseThreshold=(decimal)20520.0E-001;
			MedicalExpensePercentageOfNetIncome=(decimal)3.0E-002;
			// The instalment thresholds are plain integers converted to decimal: 3000 federal and
			// 1800 Quebec.
			FederalInstalmentThreeshold = (decimal)3000;
			QuebecInstalmentThreeshold = (decimal)1800;
			// NonRefundableTaxCreditPercentage is the fraction 0.15, while MinTaxFederalRate below
			// holds the same rate as 15.0. TaxCreditRate near the end is another, independent
			// 0.15.
			NonRefundableTaxCreditPercentage=(decimal)0.15E+000;
			SpousalAmountBase=(decimal)10527E+000;
			SpousalAmountMaximum=(decimal)10527E+000;
			EligibleDependantBase=(decimal)10527E+000;
			EligibleDependantMaximum=(decimal)10527E+000;
			// MaximumAgeAmount, AgeClawbackMinimum and AgeClawbackRate fit together numerically:
			// 0.15 of income above 32961 reaches the 6537 maximum at 32961 + 6537 / 0.15 = 76541.
			// The provincial tables store AgeClawbackRate as 15.0, a percentage, not as 0.15.
			MaximumAgeAmount=(decimal)6537.0E+000;
			AgeClawbackMinimum=(decimal)32961.0E+000;
			AgeClawbackRate=(decimal).15E+000;
			HomeBuyersCredit=(decimal)5000;
			// T691AMTBasicExemption 40E+003 is 40000, the same value as
			// TP1MinimumTaxBasicExemption and QCTP77647Exemption later on. T691AllowableRate 80 is
			// percentage-scale.
			T691AMTBasicExemption=(decimal)40E+003;
			T691AllowableRate=(decimal)80.0E+000;
			// DividendTaxCredit and DividendTaxCredit2 take double literals with no cast, so these
			// two members accept double values, unlike the decimal members around them.
			// S4DividendTaxCreditRate later holds the same 0.164354 as a decimal.
			DividendTaxCredit=0.133333;
			DividendTaxCredit2=.164354E+000;
			// DividendGrossUp 1.41 and DividendGrossUp2 1.25 are multipliers.
			// TP6719EligibleDividends (0.41) and TP6719OrdinaryDividends (0.25) later equal each
			// multiplier minus 1, and the S4 multipliers repeat 1.41 and 1.25 as separate
			// literals.
			DividendGrossUp= (decimal)1.41E+000;
			DividendGrossUp2=(decimal)1.25E+000;
			AdjustedTaxableIncomeRate=(decimal)2.9078E-001;
			// This is the only assignment here that reads another member, so it must stay below
			// the line that sets DividendGrossUp2. With 1.25: (1.25 − 1) / 1.25 = 0.25 / 1.25 =
			// 0.2, computed exactly in decimal. The literal AdjustedTaxableIncomeRate above is the
			// same formula applied to DividendGrossUp, (1.41 − 1) / 1.41 ≈ 0.29078, but it does
			// not follow DividendGrossUp automatically.
			AdjustedTaxableIncomeRate2=(DividendGrossUp2 - (decimal)0.1E+001) / (DividendGrossUp2);
			// The minimum tax rates are percentage-scale: MinTaxRate 30,
			// MinTaxAdjustedtaxableIncomeRate 60 and MinTaxFederalRate 15.
			MinTaxRate=(decimal)30.0E+000;
			MinTaxAdjustedtaxableIncomeRate=(decimal)60.0E+000;
			MinTaxFederalRate=(decimal)15.0E+000;
			SpecialForeignTaxCreditRate=(decimal)66.6666E+000;
			// DisabilitySupplement 4282 reappears as InfirmDependantAmountMaximum,
			// CareGiverAmountMaximum and in the NT, NU and YT tables.
			// DisabilitySupplementBaseAmount 2508 likewise recurs in the SK, NT, NU and YT tables.
			DisabilitySupplement=(decimal)4.282E+003;
			DisabilitySupplementBaseAmount=(decimal)2.508E+003;
			DisabilityAmount=(decimal)7.341E+003;
			// The education amounts are 400 full-time and 120 part-time, and the textbook amounts
			// 65 and 20. NUTable and YTTable repeat 65 and 20 as their TextBook rates, while every
			// other provincial table here holds 0.
			FullTimeEducationAmount=(decimal)4.0E+002;
			PartTimeEducationAmount=(decimal)120.0E+000;
			FullTimeTextBookAmount=(decimal)65.0E+000;
			PartTimeTextBookAmount=(decimal)2.0E+001;
			EducationAmountMaximumTransfer=(decimal)5000;
			FederalChildAmount=(decimal)2.131E+003;
			// Schedule7HBPLimit 25E+003 is 25000 and Schedule7LLPLimit 100.0E+002 is 10000.
			Schedule7HBPLimit=(decimal)25E+003;
			Schedule7LLPLimit=(decimal)100.0E+002;
			// The Schedule10 values are 31.79E+002 = 3179, 45.888E+003 = 45888, 1089 and
			// 24.108E+003 = 24108.
			Schedule10MinimumIncome=(decimal)31.79E+002;
			Schedule10MaximumFamilyNetIncome=(decimal)45.888E+003;
			Schedule10MaximumAllowableMedicalExpenses=(decimal)1089.0E+000;
			Schedule10MedicalExpenseSupplementBaseAmount=(decimal)24.108E+003;
			// Schedule12Maximum and Schedule12BaseAmount are both zero.
			Schedule12Maximum=(decimal).0E+000;
			Schedule12BaseAmount=(decimal)0.0E+000;
			// Each weekly child-care limit is its annual maximum divided by 40: 7000 / 40 = 175
			// (1750.0E-001), 10000 / 40 = 250 and 4000 / 40 = 100. They are separate literals, so
			// changing a maximum does not change its weekly value.
			ChildCareUnder7Maximum=(decimal)7.0E+003;
			ChildCareOver7Maximum = (decimal)4.0E+003;
			ChildCareDisabledMaximum=(decimal)1.0E+004;
			ChildCareUnder7Weekly=(decimal)1750.0E-001;
			ChildCareDisabledWeekly=(decimal)2500.0E-001;
			ChildCareOver7Weekly=(decimal)1000.0E-001;
			PensionIncomeAmount=(decimal)2.0E+003;
			// InfirmDependantAmountBase 1.0358E+004 is 10358 and CareGiverAmountBase 1.8906E+004
			// is 18906. NTTable, NUTable and YTTable repeat both bases.
			InfirmDependantAmountBase=(decimal)1.0358E+004;
			InfirmDependantAmountMaximum=(decimal)4.282E+003;
			CareGiverAmountBase=(decimal)1.8906E+004;
			CareGiverAmountMaximum=(decimal)4.282E+003;
			// The CPP values agree with one another: 48300 − 3500 = 44800
			// (CPPMaxEarningsSubjectToContribution), 44800 × 0.0495 = 2217.6 (CPPMaximum), and
			// CPPTotalContributionRate 0.099 is twice CPPEmployeeRate. The rates are fractions;
			// 495.0E-004 is 0.0495. CPPMaxPensionableEarnings and CPPMaxEarnings hold the same
			// 48300 as separate literals.
			CPPBasicExemption=(decimal)35.0E+002;
			CPPMaxEarningsSubjectToContribution=(decimal)44.8E+003;
			CPPMaxPensionableEarnings = (decimal)48300.0E+000;
			CPPMaxEarnings=(decimal)4.83E+004;
			CPPMaximum=(decimal)2217.6E+000;
			CPPEmployeeRate=(decimal)495.0E-004;
			CPPTotalContributionRate=(decimal)990.0E-004;
			// The PPIP limits equal 64000 × rate / 100. For self-employment, the rate is 9.55 / 10
			// = 0.955 and the limit 611.2. For employment, the rate is 0.537 and the limit 343.68.
			// Both rates are percentage-scale.
			PPIPMaxEarnings=(decimal)64.0E+003;
			PPIPPayableOnSelfEmploymentIncomeRate=(decimal)9.55E+000 / (decimal)10;
			PPIPPayableOnSelfEmploymentIncomeLimit=(decimal)611.2E+000;
			// PPIPDeductionForSelfEmploymentIncomeRate 4377.0E-002 is 43.77.
			PPIPDeductionForSelfEmploymentIncomeRate=(decimal)4377.0E-002;
			PPIPPayableOnEmploymentIncomeRate=(decimal)0.537E+000;
			PPIPPayableOnEmploymentIncomeLimit=(decimal)343.68E+000;
			// OASRepaymentBaseAmount 6766.8E+001 is 67668, and OASRepaymentRate is the fraction
			// 0.15.
			OASMaximum=(decimal)6368.25E+000;
			OASRepaymentBaseAmount=(decimal)6766.8E+001;
			OASRepaymentRate=(decimal).15E+000;
			CanadaEmploymentAmount=(decimal)1065.0E+000;
			// The three federal arrays are parallel, one entry per bracket: the lower income
			// bound, the tax owed at that bound, and the marginal rate in percent. Each tax entry
			// is a running total: 41544 × 15% = 6231.6 → 6232; 6232 + (83088 − 41544) × 22% ≈
			// 15371; 15371 + (128800 − 83088) × 26% ≈ 27256. Changing a threshold or rate shifts
			// every later tax entry.
			FederalTaxIncomeThreshold=new int[]{0,41544,83088,128800 };
			FederalTaxTaxOnIncomeThreshold=new int[]{0,6232,15371,27256 };
			FederalTaxRates=new decimal[]{(decimal)15.0E+000,(decimal)22.0E+000,(decimal)26.0E+000,(decimal)29.0E+000 };
			// NRSurtaxRate 48 equals T2203FederalSurtaxRate, set later.
			NRSurtaxRate=(decimal)48.0E+000;
			// T1OtherCreditsBaseAmountClaim 313.5E+001 is 3135.
			T1OtherCreditsBaseAmountClaim=(decimal)313.5E+001;
			//2011 Volunteer Firefighters
			VolunteerFireFightersAmount = (decimal)3000;
			// VolunteerFireFightersMaxClaim 1000 and VolunteerFireFightersAmount 3000 are
			// independent decimal literals.
			VolunteerFireFightersMaxClaim = (decimal)1000;
			// The BC brackets use the same running-total scheme: 36146 × 5.06% ≈ 1829, then +
			// 36147 × 7.7% ≈ 4612, + 10708 × 10.5% ≈ 5736, + 17786 × 12.29% ≈ 7922. There are five
			// thresholds, five tax entries and five rates.
			BCTaxIncomeThreshold=new int[]{0, 36146, 72293, 83001, 100787 };
			BCTaxTaxOnIncomeThreshold=new int[]{0, 1829, 4612, 5736, 7922 };
			BCTaxRates = new decimal[] { (decimal)5.06E+000, (decimal)7.7E+000, (decimal)10.5E+000, (decimal)12.29E+000, (decimal)14.7E+000 };
			// BCTaxReduction holds 394, 17493 (174930.0E-001) and 3.2. Together with
			// BCTaxReductionLimit they fit numerically: 3.2% of (29806 − 17493) ≈ 394, so 17493 +
			// 394 / 0.032 ≈ 29806.
			BCTaxReduction = new decimal[] { (decimal)394.0E+000, (decimal)174930.0E-001, (decimal)3.2E+000 };
			BCTaxReductionLimit=(decimal)29806;
			BCDividendTaxCreditRate=(decimal)3.4E+000;
			BCDividendTaxCreditRate2 = (decimal)10.31E+000;
			BCFlowThroughMiningTaxCreditRate = (decimal)20.0E+000;
			BCOverseasEmploymentTaxCreditRate=(decimal)36.77E+000;
			BCMinimumTaxCarryOverRate=(decimal)33.7E+000;
			// BCBasicSalesTaxCredit .0075E+004 is 75, and BCVentureCapitalCreditLimit 6.0E+004 is
			// 60000.
			BCBasicSalesTaxCredit = (decimal).0075E+004;
			BCVentureCapitalCreditLimit = (decimal)6.0E+004;
			BCEmpInvCreditLimit=(decimal)2000;
			// BCPoliticalFirstLimit 100 and BCPoliticalSecondLimit 550 repeat Base2 and Base3 of
			// BCPoliticalTable below as independent literals.
			BCPoliticalFirstLimit=(decimal)10E+001;
			BCPoliticalSecondLimit=(decimal)55E+001;
			// BCTable gathers BC personal amounts in one TProvincialAmounts object; 110.88E+002 is
			// 11088 and 107.03E+002 is 10703. Province 1 tags the table. The other tables use 2,
			// 3, 4, 5, 7, 8, 9, 10, 11, 12 and 17, so the codes are not contiguous.
			TProvincialAmounts BCTable = new TProvincialAmounts();
			BCTable.BasicPersonalAmount = (decimal)110.88E+002;
			BCTable.AgeAmountMaximum = (decimal)4254.0E+000;
			BCTable.AgeClawbackMinimum = (decimal)31664.0E+000;
			// AgeClawbackRate is 15.0, percentage-scale, in every provincial table here, while the
			// federal AgeClawbackRate is 0.15.
			BCTable.AgeClawbackRate = (decimal)15.0E+000;
			BCTable.SpouseAmountBase = (decimal)107.03E+002;
			BCTable.SpouseAmountMaximum = (decimal)9730;
			BCTable.EligibleDependantBase = (decimal)107.03E+002;
			BCTable.EligibleDependantMaximum = (decimal)9730;
			BCTable.InfirmDependantAmountBase = (decimal)107.62E+002;
			BCTable.InfirmDependantAmountMaximum = (decimal)4151.0E+000;
			BCTable.PensionIncomeAmount = (decimal)1.0E+003;
			BCTable.CaregiverAmountBase = (decimal)1.8198E+004;
			BCTable.CaregiverAmountMaximum = (decimal)4150.0E+000;
			BCTable.DisabilityAmount = (decimal)7.114E+003;
			BCTable.DisabilitySupplement = (decimal)41510.0E-001;
			BCTable.DisabilitySupplementBaseAmount = (decimal)24100.0E-001;
			// The BC education rates are 60 part-time and 200 full-time (600.0E-001 and
			// 2000.0E-001), and the textbook rates are zero.
			BCTable.EducationPartTimeRate = (decimal)600.0E-001;
			BCTable.EducationFullTimeRate = (decimal)2000.0E-001;
			BCTable.TextBookPartTimeRate = (decimal).0E+000;
			BCTable.TextBookFullTimeRate = (decimal).0E+000;
			BCTable.EducationMaximumTransfer = (decimal)5.0E+003;
			BCTable.MedicalExpenseThreshold = (decimal)1.972E+003;
			BCTable.MedicalExpenseThresholdOtherDependants = (decimal)10.0E+003;
			BCTable.AmountForYoungChildren = (decimal)0.0E+000;
			BCTable.VolunteerFireFighterTaxCredit = (decimal)0.0E+000;
			BCTable.Province = 1;
			BCAmounts = BCTable;

			// Each TProvincialPoliticalAmounts table describes three tiers, and each Credit is the
			// running total at its Base: Credit2 = 100 × 0.75 = 75, and Credit3 = 75 + (550 − 100)
			// × 0.5 = 300. Rate2 .005E+002 is 0.5, and Rate3 .3333 is about one third. Changing a
			// Base or Rate means recomputing the later Credit values.
			TProvincialPoliticalAmounts BCPoliticalTable = new TProvincialPoliticalAmounts();
			BCPoliticalTable.Base1 = (decimal).0E+000;
			BCPoliticalTable.Rate1 = (decimal).75E+000;
			BCPoliticalTable.Credit1 = (decimal).0E+000;
			BCPoliticalTable.Base2 = (decimal)1.0E+002;
			BCPoliticalTable.Rate2 = (decimal).005E+002;
			BCPoliticalTable.Credit2 = (decimal)0.75E+002;
			BCPoliticalTable.Base3 = (decimal)5.500E+002;
			BCPoliticalTable.Rate3 = (decimal).3333E+000;
			BCPoliticalTable.Credit3 = (decimal)3.000E+002;
			BCPoliticalContributions = BCPoliticalTable;

			// BCAdoption 111.28E+002 is 11128, the same as FederalAdoption.
			BCAdoption=(decimal)111.28E+002;
			// The BC1014 levels are 1000, 1000, 2000 and 2500. The completion rates are 20, 15, 50
			// and 55.0E-001, that is 5.5.
			BC1014Level1=(decimal)1.0E+003;
			BC1014Level2=(decimal)1.0E+003;
			BC1014Level3=(decimal)20.0E+002;
			BC1014Level4=(decimal)25.0E+002;
			BC10141Basic=(decimal)4.0E+003;
			BC10141CompletionTaxRate1=(decimal)20.0E+000;
			BC10141CompletionTaxRate2=(decimal)1.5E+001;
			BC10141CompletionTaxRate3=(decimal)5.0E+001;
			BC10141CompletionTaxRate4=(decimal)55.0E-001;
			BC10141CompletionTaxCredit=(decimal)30.0E+002;
			// These BC dividend rates are percentage-scale: 35.44 and 17.0.
			BCOtherThanEligibleDividendTaxRate = (decimal)35.44E+000;
			BCDividendTaxRate=(decimal)17.0E+000;
			// BCWITBTable holds BC values that differ from the table repeated for several regions
			// below. Its cut-offs fit the other fields: Base3Single + Base2Single / (Rate2Single /
			// 100) = 11731 + 1173 / 0.17 = 18631 = AdjFamilyNetIncome1, and 15811 + 1862 / 0.17 ≈
			// 26764 = AdjFamilyNetIncome2.
			TWITBAmounts BCWITBTable = new TWITBAmounts();
			BCWITBTable.Base1Single = (decimal)47.5E+002;
			BCWITBTable.Base1EligibleDepOrSpouse = (decimal)47.5E+002;
			BCWITBTable.Rate1Single = (decimal)21.0E+000;
			BCWITBTable.Rate1EligibleDepOrSpouse = (decimal)21.0E+000;
			BCWITBTable.Base2Single = (decimal)11.73E+002;
			BCWITBTable.Base2EligibleDepOrSpouse = (decimal)18.62E+002;
			BCWITBTable.Base3Single = (decimal)117.31E+002;
			BCWITBTable.Base3EligibleDepOrSpouse = (decimal)158.11E+002;
			BCWITBTable.Rate2Single = (decimal)17.0E+000;
			BCWITBTable.Rate2EligibleDepOrSpouse = (decimal)17.0E+000;
			BCWITBTable.Base4 = (decimal)22.95E+002;
			BCWITBTable.Rate3 = (decimal)21.0E+000;
			BCWITBTable.WITBLimit = (decimal)5.25E+002;
			BCWITBTable.Base5Single = (decimal)186.32E+002;
			BCWITBTable.Base5EligibleDepOrSpouse = (decimal)267.62E+002;
			BCWITBTable.Rate4Single = (decimal)17.0E+000;
			BCWITBTable.Rate4SpouseDisability = (decimal)8.5E+000;
			BCWITBTable.IncomeLevelDisabilitySupp = (decimal)214.23E+002;
			BCWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)294.4E+002;
			BCWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)324.87E+002;
			BCWITBTable.AdjFamilyNetIncome1 = (decimal)186.31E+002;
			BCWITBTable.AdjFamilyNetIncome2 = (decimal)267.64E+002;
			BCWITBTable.AdjFamilyNetIncome3 = (decimal)217.21E+002;
			BCWITBTable.AdjFamilyNetIncome4 = (decimal)298.51E+002;
			BCWITBTable.AdjFamilyNetIncome5 = (decimal)329.39E+002;
			BCWITBAmounts = BCWITBTable;

			// ABTaxRates holds two entries, 10 and 21. T184ABTaxRate later repeats the 10.
			ABTaxRates = new decimal[] { (decimal)10.0E+000, (decimal)21.0E+000 };
			ABDividendTaxCreditRate=(decimal)3.5E+000;
			ABDividendTaxCreditRate2=(decimal)10.0E+000;
			// The AB donation credit rates 10, 12.75 and 21 are percentage-scale.
			ABDonationsTaxCreditRate1=(decimal)10.0E+000;
			ABDonationsTaxCreditRate2=(decimal)12.75E+000;
			ABDonationsTaxCreditRate3=(decimal)21.0E+000;
			ABOverseasEmploymentTaxCreditRate=(decimal)35.0E+000;
			ABMinimumTaxCarryOverRate=(decimal)350.0E-001;
			// ABPoliticalFirstLimit 200 and ABPoliticalSecondLimit 1100 match Base2 and Base3 of
			// ABPoliticalTable. The third tier then gives 600 + (2300 − 1100) × 0.3333 ≈ 1000, the
			// ABPoliticalMaximium.
			ABPoliticalFirstLimit=(decimal)20E+001;
			ABPoliticalSecondLimit=(decimal)11E+002;
			ABPoliticalThirdLimit=(decimal)23E+002;
			ABPoliticalMaximium=(decimal)1.0E+003;
			// In ABTable, 16.977E+003 is 16977 and is used for the personal, spouse and
			// eligible-dependant amounts alike. InfirmDependantAmountMaximum,
			// CaregiverAmountMaximum and DisabilitySupplement are all 9827.
			TProvincialAmounts ABTable = new TProvincialAmounts();
			ABTable.BasicPersonalAmount = (decimal)16.977E+003;
			ABTable.AgeAmountMaximum = (decimal)4731.0E+000;
			ABTable.AgeClawbackMinimum = (decimal)35217.0E+000;
			ABTable.AgeClawbackRate = (decimal)15.0E+000;
			ABTable.SpouseAmountBase = (decimal)16.977E+003;
			ABTable.SpouseAmountMaximum = (decimal)16.977E+003;
			ABTable.EligibleDependantBase = (decimal)16.977E+003;
			ABTable.EligibleDependantMaximum = (decimal)16.977E+003;
			ABTable.InfirmDependantAmountBase = (decimal)16.319E+003;
			ABTable.InfirmDependantAmountMaximum = (decimal)9827.0E+000;
			ABTable.PensionIncomeAmount = (decimal)1.307E+003;
			ABTable.CaregiverAmountBase = (decimal)25.452E+003;
			ABTable.CaregiverAmountMaximum = (decimal)9827.0E+000;
			ABTable.DisabilityAmount = (decimal)13.095E+003;
			ABTable.DisabilitySupplement = (decimal)9827.0E+000;
			ABTable.DisabilitySupplementBaseAmount = (decimal)2.68E+003;
			ABTable.EducationPartTimeRate = (decimal)1.98E+002;
			ABTable.EducationFullTimeRate = (decimal)6.6E+002;
			ABTable.TextBookPartTimeRate = (decimal).0E+000;
			ABTable.TextBookFullTimeRate = (decimal).0E+000;
			ABTable.EducationMaximumTransfer = (decimal)5.0E+003;
			ABTable.MedicalExpenseThreshold = (decimal)2.194E+003;
			ABTable.MedicalExpenseThresholdOtherDependants = (decimal)11.611E+003;
			ABTable.AmountForYoungChildren = (decimal).0E+000;
			ABTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			ABTable.Province = 2;
			ABAmounts = ABTable;

			// The AB political tiers: Credit2 = 200 × 0.75 = 150, and Credit3 = 150 + (1100 − 200)
			// × 0.5 = 600.
			TProvincialPoliticalAmounts ABPoliticalTable = new TProvincialPoliticalAmounts();
			ABPoliticalTable.Base1 = (decimal).0E+000;
			ABPoliticalTable.Rate1 = (decimal).75E+000;
			ABPoliticalTable.Credit1 = (decimal).0E+000;
			ABPoliticalTable.Base2 = (decimal)2.0E+002;
			ABPoliticalTable.Rate2 = (decimal).005E+002;
			ABPoliticalTable.Credit2 = (decimal)1.5E+002;
			ABPoliticalTable.Base3 = (decimal)1.1E+003;
			ABPoliticalTable.Rate3 = (decimal).3333E+000;
			ABPoliticalTable.Credit3 = (decimal)6.0E+002;
			ABPoliticalContributions = ABPoliticalTable;

			// ABSenatorialTable copies every value of ABPoliticalTable but is built separately, so
			// either one can be changed without touching the other.
			TProvincialPoliticalAmounts ABSenatorialTable = new TProvincialPoliticalAmounts();
			ABSenatorialTable.Base1 = (decimal).0E+000;
			ABSenatorialTable.Rate1 = (decimal).75E+000;
			ABSenatorialTable.Credit1 = (decimal).0E+000;
			ABSenatorialTable.Base2 = (decimal)2.0E+002;
			ABSenatorialTable.Rate2 = (decimal).005E+002;
			ABSenatorialTable.Credit2 = (decimal)1.5E+002;
			ABSenatorialTable.Base3 = (decimal)1.1E+003;
			ABSenatorialTable.Rate3 = (decimal).3333E+000;
			ABSenatorialTable.Credit3 = (decimal)6.0E+002;
			ABSenatorialSelection = ABSenatorialTable;

			// ABAdoption 1.1611E+004 is 11611, which is also
			// ABTable.MedicalExpenseThresholdOtherDependants.
			ABAdoption=(decimal)1.1611E+004;
			ABRoyaltyTaxRebate=(decimal)10.0E+000;
			ABOtherThanEligibleDividendTaxRate = (decimal)34.39E+000;
			ABDividendTaxRate=(decimal)17.5E+000;
			// ABWITBTable fits the same relation as BC: 11221 + 1030 / 0.15 ≈ 18088 =
			// AdjFamilyNetIncome1, and 15301 + 1545 / 0.15 = 25601 = AdjFamilyNetIncome2.
			TWITBAmounts ABWITBTable = new TWITBAmounts();

			ABWITBTable.Base1Single = (decimal)2.76E+003;
			ABWITBTable.Base1EligibleDepOrSpouse = (decimal)2.76E+003;
			ABWITBTable.Rate1Single = (decimal)20.0E+000;
			ABWITBTable.Rate1EligibleDepOrSpouse = (decimal)20.0E+000;
			ABWITBTable.Base2Single = (decimal)1.03E+003;
			ABWITBTable.Base2EligibleDepOrSpouse = (decimal)1.545E+003;
			ABWITBTable.Base3Single = (decimal)112.21E+002;
			ABWITBTable.Base3EligibleDepOrSpouse = (decimal)153.01E+002;
			ABWITBTable.Rate2Single = (decimal)15.0E+000;
			ABWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			ABWITBTable.Base4 = (decimal)9.1E+002;
			ABWITBTable.Rate3 = (decimal)25.0E+000;
			ABWITBTable.WITBLimit = (decimal)4.72E+002;
			ABWITBTable.Base5Single = (decimal)180.89E+002;
			ABWITBTable.Base5EligibleDepOrSpouse = (decimal)256.04E+002;
			ABWITBTable.Rate4Single = (decimal)15.0E+000;
			ABWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			ABWITBTable.IncomeLevelDisabilitySupp = (decimal)209.39E+002;
			ABWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)283.51E+002;
			ABWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)314.51E+002;
			ABWITBTable.AdjFamilyNetIncome1 = (decimal)180.88E+002;
			ABWITBTable.AdjFamilyNetIncome2 = (decimal)256.01E+002;
			ABWITBTable.AdjFamilyNetIncome3 = (decimal)212.36E+002;
			ABWITBTable.AdjFamilyNetIncome4 = (decimal)287.51E+002;
			ABWITBTable.AdjFamilyNetIncome5 = (decimal)318.98E+002;

			ABWITBAmounts = ABWITBTable;

			// The SK brackets: 40919 × 11% ≈ 4501, then 4501 + (116911 − 40919) × 13% ≈ 14380.
			// Each array has three entries.
			SKTaxIncomeThreshold = new int[] { 0, 40919, 116911 };
			SKTaxTaxOnIncomeThreshold = new int[] { 0, 4501, 14380 };
			SKTaxRates = new decimal[] { (decimal)11.0E+000, (decimal)13.0E+000, (decimal)15.0E+000 };
			SKDividendTaxCreditRate=(decimal)5.0E+000;
			SKDividendTaxCreditRate2=(decimal)11.0E+000;
			SKOverseasEmploymentTaxCreditRate=(decimal)50.0E+000;
			SKMinimumTaxCarryOverRate=(decimal)50.0E+000;
			// In SKTable, 44280.0E-001 is 4428, and E-000 exponents leave a value unchanged
			// (32961.0E-000 is 32961). Among the provincial tables here, only SKTable sets
			// DependantUnder18Amount (5514) and SeniorsAmount (1169).
			TProvincialAmounts SKTable = new TProvincialAmounts();
			SKTable.BasicPersonalAmount = (decimal)14535.0E+000;
			SKTable.AgeAmountMaximum = (decimal)44280.0E-001;
			SKTable.AgeClawbackMinimum = (decimal)32961.0E-000;
			SKTable.AgeClawbackRate = (decimal)15.0E+000;
			SKTable.SpouseAmountBase = (decimal)15989.0E+000;
			SKTable.SpouseAmountMaximum = (decimal)14535.0E-000;
			SKTable.EligibleDependantBase = (decimal)15989.0E+000;
			SKTable.EligibleDependantMaximum = (decimal)14535.0E+000;
			SKTable.InfirmDependantAmountBase = (decimal)14639.0E+000;
			SKTable.InfirmDependantAmountMaximum = (decimal)8563.0E-000;
			SKTable.DependantUnder18Amount = (decimal)5514.0E+000;
			SKTable.SeniorsAmount = (decimal)1169.0E+000;
			SKTable.PensionIncomeAmount = (decimal)1.0E+003;
			SKTable.CaregiverAmountBase = (decimal)23188.0E+000;
			SKTable.CaregiverAmountMaximum = (decimal)8563.0E-000;
			SKTable.DisabilityAmount = (decimal)8563.0E-000;
			SKTable.DisabilitySupplement = (decimal)8563.0E-000;
			SKTable.DisabilitySupplementBaseAmount = (decimal)2508.0E+000;
			SKTable.EducationPartTimeRate = (decimal)1200.0E-001;
			SKTable.EducationFullTimeRate = (decimal)4000.0E-001;
			SKTable.TextBookPartTimeRate = (decimal).0E+000;
			SKTable.TextBookFullTimeRate = (decimal).0E+000;
			SKTable.EducationMaximumTransfer = (decimal)5.0E+003;
			SKTable.MedicalExpenseThreshold = (decimal)2.052E+003;
			SKTable.MedicalExpenseThresholdOtherDependants = (decimal)10.0E+003;
			SKTable.AmountForYoungChildren = (decimal)0.0E+000;
			SKTable.VolunteerFireFighterTaxCredit = (decimal)0.0E+000;
			SKTable.Province = 3;
			SKAmounts = SKTable;

			SKPoliticalFirstLimit=(decimal)4.0E+002;
			SKPoliticalSecondLimit=(decimal)7.5E+002;
			// SKPostSecondaryGraduateTaxCredit 100.0E+002 is 10000.
			SKPostSecondaryGraduateTaxCredit=(decimal)100.0E+002;
			// The SK political tiers: Credit2 = 400 × 0.75 = 300, and Credit3 = 300 + (750 − 400)
			// × 0.5 = 475. SKPoliticalFirstLimit and SKPoliticalSecondLimit above repeat 400 and
			// 750.
			TProvincialPoliticalAmounts SKPoliticalTable = new TProvincialPoliticalAmounts();
			SKPoliticalTable.Base1 = (decimal).0E+000;
			SKPoliticalTable.Rate1 = (decimal).75E+000;
			SKPoliticalTable.Credit1 = (decimal).0E+000;
			SKPoliticalTable.Base2 = (decimal)4.0E+002;
			SKPoliticalTable.Rate2 = (decimal).005E+002;
			SKPoliticalTable.Credit2 = (decimal)3.0E+002;
			SKPoliticalTable.Base3 = (decimal)7.5E+002;
			SKPoliticalTable.Rate3 = (decimal).3333E+000;
			SKPoliticalTable.Credit3 = (decimal)4.75E+002;
			SKPoliticalContributions = SKPoliticalTable;

			// The four tool arrays are parallel, and each credit is 11% of the matching amount,
			// the same as the first SKTaxRates entry: 1350 × 0.11 = 148.5, 12500 × 0.11 = 1375,
			// 300 × 0.11 = 33, 2500 × 0.11 = 275. The credits are literals, so a changed amount
			// needs its credit recomputed.
			T1284SaskToolsG1EntryToolAllowance = new decimal[] { (decimal)1.35E+003, (decimal)5.0E+003, (decimal)9.0E+003, (decimal)12.5E+003 };
			T1284SaskToolsG1EntryCredit = new decimal[] { (decimal)1.485E+002, (decimal)5.5E+002, (decimal)9.9E+002, (decimal)13.75E+002 };
			T1284SaskToolsG1MaintenanceAmount = new decimal[] { (decimal)3.0E+002, (decimal)1.0E+003, (decimal)1.5E+003, (decimal)2.50E+003 };
			T1284SaskToolsG1MaintenanceCredit = new decimal[] { (decimal)33.0E+000, (decimal)11.0E+001, (decimal)16.5E+001, (decimal)27.5E+001 };
			// SKGraduateAnnualMax and SKGraduateLifetimeMax are both zero.
			SKGraduateAnnualMax = (decimal)0.0E+000;
			SKGraduateLifetimeMax = (decimal).0E+000;

			// SKWITBTable holds the same values as the MB, ON, NB, NS, PE, NF, NT, YT and DR
			// tables, some written in other notations (IncomeLevelDisabilitySpouseJointSupp
			// appears as 3.2054E+004 or 320.54E+002, both 32054). The cut-offs fit the same
			// relation: 10711 + 944 / 0.15 = 17004.33, which rounds up to AdjFamilyNetIncome1
			// (17005), and 14791 + 1714 / 0.15 ≈ 26218 = AdjFamilyNetIncome2.
			TWITBAmounts SKWITBTable = new TWITBAmounts();

			SKWITBTable.Base1Single = (decimal)3.0E+003;
			SKWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
			SKWITBTable.Rate1Single = (decimal)25.0E+000;
			SKWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			SKWITBTable.Base2Single = (decimal)9.44E+002;
			SKWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			SKWITBTable.Base3Single = (decimal)1.0711E+004;
			SKWITBTable.Base3EligibleDepOrSpouse = (decimal)1.4791E+004;
			SKWITBTable.Rate2Single = (decimal)15.0E+000;
			SKWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			SKWITBTable.Base4 = (decimal)1.15E+003;
			SKWITBTable.Rate3 = (decimal)25.0E+000;
			SKWITBTable.WITBLimit = (decimal)4.72E+002;
			SKWITBTable.Base5Single = (decimal)1.7002E+004;
			SKWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
			SKWITBTable.Rate4Single = (decimal)15.0E+000;
			SKWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			SKWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
			SKWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
			SKWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)3.2054E+004;
			SKWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
			SKWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
			SKWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
			SKWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
			SKWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
			SKWITBAmounts = SKWITBTable;

			// SKLabourSponsoredCredit has two entries, the fraction 0.2 and 1000. NB and NF use
			// the same shape, with 0.2 and 2000.
			SKLabourSponsoredCredit = new decimal[] { (decimal)2.0E-001, (decimal)1.0E+003 };
			// SKOtherThanEligibleDividendTaxRate 3783E-002 is 37.83, the same as
			// MBOtherThanEligibleDividendTaxRate and NFOtherThanEligibleDividendTaxRate.
			SKOtherThanEligibleDividendTaxRate = (decimal)3783E-002;
			SKDividendTaxRate=(decimal)25.0E+000;
			// Seven yearly SK graduate-retention rates: 10 for the first four years and 20 for the
			// fifth to seventh.
			SKGraduateRetentionProgramRateFirstYear=(decimal)10E+000;
			SKGraduateRetentionProgramRateSecondYear=(decimal)10.0E+000;
			SKGraduateRetentionProgramRateThirdYear=(decimal)10.0E+000;
			SKGraduateRetentionProgramRateFourthYear=(decimal)10.0E+000;
			SKGraduateRetentionProgramRateFifthYear=(decimal)20.0E+000;
			SKGraduateRetentionProgramRateSixthYear=(decimal)20.0E+000;
			SKGraduateRetentionProgramRateSeventhYear=(decimal)20.0E+000;
			// The MB brackets: 31000 × 10.8% = 3348 exactly, then 3348 + 36000 × 12.75% = 7938.
			// Here 108.0E-001 is 10.8 and 1275.0E-002 is 12.75.
			MBTaxIncomeThreshold=new int[]{0, 31000, 67000};
			MBTaxTaxOnIncomeThreshold=new int[]{0, 3348, 7938 };
			MBTaxRates=new decimal[]{(decimal)108.0E-001, (decimal)1275.0E-002, (decimal)174.0E-001};
			MBDividendTaxCreditRate=(decimal)1.75E+000;
			MBDividendTaxCreditRate2=(decimal)110.0E-001;
			MBOverseasEmploymentTaxCreditRate=(decimal)50.0E+000;
			MBMinimumTaxCarryOverRate=(decimal)50.0E+000;
			MBCommunityEmterpriseInvestmentTacCredit=(decimal)45E+003;
			MBBookPublishingLabourCost = (decimal)65.0E+000;
			MBBookPublishingTaxCredit = (decimal)40E+000;
			MBBookPublishingRate = (decimal)10E+000;
			MBBookPublishingMax = (decimal)1.0E+005;
			MBBookPublishingRate2 = (decimal)15E+000;

			MBOtherThanEligibleDividendTaxRate = (decimal)37.83E+000;
			MBDividendTaxRate=(decimal)8.75E+000;
			MBNetIncomeTaxRate=(decimal)9.0E+000;
			MBDependantCredit=(decimal)25.0E+000;
			// The MBTR credits take two values: 2065 for basic, spousal and age, and 2752 for the
			// disability, disabled-dependant and dependant credits.
			MBTRBasicCredit=(decimal)2.065E+003;
			MBTRSpousalCredit=(decimal)2.065E+003;
			MBTRAgeCredit=(decimal)2.065E+003;
			MBTRDisabilityCredit=(decimal)2.752E+003;
			MBTRDisabledDependantCredit=(decimal)2.752E+003;
			MBTRDependantCredit=(decimal)2.752E+003;
			// MBPoliticalFirstLimit 400 and MBPoliticalSecondLimit 750 match Base2 and Base3 of
			// MBPoliticalTable below, which has the same tiers and credits (300 and 475) as SK.
			MBPoliticalFirstLimit=(decimal)4.0E+002;
			MBPoliticalSecondLimit=(decimal)7.5E+002;
			MBPoliticalMaximum=(decimal)6.5E+002;
			MBFlowThroughMiningExpendituresRate = (decimal)30.0E+000;
		    TProvincialPoliticalAmounts MBPoliticalTable = new TProvincialPoliticalAmounts();
			MBPoliticalTable.Base1 = (decimal).0E+000;
			MBPoliticalTable.Rate1 = (decimal).75E+000;
			MBPoliticalTable.Credit1 = (decimal).0E+000;
			MBPoliticalTable.Base2 = (decimal)4.0E+002;
			MBPoliticalTable.Rate2 = (decimal).005E+002;
			MBPoliticalTable.Credit2 = (decimal)3.0E+002;
			MBPoliticalTable.Base3 = (decimal)7.5E+002;
			MBPoliticalTable.Rate3 = (decimal).3333E+000;
			MBPoliticalTable.Credit3 = (decimal)4.75E+002;
			MBPoliticalContributions = MBPoliticalTable;

			MBAdoption=(decimal)1.0E+004;
			MBChildrensFitnessTaxCredit=(decimal)50.0E+001;
			// A cast binds tighter than * and /, so each of these expressions converts the first
			// literal and then applies exact decimal arithmetic: 0.5 / 10 = 0.05 for
			// MBAdvanceTuitionFeeRate and 4.0 / 10 = 0.4 for MBFertilityRate.
			MBAdvanceTuitionFeeRate=(decimal).5E+000 / (decimal)10;
			MBAdvanceTuitionAmount = (decimal)5.0E+002;
			MBFertilityRate = (decimal)4.0E+000 / (decimal)10;
			MBFertilityAmount=(decimal)8.0E+003;
			// In the MBT1C credits, 11.3E+000 * 10 is 113, used for the age, spousal-age,
			// spouse-disability and disability credits. 6.20 * 10 is 62. Basic, spouse and
			// equivalent-to-spouse are 195.
			MBT1CBasicCredit=(decimal)195.0E+000;
			MBT1CAgeCredit=(decimal)11.3E+000 * 10;
			MBT1CSpouseCredit=(decimal)195.0E+000;
			MBT1CSpousalAgeCredit=(decimal)11.3E+000 * 10;
			MBT1CSpouseDisabilityCredit=(decimal)11.3E+000 * 10;
			MBT1CEquivToSpouseCredit = (decimal)195.0E+000 ;
				//Disability
			MBT1CDisabilityCredit=(decimal)11.30E+000 * 10;
			MBT1CDisabledDependantCredit = (decimal)6.20E+000 * 10;
			// 260.0E-001 is 26, MBT1CRentRate 20.0E-002 is the fraction 0.2, and
			// MBT1CPropertyTaxAgeCredit 2.75E+001 * 10 is 275.
			MBT1CDependantChildrenCredit=(decimal)260.0E-001;
			MBT1CRentRate = (decimal)20.0E-002;
			MBT1CPropertyTaxBaseAmount=(decimal)2.5E+002;
			MBT1CPropertyTaxBasicCredit=(decimal)95.0E+001;
			MBT1CPropertyTaxAgeCredit = (decimal)2.75E+001 * 10;
			MBT1CSchoolTaxBase=(decimal)1.6E+002;
			// MBRHTA 6.0E+002 is 600. MBOdourControlCreditRate 10.0E-002 * 100 is 0.1 × 100 = 10.
			MBPropertyTaxCreditLimit=(decimal)7.0E+002;
			MBRHTA=(decimal)6.0E+002;
			MBOdourControlCreditRate=(decimal)10.0E-002 * 100;
			// The T1005 tuition rates mix scales: .6 * 100 = 60 and .1 * 100 = 10 are
			// percentage-scale, while MBT1005TuitionRate3 1.6670E-001 stays the fraction 0.1667.
			MBT1005TuitionRate1=(decimal).6E+000 * 100;
			MBT1005TuitionRate2=(decimal).1E+000 * 100;
			MBT1005TuitionRate3=(decimal)1.6670E-001;
			MBT1005TuitionMaxClaimAmount1=(decimal)2.5E+004;
			MBT1005TuitionMaxClaimAmount2=(decimal)2.5E+003;

			// MBMaxCaregiverTaxCredit 12.75E+002 is 1275.
			MBMaxCaregiverTaxCredit=(decimal)12.75E+002;
			// In MBTable, 8.384E+003 (8384) fills the personal, spouse and eligible-dependant
			// amounts. 3.605E+003 (3605) fills the infirm, caregiver and disability-supplement
			// maximums.
			TProvincialAmounts MBTable = new TProvincialAmounts();
			MBTable.BasicPersonalAmount = (decimal)8.384E+003;
			MBTable.AgeAmountMaximum = (decimal)3.728E+003;
			MBTable.AgeClawbackMinimum = (decimal)27.749E+003;
			MBTable.AgeClawbackRate = (decimal)15.0E+000;
			MBTable.SpouseAmountBase = (decimal)8.384E+003;
			MBTable.SpouseAmountMaximum = (decimal)8.384E+003;
			MBTable.EligibleDependantBase = (decimal)8.384E+003;
			MBTable.EligibleDependantMaximum = (decimal)8.384E+003;
			MBTable.InfirmDependantAmountBase = (decimal)8.72E+003;
			MBTable.InfirmDependantAmountMaximum = (decimal)3.605E+003;
			MBTable.PensionIncomeAmount = (decimal)1.0E+003;
			MBTable.CaregiverAmountBase = (decimal)1.5917E+004;
			MBTable.CaregiverAmountMaximum = (decimal)3.605E+003;
			MBTable.DisabilityAmount = (decimal)6.18E+003;
			MBTable.DisabilitySupplement = (decimal)3.605E+003;
			MBTable.DisabilitySupplementBaseAmount = (decimal)2.112E+003;
			MBTable.EducationPartTimeRate = (decimal)1200.0E-001;
			MBTable.EducationFullTimeRate = (decimal)4000.0E-001;
			MBTable.TextBookPartTimeRate = (decimal).0E+000;
			MBTable.TextBookFullTimeRate = (decimal).0E+000;
			MBTable.EducationMaximumTransfer = (decimal)5.0E+003;
			MBTable.MedicalExpenseThreshold = (decimal)1.728E+003;
			MBTable.MedicalExpenseThresholdOtherDependants = (decimal)1.0E+004;
			MBTable.AmountForYoungChildren = (decimal).0E+000;
			MBTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			MBTable.Province = 4;
			MBAmounts = MBTable;

			// MBWITBTable holds the shared WITB values. Base2Single is written as 94.4E+002 / 10,
			// that is 9440 / 10 = 944, the same as 9.44E+002 in the SK table.
			TWITBAmounts MBWITBTable = new TWITBAmounts();
			MBWITBTable.Base1Single = (decimal)3000.0E+000;
			MBWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
			MBWITBTable.Rate1Single = (decimal)25.0E+000;
			MBWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			MBWITBTable.Base2Single = (decimal)94.4E+002 / (decimal)10;
			MBWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			MBWITBTable.Base3Single = (decimal)107.11E+002;
			MBWITBTable.Base3EligibleDepOrSpouse = (decimal)147.91E+002;
			MBWITBTable.Rate2Single = (decimal)15.0E+000;
			MBWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			MBWITBTable.Base4 = (decimal)1.15E+003;
			MBWITBTable.Rate3 = (decimal)25.0E+000;
			MBWITBTable.WITBLimit = (decimal)4.72E+002;
			MBWITBTable.Base5Single = (decimal)170.02E+002;
			MBWITBTable.Base5EligibleDepOrSpouse = (decimal)262.16E+002;
			MBWITBTable.Rate4Single = (decimal)15.0E+000;
			MBWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			MBWITBTable.IncomeLevelDisabilitySupp = (decimal)198.67E+002;
			MBWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)289.54E+002;
			MBWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)320.54E+002;
			MBWITBTable.AdjFamilyNetIncome1 = (decimal)170.05E+002;
			MBWITBTable.AdjFamilyNetIncome2 = (decimal)262.18E+002;
			MBWITBTable.AdjFamilyNetIncome3 = (decimal)201.49E+002;
			MBWITBTable.AdjFamilyNetIncome4 = (decimal)293.63E+002;
			MBWITBTable.AdjFamilyNetIncome5 = (decimal)325.1E+002;
			MBWITBAmounts = MBWITBTable;

			// The ON brackets: 37774 × 5.05% ≈ 1908, then 1908 + (75550 − 37774) × 9.15% ≈ 5364.
			// Here 505.0E-002 is 5.05 and 1116.0E-002 is 11.16.
			ONTaxIncomeThreshold=new int[]{0, 37774, 75550 };
			ONTaxTaxOnIncomeThreshold=new int[]{0, 1908, 5364 }; 
			ONTaxRates=new decimal[]{(decimal)505.0E-002, (decimal)915.0E-002, (decimal)1116.0E-002 };
            ONOverseasEmploymentTaxCreditRate=(decimal)38.5E+000;
			ONDividendTaxCreditRate=(decimal)450.0E-002;
			ONDividendTaxCreditRate2=(decimal)64.0E-001;
			// ONMinimumTaxCarryOverRate and ONMinimumTaxRate are both 33.67.
			ONMinimumTaxCarryOverRate=(decimal)3367.0E-002;
			ONMinimumTaxRate=(decimal)3367.0E-002;
			// The ON surtax values are amounts 4078 and 5219, with percentage-scale rates 20 and
			// 36.
			ONSurtaxAmount1=(decimal)4.078E+003;
			ONSurtaxAmount2=(decimal)5219.0E+000;
			ONSurtaxRate1=(decimal)20.0E+000;
			ONSurtaxRate2=(decimal)36.0E+000;
			// In ONTable, EducationMaximumTransfer is 6295, unlike the 5000 in every other
			// provincial table here. 111070.0E-001 is 11107, the same value as ONAdoption.
			TProvincialAmounts ONTable = new TProvincialAmounts();
			ONTable.BasicPersonalAmount = (decimal)9.104E+003;
			ONTable.AgeAmountMaximum = (decimal)4.445E+003;
			ONTable.AgeClawbackMinimum = (decimal)33.091E+003;
			ONTable.AgeClawbackRate = (decimal)15.0E+000;
			ONTable.SpouseAmountBase = (decimal)8.503E+003;
			ONTable.SpouseAmountMaximum = (decimal)7.73E+003;
			ONTable.EligibleDependantBase = (decimal)8.503E+003;
			ONTable.EligibleDependantMaximum = (decimal)7.73E+003;
			ONTable.InfirmDependantAmountBase = (decimal)1.0391E+004;
			ONTable.InfirmDependantAmountMaximum = (decimal)4.292E+003;
			ONTable.PensionIncomeAmount = (decimal)1.259E+003;
			ONTable.CaregiverAmountBase = (decimal)1.8972E+004;
			ONTable.CaregiverAmountMaximum = (decimal)4.291E+003;
			ONTable.DisabilityAmount = (decimal)7.355E+003;
			ONTable.DisabilitySupplement = (decimal)4.29E+003;
			ONTable.DisabilitySupplementBaseAmount = (decimal)2.513E+003;
			ONTable.EducationPartTimeRate = (decimal)1470.0E-001;
			ONTable.EducationFullTimeRate = (decimal)4900.0E-001;
			ONTable.TextBookPartTimeRate = (decimal).0E+000;
			ONTable.TextBookFullTimeRate = (decimal).0E+000;
			ONTable.EducationMaximumTransfer = (decimal)6.295E+003;
			ONTable.MedicalExpenseThreshold = (decimal)2.061E+003;
			ONTable.MedicalExpenseThresholdOtherDependants = (decimal)111070.0E-001;
			ONTable.AmountForYoungChildren = (decimal).0E+000;
			ONTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			ONTable.Province = 5;
			ONAmounts = ONTable;

			// ONPoliticalFirstLimit 3720.0E-001 is 372, matching Base2. ONPoliticalSecondLimit and
			// ONPoliticalMaximum are both 1240, matching Base3.
			ONPoliticalFirstLimit=(decimal)3720.0E-001;
			ONPoliticalSecondLimit=(decimal)1.24E+003;
			ONPoliticalMaximum=(decimal)1.24E+003;
			// The ON political tiers: Credit2 = 372 × 0.75 = 279, and Credit3 = 279 + (1240 − 372)
			// × 0.5 = 713.
			TProvincialPoliticalAmounts ONPoliticalTable = new TProvincialPoliticalAmounts();
			ONPoliticalTable.Base1 = (decimal).0E+000;
			ONPoliticalTable.Rate1 = (decimal).75E+000;
			ONPoliticalTable.Credit1 = (decimal).0E+000;
			ONPoliticalTable.Base2 = (decimal)3.72E+002;
			ONPoliticalTable.Rate2 = (decimal).005E+002;
			ONPoliticalTable.Credit2 = (decimal)2.79E+002;
			ONPoliticalTable.Base3 = (decimal)1.24E+003;
			ONPoliticalTable.Rate3 = (decimal).3333E+000;
			ONPoliticalTable.Credit3 = (decimal)7.13E+002;
			ONPoliticalContributions = ONPoliticalTable;

			ONAdoption=(decimal)1.1107E+004;
			ONOtherThanEligibleDividendTaxRate = (decimal)22.01E+000;
			ONDividendTaxRate=(decimal)225.0E-001;
			// ONFocusedFlowThroughShareRate and ONRIOFEligibleSharesRate are fractions (0.05).
			// ONRIOFEligibleSharesMaximum 25.0E+001 is 250.
			ONFocusedFlowThroughShareRate = (decimal)0.05E+000;
			ONRIOFEligibleSharesRate = (decimal)0.05E+000;
			ONRIOFEligibleSharesMaximum = (decimal)25.0E+001;
			ONBasicSalesTaxCredit = (decimal)100.0E+000;

			// ONBasicReduction is 210, and ONDependantReduction 38.9E+001 is 389.
			ONBasicReduction=(decimal)210.0E+000;
			ONDependantReduction=(decimal)38.9E+001;

			// Workplace Child Care
			ONWorkplaceChildTaxCreditRate = (decimal)5.0E+000;
			//Workplace Accessibility
			ONWorkplaceAccessibilityCreditRate=(decimal)15.0E+000;

			//School
			ONSchoolBusSafetyTaxCreditTaxRate = (decimal)0.0E+000;
			// ONUnder65Reduction 40.0E+002 is 4000.
			ONUnder65Reduction = (decimal)40.0E+002;
			{
				// The braces form a block that limits x1 to x4 to these lines. Their double values
				// are converted to decimal on assignment: 26290, 21032, 31548 and 26290, so
				// ONWithPartnerReduction equals ONOverSixtyFiveWithoutPartnerReduction. The
				// ONOver65… members set just after are different members with their own values
				// (24750 and 22000).
				double x1, x2, x3, x4;
				x1 = 2.629E+004;
				x2 = 2.1032E+004;
				x3 = 3.1548E+004;
				x4 = 2.629E+004;
				ONWithPartnerReduction=(decimal)x1;
				ONWithoutPartnerReduction=(decimal)x2;
				ONOverSixtyFiveWithPartnerReduction=(decimal)x3;
				ONOverSixtyFiveWithoutPartnerReduction=(decimal)x4;
			}
			// ONAdjustedFamilyIncomeRate is the fraction 0.02.
			ONAdjustedFamilyIncomeRate = (decimal)2.0E-002;
			ONOver65WithPartnerReduction=(decimal)2.475E+004;
			ONOver65WithoutPartnerReduction = (decimal)2.2E+004;
			// The two LSIF certificate amounts are both 375.
			ONLSIFTaxCreditCertificateA=(decimal)3.75E+002;
			ONLSIFTaxCreditCertificateB=(decimal)3.75E+002;

			// ChildrensActivityTaxRate 10 is percentage-scale.
			ChildrensActivityTaxRate = (decimal)10.0E+000;
			// ONWITBTable repeats the shared WITB values; IncomeLevelDisabilitySpouseJointSupp
			// 320.54E+002 is 32054, as in the others.
			TWITBAmounts ONWITBTable = new TWITBAmounts();

			ONWITBTable.Base1Single = (decimal)3.0E+003;
			ONWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
			ONWITBTable.Rate1Single = (decimal)25.0E+000;
			ONWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			ONWITBTable.Base2Single = (decimal)94.4E+002 / (decimal)10;
			ONWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			ONWITBTable.Base3Single = (decimal)1.0711E+004;
			ONWITBTable.Base3EligibleDepOrSpouse = (decimal)1.4791E+004;
			ONWITBTable.Rate2Single = (decimal)15.0E+000;
			ONWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			ONWITBTable.Base4 = (decimal)1.15E+003;
			ONWITBTable.Rate3 = (decimal)25.0E+000;
			ONWITBTable.WITBLimit = (decimal)4.72E+002;
			ONWITBTable.Base5Single = (decimal)1.7002E+004;
			ONWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
			ONWITBTable.Rate4Single = (decimal)15.0E+000;
			ONWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			ONWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
			ONWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
			ONWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)320.54E+002;
			ONWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
			ONWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
			ONWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
			ONWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
			ONWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
			ONWITBAmounts = ONWITBTable;

			// The ON property and sales tax constants: 6.0E+004 is 60000, 5.0E+004 is 50000,
			// 1.125E+003 is 1125, and 1.0E+003 is 1000.
			ONNetincomeforthePropertyTaxCreditConst1 = (decimal)6.0E+004;
			ONNetincomeforthePropertyTaxCreditConst2=(decimal)5.0E+004;
			ONPropertyandSalesTaxCreditConst1 = (decimal)1.125E+003;
			ONPropertyandSalesTaxCreditConst2=(decimal)1.0E+003;
			// ONStudentAmount is 0.25 × 100 = 25. ONLongTermCareRate 2.0E-001 is the fraction 0.2.
			ONStudentAmount = (decimal)25.0E-002 * 100;
			ONLongTermCareRate=(decimal)2.0E-001;
			// ONEnergyMaxAmount is 210. The under-65 and over-65 maxima are 683 and 421, with base
			// amounts 53 and 447.
			ONEnergyMaxAmount=(decimal)2.1E+002;
			ONUnderSixtyFiveMax=(decimal)6.83E+002;
			ONOverSixtyFiveMax=(decimal)4.21E+002;
			ONUnderSixtyFiveBaseAmount=(decimal)5.3E+001;
			ONOverSixtyFiveBaseAmount=(decimal)4.47E+002;
			// The ONHealthTable amounts chain together numerically. (25000 − 20000) × Level1Rate
			// 0.06 = 300 = Level2. 300 + (38500 − 36000) × 0.06 = 450 = Level3. 450 + (48600 −
			// 48000) × 0.25 = 600 = Level4. 600 + (72600 − 72000) × 0.25 = 750 = Level5. 750 +
			// (200600 − 200000) × 0.25 = 900 = HealthPremiumMax. Changing a rate or bound shifts
			// every later level.
			THealthPremiums ONHealthTable = new THealthPremiums();
			ONHealthTable.HealthPremiumLevel1 = (decimal).0E+000;
			ONHealthTable.HealthPremiumLevel2 = (decimal)3.0E+002;
			ONHealthTable.HealthPremiumLevel3 = (decimal)4.5E+002;
			ONHealthTable.HealthPremiumLevel4 = (decimal)6.0E+002;
			ONHealthTable.HealthPremiumLevel5 = (decimal)7.5E+002;
			ONHealthTable.HealthPremiumMax = (decimal)9.0E+002;

			// The premium rates are fractions: 0.06 for the first two levels and 0.25 for the
			// rest.
			ONHealthTable.HealthPremiumLevel1Rate = (decimal).06E+000;
			ONHealthTable.HealthPremiumLevel2Rate = (decimal).06E+000;
			ONHealthTable.HealthPremiumLevel3Rate = (decimal).25E+000;
			ONHealthTable.HealthPremiumLevel4Rate = (decimal).25E+000;
			ONHealthTable.HealthPremiumLevel5Rate = (decimal).25E+000;
			ONHealthTable.HealthPremiumtaxableIncomeMinimum = (decimal)2.0E+004;
			// HealthPremiumtaxableIncomeMaximum 20.06E+004 is 200600, which is 600 above the
			// Level5 minimum of 20.0E+004, that is 200000.
			ONHealthTable.HealthPremiumtaxableIncomeMaximum = (decimal)20.06E+004;
			ONHealthTable.HealthPremiumtaxableIncomeLevel1Maximum = (decimal)25.0E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel2Minimum = (decimal)36.0E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel2Maximum = (decimal)38.5E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel3Minimum = (decimal)48.0E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel3Maximum = (decimal)48.6E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel4Minimum = (decimal)72.0E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel4Maximum = (decimal)72.6E+003;
			ONHealthTable.HealthPremiumtaxableIncomeLevel5Minimum = (decimal)20.0E+004;
			ONHealthPremiums = ONHealthTable;

			// ONLSIF and ONROIF are both the fraction 0.05.
			ONLSIF=(decimal)0.05E+000;
			ONROIF=(decimal)0.05E+000;
			// The northern energy values: credits 137 and 210, and deduction amounts 3.6806E+004
			// (36806) and 4.7322E+004 (47322).
			ONNorthernEnergyCreditSingle = (decimal)137.0E+000;
			ONNorthernEnergyCreditMarriedDep = (decimal)210.0E+000;
			ONNorthernEnergyDeductionSingle=(decimal)3.6806E+004;
			ONNorthernEnergyDeductionMarriedDep=(decimal)4.7322E+004;
			//NB
			NBTaxIncomeThreshold=new int[]{0, 37150, 74300, 120796 };
			// The NB brackets: 37150 × 9.1% ≈ 3381; 3381 + 37150 × 12.1% ≈ 7876; 7876 + 46496 ×
			// 12.4% ≈ 13641.
			NBTaxTaxOnIncomeThreshold=new int[]{0, 3381, 7876, 13641 };
			// The + before two entries is unary plus and changes nothing; the array holds 9.1,
			// 12.1, 12.4 and 14.3.
			NBTaxRates=new decimal[]{(decimal)910.0E-002, + (decimal)1210.0E-002, (decimal)124E-001, + (decimal)143.0E-001 };
			// In NBTable, 8.953E+003 is 8953. The spouse and eligible-dependant bases are 8363,
			// with maximums of 7602.
			TProvincialAmounts NBTable = new TProvincialAmounts();
			NBTable.BasicPersonalAmount = (decimal)8.953E+003;
			NBTable.AgeAmountMaximum = (decimal)4371.0E+000;
			NBTable.AgeClawbackMinimum = (decimal)32543.0E+000;
			NBTable.AgeClawbackRate = (decimal)15.0E+000;
			NBTable.SpouseAmountBase = (decimal)8363.0E+000;
			NBTable.SpouseAmountMaximum = (decimal)7602.0E+000;
			NBTable.EligibleDependantBase = (decimal)8363.0E+000;
			NBTable.EligibleDependantMaximum = (decimal)7602.0E+000;
			NBTable.InfirmDependantAmountBase = (decimal)10227.0E+000;
			NBTable.InfirmDependantAmountMaximum = (decimal)4228.0E+000;
			NBTable.PensionIncomeAmount = (decimal)1.0E+003;
			NBTable.CaregiverAmountBase = (decimal)1.8667E+004;
			NBTable.CaregiverAmountMaximum = (decimal)4228.0E+000;
			NBTable.DisabilityAmount = (decimal)7248.0E+000;
			NBTable.DisabilitySupplement = (decimal)4228.0E+000;
			NBTable.DisabilitySupplementBaseAmount = (decimal)2476.0E+000;
			NBTable.EducationPartTimeRate = (decimal)1200.0E-001;
			NBTable.EducationFullTimeRate = (decimal)4000.0E-001;
			NBTable.TextBookPartTimeRate = (decimal).0E+000;
			NBTable.TextBookFullTimeRate = (decimal).0E+000;
			NBTable.EducationMaximumTransfer = (decimal)5.0E+003;
			NBTable.MedicalExpenseThreshold = (decimal)2.026E+003;
			NBTable.MedicalExpenseThresholdOtherDependants = (decimal)10.0E+003;
			NBTable.AmountForYoungChildren = (decimal).0E+000;
			NBTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			NBTable.Province = 7;
			NBAmounts = NBTable;
			// NBPoliticalTable.Base2 is 2000 / 10 = 200, with the int 10 converted to decimal for
			// the division. Credit2 = 200 × 0.75 = 150, and Credit3 = 150 + (550 − 200) × 0.5 =
			// 325, equal to 0.325E+003.
			TProvincialPoliticalAmounts NBPoliticalTable = new TProvincialPoliticalAmounts();
			NBPoliticalTable.Base1 = (decimal).0E+000;
			NBPoliticalTable.Rate1 = (decimal).75E+000;
			NBPoliticalTable.Credit1 = (decimal).0E+000;
			NBPoliticalTable.Base2 = (decimal)2.0E+003 / 10;
			NBPoliticalTable.Rate2 = (decimal).005E+002;
			NBPoliticalTable.Credit2 = (decimal)1.5E+002;
			NBPoliticalTable.Base3 = (decimal)5.5E+002;
			NBPoliticalTable.Rate3 = (decimal).3333E+000;
			NBPoliticalTable.Credit3 = (decimal)0.325E+003;
			NBPoliticalContributions = NBPoliticalTable;

			// 4127E-002 is 41.27 and 53E-001 is 5.3. The NB dividend rates are percentage-scale.
			NBOtherThanEligibleDividendTaxRate = (decimal)4127E-002;
			NBDividendTaxRate=(decimal)26.50E+000;
			NBDividendTaxCreditRate = (decimal)53E-001;
			NBDividendTaxCreditRate2=(decimal)1200.0E-002;
			NBOverseasEmploymentTaxCreditRate=(decimal)57.0E+000;
			NBMinimumTaxCarryOverRate=(decimal)57.0E+000;
			// NBReductionMaximum 109E+001 is 1090, twice NBReductionClaim (545).
			// NBLowIncomeBaseAmount is 14941 and NBLowIncomeRate is 3.
			NBReductionClaim=(decimal)545.0E+000;
			NBReductionMaximum=(decimal)109E+001;
			NBLowIncomeBaseAmount=(decimal)14941;
			NBLowIncomeRate=(decimal)3E+000;
			// The NB political limits 200 and 550 repeat Base2 and Base3 of NBPoliticalTable.
			NBPoliticalFirstLimit=(decimal)2E+002;
			NBPoliticalSecondLimit=(decimal)55E+001;
			NBHomeEnergyAssistanceProgram=(decimal)1E+002;

			// NBWITBTable writes the shared WITB values as plain integer literals (1714, 10711,
			// 472 and so on), while other regions write them in exponent form.
			TWITBAmounts NBWITBTable = new TWITBAmounts();
			NBWITBTable.Base1Single = (decimal)3.0E+003;
			NBWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
			NBWITBTable.Rate1Single = (decimal)25.0E+000;
			NBWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			NBWITBTable.Base2Single = (decimal)9.44E+002;
			NBWITBTable.Base2EligibleDepOrSpouse = (decimal)1714;
			NBWITBTable.Base3Single = (decimal)10711;
			NBWITBTable.Base3EligibleDepOrSpouse = (decimal)14791;
			NBWITBTable.Rate2Single = (decimal)15.0E+000;
			NBWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			NBWITBTable.Base4 = (decimal)1.15E+003;
			NBWITBTable.Rate3 = (decimal)25.0E+000;
			NBWITBTable.WITBLimit = (decimal)472;
			NBWITBTable.Base5Single = (decimal)17002;
			NBWITBTable.Base5EligibleDepOrSpouse = (decimal)26216;
			NBWITBTable.Rate4Single = (decimal)15.0E+000;
			NBWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			NBWITBTable.IncomeLevelDisabilitySupp = (decimal)19867;
			NBWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)28954;
			NBWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)32054;
			NBWITBTable.AdjFamilyNetIncome1 = (decimal)17005;
			NBWITBTable.AdjFamilyNetIncome2 = (decimal)26218;
			NBWITBTable.AdjFamilyNetIncome3 = (decimal)20149;
			NBWITBTable.AdjFamilyNetIncome4 = (decimal)29363;
			NBWITBTable.AdjFamilyNetIncome5 = (decimal)32510;
			NBWITBAmounts = NBWITBTable;

			// NBSmallBusinessInvestorTaxCredit 75.0E+003 is 75000, and NBDonationsGiftsRate
			// 1795.0E-002 is 17.95.
			NBSmallBusinessInvestorTaxCredit = (decimal)75.0E+003;
			NBLabourSponsoredCredit = new decimal[] { (decimal).2E+000, (decimal)2.0E+003 };
			NBDonationsGiftsRate = (decimal)1795.0E-002;
			// The NS brackets, five of them: 29590 × 8.79% ≈ 2601; + 29590 × 14.95% ≈ 7025; +
			// 33820 × 16.67% ≈ 12662; + 57000 × 17.5% ≈ 22637.
			NSTaxIncomeThreshold=new int[]{0, 29590, 59180, 93000, 150000 };
			NSTaxTaxOnIncomeThreshold=new int[]{0, 2601, 7025, 12662, 22637 };
			// The + signs are unary plus; the rates are 8.79, 14.95, 16.67, 17.5 and 21.
			NSTaxRates=new decimal[]{(decimal)879.0E-002, + (decimal)1495.0E-002, + (decimal)1667.0E-002, + (decimal)175.0E-001, (decimal)21.0E+000 };
			// 77.0E-001 is 7.7, 885.0E-002 is 8.85, and 575.0E-001 is 57.5.
			NSDividendTaxCreditRate=(decimal)77.0E-001;
			NSDividendTaxCreditRate2=(decimal)885.0E-002;
			NSOverseasEmploymentTaxCreditRate=(decimal)575.0E-001;
			NSMinimumTaxCarryOverRate=(decimal)575.0E-001;
			// In NSTable, InfirmDependantAmountBase equals BasicPersonalAmount (8481).
			// AmountForYoungChildren is 100, as in PETable.
			TProvincialAmounts NSTable = new TProvincialAmounts();
			NSTable.BasicPersonalAmount = (decimal)8.481E+003;
			NSTable.AgeAmountMaximum = (decimal)41.41E+002;
			NSTable.AgeClawbackMinimum = (decimal)30.828E+003;
			NSTable.AgeClawbackRate = (decimal)15.0E+000;
			NSTable.SpouseAmountBase = (decimal)7.921E+003;
			NSTable.SpouseAmountMaximum = (decimal)72.01E+002;
			NSTable.EligibleDependantBase = (decimal)7.921E+003;
			NSTable.EligibleDependantMaximum = (decimal)72.01E+002;
			NSTable.InfirmDependantAmountBase = (decimal)8.481E+003;
			NSTable.InfirmDependantAmountMaximum = (decimal)2.798E+003;
			NSTable.PensionIncomeAmount = (decimal)1.173E+003;
			NSTable.CaregiverAmountBase = (decimal)18.575E+003;
			NSTable.CaregiverAmountMaximum = (decimal)4.898E+003;
			NSTable.DisabilityAmount = (decimal)5.035E+003;
			NSTable.DisabilitySupplement = (decimal)3449.0E+000;
			NSTable.DisabilitySupplementBaseAmount = (decimal)2346.0E+000;
			NSTable.EducationPartTimeRate = (decimal)6.0E+001;
			NSTable.EducationFullTimeRate = (decimal)2.0E+002;
			NSTable.TextBookPartTimeRate = (decimal).0E+000;
			NSTable.TextBookFullTimeRate = (decimal).0E+000;
			NSTable.EducationMaximumTransfer = (decimal)5.0E+003;
			NSTable.MedicalExpenseThreshold = (decimal)1.637E+003;
			NSTable.MedicalExpenseThresholdOtherDependants = (decimal)10.0E+003;
			NSTable.AmountForYoungChildren = (decimal)1.0E+002;
			NSTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			NSTable.Province = 8;
			NSAmounts = NSTable;
			// NSPoliticalFirstLimit 100 and NSPoliticalSecondLimit 550 repeat Base2 and Base3 of
			// the table below.
			NSPoliticalFirstLimit=(decimal)1.0E+002;
			NSPoliticalSecondLimit=(decimal)5.5E+002;
			// The NS political tiers match BC: a credit of 75 at 100 and of 300 at 550.
			TProvincialPoliticalAmounts NSPoliticalTable = new TProvincialPoliticalAmounts();
			NSPoliticalTable.Base1 = (decimal).0E+000;
			NSPoliticalTable.Rate1 = (decimal).75E+000;
			NSPoliticalTable.Credit1 = (decimal).0E+000;
			NSPoliticalTable.Base2 = (decimal)1.0E+002;
			NSPoliticalTable.Rate2 = (decimal).005E+002;
			NSPoliticalTable.Credit2 = (decimal)0.75E+002;
			NSPoliticalTable.Base3 = (decimal)5.50E+002;
			NSPoliticalTable.Rate3 = (decimal).3333E+000;
			NSPoliticalTable.Credit3 = (decimal)3.00E+002;
			NSPoliticalContributions = NSPoliticalTable;
			// NSOtherThanEligibleDividendTaxRate .3044E+002 is 30.44, NSDividendTaxRate .385E+002
			// is 38.5, and NSIncomeTaxRate 5.775E+001 is 57.75.
			NSChildrensSportandRecExpense=(decimal)5.0E+002;
			NSOtherThanEligibleDividendTaxRate = (decimal).3044E+002;
			NSDividendTaxRate=(decimal).385E+002;
			NSIncomeTaxRate=(decimal)5.775E+001;
			// The NS surtax base is 10000 and its rate 10. The low-income credit is 300, the
			// dependant credit 165, the base amount 15000 and the rate 5.
			NSSurtaxBase=(decimal)1.0E+004;
			NSSurtaxRate=(decimal)10.0E+000;
			NSLowIncomeCredit=(decimal)3.0E+002;
			NSDependantCredit=(decimal)1.65E+002;
			NSLowIncomeBaseAmount=(decimal)1.5E+004;
			NSLowIncomeRate=(decimal)5E+000;
			// The NS credits: equity limit 17500, graduate credit 2000, firefighter credit 500 and
			// labour-sponsored credit 2000.
			NSEquityTaxCreditLimit=(decimal)1.75E+004;
			NSGraduateTaxCredit=(decimal)2.0E+003;
			NSFirefighterTaxCredit=(decimal)5.0E+002;
			NSLabourSponsoredVentureTaxCredit=(decimal)2000.0E+000;
			NSPostSecondaryGraduateTaxCreditClaimAmount=(decimal)2000.0E+000;
			// NSGraduateRetentionCollege 12.50E+002 is 1250, half the university amount of 2500.
			// NSPriorYearGraduateRetention has 0 at index 0, followed by the same 2500 and 1250.
			NSGraduateRetentionUniversity=(decimal)2500.0E+000;
			NSGraduateRetentionCollege=(decimal)12.50E+002;
			NSPriorYearGraduateRetention = new decimal[] { (decimal).0E+000, (decimal)25.0E+002, (decimal)12.5E+002 };

			// NSWITBTable holds the shared WITB values.
			TWITBAmounts NSWITBTable = new TWITBAmounts();

			NSWITBTable.Base1Single = (decimal)30.0E+002;
			NSWITBTable.Base1EligibleDepOrSpouse = (decimal)30.0E+002;
			NSWITBTable.Rate1Single = (decimal)25.0E+000;
			NSWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			NSWITBTable.Base2Single = (decimal)9.44E+002;
			NSWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			NSWITBTable.Base3Single = (decimal)1.0711E+004;
			NSWITBTable.Base3EligibleDepOrSpouse = (decimal)1.4791E+004;
			NSWITBTable.Rate2Single = (decimal)15.0E+000;
			NSWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			NSWITBTable.Base4 = (decimal)1.15E+003;
			NSWITBTable.Rate3 = (decimal)25.0E+000;
			NSWITBTable.WITBLimit = (decimal)4.72E+002;
			NSWITBTable.Base5Single = (decimal)1.7002E+004;
			NSWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
			NSWITBTable.Rate4Single = (decimal)15.0E+000;
			NSWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			NSWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
			NSWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
			NSWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)320.54E+002;
			NSWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
			NSWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
			NSWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
			NSWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
			NSWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
			NSWITBAmounts = NSWITBTable;

			//PEI
			PETaxIncomeThreshold = new int[] { 0, 31984, 63969 };
			// The PE brackets: 31984 × 9.8% ≈ 3134; 3134 + (63969 − 31984) × 13.8% ≈ 7548. Here
			// 138.00E-001 is 13.8.
			PETaxTaxOnIncomeThreshold = new int[] { 0, 3134, 7548 };
			PETaxRates=new decimal[]{(decimal)9.8E+000, (decimal)138.00E-001, (decimal)1.67E+001 };
			// PEDividendTaxCreditRate 10.0E-001 is 1.0, and PEDividendTaxCreditRate2 .105E+002 is
			// 10.5.
			PEDividendTaxCreditRate=(decimal)10.0E-001;
			PEDividendTaxCreditRate2=(decimal).105E+002;
			PEOverseasEmploymentTaxCreditRate=(decimal)575.0E-001;
			PEMinimumTaxCarryOverRate=(decimal)575.0E-001;
			PEPoliticalFirstLimit=(decimal)1.0E+002;
			PEPoliticalSecondLimit=(decimal)5.5E+002;
			// In PETable, the eligible-dependant base and maximum (6923, 6294) differ from the
			// spouse ones (7201, 6546), unlike every other provincial table here, where they
			// match.
			TProvincialAmounts PETable = new TProvincialAmounts();
			PETable.BasicPersonalAmount = (decimal)7.708E+003;
			PETable.AgeAmountMaximum = (decimal)3764.0E+000;
			PETable.AgeClawbackMinimum = (decimal)28019.0E+000;
			PETable.AgeClawbackRate = (decimal)15.0E+000;
			PETable.SpouseAmountBase = (decimal)7.201E+003;
			PETable.SpouseAmountMaximum = (decimal)6546.0E+000;
			PETable.EligibleDependantBase = (decimal)6.923E+003;
			PETable.EligibleDependantMaximum = (decimal)6294.0E+000;
			PETable.InfirmDependantAmountBase = (decimal)7.412E+003;
			PETable.InfirmDependantAmountMaximum = (decimal)2446.0E+000;
			PETable.PensionIncomeAmount = (decimal)1.0E+003;
			PETable.CaregiverAmountBase = (decimal)14399.0E+000;
			PETable.CaregiverAmountMaximum = (decimal)2446.0E+000;
			PETable.DisabilityAmount = (decimal)6890.0E+000;
			PETable.DisabilitySupplement = (decimal)4019.0E+000;
			PETable.DisabilitySupplementBaseAmount = (decimal)2354.0E+000;
			PETable.EducationPartTimeRate = (decimal)12.0E+001;
			PETable.EducationFullTimeRate = (decimal)4.0E+002;
			PETable.TextBookPartTimeRate = (decimal).0E+000;
			PETable.TextBookFullTimeRate = (decimal).0E+000;
			PETable.EducationMaximumTransfer = (decimal)5.0E+003;
			PETable.MedicalExpenseThreshold = (decimal)1.678E+003;
			PETable.MedicalExpenseThresholdOtherDependants = (decimal)10.0E+003;
			PETable.AmountForYoungChildren = (decimal)1.0E+002;
			PETable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			PETable.Province = 9;
			PEAmounts = PETable;

			// The PE political tiers match BC and NS.
			TProvincialPoliticalAmounts PEPoliticalTable = new TProvincialPoliticalAmounts();
			PEPoliticalTable.Base1 = (decimal).0E+000;
			PEPoliticalTable.Rate1 = (decimal).75E+000;
			PEPoliticalTable.Credit1 = (decimal).0E+000;
			PEPoliticalTable.Base2 = (decimal)1.0E+002;
			PEPoliticalTable.Rate2 = (decimal).005E+002;
			PEPoliticalTable.Credit2 = (decimal)0.75E+002;
			PEPoliticalTable.Base3 = (decimal)5.50E+002;
			PEPoliticalTable.Rate3 = (decimal).3333E+000;
			PEPoliticalTable.Credit3 = (decimal)3.00E+002;
			PEPoliticalContributions = PEPoliticalTable;

			
			// PEOtherThanEligibleDividendTaxRate .3611E+002 is 36.11, and PEDividendTaxRate
			// .050E+002 is 5.
			PEOtherThanEligibleDividendTaxRate = (decimal).3611E+002;
			PEDividendTaxRate=(decimal).050E+002;
            // The PE surtax base is 12500 and its rate 10. PESurtaxRedClaim is 250, and
            // PEChildRedClaim is 2000 / 10 = 200.
            PESurtaxBase=(decimal)1.25E+004;
			PESurtaxRate=(decimal)10.0E+000;
			PESurtaxRedClaim=(decimal)25.0E+001;
			PEChildRedClaim=(decimal)20.0E+002 / (decimal)10;
			PELowIncomeBaseAmount=(decimal)1.5E+004;
			PELowIncomeRate=(decimal)5E+000;
			// PEWITBTable holds the shared WITB values.
			TWITBAmounts PEWITBTable = new TWITBAmounts();

			PEWITBTable.Base1Single = (decimal)30.0E+002;
			PEWITBTable.Base1EligibleDepOrSpouse = (decimal)30.0E+002;
			PEWITBTable.Rate1Single = (decimal)25.0E+000;
			PEWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			PEWITBTable.Base2Single = (decimal)9.44E+002;
			PEWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			PEWITBTable.Base3Single = (decimal)1.0711E+004;
			PEWITBTable.Base3EligibleDepOrSpouse = (decimal)1.4791E+004;
			PEWITBTable.Rate2Single = (decimal)15.0E+000;
			PEWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			PEWITBTable.Base4 = (decimal)1.15E+003;
			PEWITBTable.Rate3 = (decimal)25.0E+000;
			PEWITBTable.WITBLimit = (decimal)4.72E+002;
			PEWITBTable.Base5Single = (decimal)1.7002E+004;
			PEWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
			PEWITBTable.Rate4Single = (decimal)15.0E+000;
			PEWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			PEWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
			PEWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
			PEWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)320.54E+002;
			PEWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
			PEWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
			PEWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
			PEWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
			PEWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
			PEWITBAmounts = PEWITBTable;

			// PEEquityTaxCreditMax is 700000 / 100 = 7000.
			PEEquityTaxCreditMax = (decimal)7.0E+005 / (decimal)100;
			//NF
			NFTaxIncomeThreshold = new int[] { 0, 31904, 63807 };
			// The NF brackets: 31904 × 7.7% ≈ 2457; 2457 + 31903 × 12.5% ≈ 6444. The rates are
			// 7.7, 12.5 and 13.3.
			NFTaxTaxOnIncomeThreshold = new int[] { 0, 2457, 6444 };
			NFTaxRates=new decimal[]{(decimal)7.70E+000, (decimal)12.50E+000, (decimal)13.30E+000 };
			// NF has three dividend credit rates, 5, 11 and 11; 110.0E-001 and 11.0E+000 are the
			// same value written two ways.
			NFDividendTaxCreditRate=(decimal).050E+002;
			NFDividendTaxCreditRate2=(decimal)110.0E-001;
			NFDividendTaxCreditRate3=(decimal)11.0E+000;
			NFOverseasEmploymentTaxCreditRate=(decimal)513.0E-001;
			NFMinimumTaxCarryOverRate=(decimal)513.0E-001;
			// In NFTable, InfirmDependantAmountBase equals BasicPersonalAmount (7989). 51.0E+002
			// is 5100 and 65.28E+002 is 6528.
			TProvincialAmounts NFTable = new TProvincialAmounts();
			NFTable.BasicPersonalAmount = (decimal)7.989E+003;
			NFTable.AgeAmountMaximum = (decimal)51.0E+002;
			NFTable.AgeClawbackMinimum = (decimal)27.948E+003;
			NFTable.AgeClawbackRate = (decimal)15.0E+000;
			NFTable.SpouseAmountBase = (decimal)7.181E+003;
			NFTable.SpouseAmountMaximum = (decimal)65.28E+002;
			NFTable.EligibleDependantBase = (decimal)7.181E+003;
			NFTable.EligibleDependantMaximum = (decimal)65.28E+002;
			NFTable.InfirmDependantAmountBase = (decimal)7.989E+003;
			NFTable.InfirmDependantAmountMaximum = (decimal)2.537E+003;
			NFTable.PensionIncomeAmount = (decimal)1.0E+003;
			NFTable.CaregiverAmountBase = (decimal)1.4936E+004;
			NFTable.CaregiverAmountMaximum = (decimal)2.537E+003;
			NFTable.DisabilityAmount = (decimal)5.391E+003;
			NFTable.DisabilitySupplement = (decimal)2.537E+003;
			NFTable.DisabilitySupplementBaseAmount = (decimal)2156.0E+000;
			NFTable.EducationPartTimeRate = (decimal)600.0E-001;
			NFTable.EducationFullTimeRate = (decimal)2000.0E-001;
			NFTable.TextBookPartTimeRate = (decimal).0E+000;
			NFTable.TextBookFullTimeRate = (decimal).0E+000;
			NFTable.EducationMaximumTransfer = (decimal)5.0E+003;
			NFTable.MedicalExpenseThreshold = (decimal)1.74E+003;
			NFTable.MedicalExpenseThresholdOtherDependants = (decimal)1.0E+004;
			NFTable.AmountForYoungChildren = (decimal).0E+000;
			NFTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			NFTable.Province = 10;
			NFAmounts = NFTable;
			// NFSurtaxBase1 and NFSurtaxRate1 are both zero.
			NFSurtaxBase1=(decimal).0E+000;
			NFSurtaxRate1=(decimal).0E+000;
			// Newfoundland and Labrador Research and Development Credit
			NFRandDCreditRate=(decimal).15E+000;
			// The NF political limits 100 and 550 repeat the table's Base2 and Base3. From Credit3
			// (300) at a Rate3 of 0.3333, NFPoliticalMaximum 500 is reached at 550 + 200 / 0.3333
			// ≈ 1150.
			NFPoliticalFirstLimit=(decimal)1.0E+002;
			NFPoliticalSecondLimit=(decimal)5.5E+002;
			NFPoliticalMaximum = (decimal)5.0E+002;
			TProvincialPoliticalAmounts NFPoliticalTable = new TProvincialPoliticalAmounts();
			NFPoliticalTable.Base1 = (decimal).0E+000;
			NFPoliticalTable.Rate1 = (decimal).75E+000;
			NFPoliticalTable.Credit1 = (decimal).0E+000;
			NFPoliticalTable.Base2 = (decimal)1.0E+002;
			NFPoliticalTable.Rate2 = (decimal).005E+002;
			NFPoliticalTable.Credit2 = (decimal)75.0E+000;
			NFPoliticalTable.Base3 = (decimal)5.5E+002;
			NFPoliticalTable.Rate3 = (decimal).3333E+000;
			NFPoliticalTable.Credit3 = (decimal)3.00E+002;
			NFPoliticalContributions = NFPoliticalTable;
			// NFAdoption is 10782, NFResortCredit 50000, and NFLSVCC the fraction 0.2.
			NFAdoption = (decimal)1.0782E+004;
			NFResortCredit=(decimal)5.0E+004;
			NFLSVCC = (decimal).2E+000;
			// The NF dividend values: .3783000E+002 is 37.83, .250E+002 is 25, and .3142E+002 is
			// 31.42.
			NFOtherThanEligibleDividendTaxRate = (decimal).3783000E+002;
			NFDividendTaxRate=(decimal).250E+002;
			NFDividendTaxRate2 = (decimal).3142E+002;
			// The NF reduction claims 572 and 288 add up to the 860 maximum. The low-income bases
			// are 27348 and 16343, with a rate of 16.
			NFReductionClaim=(decimal)5.72E+002;
			NFReductionClaim2=(decimal)2.88E+002;
			NFReductionMaximum=(decimal)8.6E+002;
			NFLowIncomeBaseAmount=(decimal)27.348E+003;
			NFLowIncomeBaseAmount2 = (decimal)16.343E+003;
			NFLowIncomeRate = (decimal)16.0E+000;

			// NFWITBTable holds the shared WITB values; 0.3E+004 is 3000, and 94.4E+002 / 10 is
			// 944.
			TWITBAmounts NFWITBTable = new TWITBAmounts();
			NFWITBTable.Base1Single = (decimal)0.3E+004;
			NFWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
			NFWITBTable.Rate1Single = (decimal)25.0E+000;
			NFWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			NFWITBTable.Base2Single = (decimal)94.4E+002 / (decimal)10;
			NFWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			NFWITBTable.Base3Single = (decimal)1.0711E+004;
			NFWITBTable.Base3EligibleDepOrSpouse = (decimal)14791.0E+000;
			NFWITBTable.Rate2Single = (decimal)15.0E+000;
			NFWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			NFWITBTable.Base4 = (decimal)1.15E+003;
			NFWITBTable.Rate3 = (decimal)25.0E+000;
			NFWITBTable.WITBLimit = (decimal)472.0E+000;
			NFWITBTable.Base5Single = (decimal)1.7002E+004;
			NFWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
			NFWITBTable.Rate4Single = (decimal)15.0E+000;
			NFWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			NFWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
			NFWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
			NFWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)320.54E+002;
			NFWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
			NFWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
			NFWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
			NFWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
			NFWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
			NFWITBAmounts = NFWITBTable;

			NFLabourSponsoredCredit = new decimal[] { (decimal).2E+000, (decimal)2.0E+003 };
			//NT
			NTTaxIncomeThreshold=new int[]{0, 37626, 75253, 122345 };
			// The NT brackets: 37626 × 5.9% ≈ 2220; + 37627 × 8.6% ≈ 5456; + 47092 × 12.2% ≈
			// 11201.
			NTTaxTaxOnIncomeThreshold=new int[]{0, 2220, 5456, 11201 };
			NTTaxRates=new decimal[]{(decimal)5.9E+000, (decimal)8.6E+000, (decimal)12.2E+000, (decimal)14.05E+000 };
			NTDividendTaxCreditRate=(decimal)6.0E+000;
			NTDividendTaxCreditRate2=(decimal)1150.0E-002;
			NTOverseasEmploymentTaxCreditRate=(decimal)450.0E-001;
			NTMinimumTaxCarryOverRate=(decimal)450.0E-001;
			// The NT cost-of-living arrays repeat the bracket scheme on a smaller scale: 12000 ×
			// 2.6% = 312, and 312 + 36000 × 1.25% = 762, with 1.0 as the third rate.
			// NTCostOfLivingMaximum is 942.
			NTCostOfLivingIncomeThreshold=new int[]{0, 12000, 48000 };
			NTCostOfLivingTaxOnIncomeThreshold=new int[]{0, 312, 762 };
			NTCostOfLivingRates=new decimal[]{(decimal)2.6E+000, (decimal)1.25E+000, (decimal)1.0E+000 };
			NTCostOfLivingMaximum=(decimal)942.0E+000;
			NTCostOfLivingBasicSupplement=(decimal)350.0E+000;
			NTPoliticalFirstLimit=(decimal)1.0E+002;
			// NTLSVCCTCRate1 and NTLSVCCTCRate2 are percentage-scale (15, 30), while
			// NULSVCCTCRate1 and NULSVCCTCRate2 below hold the same rates as fractions (0.15,
			// 0.3).
			NTCostOfSharesLimit=(decimal)5.0E+003;
			NTLSVCCTCRate1=(decimal)15.0E+000;
			NTLSVCCTCRate2=(decimal)30.0E+000;
			NTRCITCAnnualLimit = (decimal)3.0E+004;
			// T1129Rate 15.0E-002 is the fraction 0.15.
			T1129Rate=(decimal)15.0E-002;
			// NTWITBTable holds the shared WITB values and writes
			// IncomeLevelDisabilitySpouseJointSupp as 32054.0E+000.
			TWITBAmounts NTWITBTable = new TWITBAmounts();
			NTWITBTable.Base1Single = (decimal)3.0E+003;
			NTWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
			NTWITBTable.Rate1Single = (decimal)25.0E+000;
			NTWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
			NTWITBTable.Base2Single = (decimal)9.44E+002;
			NTWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
			NTWITBTable.Base3Single = (decimal)1.0711E+004;
			NTWITBTable.Base3EligibleDepOrSpouse = (decimal)14791.0E+000;
			NTWITBTable.Rate2Single = (decimal)15.0E+000;
			NTWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
			NTWITBTable.Base4 = (decimal)1.15E+003;
			NTWITBTable.Rate3 = (decimal)25.0E+000;
			NTWITBTable.WITBLimit = (decimal)472.0E+000;
			NTWITBTable.Base5Single = (decimal)1.7002E+004;
			NTWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
			NTWITBTable.Rate4Single = (decimal)15.0E+000;
			NTWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			NTWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
			NTWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
			NTWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)32054.0E+000;
			NTWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
			NTWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
			NTWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
			NTWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
			NTWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
			NTWITBAmounts = NTWITBTable;

			// In NTTable, 12.919E+003 (12919) fills the personal, spouse and eligible-dependant
			// amounts. MedicalExpenseThresholdOtherDependants is 50000 / 10 = 5000, the lowest
			// such value among the provincial tables here.
			TProvincialAmounts NTTable = new TProvincialAmounts();
			NTTable.BasicPersonalAmount = (decimal)12.919E+003;
			NTTable.AgeAmountMaximum = (decimal)6319.0E+000;
			NTTable.AgeClawbackMinimum = (decimal)32961.0E+000;
			NTTable.AgeClawbackRate = (decimal)15.0E+000;
			NTTable.SpouseAmountBase = (decimal)12.919E+003;
			NTTable.SpouseAmountMaximum = (decimal)12.919E+003;
			NTTable.EligibleDependantBase = (decimal)12.919E+003;
			NTTable.EligibleDependantMaximum = (decimal)12.919E+003;
			NTTable.InfirmDependantAmountBase = (decimal)10358.0E+000;
			NTTable.InfirmDependantAmountMaximum = (decimal)4282.0E+000;
			NTTable.PensionIncomeAmount = (decimal)1.0E+003;
			NTTable.CaregiverAmountBase = (decimal)18906.0E+000;
			NTTable.CaregiverAmountMaximum = (decimal)4282.0E+000;
			NTTable.DisabilityAmount = (decimal)10476.0E+000;
			NTTable.DisabilitySupplement = (decimal)42820.0E-001;
			NTTable.DisabilitySupplementBaseAmount = (decimal)2508.0E+000;
			NTTable.EducationPartTimeRate = (decimal)12.0E+001;
			NTTable.EducationFullTimeRate = (decimal)4.0E+002;
			NTTable.TextBookPartTimeRate = (decimal).0E+000;
			NTTable.TextBookFullTimeRate = (decimal).0E+000;
			NTTable.EducationMaximumTransfer = (decimal)5.0E+003;
			NTTable.MedicalExpenseThreshold = (decimal)2.052E+003;
			NTTable.MedicalExpenseThresholdOtherDependants = (decimal)50.0E+003 / (decimal)10;
			NTTable.AmountForYoungChildren = (decimal).0E+000;
			NTTable.VolunteerFireFighterTaxCredit = (decimal).0E+000;
			NTTable.Province = 12;
			NTAmounts = NTTable;
			// The NT political table has a different shape: Base1 100, Rate1 .05E+001 (0.5) and
			// Credit1 100, with tiers two and three all zero. NUPoliticalTable below has the same
			// shape.
			TProvincialPoliticalAmounts NTPoliticalTable = new TProvincialPoliticalAmounts();
			NTPoliticalTable.Base1 = (decimal)1.0E+002;
			NTPoliticalTable.Rate1 = (decimal).05E+001;
			NTPoliticalTable.Credit1 = (decimal)1.0E+002;
			NTPoliticalTable.Base2 = (decimal).0E+000;
			NTPoliticalTable.Rate2 = (decimal).0E+000;
			NTPoliticalTable.Credit2 = (decimal).0E+000;
			NTPoliticalTable.Base3 = (decimal).0E+000;
			NTPoliticalTable.Rate3 = (decimal).0E+000;
			NTPoliticalTable.Credit3 = (decimal).0E+000;
			NTPoliticalContributions = NTPoliticalTable;
			// 3.0E+004 is 30000, the same as NTRCITCAnnualLimit.
			NTUnusedRiskCapitalInvestmentTaxCreditLimit=(decimal)3.0E+004;
			NTFamilyTaxBenefitRate=(decimal)3.0E+004;

			// The NU brackets: 39612 × 4% ≈ 1584; + 39612 × 7% ≈ 4357; + 49576 × 9% ≈ 8819. 128800
			// is also the top federal threshold.
			NUTaxIncomeThreshold=new int[]{0, 39612, 79224, 128800};
			NUTaxTaxOnIncomeThreshold=new int[]{0, 1584, 4357, 8819};
			NUTaxRates=new decimal[]{(decimal)4.0E+000, (decimal)7.0E+000, (decimal)9.0E+000, (decimal)11.5E+000 };
			// 58.0E-001 is 5.8, and .45E+002 and .045E+003 are both 45.
			NUDividendTaxCreditRate=(decimal)4.0E+000;
			NUDividendTaxCreditRate2=(decimal)58.0E-001;
			NUOverseasEmploymentTaxCreditRate=(decimal).45E+002;
			NUMinimumTaxCarryOverRate=(decimal).045E+003;
			NUOtherThanEligibleDividendTaxRate = (decimal)20.0E+000;
			// Multiplying or dividing after the cast gives: NUDividendTaxRate 2.0 × 10 = 20,
			// NUCostOfLivingRates 20 / 10 = 2, NUCostOfLivingMaximum 12000 / 10 = 1200,
			// NUCostOfLivingSupplementIncomeThreshold 6000 × 10 = 60000,
			// NUCostOfLivingSupplementRate 2, and NUCostOfLivingSupplementMaximim 25.512 × 10 =
			// 255.12.
			NUDividendTaxRate=(decimal)20.0E-001 * 10;
			NUCostOfLivingRates=(decimal)2.0E+001 / 10;
			NUCostOfLivingMaximum=(decimal)120.0E+002 / 10;
			NUCostOfLivingSupplementIncomeThreshold=(decimal)6.0E+003 * 10;
			NUCostOfLivingSupplementRate=(decimal)2.0E+001 / 10;
			NUCostOfLivingSupplementMaximim = (decimal)25.512E+000 * 10;
			NUPoliticalFirstLimit=(decimal)1.0E+002;
			NUCostOfSharesLimit=(decimal)5.0E+003;
			NULSVCCTCRate1=(decimal).15E+000;
			NULSVCCTCRate2=(decimal).3E+000;
			NURCITCAnnualLimit = (decimal)3.0E+004;
			// NUWITBTable has its own values, but the cut-offs keep the same relation with Rate2
			// values of 4 and 8: 20402 + 592 / 0.04 = 35202 = AdjFamilyNetIncome1, and 26012 +
			// 1183 / 0.08 ≈ 40800 = AdjFamilyNetIncome2.
			TWITBAmounts NUWITBTable = new TWITBAmounts();
			NUWITBTable.Base1Single = (decimal)6.0E+003;
			NUWITBTable.Base1EligibleDepOrSpouse = (decimal)6.0E+003;
			NUWITBTable.Rate1Single = (decimal)5E+000;
			NUWITBTable.Rate1EligibleDepOrSpouse = (decimal)1E+001;
			NUWITBTable.Base2Single = (decimal)5.920E+002;
			NUWITBTable.Base2EligibleDepOrSpouse = (decimal)1.183E+003;
			NUWITBTable.Base3Single = (decimal)204.02E+002;
			NUWITBTable.Base3EligibleDepOrSpouse = (decimal)260.12E+002;			
			NUWITBTable.Rate2Single = (decimal)4E+000;
			NUWITBTable.Rate2EligibleDepOrSpouse = (decimal)8E+000;
			NUWITBTable.Base4 = (decimal)4.8E+003;
			NUWITBTable.Rate3 = (decimal)25E+000;
			NUWITBTable.WITBLimit = (decimal)2.96E+002;
			NUWITBTable.Base5Single = (decimal)351.93E+002;
			NUWITBTable.Base5EligibleDepOrSpouse = (decimal)408.03E+002;
			NUWITBTable.Rate4Single = (decimal)15.0E+000;
			NUWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
			NUWITBTable.IncomeLevelDisabilitySupp = (decimal)3.6654E+004;
			NUWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)421.87E+002;
			NUWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)441.34E+002;
			NUWITBTable.AdjFamilyNetIncome1 = (decimal)3.5202E+004;
			NUWITBTable.AdjFamilyNetIncome2 = (decimal)408.0E+002;
			NUWITBTable.AdjFamilyNetIncome3 = (decimal)371.67E+002;
			NUWITBTable.AdjFamilyNetIncome4 = (decimal)427.77E+002;
			NUWITBTable.AdjFamilyNetIncome5 = (decimal)447.5E+002;
			NUWITBAmounts = NUWITBTable;

			// The NU business-training rates 10, 30 and 50 are percentage-scale. .1E+005 is 10000,
			// and the total cap is 20000.
			NUBusinessTrainingBeneficiaryRate = (decimal)1.0E+001;
			NUBusinessTrainingNonBenFinancialAssistanceNonBenRate=(decimal)3.0E+001;
			NUBusinessTrainingNonBenFinancialAssistanceBenRate=(decimal)5.0E+001;
			NUBusinessTrainingMax=(decimal).1E+005;
			NUBusinessTrainingMaxTotal=(decimal)2.0E+004;
			// In NUTable, 11.878E+003 (11878) fills the personal, spouse and eligible-dependant
			// amounts, and DisabilityAmount is the same value written as 118780.0E-001.
			// VolunteerFireFighterTaxCredit 523 is the only non-zero value of that field among the
			// provincial tables here.
			TProvincialAmounts NUTable = new TProvincialAmounts();
			NUTable.BasicPersonalAmount = (decimal)11.878E+003;
			NUTable.AgeAmountMaximum = (decimal)8909.0E+000;
			NUTable.AgeClawbackMinimum = (decimal)32961.0E+000;
			NUTable.AgeClawbackRate = (decimal)15.0E+000;
			NUTable.SpouseAmountBase = (decimal)11.878E+003;
			NUTable.SpouseAmountMaximum = (decimal)11.878E+003;
			NUTable.EligibleDependantBase = (decimal)11.878E+003;
			NUTable.EligibleDependantMaximum = (decimal)11.878E+003;
			NUTable.InfirmDependantAmountBase = (decimal)10358.0E+000;
			NUTable.InfirmDependantAmountMaximum = (decimal)4282.0E+000;
			NUTable.PensionIncomeAmount = (decimal)2.0E+003;
			NUTable.CaregiverAmountBase = (decimal)18906.0E+000;
			NUTable.CaregiverAmountMaximum = (decimal)4282.0E+000;
			NUTable.DisabilityAmount = (decimal)118780.0E-001;
			NUTable.DisabilitySupplement = (decimal)4282.0E+000;
			NUTable.DisabilitySupplementBaseAmount = (decimal)2508.0E+000;
			NUTable.EducationPartTimeRate = (decimal)1200.0E-001;
			NUTable.EducationFullTimeRate = (decimal)4000.0E-001;
			NUTable.TextBookPartTimeRate = (decimal)200.0E-001;
			NUTable.TextBookFullTimeRate = (decimal)65.0E+000;
			NUTable.EducationMaximumTransfer = (decimal)5.0E+003;
			NUTable.MedicalExpenseThreshold = (decimal)2.052E+003;
			NUTable.MedicalExpenseThresholdOtherDependants = (decimal)10.0E+003;
			NUTable.AmountForYoungChildren = (decimal)12.0E+002;
			NUTable.VolunteerFireFighterTaxCredit = (decimal)523.0E+000;
			NUTable.Province = 17;
			NUAmounts = NUTable;
			TProvincialPoliticalAmounts NUPoliticalTable = new TProvincialPoliticalAmounts();
			NUPoliticalTable.Base1 = (decimal)1.0E+002;
			NUPoliticalTable.Rate1 = (decimal).05E+001;
			NUPoliticalTable.Credit1 = (decimal)1.0E+002;
			NUPoliticalTable.Base2 = (decimal).0E+000;
			NUPoliticalTable.Rate2 = (decimal).0E+000;
			NUPoliticalTable.Credit2 = (decimal).0E+000;
			NUPoliticalTable.Base3 = (decimal).0E+000;
			NUPoliticalTable.Rate3 = (decimal).0E+000;
			NUPoliticalTable.Credit3 = (decimal).0E+000;
			NUPoliticalContributions = NUPoliticalTable;

			// SK479MaximumEligibleTuitionRebate has five entries: 0, then 3000, 6400, 15000 and
			// 20000. The last equals SK479MaximumEligibleTuitionAmount and SK479LifeTimeLimit.
			SK479MaximumEligibleTuitionAmount=(decimal)2.0E+004;
			SK479MaximumEligibleTuitionRebate = new decimal[]{0
				, (decimal)30.0E+002
				, (decimal)64.0E+002
				, (decimal)15.0E+003
				, (decimal)2.0E+004
			};
			// The SK479 rebate rates 1.0E-001 and 2.0E-001 are the fractions 0.1 and 0.2. The
			// active-families claim amount is 150.
			SK479MaximumActiveFamiliesBenefitClaimAmount=(decimal)15.0E+001;
			SK479LifeTimeLimit=(decimal)2.0E+004;
			SK479RebateEarnedRate1=(decimal)1.0E-001;
			SK479RebateEarnedRate2=(decimal)2.0E-001;
			// YT uses the federal thresholds 41544, 83088 and 128800: 41544 × 7.04% ≈ 2925; +
			// 41544 × 9.68% ≈ 6946; + 45712 × 11.44% ≈ 12176.
			YTTaxIncomeThreshold = new int[] { 0, 41544, 83088, 128800 };
			YTTaxTaxOnIncomeThreshold = new int[] { 0, 2925, 6946, 12176 };
			YTTaxRates=new decimal[]{(decimal)7.04E+000, (decimal)9.68E+000, (decimal)11.44E+000, (decimal)12.76E+000 };
			// 451.0E-002 is 4.51, 1508.0E-002 is 15.08, and .440E+002 is 44.
			YTDividendTaxCreditRate = (decimal)451.0E-002;
			YTDividendTaxCreditRate2=(decimal)1508.0E-002;
			YTOverseasEmploymentTaxCreditRate=(decimal).440E+002;
			YTMinimumTaxCarryOverRate=(decimal).440E+002;
			// The YT surtax base is 6000 and its rate 5. T1199Rate is 25, and T1199Maximum is
			// 300000.
			YTSurtaxBase=(decimal)60.0E+002;
			YTSurtaxRate=(decimal)5.0E+000;
			T1199Rate=(decimal)25;
			T1199Maximum=(decimal)3.0E+005;
			YTAdoption=(decimal)10975.0E+000;
			// The YT political limits 100 and 550 repeat the table's Base2 and Base3. Then 300 +
			// (1150 − 550) × 0.3333 ≈ 500 gives YTPoliticalMaximium at YTPoliticalThirdLimit.
			YTPoliticalFirstLimit=(decimal)100.0E+000;
			YTPoliticalSecondLimit=(decimal)550.0E+000;
			YTPoliticalThirdLimit=(decimal)1150.0E+000;
			YTPoliticalMaximium=(decimal)500.0E+000;
			TProvincialPoliticalAmounts YTPoliticalTable = new TProvincialPoliticalAmounts();
			YTPoliticalTable.Base1 = (decimal).0E+000;
			YTPoliticalTable.Rate1 = (decimal).75E+000;
			YTPoliticalTable.Credit1 = (decimal).0E+000;
			YTPoliticalTable.Base2 = (decimal)1.0E+002;
			YTPoliticalTable.Rate2 = (decimal).005E+002;
			YTPoliticalTable.Credit2 = (decimal)75.0E+000;
			YTPoliticalTable.Base3 = (decimal)5.5E+002;
			YTPoliticalTable.Rate3 = (decimal).3333E+000;
			YTPoliticalTable.Credit3 = (decimal)3.0E+002;
			YTPoliticalContributions = YTPoliticalTable;
			// The YT dividend rates 51.85 and 22.57 are percentage-scale.
			YTOtherThanEligibleDividendTaxRate = (decimal)51.85E+000;
			YTDividendTaxRate=(decimal)22.57E+000;

				// YTTable repeats federal amounts as separate literals: 105.27E+002 is 10527
				// (BasicPersonalAmount), 65.37E+002 is 6537 (MaximumAgeAmount), 329.61E+002 is
				// 32961 (AgeClawbackMinimum), and 7341 matches DisabilityAmount.
				TProvincialAmounts YTTable = new TProvincialAmounts();
				YTTable.BasicPersonalAmount = (decimal)105.27E+002;
				YTTable.AgeAmountMaximum=(decimal)65.37E+002;
				YTTable.AgeClawbackMinimum=(decimal)329.61E+002;
				YTTable.AgeClawbackRate=(decimal)15.0E+000;
				YTTable.SpouseAmountBase=(decimal)105.27E+002;
				YTTable.SpouseAmountMaximum=(decimal)105.27E+002;
				YTTable.EligibleDependantBase=(decimal)105.27E+002;
				YTTable.EligibleDependantMaximum=(decimal)105.27E+002;
				YTTable.InfirmDependantAmountBase=(decimal)103.58E+002;
				YTTable.InfirmDependantAmountMaximum=(decimal)4.282E+003;
				YTTable.PensionIncomeAmount=(decimal)2.0E+003;
				YTTable.CaregiverAmountBase=(decimal)18906.0E+000;
				YTTable.CaregiverAmountMaximum=(decimal)4282.0E+000;
				YTTable.DisabilityAmount=(decimal)7341.0E+000;
				YTTable.DisabilitySupplement=(decimal)4282.0E+000;
				YTTable.DisabilitySupplementBaseAmount=(decimal)2508.0E+000;
				YTTable.EducationPartTimeRate=(decimal)12.0E+001;
				YTTable.EducationFullTimeRate=(decimal)4.0E+002;
				YTTable.TextBookPartTimeRate=(decimal)20.0E+000;
				YTTable.TextBookFullTimeRate=(decimal)65.0E+000;
				YTTable.EducationMaximumTransfer=(decimal)5.0E+003;
				YTTable.MedicalExpenseThreshold=(decimal)2.052E+003;
				YTTable.MedicalExpenseThresholdOtherDependants=(decimal)10.0E+003;
				YTTable.AmountForYoungChildren=(decimal).0E+000;
				YTTable.VolunteerFireFighterTaxCredit=(decimal).0E+000;
				YTTable.Province = 11;
				YTAmounts = YTTable;
				// YTWITBTable holds the shared WITB values.
				TWITBAmounts YTWITBTable = new TWITBAmounts();
				YTWITBTable.Base1Single = (decimal)3.0E+003;
				YTWITBTable.Base1EligibleDepOrSpouse = (decimal)3.0E+003;
				YTWITBTable.Rate1Single = (decimal)25.0E+000;
				YTWITBTable.Rate1EligibleDepOrSpouse = (decimal)25.0E+000;
				YTWITBTable.Base2Single = (decimal)94.4E+002 / (decimal)10;
				YTWITBTable.Base2EligibleDepOrSpouse = (decimal)1.714E+003;
				YTWITBTable.Base3Single = (decimal)1.0711E+004;
				YTWITBTable.Base3EligibleDepOrSpouse = (decimal)1.4791E+004;
				YTWITBTable.Rate2Single = (decimal)15.0E+000;
				YTWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
				YTWITBTable.Base4 = (decimal)1.15E+003;
				YTWITBTable.Rate3 = (decimal)25.0E+000;
				YTWITBTable.WITBLimit = (decimal)4.72E+002;
				YTWITBTable.Base5Single = (decimal)1.7002E+004;
				YTWITBTable.Base5EligibleDepOrSpouse = (decimal)2.6216E+004;
				YTWITBTable.Rate4Single = (decimal)15.0E+000;
				YTWITBTable.Rate4SpouseDisability = (decimal)7.5E+000;
				YTWITBTable.IncomeLevelDisabilitySupp = (decimal)1.9867E+004;
				YTWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)2.8954E+004;
				YTWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)320.54E+002;
				YTWITBTable.AdjFamilyNetIncome1 = (decimal)1.7005E+004;
				YTWITBTable.AdjFamilyNetIncome2 = (decimal)2.6218E+004;
				YTWITBTable.AdjFamilyNetIncome3 = (decimal)2.0149E+004;
				YTWITBTable.AdjFamilyNetIncome4 = (decimal)2.9363E+004;
				YTWITBTable.AdjFamilyNetIncome5 = (decimal)3.251E+004;
				YTWITBAmounts = YTWITBTable;
			// T657InclusionPreviousYearRate .5E+002 is 50, percentage-scale, while
			// T657InclusionRate .5E+000 is the fraction 0.5. The 375000 maximum and 250000 limit
			// recur as S5MaxCapitalGainsDeduction, S5MaxCapitalGains, TP7267BasicReduction and
			// TP7267CapitalGainsDeductionAmount.
			T657InclusionPreviousYearRate=(decimal).5E+002;
			T657InclusionRate=(decimal).5E+000;
			T657MaximumCapitalGainsDeduction=(decimal)3.75E+005;
			T657CapitalGainsDeductionLimit=(decimal)2.5E+005;
			// The TP66 trip-expense rates are the fractions 0.5 and 0.8. TP80MealsRate and
			// TP80MealsRateTruckers repeat them later, while T2125MealsRate and
			// T2125MealsRateTruckers hold 50 and 80.
			TP66NonLongHaulTripExpenseRate=(decimal).5E+000;
			TP66LongHaulTripExpenseRate=(decimal).8E+000;
			// The apprentice-mechanic rate is 5 with a 1000 limit, repeated for T777 and TP78.
			// T777TradespersonToolsBaseRate 1065 matches CanadaEmploymentAmount.
			T777ApprenticeMechanicPercentOfIncomeRate=(decimal)5.0E+000;
			T777ApprenticeMechanicPercentOfIncomeLimit=(decimal)1.0E+003;
			T777TradespersonToolsMaxDeduction=(decimal)5.0E+002;
			T777TradespersonToolsBaseRate=(decimal)1065.0E+000;
			TP78ApprenticeMechanicPercentOfIncomeRate=(decimal)5.0E+000;
			TP78ApprenticeMechanicPercentOfIncomeLimit=(decimal)1.0E+003;
			T936CapitalGainsRate=(decimal).5E+000;
			//EI
			EIMaximumEarnings=(decimal)442.0E+002;
			// The maximum premiums equal earnings times the fractional premium rate: 44200 ×
			// 0.0178 = 786.76 for EIMaximumPremiums, and 44200 × 0.0141 = 623.22 for
			// QCEIMaximumPremiums. The …MaximumEarningsRate values are percentage-scale.
			EIMaximumEarningsRate=(decimal)1.2500E+000;
			EIMaximumPremiums=(decimal)786.76E+000;
			EIPremiumRate=(decimal)17.8E-003;
			// EIRepaymentRate 3.0E-001 is the fraction 0.3.
			EIRepaymentRate = (decimal)3.0E-001;
			QCEIMaximumEarnings=(decimal)442.0E+002;
			QCEIMaximumEarningsRate=(decimal)1.41E+000;
			QCEIMaximumPremiums=(decimal)623.22E+000;
			QCEIPremiumRate=(decimal).0141E+000;
			// The CTB values: 11.708E+001 is 117.08, 8.17E+000 is 8.17, and 42.707E+003 is 42707.
			CTBBasicBenefitFirstChild=(decimal)11.708E+001;
			CTBThreePlusChildren=(decimal)8.17E+000;
			CTBNetFamilyincomeBaseAmount=(decimal)42.707E+003;
			// CTBNationalBenefitReduction and CTBNationalChildBenefit have three entries each. The
			// reductions are the fractions 0, 0.02 and 0.04. 18.142E+001 is 181.42, 16.05E+001 is
			// 160.5, and 15.267E+001 is 152.67.
			CTBNationalBenefitReduction=new decimal[]{(decimal).0E+000 
				, (decimal).02E+000
				, (decimal).04E+000
			};
			CTBNationalChildBenefit=new decimal[]{
				(decimal)18.142E+001,
				(decimal)16.05E+001,
				(decimal)15.267E+001
			};
			CTBNetFamilyincomeBaseAmount2=(decimal)24.863E+003;

			// CTBNationalBenefitReductionLineB has four entries: 0, then 0.122, 0.23 and 0.333.
			// PCTBBCFamilyBonusRate later holds the same last three.
			CTBNationalBenefitReductionLineB=new decimal[]{(decimal).0E+000
				, (decimal)122.0E-003
				, (decimal)23.0E-002
				, (decimal)333.0E-003
			};
			// CTBChildDisabilitySupplement has nine entries. The first, 42.707E+003, is 42707, the
			// same as CTBNetFamilyincomeBaseAmount.
			CTBChildDisabilitySupplement=new decimal[]{(decimal)42.707E+003
				, (decimal)42702.0E+000
				, (decimal)42686.0E+000
				, (decimal)48187.0E+000
				, (decimal)53689.0E+000
				, (decimal)57574.0E+000
				, (decimal)64692.0E+000
				, (decimal)70193.0E+000
				, (decimal)75695.0E+000
			};

            // CDBMonthlyAmount is 214.58.
            CDBMonthlyAmount=(decimal)214.58E+000;

				// The Alberta child amounts per age band are 104.66, 111.83, 125.08 and
				// 13.25E+001, that is 132.5. PCTBAlbertaBasic has four entries.
				CTBAlbertaBBUnder7=(decimal)104.66E+000;
				CTBAlbertaBB7to11=(decimal)111.83E+000;
				CTBAlbertaBB12to15=(decimal)125.08E+000;
				CTBAlbertaBB16to17=(decimal)13.25E+001;
				PCTBAlbertaBasic=new decimal[]{(decimal)58.5E+000, (decimal)53.25E+000, (decimal)31.91E+000, (decimal)10.66E+000 };
				// The AFETC values are 276 × 10 = 2760 and 3428 × 10 = 34280, with the cast
				// applied before the multiplication.
				AFETCMaximumAmount=(decimal)1852.0E+000;
				AFETCAlbertaIncomeBase=(decimal)276.0E+000 * 10;
				AFETCIncomeThreshold=(decimal)3428.0E+000 * 10;
				// The BC child-benefit reduction rates are the fractions 0.09 and 0.18. The
				// family-bonus arrays have three entries each (1937, 1711, 1585 and 113, 96, 155).
				PCTBBCBasic=(decimal)111.0E+000;
				PCTBBCIncomeThreshold=(decimal)205.0E+002;
				PCTBBCSingleChildReductionRate=(decimal).09E+000;
				PCTBBCMultipleChildReductionRate=(decimal).18E+000;
				PCTBBCFamilyBonusBasicBenefit=new decimal[]{(decimal)19.37E+002, (decimal)17.11E+002, (decimal)158.5E+001 };
				PCTBBCFamilyBonusAjustedFamilyIncomeThreshold=(decimal)238.55E+002;
				PCTBBCFamilyBonusRate=new decimal[]{(decimal)122.0E-003, (decimal)23.0E-002, (decimal)333.0E-003 };
				PCTBBCAdjustedIncomeBasicBenefit=new decimal[]{(decimal)11.3E+001, (decimal)9.6E+001, (decimal)155.0E+000 };
				// PCTBBCEA is 10000, and PCTBBCEA2 plus PCTBBCEA3 add up to it (3750 + 6250).
				// PCTBBCEarnedIncomeRate holds the fractions 0.06, 0.19 and 0.076.
				PCTBBCEA=(decimal)10.0E+003;
				PCTBBCEA2=(decimal)3.75E+003;
				PCTBBCEA3=(decimal)6.25E+003;
				PCTBBCAjustedFamilyIncomeEAThreshold=(decimal)21.48E+003;
				PCTBBCEarnedIncomeRate=new decimal[]{(decimal)6.0E-002, (decimal)19.0E-002, (decimal)76.0E-003 };
				// PCTBNBBasic is 0.2083 × 100 = 20.83. The NB WIS income bounds are 3750 and
				// 20921.
				PCTBNBBasic=(decimal)2.083E-001 * 100;
				PCTBNBIncomeThreshold=(decimal)200.0E+002;
				PCTBNBWISMinimumIncome=(decimal)3.75E+003;
				PCTBNBWISMaximumIncome=(decimal)20.921E+003;
				// PCTBNFBasic multiplies each converted fraction by 100, giving 28.66, 30.41,
				// 32.66 and 35.
				PCTBNFBasic=
					new decimal[]{(decimal)28.66E-002 * 100
						, (decimal)30.41E-002 * 100
						, (decimal)32.66E-002 * 100
						, (decimal)35.0E-002 * 100
					};
				PCTBNLIncomeThreshold=(decimal)17.397E+003;
				// PCTBNWTWorkers gives 22.91 and 29.16 after × 100. PCTBNUWorkers below writes the
				// same two values directly (22.91E+000 and 291.6E-001), and both territories share
				// the 20921 income threshold and the 27.5 basic amount.
				PCTBNWTBasic=(decimal)2.75E+001;
				PCTBNWTWorkersMinimumIncome=(decimal)37.5E+002;
				PCTBNWTWorkers=new decimal[]{(decimal)22.91E-002 * 100, (decimal)29.16E-002 * 100 };
				PCTBNWTWorkersIncomeThreshold=(decimal)20.921E+003;
				// PCTBNSBasic is 45.24, 65.57 and 73.2. PCTBNSReduction is 0.09041, 0.2215 and
				// 0.1463 once each small literal is multiplied by 100.
				PCTBNSBasic=new decimal[]{(decimal)45.24E-002 * 100, (decimal)65.57E-002 * 100 , (decimal)73.2E-002 * 100 };
				PCTBNSIncomeThreshold=(decimal)18.0E+003;
				PCTBNSReduction=new decimal[]{(decimal)90.41E-005 * 100, (decimal)22.15E-004 * 100, (decimal)14.63E-004 * 100 };
				PCTBNUBasic=(decimal)2.75E+001;
				PCTBNUWorkers=new decimal[]{(decimal)22.91E+000, (decimal)291.6E-001};
				PCTBNUIncomeThreshold=(decimal)20.921E+003;
				// CTBONBasic is 0.85 × 100 = 85, and PCTBONBasic holds 91.67 and 109.17.
				// PCTBYKBasic is 0.575 × 100 = 57.5.
				CTBONBasic=(decimal)850.0E-003 * 100;
				PCTBONOCBBasicBenefit=(decimal)91.66E+000;
				PCTBONOCBIncomeThreshold=(decimal)2.0E+004;
				PCTBONSingleChildReductionRate=(decimal)80.0E-003;
				PCTBONBasic=new decimal[]{(decimal)91.67E+000, (decimal)109.17E+000};
				PCTBYKBasic=(decimal)5.7500E-001 * 100;
				PCTBYTIncomeThreshold=(decimal)3.0E+004;
				// The RRSP limits are 22450 and 22970. The 22970 recurs as RC267PurchaseLimit,
				// RC268PurchaseLimit and RC269PurchaseLimit.
				RRSPDeductionLimitCurrentYear=(decimal)224.5E+002;
				RRSPDeductionLimitNextYear=(decimal)229.7E+002;
				RRSPSPPDeductionLimit=(decimal)25.0E+002;
				// ChildTaxCredit is 2000 and Section217Rate .25E+002 is 25.
				// T1223MonthlyAllowanceAmount 1000 matches TP76MonthlyAllowanceAmount.
				ChildTaxCredit=(decimal)20.0E+002;
				Section217Rate=(decimal).25E+002;
				T1223MonthlyAllowanceAmount=(decimal)10.0E+002;
				// T1232Rate1 is 15, and T1232Rate2 is 50 / 10 = 5.
				T1232Rate1=(decimal).15E+002;
				T1232Rate2=(decimal).5E+002 / (decimal)10;
				// The T1258 carry-back maxima are 75000, 75000 and 24000.
				T1258TaxYearMinusOneCarryBackMax=(decimal)750.0E+002;
				T1258TaxYearMinusTwoCarryBackMax=(decimal)750.0E+002;
				T1258TaxYearMinusThreeCarryBackMax=(decimal)24.0E+003;
				// The T2203 rates are 48 and 16.5. QCRefundableRate later holds the same 16.5,
				// written as .165E+002.
				T2203FederalSurtaxRate=(decimal)48.0E+000;
				T2203RefundableQuebecAbatementRate=(decimal)16.5E+000;
				// T2222ZoneB 4125.0E-003 is 4.125, exactly half of T2222ZoneA, 8.25.
				T2222ZoneA=(decimal)825.0E-002;
				T2222ZoneB=(decimal)4125.0E-003;
				T2125MealsRate=(decimal)50.0E+000;
				T2125MealsRateTruckers=(decimal)80.0E+000;
				// ProvincialRate has 18 entries, indexes 0 to 17; 17 is also the highest Province
				// code assigned above. The entries at index 0 and at 13 to 16 are 100.
				ProvincialRate=new decimal[]{
					(decimal)100.0E+000,
					(decimal)52.0E+000,
					(decimal)53.0E+000,
					(decimal)475.0E-001,
					(decimal)49.0E+000,
					(decimal)57.0E+000,
					(decimal)59.0E+000,
					(decimal)52.0E+000,
					(decimal)53.0E+000,
					(decimal)52.0E+000,
					(decimal)55.0E+000,
					(decimal)63.5E+000,
					(decimal)61.5E+000,
					(decimal)100.0E+000,
					(decimal)100.0E+000,
					(decimal)100.0E+000,
					(decimal)100.0E+000,
					(decimal)61.5E+000
				};
				// Meal values: 17 per meal, with at most 3 per day. TL2BatchBase 34 is twice
				// TL2SimpleBase 17, and TL2MealPercent is 0.8.
				T1MMealsAccomadations=(decimal)17.0E+000;
				T1MMaximumMealsPerDay=(decimal)3.0E+000;
				TL2SimpleBase=(decimal)17.0E+000;
				TL2BatchBase=(decimal)34.0E+000;
				TL2MealPercent=(decimal).8E+000;
				// TP1NonRefundableCreditRate is 200 / 10 = 20, percentage-scale.
				// TP1NonRefundableCreditBasicAmount is 10640.
				TP1NonRefundableCreditRate=(decimal).2E+003 / 10;
				TP1NonRefundableCreditBasicAmount=(decimal)10640.0E+000;
				TP1NonRefundableCreditQPPEIRQAPFSSBasicAmount=(decimal).0E+000;
				TP1DisabilityAmount=(decimal)2420.0E+000;
				TP1HealthCredit=(decimal)1.0E+002;
				// TP1IncomeThresholds is a four-entry decimal array built from int literals.
				TP1IncomeThresholds=new decimal[]{14410, 23360, 26455, 29310 };
				// The value 2290 appears three times: TP1ScheduleAPartDLimit,
				// TP1ScheduleAImpairmentBaseAmount and TP1AgeAmount.
				TP1ScheduleAPartDLimit=(decimal)2290.00;
				TP1ScheduleAImpairmentBaseAmount=(decimal)2290.00;
				TP1ScheduleAImpairmentDepTransferRate=(decimal)5.00000000000;
				TP1ScheduleAImpairmentDepTransferCreditRate=(decimal)20.0000000000;
				TP1ScheduleABaseAmountForLivingAloneOrWithDependants=(decimal)1245.0E+000;
				// The Schedule B values carry many trailing zeros, which do not change them; 0.25
				// and 0.05 are fractions.
				TP1ScheduleBFamilyIncomeBasicReduction=(decimal)30875.00000000;
				TP1ScheduleBMedicalExpenseTaxCreditLimit=(decimal)1074.00000000;
				TP1ScheduleBMedicalExpenseTaxCreditRate=(decimal)0.250000000000;
				TP1ScheduleBMedicalExpenseTaxCreditRate2=(decimal)0.050000000000;
				TP1ScheduleBMedicalPercentageofFamilyIncome=(decimal)0.030000000000;
				TP1ScheduleBMedicalExpenseTaxCreditBasicAmount=(decimal)20785.00000000;
				// The with-spouse property-tax threshold, 990, is twice the without-spouse one,
				// 495.
				TP1ScheduleBMaximumPropertyTaxSpouseThreshold=(decimal)990.00000000;
				TP1ScheduleBMaximumPropertyTaxWithoutSpouseThreshold=(decimal)495.00000000;
				TP1ScheduleBMaximumPropertyTax=(decimal)1510.00000000;
				TP1ScheduleBMaximumPropertyTaxRate1=(decimal)0.400000000000;
				TP1ScheduleBMaximumPropertyTaxRate2=(decimal)0.030000000000;
				TP1ScheduleBMaximumPropertyTaxRefundLimit=(decimal)604.00000000;
				// TP1ScheduleBSingleParentMonthlyAmount 128.75 is TP1ScheduleBSingleParentAmount,
				// 1545, divided by 12.
				TP1ScheduleBSingleParentAmount=(decimal)1545.00000000;
				TP1ScheduleBSingleParentMonthlyAmount=(decimal)128.7500000000000;
				TP1ScheduleBLine50Rate=(decimal)2750.00000000;
				// In Schedule O, 3.0 and 30.0 are percentage-scale, and 52080 matches
				// TP1JFamilyRevenueThreshold.
				TP1ScheduleOFamilyRevenueThreshold=(decimal)52080.00000000;
				TP1ScheduleOPercentageOfNetFamilyIncome=(decimal)3.000000000;
				TP1ScheduleOExpensesThreshold=(decimal)5200.00000000;
				TP1ScheduleOPercentageOfExpenses=(decimal)30.000000000;
				TP1AgeAmount=(decimal)2290.00000000;
				// TP1AdjustmentRate 29.15 and TP1AdjustmentPerc 80 are percentage-scale;
				// TP1AdjustmentLimit is 9576.
				TP1LimitPensionIncome=(decimal)2035.00000000;
				TP1AdjustmentRate=(decimal)29.1500000000;
				TP1AdjustmentLimit=(decimal)9576.00000000;
				TP1AdjustmentPerc=(decimal)80.000000000;
				// The Schedule C expense limits are 10000, 9000 and 4000.
				TP1ScheduleCDisabledExpenseLimit=(decimal)10000.00000000;
				TP1ScheduleCAfter2002ExpenseLimit=(decimal)9000.00000000;
				TP1ScheduleCAfter1992ExpenseLimit=(decimal)4000.00000000;
				// Two TTP1DConstants objects are created here and filled below. The one in
				// constJanuaryToJune is stored in TP1DAmountsBeforeJan01NextYear, and
				// constJulyToDecember in TP1DAmountsAfterDec31CurrYear.
				TTP1DConstants constJulyToDecember = new TTP1DConstants();
				TTP1DConstants constJanuaryToJune = new TTP1DConstants();
				// TP1DBaseFamilyIncomeJulyToDecember (31800) and TP1DBaseFamilyIncomeJanuaryToJune
				// (32645) are separate members. TP1DBasePercentReduction 6 is percentage-scale.
				TP1DBaseFamilyIncomeJulyToDecember=(decimal)31800.00000000;
				TP1DBasePercentReduction=(decimal)6.000000000;
				TP1DBaseFamilyIncomeJanuaryToJune=(decimal)32645.00000000;
				constJanuaryToJune.BaseIndividualSalesTaxCredit=(decimal)133.00000000;
				constJanuaryToJune.BaseSpouseSalesTaxCredit=(decimal)133.00000000;
				constJanuaryToJune.EligiblePersonalSalesTaxCredit=(decimal)65.00000000;
				constJanuaryToJune.LivingSelfPropertyTaxCredit=(decimal)258.00000000;
				constJanuaryToJune.LivingWithSpouseOrRoomatePropertyTaxCredit=(decimal)313.00000000;
				constJanuaryToJune.ChildFullTime=(decimal)55.00000000;
				constJanuaryToJune.ChildPartTime=(decimal)28.00000000;
				constJanuaryToJune.BaseIndividualNordicVillage=(decimal)395.00000000;
				constJanuaryToJune.BaseSpouseNordicVillage=(decimal)395.00000000;
				constJanuaryToJune.ChildFullTimeNordic=(decimal)170.00000000;
				constJanuaryToJune.ChildPartTimeNordic=(decimal)85.00000000;
				constJanuaryToJune.PercentageAlternativeCreditScheme=(decimal)3.00000000000;
				TP1DAmountsBeforeJan01NextYear = constJanuaryToJune;
				// The second set raises most amounts slightly over the first (133 → 136, 258 →
				// 264, 395 → 405), keeps ChildPartTime at 28, and keeps the 3.0 percentage.
				constJulyToDecember.BaseIndividualSalesTaxCredit=(decimal)136.00000000;
				constJulyToDecember.BaseSpouseSalesTaxCredit=(decimal)136.00000000;
				constJulyToDecember.EligiblePersonalSalesTaxCredit=(decimal)66.00000000;
				constJulyToDecember.LivingSelfPropertyTaxCredit=(decimal)264.00000000;
				constJulyToDecember.LivingWithSpouseOrRoomatePropertyTaxCredit=(decimal)320.00000000;
				constJulyToDecember.ChildFullTime=(decimal)56.00000000;
				constJulyToDecember.ChildPartTime=(decimal)28.00000000;
				constJulyToDecember.BaseIndividualNordicVillage=(decimal)405.00000000;
				constJulyToDecember.BaseSpouseNordicVillage=(decimal)405.00000000;
				constJulyToDecember.ChildFullTimeNordic=(decimal)174.00000000;
				constJulyToDecember.ChildPartTimeNordic=(decimal)87.00000000;
				constJulyToDecember.PercentageAlternativeCreditScheme=(decimal)3.00000000000;
				TP1DAmountsAfterDec31CurrYear = constJulyToDecember;
				// TP1ScheduleDCIPRate 0.3 is a fraction.
				TP1ScheduleDCIPRate=(decimal).3E+000;
				TP1IncometaxRateA=(decimal)160.0E-001;
				TP1IncometaxRateB=(decimal)200.0E-001;
				TP1IncometaxRateC=(decimal)240.0E-001;
				// The TP1 bracket set fits its limits exactly: 38570 × 16% = 6171.2
				// (TP1IncomeTaxLimitB), and 6171.2 + (77140 − 38570) × 20% = 13885.2
				// (TP1IncomeTaxLimitC).
				TP1IncomeTaxThresholdA=(decimal)0.0E+000;
				TP1IncomeTaxThresholdB=(decimal)38.57E+003;
				TP1IncomeTaxThresholdC=(decimal)77.14E+003;
				TP1IncomeTaxLimitA=(decimal)0.0E+000;
				TP1IncomeTaxLimitB=(decimal)61.712E+002;
				TP1IncomeTaxLimitC=(decimal)138.852E+002;
				QCLowTaxRate=(decimal)160.0E-001;
				QCMidTaxRate=(decimal)200.0E-001;
				QCHighTaxRate=(decimal)240.0E-001;
				// The QC set uses the same 16/20/24 rates but different thresholds: 39060 × 16% =
				// 6249.6 (QCMidBaseAmount), and 6249.6 + 39060 × 20% = 14061.6 (QCHighBaseAmount).
				QCTaxableIncomeLowLevel=(decimal)0.0E+000;
				QCTaxableIncomeMidLevel=(decimal)39.06E+003;
				QCTaxableIncomeHighLevel=(decimal)78.12E+003;
				QCLowBaseAmount=(decimal)0.0E+000;
				QCMidBaseAmount=(decimal)62.496E+002;
				QCHighBaseAmount=(decimal)140.616E+002;
				// The Quebec PST rates are the fractions 0.075 (old) and 0.085.
				QuebecPSTRateOld=(decimal)75.0E-003;
				QuebecPSTRate=(decimal)85.0E-003;
				TP1CopyRightBasicAmount=(decimal)15.0E+003;
				TP1CopyRightSecondBasicAmount=(decimal)3.0E+004;
				TP1CopyRightRate=(decimal)5.0E-001;
				TP1ArtisticActivitieAmount=(decimal)25.0E+003;
				// The donation values: 12.5E-001 is 1.25, 75.0E-002 is 0.75, 25.0E-002 is 0.25,
				// 12.0E-001 is 1.2, and 400.0E-001 is 40.
				TP1DonationsWorkOfArtRate=(decimal)12.5E-001;
				TP1DonationsLimitIncomeRate=(decimal)75.0E-002;
				TP1DonationsLimitPropertyGiftsRate=(decimal)25.0E-002;
				TP1DonationsCharitableDonationsRate=(decimal)12.0E-001;
				TP1DonationsLowRateLimit=(decimal)400.0E-001;
				// The QC donation rates are the fractions 0.2 and 0.24, that is QCMidTaxRate and
				// QCHighTaxRate divided by 100. The plateau is 200.
				QCLowDonationsRate=(decimal)20.0E-002;
				QCHighDonationsRate=(decimal)24.0E-002;
				QCDonationPlateau=(decimal)2000.0E-001;
				// The Schedule E rates are 11.4 and 11.9; QCScheduleERatioLine175 is the fraction
				// 0.716.
				QCScheduleERate1=(decimal)114.0E-001;
				QCScheduleERateIfCorporation=(decimal)119.0E-001;
				QCScheduleERatioLine175=(decimal).716E+000;
				// The TP7267 and TP77647 values: rates of 50, multipliers of 2.0, an applicable
				// rate of 25, a 40000 exemption, and .16E+002 = 16, matching TP1AMTRate.
				QCTP77247BusinessClaimed = (decimal)100.0E+000;
				QCS231Rate=(decimal)50.0E+000;
				QCTP7267Rate=(decimal)50.0E+000;
				QCTP7267Multiplier=(decimal)20.0E-001;
				QCTP77647Multiplier=(decimal)20.0E-001;
				QCTP77647ApplicableRate=(decimal)25.0E+000;
				QCTP77647Line45Rate=(decimal)50.0E+000;
				QCTP77647Exemption=(decimal)4.0E+004;
				QCTP77647MinTaxRate=(decimal).16E+002;

				// The Schedule B rates 41, 25 and 25 are percentage-scale. GrossUpRateCol1 to Col3
				// are the fractions 0.409244, 0.5415 and 0.4.
				QCScheduleBRate=(decimal)410.0E-001;
				QCScheduleBRateCol2=(decimal)250.0E-001;
				QCScheduleBRateCol3=(decimal)250.0E-001;
				GrossUpRateCol1=(decimal)409244.00000000E-006;
				GrossUpRateCol2=(decimal)5415.00000000E-004;
				GrossUpRateCol3=(decimal)0.4000000000;
				// TP1MinimumTaxBasicExemption 40000 matches T691AMTBasicExemption.
				TP1MinimumTaxBasicExemption=(decimal)40000;
				TP1ProvincialPoliticalContributionLimit=(decimal)400;
				TP1MunicipalPoliticalContributionLimit=(decimal)200;
				TP1TotalPoliticalContributionLimit=(decimal)465;
				TP1TaxPurchaseTowardsPurchaseOfCapitalLimit=(decimal)2500;
				TP1OtherCreditsFinancialCompPercentage=(decimal)30.0000000000;
				TP1VolunteerFireFightersAmount=(decimal)4.800000000000E+002;
				// Class10Point1MinimumValue is 30000 and Class10AutoRate is 30.
				// TP1AutoClassTenOneAddition later is 34507.5.
				Class10Point1MinimumValue=(decimal)30000;
				Class10AutoRate=(decimal)3.000000000000E+001;
				TP80MealsRate=(decimal)0.50000000000;
				TP80MealsRateTruckers=(decimal)0.80000000000;
				TP802Rate=(decimal)40.0000000000;
				// The Schedule A values 1965 and 3930 (twice 1965) recur as
				// PostSecondarySingleTerm and PostSecondaryTwoTerms. The 00000.00000000 literals
				// are zero.
				TP1ScheduleAIncomeMax=(decimal)1965.00000000;
				TP1ScheduleAMinorDependantMax=(decimal)3930.00000000;
				TP1ScheduleAMajorDependantMax=(decimal)00000.00000000;
				TP1ScheduleADependantChildrenBaseAmount=(decimal)00000.00000000;
				TP1ScheduleADependantChildrenSingleParentBaseAmount=(decimal)00000.00000000;
				TP1ScheduleAOtherDependantsBaseAmount=(decimal)2855.00000000;
				TP1ScheduleAOtherDependantsInfirmityAmount=(decimal)00000.00000000;
				TP1ScheduleAPostSecondarySingleTerm=(decimal)1965.00000000;
				TP1ScheduleAPostSecondaryTwoTerms=(decimal)3930.00000000;
				TP1ScheduleAAdditionalAmount=(decimal)0.000000000000;
				// The Part A and Part C rates are the fraction 0.8.
				TP1ScheduleAPartARate=(decimal)0.800000000000;
				TP1ScheduleAPartCRate=(decimal)0.800000000000;
				// TP1AMTRate .1600E+002 is 16.
				TP1AMTRate=(decimal).1600E+002;
				// TP1ScheduleFAmount3 28305 is TP1ScheduleFAmount1 13305 + 15000, and
				// TP1ScheduleFMax3 1000 is Max1 150 + Max2 850.
				TP1ScheduleFAmount1=(decimal)13305.00000000;
				TP1ScheduleFAmount2=(decimal)46260.00000000;
				TP1ScheduleFAmount3=(decimal)28305.00000000;
				TP1ScheduleFMax1=(decimal)150.00000000;
				TP1ScheduleFMax2=(decimal)850.00000000;
				TP1ScheduleFMax3=(decimal)1000.00000000;
				// TP1P pairs a standard and an adapted value for each constant, with and without a
				// spouse. The first and third constants are equal in both cases (15368/18116 and
				// 10014/12588).
				TP1PSupplWorkpremium=(decimal)200;
				TP1PWithSpouseConst1=(decimal)15368;
				TP1PWithSpouseAdapted1=(decimal)18116;
				TP1PWithSpouseConst2=(decimal)3600;
				TP1PWithSpouseAdapted2=(decimal)1200;
				TP1PWithSpouseConst3=(decimal)15368;
				TP1PWithSpouseAdapted3=(decimal)18116;
				TP1PWithSpouseConst4=(decimal)10;
				TP1PWithSpouseAdapted4=(decimal)10;
				TP1PWithoutSpouseConst1=(decimal)10014;
				TP1PWithoutSpouseAdapted1=(decimal)12588;
				TP1PWithoutSpouseConst2=(decimal)2400;
				TP1PWithoutSpouseAdapted2=(decimal)1200;
				TP1PWithoutSpouseConst3=(decimal)10014;
				TP1PWithoutSpouseAdapted3=(decimal)12588;
				TP1PWithoutSpouseConst4=(decimal)10;
				TP1PWithoutSpouseAdapted4=(decimal)10;
				// The TP1P rates 25, 20, 30, 25, 7 and 9 are percentage-scale. The dependant
				// net-income amount is 2400.
				TP1PHasKidsRate=(decimal)250.0E-001;
				TP1PHasKidsRateAdapted=(decimal)200.0E-001;
				TP1PSingleHasKidsRate=(decimal)300.0E-001;
				TP1PSingleHasKidsRateAdapted=(decimal)250.0E-001;
				TP1PNoKidsRate=(decimal)70.0E-001;
				TP1PNoKidsRateAdapted=(decimal)90.0E-001;
				TP1PNetIncomeOfDependant=(decimal)24.0E+002;
				// The TP1H values: maximum 1075, income limit 21505, percent .16E+002 = 16, credit
				// limit 484, and spouse-care credit 591.
				TP1HCreditMaximum=(decimal)10.75E+002;
				TP1HIncomeLimit=(decimal)21.505E+003;
				TP1HPercent=(decimal).16E+002;
				TP1HCreditLimit=(decimal)4.84E+002;
				TP1HCreditCaringforSpouse=(decimal)5.91E+002;
				// The TP1R values: income cap 57000, the fractions 0.737 and 0.416, and
				// 435.55E+002, that is 43555.
				TP1RMaxRevenu=(decimal)57.0E+003;
				TP1RRQAPPercentage=(decimal).737E+000;
				TP1RRQAPDeduction=(decimal)435.55E+002;
				TP1RRQAPPercentage2=(decimal).416E+000;
				// TP1CTBIncrease is a 12 × 7 grid of int literals stored as a two-dimensional
				// decimal array and read as [row, column]. Every row starts with 0, and the band
				// of non-zero values moves right as the row index grows.
				TP1CTBIncrease=new decimal[,]{
					{ 0, 270, 856, 1091, 1208, 0, 0 },
					{ 0, 134, 720, 1306, 1540, 1657, 0 },
					{ 0, 0, 583, 1169, 1755, 1989, 2107 },
					{ 0, 0, 446, 1032, 1618, 2204, 2439 },
					{ 0, 0, 310, 896, 1482, 2068, 2654 },
					{ 0, 0, 173, 759, 1345, 1931, 2517 },
					{ 0, 0, 36, 622, 1208, 1794, 2380 },
					{ 0, 0, 0, 486, 1072, 1658, 2244 },
					{ 0, 0, 0, 349, 935, 1521, 2107 },
					{ 0, 0, 0, 213, 798, 1384, 1970 },
					{ 0, 0, 0, 76, 662, 1248, 1834 },
					{ 0, 0, 0, 0, 525, 1111, 1697 }
				};

				// TP1AttendantCareDeductionAmount is 15000.
				TP1AttendantCareDeductionAmount=(decimal)15.0E+003;

				// The CEC rates are 66.6667, .888889E+002 = 88.8889 and 10.0E+001 = 100, all
				// percentage-scale.
				TP1CECRateAfterOct18of2000=(decimal)66.6667E+000;
				TP1CECRateBetweenFeb27of2000AndAfterOct18of2000=(decimal).888889E+002;
				TP1CECRateBeforeFeb27of2000=(decimal)10.0E+001;
				// The child-assistance bases are 44788 married and 32856 single, with rate 0.04.
				// The monthly single-parent minimum and maximum are 25.75 and 64.3333.
				TP1ChildAssistanceMarriedBaseAmount=(decimal)44788.0E+000;
				TP1ChildAssistanceSingleBaseAmount=(decimal)32856.0E+000;
				TP1ChildAssistanceRate=(decimal)4.0E-002;
				TP1ChildAssistanceMinSingleParentMonthAmount=(decimal)257.5E-001;
				TP1ChildAssistanceMaxSingleParentMonthAmount=(decimal)643.333E-001;
				// TP1ChildAssistanceMaxBaseAmount has three entries and
				// TP1ChildAssistanceMinBaseAmount two. TP1ChildAssistanceHandicappedAmount is 174.
				TP1ChildAssistanceMaxBaseAmount=new decimal[]{(decimal)183.6667E+000, (decimal)91.8333E+000, (decimal)137.6667E+000 };
				TP1ChildAssistanceMinBaseAmount=new decimal[]{(decimal)51.5833E+000, (decimal)47.5833E+000};
				TP1ChildAssistanceHandicappedAmount=(decimal)174.0E+000;
				TP1SCAdmisibleChildAmount=(decimal)6731.0E+000;
				// The loss rates 0.16, 0.2 and 0.24 repeat the Quebec 16/20/24 tax rates as
				// fractions. 45936.0E-001 is 4593.6 and 103376.0E-001 is 10337.6.
				TP1LossesToApplyFirstRate=(decimal)16.0E-002;
				TP1LossesToApplySecondRate=(decimal)2.0E-001;
				TP1LossesToApplyThirdRate=(decimal).24E+000;
				TP1LossesToApplyCreditRate=(decimal).20E+000;
				TP1LossesToApplyFirstAmount=(decimal)45936.0E-001;
				TP1LossesToApplySecondAmount=(decimal)103376.0E-001;
				// The labour-sponsored rate is 0.15, the scholarship amount 3000, and the
				// refundable medical threshold 41745.
				TP1LabourSponsoredCreditRate=(decimal).15E+000;
				TP1OtherIncomeScholarshipAmount=(decimal)30.0E+002;
				TP1BRefundableMedicalExpensesThreshold=(decimal)41.745E+003;
				// TP1JRate is 0.25 and TP1JMax is 3750.
				TP1JRate=(decimal).25E+000;
				TP1JMax=(decimal)37.5E+002;
				// TP1SMonthlyTransferContributionParental 257.08 is
				// TP1STransferContributionParental (3085) / 12 to two decimals. The transfer rate
				// is 0.8.
				TP1STransferContributionParental=(decimal)30.85E+002;
				TP1SMonthlyTransferContributionParental=(decimal)25.708E+001;
				TP1STransferRate=(decimal).8E+000;
				// TP10299BasicAmount 52.100E+001 is 521, 137.0E-002 is 1.37, and .5E+002 is 50.
				TP10299BasicAmount=(decimal)52.100E+001;
				TP102993Rate=(decimal)137.0E-002;
				TP1029863Rate=(decimal).5E+002;
				TP1029863ChildAmount=(decimal)10000.0E+000;
				// The infertility values: a ceiling of 20000, a rate of 50 (percentage-scale), and
				// a maximum of 10000, which is 50% of the ceiling.
				TP1029InfertilityCeiling=(decimal)20.0E+003;
				TP10298InfertilityRate=(decimal)5.0E+001;
				TP10298InfertilityMaximum=(decimal)10000.000E+000;
				// The four lease arrays hold double, not decimal, values, and each has five
				// entries.
				LeaseExpenseDailyMaximums=new double[]{
					24.9259175,
					20.887035,
					24.692965,
					26.584535,
					30.38
				};
				LeaseExpenseDailyMaximumsConstant=new double[]{740.675, 626.725, 740.675, 797.65, 911.6};
				LeaseExpenseDailyMaximumAllowed=new double[]{32175.19425, 33516.4446, 35183.847, 36537.69125, 40596.9235};
				LeaseExpenseDailyMaximumBase=new double[]{29412, 29412, 30588, 31765, 35294};
				// The auto interest rates are 10, 10 and 8.33. TP59InterestRate1 and
				// TP59InterestRate2 later repeat 10 and 8.33.
				TP1AutoInterestRateAfter2000=(decimal)10.0E+000;
				TP1AutoInterestRateBetweenAug31of1989AndBefore1997=(decimal)10.0E+000;
				TP1AutoInterestRateAfter1996AndBefore2001=(decimal)8.33E+000;
				TP1AutoClassTenOneAddition=(decimal)34.5075E+003;
				// The TP347 rates are 0.475 for travel and 17 for meals.
				TP347SimplifiedTravelExpenseRate=(decimal).475E+000;
				TP347SimplifiedMealsRate=(decimal)17.0E+000;
				// TP59CommissionRate is the fraction 0.06, with a 750 maximum.
				TP59CommissionRate=(decimal)6.0E-002;
				TP59CommissionMaximumDeduction=(decimal)75.0E+001;
				TP59InterestRate1=(decimal)10.0E+000;
				TP59InterestRate2=(decimal)8.33E+000;
				TP6719EligibleDividends=(decimal).41E+000;
				TP6719OrdinaryDividends=(decimal).25E+000;
				TP752EligibleToolLimit=(decimal)1055;
				TP752EligibleToolClaimLimit=(decimal)500.00000000;
				TP752EligibleToolExpenseRate=(decimal)5.0000000000;
				TP752EligibleToolLimitApprenticeMechanic=(decimal)1555;
				TP729NetCapitalLossDeduction=(decimal)1000.00000000;
				TP76MonthlyAllowanceAmount=(decimal)1000.00000000;
				TP77642WC5Rate=(decimal)50.0000000000;
				TP77642WC5Rate2=(decimal)25;
				TP7267BasicReduction=(decimal)37.5E+004;
				TP7267CapitalGainsDeductionAmount=(decimal)2.5E+005;
				TP1AcceleratedRefundDate=(decimal)DateConst.May01of2012;
				TP1AcceleratedRefundDateSelfEmployed=(decimal)DateConst.Jun15of2012;
				TP1QSTAmount=(decimal)3.0345E+004;
				TP1QSTRate=(decimal)30.0E-001;
				TP1QSTAmount1WithSpouse=(decimal)35.6E+001;
				TP1QSTAmount1WithoutSpouse=(decimal)17.8E+001;
				TP1QSTAmount2=(decimal)12.1E+001;
				TP1DeductionForWorkers=(decimal)10.45E+002;
				TP1DividendTaxCreditRate=(decimal)0.0E+000;
				TP1DividendTaxCreditRate2=(decimal).80E+001;
				TP1DividendTaxCreditRate3 = (decimal).119E+002;
				TP1QPPRequiredOnSelfEmployment=(decimal)44352.0E+000 / 10;
				TP1SeniorHomeSupportCreditMaximum=(decimal)276.0E+001;
				QPPMaximum=(decimal).216315E+004;
				VD358RebateFactor=(decimal).783000E-001;
				TWITBAmounts QCWITBTable = new TWITBAmounts();
				QCWITBTable.Base1Single=(decimal)24.0E+002;
				QCWITBTable.Base1EligibleDepOrSpouse=(decimal)36.0E+002;
				QCWITBTable.Rate1Single=(decimal).205E+000 * 100;
				QCWITBTable.Rate1EligibleDepOrSpouse=(decimal).08E+000 * 100;
				QCWITBTable.Base2Single=(decimal)156087.0E-002;
				QCWITBTable.Base2EligibleDepOrSpouse=(decimal)94144.0E-002;
				QCWITBTable.Base3Single=(decimal)1065319.0E-002;
				QCWITBTable.Base3EligibleDepOrSpouse=(decimal)1634894.0E-002;
				QCWITBTable.Rate2Single=(decimal).2E+000 * 100;
				QCWITBTable.Rate2EligibleDepOrSpouse=(decimal).2E+000 * 100;
				QCWITBTable.Base4=(decimal)12.0E+002;
				QCWITBTable.Rate3=(decimal).2E+000 * 100;
				QCWITBTable.WITBLimit=(decimal)48843.0E-002;
				QCWITBTable.Base5Single=(decimal)1845754.0E-002;
				QCWITBTable.Base5EligibleDepOrSpouse=(decimal)2841114.0E-002;
				QCWITBTable.Rate4Single=(decimal).2E+000 * 100;
				QCWITBTable.Rate4SpouseDisability=(decimal).1E+000 * 100;
				QCWITBTable.IncomeLevelDisabilitySupp=(decimal)2086904.0E-002;
				QCWITBTable.IncomeLevelDisabilitySpouseSupp=(decimal)3082264.0E-002;
				QCWITBTable.IncomeLevelDisabilitySpouseJointSupp=(decimal)3323414.0E-002;
				QCWITBTable.IncomeLevelDisabilitySpouseNoDep=(decimal)1763309.0E-002;
				QCWITBTable.IncomeLevelDisabilityBoth = (decimal)2346764.0E-002;
				QCWITBTable.IncomeLevelDisabilitySpouseBothII=(decimal)2587914.0E-002;
				QCWITBTable.Rate1EligibleDepNoEligibleSpouse=(decimal).12E+000 * 100;
				QCWITBTable.Base2EligibleSpouseNoEligibleDependant=(decimal)241244.0E-002;
				QCWITBTable.Base2EligibleDepNoEligibleSpouse=(decimal)91368.0E-002;
				QCWITBTable.Rate3SpouseOrDep=(decimal).4E+000 * 100;
				QCWITBTable.Base5EligibleDependantNoEligibleSpouse=(decimal)1522159.0E-002;
				QCWITBTable.Base5EligibleDependantAndEligibleSpouse=(decimal)2105614.0E-002;
				QCWITBTable.AdjFamilyNetIncome1=(decimal)1845754.0E-002;
				QCWITBTable.AdjFamilyNetIncome2=(decimal)2841114.0E-002;
				QCWITBTable.AdjFamilyNetIncome3=(decimal)1522159.0E-002;
				QCWITBTable.AdjFamilyNetIncome4=(decimal)2105614.0E-002;
				QCWITBTable.AdjFamilyNetIncome5=(decimal)2089969.0E-002;
				QCWITBTable.AdjFamilyNetIncome6=(decimal)3085329.0E-002;
				QCWITBTable.AdjFamilyNetIncome7=(decimal)1766374.0E-002;
				QCWITBTable.AdjFamilyNetIncome8=(decimal)2349829.0E-002;
				QCWITBTable.AdjFamilyNetIncome9=(decimal)3329544.0E-002;
				QCWITBTable.AdjFamilyNetIncome10=(decimal)2594044.0E-002;
				QCWITBAmounts = QCWITBTable;
				TP1QPPExemption=(decimal).202021E+002;
				TP1QPPRate1=(decimal).495E+000 / (decimal)10;
				TP1QPPRate2=(decimal).99E+001;
				TP1QPPRate3=(decimal).495E+001;
				TP1QPPExemptionbaseAmount=(decimal)3500;
				TP1QPPExemptionLimit=(decimal)4.83E+004;
				TP1QPPContributionsRate=(decimal).5E+002;
				TP1CapitalGainsRate=(decimal).5E+000;
				TWITBAmounts NRWITBTable = new TWITBAmounts();
				NRWITBTable.Base1Single = (decimal)0.0E+000;
				NRWITBTable.Base1EligibleDepOrSpouse = (decimal)0.0E+000;
				NRWITBTable.Rate1Single = (decimal)0.0E+000;
				NRWITBTable.Rate1EligibleDepOrSpouse = (decimal)0.0E+000;
				NRWITBTable.Base2Single = (decimal)0.0E+000;
				NRWITBTable.Base2EligibleDepOrSpouse = (decimal)0.0E+000;
				NRWITBTable.Base3Single = (decimal)0.0E+000;
				NRWITBTable.Base3EligibleDepOrSpouse = (decimal)0.0E+000;
				NRWITBTable.Rate2Single = (decimal)15.0E+000;
				NRWITBTable.Rate2EligibleDepOrSpouse = (decimal)15.0E+000;
				NRWITBTable.Base4 = (decimal)0.0E+000;
				NRWITBTable.Rate3 = (decimal)0.0E+000;
				NRWITBTable.WITBLimit = (decimal)0.0E+000;
				NRWITBTable.Base5Single = (decimal)0.0E+000;
				NRWITBTable.Base5EligibleDepOrSpouse = (decimal)0.0E+000;
				NRWITBTable.Rate4Single = (decimal)0.0E+000;
				NRWITBTable.Rate4SpouseDisability = (decimal)0.0E+000;
				NRWITBTable.IncomeLevelDisabilitySupp = (decimal)0.0E+000;
				NRWITBTable.IncomeLevelDisabilitySpouseSupp = (decimal)0.0E+000;
				NRWITBTable.IncomeLevelDisabilitySpouseJointSupp = (decimal)0.0E+000;
				NRWITBTable.AdjFamilyNetIncome1 = (decimal)0.0E+000;
				NRWITBTable.AdjFamilyNetIncome2 = (decimal)0.0E+000;
				NRWITBTable.AdjFamilyNetIncome3 = (decimal)0.0E+000;
				NRWITBTable.AdjFamilyNetIncome4 = (decimal)0.0E+000;
				NRWITBTable.AdjFamilyNetIncome5 = (decimal)0.0E+000;
				NRWITBAmounts = NRWITBTable;
				TWITBAmounts DRWITBTable = new TWITBAmounts();
				DRWITBTable.Base1Single=(decimal)3.0E+003;
				DRWITBTable.Base1EligibleDepOrSpouse=(decimal)3.0E+003;
				DRWITBTable.Rate1Single=(decimal).25E+000 * 100;
				DRWITBTable.Rate1EligibleDepOrSpouse=(decimal).25E+000 * 100;
				DRWITBTable.Base2Single=(decimal)944.0E+000;
				DRWITBTable.Base2EligibleDepOrSpouse=(decimal)1714;
				DRWITBTable.Base3Single=(decimal)10711;
				DRWITBTable.Base3EligibleDepOrSpouse=(decimal)14791;
				DRWITBTable.Rate2Single=(decimal).15E+000 * 100;
				DRWITBTable.Rate2EligibleDepOrSpouse=(decimal).15E+000 * 100;
				DRWITBTable.Base4=(decimal)1.15E+003;
				DRWITBTable.Rate3=(decimal)0.25E+000 * 100;
				DRWITBTable.WITBLimit=(decimal)472.0E+000;
				DRWITBTable.Base5Single=(decimal)17002;
				DRWITBTable.Base5EligibleDepOrSpouse=(decimal)26216;
				DRWITBTable.Rate4Single=(decimal).15E+000 * 100;
				DRWITBTable.Rate4SpouseDisability=(decimal).075E+000 * 100;
				DRWITBTable.IncomeLevelDisabilitySupp=(decimal)1.9867E+004;
				DRWITBTable.IncomeLevelDisabilitySpouseSupp=(decimal)2.8954E+004;
				DRWITBTable.IncomeLevelDisabilitySpouseJointSupp=(decimal)3.2054E+004;
				DRWITBTable.AdjFamilyNetIncome1=(decimal)1.7005E+004;
				DRWITBTable.AdjFamilyNetIncome2=(decimal)2.6218E+004;
				DRWITBTable.AdjFamilyNetIncome3=(decimal)2.0149E+004;
				DRWITBTable.AdjFamilyNetIncome4=(decimal)2.9363E+004;
				DRWITBTable.AdjFamilyNetIncome5=(decimal)3.251E+004;
				DRWITBAmounts = DRWITBTable;
				TP1SchedulePMonthLimit = 12;
				RC268AmountPercentage = 10;
				RC268PurchaseLimit=(decimal)229.7E+002;
				RC267PensionPercentage = 18;
				RC267PurchaseLimit=(decimal)229.7E+002;
				RC269TaxRefundPercentage = 15;
				RC269DeductionPercentage = 9;
				RC269PensionPercentage = 18;
				RC269ForeignPurchaseLimitPercentage = 50;
				RC269ContributionRatePercentage=(decimal)4.95E-002*100;
				RC269MaxEarnings=(decimal)48.3E+003;
				RC269PurchaseLimit=(decimal)229.7E+002;
				RC269ForeignPurchaseLimit=(decimal)11.0E+002;
				RC269BasicCPPExemption=(decimal)35.0E+002;
				RC310AdditionalSecurityRate = (decimal)50.0E+000;
				RC310QCRate = (decimal).6667E+000;
				T3RCATableMultiplier = 2;
				T3Contributionrate = 50;
				T3RCARefundableRate = 50;
				T3RCAAdjustmentRate = 50;
				BeneficiaryPercentageConversion=(decimal)1000.0E+003;
				T184FedTaxRate=(decimal)29.0E+000;
				T184ABTaxRate=(decimal)10.0E+000;
				T184NFProvincialRate=(decimal)51.3E+000;
				T184NSProvincialRate=(decimal)57.5E+000;
				T184NBProvincialRate=(decimal)57.0E+000;
				T184PEProvincialRate=(decimal)57.5E+000;
				T184MBProvincialRate=(decimal)0.0E+000;
				T184SKProvincialRate=(decimal)5172.0E-002;
				T184BCProvincialRate=(decimal)5069.0E-002;
				T184NTProvincialRate=(decimal)4845.0E-002;
				T184YTProvincialRate=(decimal)44.0E+000;
				T184NUProvincialRate=(decimal)3966.0E-002;
				T184ONProvincialRate=(decimal)11.16E-000;
				T184ONCapitalGainsRefundRate=(decimal)5.58E-000;
				T184ABMultiplyrate=(decimal)100.0E+000;
				T184ABDividerate=(decimal)50.0E-001;
				T184Line21Rate=(decimal)20.0E-001;
				T184Line23Rate=(decimal)50.0E-002 * 10;
				T184FedMultipleAmount=(decimal)2.0E+001 / 10;
				T184FedRefundRate=(decimal)14.5E+000;
				T184FedMultiplyRate=(decimal)100.0E-000;
				T184MBCapGainsRefundRate=(decimal)17.4E+000;
				T184MBPortionRate=(decimal).87E+001;
				T3MBCRate=(decimal).1E+002;
				T3MSKRate=(decimal).12E+002;
				T3MOnRate=(decimal)1175.0E-002;
				S4EligibleDividendMultiplyer=(decimal)14.1E-001;
				S4OtherDividendMultiplyer=(decimal)12500.0E-002 / 100;
				S4DividendTaxCreditRate=(decimal).164354E-0000;
				S5ClaimRateString = "1/2";
				S5ClaimRateReal=(decimal).5E-000;
				S5MaxCapitalGains=(decimal)25.0E+004;
				S5MaxCapitalGainsDeduction=(decimal)37.5E+004;
				Schedule8GrossUpDividendesRate=(decimal)41.0E+000;
				Schedule11DividendTaxCreditRate=(decimal)56.51E-002;
				S12ForeignIncomeRate=(decimal)15.0E+000;
				S12NonBusinessTxRate=(decimal)66.67E+000;
				S1ClaimRate=(decimal).50E+002;
				MinTaxRates=new decimal[]{(decimal)51.3E+000
					, (decimal)57.5E+000, (decimal)57.0E+000, (decimal)57.5E+000
					, (decimal)33.67E+000, (decimal)50.0E+000, (decimal)50.0E+000, (decimal)35.0E+000
					, (decimal)33.7E+000, (decimal)45.0E+000, (decimal)45.0E+000, (decimal)44.0E+000
				};
				TP1129TaxPayableRate2008=(decimal)10.79E-000;
				TP1129TaxPayableRate2009 = (decimal)11.400E-000;
				TP1129TaxPayableRate2010 = (decimal)11.90E-000;
				TP1129HighRate=(decimal)10.0E-000 * 10;
				TP1129MidRate=(decimal).875E+002;
				TP1129LowRate=(decimal).75E+002;
				TP1129Rate=(decimal).50E+002;
				QCRefundableRate=(decimal).165E+002;
				TaxCreditRate2007 = (decimal)15.25E-002;
				TaxCreditRate = (decimal).15E-000;
				BCT1014ApplicableTaxRate=(decimal).500E+002;
				AttendantCareFederalAmount=(decimal)1.0E+004;
				AttendantCareVanFederalAmount=(decimal)50.0E+002;
				AttendantCareMovingFederalAmount=(decimal)2.0E+003;
				AttendantCareONAmount=(decimal)125.90E+002;
				AttendantCareVanONAmount=(decimal)6.295E+003;
				AttendantCareMovingONAmount=(decimal)2.518E+003;
		}
	}
}
