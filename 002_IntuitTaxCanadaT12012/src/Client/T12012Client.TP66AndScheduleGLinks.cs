/*
 * Fills destination groups of a T12012Client from other groups during the total-income
 * calculation, writing results into numbered value fields (and the S and B fields) of each group.
 * For each TP66 copy, the TL2 copy at the same index and its two tables are copied into TP66
 * through row links. Per-row amounts are set by a mode held in B[1], and the column totals then
 * feed a chain of differences and rate products. TP2321 is filled from TP7267, TP726202 and
 * T1ABIL, and from its investment table, which is linked and copied from T1ABILTable before its
 * column sums are read. CalcLPPApplied spreads one available amount from TP1ScheduleG over seven
 * amounts in a fixed order, and RemoveSingleLinks deletes destination rows that are linked to a
 * row of any given source table.
 */
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2,
		IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{

        #region CalcTP1TotalIncome

        /// <summary>
        /// Recomputes every TP66 copy from the TL2 copy at the same index, relinking table rows on
        /// each call so that rows emptied in the source drop out of the destination.
        /// </summary>
        public static void CalcTP1TotalIncome_CalcTP66(T12012Client T1Client)
        {
            TSingleGroup SrcG_TL2;
            TSingleGroup DestG_TP66;
            TSingleGroup SrcGroup;
            TSingleGroup DestGroup;

            TExpandingGroup SrcExpGrp;
            TExpandingGroup DestExpGrp;
            TExpandingGroup SrcTripExpGrp;
            TExpandingGroup DestTripExpGrp;
            int COILoopNdx;
            int DestGroupNdx;
            int DestGroupCnt;


            // TL2, TL2Table, Tl2Part2BTable, TP66Table and TP66JanMarTripExpenses are read at the
            // same index, so each must have at least TP66.CopyCount copies.
            for (COILoopNdx = 0; COILoopNdx < T1Client.TP66.CopyCount; COILoopNdx++)
            {
                DestG_TP66 = T1Client.TP66[COILoopNdx];
                SrcG_TL2 = T1Client.TL2[COILoopNdx];
                DestExpGrp = T1Client.TP66Table[COILoopNdx];
                DestTripExpGrp = T1Client.TP66JanMarTripExpenses[COILoopNdx];
                SrcExpGrp = T1Client.TL2Table[COILoopNdx];
                SrcTripExpGrp = T1Client.Tl2Part2BTable[COILoopNdx];
                DestG_TP66[18] = TaxConstants.TaxYear;
                int intYear = 0;
                int intMonth = 0;
                int intDay = 0;
                // Only the year and month of the TL2 start date are kept; the day is forced to 1.
                TDateTime.DecodeDate(SrcG_TL2[2], ref intYear, ref intMonth, ref intDay);
                DestG_TP66[25] = new TDateTime(intYear, intMonth, 1);
                // The end date is written only when TL2[3] is positive, and it moves to the last
                // day of its month (a date in February 2012 becomes 2012-02-29); otherwise
                // TP66[26] keeps its old value.
                if (SrcG_TL2[3] > 0)
                {
                    TDateTime.DecodeDate(SrcG_TL2[3], ref intYear, ref intMonth, ref intDay);
                    intDay = StrUtil.DaysInMonth(intYear, intMonth);
                    DestG_TP66[26] = new TDateTime(intYear, intMonth, intDay);
                }
                DestG_TP66.S[1] = T1Client.TP1.S[1];
                DestG_TP66.S[2] = T1Client.TP1.S[2];
                DestG_TP66.S[3] = T1Client.TP1.S[10];
                DestG_TP66.B[1] = SrcG_TL2.B[1];
                // When both flags are zero, B[13] is left unchanged; if either flag is 1 it
                // becomes 1, and any other nonzero pair (such as 2 and 0) gives 2.
                if (SrcG_TL2.B[4] != 0 || SrcG_TL2.B[5] != 0)
                {
                    if (SrcG_TL2.B[4] == 1 || SrcG_TL2.B[5] == 1)
                        DestG_TP66.B[13] = 1;
                    else
                        DestG_TP66.B[13] = 2;
                }
                for (DestGroupNdx = 0; DestGroupNdx < SrcExpGrp.GroupCount; DestGroupNdx++)
                {
                    SrcGroup = SrcExpGrp[DestGroupNdx];
                    // A source row counts only if one of value fields 1,2,3,4,6,7 or string fields
                    // 1,2 is filled; the same lists decide which fields are copied below.
                    if (!SrcGroup.IsEmptyIncludes(new int[] { 1, 2, 3, 4, 6, 7 }, new int[] { 1, 2 }, new int[] { }))
                    {
                        DestGroup = T1TaxUtil.CreateLink(SrcGroup, DestExpGrp);
                        DestGroup[1] = SrcGroup[1];
                        DestGroup[2] = SrcGroup[2];
                        DestGroup[3] = SrcGroup[3];
                        DestGroup.S[1] = SrcGroup.S[1];
                        DestGroup.S[2] = SrcGroup.S[2];
                        DestGroup[4] = SrcGroup[4];
                        DestGroup[6] = SrcGroup[6];
                        DestGroup[7] = SrcGroup[7];
                    }
                    else
                    {
                        // An empty source row loses its link, so that the RemoveUnlinkedGroups
                        // call below can drop its destination row.
                        DestGroup = SrcGroup.FindLinkSingle(DestExpGrp);
                        if (DestGroup != null)
                            DestGroup.RemoveLink(SrcGroup);
                    }
                }
                // Must run after the linking loop, because it judges destination rows by the links
                // that loop just made or removed.
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { SrcExpGrp }, DestExpGrp);
                T1TaxUtil.LinkAndCopyTables(SrcTripExpGrp, DestTripExpGrp, new int[] { 1, 2, 3, 4, 6, 7 },
                    new int[] { 1, 2 }, new int[] { });
                DestGroupCnt = DestExpGrp.GroupCount - 1;
                // Field 5 of each row depends on the TP66 mode: above 1 it is field 1 times
                // TL2BatchBase, below 1 it is copied from the linked source row (and left
                // unchanged if there is none), and at exactly 1 it is field 4 times TL2SimpleBase.
                for (DestGroupNdx = 0; DestGroupNdx <= DestGroupCnt; DestGroupNdx++)
                {
                    DestGroup = DestExpGrp[DestGroupNdx];
                    if (DestG_TP66.B[1] > 1)
                        DestGroup[5] = DestGroup[1] * TaxConstants.TL2BatchBase;
                    else if (DestG_TP66.B[1] < 1)
                    {
                        SrcGroup = DestGroup.FindLinkSingle(SrcExpGrp);
                        if (SrcGroup != null)
                            DestGroup[5] = SrcGroup[5];
                    }
                    else
                        DestGroup[5] = DestGroup[4] * TaxConstants.TL2SimpleBase;
                }
                // These totals must follow the per-row loop, which is the step that fills column
                // 5.
                DestG_TP66[4] = DestExpGrp.SumSlips(5);
                DestG_TP66[5] = DestExpGrp.SumSlips(7);
                DestGroupCnt = DestTripExpGrp.GroupCount - 1;
                for (DestGroupNdx = 0; DestGroupNdx <= DestGroupCnt; DestGroupNdx++)
                {
                    DestGroup = DestTripExpGrp[DestGroupNdx];
                    if (DestG_TP66.B[1] > 1)
                        DestGroup[5] = DestGroup[1] * TaxConstants.TL2BatchBase;
                    else if (DestG_TP66.B[1] < 1)
                    {
                        SrcGroup = DestGroup.FindLinkSingle(SrcTripExpGrp);
                        if (SrcGroup != null)
                            DestGroup[5] = SrcGroup[5];
                    }
                    else
                        DestGroup[5] = DestGroup[4] * TaxConstants.TL2SimpleBase;
                }
                DestG_TP66[35] = DestTripExpGrp.SumSlips(5);
                DestG_TP66[36] = DestTripExpGrp.SumSlips(7);
                // TL2[13] is split in proportion to the column 7 totals of the two tables: with
                // TL2[13]=1000, TP66[5]=300 and TP66[36]=100, field 7 gets 1000*300/400 = 750, and
                // field 38 below gets the remaining 250.
                DestG_TP66[7] = MathUtil.CDollar(SrcG_TL2[13] * MathUtil.CSafeDivide(DestG_TP66[5], DestG_TP66
                    .NCSum(new int[] { 5, 36 })));
                DestG_TP66[37] = SrcG_TL2[41];
                // Fields 38 to 40 are differences passed through CFindPos; with TP66[35]=500 and
                // TL2[41]=200, field 39 is 300.
                DestG_TP66[38] = MathUtil.CFindPos(SrcG_TL2[13] - DestG_TP66[7]);
                DestG_TP66[39] = MathUtil.CFindPos(DestG_TP66[35] - DestG_TP66[37]);
                DestG_TP66[40] = MathUtil.CFindPos(DestG_TP66[36] - DestG_TP66[38]);
                DestG_TP66[41] = MathUtil.CDollar(DestG_TP66[39] * TaxConstants.TP66LongHaulTripExpenseRate);
                // Assign2Values stores the sum of fields 40 and 41 in both field 42 and field 31.
                StructUtil.Assign2Values(DestG_TP66, 42, DestG_TP66, 31, DestG_TP66.Sum(40, 41));
                DestG_TP66[6] = MathUtil.CFindPos(SrcG_TL2[10]);
                DestG_TP66[8] = MathUtil.CFindPos(DestG_TP66[4] - DestG_TP66[6]);
                DestG_TP66[9] = MathUtil.CFindPos(DestG_TP66[5] - DestG_TP66[7]);
                DestG_TP66[10] = MathUtil.CDollar(DestG_TP66[8] * TaxConstants.TP66NonLongHaulTripExpenseRate);
                // Field 11 and field 30 both receive fields 9 plus 10, and field 32 then adds the
                // two parts held in 30 and 31.
                StructUtil.Assign2Values(DestG_TP66, 11, DestG_TP66, 30, DestG_TP66.Sum(9, 10));
                DestG_TP66[32] = DestG_TP66.Sum(30, 31);
                DestG_TP66[12] = T1Client.T1Info[7];
                DestG_TP66.S[4] = T1Client.T1Info.S[11];
                DestG_TP66.B[5] = SrcG_TL2.B[3];
                if (DestG_TP66.B[5] == 1)
                    DestG_TP66[13] = SrcG_TL2[30];
                else
                    DestG_TP66[13] = 0;
                if (SrcG_TL2.B[4] == 1)
                    DestG_TP66[14] = SrcG_TL2[31];
                else
                    DestG_TP66[14] = 0;
                if (SrcG_TL2.B[5] == 1)
                    DestG_TP66[15] = SrcG_TL2[32];
                else
                    DestG_TP66[15] = 0;
                DestG_TP66[17] = T1Client.T1Info[7];
                DestG_TP66.S[8] = SrcG_TL2.S[11];
                DestG_TP66.S[9] = SrcG_TL2.S[13];
                DestG_TP66.S[20] = SrcG_TL2.S[12];
                DestG_TP66.B[9] = SrcG_TL2.B[6];
                // Field 0 is computed only when TL2 flag B[6] is 1; with field 11 at 800, field 42
                // at 400 and TL2[36] at 300 it is 900.
                if (DestG_TP66.B[9] == 1)
                    DestG_TP66[0] = MathUtil.CFindPos(DestG_TP66[11] + DestG_TP66[42] - SrcG_TL2[36]);
                else
                    DestG_TP66[0] = 0;
            }
        }


        /// <summary>
        /// Fills the single TP2321 group. Its final amount, field 26, rests on the investment table
        /// being linked and copied from T1ABILTable partway through.
        /// </summary>
        public static void CalcTP1TotalIncome_CalcTP2321(T12012Client T1Client)
        {
            var DestG_AbsenceFromEmployment = T1Client.TP2321;
            var SrcG_TP1Calc = T1Client.TP1Calc;
            var SrcG_Info = T1Client.T1Info;
            var SrcG_TP7267 = T1Client.TP7267;
            var SrcG_TP726202 = T1Client.TP726202;
            var DestG_InvestmentTable = T1Client.TP2321InvestmentTable;

            DestG_AbsenceFromEmployment[0] = TaxConstants.TaxYear;
            DestG_AbsenceFromEmployment.S[0] = SrcG_Info.S[4];
            DestG_AbsenceFromEmployment.S[1] = SrcG_Info.S[3];
            DestG_AbsenceFromEmployment.S[2] = SrcG_Info.S[1];
            DestG_AbsenceFromEmployment.S[3] = SrcG_TP1Calc.S[2];
            DestG_AbsenceFromEmployment.S[4] = SrcG_Info.S[10];

            // Each copied amount is paired with a scaled figure: times 2 for field 9, times 3/2
            // for field 11, and times 4/3 for fields 13, 15 and 17 (for example, 300 in field 13
            // gives 400 in field 14).
            DestG_AbsenceFromEmployment[9] = SrcG_TP7267[97];
            DestG_AbsenceFromEmployment[10] = DestG_AbsenceFromEmployment[9] * 2;
            DestG_AbsenceFromEmployment[11] = SrcG_TP7267[98];
            DestG_AbsenceFromEmployment[12] = MathUtil.CDollar(DestG_AbsenceFromEmployment[11] * 3m / 2m);
            DestG_AbsenceFromEmployment[13] = SrcG_TP7267[103];
            DestG_AbsenceFromEmployment[14] = MathUtil.CDollar(DestG_AbsenceFromEmployment[13] * 4m / 3m);
            DestG_AbsenceFromEmployment[15] = SrcG_TP7267[102];
            DestG_AbsenceFromEmployment[16] = MathUtil.CDollar(DestG_AbsenceFromEmployment[15] * 4m / 3m);
            DestG_AbsenceFromEmployment[17] = SrcG_TP726202[62];
            DestG_AbsenceFromEmployment[18] = MathUtil.CDollar(DestG_AbsenceFromEmployment[17] * 4m / 3m);

            DestG_AbsenceFromEmployment[27] = SrcG_TP7267[126] + SrcG_TP726202[63]; // Investments
            // Field 28 is not assigned in this method, so it is read as it stands and divided by
            // 10000: with field 27 at 500 and field 28 at 5000, field 29 is 500/0.5 = 1000.
            DestG_AbsenceFromEmployment[29] = MathUtil.CSafeDivide(DestG_AbsenceFromEmployment[27], (DestG_AbsenceFromEmployment[28] /
                10000.00m));

            DestG_AbsenceFromEmployment[34] = SrcG_TP7267[124] + SrcG_TP726202[64]; // Stock and Bonds
            DestG_AbsenceFromEmployment[36] = DestG_AbsenceFromEmployment[34] * 2;

            // Sum with step 2 adds the scaled fields 10, 12, 14, 16 and 18, and the result is then
            // added to fields 29 and 36.
            DestG_AbsenceFromEmployment[19] = (DestG_AbsenceFromEmployment.Sum(10, 18, 2) +
                DestG_AbsenceFromEmployment.NCSum(new int[] { 29, 36 }));
            DestG_AbsenceFromEmployment[20] = T1Client.T1ABIL[30];
            DestG_AbsenceFromEmployment[21] = MathUtil.CFindPos(DestG_AbsenceFromEmployment[19] - DestG_AbsenceFromEmployment[20]);

            // The investment table is linked and copied before fields 1 to 4 are summed from it,
            // so those sums see the current T1ABILTable rows.
            T1TaxUtil.LinkAndCopyTables(T1Client.T1ABILTable, DestG_InvestmentTable, new int[] { 1, 3, 4, 5, 6 },
                new int[] { 1 }, new int[] { });

            DestG_AbsenceFromEmployment[1] = DestG_InvestmentTable.SumSlips(4);
            DestG_AbsenceFromEmployment[2] = DestG_InvestmentTable.SumSlips(5);
            DestG_AbsenceFromEmployment[3] = DestG_InvestmentTable.SumSlips(3);
            DestG_AbsenceFromEmployment[4] = DestG_InvestmentTable.SumSlips(6);
            DestG_AbsenceFromEmployment[5] = SumRL15Table(T1Client, 11);
            DestG_AbsenceFromEmployment[6] = DestG_AbsenceFromEmployment.Sum(4, 5);
            // Field 6 is capped by field 21, and half of the excess goes to field 26: with field 6
            // at 800 and field 21 at 500, fields 32, 33 and 26 become 500, 300 and 150.
            DestG_AbsenceFromEmployment[32] = MathUtil.CFindMin(DestG_AbsenceFromEmployment[6], DestG_AbsenceFromEmployment[21]);
            DestG_AbsenceFromEmployment[33] = DestG_AbsenceFromEmployment[6] - DestG_AbsenceFromEmployment[32];
            DestG_AbsenceFromEmployment[26] = MathUtil.CDollar(DestG_AbsenceFromEmployment[33] / 2);
        }


        #endregion CalcTP1TotalIncome


        #region CalcTP1TotalIncome_CalcScheduleG

        /// <summary>
        /// Removes every destination row that is linked to a row in any of the given source tables;
        /// if the array is empty or no links are found, nothing is deleted.
        /// </summary>
        public static void CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks(TExpandingGroup[] SourceGroups,
            TExpandingGroup DestGroup)
        {
            int DestGroupNdx;
            // Walking from the last row down keeps DeleteGroup from shifting rows that have not
            // been checked yet.
            for (DestGroupNdx = DestGroup.GroupCount - 1; DestGroupNdx >= 0; DestGroupNdx--)
            {
                var DestSingleGroup = DestGroup[DestGroupNdx];
                bool TaxSlipFound = false;
                for (int COINdx = 0; COINdx <= SourceGroups.GetUpperBound(0); COINdx++)
                {
                    var SourceGroup = SourceGroups[COINdx];
                    int SourceGroupNdx;

                    for (SourceGroupNdx = 0; SourceGroupNdx < SourceGroup.GroupCount; SourceGroupNdx++)
                    {
                        var SourceSingleGroup = SourceGroup[SourceGroupNdx];
                        if (DestSingleGroup.FindLinkSingle(SourceSingleGroup) != null)
                            TaxSlipFound = true;
                    }
                }
                if (TaxSlipFound)
                    DestGroup.DeleteGroup(DestGroupNdx);
            }
        }


        /// <summary>
        /// Calculate LPP Applied information
        /// </summary>
        /// <returns></returns>
        public static void CalcTP1TotalIncome_CalcScheduleG_CalcLPPApplied(T12012Client T1Client)
        {
            // Amounts in fields 1, 5, 8, 11, 14, 17 and 20 take turns drawing on the available
            // amount s0. Each slot is followed by an applied field and then a remaining field.
            int COINdx;
            decimal s0 = 0;
            TSingleGroup SrcG_T1LPPCopy;
            TSingleGroup DestG_TP1ScheduleG;
            TSingleGroup DestG_TP1LPP;
            TSingleGroup SrcG_TP1012A;
            SrcG_T1LPPCopy = T1Client.T1LPP;
            SrcG_TP1012A = T1Client.TP1012A;
            DestG_TP1LPP = T1Client.TP1LPP;
            DestG_TP1ScheduleG = T1Client.TP1ScheduleG;
            DestG_TP1LPP[1] = SrcG_T1LPPCopy[1];

            // Copies source fields 5, 8, 11, 14, 17 and 20; field 1 is copied just above.
            for (COINdx = 5; COINdx < 21; COINdx += 3)
                DestG_TP1LPP[COINdx] = SrcG_T1LPPCopy[COINdx];
            // s0 starts as TP1ScheduleG[104] passed through CFindPos, and each amount below takes
            // only what is left of it.
            s0 = MathUtil.CFindPos(DestG_TP1ScheduleG[104]);

            DestG_TP1LPP[2] = MathUtil.CFindMin(s0, DestG_TP1LPP[1]);
            s0 = MathUtil.CFindPos(s0 - DestG_TP1LPP[2]);
            DestG_TP1LPP[3] = MathUtil.CFindPos(DestG_TP1LPP[1] - DestG_TP1LPP[2]);

            // The loop handles the pairs at 6/7, 9/10 and so on through 21/22. With s0=1000, field
            // 1=600 and field 5=700, fields 2 and 3 become 600 and 0, fields 6 and 7 become 400
            // and 300, and every later applied field is 0.
            for (COINdx = 7; COINdx < 23; COINdx += 3)
            {
                DestG_TP1LPP[COINdx - 1] = MathUtil.CFindMin(s0, DestG_TP1LPP[COINdx - 2]);

                s0 = MathUtil.CFindPos(s0 - DestG_TP1LPP[COINdx - 1]);
                DestG_TP1LPP[COINdx] = MathUtil.CFindPos(DestG_TP1LPP[COINdx - 2] - DestG_TP1LPP[COINdx - 1]);

            }
            DestG_TP1LPP[23] = SrcG_TP1012A[55];
            DestG_TP1LPP[24] = DestG_TP1LPP.NCSum(new int[] { 1, 5, 8, 11, 14, 17, 20 });
            DestG_TP1LPP[25] = DestG_TP1LPP.NCSum(new int[] { 2, 6, 9, 12, 15, 18, 21 });
            // Sum(7,23,3) adds the remaining fields 7, 10, 13, 16, 19 and 22; field 3 and field 23
            // are added separately.
            DestG_TP1LPP[26] = DestG_TP1LPP[3] + DestG_TP1LPP.Sum(7, 23, 3) + DestG_TP1LPP[23];
        }

        #endregion CalcTP1TotalIncome_CalcScheduleG
    } // class T12012Client
}
