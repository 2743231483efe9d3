/*
 * Builds the self-employment summary rows for the farming, fishing and rental sources of a
 * T12012Client, along with the T1139 election groups tied to them. The farming and fishing methods
 * walk each copy of T2042, T1164 and T2121. For each copy they keep a T1139 link only when the
 * copy qualifies, create or drop its row in a self-employ table, and pass the running totals by
 * ref through CalcBusiness_Summarize_AddBusinessIncome, CalcBusiness_Summarize_CalculateElection
 * and CalcBusiness_Summarize_NextBusiness. CalculateElection inserts extra rows right after a
 * business's own row and uses CalcBusiness_Summarize_AdditionalIncome to prorate an amount by
 * days. The rental method fills T1SelfEmployT776 rows from T776 copies and T5013Table groups,
 * writes spouse rows when a spouse is given, and adds to the two totals it receives by ref.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Intuit.Tax.Canada.T1.Client;
  using Intuit.Tax.Canada.T1.Util;
  using Intuit.Tax.Engine.Group;
  using Intuit.Tax.Engine.Util;
  using Intuit.Tax.ProfileSupport.Util;
  using ProFileTL;
  using ProFileTL.Client;
  using ProFileTL.Group;

  public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
  {
    /// <summary>
    /// Handles T2042 copies, then T1164 copies, and writes both into T1Client.T1SelfEmployT2042.
    /// The three ref totals are only changed through the helper calls, so the caller's running
    /// values carry across both loops.
    /// </summary>
    public static void CalcBusiness_Summarize_SummarizeFarming(T12012Client T1Client, T12012Client T1Spouse, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6)
    {
      for (int BusinessCount = 0; BusinessCount < T1Client.T2042.CopyCount; BusinessCount++)
      {
        string BusinessName;
        TSingleGroup AT2042 = T1Client.T2042[BusinessCount];
        TSingleGroup AT2042Client = T1Client.T2042Client[BusinessCount];
        TExpandingGroup AT2042Owners = T1Client.T2042Owners[BusinessCount];
        TSingleGroup AT1139 = AT2042.FindLinkSingle(T1Client.T1139);
        // A T1139 group is kept only when B[1] is above zero or the client group counts entries in
        // 6–7, when owner 0 has a share above zero, and when B[1] is not 3. Otherwise any existing
        // link is removed and the T1139 group is cleared, so a copy that stops qualifying leaves
        // no stale election data.
        if ((AT2042.B[1] > 0 || AT2042Client.Count(6, 7) > decimal.Zero) && AT2042Owners[0].R[0] > decimal.Zero && AT2042.B[1] != 3)
        {
          if (AT1139 == null)
          {
            AT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
            AT2042.AddLink(AT1139);
          }
        }
        else
        {
          if (AT1139 != null)
          {
            AT1139.RemoveLink(AT2042);
            AT1139.Clear();
          }
          // Setting this to null sends the copy down the cleanup branch below instead of the
          // election branch.
          AT1139 = null;
        }
        // A row is written only when owner 0 has a positive share and B[3] is below TSICT.TSTna.
        // When this test fails, the else branch unlinks any row left from an earlier pass.
        if (AT2042Owners[0].R[0] > decimal.Zero && AT2042.B[3] < (int)TSICT.TSTna)
        {
          // B[1] values of 3 or more get the mstStub resource text in front of the name. For
          // example, B[1] = 3 with S[3] = "Farm" gives the stub prefix followed by "Farm", and no
          // T1139 is kept for it.
          if (AT2042.B[1] < 3)
          {
            BusinessName = AT2042.S[3];
          }
          else
          {
            BusinessName = T1Client.ResourceStrings[T12012Main.mstStub] + AT2042.S[3];
          }
          // CreateLink returns the row linked to this copy, presumably reusing an existing one, so
          // repeated calls update the same row.
          TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT2042, T1Client.T1SelfEmployT2042);
          CalcBusiness_Summarize_AddBusinessIncome(SelfEmploy, BusinessName, AT2042[43], AT2042Client[15], ref OneBusinessNetIncome);
          if (AT1139 != null)
          {
            CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2042, SelfEmploy, AT2042, AT2042Client, AT2042Owners, AT1139, AT2042.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
          }
          else
          {
            // Without an election, the extra rows that CalculateElection may have linked to the
            // client group or to the owners are handed to the cleanup helper.
            CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2042, AT2042Client, AT2042Owners[0], AT2042Owners[1]);
          }
          // The amount in client field 7 is only used by the election path. With B[1] at 0 that
          // path is never taken, so an advisory is raised on field 7.
          if (AT2042.B[1] == 0 && AT2042Client[7] > decimal.Zero)
          {
            T1Client.AddAudit2(T12012Main.adInvalidAdditionalBusinessIncome, AT2042Client, OFDType.Advisory, 7);
          }
        }
        else
        {
          TSingleGroup AT1SelfEmployT2042 = AT2042.FindLinkSingle(T1Client.T1SelfEmployT2042);
          if (AT1SelfEmployT2042 != null)
          {
            AT1SelfEmployT2042.RemoveLink(AT2042);
          }
        }
        // The advisory is raised only with a spouse present, owner 0's share flagged as
        // overridden, and owner 1 holding a share above zero.
        if (T1Spouse != null && AT2042Owners[0].RF[0].HasFlag(DynaFlags.Override) && AT2042Owners[1].R[0] > decimal.Zero)
        {
          T1Client.AddAudit2(T12012Main.adBusinessPercentOverride, AT2042Owners[0], OFDType.Advisory);
        }
        CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
      }
      // Mirrors the T2042 loop, with four differences: there is no B[3] test, the name comes from
      // S[1], income comes from field 25, and no advisory is raised for client field 7. Rows go
      // into the same T1SelfEmployT2042 table.
      for (int BusinessCount = 0; BusinessCount < T1Client.T1164.CopyCount; BusinessCount++)
      {
        string BusinessName;
        TSingleGroup AT1164 = T1Client.T1164[BusinessCount];
        TSingleGroup AT1164Client = T1Client.T1164Client[BusinessCount];
        TExpandingGroup AT1164Owners = T1Client.T1164Owners[BusinessCount];
        TSingleGroup AT1139 = AT1164.FindLinkSingle(T1Client.T1139);
        if ((AT1164.B[1] > 0 || AT1164Client.Count(6, 7) > decimal.Zero) && AT1164Owners[0].R[0] > decimal.Zero && AT1164.B[1] != 3)
        {
          if (AT1139 == null)
          {
            AT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
            AT1164.AddLink(AT1139);
          }
        }
        else
        {
          if (AT1139 != null)
          {
            AT1139.RemoveLink(AT1164);
            AT1139.Clear();
          }
          AT1139 = null;
        }
        if (AT1164Owners[0].R[0] > decimal.Zero)
        {
          if (AT1164.B[1] < 3)
          {
            BusinessName = AT1164.S[1];
          }
          else
          {
            BusinessName = T1Client.ResourceStrings[T12012Main.mstStub] + AT1164.S[1];
          }
          TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT1164, T1Client.T1SelfEmployT2042);
          CalcBusiness_Summarize_AddBusinessIncome(SelfEmploy, BusinessName, AT1164[25], AT1164Client[15], ref OneBusinessNetIncome);
          if (AT1139 != null)
          {
            CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2042, SelfEmploy, AT1164, AT1164Client, AT1164Owners, AT1139, AT1164.S[1], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
          }
          else
          {
            CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2042, AT1164Client, AT1164Owners[0], AT1164Owners[1]);
          }
        }
        else
        {
          TSingleGroup AT1SelfEmployT2042 = AT1164.FindLinkSingle(T1Client.T1SelfEmployT2042);
          if (AT1SelfEmployT2042 != null)
          {
            AT1SelfEmployT2042.RemoveLink(AT1164);
          }
        }
        if (T1Spouse != null && AT1164Owners[0].RF[0].HasFlag(DynaFlags.Override) && AT1164Owners[1].R[0] > decimal.Zero)
        {
          T1Client.AddAudit2(T12012Main.adBusinessPercentOverride, AT1164Owners[0], OFDType.Advisory);
        }
        CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
      }
    }
    /// <summary>
    /// Prorates PeriodIncome by the days after the period's end date (Group[2]) up to
    /// TaxConstants.EndOfTaxYear, relative to the period length from Group[1] to Group[2]. When
    /// B[0] is not ty12, YearDays is 0, so the product passed on is 0. For example, 10,000 with 100
    /// remaining days and a 265-day period passes 1,000,000 and 265 to CSDDollar.
    /// </summary>
    public static decimal CalcBusiness_Summarize_AdditionalIncome(TSingleGroup Group, decimal PeriodIncome)
    {
      decimal YearDays;
      if (Group.B[0] == (int)T12012Client.TTaxYear.ty12)
      {
        // Adding 1 starts the count on the day after the period ends.
        YearDays = StrUtil.DaysBetween(Group[2] + 1, TaxConstants.EndOfTaxYear);
      }
      else
      {
        YearDays = 0;
      }
      decimal PeriodDays = StrUtil.DaysBetween(Group[1], Group[2]);
      // The raw product and the period length go to CSDDollar, and its result passes through
      // CFindPos before being returned.
      return MathUtil.CFindPos(MathUtil.CSDDollar(PeriodIncome * YearDays, PeriodDays));
    }
    /// <summary>
    /// Shared by the T2042, T1164 and T2121 loops, so the AT2125 names stand for whichever business
    /// group the caller passes. It writes the T1139 fields and the linked extra rows for one
    /// business, placing them at the SlipNo + 1 and SlipNo + 2 positions after that business's row.
    /// </summary>
    public static void CalcBusiness_Summarize_CalculateElection(T12012Client T1Client, TExpandingGroup SelfEmployTable, TSingleGroup SelfEmploy, TSingleGroup AT2125, TSingleGroup AT2125Client, TExpandingGroup AT2125Owners, TSingleGroup AT1139, string BusinessName, ref decimal SumOfBusinessIncome, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncomeS6)
    {
      TSingleGroup LinkFrom;
      TSingleGroup LinkTo;
      // When B[1] is 1, two extra rows are made. One, linked from the client group, carries the
      // prorated amount from T1139 field 21. The other, linked to owner 0, carries the negated
      // client field 7.
      if (AT2125.B[1] == 1)
      {
        AT1139.ClearReals(4);
        AT1139[20] = AT2125Client[15];
        // Uses the business group's own dates, so a ty12 period ending before the end of the tax
        // year gives a nonzero amount.
        AT1139[21] = CalcBusiness_Summarize_AdditionalIncome(AT2125, AT1139[20]);
        AT1139[24] = AT2125Client[7];
        LinkFrom = AT2125Client.FindLinkSingle(SelfEmployTable);
        if (LinkFrom == null)
        {
          // The row is inserted and looked up at the same index, which places it right after the
          // business's own row.
          SelfEmployTable.InsertGroup(SelfEmploy.SlipNo + 1);
          LinkFrom = SelfEmployTable[SelfEmploy.SlipNo + 1];
          AT2125Client.AddLink(LinkFrom);
        }
        CalcBusiness_Summarize_AddBusinessIncome(LinkFrom, T1Client.ResourceStrings[T12012Main.mstAdditionalBusinessIncome] + BusinessName, 0, AT1139[21], ref OneBusinessNetIncome);
        LinkTo = AT2125Owners[0].FindLinkSingle(SelfEmployTable);
        if (LinkTo == null)
        {
          // Goes at SlipNo + 2 because SlipNo + 1 is already taken by the additional-income row
          // above.
          SelfEmployTable.InsertGroup(SelfEmploy.SlipNo + 2);
          LinkTo = SelfEmployTable[SelfEmploy.SlipNo + 2];
          AT2125Owners[0].AddLink(LinkTo);
        }
        CalcBusiness_Summarize_AddBusinessIncome(LinkTo, T1Client.ResourceStrings[T12012Main.mstPriorYearAdjustment] + BusinessName, 0, -AT1139[24], ref OneBusinessNetIncome);
      }
      else
      {
        // For any other B[1], only the owner-linked row is used. Its amount is T1139 field 2 minus
        // client field 7: with 5,000 in field 2 and 1,200 in field 7, the row gets 3,800.
        AT1139.ClearReals(20, 21, 22, 24);
        AT1139[4] = AT2125Client[7];
        LinkTo = AT2125Owners[0].FindLinkSingle(SelfEmployTable);
        if (LinkTo == null)
        {
          // Here the owner row takes SlipNo + 1, since no additional-income row comes before it.
          SelfEmployTable.InsertGroup(SelfEmploy.SlipNo + 1);
          LinkTo = SelfEmployTable[SelfEmploy.SlipNo + 1];
          AT2125Owners[0].AddLink(LinkTo);
        }
        CalcBusiness_Summarize_AddBusinessIncome(LinkTo, T1Client.ResourceStrings[T12012Main.mstPriorYearAdjustment] + BusinessName, 0, AT1139[2] - AT1139[4], ref OneBusinessNetIncome);
        // A client-linked row left from an earlier pass with B[1] = 1 is unlinked so it no longer
        // belongs to this business.
        LinkFrom = AT2125Client.FindLinkSingle(SelfEmployTable);
        if (LinkFrom != null)
        {
          LinkFrom.RemoveLink(AT2125Client);
        }
      }
      CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
    }

    /// <summary>
    /// Same steps as the T2042 loop, but over T2121 copies, with income from field 17 and rows in
    /// T1SelfEmployT2121.
    /// </summary>
    public static void CalcBusiness_Summarize_SummarizeFishing(T12012Client T1Client, T12012Client T1Spouse, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6)
    {
      for (int BusinessCount = 0; BusinessCount < T1Client.T2121.CopyCount; BusinessCount++)
      {
        string BusinessName;
        TSingleGroup AT2121 = T1Client.T2121[BusinessCount];
        TSingleGroup AT2121Client = T1Client.T2121Client[BusinessCount];
        TExpandingGroup AT2121Owners = T1Client.T2121Owners[BusinessCount];
        TSingleGroup AT1139 = AT2121.FindLinkSingle(T1Client.T1139);
        if ((AT2121.B[1] > 0 || AT2121Client.Count(6, 7) > decimal.Zero) && AT2121Owners[0].R[0] > decimal.Zero && AT2121.B[1] != 3)
        {
          if (AT1139 == null)
          {
            AT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
            AT2121.AddLink(AT1139);
          }
        }
        else
        {
          if (AT1139 != null)
          {
            AT1139.RemoveLink(AT2121);
            AT1139.Clear();
          }
          AT1139 = null;
        }
        if (AT2121Owners[0].R[0] > decimal.Zero && AT2121.B[3] < (int)TSICT.TSTna)
        {
          if (AT2121.B[1] < 3)
          {
            BusinessName = AT2121.S[3];
          }
          else
          {
            BusinessName = T1Client.ResourceStrings[T12012Main.mstStub] + AT2121.S[3];
          }
          TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT2121, T1Client.T1SelfEmployT2121);
          CalcBusiness_Summarize_AddBusinessIncome(SelfEmploy, BusinessName, AT2121[17], AT2121Client[15], ref OneBusinessNetIncome);
          if (AT1139 != null)
          {
            CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2121, SelfEmploy, AT2121, AT2121Client, AT2121Owners, AT1139, AT2121.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
          }
          else
          {
            CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2121, AT2121Client, AT2121Owners[0], AT2121Owners[1]);
          }
          if (AT2121.B[1] == 0 && AT2121Client[7] > decimal.Zero)
          {
            T1Client.AddAudit2(T12012Main.adInvalidAdditionalBusinessIncome, AT2121Client, OFDType.Advisory, 7);
          }
        }
        else
        {
          TSingleGroup AT1SelfEmployT2121 = AT2121.FindLinkSingle(T1Client.T1SelfEmployT2121);
          if (AT1SelfEmployT2121 != null)
          {
            AT1SelfEmployT2121.RemoveLink(AT2121);
          }
        }
        if (T1Spouse != null && AT2121Owners[0].RF[0].HasFlag(DynaFlags.Override) && AT2121Owners[1].R[0] > decimal.Zero)
        {
          T1Client.AddAudit2(T12012Main.adBusinessPercentOverride, AT2121Owners[0], OFDType.Advisory);
        }
        CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
      }
    }
    /// <summary>
    /// Unlike the farming and fishing methods, this one never calls AddBusinessIncome or
    /// NextBusiness. It writes rows directly and only changes the two totals from T5013 amounts.
    /// </summary>
    public static void CalcBusiness_Summarize_SummarizeRental(T12012Client T1Client, T12012Client T1Spouse, ref decimal SumOfBusinessIncome, ref decimal SpouseSumOfBusinessIncome)
    {
      // These four accumulators are declared once, outside both loops, and passed by ref to
      // GetT5013Values for each T5013 group.
      decimal AT5013BruteRent = 0m;
      decimal AT5013Capital = 0m;
      decimal BT5013BruteRent = 0m;
      decimal BT5013Capital = 0m;
      for (int T776Count = 0; T776Count < T1Client.T776.CopyCount; T776Count++)
      {
        TSingleGroup AT776 = T1Client.T776[T776Count];
        TSingleGroup AT776Client = T1Client.T776Client[T776Count];
        TExpandingGroup AT776Owners = T1Client.T776Owners[T776Count];

        // A T776 copy gets a client row only while owner 0's share is above zero. The row holds
        // the copy's name text, field 31, and client field 21.
        if (AT776Owners[0].R[0] > decimal.Zero)
        {
          TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT776, T1Client.T1SelfEmployT776);
          SelfEmploy.S[0] = AT776.S[0];
          SelfEmploy[0] = AT776[31];
          SelfEmploy[1] = AT776Client[21];
        }
        else
        {
          TSingleGroup AT1SelfEmployT776 = AT776.FindLinkSingle(T1Client.T1SelfEmployT776);
          if (AT1SelfEmployT776 != null)
          {
            AT1SelfEmployT776.RemoveLink(AT776);
          }
        }
        if (T1Spouse != null && AT776Owners[0].RF[0].HasFlag(DynaFlags.Override) && AT776Owners[1].R[0] > decimal.Zero)
        {
          T1Client.AddAudit2(T12012Main.adBusinessPercentOverride, AT776Owners[0], OFDType.Advisory);
        }
      }

      for (int T5013Count = 0; T5013Count < T1Client.T5013Table.GroupCount; T5013Count++)
      {
        TSingleGroup AT5013 = T1Client.T5013Table[T5013Count];
        // Fields 72 and 71 are passed along to GetT5013Values for both the field 0 and the field 2
        // amounts.
        decimal Proportion = AT5013[72];
        decimal PriorGross = AT5013[71];

        GetT5013Values(AT5013[0], Proportion, PriorGross, ref AT5013BruteRent, ref AT5013Capital);
        GetT5013Values(AT5013[2], Proportion, PriorGross, ref BT5013BruteRent, ref BT5013Capital);

        // A client row is kept when the field 2 amount is nonzero, or when the field 0 amount is
        // nonzero and B[1] is btLimited1226 or btRental.
        if (BT5013BruteRent != decimal.Zero || (AT5013BruteRent != decimal.Zero && (new ArrayList { T12012Client.TBusinessType.btLimited1226, T12012Client.TBusinessType.btRental }).Contains((T12012Client.TBusinessType)AT5013.B[1])))
        {
          TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT5013, T1Client.T1SelfEmployT776);
          SelfEmploy.S[0] = AT5013.S[0];
          // Field 13 is copied only when field 0 is zero or the type is one of those two; for
          // example, a btLimited1220 group with a nonzero field 0 gets 0 here.
          if (AT5013[0] == decimal.Zero || (new ArrayList { T12012Client.TBusinessType.btLimited1226, T12012Client.TBusinessType.btRental }).Contains((T12012Client.TBusinessType)AT5013.B[1]))
          {
            SelfEmploy[0] = (AT5013[13]);
          }
          else
          {
            SelfEmploy[0] = decimal.Zero;
          }
          // Only for btLimited1226 and btRental does the row combine both rent amounts. Other
          // types show just the field 2 amount.
          if ((new ArrayList { T12012Client.TBusinessType.btLimited1226, T12012Client.TBusinessType.btRental }).Contains((T12012Client.TBusinessType)AT5013.B[1]))
          {
            SelfEmploy[1] = AT5013BruteRent + BT5013BruteRent;
          }
          else
          {
            SelfEmploy[1] = BT5013BruteRent;
          }
        }
        else
        {
          TSingleGroup AT1SelfEmployT776 = AT5013.FindLinkSingle(T1Client.T1SelfEmployT776);
          if (AT1SelfEmployT776 != null)
          {
            AT1SelfEmployT776.RemoveLink(T1Client.T5013Table);
          }
        }

        // The spouse row follows the same rules as the client row, using the capital amounts and
        // T1Spouse's own T1SelfEmployT776 table.
        if (T1Spouse != null)
        {
          if (BT5013Capital != decimal.Zero || (AT5013Capital != decimal.Zero && (new List<T12012Client.TBusinessType> { T12012Client.TBusinessType.btLimited1226, T12012Client.TBusinessType.btRental }).Contains((T12012Client.TBusinessType)AT5013.B[1])))
          {
            TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT5013, T1Spouse.T1SelfEmployT776);
            SelfEmploy.S[0] = AT5013.S[0];
            if (AT5013.R[0] == decimal.Zero || (new List<T12012Client.TBusinessType> { T12012Client.TBusinessType.btLimited1226, T12012Client.TBusinessType.btRental }).Contains((T12012Client.TBusinessType)AT5013.B[1]))
            {
              SelfEmploy.R[0] = AT5013[13];
            }
            else
            {
              SelfEmploy.R[0] = decimal.Zero;
            }
            if ((new List<T12012Client.TBusinessType> { T12012Client.TBusinessType.btLimited1226, T12012Client.TBusinessType.btRental }).Contains((T12012Client.TBusinessType)AT5013.B[1]))
            {
              SelfEmploy.R[1] = AT5013Capital + BT5013Capital;
            }
            else
            {
              SelfEmploy.R[1] = BT5013Capital;
            }
          }
          else
          {
            TSingleGroup AT1SelfEmployT776 = AT5013.FindLinkSingle(T1Spouse.T1SelfEmployT776);
            if (AT1SelfEmployT776 != null)
            {
              AT1SelfEmployT776.RemoveLink(T1Client.T5013Table);
            }
          }
        }
        // The client total only grows for btNA and the listed btLimited types, which are disjoint
        // from the two types that get rows by their field 0 amount. Only a positive amount is
        // added, after passing through CFindPos.
        if (AT5013BruteRent > 0 && new List<T12012Client.TBusinessType> { T12012Client.TBusinessType.btNA, T12012Client.TBusinessType.btLimited1220, T12012Client.TBusinessType.btLimited1223, T12012Client.TBusinessType.btLimited1225, T12012Client.TBusinessType.btLimited1227, T12012Client.TBusinessType.btLimited1229 }.Contains((T12012Client.TBusinessType)AT5013.B[1]))
        {
          SumOfBusinessIncome += MathUtil.CFindPos(AT5013BruteRent);
        }
        // The capital amount goes to SpouseSumOfBusinessIncome under the same type list. This
        // happens even when T1Spouse is null, because the test does not check for a spouse.
        if (AT5013Capital > 0 && new List<T12012Client.TBusinessType> { T12012Client.TBusinessType.btNA, T12012Client.TBusinessType.btLimited1220, T12012Client.TBusinessType.btLimited1223, T12012Client.TBusinessType.btLimited1225, T12012Client.TBusinessType.btLimited1227, T12012Client.TBusinessType.btLimited1229 }.Contains((T12012Client.TBusinessType)AT5013.B[1]))
        {
          SpouseSumOfBusinessIncome += MathUtil.CFindPos(AT5013Capital);
        }
      }
    }
  }
}
