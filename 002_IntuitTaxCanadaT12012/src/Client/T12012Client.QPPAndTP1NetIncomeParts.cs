/*
 * Fills the computed entries of several forms for one client, each as a static method that reads
 * other groups on the same T12012Client and writes results back into its own group. CalcTP752006,
 * CalcTP35801 and CalcTP1Copyright are straight chains in which most entries are derived from
 * earlier ones, so their statements must keep their order. CalcQPPPart1 builds TP1QPPContributions
 * in stages and calls CalcQPP partway, then reads entry 31 right after that call.
 * CalcTP1NetIncome_CalcMovingExpenses copies each T1M copy into the TP347 copy with the same index
 * and totals it there. The methods share state only through the client object, so the groups they
 * read must be filled before they run.
 */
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
        /// <summary>
        /// Copies three S entries from T1Info, then runs a fixed chain on TP752006. Entries 0, 5,
        /// 10, 15, 18 and 28 are read but never written here, so they must be filled beforehand;
        /// every other entry up to 41 is derived from them in order.
        /// </summary>
        public static void CalcTP752006(T12012Client T1Client)
        {
            T1Client.TP752006.S[0] = T1Client.T1Info.S[4];
            T1Client.TP752006.S[1] = T1Client.T1Info.S[3];
            T1Client.TP752006.S[2] = T1Client.T1Info.S[1];
            T1Client.TP752006[1] = TaxConstants.DaysInYear;
            // Entry 2 is entry 0 divided by the day count through CSafeDivide; if entry 0 is
            // 36,500 and DaysInYear is 365, entry 2 is 100.
            T1Client.TP752006[2] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[0], T1Client.TP752006[1]));
            T1Client.TP752006[3] = TaxConstants.TP1AdjustmentPerc;
            // Percentages are held as whole numbers, so each product is divided by 100: with entry
            // 2 at 100 and entry 3 at 50, entry 4 is 50.
            T1Client.TP752006[4] = MathUtil.CDollar((T1Client.TP752006[2] * T1Client.TP752006[3]) / 100m);
            T1Client.TP752006[6] = MathUtil.CDollar((T1Client.TP752006[4] * T1Client.TP752006[5]) / 100m);
            T1Client.TP752006[7] = TaxConstants.TP1AdjustmentRate;
            T1Client.TP752006[8] = T1Client.TP752006[5];
            T1Client.TP752006[9] = MathUtil.CDollar((T1Client.TP752006[7] * T1Client.TP752006[8]) / 100m);
            T1Client.TP752006[11] = TaxConstants.DaysInYear;
            T1Client.TP752006[12] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[10], T1Client.TP752006[11]));
            T1Client.TP752006[13] = TaxConstants.TP1AdjustmentPerc;
            T1Client.TP752006[14] = MathUtil.CDollar((T1Client.TP752006[12] * T1Client.TP752006[13]) / 100m);
            T1Client.TP752006[16] = TaxConstants.DaysInYear;
            T1Client.TP752006[17] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP752006[15], T1Client.TP752006[16]));
            T1Client.TP752006[19] = MathUtil.CDollar((T1Client.TP752006[17] * T1Client.TP752006[18]) / 100m);
            T1Client.TP752006[20] = TaxConstants.TP1AdjustmentPerc;
            T1Client.TP752006[21] = MathUtil.CDollar((T1Client.TP752006[19] * T1Client.TP752006[20]) / 100m);
            T1Client.TP752006[22] = T1Client.TP752006[6];
            // Entry 23 is how far entry 21 exceeds entry 6 (copied into 22), passed through
            // CFindPos so a shortfall does not carry forward as a negative amount.
            T1Client.TP752006[23] = MathUtil.CFindPos(T1Client.TP752006[21] - T1Client.TP752006[22]);
            // Entry 24 is the complement of entry 5 as a percentage, e.g. 30 in entry 5 gives 70;
            // it is reused as entry 35 in the second chain.
            T1Client.TP752006[24] = MathUtil.CDollar(100m - T1Client.TP752006[5]);
            T1Client.TP752006[25] = MathUtil.CDollar((T1Client.TP752006[23] * T1Client.TP752006[24]) / 100m);
            T1Client.TP752006[26] = T1Client.TP752006[14];
            T1Client.TP752006[27] = MathUtil.CFindPos(T1Client.TP752006[25] - T1Client.TP752006[26]);
            // Unlike the other products, this one does not divide by 100, so entry 28 acts as a
            // plain multiplier; entry 39 copies it for the second chain.
            T1Client.TP752006[29] = MathUtil.CDollar(T1Client.TP752006[27] * T1Client.TP752006[28]);
            T1Client.TP752006[30] = TaxConstants.TP1AdjustmentRate;
            T1Client.TP752006[31] = T1Client.TP752006[18];
            T1Client.TP752006[32] = MathUtil.CDollar((T1Client.TP752006[30] * T1Client.TP752006[31]) / 100m);
            // The second chain (entries 30 to 40) mirrors the first but starts from entry 32 less
            // the smaller of entries 6 and 9.
            T1Client.TP752006[33] = MathUtil.CFindMin(T1Client.TP752006[6], T1Client.TP752006[9]);
            T1Client.TP752006[34] = MathUtil.CFindPos(T1Client.TP752006[32] - T1Client.TP752006[33]);
            T1Client.TP752006[35] = T1Client.TP752006[24];
            T1Client.TP752006[36] = MathUtil.CDollar((T1Client.TP752006[34] * T1Client.TP752006[35]) / 100m);
            T1Client.TP752006[37] = T1Client.TP752006[14];
            T1Client.TP752006[38] = MathUtil.CFindPos(T1Client.TP752006[36] - T1Client.TP752006[37]);
            T1Client.TP752006[39] = T1Client.TP752006[28];
            T1Client.TP752006[40] = MathUtil.CDollar(T1Client.TP752006[38] * T1Client.TP752006[39]);
            // Entry 41 takes the smaller of the two chain results, entries 29 and 40, passed
            // through CFindPos.
            T1Client.TP752006[41] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP752006[29], T1Client.TP752006[40]));
        }

        /// <summary>
        /// Does nothing unless TP1Calc.B[2] is positive, so on that path every TP1QPPContributions
        /// entry keeps its earlier value.
        /// </summary>
        public static void CalcQPPPart1(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                decimal eligibleMonths;
                // Age is taken at TaxConstants.EndOfTaxYear; ages 18 and 70 are singled out below,
                // where amounts are scaled by eligibleMonths / 12.
                decimal age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1[5], 18);
                eligibleMonths = TP1FindEligibleMonths(T1Client, true);
                // Only residents and deemed residents with an age above 17 get a nonzero entry 0;
                // everyone else gets 0.
                if (new ArrayList(new TResidencyStatus[] { TResidencyStatus.Resident, TResidencyStatus.DeemedResident }).Contains((TResidencyStatus) T1Client.T1Info.B[28]) && (age > 17))
                {
                    // At age 18, or when T4APSummary entry 1 is positive, the ScheduleL plus
                    // Bankrupt amount is prorated: 10,000 with 6 eligible months becomes 5,000.
                    if ((age == 18m) || (T1Client.T4APSummary[1] > 0m))
                    {
                        T1Client.TP1QPPContributions.R[0] = MathUtil.CFindPos(MathUtil.CDollar(((T1Client.TP1ScheduleL.R[9] + T1Client.Bankrupt.R[36]) * eligibleMonths) / 12m));
                    }
                    else
                    {
                        T1Client.TP1QPPContributions.R[0] = MathUtil.CFindPos(T1Client.TP1ScheduleL.R[9] + T1Client.Bankrupt.R[36]);
                    }
                }
                else
                {
                    T1Client.TP1QPPContributions[0] = 0m;
                }
                // Entry 1 is filled only when the B[1] flag equals 1; otherwise it is set to 0, so
                // a value from an earlier run cannot remain.
                if (T1Client.TP1QPPContributions.B[1] == 1)
                {
                    T1Client.TP1QPPContributions.R[1] = (T1Client.TP1[18] + T1Client.TP1[230]) + T1Client.RL1Summary[58];
                }
                else
                {
                    T1Client.TP1QPPContributions.R[1] = 0m;
                }
                // On a post-bankruptcy return, Bankrupt entry 34 is added to TP1 entry 11.
                if (new ArrayList(new BankruptStatus[] { BankruptStatus.PostBankrupt }).Contains((BankruptStatus) T1Client.Bankrupt.B[1]))
                {
                    T1Client.TP1QPPContributions.R[45] = T1Client.TP1[11] + T1Client.Bankrupt[34];
                }
                else
                {
                    T1Client.TP1QPPContributions.R[45] = T1Client.TP1[11];
                }
                T1Client.TP1QPPContributions.R[46] = T1Client.TP1[232];
                T1Client.TP1QPPContributions[2] = T1Client.TP1QPPContributions[45] + T1Client.TP1QPPContributions[46];
                T1Client.TP1QPPContributions[3] = TaxConstants.TP1QPPExemption;
                T1Client.TP1QPPContributions[4] = MathUtil.CDollar(T1Client.TP1QPPContributions[2] * T1Client.TP1QPPContributions[3]);
                // Proration test: T4APSummary entry 1 positive, T1 entry 6 positive, age 18, or
                // age 70 with entry 0 at zero and HasWorkedOutsideQuebec true. When it holds, base
                // amounts and limits are scaled by eligibleMonths / 12. The same test is repeated
                // for entry 9, so the two copies must be changed together.
                if ((((T1Client.T4APSummary.R[1] > 0m) || (T1Client.T1[6] > 0m)) || (age == 18m)) || ((age == 70m) && ((T1Client.TP1QPPContributions.R[0] == 0m) && HasWorkedOutsideQuebec(T1Client))))
                {
                    T1Client.TP1QPPContributions.R[5] = MathUtil.CDollar(TaxConstants.TP1QPPExemptionbaseAmount * (eligibleMonths / 12m));
                    T1Client.TP1QPPContributions.R[10] = MathUtil.CDollar(TaxConstants.TP1QPPExemptionbaseAmount * (eligibleMonths / 12m));
                    // Entry 6 is entries 4 and 5 together, capped by the prorated limit; e.g. a
                    // limit of 50,000 with 9 eligible months gives a cap of 37,500.
                    T1Client.TP1QPPContributions[6] = MathUtil.CFindMin(T1Client.TP1QPPContributions.Sum(4, 5), MathUtil.CDollar((TaxConstants.TP1QPPExemptionLimit * eligibleMonths) / 12m));
                }
                else
                {
                    T1Client.TP1QPPContributions.R[5] = TaxConstants.TP1QPPExemptionbaseAmount;
                    T1Client.TP1QPPContributions.R[10] = TaxConstants.TP1QPPExemptionbaseAmount;
                    T1Client.TP1QPPContributions[6] = MathUtil.CFindMin(T1Client.TP1QPPContributions.Sum(4, 5), TaxConstants.TP1QPPExemptionLimit);
                }
                // Under 18, entry 7 is 0. Otherwise it starts from TP1 entry 10, plus Bankrupt
                // entry 35 when Bankrupt.B[1] is 2. It then loses RL1Summary entry 15 and the part
                // of RL1Summary entry 1 above entries 8 and 56.
                if (age < 18)
                {
                    T1Client.TP1QPPContributions.R[7] = 0m;
                }
                else
                {
                    if (T1Client.Bankrupt.B[1] == 2)
                    {
                        T1Client.TP1QPPContributions.R[7] = T1Client.TP1[10] + T1Client.Bankrupt[35];
                    }
                    else
                    {
                        T1Client.TP1QPPContributions.R[7] = T1Client.TP1[10];
                    }
                    decimal rl1Adjustment = T1Client.RL1Summary[15];
                    decimal rl1NetIncome = MathUtil.CFindPos((T1Client.RL1Summary[1] - T1Client.RL1Summary[8]) - T1Client.RL1Summary[56]);
                    // This subtraction can take entry 7 below zero; entry 39 passes the later
                    // difference through CFindPos.
                    T1Client.TP1QPPContributions.R[7] -= rl1Adjustment + rl1NetIncome;
                }
                T1Client.TP1QPPContributions[38] = T1Client.T1212[4];
                T1Client.TP1QPPContributions.R[41] = T1Client.TP1.R[230];
                // Entry 42 adds entries 38 and 41, and entry 39 is what is left of entry 7 after
                // it. Entry 8 then takes the smaller of entry 39 and the entry 6 cap: with entry 7
                // at 30,000, entry 42 at 5,000 and entry 6 at 20,000, entry 8 is 20,000.
                T1Client.TP1QPPContributions.R[42] = T1Client.TP1QPPContributions.NCSum(new int[] { 38, 41 });
                T1Client.TP1QPPContributions.R[39] = MathUtil.CFindPos(T1Client.TP1QPPContributions.R[7] - T1Client.TP1QPPContributions.R[42]);
                T1Client.TP1QPPContributions[8] = MathUtil.CFindMin(T1Client.TP1QPPContributions[6], T1Client.TP1QPPContributions[39]);
                T1Client.TP1QPPContributions[44] = T1Client.TP1ScheduleL[27];
                // Entry 9 totals entries 0, 1, 8 and 44 under the same limit used for entry 6.
                // Entry 11 is the part of entry 9 above the base amount in entry 10.
                if ((((T1Client.T4APSummary.R[1] > 0m) || (T1Client.T1[6] > 0m)) || (age == 18m)) || ((age == 70m) && ((T1Client.TP1QPPContributions.R[0] == 0m) && HasWorkedOutsideQuebec(T1Client))))
                {
                    T1Client.TP1QPPContributions.R[9] = MathUtil.CFindMin(MathUtil.CDollar(TaxConstants.TP1QPPExemptionLimit * (eligibleMonths / 12m)), MathUtil.CDollar(T1Client.TP1QPPContributions.NCSum(new int[] { 0, 1, 8, 44 })));
                }
                else
                {
                    T1Client.TP1QPPContributions.R[9] = MathUtil.CFindMin(TaxConstants.TP1QPPExemptionLimit, T1Client.TP1QPPContributions.NCSum(new int[] { 0, 1, 8, 44 }));
                }
                T1Client.TP1QPPContributions[11] = MathUtil.CFindPos(T1Client.TP1QPPContributions[9] - T1Client.TP1QPPContributions[10]);
                T1Client.TP1QPPContributions[12] = TaxConstants.TP1QPPRate2;
                // The rate is a percentage, so it is divided by 100: 20,000 at a rate of 10 gives
                // 2,000 in entry 13.
                T1Client.TP1QPPContributions[13] = MathUtil.CDollar(T1Client.TP1QPPContributions[11] * (T1Client.TP1QPPContributions[12] / 100m));
                T1Client.TP1QPPContributions.R[14] = T1Client.TP1QPPContributions.R[2];
                // Entry 15 doubles entry 2, copied into entry 14. Entry 16 is how far entry 13
                // exceeds entry 15, but a pre-bankruptcy return gets 0.
                T1Client.TP1QPPContributions[15] = T1Client.TP1QPPContributions.R[14] * 2;
                if (!new ArrayList(new BankruptStatus[] { BankruptStatus.PreBankrupt }).Contains((BankruptStatus) T1Client.Bankrupt.B[1]))
                {
                    T1Client.TP1QPPContributions[16] = MathUtil.CFindPos(T1Client.TP1QPPContributions[13] - T1Client.TP1QPPContributions[15]);
                }
                else
                {
                    T1Client.TP1QPPContributions[16] = 0m;
                }
                // CalcQPP must run at this point because entry 31 is read right after it and is
                // not set anywhere in this method.
                CalcQPP(T1Client);
                // TP1FindEligibleMonths is called again with false; if it returns zero months,
                // entry 32 is 0 even for someone over 17.
                if ((age > 17) && (TP1FindEligibleMonths(T1Client, false) != 0m))
                {
                    T1Client.TP1QPPContributions[32] = MathUtil.CFindMin(T1Client.TP1QPPContributions[16], T1Client.TP1QPPContributions[31]);
                }
                else
                {
                    T1Client.TP1QPPContributions[32] = 0m;
                }
                T1Client.TP1QPPContributions[40] = TaxConstants.TP1QPPContributionsRate;
                T1Client.TP1QPPContributions[34] = MathUtil.CDollar((T1Client.TP1QPPContributions[32] * T1Client.TP1QPPContributions[40]) / 100m);
                T1Client.TP1QPPContributions[17] = T1Client.TP1QPPContributions[15];
                T1Client.TP1QPPContributions[18] = T1Client.TP1QPPContributions[13];
                // Entry 19 is the reverse of entry 16: how far entry 15 (copied into 17) exceeds
                // entry 13 (copied into 18).
                T1Client.TP1QPPContributions[19] = MathUtil.CFindPos(T1Client.TP1QPPContributions[17] - T1Client.TP1QPPContributions[18]);
                T1Client.TP1QPPContributions[20] = TaxConstants.TP1QPPContributionsRate;
                // Entry 21 is nonzero only when the return is not pre-bankruptcy and T1Info entry
                // 6 is zero.
                if (!new ArrayList(new BankruptStatus[] { BankruptStatus.PreBankrupt }).Contains((BankruptStatus) T1Client.Bankrupt.B[1]) && (T1Client.T1Info[6] == 0m))
                {
                    // The 0.001 comes off the product before CDollar, so a product of 12.345
                    // reaches CDollar as 12.344.
                    T1Client.TP1QPPContributions[21] = MathUtil.CDollar((T1Client.TP1QPPContributions[19] * (T1Client.TP1QPPContributions[20] / 100m)) - 0.001m);
                }
                else
                {
                    T1Client.TP1QPPContributions[21] = 0m;
                }
            }
        }

        /// <summary>
        /// Copies S entries for identification, totals several income sources into entry 7, then
        /// limits that total by the T929 figures. Which entries get filled depends on T929 entry
        /// 12, and entry 22 gives the final amount.
        /// </summary>
        public static void CalcTP35801(T12012Client T1Client)
        {
            T1Client.TP35801[0] = TaxConstants.TaxYear;
            T1Client.TP35801.S[0] = T1Client.T1Info.S[4];
            T1Client.TP35801.S[4] = T1Client.T1Info.S[3];
            T1Client.TP35801.S[1] = T1Client.T1Info.S[1];
            T1Client.TP35801.S[2] = T1Client.TP1Calc.S[2];
            T1Client.TP35801.S[3] = T1Client.T1Info.S[10];
            // Entry 1 adds TP1 entries 10 and 18, plus TP1 entry 16 only through CFindPos.
            T1Client.TP35801[1] = T1Client.TP1.NCSum(new int[] { 10, 18 }) + MathUtil.CFindPos(T1Client.TP1[16]);
            // Each of the five self-employment groups goes through CFindPos separately, so a
            // negative figure in one does not reduce another.
            T1Client.TP35801[2] = (((MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80, 1)) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C, 1))) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P, 1))) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm, 1))) + MathUtil.CFindPos(T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish, 1));
            T1Client.TP35801[3] = T1Client.TP1OtherIncome.NCSum(new int[] { 35, 16 });
            T1Client.TP35801[4] = T1Client.TP1OtherIncome[91];
            T1Client.TP35801[5] = T1Client.TP1OtherIncome[78];
            T1Client.TP35801[6] = T1Client.T4E[9] + T1Client.TP1OtherIncome[81];
            T1Client.TP35801[7] = T1Client.TP35801.NCSum(new int[] { 1, 2, 3, 4, 5, 6 });
            T1Client.TP35801[8] = T1Client.T929[1];
            T1Client.TP35801[9] = T1Client.T929[2];
            T1Client.TP35801[10] = MathUtil.CFindPos(T1Client.TP35801[8] - T1Client.TP35801[9]);
            // When T929 entry 12 is zero, entries 11 and 12 carry the income total and the T929
            // difference, and entries 14 and 15 are cleared. Any other value clears entries 11 and
            // 12 and fills 14, 15 and 20 instead.
            if (T1Client.T929[12] == 0m)
            {
                T1Client.TP35801[11] = T1Client.TP35801[7];
                T1Client.TP35801[12] = T1Client.TP35801[10];
            }
            else
            {
                T1Client.TP35801.ClearReals(new int[] { 11, 12 });
            }
            T1Client.TP35801[13] = MathUtil.CFindMin(T1Client.TP35801[11], T1Client.TP35801[12]);
            if (T1Client.T929[12] > 0m)
            {
                // The sum starts from PeekR(33) less many deduction lines, with PeekR(43)
                // added back, and is floored at zero.
                T1Client.TP35801[14] = MathUtil.CFindPos((decimal) ((((((((((((((T1Client.TP1.PeekR(33) - T1Client.TP1.PeekR(204)) - T1Client.TP1[51]) - T1Client.TP1[14]) - T1Client.TP1[53]) - T1Client.TP1.PeekR(58)) - T1Client.TP1.PeekR(59)) - T1Client.TP1.PeekR(60)) - T1Client.TP1.PeekR(62)) - T1Client.TP1.PeekR(80)) - T1Client.TP1.PeekR(64)) - T1Client.TP1[205]) - T1Client.TP1.PeekR(50)) - T1Client.TP1OtherDed.NCSum(new int[] { 
                    20, 21, 68, 89, 69, 7, 93, 22, 50, 51, 52, 53, 23, 25, 24, 28, 29, 11, 81, 91, 
                    117, 73, 67, 30, 48, 31, 32, 33
                })) - T1Client.TP1OtherDedOther.SumSlips(0)) + T1Client.TP1.PeekR(43));
                T1Client.TP35801[15] = T1Client.TP35801[7];
            }
            else
            {
                T1Client.TP35801.ClearReals(new int[] { 14, 15 });
            }
            T1Client.TP35801[16] = MathUtil.CFindPos(T1Client.TP35801[14] - T1Client.TP35801[15]);
            T1Client.TP35801[17] = T1Client.T929[12];
            // Entry 18 is T929 entry 12 times 375. Entry 19 is the least of entry 16, that product
            // and 15,000; e.g. 20 in entry 12 gives 7,500, so a larger entry 16 is cut to 7,500.
            T1Client.TP35801[18] = T1Client.TP35801[17] * 375;
            T1Client.TP35801[19] = MathUtil.CFindMinList(new decimal[] { T1Client.TP35801[16], T1Client.TP35801[18], 15000m });
            if (T1Client.T929[12] > 0m)
            {
                T1Client.TP35801[20] = T1Client.TP35801[7];
            }
            else
            {
                T1Client.TP35801[20] = 0m;
            }
            T1Client.TP35801[21] = T1Client.TP35801.NCSum(new int[] { 19, 20 });
            // Entry 22 caps the sum of entries 19 and 20 at the T929 difference in entry 10.
            T1Client.TP35801[22] = MathUtil.CFindMin(T1Client.TP35801[10], T1Client.TP35801[21]);
        }

        /// <summary>
        /// Runs only when TP1Calc.B[2] is positive. Entry 5 is the basic amount, reduced by the
        /// rate applied to income in entry 1 above the second basic amount. With amounts of 15,000
        /// and 30,000 and a rate of 0.5, income of 40,000 gives 15,000 - 5,000 = 10,000.
        /// </summary>
        public static void CalcTP1Copyright(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1Copyright[0] = TaxConstants.TP1CopyRightBasicAmount;
                T1Client.TP1Copyright[2] = TaxConstants.TP1CopyRightSecondBasicAmount;
                T1Client.TP1Copyright[3] = MathUtil.CFindPos(T1Client.TP1Copyright[1] - T1Client.TP1Copyright[2]);
                // TP1CopyRightRate multiplies directly, without the division by 100 used for rates
                // elsewhere, so it acts as a fraction.
                T1Client.TP1Copyright[4] = T1Client.TP1Copyright[3] * TaxConstants.TP1CopyRightRate;
                T1Client.TP1Copyright[5] = MathUtil.CFindPos(T1Client.TP1Copyright[0] - T1Client.TP1Copyright[4]);
                // The deduction is written to both TP1Copyright line 6 and TP1OtherDed line 43,
                // so the two always agree; it can never be more than the income on line 1.
                StructUtil.Assign2Values(T1Client.TP1Copyright, 6, T1Client.TP1OtherDed, 43, MathUtil.CFindMin(T1Client.TP1Copyright[1], T1Client.TP1Copyright[5]));
                T1Client.TP1Copyright[8] = TaxConstants.TP1ArtisticActivitieAmount;
                T1Client.TP1Copyright[9] = T1Client.TP1Copyright[6];
                T1Client.TP1Copyright[10] = T1Client.TP1Copyright.NCSum(new int[] { 8, 9 });
                T1Client.TP1Copyright[11] = MathUtil.CFindPos(T1Client.TP1Copyright[7] - T1Client.TP1Copyright[10]);
                T1Client.TP1Copyright[13] = MathUtil.CFindMin(T1Client.TP1Copyright[11], T1Client.TP1Copyright[12]);
            }
        }

        /// <summary>
        /// For every index of T1M, fills the TP347 copy with the same index from that T1M copy and
        /// T1Info. It then totals the expenses and works out the claimable part. Each copy is
        /// handled on its own; nothing carries over between iterations.
        /// </summary>
        public static void CalcTP1NetIncome_CalcMovingExpenses(T12012Client T1Client)
        {
            // The province search runs from 1 up to the highest T1Province value, so a
            // provinceIndex of 0 means no match.
            int lastProvince = Enum.GetValues(typeof(T1Province)).GetUpperBound(0);
            for (int i = 0; i < T1Client.T1M.CopyCount; i++)
            {
                TSingleGroup tp347Copy = T1Client.TP347[i];
                TSingleGroup movingCopy = T1Client.T1M[i];
                tp347Copy.B[3] = movingCopy.B[1];
                tp347Copy.S[0] = T1Client.T1Info.S[4];
                tp347Copy.S[1] = T1Client.T1Info.S[3];
                tp347Copy.S[2] = T1Client.T1Info.S[1];
                // Address parts are joined with single spaces and only the last part is trimmed,
                // so an empty middle part leaves two spaces in a row.
                tp347Copy.S[3] = ((((movingCopy.S[2] + " ") + movingCopy.S[3]) + " ") + movingCopy.S[4]) + " " + movingCopy.S[5].Trim();
                tp347Copy.S[5] = movingCopy.S[6];
                tp347Copy.S[11] = ((((movingCopy.S[20] + " ") + movingCopy.S[21]) + " ") + movingCopy.S[22]) + " " + movingCopy.S[23].Trim();
                tp347Copy.S[13] = movingCopy.S[24];
                tp347Copy.S[14] = movingCopy.S[30];
                tp347Copy.B[1] = movingCopy.B[0];
                tp347Copy.S[16] = ((((movingCopy.S[31] + " ") + movingCopy.S[32]) + " ") + movingCopy.S[33]) + " " + movingCopy.S[34];
                tp347Copy.S[18] = movingCopy.S[35];
                tp347Copy[1] = movingCopy[2];
                tp347Copy[2] = movingCopy[13];
                tp347Copy[3] = movingCopy[44];
                tp347Copy[4] = movingCopy[45];
                // Entry 5 is entry 3 less entry 4, passed through CFindPos; further down it
                // decides whether entry 44 is allowed.
                tp347Copy[5] = MathUtil.CFindPos(tp347Copy[3] - tp347Copy[4]);
                tp347Copy[9] = T1Client.T1Info[7];
                tp347Copy[0] = TaxConstants.TaxYear;
                tp347Copy[10] = movingCopy[20];
                tp347Copy.S[23] = movingCopy.S[40];
                tp347Copy[11] = movingCopy[4];
                tp347Copy.S[21] = movingCopy.S[42];
                tp347Copy[13] = movingCopy[5];
                tp347Copy[46] = movingCopy[0];
                tp347Copy[50] = movingCopy[8];
                tp347Copy[48] = movingCopy[12];
                tp347Copy[51] = movingCopy[1];
                tp347Copy[49] = movingCopy[3];
                // When B[3], copied from the T1M copy's B[1], is not 1, entries 14, 18 and 22 take
                // the amounts in entries 46, 51 and 49. When it is 1, they are computed from
                // entries 13, 50 and 48 at fixed rates.
                if (tp347Copy.B[3] != 1)
                {
                    tp347Copy[14] = tp347Copy[46];
                    tp347Copy[18] = tp347Copy[51];
                    tp347Copy[22] = tp347Copy[49];
                }
                else
                {
                    // The province is looked up in S[4] first, and in S[22] only if that finds
                    // nothing. Each text is compared case-insensitively with the full name, French
                    // name and abbreviation in BilingualProvListArray.
                    int provinceIndex = 0;
                    if (!string.IsNullOrEmpty(movingCopy.S[4]))
                    {
                        for (int province = 1; province <= lastProvince; province++)
                        {
                            if ((((string.Compare(movingCopy.S[4], BilingualProvListArray[province].FullName, true) == 0) || (string.Compare(movingCopy.S[4], BilingualProvListArray[province].FrenchName, true) == 0)) || (string.Compare(movingCopy.S[4], BilingualProvListArray[province].Abbrev, true) == 0)))
                            {
                                provinceIndex = province;
                                break;
                            }
                        }
                    }
                    if ((provinceIndex == 0) && !string.IsNullOrEmpty(movingCopy.S[22]))
                    {
                        for (int province = 1; province <= lastProvince; province++)
                        {
                            if ((((string.Compare(movingCopy.S[22], BilingualProvListArray[province].FullName, true) == 0) || (string.Compare(movingCopy.S[22], BilingualProvListArray[province].FrenchName, true) == 0)) || (string.Compare(movingCopy.S[22], BilingualProvListArray[province].Abbrev, true) == 0)))
                            {
                                provinceIndex = province;
                                break;
                            }
                        }
                    }
                    // With no match the rate is 100, so entry 14 equals entry 13. With a matched
                    // rate of 50, an entry 13 of 300 gives 150.
                    decimal provincialRate = (provinceIndex != 0) ? TaxConstants.ProvincialRate[provinceIndex] : 100m;
                    tp347Copy[14] = MathUtil.CDollar((tp347Copy[13] * provincialRate) / 100m);
                    tp347Copy[18] = tp347Copy[50] * TaxConstants.TP347SimplifiedMealsRate;
                    tp347Copy[22] = tp347Copy[48] * TaxConstants.TP347SimplifiedMealsRate;
                }
                tp347Copy[16] = movingCopy[22];
                tp347Copy[15] = movingCopy[6];
                tp347Copy[17] = movingCopy[7];
                tp347Copy[20] = movingCopy[24];
                tp347Copy[19] = movingCopy[9];
                tp347Copy[21] = movingCopy[10];
                tp347Copy[23] = movingCopy[27];
                tp347Copy[24] = movingCopy[42];
                tp347Copy[25] = movingCopy[15];
                tp347Copy[27] = movingCopy[28];
                tp347Copy[28] = movingCopy[29];
                tp347Copy[29] = movingCopy[30];
                tp347Copy[31] = movingCopy[31];
                tp347Copy.S[24] = movingCopy.S[51];
                tp347Copy[32] = movingCopy[16];
                tp347Copy[33] = movingCopy[32];
                tp347Copy[34] = movingCopy[33];
                tp347Copy[36] = movingCopy[41];
                // Entry 37 includes entries 12, 30 and 35, which this loop never sets, so they
                // keep whatever the TP347 copy already holds.
                tp347Copy[37] = tp347Copy.NCSum(new int[] { 10, 14, 16, 18, 20, 22, 23, 24, 27, 28, 29, 30, 31, 33, 34, 35, 36, 12 });
                // Entry 38 is entries 6 and 7 less entry 8, and entry 40 adds entry 39. These
                // inputs also come from the copy itself.
                tp347Copy[38] = MathUtil.CFindPos(tp347Copy.Sum(6, 7) - tp347Copy[8]);
                tp347Copy[40] = tp347Copy.Sum(38, 39);
                tp347Copy[42] = MathUtil.CFindPos(tp347Copy[37] - tp347Copy[40]);
                tp347Copy[43] = movingCopy[38];
                // Entry 44 is allowed only when entry 5 is above 39; it is then the smaller of
                // entry 42 and entry 43. With entry 42 at 5,000 and entry 43 at 3,000, entry 44 is
                // 3,000 and entry 45 is 2,000. If entry 5 is 39 or less, all 5,000 stays in entry
                // 45.
                if (tp347Copy[5] > 39m)
                {
                    tp347Copy[44] = MathUtil.CFindMin(tp347Copy[42], tp347Copy[43]);
                }
                else
                {
                    tp347Copy[44] = 0m;
                }
                tp347Copy[45] = MathUtil.CFindPos(tp347Copy[42] - tp347Copy[44]);
            }
        }
    }
}
