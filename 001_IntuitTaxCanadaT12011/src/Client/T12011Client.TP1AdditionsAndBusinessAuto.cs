/*
 * Turns business asset, automobile, leasing and eligible-capital data into the Quebec business
 * schedules by linking each source line to a line in a destination group. Each source line is
 * either refreshed through a link or unlinked, and destination lines left without links are then
 * pruned. CalcTP1Business_DoAdditionsAndDispositions runs the addition/disposition build and the
 * Part XVII sharing first, then totals the rebuilt groups into a summary. The automobile methods
 * walk the client's AutoBusiness copies by index and expect AutoAllocationBusiness and
 * AutoBusinessCCA to be indexed the same way. Running totals such as terminal loss and recapture
 * travel through ref parameters that callers keep adding to.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using IGPClient = ProFileTL.Client.IGPClient;
namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Does two passes over the asset lines: additions from fields 6–8, then dispositions from
		/// fields 9–11. Each line is routed by field 5. Convert.ToInt64 rounds to the nearest even
		/// integer, so a field 5 of 1.2 or 0.6 counts as 1 and goes to the building group, while
		/// 1.5 rounds to 2 and goes to the equipment group. Lines with no amounts, a non-positive
		/// field 5 or a field 5 of 90 lose their links in both target groups.
		/// </summary>
		public static void CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions(TExpandingGroup CCAAsset, TExpandingGroup EquipAdd, TExpandingGroup EquipDis, TExpandingGroup BuildingAdd, TExpandingGroup BuildingDis)
		{
			int lastIndex = CCAAsset.GroupCount - 1;
			for (int groupIndex = 0; groupIndex <= lastIndex; ++groupIndex)
			{
				TSingleGroup asset = CCAAsset[groupIndex];
				if ((asset[6] != decimal.Zero || asset[7] != decimal.Zero || asset[8] != decimal.Zero) && asset[5] > decimal.Zero && asset[5] != 90m)
				{
					if (Convert.ToInt64(asset[5]) == 1L || asset[5] == 3m || asset[5] == 6m)
					{
						// The matching group is passed first and the other group second, so the
						// helper can see both when it places or moves the line.
						T12011Client.CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition(asset, BuildingAdd, EquipAdd);
					}
					else
					{
						T12011Client.CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition(asset, EquipAdd, BuildingAdd);
					}
				}
				else
				{
					TSingleGroup linked = asset.FindLinkSingle(EquipAdd);
					if (linked != null)
					{
						linked.RemoveAllLinks();
					}
					linked = asset.FindLinkSingle(BuildingAdd);
					if (linked != null)
					{
						linked.RemoveAllLinks();
					}
				}
			}
			// Pruning runs after the whole pass, so every asset has already had the chance to
			// re-link its line before unlinked lines are deleted.
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[]
			{
				CCAAsset
			}, EquipAdd);
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[]
			{
				CCAAsset
			}, BuildingAdd);
			// Reuses lastIndex from the first pass; the asset group itself is not resized between
			// the passes.
			for (int groupIndex = 0; groupIndex <= lastIndex; ++groupIndex)
			{
				TSingleGroup asset = CCAAsset[groupIndex];
				if ((asset[9] != decimal.Zero || asset[10] != decimal.Zero || asset[11] != decimal.Zero) && asset[5] > decimal.Zero && asset[5] != 90m)
				{
					if (Convert.ToInt64(asset[5]) == 1L || asset[5] == 3m || asset[5] == 6m)
					{
						T12011Client.CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition(asset, BuildingDis, EquipDis);
					}
					else
					{
						T12011Client.CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition(asset, EquipDis, BuildingDis);
					}
				}
				else
				{
					TSingleGroup linked = asset.FindLinkSingle(EquipDis);
					if (linked != null)
					{
						linked.RemoveAllLinks();
					}
					linked = asset.FindLinkSingle(BuildingDis);
					if (linked != null)
					{
						linked.RemoveAllLinks();
					}
				}
			}
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[]
			{
				CCAAsset
			}, EquipDis);
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[]
			{
				CCAAsset
			}, BuildingDis);
		}
		/// <summary>
		/// Copies the Part XVII lines into the Quebec table and then computes field 4 of each
		/// Quebec line. The computation is the amount in field 2 times the rate percentage in field
		/// 3, prorated by the months in S[1] when that text is present.
		/// </summary>
		public static void CalcTP1Business_DoAdditionsAndDispositions_SharePartXVII(TExpandingGroup PartXVII, TExpandingGroup TPPartXVII)
		{
			T1TaxUtil.LinkAndCopyTables(PartXVII, TPPartXVII, new int[]
			{
				0,
				2,
				3,
				5
			}, new int[]
			{
				0,
				1
			}, new int[0]);
			if (TPPartXVII != null)
			{
				for (int i = 0; i < TPPartXVII.GroupCount; i++)
				{
					// Example: S[1] = "6", R[2] = 10000 and R[3] = 30 give 6/12 × 10000 × 0.30 =
					// 1500. int.Parse throws if S[1] holds non-numeric text.
					if (TPPartXVII[i].S[1] != string.Empty)
					{
						TPPartXVII[i].R[4] = MathUtil.CDollar(int.Parse(TPPartXVII[i].S[1]) / 12m * TPPartXVII[i].R[2] * MathUtil.CSafeDivide(TPPartXVII[i].R[3], 100m));
					}
					else
					{
						TPPartXVII[i].R[4] = MathUtil.CDollar(TPPartXVII[i].R[2] * MathUtil.CSafeDivide(TPPartXVII[i].R[3], 100m));
					}
				}
				// Called once after all Quebec lines are computed, with the same field lists plus
				// field 4.
				PartXVII.AddBlankLine(new int[]
				{
					0,
					2,
					3,
					4,
					5
				}, new int[]
				{
					0,
					1
				}, new int[0]);
			}
		}
		/// <summary>
		/// The build and share steps must run before the summary fields are filled, so each
		/// SumSlips call totals field 4 of groups whose stale lines have already been removed.
		/// </summary>
		public static void CalcTP1Business_DoAdditionsAndDispositions(TExpandingGroup ChangedCCAClass, TExpandingGroup ChangedCCAAsset, TSingleGroup ChangedCCASummary, TExpandingGroup ChangedCCATable, TExpandingGroup ChangedEquipAdd, TExpandingGroup ChangedEquipDis, TExpandingGroup ChangedBuildingAdd, TExpandingGroup ChangedBuildingDis, TExpandingGroup ChangedPartXVII, TExpandingGroup TPChangedPartXVII)
		{
			T12011Client.CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions(ChangedCCAAsset, ChangedEquipAdd, ChangedEquipDis, ChangedBuildingAdd, ChangedBuildingDis);
			T12011Client.CalcTP1Business_DoAdditionsAndDispositions_SharePartXVII(ChangedPartXVII, TPChangedPartXVII);
			ChangedCCASummary[8] = TPChangedPartXVII.SumSlips(4);
			ChangedCCASummary[11] = ChangedEquipAdd.SumSlips(4);
			ChangedCCASummary[12] = ChangedBuildingAdd.SumSlips(4);
			ChangedCCASummary[13] = ChangedEquipDis.SumSlips(4);
			ChangedCCASummary[14] = ChangedBuildingDis.SumSlips(4);
		}
		/// <summary>
		/// Walks the destination group from the last line to the first, so deleting a line never
		/// shifts an index that has not been visited yet. A line survives if it links to any copy
		/// of AutoForm, to any copy of AutoAllocationTable, or to any source group. A null AutoForm
		/// or allocation table is skipped, but Source itself must be non-null.
		/// </summary>
		public static void CalcTP1Business_RemoveUnlinkedCCA(TMultiSingle AutoForm, TMultiExpanding AutoAllocationTable, TExpandingGroup[] Source, TExpandingGroup DestGroup)
		{
			for (int groupIndex = DestGroup.GroupCount - 1; groupIndex >= 0; groupIndex--)
			{
				TSingleGroup destLine = DestGroup[groupIndex];
				bool unlinked = true;
				if (AutoForm != null)
				{
					for (int copyIndex = 0; copyIndex < AutoForm.CopyCount; copyIndex++)
					{
						TSingleGroup autoCopy = AutoForm[copyIndex];
						if (destLine.FindLinkSingle(autoCopy) != null)
						{
							unlinked = false;
						}
					}
				}
				if (AutoAllocationTable != null)
				{
					for (int copyIndex = 0; copyIndex < AutoAllocationTable.CopyCount; copyIndex++)
					{
						TExpandingGroup allocationTable = AutoAllocationTable[copyIndex];
						if (destLine.FindLinkSingle(allocationTable) != null)
						{
							unlinked = false;
						}
					}
				}
				for (int sourceIndex = 0; sourceIndex <= Source.GetUpperBound(0); sourceIndex++)
				{
					if (destLine.FindLinkSingle(Source[sourceIndex]) != null)
					{
						unlinked = false;
					}
				}
				if (unlinked)
				{
					DestGroup.DeleteGroup(groupIndex);
				}
			}
		}
		/// <summary>
		/// For each automobile copy linked to this business through its allocation table, feeds the
		/// auto's CCA into the changed summary and, when given, into the unchanged summary. The
		/// same pass adds to TerminalLoss and Recapture. The return value collects the business
		/// share of the positive part of CCA field 9 minus field 20, and only when SplitPersonalUse
		/// is set.
		/// </summary>
		public static decimal CalcTP1Business_LinkTP1BusinessAutoCCA(T12011Client Changed, T12011Client UnChanged, TSingleGroup Business, TExpandingGroup CCaSummary, TExpandingGroup ucCCaSummary, ref decimal TerminalLoss, ref decimal Recapture, bool SplitPersonalUse)
		{
			decimal result = 0m;
			for (int copyIndex = 0; copyIndex < Changed.AutoBusiness.CopyCount; copyIndex++)
			{
				TSingleGroup allocation = Business.FindLinkSingle(Changed.AutoAllocationBusiness[copyIndex]);
				TSingleGroup autoCopy;
				if (allocation != null)
				{
					autoCopy = Changed.AutoBusiness[copyIndex];
				}
				else
				{
					autoCopy = null;
				}
				if (allocation != null && autoCopy != null)
				{
					// Business-use ratio of the vehicle, from auto fields 0 and 1.
					decimal businessUseRatio = Convert.ToDecimal(MathUtil.ESafeDivide(autoCopy[0], autoCopy[1]));
					TSingleGroup source;
					// Field 0 of the allocation must be positive and byte flag 0 must be 1.
					// Otherwise the auto's summary links are dropped in the else branch below.
					if (allocation[0] > decimal.Zero && allocation.B[0] == 1)
					{
						TSingleGroup autoCCA = Changed.AutoBusinessCCA[copyIndex][0];
						TerminalLoss += allocation.R[7];
						Recapture += allocation.R[8];
						if (autoCCA[9] != decimal.Zero || autoCCA[10] != decimal.Zero)
						{
							TSingleGroup summaryLine = T1TaxUtil.CreateLink(autoCCA, CCaSummary);
							TSingleGroup ucSummaryLine;
							if (ucCCaSummary != null)
							{
								ucSummaryLine = autoCCA.FindLinkSingle(ucCCaSummary);
								if (ucSummaryLine == null)
								{
									// A missing unchanged line is inserted at the changed line's
									// slip number, capped at the group's count, so both summaries
									// keep lines in step. Example: slip 5 in a 3-line group
									// inserts at index 3.
									int insertIndex = MathUtil.IFindMin((int)summaryLine.SlipNo, ucCCaSummary.GroupCount);
									ucCCaSummary.InsertGroup(insertIndex);
									ucSummaryLine = ucCCaSummary[insertIndex];
									autoCCA.AddLink(ucSummaryLine);
								}
							}
							else
							{
								ucSummaryLine = null;
							}
							StructUtil.Spouse2Values(summaryLine, ucSummaryLine, 0, autoCCA[0]);
							StructUtil.Spouse2Values(summaryLine, ucSummaryLine, 11, autoCCA[0]);
							StructUtil.Spouse2Values(summaryLine, ucSummaryLine, 2, MathUtil.CFindPos(autoCCA[2] - autoCCA[14]));
							for (int fieldIndex = 3; fieldIndex <= 8; fieldIndex++)
							{
								StructUtil.Spouse2Values(summaryLine, ucSummaryLine, fieldIndex, autoCCA[fieldIndex]);
							}
							if (SplitPersonalUse)
							{
								// With a personal-use split, field 9 is scaled only by the
								// allocation percentage. Without it, field 9 is first scaled by
								// the business-use ratio and rounded. Example: 3000 × 0.8 = 2400,
								// then 2400 × 50 / 100 = 1200.
								StructUtil.Spouse2Values(summaryLine, ucSummaryLine, 1, MathUtil.CMulDiv(autoCCA[9], allocation[0], 100m));
							}
							else
							{
								StructUtil.Spouse2Values(summaryLine, ucSummaryLine, 1, MathUtil.CDollar(autoCCA[9] * businessUseRatio) * allocation[0] / 100m);
							}
							StructUtil.Spouse2Values(summaryLine, ucSummaryLine, 10, autoCCA[10]);
							if (SplitPersonalUse)
							{
								result += MathUtil.CDollar(MathUtil.CFindPos(autoCCA[9] - autoCCA[20]) * allocation[0] / 100m);
							}
							StructUtil.Spouse2Bytes(summaryLine, ucSummaryLine, 0, 0);
							// Terminal loss needs summary field 0 equal to 10 and the auto's flag
							// set. Without that, a negative field 9 is added to recapture as an
							// absolute amount, using the same business-use and allocation scaling.
							if (summaryLine[0] == 10m && autoCCA.B[0] == 1)
							{
								TerminalLoss += MathUtil.CDollar(autoCCA[9] * businessUseRatio * allocation[0] / 100m);
							}
							else if (autoCCA[9] < decimal.Zero)
							{
								Recapture += Math.Abs(MathUtil.CDollar(autoCCA[9] * businessUseRatio * allocation[0] / 100m));
							}
						}
						else
						{
							// With no CCA amounts in fields 9 and 10, the links to both summaries
							// are removed, so later pruning can delete those lines.
							source = autoCCA.FindLinkSingle(CCaSummary);
							if (source != null)
							{
								source.RemoveLink(Changed.AutoBusinessCCA[copyIndex]);
							}
							if (ucCCaSummary != null)
							{
								TSingleGroup ucSummaryLine = autoCCA.FindLinkSingle(ucCCaSummary);
								if (ucSummaryLine != null)
								{
									ucSummaryLine.RemoveLink(Changed.AutoBusinessCCA[copyIndex]);
								}
							}
						}
					}
					else
					{
						TSingleGroup autoCCA = Changed.AutoBusinessCCA[copyIndex][0];
						source = autoCCA.FindLinkSingle(CCaSummary);
						if (source != null)
						{
							source.RemoveLink(Changed.AutoBusinessCCA[copyIndex]);
						}
						if (ucCCaSummary != null)
						{
							TSingleGroup ucSummaryLine = autoCCA.FindLinkSingle(ucCCaSummary);
							if (ucSummaryLine != null)
							{
								ucSummaryLine.RemoveLink(Changed.AutoBusinessCCA[copyIndex]);
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Same as the full overload, with no personal-use split.
		/// </summary>
		public static decimal CalcTP1Business_LinkTP1BusinessAutoCCA(T12011Client Changed, T12011Client UnChanged, TSingleGroup Business, TExpandingGroup CCaSummary, TExpandingGroup ucCCaSummary, ref decimal TerminalLoss, ref decimal Recapture)
		{
			return T12011Client.CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, UnChanged, Business, CCaSummary, ucCCaSummary, ref TerminalLoss, ref Recapture, false);
		}
		/// <summary>
		/// Builds one Quebec automobile line for each auto copy whose allocation to this business
		/// is positive, and unlinks the line for any other copy. After the loop, every line's field
		/// 20 gets the total of field 21 across all lines.
		/// </summary>
		public static void CalcTP1Business_CalcBusinessAuto(T12011Client Client, TSingleGroup ABusiness, TExpandingGroup QCAutoGroup, bool FarmingOrFishing)
		{
			for (int copyIndex = 0; copyIndex < Client.AutoBusiness.CopyCount; copyIndex++)
			{
				TSingleGroup copy = Client.AutoBusiness[copyIndex];
				TExpandingGroup tmpBusinessAutoLog = Client.AutoAllocationBusiness[copyIndex];
				TSingleGroup allocation = ABusiness.FindLinkSingle(tmpBusinessAutoLog);
				TSingleGroup autoLine;
				if (allocation != null && allocation[0] > decimal.Zero)
				{
					autoLine = T1TaxUtil.CreateLink(copy, QCAutoGroup);
					autoLine.B[0] = allocation.B[0];
					autoLine[2] = allocation[1];
					autoLine[3] = copy[1];
					// Business-use percentage into fields 4 and 16. Example: 12000 for field 2 and
					// 15000 for field 3 give 80.
					StructUtil.Assign2Values(autoLine, 4, autoLine, 16, Convert.ToDecimal(MathUtil.ESafeDivide(autoLine[2], autoLine[3]) * 100.0));
					autoLine[5] = copy[72];
					autoLine[6] = copy[73];
					autoLine[7] = copy[74];
					autoLine[8] = MathUtil.CDollar(autoLine[6] * autoLine[7]);
					// Field 9 is the smaller of field 5 and the rounded product of fields 6 and 7.
					autoLine[9] = MathUtil.CFindMin(autoLine[5], autoLine[8]);
					StructUtil.Assign2Values(autoLine, 11, autoLine, 13, autoLine.Sum(9, 10));
					autoLine[19] = copy[25];
					autoLine[12] = copy.NCSum(new int[]
					{
						13,
						17
					});
					autoLine[22] = copy[5];
					autoLine[23] = copy.NCSum(new int[]
					{
						21,
						29,
						33
					});
					autoLine[14] = autoLine.NCSum(new int[]
					{
						22,
						23
					});
					autoLine[15] = autoLine.NCSum(new int[]
					{
						12,
						13,
						14,
						19
					});
					// Field 17 applies the business percentage in field 16 to the expense total in
					// field 15. Field 18 applies the allocation percentage to auto fields 45 and
					// 49, and field 21 adds the two.
					autoLine[17] = MathUtil.CDollar(MathUtil.CMulDiv(autoLine[15], autoLine[16], 100m));
					autoLine[18] = MathUtil.CDollar(MathUtil.CMulDiv(copy.NCSum(new int[]
					{
						45,
						49
					}), allocation[0], 100m));
					autoLine[21] = autoLine.Sum(17, 18);
				}
				else
				{
					autoLine = copy.FindLinkSingle(QCAutoGroup);
					if (autoLine != null)
					{
						autoLine.RemoveLink(copy);
					}
				}
				T1TaxUtil.RemoveUnlinkedMultiForms(new TMultiExpanding[0], new TMultiSingle[]
				{
					Client.AutoBusiness
				}, QCAutoGroup);
			}
			// Runs after pruning, so the total in field 20 only counts lines that are still
			// linked.
			for (int groupIndex = QCAutoGroup.GroupCount - 1; groupIndex >= 0; groupIndex--)
			{
				QCAutoGroup[groupIndex][20] = QCAutoGroup.SumSlips(21);
			}
		}
		/// <summary>
		/// Same as the full overload, with the farming/fishing flag set to false.
		/// </summary>
		public static void CalcTP1Business_CalcBusinessAuto(T12011Client Client, TSingleGroup ABusiness, TExpandingGroup QCAutoGroup)
		{
			T12011Client.CalcTP1Business_CalcBusinessAuto(Client, ABusiness, QCAutoGroup, false);
		}
		/// <summary>
		/// Copies CCA schedule lines into the destination table. A MaximumLines of 0 means every
		/// line; otherwise the last index visited is the smaller of MaximumLines and the group's
		/// last index.
		/// </summary>
		public static void CalcTP1Business_AddCCAToTable(TExpandingGroup DestGroup, TExpandingGroup SourceGroup, bool PUP, int MaximumLines)
		{
			int lastIndex;
			if (MaximumLines == 0)
			{
				lastIndex = SourceGroup.GroupCount - 1;
			}
			else
			{
				lastIndex = MathUtil.IFindMin(MaximumLines, SourceGroup.GroupCount - 1);
			}
			for (int groupIndex = 0; groupIndex <= lastIndex; ++groupIndex)
			{
				TSingleGroup sourceLine = SourceGroup[groupIndex];
				// A line with no amounts in fields 20, 21 and 33, or with field 20 equal to 90, is
				// unlinked instead of copied.
				if ((sourceLine[20] == decimal.Zero && sourceLine[21] == decimal.Zero && sourceLine[33] == decimal.Zero) || sourceLine[20] == 90m)
				{
					TSingleGroup destLine = sourceLine.FindLinkSingle(DestGroup);
					if (destLine != null)
					{
						destLine.RemoveAllLinks();
					}
				}
				else
				{
					TSingleGroup destLine = T1TaxUtil.CreateLink(sourceLine, DestGroup);
					destLine[0] = sourceLine[20];
					// Field 11 keeps field 0, except that values strictly between 1 and 2 are
					// rounded with Convert.ToInt64. That rounding sends 1.4 to 1 and 1.5 to 2.
					if (destLine[0] > 1.0m && destLine[0] < 2.0m)
					{
						destLine[11] = Convert.ToInt64(destLine[0]);
					}
					else
					{
						destLine[11] = destLine[0];
					}
					destLine[2] = sourceLine[21] - sourceLine[27];
					destLine[3] = sourceLine[24];
					destLine[4] = sourceLine[28];
					destLine[5] = sourceLine[29];
					destLine[6] = sourceLine[30];
					destLine[7] = sourceLine[31];
					destLine[8] = sourceLine[32];
					if (PUP)
					{
						// Field 9 is field 33 minus field 35 plus field 36, plus field 46 when PUP
						// is set. Example: 5000 − 1000 + 200 + 300 = 4500.
						destLine[9] = sourceLine[33] - sourceLine[35] + sourceLine[36] + sourceLine[46];
					}
					else
					{
						destLine[9] = sourceLine[33] - sourceLine[35] + sourceLine[36];
					}
					destLine[10] = sourceLine[37];
					destLine.B[0] = sourceLine.B[6];
				}
			}
		}
		public static void CalcTP1Business_AddCCAToTable(TExpandingGroup DestGroup, TExpandingGroup SourceGroup, bool PUP)
		{
			T12011Client.CalcTP1Business_AddCCAToTable(DestGroup, SourceGroup, PUP, 0);
		}
		/// <summary>
		/// Maps leasehold lines to destination entries with field 0 set to 13, and franchise lines
		/// to entries with field 0 set to 14. Lines with none of their key fields set are unlinked.
		/// When a source line's byte flag 0 is 1, the positive part of its field 11 (leasehold) or
		/// field 8 (franchise) is added to TLoss.
		/// </summary>
		public static decimal CalcTP1Business_AddCCSToTable(TExpandingGroup DestGroup, TExpandingGroup LeaseGroup, TExpandingGroup FranchiseGroup, ref decimal TLoss)
		{
			decimal result = 0m;
			for (int groupIndex = 0; groupIndex < LeaseGroup.GroupCount; groupIndex++)
			{
				TSingleGroup sourceLine = LeaseGroup[groupIndex];
				if (sourceLine[0] == decimal.Zero && sourceLine[6] == decimal.Zero && sourceLine[11] == decimal.Zero)
				{
					TSingleGroup destLine = sourceLine.FindLinkSingle(DestGroup);
					if (destLine != null)
					{
						destLine.RemoveAllLinks();
					}
				}
				else
				{
					if (sourceLine.B[0] == 1)
					{
						TLoss += MathUtil.CFindPos(sourceLine[11]);
					}
					TSingleGroup destLine = T1TaxUtil.CreateLink(sourceLine, DestGroup);
					destLine.B[0] = sourceLine.B[0];
					destLine[0] = 13m;
					destLine[2] = sourceLine[6];
					destLine[3] = sourceLine[7];
					destLine[4] = sourceLine[8];
					destLine[5] = sourceLine[10];
					destLine[9] = sourceLine[11];
					destLine[10] = sourceLine[12];
				}
			}
			for (int groupIndex = 0; groupIndex < FranchiseGroup.GroupCount; groupIndex++)
			{
				TSingleGroup sourceLine = FranchiseGroup[groupIndex];
				if (sourceLine[0] == decimal.Zero && sourceLine[3] == decimal.Zero && sourceLine[8] == decimal.Zero)
				{
					TSingleGroup destLine = sourceLine.FindLinkSingle(DestGroup);
					if (destLine != null)
					{
						destLine.RemoveAllLinks();
					}
				}
				else
				{
					if (sourceLine.B[0] == 1)
					{
						TLoss += MathUtil.CFindPos(sourceLine[8]);
					}
					TSingleGroup destLine = T1TaxUtil.CreateLink(sourceLine, DestGroup);
					destLine.B[0] = sourceLine.B[0];
					destLine[0] = 14m;
					destLine[2] = sourceLine[3];
					destLine[3] = sourceLine[4];
					destLine[4] = sourceLine[5];
					destLine[5] = sourceLine[7];
					destLine[9] = sourceLine[8];
					destLine[10] = sourceLine[9];
				}
			}
			return result;
		}
		/// <summary>
		/// Computes the Quebec eligible-capital recapture for one business from the federal figures
		/// in T1CEC and T1CECClient, scaled by the ownership percentage. CECRecapture is
		/// overwritten only when ownership is positive.
		/// </summary>
		public static void CalcTP1Business_CalcCEC_PersonalCEC(TSingleGroup CECClient, TSingleGroup CEC, TSingleGroup T1CECClient, TSingleGroup T1CEC, decimal Ownership, decimal YearEnd, ref decimal CECRecapture, bool FarmingOrFishing)
		{
			CECClient[1] = MathUtil.CFindPos(-CEC[6]);
			CECClient[2] = T1CEC[11];
			CECClient[3] = T1CEC[20];
			CECClient[4] = CECClient.Sum(2, 3);
			CECClient[5] = MathUtil.CFindMin(CECClient[1], CECClient[4]);
			// Example: field 1 = 10000, field 2 = 2000 and field 3 = 1000 give field 4 = 3000 and
			// field 5 = 3000. Field 6 is then 10000 − 3000 − 1000 = 6000.
			StructUtil.AssignValues(new StructUtil.TValueRef[]
			{
				StructUtil.ValueRef(CECClient, 6)
			}, MathUtil.CFindPos(CECClient[1] - CECClient[4] - MathUtil.CDollar(CECClient[2] * 0.5m)));
			if (Ownership == 100m)
			{
				CECClient[28] = CECClient[6];
			}
			else
			{
				// Below full ownership only two thirds is carried forward. Example: 6000 becomes
				// 4000.
				CECClient[28] = MathUtil.CDollar(CECClient[6] * 2m / 3m);
			}
			// The rate is chosen by year end. A year end exactly on Feb27of2000 falls to the
			// earliest rate, while one exactly on Oct18of2000 takes the latest rate.
			if (YearEnd >= DateConst.Oct18of2000)
			{
				CECClient[9] = T12011Client.TaxConstants.TP1CECRateAfterOct18of2000;
			}
			else if (YearEnd > DateConst.Feb27of2000)
			{
				CECClient[9] = T12011Client.TaxConstants.TP1CECRateBetweenFeb27of2000AndAfterOct18of2000;
			}
			else
			{
				CECClient[9] = T12011Client.TaxConstants.TP1CECRateBeforeFeb27of2000;
			}
			if (Ownership < 100m)
			{
				CECClient.R[29] = T12011Client.TaxConstants.CECIncomeinclusionRate;
			}
			else
			{
				CECClient.R[29] = 100m;
			}
			CECClient.R[21] = T1CECClient.R[7];
			CECClient.R[22] = MathUtil.CDollar(CECClient.R[21] * CECClient.R[29] / 100m);
			CECClient.R[23] = MathUtil.CDollar(CECClient.R[28] * Ownership / 100m);
			CECClient.R[24] = MathUtil.CFindMin(CECClient.R[22], CECClient.R[23]);
			// Full ownership puts the lesser amount in field 30, which reduces field 31 below.
			// Partial positive ownership puts it in field 27 instead, which reduces the farming
			// amount in field 33.
			if (Ownership == 100m)
			{
				CECClient.R[30] = CECClient.R[24];
				CECClient.R[27] = decimal.Zero;
			}
			else
			{
				CECClient.R[30] = decimal.Zero;
				if (Ownership > decimal.Zero)
				{
					CECClient.R[27] = CECClient.R[24];
				}
				else
				{
					CECClient.R[27] = decimal.Zero;
				}
			}
			CECClient.R[31] = MathUtil.CFindPos(CECClient.R[6] - CECClient.R[30]);
			CECClient[10] = MathUtil.CDollar(CECClient[31] * CECClient[9] / 100m);
			CECClient[11] = CECClient.NCSum(new int[]
			{
				5,
				10
			});
			// Grosses field 24 back up by the inclusion rate in field 29 and caps the result at
			// field 21.
			CECClient.R[25] = MathUtil.CFindMin(CECClient.R[21], MathUtil.CDollar(MathUtil.CSafeDivide(CECClient.R[24], CECClient.R[29]) * 100m));
			CECClient.R[T12011Client.TPF1YStringLengthMax] = MathUtil.CFindPos(CECClient.R[21] - CECClient.R[25]);
			if (Ownership > decimal.Zero)
			{
				CECRecapture = CECClient[11];
			}
			CEC[32] = T1CEC[32];
			// For farming or fishing, field 33 is set only when CEC field 32 equals 1, and is
			// zeroed otherwise. Other businesses leave field 33 unchanged.
			if (FarmingOrFishing)
			{
				if (CEC[32] == 1m)
				{
					CEC[33] = MathUtil.CFindPos(MathUtil.CDollar(MathUtil.CMulDiv(CECClient[10], Ownership, 100m)) - CECClient[27]);
					return;
				}
				CEC[33] = decimal.Zero;
			}
		}
	}
}
