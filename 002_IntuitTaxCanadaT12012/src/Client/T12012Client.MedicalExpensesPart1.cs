/*
 * Works out the medical-expense part of a return for a client and, if there is one, a spouse, and
 * adds two helpers for other forms. CalcMedicalExpensesPart1 picks one return as the changed side,
 * rolls up its other-dependant rows and claim flags, and runs MedicalClaim over its four tables.
 * It then copies the tables, totals and split fields to the other return and runs MedicalClaim
 * again there. Other-dependant rows are tied to the dependant table by link, or else by a
 * case-insensitive full-name match that adds the link. DoT4Other switches read-only flags on slip
 * fields, and ShareTransitPasses splits field 87 between spouses as percentages.
 */
using System;
using Intuit.Tax.Canada.T12012;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Returns the dependant row already linked to OtherDep. If there is none, it compares
		/// OtherDep.S[0] with each row's "S[1] S[2]", trimmed and lowercased, and links the first
		/// match so later calls find it by link. It returns null when neither step finds a row.
		/// Example: S[1]="Ann" and S[2]="Lee" give "Ann Lee", which matches "ann lee".
		/// </summary>
		public static TSingleGroup CalcMedicalExpensesPart1_FindLinkToDependant(T12012Client Changed, TSingleGroup OtherDep)
		{
			TSingleGroup MedicalDependant = OtherDep.FindLinkSingle(Changed.T1DependantTable);
			if (MedicalDependant == null)
			{
				for (int index = 0; index < Changed.T1DependantTable.GroupCount; ++index)
				{
					TSingleGroup other = Changed.T1DependantTable[index];
					string correctName = string.Format("{0} {1}", other.S[1], other.S[2]).Trim();

					if (OtherDep.S[0].ToLower().CompareTo(correctName.ToLower()) == 0)
					{
						other.AddLink(OtherDep);
						MedicalDependant = other;
						break;
					}
				}
			}
			return MedicalDependant;
		}

		/// <summary>
		/// Handles exactly rows 0 to 2 of the other-dependant table, and CheckGroup(2) runs on both
		/// returns before those indexes are used. Each row is linked to a dependant and checked by
		/// name, then its field 1 is set from that dependant or zeroed.
		/// </summary>
		public static void CalcMedicalExpensesPart1_RollUpOtherDependants(T12012Client T1Client, T12012Client T1Spouse)
		{
			T1Client.T1MedicalTableDependantsOther.CheckGroup(2);
			if (T1Spouse != null)
				T1Spouse.T1MedicalTableDependantsOther.CheckGroup(2);

			for (int OtherIndex = 0; OtherIndex <= 2; ++OtherIndex)
			{
				TSingleGroup OtherDependant = T1Client.T1MedicalTableDependantsOther[OtherIndex];
				TSingleGroup MedicalDependant = OtherDependant.FindLinkSingle(T1Client.T1DependantTable);

				if (MedicalDependant != null)
				{
					string correctName = string.Format("{0} {1}", MedicalDependant.S[1], MedicalDependant.S[2]).Trim();
					// If the linked dependant has since been renamed, the old link is dropped on
					// both returns and the row is matched again by its current name.
					if (OtherDependant.S[0].ToLower().CompareTo(correctName.ToLower()) != 0)
					{
						OtherDependant.RemoveLink(T1Client.T1DependantTable);
						if (T1Spouse != null)
							T1Spouse.T1MedicalTableDependantsOther[OtherIndex].RemoveLink(T1Spouse.T1DependantTable);

						MedicalDependant = T12012Client.CalcMedicalExpensesPart1_FindLinkToDependant(T1Client, OtherDependant);
						if (MedicalDependant != null && T1Spouse != null)
							T1Spouse.T1DependantTable[(int)MedicalDependant.SlipNo].AddLink(T1Spouse.T1MedicalTableDependantsOther[OtherIndex]);
					}
				}
				else
				{
					// Rows with a blank name are never searched, so they stay unlinked and raise
					// no audit below.
					if (!string.IsNullOrEmpty(OtherDependant.S[0]))
						MedicalDependant = T12012Client.CalcMedicalExpensesPart1_FindLinkToDependant(T1Client, OtherDependant);

					if (MedicalDependant != null && T1Spouse != null)
						T1Spouse.T1DependantTable[(int)MedicalDependant.SlipNo].AddLink(T1Spouse.T1MedicalTableDependantsOther[OtherIndex]);
				}

				if (MedicalDependant != null)
				{
					// A dependant that fails ValidDependantForLine330Medical passes its field 2
					// into the row's field 1. One that passes zeroes field 1 and raises the
					// under-18 audit.
					if (!T12012Client.ValidDependantForLine330Medical(MedicalDependant, TaxConstants.EndOfTaxYear))
						OtherDependant[1] = MedicalDependant[2];
					else
					{
						OtherDependant[1] = 0;
						T1Client.AddAudit2(T12012Main.adT1MedicalChildUnder18, OtherDependant, OFDType.Error);
					}
				}
				else
				{
					OtherDependant[1] = 0.0M;
					if (!string.IsNullOrEmpty(OtherDependant.S[0]))
						T1Client.AddAudit2(T12012Main.adT1MedicalNoDependant, OtherDependant, OFDType.Error);
				}
			}
		}

		/// <summary>
		/// True only when byte field 1 is 1 or 2 and MathUtil.UnderAge reports field 1 under 18 at
		/// EndOfTaxYear. Both parts must hold.
		/// </summary>
		public static bool ValidDependantForLine330Medical(TSingleGroup Dependeant, decimal EndOfTaxYear)
		{
            return (IsByteInArray(Dependeant.B[1], new byte[] {1, 2}) && MathUtil.UnderAge(EndOfTaxYear, Dependeant[1], 18));
		}

		/// <summary>
		/// First shares byte 6. When Changed.B[6] is 1, byte fields 0 to 3 on UnChanged get the
		/// opposite value of Changed: 0 gives 1, 1 gives 0, and 2 stays 2. Example: Changed 0 and
		/// UnChanged 0 sets UnChanged to 1, while Changed 0 and UnChanged 1 writes nothing.
		/// </summary>
		public static void CalcMedicalExpensesPart1_SyncUpClaimFlag(TSingleGroup Changed, TSingleGroup UnChanged, bool Optimize)
		{
			T1TaxUtil.SpouseShare2Bytes(Changed, 6, UnChanged, 6);
			if (Changed.B[6] == 1)
			{
				for (int I = 0; I <= 3; ++I)
				{
					// A field is only rewritten when Optimize is set, when Changed's flag for that
					// field has bit 64, or when both sides now hold the same value.
					if (Optimize || ((int)Changed.BF[I] & 64) == 64 || Changed.PeekB(I) == UnChanged.PeekB(I))
					{
						if (Changed.PeekB(I) == 0 && (UnChanged.PeekB(I) != 1))
							StructUtil.InitializeBooleans(1, StructUtil.ValueRef(UnChanged, I));
						else if (Changed.PeekB(I) == 1 && (UnChanged.PeekB(I) != 0))
							StructUtil.InitializeBooleans(0, StructUtil.ValueRef(UnChanged, I));
						else if (Changed.PeekB(I) == 2 && (UnChanged.PeekB(I) != 2))
							StructUtil.InitializeBooleans(2, StructUtil.ValueRef(UnChanged, I));
					}
				}
			}
		}

		private static void CalcMedicalExpensesPart1(T12012Client T1Client, T12012Client T1Spouse)
		{
			T12012Client ChangedT1Client;
			T12012Client UnChangedT1Client;

			// The spouse becomes the changed side only if any of these six groups has bit 64 in
			// Changes. Otherwise the client is used, even when both returns changed.
			if (T1Spouse != null && ((((int)T1Spouse.T1MedicalExpenses.Changes & 64) != 0) || (((int)T1Spouse.T1MedicalTableDependants.Changes & 64) != 0) ||
				 (((int)T1Spouse.T1MedicalTableDependantsOther.Changes & 64) != 0) || (((int)T1Spouse.T1MedicalTableOtherDependant1st.Changes & 64) != 0) ||
				 (((int)T1Spouse.T1MedicalTableOtherDependant2nd.Changes & 64) != 0) || (((int)T1Spouse.T1MedicalTableOtherDependant3rd.Changes & 64) != 0)))
			{
				ChangedT1Client = T1Spouse;
				UnChangedT1Client = T1Client;
			}
			else
			{
				ChangedT1Client = T1Client;
				UnChangedT1Client = T1Spouse;
			}

			// Runs first so the links and field 1 values it sets are in place before the tables
			// are shown and the row links are read.
			T12012Client.CalcMedicalExpensesPart1_RollUpOtherDependants(ChangedT1Client, UnChangedT1Client);

			// With a spouse, Optimize is true when byte 6 is 0. With no spouse, byte 6 is forced
			// to 1.
			if (T1Spouse != null)
				T12012Client.CalcMedicalExpensesPart1_SyncUpClaimFlag(ChangedT1Client.T1MedicalExpenses, UnChangedT1Client.T1MedicalExpenses, ChangedT1Client.T1MedicalExpenses.PeekB(6) == 0);
			else if (ChangedT1Client.T1MedicalExpenses.PeekB(6) != 1)
				StructUtil.InitializeBooleans(1, StructUtil.ValueRef(ChangedT1Client.T1MedicalExpenses, 6));
			ChangedT1Client.T1MedicalTableDependants.AddBlankLine(new int[]{0, 1}, new int[] {0, 1, 2}, new int[1]);
			ChangedT1Client.T1MedicalTableOtherDependant1st.AddBlankLine(new int[] {0, 1, 2}, new int[] {0, 1}, new int[1]);
			ChangedT1Client.T1MedicalTableOtherDependant2nd.AddBlankLine(new int[] {0, 1, 2}, new int[] {0, 1}, new int[1]);
			ChangedT1Client.T1MedicalTableOtherDependant3rd.AddBlankLine(new int[] {0, 1, 2}, new int[] {0, 1}, new int[1]);
			T12012Client.CalcMedicalExpensesPart1_ShowOtherDependantTables(ChangedT1Client, UnChangedT1Client);

			// The last argument pairs each table with an index: 0 for the dependant table and 1 to
			// 3 for the three other-dependant tables.
			T12012Client.CalcMedicalExpensesPart1_MedicalClaim(ChangedT1Client, ChangedT1Client.T1MedicalTableDependants, ChangedT1Client.T1MedicalExpenses,
				UnChangedT1Client, 0);
			T12012Client.CalcMedicalExpensesPart1_MedicalClaim(ChangedT1Client, ChangedT1Client.T1MedicalTableOtherDependant1st,
				ChangedT1Client.T1MedicalExpenses, UnChangedT1Client, 1);
			T12012Client.CalcMedicalExpensesPart1_MedicalClaim(ChangedT1Client, ChangedT1Client.T1MedicalTableOtherDependant2nd,
				ChangedT1Client.T1MedicalExpenses, UnChangedT1Client, 2);
			T12012Client.CalcMedicalExpensesPart1_MedicalClaim(ChangedT1Client, ChangedT1Client.T1MedicalTableOtherDependant3rd,
				ChangedT1Client.T1MedicalExpenses, UnChangedT1Client, 3);

			if (T1Spouse != null)
			{
				// Each shared table's column 2 total goes into its own field of T1MedicalExpenses:
				// field 0 for the dependant table, then 9, 13 and 17 for the 1st, 2nd and 3rd
				// other-dependant tables.
				StructUtil.Share2ExpandingGroupsAndFlags(ChangedT1Client.T1MedicalTableDependants, UnChangedT1Client.T1MedicalTableDependants);
				StructUtil.Spouse2Values(ChangedT1Client.T1MedicalExpenses, UnChangedT1Client.T1MedicalExpenses, 0,
					ChangedT1Client.T1MedicalTableDependants.SumSlips(2));

				StructUtil.Share2ExpandingGroupsAndFlags(ChangedT1Client.T1MedicalTableDependantsOther, UnChangedT1Client.T1MedicalTableDependantsOther,
					new int[] {1}, new int[1], new int[0]);
				StructUtil.Share2ExpandingGroupsAndFlags(ChangedT1Client.T1MedicalTableOtherDependant1st, UnChangedT1Client.T1MedicalTableOtherDependant1st);
				StructUtil.Spouse2Values(ChangedT1Client.T1MedicalExpenses, UnChangedT1Client.T1MedicalExpenses, 9,
					ChangedT1Client.T1MedicalTableOtherDependant1st.SumSlips(2));

				StructUtil.Share2ExpandingGroupsAndFlags(ChangedT1Client.T1MedicalTableOtherDependant2nd, UnChangedT1Client.T1MedicalTableOtherDependant2nd);
				StructUtil.Spouse2Values(ChangedT1Client.T1MedicalExpenses, UnChangedT1Client.T1MedicalExpenses, 13,
					ChangedT1Client.T1MedicalTableOtherDependant2nd.SumSlips(2));

				StructUtil.Share2ExpandingGroupsAndFlags(ChangedT1Client.T1MedicalTableOtherDependant3rd, UnChangedT1Client.T1MedicalTableOtherDependant3rd);
				StructUtil.Spouse2Values(ChangedT1Client.T1MedicalExpenses, UnChangedT1Client.T1MedicalExpenses, 17,
					ChangedT1Client.T1MedicalTableOtherDependant3rd.SumSlips(2));

				// Cross-shares the fields so that fields 1 to 3 on one return pair with fields 4
				// to 6 on the other.
				T1TaxUtil.SpouseShare2Values(ChangedT1Client.T1MedicalExpenses, 1, UnChangedT1Client.T1MedicalExpenses, 4);
				T1TaxUtil.SpouseShare2Values(ChangedT1Client.T1MedicalExpenses, 2, UnChangedT1Client.T1MedicalExpenses, 5);
				T1TaxUtil.SpouseShare2Values(ChangedT1Client.T1MedicalExpenses, 3, UnChangedT1Client.T1MedicalExpenses, 6);
				T1TaxUtil.SpouseShare2Values(ChangedT1Client.T1MedicalExpenses, 4, UnChangedT1Client.T1MedicalExpenses, 1);
				T1TaxUtil.SpouseShare2Values(ChangedT1Client.T1MedicalExpenses, 5, UnChangedT1Client.T1MedicalExpenses, 2);
				T1TaxUtil.SpouseShare2Values(ChangedT1Client.T1MedicalExpenses, 6, UnChangedT1Client.T1MedicalExpenses, 3);

				// When byte 6 is 1, byte 0 sets how field 22 is split. If byte 0 is 2, field 22 is
				// a percentage: both zero gives 100 to the changed side, and the other side gets
				// 100 minus it, so 60 gives 40. If byte 0 is 0, the changed side takes 100 and the
				// other side is set to byte 1 and 0. If byte 0 is 1, the changed side's field 22
				// is zeroed and the other side is left alone.
				if (ChangedT1Client.T1MedicalExpenses.B[6] == 1)
				{
					if (ChangedT1Client.T1MedicalExpenses.B[0] == 2)
					{
						if (ChangedT1Client.T1MedicalExpenses.PeekR(22) == 0 && UnChangedT1Client.T1MedicalExpenses.PeekR(22) == 0)
							ChangedT1Client.T1MedicalExpenses[22] = 100;

						if (UnChangedT1Client.T1MedicalExpenses.PeekR(22) != 100M - ChangedT1Client.T1MedicalExpenses[22])
							UnChangedT1Client.T1MedicalExpenses[22] = 100M - ChangedT1Client.T1MedicalExpenses[22];

						if (UnChangedT1Client.T1MedicalExpenses.B[0] != 2)
							UnChangedT1Client.T1MedicalExpenses.B[0] = 2;
					}
					else if (ChangedT1Client.T1MedicalExpenses.B[0] == 0)
					{
						UnChangedT1Client.T1MedicalExpenses.B[0] = 1;
						UnChangedT1Client.T1MedicalExpenses[22] = 0;
						ChangedT1Client.T1MedicalExpenses[22] = 100;
					}
					else if (ChangedT1Client.T1MedicalExpenses.B[0] == 1)
						ChangedT1Client.T1MedicalExpenses[22] = 0;
				}

				// Runs the claims again on the unchanged return, with the roles swapped, now that
				// the shared tables and fields have been written into it.
				T12012Client.CalcMedicalExpensesPart1_MedicalClaim(UnChangedT1Client, UnChangedT1Client.T1MedicalTableDependants, UnChangedT1Client.T1MedicalExpenses,
					ChangedT1Client, 0);
				T12012Client.CalcMedicalExpensesPart1_MedicalClaim(UnChangedT1Client, UnChangedT1Client.T1MedicalTableOtherDependant1st, UnChangedT1Client.T1MedicalExpenses,
					ChangedT1Client, 1);
				T12012Client.CalcMedicalExpensesPart1_MedicalClaim(UnChangedT1Client, UnChangedT1Client.T1MedicalTableOtherDependant2nd, UnChangedT1Client.T1MedicalExpenses,
					ChangedT1Client, 2);
				T12012Client.CalcMedicalExpensesPart1_MedicalClaim(UnChangedT1Client, UnChangedT1Client.T1MedicalTableOtherDependant3rd, UnChangedT1Client.T1MedicalExpenses,
					ChangedT1Client, 3);
			}
			else
			{
				// For a single return, field 9, 13 or 17 only totals its table when the matching
				// other-dependant row links to a dependant. Otherwise it is 0.
				if (ChangedT1Client.T1MedicalExpenses.B[0] == 2 && ChangedT1Client.T1MedicalExpenses.PeekR(22) == 0)
					ChangedT1Client.T1MedicalExpenses[22] = 100;

				ChangedT1Client.T1MedicalExpenses[0] = ChangedT1Client.T1MedicalTableDependants.SumSlips(2);
				if (ChangedT1Client.T1MedicalTableDependantsOther[0].FindLinkSingle(ChangedT1Client.T1DependantTable) != null)
					ChangedT1Client.T1MedicalExpenses[9] = ChangedT1Client.T1MedicalTableOtherDependant1st.SumSlips(2);
				else
					ChangedT1Client.T1MedicalExpenses[9] = 0;
				if (ChangedT1Client.T1MedicalTableDependantsOther[1].FindLinkSingle(ChangedT1Client.T1DependantTable) != null)
					ChangedT1Client.T1MedicalExpenses[13] = ChangedT1Client.T1MedicalTableOtherDependant2nd.SumSlips(2);
				else
					ChangedT1Client.T1MedicalExpenses[13] = 0;
				if (ChangedT1Client.T1MedicalTableDependantsOther[2].FindLinkSingle(ChangedT1Client.T1DependantTable) != null)
					ChangedT1Client.T1MedicalExpenses[17] = ChangedT1Client.T1MedicalTableOtherDependant3rd.SumSlips(2);
				else
					ChangedT1Client.T1MedicalExpenses[17] = 0;
			}
		}

		/// <summary>
		/// True when the residency byte is one of the two listed statuses and T1 field 120 divided
		/// by WorldIncome field 18 is below 0.9. Example: 45000 / 60000 = 0.75 gives true.
		/// </summary>
		public static bool IsSubjectTo90PercentRule(T12012Client T1Client)
		{
			return (SetUtil.IsIn(((TResidencyStatus) T1Client.T1Info.B[28]), (TResidencyStatus.ResidentSubjectToOASClawback), (TResidencyStatus.OptionalResidency))
				&& (MathUtil.CSafeDivide(T1Client.T1.PeekR(120), T1Client.WorldIncome.PeekR(18)) < 0.9m));
		}

		/// <summary>
		/// Keeps field 1 and the fields 24 and 31 to 33 from both being entered. The call
		/// AndOrRF(f, ~ReadOnly, None) makes a field editable, and AndOrRF(f, ~None, ReadOnly)
		/// makes it read-only.
		/// </summary>
		public static void DoT4Other(TSingleGroup T4Slip)
		{
			// A positive field 1 wins: fields 24 and 31 to 33 are made read-only and cleared.
			if (T4Slip.PeekR(1) > 0)
			{
				T4Slip.AndOrRF(1, ~FieldFlags.ReadOnly, FieldFlags.None);
				T4Slip.AndOrRF(24, ~FieldFlags.None, FieldFlags.ReadOnly);
				T4Slip.AndOrRFList(new int[] {31, 32, 33}, ~FieldFlags.None, FieldFlags.ReadOnly);
				T4Slip.ClearReals(new int[] {24, 31, 32, 33});
			}
			else
			{
				// When any of 24 or 31 to 33 is positive, field 1 is locked and zeroed. Among 31
				// to 33, the first with bit 64 in its flags is checked, tried as 31, then 32, else
				// 33. If it is positive, the other two are locked.
				if (T4Slip.NCSum(new int[] {24, 31, 32, 33}) > 0)
				{
					T4Slip.AndOrRF(1, ~FieldFlags.None, FieldFlags.ReadOnly);
					T4Slip[1] = 0;
					T4Slip.AndOrRF(24, ~FieldFlags.ReadOnly, FieldFlags.None);

					if (((int)T4Slip.RF[31] & 64) == 64)
					{
						if (T4Slip[31] > 0)
							T4Slip.AndOrRFList(new int[] {32, 33}, ~FieldFlags.None, FieldFlags.ReadOnly);
						else
							T4Slip.AndOrRFList(new int[] {32, 33}, ~FieldFlags.ReadOnly, FieldFlags.None);
					}
					else if (((int)T4Slip.RF[32] & 64) == 64)
					{
						if (T4Slip[32] > 0)
							T4Slip.AndOrRFList(new int[] {31, 33}, ~FieldFlags.None, FieldFlags.ReadOnly);
						else
							T4Slip.AndOrRFList(new int[] {31, 33}, ~FieldFlags.ReadOnly, FieldFlags.None);
					}
					else
					{
						if (T4Slip[33] > 0)
							T4Slip.AndOrRFList(new int[] {31, 32}, ~FieldFlags.None, FieldFlags.ReadOnly);
						else
							T4Slip.AndOrRFList(new int[] {31, 32}, ~FieldFlags.ReadOnly, FieldFlags.None);
					}
				}
				else
				{
					// When nothing is entered, all five fields are left editable.
					T4Slip.AndOrRF(1, ~FieldFlags.ReadOnly, FieldFlags.None);
					T4Slip.AndOrRF(24, ~FieldFlags.ReadOnly, FieldFlags.None);
					T4Slip.AndOrRFList(new int[] {31, 32, 33}, ~FieldFlags.ReadOnly, FieldFlags.None);
				}
			}
		}

		/// <summary>
		/// Picks the spouse as the changed side only when its T1OtherCredits has bit 64 in Changes.
		/// </summary>
		private static void ShareTransitPasses(T12012Client T1Client, T12012Client T1Spouse, bool Recurse)
		{
			T12012Client UnChangedT1Client, ChangedT1Client;

			if (T1Spouse != null && (((int)T1Spouse.T1OtherCredits.Changes & 64) != 0))
			{
				ChangedT1Client = T1Spouse;
				UnChangedT1Client = T1Client;
			}
			else
			{
				ChangedT1Client = T1Client;
				UnChangedT1Client = T1Spouse;
			}
			if (UnChangedT1Client != null)
			{
				CalcDebug.SetDebug(ChangedT1Client, UnChangedT1Client, false);
				// The unchanged side gets the rest of 100 from the changed side's field 87, capped
				// at 100. So 30 gives 70, and -20 gives 120, which is capped to 100. Debug is
				// turned off for this write and turned back on only when Recurse is set.
				UnChangedT1Client.T1OtherCredits[87] = MathUtil.CFindMin(100.0M - ChangedT1Client.T1OtherCredits[87], 100.0M);
				if (Recurse)
					CalcDebug.SetDebug(ChangedT1Client, UnChangedT1Client, true);
			}

			if (UnChangedT1Client != null)
			{
				StructUtil.Share2Values(ChangedT1Client.T1OtherCredits, 84, UnChangedT1Client.T1OtherCredits, 84);
				StructUtil.Share2Values(ChangedT1Client.T1OtherCredits, 85, UnChangedT1Client.T1OtherCredits, 85);
			}

			// Transit is worked out for the changed side first, then for the other. A single
			// return runs it once, with a null partner.
			ShareTransitPasses_CalcTransit(ChangedT1Client, UnChangedT1Client);
			if (UnChangedT1Client != null)
				ShareTransitPasses_CalcTransit(UnChangedT1Client, ChangedT1Client);
		}
	}
} //namespace
