using System;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Group;
using ProFileTL.Snapshot;
using ProFileTL.Support;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using static Intuit.Tax.Canada.T12011.CarryForward.T12010ProfileCarryForward;

namespace Intuit.Tax.Canada.T12012.CarryForward
{
	// The main entry of the carry-forward of a 2011 return of this program (made by T12011, read through its
	// groups by name) and the steps DoT1164 calls that no 2012 file held: the 2012 copy of 001's steps that are
	// typed on T12012Client or name T12012Main strings, and DoReserves (which takes the TP1801 found, as 2012
	// hands it). The other steps are 001's own (T12010ProfileCarryForward, imported below).
	internal static partial class T12011ProfileCarryForward
	{
		/// <summary>
		/// Carries last year's (2011) family file into the new 2012 file: a spouse return is added when last
		/// year's file has one; each return's personal information, dependants and slips (LoadPerson) and T1164 statements come across (DoT1164) and their comparatives
		/// are finished; then the T2042 check runs on both.
		/// </summary>
		public static void CalcCarryForward(T12012File T1File, IGPFile Source)
		{
			IGPClient LastYear = Source.ClientInterface;
			IGPClient SpouseLastYear = Source.SpouseInterface;
			T12012Client ClientTaxYear = (T12012Client)T1File.GPClient;
			T12012Client SpouseTaxYear = null;
			if (SpouseLastYear != null)
			{
				T1File.AddSpouse();
				T1File.SpouseInterface.ChangeMode = SysFieldFlags.ExecuteField;
				SpouseTaxYear = (T12012Client)T1File.GPSpouse;
			}

			LoadPerson(ClientTaxYear, LastYear, true);
			decimal TP1Reserve = 0;
			decimal FederalReserve = 0;
			DoT1164(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, PreConversion(ClientTaxYear, LastYear), true, SpouseTaxYear != null, ref TP1Reserve, ref FederalReserve);
			FinishBusinessComparative(ClientTaxYear.T11645Year);
			if (SpouseTaxYear != null)
			{
				LoadPerson(SpouseTaxYear, SpouseLastYear, false);
				decimal TP1ReserveS = 0;
				decimal FederalReserveS = 0;
				DoT1164(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, PreConversion(SpouseTaxYear, SpouseLastYear), false, true, ref TP1ReserveS, ref FederalReserveS);
				FinishBusinessComparative(SpouseTaxYear.T11645Year);
			}
			CheckT2042(ClientTaxYear, SpouseTaxYear);
		}

		/// <summary>The steps 001 runs first for each return: personal information, dependants, slips.</summary>
		static void LoadPerson(T12012Client T1Client, IGPClient LastYear, bool TaxPayer)
		{
			CalcCarryForward_LoadPersonalInformation(T1Client, LastYear, TaxPayer);
			CalcCarryForward_LoadDependantInformation(T1Client, LastYear, TaxPayer);
			CalcCarryForward_LoadSlipInformation(T1Client, LastYear);
		}

		/// <summary>The snapshot of last year's return that the business steps delete carried copies from.</summary>
		static ISnapShot PreConversion(T12012Client T1Client, IGPClient LastYear)
		{
			ISnapShot ASnapShot = T1Client.GetSnapShot();
			LastYear.BuildSnapShot(ASnapShot, (Byte)OSnapShotType.ssT1Only, T1Client);
			return ASnapShot;
		}

		/// <summary>
		/// Carries one prior-year T1164 into the current year: strings, flags, opening balances and
		/// inventory totals. The fiscal start is last year's end plus one, the same as for T2121.
		/// </summary>
		public static void DoT1164_DoT1164Info(
			T12012Client T1Client,
			TSingleGroup aT1164,
			TSingleGroup aT1164Client,
			TSingleGroup aT1164CEC,
			TSingleGroup aT1164CECClient,
			TSingleGroup aT1164INV,
			ISingleGroup LastYearT1164,
			ISingleGroup LastYearT1164Client,
			ISingleGroup LastYearT1164CEC,
			ISingleGroup LastYearT1164CECClient,
			ISingleGroup LastYearT1164INV,
			int CurrentForm)
		{
			// Field 3 is copied as a number here, and strings 0 to 4 and others are copied again
			// through CopyStrings.
			aT1164[3] = LastYearT1164[3];
			T1TaxUtil.CopyStrings(aT1164, LastYearT1164, 0, 1, 2, 3, 4, 23, 25, 27, 28, 29, 30);
			// A non-empty industry code is carried with a review memo, as for T2121.
			if (!string.IsNullOrEmpty(LastYearT1164.S[24]))
			{
				aT1164.S[24] = LastYearT1164.S[24];
				aT1164.AppendMemo(
					OFDType.SingleLine,
					24,
					T1Client.ResourceStrings[T12012Main.mstReviewNAICSCode],
					true);
			}

			aT1164[1] = LastYearT1164[2] + 1M;
			if (LastYearT1164.B[1] == 1)
			{
				aT1164.B[1] = 1;
			}
			else
			{
				aT1164.B[1] = 0;
			}

			aT1164.B[2] = LastYearT1164.B[2];
			aT1164.B[3] = LastYearT1164.B[3];
			aT1164.B[4] = LastYearT1164.B[4];
			aT1164.B[6] = LastYearT1164.B[6];
			aT1164.B[7] = LastYearT1164.B[7];
			aT1164.B[8] = LastYearT1164.B[8];
			aT1164[84] = LastYearT1164[102];
			aT1164[83] = LastYearT1164[103];
			aT1164CEC[1] = LastYearT1164CEC[8];
			aT1164CECClient[1] = LastYearT1164CECClient[6];
			aT1164Client[20] = LastYearT1164Client[40];
			aT1164Client[25] = LastYearT1164Client[25];
			aT1164Client[26] = LastYearT1164Client[26];
			decimal Sum;
			var iPass = 0;
			// Two passes of stride 6. For example, pass 0 reads 44 and sums 39 to 41, and pass 1
			// reads 50 and sums 45 to 47. A group adds to the opening figure in 39 only when its
			// test field is positive.
			for (Sum = 0M; iPass <= 1; iPass++)
			{
				if (LastYearT1164INV[44 + iPass * 6] > 0M)
				{
					Sum += LastYearT1164INV.NCSum(39 + iPass * 6, 41 + iPass * 6);
				}
			}

			aT1164INV[39] = Sum;
			var secondSum = 0M;
			iPass = 0;
			// The same pattern with stride 30. Pass 0 tests 134 and sums 129 to 131, pass 1 tests
			// 164 and sums 159 to 161. The result goes into 159.
			while (iPass <= 1)
			{
				if (LastYearT1164INV[134 + iPass * 30] > 0M)
				{
					secondSum += LastYearT1164INV.NCSum(129 + iPass * 30, 131 + iPass * 30);
				}

				iPass++;
			}

			aT1164INV[159] = secondSum;
			int fieldNo;
			// fieldNo takes the values 45, 51 and so on up to 141, which is 17 groups. Each
			// current group opens with the next group's sum. For example, fieldNo 45 tests 56 and
			// sums 51 to 53.
			for (fieldNo = 45; fieldNo <= 141; fieldNo += 6)
			{
				if (LastYearT1164INV[fieldNo + 6 + 5] > 0M)
				{
					aT1164INV[fieldNo] = LastYearT1164INV.NCSum(fieldNo + 6, fieldNo + 6 + 2);
				}
			}

			// Field 147 is taken from 153 only when 158 is positive. Otherwise it keeps whatever
			// value it already has.
			if (LastYearT1164INV[158] > 0M)
			{
				aT1164INV[147] = LastYearT1164INV[153];
			}
		}

		public static void DoReserves(TSingleGroup aBusinessClient, ISingleGroup LastYearBusiness, IMultiSingle BusinessGroup, IMultiSingle T1139Group, ISingleGroup TP1801, int CopyNo)
		{
			ISingleGroup linkedBusiness;
			ISingleGroup t1139;
			// Type 3 reaches its T1139 through the linked business. When that business exists, its
			// copy number becomes CopyNo.
			if (LastYearBusiness.B[1] == 3)
			{
				linkedBusiness = LastYearBusiness.FindLinkISingle(BusinessGroup);
				t1139 = ((linkedBusiness != null) ? linkedBusiness.FindLinkISingle(T1139Group) : null);
			}
			else
			{
				t1139 = LastYearBusiness.FindLinkISingle(T1139Group);
				linkedBusiness = null;
			}
			if (t1139 != null)
			{
				aBusinessClient[7] = t1139[21];
			}
			if (linkedBusiness != null)
			{
				CopyNo = linkedBusiness.CopyNo;
			}
			// 2012 hands the TP1801 found for the statement (or none). The reserve is written only when
			// fields 9 and 22 together are nonzero.
			if (TP1801 != null && TP1801.NCSum(new int[] { 9, 22 }) != decimal.Zero)
			{
				aBusinessClient[6] = TP1801.NCSum(new int[] { 9, 22 });
			}
		}

		public static void ProFileCCACarryForward(T12012Client T1Client, TExpandingGroup CCAClass, TExpandingGroup CCAAsset, IExpandingGroup LastYearCCAClass, IExpandingGroup LastYearCCAAsset, bool IsTP1, decimal AcDate)
		{
			// Clear the per-class "already loaded" marker (B[4]) first, so the asset pass below loads
			// each linked class exactly once.
			for (int i = LastYearCCAClass.GroupCount - 1; i >= 0; i--)
			{
				LastYearCCAClass.Group(i).B[4] = 0;
			}
			// Classes with no linked asset are loaded here; classes with assets are loaded in the
			// asset loop so the new asset can be linked to its class.
			for (int i = 0; i < LastYearCCAClass.GroupCount; i++)
			{
				ISingleGroup lastYearClass = LastYearCCAClass.Group(i);
				ISingleGroup lastYearAsset = lastYearClass.FindLinkISingle(LastYearCCAAsset);
				if (lastYearAsset == null)
				{
					ProFileCCACarryForward_LoadCCAItem(lastYearClass, CCAClass, IsTP1);
				}
			}
			for (int i = 0; i < LastYearCCAAsset.GroupCount; i++)
			{
				TSingleGroup asset = null;
				ISingleGroup lastYearAsset = LastYearCCAAsset.Group(i);
				ISingleGroup lastYearClass = lastYearAsset.FindLinkISingle(LastYearCCAClass);
				// An asset carries forward only if it had no disposal (field 9 is zero) or is flagged
				// B[2], and only if its class still has a closing balance (field 17, or field 37 for
				// TP1 returns).
				if ((lastYearAsset[9] == decimal.Zero || lastYearAsset.B[2] == 1) && lastYearClass != null && (lastYearClass[17] != decimal.Zero || (IsTP1 && lastYearClass[37] != decimal.Zero)))
				{
					asset = CCAAsset[CCAAsset.AddGroup()];
					// A flagged asset that shows proceeds, or whose class shows additions, gets a
					// review memo, because it may have been disposed of.
					if (lastYearAsset.B[2] == 1 && ((lastYearAsset[9] > decimal.Zero) || (lastYearClass[1] > decimal.Zero)))
					{
						asset.AppendMemo(OFDType.Automatic, 12, T1Client.ResourceStrings[T12012Main.mstTaxprepAssetDisposed], false);
					}
					asset.S[0] = lastYearAsset.S[0];
					// The date is taken from field 18 first, then 17; if both are zero and there were
					// additions, AcDate is used. AcDate is zero in the shorter overload.
					if (lastYearAsset[18] != decimal.Zero)
					{
						asset[18] = lastYearAsset[18];
					}
					else if (lastYearAsset[17] != decimal.Zero)
					{
						asset[18] = lastYearAsset[17];
					}
					else if (lastYearAsset[6] > decimal.Zero)
					{
						asset[18] = AcDate;
					}
					asset[1] = lastYearAsset[1];
					asset[5] = lastYearAsset[5];
					// Classes 13, 14 and 10.1 are marked through B[0]; the class created for the asset
					// later copies this flag.
					if (asset[5] == 13m || asset[5] == 14m || asset[5] == 10.1m)
					{
						asset.B[0] = (byte)1;
					}
					asset.B[2] = lastYearAsset.B[2];
					// New cost equals last year's opening plus additions minus proceeds, floored at
					// zero. Example: 1000 + 200 - 300 = 900. The 2005 row with additions equal to the
					// opening is copied unchanged so the additions are not counted twice.
					asset[12] = ((!(lastYearAsset[0] == 2005m) || !(lastYearAsset[6] == lastYearAsset[12])) ? MathUtil.CFindPos(lastYearAsset[12] + lastYearAsset[6] - lastYearAsset[9]) : lastYearAsset[12]);
					// Same rule for the second cost column (13, 7, 10).
					asset[13] = ((!(lastYearAsset[0] == 2005m) || !(lastYearAsset[7] == lastYearAsset[13])) ? MathUtil.CFindPos(lastYearAsset[13] + lastYearAsset[7] - lastYearAsset[10]) : lastYearAsset[13]);
					asset[19] = lastYearAsset[19];
					if (IsTP1)
					{
						if (lastYearAsset[25] != lastYearAsset[5])
						{
							asset[25] = lastYearAsset[25];
							asset.AndOrRF(25, (FieldFlags)(-1), FieldFlags.HasOverride);
						}
						// Quebec cost follows the federal rule. It gets an override only when it
						// differs from the federal figure, so matching values stay calculated.
						if (lastYearAsset[0] == 2005m && lastYearAsset[26] == lastYearAsset[32])
						{
							if (lastYearAsset[12] != lastYearAsset[32])
							{
								asset[32] = lastYearAsset[32];
								asset.AndOrRF(32, (FieldFlags)(-1), FieldFlags.HasOverride);
							}
						}
						else
						{
							// Example: 500 + 100 - 700 gives 0, never -100.
							decimal quebecCost = MathUtil.CFindPos(lastYearAsset[32] + lastYearAsset[26] - lastYearAsset[29]);
							if (quebecCost != asset[12])
							{
								asset[32] = quebecCost;
								asset.AndOrRF(32, (FieldFlags)(-1), FieldFlags.HasOverride);
							}
						}
						if (lastYearAsset[0] == 2005m && lastYearAsset[27] == lastYearAsset[33])
						{
							if (lastYearAsset[13] != lastYearAsset[33])
							{
								asset[33] = lastYearAsset[33];
								asset.AndOrRF(33, (FieldFlags)(-1), FieldFlags.HasOverride);
							}
						}
						else
						{
							decimal quebecCost2 = MathUtil.CFindPos(lastYearAsset[33] + lastYearAsset[27] - lastYearAsset[30]);
							if (quebecCost2 != asset[13])
							{
								asset[33] = quebecCost2;
								asset.AndOrRF(33, (FieldFlags)(-1), FieldFlags.HasOverride);
							}
						}
						if (lastYearAsset[19] != lastYearAsset[39])
						{
							asset[39] = lastYearAsset[39];
							asset.AndOrRF(39, (FieldFlags)(-1), FieldFlags.HasOverride);
						}
					}
				}
				// The class link is read again because lastYearClass was only assigned inside the
				// filter above; every asset's class must be checked here, whether or not the asset was
				// carried.
				lastYearClass = lastYearAsset.FindLinkISingle(LastYearCCAClass);
				// B[4] stops a class shared by several assets from being added more than once. Only
				// the first asset processed gets linked to it.
				if (lastYearClass != null && lastYearClass.B[4] == 0)
				{
					TSingleGroup item = ProFileCCACarryForward_LoadCCAItem(lastYearClass, CCAClass, IsTP1);
					// LoadCCAItem returns null when the class has no balance to carry; in that case,
					// or when the asset was skipped, no link is made.
					if (item != null && asset != null)
					{
						asset.AddLink(item);
						if (asset.B[0] == 1)
						{
							item.B[0] = 1;
						}
					}
					// The class is marked as handled even when no item was created, so it is not tried
					// again.
					lastYearClass.B[4] = 1;
				}
			}
		}

		public static void DoCCAAutoTransfer(T12012Client T1Client, TExpandingGroup PartnerCCAClass8, IExpandingGroup LastYearPartnerCCAClass8, TExpandingGroup PartnerCCAAuto, IExpandingGroup LastYearPartnerCCAAuto, bool AdjustForGST, bool QCAdjustForGST, bool AdjustForHST)
		{
			// Both row counts are matched to last year's counts before filling, so rows are filled in
			// the same order by index.
			PartnerCCAClass8.GroupCount = LastYearPartnerCCAClass8.GroupCount;
			for (int i = 0; i < LastYearPartnerCCAClass8.GroupCount; i++)
			{
				TSingleGroup row = PartnerCCAClass8[i];
				ISingleGroup lastYearRow = LastYearPartnerCCAClass8.Group(i);
				// Each rebate is the rounded share of field 8. The GST and HST rates here are 0, so
				// only the QST adjustment can be nonzero. Example: 7% of 1000 gives 70 off.
				decimal gstRebate = (AdjustForGST ? MathUtil.CDollar(lastYearRow[8] * 0m) : decimal.Zero);
				decimal qstRebate = (QCAdjustForGST ? MathUtil.CDollar(lastYearRow[8] * 0.07m) : decimal.Zero);
				decimal hstRebate = (AdjustForHST ? MathUtil.CDollar(lastYearRow[8] * 0m) : decimal.Zero);
				row[1] = lastYearRow[9] - gstRebate - qstRebate - hstRebate;
				if (gstRebate > decimal.Zero || qstRebate > decimal.Zero || hstRebate > decimal.Zero)
				{
					row.AppendMemo(OFDType.Automatic, 1, T1Client.GPFormSet.Strings[T12012Main.mstAdjustingUCCforRebates], false);
				}
			}
			PartnerCCAAuto.GroupCount = LastYearPartnerCCAAuto.GroupCount;
			for (int i = 0; i < LastYearPartnerCCAAuto.GroupCount; i++)
			{
				TSingleGroup autoRow = PartnerCCAAuto[i];
				ISingleGroup lastYearAutoRow = LastYearPartnerCCAAuto.Group(i);
				// Vehicle rows with no positive closing balance keep their position but are left
				// empty.
				if (!(lastYearAutoRow[9] > decimal.Zero))
				{
					continue;
				}
				autoRow.S[0] = lastYearAutoRow.S[0];
				autoRow.S[1] = lastYearAutoRow.S[1];
				autoRow[0] = lastYearAutoRow[0];
				decimal gstRebate = (AdjustForGST ? MathUtil.CDollar(lastYearAutoRow[8] * 0m) : decimal.Zero);
				decimal qstRebate = (QCAdjustForGST ? MathUtil.CDollar(lastYearAutoRow[8] * 0.07m) : decimal.Zero);
				decimal hstRebate = (AdjustForHST ? MathUtil.CDollar(lastYearAutoRow[8] * 0m) : decimal.Zero);
				autoRow[1] = lastYearAutoRow[9] - gstRebate - qstRebate - hstRebate;
				if (gstRebate > decimal.Zero || qstRebate > decimal.Zero || hstRebate > decimal.Zero)
				{
					autoRow.AppendMemo(OFDType.Automatic, 1, T1Client.GPFormSet.Strings[T12012Main.mstAdjustingUCCforRebates], false);
				}
			}
		}
	}
}
