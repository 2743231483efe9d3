/*
 * Fills numbered entries of the TP1, TP1ScheduleE, TP22, TP77642 and TP77642Table groups of a
 * T12012Client from values already on other groups of the same return. Each public method does
 * nothing unless TP1Calc.B[2] is positive. CalcTP1IncomeTaxAndContributionsPayable writes TP1[40],
 * TP1[162] and TP1ScheduleE[5]. CalcTP77642 and CalcRemainingTP22PartII read those entries, and
 * CalcTP77642 also reads TP22[58], which CalcRemainingTP22PartII writes. Their results reflect the
 * current pass only when the TP1 method runs first.
 */
using System;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch,
	   IGPClientTP1XMLBuilder, IOnlineChanges
	{

		/// <summary>
		/// Builds TP1[40] for T1Client. TP1ScheduleE[6] is ScheduleE[2] minus the NCSum of
		/// ScheduleE[3], [5] and [17], and TP1[39] is the NCSum of TP1[153], [154], [162] and
		/// [159]. T1Spouse is used only as an argument to CalcTP22.
		/// </summary>
		public static void CalcTP1IncomeTaxAndContributionsPayable(T12012Client T1Client, T12012Client T1Spouse)
		{
			// When the flag is not positive, nothing is written and every target entry keeps
			// whatever it held before.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				T1Client.TP1ScheduleE[3] = T1Client.TP1[124];
				T1Client.TP1ScheduleE[5] = T1Client.TP772.SumForms(57);
				T1Client.TP1ScheduleE[38] = T1Client.TP1ScheduleE.NCSum(3, 5, 17);
				// A T1Info[4] value at or after StartOfTaxYear zeroes TP1[162]. Any earlier value
				// takes the CFindMin of RL26[1] and the purchase limit constant.
				if (T1Client.T1Info[4] >= TaxConstants.StartOfTaxYear)
				{
					T1Client.TP1[162] = Decimal.Zero;
				}
				else
				{
					T1Client.TP1[162] = MathUtil.CFindMin(T1Client.RL26[1], TaxConstants.TP1TaxPurchaseTowardsPurchaseOfCapitalLimit);
				}
				// This is a plain subtraction with no floor. With ScheduleE[2] = 1000 and
				// ScheduleE[38] = 1200, ScheduleE[6] is -200, and that value flows through
				// TP1[152] into TP1[40].
				T1Client.TP1ScheduleE[6] = T1Client.TP1ScheduleE[2] - T1Client.TP1ScheduleE[38];
				// CalcRL10Part2 runs after TP1[162] is set and before TP1[39] is summed, so any
				// TP1 entry it changes among 153, 154 and 159 feeds that sum.
				CalcRL10Part2(T1Client);
				T1Client.TP1[39] = T1Client.TP1.NCSum(153, 154, 162, 159);
				T1Client.TP1[152] = T1Client.TP1ScheduleE[6];
				// The two tables are tested separately, not added together. Slip totals of 200 and
				// 200 leave the flag at 0, while 300.00 on either table sets it to 1.
				if (T1Client.TP7662RetroactiveTable.SumSlips(0) >= 300.00M || T1Client.TP7662SupportTable.SumSlips(0) >= 300.00M)
				{
					T1Client.TP1.B[18] = (byte)1;
				}
				else
				{
					T1Client.TP1.B[18] = (byte)0;
				}
				// Both TP22 steps run before the branch below, because that branch peeks at
				// TP22[43].
				CalcTP22(T1Client, T1Spouse);
				CalcRemainingTP22(T1Client);
				// With TP1.B[17] equal to 1 and T2203Income[5].R[4] positive, TP1[40] may take a
				// negative TP25[25] (when B[11] is not etQNetive) or a negative TP22[43] (when
				// B[11] is etQNetive). Every other case uses TP1[152] minus TP1[39]. For example,
				// 5000 minus 3200 gives 1800.
				if (T1Client.TP1.B[17] == 1)
				{
					if (T1Client.T1Info.B[11] != (int)TTax.etQNetive && T1Client.T2203Income[5].R[4] > Decimal.Zero && T1Client.TP25.PeekR(25) < Decimal.Zero)
					{
						T1Client.TP1[40] = T1Client.TP25.PeekR(25);
					}
					else if (T1Client.T1Info.B[11] == (int)TTax.etQNetive && T1Client.T2203Income[5].R[4] > Decimal.Zero && T1Client.TP22.PeekR(43) < Decimal.Zero)
					{
						T1Client.TP1[40] = T1Client.TP22.PeekR(43);
					}
					else
					{
						T1Client.TP1[40] = T1Client.TP1[152] - T1Client.TP1[39];
					}
				}
				else
				{
					T1Client.TP1[40] = T1Client.TP1[152] - T1Client.TP1[39];
				}
			}
		}

		/// <summary>
		/// Works through TP77642 in one forward pass, so each entry is computed before anything
		/// reads it. The pass ends by spreading the final limited amount, TP77642[39], across the
		/// TP77642Table rows. It reads TP1[40], [41], [153], [159] and [162], TP1ScheduleE[5] and
		/// TP22[58], so those must already be current.
		/// </summary>
		public static void CalcTP77642(T12012Client T1Return)
		{
			if (T1Return.TP1Calc.B[2] > 0)
			{
                //Explicit Assignments
                T1Return.TP77642.S[0] = T1Return.T1Info.S[4];
                T1Return.TP77642.S[1] = T1Return.T1Info.S[3];
                T1Return.TP77642.S[2] = T1Return.T1Info.S[1];
				//77642 - Table 1
				T1Return.TP77642Table[23] = T1Return.TP77642Table.NCSum(1, 5, 8, 11, 14, 17, 20);

				T1Return.TP77642[61] = T1Return.TP1ScheduleG[95];
				T1Return.TP77642[63] = MathUtil.CFindPos(T1Return.TP77642.Sum(61, 62));
				T1Return.TP77642[64] = MathUtil.CFindPos(T1Return.TP77642[61]);
				T1Return.TP77642[65] = MathUtil.CFindPos(T1Return.TP77642[63] - T1Return.TP77642[64]);

				// tally builds a total of losses. Each value is negated before CFindPos, so a
				// partnership R[0] of -500 enters as 500.
				decimal tally = Decimal.Zero;
				decimal Line71_712;
				decimal Line69_712;
				decimal Line76_712;


				// The loop runs from the last group down to the first. It only adds to a total, so
				// the direction does not change the result.
				for (int index = T1Return.TP1NetPartnershipIncTable.GroupCount - 1; index >= 0; index--)
				{
					TSingleGroup group = T1Return.TP1NetPartnershipIncTable[index];
					tally += MathUtil.CFindPos(-group.R[0]);
				}
				// TP1OtherDed[73] goes into tally only when TP1InvestIncome[14] is negative. The
				// branch that sets TP77642[80] takes it only in the opposite case, so the
				// deduction lands in exactly one place.
				if (T1Return.TP1InvestIncome[14] < Decimal.Zero)
				{
					tally += T1Return.TP1OtherDed[73];
				}
				Line69_712 = Decimal.Zero;
				Line71_712 = Decimal.Zero;
				// The limited-partnership test and the code-7 test share one if/else chain, so a
				// row adds to at most one of Line69_712 and Line71_712. The separate test on
				// negative R[0] below ignores B[2] and can add to tally as well.
				foreach (TExpandingGroupRow row in T1Return.RL15Table)
				{
					if (SetUtil.IsIn<TRL15BusinessCode>((TRL15BusinessCode)row.B[1], TRL15BusinessCode.bc134LimitedPartnershipBusiness, TRL15BusinessCode.bc134LimitedPartnershipFarming, TRL15BusinessCode.bc134LimitedPartnershipFishing) && row.B[2] != 2 && row.R[2] + row.R[0] < Decimal.Zero)
					{
						Line69_712 += MathUtil.CFindPos(-row.R[2] + row.R[0]);
					}
					else if (row.B[1] == 7)
					{
						Line71_712 += MathUtil.CFindPos(row.R[14]);
					}
					if (SetUtil.IsIn<TRL15BusinessCode>((TRL15BusinessCode)row.B[1], TRL15BusinessCode.bc134LimitedPartnershipBusiness, TRL15BusinessCode.bc134LimitedPartnershipFarming, TRL15BusinessCode.bc134LimitedPartnershipFishing) && row.R[0] < Decimal.Zero)
					{
						tally += MathUtil.CFindPos(-row.R[0]);
					}
				}
				// TP77642[66] combines the negated investment entries 13 and 14 with the tally
				// gathered above.
				T1Return.TP77642[66] = MathUtil.CFindPos(-T1Return.TP1InvestIncome[13]) + MathUtil.CFindPos(-T1Return.TP1InvestIncome[14]) + tally;
				T1Return.TP77642[68] = MathUtil.CFindPos(T1Return.TP77642[66] - T1Return.TP77642[67]);
				// TP128, TP128Client and TP128Owners are read at the same index, so they must hold
				// matching copies in the same order. owners[0] must exist for every copy. A share
				// is computed as (R[13] - R[14]) × owners[0].R[0] / 100, so 10000, 4000 and 25
				// give 1500 before CDollar.
				for (int index = T1Return.TP128.CopyCount - 1; index >= 0; index--)
				{
					TSingleGroup tp128 = T1Return.TP128[index];
					TSingleGroup client = T1Return.TP128Client[index];
					TExpandingGroup owners = T1Return.TP128Owners[index];
					if (tp128.B[2] == 0 && tp128.S[10].Length > 0 && client.R[23] < Decimal.Zero)
					{
						Line69_712 += MathUtil.CFindPos(-client.R[23]);
					}
					else
					{
						Line71_712 += MathUtil.CDollar((tp128.R[13] - tp128.R[14]) * (owners[0].R[0] / 100));
					}
				}
				// Line69_712 goes to TP77642[69], but Line71_712 goes to TP77642[96], not to entry
				// 71.
				T1Return.TP77642[69] = Line69_712;
				T1Return.TP77642[96] = Line71_712;
				T1Return.TP77642[72] = T1Return.TP77642.Sum(70, 71);
				T1Return.TP77642[73] = MathUtil.CFindPos(T1Return.TP77642[69] - T1Return.TP77642[72]);
				// TP77642[75] is built from TP77642[68] and TP77642[73], both of which were
				// computed above.
				T1Return.TP77642[75] = T1Return.TP77642.NCSum(68, 73, 74);
				T1Return.TP77642[77] = T1Return.TP1InvestIncome[10];
				T1Return.TP77642[78] = T1Return.TP77642.Sum(76, 77);
				if (T1Return.TP1InvestIncome[14] >= Decimal.Zero)
				{
					T1Return.TP77642[80] = T1Return.TP1OtherDed[73];
				}
				else
				{
					T1Return.TP77642[80] = Decimal.Zero;
				}
				T1Return.TP77642[84] = T1Return.TP77642.NCSum(79, 80, 83);
				T1Return.TP77642[85] = MathUtil.CFindPos(T1Return.TP1InvestIncome[14]);
				T1Return.TP77642[86] = MathUtil.CFindPos(T1Return.TP77642[84] - T1Return.TP77642[85]);
				T1Return.TP77642[87] = T1Return.T1Resource[136];
				T1Return.TP77642[88] = T1Return.TP1[64];
				T1Return.TP77642[89] = T1Return.TP1OtherDed.NCSum(28, 29, 33);
				T1Return.TP77642[90] = T1Return.TP1OtherDed[40];
				T1Return.TP77642[91] = T1Return.TP77642.Sum(87, 90);
				Line76_712 = MathUtil.CFindPos(T1Return.TP1InvestIncome[13]) + T1Return.TP1OtherIncome[67];
				T1Return.TP77642[92] = Line76_712;
				T1Return.TP77642[93] = T1Return.TP1OtherIncome[66];
				T1Return.TP77642[94] = T1Return.TP77642.Sum(92, 93);
				T1Return.TP77642[95] = MathUtil.CFindPos(T1Return.TP77642[91] - T1Return.TP77642[94]);
				// Line71_712 is reset and reused for a second total. It gathers the ownership
				// shares of copies that met the loss test, which the first loop sent to Line69_712
				// as losses instead. It also gathers limited-partnership RL15 rows under the same
				// test as the first loop.
				Line71_712 = Decimal.Zero;
				for (int index = T1Return.TP128.CopyCount - 1; index >= 0; index--)
				{
					TSingleGroup tp128 = T1Return.TP128[index];
					TSingleGroup client = T1Return.TP128Client[index];
					TExpandingGroup owners = T1Return.TP128Owners[index];
					if (tp128.B[2] == 0 && !string.IsNullOrEmpty(tp128.S[10]) && client.R[23] < Decimal.Zero)
					{
						Line71_712 += MathUtil.CDollar((tp128.R[13] - tp128.R[14]) * (owners[0].R[0] / 100));
					}
				}
				foreach (TExpandingGroupRow row in T1Return.RL15Table)
				{
					if (SetUtil.IsIn<TRL15BusinessCode>((TRL15BusinessCode)row.B[1], TRL15BusinessCode.bc134LimitedPartnershipBusiness, TRL15BusinessCode.bc134LimitedPartnershipFarming, TRL15BusinessCode.bc134LimitedPartnershipFishing) && row.B[2] != 2 && row.R[2] + row.R[0] < Decimal.Zero)
					{
						Line71_712 += MathUtil.CFindPos(-row.R[2] + row.R[0]);
					}
				}
				T1Return.TP77642[97] = MathUtil.CFindPos(Line71_712 - T1Return.TP77642[73]);
				T1Return.TP77642[98] = T1Return.TP77642.Sum(96, 97);
				// Line72_712 gathers shares of the copies skipped by the loss test, plus the NCSum
				// of R[2] and R[14] on code-7 RL15 rows. Unlike the first loop, each share here
				// passes through CFindPos rather than CDollar.
				decimal Line72_712 = Decimal.Zero;
				for (int index = T1Return.TP128.CopyCount - 1; index >= 0; index--)
				{
					TSingleGroup tp128 = T1Return.TP128[index];
					TSingleGroup client = T1Return.TP128Client[index];
					TExpandingGroup owners = T1Return.TP128Owners[index];
					if (tp128.B[2] == 0 && tp128.S[10].Length > 0 && client.R[23] < Decimal.Zero)
					{
						continue;
					}
					Line72_712 += MathUtil.CFindPos((tp128.R[13] - tp128.R[14]) * (owners[0].R[0] / 100));
				}
				foreach (TExpandingGroupRow row in T1Return.RL15Table)
				{
					if (row.B[1] == 7)
					{
						Line72_712 += MathUtil.CFindPos(row.NCSum(2, 14));
					}
				}
				T1Return.TP77642[99] = MathUtil.CFindPos(Line72_712);
				T1Return.TP77642[100] = MathUtil.CFindPos(T1Return.TP77642[98] - T1Return.TP77642[99]);
				T1Return.TP77642[214] = T1Return.TP1OtherDed[113];
				T1Return.TP77642[104] = T1Return.TP1OtherDed[115];
				T1Return.TP77642[111] = T1Return.TP77642.NCSum(106, 107, 109, 110);
				T1Return.TP77642[112] = T1Return.TP1OtherDed[0];
				T1Return.TP77642[215] = T1Return.TP1OtherDed[44];
				// TP77642[113] is half of TP77642[215], which is a copy of TP1OtherDed[44], passed
				// through CDollar.
				T1Return.TP77642[113] = MathUtil.CDollar(T1Return.TP77642[215] * 0.5M);
				T1Return.TP77642[114] = T1Return.TP77642.Sum(112, 113);
				T1Return.TP77642[115] = T1Return.TP77642.NCSum(104, 111, 114, 214);
				T1Return.TP77642[117] = T1Return.RL7Summary[8];
				T1Return.TP77642[119] = T1Return.TP1[22];
				T1Return.TP77642[190] = T1Return.TP1[203] + T1Return.TP1[217];
				T1Return.TP77642[191] = MathUtil.CFindPos(T1Return.TP77642[119] - T1Return.TP77642[190]);
				T1Return.TP77642[120] = T1Return.TP1[62];
				T1Return.TP77642[122] = T1Return.TP1[77];
				T1Return.TP77642[137] = T1Return.TP77642.NCSum(120, 122);
				// AssignValues receives references to TP77642[126] and TP77642[127] together with
				// a single value, derived from TP77642[137] minus TP77642[125] through CFindPos.
				StructUtil.AssignValues(
					new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Return.TP77642, 126), StructUtil.ValueRef(T1Return.TP77642, 127) },
					MathUtil.CFindPos(T1Return.TP77642[137] - T1Return.TP77642[125])
				);
				// The rate is stored multiplied by 10000 and divided back out in the next step.
				// With TP77642[138] holding 5000, a TP77642[127] of 1000 gives 1000 × 50 / 10000 =
				// 5 before CDollar.
				T1Return.TP77642[138] = TaxConstants.TP77642WC5Rate * 10000.00M;
				T1Return.TP77642[128] = MathUtil.CDollar(T1Return.TP77642[127] * (T1Return.TP77642[138] / 100) / 10000.00M);
				T1Return.TP77642[129] = T1Return.TP77642.NCSum(117, 191, 128);
				T1Return.TP77642[150] = T1Return.TP1ScheduleN[4];
				T1Return.TP77642[151] = T1Return.TP1ScheduleN[19];
				T1Return.TP77642[152] = T1Return.TP77642.NCSum(150, 151);

				// Entries 153 to 173 copy earlier results into a second block. Entries 159 and 165
				// each take the CFindMin of a pair.
				T1Return.TP77642[153] = T1Return.TP77642[75];
				T1Return.TP77642[154] = T1Return.TP77642[78];
				T1Return.TP77642[155] = T1Return.TP77642[84];
				T1Return.TP77642[158] = T1Return.TP77642[86];
				T1Return.TP77642[159] = MathUtil.CFindMin(T1Return.TP77642[155], T1Return.TP77642[158]);
				T1Return.TP77642[160] = T1Return.TP77642[87];
				T1Return.TP77642[162] = T1Return.TP1ScheduleN[2];
				T1Return.TP77642[163] = T1Return.TP77642.NCSum(160, 162);
				T1Return.TP77642[164] = T1Return.TP77642[95];
				T1Return.TP77642[165] = MathUtil.CFindMin(T1Return.TP77642[163], T1Return.TP77642[164]);
				T1Return.TP77642[166] = T1Return.TP77642[110];
				T1Return.TP77642[167] = T1Return.TP1ScheduleN[18];
				T1Return.TP77642[168] = T1Return.TP77642[125];
				T1Return.TP77642[169] = MathUtil.CFindPos(T1Return.TP77642[167] - T1Return.TP77642[168]);
				T1Return.TP77642[171] = T1Return.TP77642[169];
				T1Return.TP77642[172] = MathUtil.CDollar(T1Return.TP77642[171] * 0.5M);
				T1Return.TP77642[173] = T1Return.TP77642.NCSum(153, 154, 159, 165, 166, 172);
				T1Return.TP77642[24] = MathUtil.CFindPos(T1Return.TP77642[152] - T1Return.TP77642[173]);
				T1Return.TP77642[174] = T1Return.TP1ScheduleN[13];
				T1Return.TP77642[175] = T1Return.TP77642[65];
				T1Return.TP77642[176] = T1Return.TP1ScheduleN[12];
				T1Return.TP77642[177] = T1Return.TP77642[65];
				T1Return.TP77642[178] = T1Return.TP77642.NCSum(176, 177);
				T1Return.TP77642[193] = MathUtil.CFindPos(T1Return.TP77642[178] - T1Return.TP77642[192]);
				T1Return.TP77642[180] = T1Return.TP77642[193];
				T1Return.TP77642[181] = MathUtil.CDollar(T1Return.TP77642[180] * 0.5M);
				T1Return.TP77642[182] = T1Return.TP77642.NCSum(174, 175, 181);
				T1Return.TP77642[183] = T1Return.TP77642[191];
				// The constant TPF1YStringLengthMax is used as an index into TP77642 here and into
				// TP77642Table at the end of the method.
				T1Return.TP77642[TPF1YStringLengthMax] = MathUtil.CFindPos(T1Return.TP77642[182] - T1Return.TP77642[183]);
				T1Return.TP77642[184] = MathUtil.CFindPos(T1Return.TP77642[24] - T1Return.TP77642[TPF1YStringLengthMax]);
				T1Return.TP77642[186] = T1Return.TP1ScheduleN[14];
				T1Return.TP77642[187] = T1Return.TP1ScheduleN[23];
				T1Return.TP77642[188] = T1Return.TP77642.NCSum(186, 187);
				T1Return.TP77642[189] = T1Return.TP77642[184];
				T1Return.TP77642[31] = MathUtil.CFindPos(T1Return.TP77642[188] - T1Return.TP77642[189]);
				T1Return.TP77642[216] = T1Return.TP1ScheduleN[34];
				T1Return.TP77642[217] = T1Return.TP77642[TPF1YStringLengthMax];
				T1Return.TP77642[218] = T1Return.TP77642[24];
				T1Return.TP77642[219] = MathUtil.CFindPos(T1Return.TP77642[217] - T1Return.TP77642[218]);
				T1Return.TP77642[221] = MathUtil.CFindMinList(
					T1Return.TP77642[216],
					T1Return.TP77642[219],
					T1Return.TP77642[220]);
				T1Return.TP77642[222] = MathUtil.CFindPos(T1Return.TP77642[216] - T1Return.TP77642[221]);
				// TP77642[0] combines five TP1 entries as 33 - 67 + 43 + 69 - 84, with no floor.
				T1Return.TP77642[0] = T1Return.TP1[33] - T1Return.TP1[67] + T1Return.TP1[43] + T1Return.TP1[69] - T1Return.TP1[84];
				T1Return.TP77642[1] = T1Return.TP77642[65];
				T1Return.TP77642[2] = T1Return.TP77642[75];
				T1Return.TP77642[3] = T1Return.TP77642[78];
				T1Return.TP77642[4] = T1Return.TP77642[86];
				T1Return.TP77642[5] = T1Return.TP77642[95];
				T1Return.TP77642[6] = T1Return.TP77642[100];
				T1Return.TP77642[7] = T1Return.TP77642[115];
				T1Return.TP77642[8] = T1Return.TP77642[63];
				// TP77642[135] is fixed at 50, so TP77642[14] is half of TP77642[8]. For example,
				// 3000 gives 1500.
				T1Return.TP77642[135] = 50.00M;
				T1Return.TP77642[14] = MathUtil.CDollar(T1Return.TP77642[8] * (T1Return.TP77642[135] / 100));
				T1Return.TP77642[210] = T1Return.TP77642[222];
				T1Return.TP77642[16] = MathUtil.CDollar(T1Return.TP77642.NCSum(0, 1, 2, 3, 4, 5, 6, 7, 14, 15, 210));
				T1Return.TP77642[17] = T1Return.TP77642[129];
				T1Return.TP77642[108] = T1Return.TP77642[31];
				T1Return.TP77642[130] = T1Return.TP77642.NCSum(17, 108);
				// TP77642[18] is zeroed only when T1Info[4] is both positive and strictly later
				// than StartOfTaxYear. The TP1[162] test in the first method uses >= instead.
				if (T1Return.T1Info[4] > Decimal.Zero && T1Return.T1Info[4] > TaxConstants.StartOfTaxYear)
				{
					T1Return.TP77642[18] = Decimal.Zero;
				}
				else
				{
					T1Return.TP77642[18] = MathUtil.CFindPos(T1Return.TP77642[16] - T1Return.TP77642[130]);
				}
				T1Return.TP77642[20] = TaxConstants.TP1MinimumTaxBasicExemption;
				T1Return.TP77642[21] = MathUtil.CFindPos(T1Return.TP77642[18] - T1Return.TP77642[20]);
				// The rate is applied as a percentage. With TP77642[21] at 10000 and a rate of 15,
				// TP77642[23] is 1500 before CDollar.
				T1Return.TP77642[22] = TaxConstants.TP1AMTRate;
				T1Return.TP77642[23] = MathUtil.CDollar(T1Return.TP77642[21] * (T1Return.TP77642[22] / 100));
				T1Return.TP77642[212] = T1Return.TP77642.NCSum(23, 211);
				T1Return.TP77642[27] = T1Return.TP1[124];
				T1Return.TP77642[223] = T1Return.TP1[222];
				// This product is not passed through CDollar, unlike its neighbours.
				T1Return.TP77642[224] = T1Return.TP77642[223] * (TaxConstants.TP1NonRefundableCreditRate / 100);
				T1Return.TP77642[225] = MathUtil.CFindPos(T1Return.TP77642[27] - T1Return.TP77642[224]);
				T1Return.TP77642[28] = MathUtil.CFindPos(T1Return.TP77642[212] - T1Return.TP77642[225]);
				// TP77642[143] is a percentage taken from TP25[38] or TP22[38], or a fixed 100
				// when TP1.B[17] is not 1. With 60 and TP77642[28] of 2000, TP77642[144] is 1200.
				if (T1Return.TP1.B[17] == 1)
				{
					if (T1Return.T1Info.B[11] != (int)TTax.etQNetive && T1Return.T2203Income[5].R[4] > Decimal.Zero)
					{
						T1Return.TP77642[143] = T1Return.TP25[38];
					}
					else
					{
						T1Return.TP77642[143] = T1Return.TP22[38];
					}
				}
				else
				{
					T1Return.TP77642[143] = 100.00M;
				}
				T1Return.TP77642[144] = T1Return.TP77642[28] * MathUtil.CSafeDivide(T1Return.TP77642[143], 100.00M);
				T1Return.TP77642[41] = T1Return.TP1ScheduleE[5];
				T1Return.TP77642[42] = MathUtil.CFindPos(T1Return.TP77642[144] - T1Return.TP77642[41]);
				T1Return.TP77642[29] = MathUtil.CFindPos(T1Return.TP1[40]);
				// TP77642[40] takes TP1[41] only when both TP1[41] and TP1[40] are positive.
				if (T1Return.TP1[41] > Decimal.Zero && T1Return.TP1[40] > Decimal.Zero)
				{
					T1Return.TP77642[40] = T1Return.TP1[41];
				}
				else
				{
					T1Return.TP77642[40] = Decimal.Zero;
				}
				// The TP25 and TP22 sources mirror the choice made for TP77642[143]. Without the
				// B[17] flag, TP77642[121] is TP77642[29] minus TP77642[40], floored by CFindPos.
				if (T1Return.TP1.B[17] == 1)
				{
					if (T1Return.T1Info.B[11] != (int)TTax.etQNetive && T1Return.T2203Income[5].R[4] > Decimal.Zero)
					{
						T1Return.TP77642[121] = T1Return.TP25.PeekR(43);
					}
					else
					{
						T1Return.TP77642[121] = T1Return.TP22.PeekR(58);
					}
				}
				else
				{
					T1Return.TP77642[121] = MathUtil.CFindPos(T1Return.TP77642[29] - T1Return.TP77642[40]);
				}
				T1Return.TP77642[32] = T1Return.TP1ScheduleE[2];
				T1Return.TP77642[11] = T1Return.TP1[124];
				T1Return.TP77642[213] = T1Return.TP1ScheduleE[17];
				T1Return.TP77642[33] = T1Return.TP1[154];
				T1Return.TP77642[12] = T1Return.TP77642[40];
				T1Return.TP77642[35] = T1Return.TP77642[28];
				T1Return.TP77642[38] = T1Return.TP77642Table[23];
				T1Return.TP77642[36] = T1Return.TP77642.NCSum(11, 33, 12, 35, 213);
				T1Return.TP77642[37] = MathUtil.CFindPos(T1Return.TP77642[32] - T1Return.TP77642[36]);
				T1Return.TP77642[145] = T1Return.TP77642[143];
				T1Return.TP77642[146] = MathUtil.CDollar(T1Return.TP77642[37] * MathUtil.CSafeDivide(T1Return.TP77642[145], 100.00M));
				// TP77642[39] is limited by TP77642[38], TP77642[121] and TP77642[146], and it is
				// the amount spread over the table below.
				T1Return.TP77642[39] = MathUtil.CFindPos(MathUtil.CFindMin(T1Return.TP77642[38], MathUtil.CFindMin(T1Return.TP77642[121], T1Return.TP77642[146])));
				decimal proteRemainingAmount = T1Return.TP77642[39];
				// Table[1] is drawn on first, then the six rows whose sources sit at index3 - 1.
				// With 700 to spread and Table[1] at 500, Table[2] is 500, Table[3] is 0, and 200
				// carries to the row sourced from Table[5].
				T1Return.TP77642Table[2] = MathUtil.CFindMin(proteRemainingAmount, T1Return.TP77642Table[1]);
				proteRemainingAmount -= T1Return.TP77642Table[2];
				T1Return.TP77642Table[3] = MathUtil.CFindPos(T1Return.TP77642Table[1] - T1Return.TP77642Table[2]);
				for (int index = 1, index3 = 6; index <= 6; index++, index3 += 3)
				{
					T1Return.TP77642Table[index3] = MathUtil.CFindMin(proteRemainingAmount, T1Return.TP77642Table[index3 - 1]);
					proteRemainingAmount -= T1Return.TP77642Table[index3];
					// This leftover is a plain subtraction, while Table[3] above passes through
					// CFindPos.
					T1Return.TP77642Table[index3 + 1] = T1Return.TP77642Table[index3 - 1] - T1Return.TP77642Table[index3];
				}
				// When TP77642[144] is not positive, all eight entries are cleared. The following
				// steps then work from zeros, so TP77642[55] and TP77642[56] become CFindPos of 0
				// and of -TP77642[55].
				if (T1Return.TP77642[144] > Decimal.Zero)
				{
					T1Return.TP77642[13] = T1Return.TP77642[121];
					T1Return.TP77642[147] = T1Return.TP1ScheduleE[5];
					T1Return.TP77642[49] = T1Return.TP77642[144];
					T1Return.TP77642[52] = T1Return.TP1[153];
					T1Return.TP77642[19] = T1Return.TP1[162];
					T1Return.TP77642[25] = T1Return.TP1[159];
					T1Return.TP77642[53] = T1Return.TP77642.NCSum(13, 147, 52, 19, 25);
					T1Return.TP77642[54] = T1Return.TP77642[39];
				}
				else
				{
					T1Return.TP77642.ClearReals(13, 147, 49, 52, 19, 25, 53, 54);
				}
				T1Return.TP77642[55] = MathUtil.CFindPos(T1Return.TP77642[53] - T1Return.TP77642[54]);
				T1Return.TP77642[56] = MathUtil.CFindPos(T1Return.TP77642[49] - T1Return.TP77642[55]);
				T1Return.TP77642[148] = T1Return.TP77642[38];
				T1Return.TP77642[149] = T1Return.TP77642[39];
				T1Return.TP77642[57] = MathUtil.CFindPos(T1Return.TP77642[148] - T1Return.TP77642[149]);
				T1Return.TP77642[58] = T1Return.TP77642.Sum(56, 57);
				T1Return.TP77642[59] = T1Return.TP77642Table[3];
				T1Return.TP77642[60] = MathUtil.CFindPos(T1Return.TP77642[58] - T1Return.TP77642[59]);

				// Table[24] totals the applied amounts. The entry at TPF1YStringLengthMax totals
				// leftovers 7 to 22 plus TP77642[56]. Leftover Table[3] is kept apart on
				// Table[25].
				T1Return.TP77642Table[24] = MathUtil.CFindPos(T1Return.TP77642Table.NCSum(2, 6, 9, 12, 15, 18, 21));
				T1Return.TP77642Table[25] = T1Return.TP77642Table[3];
				T1Return.TP77642Table[TPF1YStringLengthMax] = T1Return.TP77642Table.NCSum(7, 10, 13, 16, 19, 22) + T1Return.TP77642[56];
			}
		}

		/// <summary>
		/// Needs TP1[40] and TP1[41] from the current pass, and writes the TP22[58] that
		/// CalcTP77642 peeks at. With TP1[41] = 400, TP22[38] = 75 and TP22[43] = 1000, TP22[57] is
		/// 300 and TP22[58] is 700.
		/// </summary>
		public static void CalcRemainingTP22PartII(T12012Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				if (T1Client.TP22[43] > Decimal.Zero)
				{
					if (T1Client.TP1[40] > Decimal.Zero)
					{
						T1Client.TP22[55] = T1Client.TP1[41];
					}
					else
					{
						T1Client.TP22[55] = Decimal.Zero;
					}
					T1Client.TP22[56] = T1Client.TP22[38];
					T1Client.TP22[57] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP22[55] * T1Client.TP22[56], 100.00M));
					T1Client.TP22[58] = MathUtil.CFindPos(T1Client.TP22[43] - T1Client.TP22[57]);
				}
				else
				{
					// A non-positive TP22[43] clears entries 55 to 58, so stale values from an
					// earlier pass do not remain.
					T1Client.TP22.ClearReals(55, 56, 57, 58);
				}
			}
		}
	}
}
