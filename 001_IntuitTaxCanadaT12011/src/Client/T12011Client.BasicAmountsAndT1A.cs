/*
 * Fills derived fields of a tax client's groups in place by copying values between groups and
 * applying caps, rates, floors and CDollar rounding. CalcBasicAmountsPart1 builds credit amounts
 * in T1OtherCredits and Schedule1 from slip summaries and tables. TransferT1032Results moves the
 * T1032 amount between a client and an optional spouse, and CalcT1NetCapitalLosses and the two
 * T657 parts rescale loss and carry-forward figures. CalcT1Schedule5EligibleDependants picks one
 * dependant row, and CalcT1A fills T1A, using T1APlusMinus to split signed amounts.
 * CalcBasicAmountsPart2_CalcT657Part2 reads T657[7], which CalcBasicAmountsPart2_CalcT657Part1
 * writes, so Part1 must run first.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, ProFileTL.Client.IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region Methods

        /// <summary>
        /// calc basic amounts part1
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="T1Spouse"></param>
        /// <param name="Taxpayer"></param>
        public static void CalcBasicAmountsPart1(T12011Client T1Client, T12011Client T1Spouse, bool Taxpayer)
        {
           
            // Starts the chain for T1OtherCredits[42]: this entry holds the total SumT5013Table
            // returns for argument 18, and the next step adds it to entry 41.
            T1Client.T1OtherCredits[40] = SumT5013Table(T1Client , 18);

            // The sum of entries 40 through 41 goes to both Schedule1[121] and T1OtherCredits[42];
            // the tiers below read entry 42, so this must run first.
            StructUtil.Assign2Values(T1Client.Schedule1, 121, T1Client.T1OtherCredits, 42, T1Client.T1OtherCredits.Sum(40, 41));
            // Three tiers, each CDollar-rounded: the first 400 at 75%, the next 350 at 50%, and
            // anything above 750 at 0.333333. For 1000: 300 + 175 + 250 × 0.333333 ≈ 83.33.
            T1Client.T1OtherCredits[43] = MathUtil.CDollar(MathUtil.CFindMin(T1Client.T1OtherCredits[42], 400M) * 0.75M);
            T1Client.T1OtherCredits[44] = MathUtil.CDollar(MathUtil.CFindMin(MathUtil.FindPos(T1Client.T1OtherCredits[42] - 400M), 350M) * 0.5M);
            T1Client.T1OtherCredits[45] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.T1OtherCredits[42] - 750M) * 0.333333M);
            // The tier total is capped at 650. Since the first two tiers give at most 475, the cap
            // is reached once entry 42 is about 1275 (525 at the third-tier rate).
            StructUtil.Assign2Values(T1Client.Schedule1, 122, T1Client.T1OtherCredits, 46, MathUtil.CFindMin(T1Client.T1OtherCredits.Sum(43, 45), 650M));
            
            // A non-zero flag in T1OtherCredits.B[0] selects the full HomeBuyersCredit constant,
            // and zero turns it off.
            if (Convert.ToBoolean(T1Client.T1OtherCredits.B[0]))
            {
                T1Client.T1OtherCredits[30] = TaxConstants.HomeBuyersCredit;
            }
            else
            {
                T1Client.T1OtherCredits[30] = 0;
            }
            // The amount is zeroed under the 90 percent rule unless the residency status in
            // T1Info.B[28] is EnglandFranceIre. Otherwise it is entry 30 minus entry 31, floored
            // at zero. Contains compares the boxed enum by value.
            if (IsSubjectTo90PercentRule(T1Client) && !new ArrayList { TResidencyStatus.EnglandFranceIre }.Contains((TResidencyStatus)T1Client.T1Info.B[28]))
            {
                T1Client.T1OtherCredits[32] = 0;
            }
            else
            {
                T1Client.T1OtherCredits[32] = MathUtil.CFindPos(T1Client.T1OtherCredits[30] - T1Client.T1OtherCredits[31]);
            }

            T1Client.Schedule1[146] = T1Client.T1OtherCredits[32];

            // Copies single figures from each slip summary into T1OtherCredits; these are plain
            // copies with no arithmetic.
            T1Client.T1OtherCredits[60] = T1Client.T4Summary[6];
            T1Client.T1OtherCredits[61] = T1Client.T4ASummary[3];
            // When T1.B[6] is 6, only T4AOAS[3] is taken; any other value adds entries 3 and 4.
            if (T1Client.T1.B[6] != 6)
            {
                T1Client.T1OtherCredits[62] = T1Client.T4AOAS.Sum(3, 4);
            }
            else
            {
                T1Client.T1OtherCredits[62] = T1Client.T4AOAS[3];
            }

            T1Client.T1OtherCredits[63] = T1Client.T4APSummary[4];
            T1Client.T1OtherCredits[28] = T1Client.T4ARCASummary[5];
            T1Client.T1OtherCredits[65] = T1Client.T4RIFSummary[5];
            T1Client.T1OtherCredits[66] = T1Client.T4RSPSummary[6];
            T1Client.T1OtherCredits[67] = T1Client.T4E.NCSum(new int[] { 2, 7 });

            // Sets the flag to 1 unless T1Info.B[28] is 3, or it is 1 and NonResident.PeekR(3) is
            // below 90. The flag gates the prorated amount below and the block that sets
            // T1OtherCredits[20] and [21].
            T1Client.T1Calc.B[1] = Convert.ToByte((T1Client.T1Info.B[28] != 3) && !((T1Client.T1Info.B[28] == 1) && T1Client.NonResident.PeekR(3) < 90m));

            if (Convert.ToBoolean(T1Client.T1Calc.B[1]))
            {
                // Prorates BasicPersonalAmount twice, by T1Calc.R[3] and by R[4], each over
                // DaysInYear, with rounding only at the end. If both equal DaysInYear the full
                // amount results; if one is half the year, half.
                T1Client.Schedule1[94] = MathUtil.CDollar((TaxConstants.BasicPersonalAmount * T1Client.T1Calc.R[3] / TaxConstants.DaysInYear) * T1Client.T1Calc.R[4] / TaxConstants.DaysInYear);
            }
            else
            {
                T1Client.Schedule1[94] = 0;
            }

            // Requires Schedule1.B[3] to be exactly 1 and the client to be outside the 90 percent
            // rule.
            if (T1Client.Schedule1.B[3] == 1 && !IsSubjectTo90PercentRule(T1Client) )
            {
                T1Client.Schedule1[148] = TaxConstants.VolunteerFireFightersAmount;
            }
            else
            {
                T1Client.Schedule1[148] = 0;
            }

            if (IsSubjectTo90PercentRule(T1Client))
            {
                T1Client.Schedule1[131] = 0;
            }
            else
            {
                // Takes the smaller of T1[20] + T1[22] and CanadaEmploymentAmount less Bankrupt
                // entries 78 through 79, floored at zero. If the Bankrupt sum exceeds the
                // constant, the result is 0.
                T1Client.Schedule1[131] = MathUtil.FindMin(
                    T1Client.T1[20] + T1Client.T1[22],
                    MathUtil.CFindPos(MathUtil.CDollar(TaxConstants.CanadaEmploymentAmount - T1Client.Bankrupt.Sum(78, 79))));
            }

            // When the flag is 0, T1OtherCredits[20] and [21] are not written here and keep their
            // earlier values.
            if ( Convert.ToBoolean(T1Client.T1Calc.B[1]))
            {
                T1Client.T1OtherCredits[20] = T1Client.T1[26];
                // If T1Calc.R[0] is at least 65 and either T1Info.R[4] is zero or FindAge from
                // R[4] and R[3] gives at least 65, the whole T4RSPSummary[0] is used. Otherwise
                // only the rows flagged in B[0] are summed.
                if (T1Client.T1Calc.R[0] >= 65 && (T1Client.T1Info.R[4] == 0 ||
                            MathUtil.FindAge(T1Client.T1Info.R[4], T1Client.T1Info.R[3], 21) >= 65))
                {
                    T1Client.T1OtherCredits[21] = T1Client.T4RSPSummary[0];
                }
                else
                {
                    var Block = 0M;
                    for (int Index1 = 0; Index1 < T1Client.T4RSPTable.GroupCount; Index1 += 1)
                    {
                        if (((TSingleGroup)T1Client.T4RSPTable[Index1]).B[0] > 0)
                        {
                            Block += ((TSingleGroup)T1Client.T4RSPTable[Index1]).R[0];
                        }
                    }

                    T1Client.T1OtherCredits[21] = Block;
                }

            }

            // Sums four T1OtherDed entries in the order given, and skips none of them.
            T1Client.T1OtherCredits[23] = T1Client.T1OtherDed.NCSum(new int[] { 51, 54, 18, 55 });
            T1Client.T1OtherCredits[24] = T1Client.T1OtherIncome[100];
            var StaticBlock = 0M;
            var ATotal = 0M;
            // Collects R[8] and R[7] from T4RIF rows with a positive R[1]. A row counts when
            // T1Info.R[3] is nonzero and earlier than TaxConstants.Age65BirthDate, or when the
            // row's own B[0] is 1.
            for (int Index1 = 0; Index1 < T1Client.T4RIFTable.GroupCount; Index1 += 1)
            {
                TSingleGroup T4RIFRow = T1Client.T4RIFTable[Index1];
                if (T4RIFRow.R[1] > 0)
                {
                    if (T1Client.T1Info.R[3] != 0 && T1Client.T1Info.R[3] < TaxConstants.Age65BirthDate ||
                        T4RIFRow.B[0] == 1)
                    {
                        StaticBlock += T4RIFRow.R[8];
                        ATotal += T4RIFRow.R[7];
                    }
                }
            }

            // Both the first branch and the inner under-65 branch give StaticBlock plus the
            // smaller of ATotal and T1RRSPDeduction.R[5]. The RRIFRate formula applies only when
            // the end-of-year age is below 65 and the age from T1Info.R[4] is 65 or more.
            if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info.R[3], 21) >= 65)
            {
                T1Client.T1OtherCredits[9] = StaticBlock +
                                             MathUtil.CFindMin(ATotal, T1Client.T1RRSPDeduction.R[5]);
            }
            else
            {
                if (MathUtil.FindAge(T1Client.T1Info.R[4], T1Client.T1Info.R[3], 21) < 65)
                {
                    T1Client.T1OtherCredits[9] = StaticBlock +
                        MathUtil.CFindMin(ATotal, T1Client.T1RRSPDeduction.R[5]);
                }
                else
                {
                    T1Client.T1OtherCredits[9] = MathUtil.CFindPos(TaxConstants.RRIFRate * (T1Client.T4RIFSummary.R[1] - T1Client.T1OtherIncome.R[56]));
                }

            }

            // Entry 25 totals deductions 23, 24 and 9. Entry 22 is entry 20 less that total,
            // floored at zero, and is then added to entry 21.
            T1Client.T1OtherCredits[25] = T1Client.T1OtherCredits.NCSum(new int[] { 23, 24, 9 });
            T1Client.T1OtherCredits[22] = MathUtil.CFindPos(T1Client.T1OtherCredits[20] - T1Client.T1OtherCredits[25]);
            T1Client.T1OtherCredits[TPF1YStringLengthMax] = T1Client.T1OtherCredits[22] + T1Client.T1OtherCredits[21];

            // Runs only when IsNotFilingQuebec holds; otherwise T1OtherCredits[116] and
            // T1EFILE[12] and [13] are left as they were.
            if (IsNotFilingQuebec(T1Client))
            {
                T1Client.T1OtherCredits[116] = T1Client.T4Summary[42] + T1Client.T4E[6];
                T1Client.T1EFILE[12] = T1Client.T1OtherCredits[116];

                var ACommQCamt = 0M;
                foreach (TExpandingGroupRow Row1 in T1Client.T4ETable)
                {
                    // Adds column 1 of each T4E row whose column 6 is positive; rows with zero or
                    // negative column 6 add nothing.
                    ACommQCamt += ((TSingleGroup)Row1)[6] > 0 ? ((TSingleGroup)Row1)[1] : 0;
                }
                T1Client.T1EFILE[13] = T1Client.T4Summary[43] + ACommQCamt;
            }
        }
        /// <summary>
        /// GetIncomeTaxForVariablePensionBenefit
        /// </summary>
        /// <param name="T1Client"></param>
        /// <returns></returns>
        private static decimal GetIncomeTaxForVariablePensionBenefit(T12011Client T1Client)
        {
            // Sums column 3 over T4A rows whose column 42 is positive, and returns 0 when there
            // are no rows or none qualify.
            var Result = 0M;
            foreach (TExpandingGroupRow Row1 in T1Client.T4ATable)
            {
                if (((TSingleGroup)Row1)[42] > 0)
                {
                    Result += ((TSingleGroup)Row1)[3];
                }
            }

            return Result;
        }
        /// <summary>
        /// transfer T1032 results
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="T1Spouse"></param>
        public static void TransferT1032Results(T12011Client T1Client, T12011Client T1Spouse)
        {
            // With a spouse, each person's own T1 fields are set first. Each Schedule2 then takes
            // the other person's T1[52] and T1[137], so the cross-copies read the values just
            // written.
            if (T1Spouse != null)
            {
                // B[0] equal to 1 puts the T1032[7] amount in T1[137] and zeroes T1[52]; any other
                // value does the reverse. Exactly one of the two fields holds the amount.
                if (T1Client.T1032.B[0] == 1)
                {
                    T1Client.T1[137] = T1Client.T1032[7];
                    T1Client.T1[52] = 0;
                }
                else
                {
                    T1Client.T1[52] = T1Client.T1032[7];
                    T1Client.T1[137] = 0;
                }

                if (T1Spouse.T1032.B[0] == 1)
                {
                    T1Spouse.T1[137] = T1Spouse.T1032[7];
                    T1Spouse.T1[52] = 0;
                }
                else
                {
                    T1Spouse.T1[52] = T1Spouse.T1032[7];
                    T1Spouse.T1[137] = 0;
                }

                T1Client.Schedule2[33] = T1Spouse.T1[52];
                T1Client.Schedule2[38] = T1Spouse.T1[137];

                T1Spouse.Schedule2[33] = T1Client.T1[52];
                T1Spouse.Schedule2[38] = T1Client.T1[137];
            }
            else
            {
                // Without a spouse, Schedule2 receives the client's own amount. When B[0] is 1 it
                // lands in Schedule2[33] beside T1[137]; otherwise it lands in Schedule2[38]
                // beside T1[52].
                if (T1Client.T1032.B[0] == 1)
                {
                    T1Client.T1[137] = T1Client.T1032[7];
                    T1Client.T1[52] = 0;
                    T1Client.Schedule2[33] = T1Client.T1032[7];
                    T1Client.Schedule2[38] = 0;
                }
                else
                {
                    T1Client.T1[137] = 0;
                    T1Client.T1[52] = T1Client.T1032[7];
                    T1Client.Schedule2[33] = 0;
                    T1Client.Schedule2[38] = T1Client.T1032[7];
                }
            }
        }
        /// <summary>
        /// calc T1 net capital losses
        /// </summary>
        /// <param name="T1Client"></param>
        public static void CalcT1NetCapitalLosses(T12011Client T1Client)
        {
            // Entry 5 totals the raw amounts. Entries 6 to 29 convert each amount by its own ratio
            // before entry 10 totals the converted values.
            T1Client.T1NetCapitalLosses[5] = T1Client.T1NetCapitalLosses.NCSum(new int[] { 1, 2, 3, 4, 26, 27 });
            T1Client.T1NetCapitalLosses[6] = MathUtil.CDollar(T1Client.T1NetCapitalLosses[1] * 1.0M);
            T1Client.T1NetCapitalLosses[7] = MathUtil.CDollar(T1Client.T1NetCapitalLosses[2] * 1.0M);
            // Scales by 300/400, so 1000 becomes 750. The next line scales by 200/300, so 900
            // becomes 600.
            T1Client.T1NetCapitalLosses[8] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[3], 300.0M, 400.0M));
            T1Client.T1NetCapitalLosses[9] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[4], 200.0M, 300.0M));
            // Scales by 100 over twice entry 38. With entry 38 at 50 the amount is unchanged; at
            // 25 it doubles.
            T1Client.T1NetCapitalLosses[28] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[26], 100.0M, 2.0M * T1Client.T1NetCapitalLosses[38]));
            T1Client.T1NetCapitalLosses[29] = T1Client.T1NetCapitalLosses[27];

            T1Client.T1NetCapitalLosses[10] = T1Client.T1NetCapitalLosses.NCSum(new int[] { 6, 7, 8, 9, 28, 29 });

            // Takes amounts from T657 entries 160, 162, 165, 168 and 57, so those T657 values must
            // be set before this runs.
            T1Client.T1NetCapitalLosses[40] = T1Client.T657[160];
            T1Client.T1NetCapitalLosses[41] = T1Client.T657[162];
            T1Client.T1NetCapitalLosses[43] = T1Client.T657[165];
            T1Client.T1NetCapitalLosses[36] = T1Client.T657[168];

            // Applies the same ratios as entries 8, 9 and 28 to the T657-sourced amounts: 0.3/0.4,
            // 0.2/0.3, and 100 over twice entry 38.
            T1Client.T1NetCapitalLosses[42] = MathUtil.CDollar(T1Client.T1NetCapitalLosses[41] * 0.3M / 0.4M);
            T1Client.T1NetCapitalLosses[44] = MathUtil.CDollar(T1Client.T1NetCapitalLosses[43] * 0.2M / 0.3M);
            T1Client.T1NetCapitalLosses[37] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1NetCapitalLosses[36], 100.0M, 2.0M * T1Client.T1NetCapitalLosses[38]));
            T1Client.T1NetCapitalLosses[49] = T1Client.T657[57];

            // The converted total is floored at zero, and entry 46 is entry 1 less that total,
            // also floored at zero.
            T1Client.T1NetCapitalLosses[45] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses.NCSum(new int[] { 40, 42, 44, 37, 49 }));
            T1Client.T1NetCapitalLosses[46] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[1] - T1Client.T1NetCapitalLosses[45]);
        }
        /// <summary>
        /// calc T1 Schedule5 eligible dependants
        /// </summary>
        /// <param name="Schedule5"></param>
        /// <param name="DependantTable"></param>
        /// <param name="EndOfTaxYear"></param>
        /// <param name="MaritalStatusChange"></param>
        public static void CalcT1Schedule5EligibleDependants(TSingleGroup Schedule5, TExpandingGroup DependantTable, decimal EndOfTaxYear, decimal MaritalStatusChange)
        {
            Schedule5[1] = MaritalStatusChange;
            // Walks backward from the last row to the last row whose B[2] is nonzero; Index ends
            // at -1 when no row is flagged.
            int Index = DependantTable.GroupCount - 1;

            while (Index >= 0 && ((TSingleGroup)DependantTable[Index]).B[2] == 0)
            {
                Index -= 1;
            }

            // Only that last flagged row is considered. If its R[1] is after EndOfTaxYear, an
            // earlier flagged row is not tried and the fields are cleared instead.
            if (Index >= 0 && (((TSingleGroup)DependantTable[Index]).R[1] <= EndOfTaxYear))
            {
                TSingleGroup Row1 = DependantTable[Index];
                Schedule5.S[4] = Row1.S[2];
                Schedule5.S[5] = Row1.S[1];
                // Builds the address text from six of the row's string fields in the order given
                // to CreateAddress.
                Schedule5.S[6] = T1TaxUtil.CreateAddress(Row1.S[5], Row1.S[10], Row1.S[6], Row1.S[7], Row1.S[8], Row1.S[9]);
                Schedule5[19] = Row1[1];
                Schedule5.B[1] = Row1.B[1];
                Schedule5[20] = Row1[2];
                Schedule5.S[7] = Row1.S[4];
                Schedule5.B[0] = Row1.B[4];
                Schedule5.B[2] = 1;
                Schedule5.B[3] = Row1.B[0];
            }
            else
            {
                Schedule5.ClearStrings(new int[] { 4, 5, 6, 7 });
                Schedule5.ClearReals(new int[] { 19, 20 });
                Schedule5.B[0] = 0;
                Schedule5.B[1] = 0;
                Schedule5.B[2] = 0;
            }
        }
        /// <summary>
        /// T1APlusMinus
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="Number"></param>
        /// <param name="Index1"></param>
        /// <param name="Index2"></param>
        public static void T1APlusMinus(T12011Client T1Client, decimal Number, int Index1, int Index2)
        {
            // Splits a signed amount into two non-negative fields: 250 gives 250 and 0, and -250
            // gives 0 and 250. At most one of the two is nonzero.
            T1Client.T1A[Index1] = MathUtil.CFindPos(Number);
            T1Client.T1A[Index2] = MathUtil.CFindPos(-Number);
        }

        /// <summary>
        /// calc T1 A
        /// </summary>
        /// <param name="T1Client"></param>
        public static void CalcT1A(T12011Client T1Client)
        {
            // Only the second name part is trimmed before joining; the combined address text below
            // is passed through StrNormalize.
            T1Client.T1A.S[0] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4].Trim();
            T1Client.T1A.S[1] = T1Client.T1Info.S[1];
            T1Client.T1A.S[2] = StrUtil.StrNormalize(T1Client.T1Calc.S[8] + " " + T1Client.T1Info.S[8] + ", " + T1Client.T1Info.S[9] + " " + T1Client.T1Info.FormatS[10]);
            // In this case the negative part of the difference is dropped and T1A[3] is forced to
            // zero, rather than being moved to T1A[3] as T1APlusMinus would do.
            if (T1Client.T1.NCSum(new int[] { 20, 22 }) == 0 && T1Client.T4Summary[15] > 0)
            {
                T1Client.T1A[2] = MathUtil.CFindPos(
                    T1Client.T1.NCSum(new int[] { 20, 22 }) - T1Client.T1.NCSum(new int[] { 103, 106, 115, 136 }));
                T1Client.T1A[3] = 0;
            }
            else
            {
                T1APlusMinus(T1Client,
                             T1Client.T1.NCSum(new int[] { 20, 22 }) - T1Client.T1.NCSum(new int[] { 103, 106, 115, 136 }),
                             2, 3);
            }

            // The first sum less T1[113], three T1OtherDed entries and PeekR(29) is split into
            // T1A[4] and T1A[5] by sign.
            T1APlusMinus(T1Client,
                         T1Client.T1.NCSum(new int[] { 28, 29 }) -
                         (T1Client.T1[113] + T1Client.T1OtherDed.NCSum(new int[] { 26, 28, 32 }) + T1Client.T1OtherDed.PeekR(29)),
                         4, 5);
            T1APlusMinus(T1Client, T1Client.T1[30] - T1Client.T1[114], 6, 7);
            T1APlusMinus(T1Client, T1Client.T1[32], 8, 9);
            T1APlusMinus(T1Client, T1Client.T1[38], 10, 11);
            T1APlusMinus(T1Client, T1Client.T1[40], 12, 13);
            T1APlusMinus(T1Client, T1Client.T1[42], 14, 15);
            T1APlusMinus(T1Client, T1Client.T1[44], 16, 17);
            T1APlusMinus(T1Client, T1Client.T1[46], 18, 19);
            // T1A[20] keeps only a positive T1[33], while T1A[22] copies T1[50] including its
            // sign.
            T1Client.T1A[20] = MathUtil.CFindPos(T1Client.T1[33]);
            T1Client.T1A[22] = T1Client.T1[50];
            T1Client.T1A[83] = T1Client.T657[119];

            T1Client.T1A[140] = T1Client.T1SelfEmploy[17];
            // Entry 144 totals entries 141 through 143, and entry 145 is entry 140 less that
            // total, floored at zero.
            T1Client.T1A[144] = T1Client.T1A.Sum(141, 143);
            T1Client.T1A[145] = MathUtil.CFindPos(T1Client.T1A[140] - T1Client.T1A[144]);
            T1Client.T1A[150] = T1Client.T1Info[7];
            T1Client.T1A.S[6] = T1Client.T1Info.S[11];
        }

        /// <summary>
        /// calc basic amounts part2
        /// </summary>
        /// <param name="T1Client"></param>
        public static void CalcBasicAmountsPart2_CalcT657Part1(T12011Client T1Client)
        {

            // Halves the summed amount for R[2], and floors R[2] plus R[3] at zero for R[4]. For
            // example, R[1] = 1000 and R[3] = -200 give R[2] = 500 and R[4] = 300.
            T1Client.T657.R[1] = T1Client.Schedule3.NCSum(new int[] { 2, 11, 21 }) + T1Client.T2017.NCSum(new int[] { 6, 12 });
            T1Client.T657.R[2] = MathUtil.CDollar(T1Client.T657.R[1] / 2M);
            T1Client.T657.R[3] = T1Client.Schedule3.R[100];
            T1Client.T657.R[4] = MathUtil.CFindPos(T1Client.T657.NCSum(new int[] { 2, 3 }));
            T1Client.T657.R[5] = T1Client.Schedule3.R[108];
            T1Client.T657.R[59] = MathUtil.CFindPos(T1Client.Schedule3.R[15]);
            T1Client.T657.R[63] = MathUtil.CDollar(T1Client.T657.R[59] / 2M);
            // R[67] may be negative because it is not floored; the floor applies to R[67] plus
            // R[14] in R[6], and R[7] is the smaller of R[4] and R[6].
            T1Client.T657.R[67] = T1Client.T657.R[5] - T1Client.T657.R[63];
            T1Client.T657.R[14] = T1Client.T657.R[3];
            T1Client.T657.R[6] = MathUtil.CFindPos(T1Client.T657.NCSum(new int[] { 67, 14 }));
            T1Client.T657.R[7] = MathUtil.CFindMin(T1Client.T657.R[4], T1Client.T657.R[6]);
        }
        /// <summary>
        /// calc basic amounts part2
        /// </summary>
        /// <param name="T1Client"></param>
        public static void CalcBasicAmountsPart2_CalcT657Part2(T12011Client T1Client)
        {
            // Each entry gets CalcCapGainsCFWDYear over its own group of year labels, always with
            // a final argument of 0.
            T1Client.T657[50] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1985", "1986", "1987", "1988", "1989", "1990", "1991" }, 0);
            T1Client.T657[51] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1992", "1993" }, 0);
            T1Client.T657[52] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1994" }, 0);
            T1Client.T657[53] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1995" }, 0);
            T1Client.T657[54] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1996", "1997", "1998", "1999" }, 0);
            T1Client.T657[167] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "2000" }, 0);
            T1Client.T657[49] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "2001" }, 0);
            // This group also adds T657[7], which CalcBasicAmountsPart2_CalcT657Part1 writes.
            // Entry 24 then totals all eight carry-forward entries.
            T1Client.T657[69] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010" }, 0) + T1Client.T657[7];
            T1Client.T657[24] = T1Client.T657.NCSum(new int[] { 50, 51, 52, 53, 54, 49, 69, 167 });
        }
        #endregion
    }
}
