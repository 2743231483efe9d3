/*
 * Fills numbered fields of the client's TP1 form groups from other groups on the same return, from
 * the spouse's return when one is given, and from TaxConstants. CalcTP1OtherCreditsLine466 works
 * out a credit from RL19, ScheduleJ and expense-table values, repeats that calculation for each
 * row of a compensation table, and then totals the results. CalcScheduleB builds family income and
 * several amounts from it: age, the TaxConstants.TP1LimitPensionIncome cap, dependants and medical
 * expenses. It calls CalcScheduleB_TP1BPartBValidDep, which sets T1Dependant.B[3] before
 * CalcScheduleB reads that flag. Both outer methods do nothing unless TP1Calc.B[2] is positive, so
 * their fields keep prior values when it is zero.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using System;
using Intuit.Tax.ProfileSupport.Util;
namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
        #region "Group Level Automatic Code"
    public static void CalcTP1OtherCreditsLine466(T12011Client T1Client)
{
if (T1Client.TP1Calc.B[2] > 0)
{
    int i;
    TSingleGroup TP1OtherCreditsFinancialCompensationT12016;
    bool UseTP1OtherCredits;
    // The credit applies only when T1Info[3] compares below Age70BirthDate, ScheduleJ[24] is
    // positive and RL19[4] is positive; this same flag also gates each compensation row and the
    // blank-row step below.
    UseTP1OtherCredits = T1Client.T1Info[3] < TaxConstants.Age70BirthDate && T1Client.TP1ScheduleJ[24] > 0 &&T1Client.RL19[4] > 0;
    if (UseTP1OtherCredits)
{
    T1Client.TP1OtherCredits[62] = T1Client.RL19[4];
    StructUtil.Assign2Values(T1Client.TP1OtherCredits, 63, T1Client.TP1OtherCredits, 68, T1Client.TP1ScheduleJ[160].CSafeDivide(TaxConstants.MonthsInAYear).CDollar());
    T1Client.TP1OtherCredits[64] = (T1Client.TP1OtherCredits[62] - T1Client.TP1OtherCredits[63]).CFindPos();
    // Grows the expense table to at least 13 groups and never shrinks it, so the cast of group 1
    // on the next line has a row to read.
    if (T1Client.TP1ScheduleJExpensesTable.GroupCount < 13) T1Client.TP1ScheduleJExpensesTable.GroupCount = 13;
    T1Client.TP1OtherCredits[65] = ((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[1])[7] + T1Client.TP1ScheduleJ[125];
    T1Client.TP1OtherCredits[66] = TaxConstants.TP1OtherCreditsFinancialCompPercentage;
    T1Client.TP1OtherCredits[67] = T1Client.TP1OtherCredits[65].CMulDiv(T1Client.TP1OtherCredits[66], 100).CDollar();
    T1Client.TP1OtherCredits[69] = (T1Client.TP1OtherCredits[67] - T1Client.TP1OtherCredits[68]).CFindPos();
    T1Client.TP1OtherCredits[70] = (T1Client.TP1OtherCredits[64] - T1Client.TP1OtherCredits[69]).CFindPos();
    StructUtil.Assign2Values(T1Client.TP1OtherCredits, 72, T1Client.TP1OtherCredits, 73, (T1Client.TP1OtherCredits[70] * T1Client.TP1OtherCredits[71]).CDollar());
}
else
{
    T1Client.TP1OtherCredits.ClearReals(new int[] {62, 63, 64, 65, 66, 67, 68, 69, 70, 72, 73});
}

// Null rows are skipped; each remaining row is either fully computed or has all of its computed
// columns cleared.
for (i = 0; i < T1Client.TP1OtherCreditsFinancialCompensation.GroupCount; i++)
{
    TP1OtherCreditsFinancialCompensationT12016 = T1Client.TP1OtherCreditsFinancialCompensation[i];
    if (TP1OtherCreditsFinancialCompensationT12016 != null)
{
    if (TP1OtherCreditsFinancialCompensationT12016[1] > 0 && UseTP1OtherCredits)
{
    TP1OtherCreditsFinancialCompensationT12016[0] = T1Client.TP1OtherCredits[64];
    TP1OtherCreditsFinancialCompensationT12016[2] = TaxConstants.TP1OtherCreditsFinancialCompPercentage;
    TP1OtherCreditsFinancialCompensationT12016[3] = (TP1OtherCreditsFinancialCompensationT12016[1].CMulDiv(TP1OtherCreditsFinancialCompensationT12016[2], 100)).CDollar();
    TP1OtherCreditsFinancialCompensationT12016[4] = T1Client.TP1OtherCredits[63];
    TP1OtherCreditsFinancialCompensationT12016[5] = (TP1OtherCreditsFinancialCompensationT12016[3] - TP1OtherCreditsFinancialCompensationT12016[4]).CFindPos();
    TP1OtherCreditsFinancialCompensationT12016[6] = (TP1OtherCreditsFinancialCompensationT12016[0] - TP1OtherCreditsFinancialCompensationT12016[5]).CFindPos();
    TP1OtherCreditsFinancialCompensationT12016[8] = (TP1OtherCreditsFinancialCompensationT12016[6] * TP1OtherCreditsFinancialCompensationT12016[7]).CDollar();
}
else
{
    TP1OtherCreditsFinancialCompensationT12016.ClearReals(new[] {0, 2, 3, 4, 5, 6, 8});
}
}
}

if (T1Client.TP1OtherCreditsFinancialCompensation.SumSlips(7) + T1Client.TP1OtherCredits[71] < 12 && UseTP1OtherCredits)
{
    T1Client.TP1OtherCreditsFinancialCompensation.AddBlankLine(new int[] {7}, new int[] {}, new int[] {});
}

T1Client.TP1OtherCredits[74] = T1Client.TP1OtherCreditsFinancialCompensation.SumSlips(8);
T1Client.TP1OtherCredits[75] = T1Client.TP1OtherCredits.Sum(73, 74);
}
}
/// <summary>
/// Returns an amount for dependant children and, as a side effect, sets T1Dependant.B[3] to 1 only
/// when no child is younger than 18 at EndOfTaxYear and the amount is positive. Once a child under
/// 18 is found, the flag stops any later row from being evaluated. Only children with field 25
/// positive add to the amount.
/// </summary>
public static decimal CalcScheduleB_TP1BPartBValidDep(T12011Client T1Client)
{
decimal TP1BPartBValidDep;
TP1BPartBValidDep = 0M;
int i;
decimal Age;
TSingleGroup T1DependantT12016;
bool HasInvalidDependant = false;
for (i = 0; i < T1Client.T1DependantTable.GroupCount ; i++)
{
    T1DependantT12016 = T1Client.T1DependantTable[i];
    if (! (HasInvalidDependant) && IsDependantChild(T1DependantT12016))
{
    Age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1DependantT12016[1], 0);
    if (Age < 18)
{
    HasInvalidDependant = true;
}
else if (T1DependantT12016[25] > 0)
{
    // A child who is 18 with a birth month before 12 gets the full amount reduced by month ×
    // monthly amount; for March that is the full amount minus 3 × monthly amount.
    if (Age == 18 && (MathUtil.FindMonth(T1DependantT12016[1])) < 12)
{
    decimal PrevTP1BPartBValidDep;
    PrevTP1BPartBValidDep = (MathUtil.FindMonth(T1DependantT12016[1])) * TaxConstants.TP1ScheduleBSingleParentMonthlyAmount;
    if (TP1BPartBValidDep == 0 || PrevTP1BPartBValidDep < TP1BPartBValidDep) TP1BPartBValidDep = TaxConstants.TP1ScheduleBSingleParentAmount - PrevTP1BPartBValidDep;
}
else if (TP1BPartBValidDep == 0)
{
    TP1BPartBValidDep = TaxConstants.TP1ScheduleBSingleParentAmount;
}
}
}
}
T1Client.T1Dependant.B[3] = Convert.ToByte(!HasInvalidDependant && TP1BPartBValidDep > 0);
return TP1BPartBValidDep;
}
/// <summary>
/// Fills TP1ScheduleB for T1Client. T1Spouse may be null; when it is, values that would come from
/// the spouse's return are taken from T1Info or left as entered.
/// </summary>
public static void CalcScheduleB(T12011Client T1Client, T12011Client T1Spouse, bool Taxpayer)
{
if (T1Client.TP1Calc.B[2] > 0)
{
    bool UseSpouse = (T1Spouse != null);
    T1Client.TP1ScheduleB[0] = T1Client.TP1[68] + T1Client.Bankrupt[30];
    if (T1Client.TP1.B[4] == 2)
{
    if (UseSpouse)
{
    T1Client.TP1ScheduleB[1] = T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
}
else
{
    T1Client.TP1ScheduleB[1] = T1Client.T1Info[8];
}
}
else
{
    T1Client.TP1ScheduleB[1] = 0;
}

if (UseSpouse)
{
    if (T1Client.T1Info.NCSum(new int[] {5, 6}) > 0 || T1Spouse.T1Info.NCSum(new int[] {5, 6}) > 0)
{
    T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.NCSum(new int[] {0, 1}) + T1Client.T1Info.NCSum(new int[] {9, 11});
}
else
{
    T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.Sum(0, 1);
}
}
else if (T1Client.T1Info.NCSum(new int[] {5, 6}) > 0)
{
    T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.NCSum(new int[] {0, 1}) + T1Client.T1Info.NCSum(new int[] {9, 11});
}
else
{
    T1Client.TP1ScheduleB[2] = T1Client.TP1ScheduleB.Sum(0, 1);
}

T1Client.TP1ScheduleB[3] = TaxConstants.TP1ScheduleBFamilyIncomeBasicReduction;
StructUtil.Assign2Values(T1Client.TP1ScheduleB, 4, T1Client.TP1ScheduleB, 11, (T1Client.TP1ScheduleB[2] - T1Client.TP1ScheduleB[3]).CFindPos());
T1Client.TP1ScheduleB[53] = T1Client.TP1OtherIncome[9] + T1Client.TP1[216] + T1Client.Bankrupt[32];
T1Client.TP1ScheduleB[55] = (T1Client.T4RIFSummary[7]).CFindMin(T1Client.T1RRSPDeduction[5]) + T1Client.T1OtherDed[10];
T1Client.TP1ScheduleB.R[59] = (T1Client.TP1OtherDed.NCSum(new int[] {36, 37, 63}) + T1Client.TP1ForeignSummary.R[11] + T1Client.Bankrupt.R[33]).CDollar();
T1Client.TP1ScheduleB[70] = T1Client.TP1OtherDed[117];
T1Client.TP1ScheduleB.R[61] = T1Client.TP1ScheduleB.NCSum(new int[] {55, 57, 59, 70}).CDollar();
T1Client.TP1ScheduleB[67] = (TaxConstants.TP1LimitPensionIncome).CFindMin((T1Client.TP1ScheduleB[53] - T1Client.TP1ScheduleB[61]).CFindPos());
if (T1Client.TP1.B[4] == 2)
{
    if (UseSpouse)
{
    // With a spouse return, the CF flag is set on 54, 56 and 60 and their values are copied from
    // it. Without one, masking with -4 clears the two lowest flag bits and keeps the entered
    // values. When TP1.B[4] is not 2, the fields are flagged CF and cleared.
    T1Client.TP1ScheduleB.AndOrRFList(new int[] {54, 56, 60}, unchecked((FieldFlags)((-1))), FieldFlags.CF);
    T1Client.TP1ScheduleB[54] = T1Spouse.TP1OtherIncome[9] + T1Spouse.TP1[216] + T1Spouse.Bankrupt[32];
    T1Client.TP1ScheduleB[56] = (T1Spouse.T4RIFSummary[7]).CFindMin(T1Spouse.T1RRSPDeduction[5]) + T1Spouse.T1OtherDed[10];
    T1Client.TP1ScheduleB.R[60] = (T1Spouse.TP1OtherDed.NCSum(new int[] {36, 37, 63}) + T1Spouse.TP1ForeignSummary.R[11] + T1Spouse.Bankrupt.R[33]).CDollar();
    T1Client.TP1ScheduleB[71] = T1Spouse.TP1OtherDed[117];
}
else
{
    T1Client.TP1ScheduleB.AndOrRFList(new int[] {54, 56, 60}, unchecked((FieldFlags)((-4))), FieldFlags.NONE);
    T1Client.TP1ScheduleB[71] = 0;
}
}
else
{
    T1Client.TP1ScheduleB.AndOrRFList(new int[] {54, 56, 60}, unchecked((FieldFlags)((-1))), FieldFlags.CF);
    T1Client.TP1ScheduleB.ClearReals(new int[] {54, 56, 60});
}

T1Client.TP1ScheduleB.R[62] = T1Client.TP1ScheduleB.NCSum(new int[] {56, 58, 60, 71}).CDollar();
T1Client.TP1ScheduleB[68] = (TaxConstants.TP1LimitPensionIncome).CFindMin((T1Client.TP1ScheduleB[54] - T1Client.TP1ScheduleB[62]).CFindPos());
if (T1Client.T1Info.B[20] == 1)
{
    T1Client.TP1ScheduleB[5] = TaxConstants.TP1ScheduleABaseAmountForLivingAloneOrWithDependants;
}
else
{
    T1Client.TP1ScheduleB[5] = 0;
}
decimal TP1BPartBValidDep;
TP1BPartBValidDep = CalcScheduleB_TP1BPartBValidDep(T1Client);
// This reads T1Dependant.B[3], so it must come after the helper call on the line above; otherwise
// a stale flag would be used.
if (T1Client.T1Info.B[20] == 1 && T1Client.T1Dependant.B[1] == 1 && T1Client.T1Dependant.B[3] == 1)
{
    T1Client.TP1ScheduleB[69] = TP1BPartBValidDep;
}
else
{
    T1Client.TP1ScheduleB[69] = 0;
}if (T1Client.T1Calc[0] > 64)
{
// The client's age amount needs T1Calc[0] above 64. It also needs T1[6] to be zero or the age
// worked out from T1[5] at T1[6] to be above 64.
if (T1Client.T1[6] == 0 || (MathUtil.FindAge(T1Client.T1[6], T1Client.T1[5], 21)) > 64)
{
T1Client.TP1ScheduleB[6] = TaxConstants.TP1AgeAmount;}
else
{
T1Client.TP1ScheduleB[6] = 0;}

}
else
{
T1Client.TP1ScheduleB[6] = 0;}
// The spouse's age amount uses the same test on T1Calc[1], T1Info[12] and T1Info[1], and applies
// only when TP1.B[4] is 2.
if (T1Client.T1Calc[1] > 64 && T1Client.TP1.B[4] == 2 && (T1Client.T1Info[12] == 0 || (MathUtil.FindAge(T1Client.T1Info[12], T1Client.T1Info[1], 21)) > 64))
{
T1Client.TP1ScheduleB[7] = TaxConstants.TP1AgeAmount;}
else
{
T1Client.TP1ScheduleB[7] = 0;}
T1Client.TP1ScheduleB[8] = T1Client.TP1ScheduleB[67];
T1Client.TP1ScheduleB[9] = T1Client.TP1ScheduleB[68];
T1Client.TP1ScheduleB[10] = T1Client.TP1ScheduleB.NCSum(new int[] {5, 6, 7, 8, 9, 69});
T1Client.TP1ScheduleB[12] = (T1Client.TP1ScheduleB[11] * 0.15M).CDollar();
T1Client.TP1ScheduleB[13] = (T1Client.TP1ScheduleB[10] - T1Client.TP1ScheduleB[12]).CFindPos();
if (T1Client.TP1.B[4] == 2)
{
    if (UseSpouse)
{
    T1Client.TP1ScheduleB.RF[14] |= FieldFlags.CF;
}
else
{
    // A line-14 value still flagged CF from a spouse return is cleared once no spouse return is
    // given; the debug toggle surrounds only that clear.
    if (T1Client.TP1ScheduleB.RF[14].HasFlag(FieldFlags.CF))
    {
        SetDebug(T1Client, T1Spouse, false);
        T1Client.TP1ScheduleB.ClearReals(new int[] {14});
        SetDebug(T1Client, T1Spouse, true);
    }
    T1Client.TP1ScheduleB.RF[14] = T1Client.TP1ScheduleB.RF[14] &~FieldFlags.CF;
}
}
else
{
    T1Client.TP1ScheduleB.RF[14] = T1Client.TP1ScheduleB.RF[14] &~FieldFlags.CF;
}
T1Client.TP1ScheduleB[20] = T1Client.TP1Medical[20];
T1Client.TP1ScheduleB[21] = T1Client.TP1ScheduleB.NCSum(new int[] {0, 1});
T1Client.TP1ScheduleB[75] = TaxConstants.TP1ScheduleBMedicalPercentageofFamilyIncome * 100;
T1Client.TP1ScheduleB[22] = (T1Client.TP1ScheduleB[21] * TaxConstants.TP1ScheduleBMedicalPercentageofFamilyIncome).CDollar();
T1Client.TP1ScheduleB[23] = (T1Client.TP1ScheduleB[20] - T1Client.TP1ScheduleB[22]).CFindPos();
if (T1Client.TP1ScheduleB[2] <= TaxConstants.TP1BRefundableMedicalExpensesThreshold)
{
    T1Client.TP1ScheduleB[33] = T1Client.TP1ScheduleB[23];
    T1Client.TP1ScheduleB[17] = T1Client.TP1OtherDed[59];
}
else
{
    T1Client.TP1ScheduleB.ClearReals(new int[] {33, 17});
}
T1Client.TP1ScheduleB[18] = T1Client.TP1ScheduleB.NCSum(new int[] {33, 17});
decimal TP1ScheduleB;
// Adds the values from the five self-employment groups, each passed through CFindPos before being
// summed.
TP1ScheduleB = ((Intuit.Tax.Canada.T1.Util.T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80 , 1)).CFindPos() + (Intuit.Tax.Canada.T1.Util.T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80C , 1)).CFindPos() + (Intuit.Tax.Canada.T1.Util.T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployTP80P , 1)).CFindPos() + (Intuit.Tax.Canada.T1.Util.T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFarm , 1)).CFindPos() + (Intuit.Tax.Canada.T1.Util.T1TaxUtil.GetSelfEmployIncome(T1Client.TP1SelfEmployFish , 1)).CFindPos());
if (T1Client.T1.B[6] == 6 && T1Client.T1Info[5] == 0 && T1Client.T1Info[6] == 0 && T1Client.T1Calc[0] > 17 && ((T1Client.TP1[10] + T1Client.TP1[16] - T1Client.TP1OtherDed[118]).CFindPos() - T1Client.TP1[51] - T1Client.TP1OtherIncome[TPF1YStringLengthMax] - T1Client.TP1OtherDed[10] + T1Client.TP1OtherIncome[78] + T1Client.TP1[18] + T1Client.TP1OtherIncome[91] + TP1ScheduleB + (T1Client.Bankrupt[39]).CFindPos()) >= TaxConstants.TP1ScheduleBLine50Rate)
{
    T1Client.TP1ScheduleB[25] = (TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditLimit).CFindMin((T1Client.TP1ScheduleB[18] * TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditRate).CDollar());
    T1Client.TP1ScheduleB[TPF1YStringLengthMax] = T1Client.TP1ScheduleB[2];
    T1Client.TP1ScheduleB[27] = TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditBasicAmount;
    T1Client.TP1ScheduleB[28] = (T1Client.TP1ScheduleB[TPF1YStringLengthMax] - T1Client.TP1ScheduleB[27]).CFindPos();
    T1Client.TP1ScheduleB[30] = (T1Client.TP1ScheduleB[28] * TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditRate2).CDollar();
    T1Client.TP1ScheduleB[31] = (T1Client.TP1ScheduleB[25] - T1Client.TP1ScheduleB[30]).CFindPos();
}
else
{
    T1Client.TP1ScheduleB.ClearReals(new int[] {25, TPF1YStringLengthMax, 28, 30, 31});
    T1Client.TP1ScheduleB[27] = TaxConstants.TP1ScheduleBMedicalExpenseTaxCreditBasicAmount;
}

}
}
#endregion

}
}
