/*
 * Computes Nova Scotia provincial tax and non-refundable credits for a client and an optional
 * spouse. It also fills the sales-tax-credit income columns of a provincial group, works out the
 * equity tax credit form, and computes Prince Edward Island's base tax. CalcNSTax1 and CalcPETax1
 * copy taxable income, rebuild a children table from the dependants with PopulateChildrenTable,
 * count each child's eligible months, and then compute bracket tax plus split-income tax.
 * CalcNSNRTC reads NS428[35] and NSCredits[91], which CalcNSTax1 writes. CalcNSTax4 reads
 * NS428[73], which CalcT1285 writes. So those pairs must run in that order.
 */
using System;
using ProFileTL.Group;
using ProFileTL.Util;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client {
	/// <summary>
	/// T12012Client
	/// </summary>
	public partial class T12012Client {

		/// <summary>
		/// Method PopulateChildrenTable
		/// </summary>
		/// <param name="T1Client"></param>
		/// <param name="Province"></param>
		/// <param name="ChildTable"></param>
		public static void PopulateChildrenTable(T12012Client T1Client, T1Province Province, TExpandingGroup ChildTable) {
			TSingleGroup SingleGroup1;
			TSingleGroup NewGroup;
			int Year = 0;
			int Month = 0;
			int Day = 0;
			TDateTime StartDate = default(TDateTime);
			int SingleGroupIndex;

			for (SingleGroupIndex = 0; SingleGroupIndex < T1Client.T1DependantTable.GroupCount; SingleGroupIndex++) {
				SingleGroup1 = T1Client.T1DependantTable[SingleGroupIndex];

				// Rebuilt on every pass from the tax-year start moved back six years. For example,
				// a start of Jan 1, 2012 gives a StartDate of Jan 1, 2006, and only dependants
				// born after that date can qualify.
				TDateTime.DecodeDate(TaxConstants.StartOfTaxYear, ref Year, ref Month, ref Day);
				Year -= 6;

				DateUtil.TryEncodeDate(Year, Month, Day, ref StartDate);

				// The first three tests look only at the client, not the dependant. If the client
				// moved, lives in another province or has a departure date, every dependant falls
				// to the else branch and loses its child row.
				if ((T1Client.T1Info.B[TPF1XXMap.T1_INFO_B28_T1_INFO_MOVED] == 0) && (T1Client.T1.B[TPF1XXMap.T1_B6_PROVINCE] == (int)Province) && (T1Client.T1Info[TPF1XXMap.T1_INFO_R6_DATE_OF_DEPARTURE] == 0) && (SingleGroup1[1] > StartDate)) {
					// CreateLink gives the child row tied to this dependant. Its fields are then
					// copied with a different layout. The dependant's date at [1] goes to [0], its
					// flag B[2] goes to B[1] and its flag B[0] goes to B[2]. These are the slots
					// NumberofYoungChildEligibleMonths reads.
					NewGroup = T1TaxUtil.CreateLink(SingleGroup1, ChildTable);

					// Joins dependant strings 1 and 2 with a space, trimming only the second.
					NewGroup.S[0] = SingleGroup1.S[1] + " " + SingleGroup1.S[2].Trim();
					NewGroup.B[0] = SingleGroup1.B[1];
					NewGroup[0] = SingleGroup1[1];
					NewGroup.S[1] = SingleGroup1.S[0];
					NewGroup.B[1] = SingleGroup1.B[2];
					NewGroup.B[2] = SingleGroup1.B[0];

				} else {
					// A dependant that does not qualify keeps no child row. Its existing link, if
					// any, is cut so the cleanup below can drop that row.
					NewGroup = SingleGroup1.FindLinkSingle(ChildTable);
					if (NewGroup != null) {
						NewGroup.RemoveLink(T1Client.T1DependantTable);
					}
				}
			}

			// Deletes every child row no longer linked to a dependant, so ChildTable ends up
			// holding only rows for dependants that passed the test above.
			T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1] { T1Client.T1DependantTable }, ChildTable);
		}

		/// <summary>
		/// Method NumberofYoungChildEligibleMonths
		/// </summary>
		/// <param name="ChildTable"></param>
		/// <param name="TaxYear"></param>
		/// <param name="StartDate"></param>
		/// <param name="DateOfDeparture"></param>
		/// <param name="IgnoreEligibleChild"></param>
		public static void NumberofYoungChildEligibleMonths(TExpandingGroup ChildTable, ushort TaxYear, TDateTime StartDate, decimal DateOfDeparture, bool IgnoreEligibleChild) {
			int n;
			int Month;
			decimal Age;
			int TotalMonths;
			TSingleGroup B;
			TDateTime Date;

			// For each child row, counts the months of the tax year whose first day is after
			// StartDate, on or after the birth date in [0], and at which the child's age is under
			// 6. The count goes into real 1, which becomes 0 when the row does not qualify.
			for (n = 0; n < ChildTable.GroupCount; n++) {
				B = ChildTable[n];
				TotalMonths = 0;
				// A row is counted only if flag B[2] is 1 and no departure date is set. Flag B[1]
				// must also differ from 1 unless IgnoreEligibleChild is true.
				if ((IgnoreEligibleChild || (B.B[1] != 1)) && (B.B[2] == 1) && DateOfDeparture == 0) {

					for (Month = 1; Month <= 12; Month++) {
						// Uses the first day of each month. For example, a child born Apr 20, 2012
						// fails for Jan through Apr of 2012 and is counted for May through Dec,
						// which gives 8. With StartDate of Jun 30, 2007, every month of a 2012 tax
						// year passes the StartDate test.
						Date = new TDateTime((int)TaxYear, Month, 1);
						Age = MathUtil.FindAge(Date, B[0], 0);
						if (((decimal)Date > StartDate) && B[0] <= Date && Age < 6m) {
							TotalMonths = TotalMonths + 1;
						}
					}
				}
				B[1] = (decimal)TotalMonths;
			}

		}

		/// <summary>
		/// Method NumberofYoungChildEligibleMonths
		/// </summary>
		/// <param name="ChildTable"></param>
		/// <param name="TaxYear"></param>
		/// <param name="StartDate"></param>
		/// <param name="DateOfDeparture"></param>
		public static void NumberofYoungChildEligibleMonths(TExpandingGroup ChildTable, ushort TaxYear, TDateTime StartDate, decimal DateOfDeparture) {
			// Passes true, so flag B[1] is not checked. The PEI path uses this overload, while the
			// NS path calls the full form with false.
			NumberofYoungChildEligibleMonths(ChildTable, TaxYear, StartDate, DateOfDeparture, true);
		}

		/// <summary>
		/// Method CalcNSTax1
		/// </summary>
		/// <param name="T1Client"></param>
		public static void CalcNSTax1(T12012Client T1Client) {
			// Copies taxable income from T1 real 133 as the base for the bracket tax below.
			T1Client.NS428[1] = T1Client.T1[133];

			PopulateChildrenTable(T1Client, T1Province.Nova_Scotia, T1Client.NS428Children);
			NumberofYoungChildEligibleMonths(T1Client.NS428Children, (ushort)TaxConstants.TaxYear, (TDateTime)DateConst.Jun30of2007, T1Client.T1Info[TPF1XXMap.T1_INFO_R6_DATE_OF_DEPARTURE], false);
			// The total of the children's eligible months becomes NSCredits[91]. CalcNSNRTC passes
			// it on as the young-children count.
			T1Client.NSCredits[91] = T1Client.NS428Children.SumSlips(1);

			// Fills NS428Toni bracket by bracket from the NS thresholds and rates. Column 6 of its
			// rows holds the tax per bracket, and those amounts are summed next.
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NS428[1], T1Client.NS428Toni, TaxConstants.NSTaxIncomeThreshold, TaxConstants.NSTaxTaxOnIncomeThreshold, TaxConstants.NSTaxRates);
			T1Client.NS428[33] = T1Client.NS428Toni.SumSlips(6);
			// Adds tax on split income at the first NS rate. NS428[35] is the total that
			// CalcNSNRTC turns back into an income base.
			T1Client.NS428[34] = ProvincialSplitIncomeTax(T1Client, T1Province.Nova_Scotia, T1Client.T1206RateTable[(int)T1Province.Nova_Scotia].R[RangeIndex.First]);
			T1Client.NS428[35] = T1Client.NS428.Sum(33, 34);

		}

		/// <summary>
		/// Method CalcSportAndRecExpenses
		/// </summary>
		/// <param name="T1Client"></param>
		/// <param name="T1Spouse"></param>
		public static void CalcSportAndRecExpenses(T12012Client T1Client, T12012Client T1Spouse) {
			// Only runs for couples. A single filer has no dependant percentages to share.
			if (T1Spouse != null) {
				T12012Client TaxPayerWithMaxEquity;
				T12012Client TaxPayerWithMinEquity;
				TSingleGroup ClientDependantInfo;
				TSingleGroup SpouseDependantInfo;
				int i;

				// The spouse's values drive the split when any of the spouse's dependant,
				// child-care or child-care-expense groups carries the child-care change flag.
				// Otherwise the client's values drive.
				if (((T1Spouse.T1DependantTable.Changes | T1Spouse.T1Dependant.Changes | T1Spouse.T1ChildCareExpenseTable.Changes) & TPrimativeGroup.ChangeFlags.ChangeChildCareIndicator) != 0) {
					TaxPayerWithMaxEquity = T1Spouse;
					TaxPayerWithMinEquity = T1Client;
				} else {
					TaxPayerWithMaxEquity = T1Client;
					TaxPayerWithMinEquity = T1Spouse;
				}

				// Walks index by index using the client's dependant count and reads both tables at
				// the same index. Both tables must hold the same dependants in the same order.
				for (i = T1Client.T1DependantTable.GroupCount - 1; i >= 0; i--) {
					ClientDependantInfo = TaxPayerWithMaxEquity.T1DependantTable[i];
					SpouseDependantInfo = TaxPayerWithMinEquity.T1DependantTable[i];

					StructUtil.Share2Values(ClientDependantInfo, 39, SpouseDependantInfo, 39);
					// The other partner gets the remainder of 100, floored at 0. A driving share
					// of 70 leaves 30, and a driving share of 120 leaves 0.
					SpouseDependantInfo[40] = MathUtil.CFindMax(100m - ClientDependantInfo[40], 0);
				}
			}
		}

		/// <summary>
		/// Method CalcNSNRTC
		/// </summary>
		/// <param name="T1Client"></param>
		/// <param name="T1Spouse"></param>
		public static void CalcNSNRTC(T12012Client T1Client, T12012Client T1Spouse) {
			decimal ProAdjustment;
			decimal ProAdjustment1;
			decimal ProAdjustment2;
			TProvincialAmounts ProvAmounts;
			decimal[] ProvTaxRates;

			ProvTaxRates = TaxConstants.NSTaxRates;
			ProvAmounts = TaxConstants.NSAmounts;
			// Turns the NS tax total back into an income-equivalent amount by multiplying by 100
			// and dividing by the first NS rate. For example, a tax of 879 at a rate of 8.79 gives
			// 10000. It is passed by ref through the credit steps below, and each step may change
			// it, so their order matters.
			ProAdjustment = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.NS428[35], 100m, ProvTaxRates[0]));      // 328=NS428(35) - Balance

			if (T1Spouse == null) {

				CalcProvincialNRTCPart1(T1Client, null, T1Client.NS428NRTC, T1Client.NSCredits, ProvAmounts);
				// The last argument is true when the permanent-address flag matches Nova Scotia.
				CalcProvincialNRTCPart2(T1Client, null, T1Client.NS428NRTC, T1Client.NSCredits, null, T1Client.NSCreditsTable, T1Client.NSCreditsTable2, T1Client.NSCreditsAllowableAmount, null, null, null, null, false, false, ref ProAdjustment, ProvAmounts, ProvTaxRates, false, T1Province.Nova_Scotia, (T1Client.T1Info.B[TPF1XXMap.T1_INFO_B11_PERM_ADDR_TYPE] == (int)T1Province.Nova_Scotia));

				// CalcAgeAmountAndLine330Reduction .. Not for NS ..

				CalcDependantDisabilityTransfer(T1Client, null, T1Client.NS428NRTC, T1Client.NSCreditsDisabilityTransferTable, T1Client.NSCreditsTuitionEducationTable, null, ProvAmounts, ref ProAdjustment, true, T1Province.Nova_Scotia);
				CalcDependantTuitionTransfer(T1Client, null, T1Client.NS428NRTC, T1Client.NSCreditsTuitionEducationTable, null, ProvAmounts, ref ProAdjustment, true);
				// Passes the month count from NSCredits[91] as an integer, and a bankruptcy flag
				// taken from Bankrupt.B[1].
				CalcAmountForYoungChildren(T1Client, null, T1Client.NS428NRTC, null, (int)T1Client.NSCredits[91], 0, ProvAmounts.AmountForYoungChildren, (T1Client.Bankrupt.B[1] == 1), false);

				// CalcProvincialAge - skip


				CalcProvincialTuitionEducation(T1Client, T1Client.NS428NRTC, T1Client.NSS11, ref ProAdjustment, ProvAmounts, T1Province.Nova_Scotia);
				ProAdjustment1 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NS428NRTC, T1Client.NSS2, T1Client.NSS2A, T1Client.NSCredits, null, null, ProvAmounts, ref ProAdjustment, T1Province.Nova_Scotia);
				// Stores the spouse-transfer amount in both NS428NRTC[26] and NSS2[8], prorated by
				// T1Calc[3] over the days in the year. For example, 1000 × 183 / 365 gives about
				// 501.37.
				StructUtil.Assign2Values(T1Client.NS428NRTC, 26, T1Client.NSS2, 8, ProAdjustment1 * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
				FinishProvincialNRTC(T1Client, T1Client.NS428NRTC, T1Client.NSS11);

			} else {
				// The spouse gets a separate income-equivalent amount worked out the same way from
				// the spouse's own NS tax.
				ProAdjustment2 = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.NS428[35], 100m, ProvTaxRates[0]));  // skycheck 304=NS428(35)

				// Part1 runs for both partners before either Part2, because each Part2 call
				// receives the partner's credit tables.
				CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCredits, ProvAmounts);
				CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCredits, ProvAmounts);

				CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCredits, null, T1Client.NSCreditsTable, T1Client.NSCreditsTable2, T1Client.NSCreditsAllowableAmount, T1Spouse.NS428NRTC, T1Spouse.NSCredits, T1Spouse.NSCreditsTable, T1Spouse.NSCreditsTable2, false, false, ref ProAdjustment, ProvAmounts, ProvTaxRates, false, T1Province.Nova_Scotia, (T1Client.T1Info.B[TPF1XXMap.T1_INFO_B11_PERM_ADDR_TYPE] == (int)T1Province.Nova_Scotia));
				CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCredits, null, T1Spouse.NSCreditsTable, T1Spouse.NSCreditsTable2, T1Spouse.NSCreditsAllowableAmount, T1Client.NS428NRTC, T1Client.NSCredits, T1Client.NSCreditsTable, T1Client.NSCreditsTable2, false, false, ref ProAdjustment2, ProvAmounts, ProvTaxRates, true, T1Province.Nova_Scotia, (T1Spouse.T1Info.B[TPF1XXMap.T1_INFO_B11_PERM_ADDR_TYPE] == (int)T1Province.Nova_Scotia));

				// Dependant percentages are shared between the spouses before the dependant
				// transfers below use them.
				CalcSportAndRecExpenses(T1Client, T1Spouse);

				// CalcAgeAmountAndLine330Reduction .. Not for NS ..

				CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCreditsDisabilityTransferTable, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsDisabilityTransferTable, ProvAmounts, ref ProAdjustment, false, T1Province.Nova_Scotia);
				CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCreditsDisabilityTransferTable, T1Spouse.NSCreditsTuitionEducationTable, T1Client.NSCreditsDisabilityTransferTable, ProvAmounts, ref ProAdjustment2, true, T1Province.Nova_Scotia);

				// The partner with the larger income-equivalent amount claims the tuition transfer
				// first, flagged false, and the other claims second, flagged true. On a tie the
				// client goes first.
				if (ProAdjustment >= ProAdjustment2) {
					CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsTuitionEducationTable, ProvAmounts, ref ProAdjustment, false);
					CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCreditsTuitionEducationTable, T1Client.NSCreditsTuitionEducationTable, ProvAmounts, ref ProAdjustment2, true);
				} else {
					CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCreditsTuitionEducationTable, T1Client.NSCreditsTuitionEducationTable, ProvAmounts, ref ProAdjustment2, false);
					CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsTuitionEducationTable, ProvAmounts, ref ProAdjustment, true);
				}

				CalcAmountForYoungChildren(T1Client, T1Spouse, T1Client.NS428NRTC, T1Spouse.NS428NRTC, (int)T1Client.NSCredits[91], (int)T1Spouse.NSCredits[91], ProvAmounts.AmountForYoungChildren, (T1Client.Bankrupt.B[1] == 1), (T1Spouse.Bankrupt.B[1] == 1));

				// CalcProvincial18CreditAmount - skip this case NS does not have this calculation

				CalcProvincialTuitionEducation(T1Client, T1Client.NS428NRTC, T1Client.NSS11, ref ProAdjustment, ProvAmounts, T1Province.Nova_Scotia);
				CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NS428NRTC, T1Spouse.NSS11, ref ProAdjustment2, ProvAmounts, T1Province.Nova_Scotia);

				ProAdjustment1 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NS428NRTC, T1Client.NSS2, T1Client.NSS2A, T1Client.NSCredits, T1Spouse.NS428NRTC, T1Spouse.NSS11, ProvAmounts, ref ProAdjustment, T1Province.Nova_Scotia);
				ProAdjustment2 = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NS428NRTC, T1Spouse.NSS2, T1Spouse.NSS2A, T1Spouse.NSCredits, T1Client.NS428NRTC, T1Client.NSS11, ProvAmounts, ref ProAdjustment2, T1Province.Nova_Scotia);

				// Only one partner keeps the spouse-transfer amount. The larger one wins, so 800
				// against 500 zeroes the spouse's 500. On a tie, the partner with the smaller
				// Schedule2[13] keeps it. If that also ties, the client keeps it when ClientNumber
				// is 0, and otherwise the spouse keeps it.
				if (ProAdjustment1 > ProAdjustment2)
					ProAdjustment2 = 0;
				else if (ProAdjustment1 < ProAdjustment2)
					ProAdjustment1 = 0;
				else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])				// 302=Schedule2(13) Vol .. 332=T1Spouse.Schedule2(13) Vol
					ProAdjustment2 = 0;
				else {
					if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])					// Line 332	T1SpouseVolunteer	
						ProAdjustment1 = 0;
					else {
						if (T1Client.ClientNumber == 0)
							ProAdjustment2 = 0;
						else
							ProAdjustment1 = 0;
					}
				}

				// Same proration as the single case, applied to each partner after one amount has
				// been zeroed.
				StructUtil.Assign2Values(T1Client.NS428NRTC, 26, T1Client.NSS2, 8, ProAdjustment1 * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
				StructUtil.Assign2Values(T1Spouse.NS428NRTC, 26, T1Spouse.NSS2, 8, ProAdjustment2 * T1Spouse.T1Calc[3] / TaxConstants.DaysInYear);

				FinishProvincialNRTC(T1Client, T1Client.NS428NRTC, T1Client.NSS11);
				FinishProvincialNRTC(T1Spouse, T1Spouse.NS428NRTC, T1Spouse.NSS11);
			}

		}

		/// <summary>
		/// Method CalcIncomeForSalesTaxCredit
		/// </summary>
		/// <param name="T1Client"></param>
		/// <param name="ProvincialGroup"></param>
		/// <param name="ProvGroupId"></param>
		/// <param name="Schedule2IncomeTable"></param>
		/// <param name="NetIncome"></param>
		/// <param name="SpouseNetIncome"></param>
		/// <param name="PreBankruptNet"></param>
		/// <param name="CapitalGainsForMortgage"></param>
		/// <param name="SpousePreBankruptNet"></param>
		/// <param name="SpouseSalesRepossession"></param>
		/// <param name="UCCBRepayment"></param>
		/// <param name="SpouseUCCBRepayment"></param>
		/// <param name="UCCB"></param>
		/// <param name="SpouseUCCB"></param>
		/// <param name="RDSPIncome"></param>
		/// <param name="SpouseRDSPIncome"></param>
		/// <param name="RDSPRepayment"></param>
		/// <param name="SpouseRDSPRepayment"></param>
		/// <param name="AdjustedNetIncome"></param>
		/// <param name="ClientRC310IncomeAdjustment"></param>
		/// <param name="SpouseRC310IncomeAdjustment"></param>
		/// <param name="PopulateSpouse"></param>
		/// <param name="CoupledReturn"></param>
		/// <param name="IsManitobaResident">IsManitobaResident</param>
		/// <param name="ABankruptStatus">ABankruptStatus</param>
		/// <param name="FirstRowPostBankruptcy">FirstRowPostBankruptcy</param>
		/// <param name="SecondRowPostBankruptcy">SecondRowPostBankruptcy</param>
		/// <param name="MBBankruptAmount">MBBankruptAmount</param>
		/// <param name="FirstRowPreBankruptcy">FirstRowPreBankruptcy</param>
		/// <param name="SecondRowPreBankruptcy">SecondRowPreBankruptcy</param>
		public static void CalcIncomeForSalesTaxCredit(
			T12012Client T1Client,
			TSingleGroup ProvincialGroup,
			int ProvGroupId,
			TExpandingGroup Schedule2IncomeTable,
			decimal NetIncome,
			decimal SpouseNetIncome,
			decimal PreBankruptNet,
			decimal CapitalGainsForMortgage,
			decimal SpousePreBankruptNet,
			decimal SpouseSalesRepossession,
			decimal UCCBRepayment,
			decimal SpouseUCCBRepayment,
			decimal UCCB,
			decimal SpouseUCCB,
			decimal RDSPIncome,
			decimal SpouseRDSPIncome,
			decimal RDSPRepayment,
			decimal SpouseRDSPRepayment,
			decimal AdjustedNetIncome,
			decimal ClientRC310IncomeAdjustment,
			decimal SpouseRC310IncomeAdjustment,
			bool PopulateSpouse,
			bool CoupledReturn,
			bool IsManitobaResident = false,
			BankruptStatus ABankruptStatus = BankruptStatus.None,
			decimal FirstRowPostBankruptcy = 0,
			decimal SecondRowPostBankruptcy = 0,
			decimal MBBankruptAmount = 0,
			decimal FirstRowPreBankruptcy = 0,
			decimal SecondRowPreBankruptcy = 0
		) {
			// Maps 11 logical slots to column numbers, with row 0 or row 1 chosen by ProvGroupId.
			// Any other ProvGroupId is out of range. For example, slot 4 is column 153 for group 0
			// and column 77 for group 1.
			int[,] Cols = new int[2, 11] {
				{ 151, 156, 152, 157, 153, 158, 154, 159, 155, 160, 161 }
				, { 1, 2, 75, 76, 77, 78, 79, 80, 81, 82, 3 }
			};

			decimal LeftCol;
			decimal RightCol;

			// Client line a is net income plus pre-bankruptcy net, minus the capital gains amount,
			// plus adjusted net income.
			LeftCol = NetIncome + PreBankruptNet - CapitalGainsForMortgage + AdjustedNetIncome;                                         // 154=NetIncome, PreBankruptNet=203
			RightCol = UCCBRepayment + RDSPRepayment;	// 156=Repayments
			// The client's UCCB slot also takes in RDSP income and the RC310 adjustment.
			UCCB = UCCB + RDSPIncome + ClientRC310IncomeAdjustment;									// UCCB + RDSPIncome + Client.RC310IncomeAdjustment  // 154=UCCB, RDSPIncome=140
			// The refundable debit amount applies only to group 0. It is subtracted from the
			// spouse's income further down.
			decimal ClientRefundableDebitAmount = ProvGroupId == 0 ? T1Client.T1EFILE[TPF1XXMap.T1_EFILE_R66_RDAMNT] : 0;
			// The Manitoba bankruptcy amounts are added only for group 1 residents. The
			// before-bankruptcy rows go to lines b and UCCB, while after bankruptcy an extra
			// amount also goes to line a.
			if ((ProvGroupId == 1) && (ABankruptStatus == BankruptStatus.Before) && IsManitobaResident) {
				RightCol += FirstRowPreBankruptcy;
				UCCB += SecondRowPreBankruptcy;
			} else if ((ProvGroupId == 1)) {
				if ((ABankruptStatus == BankruptStatus.After) && IsManitobaResident) {
					LeftCol += MBBankruptAmount;
					RightCol += FirstRowPostBankruptcy;
					UCCB += SecondRowPostBankruptcy;
				}
			}

			ProvincialGroup.R[Cols[ProvGroupId, 0]] = LeftCol;
			ProvincialGroup.R[Cols[ProvGroupId, 2]] = RightCol;
			ProvincialGroup.R[Cols[ProvGroupId, 6]] = UCCB;

			// a + b floored at 0, then that sum less UCCB, also floored. For example, a = 30000, b
			// = 500 and UCCB = 1200 give 30500 and then 29300.
			ProvincialGroup[Cols[ProvGroupId, 4]] = MathUtil.CFindPos(ProvincialGroup[Cols[ProvGroupId, 0]] + ProvincialGroup[Cols[ProvGroupId, 2]]);        // a + b
			ProvincialGroup[Cols[ProvGroupId, 8]] = MathUtil.CFindPos(ProvincialGroup[Cols[ProvGroupId, 4]] - ProvincialGroup[Cols[ProvGroupId, 6]]);

			// Spouse columns are filled only when asked for and T1EFILE[29] is 0. Otherwise the
			// five spouse slots are cleared, so no earlier spouse values remain in the total.
			if (PopulateSpouse && (T1Client.T1EFILE[29] == 0)) {                                                                                                // (T/F) divorced                                              // 301=AdjustedNetIncome, E12SpouseAdjusted=211
				ProvincialGroup[Cols[ProvGroupId, 1]] = MathUtil.CDollar(MathUtil.CFindPos(SpouseNetIncome + SpousePreBankruptNet - SpouseSalesRepossession - ClientRefundableDebitAmount));             // SpouseNetIncome=155, SpousePreBankruptNet=204
				ProvincialGroup[Cols[ProvGroupId, 3]] = SpouseUCCBRepayment + SpouseRDSPRepayment;										// 157=SpouseRepayments
				// A coupled return takes the spouse's RDSP income directly. Otherwise that slot
				// sums every Schedule2IncomeTable row whose first string contains "125".
				if (CoupledReturn) {
					ProvincialGroup[Cols[ProvGroupId, 7]] = SpouseUCCB + SpouseRDSPIncome + SpouseRC310IncomeAdjustment;     // 157=T1SpouseUCCB, T1SpouseRDSPIncome=141
				} else {
					decimal Col7;

					Col7 = 0;
					for (int i = 0; i < Schedule2IncomeTable.GroupCount; i++) {
						if (((TSingleGroup)Schedule2IncomeTable[i]).S[0].IndexOf("125") >= 0) {
							Col7 += ((TSingleGroup)Schedule2IncomeTable[i])[0];
						}
					}

					ProvincialGroup[Cols[ProvGroupId, 7]] = SpouseUCCB + Col7 + SpouseRC310IncomeAdjustment;   // 154=T1SpouseUCCB, T1SpouseRDSPIncome=140

				}

				ProvincialGroup[Cols[ProvGroupId, 5]] = MathUtil.CFindPos(ProvincialGroup[Cols[ProvGroupId, 1]] + ProvincialGroup[Cols[ProvGroupId, 3]]);    // c + d
				ProvincialGroup[Cols[ProvGroupId, 9]] = MathUtil.CFindPos(ProvincialGroup[Cols[ProvGroupId, 5]] - ProvincialGroup[Cols[ProvGroupId, 7]]);

			} else {
				ProvincialGroup.ClearReals(new int[5] { Cols[ProvGroupId, 1], Cols[ProvGroupId, 3], Cols[ProvGroupId, 5], Cols[ProvGroupId, 7], Cols[ProvGroupId, 9] });
			}

			// The final slot is the client's remainder plus the spouse's remainder, floored at 0.
			// With no spouse, the spouse slot was just cleared.
			ProvincialGroup[Cols[ProvGroupId, 10]] = MathUtil.CFindPos(ProvincialGroup[Cols[ProvGroupId, 8]] + ProvincialGroup[Cols[ProvGroupId, 9]]);          // e + f".

		}

		/// <summary>
		/// Method CalcT1285
		/// </summary>
		/// <param name="T1Client"></param>
		/// <param name="AMultipleJurisdictions"></param>
		public static void CalcT1285(T12012Client T1Client, bool AMultipleJurisdictions) {
			T1Client.T1285[0] = TaxConstants.TaxYear;

			T1Client.T1285[3] = T1Client.T1285.Sum(1, 2);
			T1Client.T1285[4] = MathUtil.CFindMin(T1Client.T1285[3], TaxConstants.NSEquityTaxCreditLimit);
			// The tax figure the credit may offset comes from the multi-jurisdiction form when one
			// applies, and from NS428[170] otherwise.
			if (AMultipleJurisdictions) {
				T1Client.T1285[5] = T1Client.NS428MJ[49];			//  Debt31NonEquity  
			} else {
				T1Client.T1285[5] = T1Client.NS428[170];          // from est2010 ..
			}

			// The credit allowed is the lesser of the capped total and that tax. For example, a
			// capped total of 2000 against a tax of 1500 gives 1500.
			T1Client.T1285[6] = MathUtil.CFindMin(T1Client.T1285[4], T1Client.T1285[5]);            // The lesser of ..

			T1Client.T1285[7] = T1Client.T1285[3];
			T1Client.T1285[8] = T1Client.T1285[6];
			T1Client.T1285[9] = T1Client.T1285[7] - T1Client.T1285[8];
			T1Client.T1285[13] = T1Client.T1285.Sum(10, 12);
			T1Client.T1285[14] = MathUtil.CFindPos(T1Client.T1285[9] - T1Client.T1285[13]);
			T1Client.T1285[15] = T1Client.T1Info[TPF1XXMap.T1_INFO_R7_TAX_PROVINCE];

			// The credit allowed feeds NS428[127], which is subtracted from provincial tax.
			T1Client.NS428[127] = T1Client.T1285[6];
			T1Client.NS428[73] = MathUtil.CFindPos(T1Client.NS428[169] - T1Client.NS428[127]);

			// For example, a tax of 1500 less a credit of 2000 is floored to 0. NS428[73] is the
			// value CalcNSTax4 reads, so CalcT1285 must run first.
			T1Client.NS428[73] = MathUtil.CFindPos(T1Client.NS428[170] - T1Client.NS428[127]);
		}

		/// <summary>
		/// Method CalcNSTax4
		/// </summary>
		/// <param name="T1Client"></param>
		/// <param name="AMultipleJurisdictions"></param>
		public static void CalcNSTax4(T12012Client T1Client, bool AMultipleJurisdictions) {
			// In the multi-jurisdiction case nothing is written here, and T1 real 313 keeps
			// whatever it already holds.
			if (!AMultipleJurisdictions) {
				decimal Col0;

				// Combines the split-income tax from NS428[34] at the second NS rate with
				// NS428[56] and the post-credit tax in NS428[73].
				Col0 = ProvincialSplitLine428(T1Client, T1Province.Nova_Scotia, T1Client.NS428[34], T1Client.T1206RateTable[(int)T1Province.Nova_Scotia].R[RangeIndex.Second], T1Client.NS428[56], T1Client.NS428[73], 100);
				T1Client.T1[313] = Col0;
			}

		}

		/// <summary>
		/// Method CalcPETax1
		/// </summary>
		/// <param name="T1Client"></param>
		public static void CalcPETax1(T12012Client T1Client) {
			T1Client.PE428[1] = T1Client.T1[133];

			// Builds the PEI child rows from the same dependants and the same six-year cutoff as
			// Nova Scotia.
			PopulateChildrenTable(T1Client, T1Province.Prince_Edward_Island, T1Client.PE428Children);
			// Uses the overload that ignores flag B[1], so more rows can be counted here than on
			// the NS path.
			NumberofYoungChildEligibleMonths(T1Client.PE428Children, (ushort)TaxConstants.TaxYear, (TDateTime)DateConst.Jun30of2007, T1Client.T1Info[TPF1XXMap.T1_INFO_R6_DATE_OF_DEPARTURE]);
			// The total of eligible months is written to both PE428[63] and PE428MJ[66].
			StructUtil.Assign2Values(T1Client.PE428, 63, T1Client.PE428MJ, 66, T1Client.PE428Children.SumSlips(1));

			// Bracket tax plus split-income tax at the first PEI rate, following the same steps as
			// CalcNSTax1, with the total ending in PE428[45].
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.PE428[1], T1Client.PE428Toni, TaxConstants.PETaxIncomeThreshold, TaxConstants.PETaxTaxOnIncomeThreshold, TaxConstants.PETaxRates);
			T1Client.PE428[43] = T1Client.PE428Toni.SumSlips(6);
			T1Client.PE428[44] = ProvincialSplitIncomeTax(T1Client, T1Province.Prince_Edward_Island, T1Client.T1206RateTable[(int)T1Province.Prince_Edward_Island].R[RangeIndex.First]);
			T1Client.PE428[45] = T1Client.PE428.Sum(43, 44);
		} // CalcPETax1
	}
}
