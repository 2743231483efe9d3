/*
 * Computes capital-gain table upkeep, Schedule 4, eligible months and Schedule 13 for a T1 client
 * by reading slip tables and writing totals into numbered cells of schedules, the T1 and related
 * forms. The capital-gain step works one gain category at a time. It pairs a type check against
 * the capital gains table (and the spouse's, when present) with a pass that removes that
 * category's unlinked groups. Schedule 4 and Schedule 13 sum slip tables into schedule cells and
 * copy results to T1 lines, so cells are filled in order because later cells read earlier ones.
 * The eligible-months helpers combine age, the B[6] flag, T4 and T4AP slips and a T2204 election
 * into a month count.
 */
using System;
using System.Linq;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Group;
using ProFileTL.Util;

using MathUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Class T12012Client.
    /// </summary>
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Capital Gains

        /// <summary>
        /// Caps the gain lengths.
        /// </summary>
        /// <param name="T1Client">The T1 client.</param>
        /// <param name="T1Spouse">The T1 spouse.</param>
        public static void CapGainLengths(T12012Client T1Client, T12012Client T1Spouse)
        {
            // With no spouse, null takes the place of a spouse's capital gains table and each
            // removal list holds only the client's groups. The else branch runs the same category
            // sequence with the spouse's table added to both calls.
            if (T1Spouse == null)
            {
                // Each category keeps the same order: CheckGainType with the gain types that feed
                // that table, then a removal pass over that table that searches the listed groups
                // for links.
                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3QSBCSTable, TGainType.wEligibilitySmBiz);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.S3QSBCSTable);


                // Farm eligibility checks two gain types. Its removal pass also searches the
                // resource asset list and the T2125, T2121, T2042, T1164 and T776 asset lists.
                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3QFPTable1, TGainType.wEligibilityFarm, TGainType.wEligibilityPropFarm);
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { T1Client.CapGainsTable, T1Client.T1ResourceAssetList },
                    new TMultiExpanding[] { T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList }, T1Client.S3QFPTable1);

                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3QFPTable2, TGainType.wQuota);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.S3QFPTable2);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3SharesTable, TGainType.wAdtnShares, TGainType.wAdtnProu);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.S3SharesTable);


                // Real estate likewise checks two gain types and searches the same asset lists as
                // the farm table.
                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3RealEstateTable, TGainType.wRealEstate, TGainType.wBareLand);
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { T1Client.CapGainsTable, T1Client.T1ResourceAssetList },
                    new TMultiExpanding[] { T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList }, T1Client.S3RealEstateTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3BondsTable, TGainType.wBonds);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.S3BondsTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3MortgageTable, TGainType.wHypotheque);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.S3MortgageTable);


                // The personal property removal also searches the T2091 form alongside the capital
                // gains table.
                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3PersonalPropertyTable, TGainType.wPersonalProp);
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { T1Client.CapGainsTable }, new TMultiSingle[] { T1Client.T2091 }, T1Client.S3PersonalPropertyTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3LPPTable, TGainType.wLPP);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.S3LPPTable);


                // The T1170 shares and bonds tables are handled the same way as the Schedule 3
                // tables.
                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.T1170SharesTable, TGainType.wT1170Shares);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.T1170SharesTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.T1170BondsTable, TGainType.wT1170Bonds);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable }, T1Client.T1170BondsTable);
            }
            else
            {
                // In the spouse branch both capital gains tables go to every check and removal
                // list, while the asset lists and T2091 stay the client's.
                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3QSBCSTable, TGainType.wEligibilitySmBiz);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.S3QSBCSTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3QFPTable1, TGainType.wEligibilityFarm, TGainType.wEligibilityPropFarm);
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1ResourceAssetList },
                    new TMultiExpanding[] { T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList }, T1Client.S3QFPTable1);

                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3QFPTable2, TGainType.wQuota);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.S3QFPTable2);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3SharesTable, TGainType.wAdtnShares, TGainType.wAdtnProu);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.S3SharesTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3RealEstateTable, TGainType.wRealEstate, TGainType.wBareLand);
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1ResourceAssetList },
                    new TMultiExpanding[] { T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList }, T1Client.S3RealEstateTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3BondsTable, TGainType.wBonds);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.S3BondsTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3MortgageTable, TGainType.wHypotheque);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.S3MortgageTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3PersonalPropertyTable, TGainType.wPersonalProp);
                T1TaxUtil.RemoveUnlinkedGroupsAndForms(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, new TMultiSingle[] { T1Client.T2091 }, T1Client.S3PersonalPropertyTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3LPPTable, TGainType.wLPP);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.S3LPPTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1170SharesTable, TGainType.wT1170Shares);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.T1170SharesTable);


                T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1170BondsTable, TGainType.wT1170Bonds);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.CapGainsTable, T1Spouse.CapGainsTable }, T1Client.T1170BondsTable);
            }
        }

        #endregion

        #region Schedule 4

        /// <summary>
        /// Fills Schedule 4 cells from its slip tables and copies each total to a T1 line, mostly
        /// through CDollar; T1[30] takes Schedule4[21] unchanged. Ends by calling AddBlankLine on
        /// all nine Schedule 4 tables.
        /// </summary>
        public static void CalcSchedule4(T12012Client T1Client)
        {
            // The non-eligible dividend total is kept on the schedule as summed; only the T1[18]
            // copy goes through CDollar.
            T1Client.Schedule4[1] = T1Client.Schedule4TaxableDividendsOtherThanEligibleTable.SumSlips(0);
            T1Client.T1[18] = MathUtil.CDollar(T1Client.Schedule4[1]);

            // Cell 2 adds cell 1 to the other taxable dividend slips, so cell 1 must be set first.
            // For example, 300 non-eligible plus 700 others gives 1,000 in cell 2 and on T1[28].
            T1Client.Schedule4[2] = MathUtil.CDollar(T1Client.Schedule4TaxableDividendsTable.SumSlips(0) + T1Client.Schedule4[1]);
            T1Client.T1[28] = MathUtil.CDollar(T1Client.Schedule4[2]);

            // Domestic and foreign investment income slips are combined into one cell.
            T1Client.Schedule4[12] = T1Client.Schedule4InvestmentIncomeTable.SumSlips(0) + T1Client.Schedule4ForeignInvestmentIncomeTable.SumSlips(0);
            T1Client.T1[29] = MathUtil.CDollar(T1Client.Schedule4[12]);

            // Cells 20, 22 and 23 are added with NCSum, and the partnership slips are added on
            // top.
            T1Client.Schedule4[21] = T1Client.Schedule4.NCSum([20, 22, 23]) + T1Client.Schedule4PartnershipIncomeTable.SumSlips(0);
            T1Client.T1[30] = T1Client.Schedule4[21];

            // Cell 34 adds the SumT5013Table results for arguments 14 and 44.
            T1Client.Schedule4[34] = SumT5013Table(T1Client, 14) + SumT5013Table(T1Client, 44);

            // Cells 34 and 36 are written before cell 37 because cell 37 reads Schedule4.Sum(30,
            // 36), whose bounds include them. Cell 37 then adds cell 60 and the carrying-charge
            // slips.
            T1Client.Schedule4[36] = T1Client.Schedule4.Sum(38, 40);
            T1Client.Schedule4[37] = T1Client.Schedule4.Sum(30, 36) + T1Client.Schedule4.R[60] + T1Client.Schedule4CarryingChargesTable.SumSlips(0);
            T1Client.T1[113] = MathUtil.CDollar(T1Client.Schedule4[37]);

            // T1[114] is T1229 cell 46 less T1Resource cell 93, passed through CFindPos. It does
            // not depend on the Schedule 4 cells above.
            T1Client.T1[114] = MathUtil.CFindPos(T1Client.T1229[46] - T1Client.T1Resource[93]);

            // AddBlankLine runs only after every SumSlips read. It covers the six summed tables
            // and also the development, resource and depletion tables, which this method does not
            // sum.
            T1Client.Schedule4TaxableDividendsOtherThanEligibleTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4TaxableDividendsTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4InvestmentIncomeTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4ForeignInvestmentIncomeTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4PartnershipIncomeTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4CarryingChargesTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4DevelopmentExpensesTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4ResourceExpensesTable.AddBlankLine([0], [0], []);
            T1Client.Schedule4DepletionAllowanceTable.AddBlankLine([0], [0], []);
        }
        #endregion

        #region Schedule 8
        /// <summary>
        /// Determines whether the class number is other than 11, 12 or 13.
        /// </summary>
        /// <param name="classNumber">The class number.</param>
        /// <returns><c>false</c> for classes 11, 12 and 13; otherwise, <c>true</c>.</returns>
        public static bool Class(int classNumber)
        {
            // Returns false only for 11, 12 and 13; every other number, including zero and
            // negatives, returns true.
            if (classNumber == 11 || classNumber == 12 || classNumber == 13)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether [is worked in quebec nested].
        /// </summary>
        /// <returns><c>true</c> if [is worked in quebec nested]; otherwise, <c>false</c>.</returns>
        public static bool WorkedInQuebec_nested()
        {
            return true;
        }

        /// <summary>
        /// Determines whether the specified T1 client worked in quebec.
        /// </summary>
        /// <param name="T1Client">The T1 client.</param>
        /// <param name="Exclusive">if set to <c>true</c> [exclusive].</param>
        /// <returns><c>true</c> if the specified T1 client worked in quebec; otherwise, <c>false</c>.</returns>
        public static bool WorkedInQuebec(T12012Client T1Client, bool Exclusive)
        {
            WorkedInQuebec_nested();
            bool bWorkedInQuebec;
            int sCount;
            int nQuebecT4Flag = 0;

            // sCount ends up equal to GroupCount, so the loop visits indices GroupCount - 1 down
            // to 0 and never runs when there are no T4 slips.
            sCount = T1Client.T4Table.GroupCount - 1;
            sCount++;
            bWorkedInQuebec = false;
            while (sCount > 0)
            {
                // A slip matches when its B[0] is 6. The flag becomes true on the first match, and
                // nQuebecT4Flag counts every match.
                if (T1Client.T4Table[sCount - 1].B[0] == 6)
                {
                    nQuebecT4Flag++;
                    bWorkedInQuebec = true;
                }
                sCount--;
            }

            // In exclusive mode every slip must match: 3 slips with 2 matches gives false. With no
            // slips the result is already false. Non-exclusive mode needs just one matching slip.
            if (nQuebecT4Flag != T1Client.T4Table.GroupCount && Exclusive == true)
            {
                bWorkedInQuebec = false;
            }
            return bWorkedInQuebec;
        }

        /// <summary>
        /// Finds the eligible months.
        /// </summary>
        /// <param name="T1Client">The T1 client.</param>
        /// <param name="disabilityMonths">The disability months.</param>
        /// <returns>System.Decimal.</returns>
        public static decimal FindEligibleMonths(T12012Client T1Client, ref decimal disabilityMonths)
        {
            // Starts from 12 months. Later rules lower it with CFindMin or replace it, and the
            // outer branches fall back to 12 or 0.
            decimal eligibleMonths = 12.00m;
            int count;
            decimal age, months = 0;
            bool bQuebec;
            bool bNonInvalidRetirement;

            // bQuebec is set when T1.B[6] equals 6, the same value WorkedInQuebec looks for in
            // B[0] of each T4 slip.
            bQuebec = (T1Client.T1.B[6] == 6) ? true : false;

            age = MathUtil.FindAge(TaxConstants.S8EligibilityDate, T1Client.T1[5], 21);

            if (bQuebec)
            {
                // In the bQuebec case, bNonInvalidRetirement requires T4Summary[3] to be zero,
                // T4Summary[2] to be positive, and T1 cells 38, 40, 42, 44 and 46 to sum to zero.
                bNonInvalidRetirement = (T1Client.T4Summary[3] == decimal.Zero && T1Client.T4Summary[2] > decimal.Zero &&
                                         T1Client.T1.NCSum([38, 40, 42, 44, 46]) == decimal.Zero)
                    ? true
                    : false;
            }
            else
            {
                // Otherwise the test flips the T4Summary checks (cell 3 positive, cell 2 zero),
                // keeps the same zero T1 cells, and also needs T1Calc[0] of at least 70 or a
                // positive T4APSummary[6].
                bNonInvalidRetirement = ((T1Client.T1Calc[0] >= 70.00m || T1Client.T4APSummary[6] > decimal.Zero) &&
                                         T1Client.T4Summary[3] > decimal.Zero &&
                                         T1Client.T4Summary[2] == decimal.Zero &&
                                         T1Client.T1.NCSum([38, 40, 42, 44, 46]) == decimal.Zero)
                    ? true
                    : false;
            }
            // Ages 18 and up qualify. Above 70 a person qualifies only with bNonInvalidRetirement
            // or bQuebec, and anyone who does not qualify gets 0 from the final else.
            if (age > 17 && (age < 71 || bNonInvalidRetirement || bQuebec))
            {
                // bQuebecWorkError holds when the single-argument WorkedInQuebec call is true and
                // one of these is true: the T1[6] date is in the tax year, T4AP summary cells 1
                // and 6 sum above zero, or age is exactly 18 or 70.
                bool bQuebecWorkError = WorkedInQuebec(T1Client) &&
                                        (MathUtil.FindYear(T1Client.T1[6]) == TaxConstants.TaxYear ||
                                         (T1Client.T4APSummary.NCSum([1, 6]) > decimal.Zero ||
                                          age == 18 ||
                                          age == 70));

                // The monthly limits below apply unless every T4 slip matches and bQuebecWorkError
                // is false; that case keeps the full 12.
                if (!WorkedInQuebec(T1Client, true) || bQuebecWorkError)
                {
                    // months is the T1[6] month only when that date falls in the tax year;
                    // otherwise 0 means no cap from this date.
                    if (MathUtil.FindYear(T1Client.T1[6]) == TaxConstants.TaxYear)
                    {
                        months = MathUtil.FindMonth(T1Client.T1[6]);
                    }
                    else
                    {
                        months = 0;
                    }

                    if (months > 0)
                    {
                        eligibleMonths = MathUtil.CFindMin(months, eligibleMonths);
                    }

                    // At 18 the result is overwritten, not capped. With birth month 3 and months
                    // 9: CFindPos(12 - 3 - |9 - 12|) = 6. With months 0 it is 12 - 3 = 9.
                    if (age == 18)
                    {
                        if (months == 0.00m)
                        {
                            eligibleMonths = 12.00m - MathUtil.FindMonth(T1Client.T1[5]);
                        }
                        else
                        {
                            eligibleMonths = MathUtil.CFindPos(12.00m - MathUtil.FindMonth(T1Client.T1[5]) -
                                                               Math.Abs(months - 12.00m));
                        }
                    }

                    // At 70 without bNonInvalidRetirement, the birth month becomes the result,
                    // again replacing any earlier value. With birth month 4 and months 9 the
                    // result is CFindMin(9, 4) = 4.
                    if (age == 70 && !bNonInvalidRetirement)
                    {
                        if (months == 0)
                        {
                            eligibleMonths = MathUtil.CFindPos(MathUtil.FindMonth(T1Client.T1[5]));
                        }
                        else
                        {
                            eligibleMonths = MathUtil.CFindMin(months,
                                MathUtil.CFindPos(MathUtil.FindMonth(T1Client.T1[5])));
                        }
                    }

                    // Outside bQuebec, or with bNonInvalidRetirement, a T4AP slip with a positive
                    // R[3] caps the count at 12 minus R[3]. This applies when its R[1] is
                    // positive, or its R[6] is positive and the R[6] test is allowed. For example,
                    // R[3] of 5 caps at 7.
                    if (!bQuebec || bNonInvalidRetirement)
                    {
                        for (count = 0; count < T1Client.T4APTable.GroupCount; count++)
                        {
                            if ((T1Client.T4APTable[count].R[6] > decimal.Zero && (!bNonInvalidRetirement || bQuebec)) ||
                                T1Client.T4APTable[count].R[1] > decimal.Zero)
                            {
                                if (T1Client.T4APTable[count].R[3] > 0.00m)
                                {
                                    eligibleMonths = MathUtil.CFindMin(eligibleMonths,
                                        12.00m - T1Client.T4APTable[count].R[3]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In bQuebec without bNonInvalidRetirement, only slips with both R[1] and
                        // R[3] positive cap the count, and disabilityMonths takes R[3] from the
                        // last such slip.
                        for (count = 0; count < T1Client.T4APTable.GroupCount; count++)
                        {
                            if (T1Client.T4APTable[count].R[1] > decimal.Zero &&
                                T1Client.T4APTable[count].R[3] > decimal.Zero)
                            {
                                eligibleMonths = MathUtil.CFindMin(eligibleMonths,
                                    12.00m - T1Client.T4APTable[count].R[3]);
                                disabilityMonths = T1Client.T4APTable[count].R[3];
                            }
                        }
                    }

                    // At exactly 65 the same R[1] and R[3] rule runs again in every case, so
                    // disabilityMonths can be set here outside bQuebec too.
                    if (age == 65)
                    {
                        for (count = 0; count < T1Client.T4APTable.GroupCount; count++)
                        {
                            if (T1Client.T4APTable[count].R[1] > decimal.Zero &&
                                T1Client.T4APTable[count].R[3] > decimal.Zero)
                            {
                                eligibleMonths = MathUtil.CFindMin(eligibleMonths,
                                    12.00m - T1Client.T4APTable[count].R[3]);
                                disabilityMonths = T1Client.T4APTable[count].R[3];
                            }
                        }
                    }

                    // A T2204 opt-out month other than -1 is the final cap; for example, 8 lowers
                    // 12 to 8.
                    int lastMonth = GetOptOutCPPT2204Months(T1Client);
                    if (lastMonth != -1)
                    {
                        eligibleMonths = MathUtil.CFindMin(lastMonth, eligibleMonths);
                    }
                }
                else
                {
                    eligibleMonths = 12.00m;
                }
            }
            else
            {
                eligibleMonths = 0;
            }

            return eligibleMonths;
        }

        /// <summary>
        /// Gets the cpp QPP ratio.
        /// </summary>
        /// <param name="T1Client">The T1 client.</param>
        /// <param name="calculationType">Type of the calculation.</param>
        /// <returns>System.Decimal.</returns>
        public static decimal GetCppQppRatio(T12012Client T1Client, EligibleMonths calculationType)
        {
            // The month count comes from CppQppContributionCalculator for the given calculation
            // type, not from FindEligibleMonths above. 6 months gives 0.5, and 12 gives 1.
            decimal eligibleMonths = new CppQppContributionCalculator(T1Client).FindEligibleMonths(calculationType);
            decimal ratio = eligibleMonths / 12;
            return ratio;
        }

        /// <summary>
        /// Gets the opt out CPPT2204 months.
        /// </summary>
        /// <param name="T1Client">The T1 client.</param>
        /// <returns>System.Int32.</returns>
        public static int GetOptOutCPPT2204Months(T12012Client T1Client)
        {
            // -1 means no opt-out cap. It is returned unless age is 65 through 70, T2204.B[0] is 1
            // and GetElectionMonth gives a positive month.
            int iLastMonth = -1;
            int iRetireMonth = T1Client.GetElectionMonth();
            decimal iAge = MathUtil.FindAge(TaxConstants.S8EligibilityDate, T1Client.T1[5], 21);

            if (iAge >= 65 &&
                iAge <= 70 &&
                T1Client.T2204.B[0] == 1 &&
                iRetireMonth > 0)
            {
                int theMonth = MathUtil.FindMonth(T1Client.T1Info[3]);

                // At 70 the earlier of the T1Info[3] month and the election month wins; at 65 the
                // later one wins; in between, the election month alone is used. For example,
                // T1Info[3] month 4 with election month 7 gives 4 at 70 and 7 at 65.
                if (iAge == 70)
                {
                    iLastMonth = MathUtil.IFindMin(theMonth, iRetireMonth);
                }
                else if (iAge == 65)
                {
                    iLastMonth = MathUtil.IFindMax(theMonth, iRetireMonth);
                }
                else
                {
                    iLastMonth = iRetireMonth;
                }
            }

            return iLastMonth;
        }
        #endregion

        #region Schedule 13
        /// <summary>
        /// Computes the Schedule 13 premium when Schedule13.B[0] is positive, and otherwise clears
        /// its result cells. Both paths set cells 5 and 9 first and end by copying cell 10 to
        /// Schedule1 cell 25.
        /// </summary>
        public static void CalcSchedule13(T12012Client T1Client)
        {
            T1Client.Schedule13.R[5] = TaxConstants.EIMaximumEarnings;

            if (T1Client.T1.B[6] != 6)
            {
                // The rate is stored multiplied by 100 and divided back by 100 when cell 10 is
                // computed. The rate that applies when T1.B[6] is 6 is chosen in the else branch.
                T1Client.Schedule13.R[9] = (TaxConstants.EIPremiumRate * 100);
            }
            else
            {
                T1Client.Schedule13.R[9] = (TaxConstants.QCEIPremiumRate * 100);
            }
            if (T1Client.Schedule13.B[0] > 0)
            {
                // T1EFILE[90] is written first because cell 1 subtracts it from the sum of T1
                // cells 30 and 38 to 46, keeping the linked self-employment amounts out of cell 1.
                T1Client.T1EFILE[90] = CalcNetIncomeFromSelfEmployment(T1Client);

                T1Client.Schedule13.R[1] = MathUtil.CFindPos(T1Client.T1.NCSum([30, 38, 40, 42, 44, 46]) - T1Client.T1EFILE[90]);

                TSingleGroup slip;
                decimal workersTotal = 0;
                decimal otherTotal = 0;
                // T4 slips with B[2] of 0 add their R[7] to otherTotal, which lowers the room in
                // cell 7. All other slips add their R[1] to workersTotal for cell 2.
                for (int I = 0; I < T1Client.T4Table.GroupCount; I++)
                {
                    slip = T1Client.T4Table[I];
                    if (slip.B[2] == 0)
                    {
                        otherTotal += slip.R[7];
                    }
                    else
                    {
                        workersTotal += slip.R[1];
                    }
                }

                T1Client.Schedule13.R[2] = workersTotal;
                T1Client.Schedule13.R[4] = MathUtil.CFindPos(T1Client.Schedule13.Sum(1, 3));
                T1Client.Schedule13.R[6] = otherTotal;
                // For example, a maximum of 40,000 and other earnings of 15,000 leave 25,000 of
                // room; cell 8 is the smaller of that and cell 4.
                T1Client.Schedule13.R[7] = MathUtil.CFindPos(T1Client.Schedule13.R[5] - T1Client.Schedule13.R[6]);
                T1Client.Schedule13.R[8] = MathUtil.CFindMin(T1Client.Schedule13.R[4], T1Client.Schedule13.R[7]);
                // The premium is cell 8 times the stored rate over 100, through CDollar, limited
                // to EIMaximumPremiums. For example, 10,000 at a stored rate of 2 gives 200.
                T1Client.Schedule13.R[10] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.Schedule13.R[8] * T1Client.Schedule13.R[9] / 100), TaxConstants.EIMaximumPremiums);
                T1Client.T1.R[8] = T1Client.Schedule13.R[10];
            }
            else
            {
                T1Client.T1EFILE[90] = 0.00m;
                // Cells 5 and 9 are not in the clear list and keep the values set above. Cell 10
                // is cleared, and Schedule1 cell 25 then receives that cleared value.
                T1Client.Schedule13.ClearReals([1, 2, 4, 6, 7, 8, 10]);
                T1Client.T1.R[8] = 0.00m;
            }
            T1Client.Schedule1.R[25] = T1Client.Schedule13.R[10];
        }

        /// <summary>
        /// Calculates the net income from self employment.
        /// 
        /// The total of the positive amounts linked from the T2125 and T2121 forms,
        /// each limited to the form's own amount.
        /// </summary>
        /// <param name="T1Client">The T1 client.</param>
        /// <returns>System.Decimal.</returns>
        private static decimal CalcNetIncomeFromSelfEmployment(T12012Client T1Client)
        {
            // A non-positive link total adds nothing, so one form's result never lowers the
            // amounts from other forms. For example, links of 5,000 against a form cell 15 of
            // 3,000 add 3,000.
            decimal result = 0;

            // From all T2125 forms
            for (int i = 0; i < T1Client.T2125.CopyCount; i++)
            {
                // Only T4 slips whose cell 4 is nonzero are summed, over link fields 31 to 33 for
                // T2125 and field 24 for T2121.
                var slips = T1Client.T2125[i].SumLinks(T1Client.T4Table, [31, 32, 33], 
                    slip => slip[4] != decimal.Zero);

                result += slips > decimal.Zero ? MathUtil.CFindMin(T1Client.T2125Client[i][15], slips) : decimal.Zero;
            }

            // From all T2121 forms
            for (int i = 0; i < T1Client.T2121.CopyCount; i++)
            {
                var slips = T1Client.T2121[i].SumLinks(T1Client.T4Table, [24], 
                    slip => slip[4] != decimal.Zero);

                result += slips > decimal.Zero ? MathUtil.CFindMin(T1Client.T2121Client[i][15], slips) : decimal.Zero;
            }

            return result;
        }
        #endregion
    }
}
