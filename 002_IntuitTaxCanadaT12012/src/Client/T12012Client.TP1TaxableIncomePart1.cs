/*
 * Computes part of the TP1 taxable income for a client, working only on the tables held by the
 * T12012Client instance passed in. CalcTP1TaxableIncomePart1 runs only when TP1Calc.B[2] is
 * positive. It calls other calculation steps in a fixed order, copies their results into TP1
 * fields, builds the TP72621 residence and trip amounts from T2222 data, and finishes the TP1[67],
 * TP1[42] and TP1[38] totals. Its two helpers fill TP1OtherDed, and the Indian-deduction helper
 * must run before the workers helper, which reads TP1OtherDed[105] set by the first.
 * CalcTP1NonCapitalLosses, under the same guard, copies opening loss balances from
 * T1NonCapitalLosses and applies them row by row against a shared ceiling, writing applied
 * amounts, balances and totals back into TP1NonCapitalLosses and TP1.
 */
using System.Linq;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        /// <summary>
        /// Nothing is written unless TP1Calc.B[2] is positive. Each loss row uses three indexes:
        /// opening amount, amount applied, and balance left. Three categories are applied against
        /// one ceiling: net capital losses, business investment losses and non-capital losses. The
        /// method ends by setting TP1[76], TP1[84] and TP1[85].
        /// </summary>
        public static void CalcTP1NonCapitalLosses(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            { //TP1NonCaptialLosses
                T1Client.TP1NonCapitalLosses[135] = T1Client.T1NonCapitalLosses[135]; //Row 24, Col 2: LossAfter2005
                T1Client.TP1NonCapitalLosses[1] = T1Client.T1NonCapitalLosses[1]; //Row 25, Col 2: LossAfter6Years
                // The step of 3 visits 5, 8, 11, 14, 17 and 20. For each opening index i, the
                // allocation loop below writes the applied amount to i+1, and the balance loop
                // writes the balance to i+2.
                for (int i = 5; i < 21; i += 3)
                { //Row 26-32, Col 2  {5, 8, 11, 14, 17, 20}
                    T1Client.TP1NonCapitalLosses[i] = T1Client.T1NonCapitalLosses[i];
                }
                T1Client.TP1NonCapitalLosses[41] = T1Client.T1NonCapitalLosses[41]; //Row 39, Col 2: NetCapitalLosses
                for (int i = 45; i < 70; i += 3)
                { //Row 40-48, Col 2  {45, 48, 51, 54, 57, 60, 63, 66, 69}
                    T1Client.TP1NonCapitalLosses[i] = T1Client.T1NonCapitalLosses[i];
                }
                T1Client.TP1NonCapitalLosses[91] = T1Client.T1NonCapitalLosses[91]; //Row 47, Col 2: LossAfter3Years
                for (int i = 95; i < 120; i += 3)
                { //Row 48-56, Col 2 {95, 98, 101, 104, 107, 110, 113, 116, 119}
                    T1Client.TP1NonCapitalLosses[i] = T1Client.T1NonCapitalLosses[i];
                }

                // The sum of TP1 fields 49, 101, 107, 111, 113, 115 and 116, plus
                // TP1Donations[20], is multiplied by the credit rate. The next steps turn the
                // product back into a base by dividing each band's slice by that band's rate.
                // Example: if the product is below TP1LossesToApplyFirstAmount, the base is the
                // product divided by TP1LossesToApplyFirstRate, and the later bands add zero.
                decimal T1LossesToCreditOfferTax = (T1Client.TP1.NCSum(49, 101, 107, 111, 113, 115, 116) + T1Client.TP1Donations[20]) * TaxConstants.TP1LossesToApplyCreditRate;
                decimal T1LossesQCCreditBase = MathUtil.CFindMin((T1LossesToCreditOfferTax), TaxConstants.TP1LossesToApplyFirstAmount) / TaxConstants.TP1LossesToApplyFirstRate;
                // Keeps only the part above the first band. CFindPos floors it at zero, so a small
                // product leaves nothing for the later bands.
                T1LossesToCreditOfferTax = MathUtil.CFindPos(T1LossesToCreditOfferTax - TaxConstants.TP1LossesToApplyFirstAmount);

                // The second band's slice is at most the gap between the first and second amounts.
                T1LossesQCCreditBase += MathUtil.CFindMin((T1LossesToCreditOfferTax), (TaxConstants.TP1LossesToApplySecondAmount - TaxConstants.TP1LossesToApplyFirstAmount)) / TaxConstants.TP1LossesToApplySecondRate;
                // Whatever remains after this subtraction is divided in full by the third rate,
                // with no upper limit.
                T1LossesToCreditOfferTax = MathUtil.CFindPos(T1LossesToCreditOfferTax - (TaxConstants.QCHighBaseAmount - TaxConstants.TP1LossesToApplyFirstAmount));
                T1LossesQCCreditBase += (T1LossesToCreditOfferTax) / TaxConstants.TP1LossesToApplyThirdRate;

                // TP1[153], TP1[154], TP1[162], TP1[208] and TP1ScheduleE[17] are added back after
                // division by the credit rate. TP1ScheduleE[1] is taken off the same way. Each
                // part is rounded by CDollar, and the total is floored at zero.
                T1LossesQCCreditBase = MathUtil.CFindPos(T1LossesQCCreditBase +
                    MathUtil.CDollar((T1Client.TP1.NCSum(153, 154) + T1Client.TP1.PeekR(162) + T1Client.TP1.PeekR(208) + T1Client.TP1ScheduleE.PeekR(17)) / TaxConstants.TP1LossesToApplyCreditRate)
                    - MathUtil.CDollar(T1Client.TP1ScheduleE.PeekR(1) / TaxConstants.TP1LossesToApplyCreditRate));


                decimal MaxLPLDeduction;
                // With the listed bankruptcy choice the ceiling is zero. Given non-negative
                // opening amounts, nothing is then applied and every balance keeps its opening
                // amount.
                if (T1Client.Bankrupt.B[1] != (int)eQuebecBankruptcy.TP1_GRUPOTHERDEDUCTINCOME_BANKRUPT_BAIL)
                {
                    // The ceiling is TP1[71] less the credit base and TP1 fields 75, 79, 81 and
                    // 83, floored at zero. TP1[76] is excluded because this method rewrites it at
                    // the end.
                    MaxLPLDeduction = MathUtil.CFindPos(T1Client.TP1[71] - T1LossesQCCreditBase
                        - T1Client.TP1.NCSum(75, 79, 81, 83));
                }
                else
                {
                    MaxLPLDeduction = 0;
                }

                decimal TP1ActuallyUsedAnyBusinessInvestmentLosses;
                // A field flagged bNON_ZERO becomes a cap. Otherwise the cap is 999999999, so this
                // limit drops out unless amounts exceed it. TP1[76] is rewritten at the end of
                // this method, so the cap uses the value stored when the method starts.
                if ((T1Client.TP1.RF[76] & (uint)eRecordFlag.bNON_ZERO) != 0)
                {
                    TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(T1Client.TP1.PeekR(76));
                }
                else
                {
                    TP1ActuallyUsedAnyBusinessInvestmentLosses = 999999999.0m;
                }

                // The cap for capital losses is T1[44] floored at zero. When
                // TP1NonCapitalLosses[74] is flagged non-zero, that value also limits it. [74] is
                // rewritten later with the total of applied capital losses.
                decimal TaxableCapitalGainsAfterLPL = MathUtil.CFindPos(T1Client.T1[44]);
                if ((T1Client.TP1NonCapitalLosses.RF[74] & (uint)eRecordFlag.bNON_ZERO) != 0)
                {
                    TaxableCapitalGainsAfterLPL = MathUtil.CFindMin(TaxableCapitalGainsAfterLPL, T1Client.TP1NonCapitalLosses.PeekR(74));
                }

                decimal TP1BusinessInvestmentLossDedAct;
                // The same flagged-cap rule applies here to business investment losses through
                // [124], and below to non-capital losses through [25]. Both are totals rewritten
                // near the end.
                if ((T1Client.TP1NonCapitalLosses.RF[124] & (uint)eRecordFlag.bNON_ZERO) != 0)
                {
                    TP1BusinessInvestmentLossDedAct = T1Client.TP1NonCapitalLosses.PeekR(124);
                }
                else
                {
                    TP1BusinessInvestmentLossDedAct = 999999999.0m;
                }

                decimal TP1CurrentYearAnyBusinessInvestmentLosses;
                if ((T1Client.TP1NonCapitalLosses.RF[25] & (uint)eRecordFlag.bNON_ZERO) != 0)
                {
                    TP1CurrentYearAnyBusinessInvestmentLosses = T1Client.TP1NonCapitalLosses.PeekR(25);
                }
                else
                {
                    TP1CurrentYearAnyBusinessInvestmentLosses = 999999999.0m;
                }

                // * 1c Net capital losses for other years,2nd previous year 
                // * 10.MainTP1_2: NCT\STRUCT_FED_TP1_NON_CAPITAL_LOSSES.FRM : CaglGrdR42C1 Formula-TP1Z
                T1Client.TP1NonCapitalLosses[42] = MathUtil.CFindMinList(MaxLPLDeduction, TaxableCapitalGainsAfterLPL,
                                                                TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[41]);

                // Every application follows one pattern. The amount applied is the smallest of the
                // ceiling, the category cap, the used-loss cap and the row's opening amount. It is
                // then subtracted from the three limits it was checked against. Example: ceiling
                // 10000, capital-gains cap 3000 and [41] 5000 give [42] 3000. That leaves a
                // ceiling of 7000 and a capital-gains cap of 0, so later capital rows apply
                // nothing.
                decimal TP1NetCapitalLossesAvailAfterLossCarryover = T1Client.TP1NonCapitalLosses[42];
                MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1NetCapitalLossesAvailAfterLossCarryover);
                TaxableCapitalGainsAfterLPL = MathUtil.CFindPos(TaxableCapitalGainsAfterLPL - TP1NetCapitalLossesAvailAfterLossCarryover);
                TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1NetCapitalLossesAvailAfterLossCarryover);

                //* 1c Allowable business investment loss for other years, 2nd previous year
                //* Row 48, Column 2
                //* 11.MainTP1_3: STRUCT_FED_TP1_NON_CAPITAL_LOSSES-LossGrid(Row47, Col3)
                T1Client.TP1NonCapitalLosses[92] = MathUtil.CFindMinList(MaxLPLDeduction, TP1BusinessInvestmentLossDedAct,
                                                                TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[91]);

                // Business investment losses reduce only their own cap plus the shared ceiling and
                // used-loss cap. They do not reduce TaxableCapitalGainsAfterLPL.
                decimal TP1AllowBizInvsLossAvailAfterLossCarryover = T1Client.TP1NonCapitalLosses[92];
                MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1AllowBizInvsLossAvailAfterLossCarryover);
                TP1BusinessInvestmentLossDedAct = MathUtil.CFindPos(TP1BusinessInvestmentLossDedAct - TP1AllowBizInvsLossAvailAfterLossCarryover);
                TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1AllowBizInvsLossAvailAfterLossCarryover);

                //* Row 24, Column 3
                //*12.MainTP1_4: STRUCT_FED_TP1_NON_CAPITAL_LOSSES-LossGrid(Row24, Col3)
                T1Client.TP1NonCapitalLosses[136] = MathUtil.CFindMinList(MaxLPLDeduction, TP1CurrentYearAnyBusinessInvestmentLosses,
                                                                TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[135]);
                // The three first rows, [41], [91] and [135], are applied in this order before any
                // older row, so they have first claim on the ceiling.
                decimal TP1CurrentYearLossesBalAfterLossCarryover = T1Client.TP1NonCapitalLosses[136];
                MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1CurrentYearLossesBalAfterLossCarryover);
                TP1CurrentYearAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1CurrentYearAnyBusinessInvestmentLosses - TP1CurrentYearLossesBalAfterLossCarryover);
                TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1CurrentYearLossesBalAfterLossCarryover);
                // Each pass i from 1 to 9 takes one row per category. Capital losses go from
                // [42+3i] into [43+3i] (45→46 up to 69→70). Business investment losses go from
                // [92+3i] into [93+3i] (95→96 up to 119→120). For i up to 6, non-capital losses go
                // from [2+3i] into [3+3i] (5→6 up to 20→21).
                for (int i = 1; i < 10; i++)
                {
                    T1Client.TP1NonCapitalLosses[43 + (3 * i)] = MathUtil.CFindMinList(MaxLPLDeduction, TaxableCapitalGainsAfterLPL,
                                                                                TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[42 + (3 * i)]);
                    TP1NetCapitalLossesAvailAfterLossCarryover = T1Client.TP1NonCapitalLosses[43 + (3 * i)];
                    MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1NetCapitalLossesAvailAfterLossCarryover);
                    TaxableCapitalGainsAfterLPL = MathUtil.CFindPos(TaxableCapitalGainsAfterLPL - TP1NetCapitalLossesAvailAfterLossCarryover);
                    TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1NetCapitalLossesAvailAfterLossCarryover);

                    T1Client.TP1NonCapitalLosses[93 + (3 * i)] = MathUtil.CFindMinList(MaxLPLDeduction, TP1BusinessInvestmentLossDedAct,
                                                                                TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[92 + (3 * i)]);
                    TP1AllowBizInvsLossAvailAfterLossCarryover = T1Client.TP1NonCapitalLosses[93 + (3 * i)];
                    MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1AllowBizInvsLossAvailAfterLossCarryover);
                    TP1BusinessInvestmentLossDedAct = MathUtil.CFindPos(TP1BusinessInvestmentLossDedAct - TP1AllowBizInvsLossAvailAfterLossCarryover);
                    TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1AllowBizInvsLossAvailAfterLossCarryover);

                    // On the first pass only, row [1] is applied into [2] before row [5]. Its
                    // balance is later stored at [4], not [3].
                    if (i == 1)
                    {
                        T1Client.TP1NonCapitalLosses[2] = MathUtil.CFindMinList(MaxLPLDeduction, TP1CurrentYearAnyBusinessInvestmentLosses,
                                                                    TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[1]);
                        TP1CurrentYearLossesBalAfterLossCarryover = T1Client.TP1NonCapitalLosses[2];
                        MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1CurrentYearLossesBalAfterLossCarryover);
                        TP1CurrentYearAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1CurrentYearAnyBusinessInvestmentLosses - TP1CurrentYearLossesBalAfterLossCarryover);
                        TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1CurrentYearLossesBalAfterLossCarryover);
                    }

                    // Non-capital rows stop at i = 6 because only the six rows 5 to 20 exist.
                    // Passes 7 to 9 apply only the other two categories.
                    if (i <= 6)
                    {
                        T1Client.TP1NonCapitalLosses[3 + (3 * i)] = MathUtil.CFindMinList(MaxLPLDeduction, TP1CurrentYearAnyBusinessInvestmentLosses,
                                                                                    TP1ActuallyUsedAnyBusinessInvestmentLosses, T1Client.TP1NonCapitalLosses[2 + (3 * i)]);
                        TP1CurrentYearLossesBalAfterLossCarryover = T1Client.TP1NonCapitalLosses[3 + (3 * i)];
                        MaxLPLDeduction = MathUtil.CFindPos(MaxLPLDeduction - TP1CurrentYearLossesBalAfterLossCarryover);
                        TP1CurrentYearAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1CurrentYearAnyBusinessInvestmentLosses - TP1CurrentYearLossesBalAfterLossCarryover);
                        TP1ActuallyUsedAnyBusinessInvestmentLosses = MathUtil.CFindPos(TP1ActuallyUsedAnyBusinessInvestmentLosses - TP1CurrentYearLossesBalAfterLossCarryover);
                    }
                }
                // A balance is the opening amount less the amount applied, floored at zero. The
                // balance for row 1 goes to [4], and [28] is cleared.
                T1Client.TP1NonCapitalLosses[137] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[135] - T1Client.TP1NonCapitalLosses[136]);
                T1Client.TP1NonCapitalLosses[4] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[1] - T1Client.TP1NonCapitalLosses[2]);
                T1Client.TP1NonCapitalLosses[28] = 0;
                // [23], [27] and [29] all receive TP1012A[87]. [23] counts in the non-capital
                // balance total, but not in the opening or applied totals.
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 23), StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 27),
                                            StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 29) }, T1Client.TP1012A[87]);

                // Visits 22, 19, 16, 13, 10 and 7. Each balance comes from the opening amount at
                // i-2 and the applied amount at i-1. Example: [5] 4000 and [6] 1500 give [7] 2500.
                for (int i = 22; i > 6; i -= 3)
                {
                    T1Client.TP1NonCapitalLosses[i] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[i - 2] - T1Client.TP1NonCapitalLosses[i - 1]);
                }


                T1Client.TP1NonCapitalLosses[43] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[41] - T1Client.TP1NonCapitalLosses[42]);
                // The balance of the first capital row is copied to [77]. [72], [76] and [78]
                // receive TP1SelfEmploy[34], and [72] joins the capital balance total.
                T1Client.TP1NonCapitalLosses[77] = T1Client.TP1NonCapitalLosses[43];
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 72), StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 76),
                                            StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 78) }, T1Client.TP1SelfEmploy[34]);

                for (int i = 71; i > 46; i -= 3)
                {
                    // {71, 68, 65, 62, 59, 56, 53, 50, 47}
                    T1Client.TP1NonCapitalLosses[i] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[i - 2] - T1Client.TP1NonCapitalLosses[i - 1]);
                }


                T1Client.TP1NonCapitalLosses[93] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[91] - T1Client.TP1NonCapitalLosses[92]);
                // Business investment rows mirror the capital rows. [127] copies the first
                // balance, and [122], [126] and [128] receive TP1012A[36]. [122] counts in the
                // balance total.
                T1Client.TP1NonCapitalLosses[127] = T1Client.TP1NonCapitalLosses[93];
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 122), StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 126),
                                            StructUtil.ValueRef(T1Client.TP1NonCapitalLosses, 128) }, T1Client.TP1012A[36]);
                // Visits 121 down to 97 and sets the business investment balances from each row's
                // opening and applied amounts.
                for (int i = 121; i > 96; i -= 3)
                {
                    T1Client.TP1NonCapitalLosses[i] = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[i - 2] - T1Client.TP1NonCapitalLosses[i - 1]);
                }

                // Each category has an opening, an applied and a balance total. The non-capital
                // totals go to [24], [25] and the field indexed by TPF1YStringLengthMax.
                T1Client.TP1NonCapitalLosses[24] = T1Client.TP1NonCapitalLosses.NCSum(135, 1, 5, 8, 11, 14, 17, 20);
                T1Client.TP1NonCapitalLosses[25] = T1Client.TP1NonCapitalLosses.NCSum(136, 2, 6, 9, 12, 15, 18, 21);
                T1Client.TP1NonCapitalLosses[TPF1YStringLengthMax] = T1Client.TP1NonCapitalLosses.NCSum(137, 4, 7, 10, 13, 16, 19, 22, 23);
                T1Client.TP1NonCapitalLosses[73] = T1Client.TP1NonCapitalLosses.NCSum(41, 45, 48, 51, 54, 57, 60, 63, 66, 69);
                T1Client.TP1NonCapitalLosses[74] = T1Client.TP1NonCapitalLosses.NCSum(42, 46, 49, 52, 55, 58, 61, 64, 67, 70);
                T1Client.TP1NonCapitalLosses[75] = T1Client.TP1NonCapitalLosses.NCSum(47, 50, 53, 56, 59, 62, 65, 68, 71, 72);
                T1Client.TP1NonCapitalLosses[123] = T1Client.TP1NonCapitalLosses.NCSum(91, 95, 98, 101, 104, 107, 110, 113, 116, 119);
                T1Client.TP1NonCapitalLosses[124] = T1Client.TP1NonCapitalLosses.NCSum(92, 96, 99, 102, 105, 108, 111, 114, 117, 120);
                T1Client.TP1NonCapitalLosses[125] = T1Client.TP1NonCapitalLosses.NCSum(97, 100, 103, 106, 109, 112, 115, 118, 121, 122);
                // TP1[76] adds the three applied totals and [129]. TP1[84] sums TP1 fields 75 to
                // 83 except 80 and 82. TP1[85] is TP1[71] less TP1[84], floored at zero.
                T1Client.TP1[76] = T1Client.TP1NonCapitalLosses.NCSum(25, 74, 124, 129);
                T1Client.TP1[84] = T1Client.TP1.NCSum(75, 76, 77, 78, 79, 81, 83);
                T1Client.TP1[85] = MathUtil.CFindPos(T1Client.TP1[71] - T1Client.TP1[84]);
            }
        } //TP1NonCaptialLosses

        /// <summary>
        /// Sets TP1OtherDed[105] from RL1Summary[15] and [107] from T4E[0]. It totals column 0 of
        /// every TP1OtherDedOtherIndianIncome row and stores that total plus TP1OtherDed.Sum(105,
        /// 109) in [110].
        /// </summary>
        public static void CalcTP1TaxableIncomePart1_CalcTP1IndianDeduction(T12012Client T1Client)
        {
            T1Client.TP1OtherDed[105] = T1Client.RL1Summary[15];
            T1Client.TP1OtherDed[107] = T1Client.T4E[0];

            decimal TP1ArtofOtherIndianIncome = 0;
            // With no rows the group total stays 0.
            for (int i = 0; i < T1Client.TP1OtherDedOtherIndianIncome.GroupCount; i++)
            {
                TP1ArtofOtherIndianIncome = TP1ArtofOtherIndianIncome +
                ((TSingleGroup)T1Client.TP1OtherDedOtherIndianIncome[i]).R[0];
            }

            // AddBlankLine runs after the sum, so any row it adds is not counted in this call's
            // total.
            T1Client.TP1OtherDedOtherIndianIncome.AddBlankLine(new int[1] { 0 }, new int[1] { 0 }, new int[0]);
            // [105] is assigned above, so this sum sees the current RL1Summary value.
            T1Client.TP1OtherDed[110] = TP1ArtofOtherIndianIncome + T1Client.TP1OtherDed.Sum(105, 109);
        }

        /// <summary>
        /// Reads TP1OtherDed[105], so CalcTP1TaxableIncomePart1_CalcTP1IndianDeduction must run
        /// first in the same pass. Fields 106 and 108 are read as they stand.
        /// </summary>
        public static void CalcTP1TaxableIncomePart1_CalcDeductionForWorkers(T12012Client T1Client)
        {
            // TP1[10] and TP1[18] are summed and floored together, while TP1[16] is floored on its
            // own. A negative TP1[16] therefore cannot offset the other two.
            T1Client.TP1OtherDed[96] = MathUtil.CFindPos(T1Client.TP1.NCSum(10, 18)) + MathUtil.CFindPos(T1Client.TP1[16]);

            T1Client.TP1OtherDed[118] = T1Client.RL1Summary[57];
            T1Client.TP1OtherDed[121] = T1Client.TP1OtherDed[118] + T1Client.TP1OtherDed[119] + T1Client.TP1OtherDed[120];

            // The amounts in [118] to [120] reduce the base, and the result is floored at zero.
            T1Client.TP1OtherDed[122] = MathUtil.CFindPos(T1Client.TP1OtherDed[96] - T1Client.TP1OtherDed[121]);
            T1Client.TP1OtherDed[97] = T1Client.TP1OtherIncome[78];
            T1Client.TP1OtherDed[98] = T1Client.TP1OtherIncome[16];
            T1Client.TP1OtherDed[55] = T1Client.TP1OtherIncome[91];
                                                    
            T1Client.TP1OtherDed[99] = MathUtil.CFindPos(T1Client.TP1ScheduleL[9]);
            
            T1Client.TP1OtherDed[100] = T1Client.TP1OtherDed[122] + T1Client.TP1OtherDed.NCSum(97, 98, 99, 55);
            T1Client.TP1OtherDed[101] = T1Client.TP1OtherDed.NCSum(105, 106, 108);
            // [101] sums [105], [106] and [108], and this difference is floored at zero.
            T1Client.TP1OtherDed[102] = MathUtil.CFindPos(T1Client.TP1OtherDed[100] - T1Client.TP1OtherDed[101]);
            // [103] holds 6 as a percentage. [104] is 6% of [102], rounded by CDollar and capped
            // at TaxConstants.TP1DeductionForWorkers. Example: [102] 20000 gives 1200 unless the
            // cap is lower.
            T1Client.TP1OtherDed[103] = 6;
            T1Client.TP1OtherDed[104] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.TP1OtherDed[102] * (T1Client.TP1OtherDed[103] / 100)), TaxConstants.TP1DeductionForWorkers);
        }

        /// <summary>
        /// Runs only when TP1Calc.B[2] is positive. T1Spouse is passed only to CalcInvestments.
        /// </summary>
        public static void CalcTP1TaxableIncomePart1(T12012Client T1Client, T12012Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                CalcLPL(T1Client);
                CalcTP729(T1Client);
                T1Client.TP1[77] = T1Client.TP729.NCSum(27, 88);
                CalcInvestments(T1Client, T1Spouse);
                // TP1[43] and TP1[204], set in this sequence, are read later by the TP72621 income
                // base and by the final TP1 totals, so these steps must stay ahead of them.
                T1Client.TP1[43] = T1Client.TP1ScheduleN[14];
                CalcTP72602(T1Client);
                CalcTP72630(T1Client);
                T1Client.TP1[78] = T1Client.TP7267[130] + T1Client.TP726202[61];
                CalcTP1TaxableIncomePart1_CalcTP1IndianDeduction(T1Client);
                T1Client.TP1[79] = T1Client.TP1OtherDed[110];
                CalcTP1TaxableIncomePart1_CalcDeductionForWorkers(T1Client);
                T1Client.TP1[204] = T1Client.TP1OtherDed[104];

                ///////------ TP1Line197.htm ------ Deduction for rent relating to prescribed new residence -Begin
                T1Client.TP72621.S[0] = T1Client.T1Info.S[4];
                // The strings in S[0] to S[2] come from T1Info.S[4], S[3] and S[1], and [23] is
                // set to TaxConstants.TaxYear on every run.
                T1Client.TP72621.S[1] = T1Client.T1Info.S[3];
                T1Client.TP72621.S[2] = T1Client.T1Info.S[1];
                T1Client.TP72621[23] = TaxConstants.TaxYear;

                // For each residence row, the remote-area table is scanned. A remote row with no
                // link back to the residence table is deleted. A remote row whose linked residence
                // has the current row's SlipNo is kept for reuse.
                TSingleGroup _TP72621RemoteAreaTable = null;
                for (int I = 0; I < T1Client.T2222NewResidenceTable.GroupCount; I++)
                {
                    TSingleGroup _T2222NewResidenceTable;
                    _T2222NewResidenceTable = T1Client.T2222NewResidenceTable[I];

                    TSingleGroup _T2222RemoteAreaTable = null;

                    TSingleGroup TP72621RemoteAreaTable;
                    // The scan runs from the last index down, so DeleteGroup(J) does not shift
                    // rows not yet visited.
                    for (int J = T1Client.TP72621RemoteAreaTable.GroupCount - 1; J >= 0; J--)
                    {
                        _TP72621RemoteAreaTable = T1Client.TP72621RemoteAreaTable[J];
                        TP72621RemoteAreaTable = _TP72621RemoteAreaTable.FindLinkSingle(T1Client.T2222NewResidenceTable);

                        if (TP72621RemoteAreaTable == null)
                        {
                            T1Client.TP72621RemoteAreaTable.DeleteGroup(J);
                        }
                        else
                        {
                            if (_T2222NewResidenceTable.SlipNo == TP72621RemoteAreaTable.SlipNo)
                            {
                                _T2222RemoteAreaTable = _TP72621RemoteAreaTable;
                            }
                        }
                    }

                    // A remote-area row is kept only while residence field [2] or [3] is non-zero.
                    // A missing row is created and linked, and then its amounts and flags are
                    // copied from the residence row on every run.
                    if ((_T2222NewResidenceTable[2] != 0) || (_T2222NewResidenceTable[3] != 0))
                    {
                        if (_T2222RemoteAreaTable == null)
                        {
                            _T2222RemoteAreaTable = T1Client.TP72621RemoteAreaTable.GetBlank();
                            _T2222NewResidenceTable.AddLink(_T2222RemoteAreaTable);
                        }
                        _T2222RemoteAreaTable[0] = _T2222NewResidenceTable[2];
                        _T2222RemoteAreaTable[1] = _T2222NewResidenceTable[3];
                        _T2222RemoteAreaTable.B[2] = _T2222NewResidenceTable.B[0];
                        _T2222RemoteAreaTable.S[3] = _T2222NewResidenceTable.S[0];
                        _T2222RemoteAreaTable.B[1] = _T2222NewResidenceTable.B[1];
                    }
                    else if (_T2222RemoteAreaTable != null)
                    {
                        // When both fields are zero the link is removed, and RemoveUnlinkedGroups
                        // after the loop deals with the unlinked row.
                        _T2222RemoteAreaTable.RemoveLink(_T2222NewResidenceTable);
                    }
                }

                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1] { T1Client.T2222NewResidenceTable }, T1Client.TP72621RemoteAreaTable);
                
                // Day counts are capped at 366, multiplied by TaxConstants.T2222ZoneA and rounded.
                // Example: 400 days counts as 366.
                T1Client.TP72621[0] = MathUtil.CFindMin(366, T1Client.T2222[30]);
                T1Client.TP72621[1] = MathUtil.CDollar(T1Client.TP72621[0] * TaxConstants.T2222ZoneA);
                T1Client.TP72621[2] = MathUtil.CFindMin(366, T1Client.T2222[32]);
                T1Client.TP72621[3] = MathUtil.CDollar(T1Client.TP72621[2] * TaxConstants.T2222ZoneA);
                T1Client.TP72621[4] = T1Client.TP72621.NCSum(1, 3);
                T1Client.TP72621[5] = T1Client.T2222[35];
                // The first part is the total of [1] and [3], less T2222[35], floored at zero.
                T1Client.TP72621[6] = MathUtil.CFindPos(T1Client.TP72621[4] - T1Client.TP72621[5]);
                T1Client.TP72621[7] = MathUtil.CFindMin(366, T1Client.T2222[50]);
                T1Client.TP72621[8] = MathUtil.CDollar(T1Client.TP72621[7] * TaxConstants.T2222ZoneA);
                T1Client.TP72621[9] = MathUtil.CFindMin(366, T1Client.T2222[52]);
                T1Client.TP72621[10] = MathUtil.CDollar(T1Client.TP72621[9] * TaxConstants.T2222ZoneA);
                T1Client.TP72621[11] = T1Client.TP72621.NCSum(8, 10);
                // [12] holds 50 as a percentage, so the second part is half of [11], less
                // T2222[55], floored at zero.
                T1Client.TP72621[12] = 50;
                T1Client.TP72621[13] = MathUtil.CDollar(T1Client.TP72621[11] * (T1Client.TP72621[12] / 100));
                T1Client.TP72621[14] = T1Client.T2222[55];
                T1Client.TP72621[15] = MathUtil.CFindPos(T1Client.TP72621[13] - T1Client.TP72621[14]);
                T1Client.TP72621[16] = T1Client.TP72621[6];
                T1Client.TP72621[17] = T1Client.TP72621[15];
                T1Client.TP72621[18] = T1Client.TP72621.Sum(16, 17);
                // The base is TP1[33] less the deductions later summed into TP1[67], plus TP1[43],
                // floored at zero. TP1[80] is left out because it receives this deduction's own
                // result.
                T1Client.TP72621[19] = MathUtil.CFindPos(T1Client.TP1[33] - T1Client.TP1.NCSum(51, 14, 53, 58, 59, 60, 62, 64, 66, 50, 204, 205) + T1Client.TP1[43]);
                // [20] holds 20 as a percentage. [22] and [30] take the lesser of [18] and 20% of
                // the base. Example: [18] 4000 and a base of 15000 give 3000.
                T1Client.TP72621[20] = 20;
                T1Client.TP72621[21] = MathUtil.CDollar(T1Client.TP72621[19] * (T1Client.TP72621[20] / 100));
                StructUtil.Assign2Values(T1Client.TP72621, 22, T1Client.TP72621, 30, MathUtil.CFindMin(T1Client.TP72621[18], T1Client.TP72621[21]));
                ///////------ TP1Line197.htm ------ Deduction for rent relating to prescribed new residence -End

                T1TaxUtil.LinkAndCopyTables(T1Client.T2222TravelTable, T1Client.TP72621Trip, new int[4] { 1, 2, 3, 4 }, new int[0], new int[1] { 1 }, true, true);
                // Rows of both travel tables are linked and copied into TP72621Trip. Trip rows no
                // longer linked to either table are passed to RemoveUnlinkedGroups.
                T1TaxUtil.LinkAndCopyTables(T1Client.T2222MedicalTravelTable, T1Client.TP72621Trip, new int[4] { 1, 2, 3, 4 }, new int[0], new int[1] { 1 }, true, true);
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[2] { T1Client.T2222TravelTable, T1Client.T2222MedicalTravelTable }, T1Client.TP72621Trip);
                for (int I = T1Client.TP72621Trip.GroupCount - 1; I >= 0; I--)
                {
                    // The smallest of R[2], R[3] and R[4] goes to R[5] when B[1] is 0, otherwise
                    // to R[6]. The other column is zeroed, so each trip counts in one column only.
                    if (((TSingleGroup)T1Client.TP72621Trip[I]).B[1] == 0)
                    {
                        ((TSingleGroup)T1Client.TP72621Trip[I]).R[5] = MathUtil.CFindMin(MathUtil.CFindMin(((TSingleGroup)T1Client.TP72621Trip[I]).R[2], ((TSingleGroup)T1Client.TP72621Trip[I]).R[3]), ((TSingleGroup)T1Client.TP72621Trip[I]).R[4]);
                        ((TSingleGroup)T1Client.TP72621Trip[I]).R[6] = 0;
                    }
                    else
                    {
                        ((TSingleGroup)T1Client.TP72621Trip[I]).R[6] = MathUtil.CFindMin(MathUtil.CFindMin(((TSingleGroup)T1Client.TP72621Trip[I]).R[2], ((TSingleGroup)T1Client.TP72621Trip[I]).R[3]), ((TSingleGroup)T1Client.TP72621Trip[I]).R[4]);
                        ((TSingleGroup)T1Client.TP72621Trip[I]).R[5] = 0;
                    }

                    // B[0] is 1 for a trip linked to the medical travel table and 2 otherwise.
                    if (((TPrimativeGroup)T1Client.TP72621Trip[I]).FindLinkSingle(T1Client.T2222MedicalTravelTable) != null)
                    {
                        ((TSingleGroup)T1Client.TP72621Trip[I]).B[0] = 1;
                    }
                    else
                    {
                        ((TSingleGroup)T1Client.TP72621Trip[I]).B[0] = 2;
                    }
                }

                // The R[5] total counts in full through [25] and [31]. The R[6] total goes to [26]
                // and [32], and only 50% of it counts through [34]. Example: [32] 1000 gives [34]
                // 500.
                StructUtil.Assign2Values(T1Client.TP72621, 25, T1Client.TP72621, 31, T1Client.TP72621Trip.SumSlips(5));
                StructUtil.Assign2Values(T1Client.TP72621, 26, T1Client.TP72621, 32, T1Client.TP72621Trip.SumSlips(6));
                T1Client.TP72621[33] = 50;
                T1Client.TP72621[34] = MathUtil.CDollar(T1Client.TP72621[32] * (T1Client.TP72621[33] / 100));

                // A positive total in column 0 of TP1STransfer sets the deduction in [35] to zero.
                // Otherwise [35] sums [30], [31] and [34].
                if (T1Client.TP1STransfer.SumSlips(0) > 0)
                {
                    T1Client.TP72621[35] = 0;
                }
                else
                {
                    T1Client.TP72621[35] = T1Client.TP72621.NCSum(30, 31, 34);
                }

                T1Client.TP72621[27] = T1Client.T1Info[7];

                // TP1[80] carries the deduction into the TP1[67] total.
                T1Client.TP1[80] = T1Client.TP72621[35];

                T1Client.TP1[67] = T1Client.TP1.NCSum(51, 14, 53, 58, 59, 60, 62, 64, 66, 80, 50, 204, 205);
                // TP1[42] is not floored and can be negative. TP1[68] and TP1[38] both receive
                // TP1[42] plus TP1[43], floored at zero.
                T1Client.TP1[42] = T1Client.TP1[33] - T1Client.TP1[67];
                StructUtil.Assign2Values(T1Client.TP1, 68, T1Client.TP1, 38, MathUtil.CFindPos(T1Client.TP1.NCSum(42, 43)));
            }
        }
    }
}
