namespace Intuit.Tax.Canada.T12011.Client {
    /// <summary>
    /// Represents a T1 form instance
    /// </summary>
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder {

        #region Calculate and supporting methods
        /// <summary>
        /// Fills the multi-year comparative table for each T2125 copy. Row 0 of each table is
        /// rebuilt from the current-year T2125 every run, while rows 1 to 4 hold prior-year figures
        /// whose totals are recalculated here. The "used" flag on row 0 is then set from those
        /// prior-year rows.
        /// </summary>
        public static void CalcBusiness_CalcT2125Comparative(T12011Client T1Client) {
            // 0/1/2 maps to the 3 distinct T2125's in a copy book
            for (int tableCounter = 0; tableCounter < T1Client.T21255year.CopyCount; tableCounter++) {
                // variables to represent the two distinct groups of data
                // the 5 year summary of data - object in client
                Intuit.Tax.Engine.Group.TExpandingGroup l21255YearGroup = T1Client.T21255year[tableCounter];

                // the (up to 5) T2125 copies and their supporting groups
                Intuit.Tax.Engine.Group.TMultiSingle l2125s = T1Client.T2125;
                // The owners group is read only at copy 0 below, which supplies the AL and AM
                // values for row 0.
                Intuit.Tax.Engine.Group.TExpandingGroup l2125Owners = T1Client.T2125Owners[tableCounter];
                Intuit.Tax.Engine.Group.TSingleGroup l2125Client = T1Client.T2125Client[tableCounter];
                // The comparative title group is indexed per copy in the same way as the 5-year
                // table.
                Intuit.Tax.Engine.Group.TMultiSingle l2125Comparatives = T1Client.T2125Comparative;

                // Set title on 5 year summary
                Intuit.Tax.Engine.Group.TSingleGroup l2125Comparative = l2125Comparatives[tableCounter];
                // Licence flag B[0] of 0 gives the 3-year title and any other value the 5-year
                // one. Both English and French titles are rewritten on every run, so a licence
                // change takes effect on the next calculation.
                if (T1Client.T1License.B[0] == 0) {
                    l2125Comparative.S[0] = "T2125 - 3 Year Comparative";
                    l2125Comparative.S[1] = "T2125 - Comparatif 3 années";
                } else {
                    l2125Comparative.S[0] = "T2125 - 5 Year Comparative";
                    l2125Comparative.S[1] = "T2125 - Comparatif 5 années";
                }

                // used to keep track of positive net income - for detection of unused table
                bool allo_PositiveNetIncome = false;

                // copy expenses
                l21255YearGroup.CheckGroup(0);
                // The T2125 copy, owners, client and comparative groups are all taken at the same
                // tableCounter, so the copies must stay aligned across these collections.
                Intuit.Tax.Engine.Group.TSingleGroup l2125 = (Intuit.Tax.Engine.Group.TSingleGroup)(l2125s[tableCounter]);         // the current copy
                // B[4] equal to 1 selects a second set of T2125 line positions for F, G, H and Q.
                // Any other value uses the first set, so a new accounting method value falls into
                // the else branch.
                if (l2125.B[4] == 1) // Method of Accounting (Cash/Accrual) 
                {
                    // use line positions for fields F-T
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[0] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[66]);  // F
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[1] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[44]);  // G
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125.NCSum(67, 68));  // H
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[51] = l2125[85];  // Q
                } else {
                    // use line positions for fields F-T
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[0] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[5]);  // F
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[1] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[3]);  // G
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[2] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125.NCSum(6, 7));  // H
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[51] = l2125[84];  // Q
                }

                // handle unique values in this form
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[3] = 0;
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[48] = 0;
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[49] = l2125[71];     // AA
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[4] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).NCSum(0, 1, 49, 51) - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).NCSum(2, 3, 48);

                // rest of "operating expenses" section
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[5] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[10]); // I
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[6] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[52]);  // J
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[7] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[12]); // K
                // R[8] to R[12] come from consecutive T2125 lines 13 to 17. Inserting a T2125 line
                // in that range shifts every later field.
                int lBaseLineP = 13;
                for (int i = 8; i <= 12; i++) {
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[i] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[lBaseLineP]);  // L-K
                    lBaseLineP++;
                }
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[13] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[19]);   // P
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[14] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[20]);   // Q
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[15] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[21]);  // R
                // R[16] to R[24] come from consecutive T2125 lines 22 to 30.
                lBaseLineP = 22;
                for (int i = 16; i <= 24; i++) {
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[i] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[lBaseLineP]);  // S-AA
                    lBaseLineP++;
                }
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[25] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[32]);   // AB
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[26] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[55]);   // AC
                // R[27] to R[34] come from consecutive T2125 lines 34 to 41.
                lBaseLineP = 34;
                for (int i = 27; i <= 34; i++) {
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[i] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[lBaseLineP]);  // AD-AF
                    lBaseLineP++;
                }
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[35] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[50]);  // AG
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[36] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[46]);  // AH
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[37] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[43]);  // AI
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[38] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[48]);  // AJ
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[39] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[49]);  // AK
                // the following row values - only 2 'copies'
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[40] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(((Intuit.Tax.Engine.Group.TSingleGroup)(l2125Owners[0])).R[0]);    // AL - Should pick up value each time, because 5Year Comparative sums field AL.
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[41] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(((Intuit.Tax.Engine.Group.TSingleGroup)(l2125Owners[0])).R[1]);    // AM
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[50] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125Client[10]);  // N
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[42] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125Client[12]);  // O
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[43] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125Client[14]);  // Q
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[44] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125Client[15]);  // R
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[45] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[61]);  // AI
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[46] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[62]);  // AJ
                ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).R[47] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(l2125[63]);  // AK

                // calc net income for the prior years, copies 1-4
                for (int i = 1; i <= 4; i++) {
                    // Prior-year rows 1 to 4 are checked before they are read. Their net income
                    // includes R[51], as row 0 does. Example for row 0: R[0]=1000,
                    // R[1]=200, R[49]=50, R[51]=25, R[2]=300, R[3]=0, R[48]=0 gives R[4] = 1275 -
                    // 300 = 975. A prior-year row with the same inputs also gives 975.
                    l21255YearGroup.CheckGroup(i);
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[4] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).NCSum(0, 1, 49, 51)
                        - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).NCSum(2, 3, 48);   // H
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[7] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).Sum(4, 6);            // O

                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[14] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).Sum(8, 12) - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[13]);
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[15] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[7] - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[14];
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[38] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).Sum(16, 37);             // AJ
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[39] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[15] - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[38];  // AK

                    // calc partner's net income
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[41] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(Intuit.Tax.ProfileSupport.Util.MathUtil.CSafeDivide(((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[39] * ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[40], 100)); // AK * AL/100 for all copies
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[44] = ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[41] + ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[50] - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[42] - ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[43];
                }

                // now check for a non-zero value for income, which indicates that the table is used.
                for (int i = 1; i <= 4; i++) {
                    // Only prior-year rows are tested, and only on R[7], R[14] and R[38]. A table
                    // with current-year data alone is flagged unused. The loop stops at the first
                    // row with any non-zero value, negative values included.
                    if (((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[7] != 0 ||
                        ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[14] != 0 ||
                        ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[i])).R[38] != 0) {
                        allo_PositiveNetIncome = true;
                        break;
                    }
                }// Now set a flag to used or unused
                // The flag is assigned on both branches, so a table whose prior-year values were
                // cleared goes back to unused.
                if (allo_PositiveNetIncome) {
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).B[0] = 1;
                } else {
                    ((Intuit.Tax.Engine.Group.TSingleGroup)(l21255YearGroup[0])).B[0] = 0;
                }
            }// per copy in table done
        }

        /// <summary>
        /// This method moves the information from the T5013 worktable to the T1229 worktable
        /// </summary>
        /// <param name="T1Client">T1229 Client</param>
        /// <param name="aT1229Table">T1229 type 1 table window</param>
        /// <param name="ClientPercentField">ClientPercentField the instride info to the T5013 to allocated to the client</param>
        /// <param name="SpousePercentField">SpousePercentField containt the instride info to the T5013 to allocated to the Spouse</param>
        public static void TransferT5013toT1229(T12011Client T1Client, Intuit.Tax.Engine.Group.TExpandingGroup aT1229Table, int ClientPercentField, int SpousePercentField) {
            // ------------------- T1229 Worksheet ------------------------
            {
                // For each T5013 slip, the client and spouse percentages taken from the given
                // fields decide the amounts moved to the T1229 table. A slip whose selected lines
                // total zero or less loses any existing T1229 link.
                Intuit.Tax.Engine.Group.TSingleGroup t5013DataLink, t1229Group;
                decimal Amount, ClientAmount;

                // Runs from 0 to GroupCount - 1, so an empty T5013 table does nothing.
                int t1229Group_Max = T1Client.T5013Table.GroupCount - 1;
                for (int t1229Group_Index = 0; t1229Group_Index <= t1229Group_Max; t1229Group_Index++) {
                    t5013DataLink = T1Client.T5013Table[t1229Group_Index];
                    // Both totals are reset for each slip so that one slip's amounts never carry
                    // into the next.
                    Amount = 0;
                    ClientAmount = 0;
                    // Investment Income P3 - Field 13600
                    // Dividend Income P3 - Field 13000
                    // Capital Gains Dividend P3 - Field 13015
                    // Elegible Dividend P7 - Field 11000
                    // Shareholder's loan P5 - Field 13500
                    GetT5013Values(t5013DataLink, new int[] { 32, 33, 36, 37, 38 }, t5013DataLink[ClientPercentField], t5013DataLink[SpousePercentField], ref Amount, ref ClientAmount);

                    // Valid Report Found
                    if (Amount > 0) {
                        // Only a positive combined total over lines 32, 33, 36, 37 and 38 creates
                        // or reuses the link. A zero or negative total goes to the removal branch.
                        t1229Group = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(t5013DataLink, aT1229Table);
                        // When no link can be made, nothing is written for this slip.
                        if (t1229Group != null) // Able to Transfer to the Worksheet
                        {
                            // Amount is passed by ref and overwritten by each call. Each result
                            // must be stored before the next call. Mapping: line 32 to field 0, 36
                            // to 2, 33 to 3, 37 to 5 and 38 to 6.
                            GetT5013Values(t5013DataLink[32], t5013DataLink[ClientPercentField], t5013DataLink[SpousePercentField], ref Amount, ref ClientAmount);
                            t1229Group[0] = Amount;
                            GetT5013Values(t5013DataLink[36], t5013DataLink[ClientPercentField], t5013DataLink[SpousePercentField], ref Amount, ref ClientAmount);
                            t1229Group[2] = Amount;
                            GetT5013Values(t5013DataLink[33], t5013DataLink[ClientPercentField], t5013DataLink[SpousePercentField], ref Amount, ref ClientAmount);
                            t1229Group[3] = Amount;
                            GetT5013Values(t5013DataLink[37], t5013DataLink[ClientPercentField], t5013DataLink[SpousePercentField], ref Amount, ref ClientAmount);
                            t1229Group[5] = Amount;
                            // Line 38 is passed through CFindPos before allocation, unlike the
                            // other four lines.
                            GetT5013Values(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(t5013DataLink[38]), t5013DataLink[ClientPercentField], t5013DataLink[SpousePercentField], ref Amount, ref ClientAmount);
                            t1229Group[6] = Amount;
                        }
                    } // NO Client / Spouse Data Avaiable
                    else {
                        // See if there is an error, remove the link
                        t1229Group = t5013DataLink.FindLinkSingle(aT1229Table);
                        // The link is removed only when one exists, so slips that were never
                        // linked are left untouched.
                        if (t1229Group != null)
                            t5013DataLink.RemoveLink(t1229Group);
                    }
                } // for each group in the T5013 windows table 
            }
        }
        #endregion Calculate and supporting methods
    }
}
