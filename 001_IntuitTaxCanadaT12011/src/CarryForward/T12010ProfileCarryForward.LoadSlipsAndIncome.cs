/*
 * Carries last year's slip and income data into the current-year client. The slip method looks up
 * each prior-year table by name. Only when the slip-descriptions general option is on does it copy
 * identifying strings, flags and selected amounts into the matching current tables, packing the
 * non-empty rows to the front. RL tables and RL10 amounts are handled only when TP1Calc B[2] is
 * positive. T5006 carryovers are derived from prior T5006, T1 and ON428 fields, and each T5013 row
 * goes to TransferT5013Info with an optional linked RL15 row. The income method copies fixed field
 * pairs from prior T1212, T2017, T2205 and other-income tables, and totals spouse RRSP rows into
 * T2205.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Reads every prior-year group from LastYear and writes into T1Client's tables and single
        /// groups; it does nothing to the current return unless the general options exist and the
        /// slip-descriptions checkbox is set.
        /// </summary>
        public static void CalcCarryForward_LoadSlipInformation(Intuit.Tax.Canada.T12011.Client.T12011Client T1Client, IGPClient LastYear)
        {
            int ICounter;
            int ICounter2;
            int ICounter3;
            int ICounter4;
            int ICounter5;
            int ICounter6;
            int ICounter8;
            int ICounter9;
            TSingleGroup Note;
            TSingleGroup Note2;
            TSingleGroup Note3;
            TSingleGroup Note4;
            TSingleGroup Note5;
            TSingleGroup Note6;
            TSingleGroup Note7;
            ISingleGroup common;
            ISingleGroup common2;
            ISingleGroup common3;
            ISingleGroup common4;
            ISingleGroup common5;
            ISingleGroup common6;
            ISingleGroup common7;
            ISingleGroup common8;
            ISingleGroup common10;
            decimal flaggedSharesTotal;
            // All groups are fetched before the option check, so these lookups run even when
            // nothing is copied afterwards.
            IExpandingGroup expandingGroup = (IExpandingGroup)LastYear.GetGroup("T2202ATable");
            IExpandingGroup expandingGroup2 = (IExpandingGroup)LastYear.GetGroup("T4Table");
            IExpandingGroup expandingGroup3 = (IExpandingGroup)LastYear.GetGroup("T4APTable");
            IExpandingGroup expandingGroup4 = (IExpandingGroup)LastYear.GetGroup("T4ARCATable");
            IExpandingGroup expandingGroup5 = (IExpandingGroup)LastYear.GetGroup("T4ETable");
            IExpandingGroup expandingGroup6 = (IExpandingGroup)LastYear.GetGroup("T101Table");
            IExpandingGroup expandingGroup7 = (IExpandingGroup)LastYear.GetGroup("T5007Table");
            ISingleGroup singleGroup = (ISingleGroup)LastYear.GetGroup("TP1Calc");
            IExpandingGroup expandingGroup8 = (IExpandingGroup)LastYear.GetGroup("RL7Table");
            ISingleGroup singleGroup2 = (ISingleGroup)LastYear.GetGroup("RL17");
            IExpandingGroup expandingGroup9 = (IExpandingGroup)LastYear.GetGroup("RL22Table");
            IExpandingGroup expandingGroup10 = (IExpandingGroup)LastYear.GetGroup("RL23Table");
            ISingleGroup singleGroup3 = (ISingleGroup)LastYear.GetGroup("RL23");
            IExpandingGroup expandingGroup11 = (IExpandingGroup)LastYear.GetGroup("T4ATable");
            IExpandingGroup expandingGroup12 = (IExpandingGroup)LastYear.GetGroup("T4PSTable");
            IExpandingGroup expandingGroup13 = (IExpandingGroup)LastYear.GetGroup("T4RIFTable");
            IExpandingGroup expandingGroup14 = (IExpandingGroup)LastYear.GetGroup("T4RSPTable");
            IExpandingGroup expandingGroup15 = (IExpandingGroup)LastYear.GetGroup("T5Table");
            ISingleGroup singleGroup4 = (ISingleGroup)LastYear.GetGroup("T5006");
            ISingleGroup singleGroup5 = (ISingleGroup)LastYear.GetGroup("T1");
            IExpandingGroup expandingGroup16 = (IExpandingGroup)LastYear.GetGroup("T5006SharesTable");
            ISingleGroup ON428 = (ISingleGroup)LastYear.GetGroup("ON428");
            ISingleGroup singleGroup6 = (ISingleGroup)LastYear.GetGroup("RL10");
            IExpandingGroup expandingGroup17 = (IExpandingGroup)LastYear.GetGroup("T5008Table");
            IExpandingGroup expandingGroup18 = (IExpandingGroup)LastYear.GetGroup("ForeignTable");
            IExpandingGroup expandingGroup19 = (IExpandingGroup)LastYear.GetGroup("T5013Table");
            IExpandingGroup expandingGroup20 = (IExpandingGroup)LastYear.GetGroup("RL15Table");
            // GlobalOptions is tested first, so Get_GeneralOptionCheckBox is only reached when
            // options are present.
            if ((T1Client.GPFormSet.GlobalOptions != null) && T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.SlipDescriptionsKey))
            {
                // These tables go through CopySlips with a trailing 0, while T101 uses
                // CopyExpandableTable with columns 0 and 1 in its second index array.
                T1TaxUtil.CopySlips(T1Client.T2202ATable, expandingGroup, 0);
                T1TaxUtil.CopySlips(T1Client.T4Table, expandingGroup2, 0);
                T1TaxUtil.CopySlips(T1Client.T4APTable, expandingGroup3, 0);
                T1TaxUtil.CopySlips(T1Client.T4ARCATable, expandingGroup4, 0);
                T1TaxUtil.CopySlips(T1Client.T4ETable, expandingGroup5, 0);
                T1TaxUtil.CopyExpandableTable(T1Client.T101Table, expandingGroup6, new int[0], new[] { 0, 1 }, new int[0]);
                T1TaxUtil.CopySlips(T1Client.T5007Table, expandingGroup7, 0);
                // T3 slips are handled by a separate helper that receives the whole prior-year
                // client rather than a single table.
                CalcCarryForward_LoadSlipInformation_CopyT3Slips(T1Client, LastYear);
                // TP1Calc B[2] gates every RL table here and the RL10 amounts further down.
                if (singleGroup.B[2] > 0)
                {
                    T1TaxUtil.CopySlips(T1Client.RL7Table, expandingGroup8, 0);
                    T1TaxUtil.CopyStrings(T1Client.RL17, singleGroup2, new[] { 0 });
                    T1TaxUtil.CopySlips(T1Client.RL22Table, expandingGroup9, 0);
                    T1TaxUtil.CopyExpandableTable(T1Client.RL23Table, expandingGroup10, new[] { 0 }, new[] { 0 }, new int[0]);
                    T1TaxUtil.CopyStrings(T1Client.RL23, singleGroup3, new[] { 0 });
                }
                // ICounter walks every source row, but ICounter2 only advances on non-empty rows,
                // which packs the kept rows. For example, source rows 0 empty, 1 filled and 2
                // filled land in destination rows 0 and 1. CheckGroup is called with the
                // destination index before that row is indexed.
                ICounter2 = 0;
                // The loop bound is inclusive, so it is GroupCount − 1. An empty table gives −1
                // and the body never runs.
                ICounter5 = expandingGroup11.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common = expandingGroup11.Group(ICounter);
                    // A row counts as empty or not by the IsEmptyIncludes test with string column
                    // 0 as its only listed index. The same test is used for every packed table
                    // below.
                    if (!common.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.T4ATable.CheckGroup(ICounter2);
                        Note = T1Client.T4ATable[ICounter2];
                        Note.S[0] = common.S[0];
                        // The flag is only ever set to 1 here. A source value of 0 or anything
                        // else leaves whatever the destination already holds.
                        if (common.B[0] == 1)
                        {
                            Note.B[0] = 1;
                        }
                        ICounter2++;
                    }
                    ICounter++;
                }
                ICounter3 = 0;
                ICounter5 = expandingGroup12.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common2 = expandingGroup12.Group(ICounter);
                    if (!common2.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.T4PSTable.CheckGroup(ICounter3);
                        // T4PS rows carry only strings 0 and 1, with no flags or amounts.
                        T1TaxUtil.CopyStrings(T1Client.T4PSTable[ICounter3], common2, new[] { 0, 1 });
                        ICounter3++;
                    }
                    ICounter++;
                }
                ICounter8 = 0;
                ICounter5 = expandingGroup13.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common3 = expandingGroup13.Group(ICounter);
                    if (!common3.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.T4RIFTable.CheckGroup(ICounter8);
                        Note2 = T1Client.T4RIFTable[ICounter8];
                        Note2.S[0] = common3.S[0];
                        // T4RIF copies three flags, each independently and only when the source
                        // value is 1.
                        if (common3.B[0] == 1)
                        {
                            Note2.B[0] = 1;
                        }
                        if (common3.B[1] == 1)
                        {
                            Note2.B[1] = 1;
                        }
                        if (common3.B[2] == 1)
                        {
                            Note2.B[2] = 1;
                        }
                        ICounter8++;
                    }
                    ICounter++;
                }
                ICounter9 = 0;
                ICounter5 = expandingGroup14.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common4 = expandingGroup14.Group(ICounter);
                    if (!common4.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.T4RSPTable.CheckGroup(ICounter9);
                        Note3 = T1Client.T4RSPTable[ICounter9];
                        Note3.S[0] = common4.S[0];
                        // T4RSP follows the same one-way flag rule for its two flags.
                        if (common4.B[0] == 1)
                        {
                            Note3.B[0] = 1;
                        }
                        if (common4.B[1] == 1)
                        {
                            Note3.B[1] = 1;
                        }
                        ICounter9++;
                    }
                    ICounter++;
                }
                ICounter4 = 0;
                ICounter5 = expandingGroup15.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common5 = expandingGroup15.Group(ICounter);
                    if (!common5.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.T5Table.CheckGroup(ICounter4);
                        Note4 = T1Client.T5Table[ICounter4];
                        // T5 rows copy strings 0 and 1 and real 1 unconditionally. Real 0 goes
                        // through RealCopyIfOverridden.
                        T1TaxUtil.CopyStrings(Note4, common5, new[] { 0, 1 });
                        T1TaxUtil.CopyReals((ISingleGroup)Note4, common5, new[] { 1 });
                        T1TaxUtil.RealCopyIfOverridden(Note4, common5, new[] { 0 });
                        if (common5.B[0] == 1)
                        {
                            Note4.B[0] = 1;
                        }
                        // Unlike B[0], B[1] carries any non-zero source value, not just 1.
                        if (common5.B[1] != 0)
                        {
                            Note4.B[1] = common5.B[1];
                        }
                        ICounter4++;
                    }
                    ICounter++;
                }
                // Amounts from the prior-year T5006 at 37 and 39 go into current fields 27 and
                // 40; the first is floored at zero.
                T1Client.T5006[27] = MathUtil.CFindPos(singleGroup4[37]);
                T1Client.T5006[40] = singleGroup4[39];
                // Which T5006 credit carryovers apply depends on the code in the prior T1's B[6];
                // the listed codes get 38 and zero, and every other code zeroes both.
                switch (singleGroup5.B[6])
                {
                    // Code 5 sums R[3] over the T5006 share rows whose B[1] is 1. For example, a
                    // flagged row of 1000 and an unflagged row of 500 give 1000, which is then
                    // multiplied by ONLSIF.
                    case 5:
                        flaggedSharesTotal = decimal.Zero;
                        for (ICounter = 0; ICounter < expandingGroup16.GroupCount; ICounter++)
                        {
                            if (expandingGroup16.Group(ICounter).B[1] == 1)
                            {
                                flaggedSharesTotal += expandingGroup16.Group(ICounter).R[3];
                            }
                        }
                        flaggedSharesTotal *= T12011Client.TaxConstants.ONLSIF;
                        // ON428[78] / 0.1 scales that amount by ten; for example 77 = 500 and
                        // 78 = 20 give 500 − 200 = 300. The result is floored at zero, capped by
                        // the sum of T5006 22 and 24, then multiplied by ONROIF. CSafeDivide
                        // is used for the division.
                        T1Client.T5006[28] = MathUtil.CFindMin(MathUtil.CFindPos(ON428[77] - MathUtil.CSafeDivide(ON428[78], 0.1M)), singleGroup4.NCSum(new[] { 22, 24 })) * T12011Client.TaxConstants.ONROIF;
                        // Field 30 takes the smallest of three amounts: the ON428 112 × ONLSIF −
                        // 113 figure floored at zero, the flagged-shares total, and T5006 R[3].
                        T1Client.T5006[30] = MathUtil.CFindMinList(new[] { MathUtil.CFindPos((ON428.R[112] * T12011Client.TaxConstants.ONLSIF) - ON428.R[113]), flaggedSharesTotal, singleGroup4.R[3] });
                        break;

                    // These codes take field 28 straight from prior T5006 field 38 with no ON428
                    // arithmetic.
                    case 1:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                    case 10:
                    case 11:
                        T1Client.T5006[28] = singleGroup4[38];
                        T1Client.T5006[30] = decimal.Zero;
                        break;

                    default:
                        T1Client.T5006[28] = decimal.Zero;
                        T1Client.T5006[30] = decimal.Zero;
                        break;
                }
                // RL10 fields 48 and 49 move into current R[20] and R[21] under the same TP1Calc
                // gate as the RL tables.
                if (singleGroup.B[2] > 0)
                {
                    T1Client.RL10.R[20] = singleGroup6[48];
                    T1Client.RL10.R[21] = singleGroup6[49];
                    // Each non-zero field gets its own memo, carrying the T5006 check-allocation
                    // resource string, against that field's index. A zero field gets no memo.
                    if (T1Client.RL10.R[20] != decimal.Zero)
                    {
                        T1Client.RL10.AppendMemo(OFDType.CreateUserDefinedField, 20, T1Client.ResourceStrings[T12011Main.mstT5006CheckAllocation], false);
                    }
                    if (T1Client.RL10.R[21] != decimal.Zero)
                    {
                        T1Client.RL10.AppendMemo(OFDType.CreateUserDefinedField, 21, T1Client.ResourceStrings[T12011Main.mstT5006CheckAllocation], false);
                    }
                }
                // T5008 rows are packed like the earlier tables, using ICounter6 as the
                // destination index.
                ICounter6 = 0;
                ICounter5 = expandingGroup17.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common6 = expandingGroup17.Group(ICounter);
                    if (!common6.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.T5008Table.CheckGroup(ICounter6);
                        Note5 = T1Client.T5008Table[ICounter6];
                        Note5.S[0] = common6.S[0];
                        // Real 8 goes through RealCopyIfOverridden. Field 1 and B[1] are assigned
                        // unconditionally, so a zero source flag clears the destination flag.
                        T1TaxUtil.RealCopyIfOverridden(Note5, common6, new[] { 8 });
                        Note5[1] = common6[1];
                        Note5.B[1] = common6.B[1];
                        ICounter6++;
                    }
                    ICounter++;
                }
                // ICounter8 was last used for T4RIF and is reset to 0 so Foreign rows start at
                // destination row 0.
                ICounter8 = 0;
                ICounter5 = expandingGroup18.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common7 = expandingGroup18.Group(ICounter);
                    if (!common7.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        T1Client.ForeignTable.CheckGroup(ICounter8);
                        // Foreign rows carry strings 0 and 2 only.
                        T1TaxUtil.CopyStrings(T1Client.ForeignTable[ICounter8], common7, new[] { 0, 2 });
                        ICounter8++;
                    }
                    ICounter++;
                }
                // T5013 keeps no destination counter. Each kept row takes a fresh row from
                // GetBlank.
                ICounter5 = expandingGroup19.GroupCount - 1;
                ICounter = 0;
                while (ICounter <= ICounter5)
                {
                    common8 = expandingGroup19.Group(ICounter);
                    // Rows whose B[3] is 1 are skipped as well as empty rows.
                    if ((common8.B[3] != 1) && !common8.IsEmptyIncludes(new int[0], new[] { 0 }, new int[0]))
                    {
                        Note6 = T1Client.T5013Table.GetBlank();
                        // Because of short-circuit evaluation, FindLinkISingle is only called when
                        // TP1Calc B[2] is positive. common10 is assigned inside the condition and
                        // keeps the linked RL15 source row when one is found.
                        if ((singleGroup.B[2] > 0) && !((common10 = common8.FindLinkISingle(expandingGroup20)) == null))
                        {
                            // The new RL15 row is created linked to the new T5013 row, mirroring
                            // the link found in the prior year.
                            Note7 = T1TaxUtil.CreateLink(Note6, T1Client.RL15Table);
                        }
                        else
                        {
                            // Setting common10 to null satisfies definite assignment and passes
                            // null whenever there is no gate or no link, even though a failed
                            // lookup would already have left it null.
                            common10 = null;
                            Note7 = null;
                        }
                        // The final argument repeats the TP1Calc gate so TransferT5013Info can
                        // tell whether RL15 data applies.
                        TransferT5013Info(T1Client, Note6, common8, Note7, common10, singleGroup.B[2] > 0);
                    }
                    ICounter++;
                }
            }
        }

        /// <summary>
        /// Copies prior-year amounts and tables into fixed current-year fields. The spouse's
        /// prior-year client is used only to total RRSP contribution rows.
        /// </summary>
        public static void CalcCarryForward_LoadIncome(T12011Client T1Client, T12011Client T1Spouse, IGPClient LastYear, IGPClient LastYearSpouse, bool Taxpayer)
        {
            ISingleGroup T = (ISingleGroup)LastYear.GetGroup("T1212");
            ISingleGroup T2 = (ISingleGroup)LastYear.GetGroup("T2017");
            ISingleGroup T3 = (ISingleGroup)LastYear.GetGroup("T1SelfEmploy");
            ISingleGroup T4 = (ISingleGroup)LastYear.GetGroup("T1Info");
            ISingleGroup T5 = (ISingleGroup)LastYear.GetGroup("T2205");
            IExpandingGroup ET = (IExpandingGroup)LastYear.GetGroup("T1OtherIncOtherEmploymentIncome");
            IExpandingGroup ET2 = (IExpandingGroup)LastYear.GetGroup("T1OtherIncOtherPensions");
            IExpandingGroup ET3 = (IExpandingGroup)LastYear.GetGroup("T1OtherIncOtherIncome");
            IExpandingGroup RRSP = null;
            // RRSP stays null when there is no prior-year spouse client, which later forces the
            // contribution total to zero.
            if ((LastYearSpouse != null))
                RRSP = (IExpandingGroup)LastYearSpouse.GetGroup("T1RRSPContributionTable");
            // Destination and source indices differ for each form, for example current T2017 field
            // 7 takes prior field 11.
            T1Client.T1212[1] = T[5];
            T1Client.T2017[1] = T2[5];
            T1Client.T2017[7] = T2[11];
            T1Client.T2017[13] = T2[16];
            T1Client.T2017[18] = T2[22];
            T1Client.T2017[25] = T2[30];
            T1Client.T2017[71] = T2[66];
            T1Client.T2017[73] = T2[70];
            T1Client.T1SelfEmploy.B[0] = T3.B[0];
            // Each of the three other-income tables is copied whole with the same index-array
            // pattern, column 0 in the second array.
            T1TaxUtil.CopyExpandableTable(T1Client.T1OtherIncOtherEmploymentIncome, ET, new int[0], new[] { 0 }, new int[0]);
            T1TaxUtil.CopyExpandableTable(T1Client.T1OtherIncOtherPensions, ET2, new int[0], new[] { 0 }, new int[0]);
            T1TaxUtil.CopyExpandableTable(T1Client.T1OtherIncOtherIncome, ET3, new int[0], new[] { 0 }, new int[0]);
            decimal cp = decimal.Zero;
            // The spouse total is built only when a current spouse client exists, the spouse table
            // was found and T1Info B[10] is 1 or 2.
            if ((T1Spouse != null) && (RRSP != null) && T12011Client.IsByteInArray(T4.B[10], new byte[] {1, 2}))
            {
                for(int i = 0; i < RRSP.GroupCount; i++)
                {
                    // Only rows with B[0] equal to 5 contribute. For example, rows with R[1] of
                    // 2000 and 3000 and codes 5 and 1 give 2000.
                    if (RRSP.Group(i).B[0] == 5)
                        cp += RRSP.Group(i).R[1];
                }
            }
            // This is written even when the condition fails, so field 24 is always replaced, with
            // zero in that case.
            T1Client.T2205[24] = cp;
            // Field 26 takes the combined prior fields 24 and 25. For example, 400 and 600 give
            // 1000.
            T1Client.T2205[26] = T5[25] + T5[24];
            T1Client.T2205[27] = T5[26];
            // For example, prior fields 5, 8 and 19 of 1000, 200 and 300 with field 27 at 1600
            // give 1500 − 1600 = −100, which is floored to 0.
            T1Client.T2205[5] = MathUtil.CFindPos(T5.NCSum(new[] {5, 8, 19}) - T5[27]);    
        }
    }
}
