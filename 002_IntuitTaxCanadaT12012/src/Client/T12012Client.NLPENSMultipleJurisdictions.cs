/*
 * Computes the multiple-jurisdiction versions of three provincial form groups (NF428MJ, PE428MJ
 * and NS428MJ), plus a T5006 step that feeds NB428 and NB428MJ. Each calculation method copies
 * amounts from the ordinary form group (NF428, PE428 or NS428), from the matching T2203
 * non-refundable credit group and from the credits groups, and then works forward cell by cell.
 * Nearly every step reads cells written by earlier steps in the same method, so the statement
 * order is part of the logic. Helper calls such as CalcNLT5006, CalcT1297,
 * CalcProvincialAdjustedFamilyIncomeMJ and CalcT1285 sit right before the steps that read cells
 * they are expected to fill. All state lives in the client object's groups, and the NF method also
 * reads the spouse's NF428MJ.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using System;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client: T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Fills NF428MJ from NF428, T2203NFNRTC, NFCredits, NFCreditsPolitical and T2203Income row
        /// 9, then hands off to CalcProvincialTaxMJ. The allocation uses a percentage held in
        /// NF428MJ[20], read from T2203Income[9].R[5]. For example, with NF428MJ[19] = 10,000 and
        /// [20] = 60, CSafeDivide(60, 100) gives 0.6, so [21] = CDollar(6,000). The remaining share
        /// is [28] = 100 − 60 = 40, so a credit total of [27] = 1,500 gives [29] = 600. T1Spouse
        /// may be null. Province is used only in the final CalcProvincialTaxMJ call.
        /// </summary>
        public static void CalcNF428MJ(T12012Client T1Client, T12012Client T1Spouse, T1Province Province)
        {
            // Line 100
            T1Client.NF428MJ[0] = T1Client.NF428[1];
            // Receives the taxable amount just copied into NF428MJ[0] along with the NF thresholds
            // and rates, and is passed NF428MJToni. The next step reads NF428MJToni through
            // SumSlips(6), so this call has to run first.
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NF428MJ[0], T1Client.NF428MJToni, TaxConstants.NFTaxIncomeThreshold, TaxConstants.NFTaxTaxOnIncomeThreshold, TaxConstants.NFTaxRates);
            // Line 101
            T1Client.NF428MJ[1] = T1Client.NF428MJToni.SumSlips(6);
            // Line 102
            T1Client.NF428MJ[2] = T1Client.NF428[68];
            // Line 103
            T1Client.NF428MJ[3] = T1Client.NF428MJ.NCSum(new int[]
            {
        1,
        2
            });
            // Line 104
            T1Client.NF428MJ[4] = T1Client.T2203NFNRTC[66];
            // Line 107
            T1Client.NF428MJ[7] = MathUtil.CFindMax(T1Client.NFCredits[82], T1Client.NFCredits[90]);
            // Line 108
            T1Client.NF428MJ[8] = T1Client.NF428[74];
            // Line 109
            T1Client.NF428MJ[9] = TaxConstants.NFOverseasEmploymentTaxCreditRate;
            // Line 110
            T1Client.NF428MJ[10] = MathUtil.CDollar(T1Client.NF428MJ[8] * MathUtil.CSafeDivide(T1Client.NF428MJ[9], 100M));
            // Line 111
            T1Client.NF428MJ[11] = T1Client.NF428[77];
            // Line 112
            T1Client.NF428MJ[12] = TaxConstants.NFMinimumTaxCarryOverRate;
            // Line 113
            T1Client.NF428MJ[13] = MathUtil.CDollar(T1Client.NF428MJ[11] * MathUtil.CSafeDivide(T1Client.NF428MJ[12], 100M));
            // Line 114
            T1Client.NF428MJ[14] = T1Client.NF428MJ.NCSum(new int[]
            {
        4,
        7,
        10,
        13
            });
            // Line 115
            T1Client.NF428MJ[15] = MathUtil.CFindPos(T1Client.NF428MJ[3] - T1Client.NF428MJ[14]);
            // Line 116
            T1Client.NF428MJ[16] = T1Client.NF428[114];
            // Line 117
            T1Client.NF428MJ[17] = TaxConstants.NFMinimumTaxCarryOverRate;
            // Line 118
            T1Client.NF428MJ[18] = MathUtil.CDollar(T1Client.NF428MJ[16] * MathUtil.CSafeDivide(T1Client.NF428MJ[17], 100M));
            // Line 119
            T1Client.NF428MJ[19] = T1Client.NF428MJ.NCSum(new int[]
            {
        15,
        18
            });
            // Line 120
            T1Client.NF428MJ[20] = ((TSingleGroup)T1Client.T2203Income[9]).R[5];
            // Line 121
            T1Client.NF428MJ[21] = MathUtil.CDollar(T1Client.NF428MJ[19] * MathUtil.CSafeDivide(T1Client.NF428MJ[20], 100M));
            // Line 123
            T1Client.NF428MJ[22] = T1Client.T2203NFNRTC.NCSum(new int[]
            {
        19,
        30
            });
            // Line 124
            T1Client.NF428MJ[23] = TaxConstants.NFTaxRates[0];
            // Line 125
            T1Client.NF428MJ[24] = MathUtil.CDollar(T1Client.NF428MJ[22] * MathUtil.CSafeDivide(T1Client.NF428MJ[23], 100M));
            // Line 126
            T1Client.NF428MJ[25] = T1Client.NF428MJ[7];
            // Line 127
            T1Client.NF428MJ[26] = T1Client.NF428MJ[10];
            // Line 128
            T1Client.NF428MJ[27] = T1Client.NF428MJ.NCSum(new int[]
            {
        24,
        25,
        26
            });
            // Line 129
            T1Client.NF428MJ[28] = MathUtil.CDollar(100m - T1Client.NF428MJ[20]);
            // Line 130
            T1Client.NF428MJ[29] = MathUtil.CDollar(T1Client.NF428MJ[27] * MathUtil.CSafeDivide(T1Client.NF428MJ[28], 100M));
            // Line 131
            T1Client.NF428MJ[30] = MathUtil.CFindPos(T1Client.NF428MJ[21] - T1Client.NF428MJ[29]);
            // Line 132
            T1Client.NF428MJ[31] = T1Client.NF428MJ[30];
            // Line 139
            T1Client.NF428MJ[38] = T1Client.NF428[87];
            // Line 140
            T1Client.NF428MJ[39] = MathUtil.CFindPos(T1Client.NF428MJ[31] - T1Client.NF428MJ[38]);
            // Line 145
            T1Client.NF428MJ[40] = MathUtil.CFindMaxList(new decimal[]
            {
        ((TSingleGroup)T1Client.NFCreditsPolitical[0]).R[0],
        ((TSingleGroup)T1Client.NFCreditsPolitical[1]).R[0],
        ((TSingleGroup)T1Client.NFCreditsPolitical[2]).R[0]
            });
            // Line 147
            T1Client.NF428MJ[41] = MathUtil.CFindMaxList(new decimal[]
            {
        ((TSingleGroup)T1Client.NFCreditsPolitical[0]).R[6],
        ((TSingleGroup)T1Client.NFCreditsPolitical[1]).R[6],
        ((TSingleGroup)T1Client.NFCreditsPolitical[2]).R[6]
            });
            // Line 149
            T1Client.NF428MJ[42] = MathUtil.CFindPos(T1Client.NF428MJ[39] - T1Client.NF428MJ[41]);
            // NF428MJ[54] is not assigned anywhere in this method, yet the next step subtracts it
            // from [42]. This call therefore has to stay ahead of that subtraction.
            CalcNLT5006(T1Client);
            // Line 161
            T1Client.NF428MJ[55] = MathUtil.CFindPos(T1Client.NF428MJ[42] - T1Client.NF428MJ[54]);
            // Runs once NF428MJ[55] is known. It is passed true, the same second argument given to
            // CalcT1297 and CalcT1285 in these MJ calculations.
            CalcT1272(T1Client, true);
            // Line 165
            T1Client.NF428MJ[56] = T1Client.NF428[38];
            // Line 166
            T1Client.NF428MJ[57] = MathUtil.CFindPos(T1Client.NF428MJ[55] - T1Client.NF428MJ[56]);
            // NF428MJ[118] is read immediately afterwards to compute [119] and is not assigned in
            // this method. This call must therefore come after [57] is set and before [119] is
            // computed.
            CalcT1297(T1Client, true);
            // Line 283
            T1Client.NF428MJ[119] = MathUtil.CFindPos(T1Client.NF428MJ[57] - T1Client.NF428MJ[118]);
            // Line 173
            if (T1Spouse != null)
            {
                // Applies only when a spouse object exists. A spouse amount above zero in element
                // 2 of the spouse's T2203Income row 9 selects the spouse's own NF428MJ result;
                // otherwise the client's NF428[40] is used.
                if (((TSingleGroup)T1Spouse.T2203Income[9])[2] > Decimal.Zero)
                {
                    // Reads whatever the spouse's NF428MJ cell 74 holds at this moment. It is
                    // current only if the spouse's CalcNF428MJ has already run, so the order in
                    // which the two partners are calculated matters.
                    T1Client.NF428MJ[58] = T1Spouse.NF428MJ.PeekR(74);
                }
                else
                {
                    // The spouse has no positive amount in that T2203Income cell, so the client's
                    // regular NF428[40] is carried over instead.
                    T1Client.NF428MJ[58] = T1Client.NF428[40];
                }
            }
            else
            {
                // With no spouse, zero is stored, so [59] is simply computed from [119] with
                // nothing subtracted.
                T1Client.NF428MJ[58] = Decimal.Zero;
            }
            // Line 175
            T1Client.NF428MJ[59] = MathUtil.CFindPos(T1Client.NF428MJ[119] - T1Client.NF428MJ[58]);
            // NF428MJ[132] is copied into [117] a few steps later and is not set in this method.
            // This call has to come before that copy.
            CalcProvincialAdjustedFamilyIncomeMJ(T1Client.NF428, T1Client.NF428MJ);
            // Line 283
            T1Client.NF428MJ[120] = T1Client.NF428MJ[59];
            // Line 182
            T1Client.NF428MJ[60] = T1Client.NF428[42];
            // Line 183
            T1Client.NF428MJ[61] = T1Client.NF428[43];
            // Line 184
            T1Client.NF428MJ[62] = T1Client.NF428[44];
            // Line 185
            T1Client.NF428MJ[63] = T1Client.NF428MJ.NCSum(new int[]
            {
        60,
        61,
        62
            });
            // Line 283
            T1Client.NF428MJ[117] = T1Client.NF428MJ[132];
            // Line 189
            T1Client.NF428MJ[67] = T1Client.NF428[49];
            // Line 190
            T1Client.NF428MJ[68] = MathUtil.CFindPos(T1Client.NF428MJ[117] - T1Client.NF428MJ[67]);
            // Line 191
            T1Client.NF428MJ[69] = TaxConstants.NFLowIncomeRate;
            // Line 192
            T1Client.NF428MJ[70] = MathUtil.CDollar(T1Client.NF428MJ[68] * MathUtil.CSafeDivide(T1Client.NF428MJ[69], 100M));
            // Line 193
            T1Client.NF428MJ[71] = MathUtil.CFindPos(T1Client.NF428MJ[63] - T1Client.NF428MJ[70]);
            // Line 195
            T1Client.NF428MJ[47] = MathUtil.CFindPos(T1Client.NF428MJ[120] - T1Client.NF428MJ[71]);
            // Line 196
            T1Client.NF428MJ[72] = T1Client.NF428MJ[71];
            // Line 283
            T1Client.NF428MJ[73] = T1Client.NF428MJ[119];
            // Line 198
            T1Client.NF428MJ[74] = MathUtil.CFindPos(T1Client.NF428MJ[72] - T1Client.NF428MJ[73]);
            // Runs last so that it sees every NF428MJ cell computed above. It is the only place
            // the Province argument is used.
            CalcProvincialTaxMJ(T1Client, Province);
        }

        /// <summary>
        /// Same overall flow as CalcNF428MJ, but for PE428MJ, with three differences. There is no
        /// spouse input. A surtax is applied on the portion of [31] above PESurtaxBase, prorated by
        /// the same percentage [20]. The low-income reduction is compared against PE428[31] through
        /// CFindMax before proration. Example of the surtax: [33] = 4,000 and a PESurtaxRate of 10
        /// give [35] = 400, and with [36] = 60 this yields [37] = 240. Some cells are filled after
        /// CalcProvincialTaxMJ returns, and that call does not see them.
        /// </summary>
        public static void CalcPE428MJ(T12012Client T1Client, T1Province Province)
        {
            // Line 500
            T1Client.PE428MJ[0] = T1Client.PE428[1];
            // Writes into PE428MJToni, which SumSlips(6) reads on the next step, so this call must
            // precede that step. The call uses the PE thresholds and rates.
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.PE428MJ[0], T1Client.PE428MJToni, TaxConstants.PETaxIncomeThreshold, TaxConstants.PETaxTaxOnIncomeThreshold, TaxConstants.PETaxRates);
            // Line 501
            T1Client.PE428MJ[1] = T1Client.PE428MJToni.SumSlips(6);
            // Line 502
            T1Client.PE428MJ[2] = T1Client.PE428[44];
            // Line 503
            T1Client.PE428MJ[3] = T1Client.PE428MJ.NCSum(new Int32[]
            {
        1,
        2
            });
            // Line 504
            T1Client.PE428MJ[4] = T1Client.T2203PENRTC[66];
            // Line 507
            T1Client.PE428MJ[7] = MathUtil.CFindMax(T1Client.PECredits[82], T1Client.PECredits[90]);
            // Line 508
            T1Client.PE428MJ[8] = T1Client.PE428[50];
            // Line 509
            T1Client.PE428MJ[9] = TaxConstants.PEOverseasEmploymentTaxCreditRate;
            // Line 510
            T1Client.PE428MJ[10] = MathUtil.CDollar(T1Client.PE428MJ[8] * MathUtil.CSafeDivide(T1Client.PE428MJ[9], 100M));
            // Line 511
            T1Client.PE428MJ[11] = T1Client.PE428[53];
            // Line 512
            T1Client.PE428MJ[12] = TaxConstants.PEMinimumTaxCarryOverRate;
            // Line 513
            T1Client.PE428MJ[13] = MathUtil.CDollar(T1Client.PE428MJ[11] * MathUtil.CSafeDivide(T1Client.PE428MJ[12], 100M));
            // Line 514
            T1Client.PE428MJ[14] = T1Client.PE428MJ.NCSum(new Int32[]
            {
        4,
        7,
        10,
        13
            });
            // Line 515
            T1Client.PE428MJ[15] = MathUtil.CFindPos(T1Client.PE428MJ[3] - T1Client.PE428MJ[14]);
            // Line 516
            T1Client.PE428MJ[16] = T1Client.PE428[114];
            // Line 517
            T1Client.PE428MJ[17] = TaxConstants.PEMinimumTaxCarryOverRate;
            // Line 518
            T1Client.PE428MJ[18] = MathUtil.CDollar(T1Client.PE428MJ[16] * MathUtil.CSafeDivide(T1Client.PE428MJ[17], 100M));
            // Line 519
            T1Client.PE428MJ[19] = T1Client.PE428MJ.NCSum(new Int32[]
            {
        15,
        18
            });
            // Line 520
            T1Client.PE428MJ[20] = ((TSingleGroup)T1Client.T2203Income[8]).R[5];
            // Line 521
            T1Client.PE428MJ[21] = MathUtil.CDollar(T1Client.PE428MJ[19] * MathUtil.CSafeDivide(T1Client.PE428MJ[20], 100M));
            // Line 523
            T1Client.PE428MJ[22] = T1Client.T2203PENRTC.NCSum(new Int32[]
            {
        19,
        27,
        70
            });
            // Line 524
            T1Client.PE428MJ[23] = TaxConstants.PETaxRates[0];
            // Line 525
            T1Client.PE428MJ[24] = MathUtil.CDollar(T1Client.PE428MJ[22] * MathUtil.CSafeDivide(T1Client.PE428MJ[23], 100M));
            // Line 526
            T1Client.PE428MJ[25] = T1Client.PE428MJ[7];
            // Line 527
            T1Client.PE428MJ[26] = T1Client.PE428MJ[10];
            // Line 528
            T1Client.PE428MJ[27] = T1Client.PE428MJ.NCSum(new Int32[]
            {
        24,
        25,
        26
            });
            // Line 529
            T1Client.PE428MJ[28] = MathUtil.CDollar(100m - T1Client.PE428MJ[20]);
            // Line 530
            T1Client.PE428MJ[29] = MathUtil.CDollar(T1Client.PE428MJ[27] * MathUtil.CSafeDivide(T1Client.PE428MJ[28], 100M));
            // Line 531
            T1Client.PE428MJ[30] = MathUtil.CFindPos(T1Client.PE428MJ[21] - T1Client.PE428MJ[29]);
            // Line 533
            T1Client.PE428MJ[31] = T1Client.PE428MJ[19];
            // Line 534
            T1Client.PE428MJ[32] = TaxConstants.PESurtaxBase;
            // Line 535
            T1Client.PE428MJ[33] = MathUtil.CFindPos(T1Client.PE428MJ[31] - T1Client.PE428MJ[32]);
            // Line 536
            T1Client.PE428MJ[34] = TaxConstants.PESurtaxRate;
            // Line 537
            T1Client.PE428MJ[35] = MathUtil.CDollar(T1Client.PE428MJ[33] * MathUtil.CSafeDivide(T1Client.PE428MJ[34], 100M));
            // Line 538
            T1Client.PE428MJ[36] = T1Client.PE428MJ[20];
            // Line 539
            T1Client.PE428MJ[37] = MathUtil.CDollar(T1Client.PE428MJ[35] * MathUtil.CSafeDivide(T1Client.PE428MJ[36], 100M));
            // Line 540
            T1Client.PE428MJ[38] = T1Client.PE428MJ.NCSum(new Int32[]
            {
        30,
        37
            });
            // Line 541
            T1Client.PE428MJ[39] = T1Client.PE428MJ[38];
            // Line 549
            T1Client.PE428MJ[40] = T1Client.PE428[31];
            // PE428MJ[132] is copied into [65] shortly after this call and is not assigned in this
            // method. Keep this call ahead of that copy.
            CalcProvincialAdjustedFamilyIncomeMJ(T1Client.PE428, T1Client.PE428MJ);
            // Line 555
            T1Client.PE428MJ[41] = T1Client.PE428[16];
            // Line 556
            T1Client.PE428MJ[42] = T1Client.PE428[17];
            // Line 557
            T1Client.PE428MJ[43] = T1Client.PE428[18];
            // Line 558
            T1Client.PE428MJ[44] = T1Client.PE428[19];
            // Line 559
            T1Client.PE428MJ[45] = (T1Client.PE428MJ[44] * 200m);
            // Line 560
            T1Client.PE428MJ[46] = T1Client.PE428MJ.NCSum(new Int32[]
            {
        41,
        42,
        43,
        45
            });
            // Line 283
            T1Client.PE428MJ[65] = T1Client.PE428MJ[132];
            // Line 567
            T1Client.PE428MJ[50] = T1Client.PE428[38];
            // Line 568
            T1Client.PE428MJ[51] = MathUtil.CFindPos(T1Client.PE428MJ[65] - T1Client.PE428MJ[50]);
            // Line 569
            T1Client.PE428MJ[52] = TaxConstants.PELowIncomeRate;
            // Line 570
            T1Client.PE428MJ[53] = MathUtil.CDollar(T1Client.PE428MJ[51] * MathUtil.CSafeDivide(T1Client.PE428MJ[52], 100M));
            // Line 571
            T1Client.PE428MJ[54] = MathUtil.CFindPos(T1Client.PE428MJ[46] - T1Client.PE428MJ[53]);
            // Line 574
            T1Client.PE428MJ[55] = MathUtil.CFindMax(T1Client.PE428MJ[40], T1Client.PE428MJ[54]);
            // Line 575
            T1Client.PE428MJ[56] = T1Client.PE428MJ[20];
            //Line 576
            T1Client.PE428MJ[57] = MathUtil.CDollar(T1Client.PE428MJ[55] * MathUtil.CSafeDivide(T1Client.PE428MJ[56], 100M));
            // Line 577
            T1Client.PE428MJ[58] = MathUtil.CFindPos(T1Client.PE428MJ[39] - T1Client.PE428MJ[57]);
            // Line 578
            T1Client.PE428MJ[59] = T1Client.PE428[5];
            // Line 579
            T1Client.PE428MJ[60] = MathUtil.CFindPos(T1Client.PE428MJ[58] - T1Client.PE428MJ[59]);
            // Line 584
            T1Client.PE428MJ[61] = MathUtil.CFindMaxList(new decimal[]
            {
        ((TSingleGroup)T1Client.PECreditsPolitical[0]).R[0],
        ((TSingleGroup)T1Client.PECreditsPolitical[1]).R[0],
        ((TSingleGroup)T1Client.PECreditsPolitical[2]).R[0]
            });
            // Line 586
            T1Client.PE428MJ[62] = MathUtil.CFindMaxList(new decimal[]
            {
        ((TSingleGroup)T1Client.PECreditsPolitical[0]).R[6],
        ((TSingleGroup)T1Client.PECreditsPolitical[1]).R[6],
        ((TSingleGroup)T1Client.PECreditsPolitical[2]).R[6]
            });
            // Line 588
            T1Client.PE428MJ[151] = MathUtil.CFindPos(T1Client.PE428MJ[60] - T1Client.PE428MJ[62]);
            // Line 595
            T1Client.PE428MJ[154] = MathUtil.CFindMinList(new decimal[]
            {
        T1Client.PE428MJ[151],
        T1Client.PE428[79] + T1Client.PE428MJ[153],
        TaxConstants.PEEquityTaxCreditMax
            });
            // Line 596
            T1Client.PE428MJ[63] = MathUtil.CFindPos(T1Client.PE428MJ[151] - T1Client.PE428MJ[154]);
            // Uses Province and the PE428MJ cells set above. Cells 133 to 135 are assigned only
            // after this call returns.
            CalcProvincialTaxMJ(T1Client, Province);
            // Line 646
            T1Client.PE428MJ[133] = T1Client.PE428MJ[54];
            // Line 647
            T1Client.PE428MJ[134] = T1Client.PE428MJ[39];
            // Line 648
            T1Client.PE428MJ[135] = MathUtil.CFindPos(T1Client.PE428MJ[133] - T1Client.PE428MJ[134]);
        }
        /// <summary>
        /// Same overall flow as the NF and PE versions, but for NS428MJ, with several extra steps.
        /// It adds a T5006-based amount in [66], a graduate-retention deduction chosen by
        /// NS428MJ.B[3], and a firefighter credit switched by NS428MJ.B[1]. It also subtracts
        /// T1285[6] after CalcT1285 runs. Both [30] and [39] read .R directly where the other steps
        /// use the indexer. [40] is summed into [41] but is not assigned here. After
        /// CalcProvincialTaxMJ returns, [73] is copied from NSCredits[91].
        /// </summary>
        public static void CalcNS428MJ(T12012Client T1Client, T1Province Province)
        {
            // Line 300
            T1Client.NS428MJ[0] = T1Client.NS428[1];
            //Line 301
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NS428MJ[0], T1Client.NS428MJToni, TaxConstants.NSTaxIncomeThreshold, TaxConstants.NSTaxTaxOnIncomeThreshold, TaxConstants.NSTaxRates);
            // Line 302
            T1Client.NS428MJ[1] = T1Client.NS428MJToni.SumSlips(6);
            // Line 303
            T1Client.NS428MJ[2] = T1Client.NS428[34];
            // Line 304
            T1Client.NS428MJ[3] = T1Client.NS428MJ.NCSum(new int[]
            {
        1,
        2
            });
            // Line 305
            T1Client.NS428MJ[4] = T1Client.T2203NSNRTC[66];
            // Line 308
            T1Client.NS428MJ[7] = MathUtil.CFindMax(T1Client.NSCredits[82], T1Client.NSCredits[90]);
            // Line 309
            T1Client.NS428MJ[8] = T1Client.NS428[41];
            // Line 310
            T1Client.NS428MJ[9] = TaxConstants.NSOverseasEmploymentTaxCreditRate;
            // Line 311
            T1Client.NS428MJ[10] = MathUtil.CDollar(T1Client.NS428MJ[8] * MathUtil.CSafeDivide(T1Client.NS428MJ[9], 100M));
            // Line 312
            T1Client.NS428MJ[11] = T1Client.NS428[44];
            // Line 313
            T1Client.NS428MJ[12] = TaxConstants.NSMinimumTaxCarryOverRate;
            // Line 314
            T1Client.NS428MJ[13] = MathUtil.CDollar(T1Client.NS428MJ[11] * MathUtil.CSafeDivide(T1Client.NS428MJ[12], 100M));
            // Line 315
            T1Client.NS428MJ[14] = T1Client.NS428MJ.NCSum(new int[]
            {
        4,
        7,
        10,
        13
            });
            // Line 316
            T1Client.NS428MJ[15] = MathUtil.CFindPos(T1Client.NS428MJ[3] - T1Client.NS428MJ[14]);
            // Line 317
            T1Client.NS428MJ[16] = T1Client.NS428[114];
            // Line 318
            T1Client.NS428MJ[17] = TaxConstants.NSMinimumTaxCarryOverRate;
            // Line 319
            T1Client.NS428MJ[18] = MathUtil.CDollar(T1Client.NS428MJ[16] * MathUtil.CSafeDivide(T1Client.NS428MJ[17], 100M));
            // Line 320
            T1Client.NS428MJ[19] = T1Client.NS428MJ.NCSum(new int[]
            {
        15,
        18
            });
            // Line 321
            T1Client.NS428MJ[20] = ((TSingleGroup)T1Client.T2203Income[7]).R[5];
            // Line 322
            T1Client.NS428MJ[21] = MathUtil.CDollar(T1Client.NS428MJ[19] * MathUtil.CSafeDivide(T1Client.NS428MJ[20], 100M));
            // Line 324
            T1Client.NS428MJ[22] = T1Client.T2203NSNRTC[70] + T1Client.T2203NSNRTC[19];
            // Line 325
            T1Client.NS428MJ[23] = TaxConstants.NSTaxRates[0];
            // Line 326
            T1Client.NS428MJ[24] = MathUtil.CDollar(T1Client.NS428MJ[22] * MathUtil.CSafeDivide(T1Client.NS428MJ[23], 100M));
            // Line 327
            T1Client.NS428MJ[25] = T1Client.NS428MJ[7];
            // Line 328
            T1Client.NS428MJ[26] = T1Client.NS428MJ[10];
            // Line 329
            T1Client.NS428MJ[27] = T1Client.NS428MJ.NCSum(new int[]
            {
        24,
        25,
        26
            });
            // Line 330
            T1Client.NS428MJ[28] = MathUtil.CDollar(100m - T1Client.NS428MJ[20]);
            // Line 331
            T1Client.NS428MJ[29] = MathUtil.CDollar(T1Client.NS428MJ[27] * MathUtil.CSafeDivide(T1Client.NS428MJ[28], 100M));
            // Line 332
            T1Client.NS428MJ[30] = MathUtil.CFindPos(T1Client.NS428MJ[21] - T1Client.NS428MJ[29]);
            // Line 333
            T1Client.NS428MJ[38] = T1Client.NS428[56];
            // Line 334
            T1Client.NS428MJ[39] = MathUtil.CFindPos(T1Client.NS428MJ.R[30] - T1Client.NS428MJ.R[38]);
            // Line 336
            T1Client.NS428MJ[41] = T1Client.NS428MJ.NCSum(new int[]
            {
        39,
        40
            });
            // NS428MJ[132] is read into [117] further down and is not assigned in this method.
            // This call therefore has to run first.
            CalcProvincialAdjustedFamilyIncomeMJ(T1Client.NS428, T1Client.NS428MJ);
            // Line 283
            T1Client.NS428MJ[56] = T1Client.NS428MJ[41];
            // Line 340
            T1Client.NS428MJ[42] = T1Client.NS428[59];
            // Line 341
            T1Client.NS428MJ[43] = T1Client.NS428[60];
            // Line 342
            T1Client.NS428MJ[44] = T1Client.NS428[61];
            // Line 343
            T1Client.NS428MJ[45] = T1Client.NS428[62];
            // Line 344
            T1Client.NS428MJ[46] = (T1Client.NS428MJ[45] * 165m);
            // Line 345
            T1Client.NS428MJ[47] = T1Client.NS428MJ.NCSum(new int[]
            {
        42,
        43,
        44,
        46
            });
            // Line 283
            T1Client.NS428MJ[117] = T1Client.NS428MJ[132];
            // Line 350
            T1Client.NS428MJ[51] = T1Client.NS428[68];
            // Line 351
            T1Client.NS428MJ[52] = MathUtil.CFindPos(T1Client.NS428MJ[117] - T1Client.NS428MJ[51]);
            // Line 352
            T1Client.NS428MJ[53] = T1Client.NS428[70];
            // Line 353
            T1Client.NS428MJ[54] = MathUtil.CDollar(T1Client.NS428MJ[52] * MathUtil.CSafeDivide(T1Client.NS428MJ[53], 100M));
            // Line 354
            T1Client.NS428MJ[55] = MathUtil.CFindPos(T1Client.NS428MJ[47] - T1Client.NS428MJ[54]);
            // Line 355
            T1Client.NS428MJ[58] = MathUtil.CFindPos(T1Client.NS428MJ[56] - T1Client.NS428MJ[55]);
            // Line 360
            T1Client.NS428MJ[63] = T1Client.NS428[119];
            // Line 361
            T1Client.NS428MJ[64] = T1Client.NS428[120];
            // Line 362
            T1Client.NS428MJ[65] = MathUtil.CFindPos(T1Client.NS428MJ[58] - T1Client.NS428MJ[64]);
            // Line 367
            T1Client.NS428MJ[66] = T1Client.T5006.NCSum(new int[]
            {
        21,
        22,
        23,
        24
            }) + MathUtil.CSafeDivide(T1Client.T5006[28], 0.20m);
            // Line 368
            T1Client.NS428MJ[67] = T1Client.NS428[123];
            // Line 369
            T1Client.NS428MJ[68] = MathUtil.CFindPos(T1Client.NS428MJ[65] - T1Client.NS428MJ[67]);
            // Line 375
            switch (T1Client.NS428MJ.B[3])
            {
                // B[3] = 1 selects the NSGraduateRetentionUniversity amount for [48], which is
                // then subtracted from [68] to give [49].
                case 1:
                    T1Client.NS428MJ[48] = TaxConstants.NSGraduateRetentionUniversity;
                    break;
                // B[3] = 2 selects the NSGraduateRetentionCollege amount instead.
                case 2:
                    T1Client.NS428MJ[48] = TaxConstants.NSGraduateRetentionCollege;
                    break;
                // Any other B[3] value, including 0, stores zero, so [49] is computed from [68]
                // with nothing subtracted.
                default:
                    T1Client.NS428MJ[48] = Decimal.Zero;
                    break;
            }
            // Line 376
            T1Client.NS428MJ[49] = MathUtil.CFindPos(T1Client.NS428MJ[68] - T1Client.NS428MJ[48]);
            // Line 381
            if (T1Client.NS428MJ.B[1] == 1)
            {
                // When NS428MJ.B[1] is exactly 1, [138] receives NSFirefighterTaxCredit. It is
                // copied into [149] after CalcT1285 and subtracted from [49].
                T1Client.NS428MJ[138] = TaxConstants.NSFirefighterTaxCredit;
            }
            else
            {
                // Any other flag value leaves the firefighter credit at zero.
                T1Client.NS428MJ[138] = Decimal.Zero;
            }
            // T1285[6] is read into NS428MJ[71] a few steps later. This call has to run before
            // that read and after [138] has been set.
            CalcT1285(T1Client, true);
            // Line 385
            T1Client.NS428MJ.R[149] = T1Client.NS428MJ[138];
            // Line 386
            T1Client.NS428MJ.R[150] = MathUtil.CFindPos(T1Client.NS428MJ.R[49] - T1Client.NS428MJ.R[149]);
            // Line 420
            T1Client.NS428MJ[71] = T1Client.T1285[6];
            // Line 421
            T1Client.NS428MJ[72] = MathUtil.CFindPos(T1Client.NS428MJ[150] - T1Client.NS428MJ[71]);
            // Uses Province and the NS428MJ cells set above. NS428MJ[73] is filled only after this
            // call returns.
            CalcProvincialTaxMJ(T1Client, Province);
            // Line 448
            T1Client.NS428MJ[73] = T1Client.NSCredits[91];
        }
        /// <summary>
        /// Reads NB428MJ[50], so that cell must be set before this method is called. The method
        /// either writes a shared capped amount into three cells and recomputes T5006[38], or
        /// clears the two NB cells.
        /// </summary>
        public static void CalcNBT5006(T12012Client T1Client)
        {
            // Runs only when T1Info.B[11] equals 7 and T1Info.B[28] equals 0. Every other
            // combination goes to the clearing branch.
            if (T1Client.T1Info.B[11] == 7 && T1Client.T1Info.B[28] == 0)
            {
                // Stores a single value into three cells together: T5006[35], NB428MJ[51] and
                // NB428[22]. The value is the CFindMin of T5006[32] and NB428MJ[50], so all three
                // cells hold the same amount.
                StructUtil.AssignValues(new[]
                {
                    StructUtil.ValueRef(T1Client.T5006, 35), 
                    StructUtil.ValueRef(T1Client.NB428MJ, 51),
                    StructUtil.ValueRef(T1Client.NB428, 22)
                },
                    MathUtil.CFindMin(T1Client.T5006[32], T1Client.NB428MJ[50]));
                // T5006[38] is built from two parts. The first is the sum of T5006 cells 22 and 24
                // times NBLabourSponsoredCredit[0]. From it, the code subtracts CFindPos of how
                // far T5006[35] exceeds the sum of cells 21 and 23 times the same factor plus
                // T5006[28]. The result passes through CFindPos and is then limited by CFindMin
                // against NBLabourSponsoredCredit[1]. Because this reads T5006[35], it must follow
                // the AssignValues step above.
                T1Client.T5006[38] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.T5006.NCSum(new Int32[]
        {
            22,
            24
        }) * TaxConstants.NBLabourSponsoredCredit[0] - MathUtil.CFindPos(T1Client.T5006[35] - (T1Client.T5006.NCSum(new Int32[]
        {
            21,
            23
        }) * TaxConstants.NBLabourSponsoredCredit[0] + T1Client.T5006[28]))), TaxConstants.NBLabourSponsoredCredit[1]);
            }
            else
            {
                // This branch clears only NB428[22] and NB428MJ[51]. T5006[35] and T5006[38] keep
                // whatever values they held before.
                T1Client.NB428.ClearReals(new int[]
                {
                    22
                });
                // Clears the NB428MJ[51] copy, matching the NB428[22] reset just above.
                T1Client.NB428MJ.ClearReals(new int[]
                {
                    51
                });
            }
        }
    }
}
