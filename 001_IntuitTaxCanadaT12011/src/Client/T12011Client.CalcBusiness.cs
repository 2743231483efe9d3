/*
 * Computes business, rental and other self-employment figures for a client and, when one is given,
 * a spouse. CalcBusiness runs the per-copy form calculations in a fixed order: automobiles, rental
 * T776 copies in two passes, T2125, T2042 and T2121 copies, resource and T1164. It then runs
 * summary steps that pass running totals by ref from one to the next, ending with
 * CalcBusiness_SummarizePart2, which posts the totals to T1 lines and T2203. Each spouse-side call
 * reuses the client routine with the two clients swapped and its own accumulators.
 * CleanupSelfEmployTables detaches a T5013 slip from the self-employment tables that match its
 * income types.
 */
using System;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region methods
        /// <summary>
        /// Last summary step for one client: it copies slip and form totals into
        /// T1Rental/T1SelfEmploy summaries and T1 lines, and keeps adding to SumOfBusinessIncome,
        /// which arrives holding what earlier summary steps built. Summary cells are filled before
        /// the NCSum/Sum calls and the audit check that read them, so those cells must be set
        /// first. OneBusinessNetIncome is taken by ref but not read or written here.
        /// </summary>
        public static void CalcBusiness_SummarizePart2(
            T12011Client T1Client,
            T12011Client T1Spouse,
            ref decimal SumOfBusinessIncome,
            ref decimal SumOfBusinessIncomeS6,
            ref decimal OneBusinessNetIncome,
            decimal Investment,
            decimal OtherIncome)
        {
            T1Client.Schedule4[20] = Investment;
            T1Client.T1OtherIncome[60] = MathUtil.CFindPos(OtherIncome);
            // Every addition to SumOfBusinessIncome goes through CFindPos: Schedule4[22], each
            // partnership row's R[0], then T1SelfEmploy[13] and [25].
            SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(T1Client.Schedule4[22]);
            // The loop runs from the last group down to 0. Order does not matter for a sum, and an
            // empty table adds nothing.
            int Index = T1Client.Schedule4PartnershipIncomeTable.GroupCount - 1;
            while (Index >= 0)
            {
                SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(((TSingleGroup)T1Client.Schedule4PartnershipIncomeTable[Index]).R[0]);
                Index--;
            }
            T1Client.T1RentalSummary[0] = T1Client.T1SelfEmployT776.SumSlips(0);
            T1Client.T1RentalSummary[1] = T1Client.T1SelfEmployT776.SumSlips(1);
            // Convert.ToByte(bool) gives 1 when at least one T776 slip group exists and 0
            // otherwise.
            T1Client.T1RentalSummary.B[0] = Convert.ToByte(T1Client.T1SelfEmployT776.GroupCount >= 1);
            T1Client.T1[31] = MathUtil.CDollar(T1Client.T1RentalSummary[0]);
            T1Client.T1[32] = MathUtil.CDollar(T1Client.T1RentalSummary[1]);
            T1Client.T1SelfEmploy[0] = T1Client.T1SelfEmployT2124Business.SumSlips(0);
            T1Client.T1SelfEmploy[1] = T1Client.T1SelfEmployT2124Business.SumSlips(1);
            // [13] and [25] must be set before the NCSum on [15] below reads them, and [24] before
            // the NCSum on [14].
            T1Client.T1SelfEmploy[13] = SumT3Box(T1Client, 4);
            SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(T1Client.T1SelfEmploy[13]);
            T1Client.T1SelfEmploy[24] = T1Client.T1Resource[90];
            T1Client.T1SelfEmploy[25] = T1Client.T1Resource[114];
            SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(T1Client.T1SelfEmploy[25]);
            T1Client.T1SelfEmploy[14] = T1Client.T1SelfEmploy.NCSum(new[] { 0, 24 });
            T1Client.T1SelfEmploy[15] = T1Client.T1SelfEmploy.NCSum(new[] { 1, 13, 25 });
            T1Client.T1[37] = MathUtil.CDollar(T1Client.T1SelfEmploy[14]);
            T1Client.T1[38] = MathUtil.CDollar(T1Client.T1SelfEmploy[15]);
            T1Client.T1SelfEmploy[4] = T1Client.T1SelfEmployT2032.SumSlips(0);
            T1Client.T1SelfEmploy[5] = T1Client.T1SelfEmployT2032.SumSlips(1);
            T1Client.T1[39] = MathUtil.CDollar(T1Client.T1SelfEmploy[4]);
            T1Client.T1[40] = MathUtil.CDollar(T1Client.T1SelfEmploy[5]);
            T1Client.T1SelfEmploy[2] = T1Client.T1SelfEmployT2124Commission.SumSlips(0);
            T1Client.T1SelfEmploy[3] = T1Client.T1SelfEmployT2124Commission.SumSlips(1);
            T1Client.T1[41] = MathUtil.CDollar(T1Client.T1SelfEmploy[2]);
            T1Client.T1[42] = MathUtil.CDollar(T1Client.T1SelfEmploy[3]);
            T1Client.T1SelfEmploy[6] = T1Client.T1SelfEmployT2042.SumSlips(0);
            T1Client.T1SelfEmploy[7] = T1Client.T1SelfEmployT2042.SumSlips(1);
            // The T2042 adjustment in [17] is computed only when flag B[0] is set and column 7 of
            // the T2042 slips sums to a negative number. In every other case it is zero.
            if ((T1Client.T1SelfEmploy.B[0] > 0) && T1Client.T1SelfEmploy[7] < 0)
            {
                // Traced with a slip total of -10000: the negated value is 10000, the inner term
                // is 2500 + CDollar(0.5 × 7500) = 6250, CFindMin compares that with 8750, and its
                // result is taken from 10000 before CFindPos. The trailing "- 0" has no effect on
                // the value.
                T1Client.T1SelfEmploy[17] = MathUtil.CFindPos((((-T1Client.T1SelfEmploy[7]) - MathUtil.CFindMin(8750, (2500 + MathUtil.CDollar(0.5M * ((-T1Client.T1SelfEmploy[7]) - 2500))))) - 0));
            }
            else
            {
                T1Client.T1SelfEmploy[17] = 0;
            }
            // String S[21] on T1 carries a resource string only while [17] is positive, and it is
            // cleared to empty otherwise, so a later recalculation with no adjustment removes it.
            if ((T1Client.T1SelfEmploy[17] > 0))
            {
                T1Client.T1.S[21] = T1Client.ResourceStrings[T12011Main.mstSection31];
            }
            else
            {
                T1Client.T1.S[21] = (string)"";
            }
            T1Client.T1SelfEmploy[18] = T1Client.T1SelfEmploy[6];
            // [19] combines column 7 with the [17] adjustment, which is why [17] is settled first.
            T1Client.T1SelfEmploy[19] = T1Client.T1SelfEmploy.NCSum(new[] { 7, 17 });
            T1Client.T1[43] = MathUtil.CDollar(T1Client.T1SelfEmploy[18]);
            T1Client.T1[44] = MathUtil.CDollar(T1Client.T1SelfEmploy[19]);
            // Adds up the T5013 rows whose B[1] is 9. Each row gives CDollar(R[0] × percentage /
            // 100); for example, R[0] = 1000 with a percentage of 40 adds CDollar(400).
            decimal T5013TotalLastBusiness = Decimal.Zero;
            Index = 0;
            while (Index < T1Client.T5013Table.GroupCount)
            {
                if (((TSingleGroup)T1Client.T5013Table[Index]).B[1] == 9)
                {
                    T5013TotalLastBusiness = T5013TotalLastBusiness + MathUtil.CDollar(((TSingleGroup)T1Client.T5013Table[Index]).R[0] * (((TSingleGroup)T1Client.T5013Table[Index]).R[72] / 100));
                }
                Index++;
            }
            // The spouse's rows with the same B[1] code are added into the same total. Spouse rows
            // take the percentage from R[71], while the client's rows take it from R[72].
            if (T1Spouse != null)
            {
                Index = 0;
                while (Index < T1Spouse.T5013Table.GroupCount)
                {
                    if (((TSingleGroup)T1Spouse.T5013Table[Index]).B[1] == 9)
                    {
                        T5013TotalLastBusiness = T5013TotalLastBusiness + MathUtil.CDollar(((TSingleGroup)T1Spouse.T5013Table[Index]).R[0] * (((TSingleGroup)T1Spouse.T5013Table[Index]).R[71] / 100));
                    }
                    Index++;
                }
            }
            T1Client.T1SelfEmploy[20] = T5013TotalLastBusiness;
            // [22] is set from Sum(20, 21), taken right after [20] is written.
            T1Client.T1SelfEmploy[22] = T1Client.T1SelfEmploy.Sum(20, 21);
            T1Client.T1SelfEmploy[8] = T1Client.T1SelfEmployT2121.SumSlips(0);
            T1Client.T1SelfEmploy[9] = T1Client.T1SelfEmployT2121.SumSlips(1);
            T1Client.T1[45] = MathUtil.CDollar(T1Client.T1SelfEmploy[8]);
            T1Client.T1[46] = MathUtil.CDollar(T1Client.T1SelfEmploy[9]);
            // The running total is reused and reset here for the B[1] == 10 rows, which land in
            // [10] and feed Sum(10, 11) in [12].
            T5013TotalLastBusiness = 0;
            Index = 0;
            while (Index <= T1Client.T5013Table.GroupCount - 1)
            {
                if (((TSingleGroup)T1Client.T5013Table[Index]).B[1] == 10)
                {
                    T5013TotalLastBusiness = T5013TotalLastBusiness + MathUtil.CDollar(((TSingleGroup)T1Client.T5013Table[Index]).R[0] * (((TSingleGroup)T1Client.T5013Table[Index]).R[72] / 100));
                }
                Index++;
            }
            if (T1Spouse != null)
            {
                int Index1;
                for (Index1 = 0; Index1 < T1Spouse.T5013Table.GroupCount; Index1++)
                {
                    if ((((TSingleGroup)T1Spouse.T5013Table[Index1]).B[1] == 10))
                    {
                        T5013TotalLastBusiness = T5013TotalLastBusiness + MathUtil.CDollar(((TSingleGroup)T1Spouse.T5013Table[Index1]).R[0] * (((TSingleGroup)T1Spouse.T5013Table[Index1]).R[71] / 100));
                    }
                }
            }
            T1Client.T1SelfEmploy[10] = T5013TotalLastBusiness;
            T1Client.T1SelfEmploy[12] = T1Client.T1SelfEmploy.Sum(10, 11);
            if (String.IsNullOrEmpty(T1Client.T1Info.S[12]))
            {
                if (T1Client.T1.Count(37, 46) > 0)
                {
                    T1Client.AddAudit(T12011Main.adProvinceOfSelfEmploymentMissing);
                }
            }
            if ((T1Client.T1Info.B[28] == 1))
            {
                T1Client.T2203[12] = SumOfBusinessIncome;
            }
            else
            {
                T1Client.T2203[2] = SumOfBusinessIncome;
                T1Client.T2203[12] = Decimal.Zero;
            }
            T1Client.T2203[2] = SumOfBusinessIncome;
            // SumOfBusinessIncomeS6 is not changed here; its value from the earlier summary steps
            // is copied to T1Calc[10].
            T1Client.T1Calc[10] = SumOfBusinessIncomeS6;
        }
        /// <summary>
        /// For each income type in BusinessIncomeSet, looks up the group in the matching table that
        /// is linked to the slip and removes that link. Professional maps to T2032, business and
        /// commission to the two T2124 tables, farming to T2042 and fishing to T2121. Types not in
        /// the set leave their links alone, and a null lookup means there is nothing to unlink.
        /// </summary>
        public static void CleanupSelfEmployTables(T12011Client T1Client, TSingleGroup T5013Slip, T12011Client.TBusinessIncomeSet BusinessIncomeSet)
        {
            TSingleGroup NewFormGroup;
            if (BusinessIncomeSet.incomes.Contains(T12011Client.TBusinessIncomeType.biProfessional))
            {
                NewFormGroup = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2032);
                if (NewFormGroup != null)
                {
                    NewFormGroup.RemoveLink(T5013Slip);
                }
            }
            if ((BusinessIncomeSet.incomes.Contains(T12011Client.TBusinessIncomeType.biBusiness)))
            {
                NewFormGroup = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
                if ((NewFormGroup != null))
                {
                    NewFormGroup.RemoveLink(T5013Slip);
                }
            }
            if ((BusinessIncomeSet.incomes.Contains(T12011Client.TBusinessIncomeType.biCommission)))
            {
                NewFormGroup = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
                if ((NewFormGroup != null))
                {
                    NewFormGroup.RemoveLink(T5013Slip);
                }
            }
            if ((BusinessIncomeSet.incomes.Contains(T12011Client.TBusinessIncomeType.biFarming)))
            {
                NewFormGroup = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2042);
                if ((NewFormGroup != null))
                {
                    NewFormGroup.RemoveLink(T5013Slip);
                }
            }
            if ((BusinessIncomeSet.incomes.Contains(T12011Client.TBusinessIncomeType.biFishing)))
            {
                NewFormGroup = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2121);
                if ((NewFormGroup != null))
                {
                    NewFormGroup.RemoveLink(T5013Slip);
                }
            }
        }
        /// <summary>
        /// Main entry point: it runs every business-related calculation for the client and, when
        /// T1Spouse is not null, for the spouse, and Recurse is passed unchanged to the per-form
        /// routines. Later steps read results of earlier ones, so the order of the blocks below
        /// matters.
        /// </summary>
        public static void CalcBusiness(
            T12011Client T1Client,
            T12011Client T1Spouse,
            bool Recurse)
        {
            int Index;
            int Count;
            int Count1;
            TSingleGroup T776Client1;
            TExpandingGroup T776Owners1;
            decimal BusinessNetIncome;
            decimal BusinessNetIncomeS6;
            decimal OneBusinessNetIncome;
            decimal OneBusinessNetIncomeS6;
            decimal Investment;
            decimal Investment1;
            decimal InvestmentS6;
            decimal InvestmentS61;
            decimal OtherIncome;
            decimal OtherIncome1;
            decimal LastBusinessNetIncome;
            decimal SpouseLastBusinessNetIncome;
            decimal FirstPassNetIncome;
            decimal FirstPassSpouseNetIncome;
            OneBusinessNetIncome = decimal.Zero;
            BusinessNetIncome = decimal.Zero;
            BusinessNetIncomeS6 = decimal.Zero;
            OneBusinessNetIncomeS6 = decimal.Zero;
            InvestmentS6 = decimal.Zero;
            InvestmentS61 = decimal.Zero;
            Investment = decimal.Zero;
            OtherIncome = decimal.Zero;
            Investment1 = decimal.Zero;
            OtherIncome1 = decimal.Zero;
            // Each automobile copy is calculated before its summary, client first, then spouse.
            // Business automobile copies come next.
            Count = T1Client.T777Auto.CopyCount;
            Index = 0;
            while (Index < Count)
            {
                CalcAutomobile(T1Client, Index);
                Index++;
            }
            CalcAutomobileSummary(T1Client);
            if (T1Spouse != null)
            {
                Count = T1Spouse.T777Auto.CopyCount;
                Index = 0;
                while (Index < Count)
                {
                    CalcAutomobile(T1Spouse, Index);
                    Index++;
                }
                CalcAutomobileSummary(T1Spouse);
            }
            Count = T1Client.AutoBusiness.CopyCount;
            Index = 0;
            while (Index < Count)
            {
                CalcBusinessAuto(T1Client, Index);
                Index++;
            }
            if (T1Spouse != null)
            {
                Count = T1Spouse.AutoBusiness.CopyCount;
                Index = 0;
                while (Index < Count)
                {
                    CalcBusinessAuto(T1Spouse, Index);
                    Index++;
                }
            }
            // The first T776 part runs for every copy before any second part, so each second pass
            // sees all first-pass results.
            Count1 = T1Client.T776.CopyCount;
            Index = 0;
            while (Index < Count1)
            {
                CalcBusiness_CalcT776Part1(T1Client, T1Spouse, Index, Recurse);
                Index++;
            }
            // The totals for the second pass start at zero. FirstPassNetIncome and
            // FirstPassSpouseNetIncome are handed by ref to the B[3] == 0 copies, and their values
            // are not read afterwards in this method.
            LastBusinessNetIncome = decimal.Zero;
            SpouseLastBusinessNetIncome = decimal.Zero;
            FirstPassNetIncome = decimal.Zero;
            FirstPassSpouseNetIncome = decimal.Zero;
            Index = 0;
            while (Index < Count1)
            {
                TSingleGroup T776 = T1Client.T776[Index];
                T776Client1 = T1Client.T776Client[Index];
                T776Owners1 = T1Client.T776Owners[Index];
                if (T776.B[3] == 0)
                {
                    CalcBusiness_CalcT776Part2(T1Client, ref FirstPassNetIncome, T1Spouse, ref FirstPassSpouseNetIncome, Index, Recurse);
                    // Owner group 0 stands for the client and group 1 for the spouse. A copy
                    // counts toward an owner only when that owner group exists and its R[0] is
                    // positive.
                    if ((T776Owners1.GroupCount > 0) && (((TSingleGroup)T776Owners1[0]).R[0] > decimal.Zero))
                    {
                        LastBusinessNetIncome = LastBusinessNetIncome + T776Client1[21];
                    }
                    if ((T1Spouse != null) && (T776Owners1.GroupCount > 1) && (((TSingleGroup)T776Owners1[1]).R[0] > decimal.Zero))
                    {
                        SpouseLastBusinessNetIncome = SpouseLastBusinessNetIncome + T1Spouse.T776Client[Index][21];
                    }
                }
                else
                {
                    if ((T776Owners1.GroupCount > 0) && (((TSingleGroup)T776Owners1[0]).R[0] > decimal.Zero))
                    {
                        LastBusinessNetIncome = LastBusinessNetIncome + T776Client1[17];
                    }
                    if ((T1Spouse != null) && (T776Owners1.GroupCount > 1) && (((TSingleGroup)T776Owners1[1]).R[0] > decimal.Zero))
                    {
                        SpouseLastBusinessNetIncome = SpouseLastBusinessNetIncome + T1Spouse.T776Client[Index][17];
                    }
                }
                Index++;
            }
            // SumT5013Table(…, 2) is added to each total, so the B[3] copies finished next see
            // rental totals from both T776 and T5013.
            LastBusinessNetIncome = LastBusinessNetIncome + SumT5013Table(T1Client, 2);
            if (T1Spouse != null)
            {
                SpouseLastBusinessNetIncome = SpouseLastBusinessNetIncome + SumT5013Table(T1Spouse, 2);
            }
            // Second pass: each copy with B[3] set receives the completed totals by ref.
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T776[Index].B[3] > 0)
                {
                    CalcBusiness_CalcT776Part2(T1Client, ref LastBusinessNetIncome, T1Spouse, ref SpouseLastBusinessNetIncome, Index, Recurse);
                }
                Index++;
            }
            CalcBusiness_CalcT776Comparative(T1Client);
            if (T1Spouse != null)
            {
                CalcBusiness_CalcT776Comparative(T1Spouse);
            }
            // T2125 copies with B[1] below 3 are calculated first, and those with B[1] == 3 in a
            // separate later loop. The same two-loop order is used for T2042 and T2121.
            Count1 = T1Client.T2125.CopyCount;
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T2125[Index].B[1] < 3)
                {
                    CalcBusiness_CalcT2125(T1Client, T1Spouse, Index, Recurse);
                }
                Index++;
            }
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T2125[Index].B[1] == 3)
                {
                    CalcBusiness_CalcT2125(T1Client, T1Spouse, Index, Recurse);
                }
                Index++;
            }
            CalcBusiness_CalcT2125Comparative(T1Client);
            if (T1Spouse != null)
            {
                CalcBusiness_CalcT2125Comparative(T1Spouse);
            }
            // For the spouse the routine runs with the arguments reversed, so each person is
            // calculated with the other as partner.
            CalcBusiness_CalcResource(T1Client, T1Spouse, Recurse);
            if (T1Spouse != null)
            {
                CalcBusiness_CalcResource(T1Spouse, T1Client, Recurse);
            }
            Count1 = T1Client.T2042.CopyCount;
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T2042[Index].B[1] < 3)
                {
                    CalcBusiness_CalcT2042(T1Client, T1Spouse, Index, Recurse);
                }
                Index++;
            }
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T2042[Index].B[1] == 3)
                {
                    CalcBusiness_CalcT2042(T1Client, T1Spouse, Index, Recurse);
                }
                Index++;
            }
            CalcBusiness_CalcT2042Comparative(T1Client);
            if (T1Spouse != null)
            {
                CalcBusiness_CalcT2042Comparative(T1Spouse);
            }
            Count1 = T1Client.T2121.CopyCount;
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T2121[Index].B[1] < 3)
                {
                    CalcBusiness_CalcT2121(T1Client, T1Spouse, Index, Recurse);
                }
                Index++;
            }
            Index = 0;
            while (Index < Count1)
            {
                if (T1Client.T2121[Index].B[1] == 3)
                {
                    CalcBusiness_CalcT2121(T1Client, T1Spouse, Index, Recurse);
                }
                Index++;
            }
            CalcBusiness_CalcT2121Comparative(T1Client);
            if (T1Spouse != null)
            {
                CalcBusiness_CalcT2121Comparative(T1Spouse);
            }
            // Every T1164 copy is calculated before operation numbers and counts are set and
            // before its comparative.
            Count1 = T1Client.T1164.CopyCount;
            Index = 0;
            while (Index < Count1)
            {
                CalcBusiness_CalcT1164(T1Client, T1Spouse, Index, Recurse);
                Index++;
            }
            CalcBusiness_SetOperationNumber(T1Client);
            CalcBusiness_SetTotalOperationCount(T1Client);
            if (T1Spouse != null)
            {
                CalcBusiness_SetOperationNumber(T1Spouse);
                CalcBusiness_SetTotalOperationCount(T1Spouse);
            }
            CalcBusiness_CalcT1164Comparative(T1Client);
            if (T1Spouse != null)
            {
                CalcBusiness_CalcT1164Comparative(T1Spouse);
            }
            // Client-side accumulators are BusinessNetIncome, BusinessNetIncomeS6 and
            // OneBusinessNetIncome. The spouse-side ones are InvestmentS6, InvestmentS61 and
            // OneBusinessNetIncomeS6, despite their names.
            CalcBusiness_SummarizePart1(T1Client, T1Spouse, ref BusinessNetIncome, ref BusinessNetIncomeS6, ref OneBusinessNetIncome);
            if (T1Spouse != null)
            {
                CalcBusiness_SummarizePart1(T1Spouse, T1Client, ref InvestmentS6, ref InvestmentS61, ref OneBusinessNetIncomeS6);
            }
            // The rental summary gets the client's accumulator and the spouse's. The spouse call
            // swaps both, so each side adds to its own total.
            CalcBusiness_Summarize_SummarizeRental(T1Client, T1Spouse, ref BusinessNetIncome, ref InvestmentS6);
            if (T1Spouse != null)
            {
                CalcBusiness_Summarize_SummarizeRental(T1Spouse, T1Client, ref InvestmentS6, ref BusinessNetIncome);
            }
            // These four start at zero. Investment and OtherIncome go with the client and
            // Investment1 and OtherIncome1 with the spouse; they are passed by ref to
            // SummarizeT5013 and then by value to SummarizePart2.
            Investment = decimal.Zero;
            OtherIncome = decimal.Zero;
            Investment1 = decimal.Zero;
            OtherIncome1 = decimal.Zero;
            CalcBusiness_SummarizeT5013(T1Client, T1Spouse, ref BusinessNetIncome, ref BusinessNetIncomeS6, ref OneBusinessNetIncome, ref InvestmentS6, ref InvestmentS61, ref OneBusinessNetIncomeS6, ref Investment, ref OtherIncome, ref Investment1, ref OtherIncome1);
            if (T1Spouse != null)
            {
                // Every pair of accumulators is swapped for the spouse call, so the spouse's
                // results land in the spouse-side variables.
                CalcBusiness_SummarizeT5013(T1Spouse, T1Client, ref InvestmentS6, ref InvestmentS61, ref OneBusinessNetIncomeS6, ref BusinessNetIncome, ref BusinessNetIncomeS6, ref OneBusinessNetIncome, ref Investment1, ref OtherIncome1, ref Investment, ref OtherIncome);
            }
            // The T5013 finalize step runs after both T5013 summaries and before SummarizePart2.
            CalcBusiness_FinalizeT5013(T1Client, T1Spouse);
            if (T1Spouse != null)
            {
                CalcBusiness_FinalizeT5013(T1Spouse, T1Client);
            }
            // The client total now holds the client-side results of the earlier summary steps, and
            // SummarizePart2 finishes it and writes it to T2203.
            CalcBusiness_SummarizePart2(T1Client, T1Spouse, ref BusinessNetIncome, ref BusinessNetIncomeS6, ref OneBusinessNetIncome, Investment, OtherIncome);
            if (T1Spouse != null)
            {
                // The spouse-side accumulators and the spouse's Investment1/OtherIncome1 go to the
                // spouse's final summary.
                CalcBusiness_SummarizePart2(T1Spouse, T1Client, ref InvestmentS6, ref InvestmentS61, ref OneBusinessNetIncomeS6, Investment1, OtherIncome1);
            }
        }
        #endregion
    }
}
