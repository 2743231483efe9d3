// Stand-in for the host tax engine: Intuit.Tax.Engine.Base.TTaxPlanConstantsRecord, only what the modules call.
namespace Intuit.Tax.Engine.Base
{
    /// <summary>The tax plan's constants for the planned year (FV* = grown to that year).</summary>
    public struct TTaxPlanConstantsRecord
    {
        public int NumberOfYears;
        public decimal EIRepayChart1;
        public decimal FVAMTBasicExemption;
        public decimal FVAgeAmount;
        public decimal FVAgeAmountIncomeThreshold;
        public decimal FVBasicDeduction;
        public decimal FVBracket1;
        public decimal FVBracket2;
        public decimal FVBracket3;
        public decimal FVCPPContributionThreshold;
        public decimal FVCPPMaximumIncome;
        public decimal FVDonationAmount;
        public decimal FVEIMaximumIncome;
        public decimal FVInstalmentThreshold;
        public decimal FVMaximumSpousalAmount;
        public decimal FVMedicalExpenseThreshold;
        public decimal FVPensionIncomeAmountMaximum;
        public decimal FVProvSurtaxThreshold1;
        public decimal FVProvSurtaxThreshold2;
        public decimal FVRefundableMedicalExpenseSupplementExemption;
        public decimal FVRefundableMedicalExpenseSupplementReduction;
        public decimal FVRefundableMedicalExpenseSupplementThreshold;
        public decimal FVSpousalAmount;
        public decimal OASRepay;
        public decimal ProvBasicTaxRate;
        public decimal ProvFlatTaxRate;
        public decimal ProvSurtaxRate1;
        public decimal ProvSurtaxRate2;
    }
}
