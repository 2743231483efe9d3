/*
 * Computes the fishing-income statement of the TP1 return for one copy, for a client and
 * optionally the paired return, then fills a multi-year comparative from the results.
 * CalcTP1Business_CalcTP1Fishing reads either the T2121 group of the same copy or a linked RL15
 * slip, chosen by byte 6 of the fishing group. From that source it builds gross income (field 17),
 * expenses and net income (field 43). Net income is split across owner rows, then personal, TP-801
 * and T1086 helpers run for the Changed client and, when present, the UnChanged one.
 * CalcTP1Business_CalcTP1FishingComparative then copies those fields into row 0 of each
 * comparative table and totals the other rows.
 */
using System;
using System.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
		/// <summary>
		/// Changed is the return being calculated and UnChanged the paired return, which may be
		/// null. Most writes go through StructUtil helpers that receive both groups. ACopyNo
		/// selects the same copy in every collection on both clients. T1Client and T1Spouse are
		/// only passed on to the fishing CCA helper.
		/// </summary>
		public static void CalcTP1Business_CalcTP1Fishing(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client UnChanged, int ACopyNo)
		{
			TSingleGroup TPF1C, TPF1CU, TPF1CLC, TPF1CLCU, TPF1CCASumm, TPF1CCASummU, T2121C;
			TExpandingGroup TPF1Owners, TPF1OwnersU, TF1AutoTable, T10861RecipientTable, T1086CRecipientTableU;
			double ProRate;
			// CECFish receives by ref the amount CalcTP1Business_CalcCEC computes, and is later
			// added into field 8.
			decimal CECFish;
			CECFish = 0m;
			// W3000 and W3050 are accumulated by ref across both auto-CCA calls, so on a paired
			// return each holds amounts from both clients.
			decimal W3000, W3050;
			TSingleGroup RL15Link;
			int FederalField, ProvincialField;
			decimal Tp, Ack;
			Tp = 0m;
			Ack = 0m;
			TPF1C = Changed.TP1Fishing[ACopyNo];
			TPF1CCASumm = Changed.TP1FishingCCASummary[ACopyNo];
			TPF1CLC = Changed.TP1FishingClient[ACopyNo];
			TPF1Owners = Changed.TP1FishingOwners[ACopyNo];
			TF1AutoTable = Changed.TP1FishingAuto[ACopyNo];
			T10861RecipientTable = Changed.TP1Fish1086RecipientTable[ACopyNo];
			T2121C = Changed.T2121[ACopyNo];

			// The unchanged groups stay null when there is no paired return; most later uses are
			// guarded by UnChanged != null checks.
			if (UnChanged != null)
			{
				TPF1CU = UnChanged.TP1Fishing[ACopyNo];
				TPF1CLCU = UnChanged.TP1FishingClient[ACopyNo];
				TPF1OwnersU = UnChanged.TP1FishingOwners[ACopyNo];
				TPF1CCASummU = UnChanged.TP1FishingCCASummary[ACopyNo];
				T1086CRecipientTableU = UnChanged.TP1Fish1086RecipientTable[ACopyNo];
			}
			else
			{
				TPF1CU = null;
				TPF1CLCU = null;
				TPF1OwnersU = null;
				TPF1CCASummU = null;
				T1086CRecipientTableU = null;
			}

			// These are the RL15 slip columns passed to GetT5013Values; they are swapped when the
			// slip is found only through the paired return.
			FederalField = 47;
			ProvincialField = 46;
			// Byte 6 equal to 1 means the income comes from an RL15 slip. The link is looked up
			// first in this client's RL15 table, then in the paired client's.
			if (TPF1C.B[6] == 1)
			{
				RL15Link = TPF1C.FindLinkSingle(Changed.RL15Table);
				if (RL15Link == null && UnChanged != null)
				{
					RL15Link = TPF1CU.FindLinkSingle(UnChanged.RL15Table);
					FederalField = 46;
					ProvincialField = 47;
				}
				// With no slip found in either return, byte 6 is set through Spouse2Bytes with 2,
				// using the same argument order as the CCA summary flag below. Because later
				// branches test for 0, such a copy takes the slip path with a null link and gets
				// zero gross and net income.
				if (RL15Link == null)
				{
					StructUtil.Spouse2Bytes(TPF1C, TPF1CU, 6, 2);
				}
			}
			else
			{
				RL15Link = null;
			}

			// Called with RL15Link, which is null whenever byte 6 is not 1.
			CalcTP1Business_CalcTP1Fishing_TransferTP1FishingInfo(TPF1C, TPF1CU, T2121C, RL15Link);
			if (TPF1C.B[6] == 0)
			{
				for (int i = 10; i <= 15; i++)
				{
					StructUtil.Spouse2Values(TPF1C, TPF1CU, i, T2121C[i]);
				}
				// ProRate is the inclusive day span between T2121 fields 1 and 2, divided by 365
				// and clamped to 0..1. For example, fields 100 and 281 give (281 − 100 + 1) / 365
				// = 182/365 ≈ 0.499. A 400-day span gives 1, and an end before the start gives 0.
				ProRate = MathUtil.EFindMinMax((Convert.ToDouble((T2121C[2] - T2121C[1] + Decimal.One) / 365)), 0, 1);
				W3000 = 0m;
				W3050 = 0m;
				// With a paired return, the auto-CCA link runs twice with the two clients' roles
				// swapped. Each client's CCA table is linked against its own T2121, and both calls
				// add into the same W3000 and W3050.
				if (UnChanged != null)
				{
					CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, UnChanged, T2121C, Changed.TP1FishingCCATable[ACopyNo], UnChanged.TP1FishingCCATable[ACopyNo], ref W3000, ref W3050);
					CalcTP1Business_LinkTP1BusinessAutoCCA(UnChanged, Changed, UnChanged.T2121[ACopyNo], UnChanged.TP1FishingCCATable[ACopyNo], Changed.TP1FishingCCATable[ACopyNo], ref W3000, ref W3050);
				}
				else
				{
					CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, null, T2121C, Changed.TP1FishingCCATable[ACopyNo], null, ref W3000, ref W3050);
				}

				// The paired branch passes both owners' first-row percentages; without a pair, the
				// spouse percentage is zero. The result lands in CECFish, and the trailing true is
				// passed on every fishing call.
				if (UnChanged != null)
				{
					CalcTP1Business_CalcCEC(Changed.TP1FishingCEC[ACopyNo], Changed.TP1FishingCECClient[ACopyNo], UnChanged.TP1FishingCEC[ACopyNo], UnChanged.TP1FishingCECClient[ACopyNo], Changed.T2121CEC[ACopyNo], Changed.T2121CECClient[ACopyNo], UnChanged.T2121CEC[ACopyNo], UnChanged.T2121CECClient[ACopyNo], ((TSingleGroup)TPF1Owners[0]).R[0], ((TSingleGroup)TPF1OwnersU[0]).R[0], TPF1C[1], T2121C.B[0] == 1, ProRate, ref CECFish, true);
				}
				else
				{
					CalcTP1Business_CalcCEC(Changed.TP1FishingCEC[ACopyNo], Changed.TP1FishingCECClient[ACopyNo], null, null, Changed.T2121CEC[ACopyNo], Changed.T2121CECClient[ACopyNo], null, null, ((TSingleGroup)TPF1Owners[0]).R[0], Decimal.Zero, TPF1C[1], T2121C.B[0] == 1, ProRate, ref CECFish, true);
				}

				// Runs before the T2121 CCA class sums are read below.
				CalcTP1Business_CalcTP1Fishing_DoTP1FishingCCA(T1Client, T1Spouse,  Changed, UnChanged, TPF1C, TPF1CU, TPF1Owners, TPF1OwnersU, ProRate, ACopyNo);

				// Field 8 takes the column 35 total plus CECFish plus W3050, while field 9 takes
				// the column 36 total plus W3000. Field 8 counts toward gross income (17) and
				// field 9 toward other expenses (4). For example, column 35 = 1,000, CECFish = 200
				// and W3050 = 50 give field 8 = 1,250.
				decimal W3000TMP = Changed.T2121CCAClass[ACopyNo].SumSlips(35);
				decimal W3050TMP = Changed.T2121CCAClass[ACopyNo].SumSlips(36);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 8, W3000TMP + CECFish + W3050);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 9, W3050TMP + W3000);

				// The T2121 sharesman and other-income rows are linked and copied into the TP1
				// tables, keyed on column 0, then mirrored into the paired return's tables.
				T1TaxUtil.LinkAndCopyTables(Changed.T2121SharesmanTable[ACopyNo], Changed.TP1FishingSharesmanTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0] { });
				if (UnChanged != null)
				{
					StructUtil.Copy2ExpandingGroups(Changed.TP1FishingSharesmanTable[ACopyNo], UnChanged.TP1FishingSharesmanTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0] { });
				}
				T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherIncomeTable[ACopyNo], Changed.TP1FishingOtherIncomeTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0] { });
				if (UnChanged != null)
				{
					StructUtil.Copy2ExpandingGroups(Changed.T2121OtherIncomeTable[ACopyNo], UnChanged.TP1FishingOtherIncomeTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0] { });
				}
                StructUtil.Spouse2Values(TPF1C, TPF1CU, 111, Changed.TP1FishingOtherIncomeTable[ACopyNo].SumSlips(0));
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 16, TPF1C[111]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 17, TPF1C.NCSum(new int[] {10, 11, 12, 13, 14, 15, 8, 16}) +
					Changed.TP1FishingSharesmanTable[ACopyNo].SumSlips(0));
			}
			else
			{
				// On the slip path, gross income comes from RL15 column 13, or is zero without a
				// link.
				if (RL15Link != null)
				{
					StructUtil.Spouse2Values(TPF1C, TPF1CU, 17, RL15Link[13]);
				}
				else
				{
					StructUtil.Spouse2Values(TPF1C, TPF1CU, 17, Decimal.Zero);
				}
			}

			if (TPF1C.B[6] == 0)
			{
				for (int i = 20; i <= 27; i++)
				{
					StructUtil.Spouse2Values(TPF1C, TPF1CU, i, T2121C[i]);
				}
				// Auto expenses are recalculated for each client. Field 28 then sums column 21 of
				// every auto row whose byte 0 is 1, across both clients' auto tables.
				CalcTP1Business_CalcBusinessAuto(Changed, T2121C, TF1AutoTable, true);
				if (UnChanged != null)
				{
					CalcTP1Business_CalcBusinessAuto(UnChanged, UnChanged.T2121[ACopyNo], UnChanged.TP1FishingAuto[ACopyNo], true);
				}
				decimal SumAuto = 0m;
				for (int i = 0; i < TF1AutoTable.GroupCount; i++)
				{
					if (((TSingleGroup)TF1AutoTable[i]).B[0] == 1)
						SumAuto += ((TSingleGroup)TF1AutoTable[i]).R[21];
				}
				if (UnChanged != null)
				{
					for (int i = 0; i < UnChanged.TP1FishingAuto[ACopyNo].GroupCount; i++)
					{
						if (((TSingleGroup)UnChanged.TP1FishingAuto[ACopyNo][i]).B[0] == 1)
							SumAuto += ((TSingleGroup)UnChanged.TP1FishingAuto[ACopyNo][i]).R[21];
					}
				}
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 28, SumAuto);
				// Field 103 = 28 + 102. Field 107 totals 104–106, and field 30 nets out 108 and
				// 109; for example, 104–106 = 3,000, 108 = 500 and 109 = 200 give 30 = 2,300.
				// Field 36 totals 33–35, and field 38 = 36 − 37.
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 102, T2121C[102]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 103, TPF1C.NCSum(new int[] { 28, 102 }));
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 29, T2121C[29]);
				for (int i = 104; i <= 106; i++)
				{
					StructUtil.Spouse2Values(TPF1C, TPF1CU, i, T2121C[i]);
				}
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 107, TPF1C.Sum(104, 106));
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 108, T2121C[108]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 109, T2121C[109]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 30, TPF1C[107] - TPF1C[108] - TPF1C[109]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 31, T2121C[31]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 32, T2121C[32]);
				for (int i = 33; i <= 35; i++)
				{
					StructUtil.Spouse2Values(TPF1C, TPF1CU, i, T2121C[i]);
				}
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 36, TPF1C.Sum(33, 35));
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 37, T2121C[37]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 38, TPF1C[36] - TPF1C[37]);

				// CCA summary byte 0 is 1 when summary field 9 is positive or the CCA table has
				// any row, otherwise 0.
				StructUtil.Spouse2Bytes(TPF1CCASumm, TPF1CCASummU, 0, Convert.ToByte((TPF1CCASumm[9] > Decimal.Zero) || (Changed.TP1FishingCCATable[ACopyNo].GroupCount > 0)));
				// Field 4, other expenses, is the column 0 total of the linked other-expense rows
				// plus field 9 from above. Field 39 then totals the expense lines, including
				// column TPF1YStringLengthMax as it stands.
				T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherExpenses[ACopyNo], Changed.TP1FishingOtherExpenses[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0] { });
				if (UnChanged != null)
				{
					StructUtil.Copy2ExpandingGroups(Changed.TP1FishingOtherExpenses[ACopyNo], UnChanged.TP1FishingOtherExpenses[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0] { });
				}
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 4, Changed.TP1FishingOtherExpenses[ACopyNo].SumSlips(0) + TPF1C.NCSum(new int[] { 9 }));
				// Summation (39)
                StructUtil.Spouse2Values(TPF1C, TPF1CU, 39, TPF1C.NCSum(new int[] { 20, 21, 22, 23, 24, 25,
					TPF1YStringLengthMax, 27, 103, 29, 30, 31, 32, 38, 4 }));

				// Field 41 takes column 7 of the fishing CEC group. Field 42 adds 39, 18, 41 and
				// 92, and field 43, net income, is gross income 17 minus 42; for example, 33,750 −
				// 20,000 = 13,750.
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 41, Changed.TP1FishingCEC[ACopyNo][7]);
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 42, TPF1C.NCSum(
	new int[] { 39, 18, 41, 92 }));
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 43, TPF1C[17] - TPF1C[42]);
			}
			else
			{
				// Slip path: net income here is zero, and auto expenses are still recalculated,
				// but only for the Changed client.
				StructUtil.Spouse2Values(TPF1C, TPF1CU, 43, Decimal.Zero);
				CalcTP1Business_CalcBusinessAuto(Changed, T2121C, TF1AutoTable, true);
			}

			// True when field 0 of the first owner row is Active in either return. The same value
			// is passed to every personal calculation below.
			bool NetIncomeNegativePersonal;
			if (((((TSingleGroup)TPF1Owners[0]).RF[0] & FieldFlags.Active) == FieldFlags.Active) ||
				((TPF1OwnersU != null) && ((((TSingleGroup)TPF1OwnersU[0]).RF[0] & FieldFlags.Active) == FieldFlags.Active)))
			{
				NetIncomeNegativePersonal = true;
			}
			else
			{
				NetIncomeNegativePersonal = false;
			}
			// Net income is split among owner rows by the percentage in column 0, written to
			// column 1 and rounded by CDollar; for example, net 13,750 at 40% gives 5,500. Rows
			// from the last down to 2 go through Spouse2Values with their index. Row 1 is written
			// directly and has NegativeOrOver cleared on field 0, and row 0 is not written here.
			if (TPF1C.B[6] == 0)
			{
				for (int i = TPF1Owners.GroupCount - 1; i >= 2; i--)
				{
					StructUtil.Spouse2Values((TSingleGroup)TPF1Owners[i], TPF1OwnersU, i, 1, MathUtil.CDollar(TPF1C[43] * ((TSingleGroup)TPF1Owners[i]).R[0] / 100));
				}
				((TSingleGroup)TPF1Owners[1]).R[1] = MathUtil.CDollar(TPF1C[43] * ((TSingleGroup)TPF1Owners[1]).R[0] / 100);
				((TSingleGroup)TPF1Owners[1]).AndOrRF(0, ~FieldFlags.NegativeOrOver, 0);
				// Do the personal calculations
				CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(Changed, TPF1C, TPF1CLC, null, TPF1Owners, ACopyNo, NetIncomeNegativePersonal, FederalField, ProvincialField);
				T1TaxUtil.AssetListPrintCondition(Changed.TP1FishingAssetListPrint[ACopyNo], Changed.TP1FishingAssetList[ACopyNo]);
			}
			else
			{
				// Slip path: owner rows from 2 up get zero. Row 1 column 1 gets the Ack value that
				// GetT5013Values derives from the slip columns chosen above.
				for (int i = TPF1Owners.GroupCount - 1; i >= 2; i--)
				{
					StructUtil.Spouse2Values((TSingleGroup)TPF1Owners[i], TPF1OwnersU, i, 1, decimal.Zero);
				}
				if (RL15Link != null)
				{
					GetT5013Values(RL15Link[0], RL15Link.R[FederalField], RL15Link.R[ProvincialField], ref Tp, ref Ack);
					((TSingleGroup)TPF1Owners[1]).R[1] = Ack;
				}
				CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(Changed, TPF1C, TPF1CLC, RL15Link, TPF1Owners, ACopyNo, NetIncomeNegativePersonal, FederalField, ProvincialField);
			}
			// Row 1 column 1 of the paired owners is set from row 0 column 1 of this client's
			// owners, after this client's personal calculation. The paired personal calculation
			// uses the same link and field indexes.
			if (UnChanged != null)
			{
				((TSingleGroup)TPF1OwnersU[1]).R[1] = ((TSingleGroup)TPF1Owners[0]).R[1];
				CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(UnChanged, TPF1CU, TPF1CLCU, RL15Link, TPF1OwnersU, ACopyNo, NetIncomeNegativePersonal, FederalField, ProvincialField);
				T1TaxUtil.AssetListPrintCondition(UnChanged.TP1FishingAssetListPrint[ACopyNo], UnChanged.TP1FishingAssetList[ACopyNo]);
			}


			// Byte 3 is 1 only when byte 2 of this client's TP1Calc is positive, the first owner
			// percentage is above zero, and gross or net income is nonzero. The paired flag also
			// tests this client's TP1Calc.
			TPF1C.B[3] = Convert.ToByte((Changed.TP1Calc.B[2] > 0) && (((TSingleGroup)TPF1Owners[0]).R[0] > Decimal.Zero) && ((TPF1C[17] != Decimal.Zero) || (TPF1C[43] != Decimal.Zero)));
			if (UnChanged != null)
			{
				TPF1CU.B[3] = Convert.ToByte((Changed.TP1Calc.B[2] > 0) && (((TSingleGroup)TPF1OwnersU[0]).R[0] > Decimal.Zero) && ((TPF1CU[17] != Decimal.Zero) || (TPF1CU[43] != Decimal.Zero)));
			}
			// T2121 path only: TP-801 is computed for each client from fields 1 and 2 and client
			// field 16, passing string 3 of this client's group in both calls.
			if (TPF1C.B[6] == 0)
			{
				CalcTP1Business_CalcTP_801(Changed, TPF1C.S[3], TPF1C, Changed.T2121Client[ACopyNo], Changed.TP801Fishing[ACopyNo], TPF1C.B[1], TPF1C[1], TPF1C[2], TPF1CLC[16], TPF1C.B[0] == 1);
				if (UnChanged != null)
				{
					CalcTP1Business_CalcTP_801(UnChanged, TPF1C.S[3], TPF1CU, UnChanged.T2121Client[ACopyNo], UnChanged.TP801Fishing[ACopyNo], TPF1CU.B[1], TPF1CU[1], TPF1CU[2], TPF1CLCU[16], TPF1CU.B[0] == 1);
				}
				// The T1086 recipient table is shared with the paired return, keyed on column 0
				// with columns 0–4. Without a pair, a blank line with the same layout is added.
				if (UnChanged != null)
				{
					StructUtil.Share2ExpandingGroups(T10861RecipientTable, T1086CRecipientTableU, new int[1] { 0 }, new int[] { 0, 1, 2, 3, 4 }, new int[0] { });
				}
				else
				{
					T10861RecipientTable.AddBlankLine(new int[1] { 0 }, new int[] { 0, 1, 2, 3, 4 }, new int[0] { });
				}
				// GetAddressNumber takes Address by ref, and the Address passed after it is
				// whatever that call leaves. The name argument joins string 17 and trimmed string
				// 0 with a space.
				string Address = TPF1C.S[14];
				CalcTP1Business_DoT1086FarmingAndFishing(Changed, Changed.TP1Fish1086[ACopyNo], T10861RecipientTable, TPF1Owners, TPF1C[1], TPF1C[2], TPF1CLC.S[2], TPF1C.S[10], StrUtil.GetAddressNumber(ref Address), Address, (string)TPF1C.S[17] + " " + TPF1C.S[0].Trim(), TPF1C.S[15]);
				if (UnChanged != null)
				{
					Address = TPF1CU.S[14];
					CalcTP1Business_DoT1086FarmingAndFishing(UnChanged, UnChanged.TP1Fish1086[ACopyNo], T1086CRecipientTableU, TPF1OwnersU, TPF1CU[1], TPF1CU[2], TPF1CLCU.S[2], TPF1CU.S[10], StrUtil.GetAddressNumber(ref Address), Address, (string)TPF1CU.S[17] + " " + TPF1CU.S[0].Trim(), TPF1CU.S[15]);
				}
			}
		}

		/// <summary>
		/// Fills each fishing comparative from fields that CalcTP1Business_CalcTP1Fishing writes,
		/// so results reflect its last run. Copy i of the comparative pairs with copy i of every
		/// fishing group.
		/// </summary>
		public static void CalcTP1Business_CalcTP1FishingComparative(T12012Client T1Client)
		{
			for (int i = 0; i < T1Client.TP1FishingComparative5Year.CopyCount; i++)
			{
				TExpandingGroup TPF1CY = T1Client.TP1FishingComparative5Year[i];
				TExpandingGroup TPF1COwners, TP1FSTable;
				int j, k, f;
				decimal SharesmanShare;

				TSingleGroup TPF1C = T1Client.TP1Fishing[i];
				TPF1COwners = T1Client.TP1FishingOwners[i];
				TSingleGroup TPF1CLC = T1Client.TP1FishingClient[i];
				TP1FSTable = T1Client.TP1FishingSharesmanTable[i];
				TSingleGroup TPF1Comp = T1Client.TP1FishingComparative[i];
				// Row 0 holds current values. Its title reads 3-year when byte 0 of the licence
				// group is 0, and 5-year otherwise.
				TPF1CY.CheckGroup(0);
				if (T1Client.T1License.B[0] == 0)
				{
					TPF1Comp.S[0] = "TP1Fishing - 3 Year Comparative";
					TPF1Comp.S[1] = "TP1Pêche - Comparatif 3 années";
				}
				else
				{
					TPF1Comp.S[0] = "TP1Fishing - 5 Year Comparative";
					TPF1Comp.S[1] = "TP1Pêche - Comparatif 5 années";
				}

				// Row 0 copies rounded current values: columns 0–5 from fields 10–15, columns 6
				// and 7 from fields 8 and 16, column 8 the sharesman total and column 9 gross
				// income 17.
				f = 10;
				for (int c = 0; c <= 5; c++)
				{
					((TSingleGroup)TPF1CY[0]).R[c] = MathUtil.CRound(TPF1C[f]);
					f++;
				}

				((TSingleGroup)TPF1CY[0]).R[6] = MathUtil.CRound(TPF1C[8]);
				((TSingleGroup)TPF1CY[0]).R[7] = MathUtil.CRound(TPF1C[16]);

				// Sums column 0 over every sharesman row; an empty table gives 0.
				SharesmanShare = Decimal.Zero;
				for (j = 0; j < TP1FSTable.GroupCount; j++)
				{
					SharesmanShare += ((TSingleGroup)TP1FSTable[j]).R[0];
				}

				((TSingleGroup)TPF1CY[0]).R[8] = MathUtil.CRound(SharesmanShare);
				((TSingleGroup)TPF1CY[0]).R[9] = MathUtil.CRound(TPF1C[17]);
				// Columns 10–17 take expense fields 20–27, and the rest follow the expense
				// summation order, with column 25 combining fields 18 and 92.
				f = 20;
				for (int c = 10; c <= 17; c++)
				{
					((TSingleGroup)TPF1CY[0]).R[c] = MathUtil.CRound(TPF1C[f]);
					f++;
				}

				((TSingleGroup)TPF1CY[0]).R[18] = MathUtil.CRound(TPF1C[103]);
				((TSingleGroup)TPF1CY[0]).R[19] = MathUtil.CRound(TPF1C[29]);
				((TSingleGroup)TPF1CY[0]).R[20] = MathUtil.CRound(TPF1C[30]);
				((TSingleGroup)TPF1CY[0]).R[21] = MathUtil.CRound(TPF1C[31]);
				((TSingleGroup)TPF1CY[0]).R[22] = MathUtil.CRound(TPF1C[32]);
				((TSingleGroup)TPF1CY[0]).R[23] = MathUtil.CRound(TPF1C[38]);
				((TSingleGroup)TPF1CY[0]).R[24] = MathUtil.CRound(TPF1C[4]);
				((TSingleGroup)TPF1CY[0]).R[25] = MathUtil.CRound(TPF1C[18] + TPF1C[92]);
				((TSingleGroup)TPF1CY[0]).R[TPF1YStringLengthMax] = MathUtil.CRound(TPF1C[41]);
				((TSingleGroup)TPF1CY[0]).R[27] = MathUtil.CRound(TPF1C[42]);
				((TSingleGroup)TPF1CY[0]).R[28] = MathUtil.CRound(TPF1C[43]);
				((TSingleGroup)TPF1CY[0]).R[29] = MathUtil.CRound(((TSingleGroup)TPF1COwners[0]).R[0]);
				((TSingleGroup)TPF1CY[0]).R[30] = MathUtil.CRound(((TSingleGroup)TPF1COwners[0]).R[1]);
				((TSingleGroup)TPF1CY[0]).R[31] = MathUtil.CRound(TPF1CLC[12]);
				((TSingleGroup)TPF1CY[0]).R[32] = MathUtil.CRound(TPF1CLC[14]);
				((TSingleGroup)TPF1CY[0]).R[33] = MathUtil.CRound(TPF1CLC[16]);
				((TSingleGroup)TPF1CY[0]).R[34] = MathUtil.CRound(TPF1C[80]);
				((TSingleGroup)TPF1CY[0]).R[35] = MathUtil.CRound(TPF1C[81]);
				((TSingleGroup)TPF1CY[0]).R[36] = MathUtil.CRound(TPF1C[82]);
				((TSingleGroup)TPF1CY[0]).R[37] = MathUtil.CRound(TPF1CLC[92]);

				// Rows 1–4 are recomputed from their own columns: 9 = sum of 0–8, 27 = sum of 10
				// through column TPF1YStringLengthMax, 28 = 9 − 27, 30 = 28 × percentage 29 / 100
				// via CSafeDivide and rounded, and 33 = 30 − 31 − 32 + 37. For example, 28 =
				// 20,000 and 29 = 40 give 8,000.
				for (k = 1; k <= 4; k++)
				{
					TPF1CY.CheckGroup(k);
					((TSingleGroup)TPF1CY[k]).R[9] = ((TSingleGroup)TPF1CY[k]).Sum(0, 8);
					((TSingleGroup)TPF1CY[k]).R[27] = ((TSingleGroup)TPF1CY[k]).Sum(10, TPF1YStringLengthMax);
					((TSingleGroup)TPF1CY[k]).R[28] = ((TSingleGroup)TPF1CY[k]).R[9] - ((TSingleGroup)TPF1CY[k]).R[27];
					((TSingleGroup)TPF1CY[k]).R[30] = MathUtil.CRound(MathUtil.CSafeDivide(((TSingleGroup)TPF1CY[k]).R[28] * ((TSingleGroup)TPF1CY[k]).R[29], 100));
					((TSingleGroup)TPF1CY[k]).R[33] = MathUtil.CRound(((TSingleGroup)TPF1CY[k]).R[30] - ((TSingleGroup)TPF1CY[k]).R[31] - ((TSingleGroup)TPF1CY[k]).R[32] + ((TSingleGroup)TPF1CY[k]).R[37]);
				}
				// Byte 0 of row 0 is 1 only if some row 1–4 has nonzero gross or expenses. Row 0's
				// own values never affect it, and the search stops at the first hit.
				bool TP1FishCompNonBlank = false;
				for (k = 1; k <= 4; k++)
				{
					if ((((TSingleGroup)TPF1CY[k]).R[9] != decimal.Zero) ||
						(((TSingleGroup)TPF1CY[k]).R[27] != decimal.Zero))
					{
						TP1FishCompNonBlank = true;
						break;
					}
				}
				if (TP1FishCompNonBlank)
				{
					((TSingleGroup)TPF1CY[0]).B[0] = 1;
				}
				else
				{
					((TSingleGroup)TPF1CY[0]).B[0] = 0;
				}
			}
		}
	}
}
