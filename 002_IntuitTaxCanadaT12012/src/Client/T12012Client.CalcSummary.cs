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
        public static void CalcSummary(T12012Client client)
        {
            LogProcedure("procedure CalcSummary");
            // Five columns, with 0 for the current return and 1 to 4 for earlier years. The count
            // is set before any of indexes 0 to 4 is read.
            client.T1TaxSummary.GroupCount = 5;
            TSingleGroup group = client.T1TaxSummary[0];
            group[1] = MathUtil.CRound((client.T1[20] + client.T1[22]));
            group[2] = MathUtil.CRound(client.T1[23]);
            group[3] = MathUtil.CRound(client.T1[24]);
            group[4] = MathUtil.CRound(client.T1[26]);
            group[150] = MathUtil.CRound(client.T1[52]);
            group[140] = MathUtil.CRound(client.T1[19]);
            group[5] = MathUtil.CRound(client.T1[27]);
            group[6] = MathUtil.CRound(client.T1[28]);
            group[7] = MathUtil.CRound(client.T1[29]);
            group[8] = MathUtil.CRound(client.T1[30]);
            group[160] = MathUtil.CRound(client.T1[363]);
            group[9] = MathUtil.CRound(client.T1[32]);
            group[10] = MathUtil.CRound(client.T1[33]);
            group[11] = MathUtil.CRound(client.T1[34]);
            group[12] = MathUtil.CRound(client.T1[35]);
            group[13] = MathUtil.CRound(client.T1[36]);
            group[14] = MathUtil.CRound(client.T1.NCSum(new[] { 38, 40, 42, 44, 46 }));
            group[15] = MathUtil.CRound(client.T1[50]);
            group[16] = MathUtil.CRound(client.T1[51]);
            // Column 0 copies each total straight from the return, but columns 1 to 4 rebuild it
            // from their own lines. A line added to column 0 must also be added to the sum in the
            // matching loop, or the earlier-year totals will leave it out.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup group2 = client.T1TaxSummary[i];
                // Fields 140, 150 and 160 lie outside the range 1 to 15, so they are added on
                // their own.
                group2.R[16] = MathUtil.CRound(group2.Sum(1, 15)) + MathUtil.CRound(group2.NCSum(new[] { 140, 150, 160 }));
            }
            group[20] = MathUtil.CRound(client.T1[103]);
            group[21] = MathUtil.CRound(client.T1[104]);
            group[151] = MathUtil.CRound(client.T1[137]);
            group[22] = MathUtil.CRound(client.T1[106]);
            group[153] = MathUtil.CRound(client.T1[135]);
            group[23] = MathUtil.CRound(client.T1[107]);
            group[17] = MathUtil.CRound(client.T1[108]);
            group[24] = MathUtil.CRound(client.T1[110]);
            group[25] = MathUtil.CRound(client.T1[111]);
            group[26] = MathUtil.CRound(client.T1[112]);
            group[27] = MathUtil.CRound(client.T1[113]);
            group[156] = MathUtil.CRound((client.T1[121] + client.T1[134]));
            group[18] = MathUtil.CRound(client.T1[114]);
            group[28] = MathUtil.CRound(client.T1[115]);
            group[29] = MathUtil.CRound(client.T1[119]);
            group[30] = MathUtil.CRound((client.T1[116] + client.T1[136]));
            group[31] = MathUtil.CRound(client.T1[120]);
            // This must run after the loop at 43 because it reads R[16]. For example, 50000
            // minus 8000 in fields 20 to 30 and 2000 in the extra list gives 40000 before
            // CFindPos.
            for (int j = 1; j <= 4; j++)
            {
                TSingleGroup group3 = client.T1TaxSummary[j];
                group3.R[31] = MathUtil.CRound(MathUtil.CFindPos(((group3.R[16] - group3.Sum(20, 30)) - group3.NCSum(new[] { 17, 156, 18, 151, 153 }))));
            }
            group[38] = MathUtil.CRound(client.T1[122]);
            group[19] = MathUtil.CRound(client.T1[123]);
            group[41] = MathUtil.CRound(client.T1[124]);
            group[42] = MathUtil.CRound(client.T1[125]);
            group[43] = MathUtil.CRound(client.T1.NCSum(new[] { 126, 127, 128 }));
            group[44] = MathUtil.CRound(client.T1[129]);
            group[45] = MathUtil.CRound(client.T1[130]);
            group[46] = MathUtil.CRound(client.T1[131]);
            group[47] = MathUtil.CFindPos(MathUtil.CRound(client.T1[133]));
            // This reads R[31], so it must follow the loop at 65.
            for (int k = 1; k <= 4; k++)
            {
                TSingleGroup group4 = client.T1TaxSummary[k];
                group4.R[47] = MathUtil.CFindPos(MathUtil.CRound(MathUtil.CFindPos((group4.R[31] - group4.NCSum(new[] { 19, 41, 42, 43, 44, 45, 46, 38 })))));
            }
            group[60] = MathUtil.CRound(client.Schedule1[94]);
            group[61] = MathUtil.CRound(client.Schedule1[95]);
            group[62] = MathUtil.CRound(client.Schedule1.Sum(98, 99));
            group[154] = MathUtil.CRound(client.Schedule1[136]);
            group[155] = MathUtil.CRound((client.Schedule1[100] + client.Schedule1[105]));
            group[157] = MathUtil.CRound((client.Schedule1.NCSum(new[] { 25, 101, 102, 133, 134, 135 }) + client.Schedule1[103]));
            group[141] = MathUtil.CRound(client.Schedule1[148]);
            group[142] = MathUtil.CRound(client.Schedule1[131]);
            group[143] = MathUtil.CRound(client.Schedule1[132]);
            group[158] = MathUtil.CRound(client.Schedule1[137]);
            group[148] = MathUtil.CRound(client.Schedule1[149]);
            group[162] = MathUtil.CRound(client.Schedule1[146]);
            group[75] = MathUtil.CRound(client.Schedule1[130]);
            group[66] = MathUtil.CRound(client.Schedule1[104]);
            group[67] = MathUtil.CRound(client.Schedule1[106]);
            group[68] = MathUtil.CRound(client.Schedule1[109]);
            group[34] = MathUtil.CRound(client.Schedule1[108]);
            group[69] = MathUtil.CRound(client.Schedule1.NCSum(new[] { 107, 110, 111 }));
            group[70] = MathUtil.CRound(client.Schedule1[116]);
            group[71] = MathUtil.CRound(client.Schedule1[117]);
            for (int m = 1; m <= 4; m++)
            {
                TSingleGroup group5 = client.T1TaxSummary[m];
                // The field list shrinks by column. Column 1 adds 141 and 148. Column 2 drops
                // both. Columns 3 and 4 also drop 162. A field added to one list is not picked up
                // by the others.
                switch (m)
                {
                    case 1:
                        group5.R[71] = MathUtil.CRound(group5.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 141, 142, 143, 154, 158, 148, 162 }) + group5.Sum(66, 70));
                        break;

                    case 2:
                        group5.R[71] = MathUtil.CRound(group5.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 142, 143, 154, 158, 162 }) + group5.Sum(66, 70));
                        break;

                    case 3:
                    case 4:
                        group5.R[71] = MathUtil.CRound(group5.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 142, 143, 154, 158 }) + group5.Sum(66, 70));
                        break;
                }
            }
            group[72] = MathUtil.CRound(client.Schedule1[118]);
            // This needs R[71] from the loop at 104. The product is passed through CDollar and
            // then CRound.
            for (int n = 1; n <= 4; n++)
            {
                TSingleGroup group6 = client.T1TaxSummary[n];
                switch (n)
                {
                    case 1:
                    case 2:
                    case 3:
                        group6.R[72] = MathUtil.CRound(MathUtil.CDollar((group6.R[71] * TaxConstants.TaxCreditRate)));
                        break;

                    // Column 4 uses the separate TaxCreditRate2007 constant. Columns 1 to 3 share
                    // TaxCreditRate.
                    case 4:
                        group6.R[72] = MathUtil.CRound(MathUtil.CDollar((group6.R[71] * TaxConstants.TaxCreditRate2007)));
                        break;
                }
            }
            group[73] = MathUtil.CRound(client.Schedule1[119]);
            group[74] = MathUtil.CRound(client.Schedule1[120]);
            // This needs R[72] from the loop at 124.
            for (int num7 = 1; num7 <= 4; num7++)
            {
                TSingleGroup group7 = client.T1TaxSummary[num7];
                group7.R[74] = MathUtil.CRound(group7.Sum(72, 73));
            }
            group[90] = MathUtil.CRound(client.Schedule1[9]);
            group[91] = MathUtil.CRound(client.Schedule1[10]);
            group[92] = MathUtil.CRound(client.Schedule1[11]);
            group[93] = MathUtil.CRound((client.Schedule1[12] + client.Schedule1[13]));
            group[94] = MathUtil.CRound(client.Schedule1[15]);
            // This loop fills R[94], which the loop at 160 reads. That loop in turn feeds
            // R[88] to 173, so the three loops keep this order.
            for (int num8 = 1; num8 <= 4; num8++)
            {
                TSingleGroup group8 = client.T1TaxSummary[num8];
                group8.R[94] = MathUtil.CRound(MathUtil.CFindPos((group8.R[90] - group8.Sum(91, 93))));
            }
            group[95] = MathUtil.CRound(client.Schedule1[16]);
            group[96] = MathUtil.CRound((client.Schedule1[30] + client.Schedule1[31]));
            group[88] = MathUtil.CRound(client.Schedule1[32]);
            for (int num9 = 1; num9 <= 4; num9++)
            {
                TSingleGroup group9 = client.T1TaxSummary[num9];
                group9.R[88] = MathUtil.CRound(MathUtil.CFindPos((group9.NCSum(new[] { 94, 95 }) - group9.R[96])));
            }
            group[97] = MathUtil.CRound((client.Schedule1.Sum(122, 123) + client.Schedule1[27]));
            group[98] = MathUtil.CRound(client.Schedule1[125]);
            group[89] = MathUtil.CRound(MathUtil.CFindPos(client.T691[122]));
            group[161] = MathUtil.CRound(client.Schedule1[141]);
            group[35] = MathUtil.CFindPos(MathUtil.CRound(client.Schedule1[129]));
            for (int num10 = 1; num10 <= 4; num10++)
            {
                TSingleGroup group10 = client.T1TaxSummary[num10];
                // For example, 88 = 9000, minus 97 = 1000 and 98 = 500, plus 300 from 89,
                // 37 and 161, gives 7800 before CFindPos.
                group10.R[35] = MathUtil.CFindPos(MathUtil.CRound((group10.R[88] - group10.R[97] - group10.R[98] + group10.NCSum(new[] { 89, 37, 161 }))));
            }
            group[37] = MathUtil.CRound(client.Schedule1[128]);
            group[100] = MathUtil.CRound(client.T1[311]);
            group.R[50] = MathUtil.CRound(client.T1.R[8]);
            group[101] = MathUtil.CRound(client.T1[312]);
            group[102] = MathUtil.CRound((client.T1[313] + client.T1[331]));
            group[103] = MathUtil.CRound(client.T1[314]);
            // This depends on R[35] from the loop at 170.
            for (int num11 = 1; num11 <= 4; num11++)
            {
                TSingleGroup group11 = client.T1TaxSummary[num11];
                group11.R[103] = MathUtil.CRound(MathUtil.CFindPos(group11.NCSum(new[] { 35, 100, 50, 101, 102 })));
            }
            group[110] = MathUtil.CRound(client.T1[317]);
            // Here 0 is a field index within column 0, not a column index.
            group[0] = MathUtil.CRound((client.T1[318] + client.T1[335]));
            group[159] = MathUtil.CRound((client.T1[319] + client.T1[329]));
            group[36] = MathUtil.CRound(client.T1[330]);
            group[152] = MathUtil.CRound(client.T1[336]);
            group[113] = MathUtil.CRound(client.T1[323]);
            group[114] = MathUtil.CRound(client.T1[324]);
            group[115] = client.T1[326];
            group[116] = MathUtil.CRound(client.T1.NCSum(new[] { 321, 322 }));
            group[117] = MathUtil.CRound(client.T1[327]);
            for (int num12 = 1; num12 <= 4; num12++)
            {
                TSingleGroup group12 = client.T1TaxSummary[num12];
                group12.R[117] = MathUtil.CRound(group12.NCSum(new[] { 110, 0, 159, 36, 152, 113, 114, 115, 116 }));
            }
            // Amounts under 2 either way show as zero in the current column. For example, 1.40 or
            // -1.99 become 0, while 2.00 is kept. Columns 1 to 4 get no such threshold at 212.
            if (Math.Abs(client.T1[328]) >= 2)
            {
                group[118] = MathUtil.CRound(client.T1[328]);
            }
            else
            {
                group[118] = 0;
            }
            // This needs R[103] and R[117] from the two loops above. For example, 5000 - 6200
            // gives -1200, and the sign is kept.
            for (int num13 = 1; num13 <= 4; num13++)
            {
                TSingleGroup group13 = client.T1TaxSummary[num13];
                group13.R[118] = MathUtil.CRound((group13.R[103] - group13.R[117]));
            }
            group[130] = MathUtil.CRound(client.GST[21]);
            group[133] = MathUtil.CRound(client.GST[22]);
            group[131] = MathUtil.CRound(client.T1ChildTaxBenefit[39]);
            group[134] = MathUtil.CRound(client.T1ChildTaxBenefit[11]);
            group[132] = MathUtil.CRound(client.T1RRSPLimit[25]);
            group[135] = MathUtil.CRound(client.T1RRSPLimit[24]);
        }

        /// <summary>
        /// Adds field Index of every business copy whose owner group has at least one entry and a
        /// first-entry R[0] above zero. Owners at zero or below are left out. No copies, or none
        /// qualifying, gives 0.
        /// </summary>
        public static decimal CalcCarryForwardBalance_SumBusiness(TMultiSingle ABusiness, TMultiExpanding AOwners, int Index)
        {
            decimal num = 0M;
            // AOwners is indexed by the same i, so it needs at least ABusiness.CopyCount copies.
            // Walking backwards does not change the sum.
            for (int i = ABusiness.CopyCount - 1; i >= 0; i--)
            {
                if ((AOwners[i].GroupCount > 0) && (((TSingleGroup) AOwners[i][0]).R[0] > 0M))
                {
                    num += ABusiness[i].R[Index];
                }
            }
            return num;
        }
    }
}
