/*
 * Copies farming data from each T2042 copy into the matching TP1 farming groups, for one taxpayer
 * or for a taxpayer and spouse pair. It then derives the owner's share of net income, the TP1
 * expense totals, the home-expense split and the carry-forward, and recomputes the CCA. Each
 * method takes a copy number that picks the same copy across every indexed T2042/TP1 group.
 * "Changed" is the client being edited. "UnChanged" is the spouse, or null when there is no
 * spouse, and every spouse step is skipped in that case.
 */
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client: Intuit.Tax.Canada.T1.Client.T1Client , ProFileTL.Client.IGPClient , ProFileTL.Client.IGPClientTaxConstants , ProFileTL.Client.IGPClient4 , ProFileTL.Client.IGPClient2 , ProFileTL.Client.IClientT1013Batch , ProFileTL.Client.IGPClientTP1XMLBuilder , ProFileTL.Client.IOnlineChanges
	{
	/// <summary>
	/// Fills the TP1 farming client group from T2042 values and owner shares. Intermediate lines
	/// feed later ones, so the assignment order from field 20 down to field 16 matters.
	/// </summary>
	public static void CalcTP1Business_CalcTP1Farming_PersonalTP1Farming(T12012Client Changed, TSingleGroup ATP1Farming, TSingleGroup ATP1FarmingClient, TSingleGroup RL15Slip, TExpandingGroup ATP1FarmingOwners, int CopyNo, bool AOverrideOwnership, int ChangedPercentField, int UnChangedPercentField)
	{
		decimal sum;
		int index;
		TSingleGroup t2042;
		TSingleGroup t2042Client;
		TExpandingGroup autoGroup;
		sum = System.Decimal.Zero;
		decimal otherShare = System.Decimal.Zero;
		t2042 = Changed.T2042[CopyNo];
		t2042Client = Changed.T2042Client[CopyNo];
		ATP1FarmingClient.S[1] = t2042Client.S[1];
		ATP1FarmingClient.S[2] = t2042Client.S[2];
		ATP1Farming[103] = t2042[103];
		ATP1Farming[104] = t2042[104];
		ATP1Farming[105] = t2042[105];
		// Byte 6 clear means the share comes from the TP1 farming amount itself; otherwise it
		// comes from an RL15 slip when one is given, or is zero.
		if (ATP1Farming.B[6] == 0)
		{
			if (AOverrideOwnership)
			{
				// With ownership overridden, owner 0 gets field 79 times their percentage in R[0],
				// rounded by CDollar.
				sum = MathUtil.CDollar(ATP1Farming[79] * ATP1FarmingOwners[0].R[0] / new System.Decimal(100));
			}
			else
			{
				// Otherwise owner 0 takes the remainder after every other owner's R[1] is
				// subtracted. For example, 10000 less owners at 3000 and 2000 leaves 5000.
				sum = ATP1Farming[79];
				for (index = ATP1FarmingOwners.GroupCount - 1; index >= 1; index += -1)
				{
					sum -= ATP1FarmingOwners[index].R[1];
				}
			}
			ATP1FarmingOwners[0].R[1] = sum;
		}
		else if (RL15Slip != null)
		{
			// sum is passed by ref and filled from the slip using both percentage fields;
			// otherShare is computed but not used here.
			GetT5013Values(RL15Slip[0], RL15Slip.R[ChangedPercentField], RL15Slip.R[UnChangedPercentField], ref sum, ref otherShare);
			ATP1FarmingOwners[0].R[1] = sum;
		}
		else
		{
			ATP1FarmingOwners[0].R[1] = System.Decimal.Zero;
		}
		// sum is reset here because it is reused for the auto-expense total.
		autoGroup = Changed.TP1FarmingAuto[CopyNo];
		sum = System.Decimal.Zero;
		index = 0;
		for (; index < autoGroup.GroupCount; index++)
		{
			// Only auto rows with byte 0 equal to zero contribute their R[21].
			if (autoGroup[index].B[0] == 0)
			{
				sum += autoGroup[index].R[21];
			}
		}
		ATP1FarmingClient[20] = sum;
		ATP1FarmingClient[47] = t2042Client[72];
		ATP1FarmingClient.R[49] = Changed.TP1FarmingCECClient[CopyNo].R[27];
		ATP1FarmingClient[48] = t2042Client[82];
		// The TP1 table is refreshed from the T2042 table before its slips are summed on the next
		// line, so the sum reflects current T2042 rows.
		T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherAmountsDeductible[CopyNo], Changed.TP1FarmingOtherAmountsDeductible[CopyNo], new int[1], new int[1], new int[0]);
		// Total expenses are fields 20, 48 and 49 plus the copied other-deductible slips, less
		// field 47.
		ATP1FarmingClient[21] = ATP1FarmingClient.NCSum(new int[3]
		{
			20,
			48,
			49
		}) + Changed.TP1FarmingOtherAmountsDeductible[CopyNo].SumSlips(0) - ATP1FarmingClient[47];
		ATP1FarmingClient[10] = t2042Client[10];
		ATP1FarmingClient[12] = ATP1FarmingClient[21];
		ATP1FarmingClient[11] = ATP1FarmingOwners[0].R[1] + ATP1FarmingClient[10];
		ATP1FarmingClient[13] = ATP1FarmingClient[11] - ATP1FarmingClient[12];
		ATP1FarmingClient[25] = t2042Client[25];
		ATP1FarmingClient[TPF1YStringLengthMax] = t2042Client[TPF1YStringLengthMax];
		ATP1FarmingClient[27] = t2042Client[27];
		ATP1FarmingClient[28] = t2042Client[28];
		ATP1FarmingClient[33] = t2042Client[29];
		ATP1FarmingClient[34] = t2042Client[30];
		ATP1FarmingClient[35] = t2042Client[31];
		ATP1FarmingClient[36] = t2042Client[32];
		// Fields 27 and 28 are scaled by one minus the ratio of field 25 to the field at
		// TPF1YStringLengthMax. For example, 1000 with ratio 0.25 gives 750 here.
		ATP1FarmingClient[29] = MathUtil.CDollar(ATP1FarmingClient.Sum(27, 28) * (decimal.One - MathUtil.CSafeDivide(ATP1FarmingClient[25], ATP1FarmingClient[TPF1YStringLengthMax])));
		// The remainder, 250 in the example above, is clamped by CFindPos.
		ATP1FarmingClient[30] = MathUtil.CFindPos(ATP1FarmingClient.Sum(27, 28) - ATP1FarmingClient[29]);
		T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherHomeExpenses[CopyNo], Changed.TP1FarmingOtherHomeDeductible[CopyNo], new int[1], new int[1], new int[0]);
		// Home expenses 33 to 36 are summed with the refreshed other-home-expense slips, then
		// split by the same ratio into 38 and 39.
		ATP1FarmingClient[37] = ATP1FarmingClient.Sum(33, 36) + Changed.TP1FarmingOtherHomeDeductible[CopyNo].SumSlips(0);
		ATP1FarmingClient[38] = MathUtil.CDollar(ATP1FarmingClient[37] * (decimal.One - MathUtil.CSafeDivide(ATP1FarmingClient[25], ATP1FarmingClient[TPF1YStringLengthMax])));
		ATP1FarmingClient[39] = ATP1FarmingClient[37] - ATP1FarmingClient[38];
		// The decimal literal is 0.5 (mantissa 5, scale 1), so half of field 39 is kept, rounded
		// by CDollar.
		ATP1FarmingClient[40] = MathUtil.CDollar(ATP1FarmingClient[39] * new System.Decimal(5, 0, 0, isNegative: false, 1));
		ATP1FarmingClient[41] = ATP1FarmingClient.NCSum(new int[2]
		{
			30,
			40
		});
		ATP1FarmingClient[43] = ATP1FarmingClient.NCSum(new int[2]
		{
			41,
			42
		});
		ATP1FarmingClient[44] = MathUtil.CFindPos(ATP1FarmingClient[13]);
		ATP1FarmingClient[45] = MathUtil.CFindPos(ATP1FarmingClient[43] - ATP1FarmingClient[44]);
		ATP1FarmingClient[46] = MathUtil.CFindMin(ATP1FarmingClient[43], ATP1FarmingClient[44]);
		ATP1FarmingClient[14] = ATP1FarmingClient[46];
		ATP1FarmingClient[16] = ATP1FarmingClient[13] - ATP1FarmingClient[14] + ATP1FarmingClient[15];
	}
	/// <summary>
	/// Mirrors T2042 identification bytes, strings and values into both spouses' TP1 farming groups
	/// through the Spouse2 helpers. Strings 12 to 14 come from the RL15 slip when one is supplied,
	/// and are shared between spouses otherwise.
	/// </summary>
	public static void CalcTP1Business_CalcTP1Farming_TransferTP1FarmingInfo(TSingleGroup ChangedTP1Farm, TSingleGroup UnChangedTP1Farm, TSingleGroup ChangedT2042, TSingleGroup RL15Slip, int ACopyNo)
	{
		int index;
		// Index ranges skip 5 and 8 because those strings get special handling further down;
		// values 19 and above 41 are not transferred.
		for (index = 0; index <= 2; index++)
		{
			StructUtil.Spouse2Bytes(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042.B[index]);
		}
		for (index = 3; index <= 4; index++)
		{
			StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042.S[index], ChangedT2042.SF[index]);
		}
		for (index = 6; index <= 7; index++)
		{
			StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042.S[index], ChangedT2042.SF[index]);
		}
		for (index = 9; index <= 11; index++)
		{
			StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042.S[index], ChangedT2042.SF[index]);
		}
		// With no slip, strings 12 to 14 are shared between the two TP1 groups.
		if (RL15Slip == null)
		{
			T1TaxUtil.SpouseShare2Strings(ChangedTP1Farm, 12, UnChangedTP1Farm, 12);
			T1TaxUtil.SpouseShare2Strings(ChangedTP1Farm, 13, UnChangedTP1Farm, 13);
			T1TaxUtil.SpouseShare2Strings(ChangedTP1Farm, 14, UnChangedTP1Farm, 14);
		}
		else
		{
			// With a slip, fields 12 to 14 are first passed to OverrideFields and then set from
			// slip strings 10, 9 and 8, in that reversed order, with no flags.
			T1TaxUtil.OverrideFields(ChangedTP1Farm, UnChangedTP1Farm, new int[0], new int[3]
			{
				12,
				13,
				14
			}, new int[0]);
			StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 12, RL15Slip.S[10], FieldFlags.None);
			StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 13, RL15Slip.S[9], FieldFlags.None);
			StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 14, RL15Slip.S[8], FieldFlags.None);
		}
		// String 8 is padded by PadZeroes to width 4 before being transferred.
		StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 8, T1TaxUtil.PadZeroes(ChangedT2042.S[8], 4), ChangedT2042.SF[8]);
		StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 5, ChangedT2042.S[5], ChangedT2042.SF[5]);
		// TP1 string 15 takes T2042 string 42, which does not share its index.
		StructUtil.Spouse2Strings(ChangedTP1Farm, UnChangedTP1Farm, 15, ChangedT2042.S[42], ChangedT2042.SF[42]);
		for (index = 1; index <= 2; index++)
		{
			StructUtil.Spouse2Values(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042[index]);
		}
		for (index = 10; index <= 18; index++)
		{
			StructUtil.Spouse2Values(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042[index]);
		}
		for (index = 20; index <= 41; index++)
		{
			StructUtil.Spouse2Values(ChangedTP1Farm, UnChangedTP1Farm, index, ChangedT2042[index]);
		}
	}
	/// <summary>
	/// Recomputes farming CCA for the changed client and, when UnChanged is non-null, the spouse.
	/// It syncs the summary value from T2042, runs the CCA calculation and the additions and
	/// dispositions, then rebuilds the CCA tables. Field 44 ends as the NCSum of field 108 and
	/// field 92.
	/// </summary>
	public static void CalcTP1Business_CalcTP1Farming_DoTP1FarmingCCA(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client UnChanged, TSingleGroup cTP1Farm, TSingleGroup ucTP1Farm, TExpandingGroup FarmingOwners, TExpandingGroup ucFarmingOwners, TSingleGroup cTP1FarmCCASummary, TSingleGroup ucTP1FarmCCASummary, double CCAProRate, int ACopyNo)
	{
		TExpandingGroup changedClass;
		TExpandingGroup changedAsset;
		TExpandingGroup changedAssetList;
		TSingleGroup changedSummary;
		TExpandingGroup changedBefore;
		TExpandingGroup unchangedClass;
		TExpandingGroup unchangedAsset;
		TSingleGroup unchangedSummary;
		TExpandingGroup unchangedAssetList;
		TExpandingGroup unchangedBefore;
		TExpandingGroup unchangedTable;
		changedClass = Changed.T2042CCAClass[ACopyNo];
		changedAsset = Changed.T2042CCAAsset[ACopyNo];
		changedAssetList = Changed.TP1FarmingAssetList[ACopyNo];
		changedSummary = Changed.TP1FarmingCCASummary[ACopyNo];
		TSingleGroup t2042Summary = Changed.T2042CCASummary[ACopyNo];
		changedBefore = Changed.TP1FarmingCCABefore[ACopyNo];
		// All spouse groups stay null without a spouse, and later steps check UnChanged before
		// using them.
		if (UnChanged != null)
		{
			unchangedClass = UnChanged.T2042CCAClass[ACopyNo];
			unchangedAsset = UnChanged.T2042CCAAsset[ACopyNo];
			unchangedAssetList = UnChanged.TP1FarmingAssetList[ACopyNo];
			unchangedSummary = UnChanged.TP1FarmingCCASummary[ACopyNo];
			unchangedBefore = UnChanged.TP1FarmingCCABefore[ACopyNo];
		}
		else
		{
			unchangedClass = null;
			unchangedAsset = null;
			unchangedAssetList = null;
			unchangedSummary = null;
			unchangedBefore = null;
		}
		// If the low flag bit of T2042 summary field 9 is set, that value is copied to field 108
		// and summary field 9 of each client, and those fields are grayed.
		if (((int)t2042Summary.RF[9] & 1) == 1)
		{
			if (UnChanged == null)
			{
				// Debugging is set false around the assignment and always set back to true
				// afterwards, whatever its value was on entry.
				Changed.Debugging = false;
				StructUtil.Assign2Values(cTP1Farm, 108, changedSummary, 9, t2042Summary[9]);
				Changed.Debugging = true;
				changedSummary.AndOrRF(9, ~FieldFlags.None, FieldFlags.Grayed);
				cTP1Farm.AndOrRF(108, ~FieldFlags.None, FieldFlags.Grayed);
			}
			else
			{
				Changed.Debugging = false;
				StructUtil.AssignValues(new StructUtil.TValueRef[4]
				{
					StructUtil.ValueRef(cTP1Farm, 108),
					StructUtil.ValueRef(changedSummary, 9),
					StructUtil.ValueRef(ucTP1Farm, 108),
					StructUtil.ValueRef(unchangedSummary, 9)
				}, t2042Summary[9]);
				Changed.Debugging = true;
				changedSummary.AndOrRF(9, ~FieldFlags.None, FieldFlags.Grayed);
				cTP1Farm.AndOrRF(108, ~FieldFlags.None, FieldFlags.Grayed);
				unchangedSummary.AndOrRF(9, ~FieldFlags.None, FieldFlags.Grayed);
				ucTP1Farm.AndOrRF(108, ~FieldFlags.None, FieldFlags.Grayed);
			}
		}
		else if (UnChanged == null)
		{
			// Otherwise the graying is removed, and the T2042 value is copied only if the low flag
			// bit is set on either target field.
			changedSummary.AndOrRF(9, ~FieldFlags.Grayed, FieldFlags.None);
			cTP1Farm.AndOrRF(108, ~FieldFlags.Grayed, FieldFlags.None);
			Changed.Debugging = false;
			if (((int)cTP1Farm.RF[108] & 1) == 1 || ((int)changedSummary.RF[9] & 1) == 1)
			{
				StructUtil.Assign2Values(cTP1Farm, 108, changedSummary, 9, t2042Summary[9]);
			}
			Changed.Debugging = true;
		}
		else
		{
			changedSummary.AndOrRF(9, ~FieldFlags.Grayed, FieldFlags.None);
			cTP1Farm.AndOrRF(108, ~FieldFlags.Grayed, FieldFlags.None);
			unchangedSummary.AndOrRF(9, ~FieldFlags.Grayed, FieldFlags.None);
			ucTP1Farm.AndOrRF(108, ~FieldFlags.Grayed, FieldFlags.None);
			Changed.Debugging = false;
			if (((int)cTP1Farm.RF[108] & 1) == 1 || ((int)changedSummary.RF[9] & 1) == 1 || ((int)ucTP1Farm.RF[108] & 1) == 1 || ((int)unchangedSummary.RF[9] & 1) == 1)
			{
				StructUtil.AssignValues(new StructUtil.TValueRef[4]
				{
					StructUtil.ValueRef(cTP1Farm, 108),
					StructUtil.ValueRef(changedSummary, 9),
					StructUtil.ValueRef(ucTP1Farm, 108),
					StructUtil.ValueRef(unchangedSummary, 9)
				}, t2042Summary[9]);
			}
			Changed.Debugging = true;
		}
		// The spouse's class, table and summary are passed as null when there is no spouse. Fields
		// 1 and 2 of the changed group and CCAProRate are used for both.
		if (UnChanged == null)
		{
			CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2042CCAClass[ACopyNo], Changed.TP1FarmingCCATable[ACopyNo], changedSummary, null, null, null, cTP1Farm[1], cTP1Farm[2], CCAProRate);
		}
		else
		{
			CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2042CCAClass[ACopyNo], Changed.TP1FarmingCCATable[ACopyNo], changedSummary, UnChanged.T2042CCAClass[ACopyNo], UnChanged.TP1FarmingCCATable[ACopyNo], unchangedSummary, cTP1Farm[1], cTP1Farm[2], CCAProRate);
		}
		// Additions and dispositions run for each client on that client's own groups, after the
		// CCA calculation.
		CalcTP1Business_DoAdditionsAndDispositions(Changed.T2042CCAClass[ACopyNo], Changed.T2042CCAAsset[ACopyNo], cTP1FarmCCASummary, Changed.TP1FarmingCCATable[ACopyNo], Changed.TP1FarmingEquipmentAdditions[ACopyNo], Changed.TP1FarmingEquipmentDispositions[ACopyNo], Changed.TP1FarmingBuildingAdditions[ACopyNo], Changed.TP1FarmingBuildingDispositions[ACopyNo], Changed.T2042CCABefore[ACopyNo], Changed.TP1FarmingCCABefore[ACopyNo]);
		if (UnChanged != null)
		{
			CalcTP1Business_DoAdditionsAndDispositions(UnChanged.T2042CCAClass[ACopyNo], UnChanged.T2042CCAAsset[ACopyNo], ucTP1FarmCCASummary, UnChanged.TP1FarmingCCATable[ACopyNo], UnChanged.TP1FarmingEquipmentAdditions[ACopyNo], UnChanged.TP1FarmingEquipmentDispositions[ACopyNo], UnChanged.TP1FarmingBuildingAdditions[ACopyNo], UnChanged.TP1FarmingBuildingDispositions[ACopyNo], UnChanged.T2042CCABefore[ACopyNo], UnChanged.TP1FarmingCCABefore[ACopyNo]);
		}
		TExpandingGroup changedTable = Changed.TP1FarmingCCATable[ACopyNo];
		if (UnChanged != null)
		{
			unchangedTable = UnChanged.TP1FarmingCCATable[ACopyNo];
		}
		else
		{
			unchangedTable = null;
		}
		// Each table is filled from its own class group. RemoveUnlinkedGroupsAndFormsNew then
		// receives both clients' AutoBusinessCCA lists, with the owning client's list first.
		CalcTP1Business_AddCCAToTable(changedTable, Changed.T2042CCAClass[ACopyNo], false);
		if (UnChanged != null)
		{
			T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
			{
				Changed.T2042CCAClass[ACopyNo]
			}, new TMultiExpanding[2]
			{
				Changed.AutoBusinessCCA,
				UnChanged.AutoBusinessCCA
			}, new TMultiForm[0], changedTable);
		}
		else
		{
			T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
			{
				Changed.T2042CCAClass[ACopyNo]
			}, new TMultiExpanding[1]
			{
				Changed.AutoBusinessCCA
			}, new TMultiForm[0], changedTable);
		}
		if (UnChanged != null)
		{
			CalcTP1Business_AddCCAToTable(unchangedTable, UnChanged.T2042CCAClass[ACopyNo], false);
			T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
			{
				UnChanged.T2042CCAClass[ACopyNo]
			}, new TMultiExpanding[2]
			{
				UnChanged.AutoBusinessCCA,
				Changed.AutoBusinessCCA
			}, new TMultiForm[0], unchangedTable);
		}
		// When field 9 lacks the low flag bit, it and field 108 take the SumTP80CCA total of the
		// changed table. With a spouse, the same changed-table total is written to both.
		if (UnChanged != null)
		{
			if (((int)changedSummary.RF[9] & 1) != 1)
			{
				StructUtil.AssignValues(new StructUtil.TValueRef[4]
				{
					StructUtil.ValueRef(cTP1Farm, 108),
					StructUtil.ValueRef(changedSummary, 9),
					StructUtil.ValueRef(ucTP1Farm, 108),
					StructUtil.ValueRef(unchangedSummary, 9)
				}, T1TaxUtil.SumTP80CCA(changedTable, false));
			}
		}
		else if (((int)changedSummary.RF[9] & 1) != 1)
		{
			StructUtil.Assign2Values(cTP1Farm, 108, changedSummary, 9, T1TaxUtil.SumTP80CCA(changedTable, false));
		}
		// Asset lists are finished only with TP1License set; the spouse's list also requires
		// TP1Calc byte 2 to be positive.
		if (Changed.TP1License)
		{
			FinishAssetList(Changed, changedAsset, changedAssetList, changedClass, 37, true);
			if (UnChanged != null && UnChanged.TP1Calc.B[2] > 0)
			{
				FinishAssetList(UnChanged, unchangedAsset, unchangedAssetList, unchangedClass, 37, true);
			}
		}
		// Field 92 takes changed summary field 8. It is also written to the spouse's group only
		// when the spouse's before-group is non-null.
		if (changedBefore != null)
		{
			if (unchangedBefore != null)
			{
				StructUtil.AssignValues(new StructUtil.TValueRef[2]
				{
					StructUtil.ValueRef(cTP1Farm, 92),
					StructUtil.ValueRef(ucTP1Farm, 92)
				}, changedSummary[8]);
			}
			else
			{
				StructUtil.AssignValues(new StructUtil.TValueRef[1]
				{
					StructUtil.ValueRef(cTP1Farm, 92)
				}, changedSummary[8]);
			}
		}
		// Field 44 is the NCSum of 108 and 92, written to both groups when there is a spouse.
		if (UnChanged != null)
		{
			StructUtil.Assign2Values(cTP1Farm, 44, ucTP1Farm, 44, cTP1Farm.NCSum(new int[2]
			{
				108,
				92
			}));
		}
		else
		{
			cTP1Farm[44] = cTP1Farm.NCSum(new int[2]
			{
				108,
				92
			});
		}
	}
}
}
