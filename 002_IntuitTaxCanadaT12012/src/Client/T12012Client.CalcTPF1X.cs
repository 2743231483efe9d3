/*
 * Copies values from the TP1 schedule groups and their row tables into the matching string (S),
 * byte (B) and real slots of T1Client.TPF1X, then sets four summary bytes in TPF1X. CalcTPF1X does
 * all the copying inside one branch that runs only when TP1Calc.B[2] is positive. Inside it, each
 * schedule section either copies its slots when its own test passes or zeroes or blanks them, so a
 * schedule that drops out does not leave values from an earlier run. The summary bytes are set
 * after that branch whatever TP1Calc.B[2] holds, and B[1] reads TPF1X slots that the Schedule R
 * part writes, so that part has to run before those tests.
 */
using System;
using System.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client: T1Client
	{
		/// <summary>
		/// Works entirely through the instance passed in: it only reads its TP1 groups and tables
		/// and only writes TPF1X, and returns nothing.
		/// </summary>
		public static void CalcTPF1X(T12012Client T1Client)
		{
			// Loop counter for the Schedule J expense rows only.
			int i;

			// fxm and fxr are parallel: the n-th expense row goes into fxm[n-1] and fxr[n-1]. Both
			// hold 12 entries, which also caps how many rows are copied.
			int[] fxm = { 383, 384, 385, 386, 387, 388, 389, 390, 391, 392, 393, 394 };
			int[] fxr = { 333, 400, 334, 401, 335, 336, 402, 403, 404, 405, 406, 407 };
			// When this test fails, none of the schedule copying below runs and TPF1X keeps
			// whatever those slots already held. Only the summary bytes at the end are still
			// recomputed.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				//Schedule A information
				T1Client.TPF1X.S[0] = T1Client.TP1ScheduleA.S[5];
				// The first three minor-dependant rows each have a fixed set of TPF1X slots. A row
				// is copied only if it exists and its R[8] is positive. Otherwise its slots are
				// cleared. R[0] is rounded to a whole number before it is stored.
				if (T1Client.TP1SAMinorDepenTable.GroupCount > 0 && ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[8] > 0M)
				{
					T1Client.TPF1X.S[70] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).S[2];
					T1Client.TPF1X[201] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[0]);
					T1Client.TPF1X[202] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[1];
					T1Client.TPF1X[304] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[2];
					T1Client.TPF1X[305] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[4];
					T1Client.TPF1X[306] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[6];
					T1Client.TPF1X[307] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[0]).R[8];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 70 });
					T1Client.TPF1X.ClearReals(new int[] { 201, 202, 304, 305, 306, 307 });
				}
				// Same pattern for the second row, written to its own slots, 71, 207, 209 and 308
				// to 311.
				if (T1Client.TP1SAMinorDepenTable.GroupCount > 1 && ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[8] > 0M)
				{
					T1Client.TPF1X.S[71] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).S[2];
					T1Client.TPF1X[207] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[0]);
					T1Client.TPF1X[209] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[1];
					T1Client.TPF1X[308] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[2];
					T1Client.TPF1X[309] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[4];
					T1Client.TPF1X[310] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[6];
					T1Client.TPF1X[311] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[1]).R[8];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 71 });
					T1Client.TPF1X.ClearReals(new int[] { 207, 209, 308, 309, 310, 311 });
				}
				// Third and last dependant row copied. Any rows past index 2 are not shown in
				// TPF1X.
				if (T1Client.TP1SAMinorDepenTable.GroupCount > 2 && ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[8] > 0M)
				{
					T1Client.TPF1X.S[72] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).S[2];
					T1Client.TPF1X[214] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[0]);
					T1Client.TPF1X[216] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[1];
					T1Client.TPF1X[312] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[2];
					T1Client.TPF1X[313] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[4];
					T1Client.TPF1X[314] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[6];
					T1Client.TPF1X[315] = ((TSingleGroup)T1Client.TP1SAMinorDepenTable[2]).R[8];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 72 });
					T1Client.TPF1X.ClearReals(new int[] { 214, 216, 312, 313, 314, 315 });
				}
				// Up to three transfer rows are copied, each to fixed slots, with string S[2],
				// R[0] rounded and R[1] taken as is. These three blocks have no else branch, so a
				// missing row leaves its slots as they were.
				if (T1Client.TP1SATransferTable.GroupCount > 0)
				{
					T1Client.TPF1X.S[80] = ((TSingleGroup)T1Client.TP1SATransferTable[0]).S[2];
					T1Client.TPF1X[316] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SATransferTable[0]).R[0]);
					T1Client.TPF1X[317] = ((TSingleGroup)T1Client.TP1SATransferTable[0]).R[1];
				}
				if (T1Client.TP1SATransferTable.GroupCount > 1)
				{
					T1Client.TPF1X.S[81] = ((TSingleGroup)T1Client.TP1SATransferTable[1]).S[2];
					T1Client.TPF1X[318] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SATransferTable[1]).R[0]);
					T1Client.TPF1X[319] = ((TSingleGroup)T1Client.TP1SATransferTable[1]).R[1];
				}
				if (T1Client.TP1SATransferTable.GroupCount > 2)
				{
					T1Client.TPF1X.S[82] = ((TSingleGroup)T1Client.TP1SATransferTable[2]).S[2];
					T1Client.TPF1X[320] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SATransferTable[2]).R[0]);
					T1Client.TPF1X[321] = ((TSingleGroup)T1Client.TP1SATransferTable[2]).R[1];
				}
				// Rows 0 and 1 of this table are read below without any GroupCount test, so this
				// call has to come first.
				T1Client.TP1SAOtherTable.CheckGroup(2);
				// The S[7] copy uses the same R[7] test as the row-0 block that follows, so both
				// copy or neither does.
				if (((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[7] > 0M)
				{
					T1Client.TPF1X.S[7] = T1Client.TP1ScheduleA.S[6];
				}
				// Row 0 is shown only when its R[7] is positive. Columns are taken out of order:
				// for example, R[10] goes to slot 27 and R[5] to slot 28.
				if (((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[7] > 0M)
				{
					T1Client.TPF1X.S[109] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).S[2];
					T1Client.TPF1X.S[110] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).S[1];
					T1Client.TPF1X.S[8] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).S[0];
					T1Client.TPF1X[25] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[1]);
					T1Client.TPF1X[27] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[10];
					T1Client.TPF1X[28] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[5];
					T1Client.TPF1X[322] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[12];
					T1Client.TPF1X[323] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[14];
					T1Client.TPF1X[324] = ((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[7];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 8, 109, 110 });
					T1Client.TPF1X.ClearReals(new int[] { 25, 27, 28, 322, 323, 324 });
				}
				// Row 1 follows the row-0 layout with its own slots. The strings go to 9, 111 and
				// 112, and the reals go to 29, 31, 36 and 325 to 327.
				if (((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[7] > 0M)
				{
					T1Client.TPF1X.S[111] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).S[2];
					T1Client.TPF1X.S[112] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).S[1];
					T1Client.TPF1X.S[9] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).S[0];
					T1Client.TPF1X[29] = Convert.ToInt64(((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[1]);
					T1Client.TPF1X[31] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[10];
					T1Client.TPF1X[36] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[5];
					T1Client.TPF1X[325] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[12];
					T1Client.TPF1X[326] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[14];
					T1Client.TPF1X[327] = ((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[7];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 9, 111, 112 });
					T1Client.TPF1X.ClearReals(new int[] { 29, 31, 36, 325, 326, 327 });
				}
				// Rows 0 to 2 are indexed directly below with no GroupCount test, so this call
				// comes first.
				T1Client.TP1SASectionDTable.CheckGroup(3);
				// The three rows are copied or cleared together, based on the SumSlips(1) total
				// for the table rather than on each row. One row with a positive amount is enough
				// to copy all three.
				if (T1Client.TP1SASectionDTable.SumSlips(1) > 0M)
				{
					T1Client.TPF1X.S[92] = ((TSingleGroup)T1Client.TP1SASectionDTable[0]).S[2];
					T1Client.TPF1X[376] = ((TSingleGroup)T1Client.TP1SASectionDTable[0]).R[0];
					T1Client.TPF1X[377] = ((TSingleGroup)T1Client.TP1SASectionDTable[0]).R[1];
					T1Client.TPF1X.S[93] = ((TSingleGroup)T1Client.TP1SASectionDTable[1]).S[2];
					T1Client.TPF1X[378] = ((TSingleGroup)T1Client.TP1SASectionDTable[1]).R[0];
					T1Client.TPF1X[379] = ((TSingleGroup)T1Client.TP1SASectionDTable[1]).R[1];
					T1Client.TPF1X.S[94] = ((TSingleGroup)T1Client.TP1SASectionDTable[2]).S[2];
					T1Client.TPF1X[380] = ((TSingleGroup)T1Client.TP1SASectionDTable[2]).R[0];
					T1Client.TPF1X[381] = ((TSingleGroup)T1Client.TP1SASectionDTable[2]).R[1];
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 376, 377, 378, 379, 380, 381 });
					T1Client.TPF1X.ClearStrings(new int[] { 92, 93, 94 });
				}
				//Schedule B Information
				if (T1Client.TP1ScheduleB.B[0] > 0)
				{
					// Runs only when TP1ScheduleB.B[0] is positive. Sixteen real slots are copied
					// straight across, and the else branch clears the same sixteen.
					T1Client.TPF1X[40] = T1Client.TP1ScheduleB[1];
					T1Client.TPF1X[41] = T1Client.TP1ScheduleB[5];
					T1Client.TPF1X[331] = T1Client.TP1ScheduleB[69];
					T1Client.TPF1X[42] = T1Client.TP1ScheduleB[6];
					T1Client.TPF1X[43] = T1Client.TP1ScheduleB[7];
					T1Client.TPF1X[44] = T1Client.TP1ScheduleB[8];
					T1Client.TPF1X[45] = T1Client.TP1ScheduleB[9];
					T1Client.TPF1X[46] = T1Client.TP1ScheduleB[14];
					T1Client.TPF1X[47] = T1Client.TP1ScheduleB[15];
					T1Client.TPF1X[48] = T1Client.TP1ScheduleB[20];
					T1Client.TPF1X[49] = T1Client.TP1ScheduleB[23];
					T1Client.TPF1X[210] = T1Client.TP1ScheduleB[31];
					T1Client.TPF1X[458] = T1Client.TP1ScheduleB[76];
					T1Client.TPF1X[459] = T1Client.TP1ScheduleB[78];
					T1Client.TPF1X[460] = T1Client.TP1ScheduleB[79];
					T1Client.TPF1X[461] = T1Client.TP1ScheduleB[81];
				}
				else
				{
					// This clear list has the same sixteen slots as the copy branch, so a Schedule
					// B that turns off leaves no amounts behind.
					T1Client.TPF1X.ClearReals(new int[] { 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 210, 331, 458, 459, 460, 461 });
				}
				//Schedule C Information
				if (T1Client.TP1ScheduleC[49] > 0M && !(new ArrayList(new BankruptStatus[] {BankruptStatus.Bankrupt}).Contains((BankruptStatus)T1Client.Bankrupt.B[1])))
				{
					// Schedule C is copied only when TP1ScheduleC[49] is positive and
					// Bankrupt.B[1] is not the Bankrupt value. The one-item ArrayList turns that
					// into a plain equality test. Each byte flag equal to 1 is passed to PlaceX as
					// true.
					T1Client.TPF1X.S[83] = PlaceX(T1Client.TP1ScheduleC.B[7] == 1);
					T1Client.TPF1X.S[84] = PlaceX(T1Client.TP1ScheduleC.B[8] == 1);
					T1Client.TPF1X.S[85] = PlaceX(T1Client.TP1ScheduleC.B[9] == 1);
					T1Client.TPF1X.S[86] = PlaceX(T1Client.TP1ScheduleC.B[10] == 1);
					T1Client.TPF1X.S[87] = PlaceX(T1Client.TP1ScheduleC.B[11] == 1);
					T1Client.TPF1X.S[88] = PlaceX(T1Client.TP1ScheduleC.B[12] == 1);
					T1Client.TPF1X.S[89] = PlaceX(T1Client.TP1ScheduleC.B[13] == 1);
					T1Client.TPF1X.S[45] = PlaceX(T1Client.TP1ScheduleC.B[14] == 1);
					//Fill 8 ChildCare rows
					T1Client.TP1SCAdmisibleChild.CheckGroup(5);
					// Rows 0 to 5 are read directly after CheckGroup(5). Row 3 goes to slot 247,
					// not 229, which Schedule G writes later.
					T1Client.TPF1X[226] = ((TSingleGroup)T1Client.TP1SCAdmisibleChild[0]).R[0];
					T1Client.TPF1X[227] = ((TSingleGroup)T1Client.TP1SCAdmisibleChild[1]).R[0];
					T1Client.TPF1X[228] = ((TSingleGroup)T1Client.TP1SCAdmisibleChild[2]).R[0];
					T1Client.TPF1X[247] = ((TSingleGroup)T1Client.TP1SCAdmisibleChild[3]).R[0];
					T1Client.TPF1X[230] = ((TSingleGroup)T1Client.TP1SCAdmisibleChild[4]).R[0];
					T1Client.TPF1X[231] = ((TSingleGroup)T1Client.TP1SCAdmisibleChild[5]).R[0];
					// l walks the string slots from S[20]. Each row's R[0] goes to l+43 and its
					// R[1] to l+51, so the eight rows cover S[20..27], reals 63..70 and reals
					// 71..78.
					var l = 20;
					// Copies each existing child-care row in order. Column 0 is rounded to a whole
					// number. Column 1 is copied unchanged.
					for (var h = 0; h < T1Client.TP1SCChildCare.GroupCount; h++)
					{
						TSingleGroup ChildRow = T1Client.TP1SCChildCare[h];
						T1Client.TPF1X.S[l] = ChildRow.S[1];
						T1Client.TPF1X[l + 43] = Convert.ToInt64(ChildRow[0]);
						T1Client.TPF1X[l + 51] = ChildRow[1];
						l++;
					}
					// Pads the rows that are not used, up to index 7, with blanks and zeros. For
					// example, with 3 rows, rows 0 to 2 fill S[20..22], reals 63..65 and reals
					// 71..73. Padding then clears S[23..27], reals 66..70 and reals 74..78, so
					// there are always eight lines.
					for (var h = T1Client.TP1SCChildCare.GroupCount; h <= 7; h++)
					{
						T1Client.TPF1X.S[l] = "";
						T1Client.TPF1X[l + 43] = 0M;
						T1Client.TPF1X[l + 51] = 0M;
						l++;
					}
					// Slots 82, 83 and 186 get whole numbers through Convert.ToInt64. For a
					// decimal this rounds to the nearest value, and halves go to the even
					// neighbour: 2.5 becomes 2 and 3.5 becomes 4.
					T1Client.TPF1X[80] = T1Client.TP1ScheduleC[13];
					T1Client.TPF1X[81] = T1Client.TP1ScheduleC[12];
					T1Client.TPF1X[82] = Convert.ToInt64(T1Client.TP1ScheduleC[15]);
					T1Client.TPF1X[186] = Convert.ToInt64(T1Client.TP1ScheduleC[76]);
					T1Client.TPF1X[83] = Convert.ToInt64(T1Client.TP1ScheduleC[17]);
					T1Client.TPF1X[88] = T1Client.TP1ScheduleC[40];
					T1Client.TPF1X[90] = T1Client.TP1ScheduleC[21];
					T1Client.TPF1X[91] = T1Client.TP1ScheduleC[49];
					T1Client.TPF1X[79] = T1Client.TP1ScheduleC[11];
				}
				else
				{
					// Clears every real slot the C branch writes, including the child-care ranges
					// 63..78 and slots 226 to 231 and 247. The next line blanks strings 20 to 27
					// and all the check-mark strings.
					T1Client.TPF1X.ClearReals(new int[] { 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 186, 83, 88, 90, 91, 226, 227, 228, 247, 230, 231 });
					T1Client.TPF1X.ClearStrings(new int[] { 20, 21, 22, 23, 24, 25, 26, 27, 45, 83, 84, 85, 86, 87, 88, 89 });
				}
				//Schedule E Information
				T1Client.TPF1X[244] = T1Client.TP1ScheduleE[1];
				// The Schedule E amounts are copied every time, with no gate, so these slots
				// always follow the current TP1ScheduleE values.
				T1Client.TPF1X[245] = T1Client.TP1ScheduleE[5];
				T1Client.TPF1X[246] = T1Client.TP1ScheduleE[17];
				// Slot 115 keeps TP1ScheduleE[23] only when it is strictly greater than [22]. With
				// 500 against 300, slot 115 gets 500. With 300 against 300, it gets 0.
				if (T1Client.TP1ScheduleE[23] > T1Client.TP1ScheduleE[22])
				{
					T1Client.TPF1X[115] = T1Client.TP1ScheduleE[23];
				}
				else
				{
					T1Client.TPF1X[115] = 0M;
				}
				T1Client.TPF1X[116] = T1Client.TP1ScheduleE[21];
				T1Client.TPF1X[117] = T1Client.TP1ScheduleE[25];
				// Only the first forest-product row is shown. Slots 118 and 119 are cleared if
				// there is none.
				if (T1Client.TP1ForestProd.GroupCount > 0)
				{
					T1Client.TPF1X[118] = ((TSingleGroup)T1Client.TP1ForestProd[0]).R[0];
					T1Client.TPF1X[119] = ((TSingleGroup)T1Client.TP1ForestProd[0]).R[1];
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 118, 119 });
				}
				T1Client.TPF1X[120] = T1Client.TP1ScheduleE[32];
				//Schedule F Information
				if (T1Client.TP1ScheduleF.B[0] > 0)
				{
					// Gated on TP1ScheduleF.B[0]. The slots are not in source order: for example,
					// [72] goes to slot 260 and [56] to 430.
					T1Client.TPF1X[258] = T1Client.TP1ScheduleF[5];
					T1Client.TPF1X[259] = T1Client.TP1ScheduleF[48];
					T1Client.TPF1X[260] = T1Client.TP1ScheduleF[72];
					T1Client.TPF1X[261] = T1Client.TP1ScheduleF[49];
					T1Client.TPF1X[262] = T1Client.TP1ScheduleF[50];
					T1Client.TPF1X[264] = T1Client.TP1ScheduleF[71];
					T1Client.TPF1X[265] = T1Client.TP1ScheduleF[36];
					T1Client.TPF1X[276] = T1Client.TP1ScheduleF[51];
					T1Client.TPF1X[277] = T1Client.TP1ScheduleF[55];
					T1Client.TPF1X[430] = T1Client.TP1ScheduleF[56];
				}
				else
				{
					// Same ten slots as the copy branch.
					T1Client.TPF1X.ClearReals(new int[] { 258, 259, 260, 261, 262, 264, 265, 276, 277, 430 });
				}
				// Schedule G Information
				T1Client.TPF1X[121] = T1Client.TP1ScheduleG[76];
				T1Client.TPF1X[122] = T1Client.TP1ScheduleG[83];
				// Slots 163 and 164 get column-2 totals of the real-estate and personal-property
				// tables, not values from a single row.
				T1Client.TPF1X[163] = T1Client.TP1SGRealEstateTable.SumSlips(2);
				T1Client.TPF1X[123] = T1Client.TP1ScheduleG[88];
				T1Client.TPF1X[164] = T1Client.TP1SGPersonalPropertyTable.SumSlips(2);
				T1Client.TPF1X[124] = T1Client.TP1ScheduleG[99];
				T1Client.TPF1X[125] = T1Client.TP1ScheduleG[104];
				T1Client.TPF1X[126] = T1Client.TP1ScheduleG[10];
				T1Client.TPF1X[127] = T1Client.TP1ScheduleG[12];
				T1Client.TPF1X[128] = T1Client.TP1ScheduleG[13];
				T1Client.TPF1X[114] = T1Client.TP1ScheduleG[25];
				T1Client.TPF1X[129] = T1Client.TP1ScheduleG[15];
				T1Client.TPF1X[130] = T1Client.TP1ScheduleG[17];
				T1Client.TPF1X[131] = T1Client.TP1ScheduleG[19];
				T1Client.TPF1X[132] = T1Client.TP1ScheduleG[20];
				T1Client.TPF1X[266] = T1Client.TP1ScheduleG[22];
				T1Client.TPF1X[267] = T1Client.TP1ScheduleG[111];
				T1Client.TPF1X[268] = T1Client.TP1ScheduleG[26];
				T1Client.TPF1X[269] = T1Client.TP1ScheduleG[27];
				// Unlike the Schedule C calls, these flags go to PlaceX as raw byte values, with
				// no comparison to 1.
				T1Client.TPF1X.S[47] = PlaceX(T1Client.TP1ScheduleG.B[2]);
				T1Client.TPF1X.S[49] = PlaceX(T1Client.TP1ScheduleG.B[3]);
				T1Client.TPF1X.S[51] = PlaceX(T1Client.TP1ScheduleG.B[4]);
				T1Client.TPF1X[144] = T1Client.TP1ScheduleG[3];
				T1Client.TPF1X[146] = T1Client.TP1ScheduleG[32];
				T1Client.TPF1X[229] = T1Client.TP1ScheduleG[49];
				T1Client.TPF1X[272] = T1Client.TP1ScheduleG[91];
				T1Client.TPF1X[273] = T1Client.TP1ScheduleG[95];
				T1Client.TPF1X[140] = T1Client.TP1ScheduleG[5];
				T1Client.TPF1X[141] = T1Client.TP1ScheduleG[0];
				T1Client.TPF1X[428] = T1Client.TP1ScheduleG[180];
				T1Client.TPF1X[429] = T1Client.TP1ScheduleG[182];
				T1Client.TPF1X[145] = T1Client.TP1ScheduleG[44];
				T1Client.TPF1X[143] = T1Client.TP1ScheduleG[117];
				// Schedule H Information
				if (T1Client.TP1ScheduleH[57] > 0M || T1Client.TP1ScheduleH[22] > 0M)
				{
					// The check marks, S[90] and slot 456 are filled when either [57] or [22] is
					// positive. The two blocks below each test their own amount on its own, so any
					// of the three can apply.
					T1Client.TPF1X.S[90] = T1Client.TP1ScheduleH.S[14];
					T1Client.TPF1X.S[103] = PlaceX(T1Client.TP1ScheduleH.B[13]);
					T1Client.TPF1X.S[104] = PlaceX(T1Client.TP1ScheduleH.B[14]);
					T1Client.TPF1X.S[105] = PlaceX(T1Client.TP1ScheduleH.B[15]);
					T1Client.TPF1X.S[106] = PlaceX(T1Client.TP1ScheduleH.B[16]);
					T1Client.TPF1X.S[107] = PlaceX(T1Client.TP1ScheduleH.B[17]);
					T1Client.TPF1X.S[108] = PlaceX(T1Client.TP1ScheduleH.B[18]);
					T1Client.TPF1X[456] = T1Client.TP1ScheduleH[57];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 90, 103, 104, 105, 106, 107, 108 });
					T1Client.TPF1X[456] = 0M;
				}
				// The first person's block, shown when TP1ScheduleH[20] is positive. The name
				// strings are upper-cased using the current culture. The third string is copied as
				// is.
				if (T1Client.TP1ScheduleH[20] > 0M)
				{
					T1Client.TPF1X.S[28] = T1Client.TP1ScheduleH.S[5].ToUpper();
					T1Client.TPF1X.S[29] = T1Client.TP1ScheduleH.S[6].ToUpper();
					T1Client.TPF1X.S[30] = T1Client.TP1ScheduleH.S[7];
					T1Client.TPF1X[149] = Convert.ToInt64(T1Client.TP1ScheduleH[1]);
					T1Client.TPF1X[233] = T1Client.TP1ScheduleH[26];
					T1Client.TPF1X[286] = T1Client.TP1ScheduleH[33];
					T1Client.TPF1X[287] = T1Client.TP1ScheduleH[34];
					T1Client.TPF1X[288] = T1Client.TP1ScheduleH[20];
					// Builds the mark here by hand, with "x" only when B[5] is exactly 1 and an
					// empty string otherwise, instead of calling PlaceX.
					if (T1Client.TP1ScheduleH.B[5] == 1)
					{
						T1Client.TPF1X.S[34] = "x";
					}
					else
					{
						T1Client.TPF1X.S[34] = "";
					}
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 149, 233, 286, 287, 288 });
					T1Client.TPF1X.ClearStrings(new int[] { 28, 29, 30, 34 });
				}
				// The second person's block, gated on TP1ScheduleH[22]. It has the same shape as
				// the first but its own slots, and its mark comes from B[9].
				if (T1Client.TP1ScheduleH[22] > 0M)
				{
					T1Client.TPF1X.S[31] = T1Client.TP1ScheduleH.S[10].ToUpper();
					T1Client.TPF1X.S[32] = T1Client.TP1ScheduleH.S[11].ToUpper();
					T1Client.TPF1X.S[33] = T1Client.TP1ScheduleH.S[12];
					T1Client.TPF1X[150] = Convert.ToInt64(T1Client.TP1ScheduleH[2]);
					if (T1Client.TP1ScheduleH.B[9] == 1)
					{
						T1Client.TPF1X.S[43] = "x";
					}
					else
					{
						T1Client.TPF1X.S[43] = "";
					}
					T1Client.TPF1X[234] = T1Client.TP1ScheduleH[38];
					T1Client.TPF1X[289] = T1Client.TP1ScheduleH[45];
					T1Client.TPF1X[290] = T1Client.TP1ScheduleH[46];
					T1Client.TPF1X[291] = T1Client.TP1ScheduleH[21];
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 31, 32, 33, 43 });
					T1Client.TPF1X.ClearReals(new int[] { 150, 234, 289, 290, 291 });
				}
				// Schedule J Information
				if (T1Client.TP1ScheduleJ.B[7] == 1)
				{
					// Runs only when TP1ScheduleJ.B[7] equals 1. Slot 382 is filled only when the
					// expense table has rows.
					if (T1Client.TP1ScheduleJExpensesTable.GroupCount > 0)
					{
						T1Client.TPF1X[382] = T1Client.TP1ScheduleJ[161];
						// Both slot lists are cleared before the loop, so a table that has shrunk
						// since the last run leaves zeros rather than old rows.
						T1Client.TPF1X.ClearReals(fxm);
						T1Client.TPF1X.ClearReals(fxr);
						// Starts at row 1, so row 0 of the expense table is never copied here. For
						// example, with 4 rows, rows 1 to 3 go to fxm slots 383 to 385 and fxr
						// slots 333, 400 and 334. At most 12 rows are copied, however many exist.
						for (i = 1; i < T1Client.TP1ScheduleJExpensesTable.GroupCount && i <= fxm.Length; i++)
						{
							// Column 0 of each row goes to the fxm slot and column 7 to the fxr
							// slot with the same position.
							T1Client.TPF1X[fxm[i - 1]] = ((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[i])[0];
							T1Client.TPF1X[fxr[i - 1]] = ((TSingleGroup)T1Client.TP1ScheduleJExpensesTable[i])[7];
						}
					}
					else
					{
						T1Client.TPF1X.ClearReals(fxm);
						T1Client.TPF1X.ClearReals(fxr);
					}
					// The totals and the remaining Schedule J values are copied whenever B[7] is
					// 1, even when the expense table is empty. Slots 411 and 412 are rounded to
					// whole numbers.
					T1Client.TPF1X[395] = T1Client.TP1ScheduleJExpenseTotals[1];
					T1Client.TPF1X[396] = T1Client.TP1ScheduleJExpenseTotals[2];
					T1Client.TPF1X[397] = T1Client.TP1ScheduleJExpenseTotals[3];
					T1Client.TPF1X[398] = T1Client.TP1ScheduleJExpenseTotals[4];
					T1Client.TPF1X[399] = T1Client.TP1ScheduleJExpenseTotals[5];
					T1Client.TPF1X[408] = T1Client.TP1ScheduleJ[168];
					T1Client.TPF1X[338] = T1Client.TP1ScheduleJ[169];
					T1Client.TPF1X[409] = T1Client.TP1ScheduleJ[122];
					T1Client.TPF1X[410] = T1Client.TP1ScheduleJ[123];
					T1Client.TPF1X[411] = Convert.ToInt64(T1Client.TP1ScheduleJ[127]);
					T1Client.TPF1X[412] = Convert.ToInt64(T1Client.TP1ScheduleJ[128]);
					T1Client.TPF1X[413] = T1Client.TP1ScheduleJ[131];
					T1Client.TPF1X[414] = T1Client.TP1ScheduleJ[133];
					T1Client.TPF1X[415] = T1Client.TP1ScheduleJ[142];
					T1Client.TPF1X[416] = T1Client.TP1ScheduleJ[143];
					T1Client.TPF1X[417] = T1Client.TP1ScheduleJ[144];
					T1Client.TPF1X[418] = T1Client.TP1ScheduleJ[145];
					T1Client.TPF1X[425] = T1Client.TP1ScheduleJ[149];
					T1Client.TPF1X[426] = T1Client.TP1ScheduleJ[157];
					T1Client.TPF1X[427] = T1Client.TP1ScheduleJ[24];
				}
				else
				{
					// Clears the fxr slots 333 to 336 and slot 338. The second list clears 382 to
					// 427, which covers every fxm and the other fxr slots, plus all the totals and
					// summary slots the J branch writes.
					T1Client.TPF1X.ClearReals(new int[] { 333, 334, 335, 336, 338 });
					T1Client.TPF1X.ClearReals(new int[] { 382, 383, 384, 385, 386, 387, 388, 389, 390, 391, 392, 393, 394, 395, 396, 397, 398, 399, 400, 401, 402, 403, 404, 405, 406, 407, 408, 409, 410, 411, 412, 413, 414, 415, 416, 417, 418, 425, 426, 427 });
				}
				// Schedule K Information
				if (T1Client.TP1[166] == 0M && !(new ArrayList(new BankruptStatus[] {BankruptStatus.Bankrupt}).Contains((BankruptStatus)T1Client.Bankrupt.B[1])))
				{
					// these only calc if not bankrupt
					T1Client.TPF1X[156] = T1Client.TP1ScheduleK[1];
					// Schedule K is copied only when TP1[166] is exactly zero and the bankrupt
					// status is not Bankrupt. The same one-item ArrayList test as in Schedule C is
					// used. Slots 161 and 162 are rounded to whole numbers.
					T1Client.TPF1X[157] = T1Client.TP1ScheduleK[3];
					T1Client.TPF1X[158] = T1Client.TP1ScheduleK[4];
					T1Client.TPF1X[159] = T1Client.TP1ScheduleK[5];
					T1Client.TPF1X[160] = T1Client.TP1ScheduleK[7];
					T1Client.TPF1X[161] = Convert.ToInt64(T1Client.TP1ScheduleK[10]);
					T1Client.TPF1X[162] = Convert.ToInt64(T1Client.TP1ScheduleK[12]);
					T1Client.TPF1X[165] = T1Client.TP1ScheduleK[102];
					T1Client.TPF1X[222] = T1Client.TP1ScheduleK[74];
					T1Client.TPF1X[223] = T1Client.TP1ScheduleK[88];
					T1Client.TPF1X[136] = T1Client.TP1ScheduleK[103];
					T1Client.TPF1X[137] = T1Client.TP1ScheduleK[105];
					T1Client.TPF1X[138] = T1Client.TP1ScheduleK[104];
					T1Client.TPF1X[139] = T1Client.TP1ScheduleK[106];

					// The mark strings use even slots 36 to 54 for flags B[1] to B[10], then slots
					// 60 to 69 for flags B[30] to B[39]. The else branch blanks exactly these
					// twenty.
					T1Client.TPF1X.S[36] = PlaceX(T1Client.TP1ScheduleK.B[1]);
					T1Client.TPF1X.S[38] = PlaceX(T1Client.TP1ScheduleK.B[2]);
					T1Client.TPF1X.S[40] = PlaceX(T1Client.TP1ScheduleK.B[3]);
					T1Client.TPF1X.S[42] = PlaceX(T1Client.TP1ScheduleK.B[4]);
					T1Client.TPF1X.S[44] = PlaceX(T1Client.TP1ScheduleK.B[5]);
					T1Client.TPF1X.S[46] = PlaceX(T1Client.TP1ScheduleK.B[6]);
					T1Client.TPF1X.S[48] = PlaceX(T1Client.TP1ScheduleK.B[7]);
					T1Client.TPF1X.S[50] = PlaceX(T1Client.TP1ScheduleK.B[8]);
					T1Client.TPF1X.S[52] = PlaceX(T1Client.TP1ScheduleK.B[9]);
					T1Client.TPF1X.S[54] = PlaceX(T1Client.TP1ScheduleK.B[10]);
					T1Client.TPF1X.S[60] = PlaceX(T1Client.TP1ScheduleK.B[30]);
					T1Client.TPF1X.S[61] = PlaceX(T1Client.TP1ScheduleK.B[31]);
					T1Client.TPF1X.S[62] = PlaceX(T1Client.TP1ScheduleK.B[32]);
					T1Client.TPF1X.S[63] = PlaceX(T1Client.TP1ScheduleK.B[33]);
					T1Client.TPF1X.S[64] = PlaceX(T1Client.TP1ScheduleK.B[34]);
					T1Client.TPF1X.S[65] = PlaceX(T1Client.TP1ScheduleK.B[35]);
					T1Client.TPF1X.S[66] = PlaceX(T1Client.TP1ScheduleK.B[36]);
					T1Client.TPF1X.S[67] = PlaceX(T1Client.TP1ScheduleK.B[37]);
					T1Client.TPF1X.S[68] = PlaceX(T1Client.TP1ScheduleK.B[38]);
					T1Client.TPF1X.S[69] = PlaceX(T1Client.TP1ScheduleK.B[39]);
				}
				else
				{
					// Clears the fourteen real slots and twenty mark strings set by the K branch.
					T1Client.TPF1X.ClearReals(new int[] { 136, 137, 138, 139, 156, 157, 158, 159, 160, 161, 162, 165, 222, 223 });
					T1Client.TPF1X.ClearStrings(new int[] { 36, 38, 40, 42, 44, 46, 48, 50, 52, 54, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69 });
				}
				// Schedule L Information
				T1Client.TPF1X[292] = T1Client.TP1ScheduleL[1];
				// Schedule L, like Schedule M below, is copied every time with no gate, so its
				// slots always match the current schedule values.
				T1Client.TPF1X[293] = T1Client.TP1ScheduleL[2];
				T1Client.TPF1X[166] = T1Client.TP1ScheduleL[3];
				T1Client.TPF1X[167] = T1Client.TP1ScheduleL[4];
				T1Client.TPF1X[168] = T1Client.TP1ScheduleL[17];
				T1Client.TPF1X[169] = T1Client.TP1ScheduleL[18];
				T1Client.TPF1X[170] = T1Client.TP1ScheduleL[5];
				T1Client.TPF1X[171] = T1Client.TP1ScheduleL[6];
				T1Client.TPF1X[172] = T1Client.TP1ScheduleL[7];
				T1Client.TPF1X[173] = T1Client.TP1ScheduleL[8];
				T1Client.TPF1X[220] = T1Client.TP1ScheduleL[16];
				T1Client.TPF1X[174] = T1Client.TP1ScheduleL[10];
				T1Client.TPF1X[177] = T1Client.TP1ScheduleL[15];
				T1Client.TPF1X[463] = T1Client.TP1ScheduleL[27];
				// Schedule M Information
				T1Client.TPF1X[181] = T1Client.TP1ScheduleM[5];
				T1Client.TPF1X[182] = T1Client.TP1ScheduleM[6];
				T1Client.TPF1X[275] = T1Client.TP1ScheduleM[8];
				T1Client.TPF1X[263] = T1Client.TP1ScheduleM[9];
				// Schedule N Information
				if (T1Client.TP1ScheduleN.B[0] > 0)
				{
					// Gated on TP1ScheduleN.B[0] being positive. The final B[3] test instead
					// checks this byte for exactly 1.
					T1Client.TPF1X[188] = T1Client.TP1ScheduleN[0];
					T1Client.TPF1X[294] = T1Client.TP1ScheduleN[2];
					T1Client.TPF1X[189] = T1Client.TP1ScheduleN[3];
					T1Client.TPF1X[190] = T1Client.TP1ScheduleN[7];
					T1Client.TPF1X[191] = T1Client.TP1ScheduleN[8];
					T1Client.TPF1X[192] = T1Client.TP1ScheduleN[9];
					T1Client.TPF1X[193] = T1Client.TP1ScheduleN[10];
					T1Client.TPF1X[194] = T1Client.TP1ScheduleN[11];
					T1Client.TPF1X[195] = T1Client.TP1ScheduleN[14];
					T1Client.TPF1X[196] = T1Client.TP1ScheduleN[17];
					T1Client.TPF1X[197] = T1Client.TP1ScheduleN[18];
					T1Client.TPF1X[198] = T1Client.TP1ScheduleN[23];
					T1Client.TPF1X[235] = T1Client.TP1ScheduleN[30];
					T1Client.TPF1X[457] = T1Client.TP1ScheduleN[12];
				}
				else
				{
					// Same fourteen slots as the N branch.
					T1Client.TPF1X.ClearReals(new int[] { 188, 294, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 235, 457 });
				}

				// Schedule SO Information
				if (T1Client.TP1SO[11] > 0M)
				{
					// When TP1SO[11] is positive but TableA has no rows, strings 100 to 102 and
					// slot 431 are not written in this run. Slots 432 to 434 are still filled as
					// whole numbers.
					if (T1Client.TP1SOTableA.GroupCount > 0)
					{
						T1Client.TPF1X.S[100] = ((TSingleGroup)T1Client.TP1SOTableA[0]).S[1];
						T1Client.TPF1X.S[101] = ((TSingleGroup)T1Client.TP1SOTableA[0]).S[2];
						T1Client.TPF1X.S[102] = ((TSingleGroup)T1Client.TP1SOTableA[0]).S[3];
						T1Client.TPF1X[431] = ((TSingleGroup)T1Client.TP1SOTableA[0]).R[0];
					}
					T1Client.TPF1X[432] = Convert.ToInt64(T1Client.TP1SO[2]);
					T1Client.TPF1X[433] = Convert.ToInt64(T1Client.TP1SO[6]);
					T1Client.TPF1X[434] = Convert.ToInt64(T1Client.TP1SO[11]);
				}
				else
				{
					T1Client.TPF1X.ClearStrings(new int[] { 100, 101, 102 });
					T1Client.TPF1X.ClearReals(new int[] { 431, 432, 433, 434 });
				}
				// Schedule P Information
				if (T1Client.TP1ScheduleP[42] > 0M || T1Client.TP1ScheduleP[55] > 0M)
				{
					// Copied when either TP1ScheduleP[42] or [55] is positive, the same pair the
					// B[2] test at the end checks. The two else clears together cover every slot
					// written here.
					T1Client.TPF1X[435] = T1Client.TP1ScheduleP[57];
					T1Client.TPF1X[437] = T1Client.TP1ScheduleP[93];
					T1Client.TPF1X[237] = T1Client.TP1ScheduleP[12];
					T1Client.TPF1X[239] = T1Client.TP1ScheduleP[1];
					T1Client.TPF1X[240] = T1Client.TP1ScheduleP[3];
					T1Client.TPF1X[436] = T1Client.TP1ScheduleP[58];
					T1Client.TPF1X[241] = T1Client.TP1ScheduleP[5];
					T1Client.TPF1X[438] = T1Client.TP1ScheduleP[94];
					T1Client.TPF1X[250] = T1Client.TP1ScheduleP[13];
					T1Client.TPF1X[252] = T1Client.TP1ScheduleP[21];
					T1Client.TPF1X[253] = T1Client.TP1ScheduleP[23];
					T1Client.TPF1X[439] = Convert.ToInt64(T1Client.TP1ScheduleP[60]);
					T1Client.TPF1X[440] = Convert.ToInt64(T1Client.TP1ScheduleP[61]);
					T1Client.TPF1X[441] = Convert.ToInt64(T1Client.TP1ScheduleP[63]);
					T1Client.TPF1X.S[73] = T1Client.TP1ScheduleP.S[0];
					T1Client.TPF1X.S[74] = T1Client.TP1ScheduleP.S[1];
					// NCSum is given pairs of field numbers, and the first two results and [41]
					// are stored as whole numbers. The NCSum of 42 and 90 is stored unrounded.
					T1Client.TPF1X[295] = Convert.ToInt64(T1Client.TP1ScheduleP.NCSum(new int[] { 33, 48 }));
					T1Client.TPF1X[442] = Convert.ToInt64(T1Client.TP1ScheduleP.NCSum(new int[] { 68, 81 }));
					T1Client.TPF1X[443] = Convert.ToInt64(T1Client.TP1ScheduleP[41]);
					T1Client.TPF1X[444] = T1Client.TP1ScheduleP.NCSum(new int[] { 42, 90 });
					T1Client.TPF1X[257] = T1Client.TP1ScheduleP[55];
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 237, 239, 240, 241, 250, 252, 253, 257, 295 });
					T1Client.TPF1X.ClearReals(new int[] { 435, 436, 437, 438, 439, 440, 441, 442, 443, 444 });
					T1Client.TPF1X.ClearStrings(new int[] { 73, 74 });
				}
				// Schedule Q Information
				if (T1Client.TP1ScheduleQ[6] > 0M || T1Client.TP1ScheduleQ[15] > 0M)
				{
					// Copied when TP1ScheduleQ[6] or [15] is positive. The final B[2] test also
					// requires TP1ScheduleQ.B[0] to be 1 before these amounts count.
					T1Client.TPF1X.S[91] = T1Client.TP1ScheduleQ.S[1];
					T1Client.TPF1X[350] = T1Client.TP1ScheduleQ[1];
					T1Client.TPF1X[351] = T1Client.TP1ScheduleQ[2];
					T1Client.TPF1X[352] = T1Client.TP1ScheduleQ[3];
					T1Client.TPF1X[353] = T1Client.TP1ScheduleQ[5];
					T1Client.TPF1X[354] = T1Client.TP1ScheduleQ[6];
					T1Client.TPF1X[355] = T1Client.TP1ScheduleQ[7];
					T1Client.TPF1X[356] = T1Client.TP1ScheduleQ[8];
					T1Client.TPF1X[357] = T1Client.TP1ScheduleQ[10];
					T1Client.TPF1X[358] = T1Client.TP1ScheduleQ[11];
					T1Client.TPF1X[359] = T1Client.TP1ScheduleQ[12];
					T1Client.TPF1X[360] = T1Client.TP1ScheduleQ[14];
					T1Client.TPF1X[361] = T1Client.TP1ScheduleQ[15];
					T1Client.TPF1X[362] = T1Client.TP1ScheduleQ[16];
					T1Client.TPF1X[363] = T1Client.TP1ScheduleQ[20];
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 350, 351, 352, 353, 354, 355, 356, 357, 358, 359, 360, 361, 362, 363 });
					T1Client.TPF1X.ClearStrings(new int[] { 91 });
				}
				//Schedule R Information
				T1Client.TPF1X[462] = T1Client.TP1ScheduleR[44];
				T1Client.TPF1X[296] = T1Client.TP1ScheduleR[2];
				T1Client.TPF1X[297] = T1Client.TP1ScheduleR[8];
				T1Client.TPF1X[298] = T1Client.TP1ScheduleR[11];
				T1Client.TPF1X[299] = T1Client.TP1ScheduleR[12];
				// Slots 300 to 302 carry values only when TP1ScheduleR[13] is positive. Slots 299
				// and 303, on either side, are always copied.
				if (T1Client.TP1ScheduleR[13] > 0M)
				{
					T1Client.TPF1X[300] = T1Client.TP1ScheduleR[15];
					T1Client.TPF1X[301] = T1Client.TP1ScheduleR[20];
					T1Client.TPF1X[302] = T1Client.TP1ScheduleR[21];
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 300, 301, 302 });
				}
				T1Client.TPF1X[303] = T1Client.TP1ScheduleR[23];
				// Schedule S Information
				if (T1Client.TP1STransfer.SumSlips(0) > 0M)
				{
					// Gated on the column-0 total of the transfer table. The two slots below then
					// show the first two rows' amounts, with 0 for a row that does not exist.
					T1Client.TPF1X[364] = T1Client.TP1ScheduleS[1];
					T1Client.TPF1X[365] = T1Client.TP1ScheduleS[3];
					T1Client.TPF1X[366] = T1Client.TP1ScheduleS[7];
					T1Client.TPF1X[455] = T1Client.TP1ScheduleS[12];
					// A positive total does not ensure two rows, so each row index is tested
					// against GroupCount before it is read.
					if (T1Client.TP1STransfer.GroupCount > 0)
					{
						T1Client.TPF1X[367] = ((TSingleGroup)T1Client.TP1STransfer[0]).R[0];
					}
					else
					{
						T1Client.TPF1X[367] = 0M;
					}
					if (T1Client.TP1STransfer.GroupCount > 1)
					{
						T1Client.TPF1X[368] = ((TSingleGroup)T1Client.TP1STransfer[1]).R[0];
					}
					else
					{
						T1Client.TPF1X[368] = 0M;
					}
				}
				else
				{
					T1Client.TPF1X.ClearReals(new int[] { 364, 365, 366, 455, 367, 368 });
				}
				// Schedule T Information
				T1Client.TPF1X[369] = T1Client.TP1ScheduleT[0];
				T1Client.TPF1X[370] = T1Client.TP1ScheduleT[3];
				T1Client.TPF1X[371] = T1Client.TP1ScheduleT[5];
				T1Client.TPF1X[372] = T1Client.TP1ScheduleT[6];
				T1Client.TPF1X[373] = T1Client.TP1ScheduleT[7];
				T1Client.TPF1X[374] = T1Client.TP1ScheduleT[16];
				T1Client.TPF1X[375] = T1Client.TP1ScheduleT[17];
				// Schedule D Information
				if (T1Client.TP1ScheduleD.B[1] > 0)
				{
					// Schedule D copies byte fields as well as amounts. Byte slots in TPF1X do not
					// line up with the source: for example, B[10] goes to B[13] and B[4] goes to
					// B[15].
					T1Client.TPF1X.B[4] = T1Client.TP1ScheduleD.B[1];
					T1Client.TPF1X.R[20] = T1Client.TP1ScheduleD.R[1];
					T1Client.TPF1X.R[32] = T1Client.TP1ScheduleD.R[2];
					T1Client.TPF1X.B[5] = T1Client.TP1ScheduleD.B[2];
					T1Client.TPF1X.B[6] = T1Client.TP1ScheduleD.B[3];
					T1Client.TPF1X.B[13] = T1Client.TP1ScheduleD.B[10];
					T1Client.TPF1X.B[14] = T1Client.TP1ScheduleD.B[11];
					T1Client.TPF1X.B[15] = T1Client.TP1ScheduleD.B[4];
					T1Client.TPF1X.B[16] = T1Client.TP1ScheduleD.B[6];
					T1Client.TPF1X.B[17] = T1Client.TP1ScheduleD.B[8];
					T1Client.TPF1X.B[18] = T1Client.TP1ScheduleD.B[12];
					T1Client.TPF1X.B[24] = T1Client.TP1ScheduleD.B[16];
				}
				else
				{
					// Clears the two real slots and all ten byte slots the D branch sets.
					T1Client.TPF1X.ClearReals(new int[] { 20, 32 });
					T1Client.TPF1X.ClearBytes(new int[] { 4, 5, 6, 13, 14, 15, 16, 17, 18, 24 });
				}
			}
			// Sets TPF1X.B[1] to 1 when any of schedules A, B, C, D, F or S reports activity, or
			// when the Schedule R slots hold a positive value. Because 462 and the Sum call over
			// 296 to 303 read TPF1X, this depends on the Schedule R block above.
			if (T1Client.TP1ScheduleA.B[0] > 0 || T1Client.TP1ScheduleB.B[0] > 0 ||
				(T1Client.TP1ScheduleC[49] > 0M) || T1Client.TP1ScheduleD.B[0] > 0 ||
				T1Client.TP1ScheduleF.B[0] > 0 || T1Client.TPF1X[462] > 0 || T1Client.TPF1X.Sum(296, 303) > 0 || T1Client.TP1ScheduleS.B[0] > 0)
			{
				T1Client.TPF1X.B[1] = 1;
			}
			else
			{
				T1Client.TPF1X.B[1] = 0;
			}
			// Sets TPF1X.B[2] from schedules G, J, K, L, M, P, Q and T. P counts when [42] or [55]
			// is positive. Q counts only when B[0] is exactly 1 and [6] or [15] is positive.
			if (T1Client.TP1ScheduleG.B[0] > 0 || T1Client.TP1ScheduleJ.B[0] > 0 || T1Client.TP1ScheduleK.B[0] > 0 ||
				T1Client.TP1ScheduleL.B[0] > 0 || T1Client.TP1ScheduleM.B[0] > 0 || T1Client.TP1ScheduleP[42] > 0 || T1Client.TP1ScheduleP[55] > 0
				|| ((T1Client.TP1ScheduleQ.B[0] == 1) && (T1Client.TP1ScheduleQ[6] > 0M || T1Client.TP1ScheduleQ[15] > 0M)) || T1Client.TP1ScheduleT.B[0] > 0)
			{
				T1Client.TPF1X.B[2] = 1;
			}
			else
			{
				T1Client.TPF1X.B[2] = 0;
			}
			// Sets TPF1X.B[3] from schedules E, H, N and SO. For N, B[0] must equal exactly 1,
			// while the others only need to be positive.
			if (T1Client.TP1ScheduleE.B[0] > 0 || T1Client.TP1ScheduleH.B[0] > 0 || T1Client.TP1ScheduleN.B[0] == 1 || T1Client.TP1SO.B[0] > 0)
			{
				T1Client.TPF1X.B[3] = 1;
			}
			else
			{
				T1Client.TPF1X.B[3] = 0;
			}
			// Convert.ToByte of the bool gives 1 when any of B[1], B[2] or B[3] is set and 0
			// otherwise, so B[0] must be computed after those three.
			T1Client.TPF1X.B[0] = Convert.ToByte((T1Client.TPF1X.B[1] > 0 || T1Client.TPF1X.B[2] > 0 || T1Client.TPF1X.B[3] > 0));
		}
	}
}
