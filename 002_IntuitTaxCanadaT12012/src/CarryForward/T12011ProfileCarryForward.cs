/*
 * Carries last year's T1164 copies and their many parallel groups into the current-year client,
 * one copy at a time. DoT1164 first reads every last-year group it needs. When a last-year spouse
 * exists, it lets each side's qualifying income and expense rows fill blanks from the other
 * through T1164SyncExpandableStuff. It then walks the last-year T1164 copies by index: a kept copy
 * is added as a new copy when TaxPayer is true, or written into the existing copy at a running
 * position when it is false, and a dropped copy is deleted at that position. CheckT2042 separately
 * replays combination changes on the spouse's T2042 copies.
 */
using System;
using ProFileTL;
using ProFileTL.Group;
using ProFileTL.Snapshot;
using ProFileTL.Client;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Util;
using static Intuit.Tax.Canada.T12011.CarryForward.T12010ProfileCarryForward;

namespace Intuit.Tax.Canada.T12012.CarryForward
{
	internal static partial class T12011ProfileCarryForward
	{
		#region Public Functions
		#region T1164
		/// <summary>
		/// Kept copies are numbered by T1164Count, so current-year positions stay dense even when
		/// last-year copies are skipped. The only reserve the method itself changes is
		/// FederalReserve, which takes an amount from the linked T1139 of each dropped copy whose
		/// B[5] is 1.
		/// </summary>
		public static void DoT1164(T12012Client T1Client, T12012Client T1Spouse, IGPClient LastYear, IGPClient LastYearSpouse, ISnapShot ASnapShot, bool TaxPayer, bool Coupled, ref decimal TP1Reserve, ref decimal FederalReserve)
		{
			// Stays null in this method and is passed as-is to each DoReserves call.
			ISingleGroup FndT1139 = null;

			// Every last-year multi group below is later read with the same Copy index as the
			// T1164 group, so each one needs at least as many copies as T1164.
			IMultiSingle lastYear_QualifyingIndexT1164 = (IMultiSingle)LastYear.GetGroup("T1163");
			IMultiSingle lastYear_T1164s = (IMultiSingle)LastYear.GetGroup("T1164");
			IMultiSingle lastYear_T1164s_client = (IMultiSingle)LastYear.GetGroup("T1164Client");
			IMultiSingle lastYear_CECs = (IMultiSingle)LastYear.GetGroup("T1164CEC");
			IMultiSingle lastYear_CECs_client = (IMultiSingle)LastYear.GetGroup("T1164CECClient");
			IMultiSingle lastYear_INVs = (IMultiSingle)LastYear.GetGroup("T1164INV");
			IMultiExpanding lastYear_Owners = (IMultiExpanding)LastYear.GetGroup("T1164Owners");
			IMultiSingle lastYear_CAIS = (IMultiSingle)LastYear.GetGroup("T1CAIS");
			IMultiSingle lastYear_CAIS_LivestockInventoryUnits = (IMultiSingle)LastYear.GetGroup("T1CAISLivestockInventoryUnits");
			IMultiExpanding lastYear_QualifyingIncomes = (IMultiExpanding)LastYear.GetGroup("T1164QualifyingIncome");
			IMultiExpanding lastYear_PreviousYearIncomes = (IMultiExpanding)LastYear.GetGroup("T11645YearQIncomePrev");
			IMultiExpanding lastYear_QualifyingExpenses = (IMultiExpanding)LastYear.GetGroup("T1164QualifyingExpenses");
			IMultiExpanding lastYear_PreviousYearExpenses = (IMultiExpanding)LastYear.GetGroup("T11645YearQExpensesPrev");
			IMultiExpanding lastYear_BusinessParts = (IMultiExpanding)LastYear.GetGroup("T11645Year");
			IMultiExpanding lastYear_OtherHomeExpenses = (IMultiExpanding)LastYear.GetGroup("T1164OtherHomeExpenses");
			IMultiExpanding lastYear_OtherIncomes = (IMultiExpanding)LastYear.GetGroup("T1164OtherIncome");
			IMultiExpanding lastYear_OtherAmountsDeductible = (IMultiExpanding)LastYear.GetGroup("T1164OtherAmountsDeductible");
			IMultiExpanding lastYear_CCAClass8s = (IMultiExpanding)LastYear.GetGroup("T1164PartnerCCAClass8");
			IMultiExpanding lastYear_CCAClasses = (IMultiExpanding)LastYear.GetGroup("T1164CCAClass");
			IMultiExpanding lastYear_CCAAssets = (IMultiExpanding)LastYear.GetGroup("T1164CCAAsset");
			IMultiExpanding lastYear_CCAAutos = (IMultiExpanding)LastYear.GetGroup("T1164PartnerCCAAuto");
			IMultiExpanding lastYear_NonEligibleExpenses = (IMultiExpanding)LastYear.GetGroup("T1164NonEligibleExpenses");
			IMultiExpanding lastYear_OtherDeductions = (IMultiExpanding)LastYear.GetGroup("T1164OtherDeductions");
			IMultiExpanding lastYear_CAIS_CropInventories = (IMultiExpanding)LastYear.GetGroup("T1CAISCropInventory");
			IMultiExpanding lastYear_CAIS_LivestockInventories = (IMultiExpanding)LastYear.GetGroup("T1CAISLivestockInventory");
			IMultiExpanding lastYear_CAIS_PurchaseInputsValuations = (IMultiExpanding)LastYear.GetGroup("T1CAISPurchaseInputsValuation");
			IMultiExpanding lastYear_CAIS_PurchaseDeferredIncomeReceivables = (IMultiExpanding)LastYear.GetGroup("T1CAISPurchaseDeferredIncomeReceivables");
			IMultiExpanding lastYear_CAIS_AccountsPayable = (IMultiExpanding)LastYear.GetGroup("T1CAISAccountsPayable");
			IMultiSingle lastYear_T1139s = (IMultiSingle)LastYear.GetGroup("T1139");
			ISingleGroup lastYear_TP1Calcs = (ISingleGroup)LastYear.GetGroup("TP1Calc");
			ISingleGroup lastYear_VD358s = (ISingleGroup)LastYear.GetGroup("VD358");

			// These spouse groups stay null without a last-year spouse; every later read of them
			// is guarded by a LastYearSpouse null check.
			IMultiSingle lastYearSpouse_T1164s = null;

			IMultiExpanding lastYearSpouse_Owners = null;
			IMultiExpanding lastYearSpouse_CCAAssets = null;
			IMultiExpanding lastYearSpouse_CCAClasses = null;
			if (LastYearSpouse != null)
			{
				lastYearSpouse_T1164s = (IMultiSingle)LastYearSpouse.GetGroup("T1164");
				lastYearSpouse_Owners = (IMultiExpanding)LastYearSpouse.GetGroup("T1164Owners");
				lastYearSpouse_CCAAssets = (IMultiExpanding)LastYearSpouse.GetGroup("T1164CCAAsset");
				lastYearSpouse_CCAClasses = (IMultiExpanding)LastYearSpouse.GetGroup("T1164CCAClass");

				// The fill happens before the loop, so the comparative copies made per business
				// already see values taken from the other spouse.
				T1164SyncExpandableStuff(lastYear_QualifyingIncomes, (IMultiExpanding) LastYearSpouse.GetGroup("T1164QualifyingIncome"));
				T1164SyncExpandableStuff(lastYear_QualifyingExpenses, (IMultiExpanding) LastYearSpouse.GetGroup("T1164QualifyingExpenses"));
			}

			// T1164Count counts only the copies kept so far and is the current-year position for
			// both the spouse-side update and deletion.
			int T1164Count = 0;
			// Qualified and PropertyIncome are one-shot flags: once set, later copies in the same
			// branch skip the S[13] and [1] carry.
			bool Qualified = false;
			bool PropertyIncome = false;
			for (int Copy = 0; Copy <= lastYear_T1164s.CopyCount - 1; Copy++)
			{
				ISingleGroup FndT1163 = lastYear_QualifyingIndexT1164[Copy];
				ISingleGroup T1164 = lastYear_T1164s[Copy];
				ISingleGroup FndT1CAIS = lastYear_CAIS[Copy];
				ISingleGroup FndT1CAISLivestockInventoryUnit = lastYear_CAIS_LivestockInventoryUnits[Copy];
				ISingleGroup T1164Client = lastYear_T1164s_client[Copy];
				ISingleGroup CEC = lastYear_CECs[Copy];
				ISingleGroup CEC_Client = lastYear_CECs_client[Copy];
				ISingleGroup INV = lastYear_INVs[Copy];
				IExpandingGroup Owners = lastYear_Owners[Copy];

				// Short-circuit order matters here: without a last-year spouse the spouse test is
				// never reached, so the null spouse group is never indexed.
				if ((T1164.B[1] != 2) && (T1164.B[5] != 1) && ((LastYearSpouse == null) || ((lastYearSpouse_T1164s[Copy].B[5] != 1)))) //If Not Deleted or Spouse Ceased Business
				{
					// A copy that this emptiness check, over the listed field sets, treats as
					// empty is deleted in the else branch instead of carried.
					if (!T1164.IsEmptyIncludes(new int[] { 13, 95, 97 }, new int[] { 24 }))
					{
						if (TaxPayer)
						{
							// The new copy is created with HasObjectFlag, and its CopyNo then
							// indexes every parallel current-year group for this business.
							TSingleGroup T1164_TaxPayer = T1Client.T1164[T1Client.T1164.AddCombination(ProFileTL.Field.FieldFlags.HasObjectFlag)];
							TSingleGroup T1163_TaxPayer = T1Client.T1163[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1CAIS_TaxPayer = T1Client.T1CAIS[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1CAISCropInventory_TaxPayer = T1Client.T1CAISCropInventory[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1CAISLivestockInventory_TaxPayer = T1Client.T1CAISLivestockInventory[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1CAISPurchaseInputsValuation_TaxPayer = T1Client.T1CAISPurchaseInputsValuation[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1CAISPurchaseDeferredIncomeReceivables_TaxPayer = T1Client.T1CAISPurchaseDeferredIncomeReceivables[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1CAISAccountsPayable_TaxPayer = T1Client.T1CAISAccountsPayable[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1CAISLivestockInventoryUnits_TaxPayer = T1Client.T1CAISLivestockInventoryUnits[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1164Client_TaxPayer = T1Client.T1164Client[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1164Owners = T1Client.T1164Owners[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1164CEC_TaxPayer = T1Client.T1164CEC[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1164CECClient_TaxPayer = T1Client.T1164CECClient[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1164INV_TaxPayer = T1Client.T1164INV[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T11645Year = T1Client.T11645Year[(int)T1164_TaxPayer.CopyNo];
							// Comparative data is copied first, from the same last-year copy index
							// as the T1164 being carried.
							DoT1164_DoT1164Comparative(T1Client.T1164QualifyingIncome[(int)T1164_TaxPayer.CopyNo],
								T1Client.T1164QualifyingExpenses[(int)T1164_TaxPayer.CopyNo],
								lastYear_QualifyingIncomes[Copy],
								lastYear_QualifyingExpenses[Copy]);
							DoBusinessComparative(
								T11645Year,
								lastYear_BusinessParts[Copy],
								false);
							T1164_TaxPayer.B[9] = 1; 
							T1163_TaxPayer.B[1] = FndT1163.B[1];
							T1163_TaxPayer.B[30] = FndT1163.B[30];
							T1163_TaxPayer.B[32] = FndT1163.B[32];
							T1163_TaxPayer.B[33] = FndT1163.B[33];
							// Only the first copy whose first owner row has a positive R[0]
							// carries S[13] and the counter in [1]. PropertyIncome can also be set
							// below by B[30], which then blocks this carry for later copies.
							if ((Owners.Group(0).R[0] > 0) && (!PropertyIncome))
							{
								T1163_TaxPayer.S[13] = FndT1163.S[13];
								// The counter is advanced and capped at 99. Example: 5 becomes 6
								// and 98 becomes 99, while 99, or a negative value, gives 99.
								if ((FndT1163[1] >= 0) && (FndT1163[1] < 99))
								{
									T1163_TaxPayer[1] = FndT1163[1] + 1;
								}
								else
								{
									T1163_TaxPayer[1] = 99;
								}
								PropertyIncome = true;
							}
							T1163_TaxPayer.B[10] = FndT1163.B[10];
							T1163_TaxPayer.B[12] = FndT1163.B[12];
							// The running position T1164Count is passed along with the new copy
							// and both last-year and current-year CEC, INV and client groups.
							DoT1164_DoT1164Info(T1Client, T1164_TaxPayer, T1164Client_TaxPayer, T1164CEC_TaxPayer, T1164CECClient_TaxPayer, T1164INV_TaxPayer, T1164, T1164Client, CEC, CEC_Client, INV, T1164Count);
							if (T1163_TaxPayer.B[30] == 1)
							{
								T1163_TaxPayer.S[20] = FndT1163.S[20];
								T1163_TaxPayer.S[15] = FndT1163.S[15];
								T1163_TaxPayer[4] = FndT1163[4];
								T1163_TaxPayer[5] = FndT1163[5];
								T1163_TaxPayer[6] = FndT1163[6];
								T1163_TaxPayer.S[16] = FndT1163.S[16];
								T1163_TaxPayer.B[14] = FndT1163.B[14];
								T1163_TaxPayer.B[15] = FndT1163.B[15];
								T1163_TaxPayer.B[16] = FndT1163.B[16];
								T1163_TaxPayer.B[17] = FndT1163.B[17];
								T1163_TaxPayer.B[18] = FndT1163.B[18];
								T1163_TaxPayer.B[19] = FndT1163.B[19];
								T1163_TaxPayer.B[20] = FndT1163.B[20];
								// This test reads the current-year S[14] before the assignment
								// below overwrites it, so B[21] reflects the value held before the
								// carry. Moving the copy above the test would change the result.
								if (T1163_TaxPayer.S[14] != " ")
								{
									T1163_TaxPayer.B[21] = 1;
								}
								else
								{
									T1163_TaxPayer.B[21] = 0;
								}
								T1163_TaxPayer.S[14] = FndT1163.S[14];
								PropertyIncome = true;
							}
							T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherHomeExpenses[(int)T1164_TaxPayer.CopyNo], lastYear_OtherHomeExpenses[Copy], new int[] { }, new int[] { 0 }, new int[] { });
							// Without a current-year spouse, only the taxpayer's owners table is
							// filled, and no spouse rows are passed.
							if (T1Spouse == null)
							{
								DoT1164BusinessOwnersTable(
									T1164Owners,
									null,
									Owners,
									null /*SpouseOwners*/,
									null /*Partners*/);
							}
							else
							{
								((TPrimativeGroup)T1Spouse.T1164Owners[(int)T1164_TaxPayer.CopyNo]).ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
								DoT1164BusinessOwnersTable(
									T1164Owners,
									T1Spouse.T1164Owners[(int)T1164_TaxPayer.CopyNo],
									Owners,
									LastYearSpouse == null ? null : lastYearSpouse_Owners[Copy],
									null /*Partners*/);
							}
							// The same B[30] test guards the CAIS text fields, inventories,
							// payables and receivables, so none of them are carried when it is not
							// 1.
							if (T1163_TaxPayer.B[30] == 1)
							{
								// Copies the six text fields S[8] through S[13].
								for (int J = 8; J <= 13; J++)
								{
									T1CAIS_TaxPayer.S[J] = FndT1CAIS.S[J];
								}
								T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISCropInventory[(int)T1164_TaxPayer.CopyNo], lastYear_CAIS_CropInventories[Copy], new int[] { }, new int[] { 1, 2 }, new int[] { }, new int[] { }, new int[] { 1, 2 }, new int[] { });
								T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISLivestockInventory[(int)T1164_TaxPayer.CopyNo], lastYear_CAIS_LivestockInventories[Copy], new int[] { 0 }, new int[] { }, new int[] { }, new int[] { 0 }, new int[] { }, new int[] { });
								// Copies the four numeric fields 19 through 22, followed by four
								// of the unit text fields.
								for (int J = 19; J <= 22; J++)
								{
									T1CAISLivestockInventoryUnits_TaxPayer[J] = FndT1CAISLivestockInventoryUnit[J];
								}
								T1CAISLivestockInventoryUnits_TaxPayer.S[1] = FndT1CAISLivestockInventoryUnit.S[1];
								T1CAISLivestockInventoryUnits_TaxPayer.S[4] = FndT1CAISLivestockInventoryUnit.S[4];
								T1CAISLivestockInventoryUnits_TaxPayer.S[7] = FndT1CAISLivestockInventoryUnit.S[7];
								T1CAISLivestockInventoryUnits_TaxPayer.S[10] = FndT1CAISLivestockInventoryUnit.S[10];
								T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISPurchaseInputsValuation[(int)T1164_TaxPayer.CopyNo], lastYear_CAIS_PurchaseInputsValuations[Copy], new int[] { }, new int[] { 1 }, new int[] { }, new int[] { }, new int[] { 1 }, new int[] { });
								T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISPurchaseDeferredIncomeReceivables[(int)T1164_TaxPayer.CopyNo], lastYear_CAIS_PurchaseDeferredIncomeReceivables[Copy], new int[] { }, new int[] { 1 }, new int[] { }, new int[] { }, new int[] { 1 }, new int[] { });
								T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISAccountsPayable[(int)T1164_TaxPayer.CopyNo], lastYear_CAIS_AccountsPayable[Copy], new int[] { }, new int[] { 1 }, new int[] { }, new int[] { }, new int[] { 1 }, new int[] { });
							}
							DoReserves(T1164Client_TaxPayer, T1164, lastYear_T1164s, lastYear_T1139s, FndT1139, Copy);
							T1164Client_TaxPayer[9] = T1164Client[9];
							// When B[1] is 3 and a linked last-year copy is found, the other
							// income, non-eligible expense, deduction and deductible tables, plus
							// field 26 and the client flag, come from the linked copy's index.
							// Without a link they come from this copy, as in the final else.
							if (T1164.B[1] == 3)
							{
								ISingleGroup LinkedT1164 = T1164.FindLinkISingle(lastYear_T1164s);
								if (LinkedT1164 != null)
								{
									int index = LinkedT1164.CopyNo;
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherIncome[(int)T1164_TaxPayer.CopyNo], lastYear_OtherIncomes[index], new int[] { }, new int[] { 0 }, new int[] { });
									T1TaxUtil.CopyExpandableTable(T1Client.T1164NonEligibleExpenses[(int)T1164_TaxPayer.CopyNo], lastYear_NonEligibleExpenses[index], new int[] { }, new int[] { 0 }, new int[] { });
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherDeductions[(int)T1164_TaxPayer.CopyNo], lastYear_OtherDeductions[index], new int[] { }, new int[] { 0 }, new int[] { });
									T1164_TaxPayer[26] = lastYear_T1164s[index][26];
									// B[0] is copied only when it is 1, so a 0 last year leaves
									// the current value unchanged.
									if (lastYear_T1164s_client[index].B[0] == 1)
									{
										T1164Client_TaxPayer.B[0] = lastYear_T1164s_client[index].B[0];
									}
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[(int)T1164_TaxPayer.CopyNo], lastYear_OtherAmountsDeductible[index], new int[] { }, new int[] { 0 }, new int[] { });
								}
								else
								{
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherIncome[(int)T1164_TaxPayer.CopyNo], lastYear_OtherIncomes[Copy], new int[] { }, new int[] { 0 }, new int[] { });
									T1TaxUtil.CopyExpandableTable(T1Client.T1164NonEligibleExpenses[(int)T1164_TaxPayer.CopyNo], lastYear_NonEligibleExpenses[Copy], new int[] { }, new int[] { 0 }, new int[] { });
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherDeductions[(int)T1164_TaxPayer.CopyNo], lastYear_OtherDeductions[Copy], new int[] { }, new int[] { 0 }, new int[] { });
									T1164_TaxPayer[26] = T1164[26];
									if (lastYear_T1164s_client[Copy].B[0] == 1)
									{
										T1164Client_TaxPayer.B[0] = lastYear_T1164s_client[Copy].B[0];
									}
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[(int)T1164_TaxPayer.CopyNo], lastYear_OtherAmountsDeductible[Copy], new int[] { }, new int[] { 0 }, new int[] { });
								}
							}
							else
							{
								T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherIncome[(int)T1164_TaxPayer.CopyNo], lastYear_OtherIncomes[Copy], new int[] { }, new int[] { 0 }, new int[] { });
								T1TaxUtil.CopyExpandableTable(T1Client.T1164NonEligibleExpenses[(int)T1164_TaxPayer.CopyNo], lastYear_NonEligibleExpenses[Copy], new int[] { }, new int[] { 0 }, new int[] { });
								T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherDeductions[(int)T1164_TaxPayer.CopyNo], lastYear_OtherDeductions[Copy], new int[] { }, new int[] { 0 }, new int[] { });
								T1164_TaxPayer[26] = T1164[26];
								if (lastYear_T1164s_client[Copy].B[0] == 1)
								{
									T1164Client_TaxPayer.B[0] = lastYear_T1164s_client[Copy].B[0];
								}
								T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[(int)T1164_TaxPayer.CopyNo], lastYear_OtherAmountsDeductible[Copy], new int[] { }, new int[] { 0 }, new int[] { });
							}
							// When a spouse exists in both years, and the first owner row has zero
							// while the second is positive, the CCA classes and assets come from
							// the spouse's last-year groups. Otherwise they come from the
							// taxpayer's own.
							if (T1Spouse != null && LastYearSpouse != null && ((Owners.Group(0).R[0] == 0) && (Owners.Group(1).R[0] > 0)))
							{
								// The boolean is true when last year's TP1Calc B[2] is positive,
								// and T1164.R[2] is passed along with it.
								ProFileCCACarryForward(T1Client, T1Client.T1164CCAClass[(int)T1164_TaxPayer.CopyNo], T1Client.T1164CCAAsset[(int)T1164_TaxPayer.CopyNo], lastYearSpouse_CCAClasses[Copy], lastYearSpouse_CCAAssets[Copy], (lastYear_TP1Calcs.B[2] > 0), T1164.R[2]);
							}
							else
							{
								ProFileCCACarryForward(T1Client, T1Client.T1164CCAClass[(int)T1164_TaxPayer.CopyNo], T1Client.T1164CCAAsset[(int)T1164_TaxPayer.CopyNo], lastYear_CCAClasses[Copy], lastYear_CCAAssets[Copy], (lastYear_TP1Calcs.B[2] > 0), T1164.R[2]);
							}
							// Here T1164Client and T1164 are the same last-year groups as
							// lastYear_T1164s_client[Copy] and lastYear_T1164s[Copy] used in the
							// other branch, so both branches pass the same three switches.
							DoCCAAutoTransfer(
								T1Client,
								T1Client.T1164PartnerCCAClass8[(int)T1164_TaxPayer.CopyNo],
								lastYear_CCAClass8s[Copy],
								T1Client.T1164PartnerCCAAuto[(int)T1164_TaxPayer.CopyNo],
								lastYear_CCAAutos[Copy],
								(T1164Client.B[1] == 1 && T1164Client[79] > 0 && T1164.B[5] == 0), //Reverse autos switch
								(lastYear_TP1Calcs.B[2] > 0 && lastYear_VD358s[72] > 0), //Make Autos S8
								(T1164Client.B[1] == 1 && T1164Client[79] == 0 && T1164Client[80] > 0 && T1164.B[5] == 0)); //Write off car cost
						}
						else
						{
							// This branch adds nothing: it writes into the current copy already at
							// position T1164Count. Each group touched is set to ResetObjectFlag
							// before it is written.
							TSingleGroup T1164_TaxPayer = T1Client.T1164[T1164Count];
							TSingleGroup T1164Client_TaxPayer = T1Client.T1164Client[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1164CECClient_TaxPayer = T1Client.T1164CECClient[(int)T1164_TaxPayer.CopyNo];
							TExpandingGroup T1164Owners = T1Client.T1164Owners[(int)T1164_TaxPayer.CopyNo];
							TSingleGroup T1163_TaxPayer = T1Client.T1163[(int)T1164_TaxPayer.CopyNo];
							T1164_TaxPayer.ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1164Client_TaxPayer.ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1164Owners.ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1163_TaxPayer.ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1163_TaxPayer.B[1] = FndT1163.B[1];
							T1163_TaxPayer.B[30] = FndT1163.B[30];
							T1163_TaxPayer.B[32] = FndT1163.B[32];
							T1163_TaxPayer.B[33] = FndT1163.B[33];
							if ((Owners.Group(0).R[0] > 0) && (!Qualified))
							{
								T1163_TaxPayer.S[13] = FndT1163.S[13];
								// Unlike the taxpayer branch, there is no cap at 99. A zero
								// counter is left as it stands, and any other value, including
								// negatives, is advanced by one.
								if (FndT1163[1] != 0)
								{
									T1163_TaxPayer[1] = FndT1163[1] + 1;
								}
								Qualified = true;
							}
							T1164_TaxPayer.B[6] = T1164.B[6];
							T1164_TaxPayer.B[7] = T1164.B[7];
							T1164_TaxPayer.B[8] = T1164.B[8];
							TExpandingGroup T11645Year = T1Client.T11645Year[(int)T1164_TaxPayer.CopyNo];
							T11645Year.ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1Client.T1164QualifyingIncome[(int)T1164_TaxPayer.CopyNo].ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1Client.T1164QualifyingExpenses[(int)T1164_TaxPayer.CopyNo].ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1164_TaxPayer.B[9] = 1;
							DoT1164_DoT1164Comparative(
								T1Client.T1164QualifyingIncome[(int)T1164_TaxPayer.CopyNo],
								T1Client.T1164QualifyingExpenses[(int)T1164_TaxPayer.CopyNo],
								lastYear_QualifyingIncomes[Copy],
								lastYear_QualifyingExpenses[Copy]);
							DoBusinessComparative(
								T11645Year, 
								lastYear_BusinessParts[Copy],
								false);

							// Reserves are worked out after the comparative tables, just as in the
							// taxpayer branch.
							DoReserves(T1164Client_TaxPayer, T1164, lastYear_T1164s, lastYear_T1139s, FndT1139, Copy);
							T1Client.T1164PartnerCCAClass8[(int)T1164_TaxPayer.CopyNo].ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1Client.T1164PartnerCCAAuto[(int)T1164_TaxPayer.CopyNo].ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							DoCCAAutoTransfer(
								T1Client,
								T1Client.T1164PartnerCCAClass8[(int)T1164_TaxPayer.CopyNo],
								lastYear_CCAClass8s[Copy],
								T1Client.T1164PartnerCCAAuto[(int)T1164_TaxPayer.CopyNo],
								lastYear_CCAAutos[Copy],
								(lastYear_T1164s_client[Copy].B[1] == 1 && lastYear_T1164s_client[Copy][79] > 0 && lastYear_T1164s[Copy].B[5] == 0), //Reverse autos switch
								(lastYear_TP1Calcs.B[2] > 0 && lastYear_VD358s[72] > 0), //Make Autos S8
								(lastYear_T1164s_client[Copy].B[1] == 1 && lastYear_T1164s_client[Copy][79] == 0 && lastYear_T1164s_client[Copy][80] > 0 && lastYear_T1164s[Copy].B[5] == 0)); //Write off car cost
							T1164CECClient_TaxPayer.ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag; //CEC
							// Field 1 here takes last year's CEC client field 6, so the source and
							// target numbers differ.
							T1164CECClient_TaxPayer[1] = CEC_Client[6];
							T1164Client_TaxPayer[20] = T1164Client[40]; //Commission
							T1164Client_TaxPayer[25] = T1164Client[25]; //L7
							T1164Client_TaxPayer[26] = T1164Client[26]; //L8
							T1Client.T1164OtherHomeExpenses[(int)T1164_TaxPayer.CopyNo].ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherHomeExpenses[(int)T1164_TaxPayer.CopyNo], lastYear_OtherHomeExpenses[Copy], new int[] { }, new int[] { 0 }, new int[] { });
							T1164_TaxPayer[26] = T1164[26];
							if (lastYear_T1164s_client[Copy].B[0] == 1)
							{
								T1164Client_TaxPayer.B[0] = lastYear_T1164s_client[Copy].B[0];
							}
							T1Client.T1164OtherAmountsDeductible[(int)T1164_TaxPayer.CopyNo].ChangeMode = ProFileTL.Field.FieldFlags.ResetObjectFlag;
							T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[(int)T1164_TaxPayer.CopyNo], lastYear_OtherAmountsDeductible[Copy], new int[] { }, new int[] { 0 }, new int[] { });
						}
						// The counter advances only for carried copies.
						T1164Count = T1164Count + 1;
					}
					else
					{
						// The copy at the current position is removed from the snapshot along with
						// its attachments and checklist. T1164Count is not advanced, so later kept
						// copies use the same position. Convert.ToInt16 throws if the count
						// exceeds 32767.
						ASnapShot.DeleteCombination(T1Client.T1164.CombinationID, Convert.ToInt16(T1164Count));
						T1Client.DeleteCombinationAttachments(T1Client.T1164.CombinationID, T1164Count);
						T1Client.DeleteCombinationCheckList(T1Client.T1164.CombinationID, Convert.ToInt16(T1164Count));
					}
				}
				else
				{
					ASnapShot.DeleteCombination(T1Client.T1164.CombinationID, Convert.ToInt16(T1164Count));
					T1Client.DeleteCombinationAttachments(T1Client.T1164.CombinationID, T1164Count);
					T1Client.DeleteCombinationCheckList(T1Client.T1164.CombinationID, Convert.ToInt16(T1164Count));
					// Even when a copy is dropped, a B[5] of 1 still adds field 45 of its linked
					// last-year T1139 to FederalReserve. With no link found, nothing is added.
					if (T1164.B[5] == 1)
					{
						ISingleGroup FndT139 = T1164.FindLinkISingle(lastYear_T1139s);
						if (FndT139 != null)
						{
							FederalReserve += FndT139[45];
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Fills blanks in boxes 9 and 10 of each row from the matching row on the other side, in
		/// both directions. Example: 0 on this side and 250 on the spouse's gives 250 on both; 100
		/// against 250 changes neither. Only copies and rows present on both sides are visited, and
		/// passing the same object twice does nothing.
		/// </summary>
		static void T1164SyncExpandableStuff(IMultiExpanding T1164QualifyingExpensesLastYear, IMultiExpanding T1164QualifyingExpensesSpouseLastYear)
		{
			if (T1164QualifyingExpensesLastYear != T1164QualifyingExpensesSpouseLastYear)
			{
				for (int Index = 0; Index < T1164QualifyingExpensesLastYear.CopyCount && Index < T1164QualifyingExpensesSpouseLastYear.CopyCount; Index++)
				{
					for (int Count = 0; Count < T1164QualifyingExpensesLastYear[Index].GroupCount && Count < T1164QualifyingExpensesSpouseLastYear[Index].GroupCount; Count++)
					{
						for (int Boxes = 9; Boxes <= 10; Boxes++)
						{
							// The first test fills this side. The second test then sees a nonzero
							// value on this side, so it cannot copy a zero back.
							if ((T1164QualifyingExpensesLastYear[Index].Group(Count).R[Boxes] == 0) && (T1164QualifyingExpensesSpouseLastYear[Index].Group(Count).R[Boxes] != 0))
							{
								T1164QualifyingExpensesLastYear[Index].Group(Count).R[Boxes] = T1164QualifyingExpensesSpouseLastYear[Index].Group(Count).R[Boxes];
							}
							if ((T1164QualifyingExpensesSpouseLastYear[Index].Group(Count).R[Boxes] == 0) && (T1164QualifyingExpensesLastYear[Index].Group(Count).R[Boxes] != 0))
							{
								T1164QualifyingExpensesSpouseLastYear[Index].Group(Count).R[Boxes] = T1164QualifyingExpensesLastYear[Index].Group(Count).R[Boxes];
							}
						}
					}
				}
			}
		}
		
		#endregion

		/// <summary>
		/// Replays combination changes on the spouse's T2042 copies from last to first. The loop
		/// count comes from the taxpayer's T2042 group, while the calls go to the spouse's. Without
		/// a spouse nothing happens.
		/// </summary>
		public static void CheckT2042(T12012Client T1Client, T12012Client T1Spouse)
		{
			if (T1Spouse != null)
			{
				for (int Copies = T1Client.T2042.CopyCount - 1; Copies >= 0; Copies--)
				{
					T1Spouse.T2042.CombinationChanges(Copies);
				}
			}
		}
		#endregion
	}
}
