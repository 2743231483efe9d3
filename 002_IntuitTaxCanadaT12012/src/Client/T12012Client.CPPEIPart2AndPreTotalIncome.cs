/*
 * Fills calculated lines on one T12012Client's groups: the T2204 EI lines with T1[320] and
 * Schedule1[103], the pension-adjustment forms RC267, RC268 and RC269 feeding T1[102] and T1[103],
 * T1223 and T929 lines, and the pre-total-income deductions. Several static helpers instead return
 * totals: foreign slip boxes, T3 income including the spouse's table, rebate amounts across
 * business-form copies, and T5013 amounts added into the caller's ref variables. Each method reads
 * lines that other calculations leave in the client's groups, so its results are only as current
 * as those inputs when it runs.
 */
using System;
using System.Collections.Generic;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClient4, IGPClientTaxConstants, IGPClient2, IGPClientTP1XMLBuilder, IClientT1013Batch, IOnlineChanges
    {
        public static void CalcCPPandEIPart2(T12012Client T1Client)
        {
            // The flag is reused three more times. It picks the QC-prefixed rate and maximum
            // constants, and in the else branch it leaves T1Calc[16] out of the contribution sum.
            bool flag = T1Client.T1Info.B[11] == 6;
            if (flag && T1Client.Schedule10.B[0] != 0)
            {
                T1Client.T2204.ClearReals(10, 11, 12, 13, 14, 15, 16, 17);
                T1Client.T1.R[320] = T1Client.Schedule10.R[12];
            }
            else
            {
                if ((T1Client.T4Summary.R[7] + T1Client.Bankrupt.R[16]) <= TaxConstants.T2204BasicAmount &&
                    (T1Client.Schedule13.B[0] != 1 || !(T1Client.Schedule13[8] > 0.0m)))
                {
                    T1Client.T2204.R[10] = 0.0m;
                }
                else
                {
                    T1Client.T2204.R[10] = MathUtil.CFindMin(T1Client.T4Summary.R[7] + T1Client.Bankrupt.R[16], TaxConstants.EIMaximumEarnings);
                }
                if (flag)
                {
                    StructUtil.Assign2Values(T1Client.T2204, 11, T1Client.T2204, 17, T1Client.T4Summary[4] + T1Client.Bankrupt.R[15]);
                }
                else
                {
                    StructUtil.Assign2Values(T1Client.T2204, 11, T1Client.T2204, 17, T1Client.T4Summary[4] + T1Client.T1Calc[16] + T1Client.Bankrupt.NCSum(15, 42));
                }
                T1Client.T2204[7] = T1Client.Schedule13[8];
                T1Client.T2204[8] = T1Client.T2204[10] + T1Client.T2204[7];
                T1Client.T2204[9] = T1Client.Schedule13[10];
                T1Client.T2204[18] = T1Client.T2204[11] + T1Client.T2204[9];
                T1Client.T2204.R[15] = MathUtil.CFindPos(T1Client.T2204.R[8] - TaxConstants.T2204BasicAmount);
                T1Client.T2204.R[16] = MathUtil.CFindPos(T1Client.T2204.R[18] - T1Client.T2204.R[15]);
                if (flag)
                {
                    // The premium is insurable earnings times the rate, rounded by CDollar and
                    // then capped at the maximum premium.
                    T1Client.T2204.R[12] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.T2204.R[10] * TaxConstants.QCEIPremiumRate), TaxConstants.QCEIMaximumPremiums);
                }
                else
                {
                    T1Client.T2204.R[12] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.T2204.R[10] * TaxConstants.EIPremiumRate), TaxConstants.EIMaximumPremiums);
                }
                T1Client.T2204.R[13] = MathUtil.CFindPos(T1Client.T2204.R[17] - T1Client.T2204.R[12]);
                if (T1Client.Bankrupt.B[1] != 1)
                {
                    T1Client.T2204.R[14] = MathUtil.CFindMax(T1Client.T2204.R[16], T1Client.T2204.R[13]);
                }
                else
                {
                    T1Client.T2204.R[14] = 0.0m;
                }
                decimal num = MathUtil.CFindMin(T1Client.T2204.R[14], T1Client.T2204.R[17]);
                if (num > 1.0m)
                {
                    T1Client.T1.R[320] = num;
                }
                else
                {
                    T1Client.T1.R[320] = 0.0m;
                }
            }
            if (T1Client.Bankrupt.B[1] != 2)
            {
                if (flag)
                {
                    if (T1Client.Schedule10.B[0] == 1)
                    {
                        T1Client.Schedule1.R[103] = MathUtil.CFindMin(T1Client.Schedule10.R[9], T1Client.Schedule10.R[10]);
                    }
                    else
                    {
                        T1Client.Schedule1.R[103] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.T4Summary[4] - T1Client.T1[320]), TaxConstants.EIMaximumPremiums);
                    }
                }
                else
                {
                    T1Client.Schedule1.R[103] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.T4Summary[4] + T1Client.T4Summary[25] - T1Client.T1[320]), TaxConstants.EIMaximumPremiums);
                }
                T1Client.T2204.ClearReals(20, 21, 22);
                return;
            }
            T1Client.T2204.R[20] = MathUtil.CFindMinList(T1Client.T2204.R[15], T1Client.T2204.R[17], T1Client.T2204.R[12]);
            if (flag)
            {
                T1Client.T2204.R[21] = MathUtil.CFindMinList(
                    MathUtil.CFindPos(MathUtil.CFindMin(T1Client.Bankrupt.R[16], TaxConstants.QCEIMaximumEarnings) - TaxConstants.T2204BasicAmount),
                    T1Client.Bankrupt.R[15],
                    MathUtil.CFindMin(T1Client.Bankrupt.R[16] * TaxConstants.QCEIPremiumRate, TaxConstants.QCEIMaximumPremiums));
            }
            else
            {
                T1Client.T2204.R[21] = MathUtil.CFindMinList(
                    MathUtil.CFindPos(MathUtil.CFindMin(T1Client.Bankrupt.R[16], TaxConstants.EIMaximumEarnings) - TaxConstants.T2204BasicAmount),
                    T1Client.Bankrupt.NCSum(15, 42),
                    MathUtil.CFindMin(T1Client.Bankrupt.NCSum(16, 43) * TaxConstants.EIPremiumRate, TaxConstants.EIMaximumPremiums));
            }
            StructUtil.Assign2Values(T1Client.Schedule1, 103, T1Client.T2204, 22, MathUtil.CFindPos(T1Client.T2204.R[20] - T1Client.T2204.R[21]));
        }

        /// <summary>
        /// Each slip's field 1 is divided by 100 twice to give a multiplier, so 12500 becomes 1.25
        /// and a box of 200 contributes 250. A zero field is treated as 1, leaving the box
        /// unscaled. Each slip is rounded by CDollar before it is added, and an empty table returns
        /// 0.
        /// </summary>
        public static decimal SumForeignBox(T12012Client T1Client, int Box)
        {
            decimal total = 0.0m;
            for (int index = 0; index < T1Client.ForeignTable.GroupCount; ++index)
            {
                TSingleGroup slip = T1Client.ForeignTable[index];
                decimal slipRate = slip[1] / 100.0m / 100.0m;
                if (slipRate == 0.0m)
                {
                    slipRate = 1.0m;
                }

                total += MathUtil.CDollar((slip[Box] * slipRate));
            }
            return total;
        }

        /// <summary>
        /// For each row, the positive excess of fields 6 and 20 over fields 9, 13, 14 and 15 is
        /// scaled by the field 21 multiplier (0 becomes 1) and by a percentage. Example: excess
        /// 1000, multiplier 1, percentage 50 gives 500. The multiplier passes through double and
        /// back to decimal.
        /// </summary>
        public static decimal SumT3OtherIncome(T12012Client T1Client)
        {
            decimal total = 0.0m;
            for (int GroupIndex = 0; GroupIndex < T1Client.T3Table.GroupCount; ++GroupIndex)
            {
                TSingleGroup singleGroup = T1Client.T3Table[GroupIndex];
                double rowRate = Convert.ToDouble(singleGroup[21] / 100.0m / 100.0m);
                if (rowRate == 0.0)
                {
                    rowRate = 1.0;
                }

                total += MathUtil.CDollar(MathUtil.CFindPos(singleGroup.NCSum(6, 20) - singleGroup.NCSum(9, 13, 14, 15)) * Convert.ToDecimal(rowRate) * (singleGroup[19] / 100.0m));
            }
            // Spouse rows are added to the same total but take their percentage from field 0
            // instead of field 19. With no spouse, only the client's own rows count.
            T12012Client spouse = (T12012Client)T1Client.Spouse;
            if (spouse != null)
            {
                for (int GroupIndex = 0; GroupIndex < spouse.T3Table.GroupCount; ++GroupIndex)
                {
                    TSingleGroup singleGroup = spouse.T3Table[GroupIndex];
                    double rowRate = Convert.ToDouble(singleGroup[21] / 100.0m / 100.0m);
                    if (rowRate == 0.0)
                    {
                        rowRate = 1.0;
                    }

                    total += MathUtil.CDollar(MathUtil.CFindPos(singleGroup.NCSum(6, 20) - singleGroup.NCSum(9, 13, 14, 15)) * Convert.ToDecimal(rowRate) * (singleGroup[0] / 100.0m));
                }
            }
            return total;
        }

        /// <summary>
        /// Adds one line from every copy of four forms: R[10] of T2125 and T2042, R[92] of T2121
        /// and R[50] of T776. A form with no copies adds nothing.
        /// </summary>
        public static decimal GetGSTRebateForPartners(T12012Client T1Client)
        {
            decimal rebate = 0.0m;
            for (int CopyIndex = 0; CopyIndex < T1Client.T2125Client.CopyCount; ++CopyIndex)
            {
                rebate += T1Client.T2125Client[CopyIndex].R[10];
            }
            for (int CopyIndex = 0; CopyIndex < T1Client.T2042Client.CopyCount; ++CopyIndex)
            {
                rebate += T1Client.T2042Client[CopyIndex].R[10];
            }
            for (int CopyIndex = 0; CopyIndex < T1Client.T2121Client.CopyCount; ++CopyIndex)
            {
                rebate += T1Client.T2121Client[CopyIndex].R[92];
            }
            for (int CopyIndex = 0; CopyIndex < T1Client.T776Client.CopyCount; ++CopyIndex)
            {
                rebate += T1Client.T776Client[CopyIndex].R[50];
            }
            return rebate;
        }

        public static void CalcPensionAdjustment(T12012Client GPClient)
        {
            int[] Boxes = new int[3] {8, 10, 14};
            GPClient.RC267[32] = TaxConstants.RC267PensionPercentage;
            GPClient.RC267[2] = MathUtil.CFindMin(GPClient.RC267[0], GPClient.RC267[1]);
            GPClient.RC267[4] = MathUtil.CDollar(GPClient.RC267[3] * TaxConstants.RC267PensionPercentage / 100.0m);
            GPClient.RC267[5] = TaxConstants.RC267PurchaseLimit;
            GPClient.RC267[6] = MathUtil.CFindMin(GPClient.RC267[4], GPClient.RC267[5]);
            if (GPClient.RC268[0] > 0.0m)
            {
                GPClient.RC268[2] = MathUtil.CFindMin(GPClient.RC268[0], GPClient.RC268[1]);
                GPClient.RC268[3] = GPClient.T1RRSPDeduction[45];
                GPClient.RC268[4] = GPClient.Schedule7[6];
                GPClient.RC268[5] = MathUtil.CFindPos(GPClient.RC268[3] - GPClient.RC268[4]);
                GPClient.RC268[6] = MathUtil.CFindMin(GPClient.RC268[2], GPClient.RC268[5]);
            }
            else
            {
                GPClient.RC268.ClearReals(new int[5]
                {
                  2,
                  3,
                  4,
                  5,
                  6
                });
            }
            GPClient.RC268[7] = TaxConstants.RC268PurchaseLimit;
            GPClient.RC268[10] = MathUtil.CDollar(GPClient.RC268[9] * TaxConstants.RC268AmountPercentage / 100.0m);
            GPClient.RC268[13] = MathUtil.CDollar(GPClient.RC268[12] * TaxConstants.RC268AmountPercentage / 100.0m);
            GPClient.RC268[14] = MathUtil.CFindMax(GPClient.RC268[11], GPClient.RC268[13]);
            decimal num = TaxConstants.RC268PurchaseLimit;
            if (!GPClient.RC268.IsEmptyIncludes(Boxes, new int[0], new int[0]))
            {
                for (int index = 0; index <= Boxes.GetUpperBound(0); ++index)
                {
                    if (GPClient.RC268[Boxes[index]] > 0.0m && MathUtil.CFindMin(GPClient.RC268[7], GPClient.RC268[Boxes[index]]) < num)
                    {
                        num = MathUtil.CFindMin(GPClient.RC268[7], GPClient.RC268[Boxes[index]]);
                    }
                }
                GPClient.RC268[15] = num;
            }
            else
            {
                GPClient.RC268[15] = 0.0m;
            }
            decimal AttendanceMonths;
            decimal MonthsOut = 0.0m;
            // T1.B[6] equal to 6 counts months with TP1FindEligibleMonths. Otherwise
            // FindEligibleMonths is used, and its MonthsOut result is not read afterwards.
            if (GPClient.T1.B[6] == 6)
            {
                AttendanceMonths = TP1FindEligibleMonths(GPClient, true);
            }
            else
            {
                AttendanceMonths = FindEligibleMonths(GPClient, ref MonthsOut);
            }
            GPClient.RC269[32] = TaxConstants.RC269DeductionPercentage;
            GPClient.RC269[33] = TaxConstants.RC269PensionPercentage;
            GPClient.RC269[0] = MathUtil.CFindMin(GPClient.T4Summary[8] + GPClient.Bankrupt[13], MathUtil.CDollar(TaxConstants.CPPMaxEarnings * (AttendanceMonths / TaxConstants.MonthsInAYear)));
            GPClient.RC269[2] = MathUtil.CFindMin(GPClient.RC269.Sum(0, 1), TaxConstants.CPPMaxEarnings);
            GPClient.RC269[3] = MathUtil.CDollar(TaxConstants.CPPBasicExemption * (AttendanceMonths / TaxConstants.MonthsInAYear));
            GPClient.RC269[4] = MathUtil.CFindPos(GPClient.RC269[2] - GPClient.RC269[3]);
            GPClient.RC269[5] = TaxConstants.RC269ContributionRatePercentage;
            GPClient.RC269[6] = MathUtil.CDollar(GPClient.RC269[4] * GPClient.RC269[5] / 100.0m);
            GPClient.RC269[7] = GPClient.Schedule1[101];
            GPClient.RC269[8] = MathUtil.CFindPos(GPClient.RC269[6] - GPClient.RC269[7]);
            GPClient.RC269[10] = MathUtil.CFindMin(GPClient.RC269[8], GPClient.RC269[9]);
            GPClient.RC269[12] = MathUtil.CFindPos(GPClient.RC269[9] - GPClient.RC269[10]);
            GPClient.RC269[13] = GPClient.RC269.Sum(11, 12);
            GPClient.RC269[15] = MathUtil.CDollar(GPClient.RC269[14] * TaxConstants.RC269DeductionPercentage / 100.0m);
            GPClient.RC269[16] = MathUtil.CDollar(TaxConstants.RC269PurchaseLimit * 0.5m);
            GPClient.RC269[17] = MathUtil.CFindMinList(new decimal[3]
            {
                GPClient.RC269[13],
                GPClient.RC269[15],
                GPClient.RC269[16]
            });
            GPClient.RC269[19] = MathUtil.CDollar(GPClient.RC269[18] * TaxConstants.RC269PensionPercentage / 100.0m);
            GPClient.RC269[20] = TaxConstants.RC269PurchaseLimit;
            GPClient.RC269[21] = MathUtil.CFindMin(GPClient.RC269[19], GPClient.RC269[20]);
            // The RC267, RC268 and RC269 results must be computed above before these two totals
            // are formed.
            GPClient.T1[102] = GPClient.T4Summary[12] + GPClient.T4ASummary[21] + GPClient.RC267[6] + GPClient.RC268[15] + GPClient.RC269[21];
            GPClient.T1[103] = MathUtil.CDollar(GPClient.T1RPP[45]) + GPClient.RC267[2] + GPClient.RC268[6] + GPClient.RC269[17];
        }

        public static void GetT5013RentalLPLandTaxShelter(T12012Client T1Client, int PercentField, ref decimal RentalCCA, ref decimal RentalIncome, ref decimal LimitedPartnershipLosses, ref decimal TaxShelterCarryingCharges)
        {
            for (int GroupIndex = T1Client.T5013Table.GroupCount - 1; GroupIndex >= 0; --GroupIndex)
            {
                TSingleGroup singleGroup = T1Client.T5013Table[GroupIndex];
                if (string.IsNullOrEmpty(singleGroup.S[1]) && new List<int>(new int[3] {0, 1, 3}).Contains((int)singleGroup.B[2]))
                {
                    RentalIncome += MathUtil.CDollar(MathUtil.CFindPos(singleGroup[2]) * (singleGroup[PercentField] / 100.0m));
                    if (singleGroup.B[1] == 12)
                    {
                        RentalCCA += MathUtil.CDollar(singleGroup[14] * (singleGroup[PercentField] / 100.0m));
                        RentalIncome += MathUtil.CDollar(MathUtil.CFindPos(singleGroup[0]) * (singleGroup[PercentField] / 100.0m));
                    }
                }
                if (!string.IsNullOrEmpty(singleGroup.S[1]) || new List<int>(new int[3] {0, 1, 3}).Contains((int)singleGroup.B[2]))
                {
                    LimitedPartnershipLosses += MathUtil.CDollar(MathUtil.CFindPos(-singleGroup[0]) * (singleGroup[PercentField] / 100.0m)) + MathUtil.CDollar(MathUtil.CFindPos(-singleGroup[2]) * (singleGroup[PercentField] / 100.0m));
                }
                if (!string.IsNullOrEmpty(singleGroup.S[1]))
                {
                    TaxShelterCarryingCharges += MathUtil.CDollar(singleGroup[14] * (singleGroup[PercentField] / 100.0m));
                }
            }
        }

        public static void PreTotalIncome(T12012Client T1Client)
        {
            // Support lines are totals of the support tables' slips, copied onto T1. AddBlankLine
            // runs after each table's sums are taken.
            T1Client.Support[0] = T1Client.SupportTable1.SumSlips(0);
            T1Client.T1[3] = T1Client.Support[0];
            T1Client.Support[1] = T1Client.SupportTable1.SumSlips(1);
            T1Client.T1[34] = T1Client.Support[1];
            T1Client.SupportTable1.AddBlankLine(new int[2]
            {
              0,
              1
            }, new int[1], new int[1]);
            T1Client.Support[2] = T1Client.SupportTable2.SumSlips(0);
            T1Client.T1[4] = T1Client.Support[2];
            T1Client.Support[3] = T1Client.SupportTable2.SumSlips(1);
            T1Client.T1[112] = T1Client.Support[3];
            T1Client.SupportTable2.AddBlankLine(new int[2]
            {
              0,
              1
            }, new int[3]
            {
              0,
              1,
              2
            }, new int[0]);
            for (int CopyIndex = 0; CopyIndex < T1Client.T1223.CopyCount; ++CopyIndex)
            {
                TSingleGroup t1223 = T1Client.T1223[CopyIndex];
                t1223.S[0] = T1Client.T1Info.S[4];
                t1223.S[1] = T1Client.T1Info.S[3];
                t1223[14] = TaxConstants.TaxYear;
                t1223.S[2] = T1Client.T1Info.S[1];
                t1223.S[3] = T1Client.T1Calc.S[4];
                t1223[13] = T1Client.T1Info[7];
                decimal linkedT4Total = 0.0m;
                for (int GroupIndex = 0; GroupIndex < T1Client.T4Table.GroupCount; ++GroupIndex)
                {
                    if (T1Client.T4Table[GroupIndex].FindLinkSingle(t1223) != null)
                    {
                        linkedT4Total += T1Client.T4Table[GroupIndex].R[20];
                    }
                }
                t1223[12] = linkedT4Total;
                t1223[2] = MathUtil.CDollar(t1223[1] / 3.0m);
                t1223[4] = t1223[3] * TaxConstants.T1223MonthlyAllowanceAmount;
                t1223[5] = MathUtil.CFindMax(t1223[2], t1223[4]);
                t1223[8] = MathUtil.CFindPos(t1223[6] - t1223[7]);
                t1223[9] = MathUtil.CFindMin(t1223[5], t1223[8]);
                t1223[10] = MathUtil.CFindMin(t1223[6], t1223[9]);
                t1223[11] = MathUtil.CFindMin(t1223[1], t1223[10]);
            }
            if (T1Client.T1223.SumForms(11) > 0.0m)
            {
                StructUtil.Assign2Values(T1Client.T1OtherDed, 27, T1Client.T1, 136, MathUtil.CFindMin(T1Client.T1223.SumForms(1), T1Client.T1223.SumForms(11) + T1Client.T1223.SumForms(12)));
            }
            else
            {
                StructUtil.Assign2Values(T1Client.T1OtherDed, 27, T1Client.T1, 136, T1Client.T1223.SumForms(12));
            }
            T1Client.T1OtherDed[6] = T1Client.T1OtherDed.Sum(1, 5) + T1Client.T1OtherDed.NCSum(57, 76, 94) + T1Client.T1OtherDedEmploymentExpenses.SumSlips(0);
            T1Client.T1[115] = MathUtil.CDollar(T1Client.T1OtherDed[6]);
            T1Client.T929[6] = T1Client.T1.NCSum(20, 22) + T1Client.T1Calc[10] + T1Client.T1OtherIncome[49] + T1Client.T4E[9] + T1Client.T4ASummary[30] + T1Client.T4ASummary[35];
            T1Client.T929[9] = MathUtil.CFindPos(T1Client.T1.PeekR(100) - T1Client.T1.NCSum(103, 104, 105, 106, 110, 111, 112, 113, 114, 115, 121, 135, 136) - T1Client.T1.PeekR(107) - T1Client.T1.PeekR(116) - T1Client.T1.PeekR(134) - T1Client.T1.PeekR(137));
            T1Client.T929[10] = T1Client.T929[6];
            T1Client.T929[11] = MathUtil.CFindPos(T1Client.T929[9] - T1Client.T929[10]);
            T1Client.T929[14] = MathUtil.CDollar(T1Client.T929[12] * 375.0m);
            T1Client.T929[15] = MathUtil.CFindMinList(T1Client.T929[11], T1Client.T929[14], 15000.0m);
            T1Client.T929[13] = T1Client.T929.NCSum(6, 15);
            T1Client.T929[18] = MathUtil.CFindMin(T1Client.T929[3], T1Client.T929[13]);
            T1Client.T1[108] = T1Client.T929[18];
        }
    }
}
