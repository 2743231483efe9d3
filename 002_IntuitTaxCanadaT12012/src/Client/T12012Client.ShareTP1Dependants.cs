/*
 * Fills derived fields of a client's return groups from other groups. FinishAssetList rolls asset
 * rows up into the class row that follows them, then sets a position flag on each asset row.
 * GetAddress and GetTaxiOwnerPermit join non-empty text fields with spaces, and
 * DoClientSpouseSharing splits one amount between a client group and a spouse group. DoTP1029836
 * fills a four-row credit table from vehicle dates and a percentage. ShareTP1Dependants walks the
 * dependant table and loads each row from the dependant's own return in the family list, mirroring
 * the figures into the partner's table when there is a spouse, or rebuilds the row from its own
 * fields when no separate return is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Calculator;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;

using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1.Client.T1Client
	{
		/// <summary>
		/// Makes two passes over AssetListTable. The first pass adds columns 3, 4 and 5 of each row
		/// linked to AssetTable into running totals. When it reaches a row linked to CCATable
		/// instead, it writes the totals into that row and resets them to zero. For example, asset
		/// rows with ACB 100 and 50 followed by a class row give that class row 150 in column 3.
		/// Rows linked to neither table are skipped and do not reset the totals.
		/// </summary>
		public static void FinishAssetList(T12012Client T1Client, TExpandingGroup AssetTable, TExpandingGroup AssetListTable, TExpandingGroup CCATable, int UCCIndex, bool IsTP1)
		{
			// Totals start at zero so the first class row receives only the asset rows above it.
			TAssetListTotals totals = new TAssetListTotals();
			totals.TotalACB = 0;
			totals.TotalNetProceeds = 0;
			totals.TotalProceeds = 0;
			for (int i = 0; i <= AssetListTable.GroupCount - 1; i++)
			{
				TSingleGroup AssetListRow = AssetListTable[i];
				TSingleGroup AssetTableRow = AssetListRow.FindLinkSingle(AssetTable);
				if (AssetTableRow != null)
				{
					totals.TotalACB += AssetListRow[3];
					totals.TotalProceeds += AssetListRow[4];
					totals.TotalNetProceeds += AssetListRow[5];
				}
				else
				{
					// A row with no asset link but a CCATable link is a class row closing the
					// current run of assets.
					TSingleGroup UCCTableRow = AssetListRow.FindLinkSingle(CCATable);
					if (UCCTableRow != null)
					{
						// Column 1 is rewritten only when it differs from the class row's column
						// 0. With IsTP1 the value written comes from column 20 instead.
						if (AssetListRow[1] != UCCTableRow[0])
						{
							// Debugging is switched off only around this label write and is set
							// back to true afterwards, whatever it was before.
							T1Client.Debugging = false;
							if (IsTP1)
							{
								AssetListRow[1] = UCCTableRow[20];
							}
							else
							{
								AssetListRow[1] = UCCTableRow[0];
							}
							T1Client.Debugging = true;
						}
						// The class row takes the accumulated totals, and its column 7 takes the
						// UCC row's column at UCCIndex, so callers pick which class column is
						// shown.
						AssetListRow[3] = totals.TotalACB;
						AssetListRow[4] = totals.TotalProceeds;
						AssetListRow[5] = totals.TotalNetProceeds;
						AssetListRow[7] = UCCTableRow[UCCIndex];
						// Resetting here makes each class row total only the assets since the
						// previous class row.
						totals.TotalACB = 0;
						totals.TotalNetProceeds = 0;
						totals.TotalProceeds = 0;
					}
				}
			}
			// The second pass sets byte 0 of each asset row to 2 when the next row has byte 0
			// equal to 1, and to 0 otherwise. Rows whose byte 0 is already 1 are left alone.
			for (int index = 0; index <= AssetListTable.GroupCount - 1; index++)
			{
				TSingleGroup AssetListRow = AssetListTable[index];
				TSingleGroup AssetTableRow = AssetListRow.FindLinkSingle(AssetTable);
				if ((AssetTableRow != null) && (AssetListRow.PeekB(0) != 1))
				{
					byte NextVal;
					// The index bound keeps the last row from reading past the table; that row
					// always gets 0.
					if (index < AssetListTable.GroupCount - 1 && (AssetListTable[index + 1]).PeekB(0) == 1)
					{
						NextVal = 2;
					}
					else
					{
						NextVal = 0;
					}
					// The byte is written only when it changes, which avoids a needless field
					// write.
					if (AssetListRow.PeekB(0) != NextVal)
					{
						AssetListRow.B[0] = NextVal;
					}
				}
			}
		}
		/// <summary>
		/// Same as the full overload with IsTP1 false, so class labels come from UCC column 0.
		/// </summary>
		public static void FinishAssetList(T12012Client T1Client, TExpandingGroup AssetTable, TExpandingGroup AssetListTable, TExpandingGroup CCATable, int UCCIndex)
		{
			FinishAssetList(T1Client, AssetTable, AssetListTable, CCATable, UCCIndex, false);
		}
		/// <summary>
		/// Builds one line from string fields: the field at aptIndex followed by "-", then each
		/// listed non-empty field followed by a space, with the result trimmed. For example, apt
		/// "5" and fields "12" and "Main St" give "5-12 Main St".
		/// </summary>
		private static string GetAddress(TSingleGroup aT1SingleGroup,  IEnumerable<int> indexes, int aptIndex)
		{
			string result = string.Empty;
			// An aptIndex of zero or less means there is no apartment field to prefix.
			if (aptIndex > 0 && !string.IsNullOrEmpty(aT1SingleGroup.S[aptIndex]))
			{
				result +=  aT1SingleGroup.S[aptIndex] + "-";
			}
			foreach (int index in indexes)
			{
				if (!string.IsNullOrEmpty(aT1SingleGroup.S[index]))
				{
					result += aT1SingleGroup.S[index] + " ";
				}
			}
			return result.Trim();
		}

		/// <summary>
		/// Joins the non-empty string at column index from every row, space-separated. A null or
		/// empty group yields an empty string.
		/// </summary>
		public static string GetTaxiOwnerPermit(TExpandingGroup aTP1029ExpandingGroup, int index)
		{
			if (aTP1029ExpandingGroup == null || aTP1029ExpandingGroup.GroupCount == 0)
				return string.Empty;

			string permits = string.Empty;
			foreach (TExpandingGroupRow privateRow in aTP1029ExpandingGroup)
			{
				if (!string.IsNullOrEmpty(privateRow.S[index]))
				{
					permits += privateRow.S[index] + " ";
				}
			}
			return permits.Trim();
		}

		/// <summary>
		/// Splits an amount between two groups. index1 holds each side's total, index2 the shared
		/// portion, and index3 what remains after the portion. The two index2 values are kept so
		/// that together they account for one side's index1 amount.
		/// </summary>
		public static void DoClientSpouseSharing(TSingleGroup client, TSingleGroup spouse,
			int index1, int index2, int index3)
		{
			// Only an input flag on index2 counts as a user entry. If neither side has one, the
			// default split applies.
			if (((client.RF[index2] & FieldFlags.InputMask) != 0) || ((spouse.RF[index2] & FieldFlags.InputMask) != 0))
			{
				// When both sides have input, the client's entry wins and the spouse's value is
				// derived from it. For example, spouse total 1000 and client entry 300 give spouse
				// index2 CFindPos(1000 - 300).
				if ((client.RF[index2] & FieldFlags.InputMask) != 0)
				{
					spouse[index2] = MathUtil.CFindPos(spouse[index1] - client[index2]);
				}
				else
				{
					client[index2] = MathUtil.CFindPos(client[index1] - spouse[index2]);
				}
			}
			else
			{
				// Default split: the client takes none and the spouse takes the whole client
				// total.
				client[index2] = 0;
				spouse[index2] = client[index1];
			}
			// Remainders are recomputed on both sides after any branch, from each side's own total
			// and portion.
			client[index3] = MathUtil.CFindPos(client[index1] - client[index2]);
			spouse[index3] = MathUtil.CFindPos(spouse[index1] - spouse[index2]);
		}

		/// <summary>
		/// Copies identity fields and the tax year into the form header. It then builds four credit
		/// rows: column 0 is the base credit, 1 the percentage, 2 the scaled credit, 3 the rate, 4
		/// the rated amount and 5 the amount kept. Column 5 is summed into header field 3.
		/// </summary>
		public static void DoTP1029836(T12012Client client, int taxYear)
		{
			// Header field 3 is formatted as TP1 text field 1, a comma, then TP1 text field 2.
			client.TP1029836EC.S[2] = client.TP1.S[10];
			client.TP1029836EC.R[5] = taxYear;
			client.TP1029836EC.S[3] = string.Format("{0}, {1}", client.TP1.S[1], client.TP1.S[2]);


			// Both tables are forced to exactly four rows, so the loop below can index rows 0 to 3
			// directly.
			client.TP1029836ECVehicleInfo.GroupCount = 4;
			client.TP1029836ECTaxCredit.GroupCount = 4;

			for (int i = 0; i <= (4 - 1); i++)
			{
				TExpandingGroupRow theVehicleRow = client.TP1029836ECVehicleInfo[i];
				TExpandingGroupRow theTaxCreditRow = client.TP1029836ECTaxCredit[i];
				decimal theyearcredit = 0;
				decimal[] theCredit = null;
				// Vehicle byte 0 indexes the chosen credit table. When it is out of range for
				// TP1029836TaxCredit, the base credit stays 0.
				if (theVehicleRow.B[0] < TaxConstants.TP1029836TaxCredit.Length)
				{
					// Either vehicle date (column 0 or 1) inside a window selects that window's
					// table. The windows are tested in order, so the earliest matching one wins.
					if ((theVehicleRow[0] >= DateConst.Jan01of2009
						&& theVehicleRow[0] <= DateConst.Dec31of2010)
						|| (theVehicleRow[1] >= DateConst.Jan01of2009
						&& theVehicleRow[1] <= DateConst.Dec31of2010))
					{
						theCredit = TaxConstants.TP1029836TaxCreditPre2011;
					}
					else
					{
						if ((theVehicleRow[0] >= DateConst.Jan01of2011
							&& theVehicleRow[0] < new TDateTime(2011, 3, 18))
							|| (theVehicleRow[1] >= DateConst.Jan01of2011
							&& theVehicleRow[1] < new TDateTime(2011, 3, 18)))
						{
							theCredit = TaxConstants.TP1029836TaxCreditTY2011_A;
						}
						else
						{
							if ((theVehicleRow[0] > new TDateTime(2011, 3, 17)
								&& theVehicleRow[0] <= TaxConstants.EndOfTaxYear)
								|| (theVehicleRow[1] > new TDateTime(2011, 3, 17)
								&& theVehicleRow[1] <= TaxConstants.EndOfTaxYear))
							{
								theCredit = TaxConstants.TP1029836TaxCredit;
							}
						}
					}
					// If neither date falls in any window, theCredit stays null and the base
					// credit is 0.
					if (theCredit != null)
					{
						theyearcredit = theCredit[theVehicleRow.B[0]];
					}
				}
				theTaxCreditRow[0] = theyearcredit;
				// The header percentage is used only when header text field 5 is filled and header
				// field 2 is positive; otherwise the full 100 applies.
				if (!string.IsNullOrEmpty(client.TP1029836EC.S[5]) && client.TP1029836EC[2] > 0)
				{
					theTaxCreditRow[1] = client.TP1029836EC[2];
				}
				else
				{
					theTaxCreditRow[1] = 100;
				}
				// Scaled credit is CMulDiv(base, percent, 100). For example, base 2000 at 50 gives
				// CMulDiv(2000, 50, 100).
				theTaxCreditRow[2] = MathUtil.CMulDiv(theTaxCreditRow[0], theTaxCreditRow[1], 100);
				int j;
				// Searches downward for the highest threshold index from the top down to 1 that
				// vehicle column 2 meets. If none matches, j ends at 0, so index 0's threshold is
				// never compared.
				for (j = TaxConstants.TP1029836VehicleThreshold.Length - 1; j > 0; j--)
				{
					if (theVehicleRow[2] >= TaxConstants.TP1029836VehicleThreshold[j])
					{
						break;
					}
				}
				// A rate applies only when the credit row's byte 0 is 2 and vehicle date 1 lies
				// within the tax year.
				if (theTaxCreditRow.B[0] == 2 &&
					(theVehicleRow[1] >= TaxConstants.StartOfTaxYear) &&
					theVehicleRow[1] <= TaxConstants.EndOfTaxYear &&
					j >= 0 && j < TaxConstants.TP1029836VehicleThreshold.Length)
				{
					theTaxCreditRow[3] = TaxConstants.TP1029836VehicleRates[j];
				}
				else
				{
					theTaxCreditRow[3] = 0;
				}
				theTaxCreditRow[4] = MathUtil.CMulDiv(theTaxCreditRow[2], theTaxCreditRow[3], 100);
				// Column 5 takes the scaled credit for byte 0 of 1 with date 0 in the year, or the
				// rated amount for byte 0 of 2 with date 1 in the year, and 0 otherwise.
				if (theTaxCreditRow.B[0] == 1 &&
					(theVehicleRow[0] >= TaxConstants.StartOfTaxYear) &&
					theVehicleRow[0] <= TaxConstants.EndOfTaxYear)
				{
					theTaxCreditRow[5] = theTaxCreditRow[2];
				}
				else
				{
					if (theTaxCreditRow.B[0] == 2 &&
						(theVehicleRow[1] >= TaxConstants.StartOfTaxYear) &&
						theVehicleRow[1] <= TaxConstants.EndOfTaxYear)
					{
						theTaxCreditRow[5] = theTaxCreditRow[4];
					}
					else
					{
						theTaxCreditRow[5] = 0;
					}
				}

			}
			// The header total is the sum of column 5 over the four rows.
			client.TP1029836EC[3] = client.TP1029836ECTaxCredit.SumSlips(5);
		}

		/// <summary>
		/// Fills each dependant row from that dependant's own return when one is found in
		/// FamilyFileList. Otherwise it marks those fields as plain input and recomputes a few of
		/// them from the row itself.
		/// </summary>
		public static void ShareTP1Dependants(T12012Client T1Client, T12012Client T1Spouse, IFamilyFileList FamilyFileList)
		{
			// Divide required T1 structures, to ensure that also swap dependants.
			if (T1Spouse != null)
			{
				T12012Client aT1Dependant;
				T12012Client aT4Dependant;
				// If any of the spouse's three dependant-related groups carries the IsChangeReset
				// change flag, the spouse's table is treated as the source and the client's as the
				// mirror.
				if (((((TPrimativeGroup)T1Spouse.T1DependantTable).Changes |
					((TPrimativeGroup)T1Spouse.T1Dependant).Changes |
					((TPrimativeGroup)T1Spouse.T1ChildCareExpenseTable).Changes)
					& FieldFlags.IsChangeReset) != 0)
				{
					aT1Dependant = T1Spouse;
					aT4Dependant = T1Client;
				}
				else
				{
					aT1Dependant = T1Client;
					aT4Dependant = T1Spouse;
				}

				TExpandingGroup aDependantTable = aT1Dependant.T1DependantTable;
				TExpandingGroup aSpouseTable = aT4Dependant.T1DependantTable;

				// Rows are paired by position, so row i of the source table is written together
				// with row i of the partner's table.
				for (int dependantIndex = 0; dependantIndex < aDependantTable.GroupCount; dependantIndex++)
				{
					TSingleGroup aDependantGroup = aDependantTable[dependantIndex];
					TSingleGroup aSpouseGroup = aSpouseTable[dependantIndex];
					// The dependant's own return is looked up by the row's text fields 0 and 1 and
					// its value field 1.
					IGPClient aT1Client = T1Client.GPFormSet.FindClientFromList(FamilyFileList, aDependantGroup.S[0], aDependantGroup.PeekS(1), aDependantGroup.PeekR(1));
					T12012Client Dependant;
					if (aT1Client != null)
					{
						Dependant = (T12012Client)aT1Client.ObjectPointer;
					}
					else
					{
						Dependant = null;
					}

					// A match that is the client or the spouse is treated as no separate return,
					// so the couple's own figures are never copied in as a dependant's.
					if ((Dependant != null) && (Dependant != T1Client) && (Dependant != T1Spouse))
					{
						// These fields become IsSprite because their values now come from the
						// dependant's return.
						aDependantGroup.AndOrRFList(new int[] { 10, 24, 25, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 }, FieldFlags.All, FieldFlags.IsSprite);
						aSpouseGroup.AndOrRFList(new int[] { 10, 24, 25, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 }, FieldFlags.All, FieldFlags.IsSprite);
						// The change mode is set before the copy and set to DataChanged after it,
						// except for groups still in DataCreation.
						if (aDependantGroup.ChangeMode != FieldFlags.DataCreation)
						{
							aDependantGroup.ChangeMode = FieldFlags.IsChangeReset | FieldFlags.DataNotOld;
						}
						if (aSpouseGroup.ChangeMode != FieldFlags.DataCreation)
						{
							aSpouseGroup.ChangeMode = FieldFlags.IsChangeReset | FieldFlags.DataNotOld;
						}
						// These are Attendant Care Expenses incurred after 1996, on behalf of patient
						StructUtil.Assign2Values(aDependantGroup, 24, aSpouseGroup, 24, Dependant.TP1[68]);	
						if (aDependantGroup[24] != aDependantGroup[29])
						{
							// Make attendant care expense on behalf of patient more visible
							aDependantGroup.AndOrRF(24, FieldFlags.IsAll, FieldFlags.ChangedByCalculate);
							aSpouseGroup.AndOrRF(24, FieldFlags.IsAll, FieldFlags.ChangedByCalculate);
						}
						StructUtil.Assign2Values(aDependantGroup, 10, aSpouseGroup, 10, Dependant.TP1[80]); //Transcode to Line 47 Basic Personal Credit
						StructUtil.Assign2Values(aDependantGroup, 25, aSpouseGroup, 25, Dependant.RL8Summary[1]);	//Other Dependant Income
						StructUtil.Assign2Values(aDependantGroup, 45, aSpouseGroup, 45, Dependant.TP1OtherIncome[35]); //Transcode to Line 39 Other Income
						StructUtil.Assign2Values(aDependantGroup, 46, aSpouseGroup, 46, Dependant.TP1.NCSum(new int[] { 49, 101, 107, 111, 113, 115, 116 })); //Transcode to Line 31 Medical Expenses
						StructUtil.Assign2Values(aDependantGroup, 47, aSpouseGroup, 47, Dependant.TP1.NCSum(new int[] { 208, 211, 213 } )); //Transcode to Line 21 Interest and Other Investment
						StructUtil.Assign2Values(aDependantGroup, 53, aSpouseGroup, 53, Dependant.TP1[150]);	//Transcode to Line 35 Tuition Claimed
						StructUtil.Assign2Values(aDependantGroup, 48, aSpouseGroup, 48, Dependant.TP1ScheduleS[7]); //Transcode to Schedule S1 Line 24 Foreign Income Taxes
						// Sums the dependant's transfer rows whose name matches the source
						// client's T1Info fields 4 and 3, compared without regard to case.
						decimal aDepTransferedToYou = 0;
						for (int aTransferToSpousIndex = 0; aTransferToSpousIndex < Dependant.TP1STransfer.GroupCount; aTransferToSpousIndex++)
						{
							if (string.Compare(string.Concat(aT1Dependant.T1Info.S[4], " ", aT1Dependant.T1Info.S[3]).Trim(), Dependant.TP1STransfer[aTransferToSpousIndex].S[0], true) == 0)
							{
								aDepTransferedToYou += Dependant.TP1STransfer[aTransferToSpousIndex].R[0];
							}
						}
						// Columns 49 and 52 are crossed between the partners. An amount
						// transferred to the source client lands in its column 49 and in the
						// partner's column 52, and the reverse holds for the partner's amount.
						StructUtil.Assign2Values(aDependantGroup, 49, aSpouseGroup, 52, aDepTransferedToYou); //Tuition - b) Transferred from Line 87 Spouse/Partner's Tuition Credit
						decimal spouseDepTransferedToYou = 0;
						for (int aTransferToCh = 0; aTransferToCh < Dependant.TP1STransfer.GroupCount; aTransferToCh++)
						{
							if (string.Compare(string.Concat(aT4Dependant.T1Info.S[4], " ", aT4Dependant.T1Info.S[3]).Trim(), Dependant.TP1STransfer[aTransferToCh].S[0], true) == 0)
							{
								spouseDepTransferedToYou += Dependant.TP1STransfer[aTransferToCh].R[0];
							}
						}
						StructUtil.Assign2Values(aDependantGroup, 52, aSpouseGroup, 49, spouseDepTransferedToYou); //Tuition - g) Transferred to Line 88 Spouse/Partner's Tuition Credit
						// Only son, daughter or grandchild rows receive the Schedule T figures;
						// other types get zeros in columns 50 and 51.
						if (new ArrayList(new TDependantType[] { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)aDependantGroup.B[1]))
						{
							StructUtil.Assign2Values(aDependantGroup, 50, aSpouseGroup, 50, Dependant.TP1ScheduleT[16]); //Child Disability Benefit claimed (line 156)
							// Where the calculated relation name matches Schedule T's name, the
							// partner row gets column 51 and the source row gets column 54.
							// Otherwise the two columns are swapped.
							if (string.Compare(Dependant.TP1CalcRelation.S[1], Dependant.TP1ScheduleT.S[0], true) == 0)
							{
								aSpouseGroup[51] = Dependant.TP1ScheduleT[17];
								aDependantGroup[51] = 0;
								aSpouseGroup.R[54] = 0;
								aDependantGroup.R[54] = Dependant.TP1ScheduleT[17];
							}
							else
							{
								aDependantGroup[51] = Dependant.TP1ScheduleT[17];
								aSpouseGroup[51] = 0;
								aDependantGroup.R[54] = 0;
								aSpouseGroup.R[54]  = Dependant.TP1ScheduleT[17];
							}
						}
						else
						{
							StructUtil.Assign2Values(aDependantGroup, 50, aSpouseGroup, 50, 0);
							StructUtil.Assign2Values(aDependantGroup, 51, aSpouseGroup, 51, 0);
						}
						if (aDependantGroup.ChangeMode != FieldFlags.DataCreation)
						{
							aDependantGroup.ChangeMode = FieldFlags.DataChanged;
						}
						if (aSpouseGroup.ChangeMode != FieldFlags.DataCreation)
						{
							aSpouseGroup.ChangeMode = FieldFlags.DataChanged;
						}
					}
					else
					{
						// Reset bad input
						aDependantGroup.AndOrRFList(new int[] { 10, 45, 46, 47, 48, 49, 51, 52, 53, 54 }, ~(FieldFlags.InputMask | FieldFlags.IsSprite), FieldFlags.New);
						// With no linked return, the listed fields lose input and sprite flags and
						// are marked New, so earlier entries no longer count as user input.
						aSpouseGroup.AndOrRFList(new int[] { 10, 45, 46, 47, 48, 49, 51, 52, 53, 54 }, ~(FieldFlags.InputMask | FieldFlags.IsSprite), FieldFlags.New);
						aDependantGroup.AndOrRFList(new int[] { 24, 25, 50 }, FieldFlags.All, FieldFlags.IsSprite);
						aSpouseGroup.AndOrRFList(new int[] { 24, 25, 50 }, FieldFlags.All, FieldFlags.IsSprite);
                        // A column 24 value that was flagged by calculation and differs from
                        // column 29 is marked for saving before column 24 is reset to column 29.
                        if ((int)(aDependantGroup.RF[24] & FieldFlags.ChangedByCalculate) == (int)FieldFlags.ChangedByCalculate && aDependantGroup[24] != aDependantGroup[29])
						{
							aDependantGroup.AndOrRF(24, FieldFlags.IgnoreMask, FieldFlags.IsForSave | FieldFlags.SaveMask);
							aSpouseGroup.AndOrRF(24, FieldFlags.IgnoreMask, FieldFlags.IsForSave | FieldFlags.SaveMask);
						}
						else
						{
							aDependantGroup.AndOrRF(24, FieldFlags.IgnoreMask, FieldFlags.New);
							aSpouseGroup.AndOrRF(24, FieldFlags.IgnoreMask, FieldFlags.New);
						}
						StructUtil.Assign2Values(aDependantGroup, 24, aSpouseGroup, 24, aDependantGroup[29]);
						decimal aAmount2Trans;

						// Column 6 selects the amount: above 5 takes the two-term amount, and 1 to
						// 5 the single-term amount. When column 6 is 0, the result is the smaller
						// of the single-term amount times column 32 and the two-term amount.
						if (aDependantGroup[6] != 0)
						{
							if (aDependantGroup[6] > 5)
							{
								aAmount2Trans = TaxConstants.TP1ScheduleAPostSecondaryTwoTerms;
							}
							else
							{
								aAmount2Trans = TaxConstants.TP1ScheduleAPostSecondarySingleTerm;
							}
						}
						else
						{
							aAmount2Trans = MathUtil.CFindMin(TaxConstants.TP1ScheduleAPostSecondarySingleTerm * aDependantGroup[32],
								  TaxConstants.TP1ScheduleAPostSecondaryTwoTerms);
						}
						StructUtil.Assign2Values(aDependantGroup, 25, aSpouseGroup, 25, aAmount2Trans);
						// Share2Values pairs mirror the crossing in the linked branch: 10 with 10,
						// 49 with 52, and 52 with 49.
						StructUtil.Share2Values(aDependantGroup, 10, aSpouseGroup, 10);
						StructUtil.Share2Values(aDependantGroup, 49, aSpouseGroup, 52);
						StructUtil.Share2Values(aDependantGroup, 52, aSpouseGroup, 49);
						if (new ArrayList(new TDependantType[] { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)aDependantGroup.B[1]))
						{
							// Child rows get column 50 from CMulDiv(column 7, rate, 100). From
							// that is subtracted CFindPos of column 53 minus (CMulDiv(column 46,
							// rate, 100) plus column 47). The result goes back through CMulDiv(…,
							// 100, rate) and CDollar.
							aAmount2Trans = MathUtil.CDollar(
								MathUtil.CMulDiv(
								(MathUtil.CMulDiv(aDependantGroup.R[7], TaxConstants.TP1NonRefundableCreditRate, 100) - MathUtil.CFindPos(aDependantGroup.R[53] - (MathUtil.CMulDiv(aDependantGroup.R[46], TaxConstants.TP1NonRefundableCreditRate, 100) + aDependantGroup.R[47]))),
								100, TaxConstants.TP1NonRefundableCreditRate));
							StructUtil.Assign2Values(aDependantGroup, 50, aSpouseGroup, 50, aAmount2Trans);
						}
						else
						{
							StructUtil.Assign2Values(aDependantGroup, 50, aSpouseGroup, 50, 0);
						}
						// Columns 51 and 54 are crossed between the partners, the same way as 49
						// and 52.
						StructUtil.Share2Values(aDependantGroup, 51, aSpouseGroup, 54);
						StructUtil.Share2Values(aDependantGroup, 54, aSpouseGroup, 51);
					}
					// Column 32 is shared for every row, whichever branch ran.
					StructUtil.Share2Values(aDependantGroup, 32, aSpouseGroup, 32);
					if (T1Client.TP1License)
					{
						// Divide responsibility for claiming children at 50/50 (to be overreridden with Line 11)
						decimal aAmount2Trans = MathUtil.CFindPos(100 - aDependantGroup[38]);
						// The partner's column 38 is set to CFindPos(100 minus the source's column
						// 38), so 60 on one side gives 40 on the other. It is only initialized
						// when its value differs.
						if (aSpouseGroup.PeekR(38) != aAmount2Trans)
						{
							StructUtil.InitializeValues(aAmount2Trans,
								StructUtil.ValueRef(aSpouseGroup, 38));
						}
					}
				}
			}
			else
			{
				// Single client
				TExpandingGroup aDependantTable = T1Client.T1DependantTable;

				// Single-client version of the same pass: values go straight into the one row,
				// with no partner to mirror.
				for (int aDependantIndex = 0; aDependantIndex < aDependantTable.GroupCount; aDependantIndex++)
				{
					TSingleGroup aDependantGroup = aDependantTable[aDependantIndex];
					IGPClient aT1Client = T1Client.GPFormSet.FindClientFromList(FamilyFileList, aDependantGroup.S[0], aDependantGroup.PeekS(1), aDependantGroup.PeekR(1));
					T12012Client Dependant;
					if (aT1Client != null)
					{
						Dependant = (T12012Client)aT1Client.ObjectPointer;
					}
					else
					{
						Dependant = null;
					}
					// A dependant entry that resolves to the client's own return is treated as
					// having no separate return.
					if ((Dependant != null) && (Dependant != T1Client))
					{
						aDependantGroup.AndOrRFList(new int[] { 10, 24, 25, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 }, FieldFlags.All, FieldFlags.IsSprite);
						if (aDependantGroup.ChangeMode != FieldFlags.DataCreation)
						{
							aDependantGroup.ChangeMode = FieldFlags.IsChangeReset | FieldFlags.DataNotOld;
						}
						// These are Attendant Care Expenses incurred after 1996, on behalf of patient
						aDependantGroup[24] = Dependant.TP1[68];
						if (aDependantGroup[24] != aDependantGroup[29])
						{
							// Make attendant care expense on behalf of patient more visible
							aDependantGroup.AndOrRF(24, FieldFlags.IsAll, FieldFlags.ChangedByCalculate);
						}
						else
						{
							aDependantGroup.AndOrRF(24, FieldFlags.IgnoreMask, FieldFlags.New);
						}
						aDependantGroup[10] = Dependant.TP1[80]; //Transcode to Line 47 Basic Personal Credit
						aDependantGroup[25] = Dependant.RL8Summary[1]; //Other Dependant Income
						aDependantGroup[45] = Dependant.TP1OtherIncome[35]; //Transcode to Line 39 Other Income
						aDependantGroup[46] = Dependant.TP1.NCSum(new int[] { 49, 101, 107, 111, 113, 115, 116 }); //Transcode to Line 31 Medical Expenses
						aDependantGroup[47] = Dependant.TP1.NCSum(new int[] { 208, 211, 213 }); //Transcode to Line 21 Interest and Other Investment
						aDependantGroup[53] = Dependant.TP1[150]; //Transcode to Line 35 Tuition Claimed
						aDependantGroup[48] = Dependant.TP1ScheduleS[7]; //Transcode to Schedule S1 Line 24 Foreign Income Taxes
						// Transfers are matched to the client by T1Info fields 4 and 3, and the
						// match ignores case.
						decimal aDepTransferedToYou = 0;
						for (int aTransferToSpousIndex = 0; aTransferToSpousIndex < Dependant.TP1STransfer.GroupCount; aTransferToSpousIndex++)
						{
							if (string.Compare(string.Concat(T1Client.T1Info.S[4], " ", T1Client.T1Info.S[3]).Trim(), Dependant.TP1STransfer[aTransferToSpousIndex].S[0], true) == 0)
							{
								aDepTransferedToYou += Dependant.TP1STransfer[aTransferToSpousIndex].R[0];
							}
						}
						aDependantGroup[49] = aDepTransferedToYou; //Tuition - b) Transferred from Line 87 Spouse/Partner's Tuition Credit
						decimal spouseDepTransferedToYou = 0;
						for (int aTransferToCh = 0; aTransferToCh < Dependant.TP1STransfer.GroupCount; aTransferToCh++)
						{
							// The transfer name must be non-empty here. When T1Info fields 24 and
							// 23 are both empty, the trimmed key is "", and this check keeps blank
							// transfer rows from matching it.
							if (!string.IsNullOrEmpty(Dependant.TP1STransfer[aTransferToCh].S[0])  && string.Compare(string.Concat(T1Client.T1Info.S[24], " ", T1Client.T1Info.S[23]).Trim(), Dependant.TP1STransfer[aTransferToCh].S[0], true) == 0)
							{
								spouseDepTransferedToYou += Dependant.TP1STransfer[aTransferToCh].R[0];
							}
						}
						aDependantGroup[52] = spouseDepTransferedToYou; //Tuition - g) Transferred to Line 88 Spouse/Partner's Tuition Credit
						// For child rows, columns 50 and 51 come from Schedule T and column 54 is
						// cleared. With no spouse, no amount is moved to column 54.
						if (new ArrayList(new TDependantType[] { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)aDependantGroup.B[1]))
						{
							aDependantGroup[50] = Dependant.TP1ScheduleT[16];
							aDependantGroup[51] = Dependant.TP1ScheduleT[17];
							aDependantGroup[54] = 0;
						}
						else
						{
							aDependantGroup[50] = 0;
							aDependantGroup[51] = 0;
							aDependantGroup[54] = 0;
						}
						if (aDependantGroup.ChangeMode != FieldFlags.DataCreation)
						{
							aDependantGroup.ChangeMode = FieldFlags.DataChanged;
						}					
					}
					else
					{
						// Reset bad input
						aDependantGroup.AndOrRFList(new int[] { 10, 45, 46, 47, 48, 49, 51, 52, 53, 54 }, ~(FieldFlags.InputMask | FieldFlags.IsSprite), FieldFlags.New);
						// Unlike the couple branch, a matching flagged column 24 also drops
						// DataNotOld. There is no New marking when the condition fails.
						aDependantGroup.AndOrRFList(new int[] { 24, 25, 50 }, FieldFlags.All, FieldFlags.IsSprite);
                        if ((int)(aDependantGroup.RF[24] & FieldFlags.ChangedByCalculate) == (int)FieldFlags.ChangedByCalculate && aDependantGroup[24] != aDependantGroup[29])
						{
							aDependantGroup.AndOrRF(24, FieldFlags.IgnoreMask & ~FieldFlags.DataNotOld, FieldFlags.IsForSave | FieldFlags.SaveMask);
						}
						aDependantGroup[24] = aDependantGroup[29];
						decimal aAmount2Trans;
						// Same column 6 and column 32 rule as the couple branch. For example,
						// column 6 of 8 selects the two-term amount.
						if (aDependantGroup[6] != 0)
						{
							if (aDependantGroup[6] > 5)
							{
								aAmount2Trans = TaxConstants.TP1ScheduleAPostSecondaryTwoTerms;
							}
							else
							{
								aAmount2Trans = TaxConstants.TP1ScheduleAPostSecondarySingleTerm;
							}
						}
						else
						{
							aAmount2Trans = MathUtil.CFindMin(TaxConstants.TP1ScheduleAPostSecondarySingleTerm * aDependantGroup[32],
								  TaxConstants.TP1ScheduleAPostSecondaryTwoTerms);
						}
						aDependantGroup[25] = aAmount2Trans;
						// Same child-only formula as the couple branch, written into column 50 of
						// this row only.
						if (new ArrayList(new TDependantType[] { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)aDependantGroup.B[1]))
						{
							aAmount2Trans = MathUtil.CDollar(
								MathUtil.CMulDiv(
								(MathUtil.CMulDiv(aDependantGroup.R[7], TaxConstants.TP1NonRefundableCreditRate, 100) - MathUtil.CFindPos(aDependantGroup.R[53] - (MathUtil.CMulDiv(aDependantGroup.R[46], TaxConstants.TP1NonRefundableCreditRate, 100) + aDependantGroup.R[47]))),
								100, TaxConstants.TP1NonRefundableCreditRate));
							aDependantGroup[50] = aAmount2Trans;
						}
						else
						{
							aDependantGroup[50] = 0;
						}
					}
				}
			}
		}

	}
}
