/*
 * Works out the British Columbia child benefit amounts for a client and stores every step in
 * numbered fields of the client's T1BCCTB group, beside a small asset transfer record and a
 * counter class. The province text is first matched against the BC entry of CTBProvList. Only a BC
 * resident with a federal benefit amount gets per-child basic amounts and a child count. Adjusted
 * family income then drives income-based reductions of three amounts: the basic amount, a tiered
 * family bonus and a tiered earned income benefit. These combine into an annual and a monthly
 * total. Each step reads fields written by earlier steps, so the order of the steps matters.
 */
using System;
using System.Xml.Serialization;
using Intuit.Tax.Canada;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    internal partial class T12011CalcCTB
    {
        public static Boolean CalcRDSP_nestedfunction()
        {
            return true;
        }

        // This function is used to calculate the OS value for T1CTB Family Benefits form.
        public static void CalculateBCCTB(T12011Client client, T12011Client spouse)
        {
            TSingleGroup t1BCCTB, t1ChildTaxBenefit; int i, CTBChildcount;

            t1BCCTB = client.T1BCCTB;
            t1ChildTaxBenefit = client.T1ChildTaxBenefit;

            // Sets flag 0 to 1 when the province text matches entry 1 of CTBProvList (British
            // Columbia) by English name, French name or abbreviation, ignoring case, and to 0
            // otherwise. The branch below tests this flag, so entry 1 of the list must stay the BC
            // row.
            t1BCCTB.B[0] = Convert.ToByte((String.Compare(client.T1.S[6].ToLower(), T12011CalcCTB.CTBProvList[1].FullName.ToLower()) == 0) ||
                                        (String.Compare(client.T1.S[6].ToLower(), T12011CalcCTB.CTBProvList[1].FrenchName.ToLower()) == 0) ||
                                        (String.Compare(client.T1.S[6].ToLower(), T12011CalcCTB.CTBProvList[1].Abbrev.ToLower()) == 0));

            // Amount eligible for BC child tax benefit ....................................................... = Step 3

            if ((client.T1ChildTaxBenefit.B[0] > 0) && (t1BCCTB.B[0] == 1))      // CTB Benefit amount received (box 22) and Resident of BC
            {
                // Fills the BC child table from the federal child benefit table, and the loop
                // below then treats each BC row as one child.
                StructUtil.Copy2ExpandingGroups(client.T1ChildTaxBenefitTable, client.T1BCChildTaxBenefitTable,
                                               new int[] { 1 },
                                               new int[] { 1 },
                                               new int[0]);

                CTBChildcount = 0;
                for (i = 0; i < client.T1BCChildTaxBenefitTable.GroupCount; i++)
                {
                    ((TSingleGroup)client.T1BCChildTaxBenefitTable[i]).R[2] = TaxYearConstants.CurrentYearTaxConstants.PCTBBCBasic;
                    ((TSingleGroup)client.T1BCChildTaxBenefitTable[i]).R[3] = TaxYearConstants.CurrentYearTaxConstants.PCTBBCBasic * 12;      // Monthly temp field * 12 = annual amount.
                    CTBChildcount += 1;

                }  // for

                // Field 1 is the sum of field 3 over all rows. For example, with a monthly basic
                // of 10 and 3 rows, each row holds 120 and field 1 becomes 360.
                t1BCCTB[1] = client.T1BCChildTaxBenefitTable.SumSlips(3);

                // Field 36 holds the child count, which equals the row count here and picks every
                // tier and rate below.
                t1BCCTB[36] = CTBChildcount;
            }
            else
            {
                // With field 36 cleared the child count is zero, so the family bonus and earned
                // income tiers add nothing, and the min(1, count) factors zero the one-child
                // reductions.
                t1BCCTB.ClearReals(new int[] { 1, 36 });
            }

            // Paid twice a year.
            t1BCCTB[2] = t1ChildTaxBenefit[22];
            t1BCCTB[3] = t1ChildTaxBenefit[23];

            t1BCCTB[30] = t1BCCTB.Sum(2, 3);

            // RDSP adjustment
            t1BCCTB[31] = T12011CalcCTB.GetUCCB(client, spouse);

            // Field 32 adds UCCB fields 1 and 2, while field 31 from GetUCCB is later subtracted
            // from income.
            t1BCCTB[32] = client.UCCB.Sum(1, 2);

            // CalcRDSP is given field numbers 33 and 34 of this group, and the income formula that
            // follows subtracts field 33 and adds field 34.
            T12011CalcCTB.CalcRDSP(client, spouse, 33, 34, t1BCCTB);

            // Line 31 Adjusted net income for the base year.
            // This calculation is based on Line 31 and not IncomeInfo(36B) which include taxable UCCB and UCCB repayment.

            t1BCCTB[4] = MathUtil.CFindPos(t1BCCTB.NCSum(new int[] { 30, 32, 34 }) - t1BCCTB.NCSum(new int[] { 31, 33 }));

            // Field 4, adjusted family income, is fields 30 + 32 + 34 minus fields 31 + 33,
            // floored at zero. Only the part above the threshold is reduced: with income 5000 over
            // it and one child, the reduction is 5000 times the single-child rate, rounded by
            // CDollar.
            if (t1BCCTB[4] > TaxYearConstants.CurrentYearTaxConstants.PCTBBCIncomeThreshold)       // When above the threshold
            {
                // Any count above one uses the same flat multiple-child rate. One or zero children
                // fall to the else branch, where min(1, 0) makes the reduction zero for no
                // children.
                if (t1BCCTB[36] > 1)     // For more than 1 child
                {
                    t1BCCTB[38] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCIncomeThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCMultipleChildReductionRate);
                }
                else
                {
                    t1BCCTB[38] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCIncomeThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCSingleChildReductionRate)
                                 * MathUtil.CFindMin(1, t1BCCTB[36]);
                }
            }
            else
            {
                t1BCCTB.ClearReals(new int[] { 38 });
            }

            // Field 39 is the basic amount net of the income reduction, never below zero.
            t1BCCTB[39] = MathUtil.CFindPos(t1BCCTB[1] - t1BCCTB[38]);

            // Line 3 Family Bonus ......................................................

            decimal TempValue;

            TempValue = 0;
            // The tiers add up: with 4 children the bonus is tier 0 + tier 1 + 2 × tier 2, since
            // each child past the second adds tier 2 once.
            if (t1BCCTB[36] >= 1)   // 1 Child
            {
                TempValue = TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusBasicBenefit[0];
            }
            if (t1BCCTB[36] >= 2)   // 2 Children
            {
                TempValue += TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusBasicBenefit[1];
            }
            if (t1BCCTB[36] >= 3)   // 3 Children or greater
            {
                TempValue += TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusBasicBenefit[2] * (t1BCCTB[36] - 2);
            }

            t1BCCTB[40] = TempValue;

            // Line 5 Reduction of Family Bonus .................................................

            if (t1BCCTB[4] > TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusAjustedFamilyIncomeThreshold) // if net income above the threshold
            {
                // The rate index follows the child-count bucket: 2 for three or more, 1 for two, 0
                // for one. The last branch also catches zero children, where the min(1, count)
                // factor zeroes the reduction.
                if (t1BCCTB[36] >= 3)           // 3 Children or greater
                {
                    t1BCCTB[41] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusAjustedFamilyIncomeThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusRate[2]);
                }
                else if (t1BCCTB[36] == 2)        // 2 Children 
                {
                    t1BCCTB[41] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusAjustedFamilyIncomeThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusRate[1]);
                }
                else                              // 1 Child
                {
                    t1BCCTB[41] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusAjustedFamilyIncomeThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCFamilyBonusRate[0])
                                       * MathUtil.CFindMin(1, t1BCCTB[36]);
                }
            }
            else
            {
                t1BCCTB.ClearReals(new int[] { 41 });
            }

            // Field 42 is the net family bonus. Step 7 subtracts it from field 39, so a family
            // bonus larger than the net basic amount leaves field 43 at zero.
            t1BCCTB[42] = MathUtil.CFindPos(t1BCCTB[40] - t1BCCTB[41]);

            // Step 7 - Adjust the benefit(s) ......................................................................

            t1BCCTB[43] = MathUtil.CFindPos(t1BCCTB[39] - t1BCCTB[42]);

            // Adjusted Family Income for Earned Income Benefit ......................
            // Line 1 Adjusted Income Benefit ....................................

            TempValue = 0;
            // Follows the same tier pattern as the family bonus, but with the earned income basic
            // amounts.
            if (t1BCCTB[36] >= 1)   // 1 Child
            {
                TempValue = TaxYearConstants.CurrentYearTaxConstants.PCTBBCAdjustedIncomeBasicBenefit[0];
            }
            if (t1BCCTB[36] >= 2)   // 2 Children
            {
                TempValue += TaxYearConstants.CurrentYearTaxConstants.PCTBBCAdjustedIncomeBasicBenefit[1];
            }
            if (t1BCCTB[36] >= 3)   // 3 Children or greater
            {
                TempValue += TaxYearConstants.CurrentYearTaxConstants.PCTBBCAdjustedIncomeBasicBenefit[2] * (t1BCCTB[36] - 2);
            }

            t1BCCTB[44] = TempValue;

            // Net Employment earnings from T1 EA Worksheet L2 + L4 ...................

            t1BCCTB[12] = client.T778[36];
            // With a spouse, the spouse's own T778 field 36 is the second earnings amount. Without
            // one, the client's T1Info field 2 is used.
            if (spouse != null)
            {
                t1BCCTB[13] = spouse.T778[36];
            }
            else
            {
                t1BCCTB[13] = client.T1Info[2]; // B21 in ON479
            }
            t1BCCTB[45] = t1BCCTB[12] + t1BCCTB[13];

            // Line 4 Lesser A or B ..............................

            t1BCCTB[46] = MathUtil.CFindMin(t1BCCTB[45], TaxYearConstants.CurrentYearTaxConstants.PCTBBCEA);

            // Step 13 - Calculate your Adjusted Employment Income. Line 6 Adjusted Employment Income ................

            t1BCCTB[47] = TaxYearConstants.CurrentYearTaxConstants.PCTBBCEA2;

            // Line 7 Adjusted Emp. Income
            t1BCCTB[48] = MathUtil.CFindPos(t1BCCTB[46] - t1BCCTB[47]);

            // Line 8 reduction factor
            t1BCCTB[49] = MathUtil.CSafeDivide(t1BCCTB[48], TaxYearConstants.CurrentYearTaxConstants.PCTBBCEA3);

            // The earned income benefit phases in with earnings. Earnings are capped at PCTBBCEA,
            // reduced by PCTBBCEA2 and divided by PCTBBCEA3 to get a factor on field 44. For
            // example, capped earnings of 12000, with 2000 and 10000 for the other two, give
            // factor 1 and the full amount.
            t1BCCTB[50] = MathUtil.CDollar(t1BCCTB[44] * t1BCCTB[49]);

            // Above this threshold the reduction uses the same child-count buckets as the family
            // bonus. Otherwise field 51 is set to 0.
            if (t1BCCTB[4] > TaxYearConstants.CurrentYearTaxConstants.PCTBBCAjustedFamilyIncomeEAThreshold) // greater than the threshold
            {
                if (t1BCCTB[36] >= 3) // 3 or greater Children
                {
                    t1BCCTB[51] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCAjustedFamilyIncomeEAThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCEarnedIncomeRate[2]);
                }
                else if (t1BCCTB[36] == 2) // 2 Children
                {
                    t1BCCTB[51] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCAjustedFamilyIncomeEAThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCEarnedIncomeRate[1]);
                }
                else // 1 Child
                {
                    t1BCCTB[51] = MathUtil.CDollar((t1BCCTB[4] - TaxYearConstants.CurrentYearTaxConstants.PCTBBCAjustedFamilyIncomeEAThreshold) * TaxYearConstants.CurrentYearTaxConstants.PCTBBCEarnedIncomeRate[0]) * MathUtil.CFindMin(1, t1BCCTB[36]);
                }
            }
            else
            {
                t1BCCTB[51] = 0;
            }

            // Step 15 - The new amount .............................

            t1BCCTB[52] = MathUtil.CFindPos(t1BCCTB[50] - t1BCCTB[51]);

            // Line 9 New Amount .........................................

            t1BCCTB[53] = t1BCCTB[52];

            // Step 16 - Calculate your total annual amount for your child(ren).

            t1BCCTB[22] = t1BCCTB.NCSum(new int[] { 43, 53 });
            // Field 22 adds the adjusted basic amount and the earned income amount. Field 23
            // divides it by the months constant and rounds with CDollar.
            t1BCCTB[23] = MathUtil.CDollar(t1BCCTB[22] / TaxYearConstants.CurrentYearTaxConstants.MonthsInAYear); // Monthly payment     
        }

        // Province/Territory bilingual list.
        public static T12011Client.BilingualProvList[] CTBProvList = new T12011Client.BilingualProvList[] 
                                                                            {    new T12011Client.BilingualProvList("pcT1NotApplicable", "pcT1NotApplicable", "NA"),
                                                                                 new T12011Client.BilingualProvList("British Columbia", "Colombie-Britannique", "BC"),
                                                                                 new T12011Client.BilingualProvList("Alberta", "Alberta", "AB"),
                                                                                 new T12011Client.BilingualProvList("Saskatchewan", "Saskatchewan", "SK"),
                                                                                 new T12011Client.BilingualProvList("Manitoba", "Manitoba", "MB"),
                                                                                 new T12011Client.BilingualProvList("Ontario", "Ontario", "ON"),
                                                                                 new T12011Client.BilingualProvList("Quebec", "Québec", "QC"),
                                                                                 new T12011Client.BilingualProvList("New Brunswick", "Nouveau-Brunswick", "NB"),
                                                                                 new T12011Client.BilingualProvList("Nova Scotia", "Nouvelle-Écosse", "NS"),
                                                                                 new T12011Client.BilingualProvList("Prince Edward Island", "Île-du-Prince-Édouard", "PE"),
                                                                                 new T12011Client.BilingualProvList("Newfoundland and Labrador", "Terre-Neuve-et-Labrador", "NL"),
                                                                                 new T12011Client.BilingualProvList("Yukon", "Yukon", "YT"),
                                                                                 new T12011Client.BilingualProvList("Northwest Territories", "Territoires du Nord-Ouest", "NT"),
                                                                                 new T12011Client.BilingualProvList("pcT1NonResident", "pcT1NonResident", "NR"),
                                                                                 new T12011Client.BilingualProvList("pcT1DeemedResident", "pcT1DeemedResident", "DM"),
                                                                                 new T12011Client.BilingualProvList("pcT1NonResidentS216", "pcT1NonResidentS216", "NRS216"),
                                                                                 new T12011Client.BilingualProvList("pcT1NonResidentS217", "pcT1NonResidentS217", "NRS217"),
                                                                                 new T12011Client.BilingualProvList("Nunavut", "Nunavut", "NU")};
    }

    /// <summary>
    /// Holds paired T1 and TP1 values for class, normal and exempt additions, dispositions and
    /// capital cost, plus an acquisition date kept as a decimal.
    /// </summary>
    public struct AssetTransferRecord
    {
        public decimal T1Class;
        public decimal TP1Class;
        public decimal T1NormalAdditions;
        public decimal TP1NormalAdditions;
        public decimal T1ExemptAdditions;
        public decimal TP1ExemptAdditions;
        public decimal T1Dispositions;
        public decimal TP1Dispositions;
        public decimal T1CapitalCost;
        public decimal TP1CapitalCost;
        public decimal DateAcquired;

        /// <summary>
        /// Zeroes every field. Because this is a struct, only the instance it is called on changes,
        /// and copies made earlier keep their values.
        /// </summary>
        internal void Clear()
        {
            T1Class = 0m;
            TP1Class = 0m;
            T1NormalAdditions = 0m;
            TP1NormalAdditions = 0m;
            T1ExemptAdditions = 0m;
            TP1ExemptAdditions = 0m;
            T1Dispositions = 0m;
            TP1Dispositions = 0m;
            T1CapitalCost = 0m;
            TP1CapitalCost = 0m;
            DateAcquired = 0m;
        }
    }

    /// <summary>
    /// Holds running counts, a pension total and a country list. The constructor creates the list,
    /// so Clear can empty it without a null check.
    /// </summary>
    public class TCounter
    {
        public int Line120;
        public int CdnInterest;
        public int ForeignIncome;
        public TCountryList CountryList;
        public decimal PensionIncome;
        public TCounter()
        {
            CountryList = new TCountryList();
        }

        /// <summary>
        /// Resets the counts and pension total and empties the existing CountryList in place
        /// instead of replacing it, so any other holder of that list sees it emptied.
        /// </summary>
        public void Clear()
        {
            Line120 = 0;
            CdnInterest = 0;
            ForeignIncome = 0;
            ((TTrackableList<TCountryInformation>)CountryList).Clear();
            PensionIncome = 0;
        }
    }
}
