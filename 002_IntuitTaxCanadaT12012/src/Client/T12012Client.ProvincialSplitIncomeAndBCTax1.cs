/*
 * Computes British Columbia provincial tax and non-refundable credits, and supplies provincial
 * helpers for split-income tax, other-dependant medical expenses, dependant tuition transfers and
 * dividend credits. CalcBCTax1 fills BC428 from taxable income and must run first, because
 * CalcBCNRTC reads BC428[35]. CalcBCNRTC runs the provincial credit steps in a fixed order. It
 * passes a running amount (Line58) by reference, so each step uses what earlier steps left. With a
 * spouse return, every step runs for both returns, and which spouse goes first decides who may
 * claim a shared dependant's tuition. FinishProvincialNRTC totals the credit lines last.
 */
using System;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Returns split-income tax as T1206[2] times Rate percent, rounded by CDollar. When the
        /// return's province code in T1Info.B[11] equals AProvince, the base, rate and result are
        /// also stored in T1206 fields 15 to 17. Example: T1206[2] of 1,000 at Rate 5 returns 50 in
        /// either branch, but only the matching branch writes 1,000, 5 and 50 into the form.
        /// </summary>
        public static decimal ProvincialSplitIncomeTax(T12012Client T1Client, T1Province AProvince, decimal Rate)
        {
            if (T1Client.T1Info.B[11] == (int)AProvince)
            {
                T1Client.T1206[15] = T1Client.T1206[2];
                T1Client.T1206[16] = Rate;
                T1Client.T1206[17] = MathUtil.CDollar(T1Client.T1206[15] * T1Client.T1206[16] / 100);
                return T1Client.T1206[17];
            }
            else
            {
                // Nothing is stored in this branch, so T1206 fields 15 to 17 keep whatever they
                // already held.
                return MathUtil.CDollar(T1Client.T1206[2] * Rate / 100);
            }
        }

        #region Alberta
        #endregion

        #region British Columbia
        /// <summary>
        /// Fills BC428 fields 1, 33, 34 and 35 in order: taxable income copied from T1[133], then
        /// bracketed tax, then split-income tax, then their total.
        /// </summary>
        public static void CalcBCTax1(T12012Client T1Client)
        {
            T1Client.BC428[1] = T1Client.T1[133];
            // CalcTaxOnTaxableIncome writes its working into the BC428Toni group using the BC
            // thresholds, tax-at-threshold amounts and rates. The tax on taxable income is then
            // read back as the sum of field 6 over BC428Toni's slips.
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.BC428[1], T1Client.BC428Toni, TaxConstants.BCTaxIncomeThreshold, TaxConstants.BCTaxTaxOnIncomeThreshold, TaxConstants.BCTaxRates);
            T1Client.BC428[33] = T1Client.BC428Toni.SumSlips(6);

            // The rate is the first entry of the BC row of T1206RateTable. Passing T1Province.BC
            // means the T1206 working fields are written only when the return's province code is
            // BC.
            T1Client.BC428[34] = ProvincialSplitIncomeTax(T1Client, T1Province.BC, T1Client.T1206RateTable[(int)T1Province.BC].R[0]);

            // Calculate the total provincial income tax on taxable income
            T1Client.BC428[35] = T1Client.BC428.Sum(33, 34);
        }
        #endregion
        #region Ontario, Manitoba, Saskatchewan, Quebec, New Brunswick ....
        /// <summary>
        /// Sets field 3 of one other-dependant medical row to field 0 (expenses) less field 2
        /// (reduction), floored at zero. For the province codes in the first case group, that is
        /// the whole result. Any other code also caps it at MedicalExpenseThresholdOtherDependants.
        /// The round trip through T1Province leaves the number unchanged, so the switch tests
        /// AProvincialAmounts.Province itself. Example: 2,000 less 300 gives 1,700, then the cap
        /// applies where required.
        /// </summary>
        private static void CalcProvMedicalExpenseOtherDependantTotal(T12012Client T1Client, TSingleGroup ProvMedicalItem, TProvincialAmounts AProvincialAmounts)
        {
            T1Province AProvince = (T1Province)System.Enum.ToObject(typeof(T1Province), AProvincialAmounts.Province);
            switch ((int)AProvince)
            {
                case 1:
                case 2:
                case 4:
                case 7:
                case 8:
                case 9:
                case 10:
                case 17:
                    //1721(k) to 1721(l)
                    ProvMedicalItem[3] = MathUtil.CFindPos(ProvMedicalItem[0] - ProvMedicalItem[2]);
                    break;
                default:
                    //1721(m) to 1721(n)
                    ProvMedicalItem[3] = MathUtil.CFindMin(MathUtil.CFindPos(ProvMedicalItem[0] - ProvMedicalItem[2]), AProvincialAmounts.MedicalExpenseThresholdOtherDependants);
                    break;
            }
        }

        /// <summary>
        /// Fills ProvNRTC medical fields: 30 holds total expenses, 31 the income-based reduction
        /// and 32 the allowable part. It also keeps up to three ProvMedicalExpenses rows paired
        /// with the first three entries of T1MedicalTableDependantsOther. Province code 5 reads its
        /// expenses from a different set of T1MedicalExpenses fields than every other code.
        /// T1Spouse only selects which formula produces the reduction.
        /// </summary>
        public static void CalcProvincialNRTCPart2MED(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TExpandingGroup ProvMedicalExpenses, TProvincialAmounts AProvincialAmounts)
        {
            //Medical Expenses
            if (AProvincialAmounts.Province != 5)
            {
                // Every code except 5 takes the total from field 28; code 5 takes it from field
                // 48. The per-dependant expense fields below split the same way.
                ProvNRTC[30] = T1Client.T1MedicalExpenses[28];
            }
            else
            {
                ProvNRTC[30] = T1Client.T1MedicalExpenses[48];
            }

            // LowestAmount is the reduction: the lesser of a percentage of income and the province
            // threshold. With a spouse, income is T1[120] plus Bankrupt fields 10 and 20. If
            // Bankrupt fields 18 or 28 are positive, the capped amount is then prorated by T1[120]
            // over that combined income.
            decimal LowestAmount = 0m;
            if (T1Spouse != null)
            {
                if (T1Client.Bankrupt.NCSum(new int[] { 18, 28 }) > 0)
                {
                    // Example of the proration: a capped amount of 1,200, with T1[120] of 30,000
                    // out of a combined 40,000, gives 1,200 × 30,000 / 40,000 = 900.
                    LowestAmount = MathUtil.CMulDiv(MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 })) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold), T1Client.T1[120], T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 }));
                }
                else
                {
                    LowestAmount = MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 })) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold);
                }
            }
            else if (IsByteInArray(T1Client.T1Info.B[10], new byte[] { 1, 2 }) ||
                   (T1Client.T1Info.B[10] == 3 && T1Client.T1Info[0] > 0))
            {
                // This case applies without a spouse when T1Info.B[10] is 1 or 2, or is 3 with
                // T1Info[0] positive. It uses T1[120] alone, adds no Bankrupt amounts and skips
                // the inner CDollar. Rounding then happens only when the value is copied into
                // ProvNRTC[31].
                LowestAmount = MathUtil.CFindMin(T1Client.T1[120] * TaxConstants.MedicalExpensePercentageOfNetIncome, AProvincialAmounts.MedicalExpenseThreshold);
            }
            else
            {
                // Any other case without a spouse uses the same two formulas as the spouse case.
                if (T1Client.Bankrupt.NCSum(new int[] { 18, 28 }) > 0)
                {
                    LowestAmount = MathUtil.CMulDiv(MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 })) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold), T1Client.T1[120], T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 }));
                }
                else
                {
                    LowestAmount = MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 })) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold);
                }
            }

            // When T1[33] is negative and T1[100] exceeds it, LowestAmount is ignored. The
            // reduction is rebuilt from T1[100], adding back the negative T1[33], removing T1[117]
            // and T1[119] and adding Bankrupt 10 and 20, then capped at the threshold.
            if (T1Client.T1[33] < 0 && T1Client.T1[100] > T1Client.T1[33])
            {
                ProvNRTC[31] = MathUtil.CFindMin((T1Client.T1[100] + -T1Client.T1[33] - T1Client.T1[117] - T1Client.T1[119] + T1Client.Bankrupt.NCSum(new int[] { 10, 20 })) * TaxConstants.MedicalExpensePercentageOfNetIncome, AProvincialAmounts.MedicalExpenseThreshold);
            }
            else
            {
                ProvNRTC[31] = MathUtil.CDollar(LowestAmount);
            }


            // Allowable expenses are floored at zero. Example: 2,500 less 1,200 gives 1,300, while
            // 800 less 1,200 gives 0.
            ProvNRTC[32] = MathUtil.CFindPos(ProvNRTC[30] - ProvNRTC[31]);


            // --- Other dependants ---
            TSingleGroup ProvMedical;
            //Other Dependants 1
            if (T1Client.T1MedicalTableDependantsOther[0].S[0] != "")
            {
                // Dependant 1 always maps to row 0. An existing row is reused; otherwise the value
                // returned by AddGroup indexes the new row.
                if (ProvMedicalExpenses.GroupCount >= 1)
                {
                    ProvMedical = ProvMedicalExpenses[0];
                }
                else
                {
                    ProvMedical = ProvMedicalExpenses[ProvMedicalExpenses.AddGroup()];
                }
            }
            else
            {
                // With dependant 1 empty, row 0 is deleted only when dependants 2 and 3 are also
                // empty. Otherwise its label and four amounts are blanked, so rows 1 and 2 keep
                // their positions next to dependants 2 and 3.
                if (ProvMedicalExpenses.GroupCount >= 1)
                {
                    if (String.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[1].S[0]) && String.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[2].S[0]))
                    {
                        ProvMedicalExpenses.DeleteGroup(0);
                    }
                    else
                    {
                        ProvMedicalExpenses[0].S[0] = "";
                        ProvMedicalExpenses[0][0] = 0;
                        ProvMedicalExpenses[0][1] = 0;
                        ProvMedicalExpenses[0][2] = 0;
                        ProvMedicalExpenses[0][3] = 0;
                    }
                }
                ProvMedical = null;
            }

            if (ProvMedical != null)
            {
                // Each dependant row holds the label in S[0], expenses in field 0, the dependant
                // table's R[1] in field 1, the reduction in field 2 and the allowable total in
                // field 3.
                ProvMedical.S[0] = T1Client.T1MedicalTableDependantsOther[0].S[0];

                // A B flag of 1 on the matching T1MedicalExpenses entry forces this dependant's
                // expenses to zero. Each dependant has its own flag: B[1], B[2] and B[3].
                if (T1Client.T1MedicalExpenses.B[1] != 1)
                {
                    if (AProvincialAmounts.Province != 5)
                    {
                        ProvMedical[0] = T1Client.T1MedicalExpenses[9];
                    }
                    else
                    {
                        ProvMedical[0] = T1Client.T1MedicalExpenses[54];
                    }
                }
                else
                {
                    ProvMedical[0] = 0;
                }
                ProvMedical[1] = T1Client.T1MedicalTableDependantsOther[0].R[1];
                // The reduction is 3% of field 1, capped at the regular medical threshold.
                // Example: 20,000 gives 600; 80,000 gives 2,400 unless the threshold is lower.
                ProvMedical[2] = MathUtil.CFindMin(ProvMedical[1] * 0.03m, AProvincialAmounts.MedicalExpenseThreshold);

                // Field 3 must be computed after fields 0 to 2, since the helper reads fields 0
                // and 2.
                CalcProvMedicalExpenseOtherDependantTotal(T1Client, ProvMedical, AProvincialAmounts);
            }

            //Other Dependants 2
            if (!String.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[1].S[0]))
            {
                // Dependant 2 maps to row 1 by the same reuse-or-append rule. Unlike row 0, row 1
                // is deleted outright when dependant 2 is empty.
                if (ProvMedicalExpenses.GroupCount >= 2)
                {
                    ProvMedical = ProvMedicalExpenses[1];
                }
                else
                {
                    ProvMedical = ProvMedicalExpenses[ProvMedicalExpenses.AddGroup()];
                }
            }
            else
            {
                if (ProvMedicalExpenses.GroupCount >= 2)
                {
                    ProvMedicalExpenses.DeleteGroup(1);
                }
                ProvMedical = null;
            }

            if (ProvMedical != null)
            {
                ProvMedical.S[0] = T1Client.T1MedicalTableDependantsOther[1].S[0];

                if (T1Client.T1MedicalExpenses.B[2] != 1)
                {
                    if (AProvincialAmounts.Province != 5)
                    {
                        ProvMedical[0] = T1Client.T1MedicalExpenses[13];
                    }
                    else
                    {
                        ProvMedical[0] = T1Client.T1MedicalExpenses[60];
                    }
                }
                else
                {
                    ProvMedical[0] = 0;
                }
                ProvMedical[1] = T1Client.T1MedicalTableDependantsOther[1].R[1];
                ProvMedical[2] = MathUtil.CFindMin(ProvMedical[1] * 0.03m, AProvincialAmounts.MedicalExpenseThreshold);

                CalcProvMedicalExpenseOtherDependantTotal(T1Client, ProvMedical, AProvincialAmounts);
            }

            //Other Dependants 3
            if (!String.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[2].S[0]))
            {
                // Dependant 3 maps to row 2 in the same way, with row 2 deleted when the entry is
                // empty.
                if (ProvMedicalExpenses.GroupCount >= 3)
                {
                    ProvMedical = ProvMedicalExpenses[2];
                }
                else
                {
                    ProvMedical = ProvMedicalExpenses[ProvMedicalExpenses.AddGroup()];
                }
            }
            else
            {
                if (ProvMedicalExpenses.GroupCount >= 3)
                {
                    ProvMedicalExpenses.DeleteGroup(2);
                }
                ProvMedical = null;
            }


            if (ProvMedical != null)
            {
                ProvMedical.S[0] = T1Client.T1MedicalTableDependantsOther[2].S[0];

                if (T1Client.T1MedicalExpenses.B[3] != 1)
                {
                    if (AProvincialAmounts.Province != 5)
                    {
                        ProvMedical[0] = T1Client.T1MedicalExpenses[17];
                    }
                    else
                    {
                        ProvMedical[0] = T1Client.T1MedicalExpenses[66];
                    }
                }
                else
                {
                    ProvMedical[0] = 0;
                }
                ProvMedical[1] = T1Client.T1MedicalTableDependantsOther[2].R[1];
                ProvMedical[2] = MathUtil.CFindMin(ProvMedical[1] * 0.03m, AProvincialAmounts.MedicalExpenseThreshold);

                CalcProvMedicalExpenseOtherDependantTotal(T1Client, ProvMedical, AProvincialAmounts);
            }
        }

        /// <summary>
        /// Assigns the provincial tuition transferred from each dependant row and totals it into
        /// ProvNRTC[25]. CreditsToApply is a running budget shared by reference with the other
        /// credit steps. Rows with bit 1 of RF[2] set are subtracted from it by the first loop.
        /// Other rows are subtracted as the second loop assigns them, so no row is subtracted
        /// twice. A row is assigned nothing when other tuition for its dependant (NetTuitionAmount)
        /// is non-zero.
        /// </summary>
        public static void CalcDependantTuitionTransfer(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TExpandingGroup ProvTuitionEducationTable, TExpandingGroup SpouseProvTuitionEducationTable, TProvincialAmounts AProvincialAmounts, ref decimal CreditsToApply, bool LowerNet)
        {
            int I;
            TSingleGroup OneProvTuitionEducationRow, OneT11Row, TuitionSpouse, TuitionSpouseSpouse;
            decimal NetTuitionAmount;

            TaxConstantsBase Constants = TaxConstants;

            // This bit of code only applies to Ontario 
            // The below line of code updates the remaining tuition amount to be applied be considering all tuition added at
            // the child level, ie For tuition amounts with line field 1 option 4 for Ontario Dependant Table 
            // Line 1 - Inherit Tuition amount from child level
            for (I = ProvTuitionEducationTable.GroupCount - 1; I >= 0; I += -1)
            {
                OneProvTuitionEducationRow = ProvTuitionEducationTable[I];
                if (((int)OneProvTuitionEducationRow.RF[2] & 1) != 0)
                {
                    // CFindPos keeps the budget from going negative. Example: a budget of 5,000
                    // and a flagged row of 1,200 leave 3,800, while a flagged row of 6,000 leaves
                    // 0.
                    CreditsToApply = MathUtil.CFindPos(CreditsToApply - OneProvTuitionEducationRow[2]);
                }
            }
            //Loop for Dependant Provincial Tuition Education Table
            for (I = 0; I < ProvTuitionEducationTable.GroupCount; I++)
            {
                OneProvTuitionEducationRow = ProvTuitionEducationTable[I];

                NetTuitionAmount = 0m;
                //find match in dependant table to calculate net tuition based
                OneT11Row = OneProvTuitionEducationRow.FindLinkSingle(T1Client.T1DependantTable);
                if (T1Spouse != null && OneT11Row != null) //Determine if the tuittion was tranferred to a dependant for net claimed tuition by the same dependant by the spouse. CalcTuitionTransfer must have already been called for the spouse.
                {
                    // The spouse's dependant row is looked up by this row's SlipNo, so both
                    // returns must hold the same dependant at the same slip number. From here on
                    // OneT11Row refers to the spouse's row, or to null if that lookup finds
                    // nothing.
                    OneT11Row = T1Spouse.T1DependantTable[(int)OneT11Row.SlipNo];
                    if (OneT11Row != null)
                    {
                        TuitionSpouse = OneT11Row.FindLinkSingle(SpouseProvTuitionEducationTable);
                        if (TuitionSpouse != null)
                        {
                            // The spouse's transfer for the same dependant counts when LowerNet is
                            // true, or when the spouse's row has bit 1 of RF[2] set. So the spouse
                            // processed second (LowerNet true) is blocked by any amount the first
                            // spouse assigned.
                            if (LowerNet || ((int)TuitionSpouse.RF[2] & 1) != 0)
                            {
                                NetTuitionAmount = TuitionSpouse[2];
                            }
                        }
                        TuitionSpouseSpouse = OneT11Row.FindLinkSingle(T1Spouse.T1TuitionEducationTable);
                        if (TuitionSpouseSpouse != null)
                        {
                            // An amount in the spouse's own T1TuitionEducationTable that links to
                            // the same dependant also counts.
                            NetTuitionAmount += TuitionSpouseSpouse[2];
                        }
                    }
                }
                if (OneT11Row != null)
                {
                    // Field 20 of whichever dependant row OneT11Row now holds is added. That is
                    // the spouse's row when a spouse was found, otherwise this return's row.
                    NetTuitionAmount += OneT11Row[20];
                }

                if (NetTuitionAmount == 0)
                {
                    // A claim is made only when nothing else was counted. It is the smaller of the
                    // remaining budget and the row's field 1, prorated by T1Calc[4] over
                    // DaysInYear. Example: a budget of 3,000, field 1 of 5,000 and T1Calc[4] equal
                    // to half of DaysInYear give 1,500.
                    OneProvTuitionEducationRow[2] = MathUtil.CDollar(MathUtil.CFindMin(CreditsToApply, OneProvTuitionEducationRow[1]) * T1Client.T1Calc[4] / Constants.DaysInYear);
                }
                else
                {
                    OneProvTuitionEducationRow[2] = 0;
                }

                // Flagged rows were already subtracted in the first loop, so only unflagged rows
                // reduce the budget here.
                if (((int)OneProvTuitionEducationRow.RF[2] & 1) == 0)
                {
                    CreditsToApply = MathUtil.CFindPos(CreditsToApply - OneProvTuitionEducationRow[2]);
                }
            }
            ProvNRTC[25] = MathUtil.CDollar(ProvTuitionEducationTable.SumSlips(2));
        }     

        /// <summary>
        /// Calcualte line 33900 - Taxable income.
        /// </summary>
        public static decimal CalcProvincialTuitionEducation_CalcTaxableIncome(TSingleGroup Prov428, int Line37Field, decimal LowTaxBracketAmount, decimal TaxableIncomeAmount, decimal TaxRate)
        {

            // Incomes up to LowTaxBracketAmount are returned unchanged. Above it, the method
            // returns the income implied by the tax in Prov428[Line37Field] at TaxRate percent,
            // i.e. tax × 100 / rate. Example: tax of 1,000 at rate 5 gives 20,000. Prov428 and
            // Line37Field are read only in that upper case.
            if (TaxableIncomeAmount <= LowTaxBracketAmount)
            {
                return TaxableIncomeAmount;
            }
            else
            {
                return MathUtil.CDollar(MathUtil.CMulDiv(Prov428[Line37Field], 100, TaxRate));
            }
        }

        public static int NumberofYoungChildren(TExpandingGroup ChildTable, decimal DateOfDeparture)
        {
            var iReturn = default(int);
            // Counts child rows where B[1] is not 1 and B[2] is 1. DateOfDeparture does not change
            // inside the loop, so any non-zero value gives 0, and an empty table also gives 0.
            for (int I = 0; I < ChildTable.GroupCount; I++)
            {
                if (ChildTable[I].B[1] != 1 && ChildTable[I].B[2] == 1 && DateOfDeparture == 0)
                {
                    iReturn += 1;
                }
            }

            return iReturn;
        }            

        /// <summary>
        /// Builds the credit base ProvNRTC[35] from the fields that apply to the province code in
        /// T1.B[6]. It then applies the rate in ProvNRTC[36] to get [37] and adds [46] to give
        /// [47]. It must run after every other credit step, because it only sums fields those steps
        /// filled.
        /// </summary>
        public static void FinishProvincialNRTC(T12012Client T1Client, TSingleGroup ProvNRTC, TSingleGroup ProvS11)
        {
            bool T1_Debugging = T1Client.Debugging;
            // Debugging is turned off during the totals and set back to the saved value at the
            // end.
            T1Client.Debugging = false;

            // Code 15 and a T1Info.B[28] of 3 both give a base of 0.
            if (T1Client.T1.B[6] == 15)
            {
                ProvNRTC[35] = 0;
            }
            else if (T1Client.T1Info.B[28] == 3)   // NR returning to Canada
            {
                ProvNRTC[35] = 0;
            }
            else if ((T1Client.T1.B[6] == 13 || T1Client.T1Info.B[28] == 1) && T1Client.NonResident[3] < 90)   // Full Year Quebec Resident / NR becoming Canadian Resident
            {
                // This case applies when T1.B[6] is 13 or T1Info.B[28] is 1, and NonResident[3] is
                // below 90. It uses a short field list plus the lesser of [24] and ProvS11[1].
                // Example: [24] of 4,000 and ProvS11[1] of 2,500 add 2,500. RC269[10] is not added
                // here.
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 16, 17, 18, 21, 23, 62 }) +
                         MathUtil.CFindMin(ProvNRTC[24], ProvS11[1]);
            }
            else if (T1Client.T1.B[6] == 9)
            {
                // The branches from here on share a common field list plus RC269[10]. They differ
                // only in the province-specific fields appended to it, and the final else covers
                // any code without its own branch.
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 27, 34, 49, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 5)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 34, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 4)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 34, 52, 55, 56, 60, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 2)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 34, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 10)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 34, 57, 58, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 8)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 29, 34, 49, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 17)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 34, 49, 55, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 11)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 34, 50, 51, 52, 54, 56, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 1)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 28, 34, 52, 56, 62 }) + T1Client.RC269[10];
            }
            else if (T1Client.T1.B[6] == 3)
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 9, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 34, 62, 65 }) + T1Client.RC269[10];
            }
            else
            {
                ProvNRTC[35] = ProvNRTC.NCSum(new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 34, 62 }) + T1Client.RC269[10];
            }
            // Example: a base of 10,000 with [36] at 5 gives 500 in [37].
            ProvNRTC[37] = MathUtil.CDollar(ProvNRTC[35] * ProvNRTC[36] / 100);

            ProvNRTC[47] = ProvNRTC.NCSum(new int[] { 37, 46 });

            T1Client.Debugging = T1_Debugging;
        }

        /// <summary>
        /// Runs the BC non-refundable credit steps. Line58 starts as the income implied by
        /// BC428[35] at the lowest BC rate and is passed by reference as the remaining amount that
        /// credits can use. Without a spouse, the steps run in this order: part 1, part 2,
        /// disability transfer, tuition transfer, tuition, home renovation, spouse transfer, then
        /// the totals. With a spouse, each step runs for both returns, and the spouse uses its own
        /// Line58_2.
        /// </summary>
        public static void CalcBCNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            TaxConstantsBase Constants = TaxConstants;

            // Example: BC428[35] of 1,000 at a lowest rate of 5 gives 20,000. BC428[35] must
            // already be set by CalcBCTax1.
            decimal Line58 = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.BC428[35], 100, Constants.BCTaxRates[0]));

            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.BC428NRTC, T1Client.BCCredits, TaxConstants.BCAmounts);
                CalcProvincialNRTCPart2(T1Client, null, T1Client.BC428NRTC, T1Client.BCCredits, null, T1Client.BCCreditsTable, T1Client.BCCreditsTable2, T1Client.BCCreditsAllowableAmount, null, null, null, null, false, false, ref Line58, TaxConstants.BCAmounts, TaxConstants.BCTaxRates, false, T1Province.BC, T1Client.T1Info.B[11] == 1);
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.BC428NRTC, T1Client.BCCreditsDisabilityTransferTable, T1Client.BCCreditsTuitionEducationTable, null, Constants.BCAmounts, ref Line58, true, T1Province.BC);
                CalcDependantTuitionTransfer(T1Client, null, T1Client.BC428NRTC, T1Client.BCCreditsTuitionEducationTable, null, Constants.BCAmounts, ref Line58, true);
                CalcProvincialTuitionEducation(T1Client, T1Client.BC428NRTC, T1Client.BCS11, ref Line58, Constants.BCAmounts, T1Province.BC);
                CalcProvincialHomeRenovation(T1Client, T1Client.BCS12, T1Client.BCS12RenoTable, null, null, T1Province.BC, TaxConstants.ONHomeRenoCreditMax);

                decimal Client1SpouseTransferAmount = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.BC428NRTC, T1Client.BCS2, T1Client.BCS2A, T1Client.BCCredits, null, null, Constants.BCAmounts, ref Line58, T1Province.BC);

                // The spouse transfer amount is prorated by T1Calc[3] over DaysInYear.
                // Assign2Values is given BC428NRTC at index TPF1YStringLengthMax and BCS2 field 8.
                StructUtil.Assign2Values(T1Client.BC428NRTC, TPF1YStringLengthMax, T1Client.BCS2, 8, Client1SpouseTransferAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear);

                // Runs last because it totals the fields that every earlier step filled.
                FinishProvincialNRTC(T1Client, T1Client.BC428NRTC, T1Client.BCS11);
            }
            else
            {
                decimal Line58_2 = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.BC428[35], 100, Constants.BCTaxRates[0]));
                CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCredits, Constants.BCAmounts);
                // Part 1 runs for both returns before either part 2, so the spouse's BC428NRTC and
                // BCCredits passed into part 2 already hold part 1 results.
                CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCredits, Constants.BCAmounts);
                CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCredits, null, T1Client.BCCreditsTable, T1Client.BCCreditsTable2, T1Client.BCCreditsAllowableAmount, T1Spouse.BC428NRTC, T1Spouse.BCCredits, T1Spouse.BCCreditsTable, T1Spouse.BCCreditsTable2, false, false, ref Line58, Constants.BCAmounts, Constants.BCTaxRates, false, T1Province.BC, T1Client.T1Info.B[11] == 1);
                CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCredits, null, T1Spouse.BCCreditsTable, T1Spouse.BCCreditsTable2, T1Spouse.BCCreditsAllowableAmount, T1Client.BC428NRTC, T1Client.BCCredits, T1Client.BCCreditsTable, T1Client.BCCreditsTable2, false, false, ref Line58_2, Constants.BCAmounts, Constants.BCTaxRates, true, T1Province.BC, T1Spouse.T1Info.B[11] == 1);
                CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCreditsDisabilityTransferTable, T1Client.BCCreditsTuitionEducationTable, T1Spouse.BCCreditsDisabilityTransferTable, Constants.BCAmounts, ref Line58, false, T1Province.BC);
                CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCreditsDisabilityTransferTable, T1Spouse.BCCreditsTuitionEducationTable, T1Client.BCCreditsDisabilityTransferTable, Constants.BCAmounts, ref Line58_2, true, T1Province.BC);

                // The return with the larger remaining Line58 claims dependant tuition first, with
                // LowerNet false. The other claims second with LowerNet true, so any amount the
                // first assigned for a shared dependant blocks the second. On a tie the client
                // goes first.
                if (Line58 >= Line58_2)
                {
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCreditsTuitionEducationTable, T1Spouse.BCCreditsTuitionEducationTable, Constants.BCAmounts, ref Line58, false);
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCreditsTuitionEducationTable, T1Client.BCCreditsTuitionEducationTable, Constants.BCAmounts, ref Line58_2, true);
                }
                else
                {
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.BC428NRTC, T1Spouse.BCCreditsTuitionEducationTable, T1Client.BCCreditsTuitionEducationTable, Constants.BCAmounts, ref Line58_2, false);
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.BC428NRTC, T1Client.BCCreditsTuitionEducationTable, T1Spouse.BCCreditsTuitionEducationTable, Constants.BCAmounts, ref Line58, true);
                }

                CalcProvincialTuitionEducation(T1Client, T1Client.BC428NRTC, T1Client.BCS11, ref Line58, Constants.BCAmounts, T1Province.BC);
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.BC428NRTC, T1Spouse.BCS11, ref Line58_2, Constants.BCAmounts, T1Province.BC);
                CalcProvincialHomeRenovation(T1Client, T1Client.BCS12, T1Client.BCS12RenoTable, T1Spouse.BCS12, T1Spouse.BCS12RenoTable, T1Province.BC, TaxConstants.ONHomeRenoCreditMax);
                CalcProvincialHomeRenovation(T1Spouse, T1Spouse.BCS12, T1Spouse.BCS12RenoTable, T1Client.BCS12, T1Client.BCS12RenoTable, T1Province.BC, TaxConstants.ONHomeRenoCreditMax);

                decimal Client1SpouseTransferAmount = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.BC428NRTC, T1Client.BCS2, T1Client.BCS2A, T1Client.BCCredits, T1Spouse.BC428NRTC, T1Spouse.BCS11, Constants.BCAmounts, ref Line58, T1Province.BC);
                decimal Client2SpouseTransferAmount = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.BC428NRTC, T1Spouse.BCS2, T1Spouse.BCS2A, T1Spouse.BCCredits, T1Client.BC428NRTC, T1Client.BCS11, Constants.BCAmounts, ref Line58_2, T1Province.BC);

                // Only one spouse keeps the transfer amount. The larger amount wins. On a tie, the
                // return with the smaller Schedule2[13] wins, and if that also ties, ClientNumber
                // 0 keeps it. Example: 3,000 against 1,500 zeroes the spouse's amount; equal
                // amounts with Schedule2[13] of 200 against 500 also zero the spouse's.
                if (Client1SpouseTransferAmount > Client2SpouseTransferAmount)
                {
                    Client2SpouseTransferAmount = 0;
                }
                else if (Client1SpouseTransferAmount < Client2SpouseTransferAmount)
                {
                    Client1SpouseTransferAmount = 0;
                }
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                {
                    Client2SpouseTransferAmount = 0;
                }
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                {
                    Client1SpouseTransferAmount = 0;
                }
                else if (T1Client.ClientNumber == 0)
                {
                    Client2SpouseTransferAmount = 0;
                }
                else
                {
                    Client1SpouseTransferAmount = 0;
                }

                // Both returns are written even when their amount is 0, so the losing spouse's
                // fields end up at zero.
                StructUtil.Assign2Values(T1Client.BC428NRTC, TPF1YStringLengthMax, T1Client.BCS2, 8, Client1SpouseTransferAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                StructUtil.Assign2Values(T1Spouse.BC428NRTC, TPF1YStringLengthMax, T1Spouse.BCS2, 8, Client2SpouseTransferAmount * T1Spouse.T1Calc[3] / TaxConstants.DaysInYear);

                FinishProvincialNRTC(T1Client, T1Client.BC428NRTC, T1Client.BCS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.BC428NRTC, T1Spouse.BCS11);
            }
        }
        #endregion
        #region Manitoba
        #endregion
        #region Saskatchewan
        #endregion

        /// <summary>
        /// Returns T1[28] only when T1Info.B[28] is 0 and the province code in T1.B[6] equals
        /// province; otherwise it returns 0.
        /// </summary>
        public static decimal CalcDividendTaxCredit(T12012Client T1Client, T1Province province)
        {
            return (T1Client.T1Info.B[28] == 0 &&
                    T1Client.T1.B[6] == (int)province) ?
                    T1Client.T1[28] : 0;
        }

        /// <summary>
        /// Same test as CalcDividendTaxCredit, but returns T1[18] when it passes.
        /// </summary>
        public static decimal CalcEligibleDividendTaxCredit(T12012Client T1Client, T1Province province)
        {
            return (T1Client.T1Info.B[28] == 0 &&
                    T1Client.T1.B[6] == (int)province) ?
                    T1Client.T1[18] : 0;
        }
    }
}
