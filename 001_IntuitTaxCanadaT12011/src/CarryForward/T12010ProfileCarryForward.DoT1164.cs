/*
 * Carries last year's T1164 copies, with their parallel groups (T1163, T1CAIS tables, owners, CCA,
 * reserves and expense tables), into the current-year client. DoT1164 walks each prior T1164 copy
 * j. A copy that passes the filters is either added as a new carried-forward combination (taxpayer
 * pass) or filled in place at position NewFormCount under comparative-load change mode (spouse
 * pass), and NewFormCount then advances. A copy that fails falls to a delete step at the current
 * NewFormCount, and a failed copy whose B[5] is 1 adds its linked T1139 amount into
 * FederalReserve. CheckT2042 walks the taxpayer's T2042 copies in reverse when a spouse is given.
 */
using ProFileTL.Field;
using Intuit.Tax.Engine.Group;
using ProFileTL.Group;
using ProFileTL.Client;
using ProFileTL.Snapshot;
using Intuit.Tax.Engine;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T1.Util;
using System;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Xml.XPath;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
	internal static partial class T12010ProfileCarryForward
	{
		#region Carry Forward
		/// <summary>
		/// TaxPayer picks the branch for each kept copy: true adds new combinations to T1Client,
		/// false fills copies T1Client already holds. FederalReserve is added to, never reset, so
		/// the caller's starting value is kept.
		/// </summary>
		public static void DoT1164(T12011Client T1Client, T12011Client T1Spouse, IGPClient LastYear, IGPClient LastYearSpouse, ISnapShot ASnapShot, bool TaxPayer, bool Coupled, ref decimal TP1Reserve, ref decimal FederalReserve)
		{
			int i;
			int j;
			// Every prior group fetched here runs parallel to T1164 and is indexed by the same
			// copy number j inside the loop. Each must therefore have at least as many copies as
			// last year's T1164.
			IMultiSingle T1163Prev = (IMultiSingle) LastYear.GetGroup("T1163");
			IMultiSingle T1164Prev = (IMultiSingle) LastYear.GetGroup("T1164");
			IMultiSingle gmT1164Client = (IMultiSingle) LastYear.GetGroup("T1164Client");
			IMultiSingle T1164CEC = (IMultiSingle) LastYear.GetGroup("T1164CEC");
			IMultiSingle gmT1164CECClient = (IMultiSingle) LastYear.GetGroup("T1164CECClient");
			IMultiSingle T1164INV = (IMultiSingle) LastYear.GetGroup("T1164INV");
			IMultiExpanding T1164Owners = (IMultiExpanding) LastYear.GetGroup("T1164Owners");
			IMultiSingle gmT1CAIS = (IMultiSingle) LastYear.GetGroup("T1CAIS");
			IMultiSingle gmT1CAISLivestockInventoryUnits = (IMultiSingle) LastYear.GetGroup("T1CAISLivestockInventoryUnits");
			IMultiExpanding gmT1164QualifyingIncome = (IMultiExpanding) LastYear.GetGroup("T1164QualifyingIncome");
			IMultiExpanding T1164QualifyingIncomePrev = (IMultiExpanding) LastYear.GetGroup("T11645YearQIncomePrev");
			IMultiExpanding gmT1164QualifyingExpenses = (IMultiExpanding) LastYear.GetGroup("T1164QualifyingExpenses");
			IMultiExpanding T1164QualifyingExpensesPrev = (IMultiExpanding) LastYear.GetGroup("T11645YearQExpensesPrev");
			IMultiExpanding gmT11645Year = (IMultiExpanding) LastYear.GetGroup("T11645Year");
			IMultiExpanding T1164OtherHomeExpenses = (IMultiExpanding) LastYear.GetGroup("T1164OtherHomeExpenses");
			IMultiExpanding gmT1164OtherIncome = (IMultiExpanding) LastYear.GetGroup("T1164OtherIncome");
			IMultiExpanding T1164OtherAmountsDeductible = (IMultiExpanding) LastYear.GetGroup("T1164OtherAmountsDeductible");
			IMultiExpanding gmT1164PartnerCCAClass8 = (IMultiExpanding) LastYear.GetGroup("T1164PartnerCCAClass8");
			IMultiExpanding gmT1164CCAClass = (IMultiExpanding) LastYear.GetGroup("T1164CCAClass");
			IMultiExpanding gmT1164CCAAsset = (IMultiExpanding) LastYear.GetGroup("T1164CCAAsset");
			IMultiExpanding gmT1164PartnerCCAAuto = (IMultiExpanding) LastYear.GetGroup("T1164PartnerCCAAuto");
			IMultiExpanding gmT1164NonEligibleExpenses = (IMultiExpanding) LastYear.GetGroup("T1164NonEligibleExpenses");
			IMultiExpanding gmT1164OtherDeductions = (IMultiExpanding) LastYear.GetGroup("T1164OtherDeductions");
			IMultiExpanding gmT1CAISCropInventory = (IMultiExpanding) LastYear.GetGroup("T1CAISCropInventory");
			IMultiExpanding gmT1CAISLivestockInventory = (IMultiExpanding) LastYear.GetGroup("T1CAISLivestockInventory");
			IMultiExpanding gmT1CAISPurchaseInputsValuation = (IMultiExpanding) LastYear.GetGroup("T1CAISPurchaseInputsValuation");
			IMultiExpanding gmT1CAISPurchaseDeferredIncomeReceivables = (IMultiExpanding) LastYear.GetGroup("T1CAISPurchaseDeferredIncomeReceivables");
			IMultiExpanding gmT1CAISAccountsPayable = (IMultiExpanding) LastYear.GetGroup("T1CAISAccountsPayable");
			IMultiSingle gmT1139 = (IMultiSingle) LastYear.GetGroup("T1139");
			ISingleGroup T1TP1Prev = (ISingleGroup) LastYear.GetGroup("TP1Calc");
			ISingleGroup gmVD358 = (ISingleGroup) LastYear.GetGroup("VD358");

			// These stay null when there is no prior-year spouse return, and later code checks for
			// that before using them.
			IMultiSingle T1164PrevSpouse = null;
			IMultiExpanding T1164OwnersSpouse = null;
			IMultiExpanding T1164CCAAssetSpouse = null;
			IMultiExpanding T1164CCAClassSpouse = null;

			if (LastYearSpouse != null)
			{
				T1164PrevSpouse = (IMultiSingle) LastYearSpouse.GetGroup("T1164");
				T1164OwnersSpouse = (IMultiExpanding) LastYearSpouse.GetGroup("T1164Owners");
				T1164CCAAssetSpouse = (IMultiExpanding) LastYearSpouse.GetGroup("T1164CCAAsset");
				T1164CCAClassSpouse = (IMultiExpanding) LastYearSpouse.GetGroup("T1164CCAClass");
			}

			TSingleGroup T1164InfoNew;

			TExpandingGroup T1164OwnersNew;

			TSingleGroup T1CAISSNewT;
			TSingleGroup T1164Client;
			TSingleGroup T1164CECClient;
			TSingleGroup T11639;

			// Position in T1Client.T1164 for the next kept copy. It advances only when a copy is
			// carried, so it can trail j.
			int NewFormCount = 0;

			// Separate flags for the two passes, so the T1163 S[13] and [1] reserve insert below
			// happens at most once per call in each branch.
			bool ReservesInsertedT = false;
			bool ReservesInsertedC = false;

			// Example with three prior copies where copy 1 is filtered out: copy 0 is kept and
			// NewFormCount goes 0 to 1, copy 1 triggers the delete at position 1, and copy 2 is
			// kept at position 1 and NewFormCount goes to 2.
			int Cnt = T1164Prev.CopyCount - 1;
			for (j = 0; j <= Cnt; j++)
			{
				ISingleGroup T1163PrevT = (ISingleGroup) T1163Prev[j];
				ISingleGroup T1164PrevAll = (ISingleGroup) T1164Prev[j];
				ISingleGroup gmT1CAISPrev = (ISingleGroup) gmT1CAIS[j];
				ISingleGroup gmT1CAISLivestockInventoryUnitsPrev = (ISingleGroup) gmT1CAISLivestockInventoryUnits[j];
				ISingleGroup T1164ClientPrev = (ISingleGroup) gmT1164Client[j];
				ISingleGroup T112011CECPrev = (ISingleGroup) T1164CEC[j];
				ISingleGroup T112011CECPrevClient = (ISingleGroup) gmT1164CECClient[j];
				ISingleGroup T1164INVPrev = (ISingleGroup) T1164INV[j];
				IExpandingGroup T1164OwnersPrev = (IExpandingGroup) T1164Owners[j];

				if (T1164PrevAll.B[1] != 2 && T1164PrevAll.B[5] != 1)
				{
					// When a prior spouse return exists, the spouse's prior T1164 is read at the
					// same j, so it needs at least as many copies as the taxpayer's.
					if (LastYearSpouse == null || T1164PrevSpouse[j].B[5] != 1)
					{
						// Only copies that IsEmptyIncludes does not report as empty for these
						// field-number lists are carried. All others fall through to the delete
						// block.
						if (!T1164PrevAll.IsEmptyIncludes(new int[] {13, 95, 97}, new int[] {24}, new int[0])) 
						{
							if (TaxPayer)
							{
								//TAXPAYER

								T1164InfoNew = T1Client.T1164[T1Client.T1164.AddCombination(FieldFlags.cmbCarriedForward)];

								TSingleGroup T112011InfoNew = T1Client.T1163[T1164InfoNew.CopyNo];
								T1CAISSNewT = T1Client.T1CAIS[T1164InfoNew.CopyNo];
								_ = T1Client.T1CAISCropInventory[T1164InfoNew.CopyNo];
								_ = T1Client.T1CAISLivestockInventory[T1164InfoNew.CopyNo];
								_ = T1Client.T1CAISPurchaseInputsValuation[T1164InfoNew.CopyNo];
								_ = T1Client.T1CAISPurchaseDeferredIncomeReceivables[T1164InfoNew.CopyNo];
								_ = T1Client.T1CAISAccountsPayable[T1164InfoNew.CopyNo];
								T11639 = T1Client.T1CAISLivestockInventoryUnits[T1164InfoNew.CopyNo];
								T1164Client = T1Client.T1164Client[T1164InfoNew.CopyNo];
								T1164OwnersNew = T1Client.T1164Owners[T1164InfoNew.CopyNo];
								TSingleGroup T1164CECNew = T1Client.T1164CEC[T1164InfoNew.CopyNo];
								T1164CECClient = T1Client.T1164CECClient[T1164InfoNew.CopyNo];
								TSingleGroup T1164INVNew = T1Client.T1164INV[T1164InfoNew.CopyNo];
								TExpandingGroup T1164YearNew = T1Client.T11645Year[T1164InfoNew.CopyNo];


								// The qualifying income and expense tables and the five-year table
								// are loaded comparatively from prior copy j before any other
								// fields are copied.
								DoT1164_DoT1164Comparative(T1Client.T1164QualifyingIncome[T1164InfoNew.CopyNo], T1Client.T1164QualifyingExpenses[T1164InfoNew.CopyNo], gmT1164QualifyingIncome[j], gmT1164QualifyingExpenses[j]);
								DoBusinessComparative(T1164YearNew, gmT11645Year[j], false, new int[0]);

								T1164InfoNew.B[9] = (byte) 1;

								//Recopy Cap amounts
								T112011InfoNew.B[1] = T1163PrevT.B[1];
								T112011InfoNew.B[30] = T1163PrevT.B[30];
								T112011InfoNew.B[32] = T1163PrevT.B[32];
								T112011InfoNew.B[33] = T1163PrevT.B[33];

								if (T1164OwnersPrev.Group(0).R[0] > 0 && !ReservesInsertedT)
								{
									T112011InfoNew.S[13] = T1163PrevT.S[13];
									if (T1163PrevT[1] != 0)
									{
										// A non-zero prior value is advanced by one (3 becomes 4).
										// A zero prior value leaves the new field untouched.
										T112011InfoNew[1] = T1163PrevT[1] + 1;
									}
									ReservesInsertedT = true;
								}

								T112011InfoNew.B[10] = T1163PrevT.B[10];
								T112011InfoNew.B[12] = T1163PrevT.B[12];

								// DoT1164_DoT1164Info copies the main T1164, client, CEC and INV
								// fields and is handed NewFormCount as the target position.
								DoT1164_DoT1164Info(T1Client, T1164InfoNew, T1164Client, T1164CECNew, T1164CECClient, T1164INVNew, T1164PrevAll, T1164ClientPrev, T112011CECPrev, T112011CECPrevClient, T1164INVPrev, NewFormCount);

								// B[30] was just copied from the prior T1163 above, so this block
								// runs only when last year's value was 1.
								if (T112011InfoNew.B[30] == 1)
								{
									T112011InfoNew.S[20] = T1163PrevT.S[20];
									T112011InfoNew.S[15] = T1163PrevT.S[15];
									T112011InfoNew[4] = T1163PrevT[4];
									T112011InfoNew[5] = T1163PrevT[5];
									T112011InfoNew[6] = T1163PrevT[6];
									T112011InfoNew.S[16] = T1163PrevT.S[16];
									T112011InfoNew.B[14] = T1163PrevT.B[14];
									T112011InfoNew.B[15] = T1163PrevT.B[15];
									T112011InfoNew.B[16] = T1163PrevT.B[16];
									T112011InfoNew.B[17] = T1163PrevT.B[17];
									T112011InfoNew.B[18] = T1163PrevT.B[18];
									T112011InfoNew.B[19] = T1163PrevT.B[19];
									T112011InfoNew.B[20] = T1163PrevT.B[20];

									if (T112011InfoNew.S[14] != " ")
										T112011InfoNew.B[21] = 1;
									else
										T112011InfoNew.B[21] = 0;

									T112011InfoNew.S[14] = T1163PrevT.S[14];

									ReservesInsertedT = true;
								}

								// Like the other CopyExpandableTable calls here, this passes a
								// field list of {0} in the second array and empty lists elsewhere.
								T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherHomeExpenses[T1164InfoNew.CopyNo], T1164OtherHomeExpenses[j], new int[0], new int[] {0}, new int[0]);

								if (T1Spouse == null)
									DoT1164BusinessOwnersTable(T1164OwnersNew, null, (IExpandingGroup) T1164OwnersPrev, null, null);
								else
								{
									// The spouse's owner table is switched to comparative-load
									// mode before DoT1164BusinessOwnersTable writes into it
									// alongside the taxpayer's table.
									T1Spouse.T1164Owners[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;
									DoT1164BusinessOwnersTable(T1164OwnersNew, T1Spouse.T1164Owners[T1164InfoNew.CopyNo], (IExpandingGroup) T1164OwnersPrev, T1164OwnersSpouse != null ? T1164OwnersSpouse[j] : null, null);
								}

								// The T1CAIS text fields 8 to 13, the inventory, input, receivable
								// and payable tables, and livestock unit fields 19 to 22 are
								// carried only under the same B[30] of 1 condition.
								if (T112011InfoNew.B[30] == 1)
								{
									for (i = 8; i <= 13; i++)
										T1CAISSNewT.S[i] = gmT1CAISPrev.S[i];

									T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISCropInventory[T1164InfoNew.CopyNo], gmT1CAISCropInventory[j], new int[0], new int[] {1, 2}, new int[0], new int[0], new int[] {1, 2}, new int[0]);
									T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISLivestockInventory[T1164InfoNew.CopyNo], gmT1CAISLivestockInventory[j], new int[] {0}, new int[0], new int[0], new int[] {0}, new int[0], new int[0]);

									for (i = 19; i <= 22; i++)
										T11639[i] = gmT1CAISLivestockInventoryUnitsPrev[i];

									T11639.S[1] = gmT1CAISLivestockInventoryUnitsPrev.S[1];
									T11639.S[4] = gmT1CAISLivestockInventoryUnitsPrev.S[4];
									T11639.S[7] = gmT1CAISLivestockInventoryUnitsPrev.S[7];
									T11639.S[10] = gmT1CAISLivestockInventoryUnitsPrev.S[10];
									
									T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISPurchaseInputsValuation[T1164InfoNew.CopyNo], gmT1CAISPurchaseInputsValuation[j], new int[0], new int[] {1}, new int[0], new int[0], new int[] {1}, new int[0]);
									T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISPurchaseDeferredIncomeReceivables[T1164InfoNew.CopyNo], gmT1CAISPurchaseDeferredIncomeReceivables[j], new int[0], new int[] {1}, new int[0], new int[0], new int[] {1}, new int[0]);
									T1TaxUtil.CopyExpandableTableComparative(T1Client.T1CAISAccountsPayable[T1164InfoNew.CopyNo], gmT1CAISAccountsPayable[j], new int[0], new int[] {1}, new int[0], new int[0], new int[] {1}, new int[0]);
								}

								// DoReserves receives the whole prior T1164 group and T1139 along
								// with j, so it can look beyond the current copy.
								DoReserves(T1164Client, T1164PrevAll, T1164Prev, gmT1139, null, j);

								T1164Client[9] = T1164ClientPrev[9];

								// When B[1] is 3 and a linked prior T1164 copy is found, the other
								// income, non-eligible expense, deduction and deductible tables
								// and field 26 come from that linked copy, not from j. For
								// example, copy 2 linked to copy 0 takes copy 0's tables. Without
								// a link, both fallbacks read copy j.
								if (T1164PrevAll.B[1] == 3)
								{
									ISingleGroup T1164PrevLink = T1164PrevAll.FindLinkISingle(T1164Prev);
									if (T1164PrevLink != null)
									{
										int FCurrentCNo = T1164PrevLink.CopyNo;

										T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherIncome[T1164InfoNew.CopyNo], gmT1164OtherIncome[FCurrentCNo], new int[0], new int[] {0}, new int[0]);
										T1TaxUtil.CopyExpandableTable(T1Client.T1164NonEligibleExpenses[T1164InfoNew.CopyNo], gmT1164NonEligibleExpenses[FCurrentCNo], new int[0], new int[] {0}, new int[0]);
										T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherDeductions[T1164InfoNew.CopyNo], gmT1164OtherDeductions[FCurrentCNo], new int[0], new int[] {0}, new int[0]);

										T1164InfoNew[26] = T1164PrevLink[26];

										// B[0] is copied only when it is 1, so a prior 0 never
										// clears a value already set on the new client group.
										if (gmT1164Client[FCurrentCNo].B[0] == 1)
										{
											T1164Client.B[0] = gmT1164Client[FCurrentCNo].B[0];
										}

										T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[T1164InfoNew.CopyNo], T1164OtherAmountsDeductible[FCurrentCNo], new int[0], new int[] {0}, new int[0]);
									}
									else
									{
										T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherIncome[T1164InfoNew.CopyNo], gmT1164OtherIncome[j], new int[0], new int[] {0}, new int[0]);
										T1TaxUtil.CopyExpandableTable(T1Client.T1164NonEligibleExpenses[T1164InfoNew.CopyNo], gmT1164NonEligibleExpenses[j], new int[0], new int[] {0}, new int[0]);
										T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherDeductions[T1164InfoNew.CopyNo], gmT1164OtherDeductions[j], new int[0], new int[] {0}, new int[0]);

										T1164InfoNew[26] = T1164PrevAll[26];

										if (gmT1164Client[j].B[0] == 1)
										{
											T1164Client.B[0] = gmT1164Client[j].B[0];
										}

										T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[T1164InfoNew.CopyNo], T1164OtherAmountsDeductible[j], new int[0], new int[] {0}, new int[0]);
									}
								}
								else
								{
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherIncome[T1164InfoNew.CopyNo], gmT1164OtherIncome[j], new int[0], new int[] {0}, new int[0]);
									T1TaxUtil.CopyExpandableTable(T1Client.T1164NonEligibleExpenses[T1164InfoNew.CopyNo], gmT1164NonEligibleExpenses[j], new int[0], new int[] {0}, new int[0]);
									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherDeductions[T1164InfoNew.CopyNo], gmT1164OtherDeductions[j], new int[0], new int[] {0}, new int[0]);

									T1164InfoNew[26] = T1164PrevAll[26];

									if (gmT1164Client[j].B[0] == 1)
									{
										T1164Client.B[0] = gmT1164Client[j].B[0];
									}

									T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[T1164InfoNew.CopyNo], T1164OtherAmountsDeductible[j], new int[0], new int[] {0}, new int[0]);
								}

								// CCA comes from the spouse's prior CCA tables only when a spouse
								// exists on both years, owner row 0 has R[0] of 0 and owner row 1
								// has R[0] above 0. Otherwise it comes from the taxpayer's own
								// prior tables. The LastYearSpouse check keeps the spouse arrays
								// non-null here.
								if (T1Spouse != null && LastYearSpouse != null && (T1164OwnersPrev.Group(0).R[0] == 0) && (T1164OwnersPrev.Group(1).R[0] > 0))
								{
									ProFileCCACarryForward(T1Client, T1Client.T1164CCAClass[T1164InfoNew.CopyNo], T1Client.T1164CCAAsset[T1164InfoNew.CopyNo], T1164CCAClassSpouse[j], T1164CCAAssetSpouse[j], T1TP1Prev.B[2] > 0, T1164Prev[j].R[2]);
								}
								else
								{
									ProFileCCACarryForward(T1Client, T1Client.T1164CCAClass[T1164InfoNew.CopyNo], T1Client.T1164CCAAsset[T1164InfoNew.CopyNo], gmT1164CCAClass[j], gmT1164CCAAsset[j], T1TP1Prev.B[2] > 0, T1164Prev[j].R[2]);
								}

								//Special Copy
								DoCCAAutoTransfer(T1Client, T1Client.T1164PartnerCCAClass8[T1164InfoNew.CopyNo], gmT1164PartnerCCAClass8[j], T1Client.T1164PartnerCCAAuto[T1164InfoNew.CopyNo], gmT1164PartnerCCAAuto[j],
									T1164ClientPrev.B[1] == 1 && T1164ClientPrev[79] > 0 && T1164PrevAll.B[5] == 0,
									T1TP1Prev.B[2] > 0 && gmVD358[72] > 0,
									T1164ClientPrev.B[1] == 1 && T1164ClientPrev[79] == 0 && T1164ClientPrev[80] > 0 && T1164PrevAll.B[5] == 0);

							}
							else
							{
								//SPOUSE
								T1164InfoNew = T1Client.T1164[NewFormCount];
								// The spouse pass adds no combination and reads the copy already
								// at NewFormCount, so that copy must already exist in T1Client.
								T1164Client = T1Client.T1164Client[T1164InfoNew.CopyNo];
								T1164OwnersNew = T1Client.T1164Owners[T1164InfoNew.CopyNo];
								T1164CECClient = T1Client.T1164CECClient[T1164InfoNew.CopyNo];

								TSingleGroup T112011InfoNew = T1Client.T1163[T1164InfoNew.CopyNo];

								// Each new group is put in comparative-load mode before it is
								// written, and the same is done for every table touched later in
								// this branch.
								T1164InfoNew.ChangeMode = FieldFlags.cmbComparativeLoad;
								T1164Client.ChangeMode = FieldFlags.cmbComparativeLoad;
								T1164OwnersNew.ChangeMode = FieldFlags.cmbComparativeLoad;
								T112011InfoNew.ChangeMode = FieldFlags.cmbComparativeLoad;

								//Recopy Cap amounts
								T112011InfoNew.B[1] = T1163PrevT.B[1];
								T112011InfoNew.B[30] = T1163PrevT.B[30];
								T112011InfoNew.B[32] = T1163PrevT.B[32];
								T112011InfoNew.B[33] = T1163PrevT.B[33];

								// This uses its own flag, and the spouse branch never sets it from
								// B[30], unlike the taxpayer branch.
								if (T1164OwnersPrev.Group(0).R[0] > 0 && !ReservesInsertedC)
								{
									T112011InfoNew.S[13] = T1163PrevT.S[13];
									if (T1163PrevT[1] != 0)
									{
										T112011InfoNew[1] = T1163PrevT[1] + 1;
									}
									ReservesInsertedC = true;
								}

								// The spouse branch copies B[6] to B[8] directly instead of
								// calling DoT1164_DoT1164Info.
								T1164InfoNew.B[6] = T1164PrevAll.B[6];
								T1164InfoNew.B[7] = T1164PrevAll.B[7];
								T1164InfoNew.B[8] = T1164PrevAll.B[8];
								// Despite its name, this is the current client's five-year table
								// and the target of DoBusinessComparative below.
								TExpandingGroup T1164YearPrev = T1Client.T11645Year[T1164InfoNew.CopyNo];
								T1164YearPrev.ChangeMode = FieldFlags.cmbComparativeLoad;

								T1Client.T1164QualifyingIncome[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;
								T1Client.T1164QualifyingExpenses[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;

								T1164InfoNew.B[9] = (byte) 1;

								DoT1164_DoT1164Comparative(T1Client.T1164QualifyingIncome[T1164InfoNew.CopyNo], T1Client.T1164QualifyingExpenses[T1164InfoNew.CopyNo], gmT1164QualifyingIncome[j], gmT1164QualifyingExpenses[j]);
								DoBusinessComparative(T1164YearPrev, gmT11645Year[j], false, new int[0]);


								//Reserves
								DoReserves(T1164Client, T1164PrevAll, T1164Prev, gmT1139, null, j);

								T1Client.T1164PartnerCCAClass8[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;
								T1Client.T1164PartnerCCAAuto[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;

								//Special Copy
								DoCCAAutoTransfer(T1Client, T1Client.T1164PartnerCCAClass8[T1164InfoNew.CopyNo], gmT1164PartnerCCAClass8[j], T1Client.T1164PartnerCCAAuto[T1164InfoNew.CopyNo], gmT1164PartnerCCAAuto[j],
									gmT1164Client[j].B[1] == 1 && gmT1164Client[j].R[79] > 0 && T1164Prev[j].B[5] == 0,
									T1TP1Prev.B[2] > 0 && gmVD358[72] > 0,
									gmT1164Client[j].B[1] == 1 && gmT1164Client[j].R[79] == 0 && gmT1164Client[j].R[80] > 0 && T1164Prev[j].B[5] == 0);

								// CEC client field 1 is taken from field 6 of last year's CEC
								// client copy j.
								ISingleGroup T1164CurrExp = gmT1164CECClient[j];
								T1164CECClient.ChangeMode = FieldFlags.cmbComparativeLoad;
								T1164CECClient[1] = T1164CurrExp[6];

								// Field 20 is filled from prior field 40, while fields 25 and 26
								// map to the same numbers.
								T1164Client[20] = T1164ClientPrev[40];
								T1164Client[25] = T1164ClientPrev[25];
								T1164Client[26] = T1164ClientPrev[26];

								T1Client.T1164OtherHomeExpenses[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;
								T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherHomeExpenses[T1164InfoNew.CopyNo], T1164OtherHomeExpenses[j], new int[0], new int[] {0}, new int[0]);

								T1164InfoNew[26] = T1164PrevAll[26];
								if (gmT1164Client[j].B[0] == 1)
								{
									T1164Client.B[0] = gmT1164Client[j].B[0];
								}
								T1Client.T1164OtherAmountsDeductible[T1164InfoNew.CopyNo].ChangeMode = FieldFlags.cmbComparativeLoad;
								T1TaxUtil.CopyExpandableTable(T1Client.T1164OtherAmountsDeductible[T1164InfoNew.CopyNo], T1164OtherAmountsDeductible[j], new int[0], new int[] {0}, new int[0]);
							}
							// Kept copies skip the delete block below.
							NewFormCount++;
							continue;
						}
					}
				}

				//Delete
				ASnapShot.DeleteCombination((int)T1Client.T1164.CombinationID, Convert.ToInt16(NewFormCount));
				T1Client.DeleteCombinationAttachments(T1Client.T1164.CombinationID, NewFormCount);
				T1Client.DeleteCombinationCheckList((int) T1Client.T1164.CombinationID, Convert.ToInt16(NewFormCount));

				// Only the taxpayer's own B[5] triggers this. A copy removed for the spouse's B[5]
				// or for being empty adds nothing.
				if (T1164PrevAll.B[5] == 1)
				{
					ISingleGroup T1164PrevReserveLink = T1164PrevAll.FindLinkISingle(gmT1139);
					if (T1164PrevReserveLink != null)
					{
						// Amounts build up over all such copies. For example, two linked T1139
						// copies with field 45 of 500 and 300 raise FederalReserve by 800.
						FederalReserve = FederalReserve + T1164PrevReserveLink[45];
					}
				}
			}
		}
	#endregion Carry Forward

		/// <summary>
		/// Runs only when a spouse client is given. It reads positions from the taxpayer's T2042
		/// copy count, from last to first.
		/// </summary>
		public static void CheckT2042(T12011Client T1Client, T12011Client T1Spouse)
		{
			//Recheck for changes to combinations
			if (T1Spouse != null)
			{
				for (int i = T1Client.T2042.CopyCount - 1; i >= 0; i--)
				{
					// The mask lets this test hold whenever the cmbUnequalAddition bits are set in
					// the spouse's changes at position i, whatever other flags are also set.
					if ((T1Spouse.T2042.CombinationChanges(i) & FieldFlags.cmbUnequalAddition) == FieldFlags.cmbUnequalAddition)
					{
					}
				}
			}
		}

	}
}
