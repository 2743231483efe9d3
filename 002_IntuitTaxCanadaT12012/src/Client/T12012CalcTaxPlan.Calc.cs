using System;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using static Intuit.Tax.Canada.T12011.Client.T12011CalcTaxPlan;

namespace Intuit.Tax.Canada.T12012.Client
{
    // The run over the plan copies and the Quebec health contribution test (they read the 2012 return).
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
                // The marginal rates work the plan again with 100 more of each income; the plan is then worked
                // as entered before its instalments and average rate.
                void Plan() => CalcPlan_CalculatePlan(PlanConstants, TPC, TPS, TP1Cl, TP1Sp, T1Client.TaxPlanOtherIncome[copy], T1Client.TaxPlanOtherDeduct[copy],
                    T1Client.TaxPlanTaxableIncome[copy], T1Client.TaxPlanNonRefundable[copy], T1Client.TaxPlanTONI[copy], T1Client.TaxPlanProvincialTaxOther[copy],
                    T1Client.TP1TaxPlanOtherIncome[copy], s.TaxPlanOtherIncome[copy], s.TaxPlanOtherDeduct[copy], s.TaxPlanTaxableIncome[copy], s.TaxPlanNonRefundable[copy],
                    s.TaxPlanTONI[copy], s.TaxPlanProvincialTaxOther[copy], s.TP1TaxPlanOtherIncome[copy], copy, tp1, T1Client, spouse);
                Plan();
                CalcPlan_CalculateMarginalTaxRate(PlanConstants, TPC, TPC, TPS, TP1Cl, TP1Sp, T1Client.TaxPlanOtherIncome[copy], T1Client.TaxPlanOtherDeduct[copy],
                    T1Client.TaxPlanTaxableIncome[copy], T1Client.TaxPlanNonRefundable[copy], T1Client.TaxPlanTONI[copy], T1Client.TaxPlanProvincialTaxOther[copy],
                    T1Client.TP1TaxPlanOtherIncome[copy], s.TaxPlanOtherIncome[copy], s.TaxPlanOtherDeduct[copy], s.TaxPlanTaxableIncome[copy], s.TaxPlanNonRefundable[copy],
                    s.TaxPlanTONI[copy], s.TaxPlanProvincialTaxOther[copy], s.TP1TaxPlanOtherIncome[copy], true, copy, tp1, T1Client, spouse);
                if (spouse != null)
                    CalcPlan_CalculateMarginalTaxRate(PlanConstants, TPS, TPS, TPC, TP1Sp, TP1Cl, s.TaxPlanOtherIncome[copy], s.TaxPlanOtherDeduct[copy],
                        s.TaxPlanTaxableIncome[copy], s.TaxPlanNonRefundable[copy], s.TaxPlanTONI[copy], s.TaxPlanProvincialTaxOther[copy], s.TP1TaxPlanOtherIncome[copy],
                        T1Client.TaxPlanOtherIncome[copy], T1Client.TaxPlanOtherDeduct[copy], T1Client.TaxPlanTaxableIncome[copy], T1Client.TaxPlanNonRefundable[copy],
                        T1Client.TaxPlanTONI[copy], T1Client.TaxPlanProvincialTaxOther[copy], T1Client.TP1TaxPlanOtherIncome[copy], false, copy, tp1, T1Client, spouse);
                Plan();
                CalcPlan_CalculateInstalments(TPC);
                CalcPlan_CalculateAverageTaxRate(TPC);
                if (spouse == null)
                    continue;
                CalcPlan_CalculateInstalments(TPS);
                CalcPlan_CalculateAverageTaxRate(TPS);
            }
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
