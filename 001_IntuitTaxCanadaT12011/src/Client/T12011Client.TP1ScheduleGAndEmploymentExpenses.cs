namespace Intuit.Tax.Canada.T12011.Client {
  using System;
  using System.Linq;
  using System.Net.Mail;
  using System.Xml.Serialization;
  using ProFileTL.Client;
  using ProFileTL.Group;
  using ProFileTL.Field;
  using Intuit.Tax.Canada.T1;
  using Intuit.Tax.Canada.T1.Client;
  using Intuit.Tax.Canada.T1.Util;
  using Intuit.Tax.ProfileSupport.Util;
  using Intuit.Tax.Engine;
  using Intuit.Tax.Engine.Group;
  using Intuit.Tax.Engine.Util;

  public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder {

    #region T1Client
    /// <summary>
    /// Reads T1170, T1A, TP1LPP, TP2321, T2017, Schedule3, TP1129Election and the RL summaries as
    /// they stand, so those should be current before this runs. Each step writes summary fields
    /// that later steps read, so reordering blocks can feed stale totals forward.
    /// </summary>
    public static void CalcTP1TotalIncome_CalcScheduleG(T12011Client T1Client) {
      {
        int Index = 0;
        TSingleGroup TP1CapitalShares = null;
        // Nets each shares row as column 3 minus 4 minus 5, with no floor. For example, 10,000 -
        // 6,000 - 500 gives 3,500, and a loss stays negative.
        while ((Index < T1Client.TP1CapitalSharesTable.GroupCount)) {
          TP1CapitalShares = T1Client.TP1CapitalSharesTable[Index];
          TP1CapitalShares[6] = TP1CapitalShares[3] - TP1CapitalShares[4] - TP1CapitalShares[5];
          Index = (Index + 1);
        }
      }
      // The RL18 boxes 3, 4 and 5 fill summary 40–42. Field 43 then nets them the same way the
      // table rows are netted.
      T1Client.TP1CapitalSummary.R[40] = SumRL18Box(T1Client, 3);
      T1Client.TP1CapitalSummary.R[41] = SumRL18Box(T1Client, 4);
      T1Client.TP1CapitalSummary.R[42] = SumRL18Box(T1Client, 5);
      T1Client.TP1CapitalSummary[43] = T1Client.TP1CapitalSummary[40] - T1Client.TP1CapitalSummary[41] - T1Client.TP1CapitalSummary[42];
      // Summary 0–3 combine the table column totals with the RL18 parts, so field 3 is the
      // combined net for shares.
      T1Client.TP1CapitalSummary[0] = T1Client.TP1CapitalSharesTable.SumSlips(3) + T1Client.TP1CapitalSummary[40];
      T1Client.TP1CapitalSummary[1] = T1Client.TP1CapitalSharesTable.SumSlips(4) + T1Client.TP1CapitalSummary[41];
      T1Client.TP1CapitalSummary[2] = T1Client.TP1CapitalSharesTable.SumSlips(5) + T1Client.TP1CapitalSummary[42];
      T1Client.TP1CapitalSummary[3] = T1Client.TP1CapitalSharesTable.SumSlips(6) + T1Client.TP1CapitalSummary[43];
      TSingleGroup TP1SGShares = null;
      // The rows are copied straight across only when there is at most one row and the RL18 net is
      // zero. A single row alongside a nonzero RL18 net takes the summary path, so the RL18
      // amounts still reach the SG table.
      if (((T1Client.TP1CapitalSharesTable.GroupCount < 2) && (T1Client.TP1CapitalSummary[43] == 0))) {
        // No Append here as this is the first time copying over data into SG shares
        T1TaxUtil.LinkAndCopyTables(T1Client.TP1CapitalSharesTable, T1Client.TP1SGSharesTable, new int[] {
                1, 
                2, 
                3, 
                4, 
                5, 
                6}, new int[] {
                1}, new int[] {
                }, false);
      }
      else {
        // Runs with the source table and its SG table before SG row 0 is rewritten as a summary
        // row in place of copied rows.
        CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(new TExpandingGroup[] {
                T1Client.TP1CapitalSharesTable}, T1Client.TP1SGSharesTable);
        T1Client.TP1SGSharesTable.CheckGroup(0);
        TP1SGShares = T1Client.TP1SGSharesTable[0];
        // Row 0 is labelled with the summary resource string. Its columns 1 and 2 are zeroed
        // because a summary has no single-row values for them.
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
        TP1SGShares[1] = 0;
        TP1SGShares[2] = 0;
        {
          int _Index = 0;
          // SG columns 3–6 take summary 0–3 through _Index - 3. For example, column 5 receives
          // summary 2.
          for (_Index = 3; (_Index <= 6); _Index = (_Index + 1)) {
            TP1SGShares[_Index] = T1Client.TP1CapitalSummary[(_Index - 3)];
          }
        }
      }
      T1Client.TP1ScheduleG[76] = T1Client.TP1CapitalSummary[3] + T1Client.T1170[9];
      {
        int Index = 0;
        TSingleGroup TP1CapitalBonds = null;
        while ((Index < T1Client.TP1CapitalBondsTable.GroupCount)) {
          TP1CapitalBonds = T1Client.TP1CapitalBondsTable[Index];
          // Bond rows carry one more column than shares, so the net here is column 4 minus 5 minus
          // 6 into column 7.
          TP1CapitalBonds[7] = TP1CapitalBonds[4] - TP1CapitalBonds[5] - TP1CapitalBonds[6];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[4] = T1Client.TP1CapitalBondsTable.SumSlips(4);
      T1Client.TP1CapitalSummary[5] = T1Client.TP1CapitalBondsTable.SumSlips(5);
      T1Client.TP1CapitalSummary[6] = T1Client.TP1CapitalBondsTable.SumSlips(6);
      T1Client.TP1CapitalSummary[7] = T1Client.TP1CapitalBondsTable.SumSlips(7);
      // Unlike shares, bonds have no RL18 part, so only the row count picks the copy or summary
      // path.
      if ((T1Client.TP1CapitalBondsTable.GroupCount < 2)) {
        T1TaxUtil.LinkAndCopyTables(T1Client.TP1CapitalBondsTable, T1Client.TP1SGBondsTable, new int[] {
                1, 
                2, 
                3, 
                4, 
                5, 
                6, 
                7}, new int[] {
                1}, new int[] {
                }, false);
      }
      else {
        CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(new TExpandingGroup[] {
                T1Client.TP1CapitalBondsTable}, T1Client.TP1SGBondsTable);
        T1Client.TP1SGBondsTable.CheckGroup(0);
        // TP1SGShares is reused as the working row for every SG table, not just the shares table.
        TP1SGShares = T1Client.TP1SGBondsTable[0];
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
        TP1SGShares[1] = 0;
        TP1SGShares[2] = 0;
        TP1SGShares[3] = 0;
        {
          int _Index = 0;
          // SG bond columns 4–7 map to summary 4–7 at the same index.
          for (_Index = 4; (_Index <= 7); _Index = (_Index + 1)) {
            TP1SGShares[_Index] = T1Client.TP1CapitalSummary[_Index];
          }
        }
      }
      T1Client.TP1ScheduleG[83] = T1Client.TP1CapitalSummary[7] + T1Client.T1170[10];
      {
        int Index = 0;
        TSingleGroup TP1RealEstate = null;
        while ((Index < T1Client.TP1CapitalRealEstateTable.GroupCount)) {
          TP1RealEstate = T1Client.TP1CapitalRealEstateTable[Index];
          // Real-estate rows net column 2 minus 3 minus 4 into column 5.
          TP1RealEstate[5] = TP1RealEstate[2] - TP1RealEstate[3] - TP1RealEstate[4];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[8] = T1Client.TP1CapitalRealEstateTable.SumSlips(2);
      T1Client.TP1CapitalSummary[9] = T1Client.TP1CapitalRealEstateTable.SumSlips(3);
      T1Client.TP1CapitalSummary[10] = T1Client.TP1CapitalRealEstateTable.SumSlips(4);
      T1Client.TP1CapitalSummary[11] = T1Client.TP1CapitalRealEstateTable.SumSlips(5);
      if ((T1Client.TP1CapitalRealEstateTable.GroupCount < 2)) {
        T1TaxUtil.LinkAndCopyTables(T1Client.TP1CapitalRealEstateTable, T1Client.TP1SGRealEstateTable, new int[] {
                1, 
                2, 
                3, 
                4, 
                5}, new int[] {
                1}, new int[] {
                }, false);
      }
      else {
        CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(new TExpandingGroup[] {
                T1Client.TP1CapitalRealEstateTable}, T1Client.TP1SGRealEstateTable);
        T1Client.TP1SGRealEstateTable.CheckGroup(0);
        TP1SGShares = T1Client.TP1SGRealEstateTable[0];
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
        TP1SGShares[1] = 0;
        {
          int _Index = 0;
          // Columns 2–5 take summary 8–11 through _Index + 6. For example, column 2 receives
          // summary 8.
          for (_Index = 2; (_Index <= 5); _Index = (_Index + 1)) {
            TP1SGShares[_Index] = T1Client.TP1CapitalSummary[(_Index + 6)];
          }
        }
      }
      T1Client.TP1ScheduleG[88] = T1Client.TP1CapitalSummary[11];
      {
        int Index = 0;
        TSingleGroup TP1CapitalPersonalProperty = null;
        while ((Index < T1Client.TP1CapitalPersonalPropertyTable.GroupCount)) {
          TP1CapitalPersonalProperty = T1Client.TP1CapitalPersonalPropertyTable[Index];
          // A row linked to TP274 keeps whatever column 5 already holds. Only unlinked rows are
          // recomputed here, and unlike the other tables their net goes through CFindPos.
          if (TP1CapitalPersonalProperty.FindLinkSingle(T1Client.TP274) == null) {
            TP1CapitalPersonalProperty[5] = MathUtil.CFindPos(TP1CapitalPersonalProperty[2] - TP1CapitalPersonalProperty[3] - TP1CapitalPersonalProperty[4]);
          }
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[12] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips(2);
      T1Client.TP1CapitalSummary[13] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips(3);
      T1Client.TP1CapitalSummary[14] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips(4);
      T1Client.TP1CapitalSummary[15] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips(5);
      if ((T1Client.TP1CapitalPersonalPropertyTable.GroupCount < 2)) {
        T1TaxUtil.LinkAndCopyTables(T1Client.TP1CapitalPersonalPropertyTable, T1Client.TP1SGPersonalPropertyTable, new int[] {
                1, 
                2, 
                3, 
                4, 
                5}, new int[] {
                1}, new int[] {
                }, false);
      }
      else {
        CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(new TExpandingGroup[] {
                T1Client.TP1CapitalPersonalPropertyTable}, T1Client.TP1SGPersonalPropertyTable);
        T1Client.TP1SGPersonalPropertyTable.CheckGroup(0);
        TP1SGShares = T1Client.TP1SGPersonalPropertyTable[0];
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
        TP1SGShares[1] = 0;
        {
          int _Index = 0;
          // Columns 2–5 take summary 12–15 through _Index + 10.
          for (_Index = 2; (_Index <= 5); _Index = (_Index + 1)) {
            TP1SGShares[_Index] = T1Client.TP1CapitalSummary[(_Index + 10)];
          }
        }
      }
      T1Client.TP1ScheduleG[99] = T1Client.TP1CapitalSummary[15];
      {
        int Index = 0;
        TSingleGroup TP1LPP = null;
        while ((Index < T1Client.TP1CapitalLPPTable.GroupCount)) {
          TP1LPP = T1Client.TP1CapitalLPPTable[Index];
          TP1LPP[5] = TP1LPP[2] - TP1LPP[3] - TP1LPP[4];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[16] = T1Client.TP1CapitalLPPTable.SumSlips(2);
      T1Client.TP1CapitalSummary[17] = T1Client.TP1CapitalLPPTable.SumSlips(3);
      T1Client.TP1CapitalSummary[18] = T1Client.TP1CapitalLPPTable.SumSlips(4);
      T1Client.TP1CapitalSummary[19] = T1Client.TP1CapitalLPPTable.SumSlips(5);
      // The LPP threshold is three rows, not two, so a table with two rows is still copied row by
      // row.
      if ((T1Client.TP1CapitalLPPTable.GroupCount < 3)) {
        T1TaxUtil.LinkAndCopyTables(T1Client.TP1CapitalLPPTable, T1Client.TP1SGLPPTable, new int[] {
                1, 
                2, 
                3, 
                4, 
                5}, new int[] {
                1}, new int[] {
                }, false);
      }
      else {
        CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(new TExpandingGroup[] {
                T1Client.TP1CapitalLPPTable}, T1Client.TP1SGLPPTable);
        T1Client.TP1SGLPPTable.CheckGroup(0);
        TP1SGShares = T1Client.TP1SGLPPTable[0];
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
        TP1SGShares[1] = 0;
        {
          int _Index = 0;
          // Columns 2–5 take summary 16–19 through _Index + 14.
          for (_Index = 2; (_Index <= 5); _Index = (_Index + 1)) {
            TP1SGShares[_Index] = T1Client.TP1CapitalSummary[(_Index + 14)];
          }
        }
      }
      T1Client.TP1ScheduleG[104] = T1Client.TP1CapitalSummary[19];
      T1Client.TP1012A[47] = MathUtil.CFindPos(-T1Client.TP1ScheduleG[104]);
      {
        // TP1012A fields 51–53 copy T1A fields 121–123; for example, 51 reads 121. Field 54 totals
        // them.
        int Index = 51;
        while ((Index <= 53)) {
          T1Client.TP1012A[Index] = T1Client.T1A[(Index + 70)];
          Index = (Index + 1);
        }
      }
      T1Client.TP1012A[54] = T1Client.TP1012A.Sum(51, 53);
      T1Client.TP1012A[55] = MathUtil.CFindPos(T1Client.TP1012A[47] - T1Client.TP1012A[54]);
      // Runs after TP1012A is filled and before TP1LPP field 24 is read on the next lines, so keep
      // this position.
      CalcTP1TotalIncome_CalcScheduleG_CalcLPPApplied(T1Client);
      if ((T1Client.TP1ScheduleG[104] > 0)) {
        T1Client.TP1ScheduleG[10] = MathUtil.CFindMin(T1Client.TP1LPP[24], T1Client.TP1ScheduleG[104]);
      }
      else {
        T1Client.TP1ScheduleG[10] = 0;
      }
      T1Client.TP1ScheduleG[1] = MathUtil.CFindPos(T1Client.TP1ScheduleG[104] - T1Client.TP1ScheduleG[10]);
      T1Client.TP1ScheduleG[12] = SumRL3Box(T1Client, 10) + (SumRL15Box(T1Client, 22, 0, false) - SumRL15Box(T1Client, 24, 0, false)) + (SumRL16Box(T1Client, new int[] {
                  1}) - SumRL16Box(T1Client, new int[] {
                  7}) - SumRL16Box(T1Client, new int[] {
                  8})) - SumRL16Box(T1Client, new int[] {
                  21}) + T1Client.RL25Summary[2] + SumTP1ForeignBox(T1Client, 14);
      T1Client.TP1ScheduleG.R[25] = T1Client.TP1129Election.R[5];
      T1Client.TP1ScheduleG[14] = T1Client.TP1ScheduleG.NCSum(new int[] {
              76, 
              83, 
              88, 
              99, 
              1, 
              12, 
              13, 
              25});
      T1Client.TP1ScheduleG[15] = T1Client.TP2321[32];
      T1Client.TP1ScheduleG[16] = T1Client.TP1ScheduleG[14] - T1Client.TP1ScheduleG[15];
      T1Client.TP1ScheduleG[17] = T1Client.T2017.NCSum(new int[] {
              42, 
              62});
      T1Client.TP1ScheduleG[18] = (T1Client.TP1ScheduleG[16] - T1Client.TP1ScheduleG[17]);
      T1Client.TP1ScheduleG[19] = T1Client.T2017.NCSum(new int[] {
              25, 
              18, 
              13});
      T1Client.TP1ScheduleG[20] = T1Client.T2017.NCSum(new int[] {
              20, 
              26, 
              61});
      T1Client.TP1ScheduleG[21] = MathUtil.CFindPos(T1Client.TP1ScheduleG[19] - T1Client.TP1ScheduleG[20]);
      T1Client.TP1ScheduleG[22] = T1Client.TP1ScheduleG.NCSum(new int[] {
              18, 
              21});
      {
        int Index = 0;
        TSingleGroup TP1CapitalResource = null;
        while ((Index < T1Client.TP1CapitalResourceTable.GroupCount)) {
          TP1CapitalResource = T1Client.TP1CapitalResourceTable[Index];
          // Resource rows net column 3 minus 4 minus 5 into column 6.
          TP1CapitalResource[6] = TP1CapitalResource[3] - TP1CapitalResource[4] - TP1CapitalResource[5];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[20] = T1Client.TP1CapitalResourceTable.SumSlips(3);
      T1Client.TP1CapitalSummary[21] = T1Client.TP1CapitalResourceTable.SumSlips(4);
      T1Client.TP1CapitalSummary[22] = T1Client.TP1CapitalResourceTable.SumSlips(5);
      T1Client.TP1CapitalSummary[23] = T1Client.TP1CapitalResourceTable.SumSlips(6);
      if ((T1Client.TP1CapitalResourceTable.GroupCount < 2)) {
        T1TaxUtil.LinkAndCopyTables(T1Client.TP1CapitalResourceTable, T1Client.TP1SGResourceTable, new int[] {
                1, 
                2, 
                3, 
                4, 
                5, 
                6}, new int[] {
                1}, new int[] {
                }, false);
      }
      else {
        CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(new TExpandingGroup[] {
                T1Client.TP1CapitalResourceTable}, T1Client.TP1SGResourceTable);
        T1Client.TP1SGResourceTable.CheckGroup(0);
        TP1SGShares = T1Client.TP1SGResourceTable[0];
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
        TP1SGShares[1] = 0;
        TP1SGShares[2] = 0;
        {
          int _Index = 0;
          // Columns 3–6 take summary 20–23 through _Index + 17. For example, column 3 receives
          // summary 20.
          for (_Index = 3; (_Index <= 6); _Index = (_Index + 1)) {
            TP1SGShares[_Index] = T1Client.TP1CapitalSummary[(_Index + 17)];
          }
        }
      }
      T1Client.TP1ScheduleG[111] = T1Client.TP1CapitalSummary[23];
      {
        int Index = 0;
        TSingleGroup TP1QFP = null;
        while ((Index < T1Client.TP1CapitalQFPTable.GroupCount)) {
          TP1QFP = T1Client.TP1CapitalQFPTable[Index];
          // QFP, fish and QSBCS rows are netted and totalled separately, but they share one SG
          // table that is filled further down.
          TP1QFP[5] = TP1QFP[2] - TP1QFP[3] - TP1QFP[4];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[24] = T1Client.TP1CapitalQFPTable.SumSlips(2);
      T1Client.TP1CapitalSummary[25] = T1Client.TP1CapitalQFPTable.SumSlips(3);
      T1Client.TP1CapitalSummary[26] = T1Client.TP1CapitalQFPTable.SumSlips(4);
      T1Client.TP1CapitalSummary[27] = T1Client.TP1CapitalQFPTable.SumSlips(5);
      {
        int Index = 0;
        TSingleGroup TP1CapitalFish = null;
        while ((Index < T1Client.TP1CapitalFishTable.GroupCount)) {
          TP1CapitalFish = T1Client.TP1CapitalFishTable[Index];
          TP1CapitalFish[5] = TP1CapitalFish[2] - TP1CapitalFish[3] - TP1CapitalFish[4];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[32] = T1Client.TP1CapitalFishTable.SumSlips(2);
      T1Client.TP1CapitalSummary[33] = T1Client.TP1CapitalFishTable.SumSlips(3);
      T1Client.TP1CapitalSummary[34] = T1Client.TP1CapitalFishTable.SumSlips(4);
      T1Client.TP1CapitalSummary[35] = T1Client.TP1CapitalFishTable.SumSlips(5);
      {
        int Index = 0;
        TSingleGroup TP1Farm = null;
        // The loop variable is named TP1Farm, but it walks TP1CapitalQSBCSTable.
        while ((Index < T1Client.TP1CapitalQSBCSTable.GroupCount)) {
          TP1Farm = T1Client.TP1CapitalQSBCSTable[Index];
          TP1Farm[6] = TP1Farm[3] - TP1Farm[4] - TP1Farm[5];
          Index = (Index + 1);
        }
      }
      T1Client.TP1CapitalSummary[28] = T1Client.TP1CapitalQSBCSTable.SumSlips(3);
      T1Client.TP1CapitalSummary[29] = T1Client.TP1CapitalQSBCSTable.SumSlips(4);
      T1Client.TP1CapitalSummary[30] = T1Client.TP1CapitalQSBCSTable.SumSlips(5);
      T1Client.TP1CapitalSummary[31] = T1Client.TP1CapitalQSBCSTable.SumSlips(6);
      // Summary 36–39 add the matching column from each of the three categories. For example, 36 =
      // 24 + 32 + 28.
      T1Client.TP1CapitalSummary[36] = T1Client.TP1CapitalSummary.NCSum(new int[] {
              24, 
              32, 
              28});
      T1Client.TP1CapitalSummary[37] = T1Client.TP1CapitalSummary.NCSum(new int[] {
              25, 
              33, 
              29});
      T1Client.TP1CapitalSummary[38] = T1Client.TP1CapitalSummary.NCSum(new int[] {
              26, 
              34, 
              30});
      T1Client.TP1CapitalSummary[39] = T1Client.TP1CapitalSummary.NCSum(new int[] {
              27, 
              35, 
              31});
      T1Client.TP1ScheduleG[117] = T1Client.TP1CapitalSummary[39];
      // The SG QFP table always gets a single combined row 0, whatever the row counts, with
      // columns 0 and 1 zeroed.
      T1Client.TP1SGQFPTable.CheckGroup(0);
      TP1SGShares = T1Client.TP1SGQFPTable[0];
      TP1SGShares[0] = 0;
      TP1SGShares[1] = 0;
      TP1SGShares[2] = T1Client.TP1CapitalSummary[36];
      TP1SGShares[3] = T1Client.TP1CapitalSummary[37];
      TP1SGShares[4] = T1Client.TP1CapitalSummary[38];
      TP1SGShares[5] = T1Client.TP1CapitalSummary[39];
      // The summary label is kept only when column 2, 3 or 4 is positive. Column 5 is not tested,
      // so a row whose only amount is in column 5 is left without a label.
      if (((TP1SGShares[2] > 0) || (TP1SGShares[3] > 0) || (TP1SGShares[4] > 0))) {
        TP1SGShares.S[1] = T1Client.ResourceStrings[T12011Main.mstPerSummary];
      }
      else {
        TP1SGShares.ClearStrings(new int[] {
                1});
      }
      // B fields 2–4 get 1 when the QFP, fish or QSBCS net is positive, and 0 otherwise.
      T1Client.TP1ScheduleG.B[2] = Convert.ToByte((T1Client.TP1CapitalSummary[27] > 0));
      T1Client.TP1ScheduleG.B[3] = Convert.ToByte((T1Client.TP1CapitalSummary[35] > 0));
      T1Client.TP1ScheduleG.B[4] = Convert.ToByte((T1Client.TP1CapitalSummary[31] > 0));
      T1Client.TP1ScheduleG[26] = SumRL15Box(T1Client, 22, 0, true) - SumRL15Box(T1Client, 24, 0, true);
      T1Client.TP1ScheduleG[28] = T1Client.TP1ScheduleG.NCSum(new int[] {
              111, 
              26, 
              27});
      T1Client.TP1ScheduleG[3] = SumRL15Table(T1Client, 9) + SumRL15Table(T1Client, 21) - SumRL15Table(T1Client, 23) - SumRL15Table(T1Client, 10) + SumRL16Box(T1Client, new int[] {
                  7}) + SumRL16Box(T1Client, new int[] {
                  8}) + T1Client.RL25Summary[9] + SumRL15Table(T1Client, 20);
      T1Client.TP1ScheduleG[33] = T1Client.TP1ScheduleG.NCSum(new int[] {
              3, 
              32, 
              117});
      T1Client.TP1ScheduleG[5] = T1Client.T2017.NCSum(new int[] {
              76, 
              77});
      T1Client.TP1ScheduleG[38] = T1Client.TP1ScheduleG[33] - T1Client.TP1ScheduleG[5];
      T1Client.TP1ScheduleG[0] = T1Client.T2017.NCSum(new int[] {
              1, 
              7});
      T1Client.TP1ScheduleG[180] = T1Client.T2017.NCSum(new int[] {
              5, 
              11});
      T1Client.TP1ScheduleG[181] = T1Client.TP1ScheduleG[0] - T1Client.TP1ScheduleG[180];
      T1Client.TP1ScheduleG[182] = T1Client.T2017.NCSum(new int[] {
              71, 
              73});
      T1Client.TP1ScheduleG[44] = T1Client.T2017.NCSum(new int[] {
              65, 
              69});
      T1Client.TP1ScheduleG[45] = T1Client.TP1ScheduleG[182] - T1Client.TP1ScheduleG[44];
      T1Client.TP1ScheduleG[46] = T1Client.TP1ScheduleG.NCSum(new int[] {
              38, 
              45, 
              181});
      T1Client.TP1ScheduleG[50] = T1Client.TP1ScheduleG.NCSum(new int[] {
              22, 
              28, 
              46});
      T1Client.TP1ScheduleG[91] = T1Client.Schedule3[99];
      T1Client.TP1ScheduleG[93] = T1Client.TP1ScheduleG[50] - T1Client.TP1ScheduleG[91];
      T1Client.TP1ScheduleG[94] = TaxConstants.TP1CapitalGainsRate * 100m;
      T1Client.TP1ScheduleG[95] = MathUtil.CDollar(T1Client.TP1ScheduleG[93] * TaxConstants.TP1CapitalGainsRate);
    }

    /// <summary>
    /// Writes the TP76 copy at the same index as each T1223 copy, so TP76 needs at least as many
    /// copies as T1223 has. Identification strings come from T1Info and TP1Calc.
    /// </summary>
    public static void CalcTP1TotalIncome_CalcTP76(T12011Client T1Client) {
      int I = 0;
      while ((I < ((TMultiForm)T1Client.T1223).CopyCount)) {
        TSingleGroup T1223 = T1Client.T1223[I];
        TSingleGroup TP76 = T1Client.TP76[I];
        TP76[0] = TaxConstants.TaxYear;
        // Joins T1Info S fields 4 and 3 with a comma and normalizes the result.
        TP76.S[0] = StrUtil.StrNormalize(T1Client.T1Info.S[4] + ", " + T1Client.T1Info.S[3]);
        TP76.S[1] = T1Client.T1Info.S[1];
        TP76.S[2] = T1Client.TP1Calc.S[0];
        TP76.S[3] = T1Client.TP1Calc.S[1];
        TP76.S[4] = T1Client.T1Info.S[10];
        // Sets at most one of TP76 B 1–3 from the value in T1223 B field 1: 0 sets B1, 1 sets B2,
        // 2 sets B3. Any other value clears all three.
        if ((T1223.B[1] == 0)) {
          TP76.B[1] = 1;
          TP76.B[2] = 0;
          TP76.B[3] = 0;
        }
        else if ((T1223.B[1] == 1)) {
          TP76.B[1] = 0;
          TP76.B[2] = 1;
          TP76.B[3] = 0;
        }
        else if ((T1223.B[1] == 2)) {
          TP76.B[1] = 0;
          TP76.B[2] = 0;
          TP76.B[3] = 1;
        }
        else {
          TP76.B[1] = 0;
          TP76.B[2] = 0;
          TP76.B[3] = 0;
        }
        TP76.S[9] = T1223.S[6];
        TP76.S[10] = T1223.S[7];
        TP76.S[11] = T1223.S[8];
        TP76.S[13] = T1223.S[9];
        TP76.B[4] = T1223.B[2];
        TP76.B[5] = T1223.B[3];
        TP76.S[14] = T1223.S[10];
        TP76.S[16] = T1223.S[11];
        TP76.S[17] = T1223.S[12];
        TP76.B[6] = T1223.B[4];
        TP76.B[7] = T1223.B[5];
        // The order differs from the block above: 0 sets B9, 1 sets B8, 2 sets B10, and any other
        // value clears all three.
        if ((T1223.B[6] == 0)) {
          TP76.B[8] = 0;
          TP76.B[9] = 1;
          TP76.B[10] = 0;
        }
        else if ((T1223.B[6] == 1)) {
          TP76.B[8] = 1;
          TP76.B[9] = 0;
          TP76.B[10] = 0;
        }
        else if ((T1223.B[6] == 2)) {
          TP76.B[8] = 0;
          TP76.B[9] = 0;
          TP76.B[10] = 1;
        }
        else {
          TP76.B[8] = 0;
          TP76.B[9] = 0;
          TP76.B[10] = 0;
        }
        TP76.S[19] = T1223.S[15];
        TP76.S[20] = T1223.S[16];
        TP76.B[11] = T1223.B[7];
        TP76[1] = T1223[12];
        TP76[2] = T1223[1];
        TP76[3] = TP76[2];
        TP76[4] = MathUtil.CDollar(TP76[3] / 3m);
        TP76[5] = T1223[3];
        TP76[6] = TP76[5] * TaxConstants.TP76MonthlyAllowanceAmount;
        TP76[7] = MathUtil.CFindMax(TP76[4], TP76[6]);
        TP76[8] = T1223[6];
        TP76[9] = T1223[7];
        TP76[10] = MathUtil.CFindPos(TP76[8] - TP76[9]);
        TP76[11] = MathUtil.CFindMinList(new decimal[] {
                TP76[2], 
                TP76[7], 
                TP76[10]});
        TP76[19] = MathUtil.CFindMax(TP76[11], TP76[18]);
        if (((TP76[1] > 0) && (TP76[19] > 0))) {
          TP76[12] = TP76[1];
          TP76[13] = TP76[19];
          TP76[14] = TP76.Sum(12, 13);
          TP76[15] = MathUtil.CFindMin(TP76[2], TP76[14]);
        }
        else {
          TP76.ClearReals(new int[] {
                  12, 
                  13, 
                  14, 
                  15});
        }
        TP76[16] = T1Client.T1Info[7];
        TP76.S[5] = T1223.S[18];
        TP76.S[6] = T1223.S[21];
        // Only the first-name part is normalized. The last-name part is stored as extracted.
        TP76.S[7] = StrUtil.StrNormalize(StrUtil.ExtractFirstName(T1223.S[19]));
        TP76.S[8] = StrUtil.ExtractLastName(T1223.S[19]);
        TP76[17] = T1Client.T1Info[7];
        I = (I + 1);
      }
    }

    public static void CalcTP1TotalIncome_CalcLine103EmploymentExpenses(T12011Client T1Client) {
      LogProcedure("subprocedure CalcLine103EmploymentExpenses");
      CalcTP78(T1Client);
      CalcTP1TotalIncome_CalcTP66(T1Client);
      // Passes the sum of TP66 field 32 across all copies to AssignR, along with TP1OtherDed field
      // 2 and T1OtherDed field 4.
      T1Client.TP1OtherDed.AssignR(2, T1Client.T1OtherDed, 4, ((TMultiForm)T1Client.TP66).SumForms(32));
      CalcTP1TotalIncome_CalcTP76(T1Client);
      decimal d76 = 0;
      foreach (TSingleGroup TP76 in ((TMultiForm)T1Client.TP76)) {
        if (TP76.R[15] > 0) {
          d76 = d76 + TP76.R[15];
        }
        else {
          d76 = d76 + TP76.R[1] + TP76.R[19];
        }
      }
      T1Client.TP1OtherDed[6] = d76;
      // Note the crossover: field 3 reads T1OtherDed field 1, and field 4 reads T1OtherDed field
      // 0.
      T1Client.TP1OtherDed[3] = T1Client.T1OtherDed[1];
      T1Client.TP1OtherDed[4] = T1Client.T1OtherDed[0];
      T1Client.TP1OtherDed.AssignR(8, T1Client.T1OtherDed, 5, T1Client.RL25Summary[4]);
      T1Client.TP1OtherDed[80] = T1Client.RL1Summary[53];
      T1Client.TP1OtherDed[133] = T1Client.T1OtherDed[90];
      // Field 135 is field 133 less 134, through CFindPos. Field 94 is half of that, through
      // CDollar. For example, 900 and 100 give 800, then 400.
      T1Client.TP1OtherDed[135] = MathUtil.CFindPos(T1Client.TP1OtherDed[133] - T1Client.TP1OtherDed[134]);
      T1Client.TP1OtherDed[94] = MathUtil.CDollar(T1Client.TP1OtherDed[135] / 2m);
      // Copies column 0 of the employment-expense rows into TP1OtherDedEmployment, using the
      // overload without the trailing boolean.
      T1TaxUtil.LinkAndCopyTables(T1Client.T1OtherDedEmploymentExpenses, T1Client.TP1OtherDedEmployment, new int[] {
              0}, new int[] {
              0}, new int[] {
              });
      T1Client.TP1OtherDed[5] = T1Client.TP78[80];
      T1Client.TP1OtherDed[70] = T1Client.TP752[19] + T1Client.TP752[6];
      T1Client.TP784[3] = T1Client.T777Details[133];
      // TP784 field 4 is field 2 less the T777Details amount, through CFindPos. Field 12 is the
      // smaller of field 4 and field 11.
      T1Client.TP784[4] = MathUtil.CFindPos(T1Client.TP784[2] - T1Client.TP784[3]);
      T1Client.TP784[12] = MathUtil.CFindMin(T1Client.TP784[4], T1Client.TP784[11]);
      CalcTP1TotalIncome_CalcNewTP59(T1Client);
      T1Client.TP1OtherDed[10] = MathUtil.CFindPos(T1Client.TP1OtherDed.NCSum(new int[] {
                  1, 
                  2, 
                  3, 
                  4, 
                  5, 
                  6, 
                  8, 
                  61, 
                  70, 
                  71, 
                  80}) + T1Client.TP1OtherDedEmployment.SumSlips(0));
      decimal cpp = T1Client.TP1OtherDed[70];
      if ((T1Client.TP1OtherDed[10] != 0)) {
        StructUtil.Assign2Values(T1Client.TP1OtherDed, 47, T1Client.TP1, 13, NewTP1Code(T1Client, new T12011Client.TTP1Code[] {
                    TP1Code(1, T1Client.TP1OtherDed[5]), 
                    TP1Code(2, T1Client.TP1OtherDed[2]), 
                    TP1Code(3, T1Client.TP1OtherDed[61]), 
                    TP1Code(4, T1Client.TP1OtherDed[6]), 
                    TP1Code(5, T1Client.TP1OtherDed[1]), 
                    TP1Code(6, cpp), 
                    TP1Code(7, T1Client.TP1OtherDed[71]), 
                    TP1Code(8, T1Client.TP1OtherDed[4]), 
                    TP1Code(9, T1Client.TP1OtherDed[3]), 
                    TP1Code(12, T1Client.TP1OtherDed[80]), 
                    TP1Code(13, T1Client.TP1OtherDed[8] + T1Client.TP1OtherDedEmployment.SumSlips(0))}, 
                13, 
                22, 
                T1Client.TP1OtherDedEmployment, 
                T1Client.TP1OtherDed[10], 
                StructUtil.ValueRef(T1Client.TP1EFILE, 0), 
                T12011Main.adTP1EfileLine1031, 
                "", 
                ""));
      }
      else {
        // A zero total writes 0 to both targets, calls AndOrSF on TP1EFILE field 0 with
        // ForeignField, and empties its S field 0, so no e-file text is left from an earlier run.
        StructUtil.Assign2Values(T1Client.TP1OtherDed, 47, T1Client.TP1, 13, 0);
        T1Client.TP1EFILE.AndOrSF(0, ~((FieldFlags)0), FieldFlags.ForeignField);
        T1Client.TP1EFILE.S[0] = "";
      }
      T1Client.TP1.AssignR(14, T1Client.T1, 115, T1Client.TP1OtherDed[10]);
    }

    /// <summary>
    /// Adds column 1 of each RL1 row whose column 2 is zero and whose fields 21, 22, 43, 47, 48 and
    /// 49 add up exactly to column 1. For example, 500 with 300 in field 21 and 200 in field 47
    /// counts; an empty table returns 0.
    /// </summary>
    public static decimal CalcTP1TotalIncome_Get_Total_Avantage_Imposable(T12011Client T1Client) {
      decimal td = 0;
      {
        int i = 0;
        while ((i < T1Client.RL1Table.GroupCount)) {
          TSingleGroup Table = T1Client.RL1Table[i];
          if (((Table[2] == 0) && (Table.NCSum(new int[] {
                      21, 
                      22, 
                      43, 
                      47, 
                      48, 
                      49}) == Table[1]))) {
            td = td + Table[1];
          }
          i = (i + 1);
        }
      }
      return td;
    }
    #endregion
  }
}
