/*
 * Static calculations that fill and link forms on a return, often paired with a spouse's return
 * passed as a second client that may be null. Slip tables are summed and mirrored across spouses.
 * T4 slips are tied to T2125 business copies through field 3 text and links, and T4 values are
 * copied into RL1 slips with audits raised. RC310, the child amounts on Schedule1 and RC359 copies
 * are derived from other forms, with RC359 copies created from a counter dictionary. CalcRC310
 * reads RC310 R[2] and R[3], which CalcRC310Part1 writes, and several methods switch the client's
 * Debugging flag off around writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{

		/// <summary>
		/// Builds the T5007 summary for the client and, when present, the spouse, after making both
		/// slip tables the same length and mirroring the reversed boxes between paired slips.
		/// </summary>
		static public void CalcT5007(T12012Client T1Client, T12012Client T1Spouse)
		{
			int Ln;
			TExpandingGroup T5007ClientTable;
			TExpandingGroup T5007SpouseTable;

			// When the spouse's table carries the content-difference flag, the spouse's table
			// drives the padding and the loop in place of the client's.
			if ( T1Spouse != null && (T1Spouse.T5007Table.Changes & FieldFlags.fCombinationContentDifferences) != 0 )
			{
				T5007ClientTable = T1Spouse.T5007Table;
				T5007SpouseTable = T1Client.T5007Table;
			}
			else
			{
				T5007ClientTable = T1Client.T5007Table;
				T5007SpouseTable = (T1Spouse != null) ? T1Spouse.T5007Table : null;
			}
			// Pad Spouse group, if needed.
			if ( ( T5007SpouseTable != null ) && ( T5007SpouseTable.GroupCount != T5007ClientTable.GroupCount ) )
			{
				// Makes the spouse table as long as the driving table, so that index Ln in the
				// loop exists on both.
				T5007SpouseTable.GroupCount = T5007ClientTable.GroupCount;
			}

			// Calculate the T5007 Summary Table.
			TSingleGroup ClientSlip;
			TSingleGroup SpouseSlip;
			// Both minima start at 1.00, so each result is at most 1.00 and stays 1.00 when no
			// slip qualifies.
			decimal MinT5007Line02 = 1.00M;
			decimal MinT5007Line06 = 1.00M;

			for ( Ln = 0 ; Ln < T5007ClientTable.GroupCount ; Ln++ )
			{
				ClientSlip = T5007ClientTable[Ln];
				SpouseSlip = (T5007SpouseTable != null) ? T5007SpouseTable[Ln] : null;

				// Equalize Spouse's Reversed Boxes.
				if ( SpouseSlip != null )
				{
					// Client box 5 pairs with spouse box 1 and client box 6 with spouse box 2, in
					// both directions, so each side holds the other's reversed boxes.
					T1TaxUtil.SpouseShare2Values(ClientSlip,  5, SpouseSlip, 1);
					T1TaxUtil.SpouseShare2Values(ClientSlip,  1, SpouseSlip, 5);
					T1TaxUtil.SpouseShare2Values(ClientSlip,  6, SpouseSlip, 2);
					T1TaxUtil.SpouseShare2Values(ClientSlip,  2, SpouseSlip, 6);
				}

				// Find minimum t5007 value.
				if ( ClientSlip.Count(0, 1) != Decimal.Zero )
				{
					// Only slips whose Count(0, 1) is nonzero feed the minimum; for example, box 2
					// values of 0.40 and 0.75 give 0.40.
					MinT5007Line02 = MathUtil.CFindMin(MinT5007Line02, ClientSlip[2]);
				}
				if ( ClientSlip.Count(0, 5) != Decimal.Zero )
				{
					MinT5007Line06 = MathUtil.CFindMin(MinT5007Line06, ClientSlip[6]);
				}
			}

			// Calculate 5007 Summary Table.
			T1Client.T5007Summary[0] = T1Client.T5007Table.SumSlips(0);
			// The sums always come from T1Client's own table, even when the loop was driven by the
			// spouse's table.
			T1Client.T5007Summary[1] = T1Client.T5007Table.SumSlips(1);
			T1Client.T5007Summary[5] = T1Client.T5007Table.SumSlips(5);
			T1Client.T5007Summary[2] = MinT5007Line02;
			T1Client.T5007Summary[6] = MinT5007Line06;

			// Equalize similar values.
			if ( T1Spouse != null )
			{
				T1Spouse.T5007Summary[0] = T1Spouse.T5007Table.SumSlips(0);
				T1Spouse.T5007Summary[1] = T1Spouse.T5007Table.SumSlips(1);
				T1Spouse.T5007Summary[5] = T1Spouse.T5007Table.SumSlips(5);
				// The minima are crossed for the spouse: box 6 takes the box-2 minimum and box 2
				// takes the box-6 minimum, matching the reversed pairing above.
				T1Spouse.T5007Summary[6] = MinT5007Line02;
				T1Spouse.T5007Summary[2] = MinT5007Line06;
			}
		}

		/// <summary>
		/// Keeps the T4 slip's field 3 text and its link into T2125Group in agreement, and picks or
		/// adds a business copy when the text is empty. It acts only when boxes 31–33 sum above
		/// zero; otherwise it flags field 3 for validation and clears it.
		/// </summary>
		public static void TransferToT2125( T12012Client T1Client, TSingleGroup T4Slip, TMultiSingle T2125Group, TMultiExpanding T2125OwnersGroup, bool recurse )
		{
			int Ln;
			TSingleGroup T2125Form;

			if ( T4Slip.NCSum(31, 32, 33) > Decimal.Zero )
			{
				// Clears fValidate on field 3 while an amount is present; the else branch at the
				// end sets it again.
				T4Slip.AndOrSF(3, ~FieldFlags.fValidate, FieldFlags.None);

				if ( T4Slip.PeekS(3) == "" )
				{
					T2125Form = (T4Slip as TPrimativeGroup).FindLinkSingle(T2125Group);
					if ( T2125Form != null )
					{
						(T4Slip as TPrimativeGroup).RemoveLink(T2125Group);
						T2125Form = null;
					}
				}
				else if ( ( T4Slip.PeekS(3).ToLower().CompareTo( "No transfer".ToLower() ) == 0 )
						  || ( T4Slip.PeekS(3).ToLower().CompareTo( "Aucun transfert".ToLower() ) == 0 ) )
				{
					T2125Form = (T4Slip as TPrimativeGroup).FindLinkSingle(T2125Group);
					if ( T2125Form != null )
					{
						(T4Slip as TPrimativeGroup).RemoveLink(T2125Group);
						T2125Form = null;
					}
				}
				else
				{
					// Parses field 3 from position 7, just after the "T2125 #" prefix this method
					// writes, so "T2125 #3" gives 3; text that is not a number gives 0.
					Ln = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4Slip.S[3], 7, T4Slip.S[3].Length), 0);
					// With fErrored on field 3 and a positive number, the link is moved when it is
					// missing or points to another copy; CopyNo is zero-based, hence the + 1.
					if ( ( ( T4Slip.SF[3] & FieldFlags.fErrored ) == FieldFlags.fErrored ) && ( Ln > 0 ) )
					{
						// Editing slip, and we have already be calculated.
						T2125Form = (T4Slip as TPrimativeGroup).FindLinkSingle(T2125Group);
						if ( ( T2125Form == null ) || ( ( T2125Form as TPrimativeGroup ).CopyNo + 1 != Ln ) )
						{
							(T4Slip as TPrimativeGroup).RemoveLink(T2125Group);
							// A one-based number maps to a zero-based copy, so 3 selects
							// T2125Group[2].
							T2125Form = T2125Group[Ln - 1];
							(T4Slip as TPrimativeGroup).AddLink(T2125Form);
						}
					}
					else
					{
						// This is a transfer from an imported document, or user manually entered it.
						Ln = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4Slip.S[3], 7, T4Slip.S[3].Length), 0);
						if ( Ln > 0 )
						{
							T2125Form = (T4Slip as TPrimativeGroup).FindLinkSingle(T2125Group);
							// The link is kept only if the linked copy's first owner row holds a
							// positive R[0]; the text is then rewritten to the canonical name.
							if ( ( T2125Form != null ) && ( T2125OwnersGroup[(T2125Form as TPrimativeGroup).CopyNo][0].PeekR(0) > Decimal.Zero ) )
							{
								// Business is valid, but must be named corrently.
								String ExpectedName = String.Format("T2125 #{0}", (T2125Form as TPrimativeGroup).CopyNo + 1);
								if ( T4Slip.PeekS(3).ToLower().CompareTo( ExpectedName.ToLower() ) != 0 )
								{
									T4Slip.S[3] = ExpectedName;
								}
							}
							else
							{
								(T4Slip as TPrimativeGroup).RemoveLink(T2125Group);
								// Field 3 is cleared with Debugging off; Debugging comes back on
								// only when recurse is true, so with recurse false it stays off
								// after the call.
								T1Client.Debugging = false;
								T4Slip.S[3] = "";
								if ( recurse )
									T1Client.Debugging = true;
								T2125Form = null;
							}
						}
						else
						{
							(T4Slip as TPrimativeGroup).RemoveLink(T2125Group);
							T1Client.Debugging = false;
							T4Slip.S[3] = "";
							if ( recurse )
							{
								T1Client.Debugging = true;
							}
							T2125Form = null;
						}
					}
				}

				// Reached when no link survives and field 3 is empty, so the slip is attached to a
				// usable copy.
				if ( ( T2125Form == null ) && ( T4Slip.PeekS(3) == "" ) )
				{
					// The loop body is empty on purpose. It stops at the first copy that has owner
					// rows, a nonzero first-owner value, and neither B[4] nor B[2] equal to 1.
					for ( Ln = 0 ; ( Ln < T2125Group.CopyCount ) && ( ( T2125OwnersGroup[Ln].GroupCount == 0 )
								|| ( T2125OwnersGroup[Ln][0].PeekR(0) == decimal.Zero )
								|| ( T2125Group[Ln].B[4] == 1 )
								|| ( T2125Group[Ln].B[2] == 1 ) ) ; Ln++ )
					{
						// Look for the first copy with nothing on it.
						//  If we can't find one, add another copy.
					}
					if ( Ln >= T2125Group.CopyCount )
					{
						// A new copy gets two owner rows, and its first owner's R[0] is set to 1
						// so that the next pass finds it valid.
						Ln = T2125Group.AddCombination(FieldFlags.fErrored);
						T2125OwnersGroup[Ln].GroupCount = 2;
						T1Client.Debugging = false;
						T2125OwnersGroup[Ln][0].R[0] = Decimal.One;
						if ( recurse )
						{
							T1Client.Debugging = true;
						}
					}

					T2125Form = T2125Group[Ln];

					(T4Slip as TPrimativeGroup).AddLink(T2125Form);

					T1Client.Debugging = false;
					// The name uses the one-based copy number, so copy index 0 is written as
					// "T2125 #1".
					T4Slip.S[3] = String.Format("T2125 #{0}", Ln + 1);
					if ( recurse )
					{
						T1Client.Debugging = true;
					}
					// Ensures at least two owner rows without shrinking a larger table.
					T2125OwnersGroup[Ln].GroupCount = MathUtil.IFindMax(2, T2125OwnersGroup[Ln].GroupCount);
				}
			}
			else
			{
				T4Slip.AndOrSF(3, ~FieldFlags.None, FieldFlags.fValidate);
				T1Client.Debugging = false;
				T4Slip.S[3] = "";
				if ( recurse )
				{
					T1Client.Debugging = true;
				}
			}
		}

		/// <summary>
		/// Replaces the exact, case-sensitive English or French literals in field 1 with the
		/// resource string for the client's language. Text that differs in any way is left alone.
		/// </summary>
		static public void CalcT4_ConvertClegryLinkText( T12012Client T1Client, TSingleGroup T4Slip )
		{
			String[,] ClegryLinkTable = { { "No transfer", "Aucun transfert" }, { "New . . .", "Nouveau . . ." } };
			if ( T4Slip.PeekS(1) == ClegryLinkTable[0, 0] || T4Slip.PeekS(1) == ClegryLinkTable[0, 1] )
			{
				T4Slip.S[1] = T1Client.ResourceStrings[T12012Main.mstNoTransfer];
			}
			if ( T4Slip.PeekS(1) == ClegryLinkTable[1, 0] || T4Slip.PeekS(1) == ClegryLinkTable[1, 1] )
			{
				T4Slip.S[1] = T1Client.ResourceStrings[T12012Main.mstAssetNew];
			}
		}

		/// <summary>
		/// Copies T4 boxes into the paired RL1 slip and derives RL1 boxes 8 and 56 from the T4's
		/// B[0], B[1] and box 2.
		/// </summary>
		public static void CalcRL1SlipPart1( TSingleGroup T4Slip, TSingleGroup RL1Slip, T12012Client T1Client )
		{
			RL1Slip.S[0] = T4Slip.S[0];
			RL1Slip.S[1] = "T4";
			// Box 1 follows the T4 as a calculated value only while RL1 boxes 21 and 22 are both
			// zero; otherwise the flags are cleared and the existing box 1 is kept.
			if ( RL1Slip[21] == Decimal.Zero && RL1Slip[22] == Decimal.Zero )
			{
				RL1Slip.AndOrRF(1, ~FieldFlags.None, FieldFlags.fCalculated);
				RL1Slip[1] = T4Slip[1];
			}
			else
			{
				RL1Slip.AndOrRF(1, ~(FieldFlags.fModified | FieldFlags.fCalculated), FieldFlags.None);
			}		   
			RL1Slip[2] = T4Slip[3];
			RL1Slip[55] = T4Slip[2];
			RL1Slip[4] = T4Slip[4];
			RL1Slip[5] = T4Slip[5];
			RL1Slip[10] = T4Slip[10];
			// Boxes 8 and 56 are reset on every call, so at most one of them is set below, and
			// both stay zero when T4 B[1] is 1.
			RL1Slip[8] = Decimal.Zero;
			RL1Slip[56] = Decimal.Zero;

			if ( T4Slip.B[1] != 1 )
			{
				// A B[0] other than 6, or a nonzero T4 box 2, caps box 56 at CPPMaxEarnings;
				// otherwise box 8 is RL1 box 1 capped at TP1QPPExemptionLimit.
				if ( T4Slip.B[0] != 6  || T4Slip[2] != Decimal.Zero )
				{
					RL1Slip[56] = MathUtil.CFindMin(T4Slip[8], TaxConstants.CPPMaxEarnings);
				}
				else
				{
					RL1Slip[8] = MathUtil.CFindMin(RL1Slip[1], TaxConstants.TP1QPPExemptionLimit);
				}
			}

			RL1Slip[9] = T4Slip[9];
			RL1Slip[11] = T4Slip[11];
			RL1Slip[12] = T4Slip[25];
			RL1Slip.R[29] = T4Slip.Sum(34, 35);
		}

		/// <summary>
		/// Finishes the RL1 slip: copies three more T4 boxes, raises audits on boxes 41, 6 and 36,
		/// and derives box 51.
		/// </summary>
		public static void CalcRL1SlipPart2( T12012Client T1Client, TSingleGroup T4Slip, TSingleGroup RL1Slip )
		{

			RL1Slip[15] = T4Slip[15];
			RL1Slip[0] = T4Slip[0];
			RL1Slip[40] = T4Slip[18];

			// Flags box 41 when the T4 reports an amount in box 22 but nothing has been entered on
			// the RL1.
			if ( ( T4Slip[22] > Decimal.Zero ) && ( RL1Slip[41] == Decimal.Zero ) )
			{
				T1Client.AddAudit2(T12012Main.adRL1VolunteerAllowance, RL1Slip, default(OFDType), 41);
			}
			if ( RL1Slip[41] > TaxConstants.TP1VolunteerCompNotIncluded )
			{
				T1Client.AddAudit2(T12012Main.adAllowanceOverMaximum, RL1Slip, default(OFDType), 41);
			}

			// When the T4 shows box 21 but RL1 boxes 6 and 36 are both zero, the same audit is
			// attached to each box.
			if ( ( T4Slip[21] > Decimal.Zero ) && ( RL1Slip[36] + RL1Slip[6] == Decimal.Zero ) )
			{
				T1Client.AddAudit2(T12012Main.adRL1DeductionCanadianForcesOrPolice, RL1Slip, default(OFDType), 6);
				T1Client.AddAudit2(T12012Main.adRL1DeductionCanadianForcesOrPolice, RL1Slip, default(OFDType), 36);
			}

			// Box 51 is box 6 less the share of box 6 that CMulDiv scales by box 5 over box 1,
			// passed through CFindPos.
			RL1Slip[51] = MathUtil.CFindPos(RL1Slip[6] - MathUtil.CMulDiv(RL1Slip[5], RL1Slip[6], RL1Slip[1]));
		}

		/// <summary>
		/// This is the calculation for RC310
		/// </summary>
		/// <param name="T1Client"></param>
		public static void CalcRC310Part1( T12012Client T1Client )
		{
			// The three identity strings are taken from T1Info fields 4, 3 and 1, the same mapping
			// RC359 uses.
			T1Client.RC310.S[1] = T1Client.T1Info.S[4];
			T1Client.RC310.S[2] = T1Client.T1Info.S[3];
			T1Client.RC310.S[3] = T1Client.T1Info.S[1];
			T1Client.RC310.R[1] = TaxConstants.TaxYear;
			// Joins one T1Calc string and three T1Info strings with single spaces, then passes the
			// result through StrNormalize.
			T1Client.RC310.S[4] = StrUtil.StrNormalize( T1Client.T1Calc.S[8] + " " + T1Client.T1Info.S[8] + " " + T1Client.T1Info.S[9] + " " + T1Client.T1Info.S[10] );
			T1Client.RC310.R[10] = T1Client.T1Info[7];

			// R[2] comes from T1212 box 4 only when B[1] is 1; otherwise it is cleared, which also
			// zeroes R[3] below and stops CalcRC310.
			if ( T1Client.RC310.B[1] == 1 )
			{
				T1Client.RC310.R[2] = T1Client.T1212[4];
			}
			else
			{
				T1Client.RC310.ClearReals(2);
			}


			if ( T1Client.RC310.R[2] > Decimal.Zero )
			{
				// R[3] is R[2] times the percentage rate, rounded by CDollar.
				T1Client.RC310.R[3] = MathUtil.CDollar( T1Client.RC310.R[2] * TaxConstants.RC310AdditionalSecurityRate / 100 );
			}
			else
			{
				T1Client.RC310.R[3] = Decimal.Zero;
			}
		}

		/// <summary>
		/// Runs only when CalcRC310Part1 has left R[2] positive; otherwise boxes 6, 7 and 9 are
		/// cleared.
		/// </summary>
		public static void CalcRC310(T12012Client T1Client)
		{
			if ( T1Client.RC310.R[ 2 ] > Decimal.Zero )
			{
				// Tax Reduction
				T1Client.RC310.R[ 6 ] = MathUtil.CDollar(T1Client.Schedule3.R[ 107 ] * .5M);
				// Total Tax Reductions
				T1Client.RC310.R[ 7 ] = T1Client.RC310.Sum(5, 6);
				// Box 9 copies box 8 unless T1 B[6] is 6, in which case it is scaled by
				// RC310QCRate.
				if (T1Client.T1.B[6] != 6)
				{
					T1Client.RC310.R[ 9 ] = T1Client.RC310.R[ 8 ];
				}
				else
				{
					T1Client.RC310.R[ 9 ] = MathUtil.CDollar(T1Client.RC310.R[ 8 ] * TaxConstants.RC310QCRate);
				}
				// Convert.ToByte on the comparison sets B[0] to 1 when boxes 3, 5 and 9 sum above
				// zero, and to 0 otherwise.
				T1Client.RC310.B[ 0 ] = Convert.ToByte(T1Client.RC310.NCSum(3, 5, 9) > 0);
			}
			else
			{
				T1Client.RC310.ClearReals(6, 7, 9);
			}
		}

		/// <summary>
		/// Counts dependants into Schedule1 children and caregiver groups, prorates the per-child
		/// amounts, and sets the under-six flag. When T1ChildTaxBenefit B[1] is not 1, the counts
		/// stay zero and the flag stays off.
		/// </summary>
		public static void CalculateChildAmount(T12012Client T1Client)
		{
			int Ln;
			int EligibleChildren = 0;
			int ChildCaregiver = 0;
			bool atLeastOneChildUnder6 = false;

			if ( T1Client.T1ChildTaxBenefit.B[1] == 1 )
			{
				for ( Ln = 0 ; Ln < T1Client.T1DependantTable.GroupCount ; Ln++ )
				{
					// Only dependants with B[6] equal to 1 are counted; B[20] equal to 0 makes a
					// child eligible, and any other value counts as caregiver.
					if ( T1Client.T1DependantTable[Ln].B[ 6 ] == 1 )
					{
						if ( T1Client.T1DependantTable[Ln].B[ 20 ] == 0 )
						{
							EligibleChildren ++;
						}
						else
						{
							ChildCaregiver ++;
						}
					}

					if ( !atLeastOneChildUnder6 )
					{
						// This test runs for every dependant, whatever its B[6]; a birth date no
						// later than DateConst.Dec31of1992 or a B[0] of 0 sets the flag.
						if ( ( T1Client.T1DependantTable[Ln].R[1] <= DateConst.Dec31of1992 )
							 || ( T1Client.T1DependantTable[Ln].B[ 0 ] == 0 ) )
						{
							atLeastOneChildUnder6 = true;
						}
					}
				}
			}

			if ( atLeastOneChildUnder6 )
			{
				T1Client.T1Dependant.B[5] = 1;
			}
			else
			{
				T1Client.T1Dependant.B[5] = 0;
			}

			T1Client.Schedule1[0] = EligibleChildren;
			// The full amount is scaled twice, by T1Calc[3] and by T1Calc[4] over DaysInYear; when
			// both equal DaysInYear, the full amount remains.
			T1Client.Schedule1[140] =  TaxConstants.FederalChildAmount
										* T1Client.T1Calc[3] / TaxConstants.DaysInYear
										* T1Client.T1Calc[4] / TaxConstants.DaysInYear;
			T1Client.Schedule1[192] = MathUtil.CDollar(T1Client.Schedule1[0] * T1Client.Schedule1[140]);

			T1Client.Schedule1[190] = ChildCaregiver;
			T1Client.Schedule1[193] = (TaxConstants.FederalChildAmount + TaxConstants.S5CaregiverAmount)
										* T1Client.T1Calc[3] / TaxConstants.DaysInYear
										* T1Client.T1Calc[4] / TaxConstants.DaysInYear;
			T1Client.Schedule1[191]	= MathUtil.CDollar(T1Client.Schedule1[190] * T1Client.Schedule1[193]);

			if ( IsSubjectTo90PercentRule( T1Client ) )
			{
				T1Client.Schedule1[136] = Decimal.Zero;
			}
			else
			{
				T1Client.Schedule1[136] = T1Client.Schedule1[192] + T1Client.Schedule1[191] ;
			}
			return;
		}

		/// <summary>
		/// Matches each RC359 copy to an EmployerList entry by field 3. Matched copies are filled
		/// and their keys removed, so the entries left over get new copies. Copies with no match
		/// are cleared.
		/// </summary>
		public static void CalcRC359(T12012Client T1Client, ref TCounter Counter)
		{
			TSingleGroup RC359Form = null;
			for (int i = 0; i < T1Client.RC359.CopyCount; i++)
			{
				RC359Form = T1Client.RC359[i];

				if ((Counter.EmployerList != null) && (Counter.EmployerList.ContainsKey(RC359Form.S[3])))
				{
					//Copy Employer Info into the correct version of RC359
					CalcRC359_CopyInfo(T1Client, RC359Form, Counter.EmployerList[RC359Form.S[3]]);

					Counter.EmployerList.Remove(RC359Form.S[3]);
				}
				else
				{
					//clear RC359 as there is no data for it

					//Set all the Reals to zero (prevents from filing if all 0's and Employer is null)
					RC359Form.SF[3] = RC359Form.SF[3] & ~FieldFlags.fValidate;
					// Boxes 0–9 are zeroed and fValidate is removed from field 3, so an unmatched
					// copy holds no amounts.
					RC359Form.ClearReals(0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
				}
			}

			if(Counter.EmployerList != null)
			{
				//Copy Employer List to RC359 as there is no matching RC359 for it.
				short gID = (T1Client.GPFormSet.DataStructure					//Look for the form with this combintion
					[( T1Client.RC359 as TPrimativeGroup ).GroupID] as TDataStructureItem).CombinationID;

				foreach(KeyValuePair<string, EmployerEPSPInfo> Employer in Counter.EmployerList)
				{					
					short i = T1Client.AddCombination( gID ,FieldFlags.fAddedCopy);  

					CalcRC359_CopyInfo(T1Client, T1Client.RC359[i], Employer.Value);
				}
			}

			//clear the dictionary for future calcs.
			if (Counter.EmployerList != null)
			{
				// Clearing the dictionary, which arrives by ref, leaves it empty for the next
				// calculation.
				Counter.EmployerList.Clear();
			}
		}

		/// <summary>
		/// Fills one RC359 copy from an employer entry. R[1] and R[2] are not written here and keep
		/// whatever the form holds. If R[0] were 5,000, R[1] 2,000, R[2] 500 and R[4] 10, then R[3]
		/// would be 1,500, R[5] 150 and R[6] 4,850.
		/// </summary>
		public static void CalcRC359_CopyInfo(T12012Client T1Client, TSingleGroup RC359Form, EmployerEPSPInfo employerInfo)
		{
			RC359Form.S[3] = employerInfo.Employer;

			RC359Form.S[0] = T1Client.T1Info.S[ 4 ];
			RC359Form.S[1] = T1Client.T1Info.S[ 3 ];
			RC359Form.S[2] = T1Client.T1Info.S[ 1 ];

			RC359Form.R[ 0 ] = employerInfo.Box41;
			RC359Form.R[ 3 ] = Math.Max(RC359Form.R[ 1 ] - RC359Form.R[ 2 ], decimal.Zero);
			RC359Form.R[ 4 ] = TaxConstants.EmployeeProfitSharingPlayRate;
			RC359Form.R[ 5 ] = RC359Form.R[ 3 ] * ( RC359Form.R[ 4 ] / 100M );
			RC359Form.R[ 6 ] = Math.Max(RC359Form.R[ 0 ] - RC359Form.R[ 5 ], decimal.Zero);
			RC359Form.R[ 7 ] = RC359Form.R[ 6 ];
			// The client's province is read as T1Province from T1Info field 11, and box 9 is box 7
			// times that rate as a percentage.
			RC359Form.R[ 8 ] = CalcRC359_CopyInfo_GetProvincialRate( (T1Province) T1Client.T1Info[ 11 ] );
			RC359Form.R[ 9 ] = RC359Form.R[ 7 ] * ( RC359Form.R[ 8 ] / 100M );

			// S[4] to S[17] hold each province's rate as text, formatted in the culture of the
			// client's language.
			var cultureInfo = StrUtil.GetCulture(T1Client.LanguageID);
			RC359Form.S[ 4 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.AB, cultureInfo);
			RC359Form.S[ 5 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.BC, cultureInfo);
			RC359Form.S[ 6 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.MB, cultureInfo);
			RC359Form.S[ 7 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.NB, cultureInfo);
			RC359Form.S[ 8 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.NL, cultureInfo);
			RC359Form.S[ 9 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.NS, cultureInfo);
			RC359Form.S[ 10 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.PE, cultureInfo);
			RC359Form.S[ 11 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.SK, cultureInfo);
			RC359Form.S[ 12 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.ON, cultureInfo);
			RC359Form.S[ 13 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.NT, cultureInfo);
			RC359Form.S[ 14 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.NU, cultureInfo);
			RC359Form.S[ 15 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.QC, cultureInfo);
			RC359Form.S[ 16 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.YT, cultureInfo);
			RC359Form.S[ 17 ] = CalcRC359_CopyInfo_GetFormattedRate(T1Province.Int, cultureInfo);
		}

		/// <summary>
		/// The "G29" format drops trailing zeros from a decimal, so 4.50 prints as "4.5", or "4,5"
		/// in a French culture.
		/// </summary>
		public static string CalcRC359_CopyInfo_GetFormattedRate(T1Province province, CultureInfo culture)
		{
			return CalcRC359_CopyInfo_GetProvincialRate( province ).ToString("G29", culture);
		}

		/// <summary>
		/// Shares a T2125 business with the spouse, or without a spouse fills it from a linked
		/// T5013 slip. It then links or creates the partner copy when B[1] is 2, removes the links
		/// when B[1] is below 2, and stubs owners and fields from the linked copy.
		/// </summary>
		private static void ShareBusiness_T2125(T12012Client T1Client, T12012Client T1Spouse, int I, int OwnerCount = 7 )
		{
			TSingleGroup BusinessForm, SpouseBusinessForm;
			int Ln;
			TSingleGroup TempForm, TempForm2;
			int Copy;
			TExpandingGroup BusinessOwners;

			short[] IndexValues = { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
			short[] SpecialIndexValues = { 4, 5, 7, 8, 10 };
			short[] lfT5013LinkValues = { 3, 6, 11, 12, 9 };
			// Each row pairs a business field with the T5013 field it is copied from; the first
			// column lists the same fields in the same order as lfT5013LinkValues.
			short[,] T5013LinkValues = { { 3, 0 }, { 6, 7 }, { 11, 1 }, { 12, 6 }, { 9, 6 } };
			BusinessForm = T1Client.T2125[I];
			if ( T1Spouse != null )
			{
				SpouseBusinessForm = T1Spouse.T2125[I];
				ShareBusiness_ShareT2125(T1Client, T1Spouse, I, T5013LinkValues, lfT5013LinkValues, IndexValues, SpecialIndexValues, OwnerCount);
			}
			else
			{
				T1Client.T2125Owners[I].GroupCount = MathUtil.IFindMax(2, T1Client.T2125Owners[I].GroupCount);

				SpouseBusinessForm = null;

				// Only when B[4] carries fErrored: B[4] equal to 1 forces B[2] to 2, and otherwise
				// a B[2] of 2 is reset to 0.
				if ( ( T1Client.T2125[I].BF[ 4 ] & FieldFlags.fErrored ) == FieldFlags.fErrored )
				{
					if ( T1Client.T2125[I].B[ 4 ] == 1 )
					{
						T1Client.T2125[I].B[ 2 ] = 2;
					}
					else if ( T1Client.T2125[I].PeekB( 2 ) == 2 )
					{
						T1Client.T2125[I].B[ 2 ] = (byte)0;
					}
				}

				// While B[3] is set and B[1] is not 3, the linked T5013 slip's values are copied
				// in and flagged as calculated; otherwise those flags are cleared.
				if ( BusinessForm.PeekB(3) > (byte)0 && BusinessForm.B[1] != (byte)3 )
				{
					// T5013 link
					TempForm = (BusinessForm as TPrimativeGroup).FindLinkSingle(T1Client.T5013Table);
					if ( TempForm != null )
					{
						for ( Copy = 0 ; Copy <= lfT5013LinkValues.GetUpperBound(0) ; Copy++ )
						{
							BusinessForm.AndOrSF(lfT5013LinkValues[Copy], ~FieldFlags.None, FieldFlags.fCalculated);
						}
						for ( Copy = 0 ; Copy <= T5013LinkValues.GetUpperBound(0) ; Copy++ )
						{
							BusinessForm.AssignS(T5013LinkValues[Copy, 0], TempForm, T5013LinkValues[Copy, 1]);
						}
					}
				}
				else
				{
					for ( Copy = 0 ; Copy <= lfT5013LinkValues.GetUpperBound(0) ; Copy++ )
					{
						BusinessForm.AndOrSF(lfT5013LinkValues[Copy], ~(FieldFlags.fModified | FieldFlags.fCalculated), FieldFlags.None);
					}
				}
			}

			if ( BusinessForm.B[1] == 2 )
			{
				TempForm = (BusinessForm as TPrimativeGroup).FindLinkSingle(T1Client.T2125);
				if ( TempForm == null )
				{
					Copy = (T1Client.GPFormSet.DataStructure[( T1Client.T2125 as TPrimativeGroup ).GroupID] as TDataStructureItem).CombinationID;
					// The copy is added through the client when its combination shows content
					// differences or there is no spouse, and through the spouse otherwise; it is
					// then read at the same index from the client.
					if ( ( T1Client.CombinationChanges((short)Copy, -1) & FieldFlags.fCombinationContentDifferences ) != 0 || T1Spouse == null )
					{
						Ln = T1Client.AddCombination((short)Copy, FieldFlags.fErrored);
					}
					else
					{
						Ln = T1Spouse.AddCombination((short)Copy, FieldFlags.fErrored);
					}
					TempForm = T1Client.T2125[Ln];
					(BusinessForm as TPrimativeGroup).AddLink(TempForm);
					TempForm.B[1] = 3;
					TempForm.BF[1] = TempForm.BF[1] | FieldFlags.fValidate;
				}
				else
				{
					Ln = (TempForm as TPrimativeGroup).CopyNo;
				}
				if ( T1Spouse != null )
				{
					TempForm = T1Spouse.T2125[Ln];
					(T1Spouse.T2125[I] as TPrimativeGroup).AddLink(TempForm);
					// Unlike TransferToT2125, Debugging is switched back on here whatever its
					// earlier state.
					T1Spouse.Debugging = false;
					TempForm.B[1] = 3;
					TempForm.BF[1] = TempForm.BF[1] | FieldFlags.fValidate;
					T1Spouse.Debugging = true;
				}
			}


			if ( BusinessForm.B[1] < 2 )
			{
				(BusinessForm as TPrimativeGroup).RemoveLink(T1Client.T2125);
				if ( SpouseBusinessForm != null )
				{
					(SpouseBusinessForm as TPrimativeGroup).RemoveLink(T1Spouse.T2125);
				}
			}

			TempForm2 = (T1Client.T2125[I] as TPrimativeGroup).FindLinkSingle(T1Client.T2125);
			if ( TempForm2 != null )
			{
				BusinessOwners = T1Client.T2125Owners[(TempForm2 as TPrimativeGroup).CopyNo];
			}
			else
			{
				BusinessOwners = null;
			}
			if ( T1Spouse != null )
			{
				ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, TempForm2, T1Client.T2125[I], T1Spouse.T2125[I], BusinessOwners, T1Client.T2125Owners[I], T1Spouse.T2125Owners[I], IndexValues, SpecialIndexValues, TBusinessFormType.btT2125, OwnerCount);
				// Field 9 on each side is passed through DelphiSubstring from position 0 for 9
				// characters after stubbing.
				T1Spouse.T2125[I].S[ 9 ] = StrUtil.DelphiSubstring(T1Spouse.T2125[I].S[ 9 ], 0, 9);
			}
			else
			{
				ShareBusiness_StubBusinessWithT5013Links(T1Client, null, TempForm2, T1Client.T2125[I], null, BusinessOwners, T1Client.T2125Owners[I], null, IndexValues, SpecialIndexValues, TBusinessFormType.btT2125, OwnerCount);
			}
			T1Client.T2125[I].S[ 9 ] = StrUtil.DelphiSubstring(T1Client.T2125[I].S[ 9 ], 0, 9);

		}

	}
}
