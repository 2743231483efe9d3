/*
 * Computes provincial tax figures for Alberta, Saskatchewan and Manitoba by reading and writing
 * numbered fields of the client's form structures (AB428, SK428, SK428MJ, T1237, T1284, T5006,
 * MB428) through static methods that take the client as their first argument. CalcSKTax1 must run
 * before CalcSKTax2: CalcSKTax1 sets SK428[1], [38], [39] and [40], and CalcSKTax2 reads [39] and
 * [40]. CalcSKTax1 calls CalcSK428MJTaxOnTaxableIncome before the farm capital gains credit,
 * because that credit reads SK428MJ[1] or SK428[38]. CalcSKTax2 calls CalcSKT1284 before it reads
 * T1284[1] and [10]. When AMultipleJurisdictions is false, the Alberta and Saskatchewan second
 * passes both store a split-income line result in T1[313], so whichever runs last sets it.
 */
using System;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        // Alberta 428
        public static void CalcABTax2(T12011Client T1Client, bool AMultipleJurisdictions)
        {
            T1Client.AB428[162] = T1Client.AB428NRTC[47];
            T1Client.AB428[36] = CalculateProvincialDividends(T1Client,
                                                             T1Client.ABCredits,
                                                             T1Province.Alberta,
                                                             TaxConstants.ABDividendTaxCreditRate,
                                                             TaxConstants.ABDividendTaxCreditRate2,
                                                             0.0m);
            // Overseas employment credit: the base in AB428[37] is multiplied by the rate in [38]
            // as a percentage. For example, with a base of 1000 and a rate of 35, the product is
            // 350 before CDollar.
            T1Client.AB428[37] = CalcOverseasTaxCredit(T1Client, T1Province.Alberta);
            T1Client.AB428[38] = TaxConstants.ABOverseasEmploymentTaxCreditRate;
            T1Client.AB428[39] = MathUtil.CDollar(T1Client.AB428[37] * (T1Client.AB428[38] / 100));
            // Minimum tax carryover is derived the same way: Schedule1[12] is scaled by the
            // Alberta carryover rate divided by 100 and passed through CDollar.
            T1Client.AB428[40] = T1Client.Schedule1[12];
            T1Client.AB428[41] = TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428[42] = MathUtil.CDollar(T1Client.AB428[40] * (T1Client.AB428[41] / 100));
            T1Client.AB428[43] = T1Client.AB428.NCSum(new int[] {36, 42, 39, 162});
            // Reads AB428[32] as already set by an earlier step and subtracts the credit total
            // from it through CFindPos.
            T1Client.AB428[14] = MathUtil.CFindPos(T1Client.AB428[32] - T1Client.AB428[43]);

            // The additional amount from T691 (T691[134] less T691[114]) is used only when
            // T691[122] is positive. Otherwise AB428[114] is zeroed, so a stale value from an
            // earlier run cannot carry into [46].
            if (T1Client.T691[122] > 0)
            {
                T1Client.AB428[114] = MathUtil.CFindPos(T1Client.T691[134] - T1Client.T691[114]);
            }
            else
            {
                T1Client.AB428[114] = 0;
            }
            T1Client.AB428[115] = TaxConstants.ABMinimumTaxCarryOverRate;
            // CSafeDivide divides by a constant 100, so the product becomes a percentage. For
            // example, 2000 × 35 gives 70000, and 70000 / 100 is 700.
            T1Client.AB428[46] = MathUtil.CSafeDivide(T1Client.AB428[114] * T1Client.AB428[115], 100);
            T1Client.AB428[47] = T1Client.AB428.NCSum(new int[] {14, 46});

            if (T1Client.T1.B[6] == (byte) 2 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.AB428[15] = ProvincialFTC(T1Client,
                                                  ((TSingleGroup) T1Client.T2203Income[1])[4],
                                                  T1Client.AB428.NCSum(new int[] {47, 36, 39}),
                                                  AMultipleJurisdictions);
            }
            else
            {
                T1Client.AB428[15] = 0;
            }
            T1Client.AB428[44] = MathUtil.CFindPos(T1Client.AB428[47] - T1Client.AB428[15]);

            // Column 19 of the T5013 table is summed into AB428[17] only under the same T1.B[6]
            // value of 2. AB428[19] then adds the fields Sum(17, 18) covers.
            if (T1Client.T1.B[6] == (byte) 2)
            {
                T1Client.AB428[17] = SumT5013Table(T1Client, 19);
            }
            else
            {
                T1Client.AB428[17] = 0;
            }
            T1Client.AB428[19] = T1Client.AB428.Sum(17, 18);
            T1Client.AB428[23] = ProvincialPoliticalContributionTaxCredit(T1Client,
                                                                         T1Client.ABCreditsPoliticalAnnual,
                                                                         TaxConstants.ABPoliticalContributions,
                                                                         T1Client.AB428[19],
                                                                         TaxConstants.ABPoliticalFirstLimit,
                                                                         TaxConstants.ABPoliticalSecondLimit,
                                                                         TaxConstants.ABPoliticalMaximium);
            T1Client.AB428[54] = ProvincialPoliticalContributionTaxCredit(T1Client,
                                                                         T1Client.ABCreditsPoliticalSenatorial,
                                                                         TaxConstants.ABPoliticalContributions,
                                                                         T1Client.AB428[50],
                                                                         TaxConstants.ABPoliticalFirstLimit,
                                                                         TaxConstants.ABPoliticalSecondLimit,
                                                                         TaxConstants.ABPoliticalMaximium);
            T1Client.AB428[55] = MathUtil.CFindMin(T1Client.AB428.NCSum(new int[] {23, 54}),
                                                  MathUtil.CDollar(TaxConstants.ABPoliticalMaximium * 2));
            T1Client.AB428[45] = MathUtil.CFindPos(T1Client.AB428[44] - T1Client.AB428[55]);

            // The royalty rebate and AB428[16] are set only in the single-jurisdiction case. Under
            // multiple jurisdictions, [8] and [16] keep whatever values they held before, and
            // ProvincialSplitLine428 is not called.
            if (!AMultipleJurisdictions)
            {
                T1Client.AB428[164] = TaxConstants.ABRoyaltyTaxRebate;
                // AB428[163] is taken as already entered and scaled by the rebate rate as a
                // percentage.
                T1Client.AB428[8] = T1Client.AB428[163] * T1Client.AB428[164] / 100;
                T1Client.AB428[16] = MathUtil.CFindPos(T1Client.AB428[45] - T1Client.AB428[8]);
            }
            if (!AMultipleJurisdictions)
            {
                // Combines the split income amount in AB428[31], rate table group 2 R[1], the
                // foreign tax credit and the net tax in [16] into the value stored in T1[313].
                decimal dTemp1 = ProvincialSplitLine428(T1Client,
                                                        T1Province.Alberta,
                                                        T1Client.AB428[31],
                                                        ((TSingleGroup) T1Client.T1206RateTable[2]).R[1],
                                                        T1Client.AB428[15],
                                                        T1Client.AB428[16],
                                                        100);
                T1Client.T1[313] = dTemp1;
            }
        }



        // Saskatchewan 428MJ
        public static void CalcSK428MJTaxOnTaxableIncome(T12011Client T1Client, T1Province Province)
        {
            // Copies the taxable income that CalcSKTax1 placed in SK428[1], so it is only correct
            // after that line has run. The result goes through the same Saskatchewan brackets into
            // the separate SK428MJToni table.
            T1Client.SK428MJ[0] = T1Client.SK428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.SK428MJ[0],
                                            T1Client.SK428MJToni,
                                            TaxConstants.SKTaxIncomeThreshold,
                                            TaxConstants.SKTaxTaxOnIncomeThreshold,
                                            TaxConstants.SKTaxRates);
            // The tax on taxable income is the sum of slip column 6 in the bracket table filled by
            // CalcTaxOnTaxableIncome.
            T1Client.SK428MJ[1] = T1Client.SK428MJToni.SumSlips(6);
        }

        // Saskatchewan farm and small business capital gains tax credit
        public static bool CalcSKFarmAndSmallBusinessCapitalGainsTaxCredit(T12011Client T1Client, bool MultipleJurisdictions)
        {
            // Fills T1237 line by line. Each step reads fields set just above, so the statements
            // cannot be reordered.
            T1Client.T1237[1] = TaxConstants.TaxYear;
            T1Client.T1237[2] = T1Client.T1[133];
            
            // Capital gains table rows with code 14 are subtracted below
            decimal Sum = 0;
            // Only rows whose B[0] equals 14 contribute their R[17] value. An empty table leaves
            // Sum at 0, and nothing is subtracted.
            for (int i = 0; i < T1Client.CapGainsTable.GroupCount; i++)
            {
                if (((TSingleGroup) T1Client.CapGainsTable[i]).B[0] == 14)
                {
                    Sum += ((TSingleGroup) T1Client.CapGainsTable[i]).R[17];
                }
            }
            
            T1Client.T1237[3] = T1Client.Schedule3.NCSum(new int[] { 2, 11, 21 }) - MathUtil.CDollar(Sum); // Subtract the net allowable capital loss

            // The T2017 amounts are added to the Schedule 3 figure, and 50 percent of the total is
            // taken in T1237[7]. For example, a total of 10000 gives 5000.
            T1Client.T1237[4] = T1Client.T2017.NCSum(new int[] {6, 12});
            T1Client.T1237[5] = T1Client.T1237.Sum(3, 4);
            T1Client.T1237[6] = 50;
            T1Client.T1237[7] = MathUtil.CDollar(T1Client.T1237[5] * T1Client.T1237[6] / 100);
            // The same positive Schedule3[100] amount is written into both T1237[8] and T1237[11].
            // It then feeds two separate subtotals, [9] and [12].
            StructUtil.AssignValues(new StructUtil.TValueRef[] {StructUtil.ValueRef(T1Client.T1237, 8), StructUtil.ValueRef(T1Client.T1237, 11)},
                                    MathUtil.CFindPos(T1Client.Schedule3[100]));
            T1Client.T1237[9] = T1Client.T1237.Sum(7, 8);
            T1Client.T1237[10] = MathUtil.CFindPos(T1Client.T1[33]);
            T1Client.T1237[12] = T1Client.T1237.Sum(10, 11);
            T1Client.T1237[13] = MathUtil.CFindPos(T1Client.T1[128]);
            T1Client.T1237[14] = T1Client.T1237[12] - T1Client.T1237[13];
            // The base in T1237[15] is the smaller of the amount from [9] and the income amount in
            // [14]. T1[129] is then subtracted to give [17].
            T1Client.T1237[15] = MathUtil.CFindMin(T1Client.T1237[9], T1Client.T1237[14]);
            T1Client.T1237[16] = T1Client.T1[129];
            T1Client.T1237[17] = T1Client.T1237[15] - T1Client.T1237[16];

            // T1237[18] is nonzero only when [17] is positive, T1Info.B[11] is 3 and T1Info.B[28]
            // is 0. In that case it is taxable income from T1237[2] reduced by [17].
            if (T1Client.T1237[17] > 0 && T1Client.T1Info.B[11] == 3 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.T1237[18] = MathUtil.CFindPos(T1Client.T1237[2] - T1Client.T1237[17]);
            }
            else
            {
                T1Client.T1237[18] = 0;
            }
            // Tax on the reduced income uses the Saskatchewan brackets, but with its own table
            // T1237TONI so it does not overwrite SK428Toni.
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.T1237[18],
                                            T1Client.T1237TONI,
                                            TaxConstants.SKTaxIncomeThreshold,
                                            TaxConstants.SKTaxTaxOnIncomeThreshold,
                                            TaxConstants.SKTaxRates);
            T1Client.T1237[19] = T1Client.T1237TONI.SumSlips(6);
            // The excluded amount is taxed at the first Saskatchewan bracket rate. For example,
            // with 10000 at a rate of 11, [22] is 1100.
            T1Client.T1237[20] = MathUtil.CFindPos(T1Client.T1237[17]);
            T1Client.T1237[21] = TaxConstants.SKTaxRates[0];
            T1Client.T1237[22] = MathUtil.CDollar(T1Client.T1237[20] * T1Client.T1237[21] / 100);
            T1Client.T1237[23] = T1Client.T1237.NCSum(new int[] {19, 22});

            // The comparison tax comes from SK428MJ[1] under multiple jurisdictions, otherwise
            // from SK428[38]. It is 0 when T1237[18] is not positive, so the credit below also
            // comes out through CFindPos of a non-positive difference.
            if (T1Client.T1237[18] > 0)
            {
                if (MultipleJurisdictions)
                {
                    T1Client.T1237[24] = T1Client.SK428MJ[1];
                }
                else
                {
                    T1Client.T1237[24] = T1Client.SK428[38];
                }
            }
            else
            {
                T1Client.T1237[24] = 0;
            }
            T1Client.T1237[25] = T1Client.T1237[23];
            // The credit is the provincial tax in [24] less the recomputed tax in [25], stored at
            // the TPF1YStringLengthMax index that CalcSKTax1 and CalcSKTax2 read back.
            T1Client.T1237[TPF1YStringLengthMax] = MathUtil.CFindPos(T1Client.T1237[24] - T1Client.T1237[25]);

            bool outbool;
            // The method reports whether that credit field is positive. CalcSKTax1 stores the
            // answer as 1 or 0 through Convert.ToByte.
            if (T1Client.T1237[TPF1YStringLengthMax] > 0)
                outbool = true;
            else
                outbool = false;

            return outbool;
        }

        // Saskatchewan 428
        public static void CalcSKTax1(T12011Client T1Client, bool MultipleJurisdictions)
        {
            // Saskatchewan tax on taxable income: T1[133] is run through the bracket tables, and
            // the slip column 6 total lands in SK428[38].
            T1Client.SK428[1] = T1Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.SK428[1],
                                            T1Client.SK428Toni,
                                            TaxConstants.SKTaxIncomeThreshold,
                                            TaxConstants.SKTaxTaxOnIncomeThreshold,
                                            TaxConstants.SKTaxRates);
            T1Client.SK428[38] = T1Client.SK428Toni.SumSlips(6);

            // The multiple-jurisdiction figure must exist before the farm credit runs, because
            // that credit reads SK428MJ[1] when MultipleJurisdictions is true.
            if (MultipleJurisdictions)
            {
                CalcSK428MJTaxOnTaxableIncome(T1Client, T1Province.Saskatchewan);
            }

            // The farm and small business credit runs only when T1.B[6] is 3 and T1Info.B[28] is
            // 0. Otherwise both the credit line and the T1237.B[0] flag are reset to 0.
            if (T1Client.T1.B[6] == (byte) 3 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.T1237.B[0] = Convert.ToByte(CalcSKFarmAndSmallBusinessCapitalGainsTaxCredit(T1Client, MultipleJurisdictions));
                T1Client.SK428[2] = T1Client.T1237[TPF1YStringLengthMax];
            }
            else
            {
                T1Client.SK428[2] = 0;
                T1Client.T1237.B[0] = (byte) 0;
            }
            // SK428[40] is the net tax after the farm credit plus the split income tax from rate
            // table group 3 R[0]. CalcSKTax2 subtracts the non-refundable credits from this value.
            T1Client.SK428[3] = MathUtil.CFindPos(T1Client.SK428[38] - T1Client.SK428[2]);
            T1Client.SK428[39] = ProvincialSplitIncomeTax(T1Client, T1Province.Saskatchewan, ((TSingleGroup) T1Client.T1206RateTable[3]).R[0]);
            T1Client.SK428[40] = T1Client.SK428.NCSum(new int[] {3, 39});
        }


        // Saskatchewan T1284
        public static void CalcSKT1284(T12011Client T1Client)
        {
            //Check Residents of Saskatchewan
            if (T1Client.T1Info.B[11] == 3 && T1Client.T1Info.B[28] == 0)
            {
                //Calculate Federal Tools Tax Credit
                T1Client.T1284[0] = TaxConstants.TaxYear;
                // Copies identifying strings from T1Calc and T1Info. T1Calc.S[2] fills both S[0]
                // and S[4].
                T1Client.T1284.S[0] = T1Client.T1Calc.S[2];
                T1Client.T1284.S[4] = T1Client.T1Calc.S[2];
                T1Client.T1284.S[1] = T1Client.T1Info.S[1];
                T1Client.T1284.S[2] = T1Client.T1Calc.S[4];

                T1Client.T1284[19] = T1Client.T1Info[7];
                // Each loop copies a four-element constant table into four consecutive fields,
                // offsetting the index by the loop's start. For example, i = 4 reads element 2 of
                // the entry tool allowance table.
                for (int i = 2; i <= 5; i++)
                {
                    T1Client.T1284[i] = TaxConstants.T1284SaskToolsG1EntryToolAllowance[i - 2];
                }
                for (int i = 6; i <= 9; i++)
                {
                    T1Client.T1284[i] = TaxConstants.T1284SaskToolsG1EntryCredit[i - 6];
                }
                for (int i = 11; i <= 14; i++)
                {
                    T1Client.T1284[i] = TaxConstants.T1284SaskToolsG1MaintenanceAmount[i - 11];
                }
                for (int i = 15; i <= 18; i++)
                {
                    T1Client.T1284[i] = TaxConstants.T1284SaskToolsG1MaintenanceCredit[i - 15];
                }
                // The first credit in T1284[1] is chosen only when B[8], B[9] and B[10] are all 1
                // and B[2] through B[5] are all 1. Then B[1] values 1 to 4 select fields 6 to 9,
                // and any other value gives 0.
                if (T1Client.T1284.B[8] == 1 && T1Client.T1284.B[9] == 1 && T1Client.T1284.B[10] == 1)
                {
                    if (T1Client.T1284.B[2] == 1 && T1Client.T1284.B[3] == 1 && T1Client.T1284.B[4] == 1 && T1Client.T1284.B[5] == 1)
                    {
                        switch (T1Client.T1284.B[1])
                        {
                            case 1:
                                T1Client.T1284[1] = T1Client.T1284[6];
                                break;
                            case 2:
                                T1Client.T1284[1] = T1Client.T1284[7];
                                break;
                            case 3:
                                T1Client.T1284[1] = T1Client.T1284[8];
                                break;
                            case 4:
                                T1Client.T1284[1] = T1Client.T1284[9];
                                break;
                            default:
                                T1Client.T1284[1] = 0;
                                break;
                        }
                    } //end if T1284.B[2] -> [5] == 1
                    else
                    {
                        T1Client.T1284[1] = 0;
                    }
                } //end if T1284.B[8] -> [10] == 1           
                else
                {
                    T1Client.T1284[1] = 0;
                }

                //Calculate Provincial Tools Tax Credit
                if (T1Client.T1284.B[8] == 1 && T1Client.T1284.B[9] == 1)
                {
                    if (T1Client.T1284[1] == 0 && T1Client.T1284.B[6] == 1 && T1Client.T1284.B[7] == 1)
                    {
                        switch (T1Client.T1284.B[1])
                        {
                            case 1:
                                T1Client.T1284[10] = T1Client.T1284[15];
                                break;
                            case 2:
                                T1Client.T1284[10] = T1Client.T1284[16];
                                break;
                            case 3:
                                T1Client.T1284[10] = T1Client.T1284[17];
                                break;
                            case 4:
                                T1Client.T1284[10] = T1Client.T1284[18];
                                break;
                            default:
                                T1Client.T1284[10] = 0;
                                break;
                        }
                    } //end if T1284.B[6] & [7] == 1
                    else
                    {
                        T1Client.T1284[10] = 0;
                    }
                }
                else
                {
                    // If B[8] or B[9] is not 1, both credit fields are cleared, while the copied
                    // tables and strings are kept.
                    T1Client.T1284.ClearReals(new int[] {1, 10});
                }
            } //End if Resident of Saskatchewan
            else
            {
                // Outside the residency test, every real field from 0 to 19 is cleared, along with
                // strings 0, 1, 2 and 4. S[3] is left as it was.
                T1Client.T1284.ClearReals(new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19});
                T1Client.T1284.ClearStrings(new int[] {0, 1, 2, 4});
            }
        }

        // Saskatchewan 428
        public static void CalcSKTax2(T12011Client T1Client, bool AMultipleJurisdictions)
        {
            // Mirrors the Alberta credit steps: the non-refundable credits, dividend credit,
            // overseas credit and minimum tax carryover are summed into SK428[53].
            T1Client.SK428[41] = T1Client.SK428NRTC[47];
            T1Client.SK428[45] = CalculateProvincialDividends(T1Client,
                                                             T1Client.SKCredits,
                                                             T1Province.Saskatchewan,
                                                             TaxConstants.SKDividendTaxCreditRate,
                                                             TaxConstants.SKDividendTaxCreditRate2,
                                                             0.0m);
            T1Client.SK428[46] = CalcOverseasTaxCredit(T1Client, T1Province.Saskatchewan);
            T1Client.SK428[47] = TaxConstants.SKOverseasEmploymentTaxCreditRate;
            T1Client.SK428[48] = MathUtil.CDollar(T1Client.SK428[46] * (T1Client.SK428[47] / 100));
            T1Client.SK428[49] = T1Client.Schedule1[12];
            T1Client.SK428[50] = TaxConstants.SKMinimumTaxCarryOverRate;
            T1Client.SK428[51] = MathUtil.CDollar(T1Client.SK428[49] * (T1Client.SK428[50] / 100));
            T1Client.SK428[53] = T1Client.SK428.NCSum(new int[] {41, 45, 48, 51});

            // The T691 additional amount is used only when T691[122] is positive, as in the
            // Alberta calculation.
            if (T1Client.T691[122] > decimal.Zero)
            {
                T1Client.SK428[114] = MathUtil.CFindPos(T1Client.T691[134] - T1Client.T691[114]);
            }
            else
            {
                T1Client.SK428[114] = 0;
            }
            T1Client.SK428[115] = TaxConstants.SKMinimumTaxCarryOverRate;
            T1Client.SK428[4] = MathUtil.CSafeDivide(T1Client.SK428[114] * T1Client.SK428[115], 100);
            // Tax after credits is SK428[40], set by CalcSKTax1, less the credit total. The T691
            // amount in [4] is added to it afterward, and the result goes through CDollar.
            T1Client.SK428[TPF1YStringLengthMax] = MathUtil.CFindPos(T1Client.SK428[40] - T1Client.SK428[53]);
            T1Client.SK428[5] = MathUtil.CDollar(T1Client.SK428.NCSum(new int[] {4, TPF1YStringLengthMax}));

            // The foreign tax credit needs T1.B[6] to be 3 and T1Info.B[28] to be 0, and it uses
            // group 2 of T2203Income. SK428[28] then reduces the result by SK428[7], which is read
            // as already entered.
            if (T1Client.T1.B[6] == (byte) 3 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.SK428[27] = ProvincialFTC(T1Client,
                                                  ((TSingleGroup) T1Client.T2203Income[2])[4],
                                                  T1Client.SK428[5],
                                                  AMultipleJurisdictions);
            }
            else
            {
                T1Client.SK428[27] = 0;
            }
            T1Client.SK428[6] = MathUtil.CFindPos(T1Client.SK428[5] - T1Client.SK428[27]);
            T1Client.SK428[28] = MathUtil.CFindPos(T1Client.SK428[6] - T1Client.SK428[7]);

            if (T1Client.T1.B[6] == (byte) 3)
            {
                T1Client.SK428[20] = SumT5013Table(T1Client, 19);
            }
            else
            {
                T1Client.SK428[20] = decimal.Zero;
            }
            T1Client.SK428[55] = T1Client.SK428.Sum(20, 21);
            // Saskatchewan has a single political credit, based on SK428[55]. That is the T5013
            // column 19 amount plus whatever else Sum(20, 21) covers.
            T1Client.SK428[56] = ProvincialPoliticalContributionTaxCredit(T1Client,
                                                                         T1Client.SKCreditsPolitical,
                                                                         TaxConstants.SKPoliticalContributions,
                                                                         T1Client.SK428[55],
                                                                         TaxConstants.SKPoliticalFirstLimit,
                                                                         TaxConstants.SKPoliticalSecondLimit,
                                                                         650);
            T1Client.SK428[57] = MathUtil.CFindPos(T1Client.SK428[28] - T1Client.SK428[56]);

            if (T1Client.T1.B[6] == (byte) 3 && T1Client.T1Info.B[28] == 0)
            {
                // T5006[32] is the overall labour-sponsored credit limit. Each of the two
                // contribution pairs is multiplied by SKLabourSponsoredCredit[0] and capped at
                // SKLabourSponsoredCredit[1]; the T5006[28] amount joins the second pair. The two
                // results are added and capped again at element [1].
                T1Client.T5006[32] = MathUtil.CFindPos(
                                                      MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.Sum(21, 22) * TaxConstants.SKLabourSponsoredCredit[0],
                                                                                         TaxConstants.
                                                                                             SKLabourSponsoredCredit[1]) + MathUtil.
                                                                                                                              CFindMin(T1Client.T5006.Sum(23, 24) * TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28],
                                                                                                                                       TaxConstants.SKLabourSponsoredCredit[1]),
                                                                        TaxConstants.SKLabourSponsoredCredit[1]));

                if (!AMultipleJurisdictions)
                {
                    // The credit from the 23/24 pair plus T5006[28] is taken first. It is capped
                    // at SKLabourSponsoredCredit[1] and at the tax left in SK428[57].
                    T1Client.SK428[29] = 
                                MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.NCSum(new int[] {23, 24})*TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28], 
                                                    TaxConstants.SKLabourSponsoredCredit[1]), T1Client.SK428[57]);
                    // The 21/22 pair credit gets only what is left after [29]: it is limited by
                    // the room remaining in T5006[32] and by the tax remaining after [29], capped
                    // at SKLabourSponsoredCredit[1].
                    T1Client.SK428[30] = 
                                MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.NCSum(new int[] { 21, 22 })*TaxConstants.SKLabourSponsoredCredit[0], 
                                                    MathUtil.CFindPos(T1Client.T5006[32] - T1Client.SK428[29])), 
                                                    MathUtil.CFindMin(MathUtil.CFindPos(T1Client.SK428[57] - T1Client.SK428[29]), 
                                                                                TaxConstants.SKLabourSponsoredCredit[1]) );
                    T1Client.T5006[35] = T1Client.SK428.NCSum(new int[] { 29, 30 });
                    // The claimed total is capped at SKLabourSponsoredCredit[1]. T5006[35] holds
                    // the uncapped sum of the same two lines.
                    T1Client.SK428[31] = MathUtil.CFindMin(T1Client.SK428.Sum( 29, 30 ), TaxConstants.SKLabourSponsoredCredit[1] );
                    // T5006[38] is the unused part of the credit. It is the smaller of the
                    // per-field credits on fields 22 and 24 and the total computed credit less
                    // what SK428[31] claimed, capped at SKLabourSponsoredCredit[1].
                    T1Client.T5006[38] = MathUtil.CFindMin(
                                MathUtil.CFindMin( MathUtil.CFindMin(T1Client.T5006[22]*TaxConstants.SKLabourSponsoredCredit[0],
                                                        TaxConstants.SKLabourSponsoredCredit[1]) + MathUtil.CFindMin(T1Client.T5006[24]*TaxConstants.SKLabourSponsoredCredit[0],
                                                            TaxConstants.SKLabourSponsoredCredit[1]) ,
                                                                MathUtil.CFindPos(T1Client.T5006.NCSum( new int[] { 21, 22 })*TaxConstants.SKLabourSponsoredCredit[0] + 
                                                                    T1Client.T5006.NCSum( new int[] { 23, 24 })*TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28] - T1Client.SK428[31] )),
                                                                        TaxConstants.SKLabourSponsoredCredit[1]);
                }

            }
            // T1284 must be recomputed here because the tools credits in T1284[1] and [10] are
            // copied into SK428 just below.
            CalcSKT1284(T1Client);
            // The closing lines run only when T2203[6] is zero. Otherwise SK428[61] through [172],
            // including the SK428[32] used by the split-line call, keep their prior values.
            if (T1Client.T2203[6] == decimal.Zero)
            {
                T1Client.SK428[61] = MathUtil.CFindPos(T1Client.SK428[57] - T1Client.SK428[31]);
                T1Client.SK428[116] = T1Client.T1284[1];
                T1Client.SK428[117] = T1Client.T1284[10];
                T1Client.SK428[13] = T1Client.SK428.NCSum(new int[] { 10, 117 });
                // The federal tools credit in [116] is added to [13], which is field 10 plus the
                // provincial tools credit. That total is subtracted from the tax remaining after
                // the labour-sponsored credit.
                T1Client.SK428[119] = T1Client.SK428.NCSum(new int[] { 116, 13 });
                T1Client.SK428[120] = MathUtil.FindPos(T1Client.SK428[61] - T1Client.SK428[119]);
                T1Client.SK428[171] = T1Client.SK428[120];
                // The sum of SK428[67] and [168] is written into both [169] and [170]. [169]
                // reduces the net tax in [32], while [172] keeps the part of [170] that [171] does
                // not cover.
                StructUtil.Assign2Values(T1Client.SK428, 169, T1Client.SK428, 170, T1Client.SK428.NCSum(new int[] {67, 168}));
                T1Client.SK428[32] = MathUtil.CFindPos(T1Client.SK428[120] - T1Client.SK428[169]);
                T1Client.SK428[172] = MathUtil.CFindPos(T1Client.SK428[170] - T1Client.SK428[171]);
            }

            if (!AMultipleJurisdictions)
            {
                // Uses SK428[39] as the split income tax, rate table group 3 R[1], the foreign tax
                // credit and the net tax in [32], and stores the result in T1[313].
                decimal dTemp1 = ProvincialSplitLine428(T1Client,
                                                        T1Province.Saskatchewan,
                                                        T1Client.SK428[39],
                                                        ((TSingleGroup) T1Client.T1206RateTable[3]).R[1],
                                                        T1Client.SK428[27],
                                                        T1Client.SK428[32],
                                                        100);
                T1Client.T1[313] = dTemp1;
            }
        }

        // Manitoba
        public static void CalcMBTax1(T12011Client T1Client)
        {
            // Manitoba tax on taxable income: T1[133] is run through the Manitoba brackets into
            // MB428Toni, and slip column 6 is totalled into MB428[55].
            T1Client.MB428[1] = T1Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.MB428[1],
                                            T1Client.MB428Toni,
                                            TaxConstants.MBTaxIncomeThreshold,
                                            TaxConstants.MBTaxTaxOnIncomeThreshold,
                                            TaxConstants.MBTaxRates);
            T1Client.MB428[55] = T1Client.MB428Toni.SumSlips(6);
            // The split income tax uses rate table group 4 R[0]. It is added to the bracket tax to
            // give MB428[61].
            T1Client.MB428[60] = ProvincialSplitIncomeTax(T1Client,
                                                         T1Province.Manitoba,
                                                         ((TSingleGroup) T1Client.T1206RateTable[4]).R[0]);
            T1Client.MB428[61] = T1Client.MB428.NCSum(new int[]{55, 60});


        }
    }
}
