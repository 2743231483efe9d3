/*
 * Fills two output forms from the client's T777 data and small row-summing helpers, all within
 * T12012Client. CalcTP1TotalIncome_CalcTP752 copies identity and T777Details amounts into TP752,
 * picks one of three proration cases by TP752.B[4], links TP752 to a T2200 copy and copies that
 * copy's fields. CalcTP1TotalIncome_CalcNewTP59 builds TP59n from T777Details, the TP59Auto copies
 * and their CCA rows, rebuilds the TP59CCAClass10 and TP59CCAClass101 link groups, and writes its
 * result into TP1OtherDed. That last method reads TP1, TP1OtherDed and TP784, so those must hold
 * their values before it runs.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Sums R[1] and R[2] of every row whose S[0] matches either the English or the French
        /// label. Case is ignored, so "FUEL" matches "fuel". Example: rows ("Fuel", 10, 5) and
        /// ("carburant", 3, 2) with labels "fuel"/"Carburant" give 20. Rows matching neither label
        /// add nothing, and an empty table returns 0. A null label throws on ToLower.
        /// </summary>
        public static decimal FindHSTandNonEligibleExpense(string English, string French, TExpandingGroup Table)
        {
            decimal result = 0;
            for (int i = 0; i < Table.GroupCount; i++)
            {
                if ((English.ToLower().CompareTo(Table[i].S[0].ToLower()) == 0) ||
                    (French.ToLower().CompareTo(Table[i].S[0].ToLower()) == 0))

                    result += Table[i].R[1] + Table[i].R[2];
            }
            return result;
        }

        /// <summary>
        /// Adds CFindPos(src[1] - src[3]) over every slip whose field 4 is positive. Slips with
        /// field 4 at zero or below are skipped. An empty group returns 0.
        /// </summary>
        public static decimal CalcTP1TotalIncome_SocialAssistance( TExpandingGroup SourceGroup)
        {
            decimal TotalSocialAssistantPayments = 0M;

            // Walking the slips backwards has no effect on the total, since the loop only adds.
            for (Int32 SlipSub = SourceGroup.GroupCount - 1; SlipSub >= 0; SlipSub--)
            {

                TSingleGroup src = SourceGroup[SlipSub];
                if (src[4] > 0M)
                {
                    TotalSocialAssistantPayments = TotalSocialAssistantPayments + MathUtil.CFindPos(src[1] - src[3]);
                }
            }
            return TotalSocialAssistantPayments;
        }

        /// <summary>
        /// Fills TP752 from T1Info and T777Details and computes its amounts. It then makes sure
        /// TP752 is linked to a suitable T2200 copy and pulls that copy's strings, booleans and
        /// amounts. Fields are computed in numeric dependency order, so moving a line ahead of the
        /// fields it reads would use stale values.
        /// </summary>
        public static void CalcTP1TotalIncome_CalcTP752(T12012Client T1Client)
        {

            // Header values: tax year and three T1Info strings, in the order S[4], S[3], S[1].
            T1Client.TP752[0] = TaxConstants.TaxYear;
            T1Client.TP752.S[0] = T1Client.T1Info.S[4];
            T1Client.TP752.S[1] = T1Client.T1Info.S[3];
            T1Client.TP752.S[2] = T1Client.T1Info.S[1];

            // Fields 1–6 derive the tool amount: 3 takes CFindMin of 1 and 2, 5 is CFindPos of 3
            // less the constant limit in 4, and 6 caps 5 with the claim limit constant.
            T1Client.TP752[1] = T1Client.T777Details[200];
            T1Client.TP752[2] = T1Client.T777Details[201];
            T1Client.TP752[3] = MathUtil.CFindMin(T1Client.TP752[1], T1Client.TP752[2]);
            T1Client.TP752[4] = TaxConstants.TP752EligibleToolLimit;
            T1Client.TP752[5] = MathUtil.CFindPos(T1Client.TP752[3] - T1Client.TP752[4]);
            T1Client.TP752[6] = MathUtil.CFindMin(T1Client.TP752[5], TaxConstants.TP752EligibleToolClaimLimit);
            T1Client.TP752[7] = T1Client.T777Details[11];
            T1Client.TP752[8] = T1Client.T777Details[5];
            T1Client.TP752[9] = T1Client.T777Details[6];
            T1Client.TP752[10] = TaxConstants.TP752EligibleToolExpenseRate;
            // Field 11 is field 9 scaled by the rate in 10 over 100 through CMulDiv, then passed
            // through CDollar.
            T1Client.TP752[11] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[9], T1Client.TP752[10], 100));
            T1Client.TP752[15] = MathUtil.CFindMax(T1Client.TP752[11], TaxConstants.TP752EligibleToolLimitApprenticeMechanic);
            T1Client.TP752[16] = MathUtil.CFindPos(T1Client.TP752[8] - T1Client.TP752[15]);
            // Sum(16, 17) covers fields 16 and 17, so a value entered in 17 joins the computed 16.
            T1Client.TP752[18] = T1Client.TP752.Sum(16, 17);
            T1Client.TP752[19] = MathUtil.CFindMin(T1Client.TP752[7], T1Client.TP752[18]);

            // Field 20 is nonzero only when 7 is below 18. Otherwise it is forced to 0 rather than
            // left with an old value.
            if (T1Client.TP752[7] < T1Client.TP752[18])
            {
                T1Client.TP752[20] = T1Client.TP752[18] - T1Client.TP752[19];
            }
            else
            {
                T1Client.TP752[20] = 0M;
            }
            // NCSum adds the listed T777Details fields; 21 and 22 feed the net result in 24 and
            // 25.
            T1Client.TP752[21] = T1Client.T777Details.NCSum(new Int32[] {16, 114});
            T1Client.TP752[22] = T1Client.T777Details.NCSum(new Int32[] {14, 112});

            // B[4] selects exactly one of three input blocks (26–28, 30–32, 34–36). Each block not
            // chosen is cleared, so the three CMulDiv results below come only from the selected
            // case. A B[4] outside 1–3 clears all nine fields.
            if (T1Client.TP752.B[4] == 1)
            {
                T1Client.TP752[26] = T1Client.TP752[22];
                T1Client.TP752[27] = T1Client.TP752[6];
                T1Client.TP752[28] = T1Client.TP752[1];
            }
            else
            {
                T1Client.TP752.ClearReals(new Int32[] {26, 27, 28});
            }

            if (T1Client.TP752.B[4] == 2)
            {
                T1Client.TP752[30] = T1Client.TP752[22];
                T1Client.TP752[31] = T1Client.TP752[16];
                T1Client.TP752[32] = T1Client.TP752[8];
            }
            else
            {
                T1Client.TP752.ClearReals(new Int32[] {30, 31, 32});
            }

            if (T1Client.TP752.B[4] == 3)
            {
                T1Client.TP752[34] = T1Client.TP752[22];
                // Case 3 combines both tool amounts (6 and 16) over the larger of the two bases in
                // 1 and 8.
                T1Client.TP752[35] = T1Client.TP752.NCSum(new Int32[] {6, 16});
                T1Client.TP752[36] = MathUtil.CFindMax(T1Client.TP752[1], T1Client.TP752[8]);
            }
            else
            {
                T1Client.TP752.ClearReals(new Int32[] {34, 35, 36});
            }

            // Each proration is the block's first field times its second over its third, through
            // CMulDiv and CDollar. They run after all three blocks are set or cleared.
            T1Client.TP752[29] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[26], T1Client.TP752[27], T1Client.TP752[28]));
            T1Client.TP752[33] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[30], T1Client.TP752[31], T1Client.TP752[32]));
            T1Client.TP752[37] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[34], T1Client.TP752[35], T1Client.TP752[36]));
            // 23 totals the three prorations. 24 and 25 then take CFindPos of 22 less 23, and of
            // 21 less 24.
            T1Client.TP752[23] = T1Client.TP752.NCSum(new Int32[] {29, 33, 37});
            T1Client.TP752[24] = MathUtil.CFindPos(T1Client.TP752[22] - T1Client.TP752[23]);
            T1Client.TP752[25] = MathUtil.CFindPos(T1Client.TP752[21] - T1Client.TP752[24]);



            // Looks up the T2200 copy already linked to TP752, if there is one.
            TSingleGroup lf = (TSingleGroup) ((TPrimativeGroup) T1Client.TP752).FindLinkSingle(
                (IPrimativeGroup) T1Client.T2200
                );
            // The current link is kept only when it exists with B[11] equal to 1 and B[25]
            // nonzero. Otherwise the copies are searched.
            if ((lf == null) || (lf.B[11] != 1 || lf.B[25] == 0))
            {

                {
                    for (Int32 sub = 0; sub < T1Client.T2200.CopyCount; sub++)
                    {
                        // The search takes the first copy with B[11] equal to 1 or B[25] nonzero.
                        // It drops the old link before adding the new one, so TP752 keeps a single
                        // T2200 link.
                        if ((T1Client.T2200[sub].B[11] == 1 || T1Client.T2200[sub].B[25] != 0))
                        {
                            if (lf != null)
                            {
                                ((TPrimativeGroup) T1Client.TP752).RemoveLink((TPrimativeGroup) lf);
                            }
                            lf = T1Client.T2200[sub];
                            ((TPrimativeGroup) lf).AddLink((TPrimativeGroup) T1Client.TP752);
                            break;
                        }
                    }
                }
            }
            // The same both-flags test is applied again. If it still fails, copy 0 is linked
            // whenever at least one T2200 copy exists. With no copies at all, lf stays null.
            if ((lf == null) || (lf.B[11] != 1 || lf.B[25] == 0))
            {
                {
                    if (T1Client.T2200.CopyCount > 0)
                    {
                        if (lf != null)
                        {
                            ((TPrimativeGroup) T1Client.TP752).RemoveLink((TPrimativeGroup) lf);
                        }
                        lf = T1Client.T2200[0];
                        ((TPrimativeGroup) lf).AddLink((TPrimativeGroup) T1Client.TP752);
                    }
                }
            }


            // With a linked copy, its strings 26, 5, 27, 29, booleans 14, 12, 11 and amounts 10,
            // 11 are copied into TP752.
            if (lf != null)
            {
                T1Client.TP752.S[3] = lf.S[26];
                T1Client.TP752.S[5] = lf.S[5];
                T1Client.TP752.S[7] = lf.S[27];
                T1Client.TP752.S[8] = lf.S[29];
                T1Client.TP752.B[1] = lf.B[14];
                T1Client.TP752[38] = lf[10];
                T1Client.TP752[39] = lf[11];
                T1Client.TP752.B[2] = lf.B[12];
                T1Client.TP752.B[3] = lf.B[11];
            }
            else
            {
                // With no T2200 copy, the copied fields are cleared so values from an earlier link
                // do not remain.
                T1Client.TP752.ClearReals(new Int32[] {38, 39});
                T1Client.TP752.ClearStrings(new Int32[] {3, 5, 6, 7, 8});
                T1Client.TP752.B[1] = 0;
                T1Client.TP752.B[2] = 0;
                T1Client.TP752.B[3] = 0;
            }
        }

        /// <summary>
        /// Computes TP59n from T777Details, the T777Details expense tables, the TP59Auto copies
        /// with their TP59AutoCCA rows, TP784 and TP1. It ends by writing the deduction into
        /// TP1OtherDed fields 1, 61 and 71.
        /// </summary>
        public static void CalcTP1TotalIncome_CalcNewTP59(T12012Client T1Client)
        {
            // English and French string sets supply the two labels passed to each FindExpense
            // lookup.
            ISparseStrings lstrEn = T1Client.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
            ISparseStrings lstrFr = T1Client.GPFormSet.GetLanguageSet(LanguageType.French).Strings;

            T1Client.TP59n.S[0] = T1Client.T1Info.S[4];
            T1Client.TP59n.S[2] = T1Client.T1Info.S[3];
            T1Client.TP59n.S[1] = T1Client.T1Info.S[1];
            T1Client.TP59n.B[10] = T1Client.T777.B[1];
            // The start and end dates are written only while their fields read as zero, so a date
            // already present is kept.
            if (T1Client.TP59n.PeekR(0) == 0)
            {
                StructUtil.InitializeValues(
                    TaxConstants.StartOfTaxYear, 
                    StructUtil.ValueRef(T1Client.TP59n, 0)
                    );
            }

            if (T1Client.TP59n.PeekR(1) == 0)
            {
                StructUtil.InitializeValues(
                    TaxConstants.EndOfTaxYear, 
                    StructUtil.ValueRef(T1Client.TP59n, 1)
                    );
            }
            TSingleGroup sgSubGroup;
            TSingleGroup TP59LinkTemp;
            Int32 iNCPauto;
            Int32 iCount;
            Int32 SubAutoCount;
            int iNCPDay = 0;
            int iNCPMonth = 0;
            int iNCPYear = 0;
            String autostr;
            String autostr2;
            decimal auto1;
            decimal auto2;
            decimal auto3;
            decimal ncpaccum;
            decimal ncpaccum2;
            decimal ncpaccum3;
            decimal ncpaccum4;
            decimal ncpaccum5;
            decimal ncpaccum6;
            decimal ncpaccum7;
            decimal ncpaccum8;
            decimal ncpaccum10;
            decimal ncpaccum11;

            // NCP2 and NCP3 are looked up by label in the commission and salary expense tables.
            // They are later subtracted from, or added to, several T777Details amounts.
            decimal NCP2     = FindExpense(lstrEn[T12012Main.mstT777DetailsTravelFare],lstrFr[T12012Main.mstT777DetailsTravelFare],
                T1Client.T777DetailsCommissionExpenses);
            decimal NCP3   = FindExpense(lstrEn[T12012Main.mstT777DetailsTelecommunicationsExpenses],lstrFr[T12012Main.mstT777DetailsTelecommunicationsExpenses], T1Client.T777DetailsSalaryExpenses);   //sc 409

            // Fields 5, 6, 8 and the commission share of 17 are filled only when T777Details.B[2]
            // is 1 and CFindPos(107 - NCP2) exceeds 68 + NCP2.
            if ( T1Client.T777Details.B[2] == 1 && MathUtil.CFindPos(T1Client.T777Details[107]  - NCP2) >
                T1Client.T777Details[68]  + NCP2)   //sc 532 and 533
            {
                T1Client.TP59n[5]  = T1Client.T777Details[241] ;   //sc 534
                T1Client.TP59n[6]  = T1Client.T777Details[242] ;   //sc 535
                T1Client.TP59n[8]  = MathUtil.CFindPos(T1Client.T777Details[243]  - T1Client.TP59n[7] );   //sc 537
                T1Client.TP59n[17]  = MathUtil.CFindPos(T1Client.T777DetailsCommissionExpenses.SumSlips(3) - NCP2   ) +
                                      MathUtil.CFindPos(T1Client.T777DetailsSalaryExpenses.SumSlips(3) - NCP3);
            }
            else
            {
                // In the other case, 5, 6 and 8 are cleared and 17 uses the salary expenses alone.
                T1Client.TP59n.ClearReals(new Int32[] {5,6,8} );
                T1Client.TP59n[17]  = MathUtil.CFindPos(T1Client.T777DetailsSalaryExpenses.SumSlips(3) - NCP3);
            }

            // Field 9 is half of field 8 through CDollar; 1,235 gives 617.50 before CDollar.
            T1Client.TP59n[9]  = MathUtil.CDollar(T1Client.TP59n[8]  * 0.5M);

            // Both CCA link groups are emptied before the auto loop rebuilds them.
            T1Client.TP59CCAClass101.GroupCount = 0;
            T1Client.TP59CCAClass10.GroupCount = 0;
            auto1 = 0;
            auto2 = 0;
            auto3 = 0;
            autostr = "";
            autostr2 = "";
            ncpaccum = 0;
            ncpaccum2 = 0;
            ncpaccum3 = 0;
            ncpaccum4 = 0;
            ncpaccum5 = 0;
            ncpaccum6 = 0;
            ncpaccum7 = 0;
            ncpaccum8 = 0;
            ncpaccum10 = 0;
            ncpaccum11 = 0;
            iNCPauto = 0;

            // Autos with B[1] equal to 0 are counted in iNCPauto. The first such auto supplies the
            // descriptive values; every such auto adds to the accumulators.
            for (iCount = 0; iCount < T1Client.TP59Auto.CopyCount; iCount++)
            {
                sgSubGroup = T1Client.TP59Auto[iCount];
                if (sgSubGroup.B[1] == 0)
                {
                    iNCPauto++;
                    if (iNCPauto == 1)
                    {
                        autostr = sgSubGroup.S[0];
                        if (T1Client.TP59AutoCCA[iCount].GroupCount > 0)
                        {
                            if (T1Client.TP59AutoCCA[iCount][0].R[12] != 0)
                            {
                                // Only the day part of the first auto's CCA date (R[12]) is kept,
                                // later written to field 30. It stays 0 when there is no CCA row
                                // or the date is zero.
                                TDateTime.DecodeDate(T1Client.TP59AutoCCA[iCount][0].R[12], ref iNCPDay, ref iNCPMonth, ref iNCPYear);
                            }
                        }

                        autostr2 = sgSubGroup.S[1];
                        auto1 = sgSubGroup[0];
                        auto2 = sgSubGroup[1];
                        auto3 = sgSubGroup[2];
                    }
                    ;


                    // The accumulators read the auto row before sgSubGroup is switched to its CCA
                    // row further down. Moving them below that switch would read CCA fields
                    // instead.
                    ncpaccum = ncpaccum + sgSubGroup[12];
                    ncpaccum2 = ncpaccum2 + sgSubGroup[15];
                    ncpaccum3 = ncpaccum3 + sgSubGroup[18];
                    ncpaccum4 = ncpaccum4 + sgSubGroup[21];
                    if (T1Client.TP59AutoCCA[iCount].GroupCount > 0)
                    {
                        // Field 9 of the first CCA row is added only when the auto has a CCA row.
                        ncpaccum5 = ncpaccum5 + T1Client.TP59AutoCCA[iCount][0].R[9];
                    }

                    ncpaccum6 = ncpaccum6 + sgSubGroup[76];
                    ncpaccum7 = ncpaccum7 + sgSubGroup[24];
                    ncpaccum8 = ncpaccum8 + sgSubGroup[27];
                    ncpaccum10 = ncpaccum10 + sgSubGroup[36];
                    ncpaccum11 = ncpaccum11 + sgSubGroup[39];
                    if (T1Client.TP59AutoCCA[iCount].GroupCount > 0)
                    {
                        // From here sgSubGroup is the auto's first CCA row, not the auto itself.
                        sgSubGroup = T1Client.TP59AutoCCA[iCount][0];
                        // A CCA row with a nonzero field 9 is linked into the group matching its
                        // class in field 0. A zero field 9 removes its links from both groups.
                        if (sgSubGroup[9] != 0)
                        {
                            // For class 10, any link in the 10.1 group is deleted. A new link is
                            // made only when none exists and the class 10 group is still empty, so
                            // at most one row goes there.
                            if (sgSubGroup[0] == 10)
                            {
                                TP59LinkTemp = (TSingleGroup) ((TPrimativeGroup) sgSubGroup).FindLinkSingle(
                                    (IPrimativeGroup) T1Client.TP59CCAClass101
                                    );
                                if (TP59LinkTemp != null)
                                {
                                    T1Client.TP59CCAClass101.DeleteGroup((Int32) TP59LinkTemp.SlipNo);
                                }
                                ;
                                TP59LinkTemp = (TSingleGroup) ((TPrimativeGroup) sgSubGroup).FindLinkSingle(
                                    (IPrimativeGroup) T1Client.TP59CCAClass10
                                    );
                                if ((TP59LinkTemp == null) && (T1Client.TP59CCAClass10.GroupCount < 1))
                                {
                                    TP59LinkTemp = T1TaxUtil.CreateLink(sgSubGroup, T1Client.TP59CCAClass10);
                                }
                            }
                            else
                            {
                                // Any other class leaves TP59LinkTemp null, so nothing is copied
                                // for it unless it is 10.1.
                                TP59LinkTemp = null;
                            }

                            if (sgSubGroup[0] == 10.1M)
                            {
                                TP59LinkTemp = (TSingleGroup) ((TPrimativeGroup) sgSubGroup).FindLinkSingle(
                                    (IPrimativeGroup) T1Client.TP59CCAClass10
                                    );
                                if (TP59LinkTemp != null)
                                {
                                    T1Client.TP59CCAClass10.DeleteGroup((Int32) TP59LinkTemp.SlipNo);
                                }
                                TP59LinkTemp = (TSingleGroup) ((TPrimativeGroup) sgSubGroup).FindLinkSingle(
                                    (IPrimativeGroup) T1Client.TP59CCAClass101
                                    );
                                // For class 10.1, any class 10 link is deleted, and new links are
                                // added while the 10.1 group has fewer than 3 rows.
                                if ((TP59LinkTemp == null) && T1Client.TP59CCAClass101.GroupCount < 3)
                                {
                                    TP59LinkTemp = T1TaxUtil.CreateLink(sgSubGroup, T1Client.TP59CCAClass101);
                                }
                            }

                            // The linked row receives the CCA values. Field 2 is CFindPos of CCA
                            // field 2 less field 14, and the other slots take fields 12, 3, 19 and
                            // 4–10.
                            if (TP59LinkTemp != null)
                            {
                                TP59LinkTemp[0] = sgSubGroup[12];
                                TP59LinkTemp[1] = sgSubGroup[3];
                                TP59LinkTemp[2] = MathUtil.CFindPos(sgSubGroup[2] - sgSubGroup[14]);
                                TP59LinkTemp[3] = sgSubGroup[19];
                                TP59LinkTemp[4] = sgSubGroup[4];
                                TP59LinkTemp[5] = sgSubGroup[5];
                                TP59LinkTemp[6] = sgSubGroup[6];
                                TP59LinkTemp[7] = sgSubGroup[7];
                                TP59LinkTemp[8] = sgSubGroup[8];
                                TP59LinkTemp[9] = sgSubGroup[9];
                                TP59LinkTemp[10] = sgSubGroup[10];
                            }
                        }
                        else
                        {
                            // A zero field 9 deletes this row's links from both CCA groups.
                            TP59LinkTemp = (TSingleGroup) ((TPrimativeGroup) sgSubGroup).FindLinkSingle(
                                (IPrimativeGroup) T1Client.TP59CCAClass10
                                );
                            if (TP59LinkTemp != null)
                            {
                                T1Client.TP59CCAClass10.DeleteGroup((Int32) TP59LinkTemp.SlipNo);
                            }
                            TP59LinkTemp = (TSingleGroup) ((TPrimativeGroup) sgSubGroup).FindLinkSingle(
                                (IPrimativeGroup) T1Client.TP59CCAClass101
                                );
                            if (TP59LinkTemp != null)
                            {
                                T1Client.TP59CCAClass101.DeleteGroup((Int32) TP59LinkTemp.SlipNo);
                            }
                        }
                    }
                }
            }
            ;

            // With exactly one qualifying auto, fields 30–33, 43 and strings 5, 7 get the User
            // flag and the first auto's values. Field 30 holds the decoded day.
            if (iNCPauto == 1)
            {
                T1Client.TP59n.AndOrRFList(
                    new Int32[] {30, 31, 32, 33, 43},
                    FieldFlags.All,
                    FieldFlags.User
                    );
                T1Client.TP59n.AndOrSFList(new Int32[] {5, 7}, FieldFlags.All, FieldFlags.User);
                T1Client.TP59n.S[5] = autostr;
                T1Client.TP59n.S[7] = autostr2;
                T1Client.TP59n[30] = iNCPDay;
                T1Client.TP59n[31] = auto1;
                T1Client.TP59n[32] = auto2;
                // Assign2Values puts auto3 into both field 33 and field 43.
                StructUtil.Assign2Values(T1Client.TP59n, 33, T1Client.TP59n, 43, auto3);
            }
            else if (iNCPauto > 1)
            {
                // With two or more autos, only values carrying the User flag are zeroed; unflagged
                // values stay.
                for (SubAutoCount = 30; SubAutoCount <= 33; SubAutoCount++)
                {
                    if ((T1Client.TP59n.RF[SubAutoCount] & FieldFlags.User) == FieldFlags.User)
                    {
                        T1Client.TP59n[SubAutoCount] = 0;
                    }
                }
                ;

                if ((T1Client.TP59n.RF[43] & FieldFlags.User) == FieldFlags.User)
                {
                    T1Client.TP59n[43] = 0;
                }

                for (SubAutoCount = 5; SubAutoCount <= 7; SubAutoCount++)
                {
                    if ((T1Client.TP59n.SF[SubAutoCount] & FieldFlags.User) == FieldFlags.User)
                    {
                        T1Client.TP59n.S[SubAutoCount] = "";
                    }
                }
                ;

                // The mask All without Function and User then drops those two flags from fields
                // 30–33, 43 and strings 5, 7.
                T1Client.TP59n.AndOrRFList(
                    new Int32[] {30, 31, 32, 33, 43},
                    FieldFlags.All ^ (FieldFlags.Function | FieldFlags.User),
                    FieldFlags.None
                    );
                T1Client.TP59n.AndOrSFList(new Int32[] {5, 7}, FieldFlags.All ^ (FieldFlags.Function | FieldFlags.User), FieldFlags.None);
            }

            // With at least one qualifying auto, the accumulators fill 34–41, 44 and 45. Sum(34,
            // 41) covers the whole range.
            if (iNCPauto > 0)
            {
                T1Client.TP59n[34] = ncpaccum;
                T1Client.TP59n[35] = ncpaccum2;
                T1Client.TP59n[36] = ncpaccum3;
                T1Client.TP59n[37] = ncpaccum4;
                T1Client.TP59n[38] = ncpaccum5;
                T1Client.TP59n[39] = ncpaccum6;
                T1Client.TP59n[40] = ncpaccum7;
                T1Client.TP59n[41] = ncpaccum8;
                T1Client.TP59n[42] = T1Client.TP59n.Sum(34, 41);

                T1Client.TP59n[44] = ncpaccum10 + ncpaccum11;
                T1Client.TP59n[45] = ncpaccum10;
                // Field 46 equals the ncpaccum11 total, e.g. 44 = 400 + 600 = 1,000 and 45 = 400
                // give 46 = 600.
                T1Client.TP59n[46] = T1Client.TP59n[44] - T1Client.TP59n[45];
            }
            else
            {
                // With no qualifying auto, only User-flagged values in 31–32, 43 and strings 5–7
                // are zeroed. The totals are cleared and both CCA groups are emptied.
                for (SubAutoCount = 31; SubAutoCount <= 32; SubAutoCount++)
                {
                    if ((T1Client.TP59n.RF[SubAutoCount] & FieldFlags.User) == FieldFlags.User)
                    {
                        T1Client.TP59n[SubAutoCount] = 0;
                    }
                }
                ;

                if ((T1Client.TP59n.RF[43] & FieldFlags.User) == FieldFlags.User)
                {
                    T1Client.TP59n[43] = 0;
                }

                for (SubAutoCount = 5; SubAutoCount <= 7; SubAutoCount++)
                {
                    if ((T1Client.TP59n.SF[SubAutoCount] & FieldFlags.User) == FieldFlags.User)
                    {
                        T1Client.TP59n.S[SubAutoCount] = "";
                    }
                }
                ;
                T1Client.TP59n.ClearReals(new Int32[] {34, 35, 36, 37, 38, 39, 40, 41, 42, 44, 45, 46});
                T1Client.TP59CCAClass10.GroupCount = 0;
                T1Client.TP59CCAClass101.GroupCount = 0;
            }

            // Field 50 sums field 9 across both CCA groups, after the loop has rebuilt or emptied
            // them.
            T1Client.TP59n[50] = T1Client.TP59CCAClass10.SumSlips(9) + T1Client.TP59CCAClass101.SumSlips(9);

            T1Client.TP59n[10] = T1Client.TP59n[46];
            T1Client.TP59n[11] = T1Client.T777Details[231];
            T1Client.TP59n[12] = MathUtil.CDollar(T1Client.TP59n[11]  * 0.5M);
            T1Client.TP59n[13] = T1Client.T777Details[233]  + NCP2;
            T1Client.TP59n[14] = T1Client.T777Details[234];
            T1Client.TP59n[15] = NCP3;
            T1Client.TP59n[16] = T1Client.T777Details[235];
            // Field 18 must be set before 19 and 66, which include it.
            T1Client.TP59n[18] = T1Client.TP784[12];

           // When the condition holds, the listed total is first passed through CFindMin with
           // T777Details[107], then field 18 is added. Otherwise 18 is summed with the rest.
           // Fields 19 and 66 always get the same value.
           if (T1Client.T777Details.B[2] == 1 && T1Client.T777Details[107] > T1Client.T777Details[68] + NCP2)
            {
                decimal ack = MathUtil.CFindMin(T1Client.TP59n.NCSum(new Int32[] {5, 6, 7, 9, 10, 12, 13, 14, 15, 16, 17}), T1Client.T777Details[107]);
                T1Client.TP59n[19] = ack + T1Client.TP59n[18];
                T1Client.TP59n[66] = ack + T1Client.TP59n[18];
            }
            else
            {
                T1Client.TP59n[19] = T1Client.TP59n.NCSum(new Int32[] {5, 6, 7, 9, 10, 12, 13, 14, 15, 16, 17, 18});
                T1Client.TP59n[66] = T1Client.TP59n.NCSum(new Int32[] {5, 6, 7, 9, 10, 12, 13, 14, 15, 16, 17, 18});
            }

            T1Client.TP59n[55] = T1Client.T777Details[260];
            T1Client.TP59n[56] = T1Client.T777Details[261];
            T1Client.TP59n[57] = T1Client.T777Details[262];
            T1Client.TP59n[58] = T1Client.T777Details[263];
            if (T1Client.T777DetailsWorkHomeExpenses.GroupCount > 0) //sc 1394
            {
                T1Client.TP59n.S[6] = T1Client.T777DetailsWorkHomeExpenses[0].S[0];
            }
            T1Client.TP59n[59] = T1Client.T777DetailsWorkHomeExpenses.SumSlips(3);
            // Sum(55, 59) takes the five home-expense fields, including 59 from the work-home
            // table.
            T1Client.TP59n[60] = T1Client.TP59n.Sum(55, 59);
            ; // function used not AddToTotal
            T1Client.TP59n[61] = T1Client.T777Details[189];
            T1Client.TP59n[62] = MathUtil.CFindPos(T1Client.TP59n[60] - T1Client.TP59n[61]);
            T1Client.TP59n[64] = T1Client.TP59n.Sum(62, 63);
            // Field 65 is CFindPos of TP1 fields 10, 16 and 18 less TP1OtherDed[2]. It depends on
            // TP1 and TP1OtherDed already holding their values.
            T1Client.TP59n[65] = MathUtil.CFindPos(T1Client.TP1.NCSum(new int[] {10, 16, 18}) - T1Client.TP1OtherDed[2]);

            T1Client.TP59n[67] = T1Client.TP1[51] + T1Client.TP1OtherDed[80];  //tp1 t199

            T1Client.TP59n[68] = T1Client.TP59n.Sum(66, 67);
            T1Client.TP59n[69] = MathUtil.CFindPos(T1Client.TP59n[65] - T1Client.TP59n[68]);
            // The same CFindMin of 64 and 69 goes into both field 20 and field 70; 71 then keeps
            // what 70 left of 64.
            StructUtil.Assign2Values(
                T1Client.TP59n, 20, T1Client.TP59n, 70, MathUtil.CFindMin(T1Client.TP59n[64], T1Client.TP59n[69])
            );
            T1Client.TP59n[71] = MathUtil.CFindPos(T1Client.TP59n[64] - T1Client.TP59n[70]);
            // Field 22 is the final amount that is passed on to TP1OtherDed below.
            T1Client.TP59n[22] = T1Client.TP59n[19] + T1Client.TP59n[20];
            ;


            // When T777.B[0] is 1 and the commission test holds, the whole of 22 goes to
            // TP1OtherDed[1], and 61 and 71 are zeroed.
            if (T1Client.T777.B[0] == 1 && MathUtil.CFindPos(
                  T1Client.T777Details[107] - NCP2) >= T1Client.T777Details[68] + NCP2
                )
            {
                T1Client.TP1OtherDed[1] = T1Client.TP59n[22];
                T1Client.TP1OtherDed[71] = 0;
                T1Client.TP1OtherDed[61] = 0;
            }
            else
            {
                // Otherwise field 1 is zeroed. When 22 equals 18, 61 gets TP784[12] and 71 is 0.
                // In every other case 71 gets 22 and 61 is 0.
                T1Client.TP1OtherDed[1] = 0;
                if (T1Client.TP59n[18] == T1Client.TP59n[22])
                {
                    T1Client.TP1OtherDed[71] = 0;
                    T1Client.TP1OtherDed[61] = T1Client.TP784[12];
                }
                else
                {
                    T1Client.TP1OtherDed[71] = T1Client.TP59n[22];
                    T1Client.TP1OtherDed[61] = 0;
                }
            }
        }
    }
};
