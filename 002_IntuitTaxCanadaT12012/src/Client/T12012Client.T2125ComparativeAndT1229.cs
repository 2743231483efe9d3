/*
 * Fills a multi-year comparison table for each copy of a form group, and moves T5013 amounts into
 * linked T1229 rows. CalcBusiness_CalcT2125Comparative walks every copy index. It copies
 * current-year values from the T2125, T2125Owners and T2125Client groups of the same index into
 * level 0 of the T21255year table. It then recomputes the derived totals of levels 1 to 4 and
 * flags level 0 when any of those levels holds amounts. TransferT5013toT1229 walks each T5013Table
 * row: when the row's amount from GetT5013Values is positive it creates a link into the given
 * T1229 table and fills five of its fields, and otherwise it removes any existing link.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
    {
        #region Business
        /// <summary>
        /// Level 0 is overwritten with copied values, while levels 1 to 4 keep the inputs they
        /// already hold and only get their totals recalculated. All five collections are read at
        /// the same index i, bounded by T21255year.CopyCount.
        /// </summary>
        public static void CalcBusiness_CalcT2125Comparative(T12012Client T1Client)
        {
            for (int i = 0; i < T1Client.T21255year.CopyCount; i++)
            {
                TExpandingGroup GroupLink2125Levels = T1Client.T21255year[i];
                TSingleGroup GroupLink2125 = T1Client.T2125[i];
                TExpandingGroup GroupLink2125Owners = T1Client.T2125Owners[i];
                TSingleGroup GroupLink2125Client = T1Client.T2125Client[i];
                TSingleGroup GroupLink2125Comparative = T1Client.T2125Comparative[i];

                // When T1License.B[0] is 0, the English and French titles in S[0] and S[1] name a
                // 3 year comparative; any other value gives the 5 year titles. The titles are
                // rewritten on every pass.
                if (T1Client.T1License.B[0] == 0)
                {
                    GroupLink2125Comparative.S[0] = "T2125 - 3 Year Comparative";
                    GroupLink2125Comparative.S[1] = "T2125 - Comparatif 3 années";
                }
                else
                {
                    GroupLink2125Comparative.S[0] = "T2125 - 5 Year Comparative";
                    GroupLink2125Comparative.S[1] = "T2125 - Comparatif 5 années";
                }

                // CheckGroup(0) is called before level 0 is cast and written, just as
                // CheckGroup(current) is called for levels 1 to 4 further down.
                GroupLink2125Levels.CheckGroup(0);
                // B[4] equal to 1 selects fields 66, 44, 67 with 68, and 85 as sources for R[0],
                // R[1], R[2] and R[51]; any other value uses fields 5, 11 with 3, 6 with 7, and
                // 84. R[3] and R[48] are zeroed afterwards, so at level 0 only R[2] of the
                // subtracted slots can be nonzero when R[4] is derived.
                if (GroupLink2125.B[4] == 1)
                {
                    ((TSingleGroup)GroupLink2125Levels[0]).R[0] = MathUtil.CRound(GroupLink2125[66]);
                    ((TSingleGroup)GroupLink2125Levels[0]).R[1] = MathUtil.CRound(GroupLink2125[44]);
                    ((TSingleGroup)GroupLink2125Levels[0]).R[2] = MathUtil.CRound(GroupLink2125.NCSum(new int[] { 67, 68 }));
                    ((TSingleGroup)GroupLink2125Levels[0]).R[51] = GroupLink2125[85];
                }
                else
                {
                    ((TSingleGroup)GroupLink2125Levels[0]).R[0] = MathUtil.CRound(GroupLink2125[5]);
                    ((TSingleGroup)GroupLink2125Levels[0]).R[1] = MathUtil.CRound(GroupLink2125.NCSum(new int[] { 11, 3 }));
                    ((TSingleGroup)GroupLink2125Levels[0]).R[2] = MathUtil.CRound(GroupLink2125.NCSum(new int[] { 6, 7 }));
                    ((TSingleGroup)GroupLink2125Levels[0]).R[51] = GroupLink2125[84];
                }
                ((TSingleGroup)GroupLink2125Levels[0]).R[3] = decimal.Zero;
                ((TSingleGroup)GroupLink2125Levels[0]).R[48] = decimal.Zero;
                ((TSingleGroup)GroupLink2125Levels[0]).R[49] = GroupLink2125[71];
                ((TSingleGroup)GroupLink2125Levels[0]).R[4] = ((TSingleGroup)GroupLink2125Levels[0]).NCSum(new int[] { 0, 1, 49, 51 }) -
                                                              ((TSingleGroup)GroupLink2125Levels[0]).NCSum(new int[] { 2, 3, 48 });

                ((TSingleGroup)GroupLink2125Levels[0]).R[5] = MathUtil.CRound(GroupLink2125[10]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[6] = MathUtil.CRound(GroupLink2125[52]);

                ((TSingleGroup)GroupLink2125Levels[0]).R[7] = MathUtil.CRound(GroupLink2125[12]);
                // farmIndex tracks the source field while index tracks the level 0 slot; both
                // advance together, so each run below is a straight offset copy.
                int farmIndex = 13;

                int index = 8;
                // Copies fields 13 to 17 into R[8] to R[12]: index 8 reads field 13 and index 12
                // reads field 17.
                for (; index <= 12; index++)
                {
                    ((TSingleGroup)GroupLink2125Levels[0]).R[index] = MathUtil.CRound(GroupLink2125[farmIndex]);
                    farmIndex++;
                }

                ((TSingleGroup)GroupLink2125Levels[0]).R[13] = MathUtil.CRound(GroupLink2125[19]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[14] = MathUtil.CRound(GroupLink2125[20]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[15] = MathUtil.CRound(GroupLink2125[21]);

                farmIndex = 22;
                index = 16;
                // Copies fields 22 to 30 into R[16] to R[24], an offset of 6; R[13] to R[15] come
                // from fields 19 to 21 just above.
                for (; index <= 24; index++)
                {
                    ((TSingleGroup)GroupLink2125Levels[0]).R[index] = MathUtil.CRound(GroupLink2125[farmIndex]);
                    farmIndex++;
                }

                ((TSingleGroup)GroupLink2125Levels[0]).R[25] = MathUtil.CRound(GroupLink2125[32]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[26] = MathUtil.CRound(GroupLink2125[55]);

                farmIndex = 34;
                index = 27;
                // Copies fields 34 to 41 into R[27] to R[34]; R[25] and R[26] come from fields 32
                // and 55, outside the run.
                for (; index <= 34; index++)
                {
                    ((TSingleGroup)GroupLink2125Levels[0]).R[index] = MathUtil.CRound(GroupLink2125[farmIndex]);
                    farmIndex++;
                }

                ((TSingleGroup)GroupLink2125Levels[0]).R[35] = MathUtil.CRound(GroupLink2125[50]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[36] = MathUtil.CRound(GroupLink2125[46]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[37] = MathUtil.CRound(GroupLink2125[43]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[38] = MathUtil.CRound(GroupLink2125[48]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[39] = MathUtil.CRound(GroupLink2125[49]);

                ((TSingleGroup)GroupLink2125Levels[0]).R[40] = MathUtil.CRound(((TSingleGroup)GroupLink2125Owners[0]).R[0]);

                ((TSingleGroup)GroupLink2125Levels[0]).R[41] = MathUtil.CRound(((TSingleGroup)GroupLink2125Owners[0]).R[1]);

                ((TSingleGroup)GroupLink2125Levels[0]).R[50] = MathUtil.CRound(GroupLink2125Client[10]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[42] = MathUtil.CRound(GroupLink2125Client[12]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[43] = MathUtil.CRound(GroupLink2125Client[14]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[44] = MathUtil.CRound(GroupLink2125Client[15]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[45] = MathUtil.CRound(GroupLink2125[61]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[46] = MathUtil.CRound(GroupLink2125[62]);
                ((TSingleGroup)GroupLink2125Levels[0]).R[47] = MathUtil.CRound(GroupLink2125[63]);


                // Levels 1 to 4 are recomputed in place from their own slots. At level 0 the
                // matching totals R[7], R[14], R[38], R[41] and R[44] were copied from the source
                // groups instead, so a change to the slot layout has to be made in both paths.
                for (int current = 1; current <= 4; current++)
                {
                    // Each total below reads the one before it. R[7] uses R[4] through Sum(4, 6),
                    // R[15] uses R[7] and R[14], R[39] uses R[15] and R[38], R[41] uses R[39] and
                    // R[40], and R[44] uses R[41], so these statements must keep this order.
                    GroupLink2125Levels.CheckGroup(current);

                    // Level 1 subtracts only slot 2, read through the indexer, while levels 2 to 4
                    // subtract the NCSum of slots 2, 3 and 48. As a result R[3] and R[48] affect
                    // R[4] only from level 2 up.
                    if (current > 1)
                    {
                        ((TSingleGroup)GroupLink2125Levels[current]).R[4] =
                            ((TSingleGroup)GroupLink2125Levels[current]).NCSum(new int[] { 0, 1, 49, 51 }) -
                                ((TSingleGroup)GroupLink2125Levels[current]).NCSum(new int[] { 2, 3, 48 });
                    }
                    else
                    {
                        ((TSingleGroup)GroupLink2125Levels[current]).R[4] =
                            ((TSingleGroup)GroupLink2125Levels[current]).NCSum(new int[] { 0, 1, 49, 51 }) -
                                ((TSingleGroup)GroupLink2125Levels[current])[2];
                    }

                    ((TSingleGroup)GroupLink2125Levels[current]).R[7] = ((TSingleGroup)GroupLink2125Levels[current]).Sum(4, 6);

                    ((TSingleGroup)GroupLink2125Levels[current]).R[14] = MathUtil.CFindPos(((TSingleGroup)GroupLink2125Levels[current]).Sum(8, 12) -
                        ((TSingleGroup)GroupLink2125Levels[current]).R[13]);

                    ((TSingleGroup)GroupLink2125Levels[current]).R[15] = ((TSingleGroup)GroupLink2125Levels[current]).R[7] - ((TSingleGroup)GroupLink2125Levels[current]).R[14];

                    ((TSingleGroup)GroupLink2125Levels[current]).R[38] = ((TSingleGroup)GroupLink2125Levels[current]).Sum(16, 37);

                    ((TSingleGroup)GroupLink2125Levels[current]).R[39] = ((TSingleGroup)GroupLink2125Levels[current]).R[15] - ((TSingleGroup)GroupLink2125Levels[current]).R[38];

                    ((TSingleGroup)GroupLink2125Levels[current]).R[41] = MathUtil.CRound(MathUtil.CSafeDivide(((TSingleGroup)GroupLink2125Levels[current]).R[39] * ((TSingleGroup)GroupLink2125Levels[current]).R[40], 100m));

                    ((TSingleGroup)GroupLink2125Levels[current]).R[44] =
                        ((TSingleGroup)GroupLink2125Levels[current]).R[41] +
                        ((TSingleGroup)GroupLink2125Levels[current]).R[50] -
                        ((TSingleGroup)GroupLink2125Levels[current]).R[42] -
                        ((TSingleGroup)GroupLink2125Levels[current]).R[43];
                }

                // checks whether the form has comparatives or not.
                bool hasValues = false;
                // Only R[7], R[14] and R[38] of levels 1 to 4 are tested; level 0 is left out
                // because it was just filled from the current year.
                for (int current = 1; current <= 4; current++)
                {
                    if (((TSingleGroup)GroupLink2125Levels[current]).R[7] != decimal.Zero ||
                        ((TSingleGroup)GroupLink2125Levels[current]).R[14] != decimal.Zero ||
                        ((TSingleGroup)GroupLink2125Levels[current]).R[38] != decimal.Zero)
                    {
                        hasValues = true;
                        // The first nonzero slot settles the flag, so the remaining levels are not
                        // checked.
                        break;
                    }
                }

                // B[0] of level 0 is set to 1 or 0 on every pass, so a flag left by an earlier run
                // is cleared once every earlier level is back to zero.
                if (hasValues)
                    ((TSingleGroup)GroupLink2125Levels[0]).B[0] = (byte)1;
                else
                    ((TSingleGroup)GroupLink2125Levels[0]).B[0] = (byte)0;
            }
        }
        #endregion
        
        #region Public Methods

        /// <summary>
        /// ClientPercentField and SpousePercentField are field indexes into each T5013 row; they
        /// are read per row and passed to every GetT5013Values call. Rows are handled
        /// independently, and a row whose tested amount is zero or negative loses any T1229 link it
        /// had.
        /// </summary>
        public static void TransferT5013toT1229(T12012Client T1Client, TExpandingGroup aT1229Table, int ClientPercentField, int SpousePercentField)
        {
            TSingleGroup groupT5013;
            decimal dDivIncome;
            decimal ODivIncome;

            int inxT5013 = T1Client.T5013Table.GroupCount - 1;
            for (int j = 0; j <= inxT5013; j++)
            {
                groupT5013 = T1Client.T5013Table[j];

                // Both accumulators are reset for each row, so one row's result cannot carry into
                // the next row's test.
                dDivIncome = 0.0m;
                ODivIncome = 0.0m;

                // The array overload receives fields 32, 33, 36, 37 and 38 together, and only its
                // dDivIncome result decides whether the row gets a T1229 link.
                GetT5013Values(groupT5013, new int[] { 32, 33, 36, 37, 38 }, groupT5013[ClientPercentField], groupT5013[SpousePercentField], ref dDivIncome, ref ODivIncome);
                if (dDivIncome > decimal.Zero)
                {
                    // CreateLink can return null, in which case nothing is written for this row.
                    TSingleGroup groupT1229 = T1TaxUtil.CreateLink(groupT5013, aT1229Table);

                    if (groupT1229 != null)
                    {
                        // Each field is then passed on its own through the single-value overload,
                        // reusing dDivIncome and ODivIncome. Each result is stored right after its
                        // call, before the next call replaces it: field 32 goes to slot 0, 36 to
                        // slot 2, 33 to slot 3 and 37 to slot 5.
                        GetT5013Values(groupT5013[32], groupT5013[ClientPercentField], groupT5013[SpousePercentField], ref dDivIncome, ref ODivIncome);
                        groupT1229[0] = dDivIncome;
                        GetT5013Values(groupT5013[36], groupT5013[ClientPercentField], groupT5013[SpousePercentField], ref dDivIncome, ref ODivIncome);
                        groupT1229[2] = dDivIncome;

                        GetT5013Values(groupT5013[33], groupT5013[ClientPercentField], groupT5013[SpousePercentField], ref dDivIncome, ref ODivIncome);
                        groupT1229[3] = dDivIncome;
                        GetT5013Values(groupT5013[37], groupT5013[ClientPercentField], groupT5013[SpousePercentField], ref dDivIncome, ref ODivIncome);
                        groupT1229[5] = dDivIncome;

                        // Field 38 is the only one passed through CFindPos before the split; its
                        // result lands in slot 6.
                        GetT5013Values(MathUtil.CFindPos(groupT5013[38]), groupT5013[ClientPercentField], groupT5013[SpousePercentField], ref dDivIncome, ref ODivIncome);
                        groupT1229[6] = dDivIncome;
                    }
                }
                else
                {
                    // No link is created on this path; an existing one is looked up and removed
                    // only if found, so a row without a link is left as it is.
                    TSingleGroup groupT1229 = groupT5013.FindLinkSingle(aT1229Table);

                    if (groupT1229 != null)
                    {
                        groupT5013.RemoveLink(groupT1229);
                    }
                }
            }
        }
        #endregion
    }
}
