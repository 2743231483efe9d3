/*
 * Works out part 2 of the T776 statement for a client and optional spouse, builds its multi-year
 * comparative table, totals linked commissions and links business auto CCA rows into a CCA
 * summary. CalcBusiness_CalcT776Part2 picks which partner leads. It then takes either the
 * co-ownership path or the CCA path, where the CCA result is split across owner rows, and copies
 * CCA summaries onto the T2 links. CalcBusiness_CalcT776Comparative copies current-year fields
 * into row 0 of each comparative table and recomputes the derived fields of rows 1 to 4. Partners
 * share state through paired groups, which Spouse2Values writes together.
 */
#pragma warning disable 612

using System;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Client;


using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	#region \ Client - T12012Client \

	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		#region \ Generated Functions \

		/// <summary>
		/// Computes T776 part 2 for one copy number, with the spouse's copy of the same number as
		/// partner when one is given. Both MaximumCCA values are carried through in leader/partner
		/// order and written back to the matching ref parameters at the end.
		/// </summary>
		public static void CalcBusiness_CalcT776Part2(T12012Client T1Client, ref decimal ClientMaximumCCA, T12012Client T1Spouse, ref decimal SpouseMaximumCCA, int ACopyNo, bool Recurse)
		{
			// Both incoming maximums pass through CFindPos before use, so every path below sees
			// the adjusted values.
			ClientMaximumCCA = MathUtil.CFindPos(ClientMaximumCCA); SpouseMaximumCCA = MathUtil.CFindPos(SpouseMaximumCCA);
			T12012Client T12012Client; decimal MaximumCCA; T12012Client T12012ClientSpouse; decimal MaximumCCASpouse;
			// Bit 64 of the spouse's CombinationChanges for this copy makes the spouse the leader.
			// The client then becomes the partner, and the maximums are swapped to match.
			if (T1Spouse != null && ((int)T1Spouse.T776.CombinationChanges(ACopyNo) & 64) != 0)
			{
				T12012Client = T1Spouse; MaximumCCA = SpouseMaximumCCA; T12012ClientSpouse = T1Client; MaximumCCASpouse = ClientMaximumCCA;
			}
			else
			{
				// With no spouse this branch always runs, so the leader is T1Client and the
				// partner is null. The single-person calls further down depend on that when they
				// use T1Client directly.
				T12012Client = T1Client; MaximumCCA = ClientMaximumCCA; T12012ClientSpouse = T1Spouse; MaximumCCASpouse = SpouseMaximumCCA;
			}

			// Intuit.Canada.T12012.T776.Part2
			{
				// Part 2, its companion single group and the owners table, all for the leader's
				// copy.
				TSingleGroup T776Part2 = T12012Client.T776[ACopyNo];
				TSingleGroup T776PartA2 = T12012Client.T776Client[ACopyNo];
				TExpandingGroup T776PartB2 = T12012Client.T776Owners[ACopyNo];

				TSingleGroup T776Part2Spouse; TSingleGroup T776PartA2Spouse; TExpandingGroup T776PartB2Spouse;
				// Partner groups stay null when there is no spouse, and the later calls accept
				// these nulls.
				if (T12012ClientSpouse != null)
				{
					T776Part2Spouse = T12012ClientSpouse.T776[ACopyNo];
					T776PartA2Spouse = T12012ClientSpouse.T776Client[ACopyNo];
					T776PartB2Spouse = T12012ClientSpouse.T776Owners[ACopyNo];
				}
				else
				{ T776Part2Spouse = null; T776PartA2Spouse = null; T776PartB2Spouse = null; }

				// A positive B[3] selects the co-ownership net income path. It runs for the leader
				// first and then for the partner, each refreshing its own asset list print state.
				if (T776Part2.B[3] > 0)
				{
					CalcBusiness_CalcT776Part2_CoOwnershipNetIncome(T12012Client, T1Spouse, T776Part2, T776PartA2, T776PartB2, ref MaximumCCA, ACopyNo, Recurse);
					T1TaxUtil.AssetListPrintCondition(T12012Client.T776AssetListPrint[ACopyNo], T12012Client.T776AssetList[ACopyNo]);

					if (T12012ClientSpouse != null)
					{
						CalcBusiness_CalcT776Part2_CoOwnershipNetIncome(T12012ClientSpouse, T1Spouse, T776Part2Spouse, T776PartA2Spouse, T776PartB2Spouse, ref MaximumCCASpouse, ACopyNo, Recurse);
						T1TaxUtil.AssetListPrintCondition(T12012ClientSpouse.T776AssetListPrint[ACopyNo], T12012ClientSpouse.T776AssetList[ACopyNo]);
					}
				}
				else
				{

					// Field 17 is captured before CalcBusiness_CCAPart2 runs. The same field is
					// read again after the call.
					decimal Operation1 = (MathUtil.CFindPos(T776PartA2[17]));
					if (T12012ClientSpouse != null)
					{
						// One CCAPart2 call covers both partners' summary, class and table groups.
						// Index 18 and the full tax-year span are passed, with a factor of 1.0.
						// Each partner's asset list is then finished against its own class group.
						CalcBusiness_CCAPart2(T1Client, T1Spouse, T776PartA2, T12012Client.T776CCASummary[ACopyNo], T12012Client.T776CCAClass[ACopyNo], T12012Client.T776CCATable[ACopyNo], T776PartA2Spouse, T12012ClientSpouse.T776CCASummary[ACopyNo], T12012ClientSpouse.T776CCAClass[ACopyNo], T12012ClientSpouse.T776CCATable[ACopyNo], 18, TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear, ref Operation1, 1.0, Recurse);
						FinishAssetList(T12012Client, T12012Client.T776CCAAsset[ACopyNo], T12012Client.T776AssetList[ACopyNo], T12012Client.T776CCAClass[ACopyNo], 17);
						FinishAssetList(T12012ClientSpouse, T12012ClientSpouse.T776CCAAsset[ACopyNo], T12012ClientSpouse.T776AssetList[ACopyNo], T12012ClientSpouse.T776CCAClass[ACopyNo], 17);
					}
					else
					{
						CalcBusiness_CCAPart2(T1Client, T1Spouse, T776PartA2, T12012Client.T776CCASummary[ACopyNo], T12012Client.T776CCAClass[ACopyNo], T12012Client.T776CCATable[ACopyNo], null, null, null, null, 18, TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear, ref Operation1, 1.0, Recurse);
						FinishAssetList(T1Client, T1Client.T776CCAAsset[ACopyNo], T1Client.T776AssetList[ACopyNo], T1Client.T776CCAClass[ACopyNo], 17);
					}
					Operation1 = (MathUtil.CFindPos(Operation1 - T776PartA2[17]));

					// Field 19 is field 17 minus field 18, read after the CCA step, and it is
					// stored for the leader and partner together. For example, 12000 minus 2000
					// stores 10000.
					StructUtil.Spouse2Values(T776PartA2, T776PartA2Spouse, 19, T776PartA2[17] - T776PartA2[18]);
					// Owner rows from the last down to row 2 each get R[1] set to field 19 times
					// their percentage in R[0] over 100. For example, 10000 at 25 gives 2500. With
					// a partner, the percentage is read from the partner's row and written to both
					// rows.
					for (int I1 = (int)(T776PartB2.GroupCount - 1); I1 >= 2; I1--)
					{
						if (T12012ClientSpouse != null)
							StructUtil.Spouse2Values((TSingleGroup)T776PartB2[I1], T776PartB2Spouse, I1, 1, MathUtil.CDollar(T776PartA2[19] * ((TSingleGroup)T776PartB2Spouse[I1]).R[0] / 100M));
						else
							((TSingleGroup)T776PartB2[I1]).R[1] = MathUtil.CDollar(T776PartA2[19] * ((TSingleGroup)T776PartB2[I1]).R[0] / 100M);
					}

					// Row 1 of the leader's owners table gets its amount from its own percentage,
					// without the partner pairing used for the rows above.
					TSingleGroup T776PartBSpouse = ((TSingleGroup)T776PartB2[1]);
					T776PartBSpouse[1] = MathUtil.CDollar(T776PartA2[19] * T776PartBSpouse[0] / 100M);
					TSingleGroup T776PartB = ((TSingleGroup)T776PartB2[0]);
					// The flag is set when bit 1 of RF[0] on owner row 0 is set for the leader or,
					// if present, the partner. The same flag goes to both PersonalT776 calls.
					bool bOW1 = ((int)T776PartB.RF[0] & 1) != 0 || (T776Part2Spouse != null && ((int)((TSingleGroup)T776PartB2Spouse[0]).RF[0] & 1) != 0);

					CalcBusiness_CalcT776Part2_PersonalT776(T12012Client, T776Part2, T776PartA2, T776PartB2, bOW1);
					T1TaxUtil.AssetListPrintCondition(T12012Client.T776AssetListPrint[ACopyNo], T12012Client.T776AssetList[ACopyNo]);
					if (T12012ClientSpouse != null)
					{
						// Partner owner row 1 mirrors leader row 0: its amount comes from R[2] and
						// its percentage from R[0]. These are copied after the leader's
						// PersonalT776 call, so the partner's calculation sees the leader's
						// results.
						TSingleGroup Spouse_T776PartB = ((TSingleGroup)T776PartB2Spouse[1]);
						CalcDebug.SetDebug(T12012Client, T12012ClientSpouse, false);
						Spouse_T776PartB[1] = T776PartB[2]; Spouse_T776PartB[0] = T776PartB[0];

						// Debug state is switched off for the pair before the partner is
						// calculated. When Recurse is set, it is reset and then set again through
						// the class's own SetDebug.
						if (Recurse)
						{
							CalcDebug.SetDebug(T12012Client, T12012ClientSpouse, false);
							SetDebug(T12012Client, T12012ClientSpouse, true);
						}
						CalcBusiness_CalcT776Part2_PersonalT776(T12012ClientSpouse, T776Part2Spouse, T776PartA2Spouse, T776PartB2Spouse, bOW1);
						T1TaxUtil.AssetListPrintCondition(T12012ClientSpouse.T776AssetListPrint[ACopyNo], T12012ClientSpouse.T776AssetList[ACopyNo]);
					}
				}

				// Create the temporary links between the A part and the T2 schedules
				if (T12012ClientSpouse != null)
				{
					// Each partner's CCA summary is transferred with its own AutoBusinessCCA and
					// the other partner's. When there is only one person, null stands in for the
					// other partner.
					CalcBusiness_TransferCCASummary(T12012Client.T776CCAClass[ACopyNo], T12012Client.T776CCAAsset[ACopyNo], T12012Client.T776CCASummary[ACopyNo], T12012Client.T776CCATable[ACopyNo], T12012Client.T776EquipmentAdditions[ACopyNo], T12012Client.T776EquipmentDispositions[ACopyNo], T12012Client.T776BuildingAdditions[ACopyNo], T12012Client.T776BuildingDispositions[ACopyNo], null, T12012Client.AutoBusinessCCA, T12012ClientSpouse.AutoBusinessCCA);
					CalcBusiness_TransferCCASummary(T12012ClientSpouse.T776CCAClass[ACopyNo], T12012ClientSpouse.T776CCAAsset[ACopyNo], T12012ClientSpouse.T776CCASummary[ACopyNo], T12012ClientSpouse.T776CCATable[ACopyNo], T12012ClientSpouse.T776EquipmentAdditions[ACopyNo], T12012ClientSpouse.T776EquipmentDispositions[ACopyNo], T12012ClientSpouse.T776BuildingAdditions[ACopyNo], T12012ClientSpouse.T776BuildingDispositions[ACopyNo], null, T12012ClientSpouse.AutoBusinessCCA, T12012Client.AutoBusinessCCA);
				}
				else
				{ CalcBusiness_TransferCCASummary(T12012Client.T776CCAClass[ACopyNo], T12012Client.T776CCAAsset[ACopyNo], T12012Client.T776CCASummary[ACopyNo], T12012Client.T776CCATable[ACopyNo], T12012Client.T776EquipmentAdditions[ACopyNo], T12012Client.T776EquipmentDispositions[ACopyNo], T12012Client.T776BuildingAdditions[ACopyNo], T12012Client.T776BuildingDispositions[ACopyNo], null, T12012Client.AutoBusinessCCA, null); }
			}
			// Reference equality tells whether the roles were swapped, so the results return to
			// the parameters they came from.
			if (T12012Client == T1Client)
			{ ClientMaximumCCA = MaximumCCA; SpouseMaximumCCA = MaximumCCASpouse; }
			else
			{ SpouseMaximumCCA = MaximumCCA; ClientMaximumCCA = MaximumCCASpouse; }
		}
		/// <summary>
		/// Fills one comparative table for each copy of T7765Year. Row 0 holds the current year,
		/// copied from the T776 groups of the same copy number. Rows 1 to 4 keep their stored
		/// inputs and only have their derived fields recomputed.
		/// </summary>
		public static void CalcBusiness_CalcT776Comparative(T12012Client T1Client)
		{
			for (int T776CopyNo = 0; T776CopyNo < T1Client.T7765Year.CopyCount; T776CopyNo++)
			{
				// Intuit.Canada.T12012.T776.Comparative (CalcBusiness)
				{
					TExpandingGroup T7765 = T1Client.T7765Year[T776CopyNo];
					TSingleGroup T776Part2 = T1Client.T776[T776CopyNo];
					TExpandingGroup T776PartBOwners = T1Client.T776Owners[T776CopyNo];
					TExpandingGroup T776Part3OtherExpenses = T1Client.T776OtherExpenses[T776CopyNo];
					TSingleGroup T776Other = T1Client.T776Client[T776CopyNo];
					TExpandingGroup T776PartAIncome = T1Client.T776IncomeTable[T776CopyNo];
					TSingleGroup T7765YC = T1Client.T776Comparative[T776CopyNo];

					// License B[0] of zero selects the 3-year titles, and any other value selects
					// the 5-year titles. The English and French forms are written together.
					if (T1Client.T1License.B[0] == 0)
					{
						T7765YC.S[0] = "T776 - 3 Year Comparative";
						T7765YC.S[1] = "T776 - Comparatif 3 années";
					}
					else
					{
						T7765YC.S[0] = "T776 - 5 Year Comparative";
						T7765YC.S[1] = "T776 - Comparatif 5 années";
					}

					// CheckGroup is called before row 0 is indexed. The label is built only when
					// at least one income row exists and is left unchanged otherwise.
					T7765.CheckGroup((int)(0));
					if (T776PartAIncome.GroupCount > 0)
					{
						((TSingleGroup)T7765[0]).S[0] = ((TSingleGroup)T776PartAIncome[0]).S[0] + " " + ((TSingleGroup)T776PartAIncome[0]).S[1] + " " + ((TSingleGroup)T776PartAIncome[0]).S[2] + " " + ((TSingleGroup)T776PartAIncome[0]).S[3].Trim();
					}
					((TSingleGroup)T7765[0]).B[1] = T776Part2.B[3];
					((TSingleGroup)T7765[0]).R[0] = ((TSingleGroup)T776PartBOwners[0]).R[0];
					((TSingleGroup)T7765[0]).R[1] = MathUtil.CRound(T776Part2[4]);
					((TSingleGroup)T7765[0]).R[2] = MathUtil.CRound(T776Part2[30]);
					((TSingleGroup)T7765[0]).R[3] = MathUtil.CRound(T776Part2[31]);
					// R[4] to R[15] take every second part 2 field, starting at 33. I6=4 reads 33,
					// I6=5 reads 35, and I6=15 reads 55.
					int I5 = 33;
					for (int I6 = (int)(4); I6 <= 15; I6++)
					{
						((TSingleGroup)T7765[0]).R[I6] = MathUtil.CRound(T776Part2[I5 + 0]);
						I5 += 2;
					}
					// Other-expense amounts are added into a double, with each step converted
					// through decimal. An empty table leaves R[16] at zero.
					double I7 = (double)(0.0);
					for (int I8 = (int)(0); I8 < T776Part3OtherExpenses.GroupCount; I8++)
					{
						I7 = Convert.ToDouble((decimal)I7 + ((TSingleGroup)T776Part3OtherExpenses[I8]).R[0]);
					}
					((TSingleGroup)T7765[0]).R[16] = MathUtil.CRound((decimal)(I7));
					// Part 2 fields 57 to 60 map one-to-one onto R[17] to R[20].
					I5 = 57;
					for (int I9 = (int)(17); I9 <= 20; I9++)
					{
						((TSingleGroup)T7765[0]).R[I9] = MathUtil.CRound(T776Part2[I5 + 0]);
						I5++;
					}
					((TSingleGroup)T7765[0]).R[21] = MathUtil.CRound(((TSingleGroup)T776PartBOwners[0]).R[1]);
					((TSingleGroup)T7765[0]).R[22] = MathUtil.CRound(T776Other[12]);
					((TSingleGroup)T7765[0]).R[23] = MathUtil.CRound(T776Other[14]);
					((TSingleGroup)T7765[0]).R[24] = MathUtil.CRound(T776Other[16]);
					((TSingleGroup)T7765[0]).R[25] = MathUtil.CRound(T776Other[18]);
					((TSingleGroup)T7765[0]).R[26] = MathUtil.CRound(T776Other[19]);
					((TSingleGroup)T7765[0]).R[27] = MathUtil.CRound(((TSingleGroup)T776PartBOwners[0]).R[2]);
					((TSingleGroup)T7765[0]).R[30] = MathUtil.CRound(T776Other[50]);
					((TSingleGroup)T7765[0]).R[28] = MathUtil.CRound(T776Other[20]);
					((TSingleGroup)T7765[0]).R[29] = MathUtil.CRound(T776Other[21]);
					// For each prior-year row, R[3] sums fields 1 and 2 and R[17] sums fields 4 to
					// 16. Net income R[20] is R[3] minus R[19], where R[19] is R[17] less R[18].
					for (int I10 = (int)(1); I10 <= 4; I10++)
					{
						T7765.CheckGroup((int)(I10));
						((TSingleGroup)T7765[I10]).R[3] = ((TSingleGroup)T7765[I10]).NCSum(new int[] { 1, 2 });
						((TSingleGroup)T7765[I10]).R[17] = ((TSingleGroup)T7765[I10]).Sum(4, 16);
						((TSingleGroup)T7765[I10]).R[19] = MathUtil.CRound(((TSingleGroup)T7765[I10]).R[17] - ((TSingleGroup)T7765[I10]).R[18]);
						((TSingleGroup)T7765[I10]).R[20] = ((TSingleGroup)T7765[I10]).R[3] - ((TSingleGroup)T7765[I10]).R[19];
						// The ownership percentage in R[0] is applied at R[21] when B[1] is
						// non-zero and at R[27] when B[1] is 0. For example, with R[20] at 10000,
						// R[0] at 50 and no deductions, B[1] of 0 gives R[21] = 10000 and R[27] =
						// 5000.
						if (((TSingleGroup)T7765[I10]).B[1] == 0)
						{
							((TSingleGroup)T7765[I10]).R[21] = ((TSingleGroup)T7765[I10]).R[20];
						}
						else
						{
							((TSingleGroup)T7765[I10]).R[21] = MathUtil.CRound(MathUtil.CSafeDivide(((TSingleGroup)T7765[I10]).R[20] * ((TSingleGroup)T7765[I10]).R[0], 100M));
						}
						((TSingleGroup)T7765[I10]).R[26] = ((TSingleGroup)T7765[I10]).R[21] - ((TSingleGroup)T7765[I10]).R[22] + ((TSingleGroup)T7765[I10]).R[23] - ((TSingleGroup)T7765[I10]).R[24] - ((TSingleGroup)T7765[I10]).R[25];
						// B[1] of 1 means the percentage was already applied at R[21], so R[26]
						// carries through unchanged.
						if (((TSingleGroup)T7765[I10]).B[1] == 1)
						{
							((TSingleGroup)T7765[I10]).R[27] = ((TSingleGroup)T7765[I10]).R[26];
						}
						else
						{
							((TSingleGroup)T7765[I10]).R[27] = MathUtil.CRound(MathUtil.CSafeDivide(((TSingleGroup)T7765[I10]).R[26] * ((TSingleGroup)T7765[I10]).R[0], 100M));
						}
						((TSingleGroup)T7765[I10]).R[29] = ((TSingleGroup)T7765[I10]).R[27] + ((TSingleGroup)T7765[I10]).R[30] - ((TSingleGroup)T7765[I10]).R[28];
					}
					// Row 0's B[0] becomes 1 when any prior-year row has non-zero R[3] or R[17].
					// The search stops at the first such row.
					bool Operation1 = false;
					for (int I11 = (int)(1); I11 <= 4; I11++)
					{
						if ((((TSingleGroup)T7765[I11]).R[3] != 0.0M || ((TSingleGroup)T7765[I11]).R[17] != 0.0M))
						{
							Operation1 = true;
							break;
						}
					}
					if (Operation1)
					{
						((TSingleGroup)T7765[0]).B[0] = (byte)(1);
					}
					else
					{
						((TSingleGroup)T7765[0]).B[0] = (byte)(0);
					}
				}
			}
		}
		/// <summary>
		/// Adds field 2 of every row whose S[3] matches FormName by ordinal string equality. An
		/// empty table or no match returns 0.
		/// </summary>
		public static decimal CalcBusiness_CalcT2125_GetLinkedCommission(TExpandingGroup aT4ATable, string FormName)
		{
			decimal Rtn = 0.0M;
			for (int x = 0; x < aT4ATable.GroupCount; x++)
			{
				TSingleGroup oTable = (TSingleGroup)aT4ATable[x];
				if (oTable.S[3] == FormName)
					Rtn += oTable[2];
			}
			return Rtn;
		}
		/// <summary>
		/// Each auto copy is linked into CCASummary, and into ucCCASummary when given, or unlinked
		/// from both. TerminalLoss and Recapture are added to rather than reset, so the caller sets
		/// their starting values.
		/// </summary>
		public static void CalcBusiness_LinkBusinessAutoCCA(TSingleGroup Business, TSingleGroup UnChangedBusiness, TExpandingGroup CCASummary, TMultiSingle AutoGroup, TMultiExpanding AllocationGroup, TMultiExpanding AutoCCAGroup, TSingleGroup ucBusiness, TExpandingGroup ucCCASummary, ref decimal TerminalLoss, ref decimal Recapture)
		{
			// Link the business auto CCAs to the business
			{
				// Every index is visited, so any auto without a usable allocation, flag or
				// percentage loses its summary links.
				for (int I12 = (int)(0); I12 <= AutoGroup.CopyCount - 1; I12++)
				{
					// The allocation row is looked up from Business first and from
					// UnChangedBusiness only when that finds nothing.
					TSingleGroup T5A = Business.FindLinkSingle(AllocationGroup[I12]);
					if (T5A == null && UnChangedBusiness != null)
						T5A = UnChangedBusiness.FindLinkSingle(AllocationGroup[I12]);
					TSingleGroup AutoData; if (T5A != null) AutoData = AutoGroup[I12]; else AutoData = null;
					if (T5A != null && AutoData != null)
					{
						// The business-use ratio is AutoData[0] over AutoData[1] via ESafeDivide;
						// for example, 15000 over 20000 gives 0.75.
						double BizMilesPercent = Convert.ToDouble(MathUtil.ESafeDivide(AutoData[0], AutoData[1]));
						// Only a positive percentage with B[0] of 1 counts the allocation's
						// terminal loss and recapture and keeps the summary link.
						if (T5A[0] > 0 && T5A.B[0] == 1)
						{
							TSingleGroup AutoCCA = AutoCCAGroup[I12][0];
							TerminalLoss += T5A.R[7];
							Recapture += T5A.R[8];
							// Non-zero field 9 or 10 creates or refreshes the summary row. With
							// both at zero, the existing links are removed instead.
							if (AutoCCA[9] != 0 || AutoCCA[10] != 0)
							{
								TSingleGroup OnlyAutoCCA = T1TaxUtil.CreateLink(AutoCCA, CCASummary);
								TSingleGroup OnlyAutoCCAUC = null;
								int Pos;
								if (ucCCASummary != null)
								{
									OnlyAutoCCAUC = AutoCCA.FindLinkSingle(ucCCASummary);
									if (OnlyAutoCCAUC == null)
									{
										// The missing row is inserted at SlipNo capped at
										// GroupCount, so the position never exceeds the table's
										// end, and it is then linked to the auto.
										Pos = MathUtil.IFindMin(OnlyAutoCCA.SlipNo, ucCCASummary.GroupCount);
										ucCCASummary.InsertGroup(Pos);
										OnlyAutoCCAUC = ucCCASummary[Pos];
										AutoCCA.AddLink(OnlyAutoCCAUC);
									}
								}
								StructUtil.Spouse2Values(OnlyAutoCCA, OnlyAutoCCAUC, 0, AutoCCA[0]);
								// Field 2 is AutoCCA[2] minus AutoCCA[14], passed through
								// CFindPos.
								StructUtil.Spouse2Values(OnlyAutoCCA, OnlyAutoCCAUC, 2, MathUtil.CFindPos(AutoCCA[2] - AutoCCA[14]));
								for (int I13 = (int)(3); I13 <= 8; I13++)
								{
									StructUtil.Spouse2Values(OnlyAutoCCA, OnlyAutoCCAUC, I13, AutoCCA[I13]);
								}
								// Field 1 is AutoCCA[9] times the ratio, rounded by CDollar and
								// then scaled by T5A[0] percent. For example, 3000 × 0.75 gives
								// 2250, and at 80 that becomes 1800.
								StructUtil.Spouse2Values(OnlyAutoCCA, OnlyAutoCCAUC, 1, MathUtil.CDollar(AutoCCA[9] * (decimal)(BizMilesPercent)) * T5A[0] / 100.0M);
								StructUtil.Spouse2Values(OnlyAutoCCA, OnlyAutoCCAUC, 10, AutoCCA[10]);
								StructUtil.Spouse2Bytes(OnlyAutoCCA, OnlyAutoCCAUC, 0, (byte)0);
							}
							else
							{
								// The auto group's link is removed from whichever summary rows
								// still point to it, in both summaries.
								TSingleGroup T21Link = AutoCCA.FindLinkSingle(CCASummary);
								if (!(T21Link == null))
								{
									T21Link.RemoveLink(AutoCCAGroup[I12]);
								}
								if (ucCCASummary != null)
								{
									TSingleGroup UC21Link = AutoCCA.FindLinkSingle(ucCCASummary);
									if (!(UC21Link == null))
									{
										UC21Link.RemoveLink(AutoCCAGroup[I12]);
									}
								}
							}
						}
						else
						{
							TSingleGroup AutoCCA = AutoCCAGroup[I12][0];
							TSingleGroup T21Link = AutoCCA.FindLinkSingle(CCASummary);
							if (!(T21Link == null))
							{
								T21Link.RemoveLink(AutoCCAGroup[I12]);
							}
							if (ucCCASummary != null)
							{
								TSingleGroup UC21Link = AutoCCA.FindLinkSingle(ucCCASummary);
								if (!(UC21Link == null))
								{
									UC21Link.RemoveLink(AutoCCAGroup[I12]);
								}
							}
						}
					}
					else
					{
						// With no allocation row or no auto data, the auto's links are removed
						// from both summaries in the same way.
						TSingleGroup AutoCCA = AutoCCAGroup[I12][0];
						TSingleGroup T21Link = AutoCCA.FindLinkSingle(CCASummary);
						if (!(T21Link == null))
						{
							T21Link.RemoveLink(AutoCCAGroup[I12]);
						}
						if (ucCCASummary != null)
						{
							TSingleGroup UC21Link = AutoCCA.FindLinkSingle(ucCCASummary);
							if (!(UC21Link == null))
							{
								UC21Link.RemoveLink(AutoCCAGroup[I12]);
							}
						}
					}
				}
			}
		}

		#endregion
	}

	#endregion 

}
