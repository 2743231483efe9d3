/*
 * Static helpers that work out fields for the client's TP1-related forms. One sums the amount
 * columns of table rows whose label matches an English or French text, and another totals income
 * from a group of slips. CalcTP1TotalIncome_CalcTP752 fills TP752 from T1Info and T777Details,
 * keeps one of three allocation blocks chosen by TP752.B[4], and mirrors fields from one linked
 * T2200 copy. CalcTP1TotalIncome_CalcNewTP59 totals the vehicles in TP59Auto and their TP59AutoCCA
 * rows, rebuilds the TP59CCAClass10 and TP59CCAClass101 lists, and routes its final total into
 * TP1OtherDed. Both routines update client groups in place, so later steps read fields set earlier
 * in the same call.
 */
using System;
using System.Linq;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.FormSet;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
  {
    #region Child Calculation Routines

    /// <summary>
    /// Scans every row of Table and adds R[1] + R[2] for each row whose S[0] equals English or
    /// French, ignoring case through ToLower. Matches are not deduplicated, so two matching rows
    /// with (10, 5) and (3, 0) give 18. An empty table, or one with no match, gives 0.
    /// </summary>
    public static decimal FindHSTandNonEligibleExpense(string English, string French, TExpandingGroup Table)
    {
      var result = 0m;
      for (int c = 0; c < Table.GroupCount; c++)
      {
        if (English.ToLower().CompareTo(((TSingleGroup)Table[c]).S[0].ToLower()) == 0 || French.ToLower().CompareTo(((TSingleGroup)Table[c]).S[0].ToLower()) == 0)
        {
          result += ((TSingleGroup)Table[c]).R[1] + ((TSingleGroup)Table[c]).R[2];
        }
      }
      return result;
    }

    /// <summary>
    /// Walks the slips from last to first and, for each slip whose field 4 is above zero, adds the
    /// CFindPos of field 1 minus field 3. For example, a slip with [1] = 800, [3] = 200 and [4] = 1
    /// adds 600. A slip with [4] of zero or less is skipped, and an empty group returns 0.
    /// </summary>
    public static decimal CalcTP1TotalIncome_SocialAssistance(TExpandingGroup SourceGroup)
    {
      Decimal TP89SSISlipIncomeMonth;
      var result = 0m;
      for (var LoopIndex = SourceGroup.GroupCount - 1; LoopIndex >= 0; LoopIndex--)
      {
        TSingleGroup SourceSlip = SourceGroup[LoopIndex];
        if (SourceSlip[4] > Decimal.Zero)
        {
          TP89SSISlipIncomeMonth = MathUtil.CFindPos(SourceSlip[1] - SourceSlip[3]);
          result = result + TP89SSISlipIncomeMonth;
        }
      }
      return result;
    }
    /// <summary>
    /// Fills TP752 in a fixed order because later lines read values written just before them, for
    /// example [3] from [1] and [2], and [18] from [16] and [17]. It also picks the T2200 copy that
    /// TP752 links to and copies that copy's fields, or clears them when no copy exists.
    /// </summary>
    public static void CalcTP1TotalIncome_CalcTP752(T12011Client T1Client)
    {
      T1Client.TP752[0] = TaxConstants.TaxYear;
      T1Client.TP752.S[0] = T1Client.T1Info.S[4];
      T1Client.TP752.S[1] = T1Client.T1Info.S[3];
      T1Client.TP752.S[2] = T1Client.T1Info.S[1];

      T1Client.TP752[1] = T1Client.T777Details[200];
      T1Client.TP752[2] = T1Client.T777Details[201];
      // [3] takes the smaller of [1] and [2]. [5] is the CFindPos of the excess over the
      // TP752EligibleToolLimit held in [4]. [6] caps [5] at TP752EligibleToolClaimLimit.
      T1Client.TP752[3] = MathUtil.CFindMin(T1Client.TP752[1], T1Client.TP752[2]);
      T1Client.TP752[4] = TaxConstants.TP752EligibleToolLimit;
      T1Client.TP752[5] = MathUtil.CFindPos(T1Client.TP752[3] - T1Client.TP752[4]);
      T1Client.TP752[6] = MathUtil.CFindMin(T1Client.TP752[5], TaxConstants.TP752EligibleToolClaimLimit);
      T1Client.TP752[7] = T1Client.T777Details[11];
      T1Client.TP752[8] = T1Client.T777Details[5];
      T1Client.TP752[9] = T1Client.T777Details[6];
      T1Client.TP752[10] = TaxConstants.TP752EligibleToolExpenseRate;
      // Applies the rate in [10] to [9] out of 100, rounded with CDollar. For example, [9] = 2000
      // with a rate of 5 gives 100.
      T1Client.TP752[11] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[9], T1Client.TP752[10], 100));
      T1Client.TP752[15] = MathUtil.CFindMax(T1Client.TP752[11], TaxConstants.TP752EligibleToolLimitApprenticeMechanic);
      T1Client.TP752[16] = MathUtil.CFindPos(T1Client.TP752[8] - T1Client.TP752[15]);
      T1Client.TP752[18] = T1Client.TP752.Sum(16, 17);
      T1Client.TP752[19] = MathUtil.CFindMin(T1Client.TP752[7], T1Client.TP752[18]);

      // [20] is non-zero only when [7] is below [18]. In that branch [19] equals [7], so [7] = 300
      // and [18] = 1000 give [20] = 700.
      if (T1Client.TP752[7] < T1Client.TP752[18])
      {
          T1Client.TP752[20] = T1Client.TP752[18] - T1Client.TP752[19];
      }
      else
      {
          T1Client.TP752[20] = 0;
      }

      T1Client.TP752[21] = T1Client.T777Details.NCSum(new[] { 16, 114 });
      T1Client.TP752[22] = T1Client.T777Details.NCSum(new[] { 14, 112 });
      if (T1Client.TP752.B[4] == 1)
      {
        T1Client.TP752[TPF1YStringLengthMax] = T1Client.TP752[22];
        T1Client.TP752[27] = T1Client.TP752[6];
        T1Client.TP752[28] = T1Client.TP752[1];
      }
      else
      {
        T1Client.TP752.ClearReals(new[] { TPF1YStringLengthMax, 27, 28 });
      }
      if (T1Client.TP752.B[4] == 2)
      {
        T1Client.TP752[30] = T1Client.TP752[22];
      }
      else
      {
        T1Client.TP752.ClearReals(new[] { 30 });
      }
      if (T1Client.TP752.B[4] == 3)
      {
        T1Client.TP752[34] = T1Client.TP752[22];
        T1Client.TP752[35] = T1Client.TP752.NCSum(new[] { 6, 16 });
        T1Client.TP752[36] = MathUtil.CFindMax(T1Client.TP752[1], T1Client.TP752[8]);
      }
      else
      {
        T1Client.TP752.ClearReals(new[] { 34, 35, 36 });
      }
      T1Client.TP752[29] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[TPF1YStringLengthMax], T1Client.TP752[27], T1Client.TP752[28]));
      T1Client.TP752[33] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[30], T1Client.TP752[31], T1Client.TP752[32]));
      T1Client.TP752[37] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[34], T1Client.TP752[35], T1Client.TP752[36]));
      // [23] adds the three block results. [24] is what remains of [22] after them, and [25] is
      // what remains of [21] after [24], each passed through CFindPos.
      T1Client.TP752[23] = T1Client.TP752.NCSum(new[] { 29, 33, 37 });
      T1Client.TP752[24] = MathUtil.CFindPos(T1Client.TP752[22] - T1Client.TP752[23]);
      T1Client.TP752[25] = MathUtil.CFindPos(T1Client.TP752[21] - T1Client.TP752[24]);
      // The existing T2200 link is kept only when that copy has both B[11] == 1 and B[25] != 0.
      // Otherwise the copies are searched in order, and the first with B[11] == 1 or B[25] != 0 is
      // linked instead. The old link is removed first, so TP752 is linked to one copy at a time.
      TSingleGroup FT2200 = ((TPrimativeGroup)T1Client.TP752).FindLinkSingle(T1Client.T2200);
      if ((FT2200 == null) || (FT2200.B[11] != 1 || FT2200.B[25] == 0))
      {
        for (Int32 SourceIndex = 0; SourceIndex < T1Client.T2200.CopyCount; SourceIndex++)
        {
          if (T1Client.T2200[SourceIndex].B[11] == 1 || T1Client.T2200[SourceIndex].B[25] != 0)
          {
            if (FT2200 != null)
            {
              ((TPrimativeGroup)T1Client.TP752).RemoveLink(FT2200);
            }
            FT2200 = T1Client.T2200[SourceIndex];
            ((TPrimativeGroup)FT2200).AddLink(T1Client.TP752);
            break;
          }
        }
        // The chosen copy must still pass the both-conditions test. If it does not, copy 0 is
        // linked whenever any copy exists, so FT2200 ends up null only when T2200 has no copies.
        if ((FT2200 == null) || (FT2200.B[11] != 1 || FT2200.B[25] == 0))
        {
          if (T1Client.T2200.CopyCount > 0)
          {
            if (FT2200 != null)
            {
              ((TPrimativeGroup)T1Client.TP752).RemoveLink(FT2200);
            }
            FT2200 = T1Client.T2200[0];
            ((TPrimativeGroup)FT2200).AddLink(T1Client.TP752);
          }
        }
      }
      // Mirrors identity strings, amounts [38]/[39] and flags B[1]-B[3] from the linked T2200.
      // With no copy these fields are cleared, so they never keep values from a copy that was
      // removed.
      if (FT2200 != null)
      {
        T1Client.TP752.S[3] = FT2200.S[TPF1YStringLengthMax];
        T1Client.TP752.S[5] = FT2200.S[5];
        T1Client.TP752.S[7] = FT2200.S[27];
        T1Client.TP752.S[8] = FT2200.S[29];
        T1Client.TP752.B[1] = FT2200.B[14];
        T1Client.TP752[38] = FT2200[10];
        T1Client.TP752[39] = FT2200[11];
        T1Client.TP752.B[2] = FT2200.B[12];
        T1Client.TP752.B[3] = FT2200.B[11];
      }
      else
      {
        T1Client.TP752.ClearReals(new[] { 38, 39 });
        T1Client.TP752.ClearStrings(new[] { 3, 5, 6, 7, 8 });
        T1Client.TP752.B[1] = 0;
        T1Client.TP752.B[2] = 0;
        T1Client.TP752.B[3] = 0;
      }
    }
    /// <summary>
    /// Builds TP59n in four stages: identity and period, employment expense lines from T777Details,
    /// vehicle totals with CCA class links, and home and income limits. It then routes the total in
    /// [22] to one of TP1OtherDed[1], [71] or [61]. The two English and French string sets are the
    /// labels passed to FindExpense for the travel-fare and telecommunications rows.
    /// </summary>
    public static void CalcTP1TotalIncome_CalcNewTP59(T12011Client T1Client)
    {
      ISparseStrings AS = T1Client.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
      ISparseStrings BS = T1Client.GPFormSet.GetLanguageSet(LanguageType.Francais).Strings;
      T1Client.TP59n.S[0] = T1Client.T1Info.S[4];
      T1Client.TP59n.S[2] = T1Client.T1Info.S[3];
      T1Client.TP59n.S[1] = T1Client.T1Info.S[1];
      T1Client.TP59n.B[10] = T1Client.T777.B[1];
      // The period start and end are set from the tax-year constants only while they read as zero,
      // so values already present are kept.
      if (T1Client.TP59n.PeekR(0) == 0)
      {
        StructUtil.InitializeValues((decimal)TaxConstants.StartOfTaxYear, StructUtil.ValueRef(T1Client.TP59n, 0));
      }
      if (T1Client.TP59n.PeekR(1) == 0)
      {
        StructUtil.InitializeValues((decimal)TaxConstants.EndOfTaxYear, StructUtil.ValueRef(T1Client.TP59n, 1));
      }
      decimal TP59BusMktDeductMax = FindExpense(AS[T12011Main.mstT777DetailsTravelFare], BS[T12011Main.mstT777DetailsTravelFare], T1Client.T777DetailsCommissionExpenses);
      Decimal TP59BusUseOfHomeMax = FindExpense(AS[T12011Main.mstT777DetailsTelecommunicationsExpenses], BS[T12011Main.mstT777DetailsTelecommunicationsExpenses], T1Client.T777DetailsSalaryExpenses);
      // The [5]/[6]/[8] lines and the commission part of [17] apply only when T777Details.B[2] is
      // 1 and the CFindPos of T777Details[107] minus TP59BusMktDeductMax exceeds [68] plus that
      // amount. Otherwise those lines are cleared, and [17] keeps only the salary-expense excess
      // over TP59BusUseOfHomeMax.
      if (T1Client.T777Details.B[2] == 1 && MathUtil.CFindPos(T1Client.T777Details[107] - TP59BusMktDeductMax) > T1Client.T777Details[68] + TP59BusMktDeductMax)
      {
        T1Client.TP59n[5] = T1Client.T777Details[241];
        T1Client.TP59n[6] = T1Client.T777Details[242];
        T1Client.TP59n[8] = MathUtil.CFindPos(T1Client.T777Details[243] - T1Client.TP59n[7]);
        T1Client.TP59n[17] = MathUtil.CFindPos(T1Client.T777DetailsCommissionExpenses.SumSlips(3) - TP59BusMktDeductMax) + MathUtil.CFindPos(T1Client.T777DetailsSalaryExpenses.SumSlips(3) - TP59BusUseOfHomeMax);
      }
      else
      {
        T1Client.TP59n.ClearReals(new[] { 5, 6, 8 });
        T1Client.TP59n[17] = MathUtil.CFindPos(T1Client.T777DetailsSalaryExpenses.SumSlips(3) - TP59BusUseOfHomeMax);
      }
      // [9] is half of [8], rounded with CDollar. For example, [8] = 1235 gives 617.5 before
      // rounding.
      T1Client.TP59n[9] = MathUtil.CDollar(T1Client.TP59n[8] * 0.5m);
      // Both CCA class lists start empty here. The links made in the vehicle loop below are
      // therefore rebuilt from scratch on every call, and their GroupCount checks count only links
      // from this call.
      T1Client.TP59CCAClass101.GroupCount = 0;
      T1Client.TP59CCAClass10.GroupCount = 0;
      var TP59TotalCapFeesDrive = 0m;
      Decimal TP59TotalCapFeesLease = Decimal.Zero;
      Decimal TP59TotalGasDrive = Decimal.Zero;
      Decimal TP59TotalGasLease = Decimal.Zero;
      Decimal TP59TotalBeginCapCost = Decimal.Zero;
      Decimal TP59InterestPaidYear = Decimal.Zero;
      Decimal TP59TaxReg = Decimal.Zero;
      Decimal TP59TaxNonReg = Decimal.Zero;
      Decimal TP59EndCapCostNewVehicles = Decimal.Zero;
      Decimal TP59TotalEndCapCost = Decimal.Zero;
      var Vehicles = 0;
      var CCAClass = 0m;
      var Make = 0m;
      var Model = 0m;
      String TempMake = String.Empty;
      String TempModel = String.Empty;
      int TPDate_Year = 0;
      int TPDate_Month = 0;
      int TPDate_Day = 0;
      TSingleGroup Auto;
      TSingleGroup TempAutoCCA;
      for (var AutoIndex = 0; AutoIndex < T1Client.TP59Auto.CopyCount; AutoIndex++)
      {
        Auto = T1Client.TP59Auto[AutoIndex];
        // Only vehicles with B[1] == 0 are counted and totalled. Vehicles counts them, so the
        // first qualifying vehicle, not copy 0, supplies the make, model, class and year shown
        // when there is exactly one.
        if (Auto.B[1] == 0)
        {
          Vehicles++;
          if (Vehicles == 1)
          {
            TempMake = Auto.S[0];
            // The year comes from the date in R[12] of the vehicle's first CCA row. It stays 0
            // when there is no CCA row or that date is zero.
            if (T1Client.TP59AutoCCA[AutoIndex].GroupCount > 0 && ((TSingleGroup)T1Client.TP59AutoCCA[AutoIndex][0]).R[12] != 0)
            {
              TDateTime.DecodeDate(((TSingleGroup)T1Client.TP59AutoCCA[AutoIndex][0]).R[12], ref TPDate_Year, ref TPDate_Month, ref TPDate_Day);
            }
            TempModel = Auto.S[1];
            Make = Auto[0];
            Model = Auto[1];
            CCAClass = Auto[2];
          }
          TP59TotalCapFeesDrive += Auto[12];
          TP59TotalCapFeesLease += Auto[15];
          TP59TotalGasDrive += Auto[18];
          TP59TotalGasLease += Auto[21];
          if (T1Client.TP59AutoCCA[AutoIndex].GroupCount > 0)
          {
            TP59TotalBeginCapCost += ((TSingleGroup)T1Client.TP59AutoCCA[AutoIndex][0]).R[9];
          }
          TP59InterestPaidYear += Auto[76];
          TP59TaxReg += Auto[24];
          TP59TaxNonReg += Auto[27];
          TP59EndCapCostNewVehicles += Auto[36];
          TP59TotalEndCapCost += Auto[39];
          if (T1Client.TP59AutoCCA[AutoIndex].GroupCount > 0)
          {
            TSingleGroup TP59AutoCCA1 = T1Client.TP59AutoCCA[AutoIndex][0];
            // A first CCA row with a non-zero [9] is linked by its class in [0]. Class 10 drops
            // any class 10.1 link and joins TP59CCAClass10 only while that list is empty. Class
            // 10.1 drops any class 10 link and joins TP59CCAClass101 while it has fewer than three
            // rows. Any other class, or a full list, leaves TempAutoCCA null, so nothing is
            // copied.
            if (TP59AutoCCA1[9] != 0)
            {
              if (TP59AutoCCA1[0] == 10)
              {
                TempAutoCCA = ((TPrimativeGroup)TP59AutoCCA1).FindLinkSingle(T1Client.TP59CCAClass101);
                if (TempAutoCCA != null)
                {
                  T1Client.TP59CCAClass101.DeleteGroup((Int32)TempAutoCCA.SlipNo);
                }
                TempAutoCCA = ((TPrimativeGroup)TP59AutoCCA1).FindLinkSingle(T1Client.TP59CCAClass10);
                if (TempAutoCCA == null && T1Client.TP59CCAClass10.GroupCount < 1)
                {
                  TempAutoCCA = T1TaxUtil.CreateLink(TP59AutoCCA1, T1Client.TP59CCAClass10);
                }
              }
              else
              {
                TempAutoCCA = null;
              }
              if (TP59AutoCCA1[0] == 10.1m)
              {
                TempAutoCCA = ((TPrimativeGroup)TP59AutoCCA1).FindLinkSingle(T1Client.TP59CCAClass10);
                if (TempAutoCCA != null)
                {
                  T1Client.TP59CCAClass10.DeleteGroup((Int32)TempAutoCCA.SlipNo);
                }
                TempAutoCCA = ((TPrimativeGroup)TP59AutoCCA1).FindLinkSingle(T1Client.TP59CCAClass101);
                if (TempAutoCCA == null && T1Client.TP59CCAClass101.GroupCount < 3)
                {
                  TempAutoCCA = T1TaxUtil.CreateLink(TP59AutoCCA1, T1Client.TP59CCAClass101);
                }
              }
              // Copies the CCA row into the linked line. Field 2 is the CFindPos of [2] minus
              // [14], and the other fields come straight from the row.
              if (TempAutoCCA != null)
              {
                TempAutoCCA[0] = TP59AutoCCA1[12];
                TempAutoCCA[1] = TP59AutoCCA1[3];
                TempAutoCCA[2] = MathUtil.CFindPos(TP59AutoCCA1[2] - TP59AutoCCA1[14]);
                TempAutoCCA[3] = TP59AutoCCA1[19];
                TempAutoCCA[4] = TP59AutoCCA1[4];
                TempAutoCCA[5] = TP59AutoCCA1[5];
                TempAutoCCA[6] = TP59AutoCCA1[6];
                TempAutoCCA[7] = TP59AutoCCA1[7];
                TempAutoCCA[8] = TP59AutoCCA1[8];
                TempAutoCCA[9] = TP59AutoCCA1[9];
                TempAutoCCA[10] = TP59AutoCCA1[10];
              }
            }
            else
            {
              // A zero [9] removes the row's link from both class lists.
              TempAutoCCA = ((TPrimativeGroup)TP59AutoCCA1).FindLinkSingle(T1Client.TP59CCAClass10);
              if (TempAutoCCA != null)
              {
                T1Client.TP59CCAClass10.DeleteGroup((Int32)TempAutoCCA.SlipNo);
              }
              TempAutoCCA = ((TPrimativeGroup)TP59AutoCCA1).FindLinkSingle(T1Client.TP59CCAClass101);
              if (TempAutoCCA != null)
              {
                T1Client.TP59CCAClass101.DeleteGroup((Int32)TempAutoCCA.SlipNo);
              }
            }
          }
        }
      }
      // With exactly one vehicle, the make, model, year and class fields are made editable and
      // filled, with the class written to both [33] and [43]. With several vehicles, those fields
      // are zeroed or blanked where permitted, then marked denied with the override and permitted
      // flags removed.
      if (Vehicles == 1)
      {
        T1Client.TP59n.AndOrRFList(new[] { 30, 31, 32, 33, 43 }, ~FieldFlags.Denied, FieldFlags.Permitted);
        T1Client.TP59n.AndOrSFList(new[] { 5, 7 }, ~FieldFlags.Denied, FieldFlags.Permitted);

        T1Client.TP59n.S[5] = TempMake;
        T1Client.TP59n.S[7] = TempModel;
        T1Client.TP59n[30] = TPDate_Year;
        T1Client.TP59n[31] = Make;
        T1Client.TP59n[32] = Model;
        StructUtil.Assign2Values(T1Client.TP59n, 33, T1Client.TP59n, 43, CCAClass);
      }
      else if (Vehicles > 1)
      {
        for (Int32 i = 30; i <= 33; i++)
        {
          if (((Int32)T1Client.TP59n.RF[i] & (Int32)FieldFlags.Permitted) == (Int32)FieldFlags.Permitted)
          {
                T1Client.TP59n[i] = 0;
          }
        }
        if (((Int32)T1Client.TP59n.RF[43] & (Int32)FieldFlags.Permitted) == (Int32)FieldFlags.Permitted)
        {
            T1Client.TP59n[43] = 0;
        }
        for (var i = 5; i <= 7; i++)
        {
          if (((Int32)T1Client.TP59n.SF[i] & (Int32)FieldFlags.Permitted) == (Int32)FieldFlags.Permitted)
          {
            T1Client.TP59n.S[i] = String.Empty;
          }
        }
        T1Client.TP59n.AndOrRFList(new[] { 30, 31, 32, 33, 43 }, ~(FieldFlags.Overridden | FieldFlags.Permitted), FieldFlags.Denied);
        T1Client.TP59n.AndOrSFList(new[] { 5, 7 }, ~(FieldFlags.Overridden | FieldFlags.Permitted), FieldFlags.Denied);
      }
      // Totals are written only when at least one vehicle qualified. [42] sums [34] through [41],
      // and [46] is [44] minus the new-vehicle part [45], so [46] equals TP59TotalEndCapCost. With
      // no vehicle, the totals and both class lists are cleared.
      if (Vehicles > 0)
      {
        T1Client.TP59n[34] = TP59TotalCapFeesDrive;
        T1Client.TP59n[35] = TP59TotalCapFeesLease;
        T1Client.TP59n[36] = TP59TotalGasDrive;
        T1Client.TP59n[37] = TP59TotalGasLease;
        T1Client.TP59n[38] = TP59TotalBeginCapCost;
        T1Client.TP59n[39] = TP59InterestPaidYear;
        T1Client.TP59n[40] = TP59TaxReg;
        T1Client.TP59n[41] = TP59TaxNonReg;
        T1Client.TP59n[42] = T1Client.TP59n.Sum(34, 41);
        T1Client.TP59n[44] = TP59TotalEndCapCost + TP59EndCapCostNewVehicles;
        T1Client.TP59n[45] = TP59EndCapCostNewVehicles;
        T1Client.TP59n[46] = T1Client.TP59n[44] - T1Client.TP59n[45];
      }
      else
      {
        for (var i = 31; i <= 32; i++)
        {
          if (((Int32)T1Client.TP59n.RF[i] & (Int32)FieldFlags.Permitted) == (Int32)FieldFlags.Permitted)
          {
                T1Client.TP59n[i] = 0;
          }
        }
        if (((Int32)T1Client.TP59n.RF[43] & (Int32)FieldFlags.Permitted) == (Int32)FieldFlags.Permitted)
        {
            T1Client.TP59n[43] = 0;
        }
        for (var i = 5; i <= 7; i++)
        {
          if (((Int32)T1Client.TP59n.SF[i] & (Int32)FieldFlags.Permitted) == (Int32)FieldFlags.Permitted)
          {
            T1Client.TP59n.S[i] = String.Empty;
          }
        }
        T1Client.TP59n.ClearReals(new[] { 34, 35, 36, 37, 38, 39, 40, 41, 42, 44, 45, 46 });
        T1Client.TP59CCAClass10.GroupCount = 0;
        T1Client.TP59CCAClass101.GroupCount = 0;
      }
      T1Client.TP59n[50] = T1Client.TP59CCAClass10.SumSlips(9) + T1Client.TP59CCAClass101.SumSlips(9); //9 in each
      T1Client.TP59n[10] = T1Client.TP59n[46];
      T1Client.TP59n[11] = T1Client.T777Details[231];
      T1Client.TP59n[12] = MathUtil.CDollar(T1Client.TP59n[11] * 0.5m);
      T1Client.TP59n[13] = T1Client.T777Details[233] + TP59BusMktDeductMax;
      T1Client.TP59n[14] = T1Client.T777Details[234];
      T1Client.TP59n[15] = TP59BusUseOfHomeMax;
      T1Client.TP59n[16] = T1Client.T777Details[235];
      T1Client.TP59n[18] = T1Client.TP784[12];
      decimal TP59Max;
      // When T777Details.B[2] is 1 and T777Details[107] exceeds [68] plus TP59BusMktDeductMax, the
      // expense lines are capped through CFindMin at T777Details[107] before [18] is added.
      // Otherwise all lines including [18] are summed without a cap. [19] and [66] always receive
      // the same value.
      if (T1Client.T777Details.B[2] == 1 && T1Client.T777Details[107] > T1Client.T777Details[68] + TP59BusMktDeductMax)
      {
        TP59Max = MathUtil.CFindMin(T1Client.TP59n.NCSum(new[] { 5, 6, 7, 9, 10, 12, 13, 14, 15, 16, 17 }), T1Client.T777Details[107]);
        T1Client.TP59n[19] = TP59Max + T1Client.TP59n[18];
        T1Client.TP59n[66] = TP59Max + T1Client.TP59n[18];
      }
      else
      {
        T1Client.TP59n[19] = T1Client.TP59n.NCSum(new[] { 5, 6, 7, 9, 10, 12, 13, 14, 15, 16, 17, 18 });
        T1Client.TP59n[66] = T1Client.TP59n.NCSum(new[] { 5, 6, 7, 9, 10, 12, 13, 14, 15, 16, 17, 18 });
      }
      T1Client.TP59n[55] = T1Client.T777Details[260];
      T1Client.TP59n[56] = T1Client.T777Details[261];
      T1Client.TP59n[57] = T1Client.T777Details[262];
      T1Client.TP59n[58] = T1Client.T777Details[263];
      // S[6] takes the description of the first work-at-home row and is left as it was when there
      // are no rows.
      if (T1Client.T777DetailsWorkHomeExpenses.GroupCount > 0)
      {
        T1Client.TP59n.S[6] = ((TSingleGroup)T1Client.T777DetailsWorkHomeExpenses[0]).S[0];
      }
      T1Client.TP59n[59] = T1Client.T777DetailsWorkHomeExpenses.SumSlips(3);
      T1Client.TP59n[60] = T1Client.TP59n.Sum(55, 59);
      T1Client.TP59n[61] = T1Client.T777Details[189];
      // [62] is the home expense total [60] less [61], through CFindPos. [64] adds [63], a value
      // not set by this method.
      T1Client.TP59n[62] = MathUtil.CFindPos(T1Client.TP59n[60] - T1Client.TP59n[61]);
      T1Client.TP59n[64] = T1Client.TP59n.Sum(62, 63);
      Decimal OtherPensions = T1Client.TP1[51];
      Decimal HomeManagementCosts = T1Client.TP1OtherDed[80];
      T1Client.TP59n[65] = MathUtil.CFindPos(T1Client.TP1.NCSum(new[] { 10, 16, 18 }) - T1Client.TP1OtherDed[2]);
      T1Client.TP59n[67] = OtherPensions + HomeManagementCosts;
      T1Client.TP59n[68] = T1Client.TP59n.Sum(66, 67);
      T1Client.TP59n[69] = MathUtil.CFindPos(T1Client.TP59n[65] - T1Client.TP59n[68]);
      StructUtil.Assign2Values(T1Client.TP59n, 20, T1Client.TP59n, 70, MathUtil.CFindMin(T1Client.TP59n[64], T1Client.TP59n[69]));
      T1Client.TP59n[71] = MathUtil.CFindPos(T1Client.TP59n[64] - T1Client.TP59n[70]);
      T1Client.TP59n[22] = T1Client.TP59n[19] + T1Client.TP59n[20];
      if (T1Client.T777.B[0] == 1 && MathUtil.CFindPos(T1Client.T777Details[107] - TP59BusMktDeductMax) >= T1Client.T777Details[68] + TP59BusMktDeductMax)
      {
        T1Client.TP1OtherDed[1] = T1Client.TP59n[22];
        T1Client.TP1OtherDed[71] = 0;
        T1Client.TP1OtherDed[61] = 0;
      }
      else
      {
        T1Client.TP1OtherDed[1] = 0;
        if (T1Client.TP59n[18] == T1Client.TP59n[22])
        {
          T1Client.TP1OtherDed[71] = 0;
          T1Client.TP1OtherDed[61] = T1Client.TP784[12];
        }
        else
        {
          T1Client.TP1OtherDed[71] = T1Client.TP59n[22];
          T1Client.TP1OtherDed[61] = 0;
        }
      }
    }

    #endregion
  }
}
