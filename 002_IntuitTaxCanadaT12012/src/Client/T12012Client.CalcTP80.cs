/*
 * Fills one copy of a TP-80 business statement for a client and, when Unchanged is given, the
 * spouse's matching copy, mostly from that copy's T2125, linked RL-1 or RL-15 slips and the copy's
 * subtables. CalcTP1Business_CalcTP_80 works down the form: income lines, expense lines, auto and
 * capital cost amounts, the totals built from them, then per-spouse personal sections, printing
 * flags, TP-80.1 and T1086. Nearly every assignment passes both spouses' forms to a StructUtil or
 * T1TaxUtil Spouse/Share helper, so the two copies are kept together. Totals are built in order,
 * so later fields read earlier ones. CalcTP1Business_ShareOtherIncomeOrExpenses copies a table's
 * rows into a linked table, scaling each amount by a rate.
 */
using System;
using System.Xml.Serialization;

using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Client;

using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Changed is the return the call works on and Unchanged, when not null, the spouse's
		/// return. Every unchanged* local stays null without Unchanged. The code also indexes
		/// unchangedTp80Owners[0] and unchangedTp80Client when Unchanged is set, so both owner
		/// tables are expected to hold at least one row.
		/// </summary>
		public static void CalcTP1Business_CalcTP_80(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client Unchanged, int ACopyNo)
		{
			TSingleGroup tp80;
			TSingleGroup tp80Client;
			TSingleGroup unchangedTp80;
			TSingleGroup t2125;
			TSingleGroup unchangedTp80Client;
			TExpandingGroup tp80Owners;
			TExpandingGroup unchangedTp80Owners;
			TExpandingGroup t2125Table;
			TExpandingGroup tp801086Recipients;
			TExpandingGroup unchangedTp801086Recipients;
			TExpandingGroup tp80Table;
			TExpandingGroup tp80OtherIncome;
			decimal terminalLoss;
			decimal recapture;
			decimal autoPersonalUse;
            // num3 starts at zero because CalcCEC adds into it through ref. It is later reset and
            // reused for the auto total.
            decimal num3 = 0m;
			decimal classRecapture;
			decimal classTerminalLoss;
			int ownerRow;
			int i;
			double yearFraction;
			bool flag;
			bool flag1;
			TSingleGroup rl15Slip;
			int ownersWithShare;
			int changedPercentField = 0;
			int unchangedPercentField = 0;

			tp80 = Changed.TP_80[ACopyNo];
			t2125 = Changed.T2125[ACopyNo];
			tp80Client = Changed.TP_80Client[ACopyNo];
			tp80Owners = Changed.TP_80Owners[ACopyNo];
			tp801086Recipients = Changed.TP_801086RecipientTable[ACopyNo];
			tp80Table = Changed.TP_80Auto[ACopyNo];
			if (Unchanged != null)
			{
				unchangedTp80 = Unchanged.TP_80[ACopyNo];
				unchangedTp80Client = Unchanged.TP_80Client[ACopyNo];
				unchangedTp80Owners = Unchanged.TP_80Owners[ACopyNo];
				unchangedTp801086Recipients = Unchanged.TP_801086RecipientTable[ACopyNo];
			}
			else
			{
				unchangedTp80 = null;
				unchangedTp80Client = null;
				unchangedTp80Owners = null;
				unchangedTp801086Recipients = null;
			}
			// These two field numbers go to CalcTP_80_PersonalTP_80 as a pair, in reverse order
			// for the spouse. They swap only when the RL-15 slip is found through the spouse's
			// form, so the slip's holder keeps one and the other spouse the other.
			changedPercentField = 47;
			unchangedPercentField = 46;
			// Byte 6 set to 1 takes the path where income comes from an RL-15 slip. The Changed
			// form's link is tried first, then the spouse's.
			if (tp80.B[6] == 1)
			{
				rl15Slip = tp80.FindLinkSingle(Changed.RL15Table);
				if (rl15Slip == null && unchangedTp80 != null)
				{
					rl15Slip = unchangedTp80.FindLinkSingle(Unchanged.RL15Table);
					changedPercentField = 46;
					unchangedPercentField = 47;
				}
				if (rl15Slip == null)
				{
					// No slip on either form: byte 6 is passed the value 2, and rl15Slip stays
					// null, so later steps take the no-slip branches.
					StructUtil.Spouse2Bytes(tp80, unchangedTp80, 6, 2);
				}
			}
			else
			{
				rl15Slip = null;
			}
			T12012Client.CalcTP1Business_CalcTP_80_TransferTP_80Info(tp80, unchangedTp80, t2125, rl15Slip);
			// Byte 5 is derived from the owner rows. Row 0 at 0 or 100 gives 1. Otherwise any
			// later row (index 1 up) with a positive share gives 2, and none gives 3. Shares 50
			// and 50 count one owner and give 2. A lone row at 60 runs no loop pass and gives 3.
			if (tp80Owners.GroupCount > 0)
			{
				if (tp80Owners[0].R[0] == decimal.Zero || tp80Owners[0].R[0] == 100m)
				{
					StructUtil.Spouse2Bytes(tp80, unchangedTp80, 5, 1);
				}
				else
				{
					ownersWithShare = 0;
					for (ownerRow = tp80Owners.GroupCount - 1; ownerRow >= 1; ownerRow--)
					{
						if (tp80Owners[ownerRow].R[0] > decimal.Zero)
						{
							ownersWithShare++;
						}
					}
					if (ownersWithShare <= 0)
					{
						StructUtil.Spouse2Bytes(tp80, unchangedTp80, 5, 3);
					}
					else
					{
						StructUtil.Spouse2Bytes(tp80, unchangedTp80, 5, 2);
					}
				}
			}
			if (tp80.B[6] == 0)
			{
				if (tp80.B[0] >= 3)
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, 11, t2125[66]);
				}
				else
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, 11, t2125.NCSum(new int[] { 5, 11 }));
				}
			}
			else if (rl15Slip == null)
			{
				StructUtil.Spouse2Values(tp80, unchangedTp80, 11, decimal.Zero);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 4, decimal.Zero);
			}
			else
			{
				StructUtil.Spouse2Values(tp80, unchangedTp80, 11, rl15Slip[13]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 4, tp80[11]);
			}
			if (tp80.B[6] == 0)
			{
				if (tp80.B[0] == 3)
				{
					if (unchangedTp80 != null)
					{
						StructUtil.Spouse2Values(tp80, unchangedTp80, 12, tp80.SumLinks(Changed.RL1Table, new int[] { 19 }) + unchangedTp80.SumLinks(Changed.RL1Table, new int[] { 19 }));
					}
					else
					{
						StructUtil.Spouse2Values(tp80, unchangedTp80, 12, tp80.SumLinks(Changed.RL1Table, new int[] { 19 }));
					}
				}
				else if (tp80.B[0] != 2)
				{
					if (unchangedTp80 != null)
					{
						StructUtil.Spouse2Values(tp80, unchangedTp80, 12, tp80.SumLinks(Changed.RL1Table, new int[] { 23 }) + unchangedTp80.SumLinks(Changed.RL1Table, new int[] { 23 }));
					}
					else
					{
						StructUtil.Spouse2Values(tp80, unchangedTp80, 12, tp80.SumLinks(Changed.RL1Table, new int[] { 23 }));
					}
				}
				else if (unchangedTp80 != null)
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, 12, tp80.SumLinks(Changed.RL1Table, new int[] { 18 }) + unchangedTp80.SumLinks(Changed.RL1Table, new int[] { 18 }));
				}
				else
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, 12, tp80.SumLinks(Changed.RL1Table, new int[] { 18 }));
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 4, tp80[11] + tp80[12]);
				if (tp80.B[0] >= 3)
				{
					tp80.AndOrRFList(new int[] { 13, 16, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					if (unchangedTp80 != null)
					{
						unchangedTp80.AndOrRFList(new int[] { 13, 16, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					}
					StructUtil.Spouse2Values(tp80, unchangedTp80, 13, t2125[68]);
					StructUtil.Spouse2Values(tp80, unchangedTp80, 16, t2125[71]);
					StructUtil.Spouse2Values(tp80, unchangedTp80, 52, t2125[67]);
					// Flag bit 2 of field 51 is read before the next call clears bits 1 and 2,
					// because the call would lose it. When the bit was set, field 51 is cleared on
					// both forms. Otherwise it is shared between the spouses.
					if (((int)tp80.RF[51] & 2) != 2)
					{
						flag = false;
					}
					else
					{
						flag = true;
					}
					tp80.AndOrRFList(new int[] { 51 }, ~(FieldFlags)3, (FieldFlags)0);
					if (unchangedTp80 != null)
					{
						unchangedTp80.AndOrRFList(new int[] { 51 }, ~(FieldFlags)3, (FieldFlags)0);
					}
					if (!flag)
					{
						T1TaxUtil.SpouseShare2Values(tp80, 51, unchangedTp80, 51);
					}
					else
					{
						tp80.ClearReals(new int[] { 51 });
						if (unchangedTp80 != null)
						{
							unchangedTp80.ClearReals(new int[] { 51 });
						}
					}
				}
				else
				{
					tp80.AndOrRFList(new int[] { 51, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					if (unchangedTp80 != null)
					{
						unchangedTp80.AndOrRFList(new int[] { 51, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					}
					StructUtil.Spouse2Values(tp80, unchangedTp80, 51, t2125[7]);
					StructUtil.Spouse2Values(tp80, unchangedTp80, 52, t2125[6]);
					// Same pattern as field 51 above, with field 13's flag bit 2 deciding for both
					// 13 and 16.
					if (((int)tp80.RF[13] & 2) != 2)
					{
						flag1 = false;
					}
					else
					{
						flag1 = true;
					}
					tp80.AndOrRFList(new int[] { 13, 16 }, ~(FieldFlags)3, (FieldFlags)0);
					if (unchangedTp80 != null)
					{
						unchangedTp80.AndOrRFList(new int[] { 13, 16 }, ~(FieldFlags)3, (FieldFlags)0);
					}
					if (!flag1)
					{
						T1TaxUtil.SpouseShare2Values(tp80, 13, unchangedTp80, 13);
						T1TaxUtil.SpouseShare2Values(tp80, 16, unchangedTp80, 16);
					}
					else
					{
						tp80.ClearReals(new int[] { 13, 16 });
						if (unchangedTp80 != null)
						{
							unchangedTp80.ClearReals(new int[] { 13, 16 });
						}
					}
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 14, tp80.NCSum(new int[] { 13, 51, 52 }));
				StructUtil.Spouse2Values(tp80, unchangedTp80, 15, MathUtil.CFindPos(tp80[4] - tp80[14]));
				StructUtil.Spouse2Values(tp80, unchangedTp80, 17, t2125[10]);
				// Year fraction is T2125 field 2 minus field 1 plus one, over 365, bounded by 0
				// and 1 through EFindMinMax. Field 1 at 100 and field 2 at 281 give 182/365, about
				// 0.499.
				yearFraction = MathUtil.EFindMinMax(Convert.ToDouble((t2125[2] - t2125[1] + decimal.One)) / 365, 0, 1);
				terminalLoss = decimal.Zero;
				recapture = decimal.Zero;
				if (Unchanged == null)
				{
					// Both calls add into terminalLoss and recapture through ref, so these hold the combined
					// total for both spouses. recapture goes to field 18 and terminalLoss to field 49.
					autoPersonalUse = T12012Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, null, t2125, Changed.TP_80CCA[ACopyNo], null, ref terminalLoss, ref recapture, true);
				}
				else
				{
					// With a spouse, each return is processed as primary in turn, and both results
					// are added together.
					autoPersonalUse = T12012Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, Unchanged, t2125, Changed.TP_80CCA[ACopyNo], Unchanged.TP_80CCA[ACopyNo], ref terminalLoss, ref recapture, true) + T12012Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Unchanged, Changed, Unchanged.T2125[ACopyNo], Unchanged.TP_80CCA[ACopyNo], Changed.TP_80CCA[ACopyNo], ref terminalLoss, ref recapture, true);
				}
				if (Unchanged == null)
				{
					T12012Client.CalcTP1Business_CalcCEC(Changed.TP_80CEC[ACopyNo], Changed.TP_80CECClient[ACopyNo], null, null, Changed.T2125CEC[ACopyNo], Changed.T2125CECClient[ACopyNo], null, null, tp80Owners[0].R[0], decimal.Zero, tp80[1], (t2125.B[0] == 1), yearFraction, ref num3);
				}
				else
				{
					T12012Client.CalcTP1Business_CalcCEC(Changed.TP_80CEC[ACopyNo], Changed.TP_80CECClient[ACopyNo], Unchanged.TP_80CEC[ACopyNo], Unchanged.TP_80CECClient[ACopyNo], Changed.T2125CEC[ACopyNo], Changed.T2125CECClient[ACopyNo], Unchanged.T2125CEC[ACopyNo], Unchanged.T2125CECClient[ACopyNo], tp80Owners[0].R[0], unchangedTp80Owners[0].R[0], tp80[1], (t2125.B[0] == 1), yearFraction, ref num3);
				}
				T12012Client.CalcTP1Business_CalcTP_80_DoTP_80CCA(T1Client, T1Spouse, Changed, Unchanged, tp80, unchangedTp80, tp80Owners, unchangedTp80Owners, yearFraction, autoPersonalUse, ACopyNo);
				classRecapture = Changed.T2125CCAClass[ACopyNo].SumSlips(35);
				classTerminalLoss = Changed.T2125CCAClass[ACopyNo].SumSlips(36);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 18, num3 + classRecapture + recapture);
				if (t2125.B[4] != 1)
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, 56, t2125[84]);
				}
				else
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, 56, t2125[85]);
				}
				t2125Table = Changed.T2125OtherIncomeTable[ACopyNo];
				tp80OtherIncome = Changed.TP_80OtherIncomeTable[ACopyNo];
				// Other income rows are linked and copied from T2125 into the TP-80 table and then
				// copied to the spouse's table, so both show the same rows.
				T1TaxUtil.LinkAndCopyTables(t2125Table, tp80OtherIncome, new int[1], new int[1], new int[0]);
				if (Unchanged != null)
				{
					StructUtil.Copy2ExpandingGroups(tp80OtherIncome, Unchanged.TP_80OtherIncomeTable[ACopyNo], new int[1], new int[1], new int[0]);
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 19, tp80OtherIncome.SumSlips(0) + tp80[56]);
				// Description 24 is the row's own text and flags for a single row, the
				// Miscellaneous resource string for two or more rows, and empty for none.
				if (tp80OtherIncome.GroupCount != 1)
				{
					if (tp80OtherIncome.GroupCount <= 1)
					{
						StructUtil.Spouse2Strings(tp80, unchangedTp80, 24, string.Empty, FieldFlags._ConditionalSave);
					}
					else
					{
						StructUtil.Spouse2Strings(tp80, unchangedTp80, 24, Changed.ResourceStrings[T12012Main.mstMiscellaneous], FieldFlags._ConditionalSave);
					}
				}
				else
				{
					StructUtil.Spouse2Strings(tp80, unchangedTp80, 24, tp80OtherIncome[0].S[0], tp80OtherIncome[0].SF[0]);
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 20, tp80.Sum(15, 19));
				StructUtil.Spouse2Values(tp80, unchangedTp80, 21, t2125[13]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 22, t2125[14]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 23, t2125[15]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 24, t2125[16]);
				T1TaxUtil.SpouseShare2Strings(tp80, 25, unchangedTp80, 25);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 25, t2125[17]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, T12012Client.TPF1YStringLengthMax, tp80.Sum(21, 25));
				StructUtil.Spouse2Values(tp80, unchangedTp80, 27, t2125[19]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 28, MathUtil.CFindPos(tp80[T12012Client.TPF1YStringLengthMax] - tp80[27]));
				StructUtil.Spouse2Values(tp80, unchangedTp80, 29, tp80[20] - tp80[28]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 30, tp80[29]);
				for (i = 31; i <= 32; i++)
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, i, t2125[i - 9]);
				}
				// Field 7 gets flag 4 and is zeroed unless one spouse holds a 100 share. A 50/50
				// split zeroes it, while a single owner at 100 keeps its value and flag 4 is
				// cleared.
				if (tp80Owners[0].R[0] != 100m && (Unchanged == null || unchangedTp80Owners[0].R[0] != 100m))
				{
					tp80.AndOrRF(7, ~(FieldFlags)0, (FieldFlags)4);
					tp80[7] = decimal.Zero;
					if (Unchanged != null)
					{
						unchangedTp80.AndOrRF(7, ~(FieldFlags)0, (FieldFlags)4);
						unchangedTp80[7] = decimal.Zero;
					}
				}
				else
				{
					tp80.AndOrRF(7, ~(FieldFlags)4, (FieldFlags)0);
					if (Unchanged != null)
					{
						unchangedTp80.AndOrRF(7, ~(FieldFlags)4, (FieldFlags)0);
					}
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 33, MathUtil.CFindPos(t2125[24] - tp80[7]));
				for (i = 54; i <= 55; i++)
				{
					StructUtil.Spouse2Values(tp80, unchangedTp80, i, t2125[i - 29]);
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 34, t2125[27]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 35, t2125[28]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 36, t2125[29]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 37, t2125[30]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 38, t2125[31]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 80, t2125[64]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 39, MathUtil.CDollar(tp80[38] * T12012Client.TaxConstants.TP80MealsRate + tp80[80] * T12012Client.TaxConstants.TP80MealsRateTruckers));
				T12012Client.CalcTP1Business_CalcBusinessAuto(Changed, t2125, tp80Table);
				// The spouse's auto table is computed only when the spouse's owner share is above
				// zero.
				if (Unchanged != null && unchangedTp80Owners[0].R[0] > decimal.Zero)
				{
					T12012Client.CalcTP1Business_CalcBusinessAuto(Unchanged, Unchanged.T2125[ACopyNo], Unchanged.TP_80Auto[ACopyNo]);
				}
				num3 = decimal.Zero;
				for (i = 0; i < tp80Table.GroupCount; i++)
				{
					if (tp80Table[i].B[0] == 1)
					{
						num3 += tp80Table[i].R[21];
					}
				}
				if (Unchanged != null)
				{
					for (i = 0; i < Unchanged.TP_80Auto[ACopyNo].GroupCount; i++)
					{
						if (Unchanged.TP_80Auto[ACopyNo][i].B[0] == 1)
						{
							num3 += Unchanged.TP_80Auto[ACopyNo][i].R[21];
						}
					}
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 40, t2125[54] + num3);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 41, t2125[34]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 53, t2125[57]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 50, t2125[35]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 42, t2125[36]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 46, t2125[37]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 43, t2125[38]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 44, t2125[39]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 47, t2125[41]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 45, t2125[40]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 49, classTerminalLoss + terminalLoss);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 60, Changed.TP_80CEC[ACopyNo][7]);
				StructUtil.Spouse2Values(tp80, unchangedTp80, 70, t2125[47]);
				t2125Table = Changed.T2125OtherExpenses[ACopyNo];
				tp80Table = Changed.TP_80OtherExpensesTable[ACopyNo];
				T1TaxUtil.LinkAndCopyTables(t2125Table, tp80Table, new int[1], new int[1], new int[0]);
				if (Unchanged != null)
				{
					StructUtil.Copy2ExpandingGroups(tp80Table, Unchanged.TP_80OtherExpensesTable[ACopyNo], new int[1], new int[1], new int[0]);
				}
				StructUtil.Spouse2Values(tp80, unchangedTp80, 61, tp80Table.SumSlips(0) + tp80.NCSum(new int[] { 70 }));
				if (tp80Table.GroupCount != 1)
				{
					if (tp80Table.GroupCount <= 1)
					{
						StructUtil.Spouse2Strings(tp80, unchangedTp80, T12012Client.TPF1YStringLengthMax, string.Empty, FieldFlags._ConditionalSave);
					}
					else
					{
						StructUtil.Spouse2Strings(tp80, unchangedTp80, T12012Client.TPF1YStringLengthMax, Changed.ResourceStrings[T12012Main.mstMiscellaneous], FieldFlags._ConditionalSave);
					}
				}
				else
				{
					StructUtil.Spouse2Strings(tp80, unchangedTp80, T12012Client.TPF1YStringLengthMax, tp80Table[0].S[0], tp80Table[0].SF[0]);
				}
			}
			else
			{
				// On the RL-15 path only the business auto table is computed.
				T12012Client.CalcTP1Business_CalcBusinessAuto(Changed, t2125, tp80Table);
			}
			StructUtil.Spouse2Values(tp80, unchangedTp80, 2, tp80.NCSum(new int[] { 11, 12 }));
			// flag is reused: it is true when bit 1 of field 0's flags in owner row 0 is set on
			// either spouse's table.
			if (((int)tp80Owners[0].RF[0] & 1) != 1 && (unchangedTp80Owners == null || ((int)unchangedTp80Owners[0].RF[0] & 1) != 1))
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			if (unchangedTp80Client != null)
			{
				StructUtil.Share2Bytes(tp80Client, 0, unchangedTp80Client, 0);
			}
			T1TaxUtil.SpouseShare2Strings(tp80, 33, unchangedTp80, 33);
			T12012Client.CalcTP1Business_CalcTP_80_PersonalTP_80(Changed, tp80, tp80Client, rl15Slip, tp80Owners, ACopyNo, flag, changedPercentField, unchangedPercentField);
			T1TaxUtil.AssetListPrintCondition(Changed.TP_80AssetListPrint[ACopyNo], Changed.TP_80AssetList[ACopyNo]);
			if (Unchanged != null)
			{
				T12012Client.CalcTP1Business_CalcTP_80_PersonalTP_80(Unchanged, unchangedTp80, unchangedTp80Client, rl15Slip, unchangedTp80Owners, ACopyNo, flag, unchangedPercentField, changedPercentField);
				T1TaxUtil.AssetListPrintCondition(Unchanged.TP_80AssetListPrint[ACopyNo], Unchanged.TP_80AssetList[ACopyNo]);
			}
			tp80.B[4] = Convert.ToByte((Changed.TP1Calc.B[2] <= 0 || tp80Owners[0].R[0] <= decimal.Zero ? false : tp80[20] != decimal.Zero || tp80Client[20] != decimal.Zero));
			if (Unchanged != null)
			{
				unchangedTp80.B[4] = Convert.ToByte((Changed.TP1Calc.B[2] <= 0 || unchangedTp80Owners[0].R[0] <= decimal.Zero ? false : unchangedTp80[20] != decimal.Zero || unchangedTp80Client[20] != decimal.Zero));
			}
			T1TaxUtil.CopyPrintedOwnersTable(Changed.TP_80OwnersPrinting[ACopyNo], tp80Owners);
			if (Unchanged != null)
			{
				T1TaxUtil.CopyPrintedOwnersTable(Unchanged.TP_80OwnersPrinting[ACopyNo], unchangedTp80Owners);
			}
			// RL-15 statements end here, and only the other path goes on to TP-80.1 and T1086.
			if (tp80.B[6] != 0)
			{
				return;
			}
			T12012Client.CalcTP1Business_CalcTP_801(Changed, tp80.S[1], tp80, Changed.T2125Client[ACopyNo], Changed.TP_801[ACopyNo], tp80.B[2], tp80[0], tp80[1], tp80Client[20], (tp80.B[1] == 1 ? true : false));
			if (Unchanged != null)
			{
				T12012Client.CalcTP1Business_CalcTP_801(Unchanged, unchangedTp80.S[1], unchangedTp80, Unchanged.T2125Client[ACopyNo], Unchanged.TP_801[ACopyNo], unchangedTp80.B[2], unchangedTp80[0], unchangedTp80[1], unchangedTp80Client[20], (unchangedTp80.B[1] == 1 ? true : false));
			}
			// With a spouse, the recipients table is shared between both returns. Alone, the table
			// gets a blank line instead.
			if (Unchanged != null)
			{
				StructUtil.Share2ExpandingGroups(tp801086Recipients, unchangedTp801086Recipients, new int[1], new int[] { 0, 1, 2, 3, 4 }, new int[0]);
			}
			else
			{
				tp801086Recipients.AddBlankLine(new int[1], new int[] { 0, 1, 2, 3, 4 }, new int[0]);
			}
			// The two address-style arguments join string fields 4 and 5, and 6 and 7, with one
			// space, trimming the second part.
			T12012Client.CalcTP1Business_DoT1086(Changed, Changed.TP_801086[ACopyNo], tp801086Recipients, tp80Owners, tp80[0], tp80[1], tp80Client.S[2], tp80.S[11], tp80.S[3], string.Concat(tp80.S[4], " ", tp80.S[5].Trim()), string.Concat(tp80.S[6], " ", tp80.S[7].Trim()), tp80.S[8]);
			if (Unchanged != null)
			{
				T12012Client.CalcTP1Business_DoT1086(Unchanged, Unchanged.TP_801086[ACopyNo], unchangedTp801086Recipients, unchangedTp80Owners, unchangedTp80[0], unchangedTp80[1], unchangedTp80Client.S[2], unchangedTp80.S[11], unchangedTp80.S[3], string.Concat(unchangedTp80.S[4], " ", unchangedTp80.S[5].Trim()), string.Concat(unchangedTp80.S[6], " ", unchangedTp80.S[7].Trim()), unchangedTp80.S[8]);
			}
		}

		/// <summary>
		/// Links each Source row except the last into Dest, copying its text and amount and setting
		/// field 1 to the amount times Rate through CDollar. The last Source row is never copied,
		/// so tables with zero or one row give no links. Dest rows left without a link are then
		/// removed. An amount of 1000 at Rate 0.5 gives CDollar(500).
		/// </summary>
		public static void CalcTP1Business_ShareOtherIncomeOrExpenses(TExpandingGroup Source, TExpandingGroup Dest, decimal Rate)
		{
			int numSource = 0;
			for (numSource = 0; numSource <= Source.GroupCount - 2; numSource++)
			{
				TSingleGroup item = Source[numSource];
				TSingleGroup item1 = T1TaxUtil.CreateLink(item, Dest);
				item1.S[0] = item.S[0];
				item1[0] = item[0];
				// Reads the amount just copied into the linked row, so field 0 has to be assigned
				// first.
				item1.AssignR(1, item, 1, MathUtil.CDollar(item1[0] * Rate));
			}
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { Source }, Dest);
		}
	}
}
