/*
 * Builds the per-copy and summary amounts for the TP128 rental copies, the TP1086 slips and one
 * TP1Fishing copy from the client's TP128, RL15, T776 and T2121 data, and writes them back into
 * the client and spouse groups. CalcTP1Business_CalcRentalSummary links each TP128 copy and RL15
 * slip into TP1RentalAddress or TP1PartnerRentaladdress and removes links that no longer qualify.
 * CalcRentalSummaryPart2 passes those lists to RemoveUnlinkedGroupsAndFormsNew, totals them into
 * TP1Rental, and copies the totals into each owned TP128Client copy. The other methods work on one
 * copy or on every copy, and all of them index the TP128, TP128Client and TP128Owners collections
 * by the same copy number.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		public static void CalcTP1Business_CalcRentalSummary(T12011Client T1Client, T12011Client T1Spouse)
		{
			TSingleGroup TP128Slip;
			TSingleGroup RL15Slip;
			TSingleGroup ReticulatedSlip;
			int ClientIdx;
			String PartnershipName;
			decimal RL15SlipNet;
			decimal RL15SlipLoss;
			decimal ClientIncome = 0;
			decimal ClientLoss = 0;
			decimal SpouseIncome = 0;
			decimal SpouseLoss = 0;
			ClientIdx = 0;

			// A TP128 copy belongs in TP1RentalAddress only while its B[2] is 1 and the first
			// owner's share R[0] is non-zero, so a link that breaks either rule is dropped here;
			// the loop below re-creates the link if the copy still qualifies.
			while (ClientIdx < T1Client.TP1RentalAddress.GroupCount)
			{
				ReticulatedSlip = T1Client.TP1RentalAddress[ClientIdx];
				TP128Slip = ReticulatedSlip.FindLinkSingle(T1Client.TP128);
				if (TP128Slip != null)
				{
					if (TP128Slip.B[2] != 1 || T1Client.TP128Owners[(int) TP128Slip.CopyNo][0].R[0] == ((decimal) 0.0))
						ReticulatedSlip.RemoveLink(TP128Slip);
				}
				ClientIdx += 1;
			}

			ClientIdx = 0;

			// This is the mirror of the loop above: the partner list keeps only copies whose B[2]
			// is 0, plus the same non-zero first-owner share.
			while (ClientIdx < T1Client.TP1PartnerRentaladdress.GroupCount)
			{
				ReticulatedSlip = T1Client.TP1PartnerRentaladdress[ClientIdx];
				TP128Slip = ReticulatedSlip.FindLinkSingle(T1Client.TP128);
				if (TP128Slip != null)
				{
					if (TP128Slip.B[2] != 0 || T1Client.TP128Owners[(int) TP128Slip.CopyNo][0].R[0] == ((decimal) 0.0))
						ReticulatedSlip.RemoveLink(TP128Slip);
				}
				ClientIdx += 1;
			}

			ClientIdx = 0;
			// Copies whose first owner's share is zero or negative get no link, so the removal
			// passes above leave them detached.
			while (ClientIdx < T1Client.TP128.CopyCount)
			{
				TP128Slip = T1Client.TP128[ClientIdx];
				TSingleGroup TP128ClientSlip = T1Client.TP128Client[ClientIdx];

				if (T1Client.TP128Owners[ClientIdx][0].R[0] > ((decimal) 0.0))
				{
					if (TP128Slip.B[2] == 1)
					{
						ReticulatedSlip = T1TaxUtil.CreateLink(TP128Slip, T1Client.TP1RentalAddress);
						// When both name parts are blank, the joined string is a single space,
						// which trims to empty, so the resource text is used instead; it is
						// formatted with ClientIdx + 1, so the first copy gets 1.
						PartnershipName = (TP128Slip.S[3] + " " + TP128Slip.S[4].Trim());
						if (PartnershipName.Trim() == String.Empty)
							PartnershipName = String.Format(T1Client.ResourceStrings[T12011Main.mstRental], ClientIdx + 1);
						ReticulatedSlip.S[0] = PartnershipName;
						ReticulatedSlip[0] = TP128Slip[8];
						// The two branches carry different TP128Client fields into field 1: [17]
						// for a B[2] == 1 copy and [23] for a partner copy.
						ReticulatedSlip[1] = TP128ClientSlip[17];
					}
					else
					{
						ReticulatedSlip = T1TaxUtil.CreateLink(TP128Slip, T1Client.TP1PartnerRentaladdress);
						PartnershipName = (TP128Slip.S[3] + " " + TP128Slip.S[4].Trim());
						if (PartnershipName.Trim() == String.Empty)
							PartnershipName = String.Format(T1Client.ResourceStrings[T12011Main.mstRental], ClientIdx + 1);
						ReticulatedSlip.S[0] = PartnershipName;
						ReticulatedSlip[0] = TP128Slip[8];
						ReticulatedSlip[1] = TP128ClientSlip[23];
					}
				}

				ClientIdx++;
			}

			ClientIdx = 0;
			while (ClientIdx < T1Client.RL15Table.GroupCount)
			{
				RL15Slip = T1Client.RL15Table[ClientIdx];
				RL15SlipNet = RL15Slip.R[47];
				RL15SlipLoss = RL15Slip.R[46];
				// ClientIncome, ClientLoss, SpouseIncome and SpouseLoss are passed by ref and
				// set afresh by GetT5013Values for each slip, so each RL15 slip sees only its own
				// amounts.
				GetT5013Values(RL15Slip[0], RL15SlipNet, RL15SlipLoss, ref ClientIncome, ref ClientLoss);
				GetT5013Values(RL15Slip[2], RL15SlipNet, RL15SlipLoss, ref SpouseIncome, ref SpouseLoss);
				// A slip is linked into the client's partner list when the spouse share gives
				// non-zero income, or when B[1] is 7 and the client's own share gives positive
				// income; in the B[1] == 7 case both incomes are summed, so 300 and 200 give 500.
				if (SpouseIncome != ((decimal) 0.0)
						|| (RL15Slip.B[1] == 7 && ClientIncome > ((decimal) 0.0)))
				{
					ReticulatedSlip = T1TaxUtil.CreateLink(RL15Slip, T1Client.TP1PartnerRentaladdress);
					ReticulatedSlip.S[0] = RL15Slip.S[0];
					ReticulatedSlip[0] = RL15Slip[13];
					if (RL15Slip.B[1] == 7)
						ReticulatedSlip[1] = ClientIncome + SpouseIncome;
					else
						ReticulatedSlip[1] = SpouseIncome;
				}
				else
				{
					// When the slip no longer qualifies, its existing link is dropped, so a slip
					// that earlier produced income does not leave a stale entry.
					ReticulatedSlip = RL15Slip.FindLinkSingle(T1Client.TP1PartnerRentaladdress);
					if (ReticulatedSlip != null)
						ReticulatedSlip.RemoveLink(RL15Slip);
				}

				// The spouse's partner list is filled from the loss side of the same client RL15
				// slip, under the same B[1] == 7 rule.
				if (T1Spouse != null)
				{
					if (SpouseLoss != ((decimal) 0.0)
							|| (RL15Slip.B[1] == 7 && ClientLoss > ((decimal) 0.0)))
					{
						ReticulatedSlip = T1TaxUtil.CreateLink(RL15Slip, T1Spouse.TP1PartnerRentaladdress);
						ReticulatedSlip.S[0] = RL15Slip.S[0];
						ReticulatedSlip[0] = RL15Slip[13];
						if (RL15Slip.B[1] == 7)
							ReticulatedSlip[1] = ClientLoss + SpouseLoss;
						else
							ReticulatedSlip[1] = SpouseLoss;
					}
					else
					{
						ReticulatedSlip = RL15Slip.FindLinkSingle(T1Spouse.TP1PartnerRentaladdress);
						if (ReticulatedSlip != null)
							ReticulatedSlip.RemoveLink(RL15Slip);
					}
				}

				ClientIdx += 1;
			}

		}

		public static void CalcRentalSummaryPart2(T12011Client T1Client, T12011Client T1Spouse)
		{
			int ClientIdx;
			int ClientLast;
			TSingleGroup TP128Client;
			TSingleGroup TP128Slip;
			TExpandingGroup TP128Owner;
			decimal TotalMiscellaneousSum;

			// The TP1RentalAddress list is checked against TP128 only, while the partner list is
			// also checked against the RL15 tables, including the spouse's table when there is a
			// spouse, since RL15 slips link into it.
			T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[]{ }, new TMultiExpanding[]{ }, new TMultiSingle[]{T1Client.TP128}, T1Client.TP1RentalAddress);

			if (T1Spouse != null)
			{
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[]{T1Client.RL15Table, T1Spouse.RL15Table}, new TMultiExpanding[]{}, new TMultiSingle[]{T1Client.TP128}, T1Client.TP1PartnerRentaladdress);
			}
			else
			{
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[]{T1Client.RL15Table}, new TMultiExpanding[]{}, new TMultiSingle[]{T1Client.TP128}, T1Client.TP1PartnerRentaladdress);
			}

			// TP1Rental[0] and [1] sum field 1 of each list, and [2] combines fields 0 and 1 of
			// TP1Rental.
			T1Client.TP1Rental[0] = T1Client.TP1RentalAddress.SumSlips(1);
			T1Client.TP1Rental[1] = T1Client.TP1PartnerRentaladdress.SumSlips(1);
			T1Client.TP1Rental[2] = T1Client.TP1Rental.Sum(0, 1);
			TotalMiscellaneousSum = 0;
			ClientIdx = T1Client.TP128.CopyCount - 1;
			while (ClientIdx >= 0)
			{
				TP128Slip = T1Client.TP128[ClientIdx];
				TP128Client = T1Client.TP128Client[ClientIdx];
				TP128Owner = T1Client.TP128Owners[ClientIdx];
				// Because ?: binds looser than &&, this reads (B[2] == 1 && GroupCount > 0) ? R[0]
				// > 0 : false, so TP128Owners[0] is read only when the owner table has a row.
				if (TP128Slip.B[2] == 1 && TP128Owner.GroupCount > 0 ? TP128Owner[0].R[0] > 0 : false)
					TotalMiscellaneousSum = TotalMiscellaneousSum + TP128Client[19];
				ClientIdx--;
			}

			// CFindMin is applied when the combined total is positive and CFindMax otherwise, and
			// [4] is then the total minus the amount chosen.
			if (T1Client.TP1Rental[2] > ((decimal) 0.0))
				T1Client.TP1Rental[3] = MathUtil.CFindMin(TotalMiscellaneousSum, T1Client.TP1Rental[2]);
			else
				T1Client.TP1Rental[3] = MathUtil.CFindMax(TotalMiscellaneousSum, T1Client.TP1Rental[2]);

			T1Client.TP1Rental[4] = T1Client.TP1Rental[2] - T1Client.TP1Rental[3];
			ClientIdx = 0;
			ClientLast = T1Client.TP128.CopyCount - 1;
			// Owned copies receive the summary totals, and the rest have the same fields cleared,
			// so a copy that loses its owner share does not keep stale totals.
			while (ClientIdx <= ClientLast)
			{
				TP128Owner = T1Client.TP128Owners[ClientIdx];
				if (TP128Owner.GroupCount > 0 ? ((TSingleGroup)TP128Owner[0]).R[0] > ((decimal) 0.0) : false)
				{
					TP128Client = T1Client.TP128Client[ClientIdx];
					// The count is recomputed for each owned copy; it depends only on T1Client, so
					// every owned copy receives the same number.
					TP128Client[31] = (decimal) CalcTP1Business_CalculateUsedFormCount(T1Client);
					TP128Client[24] = T1Client.TP1Rental[0];
					TP128Client[25] = T1Client.TP1Rental[1];
					TP128Client[26] = T1Client.TP1Rental[2];
					TP128Client[27] = T1Client.TP1Rental[3];
					TP128Client[28] = T1Client.TP1Rental[4];
				}
				else
				{
					TP128Client = T1Client.TP128Client[ClientIdx];
					TP128Client.ClearReals(new int[]{24, 25, 26, 27, 28, 31});
				}
				ClientIdx++;
			};
		}

		///<summary>
		///InExample:  CalculateUsedFormCount
		///OutConvert: TP1Business_CalculateUsedFormCount
		///</summary>
		public static int CalcTP1Business_CalculateUsedFormCount(T12011Client T1Client)
		{
			// Counts copies with a non-zero field 8 or TP128Client[23] and a positive first-owner
			// share; the result is 0 whenever TP1Calc.B[2] is 1 or less.
			int ResultToUse;
			TExpandingGroup TP128Owner;
			TSingleGroup TP128Slip;
			TSingleGroup TP128Client;
			ResultToUse = 0;

			for (int ClientIdx = 0; ClientIdx < T1Client.TP128.CopyCount; ClientIdx++)
			{
				TP128Owner = T1Client.TP128Owners[ClientIdx];
				TP128Slip = T1Client.TP128[ClientIdx];
				TP128Client = T1Client.TP128Client[ClientIdx];

				if (T1Client.TP1Calc.B[2] > 1)
				{
					if (TP128Slip[8] != (decimal) 0 || TP128Client[23] != (decimal) 0)
					{
						if (TP128Owner[0].R[0] > 0 ? TP128Owner.GroupCount > 0 : false) ResultToUse++;
					}
				}
			}

			return ResultToUse;
		}

		///<summary>
		///InExample:  CalculateSelfEmployedIncome_PersonalCCA
		///OutConvert: TP1Business_CalcRentalPart2
		///</summary>
		public static void CalcTP1Business_CalcRentalPart2(T12011Client T1Client, ref decimal ClientMaximumCCA, T12011Client T1Spouse, ref decimal SpouseMaximumCCA, int ACopyNo)
		{
			TSingleGroup TP128Slip;
			TSingleGroup TP128ClientSlip;
			TExpandingGroup TP128Owner;
			TSingleGroup TP128OwnerSlip;
			T12011Client PrimeClient;
			decimal PrimeMaxCCA;
			T12011Client SecondaryClient;
			decimal SecondaryMaxCCA;

			// Both limits are passed by ref, so the CFindPos adjustment is seen by the caller.
			ClientMaximumCCA = MathUtil.CFindPos(ClientMaximumCCA);
			SpouseMaximumCCA = MathUtil.CFindPos(SpouseMaximumCCA);

			// The spouse becomes the prime client when its TP128 CombinationChanges for this copy
			// include the IsOwner flag, and the client then becomes secondary.
			if (T1Spouse != null && (T1Spouse.TP128.CombinationChanges(ACopyNo) & TP128CombinationChangesConstants.IsOwner) != TP128CombinationChangesConstants.None)
			{
				PrimeClient = T1Spouse;
				// PrimeMaxCCA and SecondaryMaxCCA are local copies, so anything the co-ownership
				// calls write into them does not reach the ref parameters.
				PrimeMaxCCA = SpouseMaximumCCA;
				SecondaryClient = T1Client;
				SecondaryMaxCCA = ClientMaximumCCA;
			}
			else
			{
				PrimeClient = T1Client;
				PrimeMaxCCA = ClientMaximumCCA;
				SecondaryClient = T1Spouse;
				SecondaryMaxCCA = SpouseMaximumCCA;
			}

			TP128Slip = PrimeClient.TP128[ACopyNo];
			TP128ClientSlip = PrimeClient.TP128Client[ACopyNo];
			TP128Owner = PrimeClient.TP128Owners[ACopyNo];
			TSingleGroup TP128CCASummary = PrimeClient.TP128CCASummary[ACopyNo];
			TSingleGroup TP128SpouseClientSlip;
			TExpandingGroup TP128SpouseOwner;
			TSingleGroup TP128SpouseCCASummary;

			if (SecondaryClient != null)
			{
				TP128SpouseClientSlip = SecondaryClient.TP128Client[ACopyNo];
				TP128SpouseOwner = SecondaryClient.TP128Owners[ACopyNo];
				TP128SpouseCCASummary = SecondaryClient.TP128CCASummary[ACopyNo];
			}
			else
			{
				TP128SpouseClientSlip = null;
				TP128SpouseOwner = null;
				TP128SpouseCCASummary = null;
			}

			TExpandingGroup CCAClassTable;
			decimal TotalProceeds;
			decimal TotalAddition;
			decimal ReserveDueI = 0;
			decimal ReserveDueS = 0;

			if (SecondaryClient != null)
			{
				// The call is made twice with the roles swapped, so each spouse's table is linked
				// against the other's; both calls add to the same ReserveDueI and ReserveDueS.
				CalcTP1Business_LinkTP1BusinessAutoCCA(PrimeClient, SecondaryClient, PrimeClient.T776[ACopyNo], PrimeClient.TP128CCATable[ACopyNo], SecondaryClient.TP128CCATable[ACopyNo], ref ReserveDueI, ref ReserveDueS);
				CalcTP1Business_LinkTP1BusinessAutoCCA(SecondaryClient, PrimeClient, SecondaryClient.T776[ACopyNo], SecondaryClient.TP128CCATable[ACopyNo], PrimeClient.TP128CCATable[ACopyNo], ref ReserveDueI, ref ReserveDueS);
			}
			else
			{
				CalcTP1Business_LinkTP1BusinessAutoCCA(PrimeClient, null, PrimeClient.T776[ACopyNo], PrimeClient.TP128CCATable[ACopyNo], null, ref ReserveDueI, ref ReserveDueS);
			}

			// A B[2] above 0 takes the co-ownership path for each client, and a B[2] of 0 takes
			// the direct calculation in the else branch.
			if (TP128Slip.B[2] > 0)
			{
				CalcTP1Business_CalcRentalPart2_CoOwnershipNetIncome(T1Client, T1Spouse, PrimeClient, ACopyNo, ref PrimeMaxCCA, ref ReserveDueI, ref ReserveDueS);

				T1TaxUtil.AssetListPrintCondition(PrimeClient.TP128AssetListPrint[ACopyNo], PrimeClient.TP128AssetList[ACopyNo]);

				if (SecondaryClient != null)
				{
					CalcTP1Business_CalcRentalPart2_CoOwnershipNetIncome(T1Client, T1Spouse, SecondaryClient, ACopyNo, ref SecondaryMaxCCA, ref ReserveDueI, ref ReserveDueS);
					T1TaxUtil.AssetListPrintCondition(SecondaryClient.TP128AssetListPrint[ACopyNo], SecondaryClient.TP128AssetList[ACopyNo]);
				}
			}
			else
			{
				// Every CCA class with a negative field 29 adds its magnitude to the amount, so a
				// start of 1000 and one class at -200 give 1200; the amount is passed by ref into
				// CalcTP1Business_TP1CCAPart2.
				decimal MiscellaneousSimple = MathUtil.CFindPos(TP128ClientSlip[13]);

				CCAClassTable = PrimeClient.T776CCAClass[ACopyNo];
				int ClientIdx = 0;
				while (ClientIdx < CCAClassTable.GroupCount)
				{
					var CCAClass = CCAClassTable[ClientIdx];
					if (CCAClass.PeekR(29) < ((decimal)0.0))
					{
						MiscellaneousSimple = MiscellaneousSimple - CCAClass.PeekR(29);
					}

					ClientIdx += 1;
				}

				decimal TP128CCASummaryChange;
				if (SecondaryClient == null)
				{
					TP128CCASummaryChange = CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, PrimeClient.TP128CCASummary[ACopyNo], PrimeClient.T776CCAClass[ACopyNo], PrimeClient.TP128CCATable[ACopyNo], null, null, null, TP128Slip[4], TP128Slip[5], ref MiscellaneousSimple, 1);
					FinishAssetList(PrimeClient, PrimeClient.T776CCAAsset[ACopyNo], PrimeClient.TP128AssetList[ACopyNo], PrimeClient.T776CCAClass[ACopyNo], 37, true);
					CalcTP1Business_AddCCAToTable(PrimeClient.TP128CCATable[ACopyNo], PrimeClient.T776CCAClass[ACopyNo], false);
				}
				else
				{
					TP128CCASummaryChange = CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, PrimeClient.TP128CCASummary[ACopyNo], PrimeClient.T776CCAClass[ACopyNo], PrimeClient.TP128CCATable[ACopyNo], SecondaryClient.TP128CCASummary[ACopyNo], SecondaryClient.T776CCAClass[ACopyNo], SecondaryClient.TP128CCATable[ACopyNo], TP128Slip[4], TP128Slip[5], ref MiscellaneousSimple, 1);
					FinishAssetList(PrimeClient, PrimeClient.T776CCAAsset[ACopyNo], PrimeClient.TP128AssetList[ACopyNo], PrimeClient.T776CCAClass[ACopyNo], 37, true);
					FinishAssetList(SecondaryClient, SecondaryClient.T776CCAAsset[ACopyNo], SecondaryClient.TP128AssetList[ACopyNo], SecondaryClient.T776CCAClass[ACopyNo], 37, true);
					CalcTP1Business_AddCCAToTable(PrimeClient.TP128CCATable[ACopyNo], PrimeClient.T776CCAClass[ACopyNo], false);
					CalcTP1Business_AddCCAToTable(SecondaryClient.TP128CCATable[ACopyNo], SecondaryClient.T776CCAClass[ACopyNo], false);
				}

				// These steps must stay in this order, since each one reads TP128ClientSlip fields
				// written by the steps before it: 15 sums 13 and 14, 17 is 15 minus 16, 18 copies
				// 17, and 20 later is 18 minus 19.
				TotalProceeds = PrimeClient.T776CCAClass[ACopyNo].SumSlips(35);
				TotalAddition = PrimeClient.T776CCAClass[ACopyNo].SumSlips(36);
				StructUtil.Spouse2Values(TP128ClientSlip, TP128SpouseClientSlip, 14, TotalProceeds);
				StructUtil.Spouse2Values(TP128ClientSlip, TP128SpouseClientSlip, 15, TP128ClientSlip.Sum(13, 14));
				StructUtil.Spouse2Values(TP128ClientSlip, TP128SpouseClientSlip, 16, TotalAddition);
				StructUtil.Spouse2Values(TP128ClientSlip, TP128SpouseClientSlip, 17, TP128ClientSlip[15] - TP128ClientSlip[16]);
				StructUtil.Spouse2Values(TP128ClientSlip, TP128SpouseClientSlip, 18, TP128ClientSlip[17]);

				if (SecondaryClient != null)
				{
					// One call writes the same value into every listed field, so fields 19 and 29
					// of both spouses' TP128Client copies hold the same CCA change.
					StructUtil.AssignValues(new StructUtil.TValueRef[] {StructUtil.ValueRef(TP128CCASummary, 9), StructUtil.ValueRef(TP128SpouseCCASummary, 9)}, T1TaxUtil.SumTP80CCA(PrimeClient.TP128CCATable[ACopyNo],false));
					StructUtil.AssignValues(new StructUtil.TValueRef[] {StructUtil.ValueRef(TP128ClientSlip, 19), StructUtil.ValueRef(TP128SpouseClientSlip, 29), StructUtil.ValueRef(TP128SpouseClientSlip, 19), StructUtil.ValueRef(TP128ClientSlip, 29)}, TP128CCASummaryChange);
				}
				else
				{
					StructUtil.AssignValues(new StructUtil.TValueRef[] {StructUtil.ValueRef(TP128CCASummary, 9)}, T1TaxUtil.SumTP80CCA(PrimeClient.TP128CCATable[ACopyNo], false));
					StructUtil.AssignValues(new StructUtil.TValueRef[] {StructUtil.ValueRef(TP128ClientSlip, 19), StructUtil.ValueRef(TP128ClientSlip, 29)}, TP128CCASummaryChange);
				}

				StructUtil.Spouse2Values(TP128ClientSlip, TP128SpouseClientSlip, 20, TP128ClientSlip[18] - TP128ClientSlip[19]);

				// Owner rows are walked down to index 2, so rows 0 and 1 are not written here, and
				// each row gets CDollar of field 20 times its share over 100; 1000 and 25 give
				// 250.
				int idx = TP128Owner.GroupCount - 1;

				while (idx >= 2)
				{
					TSingleGroup TP128OwnerSlipSpouse;

					TP128OwnerSlip = TP128Owner[idx];

					if (TP128SpouseOwner != null)
					{
						// The spouse's owner table is read at the same index, so it must have at
						// least as many rows as the prime owner table.
						TP128OwnerSlipSpouse = TP128SpouseOwner[idx];
					}
					else
					{
						TP128OwnerSlipSpouse = null;
					}
					
					StructUtil.Spouse2Values(TP128OwnerSlip, TP128OwnerSlipSpouse, 1, MathUtil.CDollar(TP128ClientSlip[20] * TP128OwnerSlip[0] / (decimal)100.0));

					idx -= 1;
				}

				// The personal pass runs last, after field 20 and the owner amounts are final.
				CalcTP1Business_CalcRentalPart2_PersonalTP128(PrimeClient, TP128ClientSlip, TP128Owner, PrimeClient.T776Client[ACopyNo], ACopyNo);
				T1TaxUtil.AssetListPrintCondition(PrimeClient.TP128AssetListPrint[ACopyNo], PrimeClient.TP128AssetList[ACopyNo]);
				if (SecondaryClient != null)
				{
					CalcTP1Business_CalcRentalPart2_PersonalTP128(SecondaryClient, TP128SpouseClientSlip, TP128SpouseOwner, SecondaryClient.T776Client[ACopyNo], ACopyNo);
					T1TaxUtil.AssetListPrintCondition(SecondaryClient.TP128AssetListPrint[ACopyNo], SecondaryClient.TP128AssetList[ACopyNo]);
				}
			};
		}

		///<summary>
		///InExample:  CalculateSelfEmployedIncome_TP1086
		///OutConvert: TP1Business_CalcTP1086
		///</summary>
		public static void CalcTP1Business_CalcTP1086(T12011Client T1Client)
		{
			{
				TSingleGroup TP1086Slip;
				TSingleGroup TP128Slip;
				TSingleGroup TP128ClientSlip;
				TExpandingGroup TP128OwnerSlip;
				TExpandingGroup TP1086RecipientTable;

				// Each TP1086 copy is filled from the TP128, TP128Client and TP128Owners copy with
				// the same index.
				for (int ClientIdx = 0; ClientIdx < T1Client.TP1086.CopyCount; ClientIdx++)
				{
					TP1086Slip = T1Client.TP1086[ClientIdx];
					TP1086RecipientTable = T1Client.TP1086RecipientTable[ClientIdx];
					TP128Slip = T1Client.TP128[ClientIdx];
					TP128ClientSlip = T1Client.TP128Client[ClientIdx];
					TP128OwnerSlip = T1Client.TP128Owners[ClientIdx];

					TP1086Slip.S[0] = T1Client.T1Info.S[3];
					TP1086Slip.S[1] = T1Client.T1Info.S[4];
					TP1086Slip[0] = TaxConstants.TaxYear;
					TP1086Slip[3] = TP128Slip[4];
					TP1086Slip[4] = TP128Slip[5];

					// A first-owner share of exactly 100 selects type 1.
					if (TP128OwnerSlip[0].R[0] == 100)
					{
						TP1086Slip.B[0] = (byte)1;
						TP1086Slip.S[2] = TP128ClientSlip.S[2];
						TP1086Slip.ClearStrings(new int[]{3, 11});
					}
					else
					{
						int Selected = 0;
						int OwnerIdx = 1;

						// The loop counts the other owners, from row 1 onward, that have a
						// positive share.
						while (OwnerIdx < TP128OwnerSlip.GroupCount)
						{
							if (TP128OwnerSlip[OwnerIdx].R[0] > ((decimal) 0.0))
								Selected += 1;
							OwnerIdx += 1;
						}

						// Shares that total 100 with fewer than five other owners give type 3, and
						// anything else gives type 2; for example 60, 20 and 20 give type 3, 40
						// plus five owners at 12 give type 2, and 50 plus 30 give type 2. Each
						// branch clears the string fields the other branches fill, so only one of
						// S[2], S[3] and S[11] stays set.
						if (TP128OwnerSlip.SumSlips(0) == 100 && Selected < 5)
						{
							TP1086Slip.B[0] = (byte)3;
							TP1086Slip.ClearStrings(new int[] {2, 11});
							TP1086Slip.S[3] = TP128ClientSlip.S[2];
						}
						else
						{
							TP1086Slip.B[0] = (byte)2;
							TP1086Slip.ClearStrings(new int[] {2, 3});
							TP1086Slip.S[11] = TP128Slip.S[9];
						};
					};

					TP1086Slip.S[7] = TP128Slip.S[3];
					TP1086Slip.S[4] = TP128Slip.S[4];
					TP1086Slip.S[5] = TP128Slip.S[5] + " " + TP128Slip.S[6].Trim();
					TP1086Slip.S[6] = TP128Slip.S[7];
					// Field 1 totals field 0 of every recipient row.
					TP1086Slip[1] = TP1086RecipientTable.SumSlips(0);
					TP1086Slip[2] = T1Client.T1Info[7];
					TP1086Slip.S[10] = T1Client.T1Info.S[11];
				}
			}
		}

		///<summary>
		///InExample:  CalculateSelfEmployedIncome_TP1Fishing_PersonalTP1Fishing
		///OutConvert: TP1Business_CalcTP1Fishing_PersonalTP1Fishing
		///</summary>
		public static void CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(T12011Client Changed,
			TSingleGroup ATP1Fishing, TSingleGroup ATP1FishingClient, TSingleGroup RL15Slip, TExpandingGroup ATP1FishingOwners, int CopyNo, bool AOverrideOwnership, int ChangedPercentField, int UnChangedPercentField)
		{
			int idx;
			TSingleGroup T2121Slip;
			TSingleGroup T2121ClientSlip;
			TExpandingGroup TP1FishingAuto;

			decimal fTP1FishingOwners;
			decimal TP1FishingSale;

			T2121Slip = Changed.T2121[CopyNo];
			T2121ClientSlip = Changed.T2121Client[CopyNo];

			// Labels
			ATP1FishingClient.S[1] = T2121ClientSlip.S[1];
			ATP1FishingClient.S[2] = T2121ClientSlip.S[2];
			ATP1Fishing[80] = T2121Slip[80];
			ATP1Fishing[81] = T2121Slip[81];
			ATP1Fishing[82] = T2121Slip[82];

			// When B[6] is 0, the first owner's field 1 is computed here, and otherwise it comes
			// from the RL15 slip.
			if (ATP1Fishing.B[6] == 0)
			{
				if (AOverrideOwnership)
					fTP1FishingOwners = MathUtil.CDollar(ATP1Fishing[43] * ((TSingleGroup) ATP1FishingOwners[0]).R[0] / 100);
				else
				{
					fTP1FishingOwners = ATP1Fishing[43];

					// Without override, the first owner keeps what remains after the other owners'
					// field 1 amounts, so 10,000 less 3000 and 2000 gives 5000.
					idx = ATP1FishingOwners.GroupCount - 1;

					while (idx >= 1)
					{
						fTP1FishingOwners -= ((TSingleGroup)ATP1FishingOwners[idx]).R[1];
						idx--;
					}
				}
				((TSingleGroup)ATP1FishingOwners[0]).R[1] = fTP1FishingOwners;
			}
				//	^^Non Share
			else
			{ //	VV Share
				if (RL15Slip != null)
				{
					decimal ClientIncome = 0;
					decimal ClientLoss = 0;

					// The two field numbers chosen by the caller select which RL15 reals are
					// passed to GetT5013Values, and only the income result is kept; a missing slip
					// sets 0.
					GetT5013Values(RL15Slip[0], RL15Slip.R[ChangedPercentField], RL15Slip.R[UnChangedPercentField], ref ClientIncome, ref ClientLoss);

					((TSingleGroup)ATP1FishingOwners[0]).R[1] = ClientIncome;
				}
				else
				{
					((TSingleGroup)ATP1FishingOwners[0]).R[1] = 0;
				}
			};

			TP1FishingAuto = Changed.TP1FishingAuto[CopyNo];

			TP1FishingSale = 0;

			idx = 0;
			while (idx < TP1FishingAuto.GroupCount)
			{
				// Only rows whose B[0] is 0 add their field 21 to the sale total.
				if (((TSingleGroup) TP1FishingAuto[idx]).B[0] == 0) TP1FishingSale = TP1FishingSale + ((TSingleGroup) TP1FishingAuto[idx]).R[21];
				idx++;
			};

			ATP1FishingClient[20] = TP1FishingSale;
			ATP1FishingClient.R[49] = Changed.TP1FishingCECClient[CopyNo].R[27];
			ATP1FishingClient[47] = T2121ClientSlip[72];
			ATP1FishingClient[48] = T2121ClientSlip[82];

			// The single-element arrays hold index 0, and field 0 of the target table is the one
			// summed on the next line.
			T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherAmountsDeductible[CopyNo], Changed.TP1FishingOtherAmountsDeductible[CopyNo], new int[1], new int[1], new int[0]);

			// Field 21 adds fields 20, 48 and 49 to the copied other deductibles and then
			// subtracts field 47.
			ATP1FishingClient[21] = ATP1FishingClient.NCSum(new int[]{20, 48, 49}) + Changed.TP1FishingOtherAmountsDeductible[CopyNo].SumSlips(0) - ATP1FishingClient[47];

			ATP1FishingClient[12] = ATP1FishingClient[21];
			ATP1FishingClient[92] = T2121ClientSlip[92];
			// Field 93 is the first owner's share of income plus field 92, and field 13 takes
			// field 12 from it, so 5000 + 0 − 1200 gives 3800.
			ATP1FishingClient[93] = ((TSingleGroup) ATP1FishingOwners[0]).R[1] + ATP1FishingClient[92];
			ATP1FishingClient[13] = ATP1FishingClient[93] - ATP1FishingClient[12];

			ATP1FishingClient[25] = T2121ClientSlip[25];
			ATP1FishingClient[26] = T2121ClientSlip[26];
			ATP1FishingClient[27] = T2121ClientSlip[27];
			ATP1FishingClient[28] = T2121ClientSlip[28];
			ATP1FishingClient[33] = T2121ClientSlip[29];
			ATP1FishingClient[34] = T2121ClientSlip[30];
			ATP1FishingClient[35] = T2121ClientSlip[31];
			ATP1FishingClient[36] = T2121ClientSlip[32];
			// The combined fields 27 and 28 are reduced by the CSafeDivide ratio of field 25 to
			// field 26, so 2000 with 300/1200 gives 1500, and field 30 is the remainder passed
			// through CFindPos.
			ATP1FishingClient[29] = MathUtil.CDollar(ATP1FishingClient.Sum(27, 28) * (1 - MathUtil.CSafeDivide(ATP1FishingClient[25], ATP1FishingClient[26])));
			ATP1FishingClient[30] = MathUtil.CFindPos(ATP1FishingClient.Sum(27, 28) - ATP1FishingClient[29]);

			T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherHomeExpenses[CopyNo], Changed.TP1FishingOtherHomeDeductible[CopyNo], new int[1], new int[1], new int[0]);

			ATP1FishingClient[37] = ATP1FishingClient.Sum(33, 36) + Changed.TP1FishingOtherHomeDeductible[CopyNo].SumSlips(0);
			// The same ratio is applied to field 37, and field 39 is what remains after that.
			ATP1FishingClient[38] = MathUtil.CDollar(ATP1FishingClient[37] * (1 - MathUtil.CSafeDivide(ATP1FishingClient[25], ATP1FishingClient[26])));
			ATP1FishingClient[39] = ATP1FishingClient[37] - ATP1FishingClient[38];
			// Field 40 is half of field 39, so 900 gives 450 before CDollar.
			ATP1FishingClient[40] = MathUtil.CDollar(ATP1FishingClient[39] * (decimal) 0.5);
			ATP1FishingClient[41] = ATP1FishingClient.NCSum(new int[]{30, 40});

			ATP1FishingClient[43] = ATP1FishingClient.NCSum(new int[] {41, 42});
			// Field 44 is the CFindPos of field 13, and it bounds field 46 through CFindMin with
			// field 43; field 45 is the CFindPos of 43 minus 44.
			ATP1FishingClient[44] = MathUtil.CFindPos(ATP1FishingClient[13]);
			ATP1FishingClient[45] = MathUtil.CFindPos(ATP1FishingClient[43] - ATP1FishingClient[44]);
			ATP1FishingClient[46] = MathUtil.CFindMin(ATP1FishingClient[43], ATP1FishingClient[44]);

			// Field 16 is field 13 after taking off the field 46 amount that was copied into field
			// 14.
			ATP1FishingClient[14] = ATP1FishingClient[46];
			ATP1FishingClient[16] = ATP1FishingClient[13] - ATP1FishingClient[14];
		}
	}
}
