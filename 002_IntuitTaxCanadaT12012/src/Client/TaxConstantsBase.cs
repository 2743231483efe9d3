using System;

namespace Intuit.Tax.Canada.T12012.Client
{
  /// <summary>
  /// The figures of one tax year. The 2012 set holds every figure of the 2011 module's set, whose
  /// class it extends, and the figures below that came in for 2012.
  /// </summary>
  [Serializable]
  public class TaxConstantsBase : Intuit.Tax.Canada.T12011.Client.TaxConstantsBase
  {
    /// <summary>
    /// Setters are protected, so a year's figures are set only by this class or a type derived from
    /// it. The two birth dates are held as int, unlike the decimal amounts and rates.
    /// </summary>
    public int Age61BirthDate { get; protected set; }
    public int Age72BirthDate { get; protected set; }
    public decimal BC10141MaximumTaxCredit { get; protected set; }
    public decimal BC10142BasicTaxCreditMax { get; protected set; }
    public decimal BC10142BasicTaxCreditRate { get; protected set; }
    public decimal BC10142CompletionLevel3Max { get; protected set; }
    public decimal BC10142CompletionLevel3Rate { get; protected set; }
    public decimal BC10142CompletionLevel4Max { get; protected set; }
    public decimal BC10142CompletionLevel4Rate { get; protected set; }
    public decimal BC10142EnhancedTaxCreditBasicRate { get; protected set; }
    public decimal BC10142EnhancedTaxCreditCompletionRate { get; protected set; }
    public decimal BC10142EnhancedTaxCreditMax { get; protected set; }
    public decimal BCHomeRenoTaxCreditRate { get; protected set; }
    public decimal EmployeeProfitSharingPlayRate { get; protected set; }
    public decimal GISCoupleBoth65 { get; protected set; }
    public decimal GISCoupleOne65 { get; protected set; }
    public decimal GISSingleIncomeLevel { get; protected set; }
    public decimal HomeBuyersCreditSK { get; protected set; }
    public decimal MBT1CNutrientManagementRate { get; protected set; }
    public decimal ONChildrenAdditionalAmountDisability { get; protected set; }
    public decimal ONHomeRenoCreditMax { get; protected set; }
    public decimal ONHomeRenoTaxCreditRate { get; protected set; }
    public decimal ONTrilliumLowThreshold { get; protected set; }
    public decimal ONTrilliumMinPayment { get; protected set; }
    public decimal ONTrilliumMonthlyThreshold { get; protected set; }
    public decimal PEFirefighterTaxCredit { get; protected set; }
    public decimal PPIPRateFederal { get; protected set; }
    public decimal S5CaregiverAmount { get; protected set; }
    public decimal T2204BasicAmount { get; protected set; }
    public decimal TP1129SecurityOptionRate { get; protected set; }
    public decimal TP1129SpecialTaxPayableRate { get; protected set; }
    public decimal TP1BSectionEEligiblePercentage { get; protected set; }
    public decimal TP1BSectionEEligibleThreshold { get; protected set; }
    /// <summary>
    /// The getter returns the array itself, not a copy. Writing to a cell changes the figure for
    /// every reader of this instance, even though the property cannot be reassigned from outside.
    /// </summary>
    public int[,] TP1CTaxCreditRateArray { get; protected set; }
    public decimal TP1CreditForWorkersOver65Line6 { get; protected set; }
    public decimal TP1CreditForWorkersOver65Line7Max { get; protected set; }
    public decimal TP1CreditForWorkersOver65Line8Max { get; protected set; }
    public decimal TP1CreditForWorkersOver65Line8Multiplier { get; protected set; }
    public decimal TP1CreditForWorkersOver65TaxRate { get; protected set; }
    public decimal TP1LabourSponsoredFundsExcess { get; protected set; }
    public decimal TP1LabourSponsoredFundsMaxTaxCredit { get; protected set; }
    public decimal TP1MinimumVolunteerHours { get; protected set; }
    public decimal TP1ScheduleAOtherDependantsBaseAmountMonthly { get; protected set; }
    public decimal TP1VolunteerCompNotIncluded { get; protected set; }
  }
}
