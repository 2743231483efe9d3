/*
 * Static calculation helpers for the client return. They prune capital-gain detail groups against
 * their summary tables and fill Schedule 4 lines from slip tables, copying totals into T1 fields.
 * They also work out how many months of the year a client is eligible, total T4 amounts split by a
 * province flag, and fill Schedule 13 lines ending in a capped premium. Every method reads and
 * writes fields on the passed client objects directly and returns nothing else of note.
 * FindEligibleMonths depends on WorkedInQuebec.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

using ProFileTL.Client;
using ProFileTL.Support;
namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
/// <summary>
/// Runs one CheckGainType and then one removal call for each client detail table, each paired with
/// the gain types that table holds. The check always comes before the removal for the same table.
/// Detail tables always belong to T1Client; a spouse only adds its CapGainsTable as an extra
/// source.
/// </summary>
public static void CapGainLengths(T12011Client T1Client, T12011Client T1Spouse)
{
  // With no spouse, null goes in as the second table to CheckGainType and only the client's table
  // is passed as a link source.
  if (T1Spouse == null)
  {
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3QSBCSTable, new []{TGainType.tgtSBC});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.S3QSBCSTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3QFPTable1, new []{TGainType.tgt10YearQFP, TGainType.tgtQFP});
    // The QFP and real-estate tables are also checked against the resource asset list and five
    // form asset lists, so groups linked from those forms are kept.
    T1TaxUtil.RemoveUnlinkedGroupsAndForms(new []{T1Client.CapGainsTable, T1Client.T1ResourceAssetList}, new TMultiForm[]{T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList}, T1Client.S3QFPTable1);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3QFPTable2, new []{TGainType.tgtSBC10QFP});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.S3QFPTable2);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3SharesTable, new []{TGainType.tgtListedSecurities, TGainType.tgtScientific});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.S3SharesTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3RealEstateTable, new []{TGainType.tgtRealty, TGainType.tgtExcavations});
    T1TaxUtil.RemoveUnlinkedGroupsAndForms(new []{T1Client.CapGainsTable, T1Client.T1ResourceAssetList}, new TMultiForm[]{T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList}, T1Client.S3RealEstateTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3BondsTable, new []{TGainType.tgtBond});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.S3BondsTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3MortgageTable, new []{TGainType.tgtMortgage});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.S3MortgageTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3PersonalPropertyTable, new []{TGainType.tgtPersonalPropertyOther});
    // The personal-property table is checked against the single T2091 form instead of an asset
    // list.
    T1TaxUtil.RemoveUnlinkedGroupsAndForms(new []{T1Client.CapGainsTable}, new TMultiSingle[]{T1Client.T2091}, T1Client.S3PersonalPropertyTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.S3LPPTable, new []{TGainType.tgtPersonalProperty});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.S3LPPTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.T1170SharesTable, new []{TGainType.tgtMutualFund});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.T1170SharesTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, null, T1Client.T1170BondsTable, new []{TGainType.tgtIdenticalProperty});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable}, T1Client.T1170BondsTable);
  }
  else
  {
    // The spouse branch mirrors the no-spouse branch line for line, adding T1Spouse.CapGainsTable
    // as a source; a table added to one branch must be added to the other.
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3QSBCSTable, new []{TGainType.tgtSBC});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.S3QSBCSTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3QFPTable1, new []{TGainType.tgt10YearQFP, TGainType.tgtQFP});
    T1TaxUtil.RemoveUnlinkedGroupsAndForms(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1ResourceAssetList}, new TMultiForm[]{T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList}, T1Client.S3QFPTable1);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3QFPTable2, new []{TGainType.tgtSBC10QFP});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.S3QFPTable2);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3SharesTable, new []{TGainType.tgtListedSecurities, TGainType.tgtScientific});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.S3SharesTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3RealEstateTable, new []{TGainType.tgtRealty, TGainType.tgtExcavations});
    T1TaxUtil.RemoveUnlinkedGroupsAndForms(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1ResourceAssetList}, new TMultiForm[]{T1Client.T2125AssetList, T1Client.T2121AssetList, T1Client.T2042AssetList, T1Client.T1164AssetList, T1Client.T776AssetList}, T1Client.S3RealEstateTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3BondsTable, new []{TGainType.tgtBond});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.S3BondsTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3MortgageTable, new []{TGainType.tgtMortgage});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.S3MortgageTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3PersonalPropertyTable, new []{TGainType.tgtPersonalPropertyOther});
    T1TaxUtil.RemoveUnlinkedGroupsAndForms(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, new TMultiSingle[]{T1Client.T2091}, T1Client.S3PersonalPropertyTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.S3LPPTable, new []{TGainType.tgtPersonalProperty});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.S3LPPTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1170SharesTable, new []{TGainType.tgtMutualFund});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.T1170SharesTable);
    T1TaxUtil.CheckGainType(T1Client.CapGainsTable, T1Spouse.CapGainsTable, T1Client.T1170BondsTable, new []{TGainType.tgtIdenticalProperty});
    T1TaxUtil.RemoveUnlinkedGroups(new []{T1Client.CapGainsTable, T1Spouse.CapGainsTable}, T1Client.T1170BondsTable);
  }
}
public static void CalcSchedule4(T12011Client T1Client)
{
  // Field 1 must be set before field 2, because field 2 adds field 1 onto the other dividend
  // table's slip sum.
  T1Client.Schedule4[1] = T1Client.Schedule4TaxableDividendsOtherThanEligibleTable.SumSlips(0);
  T1Client.T1[18] = MathUtil.CDollar(T1Client.Schedule4[1]);
  // Example: slip sums of 400 here and 100 in field 1 give field 2 = CDollar(500), and T1 entry 28
  // receives that value.
  T1Client.Schedule4[2] = MathUtil.CDollar(T1Client.Schedule4TaxableDividendsTable.SumSlips(0) + T1Client.Schedule4[1]);
  T1Client.T1[28] = MathUtil.CDollar(T1Client.Schedule4[2]);
  T1Client.Schedule4[12] = T1Client.Schedule4InvestmentIncomeTable.SumSlips(0) + T1Client.Schedule4ForeignInvestmentIncomeTable.SumSlips(0);
  T1Client.T1[29] = MathUtil.CDollar(T1Client.Schedule4[12]);
  // Combines the non-contiguous fields 20, 22 and 23 with the partnership slip total, then copies
  // the result to T1 entry 30 as is.
  T1Client.Schedule4[21] = T1Client.Schedule4.NCSum(new int[]{20, 22, 23}) + T1Client.Schedule4PartnershipIncomeTable.SumSlips(0);
  T1Client.T1[30] = T1Client.Schedule4[21];
  // Takes columns 14 and 44 of the T5013 slips through SumT5013Table.
  T1Client.Schedule4[34] = SumT5013Table(T1Client, 14) + SumT5013Table(T1Client, 44);
  T1Client.Schedule4[36] = T1Client.Schedule4.Sum(38, 40);
  // Field 36 is written on the line above, before this sum, which has 36 as its end point. The
  // carrying-charges table is added on top.
  T1Client.Schedule4[37] = T1Client.Schedule4.Sum(30, 36) + T1Client.Schedule4CarryingChargesTable.SumSlips(0);
  T1Client.T1[113] = MathUtil.CDollar(T1Client.Schedule4[37]);
  // T1 entry 114 is the T1229 field 46 amount less the resource field 93, passed through CFindPos.
  T1Client.T1[114] = MathUtil.CFindPos(T1Client.T1229[46] - T1Client.T1Resource[93]);
  // AddBlankLine runs on each Schedule 4 slip table only after every SumSlips call above has read
  // them.
  T1Client.Schedule4TaxableDividendsOtherThanEligibleTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4TaxableDividendsTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4InvestmentIncomeTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4ForeignInvestmentIncomeTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4PartnershipIncomeTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4CarryingChargesTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4DevelopmentExpensesTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4ResourceExpensesTable.AddBlankLine(new int[1], new int[1], new int[0]);
  T1Client.Schedule4DepletionAllowanceTable.AddBlankLine(new int[1], new int[1], new int[0]);
}
/// <summary>
/// Returns false only for class numbers 11, 12 and 13, and true for any other number.
/// </summary>
public static bool Class(int classNumber)
{
  if (IsIntInArray(classNumber, new []{11, 12, 13}))
    return false;
  return true;
}
/// <summary>
/// Always returns true.
/// </summary>
public static bool WorkedInQuebec_nested()
{
  return true;
}
/// <summary>
/// Counts T4 groups whose B[0] flag equals 6. Without Exclusive, it returns true if any group is
/// flagged. With Exclusive, every group must be flagged. An empty table returns false either way.
/// Example: 3 groups with 2 flagged give true, or false when Exclusive is set.
/// </summary>
public static bool WorkedInQuebec(T12011Client T1Client, bool Exclusive)
{
  WorkedInQuebec_nested();
  var nt4wp = 0;
  var i = T1Client.T4Table.GroupCount;
  var Result = false;
  // Walks the groups from last to first; the order does not change the count.
  while (i > 0)
  {
    var nt4 = (TSingleGroup)T1Client.T4Table[i - 1];
    if (nt4.B[0] == 6)
    {
      nt4wp++;
      Result = true;
    }
    i--;
  }
  if (nt4wp != T1Client.T4Table.GroupCount && Exclusive == true)
    Result = false;
  return Result;
}
/// <summary>
/// Starts from 12 months and narrows the count by the month in T1 field 6, the birth month at ages
/// 18 and 70, and T4AP slip months. Returns 0 when the age test fails.
/// </summary>
public static decimal FindEligibleMonths(T12011Client T1Client)
{
  var Result = 12m;
  const decimal Zero = 0m;
  var Age = MathUtil.FindAge(TaxConstants.S8EligibilityDate, T1Client.T1[5], 21);
  var QWorker = T1Client.T1.B[6] == 6;
  bool NotEligA70;
  if (QWorker)
  {
    NotEligA70 = T1Client.T4Summary[3] == 0 && T1Client.T4Summary[2] > 0 && T1Client.T1.NCSum(new []{38, 40, 42, 44, 46}) == 0;
  }
  else
  {
    NotEligA70 = (T1Client.T1Calc[0] >= 70 || T1Client.T4APSummary[6] > 0) && T1Client.T4Summary[3] > 0 && T1Client.T4Summary[2] == 0 && T1Client.T1.NCSum(new []{38, 40, 42, 44, 46}) == 0;
  }
  decimal Months;
  // Since | binds tighter than &&, this reads Age > 17 && (Age < 71 | NotEligA70 | QWorker). Age
  // 75 passes when QWorker is set, but age 17 or below always yields 0.
  if (Age > 17 && Age < 71 | NotEligA70 | QWorker)
  {
    // When every T4 is flagged 6 (at least one must exist), the result is a flat 12. With no T4
    // groups, the calculation below runs.
    if (WorkedInQuebec(T1Client, true) == false)
    {
      // The month from T1 field 6 counts only when its year equals the tax year; otherwise Months
      // is 0 and imposes no cap.
      if (MathUtil.FindYear(T1Client.T1[6]) == TaxConstants.TaxYear)
      {
        Months = MathUtil.FindMonth(T1Client.T1[6]);
      }
      else
      {
        Months = Zero;
      }
      if (Months > 0)
      {
        Result = MathUtil.CFindMin(Months, Result);
      }
      if (Age == 18)
      {
        if (Months == Zero)
        {
          // Example: an 18-year-old born in month 3 with no field 6 month gets 12 - 3 = 9.
          Result = 12 - MathUtil.FindMonth(T1Client.T1[5]);
        }
        else
        {
          // Example: birth month 3 and Months 8 give CFindPos(12 - 3 - |8 - 12|) = 5.
          Result = MathUtil.CFindPos(12 - MathUtil.FindMonth(T1Client.T1[5]) - Math.Abs(Months - 12));
        }
      }
      // At 70, unless NotEligA70 holds, the birth month sets the count. Example: born in month 4
      // with Months 8 gives CFindMin(8, 4) = 4.
      if (Age == 70 && !NotEligA70)
      {
        if (Months == Zero)
        {
          Result = MathUtil.CFindPos(MathUtil.FindMonth(T1Client.T1[5]));
        }
        else
        {
          Result = MathUtil.CFindMin(Months, MathUtil.CFindPos(MathUtil.FindMonth(T1Client.T1[5])));
        }
      }
      if (QWorker == false | NotEligA70)
      {
        for (var i = 0; i < T1Client.T4APTable.GroupCount; i++)
        {
          // Parses as (R[6] > 0 && (NotEligA70 == false | QWorker)) || R[1] > 0. Each matching
          // slip with R[3] > 0 caps the result at 12 - R[3]. Example: R[3] = 5 caps it at 7.
          if (((TSingleGroup)T1Client.T4APTable[i]).R[6] > 0 && NotEligA70 == false | QWorker || ((TSingleGroup)T1Client.T4APTable[i]).R[1] > 0)
          {
            if (((TSingleGroup)T1Client.T4APTable[i]).R[3] > 0)
            {
              Result = MathUtil.CFindMin(Result, 12 - ((TSingleGroup)T1Client.T4APTable[i]).R[3]);
            }
          }
        }
      }
      else
      {
        // Reached only for a QWorker who is not NotEligA70. Here a slip must have both R[1] and
        // R[3] above zero to cap the result.
        for (var i = 0; i < T1Client.T4APTable.GroupCount; i++)
        {
          if (((TSingleGroup)T1Client.T4APTable[i]).R[1] > 0 && ((TSingleGroup)T1Client.T4APTable[i]).R[3] > 0)
          {
            Result = MathUtil.CFindMin(Result, 12 - ((TSingleGroup)T1Client.T4APTable[i]).R[3]);
          }
        }
      }
    }
    else
    {
      Result = 12;
    }
  }
  else
  {
    Result = Zero;
  }
  return Result;
}
/// <summary>
/// Sums R[8] over T4 groups with B[0] equal to 6, or over all others when GetQuebec is false.
/// Together, the two calls cover every group exactly once. An empty table gives 0.
/// </summary>
public static decimal GetT4PPTotals(T12011Client T1Client, bool GetQuebec)
{
  var Result = 0m;
  for (var i = 0; i < T1Client.T4Table.GroupCount; i++)
  {
    if (GetQuebec)
    {
      if (((TSingleGroup)T1Client.T4Table[i]).B[0] == 6)
      {
        Result += ((TSingleGroup)T1Client.T4Table[i]).R[8];
      }
    }
    else
    {
      if (((TSingleGroup)T1Client.T4Table[i]).B[0] != 6)
      {
        Result += ((TSingleGroup)T1Client.T4Table[i]).R[8];
      }
    }
  }
  return Result;
}
public static void CalcSchedule13(T12011Client T1Client, T12011Client T1Spouse)
{
  // Fields 5 and 9 are filled even when the schedule is not selected. The rate is stored times
  // 100, and the premium step divides by 100.
  T1Client.Schedule13.R[5] = TaxConstants.EIMaximumEarnings;
  if (T1Client.T1.B[6] != 6)
  {
    T1Client.Schedule13.R[9] = TaxConstants.EIPremiumRate * 100;
  }
  else
  {
    T1Client.Schedule13.R[9] = TaxConstants.QCEIPremiumRate * 100;
  }
  if (T1Client.Schedule13.B[0] > 0)
  {
    // Field 1 combines T1 fields 30 and 38 to 46, minus T1EFILE field 90.
    T1Client.Schedule13.R[1] = T1Client.T1.NCSum(new []{30, 38, 40, 42, 44, 46}) - T1Client.T1EFILE.R[90];
    decimal trl = 0;
    decimal trlex = 0;
    for (var iCount = 0; iCount < T1Client.T4Table.GroupCount; iCount++)
    {
      var nT4 = (TSingleGroup)T1Client.T4Table[iCount];
      // T4 groups with B[2] equal to 0 add R[7] to trlex; all others add R[1] to trl.
      if (nT4.B[2] == 0)
      {
        trlex += nT4.R[7];
      }
      else
      {
        trl += nT4.R[1];
      }
    }
    T1Client.Schedule13.R[2] = trl;
    T1Client.Schedule13.R[4] = MathUtil.CFindPos(T1Client.Schedule13.Sum(1, 3));
    T1Client.Schedule13.R[6] = trlex;
    // Field 7 is the room left under the maximum earnings after the trlex amounts. Field 8 is the
    // lower of that and field 4.
    T1Client.Schedule13.R[7] = MathUtil.CFindPos(T1Client.Schedule13.R[5] - T1Client.Schedule13.R[6]);
    T1Client.Schedule13.R[8] = MathUtil.CFindMin(T1Client.Schedule13.R[4], T1Client.Schedule13.R[7]);
    // Example: field 8 = 20000 and field 9 = 1.5 give CDollar(300), which is then capped at the
    // maximum premium. The capped value is copied to T1 field 8.
    T1Client.Schedule13.R[10] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.Schedule13.R[8] * T1Client.Schedule13.R[9] / 100), TaxConstants.EIMaximumPremiums);
    T1Client.T1.R[8] = T1Client.Schedule13.R[10];
  }
  else
  {
    // Clears every computed line except fields 5 and 9. T1 field 8 is also zeroed, so a premium
    // from an earlier run does not remain.
    T1Client.Schedule13.ClearReals(new []{1, 2, 4, 6, 7, 8, 10});
    T1Client.T1.R[8] = 0;
  }
}

  }
}
