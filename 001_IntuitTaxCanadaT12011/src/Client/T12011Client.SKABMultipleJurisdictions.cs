/*
 * Computes the multiple-jurisdiction versions of the SK428 and AB428 tax lines and the
 * labour-sponsored credit steps for SK and BC, as static methods on the partial T12011Client that
 * read and write indexed cells on the client's form structures. CalcSK428MJ and CalcAB428MJ copy
 * inputs from the regular forms and the T2203 tables, build a chain of subtractions floored at
 * zero, call a helper partway through, and end by calling CalcProvincialTaxMJ. The helpers rely on
 * that position: CalcSKT5006 reads SK428MJ[40] and writes [41] and [42], which CalcSK428MJ sums
 * right afterwards, and CalcABT79 reads AB428MJ[43]. CalcBCT5006 reads BC428MJ[40] and [41], so
 * those must be set before it runs.
 */
using ProFileTL.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region Custom Code

        #region CalcSKT5006

        /// <summary>
        /// Splits the labour-sponsored credit between SK428 and SK428MJ, then finishes the SK428
        /// chain from [57] to [172]. The credit is worked out only when T1Info.B[11] is 3 and B[28]
        /// is 0; otherwise the credit cells are cleared. The tail after the branch runs in both
        /// cases and reads SK428[31]. The caller must set SK428MJ[40] first.
        /// </summary>
        public static void CalcSKT5006(T12011Client T1Client)
        {
            if (T1Client.T1Info.B[11] == 3 && T1Client.T1Info.B[28] == 0)
            {
                //'spec (g connected) Line 31 is only for calculation purposes and is not transferred to form.
                StructUtil.Assign2Values(T1Client.SK428, 29, T1Client.SK428MJ, 41, MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.NCSum(23, 24) * T12011Client.TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28], T12011Client.TaxConstants.SKLabourSponsoredCredit[1]), T1Client.SK428MJ[40]));
                // [42] is capped three ways: by NCSum(21, 22) times the first rate, by what
                // T5006[32] leaves after [41], and by what SK428MJ[40] leaves after [41], which is
                // itself held to the second constant. So [41] plus [42] cannot exceed [40]. For
                // example, with [40] at 500 and [41] taking 300, [42] is at most 200.
                StructUtil.Assign2Values(T1Client.SK428, 30, T1Client.SK428MJ, 42, MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.NCSum(21, 22) * T12011Client.TaxConstants.SKLabourSponsoredCredit[0], MathUtil.CFindPos(T1Client.T5006[32] - T1Client.SK428MJ[41])), MathUtil.CFindMin(MathUtil.CFindPos(T1Client.SK428MJ[40] - T1Client.SK428MJ[41]), T12011Client.TaxConstants.SKLabourSponsoredCredit[1])));
                // T5006[35] records the total credit taken against SK428MJ, which is the two
                // amounts just computed.
                T1Client.T5006[35] = T1Client.SK428MJ.NCSum(41, 42);
                // 'spec (g connected) Line 31 is only for calculation purposes and is not transferred to form.
                T1Client.SK428[31] = MathUtil.CFindMin(T1Client.SK428.Sum(29, 30), T12011Client.TaxConstants.SKLabourSponsoredCredit[1]);
                // T5006[38] is the smaller of two amounts, and the result is capped again by the
                // second constant. The first amount is the credits on T5006[22] and [24], each
                // capped separately. The second is the full credit on all four lines plus
                // T5006[28], less what SK428[31] already used, floored at zero.
                T1Client.T5006[38] = MathUtil.CFindMin(MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006[22] * T12011Client.TaxConstants.SKLabourSponsoredCredit[0], T12011Client.TaxConstants.SKLabourSponsoredCredit[1]) + MathUtil.CFindMin(T1Client.T5006[24] * T12011Client.TaxConstants.SKLabourSponsoredCredit[0], T12011Client.TaxConstants.SKLabourSponsoredCredit[1]), MathUtil.CFindPos(T1Client.T5006.NCSum(21, 22) * T12011Client.TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006.NCSum(23, 24) * T12011Client.TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28] - T1Client.SK428[31])), T12011Client.TaxConstants.SKLabourSponsoredCredit[1]);

            }
            else
            {
                // Clearing keeps earlier credit values out of the tail below, which subtracts
                // SK428[31] from [57].
                T1Client.SK428.ClearReals(new int[]
                {
                    29,
                    30,
                    31
                });
                // CalcSK428MJ sums SK428MJ[41] and [42] right after this call, so clearing them
                // makes that total zero when no credit applies.
                T1Client.SK428MJ.ClearReals(new int[]
                {
                    41,
                    42
                });
            }

            // [61] is [57] less the capped credit, floored at zero.
            T1Client.SK428[61] = MathUtil.CFindPos(T1Client.SK428[57] - T1Client.SK428[31]);
            T1Client.SK428[119] = T1Client.SK428[116] + T1Client.SK428[117];
            //'spec (g connected) Cannot be negative, will be cliped if negative
            T1Client.SK428[120] = MathUtil.FindPos(T1Client.SK428[61] - T1Client.SK428[119]);
            // [171] keeps a copy of [120] so that [172] can be compared against it once [170] is
            // filled.
            T1Client.SK428[171] = T1Client.SK428[120];
            // One NCSum(67, 168) result goes into both [169] and [170]. [32] subtracts it from
            // [120], and [172] subtracts [171] from it, each floored at zero.
            StructUtil.Assign2Values(T1Client.SK428, 169, T1Client.SK428, 170, T1Client.SK428.NCSum(67, 168));
            //'spec (g connected) Cannot be negative, will be cliped if negative
            T1Client.SK428[32] = MathUtil.CFindPos(T1Client.SK428[120] - T1Client.SK428[169]);
            // Because [171] equals [120] and [170] equals [169], [172] mirrors [32]. With [120] at
            // 800 and the sum at 500, [32] is 300 and [172] is 0; with the two values swapped,
            // [32] is 0 and [172] is 300.
            T1Client.SK428[172] = MathUtil.CFindPos(T1Client.SK428[170] - T1Client.SK428[171]);
        }

        #endregion CalcSKT5006

        #region CalcSK428MJ

        /// <summary>
        /// Each SK428MJ cell is derived from cells set earlier, so reordering steps would read
        /// cells that are not yet written. Tax on [21] is scaled by the percentage in [22], and the
        /// credits are scaled by the remaining share before they are subtracted. Province is passed
        /// only to CalcProvincialTaxMJ.
        /// </summary>
        public static void CalcSK428MJ(T12011Client T1Client, T1Province Province)
        {
            T1Client.SK428MJ[2] = T1Client.SK428[2];
            // SK428MJ[1] is not set in this method, so it must be filled before the call; [3] is
            // [1] minus SK428[2], floored at zero.
            T1Client.SK428MJ[3] = MathUtil.CFindPos(T1Client.SK428MJ[1] - T1Client.SK428MJ[2]);
            T1Client.SK428MJ[4] = T1Client.SK428[39];
            T1Client.SK428MJ[5] = T1Client.SK428MJ.NCSum(3, 4);
            T1Client.SK428MJ[6] = T1Client.T2203SKNRTC[66];
            T1Client.SK428MJ[9] = MathUtil.CFindMax(T1Client.SKCredits[82], T1Client.SKCredits[90]);
            T1Client.SK428MJ[10] = T1Client.SK428[46];
            T1Client.SK428MJ[11] = T12011Client.TaxConstants.SKOverseasEmploymentTaxCreditRate;
            // Rate constants are held as percentages and divided by 100. For a rate of 5 and
            // SK428MJ[10] of 2,000, [12] is CDollar(100).
            T1Client.SK428MJ[12] = MathUtil.CDollar(T1Client.SK428MJ[10] * MathUtil.CSafeDivide(T1Client.SK428MJ[11], 100));
            T1Client.SK428MJ[13] = T1Client.SK428[49];
            T1Client.SK428MJ[14] = T12011Client.TaxConstants.SKMinimumTaxCarryOverRate;
            T1Client.SK428MJ[15] = MathUtil.CDollar(T1Client.SK428MJ[13] * MathUtil.CSafeDivide(T1Client.SK428MJ[14], 100));
            // [16] totals the credit amounts [6], [9], [12] and [15], and [17] subtracts that
            // total from [5].
            T1Client.SK428MJ[16] = T1Client.SK428MJ.NCSum(6, 9, 12, 15);
            T1Client.SK428MJ[17] = MathUtil.CFindPos(T1Client.SK428MJ[5] - T1Client.SK428MJ[16]);
            T1Client.SK428MJ[18] = T1Client.SK428[114];
            T1Client.SK428MJ[19] = T12011Client.TaxConstants.SKMinimumTaxCarryOverRate;
            T1Client.SK428MJ[20] = MathUtil.CDollar(T1Client.SK428MJ[18] * MathUtil.CSafeDivide(T1Client.SK428MJ[19], 100));
            T1Client.SK428MJ[21] = T1Client.SK428MJ.NCSum(17, 20);
            T1Client.SK428MJ[22] = ((TSingleGroup)T1Client.T2203Income[2]).R[5];
            // [22] is a percentage taken from R[5] of the third T2203Income group. With [21] at
            // 10,000 and [22] at 40, [23] is CDollar(4,000).
            T1Client.SK428MJ[23] = MathUtil.CDollar(T1Client.SK428MJ[21] * MathUtil.CSafeDivide(T1Client.SK428MJ[22], 100));
            T1Client.SK428MJ[24] = T1Client.T2203SKNRTC[19];
            T1Client.SK428MJ[25] = T12011Client.TaxConstants.SKTaxRates[0];
            T1Client.SK428MJ[26] = MathUtil.CDollar(T1Client.SK428MJ[24] * MathUtil.CSafeDivide(T1Client.SK428MJ[25], 100));
            T1Client.SK428MJ[27] = T1Client.SK428MJ[9];
            T1Client.SK428MJ[28] = T1Client.SK428MJ[12];
            T1Client.SK428MJ[29] = T1Client.SK428MJ.NCSum(26, 27, 28);
            // [30] is the complement of [22], so the credits in [29] are scaled by the remaining
            // share. Continuing the example, [30] is 60, a [29] of 1,500 gives [31] of 900, and
            // [32] is 3,100.
            T1Client.SK428MJ[30] = 100 - T1Client.SK428MJ[22];
            T1Client.SK428MJ[31] = MathUtil.CDollar(T1Client.SK428MJ[29] * MathUtil.CSafeDivide(T1Client.SK428MJ[30], 100));
            T1Client.SK428MJ[32] = MathUtil.CFindPos(T1Client.SK428MJ[23] - T1Client.SK428MJ[31]);
            T1Client.SK428MJ[33] = T1Client.SK428[27];
            T1Client.SK428MJ[34] = MathUtil.CFindPos(T1Client.SK428MJ[32] - T1Client.SK428MJ[33]);
            T1Client.SK428MJ[35] = T1Client.SK428[7];
            T1Client.SK428MJ[36] = MathUtil.CFindPos(T1Client.SK428MJ[34] - T1Client.SK428MJ[35]);
            T1Client.SK428MJ[37] = T1Client.SK428MJ[36];
            T1Client.SK428MJ[38] = T1Client.SK428[55];
            // [39] takes the largest R[6] among the first three SKCreditsPolitical groups, and
            // [40] is what remains after it. CalcSKT5006 uses [40] as the ceiling for the credit.
            T1Client.SK428MJ[39] = MathUtil.CFindMaxList(((TSingleGroup)(T1Client.SKCreditsPolitical[0])).R[6], ((TSingleGroup)(T1Client.SKCreditsPolitical[1])).R[6], ((TSingleGroup)(T1Client.SKCreditsPolitical[2])).R[6]);
            T1Client.SK428MJ[40] = MathUtil.CFindPos(T1Client.SK428MJ[37] - T1Client.SK428MJ[39]);
            // This call must come here: it reads SK428MJ[40], which was just set, and writes [41]
            // and [42], which [43] sums next.
            T12011Client.CalcSKT5006(T1Client);
            //'spec (g connected) Cannot be greater than 1000
            T1Client.SK428MJ[43] = MathUtil.CFindMin(T1Client.SK428MJ.NCSum(41, 42), 1000);
            // Because [41] and [42] together cannot exceed [40], [45] does not go below zero. When
            // the credit is cleared, [43] is zero and [45] equals [40].
            T1Client.SK428MJ[45] = MathUtil.CFindPos(T1Client.SK428MJ[40] - T1Client.SK428MJ[43]);
            //'410821 spec (case 82082 Del ESA amt from refund) ESA amount only applies to Resident. if view SK428 for 2008 or older then ESA amt can used this year
            if (T1Client.T1Info.B[11] == 3)
            {
                T1Client.SK428MJ[118] = T1Client.SK428[10];
            }
            else
            {
                // For any other value of B[11], [118] is zero, so [119] holds only T1284[10].
                T1Client.SK428MJ[118] = 0M;
            }
            T1Client.SK428MJ[62] = T1Client.T1284[1];
            T1Client.SK428MJ[63] = T1Client.T1284[10];
            T1Client.SK428MJ[119] = T1Client.SK428MJ[118] + T1Client.SK428MJ[63];
            //        'Case rm: 412-41608  - T1 287 NCtax added for non resident.
            T1Client.SK428MJ[64] = T1Client.SK428MJ[62] + T1Client.SK428MJ[119];
            // [65] is what remains after [64]. [101] then combines SK428[168] and SK428[67], and
            // [53] subtracts that from [65].
            T1Client.SK428MJ[65] = MathUtil.CFindPos(T1Client.SK428MJ[45] - T1Client.SK428MJ[64]);
            T1Client.SK428MJ[100] = T1Client.SK428[168];
            T1Client.SK428MJ[51] = T1Client.SK428[67];
            T1Client.SK428MJ[101] = T1Client.SK428MJ[100] + T1Client.SK428MJ[51];
            T1Client.SK428MJ[53] = MathUtil.CFindPos(T1Client.SK428MJ[65] - T1Client.SK428MJ[101]);
            // SK428MJ[54] is set outside this method; [55] is [53] less it, floored at zero.
            T1Client.SK428MJ[55] = MathUtil.CFindPos(T1Client.SK428MJ[53] - T1Client.SK428MJ[54]);
            T1Client.SK428MJ[102] = T1Client.SK428MJ[101];
            T1Client.SK428MJ[103] = T1Client.SK428MJ[65];
            // [104] is the reverse of [53], the part of [101] beyond [65], so at most one of the
            // two is non-zero. With [65] at 700 and [101] at 1,000, [53] is 0 and [104] is 300.
            T1Client.SK428MJ[104] = MathUtil.CFindPos(T1Client.SK428MJ[102] - T1Client.SK428MJ[103]);
            // Dependant rows are copied into SK428MJDependants before the final call. That call
            // comes last so it runs after every SK428MJ cell above is set.
            StructUtil.Copy2ExpandingGroups(T1Client.SK428Dependants, T1Client.SK428MJDependants, new int[] { 0 }, new int[] { 0, 1 }, new int[] { 0 });
            CalcProvincialTaxMJ(T1Client, Province);
        }

        #endregion CalcSK428MJ

        #region CalcABT79

        //    '#### Alberta royalty tax rebate calculation
        public static void CalcABT79(T12011Client T1Client)
        {
            // The same product is computed twice, once into AB428[8] and once into AB428MJ[44], so
            // each form subtracts it from its own total. With [163] at 3,000 and a rate of 25,
            // each gets 750.
            T1Client.AB428[164] = T12011Client.TaxConstants.ABRoyaltyTaxRebate;
            T1Client.AB428[8] = T1Client.AB428[163] * T1Client.AB428[164] / 100;
            // AB428[16] is AB428[45] less the rebate, floored at zero.
            T1Client.AB428[16] = MathUtil.CFindPos(T1Client.AB428[45] - T1Client.AB428[8]);
            T1Client.AB428MJ[118] = T1Client.AB428[163];
            T1Client.AB428MJ[119] = T12011Client.TaxConstants.ABRoyaltyTaxRebate;
            T1Client.AB428MJ[44] = T1Client.AB428MJ[118] * (T1Client.AB428MJ[119] / 100);
            // This reads AB428MJ[43], so that cell must be set first; CalcAB428MJ calls this
            // method right after computing it.
            T1Client.AB428MJ[45] = MathUtil.CFindPos(T1Client.AB428MJ[43] - T1Client.AB428MJ[44]);
        }

        #endregion CalcABT79

        #region CalcAB428MJ

        /// <summary>
        /// Follows the same chain as CalcSK428MJ on the AB cells, with the percentage taken from
        /// R[5] of the second T2203Income group. Here the base tax in [2] is computed from AB428[1]
        /// and the first rate, and [23] sums T2203ABNRTC values. AB428MJ[3] is also scaled by the
        /// remaining share in [34] and added in [35].
        /// </summary>
        public static void CalcAB428MJ(T12011Client T1Client, T1Province Province)
        {
            T1Client.AB428MJ[0] = T1Client.AB428[1];
            T1Client.AB428MJ[1] = T12011Client.TaxConstants.ABTaxRates[0];
            // With AB428[1] at 50,000 and a rate of 10, [2] is CDollar(5,000), and [4] adds
            // AB428[31] through [3].
            T1Client.AB428MJ[2] = MathUtil.CDollar(T1Client.AB428MJ[0] * MathUtil.CSafeDivide(T1Client.AB428MJ[1], 100));
            T1Client.AB428MJ[3] = T1Client.AB428[31];
            T1Client.AB428MJ[4] = T1Client.AB428MJ.NCSum(2, 3);
            T1Client.AB428MJ[5] = T1Client.T2203ABNRTC[66];
            T1Client.AB428MJ[9] = T1Client.AB428[37];
            T1Client.AB428MJ[8] = MathUtil.CFindMax(T1Client.ABCredits[82], T1Client.ABCredits[90]);
            T1Client.AB428MJ[10] = T12011Client.TaxConstants.ABOverseasEmploymentTaxCreditRate;
            T1Client.AB428MJ[11] = MathUtil.CDollar(T1Client.AB428MJ[9] * MathUtil.CSafeDivide(T1Client.AB428MJ[10], 100));
            T1Client.AB428MJ[12] = T1Client.AB428[40];
            T1Client.AB428MJ[13] = T12011Client.TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428MJ[14] = MathUtil.CDollar(T1Client.AB428MJ[12] * MathUtil.CSafeDivide(T1Client.AB428MJ[13], 100));
            T1Client.AB428MJ[15] = T1Client.AB428MJ.NCSum(5, 8, 11, 14);
            T1Client.AB428MJ[16] = MathUtil.CFindPos(T1Client.AB428MJ[4] - T1Client.AB428MJ[15]);
            T1Client.AB428MJ[17] = T1Client.AB428[114];
            T1Client.AB428MJ[18] = T12011Client.TaxConstants.ABMinimumTaxCarryOverRate;
            T1Client.AB428MJ[19] = MathUtil.CDollar(T1Client.AB428MJ[17] * MathUtil.CSafeDivide(T1Client.AB428MJ[18], 100));
            T1Client.AB428MJ[20] = T1Client.AB428MJ.NCSum(16, 19);
            T1Client.AB428MJ[21] = ((TSingleGroup)T1Client.T2203Income[1]).R[5];
            T1Client.AB428MJ[22] = MathUtil.CDollar(T1Client.AB428MJ[20] * MathUtil.CSafeDivide(T1Client.AB428MJ[21], 100));
            T1Client.AB428MJ[23] = T1Client.T2203ABNRTC.NCSum(19, 30);
            T1Client.AB428MJ[24] = T12011Client.TaxConstants.ABTaxRates[0];
            T1Client.AB428MJ[25] = MathUtil.CDollar(T1Client.AB428MJ[23] * MathUtil.CSafeDivide(T1Client.AB428MJ[24], 100));
            T1Client.AB428MJ[26] = T1Client.AB428MJ[8];
            T1Client.AB428MJ[27] = T1Client.AB428MJ[11];
            T1Client.AB428MJ[28] = T1Client.AB428MJ.NCSum(25, 26, 27);
            // [29] and [33] both hold 100 minus [21]. With [21] at 30, a [28] of 2,000 becomes
            // 1,400 in [30], and a [32] of 500 becomes 350 in [34].
            T1Client.AB428MJ[29] = 100 - T1Client.AB428MJ[21];
            T1Client.AB428MJ[30] = MathUtil.CDollar(T1Client.AB428MJ[28] * MathUtil.CSafeDivide(T1Client.AB428MJ[29], 100));
            T1Client.AB428MJ[31] = MathUtil.CFindPos(T1Client.AB428MJ[22] - T1Client.AB428MJ[30]);
            T1Client.AB428MJ[32] = T1Client.AB428MJ[3];
            T1Client.AB428MJ[33] = 100 - T1Client.AB428MJ[21];
            T1Client.AB428MJ[34] = MathUtil.CDollar(T1Client.AB428MJ[32] * MathUtil.CSafeDivide(T1Client.AB428MJ[33], 100));
            T1Client.AB428MJ[35] = T1Client.AB428MJ.NCSum(31, 34);
            T1Client.AB428MJ[36] = T1Client.AB428[15];
            T1Client.AB428MJ[37] = MathUtil.CFindPos(T1Client.AB428MJ[35] - T1Client.AB428MJ[36]);
            T1Client.AB428MJ[38] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.ABCreditsPoliticalAnnual[0]).R[0], ((TSingleGroup)T1Client.ABCreditsPoliticalAnnual[1]).R[0], ((TSingleGroup)T1Client.ABCreditsPoliticalAnnual[2]).R[0]);
            // [39] and [41] take the largest R[6] across the first three annual and senatorial
            // groups, and [42] totals them for subtraction from [37]. [38] and [40] hold the R[0]
            // maxima.
            T1Client.AB428MJ[39] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.ABCreditsPoliticalAnnual[0]).R[6], ((TSingleGroup)T1Client.ABCreditsPoliticalAnnual[1]).R[6], ((TSingleGroup)T1Client.ABCreditsPoliticalAnnual[2]).R[6]);
            T1Client.AB428MJ[40] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.ABCreditsPoliticalSenatorial[0]).R[0], ((TSingleGroup)T1Client.ABCreditsPoliticalSenatorial[1]).R[0], ((TSingleGroup)T1Client.ABCreditsPoliticalSenatorial[2]).R[0]);
            T1Client.AB428MJ[41] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.ABCreditsPoliticalSenatorial[0]).R[6], ((TSingleGroup)T1Client.ABCreditsPoliticalSenatorial[1]).R[6], ((TSingleGroup)T1Client.ABCreditsPoliticalSenatorial[2]).R[6]);
            T1Client.AB428MJ[42] = T1Client.AB428MJ.NCSum(39, 41);
            T1Client.AB428MJ[43] = MathUtil.CFindPos(T1Client.AB428MJ[37] - T1Client.AB428MJ[42]);
            // CalcABT79 reads [43], which was just set. CalcProvincialTaxMJ runs last, after the
            // rebate has updated [44] and [45].
            CalcABT79(T1Client);
            CalcProvincialTaxMJ(T1Client, Province);
        }

        #endregion CalcAB428MJ

        #region CalcBCT5006

        /// <summary>
        /// Runs the BC credit step when T1Info.B[11] is 1 and B[28] is 0, and writes one value into
        /// T5006[35], BC428[86] and BC428MJ[42]. That value is the smallest of T5006[32], what
        /// BC428MJ[40] leaves after [41], and what 2000 leaves after [41]. With [32] at 1,000, [40]
        /// at 900 and [41] at 300, the result is min(1,000, 600, 1,700) = 600.
        /// </summary>
        public static void CalcBCT5006(T12011Client T1Client)
        {
            if (T1Client.T1Info.B[11] == 1 && T1Client.T1Info.B[28] == 0)
            {
                //'spec (g connected) Line 31 is only for calculation purposes and is not transferred to form.
                StructUtil.AssignValues(new StructUtil.TValueRef[]
                {
                    StructUtil.ValueRef(T1Client.T5006, 35),
                    StructUtil.ValueRef(T1Client.BC428, 86),
                    StructUtil.ValueRef(T1Client.BC428MJ, 42)
                }, MathUtil.CFindMin(T1Client.T5006[32], MathUtil.CFindMin(MathUtil.CFindPos(T1Client.BC428MJ[40] - T1Client.BC428MJ[41]), MathUtil.CFindPos(2000 - T1Client.BC428MJ[41]))));
                // T5006[35] is subtracted before the remainder is floored at zero, so this step
                // cannot go below zero. The result is further limited by T5006[24] × 0.15 and by
                // 2000. For example, with [24] at 5,000 and [23] and [28] at zero, [35] at 300
                // gives min(750, 450, 2000) = 450.
                T1Client.T5006[38] = MathUtil.CFindMin(T1Client.T5006[24] * 0.15M, MathUtil.CFindMin(MathUtil.FindPos(T1Client.T5006.NCSum(23, 24) * 0.15M + T1Client.T5006[28] - T1Client.T5006[35]), 2000));
            }
            else
            {
                // Outside that case, BC428[86] and BC428MJ[42] are zeroed; these are the two form
                // cells that the branch above fills.
                T1Client.BC428.ClearReals(new int[]
                {
                    86
                });
                T1Client.BC428MJ.ClearReals(new int[]
                {
                    42
                });
            }

        }

        #endregion CalcBCT5006

        #endregion Custom Code

    }

}
