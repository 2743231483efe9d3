/*
 * Searches for the transfer amount, written into field 21 of TP1ScheduleQ, that gives the lowest
 * combined TP1[168] total for the client and, when present, the spouse. For each candidate it
 * writes the amount, recalculates the whole return through AGPClient.Owner.Calculate, and reads
 * the results back into a table row. Execute verb 0 runs a 21-row coarse scan, then an 11-row
 * refinement around the best row, then seven NextOne rounds that each narrow the window further;
 * the best-so-far values pass between these steps as locals shared by ref. It may repeat the
 * refinement around a second local minimum, and it restores the saved transfer before the final
 * recalculations. Verb 1 copies the stored best amount into the return, and GetVerb and
 * GetVerbCount read that amount to label and offer verb 1.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
  using System;
  using System.Xml.Serialization;
  using ProFileTL.Client;
  using ProFileTL.Collection;
  using ProFileTL.Field;
  using ProFileTL.Group;
  using Intuit.Tax.Engine.Client;
  using Intuit.Tax.Engine.Field;
  using Intuit.Tax.Engine.Group;
  using Intuit.Tax.Engine.Util;
  using Intuit.Tax.ProfileSupport.Util;

  /// <summary>
  /// Field plug-in with two verbs: 0 runs the search and stores its results on the client, and 1
  /// applies the stored best transfer. It declares no fields, so all state carried from one verb to
  /// the next lives in the client's groups.
  /// </summary>
  public class TTP1SplitPension : FieldPlugIn
  {

    /// <summary>
    /// Runs one refinement round. It builds LoopCnt+1 candidate transfers centred on
    /// OptimalTransfer, with a half-width equal to the spacing of LastSplitTable's first two rows.
    /// It evaluates each candidate by recalculating the return and updates the caller's best-so-far
    /// values through the ref parameters. Execute chains the calls so each table is built from the
    /// one before. With LoopCnt 10 and no clamping, each round's spacing is one fifth of the
    /// previous one: a step of 45 gives a window 90 wide and a step of 9.
    /// </summary>
    private void NextOne(IGPClient AGPClient, TExpandingGroup SplitTable, TExpandingGroup LastSplitTable, TSingleGroup clientTP1, TSingleGroup spouseTP1, int LoopCnt, decimal ControlCombinedTotalPayable, ref decimal OptimalTransfer, ref decimal LowestTotalPayable, ref decimal TPPayable, ref decimal SPPayable, ref decimal TPRefund, ref decimal SPRefund)
    {
      // Sizes the table to LoopCnt+1 rows before its ends are set. The low end is OptimalTransfer
      // minus the previous table's row spacing, floored at zero. The high end is OptimalTransfer
      // plus that spacing, capped at the previous table's top row. Example: best 2025, previous
      // rows 1800 and 1845, and previous top 2250 give ends 1980 and 2070.
      SplitTable.GroupCount = LoopCnt + 1;
      (SplitTable[0]).R[1] = MathUtil.CFindMax(decimal.Zero, (OptimalTransfer) - (((LastSplitTable[1]).R[1]) - ((LastSplitTable[0]).R[1])));
      (SplitTable[LoopCnt]).R[1] = MathUtil.CFindMin(((LastSplitTable[LoopCnt]).R[1]), (OptimalTransfer) + (((LastSplitTable[1]).R[1]) - ((LastSplitTable[0]).R[1])));
      // Spreads the interior rows evenly between the two ends. The divisor is a fixed 10, matching
      // the LoopCnt of 10 that Execute passes, so row i sits i tenths of the way across; ends 1980
      // and 2070 give row 1 = 1989. Unlike Execute's tables, these values are not truncated, so
      // later rounds can hold fractional amounts.
      for (int i = 1; i <= (LoopCnt - 1); i++)
      {
        (SplitTable[i]).R[1] = ((SplitTable[0]).R[1]) + ((((SplitTable[LoopCnt]).R[1]) - ((SplitTable[0]).R[1])) * (decimal)i) / 10m;
      }

      // Evaluates each candidate. R[0] gets the row index, and R[1] is written into schedule field
      // 21 before the recalculation. R[3] to R[6] then receive the client's and the spouse's
      // TP1[168] and TP1[190], and R[2] holds the sum of the two 168 values.
      for (int i = 0; i <= LoopCnt; i++)
      {
        (SplitTable[i]).R[0] = (decimal)i;

        // SHARED FLOW-THROUGH
        if (((TGPClient)(T12011Client)AGPClient.ObjectPointer).Spouse != null)
        {
          // With a spouse, AssignValues writes the same transfer into field 21 of both spouses'
          // schedules, so both returns see one figure during the recalculation.
          StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).TP1ScheduleQ, 21), StructUtil.ValueRef(((T12011Client)((TGPClient)(T12011Client)AGPClient.ObjectPointer).Spouse).TP1ScheduleQ, 21) }, (SplitTable[i]).R[1]);
        }
        else
        {
          ((T12011Client)AGPClient.ObjectPointer).TP1ScheduleQ[21] = (SplitTable[i]).R[1];
        }
        // Calculate must run after the write and before the reads below; otherwise the row would
        // record the values left by the previous candidate.
        AGPClient.Owner.Calculate();
        (SplitTable[i]).R[3] = clientTP1[168];
        (SplitTable[i]).R[5] = clientTP1[190];
        // spouseTP1 comes from the caller and is separate from the Spouse check above. Execute
        // passes null exactly when the client has no spouse, so both tests agree.
        if (spouseTP1 != null)
        {
          (SplitTable[i]).R[4] = spouseTP1[168];
          (SplitTable[i]).R[6] = spouseTP1[190];
        }
        else
        {
          (SplitTable[i]).R[4] = decimal.Zero;
          (SplitTable[i]).R[6] = decimal.Zero;
        }
        (SplitTable[i]).R[2] = ((SplitTable[i]).Sum(3, 4));
      }

      // Selection runs only after every row is filled. On a tie the earlier row wins, because a
      // later equal total fails the strict < test.
      for (int i = 0; i < SplitTable.GroupCount; i++)
      {
        // A row is kept only if it is below the best so far and more than 0.05 below the
        // zero-transfer total passed in. A round that finds nothing better leaves all the ref
        // values as they were. Example: with control 10000 and best 8000, a row of 7990 qualifies,
        // while a row of 9999.96 never could.
        if (((SplitTable[i]).R[2] < LowestTotalPayable) && (((ControlCombinedTotalPayable) - ((SplitTable[i]).R[2])) > 0.05m))
        {
          // All six ref values are updated together, so the transfer, payables and refunds always
          // describe the same row.
          LowestTotalPayable = (SplitTable[i]).R[2];
          OptimalTransfer = (SplitTable[i]).R[1];
          TPPayable = (SplitTable[i]).R[3];
          SPPayable = (SplitTable[i]).R[4];
          TPRefund = (SplitTable[i]).R[5];
          SPRefund = (SplitTable[i]).R[6];
        }
      }
    }

    /// <summary>
    /// Verb 0 runs the search and stores its results on the client, and verb 1 writes the stored
    /// best transfer into the return. Any other verb ID falls through the switch and does nothing.
    /// </summary>
    public override void Execute(IGPClient AGPClient, int AVerbID, IFieldCode AFieldCode)
    {
      // MinimumItem records the winner of the coarse scan. SecondItem records another local
      // minimum, which can trigger a second refinement further down.
      TSplitInfo MinimumItem = new TSplitInfo();
      // Payables and refunds of the best row so far. They stay zero if no candidate beats the
      // zero-transfer baseline by more than 0.05.
      decimal TPPayable = decimal.Zero;
      decimal SPPayable = decimal.Zero;
      decimal TPRefund = decimal.Zero;
      decimal SPRefund = decimal.Zero;
      TSplitInfo SecondItem = new TSplitInfo();
      // The plug-in's client object. Every TP1 and schedule field used below belongs to it, and
      // the spouse is reached through its TGPClient Spouse.
      T12011Client TaxClient = (T12011Client)AGPClient.ObjectPointer;

      switch (AVerbID)
      {
        case 0:
          // The search runs only when B[0] of the schedule is 1. Otherwise verb 0 only reports
          // feature usage.
          if (TaxClient.TP1ScheduleQ.B[0] == 1)
          {
            // B[1] is set to 2 for the whole search and reset to 0 before the final
            // recalculations, so every intermediate Calculate call runs with it at 2.
            TaxClient.SplitPensionIncome.B[1] = 2;

            decimal RetirementIncomeMinimum;

            // Starts at zero, but the first scan row replaces it with the zero-transfer total
            // before any comparison uses it.
            decimal LowestTotalPayable = decimal.Zero;

            (TaxClient.RetirementIncomeTransferZeroTransfer).Clear();
            (TaxClient.RetirementIncomeTransferLowestPayable).Clear();
            (TaxClient.RetirementIncomeTransferLowestPayable2).Clear();

            // Holds the current transfer so it can be put back into field 21 after the search has
            // overwritten that field with candidates.
            decimal OriginalTransfer;
            // The birth-date test picks which schedule field is saved: 6 when T1Info[3] is below
            // Age65BirthDate, otherwise 15. Verb 1 uses the same test to choose where to write the
            // result.
            if (TaxClient.T1Info[3] < (decimal)T12011Client.TaxConstants.Age65BirthDate)
            {
              OriginalTransfer = TaxClient.TP1ScheduleQ.PeekR(6);
            }
            else
            {
              OriginalTransfer = TaxClient.TP1ScheduleQ.PeekR(15);
            }
            // The maximum transfer is computed only when TP1.B[4] is 2. Otherwise it is zero, and
            // every coarse row becomes a zero transfer.
            if (TaxClient.TP1.B[4] == 2)
            {
              // The same birth-date test chooses the base amount: schedule field 5 here, field 14
              // in the other branch.
              if (TaxClient.T1Info[3] < (decimal)T12011Client.TaxConstants.Age65BirthDate)
              {
                // A nonzero TP1[2] prorates the amount. CMulDiv receives the amount, 13 minus the
                // month FindMonth gets from TP1[2], and 12; the result is then halved and rounded
                // by CDollar. Month 1 passes 12 and month 12 passes 1.
                if (TaxClient.TP1[2] != decimal.Zero)
                {
                  TaxClient.RetirementIncomeTransfer[1] = MathUtil.CDollar((MathUtil.CMulDiv((TaxClient.TP1ScheduleQ[5]), (13 - MathUtil.FindMonth(TaxClient.TP1[2])), 12m)) * 0.5m);
                }
                else
                {
                  // Without TP1[2] the full amount is halved, so 12000 becomes 6000.
                  TaxClient.RetirementIncomeTransfer[1] = MathUtil.CDollar((TaxClient.TP1ScheduleQ[5]) * 0.5m);
                }
              }
              else
              {
                // Mirrors the branch above, using schedule field 14 as the base amount.
                if (TaxClient.TP1[2] != decimal.Zero)
                {
                  TaxClient.RetirementIncomeTransfer[1] = MathUtil.CDollar((MathUtil.CMulDiv((TaxClient.TP1ScheduleQ[14]), (13 - MathUtil.FindMonth(TaxClient.TP1[2])), 12m)) * 0.5m);
                }
                else
                {
                  TaxClient.RetirementIncomeTransfer[1] = MathUtil.CDollar((TaxClient.TP1ScheduleQ[14]) * 0.5m);
                }
              }
            }
            else
            {
              TaxClient.RetirementIncomeTransfer[1] = decimal.Zero;
            }
            // S[0] carries the "(Prorated)" suffix whenever TP1[2] is nonzero, even when B[4] was
            // not 2 and the amount is zero.
            if (TaxClient.TP1[2] != decimal.Zero)
            {
              TaxClient.RetirementIncomeTransfer.S[0] = string.Format("{0:C} (Prorated)", TaxClient.RetirementIncomeTransfer[1]);
            }
            else
            {
              TaxClient.RetirementIncomeTransfer.S[0] = string.Format("{0:C}", TaxClient.RetirementIncomeTransfer[1]);
            }
            // Stays zero unless some candidate beats the baseline. A zero result later zeroes the
            // refund-change column and keeps GetVerbCount from offering verb 1.
            RetirementIncomeMinimum = decimal.Zero;
            // The coarse scan uses 21 rows, 0 to 20, spaced at one twentieth of the maximum
            // transfer.
            int defaultSplitCount = 20;
            TaxClient.RetirementIncomeTransferCalc.GroupCount = defaultSplitCount + 1;

            // Row i's transfer is the maximum times i over 20, truncated to whole units. Example:
            // a maximum of 4500 gives steps of 225, so row 3 is 675 and row 20 is 4500. A maximum
            // of 4510.50 gives row 1 = 225 and row 20 = 4510.
            for (int i = 0; i <= defaultSplitCount; i++)
            {
              (TaxClient.RetirementIncomeTransferCalc[i]).R[0] = (decimal)i;
              (TaxClient.RetirementIncomeTransferCalc[i]).R[1] = System.Math.Truncate((TaxClient.RetirementIncomeTransfer[1]) * (decimal)i / (decimal)defaultSplitCount);

              // SHARED FLOW-THROUGH
              if (((TGPClient)TaxClient).Spouse != null)
              {
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(TaxClient.TP1ScheduleQ, 21), StructUtil.ValueRef(((T12011Client)((TGPClient)TaxClient).Spouse).TP1ScheduleQ, 21) }, (TaxClient.RetirementIncomeTransferCalc[i]).R[1]);
              }
              else
              {
                TaxClient.TP1ScheduleQ[21] = (TaxClient.RetirementIncomeTransferCalc[i]).R[1];
              }

              // Recalculates so the values read next reflect this row's transfer.
              AGPClient.Owner.Calculate();

              // Row 0 is the zero-transfer run, so it also fills the baseline group that every
              // later comparison, and the final refund difference, depend on.
              if (i == 0)
              {
                // Baseline layout: [0] transfer, [1] client TP1[168], [2] spouse TP1[168], [3]
                // their sum, [4] client TP1[190], [5] spouse TP1[190], [6] their sum. Without a
                // spouse, [2] and [5] are zero.
                TaxClient.RetirementIncomeTransferZeroTransfer[0] = decimal.Zero;
                TaxClient.RetirementIncomeTransferZeroTransfer[1] = TaxClient.TP1[168];
                if (((TGPClient)TaxClient).Spouse != null)
                {
                  TaxClient.RetirementIncomeTransferZeroTransfer[2] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[168];
                  TaxClient.RetirementIncomeTransferZeroTransfer[5] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[190];
                }
                else
                {
                  TaxClient.RetirementIncomeTransferZeroTransfer[2] = decimal.Zero;
                  TaxClient.RetirementIncomeTransferZeroTransfer[5] = decimal.Zero;
                }
                TaxClient.RetirementIncomeTransferZeroTransfer[3] = TaxClient.RetirementIncomeTransferZeroTransfer.Sum(1, 2);
                TaxClient.RetirementIncomeTransferZeroTransfer[4] = TaxClient.TP1[190];
                TaxClient.RetirementIncomeTransferZeroTransfer[6] = TaxClient.RetirementIncomeTransferZeroTransfer.Sum(4, 5);
                TaxClient.RetirementIncomeTransferZeroTransfer.S[0] = "0";
                TaxClient.RetirementIncomeTransferZeroTransfer.S[1] = "0";
                TaxClient.RetirementIncomeTransferZeroTransfer.S[2] = string.Format("{0:C}", TaxClient.RetirementIncomeTransferZeroTransfer.R[3]);
                // S[3] formats CFindPos of the negated R[6] total and S[4] formats CFindPos of
                // R[6] itself, so one signed total feeds two display strings.
                TaxClient.RetirementIncomeTransferZeroTransfer.S[3] = string.Format("{0:C}", MathUtil.CFindPos((TaxClient.RetirementIncomeTransferZeroTransfer.R[6]) * Decimal.MinusOne));
                TaxClient.RetirementIncomeTransferZeroTransfer.S[4] = string.Format("{0:C}", MathUtil.CFindPos(TaxClient.RetirementIncomeTransferZeroTransfer.R[6]));
                // Seeds the best-so-far with the baseline total, so a later row must be strictly
                // lower to win.
                LowestTotalPayable = TaxClient.RetirementIncomeTransferZeroTransfer[3];
              }

              (TaxClient.RetirementIncomeTransferCalc[i]).R[3] = TaxClient.TP1[168];
              (TaxClient.RetirementIncomeTransferCalc[i]).R[5] = TaxClient.TP1[190];
              if (((TGPClient)TaxClient).Spouse != null)
              {
                (TaxClient.RetirementIncomeTransferCalc[i]).R[4] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[168];
                (TaxClient.RetirementIncomeTransferCalc[i]).R[6] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[190];
              }
              else
              {
                (TaxClient.RetirementIncomeTransferCalc[i]).R[4] = decimal.Zero;
                (TaxClient.RetirementIncomeTransferCalc[i]).R[6] = decimal.Zero;
              }
              (TaxClient.RetirementIncomeTransferCalc[i]).R[2] = ((TaxClient.RetirementIncomeTransferCalc[i]).Sum(3, 4));
            }

            // Picks the coarse winner with the same rule NextOne uses: strictly below the best so
            // far, and more than 0.05 below baseline [3].
            for (int i = 0; i < TaxClient.RetirementIncomeTransferCalc.GroupCount; i++)
            {
              if (((TaxClient.RetirementIncomeTransferCalc[i]).R[2] < LowestTotalPayable) && ((TaxClient.RetirementIncomeTransferZeroTransfer[3]) - ((TaxClient.RetirementIncomeTransferCalc[i]).R[2]) > 0.05m))
              {
                LowestTotalPayable = (TaxClient.RetirementIncomeTransferCalc[i]).R[2];
                RetirementIncomeMinimum = (TaxClient.RetirementIncomeTransferCalc[i]).R[1];
                TPPayable = (TaxClient.RetirementIncomeTransferCalc[i]).R[3];
                SPPayable = (TaxClient.RetirementIncomeTransferCalc[i]).R[4];
                TPRefund = (TaxClient.RetirementIncomeTransferCalc[i]).R[5];
                SPRefund = (TaxClient.RetirementIncomeTransferCalc[i]).R[6];
              }
            }

            // Snapshot of the coarse winner, taken before the refinement changes the locals.
            MinimumItem.LowestTotalPayable = LowestTotalPayable;
            MinimumItem.Transfer = RetirementIncomeMinimum;


            SecondItem.LowestTotalPayable = decimal.Zero;
            SecondItem.Transfer = decimal.Zero;
            // Only rows 1 to 19 are checked, since a local minimum needs a neighbour on each side.
            for (int i = 1; i < ((TaxClient.RetirementIncomeTransferCalc.GroupCount) - 1); i++)
            {
              // A row counts if its total is strictly below both neighbours and differs from the
              // winner in both transfer and total. When several rows match, the last one in scan
              // order is kept, not the lowest. Example: totals 9000, 8500 and 8700 at rows 4 to 6
              // make row 5 a candidate.
              if (((TaxClient.RetirementIncomeTransferCalc[i]).R[2] < (TaxClient.RetirementIncomeTransferCalc[i - 1]).R[2]) && ((TaxClient.RetirementIncomeTransferCalc[i]).R[2] < (TaxClient.RetirementIncomeTransferCalc[i + 1]).R[2]) && ((TaxClient.RetirementIncomeTransferCalc[i]).R[1] != RetirementIncomeMinimum) && ((TaxClient.RetirementIncomeTransferCalc[i]).R[2] != LowestTotalPayable))
              {
                SecondItem.LowestTotalPayable = (TaxClient.RetirementIncomeTransferCalc[i]).R[2];
                SecondItem.Transfer = (TaxClient.RetirementIncomeTransferCalc[i]).R[1];
              }
            }

            // The refinement spans one coarse step on each side of the winner, clamped to zero
            // below and to the coarse top row above. Example: a maximum of 4500 and a winner of
            // 2025 give ends 1800 and 2250.
            int SplitCount = 10;
            TaxClient.RetirementIncomeTransferCalc2.GroupCount = SplitCount + 1;
            (TaxClient.RetirementIncomeTransferCalc2[0]).R[1] = MathUtil.CFindMax(decimal.Zero, (RetirementIncomeMinimum) - (((TaxClient.RetirementIncomeTransferCalc[1]).R[1])));
            (TaxClient.RetirementIncomeTransferCalc2[SplitCount]).R[1] = MathUtil.CFindMin(((TaxClient.RetirementIncomeTransferCalc[defaultSplitCount]).R[1]), (RetirementIncomeMinimum) + (((TaxClient.RetirementIncomeTransferCalc[1]).R[1])));
            // Interior rows are truncated to whole units; ends 1800 and 2250 give rows 45 apart,
            // with row 1 = 1845.
            for (int i = 1; i <= (SplitCount - 1); i++)
            {
              (TaxClient.RetirementIncomeTransferCalc2[i]).R[1] = System.Math.Truncate(((TaxClient.RetirementIncomeTransferCalc2[0]).R[1]) + ((((TaxClient.RetirementIncomeTransferCalc2[SplitCount]).R[1]) - ((TaxClient.RetirementIncomeTransferCalc2[0]).R[1])) * (decimal)i) / 10m);
            }

            // Same write, recalculate and read cycle as the coarse scan, but without a baseline
            // row.
            for (int i = 0; i <= SplitCount; i++)
            {
              (TaxClient.RetirementIncomeTransferCalc2[i]).R[0] = (decimal)i;

              // SHARED FLOW-THROUGH
              if (((TGPClient)TaxClient).Spouse != null)
              {
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(TaxClient.TP1ScheduleQ, 21), StructUtil.ValueRef(((T12011Client)((TGPClient)TaxClient).Spouse).TP1ScheduleQ, 21) }, (TaxClient.RetirementIncomeTransferCalc2[i]).R[1]);
              }
              else
              {
                TaxClient.TP1ScheduleQ[21] = (TaxClient.RetirementIncomeTransferCalc2[i]).R[1];
              }

              AGPClient.Owner.Calculate();
              (TaxClient.RetirementIncomeTransferCalc2[i]).R[3] = TaxClient.TP1[168];
              (TaxClient.RetirementIncomeTransferCalc2[i]).R[5] = TaxClient.TP1[190];
              if (((TGPClient)TaxClient).Spouse != null)
              {
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[4] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[168];
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[6] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[190];
              }
              else
              {
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[4] = decimal.Zero;
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[6] = decimal.Zero;
              }
              (TaxClient.RetirementIncomeTransferCalc2[i]).R[2] = ((TaxClient.RetirementIncomeTransferCalc2[i]).Sum(3, 4));
            }

            // Replaces the best only if a refined row improves on the coarse winner, or on the
            // baseline when the scan found nothing, under the same 0.05 rule.
            for (int i = 0; i < TaxClient.RetirementIncomeTransferCalc2.GroupCount; i++)
            {
              if (((TaxClient.RetirementIncomeTransferCalc2[i]).R[2] < LowestTotalPayable) && ((TaxClient.RetirementIncomeTransferZeroTransfer[3]) - ((TaxClient.RetirementIncomeTransferCalc2[i]).R[2]) > 0.05m))
              {
                LowestTotalPayable = (TaxClient.RetirementIncomeTransferCalc2[i]).R[2];
                RetirementIncomeMinimum = (TaxClient.RetirementIncomeTransferCalc2[i]).R[1];
                TPPayable = (TaxClient.RetirementIncomeTransferCalc2[i]).R[3];
                SPPayable = (TaxClient.RetirementIncomeTransferCalc2[i]).R[4];
                TPRefund = (TaxClient.RetirementIncomeTransferCalc2[i]).R[5];
                SPRefund = (TaxClient.RetirementIncomeTransferCalc2[i]).R[6];
              }
            }

            // Seven NextOne rounds follow, and each must run after the one before, since it reads
            // that table to set its window and takes the updated best as its centre. Without
            // clamping, the spacing falls from 45 to 9, then 1.8, and so on by a factor of five
            // each round.
            if (((TGPClient)TaxClient).Spouse != null)
            {
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc3, TaxClient.RetirementIncomeTransferCalc2, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc4, TaxClient.RetirementIncomeTransferCalc3, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc5, TaxClient.RetirementIncomeTransferCalc4, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc6, TaxClient.RetirementIncomeTransferCalc5, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc7, TaxClient.RetirementIncomeTransferCalc6, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc8, TaxClient.RetirementIncomeTransferCalc7, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc9, TaxClient.RetirementIncomeTransferCalc8, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
            }
            else
            {
              // Without a spouse, null is passed, so the spouse columns stay zero and only the
              // client's field 21 changes.
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc3, TaxClient.RetirementIncomeTransferCalc2, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc4, TaxClient.RetirementIncomeTransferCalc3, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc5, TaxClient.RetirementIncomeTransferCalc4, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc6, TaxClient.RetirementIncomeTransferCalc5, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc7, TaxClient.RetirementIncomeTransferCalc6, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc8, TaxClient.RetirementIncomeTransferCalc7, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc9, TaxClient.RetirementIncomeTransferCalc8, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
            }

            // Stores the final best: [0] transfer, [1] and [2] payables, [3] their sum, [4] and
            // [5] refunds, [6] their sum.
            TaxClient.RetirementIncomeTransferLowestPayable[0] = RetirementIncomeMinimum;
            TaxClient.RetirementIncomeTransferLowestPayable[1] = TPPayable;
            TaxClient.RetirementIncomeTransferLowestPayable[2] = SPPayable;
            TaxClient.RetirementIncomeTransferLowestPayable[3] = TaxClient.RetirementIncomeTransferLowestPayable.Sum(1, 2);
            TaxClient.RetirementIncomeTransferLowestPayable[4] = TPRefund;
            TaxClient.RetirementIncomeTransferLowestPayable[5] = SPRefund;
            TaxClient.RetirementIncomeTransferLowestPayable[6] = TaxClient.RetirementIncomeTransferLowestPayable.Sum(4, 5);
            // [7] is the negated change of the combined [6] total against the baseline, set only
            // when a nonzero transfer was found. Example: a baseline [6] of -300 and a best [6] of
            // -900 give 600.
            if (TaxClient.RetirementIncomeTransferLowestPayable[0] != decimal.Zero)
            {
              TaxClient.RetirementIncomeTransferLowestPayable[7] = -((TaxClient.RetirementIncomeTransferLowestPayable[6]) - (TaxClient.RetirementIncomeTransferZeroTransfer[6]));
            }
            else
            {
              TaxClient.RetirementIncomeTransferLowestPayable[7] = decimal.Zero;
            }
            TaxClient.RetirementIncomeTransferLowestPayable.S[0] = string.Format("{0:C}", TaxClient.RetirementIncomeTransferLowestPayable.R[0]);
            // S[1] formats [7], and S[3] and S[4] format [6], negated and as is; each value passes
            // through CFindPos, matching the baseline's display strings.
            TaxClient.RetirementIncomeTransferLowestPayable.S[1] = string.Format("{0:C}", MathUtil.CFindPos(TaxClient.RetirementIncomeTransferLowestPayable.R[7]));
            TaxClient.RetirementIncomeTransferLowestPayable.S[2] = string.Format("{0:C}", TaxClient.RetirementIncomeTransferLowestPayable.R[3]);
            TaxClient.RetirementIncomeTransferLowestPayable.S[3] = string.Format("{0:C}", MathUtil.CFindPos(-TaxClient.RetirementIncomeTransferLowestPayable.R[6]));
            TaxClient.RetirementIncomeTransferLowestPayable.S[4] = string.Format("{0:C}", MathUtil.CFindPos(TaxClient.RetirementIncomeTransferLowestPayable.R[6]));
            // B[0] is set to 1 once the group holds a finished result.
            TaxClient.RetirementIncomeTransferLowestPayable.B[0] = 1;

            // SHARED FLOW-THROUGH
            if (((TGPClient)TaxClient).Spouse != null)
            {
              // Writes the value saved from field 6 or 15 back into field 21 of both spouses,
              // replacing the last candidate the search left there.
              StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(TaxClient.TP1ScheduleQ, 21), StructUtil.ValueRef(((T12011Client)((TGPClient)TaxClient).Spouse).TP1ScheduleQ, 21) }, OriginalTransfer);
            }
            else
            {
              TaxClient.TP1ScheduleQ[21] = OriginalTransfer;
            }
            // Recalculates with that value, so the return no longer reflects the final NextOne
            // candidate.
            AGPClient.Owner.Calculate();

            // The second search runs only when a second local minimum exists and the baseline
            // divided by each minimum's total differs by less than 0.0025. LowestTotalPayable here
            // is the refined best. Example: baseline 10000, best 8000 and second 8010 give 1.25
            // and about 1.2484, a gap near 0.0016, so the search runs.
            if ((SecondItem.LowestTotalPayable != decimal.Zero) && (SecondItem.Transfer != decimal.Zero) && (Math.Abs(MathUtil.CSafeDivide((TaxClient.RetirementIncomeTransferZeroTransfer[3]), (LowestTotalPayable)) - MathUtil.CSafeDivide((TaxClient.RetirementIncomeTransferZeroTransfer[3]), (SecondItem.LowestTotalPayable))) < 0.0025m))
            {
              // Empties the refinement tables so the second search fills fresh groups.
              TaxClient.RetirementIncomeTransferCalc2.Clear();
              TaxClient.RetirementIncomeTransferCalc3.Clear();
              TaxClient.RetirementIncomeTransferCalc4.Clear();
              TaxClient.RetirementIncomeTransferCalc5.Clear();
              TaxClient.RetirementIncomeTransferCalc6.Clear();
              TaxClient.RetirementIncomeTransferCalc7.Clear();
              TaxClient.RetirementIncomeTransferCalc8.Clear();
              TaxClient.RetirementIncomeTransferCalc9.Clear();

              LowestTotalPayable = SecondItem.LowestTotalPayable;
              // The second refinement window is centred on the second local minimum's transfer.
              RetirementIncomeMinimum = SecondItem.Transfer;
              SplitCount = 10;
              TaxClient.RetirementIncomeTransferCalc2.GroupCount = SplitCount + 1;
              (TaxClient.RetirementIncomeTransferCalc2[0]).R[1] = MathUtil.CFindMax(decimal.Zero, (RetirementIncomeMinimum) - (((TaxClient.RetirementIncomeTransferCalc[1]).R[1])));
              (TaxClient.RetirementIncomeTransferCalc2[SplitCount]).R[1] = MathUtil.CFindMin(((TaxClient.RetirementIncomeTransferCalc[defaultSplitCount]).R[1]), (RetirementIncomeMinimum) + (((TaxClient.RetirementIncomeTransferCalc[1]).R[1])));
              for (int i = 1; i <= (SplitCount - 1); i++)
              {
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[1] = System.Math.Truncate(((TaxClient.RetirementIncomeTransferCalc2[0]).R[1]) + ((((TaxClient.RetirementIncomeTransferCalc2[SplitCount]).R[1]) - ((TaxClient.RetirementIncomeTransferCalc2[0]).R[1])) * (decimal)i) / 10m);
              }

              // Resets payables, refunds and the best total to the baseline, so the second search
              // competes only against zero transfer and not against the first result.
              TPPayable = TaxClient.RetirementIncomeTransferZeroTransfer[1];
              SPPayable = TaxClient.RetirementIncomeTransferZeroTransfer[2];
              TPRefund = TaxClient.RetirementIncomeTransferZeroTransfer[4];
              SPRefund = TaxClient.RetirementIncomeTransferZeroTransfer[5];

              LowestTotalPayable = TaxClient.RetirementIncomeTransferZeroTransfer[3];

              // Same evaluate cycle over the new window.
              for (int i = 0; i <= SplitCount; i++)
              {
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[0] = (decimal)i;

                // SHARED FLOW-THROUGH
                if (((TGPClient)TaxClient).Spouse != null)
                {
                  StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(TaxClient.TP1ScheduleQ, 21), StructUtil.ValueRef(((T12011Client)((TGPClient)TaxClient).Spouse).TP1ScheduleQ, 21) }, (TaxClient.RetirementIncomeTransferCalc2[i]).R[1]);
                }
                else
                {
                  TaxClient.TP1ScheduleQ[21] = (TaxClient.RetirementIncomeTransferCalc2[i]).R[1];
                }

                AGPClient.Owner.Calculate();
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[3] = TaxClient.TP1[168];
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[5] = TaxClient.TP1[190];
                if (((TGPClient)TaxClient).Spouse != null)
                {
                  (TaxClient.RetirementIncomeTransferCalc2[i]).R[4] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[168];
                  (TaxClient.RetirementIncomeTransferCalc2[i]).R[6] = ((T12011Client)((TGPClient)TaxClient).Spouse).TP1[190];
                }
                else
                {
                  (TaxClient.RetirementIncomeTransferCalc2[i]).R[4] = decimal.Zero;
                  (TaxClient.RetirementIncomeTransferCalc2[i]).R[6] = decimal.Zero;
                }
                (TaxClient.RetirementIncomeTransferCalc2[i]).R[2] = ((TaxClient.RetirementIncomeTransferCalc2[i]).Sum(3, 4));
              }

              for (int i = 0; i < TaxClient.RetirementIncomeTransferCalc2.GroupCount; i++)
              {
                // Same 0.05 rule against the baseline total.
                if (((TaxClient.RetirementIncomeTransferCalc2[i]).R[2] < LowestTotalPayable) && ((TaxClient.RetirementIncomeTransferZeroTransfer[3]) - ((TaxClient.RetirementIncomeTransferCalc2[i]).R[2]) > 0.05m))
                {
                  LowestTotalPayable = (TaxClient.RetirementIncomeTransferCalc2[i]).R[2];
                  RetirementIncomeMinimum = (TaxClient.RetirementIncomeTransferCalc2[i]).R[1];
                  TPPayable = (TaxClient.RetirementIncomeTransferCalc2[i]).R[3];
                  SPPayable = (TaxClient.RetirementIncomeTransferCalc2[i]).R[4];
                  TPRefund = (TaxClient.RetirementIncomeTransferCalc2[i]).R[5];
                  SPRefund = (TaxClient.RetirementIncomeTransferCalc2[i]).R[6];
                }
              }

              // The same seven narrowing rounds, now around the second minimum.
              if (((TGPClient)TaxClient).Spouse != null)
              {
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc3, TaxClient.RetirementIncomeTransferCalc2, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc4, TaxClient.RetirementIncomeTransferCalc3, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc5, TaxClient.RetirementIncomeTransferCalc4, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc6, TaxClient.RetirementIncomeTransferCalc5, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc7, TaxClient.RetirementIncomeTransferCalc6, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc8, TaxClient.RetirementIncomeTransferCalc7, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc9, TaxClient.RetirementIncomeTransferCalc8, TaxClient.TP1, ((T12011Client)((TGPClient)TaxClient).Spouse).TP1, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              }
              else
              {
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc3, TaxClient.RetirementIncomeTransferCalc2, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc4, TaxClient.RetirementIncomeTransferCalc3, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc5, TaxClient.RetirementIncomeTransferCalc4, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc6, TaxClient.RetirementIncomeTransferCalc5, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc7, TaxClient.RetirementIncomeTransferCalc6, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc8, TaxClient.RetirementIncomeTransferCalc7, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                NextOne(AGPClient, TaxClient.RetirementIncomeTransferCalc9, TaxClient.RetirementIncomeTransferCalc8, TaxClient.TP1, null, SplitCount, TaxClient.RetirementIncomeTransferZeroTransfer[3], ref RetirementIncomeMinimum, ref LowestTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
              }

              // Fills the second result group with the same layout and rules as the first.
              TaxClient.RetirementIncomeTransferLowestPayable2[0] = RetirementIncomeMinimum;
              TaxClient.RetirementIncomeTransferLowestPayable2[1] = TPPayable;
              TaxClient.RetirementIncomeTransferLowestPayable2[2] = SPPayable;
              TaxClient.RetirementIncomeTransferLowestPayable2[3] = TaxClient.RetirementIncomeTransferLowestPayable2.Sum(1, 2);
              TaxClient.RetirementIncomeTransferLowestPayable2[4] = TPRefund;
              TaxClient.RetirementIncomeTransferLowestPayable2[5] = SPRefund;
              TaxClient.RetirementIncomeTransferLowestPayable2[6] = TaxClient.RetirementIncomeTransferLowestPayable2.Sum(4, 5);

              // Same rule as the first group: the change against the baseline is filled only for a
              // nonzero transfer.
              if (TaxClient.RetirementIncomeTransferLowestPayable2[0] != decimal.Zero)
              {
                TaxClient.RetirementIncomeTransferLowestPayable2[7] = -((TaxClient.RetirementIncomeTransferLowestPayable2[6]) - (TaxClient.RetirementIncomeTransferZeroTransfer[6]));
              }
              else
              {
                TaxClient.RetirementIncomeTransferLowestPayable2[7] = decimal.Zero;
              }
              TaxClient.RetirementIncomeTransferLowestPayable2.S[0] = string.Format("{0:C}", TaxClient.RetirementIncomeTransferLowestPayable2.R[0]);
              TaxClient.RetirementIncomeTransferLowestPayable2.S[1] = string.Format("{0:C}", MathUtil.CFindPos(TaxClient.RetirementIncomeTransferLowestPayable2.R[7]));
              TaxClient.RetirementIncomeTransferLowestPayable2.S[2] = string.Format("{0:C}", TaxClient.RetirementIncomeTransferLowestPayable2.R[3]);
              TaxClient.RetirementIncomeTransferLowestPayable2.S[3] = string.Format("{0:C}", MathUtil.CFindPos(-TaxClient.RetirementIncomeTransferLowestPayable2.R[6]));
              TaxClient.RetirementIncomeTransferLowestPayable2.S[4] = string.Format("{0:C}", MathUtil.CFindPos(TaxClient.RetirementIncomeTransferLowestPayable2.R[6]));
              TaxClient.RetirementIncomeTransferLowestPayable2.B[0] = 1;

              // If the second search found a lower combined payable, the two groups are swapped.
              // RetirementIncomeTransferLowestPayable then holds the lower total, and that is the
              // group verb 1 applies.
              if (TaxClient.RetirementIncomeTransferLowestPayable2[3] < TaxClient.RetirementIncomeTransferLowestPayable[3])
              {
                // A temporary group with the same real, string and byte counts holds one side, so
                // the swap through three CopyGroup calls loses neither result.
                var tmp = new TSingleGroup((TGPClient)null, string.Empty, TaxClient.RetirementIncomeTransferLowestPayable.RealCount, TaxClient.RetirementIncomeTransferLowestPayable.StringCount, TaxClient.RetirementIncomeTransferLowestPayable.ByteCount);
                tmp.CopyGroup(TaxClient.RetirementIncomeTransferLowestPayable2);
                TaxClient.RetirementIncomeTransferLowestPayable2.CopyGroup(TaxClient.RetirementIncomeTransferLowestPayable);
                TaxClient.RetirementIncomeTransferLowestPayable.CopyGroup(tmp);
              }
            }
            else
            {
              // Without a second search, B[0] of SplitPensionLowestPayable2 is set to 0.
              TaxClient.SplitPensionLowestPayable2.B[0] = 0;
            }
            // Resets the flag raised at the start, then recalculates with it back at 0.
            TaxClient.SplitPensionIncome.B[1] = 0;
            AGPClient.Owner.Calculate();

            // RetirementIncomeTransfer[3] gets the combined TP1[168] total from that
            // recalculation, rounded by CDollar and written to both spouses when a spouse exists.
            if (((TGPClient)TaxClient).Spouse != null)
            {
              StructUtil.Assign2Values(TaxClient.RetirementIncomeTransfer, 3, ((T12011Client)((TGPClient)TaxClient).Spouse).RetirementIncomeTransfer, 3, MathUtil.CDollar((TaxClient.TP1[168]) + (((T12011Client)((TGPClient)TaxClient).Spouse).TP1[168])));
            }
            else
            {
              TaxClient.RetirementIncomeTransfer[3] = MathUtil.CDollar(TaxClient.TP1[168]);
            }
            // For each calculator row with a nonzero R[0], field 0 is passed an all-ones mask and
            // rfDefaultUsed through AndOrRF, and the return is then recalculated once.
            for (int i = 0; i < TaxClient.RetirementIncomeTransferCalculator.GroupCount; i++)
            {
              if ((TaxClient.RetirementIncomeTransferCalculator[i]).R[0] != decimal.Zero)
              {
                (TaxClient.RetirementIncomeTransferCalculator[i]).AndOrRF(0, unchecked((FieldFlags)(-1)), FieldFlags.rfDefaultUsed);
              }
            }
            AGPClient.Owner.Calculate();
          }
          // Feature usage is reported every time verb 0 runs, even when the search was skipped, as
          // long as a notification object is set.
          if (AGPClient.GPClientNotification != null)
          {
            AGPClient.GPClientNotification.FeatureUsage(AGPClient, TFeature.tSplitPensionOptimalTransfer);
          }
          break;
        // Verb 1 applies the stored best transfer.
        case 1:
          // SHARED FLOW-THROUGH
          int SplitRef = 15;
          // Same birth-date test as verb 0: field 6 when T1Info[3] is below Age65BirthDate,
          // otherwise field 15.
          if (TaxClient.T1Info[3] < (decimal)T12011Client.TaxConstants.Age65BirthDate)
          {
            SplitRef = 6;
          }

          // Writes the stored best transfer into RetirementIncomeTransfer[2] and the chosen
          // schedule field together, then recalculates.
          StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(TaxClient.RetirementIncomeTransfer, 2), StructUtil.ValueRef(TaxClient.TP1ScheduleQ, SplitRef) }, TaxClient.RetirementIncomeTransferLowestPayable[0]);
          AGPClient.Owner.Calculate();
          if (AGPClient.GPClientNotification != null)
          {
            AGPClient.GPClientNotification.FeatureUsage(AGPClient, TFeature.tSplitPensionApplyOptimalTransfer);
          }
          break;
      }
    }

    /// <summary>
    /// Returns the menu text and hint for verb 0 or 1 from the form set's string table. Any other
    /// ID gets empty text and hint, and help context and shortcut are 0 in every case.
    /// </summary>
    public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
    {
      string String = string.Empty;
      ISparseStrings strs = AGPClient.GPFormSet.Strings;
      Hint = string.Empty;
      HelpContext = 0;
      AShortCutValue = 0;

      switch (AVerbId)
      {
        case 0:
          String = strs[T12011Main.mstTP1OptimizeRetirementIncomeTransfer];
          Hint = strs[T12011Main.mstTP1OptimizeRetirementIncomeTransferHint];
          break;
        case 1:
          // The apply verb's text is formatted with the stored best transfer, so it shows the
          // amount verb 1 will write.
          String = string.Format(strs[T12011Main.mstOptimizeRetirementIncomeTransfer], ((T12011Client)AGPClient.ObjectPointer).RetirementIncomeTransferLowestPayable[0]);
          Hint = strs[T12011Main.mstOptimizeRetirementIncomeTransferHint];
          break;
      }
      return String;
    }

    /// <summary>
    /// Returns 2, adding the apply verb, only when the schedule flag is 1 and a nonzero best
    /// transfer is stored. Otherwise it returns 1, so verb 0 is always offered.
    /// </summary>
    public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
    {
      if (((((T12011Client)AGPClient.ObjectPointer).TP1ScheduleQ.B[0]) == 1) && (((T12011Client)AGPClient.ObjectPointer).RetirementIncomeTransferLowestPayable[0] != decimal.Zero))
      {
        return 2;
      }
      else
      {
        return 1;
      }
    }
  }
}
