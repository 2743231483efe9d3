/*
 * For each copy of the TP128 multi-form, these static routines copy figures from the matching T776
 * groups into the TP128 groups, derive full and shared totals, and split net income across the
 * rows of the owners table. CalcRentalPart1 fills the main TP128 fields, owner row 0 and
 * TP128Client fields 12 and 13. CoOwnershipNetIncome and PersonalTP128 derive TP128Client fields
 * 14 to 23 and later owners' amounts for a single copy. CalcRentalPart3 sets a flag, rebuilds the
 * TP128CCA table and copies up to two co-owner rows into fixed slots. CalcTP128Comparative reads
 * what the others last stored to build a comparative table. ShareRentalInfo aligns strings and
 * recipient tables between client and spouse copies.
 */
#region

using System;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;

#endregion

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, 
                              IGPClient, 
                              IGPClientTaxConstants, 
                              IGPClient4, 
                              IGPClient2, 
                              IClientT1013Batch, 
                              IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Each pair of amount fields keeps the whole T776 figure in the odd field and, in the next
    /// even field, the result of AssignR given the matching T776 field and that figure scaled by
    /// the share percentage held in field 2.
    /// </summary>
    public static void CalcTP1Business_CalcRentalPart1(T12011Client T1Client)
    {
      TSingleGroup tsingleGroup1;
      for (int index = 0; index < ((TMultiForm) T1Client.TP128).CopyCount; ++index)
      {
        TSingleGroup tsingleGroup2 = T1Client.TP128[index];
        // TP128Client, TP128Owners, T776IncomeTable, T776 and T776Client are all read at the same
        // copy index, so those multi-forms must have at least as many copies as TP128.
        TSingleGroup TP128Client = T1Client.TP128Client[index];
        TExpandingGroup tp1288Owner = T1Client.TP128Owners[index];
        tsingleGroup2[0] = TaxConstants.TaxYear;
        // B[3] is 1 only on the first copy and 0 on every other copy.
        if (index == 0)
          tsingleGroup2.B[3] = 1;
        else
          tsingleGroup2.B[3] = 0;
        TP128Client.S[0] = T1Client.T1Info.S[4];
        TP128Client.S[1] = T1Client.T1Info.S[3];
        TP128Client.S[2] = T1Client.T1Info.S[1];
        TExpandingGroup teg = T1Client.T776IncomeTable[index];
        // Only the first income row feeds the address and field 1; with no rows these fields keep
        // whatever they held before.
        if (teg.GroupCount > 0)
        {
          TSingleGroup tsingleGroup3 = teg[0];
          string HoldingString = tsingleGroup3.S[0];
          // The return value of GetAptNumber is discarded; only its change to HoldingString by ref
          // carries on, and what remains after GetAddressNumber goes to S[4].
          StrUtil.GetAptNumber(ref HoldingString);
          tsingleGroup2.S[3] = StrUtil.GetAddressNumber(ref HoldingString);
          tsingleGroup2.S[4] = HoldingString;
          tsingleGroup2.S[5] = tsingleGroup3.S[1];
          tsingleGroup2.S[6] = tsingleGroup3.S[2];
          tsingleGroup2.S[7] = tsingleGroup3.S[3];
          tsingleGroup2[1] = tsingleGroup3[0];
        }
        TSingleGroup T7761 = T1Client.T776[index];
        // tsingleGroup1 is read only when field 12 of TP128Client is set further down.
        tsingleGroup1 = T1Client.T776Client[index];
        tsingleGroup2.B[0] = T7761.B[0];
        tsingleGroup2[2] = T7761[32];
        tsingleGroup2[4] = T7761[1];
        tsingleGroup2[5] = T7761[2];
        tsingleGroup2.B[2] = T7761.B[3];
        // d is the share as a fraction, so a share of 40 gives 0.40; a pair with a whole amount of
        // 2,000 then gets a computed share of 800.
        decimal d = tsingleGroup2[2] / 100m;
        tsingleGroup2[8] = T7761[31];
        tsingleGroup2[9] = T7761[33];
        decimal Factor = MathUtil.CDollar(tsingleGroup2[9] * d);
        tsingleGroup2.AssignR(10, T7761, 34, Factor);
        tsingleGroup2[11] = T7761[35];
        Factor = MathUtil.CDollar(tsingleGroup2[11] * d);
        tsingleGroup2.AssignR(12, T7761, 36, Factor);
        tsingleGroup2[13] = T7761[37];
        Factor = MathUtil.CDollar(tsingleGroup2[13] * d);
        tsingleGroup2.AssignR(14, T7761, 38, Factor);
        tsingleGroup2[15] = T7761[39];
        Factor = MathUtil.CDollar(tsingleGroup2[15] * d);
        tsingleGroup2.AssignR(16, T7761, 40, Factor);
        tsingleGroup2[17] = T7761[41];
        Factor = MathUtil.CDollar(tsingleGroup2[17] * d);
        tsingleGroup2.AssignR(18, T7761, 42, Factor);
        tsingleGroup2[19] = T7761[47];
        Factor = MathUtil.CDollar(tsingleGroup2[19] * d);
        tsingleGroup2.AssignR(20, T7761, 48, Factor);
        tsingleGroup2[21] = T7761[49];
        Factor = MathUtil.CDollar(tsingleGroup2[21] * d);
        tsingleGroup2.AssignR(22, T7761, 50, Factor);
        tsingleGroup2[23] = T7761[51];
        Factor = MathUtil.CDollar(tsingleGroup2[23] * d);
        tsingleGroup2.AssignR(24, T7761, 52, Factor);
        tsingleGroup2[25] = T7761[55];
        Factor = MathUtil.CDollar(tsingleGroup2[25] * d);
        tsingleGroup2.AssignR(26, T7761, 56, Factor);
        // Line 27 grosses the share T7761[43] back up to the whole property by dividing by the
        // share. Example: 600 at a share of 40 gives 600 / 0.40 = 1,500 here, and line 28 then
        // takes 600. At a zero share the divisor is zero and CSafeDivide handles it.
        tsingleGroup2[27] = MathUtil.CDollar(MathUtil.CSafeDivide(T7761[43], d));
        tsingleGroup2[28] = MathUtil.CDollar(tsingleGroup2[27] * d);
        tsingleGroup2[29] = T7761[45];
        Factor = MathUtil.CDollar(tsingleGroup2[29] * d);
        tsingleGroup2.AssignR(30, T7761, 46, Factor);
        tsingleGroup2[31] = T7761[53];
        Factor = MathUtil.CDollar(tsingleGroup2[31] * d);
        tsingleGroup2.AssignR(32, T7761, 54, Factor);
        TExpandingGroup tTeg56 = T1Client.TP128OtherExpenses[index];
        // The helper scales each T776 other-expense row by d into the TP128 table, whose columns 0
        // and 1 are then added into the totals below.
        CalcTP1Business_ShareOtherIncomeOrExpenses(T1Client.T776OtherExpenses[index], tTeg56, d);
        tsingleGroup2[33] = tsingleGroup2.NCSum(27, 29, 31) + tTeg56.SumSlips(0);
        tsingleGroup2[34] = tsingleGroup2.NCSum(28, 30, 32) + tTeg56.SumSlips(1);
        // A positive total of 33 gets a description: the text of the single table row when that
        // row alone matches both totals, otherwise the miscellaneous resource string; zero or
        // negative clears it.
        if (decimal.Compare(tsingleGroup2[33], decimal.Zero) > 0)
        {
          if (tTeg56.GroupCount == 1 && tsingleGroup2[33] == tTeg56.SumSlips(0) && tsingleGroup2[34] == tTeg56.SumSlips(1))
            tsingleGroup2.S[17] = ((TSingleGroup) tTeg56[0]).S[0];
          else
            tsingleGroup2.S[17] = T1Client.ResourceStrings[T12011Main.mstMiscellaneous];
        }
        else
          tsingleGroup2.S[17] = string.Empty;
        // Field 35 totals the whole amounts, 36 the shares, 37 their difference and 38 is field 8
        // less 37. Example: 10,000 in field 8, 3,000 in 35 and 1,500 in 36 give 1,500 in 37 and
        // 8,500 in 38.
        tsingleGroup2[35] = tsingleGroup2.NCSum(9, 11, 13, 15, 17, 19, 21, 23, 25, 33);
        tsingleGroup2[36] = tsingleGroup2.NCSum(10, 12, 14, 16, 18, 20, 22, 24, 26, 34);
        tsingleGroup2[37] = tsingleGroup2[35] - tsingleGroup2[36];
        tsingleGroup2[38] = tsingleGroup2[8] - tsingleGroup2[37];
        // Owner row 0 is read without checking GroupCount. When B[2] is 1 and its percentage is
        // below 100, R[1] is field 38 times that percentage, so 8,500 at 60 gives 5,100; otherwise
        // it takes field 38 whole.
        if (tsingleGroup2.B[2] == 1 && decimal.Compare(((TSingleGroup) tp1288Owner[0]).R[0], 100m) < 0)
          ((TSingleGroup) tp1288Owner[0]).R[1] = MathUtil.CDollar(tsingleGroup2[38] * (((TSingleGroup) tp1288Owner[0]).R[0] / 100m));
        else
          ((TSingleGroup) tp1288Owner[0]).R[1] = tsingleGroup2[38];
        if (tsingleGroup2.B[2] != 0)
          TP128Client[12] = tsingleGroup1[12];
        else
          TP128Client[12] = decimal.Zero;
        // Field 13 is owner row 0's amount less field 12, which stays zero when B[2] is 0.
        TP128Client[13] = ((TSingleGroup) tp1288Owner[0]).R[1] - TP128Client[12];
      }
    }

    /// <summary>
    /// When no spouse is passed, each copy's recipient table just gets a blank line built from the
    /// same column arrays used for sharing.
    /// </summary>
    public static void CalcTP1Business_ShareRentalInfo(T12011Client T1Client, T12011Client T1Spouse)
    {
      for (int index = 0; index < ((TMultiForm) T1Client.TP128).CopyCount; ++index)
      {
        if (T1Spouse != null)
        {
          TSingleGroup Share32;
          TExpandingGroup ThisOwners;
          TSingleGroup Share31;
          TExpandingGroup OtherOwners;
          // Bit 64 of the spouse copy's combination changes decides whether the spouse's or the
          // client's groups take the first argument positions in the share calls below.
          if (((int) ((TMultiForm) T1Spouse.TP128).CombinationChanges(index) & 64) != 0)
          {
            Share32 = T1Spouse.TP128[index];
            ThisOwners = T1Spouse.TP1086RecipientTable[index];
            Share31 = T1Client.TP128[index];
            OtherOwners = T1Client.TP1086RecipientTable[index];
          }
          else
          {
            Share32 = T1Client.TP128[index];
            ThisOwners = T1Client.TP1086RecipientTable[index];
            Share31 = T1Spouse.TP128[index];
            OtherOwners = T1Spouse.TP1086RecipientTable[index];
          }
          T1TaxUtil.SpouseShare2Strings(Share32, 8, Share31, 8);
          T1TaxUtil.SpouseShare2Strings(Share32, 9, Share31, 9);
          T1TaxUtil.SpouseShare2Strings(Share32, 10, Share31, 10);
          // new int[1] is the one-element array {0}; the second array lists columns 0 to 4 and the
          // third is empty.
          StructUtil.Share2ExpandingGroups(ThisOwners, OtherOwners, new int[1], new int[5]
          {
            0,
            1,
            2,
            3,
            4
          }, new int[0]);
        }
        else
        {
          T1Client.TP1086RecipientTable[index].AddBlankLine(new int[1], new int[5]
          {
            0,
            1,
            2,
            3,
            4
          }, new int[0]);
        }
      }
    }

    /// <summary>
    /// Row 0 of the comparative table holds the current copy's rounded figures, while rows 1 to 4
    /// take B[1] and R[0] from T7765Year and have their derived columns recomputed from the values
    /// already stored in them.
    /// </summary>
    public static void CalcTP1Business_CalcTP128Comparative(T12011Client T1Client)
    {
      for (int index = 0; index < ((TMultiForm) T1Client.TP1285Year).CopyCount; ++index)
      {
        TExpandingGroup fiveYear = T1Client.TP1285Year[index];
        TSingleGroup tp128 = T1Client.TP128[index];
        TExpandingGroup T776Income = T1Client.T776IncomeTable[index];
        TExpandingGroup owners = T1Client.TP128Owners[index];
        TExpandingGroup otherExpenses = T1Client.TP128OtherExpenses[index];
        TSingleGroup TP128Client = T1Client.TP128Client[index];
        TSingleGroup TP128Comparative = T1Client.TP128Comparative[index];
        // A license B[0] of 0 gives the three-year titles; any other value gives the five-year
        // titles.
        if (T1Client.T1License.B[0] == 0)
        {
          TP128Comparative.S[0] = "TP128 - 3 Year Comparative";
          TP128Comparative.S[1] = "TP128 - Comparatif 3 années";
        }
        else
        {
          TP128Comparative.S[0] = "TP128 - 5 Year Comparative";
          TP128Comparative.S[1] = "TP128 - Comparatif 5 années";
        }
        // CheckGroup is called on a row before it is indexed below, here row 0 and in the later
        // loop rows 1 to 4.
        fiveYear.CheckGroup(0);
        T776Income.CheckGroup(0);
        ((TSingleGroup) fiveYear[0]).S[0] = tp128.S[3] + " " + tp128.S[4] + " " + tp128.S[5]  + " " + tp128.S[6] + " " + tp128.S[7].Trim();
        ((TSingleGroup) fiveYear[0]).B[1] = tp128.B[2];
        ((TSingleGroup) fiveYear[0]).R[0] = ((TSingleGroup) owners[0]).R[0];
        ((TSingleGroup) fiveYear[0]).R[1] = MathUtil.CRound(tp128[8]);
        // The loop copies the nine odd fields 9, 11 up to 25 into R[2] to R[10].
        int expenseField = 9;
        for (int index1 = 2; index1 <= 10; ++index1)
        {
          ((TSingleGroup) fiveYear[0]).R[index1] = MathUtil.CRound(tp128[expenseField]);
          expenseField += 2;
        }
        // R[11] adds column 0 of every other-expense row to fields 27, 29 and 31, the same parts
        // as field 33, but rounds only the final sum.
        decimal otherExpensesTotal = 0m;
        int index2 = 0;
        int lastRow = otherExpenses.GroupCount - 1;
        while (index2 <= lastRow)
        {
          otherExpensesTotal += ((TSingleGroup) otherExpenses[index2]).R[0];
          checked { ++index2; }
        }
        ((TSingleGroup) fiveYear[0]).R[11] = MathUtil.CRound(otherExpensesTotal + tp128[27] + tp128[29] + tp128[31]);
        // R[12] to R[15] take fields 35 to 38 in order.
        int sourceField = 35;
        for (int index1 = 12; index1 <= 15; ++index1)
        {
          ((TSingleGroup) fiveYear[0]).R[index1] = MathUtil.CRound(tp128[sourceField]);
          checked { ++sourceField; }
        }
        ((TSingleGroup) fiveYear[0]).R[16] = MathUtil.CRound(((TSingleGroup) owners[0]).R[1]);
        ((TSingleGroup) fiveYear[0]).R[17] = MathUtil.CRound(TP128Client[12]);
        ((TSingleGroup) fiveYear[0]).R[18] = MathUtil.CRound(TP128Client[13]);
        ((TSingleGroup) fiveYear[0]).R[19] = MathUtil.CRound(TP128Client[14]);
        ((TSingleGroup) fiveYear[0]).R[20] = MathUtil.CRound(TP128Client[16]);
        ((TSingleGroup) fiveYear[0]).R[21] = MathUtil.CRound(TP128Client[17]);
        ((TSingleGroup) fiveYear[0]).R[22] = MathUtil.CRound(TP128Client[19]);
        ((TSingleGroup) fiveYear[0]).R[23] = MathUtil.CRound(TP128Client[20]);
        ((TSingleGroup) fiveYear[0]).R[24] = MathUtil.CRound(TP128Client[21]);
        ((TSingleGroup) fiveYear[0]).R[25] = MathUtil.CRound(TP128Client[22]);
        ((TSingleGroup) fiveYear[0]).R[26] = MathUtil.CRound(TP128Client[23]);
        ((TSingleGroup) fiveYear[0]).R[27] = MathUtil.CRound(TP128Client[30]);
        // Each prior row runs the same chain as the current year: R[12] sums R[2] to R[11], R[14]
        // is R[12] less R[13], and R[15] is R[1] less R[14].
        for (int index1 = 1; index1 <= 4; ++index1)
        {
          fiveYear.CheckGroup(index1);
          ((TSingleGroup) fiveYear[index1]).B[1] = ((TSingleGroup) T1Client.T7765Year[index][index1]).B[1];
          ((TSingleGroup) fiveYear[index1]).R[0] = ((TSingleGroup) T1Client.T7765Year[index][index1]).R[0];
          ((TSingleGroup) fiveYear[index1]).R[12] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).Sum(2, 11));
          ((TSingleGroup) fiveYear[index1]).R[14] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).R[12] - ((TSingleGroup) fiveYear[index1]).R[13]);
          ((TSingleGroup) fiveYear[index1]).R[15] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).R[1] - ((TSingleGroup) fiveYear[index1]).R[14]);
          // With B[1] of 0 the row keeps R[15] whole; otherwise it takes the R[0] percentage, so
          // 4,000 at 25 gives 1,000.
          if (((TSingleGroup) fiveYear[index1]).B[1] == 0)
            ((TSingleGroup) fiveYear[index1]).R[16] = ((TSingleGroup) fiveYear[index1]).R[15];
          else
            ((TSingleGroup) fiveYear[index1]).R[16] = MathUtil.CRound(MathUtil.CSafeDivide(((TSingleGroup) fiveYear[index1]).R[15] * ((TSingleGroup) fiveYear[index1]).R[0], 100m));
          ((TSingleGroup) fiveYear[index1]).R[18] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).R[16] - ((TSingleGroup) fiveYear[index1]).R[17]);
          ((TSingleGroup) fiveYear[index1]).R[21] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).NCSum(18, 19) - ((TSingleGroup) fiveYear[index1]).R[20]);
          ((TSingleGroup) fiveYear[index1]).R[23] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).R[21] - ((TSingleGroup) fiveYear[index1]).R[22]);
          // This test uses the opposite value: B[1] of 1 keeps R[23] whole, and any other value
          // prorates it by R[0].
          if (((TSingleGroup) fiveYear[index1]).B[1] == 1)
            ((TSingleGroup) fiveYear[index1]).R[24] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).R[23]);
          else
            ((TSingleGroup) fiveYear[index1]).R[24] = MathUtil.CRound(MathUtil.CSafeDivide(((TSingleGroup) fiveYear[index1]).R[23] * ((TSingleGroup) fiveYear[index1]).R[0], 100m));
          ((TSingleGroup) fiveYear[index1]).R[26] = MathUtil.CRound(((TSingleGroup) fiveYear[index1]).R[24] - ((TSingleGroup) fiveYear[index1]).R[25]);
        }
        // Row 0's B[0] becomes 1 only when some prior row has a nonzero R[1] or R[12].
        bool hasPriorYear = false;
        for (int index1 = 1; index1 <= 4; ++index1)
        {
          if (decimal.Compare(((TSingleGroup) fiveYear[index1]).R[1], decimal.Zero) != 0 | decimal.Compare(((TSingleGroup) fiveYear[index1]).R[12], decimal.Zero) != 0)
          {
            hasPriorYear = true;
            break;
          }
        }
        if (hasPriorYear)
          ((TSingleGroup) fiveYear[0]).B[0] = 1;
        else
          ((TSingleGroup) fiveYear[0]).B[0] = 0;
      }
    }

    /// <summary>
    /// This runs per copy and reads TP128 field 8, TP128Client fields 20 and 23 and owner row 0, so
    /// it works on the values those fields last held.
    /// </summary>
    public static void CalcTP1Business_CalcRentalPart3(T12011Client T1Client)
    {
      for (int index1 = 0; index1 < ((TMultiForm) T1Client.TP128).CopyCount; ++index1)
      {
        TSingleGroup TP128_0 = T1Client.TP128[index1];
        TSingleGroup TP128Client = T1Client.TP128Client[index1];
        TExpandingGroup TP128Owner = T1Client.TP128Owners[index1];
        // B[4] is 1 only when TP1Calc.B[2] is positive, one of TP128 field 8 or TP128Client fields
        // 20 or 23 is nonzero, and owner row 0 has a positive percentage.
        TP128_0.B[4] = Convert.ToByte((T1Client.TP1Calc.B[2] > 0) && ((decimal.Compare(TP128_0[8], decimal.Zero) != 0) || (decimal.Compare(TP128Client[23], decimal.Zero) != 0) || (decimal.Compare(TP128Client[20], decimal.Zero) != 0)) && (decimal.Compare(((TSingleGroup)TP128Owner[0]).R[0], decimal.Zero) > 0));
        TExpandingGroup TP128CCA = T1Client.TP128CCA[index1];
        // The table is emptied first, so AddCCAToTable fills it from the current CCA classes each
        // time.
        TP128CCA.GroupCount = 0;
        CalcTP1Business_AddCCAToTable(TP128CCA, T1Client.T776CCAClass[index1], false);
        // When owner row 1 has a positive percentage, rows 1 and 2 fill the two co-owner slots;
        // otherwise row 1 is skipped and rows 2 and 3 fill them, and a slot without a row is
        // cleared and its percentage set to zero.
        if (TP128Owner.GroupCount > 1 && decimal.Compare(((TSingleGroup) TP128Owner[1]).R[0], decimal.Zero) > 0)
        {
          TP128_0.S[11] = ((TSingleGroup) TP128Owner[1]).S[0];
          TP128_0.S[12] = ((TSingleGroup) TP128Owner[1]).S[1];
          TP128_0.S[13] = ((TSingleGroup) TP128Owner[1]).S[3];
          TP128_0[6] = ((TSingleGroup) TP128Owner[1]).R[0];
          if (TP128Owner.GroupCount > 2)
          {
            TP128_0.S[14] = ((TSingleGroup) TP128Owner[2]).S[0];
            TP128_0.S[15] = ((TSingleGroup) TP128Owner[2]).S[1];
            TP128_0.S[16] = ((TSingleGroup) TP128Owner[2]).S[3];
            TP128_0[7] = ((TSingleGroup) TP128Owner[2]).R[0];
          }
          else
          {
            TP128_0.ClearStrings(14, 15, 16);
            TP128_0[7] = decimal.Zero;
          }
        }
        else
        {
          if (TP128Owner.GroupCount > 2)
          {
            TP128_0.S[11] = ((TSingleGroup) TP128Owner[2]).S[0];
            TP128_0.S[12] = ((TSingleGroup) TP128Owner[2]).S[1];
            TP128_0.S[13] = ((TSingleGroup) TP128Owner[2]).S[3];
            TP128_0[6] = ((TSingleGroup) TP128Owner[2]).R[0];
          }
          else
          {
            TP128_0.ClearStrings(11, 12, 13);
            TP128_0[6] = decimal.Zero;
          }
          if (TP128Owner.GroupCount > 3)
          {
            TP128_0.S[14] = ((TSingleGroup) TP128Owner[3]).S[0];
            TP128_0.S[15] = ((TSingleGroup) TP128Owner[3]).S[1];
            TP128_0.S[16] = ((TSingleGroup) TP128Owner[3]).S[3];
            TP128_0[7] = ((TSingleGroup) TP128Owner[3]).R[0];
          }
          else
          {
            TP128_0.ClearStrings(14, 15, 16);
            TP128_0[7] = decimal.Zero;
          }
        }
      }
    }

    /// <summary>
    /// Works on copy ACopyNo of Changed; the client and spouse are only passed through to
    /// TP1CCAPart2, which may update MaximumCCA by ref, while TerminalLossAuto and RecaptureAuto
    /// are only read here.
    /// </summary>
    public static void CalcTP1Business_CalcRentalPart2_CoOwnershipNetIncome(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, int ACopyNo, ref decimal MaximumCCA, ref decimal TerminalLossAuto, ref decimal RecaptureAuto)
    {
      decimal num2;
      TSingleGroup tsingleGroup1 = Changed.TP128[ACopyNo];
      TSingleGroup tsingleGroup2 = Changed.TP128Client[ACopyNo];
      TSingleGroup tsingleGroup3 = Changed.TP128CCASummary[ACopyNo];
      TExpandingGroup tTeg101 = Changed.TP128CCATable[ACopyNo];
      TSingleGroup tsingleGroup4 = Changed.T776Client[ACopyNo];
      TExpandingGroup tp128Owners = Changed.TP128Owners[ACopyNo];
      decimal Recapture;
      // Recapture is computed only when the owners table has a first row with a positive
      // percentage; otherwise it is zero.
      if (tp128Owners.GroupCount > 0 && decimal.Compare(((TSingleGroup) tp128Owners[0]).PeekR(0), decimal.Zero) > 0)
      {
        Recapture = CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, tsingleGroup3, Changed.T776CCAClass[ACopyNo], Changed.TP128CCATable[ACopyNo], null, null, null, tsingleGroup1[4], tsingleGroup1[5], ref MaximumCCA, 1);
      }
      else
      {
        Recapture = 0m;
      }
      CalcTP1Business_AddCCAToTable(tTeg101, Changed.T776CCAClass[ACopyNo], false);
      tsingleGroup3[9] = T1TaxUtil.SumTP80CCA(Changed.TP128CCATable[ACopyNo], false);
      FinishAssetList(T1Client, Changed.T776CCAAsset[ACopyNo], Changed.TP128AssetList[ACopyNo], Changed.T776CCAClass[ACopyNo], 37, true);
      decimal num = Changed.T776CCAClass[ACopyNo].SumSlips(35);
      decimal num1 = Changed.T776CCAClass[ACopyNo].SumSlips(36);
      // Example: field 13 of 10,000, class total 400 and RecaptureAuto 100 give 500 in 14 and
      // 10,500 in 15; with 200 in 16, fields 17 and 18 both get 10,300, and a Recapture of 1,200
      // in 19 and 29 leaves 9,100 in 20.
      tsingleGroup2[14] = num + RecaptureAuto;
      tsingleGroup2[15] = tsingleGroup2.Sum(13, 14);
      tsingleGroup2[16] = num1 + TerminalLossAuto;
      StructUtil.Assign2Values(tsingleGroup2, 17, tsingleGroup2, 18, tsingleGroup2[15] - tsingleGroup2[16]);
      StructUtil.AssignValues(new StructUtil.TValueRef[2]
      {
        StructUtil.ValueRef(tsingleGroup2, 19),
        StructUtil.ValueRef(tsingleGroup2, 29)
      }, Recapture);
      tsingleGroup2[20] = tsingleGroup2[18] - tsingleGroup2[19];
      // Field 21 is field 20 at owner row 0's percentage, 9,100 at 50 giving 4,550, except that
      // B[2] of 1 sets it to zero; field 23 then subtracts T776Client field 20.
      if (tsingleGroup1.B[2] != 1)
      {
        num2 = MathUtil.CDollar(tsingleGroup2[20] * (((TSingleGroup) tp128Owners[0]).R[0] / 100m));
      }
      else
      {
        num2 = 0m;
      }
      tsingleGroup2[21] = num2;
      tsingleGroup2[22] = tsingleGroup4[20];
      tsingleGroup2[23] = tsingleGroup2[21] - tsingleGroup2[22];
      // Every owner row after the first gets field 38 at its own percentage, so 8,500 at 25 gives
      // 2,125; row 0 is left as CalcRentalPart1 set it.
      for (int Indx = tp128Owners.GroupCount - 1; Indx >= 1; --Indx)
      {
        TSingleGroup TP128Owner = tp128Owners[Indx];
        TP128Owner[1] = MathUtil.CDollar(tsingleGroup1[38] * TP128Owner[0] / 100m);
      }
      // B[0] is 1 when field 9 is nonzero or the CCA table has any rows.
      tsingleGroup3.B[0] = Convert.ToByte((decimal.Compare(tsingleGroup3[9], decimal.Zero) != 0) || (tTeg101.GroupCount > 0));
    }

    /// <summary>
    /// Unlike the co-ownership path, field 21 is always prorated by owner row 0, field 22 is
    /// T776Client R[20] less R[50], and owner row 1 is prorated from field 20 rather than field 38;
    /// rows 0 and 1 must both exist.
    /// </summary>
    public static void CalcTP1Business_CalcRentalPart2_PersonalTP128(T12011Client T1Client, TSingleGroup ATP128Client, TExpandingGroup ATP128Owners, TSingleGroup AT776Client, int ACopyNo)
    {
      ATP128Client[21] = MathUtil.CDollar(ATP128Client[20] * (((TSingleGroup) ATP128Owners[0]).R[0] / 100m));
      ATP128Client.R[22] = AT776Client.R[20] - AT776Client.R[50];
      ATP128Client[23] = ATP128Client[21] - ATP128Client[22];
      ((TSingleGroup) ATP128Owners[1]).R[1] = MathUtil.CDollar(ATP128Client[20] * ((TSingleGroup) ATP128Owners[1]).R[0] / 100m);
    }
  }
}
