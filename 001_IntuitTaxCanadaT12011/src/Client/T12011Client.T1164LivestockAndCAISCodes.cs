/*
 * Static helpers used in the client's cross-calculation pass to keep a client's farming groups and
 * tables in step with the spouse's. The share helpers link chosen byte, value and string fields of
 * a changed group to an unchanged counterpart. The padding helpers append a blank row while a
 * table is under its row cap. The code helpers resolve each row's numeric code against a code
 * list, rewrite or audit its description, then mirror the client table into the spouse table.
 * Debug tracing is switched off around writes to derived data and is switched back on only when
 * Recurse is true.
 */
using System;

using ProFileTL;
using ProFileTL.Collection;
using ProFileTL.Group;
using ProFileTL.Misc;
using ProFileTL.Form;
using ProFileTL.Client;

using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Collections;

using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
		#region Cross-Calc Functions

		/// <summary>
		/// Does nothing when there is no unchanged counterpart. Otherwise it shares byte 2 of the
		/// T1CAIS groups, value fields 0 to 22 except 14, values 30 and 31, and ten string fields
		/// of the livestock-unit groups, always at the same index on both sides.
		/// </summary>
		public static void CalcBusiness_CalcT1164_ShareT1274_LivestockInventory(TSingleGroup ChangedT1CAIS, TSingleGroup UnChangedT1CAIS, TSingleGroup ChangedLivestockUnits, TSingleGroup UnChangedLivestockUnits)
		{
			if (UnChangedT1CAIS != null)
			{
				StructUtil.Share2Bytes(ChangedT1CAIS, 2, UnChangedT1CAIS, 2);
				StructUtil.Share2Values(ChangedLivestockUnits, 0, UnChangedLivestockUnits, 0);
				StructUtil.Share2Values(ChangedLivestockUnits, 1, UnChangedLivestockUnits, 1);
				StructUtil.Share2Values(ChangedLivestockUnits, 2, UnChangedLivestockUnits, 2);
				StructUtil.Share2Values(ChangedLivestockUnits, 3, UnChangedLivestockUnits, 3);
				StructUtil.Share2Values(ChangedLivestockUnits, 4, UnChangedLivestockUnits, 4);
				StructUtil.Share2Values(ChangedLivestockUnits, 5, UnChangedLivestockUnits, 5);
				StructUtil.Share2Values(ChangedLivestockUnits, 6, UnChangedLivestockUnits, 6);
				StructUtil.Share2Values(ChangedLivestockUnits, 7, UnChangedLivestockUnits, 7);
				StructUtil.Share2Values(ChangedLivestockUnits, 8, UnChangedLivestockUnits, 8);
				StructUtil.Share2Values(ChangedLivestockUnits, 9, UnChangedLivestockUnits, 9);
				StructUtil.Share2Values(ChangedLivestockUnits, 10, UnChangedLivestockUnits, 10);
				StructUtil.Share2Values(ChangedLivestockUnits, 11, UnChangedLivestockUnits, 11);
				StructUtil.Share2Values(ChangedLivestockUnits, 12, UnChangedLivestockUnits, 12);
				StructUtil.Share2Values(ChangedLivestockUnits, 13, UnChangedLivestockUnits, 13);
				// Value 14 and values 23 to 29 are left out of the shared set, so each side keeps
				// its own copy of those fields.
				StructUtil.Share2Values(ChangedLivestockUnits, 15, UnChangedLivestockUnits, 15);
				StructUtil.Share2Values(ChangedLivestockUnits, 16, UnChangedLivestockUnits, 16);
				StructUtil.Share2Values(ChangedLivestockUnits, 17, UnChangedLivestockUnits, 17);
				StructUtil.Share2Values(ChangedLivestockUnits, 18, UnChangedLivestockUnits, 18);
				StructUtil.Share2Values(ChangedLivestockUnits, 19, UnChangedLivestockUnits, 19);
				StructUtil.Share2Values(ChangedLivestockUnits, 20, UnChangedLivestockUnits, 20);
				StructUtil.Share2Values(ChangedLivestockUnits, 21, UnChangedLivestockUnits, 21);
				StructUtil.Share2Values(ChangedLivestockUnits, 22, UnChangedLivestockUnits, 22);
				StructUtil.Share2Values(ChangedLivestockUnits, 30, UnChangedLivestockUnits, 30);
				StructUtil.Share2Values(ChangedLivestockUnits, 31, UnChangedLivestockUnits, 31);

				// String indexes are shared separately from value indexes. Here index 1 is the
				// string slot and is distinct from value 1 shared above.
				StructUtil.Share2Strings(ChangedLivestockUnits, 1, UnChangedLivestockUnits, 1);
				StructUtil.Share2Strings(ChangedLivestockUnits, 2, UnChangedLivestockUnits, 2);
				StructUtil.Share2Strings(ChangedLivestockUnits, 4, UnChangedLivestockUnits, 4);
				StructUtil.Share2Strings(ChangedLivestockUnits, 5, UnChangedLivestockUnits, 5);
				StructUtil.Share2Strings(ChangedLivestockUnits, 7, UnChangedLivestockUnits, 7);
				StructUtil.Share2Strings(ChangedLivestockUnits, 8, UnChangedLivestockUnits, 8);
				StructUtil.Share2Strings(ChangedLivestockUnits, 10, UnChangedLivestockUnits, 10);
				StructUtil.Share2Strings(ChangedLivestockUnits, 11, UnChangedLivestockUnits, 11);
				StructUtil.Share2Strings(ChangedLivestockUnits, 20, UnChangedLivestockUnits, 20);
				StructUtil.Share2Strings(ChangedLivestockUnits, 21, UnChangedLivestockUnits, 21);
			}
		}

		/// <summary>
		/// Keeps a trailing blank row for entry until the table reaches 50 rows. At 50 or more rows
		/// nothing is appended, which caps the table size.
		/// </summary>
		public static void CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(TExpandingGroup aT1CAISLivestockInventory)
		{
			if (aT1CAISLivestockInventory.GroupCount < 50)
				aT1CAISLivestockInventory.AddBlankLine(new int[] { 0, 8, 11 }, new int[] { 1 }, new int[] { });
		}

		/// <summary>
		/// Each of the three tables is checked against its own cap of 8 rows, so one table being
		/// full does not stop the others getting a blank row.
		/// </summary>
		public static void CalcBusiness_CalcT1164_CalcT1274_OtherInformation(TSingleGroup aT1CAIS, TExpandingGroup aT1CAISPurchaseInputs, TExpandingGroup aT1CAISDeferredIncome, TExpandingGroup aT1CAISAccountsPayable)
		{
			if (aT1CAISPurchaseInputs.GroupCount < 8)
				aT1CAISPurchaseInputs.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 }, new int[] { });

			if (aT1CAISDeferredIncome.GroupCount < 8)
				aT1CAISDeferredIncome.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 }, new int[] { });

			if (aT1CAISAccountsPayable.GroupCount < 8)
				aT1CAISAccountsPayable.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 }, new int[] { });
		}

		/// <summary>
		/// With a spouse, the client's T1163 copy 0 is used when the client's first T1164 owner row
		/// has R[0] above zero; otherwise the spouse's copy 0 is used. Without a spouse, the
		/// client's copy 0 is used.
		/// </summary>
		public static int CalcBusiness_CalcT1164_SetFarmType_FindFirstFarmType(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
		{
			int wFarmType;

			if (T1Spouse != null)
			{
				// Debug is turned off while reading across both clients and restored only when
				// Recurse is set, so a non-recursive caller leaves it off.
				CalcDebug.SetDebug(T1Client, T1Spouse, false);

				if (T1Client.T1164Owners[0][0].R[0] > 0)
					wFarmType = T1Client.T1163[0].B[30];
				else
					wFarmType = T1Spouse.T1163[0].B[30];

				if (Recurse)
					CalcDebug.SetDebug(T1Client, T1Spouse, true);
			}
			else
			{
				wFarmType = T1Client.T1163[0].B[30];
			}
			return wFarmType;
		}

		/// <summary>
		/// Picks one farm type and writes it to byte 30 of every client T1163 copy and to the
		/// spouse copy at the same index.
		/// </summary>
		public static void CalcBusiness_CalcT1164_SetFarmType(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
		{
			int wFarmType = -1;

			// The loop does not break, so the last flagged copy wins. For example, if copies 0 and
			// 2 both have bit 64 set with types 3 and 5, the result is 5.
			for (int i = 0; i < T1Client.T1163.CopyCount; i++)
			{
				if ((T1Client.T1163[i].BF[30] & 64) == 64)
					wFarmType = T1Client.T1163[i].B[30];
			}
			// The spouse's copies are searched only when no client copy carried the flag.
			if (wFarmType == -1 && T1Spouse != null)
			{
				for (int i = 0; i < T1Spouse.T1163.CopyCount; i ++)
				{
					if ((T1Spouse.T1163[i].BF[30] & 64) == 64)
						wFarmType = T1Spouse.T1163[i].B[30];
				}
			}
			// When neither person has a flagged copy, the fallback reads copy 0 as chosen by
			// ownership.
			if (wFarmType == -1)
			{
				if (T1Spouse != null)
					wFarmType = CalcBusiness_CalcT1164_SetFarmType_FindFirstFarmType(T1Client, T1Spouse, Recurse);
				else
					wFarmType = CalcBusiness_CalcT1164_SetFarmType_FindFirstFarmType(T1Client, null, Recurse);
			}

			// PeekB reads the current byte for comparison, and the field is assigned only when it
			// differs. Copies that already match are left untouched.
			for (int i = 0; i < T1Client.T1163.CopyCount; i++)
			{
				if (T1Client.T1163[i].PeekB(30) != wFarmType)
					T1Client.T1163[i].B[30] = Convert.ToByte(wFarmType);

				// The spouse is indexed with the client's copy index, so the spouse needs at least
				// as many T1163 copies as the client.
				if (T1Spouse != null && T1Spouse.T1163[i].PeekB(30) != wFarmType)
					T1Spouse.T1163[i].B[30] = Convert.ToByte(wFarmType);
			}
		}

		/// <summary>
		/// Convenience overload that always transfers the prior-year value to the summary field.
		/// </summary>
		public static void CalcBusiness_NISACodes(T12011Client T1Client, T12011Client T1Spouse, TExpandingGroup AClientNISATable, TExpandingGroup ASpouseNISATable, decimal AClientOwnership, decimal ASpouseOwnership, TNISATableType ANISATableType, bool Recurse)
		{
			CalcBusiness_NISACodes(T1Client, T1Spouse, AClientNISATable, ASpouseNISATable, AClientOwnership, ASpouseOwnership, ANISATableType, Recurse, true);
		}

		/// <summary>
		/// Validates each client row's code and description, raises audits on the owning client,
		/// appends a blank row, then copies the whole table into the spouse table.
		/// </summary>
		public static void CalcBusiness_NISACodes(T12011Client T1Client, T12011Client T1Spouse, TExpandingGroup AClientNISATable, TExpandingGroup ASpouseNISATable, decimal AClientOwnership, decimal ASpouseOwnership, TNISATableType ANISATableType, bool Recurse, bool TransferToSummary)
		{
			int i, wCode;
			TSingleGroup wClientRow;
			TNISAItem wNISACode;
			int wNISAIndex = 0;

			// The spouse table is resized to the client's row count first. This keeps
			// ASpouseNISATable[i] valid inside the loop and lines the rows up for the copy at the
			// end.
			if (ASpouseNISATable != null)
				ASpouseNISATable.GroupCount = AClientNISATable.GroupCount;

			// wNISAIndex is passed by ref to each Find and is overwritten by every lookup, so its
			// value is only meaningful right after a successful Find.
			TNISAAlphaList wNISAAlphaList = T12011Attachments.GetNISAAlphaList(AClientNISATable.Name, T1Client.GPFormSet);
			TNISACodeList wNISACodeList = T12011Attachments.GetNISACodeList(AClientNISATable.Name);
			ISparseStrings wResourceStrings = T1Client.ResourceStrings;

			for (i = 0; i < AClientNISATable.GroupCount; i++)
			{
				wClientRow = AClientNISATable[i];

				//copy the last year's inventory value to the current year now(11)
				if (TransferToSummary)
					StructUtil.Share2Values(wClientRow, 1, wClientRow, 11);

				bool wFoundOnAnotherLanguage = false;
				// When bit 64 of string flag 0 is set, the typed description is looked up in the
				// alpha list. A hit passes the list's stored code to Assign2Values for fields 0
				// and 2. An unflagged row shares fields 0 and 2 instead.
				if ((wClientRow.SF[0] & 64) != 0) //check the altername text first.
				{
					wFoundOnAnotherLanguage = wNISAAlphaList.Find(wClientRow.PeekS(0), ref wNISAIndex);
					if (wFoundOnAnotherLanguage)
					{
						object o = wNISAAlphaList.Objects(wNISAIndex);
						StructUtil.Assign2Values(wClientRow, 0, wClientRow, 2, Convert.ToInt32(o));
					}
				}
				else
					StructUtil.Share2Values(wClientRow, 0, wClientRow, 2);

				wCode = Convert.ToInt32(wClientRow[0]);
				if (wNISACodeList.Find(wCode, ref wNISAIndex))
				{
					wNISACode = wNISACodeList[wNISAIndex];

					// The description is replaced with the resource string for the code when the
					// row is unflagged. It is also replaced when the text matched but the code
					// list is in a different language from the client.
					if (((wClientRow.SF[0] & 64) == 0) || (wFoundOnAnotherLanguage && wNISACodeList.LanguageID != T1Client.LanguageID))
						wClientRow.S[0] = wResourceStrings[wNISACode.ResourceCode];

					// The comparison is case-insensitive, so "Wheat" against "wheat" raises no
					// audit. Only a real wording difference produces adNISANoCode, and only for an
					// owner with ownership above zero.
					if (wClientRow.S[0].ToLower().CompareTo(wResourceStrings[wNISACode.ResourceCode].ToLower()) != 0)
					{
						if (AClientOwnership > 0)
							AClientNISATable.Client.AddAudit2(T12011Main.adNISANoCode, wClientRow);
						if ((ASpouseNISATable != null) && (ASpouseOwnership > 0))
							ASpouseNISATable.Client.AddAudit2(T12011Main.adNISANoCode, ASpouseNISATable[i]);
					}
				}
				else if (wCode > 0)
				{
					if (AClientOwnership > 0)
						AClientNISATable.Client.AddAudit2(T12011Main.adNISAUnrecognized, wClientRow);
					// Unlike the no-code audit, this branch also checks the spouse row count
					// before indexing.
					if ((ASpouseNISATable != null) && (ASpouseOwnership > 0) && (ASpouseNISATable.GroupCount > i))
						ASpouseNISATable.Client.AddAudit2(T12011Main.adNISAUnrecognized, ASpouseNISATable[i]);
				}
			}

			// The blank row is appended after the loop, so it is never validated itself. It is
			// included in the spouse copy below.
			AClientNISATable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 }, new int[] { });

			if (ASpouseNISATable != null)
			{
				CalcDebug.SetDebug(T1Client, T1Spouse, false);
				T1TaxUtil.Copy2ExpandingGroupsAndFlags(
					AClientNISATable,
					ASpouseNISATable,
					new int[] { 0, 1, 2, 3, 4, 5, 6 },
					new int[] { 0 },
					new int[] { });

				if (Recurse)
					CalcDebug.SetDebug(T1Client, T1Spouse, true);
			}
		}

		/// <summary>
		/// Follows the same validation pattern as the NISA table, but here string 1 holds the
		/// description and value 0 holds the code. The spouse table is padded and copied inside the
		/// loop, once per client row.
		/// </summary>
		public static void CalcBusiness_CAISInventoryCodes(T12011Client T1Client, string tableType, TExpandingGroup ClientTable, TExpandingGroup SpouseTable, decimal ClientOwnership, decimal SpouseOwnership, bool Recurse)
		{
			int i, wCode;
			TSingleGroup wClientRow;
			TCAISInventoryItem wCAISInventoryCode;
			int wIndex = 0;

			TLineList wCAISInventoryDescriptionList = T12011CAISAttachments.GetCAISInventoryDescriptionList(tableType, T1Client.GPFormSet);
			TCAISInventoryCodeList wCAISInventoryCodeList = T12011CAISAttachments.GetCAISInventoryCodeList(tableType);
			ISparseStrings wResourceStrings = T1Client.ResourceStrings;

			for (i = 0; i < ClientTable.GroupCount; i++)
			{
				wClientRow = ClientTable[i];

				//Alternate Text
				bool wFoundOnAnotherLanguage = false;
				if ((wClientRow.SF[1] & 64) != 0) //check the altername text first.
				{
					// IndexOf returns a negative index when the text is not in the description
					// list, which leaves wFoundOnAnotherLanguage false.
					wFoundOnAnotherLanguage = (wIndex = wCAISInventoryDescriptionList.IndexOf(wClientRow.PeekS(1))) >= 0;
					if (wFoundOnAnotherLanguage)
					{
						// Debug is off only around the code write, and the Recurse check decides
						// whether it comes back on.
						CalcDebug.SetDebug(T1Client, null, false);
						object o = wCAISInventoryDescriptionList.Objects(wIndex);
						wClientRow[0] = Convert.ToInt32(o);
						if (Recurse)
							CalcDebug.SetDebug(T1Client, null, true);
					}
				}

				wCode = Convert.ToInt32(wClientRow[0]);
				if (wCAISInventoryCodeList.Find(wCode, ref wIndex))
				{
					wCAISInventoryCode = wCAISInventoryCodeList[wIndex];

					//Modified Code
					if (((wClientRow.SF[1] & 64) == 0) || (wFoundOnAnotherLanguage && wCAISInventoryCodeList.LanguageID != T1Client.LanguageID))
					{
						CalcDebug.SetDebug(T1Client, null, false);
						wClientRow.S[1] = wResourceStrings[wCAISInventoryCode.ResourceCode];
						if (Recurse)
							CalcDebug.SetDebug(T1Client, null, true);
					}

					if (wClientRow.S[1].ToLower().CompareTo(wResourceStrings[wCAISInventoryCode.ResourceCode].ToLower()) != 0)
					{
						if (ClientOwnership > 0)
							ClientTable.Client.AddAudit2(T12011Main.adNISANoCode, wClientRow);
						if ((SpouseTable != null) && (SpouseOwnership > 0))
							SpouseTable.Client.AddAudit2(T12011Main.adNISANoCode, SpouseTable[i]);
					}
				}
				else if (wCode > 0)
				{
					if (ClientOwnership > 0)
						ClientTable.Client.AddAudit2(T12011Main.adNISAUnrecognized, wClientRow);
					if ((SpouseTable != null) && (SpouseOwnership > 0) && (SpouseTable.GroupCount > i))
						SpouseTable.Client.AddAudit2(T12011Main.adNISAUnrecognized, SpouseTable[i]);
				}

				// Because this block is inside the row loop, the spouse table is re-padded and
				// fully re-copied after each client row.
				if (SpouseTable != null)
				{
					//works as if we didnt even call this function
					CalcDebug.SetDebug(T1Client, null, false);
					SpouseTable.AddBlankLine(new int[] { 1 }, new int[] { 1 }, new int[] { });
					// The string comparison is exact and case-sensitive. Any table type other than
					// "Crop" copies the second field set, which includes value 1 and value 10 but
					// not values 9 and 12.
					if (tableType == "Crop")
						T1TaxUtil.Copy2ExpandingGroupsAndFlags(ClientTable,
							SpouseTable,
							new int[] { 0, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12 },
							new int[] { 1, 2 },
							new int[] { });
					else
						T1TaxUtil.Copy2ExpandingGroupsAndFlags(ClientTable,
							SpouseTable,
							new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11 },
							new int[] { 1, 2 },
							new int[] { });

					//restore debug
					if (Recurse)
						CalcDebug.SetDebug(T1Client, null, true);
				}
			}
		}

		/// <summary>
		/// Follows the same code and description check as the inventory helper, using Find on the
		/// description list. No debug toggling is done here.
		/// </summary>
		public static void CalcBusiness_CAISOtherCodes(T12011Client T1Client, string tableType, TExpandingGroup ClientTable, TExpandingGroup SpouseTable, decimal ClientOwnership, decimal SpouseOwnership, bool Recurse)
		{
			int i, wCode;
			TSingleGroup wClientRow;
			TNISAItem wCAISGenericCode;
			int wIndex = 0;

			TLineList wCAISGenericDescriptionList = T12011Attachments.GetCAISOtherDescriptionList(T1Client.GPFormSet, tableType);
			TNISACodeList wCAISGenericCodeList = T12011Attachments.GetCAISOtherCodeList(tableType);
			ISparseStrings wResourceStrings = T1Client.ResourceStrings;

			for (i = 0; i < ClientTable.GroupCount; i++)
			{
				wClientRow = ClientTable[i];

				//Alternate Text
				bool wFoundOnAnotherLanguage = false;
				if ((wClientRow.SF[1] & 64) != 0) //check the altername text first.
				{
					wFoundOnAnotherLanguage = wCAISGenericDescriptionList.Find(wClientRow.PeekS(1), ref wIndex);
					if (wFoundOnAnotherLanguage)
						wClientRow[0] = Convert.ToInt32(wCAISGenericDescriptionList.Objects(wIndex));
				}

				wCode = Convert.ToInt32(wClientRow[0]);
				if (wCAISGenericCodeList.Find(wCode, ref wIndex))
				{
					wCAISGenericCode = wCAISGenericCodeList[wIndex];

					//Modified Code
					if (((wClientRow.SF[1] & 64) == 0) || (wFoundOnAnotherLanguage && wCAISGenericCodeList.LanguageID != T1Client.LanguageID))
						wClientRow.S[1] = wResourceStrings[wCAISGenericCode.ResourceCode];

					// Both the client and spouse no-code audits are raised on T1Client, not on
					// each table's own client.
					if (wClientRow.S[1].ToLower().CompareTo(wResourceStrings[wCAISGenericCode.ResourceCode].ToLower()) != 0)
					{
						if (ClientOwnership > 0)
							T1Client.AddAudit2(T12011Main.adNISANoCode, wClientRow);
						if ((SpouseTable != null) && (SpouseOwnership > 0) && (SpouseTable.GroupCount > i))
							T1Client.AddAudit2(T12011Main.adNISANoCode, SpouseTable[i]);
					}
				}
				else if (wCode > 0)
				{
					if (ClientOwnership > 0)
						ClientTable.Client.AddAudit2(T12011Main.adNISAUnrecognized, wClientRow);
					if ((SpouseTable != null) && (SpouseOwnership > 0) && (SpouseTable.GroupCount > i))
						SpouseTable.Client.AddAudit2(T12011Main.adNISAUnrecognized, SpouseTable[i]);
				}

				// The spouse side gets a blank row and a copy of values 0, 2 and 3 and string 1 on
				// every pass through the loop.
				if (SpouseTable != null)
				{
					SpouseTable.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 }, new int[] { });
					T1TaxUtil.Copy2ExpandingGroupsAndFlags(ClientTable,
						SpouseTable,
						new int[] { 0, 2, 3 },
						new int[] { 1 },
						new int[] { });
				}
			}
		}

		/// <summary>
		/// Returns 1 when CopyNumber is the first T1164 copy whose first owner row has R[0] above
		/// zero. For example, with owners on copies 1 and 2, copy 1 gives 1 and copy 2 gives 0.
		/// </summary>
		public static int CalcBusiness_CalcT1164_IsThisTheFirstFarm(T12011Client T1Client, T12011Client T1Spouse, int CopyNumber)
		{
			//first go through and find if there are any T1164Owners
			int wClientT1163First = -1;
			for (int i = 0; i < T1Client.T1164.CopyCount; i++)
			{
				if (T1Client.T1164Owners[i][0].R[0] > 0 && wClientT1163First == -1)
				{
					wClientT1163First = i;
					break;
				}
			}
			//compare the current copy to the one that was first
			if (wClientT1163First == CopyNumber)
				return 1;
			else
			{
				// With no spouse and exactly one T1164 copy, the result is 1 whatever the
				// ownership check found.
				if (T1Spouse == null)
				{
					if ((T1Client.T1164.CopyCount - 1) == 0) //i-1 becuase main family forms start at 1 not 0
						return 1;
				}
			}
			return 0;
		}

		//sum the values in Column C for the Business
		public static decimal CalcBusiness_SumCAISLinks(TSingleGroup ABusiness, decimal Ownership, TMultiSingle AutoGroup, TMultiExpanding AllocationGroup, ref decimal AutoLease)
		{
			// AutoLease is reset at the start, so any value the caller passed in is discarded.
			// With zero auto copies, both results are 0.
			decimal wReturnValue = 0;
			AutoLease = 0;

			for (int i = 0; i < AutoGroup.CopyCount; i++)
			{
				TSingleGroup wLink3 = AutoGroup[i];
				// Each auto copy is matched to the business row linked to the allocation copy at
				// the same index. A copy counts only if that row exists, its byte 0 equals 1, and
				// the auto's value 0 is above zero.
				TSingleGroup wAllocationRow3 = ABusiness.FindLinkSingle(AllocationGroup[i]);

				if ((wAllocationRow3 != null) && (wAllocationRow3.B[0] == 1) && (wLink3[0] > 0))
					wReturnValue += wAllocationRow3[2];

				// Each lease term sends field 25 or field 9 through CMulDiv with the auto's values
				// 0 and 1, then through CMulDiv with allocation value 0 and 100. It is passed
				// through CDollar before being added.
				if ((wAllocationRow3 != null) && (wAllocationRow3.B[0] == 1) && (wLink3[0] > 0))
					AutoLease = AutoLease + MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CMulDiv(AutoGroup[i][25], AutoGroup[i][0], AutoGroup[i][1]), wAllocationRow3[0], 100))
									+    MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CMulDiv(AutoGroup[i][9],  AutoGroup[i][0], AutoGroup[i][1]), wAllocationRow3[0], 100));
			}
			return wReturnValue;
		}

		/// <summary>
		/// Does nothing when there is no unchanged T1163. Otherwise it shares bytes 10, 12, 14 and
		/// 16 to 21, values 4 to 6, and strings 14 to 16 at matching indexes.
		/// </summary>
		public static void CalcBusiness_CalcT1164_ShareT1163(TSingleGroup ChangedT1163, TSingleGroup UnChangedT1163, TExpandingGroup ChangedT1164Owners)
		{
			if (UnChangedT1163 != null)
			{
				StructUtil.Share2Bytes(ChangedT1163, 10, UnChangedT1163, 10);
				StructUtil.Share2Bytes(ChangedT1163, 12, UnChangedT1163, 12);
				StructUtil.Share2Values(ChangedT1163, 4, UnChangedT1163, 4);
				StructUtil.Share2Values(ChangedT1163, 5, UnChangedT1163, 5);
				StructUtil.Share2Values(ChangedT1163, 6, UnChangedT1163, 6);
				StructUtil.Share2Bytes(ChangedT1163, 14, UnChangedT1163, 14);
				StructUtil.Share2Bytes(ChangedT1163, 16, UnChangedT1163, 16);
				StructUtil.Share2Bytes(ChangedT1163, 17, UnChangedT1163, 17);
				StructUtil.Share2Bytes(ChangedT1163, 18, UnChangedT1163, 18);
				StructUtil.Share2Bytes(ChangedT1163, 19, UnChangedT1163, 19);
				StructUtil.Share2Bytes(ChangedT1163, 20, UnChangedT1163, 20);
				StructUtil.Share2Bytes(ChangedT1163, 21, UnChangedT1163, 21);
				StructUtil.Share2Strings(ChangedT1163, 14, UnChangedT1163, 14);
				StructUtil.Share2Strings(ChangedT1163, 15, UnChangedT1163, 15);
				StructUtil.Share2Strings(ChangedT1163, 16, UnChangedT1163, 16);
			}
		}
		#endregion
    }
}
