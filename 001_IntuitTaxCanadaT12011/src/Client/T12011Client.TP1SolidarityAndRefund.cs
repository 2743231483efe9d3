/*
 * Computes several tax return figures on a client's groups, with an optional spouse client. The
 * schedule D method fills two table rows, one per constant set and divisor. In each row it sums
 * flag-times-amount products into a credit, subtracts the larger income-based reduction and
 * spreads the result over a month count. The other three methods run only when TP1Calc.B[2] is
 * positive and chain through shared lines. The refund method writes 191 and 195, the transfer
 * method reads those and writes 192 and 196, and the finishing method reads all four.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
    static public void CalcTP1DSolidarityTaxCredit(T12011Client T1Client, T12011Client T1Spouse)
    {
      // For each entry c, column c-1 is multiplied by column c into column c+1; entry 1 gives
      // R[0]*R[1] into R[2], entry 34 gives R[33]*R[34] into R[35].
      int[] iDelCol ={ 1, 4, 7, 10, 13, 19, 22, 25, 28, 31, 34 };
      TSingleGroup TP1ScheduleD = T1Client.TP1ScheduleD;
      TExpandingGroup TP1ScheduleDTable = T1Client.TP1ScheduleDTable;
      decimal decSolidarity = 0;
      int iCol, i, iJ, iYearEnd, iYearStart;

      TTP1DConstants objTP1DConst;
      bool blnStudent;

      iCol = 0;
      iYearEnd = 6;
      iYearStart = 6;

      TP1ScheduleD = T1Client.TP1ScheduleD;
      TP1ScheduleDTable = T1Client.TP1ScheduleDTable;

      // Both divisors start at 6 and are passed by ref so this call can replace them; iYearEnd
      // divides row 0 and iYearStart divides row 1.
      T12011Client.SetTP1ScheduleDConstants(T1Client, iDelCol, ref iYearEnd, ref iYearStart);

      // Students are marked by either flag; for non-students the loop below zeroes result columns
      // 11, 14, 20 and 23.
      blnStudent = ((TP1ScheduleD.B[4] == 1) || (TP1ScheduleD.B[6] == 1));

      objTP1DConst = T12011Client.TaxConstants.TP1DAmountsBeforeJan01NextYear;

      iCol = iYearEnd;

      // Row 0 uses the constants for amounts before January 1 of the next year; row 1 switches to
      // the post-December 31 constants and the other divisor.
      for (i = 0; i <= 1; i++)
      {
        if (i == 1)
        {
          objTP1DConst = T12011Client.TaxConstants.TP1DAmountsAfterDec31CurrYear;

          iCol = iYearStart;
        }

        if (TP1ScheduleD.B[2] == 1)
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[3] = 1;
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[3] = 0;
        }

        if (TP1ScheduleD.B[3] == 1)
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[6] = 1;
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[6] = 0;
        }

        ((TSingleGroup)TP1ScheduleDTable[i]).R[15] = Math.Round(TP1ScheduleD.R[2]);

        // R[9] and R[12] are set as opposite 0/1 flags, so only one of the products R[8]*R[9] and
        // R[11]*R[12] can be nonzero.
        if ((TP1ScheduleD.B[2] == 1) || ((TP1ScheduleD.B[2] == 2) && (TP1ScheduleD.R[2] > 0)))
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[9] = 0;
          ((TSingleGroup)TP1ScheduleDTable[i]).R[12] = 1;
          ((TSingleGroup)TP1ScheduleDTable[i]).R[16] = objTP1DConst.LivingWithSpouseOrRoomatePropertyTaxCredit;
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[9] = 1;
          ((TSingleGroup)TP1ScheduleDTable[i]).R[12] = 0;
          ((TSingleGroup)TP1ScheduleDTable[i]).R[16] = objTP1DConst.LivingSelfPropertyTaxCredit;
        }

        // R[17] is a negative sharing adjustment, R[16]/(R[15]+1) - R[16], rounded away from zero;
        // with R[16]=600 and R[15]=2 it is 200-600 = -400.
        if (((TSingleGroup)TP1ScheduleDTable[i]).R[15] >= 1)
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[17] = Math.Round(Convert.ToDecimal((MathUtil.ESafeDivide(((TSingleGroup)TP1ScheduleDTable[i]).R[16], ((TSingleGroup)TP1ScheduleDTable[i]).R[15] + 1) - Convert.ToDouble(((TSingleGroup)TP1ScheduleDTable[i]).R[16]))), MidpointRounding.AwayFromZero);
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[17] = 0;
        }

        int iAge;
        iAge = (int)Math.Round(TP1ScheduleD.R[3], MidpointRounding.AwayFromZero);

        ((TSingleGroup)TP1ScheduleDTable[i]).R[21] = Math.Round(TP1ScheduleD.R[4], MidpointRounding.AwayFromZero);
        // R[18] is written only when the rounded age reaches R[21]; otherwise it keeps its
        // previous value.
        if (iAge >= ((TSingleGroup)TP1ScheduleDTable[i]).R[21])
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[18] = iAge - ((TSingleGroup)TP1ScheduleDTable[i]).R[21];
        }

        if (TP1ScheduleD.B[8] == 1)
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[24] = 1;
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[24] = 0;
        }
        if (TP1ScheduleD.B[12] == 1)
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[27] = 1;
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[27] = 0;
        }

        // Copying R[18] and R[21] into R[30] and R[33] makes them the multipliers for columns 31
        // and 34.
        if (TP1ScheduleD.B[10] == 1)
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[30] = ((TSingleGroup)TP1ScheduleDTable[i]).R[18];
          ((TSingleGroup)TP1ScheduleDTable[i]).R[33] = ((TSingleGroup)TP1ScheduleDTable[i]).R[21];
        }
        else
        {
          ((TSingleGroup)TP1ScheduleDTable[i]).R[30] = 0;
          ((TSingleGroup)TP1ScheduleDTable[i]).R[33] = 0;
        }

        decimal decAmount2;
        decAmount2 = 0;
        decSolidarity = 0;
        for (iJ = iDelCol.GetLowerBound(0); iJ <= iDelCol.GetUpperBound(0); iJ++)
        {
          decAmount2 = ((TSingleGroup)TP1ScheduleDTable[i]).R[iDelCol[iJ] - 1] * ((TSingleGroup)TP1ScheduleDTable[i]).R[iDelCol[iJ]];
          if (!blnStudent)
          {
            // The target column is iDelCol[iJ]+1, so these cases are entries 10, 13, 19 and 22.
            switch (iDelCol[iJ] + 1)
            {
              case 11:
              case 14:
              case 20:
              case 23:
                decAmount2 = 0;
                break;
            }
          }
          ((TSingleGroup)TP1ScheduleDTable[i]).R[iDelCol[iJ] + 1] = decAmount2;
          decSolidarity += ((TSingleGroup)TP1ScheduleDTable[i]).R[iDelCol[iJ] + 1];

        }
        // The negative sharing adjustment from R[17] is applied after all products are summed.
        decSolidarity += ((TSingleGroup)TP1ScheduleDTable[i]).R[17];

        TP1ScheduleD.R[i + 9] = decSolidarity;


        decimal decNetIncome, decSpouseIncome, decTaxableIncome;
        // Income is the client's TP1[68] plus Bankrupt[30]. When TP1.B[4] is 2, the spouse's same
        // lines are added, or T1Info[8] if no spouse client is given.
        decNetIncome = T1Client.TP1[68] + T1Client.Bankrupt[30];

        if (T1Client.TP1.B[4] == 2)
        {
          if (T1Spouse != null)
          {
            decNetIncome += T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
          }
          else
          {
            decNetIncome += T1Client.T1Info[8];
          }
        }

        // The combined income is always halved and rounded away from zero, so 50001 becomes 25001.
        decSpouseIncome = Math.Round(decNetIncome / 2, MidpointRounding.AwayFromZero);
        TP1ScheduleD.R[i + 11] = decSpouseIncome;
        decTaxableIncome = MathUtil.CFindPos(TP1ScheduleD.R[i + 11] - TP1ScheduleD.R[i + 13]);
        TP1ScheduleD.R[i + 15] = decTaxableIncome;

        TP1ScheduleD.R[i + 19] = Math.Round(MathUtil.EMulDiv(TP1ScheduleD.R[i + 15], TP1ScheduleD.R[i + 17], 100), MidpointRounding.AwayFromZero);

        TP1ScheduleD.R[21 + i] = ((TSingleGroup)TP1ScheduleDTable[i]).R[2] + ((TSingleGroup)TP1ScheduleDTable[i]).R[5] + ((TSingleGroup)TP1ScheduleDTable[i]).R[8];

        TP1ScheduleD.R[i + 25] = Math.Round(MathUtil.EMulDiv(TP1ScheduleD.R[i + 15], TP1ScheduleD.R[i + 23], 100), MidpointRounding.AwayFromZero);

        // The credit is the larger of two differences, each floored at zero: row total less the
        // first reduction, and R[21+i] less the second.
        TP1ScheduleD.R[i + 5] = Math.Round(MathUtil.CFindMax(MathUtil.CFindPos(TP1ScheduleD[i + 9] - TP1ScheduleD.R[i + 19]), MathUtil.CFindPos(TP1ScheduleD[i + 21] - TP1ScheduleD.R[i + 25])), MidpointRounding.AwayFromZero);

        TP1ScheduleD.R[i + 7] = Math.Round(MathUtil.CSafeDivide(TP1ScheduleD.R[i + 5], iCol), MidpointRounding.AwayFromZero);
      }//for
    }

    static public void CalcTP1RefundOrBalanceDue(T12011Client T1Client, T12011Client T1Spouse)
    {
      // Nothing runs without a client or when TP1Calc.B[2] is not positive.
      if ((T1Client != null)
          && (T1Client.TP1Calc.B[2] > 0))
      {
        if (T1Client.T1.B[6] == 6)
          T1Client.TP1[181] = T1Client.TP1QPPContributions[21];
        else
          T1Client.TP1[181] = 0;

        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.TP1, 182) }, T1Client.TP1OtherCredits[24]);

        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.TP1, 183) }, T1Client.T1OtherCredits[8]);

        ArrayList objBankruptValues = new ArrayList(new BankruptStatus[] { BankruptStatus.Yes });

        if (!objBankruptValues.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
        {
          // When TP1.B[17] is 1, ScheduleC[49] is scaled by a percentage, from TP22[38] if T1.B[6]
          // is 6 and from TP25[38] otherwise. For example, 1000 at 40 gives 400.
          if (T1Client.TP1.B[17] == 1)
          {
            if (T1Client.T1.B[6] == 6)
              T1Client.TP1[184] = MathUtil.CDollar(T1Client.TP1ScheduleC[49] * (T1Client.TP22[38] / 100));
            else
              T1Client.TP1[184] = MathUtil.CDollar(T1Client.TP1ScheduleC[49] * (T1Client.TP25[38] / 100));
          }
          else
          {
            T1Client.TP1[184] = T1Client.TP1ScheduleC[49];
          }
        }
        else
          T1Client.TP1[184] = 0;

        T1Client.TP1[56] = T1Client.TP1ScheduleP[55];

        T1Client.TP1[185] = T1Client.VD358[12];

        if (T1Client.TP1ScheduleQ.B[0] == 1)
          T1Client.TP1[223] = T1Client.TP1ScheduleQ[20];
        else
          T1Client.TP1[223] = 0;
        if (T1Spouse != null)
        {
          T1Client.TP1.AndOrRF(225, unchecked((FieldFlags)(-1)), FieldFlags.LockedByCode);
          T1Client.TP1[225] = T1Spouse.TP1ScheduleQ[20];
        }
        else if (T1Client.TP1.RF[225] == FieldFlags.LockedByCode)
        {
          T1Client.TP1.AndOrRF(225, unchecked((FieldFlags)(-4)), 0);
        }

        T1Client.TP1[224] = MathUtil.CFindPos(T1Client.TP1[180] - T1Client.TP1[223]);

        T1Client.TP1[189] = T1Client.TP1.NCSum(181, 182, 183, 185, 184, 186, 188, 56, 215, 226, 224, 225);

        if (T1Client.TP1ScheduleJ[24] == 0 && T1Client.TP1ScheduleJ.B[1] == 1 && T1Client.TP1ScheduleJ.B[2] == 1 && T1Client.TP1ScheduleJ.B[3] == 1 && T1Client.TP1ScheduleJ.B[5] == 1)
        {
          T1Client.TP1[227] = 0;
        }
        else
        {
          T1Client.TP1[227] = T1Client.TP1OtherCredits[75];
        }

        T1Client.TP1[228] = T1Client.TP1.NCSum(189, 227);

        T1Client.TP1[190] = T1Client.TP1[168] - T1Client.TP1[228];

        T1Client.TP1[191] = MathUtil.CFindPos(-T1Client.TP1[190]);

        T1Client.TP1[195] = MathUtil.CFindPos(T1Client.TP1[190]);

      } // if(T1Client.TP1Calc.B[2] > 0)
    }

    static public void CalcTP1RefundOrBalanceTransfer(T12011Client T1Client, T12011Client T1Spouse)
    {
      if ((T1Client.TP1Calc.B[2] <= 0) || ((T1Spouse != null) && (T1Spouse.TP1Calc.B[2] <= 0)))
      {
        if (T1Client.TP1Calc.B[2] > 0)
        {
          T1Client.TP1.ClearReals(192, 196);
        }
        if (T1Spouse != null && T1Spouse.TP1Calc.B[2] > 0)
        {
          T1Spouse.TP1.ClearReals(192, 196);
        }
        return;
      }

      if (T1Client.TP1Calc.B[2] > 0)
      {
        // A transfer needs a spouse, T1Info.B[30] set to 1 for both parties, and a nonzero
        // TP1Calc.B[0]; in every other case both parties' lines are cleared.
        if (T1Spouse != null && T1Client.T1Info.B[30] == 1 && T1Spouse.T1Info.B[30] == 1 && T1Client.TP1Calc.B[0] != 0)
        {
          if (T1Spouse.TP1[195] > 0 && T1Client.TP1[191] > 0)
          {
            // The smaller of the spouse's balance and the client's refund moves between them. A
            // 400 balance against a 1000 refund puts 400 in spouse 196 and client 192, then the
            // opposite lines are zeroed.
            StructUtil.Assign2Values(T1Spouse.TP1, 196, T1Client.TP1, 192, MathUtil.CFindMin(T1Spouse.TP1[195], T1Client.TP1[191]));
            StructUtil.Assign2Values(T1Spouse.TP1, 192, T1Client.TP1, 196, 0);
          }
          else if (T1Spouse.TP1[191] > 0 && T1Client.TP1[195] > 0)
          {
            StructUtil.Assign2Values(T1Spouse.TP1, 192, T1Client.TP1, 196, MathUtil.CFindMin(T1Spouse.TP1[191], T1Client.TP1[195]));
            StructUtil.Assign2Values(T1Spouse.TP1, 196, T1Client.TP1, 192, 0);
          }
          else
          {
            T1Client.TP1.ClearReals(192, 196);
            T1Spouse.TP1.ClearReals(192, 196);
          }
        }
        else
        {
          T1Client.TP1.ClearReals(192, 196);
          if (T1Spouse != null)
          {
            T1Spouse.TP1.ClearReals(192, 196);
          }
        }
      }
    }

    static public void CalcTP1FinishJacket(T12011Client T1Client, T12011Client T1Spouse)
    {
      if (T1Client.TP1Calc.B[2] > 0)
      {
        T1Client.TP1[193] = T1Client.TP1[191] - T1Client.TP1[192];

        // An accelerated refund needs every listed condition to hold: a refund of at most 3000,
        // nothing transferred, and a positive remainder.
        if (T1Client.TP1.B[9] == 0
            && T1Client.Bankrupt.B[1] == 0
            && T1Client.T1Info[4] == 0
            && T1Client.TP1[191] <= 3000m
            && T1Client.TP1[192] == 0
            && T1Client.TP1[193] > 0
            && T1Client.T1Info.B[3] != 1
            && T1Client.T1Info.B[18] != 1)
        {
          // The later self-employed cutoff applies if either the client or the spouse has a
          // positive TP1[32].
          if (T1Client.T1Info[7] < T12011Client.TaxConstants.TP1AcceleratedRefundDate
              || (T1Client.T1Info[7] < T12011Client.TaxConstants.TP1AcceleratedRefundDateSelfEmployed
                  && ((T1Client.TP1[32] > 0)
                      || ((T1Spouse != null)
                          && (T1Spouse.TP1[32] > 0)))))
          {
            T1Client.TP1[194] = T1Client.TP1[193];
          }
          else
          {
            T1Client.TP1[194] = 0;
          }
        }
        else
        {
          T1Client.TP1[194] = 0;
        }

        T1Client.TP1[197] = MathUtil.CFindPos(T1Client.TP1[195] - T1Client.TP1[196]);
      } // if(T1Client.TP1Calc.B[2] > 0) 
    }
  }
}
