/*
 * Builds the TPF1Y keying records by pairing qualifying TP128 slips (the T5 section) with
 * qualifying TP_80 slips (the T5013 section) by position, and copies slip, client, owner, CCA and
 * auto values into fixed string and number fields of each record. CalcTP1Keying is the entry
 * point: it runs CalcTPF1X, CalcTPF1W and then CalcTPF1Y, but only when TP1Calc.B[2] is positive.
 * GetBusinessNumber takes a nine-digit number from the start of a field and raises a format audit
 * when T1Info.B[27] is 1. TransferBusinessNumbers calls it for each T5013Table row and writes the
 * chosen numbers, together with RL15-linked values, into the client's single TP1EFILE group.
 */
using System;
using System.Collections.Generic;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Base;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Rebuilds every TPF1Y copy from scratch. The Nth qualifying T5 slip and the Nth
        /// qualifying T5013 slip share TPF1Y copy N. For example, with 2 qualifying T5 slips and 3
        /// qualifying T5013 slips, there are 3 copies: copies 0 and 1 hold one slip of each kind,
        /// and copy 2 has a cleared T5 section beside T5013 slip 2. B[1] on each copy records
        /// whether either section was filled.
        /// </summary>
        public static void CalcTPF1Y(T12011Client T1Client)
        {
            int I = 0;

            // Clearing runs before the TP1Calc flag is checked, so a direct call with the flag off
            // still empties every existing TPF1Y copy.
            for (I = 0; I < T1Client.TPF1Y.CopyCount; I++) {
                T1Client.TPF1Y [I].Clear();
            }

            if (T1Client.TP1Calc.B [2] > 0)
            {
                // How many TPF1Y groups will there be?
                TSingleGroup B;
                TSingleGroup TempGroup;
                TExpandingGroup TempExpandingGroup;

                int J = 0;
                // A T5 slip counts only if row 0 of its owners group has a positive R[0] and at
                // least one of slip fields 8 or 37 or client fields 20 or 23 is nonzero. The
                // search at the L-th position below must use the same test, or the counts and
                // positions drift apart.
                for (I = 0; I < T1Client.TP128.CopyCount; I++)
                {
                    B = T1Client.TP128 [I];
                    TempGroup = T1Client.TP128Client [I];
                    TempExpandingGroup = T1Client.TP128Owners [I];
                    if (TempExpandingGroup [0].R [0] > 0)
                    {
                        if ((B [8] != 0) || (B [37] != 0) || (TempGroup [20] != 0) ||
                            (TempGroup [23] != 0))
                        {
                            J++;
                        }
                    }
                }
                int K = 0;
                // A T5013 slip counts only if row 0 of its owners group has a positive R[0] and
                // slip field 20 or client field 20 is nonzero. The T5013 search below repeats this
                // test.
                for (I = 0; I < T1Client.TP_80.CopyCount; I++)
                {
                    B = T1Client.TP_80 [I];
                    TempGroup = T1Client.TP_80Client [I];
                    TempExpandingGroup = T1Client.TP_80Owners [I];
                    if (TempExpandingGroup [0].R [0] > 0)
                    {
                        if ((B [20] != 0) || (TempGroup [20] != 0))
                        {
                            K++;
                        }
                    }
                }
                int L = 0;
                // When nothing qualifies, no copy is filled or added, and the copies keep the
                // empty state left by the clearing loop above.
                if (J > 0 || K > 0)
                {
                    // One TPF1Y per T5 and T5013
                    while (L < MathUtil.IFindMax(J, K))
                    {
                        TSingleGroup TP1EFILE;
                        // Copies that already exist are reused in order, and a new temporary
                        // combination is added only when L runs past the current count. Copies
                        // beyond the pair count are left as cleared.
                        if (L < T1Client.TPF1Y.CopyCount)
                        {
                            TP1EFILE = T1Client.TPF1Y [L];
                        } else {
                            TP1EFILE = T1Client.TPF1Y [T1Client.TPF1Y.AddCombination (FieldFlags.Temporary)];
                        }
                        // Try to find the corresponding T5 record
                        bool TP1YRecordAdded = false;
                        // Finds the L-th qualifying T5 slip by rescanning from the start. index
                        // starts at -1 and rises once per qualifying slip, so it equals L exactly
                        // at the wanted slip. For L = 1 with qualifying slips at copies 0 and 3,
                        // the loop stops with I = 3.
                        if (L < J) {
                            int index = -1;
                            I = -1;
                            do {
                                I += 1;
                                if (I < T1Client.TP128.CopyCount) {
                                    B = T1Client.TP128 [I];
                                    TempGroup = T1Client.TP128Client [I];
                                    TempExpandingGroup = T1Client.TP128Owners [I];
                                    if ( TempExpandingGroup[0].R[0] > 0 ) {
                                        if ( (B [8] != 0) || (B [37] != 0) || (TempGroup [20] != 0) ||
                                            (TempGroup [23] != 0) ) {
                                            index += 1;
                                        }
                                    }
                                }
                            } while (index != L && I < T1Client.TP128.CopyCount);

                            // Because J was counted with the same test, a search with L < J should
                            // reach index == L. The null branch covers a scan that ends without
                            // reaching it.
                            if (index == L) {
                                B = T1Client.TP128 [I];
                                TempGroup = T1Client.TP128Client [I];
                                TempExpandingGroup = T1Client.TP128Owners [I];
                            } else {
                                B = null;
                                TempGroup = null;
                                TempExpandingGroup = null;
                            }
                        } else {
                            B = null;
                            TempGroup = null;
                            TempExpandingGroup = null;
                        }
                        // The T5 section is filled only when the slip's B[2] is 1. That flag is
                        // not part of the counting test, so a counted slip can still leave its
                        // TPF1Y copy with a cleared T5 section.
                        if (B ==null || B.B[2] != 1 || TempExpandingGroup [0].R[0] == 0 )
                        {
                            TP1EFILE.ClearReals (0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43);
                            TP1EFILE.ClearStrings (0, 1, 2, 3, 4, 5, 6, 7);
                        } else {
                            TP1YRecordAdded = true;
                            // Strings are copied with LeadingSpace, which is sometimes applied
                            // twice, and names are upper-cased and cut with DelphiSubstring. For
                            // example, S[2] keeps at most the first 21 characters and S[3] at most
                            // TPF1YStringLengthMax.
                            TP1EFILE.S [0] = LeadingSpace (LeadingSpace (TempGroup.S [2]));
                            TP1EFILE.S [1] = LeadingSpace (LeadingSpace (B.S [3]));
                            TP1EFILE.S [2] = StrUtil.DelphiSubstring (B.S [4].ToUpper (), 0, 21);
                            TP1EFILE.S [3] = LeadingSpace (LeadingSpace (StrUtil.DelphiSubstring (B.S [5].ToUpper (), 0, TPF1YStringLengthMax)));
                            TP1EFILE.S [4] = LeadingSpace (B.S [6]);
                            TP1EFILE.S [5] = B.S [7];
                            TP1EFILE.S [6] = PlaceX (B.B [0]);
                            TP1EFILE.S [7] = PlaceX (B.B [1]);
                            // Amounts are stored as whole numbers through Convert.ToInt64, so any
                            // fraction in a slip value is rounded away here and in the copies
                            // below.
                            TP1EFILE [0] = Convert.ToInt64(B [1]);
                            TP1EFILE [1] = Convert.ToInt64(B [2]);
                            TP1EFILE [2] = TempExpandingGroup [0].R [0];
                            // Fields 3 and 4 take R[0] from the owner rows after row 0. When row 1
                            // has a positive R[1], rows 1 and 2 are used; otherwise row 1 is
                            // skipped and rows 2 and 3 are used. A row that does not exist gives
                            // 0.
                            if (TempExpandingGroup.GroupCount > 1 && TempExpandingGroup [1].R [1] > 0)
                            {
                                TP1EFILE [3] = TempExpandingGroup [1].R [0];
                                if (TempExpandingGroup.GroupCount > 2)
                                {
                                    TP1EFILE [4] = TempExpandingGroup [2].R [0];
                                } else {
                                    TP1EFILE [4] = 0;
                                }
                            } else {
                                if (TempExpandingGroup.GroupCount > 2) {
                                    TP1EFILE[3] = TempExpandingGroup [2].R [0];
                                } else {
                                    TP1EFILE [3] = 0;
                                }
                                if ( TempExpandingGroup.GroupCount > 3 ) {
                                    TP1EFILE [4] = TempExpandingGroup [3].R [0];
                                } else {
                                    TP1EFILE [4] = 0;
                                }
                            }
                            TP1EFILE [5] = Convert.ToInt64(B [8]);
                            TP1EFILE [6] = Convert.ToInt64(B [9]);
                            TP1EFILE [7] = Convert.ToInt64(B [11]);
                            TP1EFILE [8] = Convert.ToInt64(B [13]);
                            TP1EFILE [9] = Convert.ToInt64(B [15]);
                            TP1EFILE [10] = Convert.ToInt64(B [17]);
                            TP1EFILE [11] = Convert.ToInt64(B [19]);
                            TP1EFILE [12] = Convert.ToInt64(B [21]);
                            TP1EFILE [13] = Convert.ToInt64(B [23]);
                            TP1EFILE [14] = Convert.ToInt64(B [25]);
                            TP1EFILE [15] = Convert.ToInt64(B [33]);
                            // Fields 172, 174, 177 and 179 sit outside the 0–43 run that is
                            // cleared when there is no T5 slip, so a copy without a slip relies on
                            // the earlier Clear for them.
                            TP1EFILE [172] = Convert.ToInt64( B [12]);
                            TP1EFILE [174] = Convert.ToInt64( B [14]);
                            TP1EFILE [16] = Convert.ToInt64(B [16]);
                            TP1EFILE [17] = Convert.ToInt64(B [22]);
                            TP1EFILE [177] = Convert.ToInt64(B [26]);
                            TP1EFILE [179] = Convert.ToInt64(B [34]);
                            TP1EFILE [18] = Convert.ToInt64(B [36]);
                            TP1EFILE [19] = Convert.ToInt64(B [37]);
                            TP1EFILE [20] = Convert.ToInt64(TempExpandingGroup [0].R [1]);
                            TP1EFILE [21] = Convert.ToInt64(TempGroup [12]);
                            TP1EFILE [22] = Convert.ToInt64(TempGroup [14]);
                            TP1EFILE [23] = Convert.ToInt64(TempGroup [16]);
                            TP1EFILE.R [161] = Convert.ToInt64(TempGroup [31]);
                            TP1EFILE [24] = Convert.ToInt64(TempGroup [24]);
                            TP1EFILE [25] = Convert.ToInt64(TempGroup [25]);
                            TP1EFILE [26] = Convert.ToInt64(TempGroup [27]);
                            TP1EFILE [27] = Convert.ToInt64(TempGroup [28]);
                            // The CCA rows are looked up by the slip's own CopyNo, not by the loop
                            // position I, so they belong to the same slip as B.
                            TExpandingGroup TempExpandingGroup2 = T1Client.TP128CCA [(int)(((TPrimativeGroup)B).CopyNo)];
                            int II = 28;
                            int III = 0;
                            // At most three CCA rows are copied, five fields each, into fields
                            // 28–32, 33–37 and 38–42. With an empty CCA group the bound is min(-1,
                            // 2) = -1, so the loop does not run and all three rows are cleared
                            // below.
                            for (I = 0; I <= MathUtil.IFindMin(TempExpandingGroup2.GroupCount - 1, 2); I++)
                            {
                                TSingleGroup TempGroup2 = TempExpandingGroup2 [I];
                                // The value 10.1 is stored times ten, giving 101, so it survives
                                // the whole-number conversion that every other value goes through.
                                if (TempGroup2 [0] == 10.1m)
                                {
                                    TP1EFILE [II] = Convert.ToInt64(TempGroup2 [0] * 10);
                                } else {
                                    TP1EFILE [II] = Convert.ToInt64(TempGroup2 [0]);
                                }
                                TP1EFILE [II + 1] = Convert.ToInt64(TempGroup2 [2]);
                                TP1EFILE [II + 2] = Convert.ToInt64(TempGroup2 [3]);
                                TP1EFILE [II + 3] = Convert.ToInt64(TempGroup2 [4]);
                                // The fifth field of each row is MathUtil.CFindPos of the row's
                                // field 9, unless the row's B[0] is 1, in which case it is 0.
                                if (TempGroup2.B [0] != 1)
                                {
                                    TP1EFILE [II + 4] = MathUtil.CFindPos(Convert.ToInt64(TempGroup2 [9]));
                                } else {
                                    TP1EFILE [II + 4] = 0;
                                }
                                II += 5;
                                III++;
                            }
                            // Clears the five fields of each row slot the CCA group did not fill.
                            // For example, with one CCA row, III is 1, so fields 33–42 are
                            // cleared.
                            for (I = III; I <= 2; I++)
                            {
                                TP1EFILE.ClearReals (II, II + 1, II + 2, II + 3, II + 4);
                                II += 5;
                            }
                            // Field 43 comes last because the CCA loops above move II but never
                            // reach 43.
                            TP1EFILE [43] = Convert.ToInt64(TempGroup [30]);
                        }

                        // Try to find the corresponding T5013 record
                        if (L < K)
                        {
                            // The T5013 slip is found the same way as the T5 slip, by counting
                            // qualifying TP_80 copies until index reaches L.
                            int index = -1;
                            I = -1;
                            do {
                                I += 1;
                                if (I < T1Client.TP_80.CopyCount) {
                                    B = T1Client.TP_80 [I];
                                    TempGroup = T1Client.TP_80Client [I];
                                    TempExpandingGroup = T1Client.TP_80Owners [I];
                                    if (TempExpandingGroup [0].R [0] > 0) {
                                        if ((B [20] != 0) || (TempGroup [20] != 0)) {
                                            index += 1;
                                        }
                                    }
                                }
                            } while (index != L && I < T1Client.TP_80.CopyCount);
                            if ( index == L ) {
                                B = T1Client.TP_80 [I];
                                TempGroup = T1Client.TP_80Client [I];
                                TempExpandingGroup = T1Client.TP_80Owners [I];
                            } else {
                                B = null;
                                TempGroup = null;
                                TempExpandingGroup = null;
                            }
                        } else {
                            B = null;
                        }
                        // With no T5013 slip at this position, the T5013 strings and number ranges
                        // are cleared. S[24], S[25] and the fields above 156 are not part of these
                        // lists.
                        if (B == null || TempExpandingGroup [0].R [0] == 0)
                        {
                            TP1EFILE.ClearStrings (8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 26, 27, 28, 29, 30, 31);
                            TP1EFILE.ClearReals (44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 91, 92, 93);
                            TP1EFILE.ClearReals (102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123, 
                                124, 125, 126, 127, 128, 129, 130, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 141, 142, 143, 145, 146, 147, 148, 149, 150, 151, 
                                152, 153, 154, 155, 156);
                        }
                        else
                        {
                            TP1YRecordAdded = true;
                            // Exactly one of S[8], S[10] and S[9] gets the X mark, for B.B[0]
                            // values 1, 2 and 3. Any other value leaves all three unmarked.
                            TP1EFILE.S[8] = PlaceX(B.B[0] == 1);
                            TP1EFILE.S[9] = PlaceX(B.B[0] == 3);
                            TP1EFILE.S[10] = PlaceX(B.B[0] == 2);
                            // Name text S[1] is split at 33 characters. The upper-cased first 33
                            // go to S[11], and the next 10, not upper-cased, go to S[12].
                            TP1EFILE.S[11] = StrUtil.DelphiSubstring(B.S[1].ToUpper(), 0, 33);
                            TP1EFILE.S[12] = LeadingSpace(LeadingSpace(StrUtil.DelphiSubstring(B.S[1], 33, 10)));
                            
                            TP1EFILE.S[24] = LeadingSpace(LeadingSpace(B.S[5]));
                            TP1EFILE.S[13] = LeadingSpace(LeadingSpace(B.S[3]));
                            string temp;
                            temp = B.S[4].ToUpper();
                            // Upper-cased text S[4] longer than 15 characters is split. For
                            // example, a 20-character value puts 15 characters in S[14] and the
                            // last 5 in S[15]; a shorter value goes whole into S[14], and S[15] is
                            // not written.
                            if ( temp != null && temp.Length > 15 ) {
                                TP1EFILE.S[14] = temp.Substring(0, 15);
                                TP1EFILE.S[15] = temp.Substring(15);
                            } else {
                                TP1EFILE.S[14] = temp;
                            }
                            TP1EFILE.S[16] = StrUtil.DelphiSubstring(B.S[6].ToUpper(), 0, TPF1YStringLengthMax);
                            TP1EFILE.S[17] = LeadingSpace(B.S[7]);
                            TP1EFILE.S[18] = LeadingSpace(B.S[8]);
                            TP1EFILE.S[19] = LeadingSpace(LeadingSpace(TempGroup.S[2]));
                            // S[10] and S[11] of the slip are each split into a 10-character part,
                            // which gets a leading space, and the 4 characters after it.
                            TP1EFILE.S[20] = LeadingSpace(StrUtil.DelphiSubstring(B.S[10], 0, 10));
                            TP1EFILE.S[21] = StrUtil.DelphiSubstring(B.S[10], 10, 4);
                            TP1EFILE.S[22] = LeadingSpace(StrUtil.DelphiSubstring(B.S[11], 0, 10));
                            TP1EFILE.S[23] = StrUtil.DelphiSubstring(B.S[11], 10, 4);
                            // Fields 155 and 156 and R[144] are copied without Convert.ToInt64, so
                            // any fraction in the source value is kept.
                            TP1EFILE[155] = B[0];
                            TP1EFILE[156] = B[1];
                            TP1EFILE.S[26] = PlaceX(B.B[1]);
                            TP1EFILE.S[27] = LeadingSpace(GetBIN(B.S[12], 4));
                            TP1EFILE.R[144] = TempExpandingGroup[0].R[0];
                            TP1EFILE[44] = Convert.ToInt64(B[77]);
                            TP1EFILE[45] = Convert.ToInt64(B[78]);
                            TP1EFILE[46] = Convert.ToInt64(B[79]);
                            TP1EFILE[47] = Convert.ToInt64(TempGroup[3]);
                            TP1EFILE[48] = Convert.ToInt64(TempGroup[4]);
                            TP1EFILE[49] = Convert.ToInt64(TempGroup[5]);
                            // Field 50 combines slip fields 11 and 12 through B.Sum(11, 12) rather
                            // than copying a single box.
                            TP1EFILE[50] = Convert.ToInt64(B.Sum(11, 12));
                            TP1EFILE[52] = Convert.ToInt64(B[51]);
                            TP1EFILE[53] = Convert.ToInt64(B[52]);
                            TP1EFILE[54] = Convert.ToInt64(B[13]);
                            TP1EFILE[55] = Convert.ToInt64(B[16]);
                            TP1EFILE[56] = Convert.ToInt64(B[17]);
                            TP1EFILE[57] = Convert.ToInt64(B[18]);
                            TP1EFILE[58] = Convert.ToInt64(B[19]);
                            TP1EFILE[59] = Convert.ToInt64(B[21]);
                            TP1EFILE[60] = Convert.ToInt64(B[22]);
                            TP1EFILE[61] = Convert.ToInt64(B[23]);
                            TP1EFILE[62] = Convert.ToInt64(B[24]);
                            TP1EFILE[63] = Convert.ToInt64(B[25]);
                            TP1EFILE[64] = Convert.ToInt64(B[27]);
                            TP1EFILE[65] = Convert.ToInt64(B[31]);
                            TP1EFILE[66] = Convert.ToInt64(B[32]);
                            TP1EFILE[67] = Convert.ToInt64(B[33]);
                            TP1EFILE[68] = Convert.ToInt64(B[54]);
                            TP1EFILE[69] = Convert.ToInt64(B[55]);
                            TP1EFILE[70] = Convert.ToInt64(B[34]);
                            TP1EFILE[71] = Convert.ToInt64(B[35]);
                            TP1EFILE[72] = Convert.ToInt64(B[36]);
                            TP1EFILE[73] = Convert.ToInt64(B[37]);
                            TP1EFILE[74] = Convert.ToInt64(B[39]);
                            TP1EFILE[75] = Convert.ToInt64(B[40]);
                            TP1EFILE[76] = Convert.ToInt64(B[41]);
                            TP1EFILE[77] = Convert.ToInt64(B[53]);
                            TP1EFILE[78] = Convert.ToInt64(B[50]);
                            TP1EFILE[79] = Convert.ToInt64(B[42]);
                            TP1EFILE[80] = Convert.ToInt64(B[46]);
                            TP1EFILE[81] = Convert.ToInt64(B[43]);
                            TP1EFILE[82] = Convert.ToInt64(B[44]);
                            TP1EFILE[83] = Convert.ToInt64(B[45]);
                            TP1EFILE[84] = Convert.ToInt64(B[47]);
                            TP1EFILE[85] = Convert.ToInt64(TempGroup[11]);
                            TP1EFILE[86] = Convert.ToInt64(B[49]);
                            TP1EFILE[87] = Convert.ToInt64(B[60]);
                            TP1EFILE[88] = Convert.ToInt64(B[61]);
                            TP1EFILE[89] = Convert.ToInt64(TempExpandingGroup[0].R[1]);
                            TP1EFILE[214] = Convert.ToInt64(TempExpandingGroup[0].R[2]);
                            TP1EFILE[215] = Convert.ToInt64(TempGroup.R[14]);
                            TP1EFILE[91] = Convert.ToInt64(TempGroup [16]);
                            TP1EFILE [93] = Convert.ToInt64(TempGroup [20]);
                            TExpandingGroup TempExpandingGroup2;
                            if (L < K) {
                                // The auto group is indexed by the slip's CopyNo, like the
                                // allowance rows below.
                                TempExpandingGroup2 = T1Client.TP_80Auto [(int)(B.CopyNo)];
                            } else {
                                TempExpandingGroup2 = null;
                            }
                            // The auto fields 95–101 come from the first auto row only. An auto
                            // group with no rows clears them, and a missing group leaves them
                            // unchanged.
                            if (TempExpandingGroup2 != null)
                            {
                                if ( TempExpandingGroup2.GroupCount > 0 ) {
                                    TSingleGroup TempGroup2 = TempExpandingGroup2 [0];
                                    TP1EFILE [95] = Convert.ToInt64(TempGroup2 [3]);
                                    // Unlike its neighbours, field 96 is copied without
                                    // Convert.ToInt64, so it keeps any fraction.
                                    TP1EFILE [96] = TempGroup2 [4];
                                    TP1EFILE [101] = Convert.ToInt64(TempGroup2 [19]);
                                    TP1EFILE [97] = Convert.ToInt64(TempGroup2 [12]);
                                    TP1EFILE [98] = Convert.ToInt64(TempGroup2 [13]);
                                    TP1EFILE [99] = Convert.ToInt64(TempGroup2 [14]);
                                    TP1EFILE [100] = Convert.ToInt64(TempGroup2 [18]);
                                } else {
                                    TP1EFILE.ClearReals (95, 96, 97, 98, 99, 100, 101);
                                }
                            }
                            if (L < K) {
                                TempExpandingGroup2 = T1Client.TP_80CCA [(int)(B.CopyNo)];
                            } else {
                                TempExpandingGroup2 = null;
                            }
                            int II = 102;
                            int III = 0;
                            if(TempExpandingGroup2 !=null)
                            {
                                // Up to six T5013 CCA rows are copied, five fields each, into
                                // fields 102–131, by the same per-row rules as the T5 CCA rows,
                                // including the 10.1 to 101 case.
                                for (I = 0; I <= MathUtil.IFindMin(TempExpandingGroup2.GroupCount - 1, 5); I++)
                                {
                                    TSingleGroup TempGroup2 = TempExpandingGroup2 [I];
                                    if (TempGroup2 [0] == 10.1m)
                                    {
                                        TP1EFILE [II] = Convert.ToInt64(TempGroup2 [0] * 10);
                                    } else {
                                        TP1EFILE [II] = Convert.ToInt64(TempGroup2 [0]);
                                    }
                                    TP1EFILE [II + 1] = Convert.ToInt64(TempGroup2 [2]);
                                    TP1EFILE [II + 2] = Convert.ToInt64(TempGroup2 [3]);
                                    TP1EFILE [II + 3] = Convert.ToInt64(TempGroup2 [4]);
                                    if (TempGroup2.B [0] != 1)
                                    {
                                        TP1EFILE [II + 4] = MathUtil.CFindPos(Convert.ToInt64(TempGroup2 [9]));
                                    } else {
                                        TP1EFILE [II + 4] = 0;
                                    }
                                    II += 5;
                                    III++;
                                }
                            }
                            // Field 170 is the rounded client field 11, the same source as field
                            // 85, but it goes through MathUtil.CRound rather than Convert.ToInt64.
                            TP1EFILE [170] = MathUtil.CRound(TempGroup [11]);
                            // Clears the unused row slots up to six. With two CCA rows, III is 2,
                            // so fields 112–131 are cleared.
                            for (I = III; I <= 5; I++)
                            {
                                TP1EFILE.ClearReals (II, II + 1, II + 2, II + 3, II + 4);
                                II += 5;
                            }
                            // The four slots 132–135, with R[136]–R[139] beside them, take R[1]
                            // and R[0] of later owner rows. When row 1's R[0] is positive, rows
                            // 1–4 are used; otherwise rows 2–5 are used, and a missing row gives
                            // 0. Note that this test uses R[0], while the T5 section tests R[1].
                            if (TempExpandingGroup.GroupCount > 1 && TempExpandingGroup[1].R[0] > 0)
                            {
                                TP1EFILE[132] = Convert.ToInt64(TempExpandingGroup[1].R[1]);
                                TP1EFILE.R[136] = TempExpandingGroup[1].R[0];
                            }
                            else if (TempExpandingGroup.GroupCount > 2)
                            {
                                TP1EFILE[132] = Convert.ToInt64(TempExpandingGroup[2].R[1]);
                                TP1EFILE.R[136] = TempExpandingGroup[2].R[0];
                            }
                            else
                            {
                                TP1EFILE[132] = 0;
                                TP1EFILE.R[136] = 0;
                            }
                            if (TempExpandingGroup.GroupCount > 2 && TempExpandingGroup[1].R[0] > 0)
                            {
                                TP1EFILE[133] = Convert.ToInt64(TempExpandingGroup[2].R[1]);
                                TP1EFILE.R[137] = TempExpandingGroup[2].R[0];
                            }
                            else if (TempExpandingGroup.GroupCount > 3)
                            {
                                TP1EFILE[133] = Convert.ToInt64(TempExpandingGroup[3].R[1]);
                                TP1EFILE.R[137] = TempExpandingGroup[3].R[0];
                            }
                            else
                            {
                                TP1EFILE[133] = 0;
                                TP1EFILE.R[137] = 0;
                            }
                            if (TempExpandingGroup.GroupCount > 3 && TempExpandingGroup[1].R[0] > 0)
                            {
                                TP1EFILE[134] = Convert.ToInt64(TempExpandingGroup[3].R[1]);
                                TP1EFILE.R[138] = TempExpandingGroup[3].R[0];
                            }
                            else if (TempExpandingGroup.GroupCount > 4)
                            {
                                TP1EFILE[134] = Convert.ToInt64(TempExpandingGroup[4].R[1]);
                                TP1EFILE.R[138] = TempExpandingGroup[4].R[0];
                            }
                            else
                            {
                                TP1EFILE[134] = 0;
                                TP1EFILE.R[138] = 0;
                            }
                            if (TempExpandingGroup.GroupCount > 4 && TempExpandingGroup[1].R[0] > 0)
                            {
                                TP1EFILE[135] = Convert.ToInt64(TempExpandingGroup[4].R[1]);
                                TP1EFILE.R[139] = TempExpandingGroup[4].R[0];
                            }
                            else if (TempExpandingGroup.GroupCount > 5)
                            {
                                TP1EFILE[135] = Convert.ToInt64(TempExpandingGroup[5].R[1]);
                                TP1EFILE.R[139] = TempExpandingGroup[5].R[0];
                            }
                            else
                            {
                                TP1EFILE[135] = 0;
                                TP1EFILE.R[139] = 0;
                            }
                            TP1EFILE[140] = Convert.ToInt64(TempGroup[23]);
                            TP1EFILE[159] = Convert.ToInt64(TempGroup[30]);
                            TP1EFILE[160] = Convert.ToInt64(TempGroup[31]);
                            TP1EFILE[173] = Convert.ToInt64(TempGroup[35]);
                            TP1EFILE[175] = Convert.ToInt64(TempGroup[36]);
                            TP1EFILE[176] = Convert.ToInt64(TempGroup[37]);
                            TP1EFILE[141] = Convert.ToInt64(TempGroup[38]);
                            TP1EFILE[178] = Convert.ToInt64(TempGroup[39]);
                            TP1EFILE[142] = Convert.ToInt64(TempGroup[40]);
                            TP1EFILE[143] = Convert.ToInt64(TempGroup[41]);
                            TP1EFILE.S[32] = PlaceX(TempGroup.B[0] == 1);
                            TP1EFILE[51] = Convert.ToInt64(TempGroup[42]);
                            TP1EFILE[145] = Convert.ToInt64(TempGroup[45]);
                            TP1EFILE[146] = Convert.ToInt64(B[67]);
                            TP1EFILE[147] = Convert.ToInt64(B[68]);
                            TP1EFILE[148] = Convert.ToInt64(TempGroup[47]);
                            TP1EFILE[149] = Convert.ToInt64(TempGroup[48]);
                            TP1EFILE[150] = Convert.ToInt64(TempGroup[50]);
                            TP1EFILE[151] = Convert.ToInt64(TempGroup[51]);
                            // From here B is the TP_801 group with the same CopyNo, so the fields
                            // that follow read from that group rather than from the TP_80 slip.
                            if (L < K) {
                                B = T1Client.TP_801 [(int)(B.CopyNo)];
                            }
                            // S[29] carries that group's S[0] only when its field 12 or 22 is
                            // positive; otherwise it is emptied.
                            if (B [12] > 0 || B [22] > 0) {
                                TP1EFILE.S [29] = B.S [0];
                            } else {
                                TP1EFILE.S [29] = "";
                            }
                            TP1EFILE[152] = Convert.ToInt64(B[9]);
                            TP1EFILE[153] = Convert.ToInt64(B[11]);
                            TP1EFILE[154] = Convert.ToInt64(B[22]);
                            TP1EFILE.S[30] = PlaceX(B.B[0] == 1);
                            TP1EFILE.S[31] = PlaceX(B.B[0] == 2);
                            TP1EFILE.S[35] = PlaceX(B.B[1] == 1);
                        }
                        // B[1] is set for every processed copy, not just left on, so a reused copy
                        // cannot keep a stale 1 from an earlier run.
                        if (TP1YRecordAdded) {
                            TP1EFILE.B [1] = 1;
                        } else {
                            TP1EFILE.B [1] = 0;
                        }
                        L++;
                    }
                }
                // B[0] becomes 1 when either B[1], set above, or B[2] is positive, and 0
                // otherwise. The loop runs over all copies, including any that this run did not
                // fill.
                for (I = 0; I < T1Client.TPF1Y.CopyCount; I++) {
                    T1Client.TPF1Y [I].B [0] = Convert.ToByte( T1Client.TPF1Y [I].B [1] > 0 || T1Client.TPF1Y [I].B [2] > 0);
                }
            }
        }

        /// <summary>
        /// Runs the three keying builders in a fixed order, CalcTPF1X, then CalcTPF1W, then
        /// CalcTPF1Y. With TP1Calc.B[2] at zero none of them runs, so TPF1Y copies are left as they
        /// were, unlike a direct call to CalcTPF1Y, which clears them first.
        /// </summary>
        public static void CalcTP1Keying(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B [2] > 0)
            {
                CalcTPF1X (T1Client);
                CalcTPF1W (T1Client);
                CalcTPF1Y (T1Client);
            }
        }


        /// <summary>
        /// Returns the 9-digit business number taken from the start of the field. An empty field
        /// returns an empty string with no audit.
        /// </summary>
        public static string GetBusinessNumber(T12011Client T1Client, TSingleGroup FieldGroup, int FieldCode)
        {
            string retVal = "";
            string TempStr;
            bool Valid = true;
            // An empty field skips both the check and the audit.
            if (FieldGroup.S [FieldCode].Length > 0)
            {
                // Example: a 15-character input gives its first 9 characters. If the text is
                // shorter than 9 characters, the result has fewer than 9 characters and fails the
                // length check.
                TempStr = StrUtil.DelphiSubstring(FieldGroup.S[FieldCode], 0, 9);
                if (TempStr.Length == 9)
                {
                    for (int II = 0; II < TempStr.Length; II++)
                    {
                        // Each character must be one of the ten ASCII digits. For example,
                        // "12345678R" fails at its ninth character, so the result stays empty.
                        if (!new List<String> { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" }.Contains(Convert.ToString(TempStr[II])))
                        {
                            Valid = false;
                            break;
                        }
                    }
                    if (Valid)
                    {
                        retVal = TempStr;
                    }
                } else {
                    Valid = false;
                }
                // Both a short field and a non-digit mark the value invalid. The audit is added
                // only when T1Info.B[27] is 1, and it points at the checked group and field code.
                if (Valid == false && T1Client.T1Info.B [27] == 1)
                {
                    T1Client.AddAudit2 (T12011Main.adT5013PartnerShipNumberFormat, FieldGroup, OFDType.FieldCode, FieldCode);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Scans T5013Table from the last row to the first, so for each row type the lowest-index
        /// row is written last and wins. Each RL15-linked value is replaced only when a link
        /// exists, so a lower row without a link keeps the value from a higher row of that type.
        /// </summary>
        public static void TransferBusinessNumbers(T12011Client T1Client)
        {
            int I;
            TSingleGroup B;
            TSingleGroup RL15Group;
            string T5AgentBusinessNumber = "";
            string T5BeneficiaryBusinessNumber = "";
            string T5ChargitableBusinessNumber = "";
            string T5CoownerBusinessNumber = "";
            string T5NonResBusinessNumber = "";
            string T5SucessorBusinessNumber = "";
            string T5013BeneficiaryBusinessNumber = "";
            string T5013AgentBusinessNumber = "";
            string T5013ChargitableBusinessNumber = "";
            string T5013NonResBusinessNumber = "";
            string T5013OperationName = "";
            string T5013WithholdingBusinessNumber = "";

            // Example: rows 2 and 5 are both type 3. Row 5 sets the agent numbers first, then row
            // 2 overwrites them. If row 2 has no RL15 link, only T5013AgentBusinessNumber changes,
            // and T5AgentBusinessNumber keeps row 5's value.
            for (I = T1Client.T5013Table.GroupCount - 1; I >= 0; I--)
            {
                B = T1Client.T5013Table [I];
                RL15Group = B.FindLinkSingle (T1Client.RL15Table);
                // GetBusinessNumber runs for every row before the type is checked, so a badly
                // formed field 6 can raise an audit even on a row whose type is not one of the
                // cases below.
                string BN = GetBusinessNumber (T1Client, B, 6);
                // Row types other than 3–7 and 9–11 are ignored. Types 9, 10 and 11 share one pair
                // of results, so among them the lowest-index row wins.
                switch (B.B [1])
                {
                    case 3:
                        if (RL15Group != null)
                        {
                            T5AgentBusinessNumber = RL15Group.S [10];
                        }
                        T5013AgentBusinessNumber = BN;
                        break;
                    case 4:
                        if (RL15Group != null)
                        {
                            T5NonResBusinessNumber = RL15Group.S [10];
                        }
                        T5013NonResBusinessNumber = BN;
                        break;
                    case 5:
                        if (RL15Group != null)
                        {
                            T5SucessorBusinessNumber = RL15Group.S [10];
                        }
                        T5013OperationName = BN;
                        break;
                    case 6:
                        if (RL15Group != null)
                        {
                            T5BeneficiaryBusinessNumber = RL15Group.S [10];
                        }
                        T5013BeneficiaryBusinessNumber = BN;
                        break;
                    case 7:
                        if (RL15Group != null)
                        {
                            T5ChargitableBusinessNumber = RL15Group.S [10];
                        }
                        T5013ChargitableBusinessNumber = BN;
                        break;
                    case 9:
                    case 10:
                    case 11:
                        if (RL15Group != null)
                        {
                            T5CoownerBusinessNumber = RL15Group.S [10];
                        }
                        T5013WithholdingBusinessNumber = BN;
                        break;
                }
            }
            // Every target string is written, even when no row matched, so a type with no row
            // empties its fields. These indexes are in the client's single TP1EFILE group, not the
            // TPF1Y copies built above.
            T1Client.TP1EFILE.S [9] = T5AgentBusinessNumber;
            T1Client.TP1EFILE.S [28] = T5BeneficiaryBusinessNumber;
            T1Client.TP1EFILE.S [25] = T5ChargitableBusinessNumber;
            T1Client.TP1EFILE.S [11] = T5NonResBusinessNumber;
            T1Client.TP1EFILE.S [13] = T5SucessorBusinessNumber;
            T1Client.TP1EFILE.S [15] = T5CoownerBusinessNumber;
            T1Client.TP1EFILE.S [10] = T5013AgentBusinessNumber;
            T1Client.TP1EFILE.S [29] = T5013BeneficiaryBusinessNumber;
            T1Client.TP1EFILE.S [26] = T5013ChargitableBusinessNumber;
            T1Client.TP1EFILE.S [12] = T5013NonResBusinessNumber;
            T1Client.TP1EFILE.S [14] = T5013OperationName;
            T1Client.TP1EFILE.S [16] = T5013WithholdingBusinessNumber;
        }
    }
}
