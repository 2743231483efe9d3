/*
 * Carries each of last year's T2042 copies into this year's client by filling a this-year copy and
 * its companion groups from the same-numbered last-year groups. Each last-year copy index i is
 * read from many parallel multi-copy groups, while Count counts the copies carried so far and
 * gives this year's position in the non-taxpayer pass and in the deletion calls. When TaxPayer is
 * true, each carried copy is obtained either from LinkBusiness on a blank T5013Table row, when
 * last year's copy linked to a slip, or from AddCombination. When TaxPayer is false, the copy at
 * position Count is filled instead, and each group it writes is set to Busy first. Copies that
 * fail the carry test have their combination, attachments and checklist deleted, and may add a
 * linked T1139 amount to FederalReserve.
 */
using System;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Util;
using ProFileTL.Snapshot;
using ProFileTL.Client;
using E = Intuit.Tax.Engine.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    internal static partial class T12010ProfileCarryForward
	{
		#region ProfileCarryForward

		/// <summary>
		/// Reads from LastYear and, for the spouse's owners and CCA tables, from LastYearSpouse.
		/// Writes into T1Client and, for owners, into T1Spouse. FederalReserve is passed by ref and
		/// is changed only by adding field 45 of a linked T1139 copy when a dropped copy has B[0]
		/// equal to 1.
		/// </summary>
		public static void DoT2042(T12011Client T1Client, T12011Client T1Spouse, IGPClient LastYear, IGPClient LastYearSpouse, ISnapShot ASnapShot, bool TaxPayer, bool Coupled, ref decimal TP1Reserve, ref decimal FederalReserve)
		{
			// The loop indexes each of these groups with the same copy number i, so copy i of
			// T2042Client, T2042CEC, T2042INV, T2042Owners and the rest is read together with copy
			// i of T2042.
			var LastT2042 = (IMultiSingle)LastYear.GetGroup("T2042");
			var LastT2042Client = (IMultiSingle)LastYear.GetGroup("T2042Client");
			var LastT2042CEC = (IMultiSingle)LastYear.GetGroup("T2042CEC");
			var LastT2042CECClient = (IMultiSingle)LastYear.GetGroup("T2042CECClient");
			var LastT2042INV = (IMultiSingle)LastYear.GetGroup("T2042INV");
			var LastT2042Owners = (IMultiExpanding)LastYear.GetGroup("T2042Owners");
			var LastT5013Table = (IExpandingGroup)LastYear.GetGroup("T5013Table");
			var LastTP1Calc = (ISingleGroup)LastYear.GetGroup("TP1Calc");
			var LastTP1Farming = (IMultiSingle)LastYear.GetGroup("TP1Farming");
			var LastRL15Table = (IExpandingGroup)LastYear.GetGroup("RL15Table");
			var LastT1139 = (IMultiSingle)LastYear.GetGroup("T1139");
			var LastTP801Farming = (IMultiSingle)LastYear.GetGroup("TP801Farming");
			var LastComparative5Year = (IMultiExpanding)LastYear.GetGroup("T2042Comparative5Year");
			var LastT2042OtherIncome = (IMultiExpanding)LastYear.GetGroup("T2042OtherIncome");
			var LastT2042OtherExpenses = (IMultiExpanding)LastYear.GetGroup("T2042OtherExpenses");
			var LastT2042OtherAmountsDeductible = (IMultiExpanding)LastYear.GetGroup("T2042OtherAmountsDeductible");
			var LastT2042OtherHomeExpenses = (IMultiExpanding)LastYear.GetGroup("T2042OtherHomeExpenses");
			var LastT2042CCAClass = (IMultiExpanding)LastYear.GetGroup("T2042CCAClass");
			var LastT2042CCAAsset = (IMultiExpanding)LastYear.GetGroup("T2042CCAAsset");
			var LastT2042PartnerCCAClass8 = (IMultiExpanding)LastYear.GetGroup("T2042PartnerCCAClass8");
			var LastT2042PartnerCCAAuto = (IMultiExpanding)LastYear.GetGroup("T2042PartnerCCAAuto");
			var LastVD358 = (ISingleGroup)LastYear.GetGroup("VD358");
			var LastTP1FarmingComparative5Year = (IMultiExpanding)LastYear.GetGroup("TP1FarmingComparative5Year");
			// This is the same group name as LastT2042CECClient; the non-taxpayer pass reads it to
			// set LastT2042CECClientDescriptive.
			var LastT2042CECClientTaxPayer = (IMultiSingle)LastYear.GetGroup("T2042CECClient");
			// The spouse's tables stay null when there is no spouse return for last year. Only the
			// CCA branch and the owners call below check for them before indexing, and pass null
			// for the spouse's owners table when it is absent.
			IMultiExpanding LastT2042OwnersSpouse = null;
			IMultiExpanding LastT2042CCAClassSpouse = null;
			IMultiExpanding LastT2042CCAAssetSpouse = null;
			if (LastYearSpouse != null)
			{
				LastT2042OwnersSpouse = (IMultiExpanding)LastYearSpouse.GetGroup("T2042Owners");
				LastT2042CCAClassSpouse = (IMultiExpanding)LastYearSpouse.GetGroup("T2042CCAClass");
				LastT2042CCAAssetSpouse = (IMultiExpanding)LastYearSpouse.GetGroup("T2042CCAAsset");
			}

			// Count advances only for carried copies. Example: if copies 0 and 2 are carried and
			// copy 1 is dropped, copy 1 is deleted at position 1, and copy 2 then uses position 1
			// in the non-taxpayer pass.
			int Count = 0;
			for (int i = 0; i < LastT2042.CopyCount; i++)
			{
				var LastT2042Descriptive = LastT2042[i];
				var LastT2042ClientDescriptive = LastT2042Client[i];
				var LastT2042CECDescriptive = LastT2042CEC[i];
				var LastT2042CECClientDescriptive = LastT2042CECClient[i];
				var LastT2042INVDescriptive = LastT2042INV[i];
				var LastT2042OwnersExpanding = LastT2042Owners[i];
				bool LastT2035Expanding = false;

				// Carry test: B[1] is not 2, B[0] is zero, and IsEmptyIncludes does not report the
				// copy empty for the given field lists. A copy that fails any part takes the
				// deletion path.
				if ((LastT2042Descriptive.B[1] != 2) && (LastT2042Descriptive.B[0] == 0) && !(LastT2042Descriptive.IsEmptyIncludes(new int[]{43,79},new int[] {8,13},new int[]{})))
				{

					// TaxPayer chooses between building new copies and filling the copies already
					// at position Count.
					if (TaxPayer)
					{
						TSingleGroup T2042;
						TSingleGroup T5013Table;
						// A last-year link from this copy to a T5013Table row sends it down the
						// slip path. A blank T5013Table row is created and marked B[3] = 1, and
						// the T2042 copy comes from LinkBusiness on that row.
						var fromSlip = LastT2042Descriptive.FindLinkISingle(LastT5013Table);
						if (fromSlip != null)
						{
							T5013Table = T1Client.T5013Table.GetBlank();
							T5013Table.B[3]  = 1;
							
							T2042 = LinkBusiness(T5013Table, T1Client.T2042, "T2042");
							// LastT2035Expanding becomes true only on the slip path, and it is
							// passed to every DoBusinessComparative call for this copy.
							LastT2035Expanding = true;
							ISingleGroup LastTP1Farming1;
							TSingleGroup LastTP1RL15;
							// TP1 data is handled only when last year's TP1Calc B[2] is positive.
							// Then an RL15Table link is created only if last year's TP1Farming
							// copy i linked to an RL15 row, and LinkBusinessTP1 receives null
							// otherwise.
							if (LastTP1Calc.B[2] > 0)
							{
								LastTP1Farming1 = LastTP1Farming[i].FindLinkISingle(LastRL15Table);
								if (LastTP1Farming1 != null)
								{
									LastTP1RL15 = T1TaxUtil.CreateLink(T5013Table, T1Client.RL15Table);
								}
								else
								{
									LastTP1RL15 = null;
								}
								LinkBusinessTP1(LastTP1RL15, T1Client.TP1Farming, T2042, "TP1Farming", true);
							}
							else
							{
								LastTP1RL15 = null;
								LastTP1Farming1 = null;
							}
							// Receives the slip row linked last year and the new row, plus the
							// RL15 link and the farming copy; both are null when TP1 data is off.
							TransferT5013Info(T1Client, T5013Table, fromSlip, LastTP1RL15, LastTP1Farming1, (LastTP1Calc.B[2] > 0));

						}
						else
						{
							// Without a slip link, a fresh copy is added and no T5013Table row
							// exists, so the owners tables receive null for it.
							T2042 = T1Client.T2042[T1Client.T2042.AddCombination(Group.AddMember.Add)];
							T5013Table = null;
						}
						
						// All companion groups are taken at the new copy's CopyNo, which can
						// differ from i. Reads stay at i and writes go to CopyNo.
						var T2042CEC = T1Client.T2042CEC[T2042.CopyNo];
						var T2042CECClient = T1Client.T2042CECClient[T2042.CopyNo];
						var T2042Owners = T1Client.T2042Owners[T2042.CopyNo];
						var T2042Client = T1Client.T2042Client[T2042.CopyNo];
						var T2042INV = T1Client.T2042INV[T2042.CopyNo];
						// B[4] is set to 1 on each carried copy, in both passes.
						T2042.B[4]  = 1;

						DoT2042_DoT2042Info(T1Client, T2042, T2042Client, T2042CEC, T2042CECClient, T2042INV, LastT2042Descriptive, 
							LastT2042ClientDescriptive, LastT2042CECDescriptive, LastT2042CECClientDescriptive,LastT2042INVDescriptive);
						if (T1Spouse == null)
						{
							DoBusinessOwnersTables(T2042Owners, null, LastT2042OwnersExpanding, null, T5013Table);
						}
						else
						{
							// The spouse's owners copy with the same CopyNo is put in Busy mode
							// before DoBusinessOwnersTables writes both owners tables.
							T1Spouse.T2042Owners[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
							DoBusinessOwnersTables(T2042Owners, T1Spouse.T2042Owners[T2042.CopyNo], LastT2042OwnersExpanding, LastT2042OwnersSpouse != null ? LastT2042OwnersSpouse[i] : null, T5013Table);
						}
						DoReserves(T2042Client, LastT2042Descriptive, LastT2042, LastT1139, LastTP801Farming, i);
						DoBusinessComparative(T1Client.T2042Comparative5Year[T2042.CopyNo], LastComparative5Year[i], LastT2035Expanding, new int[] { 33, 70});
						
						// When B[1] is 3 and the copy links to another last-year T2042 copy, the
						// four Other tables and the client B[1] flag are read from that linked
						// copy (offset) instead of copy i. Every CopyExpandableTable call here
						// passes the same field lists: empty, {0}, empty.
						if (LastT2042Descriptive.B[1] == 3)
						{
							var LTLink = LastT2042Descriptive.FindLinkISingle(LastT2042);
							if (LTLink != null)
							{
								int offset = (int)LTLink.CopyNo;

								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherIncome[T2042.CopyNo], LastT2042OtherIncome[offset], new int[] { }, new int[] { 0 }, new int[] { });
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherExpenses[T2042.CopyNo], LastT2042OtherExpenses[offset], new int[] { }, new int[] { 0 }, new int[] { });
								// Client B[1] is copied only when it is 1, so any other last-year
								// value leaves this year's flag as it is.
								if (LastT2042Client[offset].B[1] == 1)
								{
									T2042Client.B[1] = LastT2042Client[offset].B[1];
								}
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherAmountsDeductible[T2042.CopyNo], LastT2042OtherAmountsDeductible[offset], new int[] { }, new int[] { 0 }, new int[] { });
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[offset], new int[] { }, new int[] { 0 }, new int[] { });
							}
							else
							{
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherIncome[T2042.CopyNo], LastT2042OtherIncome[i], new int[] { }, new int[] { 0 }, new int[] { });
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherExpenses[T2042.CopyNo], LastT2042OtherExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
								if( LastT2042Client[i].B[1] == 1)
								{
									T2042Client.B[1] = LastT2042Client[i].B[1];
								}
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherAmountsDeductible[T2042.CopyNo], LastT2042OtherAmountsDeductible[i], new int[] { }, new int[] { 0 }, new int[] { });
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
							}
						}
						else
						{
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherIncome[T2042.CopyNo], LastT2042OtherIncome[i], new int[] { }, new int[] { 0 }, new int[] { });
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherExpenses[T2042.CopyNo], LastT2042OtherExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
							if( LastT2042Client[i].B[1] == 1)
							{
								T2042Client.B[1] = LastT2042Client[i].B[1];
							}
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherAmountsDeductible[T2042.CopyNo], LastT2042OtherAmountsDeductible[i], new int[] { }, new int[] { 0 }, new int[] { });
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
						}

						// CCA comes from the spouse's last-year tables only when both spouse
						// returns exist and last year's owners table has R[0] equal to zero in
						// group 0 and positive in group 1; otherwise the taxpayer's own copy i is
						// used. Example: group 0 at 0 and group 1 at 100 picks the spouse's
						// tables.
						if ((T1Spouse != null) && (LastYearSpouse != null) && (LastT2042OwnersExpanding.Group(0).R[0] == 0) &&
							(LastT2042OwnersExpanding.Group(1).R[0] > 0))
						{
							ProFileCCACarryForward(T1Client, T1Client.T2042CCAClass[T2042.CopyNo], T1Client.T2042CCAAsset[T2042.CopyNo], LastT2042CCAClassSpouse[i], LastT2042CCAAssetSpouse[i],
								(LastTP1Calc.B[2] > 0), LastT2042Descriptive.R[2]);
						} 
						else
						{
							ProFileCCACarryForward(T1Client, T1Client.T2042CCAClass[T2042.CopyNo], T1Client.T2042CCAAsset[T2042.CopyNo], LastT2042CCAClass[i], LastT2042CCAAsset[i],
								(LastTP1Calc.B[2] > 0), LastT2042Descriptive.R[2]);
						}

						// Last year's partner CCA tables are read from copy i, and written to the
						// new CopyNo. The three flags come from last year's client B[1], fields 79 and 80,
						// and VD358 field 72.
						DoCCAAutoTransfer(T1Client, T1Client.T2042PartnerCCAClass8[T2042.CopyNo], LastT2042PartnerCCAClass8[i], T1Client.T2042PartnerCCAAuto[T2042.CopyNo], LastT2042PartnerCCAAuto[i],
							(LastT2042ClientDescriptive.B[1] == 1 && LastT2042ClientDescriptive[79] > 0 && LastT2042Descriptive.B[0] == 0), 
							(LastTP1Calc.B[2] > 0 && LastVD358[72] > 0), 
							(LastT2042ClientDescriptive.B[1] == 1 && LastT2042ClientDescriptive[79] == 0 && LastT2042ClientDescriptive[80] > 0 && LastT2042Descriptive.B[0] == 0));

						// Farming data and its five-year comparative go to the same CopyNo only
						// when last year's TP1Calc B[2] is positive. DoT2042_DoTP1FarmingInfo gets
						// true here and false in the other pass.
						if (LastTP1Calc.B[2] > 0)
						{
							var TP1Farming = T1Client.TP1Farming[T2042.CopyNo];
							DoT2042_DoTP1FarmingInfo(T1Client, LastYear, TP1Farming, i, true);
							DoBusinessComparative(T1Client.TP1FarmingComparative5Year[T2042.CopyNo], LastTP1FarmingComparative5Year[i], LastT2035Expanding, new int[] { 33, 70});
						}

					}
					else
					{
						// The copy at position Count is used rather than i, because dropped copies
						// do not advance Count.
						var T2042 = T1Client.T2042[Count];
						T2042.ChangeMode = VeryBusyUInt32.Busy;
						var T5013Table = LastT2042Descriptive.FindLinkISingle(LastT5013Table);
						if (T5013Table != null)
						{
							// This follows the same slip path as the taxpayer pass, but
							// LinkBusiness receives the existing copy as its last argument, and
							// its result replaces T2042.
							T1Client.T5013Table.ChangeMode = VeryBusyUInt32.Busy;
							var T50131 = T1Client.T5013Table.GetBlank();
							T50131.B[3]  = 1;
							T2042 = LinkBusiness(T50131, T1Client.T2042, "T2042", T2042);
							LastT2035Expanding = true;
							ISingleGroup LastTP1Farming1;
							TSingleGroup LastTP1RL15;
							if (LastTP1Calc.B[2] > 0)
							{
								LastTP1Farming1 = LastTP1Farming[i].FindLinkISingle(LastRL15Table);
								if (LastTP1Farming1 != null)
								{
									T1Client.RL15Table.ChangeMode = VeryBusyUInt32.Busy;
									LastTP1RL15 = T1TaxUtil.CreateLink(T50131, T1Client.RL15Table);
									// LinkBusinessTP1 is called only when an RL15 link was made,
									// with the T2042 copy found through the new slip row and false
									// as the flag.
									LinkBusinessTP1(LastTP1RL15, T1Client.TP1Farming, T50131.FindLinkISingle(T1Client.T2042), "TP1Farming", false);
								}
								else
								{
									LastTP1RL15 = null;
									LastTP1Farming1 = null;
								}
							}
							else
							{
								LastTP1RL15 = null;
								LastTP1Farming1 = null;
							}
							TransferT5013Info(T1Client, T50131, T5013Table, LastTP1RL15, LastTP1Farming1, (LastTP1Calc.B[2] > 0));
						}

						// Field 1 is last year's field 2 plus one. Example: a last-year field 2 of
						// 4 gives 5.
						T2042[1] = LastT2042Descriptive[2] + 1;

						// A positive last-year INV field 129 or 135 appends the
						// verify-carryforward resource string to the workarea memo of that same
						// field.
						if (LastT2042INV[i].R[129] > 0)
						{
							T1Client.T2042INV[i].AppendMemo(VeryBusyString.Workarea, 129, T1Client.ResourceStrings[Client.T12011Main.mstVerifyCarryforwardAmounts], false);
						}

						if (LastT2042INV[i].R[135] > 0)
						{
							T1Client.T2042INV[i].AppendMemo(VeryBusyString.Workarea, 135, T1Client.ResourceStrings[Client.T12011Main.mstVerifyCarryforwardAmounts], false);
						}
						T2042.B[4] = 1;
						var T2042Client = T1Client.T2042Client[T2042.CopyNo];
						var T2042CECClient = T1Client.T2042CECClient[T2042.CopyNo];
						var T2042Comparative5Year = T1Client.T2042Comparative5Year[T2042.CopyNo];
						T2042Comparative5Year.ChangeMode = VeryBusyUInt32.Busy;
						DoBusinessComparative(T2042Comparative5Year, LastComparative5Year[i], LastT2035Expanding, new int[] { 33, 70});
						T2042Client.ChangeMode = VeryBusyUInt32.Busy;
						T2042CECClient.ChangeMode = VeryBusyUInt32.Busy;
						// These two descriptive copies are the ones read by the direct field
						// copies after the Other tables.
						LastT2042ClientDescriptive = LastT2042Client[i];
						LastT2042CECClientDescriptive = LastT2042CECClientTaxPayer[i];
						DoReserves(T2042Client, LastT2042Descriptive, LastT2042, LastT1139, LastTP801Farming, i);

						T1Client.T2042PartnerCCAClass8[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
						T1Client.T2042PartnerCCAAuto[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;

						// The three partner-CCA flags are the same as in the taxpayer pass, but
						// they are read straight from LastT2042Client copy i.
						DoCCAAutoTransfer(T1Client, T1Client.T2042PartnerCCAClass8[T2042.CopyNo], LastT2042PartnerCCAClass8[i], 
							T1Client.T2042PartnerCCAAuto[T2042.CopyNo], LastT2042PartnerCCAAuto[i], (LastT2042Client[i].B[1] == 1 && 
							LastT2042Client[i].R[79] > 0 && LastT2042Descriptive.B[0] == 0), 
							(LastTP1Calc.B[2] > 0 && LastVD358[72] > 0), 
							(LastT2042Client[i].B[1] == 1 && LastT2042Client[i].R[79] == 0 
							&& LastT2042Client[i].R[80] > 0 && LastT2042Descriptive.B[0] == 0));

						// The source of the Other tables is chosen the same way as in the taxpayer
						// pass, and each target table is set to Busy before it is copied.
						if (LastT2042Descriptive.B[1] == 3)
						{
							var LTLink = LastT2042Descriptive.FindLinkISingle(LastT2042);
							if (LTLink != null)
							{
								int offset = (int)LTLink.CopyNo;

								T1Client.T2042OtherIncome[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherIncome[T2042.CopyNo], LastT2042OtherIncome[offset], new int[] { }, new int[] { 0 }, new int[] { });

								T1Client.T2042OtherExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherExpenses[T2042.CopyNo], LastT2042OtherExpenses[offset], new int[] { }, new int[] { 0 }, new int[] { });

								if( LastT2042Client[offset].B[1] == 1)
								{
									T2042Client.B[1] = LastT2042Client[offset].B[1];
								}

								T1Client.T2042OtherAmountsDeductible[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherAmountsDeductible[T2042.CopyNo], LastT2042OtherAmountsDeductible[offset], new int[] { }, new int[] { 0 }, new int[] { });

								T1Client.T2042OtherHomeExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[offset], new int[] { }, new int[] { 0 }, new int[] { });
								
								T1Client.T2042OtherHomeExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[offset], new int[] { }, new int[] { 0 }, new int[] { });
							}
							else
							{
								T1Client.T2042OtherIncome[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherIncome[T2042.CopyNo], LastT2042OtherIncome[i], new int[] { }, new int[] { 0 }, new int[] { });
								T1Client.T2042OtherExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherExpenses[T2042.CopyNo], LastT2042OtherExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
								if( LastT2042Client[i].B[1] == 1)
								{
									T2042Client.B[1] = LastT2042Client[i].B[1];
								}

								T1Client.T2042OtherAmountsDeductible[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherAmountsDeductible[T2042.CopyNo], LastT2042OtherAmountsDeductible[i], new int[] { }, new int[] { 0 }, new int[] { });
								
								T1Client.T2042OtherHomeExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
							
								T1Client.T2042OtherHomeExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
								T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
							}
						}
						else
						{
							T1Client.T2042OtherIncome[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherIncome[T2042.CopyNo], LastT2042OtherIncome[i], new int[] { }, new int[] { 0 }, new int[] { });
							T1Client.T2042OtherExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherExpenses[T2042.CopyNo], LastT2042OtherExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });
							if( LastT2042Client[i].B[1] == 1)
							{
								T2042Client.B[1] = LastT2042Client[i].B[1];
							}

							T1Client.T2042OtherAmountsDeductible[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherAmountsDeductible[T2042.CopyNo], LastT2042OtherAmountsDeductible[i], new int[] { }, new int[] { 0 }, new int[] { });

							T1Client.T2042OtherHomeExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });

							T1Client.T2042OtherHomeExpenses[T2042.CopyNo].ChangeMode = VeryBusyUInt32.Busy;
							T1TaxUtil.CopyExpandableTable(T1Client.T2042OtherHomeExpenses[T2042.CopyNo], LastT2042OtherHomeExpenses[i], new int[] { }, new int[] { 0 }, new int[] { });

						}
						// Direct field copies from last year's client groups: CEC client field 6
						// into field 1, the NCSum of fields 50 and 51 into 10, fields 25 and 26
						// unchanged, and field 40 into 37.
						T2042CECClient[1] = LastT2042CECClientDescriptive[6];
						T2042Client[10] = LastT2042ClientDescriptive.NCSum(new int[] { 50, 51 });
						T2042Client[25] = LastT2042ClientDescriptive[25];
						T2042Client[26] = LastT2042ClientDescriptive[26];
						T2042Client[37] = LastT2042ClientDescriptive[40];
						// The farming condition is the same as in the taxpayer pass, and the
						// five-year comparative gets the same field list {33, 70}.
						if (LastTP1Calc.B[2] > 0)
						{
							var TP1Farming = T1Client.TP1Farming[T2042.CopyNo];
							DoT2042_DoTP1FarmingInfo(T1Client, LastYear, TP1Farming, i, false);
							var TP1FarmingComparative5Year = T1Client.TP1FarmingComparative5Year[T2042.CopyNo];
							TP1FarmingComparative5Year.ChangeMode = VeryBusyUInt32.Busy;
							DoBusinessComparative(TP1FarmingComparative5Year, LastTP1FarmingComparative5Year[i], LastT2035Expanding, new int[] { 33, 70});
						}
					}
					// Count advances only here, after a copy has been carried.
					Count++;
				}
				else
				{	// Mark for deletion at next carry forward - Don't need all the other cruft between here and deletion time
					// The deletion targets this year's T2042 combination at position Count,
					// together with its attachments and checklist. Count stays unchanged, so the
					// next carried copy takes this position.
					ASnapShot.DeleteCombination(T1Client.T2042.CombinationID, Convert.ToInt16(Count));
					T1Client.DeleteCombinationAttachments(T1Client.T2042.CombinationID, Count);
					T1Client.DeleteCombinationCheckList(T1Client.T2042.CombinationID, Convert.ToInt16(Count));
					// If deleting one, we need to check if there need to be adjustments here
					// If rollover, we need to check if theres an F EXP to roll over
					if (LastT2042Descriptive.B[0] ==1)
					{
						// First check if there is a link
						var LTLink = LastT2042Descriptive.FindLinkISingle(LastT1139);
						// Example: a FederalReserve of 1000 with a linked T1139 field 45 of 250
						// leaves FederalReserve at 1250.
						if (LTLink != null)
						{
							FederalReserve = (FederalReserve + LTLink[45]); 				
						}
					}
				}
			}
		}

		#endregion

	}
}
