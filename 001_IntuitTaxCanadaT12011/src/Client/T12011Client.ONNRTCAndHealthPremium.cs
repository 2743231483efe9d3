/*
 * Runs the ON provincial non-refundable credit steps for one return, or for a pair of spouse
 * returns, and works out a provincial health premium from a banded income table. CalcONNRTC
 * threads a base-tax figure by ref through a fixed series of credit, transfer and tuition steps,
 * so each step sees what earlier steps left of it. When a spouse is present, each step runs once
 * per partner, with the other partner's tables passed in. Only one partner keeps the spouse
 * transfer amount. ProvHealthPremiumCalc fills worksheet entries 117–136 of the provincial group,
 * sets a band code and writes the premium, calling CalcOHP for one bankruptcy status.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using System;
    using System.Collections.Generic;
    using Client = Intuit.Tax.Canada.T1.Client;
    using Group = Intuit.Tax.Engine.Group;
    using ProFileTL.Client;
    using ProFileSupport = Intuit.Tax.ProfileSupport;
    using Util = Intuit.Tax.Engine.Util;

    /// <summary>
    /// Client object for T12011.
    /// </summary>
    public partial class T12011Client : Client.T1Client
        , IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region  method -- CalcONNRTC
        /// <summary>
        /// Perform calculation on CalcONNRTC
        /// </summary>
        /// <param name="T1Client">child data for client.</param>
        /// <param name="T1Spouse">child data for spouse.</param>
        /// <param name="CMultipleJurisdiction">multiple jurisdiction flag for client</param>
        /// <param name="SMultipleJurisdiction">multiple jurisdiction flag for spouse.</param>
        public static void CalcONNRTC(T12011Client T1Client, T12011Client T1Spouse, 
            bool CMultipleJurisdiction, bool SMultipleJurisdiction)
        {
            Decimal TempBaseTaxOH;
            Decimal TempMC;
            Decimal TempMS;

            // Read once here so that both partners and every step below use the same rate and
            // amount tables.
            TaxConstantsBase TaxConstants = T12011Client.TaxConstants;
            // Starting base tax for the client: ON428 entry 35 goes through CMulDiv with 100 and
            // the first ON tax rate, then through CDollar. It is passed by ref to every later
            // client step, so the order of those steps changes the result.
            Decimal NBASETAX = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(T1Client.ON428[35], 100.0m, TaxConstants.ONTaxRates[0]));

            // Without a spouse, every spouse-side argument is null and each step runs once, for
            // the client only.
            if (T1Spouse == null)
            {
                // Part1 runs before Part2 because Part2 reads the ONCredits and ON428NRTC data
                // that Part1 works on.
                CalcProvincialNRTCPart1(T1Client, null, T1Client.ON428NRTC,
                    T1Client.ONCredits, TaxConstants.ONAmounts);

                // Calc NRTC amount based on list of credits.
                CalcProvincialNRTCPart2(T1Client, null, T1Client.ON428NRTC,
                    T1Client.ONCredits, null, T1Client.ONCreditsTable, T1Client.ONCreditsTable2, T1Client.ONCreditsAllowableAmount,
                    null, null, null, null, CMultipleJurisdiction, SMultipleJurisdiction, ref NBASETAX,
                    TaxConstants.ONAmounts, TaxConstants.ONTaxRates, false,
                    ProfileSupport.Province.T1Province.ON, T1Client.T1Info.B[11] == (byte)Client.ResidentialStatus.NonResident);

                // The true flag here matches the flag the spouse path passes for the partner that
                // goes second.
                CalcDependantDisabilityTransfer(T1Client, null, T1Client.ON428NRTC,
                                 T1Client.ONCreditsDisabilityTransferTable,
                                 T1Client.ONCreditsTuitionEducationTable, null, TaxConstants.ONAmounts, ref NBASETAX, true, ProfileSupport.Province.T1Province.ON);

                // Calculate the amount dependant tuition transfer
                CalcDependantTuitionTransfer(T1Client, null, T1Client.ON428NRTC,
                    T1Client.ONCreditsTuitionEducationTable, null, TaxConstants.ONAmounts, ref NBASETAX, true);

                // Calculate the Provincial Tuition/Education
                CalcProvincialTuitionEducation(T1Client, T1Client.ON428NRTC,
                    T1Client.ONS11, ref NBASETAX, TaxConstants.ONAmounts, ProfileSupport.Province.T1Province.ON);

                // Calculate Spouse Transfer Amounts
                TempBaseTaxOH = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.ON428NRTC,
                    T1Client.ONS2, T1Client.ONS2A, T1Client.ONCredits, null, 
                    null, TaxConstants.ONAmounts, ref NBASETAX, ProfileSupport.Province.T1Province.ON);
                // In the single path, the client keeps the whole spouse transfer amount. It is
                // written to ON428NRTC and slot 8 of ONS2, with no comparison step.
                Util.StructUtil.Assign2Values(T1Client.ON428NRTC, TPF1YStringLengthMax, T1Client.ONS2, 8, TempBaseTaxOH);
                // Runs last, after every credit and transfer step has written its value into
                // ON428NRTC.
                FinishProvincialNRTC(T1Client, T1Client.ON428NRTC, T1Client.ONS11);
            }
            else
            {
                // The spouse's own starting base tax, built from the spouse's ON428 entry 35 in
                // the same way as the client's. Each partner's steps change only that partner's
                // figure.
                Decimal NBASETAXSPOUSE = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(
                    Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(T1Spouse.ON428[35], 100.0m, TaxConstants.ONTaxRates[0]));

                // Part1 runs for both partners before either Part2 call, so each Part2 call can
                // read the other partner's Part1 results.
                CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.ON428NRTC,
                    T1Client.ONCredits, TaxConstants.ONAmounts);
                CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.ON428NRTC,
                    T1Spouse.ONCredits, TaxConstants.ONAmounts);

                // Calc NRTC amount based on list of credits.
                CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.ON428NRTC,
                    T1Client.ONCredits, null, T1Client.ONCreditsTable, T1Client.ONCreditsTable2,
                    T1Client.ONCreditsAllowableAmount, T1Spouse.ON428NRTC, T1Spouse.ONCredits,
                    T1Spouse.ONCreditsTable, T1Spouse.ONCreditsTable2, CMultipleJurisdiction, SMultipleJurisdiction,
                    ref NBASETAX, TaxConstants.ONAmounts, TaxConstants.ONTaxRates, false, ProfileSupport.Province.T1Province.ON, T1Client.T1Info.B[11] == (byte)Client.ResidentialStatus.NonResident);

                // Same call as the one above, with the roles swapped and the flag set to true. The
                // client's run therefore sees the spouse's tables before the spouse's own Part2
                // has run, while the spouse's run sees the client's finished Part2 data.
                CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.ON428NRTC,
                    T1Spouse.ONCredits, null, T1Spouse.ONCreditsTable, T1Spouse.ONCreditsTable2,
                    T1Spouse.ONCreditsAllowableAmount, T1Client.ON428NRTC, T1Client.ONCredits,
                    T1Client.ONCreditsTable, T1Client.ONCreditsTable2, CMultipleJurisdiction, SMultipleJurisdiction,
                    ref NBASETAXSPOUSE, TaxConstants.ONAmounts, TaxConstants.ONTaxRates, true, ProfileSupport.Province.T1Province.ON, T1Spouse.T1Info.B[11] == (byte)Client.ResidentialStatus.NonResident);

                // Disability transfers also run client first (flag false), then spouse (flag
                // true). Each call gets the other partner's disability-transfer table.
                CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.ON428NRTC,
                    T1Client.ONCreditsDisabilityTransferTable,
                    T1Client.ONCreditsTuitionEducationTable,
                    T1Spouse.ONCreditsDisabilityTransferTable,
                    TaxConstants.ONAmounts, ref NBASETAX, false, ProfileSupport.Province.T1Province.ON);

                CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.ON428NRTC,
                    T1Spouse.ONCreditsDisabilityTransferTable,
                    T1Spouse.ONCreditsTuitionEducationTable,
                    T1Client.ONCreditsDisabilityTransferTable,
                    TaxConstants.ONAmounts, ref NBASETAXSPOUSE, true, ProfileSupport.Province.T1Province.ON);

                // Calculate the amount dependant tuition transfer
                if (NBASETAX >= NBASETAXSPOUSE)
                {
                    // The partner with the larger remaining base tax runs first, with flag false,
                    // and the other second, with flag true. If the two are equal, the client goes
                    // first. Example: a client with 4000 and a spouse with 2500 means the client
                    // runs first.
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.ON428NRTC,
                        T1Client.ONCreditsTuitionEducationTable,
                        T1Spouse.ONCreditsTuitionEducationTable, TaxConstants.ONAmounts,
                        ref NBASETAX, false);

                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.ON428NRTC,
                        T1Spouse.ONCreditsTuitionEducationTable, T1Client.ONCreditsTuitionEducationTable,
                        TaxConstants.ONAmounts, ref NBASETAXSPOUSE, true);
                }
                else
                {
                    // Spouse has more base tax left, so the order is reversed: the spouse runs
                    // first with flag false.
                    CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.ON428NRTC,
                        T1Spouse.ONCreditsTuitionEducationTable, T1Client.ONCreditsTuitionEducationTable,
                        TaxConstants.ONAmounts, ref NBASETAXSPOUSE, false);

                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.ON428NRTC,
                        T1Client.ONCreditsTuitionEducationTable, T1Spouse.ONCreditsTuitionEducationTable,
                        TaxConstants.ONAmounts, ref NBASETAX, true);
                }

                // Calculate the Provincial Tuition/Education
                CalcProvincialTuitionEducation(T1Client, T1Client.ON428NRTC,
                    T1Client.ONS11, ref NBASETAX, TaxConstants.ONAmounts, ProfileSupport.Province.T1Province.ON);

                // Calculate the Provincial Tuition/Education
                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.ON428NRTC,
                    T1Spouse.ONS11, ref NBASETAXSPOUSE, TaxConstants.ONAmounts, ProfileSupport.Province.T1Province.ON);

                // Calculate Spouse Transfer Amounts
                TempMC = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.ON428NRTC,
                                T1Client.ONS2, T1Client.ONS2A, T1Client.ONCredits, T1Spouse.ON428NRTC,
                                T1Spouse.ONS11, TaxConstants.ONAmounts, ref NBASETAX, ProfileSupport.Province.T1Province.ON);

                // Both spouse transfer amounts are computed before either is stored, because the
                // tie-break below compares the two and zeroes one.
                TempMS = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.ON428NRTC,
                                T1Spouse.ONS2, T1Spouse.ONS2A, T1Spouse.ONCredits, T1Client.ON428NRTC,
                                T1Client.ONS11, TaxConstants.ONAmounts, ref NBASETAXSPOUSE, ProfileSupport.Province.T1Province.ON);

                // Only one partner keeps a spouse transfer amount: the larger one wins. Example:
                // TempMC 500 and TempMS 300 sets TempMS to 0. On a tie, including both at zero,
                // Schedule2 entry 13 decides, then ClientNumber.
                if (TempMC > TempMS)
                {
                    TempMS = 0;
                }
                else if (TempMC < TempMS)
                {
                    TempMC = 0;
                }
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                {
                    // Equal amounts: the partner with the smaller Schedule2 entry 13 keeps the
                    // amount, here the client.
                    TempMS = 0;
                }
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                {
                    TempMC = 0;
                }
                else if (T1Client.ClientNumber == 0)
                {
                    // Complete tie: the return whose ClientNumber is 0 keeps the amount; otherwise
                    // the spouse does.
                    TempMS = 0;
                }
                else
                {
                    TempMC = 0;
                }
                // Both partners get a value through Assign2Values, so the zeroed partner's slot is
                // overwritten with 0 and no earlier value stays behind.
                Util.StructUtil.Assign2Values(T1Client.ON428NRTC, TPF1YStringLengthMax, T1Client.ONS2, 8, TempMC);
                Util.StructUtil.Assign2Values(T1Spouse.ON428NRTC, TPF1YStringLengthMax, T1Spouse.ONS2, 8, TempMS);
                // Each partner's totals are finished only after both spouse transfer values are
                // stored.
                FinishProvincialNRTC(T1Client, T1Client.ON428NRTC, T1Client.ONS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.ON428NRTC, T1Spouse.ONS11);
            }
        }
        #endregion

        #region method -- CalcOHP
        /// <summary>
        /// Returns the health premium for an income from a band table. Income up to the minimum
        /// pays 0. In each sliding band, the premium is the flat amount of the band below plus the
        /// income over the band's start times the band's rate. Between sliding bands there are flat
        /// plateaus, and above the maximum the premium is HealthPremiumMax. The bands are tested in
        /// ascending order, each with its lower bound excluded and its upper bound included.
        /// </summary>
        public static Decimal CalcOHP(Decimal Income, THealthPremiums ProvHealthPrem)
        {
            Decimal OHP;
            // An income exactly equal to the minimum falls here and pays nothing.
            if (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeMinimum)
            {
                OHP = 0.0m;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeMinimum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum))
            {
                // First sliding band, with no flat part. Example: with a minimum of 20000 and a
                // rate of 0.06, an income of 23000 gives 3000 × 0.06 = 180 after CDollar.
                OHP = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((Decimal)(Income - ProvHealthPrem.HealthPremiumtaxableIncomeMinimum)) * ProvHealthPrem.HealthPremiumLevel1Rate);
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum))
            {
                // Flat plateau between the level 1 maximum and the level 2 start: the premium is
                // the level 2 flat amount, whatever the exact income.
                OHP = ProvHealthPrem.HealthPremiumLevel2;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum))
            {
                // CDollar is applied to the rate product alone, before the flat level 2 amount is
                // added. The same pattern holds for levels 3 to 5 below.
                OHP = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((Decimal)(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum)) * ProvHealthPrem.HealthPremiumLevel2Rate) + ProvHealthPrem.HealthPremiumLevel2;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum))
            {
                OHP = ProvHealthPrem.HealthPremiumLevel3;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum))
            {
                OHP = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((Decimal)(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum)) * ProvHealthPrem.HealthPremiumLevel3Rate) + ProvHealthPrem.HealthPremiumLevel3;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum))
            {
                OHP = ProvHealthPrem.HealthPremiumLevel4;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum))
            {
                OHP = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((Decimal)(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum)) * ProvHealthPrem.HealthPremiumLevel4Rate) + ProvHealthPrem.HealthPremiumLevel4;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum))
            {
                OHP = ProvHealthPrem.HealthPremiumLevel5;
            }
            else if ((Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum) && (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeMaximum))
            {
                OHP = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((Decimal)(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum)) * ProvHealthPrem.HealthPremiumLevel5Rate) + ProvHealthPrem.HealthPremiumLevel5;
            }
            else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeMaximum)
            {
                // Above the top of the table, the premium is a fixed cap.
                OHP = ProvHealthPrem.HealthPremiumMax;
            }
            else
            {
                // Reached only when the thresholds do not form an ascending chain, leaving a gap
                // that no branch above covers.
                OHP = 0.0m;
            }

            return OHP;
        }
        #endregion

        #region method -- ProvHealthPremiumCalc
        /// <summary>
        /// Writes the premium worksheet into Prov428. Entry 117 holds the income, B[1] the band
        /// code, entries 118–136 the sliding-band working, entry 3 the premium, entry 177 the
        /// premium on combined income and entry 4 the NCSum of entries 83 and 3. UpperLimit false
        /// forces the premium to 0, except for the listed bankruptcy status.
        /// </summary>
        public static void ProvHealthPremiumCalc(
            Group.TSingleGroup Prov428, Group.TSingleGroup BankruptItem,
            THealthPremiums ProvHealthPrem, Boolean UpperLimit)
        {
            // Income for the premium: Prov428.R[1] plus BankruptItem entry 40.
            Prov428[117] = Prov428.R[1] + BankruptItem[40];
            // Zero income is tested first, so it gets band code 0 rather than 1, even though it is
            // below the minimum.
            if (Prov428[117] == 0.0m)
            {
                Prov428.B[1] = 0;
            }
            else if (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeMinimum)
            {
                // Codes 1 to 5 mark incomes at or below the minimum and the flat plateaus. Code 6
                // marks incomes above the maximum. For each of these, the premium is a fixed
                // amount taken from the table.
                Prov428.B[1] = (byte)1;
            }
            else if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum))
            {
                Prov428.B[1] = (byte)2;
            }
            else if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum))
            {
                Prov428.B[1] = (byte)3;
            }
            else if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum))
            {
                Prov428.B[1] = (byte)4;
            }
            else if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum))
            {
                Prov428.B[1] = (byte)5;
            }
            else if (Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeMaximum)
            {
                Prov428.B[1] = (byte)6;
            }
            else
            {
                // Code 0 also covers incomes inside a sliding band, whose premium has to be worked
                // out in entries 118–136.
                Prov428.B[1] = (byte)0;
            }

            // Only code 0 fills the worksheet. For any other code, all of entries 118–136 are
            // cleared so that no old band values stay.
            if (Prov428.B[1] == 0)
            {
                // At most one of these five range tests can match an ascending table. The bands
                // that do not match are cleared, so only one band total among entries 120, 124,
                // 128, 132 and 136 is non-zero.
                if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeMinimum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum))
                {
                    Prov428[118] = Prov428[117];
                    Prov428[119] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(Prov428[118] - ProvHealthPrem.HealthPremiumtaxableIncomeMinimum);
                    Prov428[120] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Prov428[119] * ProvHealthPrem.HealthPremiumLevel1Rate);
                }
                else
                {
                    Prov428.ClearReals(new int[] { 118, 119, 120 });
                }

                if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum))
                {
                    Prov428[121] = Prov428[117];
                    Prov428[122] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(Prov428[121] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum);
                    // Unlike CalcOHP, the rate product is kept unrounded in entry 123. CDollar is
                    // applied only after adding the flat level 2 amount, so rounding can differ
                    // slightly from CalcOHP.
                    Prov428[123] = Prov428[122] * ProvHealthPrem.HealthPremiumLevel2Rate;
                    Prov428[124] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Prov428[123] + ProvHealthPrem.HealthPremiumLevel2);
                }
                else
                {
                    Prov428.ClearReals(new int[] { 121, 122, 123, 124 });
                }

                if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum))
                {
                    Prov428[125] = Prov428[117];
                    Prov428[126] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(Prov428[125] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum);
                    Prov428[127] = Prov428[126] * ProvHealthPrem.HealthPremiumLevel3Rate;
                    Prov428[128] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Prov428[127] + ProvHealthPrem.HealthPremiumLevel3);
                }
                else
                {
                    Prov428.ClearReals(new int[] { 125, 126, 127, 128 });
                }

                if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum))
                {
                    Prov428[129] = Prov428[117];
                    Prov428[130] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(Prov428[129] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum);
                    Prov428[131] = Prov428[130] * ProvHealthPrem.HealthPremiumLevel4Rate;
                    Prov428[132] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Prov428[131] + ProvHealthPrem.HealthPremiumLevel4);
                }
                else
                {
                    Prov428.ClearReals(new int[] { 129, 130, 131, 132 });
                }

                if ((Prov428[117] > ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum) && (Prov428[117] <= ProvHealthPrem.HealthPremiumtaxableIncomeMaximum))
                {
                    Prov428[133] = Prov428[117];
                    Prov428[134] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(Prov428[133] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum);
                    Prov428[135] = Prov428[134] * ProvHealthPrem.HealthPremiumLevel5Rate;
                    Prov428[136] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Prov428[135] + ProvHealthPrem.HealthPremiumLevel5);
                }
                else
                {
                    Prov428.ClearReals(new int[] { 133, 134, 135, 136 });
                }
            }
            else
            {
                Prov428.ClearReals(new int[] 
                { 118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 129, 130, 131, 132, 133, 134, 135, 136 });
            }

            // The list has one status. Every other bankruptcy status takes the band-code path. The
            // listed status takes the CalcOHP difference path in the else branch.
            if (!new List<Client.BankruptStatus>
            {
                Client.BankruptStatus.MarriedandinaplanofArrangementafterSeptember181992,
            }.Contains((Client.BankruptStatus)BankruptItem.B[1]))
            {
                if (UpperLimit)
                {
                    // Band codes 1–6 take a flat amount from the table. Code 0 sums the worksheet
                    // band totals. With zero income and a non-negative minimum, all bands are
                    // cleared, so that sum is 0.
                    switch (Prov428.B[1])
                    {
                        case 1:
                            Prov428[3] = ProvHealthPrem.HealthPremiumLevel1;
                            break;
                        case 2:
                            Prov428[3] = ProvHealthPrem.HealthPremiumLevel2;
                            break;
                        case 3:
                            Prov428[3] = ProvHealthPrem.HealthPremiumLevel3;
                            break;
                        case 4:
                            Prov428[3] = ProvHealthPrem.HealthPremiumLevel4;
                            break;
                        case 5:
                            Prov428[3] = ProvHealthPrem.HealthPremiumLevel5;
                            break;
                        case 6:
                            Prov428[3] = ProvHealthPrem.HealthPremiumMax;
                            break;
                        default:
                            // Sums the band totals. Since only the matching band is filled and the
                            // others were cleared, the result is that band's premium.
                            Prov428[3] = Prov428.NCSum(new int[] { 120, 124, 128, 132, 136 });
                            break;
                    }
                }
                else
                {
                    // With UpperLimit false, no premium is charged for statuses outside the list,
                    // though the worksheet entries above remain filled.
                    Prov428[3] = 0.0m;
                }

                // On this path, the combined-income premium in entry 177 is the same as the
                // premium in entry 3.
                Prov428[177] = Prov428[3];
            }
            else
            {
                // For the listed status, premium is charged only on the part added over
                // BankruptItem entry 40. Example: if CalcOHP gives 600 on the combined amount and
                // 450 on entry 40 alone, entry 3 becomes 150. UpperLimit plays no part here.
                Decimal N1 = Prov428[1] + BankruptItem[40];
                Decimal N2 = BankruptItem[40];

                // Entry 177 keeps the premium on the combined amount, and entry 3 below keeps only
                // the difference.
                Prov428[177] = CalcOHP(N1, ProvHealthPrem);
                Prov428[3] = Prov428[177] - CalcOHP(N2, ProvHealthPrem);
            }

            // Runs on both paths, after entry 3 is final, so entry 4 always reflects the premium
            // just set.
            Prov428[4] = Prov428.NCSum(new int[] { 83, 3 });
        }
        #endregion
    }
}
