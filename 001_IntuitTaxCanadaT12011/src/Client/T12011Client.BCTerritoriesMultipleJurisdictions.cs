namespace Intuit.Tax.Canada.T12011.Client
{
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Province;
    using Intuit.Tax.ProfileSupport.Util;

    /// <summary>
    /// The tax forms that are assessed annually on the T1 tax return.
    /// </summary>
    /// <since>Tax2011.2</since>
    /// <version>Tax2011.2</version>
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client
    {
        #region Methods

        /// <summary>
        /// Description...
        /// </summary>
        /// <param name="T1Client">
        /// An instance of T1Client class.
        /// </param>
        public static void CalcBC428MJ(T12011Client T1Client, T1Province Province)
        {
            //Line 1
            T1Client.BC428MJ[0] = T1Client.BC428[1];

            //Line 2
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.BC428MJ[0], T1Client.BC428MJToni, TaxConstants.BCTaxIncomeThreshold, TaxConstants.BCTaxTaxOnIncomeThreshold, TaxConstants.BCTaxRates);

            //Line 6
            T1Client.BC428MJ[1] = T1Client.BC428MJToni.SumSlips(6);

            //Line 7
            // Check MJData/CRA_AutoUpdate/Dividend_Tax_Credit for Federal dividend tax credit claimed rate if they conflict each other
            T1Client.BC428MJ[2] = T1Client.BC428[34];

            //Line 9
            T1Client.BC428MJ[3] = T1Client.BC428MJ.NCSum(1, 2);

            //Line 10
            T1Client.BC428MJ[4] = T1Client.T2203BCNRTC[66];

            //Line 13
            T1Client.BC428MJ[7] = MathUtil.CFindMax(T1Client.BCCredits[82], T1Client.BCCredits[90]);

            //Line 19
            T1Client.BC428MJ[8] = T1Client.BC428[43];

            //Line 20
            T1Client.BC428MJ[9] = T1Client.BC428[44];

            //Line 21
            T1Client.BC428MJ[10] = TaxConstants.BCMinimumTaxCarryOverRate;

            //Line 22
            T1Client.BC428MJ[11] = MathUtil.CDollar(T1Client.BC428MJ[9] * MathUtil.CSafeDivide(T1Client.BC428MJ[10], 100));

            //Line 23
            T1Client.BC428MJ[12] = T1Client.BC428MJ.NCSum(4, 7, 8, 11);

            //Line 24
            T1Client.BC428MJ[13] = MathUtil.CFindPos(T1Client.BC428MJ[3] - T1Client.BC428MJ[12]);

            //Line 26
            T1Client.BC428MJ[14] = T1Client.BC428[114];

            //Line 27
            T1Client.BC428MJ[15] = TaxConstants.BCMinimumTaxCarryOverRate;

            //Line 28
            T1Client.BC428MJ[16] = MathUtil.CDollar(T1Client.BC428MJ[14] * MathUtil.CSafeDivide(T1Client.BC428MJ[15], 100));

            //Line 29
            T1Client.BC428MJ[17] = T1Client.BC428MJ.NCSum(13, 16);

            //Line 31
            T1Client.BC428MJ[18] = ((TSingleGroup)T1Client.T2203Income[0]).R[5];

            //Line 32
            T1Client.BC428MJ[19] = MathUtil.CDollar(T1Client.BC428MJ[17] * MathUtil.CSafeDivide(T1Client.BC428MJ[18], 100));

            //Line 33
            // revision file for reface of Tax Chart July 2011
            T1Client.BC428MJ[20] = T1Client.T2203BCNRTC[19] + T1Client.T2203BCNRTC[30];

            //Line 34
            T1Client.BC428MJ[21] = TaxConstants.BCTaxRates[0];

            //Line 35
            T1Client.BC428MJ[22] = MathUtil.CDollar(T1Client.BC428MJ[20] * MathUtil.CSafeDivide(T1Client.BC428MJ[21], 100));

            //Line 36
            T1Client.BC428MJ[23] = T1Client.BC428MJ[7];

            //Line 39
            T1Client.BC428MJ[24] = T1Client.BC428MJ[8];

            //Line 40
            T1Client.BC428MJ[25] = T1Client.BC428MJ.NCSum(22, 23, 24);

            //Line 42
            T1Client.BC428MJ[26] = 100 - T1Client.BC428MJ[18];

            //Line 43
            T1Client.BC428MJ[27] = MathUtil.CDollar(T1Client.BC428MJ[25] * MathUtil.CSafeDivide(T1Client.BC428MJ[26], 100));

            //Line 44
            T1Client.BC428MJ[28] = MathUtil.CFindPos(T1Client.BC428MJ[19] - T1Client.BC428MJ[27]);

            //Line 46
            T1Client.BC428MJ[29] = T1Client.BC428[51];

            //Line 47
            T1Client.BC428MJ[30] = MathUtil.CFindPos(T1Client.BC428MJ[28] - T1Client.BC428MJ[29]);

            //Line 54
            T1Client.BC428MJ[37] = T1Client.BC428MJ[30];

            //Line 68
            T1Client.BC428MJ[61] = T1Client.BC428[61];

            //Line 69
            T1Client.BC428MJ[62] = T1Client.BC428[62];

            //Line 70
            T1Client.BC428MJ[63] = TaxConstants.BCTaxReduction[1];

            //Line 71
            T1Client.BC428MJ[64] = MathUtil.CFindPos(T1Client.BC428MJ[62] - T1Client.BC428MJ[63]);

            //Line 72
            T1Client.BC428MJ[65] = TaxConstants.BCTaxReduction[2];

            //Line 73
            T1Client.BC428MJ[66] = MathUtil.CDollar(T1Client.BC428MJ[64] * MathUtil.CSafeDivide(T1Client.BC428MJ[65], 100));

            //Line 74
            T1Client.BC428MJ[67] = MathUtil.CFindPos(T1Client.BC428MJ[61] - T1Client.BC428MJ[66]);

            //Line 75
            T1Client.BC428MJ[68] = T1Client.BC428MJ[18];

            //Line 76
            T1Client.BC428MJ[69] = MathUtil.CDollar(T1Client.BC428MJ[67] * MathUtil.CSafeDivide(T1Client.BC428MJ[68], 100));

            //Line 77
            T1Client.BC428MJ[70] = MathUtil.CFindPos(T1Client.BC428MJ[37] - T1Client.BC428MJ[69]);

            //Line 82
            T1Client.BC428MJ[33] = T1Client.BC428[75];

            //Line 83
            T1Client.BC428MJ[34] = MathUtil.CFindPos(T1Client.BC428MJ[70] - T1Client.BC428MJ[33]);

            //Line 85
            T1Client.BC428MJ[38] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.BCCreditsPolitical[0]).R[0], ((TSingleGroup)T1Client.BCCreditsPolitical[1]).R[0], ((TSingleGroup)T1Client.BCCreditsPolitical[2]).R[0] );

            //Line 86
            T1Client.BC428MJ[39] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.BCCreditsPolitical[0]).R[6], ((TSingleGroup)T1Client.BCCreditsPolitical[1]).R[6], ((TSingleGroup)T1Client.BCCreditsPolitical[2]).R[6]);

            //Line 87
            T1Client.BC428MJ[40] = MathUtil.CFindPos(T1Client.BC428MJ[34] - T1Client.BC428MJ[39]);
            // BCT5006 is mixed with T5013
            T1Client.BC428MJ[41] = T1Client.BC428[85];

            // CalcBCT5006 runs after index 41 is copied from BC428[85] and before BC428[87] sums
            // BC428[85..86]. Line 88 below then sums index 41 and index 42 and caps the total at
            // BCEmpInvCreditLimit. Any slot these lines read that CalcBCT5006 sets would be stale
            // if the call were moved.
            CalcBCT5006(T1Client);

            // BC428[87] and the lines 95 to 97 that follow write back into the single-jurisdiction
            // BC428 form, not into BC428MJ. BC428[89] must be set before CalcBCMiningFlowThrough
            // reads it on line 96, and BC428[88] then takes what is left after the flow-through,
            // floored at zero.
            T1Client.BC428[87] = MathUtil.CFindMin(T1Client.BC428.Sum(85, 86), TaxConstants.BCEmpInvCreditLimit);

            //Line 95
            T1Client.BC428[89] = MathUtil.CFindPos(T1Client.BC428[84] - T1Client.BC428[87]);

            //Line 88
            T1Client.BC428MJ[43] = MathUtil.CFindMin(T1Client.BC428MJ.NCSum(41, 42), TaxConstants.BCEmpInvCreditLimit);

            //Line 89
            T1Client.BC428MJ[44] = MathUtil.CFindPos(T1Client.BC428MJ[40] - T1Client.BC428MJ[43]);


            //Line 96
            T1Client.BC428[90] = CalcBCMiningFlowThrough(T1Client, T1Client.BC428[89], true);

            //Line 97
            T1Client.BC428[88] = MathUtil.CFindPos(T1Client.BC428[89] - T1Client.BC428[90]);

            //Line 99
            T1Client.BC428MJ[45] = T1Client.T1231[6];

            //Line 100
            T1Client.BC428MJ[46] = MathUtil.CFindPos(T1Client.BC428MJ[44] - T1Client.BC428MJ[45]);

            //Line 103
            T1Client.BC428MJ[48] = MathUtil.CFindPos(T1Client.BC428MJ[46] - T1Client.BC428MJ[47]);

            // The common calculation runs last, so it sees every BC428MJ and BC428 slot filled
            // above.
            CalcProvincialTaxMJ(T1Client, Province);
        }
        
        /// <summary>
        /// Description...
        /// </summary>
        /// <param name="T1Client">
        /// An instance of T1Client class.
        /// </param>
        public static void CalcNT428MJ(T12011Client T1Client, T1Province Province)
        {
            //Line 1
            T1Client.NT428MJ[0] = T1Client.NT428[1];

            //Line 2
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NT428MJ[0], T1Client.NT428MJToni, TaxConstants.NTTaxIncomeThreshold, TaxConstants.NTTaxTaxOnIncomeThreshold, TaxConstants.NTTaxRates);

            //Line 7
            T1Client.NT428MJ[1] = T1Client.NT428MJToni.SumSlips(6);

            //Line 8
            // Check MJData/CRA_AutoUpdate/Dividend_Tax_Credit for Federal dividend tax credit claimed rate if they conflict each other
            T1Client.NT428MJ[2] = T1Client.NT428[71];

            //Line 10
            T1Client.NT428MJ[3] = T1Client.NT428MJ.NCSum(1, 2);

            //Line 11
            T1Client.NT428MJ[4] = T1Client.T2203NTNRTC[66];

            //Line 14
            T1Client.NT428MJ[7] = MathUtil.CFindMax(T1Client.NTCredits[82], T1Client.NTCredits[90]);

            //Line 20
            T1Client.NT428MJ[8] = T1Client.NT428[78];

            //Line 21
            // overseas employment tax creidt rate may be changed by fed budget
            T1Client.NT428MJ[9] = TaxConstants.NTOverseasEmploymentTaxCreditRate;

            //Line 22
            T1Client.NT428MJ[10] = MathUtil.CDollar(T1Client.NT428MJ[8] * MathUtil.CSafeDivide(T1Client.NT428MJ[9], 100));

            //Line 23
            T1Client.NT428MJ[11] = T1Client.NT428[81];

            //Line 24
            T1Client.NT428MJ[12] = TaxConstants.NTMinimumTaxCarryOverRate;

            //Line 25
            T1Client.NT428MJ[13] = MathUtil.CDollar(T1Client.NT428MJ[11] * MathUtil.CSafeDivide(T1Client.NT428MJ[12], 100));

            //Line 26
            T1Client.NT428MJ[14] = T1Client.NT428MJ.NCSum(4, 7, 10, 13);

            //Line 27
            T1Client.NT428MJ[15] = MathUtil.CFindPos(T1Client.NT428MJ[3] - T1Client.NT428MJ[14]);

            //Line 29
            T1Client.NT428MJ[16] = T1Client.NT428[114];

            //Line 30
            T1Client.NT428MJ[17] = TaxConstants.NTMinimumTaxCarryOverRate;

            //Line 31
            T1Client.NT428MJ[18] = MathUtil.CDollar(T1Client.NT428MJ[16] * MathUtil.CSafeDivide(T1Client.NT428MJ[17], 100));

            //Line 32
            T1Client.NT428MJ[19] = T1Client.NT428MJ.NCSum(15, 18);

            //Line 33
            T1Client.NT428MJ[20] = ((TSingleGroup)T1Client.T2203Income[11]).R[5];

            //Line 34
            T1Client.NT428MJ[21] = MathUtil.CDollar(T1Client.NT428MJ[19] * MathUtil.CSafeDivide(T1Client.NT428MJ[20], 100));

            //Line 35
            T1Client.NT428MJ[22] = T1Client.NT428[88];

            //Line 36
            T1Client.NT428MJ[23] = MathUtil.CFindPos(T1Client.NT428MJ[21] - T1Client.NT428MJ[22]);

            //Line 38
            T1Client.NT428MJ[24] = T1Client.NT428[92];

            //Line 39
            T1Client.NT428MJ[25] = T1Client.NT428[93];

            //Line 40
            T1Client.NT428MJ[26] = MathUtil.CFindPos(T1Client.NT428MJ[23] - T1Client.NT428MJ[25]);

            //Line 64
            T1Client.NT428MJ[43] = T1Client.NT428[131];

            //Line 66
            T1Client.NT428MJ[46] = MathUtil.CFindPos(T1Client.NT428MJ[26] - T1Client.NT428MJ[43]);

            // The common calculation runs last. NT428MJ[24] is copied from NT428[92] but is not
            // read in this method, and line 40 subtracts index 25.
            CalcProvincialTaxMJ(T1Client, Province);
        }
        
        /// <summary>
        /// Description...
        /// </summary>
        /// <param name="T1Client">
        /// An instance of T1Client class.
        /// </param>
        public static void CalcNU428MJ(T12011Client T1Client, T1Province Province)
        {
            //Line 1
            T1Client.NU428MJ[0] = T1Client.NU428[1];

            //Line 2
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NU428MJ[0], T1Client.NU428MJToni, TaxConstants.NUTaxIncomeThreshold, TaxConstants.NUTaxTaxOnIncomeThreshold, TaxConstants.NUTaxRates);

            //Line 7
            T1Client.NU428MJ[1] = T1Client.NU428MJToni.SumSlips(6);

            //Line 8
            // Check MJData/CRA_AutoUpdate/Dividend_Tax_Credit for Federal dividend tax credit claimed rate if they conflict each other
            T1Client.NU428MJ[2] = T1Client.NU428[67];

            //Line 10
            T1Client.NU428MJ[3] = T1Client.NU428MJ.NCSum(1, 2);

            //Line 11
            T1Client.NU428MJ[4] = T1Client.T2203NUNRTC[66];

            //Line 14
            T1Client.NU428MJ[7] = MathUtil.CFindMax(T1Client.NUCredits[82], T1Client.NUCredits[90]);

            //Line 20
            T1Client.NU428MJ[8] = T1Client.NU428[74];

            //Line 21
            // overseas employment tax creidt rate may be changed by fed budget
            T1Client.NU428MJ[9] = TaxConstants.NUOverseasEmploymentTaxCreditRate;

            //Line 22
            T1Client.NU428MJ[10] = MathUtil.CDollar(T1Client.NU428MJ[8] * MathUtil.CSafeDivide(T1Client.NU428MJ[9], 100));

            //Line 23
            T1Client.NU428MJ[11] = T1Client.NU428[77];

            //Line 24
            T1Client.NU428MJ[12] = TaxConstants.NUMinimumTaxCarryOverRate;

            //Line 25
            T1Client.NU428MJ[13] = MathUtil.CDollar(T1Client.NU428MJ[11] * MathUtil.CSafeDivide(T1Client.NU428MJ[12], 100));

            //Line 26
            T1Client.NU428MJ[14] = T1Client.NU428MJ.NCSum(4, 7, 10, 13);

            //Line 27
            T1Client.NU428MJ[15] = MathUtil.CFindPos(T1Client.NU428MJ[3] - T1Client.NU428MJ[14]);

            //Line 29
            T1Client.NU428MJ[16] = T1Client.NU428[114];

            //Line 30
            T1Client.NU428MJ[17] = TaxConstants.NUMinimumTaxCarryOverRate;

            //Line 31
            T1Client.NU428MJ[18] = MathUtil.CDollar(T1Client.NU428MJ[16] * MathUtil.CSafeDivide(T1Client.NU428MJ[17], 100));

            //Line 32
            T1Client.NU428MJ[19] = T1Client.NU428MJ.NCSum(15, 18);

            //Line 33
            T1Client.NU428MJ[20] = ((TSingleGroup)T1Client.T2203Income[13]).R[5];

            //Line 34
            T1Client.NU428MJ[21] = MathUtil.CDollar(T1Client.NU428MJ[19] * MathUtil.CSafeDivide(T1Client.NU428MJ[20], 100));

            //Line 35
            T1Client.NU428MJ[22] = T1Client.NU428[84];

            //Line 36
            T1Client.NU428MJ[24] = MathUtil.CFindPos(T1Client.NU428MJ[21] - T1Client.NU428MJ[22]);

            //Line 38
            T1Client.NU428MJ[25] = T1Client.NU428[2];

            //Line 39
            T1Client.NU428MJ[23] = MathUtil.CFindPos(T1Client.NU428MJ[24] - T1Client.NU428MJ[25]);

            // The common calculation runs last. Here line 36 is stored in index 24 and line 39 in
            // index 23, so the order of the indices does not follow the order of the lines. Line
            // 39 subtracts NU428[2], copied into index 25, from index 24.
            CalcProvincialTaxMJ(T1Client, Province);
        }
        
        /// <summary>
        /// Description...
        /// </summary>
        /// <param name="T1Client">
        /// An instance of T1Client class.
        /// </param>
        public static void CalcYT428MJ(T12011Client T1Client, T1Province Province)
        {
            //Line 1
            T1Client.YT428MJ[0] = T1Client.YT428[1];

            //Line 2
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.YT428MJ[0], T1Client.YT428MJToni, TaxConstants.YTTaxIncomeThreshold, TaxConstants.YTTaxTaxOnIncomeThreshold, TaxConstants.YTTaxRates);

            //Line 7
            T1Client.YT428MJ[11] = T1Client.YT428MJToni.SumSlips(6);

            //Line 8
            // Check MJData/CRA_AutoUpdate/Dividend_Tax_Credit for Federal dividend tax credit claimed rate if they conflict each other
            T1Client.YT428MJ[12] = T1Client.YT428[33];

            //Line 10
            T1Client.YT428MJ[13] = T1Client.YT428MJ.NCSum(11, 12);

            //Line 11
            T1Client.YT428MJ[14] = T1Client.T2203YTNRTC[66];

            //Line 14
            T1Client.YT428MJ[17] = MathUtil.CFindMax(T1Client.YTCredits[82], T1Client.YTCredits[90]);

            //Line 20
            T1Client.YT428MJ[18] = T1Client.YT428[40];

            //Line 21
            // overseas employment tax creidt rate may be changed by fed budget
            T1Client.YT428MJ[19] = TaxConstants.YTOverseasEmploymentTaxCreditRate;

            //Line 22
            T1Client.YT428MJ[20] = MathUtil.CDollar(T1Client.YT428MJ[18] * MathUtil.CSafeDivide(T1Client.YT428MJ[19], 100));

            //Line 23
            T1Client.YT428MJ[21] = T1Client.YT428[43];

            //Line 24
            T1Client.YT428MJ[22] = TaxConstants.YTMinimumTaxCarryOverRate;

            //Line 25
            T1Client.YT428MJ[23] = MathUtil.CDollar(T1Client.YT428MJ[21] * MathUtil.CSafeDivide(T1Client.YT428MJ[22], 100));

            //Line 26
            T1Client.YT428MJ[24] = T1Client.YT428MJ.NCSum(14, 17, 20, 23);

            //Line 27
            T1Client.YT428MJ[25] = MathUtil.CFindPos(T1Client.YT428MJ[13] - T1Client.YT428MJ[24]);

            //Line 29
            T1Client.YT428MJ[26] = T1Client.YT428[114];

            //Line 30
            T1Client.YT428MJ[27] = TaxConstants.YTMinimumTaxCarryOverRate;

            //Line 31
            T1Client.YT428MJ[28] = MathUtil.CDollar(T1Client.YT428MJ[26] * MathUtil.CSafeDivide(T1Client.YT428MJ[27], 100));

            //Line 32
            T1Client.YT428MJ[29] = T1Client.YT428MJ.NCSum(25, 28);

            //Line 33
            T1Client.YT428MJ[31] = MathUtil.CDollar(T1Client.YT428MJ[29] * MathUtil.CSafeDivide(T1Client.YT428MJ[30], 100));

            //Line 64
            T1Client.YT428MJ[53] = T1Client.T2203YTNRTC.NCSum(30, 71, 72, 74, 80);

            //Line 65
            T1Client.YT428MJ[59] = TaxConstants.YTTaxRates[0];

            //Line 66
            T1Client.YT428MJ[54] = MathUtil.CDollar(T1Client.YT428MJ[53] * T1Client.YT428MJ[59] / 100);

            //Line 67
            T1Client.YT428MJ[55] = 100 - T1Client.YT428MJ[30];

            //Line 68
            T1Client.YT428MJ[56] = MathUtil.CDollar(T1Client.YT428MJ[54] * T1Client.YT428MJ[55] / 100);

            //Line 69
            if (T1Client.T1Info.B[11] == 11)
            {
                // Only when B[11] is 11 is the line 68 amount subtracted from the allocated tax,
                // and it is floored at zero. For example, 3,000 less 3,200 gives 0, not -200. Line
                // 68 is the line 66 credit scaled by 100 minus index 30, so it shrinks as index 30
                // grows.
                T1Client.YT428MJ[57] = MathUtil.CFindPos(T1Client.YT428MJ[31] - T1Client.YT428MJ[56]);
            }
            else
            {
                // In any other case the allocated tax from line 33 passes straight through. Lines
                // 64 to 68 are still computed and stored, but they do not reduce the tax.
                T1Client.YT428MJ[57] = T1Client.YT428MJ[31];
            }

            // Line 69 goes into both index 32 and index 40. Index 32 feeds the surtax base test on
            // line 72 and index 40 is added back on line 75, so line 75 is the surtax plus the
            // line 69 tax. Line 108 also reads index 40 for the 80% cap. Changing only one of the
            // two slots would make these disagree.
            StructUtil.Assign2Values(T1Client.YT428MJ, 32, T1Client.YT428MJ, 40, T1Client.YT428MJ[57]);

            //Line 71
            T1Client.YT428MJ[33] = TaxConstants.YTSurtaxBase;

            //Line 72
            T1Client.YT428MJ[34] = MathUtil.CFindPos(T1Client.YT428MJ[32] - T1Client.YT428MJ[33]);

            //Line 73
            T1Client.YT428MJ[35] = TaxConstants.YTSurtaxRate;

            //Line 74
            T1Client.YT428MJ[36] = MathUtil.CDollar(T1Client.YT428MJ[34] * MathUtil.CSafeDivide(T1Client.YT428MJ[35], 100));

            //Line 75
            T1Client.YT428MJ[37] = T1Client.YT428MJ.NCSum(36, 40);

            //Line 76
            T1Client.YT428MJ[38] = T1Client.YT428[9];

            //Line 77
            T1Client.YT428MJ[39] = MathUtil.CFindPos(T1Client.YT428MJ[37] - T1Client.YT428MJ[38]);

            //Line 78
            if (T1Client.T1Info.B[11] == 11)
            {
                //Line 78
                T1Client.YT428MJ[116] = T1Client.T1[120];

                //Line 79
                T1Client.YT428MJ[118] = T1Client.T1[135];

                //Line 83
                T1Client.YT428MJ[119] = MathUtil.CFindPos(T1Client.YT428MJ[116] + T1Client.YT428MJ[118]);

                //Line 84
                T1Client.YT428MJ[117] = T1Client.T1[19];

                //Line 85
                T1Client.YT428MJ[58] = MathUtil.CFindPos(T1Client.YT428MJ[119] - T1Client.YT428MJ[117]);
            }
            else
            {
                // These five slots are cleared so that values left over from an earlier pass, when
                // B[11] was 11, do not stay on the form. The same condition guards the block
                // above.
                T1Client.YT428MJ.ClearReals(58, 116, 117, 118, 119);
            }

            //Line 100
            T1Client.YT428MJ[41] = T1Client.YT428[11];

            //Line 102
            T1Client.YT428MJ[42] = T1Client.YT428[12];

            //Line 103
            T1Client.YT428MJ[43] = T1Client.YT428[13];

            //Line 104
            T1Client.YT428MJ[44] = MathUtil.CFindPos(T1Client.YT428MJ[42] - T1Client.YT428MJ[43]);

            //Line 105
            T1Client.YT428MJ[45] = T1Client.YT428[15];

            //Line 106
            T1Client.YT428MJ[46] = MathUtil.CDollar(T1Client.YT428MJ[44] * MathUtil.CSafeDivide(T1Client.YT428MJ[45], 100));

            //Line 107
            T1Client.YT428MJ[47] = MathUtil.FindPos(T1Client.YT428MJ[41] - T1Client.YT428MJ[46]);

            //Line 108
            T1Client.YT428MJ[48] = T1Client.YT428MJ[40];

            //Line 109
            T1Client.YT428MJ[49] = 80;

            //Line 110
            T1Client.YT428MJ[50] = MathUtil.CDollar(T1Client.YT428MJ[48] * MathUtil.CSafeDivide(T1Client.YT428MJ[49], 100));

            //Line 111
            T1Client.YT428MJ[51] = MathUtil.CFindMin(T1Client.YT428MJ[47], T1Client.YT428MJ[50]);

            //Line 112
            T1Client.YT428MJ[52] = MathUtil.CFindPos(T1Client.YT428MJ[39] - T1Client.YT428MJ[51]);

            // The common calculation runs last. Index 30, the income share used on lines 33 and
            // 67, is not set in this method, so it has to be in place before this method is
            // called. A zero share makes line 33 zero, because CSafeDivide is used for the
            // percentage.
            CalcProvincialTaxMJ(T1Client, Province);
        }
        #endregion
    }
}
