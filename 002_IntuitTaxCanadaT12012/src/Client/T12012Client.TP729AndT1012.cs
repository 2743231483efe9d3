/*
 * Fills several forms on a T12012Client: TP729, TP1012A, TP1012B and TP1NonCapitalLosses. Each is
 * computed from other fields the same client already holds, such as T1Info, TP1,
 * T1NetCapitalLosses, TP7267, the TP1 schedules and T1A. Each routine is a fixed run of indexed
 * field assignments in which later lines read fields set earlier in the same routine, so
 * reordering steps changes the results. CalcTP729 reads field 69 of TP1012A, which CalcT1012A
 * writes, so it sees the current value only if CalcT1012A has already run. CalcT1012B and CalcLPL
 * are short copy-and-sum steps.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using System;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Builds TP729 in stages. It gathers opening amounts, rescales some of them, sums them and
		/// applies a deducted total against them in a fixed order. It then converts each unused
		/// part back by the inverse factor, and fills a final block only when the T1Info date falls
		/// in the tax year.
		/// </summary>
		public static void CalcTP729(T12012Client T1Client)
		{
			T1Client.TP729[1] = TaxConstants.TaxYear;
			// The text is T1Info string 4, one space, then string 3 with surrounding whitespace
			// trimmed.
			T1Client.TP729.S[0] = $"{T1Client.T1Info.S[4]} {T1Client.T1Info.S[3].Trim()}";
			T1Client.TP729.S[1] = T1Client.T1Info.S[1];
			T1Client.TP729[0] = T1Client.T1NetCapitalLosses[1];
			T1Client.TP729[2] = T1Client.T1NetCapitalLosses[2];
			T1Client.TP729[4] = T1Client.T1NetCapitalLosses[3];
			T1Client.TP729[5] = MathUtil.CDollar(T1Client.TP729[4] * 3m / 4m);
			T1Client.TP729[6] = T1Client.T1NetCapitalLosses[4];
			T1Client.TP729[66] = MathUtil.CDollar(T1Client.TP729[6] * 2m / 3m);
			T1Client.TP729[19] = T1Client.T1NetCapitalLosses[26];
			T1Client.TP729[20] = T1Client.TP729[22];
			T1Client.TP729[111] = MathUtil.CSafeDivide(T1Client.TP729[19], T1Client.TP729[20] / 10000m);
			T1Client.TP729[21] = MathUtil.CDollar(0.5m * T1Client.TP729[111]);
			T1Client.TP729[47] = T1Client.T1NetCapitalLosses[27];
			StructUtil.Assign2Values(T1Client.TP729, 7, T1Client.TP729, 113, T1Client.TP729.NCSum(0, 2, 5, 21, 47, 66));
			T1Client.TP729[8] = T1Client.TP729[0];
			T1Client.TP729[9] = T1Client.TP7267[97];
			T1Client.TP729[10] = T1Client.TP7267[98];
			T1Client.TP729[11] = MathUtil.CDollar(T1Client.TP729[10] * 3m / 4m);
			T1Client.TP729[12] = T1Client.TP7267[102];
			T1Client.TP729[13] = MathUtil.CDollar(T1Client.TP729[12] * 2m / 3m);
			T1Client.TP729[23] = T1Client.TP7267[126];
			T1Client.TP729[24] = T1Client.TP729[22];
			T1Client.TP729[112] = MathUtil.CSafeDivide(T1Client.TP729[23], T1Client.TP729[24] / 10000m);
			T1Client.TP729[25] = MathUtil.CDollar(0.5m * T1Client.TP729[112]);
			T1Client.TP729[48] = T1Client.TP7267[124];
			T1Client.TP729[14] = T1Client.TP729.NCSum(9, 11, 13, 25, 48);
			// Field 15 is what remains of field 8 after subtracting the total in 14, floored at
			// zero.
			T1Client.TP729[15] = MathUtil.CFindPos(T1Client.TP729[8] - T1Client.TP729[14]);
			StructUtil.Assign2Values(T1Client.TP729, 116, T1Client.TP729, 117, T1Client.TP729.NCSum(113, 115));
			T1Client.TP729[16] = T1Client.TP1[26];
			// Field 18 is the smaller of TP1 field 26 and the total in 116.
			T1Client.TP729[18] = MathUtil.CFindMin(T1Client.TP729[16], T1Client.TP729[116]);
			if (T1Client.TP729[15] > 0m)
			{
				T1Client.TP729[69] = T1Client.TP729[7];
				T1Client.TP729[70] = T1Client.TP729[18];
				T1Client.TP729[71] = MathUtil.CFindPos(T1Client.TP729[69] - T1Client.TP729[70]);
			}
			else
			{
				T1Client.TP729.ClearReals(69, 70, 71);
			}
			// Field 76 is the smallest of field 15, field 71 and the tax constant.
			T1Client.TP729[76] = MathUtil.CFindMinList(T1Client.TP729[15], T1Client.TP729[71], TaxConstants.TP729NetCapitalLossDeduction);
			// Fields 27 and 118 both hold 18 plus 76; 119 keeps what of 117 exceeds that.
			StructUtil.Assign2Values(T1Client.TP729, 27, T1Client.TP729, 118, T1Client.TP729.NCSum(18, 76));
			T1Client.TP729[119] = MathUtil.CFindPos(T1Client.TP729[117] - T1Client.TP729[118]);
			T1Client.TP729[28] = T1Client.TP729[0];
			// From here the total in 27 is used up against 28, 29, 30, 31, 32 and 49, in that
			// order. Each step takes the smaller of what is left of 27 and that item, and the
			// unused part lands in 39, 40, 41, 42, 43 and 50. Example: 27 = 1000, 28 = 700 and 29
			// = 500 give 33 = 700, 39 = 0, 34 = 300 and 40 = 200, leaving nothing for later items.
			T1Client.TP729[33] = MathUtil.CFindMin(T1Client.TP729[27], T1Client.TP729[28]);
			T1Client.TP729[39] = MathUtil.CFindPos(T1Client.TP729[28] - T1Client.TP729[33]);
			T1Client.TP729[37] = T1Client.TP729[39];
			T1Client.TP729[29] = T1Client.TP729[2];
			T1Client.TP729[34] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33]), T1Client.TP729[29]);
			T1Client.TP729[40] = MathUtil.CFindPos(T1Client.TP729[29] - T1Client.TP729[34]);
			T1Client.TP729[44] = T1Client.TP729[40];
			T1Client.TP729[30] = T1Client.TP729[5];
			T1Client.TP729[35] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34]), T1Client.TP729[30]);
			T1Client.TP729[41] = MathUtil.CFindPos(T1Client.TP729[30] - T1Client.TP729[35]);
			// Returns the unused part of 30 to its pre-scaling basis, so 300 becomes 400.
			T1Client.TP729[54] = MathUtil.CDollar(T1Client.TP729[41] * 4m / 3m);
			T1Client.TP729[31] = T1Client.TP729[66];
			T1Client.TP729[36] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34] - T1Client.TP729[35]), T1Client.TP729[31]);
			T1Client.TP729[42] = MathUtil.CFindPos(T1Client.TP729[31] - T1Client.TP729[36]);
			T1Client.TP729[64] = MathUtil.CDollar(T1Client.TP729[42] * 3m / 2m);
			T1Client.TP729[32] = T1Client.TP729[21];
			T1Client.TP729[46] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34] - T1Client.TP729[35] - T1Client.TP729[36]), T1Client.TP729[32]);
			T1Client.TP729[43] = MathUtil.CFindPos(T1Client.TP729[32] - T1Client.TP729[46]);
			T1Client.TP729[45] = T1Client.TP729[22] * 2m;
			T1Client.TP729[74] = MathUtil.CDollar(T1Client.TP729[43] * T1Client.TP729[45] / 10000.00m);
			T1Client.TP729[49] = T1Client.TP729[47];
			T1Client.TP729[38] = MathUtil.CFindMin(MathUtil.FindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34] - T1Client.TP729[35] - T1Client.TP729[36] - T1Client.TP729[46]), T1Client.TP729[49]);
			T1Client.TP729[50] = MathUtil.CFindPos(T1Client.TP729[49] - T1Client.TP729[38]);
			T1Client.TP729[51] = T1Client.TP729[50];
			int year = 0;
			int month = 0;
			int day = 0;
			// T1Info field 4 is decoded as a date, and only its year is compared.
			TDateTime.DecodeDate(T1Client.T1Info[4], ref year, ref month, ref day);
			// When the year matches, flag B[0] is set to 1 and fields 77 to 88 are filled.
			if (year == TaxConstants.TaxYear)
			{
				T1Client.TP729.B[0] = 1;
				T1Client.TP729[77] = T1Client.TP1012A.PeekR(69);
				T1Client.TP729[78] = T1Client.TP729[37];
				T1Client.TP729[79] = T1Client.TP729[44];
				T1Client.TP729[80] = T1Client.TP729[54];
				T1Client.TP729[81] = T1Client.TP729[64];
				T1Client.TP729[82] = T1Client.TP729[74];
				T1Client.TP729[83] = T1Client.TP729[51];
				T1Client.TP729[84] = T1Client.TP729.Sum(77, 83);
				T1Client.TP729[85] = T1Client.TP7267[95] + T1Client.TP1.PeekR(78);
				T1Client.TP729[86] = MathUtil.CFindPos(T1Client.TP729[84] - T1Client.TP729[85]);
				T1Client.TP729[88] = MathUtil.CFindPos(T1Client.TP729[86] - T1Client.TP729[87]);
			}
			else
			{
				T1Client.TP729.B[0] = 0;
				// Field 88's flags are ANDed with the complement of CFNumeric and ORed with none.
				// Fields 77 to 86 and 88 are then zeroed, which leaves 87 as it was.
				T1Client.TP729.AndOrRF(88, ~FieldFlags.CFNumeric, FieldFlags.None);
				T1Client.TP729.ClearReals(77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 88);
			}
		}

		/// <summary>
		/// Fills TP1012A in four steps. It copies identity strings and T1Info field 7 and marks
		/// some string fields as not available. It then splits signed TP1 and schedule amounts into
		/// positive and negative field pairs and totals each side. Finally it reduces the results
		/// by amounts taken from T1A.
		/// </summary>
		public static void CalcT1012A(T12012Client T1Client)
		{
			T1Client.TP1012A.S[0] = T1Client.T1Info.S[4];
			T1Client.TP1012A.S[1] = T1Client.T1Info.S[3];
			T1Client.TP1012A.S[2] = T1Client.T1Info.S[1];
			T1Client.TP1012A.S[6] = T1Client.T1Info.S[11];
			T1Client.TP1012A[65] = T1Client.T1Info[7];
			for (int i = 7; i <= 14; i++)
			{
				// Strings 7 to 14 and 16 to 18 each get eight spaces followed by the not-available
				// resource text; string 15 is skipped.
				T1Client.TP1012A.S[i] = $"        {T1Client.ResourceStrings[T12012Main.mstNotAvailable]}";
			}
			for (int i = 16; i <= 18; i++)
			{
				T1Client.TP1012A.S[i] = $"        {T1Client.ResourceStrings[T12012Main.mstNotAvailable]}";
			}
			decimal value = T1Client.TP1[10] + T1Client.TP1[16] + T1Client.TP1[18] - T1Client.TP1[51] - T1Client.TP1[14] - T1Client.TP1[205];
			T1Client.TP1012A[0] = MathUtil.CFindPos(value);
			T1Client.TP1012A[1] = MathUtil.CFindPos(-value);
			value = T1Client.TP1.Sum(22, 23) - T1Client.TP1[60] - T1Client.TP1OtherDed[73];
			T1Client.TP1012A[2] = MathUtil.CFindPos(value);
			T1Client.TP1012A[3] = MathUtil.CFindPos(-value);
			T1Client.TP1012A[5] = MathUtil.CFindPos(T1Client.TP1[25]);
			T1Client.TP1012A[6] = MathUtil.CFindPos(-T1Client.TP1[25]);
			T1Client.TP1012A[75] = MathUtil.CFindPos(T1Client.TP1ScheduleL[2]);
			T1Client.TP1012A[76] = MathUtil.CFindPos(-T1Client.TP1ScheduleL[2]);
			T1Client.TP1012A[77] = MathUtil.CFindPos(T1Client.TP1ScheduleL[4] + T1Client.TP1ScheduleL[18]);
			T1Client.TP1012A[78] = MathUtil.CFindPos(-(T1Client.TP1ScheduleL[4] + T1Client.TP1ScheduleL[18]));
			T1Client.TP1012A[79] = MathUtil.CFindPos(T1Client.TP1ScheduleL[6]);
			T1Client.TP1012A[80] = MathUtil.CFindPos(-T1Client.TP1ScheduleL[6]);
			T1Client.TP1012A[81] = MathUtil.CFindPos(T1Client.TP1ScheduleL[8]);
			T1Client.TP1012A[82] = MathUtil.CFindPos(-T1Client.TP1ScheduleL[8]);
			T1Client.TP1012A[85] = MathUtil.CFindPos(T1Client.TP1ScheduleL.NCSum(16, 10));
			T1Client.TP1012A[86] = MathUtil.CFindPos(-T1Client.TP1ScheduleL.NCSum(16, 10));
			T1Client.TP1012A[4] = T1Client.TP1[26];
			T1Client.TP1012A[9] = T1Client.RL5Summary[0];
			T1Client.TP1012A[10] = T1Client.TP1[29];
			T1Client.TP1012A[11] = T1Client.TP1.NCSum(0, 19, 20, 21, 27, 31, 219, 216, 206);
			T1Client.TP1012A[12] = T1Client.TP1[62];
			T1Client.TP1012A[83] = T1Client.TP1[50];
			T1Client.TP1012A[13] = T1Client.TP1[77];
			T1Client.TP1012A[14] = T1Client.TP1[78];
			T1Client.TP1012A[15] = T1Client.TP1.NCSum(79, 81) + T1Client.TP1OtherDed.NCSum(0, 12, 36, 37, 38, 39, 41, 78);
			T1Client.TP1012A[38] = T1Client.TP1ScheduleN[14] + MathUtil.CFindMin(T1Client.TP1ScheduleN[18], T1Client.TP1ScheduleN[23]);
			// Field 17 totals the positive-side fields plus other TP1 and schedule amounts, and
			// field 18 totals the negative side plus further TP1 and deduction amounts.
			T1Client.TP1012A[17] = T1Client.TP1012A.NCSum(0, 2, 5, 75, 77, 79, 81, 85, 4, 9, 10, 11, 38);
			T1Client.TP1012A[18] = T1Client.TP1012A.NCSum(1, 3, 6, 76, 78, 80, 82, 86, 12, 83, 13, 14, 15);
			T1Client.TP1012A[19] = T1Client.TP1.NCSum(53, 58, 59, 64, 204) + MathUtil.CFindPos(T1Client.TP1OtherDed[35] - T1Client.TP1OtherDed[73] - T1Client.TP1OtherDed[90]);
			// Field 20 is 17 minus 19, floored at zero, and field 21 is what of 18 exceeds 20.
			// Example: 17 = 5000, 19 = 1000 and 18 = 6000 give 20 = 4000 and 21 = 2000.
			T1Client.TP1012A[20] = MathUtil.CFindPos(T1Client.TP1012A[17] - T1Client.TP1012A[19]);
			T1Client.TP1012A[21] = MathUtil.CFindPos(T1Client.TP1012A[18] - T1Client.TP1012A[20]);
			T1Client.TP1012A[30] = MathUtil.CFindPos(-(T1Client.TP1ScheduleL[4] + T1Client.TP1ScheduleL[18]));
			// Fields 31 and 22 both take the smaller of 21 and 30, and they start two separate
			// reductions that end in 36 and 87.
			T1Client.TP1012A[31] = MathUtil.CFindMin(T1Client.TP1012A[21], T1Client.TP1012A[30]);
			for (int i = 32; i <= 34; i++)
			{
				// T1A fields 78 to 80 are copied into 32 to 34.
				T1Client.TP1012A[i] = T1Client.T1A[i + 46];
			}
			T1Client.TP1012A[35] = T1Client.TP1012A.Sum(32, 34);
			T1Client.TP1012A[36] = MathUtil.CFindPos(T1Client.TP1012A[31] - T1Client.TP1012A[35]);
			T1Client.TP1012A[22] = MathUtil.CFindMin(T1Client.TP1012A[21], T1Client.TP1012A[30]);
			T1Client.TP1012A[23] = MathUtil.CFindPos(T1Client.TP1012A[21] - T1Client.TP1012A[22]);
			for (int i = 24; i <= 26; i++)
			{
				// T1A fields 49 to 51 are copied into 24 to 26.
				T1Client.TP1012A[i] = T1Client.T1A[i + 25];
			}
			T1Client.TP1012A[27] = T1Client.TP1012A.Sum(24, 26);
			T1Client.TP1012A[87] = MathUtil.CFindPos(T1Client.TP1012A[23] - T1Client.TP1012A[27]);
			T1Client.TP1012A[37] = MathUtil.CFindPos(-T1Client.TP1ScheduleG[95]);
			T1Client.TP1012A[41] = T1Client.T1A[101];
			T1Client.TP1012A[42] = T1Client.T1A[102];
			T1Client.TP1012A[43] = T1Client.T1A[103];
			T1Client.TP1012A[40] = T1Client.TP1012A.NCSum(41, 42, 43);
			// This result in field 69 is what CalcTP729 reads through PeekR.
			T1Client.TP1012A[69] = MathUtil.CFindPos(T1Client.TP1012A[37] - T1Client.TP1012A[40]);
			T1Client.TP1012A[56] = T1Client.TP1SelfEmploy[34];
			for (int i = 57; i <= 59; i++)
			{
				// T1A fields 141 to 143 are copied into 57 to 59.
				T1Client.TP1012A[i] = T1Client.T1A[i + 84];
			}
			T1Client.TP1012A[60] = T1Client.TP1012A.Sum(57, 59);
			T1Client.TP1012A[61] = MathUtil.CFindPos(T1Client.TP1012A[56] - T1Client.TP1012A[60]);
		}

		/// <summary>
		/// Copies identity strings, a TP1Calc string, T1Info field 7 and the sum of TP1ScheduleN
		/// fields 31 and 32 into TP1012B; it reads no TP1012A or TP729 results.
		/// </summary>
		public static void CalcT1012B(T12012Client T1Client)
		{
			T1Client.TP1012B.S[0] = T1Client.T1Info.S[4];
			T1Client.TP1012B.S[1] = T1Client.T1Info.S[3];
			T1Client.TP1012B.S[2] = T1Client.T1Info.S[1];
			T1Client.TP1012B.S[3] = T1Client.TP1Calc.S[2];
			T1Client.TP1012B.S[4] = T1Client.T1Info.S[10];
			T1Client.TP1012B[5] = T1Client.TP1ScheduleN.NCSum(31, 32);
			T1Client.TP1012B[20] = T1Client.T1Info[7];
			T1Client.TP1012B.S[5] = T1Client.T1Info.S[11];
		}

		/// <summary>
		/// Copies fields 130 and 131 from T1NonCapitalLosses and keeps the smaller in 129. It sets
		/// 132 through AssignR with SumRL15Table(T1Client, 5), then makes 133 equal to 130 plus 132
		/// less 129. Example: 130 = 800, 131 = 500 and 132 = 200 give 129 = 500 and 133 = 500.
		/// </summary>
		public static void CalcLPL(T12012Client T1Client)
		{
			T1Client.TP1NonCapitalLosses[130] = T1Client.T1NonCapitalLosses[130];
			T1Client.TP1NonCapitalLosses[131] = T1Client.T1NonCapitalLosses[131];
			T1Client.TP1NonCapitalLosses[129] = MathUtil.CFindMin(T1Client.TP1NonCapitalLosses[130], T1Client.TP1NonCapitalLosses[131]);
			T1Client.TP1NonCapitalLosses.AssignR(132, T1Client.T1NonCapitalLosses, 132, SumRL15Table(T1Client, 5));
			T1Client.TP1NonCapitalLosses[133] = T1Client.TP1NonCapitalLosses.NCSum(130, 132) - T1Client.TP1NonCapitalLosses[129];
		}
	}
}
