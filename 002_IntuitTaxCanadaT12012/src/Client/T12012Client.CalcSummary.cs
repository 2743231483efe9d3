/*
 * Fills the five-column tax summary of a T1 return. Column 0 is copied, rounded, from the client's
 * T1, Schedule1, T691, GST, T1ChildTaxBenefit and T1RRSPLimit data, and its subtotals are read as
 * already computed there. Columns 1 to 4 are not copied. After each block of column 0 copies, a
 * loop recomputes that column's subtotals from entries already held in it, so later loops read
 * subtotals that earlier loops set. A separate helper sums one field over business copies whose
 * matching owner copy has a positive first value.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
    using System;
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Engine;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL;
    using ProFileTL.Client;
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Every loop starts at 1, so column 0 is never recomputed. Moving a column 0 line past a
        /// loop leaves its value unchanged. Moving a loop ahead of the loop that fills the fields
        /// it reads does change results.
        /// </summary>
        public static void CalcSummary(T12012Client client)
        {
            LogProcedure("procedure CalcSummary");
            // Five groups are set before any column from 0 to 4 is indexed below.
            client.T1TaxSummary.GroupCount = 5;
            TSingleGroup summary0 = client.T1TaxSummary[0];
            summary0[1] = MathUtil.CRound((client.T1[20] + client.T1[22]));
            summary0[2] = MathUtil.CRound(client.T1[23]);
            summary0[3] = MathUtil.CRound(client.T1[24]);
            summary0[4] = MathUtil.CRound(client.T1[26]);
            summary0[150] = MathUtil.CRound(client.T1[52]);
            summary0[140] = MathUtil.CRound(client.T1[19]);
            summary0[5] = MathUtil.CRound(client.T1[27]);
            summary0[6] = MathUtil.CRound(client.T1[28]);
            summary0[7] = MathUtil.CRound(client.T1[29]);
            summary0[8] = MathUtil.CRound(client.T1[30]);
            summary0[160] = MathUtil.CRound(client.T1[363]);
            summary0[9] = MathUtil.CRound(client.T1[32]);
            summary0[10] = MathUtil.CRound(client.T1[33]);
            summary0[11] = MathUtil.CRound(client.T1[34]);
            summary0[12] = MathUtil.CRound(client.T1[35]);
            summary0[13] = MathUtil.CRound(client.T1[36]);
            // Column 0 field 14 adds five listed T1 fields, rounding once after the sum.
            summary0[14] = MathUtil.CRound(client.T1.NCSum(new[] { 38, 40, 42, 44, 46 }));
            summary0[15] = MathUtil.CRound(client.T1[50]);
            // Column 0 takes its field 16 subtotal straight from T1[51], rather than summing
            // fields 1 to 15 as columns 1 to 4 do.
            summary0[16] = MathUtil.CRound(client.T1[51]);
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // The two parts are rounded separately before they are added. For example, fields
                // 1 to 15 totalling 48000 plus 2000 across 140, 150 and 160 give 50000.
                summaryCopy.R[16] = MathUtil.CRound(summaryCopy.Sum(1, 15)) + MathUtil.CRound(summaryCopy.NCSum(new[] { 140, 150, 160 }));
            }
            summary0[20] = MathUtil.CRound(client.T1[103]);
            summary0[21] = MathUtil.CRound(client.T1[104]);
            summary0[151] = MathUtil.CRound(client.T1[137]);
            summary0[22] = MathUtil.CRound(client.T1[106]);
            summary0[153] = MathUtil.CRound(client.T1[135]);
            summary0[23] = MathUtil.CRound(client.T1[107]);
            summary0[17] = MathUtil.CRound(client.T1[108]);
            summary0[24] = MathUtil.CRound(client.T1[110]);
            summary0[25] = MathUtil.CRound(client.T1[111]);
            summary0[26] = MathUtil.CRound(client.T1[112]);
            summary0[27] = MathUtil.CRound(client.T1[113]);
            // Several column 0 fields join two T1 fields, such as 121 and 134 here, so one summary
            // line can stand for two return lines.
            summary0[156] = MathUtil.CRound((client.T1[121] + client.T1[134]));
            summary0[18] = MathUtil.CRound(client.T1[114]);
            summary0[28] = MathUtil.CRound(client.T1[115]);
            summary0[29] = MathUtil.CRound(client.T1[119]);
            summary0[30] = MathUtil.CRound((client.T1[116] + client.T1[136]));
            summary0[31] = MathUtil.CRound(client.T1[120]);
            // This must run after the loop at 43 because it reads R[16]. For example, 50000
            // minus 8000 in fields 20 to 30 and 2000 in the extra list gives 40000 before
            // CFindPos.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                summaryCopy.R[31] = MathUtil.CRound(MathUtil.CFindPos(((summaryCopy.R[16] - summaryCopy.Sum(20, 30)) - summaryCopy.NCSum(new[] { 17, 156, 18, 151, 153 }))));
            }
            summary0[38] = MathUtil.CRound(client.T1[122]);
            summary0[19] = MathUtil.CRound(client.T1[123]);
            summary0[41] = MathUtil.CRound(client.T1[124]);
            summary0[42] = MathUtil.CRound(client.T1[125]);
            summary0[43] = MathUtil.CRound(client.T1.NCSum(new[] { 126, 127, 128 }));
            summary0[44] = MathUtil.CRound(client.T1[129]);
            summary0[45] = MathUtil.CRound(client.T1[130]);
            summary0[46] = MathUtil.CRound(client.T1[131]);
            // Column 0 field 47 is rounded first and then passed through CFindPos. The loops use
            // the other order, or wrap it twice.
            summary0[47] = MathUtil.CFindPos(MathUtil.CRound(client.T1[133]));
            // This reads R[31], so it must follow the loop at 65.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // For example, R[31] = 40000 minus 6000 across the eight listed fields gives
                // 34000. CFindPos is applied both before and after rounding.
                summaryCopy.R[47] = MathUtil.CFindPos(MathUtil.CRound(MathUtil.CFindPos((summaryCopy.R[31] - summaryCopy.NCSum(new[] { 19, 41, 42, 43, 44, 45, 46, 38 })))));
            }
            summary0[60] = MathUtil.CRound(client.Schedule1[94]);
            summary0[61] = MathUtil.CRound(client.Schedule1[95]);
            summary0[62] = MathUtil.CRound(client.Schedule1.Sum(98, 99));
            summary0[154] = MathUtil.CRound(client.Schedule1[136]);
            summary0[155] = MathUtil.CRound((client.Schedule1[100] + client.Schedule1[105]));
            summary0[157] = MathUtil.CRound((client.Schedule1.NCSum(new[] { 25, 101, 102, 133, 134, 135 }) + client.Schedule1[103]));
            summary0[141] = MathUtil.CRound(client.Schedule1[148]);
            summary0[142] = MathUtil.CRound(client.Schedule1[131]);
            summary0[143] = MathUtil.CRound(client.Schedule1[132]);
            summary0[158] = MathUtil.CRound(client.Schedule1[137]);
            summary0[148] = MathUtil.CRound(client.Schedule1[149]);
            summary0[162] = MathUtil.CRound(client.Schedule1[146]);
            summary0[75] = MathUtil.CRound(client.Schedule1[130]);
            summary0[66] = MathUtil.CRound(client.Schedule1[104]);
            summary0[67] = MathUtil.CRound(client.Schedule1[106]);
            summary0[68] = MathUtil.CRound(client.Schedule1[109]);
            // Field 34 is filled from Schedule1 here, and each list at the credit total below
            // includes it.
            summary0[34] = MathUtil.CRound(client.Schedule1[108]);
            summary0[69] = MathUtil.CRound(client.Schedule1.NCSum(new[] { 107, 110, 111 }));
            summary0[70] = MathUtil.CRound(client.Schedule1[116]);
            summary0[71] = MathUtil.CRound(client.Schedule1[117]);
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // The field list shrinks by column. Column 1 adds 141 and 148. Column 2 drops
                // both. Columns 3 and 4 also drop 162. A field added to one list is not picked up
                // by the others.
                switch (i)
                {
                    case 1:
                        summaryCopy.R[71] = MathUtil.CRound(summaryCopy.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 141, 142, 143, 154, 158, 148, 162 }) + summaryCopy.Sum(66, 70));
                        break;

                    case 2:
                        summaryCopy.R[71] = MathUtil.CRound(summaryCopy.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 142, 143, 154, 158, 162 }) + summaryCopy.Sum(66, 70));
                        break;

                    case 3:
                    case 4:
                        summaryCopy.R[71] = MathUtil.CRound(summaryCopy.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 142, 143, 154, 158 }) + summaryCopy.Sum(66, 70));
                        break;
                }
            }
            // Column 0 field 72 is read from Schedule1, so the rate choice below never touches
            // column 0.
            summary0[72] = MathUtil.CRound(client.Schedule1[118]);
            // This needs R[71] from the loop at 104. The product is passed through CDollar and
            // then CRound.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                switch (i)
                {
                    case 1:
                    case 2:
                    case 3:
                        // Columns 1 to 3 share TaxCreditRate. Only column 4 uses
                        // TaxCreditRate2007.
                        summaryCopy.R[72] = MathUtil.CRound(MathUtil.CDollar((summaryCopy.R[71] * TaxConstants.TaxCreditRate)));
                        break;

                    case 4:
                        summaryCopy.R[72] = MathUtil.CRound(MathUtil.CDollar((summaryCopy.R[71] * TaxConstants.TaxCreditRate2007)));
                        break;
                }
            }
            summary0[73] = MathUtil.CRound(client.Schedule1[119]);
            summary0[74] = MathUtil.CRound(client.Schedule1[120]);
            // This needs R[72] from the loop at 124.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // The result is overwritten into field 74, one of the fields it could read. Column
                // 0 field 74 instead comes from Schedule1[120].
                summaryCopy.R[74] = MathUtil.CRound(summaryCopy.Sum(72, 73));
            }
            summary0[90] = MathUtil.CRound(client.Schedule1[9]);
            summary0[91] = MathUtil.CRound(client.Schedule1[10]);
            summary0[92] = MathUtil.CRound(client.Schedule1[11]);
            summary0[93] = MathUtil.CRound((client.Schedule1[12] + client.Schedule1[13]));
            summary0[94] = MathUtil.CRound(client.Schedule1[15]);
            // This loop fills R[94], which the loop at 160 reads. That loop in turn feeds
            // R[88] to 173, so the three loops keep this order.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // For example, 90 = 12000 minus 3000 across 91 to 93 gives 9000.
                summaryCopy.R[94] = MathUtil.CRound(MathUtil.CFindPos((summaryCopy.R[90] - summaryCopy.Sum(91, 93))));
            }
            summary0[95] = MathUtil.CRound(client.Schedule1[16]);
            summary0[96] = MathUtil.CRound((client.Schedule1[30] + client.Schedule1[31]));
            summary0[88] = MathUtil.CRound(client.Schedule1[32]);
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // Continuing that example, 94 = 9000 plus 95 = 500, minus 96 = 500, gives 9000 in
                // field 88.
                summaryCopy.R[88] = MathUtil.CRound(MathUtil.CFindPos((summaryCopy.NCSum(new[] { 94, 95 }) - summaryCopy.R[96])));
            }
            summary0[97] = MathUtil.CRound((client.Schedule1.Sum(122, 123) + client.Schedule1[27]));
            summary0[98] = MathUtil.CRound(client.Schedule1[125]);
            // Column 0 field 89 is the only value here read from T691, and it is wrapped in
            // CFindPos before rounding.
            summary0[89] = MathUtil.CRound(MathUtil.CFindPos(client.T691[122]));
            summary0[161] = MathUtil.CRound(client.Schedule1[141]);
            // Column 0 field 35 applies CFindPos after rounding, matching the order in the loop
            // below.
            summary0[35] = MathUtil.CFindPos(MathUtil.CRound(client.Schedule1[129]));
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // For example, 88 = 9000, minus 97 = 1000 and 98 = 500, plus 300 from 89,
                // 37 and 161, gives 7800 before CFindPos.
                summaryCopy.R[35] = MathUtil.CFindPos(MathUtil.CRound((summaryCopy.R[88] - summaryCopy.R[97] - summaryCopy.R[98] + summaryCopy.NCSum(new[] { 89, 37, 161 }))));
            }
            // Field 37 is set for column 0 after the loop that reads 37. That loop reads only
            // columns 1 to 4, so the order has no effect on it.
            summary0[37] = MathUtil.CRound(client.Schedule1[128]);
            summary0[100] = MathUtil.CRound(client.T1[311]);
            // Field 50 is written through the R accessor from T1.R[8]. The loop below reads it
            // among the fields added into 103.
            summary0.R[50] = MathUtil.CRound(client.T1.R[8]);
            summary0[101] = MathUtil.CRound(client.T1[312]);
            summary0[102] = MathUtil.CRound((client.T1[313] + client.T1[331]));
            summary0[103] = MathUtil.CRound(client.T1[314]);
            // This depends on R[35] from the loop at 170.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                summaryCopy.R[103] = MathUtil.CRound(MathUtil.CFindPos(summaryCopy.NCSum(new[] { 35, 100, 50, 101, 102 })));
            }
            summary0[110] = MathUtil.CRound(client.T1[317]);
            // Here 0 is a field number within column 0, not a column. The R[117] loop below also
            // adds field 0.
            summary0[0] = MathUtil.CRound((client.T1[318] + client.T1[335]));
            summary0[159] = MathUtil.CRound((client.T1[319] + client.T1[329]));
            summary0[36] = MathUtil.CRound(client.T1[330]);
            summary0[152] = MathUtil.CRound(client.T1[336]);
            summary0[113] = MathUtil.CRound(client.T1[323]);
            summary0[114] = MathUtil.CRound(client.T1[324]);
            // Field 115 is copied without CRound, unlike its neighbours, so column 0 holds the T1
            // value exactly as stored.
            summary0[115] = client.T1[326];
            summary0[116] = MathUtil.CRound(client.T1.NCSum(new[] { 321, 322 }));
            summary0[117] = MathUtil.CRound(client.T1[327]);
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                // For columns 1 to 4, R[117] is rebuilt from nine listed fields. This replaces
                // whatever those columns held in 117.
                summaryCopy.R[117] = MathUtil.CRound(summaryCopy.NCSum(new[] { 110, 0, 159, 36, 152, 113, 114, 115, 116 }));
            }
            // Values with a magnitude below 2 are written as 0 in column 0. For example, 1.50 or
            // -1.99 gives 0, while -2.40 is kept and rounded. Columns 1 to 4 apply no such
            // threshold.
            if (Math.Abs(client.T1[328]) >= 2)
            {
                summary0[118] = MathUtil.CRound(client.T1[328]);
            }
            else
            {
                summary0[118] = 0;
            }
            // This needs R[103] and R[117] from the two loops above. For example, 5000 - 6200
            // gives -1200, and the sign is kept.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup summaryCopy = client.T1TaxSummary[i];
                summaryCopy.R[118] = MathUtil.CRound((summaryCopy.R[103] - summaryCopy.R[117]));
            }
            // No loop follows these six copies, so columns 1 to 4 keep whatever these fields
            // already hold.
            summary0[130] = MathUtil.CRound(client.GST[21]);
            summary0[133] = MathUtil.CRound(client.GST[22]);
            summary0[131] = MathUtil.CRound(client.T1ChildTaxBenefit[39]);
            summary0[134] = MathUtil.CRound(client.T1ChildTaxBenefit[11]);
            summary0[132] = MathUtil.CRound(client.T1RRSPLimit[25]);
            summary0[135] = MathUtil.CRound(client.T1RRSPLimit[24]);
        }

        /// <summary>
        /// Adds field Index over every business copy whose owner copy at the same position has at
        /// least one group, with R[0] of that first group above zero. AOwners is indexed by
        /// ABusiness positions, so it needs at least ABusiness.CopyCount copies. With no business
        /// copies the result is 0. For example, values 100, 200 and 300 with owner R[0] of 50, 0
        /// and 100 give 400.
        /// </summary>
        public static decimal CalcCarryForwardBalance_SumBusiness(TMultiSingle ABusiness, TMultiExpanding AOwners, int Index)
        {
            decimal num = 0M;
            // Walking from the last copy down gives the same total as walking up, because only
            // addition is done.
            for (int i = ABusiness.CopyCount - 1; i >= 0; i--)
            {
                // The GroupCount test short-circuits, so a copy with no groups is skipped before
                // its group 0 is read. An R[0] of zero or below also excludes the copy.
                if ((AOwners[i].GroupCount > 0) && (((TSingleGroup) AOwners[i][0]).R[0] > 0M))
                {
                    num += ABusiness[i].R[Index];
                }
            }
            return num;
        }
    }
}
