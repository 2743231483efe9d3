/*
 * Computes the amounts on a T12012Client's forms: tiered pension and credit amounts, the
 * home-buyer, basic personal, employment and age-related amounts, the RIF and RSP amounts, the
 * T1032 split and its transfer between two returns, net capital loss conversions, the
 * eligible-dependant lines of Schedule5, the T1A figures and the T657 capital-gain totals. Every
 * method is static and reads and writes numbered real, byte and string slots on the client's form
 * groups, so call order matters. For example, CalcBasicAmountsPart2_CalcT657Part2 adds T657[7],
 * which CalcBasicAmountsPart2_CalcT657Part1 writes, and TransferT1032Results copies each return's
 * T1032[7] into the other return's Schedule2.
 */
using System;
using ProFileTL.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12012.Misc;

namespace Intuit.Tax.Canada.T12012.Client
{
  using Base = Intuit.Tax.Canada.T1.Client.T1Client;

  public partial class T12012Client : Base, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
  {
    /// <summary>
    /// Fills T1OtherCredits and Schedule1 in one pass where later lines read earlier ones, for
    /// example T1OtherCredits[25] feeds [22] and [26]. Statements that depend on each other must
    /// keep this order.
    /// </summary>
    public static void CalcBasicAmountsPart1(T12012Client T1Client, T12012Client T1Spouse, bool Taxpayer)
    {
      // T1OtherCredits[40] takes column 18 totalled over the T5013 table, and the next line adds
      // it to [41].
      T1Client.T1OtherCredits[40] = SumT5013Table(T1Client, 18);
      T1Client.Schedule1.Assign2Values(121, T1Client.T1OtherCredits, 42, T1Client.T1OtherCredits.Sum(40, 41));
      // The first 400 is taken at 75%, so this step never exceeds 300.
      T1Client.T1OtherCredits[43] = (T1Client.T1OtherCredits[42].CFindMin(400) * .75M).CDollar();
      // The second tier covers the part between 400 and 750, at most 350, taken at 50%, so it
      // never exceeds 175.
      T1Client.T1OtherCredits[44] = ((T1Client.T1OtherCredits[42] - 400).FindPos().CFindMin(350) * .5M).CDollar();
      // Everything above 750 is taken at one third, with no upper limit of its own.
      T1Client.T1OtherCredits[45] = ((T1Client.T1OtherCredits[42] - 750).CFindPos() * .333333M).CDollar();
      // The tier total is capped at 650. Example: with [42] = 1000 the tiers are 300, 175 and
      // 83.33, which gives 558.33, under the cap.
      T1Client.Schedule1.Assign2Values(122, T1Client.T1OtherCredits, 46, T1Client.T1OtherCredits.Sum(43, 45).CFindMin(650));

      // Home Buyer’s Amount
      if (Convert.ToBoolean(T1Client.T1OtherCredits.B[0]))
      {
        // The flag on T1OtherCredits.B[0] turns on the federal home-buyer amount. The SK amount in
        // [117] is added only when T1Info.B[11] is 3.
        T1Client.T1OtherCredits[30] = TaxConstants.HomeBuyersCredit;
        // SK claim
        if (T1Client.T1Info.B[11] == 3)
        {
          T1Client.T1OtherCredits[117] = TaxConstants.HomeBuyersCreditSK;

        }
        else
        {
          T1Client.T1OtherCredits[117] = 0.0M;
        }
      }
      else
      {
        T1Client.T1OtherCredits[30] = 0.0M;
        T1Client.T1OtherCredits[117] = 0.0M;
      }
      // Under the 90 percent rule both the federal ([32]) and SK ([119]) claims are zero.
      // Otherwise each is the available amount less the amount in [31] or [118], floored at zero.
      if (IsSubjectTo90PercentRule(T1Client))
      {
        T1Client.T1OtherCredits[32] = 0.0M;
        T1Client.T1OtherCredits[119] = 0.0M;
      }
      else
      {
        T1Client.T1OtherCredits[32] = (T1Client.T1OtherCredits[30] - T1Client.T1OtherCredits[31]).CFindPos();
        T1Client.T1OtherCredits[119] = (T1Client.T1OtherCredits[117] - T1Client.T1OtherCredits[118]).CFindPos(); // SK
      }
      // Schedule1[146] receives only the federal result. The SK amount stays in
      // T1OtherCredits[119].
      T1Client.Schedule1[146] = T1Client.T1OtherCredits[32];

      T1Client.T1OtherCredits[60] = T1Client.T4Summary[6]; // OAS
      T1Client.T1OtherCredits[61] = T1Client.T4ASummary[3]; // CPP
      // A disability-pension primary flag limits the OAS pension amount to T4AOAS column 3.
      // Otherwise columns 3 and 4 are added.
      T1Client.T1OtherCredits[62] = T1Client.T1.B[6] == (int)TT1PrimaryFlag.pfDisabilityPension ? T1Client.T4AOAS[3] : T1Client.T4AOAS.Sum(3, 4); // OAS Pension
      T1Client.T1OtherCredits[63] = T1Client.T4APSummary[4]; // Other Pensions

      T1Client.T1OtherCredits[28] = T1Client.T4ARCASummary[5]; // RCA

      T1Client.T1OtherCredits[65] = T1Client.T4RIFSummary[5]; // RIF
      T1Client.T1OtherCredits[66] = T1Client.T4RSPSummary[6]; // RSP
      T1Client.T1OtherCredits[67] = T1Client.T4E.NCSum(2, 7); // T4E Table 4

      // T1Calc.B[1] is 1 unless the person is deceased, or is a non-resident whose NonResident
      // real 3 is below 90. A non-resident with 90.0 there still gets 1. The flag gates the basic
      // personal amount and the pension block below.
      T1Client.T1Calc.B[1] = Convert.ToByte(T1Client.T1Info.B[28] != (int)TT1Residence.rsT1Deceased && (T1Client.T1Info.B[28] != (int)TT1Residence.rsT1NonResident || T1Client.NonResident.PeekR(3) >= 90.0M));

      // One would hope thi is the same as "not TT1Residence.rsT1Deceased", but since it's being in two places we'll be sure about this one
      if (Convert.ToBoolean(T1Client.T1Calc.B[1]))
      {
        // The basic personal amount is prorated by two day counts, T1Calc[3] and T1Calc[4], each
        // over DaysInYear. Example: T1Calc[3] at half of DaysInYear and T1Calc[4] equal to
        // DaysInYear gives half the amount.
        T1Client.Schedule1[94] = (TaxConstants.BasicPersonalAmount * T1Client.T1Calc[3]
          / TaxConstants.DaysInYear * T1Client.T1Calc[4]
          / TaxConstants.DaysInYear).CDollar();
      }
      else
        T1Client.Schedule1[94] = 0.0M;

      // The volunteer firefighter amount needs Schedule1.B[3] to be 1 and the 90 percent rule not
      // to apply. Otherwise the line is zero.
      if (T1Client.Schedule1.B[3] == 1 && !IsSubjectTo90PercentRule(T1Client))
        T1Client.Schedule1[148] = TaxConstants.VolunteerFireFightersAmount;
      else
        T1Client.Schedule1[148] = 0.0M;

      // Canada employment amount
      if (IsSubjectTo90PercentRule(T1Client))
      {
        T1Client.Schedule1[131] = 0.0M;
      }
      else
      {
        T1Client.Schedule1[131] = (T1Client.T1[20] + T1Client.T1[22]).FindMin(
          (TaxConstants.CanadaEmploymentAmount - T1Client.Bankrupt.Sum(78, 79)).CDollar().CFindPos());
      }

      // When T1Calc.B[1] is 0, T1OtherCredits[20] and [21] are not written here and keep whatever
      // they held before.
      if (Convert.ToBoolean(T1Client.T1Calc.B[1]))
      {
        T1Client.T1OtherCredits[20] = T1Client.T1[26];
        // At 65 or older, where T1Info[4] is zero or the age computed at T1Info[4] is also 65 or
        // more, the whole T4RSP summary column 0 counts. Otherwise only table rows whose B[0] is
        // positive are added.
        if (T1Client.T1Calc[0] >= 65 && (T1Client.T1Info[4] == 0.0M || MathUtil.FindAge(T1Client.T1Info[4], T1Client.T1Info[3], 21) >= 65))
          T1Client.T1OtherCredits[21] = T1Client.T4RSPSummary[0];
        else
        {
          decimal rspTotal = 0.0M;
          for (int row = 0; row < T1Client.T4RSPTable.GroupCount; row++)
          {
            if (((TSingleGroup)T1Client.T4RSPTable[row]).B[0] > 0)
              rspTotal += ((TSingleGroup)T1Client.T4RSPTable[row]).R[0];
          }
          T1Client.T1OtherCredits[21] = rspTotal;
        }
      }

      T1Client.T1OtherCredits[23] = T1Client.T1OtherDed.NCSum(51, 54, 18, 55);
      T1Client.T1OtherCredits[24] = T1Client.T1OtherIncome[100];

      // These totals collect columns 8 and 7 of RIF rows with a positive column 1. A row counts
      // when the birth date T1Info[3] is set and earlier than Age65BirthDate, or when the row's
      // own B[0] is 1.
      decimal rifExcessTotal = 0.0M;
      decimal rifMinimumTotal = 0.0M;
      for (int row = 0; row < T1Client.T4RIFTable.GroupCount; row++)
      {
        TSingleGroup rifRow = T1Client.T4RIFTable[row];
        if (rifRow[1] > 0.0M)
        {
          if ((T1Client.T1Info[3] != 0.0M && T1Client.T1Info[3] < TaxConstants.Age65BirthDate) || rifRow.B[0] == 1)
          {
            rifExcessTotal += rifRow[8];
            rifMinimumTotal += rifRow[7];
          }
        }
      }

      // The first two branches use the same formula: the excess plus the minimum, where the
      // minimum is capped at T1RRSPDeduction[5]. Only the remaining age case uses RRIFRate times
      // (T4RIFSummary[1] − T1OtherIncome[56]), floored at zero.
      if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 21) >= 65)
        T1Client.T1OtherCredits[9] = rifExcessTotal + rifMinimumTotal.CFindMin(T1Client.T1RRSPDeduction[5]);
      else if (MathUtil.FindAge(T1Client.T1Info[4], T1Client.T1Info[3], 21) < 65)
        T1Client.T1OtherCredits[9] = rifExcessTotal + rifMinimumTotal.CFindMin(T1Client.T1RRSPDeduction[5]);
      else
        T1Client.T1OtherCredits[9] = (TaxConstants.RRIFRate * (T1Client.T4RIFSummary[1] - T1Client.T1OtherIncome[56])).CFindPos();

      T1Client.T1OtherCredits[25] = T1Client.T1OtherCredits.NCSum(23, 24, 9);
      T1Client.T1OtherCredits[22] = (T1Client.T1OtherCredits[20] - T1Client.T1OtherCredits[25]).CFindPos();
      T1Client.T1OtherCredits[26] = T1Client.T1OtherCredits[22] + T1Client.T1OtherCredits[21];

      // Outside Quebec filing, [116] is copied into EFILE[12]. EFILE[13] adds T4E column 1 only
      // for rows whose column 6 is positive. Quebec filers get both EFILE lines cleared.
      if (IsNotFilingQuebec(T1Client))
      {
        T1Client.T1OtherCredits[116] = T1Client.T4Summary[42] + T1Client.T4E[6];
        T1Client.T1EFILE[12] = T1Client.T1OtherCredits[116];
        decimal insurableTotal = 0.0M;
        foreach (TExpandingGroupRow eiRow in T1Client.T4ETable)
          insurableTotal += ((TSingleGroup)eiRow)[6] > 0.0M ? ((TSingleGroup)eiRow)[1] : 0.0M;
        T1Client.T1EFILE[13] = T1Client.T4Summary[43] + insurableTotal;
      }
      else
      {
        T1Client.T1OtherCredits[116] = 0.0M;
        T1Client.T1EFILE.ClearReals(12, 13);
      }
    }

    /// <summary>
    /// Totals column 3 of T4A rows whose column 42 is positive. An empty table returns 0.
    /// </summary>
    private static decimal GetIncomeTaxForVariablePensionBenefit(T12012Client T1Client)
    {
      decimal total = 0.0M;

      foreach (TExpandingGroupRow variableBenefitRow in T1Client.T4ATable)
      {
        if (((TSingleGroup)variableBenefitRow)[42] > 0.0M)
          total += ((TSingleGroup)variableBenefitRow)[3];
      }

      return total;
    }
    public static void CalcT1032Step5(T12012Client T1Client)
    {
      if (T1Client.T1032.B[0] != 0 && SetUtil.IsIn((TT1Residence)T1Client.T1Info.B[28], new[] { TT1Residence.rsT1Resident, TT1Residence.rsT1DeemedResident }))
      {
        if (T1Client.T1032.B[0] == 1)
        {
          T1Client.T1032[24] = T1Client.T1OtherCredits[96];
          T1Client.T1032[25] = T1Client.T1032[17];
          T1Client.T1032[26] = (T1Client.T1032[24] - T1Client.T1032[25]).CFindPos();
          T1Client.T1032.ClearReals(27, 28, 29);
        }
        else
        {
          T1Client.T1032[27] = (T1Client.T1OtherCredits[96] - T1Client.T1OtherCredits[95]).CFindPos();
          T1Client.T1032[28] = T1Client.T1032[17];
          T1Client.T1032[29] = T1Client.T1032[27] + T1Client.T1032[28];
          T1Client.T1032.ClearReals(24, 25, 26);
        }
      }
      else
        T1Client.T1032.ClearReals(24, 25, 26, 27, 28, 29);
    }

    public static void TransferT1032Results(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Spouse != null)
      {
        if (T1Client.T1032.B[0] == 1)
        {
          T1Client.T1[137] = T1Client.T1032[7];
          T1Client.T1[52] = 0.0M;
        }
        else
        {
          T1Client.T1[52] = T1Client.T1032[7];
          T1Client.T1[137] = 0.0M;
        }

        if (T1Spouse.T1032.B[0] == 1)
        {
          T1Spouse.T1[137] = T1Spouse.T1032[7];
          T1Spouse.T1[52] = 0.0M;
        }
        else
        {
          T1Spouse.T1[52] = T1Spouse.T1032[7];
          T1Spouse.T1[137] = 0.0M;
        }

        T1Client.Schedule2[33] = T1Spouse.T1[52];
        T1Client.Schedule2[38] = T1Spouse.T1[137];
        T1Spouse.Schedule2[33] = T1Client.T1[52];
        T1Spouse.Schedule2[38] = T1Client.T1[137];
      }
      else
      {
        // Without a spouse the mapping is crossed. B[0] = 1 puts [7] in T1[137] and Schedule2[33].
        // Any other value puts it in T1[52] and Schedule2[38].
        if (T1Client.T1032.B[0] == 1)
        {
          T1Client.T1[137] = T1Client.T1032[7];
          T1Client.T1[52] = 0.0M;
          T1Client.Schedule2[33] = T1Client.T1032[7];
          T1Client.Schedule2[38] = 0.0M;
        }
        else
        {
          T1Client.T1[137] = 0.0M;
          T1Client.T1[52] = T1Client.T1032[7];
          T1Client.Schedule2[33] = 0.0M;
          T1Client.Schedule2[38] = T1Client.T1032[7];
        }
      }
    }

    public static void CalcT1NetCapitalLosses(T12012Client T1Client)
    {
      T1Client.T1NetCapitalLosses[5] = T1Client.T1NetCapitalLosses.NCSum(1, 2, 3, 4, 26, 27);
      T1Client.T1NetCapitalLosses[6] = (T1Client.T1NetCapitalLosses[1] * 1.0M).CDollar();
      T1Client.T1NetCapitalLosses[7] = (T1Client.T1NetCapitalLosses[2] * 1.0M).CDollar();
      T1Client.T1NetCapitalLosses[8] = T1Client.T1NetCapitalLosses[3].CMulDiv(300.0M, 400.0M).CDollar();
      T1Client.T1NetCapitalLosses[9] = T1Client.T1NetCapitalLosses[4].CMulDiv(200.0M, 300.0M).CDollar();
      T1Client.T1NetCapitalLosses[28] = T1Client.T1NetCapitalLosses[26].CMulDiv(100.0M, 2.0M * T1Client.T1NetCapitalLosses[38]).CDollar();
      T1Client.T1NetCapitalLosses[29] = T1Client.T1NetCapitalLosses[27];
      T1Client.T1NetCapitalLosses[10] = T1Client.T1NetCapitalLosses.NCSum(6, 7, 8, 9, 28, 29);

      T1Client.T1NetCapitalLosses[40] = T1Client.T657[160];
      T1Client.T1NetCapitalLosses[41] = T1Client.T657[162];
      T1Client.T1NetCapitalLosses[42] = (T1Client.T1NetCapitalLosses[41] * 3.0M / 4.0M).CDollar();
      T1Client.T1NetCapitalLosses[43] = T1Client.T657[165];
      T1Client.T1NetCapitalLosses[44] = (T1Client.T1NetCapitalLosses[43] * 2.0M / 3.0M).CDollar();
      T1Client.T1NetCapitalLosses[36] = T1Client.T657[168];
      T1Client.T1NetCapitalLosses[37] = T1Client.T1NetCapitalLosses[36].CMulDiv(100.0M, 2.0M * T1Client.T1NetCapitalLosses[38]).CDollar();
      T1Client.T1NetCapitalLosses[49] = T1Client.T657[57];
      T1Client.T1NetCapitalLosses[45] = T1Client.T1NetCapitalLosses.NCSum(40, 42, 44, 37, 49).CFindPos();
      T1Client.T1NetCapitalLosses[46] = (T1Client.T1NetCapitalLosses[1] - T1Client.T1NetCapitalLosses[45]).CFindPos();
    }

    /// <summary>
    /// Scans the dependant table from the end for the last row with a nonzero B[2]. That row is
    /// used only if its R[1] birth date is on or before EndOfTaxYear.
    /// </summary>
    public static void CalcT1Schedule5EligibleDependants(T12012Client T1Client, TExpandingGroup DependantTable, decimal EndOfTaxYear)
    {
      TSingleGroup eligibleDependant = null;
      TSingleGroup T1Schedule5 = T1Client.Schedule5;

      T1Schedule5[1] = T1Client.T1Info[0];

      // Stays 1 when no dependant qualifies, so [45] then holds the full base amount.
      decimal distributedMonths = 1;
      int index = DependantTable.GroupCount - 1;
      while (index >= 0 && ((TSingleGroup)DependantTable[index]).B[2] == 0)
        index--;

      if (index >= 0 && ((TSingleGroup)DependantTable[index]).R[1] <= EndOfTaxYear) // birth date
      {
        eligibleDependant = DependantTable[index];

        T1Schedule5.S[4] = (eligibleDependant.S[1] + " " + eligibleDependant.S[2]).StrNormalize();
        T1Schedule5.S[6] = T1TaxUtil.CreateAddress(
            eligibleDependant.S[5], // Address
            eligibleDependant.S[10], // Apartment Number
            eligibleDependant.S[6],
            eligibleDependant.S[7],
            eligibleDependant.S[8],
            eligibleDependant.S[9]);
        T1Schedule5[19] = eligibleDependant[1]; // Dependant's net income
        T1Schedule5.B[1] = eligibleDependant.B[1];
        T1Schedule5[20] = eligibleDependant[2];
        T1Schedule5.B[0] = eligibleDependant.B[4];
        T1Schedule5.B[2] = 1;
        T1Schedule5.B[3] = eligibleDependant.B[0];
        // B[6] is the inverse of the dependant's B[4].
        T1Schedule5.B[6] = eligibleDependant.B[4] == 1 ? (byte)0 : (byte)1;

        // The value is a fraction of the year, not a month count. With T1Calc[3] at half of
        // DaysInYear, the base and caregiver amounts are halved.
        distributedMonths = T1Client.T1Calc[3] / TaxConstants.DaysInYear;
        // The caregiver portion needs B[6] to be 0 and the infirm flag B[20] to be 1.
        if (eligibleDependant.B[6] == 0 && eligibleDependant.B[20] == 1) // Infirm
          T1Schedule5[46] = TaxConstants.S5CaregiverAmount * distributedMonths;
        else
          T1Schedule5[46] = 0.0M;
      }
      else
      {
        T1Schedule5.ClearStrings(4, 6, 7);
        T1Schedule5.ClearReals(19, 20, 46);
        T1Schedule5.ClearBytes(0, 1, 2);
      }

      T1Schedule5[45] = (TaxConstants.EligibleDependantBase * distributedMonths).CDollar();
      T1Schedule5[47] = T1Schedule5[45] + T1Schedule5[46];
    }

    /// <summary>
    /// Splits a signed number into two non-negative slots. Example: 250 gives 250 and 0, −250 gives
    /// 0 and 250, and 0 gives zero in both.
    /// </summary>
    public static void T1APlusMinus(T12012Client T1Client, decimal Number, int Index1, int Index2)
    {
      T1Client.T1A[Index1] = Number.CFindPos();
      T1Client.T1A[Index2] = (-Number).CFindPos();
    }

    public static void CalcT1A(T12012Client T1Client)
    {
      T1Client.T1A.S[0] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4].Trim();
      T1Client.T1A.S[1] = T1Client.T1Info.S[1];
      T1Client.T1A.S[2] = (T1Client.T1Calc.S[8] + " " + T1Client.T1Info.S[8] + ", " + T1Client.T1Info.S[9] + " " + T1Client.T1Info.FormatS[10]).StrNormalize();

      if (T1Client.T1.NCSum(20, 22) == 0.0M && T1Client.T4Summary[15] > 0.0M)
      {
        T1Client.T1A[2] = (T1Client.T1.NCSum(20, 22) - T1Client.T1.NCSum(103, 106, 115, 136)).CFindPos();
        T1Client.T1A[3] = 0.0M;
      }
      else
        T1APlusMinus(T1Client, T1Client.T1.NCSum(20, 22) - T1Client.T1.NCSum(103, 106, 115, 136), 2, 3);

      T1APlusMinus(T1Client, T1Client.T1.NCSum(28, 29) - (T1Client.T1[113] + T1Client.T1OtherDed.NCSum(26, 28, 32) + T1Client.T1OtherDed.PeekR(29)), 4, 5);
      T1APlusMinus(T1Client, T1Client.T1[30] - T1Client.T1[114], 6, 7);
      T1APlusMinus(T1Client, T1Client.T1[32], 8, 9);
      T1APlusMinus(T1Client, T1Client.T1[38], 10, 11);
      T1APlusMinus(T1Client, T1Client.T1[40], 12, 13);
      T1APlusMinus(T1Client, T1Client.T1[42], 14, 15);
      T1APlusMinus(T1Client, T1Client.T1[44], 16, 17);
      T1APlusMinus(T1Client, T1Client.T1[46], 18, 19);
      // T1A[20] keeps only the positive part of T1[33], with no negative counterpart.
      T1Client.T1A[20] = T1Client.T1[33].CFindPos();

      T1Client.T1A[22] = T1Client.T1[50];

      T1Client.T1A[83] = T1Client.T657[119];
      T1Client.T1A[140] = T1Client.T1SelfEmploy[17];
      T1Client.T1A[144] = T1Client.T1A.Sum(141, 143);

      // [145] is T1SelfEmploy[17] less the total in [144], floored at zero.
      T1Client.T1A[145] = (T1Client.T1A[140] - T1Client.T1A[144]).CFindPos();
      T1Client.T1A[150] = T1Client.T1Info[7];
      T1Client.T1A.S[6] = T1Client.T1Info.S[11];
    }

    /// <summary>
    /// Example: Schedule3 gains of 10000 give [2] = 5000 and [4] = 5000 when [3] is 0.
    /// Schedule3[108] = 6000 and Schedule3[15] = 2000 give [63] = 1000 and [67] = 5000, so [6] =
    /// 5000 and [7] = 5000.
    /// </summary>
    public static void CalcBasicAmountsPart2_CalcT657Part1(T12012Client T1Client)
    {
      //------ part 1
      T1Client.T657.R[1] = T1Client.Schedule3.NCSum(2, 11, 21) + T1Client.T2017.NCSum(6, 12);
      T1Client.T657.R[2] = (T1Client.T657.R[1] / 2.0M).CDollar();

      T1Client.T657.R[3] = T1Client.Schedule3.R[100];
      T1Client.T657.R[4] = T1Client.T657.NCSum(2, 3).CFindPos();

      //------ part 2
      T1Client.T657.R[5] = T1Client.Schedule3.R[108];
      T1Client.T657.R[59] = T1Client.Schedule3.R[15].CFindPos();
      T1Client.T657.R[63] = (T1Client.T657.R[59] / 2.0M).CDollar();
      T1Client.T657.R[67] = T1Client.T657.R[5] - T1Client.T657.R[63];

      //------ part 3
      T1Client.T657.R[14] = T1Client.T657.R[3];
      T1Client.T657.R[6] = T1Client.T657.NCSum(67, 14).CFindPos();
      // [7] is the lesser of the net gain in [4] and the limit in [6].
      // CalcBasicAmountsPart2_CalcT657Part2 adds it to T657[69].
      T1Client.T657.R[7] = T1Client.T657.R[4].CFindMin(T1Client.T657.R[6]);
    }

    // CAPITAL GAINS AND LOSSES FROM PRE-1994 YEARS + (BT9)
    public static void CalcBasicAmountsPart2_CalcT657Part2(T12012Client T1Client)
    {
      // Each call takes the carryforward table and the year labels grouped into one line, so the
      // year groupings decide which line a year's amount reaches.
      T1Client.T657[50] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1985", "1986", "1987", "1988", "1989", "1990", "1991" }, 0);
      T1Client.T657[51] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1992", "1993" }, 0);
      T1Client.T657[52] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1994" }, 0);
      T1Client.T657[53] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1995" }, 0);
      T1Client.T657[54] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "1996", "1997", "1998", "1999" }, 0);
      // T55 value not carried forward, used for F54 calculation and max 750/40 cap gain rule only
      T1Client.T657[167] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "2000" }, 0);
      T1Client.T657[49] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "2001" }, 0);
      // T657[7] from CalcBasicAmountsPart2_CalcT657Part1 is included, so that method has to run
      // first for this line to be current.
      T1Client.T657[69] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new[] { "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010", "2011" }, 0) + T1Client.T657[7]; // add capgain elect. to match FORM prev year
      // The total includes [167] together with every year group above.
      T1Client.T657[24] = T1Client.T657.NCSum(50, 51, 52, 53, 54, 49, 69, 167);
    }
  }
}
