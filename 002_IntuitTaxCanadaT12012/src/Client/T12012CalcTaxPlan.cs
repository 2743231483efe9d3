using System;
using System.Linq;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Base;
using Intuit.Tax.Engine.Util;
using static Intuit.Tax.Canada.T12011.Client.T12011CalcTaxPlan;

namespace Intuit.Tax.Canada.T12012.Client
{
    // The 2012 tax plan: the 2011 module's T12011CalcTaxPlan (first commit) over a 2012 return. Only its methods that
    // read the return (typed on T12012Client) stand here; the ones that work on the plan's groups alone are 2011's.
    static public partial class T12012CalcTaxPlan
    {
        /// <summary>
        /// Copies the indexed constants and the unindexed rates into the fixed field slots of one
        /// plan group. The later calculations read brackets, thresholds and rates only from these
        /// slots.
        /// </summary>
        public static void CalcPlan_SetupTaxPlanConstants_AssignBracketsAndRates(TSingleGroup TP, TTaxPlanConstantsRecord TaxPlanConstants, TaxConstantsBase PlanConstants, T12012Client T1Client)
        {
            TP[182] = TaxPlanConstants.FVBracket1;
            TP[183] = TaxPlanConstants.FVBracket2;
            TP[300] = TaxPlanConstants.FVBracket3;
            TP[133] = PlanConstants.FederalTaxRates[0];
            TP[136] = PlanConstants.FederalTaxRates[1];
            TP[139] = PlanConstants.FederalTaxRates[2];
            TP[153] = PlanConstants.FederalTaxRates[3];
            TP[303] = TaxPlanConstants.EIRepayChart1;
            // Rates are stored in the plan as percentages (rate * 100), and later code divides
            // them by 100 again.
            TP[314] = PlanConstants.EIRepaymentRate * 100;
            TP[333] = TaxPlanConstants.OASRepay;
            TP[335] = PlanConstants.OASRepaymentRate * 100;
            TP[93] = TaxPlanConstants.FVBasicDeduction;
            TP[95] = TaxPlanConstants.FVSpousalAmount;
            TP[112] = TaxPlanConstants.FVMaximumSpousalAmount;
            TP[113] = TaxPlanConstants.FVAgeAmount;
            TP[114] = TaxPlanConstants.FVAgeAmountIncomeThreshold;
            TP[115] = PlanConstants.AgeClawbackRate * 100;
            TP[121] = TaxPlanConstants.FVCPPContributionThreshold;
            TP[122] = PlanConstants.CPPEmployeeRate * 100;
            TP[123] = TaxPlanConstants.FVCPPMaximumIncome;
            // Slots 121 and 124 both hold the CPP basic exemption. The first is used for the
            // employee contribution and the second for the self-employed total contribution.
            TP[124] = TaxPlanConstants.FVCPPContributionThreshold;
            TP[125] = PlanConstants.CPPTotalContributionRate * 100;
            // Province 6 with flag 28 clear selects the Quebec EI premium rate and maximum
            // insurable earnings. Any other combination uses the federal figures.
            if ((T1Client.T1Info.B[11] == 6) & (T1Client.T1Info.B[28] == 0))
                TP[316] = PlanConstants.QCEIPremiumRate * 100;
            else
                TP[316] = PlanConstants.EIPremiumRate * 100;
            if ((T1Client.T1Info.B[11] == 6) & (T1Client.T1Info.B[28] == 0))
                TP[321] = PlanConstants.QCEIMaximumEarnings;
            else
                TP[321] = TaxPlanConstants.FVEIMaximumIncome;
            TP[318] = TaxPlanConstants.FVMedicalExpenseThreshold;
            TP[319] = PlanConstants.MedicalExpensePercentageOfNetIncome * 100;
            TP[320] = TaxPlanConstants.FVDonationAmount;
            // The dividend credit rate is stored as a percentage rounded to dollar precision by
            // CDollar.
            TP[181] = MathUtil.CDollar((decimal)(PlanConstants.DividendTaxCredit * 100));
            TP[463] = MathUtil.CDollar((decimal)(PlanConstants.DividendTaxCredit2 * 100));
            TP[326] = TaxPlanConstants.FVInstalmentThreshold;
            TP[327] = TaxPlanConstants.FVPensionIncomeAmountMaximum;
            TP[391] = TaxPlanConstants.FVAMTBasicExemption;
            TP[200] = TaxPlanConstants.FVRefundableMedicalExpenseSupplementThreshold;
            TP[201] = TaxPlanConstants.FVRefundableMedicalExpenseSupplementExemption;
            TP[202] = TaxPlanConstants.FVRefundableMedicalExpenseSupplementReduction;
        }
        /// <summary>
        /// Builds the indexed constants once and writes them to the client plan. They are also
        /// written to the spouse plan when DoSpouse is set. This must run before
        /// CalcPlan_CalculatePlan, which reads the slots filled here.
        /// </summary>
        public static void CalcPlan_SetupTaxPlanConstants(TaxConstantsBase PlanConstants, TSingleGroup cTaxPlan, TSingleGroup sTaxPlan, decimal CurrentYear, decimal FutureYear, decimal CPI, bool DoSpouse, T12012Client T1Client)
        {
            TTaxPlanConstantsRecord TaxPlanConstants = new TTaxPlanConstantsRecord();

            TaxPlanConstants.FVBracket1 = PlanConstants.FederalTaxIncomeThreshold[1];
            TaxPlanConstants.FVBracket2 = PlanConstants.FederalTaxIncomeThreshold[2];
            TaxPlanConstants.FVBracket3 = PlanConstants.FederalTaxIncomeThreshold[3];
            TaxPlanConstants.FVBasicDeduction = PlanConstants.BasicPersonalAmount;
            TaxPlanConstants.FVSpousalAmount = PlanConstants.SpousalAmountBase;
            TaxPlanConstants.FVMaximumSpousalAmount = PlanConstants.SpousalAmountMaximum;
            // The EI repayment base is the maximum insurable earnings multiplied by the repayment
            // factor, and it is indexed below like the other dollar amounts.
            TaxPlanConstants.EIRepayChart1 = PlanConstants.EIMaximumEarnings * PlanConstants.EIMaximumEarningsRate;
            TaxPlanConstants.OASRepay = PlanConstants.OASRepaymentBaseAmount;
            TaxPlanConstants.FVAgeAmount = PlanConstants.MaximumAgeAmount;
            TaxPlanConstants.FVAgeAmountIncomeThreshold = PlanConstants.AgeClawbackMinimum;
            TaxPlanConstants.FVCPPContributionThreshold = PlanConstants.CPPBasicExemption;
            TaxPlanConstants.FVCPPMaximumIncome = PlanConstants.CPPMaxPensionableEarnings;
            TaxPlanConstants.FVEIMaximumIncome = PlanConstants.EIMaximumEarnings;
            TaxPlanConstants.FVMedicalExpenseThreshold = PlanConstants.MedicalExpenseThreshold;
            TaxPlanConstants.FVDonationAmount = PlanConstants.DonationsLimit;
            TaxPlanConstants.FVInstalmentThreshold = PlanConstants.FederalInstalmentThreeshold;
            TaxPlanConstants.FVPensionIncomeAmountMaximum = PlanConstants.PensionIncomeAmount;
            TaxPlanConstants.FVAMTBasicExemption = PlanConstants.T691AMTBasicExemption;
            TaxPlanConstants.FVRefundableMedicalExpenseSupplementThreshold = PlanConstants.Schedule10MinimumIncome;
            TaxPlanConstants.FVRefundableMedicalExpenseSupplementExemption = PlanConstants.Schedule10MaximumAllowableMedicalExpenses;
            TaxPlanConstants.FVRefundableMedicalExpenseSupplementReduction = PlanConstants.Schedule10MedicalExpenseSupplementBaseAmount;
            TaxPlanConstants.ProvBasicTaxRate = 0;
            TaxPlanConstants.ProvFlatTaxRate = 0;
            TaxPlanConstants.FVProvSurtaxThreshold1 = 0;
            TaxPlanConstants.FVProvSurtaxThreshold2 = 0;
            TaxPlanConstants.ProvSurtaxRate1 = 0;
            TaxPlanConstants.ProvSurtaxRate2 = 0;
            // Every provincial rate and threshold was zeroed just above. A province not listed
            // here, or one listed without a surtax, keeps 0 for those fields.
            switch ((T1Province)cTaxPlan.B[1])
            {
                case T1Province.AB:
                    TaxPlanConstants.ProvBasicTaxRate = 49.5m;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 5300;
                    TaxPlanConstants.FVProvSurtaxThreshold2 = 8660;
                    TaxPlanConstants.ProvSurtaxRate1 = 30;
                    TaxPlanConstants.ProvSurtaxRate2 = 15;
                    break;
                case T1Province.NB:
                    TaxPlanConstants.ProvBasicTaxRate = 44;
                    TaxPlanConstants.ProvFlatTaxRate = 0.5m;
                    break;
                case T1Province.NT:
                    TaxPlanConstants.ProvBasicTaxRate = 48;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 150;
                    TaxPlanConstants.FVProvSurtaxThreshold2 = 4000;
                    TaxPlanConstants.ProvSurtaxRate1 = 0;
                    TaxPlanConstants.ProvSurtaxRate2 = 15;
                    TaxPlanConstants.ProvFlatTaxRate = 1.5m;
                    break;
                case T1Province.NS:
                    TaxPlanConstants.ProvBasicTaxRate = 47;
                    TaxPlanConstants.ProvFlatTaxRate = 2;
                    break;
                case T1Province.NU:
                    TaxPlanConstants.ProvBasicTaxRate = 38.5m;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 3561;
                    TaxPlanConstants.FVProvSurtaxThreshold2 = 4468;
                    TaxPlanConstants.ProvSurtaxRate1 = 20;
                    TaxPlanConstants.ProvSurtaxRate2 = 36;
                    break;
                case T1Province.PE:
                    TaxPlanConstants.ProvBasicTaxRate = 57.5m;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 5200;
                    TaxPlanConstants.ProvSurtaxRate1 = 10;
                    break;
                case T1Province.QC:
                    TaxPlanConstants.ProvBasicTaxRate = 58.5m;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 13500;
                    TaxPlanConstants.ProvSurtaxRate1 = 8;
                    break;
                case T1Province.SK:
                    TaxPlanConstants.ProvBasicTaxRate = 57.5m;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 10000;
                    TaxPlanConstants.ProvSurtaxRate1 = 10;
                    break;
                case T1Province.YT:
                    TaxPlanConstants.ProvBasicTaxRate = 62;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 250;
                    TaxPlanConstants.ProvSurtaxRate1 = 6;
                    TaxPlanConstants.FVProvSurtaxThreshold2 = 7050;
                    TaxPlanConstants.ProvSurtaxRate2 = 10;
                    break;
                case T1Province.BC:
                    TaxPlanConstants.ProvBasicTaxRate = 46;
                    TaxPlanConstants.FVProvSurtaxThreshold1 = 6000;
                    TaxPlanConstants.ProvSurtaxRate1 = 5;
                    break;
                case T1Province.MB:
                    TaxPlanConstants.ProvBasicTaxRate = 45;
                    break;
                case T1Province.ON:
                    TaxPlanConstants.ProvBasicTaxRate = 45;
                    break;
            }
            // A future year equal to or before the current year clamps to 0 years, and the
            // current-year constants are then used unchanged.
            TaxPlanConstants.NumberOfYears = Convert.ToInt32(MathUtil.CFindPos(FutureYear - CurrentYear));
            // Bracket 3, the age threshold and the other constants assigned above are indexed only
            // inside this block. FVBracket3 is indexed here along with the lower brackets.
            if (TaxPlanConstants.NumberOfYears > 0)
            {
                // Each constant is grown at CPI percent for NumberOfYears with no payments: FV =
                // PV * (1 + CPI/100)^n. For example, 40000 at CPI 2 over 1 year gives 40800.
                // Math.Abs is applied because the future-value convention can return the amount
                // with its sign reversed.
                TaxPlanConstants.FVBracket1 = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVBracket1, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVBracket2 = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVBracket2, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVBracket3 = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVBracket3, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVBasicDeduction = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVBasicDeduction, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVSpousalAmount = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVSpousalAmount, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVMaximumSpousalAmount = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVMaximumSpousalAmount, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.EIRepayChart1 = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.EIRepayChart1, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.OASRepay = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.OASRepay, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVAgeAmount = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVAgeAmount, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVAgeAmountIncomeThreshold = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVAgeAmountIncomeThreshold, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVCPPContributionThreshold = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVCPPContributionThreshold, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVCPPMaximumIncome = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVCPPMaximumIncome, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVEIMaximumIncome = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVEIMaximumIncome, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVMedicalExpenseThreshold = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVMedicalExpenseThreshold, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVDonationAmount = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVDonationAmount, MathUtil.TPaymentTime.AtEndOfPeriod));
                // The provincial surtax thresholds are indexed here, but the provincial rates and
                // thresholds are never written to the plan group in this file.
                TaxPlanConstants.FVProvSurtaxThreshold1 = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVProvSurtaxThreshold1, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVProvSurtaxThreshold2 = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVProvSurtaxThreshold2, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVInstalmentThreshold = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVInstalmentThreshold, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVPensionIncomeAmountMaximum = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVPensionIncomeAmountMaximum, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVAMTBasicExemption = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVAMTBasicExemption, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVRefundableMedicalExpenseSupplementThreshold = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVRefundableMedicalExpenseSupplementThreshold, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVRefundableMedicalExpenseSupplementExemption = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVRefundableMedicalExpenseSupplementExemption, MathUtil.TPaymentTime.AtEndOfPeriod));
                TaxPlanConstants.FVRefundableMedicalExpenseSupplementReduction = Math.Abs(CalcPlan_SetupTaxPlanConstants_ExFutureValue(CPI / 100, TaxPlanConstants.NumberOfYears, 0, TaxPlanConstants.FVRefundableMedicalExpenseSupplementReduction, MathUtil.TPaymentTime.AtEndOfPeriod));
            }
            // The client and spouse receive identical constants. Both calls read the client's
            // T1Info flags, so the spouse's EI rate choice follows the client's province flags.
            CalcPlan_SetupTaxPlanConstants_AssignBracketsAndRates(cTaxPlan, TaxPlanConstants, PlanConstants, T1Client);
            if (DoSpouse)
            {
                CalcPlan_SetupTaxPlanConstants_AssignBracketsAndRates(sTaxPlan, TaxPlanConstants, PlanConstants, T1Client);
            }
        }

        /// <summary>
        /// Computes the CPP contributions, the deductions, net income, and the EI and OAS clawbacks
        /// for one person. The clawback in slot 334 uses net income from slot 331 before the
        /// clawback is taken off.
        /// </summary>
        public static void CalcPlan_CalculatePlan_CalculatePlanNetIncome(TSingleGroup TP, TExpandingGroup TPOD, T12012Client T1Client, TaxConstantsBase PlanConstants)
        {
            TP[34] = TP[46] + TP[35];
            TP[36] = MathUtil.CFindMin(TP[32], TP[34]);
            // No CPP is computed if the person is under 18 in the tax year. Outside province 6,
            // none is computed either when slot 3 is positive. When this applies, the contribution
            // slots are cleared.
            if (((TP.B[1] != 6) && ((TP[3] > 0) || (((T12012Client.TaxConstants.TaxYear - MathUtil.FindYear(TP[290])) < 18) && true))) || ((TP.B[1] == 6) && (T12012Client.TaxConstants.TaxYear - MathUtil.FindYear(TP[290])) < 18))
                TP.ClearReals(new int[] { 99, 120, 126, 127, 129 });
            else
            {
                TP[120] = MathUtil.CFindMin(TP[123], TP[1]);
                // The employee contribution is pensionable earnings above the basic exemption,
                // multiplied by the rate percent. For example, (50000 - 3500) * 4.95% = 2301.75.
                TP[99] = MathUtil.CDollar(MathUtil.CFindPos(TP[120] - TP[121]) * (TP[122] / 100));
                // Self-employment CPP applies only when there are net business earnings: slot 15
                // in province 6, otherwise slot 9 plus slot 15. The combined earnings are capped
                // at the maximum pensionable amount.
                if (((TP.B[1] == 6) && (TP[15] > 0)) || (TP[9] + TP[15] > 0))
                {
                    if (TP.B[1] == 6)
                        if (TP[15] < 0)
                            TP[129] = 0;
                        else
                            TP[129] = MathUtil.CFindMin(TP[1] + MathUtil.CFindPos(TP[15]), TP[123]);
                    else
                        if (TP[9] + TP[15] < 0)
                            TP[129] = 0;
                        else
                            TP[129] = MathUtil.CFindMin(TP[1] + MathUtil.FindPos(TP[9] + TP[15]), TP[123]);
                    // The self-employed amount is at the total rate, and twice the employee share
                    // already computed is then subtracted in slot 128. This leaves only the
                    // self-employed excess.
                    TP[126] = MathUtil.CDollar(MathUtil.CFindPos(TP[129] - TP[124]) * (TP[125] / 100));
                    // Twice the employee part is subtracted because slot 126 already covers both
                    // shares of the employment earnings.
                    TP[127] = TP[99] * 2;
                }
                else
                    TP.ClearReals(new int[] { 126, 127, 129 });
            }
            // Outside province 6, the self-employed CPP is mirrored into slot 159. In province 6,
            // slot 159 is zeroed.
            if (TP.B[1] != 6)
                StructUtil.AssignValues(StructUtil.ValueRef(TP, 128), StructUtil.ValueRef(TP, 159), MathUtil.CFindPos(TP[126] - TP[127]));
            else
            {
                TP[128] = MathUtil.CFindPos(TP[126] - TP[127]);
                TP[159] = 0;
            }
            // Half of the self-employed contribution (slots 218 and 216) is a deduction. The other
            // half is the credit amount in slot 217.
            StructUtil.AssignValues(StructUtil.ValueRef(TP, 218), StructUtil.ValueRef(TP, 216), MathUtil.CDollar(TP[128] / 2));
            // The QPIP deduction on self-employment income uses only the room left under the
            // maximum insurable earnings after employment income.
            if ((TP.B[1] == 6) && (T1Client.T1Info.B[28] == 0))
                TP[219] = MathUtil.CDollar(MathUtil.CFindMin(TP[15], MathUtil.CFindPos(PlanConstants.PPIPMaxEarnings - TP[1])) * (PlanConstants.PPIPPayableOnSelfEmploymentIncomeRate / 100) * (PlanConstants.PPIPDeductionForSelfEmploymentIncomeRate / 100));
            else
                TP[219] = 0;
            TP[525] = TP[219];
            TP[217] = MathUtil.CFindPos(TP[128] - TP[216]);
            TP[44] = TP.NCSum(new int[] { 31, 36, 37, 38, 39, 40, 41, 42, 43, 47, 48, 218, 219, 514, 515 }) + TPOD.SumSlips(0);
            StructUtil.AssignValues(StructUtil.ValueRef(TP, 45), StructUtil.ValueRef(TP, 302), StructUtil.ValueRef(TP, 331), MathUtil.CFindPos(TP[30] - TP[44]));
           
            // The EI repayment applies only when slot 307 is 30. Otherwise its slots are cleared,
            // so a stale repayment from an earlier run is not kept.
            if (TP[307] == 30)
            {
                TP[304] = MathUtil.CFindPos((TP[302] + TP[515]) - TP[513] - TP[303]);
                TP[305] = MathUtil.CFindMin(TP[301], TP[304]);
                TP[306] = MathUtil.CDollar(TP[305] * (TP[314] / 100));
            }
            else
                TP.ClearReals(new int[] { 304, 305, 306 });
            if (TP[307] == 30)
                StructUtil.AssignValues(StructUtil.ValueRef(TP, 313), StructUtil.ValueRef(TP, 332), TP[306]);
            else
                StructUtil.AssignValues(StructUtil.ValueRef(TP, 313), StructUtil.ValueRef(TP, 332), 0);
            // The OAS clawback base adds back slot 515 and subtracts the EI repayment and slot 513
            // before the threshold. The clawback is capped at the OAS received in slot 330.
            TP[334] = MathUtil.CFindPos((TP[331] - (TP[332] + TP[513]) + TP[515]) - TP[333]);
            TP[336] = MathUtil.CDollar(TP[334] * (TP[335] / 100));
            TP[337] = MathUtil.CFindMin(TP[330], TP[336]);
            TP[160] = TP[313] + TP[337];
            // Net income is reduced by both repayments, floored at 0, and mirrored into slots 344
            // and 351.
            StructUtil.AssignValues(StructUtil.ValueRef(TP, 60), StructUtil.ValueRef(TP, 344), StructUtil.ValueRef(TP, 351), MathUtil.CFindPos(TP[45] - TP[313] - TP[337]));
            TPOD.AddBlankLine(new int[] { 0 }, new int[] { 0 }, new int[0]);
        }

        public static void CalcPlan_CalculatePlan_CalculateNonRefundableTaxCredits1(T12012Client Client, TSingleGroup TP, TExpandingGroup TPNR, decimal TaxYear, bool DoSpouse, T12012Client T1Client, TaxConstantsBase PlanConstants)
        {
            // The spousal amount applies when a spouse name is set, or when bit 1 of flag 96 is
            // on. It is the base minus the spouse's net income, capped at the maximum.
            if ((TP.S[2] != "") | (((int)TP.RF[96] & 1) == 1))
                TP[97] = MathUtil.CFindMin(TP[112], MathUtil.CFindPos(TP[95] - TP[96]));
            else
                TP[97] = 0;
            TP[517] = TP[516] * PlanConstants.FederalChildAmount;
            // A zero birth date in slot 290 would read as age 65 or over, so the age amount also
            // requires that the date be nonzero.
            if (((TaxYear - MathUtil.FindYear(TP[290])) >= 65) && (TP[290] != 0))
            {
                TP[117] = TP[113];
                TP[118] = TP[114];
                // The age amount is reduced by the clawback rate percent of net income above the
                // threshold. For example, with a threshold of 33000, net income of 43000 and a
                // rate of 15, the reduction is 1500.
                TP[116] = MathUtil.CFindPos(MathUtil.CFindPos(TP[60] - TP[118]) * (TP[115] / 100));
                TP[94] = MathUtil.CFindPos(TP[117] - TP[116]);
            }
            else
            {
                TP[117] = 0;
                TP[118] = 0;
                TP[116] = 0;
                TP[94] = 0;
            }
            TP[317] = MathUtil.CFindMin(TP[321], TP[1]);
            // EI premiums are computed only when insurable earnings exceed 2000. Otherwise slot
            // 100 is set to 0.
            if (TP[317] <= 2000)
                TP[100] = 0;
            else
                TP[100] = MathUtil.CDollar(TP[317] * (TP[316] / 100));
            if (TP[15] > 0)
                TP[25] = MathUtil.CFindPos((PlanConstants.EIMaximumEarnings - TP[1]) * PlanConstants.EIPremiumRate);
            else
                TP[25] = 0;
            TP[28] = TP[25];
            TP[518] = MathUtil.CFindMin(TP[1], PlanConstants.CanadaEmploymentAmount);
            // The QPIP credit adds the self-employed QPIP amount, net of the deduction in slot
            // 219, to the employment premium capped at its limit. For this reason slot 219 must be
            // computed first, in the net income step.
            if ((TP.B[1] == 6) && (T1Client.T1Info.B[28] == 0))
                TP[467] = MathUtil.CFindPos(MathUtil.CDollar(MathUtil.CFindMin(TP[15], MathUtil.CFindPos(PlanConstants.PPIPMaxEarnings - TP[1])) * (PlanConstants.PPIPPayableOnSelfEmploymentIncomeRate / 100)) - TP[219]) + MathUtil.CFindMin(MathUtil.CMulDiv(MathUtil.CFindMin(TP[1], PlanConstants.PPIPMaxEarnings), PlanConstants.PPIPPayableOnEmploymentIncomeRate, 100), PlanConstants.PPIPPayableOnEmploymentIncomeLimit);
            else
                TP[467] = 0;
            // From age 65, slot 14 counts toward the pension amount as well. Below that age only
            // slots 4 and 512 count, and all of them are capped at the pension maximum.
            if (((TaxYear - MathUtil.FindYear(TP[290])) >= 65) && (TP[290] != 0))
                TP[101] = MathUtil.CFindMin(TP[327], TP[4] + TP[512] + TP[14]);
            else
                TP[101] = MathUtil.CFindMin(TP[327], TP[4] + TP[512]);
            // The disability amount is taken from the flag in the person's own client record.
            // Under 18, the supplement is added.
            if (Client.T1Info.B[0] == 1)
            {
                if ((TaxYear - MathUtil.FindYear(TP[290])) < 18)
                    TP[102] = PlanConstants.DisabilityAmount + PlanConstants.DisabilitySupplement;
                else
                    TP[102] = PlanConstants.DisabilityAmount;
            }
            else
                TP[102] = 0;
        }

        /// <summary>
        /// Fills the Quebec plan's names, birth dates and income lines from the federal plan.
        /// CopyValue leaves locked TP1 plans as entered, but the direct assignments here always
        /// overwrite.
        /// </summary>
        public static void CalcPlan_CalcTP1PlanPart1(T12012Client T1Client, TaxConstantsBase PlanConstants, TSingleGroup aTP1Plan, TSingleGroup aPlan, TExpandingGroup aTaxPlanOtherIncome, TExpandingGroup aTP1TaxPlanOtherIncome, bool Coupled, int CopyNO)
        {
            aTP1Plan.S[1] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3].Trim();
            aTP1Plan[1] = T1Client.T1Info[3];
            aTP1Plan.S[2] = T1Client.T1Info.S[24] + " " + T1Client.T1Info.S[23].Trim();
            aTP1Plan[2] = T1Client.T1Info[1];

            CopyValue(aTP1Plan, 24, aPlan[1]);
            CopyValue(aTP1Plan, 26, aPlan.NCSum(new int[] { 43, 48 }));
            CopyValue(aTP1Plan, 28, aPlan[5]);
            CopyValue(aTP1Plan, 30, aPlan[2]);
            CopyValue(aTP1Plan, 32, aPlan[3]);
            CopyValue(aTP1Plan, 34, aPlan[4]);
            CopyValue(aTP1Plan, 43, aPlan[512]);
            aTP1Plan[181] = aPlan[6];
            aTP1Plan[402] = aPlan[460];
            StructUtil.AssignValues(StructUtil.ValueRef(aTP1Plan, 36), MathUtil.CDollar(aTP1Plan[181] * PlanConstants.DividendGrossUp2));
            aTP1Plan[403] = aTP1Plan[402] * PlanConstants.DividendGrossUp;
            CopyValue(aTP1Plan, 38, aPlan[8]);
            CopyValue(aTP1Plan, 40, aPlan[10]);
            aTP1Plan[42] = aPlan[18];
            // The Quebec taxable capital gain uses its own inclusion rate and is floored at 0.
            StructUtil.AssignValues(StructUtil.ValueRef(aTP1Plan, 44), MathUtil.CFindPos(MathUtil.CDollar(aTP1Plan[42] * PlanConstants.TP1CapitalGainsRate)));
            CopyValue(aTP1Plan, 46, aPlan[13]);
            CopyValue(aTP1Plan, 48, aPlan[16]);
            CopyValue(aTP1Plan, 50, aPlan[9]);
            CopyValue(aTP1Plan, 52, aPlan[15]);
            CopyValue(aTP1Plan, 54, aPlan.NCSum(new int[] { 14, 17 }));
            SharePlanTable(aTaxPlanOtherIncome, aTP1TaxPlanOtherIncome);
            StructUtil.AssignValues(StructUtil.ValueRef(aTP1Plan, 56), StructUtil.ValueRef(aTP1Plan, 60), MathUtil.CFindPos(aTP1Plan.NCSum(new int[] { 24, 28, 30, 32, 34, 36, 38, 40, 43, 44, 46, 48, 50, 52, 54, 403 }) + aTP1TaxPlanOtherIncome.SumSlips(0)));
            CopyValue(aTP1Plan, 62, aPlan[31]);
            CopyValue(aTP1Plan, 64, aPlan[36]);
        }

        /// <summary>
        /// Computes Quebec net and taxable income, the credits, bracket tax and minimum tax for one
        /// person. For the spouse's pass, SpousePlan is the client's TP1 plan, which must have been
        /// through Part 1 already.
        /// </summary>
        public static void CalcPlan_CalcTP1PlanPart2(TaxConstantsBase PlanConstants, TSingleGroup TP1Plan, TSingleGroup Plan, TSingleGroup SpousePlan, int CopyNo, bool TaxPayer, T12012Client T1Client, T12012Client T1Spouse)
        {
            CopyValue(TP1Plan, 70, Plan[41]);
            CopyValue(TP1Plan, 72, Plan[40]);
            CopyValue(TP1Plan, 74, Plan[42]);
            CopyValue(TP1Plan, 76, Plan[39]);
            CopyValue(TP1Plan, 98, Plan[66]);
            CopyValue(TP1Plan, 95, Plan.Sum(218, 219));
            CopyValue(TP1Plan, 67, Plan[514]);
            CopyValue(TP1Plan, 78, Plan.NCSum(new int[] { 47, 313, 337 }));
            SharePlanTable(T1Client.TaxPlanOtherDeduct[CopyNo], T1Client.TP1TaxPlanOtherDeduct[CopyNo]);
            TP1Plan[80] = TP1Plan[60] - (TP1Plan.NCSum(new int[] { 26, 62, 64, 66, 67, 70, 72, 74, 76, 78, 95, 98, 404 }) + T1Client.TP1TaxPlanOtherDeduct[CopyNo].SumSlips(0));
            TP1Plan[82] = MathUtil.CFindPos(TP1Plan[80] + TP1Plan[405]);
            CopyValue(TP1Plan, 68, Plan[513]);
            TP1Plan[86] = TP1Plan.NCSum(new int[] { 82, 84, 68 });
            if (SpousePlan != null)
            {
                // Debugging on the spouse client is turned off only while the spouse's plan values
                // are read, and is set to true afterwards.
                T1Spouse.Debugging = false;
                TP1Plan[3] = SpousePlan[82];
                TP1Plan[4] = SpousePlan[35];
                T1Spouse.Debugging = true;
            }
            else
            {
                // With no spouse plan, the spouse income and pension come from the filed return
                // data.
                TP1Plan[3] = T1Client.T1Info[8];
                TP1Plan[4] = T1Client.TP1ScheduleB[9];
            }
            CopyValue(TP1Plan, 92, Plan[64]);
            CopyValue(TP1Plan, 94, Plan[65]);
            CopyValue(TP1Plan, 100, Plan[63]);
            CopyValue(TP1Plan, 102, Plan.NCSum(new int[] { 62, 68, 166, 389 }));
            SharePlanTable(T1Client.TaxPlanTaxableIncome[CopyNo], T1Client.TP1TaxPlanTaxableIncome[CopyNo]);
            TP1Plan[104] = TP1Plan.NCSum(new int[] { 90, 92, 94, 96, 100, 102 }) + T1Client.TaxPlanTaxableIncome[CopyNo].SumSlips(0);
            StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan,106), StructUtil.ValueRef(TP1Plan,170), StructUtil.ValueRef(TP1Plan,255), MathUtil.CFindPos(TP1Plan[86] - TP1Plan[104]));
            TP1Plan[110] = PlanConstants.TP1NonRefundableCreditBasicAmount;
            decimal ScheduleAAmount;
            ScheduleAAmount = 0;
            // A zero birth date is skipped, and a birth date earlier than the cutoff counts as age
            // 65 or over.
            if (TP1Plan[1] != 0)
                if (TP1Plan[1] < PlanConstants.Age65BirthDate)
                    ScheduleAAmount += PlanConstants.TP1AgeAmount;
            if (TP1Plan[2] != 0)
                if (TP1Plan[2] < PlanConstants.Age65BirthDate)
                    ScheduleAAmount += PlanConstants.TP1AgeAmount;
            ScheduleAAmount += MathUtil.CFindMin(TP1Plan[34], PlanConstants.TP1LimitPensionIncome) + MathUtil.CFindMin(TP1Plan[4], PlanConstants.TP1LimitPensionIncome);
            if (TP1Plan.B[6] == 1)
                ScheduleAAmount += PlanConstants.TP1ScheduleABaseAmountForLivingAloneOrWithDependants;
            // The total is capped at two age amounts plus two pension limits plus the living-alone
            // amount.
            TP1Plan[112] = MathUtil.CFindMin(ScheduleAAmount, 2 * PlanConstants.TP1AgeAmount + 2 * PlanConstants.TP1LimitPensionIncome + PlanConstants.TP1ScheduleABaseAmountForLivingAloneOrWithDependants);
            TP1Plan[113] = TP1Plan.NCSum(new int[] { 3, 82 });
            TP1Plan[114] = PlanConstants.TP1ScheduleBFamilyIncomeBasicReduction;
            TP1Plan[115] = MathUtil.CFindPos(TP1Plan[113] - TP1Plan[114]);
            // The family-income reduction is 15% of the income above the basic reduction.
            TP1Plan[116] = MathUtil.CDollar(TP1Plan[115] * 0.15m);
            // Only the taxpayer's pass keeps this amount. The spouse's pass writes 0, so it is not
            // claimed twice.
            if (TaxPayer)
                StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan, 117), StructUtil.ValueRef(TP1Plan, 118), MathUtil.CFindPos(TP1Plan[112] - TP1Plan[116]));
            else
                StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan, 117), StructUtil.ValueRef(TP1Plan, 118), MathUtil.CFindPos(0)); //restore default if not taxpayer
            TP1Plan[411] = MathUtil.CFindPos(TP1Plan[110] - TP1Plan[410]);
            CopyValue(TP1Plan, 134, Plan[37]);
            if (Plan[102] > 0)
                TP1Plan[136] = PlanConstants.TP1DisabilityAmount;
            CopyValue(TP1Plan, 142, Plan[105] + Plan[168]);
            TP1Plan[144] = MathUtil.CFindPos(TP1Plan[142] - (TP1Plan[82] + TP1Plan[3]) * PlanConstants.TP1ScheduleBMedicalPercentageofFamilyIncome);
            CopyValue(TP1Plan, 148, Plan[387]);
            CopyValue(TP1Plan, 158, Plan[109]);
            TP1Plan[156] = PlanConstants.TP1NonRefundableCreditRate;
            // Donations up to 200 earn 20%, and the amount above earns 24%. For example, 500 gives
            // 40 + 72 = 112.
            TP1Plan[160] = MathUtil.CDollar(MathUtil.CFindMin(TP1Plan[158], 200) * 0.2m) + MathUtil.CDollar(MathUtil.CFindPos(TP1Plan[158] - 200) * 0.24m);
            TP1Plan[154] = TP1Plan.NCSum(new int[] { 411, 118, 126, 134, 136, 140, 144, 146, 148, 69 });
            TP1Plan[71] = MathUtil.CMulDiv(TP1Plan[154], TP1Plan[156], 100);
            StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan, 162), StructUtil.ValueRef(TP1Plan, 200), TP1Plan.NCSum(new int[] { 71, 73, 160 }));
            StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan,172), PlanConstants.QCLowTaxRate);
            StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan,175),PlanConstants.QCMidTaxRate);
            StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan,178),PlanConstants.QCHighTaxRate);
            CalculateTP1TaxUsingBrackets(TP1Plan, 170, 171, 172, 173, 174, 175, 176, 177, 178, 179, 180, PlanConstants.QCTaxableIncomeMidLevel, PlanConstants.QCTaxableIncomeHighLevel);
            StructUtil.ShareValues(StructUtil.ValueRef(TP1Plan,202), StructUtil.ValueRef(TP1Plan,276));
            TP1Plan[206] = MathUtil.CDollar(TP1Plan[36] * PlanConstants.TP1DividendTaxCreditRate2 / 100) + TP1Plan[403] * PlanConstants.TP1DividendTaxCreditRate3 / 100;
            // The minimum tax in slot 214 is subtracted here before it is computed further down,
            // so this line uses whatever value slot 214 held before.
            TP1Plan[212] = MathUtil.CFindPos(TP1Plan[180] - TP1Plan[200] - TP1Plan[202] - TP1Plan[204] - TP1Plan[206] - TP1Plan[210] - TP1Plan[108] - TP1Plan[16]);
            TP1Plan[412] = MathUtil.CFindPos(TP1Plan[212] - TP1Plan[14]);
            TP1Plan[413] = MathUtil.CFindPos(TP1Plan[412] - TP1Plan[216]);
            TP1Plan[256] = MathUtil.CFindPos(-Plan[9]);
            TP1Plan[257] = Plan[362];
            TP1Plan[258] = Plan.NCSum(new int[] { 361, 363 });
            TP1Plan[260] = MathUtil.CFindPos(MathUtil.CDollar(TP1Plan[42] * 0.5m));
            TP1Plan[262] = TP1Plan.Sum(256, 261);
            TP1Plan[263] = TP1Plan.NCSum(new int[] { 255, 262 });
            TP1Plan[264] = TP1Plan[36];
            TP1Plan[265] = TP1Plan[264] * PlanConstants.AdjustedTaxableIncomeRate2;
            TP1Plan[418] = TP1Plan[403];
            TP1Plan[419] = TP1Plan[418] * PlanConstants.AdjustedTaxableIncomeRate;
            TP1Plan[266] = Plan[384];
            TP1Plan[267] = Plan[385];
            TP1Plan[268] = TP1Plan.Sum(265, 267) + TP1Plan[419];
            // The minimum-tax base is adjusted taxable income minus the dividend adjustments and
            // the exemption. The tax at the AMT rate is reduced by the credits, then by slot 276.
            TP1Plan[269] = MathUtil.CFindPos(TP1Plan[263] - TP1Plan[268]);
            TP1Plan[270] = PlanConstants.TP1MinimumTaxBasicExemption;
            TP1Plan[271] = MathUtil.CFindPos(TP1Plan[269] - TP1Plan[270]);
            TP1Plan[272] = PlanConstants.TP1AMTRate;
            TP1Plan[273] = MathUtil.CDollar(TP1Plan[271] * TP1Plan[272] / 100);
            TP1Plan[274] = TP1Plan[162];
            TP1Plan[275] = MathUtil.CFindPos(TP1Plan[273] - TP1Plan[274]);
            TP1Plan[277] = MathUtil.CFindPos(TP1Plan[275] - TP1Plan[276]);
            TP1Plan[214] = TP1Plan[277];
        }
        /// <summary>
        /// Combines the Quebec tax, taking the larger of regular and minimum tax, with QPIP, QPP
        /// and the health contribution. A couple's income combines both spouses when TP1 flag 4 is
        /// 2.
        /// </summary>
        public static void CalcPlan_CalcTP1PlanPart3(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup TP1Plan, TSingleGroup Plan, TSingleGroup SpousePlan, TaxConstantsBase PlanConstants)
        {
            TP1Plan[414] = MathUtil.CFindMax(TP1Plan[413], TP1Plan[214]);
            TP1Plan[219] = Plan[219];
            TP1Plan[416] = MathUtil.CMulDiv(MathUtil.CFindMin(Plan[15], MathUtil.CFindPos(PlanConstants.PPIPMaxEarnings - Plan[1])), PlanConstants.PPIPPayableOnSelfEmploymentIncomeRate, 100);
            TP1Plan[222] = MathUtil.CFindPos(TP1Plan[414] - TP1Plan[218] - TP1Plan[219]);
            StructUtil.AssignValues(StructUtil.ValueRef(TP1Plan,226), Plan[128]);
            int HealthCredit = 0;
            decimal TPIncome;
            if (T1Client.TP1.B[4] == 2)  // 2- Couple
                TPIncome = TP1Plan[82] + TP1Plan[3];
            else
                TPIncome = TP1Plan[82];
            // CalculateHealthCredit decides whether the flat health contribution applies.
            if (CalculateHealthCredit(T1Client, ref TPIncome, ref HealthCredit, PlanConstants))
                TP1Plan[18] = PlanConstants.TP1HealthCredit;
            else
                TP1Plan[18] = 0;
            TP1Plan[232] = TP1Plan.NCSum(new int[] { 222, 415, 416, 224, 226, 228, 230, 18 });
        }

        /// <summary>
        /// Runs one full projection. The order is fixed: the spouse links, split pension, total
        /// income, net income, taxable income, credits, the spouse transfer, the TP1 parts, tax,
        /// and finally balance. Each step reads slots written by the step before it, for both
        /// spouses.
        /// </summary>
        public static void CalcPlan_CalculatePlan(TaxConstantsBase PlanConstants, TSingleGroup TPC, TSingleGroup TPS, TSingleGroup TP1Cl, TSingleGroup TP1Sp, TExpandingGroup TPCOI, TExpandingGroup TPCOD,
            TExpandingGroup TPCTI, TExpandingGroup TPCNR, TExpandingGroup cTaxPlanTONI, TExpandingGroup cTaxPlanProvOther, TExpandingGroup CTP1TaxPlanOtherIncome, TExpandingGroup TPSOI, TExpandingGroup TPSOD, TExpandingGroup TPSTI, TExpandingGroup TPSNR, TExpandingGroup sTaxPlanTONI,
            TExpandingGroup sTaxPlanProvOther, TExpandingGroup sTP1TaxPlanOtherIncome, int ACopyNo, bool CalcTP1, T12012Client T1Client, T12012Client T1Spouse)
        {

            if (T1Spouse != null)
            {
                TPC.S[2] = TPS.S[1];
                TPC[291] = TPS[290];
                TPS.S[2] = TPC.S[1];
                TPS[291] = TPC[290];
            }
            if (T1Spouse != null)
            {
                CalcPlan_CalculatePlan_CalculateSplitPension(TPC, TPS);
                CalcPlan_CalculatePlan_CalculateSplitPension(TPS, TPC);
            }
            CalcPlan_CalculatePlan_CalculatePlanTotalIncome(TPC, TPCOI, PlanConstants);
            if (T1Spouse != null)
                CalcPlan_CalculatePlan_CalculatePlanTotalIncome(TPS, TPSOI, PlanConstants);
            // The spouse's net income must exist before either person's spousal amount is
            // computed, so both net incomes run before the taxable-income and credit steps.
            CalcPlan_CalculatePlan_CalculatePlanNetIncome(TPC, TPCOD, T1Client, PlanConstants);
            if (T1Spouse != null)
            {
                CalcPlan_CalculatePlan_CalculatePlanNetIncome(TPS, TPSOD, T1Client, PlanConstants);
                TPC[292] = TPS[60];
                TPS[292] = TPC[60];
                TPC[96] = TPC[292];
                TPS[96] = TPS[292];
            }
            else
                if (T12012Client.IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 }))
                {
                    TPC[292] = T1Client.T1Info[2];
                    TPC[96] = TPC[292];
                }
                else
                {
                    TPC[292] = 0;
                    TPC[96] = TPC[292];
                }
            CalcPlan_CalculatePlan_CalculateTaxableIncome(TPC, TPCTI);
            if (T1Spouse != null)
                CalcPlan_CalculatePlan_CalculateTaxableIncome(TPS, TPSTI);
            // Credits use next year's age, tax year plus one.
            CalcPlan_CalculatePlan_CalculateNonRefundableTaxCredits1(T1Client, TPC, TPCNR, T12012Client.TaxConstants.TaxYear + 1, T1Spouse != null, T1Client, PlanConstants);
            if (T1Spouse != null)
                CalcPlan_CalculatePlan_CalculateNonRefundableTaxCredits1(T1Spouse, TPS, TPSNR, T12012Client.TaxConstants.TaxYear + 1, T1Spouse != null, T1Client, PlanConstants);
            if (T1Spouse != null)
            {
                CalcPlan_CalculatePlan_CalculateNonRefundableAmountsTransferredFromSpouse(TPC, TPS, T12012Client.TaxConstants.TaxYear + 1);
                CalcPlan_CalculatePlan_CalculateNonRefundableAmountsTransferredFromSpouse(TPS, TPC, T12012Client.TaxConstants.TaxYear + 1);
            }
            else
                TPC[104] = 0;
            CalcPlan_CalculatePlan_CalculateNonRefundableTaxCredits2(TPC, TPCNR, T12012Client.TaxConstants.TaxYear + 1, PlanConstants);
            if (T1Spouse != null)
                CalcPlan_CalculatePlan_CalculateNonRefundableTaxCredits2(TPS, TPSNR, T12012Client.TaxConstants.TaxYear + 1, PlanConstants);
            if (((TGPClient)T1Client).TP1License & CalcTP1)
            {
                CalcPlan_CalcTP1PlanPart1(T1Client, PlanConstants, TP1Cl, TPC, TPCOI, CTP1TaxPlanOtherIncome, T1Spouse != null, ACopyNo);
                if (T1Spouse != null)
                    CalcPlan_CalcTP1PlanPart1(T1Spouse, PlanConstants, TP1Sp, TPS, TPSOI, sTP1TaxPlanOtherIncome, true, ACopyNo);
                // Part 2 reads the other person's TP1 plan, so Part 1 must run for both people
                // first.
                CalcPlan_CalcTP1PlanPart2(PlanConstants, TP1Cl, TPC, TP1Sp, ACopyNo, true, T1Client, T1Spouse);
                if (T1Spouse != null)
                    CalcPlan_CalcTP1PlanPart2(PlanConstants, TP1Sp, TPS, TP1Cl, ACopyNo, false, T1Client, T1Spouse);
                CalcPlan_CalcTP1PlanPart3(T1Client, null, TP1Cl, TPC, TP1Sp, T12012Client.TaxConstants);
                if (T1Spouse != null)
                    CalcPlan_CalcTP1PlanPart3(T1Spouse, T1Client, TP1Sp, TPS, TP1Cl, T12012Client.TaxConstants);
                CalcPlan_CalcTP1FirstTotals(TP1Cl);
                if (T1Spouse != null)
                    CalcPlan_CalcTP1FirstTotals(TP1Sp);
            }
            // The plan's tax and balance are 2011's (T12011CalcTaxPlan), which read nothing of the return.
            CalcPlan_CalculatePlan_CalculateTax(TPC, TP1Cl, cTaxPlanTONI, cTaxPlanProvOther, T12012Client.TaxConstants.TaxYear + 1, T1Client.T1Info.B[0] == 1, null, PlanConstants);
            if (T1Spouse != null)
                CalcPlan_CalculatePlan_CalculateTax(TPS, TP1Sp, sTaxPlanTONI, sTaxPlanProvOther, T12012Client.TaxConstants.TaxYear + 1, T1Spouse.T1Info.B[0] == 1, null, PlanConstants);

            if (((TGPClient)T1Client).TP1License & CalcTP1)
            {
                CalcPlan_CalcTP1PlanPart4(TP1Cl, TPC);
                if (T1Spouse != null)
                    CalcPlan_CalcTP1PlanPart4(TP1Sp, TPS);
            }
            if (T1Spouse != null)
            {
                CalcPlan_CalculatePlan_CalculateBalance(TPC, TP1Cl, T12012Client.TaxConstants.TaxYear + 1, null);
                CalcPlan_CalculatePlan_CalculateBalance(TPS, TP1Sp, T12012Client.TaxConstants.TaxYear + 1, null);
            }
            else
                CalcPlan_CalculatePlan_CalculateBalance(TPC, TP1Cl, T12012Client.TaxConstants.TaxYear + 1, null);
        }

        /// <summary>
        /// Estimates marginal rates by adding 100 to one income type at a time, rerunning the whole
        /// plan, and reading the change in the tax in slot 190 as a percent. Each increment is
        /// undone afterwards, but the plan is left as computed with the last change.
        /// </summary>
        public static void CalcPlan_CalculateMarginalTaxRate(TaxConstantsBase PlanConstants, TSingleGroup TP, TSingleGroup TPC, TSingleGroup TPS, TSingleGroup TP1Clnt,TSingleGroup TP1Spse,
            TExpandingGroup TPCOI, TExpandingGroup TPCOD, TExpandingGroup TPCTI, TExpandingGroup TPCNR, TExpandingGroup TPCTONI, TExpandingGroup TPCProvOther, TExpandingGroup cTP1TaxPlanOtherIncome, 
            TExpandingGroup TPSOI, TExpandingGroup TPSOD, TExpandingGroup TPSTI, TExpandingGroup TPSNR, TExpandingGroup TPSTONI, TExpandingGroup TPSProvOther, TExpandingGroup sTP1TaxPlanOtherIncome, 
            bool ClientPlan, int ACopyNo, bool CalcTP1, T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal OrgTaxOnIncome, Difference;
            OrgTaxOnIncome = TPC[190];
            const decimal dIncrement = 100;
            for (int i = 1; i <= 5; i++)
            {
                switch (i)
                {
                    case 1:
                        TPC[8] = TPC[8] + dIncrement;
                        if (((TGPClient)T1Client).TP1License & (TPC.B[1] == 6))
                            if (CalcTP1)
                                TP1Clnt[24] = TP1Clnt[24] + dIncrement;
                        break;
                    case 2:
                        TPC[6] += dIncrement;
                        break;
                    case 3:
                        TPC[18] = TPC[18] + dIncrement;
                        break;
                    case 4:
                        // Step 4 adds slot 400 to slot 35, rather than 100. It is recalculated
                        // only when slot 400 is positive, and its result is the tax saving rather
                        // than a rate.
                        TPC[35] = TPC[35] + TPC[400];
                        break;
                    case 5:
                        TPC[460] = TPC[460] + dIncrement;
                        break;
                }
                if (T12012Client.IsIntInArray(i, new int[] { 1, 2, 3, 5 }) || ((i == 4) && (TPC[400] > 0)))
                    if (ClientPlan)
                        CalcPlan_CalculatePlan(PlanConstants, TPC, TPS, TP1Clnt, TP1Spse, TPCOI, TPCOD, TPCTI, TPCNR, TPCTONI, TPCProvOther, cTP1TaxPlanOtherIncome, TPSOI, TPSOD, TPSTI, TPSNR, TPSTONI, TPSProvOther, sTP1TaxPlanOtherIncome, ACopyNo, CalcTP1, T1Client, T1Spouse);
                    else
                        CalcPlan_CalculatePlan(PlanConstants, TPS, TPC, TP1Spse, TP1Clnt, TPSOI, TPSOD, TPSTI, TPSNR, TPSTONI, TPSProvOther, sTP1TaxPlanOtherIncome, TPCOI, TPCOD, TPCTI, TPCNR, TPCTONI, TPCProvOther, cTP1TaxPlanOtherIncome, ACopyNo, CalcTP1, T1Client, T1Spouse);
                // For example, tax rising from 10000 to 10031 on +100 gives 31 percent. A decrease
                // is floored at 0.
                Difference = MathUtil.CFindPos(TPC[190] - OrgTaxOnIncome) / dIncrement * 100;
                switch (i)
                {
                    case 1:
                        TP[258] = Difference;
                        TPC[8] = TPC[8] - dIncrement;
                        if (!((TGPClient)T1Client).TP1License || ((TPC.B[1] != 6) || !CalcTP1))
                            continue;
                        TP1Clnt[24] = TP1Clnt[24] - dIncrement;
                        break;
                    case 2:
                        TP[259] = Difference;
                        TPC[6] -= dIncrement;
                        break;
                    case 3:
                        TP[260] = Difference;
                        TPC[18] -= dIncrement;
                        break;
                    case 4:
                        TP[401] = OrgTaxOnIncome;
                        TP[402] = MathUtil.CFindPos(OrgTaxOnIncome - TPC[190]);
                        TP[403] = MathUtil.CFindPos(TP[401] - TP[402]);
                        TP[404] = TP[349];
                        TP[405] = TP[403] - TP[404];
                        TPC[35] = TPC[35] - TPC[400];
                        break;
                    case 5:
                        TP[526] = Difference;
                        TPC[460] -= dIncrement;
                        break;
                }
            }
        }
    }
}
