/*
 * Builds a multi-year comparison for each copy of the T2042 group set. Each copy's current-year
 * figures from T2042, T2042Owners and T2042Client are passed through MathUtil.CRound into row 0 of
 * the T2042Comparative5Year expanding group. Rows 1 to 4 get their totals derived from the values
 * already stored in them. The form's two title strings depend on T1License.B[0], and row 0's B[0]
 * flag records whether any of rows 1 to 4 has a nonzero income or expense total.
 */
using System.Security.Cryptography;
using System.Reflection.Emit;
using Intuit.Tax.ProfileSupport;
using ProFileTL.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2,IClientT1013Batch,IGPClientTP1XMLBuilder
	{

        /// <summary>
        /// Returns nothing and works only by writing into the given client's groups, reading T2042,
        /// T2042Owners and T2042Client values as they stand at call time.
        /// </summary>
        public static void CalcBusiness_CalcT2042Comparative(T12011Client T1Client)
        {
            int MultiFormIndex;
            // One pass per copy of T2042Comparative5Year; T2042Owners, T2042, T2042Comparative and
            // T2042Client are read at the same index, so their copies are paired with this group's
            // copies by position.
            for (MultiFormIndex = 0; MultiFormIndex < T1Client.T2042Comparative5Year.CopyCount; MultiFormIndex++)
            {
                int GroupCount;  
                int LineCounter;

                TExpandingGroup T2042Comparative5Year_0 = T1Client.T2042Comparative5Year[MultiFormIndex];
                TExpandingGroup T2042Owners_0 = T1Client.T2042Owners[MultiFormIndex];

                TSingleGroup T2042_0 = T1Client.T2042[MultiFormIndex];
                TSingleGroup T2042Comparative_0 = T1Client.T2042Comparative[MultiFormIndex];
                TSingleGroup T2042Client_0 = T1Client.T2042Client[MultiFormIndex];

                // A zero in T1License.B[0] selects the 3-year titles and any other value the
                // 5-year titles; English goes in S[0] and French in S[1].
                if (T1Client.T1License.B[0] == 0)
                {
                    T2042Comparative_0.S[0] = "T2042 - 3 Year Comparative";
                    T2042Comparative_0.S[1] = "T2042 - Comparatif 3 années";
                }
                else
                {
                    T2042Comparative_0.S[0] = "T2042 - 5 Year Comparative";
                    T2042Comparative_0.S[1] = "T2042 - Comparatif 5 années";
                }

                
                // CheckGroup is called on row 0 before any write to it, just as each of rows 1 to
                // 4 gets CheckGroup before its totals are computed below.
                T2042Comparative5Year_0.CheckGroup(0);

                //Expand T2042 Current Year
                for (LineCounter = 0; LineCounter <= 8; LineCounter++)
                {
                    // Rows 0–8 take T2042 fields 10–18 at an offset of 10; for example, row 3
                    // takes field 13.
                    T2042Comparative5Year_0[0].R[LineCounter] = MathUtil.CRound(T2042_0[LineCounter + 10]);
                }

                // Row 9 is skipped; rows 10–21 keep the same offset and take fields 20–31, so row
                // 21 takes field 31.
                for (LineCounter = 10; LineCounter <= 21; LineCounter++)
                {
                    T2042Comparative5Year_0[0].R[LineCounter] = MathUtil.CRound(T2042_0[LineCounter + 10]);
                }

                    // From here the mapping is no longer sequential: each row names its own T2042
                    // field, for example row 22 takes field 33 and row 23 takes field 32. Each
                    // assignment is independent, so the row and field numbers on a line must be
                    // kept together but the lines' order has no effect.
                    T2042Comparative5Year_0[0].R[22] = MathUtil.CRound(T2042_0[33]);
                    T2042Comparative5Year_0[0].R[23] = MathUtil.CRound(T2042_0[32]);
                    T2042Comparative5Year_0[0].R[24] = MathUtil.CRound(T2042_0[34]);
                    T2042Comparative5Year_0[0].R[25] = MathUtil.CRound(T2042_0[38]);
                    T2042Comparative5Year_0[0].R[26] = MathUtil.CRound(T2042_0[39]);
                    T2042Comparative5Year_0[0].R[27] = MathUtil.CRound(T2042_0[40]);
                    T2042Comparative5Year_0[0].R[28] = MathUtil.CRound(T2042_0[41]);
                    T2042Comparative5Year_0[0].R[29] = MathUtil.CRound(T2042_0[35]);
                    T2042Comparative5Year_0[0].R[30] = MathUtil.CRound(T2042_0[36]);
                    T2042Comparative5Year_0[0].R[31] = MathUtil.CRound(T2042_0[37]);
                    T2042Comparative5Year_0[0].R[32] = MathUtil.CRound(T2042_0[42]);
                    T2042Comparative5Year_0[0].R[33] = MathUtil.CRound(T2042_0[43]);
                    T2042Comparative5Year_0[0].R[34] = MathUtil.CRound(T2042_0[47]);
                    T2042Comparative5Year_0[0].R[35] = MathUtil.CRound(T2042_0[63]);
                    T2042Comparative5Year_0[0].R[36] = MathUtil.CRound(T2042_0[66]);
                    T2042Comparative5Year_0[0].R[37] = MathUtil.CRound(T2042_0[67]);
                    T2042Comparative5Year_0[0].R[38] = MathUtil.CRound(T2042_0[62]);
                    T2042Comparative5Year_0[0].R[39] = MathUtil.CRound(T2042_0[65]);
                    T2042Comparative5Year_0[0].R[40] = MathUtil.CRound(T2042_0[69]);
                    T2042Comparative5Year_0[0].R[41] = MathUtil.CRound(T2042_0[50]);
                    T2042Comparative5Year_0[0].R[42] = MathUtil.CRound(T2042_0[49]);
                    T2042Comparative5Year_0[0].R[43] = MathUtil.CRound(T2042_0[45]);
                    T2042Comparative5Year_0[0].R[44] = MathUtil.CRound(T2042_0[46]);
                    T2042Comparative5Year_0[0].R[45] = MathUtil.CRound(T2042_0[48]);
                    T2042Comparative5Year_0[0].R[46] = MathUtil.CRound(T2042_0[60]);
                    T2042Comparative5Year_0[0].R[47] = MathUtil.CRound(T2042_0[61]);
                    T2042Comparative5Year_0[0].R[48] = MathUtil.CRound(T2042_0[64]);
                    T2042Comparative5Year_0[0].R[49] = MathUtil.CRound(T2042_0[68]);
                    T2042Comparative5Year_0[0].R[50] = MathUtil.CRound(T2042_0[51]);
                    T2042Comparative5Year_0[0].R[51] = MathUtil.CRound(T2042_0[52]);
                    T2042Comparative5Year_0[0].R[52] = MathUtil.CRound(T2042_0[54]);
                    T2042Comparative5Year_0[0].R[53] = MathUtil.CRound(T2042_0[55]);
                    T2042Comparative5Year_0[0].R[54] = MathUtil.CRound(T2042_0[56]);
                    T2042Comparative5Year_0[0].R[55] = MathUtil.CRound(T2042_0[57]);
                    T2042Comparative5Year_0[0].R[56] = MathUtil.CRound(T2042_0[58]);
                    T2042Comparative5Year_0[0].R[57] = MathUtil.CRound(T2042_0[124]);
                    T2042Comparative5Year_0[0].R[58] = MathUtil.CRound(T2042_0[59]);
                    T2042Comparative5Year_0[0].R[59] = MathUtil.CRound(T2042_0[71]);
                    T2042Comparative5Year_0[0].R[60] = MathUtil.CRound(T2042_0[70]);
                    T2042Comparative5Year_0[0].R[61] = MathUtil.CRound(T2042_0[6]);
                    T2042Comparative5Year_0[0].R[62] = MathUtil.CRound(T2042_0[74]);
                    // Row 63 is the only row built from two fields: fields 108 and 92 are added
                    // before CRound is applied to the sum.
                    T2042Comparative5Year_0[0].R[63] = MathUtil.CRound(T2042_0[108] + T2042_0[92]);
                    T2042Comparative5Year_0[0].R[64] = MathUtil.CRound(T2042_0[75]);
                    T2042Comparative5Year_0[0].R[65] = MathUtil.CRound(T2042_0[76]);
                    T2042Comparative5Year_0[0].R[66] = MathUtil.CRound(T2042_0[77]);
                    T2042Comparative5Year_0[0].R[67] = MathUtil.CRound(T2042_0[78]);
                    T2042Comparative5Year_0[0].R[68] = MathUtil.CRound(T2042_0[79]);
                    // Rows 69 and 70 come from the first row of this copy's T2042Owners group, not
                    // from T2042.
                    T2042Comparative5Year_0[0].R[69] = MathUtil.CRound(T2042Owners_0[0].R[0]);
                    T2042Comparative5Year_0[0].R[70] = MathUtil.CRound(T2042Owners_0[0].R[1]);
                    // Rows 77 and 71 to 73 come from T2042Client; row 77 is written out of
                    // sequence, which changes nothing since no assignment here reads another.
                    T2042Comparative5Year_0[0].R[77] = MathUtil.CRound(T2042Client_0[10]);
                    T2042Comparative5Year_0[0].R[71] = MathUtil.CRound(T2042Client_0[12]);
                    T2042Comparative5Year_0[0].R[72] = MathUtil.CRound(T2042Client_0[14]);
                    T2042Comparative5Year_0[0].R[73] = MathUtil.CRound(T2042Client_0[15]);
                    // Rows 74–76 return to T2042 and take fields 103–105; no row above 77 is
                    // written for row 0.
                    T2042Comparative5Year_0[0].R[74] = MathUtil.CRound(T2042_0[103]);
                    T2042Comparative5Year_0[0].R[75] = MathUtil.CRound(T2042_0[104]);
                    T2042Comparative5Year_0[0].R[76] = MathUtil.CRound(T2042_0[105]);

                // Rows 1 to 4 receive no copied data; their totals are derived from values already
                // in each row. Row 0 keeps its copied current-year figures and is not
                // recalculated.
                for (GroupCount = 1; GroupCount <= 4; GroupCount++)
                {
                    T2042Comparative5Year_0.CheckGroup(GroupCount);

                    // income expenses
                    T2042Comparative5Year_0[GroupCount].R[33] = T2042Comparative5Year_0[GroupCount].Sum(0, 8) + T2042Comparative5Year_0[GroupCount].Sum(10, 32);
                    // Row 33, set just above from rows 0–8 and 10–32, and row 64, the sum over
                    // rows 34–63, give row 65 as their difference; for example, 50,000 less 30,000
                    // gives 20,000.
                    T2042Comparative5Year_0[GroupCount].R[64] = T2042Comparative5Year_0[GroupCount].Sum(34, 63);
                    T2042Comparative5Year_0[GroupCount].R[65] = T2042Comparative5Year_0[GroupCount].R[33] - T2042Comparative5Year_0[GroupCount].R[64];

                    //business.cMarginalPercentageSum
                    T2042Comparative5Year_0[GroupCount].R[68] = T2042Comparative5Year_0[GroupCount].NCSum( new int[] { 65, 66, 67 });//cPartBBusinessIncome, cOtherIncome, cUnclaimedNonLimitedPartner

                    //business.allocatedIncome
                    T2042Comparative5Year_0[GroupCount].R[70] = MathUtil.CSafeDivide((T2042Comparative5Year_0[GroupCount].R[68] * T2042Comparative5Year_0[GroupCount].R[69]), 100m);

                    // Row 70 is row 68 scaled by row 69 as a percentage: 10,000 at 50 gives
                    // 500,000 / 100 = 5,000. Row 73 then adds row 77 and subtracts rows 71 and 72:
                    // with 200, 300 and 100 it is 5,000 + 200 − 300 − 100 = 4,800.
                    T2042Comparative5Year_0[GroupCount].R[73] = T2042Comparative5Year_0[GroupCount].R[70] + T2042Comparative5Year_0[GroupCount].R[77] - T2042Comparative5Year_0[GroupCount].R[71] - T2042Comparative5Year_0[GroupCount].R[72];

                    //End Calculations
                    }

                // Runs after the totals loop so it sees the row 33 and row 64 values just
                // computed; row 0 is not checked, so copied current-year data alone never sets the
                // flag.
                bool boolCompBusInput = false;
                for (GroupCount = 1; GroupCount <= 4; GroupCount++)
                {
                    if (T2042Comparative5Year_0[GroupCount].R[33] != decimal.Zero || T2042Comparative5Year_0[GroupCount].R[64] != decimal.Zero)
                    {
                        boolCompBusInput = true;
                        // One nonzero total is enough, so the search stops at the first one found.
                        break;
                    }
                }
                // Row 0's B[0] is written on every pass, so a 1 left by an earlier calculation is
                // cleared to 0 once rows 1 to 4 no longer hold nonzero totals.
                if (boolCompBusInput == true)  //we do have some form level input, expanding groups
                {
                    T2042Comparative5Year_0[0].B[0] = (byte)1;
                }
                else // no form level data
                {
                    T2042Comparative5Year_0[0].B[0] = (byte)0;
                }


            }

        }
	}
}
