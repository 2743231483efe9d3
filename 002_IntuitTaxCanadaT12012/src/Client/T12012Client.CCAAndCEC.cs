using System;

using ProFileTL;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
	{
		/// <summary>
		/// Runs CCA part 1, limits the claim to the available CCA, runs part 2 and returns its
		/// summary. Recapture and TerminalLoss are filled from the changed side only. A null
		/// UnChanged means there is no second party, and every unchanged step is skipped.
		/// </summary>
		public static decimal CalcBusiness_CalcCCA(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, Intuit.Tax.Engine.Group.TSingleGroup ChangedBusiness, int CCAIndex, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCAAsset, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCAAssetList, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCAClass, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCALink, Intuit.Tax.Engine.Group.TExpandingGroup ChangedAssetLink, Intuit.Tax.Engine.Group.TExpandingGroup ChangedT2038, Intuit.Tax.Engine.Group.TSingleGroup ChangedCCASummary, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCATable, Intuit.Tax.Engine.Group.TExpandingGroup ChangedEquipAdd, Intuit.Tax.Engine.Group.TExpandingGroup ChangedEquipDis, Intuit.Tax.Engine.Group.TExpandingGroup ChangedBuildingAdd, Intuit.Tax.Engine.Group.TExpandingGroup ChangedBuildingDis, Intuit.Tax.Engine.Group.TExpandingGroup ChangedPartXVII, T12012Client UnChanged, Intuit.Tax.Engine.Group.TSingleGroup UnChangedBusiness, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCAAsset, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCAAssetList, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCAClass, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCALink, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedAssetLink, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedT2038, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCCASummary, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCATable, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedEquipAdd, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedEquipDis, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedBuildingAdd, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedBuildingDis, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedPartXVII, Intuit.Tax.Engine.Group.TExpandingGroup CCALink, double ProRate, decimal StartOfYear, decimal EndOfYear, decimal ChangedPercent, decimal UnChangedPercent, ref decimal Recapture, ref decimal TerminalLoss, string BusinessName, bool Recurse)
		{
			CalcBusiness_CCAPart1(T1Client, T1Spouse, Changed, ChangedPercent, ChangedCCAAsset, ChangedCCAAssetList, ChangedCCAClass, ChangedCCALink, ChangedAssetLink, ChangedT2038, UnChanged, UnChangedPercent, UnChangedCCAAsset, UnChangedCCAAssetList, UnChangedCCAClass, UnChangedCCALink, UnChangedAssetLink, UnChangedT2038, BusinessName, (double)(StartOfYear), (double)(EndOfYear), ProRate, Recurse);
			decimal CCASummary;
			decimal AvailableCCA;
			// The limit applies only when bit 1 is set both on ChangedCCASummary.RF[9] and on the
			// business flag at CCAIndex. Bit 64 on the summary then picks the summary amount over
			// the business amount. Without both flags the large constant leaves the claim
			// effectively unlimited.
			if (((byte)(ChangedCCASummary.RF[9]) & 1) == 1 && ((byte)(ChangedBusiness.RF[CCAIndex]) & 1) == 1)
			{
				if (((byte)(ChangedCCASummary.RF[9]) & 64) == 64)
				{
					AvailableCCA = ChangedCCASummary[9];
				}
				else
				{
					AvailableCCA = ChangedBusiness[CCAIndex];
				}
			}
			else
			{
				AvailableCCA = 9999999999999.0m;
			}
			int i;
			// A class with bit 1 on RF[13] uses up its R[13]. Otherwise a negative R[9] is
			// subtracted, which raises the amount. For example, 5,000 with an R[9] of -300 gives
			// 5,300.
			for (i = 0; i < ChangedCCAClass.GroupCount; i++)
			{
				if (((byte)(((TSingleGroup)(ChangedCCAClass[i])).RF[13]) & 1) != 0)
				{
					AvailableCCA -= ((TSingleGroup)(ChangedCCAClass[i])).R[13];
				}
				else if (((TSingleGroup)(ChangedCCAClass[i])).R[9] < 0.0m)
				{
					AvailableCCA -= ((TSingleGroup)(ChangedCCAClass[i])).R[9];
				}
			}
			// Floored at zero before part 2 takes it by reference.
			AvailableCCA = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(AvailableCCA);
			Intuit.Tax.Engine.Group.TMultiForm[] Forms;
			if (UnChanged == null)
			{
				Forms = new Intuit.Tax.Engine.Group.TMultiExpanding[] { Changed.AutoBusinessCCA };
				Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndForms(new Intuit.Tax.Engine.Group.TExpandingGroup[] { ChangedCCAClass }, Forms, ChangedCCATable);
			}
			else
			{
				// With two parties, each class group is matched against both AutoBusinessCCA
				// forms. A new array is built for each call.
				Forms = new Intuit.Tax.Engine.Group.TMultiExpanding[] { Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA };
				Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndForms(new Intuit.Tax.Engine.Group.TExpandingGroup[] { ChangedCCAClass }, Forms, ChangedCCATable);
				Forms = new Intuit.Tax.Engine.Group.TMultiExpanding[] { Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA };
				Intuit.Tax.Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroupsAndForms(new Intuit.Tax.Engine.Group.TExpandingGroup[] { UnChangedCCAClass }, Forms, UnChangedCCATable);
			}
			CCASummary = CalcBusiness_CCAPart2(T1Client, T1Spouse, ChangedBusiness, ChangedCCASummary, ChangedCCAClass, ChangedCCATable, UnChangedBusiness, UnChangedCCASummary, UnChangedCCAClass, UnChangedCCATable, CCAIndex, StartOfYear, EndOfYear, ref AvailableCCA, ProRate, Recurse);
			FinishAssetList(Changed, ChangedCCAAsset, ChangedCCAAssetList, ChangedCCAClass, 17);
			if (UnChanged != null)
			{
				FinishAssetList(UnChanged, UnChangedCCAAsset, UnChangedCCAAssetList, UnChangedCCAClass, 17);
			}
			// Read after part 2 and FinishAssetList, so the class columns 15 and 16 hold final
			// values.
			Recapture = ChangedCCAClass.SumSlips(15);
			TerminalLoss = ChangedCCAClass.SumSlips(16);
			if (UnChanged != null)
			{
				// The summary is moved both ways. Each side is passed the other's AutoBusinessCCA.
				CalcBusiness_TransferCCASummary(ChangedCCAClass, ChangedCCAAsset, ChangedCCASummary, ChangedCCATable, ChangedEquipAdd, ChangedEquipDis, ChangedBuildingAdd, ChangedBuildingDis, ChangedPartXVII, Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA);
				CalcBusiness_TransferCCASummary(UnChangedCCAClass, UnChangedCCAAsset, UnChangedCCASummary, UnChangedCCATable, UnChangedEquipAdd, UnChangedEquipDis, UnChangedBuildingAdd, UnChangedBuildingDis, UnChangedPartXVII, UnChanged.AutoBusinessCCA, Changed.AutoBusinessCCA);
			}
			else
			{
				CalcBusiness_TransferCCASummary(ChangedCCAClass, ChangedCCAAsset, ChangedCCASummary, ChangedCCATable, ChangedEquipAdd, ChangedEquipDis, ChangedBuildingAdd, ChangedBuildingDis, ChangedPartXVII, Changed.AutoBusinessCCA, null);
			}
			if (ChangedPartXVII != null)
			{
				// The check is on UnChangedCCASummary and not on UnChanged. Both businesses then
				// get the same ChangedCCASummary[8].
				if (UnChangedCCASummary != null)
				{
					Intuit.Tax.Engine.Util.StructUtil.AssignValues(new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(ChangedBusiness, 92), Intuit.Tax.Engine.Util.StructUtil.ValueRef(UnChangedBusiness, 92) }, ChangedCCASummary[8]);
				}
				else
				{
					Intuit.Tax.Engine.Util.StructUtil.AssignValues(new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(ChangedBusiness, 92) }, ChangedCCASummary[8]);
				}
			}
			return CCASummary;
		}
		/// <summary>
		/// Always shares byte 0 when there is a second client. Only when that byte is 1 are values
		/// 26 through 32 inclusive and column 0 of the table shared as well.
		/// </summary>
		public static void CalcBusiness_ShareBUOH(Intuit.Tax.Engine.Group.TSingleGroup ChangedClient, Intuit.Tax.Engine.Group.TSingleGroup UnChangedClient, Intuit.Tax.Engine.Group.TExpandingGroup ChangedClientTable, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedClientTable)
		{
			if (UnChangedClient != null)
			{
				Intuit.Tax.Engine.Util.StructUtil.Share2Bytes((ProFileTL.Group.ISingleGroup)(ChangedClient), 0, (ProFileTL.Group.ISingleGroup)(UnChangedClient), 0);
				if (ChangedClient.B[0] == 1)
				{
					int i;
					for (i = 26; i <= 32; i++)
					{
						Intuit.Tax.Engine.Util.StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedClient), i, (ProFileTL.Group.ISingleGroup)(UnChangedClient), i);
					}
					Intuit.Tax.Engine.Util.StructUtil.Share2ExpandingGroups(ChangedClientTable, UnChangedClientTable, new int[] { 0 }, new int[] { 0 }, new int[0]);
				}
			}
		}
		/// <summary>
		/// Works out one party's CEC figures. R[36] is the inclusion rate: 100 at full ownership,
		/// or CECIncomeinclusionRate below it.
		/// </summary>
		public static void CalcBusiness_CalcCEC_PersonalCEC(Intuit.Tax.Engine.Group.TSingleGroup ACEC, Intuit.Tax.Engine.Group.TSingleGroup ACECClient, decimal Ownership, ref decimal CECRecapture, bool FarmingOrFishing)
		{
			if (Ownership < 100)
			{
				ACEC.R[36] = TaxConstants.CECIncomeinclusionRate;
			}
			else
			{
				ACEC.R[36] = 100;
			}
			ACECClient.R[8] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((ACECClient.R[7]) * (ACEC.R[36])) / (100));
			ACECClient.R[9] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((ACEC.R[37]) * (Ownership)) / (100));
			ACECClient.R[10] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(ACECClient.R[8], ACECClient.R[9]);
			ACECClient.R[11] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(ACECClient.R[7], Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(ACECClient.R[10], 100.0m, ACEC.R[36])));
			ACECClient.R[12] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(ACECClient.R[7] - ACECClient.R[11]);
			if (Ownership == 100)
			{
				ACEC.R[38] = ACECClient.R[10];
				ACEC.R[40] = 0.0m;
			}
			else
			{
				ACEC.R[38] = 0.0m;
				if (Ownership > 0)
				{
					ACEC.R[40] = ACECClient.R[10];
				}
				else
				{
					ACEC.R[40] = 0.0m;
				}
			}
			ACEC.R[39] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(ACEC.R[27] - ACEC.R[38]);
			ACEC[29] = TaxConstants.CECIncomeinclusionRate;
			ACEC[30] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((ACEC[39]) * (ACEC[29])) / (100));
			ACEC[15] = ACEC.NCSum(26, 30);
			// Written only for a positive ownership. The caller passes one ref for both parties,
			// so the later call with positive ownership sets the final value.
			if (Ownership > 0)
			{
				CECRecapture = ACEC[15];
			}
			// ACEC[33] is left untouched unless FarmingOrFishing is set. For example, [30] of
			// 1,000 at 50% gives 500 less [40].
			if (FarmingOrFishing)
			{
				if (ACEC[32] == 1)
				{
					ACEC[33] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(ACEC[30], Ownership, 100.0m))) - ACEC[40]);
				}
				else
				{
					ACEC[33] = 0.0m;
				}
			}
		}
		public static decimal CalcBusiness_CalcCEC(Intuit.Tax.Engine.Group.TSingleGroup ChangedCEC, Intuit.Tax.Engine.Group.TSingleGroup ChangedCECClient, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCEC, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCECClient, decimal YearEnd, decimal ChangedOwnership, decimal UnChangedOwnership, ref decimal CECRecapture, bool LastYear, double ProRate, bool FarmingOrFishing)
		{
			decimal Result;
			CECRecapture = 0.0m;
			if (UnChangedCEC != null)
			{
				Intuit.Tax.Engine.Util.StructUtil.ShareValueList(ChangedCEC, UnChangedCEC, new short[] { 1, 2, 4, 11, 20 });
			}
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 3, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((ChangedCEC[2]) * (0.75m))));
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 5, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((ChangedCEC[4]) * (0.75m))));
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 6, (ChangedCEC.NCSum(1, 3)) - (ChangedCEC[5]));
			if (ChangedCEC[6] < 0.0m)
			{
				Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, 0.0m);
			}
			else if (!LastYear)
			{
				Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((((ChangedCEC[6]) * (0.07m))) * ((decimal)ProRate))));
			}
			else
			{
				Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, ChangedCEC[6]);
			}
			Result = ChangedCEC[7];
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 8, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos((ChangedCEC[6]) - (ChangedCEC[7])));
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 10, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(-(ChangedCEC[6])));
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 25, ChangedCEC.NCSum(11, 20));
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 26, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(ChangedCEC[10], ChangedCEC[25]));
			Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 27, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(((ChangedCEC[10]) - (ChangedCEC[25])) - (Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((ChangedCEC[11]) * (0.5m)))));
			if (UnChangedCEC != null)
			{
				Intuit.Tax.Engine.Util.StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedCEC), 32, (ProFileTL.Group.ISingleGroup)(UnChangedCEC), 32);
			}
			if (ChangedOwnership == 100)
			{
				Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 37, ChangedCEC[27]);
			}
			else
			{
				Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 37, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((ChangedCEC[27]) * (2)) / (3)));
			}
			CalcBusiness_CalcCEC_PersonalCEC(ChangedCEC, ChangedCECClient, ChangedOwnership, ref CECRecapture, FarmingOrFishing);
			if (UnChangedCEC != null)
			{
				CalcBusiness_CalcCEC_PersonalCEC(UnChangedCEC, UnChangedCECClient, UnChangedOwnership, ref CECRecapture, FarmingOrFishing);
			}
			return Result;
		}
		public static decimal CalcBusiness_CalcCEC(Intuit.Tax.Engine.Group.TSingleGroup ChangedCEC, Intuit.Tax.Engine.Group.TSingleGroup ChangedCECClient, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCEC, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCECClient, decimal YearEnd, decimal ChangedOwnership, decimal UnChangedOwnership, ref decimal CECRecapture, bool LastYear, double ProRate)
		{
			return CalcBusiness_CalcCEC(ChangedCEC, ChangedCECClient, UnChangedCEC, UnChangedCECClient, YearEnd, ChangedOwnership, UnChangedOwnership, ref CECRecapture, LastYear, ProRate, false);
		}
		public static void CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(T12012Client Changed, Intuit.Tax.Engine.Group.TSingleGroup aCCARow, bool Auto, decimal ProRate)
		{
			bool Is1100Class;
			Is1100Class = false;
			aCCARow[4] = (aCCARow.NCSum(1, 2)) - (aCCARow[3]);
			aCCARow[5] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(aCCARow[2] - aCCARow[3]) * (0.5m));
			if ((aCCARow[0] == 10.1m) && aCCARow[3] > 0)
			{
				aCCARow[6] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((aCCARow[1])) / (2));
			}
			else
			{
				aCCARow[6] = (aCCARow[4]) - (aCCARow[5]);
			}
			aCCARow[7] = Intuit.Tax.Canada.T1.CommonAttachments.GetT12011CCARate(aCCARow[0], ref Is1100Class);
			decimal MaxCarAmount;
			T1Province Province;
			double TaxRate;
			TaxRate = 1;
			if (Auto && aCCARow[11] > 0 && aCCARow[10] > 0 && aCCARow[11] < aCCARow[10])
			{
				TaxRate = System.Convert.ToDouble(Intuit.Tax.ProfileSupport.Util.MathUtil.ESafeDivide(aCCARow[11], aCCARow[10]));
			}
			// A negative base passes through scaled only by TaxRate, with no CCA rate and no
			// ProRate. A positive base at 20,000, rate 30, ProRate 1 and TaxRate 0.6 gives 3,600.
			if (aCCARow[6] < 0)
			{
				aCCARow[8] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((aCCARow[6])) * ((decimal)TaxRate));
			}
			else
			{
				aCCARow[8] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(((Intuit.Tax.ProfileSupport.Util.MathUtil.CMulDiv(aCCARow[6], aCCARow[7], 100))) * (ProRate) * ((decimal)TaxRate));
			}
			if ((aCCARow[0] == 10.1m) && aCCARow[3] > 0 || aCCARow[6] < 0)
			{
				aCCARow[9] = 0;
			}
			else
			{
				// The claim is grossed back up by TaxRate, so the whole-use CCA comes off. For
				// example, 3,600 / 0.6 is 6,000, and 20,000 less that leaves 14,000.
				aCCARow[9] = (aCCARow[4]) - (Intuit.Tax.ProfileSupport.Util.MathUtil.CSafeDivide(aCCARow[8], ((decimal)TaxRate)));
			}
			if ((aCCARow[0] == 10.1m) && aCCARow[1] > 0 && aCCARow[2] > 0)
			{
				Changed.AddAudit2(T12012Main.adOneVehiclePerClass, aCCARow, ProFileTL.OFDType.S, 2);
			}
			Province = (T1Province)(Changed.T1Info.B[11]);
			decimal TaxRateSum;
			TaxRateSum = GetCombinedTaxRate(Province, GetGSTRate(Province, (Intuit.Tax.ProfileSupport.Misc.TDateTime)TaxConstants.EndOfTaxYear), GetPSTRate(Province, (Intuit.Tax.ProfileSupport.Misc.TDateTime)TaxConstants.EndOfTaxYear));
			// The class 10.1 ceiling is 30,000 plus the combined sales tax rate. For example, 13%
			// gives 33,900. For other province values it is 0, so any cost above zero raises the
			// audit.
			if ((int)Province <= 12 || Province == T1Province.NF)
			{
				MaxCarAmount = (30000.0m) + ((30000.0m) * ((TaxRateSum) / (100)));
			}
			else
			{
				MaxCarAmount = 0.0m;
			}
			if (aCCARow[0] == 10.1m && aCCARow[2] > MaxCarAmount)
			{
				Changed.AddAudit2(T12012Main.adCCAMaximumAmount, aCCARow, ProFileTL.OFDType.S, 2, MaxCarAmount);
			}
		}
		public static void CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(T12012Client Changed, Intuit.Tax.Engine.Group.TSingleGroup aCCARow, decimal ProRate)
		{
			CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(Changed, aCCARow, false, ProRate);
		}
		/// <summary>
		/// Only the first Class8Table row is worked out, and its class is forced to 8. Class10s
		/// rows are numbered from 1 and worked out with Auto set. Column 8 of both tables is
		/// totalled into clientGroup[89].
		/// </summary>
		public static void CalcBusiness_CalcCapitalCostAllowance(T12012Client Changed, Intuit.Tax.Engine.Group.TExpandingGroup Class8Table, Intuit.Tax.Engine.Group.TExpandingGroup Class10sTable, Intuit.Tax.Engine.Group.TSingleGroup clientGroup, double ProRate)
		{
			int i;
			if (Class8Table.GroupCount > 0)
			{
				((TSingleGroup)(Class8Table[0])).R[0] = 8;
				CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(Changed, ((TSingleGroup)(Class8Table[0])), (decimal)ProRate);
			}
			for (i = 0; i < Class10sTable.GroupCount; i++)
			{
				((TSingleGroup)(Class10sTable[i])).S[0] = (i + 1).ToString();
				CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(Changed, ((TSingleGroup)(Class10sTable[i])), true, (decimal)ProRate);
			}
			clientGroup[89] = (Class8Table.SumSlips(8)) + (Class10sTable.SumSlips(8));
		}
		/// <summary>
		/// Adds at most one audit: missing when the code is empty, otherwise invalid when the NAICS
		/// check fails.
		/// </summary>
		public static void CalcBusiness_CheckSIC(Intuit.Tax.Engine.Group.TSingleGroup AGroup, int Index)
		{
			if (string.IsNullOrEmpty(AGroup.S[Index]))
			{
				((TPrimativeGroup)(AGroup)).Client.AddAudit2(T12012Main.adMissingNAICSCode, AGroup, ProFileTL.OFDType.R, Index);
			}
			else if (T12012NAICSAttachments.IsNAICSCodeInvalid(0, AGroup.S[Index]))
			{
				((TPrimativeGroup)(AGroup)).Client.AddAudit2(T12012Main.adInvalidNAICSCode, AGroup, ProFileTL.OFDType.R, Index);
			}
		}
		/// <summary>
		/// Returns Value only for assets acquired before DateConst.Jan01of1991, and 0 otherwise.
		/// </summary>
		public static decimal CalcBusiness_NoTaxCCAAmount(decimal Value, decimal DateAcquired)
		{
			decimal Result;
			Result = 0;
			if (DateAcquired < Intuit.Tax.Engine.Misc.DateConst.Jan01of1991)
			{
				Result = Value;
			}
			return Result;
		}
		/// <summary>
		/// The complement of CalcBusiness_HSTCCAAmount. For any province exactly one of the two
		/// returns Value.
		/// </summary>
		public static decimal CalcBusiness_GSTCCAAmount(decimal Value, T1Province Province)
		{
			if (!IsHSTProvince(Province))
			{
				return Value;
			}
			else
			{
				return 0;
			}
		}
		public static decimal CalcBusiness_HSTCCAAmount(decimal Value, T1Province Province)
		{
			if (IsHSTProvince(Province))
			{
				return Value;
			}
			else
			{
				return 0;
			}
		}
	}
}
