/*
 * Fills one client's TP1 Schedule H from their own info and dependant table, and then decides
 * whether a field on both spouses' schedules is shown. The main calculation first computes the
 * spouse-care periods and amount. It then takes up to two qualifying dependants in table order,
 * copies each into a fixed slot, and clears any unused slot. Next it turns each slot's date pairs
 * into day counts and residence flags, and works out a reduced, prorated and support-weighted
 * credit per slot. The two credits are added into field 22 when the residence test passes.
 * ScheduleHTablesSIN reads field 22 on both spouses, so its result depends on the calculation
 * having run for each. A separate helper fills or clears one Schedule O table row from an eligible
 * dependant.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Writes numbered real fields, strings (S) and flags (B) of T1Client.TP1ScheduleH, plus
		/// TP1Calc.B[15] and B[16]. T1Spouse may be null; it is read only in the spouse-care test.
		/// Flags B[5], B[9], B[13], B[14], B[15] and B[19] are read but never set here, so they
		/// come from elsewhere.
		/// </summary>
		public static void CalcTP1ScheduleH_TransferTP1HDependants(T12012Client T1Client, T12012Client T1Spouse)
		{
			// One row per dependant slot (0 and 1). Columns 0–2 are the Schedule H string fields
			// for dependant strings S[2], S[1], S[0], column 3 the relation text field, and column
			// 4 the real field that takes dependant[1]. That real field is the date later passed
			// to FindAge and FindMonth (field 1 for slot 0, field 2 for slot 1).
			int[,] fieldIndex = new int[2, 5]
			{

			{

			5,

			6,

			7,

			8,

			1 },
			{

			10,

			11,

			12,

			13,

			2}
			};
			T1Client.TP1ScheduleH.S[1] = T1Client.TP1Calc.S[2];
			T1Client.TP1ScheduleH.S[4] = T1Client.T1Info.S[10];
			// Period length is end minus start plus one, capped at 365, and zero unless both ends
			// are positive and in order. For example, start 100 and end 130 gives 31; end 99 with
			// start 100 gives 0.
			if (T1Client.TP1ScheduleH[48] > decimal.Zero && T1Client.TP1ScheduleH[49] > decimal.Zero && T1Client.TP1ScheduleH[49] >= T1Client.TP1ScheduleH[48])
			{
				T1Client.TP1ScheduleH[50] = MathUtil.CFindMin(T1Client.TP1ScheduleH[49] - T1Client.TP1ScheduleH[48] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[50] = decimal.Zero;
			}
			if (T1Client.TP1ScheduleH[51] > decimal.Zero && T1Client.TP1ScheduleH[52] > decimal.Zero && T1Client.TP1ScheduleH[52] >= T1Client.TP1ScheduleH[51])
			{
				T1Client.TP1ScheduleH[53] = MathUtil.CFindMin(T1Client.TP1ScheduleH[52] - T1Client.TP1ScheduleH[51] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[53] = decimal.Zero;
			}
			if (T1Client.TP1ScheduleH[54] > decimal.Zero && T1Client.TP1ScheduleH[55] > decimal.Zero && T1Client.TP1ScheduleH[55] >= T1Client.TP1ScheduleH[54])
			{
				T1Client.TP1ScheduleH[56] = MathUtil.CFindMin(T1Client.TP1ScheduleH[55] - T1Client.TP1ScheduleH[54] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[56] = decimal.Zero;
			}
			// B[10] marks a middle period of 183 to 364 days. Because of the cap, B[11] below is
			// set only when the period is exactly 365.
			if (T1Client.TP1ScheduleH[53] > 182m && T1Client.TP1ScheduleH[53] < 365m)
			{
				T1Client.TP1ScheduleH.B[10] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[10] = 0;
			}
			if (T1Client.TP1ScheduleH[53] >= 365m)
			{
				T1Client.TP1ScheduleH.B[11] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[11] = 0;
			}
			// B[12] is set when the middle period joins an adjacent one across a year boundary and
			// the two together exceed 364 days. The joins are previous-year end to tax-year start,
			// or tax-year end to next-year start.
			if ((T1Client.TP1ScheduleH[53] + T1Client.TP1ScheduleH[50] > 364m && T1Client.TP1ScheduleH[49] == TaxConstants.EndOfPreviousTaxYear && T1Client.TP1ScheduleH[51] == TaxConstants.StartOfTaxYear) || (T1Client.TP1ScheduleH[53] + T1Client.TP1ScheduleH[56] > 364m && T1Client.TP1ScheduleH[52] == TaxConstants.EndOfTaxYear && T1Client.TP1ScheduleH[54] == TaxConstants.StartofNextTaxYear))
			{
				T1Client.TP1ScheduleH.B[12] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[12] = 0;
			}
			// The spouse-care amount needs all of these: province QC, TP1.B[4] equal to 2, TP1[6]
			// earlier than Age70BirthDate, B[19] set, and either Schedule2[32] positive or the
			// spouse's T1Info.B[0] equal to 1. It also needs the residence test (full year, or
			// over half with a join or B[13]) and B[14] or B[15]. Anything else zeroes field 57.
			if (T1Client.T1.B[6].isProvince(T1Province.QC) && T1Client.TP1.B[4] == 2 && T1Client.TP1[6] < TaxConstants.Age70BirthDate && T1Client.TP1ScheduleH.B[19] == 1 && (T1Client.Schedule2[32] > decimal.Zero || (T1Spouse != null && T1Spouse.T1Info.B[0] == 1)) && (T1Client.TP1ScheduleH.B[11] == 1 || (T1Client.TP1ScheduleH.B[10] == 1 && (T1Client.TP1ScheduleH.B[12] == 1 || T1Client.TP1ScheduleH.B[13] == 1))) && (T1Client.TP1ScheduleH.B[14] == 1 || T1Client.TP1ScheduleH.B[15] == 1))
			{
				T1Client.TP1ScheduleH[57] = TaxConstants.TP1HCreditCaringforSpouse;
			}
			else
			{
				T1Client.TP1ScheduleH[57] = decimal.Zero;
			}
			// Each filled slot replaces its 100 with the dependant's R[38]. An empty slot's credit
			// is zeroed before its percentage would be used.
			decimal[] supportPercent = new decimal[2];
			supportPercent[0] = 100m;
			supportPercent[1] = 100m;
			bool[] dependantFound = new bool[2];
			int dependantCount = 0;
			// A row qualifies when B[0] is 1, R[38] is positive, and one of two tests passes.
			// Either the relation is one of the listed elder relatives with a nonzero date R[1]
			// earlier than Age70BirthDate, or the relation is not a son- or daughter-in-law, the
			// birth year is at most Age18BirthYear, and B[3] is 1. Only the first two qualifying
			// rows in table order are used; later ones are skipped silently.
			for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
			{
				if (((TSingleGroup)T1Client.T1DependantTable[i]).B[0] == 1 && ((TSingleGroup)T1Client.T1DependantTable[i]).R[38] > decimal.Zero && ((new ArrayList(new TDependantType[]
				{
					TDependantType.dtGrandparent,
					TDependantType.dtFather,
					TDependantType.dtMother,
					TDependantType.dtGrandFather,
					TDependantType.dtGrandMother,
					TDependantType.dtUncle,
					TDependantType.dtAunt,
					TDependantType.dtGreatuncle,
					TDependantType.dtGreataunt
				}).Contains((TDependantType)((TSingleGroup)T1Client.T1DependantTable[i]).B[1]) && ((TSingleGroup)T1Client.T1DependantTable[i]).R[1] != decimal.Zero && ((TSingleGroup)T1Client.T1DependantTable[i]).R[1] < TaxConstants.Age70BirthDate) || (!new ArrayList(new TDependantType[]
				{
					TDependantType.dtSonInLaw,
					TDependantType.dtDaughterInLaw
				}).Contains((TDependantType)((TSingleGroup)T1Client.T1DependantTable[i]).B[1]) && MathUtil.FindYear(((TSingleGroup)T1Client.T1DependantTable[i]).R[1]) <= TaxConstants.Age18BirthYear && ((TSingleGroup)T1Client.T1DependantTable[i]).B[3] == 1)))
				{
					if (dependantCount < 2)
					{
						// dependantCount is the slot index, so the first match fills slot 0 and
						// the second fills slot 1.
						TSingleGroup dependant = T1Client.T1DependantTable[i];
						dependantFound[dependantCount] = true;
						T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 0]] = dependant.S[2];
						T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 1]] = dependant.S[1];
						T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 2]] = dependant.S[0];
						// Relation text comes from the resource strings. Any relation not listed,
						// such as an in-law, gets an empty string.
						switch ((TDependantType)dependant.B[1])
						{
						case TDependantType.dtGrandparent:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstGrandParent];
							break;
						case TDependantType.dtAunt:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstAunt];
							break;
						case TDependantType.dtUncle:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstUncle];
							break;
						case TDependantType.dtFather:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstFather];
							break;
						case TDependantType.dtMother:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstMother];
							break;
						case TDependantType.dtGrandFather:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstGrandFather];
							break;
						case TDependantType.dtGrandMother:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstGrandMother];
							break;
						case TDependantType.dtGreataunt:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstGreatAunt];
							break;
						case TDependantType.dtGreatuncle:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstGreatUncle];
							break;
						case TDependantType.dtSon:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstSon];
							break;
						case TDependantType.dtDaughter:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstDaughter];
							break;
						case TDependantType.dtGrandchild:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstGrandchild];
							break;
						case TDependantType.dtBrother:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstBrother];
							break;
						case TDependantType.dtSister:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstSister];
							break;
						case TDependantType.dtNephew:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstNephew];
							break;
						case TDependantType.dtNiece:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = T1Client.ResourceStrings[T12012Main.mstNiece];
							break;
						default:
							T1Client.TP1ScheduleH.S[fieldIndex[dependantCount, 3]] = "";
							break;
						}
						T1Client.TP1ScheduleH[fieldIndex[dependantCount, 4]] = dependant[1];
						// TP1Calc.B[15] holds slot 0's EDIRelation code and B[16] holds slot 1's.
						T1Client.TP1Calc.B[15 + dependantCount] = EDIRelation[dependant.B[1]];
						supportPercent[dependantCount] = dependant[38];
						// Slot 0 writes field 26 and slot 1 writes field 38 (26 + 12). The credit
						// steps below subtract the income limit from these fields.
						T1Client.TP1ScheduleH[26 + dependantCount * 12] = dependant[24];
						dependantCount++;
					}
				}
			}
			// Clears every slot at or above dependantCount: both slots when none matched, slot 1
			// when one matched, and nothing when two matched. This stops stale data from an
			// earlier run from remaining.
			for (int j = dependantCount; j <= 1; j++)
			{
				T1Client.TP1ScheduleH.ClearStrings(new int[]
				{
					fieldIndex[j, 0],
					fieldIndex[j, 1],
					fieldIndex[j, 2],
					fieldIndex[j, 3]
				});
				T1Client.TP1ScheduleH[fieldIndex[j, 4]] = decimal.Zero;
				T1Client.TP1ScheduleH[26 + j * 12] = decimal.Zero;
			}
			// Slot 0 owns date pairs (3,4)→5, (6,7)→8 and (10,11)→12; slot 1 owns (0,9)→13,
			// (14,17)→18 and (19,23)→24. Each period uses the same capped count as above and is
			// zero when its slot is empty.
			if (dependantFound[0] && T1Client.TP1ScheduleH[3] > decimal.Zero && T1Client.TP1ScheduleH[4] > decimal.Zero && T1Client.TP1ScheduleH[4] >= T1Client.TP1ScheduleH[3])
			{
				T1Client.TP1ScheduleH[5] = MathUtil.CFindMin(T1Client.TP1ScheduleH[4] - T1Client.TP1ScheduleH[3] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[5] = decimal.Zero;
			}
			if (dependantFound[1] && T1Client.TP1ScheduleH[0] > decimal.Zero && T1Client.TP1ScheduleH[9] > decimal.Zero && T1Client.TP1ScheduleH[9] >= T1Client.TP1ScheduleH[0])
			{
				T1Client.TP1ScheduleH[13] = MathUtil.CFindMin(T1Client.TP1ScheduleH[9] - T1Client.TP1ScheduleH[0] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[13] = decimal.Zero;
			}
			if (dependantFound[0] && T1Client.TP1ScheduleH[6] > decimal.Zero && T1Client.TP1ScheduleH[7] > decimal.Zero && T1Client.TP1ScheduleH[7] >= T1Client.TP1ScheduleH[6])
			{
				T1Client.TP1ScheduleH[8] = MathUtil.CFindMin(T1Client.TP1ScheduleH[7] - T1Client.TP1ScheduleH[6] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[8] = decimal.Zero;
			}
			if (dependantFound[1] && T1Client.TP1ScheduleH[14] > decimal.Zero && T1Client.TP1ScheduleH[17] > decimal.Zero && T1Client.TP1ScheduleH[17] >= T1Client.TP1ScheduleH[14])
			{
				T1Client.TP1ScheduleH[18] = MathUtil.CFindMin(T1Client.TP1ScheduleH[17] - T1Client.TP1ScheduleH[14] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[18] = decimal.Zero;
			}
			if (dependantFound[0] && T1Client.TP1ScheduleH[10] > decimal.Zero && T1Client.TP1ScheduleH[11] > decimal.Zero && T1Client.TP1ScheduleH[11] >= T1Client.TP1ScheduleH[10])
			{
				T1Client.TP1ScheduleH[12] = MathUtil.CFindMin(T1Client.TP1ScheduleH[11] - T1Client.TP1ScheduleH[10] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[12] = decimal.Zero;
			}
			if (dependantFound[1] && T1Client.TP1ScheduleH[19] > decimal.Zero && T1Client.TP1ScheduleH[23] > decimal.Zero && T1Client.TP1ScheduleH[23] >= T1Client.TP1ScheduleH[19])
			{
				T1Client.TP1ScheduleH[24] = MathUtil.CFindMin(T1Client.TP1ScheduleH[23] - T1Client.TP1ScheduleH[19] + 1m, 365m);
			}
			else
			{
				T1Client.TP1ScheduleH[24] = decimal.Zero;
			}
			// Slot 0 flags come from the middle period 8: B[2] for 183–364 days, B[3] for a full
			// 365, and B[4] for a year-boundary join. Slot 1 uses period 18 for B[6], B[7] and
			// B[8] in the same way.
			if (T1Client.TP1ScheduleH[8] > 182m && T1Client.TP1ScheduleH[8] < 365m)
			{
				T1Client.TP1ScheduleH.B[2] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[2] = 0;
			}
			if (T1Client.TP1ScheduleH[18] > 182m && T1Client.TP1ScheduleH[18] < 365m)
			{
				T1Client.TP1ScheduleH.B[6] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[6] = 0;
			}
			if (T1Client.TP1ScheduleH[8] >= 365m)
			{
				T1Client.TP1ScheduleH.B[3] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[3] = 0;
			}
			if (T1Client.TP1ScheduleH[18] >= 365m)
			{
				T1Client.TP1ScheduleH.B[7] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[7] = 0;
			}
			if ((T1Client.TP1ScheduleH[8] + T1Client.TP1ScheduleH[5] > 364m && T1Client.TP1ScheduleH[4] == TaxConstants.EndOfPreviousTaxYear && T1Client.TP1ScheduleH[6] == TaxConstants.StartOfTaxYear) || (T1Client.TP1ScheduleH[8] + T1Client.TP1ScheduleH[12] > 364m && T1Client.TP1ScheduleH[7] == TaxConstants.EndOfTaxYear && T1Client.TP1ScheduleH[10] == TaxConstants.StartofNextTaxYear))
			{
				T1Client.TP1ScheduleH.B[4] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[4] = 0;
			}
			if ((T1Client.TP1ScheduleH[18] + T1Client.TP1ScheduleH[13] > 364m && T1Client.TP1ScheduleH[9] == TaxConstants.EndOfPreviousTaxYear && T1Client.TP1ScheduleH[14] == TaxConstants.StartOfTaxYear) || (T1Client.TP1ScheduleH[18] + T1Client.TP1ScheduleH[24] > 364m && T1Client.TP1ScheduleH[17] == TaxConstants.EndOfTaxYear && T1Client.TP1ScheduleH[19] == TaxConstants.StartofNextTaxYear))
			{
				T1Client.TP1ScheduleH.B[8] = 1;
			}
			else
			{
				T1Client.TP1ScheduleH.B[8] = 0;
			}
			// Slot 0 credit: field 28 is the part of income 26 above the limit, floored at zero.
			// Field 30 applies the percentage and field 31 caps the result at TP1HCreditLimit.
			// Field 32 is the maximum minus that reduction, floored at zero. For example, an
			// excess of 1,000 at 80 percent gives 800, capped if over the limit.
			T1Client.TP1ScheduleH[25] = TaxConstants.TP1HCreditMaximum;
			T1Client.TP1ScheduleH[27] = TaxConstants.TP1HIncomeLimit;
			T1Client.TP1ScheduleH[28] = MathUtil.CFindPos(T1Client.TP1ScheduleH[26] - T1Client.TP1ScheduleH[27]);
			T1Client.TP1ScheduleH[29] = TaxConstants.TP1HPercent;
			T1Client.TP1ScheduleH[30] = MathUtil.CMulDiv(T1Client.TP1ScheduleH[28], T1Client.TP1ScheduleH[29], 100m);
			T1Client.TP1ScheduleH[31] = MathUtil.CFindMin(T1Client.TP1ScheduleH[30], TaxConstants.TP1HCreditLimit);
			// An empty slot gets no credit, even though fields 25–31 are still filled.
			if (dependantFound[0])
			{
				T1Client.TP1ScheduleH[32] = MathUtil.CFindPos(T1Client.TP1ScheduleH[25] - T1Client.TP1ScheduleH[31]);
			}
			else
			{
				T1Client.TP1ScheduleH[32] = decimal.Zero;
			}
			// When FindAge gives 18 for slot 0's date (field 1), field 33 takes the months before
			// the birth month's end as a share of field 32. For example, 32 = 1,200 with birth
			// month 4 gives 400; month 12 takes the whole 1,200. At any other age field 33 is
			// zero.
			if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.TP1ScheduleH[1], 21) == 18m)
			{
				if (MathUtil.FindMonth(T1Client.TP1ScheduleH[1]) < 12)
				{
					T1Client.TP1ScheduleH[33] = MathUtil.CDollar(T1Client.TP1ScheduleH[32] / 12m * MathUtil.FindMonth(T1Client.TP1ScheduleH[1]));
				}
				else
				{
					T1Client.TP1ScheduleH[33] = T1Client.TP1ScheduleH[32];
				}
			}
			else
			{
				T1Client.TP1ScheduleH[33] = decimal.Zero;
			}
			// Field 34 is not written here, so the deduction in field 35 is the prorated part plus
			// whatever field 34 already holds.
			T1Client.TP1ScheduleH[35] = T1Client.TP1ScheduleH.Sum(33, 34);
			if (dependantFound[0])
			{
				// The credit counts only for full-year residence (B[3]), or over half a year with
				// a join (B[4]) or B[5]. It is the remainder after field 35, floored at zero, then
				// scaled by the support percentage. For example, 800 at 50 percent gives 400.
				if (T1Client.TP1ScheduleH.B[3] == 1 || (T1Client.TP1ScheduleH.B[2] == 1 && (T1Client.TP1ScheduleH.B[4] == 1 || T1Client.TP1ScheduleH.B[5] == 1)))
				{
					T1Client.TP1ScheduleH[20] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.TP1ScheduleH[32] - T1Client.TP1ScheduleH[35]) * supportPercent[0] / 100m);
				}
				else
				{
					T1Client.TP1ScheduleH[20] = decimal.Zero;
				}
			}
			else
			{
				T1Client.TP1ScheduleH[20] = decimal.Zero;
			}
			// Slot 1 repeats the slot 0 chain on fields 37–47, using its date in field 2 and flags
			// B[6]–B[9], and writes its credit to field 21.
			T1Client.TP1ScheduleH[37] = TaxConstants.TP1HCreditMaximum;
			T1Client.TP1ScheduleH[39] = TaxConstants.TP1HIncomeLimit;
			T1Client.TP1ScheduleH[40] = MathUtil.CFindPos(T1Client.TP1ScheduleH[38] - T1Client.TP1ScheduleH[39]);
			T1Client.TP1ScheduleH[41] = TaxConstants.TP1HPercent;
			T1Client.TP1ScheduleH[42] = MathUtil.CMulDiv(T1Client.TP1ScheduleH[40], T1Client.TP1ScheduleH[41], 100m);
			T1Client.TP1ScheduleH[43] = MathUtil.CFindMin(T1Client.TP1ScheduleH[42], TaxConstants.TP1HCreditLimit);
			if (dependantFound[1])
			{
				T1Client.TP1ScheduleH[44] = MathUtil.CFindPos(T1Client.TP1ScheduleH[37] - T1Client.TP1ScheduleH[43]);
			}
			else
			{
				T1Client.TP1ScheduleH[44] = decimal.Zero;
			}
			if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.TP1ScheduleH[2], 21) == 18m)
			{
				if (MathUtil.FindMonth(T1Client.TP1ScheduleH[2]) < 12)
				{
					T1Client.TP1ScheduleH[45] = MathUtil.CDollar(T1Client.TP1ScheduleH[44] / 12m * MathUtil.FindMonth(T1Client.TP1ScheduleH[2]));
				}
				else
				{
					T1Client.TP1ScheduleH[45] = T1Client.TP1ScheduleH[44];
				}
			}
			else
			{
				T1Client.TP1ScheduleH[45] = decimal.Zero;
			}
			T1Client.TP1ScheduleH[47] = T1Client.TP1ScheduleH.Sum(45, 46);
			if (dependantFound[1])
			{
				if (T1Client.TP1ScheduleH.B[7] == 1 || (T1Client.TP1ScheduleH.B[6] == 1 && (T1Client.TP1ScheduleH.B[8] == 1 || T1Client.TP1ScheduleH.B[9] == 1)))
				{
					T1Client.TP1ScheduleH[21] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.TP1ScheduleH[44] - T1Client.TP1ScheduleH[47]) * supportPercent[1] / 100m);
				}
				else
				{
					T1Client.TP1ScheduleH[21] = decimal.Zero;
				}
			}
			else
			{
				T1Client.TP1ScheduleH[21] = decimal.Zero;
			}
			// The two slot credits are totalled into field 22 only when T1Info.B[11] is 6 and the
			// residency status is Canadian or exempt; otherwise the total is zero.
			if (T1Client.T1Info.B[11] == 6 && new ArrayList(new TResidencyStatus[]
			{
				TResidencyStatus.rsCanadian,
				TResidencyStatus.rsExempt
			}).Contains((TResidencyStatus)T1Client.T1Info.B[28]))
			{
				T1Client.TP1ScheduleH[22] = T1Client.TP1ScheduleH[20] + T1Client.TP1ScheduleH[21];
				return;
			}
			T1Client.TP1ScheduleH[22] = decimal.Zero;
		}

		/// <summary>
		/// Fills the Schedule O row aTP1SOTableA (which must not be null) from EligibleDependant.
		/// This happens only when a dependant is given and Age is at least 18, so an age of 17 or a
		/// null dependant goes to the clearing branch.
		/// </summary>
		public static void CalcTP1ScheduleO_PopulateEligibleDependant(T12012Client T1Client, TSingleGroup EligibleDependant, TSingleGroup aTP1SOTableA, decimal Age)
		{
			if (EligibleDependant != null && Age >= 18m)
			{
				switch ((TDependantType)EligibleDependant.B[1])
				{
				case TDependantType.dtGrandparent:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstGrandParent];
					break;
				case TDependantType.dtAunt:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstAunt];
					break;
				case TDependantType.dtUncle:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstUncle];
					break;
				case TDependantType.dtFather:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstFather];
					break;
				case TDependantType.dtMother:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstMother];
					break;
				case TDependantType.dtGrandFather:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstGrandFather];
					break;
				case TDependantType.dtGrandMother:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstGrandMother];
					break;
				case TDependantType.dtGreataunt:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstGreatAunt];
					break;
				case TDependantType.dtGreatuncle:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstGreatUncle];
					break;
				case TDependantType.dtSon:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstSon];
					break;
				case TDependantType.dtDaughter:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstDaughter];
					break;
				case TDependantType.dtGrandchild:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstGrandchild];
					break;
				case TDependantType.dtBrother:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstBrother];
					break;
				case TDependantType.dtSister:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstSister];
					break;
				case TDependantType.dtNephew:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstNephew];
					break;
				case TDependantType.dtNiece:
					aTP1SOTableA.S[0] = T1Client.ResourceStrings[T12012Main.mstNiece];
					break;
				default:
					aTP1SOTableA.S[0] = string.Empty;
					break;
				}
				// The row stores the EDIRelation code in B[1] and the dependant's three strings in
				// reverse order (S[2], S[1], S[0]) in S[1]–S[3]. Real 0 takes the dependant's date
				// value dependant[1].
				aTP1SOTableA.B[1] = EDIRelation[EligibleDependant.B[1]];
				aTP1SOTableA.S[1] = EligibleDependant.S[2];
				aTP1SOTableA.S[2] = EligibleDependant.S[1];
				aTP1SOTableA.S[3] = EligibleDependant.S[0];
				aTP1SOTableA[0] = EligibleDependant[1];
				return;
			}
			// The row is cleared only when its S[0] flag equals show exactly. A row with no flags
			// or with extra flag bits keeps its values.
			if (aTP1SOTableA.SF[0] == FieldFlags.show)
			{
				aTP1SOTableA.ClearStrings(new int[]
				{
					0,
					1,
					2,
					3
				});
				aTP1SOTableA.ClearReals(new int[]
				{
					0
				});
			}
		}

		/// <summary>
		/// Acts only when TP1Calc.B[2] is positive. When both spouses have a positive Schedule H
		/// total in field 22, each one's T1Info.S[21] is copied into their own S[14] and the show
		/// flag is added while existing flags are kept.
		/// </summary>
		public static void ScheduleHTablesSIN(T12012Client T1Client, T12012Client T1Spouse)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				if (T1Spouse != null)
				{
					if (T1Client.TP1ScheduleH[22] > decimal.Zero && T1Spouse.TP1ScheduleH[22] > decimal.Zero)
					{
						T1Client.TP1ScheduleH.S[14] = T1Client.T1Info.S[21];
						T1Spouse.TP1ScheduleH.S[14] = T1Spouse.T1Info.S[21];
						T1Client.TP1ScheduleH.AndOrSF(14, FieldFlags.All, FieldFlags.show);
						T1Spouse.TP1ScheduleH.AndOrSF(14, FieldFlags.All, FieldFlags.show);
						return;
					}
					// When either total is zero, the show and calc flags are masked out of S[14]
					// on both spouses, but the string itself is left as it is.
					T1Client.TP1ScheduleH.AndOrSF(14, ~(FieldFlags.show | FieldFlags.calc), FieldFlags.Clear);
					T1Spouse.TP1ScheduleH.AndOrSF(14, ~(FieldFlags.show | FieldFlags.calc), FieldFlags.Clear);
					return;
				}
				else
				{
					// With no spouse record only the client's field is hidden, because there is no
					// second schedule to update.
					T1Client.TP1ScheduleH.AndOrSF(14, ~(FieldFlags.show | FieldFlags.calc), FieldFlags.Clear);
				}
			}
		}
	}
}
