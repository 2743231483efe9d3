/*
 * Calculates the T776 rental statement for one client and, where present, the spouse, and then
 * builds its multi-year comparative rows. It also provides two helpers used by business
 * calculations: one sums linked T4A commissions and one links or unlinks auto CCA rows in a CCA
 * summary. CalcBusiness_CalcT776Part2 picks which person owns the copy and runs either the
 * partnership path or the personal CCA path. It then pushes each person's CCA summary back into
 * their T776 depreciation groups. CalcBusiness_CalcT776Comparative reads values that the Part2
 * calculation has already written to the T776 groups, so it has to run after that calculation.
 */
using System;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient2, IGPClient4, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		#region Business Procedures
		/// <summary>
		/// Runs Part 2 of one T776 copy (ACopyNo) for the client and, when T1Spouse is non-null,
		/// the spouse. The two ref CCA values are read on entry and written back on exit, mapped to
		/// the person they belong to.
		/// </summary>
		public static void CalcBusiness_CalcT776Part2
			(
			T12011Client T1Client, 
			ref decimal ClientMaximumCCA, 
			T12011Client T1Spouse, 
			ref decimal SpouseMaximumCCA,
			int ACopyNo, 
			bool Recurse
			)
		{
			#region Preparing Values
			// Set default for now
			ClientMaximumCCA	= MathUtil.CFindPos(ClientMaximumCCA);
			SpouseMaximumCCA	= MathUtil.CFindPos(SpouseMaximumCCA);
			// Prepare references
			T12011Client CoOwner;
			T12011Client Owner;
			decimal ClientCCA;
			decimal SpouseCCA;
			// Bit 64 of the spouse's CombinationChanges makes the spouse the Owner. ClientCCA
			// always follows Owner and SpouseCCA follows CoOwner; the mapping is reversed at the
			// end of the method. CoOwner is null only when T1Spouse is null, and then Owner is
			// T1Client.
			if ((T1Spouse != null) && ((T1Spouse.T776.CombinationChanges(ACopyNo) & 64) != 0))
			{
				Owner		= T1Spouse;
				ClientCCA	= SpouseMaximumCCA;
				CoOwner		= T1Client;
				SpouseCCA	= ClientMaximumCCA;
			}
			else
			{
				Owner		= T1Client;
				ClientCCA	= ClientMaximumCCA;
				CoOwner		= T1Spouse;
				SpouseCCA	= SpouseMaximumCCA;
			}
			TSingleGroup T776;
			TSingleGroup T776Client;
			TExpandingGroup T776Owners;
			TSingleGroup ucT776;
			TSingleGroup ucT776Client;
			TExpandingGroup ucT776Owners;
			// The uc-prefixed groups are the CoOwner's copies of the same three T776 groups, or
			// null when there is no co-owner.
			T776 = Owner.T776[ACopyNo];
			T776Client = Owner.T776Client[ACopyNo];
			T776Owners = Owner.T776Owners[ACopyNo];
			if (CoOwner != null)
			{
				ucT776 = CoOwner.T776[ACopyNo];
				ucT776Client = CoOwner.T776Client[ACopyNo];
				ucT776Owners = CoOwner.T776Owners[ACopyNo];
			}
			else
			{
				ucT776 = null;
				ucT776Client = null;
				ucT776Owners = null;
			}
			#endregion
			//
			if (T776.B[3] > 0)
			{
				#region Calculate Partnership share

				// Partnership path, taken when T776.B[3] is positive: net income is computed
				// separately for the owner and then the co-owner, each against their own CCA
				// accumulator.
				CalcBusiness_CalcT776Part2_CoOwnershipNetIncome(
					Owner, T1Spouse, T776, T776Client, T776Owners, ref ClientCCA, ACopyNo, Recurse);
				//
				T1TaxUtil.AssetListPrintCondition(Owner.T776AssetListPrint[ACopyNo], Owner.T776AssetList[ACopyNo]);
				if (CoOwner != null)
				{
					CalcBusiness_CalcT776Part2_CoOwnershipNetIncome(
						CoOwner, T1Spouse, ucT776, ucT776Client, ucT776Owners, ref SpouseCCA, ACopyNo, Recurse);
					//
					T1TaxUtil.AssetListPrintCondition(CoOwner.T776AssetListPrint[ACopyNo], CoOwner.T776AssetList[ACopyNo]);
				}
				#endregion
			}
			else
			{
				#region Calculate Personal Share
				
				decimal NetIncome = MathUtil.CFindPos(T776Client[17]);
				//
				if (CoOwner != null)
				{
					// With a co-owner, both people's CCA summary, class and table groups go into a
					// single CCAPart2 call so the claim is worked out jointly.
					CalcBusiness_CCAPart2(T1Client, T1Spouse,
						T776Client, 
						Owner.T776CCASummary[ACopyNo], 
						Owner.T776CCAClass[ACopyNo], 
						Owner.T776CCATable[ACopyNo],
						ucT776Client,
						CoOwner.T776CCASummary[ACopyNo], 
						CoOwner.T776CCAClass[ACopyNo], 
						CoOwner.T776CCATable[ACopyNo],
						18, // AIncomeLine,
						(decimal) T12011Client.TaxConstants.StartOfTaxYear, //AStartDate 
						(decimal) T12011Client.TaxConstants.EndOfTaxYear,	//AEndDate 
						ref NetIncome,
						1, //AMaxCCAFraction: Decimal; 
						Recurse);
					//
					FinishAssetList(Owner, Owner.T776CCAAsset[ACopyNo], Owner.T776AssetList[ACopyNo], Owner.T776CCAClass[ACopyNo], 17);
					FinishAssetList(CoOwner, CoOwner.T776CCAAsset[ACopyNo], CoOwner.T776AssetList[ACopyNo], CoOwner.T776CCAClass[ACopyNo], 17);
				}
				else
				{
					// No co-owner here means T1Client is also Owner, so T1Client's groups are the
					// owner's groups.
					CalcBusiness_CCAPart2(T1Client, T1Spouse,
						T776Client, 
						Owner.T776CCASummary[ACopyNo], 
						Owner.T776CCAClass[ACopyNo], 
						Owner.T776CCATable[ACopyNo],
						null,
						null, 
						null, 
						null,
						18, // AIncomeLine,
						(decimal) T12011Client.TaxConstants.StartOfTaxYear, //AStartDate 
						(decimal) T12011Client.TaxConstants.EndOfTaxYear,	//AEndDate 
						ref NetIncome,
						1, //AMaxCCAFraction: Decimal; 
						Recurse);
					//
					FinishAssetList(T1Client, T1Client.T776CCAAsset[ACopyNo], T1Client.T776AssetList[ACopyNo], T1Client.T776CCAClass[ACopyNo], 17);
				}
				NetIncome = MathUtil.CFindPos(NetIncome - T776Client[17]);
				StructUtil.Spouse2Values(T776Client, ucT776Client, 19, (T776Client[17] - T776Client[18]));
				//
				for (int I = T776Owners.GroupCount - 1; I >= 2; I--)
				{
					if (CoOwner != null)
					{
						StructUtil.Spouse2Values((TSingleGroup) T776Owners[I], ucT776Owners, I, (byte) 1, MathUtil.CDollar((T776Client[19] * ((TSingleGroup) ucT776Owners[I]).R[0]) / 100));
					}
					else
					{
						((TSingleGroup) T776Owners[I]).R[1] = MathUtil.CDollar((T776Client[19] * ((TSingleGroup) T776Owners[I]).R[0]) / 100);
					}
				}
				//
				((TSingleGroup) T776Owners[1])[1] = MathUtil.CDollar((T776Client[19] * ((TSingleGroup) T776Owners[1])[0]) / 100);
				//
				bool HasPartnership = ((((TSingleGroup) T776Owners[0]).RF[0] & 1) != 0) 
					|| ((CoOwner != null) && ((((TSingleGroup) ucT776Owners[0]).RF[0] & 1) != 0));

				// HasPartnership is true if bit 1 of RF[0] on row 0 of either person's owner table
				// is set. The same flag goes to both PersonalT776 calls.
				CalcBusiness_CalcT776Part2_PersonalT776(Owner, T776, T776Client, T776Owners, HasPartnership);
				//
				T1TaxUtil.AssetListPrintCondition(Owner.T776AssetListPrint[ACopyNo], Owner.T776AssetList[ACopyNo]);
				//
				if (CoOwner != null)
				{
					TSingleGroup CoOwner1 = ((TSingleGroup) ucT776Owners[1]);
					//
					CalcDebug.SetDebug(Owner, CoOwner, false);
					// The co-owner's row 1 takes fields 2 and 0 of the owner's row 0, so the
					// co-owner's return shows the owner's share before the co-owner's T776 is
					// calculated.
					CoOwner1[1]	= T776Owners[0][2];
					CoOwner1[0] = T776Owners[0][0];
					// The debug context is reset for the pair, and when Recurse is set SetDebug is
					// then applied with true before the co-owner's calculation.
					if (Recurse)
					{
						CalcDebug.SetDebug(Owner, CoOwner, false);
						SetDebug(Owner, CoOwner, true);
					}
					CalcBusiness_CalcT776Part2_PersonalT776(CoOwner, ucT776, ucT776Client, ucT776Owners, HasPartnership);
					//
					T1TaxUtil.AssetListPrintCondition(CoOwner.T776AssetListPrint[ACopyNo], CoOwner.T776AssetList[ACopyNo]);
				}
				#endregion
			}
			//
			if (CoOwner != null)
			{
				// Update original T776 depreciation values with CCA values
				CalcBusiness_TransferCCASummary(
					Owner.T776CCAClass[ACopyNo], Owner.T776CCAAsset[ACopyNo], Owner.T776CCASummary[ACopyNo], Owner.T776CCATable[ACopyNo],
					Owner.T776EquipmentAdditions[ACopyNo], Owner.T776EquipmentDispositions[ACopyNo], Owner.T776BuildingAdditions[ACopyNo], Owner.T776BuildingDispositions[ACopyNo], null,
					Owner.AutoBusinessCCA, CoOwner.AutoBusinessCCA);
				// Update original T776 depreciation values with CCA values
				CalcBusiness_TransferCCASummary(
					CoOwner.T776CCAClass[ACopyNo], CoOwner.T776CCAAsset[ACopyNo], CoOwner.T776CCASummary[ACopyNo], CoOwner.T776CCATable[ACopyNo],
					CoOwner.T776EquipmentAdditions[ACopyNo], CoOwner.T776EquipmentDispositions[ACopyNo], CoOwner.T776BuildingAdditions[ACopyNo], CoOwner.T776BuildingDispositions[ACopyNo], null,
					CoOwner.AutoBusinessCCA, Owner.AutoBusinessCCA);
			}
			else
			{
				// Update original T776 depreciation values with CCA values
				CalcBusiness_TransferCCASummary(
					Owner.T776CCAClass[ACopyNo], Owner.T776CCAAsset[ACopyNo], Owner.T776CCASummary[ACopyNo], Owner.T776CCATable[ACopyNo],
					Owner.T776EquipmentAdditions[ACopyNo], Owner.T776EquipmentDispositions[ACopyNo], Owner.T776BuildingAdditions[ACopyNo], Owner.T776BuildingDispositions[ACopyNo], null,
					Owner.AutoBusinessCCA, null);
			}
			//
			if (Owner == T1Client)
			{
				// Maps the owner-relative CCA values back: when the spouse was Owner, ClientCCA
				// belongs to the spouse.
				ClientMaximumCCA	= ClientCCA;
				SpouseMaximumCCA	= SpouseCCA;
			}
			else
			{
				SpouseMaximumCCA	= ClientCCA;
				ClientMaximumCCA	= SpouseCCA;
			}
		}

		/// <summary>
		/// Fills row 0 of each T7765Year copy from the current-year T776 values. It then
		/// recalculates the totals on rows 1 to 4 from their entered amounts and flags whether any
		/// of those rows has data.
		/// </summary>
		public static void CalcBusiness_CalcT776Comparative
			(
			T12011Client T1Client
			)
		{
			// One comparative group per T7765Year copy; the same CopyNo indexes the matching T776,
			// owner, expense, client and income-table copies.
			for (int CopyNo = 0; CopyNo < T1Client.T7765Year.CopyCount; CopyNo++)
			{
				#region Local Variables
				int I;
				int J;
				int IFromLoop;
				double DblRsum;
				#endregion

				TExpandingGroup Comparative = T1Client.T7765Year[CopyNo];
				TSingleGroup BusinessPartnershipT776 = T1Client.T776[CopyNo];
				TExpandingGroup Owners = T1Client.T776Owners[CopyNo];
				TExpandingGroup ExpenseGroup = T1Client.T776OtherExpenses[CopyNo];
				TSingleGroup T776Client = T1Client.T776Client[CopyNo];
				TExpandingGroup IncomeStatement = T1Client.T776IncomeTable[CopyNo];
				TSingleGroup BusiIndex = T1Client.T776Comparative[CopyNo];

				#region Title

				// T1License.B[0] equal to 0 gives the 3-year title pair in English and French; any
				// other value gives the 5-year pair.
				if (T1Client.T1License.B[0] == 0)
				{
					BusiIndex.S[0] = "T776 - 3 Year Comparative";
					BusiIndex.S[1] = "T776 - Comparatif 3 années";
				}
				else
				{
					BusiIndex.S[0] = "T776 - 5 Year Comparative";
					BusiIndex.S[1] = "T776 - Comparatif 5 années";
				}
				#endregion

				Comparative.CheckGroup(0);
				if (IncomeStatement.GroupCount > 0)
				{
					((TSingleGroup) Comparative[0]).S[0] = "" + ((TSingleGroup) IncomeStatement[0]).S[0] + " " + ((TSingleGroup) IncomeStatement[0]).S[1]
						+ " " + ((TSingleGroup) IncomeStatement[0]).S[2] + " " + ((TSingleGroup) IncomeStatement[0]).S[3].Trim();
				}
				((TSingleGroup) Comparative[0]).B[1] = BusinessPartnershipT776.B[3];
				((TSingleGroup) Comparative[0]).R[0] = ((TSingleGroup) Owners[0]).R[0];
				((TSingleGroup) Comparative[0]).R[1] = MathUtil.CRound(BusinessPartnershipT776[4]);
				((TSingleGroup) Comparative[0]).R[2] = MathUtil.CRound(BusinessPartnershipT776[30]);
				((TSingleGroup) Comparative[0]).R[3] = MathUtil.CRound(BusinessPartnershipT776[31]);
				// R[4]..R[15] take every second T776 line from 33 to 55. For example, I=4 reads
				// 33, I=5 reads 35 and I=15 reads 55.
				J = 33;
				for (I = 4; I <= 15; I++)
				{
					((TSingleGroup) Comparative[0]).R[I] = MathUtil.CRound(BusinessPartnershipT776[J]);
					J = J + 2;
				}
				// R[16] is the total of R[0] over all other-expense rows, accumulated as double
				// and converted back to decimal for CRound. With no rows it is 0.
				DblRsum = 0;
                for (I = 0; I < ExpenseGroup.GroupCount; I++)
                {
                    DblRsum = Convert.ToDouble((decimal) DblRsum + ((TSingleGroup) ExpenseGroup[I]).R[0]);
                }
				((TSingleGroup) Comparative[0]).R[16] = MathUtil.CRound((decimal) DblRsum);
				J = 57;
				for (I = 17; I <= 20; I++)
				{
					((TSingleGroup) Comparative[0]).R[I] = MathUtil.CRound(BusinessPartnershipT776[J]);
					J = J + 1;
				}
				((TSingleGroup) Comparative[0]).R[21] = MathUtil.CRound(((TSingleGroup) Owners[0]).R[1]);
				((TSingleGroup) Comparative[0]).R[22] = MathUtil.CRound(T776Client[12]);
				((TSingleGroup) Comparative[0]).R[23] = MathUtil.CRound(T776Client[14]);
				((TSingleGroup) Comparative[0]).R[24] = MathUtil.CRound(T776Client[16]);
				((TSingleGroup) Comparative[0]).R[25] = MathUtil.CRound(T776Client[18]);
				((TSingleGroup) Comparative[0]).R[26] = MathUtil.CRound(T776Client[19]);
				((TSingleGroup) Comparative[0]).R[27] = MathUtil.CRound(((TSingleGroup) Owners[0]).R[2]);
				((TSingleGroup) Comparative[0]).R[30] = MathUtil.CRound(T776Client[50]);
				((TSingleGroup) Comparative[0]).R[28] = MathUtil.CRound(T776Client[20]);
				((TSingleGroup) Comparative[0]).R[29] = MathUtil.CRound(T776Client[21]);
				//
				for (IFromLoop = 1; IFromLoop <= 4; IFromLoop++)
				{
					// Rows 1 to 4 hold other years. CheckGroup is called on each index before it
					// is read, and each row's subtotals are rebuilt from its own fields: R[3] is
					// NCSum(1,2), R[17] is Sum(4,16), R[19] is R[17] minus R[18], and R[20] is
					// R[3] minus R[19].
					Comparative.CheckGroup(IFromLoop);
					//
					((TSingleGroup) Comparative[IFromLoop]).R[3] = ((TSingleGroup) Comparative[IFromLoop]).NCSum(1, 2);
					((TSingleGroup) Comparative[IFromLoop]).R[17] = ((TSingleGroup) Comparative[IFromLoop]).Sum(4, 16);
					((TSingleGroup) Comparative[IFromLoop]).R[19] = MathUtil.CRound(((TSingleGroup) Comparative[IFromLoop]).R[17] - ((TSingleGroup) Comparative[IFromLoop]).R[18]);
					((TSingleGroup) Comparative[IFromLoop]).R[20] = ((TSingleGroup) Comparative[IFromLoop]).R[3] - ((TSingleGroup) Comparative[IFromLoop]).R[19];
					// With B[1] equal to 0, R[21] is the whole R[20]. Otherwise it is R[20] times
					// percentage R[0] / 100. For example, 8,000 at 50 gives 4,000, and CSafeDivide
					// guards the division.
					if (((TSingleGroup) Comparative[IFromLoop]).B[1] == 0)
					{
						((TSingleGroup) Comparative[IFromLoop]).R[21] = ((TSingleGroup) Comparative[IFromLoop]).R[20];
					}
					else
					{
						((TSingleGroup) Comparative[IFromLoop]).R[21] = MathUtil.CRound(
							MathUtil.CSafeDivide(((TSingleGroup) Comparative[IFromLoop]).R[20] * ((TSingleGroup) Comparative[IFromLoop]).R[0],100));
					}
					((TSingleGroup) Comparative[IFromLoop]).R[TPF1YStringLengthMax] = ((TSingleGroup) Comparative[IFromLoop]).R[21] - ((TSingleGroup) Comparative[IFromLoop]).R[22]
						+ ((TSingleGroup) Comparative[IFromLoop]).R[23] - ((TSingleGroup) Comparative[IFromLoop]).R[24] - ((TSingleGroup) Comparative[IFromLoop]).R[25];
					// The test here is B[1] == 1, not the == 0 test used above. When it is true,
					// R[27] is the whole adjusted amount; otherwise it is that amount scaled by
					// R[0] / 100. R[29] then adds R[30] and subtracts R[28].
					if (((TSingleGroup) Comparative[IFromLoop]).B[1] == 1)
					{
						((TSingleGroup) Comparative[IFromLoop]).R[27] = ((TSingleGroup) Comparative[IFromLoop]).R[TPF1YStringLengthMax];
					}
					else
					{
						((TSingleGroup) Comparative[IFromLoop]).R[27] = MathUtil.CRound(
							MathUtil.CSafeDivide(((TSingleGroup) Comparative[IFromLoop]).R[TPF1YStringLengthMax] * ((TSingleGroup) Comparative[IFromLoop]).R[0],100));
					}
					((TSingleGroup) Comparative[IFromLoop]).R[29] = ((TSingleGroup) Comparative[IFromLoop]).R[27]
						+ ((TSingleGroup) Comparative[IFromLoop]).R[30] - ((TSingleGroup) Comparative[IFromLoop]).R[28];
				}
				// Row 0's B[0] becomes 1 as soon as any of rows 1 to 4 has a non-zero R[3] or
				// R[17], and 0 otherwise.
				bool YearFound = false;
				for (IFromLoop = 1; IFromLoop <= 4; IFromLoop++)
				{
					if ((((TSingleGroup) Comparative[IFromLoop]).R[3] != 0) 
						|| (((TSingleGroup) Comparative[IFromLoop]).R[17] != 0))
					{
						YearFound = true;
						break;
					}
				}
				if (YearFound)
				{
					((TSingleGroup) Comparative[0]).B[0] = 1;
				}
				else
				{
					((TSingleGroup) Comparative[0]).B[0] = 0;
				}
			}
		}

		/// <summary>
		/// Sums field 2 of every T4A slip whose S[3] equals FormName, using an exact,
		/// case-sensitive string match. The result is 0 when the table is empty or nothing matches.
		/// </summary>
		public static decimal CalcBusiness_CalcT2125_GetLinkedCommission(TExpandingGroup aT4ATable, string FormName)
		{
			decimal Result = 0;
			for (int I = 0; I < aT4ATable.GroupCount; I++)
			{
				TSingleGroup EmploymentSlip = (TSingleGroup) aT4ATable[I];
				if (EmploymentSlip.S[3] == FormName)
				{
					Result = Result + EmploymentSlip[2];
				}
			}
			return Result;
		}

		/// <summary>
		/// For each auto copy, links the auto's business CCA row into CCASummary, and into
		/// ucCCASummary when that is non-null. It does this only when a linked allocation slip
		/// exists with a positive percentage and B[0] equal to 1; in every other case it removes
		/// any existing links. TerminalLoss and Recapture are added to, never reset, so the caller
		/// supplies their starting values.
		/// </summary>
		public static void CalcBusiness_LinkBusinessAutoCCA
			(
			TSingleGroup Business,
			TSingleGroup UnChangedBusiness,
			TExpandingGroup CCASummary,
			TMultiSingle AutoGroup, 
			TMultiExpanding AllocationGroup,
			TMultiExpanding AutoCCAGroup, 
			TSingleGroup ucBusiness,
			TExpandingGroup ucCCASummary, 
			ref decimal TerminalLoss, 
			ref decimal Recapture
			)
		{
			// AutoGroup, AllocationGroup and AutoCCAGroup are all indexed by the same copy number
			// I.
			for (int I = 0; I <= ((TMultiForm) AutoGroup).CopyCount-1; I++)
			{
				#region Local Variables
				int J;
				int X;
				#endregion

				// The allocation slip is first looked up through Business. UnChangedBusiness is
				// used only as a fallback when that lookup fails and UnChangedBusiness is
				// non-null.
				TSingleGroup AllocationSlip = Business.FindLinkSingle(AllocationGroup[I]);
				if ((AllocationSlip == null) && (UnChangedBusiness != null))
				{
					AllocationSlip = UnChangedBusiness.FindLinkSingle(AllocationGroup[I]);
				}	
				TSingleGroup AutoSlip;
				if (AllocationSlip != null)
				{
					AutoSlip = AutoGroup[I];
				}
				else
				{
					AutoSlip = null;
				}
				if ((AllocationSlip != null) && (AutoSlip != null))
				{
					// BusinessRatio is AutoSlip[0] / AutoSlip[1] via ESafeDivide, converted to
					// double. It scales the CCA copied to column 1 below.
					double BusinessRatio = Convert.ToDouble(MathUtil.ESafeDivide(AutoSlip[0], AutoSlip[1]));
					//
					if ((AllocationSlip[0] > 0) && (AllocationSlip.B[0] == 1))
					{
						// link to summary
						TSingleGroup AutoBusiness = AutoCCAGroup[I][0];
						// Terminal loss and recapture are added whenever the allocation qualifies,
						// even if the auto row has nothing in fields 9 or 10 and gets unlinked.
						TerminalLoss = TerminalLoss + AllocationSlip.R[7];
						Recapture	= Recapture + AllocationSlip.R[8];
						if ((AutoBusiness[9] != 0) || (AutoBusiness[10] != 0))
						{
							// The personal summary row comes from CreateLink. The co-owner row is
							// found by its existing link or inserted at the smaller of the
							// personal row's SlipNo and the group count, so the index never passes
							// the end of the group.
							TSingleGroup PersonalSummarySlip = T1TaxUtil.CreateLink(AutoBusiness, CCASummary);
							//
							TSingleGroup BusinessSummarySlip;
							if (ucCCASummary != null)
							{
								BusinessSummarySlip = AutoBusiness.FindLinkSingle(ucCCASummary);
								if (BusinessSummarySlip == null)
								{
									X = MathUtil.IFindMin(((TSingleGroup) PersonalSummarySlip).SlipNo, ucCCASummary.GroupCount);
									ucCCASummary.InsertGroup(X);
									BusinessSummarySlip = (TSingleGroup) ucCCASummary[X];
									AutoBusiness.AddLink(BusinessSummarySlip);
								}
							}
							else
							{
								BusinessSummarySlip = null;
							}
							//
							StructUtil.Spouse2Values(PersonalSummarySlip, BusinessSummarySlip, 0, AutoBusiness[0]);
							StructUtil.Spouse2Values(PersonalSummarySlip, BusinessSummarySlip, 2, MathUtil.CFindPos(AutoBusiness[2] - AutoBusiness[14]));
							for (J = 3; J <= 8; J++)
							{
								StructUtil.Spouse2Values(PersonalSummarySlip, BusinessSummarySlip, J, AutoBusiness[J]);
							}
							// Column 1 is CDollar(field 9 × ratio) × allocation % / 100. For
							// example, 1,000 at ratio 0.8 and 50% gives 800 × 50 / 100 = 400.
							// Column 2 is field 2 minus field 14 after CFindPos.
							StructUtil.Spouse2Values(PersonalSummarySlip, BusinessSummarySlip, 1, MathUtil.CDollar(AutoBusiness[9] * (decimal) BusinessRatio) * AllocationSlip[0] / 100);
							StructUtil.Spouse2Values(PersonalSummarySlip, BusinessSummarySlip, 10, AutoBusiness[10]);
							StructUtil.Spouse2Bytes(PersonalSummarySlip, BusinessSummarySlip, 0, 0);
						}
						else
						{
							// If fields 9 and 10 are both zero, any existing links from either
							// summary to this auto's CCA group are removed so a stale row does not
							// stay linked.
							TSingleGroup PersonalSummary = AutoBusiness.FindLinkSingle(CCASummary);
							if (PersonalSummary != null)
							{
								PersonalSummary.RemoveLink(AutoCCAGroup[I]);
							}
							if (ucCCASummary != null)
							{
								TSingleGroup BusinessSummary = AutoBusiness.FindLinkSingle(ucCCASummary);
								if (BusinessSummary != null)
								{
									BusinessSummary.RemoveLink(AutoCCAGroup[I]);
								}
							}
						}
					}
					else
					{
						// A zero or negative allocation percentage, or B[0] not equal to 1, also
						// removes both links.
						TSingleGroup AutoBusiness = AutoCCAGroup[I][0];
						TSingleGroup PersonalSummary = AutoBusiness.FindLinkSingle(CCASummary);
						if (PersonalSummary != null)
						{
							PersonalSummary.RemoveLink(AutoCCAGroup[I]);
						}
						if (ucCCASummary != null)
						{
							TSingleGroup BusinessSummary = AutoBusiness.FindLinkSingle(ucCCASummary);
							if (BusinessSummary != null)
							{
								BusinessSummary.RemoveLink(AutoCCAGroup[I]);
							}
						}
					}
				}
				else
				{
					// When no allocation slip is found, both summaries are unlinked in the same
					// way.
					TSingleGroup AutoBusiness = AutoCCAGroup[I][0];
					TSingleGroup PersonalSummary = AutoBusiness.FindLinkSingle(CCASummary);
					if (PersonalSummary != null)
					{
						PersonalSummary.RemoveLink(AutoCCAGroup[I]);
					}
					if (ucCCASummary != null)
					{
						TSingleGroup BusinessSummary = AutoBusiness.FindLinkSingle(ucCCASummary);
						if (BusinessSummary != null)
						{
							BusinessSummary.RemoveLink(AutoCCAGroup[I]);
						}
					}
				}
			}
		}
		#endregion
	}
}
