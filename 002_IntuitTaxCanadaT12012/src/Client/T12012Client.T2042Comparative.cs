/*
 * Builds the T2042 comparative worksheet for each copy of the form. For every copy index it picks
 * a 3- or 5-year bilingual title from a license byte. It copies rounded current amounts from the
 * T2042, owner and client groups at that same index into row 0 of the expanding comparative group.
 * It then recomputes the totals, net amount and share in rows 1 to 4 from the amounts already held
 * in those rows. Last, it records in row 0 whether any of rows 1 to 4 has a nonzero total.
 */
using System.Linq;
using ProFileTL;
using ProFileTL.Client;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Static entry point that receives the client. Each pass of the outer loop handles one
		/// copy, and every group it reads or writes is indexed by the same DupNum_a, so copy n of
		/// each group belongs together.
		/// </summary>
		public static void CalcBusiness_CalcT2042Comparative(T12012Client T1Client)
		{
			/* CP */
			for (int DupNum_a = 0; DupNum_a < T1Client.T2042Comparative5Year.CopyCount; DupNum_a++)
			{
				/* YearComp */
				TExpandingGroup YearComp = T1Client.T2042Comparative5Year[DupNum_a];

				// Source of most of row 0's current-year figures.
				TSingleGroup T2042FS = T1Client.T2042[DupNum_a];

				// Only the first owner row is read, and only its fields 0 and 1, which go into row
				// 0 fields 69 and 70.
				TExpandingGroup T2042Owners = T1Client.T2042Owners[DupNum_a];

				// Supplies client fields 10, 12, 14 and 15, which go into row 0 fields 77, 71, 72
				// and 73 in that order.
				TSingleGroup T2042Client = T1Client.T2042Client[DupNum_a];
				// Receives only the title strings below.
				TSingleGroup T2042Comparative = T1Client.T2042Comparative[DupNum_a];

				// A zero in license byte 0 selects the 3-year titles; any other value selects the
				// 5-year titles.
				if (T1Client.T1License.B[0] == (byte)0)
				{
					// S[0] holds the English title and S[1] the French one.
					T2042Comparative.S[0] = "T2042 - 3 Year Comparative";
					T2042Comparative.S[1] = "T2042 - Comparatif 3 années";
				}
				else
				{
					T2042Comparative.S[0] = "T2042 - 5 Year Comparative";
					T2042Comparative.S[1] = "T2042 - Comparatif 5 années";
				}
				// CheckGroup is called for each row index before that row is cast and written,
				// here for row 0 and later for rows 1 to 4.
				YearComp.CheckGroup(0);
				// Row 0 fields 0 to 8 take T2042 fields 10 to 18. Field 9 is not filled, and the
				// row 1 to 4 total also leaves it out.
				for (int cnt = 0; cnt <= 8; cnt++)
				{
					/* YearComp(0) - 9 */
					((TSingleGroup)(YearComp)[0]).R[cnt] = MathUtil.CRound(T2042FS[cnt + 10]);
				}
				// Fields 10 to 21 take T2042 fields 20 to 31; for example, cnt 15 reads field 25.
				// The assignments after this loop map fields one at a time, not in sequence. Field
				// 63 rounds the sum of T2042 fields 108 and 92 after adding them. Every value is
				// passed through CRound as it is stored.
				for (int cnt = 10; cnt <= 21; cnt++)
				{
					/* YearComp(0) - 0a **/
					((TSingleGroup)(YearComp)[0]).R[cnt] = MathUtil.CRound(T2042FS[cnt + 10]);
				}
				/* YearComp(0) - 0 **/
				((TSingleGroup)(YearComp)[0]).R[22] = MathUtil.CRound(T2042FS[33]);
				/* YearComp(0) - 1 **/
				((TSingleGroup)(YearComp)[0]).R[23] = MathUtil.CRound(T2042FS[32]);
				/* YearComp(0) - 2 **/
				((TSingleGroup)(YearComp)[0]).R[24] = MathUtil.CRound(T2042FS[34]);
				/* YearComp(0) - 3 **/
				((TSingleGroup)(YearComp)[0]).R[25] = MathUtil.CRound(T2042FS[38]);
				/* YearComp(0) - 4 **/
				((TSingleGroup)(YearComp)[0]).R[TPF1YStringLengthMax] = MathUtil.CRound(T2042FS[39]);
				/* YearComp(0) - 5 **/
				((TSingleGroup)(YearComp)[0]).R[27] = MathUtil.CRound(T2042FS[40]);
				/* YearComp(0) - 6 **/
				((TSingleGroup)(YearComp)[0]).R[28] = MathUtil.CRound(T2042FS[41]);
				/* YearComp(0) - 7 **/
				((TSingleGroup)(YearComp)[0]).R[29] = MathUtil.CRound(T2042FS[35]);
				/* YearComp(0) - 8 **/
				((TSingleGroup)(YearComp)[0]).R[30] = MathUtil.CRound(T2042FS[36]);
				/* YearComp(0) - 9 **/
				((TSingleGroup)(YearComp)[0]).R[31] = MathUtil.CRound(T2042FS[37]);
				/* YearComp(0) - 10 **/
				((TSingleGroup)(YearComp)[0]).R[32] = MathUtil.CRound(T2042FS[42]);
				/* YearComp(0) - 11 **/
				((TSingleGroup)(YearComp)[0]).R[33] = MathUtil.CRound(T2042FS[43]);
				/* YearComp(0) - 12 **/
				((TSingleGroup)(YearComp)[0]).R[34] = MathUtil.CRound(T2042FS[47]);
				/* YearComp(0) - 13 **/
				((TSingleGroup)(YearComp)[0]).R[35] = MathUtil.CRound(T2042FS[63]);
				/* YearComp(0) - 14 **/
				((TSingleGroup)(YearComp)[0]).R[36] = MathUtil.CRound(T2042FS[66]);
				/* YearComp(0) - 15 **/
				((TSingleGroup)(YearComp)[0]).R[37] = MathUtil.CRound(T2042FS[67]);
				/* YearComp(0) - 16 **/
				((TSingleGroup)(YearComp)[0]).R[38] = MathUtil.CRound(T2042FS[62]);
				/* YearComp(0) - 17 **/
				((TSingleGroup)(YearComp)[0]).R[39] = MathUtil.CRound(T2042FS[65]);
				/* YearComp(0) - 18 **/
				((TSingleGroup)(YearComp)[0]).R[40] = MathUtil.CRound(T2042FS[69]);
				/* YearComp(0) - 19 **/
				((TSingleGroup)(YearComp)[0]).R[41] = MathUtil.CRound(T2042FS[50]);
				/* YearComp(0) - 20 **/
				((TSingleGroup)(YearComp)[0]).R[42] = MathUtil.CRound(T2042FS[49]);
				/* YearComp(0) - 21 **/
				((TSingleGroup)(YearComp)[0]).R[43] = MathUtil.CRound(T2042FS[45]);
				/* YearComp(0) - 22 **/
				((TSingleGroup)(YearComp)[0]).R[44] = MathUtil.CRound(T2042FS[46]);
				/* YearComp(0) - 23 **/
				((TSingleGroup)(YearComp)[0]).R[45] = MathUtil.CRound(T2042FS[48]);
				/* YearComp(0) - 24 **/
				((TSingleGroup)(YearComp)[0]).R[46] = MathUtil.CRound(T2042FS[60]);
				/* YearComp(0) - 25 **/
				((TSingleGroup)(YearComp)[0]).R[47] = MathUtil.CRound(T2042FS[61]);
				/* YearComp(0) - 26 **/
				((TSingleGroup)(YearComp)[0]).R[48] = MathUtil.CRound(T2042FS[64]);
				/* YearComp(0) - 27 **/
				((TSingleGroup)(YearComp)[0]).R[49] = MathUtil.CRound(T2042FS[68]);
				/* YearComp(0) - 28 **/
				((TSingleGroup)(YearComp)[0]).R[50] = MathUtil.CRound(T2042FS[51]);
				/* YearComp(0) - 29 **/
				((TSingleGroup)(YearComp)[0]).R[51] = MathUtil.CRound(T2042FS[52]);
				/* YearComp(0) - 30 **/
				((TSingleGroup)(YearComp)[0]).R[52] = MathUtil.CRound(T2042FS[54]);
				/* YearComp(0) - 31 **/
				((TSingleGroup)(YearComp)[0]).R[53] = MathUtil.CRound(T2042FS[55]);
				/* YearComp(0) - 32 **/
				((TSingleGroup)(YearComp)[0]).R[54] = MathUtil.CRound(T2042FS[56]);
				/* YearComp(0) - 33 **/
				((TSingleGroup)(YearComp)[0]).R[55] = MathUtil.CRound(T2042FS[57]);
				/* YearComp(0) - 34 **/
				((TSingleGroup)(YearComp)[0]).R[56] = MathUtil.CRound(T2042FS[58]);
				/* YearComp(0) - 35 **/
				((TSingleGroup)(YearComp)[0]).R[57] = MathUtil.CRound(T2042FS[124]);
				/* YearComp(0) - 36 **/
				((TSingleGroup)(YearComp)[0]).R[58] = MathUtil.CRound(T2042FS[59]);
				/* YearComp(0) - 37 **/
				((TSingleGroup)(YearComp)[0]).R[59] = MathUtil.CRound(T2042FS[71]);
				/* YearComp(0) - 38 **/
				((TSingleGroup)(YearComp)[0]).R[60] = MathUtil.CRound(T2042FS[70]);
				/* YearComp(0) - 39 **/
				((TSingleGroup)(YearComp)[0]).R[61] = MathUtil.CRound(T2042FS[6]);
				/* YearComp(0) - 40 **/
				((TSingleGroup)(YearComp)[0]).R[62] = MathUtil.CRound(T2042FS[74]);
				/* YearComp(0) - 41 **/
				((TSingleGroup)(YearComp)[0]).R[63] = MathUtil.CRound(T2042FS[108] + T2042FS[92]);
				/* YearComp(0) - 42 **/
				((TSingleGroup)(YearComp)[0]).R[64] = MathUtil.CRound(T2042FS[75]);
				/* YearComp(0) - 43 **/
				((TSingleGroup)(YearComp)[0]).R[65] = MathUtil.CRound(T2042FS[76]);
				/* YearComp(0) - 44 **/
				((TSingleGroup)(YearComp)[0]).R[66] = MathUtil.CRound(T2042FS[77]);
				/* YearComp(0) - 45 **/
				((TSingleGroup)(YearComp)[0]).R[67] = MathUtil.CRound(T2042FS[78]);
				/* YearComp(0) - 46 **/
				((TSingleGroup)(YearComp)[0]).R[68] = MathUtil.CRound(T2042FS[79]);
				/* YearComp(0) - 47 **/
				((TSingleGroup)(YearComp)[0]).R[69] = MathUtil.CRound(((TSingleGroup)(T2042Owners)[0]).R[0]);
				/* YearComp(0) - 48 **/
				((TSingleGroup)(YearComp)[0]).R[70] = MathUtil.CRound(((TSingleGroup)(T2042Owners)[0]).R[1]);
				/* YearComp(0) - 49 **/
				((TSingleGroup)(YearComp)[0]).R[77] = MathUtil.CRound(T2042Client[10]);
				/* YearComp(0) - 50 **/
				((TSingleGroup)(YearComp)[0]).R[71] = MathUtil.CRound(T2042Client[12]);
				/* YearComp(0) - 51 **/
				((TSingleGroup)(YearComp)[0]).R[72] = MathUtil.CRound(T2042Client[14]);
				/* YearComp(0) - 52 **/
				((TSingleGroup)(YearComp)[0]).R[73] = MathUtil.CRound(T2042Client[15]);
				/* YearComp(0) - 53 **/
				((TSingleGroup)(YearComp)[0]).R[74] = MathUtil.CRound(T2042FS[103]);
				/* YearComp(0) - 54 **/
				((TSingleGroup)(YearComp)[0]).R[75] = MathUtil.CRound(T2042FS[104]);
				/* YearComp(0) - 55 **/
				((TSingleGroup)(YearComp)[0]).R[76] = MathUtil.CRound(T2042FS[105]);

				// Rows 1 to 4 derive the totals that row 0 copies straight from the form (fields
				// 33, 64, 65, 68, 70 and 73). The order matters: 33 and 64 feed 65, 65 through 67
				// feed 68, 68 feeds 70, and 70 feeds 73. Each summed range stops just short of the
				// field it fills. Example: R68 = 12,000 and R69 = 50 give R70 = 6,000; with R77 =
				// 1,000, R71 = 500 and R72 = 200, R73 = 6,300.
				for (int cnt = 1; cnt <= 4; cnt++)
				{
					/* YearComp(1 to 4) */
					YearComp.CheckGroup(cnt);
					((TSingleGroup)(YearComp)[cnt]).R[33] = ((TSingleGroup)(YearComp)[cnt]).Sum(0, 8) + ((TSingleGroup)(YearComp)[cnt]).Sum(10, 32);
					((TSingleGroup)(YearComp)[cnt]).R[64] = ((TSingleGroup)(YearComp)[cnt]).Sum(34, 63);
					((TSingleGroup)(YearComp)[cnt]).R[65] = ((TSingleGroup)(YearComp)[cnt]).R[33] - ((TSingleGroup)(YearComp)[cnt]).R[64];
					((TSingleGroup)(YearComp)[cnt]).R[68] = ((TSingleGroup)(YearComp)[cnt]).NCSum(new int[] { 65, 66, 67 });
					((TSingleGroup)(YearComp)[cnt]).R[70] = MathUtil.CSafeDivide(((TSingleGroup)(YearComp)[cnt]).R[68] * ((TSingleGroup)(YearComp)[cnt]).R[69], 100);
					((TSingleGroup)(YearComp)[cnt]).R[73] = ((TSingleGroup)(YearComp)[cnt]).R[70] + ((TSingleGroup)(YearComp)[cnt]).R[77] - ((TSingleGroup)(YearComp)[cnt]).R[71] - ((TSingleGroup)(YearComp)[cnt]).R[72];
				}
				// The flag becomes true as soon as one of rows 1 to 4 has a nonzero field 33 or
				// 64.
				bool Zero = false;
				for (int cnt = 1; cnt <= 4; cnt++)
				{
					// Both totals are tested, so a row with all income but no expenses, or the
					// reverse, still counts.
					if (((TSingleGroup)(YearComp)[cnt]).R[33] != 0 || ((TSingleGroup)(YearComp)[cnt]).R[64] != 0)
					{
						// The loop exits at the first such row, because one match is enough.
						Zero = true; break;
					}
				}
				// The flag is written as 1 or 0 on every run. Clearing it to 0 stops a value left
				// from an earlier calculation from persisting once rows 1 to 4 are all zero.
				if (Zero)
				{
					((TSingleGroup)(YearComp)[0]).B[0] = 1;
				}
				else
				{
					((TSingleGroup)(YearComp)[0]).B[0] = 0;
				}
			} /* CP */
		}
	}
}
