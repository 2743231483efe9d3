/*
 * Fills TP1 groups for a client: deductions that lead to taxable income, the donation credit, and
 * the total of non-refundable credits. Amounts come from federal T1 groups, slip summaries and
 * other forms. CalcTP1TaxableIncomePart2 and CalcTP1DonationsAndTotalNonRefundableCredits do
 * nothing unless TP1Calc.B[2] is positive. PrepareTP1Donations runs ShareDonationsTable to link
 * flagged federal donation rows to TP1 rows, removes TP1 rows that no federal row links to, and
 * splits the slip-reported donation amount between client and spouse. CalcDonations reads those
 * rows and returns an amount that the credits method passes to CalcScheduleT and CalcScheduleM.
 */
using System;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Form;
using ProFileTL.Group;
using ProFileTL.Misc;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Form;
using ProFileTL.Util;
using ProFileTL;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
		public static void CalcTP1TaxableIncomePart2( T12011Client T1Client, T12011Client T1Spouse )
		{
			// When TP1Calc.B[2] is zero or less, the whole block is skipped and every TP1 slot
			// written below keeps its earlier value.
			if ( T1Client . TP1Calc . B[2] > 0 )
			{
				T1Client . TP1OtherDed[82] = T1Client . RL5Summary[4];
				T1Client . TP1OtherDed[90] = T1Client . RL5Summary[12];
				T1Client . TP1OtherDed[128] = T1Client . TP72630 . SumForms(2);
				T1Client . TP1OtherDed[87] = T1Client . TP1ScheduleN[23];
				// Slot 88 adds the slots filled just above to slots 26, 83, 84, 85, 126 and 127,
				// which must already hold their values.
				T1Client . TP1OtherDed[88] = T1Client . TP1OtherDed . NCSum(new int[]{26, 82, 90, 83, 84, 85, 87, 126, 127, 128});
				if ( T1Client . TP1OtherDed[88] > 0 )
				{
					// A positive total puts a code from NewTP1Code into TP1 slot 220, mirrored in
					// TP1OtherDed slot 125. Each source amount gets its own code number, except
					// slots 83 and 90, which share code 2. A reference to TP1EFILE entry 3 is
					// passed in with the total.
					StructUtil . Assign2Values(T1Client . TP1OtherDed, 125, T1Client . TP1, 220, NewTP1Code(T1Client, new TTP1Code[]{TP1Code(1, T1Client . TP1OtherDed[82]), TP1Code(2, T1Client . TP1OtherDed . NCSum(new int[]{83, 90})), TP1Code(3, T1Client . TP1OtherDed[126]), TP1Code(4, T1Client . TP1OtherDed[84]), TP1Code(5, T1Client . TP1OtherDed[127]), TP1Code(6, T1Client . TP1OtherDed[26]), TP1Code(7, T1Client . TP1OtherDed[85]), TP1Code(8, T1Client . TP1OtherDed[128]), TP1Code(9, T1Client . TP1OtherDed[87])}, 0, 28, null, T1Client . TP1OtherDed[88], StructUtil . ValueRef(T1Client . TP1EFILE, 3)));
				}
				else
				{
					// With no amount the code slot is set to zero, and TP1EFILE entry 3 has its
					// flags reset through AndOrSF and its string cleared, so a code from an
					// earlier run does not remain.
					StructUtil . Assign2Values(T1Client . TP1OtherDed, 125, T1Client . TP1, 220, 0);
					T1Client . TP1EFILE . AndOrSF(3, unchecked(( FieldFlags ) ( -1 )), ( FieldFlags ) 2);
					T1Client . TP1EFILE . S[3] = "";
				}
				T1Client . TP1[69] = T1Client . TP1OtherDed[88];
				T1Client . TP1[71] = T1Client . TP1 . NCSum(new int[]{38, 69, 206});
				// The only difference between the branches is T1206[2]: it is added to slot 81
				// only when T1Calc[0] is below 18.
				if ( T1Client . T1Calc[0] < ( decimal ) 18 )
				{
					T1Client . TP1[81] = T1Client . T1206[2] + MathUtil . CFindPos(T1Client . TP1[29] - T1Client . T1SocialBenefitsRepayment[41]) + T1Client . TP1OtherIncome[35] + T1Client . T4E[11];
				}
				else
				{
					T1Client . TP1[81] = MathUtil . CFindPos(T1Client . TP1[29] - T1Client . T1SocialBenefitsRepayment[41]) + T1Client . TP1OtherIncome[35] + T1Client . T4E[11];
				}
				// CalcScheduleD runs here, before the slots it does not touch are filled, so its
				// own results are in place for the later deduction groups.
				CalcScheduleD(T1Client, T1Spouse);
				T1Client . TP1OtherDed[113] = T1Client . TP96555[75];
				T1Client . TP1OtherDed[115] = T1Client . TP96532[34];
				T1Client . TP1OtherDed[77] = T1Client . TP1OtherDed . NCSum(new int[]{113, 115, 116});
				if ( T1Client . TP1OtherDed[77] > 0 )
				{
					// Same pattern as slot 220: codes 1, 3 and 4 are built from slots 113, 115 and
					// 116, and TP1EFILE entry 30 goes with them.
					StructUtil . Assign2Values(T1Client . TP1OtherDed, 112, T1Client . TP1, 221, NewTP1Code(T1Client, new TTP1Code[]{TP1Code(1, T1Client . TP1OtherDed[113]), TP1Code(3, T1Client . TP1OtherDed[115]), TP1Code(4, T1Client . TP1OtherDed[116])}, 0, 80, null, T1Client . TP1OtherDed[77], StructUtil . ValueRef(T1Client . TP1EFILE, 30)));
				}
				else
				{
					StructUtil . Assign2Values(T1Client . TP1OtherDed, 112, T1Client . TP1, 221, 0);
					T1Client . TP1EFILE . AndOrSF(30, unchecked(( FieldFlags ) ( -1 )), ( FieldFlags ) 2);
					T1Client . TP1EFILE . S[30] = "";
				}
				T1Client . TP1[75] = T1Client . TP1OtherDed[77];
				T1Client . TP1OtherDed . AssignR(0, T1Client . T1, 123, T1Client . T4Summary[13]);
				// Worked example: if slots 36, 37, 40 and 41 add up to 1,000 and the other terms
				// are zero, R[12] is 500. The last term takes a quarter of the T1212 excess over
				// election slot 1.
				T1Client . TP1OtherDed . R[12] = T1Client . T1OtherDed . NCSum(new int[]{36, 37, 40, 41}) * ( decimal ) 0.5 + T1Client . T1OtherDed . R[87] + T1Client . TP1129Election . R[3] + MathUtil . CFindPos(T1Client . T1212 . R[4] - T1Client . TP1129Election . R[1]) * ( decimal ) 0.25;
				decimal Amount;
				Amount = 0;
				// Adds R[1] of every support-table row whose B[0] equals 1. With no rows, or no
				// flagged rows, Amount stays 0.
				for ( int i = 0; i < T1Client . TP1SupportTable1 . GroupCount; i ++ )
				{
					if ( ((TSingleGroup) T1Client . TP1SupportTable1[i]) . B[0] == ( byte ) 1 )
					{
						Amount = Amount + ((TSingleGroup) T1Client . TP1SupportTable1[i]) . R[1];
					}
				}
				T1Client . TP1OtherDed . AssignR(38, T1Client . T1OtherDed, 50, Amount);
				T1Client . TP1OtherDed[39] = T1Client . T1OtherDed . NCSum(new int[]{59, 61}) + T1Client . TP1ForeignSummary[11];
				T1Client . TP1OtherDed[40] = T1Client . RL11Summary[8] + SumRL15Table(T1Client, 37);
				T1Client . TP1OtherDed[42] = T1Client . RL17[0];
				T1Client . TP1OtherDed[78] = T1Client . RL1Summary[36] + T1Client . RL1Summary[51];
				T1Client . TP1OtherDed[130] = T1Client . UCCB[1];
				T1Client . TP1OtherDed[129] = T1Client . T1OtherDed[91];
				// The extra-deductions table is copied before SumSlips(0) reads it on the next
				// lines, so its total matches the federal rows.
				T1TaxUtil . LinkAndCopyTables(T1Client . T1OtherDedAdditionalDeductions, T1Client . TP1OtherDedAdditionalDeductions, new int[]{0}, new int[]{0}, new int[]{});
				// Slot 46 is the grand total of other deductions. It includes the
				// additional-deductions table, which also gets its own code, 88, below.
				T1Client . TP1OtherDed[46] = T1Client . TP1OtherDed . NCSum(new int[]{0, 12, 13, 14, 15, 16, 17, 18, 19, 27, 36, 63, 37, 38, 39, 40, 41, 42, 43, 44, 45, 65, 72, 78, 94, 130, 129}) + T1Client . TP1OtherDedAdditionalDeductions . SumSlips(0);  
				if ( T1Client . TP1OtherDed[46] > 0 )
				{
					StructUtil . Assign2Values(T1Client . TP1OtherDed, 49, T1Client . TP1, 82, NewTP1Code(T1Client, new TTP1Code[]{TP1Code(1, T1Client . TP1OtherDed[0]), TP1Code(2, T1Client . TP1OtherDed[12]), TP1Code(3, T1Client . TP1OtherDed[13]), TP1Code(4, T1Client . TP1OtherDed[27]), TP1Code(5, T1Client . TP1OtherDed[14]), TP1Code(6, T1Client . TP1OtherDed[15]), TP1Code(7, T1Client . TP1OtherDed[16]), TP1Code(8, T1Client . TP1OtherDed[17]), TP1Code(9, T1Client . TP1OtherDed[18]), TP1Code(11, T1Client . TP1OtherDed[19]), TP1Code(12, T1Client . TP1OtherDed . NCSum(new int[]{36, 63, 37, 38, 39})), TP1Code(13, T1Client . TP1OtherDed[40]), TP1Code(14, T1Client . TP1OtherDed[41]), TP1Code(15, T1Client . TP1OtherDed[42]), TP1Code(16, T1Client . TP1OtherDed[43]), TP1Code(17, T1Client . TP1OtherDed[44]), TP1Code(18, T1Client . TP1OtherDed[45]), TP1Code(19, T1Client . TP1OtherDed[65]), TP1Code(20, T1Client . TP1OtherDed[94]), TP1Code(22, T1Client . TP1OtherDed[72]), TP1Code(23, T1Client . TP1OtherDed[78]), TP1Code(24, T1Client . TP1OtherDed[130]), TP1Code(25, T1Client . TP1OtherDed[129]), TP1Code(88, T1Client . TP1OtherDedAdditionalDeductions . SumSlips(0))}, 0, 88, T1Client . TP1OtherDedAdditionalDeductions, T1Client . TP1OtherDed[46], StructUtil . ValueRef(T1Client . TP1EFILE, 5)));
				}
				else
				{
					StructUtil . Assign2Values(T1Client . TP1OtherDed, 49, T1Client . TP1, 82, 0);
					T1Client . TP1EFILE . AndOrSF(5, unchecked(( FieldFlags ) ( -1 )), ( FieldFlags ) 2);
					T1Client . TP1EFILE . S[5] = "";
				}
				T1Client . TP1 . AssignR(83, T1Client . T1, 131, T1Client . TP1OtherDed[46]);
				// The T1012A and T1012B calculations run last, after TP1 slot 83 and T1 slot 131
				// have their final deduction total.
				CalcT1012A(T1Client);
				CalcT1012B(T1Client);
			}
		}
        public static void ShareDonationsTable(TExpandingGroup aT1Donations, TExpandingGroup cTP1Donations, TExpandingGroup sTP1Donations)
		{
			int i;
			int Stop;
			// The loop runs to GroupCount - 2 inclusive, so the last row is never processed. With
			// 5 rows, rows 0 to 3 are handled.
			Stop = aT1Donations . GroupCount - 2;
			for ( i = 0; i <= Stop; i ++ )
			{
				TSingleGroup T1Donation = aT1Donations[i];
				// The client TP1 table is searched first, then the spouse table. A row already
				// linked on the spouse side is updated there rather than copied again.
				TSingleGroup T1TP1Donation = T1Donation . FindLinkSingle(cTP1Donations);
				if ( T1TP1Donation == null )
				{
					T1TP1Donation = T1Donation . FindLinkSingle(sTP1Donations);
				}
				// Only rows with B[2] equal to 1 are copied. A new blank TP1 row is taken from the
				// client table and linked only when no existing link was found.
				if ( T1Donation . B[2] == 1 )
				{
					if ( T1TP1Donation == null )
					{
						T1TP1Donation = cTP1Donations . GetBlank();
						T1Donation . AddLink(T1TP1Donation);
					}
					StructUtil . Spouse2Strings(T1TP1Donation, null, 0, T1Donation . S[0], T1Donation . SF[0]);
					StructUtil . Spouse2Values(T1TP1Donation, null, 0, T1Donation[0]);
				}
				else
				{
					// An unflagged row loses all its links. RemoveUnlinkedGroups in
					// PrepareTP1Donations then deletes TP1 rows that no federal row points to.
					if ( T1TP1Donation != null )
					{
						T1Donation . RemoveAllLinks();
					}
				}
			}
		}
        public static void PrepareTP1Donations(T12011Client T1Client, T12011Client T1Spouse)
		{
			T12011Client LeadDonationClient;
			T12011Client FollowDonationClient;
			decimal LeadAmount;
			decimal FollowAmount;
			if ( T1Spouse != null )
			{
				// Each spouse's federal tables are shared before any removal runs, so rows linked
				// to either spouse survive the RemoveUnlinkedGroups calls that follow.
				ShareDonationsTable(T1Client . T1DonationsTable, T1Client . TP1DonationsTable, T1Spouse . TP1DonationsTable);
				ShareDonationsTable(T1Client . T1DonationsUSTable, T1Client . TP1DonationsUSTable, T1Spouse . TP1DonationsUSTable);
				ShareDonationsTable(T1Spouse . T1DonationsTable, T1Spouse . TP1DonationsTable, T1Client . TP1DonationsTable);
				ShareDonationsTable(T1Spouse . T1DonationsUSTable, T1Spouse . TP1DonationsUSTable, T1Client . TP1DonationsUSTable);
				T1TaxUtil . RemoveUnlinkedGroups(new TExpandingGroup[]{T1Client . T1DonationsTable, T1Spouse . T1DonationsTable}, T1Client . TP1DonationsTable);
				T1TaxUtil . RemoveUnlinkedGroups(new TExpandingGroup[]{T1Client . T1DonationsUSTable, T1Spouse . T1DonationsUSTable}, T1Client . TP1DonationsUSTable);
				T1TaxUtil . RemoveUnlinkedGroups(new TExpandingGroup[]{T1Client . T1DonationsTable, T1Spouse . T1DonationsTable}, T1Spouse . TP1DonationsTable);
				T1TaxUtil . RemoveUnlinkedGroups(new TExpandingGroup[]{T1Client . T1DonationsUSTable, T1Spouse . T1DonationsUSTable}, T1Spouse . TP1DonationsUSTable);
			}
			else
			{
				ShareDonationsTable(T1Client . T1DonationsTable, T1Client . TP1DonationsTable, null);
				ShareDonationsTable(T1Client . T1DonationsUSTable, T1Client . TP1DonationsUSTable, null);
				T1TaxUtil . RemoveUnlinkedGroups(new TExpandingGroup[]{T1Client . T1DonationsTable}, T1Client . TP1DonationsTable);
				T1TaxUtil . RemoveUnlinkedGroups(new TExpandingGroup[]{T1Client . T1DonationsUSTable}, T1Client . TP1DonationsUSTable);
			}
			if ( T1Spouse != null )
			{
				// If any of the client's six donation groups has flag 64 set in Changes, the
				// client leads; otherwise the spouse leads. The lead's B[1] choice then decides
				// the split.
				if ( ((T1Client . T1Donations . Changes | T1Client . T1DonationsTable . Changes | T1Client . T1DonationsUSTable . Changes | T1Client . TP1Donations . Changes | T1Client . TP1DonationsTable . Changes | T1Client . TP1DonationsUSTable . Changes) & ( FieldFlags ) 64) != 0 )
				{
					LeadDonationClient = T1Client;
					FollowDonationClient = T1Spouse;
				}
				else
				{
					LeadDonationClient = T1Spouse;
					FollowDonationClient = T1Client;
				}
				LeadAmount = LeadDonationClient . RL1Summary[11] + LeadDonationClient . RL8Summary[3] + SumRL15Table(LeadDonationClient, 16) + SumRL16Box(LeadDonationClient, new int[]{16});
				FollowAmount = FollowDonationClient . RL1Summary[11] + FollowDonationClient . RL8Summary[3] + SumRL15Table(FollowDonationClient, 16) + SumRL16Box(FollowDonationClient, new int[]{16});
				// Example with lead 300 and follower 200. Case 0: each keeps its own amount. Case
				// 1: lead 500, follower 0. Any other value: lead 0, follower 500. The follower's
				// B[1] is set to the matching value (0, 2 or 1), and it is written only when it
				// differs.
				switch ( LeadDonationClient . TP1Donations . B[1] )
				{
					case 0 :
						LeadDonationClient . TP1Donations[1] = LeadAmount;
						if ( FollowDonationClient . TP1Donations . PeekB(1) != 0 )
						{
							FollowDonationClient . TP1Donations . B[1] = ( byte ) 0;
						}
						FollowDonationClient . TP1Donations[1] = FollowAmount;
						break;
					case 1 :
						LeadDonationClient . TP1Donations[1] = LeadAmount + FollowAmount;
						if ( FollowDonationClient . TP1Donations . PeekB(1) != 2 )
						{
							FollowDonationClient . TP1Donations . B[1] = ( byte ) 2;
						}
						FollowDonationClient . TP1Donations[1] = 0;
						break;
					default :
						LeadDonationClient . TP1Donations[1] = 0;
						if ( FollowDonationClient . TP1Donations . PeekB(1) != 1 )
						{
							FollowDonationClient . TP1Donations . B[1] = ( byte ) 1;
						}
						FollowDonationClient . TP1Donations[1] = LeadAmount + FollowAmount;
						break;
				}
			}
			else
			{
				// Without a spouse, a B[1] value of 2 or more leaves slot 1 at zero. Otherwise the
				// client's own slip amounts are used.
				if ( T1Client . TP1Donations . B[1] < 2 )
				{
					T1Client . TP1Donations[1] = T1Client . RL1Summary[11] + T1Client . RL8Summary[3] + SumRL15Table(T1Client, 16) + SumRL16Box(T1Client, new int[]{16});
				}
				else
				{
					T1Client . TP1Donations[1] = 0;
				}
			}
		}
        public static decimal CalcDonations(T12011Client T1Client, T12011Client T1Spouse)
		{
			decimal result;
			decimal UnusedQCCreditsAndDeductions;
			decimal TP1QuebecTaxableIncome;
			TSingleGroup TP1Donations;
			TExpandingGroup TP1DonationsTable;
			TExpandingGroup TP1DonationsUSTable;
			TP1Donations = T1Client . TP1Donations;
			TP1DonationsTable = T1Client . TP1DonationsTable;
			TP1DonationsUSTable = T1Client . TP1DonationsUSTable;
			// Slot 0 adds the amount set in PrepareTP1Donations to the slips in the TP1 donation
			// table. The US table is summed separately into slots 60 and 40.
			TP1Donations[0] = TP1Donations[1] + TP1DonationsTable . SumSlips(0);
			TP1Donations[2] = TP1Donations[0];
			StructUtil . Assign2Values(TP1Donations, 60, TP1Donations, 40, TP1DonationsUSTable . SumSlips(0));
			TP1Donations[68] = T1Client . T1Donations[65];
			TP1Donations[69] = T1Client . T1Donations[66];
			TP1Donations[70] = T1Client . T1Donations[67];
			TP1Donations[71] = TP1Donations . Sum(68, 70);
			TP1Donations[36] = TP1Donations . NCSum(new int[]{20, 23, 26, 29, 32});
			TP1Donations[3] = TP1Donations[36];
			TP1Donations[42] = TP1Donations . Sum(40, 41);
			TP1Donations[6] = TP1Donations . NCSum(new int[]{2, 71, 3});
			TP1Donations[43] = TP1Donations . NCSum(new int[]{6, 42});
			TP1Donations[44] = T1Client . T1Donations[44];
			TP1Donations[45] = T1Client . TP1[68];
			int CalcYear = 0;
			int CalcMonth = 0;
			int CalcDay = 0;
			// The year of T1Info[4] is compared with TaxConstants.TaxYear. When they match, slots
			// 44 and 45 pass through unchanged; otherwise both are scaled by
			// TP1DonationsLimitIncomeRate and rounded with CDollar.
			TDateTime.DecodeDate(T1Client . T1Info[4], ref CalcYear, ref CalcMonth, ref CalcDay);
			if ( CalcYear == TaxConstants . TaxYear )
			{
				TP1Donations[46] = TP1Donations[44];
				TP1Donations[7] = TP1Donations[45];
			}
			else
			{
				TP1Donations[46] = MathUtil . CDollar(TP1Donations[44] * TaxConstants . TP1DonationsLimitIncomeRate);
				TP1Donations[7] = MathUtil . CDollar(TP1Donations[45] * TaxConstants . TP1DonationsLimitIncomeRate);
			}
			TP1Donations[47] = T1Client . T1Donations[47];
			TP1Donations[8] = T1Client . T1Donations[8];
			TP1Donations[48] = T1Client . T1Donations[48];
			TP1Donations[9] = T1Client . T1Donations[9];
			TP1Donations[49] = TP1Donations . Sum(47, 48);
			TP1Donations[10] = TP1Donations . Sum(8, 9);
			TP1Donations[50] = MathUtil . CDollar(TP1Donations[49] * TaxConstants . TP1DonationsLimitPropertyGiftsRate);
			TP1Donations[11] = MathUtil . CDollar(TP1Donations[10] * TaxConstants . TP1DonationsLimitPropertyGiftsRate);
			TP1Donations[51] = TP1Donations . NCSum(new int[]{46, 50});
			TP1Donations[52] = TP1Donations . NCSum(new int[]{7, 11});
			// The income base takes TP1ScheduleE[2] and subtracts two things: the credit slots
			// times TP1LossesToApplyCreditRate, and several TP1 slots plus ScheduleE slot 17,
			// which the caller fills before calling. The result is clamped through CFindPos.
			TP1QuebecTaxableIncome = MathUtil . CFindPos(T1Client . TP1ScheduleE[2] - (MathUtil . CDollar(T1Client . TP1 . NCSum(new int[]{49, 101, 107, 111, 113, 115, 116}) * TaxConstants . TP1LossesToApplyCreditRate) + (T1Client . TP1 . NCSum(new int[]{153, 154}) + T1Client . TP1 . PeekR(162) + T1Client . TP1[208] + T1Client . TP1ScheduleE . PeekR(17))));
			TP1Donations[54] = TP1Donations[51];
			// The rate is stored times 10,000 and divided back at slot 64. For a rate of 0.24,
			// slot 65 holds 2,400, and 1,000 gives 1,000 × 2,400 / 10,000 = 240.
			TP1Donations[65] = TaxConstants . TP1DonationsCharitableDonationsRate * ( decimal ) 10000;
			// A two-tier cap. Below TP1DonationsLowRateLimit the cap is income divided by the low
			// rate. Above it, the excess is divided by the high rate and the limit by the low
			// rate. With an illustrative limit of 100, rates of 0.2 and 0.25, and income 150: 50 /
			// 0.25 + 100 / 0.2 = 700.
			if ( TP1QuebecTaxableIncome < TaxConstants . TP1DonationsLowRateLimit )
			{
				TP1Donations[53] = MathUtil . CFindMinList(new decimal[]{TP1Donations[54], MathUtil . CDollar(TP1QuebecTaxableIncome / TaxConstants . QCLowDonationsRate), TP1Donations[42]});
			}
			else
			{
				TP1Donations[53] = MathUtil . CFindMinList(new decimal[]{TP1Donations[54], MathUtil . CDollar((TP1QuebecTaxableIncome - TaxConstants . TP1DonationsLowRateLimit) / TaxConstants . QCHighDonationsRate) + TaxConstants . TP1DonationsLowRateLimit / TaxConstants . QCLowDonationsRate, TP1Donations[42]});
			}
			TP1Donations[56] = TP1Donations[53];
			TP1Donations[58] = MathUtil . CFindPos(TP1Donations[42] - TP1Donations[56]);
			// Slot 12 is what is left of slot 52 after slot 53. Slot 13 below uses the same cap,
			// less the amount already taken in slot 56.
			TP1Donations[12] = MathUtil . CFindPos(TP1Donations[52] - TP1Donations[53]);
			if ( TP1QuebecTaxableIncome < TaxConstants . TP1DonationsLowRateLimit )
			{
				TP1Donations[13] = MathUtil . CFindMinList(new decimal[]{TP1Donations[12], MathUtil . CDollar(TP1QuebecTaxableIncome / TaxConstants . QCLowDonationsRate) - TP1Donations[56], TP1Donations[6]});
			}
			else
			{
				TP1Donations[13] = MathUtil . CFindMinList(new decimal[]{TP1Donations[12], MathUtil . CDollar((TP1QuebecTaxableIncome - TaxConstants . TP1DonationsLowRateLimit) / TaxConstants . QCHighDonationsRate) + TaxConstants . TP1DonationsLowRateLimit / TaxConstants . QCLowDonationsRate - TP1Donations[56], TP1Donations[6]});
			}
			TP1Donations[5] = MathUtil . CFindPos(TP1Donations . NCSum(new int[]{2, 36, 71}) - TP1Donations[13]) - MathUtil . CFindPos(TP1Donations[20] - TP1Donations[13]);
			TP1Donations[55] = TP1Donations . NCSum(new int[]{12, 54});
			TP1Donations[57] = TP1Donations . NCSum(new int[]{13, 56});
			TP1Donations[59] = TP1Donations . NCSum(new int[]{5, 58});
			TP1Donations[15] = SumRL15Table(T1Client, 17);
			TP1Donations[4] = T1Client . T1Donations[39];
			TP1Donations[39] = MathUtil . CDollar(TP1Donations[4] * TaxConstants . TP1DonationsWorkOfArtRate);
			TP1Donations[16] = T1Client . T1Donations[16];
			TP1Donations[17] = TP1Donations . Sum(14, 16) + TP1Donations[39];
			// Slot 18 limits slot 17 to the room left under the cap after slots 13 and 56 are
			// taken.
			if ( TP1QuebecTaxableIncome < TaxConstants . TP1DonationsLowRateLimit )
			{
				TP1Donations[18] = MathUtil . CFindMin(TP1Donations[17], MathUtil . CFindPos(MathUtil . CDollar(TP1QuebecTaxableIncome / TaxConstants . QCLowDonationsRate) - TP1Donations . NCSum(new int[]{13, 56})));
			}
			else
			{
				TP1Donations[18] = MathUtil . CFindMin(TP1Donations[17], MathUtil . CFindPos(MathUtil . CDollar((TP1QuebecTaxableIncome - TaxConstants . TP1DonationsLowRateLimit) / TaxConstants . QCHighDonationsRate) + TaxConstants . TP1DonationsLowRateLimit / TaxConstants . QCLowDonationsRate - TP1Donations . NCSum(new int[]{13, 56})));
			}
			TP1Donations[19] = MathUtil . CFindPos(TP1Donations[17] - TP1Donations[18]);
			// Slot 61 is also copied into TP1 slot 209.
			// CalcTP1DonationsAndTotalNonRefundableCredits splits that slot into its first 200 and
			// the rest.
			StructUtil . Assign2Values(TP1Donations, 61, T1Client . TP1, 209, TP1Donations . NCSum(new int[]{18, 57}));
			// Slot 61 is split into the part up to the limit divided by the low rate (slot 62) and
			// the excess (slot 63). Only the excess gets the slot-65 rate.
			TP1Donations[62] = MathUtil . CFindMin(TP1Donations[61], TaxConstants . TP1DonationsLowRateLimit / TaxConstants . QCLowDonationsRate);
			TP1Donations[63] = MathUtil . CFindPos(TP1Donations[61] - TP1Donations[62]);
			TP1Donations[64] = MathUtil . CDollar(MathUtil . CMulDiv(TP1Donations[63], TP1Donations[65], ( decimal ) 10000));
			TP1Donations[22] = TP1Donations . NCSum(new int[]{62, 64});
			// This is not clamped, so it can be negative. The caller rounds it and passes
			// QCDonations minus TP1ScheduleT[5] through CFindPos.
			UnusedQCCreditsAndDeductions = MathUtil . CDollar(TP1QuebecTaxableIncome / TaxConstants . QCLowDonationsRate) - TP1Donations[22];
			TP1Donations[21] = TP1Donations[20];
			// Slot 13 is applied to slots 23, 26, 29 and 32 in turn. Example with slot 13 = 1,000
			// and slot 21 = 600: slot 23 = 300 gives slot 24 = 300, then slot 26 = 500 gives slot
			// 27 = 100.
			TP1Donations[24] = MathUtil . CFindMin(TP1Donations[23], MathUtil . CFindPos(TP1Donations[13] - TP1Donations[21]));
			TP1Donations[27] = MathUtil . CFindMin(TP1Donations[26], MathUtil . CFindPos(TP1Donations[13] - TP1Donations . NCSum(new int[]{21, 24})));
			TP1Donations[30] = MathUtil . CFindMin(TP1Donations[29], MathUtil . CFindPos(TP1Donations[13] - TP1Donations . NCSum(new int[]{21, 24, 27})));
			TP1Donations[33] = MathUtil . CFindMin(TP1Donations[32], MathUtil . CFindPos(TP1Donations[13] - TP1Donations . NCSum(new int[]{21, 24, 27, 30})));
			TP1Donations[37] = TP1Donations . Sum(21, 33, 3);
			// i takes the values 25, 28, 31 and 34. Each slot gets what was not applied: 25 = 23 −
			// 24, 28 = 26 − 27, 31 = 29 − 30, 34 = 32 − 33.
			for(int i = 25; i < 35; i += 3)
			{
				TP1Donations[i] = MathUtil . CFindPos(TP1Donations[i - 2] - TP1Donations[i - 1]);
			}
			TP1Donations[35] = MathUtil . CFindPos(TP1Donations[5] - TP1Donations . NCSum(new int[]{25, 28, 31, 34}));
			TP1Donations[38] = TP1Donations . Sum(25, 34, 3) + TP1Donations[35];
			result = UnusedQCCreditsAndDeductions;
			return result;
		}
        public static void CalcScheduleM(T12011Client T1Client, decimal Value)
		{
			T1Client . TP1ScheduleM[6] = T1Client . T1Student[2];
			T1Client . TP1ScheduleM[7] = T1Client . TP1ScheduleM . Sum(5, 6);
			// Slot 8 takes the smaller of slot 7 and the positive part of Value. The rest goes to
			// slot 9, except when Bankrupt.B[1] is 1, where slot 9 is zero.
			T1Client . TP1ScheduleM[8] = MathUtil . CFindMin(T1Client . TP1ScheduleM[7], MathUtil . CFindPos(Value));
			if ( T1Client . Bankrupt . B[1] == 1 )
			{
				T1Client . TP1ScheduleM[9] = 0;
			}
			else
			{
				T1Client . TP1ScheduleM[9] = MathUtil . CFindPos(T1Client . TP1ScheduleM[7] - T1Client . TP1ScheduleM[8]);
			}
		}
        public static void CalcTP1DonationsAndTotalNonRefundableCredits(T12011Client T1Client, T12011Client T1Spouse, bool Resident)
		{
			if ( T1Client . TP1Calc . B[2] > 0 )
			{
				T1Client . TP663[1] = TaxConstants . TaxYear;
				T1Client . TP663.S[1] = T1Client . T1Info.S[4] + " " + T1Client . T1Info.S[3] . Trim();
				T1Client . TP663.S[3] = T1Client . TP1Calc.S[2];
				T1Client . TP663.S[4] = T1Client . T1Info.S[10];
				T1Client . TP663.S[5] = T1Client . T1Info.S[1];
				T1Client . TP663[7] = MathUtil . CFindMin(T1Client . TP663[5], T1Client . TP663[6]);
				T1Client . TP663[9] = MathUtil . CSafeDivide(T1Client . TP663[7], T1Client . TP663[8]);
				// Slot 13 is ratio × amount × R[25] / 100. For example, 0.5 × 1,000 × 40 / 100 =
				// 200.
				T1Client . TP663[10] = T1Client . TP663[15] * TaxConstants . TP6719EligibleDividends + T1Client . TP663[16] * TaxConstants . TP6719OrdinaryDividends;
				T1Client . TP663[11] = T1Client . TP663[4];
				T1Client . TP663[12] = T1Client . TP663 . Sum(10, 11);
				T1Client . TP663 . R[13] = MathUtil . CDollar(T1Client . TP663[9] * T1Client . TP663[12] * (T1Client . TP663 . R[25] / ( decimal ) 100));
				T1Client . TP663[14] = T1Client . T1Info[7];
				// ScheduleE slot 17 has to be set here, before CalcDonations runs, because
				// CalcDonations reads it through PeekR(17) in its income base.
				T1Client . TP1ScheduleE[17] = T1Client . TP663[13];
				if ( T1Client . TP1ScheduleE[17] > 0 )
				{
					T1Client . TP1 . B[12] = ( byte ) 1;
				}
				else
				{
					T1Client . TP1 . B[12] = ( byte ) 0;
				}
				decimal QCDonations;
				// CalcDonations also writes TP1 slot 209, which the next four lines use. Example:
				// slot 209 = 350 gives slot 210 = 200 at the low rate and slot 212 = 150 at the
				// high rate.
				QCDonations = MathUtil . CDollar(CalcDonations(T1Client, T1Spouse));
				T1Client . TP1[210] = MathUtil . CFindMin(T1Client . TP1[209], ( decimal ) 200);
				T1Client . TP1[211] = MathUtil . CDollar(T1Client . TP1[210] * TaxConstants . QCLowDonationsRate);
				T1Client . TP1[212] = MathUtil . CFindPos(T1Client . TP1[209] - T1Client . TP1[210]);
				T1Client . TP1[213] = MathUtil . CDollar(T1Client . TP1[212] * TaxConstants . QCHighDonationsRate);
				// ScheduleT is calculated before ScheduleM because the amount passed to ScheduleM
				// subtracts TP1ScheduleT[5].
				CalcScheduleT(T1Client, QCDonations);
				CalcScheduleM(T1Client, MathUtil . CFindPos(QCDonations - T1Client . TP1ScheduleT[5]));
				// Only residents get slots 117 and 118. Non-residents get zero in both, which then
				// flows into the slot-122 total.
				if ( Resident )
				{
					T1Client . TP1[117] = MathUtil . CFindPos(MathUtil . CFindMin(T1Client . TP1ScheduleT[5], QCDonations));
					T1Client . TP1[118] = T1Client . TP1ScheduleM[8];
				}
				else
				{
					T1Client . TP1[117] = 0;
					T1Client . TP1[118] = 0;
				}
				T1Client . TP1[222] = T1Client . TP1ScheduleA[34];
				T1Client . TP1[122] = T1Client . TP1 . NCSum(new int[]{49, 101, 107, 111, 113, 115, 116, 117, 118, 222});
				T1Client . TP1[123] = TaxConstants . TP1NonRefundableCreditRate;
				// Slot 123 holds a percentage, so slot 207 is slot 122 × rate / 100. Slot 124 and
				// slot 151 then both receive the same final total.
				T1Client . TP1[207] = MathUtil . CDollar(MathUtil . CMulDiv(T1Client . TP1[122], T1Client . TP1[123], ( decimal ) 100));
				StructUtil . Assign2Values(T1Client . TP1, 124, T1Client . TP1, 151, T1Client . TP1 . NCSum(new int[]{63, 207, 208, 211, 213}));
			}
		}
	}
}
