using System;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using static Intuit.Tax.Canada.T12011.Client.T12011CalcTaxPlan;

namespace Intuit.Tax.Canada.T12012.Client
{
    // The tax plan's tax, balance and run over the plan copies; the Quebec health contribution test.
    static public partial class T12012CalcTaxPlan
    {
        /// <summary>
        /// Works every copy of the tax plan (next year's projection, with next year's constants)
        /// for the client and, when given, the spouse: the projection, instalments, average and
        /// marginal rates.
        /// </summary>
        public static void CalcPlan(T12012Client T1Client, T12012Client T1Spouse, bool CalcTP1)
        {
            TaxConstantsBase PlanConstants = TaxYearConstants.NextYearTaxConstants;
            for (int copy = 0; copy < T1Client.TaxPlan.CopyCount; copy++)
            {
                T12012Client spouse = T1Spouse != null && copy < T1Spouse.TaxPlan.CopyCount ? T1Spouse : null;
                bool tp1 = CalcTP1 && copy < T1Client.TP1TaxPlan.CopyCount && (spouse == null || copy < spouse.TP1TaxPlan.CopyCount);
                TSingleGroup TPC = T1Client.TaxPlan[copy], TPS = spouse == null ? null : spouse.TaxPlan[copy];
                TSingleGroup TP1Cl = tp1 ? T1Client.TP1TaxPlan[copy] : null, TP1Sp = tp1 && spouse != null ? spouse.TP1TaxPlan[copy] : null;
                T12012Client s = spouse ?? T1Client;
                // The constants are already next year's, so the plan year is theirs and nothing is indexed.
                CalcPlan_SetupTaxPlanConstants(PlanConstants, TPC, TPS, PlanConstants.TaxYear, PlanConstants.TaxYear, 0, spouse != null, T1Client);
                CalcPlan_CalculatePlan(PlanConstants, TPC, TPS, TP1Cl, TP1Sp, T1Client.TaxPlanOtherIncome[copy], T1Client.TaxPlanOtherDeduct[copy],
                    T1Client.TaxPlanTaxableIncome[copy], T1Client.TaxPlanNonRefundable[copy], T1Client.TaxPlanTONI[copy], T1Client.TaxPlanProvincialTaxOther[copy],
                    T1Client.TP1TaxPlanOtherIncome[copy], s.TaxPlanOtherIncome[copy], s.TaxPlanOtherDeduct[copy], s.TaxPlanTaxableIncome[copy], s.TaxPlanNonRefundable[copy],
                    s.TaxPlanTONI[copy], s.TaxPlanProvincialTaxOther[copy], s.TP1TaxPlanOtherIncome[copy], copy, tp1, T1Client, spouse);
                CalcPlan_CalculateInstalments(TPC);
                CalcPlan_CalculateAverageTaxRate(TPC);
                CalcPlan_CalculateMarginalTaxRate(PlanConstants, TPC, TPC, TPS, TP1Cl, TP1Sp, T1Client.TaxPlanOtherIncome[copy], T1Client.TaxPlanOtherDeduct[copy],
                    T1Client.TaxPlanTaxableIncome[copy], T1Client.TaxPlanNonRefundable[copy], T1Client.TaxPlanTONI[copy], T1Client.TaxPlanProvincialTaxOther[copy],
                    T1Client.TP1TaxPlanOtherIncome[copy], s.TaxPlanOtherIncome[copy], s.TaxPlanOtherDeduct[copy], s.TaxPlanTaxableIncome[copy], s.TaxPlanNonRefundable[copy],
                    s.TaxPlanTONI[copy], s.TaxPlanProvincialTaxOther[copy], s.TP1TaxPlanOtherIncome[copy], true, copy, tp1, T1Client, spouse);
                if (spouse == null)
                    continue;
                CalcPlan_CalculateInstalments(TPS);
                CalcPlan_CalculateAverageTaxRate(TPS);
                CalcPlan_CalculateMarginalTaxRate(PlanConstants, TPS, TPS, TPC, TP1Sp, TP1Cl, s.TaxPlanOtherIncome[copy], s.TaxPlanOtherDeduct[copy],
                    s.TaxPlanTaxableIncome[copy], s.TaxPlanNonRefundable[copy], s.TaxPlanTONI[copy], s.TaxPlanProvincialTaxOther[copy], s.TP1TaxPlanOtherIncome[copy],
                    T1Client.TaxPlanOtherIncome[copy], T1Client.TaxPlanOtherDeduct[copy], T1Client.TaxPlanTaxableIncome[copy], T1Client.TaxPlanNonRefundable[copy],
                    T1Client.TaxPlanTONI[copy], T1Client.TaxPlanProvincialTaxOther[copy], T1Client.TP1TaxPlanOtherIncome[copy], false, copy, tp1, T1Client, spouse);
            }
        }

        /// <summary>
        /// Federal tax (brackets, dividend credit, minimum tax carry-over, minimum tax, foreign and
        /// other credits, the Quebec abatement), provincial tax (the plan province's brackets less
        /// its credits at the lowest rate, plus other provincial amounts) and the other amounts
        /// payable; slot 190 holds the total.
        /// </summary>
        public static void CalcPlan_CalculatePlan_CalculateTax(TSingleGroup TP, TSingleGroup TP1, TExpandingGroup TaxPlanTONI, TExpandingGroup TaxPlanProvOther, decimal TaxYear,
            bool Disabled, T12012Client T1Client, TaxConstantsBase PlanConstants)
        {
            CalcPlan_CalculatePlan_CalculateTax_CalculateTaxUsingBrackets(TP, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 152, 153, 154, 141, TP[182], TP[183], TP[300]);
            TP[144] = MathUtil.CDollar(TP[143] * TP[181] / 100 + TP[462] * TP[463] / 100);
            TP[145] = MathUtil.CFindPos(TP[141] - TP.NCSum(142, 144, 146));
            TP[396] = TP[145];
            CalcPlan_CalculatePlan_CalculateTax_AMTCalculation(TP, PlanConstants);
            TP[147] = TP[145] + MathUtil.CFindPos(TP[397]);
            TP[148] = MathUtil.CFindPos(TP[147] - TP.NCSum(150, 151));
            bool quebec = TP.B[1] == (int)T1Province.QC;
            TP[149] = quebec ? MathUtil.CDollar(TP[148] * PlanConstants.T2203RefundableQuebecAbatementRate / 100) : 0;
            StructUtil.AssignValues(StructUtil.ValueRef(TP, 325), StructUtil.ValueRef(TP, 293), TP[148] - TP[149]);

            decimal lowRate = 0;
            TaxPlanTONI.Clear();
            if (quebec)
            {
                // Quebec tax is worked on the TP1 plan.
                TP[176] = TP1 != null ? TP1[6] + TP1[7] : 0;
            }
            else if (TP.B[1] == (int)T1Province.AB)
            {
                lowRate = PlanConstants.ABTaxRates[0];
                TP[176] = MathUtil.CDollar(TP[131] * lowRate / 100);
            }
            else if (ProvincialBrackets((T1Province)TP.B[1], PlanConstants, out int[] thresholds, out int[] taxOnThresholds, out decimal[] rates))
            {
                lowRate = rates[0];
                T1TaxUtil.CalcTaxOnTaxableIncome(TP[131], TaxPlanTONI, thresholds, taxOnThresholds, rates);
                TP[176] = TaxPlanTONI.SumSlips(6);
            }
            else
                TP[176] = 0;
            // The provincial credits: the federal credit amounts at the province's lowest rate.
            TP[212] = MathUtil.CDollar(TP[107] * lowRate / 100);
            TP[213] = -MathUtil.CFindMin(TP[212], TP[176]);
            TP[296] = TaxPlanProvOther.SumSlips(0);
            TP[347] = TP.NCSum(176, 213, 296);
            // Other payable: self-employed CPP, EI and OAS repayments.
            TP[324] = TP.NCSum(159, 160);
            StructUtil.AssignValues(StructUtil.ValueRef(TP, 190), StructUtil.ValueRef(TP, 348), TP.NCSum(325, 347, 324));
        }

        /// <summary>
        /// The balance: total payable less tax deducted, refundable credits, instalments, provincial
        /// credits and CPP/EI overpayments (positive owing, negative refund).
        /// </summary>
        public static void CalcPlan_CalculatePlan_CalculateBalance(TSingleGroup TP, TSingleGroup TP1, decimal TaxYear, T12012Client T1Client)
        {
            TP[251] = TP.NCSum(191, 194, 195, 196, 197);
            TP[252] = TP[190] - TP[251];
        }

        private static bool ProvincialBrackets(T1Province Province, TaxConstantsBase C, out int[] Thresholds, out int[] TaxOnThresholds, out decimal[] Rates)
        {
            switch (Province)
            {
                case T1Province.BC: Thresholds = C.BCTaxIncomeThreshold; TaxOnThresholds = C.BCTaxTaxOnIncomeThreshold; Rates = C.BCTaxRates; break;
                case T1Province.SK: Thresholds = C.SKTaxIncomeThreshold; TaxOnThresholds = C.SKTaxTaxOnIncomeThreshold; Rates = C.SKTaxRates; break;
                case T1Province.MB: Thresholds = C.MBTaxIncomeThreshold; TaxOnThresholds = C.MBTaxTaxOnIncomeThreshold; Rates = C.MBTaxRates; break;
                case T1Province.ON: Thresholds = C.ONTaxIncomeThreshold; TaxOnThresholds = C.ONTaxTaxOnIncomeThreshold; Rates = C.ONTaxRates; break;
                case T1Province.NB: Thresholds = C.NBTaxIncomeThreshold; TaxOnThresholds = C.NBTaxTaxOnIncomeThreshold; Rates = C.NBTaxRates; break;
                case T1Province.NS: Thresholds = C.NSTaxIncomeThreshold; TaxOnThresholds = C.NSTaxTaxOnIncomeThreshold; Rates = C.NSTaxRates; break;
                case T1Province.PE: Thresholds = C.PETaxIncomeThreshold; TaxOnThresholds = C.PETaxTaxOnIncomeThreshold; Rates = C.PETaxRates; break;
                case T1Province.NL: Thresholds = C.NFTaxIncomeThreshold; TaxOnThresholds = C.NFTaxTaxOnIncomeThreshold; Rates = C.NFTaxRates; break;
                case T1Province.YT: Thresholds = C.YTTaxIncomeThreshold; TaxOnThresholds = C.YTTaxTaxOnIncomeThreshold; Rates = C.YTTaxRates; break;
                case T1Province.NT: Thresholds = C.NTTaxIncomeThreshold; TaxOnThresholds = C.NTTaxTaxOnIncomeThreshold; Rates = C.NTTaxRates; break;
                case T1Province.NU: Thresholds = C.NUTaxIncomeThreshold; TaxOnThresholds = C.NUTaxTaxOnIncomeThreshold; Rates = C.NUTaxRates; break;
                default: Thresholds = TaxOnThresholds = null; Rates = null; return false;
            }
            return Thresholds != null && Rates != null && Rates.Length > 0;
        }

        /// <summary>
        /// Quebec health contribution: owed when the family income is above the exemption threshold
        /// for the family's size (one more person for a spouse, and for each child under 18, up to
        /// the last threshold). Income is floored at zero; FamilySize returns the line used.
        /// </summary>
        public static bool CalculateHealthCredit(T12012Client T1Client, ref decimal Income, ref int FamilySize, TaxConstantsBase Constants)
        {
            int children = 0;
            for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
                if (MathUtil.FindAge(Constants.EndOfTaxYear, T1Client.T1DependantTable[i][1], 0) < 18)
                    children++;
            FamilySize = Math.Min((T1Client.TP1.B[4] == 2 ? 1 : 0) + children, Constants.TP1IncomeThresholds.Length - 1);
            Income = MathUtil.CFindPos(Income);
            return Income > Constants.TP1IncomeThresholds[FamilySize];
        }
    }
}
