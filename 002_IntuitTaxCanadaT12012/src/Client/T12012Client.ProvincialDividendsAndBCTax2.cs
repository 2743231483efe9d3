/*
 * Computes a province's dividend credit, an overseas credit share, a provincial FTC amount spread
 * over each T2036 copy, the full BC tax chain, political contribution credits, a BC mining
 * flow-through amount and a split-income provincial tax, all by reading and writing indexed fields
 * on the client's groups. CalcBCTax2 is the main path: it calls CalculateProvincialDividends
 * (which writes the rates, then runs DividendCalcForProvinces), CalcOverseasTaxCredit and
 * ProvincialFTC, and stores each result in BC428 or BCCredits before later lines read it. Each
 * method writes fields that its later steps read, so the order of assignments matters. A field
 * read before it is written here keeps whatever the group already held.
 */
using ProFileTL.Field;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        /// <summary>
        /// Works only on ProvCredits fields 80 to 90, so the caller must fill the amounts 80, 83
        /// and 84 and the rates 81, 85 and 88 first. Each part is an amount times a percentage over
        /// 100, passed through CDollar: 80 = 1000 and 81 = 10 give 82 from 100. Field 90 adds the
        /// three parts 82, 86 and 89, and CalculateProvincialDividends returns it.
        /// </summary>
        public static void DividendCalcForProvinces(T12012Client T1Client, T1Province AProvince, TSingleGroup ProvCredits)
        {
            ProvCredits.R[82] = MathUtil.CDollar((ProvCredits.R[80] * ProvCredits.R[81]) / 100M);
            ProvCredits.R[86] = MathUtil.CDollar((ProvCredits.R[84] * ProvCredits.R[85]) / 100M);
            // Field 87 is 83 less 84 through FindPos, so the rate in 88 applies to what is left of
            // 83 after 84. For example 83 = 500 and 84 = 300 give 87 = 200.
            ProvCredits.R[87] = MathUtil.FindPos(ProvCredits.R[83] - ProvCredits.R[84]);
            ProvCredits.R[89] = MathUtil.CDollar((ProvCredits.R[87] * ProvCredits.R[88]) / 100M);
            ProvCredits.R[90] = MathUtil.CDollar(ProvCredits.R[82] + ProvCredits.R[86] + ProvCredits.R[89]);
        }


        /// <summary>
        /// Chooses the amounts by province, writes the rates, then runs DividendCalcForProvinces
        /// and returns field 90. The rate arguments cross over: DividendTaxCreditRate2 goes to 81
        /// and 88, DividendTaxCreditRate goes to 85, and DividendTaxCreditRate3 goes to 107 and
        /// 113.
        /// </summary>
        public static decimal CalculateProvincialDividends(T12012Client T1Client, TSingleGroup ProvCredits, T1Province AProvince, decimal DividendTaxCreditRate, decimal DividendTaxCreditRate2, decimal DividendTaxCreditRate3)
        {
            switch (AProvince)
            {
                case T1Province.ON:
                case T1Province.SK:
                case T1Province.MB:
                case T1Province.NB:
                case T1Province.NS:
                case T1Province.PE:
                case T1Province.NL:
                case T1Province.BC:
                case T1Province.AB:
                    // T1[18] picks the layout. When it is zero, the amount goes on 80 and 83/84
                    // are zeroed. When it is positive, 80 is zeroed and 83/84 are filled. A
                    // negative T1[18] passes neither test, so 80, 83 and 84 all become zero.
                    if (T1Client.T1[18] == 0m)
                    {
                        ProvCredits[80] = CalcDividendTaxCredit(T1Client, AProvince);
                    }
                    else
                    {
                        ProvCredits[80] = 0m;
                    }
                    if (T1Client.T1[18] > 0m)
                    {
                        ProvCredits[83] = CalcDividendTaxCredit(T1Client, AProvince);
                        ProvCredits[84] = CalcEligibleDividendTaxCredit(T1Client, AProvince);
                    }
                    else
                    {
                        ProvCredits[83] = 0m;
                        ProvCredits[84] = 0m;
                    }
                    break;
                case T1Province.NU:
                case T1Province.NT:
                case T1Province.YT:
                    // Same split as above, but the amounts come straight from T1 fields 28 and 18
                    // instead of the CalcDividendTaxCredit helpers.
                    if (T1Client.T1[18] == 0m)
                    {
                        ProvCredits[80] = T1Client.T1[28];
                    }
                    else
                    {
                        ProvCredits[80] = 0m;
                    }
                    if (T1Client.T1[18] > 0m)
                    {
                        ProvCredits[83] = T1Client.T1[28];
                        ProvCredits[84] = T1Client.T1[18];
                    }
                    else
                    {
                        ProvCredits[83] = 0m;
                        ProvCredits[84] = 0m;
                    }
                    break;
            }
            // A province not listed in the switch skips the amount assignments, so 80, 83 and 84
            // keep their earlier values when the rates below are applied.
            ProvCredits.R[81] = DividendTaxCreditRate2;
            ProvCredits.R[88] = DividendTaxCreditRate2;
            ProvCredits.R[85] = DividendTaxCreditRate;
            ProvCredits.R[107] = DividendTaxCreditRate3;
            ProvCredits.R[113] = DividendTaxCreditRate3;
            DividendCalcForProvinces(T1Client, AProvince, ProvCredits);
            return ProvCredits[90];
        }

        /// <summary>
        /// Returns Schedule1[13] only when T1Info.B[28] is zero and T1.B[6] holds this province's
        /// enum value. Otherwise it returns zero.
        /// </summary>
        public static decimal CalcOverseasTaxCredit(T12012Client T1Client, T1Province province)
        {
            decimal R = T1Client.T1Info.B[28] == 0
                     && T1Client.T1.B[6] == (int)province
                        ? T1Client.Schedule1[13] : 0;
            return R;
        }
        /// <summary>
        /// Computes one base R, then walks each T2036 copy from last to first, pairing it with the
        /// T2209 and T1FTC copies at the same index. It returns field 10 summed over all T2036
        /// copies, so those three groups are indexed in step by T2036.CopyCount.
        /// </summary>
        public static decimal ProvincialFTC(T12012Client T1Client, decimal ProvincialIncome, decimal ProvincialTax, bool AMultipleJurisdictions)
        {
            decimal R;
            int i;

            TSingleGroup T2036;
            TSingleGroup T2209;
            TSingleGroup T1FTC;
            // With several jurisdictions the base starts from the passed ProvincialIncome;
            // otherwise it starts from T1[120] plus T1OtherDed[12]. Both branches subtract the
            // same T1 and T1OtherDed sums.
            if (AMultipleJurisdictions)
            {
                R = MathUtil.CFindPos(ProvincialIncome - T1Client.T1.NCSum(122, 123, 124, 125, 128, 129) - T1Client.T1OtherDed.NCSum(16, 18, 50, 51, 52, 54, 55, 59, 61));
            }
            else
            {
                R = MathUtil.CFindPos(T1Client.T1[120] + T1Client.T1OtherDed[12] - T1Client.T1.NCSum(122, 123, 124, 125, 128, 129) - T1Client.T1OtherDed.NCSum(16, 18, 50, 51, 52, 54, 55, 59, 61));
            }

            for (i = T1Client.T2036.CopyCount - 1; i >= 0; i--)
            {
                T2036 = T1Client.T2036[i];
                T2209 = T1Client.T2209[i];
                T1FTC = T1Client.T1FTC[i];
                T2036[1] = MathUtil.CFindPos(T1FTC.Sum(75, 78));
                // Field 2 is copied from T2209[6] when T691[122] is zero or T1.B[6] is 1.
                // Otherwise it is T691[109] scaled by 105 over 107, times field 1's share of
                // T691[104] through CSafeDivide.
                if ((T1Client.T691[122] == 0m) || (T1Client.T1.B[6] == 1))
                {
                    T2036[2] = T2209[6];
                }
                else
                {
                    T2036[2] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T691[109], T1Client.T691[105], T1Client.T691[107]) * MathUtil.CSafeDivide(T2036[1], T1Client.T691[104]));
                }
                T2036[5] = MathUtil.CFindPos(T2036[1] - T2036[2]);
                T2036[6] = T2209[2];
                T2036[7] = ProvincialTax;
                T2036[9] = R;
                // Field 9 is written on the line above, so CSDDollar here reads this pass's R and
                // not the value left from an earlier run.
                T2036[8] = MathUtil.CSDDollar((T2036[6] * T2036[7]), T2036[9]);
                // When T1.B[6] is 4, T1Info.B[28] is zero and T691[122] is positive, T2036[10] and
                // T1FTC[82] are both zeroed. Otherwise Assign2Values writes the NCFindMin of
                // fields 5 to 8 into both.
                if ((T1Client.T1.B[6] == 4) && (T1Client.T1Info.B[28] == 0) && (T1Client.T691[122] > 0m))
                {
                    T2036[10] = 0;
                    T1FTC[82] = 0;
                }
                else
                {
                    StructUtil.Assign2Values(T2036, 10, T1FTC, 82, T2036.NCFindMin(5, 8));
                }
                T1FTC[83] = T1FTC.NCSum(80, 82);
                // Clears the Compute flag on T1FTC field 84 by AND-ing it out, before the field is
                // written below.
                T1FTC.AndOrRF(84, ~(FieldFlags.Compute), (FieldFlags)0);
                T1FTC[84] = MathUtil.CFindPos(T1FTC.Sum(75, 78) - T1FTC[83]);
                T1FTC[93] = T1FTC[90];
                T1FTC[94] = MathUtil.CFindPos((T1FTC.NCSum(64, 79)) - T1FTC[93]);
            }
            // Sums field 10 over every T2036 copy; the loop above set it on each copy.
            return T1Client.T2036.SumForms(10);
        }
        /// <summary>
        /// Fills BC428 and BCCredits in a fixed order: dividend credit, overseas share, carry-over
        /// amount, provincial FTC, tax reduction, and finally field 55. Each step reads fields
        /// written earlier in this method, so moving a step changes the results.
        /// </summary>
        public static void CalcBCTax2(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.BC428[36] = T1Client.BC428NRTC[47];
            // The third rate is passed as 0, so BCCredits fields 107 and 113 are written as zero.
            T1Client.BC428[40] = CalculateProvincialDividends(T1Client, T1Client.BCCredits, T1Province.BC, TaxConstants.BCDividendTaxCreditRate, TaxConstants.BCDividendTaxCreditRate2, 0.0m);
            T1Client.BCCredits[39] = MathUtil.CFindPos(T1Client.BC428[33] - T1Client.BC428[36] - T1Client.BC428[40]);
            T1Client.BCCredits[42] = MathUtil.CFindPos(T1Client.Schedule1[7] - T1Client.Schedule1[120] - T1Client.Schedule1[11]);
            T1Client.BCCredits[40] = CalcOverseasTaxCredit(T1Client, T1Province.BC);
            // The overseas share is 39 divided by 42, times 40, rounded with CDollar and stored in
            // both BCCredits[41] and BC428[43]. For example 39 = 2000, 42 = 8000 and 40 = 400 give
            // 100.
            StructUtil.Assign2Values(T1Client.BCCredits, 41, T1Client.BC428, 43, MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.BCCredits[39], T1Client.BCCredits[42]) * T1Client.BCCredits[40]));
            T1Client.BC428[44] = T1Client.Schedule1[12];
            T1Client.BC428[45] = TaxConstants.BCMinimumTaxCarryOverRate;
            // Applies the percentage in 45 to Schedule1[12]: 44 = 1000 and 45 = 30 give 46 = 300
            // before CDollar.
            T1Client.BC428[46] = MathUtil.CDollar(T1Client.BC428[44] * (T1Client.BC428[45] / 100M));
            T1Client.BC428[47] = T1Client.BC428[36] + T1Client.BC428.Sum(40, 46, 3);
            T1Client.BC428[48] = MathUtil.CFindPos(T1Client.BC428[35] - T1Client.BC428[47]);
            // Field 114 is copied from T691[154] only when T691[122] is positive and is cleared
            // otherwise, so field 49 is then derived from the cleared value.
            if (T1Client.T691[122] > 0m)
            {
                T1Client.BC428[114] = T1Client.T691[154];
            }
            else
            {
                T1Client.BC428.ClearReals(114);
            }
            T1Client.BC428[115] = TaxConstants.BCMinimumTaxCarryOverRate;
            T1Client.BC428[49] = MathUtil.CSafeDivide(T1Client.BC428[114] * T1Client.BC428[115], 100M);
            T1Client.BC428[50] = T1Client.BC428.Sum(48, 49);
            // The provincial FTC runs only when T1.B[6] is 1 and T1Info.B[28] is zero. It takes
            // income from the first T2203Income copy and tax from field 48.
            if (T1Client.T1.B[6] == 1 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.BC428[51] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[0])[4], T1Client.BC428[48], AMultipleJurisdictions);
            }
            else
            {
                T1Client.BC428[51] = 0m;
            }
            T1Client.BC428[52] = MathUtil.CFindPos(T1Client.BC428[50] - T1Client.BC428[51]);
            // Fields 61 to 63 are filled only when all three tests pass. T1.B[6] must be 1.
            // T1Info.B[28] must be 0, or 1 with NonResident field 3 or 6 at 90 or more. The
            // Bankrupt status must be neither Discharged nor Dead. Otherwise all three fields are
            // cleared.
            if (T1Client.T1.B[6] == 1
                && ((T1Client.T1Info.B[28] == 0) || (T1Client.T1Info.B[28] == 1 && (T1Client.NonResident[3] >= 90M || T1Client.NonResident[6] >= 90M)))
                && !(T1Client.Bankrupt.B[1] == (int)BankruptStatus.Discharged || T1Client.Bankrupt.B[1] == (int)BankruptStatus.Dead))
            {
                // Both amounts are prorated by T1Calc[3] over DaysInYear. When T1Calc[3] equals
                // DaysInYear the constants pass through unchanged; half the days gives half.
                T1Client.BC428[61] = MathUtil.CDollar(TaxConstants.BCTaxReduction[0] * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                T1Client.BC428[63] = MathUtil.CDollar(TaxConstants.BCTaxReduction[1] * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                T1Client.BC428[62] = T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20) + InitialAdjustNetIncome(T1Client);
            }
            else
            {
                T1Client.BC428.ClearReals(61);
                T1Client.BC428.ClearReals(62);
                T1Client.BC428.ClearReals(63);
            }

            T1Client.BC428[64] = MathUtil.CFindPos(T1Client.BC428[62] - T1Client.BC428[63]);
            T1Client.BC428[65] = TaxConstants.BCTaxReduction[2];
            // Field 66 applies the percentage in 65 to 64, and field 67 is the reduction in 61
            // less 66.
            T1Client.BC428[66] = MathUtil.CDollar((T1Client.BC428[64] * MathUtil.CSafeDivide(T1Client.BC428[65], 100M)));
            // For the two LeavingBC statuses the reduction is also scaled by T1Calc[4] over
            // DaysInYear, with no CDollar after the scaling.
            if (T1Client.Bankrupt.B[1] == (int)BankruptStatus.FullLeavingBC || T1Client.Bankrupt.B[1] == (int)BankruptStatus.PartialLeavingBC)
            {
                T1Client.BC428[67] = MathUtil.CFindPos(T1Client.BC428[61] - T1Client.BC428[66]) * (T1Client.T1Calc[4] / TaxConstants.DaysInYear);
            }
            else
            {
                T1Client.BC428[67] = MathUtil.CFindPos(T1Client.BC428[61] - T1Client.BC428[66]);
            }
            T1Client.BC428[68] = MathUtil.CFindPos(T1Client.BC428[52] - T1Client.BC428[67]);
            // Field 75 is read here but not written in this method, so its value comes from
            // whatever set it before this call.
            T1Client.BC428[55] = MathUtil.CFindPos(T1Client.BC428[68] - T1Client.BC428[75]);
        }

        /// <summary>
        /// With singleColumnMax zero, Prov1stLimit and Prov2ndLimit put the contribution into
        /// exactly one of three tier rows. Each row computes its own credit, and the method returns
        /// column 6 summed over the rows. With a non-zero singleColumnMax only row 0 is used.
        /// </summary>
        public static decimal ProvincialPoliticalContributionTaxCredit(T12012Client T1Client, TExpandingGroup ProvPolitical, TProvincialPoliticalAmounts AProvincialPoliticRates, decimal ProvPoliticalContribution, decimal Prov1stLimit, decimal Prov2ndLimit, decimal maximum, decimal singleColumnMax)
        {

            decimal R;
            if (singleColumnMax == 0)
            {
                ProvPolitical.CheckGroup(3);
                // Row 0 takes the contribution only up to Prov1stLimit, inclusive; above that, its
                // column 0 is zero.
                if (ProvPoliticalContribution <= Prov1stLimit)
                {
                    ((TSingleGroup)ProvPolitical[0]).R[0] = ProvPoliticalContribution;
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[0]).R[0] = 0;
                }

                ((TSingleGroup)ProvPolitical[0]).R[1] = AProvincialPoliticRates.Base1;
                ((TSingleGroup)ProvPolitical[0]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[0]).R[0] - ((TSingleGroup)ProvPolitical[0]).R[1]);
                ((TSingleGroup)ProvPolitical[0]).R[3] = AProvincialPoliticRates.Rate1 * 100M;
                ((TSingleGroup)ProvPolitical[0]).R[4] = ((TSingleGroup)ProvPolitical[0]).R[2] * AProvincialPoliticRates.Rate1;
                ((TSingleGroup)ProvPolitical[0]).R[5] = AProvincialPoliticRates.Credit1;
                // Column 6 adds columns 4 and 5 only when column 4 is non-zero; otherwise the
                // fixed Credit1 in column 5 is not counted. For example R[0] = 300, Base1 = 100,
                // Rate1 = 0.75 and Credit1 = 0 give column 4 = 150 and column 6 = 150.
                if (((TSingleGroup)ProvPolitical[0]).R[4] != 0)
                {
                    ((TSingleGroup)ProvPolitical[0]).R[6] = MathUtil.CDollar(((TSingleGroup)ProvPolitical[0]).NCSum(4, 5));
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[0]).R[6] = 0;
                }

                // Row 1 takes the contribution only when it is above Prov1stLimit and at most
                // Prov2ndLimit.
                if ((ProvPoliticalContribution > Prov1stLimit) && (ProvPoliticalContribution <= Prov2ndLimit))
                {
                    ((TSingleGroup)ProvPolitical[1]).R[0] = ProvPoliticalContribution;
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[1]).R[0] = 0;
                }

                ((TSingleGroup)ProvPolitical[1]).R[1] = AProvincialPoliticRates.Base2;
                ((TSingleGroup)ProvPolitical[1]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[1]).R[0] - ((TSingleGroup)ProvPolitical[1]).R[1]);
                ((TSingleGroup)ProvPolitical[1]).R[3] = AProvincialPoliticRates.Rate2 * 100M;
                ((TSingleGroup)ProvPolitical[1]).R[4] = ((TSingleGroup)ProvPolitical[1]).R[2] * AProvincialPoliticRates.Rate2;
                ((TSingleGroup)ProvPolitical[1]).R[5] = AProvincialPoliticRates.Credit2;
                if (((TSingleGroup)ProvPolitical[1]).R[4] != 0)
                {
                    ((TSingleGroup)ProvPolitical[1]).R[6] = MathUtil.CDollar(((TSingleGroup)ProvPolitical[1]).NCSum(4, 5));
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[1]).R[6] = 0;
                }

                // Row 2 takes any contribution above Prov2ndLimit, and CFindMin caps its column 6
                // at maximum.
                if (ProvPoliticalContribution > Prov2ndLimit)
                {
                    ((TSingleGroup)ProvPolitical[2]).R[0] = ProvPoliticalContribution;
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[2]).R[0] = 0;
                }

                ((TSingleGroup)ProvPolitical[2]).R[1] = AProvincialPoliticRates.Base3;
                ((TSingleGroup)ProvPolitical[2]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[2]).R[0] - ((TSingleGroup)ProvPolitical[2]).R[1]);
                ((TSingleGroup)ProvPolitical[2]).R[3] = AProvincialPoliticRates.Rate3 * 100M;
                ((TSingleGroup)ProvPolitical[2]).R[4] = ((TSingleGroup)ProvPolitical[2]).R[2] * .33333333333333333333333333333M;
                ((TSingleGroup)ProvPolitical[2]).R[5] = AProvincialPoliticRates.Credit3;
                if (((TSingleGroup)ProvPolitical[2]).R[4] != 0)
                {
                    ((TSingleGroup)ProvPolitical[2]).R[6] = MathUtil.CFindMin(MathUtil.CDollar(((TSingleGroup)ProvPolitical[2]).NCSum(4, 5)), maximum);
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[2]).R[6] = 0;
                }
                R = ProvPolitical.SumSlips(6);
            }
            else
            {
                // Single-column mode. Up to singleColumnMax, the contribution itself is returned
                // and row 0 is cleared. Above it, row 0 is computed with Rate1, capped at maximum,
                // and the slip sum is returned.
                ProvPolitical.CheckGroup(0);
                if (ProvPoliticalContribution <= singleColumnMax)
                {
                    R = ProvPoliticalContribution;
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(0);
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(1);
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(2);
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(3);
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(4);
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(5);
                    ((TSingleGroup)ProvPolitical[0]).ClearReals(6);
                }
                else
                {
                    ((TSingleGroup)ProvPolitical[0]).R[0] = ProvPoliticalContribution;
                    ((TSingleGroup)ProvPolitical[0]).R[1] = AProvincialPoliticRates.Base1;
                    ((TSingleGroup)ProvPolitical[0]).R[2] = MathUtil.CFindPos(((TSingleGroup)ProvPolitical[0]).R[0] - ((TSingleGroup)ProvPolitical[0]).R[1]);
                    ((TSingleGroup)ProvPolitical[0]).R[3] = AProvincialPoliticRates.Rate1 * 100M;
                    ((TSingleGroup)ProvPolitical[0]).R[4] = MathUtil.CDollar(((TSingleGroup)ProvPolitical[0]).R[2] * AProvincialPoliticRates.Rate1);
                    ((TSingleGroup)ProvPolitical[0]).R[5] = AProvincialPoliticRates.Credit1;
                    ((TSingleGroup)ProvPolitical[0]).R[6] = MathUtil.CFindMin(((TSingleGroup)ProvPolitical[0]).NCSum(4, 5), maximum);
                    R = ProvPolitical.SumSlips(6);
                }
            }
            return R;
        }
        /// <summary>
        /// Passes singleColumnMax as 0, so every call through this overload takes the three-tier
        /// path.
        /// </summary>
        public static decimal ProvincialPoliticalContributionTaxCredit(T12012Client T1Client, TExpandingGroup ProvPolitical, TProvincialPoliticalAmounts AProvincialPoliticRates, decimal ProvPoliticalContribution, decimal Prov1stLimit, decimal Prov2ndLimit, decimal maximum)
        {
            return ProvincialPoliticalContributionTaxCredit(T1Client, ProvPolitical, AProvincialPoliticRates, ProvPoliticalContribution, Prov1stLimit, Prov2ndLimit, maximum, 0);
        }

        /// <summary>
        /// Builds T1231 from a base of T101Summary[11] plus the T5013 table sum at 41, a rate
        /// percentage, and a credit rounded into fields 2 and 3. It then limits that credit by the
        /// tax payable and returns field 6, which copies field 5 from NCFindMin(4, 17).
        /// </summary>
        public static decimal CalcBCMiningFlowThrough(T12012Client T1Client, decimal BCTaxPayable, bool MultipleJurisdiction)
        {
            T1Client.T1231[16] = TaxConstants.TaxYear;
            T1Client.T1231[0] = MathUtil.CFindPos(T1Client.T101Summary[11] + SumT5013Table(T1Client, 41));
            T1Client.T1231[1] = TaxConstants.BCFlowThroughMiningTaxCreditRate;
            // For example a base of 10000 at rate 20 gives 2000, written to both field 2 and field
            // 3.
            StructUtil.Assign2Values(T1Client.T1231, 2, T1Client.T1231, 3, MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1231[0], T1Client.T1231[1], 100M)));
            T1Client.T1231[17] = T1Client.T1231.NCSum(3, 15);
            // With multiple jurisdictions the limit comes from BC428MJ[44], and the BCTaxPayable
            // argument is not used.
            if (MultipleJurisdiction)
            {
                T1Client.T1231[4] = T1Client.BC428MJ[44];
            }
            else
            {
                T1Client.T1231[4] = BCTaxPayable;
            }
            T1Client.T1231[5] = T1Client.T1231.NCFindMin(4, 17);
            T1Client.T1231[6] = T1Client.T1231[5];
            // The return value is taken here, so the report fields written below do not change it.
            decimal R = T1Client.T1231[6];
            T1Client.T1231[7] = T1Client.T1231[17];
            T1Client.T1231[8] = T1Client.T1231[6];
            // Field 9 is field 17 less the amount used in field 8; field 14 then subtracts the sum
            // of fields 10 to 12 from it.
            T1Client.T1231[9] = MathUtil.CFindPos(T1Client.T1231[7] - T1Client.T1231[8]);
            T1Client.T1231[13] = T1Client.T1231.Sum(10, 12);
            T1Client.T1231[14] = MathUtil.CFindPos(T1Client.T1231[9] - T1Client.T1231[13]);
            T1Client.T1231[19] = T1Client.T1Info[7];
            return R;
        }

        /// <summary>
        /// When T1Info.B[11] equals AProvince, the T1206 lines are written and field 28 is
        /// returned. Otherwise the same steps run on locals without writing T1206, and the larger
        /// of ProvincialTax and the allocated amount is returned.
        /// </summary>
        public static decimal ProvincialSplitLine428(T12012Client T1Client, T1Province AProvince, decimal ASplitIncomeTax, decimal DTCRate, decimal ProvincialFTC, decimal ProvincialTax, decimal Allocation)
        {
            decimal R;
            if (T1Client.T1Info.B[11] == (int)AProvince)
            {
                T1Client.T1206[18] = T1Client.T1206[59];
                T1Client.T1206[19] = DTCRate;
                // For example 18 = 2000 and DTCRate = 10 give 20 = 200.
                T1Client.T1206[20] = MathUtil.CDollar(T1Client.T1206[18] * T1Client.T1206[19] / 100M);
                T1Client.T1206[61] = T1Client.T1206[57];
                T1Client.T1206[62] = ((TSingleGroup)T1Client.T1206RateTable[(int)T1Client.T1Info.B[11]]).R[2];
                T1Client.T1206[63] = MathUtil.CMulDiv(T1Client.T1206[61], T1Client.T1206[62], 100M);
                T1Client.T1206[64] = T1Client.T1206.NCSum(20, 63);
                T1Client.T1206[21] = MathUtil.CFindPos(T1Client.T1206[17] - T1Client.T1206[64]);
                T1Client.T1206[22] = T1Client.T1206[6];
                T1Client.T1206[25] = T1Client.T1206[9];
                T1Client.T1206[23] = ProvincialFTC;
                // Scales the FTC by 22 over 25: 22 = 500, 25 = 2000 and FTC = 400 give 100.
                T1Client.T1206[24] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1206[22], T1Client.T1206[23], T1Client.T1206[25]));
                // Takes the Allocation percentage of what is left of 21 after 24: 1000 with
                // Allocation 50 gives 500.
                T1Client.T1206[TPF1YStringLengthMax] = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CFindPos(T1Client.T1206[21] - T1Client.T1206[24]), Allocation, 100M));
                T1Client.T1206[27] = ProvincialTax;
                // For ON, ON428[3] is added on top of the larger of the two values.
                T1Client.T1206[28] = MathUtil.CFindMax(T1Client.T1206[27], T1Client.T1206[TPF1YStringLengthMax]) + (AProvince == T1Province.ON ? T1Client.ON428[3] : 0m);
                R = T1Client.T1206[28];
            }
            else
            {
                // For other provinces the dividend credit is taken on T1206[0] and subtracted from
                // ASplitIncomeTax. No rate-table term is used here.
                decimal YCDTC = MathUtil.CDollar(T1Client.T1206[0] * DTCRate / 100M);
                decimal L27B = MathUtil.CFindPos(ASplitIncomeTax - YCDTC);
                decimal L31A = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1206[6], ProvincialFTC, T1Client.T1206[9]));
                decimal R24 = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CFindPos(L27B - L31A), Allocation, 100M));
                R = MathUtil.CFindMax(ProvincialTax, R24);
            }
            return R;

        }
    }
}
