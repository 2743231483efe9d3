/*
 * Builds TP1 worksheet data from slip tables, schedule values and other forms; each of the three
 * methods does nothing unless T1Client.TP1Calc.B[2] is positive. CalcTP1InvestmentIncome shares
 * rows from the client's RL slip tables, and the spouse's when one is passed, into four TP1
 * investment-income tables. It then links the matching Schedule4 tables into those four tables,
 * recomputes the dividend tables' column 1 and removes unlinked groups. Last, it totals the tables
 * and Schedule4 lines into TP1InvestIncome. CalcTP1AutomobileSummary routes up to four TP59Auto
 * copies into either the TP59 or the TP78 summary rows. CalcTP1RRSP copies identity strings and
 * T2205 amounts into TP931, and RRSP contributions and deduction amounts into TP9353. In every
 * method later lines read values set earlier in the same group, so the order of assignments
 * matters.
 */
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client {

  public partial class T12012Client:Canada.T1.Client.T1Client,IGPClient,IGPClientTaxConstants,IGPClient4,IGPClient2,IClientT1013Batch,IGPClientTP1XMLBuilder,IOnlineChanges {

     /// <summary>
     /// T1Spouse may be null, and every spouse step is guarded by its own check; all results land
     /// in T1Client's tables, even those drawn from the spouse's slips. Where the client's
     /// RL15Table is shared, the trailing argument is 47, and for the spouse's RL15Table it is 46;
     /// these are the same columns the UCC loop below reads as each row's percentage.
     /// </summary>
     public static void CalcTP1InvestmentIncome(T12012Client T1Client,T12012Client T1Spouse) {
      if (T1Client.TP1Calc.B[2] > 0) {
        // Dividend pass: each slip source feeds both TP1InvIncTDivsTable and
        // TP1InvIncOrdDivsTable, with different source column pairs for each target. Client and
        // spouse RL3 and RL16 rows are shared with their own client object as the first argument,
        // but the spouse's RL15 rows are shared with T1Client.
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL3Table,T1Client.TP1InvIncTDivsTable,new int[] {3},new int[] {15},0,2,1,true);
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL3Table,T1Client.TP1InvIncOrdDivsTable,new int[] {17},new int[] {16},0,2,1,true);
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL15Table,T1Client.TP1InvIncTDivsTable,new int[] {41},new int[] {6},47);
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL15Table,T1Client.TP1InvIncOrdDivsTable,new int[] {43},new int[] {42},47);
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Spouse.RL15Table,T1Client.TP1InvIncTDivsTable,new int[] {41},new int[] {6},46);
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Spouse.RL15Table,T1Client.TP1InvIncOrdDivsTable,new int[] {43},new int[] {42},46);
        }
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL16Table,T1Client.TP1InvIncTDivsTable,new int[] {10},new int[] {24},6,17);
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL16Table,T1Client.TP1InvIncOrdDivsTable,new int[] {26},new int[] {25},6,17);
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL25Table,T1Client.TP1InvIncTDivsTable,new int[] {1},new int[] {12});
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL25Table,T1Client.TP1InvIncOrdDivsTable,new int[] {14},new int[] {13});
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL3Table,T1Client.TP1InvIncTDivsTable,new int[] {3},new int[] {15},1,2,1,true);
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL3Table,T1Client.TP1InvIncOrdDivsTable,new int[] {17},new int[] {16},1,2,1,true);
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL16Table,T1Client.TP1InvIncTDivsTable,new int[] {10},new int[] {24},0,17);
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL16Table,T1Client.TP1InvIncOrdDivsTable,new int[] {26},new int[] {25},0,17);
        }
        // The Schedule4 dividend tables are linked into the same targets after every slip source;
        // the non-eligible call passes a second set of three arrays that the eligible call does
        // not.
        CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4TaxableDividendsTable,T1Client.TP1InvIncTDivsTable,new int[1],new int[1],new int[] {});
        CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable,T1Client.TP1InvIncOrdDivsTable,new int[1],new int[1],new int[] {},new int[1],new int[1],new int[] {});
        // Groups whose SF[0] has bit 4 set keep their column 1 unchanged. Every other group is
        // recomputed: when it is linked to Schedule4TaxableDividendsTable, column 1 is column 0
        // divided by TaxConstants.DividendGrossUp and rounded through CDollar; when it is not,
        // column 1 is set to 0.
        for (int Index = 0; Index <= T1Client.TP1InvIncTDivsTable.GroupCount - 1; Index++) {
          TSingleGroup InvGroup = T1Client.TP1InvIncTDivsTable[Index];
          if (((int) InvGroup.SF[0] & (4)) != (4)) {
            if (InvGroup.FindLinkSingle(T1Client.Schedule4TaxableDividendsTable) != null) {
              InvGroup[1] = MathUtil.CDollar(InvGroup[0] / Convert.ToDecimal(TaxConstants.DividendGrossUp));
            }
            else {
              InvGroup[1] = 0m;
            }
          }
        }
        // Same rule for the ordinary dividends table, with a fixed divisor of 1.25 and a link test
        // against the non-eligible Schedule4 table; for example, column 0 of 125.00 gives column 1
        // of 100.00.
        for (int Index = 0; Index <= T1Client.TP1InvIncOrdDivsTable.GroupCount - 1; Index++) {
          TSingleGroup InvGroup = T1Client.TP1InvIncOrdDivsTable[Index];
          if (((int) InvGroup.SF[0] & (4)) != (4)) {
            if (InvGroup.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable) != null) {
              InvGroup[1] = MathUtil.CDollar(InvGroup[0] / 1.25m);
            }
            else {
              InvGroup[1] = 0m;
            }
          }
        }
        // Each source list names every table shared into that target above, with the spouse's
        // tables only in the spouse branch. When a share call is added or removed above, this list
        // must be changed in both branches.
        if (T1Spouse != null) {
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Spouse.RL15Table,T1Client.RL16Table,T1Client.RL25Table,T1Spouse.RL3Table,T1Spouse.RL16Table,T1Client.Schedule4TaxableDividendsTable},T1Client.TP1InvIncTDivsTable);
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Spouse.RL15Table,T1Client.RL16Table,T1Client.RL25Table,T1Spouse.RL3Table,T1Spouse.RL16Table,T1Client.Schedule4TaxableDividendsOtherThanEligibleTable},T1Client.TP1InvIncOrdDivsTable);
        }
        else {
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Client.RL16Table,T1Client.RL25Table,T1Client.Schedule4TaxableDividendsTable},T1Client.TP1InvIncTDivsTable);
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Client.RL16Table,T1Client.RL25Table,T1Client.Schedule4TaxableDividendsOtherThanEligibleTable},T1Client.TP1InvIncOrdDivsTable);
        }
        // Investment-income pass: RL3 columns 4, 5, 8 and 9, RL15 column 7, RL16 column 20 and
        // RL18 column 6 are shared into TP1InvIncTable, each with an empty second column array.
        // RL18 is used in this pass only.
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL3Table,T1Client.TP1InvIncTable,new int[] {4,5,8,9},new int[] {},0,2);
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL15Table,T1Client.TP1InvIncTable,new int[] {7},new int[] {},47);
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Spouse.RL15Table,T1Client.TP1InvIncTable,new int[] {7},new int[] {},46);
        }
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL16Table,T1Client.TP1InvIncTable,new int[] {20},new int[] {},6,17);
        // The client's RL18 call passes 8 as its first trailing argument, while the spouse's RL18
        // call passes 1.
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL18Table,T1Client.TP1InvIncTable,new int[] {6},new int[] {},8,2);
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL3Table,T1Client.TP1InvIncTable,new int[] {4,5,8,9},new int[] {},1,2);
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL16Table,T1Client.TP1InvIncTable,new int[] {20},new int[] {},0,17);
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL18Table,T1Client.TP1InvIncTable,new int[] {6},new int[] {},1,2);
        }
        CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4InvestmentIncomeTable,T1Client.TP1InvIncTable,new int[1],new int[1],new int[] {});
        if (T1Spouse != null) {
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Spouse.RL15Table,T1Client.RL16Table,T1Client.RL18Table,T1Spouse.RL3Table,T1Spouse.RL16Table,T1Spouse.RL18Table,T1Client.Schedule4InvestmentIncomeTable},T1Client.TP1InvIncTable);
        }
        else {
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Client.RL16Table,T1Client.RL18Table,T1Client.Schedule4InvestmentIncomeTable},T1Client.TP1InvIncTable);
        }
        // Foreign-income pass: besides the RL slips, TP1ForeignTable columns 6 and 12 feed this
        // table, with trailing arguments -1 and 1.
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL3Table,T1Client.TP1InvIncForeignTable,new int[] {6},new int[] {},0,2);
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL3Table,T1Client.TP1InvIncForeignTable,new int[] {6},new int[] {},1,2);
        }
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL15Table,T1Client.TP1InvIncForeignTable,new int[] {8},new int[] {},47);
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Spouse.RL15Table,T1Client.TP1InvIncForeignTable,new int[] {8},new int[] {},46);
        }
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.RL16Table,T1Client.TP1InvIncForeignTable,new int[] {4,5},new int[] {},6,17);
        if (T1Spouse != null) {
          CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse,T1Spouse.RL16Table,T1Client.TP1InvIncForeignTable,new int[] {4,5},new int[] {},0,17);
        }
        CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client,T1Client.TP1ForeignTable,T1Client.TP1InvIncForeignTable,new int[] {6,12},new int[] {},-1,1);
        CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4ForeignInvestmentIncomeTable,T1Client.TP1InvIncForeignTable,new int[1],new int[1],new int[] {});
        if (T1Spouse != null) {
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Spouse.RL15Table,T1Client.RL16Table,T1Client.TP1ForeignTable,T1Spouse.RL3Table,T1Spouse.RL16Table,T1Client.Schedule4ForeignInvestmentIncomeTable},T1Client.TP1InvIncForeignTable);
        }
        else {
          Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] {T1Client.RL3Table,T1Client.RL15Table,T1Client.RL16Table,T1Client.TP1ForeignTable,T1Client.Schedule4ForeignInvestmentIncomeTable},T1Client.TP1InvIncForeignTable);
        }
        // TP1InvestIncome[19] and [20] are copied from RL1Summary first because line [3] adds them
        // to the table totals.
        T1Client.TP1InvestIncome[19] = T1Client.RL1Summary[45];
        T1Client.TP1InvestIncome[20] = T1Client.RL1Summary[52];
        // Lines [17] and [18] total column 1, which holds the values recomputed above, while line
        // [0] totals column 0 of both dividend tables.
        T1Client.TP1InvestIncome[17] = T1Client.TP1InvIncTDivsTable.SumSlips(1);
        T1Client.TP1InvestIncome[18] = T1Client.TP1InvIncOrdDivsTable.SumSlips(1);
        T1Client.TP1InvestIncome[0] = T1Client.TP1InvIncTDivsTable.SumSlips(0) + T1Client.TP1InvIncOrdDivsTable.SumSlips(0);
        T1Client.TP1InvestIncome[3] = T1Client.TP1InvIncTable.SumSlips(0) + T1Client.TP1InvIncForeignTable.SumSlips(0) + T1Client.TP1InvestIncome[19] + T1Client.TP1InvestIncome[20];
        T1Client.TP1InvestIncome[1] = T1Client.Schedule4[31];
        T1Client.TP1InvestIncome[2] = T1Client.Schedule4[32];
        T1Client.TP1InvestIncome[4] = T1Client.Schedule4[33];
        // AssignR sets line [5] from Schedule4[34] together with the RL15 column 14 and 18 sum.
        // The += that follows adds RL1Summary.R[60] to that result, so the two statements cannot
        // swap places.
        T1Client.TP1InvestIncome.AssignR(5,T1Client.Schedule4,34,SumRL15Table(T1Client,new int[] {14,18}));
        T1Client.TP1InvestIncome[5] += T1Client.RL1Summary.R[60];
        // The carrying-charges table must be linked and copied before line [11] below sums its
        // column 0.
        Intuit.Tax.Canada.T1.Util.T1TaxUtil.LinkAndCopyTables(T1Client.Schedule4CarryingChargesTable,T1Client.TP1CarryingChargesTable,new int[1],new int[1],new int[] {});
        T1Client.TP1InvestIncome[6] = T1Client.Schedule4[35];
        T1Client.TP1InvestIncome[7] = T1Client.Schedule4[38];
        T1Client.TP1InvestIncome[8] = T1Client.Schedule4[39];
        T1Client.TP1InvestIncome[9] = T1Client.Schedule4[40];
        T1Client.TP1InvestIncome[10] = T1Client.TP1InvestIncome.Sum(7,9);
        T1Client.TP1InvestIncome[11] = T1Client.TP1InvestIncome.NCSum(new int[] {1,2,4,5,6,10}) + T1Client.TP1CarryingChargesTable.SumSlips(0);
        // TotUCC adds up, for each RL15 row whose B[1] is one of the three 134 limited-partnership
        // codes and whose B[2] is 0 or 1, column 0 times a percentage column over 100, rounded
        // through CDollar.
        decimal TotUCC;
        TotUCC = 0m;
        var TempForedotnet_TExpandingGroupRow_1 = T1Client.RL15Table;
        foreach (TExpandingGroupRow RL15Row in TempForedotnet_TExpandingGroupRow_1) {
          if ((SetUtil.IsIn<TRL15BusinessCode >((TRL15BusinessCode )(int)RL15Row.B[1],(TRL15BusinessCode .bc134LimitedPartnershipBusiness),(TRL15BusinessCode .bc134LimitedPartnershipFarming),(TRL15BusinessCode .bc134LimitedPartnershipFishing)) && SetUtil.IsIn<Byte >(RL15Row.B[2],(Byte )0,(Byte )1))) {
            // Client rows use column 47 as the percentage; for example, 1,000.00 at 40 gives
            // 400.00.
            TotUCC = TotUCC + MathUtil.CDollar((RL15Row[0] * (RL15Row[47] / 100)));
          }
        }
        if (T1Spouse != null) {
          var TempForedotnet_TExpandingGroupRow_2 = T1Spouse.RL15Table;
          foreach (TExpandingGroupRow RL15Row in TempForedotnet_TExpandingGroupRow_2) {
            if ((SetUtil.IsIn<TRL15BusinessCode >((TRL15BusinessCode )(int)RL15Row.B[1],(TRL15BusinessCode .bc134LimitedPartnershipBusiness),(TRL15BusinessCode .bc134LimitedPartnershipFarming),(TRL15BusinessCode .bc134LimitedPartnershipFishing)) && SetUtil.IsIn<Byte >(RL15Row.B[2],(Byte )0,(Byte )1))) {
              // Spouse rows use column 46 instead of 47 but add into the same total.
              TotUCC = TotUCC + MathUtil.CDollar((RL15Row[0] * (RL15Row[46] / 100)));
            }
          }
        }
        // Lines [12] to [14] must all be set before line [15] totals them.
        T1Client.TP1InvestIncome[12] = TotUCC;
        T1Client.TP1InvestIncome[13] = T1Client.Schedule4[22];
        T1Client.TP1InvestIncome[14] = T1Client.Schedule4[23];
        // The partnership table is linked and copied before line [15] adds its column 0 total.
        Intuit.Tax.Canada.T1.Util.T1TaxUtil.LinkAndCopyTables(T1Client.Schedule4PartnershipIncomeTable,T1Client.TP1NetPartnershipIncTable,new int[1],new int[1],new int[] {});
        T1Client.TP1InvestIncome[15] = T1Client.TP1InvestIncome.Sum(12,14) + T1Client.TP1NetPartnershipIncTable.SumSlips(0);
      }
    }

     /// <summary>
     /// Each TP59Auto copy has its own summary groups, but only copy 0 is filled: its four rows
     /// draw from TP59Auto copies 0 to 3. Every copy first sets both summary tables to four rows;
     /// later copies then reset the TP59 summary to zero rows and leave the TP78 summary at four.
     /// B[0] of the TP59 total group becomes 1 only for copy 0.
     /// </summary>
     public static void CalcTP1AutomobileSummary(T12012Client T1Client) {
      if (T1Client.TP1Calc.B[2] > 0) {
        for (int Index = 0; Index <= T1Client.TP59Auto.CopyCount - 1; Index++) {
          TExpandingGroup TP59ASummG;
          TExpandingGroup TP78ASummG;
          TSingleGroup TP59ASumTot;
          TSingleGroup TP78ASumTot;
          TSingleGroup TP59Group;
          TSingleGroup LinkGroup;
          TExpandingGroup TP59CCAG;
          int Index2;
          TP59ASummG = T1Client.TP59AutoSummary[Index];
          TP59ASumTot = T1Client.TP59AutoSummaryTotal[Index];
          TP78ASummG = T1Client.TP78AutoSummary[Index];
          TP78ASumTot = T1Client.TP78AutoSummaryTotal[Index];
          TP59ASumTot.B[0] = Convert.ToByte(Index == 0);
          TP59ASummG.GroupCount = 4;
          TP78ASummG.GroupCount = 4;
          if (Index == 0) {
            // Slot Index2 takes TP59Auto copy Index2 when that copy exists, so a fifth or later
            // vehicle never appears in this summary.
            for (Index2 = 0; Index2 <= 3; Index2++) {
              //make sure not NIL

              if (Index2 < T1Client.TP59Auto.CopyCount) {
                TP59Group = T1Client.TP59Auto[Index2];
                // A CCA group with no rows is treated as absent, so no link or CCA amount is taken
                // from it.
                if (T1Client.TP59AutoCCA[Index2].GroupCount > 0) {
                  TP59CCAG = T1Client.TP59AutoCCA[Index2];
                }
                else {
                  TP59CCAG = (TExpandingGroup)null;
                }
              }
              else {
                //no data
                TP59Group = (TSingleGroup)null;
                TP59CCAG = (TExpandingGroup)null;
                LinkGroup = null;
              }
              
              if (TP59Group != null) {
                // B[1] equal to 0 sends the vehicle to the TP59 summary row and any other value
                // sends it to the TP78 row. The chosen row is linked and its columns 0 to 3 lose
                // Show and gain Output.
                if (TP59Group.B[1] == 0) {
                  LinkGroup = TP59ASummG[Index2];
                  TP59ASummG[Index2].AddLink(TP59Group);
                  TP59ASummG[Index2].AndOrRFList(new int[] {0,1,2,3},~FieldFlags.Show,FieldFlags.Output);
                  // The unused TP78 row loses Modify and Output and gains Show, and its real
                  // values are cleared, so no amounts from an earlier run stay on the side not
                  // chosen.
                  TP78ASummG[Index2].AndOrRFList(new int[] {0,1,2,3},~(FieldFlags.Modify | FieldFlags.Output),FieldFlags.Show);
                  //Kill real values
                  TP78ASummG[Index2].ClearReals(new int[] {0,1,2,3});
                }
                else {
                  LinkGroup = TP78ASummG[Index2];
                  TP78ASummG[Index2].AddLink(TP59Group);
                  TP78ASummG[Index2].AndOrRFList(new int[] {0,1,2,3},~FieldFlags.Show, FieldFlags.Output);
                  // Mirror of the TP59 branch: the unused TP59 row is reset the same way.
                  TP59ASummG[Index2].AndOrRFList(new int[] {0,1,2,3},~(FieldFlags.Modify | FieldFlags.Output),FieldFlags.Show);
                  TP59ASummG[Index2].ClearReals(new int[] {0,1,2,3});
                }
                if (TP59CCAG != null) {
                  LinkGroup.AddLink(TP59CCAG[0]);
                }
                // Columns are copied from the vehicle group's fields 78, 39 and 85; column 2 is
                // the CCA group's first row R[20] through CFindPos, or 0 when there is no CCA
                // group.
                LinkGroup[1] = TP59Group[78];
                if (TP59CCAG != null && TP59CCAG.GroupCount > 0) {
                  LinkGroup[2] = MathUtil.CFindPos(TP59CCAG[0].R[20]);
                }
                else {
                  LinkGroup[2] = 0m;
                }
                LinkGroup[3] = TP59Group[39];
                LinkGroup[0] = TP59Group[85];
              }
              else {
                // Without a vehicle only columns 0 to 2 of each row have their flags changed,
                // while the total groups change the flags of column Index2.
                TP59ASummG[Index2].AndOrRFList(new int[] {0,1,2},~(FieldFlags.Modify | FieldFlags.Output),FieldFlags.Show);
                TP78ASummG[Index2].AndOrRFList(new int[] {0,1,2},~(FieldFlags.Modify | FieldFlags.Output),FieldFlags.Show);
                TP59ASumTot.AndOrRF(Index2,~(FieldFlags.Modify | FieldFlags.Output),FieldFlags.Show);
                TP78ASumTot.AndOrRF(Index2,~(FieldFlags.Modify | FieldFlags.Output),FieldFlags.Show);
              }
            }
            // The totals are summed only after all four slots are set, so links or cleared values
            // from any slot are included.
            for (Index2 = 0; Index2 <= 3; Index2++) {
              TP59ASumTot[Index2] = TP59ASummG.SumSlips(Index2);
            }
            for (Index2 = 0; Index2 <= 3; Index2++) {
              TP78ASumTot[Index2] = TP78ASummG.SumSlips(Index2);
            }
          }
          else {
            TP59ASummG.GroupCount = 0;
          }
        }
      }
    }

     /// <summary>
     /// TP931 takes the tax year and six T1Info strings, then rebuilds a chain of T2205 amounts in
     /// which each line depends on lines set before it.
     /// </summary>
     public static void CalcTP1RRSP(T12012Client T1Client) {
      if (T1Client.TP1Calc.B[2] > 0) {
        T1Client.TP931[0] = TaxConstants.TaxYear;
        T1Client.TP931.S[0] = T1Client.T1Info.S[4];
        T1Client.TP931.S[4] = T1Client.T1Info.S[3];
        T1Client.TP931.S[1] = T1Client.T1Info.S[1];
        T1Client.TP931.S[2] = T1Client.T1Info.S[24];
        T1Client.TP931.S[5] = T1Client.T1Info.S[23];
        T1Client.TP931.S[3] = T1Client.T1Info.S[21];
        T1Client.TP931[27] = T1Client.T2205.NCSum(new int[] {24,25});
        T1Client.TP931[28] = T1Client.T2205[26];
        T1Client.TP931[29] = T1Client.T2205[27];
        T1Client.TP931[1] = T1Client.T2205[1];
        T1Client.TP931[2] = T1Client.T2205[2];
        // Line [3] is line [1] minus line [2] passed through CFindPos; line [7] is the CFindMin of
        // lines [3] and [6], so line [6] must be set first.
        T1Client.TP931[3] = MathUtil.CFindPos(T1Client.TP931[1] - T1Client.TP931[2]);
        T1Client.TP931[4] = T1Client.TP931.Sum(27,29);
        T1Client.TP931[5] = T1Client.T2205[5];
        T1Client.TP931[6] = MathUtil.CFindPos(T1Client.TP931[4] - T1Client.TP931[5]);
        T1Client.TP931[7] = MathUtil.CFindMin(T1Client.TP931[3],T1Client.TP931[6]);
        T1Client.TP931[11] = T1Client.T2205[11];
        T1Client.TP931[12] = T1Client.T2205[12];
        T1Client.TP931[13] = MathUtil.CFindPos(T1Client.TP931[11] - T1Client.TP931[12]);
        T1Client.TP931[14] = T1Client.T2205[10];
        T1Client.TP931[15] = T1Client.TP931.Sum(13,14);
        T1Client.TP931[16] = T1Client.T2205[15];
        T1Client.TP931[17] = T1Client.T2205[16];
        T1Client.TP931[18] = MathUtil.CFindPos(T1Client.TP931[16] - T1Client.TP931[17]);
        T1Client.TP931[19] = MathUtil.CFindMin(T1Client.TP931[15],T1Client.TP931[18]);
        T1Client.TP931.R[20] = MathUtil.CFindPos(T1Client.T2205[18] - T1Client.T2205[10]);
        T1Client.TP931[30] = T1Client.TP931[14];
        T1Client.TP931[31] = T1Client.TP931[20] + T1Client.TP931[30];
        T1Client.TP931[32] = T1Client.TP931[19];
        // Line [33] is a plain subtraction without CFindPos, so it is not passed through the clamp
        // the other differences use.
        T1Client.TP931[33] = T1Client.TP931[31] - T1Client.TP931[32];
        // TP9353's header mirrors TP931's, except that S[3] comes from TP1Calc.S[2].
        T1Client.TP9353[0] = TaxConstants.TaxYear;
        T1Client.TP9353.S[0] = T1Client.T1Info.S[4];
        T1Client.TP9353.S[1] = T1Client.T1Info.S[3];
        T1Client.TP9353.S[2] = T1Client.T1Info.S[1];
        T1Client.TP9353.S[3] = T1Client.TP1Calc.S[2];
        T1Client.TP9353.S[4] = T1Client.T1Info.S[10];
        T1Client.TP9353.S[5] = T1Client.T1Info.S[11];
        decimal SumContributionPreFeb;
        decimal SumContributionPostFeb;
        SumContributionPreFeb = 0m;
        SumContributionPostFeb = 0m;
        // Rows with B[0] equal to 4 add to the post-February sum and rows with B[0] equal to 1 are
        // skipped; every other row adds to the pre-February sum. For example, rows (4, 500), (1,
        // 300) and (0, 200) give 700 in line [1].
        for (int Index = 0; Index <= T1Client.T1RRSPContributionTable.GroupCount - 1; Index++) {
          if (T1Client.T1RRSPContributionTable[Index].B[0] == 4) {
            SumContributionPostFeb = SumContributionPostFeb + T1Client.T1RRSPContributionTable[Index].R[0];
          }
          else if (T1Client.T1RRSPContributionTable[Index].B[0] != 1) {
            SumContributionPreFeb = SumContributionPreFeb + T1Client.T1RRSPContributionTable[Index].R[0];
          }
        }
        T1Client.TP9353[1] = SumContributionPreFeb + SumContributionPostFeb;
        T1Client.TP9353[4] = T1Client.TP9353.Sum(2,3);
        T1Client.TP9353[5] = MathUtil.CFindPos(T1Client.TP9353[1] - T1Client.TP9353[4]);
        T1Client.TP9353[6] = MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T1RRSPDeduction[2],T1Client.T1RRSPDeduction[5]),MathUtil.CFindPos(T1Client.TP9353[5] - T1Client.T1RRSPDeduction[17] - T1Client.T1RRSPDeduction[18] - T1Client.T1RRSPDeduction[0]));
        // Line [9] totals lines [6] to [8], but this method sets only line [6] of those three.
        T1Client.TP9353[9] = T1Client.TP9353.Sum(6,8);
        T1Client.TP9353[10] = MathUtil.CFindPos(T1Client.TP9353[5] - T1Client.TP9353[9]);
        if (T1Client.T1RRSPDeduction[25] > 0) {
          T1Client.TP9353[18] = T1Client.T1RRSPDeduction[25];
        }
        else {
          T1Client.TP9353[18] = T1Client.T1RRSPDeduction[26];
        }


        if (T1Client.T1RRSPDeduction[77] > 0) {
          T1Client.TP9353[11] = T1Client.T1RRSPDeduction[77];
        }
        else {
          T1Client.TP9353[11] = T1Client.T1RRSPDeduction[78];
        }
        T1Client.TP9353[12] = T1Client.T1RRSPDeduction[56];
        T1Client.TP9353[17] = T1Client.T1RRSPDeduction[79];

        if (T1Client.TP1Calc.B[3] == 1 || T1Client.T1Info[6] != 0) {
          T1Client.TP9353[19] = T1Client.TP9353[18];
          T1Client.TP9353[14] = T1Client.TP9353[11];
        }
        else {
          T1Client.TP9353[19] = T1Client.T1RRSPDeduction[26];
          T1Client.TP9353[14] = T1Client.T1RRSPDeduction[78];
        }
        T1Client.TP9353[20] = T1Client.TP9353[12];
        T1Client.TP9353[15] = T1Client.TP9353[17];
        // Both final lines are differences passed through CFindPos: line [16] is line [14] less
        // line [15], and line [21] is line [19] less line [20].
        T1Client.TP9353[16] = MathUtil.CFindPos(T1Client.TP9353[14] - T1Client.TP9353[15]);
        T1Client.TP9353[21] = MathUtil.CFindPos(T1Client.TP9353[19] - T1Client.TP9353[20]);
      }
    }
  }
}
