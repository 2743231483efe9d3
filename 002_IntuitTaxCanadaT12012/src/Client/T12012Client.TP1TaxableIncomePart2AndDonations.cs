/*
 * Works out the amounts for one client, and optionally a spouse, in two passes: a taxable-income
 * pass and a donations-and-credits pass. Both passes do nothing unless TP1Calc.B[2] is positive.
 * The income pass gathers slip and summary amounts into TP1OtherDed, totals them into TP1 and
 * builds a coded e-file breakdown for each total. Donations are first linked and copied between
 * the T1 and TP1 tables and split between spouses by PrepareTP1Donations.
 * CalcTP1DonationsAndTotalNonRefundableCredits then fills TP663, runs CalcDonations, CalcScheduleT
 * and CalcScheduleM in that order, and sums the credits.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Generated = Intuit.Tax.Canada.T12012.Client;
using System;

using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;
using System.Linq;
namespace Intuit.Tax.Canada.T12012.Client {
	/// <summary>
	/// T12012Client Class
	/// </summary>
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges {
		/// <summary>
		/// The four amounts are copied first because the total on the next line includes fields 82,
		/// 90, 128 and 87. When the guard fails, no field is touched and earlier values remain.
		/// </summary>
		public static void CalcTP1TaxableIncomePart2(T12012Client T1Client, T12012Client T1Spouse) {
			if (T1Client.TP1Calc.B[2] > 0) {
				T1Client.TP1OtherDed[82] = T1Client.RL5Summary[4];
				T1Client.TP1OtherDed[90] = T1Client.RL5Summary[12];
				T1Client.TP1OtherDed[128] = T1Client.TP72630.SumForms(2);
				T1Client.TP1OtherDed[87] = T1Client.TP1ScheduleN[23];
				T1Client.TP1OtherDed[88] = T1Client.TP1OtherDed.NCSum(26, 82, 90, 83, 84, 85, 87, 126, 127, 128);
				// For a positive total, field 125 and TP1[220] both get the value NewTP1Code
				// builds from nine numbered amounts and the total, tied to e-file slot 3. Code 2
				// merges fields 83 and 90.
				if (T1Client.TP1OtherDed[88] > 0)
					StructUtil.Assign2Values(T1Client.TP1OtherDed, 125, T1Client.TP1, 220, NewTP1Code(T1Client, new TTP1Code[] { TP1Code(1, T1Client.TP1OtherDed[82]),
																				  TP1Code(2, T1Client.TP1OtherDed.NCSum(83, 90)),TP1Code(3, T1Client.TP1OtherDed[126]),
																				  TP1Code(4, T1Client.TP1OtherDed[84]), TP1Code(5, T1Client.TP1OtherDed[127]), TP1Code(6, T1Client.TP1OtherDed[26]),
																				  TP1Code(7, T1Client.TP1OtherDed[85]),TP1Code(8, T1Client.TP1OtherDed[128]),TP1Code(9, T1Client.TP1OtherDed[87]) }, 0, 28, null, T1Client.TP1OtherDed[88], StructUtil.ValueRef(T1Client.TP1EFILE, 3)));
				else {
					// With a zero or negative total, both fields become 0. E-file slot 3 goes
					// through AndOrSF with an all-bits mask and flag P, and its text is cleared,
					// so no breakdown from an earlier positive run remains.
					StructUtil.Assign2Values(T1Client.TP1OtherDed, 125, T1Client.TP1, 220, 0);
					T1Client.TP1EFILE.AndOrSF(3, ~default(FieldFlags), FieldFlags.P);
					T1Client.TP1EFILE.S[3] = String.Empty;
				}
				T1Client.TP1[69] = T1Client.TP1OtherDed[88];
				T1Client.TP1[71] = T1Client.TP1.NCSum(38, 69, 206);
				// T1206[2] is added only when T1Calc[0] is below 18. Otherwise the sum starts from
				// the TP1[29] difference, which goes through CFindPos before it is added.
				if (T1Client.T1Calc[0] < 18)
					T1Client.TP1[81] = T1Client.T1206[2] + MathUtil.CFindPos(T1Client.TP1[29] - T1Client.T1SocialBenefitsRepayment[41]) +
						T1Client.TP1OtherIncome[35] + T1Client.T4E[11];
				else
					T1Client.TP1[81] = MathUtil.CFindPos(T1Client.TP1[29] - T1Client.T1SocialBenefitsRepayment[41]) +
						T1Client.TP1OtherIncome[35] + T1Client.T4E[11];
				// CalcScheduleD runs after TP1[81] is set and before the second deduction group is
				// totalled.
				CalcScheduleD(T1Client, T1Spouse);

				T1Client.TP1OtherDed[113] = T1Client.TP96555[75];
				T1Client.TP1OtherDed[115] = T1Client.TP96532[34];
				T1Client.TP1OtherDed[77] = T1Client.TP1OtherDed.NCSum(113, 115, 116);
				// Same pattern as the first group, with e-file slot 30 and codes 1, 3 and 4 only.
				if (T1Client.TP1OtherDed[77] > 0)
					StructUtil.Assign2Values(T1Client.TP1OtherDed, 112, T1Client.TP1, 221, NewTP1Code(T1Client, new TTP1Code[] { TP1Code(1, T1Client.TP1OtherDed[113]),TP1Code(3, T1Client.TP1OtherDed[115]),
																				  TP1Code(4, T1Client.TP1OtherDed[116]) }, 0, 80, null, T1Client.TP1OtherDed[77], StructUtil.ValueRef(T1Client.TP1EFILE, 30)));
				else {
					StructUtil.Assign2Values(T1Client.TP1OtherDed, 112, T1Client.TP1, 221, 0);
					T1Client.TP1EFILE.AndOrSF(30, ~default(FieldFlags), FieldFlags.P);
					T1Client.TP1EFILE.S[30] = String.Empty;
				}
				T1Client.TP1[75] = T1Client.TP1OtherDed[77];
				T1Client.TP1OtherDed.AssignR(0, T1Client.T1, 123, T1Client.T4Summary[13]);
				// Example: if fields 36, 37, 40 and 41 sum to 1000, this gives 500. With R[87] and
				// R[3] at 0, T1212.R[4] at 800 and TP1129Election.R[1] at 400, a quarter of 400
				// adds 100, for a total of 600.
				T1Client.TP1OtherDed.R[12] = T1Client.T1OtherDed.NCSum(36, 37, 40, 41) * 0.5M + T1Client.T1OtherDed.R[87] + T1Client.TP1129Election.R[3] +
					MathUtil.CFindPos(T1Client.T1212.R[4] - T1Client.TP1129Election.R[1]) * 0.25M;
				decimal SumIncl = 0;
				// Adds R[1] of each TP1SupportTable1 row whose B[0] is exactly 1. An empty table
				// leaves SumIncl at 0.
				for (var i = 0; i < T1Client.TP1SupportTable1.GroupCount; i++ )
					if (((TSingleGroup)T1Client.TP1SupportTable1[i]).B[0] == 1)
						SumIncl = SumIncl + ((TSingleGroup)T1Client.TP1SupportTable1[i]).R[1];
				T1Client.TP1OtherDed.AssignR(38, T1Client.T1OtherDed, 50, SumIncl);
				T1Client.TP1OtherDed[39] = T1Client.T1OtherDed.NCSum(59, 61) + T1Client.TP1ForeignSummary[11];
				T1Client.TP1OtherDed[40] = T1Client.RL11Summary[8] + SumRL15Table(T1Client, 37);
				T1Client.TP1OtherDed[42] = T1Client.RL17[0];
				T1Client.TP1OtherDed[78] = T1Client.RL1Summary[36] + T1Client.RL1Summary[51];
				T1Client.TP1OtherDed[130] = T1Client.UCCB[1];
				T1Client.TP1OtherDed[129] = T1Client.T1OtherDed[91];
				T1TaxUtil.LinkAndCopyTables(T1Client.T1OtherDedAdditionalDeductions, T1Client.TP1OtherDedAdditionalDeductions, new int[] { 0 }, new int[] { 0 }, new int[] {  });
				// Every field in this list is written by the lines above it, so reordering those
				// steps would leave stale amounts in the total.
				T1Client.TP1OtherDed[46] = T1Client.TP1OtherDed.NCSum(0, 12, 13, 14, 15, 16, 17, 18, 19, 27, 36, 63, 37, 38, 39, 40, 41, 42, 43, 44, 45, 65, 72, 78, 94, 130, 129) + T1Client.TP1OtherDedAdditionalDeductions.SumSlips(0);
				// Codes 1 to 25, skipping 10 and 21, plus code 88 for the additional table, which
				// is passed in as well. The breakdown goes to e-file slot 5.
				if (T1Client.TP1OtherDed[46] > 0)
					StructUtil.Assign2Values(T1Client.TP1OtherDed, 49, T1Client.TP1, 82, NewTP1Code(T1Client, new TTP1Code[] { TP1Code(1, T1Client.TP1OtherDed[0]),TP1Code(2, T1Client.TP1OtherDed[12]),TP1Code(3, T1Client.TP1OtherDed[13]),TP1Code(4, T1Client.TP1OtherDed[27]),TP1Code(5, T1Client.TP1OtherDed[14]),TP1Code(6, T1Client.TP1OtherDed[15]),TP1Code(7, T1Client.TP1OtherDed[16]),TP1Code(8, T1Client.TP1OtherDed[17]),
																				  TP1Code(9, T1Client.TP1OtherDed[18]),TP1Code(11, T1Client.TP1OtherDed[19]),TP1Code(12, T1Client.TP1OtherDed.NCSum(36, 63, 37, 38, 39)),TP1Code(13, T1Client.TP1OtherDed[40]),TP1Code(14, T1Client.TP1OtherDed[41]),TP1Code(15, T1Client.TP1OtherDed[42]),TP1Code(16, T1Client.TP1OtherDed[43]),TP1Code(17, T1Client.TP1OtherDed[44]),
																				  TP1Code(18, T1Client.TP1OtherDed[45]),TP1Code(19, T1Client.TP1OtherDed[65]),TP1Code(20, T1Client.TP1OtherDed[94]),TP1Code(22, T1Client.TP1OtherDed[72]),TP1Code(23, T1Client.TP1OtherDed[78]),TP1Code(24, T1Client.TP1OtherDed[130]),TP1Code(25, T1Client.TP1OtherDed[129]),
																				  TP1Code(88, T1Client.TP1OtherDedAdditionalDeductions.SumSlips(0))}, 88, 88, T1Client.TP1OtherDedAdditionalDeductions, T1Client.TP1OtherDed[46], StructUtil.ValueRef(T1Client.TP1EFILE, 5)));
				else {
					StructUtil.Assign2Values(T1Client.TP1OtherDed, 49, T1Client.TP1, 82, 0);
					T1Client.TP1EFILE.AndOrSF(5, ~default(FieldFlags), FieldFlags.P);
					T1Client.TP1EFILE.S[5] = String.Empty;
				}
				T1Client.TP1.AssignR(83, T1Client.T1, 131, T1Client.TP1OtherDed[46]);
				// CalcT1012A and CalcT1012B run last, after every field above is final.
				CalcT1012A(T1Client); CalcT1012B(T1Client);
			}
		}
		/// <summary>
		/// Visits rows 0 through GroupCount-2, so the last row is never processed. Each row's link
		/// is looked up first in its owner's TP1 table, then in the other table. A row with B[2]
		/// equal to 1 gets a linked row, created blank in cTP1Donations if none exists, and its
		/// text with flags and its amount are copied across. Any other row loses all its links.
		/// </summary>
		public static void ShareDonationsTable(TExpandingGroup aT1Donations, TExpandingGroup cTP1Donations, TExpandingGroup sTP1Donations) {
			for (int k=0;k<=aT1Donations.GroupCount - 2;k++) {
				TSingleGroup bT1Donation = aT1Donations[k];
				TSingleGroup cLink = ((TPrimativeGroup)bT1Donation).FindLinkSingle(cTP1Donations);
				if (cLink == null)
					cLink = ((TPrimativeGroup)bT1Donation).FindLinkSingle(sTP1Donations);
				if (bT1Donation.B[2] == 1) {
					if (cLink == null) {
						cLink = cTP1Donations.GetBlank();
						((TPrimativeGroup)bT1Donation).AddLink((TPrimativeGroup)cLink);
					}
					StructUtil.Spouse2Strings(cLink, null, 0, bT1Donation.S[0], bT1Donation.SF[0]);
					StructUtil.Spouse2Values(cLink, null, 0, bT1Donation[0]);
				}
				else if (cLink != null)
					((TPrimativeGroup)bT1Donation).RemoveAllLinks();
			}
		}
		/// <summary>
		/// With a spouse, each person's T1 tables feed their own TP1 tables and search the other
		/// person's for existing links. TP1 rows are then pruned against both people's T1 tables.
		/// Without a spouse, only the client's tables are used.
		/// </summary>
		public static void PrepareTP1Donations(T12012Client T1Client, T12012Client T1Spouse) {
			if (T1Spouse != null) {
				ShareDonationsTable(T1Client.T1DonationsTable, T1Client.TP1DonationsTable, T1Spouse.TP1DonationsTable);
				ShareDonationsTable(T1Client.T1DonationsUSTable, T1Client.TP1DonationsUSTable, T1Spouse.TP1DonationsUSTable);
				ShareDonationsTable(T1Spouse.T1DonationsTable, T1Spouse.TP1DonationsTable, T1Client.TP1DonationsTable);
				ShareDonationsTable(T1Spouse.T1DonationsUSTable, T1Spouse.TP1DonationsUSTable, T1Client.TP1DonationsUSTable);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DonationsTable, T1Spouse.T1DonationsTable }, T1Client.TP1DonationsTable);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DonationsUSTable, T1Spouse.T1DonationsUSTable }, T1Client.TP1DonationsUSTable);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DonationsTable, T1Spouse.T1DonationsTable }, T1Spouse.TP1DonationsTable);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DonationsUSTable, T1Spouse.T1DonationsUSTable }, T1Spouse.TP1DonationsUSTable);
			}
			else {
				ShareDonationsTable(T1Client.T1DonationsTable, T1Client.TP1DonationsTable, null);
				ShareDonationsTable(T1Client.T1DonationsUSTable, T1Client.TP1DonationsUSTable, null);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DonationsTable }, T1Client.TP1DonationsTable);
				T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DonationsUSTable }, T1Client.TP1DonationsUSTable);
			}
			if (T1Spouse != null) {
				T12012Client SrcT1Client, OthT011Client;
				// The client is the source when any of its six donation groups has bit 64 set in
				// Changes; otherwise the spouse is the source. Example: Changes values of 0, 0,
				// 64, 0, 0, 0 OR to 64, so the client is chosen.
				if (((int)(((TPrimativeGroup)T1Client.T1Donations).Changes | ((TPrimativeGroup)T1Client.T1DonationsTable).Changes | ((TPrimativeGroup)T1Client.T1DonationsUSTable).Changes | ((TPrimativeGroup)T1Client.TP1Donations).Changes |
					((TPrimativeGroup)T1Client.TP1DonationsTable).Changes | ((TPrimativeGroup)T1Client.TP1DonationsUSTable).Changes) & 64) != 0) {
					SrcT1Client = T1Client; OthT011Client = T1Spouse;
				}
				else {
					SrcT1Client = T1Spouse; OthT011Client = T1Client;
				}
				decimal T1ClientValue = SrcT1Client.RL1Summary[11] + SrcT1Client.RL8Summary[3] + SumRL15Table(SrcT1Client, 16) + SumRL16Box(SrcT1Client, 16);
				decimal T1SpouseValue = OthT011Client.RL1Summary[11] + OthT011Client.RL8Summary[3] + SumRL15Table(OthT011Client, 16) + SumRL16Box(OthT011Client, 16);
				// B[1] of 0 keeps each person's own amount and sets the other to 0. B[1] of 1 puts
				// the combined amount on the source and sets the other to 2 with amount 0. Any
				// other value gives the combined amount to the other and sets it to 1. PeekB skips
				// writing a flag that already matches. Example: 300 and 200 with B[1] = 1 gives
				// the source 500 and the other 0.
				switch (SrcT1Client.TP1Donations.B[1]) {
					case 0:
						SrcT1Client.TP1Donations[1] = T1ClientValue;
						if (OthT011Client.TP1Donations.PeekB(1) != 0) OthT011Client.TP1Donations.B[1] = 0;
						OthT011Client.TP1Donations[1] = T1SpouseValue;
						break;
					case 1:
						SrcT1Client.TP1Donations[1] = T1ClientValue + T1SpouseValue;
						if (OthT011Client.TP1Donations.PeekB(1) != 2) OthT011Client.TP1Donations.B[1] = 2;
						OthT011Client.TP1Donations[1] = 0;
						break;
					default:
						SrcT1Client.TP1Donations[1] = 0;
						if (OthT011Client.TP1Donations.PeekB(1) != 1) OthT011Client.TP1Donations.B[1] = 1;
						OthT011Client.TP1Donations[1] = T1ClientValue + T1SpouseValue;
						break;
				}
			}
			else if (T1Client.TP1Donations.B[1] < 2)
				T1Client.TP1Donations[1] = T1Client.RL1Summary[11] + T1Client.RL8Summary[3] + SumRL15Table(T1Client, 16) + SumRL16Box(T1Client, 16);
			else
				T1Client.TP1Donations[1] = 0;
		}
		/// <summary>
		/// Fills most fields of TP1Donations, starting from TP1Donations[1] as PrepareTP1Donations
		/// leaves it. It returns Value1, the capacity left after field 22.
		/// </summary>
		public static decimal CalcDonations(T12012Client T1Client, T12012Client T1Spouse) {
			decimal Value, Value1;
			TSingleGroup TP1enQc = T1Client.TP1Donations;
			TExpandingGroup TP1DonationsTble = T1Client.TP1DonationsTable;
			TExpandingGroup TP1DonationsUS = T1Client.TP1DonationsUSTable;
			TP1enQc[0] = TP1enQc[1] + TP1DonationsTble.SumSlips(0);
			TP1enQc[2] = TP1enQc[0];
			// The US table's slip total goes into both field 60 and field 40.
			StructUtil.Assign2Values(TP1enQc, 60, TP1enQc, 40, TP1DonationsUS.SumSlips(0));
			TP1enQc[68] = T1Client.T1Donations[65];
			TP1enQc[69] = T1Client.T1Donations[66];
			TP1enQc[70] = T1Client.T1Donations[67];
			TP1enQc[71] = TP1enQc.Sum(68, 70);
			TP1enQc[36] = TP1enQc.NCSum(20, 23, 26, 29, 32);
			TP1enQc[3] = TP1enQc[36];
			TP1enQc[42] = TP1enQc.Sum(40, 41);
			TP1enQc[6] = TP1enQc.NCSum(2, 71, 3);
			TP1enQc[43] = TP1enQc.NCSum(6, 42);
			TP1enQc[44] = T1Client.T1Donations[44];
			TP1enQc[45] = T1Client.TP1[68];
			int Year = 0, Month = 0, Day = 0;
			// Only the year of the date in T1Info[4] is compared. A match copies fields 44 and 45
			// in full; any other year scales them by TP1DonationsLimitIncomeRate through CDollar.
			TDateTime.DecodeDate(T1Client.T1Info[4], ref Year, ref Month, ref Day);
			if (Year == TaxConstants.TaxYear) {
				TP1enQc[46] = TP1enQc[44];
				TP1enQc[7] = TP1enQc[45];
			}
			else {
				TP1enQc[46] = MathUtil.CDollar(TP1enQc[44] * TaxConstants.TP1DonationsLimitIncomeRate);
				TP1enQc[7] = MathUtil.CDollar(TP1enQc[45] * TaxConstants.TP1DonationsLimitIncomeRate);
			}
			TP1enQc[47] = T1Client.T1Donations[47];
			TP1enQc[8] = T1Client.T1Donations[8];
			TP1enQc[48] = T1Client.T1Donations[48];
			TP1enQc[9] = T1Client.T1Donations[9];
			TP1enQc[49] = TP1enQc.Sum(47, 48);
			TP1enQc[10] = TP1enQc.Sum(8, 9);
			TP1enQc[50] = MathUtil.CDollar(TP1enQc[49] * TaxConstants.TP1DonationsLimitPropertyGiftsRate);
			TP1enQc[11] = MathUtil.CDollar(TP1enQc[10] * TaxConstants.TP1DonationsLimitPropertyGiftsRate);
			TP1enQc[51] = TP1enQc.NCSum(46, 50);
			TP1enQc[52] = TP1enQc.NCSum(7, 11);
			// Value drives every cap below. It is TP1ScheduleE[2] less the rated TP1 credits and
			// the other TP1 fields, including TP1ScheduleE[17], passed through CFindPos.
			Value = MathUtil.CFindPos(T1Client.TP1ScheduleE[2] - ((MathUtil.CDollar(T1Client.TP1.NCSum(49, 101, 107, 111, 113, 115, 116) * TaxConstants.TP1LossesToApplyCreditRate) + T1Client.TP1.NCSum(153, 154) + T1Client.TP1.PeekR(162) + T1Client.TP1[208] + T1Client.TP1ScheduleE.PeekR(17))));
			TP1enQc[54] = TP1enQc[51];
			TP1enQc[65] = TaxConstants.TP1DonationsCharitableDonationsRate * 10000.00M;
			// Two-band cap. Below TP1DonationsLowRateLimit, it is Value divided by
			// QCLowDonationsRate. Otherwise, the part above the limit is divided by
			// QCHighDonationsRate and the limit divided by the low rate is added. Example: with
			// limit 200, low rate 0.2, high rate 0.25 and Value 300, the cap is 400 + 1000 = 1400,
			// then taken as the minimum with fields 54 and 42.
			if (Value < TaxConstants.TP1DonationsLowRateLimit)
				TP1enQc[53] = MathUtil.CFindMinList(TP1enQc[54], MathUtil.CDollar(Value / TaxConstants.QCLowDonationsRate), TP1enQc[42]);
			else
				TP1enQc[53] = MathUtil.CFindMinList(TP1enQc[54], MathUtil.CDollar((Value - TaxConstants.TP1DonationsLowRateLimit) / TaxConstants.QCHighDonationsRate) + (TaxConstants.TP1DonationsLowRateLimit / TaxConstants.QCLowDonationsRate), TP1enQc[42]);
			TP1enQc[56] = TP1enQc[53];
			TP1enQc[58] = MathUtil.CFindPos(TP1enQc[42] - TP1enQc[56]);
			TP1enQc[12] = MathUtil.CFindPos(TP1enQc[52] - TP1enQc[53]);
			// Same cap, less the amount already used in field 56, also limited by field 12 and
			// field 6.
			if (Value < TaxConstants.TP1DonationsLowRateLimit)
				TP1enQc[13] = MathUtil.CFindMinList(TP1enQc[12], MathUtil.CDollar(Value / TaxConstants.QCLowDonationsRate) - TP1enQc[56], TP1enQc[6]);
			else
				TP1enQc[13] = MathUtil.CFindMinList(TP1enQc[12], MathUtil.CDollar((Value - TaxConstants.TP1DonationsLowRateLimit) / TaxConstants.QCHighDonationsRate) + (TaxConstants.TP1DonationsLowRateLimit / TaxConstants.QCLowDonationsRate) - TP1enQc[56], TP1enQc[6]);
			TP1enQc[5] = MathUtil.CFindPos(TP1enQc.NCSum(2, 36, 71) - TP1enQc[13]) - MathUtil.CFindPos(TP1enQc[20] - TP1enQc[13]);
			TP1enQc[55] = TP1enQc.NCSum(12, 54);
			TP1enQc[57] = TP1enQc.NCSum(13, 56);
			TP1enQc[59] = TP1enQc.NCSum(5, 58);
			TP1enQc[15] = SumRL15Table(T1Client, 17);
			TP1enQc[4] = T1Client.T1Donations[39];
			TP1enQc[39] = MathUtil.CDollar(TP1enQc[4] * TaxConstants.TP1DonationsWorkOfArtRate);
			TP1enQc[16] = T1Client.T1Donations[16];
			TP1enQc[17] = TP1enQc.Sum(14, 16) + TP1enQc[39];
			// Whatever cap is left after fields 13 and 56 bounds field 18. CFindPos keeps it from
			// going below zero before the minimum is taken.
			if (Value < TaxConstants.TP1DonationsLowRateLimit)
				TP1enQc[18] = MathUtil.CFindMin(TP1enQc[17], MathUtil.CFindPos(MathUtil.CDollar(Value / TaxConstants.QCLowDonationsRate) - TP1enQc.NCSum(13, 56)));
			else
				TP1enQc[18] = MathUtil.CFindMin(TP1enQc[17], MathUtil.CFindPos(MathUtil.CDollar((Value - TaxConstants.TP1DonationsLowRateLimit) / TaxConstants.QCHighDonationsRate) + (TaxConstants.TP1DonationsLowRateLimit / TaxConstants.QCLowDonationsRate) - TP1enQc.NCSum(13, 56)));
			TP1enQc[19] = MathUtil.CFindPos(TP1enQc[17] - TP1enQc[18]);
			// Field 61 is written both here and to TP1[209], which the caller splits at 200.
			StructUtil.Assign2Values(TP1enQc, 61, T1Client.TP1, 209, TP1enQc.NCSum(18, 57));
			// Field 62 is the part of field 61 up to the limit divided by the low rate; field 63
			// is the excess, which is credited at the charitable rate in field 64.
			TP1enQc[62] = MathUtil.CFindMin(TP1enQc[61], TaxConstants.TP1DonationsLowRateLimit / TaxConstants.QCLowDonationsRate);
			TP1enQc[63] = MathUtil.CFindPos(TP1enQc[61] - TP1enQc[62]);
			TP1enQc[64] = MathUtil.CDollar(MathUtil.CMulDiv(TP1enQc[63], TP1enQc[65], 10000.00M));
			TP1enQc[22] = TP1enQc.NCSum(62, 64);
			// No CFindPos here, so Value1 can be negative.
			Value1 = MathUtil.CDollar(Value / TaxConstants.QCLowDonationsRate) - TP1enQc[22];
			TP1enQc[21] = TP1enQc[20];
			// A cascade over field 13. Example: field 13 at 1000, field 20 at 300, field 23 at 500
			// and field 26 at 400 give 21 = 300, 24 = min(500, 700) = 500 and 27 = min(400, 200) =
			// 200.
			TP1enQc[24] = MathUtil.CFindMin(TP1enQc[23], MathUtil.CFindPos(TP1enQc[13] - TP1enQc[21]));
			TP1enQc[27] = MathUtil.CFindMin(TP1enQc[26], MathUtil.CFindPos(TP1enQc[13] - TP1enQc.NCSum(21, 24)));
			TP1enQc[30] = MathUtil.CFindMin(TP1enQc[29], MathUtil.CFindPos(TP1enQc[13] - TP1enQc.NCSum(21, 24, 27)));
			TP1enQc[33] = MathUtil.CFindMin(TP1enQc[32], MathUtil.CFindPos(TP1enQc[13] - TP1enQc.NCSum(21, 24, 27, 30)));
			TP1enQc[37] = TP1enQc.Sum(21, 33, 3);
			// i takes 25, 28, 31 and 34. Each field is the one two before it less the one just
			// before it, for example 25 = 23 − 24.
			for (int i = 25; i < 35; i += 3)
				TP1enQc[i] = MathUtil.CFindPos(TP1enQc[i - 2] - TP1enQc[i - 1]);
			TP1enQc[35] = MathUtil.CFindPos(TP1enQc[5] - TP1enQc.NCSum(25, 28, 31, 34));
			TP1enQc[38] = TP1enQc.Sum(25, 34, 3) + TP1enQc[35];
			return Value1;
		}
		/// <summary>
		/// Field 8 takes the smaller of field 7 and Value, with Value floored by CFindPos. Field 9
		/// carries the rest, except that it is forced to 0 when Bankrupt.B[1] is 1.
		/// </summary>
		public static void CalcScheduleM(T12012Client T1Client, decimal Value) {
			T1Client.TP1ScheduleM[6] = T1Client.T1Student[2];
			T1Client.TP1ScheduleM[7] = T1Client.TP1ScheduleM.Sum(5, 6);
			T1Client.TP1ScheduleM[8] = MathUtil.CFindMin(T1Client.TP1ScheduleM[7], MathUtil.CFindPos(Value));
			if (T1Client.Bankrupt.B[1] == 1)
				T1Client.TP1ScheduleM[9] = 0;
			else
				T1Client.TP1ScheduleM[9] = MathUtil.CFindPos(T1Client.TP1ScheduleM[7] - T1Client.TP1ScheduleM[8]);
		}

		public static void CalcTP1DonationsAndTotalNonRefundableCredits(T12012Client T1Client, T12012Client T1Spouse, bool Resident) {
			if (T1Client.TP1Calc.B[2] > 0) {
				T1Client.TP663[1] = TaxConstants.TaxYear;
				T1Client.TP663.S[1] = String.Format("{0} {1}", T1Client.T1Info.S[4], T1Client.T1Info.S[3].Trim());
				T1Client.TP663.S[3] = T1Client.TP1Calc.S[2];
				T1Client.TP663.S[4] = T1Client.T1Info.S[10];
				T1Client.TP663.S[5] = T1Client.T1Info.S[1];
				T1Client.TP663[7] = MathUtil.CFindMin(T1Client.TP663[5], T1Client.TP663[6]);
				// CSafeDivide guards the ratio against field 8.
				T1Client.TP663[9] = MathUtil.CSafeDivide(T1Client.TP663[7], T1Client.TP663[8]);
				T1Client.TP663[10] = T1Client.TP663[15] * TaxConstants.TP6719EligibleDividends + T1Client.TP663[16] * TaxConstants.TP6719OrdinaryDividends;
				T1Client.TP663[11] = T1Client.TP663[4];
				T1Client.TP663[12] = T1Client.TP663.Sum(10, 11);
				// R[25] is read as a percentage. Example: a ratio of 0.5, field 12 at 1000 and
				// R[25] at 40 give 200.
				T1Client.TP663.R[13] = MathUtil.CDollar(T1Client.TP663[9] * T1Client.TP663[12] * (T1Client.TP663.R[25] / 100));
				T1Client.TP663[14] = T1Client.T1Info[7];
				T1Client.TP1ScheduleE[17] = T1Client.TP663[13];
				if (T1Client.TP1ScheduleE[17] > 0)
					T1Client.TP1.B[12] = 1;
				else
					T1Client.TP1.B[12] = 0;
				decimal TotalDonations = MathUtil.CDollar(CalcDonations(T1Client, T1Spouse));
				// TP1[209], written by CalcDonations, is split at 200 between the low and high
				// rates. Example: 500 splits into 200 and 300.
				T1Client.TP1[210] = MathUtil.CFindMin(T1Client.TP1[209], 200M);
				T1Client.TP1[211] = MathUtil.CDollar(T1Client.TP1[210] * TaxConstants.QCLowDonationsRate);
				T1Client.TP1[212] = MathUtil.CFindPos(T1Client.TP1[209] - T1Client.TP1[210]);
				T1Client.TP1[213] = MathUtil.CDollar(T1Client.TP1[212] * TaxConstants.QCHighDonationsRate);
				CalcScheduleT(T1Client, TotalDonations);
				// CalcScheduleM receives what is left of TotalDonations after TP1ScheduleT[5].
				CalcScheduleM(T1Client, MathUtil.CFindPos(TotalDonations - T1Client.TP1ScheduleT[5]));
				// Non-residents get 0 for both donation credit lines.
				if (Resident) {
					T1Client.TP1[117] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP1ScheduleT[5], TotalDonations));
					T1Client.TP1[118] = T1Client.TP1ScheduleM[8];
				}
				else {
					T1Client.TP1[117] = 0;
					T1Client.TP1[118] = 0;
				}
				T1Client.TP1[222] = T1Client.TP1ScheduleA[34];
				// The sum includes fields 117, 118 and 222, which are set just above, so it must
				// follow them.
				T1Client.TP1[122] = T1Client.TP1.NCSum(49, 101, 107, 111, 113, 115, 116, 117, 118, 222);
				T1Client.TP1[123] = TaxConstants.TP1NonRefundableCreditRate;
				// TP1[123] is treated as a percentage. Example: 10000 at 20 gives 2000.
				T1Client.TP1[207] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1[122], T1Client.TP1[123], 100));
				StructUtil.Assign2Values(T1Client.TP1, 124, T1Client.TP1, 151, T1Client.TP1.NCSum(63, 207, 208, 211, 213, 231));
			}
		}
	}
}
