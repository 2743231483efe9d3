/*
 * Builds the multi-year T1164 comparative columns and rolls each T2125 business into the
 * self-employment groups. CalcBusiness_CalcT1164Comparative copies the current T1164 figures into
 * column 0 of each comparative group, then recomputes the derived totals of the four prior columns
 * from slip sums. CalcBusiness_Summarize_SummarizeBusiness walks every T2125 copy and keeps or
 * drops its T1139 link. It links a summarized business to one of the T2032, T2124 business or
 * T2124 commission groups, and feeds its net through the ref decimals. The small helpers reuse or
 * add T1139 copies, write one income line, strip links and move one business's net into the
 * running totals before the next business.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
  using System;
  using Intuit.Tax.Canada.T1.Client;
  using Intuit.Tax.Canada.T1.Util;
  using Intuit.Tax.Engine.Form;
  using Intuit.Tax.Engine.Group;
  using Intuit.Tax.Engine.Util;
  using Intuit.Tax.ProfileSupport.Util;
  using ProFileTL;

  public partial class T12012Client
  {
    /// <summary>
    /// Runs once per T1164 copy, with index i pairing T11645Year, T1164, T1164Owners, T1164Client,
    /// T1164Comparative and the slip groups of the same business.
    /// </summary>
    public static void CalcBusiness_CalcT1164Comparative(T12012Client T1Client)
    {
      // Source fields in T1164 for column-0 fields 3 to 15, in order, so field 3 reads T1164[125]
      // and field 15 reads T1164[122]; the 13 entries must stay matched to that 13-field range.
      int[] Prior5Columns = new int[] { 125, 121, 11, 12, 29, 13, 14, 15, 16, 17, 18, 19, 122 };

      // 1 to 5 columns
      for (int i = 0; i < T1Client.T11645Year.CopyCount; i++)
      {
        TSingleGroup ASection;

        TExpandingGroup T1164_5Year = T1Client.T11645Year[i];
        // Fixes the group at five columns, indices 0 to 4, before every later line indexes columns
        // up to 4.
        T1164_5Year.GroupCount = 5;
        TSingleGroup T1164 = T1Client.T1164[i];
        TExpandingGroup T1164Owners = T1Client.T1164Owners[i];
        TSingleGroup T1164Client = T1Client.T1164Client[i];

        TSingleGroup T1164Comparative = T1Client.T1164Comparative[i];

        // License flag zero gives the 3-year title, any other value the 5-year one; S[0] holds the
        // English text and S[1] the French.
        if (T1Client.T1License.B[0] == 0)
        {
          T1164Comparative.S[0] = "T1164-T1273 - 3 Year Comparative";
          T1164Comparative.S[1] = "T1164-T1273 - Comparatif 3 années";
        }
        else
        {
          T1164Comparative.S[0] = "T1164-T1273 - 5 Year Comparative";
          T1164Comparative.S[1] = "T1164-T1273 - Comparatif 5 années";
        }

        //---- Column 0 ----
        ASection = T1164_5Year[0];
        // Column 0 is the current year and is copied, rounded, straight from T1164 and the client
        // and owner groups; the recompute loop below never touches it.
        ASection[1] = MathUtil.CRound(T1164[7]);
        for (int z = 3; z <= 15; z++)
          ASection[z] = MathUtil.CRound(T1164[Prior5Columns[z - 3]]);
        ASection[16] = MathUtil.CRound(T1164[20] + T1Client.T1164OtherIncome[i].SumSlips(1));
        ASection[17] = MathUtil.CRound(T1164[21]);
        ASection[21] = MathUtil.CRound(T1164[31]);
        for (int z = 23; z <= 41; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 17]);
        ASection[42] = MathUtil.CRound(T1164[123]);
        for (int z = 43; z <= 48; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 16]);
        ASection[72] = MathUtil.CRound(T1164[5]);
        ASection[90] = MathUtil.CRound(T1164[6]);
        ASection[53] = MathUtil.CRound(T1164[68]);
        for (int z = 54; z <= 58; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 16]);
        for (int z = 59; z <= 61; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 17]);
        for (int z = 62; z <= 63; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 18]);
        for (int z = 65; z <= 66; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 18]);
        // Field 64 combines two T1164 fields, which is why the loop around it skips 64.
        ASection[64] = MathUtil.CRound(T1164[82] + T1164[92]);
        ASection[67] = MathUtil.CRound(T1164[35]);
        ASection[68] = MathUtil.CRound(T1164[85] + T1Client.T1164NonEligibleExpenses[i].SumSlips(1));
        ASection[69] = MathUtil.CRound(T1164[86]);
        for (int z = 70; z <= 71; z++)
          ASection[z] = MathUtil.CRound(T1164[z - 48]);
        ASection[73] = MathUtil.CRound(T1164[25]);
        ASection[74] = MathUtil.CRound(T1164[87]);
        for (int z = 76; z <= 78; z++)
          ASection[z] = MathUtil.CRound(T1164[z + 13]);
        ASection[79] = MathUtil.CRound(T1164[97]);
        ASection[81] = MathUtil.CRound(T1164Client[17]);
        ASection[82] = MathUtil.CRound(T1164[102]);
        ASection[83] = MathUtil.CRound(T1164[103]);
        ASection[84] = MathUtil.CRound(T1164Client[19]);
        // Owner values come from the first owner row only.
        ASection[85] = MathUtil.CRound(T1164Owners[0].R[0]);
        ASection[86] = MathUtil.CRound(T1164Owners[0].R[1]);
        ASection[87] = MathUtil.CRound(T1164Client[13]);
        ASection[88] = MathUtil.CRound(T1164Client[14]);
        ASection[91] = MathUtil.CRound(T1164Client[12]);
        ASection[101] = MathUtil.CRound(T1164Client.R[92]);
        ASection[102] = MathUtil.CRound(T1164Client.R[15]);

        // Qualifying + Additional Income.
        StructUtil.Assign2Values(T1164_5Year[1], 1, T1164_5Year[1], 70, T1Client.T1164QualifyingIncome[i].SumSlips(4) );
        // Prior columns 1 to 4 take slip columns 4 to 7 in order, so column 2 reads SumSlips(5);
        // each call is given two field numbers of the same column and one value, here fields 1 and
        // 70.
        StructUtil.Assign2Values(T1164_5Year[2], 1, T1164_5Year[2], 70, T1Client.T1164QualifyingIncome[i].SumSlips(5) );
        StructUtil.Assign2Values(T1164_5Year[3], 1, T1164_5Year[3], 70, T1Client.T1164QualifyingIncome[i].SumSlips(6) );
        StructUtil.Assign2Values(T1164_5Year[4], 1, T1164_5Year[4], 70, T1Client.T1164QualifyingIncome[i].SumSlips(7) );

        // Qualifying Expenses
        StructUtil.Assign2Values(T1164_5Year[1], 21, T1164_5Year[1], 74, T1Client.T1164QualifyingExpenses[i].SumSlips(4) );
        // Same mapping for qualifying expenses, here fields 21 and 74 of each prior column.
        StructUtil.Assign2Values(T1164_5Year[2], 21, T1164_5Year[2], 74, T1Client.T1164QualifyingExpenses[i].SumSlips(5) );
        StructUtil.Assign2Values(T1164_5Year[3], 21, T1164_5Year[3], 74, T1Client.T1164QualifyingExpenses[i].SumSlips(6) );
        StructUtil.Assign2Values(T1164_5Year[4], 21, T1164_5Year[4], 74, T1Client.T1164QualifyingExpenses[i].SumSlips(7) );

        // 1 to 5 columns
        int x;
        // Recomputes the totals of the prior columns only; the statements depend on each other and
        // must stay in this order, since 71, 76 and 77 feed 73 and 78, which feed 79, then 84, 86
        // and 87.
        for (x = 1; x <= 4; x++)
        {
          // to be conistant with code from T1164, just keep the Line's
          //  description file, we also duplicate the code here.
          TSingleGroup T1164_5Year_x = T1164_5Year[x];
          // Columns 2 to 4 also add field 22 to the 3-to-16 sum; column 1 leaves it out.
          if (x > 1)
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1164_5Year_x, 17, T1164_5Year_x, 71, T1164_5Year_x.Sum(3, 16) + T1164_5Year_x[22]);
          else
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1164_5Year_x, 17, T1164_5Year_x, 71, T1164_5Year_x.Sum(3, 16));

          // Column 1 leaves fields 50 and 51 out of the 53/76 total, while columns 2 to 4 include
          // them.
          if (x == 1)
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1164_5Year_x, 53, T1164_5Year_x, 76, T1164_5Year_x.Sum(23, 28) + T1164_5Year_x[30] + T1164_5Year_x.Sum(34, 36) + T1164_5Year_x.NCSum( new int[] { 41, 46 } ) + T1164_5Year_x.NCSum( new int[] { 72 } ) + T1164_5Year_x[90]);
          else
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1164_5Year_x, 53, T1164_5Year_x, 76, T1164_5Year_x.Sum(23, 28) + T1164_5Year_x[30] + T1164_5Year_x.Sum(34, 36) + T1164_5Year_x.NCSum( new int[] { 41, 46 } ) + T1164_5Year_x.NCSum( new int[] { 50, 51, 72 } ) + T1164_5Year_x[90]);

          Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1164_5Year_x, 69, T1164_5Year_x, 77, T1164_5Year_x.NCSum(new int[] { 29, 54, 31, 32, 55, 33, 37, 56, 38, 39, 40, 47, 48, 57, 58, 59 }) + T1164_5Year_x.Sum(42, 45) + T1164_5Year_x.Sum(60, 68));
          // Field 73 uses 70, written by the qualifying-income call, and 71, written two
          // statements above.
          T1164_5Year_x[73] = T1164_5Year_x.NCSum(new int[] { 70, 71 });
          T1164_5Year_x[78] = T1164_5Year_x.NCSum(new int[] { 74, 76, 77 });
          T1164_5Year_x[79] = T1164_5Year_x[73] - T1164_5Year_x[78];
          T1164_5Year_x[84] = T1164_5Year_x.NCSum(new int[] { 79 }) - T1164_5Year_x[81] + T1164_5Year_x.NCSum(new int[] { 82, 83 });
          // Applies the percentage in field 85 to field 84; for example 84 = 1000 and 85 = 50
          // gives 500 in 86, and with 200 in field 91 field 87 becomes 300.
          T1164_5Year_x[86] = MathUtil.CRound(MathUtil.CSafeDivide(T1164_5Year_x[84] * T1164_5Year_x[85], 100));
          T1164_5Year_x[87] = T1164_5Year_x[86] - T1164_5Year_x[91];
        }

        // Stops at the first prior column whose field 73 or 78 is nonzero; if none qualifies, x
        // leaves the loop as 5.
        for (x = 1; x <= 4; x++)
          if (T1164_5Year[x].R[73] != 0 || T1164_5Year[x].R[78] != 0)
            break;
        // Flag on column 0 becomes 1 when some prior column has a nonzero 73 or 78, and 0
        // otherwise.
        T1164_5Year[0].B[0] = Convert.ToByte(x <= 4);
      }
    }

    /// <summary>
    /// Called once at the end of each business in CalcBusiness_Summarize_SummarizeBusiness; both
    /// totals get the same CFindPos result.
    /// </summary>
    public static void CalcBusiness_Summarize_NextBusiness(ref decimal SumOfBusinessIncome, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncomeS6)
    {
      // Prepare for next business.
      SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(OneBusinessNetIncome); // T1A.27.1.1
      SumOfBusinessIncomeS6 = SumOfBusinessIncomeS6 + MathUtil.CFindPos(OneBusinessNetIncome);
      // Reset so the next business's AddBusinessIncome starts accumulating from zero.
      OneBusinessNetIncome = 0M;
    }

    /// <summary>
    /// Each of the three groups may be null and is then skipped; for the others, the single
    /// SelfEmploy entry linked to it drops that link, and nothing happens when no entry is linked.
    /// </summary>
    public static void CalcBusiness_Summarize_CleanUpSelfEmployLinks(TExpandingGroup SelfEmploy, TSingleGroup AdditionalIncome, TSingleGroup Adjustment, TSingleGroup Reserves)
    {
      TSingleGroup Link;

      if (AdditionalIncome != null)
      {
        Link = AdditionalIncome.FindLinkSingle(SelfEmploy);
        if (Link != null) Link.RemoveLink(AdditionalIncome);
      }

      if (Adjustment != null)
      {
        Link = Adjustment.FindLinkSingle(SelfEmploy);
        if (Link != null) Link.RemoveLink(Adjustment);
      }

      if (Reserves != null)
      {
        Link = Reserves.FindLinkSingle(SelfEmploy);
        if (Link != null) Link.RemoveLink(Reserves);
      }
    }

    /// <summary>
    /// Returns a T1139 copy for a newly shared business, reusing a free one before adding a new
    /// one.
    /// </summary>
    public static TSingleGroup CalcBusiness_Summarize_NewT1139(T12012Client T1Client)
    {
      TSingleGroup T1139;

      // A copy counts as free only while its Links is null, and the first free copy is taken.
      int newID, x = 0;
      while (x < T1Client.T1139.CopyCount && T1Client.T1139[x].Links != null) x++;
      if (x < T1Client.T1139.CopyCount)
      {
        // found an empty one.
        T1139 = T1Client.T1139[x];
      }
      else
      {
        // add a new one.
        newID = T1Client.GPFormSet.DataStructure[(int)T1Client.T1139.GroupID].CombinationID;
        // No free copy, so a new combination is added using the CombinationID of the T1139 data
        // structure, and the index AddCombination returns selects the new copy.
        x = T1Client.AddCombination( (short)newID, T1Client.UserMode);
        T1139 = T1Client.T1139[x];
      }

      return T1139;
    }

    /// <summary>
    /// Writes one self-employment income line and adds its net into the caller's per-business
    /// running net.
    /// </summary>
    public static void CalcBusiness_Summarize_AddBusinessIncome(TSingleGroup ASection, string Description, decimal Gross, decimal Net, ref decimal OneBusinessNetIncome)
    {
      ASection.S[0] = Description;
      ASection[0] = Gross;
      ASection[1] = Net;
      OneBusinessNetIncome = OneBusinessNetIncome + Net;
    }

    /// <summary>
    /// Per T2125 copy: maintain the T1139 link, summarize income into one self-employment group,
    /// raise audits, then roll the net into the totals; the three ref decimals carry across
    /// iterations.
    /// </summary>
    public static void CalcBusiness_Summarize_SummarizeBusiness( T12012Client T1Client, T12012Client T1Spouse, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6 )
    {
      for (int i = 0; i < T1Client.T2125.CopyCount; i++)
      {
        TSingleGroup T2125 = T1Client.T2125[i];
        TSingleGroup T2125Client = T1Client.T2125Client[i];
        TExpandingGroup T2125Owners = T1Client.T2125Owners[i];
        // Existing T1139 for this business, or null when none is linked.
        TSingleGroup T1139 = T2125.FindLinkSingle(T1Client.T1139);

        // Keeps a T1139 only when B[1] is set or client fields 6 to 7 count above zero, the first
        // owner's share is positive, and B[1] is not 3.
        if ((T2125.B[1] > 0 || T2125Client.Count(6, 7) > 0) && T2125Owners[0].R[0] > 0 && T2125.B[1] != 3)
        {
          // share the business, make sure there's a 1139 link remains.
          if (T1139 == null)
          {
            T1139 = CalcBusiness_Summarize_NewT1139(T1Client);
            T2125.AddLink(T1139);
          }
        }
        else
        {
          // Unlinks the T1139 and clears its data so none of its fields are calculated.
          if (T1139 != null)
          {
            // remove the 1139 link to this business.
            T1139.RemoveLink(T2125);
            // removed 1139 data, that in some customer's file we won't calculate any fields in form 1139.
            T1139.Clear();
          }
          // Null here makes the summary below take the link cleanup path instead of
          // CalculateElection.
          T1139 = null;
        }

        // summarize the business income.
        if (T2125Owners[0].R[0] > 0 && T2125.B[3] < 2)
        {
          // Businesses whose first owner has a positive share and whose B[3] is below 2 are
          // summarized; B[1] of 3 or more prefixes the stub resource string to the S[3]
          // description.
          string Description;
          TSingleGroup AdditionGroup;

          // B[4] == 1 sends the business to T2032; otherwise B[2] == 0 picks T2124 business and
          // any other value T2124 commission.
          if (T2125.B[4] == 1)
          {
            // if farm
            if (T2125.B[1] < 3)
              Description = T2125.S[3];
            else
              Description = T1Client.ResourceStrings[T12012Main.mstStub] + T2125.S[3];
            AdditionGroup = T1TaxUtil.CreateLink( T2125, T1Client.T1SelfEmployT2032 );
            // Gross comes from T2125[12] and net from T2125Client[15]; the net is added to
            // OneBusinessNetIncome before CalculateElection receives it.
            CalcBusiness_Summarize_AddBusinessIncome(AdditionGroup, Description, T2125[12], T2125Client[15], ref OneBusinessNetIncome);
            // CalculateElection gets the same running totals by ref; without a T1139, the client
            // and owner groups are unlinked from this target group instead.
            if (T1139 != null)
            {
              CalcBusiness_Summarize_CalculateElection( T1Client, T1Client.T1SelfEmployT2032, AdditionGroup, T2125, T2125Client, T2125Owners, T1139, T2125.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6 );
            }
            else
            {
              // clean up selfemploy links
              CalcBusiness_Summarize_CleanUpSelfEmployLinks( T1Client.T1SelfEmployT2032, T2125Client, T2125Owners[0], T2125Owners[1] );
            }
            // Remove T2032 link from T2124.
            AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            // Drops links from both T2124 groups for T2125, its client group and both owner rows,
            // so a business summarized to T2032 is not also held there.
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
            AdditionGroup = T2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Client );
            AdditionGroup = T2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[0] );
            AdditionGroup = T2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[1] );

            AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
            AdditionGroup = T2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Client );
            AdditionGroup = T2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[0] );
            AdditionGroup = T2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[1] );

          }
          else if (T2125.B[2] == 0)
          {
            if (T2125.B[1] < 3)
              Description = T2125.S[3];
            else
              Description = T1Client.ResourceStrings[T12012Main.mstStub] + T2125.S[3];
            AdditionGroup = T1TaxUtil.CreateLink( T2125, T1Client.T1SelfEmployT2124Business );
            // T2124
            CalcBusiness_Summarize_AddBusinessIncome(AdditionGroup, Description, T2125[12], T2125Client[15], ref OneBusinessNetIncome);
            if (T1139 != null)
            {
              CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2124Business, AdditionGroup, T2125, T2125Client, T2125Owners, T1139, T2125.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
            }
            else
            {
              // clean up selfemploy links
              CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2124Business, T2125Client, T2125Owners[0], T2125Owners[1]);
            }
            // Remove T2032 link from T2124.
            AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            // Same cleanup for the T2124 commission and T2032 groups, leaving only the T2124
            // business link.
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
            AdditionGroup = T2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Client);
            AdditionGroup = T2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[0] );
            AdditionGroup = T2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[1] );

            AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
            AdditionGroup = T2125Client.FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Client );
            AdditionGroup = T2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[0] );
            AdditionGroup = T2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[1] );
          }
          else
          {
            if (T2125.B[1] < 3)
              Description = T2125.S[3];
            else
              Description = T1Client.ResourceStrings[T12012Main.mstStub] + T2125.S[3];
            AdditionGroup = T1TaxUtil.CreateLink( T2125, T1Client.T1SelfEmployT2124Commission );
            CalcBusiness_Summarize_AddBusinessIncome(AdditionGroup, Description, T2125[12], T2125Client[15], ref OneBusinessNetIncome);
            if (T1139 != null)
            {
              CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2124Commission, AdditionGroup, T2125, T2125Client, T2125Owners, T1139, T2125.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
            }
            else
            {
              // clean up selfemploy links
              CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2124Commission, T2125Client, T2125Owners[0], T2125Owners[1]);
            }

            // Remove T2032 link from T2124.
            AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            // Same cleanup for the T2124 business and T2032 groups, leaving only the commission
            // link.
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
            AdditionGroup = T2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Client );
            AdditionGroup = T2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[0] );
            AdditionGroup = T2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[1] );

            AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
            AdditionGroup = T2125Client.FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Client );
            AdditionGroup = T2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[0] );
            AdditionGroup = T2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2032);
            if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125Owners[1] );
          }

          // Audit on client field 7 when it holds an amount while B[1] is zero.
          if (T2125.B[1] == 0 && T2125Client[7] > 0)
          {
            T1Client.AddAudit2(T12012Main.adInvalidAdditionalBusinessIncome, T2125Client, OFDType.Unknown, 7);
          }
        }
        else
        {
          // Not summarized: only T2125's own links to the three groups are removed; client and
          // owner links are left as they are.
          TSingleGroup AdditionGroup;

          // Remove T2032 link from T2124.
          AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
          if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
          AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
          if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
          AdditionGroup = T2125.FindLinkSingle(T1Client.T1SelfEmployT2032);
          if (AdditionGroup != null) AdditionGroup.RemoveLink( T2125 );
        }

        // Audit when a spouse return exists, the first owner's share flag is Modified, and the
        // second owner's share is positive.
        if (T1Spouse != null && ((TSingleFlags)T2125Owners[0].RF[0] & TSingleFlags.Modified) > 0 && T2125Owners[1].R[0] > 0)
          T1Client.AddAudit2(T12012Main.adBusinessPercentOverride, T2125Owners[0], OFDType.Unknown, 0);

        // Runs for every business, summarized or not, so the totals are updated and the
        // per-business net reset each iteration.
        CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
      }
    }      
  }
}
