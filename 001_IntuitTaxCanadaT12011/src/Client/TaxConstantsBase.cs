/*
 * Holds one flat set of named tax figures for a single year: years, age thresholds, rates,
 * thresholds, credit bases, bracket arrays and small structured groups, grouped by region and
 * form. Each is a public property with a protected setter. The empty constructor assigns none of
 * them, so a derived class has to fill them before a calculation reads them. Until then every
 * settable property reads as its type default. A figure can be read directly or by name through
 * GetValue, which finds the property on the runtime type and converts it to the requested type.
 * The two expression-bodied figures and the static ForeignExchangeArray are the only values this
 * class fixes itself.
 */
#region

using System;
using Intuit.Tax.Engine.Foreign;

#endregion

namespace Intuit.Tax.Canada.T12011.Client
{
  /// <summary>
  /// Serialization stores each instance's property backing fields, so a deserialized copy keeps
  /// whatever figures a derived class assigned. MonthsInYear and Percent100 have no backing field,
  /// and ForeignExchangeArray is static, so none of these three is written out; on the reading side
  /// each comes from this class's own code.
  /// </summary>
  [Serializable]
  public class TaxConstantsBase : Intuit.Tax.Engine.Client.TaxConstants
  {
    /// <summary>
    /// The year fields and most date fields are ints. S8EligibilityDate, GSTEligibilityDate,
    /// GSTAge19Date, GSTONEligibilityDate and the TP1AcceleratedRefund dates are decimals instead.
    /// Any code that compares one group with the other has to convert between int and decimal.
    /// </summary>
    /// <summary>The figure of that name (one of the properties below), as the given type.</summary>
    public T GetValue<T>(string name)
    {
      // Reflection looks up a public instance property by its exact, case-sensitive name on
      // GetType(), the runtime type, so properties added by a derived class are found too.
      // ChangeType then converts the value. With DaysInYear set to 365,
      // GetValue<decimal>("DaysInYear") gives 365M. With HSTRate at 12.5M,
      // GetValue<int>("HSTRate") gives 12 because decimal-to-int conversion rounds half to even;
      // 13.5M gives 14. An (int) cast would truncate both instead. An unknown name makes
      // GetProperty return null, so the chained GetValue call throws NullReferenceException.
      return (T)Convert.ChangeType(GetType().GetProperty(name).GetValue(this, null), typeof(T));
    }

    /// <summary>
    /// TaxYear, PreviousTaxYear and DaysInYear are three independent ints. Nothing here derives
    /// PreviousTaxYear from TaxYear, or DaysInYear from either, so they agree only if the assigning
    /// code sets them to agree. On a fresh instance all three read 0.
    /// </summary>
    public int TaxYear { get; protected set; }
    public int PreviousTaxYear { get; protected set; }
    public int DaysInYear { get; protected set; }
    /// <summary>
    /// MonthsInYear and Percent100 are the only instance figures that need no assignment. Each
    /// getter returns its literal on every read, a fresh instance included. Neither has a setter,
    /// so a derived class can't change them. Dividing a decimal by one stays in decimal arithmetic:
    /// 1000M / MonthsInYear is about 83.33M, and 15M / Percent100 is 0.15M.
    /// </summary>
    public decimal MonthsInYear => 12M;
    /// <summary>
    /// Because Percent100 is a decimal, dividing a whole-number int percentage by it yields a
    /// fraction rather than an integer quotient: 75 / Percent100 is 0.75M, whereas 75 / 100 in int
    /// arithmetic is 0.
    /// </summary>
    public decimal Percent100 => 100M;
    /// <summary>
    /// The year-boundary values are separate ints with no relation enforced between them. Nothing
    /// here checks that EndOfPreviousTaxYear precedes StartOfTaxYear, or that EndOfTaxYear precedes
    /// StartofNextTaxYear. GetValue must be given the names exactly as declared, for example
    /// "StartofNextTaxYear" with a lower-case o.
    /// </summary>
    public int StartOfTaxYear { get; protected set; }
    public int StartofNextTaxYear { get; protected set; }
    public int EndOfTaxYear { get; protected set; }
    public int EndOfPreviousTaxYear { get; protected set; }
    public int EndOfNextTaxYear { get; protected set; }
    /// <summary>
    /// Each age threshold is its own int, assigned rather than computed from TaxYear. It keeps its
    /// value for the instance's lifetime unless a derived class assigns it again. Neighbouring
    /// thresholds are not linked by any code here: setting Age65BirthDate leaves Age66BirthDate at
    /// 0, and Age60BirthDateDec31 is a separate value from Age60BirthDate.
    /// </summary>
    public int Age65BirthDate { get; protected set; }
    public int Age66BirthDate { get; protected set; }
    public int Age70BirthDate { get; protected set; }
    public int Age71BirthDate { get; protected set; }
    public int Age60BirthDate { get; protected set; }
    public int Age60BirthDateDec31 { get; protected set; }
    /// <summary>
    /// Age18BirthDate, Age18BirthYear and the three Age18TP1 values are five independent ints with
    /// no shared derivation in this class. Assigning one leaves the others at 0, so a comparison
    /// against an unassigned one is a comparison against zero.
    /// </summary>
    public int Age18BirthDate { get; protected set; }
    public int Age18BirthYear { get; protected set; }
    public int Age18TP1Dependant { get; protected set; }
    public int Age18TP1DSecondHalf { get; protected set; }
    public int Age18TP1DFirstHalf { get; protected set; }
    /// <summary>
    /// Jul01ofTaxYear and Jun30ofTaxYear are separate ints. On a fresh instance both read 0, so a
    /// test such as x &gt; Jun30ofTaxYear is true for every positive x until a value is assigned.
    /// </summary>
    public int Jul01ofTaxYear { get; protected set; }
    public int Jun30ofTaxYear { get; protected set; }
    /// <summary>
    /// An explicit (int) cast of this decimal drops any fraction: 12.7M becomes 12.
    /// GetValue&lt;int&gt;("S8EligibilityDate") rounds instead and gives 13. Code that turns this
    /// figure into an int has to use one route consistently, or the same value can land on either
    /// side of an int boundary.
    /// </summary>
    public decimal S8EligibilityDate { get; protected set; }
    /// <summary>
    /// CTBCutoffDate and EIOverpaymentExpirationDate are plain ints, like the other date fields
    /// above. Each is read on its own, and nothing here ties it to TaxYear.
    /// </summary>
    public int CTBCutoffDate { get; protected set; }
    public int EIOverpaymentExpirationDate { get; protected set; }
    /// <summary>
    /// MonthsInAYear is a settable int and is separate from the computed MonthsInYear. A fresh
    /// instance reads 0 here and 12M there. Integer division by MonthsInAYear before it is assigned
    /// throws DivideByZeroException, while decimal division by MonthsInYear never does.
    /// </summary>
    public int MonthsInAYear { get; protected set; }
    /// <summary>
    /// Age19BirthDate is an int, while GSTAge19Date further down is a decimal, and each is assigned
    /// independently. Comparing them compiles without a cast because C# widens the int to decimal
    /// implicitly and exactly. Storing one into the other requires an explicit decimal-to-int cast
    /// in one direction only.
    /// </summary>
    public int DecemberFirstThisTaxYear { get; protected set; }
    public int DecemberFirst18YearsAgo { get; protected set; }
    public int Age19BirthDate { get; protected set; }
    /// <summary>
    /// The four numbered thresholds are separate decimals. Nothing here requires Threshold2 to
    /// exceed the first, or Threshold4 to exceed Threshold3. Any bracket lookup that walks them in
    /// order relies on the assigned values already being ascending.
    /// </summary>
    public decimal TP1ScheduleKNetFederalSupplementsThreshold { get; protected set; }
    public decimal TP1ScheduleKNetFederalSupplementsThreshold2 { get; protected set; }
    public decimal TP1ScheduleKNetFederalSupplementsThreshold3 { get; protected set; }
    public decimal TP1ScheduleKNetFederalSupplementsThreshold4 { get; protected set; }
    /// <summary>
    /// The premium figures come in WSpouse and WOutSpouse pairs for column A rates, column B rates
    /// and column B amounts, six properties in all. Choosing a column and a spouse status picks
    /// exactly one of them by name, and an unassigned one contributes 0 to any product or sum.
    /// </summary>
    public decimal TP1KColAPremiumRateWSpouse { get; protected set; }
    public decimal TP1KColAPremiumRateWOutSpouse { get; protected set; }
    public decimal TP1KColBPremiumRateWSpouse { get; protected set; }
    public decimal TP1KColBPremiumRateWOutSpouse { get; protected set; }
    public decimal TP1KColBPremiumAmountWSpouse { get; protected set; }
    public decimal TP1KColBPremiumAmountWOutSpouse { get; protected set; }
    public decimal TP1KPremiumLimit { get; protected set; }
    public decimal TP1KPremiumLimit2 { get; protected set; }
    public decimal TP1KIncomeThreshold { get; protected set; }
    public decimal TP1KCondition32Amount { get; protected set; }
    public decimal TP1KCondition34Amount { get; protected set; }
    public decimal TP1KLine42OneChildAmount { get; protected set; }
    public decimal TP1KLine42MoreThanOneChildAmount { get; protected set; }
    public decimal TP1KLine44OneChildAmount { get; protected set; }
    public decimal TP1KLine44MoreThanOneChildAmount { get; protected set; }
    public decimal TP1KAmount1 { get; protected set; }
    public decimal TP1KAmount2 { get; protected set; }
    /// <summary>
    /// The rate and total-rate pairs are stored independently: HSTRateTotal is not computed from
    /// HSTRate, nor GSTRateTotal from GSTRate. Changing one of a pair leaves its partner as it was
    /// assigned.
    /// </summary>
    public decimal HSTRate { get; protected set; }
    public decimal HSTRateTotal { get; protected set; }
    public decimal GSTRate { get; protected set; }
    public decimal GSTRateTotal { get; protected set; }
    /// <summary>
    /// Like the other decimal date fields, GSTEligibilityDate can be compared directly with an int
    /// date such as EndOfTaxYear, because the int widens exactly. Assigning it to an int variable
    /// needs a cast, and that cast truncates any fraction.
    /// </summary>
    public decimal GSTEligibilityDate { get; protected set; }
    public decimal GSTAge19Date { get; protected set; }
    /// <summary>
    /// The federal credit base, dependant base, additional base and reduction base are four
    /// separate decimals. None of the region blocks that follow reads from them, so changing the
    /// federal credit base leaves every regional figure as assigned.
    /// </summary>
    public decimal GSTCreditBase { get; protected set; }
    public decimal GSTDependantCreditBase { get; protected set; }
    public decimal GSTAdditionalCreditbaseAmount { get; protected set; }
    public decimal GSTCreditReductionBaseAmount { get; protected set; }
    /// <summary>
    /// This regional block declares a base credit, a child amount, a base amount and a reduction
    /// rate, then a second seniors trio with its own base amount, basic credit and reduction rate.
    /// The seniors trio is independent of the first four.
    /// </summary>
    public decimal GSTNewFoundLandBaseCredit { get; protected set; }
    public decimal GSTNewFoundLandChildAmount { get; protected set; }
    public decimal GSTNewFoundLandBaseAmount { get; protected set; }
    public decimal GSTNewFoundLandReductionRate { get; protected set; }
    public decimal GSTNewFoundLandSeniorsReductionRate { get; protected set; }
    public decimal GSTNewFoundLandSeniorsBaseAmount { get; protected set; }
    public decimal GSTNewFoundLandSeniorsBasicCredit { get; protected set; }
    /// <summary>
    /// This regional block repeats the pattern of a credit base, a dependant base, a base amount
    /// and a reduction rate. Its GetValue names must keep the exact casing, as in "GSTSKCreditbase"
    /// with a lower-case b.
    /// </summary>
    public decimal GSTSKCreditbase { get; protected set; }
    public decimal GSTSKDependantCreditBase { get; protected set; }
    public decimal GSTSKBaseAmount { get; protected set; }
    public decimal GSTSKReductionRate { get; protected set; }
    /// <summary>
    /// This block also carries its own decimal eligibility date. It holds two base amounts, one for
    /// a single person with no children and one general, so the household case selects which
    /// property applies.
    /// </summary>
    public decimal GSTONEligibilityDate { get; protected set; }
    public decimal GSTONCreditBase { get; protected set; }
    public decimal GSTONDependantCreditBase { get; protected set; }
    public decimal GSTONBaseAmountSingleNoKids { get; protected set; }
    public decimal GSTONBaseAmount { get; protected set; }
    public decimal GSTONReductionRate { get; protected set; }
    /// <summary>
    /// This block mirrors the previous one with a single-no-children base amount beside the general
    /// base amount. The similarly named HST block below keeps its own separate copies of both
    /// amounts and of the reduction rate.
    /// </summary>
    public decimal GSTBCCreditBase { get; protected set; }
    public decimal GSTBCDependantCreditBase { get; protected set; }
    public decimal GSTBCBaseAmountSingleNoKids { get; protected set; }
    public decimal GSTBCBaseAmount { get; protected set; }
    public decimal GSTBCReductionRate { get; protected set; }
    /// <summary>
    /// This block has only the four-part pattern, with no single-no-children split, so it can't be
    /// read through the same property names as the two blocks above it.
    /// </summary>
    public decimal GSTNSCreditbase { get; protected set; }
    public decimal GSTNSDependantCreditBase { get; protected set; }
    public decimal GSTNSBaseAmount { get; protected set; }
    public decimal GSTNSReductionRate { get; protected set; }
    public decimal HSTCBCBasicCredit { get; protected set; }
    public decimal HSTBCBaseAmountSingleNoKids { get; protected set; }
    public decimal HSTBCBaseAmount { get; protected set; }
    public decimal HSTBCReductionRate { get; protected set; }
    /// <summary>
    /// RRIFRate is a single decimal rate with no companion threshold or table in this class.
    /// </summary>
    public decimal RRIFRate { get; protected set; }
    /// <summary>
    /// These three rates are ints, unlike the decimal rate properties around them. Multiplying a
    /// decimal amount by one promotes the result to decimal exactly. A percentage that needs a
    /// fraction, such as 7.5, can't be held here.
    /// </summary>
    public int TP1JHomeSupportCreditRate { get; protected set; }
    public int TP1JHousingCreditRate { get; protected set; }
    public int TP1JEligibleCostofServicesRate { get; protected set; }
    /// <summary>
    /// Five home-support maximum properties cover one person or both spouses and how many of them
    /// are non-autonomous. The household case chooses which single property applies; nothing here
    /// adds or scales them.
    /// </summary>
    public decimal TP1JFamilyRevenueThreshold { get; protected set; }
    public decimal TP1JApartmentBuildingMaxRent { get; protected set; }
    public decimal TP1JHomeSupportMaximumEligibleExpensesAutonomous { get; protected set; }
    public decimal TP1JHomeSupportMaximumEligibleExpensesNonAutonomous { get; protected set; }
    public decimal TP1JHomeSupportMaximumEligibleExpensesBothSpouses { get; protected set; }
    public decimal TP1JHomeSupportMaximumEligibleExpensesBothSpousesOneNonAutonomous { get; protected set; }
    public decimal TP1JHomeSupportMaximumEligibleExpensesBothSpousesBothNonAutonomous { get; protected set; }
    /// <summary>
    /// The seniors brackets are scalar decimals grouped by individual, one-person household and
    /// two-person household. The two-person group alone has four brackets, and one mid-bracket food
    /// amount sits between the one-person brackets. Their ordering is whatever the assigning code
    /// sets.
    /// </summary>
    public decimal TP1JSeniorsMaxRate1 { get; protected set; }
    public decimal TP1JSeniorsMaxRate2 { get; protected set; }
    public decimal TP1JSeniorsTableIndividualBracket1 { get; protected set; }
    public decimal TP1JSeniorsTableIndividualBracket2 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldOneBracket1 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldOneMidBracketFoodAmount { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldOneBracket2 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldTwoBracket1 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldTwoBracket2 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldTwoBracket3 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldTwoBracket4 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldBracket1 { get; protected set; }
    public decimal TP1JSeniorsTableHouseHoldBracket2 { get; protected set; }
    /// <summary>
    /// Nine TSeniorsAmounts properties cover the low, mid and high tiers for each of the three
    /// household situations. They are separate properties rather than an indexed table, so a tier
    /// is selected by naming the property. An unassigned one reads as its type default.
    /// </summary>
    public TSeniorsAmounts TP1JSeniorsIndividualLow { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsIndividualMid { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsIndividualHigh { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsHouseHoldOneLow { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsHouseHoldOneMid { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsHouseHoldOneHigh { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsHouseHoldBothLow { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsHouseHoldBothMid { get; protected set; }
    public TSeniorsAmounts TP1JSeniorsHouseHoldBothHigh { get; protected set; }
    /// <summary>
    /// Two maximums and one rate for home renovation are independent decimals. Any cap applied to a
    /// rate-times-expense product uses whichever maximum the caller names.
    /// </summary>
    public decimal TP1HomeRenoMax1 { get; protected set; }
    public decimal TP1HomeRenoMax2 { get; protected set; }
    public decimal TP1HomeRenoRate { get; protected set; }
    /// <summary>
    /// The threshold array is int[] and the four companion arrays are decimal[]. Nothing in this
    /// class ties their lengths together, so code that finds a position in the thresholds and reads
    /// the same position in a rates or credit array relies on the assigning code keeping them
    /// aligned. Indexing past the end throws IndexOutOfRangeException.
    /// </summary>
    public int[] TP1029836VehicleThreshold { get; protected set; }
    public decimal[] TP1029836VehicleRates { get; protected set; }
    public decimal[] TP1029836TaxCreditPre2011 { get; protected set; }
    public decimal[] TP1029836TaxCreditTY2011_A { get; protected set; }
    public decimal[] TP1029836TaxCredit { get; protected set; }
    public int Nov30ofCurrentTaxYear { get; protected set; }
    /// <summary>
    /// The federal credit figures from here on are scalar decimals read individually. None is
    /// derived from another, so for example NonRefundableTaxCreditPercentage does not update when
    /// BasicPersonalAmount changes.
    /// </summary>
    public decimal BasicPersonalAmount { get; protected set; }
    public decimal CECIncomeinclusionRate { get; protected set; }
    public decimal DonationsLimit { get; protected set; }
    public decimal FederalAdoption { get; protected set; }
    /// <summary>
    /// The four medical expense figures are an adjustment amount, a fixed threshold, a percentage
    /// of net income and an adjustment rate. They are stored separately, so a calculation combining
    /// a fixed threshold with a percentage-of-income threshold needs both assigned.
    /// </summary>
    public decimal MedicalExpenseAdjustmentAmount { get; protected set; }
    public decimal MedicalExpenseThreshold { get; protected set; }
    public decimal MedicalExpensePercentageOfNetIncome { get; protected set; }
    public decimal MedicalExpenseAdjustmentRate { get; protected set; }
    /// <summary>
    /// GetValue needs these names exactly as declared, "FederalInstalmentThreeshold" and
    /// "QuebecInstalmentThreeshold". Any other spelling finds no property, and the call fails as
    /// described at GetValue.
    /// </summary>
    public decimal FederalInstalmentThreeshold { get; protected set; }
    public decimal QuebecInstalmentThreeshold { get; protected set; }
    public decimal NonRefundableTaxCreditPercentage { get; protected set; }
    /// <summary>
    /// The spousal, eligible-dependant and age figures each come as a base and a maximum, or a
    /// minimum and a rate, kept as separate decimals. A reduction computed from a base works only
    /// when both halves of the pair are assigned.
    /// </summary>
    public decimal SpousalAmountBase { get; protected set; }
    public decimal SpousalAmountMaximum { get; protected set; }
    public decimal EligibleDependantBase { get; protected set; }
    public decimal EligibleDependantMaximum { get; protected set; }
    public decimal MaximumAgeAmount { get; protected set; }
    public decimal AgeClawbackMinimum { get; protected set; }
    public decimal AgeClawbackRate { get; protected set; }
    public decimal HomeBuyersCredit { get; protected set; }
    /// <summary>
    /// The T691 basic exemption and allowable rate are decimals independent of the minimum-tax
    /// rates further down.
    /// </summary>
    public decimal T691AMTBasicExemption { get; protected set; }
    public decimal T691AllowableRate { get; protected set; }
    /// <summary>
    /// DividendTaxCredit and DividendTaxCredit2 are doubles, unlike the decimal gross-up figures
    /// beside them. Mixing them with decimals needs an explicit cast. Double arithmetic can't
    /// represent most decimal fractions exactly: 0.1 + 0.2 gives 0.30000000000000004 as a double.
    /// Converting to decimal, by cast or by GetValue&lt;decimal&gt;, rounds to 15 significant
    /// digits.
    /// </summary>
    public double DividendTaxCredit { get; protected set; }
    public double DividendTaxCredit2 { get; protected set; }
    /// <summary>
    /// Each gross-up and adjusted-taxable-income rate has an unsuffixed and a 2 variant stored
    /// separately. Which of a pair applies is chosen by the reader, not by this class.
    /// </summary>
    public decimal DividendGrossUp { get; protected set; }
    public decimal DividendGrossUp2 { get; protected set; }
    public decimal AdjustedTaxableIncomeRate { get; protected set; }
    public decimal AdjustedTaxableIncomeRate2 { get; protected set; }
    /// <summary>
    /// The three minimum-tax rates are scalars, separate from the MinTaxRates array declared near
    /// the end of the class. Changing one set does not change the other.
    /// </summary>
    public decimal MinTaxRate { get; protected set; }
    public decimal MinTaxAdjustedtaxableIncomeRate { get; protected set; }
    public decimal MinTaxFederalRate { get; protected set; }
    public decimal SpecialForeignTaxCreditRate { get; protected set; }
    /// <summary>
    /// The disability figures, education amounts and textbook amounts are separate decimals. The
    /// full-time and part-time variants are distinct properties, so a per-month calculation picks
    /// one by enrolment type.
    /// </summary>
    public decimal DisabilitySupplement { get; protected set; }
    public decimal DisabilitySupplementBaseAmount { get; protected set; }
    public decimal DisabilityAmount { get; protected set; }
    public decimal FullTimeEducationAmount { get; protected set; }
    public decimal PartTimeEducationAmount { get; protected set; }
    public decimal FullTimeTextBookAmount { get; protected set; }
    public decimal PartTimeTextBookAmount { get; protected set; }
    public decimal EducationAmountMaximumTransfer { get; protected set; }
    /// <summary>
    /// The schedule limits and bases are independent decimals. The 7, 10 and 12 in their names are
    /// part of the property names that GetValue must be given verbatim.
    /// </summary>
    public decimal FederalChildAmount { get; protected set; }
    public decimal Schedule7HBPLimit { get; protected set; }
    public decimal Schedule7LLPLimit { get; protected set; }
    public decimal Schedule10MinimumIncome { get; protected set; }
    public decimal Schedule10MaximumFamilyNetIncome { get; protected set; }
    public decimal Schedule10MaximumAllowableMedicalExpenses { get; protected set; }
    public decimal Schedule10MedicalExpenseSupplementBaseAmount { get; protected set; }
    public decimal Schedule12Maximum { get; protected set; }
    public decimal Schedule12BaseAmount { get; protected set; }
    /// <summary>
    /// Child care has a maximum and a weekly figure for under-7, over-7 and disabled children, six
    /// properties in all. Choosing a child category selects one maximum and one weekly amount;
    /// nothing here derives either from the other.
    /// </summary>
    public decimal ChildCareUnder7Maximum { get; protected set; }
    public decimal ChildCareOver7Maximum { get; protected set; }
    public decimal ChildCareDisabledMaximum { get; protected set; }
    public decimal ChildCareUnder7Weekly { get; protected set; }
    public decimal ChildCareDisabledWeekly { get; protected set; }
    public decimal ChildCareOver7Weekly { get; protected set; }
    /// <summary>
    /// The pension, infirm dependant and caregiver figures follow the base-and-maximum pattern.
    /// Each maximum is stored, not computed as base plus a constant.
    /// </summary>
    public decimal PensionIncomeAmount { get; protected set; }
    public decimal InfirmDependantAmountBase { get; protected set; }
    public decimal InfirmDependantAmountMaximum { get; protected set; }
    public decimal CareGiverAmountBase { get; protected set; }
    public decimal CareGiverAmountMaximum { get; protected set; }
    /// <summary>
    /// The CPP exemption, earnings caps, maximum contribution and the two rates are independent.
    /// CPPMaximum is not recomputed from CPPMaxPensionableEarnings and CPPEmployeeRate, so the
    /// three agree only if assigned consistently.
    /// </summary>
    public decimal CPPBasicExemption { get; protected set; }
    public decimal CPPMaxEarningsSubjectToContribution { get; protected set; }
    public decimal CPPMaxPensionableEarnings { get; protected set; }
    public decimal CPPMaxEarnings { get; protected set; }
    public decimal CPPMaximum { get; protected set; }
    public decimal CPPEmployeeRate { get; protected set; }
    public decimal CPPTotalContributionRate { get; protected set; }
    /// <summary>
    /// The PPIP figures come as rate and limit pairs for employment and self-employment income,
    /// plus one deduction rate and a maximum earnings. The limits are stored, not derived from
    /// MaxEarnings times a rate.
    /// </summary>
    public decimal PPIPMaxEarnings { get; protected set; }
    public decimal PPIPPayableOnSelfEmploymentIncomeRate { get; protected set; }
    public decimal PPIPPayableOnSelfEmploymentIncomeLimit { get; protected set; }
    public decimal PPIPDeductionForSelfEmploymentIncomeRate { get; protected set; }
    public decimal PPIPPayableOnEmploymentIncomeRate { get; protected set; }
    public decimal PPIPPayableOnEmploymentIncomeLimit { get; protected set; }
    /// <summary>
    /// OASMaximum, the repayment base amount and the repayment rate are separate decimals. A
    /// repayment computed as rate times income above the base would be capped only if the reader
    /// applies OASMaximum.
    /// </summary>
    public decimal OASMaximum { get; protected set; }
    public decimal OASRepaymentBaseAmount { get; protected set; }
    public decimal OASRepaymentRate { get; protected set; }
    public decimal CanadaEmploymentAmount { get; protected set; }
    /// <summary>
    /// The federal bracket table is three arrays: int thresholds, int tax amounts at those
    /// thresholds, and decimal rates. The int arrays hold whole units only. Nothing here checks
    /// that the three have matching lengths or ascending thresholds. Before assignment all three
    /// are null, and indexing one throws NullReferenceException.
    /// </summary>
    public int[] FederalTaxIncomeThreshold { get; protected set; }
    public int[] FederalTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] FederalTaxRates { get; protected set; }
    public decimal NRSurtaxRate { get; protected set; }
    /// <summary>
    /// T1OtherCreditsBaseAmountClaim and the two volunteer firefighter figures are separate
    /// decimals. VolunteerFireFightersMaxClaim is not derived from VolunteerFireFightersAmount.
    /// </summary>
    public decimal T1OtherCreditsBaseAmountClaim { get; protected set; }
    public decimal VolunteerFireFightersAmount { get; protected set; }
    public decimal VolunteerFireFightersMaxClaim { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the federal three-array pattern. It also carries a
    /// separate reduction array and a scalar reduction limit, which are independent of the bracket
    /// arrays' lengths.
    /// </summary>
    public int[] BCTaxIncomeThreshold { get; protected set; }
    public int[] BCTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] BCTaxRates { get; protected set; }
    public decimal[] BCTaxReduction { get; protected set; }
    public decimal BCTaxReductionLimit { get; protected set; }
    /// <summary>
    /// The dividend credit rates, other credit rates and political contribution limits for this
    /// region are scalar decimals, read individually by name.
    /// </summary>
    public decimal BCDividendTaxCreditRate { get; protected set; }
    public decimal BCDividendTaxCreditRate2 { get; protected set; }
    public decimal BCFlowThroughMiningTaxCreditRate { get; protected set; }
    public decimal BCOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal BCMinimumTaxCarryOverRate { get; protected set; }
    public decimal BCBasicSalesTaxCredit { get; protected set; }
    public decimal BCVentureCapitalCreditLimit { get; protected set; }
    public decimal BCEmpInvCreditLimit { get; protected set; }
    public decimal BCPoliticalFirstLimit { get; protected set; }
    public decimal BCPoliticalSecondLimit { get; protected set; }
    /// <summary>
    /// The structured TProvincialAmounts and TProvincialPoliticalAmounts properties hold this
    /// region's grouped amounts. Most region blocks declare their own instance of each type, and
    /// each reads as its type default until assigned.
    /// </summary>
    public TProvincialAmounts BCAmounts { get; protected set; }
    public TProvincialPoliticalAmounts BCPoliticalContributions { get; protected set; }
    public decimal BCAdoption { get; protected set; }
    /// <summary>
    /// Four level amounts, a basic amount, four completion rates and one completion credit are
    /// parallel scalars rather than arrays. Level N is meant to line up with CompletionTaxRateN
    /// only by name, and nothing here enforces it.
    /// </summary>
    public decimal BC1014Level1 { get; protected set; }
    public decimal BC1014Level2 { get; protected set; }
    public decimal BC1014Level3 { get; protected set; }
    public decimal BC1014Level4 { get; protected set; }
    public decimal BC10141Basic { get; protected set; }
    public decimal BC10141CompletionTaxRate1 { get; protected set; }
    public decimal BC10141CompletionTaxRate2 { get; protected set; }
    public decimal BC10141CompletionTaxRate3 { get; protected set; }
    public decimal BC10141CompletionTaxRate4 { get; protected set; }
    public decimal BC10141CompletionTaxCredit { get; protected set; }
    public decimal BCOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal BCDividendTaxRate { get; protected set; }
    /// <summary>
    /// Every TWITBAmounts property, one per region plus the QC, NR and DR ones near the end, is a
    /// separate instance of the same type. Changing one region's amounts has no effect on
    /// another's.
    /// </summary>
    public TWITBAmounts BCWITBAmounts { get; protected set; }
    /// <summary>
    /// This region declares only a rates array, without the threshold and tax-on-threshold arrays
    /// that the other region blocks carry. Reading "ABTaxIncomeThreshold" through GetValue finds no
    /// property.
    /// </summary>
    public decimal[] ABTaxRates { get; protected set; }
    public decimal ABDividendTaxCreditRate { get; protected set; }
    public decimal ABDividendTaxCreditRate2 { get; protected set; }
    /// <summary>
    /// Three donations rates are stored as separate numbered properties. Applying them in tiers
    /// depends on the reader choosing the right one for each portion.
    /// </summary>
    public decimal ABDonationsTaxCreditRate1 { get; protected set; }
    public decimal ABDonationsTaxCreditRate2 { get; protected set; }
    public decimal ABDonationsTaxCreditRate3 { get; protected set; }
    public decimal ABOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal ABMinimumTaxCarryOverRate { get; protected set; }
    public decimal ABPoliticalFirstLimit { get; protected set; }
    public decimal ABPoliticalSecondLimit { get; protected set; }
    public decimal ABPoliticalThirdLimit { get; protected set; }
    /// <summary>
    /// GetValue needs "ABPoliticalMaximium" spelled as declared; "YTPoliticalMaximium" further down
    /// follows the same spelling. The three limits before it are separate values and are not summed
    /// into it.
    /// </summary>
    public decimal ABPoliticalMaximium { get; protected set; }
    public TProvincialAmounts ABAmounts { get; protected set; }
    public TProvincialPoliticalAmounts ABPoliticalContributions { get; protected set; }
    /// <summary>
    /// ABSenatorialSelection reuses TProvincialPoliticalAmounts, the type of the political
    /// contributions property just above. It is a distinct property, so assigning one leaves the
    /// other untouched.
    /// </summary>
    public TProvincialPoliticalAmounts ABSenatorialSelection { get; protected set; }
    public decimal ABAdoption { get; protected set; }
    public decimal ABRoyaltyTaxRebate { get; protected set; }
    public decimal ABOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal ABDividendTaxRate { get; protected set; }
    public TWITBAmounts ABWITBAmounts { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern. The political limits and the
    /// graduate credit figures that follow are independent scalars.
    /// </summary>
    public int[] SKTaxIncomeThreshold { get; protected set; }
    public int[] SKTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] SKTaxRates { get; protected set; }
    public decimal SKDividendTaxCreditRate { get; protected set; }
    public decimal SKDividendTaxCreditRate2 { get; protected set; }
    public decimal SKOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal SKMinimumTaxCarryOverRate { get; protected set; }
    public TProvincialAmounts SKAmounts { get; protected set; }
    public decimal SKPoliticalFirstLimit { get; protected set; }
    public decimal SKPoliticalSecondLimit { get; protected set; }
    public decimal SKPostSecondaryGraduateTaxCredit { get; protected set; }
    public TProvincialPoliticalAmounts SKPoliticalContributions { get; protected set; }
    /// <summary>
    /// The four T1284 arrays are parallel decimal[] tables for entry and maintenance allowances and
    /// credits. Their positions correspond only if the assigning code builds them that way, and a
    /// reader indexing one by another's length can run past the end.
    /// </summary>
    public decimal[] T1284SaskToolsG1EntryToolAllowance { get; protected set; }
    public decimal[] T1284SaskToolsG1EntryCredit { get; protected set; }
    public decimal[] T1284SaskToolsG1MaintenanceAmount { get; protected set; }
    public decimal[] T1284SaskToolsG1MaintenanceCredit { get; protected set; }
    public decimal SKGraduateAnnualMax { get; protected set; }
    public decimal SKGraduateLifetimeMax { get; protected set; }
    public TWITBAmounts SKWITBAmounts { get; protected set; }
    /// <summary>
    /// This labour-sponsored credit is an array, as are the NB and NF ones further down. Each is
    /// indexed independently, and all three are null until assigned.
    /// </summary>
    public decimal[] SKLabourSponsoredCredit { get; protected set; }
    public decimal SKOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal SKDividendTaxRate { get; protected set; }
    /// <summary>
    /// Seven graduate-retention rates, first to seventh year, are separate properties rather than
    /// an array. A year number has to be mapped to a property name, either directly or by building
    /// a name for GetValue.
    /// </summary>
    public decimal SKGraduateRetentionProgramRateFirstYear { get; protected set; }
    public decimal SKGraduateRetentionProgramRateSecondYear { get; protected set; }
    public decimal SKGraduateRetentionProgramRateThirdYear { get; protected set; }
    public decimal SKGraduateRetentionProgramRateFourthYear { get; protected set; }
    public decimal SKGraduateRetentionProgramRateFifthYear { get; protected set; }
    public decimal SKGraduateRetentionProgramRateSixthYear { get; protected set; }
    public decimal SKGraduateRetentionProgramRateSeventhYear { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern. The many scalar credits that
    /// follow are read individually; none of them is derived from the bracket arrays.
    /// </summary>
    public int[] MBTaxIncomeThreshold { get; protected set; }
    public int[] MBTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] MBTaxRates { get; protected set; }
    public decimal MBDividendTaxCreditRate { get; protected set; }
    public decimal MBDividendTaxCreditRate2 { get; protected set; }
    public decimal MBOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal MBMinimumTaxCarryOverRate { get; protected set; }
    public decimal MBCommunityEmterpriseInvestmentTacCredit { get; protected set; }
    public decimal MBBookPublishingLabourCost { get; protected set; }
    public decimal MBBookPublishingTaxCredit { get; protected set; }
    public decimal MBBookPublishingRate { get; protected set; }
    public decimal MBBookPublishingMax { get; protected set; }
    public decimal MBBookPublishingRate2 { get; protected set; }
    public decimal MBOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal MBDividendTaxRate { get; protected set; }
    /// <summary>
    /// The MBTR credits and the MBT1C credits further down are two distinct sets with overlapping
    /// meanings in their names, such as basic, age, disability and dependant. They are stored
    /// separately, so one set can be changed without touching the other.
    /// </summary>
    public decimal MBNetIncomeTaxRate { get; protected set; }
    public decimal MBDependantCredit { get; protected set; }
    public decimal MBTRBasicCredit { get; protected set; }
    public decimal MBTRSpousalCredit { get; protected set; }
    public decimal MBTRAgeCredit { get; protected set; }
    public decimal MBTRDisabilityCredit { get; protected set; }
    public decimal MBTRDisabledDependantCredit { get; protected set; }
    public decimal MBTRDependantCredit { get; protected set; }
    public decimal MBPoliticalFirstLimit { get; protected set; }
    public decimal MBPoliticalSecondLimit { get; protected set; }
    public decimal MBPoliticalMaximum { get; protected set; }
    public decimal MBFlowThroughMiningExpendituresRate { get; protected set; }
    public TProvincialPoliticalAmounts MBPoliticalContributions { get; protected set; }
    public decimal MBAdoption { get; protected set; }
    public decimal MBChildrensFitnessTaxCredit { get; protected set; }
    public decimal MBFamilyReductionRate { get; protected set; }
    public decimal MBFamilyTaxBenefit { get; protected set; }
    public decimal MBFamilyTaxBenefitRate { get; protected set; }
    public decimal MBAdvanceTuitionFeeRate { get; protected set; }
    public decimal MBAdvanceTuitionAmount { get; protected set; }
    public decimal MBFertilityRate { get; protected set; }
    public decimal MBFertilityAmount { get; protected set; }
    public decimal MBT1CBasicCredit { get; protected set; }
    public decimal MBT1CAgeCredit { get; protected set; }
    public decimal MBT1CSpouseCredit { get; protected set; }
    public decimal MBT1CSpousalAgeCredit { get; protected set; }
    public decimal MBT1CSpouseDisabilityCredit { get; protected set; }
    public decimal MBT1CEquivToSpouseCredit { get; protected set; }
    public decimal MBT1CDisabilityCredit { get; protected set; }
    public decimal MBT1CDisabledDependantCredit { get; protected set; }
    public decimal MBT1CDependantChildrenCredit { get; protected set; }
    /// <summary>
    /// The rent rate, property tax base and credits, school tax base and the property tax credit
    /// limit are independent decimals. Any cap is applied only if the reader uses
    /// MBPropertyTaxCreditLimit.
    /// </summary>
    public decimal MBT1CRentRate { get; protected set; }
    public decimal MBT1CPropertyTaxBaseAmount { get; protected set; }
    public decimal MBT1CPropertyTaxBasicCredit { get; protected set; }
    public decimal MBT1CPropertyTaxAgeCredit { get; protected set; }
    public decimal MBT1CSchoolTaxBase { get; protected set; }
    public decimal MBPropertyTaxCreditLimit { get; protected set; }
    public decimal MBRHTA { get; protected set; }
    public decimal MBOdourControlCreditRate { get; protected set; }
    /// <summary>
    /// There are three tuition rates but two maximum claim amounts. Rate N does not have a maximum
    /// for every N, so pairing them by suffix alone does not cover the third rate.
    /// </summary>
    public decimal MBT1005TuitionRate1 { get; protected set; }
    public decimal MBT1005TuitionRate2 { get; protected set; }
    public decimal MBT1005TuitionRate3 { get; protected set; }
    public decimal MBT1005TuitionMaxClaimAmount1 { get; protected set; }
    public decimal MBT1005TuitionMaxClaimAmount2 { get; protected set; }
    public decimal MBMaxCaregiverTaxCredit { get; protected set; }
    public TProvincialAmounts MBAmounts { get; protected set; }
    public TWITBAmounts MBWITBAmounts { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern, followed by scalar surtax
    /// figures.
    /// </summary>
    public int[] ONTaxIncomeThreshold { get; protected set; }
    public int[] ONTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] ONTaxRates { get; protected set; }
    public decimal ONOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal ONDividendTaxCreditRate { get; protected set; }
    public decimal ONDividendTaxCreditRate2 { get; protected set; }
    public decimal ONMinimumTaxCarryOverRate { get; protected set; }
    public decimal ONMinimumTaxRate { get; protected set; }
    /// <summary>
    /// The surtax is held as two amounts and two rates, numbered 1 and 2. A tiered surtax using
    /// them needs both pairs assigned; an unassigned amount reads 0 and makes its tier start at
    /// zero.
    /// </summary>
    public decimal ONSurtaxAmount1 { get; protected set; }
    public decimal ONSurtaxAmount2 { get; protected set; }
    public decimal ONSurtaxRate1 { get; protected set; }
    public decimal ONSurtaxRate2 { get; protected set; }
    public TProvincialAmounts ONAmounts { get; protected set; }
    public decimal ONPoliticalFirstLimit { get; protected set; }
    public decimal ONPoliticalSecondLimit { get; protected set; }
    public decimal ONPoliticalMaximum { get; protected set; }
    public TProvincialPoliticalAmounts ONPoliticalContributions { get; protected set; }
    public decimal ONAdoption { get; protected set; }
    public decimal ONOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal ONDividendTaxRate { get; protected set; }
    public decimal ONFocusedFlowThroughShareRate { get; protected set; }
    public decimal ONRIOFEligibleSharesRate { get; protected set; }
    public decimal ONRIOFEligibleSharesMaximum { get; protected set; }
    public decimal ONBasicSalesTaxCredit { get; protected set; }
    public decimal ONBasicReduction { get; protected set; }
    public decimal ONDependantReduction { get; protected set; }
    public decimal ONWorkplaceChildTaxCreditRate { get; protected set; }
    public decimal ONWorkplaceAccessibilityCreditRate { get; protected set; }
    public decimal ONSchoolBusSafetyTaxCreditTaxRate { get; protected set; }
    /// <summary>
    /// Both ONOverSixtyFiveWithPartnerReduction and ONOver65WithPartnerReduction exist, and
    /// likewise the two without-partner forms. Each is its own property with its own backing value;
    /// nothing here makes the spelled-out and numeric names equal.
    /// </summary>
    public decimal ONUnder65Reduction { get; protected set; }
    public decimal ONWithPartnerReduction { get; protected set; }
    public decimal ONWithoutPartnerReduction { get; protected set; }
    public decimal ONOverSixtyFiveWithPartnerReduction { get; protected set; }
    public decimal ONOverSixtyFiveWithoutPartnerReduction { get; protected set; }
    public decimal ONAdjustedFamilyIncomeRate { get; protected set; }
    public decimal ONOver65WithPartnerReduction { get; protected set; }
    public decimal ONOver65WithoutPartnerReduction { get; protected set; }
    public decimal ONLSIFTaxCreditCertificateA { get; protected set; }
    public decimal ONLSIFTaxCreditCertificateB { get; protected set; }
    public decimal ChildrensActivityTaxRate { get; protected set; }
    public TWITBAmounts ONWITBAmounts { get; protected set; }
    /// <summary>
    /// Two numbered constants each for the property-tax net income and the property-and-sales-tax
    /// credit are stored as separate decimals. Their meaning comes only from the code that reads
    /// them.
    /// </summary>
    public decimal ONNetincomeforthePropertyTaxCreditConst1 { get; protected set; }
    public decimal ONNetincomeforthePropertyTaxCreditConst2 { get; protected set; }
    public decimal ONPropertyandSalesTaxCreditConst1 { get; protected set; }
    public decimal ONPropertyandSalesTaxCreditConst2 { get; protected set; }
    public decimal ONStudentAmount { get; protected set; }
    public decimal ONLongTermCareRate { get; protected set; }
    public decimal ONEnergyMaxAmount { get; protected set; }
    public decimal ONUnderSixtyFiveMax { get; protected set; }
    public decimal ONOverSixtyFiveMax { get; protected set; }
    public decimal ONUnderSixtyFiveBaseAmount { get; protected set; }
    public decimal ONOverSixtyFiveBaseAmount { get; protected set; }
    /// <summary>
    /// The health premium figures are one THealthPremiums value rather than separate decimals, so
    /// they are read and replaced as a whole.
    /// </summary>
    public THealthPremiums ONHealthPremiums { get; protected set; }
    public decimal ONLSIF { get; protected set; }
    public decimal ONROIF { get; protected set; }
    /// <summary>
    /// The northern energy credit and deduction each come as a single pair and a
    /// married-or-dependant pair, four properties chosen by household status.
    /// </summary>
    public decimal ONNorthernEnergyCreditSingle { get; protected set; }
    public decimal ONNorthernEnergyCreditMarriedDep { get; protected set; }
    public decimal ONNorthernEnergyDeductionSingle { get; protected set; }
    public decimal ONNorthernEnergyDeductionMarriedDep { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern. The reduction and low-income
    /// figures below are scalar claim, maximum, base and rate values.
    /// </summary>
    public int[] NBTaxIncomeThreshold { get; protected set; }
    public int[] NBTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] NBTaxRates { get; protected set; }
    public TProvincialAmounts NBAmounts { get; protected set; }
    public TProvincialPoliticalAmounts NBPoliticalContributions { get; protected set; }
    public decimal NBOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal NBDividendTaxRate { get; protected set; }
    public decimal NBDividendTaxCreditRate { get; protected set; }
    public decimal NBDividendTaxCreditRate2 { get; protected set; }
    public decimal NBOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal NBMinimumTaxCarryOverRate { get; protected set; }
    public decimal NBReductionClaim { get; protected set; }
    public decimal NBReductionMaximum { get; protected set; }
    public decimal NBLowIncomeBaseAmount { get; protected set; }
    public decimal NBLowIncomeRate { get; protected set; }
    public decimal NBPoliticalFirstLimit { get; protected set; }
    public decimal NBPoliticalSecondLimit { get; protected set; }
    public decimal NBHomeEnergyAssistanceProgram { get; protected set; }
    public TWITBAmounts NBWITBAmounts { get; protected set; }
    public decimal NBSmallBusinessInvestorTaxCredit { get; protected set; }
    public decimal[] NBLabourSponsoredCredit { get; protected set; }
    public decimal NBDonationsGiftsRate { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern. Its surtax uses a single base
    /// and rate, unlike the two-tier surtax of the region above.
    /// </summary>
    public int[] NSTaxIncomeThreshold { get; protected set; }
    public int[] NSTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] NSTaxRates { get; protected set; }
    public decimal NSDividendTaxCreditRate { get; protected set; }
    public decimal NSDividendTaxCreditRate2 { get; protected set; }
    public decimal NSOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal NSMinimumTaxCarryOverRate { get; protected set; }
    public TProvincialAmounts NSAmounts { get; protected set; }
    public decimal NSPoliticalFirstLimit { get; protected set; }
    public decimal NSPoliticalSecondLimit { get; protected set; }
    public TProvincialPoliticalAmounts NSPoliticalContributions { get; protected set; }
    public decimal NSChildrensSportandRecExpense { get; protected set; }
    public decimal NSOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal NSDividendTaxRate { get; protected set; }
    public decimal NSIncomeTaxRate { get; protected set; }
    public decimal NSSurtaxBase { get; protected set; }
    public decimal NSSurtaxRate { get; protected set; }
    /// <summary>
    /// The low-income credit, dependant credit, base amount and rate are independent. A reduction
    /// computed from income above NSLowIncomeBaseAmount at NSLowIncomeRate is separate from the
    /// credit amounts it offsets.
    /// </summary>
    public decimal NSLowIncomeCredit { get; protected set; }
    public decimal NSDependantCredit { get; protected set; }
    public decimal NSLowIncomeBaseAmount { get; protected set; }
    public decimal NSLowIncomeRate { get; protected set; }
    public decimal NSEquityTaxCreditLimit { get; protected set; }
    public decimal NSGraduateTaxCredit { get; protected set; }
    public decimal NSFirefighterTaxCredit { get; protected set; }
    public decimal NSLabourSponsoredVentureTaxCredit { get; protected set; }
    public decimal NSPostSecondaryGraduateTaxCreditClaimAmount { get; protected set; }
    public decimal NSGraduateRetentionUniversity { get; protected set; }
    public decimal NSGraduateRetentionCollege { get; protected set; }
    /// <summary>
    /// The prior-year graduate retention values are an array, while the current university and
    /// college figures above are scalars. Code mixing them reads from two differently shaped
    /// sources.
    /// </summary>
    public decimal[] NSPriorYearGraduateRetention { get; protected set; }
    public TWITBAmounts NSWITBAmounts { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern, followed by a single surtax
    /// base and rate and separate surtax and child reduction claims.
    /// </summary>
    public int[] PETaxIncomeThreshold { get; protected set; }
    public int[] PETaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] PETaxRates { get; protected set; }
    public decimal PEDividendTaxCreditRate { get; protected set; }
    public decimal PEDividendTaxCreditRate2 { get; protected set; }
    public decimal PEOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal PEMinimumTaxCarryOverRate { get; protected set; }
    public decimal PEPoliticalFirstLimit { get; protected set; }
    public decimal PEPoliticalSecondLimit { get; protected set; }
    public TProvincialAmounts PEAmounts { get; protected set; }
    public TProvincialPoliticalAmounts PEPoliticalContributions { get; protected set; }
    public decimal PEOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal PEDividendTaxRate { get; protected set; }
    public decimal PESurtaxBase { get; protected set; }
    public decimal PESurtaxRate { get; protected set; }
    public decimal PESurtaxRedClaim { get; protected set; }
    public decimal PEChildRedClaim { get; protected set; }
    public decimal PELowIncomeBaseAmount { get; protected set; }
    public decimal PELowIncomeRate { get; protected set; }
    public TWITBAmounts PEWITBAmounts { get; protected set; }
    public decimal PEEquityTaxCreditMax { get; protected set; }
    /// <summary>
    /// This region carries three numbered dividend credit rates, where the other regions declare
    /// two. Code written for the two-rate pattern ignores NFDividendTaxCreditRate3 unless it names
    /// it.
    /// </summary>
    public int[] NFTaxIncomeThreshold { get; protected set; }
    public int[] NFTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] NFTaxRates { get; protected set; }
    public decimal NFDividendTaxCreditRate { get; protected set; }
    public decimal NFDividendTaxCreditRate2 { get; protected set; }
    public decimal NFDividendTaxCreditRate3 { get; protected set; }
    public decimal NFOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal NFMinimumTaxCarryOverRate { get; protected set; }
    public TProvincialAmounts NFAmounts { get; protected set; }
    public decimal NFSurtaxBase1 { get; protected set; }
    public decimal NFSurtaxRate1 { get; protected set; }
    public decimal NFRandDCreditRate { get; protected set; }
    public decimal NFPoliticalFirstLimit { get; protected set; }
    public decimal NFPoliticalSecondLimit { get; protected set; }
    public decimal NFPoliticalMaximum { get; protected set; }
    public TProvincialPoliticalAmounts NFPoliticalContributions { get; protected set; }
    public decimal NFAdoption { get; protected set; }
    public decimal NFResortCredit { get; protected set; }
    public decimal NFLSVCC { get; protected set; }
    public decimal NFOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal NFDividendTaxRate { get; protected set; }
    public decimal NFDividendTaxRate2 { get; protected set; }
    /// <summary>
    /// The reduction claim and the low-income base amount each have an unsuffixed and a 2 variant
    /// beside one maximum and one rate. The suffix pairs are not linked by any code here.
    /// </summary>
    public decimal NFReductionClaim { get; protected set; }
    public decimal NFReductionClaim2 { get; protected set; }
    public decimal NFReductionMaximum { get; protected set; }
    public decimal NFLowIncomeBaseAmount { get; protected set; }
    public decimal NFLowIncomeBaseAmount2 { get; protected set; }
    public decimal NFLowIncomeRate { get; protected set; }
    public TWITBAmounts NFWITBAmounts { get; protected set; }
    public decimal[] NFLabourSponsoredCredit { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern. A second, independent
    /// three-array table for the cost-of-living figures follows.
    /// </summary>
    public int[] NTTaxIncomeThreshold { get; protected set; }
    public int[] NTTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] NTTaxRates { get; protected set; }
    public decimal NTDividendTaxCreditRate { get; protected set; }
    public decimal NTDividendTaxCreditRate2 { get; protected set; }
    public decimal NTOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal NTMinimumTaxCarryOverRate { get; protected set; }
    /// <summary>
    /// The cost-of-living table has the same three-array shape as a bracket table, with separate
    /// maximum and basic supplement scalars. Its lengths are independent of this region's tax
    /// bracket arrays.
    /// </summary>
    public int[] NTCostOfLivingIncomeThreshold { get; protected set; }
    public int[] NTCostOfLivingTaxOnIncomeThreshold { get; protected set; }
    public decimal[] NTCostOfLivingRates { get; protected set; }
    public decimal NTCostOfLivingMaximum { get; protected set; }
    public decimal NTCostOfLivingBasicSupplement { get; protected set; }
    public decimal NTPoliticalFirstLimit { get; protected set; }
    public decimal NTCostOfSharesLimit { get; protected set; }
    public decimal NTLSVCCTCRate1 { get; protected set; }
    public decimal NTLSVCCTCRate2 { get; protected set; }
    public decimal NTRCITCAnnualLimit { get; protected set; }
    public decimal T1129Rate { get; protected set; }
    public TWITBAmounts NTWITBAmounts { get; protected set; }
    public TProvincialAmounts NTAmounts { get; protected set; }
    public TProvincialPoliticalAmounts NTPoliticalContributions { get; protected set; }
    public decimal NTUnusedRiskCapitalInvestmentTaxCreditLimit { get; protected set; }
    public decimal NTFamilyTaxBenefitRate { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern. Here NUCostOfLivingRates is a
    /// single decimal, not an array as for NT, so the two regions' cost-of-living figures can't
    /// share indexing code.
    /// </summary>
    public int[] NUTaxIncomeThreshold { get; protected set; }
    public int[] NUTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] NUTaxRates { get; protected set; }
    public decimal NUDividendTaxCreditRate { get; protected set; }
    public decimal NUDividendTaxCreditRate2 { get; protected set; }
    public decimal NUOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal NUMinimumTaxCarryOverRate { get; protected set; }
    public decimal NUOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal NUDividendTaxRate { get; protected set; }
    public decimal NUCostOfLivingRates { get; protected set; }
    public decimal NUCostOfLivingMaximum { get; protected set; }
    public decimal NUCostOfLivingSupplementIncomeThreshold { get; protected set; }
    public decimal NUCostOfLivingSupplementRate { get; protected set; }
    /// <summary>
    /// GetValue needs "NUCostOfLivingSupplementMaximim" spelled as declared; other spellings find
    /// no property.
    /// </summary>
    public decimal NUCostOfLivingSupplementMaximim { get; protected set; }
    public decimal NUPoliticalFirstLimit { get; protected set; }
    public decimal NUCostOfSharesLimit { get; protected set; }
    public decimal NULSVCCTCRate1 { get; protected set; }
    public decimal NULSVCCTCRate2 { get; protected set; }
    public decimal NURCITCAnnualLimit { get; protected set; }
    public TWITBAmounts NUWITBAmounts { get; protected set; }
    /// <summary>
    /// The business training figures are a beneficiary rate, two non-beneficiary financial
    /// assistance rates, a per-item maximum and a total maximum. The two maximums are stored
    /// separately, and neither is derived from the other.
    /// </summary>
    public decimal NUBusinessTrainingBeneficiaryRate { get; protected set; }
    public decimal NUBusinessTrainingNonBenFinancialAssistanceNonBenRate { get; protected set; }
    public decimal NUBusinessTrainingNonBenFinancialAssistanceBenRate { get; protected set; }
    public decimal NUBusinessTrainingMax { get; protected set; }
    public decimal NUBusinessTrainingMaxTotal { get; protected set; }
    public TProvincialAmounts NUAmounts { get; protected set; }
    public TProvincialPoliticalAmounts NUPoliticalContributions { get; protected set; }
    /// <summary>
    /// The SK479 tuition figures mix a scalar maximum eligible amount with an array of maximum
    /// rebates, plus a lifetime limit and two rebate rates. The array is indexed independently of
    /// the scalars.
    /// </summary>
    public decimal SK479MaximumEligibleTuitionAmount { get; protected set; }
    public decimal[] SK479MaximumEligibleTuitionRebate { get; protected set; }
    public decimal SK479MaximumActiveFamiliesBenefitClaimAmount { get; protected set; }
    public decimal SK479LifeTimeLimit { get; protected set; }
    public decimal SK479RebateEarnedRate1 { get; protected set; }
    public decimal SK479RebateEarnedRate2 { get; protected set; }
    /// <summary>
    /// This region's bracket table repeats the three-array pattern, with a single surtax base and
    /// rate and three political limits below.
    /// </summary>
    public int[] YTTaxIncomeThreshold { get; protected set; }
    public int[] YTTaxTaxOnIncomeThreshold { get; protected set; }
    public decimal[] YTTaxRates { get; protected set; }
    public decimal YTDividendTaxCreditRate { get; protected set; }
    public decimal YTDividendTaxCreditRate2 { get; protected set; }
    public decimal YTOverseasEmploymentTaxCreditRate { get; protected set; }
    public decimal YTMinimumTaxCarryOverRate { get; protected set; }
    public decimal YTSurtaxBase { get; protected set; }
    public decimal YTSurtaxRate { get; protected set; }
    public decimal T1199Rate { get; protected set; }
    public decimal T1199Maximum { get; protected set; }
    public decimal YTAdoption { get; protected set; }
    public decimal YTPoliticalFirstLimit { get; protected set; }
    public decimal YTPoliticalSecondLimit { get; protected set; }
    public decimal YTPoliticalThirdLimit { get; protected set; }
    public decimal YTPoliticalMaximium { get; protected set; }
    public TProvincialPoliticalAmounts YTPoliticalContributions { get; protected set; }
    public decimal YTOtherThanEligibleDividendTaxRate { get; protected set; }
    public decimal YTDividendTaxRate { get; protected set; }
    public TProvincialAmounts YTAmounts { get; protected set; }
    public TWITBAmounts YTWITBAmounts { get; protected set; }
    /// <summary>
    /// The previous-year and current inclusion rates are separate, as are the maximum deduction and
    /// the deduction limit. A capital gains calculation spanning both years needs both rates
    /// assigned.
    /// </summary>
    public decimal T657InclusionPreviousYearRate { get; protected set; }
    public decimal T657InclusionRate { get; protected set; }
    public decimal T657MaximumCapitalGainsDeduction { get; protected set; }
    public decimal T657CapitalGainsDeductionLimit { get; protected set; }
    /// <summary>
    /// Travel, apprentice mechanic and tradesperson tool figures are rate and limit pairs per form.
    /// The TP78 apprentice pair is independent of the T777 pair with the same suffixes.
    /// </summary>
    public decimal TP66NonLongHaulTripExpenseRate { get; protected set; }
    public decimal TP66LongHaulTripExpenseRate { get; protected set; }
    public decimal T777ApprenticeMechanicPercentOfIncomeRate { get; protected set; }
    public decimal T777ApprenticeMechanicPercentOfIncomeLimit { get; protected set; }
    public decimal T777TradespersonToolsMaxDeduction { get; protected set; }
    public decimal T777TradespersonToolsBaseRate { get; protected set; }
    public decimal TP78ApprenticeMechanicPercentOfIncomeRate { get; protected set; }
    public decimal TP78ApprenticeMechanicPercentOfIncomeLimit { get; protected set; }
    public decimal T936CapitalGainsRate { get; protected set; }
    /// <summary>
    /// The EI and QCEI figures are parallel but separate sets of maximum earnings, rate, maximum
    /// premiums and premium rate. EIMaximumPremiums is not recomputed from EIMaximumEarnings times
    /// EIPremiumRate.
    /// </summary>
    public decimal EIMaximumEarnings { get; protected set; }
    public decimal EIMaximumEarningsRate { get; protected set; }
    public decimal EIMaximumPremiums { get; protected set; }
    public decimal EIPremiumRate { get; protected set; }
    public decimal EIRepaymentRate { get; protected set; }
    public decimal QCEIMaximumEarnings { get; protected set; }
    public decimal QCEIMaximumEarningsRate { get; protected set; }
    public decimal QCEIMaximumPremiums { get; protected set; }
    public decimal QCEIPremiumRate { get; protected set; }
    /// <summary>
    /// The CTB figures mix scalars and arrays. The reduction and benefit arrays are indexed
    /// independently, and the two net family income base amounts are separate values.
    /// </summary>
    public decimal CTBBasicBenefitFirstChild { get; protected set; }
    public decimal CTBThreePlusChildren { get; protected set; }
    public decimal CTBUnderSeven { get; protected set; }
    public decimal CTBNetFamilyincomeBaseAmount { get; protected set; }
    public decimal[] CTBNationalBenefitReduction { get; protected set; }
    public decimal[] CTBNationalChildBenefit { get; protected set; }
    public decimal CTBNetFamilyincomeBaseAmount2 { get; protected set; }
    public decimal[] CTBNationalBenefitReductionLineB { get; protected set; }
    public decimal[] CTBChildDisabilitySupplement { get; protected set; }
    public decimal CDBMonthlyAmount { get; protected set; }
    /// <summary>
    /// Four age-band amounts, under 7, 7 to 11, 12 to 15 and 16 to 17, are separate properties. A
    /// child's age selects exactly one of them by name.
    /// </summary>
    public decimal CTBAlbertaBBUnder7 { get; protected set; }
    public decimal CTBAlbertaBB7to11 { get; protected set; }
    public decimal CTBAlbertaBB12to15 { get; protected set; }
    public decimal CTBAlbertaBB16to17 { get; protected set; }
    /// <summary>
    /// The PCTB figures are a mix of decimal[] tables and scalars per region. For each region the
    /// basic amount may be an array or a scalar, depending on the declaration, so reading code
    /// can't treat all regions alike.
    /// </summary>
    public decimal[] PCTBAlbertaBasic { get; protected set; }
    public decimal AFETCMaximumAmount { get; protected set; }
    public decimal AFETCAlbertaIncomeBase { get; protected set; }
    public decimal AFETCIncomeThreshold { get; protected set; }
    /// <summary>
    /// The BC PCTB block pairs scalar thresholds and rates with several arrays for family bonus,
    /// adjusted income and earned income rates. EA, EA2 and EA3 are three independent scalars
    /// beside one EA threshold.
    /// </summary>
    public decimal PCTBBCBasic { get; protected set; }
    public decimal PCTBBCIncomeThreshold { get; protected set; }
    public decimal PCTBBCSingleChildReductionRate { get; protected set; }
    public decimal PCTBBCMultipleChildReductionRate { get; protected set; }
    public decimal[] PCTBBCFamilyBonusBasicBenefit { get; protected set; }
    public decimal PCTBBCFamilyBonusAjustedFamilyIncomeThreshold { get; protected set; }
    public decimal[] PCTBBCFamilyBonusRate { get; protected set; }
    public decimal[] PCTBBCAdjustedIncomeBasicBenefit { get; protected set; }
    public decimal PCTBBCEA { get; protected set; }
    public decimal PCTBBCEA2 { get; protected set; }
    public decimal PCTBBCEA3 { get; protected set; }
    public decimal PCTBBCAjustedFamilyIncomeEAThreshold { get; protected set; }
    public decimal[] PCTBBCEarnedIncomeRate { get; protected set; }
    public decimal PCTBNBBasic { get; protected set; }
    public decimal PCTBNBIncomeThreshold { get; protected set; }
    public decimal PCTBNBWISMinimumIncome { get; protected set; }
    public decimal PCTBNBWISMaximumIncome { get; protected set; }
    public decimal[] PCTBNFBasic { get; protected set; }
    public decimal PCTBNLIncomeThreshold { get; protected set; }
    public decimal PCTBNWTBasic { get; protected set; }
    public decimal PCTBNWTWorkersMinimumIncome { get; protected set; }
    public decimal[] PCTBNWTWorkers { get; protected set; }
    public decimal PCTBNWTWorkersIncomeThreshold { get; protected set; }
    public decimal[] PCTBNSBasic { get; protected set; }
    public decimal PCTBNSIncomeThreshold { get; protected set; }
    public decimal[] PCTBNSReduction { get; protected set; }
    public decimal PCTBNUBasic { get; protected set; }
    public decimal[] PCTBNUWorkers { get; protected set; }
    public decimal PCTBNUIncomeThreshold { get; protected set; }
    public decimal CTBONBasic { get; protected set; }
    public decimal PCTBONOCBBasicBenefit { get; protected set; }
    public decimal PCTBONOCBIncomeThreshold { get; protected set; }
    public decimal PCTBONSingleChildReductionRate { get; protected set; }
    public decimal[] PCTBONBasic { get; protected set; }
    public decimal PCTBYKBasic { get; protected set; }
    public decimal PCTBYTIncomeThreshold { get; protected set; }
    /// <summary>
    /// CSBInterestToReport is a single decimal array with no companion threshold array. Its
    /// positions are interpreted only by the code that reads it.
    /// </summary>
    public decimal[] CSBInterestToReport { get; protected set; }
    /// <summary>
    /// Current-year and next-year RRSP deduction limits and the SPP limit are stored separately.
    /// The next-year value is not derived from the current one.
    /// </summary>
    public decimal RRSPDeductionLimitCurrentYear { get; protected set; }
    public decimal RRSPDeductionLimitNextYear { get; protected set; }
    public decimal RRSPSPPDeductionLimit { get; protected set; }
    public decimal ChildTaxCredit { get; protected set; }
    public decimal Section217Rate { get; protected set; }
    public decimal T1223MonthlyAllowanceAmount { get; protected set; }
    public decimal T1232Rate1 { get; protected set; }
    public decimal T1232Rate2 { get; protected set; }
    public decimal T1258TaxYearMinusOneCarryBackMax { get; protected set; }
    public decimal T1258TaxYearMinusTwoCarryBackMax { get; protected set; }
    public decimal T1258TaxYearMinusThreeCarryBackMax { get; protected set; }
    public decimal T2203FederalSurtaxRate { get; protected set; }
    public decimal T2203RefundableQuebecAbatementRate { get; protected set; }
    public decimal T2222ZoneA { get; protected set; }
    public decimal T2222ZoneB { get; protected set; }
    /// <summary>
    /// These meal rates, and the TP80 meal rates further down, are separate pairs. Each has a
    /// general and a trucker variant, and changing one pair leaves the other as assigned.
    /// </summary>
    public decimal T2125MealsRate { get; protected set; }
    public decimal T2125MealsRateTruckers { get; protected set; }
    /// <summary>
    /// ProvincialRate is a decimal array; no ordering of its elements is defined in this class.
    /// </summary>
    public decimal[] ProvincialRate { get; protected set; }
    public decimal T1MMealsAccomadations { get; protected set; }
    public decimal T1MMaximumMealsPerDay { get; protected set; }
    public decimal TL2SimpleBase { get; protected set; }
    public decimal TL2BatchBase { get; protected set; }
    public decimal TL2MealPercent { get; protected set; }
    /// <summary>
    /// From here on most of the TP1 and QC figures are scalar decimals read by exact name. The
    /// comments below note only where shape or pairing differs.
    /// </summary>
    public decimal TP1NonRefundableCreditRate { get; protected set; }
    public decimal TP1NonRefundableCreditBasicAmount { get; protected set; }
    public decimal TP1NonRefundableCreditQPPEIRQAPFSSBasicAmount { get; protected set; }
    public decimal TP1DisabilityAmount { get; protected set; }
    public decimal TP1HealthCredit { get; protected set; }
    /// <summary>
    /// TP1IncomeThresholds is a decimal array, while the TP1 rate, threshold and limit figures
    /// further down are separate A, B and C scalars. The two sets are independent, so updating one
    /// does not update the other.
    /// </summary>
    public decimal[] TP1IncomeThresholds { get; protected set; }
    public decimal TP1ScheduleAPartDLimit { get; protected set; }
    public decimal TP1ScheduleAImpairmentBaseAmount { get; protected set; }
    public decimal TP1ScheduleAImpairmentDepTransferRate { get; protected set; }
    public decimal TP1ScheduleAImpairmentDepTransferCreditRate { get; protected set; }
    public decimal TP1ScheduleABaseAmountForLivingAloneOrWithDependants { get; protected set; }
    public decimal TP1ScheduleBFamilyIncomeBasicReduction { get; protected set; }
    public decimal TP1ScheduleBMedicalExpenseTaxCreditLimit { get; protected set; }
    public decimal TP1ScheduleBMedicalExpenseTaxCreditRate { get; protected set; }
    public decimal TP1ScheduleBMedicalExpenseTaxCreditRate2 { get; protected set; }
    public decimal TP1ScheduleBMedicalPercentageofFamilyIncome { get; protected set; }
    public decimal TP1ScheduleBMedicalExpenseTaxCreditBasicAmount { get; protected set; }
    public decimal TP1ScheduleBMaximumPropertyTaxSpouseThreshold { get; protected set; }
    public decimal TP1ScheduleBMaximumPropertyTaxWithoutSpouseThreshold { get; protected set; }
    public decimal TP1ScheduleBMaximumPropertyTax { get; protected set; }
    public decimal TP1ScheduleBMaximumPropertyTaxRate1 { get; protected set; }
    public decimal TP1ScheduleBMaximumPropertyTaxRate2 { get; protected set; }
    public decimal TP1ScheduleBMaximumPropertyTaxRefundLimit { get; protected set; }
    public decimal TP1ScheduleBSingleParentAmount { get; protected set; }
    public decimal TP1ScheduleBSingleParentMonthlyAmount { get; protected set; }
    public decimal TP1ScheduleBLine50Rate { get; protected set; }
    public decimal TP1ScheduleOFamilyRevenueThreshold { get; protected set; }
    public decimal TP1ScheduleOPercentageOfNetFamilyIncome { get; protected set; }
    public decimal TP1ScheduleOExpensesThreshold { get; protected set; }
    public decimal TP1ScheduleOPercentageOfExpenses { get; protected set; }
    public decimal TP1AgeAmount { get; protected set; }
    public decimal TP1LimitPensionIncome { get; protected set; }
    public decimal TP1AdjustmentRate { get; protected set; }
    public decimal TP1AdjustmentLimit { get; protected set; }
    public decimal TP1AdjustmentPerc { get; protected set; }
    public decimal TP1ScheduleCDisabledExpenseLimit { get; protected set; }
    public decimal TP1ScheduleCAfter2002ExpenseLimit { get; protected set; }
    public decimal TP1ScheduleCAfter1992ExpenseLimit { get; protected set; }
    /// <summary>
    /// The July-to-December and January-to-June base family incomes are separate, with one shared
    /// percent reduction. The two TTP1DConstants values split the amounts before and after the year
    /// boundary, and each is read and replaced as a whole.
    /// </summary>
    public decimal TP1DBaseFamilyIncomeJulyToDecember { get; protected set; }
    public decimal TP1DBasePercentReduction { get; protected set; }
    public decimal TP1DBaseFamilyIncomeJanuaryToJune { get; protected set; }
    public TTP1DConstants TP1DAmountsBeforeJan01NextYear { get; protected set; }
    public TTP1DConstants TP1DAmountsAfterDec31CurrYear { get; protected set; }
    public decimal TP1ScheduleDCIPRate { get; protected set; }
    /// <summary>
    /// Three tax tiers are held as matching low, mid and high rate, taxable income level and base
    /// amount triplets, nine separate decimals. A tiered computation pairs them by prefix; nothing
    /// here checks that the levels ascend.
    /// </summary>
    public decimal QCFlatTaxRate { get; protected set; }
    public decimal TP1IncometaxRateA { get; protected set; }
    public decimal TP1IncometaxRateB { get; protected set; }
    public decimal TP1IncometaxRateC { get; protected set; }
    public decimal TP1IncomeTaxThresholdA { get; protected set; }
    public decimal TP1IncomeTaxThresholdB { get; protected set; }
    public decimal TP1IncomeTaxThresholdC { get; protected set; }
    public decimal TP1IncomeTaxLimitA { get; protected set; }
    public decimal TP1IncomeTaxLimitB { get; protected set; }
    public decimal TP1IncomeTaxLimitC { get; protected set; }
    public decimal QCLowTaxRate { get; protected set; }
    public decimal QCMidTaxRate { get; protected set; }
    public decimal QCHighTaxRate { get; protected set; }
    public decimal QCTaxableIncomeLowLevel { get; protected set; }
    public decimal QCTaxableIncomeMidLevel { get; protected set; }
    public decimal QCTaxableIncomeHighLevel { get; protected set; }
    public decimal QCLowBaseAmount { get; protected set; }
    public decimal QCMidBaseAmount { get; protected set; }
    public decimal QCHighBaseAmount { get; protected set; }
    /// <summary>
    /// The old and current PST rates are both kept, so a calculation spanning a rate change can
    /// read either; neither is derived from the other.
    /// </summary>
    public decimal QuebecPSTRateOld { get; protected set; }
    public decimal QuebecPSTRate { get; protected set; }
    public decimal TP1CopyRightBasicAmount { get; protected set; }
    public decimal TP1CopyRightSecondBasicAmount { get; protected set; }
    public decimal TP1CopyRightRate { get; protected set; }
    public decimal TP1ArtisticActivitieAmount { get; protected set; }
    public decimal TP1DonationsWorkOfArtRate { get; protected set; }
    public decimal TP1DonationsLimitIncomeRate { get; protected set; }
    public decimal TP1DonationsLimitPropertyGiftsRate { get; protected set; }
    public decimal TP1DonationsCharitableDonationsRate { get; protected set; }
    public decimal TP1DonationsLowRateLimit { get; protected set; }
    public decimal QCLowDonationsRate { get; protected set; }
    public decimal QCHighDonationsRate { get; protected set; }
    public decimal QCDonationPlateau { get; protected set; }
    /// <summary>
    /// The schedule rates, multipliers and exemptions here are per-form scalars. The three
    /// QCScheduleB rates and the three GrossUpRateCol values are column-numbered parallels and are
    /// not linked by any code.
    /// </summary>
    public decimal QCScheduleERate1 { get; protected set; }
    public decimal QCScheduleERateIfCorporation { get; protected set; }
    public decimal QCScheduleERatioLine175 { get; protected set; }
    public decimal QCTP77247BusinessClaimed { get; protected set; }
    public decimal QCS231Rate { get; protected set; }
    public decimal QCTP7267Rate { get; protected set; }
    public decimal QCTP7267Multiplier { get; protected set; }
    public decimal QCTP77647Multiplier { get; protected set; }
    public decimal QCTP77647ApplicableRate { get; protected set; }
    public decimal QCTP77647Line45Rate { get; protected set; }
    public decimal QCTP77647Exemption { get; protected set; }
    public decimal QCTP77647MinTaxRate { get; protected set; }
    public decimal QCScheduleBRate { get; protected set; }
    public decimal QCScheduleBRateCol2 { get; protected set; }
    public decimal QCScheduleBRateCol3 { get; protected set; }
    public decimal GrossUpRateCol1 { get; protected set; }
    public decimal GrossUpRateCol2 { get; protected set; }
    public decimal GrossUpRateCol3 { get; protected set; }
    public decimal TP1MinimumTaxBasicExemption { get; protected set; }
    public decimal TP1ProvincialPoliticalContributionLimit { get; protected set; }
    public decimal TP1MunicipalPoliticalContributionLimit { get; protected set; }
    public decimal TP1TotalPoliticalContributionLimit { get; protected set; }
    public decimal TP1TaxPurchaseTowardsPurchaseOfCapitalLimit { get; protected set; }
    public decimal TP1TaxPurchaseTowardsPurchaseOfCapitalLimit2 { get; protected set; }
    public decimal TP1OtherCreditsFinancialCompPercentage { get; protected set; }
    public decimal TP1VolunteerFireFightersAmount { get; protected set; }
    public decimal Class10Point1MinimumValue { get; protected set; }
    public decimal Class10AutoRate { get; protected set; }
    public decimal TP80MealsRate { get; protected set; }
    public decimal TP80MealsRateTruckers { get; protected set; }
    public decimal TP802Rate { get; protected set; }
    public decimal TP1ScheduleAIncomeMax { get; protected set; }
    public decimal TP1ScheduleAMinorDependantMax { get; protected set; }
    public decimal TP1ScheduleAMajorDependantMax { get; protected set; }
    public decimal TP1ScheduleADependantChildrenBaseAmount { get; protected set; }
    public decimal TP1ScheduleADependantChildrenSingleParentBaseAmount { get; protected set; }
    public decimal TP1ScheduleAOtherDependantsBaseAmount { get; protected set; }
    public decimal TP1ScheduleAOtherDependantsInfirmityAmount { get; protected set; }
    public decimal TP1ScheduleAPostSecondarySingleTerm { get; protected set; }
    public decimal TP1ScheduleAPostSecondaryTwoTerms { get; protected set; }
    public decimal TP1ScheduleAAdditionalAmount { get; protected set; }
    public decimal TP1ScheduleAPartARate { get; protected set; }
    public decimal TP1ScheduleAPartCRate { get; protected set; }
    public decimal TP1AMTRate { get; protected set; }
    /// <summary>
    /// Three amounts and three maximums are numbered 1 to 3. Amount N and Max N correspond only by
    /// suffix.
    /// </summary>
    public decimal TP1ScheduleFAmount1 { get; protected set; }
    public decimal TP1ScheduleFAmount2 { get; protected set; }
    public decimal TP1ScheduleFAmount3 { get; protected set; }
    public decimal TP1ScheduleFMax1 { get; protected set; }
    public decimal TP1ScheduleFMax2 { get; protected set; }
    public decimal TP1ScheduleFMax3 { get; protected set; }
    /// <summary>
    /// Each WithSpouse and WithoutSpouse constant, numbered 1 to 4, has a matching Adapted
    /// property, as does each of the three kids rates. That gives eleven pairs, each a plain and an
    /// adapted variant stored independently; the reader chooses which applies.
    /// </summary>
    public decimal TP1PSupplWorkpremium { get; protected set; }
    public decimal TP1PWithSpouseConst1 { get; protected set; }
    public decimal TP1PWithSpouseAdapted1 { get; protected set; }
    public decimal TP1PWithSpouseConst2 { get; protected set; }
    public decimal TP1PWithSpouseAdapted2 { get; protected set; }
    public decimal TP1PWithSpouseConst3 { get; protected set; }
    public decimal TP1PWithSpouseAdapted3 { get; protected set; }
    public decimal TP1PWithSpouseConst4 { get; protected set; }
    public decimal TP1PWithSpouseAdapted4 { get; protected set; }
    public decimal TP1PWithoutSpouseConst1 { get; protected set; }
    public decimal TP1PWithoutSpouseAdapted1 { get; protected set; }
    public decimal TP1PWithoutSpouseConst2 { get; protected set; }
    public decimal TP1PWithoutSpouseAdapted2 { get; protected set; }
    public decimal TP1PWithoutSpouseConst3 { get; protected set; }
    public decimal TP1PWithoutSpouseAdapted3 { get; protected set; }
    public decimal TP1PWithoutSpouseConst4 { get; protected set; }
    public decimal TP1PWithoutSpouseAdapted4 { get; protected set; }
    public decimal TP1PHasKidsRate { get; protected set; }
    public decimal TP1PHasKidsRateAdapted { get; protected set; }
    public decimal TP1PSingleHasKidsRate { get; protected set; }
    public decimal TP1PSingleHasKidsRateAdapted { get; protected set; }
    public decimal TP1PNoKidsRate { get; protected set; }
    public decimal TP1PNoKidsRateAdapted { get; protected set; }
    public decimal TP1PNetIncomeOfDependant { get; protected set; }
    public decimal TP1HCreditMaximum { get; protected set; }
    public decimal TP1HIncomeLimit { get; protected set; }
    public decimal TP1HPercent { get; protected set; }
    public decimal TP1HCreditLimit { get; protected set; }
    public decimal TP1HCreditCaringforSpouse { get; protected set; }
    public decimal TP1RMaxRevenu { get; protected set; }
    public decimal TP1RRQAPPercentage { get; protected set; }
    public decimal TP1RRQAPDeduction { get; protected set; }
    public decimal TP1RRQAPPercentage2 { get; protected set; }
    /// <summary>
    /// TP1CTBIncrease is the only two-dimensional array here. It is read as [row, column], and its
    /// bounds come from GetLength(0) and GetLength(1), not Length, which counts every element. An
    /// index outside either dimension throws IndexOutOfRangeException.
    /// </summary>
    public decimal[,] TP1CTBIncrease { get; protected set; }
    public decimal TP1AttendantCareDeductionAmount { get; protected set; }
    /// <summary>
    /// Three rates split by period are separate decimals. Picking the one for a given acquisition
    /// date is the reader's job.
    /// </summary>
    public decimal TP1CECRateAfterOct18of2000 { get; protected set; }
    public decimal TP1CECRateBetweenFeb27of2000AndAfterOct18of2000 { get; protected set; }
    public decimal TP1CECRateBeforeFeb27of2000 { get; protected set; }
    /// <summary>
    /// The child assistance figures mix married and single base amounts, a rate, monthly minimum
    /// and maximum amounts and two arrays of maximum and minimum base amounts. The arrays'
    /// positions are independent of the scalars.
    /// </summary>
    public decimal TP1ChildAssistanceMarriedBaseAmount { get; protected set; }
    public decimal TP1ChildAssistanceSingleBaseAmount { get; protected set; }
    public decimal TP1ChildAssistanceRate { get; protected set; }
    public decimal TP1ChildAssistanceMinSingleParentMonthAmount { get; protected set; }
    public decimal TP1ChildAssistanceMaxSingleParentMonthAmount { get; protected set; }
    public decimal[] TP1ChildAssistanceMaxBaseAmount { get; protected set; }
    public decimal[] TP1ChildAssistanceMinBaseAmount { get; protected set; }
    public decimal TP1ChildAssistanceHandicappedAmount { get; protected set; }
    public decimal TP1SCAdmisibleChildAmount { get; protected set; }
    /// <summary>
    /// Three loss rates, a credit rate and two amounts are stored, so there are three rates but
    /// only two amounts. A tiered use pairs them by the reader's own mapping.
    /// </summary>
    public decimal TP1LossesToApplyFirstRate { get; protected set; }
    public decimal TP1LossesToApplySecondRate { get; protected set; }
    public decimal TP1LossesToApplyThirdRate { get; protected set; }
    public decimal TP1LossesToApplyCreditRate { get; protected set; }
    public decimal TP1LossesToApplyFirstAmount { get; protected set; }
    public decimal TP1LossesToApplySecondAmount { get; protected set; }
    public decimal TP1LabourSponsoredCreditRate { get; protected set; }
    public decimal TP1OtherIncomeScholarshipAmount { get; protected set; }
    public decimal TP1BRefundableMedicalExpensesThreshold { get; protected set; }
    public decimal TP1JRate { get; protected set; }
    public decimal TP1JMax { get; protected set; }
    public decimal TP1STransferContributionParental { get; protected set; }
    public decimal TP1SMonthlyTransferContributionParental { get; protected set; }
    public decimal TP1STransferRate { get; protected set; }
    public decimal TP10299BasicAmount { get; protected set; }
    public decimal TP102993Rate { get; protected set; }
    public decimal TP1029863Rate { get; protected set; }
    public decimal TP1029863ChildAmount { get; protected set; }
    public decimal TP1029InfertilityCeiling { get; protected set; }
    public decimal TP10298InfertilityRate { get; protected set; }
    public decimal TP10298InfertilityMaximum { get; protected set; }
    public decimal TP10299Rate { get; protected set; }
    /// <summary>
    /// The four lease expense tables are double arrays. Converting an element to decimal needs an
    /// explicit cast or Convert, with the same 15-significant-digit rounding as the other double
    /// figures.
    /// </summary>
    public double[] LeaseExpenseDailyMaximums { get; protected set; }
    public double[] LeaseExpenseDailyMaximumsConstant { get; protected set; }
    public double[] LeaseExpenseDailyMaximumAllowed { get; protected set; }
    public double[] LeaseExpenseDailyMaximumBase { get; protected set; }
    public decimal TP1AutoInterestRateAfter2000 { get; protected set; }
    public decimal TP1AutoInterestRateBetweenAug31of1989AndBefore1997 { get; protected set; }
    public decimal TP1AutoInterestRateAfter1996AndBefore2001 { get; protected set; }
    public decimal TP1AutoClassTenOneAddition { get; protected set; }
    public decimal TP347SimplifiedTravelExpenseRate { get; protected set; }
    public decimal TP347SimplifiedMealsRate { get; protected set; }
    public decimal TP59CommissionRate { get; protected set; }
    public decimal TP59CommissionMaximumDeduction { get; protected set; }
    public decimal TP59InterestRate1 { get; protected set; }
    public decimal TP59InterestRate2 { get; protected set; }
    public decimal TP6719EligibleDividends { get; protected set; }
    public decimal TP6719OrdinaryDividends { get; protected set; }
    public decimal TP752EligibleToolLimit { get; protected set; }
    public decimal TP752EligibleToolClaimLimit { get; protected set; }
    public decimal TP752EligibleToolExpenseRate { get; protected set; }
    public decimal TP752EligibleToolLimitApprenticeMechanic { get; protected set; }
    public decimal TP729NetCapitalLossDeduction { get; protected set; }
    public decimal TP76MonthlyAllowanceAmount { get; protected set; }
    public decimal TP77642WC5Rate { get; protected set; }
    public decimal TP77642WC5Rate2 { get; protected set; }
    public decimal TP7267BasicReduction { get; protected set; }
    public decimal TP7267CapitalGainsDeductionAmount { get; protected set; }
    /// <summary>
    /// The two accelerated refund dates, one general and one for the self-employed, are separate
    /// decimals. A filer's case selects which property applies.
    /// </summary>
    public decimal TP1AcceleratedRefundDate { get; protected set; }
    public decimal TP1AcceleratedRefundDateSelfEmployed { get; protected set; }
    public decimal TP1QSTAmount { get; protected set; }
    public decimal TP1QSTRate { get; protected set; }
    public decimal TP1QSTAmount1WithSpouse { get; protected set; }
    public decimal TP1QSTAmount1WithoutSpouse { get; protected set; }
    public decimal TP1QSTAmount2 { get; protected set; }
    public decimal TP1DeductionForWorkers { get; protected set; }
    public decimal TP1DividendTaxCreditRate { get; protected set; }
    public decimal TP1DividendTaxCreditRate2 { get; protected set; }
    public decimal TP1DividendTaxCreditRate3 { get; protected set; }
    public decimal TP1QPPRequiredOnSelfEmployment { get; protected set; }
    public decimal TP1SeniorHomeSupportCreditMaximum { get; protected set; }
    public decimal QPPMaximum { get; protected set; }
    public decimal VD358RebateFactor { get; protected set; }
    /// <summary>
    /// QCWITBAmounts, NRWITBAmounts and DRWITBAmounts are further independent TWITBAmounts
    /// instances, separate from every regional one above.
    /// </summary>
    public TWITBAmounts QCWITBAmounts { get; protected set; }
    /// <summary>
    /// The QPP exemption, three rates, exemption base and limit, and contributions rate are
    /// independent. QPPMaximum, declared just above, is not recomputed from them.
    /// </summary>
    public decimal TP1QPPExemption { get; protected set; }
    public decimal TP1QPPRate1 { get; protected set; }
    public decimal TP1QPPRate2 { get; protected set; }
    public decimal TP1QPPRate3 { get; protected set; }
    public decimal TP1QPPExemptionbaseAmount { get; protected set; }
    public decimal TP1QPPExemptionLimit { get; protected set; }
    public decimal TP1QPPContributionsRate { get; protected set; }
    public decimal TP1CapitalGainsRate { get; protected set; }
    public TWITBAmounts NRWITBAmounts { get; protected set; }
    public TWITBAmounts DRWITBAmounts { get; protected set; }
    public int TP1SchedulePMonthLimit { get; protected set; }
    /// <summary>
    /// The RC26x percentage figures are ints, while their purchase limits and
    /// RC269ContributionRatePercentage are decimals. An int percentage can't hold a fraction such
    /// as 7.5, so only the decimal one can.
    /// </summary>
    public int RC268AmountPercentage { get; protected set; }
    public decimal RC268PurchaseLimit { get; protected set; }
    public int RC267PensionPercentage { get; protected set; }
    public decimal RC267PurchaseLimit { get; protected set; }
    public int RC269TaxRefundPercentage { get; protected set; }
    public int RC269DeductionPercentage { get; protected set; }
    public int RC269PensionPercentage { get; protected set; }
    public int RC269ForeignPurchaseLimitPercentage { get; protected set; }
    public decimal RC269ContributionRatePercentage { get; protected set; }
    public decimal RC269MaxEarnings { get; protected set; }
    public decimal RC269PurchaseLimit { get; protected set; }
    public decimal RC269ForeignPurchaseLimit { get; protected set; }
    public decimal RC269BasicCPPExemption { get; protected set; }
    /// <summary>
    /// InclusionRate and QCInclusionRate are separate from the T657 inclusion rates and from
    /// TP1CapitalGainsRate. Each reader uses whichever property it names.
    /// </summary>
    public decimal InclusionRate { get; protected set; }
    public decimal QCInclusionRate { get; protected set; }
    public decimal RC310AdditionalSecurityRate { get; protected set; }
    public decimal RC310QCRate { get; protected set; }
    public decimal T3RCATableMultiplier { get; protected set; }
    public decimal T3Contributionrate { get; protected set; }
    public decimal T3RCARefundableRate { get; protected set; }
    public decimal T3RCAAdjustmentRate { get; protected set; }
    public decimal BeneficiaryPercentageConversion { get; protected set; }
    /// <summary>
    /// The T184 rates are one federal rate, an AB rate and twelve regional rate properties, plus ON
    /// and MB refund and portion rates and several federal multipliers. Each is a separate decimal,
    /// read individually.
    /// </summary>
    public decimal T184FedTaxRate { get; protected set; }
    public decimal T184ABTaxRate { get; protected set; }
    public decimal T184NFProvincialRate { get; protected set; }
    public decimal T184NSProvincialRate { get; protected set; }
    public decimal T184NBProvincialRate { get; protected set; }
    public decimal T184PEProvincialRate { get; protected set; }
    public decimal T184MBProvincialRate { get; protected set; }
    public decimal T184SKProvincialRate { get; protected set; }
    public decimal T184BCProvincialRate { get; protected set; }
    public decimal T184NTProvincialRate { get; protected set; }
    public decimal T184YTProvincialRate { get; protected set; }
    public decimal T184NUProvincialRate { get; protected set; }
    public decimal T184ONProvincialRate { get; protected set; }
    public decimal T184ONCapitalGainsRefundRate { get; protected set; }
    public decimal T184ABMultiplyrate { get; protected set; }
    public decimal T184ABDividerate { get; protected set; }
    public decimal T184Line21Rate { get; protected set; }
    public decimal T184Line23Rate { get; protected set; }
    public decimal T184FedMultipleAmount { get; protected set; }
    public decimal T184FedRefundRate { get; protected set; }
    public decimal T184FedMultiplyRate { get; protected set; }
    public decimal T184MBCapGainsRefundRate { get; protected set; }
    public decimal T184MBPortionRate { get; protected set; }
    /// <summary>
    /// Three trust rates follow the same one-property-per-region pattern.
    /// </summary>
    public decimal T3MBCRate { get; protected set; }
    public decimal T3MSKRate { get; protected set; }
    public decimal T3MOnRate { get; protected set; }
    public decimal S4EligibleDividendMultiplyer { get; protected set; }
    public decimal S4OtherDividendMultiplyer { get; protected set; }
    public decimal S4DividendTaxCreditRate { get; protected set; }
    /// <summary>
    /// S5ClaimRateString and S5ClaimRateReal hold the same kind of figure as text and as a decimal,
    /// stored independently. Through GetValue&lt;decimal&gt;, the string parses under the current
    /// thread culture. Text such as "0.5" therefore reads as 0.5M where the decimal separator is a
    /// point, but fails with FormatException, or is read differently, where the separator is a
    /// comma.
    /// </summary>
    public string S5ClaimRateString { get; protected set; }
    public decimal S5ClaimRateReal { get; protected set; }
    public decimal S5MaxCapitalGains { get; protected set; }
    public decimal S5MaxCapitalGainsDeduction { get; protected set; }
    public decimal Schedule8GrossUpDividendesRate { get; protected set; }
    public decimal Schedule11DividendTaxCreditRate { get; protected set; }
    public decimal S12ForeignIncomeRate { get; protected set; }
    public decimal S12NonBusinessTxRate { get; protected set; }
    public decimal S1ClaimRate { get; protected set; }
    /// <summary>
    /// MinTaxRates is a decimal array kept apart from the three scalar minimum-tax rates declared
    /// earlier.
    /// </summary>
    public decimal[] MinTaxRates { get; protected set; }
    /// <summary>
    /// Rates for three named years sit beside high, mid and low rates and one general rate, seven
    /// independent decimals. Choosing a year or tier means naming the property.
    /// </summary>
    public decimal TP1129TaxPayableRate2008 { get; protected set; }
    public decimal TP1129TaxPayableRate2009 { get; protected set; }
    public decimal TP1129TaxPayableRate2010 { get; protected set; }
    public decimal TP1129HighRate { get; protected set; }
    public decimal TP1129MidRate { get; protected set; }
    public decimal TP1129LowRate { get; protected set; }
    public decimal TP1129Rate { get; protected set; }
    public decimal QCRefundableRate { get; protected set; }
    public decimal TaxCreditRate2007 { get; protected set; }
    public decimal TaxCreditRate { get; protected set; }
    public decimal BCT1014ApplicableTaxRate { get; protected set; }
    /// <summary>
    /// Attendant care has a federal amount and an ON amount for each of three cases: general, van
    /// and moving. That makes six properties, and the federal and ON values are not linked.
    /// </summary>
    public decimal AttendantCareFederalAmount { get; protected set; }
    public decimal AttendantCareVanFederalAmount { get; protected set; }
    public decimal AttendantCareMovingFederalAmount { get; protected set; }
    public decimal AttendantCareONAmount { get; protected set; }
    public decimal AttendantCareVanONAmount { get; protected set; }
    public decimal AttendantCareMovingONAmount { get; protected set; }

    /// <summary>
    /// Assigns nothing. A new instance reads 0 for every int, decimal and double property, null for
    /// every array and the string, and the type default for each structured property; only
    /// MonthsInYear and Percent100 return a value. GetValue on such an instance returns 0 for
    /// numbers, and fails as described at GetValue for unassigned properties requested as a value
    /// type.
    /// </summary>
    public TaxConstantsBase()
    {
    }

    #region Foreign echange array
    /// <summary>
    /// This static array is shared by every instance and every derived type, and is initialized
    /// once before first use. It isn't readonly, so assigning the field or writing an element
    /// changes what every reader sees. Each entry takes a label, a second number and a third value.
    /// The English-labelled entries pass 0 as the second number and the French-labelled ones pass
    /// 3084. The average value in each group is its own literal, not computed from the twelve
    /// monthly entries.
    /// </summary>
    public static TForeignExchangeInfo[] ForeignExchangeArray = new TForeignExchangeInfo[]
    {
      new TForeignExchangeInfo("US Average", 0, 9890.692),
      new TForeignExchangeInfo("US January", 0, 9938.45),
      new TForeignExchangeInfo("US February", 0, 9875.55),
      new TForeignExchangeInfo("US March", 0, 9765.913),
      new TForeignExchangeInfo("US April", 0, 9582.15),
      new TForeignExchangeInfo("US May", 0, 9679.7619),
      new TForeignExchangeInfo("US June", 0, 9767.5),
      new TForeignExchangeInfo("US July", 0, 9553.0),
      new TForeignExchangeInfo("US August", 0, 9828.3636),
      new TForeignExchangeInfo("US September", 0, 10026.0),
      new TForeignExchangeInfo("US October", 0, 10198.25),
      new TForeignExchangeInfo("US November", 0, 10258.1905),
      new TForeignExchangeInfo("US December", 0, 10237.85),

      new TForeignExchangeInfo("EMU (euro) Average", 0, 13767.0),
      new TForeignExchangeInfo("EMU (euro) January", 0, 13285.0), 
      new TForeignExchangeInfo("EMU (euro) February", 0, 13486.0), 
      new TForeignExchangeInfo("EMU (euro) March", 0, 13691.0), 
      new TForeignExchangeInfo("EMU (euro) April", 0, 13850.0), 
      new TForeignExchangeInfo("EMU (euro) May", 0, 13885.0), 
      new TForeignExchangeInfo("EMU (euro) June", 0, 14067.0),
      new TForeignExchangeInfo("EMU (euro) July", 0, 13636.0),
      new TForeignExchangeInfo("EMU (euro) August", 0, 14092.0), 
      new TForeignExchangeInfo("EMU (euro) September", 0, 13778.0), 
      new TForeignExchangeInfo("EMU (euro) October", 0, 14000.0), 
      new TForeignExchangeInfo("EMU (euro) November", 0, 13895.0),
      new TForeignExchangeInfo("EMU (euro) December", 0, 13470.0),
      
      new TForeignExchangeInfo("UK Average", 0, 15860.7),
      new TForeignExchangeInfo("UK January", 0, 15704.4),
      new TForeignExchangeInfo("UK February", 0, 15927.7),
      new TForeignExchangeInfo("UK March", 0, 15779.4783),
      new TForeignExchangeInfo("UK April", 0, 15686.75),
      new TForeignExchangeInfo("UK May", 0, 15823.7619),
      new TForeignExchangeInfo("UK June", 0, 15840.7727),
      new TForeignExchangeInfo("UK July", 0, 15434.5),
      new TForeignExchangeInfo("UK August", 0, 16078.1364),
      new TForeignExchangeInfo("UK September", 0, 15807.8571),
      new TForeignExchangeInfo("UK October", 0, 16075.95),
      new TForeignExchangeInfo("UK November", 0, 16196.7143),
      new TForeignExchangeInfo("UK December", 0, 15952.5),

      new TForeignExchangeInfo("Argentina (peso)", 0, 2277.0),
      new TForeignExchangeInfo("Australia (dollar)", 0, 10206.0),
      new TForeignExchangeInfo("Bahamas (dollar)", 0, 9891.0),
      new TForeignExchangeInfo("Brazil (new real)", 0, 5920.0),
      new TForeignExchangeInfo("Burma (kyat)", 0, 1835.0),
      new TForeignExchangeInfo("Chile (peso)", 0, 20.47),
      new TForeignExchangeInfo("China (renminbi)", 0, 1531.0),
      new TForeignExchangeInfo("Columbia (peso)", 0, 5.36),
      new TForeignExchangeInfo("Croatia (kuna)", 0, 1852.0),
      new TForeignExchangeInfo("Czech. Republic (koruna)", 0, 560.3),
      new TForeignExchangeInfo("Denmark (krone)", 0, 1848.0),
      new TForeignExchangeInfo("East Caribbean (dollar)", 0, 3705.0),
      new TForeignExchangeInfo("Fiji (dollar)", 0, 5517.0),
      new TForeignExchangeInfo("C.F.A. (franc)", 0, 20.99),
      new TForeignExchangeInfo("C.F.P. (franc)", 0, 115.4),
      new TForeignExchangeInfo("Ghana (cedi)", 0, 6398.0),
      new TForeignExchangeInfo("Guatemala(quetzal)", 0, 1252.0),
      new TForeignExchangeInfo("Honduras (lempira)", 0, 523.5),
      new TForeignExchangeInfo("Hong Kong (dollar)", 0, 1270.55),
      new TForeignExchangeInfo("Hungary (forint)", 0, 49.45),
      new TForeignExchangeInfo("Iceland (krona)", 0, 85.24),
      new TForeignExchangeInfo("India (rupee)", 0, 212.6),
      new TForeignExchangeInfo("Indonesia (rupiah)", 0, 1.13),
      new TForeignExchangeInfo("Israel (new shekel)", 0, 2766.0),
      new TForeignExchangeInfo("Jamaica (dollar)", 0, 115.6),
      new TForeignExchangeInfo("Japan (yen)", 0, 124.2),
      new TForeignExchangeInfo("Malaysia (ringgit)", 0, 3234.0),
      new TForeignExchangeInfo("Mexico (nuevo peso)", 0, 797.6),
      new TForeignExchangeInfo("Morocco (dirham)", 0, 1222.0),
      new TForeignExchangeInfo("Neth. Antilles (guilder)", 0, 5641.0),
      new TForeignExchangeInfo("New Zealand (dollar)", 0, 7824.0),
      new TForeignExchangeInfo("Norway (krone)", 0, 1765.0),
      new TForeignExchangeInfo("Pakistan (rupee)", 0, 114.5),
      new TForeignExchangeInfo("Panama (balboa)", 0, 9891.0),
      new TForeignExchangeInfo("Peru (new sol)", 0, 3592.0),
      new TForeignExchangeInfo("Philippines (peso)", 0, 228.5),
      new TForeignExchangeInfo("Poland (zloty)", 0, 3350.0),
      new TForeignExchangeInfo("Romania (new leu)", 0, 3250.0),
      new TForeignExchangeInfo("Russia (rouble)", 0, 336.9),
      new TForeignExchangeInfo("Serbia (dinar)", 0, 135.1),
      new TForeignExchangeInfo("Singapore (dollar)", 0, 7868.0),
      new TForeignExchangeInfo("South Africa (rand)", 0, 1368.0),
      new TForeignExchangeInfo("South Korea (won)", 0, 8.93),
      new TForeignExchangeInfo("Sri-Lanka (rupee)", 0, 89.5),
      new TForeignExchangeInfo("Sweden (krona)", 0, 1525.0),
      new TForeignExchangeInfo("Switzerland (franc)", 0, 11187.0),
      new TForeignExchangeInfo("Taiwan (new dollar)", 0, 336.5),
      new TForeignExchangeInfo("Thailand (baht)", 0, 324.4),
      new TForeignExchangeInfo("Trinidad & Tobago (dollar)", 0, 1549.0),
      new TForeignExchangeInfo("Tunisia (dinar)", 0, 7033.0),
      new TForeignExchangeInfo("Turkey (new lira)", 0, 5910.0),
      new TForeignExchangeInfo("United Arab Emirates (dirham)", 0, 2693.0),
      new TForeignExchangeInfo("Venezuela (bolivar)", 0, 2303.0),
      new TForeignExchangeInfo("Vietnam (dong)", 0, 0.48),

      new TForeignExchangeInfo("É-U moyenne", 3084, 9890.692),
      new TForeignExchangeInfo("É-U janvier", 3084, 9938.45),
      new TForeignExchangeInfo("É-U février", 3084, 9875.55),
      new TForeignExchangeInfo("É-U mars", 3084, 9765.913),
      new TForeignExchangeInfo("É-U avril", 3084, 9582.15),
      new TForeignExchangeInfo("É-U mai", 3084, 9679.7619),
      new TForeignExchangeInfo("É-U juin", 3084, 9767.5),
      new TForeignExchangeInfo("É-U juillet", 3084, 9553.0),
      new TForeignExchangeInfo("É-U août", 3084, 9828.3636),
      new TForeignExchangeInfo("É-U septembre", 3084, 10026.0),
      new TForeignExchangeInfo("É-U octobre", 3084, 10198.25),
      new TForeignExchangeInfo("É-U novembre", 3084, 10258.1905),
      new TForeignExchangeInfo("É-U décembre", 3084, 10237.85),

      new TForeignExchangeInfo("U.É.M. (euro) moyenne", 3084, 13767.0),
      new TForeignExchangeInfo("U.É.M. (euro) janvier", 3084, 13285.0), 
      new TForeignExchangeInfo("U.É.M. (euro) février", 3084, 13486.0), 
      new TForeignExchangeInfo("U.É.M. (euro) mars", 3084, 13691.0), 
      new TForeignExchangeInfo("U.É.M. (euro) avril", 3084, 13850.0), 
      new TForeignExchangeInfo("U.É.M. (euro) mai", 3084, 13885.0), 
      new TForeignExchangeInfo("U.É.M. (euro) juin", 3084, 14067.0),
      new TForeignExchangeInfo("U.É.M. (euro) juillet", 3084, 13636.0),
      new TForeignExchangeInfo("U.É.M. (euro) août", 3084, 14092.0), 
      new TForeignExchangeInfo("U.É.M. (euro) septembre", 3084, 13778.0), 
      new TForeignExchangeInfo("U.É.M. (euro) octobre", 3084, 14000.0), 
      new TForeignExchangeInfo("U.É.M. (euro) novembre", 3084, 13895.0),
      new TForeignExchangeInfo("U.É.M. (euro) décembre", 3084, 13470.0),
      
      new TForeignExchangeInfo("R-U moyenne", 3084, 15860.7),
      new TForeignExchangeInfo("R-U janvier", 3084, 15704.4),
      new TForeignExchangeInfo("R-U février", 3084, 15927.7),
      new TForeignExchangeInfo("R-U mars", 3084, 15779.4783),
      new TForeignExchangeInfo("R-U avril", 3084, 15686.75),
      new TForeignExchangeInfo("R-U mai", 3084, 15823.7619),
      new TForeignExchangeInfo("R-U juin", 3084, 15840.7727),
      new TForeignExchangeInfo("R-U juillet", 3084, 15434.5),
      new TForeignExchangeInfo("R-U août", 3084, 16078.1364),
      new TForeignExchangeInfo("R-U septembre", 3084, 15807.8571),
      new TForeignExchangeInfo("R-U octobre", 3084, 16075.95),
      new TForeignExchangeInfo("R-U novembre", 3084, 16196.7143),
      new TForeignExchangeInfo("R-U décembre", 3084, 15952.5),

      new TForeignExchangeInfo("Argentine (peso)", 3084, 2277.0),
      new TForeignExchangeInfo("Afrique du Sud (rand)", 3084, 1368.0),
      new TForeignExchangeInfo("Australie (dollar)", 3084, 10206.0),
      new TForeignExchangeInfo("Bahamas (dollar)", 3084, 9891.0),
      new TForeignExchangeInfo("Brésil (nouveau real)", 3084, 5920.0),
      new TForeignExchangeInfo("Birmanie (kyat)", 3084, 1835.0),
      new TForeignExchangeInfo("C.F.A. (franc)", 3084, 20.99),
      new TForeignExchangeInfo("C.F.P. (franc)", 3084, 115.4),
      new TForeignExchangeInfo("Caraïbes Orient. (dollar)", 3084, 3705.0),
      new TForeignExchangeInfo("Chili (peso)", 3084, 20.47),
      new TForeignExchangeInfo("Chine (renminbi)", 3084, 1531.0),
      new TForeignExchangeInfo("Colombie (peso)", 3084, 5.36),
      new TForeignExchangeInfo("Croatie (kuna)", 3084, 1852.0),
      new TForeignExchangeInfo("Corée du Sud (won)", 3084, 8.93),
      new TForeignExchangeInfo("Danemark (krone)", 3084, 1848.0),
      new TForeignExchangeInfo("Émirats arabes unis (dirham)", 3084, 2693.0),
      new TForeignExchangeInfo("Fidji (dollar)", 3084, 5517.0),
      new TForeignExchangeInfo("Ghana (cedi)", 3084, 6398.0),
      new TForeignExchangeInfo("Guatemala(quetzal)", 3084, 1252.0),
      new TForeignExchangeInfo("Honduras (lempira)", 3084, 523.5),
      new TForeignExchangeInfo("Hong Kong (dollar)", 3084, 1270.55),
      new TForeignExchangeInfo("Hongrie (forint)", 3084, 49.45),
      new TForeignExchangeInfo("Inde (roupie)", 3084, 212.6),
      new TForeignExchangeInfo("Indonésie (roupie)", 3084, 1.13),
      new TForeignExchangeInfo("Islande (couronne)", 3084, 85.24),
      new TForeignExchangeInfo("Israël (nouveau shekel)", 3084, 2766.0),
      new TForeignExchangeInfo("Jamaïque (dollar)", 3084, 115.6),
      new TForeignExchangeInfo("Japon (yen)", 3084, 124.2),
      new TForeignExchangeInfo("Malaisie (ringgit)", 3084, 3234.0),
      new TForeignExchangeInfo("Maroc (dirham)", 3084, 1222.0),
      new TForeignExchangeInfo("Mexique (peso)", 3084, 797.6),
      new TForeignExchangeInfo("Néerlandaises (florin)", 3084, 5641.0),
      new TForeignExchangeInfo("Norvège (couronne)", 3084, 1765.0),
      new TForeignExchangeInfo("Nouvelle-zélande (dollar)", 3084, 7824.0),
      new TForeignExchangeInfo("Pakistan (roupie)", 3084, 114.5),
      new TForeignExchangeInfo("Panama (balboa)", 3084, 9891.0),
      new TForeignExchangeInfo("Pérou (nouveau sol)", 3084, 3592.0),
      new TForeignExchangeInfo("Philippines (peso)", 3084, 228.5),
      new TForeignExchangeInfo("Pologne (zloty)", 3084, 3350.0),
      new TForeignExchangeInfo("Rep. tchèque (couronne)", 3084, 560.3),
      new TForeignExchangeInfo("Romaina (nouveau leu)", 3084, 3250.0),
      new TForeignExchangeInfo("Russie (rouble)", 3084, 336.9),
      new TForeignExchangeInfo("Serbe (dinar)", 3084, 135.1),
      new TForeignExchangeInfo("Singapour (dollar)", 3084, 7868.0),
      new TForeignExchangeInfo("Sri-Lanka (roupie)", 3084, 89.5),
      new TForeignExchangeInfo("Suède (couronne)", 3084, 1525.0),
      new TForeignExchangeInfo("Suisse (franc)", 3084, 11187.0),
      new TForeignExchangeInfo("Taiwan (nouveau dollar)", 3084, 336.5),
      new TForeignExchangeInfo("Thaïlande (baht)", 3084, 324.4),
      new TForeignExchangeInfo("Trinité et Tobago (dollar)", 3084, 1549.0),
      new TForeignExchangeInfo("Tunisie (dinar)", 3084, 7033.0),
      new TForeignExchangeInfo("Turquie (nouvelle livre)", 3084, 5910.0),
      new TForeignExchangeInfo("Venezuela (bolivar)", 3084, 2303.0),
      new TForeignExchangeInfo("Vietnam (dong)", 3084, 0.48),
    };
    #endregion
  }
}
