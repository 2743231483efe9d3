/*
 * Copies a taxpayer's data from the TP1 group into the TPF1W group, but only when TP1Calc.B[2] is
 * positive. Along the way it reformats values. Strings are passed through LeadingSpace and often
 * upper-cased. Yes/no flags become marks through PlaceX. Small codes are remapped. Dates are kept
 * only when they fall in TaxConstants.TaxYear. The method also draws on T1Info, T2203Income,
 * LMU3D, TPF1X and MR69, so TPF1W reflects whatever those groups hold at the moment of the call.
 * The one write outside TPF1W is setting TPF1U.B[0] to 1.
 */
using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Groups read or written by CalcTPF1W. TP1, TP1Calc, LMU3D, TPF1X, MR69 and T2203Income
        /// are read; TPF1W and TPF1U are written.
        /// </summary>
        public TSingleGroup LMU3D;
        public TSingleGroup MR69;
        public TExpandingGroup T2203Income;
        public TSingleGroup TP1;
        public TSingleGroup TP1Calc;
        public TSingleGroup TPF1U;
        public TSingleGroup TPF1W;
        public TSingleGroup TPF1X;

        /// <summary>
        /// Holds 26. Besides its name, CalcTPF1W uses it as a plain index: TP1 slot 26, TPF1W slot
        /// 26 and TPF1W string 26.
        /// </summary>
        private const int TPF1YStringLengthMax = 26;

        /// <summary>
        /// Static mapper that works entirely on the passed client's groups and returns nothing.
        /// Calling it again overwrites the same TPF1W slots. Slots it does not touch keep their
        /// earlier values.
        /// </summary>
        public static void CalcTPF1W(T12012Client T1Client)
        {
            // In this checked block, a narrowing cast such as (int) on a year or (byte) on 1
            // throws OverflowException instead of wrapping.
            checked
            {
                // When TP1Calc.B[2] is zero or negative, the whole body is skipped and TPF1W is
                // left exactly as it was.
                if (T1Client.TP1Calc.B[2] > 0)
                {
                    T1Client.TPF1W.S[0] = LeadingSpace(LeadingSpace(T1Client.TP1.S[1])).ToUpper();
                    T1Client.TPF1W.S[1] = LeadingSpace(LeadingSpace(T1Client.TP1.S[2])).ToUpper();
                    // PlaceX receives the boolean test, so only a value of exactly 1 produces the
                    // mark. Zero and any other value do not.
                    T1Client.TPF1W.S[2] = PlaceX(1 == T1Client.TP1.B[14]);
                    // Passes codes 1 and 2 through as text. Every other value, including 0, leaves
                    // the string empty.
                    switch (T1Client.TP1.B[2])
                    {
                        case 1:
                            T1Client.TPF1W.S[3] = "1";
                            break;
                        case 2:
                            T1Client.TPF1W.S[3] = "2";
                            break;
                        default:
                            T1Client.TPF1W.S[3] = "";
                            break;
                    }
                    // Unlike the switch above, this mapping is swapped: code 2 is written as "1"
                    // and code 1 as "2". Anything else becomes empty.
                    switch (T1Client.TP1.B[3])
                    {
                        case 2:
                            T1Client.TPF1W.S[4] = "1";
                            break;
                        case 1:
                            T1Client.TPF1W.S[4] = "2";
                            break;
                        default:
                            T1Client.TPF1W.S[4] = "";
                            break;
                    }
                    // Copies a whole TP1 slot across without conversion. Source and target indices
                    // differ, e.g. TP1 slot 1 goes to TPF1W slot 106, so each pair has to be read
                    // individually.
                    T1Client.TPF1W[106] = T1Client.TP1[1];
                    T1Client.TPF1W.S[6] = LeadingSpace(LeadingSpace(T1Client.TP1.S[3]));
                    T1Client.TPF1W.S[7] = LeadingSpace(LeadingSpace(T1Client.TP1.S[4])).ToUpper();
                    T1Client.TPF1W.S[8] = LeadingSpace(LeadingSpace(T1Client.TP1.S[5]));
                    T1Client.TPF1W.S[9] = LeadingSpace(LeadingSpace(T1Client.TP1.S[6])).ToUpper();
                    T1Client.TPF1W.S[10] = LeadingSpace(LeadingSpace(T1Client.TP1.S[7]));
                    T1Client.TPF1W.S[11] = T1Client.TP1.S[8];
                    T1Client.TPF1W.S[13] = T1Client.TP1.S[10];
                    // Defaults to "1". Only code 2 produces "2", so 0 or an unexpected code is
                    // also written as "1".
                    if (T1Client.TP1.B[4] == 2)
                    {
                        T1Client.TPF1W.S[14] = "2";
                    }
                    else
                    {
                        T1Client.TPF1W.S[14] = "1";
                    }
                    T1Client.TPF1W[0] = T1Client.TP1[2];
                    T1Client.TPF1W[5] = T1Client.TP1[6];
                    // Reads TP1 slot 9 as a date. Its year decides whether the date is passed on.
                    // The month and day values taken here are not used afterwards.
                    TDateTime zeeDate = (TDateTime)T1Client.TP1[9];
                    int localNum = (int)zeeDate.Date.Year;
                    int localNum2 = (int)zeeDate.Date.Month;
                    var localNum3 = zeeDate.Date.Day;
                    // The date is copied only when its year equals TaxConstants.TaxYear and T1Info
                    // slot 12 is nonzero. Otherwise TPF1W slot 54 is set to zero.
                    if (localNum == TaxConstants.TaxYear && T1Client.T1Info[12] != decimal.Zero)
                    {
                        T1Client.TPF1W[54] = T1Client.TP1[9];
                    }
                    else
                    {
                        T1Client.TPF1W[54] = decimal.Zero;
                    }
                    // The mark depends only on whether TP1 string 24 differs from the empty
                    // string.
                    T1Client.TPF1W.S[53] = PlaceX(T1Client.TP1.S[24] != "");
                    T1Client.TPF1W.S[19] = T1Client.TP1.S[13];
                    T1Client.TPF1W.S[20] = PlaceX(T1Client.TP1.B[7] == 1);
                    T1Client.TPF1W[6] = T1Client.TP1[7];
                    T1Client.TPF1W.S[35] = PlaceX(T1Client.TP1.B[12] == 1);
                    // The non-short-circuit & evaluates both sides. T2203Income[5] is therefore
                    // fetched and cast to TSingleGroup even when T1Info.B[11] is 6. The mark can
                    // be set only when B[11] is not 6 and R[4] of that entry is above zero.
                    if ((T1Client.T1Info.B[11] != 6) & (((TSingleGroup)T1Client.T2203Income[5]).R[4] > decimal.Zero))
                    {
                        T1Client.TPF1W.S[16] = PlaceX(T1Client.TP1.B[0] == 1);
                    }
                    else
                    {
                        T1Client.TPF1W.S[16] = "";
                    }
                    T1Client.TPF1W[1] = T1Client.TP1[3];
                    T1Client.TPF1W[2] = T1Client.TP1[4];
                    // GetNumber turns the value into the text written to the string slot. The same
                    // helper is applied to several TP1 slots further down.
                    T1Client.TPF1W.S[50] = GetNumber(T1Client.TP1.B[20]);
                    T1Client.TPF1W[121] = T1Client.TP1[44];
                    T1Client.TPF1W[4] = T1Client.TP1[5];
                    // Two marks come from one code: value 1 marks string 17, value 2 marks string
                    // 18, and any other value leaves both unmarked.
                    T1Client.TPF1W.S[17] = PlaceX(T1Client.TP1.B[6] == 1);
                    T1Client.TPF1W.S[18] = PlaceX(T1Client.TP1.B[6] == 2);
                    // A zero or negative TP1 slot 8 is treated as "no date" and is not cast.
                    // localNum becomes 0, which can never match the tax year, so TPF1W slot 3 ends
                    // up zero.
                    if (T1Client.TP1[8] > decimal.Zero)
                    {
                        zeeDate = (TDateTime)T1Client.TP1[8];
                        localNum = (int)zeeDate.Date.Year;
                        localNum2 = (int)zeeDate.Date.Month;
                        var localNum4 = zeeDate.Date.Day;
                    }
                    else
                    {
                        localNum = 0;
                    }
                    // For example, a date in an earlier year keeps its own year in localNum, fails
                    // this test, and is written as zero.
                    if (localNum == TaxConstants.TaxYear)
                    {
                        T1Client.TPF1W[3] = T1Client.TP1[8];
                    }
                    else
                    {
                        T1Client.TPF1W[3] = decimal.Zero;
                    }
                    // From here on, most lines are direct slot-to-slot copies. Their order does
                    // not matter, because no line reads a TPF1W slot written earlier.
                    T1Client.TPF1W[159] = T1Client.TP1[202];
                    T1Client.TPF1W[7] = T1Client.TP1[11];
                    T1Client.TPF1W[8] = T1Client.TP1[12];
                    T1Client.TPF1W[131] = T1Client.TP1[230];
                    T1Client.TPF1W[9] = T1Client.TP1[10];
                    T1Client.TPF1W[10] = T1Client.TP1[14];
                    T1Client.TPF1W[11] = T1Client.TP1[16];
                    T1Client.TPF1W[12] = T1Client.TP1[18];
                    T1Client.TPF1W[174] = T1Client.TP1[219];
                    T1Client.TPF1W[13] = T1Client.TP1[19];
                    T1Client.TPF1W[14] = T1Client.TP1[0];
                    T1Client.TPF1W[15] = T1Client.TP1[20];
                    T1Client.TPF1W[16] = T1Client.TP1[21];
                    T1Client.TPF1W[169] = T1Client.TP1[216];
                    T1Client.TPF1W[170] = T1Client.TP1[217];
                    T1Client.TPF1W[165] = T1Client.TP1[203];
                    T1Client.TPF1W[17] = T1Client.TP1[22];
                    T1Client.TPF1W[18] = T1Client.TP1[23];
                    T1Client.TPF1W[19] = T1Client.TP1[24];
                    T1Client.TPF1W[20] = T1Client.TP1[25];
                    // TPF1YStringLengthMax is 26, so this reads TP1 slot 26.
                    T1Client.TPF1W[21] = T1Client.TP1[TPF1YStringLengthMax];
                    T1Client.TPF1W[22] = T1Client.TP1[27];
                    T1Client.TPF1W[23] = T1Client.TP1[28];
                    T1Client.TPF1W[24] = T1Client.TP1[29];
                    T1Client.TPF1W[25] = T1Client.TP1[31];
                    // Again index 26, this time on the TPF1W side. It receives TP1 slot 32.
                    T1Client.TPF1W[TPF1YStringLengthMax] = T1Client.TP1[32];
                    T1Client.TPF1W[108] = T1Client.TP1[33];
                    T1Client.TPF1W[157] = T1Client.TP1[204];
                    T1Client.TPF1W[27] = T1Client.TP1[51];
                    T1Client.TPF1W[28] = T1Client.TP1[52];
                    T1Client.TPF1W[29] = T1Client.TP1[53];
                    T1Client.TPF1W.S[22] = T1Client.TP1.S[21];
                    T1Client.TPF1W[32] = T1Client.TP1[58];
                    T1Client.TPF1W[33] = T1Client.TP1[59];
                    T1Client.TPF1W[34] = T1Client.TP1[60];
                    T1Client.TPF1W[35] = T1Client.TP1[61];
                    T1Client.TPF1W[37] = T1Client.TP1[62];
                    T1Client.TPF1W[39] = T1Client.TP1[64];
                    T1Client.TPF1W[164] = T1Client.TP1[205];
                    T1Client.TPF1W[40] = T1Client.TP1[66];
                    T1Client.TPF1W[130] = T1Client.TP1[50];
                    T1Client.TPF1W[41] = T1Client.TP1[68];
                    T1Client.TPF1W[31] = T1Client.TP1[43];
                    T1Client.TPF1W[175] = T1Client.TP1[222];
                    T1Client.TPF1W[166] = T1Client.TP1[206];
                    T1Client.TPF1W[44] = T1Client.TP1[75];
                    T1Client.TPF1W[49] = T1Client.TP1[80];
                    T1Client.TPF1W[51] = T1Client.TP1[83];
                    T1Client.TPF1W[45] = T1Client.TP1[76];
                    T1Client.TPF1W[46] = T1Client.TP1[77];
                    T1Client.TPF1W[47] = T1Client.TP1[78];
                    T1Client.TPF1W[42] = T1Client.TP1[69];
                    T1Client.TPF1W[48] = T1Client.TP1[79];
                    T1Client.TPF1W[50] = T1Client.TP1[81];
                    T1Client.TPF1W[52] = T1Client.TP1[85];
                    T1Client.TPF1W[128] = T1Client.TP1[48];
                    T1Client.TPF1W[65] = T1Client.TP1[116];
                    T1Client.TPF1W[61] = T1Client.TP1[111];
                    T1Client.TPF1W[66] = T1Client.TP1[117];
                    T1Client.TPF1W[67] = T1Client.TP1[118];
                    T1Client.TPF1W[53] = T1Client.TP1[101];
                    T1Client.TPF1W[57] = T1Client.TP1[107];
                    T1Client.TPF1W[62] = T1Client.TP1[113];
                    T1Client.TPF1W[64] = T1Client.TP1[115];
                    T1Client.TPF1W[158] = T1Client.TP1[208];
                    T1Client.TPF1W[160] = T1Client.TP1[209];
                    T1Client.TPF1W[161] = T1Client.TP1[211];
                    T1Client.TPF1W[162] = T1Client.TP1[213];
                    T1Client.TPF1W[71] = T1Client.TP1[124];
                    T1Client.TPF1W[72] = T1Client.TP1[150];
                    T1Client.TPF1W[73] = T1Client.TP1[153];
                    T1Client.TPF1W[74] = T1Client.TP1[154];
                    T1Client.TPF1W[111] = T1Client.TP1[162];
                    T1Client.TPF1W[76] = T1Client.TP1[159];
                    T1Client.TPF1W[120] = T1Client.TP1[41];
                    T1Client.TPF1W.S[31] = T1Client.TP1.S[14];
                    T1Client.TPF1W[123] = T1Client.TP1[54];
                    T1Client.TPF1W[155] = T1Client.TP1[214];
                    T1Client.TPF1W[124] = T1Client.TP1[55];
                    T1Client.TPF1W[78] = T1Client.TP1[161];
                    T1Client.TPF1W[80] = T1Client.TP1[164];
                    T1Client.TPF1W[81] = T1Client.TP1[165];
                    T1Client.TPF1W[82] = T1Client.TP1[167];
                    // These two lines copy through the R member rather than the group indexer used
                    // by the surrounding lines.
                    T1Client.TPF1W.R[79] = T1Client.TP1.R[73];
                    T1Client.TPF1W.R[69] = T1Client.TP1.R[72];
                    T1Client.TPF1W[83] = T1Client.TP1[168];
                    T1Client.TPF1W[171] = T1Client.TP1[223];
                    T1Client.TPF1W[172] = T1Client.TP1[225];
                    T1Client.TPF1W[173] = T1Client.TP1[226];
                    T1Client.TPF1W[84] = T1Client.TP1[180];
                    T1Client.TPF1W[85] = T1Client.TP1[181];
                    T1Client.TPF1W[86] = T1Client.TP1[182];
                    T1Client.TPF1W[87] = T1Client.TP1[183];
                    T1Client.TPF1W[88] = T1Client.TP1[184];
                    T1Client.TPF1W[129] = T1Client.TP1[56];
                    T1Client.TPF1W[163] = T1Client.TP1[215];
                    T1Client.TPF1W[113] = T1Client.TP1[185];
                    T1Client.TPF1W[91] = T1Client.TP1[188];
                    T1Client.TPF1W[176] = T1Client.TP1[227];
                    T1Client.TPF1W[92] = T1Client.TP1[190];
                    T1Client.TPF1W[93] = T1Client.TP1[191];
                    T1Client.TPF1W[94] = T1Client.TP1[192];
                    T1Client.TPF1W[95] = T1Client.TP1[193];
                    T1Client.TPF1W[96] = T1Client.TP1[194];
                    T1Client.TPF1W[97] = T1Client.TP1[195];
                    T1Client.TPF1W[98] = T1Client.TP1[196];
                    T1Client.TPF1W[99] = T1Client.TP1[197];
                    T1Client.TPF1W[100] = T1Client.TP1[198];
                    T1Client.TPF1W.S[45] = T1Client.TP1.S[22];
                    T1Client.TPF1W.S[46] = T1Client.TP1.S[23];
                    // LMU3D.B[3] decides what goes into strings 40 to 42. Value 1 clears them, and
                    // values 0 or 2 fill them. Any other value leaves them as written by an
                    // earlier call.
                    if (T1Client.LMU3D.B[3] == 1)
                    {
                        T1Client.TPF1W.ClearStrings(new int[] { 40, 41, 42 });
                    }
                    else if (T1Client.LMU3D.B[3] == 0 || T1Client.LMU3D.B[3] == 2)
                    {
                        // Each target uses LMU3D string 8, 9 or 10 when that string is non-empty.
                        // Otherwise it falls back to string 12, 13 or 14. Each of the three pairs
                        // is decided on its own, so the results can mix both sets.
                        if (!string.IsNullOrEmpty(T1Client.LMU3D.S[8]))
                        {
                            T1Client.TPF1W.S[40] = T1Client.LMU3D.S[8];
                        }
                        else
                        {
                            T1Client.TPF1W.S[40] = T1Client.LMU3D.S[12];
                        }
                        if (!string.IsNullOrEmpty(T1Client.LMU3D.S[9]))
                        {
                            T1Client.TPF1W.S[41] = T1Client.LMU3D.S[9];
                        }
                        else
                        {
                            T1Client.TPF1W.S[41] = T1Client.LMU3D.S[13];
                        }
                        if (!string.IsNullOrEmpty(T1Client.LMU3D.S[10]))
                        {
                            T1Client.TPF1W.S[42] = T1Client.LMU3D.S[10];
                        }
                        else
                        {
                            T1Client.TPF1W.S[42] = T1Client.LMU3D.S[14];
                        }
                    }
                    T1Client.TPF1W.S[23] = PlaceX(T1Client.TP1.B[15] == 1);
                    T1Client.TPF1W.S[51] = PlaceX(T1Client.TP1.B[19] == 1);
                    T1Client.TPF1W.S[25] = GetNumber(T1Client.TP1[13]);
                    // A zero value becomes an empty string. Any other value is written with its
                    // own ToString() rather than through GetNumber.
                    if (T1Client.TP1[17] == decimal.Zero)
                    {
                        T1Client.TPF1W.S[27] = "";
                    }
                    else
                    {
                        T1Client.TPF1W.S[27] = T1Client.TP1[17].ToString();
                    }
                    T1Client.TPF1W.S[54] = GetNumber(T1Client.TP1[218]);
                    T1Client.TPF1W.S[29] = GetNumber(T1Client.TP1[30]);
                    T1Client.TPF1W.S[57] = PlaceX(T1Client.TP1.B[21] == 1);
                    T1Client.TPF1W.S[28] = PlaceX(T1Client.TP1.B[17] == 1);
                    T1Client.TPF1W.S[32] = GetNumber(T1Client.TP1[166]);
                    T1Client.TPF1W.S[34] = GetNumber(T1Client.TP1[187]);
                    T1Client.TPF1W.S[39] = PlaceX(T1Client.TP1.B[10] == 1);
                    T1Client.TPF1W.S[30] = PlaceX(T1Client.TP1.B[18] == 1);
                    T1Client.TPF1W.S[48] = PlaceX(T1Client.TP1.B[22] == 1);
                    T1Client.TPF1W.S[24] = GetNumber(T1Client.TP1[65]);
                    T1Client.TPF1W.S[55] = GetNumber(T1Client.TP1[220]);
                    T1Client.TPF1W.S[52] = GetNumber(T1Client.TP1[221]);
                    // Index 26 once more, here naming a string slot, which is filled from TP1 slot
                    // 82.
                    T1Client.TPF1W.S[TPF1YStringLengthMax] = GetNumber(T1Client.TP1[82]);
                    // Encodes two TPF1X tests as one number. B[1] and B[2] both positive gives 3,
                    // only B[1] gives 1, only B[2] gives 2, and neither gives 0.
                    if (T1Client.TPF1X.B[1] > 0)
                    {
                        if (T1Client.TPF1X.B[2] > 0)
                        {
                            T1Client.TPF1W[151] = 3m;
                        }
                        else
                        {
                            T1Client.TPF1W[151] = 1m;
                        }
                    }
                    else if (T1Client.TPF1X.B[2] > 0)
                    {
                        T1Client.TPF1W[151] = 2m;
                    }
                    else
                    {
                        T1Client.TPF1W[151] = decimal.Zero;
                    }
                    // The mark comes from MR69.B[14] equal to 1, not from TP1.
                    T1Client.TPF1W.S[36] = PlaceX(T1Client.MR69.B[14] == 1);
                    T1Client.TPF1W[105] = T1Client.T1Info[7];
                    T1Client.TPF1W.S[43] = T1Client.TP1Calc.S[4];
                    // Sets TPF1U.B[0] to 1 on every run that passes the TP1Calc.B[2] check. This
                    // is the only write outside TPF1W.
                    T1Client.TPF1U.B[0] = (byte)1;
                    // Final direct copies. Strings 58 and 59 take TP1 strings 12 and 16, and slots
                    // 177 to 182 take TP1 slots 63 and 231 to 235.
                    T1Client.TPF1W.S[58] = T1Client.TP1.S[12];
                    T1Client.TPF1W.S[59] = T1Client.TP1.S[16];
                    T1Client.TPF1W[177] = T1Client.TP1[63];
                    T1Client.TPF1W[178] = T1Client.TP1[232];
                    T1Client.TPF1W[179] = T1Client.TP1[233];
                    T1Client.TPF1W[180] = T1Client.TP1[234];
                    T1Client.TPF1W[181] = T1Client.TP1[231];
                    T1Client.TPF1W[182] = T1Client.TP1[235];
                }
            }
        }
    }
}
