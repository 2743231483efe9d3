/*
 * Calculates the T776 part one figures for one copy of the statement, for a client alone or for a
 * client and spouse whose groups are kept in step. CalcBusiness_CalcT776Part1 picks which return
 * drives the calculation and shares the expanding tables between the pair. It then fills the
 * income and expense totals and links auto expenses and CCA. After that it either splits net
 * income among co-owners or runs the CCA part one pass and derives the owner's income lines.
 * CalcBusiness_CalcT776Part2_CoOwnershipNetIncome finishes net income after CCA part two, and
 * CalcBusiness_CalcAutoCCA and CalcBusiness_CalcClass13 share CCA among class 10/10.1 and class
 * 13/14 rows. Those two helpers share a running MaximumCCA passed by reference, which each claim
 * lowers and which CFindPos keeps at zero or above.
 */
using System;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;
using MathUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.Engine.Group;
using ProFileTL.Group;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {

        /// <summary>
        /// Runs part one for copy ACopyNo. T1Spouse may be null. Recurse decides whether debug is
        /// switched back on after each shared step, and it is passed on to the co-ownership and CCA
        /// helpers.
        /// </summary>
        public static void CalcBusiness_CalcT776Part1(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, bool Recurse)
        {
            T12011Client T1A;
            T12011Client T1B;
            // The spouse drives the calculation when its copy reports a MultiChanged combination
            // change, which makes the changed side T1A. Otherwise the client is T1A and T1B is the
            // spouse or null.
            if (T1Spouse != null && (T1Spouse.T776.CombinationChanges(ACopyNo) & TPrimativeForm.CombinationChange.MultiChanged) != 0)
            {
                T1A = T1Spouse;
                T1B = T1Client;
            }
            else
            {
                T1A = T1Client;
                T1B = T1Spouse;
            }

            {
                // A blank line is added to the income table before it is shared with the spouse's
                // table, and the same is done for other expenses below.
                T1A.T776IncomeTable[ACopyNo].AddBlankLine(new int[] { 0, 1 }, new int[1], new int[0]);
                if (T1B != null)
                {
                    // Debug is switched off while the tables are shared and is turned back on only
                    // for a recursive call.
                    CalcDebug.SetDebug(T1A, T1B, false);
                    StructUtil.Share2ExpandingGroupsAndFlags(T1A.T776IncomeTable[ACopyNo], T1B.T776IncomeTable[ACopyNo]);
                    if (Recurse)
                    {
                        CalcDebug.SetDebug(T1A, T1B, true);
                    }
                }
                T1A.T776OtherExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
                if (T1B != null)
                {
                    CalcDebug.SetDebug(T1A, T1B, false);
                    StructUtil.Share2ExpandingGroupsAndFlags(T1A.T776OtherExpenses[ACopyNo], T1B.T776OtherExpenses[ACopyNo]);
                    if (Recurse)
                    {
                        CalcDebug.SetDebug(T1A, T1B, true);
                    }
                }

                // The spouse groups stay null when there is no T1B. Later steps test
                // SpouseT776Information for null to choose between a single write and a paired
                // write.
                TSingleGroup ClientT776Information = T1A.T776[ACopyNo];
                TSingleGroup ClientT776Client = T1A.T776Client[ACopyNo];
                TExpandingGroup ClientT776OwnerInformation = T1A.T776Owners[ACopyNo];
                TSingleGroup SpouseT776Information = T1B != null ? T1B.T776[ACopyNo] : null;
                TSingleGroup SpouseT776Client = T1B != null ? T1B.T776Client[ACopyNo] : null;
                TExpandingGroup SpouseT776OwnerInformation = T1B != null ? T1B.T776Owners[ACopyNo] : null;

                // The proprietorship flag is bit 0 of RF[0] on the first owner row. If it is set
                // on either return, both returns use the percentage rule for owner row 0 below.
                bool ClientT776OwnerInfoIsProprietorship = ((int)(ClientT776OwnerInformation[0]).RF[0] & 1) != 0 || (SpouseT776OwnerInformation != null && ((int)(SpouseT776OwnerInformation[0]).RF[0] & 1) != 0);

                CalcBusiness_CalcPreparerAddress(T1Client, ClientT776Information, SpouseT776Information, 3);
                // Copies identification values onto each return's T776Client group: S[1] comes
                // from T1Calc and S[2] from the T1 group.
                ClientT776Client.S[1] = T1A.T1Calc.S[2];
                if (SpouseT776Information != null)
                {
                    SpouseT776Client.S[1] = T1B.T1Calc.S[2];
                }
                ClientT776Client.S[2] = T1A.T1.S[10];
                if (SpouseT776Information != null)
                {
                    SpouseT776Client.S[2] = T1B.T1.S[10];
                }

                // A zero start date defaults to the start of the tax year. The date is then shared
                // so that both returns agree.
                if (ClientT776Information.PeekR(1) == 0)
                {
                    ClientT776Information[1] = (decimal)TaxConstants.StartOfTaxYear;
                }

                if (SpouseT776Information != null)
                {
                    StructUtil.Share2Values(ClientT776Information, 1, SpouseT776Information, 1);
                }

                // Field 2 ends at the earlier of the tax year end and the year end of the year
                // taken from field 1. A start date inside the tax year therefore gives the tax
                // year end.
                StructUtil.Spouse2Values
                    (
                    ClientT776Information, 
                    SpouseT776Information, 
                    2, 
                    MathUtil.CFindMin((decimal)TaxConstants.EndOfTaxYear, 
                    (decimal)Intuit.Tax.Engine.Util.DateUtil.YearEnd(Convert.ToInt32(ClientT776Information[1])))
                    );

                // Field 4 totals column 1 of the shared income table. Field 31 is built by NCSum
                // from fields 4 and 30, and field 60 later subtracts expenses from it.
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 4, T1A.T776IncomeTable[ACopyNo].SumSlips(1));
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 31, ClientT776Information.NCSum(4, 30));
                // Field 43 collects the business share of linked autos for owner row 0's
                // percentage, summed over both returns when a spouse exists.
                decimal dOwnersTotalBusinessUse = CalcBusiness_SumAutoLinks(ClientT776Information, (ClientT776OwnerInformation[0]).R[0], T1A.AutoBusiness, T1A.AutoAllocationBusiness, true);
                if (SpouseT776Information != null)
                {
                    dOwnersTotalBusinessUse += CalcBusiness_SumAutoLinks(SpouseT776Information, (SpouseT776OwnerInformation[0]).R[0], T1B.AutoBusiness, T1B.AutoAllocationBusiness, true);
                }
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 43, dOwnersTotalBusinessUse);
                // Each expense field 33, 35 ... 55 gets a companion field 34, 36 ... 56 holding
                // field 32 percent of it, rounded by CDollar. With field 33 at 1200 and field 32
                // at 25, field 34 is 300.
                for (int iExpenseCount = 0; iExpenseCount <= 11; iExpenseCount++)
                {
                    StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 34 + iExpenseCount * 2, MathUtil.CDollar(ClientT776Information[33 + iExpenseCount * 2] * ClientT776Information[32] / 100M));
                }
                TExpandingGroup ClientT776OtherExpenses;
                ClientT776OtherExpenses = T1A.T776OtherExpenses[ACopyNo];

                // Other expenses get the same field 32 percentage in column 1. With a spouse the
                // value goes through Spouse2Values by row index, so the spouse's shared row
                // receives it too.
                if (SpouseT776Information == null)
                {
                    for (int iOtherExpenseCount = 0; iOtherExpenseCount < ClientT776OtherExpenses.GroupCount; iOtherExpenseCount++)
                    {
                        (ClientT776OtherExpenses[iOtherExpenseCount]).R[1] = MathUtil.CDollar((ClientT776OtherExpenses[iOtherExpenseCount]).R[0] * ClientT776Information[32] / 100M);
                    }
                }
                else
                {
                    TExpandingGroup SpouseT776OtherExpenses;
                    SpouseT776OtherExpenses = T1B.T776OtherExpenses[ACopyNo];
                    for (int iOtherExpenseCount = 0; iOtherExpenseCount < ClientT776OtherExpenses.GroupCount; iOtherExpenseCount++)
                    {
                        StructUtil.Spouse2Values(ClientT776OtherExpenses[iOtherExpenseCount], SpouseT776OtherExpenses, iOtherExpenseCount, 1, MathUtil.CDollar((ClientT776OtherExpenses[iOtherExpenseCount]).R[0] * ClientT776Information[32] / 100M));
                    }
                }
                // Field 57 totals the odd expense fields plus other-expense column 0, and field 58
                // totals the listed even fields plus column 1. Field 59 is 57 less 58, and field
                // 60 is 31 less 59. For example 31 = 10000, 57 = 4000 and 58 = 1000 give 59 = 3000
                // and 60 = 7000.
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 57, ClientT776Information.NCSum(33, 35, 37, 39, 41, 43, 45, 47, 49, 51, 53, 55) + ClientT776OtherExpenses.SumSlips(0));
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 58, ClientT776Information.NCSum(34, 36, 38, 40, 42, 46, 48, 50, 52, 54, 56) + ClientT776OtherExpenses.SumSlips(1));
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 59, ClientT776Information[57] - ClientT776Information[58]);
                StructUtil.Spouse2Values(ClientT776Information, SpouseT776Information, 60, ClientT776Information[31] - ClientT776Information[59]);

                // ' - Link Auto to business
                decimal dMaximumCCA;
                decimal dOtherExpenses;
                // dMaximumCCA and dOtherExpenses start at zero and are passed by ref, so with a
                // spouse the second call sees what the first call left in them.
                dMaximumCCA = 0;
                dOtherExpenses = 0;
                if (SpouseT776Information == null)
                {
                    CalcBusiness_LinkBusinessAutoCCA(ClientT776Information, null, T1A.T776CCATable[ACopyNo], T1A.AutoBusiness, T1A.AutoAllocationBusiness, T1A.AutoBusinessCCA, null, null, ref dMaximumCCA, ref dOtherExpenses);
                }
                else
                {
                    CalcBusiness_LinkBusinessAutoCCA(ClientT776Information, SpouseT776Information, T1A.T776CCATable[ACopyNo], T1A.AutoBusiness, T1A.AutoAllocationBusiness, T1A.AutoBusinessCCA, SpouseT776Information, T1B.T776CCATable[ACopyNo], ref dMaximumCCA, ref dOtherExpenses);
                    CalcBusiness_LinkBusinessAutoCCA(ClientT776Information, SpouseT776Information, T1A.T776CCATable[ACopyNo], T1B.AutoBusiness, T1B.AutoAllocationBusiness, T1B.AutoBusinessCCA, SpouseT776Information, T1B.T776CCATable[ACopyNo], ref dMaximumCCA, ref dOtherExpenses);
                }

                // A positive B[3] takes the path that splits field 60 among the owner rows.
                // Otherwise owner row 0 receives all of field 60 and the CCA part one pass runs.
                if (ClientT776Information.B[3] > 0)
                {
                    // Owner rows from the last down to row 2 get their percentage (R[0]) of field
                    // 60 in R[1], so 40 percent of 7000 gives 2800. Row 1 is then set on the
                    // client only.
                    for (int OwnerTotalBusinessUse = ClientT776OwnerInformation.GroupCount - 1; OwnerTotalBusinessUse >= 2; OwnerTotalBusinessUse--)
                    {
                        if (SpouseT776Information != null)
                        {
                            StructUtil.Spouse2Values(ClientT776OwnerInformation[OwnerTotalBusinessUse], SpouseT776OwnerInformation, OwnerTotalBusinessUse, 1, MathUtil.CDollar(ClientT776Information[60] * (ClientT776OwnerInformation[OwnerTotalBusinessUse]).R[0] / 100M));
                        }
                        else
                        {
                            (ClientT776OwnerInformation[OwnerTotalBusinessUse]).R[1] = MathUtil.CDollar(ClientT776Information[60] * (ClientT776OwnerInformation[OwnerTotalBusinessUse]).R[0] / 100M);
                        }
                    }

                    (ClientT776OwnerInformation[1]).R[1] = MathUtil.CDollar(ClientT776Information[60] * (ClientT776OwnerInformation[1]).R[0] / 100M);
                    // For a proprietorship, row 0 takes its own percentage. Otherwise row 0 takes
                    // field 60 less the amounts of rows 1 and up, so rounding differences land on
                    // row 0. With field 60 at 1000 and rows of 300 and 200, row 0 gets 500.
                    if (ClientT776OwnerInfoIsProprietorship)
                    {
                        (ClientT776OwnerInformation[0]).R[1] = MathUtil.CDollar(ClientT776Information[60] * (ClientT776OwnerInformation[0]).R[0] / 100M);
                    }
                    else
                    {
                        decimal dPropPercentage;
                        dPropPercentage = 0;
                        for (int ijkl = ClientT776OwnerInformation.GroupCount - 1; ijkl >= 1; ijkl--)
                        {
                            dPropPercentage += (ClientT776OwnerInformation[ijkl]).R[1];
                        }
                        (ClientT776OwnerInformation[0]).R[1] = ClientT776Information[60] - dPropPercentage;
                    }

                    // The spouse's row 1 mirrors the client's row 0. The spouse's row 0 is worked
                    // out from the spouse's field 60 by the same proprietorship rule.
                    if (SpouseT776Information != null)
                    {
                        (SpouseT776OwnerInformation[1]).R[1] = (ClientT776OwnerInformation[0]).R[1];
                        if (ClientT776OwnerInfoIsProprietorship)
                        {
                            (SpouseT776OwnerInformation[0]).R[1] = MathUtil.CDollar(SpouseT776Information[60] * (SpouseT776OwnerInformation[0]).R[0] / 100M);
                        }
                        else
                        {
                            decimal dPropPercentage;
                            dPropPercentage = 0;
                            for (int ijkl = SpouseT776OwnerInformation.GroupCount - 1; ijkl >= 1; ijkl--)
                            {
                                dPropPercentage += (SpouseT776OwnerInformation[ijkl]).R[1];
                            }
                            (SpouseT776OwnerInformation[0]).R[1] = SpouseT776Information[60] - dPropPercentage;
                        }
                    }
                    // Co-ownership expenses run for T1A and then, when there is a spouse, for T1B.
                    // Both calls receive the same dMaximumCCA and dOtherExpenses computed above.
                    CalcBusiness_CalcT776Part1_CoOwnershipExpenses(T1A, ClientT776Information, ClientT776Client, ClientT776OwnerInformation, ACopyNo, dMaximumCCA, dOtherExpenses, T1A, T1B, Recurse);
                    if (SpouseT776Information != null)
                    {
                        CalcBusiness_CalcT776Part1_CoOwnershipExpenses(T1B, SpouseT776Information, SpouseT776Client, SpouseT776OwnerInformation, ACopyNo, dMaximumCCA, dOtherExpenses, T1A, T1B, Recurse);
                        return;
                    }
                }
                else
                {
                    // Owner row 0 receives all of field 60, and the spouse's row 1 receives it as
                    // well. Field 13 is that amount less field 12.
                    TSingleGroup SpouseT776OwnerInformation0 = SpouseT776OwnerInformation == null ? null : SpouseT776OwnerInformation[1];
                    StructUtil.Spouse2Values(ClientT776OwnerInformation[0], SpouseT776OwnerInformation0, 1, ClientT776Information[60]);
                    StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 13, (ClientT776OwnerInformation[0]).R[1] - ClientT776Client[12]);
                    TExpandingGroup ClientT776CCAClass;
                    TExpandingGroup ClientT776CCAAsset;
                    TExpandingGroup ClientT776AssetList;
                    TExpandingGroup SpouseT776CCAClass;
                    TExpandingGroup SpouseT776CCAAsset;
                    TExpandingGroup SpouseT776AssetList;
                    decimal dOwnerProfitLossPart9;
                    decimal dOwnerProfitLossPart6;
                    ClientT776CCAClass = T1A.T776CCAClass[ACopyNo];
                    ClientT776CCAAsset = T1A.T776CCAAsset[ACopyNo];
                    ClientT776AssetList = T1A.T776AssetList[ACopyNo];
                    if (SpouseT776Information != null)
                    {
                        SpouseT776CCAClass = T1B.T776CCAClass[ACopyNo];
                        SpouseT776CCAAsset = T1B.T776CCAAsset[ACopyNo];
                        SpouseT776AssetList = T1B.T776AssetList[ACopyNo];
                    }
                    else
                    {
                        SpouseT776CCAClass = null;
                        SpouseT776CCAAsset = null;
                        SpouseT776AssetList = null;
                    }

                    if (SpouseT776Information != null)
                    {
                        // CCAPart1 receives both returns' owner percentages and CCA groups when
                        // there is a spouse. Otherwise the spouse side gets nulls and zero. The
                        // period covered is the tax year.
                        CalcBusiness_CCAPart1(T1Client, T1Spouse, T1A, (ClientT776OwnerInformation[0]).R[0], T1A.T776CCAAsset[ACopyNo], T1A.T776AssetList[ACopyNo], T1A.T776CCAClass[ACopyNo], null, null, T1A.T2038STable, T1B, (SpouseT776OwnerInformation[0]).R[0], T1B.T776CCAAsset[ACopyNo], T1B.T776AssetList[ACopyNo], T1B.T776CCAClass[ACopyNo], null, null, T1B.T2038STable, ClientT776Information.S[0], TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear, 1, Recurse);

                    }
                    else
                    {
                        CalcBusiness_CCAPart1(T1Client, T1Spouse, T1A, (ClientT776OwnerInformation[0]).R[0], T1A.T776CCAAsset[ACopyNo], T1A.T776AssetList[ACopyNo], T1A.T776CCAClass[ACopyNo], null, null, T1A.T2038STable, null, 0, null, null, null, null, null, null, ClientT776Information.S[0], TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear, 1, Recurse);

                    }

                    // Columns 15 and 16 of the class table are summed with debug off. Then field
                    // 15 = 13 + 14 and field 17 = 15 - 16, so 13 = 7000, 14 = 500 and 16 = 2000
                    // give field 17 = 5500.
                    CalcDebug.SetDebug(T1A, T1B, false);
                    dOwnerProfitLossPart9 = ClientT776CCAClass.SumSlips(15);
                    dOwnerProfitLossPart6 = ClientT776CCAClass.SumSlips(16);
                    if (Recurse)
                    {
                        CalcDebug.SetDebug(T1A, T1B, true);
                    }
                    StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 14, dOwnerProfitLossPart9);
                    StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 15, ClientT776Client[13] + ClientT776Client[14]);
                    StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 16, dOwnerProfitLossPart6);
                    StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 17, ClientT776Client[15] - ClientT776Client[16]);
                }
            }
        }
        /// <summary>
        /// Finishes net income after part one for one return. CCA part two fills field 18 and uses
        /// MaximumCCA by reference.
        /// </summary>
        public static void CalcBusiness_CalcT776Part2_CoOwnershipNetIncome(T12011Client T1Client, T12011Client T1Spouse, TSingleGroup ClientT776, TSingleGroup ClientT776Client, TExpandingGroup ClientT776Owners, ref decimal MaximumCCA, int ACopyNo, bool Recurse)
        {
            // Part two runs only when there is at least one owner row and row 0 has a positive
            // percentage.
            if (ClientT776Owners.GroupCount > 0 && (ClientT776Owners[0]).PeekR(0) > 0)
            {
                CalcBusiness_CCAPart2(T1Client, T1Spouse, ClientT776Client, T1Client.T776CCASummary[ACopyNo], T1Client.T776CCAClass[ACopyNo], T1Client.T776CCATable[ACopyNo], null, null, null, null, 18, (decimal)TaxConstants.StartOfTaxYear, (decimal)TaxConstants.EndOfTaxYear, ref MaximumCCA, 1, Recurse);

            }
            // FinishAssetList runs whether or not part two ran. Field 19 = 17 - 18 then becomes
            // owner row 0's R[2].
            FinishAssetList(T1Client, T1Client.T776CCAAsset[ACopyNo], T1Client.T776AssetList[ACopyNo], T1Client.T776CCAClass[ACopyNo], 17);
            ClientT776Client[19] = ClientT776Client[17] - ClientT776Client[18];
            (ClientT776Owners[0]).R[2] = ClientT776Client[19];
            // Field 20 holds other expenses from the linked autos for owner row 0's share.
            ClientT776Client.R[20] = GetOtherExpenses(ClientT776, T1Client.AutoBusiness, T1Client.AutoAllocationBusiness, (ClientT776Owners[0]).PeekR(0));
            // Field 21 = owner R[2] + field 50 - field 20, so 5500, 0 and 300 give 5200. Owner
            // rows 0 and 1 then get identification strings from different T1Info and T1Calc
            // indices.
            ClientT776Client[21] = (ClientT776Owners[0]).R[2] + ClientT776Client[50] - ClientT776Client[20];

            (ClientT776Owners[0]).S[0] = T1Client.T1Info.S[3];
            (ClientT776Owners[0]).S[1] = T1Client.T1Info.S[4];
            (ClientT776Owners[0]).S[2] = T1Client.T1Info.S[1];
            (ClientT776Owners[0]).S[3] = T1Client.T1Calc.S[4];

            (ClientT776Owners[1]).S[0] = T1Client.T1Info.S[23];
            (ClientT776Owners[1]).S[1] = T1Client.T1Info.S[24];
            (ClientT776Owners[1]).S[2] = T1Client.T1Info.S[21];
            (ClientT776Owners[1]).S[3] = T1Client.T1Calc.S[5];

        }

        /// <summary>
        /// Claims CCA on class 10 and 10.1 rows of CCATable in table order, drawing on MaximumCCA,
        /// and returns the total claimed. ucCCATable, when it has a row at the same index, gets the
        /// same field 9 through Spouse2Values.
        /// </summary>
        public static decimal CalcBusiness_CalcAutoCCA(TExpandingGroup CCAClass, TExpandingGroup CCATable, TExpandingGroup ucCCAClass, TExpandingGroup ucCCATable, double ProRate, ref decimal MaximumCCA)
        {
            decimal ReturnValue;
            ReturnValue = 0;
            {
                int iClass;
                for (iClass = 0; iClass <= CCATable.GroupCount - 1; iClass++)
                {
                    TSingleGroup CCATableGroup;
                    CCATableGroup = CCATable[iClass];
                    if (CCATableGroup.PeekR(0) == 10 || CCATableGroup.PeekR(0) == 10.1M)
                    {
                        // Rows linked to a row of CCAClass are skipped and their field 9 is left
                        // unchanged.
                        if (CCATableGroup.FindLinkSingle(CCAClass) == null)
                        {
                            TSingleGroup ucCCATableGroup;
                            if (ucCCATable != null && ucCCATable.GroupCount > iClass)
                            {
                                ucCCATableGroup = ucCCATable[iClass];
                            }
                            else
                            {
                                ucCCATableGroup = null;
                            }
                            bool FoundAutoClass;
                            // FoundAutoClass marks class 10.1 rows and rows whose B[0] is zero. A
                            // 10.1 row, or a B[0] = 0 row with a positive R[1], claims min(R[1],
                            // MaximumCCA) in field 9. Any other row gets zero.
                            FoundAutoClass = CCATableGroup[0] == 10.1M || CCATableGroup.B[0] == 0;
                            if (CCATableGroup[0] == 10.1M || (CCATableGroup.B[0] == 0 && CCATableGroup[1] > 0))
                            {
                                StructUtil.Spouse2Values(CCATableGroup, ucCCATableGroup, 9, MathUtil.CFindMin(CCATableGroup[1], MaximumCCA));
                            }
                            else
                            {
                                StructUtil.Spouse2Values(CCATableGroup, ucCCATableGroup, 9, 0);
                            }
                            // Positive claims of FoundAutoClass rows and every 10.1 claim count
                            // toward the result. MaximumCCA then drops by the positive part of
                            // field 9. With MaximumCCA 5000, a 10.1 row with R[1] 3000 claims 3000
                            // and leaves 2000. A later row with B[0] = 0 and R[1] 2500 claims 2000
                            // and leaves 0, so the method returns 5000.
                            if ((CCATableGroup[9] > 0 && FoundAutoClass) || CCATableGroup[0] == 10.1M)
                            {
                                ReturnValue += CCATableGroup[9];
                            }
                            if (FoundAutoClass || CCATableGroup.B[0] == 0)
                            {
                                MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(CCATableGroup[9]));
                            }
                        }
                    }
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// Allocates CCA to class 13 and class 14 rows of ChangedCCAClass against MaximumCCA and
        /// returns the class 13 total claimed. It then spreads negative class 13 remainders across
        /// rows in R[15] and R[44]. StartOfYear and EndOfYear feed the class 14 day count.
        /// </summary>
        public static decimal CalcBusiness_CalcClass13(TExpandingGroup ChangedCCAClass, TExpandingGroup UnChangedCCAClass, decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA)
        {
            decimal ReturnValue;
            bool MorePercentageForClass13Entries;
            decimal SubClass13, SubTotalValue13ForNegativeBalances, SubNumerator, DaysRemaining;
            decimal SubTotalValue;
            bool HasNegativeBalance;
            ReturnValue = 0;
            int Count = 0;
            SubClass13 = 0;
            SubTotalValue13ForNegativeBalances = 0;
            SubNumerator = 0;
            SubTotalValue = 0;
            DaysRemaining = 0;
            HasNegativeBalance = false;
            MorePercentageForClass13Entries = true;
            int iOwner;
            // The first pass counts class 13 rows and sums their balances (R[9]) and their balance
            // less R[42]. It clears MorePercentageForClass13Entries when any class 13 row has B[1]
            // other than 1.
            for (iOwner = ChangedCCAClass.GroupCount - 1; iOwner >= 0; iOwner--)
            {
                if ((ChangedCCAClass[iOwner]).R[0] == 13)
                {
                    SubClass13 = SubClass13 + (ChangedCCAClass[iOwner]).R[9] - (ChangedCCAClass[iOwner]).R[42];
                    SubTotalValue13ForNegativeBalances += (ChangedCCAClass[iOwner]).R[9];
                    Count += 1;
                    if ((ChangedCCAClass[iOwner]).B[1] != 1)
                    {
                        MorePercentageForClass13Entries = false;
                    }
                }
            }
            int iOwner2;
            for (iOwner2 = 0; iOwner2 <= ChangedCCAClass.GroupCount - 1; iOwner2++)
            {
                if (ChangedCCAClass[iOwner2].R[0] == 13)
                {
                    if (ChangedCCAClass[iOwner2].B[1] == 0)
                    {
                        // A single class 13 row claims the positive part of R[42] capped by its
                        // own balance and by MaximumCCA. With balance 800 and
                        // R[42] 1000 the claim is 800.
                        if (Count == 1 && (ChangedCCAClass[iOwner2].R[9]) > 0)
                        {
                            ChangedCCAClass[iOwner2].R[13] = MathUtil.CFindMinList(new decimal[] { MathUtil.CFindPos(ChangedCCAClass[iOwner2].R[42]), ChangedCCAClass[iOwner2].R[9], MaximumCCA });
                        }
                        else if (Count > 1)
                        {
                            // When several class 13 rows together have less balance than their
                            // R[42] amounts, each claim is also capped by what remains of the
                            // pooled balance, which then shrinks. Otherwise each row claims the
                            // positive part of R[42] up to MaximumCCA.
                            if (SubClass13 < 0)
                            {
                                ChangedCCAClass[iOwner2].R[13] = MathUtil.CFindMinList(new decimal[] { (ChangedCCAClass[iOwner2]).R[42], MathUtil.CFindPos(SubTotalValue13ForNegativeBalances), MaximumCCA });
                                SubTotalValue13ForNegativeBalances = MathUtil.CFindPos(SubTotalValue13ForNegativeBalances - (ChangedCCAClass[iOwner2]).R[13]);
                            }
                            else
                            {
                                ChangedCCAClass[iOwner2].R[13] = MathUtil.CFindMin(MathUtil.CFindPos(ChangedCCAClass[iOwner2].R[42]), MaximumCCA);
                            }
                        }
                        else
                        {
                            // A lone row with no positive balance claims nothing, and so does any
                            // row whose B[1] is not 0.
                            ChangedCCAClass[iOwner2].R[13] = 0;
                        }
                    }
                    else
                    {
                        ChangedCCAClass[iOwner2].R[13] = 0;
                    }
                    // Only rows with B[1] = 0 draw down MaximumCCA, and they add to the result
                    // only when their balance is positive.
                    if (ChangedCCAClass[iOwner2].R[9] > 0 && ChangedCCAClass[iOwner2].B[1] == 0)
                    {
                        ReturnValue += ChangedCCAClass[iOwner2].R[13];
                    }
                    if (ChangedCCAClass[iOwner2].B[1] == 0)
                    {
                        MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(ChangedCCAClass[iOwner2].R[13]));
                    }
                    // Remainders R[9] - R[13] are tracked. HasNegativeBalance notes any negative
                    // one, SubTotalValue sums all of them and SubNumerator sums the size of the
                    // negative ones.
                    if (ChangedCCAClass[iOwner2].R[9] - ChangedCCAClass[iOwner2].R[13] < 0)
                    {
                        HasNegativeBalance = true;
                    }
                    SubTotalValue += ChangedCCAClass[iOwner2].R[9] - ChangedCCAClass[iOwner2].R[13];
                    SubNumerator += MathUtil.CFindPos((ChangedCCAClass[iOwner2].R[9] - ChangedCCAClass[iOwner2].R[13]) * -1);
                    // R[16] shows the positive balance of a B[1] = 1 row only when that row is
                    // alone or every class 13 row has B[1] = 1.
                    if (ChangedCCAClass[iOwner2].B[1] == 1 && (Count == 1 || MorePercentageForClass13Entries))
                    {
                        ChangedCCAClass[iOwner2].R[16] = MathUtil.CFindPos(ChangedCCAClass[iOwner2].R[9]);
                    }
                    else
                    {
                        ChangedCCAClass[iOwner2].R[16] = 0;
                    }
                }
                else if (ChangedCCAClass[iOwner2].R[0] == 14)
                {
                    // Class 14 rows with a negative balance or B[1] = 1 claim nothing.
                    if (ChangedCCAClass[iOwner2].R[9] < 0 || ChangedCCAClass[iOwner2].B[1] == 1)
                    {
                        ChangedCCAClass[iOwner2].R[13] = 0;
                    }
                    else
                    {
                        // DaysRemaining comes from DaysInPeriod over the year bounds and R[18],
                        // R[19]. Temp is the inclusive span from R[18] to R[19], so values 99
                        // apart give 100, and it is zero unless both are set.
                        DaysRemaining = StrUtil.DaysInPeriod(StartOfYear, EndOfYear, (ChangedCCAClass[iOwner2]).R[18], (ChangedCCAClass[iOwner2]).R[19]);
                        decimal Temp;
                        if (ChangedCCAClass[iOwner2].R[18] > 0 && ChangedCCAClass[iOwner2].R[19] > 0)
                        {
                            Temp = MathUtil.CFindPos(ChangedCCAClass[iOwner2].R[19] - ChangedCCAClass[iOwner2].R[18] + 1);
                        }

                        else
                        {
                            Temp = 0;
                        }
                        // When bit 0 of RF[9] is clear, the claim is CSDDollar of NCSum(40, 7)
                        // times DaysRemaining with Temp, capped by MaximumCCA and the balance. The
                        // claim reduces MaximumCCA but is not added to the result.
                        if (ChangedCCAClass[iOwner2].R[9] >= 0 && ChangedCCAClass[iOwner2].B[1] == 0 && ((int)((Intuit.Tax.Engine.Group.TSingleGroup)ChangedCCAClass[iOwner2]).RF[9] & 1) != 1)
                        {
                            ChangedCCAClass[iOwner2].R[13] = MathUtil.CFindMinList(new decimal[] { MathUtil.CSDDollar((ChangedCCAClass[iOwner2]).NCSum(40, 7) * DaysRemaining, Temp), MaximumCCA, ChangedCCAClass[iOwner2].R[9] });
                            MaximumCCA = MathUtil.CFindPos(MaximumCCA - ChangedCCAClass[iOwner2].R[13]);
                        }
                    }
                }
            }
            // Negative is the overall class 13 shortfall. It is zero when the remainders net to
            // zero or more.
            decimal Negative = MathUtil.CFindPos(-SubTotalValue);

            // With several rows and a negative net, R[15] hands out the shortfall in index order,
            // up to each row's own negative remainder. Remainders of -300 and +100 give Negative
            // 200, so the first row gets 200 and the second 0. A lone row gets the positive part
            // of its negated balance.
            for (iOwner = 0; iOwner <= ChangedCCAClass.GroupCount - 1; iOwner++)
            {
                if ((ChangedCCAClass[iOwner]).R[0] == 13)
                {
                    if (Count > 1)
                    {
                        if (SubTotalValue >= 0)
                        {
                            (ChangedCCAClass[iOwner]).R[15] = 0;
                        }
                        else
                        {
                            (ChangedCCAClass[iOwner]).R[15] = MathUtil.CFindMin(MathUtil.CFindPos(((ChangedCCAClass[iOwner]).R[9] - (ChangedCCAClass[iOwner]).R[13]) * -1), Negative);
                            Negative -= ChangedCCAClass[iOwner].R[15];
                        }
                    }
                    else
                    {
                        ChangedCCAClass[iOwner].R[15] = MathUtil.CFindPos(ChangedCCAClass[iOwner].R[9] * -1);
                    }
                }
            }
            int iOwner4;
            // R[44] offsets within class 13. When some remainder is negative but the net is not,
            // negative rows get their size and other rows give back up to SubNumerator. Remainders
            // of -300 and +500 leave SubNumerator at 300, so the rows get 300 and -300.
            for (iOwner4 = 0; iOwner4 <= ChangedCCAClass.GroupCount - 1; iOwner4++)
            {
                if ((ChangedCCAClass[iOwner4]).R[0] == 13)
                {
                    if (Count == 1)
                    {
                        (ChangedCCAClass[iOwner4]).R[44] = 0;
                    }
                    else if (HasNegativeBalance && SubTotalValue >= 0)
                    {
                        if ((ChangedCCAClass[iOwner4]).R[9] - (ChangedCCAClass[iOwner4]).R[13] < 0)
                        {
                            (ChangedCCAClass[iOwner4]).R[44] = -((ChangedCCAClass[iOwner4]).R[9] - (ChangedCCAClass[iOwner4]).R[13]);
                        }
                        else
                        {
                            (ChangedCCAClass[iOwner4]).R[44] = -MathUtil.CFindMin((ChangedCCAClass[iOwner4]).R[9] - (ChangedCCAClass[iOwner4]).R[13], SubNumerator);
                            // Adding the negative R[44] uses up SubNumerator, so later positive
                            // rows give back only what is left. A negative net sets R[44] to minus
                            // (remainder plus R[15]), and every other row gets 0.
                            SubNumerator += (ChangedCCAClass[iOwner4]).R[44];
                        }
                    }
                    else if (SubTotalValue < 0)
                    {
                        (ChangedCCAClass[iOwner4]).R[44] = -((ChangedCCAClass[iOwner4]).R[9] - (ChangedCCAClass[iOwner4]).R[13] + (ChangedCCAClass[iOwner4]).R[15]);
                    }
                    else
                    {
                        (ChangedCCAClass[iOwner4]).R[44] = 0;
                    }
                }
                else
                {
                    (ChangedCCAClass[iOwner4]).R[44] = 0;
                }
            }
            return ReturnValue;
        }
    }
}
