/*
 * Computes the business, professional, commission, farming, fishing and rental figures for a
 * return and, when a spouse is given, for the spouse, then rolls them into summary cells on the
 * main form. CalcBusiness drives it: it calculates every copy of each statement, then runs the
 * summary stages for the client and then, with the roles swapped, for the spouse. Running totals
 * move between stages as ref decimals, so each stage adds to what earlier stages accumulated.
 * CalcBusiness_SummarizePart2 is the last stage. It copies totals onto the main form and stores
 * the accumulated business income. CleanupSelfEmployTables is separate: it cuts links between one
 * T5013 slip and the self-employment tables.
 */
using System;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
  public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
  {
    /// <summary>
    /// Final summary stage for one person; T1Spouse is the other person of the couple, or null. It
    /// reads and adds to SumOfBusinessIncome. SumOfBusinessIncomeS6 is only stored here, and
    /// OneBusinessNetIncome is not read. It must run after the statements and earlier summary
    /// stages, because it sums their slip tables.
    /// </summary>
    public static void CalcBusiness_SummarizePart2(T12012Client T1Client, T12012Client T1Spouse, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6, ref decimal OneBusinessNetIncome, decimal Investment, decimal OtherIncome)
    {
      // Investment and OtherIncome are the T5013 amounts gathered by CalcBusiness_SummarizeT5013
      // and passed in by value.
      T1Client.Schedule4[20] = Investment;
      T1Client.T1OtherIncome[60] = MathUtil.CFindPos(OtherIncome);
      // Cell 22 of Schedule4 and every row of the partnership income table are added to the
      // running total, each passed through CFindPos first.
      SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(T1Client.Schedule4[22]);
      // Runs from the last row down, which does not change the sum.
      for (int Index = T1Client.Schedule4PartnershipIncomeTable.GroupCount - 1; Index >= 0; Index--)
      {
        SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.Schedule4PartnershipIncomeTable[Index]).R[0]);
      }
      // Columns 0 and 1 of the T776 slips are summed, then copied to the main form through
      // CDollar; the same pattern repeats below for each statement type.
      T1Client.T1RentalSummary[0] = T1Client.T1SelfEmployT776.SumSlips(0);
      T1Client.T1RentalSummary[1] = T1Client.T1SelfEmployT776.SumSlips(1);
      // Flag is 1 when at least one T776 slip exists, otherwise 0.
      T1Client.T1RentalSummary.B[0] = System.Convert.ToByte(T1Client.T1SelfEmployT776.GroupCount >= 1);
      T1Client.T1[31] = MathUtil.CDollar(T1Client.T1RentalSummary[0]);
      T1Client.T1[32] = MathUtil.CDollar(T1Client.T1RentalSummary[1]);
      T1Client.T1SelfEmploy[0] = T1Client.T1SelfEmployT2124Business.SumSlips(0);
      T1Client.T1SelfEmploy[1] = T1Client.T1SelfEmployT2124Business.SumSlips(1);
      // Cell 13 takes box 4 of the T3 slips and cell 25 takes a resource figure; both are added to
      // the running total as well as to cell 15.
      T1Client.T1SelfEmploy[13] = SumT3Box(T1Client, 4);
      SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(T1Client.T1SelfEmploy[13]);
      T1Client.T1SelfEmploy[24] = T1Client.T1Resource[90];
      T1Client.T1SelfEmploy[25] = T1Client.T1Resource[114];
      SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(T1Client.T1SelfEmploy[25]);
      // Cell 14 combines cells 0 and 24, and cell 15 combines cells 1, 13 and 25. Cells 24, 25 and
      // 13 must therefore be set before this point.
      T1Client.T1SelfEmploy[14] = T1Client.T1SelfEmploy.NCSum(new int[]
      {
        0,
        24
      });
      T1Client.T1SelfEmploy[15] = T1Client.T1SelfEmploy.NCSum(new int[]
      {
        1,
        13,
        25
      });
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
      // Cell 17 is only computed when flag B[0] is set and the farming amount in cell 7 is
      // negative.
      if (T1Client.T1SelfEmploy.B[0] > 0 && T1Client.T1SelfEmploy[7] < 0)
      {
        // Example: with cell 7 at -10000, half of (10000 - 2500) is 3750, so the inner amount is
        // 2500 + 3750 = 6250. The cap of 8750 does not apply, so the result is 10000 - 6250 =
        // 3750. A loss of 20000 reaches the 8750 cap, which gives 11250.
        T1Client.T1SelfEmploy[17] = MathUtil.CFindPos(-T1Client.T1SelfEmploy[7] - MathUtil.CFindMin(8750m, 2500m + MathUtil.CDollar(0.5m * (-T1Client.T1SelfEmploy[7] - 2500m))));
      }
      else
      {
        T1Client.T1SelfEmploy[17] = 0;
      }
      // The text cell shows a resource string only while cell 17 holds a positive amount, and is
      // cleared otherwise.
      if (T1Client.T1SelfEmploy[17] > 0)
      {
        T1Client.T1.S[21] = T1Client.ResourceStrings[T12012Main.mstSection31];
      }
      else
      {
        T1Client.T1.S[21] = "";
      }
      T1Client.T1SelfEmploy[18] = T1Client.T1SelfEmploy[6];
      // Cell 19 combines the farming amount in cell 7 with the amount from cell 17.
      T1Client.T1SelfEmploy[19] = T1Client.T1SelfEmploy.NCSum(new int[]
      {
        7,
        17
      });
      T1Client.T1[43] = MathUtil.CDollar(T1Client.T1SelfEmploy[18]);
      T1Client.T1[44] = MathUtil.CDollar(T1Client.T1SelfEmploy[19]);
      // Adds up this person's share of the T5013 rows whose B[1] is 9. Each row adds amount R[0]
      // times a percentage, rounded through CDollar; for example 1000 at 40 percent adds 400.
      decimal Income = 0;
      // Rows of this person use percentage column 72.
      for (int Index = 0; Index < T1Client.T5013Table.GroupCount; Index++)
      {
        if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T5013Table[Index]).B[1] == 9)
        {
          Income += MathUtil.CDollar(((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T5013Table[Index]).R[0] * (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T5013Table[Index]).R[72] / 100));
        }
      }
      // Rows on the other person's T5013 table count here too, but use their column 71. Because
      // the arguments are swapped for the spouse call, each person's total takes the other's rows
      // through column 71.
      if (T1Spouse != null)
      {
        for (int Index = 0; Index < T1Spouse.T5013Table.GroupCount; Index++)
        {
          if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Spouse.T5013Table[Index]).B[1] == 9)
          {
            Income += MathUtil.CDollar(((Intuit.Tax.Engine.Group.TSingleGroup)T1Spouse.T5013Table[Index]).R[0] * (((Intuit.Tax.Engine.Group.TSingleGroup)T1Spouse.T5013Table[Index]).R[71] / 100));
          }
        }
      }
      T1Client.T1SelfEmploy[20] = Income;
      // Cell 22 totals cell 20 with cell 21, which this method does not set.
      T1Client.T1SelfEmploy[22] = T1Client.T1SelfEmploy.Sum(20, 21);
      T1Client.T1SelfEmploy[8] = T1Client.T1SelfEmployT2121.SumSlips(0);
      T1Client.T1SelfEmploy[9] = T1Client.T1SelfEmployT2121.SumSlips(1);
      T1Client.T1[45] = MathUtil.CDollar(T1Client.T1SelfEmploy[8]);
      T1Client.T1[46] = MathUtil.CDollar(T1Client.T1SelfEmploy[9]);
      // Same gathering as above for rows whose B[1] is 10, again with column 72 for this person
      // and column 71 for the other.
      Income = 0;
      for (int Index = 0; Index <= T1Client.T5013Table.GroupCount - 1; Index++)
      {
        if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T5013Table[Index]).B[1] == 10)
        {
          Income += MathUtil.CDollar(((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T5013Table[Index]).R[0] * (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T5013Table[Index]).R[72] / 100));
        }
      }
      if (T1Spouse != null)
      {
        for (int Index = 0; Index < T1Spouse.T5013Table.GroupCount; Index++)
        {
          if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Spouse.T5013Table[Index]).B[1] == 10)
          {
            Income += MathUtil.CDollar(((Intuit.Tax.Engine.Group.TSingleGroup)T1Spouse.T5013Table[Index]).R[0] * (((Intuit.Tax.Engine.Group.TSingleGroup)T1Spouse.T5013Table[Index]).R[71] / 100));
          }
        }
      }
      T1Client.T1SelfEmploy[10] = Income;
      // Cell 12 totals cell 10 with cell 11.
      T1Client.T1SelfEmploy[12] = T1Client.T1SelfEmploy.Sum(10, 11);
      // Must come after cells 37 to 46 of T1 are written above. The audit is raised when the
      // province text is empty and the count over those cells is positive.
      if (string.IsNullOrEmpty(T1Client.T1Info.S[12]) && (T1Client.T1.Count(37, 46) > 0))
      {
        T1Client.AddAudit(T12012Main.adProvinceOfSelfEmploymentMissing);
      }
      // When B[28] is 1, the total goes to cell 12. Otherwise cell 12 is zeroed. Either way, the
      // line after the branch writes the total to cell 2.
      if (T1Client.T1Info.B[28] == 1)
      {
        T1Client.T2203[12] = SumOfBusinessIncome;
      }
      else
      {
        T1Client.T2203[2] = SumOfBusinessIncome;
        T1Client.T2203[12] = 0;
      }
      T1Client.T2203[2] = SumOfBusinessIncome;
      // The schedule-6 total is only stored here, as it arrived from the earlier stages.
      T1Client.T1Calc[10] = SumOfBusinessIncomeS6;
    }

    /// <summary>
    /// Removes links between one T5013 slip and the self-employment tables, for each income type in
    /// BusinessIncomeSet. Professional maps to T2032, business to T2124Business, commission to
    /// T2124Commission, farming to T2042 and fishing to T2121. Types not in the set leave their
    /// link in place.
    /// </summary>
    public static void CleanupSelfEmployTables(T12012Client T1Client, Intuit.Tax.Engine.Group.TSingleGroup T5013Slip, T12012Client.TBusinessIncomeSet BusinessIncomeSet)
    {
      if (BusinessIncomeSet.incomes.Contains(T12012Client.TBusinessIncomeType.biProfessional))
      {
        // The link group is looked up from the slip's side, but RemoveLink is called on the found
        // group. A null result means no link exists, and that type is skipped.
        Intuit.Tax.Engine.Group.TSingleGroup Link = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2032);
        if (Link != null)
        {
          Link.RemoveLink(T5013Slip);
        }
      }
      if (BusinessIncomeSet.incomes.Contains(T12012Client.TBusinessIncomeType.biBusiness))
      {
        Intuit.Tax.Engine.Group.TSingleGroup Link = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
        if (Link != null)
        {
          Link.RemoveLink(T5013Slip);
        }
      }
      if (BusinessIncomeSet.incomes.Contains(T12012Client.TBusinessIncomeType.biCommission))
      {
        Intuit.Tax.Engine.Group.TSingleGroup Link = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
        if (Link != null)
        {
          Link.RemoveLink(T5013Slip);
        }
      }
      if (BusinessIncomeSet.incomes.Contains(T12012Client.TBusinessIncomeType.biFarming))
      {
        Intuit.Tax.Engine.Group.TSingleGroup Link = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2042);
        if (Link != null)
        {
          Link.RemoveLink(T5013Slip);
        }
      }
      if (BusinessIncomeSet.incomes.Contains(T12012Client.TBusinessIncomeType.biFishing))
      {
        Intuit.Tax.Engine.Group.TSingleGroup Link = T5013Slip.FindLinkSingle(T1Client.T1SelfEmployT2121);
        if (Link != null)
        {
          Link.RemoveLink(T5013Slip);
        }
      }
    }

    /// <summary>
    /// Runs the whole business calculation for the client and, when T1Spouse is not null, for the
    /// spouse. Recurse is only passed on to the per-statement steps. The order of the blocks below
    /// matters, because later steps read the cells that earlier ones write.
    /// </summary>
    public static void CalcBusiness(T12012Client T1Client, T12012Client T1Spouse, bool Recurse)
    {
      // Two sets of accumulators, one for the client and one for the spouse. Both sets are handed
      // to several summary stages, so each stage's client call can add to the spouse's totals
      // before the spouse call runs.
      decimal SumOfBusinessIncome = 0;
      decimal SumOfBusinessIncomeS6 = 0;
      decimal OneBusinessNetIncome = 0;

      decimal SumOfBusinessIncomeSpouse = 0;
      decimal SumOfBusinessIncomeS6Spouse = 0;
      decimal OneBusinessNetIncomeSpouse = 0;

      decimal T5013Investment = 0;
      decimal T5013OtherIncome = 0;
      decimal T5013InvestmentSpouse = 0;
      decimal T5013OtherIncomeSpouse = 0;

      decimal T776NetIncome = 0;
      decimal T776NetIncomeSpouse = 0;
      decimal T776Income = 0;
      decimal T776IncomeSpouse = 0;

      int Index;
      // Every vehicle copy is calculated before its summary, for each person separately.
      int Count = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.T777Auto).CopyCount;
      for (Index = 0; Index < Count; Index++)
      {
        CalcAutomobile(T1Client, Index);
      }
      CalcAutomobileSummary(T1Client);
      if (T1Spouse != null)
      {
        Count = ((Intuit.Tax.Engine.Group.TMultiForm)T1Spouse.T777Auto).CopyCount;
        for (Index = 0; Index < Count; Index++)
        {
          CalcAutomobile(T1Spouse, Index);
        }
        CalcAutomobileSummary(T1Spouse);
      }
      Count = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.AutoBusiness).CopyCount;
      for (Index = 0; Index < Count; Index++)
      {
        CalcBusinessAuto(T1Client, Index);
      }
      if (T1Spouse != null)
      {
        Count = ((Intuit.Tax.Engine.Group.TMultiForm)T1Spouse.AutoBusiness).CopyCount;
        for (Index = 0; Index < Count; Index++)
        {
          CalcBusinessAuto(T1Spouse, Index);
        }
      }
      // The T776, T2125, T2042, T2121 and T1164 loops use the client's copy count. The spouse's
      // matching data is read at the same index, as in T1Spouse.T776Client[Index], so each spouse
      // table must have an entry at every index used.
      int NumT776 = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.T776).CopyCount;
      for (Index = 0; Index < NumT776; Index++)
      {
        CalcBusiness_CalcT776Part1(T1Client, T1Spouse, Index, Recurse);
      }
      Intuit.Tax.Engine.Group.TSingleGroup T776;
      Intuit.Tax.Engine.Group.TSingleGroup T776Client;
      // Copies with B[3] at 0 run part 2 right away. Other copies wait for the net income totals,
      // which this loop collects from cell 21 or cell 17.
      for (Index = 0; Index < NumT776; Index++)
      {
        T776 = T1Client.T776[Index];
        T776Client = T1Client.T776Client[Index];
        Intuit.Tax.Engine.Group.TExpandingGroup T776Owners = T1Client.T776Owners[Index];
        if (T776.B[3] == 0)
        {
          CalcBusiness_CalcT776Part2(T1Client, ref T776Income, T1Spouse, ref T776IncomeSpouse, Index, Recurse);
          if ((T776Owners.GroupCount > 0))
          {
            // Owner row 0 stands for the client and row 1 for the spouse; a positive R[0] on a row
            // counts that person's net income.
            if (((Intuit.Tax.Engine.Group.TSingleGroup)T776Owners[0]).R[0] > 0)
            {
              T776NetIncome += T776Client[21];
            }
          }
          if ((T1Spouse != null && T776Owners.GroupCount > 1))
          {
            if (((Intuit.Tax.Engine.Group.TSingleGroup)T776Owners[1]).R[0] > 0)
            {
              T776NetIncomeSpouse += T1Spouse.T776Client[Index][21];
            }
          }
        }
        else
        {
          if (T776Owners.GroupCount > 0)
          {
            if (((Intuit.Tax.Engine.Group.TSingleGroup)T776Owners[0]).R[0] > 0)
            {
              T776NetIncome += T776Client[17];
            }
          }
          if (T1Spouse != null)
          {
            if (T776Owners.GroupCount > 1)
            {
              if (((Intuit.Tax.Engine.Group.TSingleGroup)T776Owners[1]).R[0] > 0)
              {
                T776NetIncomeSpouse += T1Spouse.T776Client[Index][17];
              }
            }
          }
        }
      }
      // T5013 rows selected by SumT5013Table with argument 2 are added before the deferred copies
      // run.
      T776NetIncome = T776NetIncome + SumT5013Table(T1Client, 2);
      if (T1Spouse != null)
      {
        T776NetIncomeSpouse = T776NetIncomeSpouse + SumT5013Table(T1Spouse, 2);
      }
      // Deferred copies get the finished net income totals through ref, so they see every copy
      // with B[3] at 0 plus the T5013 amounts.
      for (Index = 0; Index < NumT776; Index++)
      {
        if (T1Client.T776[Index].B[3] > 0)
        {
          CalcBusiness_CalcT776Part2(T1Client, ref T776NetIncome, T1Spouse, ref T776NetIncomeSpouse, Index, Recurse);
        }
      }
      // Comparative figures are computed only after every copy of that statement has been
      // calculated.
      CalcBusiness_CalcT776Comparative(T1Client);
      if (T1Spouse != null)
      {
        CalcBusiness_CalcT776Comparative(T1Spouse);
      }
      int NumT2125 = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.T2125).CopyCount;
      Index = 0;
      for (;Index < NumT2125; Index++)
      {
        // Two passes: copies with B[1] below 3 run first, then copies with B[1] equal to 3. The
        // copies with 3 therefore see the others' results. Copies with any other B[1] are not
        // calculated here. T2042 and T2121 use the same scheme.
        if (T1Client.T2125[Index].B[1] < 3)
        {
          CalcBusiness_CalcT2125(T1Client, T1Spouse, Index, Recurse);
        }
      }
      Index = 0;
      while (Index < NumT2125)
      {
        if (T1Client.T2125[Index].B[1] == 3)
        {
          CalcBusiness_CalcT2125(T1Client, T1Spouse, Index, Recurse);
        }
        ++Index;
      }
      CalcBusiness_CalcT2125Comparative(T1Client);
      if (T1Spouse != null)
      {
        CalcBusiness_CalcT2125Comparative(T1Spouse);
      }
      // Called once per person with the arguments swapped, a pattern the summary stages below
      // repeat.
      CalcBusiness_CalcResource(T1Client, T1Spouse, Recurse);
      if (T1Spouse != null)
      {
        CalcBusiness_CalcResource(T1Spouse, T1Client, Recurse);
      }
      int NumT2042 = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.T2042).CopyCount;
      Index = 0;
      for (;Index < NumT2042; Index++)
      {
        if (T1Client.T2042[Index].B[1] < 3)
        {
          CalcBusiness_CalcT2042(T1Client, T1Spouse, Index, Recurse);
        }
      }
      Index = 0;
      while (Index < NumT2042)
      {
        if (T1Client.T2042[Index].B[1] == 3)
        {
          CalcBusiness_CalcT2042(T1Client, T1Spouse, Index, Recurse);
        }
        ++Index;
      }
      CalcBusiness_CalcT2042Comparative(T1Client);
      if (T1Spouse != null)
      {
        CalcBusiness_CalcT2042Comparative(T1Spouse);
      }
      int NumT2121 = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.T2121).CopyCount;
      Index = 0;
      for (;Index < NumT2121; Index++)
      {
        if (T1Client.T2121[Index].B[1] < 3)
        {
          CalcBusiness_CalcT2121(T1Client, T1Spouse, Index, Recurse);
        }
      }
      Index = 0;
      while (Index < NumT2121)
      {
        if (T1Client.T2121[Index].B[1] == 3)
        {
          CalcBusiness_CalcT2121(T1Client, T1Spouse, Index, Recurse);
        }
        ++Index;
      }
      CalcBusiness_CalcT2121Comparative(T1Client);
      if (T1Spouse != null)
      {
        CalcBusiness_CalcT2121Comparative(T1Spouse);
      }
      int NumT1164 = ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.T1164).CopyCount;
      Index = 0;
      while (Index < NumT1164)
      {
        CalcBusiness_CalcT1164(T1Client, T1Spouse, Index, Recurse);
        ++Index;
      }
      // Operation numbering and the total count run after all T1164 copies and before their
      // comparative.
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
      // The summary stages run in a fixed order: part 1, rental, T5013, finalize, then part 2. The
      // ref totals carry from one stage to the next.
      CalcBusiness_SummarizePart1(T1Client, T1Spouse, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6, ref OneBusinessNetIncome);
      if (T1Spouse != null)
      {
        CalcBusiness_SummarizePart1(T1Spouse, T1Client, ref SumOfBusinessIncomeSpouse, ref SumOfBusinessIncomeS6Spouse, ref OneBusinessNetIncomeSpouse);
      }
      CalcBusiness_Summarize_SummarizeRental(T1Client, T1Spouse, ref SumOfBusinessIncome, ref SumOfBusinessIncomeSpouse);
      if (T1Spouse != null)
      {
        CalcBusiness_Summarize_SummarizeRental(T1Spouse, T1Client, ref SumOfBusinessIncomeSpouse, ref SumOfBusinessIncome);
      }
      // Fills the T5013 investment and other-income values that part 2 later receives by value.
      CalcBusiness_SummarizeT5013(T1Client, T1Spouse, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6, ref OneBusinessNetIncome, ref SumOfBusinessIncomeSpouse, ref SumOfBusinessIncomeS6Spouse, ref OneBusinessNetIncomeSpouse, ref T5013Investment, ref T5013OtherIncome, ref T5013InvestmentSpouse, ref T5013OtherIncomeSpouse);
      if (T1Spouse != null)
      {
        CalcBusiness_SummarizeT5013(T1Spouse, T1Client, ref SumOfBusinessIncomeSpouse, ref SumOfBusinessIncomeS6Spouse, ref OneBusinessNetIncomeSpouse, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6, ref OneBusinessNetIncome, ref T5013InvestmentSpouse, ref T5013OtherIncomeSpouse, ref T5013Investment, ref T5013OtherIncome);
      }
      CalcBusiness_FinalizeT5013(T1Client, T1Spouse);
      if (T1Spouse != null)
      {
        CalcBusiness_FinalizeT5013(T1Spouse, T1Client);
      }
      // Must run last, because it writes the accumulated totals to T2203 and T1Calc.
      CalcBusiness_SummarizePart2(T1Client, T1Spouse, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6, ref OneBusinessNetIncome, T5013Investment, T5013OtherIncome);
      if (T1Spouse != null)
      {
        CalcBusiness_SummarizePart2(T1Spouse, T1Client, ref SumOfBusinessIncomeSpouse, ref SumOfBusinessIncomeS6Spouse, ref OneBusinessNetIncomeSpouse, T5013InvestmentSpouse, T5013OtherIncomeSpouse);
      }
    }
  }
  // End of class T12012Client
}
