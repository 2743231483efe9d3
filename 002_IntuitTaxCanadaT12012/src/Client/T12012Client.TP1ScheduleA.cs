/*
 * Fills TP1 schedule data for a client and, where present, a spouse by copying and deriving values
 * between field groups of T12012Client. DoScheduleA is the entry point for the dependant tables.
 * It first mirrors support percentages between the two returns. Then, for each of four tables
 * (minors, over-18 transfers, other dependants and section D), it runs a two-pass sync: rows whose
 * linked dependant no longer qualifies are dropped, and rows for qualifying dependants are created
 * or refreshed using the matching validity predicate. DoScheduleATotals then sums those tables
 * into TP1ScheduleA and sets printing flags, so it must run after DoScheduleA. Most entry points
 * do nothing unless TP1LicenceB on TP1Calc is positive.
 */
using System;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		#region Sub CalcTP10298ND
		/// <summary>
		/// Builds TP10298ND from the client's info and TP1 values and writes the result to TP1
		/// FedLowIncomeTaxRebate. SchedIncomeThresholdAmt, CFederalIncomeAmount, PreResNetIncome
		/// and NonResidence are read from TP10298ND as they stand, since nothing here sets them.
		/// </summary>
		public static void CalcTP10298ND(T12012Client T1Client)
		{
			if (T1Client.TP1Calc.B[ (int) T12012Client.TP1CalcFields.TP1LicenceB ] > 0) //-	User-specific T1Client.TP1!License = True Else Exit Sub 
			{
				
				// Header fields come from T1Info; the address is built by GetClientAddress, called
				// with false.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.TaxYear ] = TaxConstants.TaxYear;
				T1Client.TP10298ND.S[ (int) T12012Client.TP10298NDFields.FirstNameS ] = T1Client.T1Info.S[ (int) T12012Client.T1InfoFields.Name1S ];
				T1Client.TP10298ND.S[ (int) T12012Client.TP10298NDFields.LastNameS ] = T1Client.T1Info.S[ (int) T12012Client.T1InfoFields.SurnameS ];
				T1Client.TP10298ND.S[ (int) T12012Client.TP10298NDFields.SINS ] = T1Client.T1Info.S[ (int) T12012Client.T1InfoFields.SINS ];
				T1Client.TP10298ND.S[ (int) T12012Client.TP10298NDFields.Address ] = GetClientAddress(T1Client, false);				
				T1Client.TP10298ND.S[ (int) T12012Client.TP10298NDFields.PostalCode ] = T1Client.T1Info.S[ (int) T12012Client.T1InfoFields.PostalCodeS ]; 
				
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ExcessFederalFoodAmount ] = T1Client.TP1[ (int) T12012Client.TP1Fields.ExcessFederalFoodAmountP ];
				// Sums the TP1 fields numbered 49, 101, 107 and 111. Twenty percent of that sum is
				// the adjustment taken from the food amount: a sum of 1000 gives 200, and a food
				// amount of 500 then leaves 500 - 200 = 300 before CFindPos.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ExcessAlbertaEnergySolutionAmount ] = T1Client.TP1.NCSum(49, 101, 107, 111); 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.PreResEnergyDividentAdj ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ExcessAlbertaEnergySolutionAmount ] * 0.2m); 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.RemainingCreditAmount ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ExcessFederalFoodAmount ] - T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.PreResEnergyDividentAdj ]); 
		
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Percentage1 ] = 40m; 
				// Forty percent of the schedule threshold amount, e.g. 5000 × 40 / 100 = 2000
				// before CDollar.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CalculatedIncomeThresholdAmount ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.SchedIncomeThresholdAmt ] * T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Percentage1 ] /   100m); 
				
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.PreRESIncomeThresholdAmt ] = 8000m; 
				// 8000 less the federal income amount, e.g. 8000 - 6500 = 1500. CFindMinList then
				// weighs this against the 40 percent figure, giving 1500 in this example.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ResidencyIncomeThresholdAmount ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.PreRESIncomeThresholdAmt ] - T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CFederalIncomeAmount ]); 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.AbalebleCreditPreRes ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMinList(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CalculatedIncomeThresholdAmount ], T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ResidencyIncomeThresholdAmount ]); 

				// ProvIncome carries the schedule threshold amount only when NonResidence is 1.
				// Any other value leaves it at 0, so CalculatedIncome below is 0 as well.
				if (T1Client.TP10298ND.B[ (int) T12012Client.TP10298NDFields.NonResidence ] == 1) 
				{
					T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ProvIncome ] = T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.SchedIncomeThresholdAmt ]; 
				} 
				else 
				{
					T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ProvIncome ] = 0; 
				} 

				if (T1Client.TP10298ND.B[ (int) T12012Client.TP10298NDFields.NonResidence ] == 0 && T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ProvIncome ] > 0) 
				{
					T1Client.AddAudit2( T12012Main.adTP7761ndCumulativeAmoutEntitled, T1Client.TP10298ND, default(OFDType), (int) T12012Client.TP10298NDFields.ProvIncome );
				} 
				
				// The second 40 percent applies to ProvIncome, e.g. 3000 × 40 / 100 = 1200.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Percentage2 ] = 40m; 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CalculatedIncome ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ProvIncome ] * T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Percentage2 ] / 100m); 
		
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Line52SchedIncomeThresholdAmt ] = 10000m; 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CProvIncome ] = T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.AbalebleCreditPreRes ]; 

				// CProvIncome repeats AbalebleCreditPreRes, so ResidencyIncome is PreResNetIncome
				// plus that credit: 7000 + 1500 = 8500, which makes Less 10000 - 8500 = 1500.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ResidencyIncome ] = T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.PreResNetIncome ] + T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CProvIncome ]; 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Less ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Line52SchedIncomeThresholdAmt ] - T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.ResidencyIncome ]); 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.LesserAmount ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMinList(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CalculatedIncome ], T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.Less ]); 
				// Adds the pre-residence credit to the lesser figure, e.g. 1500 + 1200 = 2700.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CalculatedIncomeThresholdAmount2 ] = T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.AbalebleCreditPreRes ] + T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.LesserAmount ]; 
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.MaxCeiling ] = 3000m; 
				// CFindMinList picks among the remaining credit, the combined threshold and the
				// 3000 ceiling. With 300, 2700 and 3000 the rebate is 300.
				T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.LowerAmount ] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMinList(T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.RemainingCreditAmount ], T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.CalculatedIncomeThresholdAmount2 ], T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.MaxCeiling ]); 
				T1Client.TP1[ (int) T12012Client.TP1Fields.FedLowIncomeTaxRebate ] = T1Client.TP10298ND[ (int) T12012Client.TP10298NDFields.LowerAmount ]; 
			} 
		}		
		#endregion

		#region Function CalcTP1ScheduleC_ScheduleCPartELimit
		/// <summary>
		/// Maps the T778 activity flags to a code from 1 to 6. Flags are tested in a fixed order
		/// and the first one equal to 1 wins, so with both HockeyB and ActorsB set the result is 1.
		/// LanguageCampB and ArtsCampB share code 6, and 0 means no flag is set.
		/// </summary>
		public static int CalcTP1ScheduleC_ScheduleCPartELimit(TSingleGroup T778Group) 
		{
			int intReturnValue ;
			if (T778Group.B[ (int) T12012Client.T778Fields.HockeyB ] == 1) 
			{
				intReturnValue = 1;
			} 
			else if (T778Group.B[ (int) T12012Client.T778Fields.FigureSkatingB ] == 1) 
			{
				intReturnValue = 2;
			} 
			else if (T778Group.B[ (int) T12012Client.T778Fields.ActorsB ] == 1) 
			{
				intReturnValue = 3;
			} 
			else if (T778Group.B[ (int) T12012Client.T778Fields.ActiveSportCampB ] == 1) 
			{
				intReturnValue = 4;
			} 
			else if (T778Group.B[ (int) T12012Client.T778Fields.PerformingArtsB ] == 1) 
			{
				intReturnValue = 5;
			} 
			else if (T778Group.B[ (int) T12012Client.T778Fields.LanguageCampB ] == 1 || T778Group.B[ (int) T12012Client.T778Fields.ArtsCampB ] == 1) 
			{
				intReturnValue = 6;
			} 
			else 
			{
				intReturnValue = 0;
			} 

			return intReturnValue;
		}
		#endregion
		
		#region Sub PaySpousesDrugPlanPremium
		/// <summary>
		/// Keeps the spouse drug premium flags consistent between two returns:
		/// PaysSpouseDrugPremiumB = 1 on one side pairs with DrugPremiumPaidBySpouseB = 20 on the
		/// other. It runs only when a spouse exists and both returns hold the TP1 licence.
		/// </summary>
		public static void PaySpousesDrugPlanPremium(T12012Client T1CLient, T12012Client T1Spouse) 
		{
			if (T1CLient.TP1Calc.B[ (int) T12012Client.TP1CalcFields.TP1LicenceB ] > 0 && T1Spouse != null && T1Spouse.TP1License && T1Spouse.TP1Calc.B[ (int) T12012Client.TP1CalcFields.TP1LicenceB ] > 0)
			{
				TSingleGroup clientInfo = T1CLient.T1Info;
				TSingleGroup spouseInfo = T1Spouse.T1Info;
				int paysSpouse = (int) T12012Client.T1InfoFields.PaysSpouseDrugPremiumB;
				int paidBySpouse = (int) T12012Client.T1InfoFields.DrugPremiumPaidBySpouseB;

				// Bit 64 of the BF flags on either field decides which side was edited. The
				// client's fields are checked first, so the spouse branch runs only when neither
				// client field has that bit.
				if (((int) clientInfo.BF[paysSpouse] & 64) == 64 || ((int) clientInfo.BF[paidBySpouse] & 64) == 64)
				{
					if (((int) clientInfo.BF[paysSpouse] & 64) == 64)
					{
						// When the client pays, the client's paid-by flag is cleared and the
						// spouse is marked as paid by the client with 20. The spouse's own pays
						// flag is cleared so the two cannot both pay.
						if (clientInfo.B[paysSpouse] == 1)
						{
							clientInfo.B[paidBySpouse] = 0;
							spouseInfo.B[paidBySpouse] = 20;
							spouseInfo.B[paysSpouse] = 0;
						}
						else if (spouseInfo.PeekB(paidBySpouse) == 20)
						{
							spouseInfo.B[paidBySpouse] = 0;
						}
					}
					// Both client blocks can run in one call, and the second sees what the first
					// just wrote. For example, after the client pays, the client's paid-by is 0,
					// so this block only clears the spouse's pays flag, which is already 0.
					if (((int) clientInfo.BF[paidBySpouse] & 64) == 64)
					{
						if (clientInfo.B[paidBySpouse] == 20)
						{
							clientInfo.B[paysSpouse] = 0;
							spouseInfo.B[paidBySpouse] = 0;
							spouseInfo.B[paysSpouse] = 1;
						}
						else if (spouseInfo.PeekB(paysSpouse) == 1)
						{
							spouseInfo.B[paysSpouse] = 0;
						}
					}
				}
				else if (((int) spouseInfo.BF[paysSpouse] & 64) == 64 || ((int) spouseInfo.BF[paidBySpouse] & 64) == 64)
				{
					if (((int) spouseInfo.BF[paysSpouse] & 64) == 64)
					{
						if (spouseInfo.B[paysSpouse] == 1)
						{
							spouseInfo.B[paidBySpouse] = 0;
							clientInfo.B[paidBySpouse] = 20;
							clientInfo.B[paysSpouse] = 0;
						}
						else if (clientInfo.PeekB(paidBySpouse) == 20)
						{
							clientInfo.B[paidBySpouse] = 0;
						}
					}
					if (((int) spouseInfo.BF[paidBySpouse] & 64) == 64)
					{
						if (spouseInfo.B[paidBySpouse] == 20)
						{
							spouseInfo.B[paysSpouse] = 0;
							clientInfo.B[paidBySpouse] = 0;
							clientInfo.B[paysSpouse] = 1;
						}
						else if (clientInfo.PeekB(paysSpouse) == 1)
						{
							clientInfo.B[paysSpouse] = 0;
						}
					}
				}
			}
		}		

		#endregion
		
		#region Function ScheduleAUnder18InPostSecondary_TP1APartAValidDep

		/// <summary>
		/// Qualifies a dependant for the under-18 table when all of these hold: the relationship is
		/// in the listed set, FindAge at year end is below 18, the dependant was born no later than
		/// year end, the support percentage is above 0, and SPSchoolMinorP exceeds 80 percent of
		/// the remaining income. For example, fields 10 to 24 summing to 5000 less 1000 earned
		/// after secondary schooling gives 4000 × 0.8 = 3200, so SPSchoolMinorP must exceed 3200.
		/// </summary>
		public static bool ScheduleAUnder18InPostSecondary_TP1APartAValidDep(TSingleGroup dependant)
		{
			return  (SetUtil.IsIn((TDependantType) dependant.B[ (int) T12012Client.T1DependantFields.Relationship ], new TDependantType[] {TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild, TDependantType.dtBrother, TDependantType.dtSister, TDependantType.dtNephew, TDependantType.dtNiece, TDependantType.dtSonInLaw, TDependantType.dtDaughterInLaw})) && 
				MathUtil.FindAge(TaxConstants.EndOfTaxYear, dependant[ (int) T12012Client.T1DependantFields.BirthDateD ], 18) < 18 && 
				dependant[ (int) T12012Client.T1DependantFields.BirthDateD ] <= TaxConstants.EndOfTaxYear && 
				dependant[ (int) T12012Client.T1DependantFields.SPSchoolMinorP ] > 
				MathUtil.CDollar(MathUtil.CFindPos(dependant.NCSum(10, 24) - dependant[ (int) T12012Client.T1DependantFields.NPEarnedAfterSecondarySchooling ]) 
				* 0.8M) && 
				dependant[ (int) T12012Client.T1DependantFields.CBSupportPercentage ] > 0;
		}		
				
		#endregion
		
		#region Sub ScheduleAUnder18InPostSecondary

 
		/// <summary>
		/// Syncs TP1SAMinorDepenTable with the dependant table in two passes; DoScheduleA runs it
		/// once for each return.
		/// </summary>
		public static void ScheduleAUnder18InPostSecondary(T12012Client T1Client)
		{
			TSingleGroup dependant;
			int i;

			// Walks backwards because DeleteGroup removes the row at i, and a forward walk would
			// skip the row that moves into its place. A row is deleted when its linked dependant
			// fails the check, or when it has no link and ModifiedFlagB is 1; unlinked rows with
			// the flag at 0 stay.
			for (i = T1Client.TP1SAMinorDepenTable.GroupCount - 1; i >= 0; i--) 
			{
				TSingleGroup aMinor = T1Client.TP1SAMinorDepenTable[i];
				// A null here means the row has no linked dependant, which the condition below
				// handles separately from a failed check.
				dependant = aMinor.FindLinkSingle(T1Client.T1DependantTable);
				if ((dependant != null && !ScheduleAUnder18InPostSecondary_TP1APartAValidDep(dependant)) || (dependant == null && aMinor.PeekB( (int) T12012Client.TPASAMinorDepenFields.ModifiedFlagB ) == 1))
				{
					T1Client.TP1SAMinorDepenTable.DeleteGroup(i);
				}
			}
			for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++) 
			{
				dependant = T1Client.T1DependantTable[i];
				TSingleGroup aMinor = null;

				if (ScheduleAUnder18InPostSecondary_TP1APartAValidDep(dependant)) 
				{
					// A qualifying dependant reuses its already linked row if there is one.
					// Otherwise it takes the first row with no link, which is cleared and relinked
					// so whatever it held is lost. Failing both, a new row is created while the
					// table has fewer than 6; a qualifying dependant beyond that limit gets no
					// row.
					aMinor = dependant.FindLinkSingle(T1Client.TP1SAMinorDepenTable);
					if (aMinor == null) 
					{
						for (int k = 0; k < T1Client.TP1SAMinorDepenTable.GroupCount; k++) 
						{
							if (T1Client.TP1SAMinorDepenTable[k].FindLinkSingle(T1Client.T1DependantTable) == null) 
							{
								aMinor = T1Client.TP1SAMinorDepenTable[k];
								aMinor.Clear();
								aMinor.AddLink(dependant);
								break;
							}
						}
					}
					if (aMinor == null && T1Client.TP1SAMinorDepenTable.GroupCount < 6) 
					{
						aMinor = T1TaxUtil.CreateLink(dependant, T1Client.TP1SAMinorDepenTable);
					}
				}
				if (aMinor != null) 
				{
					// ModifiedFlagB = 1 marks the row as generated here, so the delete pass can
					// drop it once its link is gone.
					aMinor.B[ (int) T12012Client.TPASAMinorDepenFields.ModifiedFlagB ] = 1;
					aMinor.S[ (int) T12012Client.TPASAMinorDepenFields.FirstNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.FirstNameS ];
					aMinor.S[ (int) T12012Client.TPASAMinorDepenFields.LastNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.LastNameS ];
					aMinor.S[ (int) T12012Client.TPASAMinorDepenFields.SINS ] = dependant.S[ (int) T12012Client.T1DependantFields.SINS ];
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.DateOfBirthD ] = dependant[ (int) T12012Client.T1DependantFields.BirthDateD ];
					aMinor.B[ (int) T12012Client.TPASAMinorDepenFields.OtherTypeB ] = dependant.B[ (int) T12012Client.T1DependantFields.Relationship ];
					// Tuition is capped at TP1ScheduleAMinorDependantMax through CFindMin.
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.ElibibleTuitionAmountP ] = MathUtil.CFindMin(dependant[ (int) T12012Client.T1DependantFields.SPSchoolMinorP ], TaxConstants.TP1ScheduleAMinorDependantMax);
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.ExceptionalCarePaymentP ] = dependant[ (int) T12012Client.T1DependantFields.CostsP ];
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.AmountEarnedP ] = dependant[ (int) T12012Client.T1DependantFields.IncomeP ];
					// AmountEarned2P sums row fields 2 to 4, which include the costs and income
					// just copied, so those two assignments must come first.
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.AmountEarned2P ] = aMinor.NCSum(2, 4);
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.ChildCarePaymentP ] = dependant[ (int) T12012Client.T1DependantFields.NPEarnedAfterSecondarySchooling ];
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.AmountDiffP ] = MathUtil.CFindPos(aMinor[ (int) T12012Client.TPASAMinorDepenFields.AmountEarned2P ] - aMinor[ (int) T12012Client.TPASAMinorDepenFields.ChildCarePaymentP ]);
					// The PartA rate applies to earnings above the post-secondary amount. The
					// remaining tuition is then scaled by the support percentage: 4000 tuition
					// less 1000 at 50 percent gives 3000 × 0.5 = 1500 before CDollar.
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.Number45P ] = MathUtil.CDollar(aMinor[ (int) T12012Client.TPASAMinorDepenFields.AmountDiffP ] * TaxConstants.TP1ScheduleAPartARate);
					aMinor[ (int) T12012Client.TPASAMinorDepenFields.Number46P ] = MathUtil.CDollar(MathUtil.CFindPos(aMinor[ (int) T12012Client.TPASAMinorDepenFields.ElibibleTuitionAmountP ] - aMinor[ (int) T12012Client.TPASAMinorDepenFields.Number45P ]) 
						* (dependant[ (int) T12012Client.T1DependantFields.CBSupportPercentage ] / 100M));
					// Recipient is looked up in EDIRelation by the relationship code stored in
					// OtherTypeB above.
					aMinor.B[ (int) T12012Client.TPASAMinorDepenFields.Recipient ] = EDIRelation[aMinor.B[ (int) T12012Client.TPASAMinorDepenFields.OtherTypeB ]];
				}
			}
		}
		#endregion
		
		#region Function ScheduleAOver18InPostSecondary_TP1APartBValidDep
		/// <summary>
		/// Qualifies a dependant for the transfer table when FindAge, called with 17 as its third
		/// argument, gives at least 18 and CBTransferAmount is positive.
		/// </summary>
		public static bool ScheduleAOver18InPostSecondary_TP1APartBValidDep(TSingleGroup aDependant)
		{
			return MathUtil.FindAge(TaxConstants.EndOfTaxYear, aDependant[ (int) T12012Client.T1DependantFields.BirthDateD ], 17) >= 18 && aDependant[ (int) T12012Client.T1DependantFields.CBTransferAmount ] > 0;
		}
		
		#endregion
		
		#region Sub ScheduleAOver18InPostSecondary
		
		/// <summary>
		/// Uses the same two-pass sync and six-row limit as the minor table, applied to
		/// TP1SATransferTable. Only names, SIN, birth date, relationship and the transfer amount
		/// are copied.
		/// </summary>
		public static void ScheduleAOver18InPostSecondary(T12012Client T1Client)
		{
			TSingleGroup dependant;
			int i;

			for (i = T1Client.TP1SATransferTable.GroupCount - 1; i >= 0; i--) 
			{
				TSingleGroup aTransfer = T1Client.TP1SATransferTable[i];
				dependant = aTransfer.FindLinkSingle(T1Client.T1DependantTable);
				if ((dependant != null && !ScheduleAOver18InPostSecondary_TP1APartBValidDep(dependant)) 
					|| (dependant == null && aTransfer.PeekB( (int) T12012Client.TP1SATransferTableFields.ModifiedFlagB ) == 1)) 
				{
					T1Client.TP1SATransferTable.DeleteGroup(i);
				}
			}
			for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++) 
			{
				dependant = T1Client.T1DependantTable[i];
				TSingleGroup aTransfer = null;

				if (ScheduleAOver18InPostSecondary_TP1APartBValidDep(dependant)) 
				{
					aTransfer = dependant.FindLinkSingle(T1Client.TP1SATransferTable);
					if (aTransfer == null) 
					{
						for (int k = 0; k < T1Client.TP1SATransferTable.GroupCount; k++) 
						{
							if (T1Client.TP1SATransferTable[k].FindLinkSingle(T1Client.T1DependantTable) == null) 
							{
								aTransfer = T1Client.TP1SATransferTable[k];
								aTransfer.Clear();
								aTransfer.AddLink(dependant);
								break;
							}
						}
					}
					if (aTransfer == null && T1Client.TP1SATransferTable.GroupCount < 6) 
					{
						aTransfer = T1TaxUtil.CreateLink(dependant, T1Client.TP1SATransferTable);
					}
				}
				if (aTransfer != null) 
				{
					// Marks the row as generated so the delete pass removes it if its link
					// disappears.
					aTransfer.B[ (int) T12012Client.TP1SATransferTableFields.ModifiedFlagB ] = 1;
					aTransfer.S[ (int) T12012Client.TP1SATransferTableFields.FirstNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.FirstNameS ];
					aTransfer.S[ (int) T12012Client.TP1SATransferTableFields.LastNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.LastNameS ];
					aTransfer.S[ (int) T12012Client.TP1SATransferTableFields.SINS ] = dependant.S[ (int) T12012Client.T1DependantFields.SINS ];
					aTransfer[ (int) T12012Client.TP1SATransferTableFields.DateOfBirthD ] = dependant[ (int) T12012Client.T1DependantFields.BirthDateD ];
					aTransfer.B[ (int) T12012Client.TP1SATransferTableFields.OtherTypeB ] = dependant.B[ (int) T12012Client.T1DependantFields.Relationship ];
					aTransfer[ (int) T12012Client.TP1SATransferTableFields.NamountTransferredP ] = dependant[ (int) T12012Client.T1DependantFields.CBTransferAmount ];
					aTransfer.B[ (int) T12012Client.TP1SATransferTableFields.Recipient ] = EDIRelation[aTransfer.B[ (int) T12012Client.TP1SATransferTableFields.OtherTypeB ]];
				}
			}
		}		

		#endregion
		
		#region Function ScheduleATuitionTransfer_IsTP1APartDValidDep
		/// <summary>
		/// Any dependant with a positive GrandparentAmountP qualifies for section D.
		/// </summary>
		public static bool ScheduleATuitionTransfer_IsTP1APartDValidDep(TSingleGroup aDependant)
		{
			return aDependant[ (int) T12012Client.T1DependantFields.GrandparentAmountP ] > 0;
		}
		#endregion
		
		#region Sub ScheduleATuitionTransfer
		
		public static void ScheduleATuitionTransfer(T12012Client T1Client)
		{

			TSingleGroup dependant;
			int i;

			for (i = T1Client.TP1SASectionDTable.GroupCount - 1; i >= 0; i--) 
			{
				TSingleGroup aSchool = T1Client.TP1SASectionDTable[i];
				dependant = aSchool.FindLinkSingle(T1Client.T1DependantTable);
				// This table has no ModifiedFlagB; instead, an unlinked row is dropped when its
				// Recipient peeks as 0.
				if ((dependant != null && !ScheduleATuitionTransfer_IsTP1APartDValidDep(dependant)) || (dependant == null && aSchool.PeekB( (int) T12012Client.TP1SASectionDTableFields.Recipient ) == 0)) 
				{
					T1Client.TP1SASectionDTable.DeleteGroup(i);
				}
			}
			for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++) 
			{
				dependant = T1Client.T1DependantTable[i];
				TSingleGroup aSchool = null;

				if (ScheduleATuitionTransfer_IsTP1APartDValidDep(dependant)) 
				{
					aSchool = dependant.FindLinkSingle(T1Client.TP1SASectionDTable);
					if (aSchool == null) 
					{
						for (int k = 0; k < T1Client.TP1SASectionDTable.GroupCount; k++) 
						{
							if (T1Client.TP1SASectionDTable[k].FindLinkSingle(T1Client.T1DependantTable) == null) 
							{
								aSchool = T1Client.TP1SASectionDTable[k];
								aSchool.Clear();
								aSchool.AddLink(dependant);
								break;
							}
						}
					}
					// Same limit of six rows as the other tables.
					if (aSchool == null && T1Client.TP1SASectionDTable.GroupCount < 6) 
					{
						aSchool = T1TaxUtil.CreateLink(dependant, T1Client.TP1SASectionDTable);
					}
				}
				if (aSchool != null) 
				{
					aSchool.S[ (int) T12012Client.TP1SASectionDTableFields.FirstNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.FirstNameS ];
					aSchool.S[ (int) T12012Client.TP1SASectionDTableFields.LastNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.LastNameS ];
					aSchool.S[ (int) T12012Client.TP1SASectionDTableFields.SINS ] = dependant.S[ (int) T12012Client.T1DependantFields.SINS ];
					aSchool[ (int) T12012Client.TP1SASectionDTableFields.DateOfBirthD ] = dependant[ (int) T12012Client.T1DependantFields.BirthDateD ];
					aSchool.B[ (int) T12012Client.TP1SASectionDTableFields.OtherTypeB ] = dependant.B[ (int) T12012Client.T1DependantFields.Relationship ];
					aSchool[ (int) T12012Client.TP1SASectionDTableFields.AmountTransferredP ] = dependant[ (int) T12012Client.T1DependantFields.GrandparentAmountP ];
					aSchool.B[ (int) T12012Client.TP1SASectionDTableFields.Recipient ] = EDIRelation[aSchool.B[ (int) T12012Client.TP1SASectionDTableFields.OtherTypeB ]];
				}
			}		
		}
		#endregion
		
		#region Function CalcScheduleAPercentage
		/// <summary>
		/// Makes the two returns' CBSupportPercentage values add up to 100 for each dependant. If
		/// bit 64 is set in the combined Changes of the spouse's dependant table, dependant group
		/// or child care table, the spouse is the source; otherwise the client is. T1Spouse must
		/// not be null, and DoScheduleA checks this before calling.
		/// </summary>
		public static void CalcScheduleAPercentage(T12012Client T1Client, T12012Client T1Spouse)
		{
			T12012Client changedEntity, unchangedEntity;


			if (((int) (T1Spouse.T1DependantTable.Changes | T1Spouse.T1Dependant.Changes | T1Spouse.T1ChildCareExpenseTable.Changes) & 64) != 0) 
			{
				changedEntity = T1Spouse;
				unchangedEntity = T1Client;
			} 
			else 
			{
				changedEntity = T1Client;
				unchangedEntity = T1Spouse;
			}

			// Rows are paired by position, so dependant i on one return is taken as dependant i on
			// the other. The target is 100 less the source, held at no less than 0 by CFindMax: 70
			// gives 30 and 120 gives 0.
			for (int i = 0; i < changedEntity.T1DependantTable.GroupCount; i++) 
			{
				TSingleGroup dependant1 = changedEntity.T1DependantTable[i];
				TSingleGroup dependant2 = unchangedEntity.T1DependantTable[i];
				if (dependant2.PeekR( (int) T12012Client.T1DependantFields.CBSupportPercentage ) !=
					MathUtil.CFindMax(100 - dependant1[ (int) T12012Client.T1DependantFields.CBSupportPercentage ], 0)) 
				{
					// The target is written only when the peeked value differs, through
					// InitializeValues on a ValueRef to the field.
					StructUtil.InitializeValues(MathUtil.CFindMax(100 - 
						dependant1[ (int) T12012Client.T1DependantFields.CBSupportPercentage ], 0), StructUtil.ValueRef(dependant2, ( int) T12012Client.T1DependantFields.CBSupportPercentage));
				}
			}
		}		

		#endregion
		
		#region Function ScheduleAOtherDependants_TP1APartCValidDep
		/// <summary>
		/// Qualifies a dependant for the other-dependants table. Reduction is set even when the
		/// result is false: it is a monthly base amount times FindMonth of the birth date when
		/// FindAge with 0 gives exactly 18, else 0. The dependant qualifies when FindAge with 17 is
		/// at least 18, the PartC-rate share of earnings plus Reduction stays below the base
		/// amount, the support percentage is positive, IsEmptyIncludes holds for fields 49 and 52,
		/// and LivedWithYouB is 1.
		/// </summary>
		public static bool ScheduleAOtherDependants_TP1APartCValidDep(TSingleGroup aDependant, ref decimal Reduction)
		{
			if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, aDependant[ (int) T12012Client.T1DependantFields.BirthDateD ], 0) == decimal.Parse("18")) 
			{
				Reduction = MathUtil.CDollar(TaxConstants.TP1ScheduleAOtherDependantsBaseAmountMonthly 
					* MathUtil.FindMonth(aDependant[ (int) T12012Client.T1DependantFields.BirthDateD ]));
			} 
			else 
			{
				Reduction = 0;
			} 

			return MathUtil.FindAge(TaxConstants.EndOfTaxYear, aDependant[ (int) T12012Client.T1DependantFields.BirthDateD ], 17) >= 18 && 
				MathUtil.CDollar(MathUtil.CFindPos(aDependant.NCSum(10, 24) - 
				aDependant[ (int) T12012Client.T1DependantFields.NPEarnedAfterSecondarySchooling ]) * TaxConstants.TP1ScheduleAPartCRate) + Reduction < 
				TaxConstants.TP1ScheduleAOtherDependantsBaseAmount && 
				aDependant[ (int) T12012Client.T1DependantFields.CBSupportPercentage ] > 0 && 
				aDependant.IsEmptyIncludes(new int[] {49, 52}, new int[0], new int[0]) && 
				aDependant.B[ (int) T12012Client.T1DependantFields.LivedWithYouB ] == 1;
		}
		#endregion 
		
		#region Sub ScheduleAOtherDependants
		
		/// <summary>
		/// Uses the same two-pass sync and six-row limit as the minor table, for TP1SAOtherTable.
		/// </summary>
		public static void ScheduleAOtherDependants(T12012Client T1Client)
		{
			TSingleGroup dependant;
			int i;
			decimal reduction;

			// reduction is shared by every check. The fill step uses the value left by the
			// validity check made for the same dependant just before it, so each row gets that
			// dependant's own reduction.
			reduction = 0;
			for (i = T1Client.TP1SAOtherTable.GroupCount - 1; i >= 0; i--) 
			{
				TSingleGroup aDependant = T1Client.TP1SAOtherTable[i];
				dependant = aDependant.FindLinkSingle(T1Client.T1DependantTable);
				if ((dependant != null && !ScheduleAOtherDependants_TP1APartCValidDep(dependant, ref reduction)) || 
					(dependant == null && aDependant.PeekB( (int) T12012Client.TP1SAOtherTableFields.ModifiedFlagB ) == 1)) 
				{
					T1Client.TP1SAOtherTable.DeleteGroup(i);
				}
			}
			for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++) 
			{
				dependant = T1Client.T1DependantTable[i];
				TSingleGroup aDependant = null;

				if (ScheduleAOtherDependants_TP1APartCValidDep(dependant, ref reduction)) 
				{
					aDependant = dependant.FindLinkSingle(T1Client.TP1SAOtherTable);
					if (aDependant == null) 
					{
						for (int k = 0; k < T1Client.TP1SAOtherTable.GroupCount; k++) 
						{
							if (T1Client.TP1SAOtherTable[k].FindLinkSingle(T1Client.T1DependantTable) == null) 
							{
								aDependant = T1Client.TP1SAOtherTable[k];
								aDependant.Clear();
								aDependant.AddLink(dependant);
								break;
							}
						}
					}
					if (aDependant == null && T1Client.TP1SAOtherTable.GroupCount < 6) 
					{
						aDependant = T1TaxUtil.CreateLink(dependant, T1Client.TP1SAOtherTable);
					}
				}
				if (aDependant != null) 
				{
					aDependant.B[ (int) T12012Client.TP1SAOtherTableFields.ModifiedFlagB ] = 1;
					aDependant.S[ (int) T12012Client.TP1SAOtherTableFields.LastNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.LastNameS ];
					aDependant.S[ (int) T12012Client.TP1SAOtherTableFields.FirstNameS ] = dependant.S[ (int) T12012Client.T1DependantFields.FirstNameS ];
					aDependant.S[ (int) T12012Client.TP1SAOtherTableFields.SINS ] = dependant.S[ (int) T12012Client.T1DependantFields.SINS ];
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.DateOfBirthD ] = dependant[ (int) T12012Client.T1DependantFields.BirthDateD ];
					aDependant.B[ (int) T12012Client.TP1SAOtherTableFields.OtherTypeB ] = dependant.B[ (int) T12012Client.T1DependantFields.Relationship ];
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.Number47P ] = TaxConstants.TP1ScheduleAOtherDependantsBaseAmount;
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.Number422P ] = reduction;
					// Number47P holds the base and Number422P the reduction; their difference,
					// passed through CFindPos, is the amount before earnings are considered.
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.ScheduleAPartCRateP ] = MathUtil.CFindPos(aDependant[ (int) T12012Client.TP1SAOtherTableFields.Number47P ] - 
						aDependant[ (int) T12012Client.TP1SAOtherTableFields.Number422P ]);
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.SchoolFeesP ] = dependant[ (int) T12012Client.T1DependantFields.CostsP ];
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.AmountEarnedP ] = dependant[ (int) T12012Client.T1DependantFields.IncomeP ];
					// AmountEarned2P sums row fields 5 to 12, so the costs and income copied just
					// above must come first.
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.AmountEarned2P ] = aDependant.NCSum(5, 12);
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.CostsLessP ] = dependant[ (int) T12012Client.T1DependantFields.NPEarnedAfterSecondarySchooling ];
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.NetEarnedP ] = MathUtil.CFindPos(aDependant[ (int) T12012Client.TP1SAOtherTableFields.AmountEarned2P ] - 
						aDependant[ (int) T12012Client.TP1SAOtherTableFields.CostsLessP ]);
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.GiftedAmountP ] = MathUtil.CDollar(aDependant[ (int) T12012Client.TP1SAOtherTableFields.NetEarnedP ] * 
						TaxConstants.TP1ScheduleAPartCRate);
					// The final amount is the base after reduction, less the gifted share, scaled
					// by support percentage / 100 via CSafeDivide. For example, 2000 at 50 percent
					// gives 1000 before CDollar.
					aDependant[ (int) T12012Client.TP1SAOtherTableFields.Number413P ] = MathUtil.CDollar
						(MathUtil.CFindPos(aDependant[ (int) T12012Client.TP1SAOtherTableFields.ScheduleAPartCRateP ] - 
						aDependant[ (int) T12012Client.TP1SAOtherTableFields.GiftedAmountP ]) * MathUtil.CSafeDivide(dependant[ (int) T12012Client.T1DependantFields.CBSupportPercentage ], 100));
					aDependant.B[ (int) T12012Client.TP1SAOtherTableFields.Recipient ] = EDIRelation[aDependant.B[ (int) T12012Client.TP1SAOtherTableFields.OtherTypeB ]];

				}
			}

			// After CheckGroup on Number47P, each of the first three rows gets the base amount
			// wherever Number47P peeks as 0, including rows that no dependant filled.
			T1Client.TP1SAOtherTable.CheckGroup( (int) T12012Client.TP1SAOtherTableFields.Number47P );

			for (i = 0; i <= 2; i++) 
			{
				if (T1Client.TP1SAOtherTable[i].PeekR( (int) T12012Client.TP1SAOtherTableFields.Number47P ) == 0) 
				{
					T1Client.TP1SAOtherTable[i].R[ (int) T12012Client.TP1SAOtherTableFields.Number47P ] = TaxConstants.TP1ScheduleAOtherDependantsBaseAmount;
				}
			}

		}		
		#endregion
		
		#region Sub ScheduleATablesSIN

		/// <summary>
		/// Sets the SIN fields and their output flags on both returns' TP1ScheduleA. When both
		/// returns have a positive Number1, each return copies its own spouse SIN into
		/// ChildCareProviderSINS; Number0 and SchoolSINS follow the same rule.
		/// </summary>
		public static void ScheduleATablesSIN(T12012Client T1Client, T12012Client T1Spouse)
		{
			if (T1Client.TP1Calc.B[ (int) T12012Client.TP1CalcFields.TP1LicenceB ] > 0) //-	User-specific T1Client.TP1!License = True Else Exit Sub 
			{ 

				if (T1Spouse != null) 
				{
					if  ((T1Client.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number1 ] > 0) && (T1Spouse.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number1 ] > 0) )
					{ 
						T1Client.TP1ScheduleA.S[ (int) T12012Client.TP1ScheduleAFields.ChildCareProviderSINS ] = T1Client.T1Info.S[ (int) T12012Client.T1InfoFields.SpouseOrCommonLawSINS ];
						T1Spouse.TP1ScheduleA.S[ (int) T12012Client.TP1ScheduleAFields.ChildCareProviderSINS ] = T1Spouse.T1Info.S[ (int) T12012Client.T1InfoFields.SpouseOrCommonLawSINS ];
						// AND with -1 keeps every existing flag, and OR with 2 adds bit 2.
						T1Client.TP1ScheduleA.AndOrSF( (int) T12012Client.TP1ScheduleAFields.ChildCareProviderSINS, unchecked((FieldFlags) (-1)), (FieldFlags) 2); //tp1sa.Number45!Output = gbOMITOUT 
						T1Spouse.TP1ScheduleA.AndOrSF( (int)T12012Client.TP1ScheduleAFields.ChildCareProviderSINS, unchecked((FieldFlags) (-1)), (FieldFlags)2); // tp1sa.Number45!Output = gbOMITOUT 
					} 					
					else 
					{
						// AND with -4 (binary ...11111100) clears the two low flag bits, bit 2
						// included. The SIN text already stored is left in place.
						T1Client.TP1ScheduleA.AndOrSF( (int) T12012Client.TP1ScheduleAFields.ChildCareProviderSINS, unchecked((FieldFlags) (-4)), (FieldFlags) 0); //tp1sa.Number45!Output = gbOUTPUT 
						T1Spouse.TP1ScheduleA.AndOrSF( (int) T12012Client.TP1ScheduleAFields.ChildCareProviderSINS, unchecked((FieldFlags) (-4)), (FieldFlags) 0); //tp1sa.Number45!Output = gbOUTPUT 
					} 
					if  ((T1Client.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number0 ] > 0) && (T1Spouse.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number0 ] > 0) )
					{ 
						T1Client.TP1ScheduleA.S[ (int) T12012Client.TP1ScheduleAFields.SchoolSINS ] = T1Client.T1Info.S[ (int) T12012Client.T1InfoFields.SpouseOrCommonLawSINS ];
						T1Spouse.TP1ScheduleA.S[ (int) T12012Client.TP1ScheduleAFields.SchoolSINS ] = T1Spouse.T1Info.S[ (int) T12012Client.T1InfoFields.SpouseOrCommonLawSINS ];
						T1Client.TP1ScheduleA.AndOrSF( (int) T12012Client.TP1ScheduleAFields.SchoolSINS, unchecked((FieldFlags) (-1)), (FieldFlags) 2); //tp1sa.Number46!Output = gbOMITOUT 
						T1Spouse.TP1ScheduleA.AndOrSF( (int)T12012Client.TP1ScheduleAFields.SchoolSINS, unchecked((FieldFlags) (-1)), (FieldFlags)2); // tp1sa.Number46!Output = gbOMITOUT 
					} 					
					else 
					{
						T1Client.TP1ScheduleA.AndOrSF((int) T12012Client.TP1ScheduleAFields.SchoolSINS, unchecked((FieldFlags) (-4)), (FieldFlags) 0); //tp1sa.Number46!Output = gbOUTPUT 
						T1Spouse.TP1ScheduleA.AndOrSF((int) T12012Client.TP1ScheduleAFields.SchoolSINS, unchecked((FieldFlags) (-4)), (FieldFlags) 0); //tp1sa.Number46!Output = gbOUTPUT 
					}
				} 
				else 
				{
					// Without a spouse, only the client's flags are reset.
					T1Client.TP1ScheduleA.AndOrSF( (int) T12012Client.TP1ScheduleAFields.ChildCareProviderSINS, unchecked((FieldFlags) (-4)), (FieldFlags) 0); //tp1sa.Number45!Output = gbOUTPUT 
					T1Client.TP1ScheduleA.AndOrSF( (int) T12012Client.TP1ScheduleAFields.SchoolSINS, unchecked((FieldFlags) (-4)), (FieldFlags) 0); //tp1sa.Number46!Output = gbOUTPUT 
				} 
			} 

		}
		#endregion

		#region Sub DoScheduleA

		/// <summary>
		/// CalcScheduleAPercentage must run first, because the under-18 and other-dependant checks
		/// read CBSupportPercentage, which the mirroring step may have just changed. Each part then
		/// runs for the client and, when present, the spouse.
		/// </summary>
		public static void DoScheduleA(T12012Client T1Client, T12012Client T1Spouse)
		{

			if (T1Client.TP1Calc.B[ (int)T12012Client.TP1CalcFields.TP1LicenceB ] > 0) //-	User-specific T1Client.TP1!License = True Else Exit Sub 
			{ 
				if  (T1Spouse != null) //- If so, another T1, User-Specific, is required. 
				{ 
					CalcScheduleAPercentage(T1Client, T1Spouse); 
				} 
				ScheduleAUnder18InPostSecondary(T1Client); 
				if  (T1Spouse != null) //- If so, another T1, User-Specific, is required. 
				{ 
					ScheduleAUnder18InPostSecondary(T1Spouse); 
				} 
				ScheduleAOver18InPostSecondary(T1Client); 
				if  (T1Spouse != null) //- If so, another T1, User-Specific, is required. 
				{ 
					ScheduleAOver18InPostSecondary(T1Spouse); 
				} 
				ScheduleAOtherDependants(T1Client); 
				if  (T1Spouse != null) //- If so, another T1, User-Specific, is required. 
				{ 
					ScheduleAOtherDependants(T1Spouse); 
				} 
				ScheduleATuitionTransfer(T1Client); 
				if  (T1Spouse != null) //- If so, another T1, User-Specific, is required. 
				{ 
					ScheduleATuitionTransfer(T1Spouse); 
				} 
			} 

		}		
		#endregion
		
		#region Sub DoScheduleATotals
		/// <summary>
		/// Reads the four tables that DoScheduleA syncs, so it must run after that method.
		/// </summary>
		public static void DoScheduleATotals(T12012Client T1Client, bool Resident)
		{
			if (T1Client.TP1Calc.B[ (int) T12012Client.TP1CalcFields.TP1LicenceB ] > 0) //-	User-specific T1Client.TP1!License = True Else Exit Sub 
			{

				// Each total is SumSlips over one column of its table; the trailing comments name
				// the matching sums.
				T1Client.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number1 ] = 
					T1Client.TP1SAMinorDepenTable.SumSlips(8); //tp1ScheduleATable.Sum(8) 
				T1Client.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number2 ] = 
					T1Client.TP1SATransferTable.SumSlips(1); //tp1tsSchedAtSect.Sum(1) 
				T1Client.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.Number0 ] = 
					T1Client.TP1SAOtherTable.SumSlips(7); //tp1ScheduleAOtherDepsTable.Sum(7) 
				T1Client.TP1ScheduleA[ (int) T12012Client.TP1ScheduleAFields.ScheduleAPartDTotalTuition ] = 
					T1Client.TP1SASectionDTable.SumSlips(1); //tp1tsSchedDesSect.Sum(1) 
	
				// Each printing flag becomes 1 when its table holds more than 3 rows, so 4 rows
				// sets it and 3 do not. DependantFormNeededB is 1 when any of the four flags is 1.
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAMinorDepFormNeededB ] = 
					Convert.ToByte(T1Client.TP1SAMinorDepenTable.GroupCount > 3); //tp1ScheduleATable.Count > 3 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAPartBFormNeededB ] = 
					Convert.ToByte(T1Client.TP1SATransferTable.GroupCount > 3); //tp1tsSchedAtSect.Count > 3 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAPartCFormNeededB ] = 
					Convert.ToByte(T1Client.TP1SAOtherTable.GroupCount > 3); //tp1ScheduleAOtherDepsTable.Count > 3 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAPartDFormNeededB ] = 
					Convert.ToByte(T1Client.TP1SASectionDTable.GroupCount > 3); //tp1tsSchedDesSect.Count > 3 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.DependantFormNeededB ] = Convert.ToByte(
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAMinorDepFormNeededB ] == 1 || 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAPartBFormNeededB ] == 1 || 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAPartCFormNeededB ] == 1 || 
				T1Client.TP1SAPrinting.B[ (int) T12012Client.TP1SAPrintingFields.SchedAPartDFormNeededB ] == 1);

				// Only a resident return gets an AdjCntrToPublLPPGross amount; otherwise it is set
				// to 0.
				if  (Resident == true) //- T=Prov or Territory is Resident (Local Code Definition) 
				{
					// For a Declared or Assigned bankruptcy, TP1ScheduleA.Sum(0, 2) is scaled
					// first by MonthsInBenefitPeriod / DaysInYear and then by
					// PeriodNonBankruptDays / DaysInYear, with CDollar applied after each step.
					if  ((T1Client.Bankrupt.B[ (int) T12012Client.BankruptFields.StatusB ] == 
						((byte) BankruptStatus.Declared)) | 
						(T1Client.Bankrupt.B[ (int) T12012Client.BankruptFields.StatusB ] == 
						(byte) BankruptStatus.Assigned)) 
					{
						T1Client.TP1[ (int) T12012Client.TP1Fields.AdjCntrToPublLPPGross ] = 
							MathUtil.CDollar(MathUtil.CDollar(T1Client.TP1ScheduleA.Sum(0, 2) * 
							T1Client.T1Calc[ (int) T12012Client.T1CalcFields.MonthsInBenefitPeriod ] / TaxConstants.DaysInYear) * 
							T1Client.T1Calc[ (int) T12012Client.T1CalcFields.PeriodNonBankruptDays ] / TaxConstants.DaysInYear);
					} 
					else 
					{
						// Otherwise only the non-bankrupt share applies, e.g. 1200 × 183 / 365 ≈
						// 601.64 before CDollar.
						T1Client.TP1[ (int) T12012Client.TP1Fields.AdjCntrToPublLPPGross ] = 
							MathUtil.CDollar(T1Client.TP1ScheduleA.Sum(0, 2) * 
							T1Client.T1Calc[ (int) T12012Client.T1CalcFields.PeriodNonBankruptDays ] / TaxConstants.DaysInYear);
					} 
				} 
				else 
				{
					T1Client.TP1[ (int) T12012Client.TP1Fields.AdjCntrToPublLPPGross ] = 0;
				} 
			} 
		}

		#endregion
	}
}
