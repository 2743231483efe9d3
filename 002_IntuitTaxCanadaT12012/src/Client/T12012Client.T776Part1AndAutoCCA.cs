/*
 * Computes the groups named T776 for one copy of a return, together with a spouse's matching copy
 * when one exists, along with the CCA amounts those groups depend on. CalcBusiness_CalcT776Part1
 * fills income, expense and net-income fields in a fixed order. It then either splits the net
 * amount across co-owner rows and calls the co-ownership expense routine for each side, or writes
 * the net amount to owner row 0 and runs CCA part 1.
 * CalcBusiness_CalcT776Part2_CoOwnershipNetIncome carries the part 1 results through CCA part 2 to
 * fields 19 to 21. CalcBusiness_CalcAutoCCA and CalcBusiness_CalcClass13 walk table rows in order
 * while drawing down a shared ref MaximumCCA, so row order decides which rows still get a claim
 * once the limit runs out.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
    using System;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using ProFileTL.Group;
    using ProFileTL.Field;

    /// <summary class="internal">
    /// 2012 T12012Client
    /// </summary>
    public partial class T12012Client : T1Client, IGPClient,
        IGPClientTaxConstants,
        IGPClient4,
        IGPClient2,
        IClientT1013Batch,
        IGPClientTP1XMLBuilder,
        IOnlineChanges
    {
        /// <summary>
        /// The order matters because later fields read earlier ones: the dates (1, 2), the income
        /// totals (4, 31), the expenses and their percentage parts (33 to 58), the net figures (59,
        /// 60), the auto CCA links, and then either the co-owner allocation or the owner row 0 path
        /// through CCA part 1 (fields 13 to 17). When T1Spouse is null every spouse group stays
        /// null and only the client side is written. Recurse only adds the extra CalcDebug.SetDebug
        /// call after each shared step.
        /// </summary>
        public static void CalcBusiness_CalcT776Part1(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo,
            bool Recurse)
        {
            T12012Client ClientT1, SpouseT1;
            // If the spouse's T776 copy reports the SPCH combination change, the two returns swap
            // roles, and the spouse's groups act as the client side from here on. T1Client and
            // T1Spouse themselves are still passed unchanged to CalcPreparerAddress and CCAPart1.
            if (!(T1Spouse is null) && ((TMultiForm) T1Spouse.T776).CombinationChanges(ACopyNo).Has(FormChange.SPCH))
            {
                ClientT1 = T1Spouse;
                SpouseT1 = T1Client;
            }
            else
            {
                ClientT1 = T1Client;
                SpouseT1 = T1Spouse;
            }

            TExpandingGroup ClientT776IncomeTable = ClientT1.T776IncomeTable[ACopyNo];
            {
                // AddBlankLine runs before the table is shared with the spouse's matching table,
                // and the share step is bracketed by CalcDebug.SetDebug calls; the same sequence
                // repeats for the other-expenses table below.
                ClientT776IncomeTable.AddBlankLine(new[] {0, 1}, new int[1], new int[0]);
                if (!(SpouseT1 is null))
                {
                    CalcDebug.SetDebug(ClientT1, SpouseT1);
                    StructUtil.Share2ExpandingGroupsAndFlags(ClientT776IncomeTable,
                        SpouseT1.T776IncomeTable[ACopyNo]);
                    if (Recurse)
                    {
                        CalcDebug.SetDebug(ClientT1, SpouseT1, true);
                    }
                }

                TExpandingGroup ClientT776OtherExpenses = ClientT1.T776OtherExpenses[ACopyNo];
                {
                    ClientT776OtherExpenses.AddBlankLine(new int[1], new int[1], new int[0]);
                    if (!(SpouseT1 is null))
                    {
                        CalcDebug.SetDebug(ClientT1, SpouseT1);
                        StructUtil.Share2ExpandingGroupsAndFlags(ClientT776OtherExpenses,
                            SpouseT1.T776OtherExpenses[ACopyNo]);
                        if (Recurse)
                        {
                            CalcDebug.SetDebug(ClientT1, SpouseT1, true);
                        }
                    }
                }

                TSingleGroup ClientT776 = ClientT1.T776[ACopyNo];
                TSingleGroup ClientT776Client = ClientT1.T776Client[ACopyNo];
                TExpandingGroup ClientT776Owners = ClientT1.T776Owners[ACopyNo];
                TSingleGroup SpouseT776 = null;
                TSingleGroup SpouseT776Client;
                TExpandingGroup SpouseT776Owners;
                if (!(SpouseT1 is null))
                {
                    SpouseT776 = SpouseT1.T776[ACopyNo];
                    SpouseT776Client = SpouseT1.T776Client[ACopyNo];
                    SpouseT776Owners = SpouseT1.T776Owners[ACopyNo];
                }
                else
                {
                    SpouseT776Client = null;
                    SpouseT776Owners = null;
                }

                // UsePTax is true when owner row 0 on either side carries the T420 return flag,
                // and the spouse test is skipped when there are no spouse owners. It later decides
                // whether owner row 0 gets its own percentage of field 60 or the remainder left by
                // the other owner rows.
                bool UsePTax = ((ClientT776Owners[0].RF[0]).Has(ReturnFlag.T420) is true) ||
                               SpouseT776Owners != null && (((SpouseT776Owners[0].RF[0]).Has(ReturnFlag.T420) is
                                   true));
                CalcBusiness_CalcPreparerAddress(T1Client, ClientT776, SpouseT776, 3);
                // Fields S[1] and S[2] of each side's client group are copied from that side's own
                // return rather than shared, so client and spouse can hold different values.
                ClientT776Client.S[1] = ClientT1.T1Calc.S[2];
                if (!(SpouseT1 is null))
                {
                    SpouseT776Client.S[1] = SpouseT1.T1Calc.S[2];
                }

                ClientT776Client.S[2] = ClientT1.T1.S[10];
                if (!(SpouseT1 is null))
                {
                    SpouseT776Client.S[2] = SpouseT1.T1.S[10];
                }

                // A zero start date in field 1 defaults to the tax-year start before Share2Values
                // links it with the spouse copy, so both copies begin from the same value.
                if (ClientT776.PeekR(1) == decimal.Zero)
                {
                    ClientT776[1] = TaxConstants.StartOfTaxYear;
                }

                if (!(SpouseT1 is null))
                {
                    StructUtil.Share2Values(ClientT776, 1, SpouseT776, 1);
                }

                // The end date is the end of the year that begins on the start date, capped at the
                // tax year end.
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 2,
                    MathUtil.CFindMin(TaxConstants.EndOfTaxYear,
                        DateUtil.YearEnd(Convert.ToInt32(ClientT776[1]))));
                // Field 4 totals column 1 of the income table rows, and field 31 adds field 4 to
                // field 30. For example, rows of 9000 and 3000 with 500 in field 30 give 12000 and
                // 12500.
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 4,
                    ClientT776IncomeTable.SumSlips(1));
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 31,
                    ClientT776.NCSum(new[] {4, 30}));
                // ClientAGE adds the CalcBusiness_SumAutoLinks result for the client to the
                // spouse's result when a spouse exists. Each call gets that side's owner row 0
                // R[0], and the combined figure goes to field 43.
                decimal ClientAGE = CalcBusiness_SumAutoLinks(ClientT776,
                    ClientT776Owners[0].R[0], ClientT1.AutoBusiness,
                    ClientT1.AutoAllocationBusiness, true);
                if (!(SpouseT1 is null))
                {
                    ClientAGE = ClientAGE + CalcBusiness_SumAutoLinks(SpouseT776,
                                    SpouseT776Owners[0].R[0],
                                    SpouseT1.AutoBusiness,
                                    SpouseT1.AutoAllocationBusiness, true);
                }

                StructUtil.Spouse2Values(ClientT776, SpouseT776, 43, ClientAGE);
                // For i from 0 to 11, the loop writes the even fields 34, 36, …, 56 as field 32
                // percent of the odd field just before each, passed through MathUtil.CDollar. For
                // example, field 32 = 40 and field 33 = 1500 give 1500 × 40 / 100 = 600 in field
                // 34.
                for (int i = 0,
                         loopTo = 11;
                     i <= loopTo;
                     i++)
                {
                    StructUtil.Spouse2Values(ClientT776, SpouseT776, 34 + i * 2,
                        MathUtil.CDollar(ClientT776[33 + i * 2] * ClientT776[32] / 100m));
                }

                TExpandingGroup ClientT776OtherExpenses1 = ClientT1
                    .T776OtherExpenses[ACopyNo];
                // Other-expense rows follow the same rule, with column 1 = column 0 × field 32 /
                // 100. With a spouse, the value goes through Spouse2Values, which is also given
                // row i of the spouse's table.
                if (SpouseT1 is null)
                {
                    for (int i = 0;
                         i < ClientT776OtherExpenses1.GroupCount;
                         i++)
                    {
                        ClientT776OtherExpenses1[i].R[1] =
                            MathUtil.CDollar(ClientT776OtherExpenses1[i].R[0] * ClientT776[32] / 100m);
                    }
                }
                else
                {
                    TExpandingGroup SpouseT776Expenses;
                    {
                        SpouseT776Expenses = SpouseT1.T776OtherExpenses[ACopyNo];
                        for (int i = 0;
                             i < ClientT776OtherExpenses1.GroupCount;
                             i++)
                        {
                            StructUtil.Spouse2Values(ClientT776OtherExpenses1[i],
                                SpouseT776Expenses, i, 1,
                                MathUtil.CDollar(ClientT776OtherExpenses1[i].R[0] * ClientT776[32] /
                                                 100m));
                        }
                    }
                }

                // Field 57 totals the listed odd expense fields plus column 0 of the other
                // expenses, and field 58 totals the listed even fields plus column 1. Field 59 is
                // 57 − 58, and field 60 = field 31 − field 59. For example, income of 12500,
                // expenses of 8000 and percentage parts of 3200 give 59 = 4800 and 60 = 7700.
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 57,
                    ClientT776.NCSum(new[]
                        {33, 35, 37, 39, 41, 43, 45, 47, 49, 51, 53, 55}) +
                    ClientT776OtherExpenses1.SumSlips(0));
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 58,
                    ClientT776.NCSum(new[]
                        {34, 36, 38, 40, 42, 46, 48, 50, 52, 54, 56}) +
                    ClientT776OtherExpenses1.SumSlips(1));
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 59,
                    ClientT776[57] - ClientT776[58]);
                StructUtil.Spouse2Values(ClientT776, SpouseT776, 60,
                    ClientT776[31] - ClientT776[59]);
                decimal AutoCCAClient = decimal.Zero;
                decimal AutoCCASpouse = decimal.Zero;
                // Without a spouse, the auto CCA link runs once with null spouse arguments. With a
                // spouse, it runs once with the client's auto data and once with the spouse's, and
                // both calls share the same ref totals AutoCCAClient and AutoCCASpouse, which
                // later go to the co-ownership expense routine.
                if (SpouseT1 is null)
                {
                    CalcBusiness_LinkBusinessAutoCCA(ClientT776, null,
                        ClientT1.T776CCATable[ACopyNo], ClientT1.AutoBusiness,
                        ClientT1.AutoAllocationBusiness, ClientT1.AutoBusinessCCA, null, null,
                        ref AutoCCAClient, ref AutoCCASpouse);
                }
                else
                {
                    CalcBusiness_LinkBusinessAutoCCA(ClientT776, SpouseT776,
                        ClientT1.T776CCATable[ACopyNo], ClientT1.AutoBusiness,
                        ClientT1.AutoAllocationBusiness, ClientT1.AutoBusinessCCA, SpouseT776,
                        SpouseT1.T776CCATable[ACopyNo], ref AutoCCAClient, ref AutoCCASpouse);
                    CalcBusiness_LinkBusinessAutoCCA(ClientT776, SpouseT776,
                        ClientT1.T776CCATable[ACopyNo], SpouseT1.AutoBusiness,
                        SpouseT1.AutoAllocationBusiness, SpouseT1.AutoBusinessCCA, SpouseT776,
                        SpouseT1.T776CCATable[ACopyNo], ref AutoCCAClient, ref AutoCCASpouse);
                }

                // A positive B[3] takes the co-ownership path: every owner row gets a share of
                // field 60, the co-ownership expense routine runs for each side, and the method
                // returns before the owner row 0 path and CCA part 1 below.
                if (ClientT776.B[3] > 0)
                {
                    // Owner rows from the last down to index 2 get R[1] = field 60 × R[0] / 100,
                    // also passing the spouse owner row of the same index to Spouse2Values when a
                    // spouse exists. Row 1 is then set on the client side only.
                    for (int i = ClientT776Owners.GroupCount - 1;
                         i >= 2;
                         i--)
                    {
                        if (!(SpouseT1 is null))
                        {
                            StructUtil.Spouse2Values(ClientT776Owners[i],
                                SpouseT776Owners, i, 1,
                                MathUtil.CDollar(ClientT776[60] *
                                                 ClientT776Owners[i].R[0] /
                                                 100m));
                        }
                        else
                        {
                            ClientT776Owners[i].R[1] =
                                MathUtil.CDollar(ClientT776[60] *
                                                 ClientT776Owners[i].R[0] /
                                                 100m);
                        }
                    }

                    ClientT776Owners[1].R[1] =
                        MathUtil.CDollar(ClientT776[60] * ClientT776Owners[1].R[0] / 100m);
                    // With UsePTax, owner row 0 gets its own percentage of field 60. Otherwise it
                    // receives field 60 minus the sum of rows 1 and up, so the rows add back to
                    // field 60. For example, field 60 = 1000 with rows 1 and 2 at 30 and 20
                    // percent gives 300 and 200, and row 0 gets 500 whatever its own R[0].
                    if (UsePTax is true)
                    {
                        ClientT776Owners[0].R[1] =
                            MathUtil.CDollar(ClientT776[60] *
                                             ClientT776Owners[0].R[0] /
                                             100m);
                    }
                    else
                    {
                        decimal ttl = decimal.Zero;
                        for (int i = ClientT776Owners.GroupCount - 1;
                             i >= 1;
                             i--)
                        {
                            ttl = ttl + ClientT776Owners[i].R[1];
                        }

                        ClientT776Owners[0].R[1] = ClientT776[60] - ttl;
                    }

                    if (!(SpouseT1 is null))
                    {
                        // Spouse owner row 1 takes the client's owner row 0 amount, the same
                        // client row 0 and spouse row 1 pairing used at the owner row 0 step
                        // further down. The spouse's row 0 is then worked out from the spouse
                        // copy's own field 60 by the same two rules.
                        SpouseT776Owners[1].R[1] = ClientT776Owners[0].R[1];
                        if (UsePTax is true)
                        {
                            SpouseT776Owners[0].R[1] = MathUtil.CDollar(SpouseT776[60] *
                                                                        SpouseT776Owners[0].R[0] /
                                                                        100m);
                        }
                        else
                        {
                            decimal ttl = decimal.Zero;
                            for (int i = SpouseT776Owners.GroupCount - 1;
                                 i >= 1;
                                 i--)
                            {
                                ttl = ttl + SpouseT776Owners[i].R[1];
                            }

                            SpouseT776Owners[0].R[1] = SpouseT776[60] - ttl;
                        }
                    }

                    // The co-ownership expense routine runs first for the client side and then for
                    // the spouse side. Each call receives both returns and both auto CCA totals.
                    CalcBusiness_CalcT776Part1_CoOwnershipExpenses(ClientT1, ClientT776, ClientT776Client, ClientT776Owners,
                        ACopyNo, AutoCCAClient, AutoCCASpouse, ClientT1,
                        SpouseT1, Recurse);
                    if (!(SpouseT1 is null))
                    {
                        CalcBusiness_CalcT776Part1_CoOwnershipExpenses(SpouseT1, SpouseT776, SpouseT776Client, SpouseT776Owners, ACopyNo,
                            AutoCCAClient, AutoCCASpouse, ClientT1, SpouseT1,
                            Recurse);
                    }

                    return;
                }

                // Without co-ownership, field 60 goes to R[1] of client owner row 0, and
                // Spouse2Values is given spouse owner row 1 as its pair. Client field 13 is that
                // amount less field 12.
                TSingleGroup SpouseT776Owners1 = SpouseT776Owners is null
                    ? null
                    : SpouseT776Owners[1];
                StructUtil.Spouse2Values(ClientT776Owners[0], SpouseT776Owners1, 1,
                    ClientT776[60]);
                StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 13,
                    ClientT776Owners[0].R[1] - ClientT776Client[12]);
                // The CCA class, asset and asset-list tables for this copy are read on each side,
                // or left null on the spouse side without a spouse. They go to
                // CalcBusiness_CCAPart1 with each side's owner row 0 R[0], S[0] of the T776 group,
                // and the tax-year start and end.
                TExpandingGroup ClientT776CCAClass1 = ClientT1.T776CCAClass[ACopyNo];
                TExpandingGroup ClientT776CCAAsset1 = ClientT1.T776CCAAsset[ACopyNo];
                TExpandingGroup ClientT776AssetList1 = ClientT1.T776AssetList[ACopyNo];
                TExpandingGroup SpouseT776CCAClass1;
                TExpandingGroup SpouseT776CCAAsset1;
                TExpandingGroup SpouseT776AssetList1;
                if (!(SpouseT1 is null))
                {
                    SpouseT776CCAClass1 = SpouseT1.T776CCAClass[ACopyNo];
                    SpouseT776CCAAsset1 = SpouseT1.T776CCAAsset[ACopyNo];
                    SpouseT776AssetList1 = SpouseT1.T776AssetList[ACopyNo];
                }
                else
                {
                    SpouseT776CCAClass1 = null;
                    SpouseT776CCAAsset1 = null;
                    SpouseT776AssetList1 = null;
                }

                if (!(SpouseT1 is null))
                {
                    CalcBusiness_CCAPart1(T1Client, T1Spouse, ClientT1, ClientT776Owners[0].R[0],
                        ClientT776CCAAsset1, ClientT776AssetList1,
                        ClientT776CCAClass1, null, null,
                        ClientT1.T2038STable, SpouseT1,
                        SpouseT776Owners[0].R[0], SpouseT776CCAAsset1,
                        SpouseT776AssetList1, SpouseT776CCAClass1, null,
                        null, SpouseT1.T2038STable,
                        ClientT776.S[0], TaxConstants.StartOfTaxYear,
                        TaxConstants.EndOfTaxYear, 1, Recurse: Recurse);
                }
                else
                {
                    CalcBusiness_CCAPart1(T1Client, T1Spouse, ClientT1, ClientT776Owners[0].R[0],
                        ClientT776CCAAsset1, ClientT776AssetList1,
                        ClientT776CCAClass1, null, null,
                        ClientT1.T2038STable, null, decimal.Zero, null,
                        null, null, null, null, null,
                        ClientT776.S[0], TaxConstants.StartOfTaxYear,
                        TaxConstants.EndOfTaxYear, 1, Recurse: Recurse);
                }

                // The two column totals of the client's class table are read after CCAPart1 has
                // run, between CalcDebug.SetDebug calls.
                CalcDebug.SetDebug(ClientT1, SpouseT1);
                decimal LossOfAcquisition = ClientT776CCAClass1.SumSlips(15);
                decimal CapitalCostAllowanceAdjustment = ClientT776CCAClass1.SumSlips(16);
                if (Recurse)
                {
                    CalcDebug.SetDebug(ClientT1, SpouseT1, true);
                }

                // Fields 14 to 17 build on field 13: 14 is the column 15 total, 15 = 13 + 14, 16
                // is the column 16 total, and 17 = 15 − 16. For example, 13 = 4000, 14 = 300 and
                // 16 = 1200 give 15 = 4300 and 17 = 3100.
                StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 14,
                    LossOfAcquisition);
                StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 15,
                    ClientT776Client[13] + ClientT776Client[14]);
                StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 16,
                    CapitalCostAllowanceAdjustment);
                StructUtil.Spouse2Values(ClientT776Client, SpouseT776Client, 17,
                    ClientT776Client[15] - ClientT776Client[16]);
            }
        }

        /// <summary>
        /// Continues from the part 1 results. CCA part 2 is called with 18 as its field argument
        /// and the ref MaximumCCA, then fields 19 to 21 are derived, and owner rows 0 and 1 get S
        /// values copied from T1Info and T1Calc.
        /// </summary>
        public static void CalcBusiness_CalcT776Part2_CoOwnershipNetIncome(T12012Client T1Client, T12012Client T1Spouse,
            TSingleGroup ClientT776, TSingleGroup ClientT776Client,
            TExpandingGroup ClientT776Owners,
            ref decimal MaximumCCA, int ACopyNo, bool Recurse)
        {
            // CCA part 2 runs only when there is at least one owner row and owner row 0 has a
            // positive R[0]. Otherwise it is skipped and MaximumCCA is left as passed in.
            if (ClientT776Owners.GroupCount > 0 &&
                ClientT776Owners[0].PeekR(0) > decimal.Zero)
            {
                CalcBusiness_CCAPart2(T1Client, T1Spouse, ClientT776Client,
                    T1Client.T776CCASummary[ACopyNo],
                    T1Client.T776CCAClass[ACopyNo],
                    T1Client.T776CCATable[ACopyNo], null, null, null, null, 18,
                    TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear,
                    ref MaximumCCA, 1, Recurse: Recurse);
            }

            // FinishAssetList runs in either case, before the net figures are computed.
            FinishAssetList(T1Client, T1Client.T776CCAAsset[ACopyNo], T1Client.T776AssetList[ACopyNo],
                T1Client.T776CCAClass[ACopyNo], 17);
            // Field 19 = 17 − 18 is also stored as owner row 0 R[2]. Field 21 then adds field 50
            // and subtracts field 20 from GetOtherExpenses; for example, 19 = 3100, 50 = 0 and 20
            // = 400 give 21 = 2700.
            ClientT776Client[19] = ClientT776Client[17] - ClientT776Client[18];
            ClientT776Owners[0].R[2] = ClientT776Client[19];
            ClientT776Client.R[20] = GetOtherExpenses(ClientT776,
                T1Client.AutoBusiness,
                T1Client.AutoAllocationBusiness, ClientT776Owners[0].PeekR(0));
            ClientT776Client[21] = ClientT776Owners[0].R[2] +
                                   ClientT776Client[50] - ClientT776Client[20];
            // Owner row 0 takes S fields 3, 4 and 1 of T1Info and field 4 of T1Calc, and row 1
            // takes fields 23, 24 and 21 of T1Info and field 5 of T1Calc, so owner rows 0 and 1
            // must exist here.
            ClientT776Owners[0].S[0] = T1Client.T1Info.S[3];
            ClientT776Owners[0].S[1] = T1Client.T1Info.S[4];
            ClientT776Owners[0].S[2] = T1Client.T1Info.S[1];
            ClientT776Owners[0].S[3] = T1Client.T1Calc.S[4];
            ClientT776Owners[1].S[0] = T1Client.T1Info.S[23];
            ClientT776Owners[1].S[1] = T1Client.T1Info.S[24];
            ClientT776Owners[1].S[2] = T1Client.T1Info.S[21];
            ClientT776Owners[1].S[3] = T1Client.T1Calc.S[5];
        }

        /// <param name="CCAClass">Contains CCA Class information for AutoCCA calculations.</param>
        /// <param name="CCATable">Contains CCA information for AutoCCA calculations.</param>
        /// <param name="ucCCAClass">Contains CCA Class information for AutoCCA calculations for a partnership.</param>
        /// <param name="ucCCATable">Contains CCA information for AutoCCA calculations for a partnership.</param>
        public static decimal CalcBusiness_CalcAutoCCA(
            TExpandingGroup CCAClass, TExpandingGroup CCATable, TExpandingGroup ucCCAClass,
            TExpandingGroup ucCCATable, double ProRate, ref decimal MaximumCCA)
        {
            decimal AutoCCA;
            AutoCCA = decimal.Zero;
            {
                // Walks CCATable rows in order and handles only rows whose value 0 is 10 or 10.1
                // and which FindLinkSingle does not tie to a CCAClass row. The ucCCATable row with
                // the same index, when one exists, is passed with the row to Spouse2Values.
                for (int i = 0,
                         loopTo = CCATable.GroupCount - 1;
                     i <= loopTo;
                     i++)
                {
                    TSingleGroup tCCATable = CCATable[i];
                    if (tCCATable.PeekR(0) == 10m ||
                        tCCATable.PeekR(0) == 10.1m)
                    {
                        if (tCCATable.FindLinkSingle(CCAClass) is null)
                        {
                            TSingleGroup ucCCATableCopy;
                            if (!(ucCCATable is null) && ucCCATable.GroupCount > i)
                            {
                                ucCCATableCopy = ucCCATable[i];
                            }
                            else
                            {
                                ucCCATableCopy = null;
                            }

                            // AutoFlag holds for a 10.1 row or when B[0] is 0. Field 9 is set to
                            // min(field 1, remaining MaximumCCA) when the row is 10.1, or when
                            // B[0] is 0 and field 1 is positive; any other row gets 0.
                            bool AutoFlag = tCCATable[0] == 10.1m || tCCATable.B[0] == 0;
                            if (tCCATable[0] == 10.1m ||
                                tCCATable.B[0] == 0 && tCCATable[1] > decimal.Zero)
                            {
                                StructUtil.Spouse2Values(tCCATable, ucCCATableCopy, 9,
                                    MathUtil.CFindMin(tCCATable[1],
                                        MaximumCCA));
                            }
                            else
                            {
                                StructUtil.Spouse2Values(tCCATable, ucCCATableCopy, 9,
                                    decimal.Zero);
                            }

                            // && binds tighter than ||, so field 9 is added to the total when it
                            // is positive on an AutoFlag row, and always on a 10.1 row.
                            if (tCCATable[9] > decimal.Zero && AutoFlag ||
                                tCCATable[0] == 10.1m)
                            {
                                AutoCCA = AutoCCA + tCCATable[9];
                            }

                            // Each AutoFlag row draws MaximumCCA down by its claim, never below
                            // zero. For example, with 5000 available, rows asking for 3000 and
                            // 4000 get 3000 and 2000, leaving 0 for later rows and for the caller.
                            if (AutoFlag || tCCATable.B[0] == 0)
                            {
                                MaximumCCA = MathUtil.CFindPos(
                                    MaximumCCA -
                                    MathUtil.CFindPos(tCCATable[9]));
                            }
                        }
                    }
                }
            }
            // MaximumCCA returns to the caller holding what is left after these rows.
            return AutoCCA;
        }

        /// <summary>
        /// A counting pass is followed by three passes over the class rows: the first sets R[13],
        /// R[16] and the running totals, the second spreads the overall shortfall into R[15], and
        /// the third sets R[44]. Only rows whose R[0] is 13 add to the returned TotalCCA; rows
        /// whose R[0] is 14 only set R[13] and draw down MaximumCCA.
        /// </summary>
        public static decimal CalcBusiness_CalcClass13(
            TExpandingGroup ChangedCCAClass, TExpandingGroup UnChangedCCAClass,
            decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA)
        {
            int CCACLZeroCount = 0;
            decimal CostTotal = decimal.Zero;
            decimal DaysInPeriod;
            decimal PartialYear;
            decimal UnClaimedTotal = decimal.Zero;
            bool ClassFound = false;
            decimal LossClass13 = decimal.Zero;
            decimal ProceedsClass13 = decimal.Zero;
            decimal TotalCCA = decimal.Zero;
            bool AllAcquisitions = true;
            // The counting pass covers the rows whose R[0] is 13: it totals R[9] − R[42] as
            // LossClass13 and R[9] as ProceedsClass13, counts the rows, and clears AllAcquisitions
            // if any of them has B[1] other than 1. With no such rows, AllAcquisitions stays true.
            for (int i = ChangedCCAClass.GroupCount - 1;
                 i >= 0;
                 i--)
            {
                if (ChangedCCAClass[i].R[0] == 13m)
                {
                    LossClass13 = LossClass13 + ChangedCCAClass[i].R[9] -
                                  ChangedCCAClass[i].R[42];
                    ProceedsClass13 += ChangedCCAClass[i].R[9];
                    CCACLZeroCount++;
                    if (ChangedCCAClass[i].B[1] != 1)
                    {
                        AllAcquisitions = false;
                    }
                }
            }

            for (int i = 0,
                     loopTo = ChangedCCAClass.GroupCount - 1;
                 i <= loopTo;
                 i++)
            {
                if (ChangedCCAClass[i].R[0] == 13m)
                {
                    // Only rows with B[1] of 0 can get a nonzero R[13]; a single row with R[9] not
                    // positive gets 0.
                    if (ChangedCCAClass[i].B[1] == 0)
                    {
                        // With a single row, the claim is R42 (floored at zero) limited to R9
                        // and to MaximumCCA.
                        if (CCACLZeroCount == 1 &&
                            ChangedCCAClass[i].R[9] > decimal.Zero)
                        {
                            ChangedCCAClass[i].R[13] =
                                MathUtil.CFindMinList(
                                    MathUtil.CFindPos(ChangedCCAClass[i]
                                        .R[42]), ChangedCCAClass[i].R[9], MaximumCCA);
                        }
                        else if (CCACLZeroCount > 1)
                        {
                            // With several rows and a negative LossClass13, each claim is further
                            // limited by the proceeds still unused, which are drawn down row by
                            // row. For example, proceeds of 500 and R[42] values of 400 and 300,
                            // with ample MaximumCCA, give claims of 400 and 100.
                            if (LossClass13 < decimal.Zero)
                            {
                                ChangedCCAClass[i].R[13] =
                                    MathUtil.CFindMinList(ChangedCCAClass[i].R[42],
                                        MathUtil.CFindPos(ProceedsClass13), MaximumCCA);
                                ProceedsClass13 =
                                    MathUtil.CFindPos(ProceedsClass13 -
                                                      ChangedCCAClass[i].R[13]);
                            }
                            else
                            {
                                ChangedCCAClass[i].R[13] =
                                    MathUtil.CFindMin(
                                        MathUtil.CFindPos(ChangedCCAClass[i]
                                            .R[42]), MaximumCCA);
                            }
                        }
                        else
                        {
                            ChangedCCAClass[i].R[13] = decimal.Zero;
                        }
                    }
                    else
                    {
                        ChangedCCAClass[i].R[13] = decimal.Zero;
                    }

                    // Only rows with positive R[9] and B[1] of 0 add to TotalCCA, but every row
                    // with B[1] of 0 reduces MaximumCCA, floored at zero.
                    if (ChangedCCAClass[i].R[9] > decimal.Zero &&
                        ChangedCCAClass[i].B[1] == 0)
                    {
                        TotalCCA = TotalCCA + ChangedCCAClass[i].R[13];
                    }

                    if (ChangedCCAClass[i].B[1] == 0)
                    {
                        MaximumCCA = MathUtil.CFindPos(MaximumCCA -
                                                       MathUtil.CFindPos(
                                                           ChangedCCAClass[i]
                                                               .R[13]));
                    }

                    // CostTotal sums R[9] − R[13] over the rows whose R[0] is 13, UnClaimedTotal
                    // sums the negative results as positive amounts, and ClassFound records
                    // whether any row came out negative.
                    if (ChangedCCAClass[i].R[9] - ChangedCCAClass[i].R[13] <
                        decimal.Zero)
                    {
                        ClassFound = true;
                    }

                    CostTotal = CostTotal + ChangedCCAClass[i].R[9] - ChangedCCAClass[i].R[13];
                    UnClaimedTotal = UnClaimedTotal + MathUtil.CFindPos(
                        -(ChangedCCAClass[i].R[9] - ChangedCCAClass[i].R[13]));
                    // == binds tighter than |, and | tighter than &&. So a row with B[1] of 1 gets
                    // the nonnegative R[9] in R[16] when it is the only such class row or when
                    // every such row has B[1] of 1.
                    if (ChangedCCAClass[i].B[1] == 1 &&
                        CCACLZeroCount == 1 | AllAcquisitions)
                    {
                        ChangedCCAClass[i].R[16] = MathUtil.CFindPos(ChangedCCAClass[i].R[9]);
                    }
                    else
                    {
                        ChangedCCAClass[i].R[16] = decimal.Zero;
                    }
                }
                else if (ChangedCCAClass[i].R[0] == 14m)
                {
                    // Rows whose R[0] is 14 and that have a negative R[9] or B[1] of 1 get R[13] =
                    // 0.
                    if (ChangedCCAClass[i].R[9] < decimal.Zero ||
                        ChangedCCAClass[i].B[1] == 1)
                    {
                        ChangedCCAClass[i].R[13] = decimal.Zero;
                    }
                    else
                    {
                        // For the remaining rows, PartialYear is R[19] − R[18] + 1, floored at
                        // zero, and only when both values are positive. For example, 100 and 199
                        // give 100, and a zero in either gives 0.
                        DaysInPeriod =
                            StrUtil.DaysInPeriod(StartOfYear, EndOfYear,
                                ChangedCCAClass[i].R[18],
                                ChangedCCAClass[i].R[19]);
                        if (ChangedCCAClass[i].R[18] > decimal.Zero &&
                            ChangedCCAClass[i].R[19] > decimal.Zero)
                        {
                            PartialYear =
                                MathUtil.CFindPos(ChangedCCAClass[i].R[19] -
                                                  ChangedCCAClass[i].R[18] + decimal.One);
                        }
                        else
                        {
                            PartialYear = decimal.Zero;
                        }

                        // The claim is written only when R[9] is not negative, B[1] is 0 and RF[9]
                        // lacks the CCANR flag. It is the CSDDollar result of (field 40 + field 7)
                        // × DaysInPeriod with PartialYear, limited by MaximumCCA and R[9], and it
                        // reduces MaximumCCA without adding to TotalCCA.
                        if (ChangedCCAClass[i].R[9] >= decimal.Zero &&
                            ChangedCCAClass[i].B[1] == 0 &&
                            ((ChangedCCAClass[i].RF[9]).Has(ReturnFlag.CCANR) is
                                true) is false)
                        {
                            ChangedCCAClass[i].R[13] = MathUtil.CFindMinList(
                                new[]
                                {
                                    MathUtil.CSDDollar((
                                                           ChangedCCAClass[i].NCSum(
                                                               new[]
                                                               {
                                                                   40,
                                                                   7
                                                               }) * DaysInPeriod),
                                        PartialYear),
                                    MaximumCCA, ChangedCCAClass[i].R[9]
                                });
                            MaximumCCA = MathUtil.CFindPos(
                                MaximumCCA - ChangedCCAClass[i].R[13]);
                        }
                    }
                }
            }

            // Add80 starts as −CostTotal, or 0 when CostTotal is not negative. With several rows
            // and a negative total, it is handed out to rows in order, each taking at most its own
            // shortfall. For example, rows netting −300 and 100 give CostTotal −200, so the first
            // row's R[15] is 200 and the second's is 0.
            decimal Add80 = MathUtil.CFindPos(-CostTotal);
            for (int i = 0,
                     loopTo1 = ChangedCCAClass.GroupCount - 1;
                 i <= loopTo1;
                 i++)
            {
                if (ChangedCCAClass[i].R[0] == 13m)
                {
                    if (CCACLZeroCount > 1)
                    {
                        if (CostTotal >= decimal.Zero)
                        {
                            ChangedCCAClass[i].R[15] = decimal.Zero;
                        }
                        else
                        {
                            ChangedCCAClass[i].R[15] = MathUtil.CFindMin(
                                MathUtil.CFindPos(-(ChangedCCAClass[i].R[9] -
                                                    ChangedCCAClass[i].R[13])), Add80);
                            Add80 -= ChangedCCAClass[i].R[15];
                        }
                    }
                    else
                    {
                        // With a single row whose R[0] is 13, R[15] is simply that row's negative
                        // R[9] as a positive amount.
                        ChangedCCAClass[i].R[15] =
                            MathUtil.CFindPos(-ChangedCCAClass[i].R[9]);
                    }
                }
            }

            // R[44] is 0 for a single such row and for rows of other classes. With several rows,
            // ClassFound set and a nonnegative CostTotal, negative rows get their shortfall and
            // positive rows give it back against UnClaimedTotal, so the values cancel. For
            // example, rows netting −100 and 250 give UnClaimedTotal 100, and R[44] becomes 100
            // and −100. When CostTotal is negative, each row's R[44] is −(R[9] − R[13] + R[15]).
            for (int i = 0,
                     loopTo2 = ChangedCCAClass.GroupCount - 1;
                 i <= loopTo2;
                 i++)
            {
                if (ChangedCCAClass[i].R[0] == 13m)
                {
                    if (CCACLZeroCount == 1)
                    {
                        ChangedCCAClass[i].R[44] = decimal.Zero;
                    }
                    else if (ClassFound && CostTotal >= decimal.Zero)
                    {
                        if (ChangedCCAClass[i].R[9] - ChangedCCAClass[i].R[13] <
                            decimal.Zero)
                        {
                            ChangedCCAClass[i].R[44] = -(ChangedCCAClass[i].R[9] -
                                                         ChangedCCAClass[i].R[13]);
                        }
                        else
                        {
                            ChangedCCAClass[i].R[44] = -MathUtil.CFindMin(
                                ChangedCCAClass[i].R[9] - ChangedCCAClass[i].R[13],
                                UnClaimedTotal);
                            UnClaimedTotal += ChangedCCAClass[i].R[44];
                        }
                    }
                    else if (CostTotal < decimal.Zero)
                    {
                        ChangedCCAClass[i].R[44] = -(ChangedCCAClass[i].R[9] - ChangedCCAClass[i].R[13] +
                                                     ChangedCCAClass[i].R[15]);
                    }
                    else
                    {
                        ChangedCCAClass[i].R[44] = decimal.Zero;
                    }
                }
                else
                {
                    ChangedCCAClass[i].R[44] = decimal.Zero;
                }
            }

            // MaximumCCA goes back to the caller reduced by both kinds of row claims, while the
            // returned total holds only the first kind.
            return TotalCCA;
        }
    }
}
