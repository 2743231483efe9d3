/*
 * Links qualifying business copies (TP_80, TP1Farming, T1164, TP1Fishing) and RL15Table rows of
 * the client and an optional spouse into five summary tables, totals each table into
 * TP1SelfEmploy, and copies those totals to TP1ScheduleL. Every table follows the same cycle:
 * create or refresh one linked row per qualifying source, drop the link of a source that no longer
 * qualifies, pass all sources to RemoveUnlinkedGroupsAndFormsNew, then read SumSlips. The sections
 * run in a fixed order because later steps read earlier results: ScheduleL field 9 adds fields set
 * by four sections, and the farm total passes through a limiting formula before it reaches
 * ScheduleL. Spouse RL15Table rows feed the client's tables, using the spouse's share in field 46
 * instead of field 47.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Static and working on both returns: T1Spouse may be null, and every spouse step is
		/// guarded by a null check. Only the client's return is written; the spouse's rows are read
		/// and linked into the client's tables.
		/// </summary>
		public static void CalcTP1ScheduleL(T12011Client T1Client, T12011Client T1Spouse)
		{
			// When TP1Calc.B[2] is not above zero, nothing runs, so existing links and totals stay
			// exactly as the previous calculation left them.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// TP_80, TP_80Owners, TP_80Client and TP_801 are read at the same index, so they
				// are treated as parallel copies of one form.
				for (int index = 0; index < T1Client.TP_80.CopyCount; index++)
				{
					TSingleGroup tp_080 = T1Client.TP_80[index];
					TExpandingGroup tp_080_Owners = T1Client.TP_80Owners[index];
					TSingleGroup tp_080_Client = T1Client.TP_80Client[index];
					// B[0] picks the summary table: 1 here, 3 for TP1SelfEmployTP80P and 2 for
					// TP1SelfEmployTP80C further down, so a copy feeds at most one of the three.
					// The first owner's R[0] must be positive and B[6] below 2.
					if (tp_080.B[0] == 1 && ((TSingleGroup)tp_080_Owners[0]).R[0] > 0M && tp_080.B[6] < 2)
					{
						// CreateLink is called on every pass for a qualifying copy, so the linked
						// row's description and amounts are rewritten from current data on each
						// calculation.
						TSingleGroup tp1SelfEmployTP801 = T1TaxUtil.CreateLink(tp_080, T1Client.TP1SelfEmployTP80);
						string Left2 = tp_080.S[1];
						// An empty description falls back to a resource format given the one-based
						// copy number, so index 0 is shown as 1.
						if (Left2.Length > 0)
							tp1SelfEmployTP801.S[0] = Left2;
						else
							tp1SelfEmployTP801.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstTP80], (index + 1));
						// B[6] of 0 takes field 20 as the first amount; the only other value that
						// passes the test above, 1, takes field 11.
						if (tp_080.B[6] == 0)
							tp1SelfEmployTP801[0] = tp_080[20];
						else
							tp1SelfEmployTP801[0] = tp_080[11];

						// B[2] of 0 or 3 uses the client field 20; any other value adds the listed
						// fields of the matching TP_801 copy through NCSum.
						if (tp_080.B[2] == 3 || tp_080.B[2] == 0)
							tp1SelfEmployTP801[1] = tp_080_Client[20];
						else
							tp1SelfEmployTP801[1] = T1Client.TP_801[index].NCSum(12, 22);
					}
					else
					{
						// A copy that stops qualifying loses its link here, so its old row can be
						// cleared by the removal step below instead of staying in the totals.
						TSingleGroup tsingleGroup = tp_080.FindLinkSingle(T1Client.TP1SelfEmployTP80);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(tp_080);
					}
				}

				// RL15Table rows join this table when B[1] is 1, B[4] is 0 and B[3] is not 1; rows
				// with B[3] equal to 1 are counted separately near the end.
				for (int index = 0; index < T1Client.RL15Table.GroupCount; index++)
				{
					TSingleGroup tif = T1Client.RL15Table[index];
					if (tif.B[1] == 1 && tif.B[4] == 0 && tif.B[3] != 1)
					{
						TSingleGroup tp1SelfEmployTP801 = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployTP80);
						string Left2 = tif.S[0];
						if (Left2.Length > 0)
							tp1SelfEmployTP801.S[0] = Left2;
						else
							tp1SelfEmployTP801.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
						tp1SelfEmployTP801[0] = tif[13];
						// The client's share is field 0 times the percentage in field 47, rounded
						// by CDollar: 10000 at 40 gives 4000.
						tp1SelfEmployTP801[1] = MathUtil.CDollar(tif[0] * (tif[47] / 100M));
					}
					else
					{
						TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployTP80);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.RL15Table);
					}
				}

				// Spouse rows also need a positive field 46; the amount uses that percentage, so
				// 10000 at 60 gives 6000 on the client's table.
				if (T1Spouse != null)
				{
					for (int index = 0; index < T1Spouse.RL15Table.GroupCount; index++)
					{
						TSingleGroup tif = T1Spouse.RL15Table[index];
						if (tif.B[1] == 1 && tif.B[4] == 0 && tif.B[3] != 1 && tif.R[46] > 0M)
						{
							TSingleGroup tp1SelfEmployTP801 = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployTP80);
							string Left2 = tif.S[0];
							if (Left2.Length > 0)
								tp1SelfEmployTP801.S[0] = Left2;
							else
								tp1SelfEmployTP801.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
							tp1SelfEmployTP801[0] = tif[13];
							tp1SelfEmployTP801[1] = MathUtil.CDollar(tif[0] * (tif[46] / 100M));
						}
						else
						{
							TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployTP80);
							if (tsingleGroup != null)
								tsingleGroup.RemoveLink(T1Spouse.RL15Table);
						}
					}
				}

				if (T1Spouse != null)
				{
					// Runs after both link loops and before SumSlips reads the target, and is
					// given every source that feeds TP1SelfEmployTP80; the spouse table is passed
					// only when a spouse exists.
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[2] {
						T1Client.RL15Table,
						T1Spouse.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP_80
					}, T1Client.TP1SelfEmployTP80);
				}
				else
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1] {
						T1Client.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP_80
					}, T1Client.TP1SelfEmployTP80);
				}

				// TP1SelfEmploy fields 6 and 7 come from T1SelfEmploy 24 and 25 and are added to
				// the slip totals: slips of 5000 plus 1000 in field 6 make 6000 in field 8.
				T1Client.TP1SelfEmploy[6] = T1Client.T1SelfEmploy[24];
				T1Client.TP1SelfEmploy[7] = T1Client.T1SelfEmploy[25];
				T1Client.TP1SelfEmploy[0] = T1Client.TP1SelfEmployTP80.SumSlips(0);
				T1Client.TP1SelfEmploy[1] = T1Client.TP1SelfEmployTP80.SumSlips(1);
				T1Client.TP1SelfEmploy[8] = T1Client.TP1SelfEmploy.NCSum(0, 6);
				T1Client.TP1SelfEmploy[9] = T1Client.TP1SelfEmploy.NCSum(1, 7);

				// ScheduleL fields 1 and 2 receive totals 8 and 9 through AssignR, which is also
				// given T1 with fields 37 and 38.
				T1Client.TP1ScheduleL.AssignR(1, T1Client.T1, 37, T1Client.TP1SelfEmploy[8]);
				T1Client.TP1ScheduleL.AssignR(2, T1Client.T1, 38, T1Client.TP1SelfEmploy[9]);

				// Farming copies feed TP1SelfEmployFarm with the same owner and B[6] tests as
				// TP_80, but without a B[0] selector; the description is S[3] and the first amount
				// is field 43.
				for (int index = 0; index < T1Client.TP1Farming.CopyCount; index++)
				{
					TSingleGroup tp1Farming = T1Client.TP1Farming[index];
					TSingleGroup tp1FarmingClient = T1Client.TP1FarmingClient[index];
					if (((TSingleGroup)T1Client.TP1FarmingOwners[index][0]).R[0] > 0M && tp1Farming.B[6] < 2)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tp1Farming, T1Client.TP1SelfEmployFarm);
						string Left2 = tp1Farming.S[3];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstTP1Farming], (index + 1));
						tsingleGroup[0] = tp1Farming[43];
						// Here B[1] of 0 or 3 uses the client field 16; otherwise the TP801Farming
						// copy at the same index supplies the sum.
						if (tp1Farming.B[1] == 3 || tp1Farming.B[1] == 0)
							tsingleGroup[1] = tp1FarmingClient[16];
						else
							tsingleGroup[1] = T1Client.TP801Farming[index].NCSum(12, 22);
					}
					else
					{
						TSingleGroup tsingleGroup = tp1Farming.FindLinkSingle(T1Client.TP1SelfEmployFarm);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.TP1Farming);
					}
				}

				// T1164 copies go into the same farm table; unlike the other forms there is no
				// B[6] test, and the description test also treats a null string as empty.
				for (int index = 0; index < T1Client.T1164.CopyCount; index++)
				{
					TSingleGroup t1164 = T1Client.T1164[index];
					TSingleGroup t1164Client = T1Client.T1164Client[index];
					if (((TSingleGroup)T1Client.T1164Owners[index][0]).R[0] > 0M)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(t1164, T1Client.TP1SelfEmployFarm);
						if (!string.IsNullOrEmpty(t1164.S[1]))
							tsingleGroup.S[0] = t1164.S[1];
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstTP1NISA], (index + 1));
						tsingleGroup[0] = t1164[25];
						if (t1164.B[1] == 3 || t1164.B[1] == 0)
						{
							tsingleGroup[1] = t1164Client[15];
						}
						else
						{
							// For other B[1] values the amount comes from the T1139 linked to this
							// copy; without such a link it is set to 0.
							TSingleGroup t1139 = t1164.FindLinkSingle(T1Client.T1139);
							if (t1139 != null)
								tsingleGroup[1] = t1139.NCSum(25, 46);
							else
								tsingleGroup[1] = 0M;
						}
					}
					else
					{
						TSingleGroup tsingleGroup = t1164.FindLinkSingle(T1Client.TP1SelfEmployFarm);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.T1164);
					}
				}

				// RL15Table rows with B[1] of 2 are the farm rows, with the same B[3] and B[4]
				// tests as the first section.
				for (int index = 0; index < T1Client.RL15Table.GroupCount; index++)
				{
					TSingleGroup tif = T1Client.RL15Table[index];
					if (tif.B[1] == 2 && tif.B[4] == 0 && tif.B[3] != 1)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployFarm);
						string Left2 = tif.S[0];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
						tsingleGroup[0] = tif[13];
						tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif[47] / 100M));
					}
					else
					{
						TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployFarm);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.RL15Table);
					}
				}

				if (T1Spouse != null)
				{
					for (int index = 0; index < T1Spouse.RL15Table.GroupCount; index++)
					{
						TSingleGroup tif = T1Spouse.RL15Table[index];
						if (tif.B[1] == 2 && tif.B[4] == 0 && tif.B[3] != 1 && tif[46] > 0M)
						{
							TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployFarm);
							string Left2 = tif.S[0];
							if (Left2.Length > 0)
								tsingleGroup.S[0] = Left2;
							else
								tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
							tsingleGroup[0] = tif[13];
							tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif[46] / 100M));
						}
						else
						{
							TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployFarm);
							if (tsingleGroup != null)
								tsingleGroup.RemoveLink(T1Spouse.RL15Table);
						}
					}
				}

				if (T1Spouse != null)
				{
					// Both TP1Farming and T1164 are passed because both link into
					// TP1SelfEmployFarm; leaving one out would treat its rows as unlinked.
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[2] {
						T1Client.RL15Table,
						T1Spouse.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[2] {
						T1Client.TP1Farming,
						T1Client.T1164
					}, T1Client.TP1SelfEmployFarm);
				}
				else
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1] {
						T1Client.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[2] {
						T1Client.TP1Farming,
						T1Client.T1164
					}, T1Client.TP1SelfEmployFarm);
				}

				// The farm slip total is written to both field 30 and field 36.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 30, T1Client.TP1SelfEmploy, 36, T1Client.TP1SelfEmployFarm.SumSlips(0));
				T1Client.TP1SelfEmploy[31] = T1Client.TP1SelfEmployFarm.SumSlips(1);
				// B[0] is copied from T1SelfEmploy and switches the limit below on; when it is
				// zero or the total is not negative, field 34 is 0.
				T1Client.TP1SelfEmploy.B[0] = T1Client.T1SelfEmploy.B[0];
				// With a loss L (the negated field 31), field 34 is L minus the lesser of 8750 and
				// 2500 plus half of L above 2500. L of 10000: 2500 + 3750 = 6250, so field 34 is
				// 3750; L of 20000: 2500 + 8750 = 11250, capped at 8750, so field 34 is 11250.
				if (T1Client.TP1SelfEmploy.B[0] > 0 && T1Client.TP1SelfEmploy[31] < 0M)
					T1Client.TP1SelfEmploy[34] = MathUtil.CFindPos(-T1Client.TP1SelfEmploy[31] - MathUtil.CFindMin(8750M, 2500M + MathUtil.CDollar(0.5M * (-T1Client.TP1SelfEmploy[31] - 2500M))));
				else
					T1Client.TP1SelfEmploy[34] = 0M;
				// Field 37 adds the loss and the amount added back: -10000 + 3750 gives -6250, and
				// -20000 + 11250 gives -8750, the largest loss this formula lets through.
				T1Client.TP1SelfEmploy[37] = T1Client.TP1SelfEmploy.NCSum(31, 34);

				// Fishing copies feed TP1SelfEmployFish; the description is S[3], the first amount
				// field 17, and B[1] of 0 or 3 uses the client field 16, else TP801Fishing.
				for (int index = 0; index < T1Client.TP1Fishing.CopyCount; index++)
				{
					TSingleGroup tp1Fishing = T1Client.TP1Fishing[index];
					TExpandingGroup tp1FishingOwners = T1Client.TP1FishingOwners[index];
					TSingleGroup tp1FishingClient = T1Client.TP1FishingClient[index];
					if (((TSingleGroup)tp1FishingOwners[0]).R[0] > 0M && tp1Fishing.B[6] < 2)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tp1Fishing, T1Client.TP1SelfEmployFish);
						string Left2 = tp1Fishing.S[3];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstTP1Fishing], (index + 1));
						tsingleGroup[0] = tp1Fishing[17];
						if (tp1Fishing.B[1] == 3 || tp1Fishing.B[1] == 0)
							tsingleGroup[1] = tp1FishingClient[16];
						else
							tsingleGroup[1] = T1Client.TP801Fishing[index].NCSum(12, 22);
					}
					else
					{
						TSingleGroup tsingleGroup = tp1Fishing.FindLinkSingle(T1Client.TP1SelfEmployFish);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.TP1Fishing);
					}
				}

				// RL15Table rows with B[1] of 3 are the fishing rows.
				for (int index = 0; index < T1Client.RL15Table.GroupCount; index++)
				{
					TSingleGroup tif = T1Client.RL15Table[index];
					if (tif.B[1] == 3 && tif.B[4] == 0 && tif.B[3] != 1)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployFish);
						string Left2 = tif.S[0];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
						tsingleGroup[0] = tif[13];
						tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif.R[47] / 100M));
					}
					else
					{
						TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployFish);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.RL15Table);
					}
				}
				if (T1Spouse != null)
				{
					for (int index = 0; index < T1Spouse.RL15Table.GroupCount; index++)
					{
						TSingleGroup tif = T1Spouse.RL15Table[index];
						if (tif.B[1] == 3 && tif.B[4] == 0 && tif.B[3] != 1 && tif.R[46] > 0M)
						{
							TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployFish);
							string Left2 = tif.S[0];
							if (Left2.Length > 0)
								tsingleGroup.S[0] = Left2;
							else
								tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
							tsingleGroup[0] = tif[13];
							tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif.R[46] / 100M));
						}
						else
						{
							TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployFish);
							if (tsingleGroup != null)
								tsingleGroup.RemoveLink(T1Spouse.RL15Table);
						}
					}
				}

				if (T1Spouse != null)
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[2] {
						T1Client.RL15Table,
						T1Spouse.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP1Fishing
					}, T1Client.TP1SelfEmployFish);
				}
				else
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1] {
						T1Client.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP1Fishing
					}, T1Client.TP1SelfEmployFish);
				}

				// The fishing totals land in pairs of fields, 40 with 45 and 41 with 46.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 40, T1Client.TP1SelfEmploy, 45, T1Client.TP1SelfEmployFish.SumSlips(0));
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 41, T1Client.TP1SelfEmploy, 46, T1Client.TP1SelfEmployFish.SumSlips(1));
				// ScheduleL 3 and 4 take the farm total and the limited loss result; 17 and 18
				// take the fishing totals. Field 37 must be computed before this line.
				T1Client.TP1ScheduleL.AssignR(3, T1Client.T1, 43, T1Client.TP1SelfEmploy[36]);
				T1Client.TP1ScheduleL.AssignR(4, T1Client.T1, 44, T1Client.TP1SelfEmploy[37]);
				T1Client.TP1ScheduleL.AssignR(17, T1Client.T1, 45, T1Client.TP1SelfEmploy[45]);
				T1Client.TP1ScheduleL.AssignR(18, T1Client.T1, 46, T1Client.TP1SelfEmploy[46]);

				// TP_80 copies with B[0] of 3 go into TP1SelfEmployTP80P, using the same
				// description and amount rules as the first section.
				for (int index = 0; index < T1Client.TP_80.CopyCount; index++)
				{
					TSingleGroup tp_080 = T1Client.TP_80[index];
					TExpandingGroup tp_080_Owners = T1Client.TP_80Owners[index];
					TSingleGroup tp_080_Client = T1Client.TP_80Client[index];
					if (tp_080.B[0] == 3 && ((TSingleGroup)tp_080_Owners[0]).R[0] > 0M && tp_080.B[6] < 2)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tp_080, T1Client.TP1SelfEmployTP80P);
						string Left2 = tp_080.S[1];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstTP80], (index + 1));
						if (tp_080.B[6] == 0)
							tsingleGroup[0] = tp_080[20];
						else
							tsingleGroup[0] = tp_080[11];

						if (tp_080.B[2] == 3 || tp_080.B[2] == 0)
							tsingleGroup[1] = tp_080_Client[20];
						else
							tsingleGroup[1] = T1Client.TP_801[index].NCSum(12, 22);
					}
					else
					{
						TSingleGroup tsingleGroup = tp_080.FindLinkSingle(T1Client.TP1SelfEmployTP80P);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.TP_80);
					}
				}

				// RL15Table rows with B[1] of 4; the three tests are the same as in the other
				// sections, only listed in a different order.
				for (int index = 0; index < T1Client.RL15Table.GroupCount; index++)
				{
					TSingleGroup tif = T1Client.RL15Table[index];
					if (tif.B[1] == 4 && tif.B[3] != 1 && tif.B[4] == 0)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployTP80P);
						string Left2 = tif.S[0];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
						tsingleGroup[0] = tif[13];
						tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif.R[47] / 100M));
					}
					else
					{
						TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployTP80P);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.RL15Table);
					}
				}

				if (T1Spouse != null)
				{
					for (int index = 0; index < T1Spouse.RL15Table.GroupCount; index++)
					{
						TSingleGroup tif = T1Spouse.RL15Table[index];
						if (tif.B[1] == 4 && tif.B[3] != 1 && tif.B[4] == 0 && tif.R[46] > 0M)
						{
							TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployTP80P);
							string Left2 = tif.S[0];
							if (Left2.Length > 0)
								tsingleGroup.S[0] = Left2;
							else
								tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
							tsingleGroup[0] = tif[13];
							tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif.R[46] / 100M));
						}
						else
						{
							TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployTP80P);
							if (tsingleGroup != null)
								tsingleGroup.RemoveLink(T1Spouse.RL15Table);
						}
					}
				}

				if (T1Spouse != null)
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[2] {
						T1Client.RL15Table,
						T1Spouse.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP_80
					}, T1Client.TP1SelfEmployTP80P);
				}
				else
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1] {
						T1Client.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP_80
					}, T1Client.TP1SelfEmployTP80P);
				}

				// Totals land in fields 21 with 26 and 22 with 27, and 26 and 27 go to ScheduleL 5
				// and 6.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 21, T1Client.TP1SelfEmploy, 26, T1Client.TP1SelfEmployTP80P.SumSlips(0));
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 22, T1Client.TP1SelfEmploy, 27, T1Client.TP1SelfEmployTP80P.SumSlips(1));
				T1Client.TP1ScheduleL.AssignR(5, T1Client.T1, 39, T1Client.TP1SelfEmploy[26]);
				T1Client.TP1ScheduleL.AssignR(6, T1Client.T1, 40, T1Client.TP1SelfEmploy[27]);

				// TP_80 copies with B[0] of 2 go into TP1SelfEmployTP80C.
				for (int index = 0; index < T1Client.TP_80.CopyCount; index++)
				{
					TSingleGroup tp_080 = T1Client.TP_80[index];
					TExpandingGroup tp_080_Owners = T1Client.TP_80Owners[index];
					TSingleGroup tp_080_Client = T1Client.TP_80Client[index];
					if (tp_080.B[0] == 2 && ((TSingleGroup)tp_080_Owners[0]).R[0] > 0M && tp_080.B[6] < 2)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tp_080, T1Client.TP1SelfEmployTP80C);
						string Left2 = tp_080.S[1];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstTP80], (index + 1));
						if (tp_080.B[6] == 0)
							tsingleGroup[0] = tp_080[20];
						else
							tsingleGroup[0] = tp_080[11];
						if (tp_080.B[2] == 3 || tp_080.B[2] == 0)
							tsingleGroup[1] = tp_080_Client[20];
						else
							tsingleGroup[1] = T1Client.TP_801[index].NCSum(12, 22);
					}
					else
					{
						TSingleGroup tsingleGroup = tp_080.FindLinkSingle(T1Client.TP1SelfEmployTP80C);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.TP_80);
					}
				}

				// RL15Table rows with B[1] of 5.
				for (int index = 0; index < T1Client.RL15Table.GroupCount; index++)
				{
					TSingleGroup tif = T1Client.RL15Table[index];
					if (tif.B[1] == 5 && tif.B[4] == 0 && tif.B[3] != 1)
					{
						TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployTP80C);
						string Left2 = tif.S[0];
						if (Left2.Length > 0)
							tsingleGroup.S[0] = Left2;
						else
							tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
						tsingleGroup[0] = tif[13];
						tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif[47] / 100M));
					}
					else
					{
						TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployTP80C);
						if (tsingleGroup != null)
							tsingleGroup.RemoveLink(T1Client.RL15Table);
					}
				}
				if (T1Spouse != null)
				{
					for (int index = 0; index < T1Spouse.RL15Table.GroupCount; index++)
					{
						TSingleGroup tif = T1Spouse.RL15Table[index];
						if (tif.B[1] == 5 && tif.B[4] == 0 && tif.B[3] != 1 && tif.R[46] > 0M)
						{
							TSingleGroup tsingleGroup = T1TaxUtil.CreateLink(tif, T1Client.TP1SelfEmployTP80C);
							string Left2 = tif.S[0];
							if (Left2.Length > 0)
								tsingleGroup.S[0] = Left2;
							else
								tsingleGroup.S[0] = string.Format(T1Client.ResourceStrings[T12011Main.mstReleve15], (index + 1));
							tsingleGroup[0] = tif[13];
							tsingleGroup[1] = MathUtil.CDollar(tif[0] * (tif.R[46] / 100M));
						}
						else
						{
							TSingleGroup tsingleGroup = tif.FindLinkSingle(T1Client.TP1SelfEmployTP80C);
							if (tsingleGroup != null)
								tsingleGroup.RemoveLink(T1Spouse.RL15Table);
						}
					}
				}

				if (T1Spouse != null)
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[2] {
						T1Client.RL15Table,
						T1Spouse.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP_80
					}, T1Client.TP1SelfEmployTP80C);
				}
				else
				{
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1] {
						T1Client.RL15Table
					}, new TMultiExpanding[0], new TMultiSingle[1] {
						T1Client.TP_80
					}, T1Client.TP1SelfEmployTP80C);
				}

				// Totals land in fields 12 with 17 and 13 with 18, and 17 and 18 go to ScheduleL 7
				// and 8.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 12, T1Client.TP1SelfEmploy, 17, T1Client.TP1SelfEmployTP80C.SumSlips(0));
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, 13, T1Client.TP1SelfEmploy, 18, T1Client.TP1SelfEmployTP80C.SumSlips(1));
				T1Client.TP1ScheduleL.AssignR(7, T1Client.T1, 41, T1Client.TP1SelfEmploy[17]);
				T1Client.TP1ScheduleL.AssignR(8, T1Client.T1, 42, T1Client.TP1SelfEmploy[18]);
				// ScheduleL 9 adds fields 2, 4, 6, 8 and 18, each set by a different section
				// above, so this line has to follow all of them.
				T1Client.TP1ScheduleL[9] = T1Client.TP1ScheduleL.NCSum(2, 4, 6, 8, 18);
				// Accumulates the RL15Table rows every link loop skipped, those with B[3] equal to
				// 1, for any B[1] from 1 to 5 and only when the T5013Table row at the same index
				// has B[3] of 0.
				decimal Num1 = 0M;
				for (int index = 0; index < T1Client.RL15Table.GroupCount; index++)
				{
					TSingleGroup tif = T1Client.RL15Table[index];
					TSingleGroup t5013Table = T1Client.T5013Table[index];
					if (tif.B[3] == 1 && new List<int>()
{
						1,
						2,
						3,
						4,
						5
					}.Contains(tif.B[1]) && t5013Table.B[3] == 0)
						Num1 += MathUtil.CDollar(tif[0] * (tif[47] / 100M));
				}
				// Spouse rows use their field 46 share and are added into the same running total
				// as the client's rows.
				if (T1Spouse != null)
				{
					for (int index = 0; index < T1Spouse.RL15Table.GroupCount; index++)
					{
						TSingleGroup tif = T1Spouse.RL15Table[index];
						TSingleGroup t5013Table = T1Spouse.T5013Table[index];
						if (tif.B[3] == 1 && new List<int>()
{
							1,
							2,
							3,
							4,
							5
						}.Contains(tif.B[1]) && t5013Table.B[3] == 0)
							Num1 += MathUtil.CDollar(tif[0] * (tif[46] / 100M));
					}
				}
				// ScheduleL 16 holds that total, 0 when no row matches.
				T1Client.TP1ScheduleL[16] = Num1;
				// ScheduleL 10 adds TP1InvestIncome field 15 to the result of SumRL16Box for box
				// 4.
				T1Client.TP1ScheduleL[10] = T1Client.TP1InvestIncome[15] + SumRL16Box(T1Client, 4);
			}
		}
	}
}
