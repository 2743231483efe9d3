/*
 * Runs the part 1 medical-expense and transit-pass calculations for a client and an optional
 * spouse, and checks which fields of a T4 slip are in use. Both spouse routines first pick as
 * source o the return whose groups carry the e1_Update change flag, and take the other return as
 * n, so values flow out from the side just edited. CalcMedicalExpensesPart1 relinks the three
 * other-dependant rows to the dependant table and mirrors the claim choices. It then totals o's
 * expense tables, copies groups and totals to n and settles the percentage split, and only then
 * recomputes n's claims. DoT4Other works on one slip alone and keeps field 1 apart from fields 24
 * and 31 to 33.
 */
using System;


using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Client;
using ProFileTL.Support;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;



namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client: T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
        #region Shared
        /// <summary>
        /// Relinks each of the three other-dependant medical rows to an entry in T1DependantTable
        /// by name, and mirrors each new link on the spouse's row with the same index. It then
        /// fills real field 1 of each row from the dependant, or zeroes it and raises an audit.
        /// T1Spouse may be null, and then only the client's tables are touched.
        /// </summary>
        public static void CalcMedicalExpensesPart1_RollUpOtherDependants(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Rows 0 to 2 are read by index below, so both returns are checked up to group 2
            // first.
            T1Client.T1MedicalTableDependantsOther.CheckGroup(2);
            if (T1Spouse != null) T1Spouse.T1MedicalTableDependantsOther.CheckGroup(2);
            for (int i = 0; i <= 2; i++)
            {
                TSingleGroup Dependant = T1Client.T1MedicalTableDependantsOther[i];
                // this sections finds the link for this slip, if exists then if thte slip was altered the link is removed
                TSingleGroup d = Dependant.FindLinkSingle(T1Client.T1DependantTable);
                if (d != null)
                {
                    // A link stays only while the typed name still matches the dependant's two
                    // name parts, ignoring case. For example, "jane doe" matches "Jane" and "Doe",
                    // and with an empty second part "Jane " trims to "Jane". A mismatch drops the
                    // links on both returns and searches again by name.
                    if (Dependant.S[0].ToLower().CompareTo((d.S[1] + " " + d.S[2]).Trim().ToLower()) != 0)
                    {
                        Dependant.RemoveLink(T1Client.T1DependantTable);
                        if (T1Spouse != null) T1Spouse.T1MedicalTableDependantsOther[i].RemoveLink(T1Spouse.T1DependantTable);
                        d = CalcMedicalExpensesPart1_FindLinkToDependant(T1Client, Dependant);
                        // The spouse link is taken from the spouse's dependant slip with the same
                        // SlipNo as the match on the client side, so the two dependant tables are
                        // expected to share slip numbering.
                        if (d != null && T1Spouse != null) T1Spouse.T1DependantTable[(int)d.SlipNo].AddLink(T1Spouse.T1MedicalTableDependantsOther[i]);
                    }
                }
                else
                {
                    // A blank name row is never searched, so it ends with field 1 zeroed and no
                    // audit.
                    if (!string.IsNullOrEmpty(Dependant.S[0]))
                    {
                        d = CalcMedicalExpensesPart1_FindLinkToDependant(T1Client, Dependant);
                    }
                    if (d != null && T1Spouse != null) T1Spouse.T1DependantTable[(int)d.SlipNo].AddLink(T1Spouse.T1MedicalTableDependantsOther[i]);
                }
                if (d != null)
                {
                    // When the check returns true, the row's amount is cleared and the
                    // child-under-18 audit is raised instead of copying the dependant's field 2.
                    if (!ValidDependantForLine330Medical(d, TaxConstants.EndOfTaxYear))
                    {
                        Dependant[1] = d[2];
                    }
                    else
                    {
                        Dependant[1] = decimal.Zero;
                        T1Client.AddAudit2(T12011Main.adT1MedicalChildUnder18, Dependant);
                    }
                }
                else
                {
                    Dependant[1] = decimal.Zero;
                    if (!string.IsNullOrEmpty(Dependant.S[0]))
                    {
                        T1Client.AddAudit2(T12011Main.adT1MedicalNoDependant, Dependant);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when byte 1 of the dependant is 1 or 2 and UnderAge, given the
        /// year-end value, real field 1 and 18, also holds. Either condition failing gives false.
        /// </summary>
        public static bool ValidDependantForLine330Medical(TSingleGroup Dependeant, decimal EndOfTaxYear)
        {
            return (IsByteInArray(Dependeant.B[1], new byte[] { 1, 2 }) && Intuit.Tax.ProfileSupport.Util.MathUtil.UnderAge(EndOfTaxYear, Dependeant[1], 18));
        }

        /// <summary>
        /// Shares byte 6 between the two groups. When it is 1, each of booleans 0 to 3 on UnChanged
        /// is set to the complement of Changed: e0 gives e1, e1 gives e0, and e2 gives e2.
        /// </summary>
        public static void CalcMedicalExpensesPart1_SyncUpClaimFlag(TSingleGroup Changed, TSingleGroup UnChanged, bool Optimize)
        {
            // Sync up the client & spouse medical expense flags
            T1TaxUtil.SpouseShare2Bytes(Changed, 6, UnChanged, 6);
            if (Changed.B[6] == 1)
            {
                for (int j = 0; j <= 3; j++)
                {
                    // A boolean is mirrored when Optimize is set, when Changed's own flag j was
                    // just updated, or when both sides hold the same value. An equal pair such as
                    // e0 and e0 is therefore split into e0 and e1.
                    if (Optimize || (Changed.BF[j] & TC.e1_Update) == TC.e1_Update || Changed.PeekB(j) == UnChanged.PeekB(j))
                    {
                        // Each branch writes only when UnChanged does not already hold the target
                        // value.
                        if (Changed.PeekB(j) == TC.e0 && UnChanged.PeekB(j) != TC.e1)
                        {
                            StructUtil.InitializeBooleans(TC.e1, StructUtil.ValueRef(UnChanged, j));
                        }
                        else if (Changed.PeekB(j) == TC.e1 && UnChanged.PeekB(j) != TC.e0)
                        {
                            StructUtil.InitializeBooleans(TC.e0, StructUtil.ValueRef(UnChanged, j));
                        }
                        else if (Changed.PeekB(j) == TC.e2 && UnChanged.PeekB(j) != TC.e2)
                        {
                            StructUtil.InitializeBooleans(TC.e2, StructUtil.ValueRef(UnChanged, j));
                        }
                    }
                }
            }
        }
        #endregion

        #region Medical Calc
        /// <summary>
        /// Order matters here. o's claims are computed before its groups and totals are shared, and
        /// n's claims are computed after the sharing and the split in field 22, so n works from o's
        /// values.
        /// </summary>
        private static void CalcMedicalExpensesPart1(T12011Client T1Client, T12011Client T1Spouse)
        {
            T12011Client o, n;
            // The spouse becomes the source only if any of its six medical groups carries
            // e1_Update. Otherwise the client is the source, and n is null when there is no
            // spouse.
            if (T1Spouse != null && ((T1Spouse.T1MedicalExpenses.Changes & TC.e1_Update) != 0 || (T1Spouse.T1MedicalTableDependants.Changes & TC.e1_Update) != 0 || (T1Spouse.T1MedicalTableDependantsOther.Changes & TC.e1_Update) != 0 || (T1Spouse.T1MedicalTableOtherDependant1st.Changes & TC.e1_Update) != 0 || (T1Spouse.T1MedicalTableOtherDependant2nd.Changes & TC.e1_Update) != 0 || (T1Spouse.T1MedicalTableOtherDependant3rd.Changes & TC.e1_Update) != 0))
            {
                o = T1Spouse;
                n = T1Client;
            }
            else
            {
                o = T1Client;
                n = T1Spouse;
            }
            CalcMedicalExpensesPart1_RollUpOtherDependants(o, n);
            if (T1Spouse != null)
            {
                // The mirroring is forced for every boolean when o's byte 6 is e0.
                CalcMedicalExpensesPart1_SyncUpClaimFlag(o.T1MedicalExpenses, n.T1MedicalExpenses, o.T1MedicalExpenses.PeekB(6) == TC.e0);
            }
            else
            {
                // With no spouse to share with, byte 6 is forced to e1.
                if (o.T1MedicalExpenses.PeekB(6) != TC.e1)
                {
                    StructUtil.InitializeBooleans(TC.e1, StructUtil.ValueRef(o.T1MedicalExpenses, 6));
                }
            }

            // Ensure there are blank lines
            o.T1MedicalTableDependants.AddBlankLine(new int[] { TC.e0, TC.e1 }, new int[] { TC.e0, TC.e1, TC.e2 }, new int[] { 0 });
            o.T1MedicalTableOtherDependant1st.AddBlankLine(new int[] { TC.e0, TC.e1, TC.e2 }, new int[] { TC.e0, TC.e1 }, new int[] { 0 });
            o.T1MedicalTableOtherDependant2nd.AddBlankLine(new int[] { TC.e0, TC.e1, TC.e2 }, new int[] { TC.e0, TC.e1 }, new int[] { 0 });
            o.T1MedicalTableOtherDependant3rd.AddBlankLine(new int[] { TC.e0, TC.e1, TC.e2 }, new int[] { TC.e0, TC.e1 }, new int[] { 0 });

            // Show other dependant tables
            CalcMedicalExpensesPart1_ShowOtherDependantTables(o, n);

            // Expenses claimed for individtual
            CalcMedicalExpensesPart1_MedicalClaim(o, o.T1MedicalTableDependants, o.T1MedicalExpenses, 0);

            CalcMedicalExpensesPart1_MedicalClaim(o, o.T1MedicalTableOtherDependant1st, o.T1MedicalExpenses, 1);
            CalcMedicalExpensesPart1_MedicalClaim(o, o.T1MedicalTableOtherDependant2nd, o.T1MedicalExpenses, 2);
            CalcMedicalExpensesPart1_MedicalClaim(o, o.T1MedicalTableOtherDependant3rd, o.T1MedicalExpenses, 3);

            if (T1Spouse != null)
            {
                StructUtil.Share2ExpandingGroupsAndFlags(o.T1MedicalTableDependants, n.T1MedicalTableDependants);
                // The sum of column 2 of each expense table goes into fields 0, 9, 13 and 17 of
                // the medical group, once per table, through Spouse2Values.
                StructUtil.Spouse2Values(o.T1MedicalExpenses, n.T1MedicalExpenses, 0, o.T1MedicalTableDependants.SumSlips(2));
                 
                // The other-dependant rows are shared with their own index lists, unlike the four
                // expense tables above.
                StructUtil.Share2ExpandingGroupsAndFlags(o.T1MedicalTableDependantsOther, n.T1MedicalTableDependantsOther, new int[] { 1 }, new int[] { 0 }, new int[] { });

                StructUtil.Share2ExpandingGroupsAndFlags(o.T1MedicalTableOtherDependant1st, n.T1MedicalTableOtherDependant1st);
                StructUtil.Spouse2Values(o.T1MedicalExpenses, n.T1MedicalExpenses, 9, o.T1MedicalTableOtherDependant1st.SumSlips(2));
                StructUtil.Share2ExpandingGroupsAndFlags(o.T1MedicalTableOtherDependant2nd, n.T1MedicalTableOtherDependant2nd);
                StructUtil.Spouse2Values(o.T1MedicalExpenses, n.T1MedicalExpenses, 13, o.T1MedicalTableOtherDependant2nd.SumSlips(2));
                StructUtil.Share2ExpandingGroupsAndFlags(o.T1MedicalTableOtherDependant3rd, n.T1MedicalTableOtherDependant3rd);
                StructUtil.Spouse2Values(o.T1MedicalExpenses, n.T1MedicalExpenses, 17, o.T1MedicalTableOtherDependant3rd.SumSlips(2));

                // Fields 1 to 3 on one return pair with fields 4 to 6 on the other in both
                // directions, so each spouse's values sit in the opposite columns of the partner's
                // group.
                T1TaxUtil.SpouseShare2Values(
                    o.T1MedicalExpenses, 1,
                    n.T1MedicalExpenses, 4
                );
                T1TaxUtil.SpouseShare2Values(
                    o.T1MedicalExpenses, 2,
                    n.T1MedicalExpenses, 5
                );
                T1TaxUtil.SpouseShare2Values(
                    o.T1MedicalExpenses, 3,
                    n.T1MedicalExpenses, 6
                );
                T1TaxUtil.SpouseShare2Values(
                    o.T1MedicalExpenses, 4,
                    n.T1MedicalExpenses, 1
                );
                T1TaxUtil.SpouseShare2Values(
                    o.T1MedicalExpenses, 5,
                    n.T1MedicalExpenses, 2
                );
                T1TaxUtil.SpouseShare2Values(
                    o.T1MedicalExpenses, 6,
                    n.T1MedicalExpenses, 3
                );
                if (o.T1MedicalExpenses.B[6] == 1)
                {
                    // With choice e2, field 22 holds o's percentage and n gets the remainder. If
                    // both are 0, o gets 100 and n gets 0, and if o holds 60, n is set to 40. n's
                    // choice is also forced to e2.
                    if (o.T1MedicalExpenses.B[0] == TC.e2)
                    {
                        if (o.T1MedicalExpenses.PeekR(22) == 0 && n.T1MedicalExpenses.PeekR(22) == 0) o.T1MedicalExpenses[22] = 100;
                        if (n.T1MedicalExpenses.PeekR(22) != 100 - o.T1MedicalExpenses[22]) n.T1MedicalExpenses[22] = 100 - o.T1MedicalExpenses[22];
                        if (n.T1MedicalExpenses.B[0] != TC.e2)
                        {
                            n.T1MedicalExpenses.B[0] = TC.e2;
                        }
                    }
                    else if (o.T1MedicalExpenses.B[0] == TC.e0)
                    {
                        // Choice e0 on o gives n choice e1, with o holding 100 and n holding 0.
                        n.T1MedicalExpenses.B[0] = TC.e1;
                        n.T1MedicalExpenses[22] = 0;
                        o.T1MedicalExpenses[22] = 100;
                    }
                    else if (o.T1MedicalExpenses.B[0] == TC.e1)
                    {
                        // Under choice e1 only o's field 22 is zeroed here, and n's choice and
                        // percentage are left as they are.
                        o.T1MedicalExpenses[22] = 0;
                    }
                }

                // n's claims are rebuilt from the tables and fields just shared from o.
                CalcMedicalExpensesPart1_MedicalClaim(n, n.T1MedicalTableDependants, n.T1MedicalExpenses, 0);

                CalcMedicalExpensesPart1_MedicalClaim(n, n.T1MedicalTableOtherDependant1st, n.T1MedicalExpenses, 1);
                CalcMedicalExpensesPart1_MedicalClaim(n, n.T1MedicalTableOtherDependant2nd, n.T1MedicalExpenses, 2);
                CalcMedicalExpensesPart1_MedicalClaim(n, n.T1MedicalTableOtherDependant3rd, n.T1MedicalExpenses, 3);
            }
            else
            {
                // On a single return, choice e2 with an empty field 22 defaults to 100.
                if (o.T1MedicalExpenses.B[0] == TC.e2 && o.T1MedicalExpenses.PeekR(22) == 0) o.T1MedicalExpenses[22] = 100;
                o.T1MedicalExpenses[0] = o.T1MedicalTableDependants.SumSlips(2);
                // Each other-dependant total is kept only while its matching row 0, 1 or 2 is
                // still linked to a dependant. Otherwise it is zeroed, so expenses typed for an
                // unmatched name do not count.
                if (o.T1MedicalTableDependantsOther[0].FindLinkSingle(o.T1DependantTable) != null)
                {
                    o.T1MedicalExpenses[9] = o.T1MedicalTableOtherDependant1st.SumSlips(2);
                }
                else
                {
                    o.T1MedicalExpenses[9] = decimal.Zero;
                }
                if (o.T1MedicalTableDependantsOther[1].FindLinkSingle(o.T1DependantTable) != null)
                {
                    o.T1MedicalExpenses[13] = o.T1MedicalTableOtherDependant2nd.SumSlips(2);
                }
                else
                {
                    o.T1MedicalExpenses[13] = decimal.Zero;
                }
                if (o.T1MedicalTableDependantsOther[2].FindLinkSingle(o.T1DependantTable) != null)
                {
                    o.T1MedicalExpenses[17] = o.T1MedicalTableOtherDependant3rd.SumSlips(2);
                }
                else
                {
                    o.T1MedicalExpenses[17] = decimal.Zero;
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses fWrongPeriod on the slip's real fields so that field 1 and the group of fields 24
        /// and 31 to 33 are not used together. Among 31 to 33, only one positive entry is left
        /// unflagged.
        /// </summary>
        public static void DoT4Other(TSingleGroup T4Slip)
        {
            // A positive field 1 wins. Its flag is cleared, the flag is set on fields 24 and 31 to
            // 33, and their values are cleared.
            if (T4Slip.PeekR(1) > 0)
            {
                T4Slip.AndOrRF(1, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                T4Slip.AndOrRF(24, ~(FieldFlags)0, FieldFlags.fWrongPeriod);
                T4Slip.AndOrRFList(new int[] { 31, 32, 33 }, ~(FieldFlags)0, FieldFlags.fWrongPeriod);
                T4Slip.ClearReals(new int[] { 24, 31, 32, 33 });
            }
            else
            {
                // When field 1 is not positive but NCSum over fields 24 and 31 to 33 is positive,
                // field 1 is flagged and zeroed and field 24 is unflagged.
                if (T4Slip.NCSum(new int[] { 24, 31, 32, 33 }) > 0)
                {
                    T4Slip.AndOrRF(1, ~(FieldFlags)0, FieldFlags.fWrongPeriod);
                    T4Slip[1] = 0.0M;
                    T4Slip.AndOrRF(24, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                    // The field among 31 to 33 whose e1_Update flag is set decides, checked in the
                    // order 31 then 32, with 33 as the fallback. If it is positive, the other two
                    // are flagged; otherwise their flags are cleared.
                    if ((T4Slip.RF[31] & TC.e1_Update) == TC.e1_Update)
                    {
                        if (T4Slip[31] > 0)
                        {
                            T4Slip.AndOrRFList(new int[] { 32, 33 }, ~(FieldFlags)0, FieldFlags.fWrongPeriod);
                        }
                        else
                        {
                            T4Slip.AndOrRFList(new int[] { 32, 33 }, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                        }
                    }
                    else if ((T4Slip.RF[32] & TC.e1_Update) == TC.e1_Update)
                    {
                        if (T4Slip[32] > 0)
                        {
                            T4Slip.AndOrRFList(new int[] { 31, 33 }, ~(FieldFlags)0, FieldFlags.fWrongPeriod);
                        }
                        else
                        {
                            T4Slip.AndOrRFList(new int[] { 31, 33 }, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                        }
                    }
                    else
                    {
                        if (T4Slip[33] > 0)
                        {
                            T4Slip.AndOrRFList(new int[] { 31, 32 }, ~(FieldFlags)0, FieldFlags.fWrongPeriod);
                        }
                        else
                        {
                            T4Slip.AndOrRFList(new int[] { 31, 32 }, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                        }
                    }
                }
                else
                {
                    // Nothing is entered in any of the five fields, so every flag is cleared.
                    T4Slip.AndOrRF(1, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                    T4Slip.AndOrRF(24, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                    T4Slip.AndOrRFList(new int[] { 31, 32, 33 }, ~FieldFlags.fWrongPeriod, (FieldFlags)0);
                }
            }
        }

        #region Transit Pass
        /// <summary>
        /// Shares transit-pass fields between the spouses and then recalculates each return with
        /// the other as partner. With no spouse, only the single return is recalculated.
        /// </summary>
        private static void ShareTransitPasses(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
        {
            T12011Client o, n;
            if (T1Spouse != null && (T1Spouse.T1OtherCredits.Changes & TC.e1_Update) != 0)
            {
                o = T1Spouse;
                n = T1Client;
            }
            else
            {
                o = T1Client;
                n = T1Spouse;
            }
            if (n != null)
            {
                CalcDebug.SetDebug(o, n, false);
                // n's percentage in field 87 is derived as CFindMin of 100 minus o's value, and
                // 100. For example, o at 30 gives n 70. Debug is turned off around this write and
                // turned back on only when Recurse is true.
                n.T1OtherCredits[87] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(100 - o.T1OtherCredits[87], 100);
                if (Recurse) CalcDebug.SetDebug(o, n, true);
            }
            if (n != null)
            {
                StructUtil.Share2Values(o.T1OtherCredits, 84, n.T1OtherCredits, 84);
                StructUtil.Share2Values(o.T1OtherCredits, 85, n.T1OtherCredits, 85);
            }
            // The source return is recalculated first, then the other one with the source as its
            // partner.
            ShareTransitPasses_CalcTransit(o, n);
            if (n != null) ShareTransitPasses_CalcTransit(n, o);
        }
        #endregion Transit Pass
    }
}
