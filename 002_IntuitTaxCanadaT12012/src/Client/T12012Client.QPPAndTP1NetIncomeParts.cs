namespace Intuit.Tax.Canada.T12012.Client
{
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Province;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using System;
    using System.Collections;

    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        public static void CalcTP752006(T12012Client T1Client)
        {
            T1Client.TP752006.S[0] = T1Client.T1Info.S[4];
            T1Client.TP752006.S[1] = T1Client.T1Info.S[3];
            T1Client.TP752006.S[2] = T1Client.T1Info.S[1];
            T1Client.TP752006[1] = TaxConstants.DaysInYear;
            // The yearly amount on line 0 is turned into a daily amount; for example 36 500 over
            // 365 days gives 100.
            T1Client.TP752006[2] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[0], T1Client.TP752006[1]));
            T1Client.TP752006[3] = TaxConstants.TP1AdjustmentPerc;
            // Lines 4, 14 and 21 all apply the same adjustment percentage to their daily amounts.
            T1Client.TP752006[4] = MathUtil.CDollar((decimal) ((T1Client.TP752006[2] * T1Client.TP752006[3]) / new decimal(100)));
            T1Client.TP752006[6] = MathUtil.CDollar((decimal) ((T1Client.TP752006[4] * T1Client.TP752006[5]) / new decimal(100)));
            T1Client.TP752006[7] = TaxConstants.TP1AdjustmentRate;
            T1Client.TP752006[8] = T1Client.TP752006[5];
            T1Client.TP752006[9] = MathUtil.CDollar((decimal) ((T1Client.TP752006[7] * T1Client.TP752006[8]) / new decimal(100)));
            T1Client.TP752006[11] = TaxConstants.DaysInYear;
            T1Client.TP752006[12] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[10], T1Client.TP752006[11]));
            T1Client.TP752006[13] = TaxConstants.TP1AdjustmentPerc;
            T1Client.TP752006[14] = MathUtil.CDollar((decimal) ((T1Client.TP752006[12] * T1Client.TP752006[13]) / new decimal(100)));
            T1Client.TP752006[0x10] = TaxConstants.DaysInYear;
            T1Client.TP752006[0x11] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[15], T1Client.TP752006[0x10]));
            T1Client.TP752006[0x13] = MathUtil.CDollar((decimal) ((T1Client.TP752006[0x11] * T1Client.TP752006[0x12]) / new decimal(100)));
            T1Client.TP752006[20] = TaxConstants.TP1AdjustmentPerc;
            T1Client.TP752006[0x15] = MathUtil.CDollar((decimal) ((T1Client.TP752006[0x13] * T1Client.TP752006[20]) / new decimal(100)));
            T1Client.TP752006[0x16] = T1Client.TP752006[6];
            // The difference is floored at zero, so when line 22 is larger than line 21 the steps
            // after it get 0.
            T1Client.TP752006[0x17] = MathUtil.CFindPos((decimal) (T1Client.TP752006[0x15] - T1Client.TP752006[0x16]));
            // Line 24 is the share left after line 5; for example 100 minus 30 gives 70.
            T1Client.TP752006[0x18] = MathUtil.CDollar((decimal) (new decimal(100) - T1Client.TP752006[5]));
            T1Client.TP752006[0x19] = MathUtil.CDollar((decimal) ((T1Client.TP752006[0x17] * T1Client.TP752006[0x18]) / new decimal(100)));
            T1Client.TP752006[0x1a] = T1Client.TP752006[14];
            T1Client.TP752006[0x1b] = MathUtil.CFindPos((decimal) (T1Client.TP752006[0x19] - T1Client.TP752006[0x1a]));
            // Line 29 multiplies by line 28 with no division by 100, so line 28 holds a count and
            // not a percentage.
            T1Client.TP752006[0x1d] = MathUtil.CDollar((decimal) (T1Client.TP752006[0x1b] * T1Client.TP752006[0x1c]));
            T1Client.TP752006[30] = TaxConstants.TP1AdjustmentRate;
            T1Client.TP752006[0x1f] = T1Client.TP752006[0x12];
            T1Client.TP752006[0x20] = MathUtil.CDollar((decimal) ((T1Client.TP752006[30] * T1Client.TP752006[0x1f]) / new decimal(100)));
            // The smaller of lines 6 and 9 is taken off line 32 before the remaining percentage is
            // applied.
            T1Client.TP752006[0x21] = MathUtil.CFindMin((decimal) T1Client.TP752006[6], (decimal) T1Client.TP752006[9]);
            T1Client.TP752006[0x22] = MathUtil.CFindPos((decimal) (T1Client.TP752006[0x20] - T1Client.TP752006[0x21]));
            T1Client.TP752006[0x23] = T1Client.TP752006[0x18];
            T1Client.TP752006[0x24] = MathUtil.CDollar((decimal) ((T1Client.TP752006[0x22] * T1Client.TP752006[0x23]) / new decimal(100)));
            T1Client.TP752006[0x25] = T1Client.TP752006[14];
            T1Client.TP752006[0x26] = MathUtil.CFindPos((decimal) (T1Client.TP752006[0x24] - T1Client.TP752006[0x25]));
            T1Client.TP752006[0x27] = T1Client.TP752006[0x1c];
            T1Client.TP752006[40] = MathUtil.CDollar((decimal) (T1Client.TP752006[0x26] * T1Client.TP752006[0x27]));
            // The result is the smaller of the two amounts worked out by the two methods, and it
            // is never below zero.
            T1Client.TP752006[0x29] = MathUtil.CFindPos(MathUtil.CFindMin((decimal) T1Client.TP752006[0x1d], (decimal) T1Client.TP752006[40]));
        }

        public static void CalcQPPPart1(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                decimal eligibleMonths;
                decimal age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1[5], 0x12);
                eligibleMonths = TP1FindEligibleMonths(T1Client, true);
                // Only residents or deemed residents older than 17 get a value on line 0; all
                // others get 0.
                if (new ArrayList(new TResidencyStatus[] { TResidencyStatus.Resident, TResidencyStatus.DeemedResident }).Contains((TResidencyStatus) T1Client.T1Info.B[0x1c]) && (age > 17))
                {
                    // In the year the person turns 18, or when T4APSummary[1] is above zero, the
                    // amount is prorated by eligible months; for example 12 000 over 6 months
                    // gives 6 000.
                    if ((age == new decimal(0x12)) || (T1Client.T4APSummary[1] > new decimal(0)))
                    {
                        T1Client.TP1QPPContributions.R[0] = MathUtil.CFindPos(MathUtil.CDollar((decimal) (((T1Client.TP1ScheduleL.R[9] + T1Client.Bankrupt.R[0x24]) * eligibleMonths) / new decimal(12))));
                    }
                    else
                    {
                        T1Client.TP1QPPContributions.R[0] = MathUtil.CFindPos((decimal) (T1Client.TP1ScheduleL.R[9] + T1Client.Bankrupt.R[0x24]));
                    }
                }
                else
                {
                    T1Client.TP1QPPContributions[0] = new decimal(0);
                }
                if (T1Client.TP1QPPContributions.B[1] == 1)
                {
                    T1Client.TP1QPPContributions.R[1] = (T1Client.TP1[0x12] + T1Client.TP1[230]) + T1Client.RL1Summary[0x3a];
                }
                else
                {
                    T1Client.TP1QPPContributions.R[1] = new decimal(0);
                }
                if (new ArrayList(new BankruptStatus[] { BankruptStatus.PostBankrupt }).Contains((BankruptStatus) T1Client.Bankrupt.B[1]))
                {
                    T1Client.TP1QPPContributions.R[0x2d] = T1Client.TP1[11] + T1Client.Bankrupt[0x22];
                }
                else
                {
                    T1Client.TP1QPPContributions.R[0x2d] = T1Client.TP1[11];
                }
                T1Client.TP1QPPContributions.R[0x2e] = T1Client.TP1[0xe8];
                T1Client.TP1QPPContributions[2] = T1Client.TP1QPPContributions[0x2d] + T1Client.TP1QPPContributions[0x2e];
                T1Client.TP1QPPContributions[3] = TaxConstants.TP1QPPExemption;
                T1Client.TP1QPPContributions[4] = MathUtil.CDollar((decimal) (T1Client.TP1QPPContributions[2] * T1Client.TP1QPPContributions[3]));
                // This condition must stay the same as the one at line 142, so the exemption and
                // the limit on line 9 are prorated the same way.
                if ((((T1Client.T4APSummary.R[1] > new decimal(0)) || (T1Client.T1[6] > new decimal(0))) || (age == new decimal(0x12))) || ((age == new decimal(70)) && ((T1Client.TP1QPPContributions.R[0] == new decimal(0)) && HasWorkedOutsideQuebec(T1Client))))
                {
                    T1Client.TP1QPPContributions.R[5] = MathUtil.CDollar((decimal) (TaxConstants.TP1QPPExemptionbaseAmount * (eligibleMonths / new decimal(12))));
                    T1Client.TP1QPPContributions.R[10] = MathUtil.CDollar((decimal) (TaxConstants.TP1QPPExemptionbaseAmount * (eligibleMonths / new decimal(12))));
                    T1Client.TP1QPPContributions[6] = MathUtil.CFindMin((decimal) T1Client.TP1QPPContributions.Sum(4, 5), MathUtil.CDollar((decimal) ((TaxConstants.TP1QPPExemptionLimit * eligibleMonths) / new decimal(12))));
                }
                else
                {
                    T1Client.TP1QPPContributions.R[5] = TaxConstants.TP1QPPExemptionbaseAmount;
                    T1Client.TP1QPPContributions.R[10] = TaxConstants.TP1QPPExemptionbaseAmount;
                    T1Client.TP1QPPContributions[6] = MathUtil.CFindMin((decimal) T1Client.TP1QPPContributions.Sum(4, 5), TaxConstants.TP1QPPExemptionLimit);
                }
                // Under 18, line 7 is set to 0 and the RL-1 amounts are not taken off it.
                if (age < 0x12)
                {
                    T1Client.TP1QPPContributions.R[7] = new decimal(0);
                }
                else
                {
                    if (T1Client.Bankrupt.B[1] == 2)
                    {
                        T1Client.TP1QPPContributions.R[7] = T1Client.TP1[10] + T1Client.Bankrupt[0x23];
                    }
                    else
                    {
                        T1Client.TP1QPPContributions.R[7] = T1Client.TP1[10];
                    }
                    decimal rl1Adjustment = T1Client.RL1Summary[15];
                    // The RL-1 net amount is floored at zero before it is taken off line 7, so a
                    // negative difference cannot add to line 7.
                    decimal rl1NetIncome = MathUtil.CFindPos((T1Client.RL1Summary[1] - T1Client.RL1Summary[8]) - T1Client.RL1Summary[0x38]);
                    T1Client.TP1QPPContributions.R[7] -= rl1Adjustment + rl1NetIncome;
                }
                T1Client.TP1QPPContributions[0x26] = T1Client.T1212[4];
                T1Client.TP1QPPContributions.R[0x29] = T1Client.TP1.R[230];
                T1Client.TP1QPPContributions.R[0x2a] = T1Client.TP1QPPContributions.NCSum(new int[] { 0x26, 0x29 });
                // Line 39 is floored at zero, so contributions above line 7 leave it at 0 rather
                // than making it negative.
                T1Client.TP1QPPContributions.R[0x27] = MathUtil.CFindPos((decimal) (T1Client.TP1QPPContributions.R[7] - T1Client.TP1QPPContributions.R[0x2a]));
                T1Client.TP1QPPContributions[8] = MathUtil.CFindMin((decimal) T1Client.TP1QPPContributions[6], (decimal) T1Client.TP1QPPContributions[0x27]);
                T1Client.TP1QPPContributions[0x2c] = T1Client.TP1ScheduleL[0x1b];
                if ((((T1Client.T4APSummary.R[1] > new decimal(0)) || (T1Client.T1[6] > new decimal(0))) || (age == new decimal(0x12))) || ((age == new decimal(70)) && ((T1Client.TP1QPPContributions.R[0] == new decimal(0)) && HasWorkedOutsideQuebec(T1Client))))
                {
                    T1Client.TP1QPPContributions.R[9] = MathUtil.CFindMin((decimal) MathUtil.CDollar((decimal) (TaxConstants.TP1QPPExemptionLimit * (eligibleMonths / new decimal(12)))), (decimal) MathUtil.CDollar((decimal) T1Client.TP1QPPContributions.NCSum(new int[] { 0, 1, 8, 0x2c })));
                }
                else
                {
                    T1Client.TP1QPPContributions.R[9] = MathUtil.CFindMin(TaxConstants.TP1QPPExemptionLimit, (decimal) T1Client.TP1QPPContributions.NCSum(new int[] { 0, 1, 8, 0x2c }));
                }
                T1Client.TP1QPPContributions[11] = MathUtil.CFindPos((decimal) (T1Client.TP1QPPContributions[9] - T1Client.TP1QPPContributions[10]));
                T1Client.TP1QPPContributions[12] = TaxConstants.TP1QPPRate2;
                T1Client.TP1QPPContributions[13] = MathUtil.CDollar((decimal) (T1Client.TP1QPPContributions[11] * (T1Client.TP1QPPContributions[12] / new decimal(100))));
                T1Client.TP1QPPContributions.R[14] = T1Client.TP1QPPContributions.R[2];
                // Line 15 is twice line 14; for example 300 on line 14 gives 600.
                T1Client.TP1QPPContributions[15] = T1Client.TP1QPPContributions.R[14] * 2;
                // Line 16 is kept at 0 while the return is in the pre-bankruptcy period.
                if (!new ArrayList(new BankruptStatus[] { BankruptStatus.PreBankrupt }).Contains((BankruptStatus) T1Client.Bankrupt.B[1]))
                {
                    T1Client.TP1QPPContributions[0x10] = MathUtil.CFindPos((decimal) (T1Client.TP1QPPContributions[13] - T1Client.TP1QPPContributions[15]));
                }
                else
                {
                    T1Client.TP1QPPContributions[0x10] = new decimal(0);
                }
                // CalcQPP runs here because line 32 below reads line 31, which is expected to be
                // set only after line 16 is known.
                CalcQPP(T1Client);
                // The second eligible-month count here uses false, unlike line 70, and a zero
                // result sets line 32 to 0.
                if ((age > 0x11) && (TP1FindEligibleMonths(T1Client, false) != new decimal(0)))
                {
                    T1Client.TP1QPPContributions[0x20] = MathUtil.CFindMin((decimal) T1Client.TP1QPPContributions[0x10], (decimal) T1Client.TP1QPPContributions[0x1f]);
                }
                else
                {
                    T1Client.TP1QPPContributions[0x20] = new decimal(0);
                }
                T1Client.TP1QPPContributions[40] = TaxConstants.TP1QPPContributionsRate;
                T1Client.TP1QPPContributions[0x22] = MathUtil.CDollar((decimal) ((T1Client.TP1QPPContributions[0x20] * T1Client.TP1QPPContributions[40]) / new decimal(100)));
                T1Client.TP1QPPContributions[0x11] = T1Client.TP1QPPContributions[15];
                T1Client.TP1QPPContributions[0x12] = T1Client.TP1QPPContributions[13];
                T1Client.TP1QPPContributions[0x13] = MathUtil.CFindPos((decimal) (T1Client.TP1QPPContributions[0x11] - T1Client.TP1QPPContributions[0x12]));
                T1Client.TP1QPPContributions[20] = TaxConstants.TP1QPPContributionsRate;
                if (!new ArrayList(new BankruptStatus[] { BankruptStatus.PreBankrupt }).Contains((BankruptStatus) T1Client.Bankrupt.B[1]) && (T1Client.T1Info[6] == new decimal(0)))
                {
                    // Taking 0.001 off before rounding pulls an exact half cent down; this line is
                    // set only when not pre-bankrupt and T1Info[6] is zero.
                    T1Client.TP1QPPContributions[0x15] = MathUtil.CDollar((decimal) ((T1Client.TP1QPPContributions[0x13] * (T1Client.TP1QPPContributions[20] / new decimal(100))) - 0.001m));
                }
                else
                {
                    T1Client.TP1QPPContributions[0x15] = new decimal(0);
                }
            }
        }

        public static void CalcTP35801(T12012Client T1Client)
        {
            T1Client.TP35801[0] = TaxConstants.TaxYear;
            T1Client.TP35801.S[0] = T1Client.T1Info.S[4];
            T1Client.TP35801.S[4] = T1Client.T1Info.S[3];
            T1Client.TP35801.S[1] = T1Client.T1Info.S[1];
            T1Client.TP35801.S[2] = T1Client.TP1Calc.S[2];
            T1Client.TP35801.S[3] = T1Client.T1Info.S[10];
            T1Client.TP35801[1] = T1Client.TP1.NCSum(new int[] { 10, 0x12 }) + MathUtil.CFindPos((decimal) T1Client.TP1[0x10]);
            T1Client.TP35801[2] = (((MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1))) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1))) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1))) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1));
            T1Client.TP35801[3] = T1Client.TP1OtherIncome.NCSum(new int[] { 0x23, 0x10 });
            T1Client.TP35801[4] = T1Client.TP1OtherIncome[0x5b];
            T1Client.TP35801[5] = T1Client.TP1OtherIncome[0x4e];
            T1Client.TP35801[6] = T1Client.T4E[9] + T1Client.TP1OtherIncome[0x51];
            T1Client.TP35801[7] = T1Client.TP35801.NCSum(new int[] { 1, 2, 3, 4, 5, 6 });
            T1Client.TP35801[8] = T1Client.T929[1];
            T1Client.TP35801[9] = T1Client.T929[2];
            T1Client.TP35801[10] = MathUtil.CFindPos((decimal) (T1Client.TP35801[8] - T1Client.TP35801[9]));
            // Lines 11 and 12 are filled only when T929[12] is zero; otherwise they are cleared,
            // and lines 14 and 15 are used instead.
            if (T1Client.T929[12] == new decimal(0))
            {
                T1Client.TP35801[11] = T1Client.TP35801[7];
                T1Client.TP35801[12] = T1Client.TP35801[10];
            }
            else
            {
                T1Client.TP35801.ClearReals(new int[] { 11, 12 });
            }
            T1Client.TP35801[13] = MathUtil.CFindMin((decimal) T1Client.TP35801[11], (decimal) T1Client.TP35801[12]);
            if (T1Client.T929[12] > new decimal(0))
            {
                // The sum starts from PeekR(0x21) less many deduction lines, with PeekR(0x2b)
                // added back, and is floored at zero.
                T1Client.TP35801[14] = MathUtil.CFindPos((decimal) ((((((((((((((T1Client.TP1.PeekR(0x21) - T1Client.TP1.PeekR(0xcc)) - T1Client.TP1[0x33]) - T1Client.TP1[14]) - T1Client.TP1[0x35]) - T1Client.TP1.PeekR(0x3a)) - T1Client.TP1.PeekR(0x3b)) - T1Client.TP1.PeekR(60)) - T1Client.TP1.PeekR(0x3e)) - T1Client.TP1.PeekR(80)) - T1Client.TP1.PeekR(0x40)) - T1Client.TP1[0xcd]) - T1Client.TP1.PeekR(50)) - T1Client.TP1OtherDed.NCSum(new int[] { 
                    20, 0x15, 0x44, 0x59, 0x45, 7, 0x5d, 0x16, 50, 0x33, 0x34, 0x35, 0x17, 0x19, 0x18, 0x1c, 0x1d, 11, 0x51, 0x5b, 
                    0x75, 0x49, 0x43, 30, 0x30, 0x1f, 0x20, 0x21
                })) - T1Client.TP1OtherDedOther.SumSlips(0)) + T1Client.TP1.PeekR(0x2b));
                T1Client.TP35801[15] = T1Client.TP35801[7];
            }
            else
            {
                T1Client.TP35801.ClearReals(new int[] { 14, 15 });
            }
            T1Client.TP35801[0x10] = MathUtil.CFindPos((decimal) (T1Client.TP35801[14] - T1Client.TP35801[15]));
            T1Client.TP35801[0x11] = T1Client.T929[12];
            // Line 18 is line 17 times 375; for example 2 gives 750.
            T1Client.TP35801[0x12] = T1Client.TP35801[0x11] * 0x177;
            // Line 19 is the smallest of line 16, line 18 and 15 000.
            T1Client.TP35801[0x13] = MathUtil.CFindMinList(new decimal[] { T1Client.TP35801[0x10], T1Client.TP35801[0x12], new decimal(0x3a98) });
            if (T1Client.T929[12] > new decimal(0))
            {
                T1Client.TP35801[20] = T1Client.TP35801[7];
            }
            else
            {
                T1Client.TP35801[20] = new decimal(0);
            }
            T1Client.TP35801[0x15] = T1Client.TP35801.NCSum(new int[] { 0x13, 20 });
            // The final amount never goes above line 10.
            T1Client.TP35801[0x16] = MathUtil.CFindMin((decimal) T1Client.TP35801[10], (decimal) T1Client.TP35801[0x15]);
        }

        public static void CalcTP1Copyright(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1Copyright[0] = TaxConstants.TP1CopyRightBasicAmount;
                T1Client.TP1Copyright[2] = TaxConstants.TP1CopyRightSecondBasicAmount;
                // The part of income on line 1 above the second basic amount is the amount that
                // reduces the basic amount.
                T1Client.TP1Copyright[3] = MathUtil.CFindPos((decimal) T1Client.TP1Copyright[1] - T1Client.TP1Copyright[2]);
                T1Client.TP1Copyright[4] = T1Client.TP1Copyright[3] * TaxConstants.TP1CopyRightRate;
                // The reduced basic amount is floored at zero, so high income leaves no deduction.
                T1Client.TP1Copyright[5] = MathUtil.CFindPos((decimal) T1Client.TP1Copyright[0] - T1Client.TP1Copyright[4]);
                // The deduction is written to both TP1Copyright line 6 and TP1OtherDed line 0x2b,
                // so the two always agree; it can never be more than the income on line 1.
                StructUtil.Assign2Values(T1Client.TP1Copyright, 6, T1Client.TP1OtherDed, 0x2b, MathUtil.CFindMin((decimal) T1Client.TP1Copyright[1], T1Client.TP1Copyright[5]));
                T1Client.TP1Copyright[8] = TaxConstants.TP1ArtisticActivitieAmount;
                T1Client.TP1Copyright[9] = T1Client.TP1Copyright[6];
                T1Client.TP1Copyright[10] = T1Client.TP1Copyright.NCSum(new int[] { 8, 9 });
                // Line 11 is floored at zero, so the amount already allowed on line 10 cannot make
                // it negative.
                T1Client.TP1Copyright[11] = MathUtil.CFindPos((decimal) T1Client.TP1Copyright[7] - T1Client.TP1Copyright[10]);
                T1Client.TP1Copyright[13] = MathUtil.CFindMin((decimal) T1Client.TP1Copyright[11], (decimal) T1Client.TP1Copyright[12]);
            }
        }

        public static void CalcTP1NetIncome_CalcMovingExpenses(T12012Client T1Client)
        {
            // The last valid index of the province enum sets the upper end of the search loops
            // below.
            int lastProvince = Enum.GetValues(typeof(T1Province)).GetUpperBound(0);
            // Each moving form copy fills the TP347 copy with the same index, so both groups must
            // hold the same number of copies.
            for (int i = 0; i < T1Client.T1M.CopyCount; i++)
            {
                TSingleGroup tp347Copy = T1Client.TP347[i];
                TSingleGroup movingCopy = T1Client.T1M[i];
                tp347Copy.B[3] = movingCopy.B[1];
                tp347Copy.S[0] = T1Client.T1Info.S[4];
                tp347Copy.S[1] = T1Client.T1Info.S[3];
                tp347Copy.S[2] = T1Client.T1Info.S[1];
                // Address parts are joined with single spaces, and only the last part is trimmed,
                // so an empty middle part leaves a double space.
                tp347Copy.S[3] = ((((movingCopy.S[2] + " ") + movingCopy.S[3]) + " ") + movingCopy.S[4]) + " " + movingCopy.S[5].Trim();
                tp347Copy.S[5] = movingCopy.S[6];
                tp347Copy.S[11] = ((((movingCopy.S[20] + " ") + movingCopy.S[21]) + " ") + movingCopy.S[22]) + " " + movingCopy.S[23].Trim();
                tp347Copy.S[13] = movingCopy.S[24];
                tp347Copy.S[14] = movingCopy.S[30];
                tp347Copy.B[1] = movingCopy.B[0];
                tp347Copy.S[0x10] = ((((movingCopy.S[0x1f] + " ") + movingCopy.S[0x20]) + " ") + movingCopy.S[0x21]) + " " + movingCopy.S[0x22];
                tp347Copy.S[0x12] = movingCopy.S[0x23];
                tp347Copy[1] = movingCopy[2];
                tp347Copy[2] = movingCopy[13];
                tp347Copy[3] = movingCopy[0x2c];
                tp347Copy[4] = movingCopy[0x2d];
                tp347Copy[5] = MathUtil.CFindPos((decimal) (tp347Copy[3] - tp347Copy[4]));
                tp347Copy[9] = T1Client.T1Info[7];
                tp347Copy[0] = TaxConstants.TaxYear;
                tp347Copy[10] = movingCopy[20];
                tp347Copy.S[0x17] = movingCopy.S[40];
                tp347Copy[11] = movingCopy[4];
                tp347Copy.S[0x15] = movingCopy.S[0x2a];
                tp347Copy[13] = movingCopy[5];
                tp347Copy[0x2e] = movingCopy[0];
                tp347Copy[50] = movingCopy[8];
                tp347Copy[0x30] = movingCopy[12];
                tp347Copy[0x33] = movingCopy[1];
                tp347Copy[0x31] = movingCopy[3];
                // Only when B[3] is 1 are lines 14, 18 and 22 worked out from the rate tables; any
                // other value copies the entered amounts straight across.
                if (tp347Copy.B[3] != 1)
                {
                    tp347Copy[14] = tp347Copy[0x2e];
                    tp347Copy[0x12] = tp347Copy[0x33];
                    tp347Copy[0x16] = tp347Copy[0x31];
                }
                else
                {
                    int provinceIndex = 0;
                    if (!string.IsNullOrEmpty(movingCopy.S[4]))
                    {
                        // Provinces are matched from index 1, so index 0 stays free to mean "no
                        // match"; the name is accepted as English name, French name or
                        // abbreviation, ignoring case.
                        for (int province = 1; province <= lastProvince; province++)
                        {
                            if ((((string.Compare(movingCopy.S[4], BilingualProvListArray[province].FullName, true) == 0) || (string.Compare(movingCopy.S[4], BilingualProvListArray[province].FrenchName, true) == 0)) || (string.Compare(movingCopy.S[4], BilingualProvListArray[province].Abbrev, true) == 0)))
                            {
                                provinceIndex = province;
                                break;
                            }
                        }
                    }
                    // The second province field is tried only when the first gave no match, so the
                    // first field wins when both name a province.
                    if ((provinceIndex == 0) && !string.IsNullOrEmpty(movingCopy.S[0x16]))
                    {
                        for (int province = 1; province <= lastProvince; province++)
                        {
                            if ((((string.Compare(movingCopy.S[0x16], BilingualProvListArray[province].FullName, true) == 0) || (string.Compare(movingCopy.S[0x16], BilingualProvListArray[province].FrenchName, true) == 0)) || (string.Compare(movingCopy.S[0x16], BilingualProvListArray[province].Abbrev, true) == 0)))
                            {
                                provinceIndex = province;
                                break;
                            }
                        }
                    }
                    // With no province matched the rate falls back to 100, which copies line 13
                    // into line 14 unchanged; for example 250 with rate 100 gives 250.
                    decimal provincialRate = (provinceIndex != 0) ? TaxConstants.ProvincialRate[provinceIndex] : new decimal(100);
                    tp347Copy[14] = MathUtil.CDollar((decimal) ((tp347Copy[13] * provincialRate) / new decimal(100)));
                    tp347Copy[0x12] = tp347Copy[50] * TaxConstants.TP347SimplifiedMealsRate;
                    tp347Copy[0x16] = tp347Copy[0x30] * TaxConstants.TP347SimplifiedMealsRate;
                }
                tp347Copy[0x10] = movingCopy[0x16];
                tp347Copy[15] = movingCopy[6];
                tp347Copy[0x11] = movingCopy[7];
                tp347Copy[20] = movingCopy[0x18];
                tp347Copy[0x13] = movingCopy[9];
                tp347Copy[0x15] = movingCopy[10];
                tp347Copy[0x17] = movingCopy[0x1b];
                tp347Copy[0x18] = movingCopy[0x2a];
                tp347Copy[0x19] = movingCopy[15];
                tp347Copy[0x1b] = movingCopy[0x1c];
                tp347Copy[0x1c] = movingCopy[0x1d];
                tp347Copy[0x1d] = movingCopy[30];
                tp347Copy[0x1f] = movingCopy[0x1f];
                tp347Copy.S[0x18] = movingCopy.S[0x33];
                tp347Copy[0x20] = movingCopy[0x10];
                tp347Copy[0x21] = movingCopy[0x20];
                tp347Copy[0x22] = movingCopy[0x21];
                tp347Copy[0x24] = movingCopy[0x29];
                tp347Copy[0x25] = tp347Copy.NCSum(new int[] { 10, 14, 0x10, 0x12, 20, 0x16, 0x17, 0x18, 0x1b, 0x1c, 0x1d, 30, 0x1f, 0x21, 0x22, 0x23, 0x24, 12 });
                // Line 38 never goes below zero, so a value on line 8 larger than lines 6 and 7
                // together leaves it at 0.
                tp347Copy[0x26] = MathUtil.CFindPos((decimal) (tp347Copy.Sum(6, 7) - tp347Copy[8]));
                tp347Copy[40] = tp347Copy.Sum(0x26, 0x27);
                tp347Copy[0x2a] = MathUtil.CFindPos((decimal) (tp347Copy[0x25] - tp347Copy[40]));
                tp347Copy[0x2b] = movingCopy[0x26];
                // The deduction on line 44 is allowed only when the distance on line 5 is above
                // 39; a distance of exactly 39 gives 0.
                if (tp347Copy[5] > new decimal(0x27))
                {
                    tp347Copy[0x2c] = MathUtil.CFindMin((decimal) tp347Copy[0x2a], (decimal) tp347Copy[0x2b]);
                }
                else
                {
                    tp347Copy[0x2c] = new decimal(0);
                }
                // Line 45 carries forward whatever line 42 holds above the amount allowed on line
                // 44; for example 5 000 eligible and 3 000 income leaves 2 000.
                tp347Copy[0x2d] = MathUtil.CFindPos((decimal) (tp347Copy[0x2a] - tp347Copy[0x2c]));
            }
        }
    }
}
