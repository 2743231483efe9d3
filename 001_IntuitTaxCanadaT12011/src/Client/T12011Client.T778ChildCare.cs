using System;
using System.Collections;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Canada;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		///<summary>
		///<para>Caculate unmatched T778 logic.</para>
		///<para>This form is used to determine the childcare expense deduction a supporting person may claim.</para>
		///</summary>
		public static void T778PartA(T12011Client T1Return, bool a2012FirstLoop)
		{
			string t_byte_array_dst;
			string t_key_text;
			string t_key_text2;
			int t_group_index2;
			int t_match_count;
			int t_group_index;
			int t_group_count;
			int t_count;
			int t_dep_area_group_size;
			bool t_eligible_federal;
			bool t_eligible_quebec;
			decimal t_net_income;
			decimal t_field_amount_sum_07;
			decimal t_field_amount_sum_08;
			int t_wfill_group_fill;
			int t_child_disable;
			int t_child_under7;
			int t_child_other;
			decimal t_sum_07_child_disable;
			decimal t_sum_08_child_under7;
			decimal t_sum_09_child_other;
			decimal t_field_amount_sum_10_child_over18;
			decimal t_age_of_dependant;
			// Flags run parallel to T1ChildCareExpenseTable. The first marks records already
			// claimed by a federally eligible dependant; the second marks records whose dependant
			// is also Quebec-eligible. Unmarked records raise audits later.
			bool[] t_group_record_valid_determination_array = new bool[256];
			bool[] t_group_record_valid_determination_array2 = new bool[256];
			t_count = 0;
			Array.Clear(t_group_record_valid_determination_array, 0, t_group_record_valid_determination_array.Length);
			Array.Clear(t_group_record_valid_determination_array2, 0, t_group_record_valid_determination_array2.Length);
			t_field_amount_sum_10_child_over18 = 0m;
			t_child_disable = 0;
			t_child_under7 = 0;
			t_child_other = 0;
			t_sum_07_child_disable = 0m;
			t_sum_08_child_under7 = 0m;
			t_sum_09_child_other = 0m;
			t_dep_area_group_size = T1Return.T1DependantTable.GroupCount;

			for (t_group_index = 0; t_group_index < t_dep_area_group_size; t_group_index++)
			{
				TSingleGroup tDep = T1Return.T1DependantTable[t_group_index];
				// Age is measured at the end of the tax year from field 1 of the dependant record.
				t_age_of_dependant = MathUtil.FindAge(TaxConstants.EndOfTaxYear, tDep[1], 21);

				// A son or daughter qualifies for both federal and Quebec when aged 0 to 16 or
				// when B[4] is set, with no income test.
				if (new ArrayList { TDependantType.dtSon, TDependantType.dtDaughter }.Contains((TDependantType)tDep.B[1]))
				{
					t_eligible_federal = (t_age_of_dependant >= 0m && t_age_of_dependant <= 16m) || tDep.B[4] > 0;
					t_eligible_quebec = t_eligible_federal;
				}
				else if (new ArrayList { 
					TDependantType.dtFather, 
					TDependantType.dtMother, 
					TDependantType.dtGrandparent, 
					TDependantType.dtGrandFather, 
					TDependantType.dtGrandMother, 
					TDependantType.dtAunt, 
					TDependantType.dtUncle, 
					TDependantType.dtGreataunt, 
					TDependantType.dtGreatuncle }.Contains((TDependantType)tDep.B[1]))
				{
					// Parents, grandparents, aunts, uncles and their great- forms never qualify.
					t_eligible_federal = false;
					t_eligible_quebec = false;
				}
				else
				{
					// Other dependants need an age of at least 0, either age 16 or under or B[4]
					// set, and field 2 below a threshold. The threshold is the federal basic
					// personal amount here and the TP1 basic amount for Quebec, so the two results
					// can differ.
					t_eligible_federal = t_age_of_dependant >= 0 && (t_age_of_dependant <= 16m || tDep.B[4] > 0) && tDep[2] < TaxConstants.BasicPersonalAmount;
					t_eligible_quebec = t_age_of_dependant >= 0 && (t_age_of_dependant <= 16m || tDep.B[4] > 0) && tDep[2] < TaxConstants.TP1NonRefundableCreditBasicAmount;
				}

				// Only federally eligible dependants get a T778 expense row. t_count is the next
				// row index, so rows stay packed and GroupCount is set to t_count afterwards.
				if (t_eligible_federal)
				{
					T1Return.T778ExpenseTable.CheckGroup(t_count);
					TSingleGroup t778SingleGroup = T1Return.T778ExpenseTable[t_count];
					t778SingleGroup.S[0] = StrUtil.MakeName(
						((TSingleGroup)T1Return.T1DependantTable[t_group_index]).S[2],
						((TSingleGroup)T1Return.T1DependantTable[t_group_index]).S[1],
						"",
						"<NoName>");
					t778SingleGroup[0] = tDep[1];
					// Matching is case-insensitive against expense-record S[0], using either S[1]
					// alone or S[1] + " " + S[2]. For example, S[1]="Anna" and S[2]="Lee" match
					// "anna" or "ANNA LEE".
					t_key_text = tDep.S[1].Trim();
					t_key_text2 = tDep.S[1].Trim() + " " + tDep.S[2].Trim().Trim();
					t_group_count = T1Return.T1ChildCareExpenseTable.GroupCount;
					t_match_count = 0;
					t_field_amount_sum_07 = 0m;
					t_field_amount_sum_08 = 0m;
					t_wfill_group_fill = -1;

					// Records claimed by an earlier dependant are skipped, so each expense record
					// counts for the first matching dependant only.
					for (t_group_index2 = 0; t_group_index2 < t_group_count; t_group_index2++)
					{
						if (!t_group_record_valid_determination_array[t_group_index2])
						{
							TSingleGroup tChild = T1Return.T1ChildCareExpenseTable[t_group_index2];

							if (t_key_text.ToLower().CompareTo(tChild.S[0].ToLower()) == 0 || t_key_text2.ToLower().CompareTo(tChild.S[0].ToLower()) == 0)
							{
								// Field 2 is field 1 capped at field 0 times a weekly limit, and
								// the full field 1 is allowed when field 0 is zero. The disability
								// flag B[3] takes priority over age. Example: field 0 = 10 and
								// field 1 = 3000 for a child under 7 gives min(10 ×
								// ChildCareUnder7Weekly, 3000).
								if (tChild[0] == 0m)
								{
									tChild[2] = tChild[1];
								}
								else if (tDep.B[3] > 0)
								{
									tChild[2] = MathUtil.CFindMin(tChild[0] * TaxConstants.ChildCareDisabledWeekly, tChild[1]);
								}
								else if (t_age_of_dependant < 7)
								{
									tChild[2] = MathUtil.CFindMin(tChild[0] * TaxConstants.ChildCareUnder7Weekly, tChild[1]);
								}
								else if (t_age_of_dependant <= 16)
								{
									tChild[2] = MathUtil.CFindMin(tChild[0] * TaxConstants.ChildCareOver7Weekly, tChild[1]);
								}
								else
								{
									// Reached only for dependants over 16 without B[3], which
									// qualified through B[4]; nothing is allowed for them.
									tChild[2] = 0;
								}

								t_match_count++;
								t_field_amount_sum_07 += tChild[0];
								t_field_amount_sum_08 += tChild[2];
								t_wfill_group_fill = t_group_index2;
								t_group_record_valid_determination_array[t_group_index2] = true;

								if (t_eligible_quebec)
								{
									t_group_record_valid_determination_array2[t_group_index2] = true;
								}
							}
							else
							{
								// Unclaimed records that don't match this dependant are zeroed.
								// They get a value again only when a later dependant matches them.
								tChild[2] = 0;
							}
						}
					}

					// These totals cover every expense record and are rewritten on each eligible
					// dependant, so the last pass leaves the final values.
					T1Return.T1Dependant[1] = T1Return.T1ChildCareExpenseTable.SumSlips(1);
					T1Return.T1Dependant[2] = T1Return.T1ChildCareExpenseTable.SumSlips(2);
					// The row description is empty when nothing matched. It is the single matched
					// record's S[1] for one match, or the "see details above" resource string for
					// several. t_wfill_group_fill holds the last matched index.
					t_byte_array_dst = t_match_count == 0 || t_wfill_group_fill < 0
						? ""
						: (t_match_count == 1
							? ((TSingleGroup)T1Return.T1ChildCareExpenseTable[t_wfill_group_fill]).S[1]
							: T1Return.ResourceStrings[T12011Main.mstSeeDetailsAbove]);
					t778SingleGroup.S[1] = t_byte_array_dst;
					// The summed field 0 values are capped at 52.
					t778SingleGroup[1] = MathUtil.CFindMin(t_field_amount_sum_07, 52m);
					t778SingleGroup[2] = t_field_amount_sum_08;

					// Each dependant falls into one category: disability flag first, then under 7,
					// else other. Counts and allowed amounts feed the per-child maximums below.
					if (t_age_of_dependant < 7 || tDep.B[3] > 0)
					{
						if (tDep.B[3] > 0)
						{
							t_child_disable++;
							t_sum_07_child_disable += t_field_amount_sum_08;
						}
						else
						{
							t_child_under7++;
							t_sum_08_child_under7 += t_field_amount_sum_08;
						}
					}
					else
					{
						t_child_other++;
						t_sum_09_child_other += t_field_amount_sum_08;
					}

					// The allowed amount here can be non-zero only when B[3] is set, because
					// others over 16 were given zero above.
					if (t_age_of_dependant >= 18)
					{
						t_field_amount_sum_10_child_over18 += t_field_amount_sum_08;
					}

					t_count++;
				}
			}

			T1Return.T1EFILE[36] = t_sum_08_child_under7;
			T1Return.T1EFILE[79] = t_sum_07_child_disable;
			T1Return.T1EFILE[80] = t_sum_09_child_other;
			T1Return.T778ExpenseTable.GroupCount = t_count;

			// The unclaimed-record audits run only when a2012FirstLoop is true.
			if (a2012FirstLoop)
			{
				for (t_group_index = 0; t_group_index < T1Return.T1ChildCareExpenseTable.GroupCount; t_group_index++)
				{
					// A record never claimed by an eligible dependant, yet having a name or an
					// R[1] amount, raises the ineligible-expense audit.
					if (!t_group_record_valid_determination_array[t_group_index])
					{
						if (!string.IsNullOrEmpty(((TSingleGroup)T1Return.T1ChildCareExpenseTable[t_group_index]).S[0]) ||
							((TSingleGroup)T1Return.T1ChildCareExpenseTable[t_group_index]).R[1] > 0m)
						{
							T1Return.AddAudit(T12011Main.adIneligibleChildCareExpense, 0, t_group_index);
						}
					}

					// The Quebec audit needs the record to be unclaimed by a Quebec-eligible
					// dependant. It also needs T1Info.B[11] == 6 or T2203Income row 5 R[4] > 0,
					// and T1Info.B[28] == 0. It is attached to the record's amount field 4.
					if (!t_group_record_valid_determination_array2[t_group_index])
					{
						if (!string.IsNullOrEmpty(((TSingleGroup)T1Return.T1ChildCareExpenseTable[t_group_index]).S[0]) ||
							((TSingleGroup)T1Return.T1ChildCareExpenseTable[t_group_index]).R[1] > 0m)
						{
							if (T1Return.T1Info.B[11] == 6 || (T1Return.T2203Income.GroupCount > 5 && ((TSingleGroup)T1Return.T2203Income[5]).R[4] > 0m))
							{
								if (T1Return.T1Info.B[28] == 0)
								{
									T1Return.AddAudit2(
										T12011Main.adIneligibleChildCareExpense,
										(ISingleGroup)T1Return.T1ChildCareExpenseTable[t_group_index],
										OFDType.ofdAmount,
										4);
								}
							}
						}
					}
				}
			}

			T1Return.T778[16] = T1Return.T778ExpenseTable.SumSlips(2);
			T1Return.T778[17] = MathUtil.CDollar(t_field_amount_sum_10_child_over18);
			T1Return.T778[30] = t_child_under7;
			T1Return.T778[31] = T1Return.T778[30] * TaxConstants.ChildCareUnder7Maximum;
			T1Return.T778[85] = t_child_disable;
			T1Return.T778[86] = T1Return.T778[85] * TaxConstants.ChildCareDisabledMaximum;
			T1Return.T778[32] = t_child_other;
			T1Return.T778[33] = T1Return.T778[32] * TaxConstants.ChildCareOver7Maximum;
			T1Return.T778[34] = T1Return.T778.NCSum(new int[] { 31, 33, 86 });
			t_net_income = 0;

			for (t_group_index2 = T1Return.T4Table.GroupCount - 1; t_group_index2 >= 0; t_group_index2--)
			{
				TSingleGroup tT4 = T1Return.T4Table[t_group_index2];
				t_net_income += MathUtil.CFindPos(tT4[15] - tT4[1]);
			}

			T1Return.T778[36] = t_net_income +
				T1Return.T1.NCSum(new int[] { 20, 22, 25 }) +
				T1Return.T4E[9] +
				T1Return.T1OtherIncome[49] +
				T1Return.T4Summary[22] +
				T1Return.T4ASummary[30] +
				T1Return.T4ASummary[35] +
				T1Return.T1Calc[10];
			T1Return.T778[37] = MathUtil.CDollar(T1Return.T778[36] * 0.6666666666666666666666666667m);
			T1Return.T778[38] = MathUtil.CFindPos(T1Return.T778.NCFindMin(new int[] { 34, 16, 37 }));
		}


		///<summary>
		///<para>Caculate unmatched T778 logic.</para>
		///<para>This form is used to determine the childcare expense deduction a supporting person may claim.</para>
		///</summary>
		public static void T778PartBCD(T12011Client T1Client, bool HigherNet)
		{
			decimal t_sum;
			decimal t_share;

			if (HigherNet)
			{
				T1Client.T778[39] = 0;
				T1Client.T778[40] = 0;
			}
			else
			{
				if (T1Client.Spouse != null)
				{
					T1Client.T778[39] = ((T12011Client)T1Client.Spouse).T1[107];
				}

				T1Client.T778[40] = MathUtil.CFindPos(T1Client.T778[38] - T1Client.T778[39]);
			}

			// OK2 is true when any of B[2] through B[7] is non-zero.
			bool OK2 = T1Client.T778.B[2] + T1Client.T778.B[3] + T1Client.T778.B[4] + T1Client.T778.B[5] + T1Client.T778.B[6] + T1Client.T778.B[7] > 0;

			if (OK2 && HigherNet)
			{
				T1Client.T778[35] = T1Client.T778[34];
			}
			else
			{
				T1Client.T778[35] = 0;
			}

			T1Client.T778[42] = T1Client.T778[34];

			StructUtil.AssignValues(new[]
			{
				StructUtil.ValueRef(T1Client.T778, 41),
				StructUtil.ValueRef(T1Client.T778, 2),
				StructUtil.ValueRef(T1Client.T778, 4)
			}, MathUtil.CDollar(T1Client.T778[35] * 0.025m));
			T1Client.T778[3] = MathUtil.CDollar(T1Client.T778[1] * T1Client.T778[2]);
			T1Client.T778[5] = MathUtil.CDollar(T1Client.T778[56] * T1Client.T778[4]);

			if (OK2 && HigherNet)
			{
				T1Client.T778[57] = T1Client.T778[3] + T1Client.T778[5];
			}
			else
			{
				T1Client.T778[57] = 0;
			}

			T1Client.T778[58] = MathUtil.CFindMin(T1Client.T778[38], T1Client.T778[57]);

			StructUtil.AssignValues(new[]
			{
				StructUtil.ValueRef(T1Client.T778, 43),
				StructUtil.ValueRef(T1Client.T778, 7),
				StructUtil.ValueRef(T1Client.T778, 9)
			}, MathUtil.CDollar(T1Client.T778[42] * 0.025m));
			T1Client.T778[8] = MathUtil.CDollar(T1Client.T778[6] * T1Client.T778[7]);
			T1Client.T778[10] = MathUtil.CDollar(T1Client.T778[75] * T1Client.T778[9]);
			T1Client.T778[76] = T1Client.T778[8] + T1Client.T778[10];

			if (OK2 && HigherNet)
			{
				T1Client.T778[77] = MathUtil.CFindPos(T1Client.T778[16] - T1Client.T778[58]);
			}
			else
			{
				T1Client.T778[77] = MathUtil.CFindPos(T1Client.T778[16] - T1Client.T778[40]);
			}

			T1Client.T778[78] = T1Client.T1Calc[2] + InitialAdjustNetIncome(T1Client);
			T1Client.T778[79] = MathUtil.CDollar(T1Client.T778[78] * 0.6666666666666666666666666667m);

			if (OK2 && HigherNet)
			{
				T1Client.T778[80] = MathUtil.CFindPos(T1Client.T778[34] - T1Client.T778[58]);
			}
			else
			{
				T1Client.T778[80] = MathUtil.CFindPos(T1Client.T778[34] - T1Client.T778[40]);
			}

			T1Client.T778[81] = MathUtil.CFindPos(T1Client.T778[57] - T1Client.T778[37]);
			t_sum = T1Client.T778.NCFindMin(new int[] { 76, 77, 79, 80 });

			if (OK2 && HigherNet)
			{
				t_sum = MathUtil.CFindMin(t_sum, T1Client.T778[81]);
			}

			T1Client.T778[82] = t_sum;

			if (T1Client.T778[82] > 0)
			{
				if (OK2 && HigherNet)
				{
					T1Client.T778[83] = T1Client.T778[58];
				}
				else
				{
					T1Client.T778[83] = T1Client.T778[40];
				}

				T1Client.T778[84] = T1Client.T778[82] + T1Client.T778[83];
			}
			else
			{
				T1Client.T778[83] = 0;
				T1Client.T778[84] = 0;
			}

			if (T1Client.T778[84] > 0)
			{
				t_share = T1Client.T778[84];
			}
			else if (OK2 && HigherNet)
			{
				t_share = T1Client.T778[58];
			}
			else
			{
				t_share = T1Client.T778[40];
			}

			T1Client.T1[107] = MathUtil.CDollar(t_share);

			// The Schedule 2 audit needs all of these: no spouse attached, T1.B[3] equal to 1 or
			// 2, OK2 true, a positive share, Schedule2[8] zero and T1Info.B[6] zero.
			if (T1Client.Spouse == null &&
			    IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 }) &&
			    OK2 && t_share > 0m &&
			    T1Client.Schedule2[8] == 0 && T1Client.T1Info.B[6] == (byte)0)
			{
				T1Client.AddAudit(T12011Main.adCompleteS2forChildCare);
			}
		}

		/// <summary>
		/// Runs Part A, then sets T778.B[0] to 0, 1 or 2, and passes B[0] &gt; 1 to Part B/C/D as
		/// HigherNet.
		/// </summary>
		public static void UnCoupledT778(T12011Client T1Client, bool a2012FirstLoop)
		{
			T778PartA(T1Client, a2012FirstLoop);
			T1Client.T778.BF[0] &= ~FieldFlags.Calculated;
			T1Client.T778.RF[39] &= ~FieldFlags.Optimize;

			if (IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 }))
			{
				// B[0] becomes 2 when T1Calc[2] exceeds the comparison value, and 1 otherwise. The
				// comparison value is Schedule2[12] when Schedule2[8] > 0, else 0 if T1Info field
				// 2 has the Optimize flag, else T1Info[2]. Example: 50000 against 40000 gives 2.
				T1Client.T778.B[0] = (byte)(1 + Convert.ToByte(
					T1Client.T1Calc[2] > (
						T1Client.Schedule2[8] > 0
							? T1Client.Schedule2[12]
							: (((T1Client.T1Info.RF[2] & FieldFlags.Optimize) != 0) ? 0 : T1Client.T1Info[2])
					)
				));
			}
			else
			{
				T1Client.T778.B[0] = 0;
			}

			T778PartBCD(T1Client, T1Client.T778.B[0] > 1);
		}

		/// <summary>
		/// Picks one of the two returns and sets B[0..3] of T1MedicalExpenses to 0 on it and 1 on
		/// the other, based on eligible income, net income and allowable expense amounts.
		/// </summary>
		public static void CalcMedicalExpensesOptimize(T12011Client T1Client, T12011Client T1Spouse)
		{
			// Make the medical expenses available to the person whose net income is the lower of the two.
			decimal t_eligible_amount_for_claiming_medical_expenses_client =
				T1Client.T1.NCSum(new[] { 1, 2 }) == 0 && T1Client.T1Calc[0] >= 18 && IsByteInArray(T1Client.T1Info.B[28], new byte[] { 0, 2 })
				? MathUtil.CFindPos(T1Client.T1.NCSum(new[] { 20, 22 }) - T1Client.T1OtherIncome[5] - T1Client.T1.NCSum(new[] { 103, 106, 115, 136 }))
				+ MathUtil.CFindPos(T1Client.T1[38])
				+ MathUtil.CFindPos(T1Client.T1[40])
				+ MathUtil.CFindPos(T1Client.T1[42])
				+ MathUtil.CFindPos(T1Client.T1[44])
				+ MathUtil.CFindPos(T1Client.T1[46])
				: 0;
			decimal t_sum_of_eligible_amount_for_claiming_medical_expenses_spouse;
			// T1[120] less fields 122–125, floored at zero, then less the listed Schedule 1 lines,
			// floored again.
			decimal t_allowable_expenses_measured_by_family_net_income_client =
				MathUtil.CFindPos(MathUtil.CFindPos(T1Client.T1[120] - T1Client.T1[122] - T1Client.T1[123] - T1Client.T1[124] - T1Client.T1[125]) - T1Client.Schedule1.NCSum(new int[] { 25, 94, 95, 98, 99, 101, 102, 103, 104, 106, 131, 132, 133, 134, 135, 148, 149 }));
			// Total expenses are fields 0–6 minus 3% of T1[120], floored at zero, plus three
			// differences each capped at 5000. Example: 4000 of expenses at T1[120] = 50000 gives
			// 2500 before the capped terms.
			decimal d_allowable_expenses_measured_by_family_net_income_spouse;
			// The client's three capped terms are limited to 5000 each, as are the spouse's
			// matching terms below. Keep the two in step if either is changed.
			decimal t_total_family_medical_expenses_client =
				MathUtil.CFindPos(T1Client.T1MedicalExpenses.NCSum(new[] { 0, 1, 2, 3, 4, 5, 6 }) - (T1Client.T1[120] * 0.03m))
				+ MathUtil.CFindMin(T1Client.T1MedicalExpenses[9] - T1Client.T1MedicalExpenses[10], 5000m)
				+ MathUtil.CFindMin(T1Client.T1MedicalExpenses[13] - T1Client.T1MedicalExpenses[14], 5000m)
				+ MathUtil.CFindMin(T1Client.T1MedicalExpenses[17] - T1Client.T1MedicalExpenses[18], 5000m);
			decimal t_total_family_medical_expenses_spouse;

			// The spouse's amounts use the same tests and formulas as the client's.
			if (T1Spouse.T1.NCSum(new[] { 1, 2 }) == 0 && T1Spouse.T1Calc[0] >= 18m && IsByteInArray(T1Spouse.T1Info.B[28], new byte[] { 0, 2 }))
			{
				t_sum_of_eligible_amount_for_claiming_medical_expenses_spouse = MathUtil.CFindPos(T1Spouse.T1.NCSum(new[] { 20, 22 }) - T1Spouse.T1OtherIncome[5] - T1Spouse.T1.NCSum(new[] { 103, 106, 115, 136 }))
					+ MathUtil.CFindPos(T1Spouse.T1[38])
					+ MathUtil.CFindPos(T1Spouse.T1[40])
					+ MathUtil.CFindPos(T1Spouse.T1[42])
					+ MathUtil.CFindPos(T1Spouse.T1[44])
					+ MathUtil.CFindPos(T1Spouse.T1[46]);
			}
			else
			{
				t_sum_of_eligible_amount_for_claiming_medical_expenses_spouse = 0;
			}

			d_allowable_expenses_measured_by_family_net_income_spouse = MathUtil.CFindPos(MathUtil.CFindPos(T1Spouse.T1[120] - T1Spouse.T1[122] - T1Spouse.T1[123] - T1Spouse.T1[124] - T1Spouse.T1[125]) - T1Spouse.Schedule1.NCSum(new int[] { 25, 94, 95, 98, 99, 101, 102, 103, 104, 106, 131, 132, 133, 134, 135, 148, 149 }));
			t_total_family_medical_expenses_spouse =
				MathUtil.CFindPos(T1Spouse.T1MedicalExpenses.NCSum(new[] { 0, 1, 2, 3, 4, 5, 6 }) - (T1Spouse.T1[120] * 0.03m))
				+ MathUtil.CFindMin(T1Spouse.T1MedicalExpenses[9] - T1Spouse.T1MedicalExpenses[10], 5000m)
				+ MathUtil.CFindMin(T1Spouse.T1MedicalExpenses[13] - T1Spouse.T1MedicalExpenses[14], 5000m)
				+ MathUtil.CFindMin(T1Spouse.T1MedicalExpenses[17] - T1Spouse.T1MedicalExpenses[18], 5000m);

			bool OK;

			// This branch applies when exactly one side reaches Schedule10MinimumIncome and the
			// other's eligible amount is zero. A client at the minimum with combined T1[120] under
			// the family maximum sets OK directly.
			if ((t_eligible_amount_for_claiming_medical_expenses_client >= TaxConstants.Schedule10MinimumIncome && t_sum_of_eligible_amount_for_claiming_medical_expenses_spouse == 0) || (t_sum_of_eligible_amount_for_claiming_medical_expenses_spouse >= TaxConstants.Schedule10MinimumIncome && t_eligible_amount_for_claiming_medical_expenses_client == 0))
			{
				if (t_eligible_amount_for_claiming_medical_expenses_client >= TaxConstants.Schedule10MinimumIncome && T1Client.T1[120] + T1Spouse.T1[120] < TaxConstants.Schedule10MaximumFamilyNetIncome)
				{
					OK = true;
				}
				else if (T1Client.T1[120] < T1Spouse.T1[120])
				{
					// When the client's T1[120] is lower, OK holds if its allowable amount covers
					// its total expenses. Otherwise the spouse's test decides, with the result
					// reversed.
					if (t_allowable_expenses_measured_by_family_net_income_client >= t_total_family_medical_expenses_client)
					{
						OK = true;
					}
					else
					{
						OK = false;
					}
				}
				else if (d_allowable_expenses_measured_by_family_net_income_spouse >= t_total_family_medical_expenses_spouse)
				{
					OK = false;
				}
				else
				{
					OK = true;
				}
			}
			else if (T1Client.T1[120] < T1Spouse.T1[120])
			{
				// This applies the same lower-income test as above, used when the single-eligible
				// case does not apply.
				if (t_allowable_expenses_measured_by_family_net_income_client >= t_total_family_medical_expenses_client)
				{
					OK = true;
				}
				else
				{
					OK = false;
				}
			}
			else if (d_allowable_expenses_measured_by_family_net_income_spouse >= t_total_family_medical_expenses_spouse)
			{
				OK = false;
			}
			else
			{
				OK = true;
			}

			// Both sides get the Optimize flag ORed onto fields 0–3; AND with ~None keeps their
			// existing bits.
			T1Client.T1MedicalExpenses.AndOrBFList(new[] { 0, 1, 2, 3 }, ~FieldFlags.None, FieldFlags.Optimize);

			if (T1Spouse != null)
			{
				T1Spouse.T1MedicalExpenses.AndOrBFList(new[] { 0, 1, 2, 3 }, ~FieldFlags.None, FieldFlags.Optimize);
			}

			// OK sets the client's four fields to 0 and the spouse's to 1; otherwise the reverse,
			// so exactly one side is 1 on each field.
			if (OK)
			{
				T1Client.T1MedicalExpenses.B[0] = (byte)0;
				T1Client.T1MedicalExpenses.B[1] = (byte)0;
				T1Client.T1MedicalExpenses.B[2] = (byte)0;
				T1Client.T1MedicalExpenses.B[3] = (byte)0;
				T1Spouse.T1MedicalExpenses.B[0] = (byte)1;
				T1Spouse.T1MedicalExpenses.B[1] = (byte)1;
				T1Spouse.T1MedicalExpenses.B[2] = (byte)1;
				T1Spouse.T1MedicalExpenses.B[3] = (byte)1;
			}
			else
			{
				T1Spouse.T1MedicalExpenses.B[0] = (byte)0;
				T1Spouse.T1MedicalExpenses.B[1] = (byte)0;
				T1Spouse.T1MedicalExpenses.B[2] = (byte)0;
				T1Spouse.T1MedicalExpenses.B[3] = (byte)0;
				T1Client.T1MedicalExpenses.B[0] = (byte)1;
				T1Client.T1MedicalExpenses.B[1] = (byte)1;
				T1Client.T1MedicalExpenses.B[2] = (byte)1;
				T1Client.T1MedicalExpenses.B[3] = (byte)1;
			}
		}
	}
}
