/*
 * Computes provincial tax-form fields for PE and NF and the first Yukon step as static methods of
 * T12012Client. Each method reads and writes numbered cells on form groups held by one or two
 * T12012Client instances, using the shared static TaxConstants. Later steps read cells that
 * earlier steps filled, so call order matters: CalcT1272 fills NF428[39], CalcT1297 then reads it,
 * and the NF low-income methods read NF428[117] from CalcT1297. For couples, the client and spouse
 * forms are computed side by side, and some values are carried from one spouse's form into the
 * other's.
 */
using System;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Group;
using ProFileTL;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using System.Xml.Serialization;
using System.Data.Odbc;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine;
using Client = ProFileTL.Client;


namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client,IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges 
	{
		/// <summary>
		/// Builds the PE non-refundable credit section for one filer or a couple. A running base
		/// amount is passed by ref through a fixed chain of credit steps, so each step sees
		/// whatever the steps before it left. FinishProvincialNRTC runs last, after all transfers
		/// are written. In the couple branch the client and the spouse each keep their own running
		/// amount.
		/// </summary>
		public static void CalcPENRTC(T12012Client T1Client, T12012Client T1Spouse)
		{
			decimal dProvincialTaxOnIncome;
			TaxConstantsBase taxConstants = TaxConstants;
			// The base is PE428[45] scaled by 100 over the first PE rate, then rounded with
			// CDollar. For example, if the scaling divides, 980 at a first rate of 9.8 gives
			// 10000.
			dProvincialTaxOnIncome = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.PE428[45], 100m, taxConstants.PETaxRates[0]));
			if ((T1Spouse == null))
			{
				CalcProvincialNRTCPart1(T1Client, null, T1Client.PE428NRTC, T1Client.PECredits, TaxConstants.PEAmounts);
				// The final flag is true when T1Info.B[11] is 9, the same value that
				// TransferNumberofYoungChildren uses to pick the PE fields.
				CalcProvincialNRTCPart2(T1Client, null, T1Client.PE428NRTC, T1Client.PECredits, null, T1Client.PECreditsTable, T1Client.PECreditsTable2, T1Client.PECreditsAllowableAmount, null, null, null, null, false, false, ref dProvincialTaxOnIncome, TaxConstants.PEAmounts, TaxConstants.PETaxRates, false, T1Province.PE, (T1Client.T1Info.B[11] == 9));
				CalcDependantDisabilityTransfer(T1Client, null, T1Client.PE428NRTC, T1Client.PECreditsDisabilityTransferTable, T1Client.PECreditsTuitionEducationTable, null, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, true, T1Province.PE);
				CalcDependantTuitionTransfer(T1Client, null, T1Client.PE428NRTC, T1Client.PECreditsTuitionEducationTable, null, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, true);
				// PE428[63] is cast to int and passed as the client's count. The spouse count is 0
				// because there is no spouse form.
				CalcAmountForYoungChildren(T1Client, null, T1Client.PE428NRTC, null, ((int)(T1Client.PE428[63])), 0, taxConstants.PEAmounts.AmountForYoungChildren, T1Client.Bankrupt.B[1] == 1, false);
				CalcProvincialTuitionEducation(T1Client, T1Client.PE428NRTC, T1Client.PES11, ref dProvincialTaxOnIncome, taxConstants.PEAmounts, T1Province.PE);
				decimal ProvincialTransferAmountsClient = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.PE428NRTC, T1Client.PES2, T1Client.PES2A, T1Client.PECredits, null, null, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, T1Province.PE);
				// The spouse transfer amount is prorated by T1Calc[3] over TaxConstants.DaysInYear
				// and written to both PE428NRTC at index TPF1YStringLengthMax and PES2[8]. For
				// example, 2000 × 183 / 366 = 1000.
				StructUtil.Assign2Values(T1Client.PE428NRTC, TPF1YStringLengthMax, T1Client.PES2, 8, ((ProvincialTransferAmountsClient * T1Client.T1Calc[3])) / ((Decimal)(TaxConstants.DaysInYear)));
				FinishProvincialNRTC(T1Client, T1Client.PE428NRTC, T1Client.PES11);
			}
			else
			{
				decimal dCOProvincialNRTC;
				decimal ProvincialTransferAmountsClient;
				decimal ProvincialTransferAmountsSpouse;
				// The spouse's running base comes from the spouse's own PE428[45], using the same
				// scaling as the client's.
				dCOProvincialNRTC = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.PE428[45], 100m, taxConstants.PETaxRates[0]));
				// Part1 runs for both spouses before any Part2 call, so each Part2 call sees both
				// spouses' Part1 results.
				CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECredits, taxConstants.PEAmounts);
				CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECredits, taxConstants.PEAmounts);
				CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECredits, null, T1Client.PECreditsTable, T1Client.PECreditsTable2, T1Client.PECreditsAllowableAmount, T1Spouse.PE428NRTC, T1Spouse.PECredits, T1Spouse.PECreditsTable, T1Spouse.PECreditsTable2, false, false, ref dProvincialTaxOnIncome, taxConstants.PEAmounts, taxConstants.PETaxRates, false, T1Province.PE, (T1Client.T1Info.B[11] == 9));
				// For the spouse call, the client's tables are passed as the partner tables, and
				// the bool after the tax rates is true instead of false.
				CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECredits, null, T1Spouse.PECreditsTable, T1Spouse.PECreditsTable2, T1Spouse.PECreditsAllowableAmount, T1Client.PE428NRTC, T1Client.PECredits, T1Client.PECreditsTable, T1Client.PECreditsTable2, false, false, ref dCOProvincialNRTC, taxConstants.PEAmounts, taxConstants.PETaxRates, true, T1Province.PE, (T1Spouse.T1Info.B[11] == 9));
				CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECreditsDisabilityTransferTable, T1Client.PECreditsTuitionEducationTable, T1Spouse.PECreditsDisabilityTransferTable, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, false, T1Province.PE);
				CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECreditsDisabilityTransferTable, T1Spouse.PECreditsTuitionEducationTable, T1Client.PECreditsDisabilityTransferTable, taxConstants.PEAmounts, ref dCOProvincialNRTC, true, T1Province.PE);
				// The spouse with the larger running base handles tuition transfer first, with a
				// final flag of false. The other spouse follows with a flag of true. On a tie, the
				// client goes first.
				if ((dProvincialTaxOnIncome >= dCOProvincialNRTC))
				{
					CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECreditsTuitionEducationTable, T1Spouse.PECreditsTuitionEducationTable, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, false);
					CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECreditsTuitionEducationTable, T1Client.PECreditsTuitionEducationTable, taxConstants.PEAmounts, ref dCOProvincialNRTC, true);
				}
				else
				{
					CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.PE428NRTC, T1Spouse.PECreditsTuitionEducationTable, T1Client.PECreditsTuitionEducationTable, taxConstants.PEAmounts, ref dCOProvincialNRTC, false);
					CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.PE428NRTC, T1Client.PECreditsTuitionEducationTable, T1Spouse.PECreditsTuitionEducationTable, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, true);
				}
				CalcAmountForYoungChildren(T1Client, T1Spouse, T1Client.PE428NRTC, T1Spouse.PE428NRTC, ((int)(T1Client.PE428[63])), ((int)(T1Spouse.PE428[63])), taxConstants.PEAmounts.AmountForYoungChildren, T1Client.Bankrupt.B[1] == 1, T1Spouse.Bankrupt.B[1] == 1);
				CalcProvincialTuitionEducation(T1Client, T1Client.PE428NRTC, T1Client.PES11, ref dProvincialTaxOnIncome, taxConstants.PEAmounts, T1Province.PE);
				CalcProvincialTuitionEducation(T1Spouse, T1Spouse.PE428NRTC, T1Spouse.PES11, ref dCOProvincialNRTC, taxConstants.PEAmounts, T1Province.PE);
				// Each spouse's transfer amount is computed against the other spouse's NRTC and
				// schedule 11 groups, before the tie-breaking below decides which one is kept.
				ProvincialTransferAmountsClient = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.PE428NRTC, T1Client.PES2, T1Client.PES2A, T1Client.PECredits, T1Spouse.PE428NRTC, T1Spouse.PES11, taxConstants.PEAmounts, ref dProvincialTaxOnIncome, T1Province.PE);
				ProvincialTransferAmountsSpouse = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.PE428NRTC, T1Spouse.PES2, T1Spouse.PES2A, T1Spouse.PECredits, T1Client.PE428NRTC, T1Client.PES11, taxConstants.PEAmounts, ref dCOProvincialNRTC, T1Province.PE);
				// Only one spouse keeps a transfer amount; the other is set to 0. The larger
				// amount wins. On equal amounts, the spouse with the smaller Schedule2[13] keeps
				// it. If those are also equal, the filer with ClientNumber 0 keeps it. For
				// example, if both amounts are 500 and the client's Schedule2[13] is 100 against
				// the spouse's 200, the client keeps 500 and the spouse gets 0.
				if ((ProvincialTransferAmountsClient > ProvincialTransferAmountsSpouse))
				{
					ProvincialTransferAmountsSpouse = 0;
				}
				else if ((ProvincialTransferAmountsClient < ProvincialTransferAmountsSpouse))
				{
					ProvincialTransferAmountsClient = 0;
				}
				else if ((T1Client.Schedule2[13] < T1Spouse.Schedule2[13]))
				{
					ProvincialTransferAmountsSpouse = 0;
				}
				else if ((T1Client.Schedule2[13] > T1Spouse.Schedule2[13]))
				{
					ProvincialTransferAmountsClient = 0;
				}
				else if ((T1Client.ClientNumber == 0))
				{
					ProvincialTransferAmountsSpouse = 0;
				}
				else
				{
					ProvincialTransferAmountsClient = 0;
				}
				// Both spouses are written even when their amount was zeroed, so a value from an
				// earlier run cannot stay in place.
				StructUtil.Assign2Values(T1Client.PE428NRTC, TPF1YStringLengthMax, T1Client.PES2, 8, ((ProvincialTransferAmountsClient * T1Client.T1Calc[3])) / ((Decimal)(TaxConstants.DaysInYear)));
				StructUtil.Assign2Values(T1Spouse.PE428NRTC, TPF1YStringLengthMax, T1Spouse.PES2, 8, ((ProvincialTransferAmountsSpouse * T1Spouse.T1Calc[3])) / ((Decimal)(TaxConstants.DaysInYear)));
				FinishProvincialNRTC(T1Client, T1Client.PE428NRTC, T1Client.PES11);
				FinishProvincialNRTC(T1Spouse, T1Spouse.PE428NRTC, T1Spouse.PES11);
			}
			
		}
		
		public static void CalcPETax4(T12012Client T1Client, T12012Client T1Spouse, bool AMultipleJurisdictions)
		{
			// bAllow428 is true only when T1.B[6], read as a T1Province, equals PE.
			bool bAllow428 = ((T1Province) (T1Client.T1.B[6])==T1Province.PE);
			// CFindPos keeps the result from going below zero.
			T1Client.PE428[4] = MathUtil.CFindPos(T1Client.PE428[166] - T1Client.PE428[29]);
			// The foreign tax credit is also skipped whenever T1Info.B[28] is nonzero, in which
			// case PE428[5] is set to 0.
			if ((bAllow428 && (T1Client.T1Info.B[28] == 0)))
			{
				T1Client.PE428[5] = ProvincialFTC(T1Client, ((TSingleGroup)(T1Client.T2203Income[8]))[4], T1Client.PE428[4], AMultipleJurisdictions);
			}
			else
			{
				T1Client.PE428[5] = 0;
			}
			T1Client.PE428[32] = MathUtil.CFindPos(T1Client.PE428[4] - T1Client.PE428[5]);
			if (bAllow428)
			{
				T1Client.PE428[7] = SumT5013Table(T1Client, 19);
			}
			else
			{
				T1Client.PE428[7] = 0;
			}
			// PE428[9] adds the T5013 amount in PE428[7] to whatever is already in PE428[8]. The
			// political contribution credit is computed from that total, using the two PE limits
			// and 500.
			T1Client.PE428[9] = T1Client.PE428.Sum(7, 8);
			T1Client.PE428[13] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.PECreditsPolitical, TaxConstants.PEPoliticalContributions, T1Client.PE428[9], TaxConstants.PEPoliticalFirstLimit, TaxConstants.PEPoliticalSecondLimit, 500);
			T1Client.PE428[78] = MathUtil.FindPos(T1Client.PE428[32] - T1Client.PE428[13]);
			// This call involves PE428[168] and PE428MJ[153] before PE428[168] is read on the next
			// line.
			StructUtil.Share2Values(T1Client.PE428, 168, T1Client.PE428MJ, 153);
			// The equity credit is the smallest of the tax left in PE428[78], PE428[79] plus
			// PE428[168], and the PE maximum, so it never exceeds the remaining tax. For example,
			// 800 left, 1000 claimed and a maximum of 1000 gives 800, and PE428[15] becomes 0.
			T1Client.PE428[169] = MathUtil.CFindMinList(new decimal[] { T1Client.PE428[78], T1Client.PE428[79] + T1Client.PE428[168], TaxConstants.PEEquityTaxCreditMax });
			T1Client.PE428[15] = MathUtil.CFindPos(T1Client.PE428[78] - T1Client.PE428[169]);
			// The firefighter credit is a fixed constant. It is given only when bAllow428 holds,
			// Schedule1[148] is positive and T1Info[6] is 0. Otherwise both cells are set to 0.
			if ((bAllow428 && (T1Client.Schedule1[148] > 0) && (T1Client.T1Info[6] == 0)))
			{
				StructUtil.Assign2Values(T1Client.PE428, 170, T1Client.PE428MJ, 152, TaxConstants.PEFirefighterTaxCredit);
			}
			else
			{
				StructUtil.Assign2Values(T1Client.PE428, 170, T1Client.PE428MJ, 152, 0);
			}
			// In the multiple-jurisdiction case T1[313] is left as it is by this method.
			if ((AMultipleJurisdictions == false))
			{
				// The split is computed from PE428[44], the second rate in the PE row of
				// T1206RateTable, the foreign tax credit in PE428[5] and the net tax in PE428[15].
				decimal dSplitLine428 = ProvincialSplitLine428(T1Client, T1Province.PE, T1Client.PE428[44], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.PE]).R[1], T1Client.PE428[5], T1Client.PE428[15], 100);
				T1Client.T1[313] = dSplitLine428;
			}
		}
		
		
		/// <summary>
		/// Copies NRTC[48] into T2203[100], choosing the PE428NRTC group when T1Info.B[11] is 9 and
		/// the NS428NRTC group when it is 8. Any other value writes 0, which clears a value left
		/// from an earlier run.
		/// </summary>
		public static void TransferNumberofYoungChildren(T12012Client Client)
		{
			if (Client.T1Info.B[11] == 9)
			{
				Client.T2203[100] = Client.PE428NRTC[48];
			}
			else if (Client.T1Info.B[11] == 8)
			{
				Client.T2203[100] = Client.NS428NRTC[48];
			}
			else
			{
				Client.T2203[100] = 0;
			}
		}
		
		
		
		/// <summary>
		/// T1Spouse must not be null because its fields are written directly. The client's
		/// PE428[31] is set to 0, while the spouse's PE428[31] receives the client's PE428[165].
		/// Each PE428[40] is then that filer's PE428[6] less PE428[31], floored at zero.
		/// </summary>
		public static void CalcPEUnusedLowIncomeReduction(T12012Client T1Client, T12012Client T1Spouse)
		{
			T1Client.PE428[31] = 0;
			T1Client.PE428[40] = MathUtil.CFindPos(T1Client.PE428[6] - T1Client.PE428[31]);
			T1Spouse.PE428[31] = T1Client.PE428[165];
			T1Spouse.PE428[40] = MathUtil.CFindPos(T1Spouse.PE428[6] - T1Spouse.PE428[31]);
		}
		
		
		
		
		//
		// Newfoundland and Labrador
		//
		
		public static void CalcNFTax1(T12012Client T1Client)
		{
			// Taxable income comes from T1[133]. Bracket tax is computed into the NF428Toni table
			// using the NF thresholds and rates.
			T1Client.NF428[1] = T1Client.T1[133];
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NF428[1], T1Client.NF428Toni, TaxConstants.NFTaxIncomeThreshold, TaxConstants.NFTaxTaxOnIncomeThreshold, TaxConstants.NFTaxRates);
			// NF428[69] is the sum of the bracket tax (the column-6 slip total in NF428[67]) and
			// the split-income tax in NF428[68]. CalcNFNRTC reads NF428[69] as its starting point.
			T1Client.NF428[67] = T1Client.NF428Toni.SumSlips(6);
			T1Client.NF428[68] = ProvincialSplitIncomeTax(T1Client, T1Province.NF, ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NF]).R[0]);
			T1Client.NF428[69] = T1Client.NF428.Sum(67, 68);
		}
		
		/// <summary>
		/// Follows the same chain and spouse rules as CalcPENRTC, using the NF groups and amounts.
		/// This chain has no young-children step. The Part2 flag is true when T1Info.B[11] is 10.
		/// </summary>
		public static void CalcNFNRTC(T12012Client T1Client, T12012Client T1Spouse)
		{
			decimal dProvincialTaxOnIncome;
			TaxConstantsBase taxConstants = TaxConstants;
			// The starting base is NF428[69] scaled by 100 over the first NF rate and rounded with
			// CDollar.
			dProvincialTaxOnIncome = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.NF428[69], 100m, taxConstants.NFTaxRates[0]));
			if ((T1Spouse == null))
			{
				CalcProvincialNRTCPart1(T1Client, null, T1Client.NF428NRTC, T1Client.NFCredits, TaxConstants.NFAmounts);
				CalcProvincialNRTCPart2(T1Client, null, T1Client.NF428NRTC, T1Client.NFCredits, null, T1Client.NFCreditsTable, T1Client.NFCreditsTable2, T1Client.NFCreditsAllowableAmount, null, null, null, null, false, false, ref dProvincialTaxOnIncome, TaxConstants.NFAmounts, TaxConstants.NFTaxRates, false, T1Province.NF, (T1Client.T1Info.B[11] == 10));
				CalcDependantDisabilityTransfer(T1Client, null, T1Client.NF428NRTC, T1Client.NFCreditsDisabilityTransferTable, T1Client.NFCreditsTuitionEducationTable, null, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, true, T1Province.NF);
				CalcDependantTuitionTransfer(T1Client, null, T1Client.NF428NRTC, T1Client.NFCreditsTuitionEducationTable, null, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, true);
				CalcProvincialTuitionEducation(T1Client, T1Client.NF428NRTC, T1Client.NFS11, ref dProvincialTaxOnIncome, taxConstants.NFAmounts, T1Province.NF);
				decimal ProvincialTransferAmountsClient = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NF428NRTC, T1Client.NFS2, T1Client.NFS2A, T1Client.NFCredits, null, null, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, T1Province.NF);
				StructUtil.Assign2Values(T1Client.NF428NRTC, TPF1YStringLengthMax, T1Client.NFS2, 8, ((ProvincialTransferAmountsClient * T1Client.T1Calc[3])) / ((Decimal)(TaxConstants.DaysInYear)));
				FinishProvincialNRTC(T1Client, T1Client.NF428NRTC, T1Client.NFS11);
			}
			else
			{
				decimal dCOProvincialNRTC;
				decimal ProvincialTransferAmountsClient;
				decimal ProvincialTransferAmountsSpouse;
				dCOProvincialNRTC = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.NF428[69], 100m, taxConstants.NFTaxRates[0]));
				CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCredits, taxConstants.NFAmounts);
				CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCredits, taxConstants.NFAmounts);
				CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCredits, null, T1Client.NFCreditsTable, T1Client.NFCreditsTable2, T1Client.NFCreditsAllowableAmount, T1Spouse.NF428NRTC, T1Spouse.NFCredits, T1Spouse.NFCreditsTable, T1Spouse.NFCreditsTable2, false, false, ref dProvincialTaxOnIncome, taxConstants.NFAmounts, taxConstants.NFTaxRates, false, T1Province.NF, (T1Client.T1Info.B[11] == 10));
				CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCredits, null, T1Spouse.NFCreditsTable, T1Spouse.NFCreditsTable2, T1Spouse.NFCreditsAllowableAmount, T1Client.NF428NRTC, T1Client.NFCredits, T1Client.NFCreditsTable, T1Client.NFCreditsTable2, false, false, ref dCOProvincialNRTC, taxConstants.NFAmounts, taxConstants.NFTaxRates, true, T1Province.NF, (T1Spouse.T1Info.B[11] == 10));
				CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCreditsDisabilityTransferTable, T1Client.NFCreditsTuitionEducationTable, T1Spouse.NFCreditsDisabilityTransferTable, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, false, T1Province.NF);
				CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCreditsDisabilityTransferTable, T1Spouse.NFCreditsTuitionEducationTable, T1Client.NFCreditsDisabilityTransferTable, taxConstants.NFAmounts, ref dCOProvincialNRTC, true, T1Province.NF);
				// As in the PE chain, the spouse with the larger running base handles tuition
				// transfer first, and the client goes first on a tie.
				if ((dProvincialTaxOnIncome >= dCOProvincialNRTC))
				{
					CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCreditsTuitionEducationTable, T1Spouse.NFCreditsTuitionEducationTable, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, false);
					CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCreditsTuitionEducationTable, T1Client.NFCreditsTuitionEducationTable, taxConstants.NFAmounts, ref dCOProvincialNRTC, true);
				}
				else
				{
					CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NF428NRTC, T1Spouse.NFCreditsTuitionEducationTable, T1Client.NFCreditsTuitionEducationTable, taxConstants.NFAmounts, ref dCOProvincialNRTC, false);
					CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NF428NRTC, T1Client.NFCreditsTuitionEducationTable, T1Spouse.NFCreditsTuitionEducationTable, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, true);
				}
				CalcProvincialTuitionEducation(T1Client, T1Client.NF428NRTC, T1Client.NFS11, ref dProvincialTaxOnIncome, taxConstants.NFAmounts, T1Province.NF);
				CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NF428NRTC, T1Spouse.NFS11, ref dCOProvincialNRTC, taxConstants.NFAmounts, T1Province.NF);
				ProvincialTransferAmountsClient = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NF428NRTC, T1Client.NFS2, T1Client.NFS2A, T1Client.NFCredits, T1Spouse.NF428NRTC, T1Spouse.NFS11, taxConstants.NFAmounts, ref dProvincialTaxOnIncome, T1Province.NF);
				ProvincialTransferAmountsSpouse = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NF428NRTC, T1Spouse.NFS2, T1Spouse.NFS2A, T1Spouse.NFCredits, T1Client.NF428NRTC, T1Client.NFS11, taxConstants.NFAmounts, ref dCOProvincialNRTC, T1Province.NF);
				// Only one spouse keeps the transfer amount. The order is: the larger amount, then
				// the smaller Schedule2[13], then ClientNumber 0.
				if ((ProvincialTransferAmountsClient > ProvincialTransferAmountsSpouse))
				{
					ProvincialTransferAmountsSpouse = 0;
				}
				else if ((ProvincialTransferAmountsClient < ProvincialTransferAmountsSpouse))
				{
					ProvincialTransferAmountsClient = 0;
				}
				else if ((T1Client.Schedule2[13] < T1Spouse.Schedule2[13]))
				{
					ProvincialTransferAmountsSpouse = 0;
				}
				else if ((T1Client.Schedule2[13] > T1Spouse.Schedule2[13]))
				{
					ProvincialTransferAmountsClient = 0;
				}
				else if ((T1Client.ClientNumber == 0))
				{
					ProvincialTransferAmountsSpouse = 0;
				}
				else
				{
					ProvincialTransferAmountsClient = 0;
				}
				StructUtil.Assign2Values(T1Client.NF428NRTC, TPF1YStringLengthMax, T1Client.NFS2, 8, ((ProvincialTransferAmountsClient * T1Client.T1Calc[3])) / ((Decimal)(TaxConstants.DaysInYear)));
				StructUtil.Assign2Values(T1Spouse.NF428NRTC, TPF1YStringLengthMax, T1Spouse.NFS2, 8, ((ProvincialTransferAmountsSpouse * T1Spouse.T1Calc[3])) / ((Decimal)(TaxConstants.DaysInYear)));
				FinishProvincialNRTC(T1Client, T1Client.NF428NRTC, T1Client.NFS11);
				FinishProvincialNRTC(T1Spouse, T1Spouse.NF428NRTC, T1Spouse.NFS11);
			}
		}
		
		/// <summary>
		/// Sets the flag NF428.B[0] on the client only. It is 1 for a single filer. For a couple,
		/// it is 1 when the client's NF428[117] exceeds the spouse's, or when the two are equal and
		/// the client's ClientNumber is 0. NF428[117] must already be filled by CalcT1297.
		/// </summary>
		public static void CalcNFLowIncomeReduction(T12012Client T1Client, T12012Client T1Spouse, bool CMultipleJurisdictions, bool SMultipleJurisdictions)
		{
			if ((T1Spouse == null))
			{
				T1Client.NF428.B[0] = 1;
			}
			else
			{
				T1Client.NF428.B[0] = Convert.ToByte(((T1Client.NF428.PeekR(117) > T1Spouse.NF428.PeekR(117)) 
							|| ((T1Client.NF428.PeekR(117) == T1Spouse.NF428.PeekR(117)) 
							&& (T1Client.ClientNumber == 0))));
			}
			// NF428[46] is copied from NF428[161] whether or not there is a spouse.
			T1Client.NF428[46] = T1Client.NF428[161];
		}
		
		
		
		 
		
		
		
		/// <summary>
		/// Fills T1272 and NF428[38] and NF428[39]. Amounts are used only when the filer's age at
		/// the end of the tax year, counted by birthdays, is at least 19; otherwise the amount
		/// cells are set to 0. This must run before CalcT1297, which reads NF428[39].
		/// </summary>
		public static void CalcT1272(T12012Client T1Client, bool AMultipleJurisdictions)
		{
			bool bOkToDo = ((MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], (int) T1AgePart.YearsBirthday)) >= 19);
			T1Client.T1272[3] = (bOkToDo ? T1Client.T1272.NCSum(new int[]{1, 2}) : 0);
			// The total is capped at 50000, and T1272[6] is the smaller of that cap and T1272[5].
			// For example, a total of 60000 is capped to 50000; with T1272[5] at 30000, T1272[6]
			// is 30000 and T1272[9] is 30000.
			T1Client.T1272[4] = MathUtil.CFindMin(T1Client.T1272[3], 50000m);
			if (AMultipleJurisdictions)
			{
				// With multiple jurisdictions the limit comes from NF428MJ[55] instead of
				// NF428[37].
				T1Client.T1272[5] = (bOkToDo ? T1Client.NF428MJ[55] : 0);
			}
			else
			{
				T1Client.T1272[5] = (bOkToDo ? T1Client.NF428[37] : 0);
			}
			T1Client.T1272[6] = MathUtil.CFindMin(T1Client.T1272[4], T1Client.T1272[5]);
			T1Client.T1272[7] = T1Client.T1272[3];
			T1Client.T1272[8] = T1Client.T1272[6];
			T1Client.T1272[9] = MathUtil.CFindPos(T1Client.T1272[7] - T1Client.T1272[8]);
			T1Client.T1272[13] = T1Client.T1272.NCSum(new int[]{10, 11, 12});
			// T1272[14] is the leftover in T1272[9] less the sum of T1272[10], [11] and [12],
			// floored at zero.
			T1Client.T1272[14] = MathUtil.CFindPos(T1Client.T1272[9] - T1Client.T1272[13]);
			T1Client.T1272[15] = T1Client.T1Info[7];
			T1Client.NF428[38] = T1Client.T1272[6];
			// NF428[39] is NF428[37] reduced by the amount used here, and the next step's limit is
			// taken from it.
			T1Client.NF428[39] = MathUtil.CFindPos(T1Client.NF428[37] - T1Client.NF428[38]);
		}
		
		/// <summary>
		/// Fills T1297 the same way as CalcT1272. Amounts apply only when T1Info.R[3] is earlier
		/// than TaxConstants.Age18BirthDate, and the claim is capped by NFResortCredit. The result
		/// then reduces NF428[39] to give NF428[117].
		/// </summary>
		public static void CalcT1297(T12012Client T1Client, bool AMultipleJurisdictions)
		{
			T1Client.T1297[0] = TaxConstants.TaxYear;
			if ((T1Client.T1Info.R[3] < TaxConstants.Age18BirthDate))
			{
				T1Client.T1297[3] = T1Client.T1297.Sum(1, 2);
			}
			else
			{
				T1Client.T1297[3] = 0;
			}
			T1Client.T1297[4] = MathUtil.CFindMin(T1Client.T1297[3], TaxConstants.NFResortCredit);
			if ((T1Client.T1Info.R[3] < TaxConstants.Age18BirthDate))
			{
				if (AMultipleJurisdictions)
				{
					// With multiple jurisdictions the limit comes from NF428MJ[57]; otherwise it
					// comes from NF428[39], which CalcT1272 has already reduced.
					T1Client.T1297[5] = T1Client.NF428MJ[57];
				}
				else
				{
					T1Client.T1297[5] = T1Client.NF428[39];
				}
			}
			else
			{
				T1Client.T1297[5] = 0;
			}
			T1Client.T1297[6] = MathUtil.CFindMin(T1Client.T1297[4], T1Client.T1297[5]);
			T1Client.T1297[7] = T1Client.T1297[3];
			T1Client.T1297[8] = T1Client.T1297[6];
			T1Client.T1297[9] = MathUtil.CFindPos(T1Client.T1297[7] - T1Client.T1297[8]);
			// T1297[12] sums cells 10, 11 and 15, not 10 to 12, before it is taken off the
			// leftover in T1297[9].
			T1Client.T1297[12] = T1Client.T1297.NCSum(new int[]{10, 11, 15});
			T1Client.T1297[13] = MathUtil.CFindPos(T1Client.T1297[9] - T1Client.T1297[12]);
			// The amount used is stored in both NF428[116] and NF428MJ[118], then subtracted from
			// NF428[39] to give NF428[117].
			StructUtil.Assign2Values(T1Client.NF428, 116, T1Client.NF428MJ, 118, T1Client.T1297[6]);
			T1Client.NF428[117] = MathUtil.CFindPos(T1Client.NF428[39] - T1Client.NF428[116]);
		}
		
		
		
		
		/// <summary>
		/// The base amount depends on whether either spouse has a positive NF428[43] plus [44].
		/// Only the client's cells are written. The reduction in NF428[52] is the excess of
		/// NF428[46] over the base times NF428[51] percent. For example, 25000 against a base of
		/// 20000 at 16 gives 5000 × 0.16 = 800, which is subtracted from NF428[45] to give
		/// NF428[53].
		/// </summary>
		public static void CalcNFLowIncomeReductionPartIIA(T12012Client T1Client, T12012Client T1Spouse, bool AMultipleJurisdictions)
		{
			bool H16IncomeExists = (T1Client.NF428.NCSum(new int[]{43, 44}) > 0)
						|| ((T1Spouse != null) 
						&& (T1Spouse.NF428.NCSum(new int[]{43, 44}) > 0));
			// A spouse of null counts as having no such income.
			if (H16IncomeExists)
			{
				T1Client.NF428[49] = TaxConstants.NFLowIncomeBaseAmount;
			}
			else
			{
				T1Client.NF428[49] = TaxConstants.NFLowIncomeBaseAmount2;
			}
			T1Client.NF428[50] = MathUtil.CFindPos(T1Client.NF428[46] - T1Client.NF428[49]);
			T1Client.NF428[51] = TaxConstants.NFLowIncomeRate;
			T1Client.NF428[52] = MathUtil.CDollar(T1Client.NF428[50] * (T1Client.NF428[51] / 100m));
			T1Client.NF428[53] = MathUtil.CFindPos(T1Client.NF428[45] - T1Client.NF428[52]);
		}
		
		/// <summary>
		/// T1Spouse must not be null. Each spouse's unused amount in NF428[165] is NF428[53] less
		/// NF428[117], floored at zero. The client's NF428[40] is 0, while the spouse's NF428[40]
		/// takes the client's NF428[165] and reduces the spouse's NF428[41].
		/// </summary>
		public static void CalcNFUnusedLowIncomeReduction(T12012Client T1Client, T12012Client T1Spouse)
		{
			T1Client.NF428[40] = 0;
			T1Client.NF428[41] = MathUtil.CFindPos(T1Client.NF428.PeekR(117) - T1Client.NF428[40]);
			T1Client.NF428[163] = T1Client.NF428[53];
			T1Client.NF428[164] = T1Client.NF428.PeekR(117);
			T1Client.NF428[165] = MathUtil.CFindPos(T1Client.NF428[163] - T1Client.NF428[164]);
			T1Spouse.NF428[163] = T1Spouse.NF428[53];
			T1Spouse.NF428[164] = T1Spouse.NF428.PeekR(117);
			T1Spouse.NF428[165] = MathUtil.CFindPos(T1Spouse.NF428[163] - T1Spouse.NF428[164]);
			T1Spouse.NF428[40] = T1Client.NF428[165];
			T1Spouse.NF428[41] = MathUtil.CFindPos(T1Spouse.NF428.PeekR(117) - T1Spouse.NF428[40]);
		}
		
		/// <summary>
		/// NF428[18] is NF428[41] less NF428[53], floored at zero. CalcNFUnusedLowIncomeReduction
		/// and CalcNFLowIncomeReductionPartIIA must have filled those cells first.
		/// </summary>
		public static void CalcNFTax3(T12012Client T1Client, bool AMultipleJurisdictions)
		{
			T1Client.NF428[18] = MathUtil.CFindPos(T1Client.NF428[41] - T1Client.NF428[53]);
			if ((AMultipleJurisdictions == false))
			{
				// As with PE, T1[313] is set only for a single jurisdiction. The split uses
				// NF428[68], the second rate in the NF row of T1206RateTable, NF428[87] and
				// NF428[18].
				decimal dSplitLine428 = ProvincialSplitLine428(T1Client, T1Province.NF, T1Client.NF428[68], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NF]).R[1], T1Client.NF428[87], T1Client.NF428[18], 100);
				T1Client.T1[313] = dSplitLine428;
			}
		}
		
		//
		// Yukon Provincial
		//
		
		public static void CalcYTTax1(T12012Client T1Client, bool AMultipleJurisdictions)
		{
			// Follows the same steps as CalcNFTax1 but on the YT groups, writing bracket tax to
			// YT428[32], split-income tax to YT428[33] and their total to YT428[34].
			T1Client.YT428[1] = T1Client.T1[133];
			T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.YT428[1], T1Client.YT428Toni, TaxConstants.YTTaxIncomeThreshold, TaxConstants.YTTaxTaxOnIncomeThreshold, TaxConstants.YTTaxRates);
			T1Client.YT428[32] = T1Client.YT428Toni.SumSlips(6);
			// The split-income tax uses the first rate in the YT row of T1206RateTable.
			T1Client.YT428[33] = ProvincialSplitIncomeTax(T1Client, T1Province.YT, ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.YT]).R[0]);
			T1Client.YT428[34] = T1Client.YT428.Sum(32, 33);
		}
	}
}
