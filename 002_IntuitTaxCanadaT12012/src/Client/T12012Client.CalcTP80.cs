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
		/// Builds this copy of TP_80 from the T2125 of Changed. When Unchanged is not null, it also
		/// fills the matching groups of the other spouse. Every spouse-side group is null when
		/// Unchanged is null, which is why each access to them is guarded.
		/// </summary>
		public static void CalcTP1Business_CalcTP_80(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client Unchanged, int ACopyNo)
		{
			TSingleGroup tSingleGroup;
			TSingleGroup tSingleGroup1;
			TSingleGroup tSingleGroup2;
			TSingleGroup tSingleGroup3;
			TSingleGroup tSingleGroup4;
			TExpandingGroup tExpandingGroup;
			TExpandingGroup tExpandingGroup1;
			TExpandingGroup tExpandingGroup2;
			TExpandingGroup tExpandingGroup3;
			TExpandingGroup tExpandingGroup4;
			TExpandingGroup tExpandingGroup5;
			TExpandingGroup tExpandingGroup6;
			decimal num;
			decimal num1;
			decimal num2;
            decimal num3 = 0m;
			decimal num4;
			decimal num5;
			int num6;
			int num7;
			double num8;
			bool flag;
			bool flag1;
			TSingleGroup tSingleGroup5;
			int num9;
			int num10 = 0;
			int num11 = 0;

			tSingleGroup = Changed.TP_80[ACopyNo];
			tSingleGroup3 = Changed.T2125[ACopyNo];
			tSingleGroup1 = Changed.TP_80Client[ACopyNo];
			tExpandingGroup = Changed.TP_80Owners[ACopyNo];
			tExpandingGroup3 = Changed.TP_801086RecipientTable[ACopyNo];
			tExpandingGroup5 = Changed.TP_80Auto[ACopyNo];
			if (Unchanged != null)
			{
				tSingleGroup2 = Unchanged.TP_80[ACopyNo];
				tSingleGroup4 = Unchanged.TP_80Client[ACopyNo];
				tExpandingGroup1 = Unchanged.TP_80Owners[ACopyNo];
				tExpandingGroup4 = Unchanged.TP_801086RecipientTable[ACopyNo];
			}
			else
			{
				tSingleGroup2 = null;
				tSingleGroup4 = null;
				tExpandingGroup1 = null;
				tExpandingGroup4 = null;
			}
			num10 = 47;
			num11 = 46;
			if (tSingleGroup.B[6] == 1)
			{
				tSingleGroup5 = tSingleGroup.FindLinkSingle(Changed.RL15Table);
				if (tSingleGroup5 == null && tSingleGroup2 != null)
				{
					tSingleGroup5 = tSingleGroup2.FindLinkSingle(Unchanged.RL15Table);
					num10 = 46;
					num11 = 47;
				}
				if (tSingleGroup5 == null)
				{
					StructUtil.Spouse2Bytes(tSingleGroup, tSingleGroup2, 6, 2);
				}
			}
			else
			{
				tSingleGroup5 = null;
			}
			T12012Client.CalcTP1Business_CalcTP_80_TransferTP_80Info(tSingleGroup, tSingleGroup2, tSingleGroup3, tSingleGroup5);
			if (tExpandingGroup.GroupCount > 0)
			{
				// If the first owner row shows 0 or 100, byte 5 is set to 1. Otherwise it is set
				// to 2 when any later owner row has a positive share, and to 3 when none does.
				if (tExpandingGroup[0].R[0] == decimal.Zero || tExpandingGroup[0].R[0] == 100m)
				{
					StructUtil.Spouse2Bytes(tSingleGroup, tSingleGroup2, 5, 1);
				}
				else
				{
					num9 = 0;
					// Row 0 is skipped because its share is tested separately above.
					for (num6 = tExpandingGroup.GroupCount - 1; num6 >= 1; num6--)
					{
						if (tExpandingGroup[num6].R[0] > decimal.Zero)
						{
							num9++;
						}
					}
					if (num9 <= 0)
					{
						StructUtil.Spouse2Bytes(tSingleGroup, tSingleGroup2, 5, 3);
					}
					else
					{
						StructUtil.Spouse2Bytes(tSingleGroup, tSingleGroup2, 5, 2);
					}
				}
			}
			if (tSingleGroup.B[6] == 0)
			{
				// When B[0] is 3 or more, field 11 comes from T2125 field 66. Otherwise it is the
				// sum of T2125 fields 5 and 11.
				if (tSingleGroup.B[0] >= 3)
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 11, tSingleGroup3[66]);
				}
				else
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 11, tSingleGroup3.NCSum(new int[] { 5, 11 }));
				}
			}
			else if (tSingleGroup5 == null)
			{
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 11, decimal.Zero);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 4, decimal.Zero);
			}
			else
			{
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 11, tSingleGroup5[13]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 4, tSingleGroup[11]);
			}
			if (tSingleGroup.B[6] == 0)
			{
				// Field 12 is summed from the linked RL1 slips of both spouses. The box index
				// depends on B[0]: 19 when it is 3, 18 when it is 2, and 23 for any other value.
				if (tSingleGroup.B[0] == 3)
				{
					if (tSingleGroup2 != null)
					{
						StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 12, tSingleGroup.SumLinks(Changed.RL1Table, new int[] { 19 }) + tSingleGroup2.SumLinks(Changed.RL1Table, new int[] { 19 }));
					}
					else
					{
						StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 12, tSingleGroup.SumLinks(Changed.RL1Table, new int[] { 19 }));
					}
				}
				else if (tSingleGroup.B[0] != 2)
				{
					if (tSingleGroup2 != null)
					{
						StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 12, tSingleGroup.SumLinks(Changed.RL1Table, new int[] { 23 }) + tSingleGroup2.SumLinks(Changed.RL1Table, new int[] { 23 }));
					}
					else
					{
						StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 12, tSingleGroup.SumLinks(Changed.RL1Table, new int[] { 23 }));
					}
				}
				else if (tSingleGroup2 != null)
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 12, tSingleGroup.SumLinks(Changed.RL1Table, new int[] { 18 }) + tSingleGroup2.SumLinks(Changed.RL1Table, new int[] { 18 }));
				}
				else
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 12, tSingleGroup.SumLinks(Changed.RL1Table, new int[] { 18 }));
				}
				// Field 4 is the sum of fields 11 and 12.
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 4, tSingleGroup[11] + tSingleGroup[12]);
				if (tSingleGroup.B[0] >= 3)
				{
					tSingleGroup.AndOrRFList(new int[] { 13, 16, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					if (tSingleGroup2 != null)
					{
						tSingleGroup2.AndOrRFList(new int[] { 13, 16, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					}
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 13, tSingleGroup3[68]);
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 16, tSingleGroup3[71]);
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 52, tSingleGroup3[67]);
					if (((int)tSingleGroup.RF[51] & 2) != 2)
					{
						flag = false;
					}
					else
					{
						flag = true;
					}
					tSingleGroup.AndOrRFList(new int[] { 51 }, ~(FieldFlags)3, (FieldFlags)0);
					if (tSingleGroup2 != null)
					{
						tSingleGroup2.AndOrRFList(new int[] { 51 }, ~(FieldFlags)3, (FieldFlags)0);
					}
					if (!flag)
					{
						T1TaxUtil.SpouseShare2Values(tSingleGroup, 51, tSingleGroup2, 51);
					}
					else
					{
						tSingleGroup.ClearReals(new int[] { 51 });
						if (tSingleGroup2 != null)
						{
							tSingleGroup2.ClearReals(new int[] { 51 });
						}
					}
				}
				else
				{
					tSingleGroup.AndOrRFList(new int[] { 51, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					if (tSingleGroup2 != null)
					{
						tSingleGroup2.AndOrRFList(new int[] { 51, 52 }, ~(FieldFlags)0, (FieldFlags)2);
					}
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 51, tSingleGroup3[7]);
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 52, tSingleGroup3[6]);
					if (((int)tSingleGroup.RF[13] & 2) != 2)
					{
						flag1 = false;
					}
					else
					{
						flag1 = true;
					}
					tSingleGroup.AndOrRFList(new int[] { 13, 16 }, ~(FieldFlags)3, (FieldFlags)0);
					if (tSingleGroup2 != null)
					{
						tSingleGroup2.AndOrRFList(new int[] { 13, 16 }, ~(FieldFlags)3, (FieldFlags)0);
					}
					if (!flag1)
					{
						T1TaxUtil.SpouseShare2Values(tSingleGroup, 13, tSingleGroup2, 13);
						T1TaxUtil.SpouseShare2Values(tSingleGroup, 16, tSingleGroup2, 16);
					}
					else
					{
						tSingleGroup.ClearReals(new int[] { 13, 16 });
						if (tSingleGroup2 != null)
						{
							tSingleGroup2.ClearReals(new int[] { 13, 16 });
						}
					}
				}
				// Field 14 is the sum of fields 13, 51 and 52.
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 14, tSingleGroup.NCSum(new int[] { 13, 51, 52 }));
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 15, MathUtil.CFindPos(tSingleGroup[4] - tSingleGroup[14]));
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 17, tSingleGroup3[10]);
				// Fraction of a year covered by the fiscal period, limited to 0..1. With a day
				// difference of 181 it is (181 + 1) / 365, about 0.4986. A 366-day period gives 1.
				num8 = MathUtil.EFindMinMax(Convert.ToDouble((tSingleGroup3[2] - tSingleGroup3[1] + decimal.One)) / 365, 0, 1);
				num = decimal.Zero;
				num1 = decimal.Zero;
				if (Unchanged == null)
				{
					// Both calls add into num and num1 through ref, so these hold the combined
					// total for both spouses. num1 goes to field 18 and num to field 49.
					num2 = T12012Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, null, tSingleGroup3, Changed.TP_80CCA[ACopyNo], null, ref num, ref num1, true);
				}
				else
				{
					num2 = T12012Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, Unchanged, tSingleGroup3, Changed.TP_80CCA[ACopyNo], Unchanged.TP_80CCA[ACopyNo], ref num, ref num1, true) + T12012Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Unchanged, Changed, Unchanged.T2125[ACopyNo], Unchanged.TP_80CCA[ACopyNo], Changed.TP_80CCA[ACopyNo], ref num, ref num1, true);
				}
				if (Unchanged == null)
				{
					T12012Client.CalcTP1Business_CalcCEC(Changed.TP_80CEC[ACopyNo], Changed.TP_80CECClient[ACopyNo], null, null, Changed.T2125CEC[ACopyNo], Changed.T2125CECClient[ACopyNo], null, null, tExpandingGroup[0].R[0], decimal.Zero, tSingleGroup[1], (tSingleGroup3.B[0] == 1), num8, ref num3);
				}
				else
				{
					T12012Client.CalcTP1Business_CalcCEC(Changed.TP_80CEC[ACopyNo], Changed.TP_80CECClient[ACopyNo], Unchanged.TP_80CEC[ACopyNo], Unchanged.TP_80CECClient[ACopyNo], Changed.T2125CEC[ACopyNo], Changed.T2125CECClient[ACopyNo], Unchanged.T2125CEC[ACopyNo], Unchanged.T2125CECClient[ACopyNo], tExpandingGroup[0].R[0], tExpandingGroup1[0].R[0], tSingleGroup[1], (tSingleGroup3.B[0] == 1), num8, ref num3);
				}
				T12012Client.CalcTP1Business_CalcTP_80_DoTP_80CCA(T1Client, T1Spouse, Changed, Unchanged, tSingleGroup, tSingleGroup2, tExpandingGroup, tExpandingGroup1, num8, num2, ACopyNo);
				num4 = Changed.T2125CCAClass[ACopyNo].SumSlips(35);
				num5 = Changed.T2125CCAClass[ACopyNo].SumSlips(36);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 18, num3 + num4 + num1);
				if (tSingleGroup3.B[4] != 1)
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 56, tSingleGroup3[84]);
				}
				else
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 56, tSingleGroup3[85]);
				}
				tExpandingGroup2 = Changed.T2125OtherIncomeTable[ACopyNo];
				tExpandingGroup6 = Changed.TP_80OtherIncomeTable[ACopyNo];
				T1TaxUtil.LinkAndCopyTables(tExpandingGroup2, tExpandingGroup6, new int[1], new int[1], new int[0]);
				if (Unchanged != null)
				{
					StructUtil.Copy2ExpandingGroups(tExpandingGroup6, Unchanged.TP_80OtherIncomeTable[ACopyNo], new int[1], new int[1], new int[0]);
				}
				// Field 19 is the total of column 0 of the other income table plus field 56.
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 19, tExpandingGroup6.SumSlips(0) + tSingleGroup[56]);
				// The description takes the text and flags of the single row when there is exactly
				// one, the miscellaneous label when there are several, and an empty string when
				// there are none.
				if (tExpandingGroup6.GroupCount != 1)
				{
					if (tExpandingGroup6.GroupCount <= 1)
					{
						StructUtil.Spouse2Strings(tSingleGroup, tSingleGroup2, 24, string.Empty, FieldFlags._ConditionalSave);
					}
					else
					{
						StructUtil.Spouse2Strings(tSingleGroup, tSingleGroup2, 24, Changed.ResourceStrings[T12012Main.mstMiscellaneous], FieldFlags._ConditionalSave);
					}
				}
				else
				{
					StructUtil.Spouse2Strings(tSingleGroup, tSingleGroup2, 24, tExpandingGroup6[0].S[0], tExpandingGroup6[0].SF[0]);
				}
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 20, tSingleGroup.Sum(15, 19));
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 21, tSingleGroup3[13]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 22, tSingleGroup3[14]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 23, tSingleGroup3[15]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 24, tSingleGroup3[16]);
				T1TaxUtil.SpouseShare2Strings(tSingleGroup, 25, tSingleGroup2, 25);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 25, tSingleGroup3[17]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, T12012Client.TPF1YStringLengthMax, tSingleGroup.Sum(21, 25));
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 27, tSingleGroup3[19]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 28, MathUtil.CFindPos(tSingleGroup[T12012Client.TPF1YStringLengthMax] - tSingleGroup[27]));
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 29, tSingleGroup[20] - tSingleGroup[28]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 30, tSingleGroup[29]);
				// Fields 31 and 32 come from T2125 fields 22 and 23.
				for (num7 = 31; num7 <= 32; num7++)
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, num7, tSingleGroup3[num7 - 9]);
				}
				// Field 7 is forced to zero and marked with flag 4 unless one spouse's first owner
				// row is 100. When it is 100, flag 4 is removed so the field keeps its value.
				if (tExpandingGroup[0].R[0] != 100m && (Unchanged == null || tExpandingGroup1[0].R[0] != 100m))
				{
					tSingleGroup.AndOrRF(7, ~(FieldFlags)0, (FieldFlags)4);
					tSingleGroup[7] = decimal.Zero;
					if (Unchanged != null)
					{
						tSingleGroup2.AndOrRF(7, ~(FieldFlags)0, (FieldFlags)4);
						tSingleGroup2[7] = decimal.Zero;
					}
				}
				else
				{
					tSingleGroup.AndOrRF(7, ~(FieldFlags)4, (FieldFlags)0);
					if (Unchanged != null)
					{
						tSingleGroup2.AndOrRF(7, ~(FieldFlags)4, (FieldFlags)0);
					}
				}
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 33, MathUtil.CFindPos(tSingleGroup3[24] - tSingleGroup[7]));
				// Fields 54 and 55 come from T2125 fields 25 and 26.
				for (num7 = 54; num7 <= 55; num7++)
				{
					StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, num7, tSingleGroup3[num7 - 29]);
				}
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 34, tSingleGroup3[27]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 35, tSingleGroup3[28]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 36, tSingleGroup3[29]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 37, tSingleGroup3[30]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 38, tSingleGroup3[31]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 80, tSingleGroup3[64]);
				// The meals limit is field 38 at the general rate plus field 80 at the truckers'
				// rate, rounded by CDollar.
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 39, MathUtil.CDollar(tSingleGroup[38] * T12012Client.TaxConstants.TP80MealsRate + tSingleGroup[80] * T12012Client.TaxConstants.TP80MealsRateTruckers));
				T12012Client.CalcTP1Business_CalcBusinessAuto(Changed, tSingleGroup3, tExpandingGroup5);
				// The spouse's vehicle schedule is recalculated only when that spouse has a
				// positive share.
				if (Unchanged != null && tExpandingGroup1[0].R[0] > decimal.Zero)
				{
					T12012Client.CalcTP1Business_CalcBusinessAuto(Unchanged, Unchanged.T2125[ACopyNo], Unchanged.TP_80Auto[ACopyNo]);
				}
				num3 = decimal.Zero;
				// Only vehicle rows whose B[0] is 1 count. Rows from both spouses are added on top
				// of T2125 field 54 to give field 40.
				for (num7 = 0; num7 < tExpandingGroup5.GroupCount; num7++)
				{
					if (tExpandingGroup5[num7].B[0] == 1)
					{
						num3 += tExpandingGroup5[num7].R[21];
					}
				}
				if (Unchanged != null)
				{
					for (num7 = 0; num7 < Unchanged.TP_80Auto[ACopyNo].GroupCount; num7++)
					{
						if (Unchanged.TP_80Auto[ACopyNo][num7].B[0] == 1)
						{
							num3 += Unchanged.TP_80Auto[ACopyNo][num7].R[21];
						}
					}
				}
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 40, tSingleGroup3[54] + num3);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 41, tSingleGroup3[34]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 53, tSingleGroup3[57]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 50, tSingleGroup3[35]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 42, tSingleGroup3[36]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 46, tSingleGroup3[37]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 43, tSingleGroup3[38]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 44, tSingleGroup3[39]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 47, tSingleGroup3[41]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 45, tSingleGroup3[40]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 49, num5 + num);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 60, Changed.TP_80CEC[ACopyNo][7]);
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 70, tSingleGroup3[47]);
				tExpandingGroup2 = Changed.T2125OtherExpenses[ACopyNo];
				tExpandingGroup5 = Changed.TP_80OtherExpensesTable[ACopyNo];
				T1TaxUtil.LinkAndCopyTables(tExpandingGroup2, tExpandingGroup5, new int[1], new int[1], new int[0]);
				if (Unchanged != null)
				{
					StructUtil.Copy2ExpandingGroups(tExpandingGroup5, Unchanged.TP_80OtherExpensesTable[ACopyNo], new int[1], new int[1], new int[0]);
				}
				// Field 61 is the total of column 0 of the other expenses table plus field 70.
				StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 61, tExpandingGroup5.SumSlips(0) + tSingleGroup.NCSum(new int[] { 70 }));
				if (tExpandingGroup5.GroupCount != 1)
				{
					if (tExpandingGroup5.GroupCount <= 1)
					{
						StructUtil.Spouse2Strings(tSingleGroup, tSingleGroup2, T12012Client.TPF1YStringLengthMax, string.Empty, FieldFlags._ConditionalSave);
					}
					else
					{
						StructUtil.Spouse2Strings(tSingleGroup, tSingleGroup2, T12012Client.TPF1YStringLengthMax, Changed.ResourceStrings[T12012Main.mstMiscellaneous], FieldFlags._ConditionalSave);
					}
				}
				else
				{
					StructUtil.Spouse2Strings(tSingleGroup, tSingleGroup2, T12012Client.TPF1YStringLengthMax, tExpandingGroup5[0].S[0], tExpandingGroup5[0].SF[0]);
				}
			}
			else
			{
				// When B[6] is not 0, only the vehicle schedule is recalculated.
				T12012Client.CalcTP1Business_CalcBusinessAuto(Changed, tSingleGroup3, tExpandingGroup5);
			}
			// This runs in both branches, so field 2 always reflects the final fields 11 and 12.
			StructUtil.Spouse2Values(tSingleGroup, tSingleGroup2, 2, tSingleGroup.NCSum(new int[] { 11, 12 }));
			// The flag is true when bit 1 is set on the first owner's share of either spouse.
			if (((int)tExpandingGroup[0].RF[0] & 1) != 1 && (tExpandingGroup1 == null || ((int)tExpandingGroup1[0].RF[0] & 1) != 1))
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			if (tSingleGroup4 != null)
			{
				StructUtil.Share2Bytes(tSingleGroup1, 0, tSingleGroup4, 0);
			}
			T1TaxUtil.SpouseShare2Strings(tSingleGroup, 33, tSingleGroup2, 33);
			T12012Client.CalcTP1Business_CalcTP_80_PersonalTP_80(Changed, tSingleGroup, tSingleGroup1, tSingleGroup5, tExpandingGroup, ACopyNo, flag, num10, num11);
			T1TaxUtil.AssetListPrintCondition(Changed.TP_80AssetListPrint[ACopyNo], Changed.TP_80AssetList[ACopyNo]);
			if (Unchanged != null)
			{
				T12012Client.CalcTP1Business_CalcTP_80_PersonalTP_80(Unchanged, tSingleGroup2, tSingleGroup4, tSingleGroup5, tExpandingGroup1, ACopyNo, flag, num11, num10);
				T1TaxUtil.AssetListPrintCondition(Unchanged.TP_80AssetListPrint[ACopyNo], Unchanged.TP_80AssetList[ACopyNo]);
			}
			// B[4] is set only when TP1Calc byte 2 is positive, the first owner share is positive,
			// and field 20 is non-zero on either TP_80 or TP_80Client.
			tSingleGroup.B[4] = Convert.ToByte((Changed.TP1Calc.B[2] <= 0 || tExpandingGroup[0].R[0] <= decimal.Zero ? false : tSingleGroup[20] != decimal.Zero || tSingleGroup1[20] != decimal.Zero));
			if (Unchanged != null)
			{
				tSingleGroup2.B[4] = Convert.ToByte((Changed.TP1Calc.B[2] <= 0 || tExpandingGroup1[0].R[0] <= decimal.Zero ? false : tSingleGroup2[20] != decimal.Zero || tSingleGroup4[20] != decimal.Zero));
			}
			T1TaxUtil.CopyPrintedOwnersTable(Changed.TP_80OwnersPrinting[ACopyNo], tExpandingGroup);
			if (Unchanged != null)
			{
				T1TaxUtil.CopyPrintedOwnersTable(Unchanged.TP_80OwnersPrinting[ACopyNo], tExpandingGroup1);
			}
			// The TP_801 and information-slip steps below run only when B[6] is 0.
			if (tSingleGroup.B[6] != 0)
			{
				return;
			}
			T12012Client.CalcTP1Business_CalcTP_801(Changed, tSingleGroup.S[1], tSingleGroup, Changed.T2125Client[ACopyNo], Changed.TP_801[ACopyNo], tSingleGroup.B[2], tSingleGroup[0], tSingleGroup[1], tSingleGroup1[20], (tSingleGroup.B[1] == 1 ? true : false));
			if (Unchanged != null)
			{
				T12012Client.CalcTP1Business_CalcTP_801(Unchanged, tSingleGroup2.S[1], tSingleGroup2, Unchanged.T2125Client[ACopyNo], Unchanged.TP_801[ACopyNo], tSingleGroup2.B[2], tSingleGroup2[0], tSingleGroup2[1], tSingleGroup4[20], (tSingleGroup2.B[1] == 1 ? true : false));
			}
			if (Unchanged != null)
			{
				// With no spouse, the recipient table still receives a blank line with the same
				// column lists it would otherwise share.
				StructUtil.Share2ExpandingGroups(tExpandingGroup3, tExpandingGroup4, new int[1], new int[] { 0, 1, 2, 3, 4 }, new int[0]);
			}
			else
			{
				tExpandingGroup3.AddBlankLine(new int[1], new int[] { 0, 1, 2, 3, 4 }, new int[0]);
			}
			T12012Client.CalcTP1Business_DoT1086(Changed, Changed.TP_801086[ACopyNo], tExpandingGroup3, tExpandingGroup, tSingleGroup[0], tSingleGroup[1], tSingleGroup1.S[2], tSingleGroup.S[11], tSingleGroup.S[3], string.Concat(tSingleGroup.S[4], " ", tSingleGroup.S[5].Trim()), string.Concat(tSingleGroup.S[6], " ", tSingleGroup.S[7].Trim()), tSingleGroup.S[8]);
			if (Unchanged != null)
			{
				T12012Client.CalcTP1Business_DoT1086(Unchanged, Unchanged.TP_801086[ACopyNo], tExpandingGroup4, tExpandingGroup1, tSingleGroup2[0], tSingleGroup2[1], tSingleGroup4.S[2], tSingleGroup2.S[11], tSingleGroup2.S[3], string.Concat(tSingleGroup2.S[4], " ", tSingleGroup2.S[5].Trim()), string.Concat(tSingleGroup2.S[6], " ", tSingleGroup2.S[7].Trim()), tSingleGroup2.S[8]);
			}
		}

		/// <summary>
		/// Copies each Source row except the last into a linked Dest row. The row keeps its text
		/// and column 0, and column 1 becomes column 0 times Rate through CDollar. For example,
		/// 1,000.00 at a rate of 0.4 gives 400.00 before CDollar. Dest rows that are no longer
		/// linked are removed at the end.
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
				item1.AssignR(1, item, 1, MathUtil.CDollar(item1[0] * Rate));
			}
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { Source }, Dest);
		}
	}
}
