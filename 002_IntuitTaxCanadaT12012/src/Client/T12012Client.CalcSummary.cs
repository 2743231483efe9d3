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
            group[1] = MathUtil.CRound((client.T1[20] + client.T1[0x16]));
            group[2] = MathUtil.CRound(client.T1[0x17]);
            group[3] = MathUtil.CRound(client.T1[0x18]);
            group[4] = MathUtil.CRound(client.T1[0x1a]);
            group[150] = MathUtil.CRound(client.T1[0x34]);
            group[140] = MathUtil.CRound(client.T1[0x13]);
            group[5] = MathUtil.CRound(client.T1[0x1b]);
            group[6] = MathUtil.CRound(client.T1[0x1c]);
            group[7] = MathUtil.CRound(client.T1[0x1d]);
            group[8] = MathUtil.CRound(client.T1[30]);
            group[160] = MathUtil.CRound(client.T1[0x16b]);
            group[9] = MathUtil.CRound(client.T1[0x20]);
            group[10] = MathUtil.CRound(client.T1[0x21]);
            group[11] = MathUtil.CRound(client.T1[0x22]);
            group[12] = MathUtil.CRound(client.T1[0x23]);
            group[13] = MathUtil.CRound(client.T1[0x24]);
            group[14] = MathUtil.CRound(client.T1.NCSum(new[] { 0x26, 40, 0x2a, 0x2c, 0x2e }));
            group[15] = MathUtil.CRound(client.T1[50]);
            group[0x10] = MathUtil.CRound(client.T1[0x33]);
            // Column 0 copies each total straight from the return, but columns 1 to 4 rebuild it
            // from their own lines. A line added to column 0 must also be added to the sum in the
            // matching loop, or the earlier-year totals will leave it out.
            for (int i = 1; i <= 4; i++)
            {
                TSingleGroup group2 = client.T1TaxSummary[i];
                // Fields 140, 150 and 160 lie outside the range 1 to 15, so they are added on
                // their own.
                group2.R[0x10] = MathUtil.CRound(group2.Sum(1, 15)) + MathUtil.CRound(group2.NCSum(new[] { 140, 150, 160 }));
            }
            group[0x14] = MathUtil.CRound(client.T1[0x67]);
            group[0x15] = MathUtil.CRound(client.T1[0x68]);
            group[0x97] = MathUtil.CRound(client.T1[0x89]);
            group[0x16] = MathUtil.CRound(client.T1[0x6a]);
            group[0x99] = MathUtil.CRound(client.T1[0x87]);
            group[0x17] = MathUtil.CRound(client.T1[0x6b]);
            group[0x11] = MathUtil.CRound(client.T1[0x6c]);
            group[0x18] = MathUtil.CRound(client.T1[110]);
            group[0x19] = MathUtil.CRound(client.T1[0x6f]);
            group[0x1a] = MathUtil.CRound(client.T1[0x70]);
            group[0x1b] = MathUtil.CRound(client.T1[0x71]);
            group[0x9c] = MathUtil.CRound((client.T1[0x79] + client.T1[0x86]));
            group[0x12] = MathUtil.CRound(client.T1[0x72]);
            group[0x1c] = MathUtil.CRound(client.T1[0x73]);
            group[0x1d] = MathUtil.CRound(client.T1[0x77]);
            group[30] = MathUtil.CRound((client.T1[0x74] + client.T1[0x88]));
            group[0x1f] = MathUtil.CRound(client.T1[120]);
            // This must run after the loop at 43 because it reads R[0x10]. For example, 50000
            // minus 8000 in fields 20 to 30 and 2000 in the extra list gives 40000 before
            // CFindPos.
            for (int j = 1; j <= 4; j++)
            {
                TSingleGroup group3 = client.T1TaxSummary[j];
                group3.R[0x1f] = MathUtil.CRound(MathUtil.CFindPos(((group3.R[0x10] - group3.Sum(20, 30)) - group3.NCSum(new[] { 0x11, 0x9c, 0x12, 0x97, 0x99 }))));
            }
            group[0x26] = MathUtil.CRound(client.T1[0x7a]);
            group[0x13] = MathUtil.CRound(client.T1[0x7b]);
            group[0x29] = MathUtil.CRound(client.T1[0x7c]);
            group[0x2a] = MathUtil.CRound(client.T1[0x7d]);
            group[0x2b] = MathUtil.CRound(client.T1.NCSum(new[] { 0x7e, 0x7f, 0x80 }));
            group[0x2c] = MathUtil.CRound(client.T1[0x81]);
            group[0x2d] = MathUtil.CRound(client.T1[130]);
            group[0x2e] = MathUtil.CRound(client.T1[0x83]);
            group[0x2f] = MathUtil.CFindPos(MathUtil.CRound(client.T1[0x85]));
            // This reads R[0x1f], so it must follow the loop at 65.
            for (int k = 1; k <= 4; k++)
            {
                TSingleGroup group4 = client.T1TaxSummary[k];
                group4.R[0x2f] = MathUtil.CFindPos(MathUtil.CRound(MathUtil.CFindPos((group4.R[0x1f] - group4.NCSum(new[] { 0x13, 0x29, 0x2a, 0x2b, 0x2c, 0x2d, 0x2e, 0x26 })))));
            }
            group[60] = MathUtil.CRound(client.Schedule1[0x5e]);
            group[0x3d] = MathUtil.CRound(client.Schedule1[0x5f]);
            group[0x3e] = MathUtil.CRound(client.Schedule1.Sum(0x62, 0x63));
            group[0x9a] = MathUtil.CRound(client.Schedule1[0x88]);
            group[0x9b] = MathUtil.CRound((client.Schedule1[100] + client.Schedule1[0x69]));
            group[0x9d] = MathUtil.CRound((client.Schedule1.NCSum(new[] { 0x19, 0x65, 0x66, 0x85, 0x86, 0x87 }) + client.Schedule1[0x67]));
            group[0x8d] = MathUtil.CRound(client.Schedule1[0x94]);
            group[0x8e] = MathUtil.CRound(client.Schedule1[0x83]);
            group[0x8f] = MathUtil.CRound(client.Schedule1[0x84]);
            group[0x9e] = MathUtil.CRound(client.Schedule1[0x89]);
            group[0x94] = MathUtil.CRound(client.Schedule1[0x95]);
            group[0xa2] = MathUtil.CRound(client.Schedule1[0x92]);
            group[0x4b] = MathUtil.CRound(client.Schedule1[130]);
            group[0x42] = MathUtil.CRound(client.Schedule1[0x68]);
            group[0x43] = MathUtil.CRound(client.Schedule1[0x6a]);
            group[0x44] = MathUtil.CRound(client.Schedule1[0x6d]);
            group[0x22] = MathUtil.CRound(client.Schedule1[0x6c]);
            group[0x45] = MathUtil.CRound(client.Schedule1.NCSum(new[] { 0x6b, 110, 0x6f }));
            group[70] = MathUtil.CRound(client.Schedule1[0x74]);
            group[0x47] = MathUtil.CRound(client.Schedule1[0x75]);
            for (int m = 1; m <= 4; m++)
            {
                TSingleGroup group5 = client.T1TaxSummary[m];
                // The field list shrinks by column. Column 1 adds 0x8d and 0x94. Column 2 drops
                // both. Columns 3 and 4 also drop 0xa2. A field added to one list is not picked up
                // by the others.
                switch (m)
                {
                    case 1:
                        group5.R[0x47] = MathUtil.CRound(group5.NCSum(new[] { 0x22, 60, 0x3d, 0x3e, 0x4b, 0x9b, 0x9d, 0x8d, 0x8e, 0x8f, 0x9a, 0x9e, 0x94, 0xa2 }) + group5.Sum(0x42, 70));
                        break;

                    case 2:
                        group5.R[0x47] = MathUtil.CRound(group5.NCSum(new[] { 0x22, 60, 0x3d, 0x3e, 0x4b, 0x9b, 0x9d, 0x8e, 0x8f, 0x9a, 0x9e, 0xa2 }) + group5.Sum(0x42, 70));
                        break;

                    case 3:
                    case 4:
                        group5.R[0x47] = MathUtil.CRound(group5.NCSum(new[] { 0x22, 60, 0x3d, 0x3e, 0x4b, 0x9b, 0x9d, 0x8e, 0x8f, 0x9a, 0x9e }) + group5.Sum(0x42, 70));
                        break;
                }
            }
            group[0x48] = MathUtil.CRound(client.Schedule1[0x76]);
            // This needs R[0x47] from the loop at 104. The product is passed through CDollar and
            // then CRound.
            for (int n = 1; n <= 4; n++)
            {
                TSingleGroup group6 = client.T1TaxSummary[n];
                switch (n)
                {
                    case 1:
                    case 2:
                    case 3:
                        group6.R[0x48] = MathUtil.CRound(MathUtil.CDollar((group6.R[0x47] * TaxConstants.TaxCreditRate)));
                        break;

                    // Column 4 uses the separate TaxCreditRate2007 constant. Columns 1 to 3 share
                    // TaxCreditRate.
                    case 4:
                        group6.R[0x48] = MathUtil.CRound(MathUtil.CDollar((group6.R[0x47] * TaxConstants.TaxCreditRate2007)));
                        break;
                }
            }
            group[0x49] = MathUtil.CRound(client.Schedule1[0x77]);
            group[0x4a] = MathUtil.CRound(client.Schedule1[120]);
            // This needs R[0x48] from the loop at 124.
            for (int num7 = 1; num7 <= 4; num7++)
            {
                TSingleGroup group7 = client.T1TaxSummary[num7];
                group7.R[0x4a] = MathUtil.CRound(group7.Sum(0x48, 0x49));
            }
            group[90] = MathUtil.CRound(client.Schedule1[9]);
            group[0x5b] = MathUtil.CRound(client.Schedule1[10]);
            group[0x5c] = MathUtil.CRound(client.Schedule1[11]);
            group[0x5d] = MathUtil.CRound((client.Schedule1[12] + client.Schedule1[13]));
            group[0x5e] = MathUtil.CRound(client.Schedule1[15]);
            // This loop fills R[0x5e], which the loop at 160 reads. That loop in turn feeds
            // R[0x58] to 173, so the three loops keep this order.
            for (int num8 = 1; num8 <= 4; num8++)
            {
                TSingleGroup group8 = client.T1TaxSummary[num8];
                group8.R[0x5e] = MathUtil.CRound(MathUtil.CFindPos((group8.R[90] - group8.Sum(0x5b, 0x5d))));
            }
            group[0x5f] = MathUtil.CRound(client.Schedule1[0x10]);
            group[0x60] = MathUtil.CRound((client.Schedule1[0x1e] + client.Schedule1[0x1f]));
            group[0x58] = MathUtil.CRound(client.Schedule1[0x20]);
            for (int num9 = 1; num9 <= 4; num9++)
            {
                TSingleGroup group9 = client.T1TaxSummary[num9];
                group9.R[0x58] = MathUtil.CRound(MathUtil.CFindPos((group9.NCSum(new[] { 0x5e, 0x5f }) - group9.R[0x60])));
            }
            group[0x61] = MathUtil.CRound((client.Schedule1.Sum(0x7a, 0x7b) + client.Schedule1[0x1b]));
            group[0x62] = MathUtil.CRound(client.Schedule1[0x7d]);
            group[0x59] = MathUtil.CRound(MathUtil.CFindPos(client.T691[0x7a]));
            group[0xa1] = MathUtil.CRound(client.Schedule1[0x8d]);
            group[0x23] = MathUtil.CFindPos(MathUtil.CRound(client.Schedule1[0x81]));
            for (int num10 = 1; num10 <= 4; num10++)
            {
                TSingleGroup group10 = client.T1TaxSummary[num10];
                // For example, 0x58 = 9000, minus 0x61 = 1000 and 0x62 = 500, plus 300 from 0x59,
                // 0x25 and 0xa1, gives 7800 before CFindPos.
                group10.R[0x23] = MathUtil.CFindPos(MathUtil.CRound((group10.R[0x58] - group10.R[0x61] - group10.R[0x62] + group10.NCSum(new[] { 0x59, 0x25, 0xa1 }))));
            }
            group[0x25] = MathUtil.CRound(client.Schedule1[0x80]);
            group[100] = MathUtil.CRound(client.T1[0x137]);
            group.R[50] = MathUtil.CRound(client.T1.R[8]);
            group[0x65] = MathUtil.CRound(client.T1[0x138]);
            group[0x66] = MathUtil.CRound((client.T1[0x139] + client.T1[0x14b]));
            group[0x67] = MathUtil.CRound(client.T1[0x13a]);
            // This depends on R[0x23] from the loop at 170.
            for (int num11 = 1; num11 <= 4; num11++)
            {
                TSingleGroup group11 = client.T1TaxSummary[num11];
                group11.R[0x67] = MathUtil.CRound(MathUtil.CFindPos(group11.NCSum(new[] { 0x23, 100, 50, 0x65, 0x66 })));
            }
            group[110] = MathUtil.CRound(client.T1[0x13d]);
            // Here 0 is a field index within column 0, not a column index.
            group[0] = MathUtil.CRound((client.T1[0x13e] + client.T1[0x14f]));
            group[0x9f] = MathUtil.CRound((client.T1[0x13f] + client.T1[0x149]));
            group[0x24] = MathUtil.CRound(client.T1[0x14a]);
            group[0x98] = MathUtil.CRound(client.T1[0x150]);
            group[0x71] = MathUtil.CRound(client.T1[0x143]);
            group[0x72] = MathUtil.CRound(client.T1[0x144]);
            group[0x73] = client.T1[0x146];
            group[0x74] = MathUtil.CRound(client.T1.NCSum(new[] { 0x141, 0x142 }));
            group[0x75] = MathUtil.CRound(client.T1[0x147]);
            for (int num12 = 1; num12 <= 4; num12++)
            {
                TSingleGroup group12 = client.T1TaxSummary[num12];
                group12.R[0x75] = MathUtil.CRound(group12.NCSum(new[] { 110, 0, 0x9f, 0x24, 0x98, 0x71, 0x72, 0x73, 0x74 }));
            }
            // Amounts under 2 either way show as zero in the current column. For example, 1.40 or
            // -1.99 become 0, while 2.00 is kept. Columns 1 to 4 get no such threshold at 212.
            if (Math.Abs(client.T1[0x148]) >= 2)
            {
                group[0x76] = MathUtil.CRound(client.T1[0x148]);
            }
            else
            {
                group[0x76] = 0;
            }
            // This needs R[0x67] and R[0x75] from the two loops above. For example, 5000 - 6200
            // gives -1200, and the sign is kept.
            for (int num13 = 1; num13 <= 4; num13++)
            {
                TSingleGroup group13 = client.T1TaxSummary[num13];
                group13.R[0x76] = MathUtil.CRound((group13.R[0x67] - group13.R[0x75]));
            }
            group[130] = MathUtil.CRound(client.GST[0x15]);
            group[0x85] = MathUtil.CRound(client.GST[0x16]);
            group[0x83] = MathUtil.CRound(client.T1ChildTaxBenefit[0x27]);
            group[0x86] = MathUtil.CRound(client.T1ChildTaxBenefit[11]);
            group[0x84] = MathUtil.CRound(client.T1RRSPLimit[0x19]);
            group[0x87] = MathUtil.CRound(client.T1RRSPLimit[0x18]);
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
