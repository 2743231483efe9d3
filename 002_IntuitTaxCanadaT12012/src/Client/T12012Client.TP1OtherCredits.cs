// The 2012 copy of 001's T12011Client.TP1OtherCredits.cs (Quebec schedule O, other credits, RL-17, RL-10, income tax part II):
// these are typed on T12012Client, whose groups they read, so 001's, typed on T12011Client, cannot serve.
using System;
using System.Collections;

using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
  /// <summary>
  /// Summary for T12012Client
  /// </summary>
  public partial class T12012Client : T1Client,
    IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch,
    IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Fills the dependant-expenses schedule: the spouse line first, then up to two dependant
    /// lines, then family income and the credit. When there is a spouse line, only one dependant
    /// line is added, so the table never holds more than two lines.
    /// </summary>
    public static void CalcTP1ScheduleO(T12012Client T1Client, T12012Client T1Spouse)
    {
      // The table must hold at least one line, because the code below reads the fields of line 0
      // even when nothing was filled in.
      if (T1Client.TP1SOTableA.GroupCount < 1)
      {
        T1Client.TP1SOTableA.GroupCount = 1;
      }

      // Set the Dependant Table Line Item indicating whether the dependant individually qualifies for
      // an Elibible Dependant Credit. 
      T1Client.T1DependantTable.CheckGroup(0); // Must be performed before calls to FindAge.

      int iLoopIndex = 0;
      for (; iLoopIndex < T1Client.T1DependantTable.GroupCount; iLoopIndex++)
      {
        // Age is measured at the end of the tax year. A dependant born during the year is
        // therefore age 0, which makes B[11] skipped and cleared.
        decimal iDepAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1DependantTable[iLoopIndex].R[1]);
        // <18 years
        if (iDepAge < 18)
        {
          // Dependants under 18 cannot set B[11]. Clearing it to 0 also keeps them out of the
          // first search loop below.
          T1Client.T1DependantTable[iLoopIndex].AndOrBF(11, ~(FieldFlags.Updated | FieldFlags.Exclude), FieldFlags.Skip);
          T1Client.T1DependantTable[iLoopIndex].B[11] = 0;
        }
        else
        {
          // At 18 or older the skip flag is removed so B[11] can be entered again; the existing
          // value is left as it is.
          T1Client.T1DependantTable[iLoopIndex].AndOrBF(11, ~FieldFlags.Skip, FieldFlags.None);
        }
      }

      // Find Youngest Eligible Dependant
      TSingleGroup YoungestEligibleDependant = null;
      TSingleGroup SecondYoungestEligibleDependant = null;
      decimal YoungestAge = -1;
      decimal SecondYoungestAge = -1;
      int intIndexYoungest = -1;
      // Takes the first two rows with B[11] == 1 in table order, not by age, even though the
      // variables are named "youngest".
      for (iLoopIndex = 0; iLoopIndex < T1Client.T1DependantTable.GroupCount; iLoopIndex++)
      {
        if (T1Client.T1DependantTable[iLoopIndex].B[11] == 1)
        {
          if (YoungestEligibleDependant == null)
          {
            YoungestEligibleDependant = T1Client.T1DependantTable[iLoopIndex];
            YoungestAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, YoungestEligibleDependant[1]);
            intIndexYoungest = iLoopIndex; // Index to offset Line Item searching.
          }
          else if (SecondYoungestEligibleDependant == null)
          {
            SecondYoungestEligibleDependant = T1Client.T1DependantTable[iLoopIndex];
            SecondYoungestAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, SecondYoungestEligibleDependant[1]);
            break;
          }
        }
      }

      // If there is no Eligible Dependant then find the youngest and second youngest dependant.
      if ((YoungestEligibleDependant == null) || (SecondYoungestEligibleDependant == null))
      {
        // Tops up any free slot from rows with B[3] == 1. Only the row picked by the first loop is
        // skipped. If the second loop finds a second eligible row that was never picked, it cannot
        // be taken twice, because the first loop would already have filled both slots.
        for (iLoopIndex = 0; iLoopIndex < T1Client.T1DependantTable.GroupCount; iLoopIndex++)
        {
          if (iLoopIndex == intIndexYoungest) // Dependant already marked by previous loop.
          {
            continue;
          }

          if (T1Client.T1DependantTable[iLoopIndex].B[3] == 1) // If dependant
          {
            if (YoungestEligibleDependant == null)
            {
              YoungestEligibleDependant = T1Client.T1DependantTable[iLoopIndex];
              YoungestAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, YoungestEligibleDependant[1]);
            }
            else if (SecondYoungestEligibleDependant == null)
            {
              SecondYoungestEligibleDependant = T1Client.T1DependantTable[iLoopIndex];
              SecondYoungestAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, SecondYoungestEligibleDependant[1]);
              break;
            }
          }
        }
      }

      // Each time a line is written, this count is the index of the next line to write in
      // TP1SOTableA.
      int TableLineItemCount = 0; // Keeps track of EDC populated Schedule O Table Line Items.

      // Populate Schedule O Table Line Item with Spousal Relation.
      if (T1Client.T1Info.B[42]==1 || ((T1Spouse != null) && (T1Spouse.TP1[113] > 0) || (T1Client.Schedule2[32] > 0)))
      {
        // Excluding these fields keeps the spouse values written below from being treated as user
        // entries.
        T1Client.TP1SOTableA[TableLineItemCount].AndOrSF(0, ~FieldFlags.None, FieldFlags.Exclude);
        T1Client.TP1SOTableA[TableLineItemCount].AndOrSF(1, ~FieldFlags.None, FieldFlags.Exclude);
        T1Client.TP1SOTableA[TableLineItemCount].AndOrSF(2, ~FieldFlags.None, FieldFlags.Exclude);
        T1Client.TP1SOTableA[TableLineItemCount].AndOrSF(3, ~FieldFlags.None, FieldFlags.Exclude);
        T1Client.TP1SOTableA[TableLineItemCount].AndOrRF(0, ~FieldFlags.None, FieldFlags.Exclude);
        T1Client.TP1SOTableA[TableLineItemCount].S[0] = T1Client.ResourceStrings[T12012Main.mstSpouse];
        T1Client.TP1SOTableA[TableLineItemCount].B[1] = EDIRelation[21]; // Relation Type Spouse
        T1Client.TP1SOTableA[TableLineItemCount].S[1] = T1Client.T1Info.S[24]; // First Name
        T1Client.TP1SOTableA[TableLineItemCount].S[2] = T1Client.T1Info.S[23]; // Last Name
        T1Client.TP1SOTableA[TableLineItemCount].S[3] = T1Client.T1Info.S[21]; // SIN
        T1Client.TP1SOTableA[TableLineItemCount][0] = T1Client.T1Info[1]; // Birthdate
        TableLineItemCount++;
      }

      // Populate Schedule O Table Line Item with Youngest (and second Youngest) Eligible Dependants.
      if(YoungestEligibleDependant != null)
      {
        // The group count must be raised before the new index is used, so the line exists when it
        // is written.
        T1Client.TP1SOTableA.GroupCount = TableLineItemCount + 1;
        CalcTP1ScheduleO_PopulateEligibleDependant(T1Client, YoungestEligibleDependant,
          T1Client.TP1SOTableA[TableLineItemCount], YoungestAge);
        TableLineItemCount++;

        // With a spouse line already in row 0, the count is 2 at this point, so the second
        // dependant is left out and the table stays at two lines.
        if (SecondYoungestEligibleDependant != null &&
          TableLineItemCount < 2)
        {
          T1Client.TP1SOTableA.GroupCount = TableLineItemCount + 1;
          CalcTP1ScheduleO_PopulateEligibleDependant(T1Client, SecondYoungestEligibleDependant,
            T1Client.TP1SOTableA[TableLineItemCount],SecondYoungestAge);
          TableLineItemCount++;
        }
      }

      // Drop any lines left over from an earlier calculation, keeping at least one line.
      T1Client.TP1SOTableA.GroupCount = Math.Max(TableLineItemCount, 1);

      // The printing flag is set only when the table has more than one line, for example spouse
      // plus dependant, or two dependants.
      T1Client.TP1SOPrinting.B[0] = Convert.ToByte(T1Client.TP1SOTableA.GroupCount > 1);

      // Following lines added to reflect bankruptcy information in schedule O
      T1Client.TP1SO[1] = T1Client.TP1[68]+ T1Client.Bankrupt[30];

      // In married status 2 with no linked spouse return, T1Info[8] is taken as the spouse's
      // income.
      if (T1Client.TP1.B[4] == 2) // If Marital status is married
      {
        // if a spouse exists, we must use his/her income.
        // if no spouse exists, but amount is married (such as deceased or differing calendar years, in which case there
        // is no spouse to get), then use our clients. Any mismatch will be caught on upload.

        if (T1Spouse != null)
        {
          T1Client.TP1SO[2] = T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
        }
        else
        {
          T1Client.TP1SO[2] = T1Client.T1Info[8];
        }


      }
      else // for all others (single, widowed, divorced, and legally separated) there is no spouse.
      {
        T1Client.TP1SO[2] = 0;
      }

      // Line 3 = Line 1 + Line 2
      T1Client.TP1SO[3] = T1Client.TP1SO.Sum(1, 2);
      T1Client.TP1SO[4] = TaxConstants.TP1ScheduleOFamilyRevenueThreshold;
      // The income above the threshold is written both to line 5 and to line 9. For example,
      // 60,000 against a 50,000 threshold gives 10,000; below the threshold it floors at 0.
      StructUtil.Assign2Values(T1Client.TP1SO, 5, T1Client.TP1SO, 9, MathUtil.CFindPos(T1Client.TP1SO[3] - T1Client.TP1SO[4]));

      T1Client.TP1SO.R[7] = TaxConstants.TP1ScheduleOPercentageOfExpenses;

      // The credit is computed only when line 0 has a relation, a first name, a last name and a
      // birthdate. Otherwise lines 8, 10 and 11 are cleared, so an earlier result does not stay.
      if (!(T1Client.TP1SOTableA[0].S[0] == ""
        || T1Client.TP1SOTableA[0].S[1] == ""
        || T1Client.TP1SOTableA[0].S[2] == ""
        || T1Client.TP1SOTableA[0][0] <= 0))
      {
        // The expenses are capped at the threshold, multiplied by the percentage in line 7, and
        // rounded to whole dollars. Line 11 is that amount reduced by line 10, never below 0.
        T1Client.TP1SO[8] = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CFindMin(T1Client.TP1SO[6],
          TaxConstants.TP1ScheduleOExpensesThreshold),T1Client.TP1SO[7],100));
        T1Client.TP1SO[10] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1SO[9],
          TaxConstants.TP1ScheduleOPercentageOfNetFamilyIncome, 100));
        T1Client.TP1SO[11] = MathUtil.CFindPos(T1Client.TP1SO[8] - T1Client.TP1SO[10]);
      }
      else
      {
        T1Client.TP1SO.ClearReals(new int[] {8,10,11});
      }
    }

    #region T1_TP1_Credits
    /// <summary>
    /// Runs only for an economic return. This method reads TP1SO[11], so CalcTP1ScheduleO must run
    /// before it.
    /// </summary>
    public static void CalcTP1OtherCredits(T12012Client T1Client)
    {
      if (T1Client.TP1Calc.B[2] > 0) // if economic return
      {
        T1Client.TP1OtherCredits[9] = T1Client.RL1Summary[20];
        T1Client.TP1OtherCredits[10] = T1Client.RL2Summary[10];
        T1Client.TP1OtherCredits[11] = SumRL15Table(T1Client, 32);
        T1Client.TP1OtherCredits[12] = T1Client.RL25Summary[10];
        T1Client.TP1OtherCredits[13] = T1Client.T4AOAS[4];
        T1Client.TP1OtherCredits[14] = T1Client.RL6Summary[2];
        StructUtil.Assign2Values(T1Client.TP1OtherCredits, 15, T1Client.TP1, 180,
          T1Client.TP1OtherCredits.Sum(9, 14) + T1Client.TP1OtherCrTotalTaxDeductedTable.SumSlips(0));

        // A blank line is added after the table has been summed, so the total above does not
        // depend on that line.
        T1Client.TP1OtherCrTotalTaxDeductedTable.AddBlankLine(new int[1], new int[1], new int[0]);

        ArrayList bankruptStatuses = new ArrayList(new[]{BankruptStatus.BankruptOrTransferringToStudent});
        if (!bankruptStatuses.Contains(((BankruptStatus)T1Client.Bankrupt.B[1])))
        {
          T1Client.TP1OtherCredits[18] = T1Client.TP1ScheduleB[31];
        }
        else
        {
          T1Client.TP1OtherCredits[18] = 0;
        }
        T1Client.TP1OtherCredits[19] = T1Client.TP1ScheduleH[22] + T1Client.TP1ScheduleH[57];
        T1Client.TP1OtherCredits[20] = T1Client.TP10299[16];
        // 17.5% of the RL15 total for field 33. For example, 1,000 gives 175.
        T1Client.TP1OtherCredits[37] = SumRL15Table(T1Client, 33) * 0.175m;
        T1Client.TP1OtherCredits[21] = T1Client.TP1OtherCredits.NCSum(new[] { 37, 38 });
        T1Client.TP1OtherCredits[22] = T1Client.TP1ScheduleE[32];
        T1Client.TP1OtherCredits[23] = T1Client.TP1029863[12];
        T1Client.TP1OtherCreditsInstallmentTable.AddBlankLine(new int[] {0,1}, new int[1], new int[0]);
        T1Client.TP1OtherCredits[24] = T1Client.TP1OtherCreditsInstallmentTable.SumSlips(1);
        T1Client.TP1OtherCredits[31] = T1Client.TP10298[8];

        // Lines 42 and 60 are filled only when T1Info.B[11] is 6 and B[28] is 0. In every other
        // case they are zeroed, so stale amounts do not carry into total 36.
        if (T1Client.T1Info.B[11] == 6 && T1Client.T1Info.B[28] == 0)
        {
          T1Client.TP1OtherCredits[42] = T1Client.RL2Summary[14];
          T1Client.TP1OtherCredits[60] = T1Client.RL23[0];
        }
        else
        {
          T1Client.TP1OtherCredits[42] = 0;
          T1Client.TP1OtherCredits[60] = 0;
        }

        T1Client.TP1OtherCredits[61] = T1Client.TP1SO[11];
        T1Client.TP1OtherCredits[78] = T1Client.TP1029836EC[3];
        // The total is written to both TP1OtherCredits[36] and TP1[188]. Line 24 is not part of
        // this sum.
        StructUtil.Assign2Values(T1Client.TP1OtherCredits, 36, T1Client.TP1, 188,
                                 T1Client.TP1OtherCredits.NCSum(new [] { 18, 19, 20, 21, 22, 23, 25, 29, 30, 31,
                                                                         41, 42, 60, 61, 58, 78}));

        // Cleanup EFILE if there are no Other Credits
        if (T1Client.TP1OtherCredits[36] > 0 || T1Client.TP1OtherCredits.B[1] == 1 || T1Client.TP1OtherDed.B[1] == 1)
        {
          // A credit code is built only when there is a total or the B[1] flag is set. Code 8
          // carries that flag, 99 is passed as the limit value, and the result goes to TP1EFILE
          // field 6.
          StructUtil.Assign2Values(T1Client.TP1OtherCredits, 17, T1Client.TP1, 187, NewTP1Code(T1Client,
            new [] {TP1Code(1, T1Client.TP1OtherCredits[18]),
                    TP1Code(2, T1Client.TP1OtherCredits[19]),
                    TP1Code(3, T1Client.TP1OtherCredits[20]),
                    TP1Code(5, T1Client.TP1OtherCredits[22]),
                    TP1Code(6, T1Client.TP1OtherCredits[23]),
                    TP1Code(7, T1Client.TP1OtherCredits[25]),
                    TP1Code(8, Convert.ToByte(T1Client.TP1OtherCredits.B[1] == 1 || T1Client.TP1OtherDed.B[1] == 1)),
                    TP1Code(9, T1Client.TP1OtherCredits[29]),
                    TP1Code(10, T1Client.TP1OtherCredits[30]),
                    TP1Code(11, T1Client.TP1OtherCredits[31]),
                    TP1Code(12, T1Client.TP1OtherCredits[58]),
                    TP1Code(15, T1Client.TP1OtherCredits[21]),
                    TP1Code(18, T1Client.TP1OtherCredits[41]),
                    TP1Code(19, T1Client.TP1OtherCredits[42]),
                    TP1Code(20, T1Client.TP1OtherCredits[60]),
                    TP1Code(21, T1Client.TP1OtherCredits[61]),
                    TP1Code(23, T1Client.TP1OtherCredits[78])},
            0,
            99, //VB: 99 indicates no room left
            null, T1Client.TP1OtherCredits[36], StructUtil.ValueRef(T1Client.TP1EFILE, 6)));
        }
        else
        {
          // With nothing to report, the code lines are zeroed and the efile text is excluded and
          // emptied, so no earlier code is uploaded.
          StructUtil.Assign2Values(T1Client.TP1OtherCredits, 17, T1Client.TP1, 187, 0);
          T1Client.TP1EFILE.AndOrSF(6, ~FieldFlags.None, FieldFlags.Exclude);
          T1Client.TP1EFILE.S[6] = "";
        }
      } // End if (T1Client.TP1Calc[2] > 0)
    }
    #endregion T1_TP1_Credits

    #region RL17
    public static void CalcRL17(T12012Client T1Client)
    {
      // Per CRA June 2011 Release
      if (T1Client.TP1Calc.B[2] > 0) // if economic return
      {
        T1Client.RL17.S[0] = T1Client.T626.S[0]; //Employer Name
        T1Client.RL17[1] = T1Client.T626[11];
      }
    }
    #endregion RL17

    #region RL10
    public static void CalcRL10Part1(T12012Client T1Client)
    {
      if (T1Client.TP1Calc.B[2] > 0) // if economic return
      {
        // per CRA June 2009 Release
        int i; // just looping integer
        // In each share row, B[0] chooses which pair of amounts is kept. When it is 1, fields 2
        // and 3 are cleared; otherwise fields 16 and 17 are cleared. This way each row feeds only
        // one of the two sums below.
        for (i = 0; i < T1Client.RL10SharesTable.GroupCount; i++)
        {
          TSingleGroup ShareTable = (TSingleGroup)T1Client.RL10SharesTable[i];
          if (ShareTable.B[0] == 1)
          {
            ShareTable.ClearReals(new [] {2, 3});
          }
          else
          {
            ShareTable.ClearReals(new[] { 16, 17 });
          }
        }

        T1Client.RL10[9] = T1Client.RL10SharesTable.SumSlips(2);
        T1Client.RL10[10] = T1Client.RL10SharesTable.SumSlips(3);
        T1Client.RL10[7] = T1Client.RL10SharesTable.SumSlips(4);
        for (i = 16; i <= 17; i++)
        {
          T1Client.RL10[i] = T1Client.RL10SharesTable.SumSlips(i);
        }
      } // End if (T1Client.TP1Calc[2] > 0)
    }

    /// <summary>
    /// Each 5,000 reduction below applies separately to totals 26, 27 and 28. For example, a total
    /// of 7,000 in line 26 gives 2,000 in line 29 and 5,000 in line 32.
    /// </summary>
    public static void CalcRL10Part2(T12012Client T1Client)
    {
      // Per CRA June 2009 Release
      decimal decLine156 = 0;
      StructUtil.Share2Values(T1Client.RL10, 20, T1Client.T5006, 40);
      StructUtil.Share2Values(T1Client.RL10, 21, T1Client.T5006, 41);
      T1Client.RL10.R[24] = T1Client.RL10.NCSum(new[] { 16, 17 });
      T1Client.RL10.R[23] = T1Client.RL10.NCSum(new[] { 9, 10 });
      T1Client.RL10.R[25] = T1Client.RL10.NCSum(new[] { 23, 24 });
      T1Client.RL10.R[26] = T1Client.RL10.NCSum(new[] { 20, 23 });
      T1Client.RL10.R[27] = T1Client.RL10.NCSum(new[] { 21, 24 });
      T1Client.RL10.R[28] = T1Client.RL10.NCSum(new[] { 22, 25 });
      T1Client.RL10.R[31] = MathUtil.CFindPos(T1Client.RL10.R[28] - 5000m);
      T1Client.RL10.R[29] = MathUtil.CFindPos(T1Client.RL10.R[26] - 5000m);
      T1Client.RL10.R[30] = MathUtil.CFindPos(T1Client.RL10.R[27] - 5000m);
      T1Client.RL10.R[32] = MathUtil.CFindPos(T1Client.RL10.R[26] - T1Client.RL10.R[29]);
      T1Client.RL10.R[33] = MathUtil.CFindPos(T1Client.RL10.R[27] - T1Client.RL10.R[30]);
      T1Client.RL10.R[34] = MathUtil.CFindPos(T1Client.RL10.R[28] - T1Client.RL10.R[31]);
      T1Client.RL10.R[35] = 15;
      T1Client.RL10.R[36] = 25;
      // Line 37 is 15% of line 32 and line 38 is 25% of line 33, each rounded to whole dollars.
      // For example, 5,000 gives 750 and 1,250.
      T1Client.RL10.R[37] = MathUtil.CDollar(T1Client.RL10.R[32] * T1Client.RL10.R[35] / 100);
      T1Client.RL10.R[38] = MathUtil.CDollar(T1Client.RL10.R[33] * T1Client.RL10.R[36] / 100);
      // The credit in RL10[12], shared with T5006[33], is non-zero only when T1Info.B[11] is 6.
      if (T1Client.T1Info.B[11] == 6)
      {
        StructUtil.Assign2Values(T1Client.T5006, 33, T1Client.RL10, 12, T1Client.RL10.R[37] + T1Client.RL10.R[38]);
      }
      else
      {
        StructUtil.Assign2Values(T1Client.T5006, 33, T1Client.RL10, 12, 0);
      }

     
      //Per Morph
      if (T1Client.T1Calc[0] > 64 && T1Client.T1Info.B[11] == 6)
      {
        // When T1Calc[0] is over 64 and B[11] is 6, TP1[159] is forced to 0, so RL10[13] becomes 0
        // as well.
        T1Client.TP1[159] = 0;
      }
      else
      {
        //Per 2012 Design Document 
        //OBTS:1804
        decimal decTotalLine153 = MathUtil.CFindPos(T1Client.TP1ScheduleE.PeekR(6)
                                                    - T1Client.TP1.PeekR(153)
                                                    - T1Client.TP1.PeekR(154)
                                                    - T1Client.TP1.PeekR(162)
                                                    - T1Client.TP1ScheduleE.PeekR(21)
                                                    - T1Client.TP1ScheduleE.PeekR(25));

        // Line 41 is subtracted only when lines 40 and 41 together are positive.
        if (T1Client.TP1.PeekR(41) + T1Client.TP1.PeekR(40) > 0)
        {
          decLine156 = T1Client.TP1.PeekR(41);
        }

        decimal decFinalLine153 = MathUtil.CFindPos(decTotalLine153 - decLine156);
        // The claim is the smaller of the remaining tax and the available credit in RL10[12].
        T1Client.TP1[159] = MathUtil.CFindMin(decFinalLine153, T1Client.RL10[12]);
      }
      StructUtil.Assign2Values(T1Client.T5006, 36, T1Client.RL10, 13, T1Client.TP1[159]);
      // The claimed amount RL10[13] is applied first against the 15% credit. Whatever is left of
      // the claim is then set against the 25% credit.
      T1Client.RL10.R[39] = MathUtil.CFindMin(T1Client.RL10.R[13], T1Client.RL10.R[37]);
      T1Client.RL10.R[40] = MathUtil.CFindPos(T1Client.RL10.R[13] - T1Client.RL10.R[39]);
      T1Client.RL10.R[41] = MathUtil.CFindPos(T1Client.RL10.R[37] - T1Client.RL10.R[39]);
      T1Client.RL10.R[42] = MathUtil.CFindPos(T1Client.RL10.R[38] - T1Client.RL10.R[40]);
      StructUtil.Assign2Values(T1Client.T5006, 39, T1Client.RL10, 14, MathUtil.CFindPos(T1Client.RL10[12] - T1Client.RL10[13]));
      T1Client.RL10.R[43] = 15;
      T1Client.RL10.R[44] = 25;
      // Converts the unused credit back to a base amount. For example, 150 at 15% gives 1,000.
      // CSafeDivide is used so that a zero rate does not fail the division.
      T1Client.RL10.R[45] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.RL10.R[41], T1Client.RL10.R[43]) * 100);
      T1Client.RL10.R[46] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.RL10.R[42], T1Client.RL10.R[44]) * 100);
      T1Client.RL10.R[47] = T1Client.RL10.R[45] + T1Client.RL10.R[46];
      T1Client.RL10.R[48] = T1Client.RL10.R[45] + T1Client.RL10.R[29];
      T1Client.RL10.R[49] = T1Client.RL10.R[46] + T1Client.RL10.R[30];
      T1Client.RL10.R[50] = T1Client.RL10.R[47] + T1Client.RL10.R[31];
    }
    #endregion RL10

    #region TP1IncomeTax
    /// <summary>
    /// Only for an economic return. Line 46 reads RL10[7], so CalcRL10Part1 must run before this
    /// method.
    /// </summary>
    public static void CalcTP1IncometaxPartII(T12012Client T1Client)
    {
      if (T1Client.TP1Calc.B[2] > 0) // if economic return
      {
        T1Client.TP1IncomeTax[45] = T1Client.TP1129.NCSum(new[] {5, 8});
        T1Client.TP1IncomeTax[46] = T1Client.RL10[7]; // 08: 47 Provincial dividend tax credit
        // Line 47 is computed only when T1Calc[0] is under 18. Otherwise it is 0.
        if (T1Client.T1Calc[0] < 18) //16: 48 Federal dividend tax credit
        {
          T1Client.TP1IncomeTax[47] = MathUtil.CSafeDivide(T1Client.T1206[2]
            * TaxConstants.QCHighTaxRate, 100) - T1Client.T1206[55] * TaxConstants.TP1DividendTaxCreditRate2/ 100 -
                    T1Client.T1206[59] * TaxConstants.TP1DividendTaxCreditRate3/ 100;
        }
        else
        {
          T1Client.TP1IncomeTax[47] = 0;
        }

        T1Client.TP1IncomeTax[64] = T1Client.RL2Summary[14];
        T1Client.TP1IncomeTax.R[65] = T1Client.TP1129Election.R[8];
        T1Client.TP1IncomeTax[48] = T1Client.TP1IncomeTax.NCSum(new[] {45, 46, 47, 64, 65, 70});
      } // End if (TP1Calc[2] > 0)
    }
    #endregion TP1IncomeTax
  } // T12012Client class
}
