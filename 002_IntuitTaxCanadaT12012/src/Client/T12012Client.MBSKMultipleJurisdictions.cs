/*
 * Works out the MB428MJ and SK428MJ worksheets and a few AB428 lines for a T12012Client. Each
 * worksheet is a fixed chain of numbered slots, where each slot is copied from the matching base
 * form (MB428, SK428, T2203 groups, credit groups), set to a rate constant, or derived from slots
 * written earlier. CalcMB428MJ and CalcSK428MJ call credit helpers at fixed points, copy the
 * helper results back into both the base form and the worksheet, and finish with
 * CalcProvincialTaxMJ. CalcSKT5006 is called from CalcSK428MJ and fills slots that its caller
 * reads next. All methods are static and share state only through the client's groups, so the
 * order of statements carries the dependencies.
 */
using System;
using System.Collections;
using System.Linq;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
    {
        public static void CalcMB428MJ(T12012Client T1Client, T1Province Province)
        {
            T1Client.MB428MJ[0] = T1Client.MB428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.MB428MJ[0], T1Client.MB428MJToni, TaxConstants.MBTaxIncomeThreshold, TaxConstants.MBTaxTaxOnIncomeThreshold, TaxConstants.MBTaxRates);
            T1Client.MB428MJ[1] = T1Client.MB428MJToni.SumSlips(6);
            T1Client.MB428MJ[2] = T1Client.MB428[60];
            // Slot 3 is the tax total that the reductions in slots 4 to 13 are later taken from.
            T1Client.MB428MJ[3] = T1Client.MB428MJ.NCSum(new int[] { 1, 2 });
            T1Client.MB428MJ[4] = T1Client.T2203MBNRTC[66];
            // Only the larger of MBCredits[82] and [90] is kept, so the two amounts are never
            // counted together; slot 44 reuses this value.
            T1Client.MB428MJ[7] = MathUtil.CFindMax(T1Client.MBCredits[82], T1Client.MBCredits[90]);
            T1Client.MB428MJ[8] = T1Client.MB428[66];
            T1Client.MB428MJ[9] = TaxConstants.MBOverseasEmploymentTaxCreditRate;
            // Rate slots hold percentages and are divided by 100, e.g. an amount of 1000 at a rate
            // of 10 gives 1000 * 10 / 100 = 100 before CDollar.
            T1Client.MB428MJ[10] = MathUtil.CDollar(T1Client.MB428MJ[8] * MathUtil.CSafeDivide(T1Client.MB428MJ[9], 100));
            T1Client.MB428MJ[11] = T1Client.MB428[69];
            T1Client.MB428MJ[12] = TaxConstants.MBMinimumTaxCarryOverRate;
            T1Client.MB428MJ[13] = MathUtil.CDollar(T1Client.MB428MJ[11] * MathUtil.CSafeDivide(T1Client.MB428MJ[12], 100));
            // Slots 4, 7, 10 and 13 are the deductions from slot 3; slot 15 is what remains after
            // CFindPos.
            T1Client.MB428MJ[14] = T1Client.MB428MJ.NCSum(new int[] { 4, 7, 10, 13 });
            T1Client.MB428MJ[15] = MathUtil.CFindPos(T1Client.MB428MJ[3] - T1Client.MB428MJ[14]);
            T1Client.MB428MJ[16] = T1Client.MB428[74];
            T1Client.MB428MJ[17] = T1Client.MB428[75];
            T1Client.MB428MJ[18] = T1Client.MB428[76];
            T1Client.MB428MJ[19] = T1Client.MB428[77];
            T1Client.MB428MJ[20] = T1Client.MB428[78];
            T1Client.MB428MJ[21] = T1Client.MB428[79];
            T1Client.MB428MJ[22] = T1Client.MB428[80];
            T1Client.MB428MJ[23] = MathUtil.CDollar(T1Client.MB428MJ[22] * TaxConstants.MBTRDisabilityCredit);
            T1Client.MB428MJ[24] = T1Client.MB428[82];
            T1Client.MB428MJ[25] = MathUtil.CDollar(T1Client.MB428MJ[24] * TaxConstants.MBTRDisabledDependantCredit);
            T1Client.MB428MJ[26] = T1Client.MB428[84];
            T1Client.MB428MJ[27] = MathUtil.CDollar(T1Client.MB428MJ[26] * TaxConstants.MBTRDependantCredit);
            // Slots 22, 24 and 26 are left out of the total, because their scaled results in 23,
            // 25 and 27 are added in their place.
            T1Client.MB428MJ[28] = T1Client.MB428MJ.NCSum(new int[] { 16, 17, 18, 19, 20, 21, 23, 25, 27 });
            T1Client.MB428MJ[29] = T1Client.MB428[56];
            T1Client.MB428MJ[30] = TaxConstants.MBNetIncomeTaxRate;
            T1Client.MB428MJ[31] = MathUtil.CDollar(T1Client.MB428MJ[29] * MathUtil.CSafeDivide(T1Client.MB428MJ[30], 100));
            // Slot 32 is computed only when the BankruptStatus cast from Bankrupt.B[1] is Deemed,
            // On or Off; any other value sets it to 0.
            if (new ArrayList { BankruptStatus.Deemed, BankruptStatus.On, BankruptStatus.Off }.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
            {
                T1Client.MB428MJ[32] = MathUtil.CFindPos(T1Client.MB428MJ[28] - T1Client.MB428MJ[31]);
            }
            else
            {
                T1Client.MB428MJ[32] = 0;
            }
            T1Client.MB428MJ[35] = T1Client.MB428[114];
            T1Client.MB428MJ[36] = TaxConstants.MBMinimumTaxCarryOverRate;
            T1Client.MB428MJ[37] = MathUtil.CDollar(T1Client.MB428MJ[35] * MathUtil.CSafeDivide(T1Client.MB428MJ[36], 100));
            // Slot 38 adds the slot-37 amount, taken at the minimum-tax carry-over rate, to the
            // slot-15 balance.
            T1Client.MB428MJ[38] = T1Client.MB428MJ.NCSum(new int[] { 15, 37 });
            // Slot 39 is a percentage read from R[5] of T2203Income[3].
            T1Client.MB428MJ[39] = ((TSingleGroup)T1Client.T2203Income[3]).R[5];
            T1Client.MB428MJ[40] = MathUtil.CDollar(T1Client.MB428MJ[38] * MathUtil.CSafeDivide(T1Client.MB428MJ[39], 100));
            T1Client.MB428MJ[41] = T1Client.T2203MBNRTC[30] + T1Client.T2203MBNRTC[19] + T1Client.T2203MBNRTC[74] + T1Client.T2203MBNRTC[84];
            T1Client.MB428MJ[42] = TaxConstants.MBTaxRates[0];
            T1Client.MB428MJ[43] = MathUtil.CDollar(T1Client.MB428MJ[41] * MathUtil.CSafeDivide(T1Client.MB428MJ[42], 100));
            T1Client.MB428MJ[44] = T1Client.MB428MJ[7];
            T1Client.MB428MJ[45] = T1Client.MB428MJ[10];
            T1Client.MB428MJ[46] = T1Client.MB428MJ.NCSum(new int[] { 43, 44, 45 });
            // Slot 47 is the other part of slot 39's percentage. For example, 60 in slot 39 gives
            // 40 here, so slot 40 takes 60% of slot 38 and slot 48 takes 40% of slot 46.
            T1Client.MB428MJ[47] = 100 - T1Client.MB428MJ[39];
            T1Client.MB428MJ[48] = MathUtil.CDollar(T1Client.MB428MJ[46] * MathUtil.CSafeDivide(T1Client.MB428MJ[47], 100));
            T1Client.MB428MJ[49] = MathUtil.CFindPos(T1Client.MB428MJ[40] - T1Client.MB428MJ[48]);
            T1Client.MB428MJ[50] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.MBCreditsPolitical[0]).R[0], ((TSingleGroup)T1Client.MBCreditsPolitical[1]).R[0], ((TSingleGroup)T1Client.MBCreditsPolitical[2]).R[0]);
            T1Client.MB428MJ[51] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.MBCreditsPolitical[0]).R[6], ((TSingleGroup)T1Client.MBCreditsPolitical[1]).R[6], ((TSingleGroup)T1Client.MBCreditsPolitical[2]).R[6]);
            T1Client.MB428MJ[52] = MathUtil.CFindPos(T1Client.MB428MJ[49] - T1Client.MB428MJ[51]);
            CalcMBT5006(T1Client);
            T1Client.MB428MJ[56] = MathUtil.CFindPos(T1Client.MB428MJ[52] - T1Client.MB428MJ[53]);
            // From here MB428 base-form lines are computed alongside the worksheet, so that
            // credits found once feed both chains.
            T1Client.MB428[103] = MathUtil.CFindPos(T1Client.MB428[99] - T1Client.MB428[100]);
            // Only when T1.B[6] is 4 and T1Info.B[28] is 0 is ProvincialFTC called, with the
            // T2203Income[3] value at index 4 and MB428[103]; otherwise slot 104 is 0.
            if (T1Client.T1.B[6] == 4 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.MB428[104] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[3])[4], T1Client.MB428[103], true);
            }
            else
            {
                T1Client.MB428[104] = 0;
            }
            T1Client.MB428[107] = MathUtil.CFindPos(T1Client.MB428[103] - T1Client.MB428[104]);
            // Slot 57 mirrors MB428[104], so the worksheet takes off the same amount as the base
            // form.
            T1Client.MB428MJ[57] = T1Client.MB428[104];
            T1Client.MB428MJ[58] = MathUtil.CFindPos(T1Client.MB428MJ[56] - T1Client.MB428MJ[57]);
            // Each CalcManitoba helper is called with true and must finish before its output
            // (T1256[6], T12561[3], T1241[6], T1005[7]) is copied into MB428 and then into
            // MB428MJ.
            CalcManitobaT1256(T1Client, true);
            T1Client.MB428[59] = T1Client.T1256[6];
            T1Client.MB428MJ[59] = T1Client.MB428[59];
            T1Client.MB428MJ[60] = MathUtil.CFindPos(T1Client.MB428MJ[58] - T1Client.MB428MJ[59]);
            // The MB428 chain goes 107 to 58 to 169 to 121 to 105, and the worksheet chain goes 58
            // to 60 to 137 to 63 to 62; each step subtracts the same credit on both sides.
            T1Client.MB428[58] = MathUtil.CFindPos(T1Client.MB428[107] - T1Client.MB428[59]);
            CalcManitobaT12561(T1Client, true);
            CalcManitobaT1299(T1Client, true);
            T1Client.MB428[168] = T1Client.T12561[3];
            T1Client.MB428MJ[136] = T1Client.MB428[168];
            T1Client.MB428MJ[137] = MathUtil.CFindPos(T1Client.MB428MJ[60] - T1Client.MB428MJ[136]);
            CalcManitobaT1241(T1Client, true);
            T1Client.MB428[108] = T1Client.T1241[6];
            T1Client.MB428MJ[61] = T1Client.MB428[108];
            T1Client.MB428MJ[63] = MathUtil.CFindPos(T1Client.MB428MJ[137] - T1Client.MB428MJ[61]);
            T1Client.MB428[169] = MathUtil.CFindPos(T1Client.MB428[58] - T1Client.MB428[168]);
            T1Client.MB428[121] = MathUtil.CFindPos(T1Client.MB428[169] - T1Client.MB428[108]);
            CalcManitobaT1005(T1Client, true);
            T1Client.MB428[122] = T1Client.T1005[7];
            T1Client.MB428[105] = MathUtil.CFindPos(T1Client.MB428[121] - T1Client.MB428[122]);
            T1Client.MB428MJ[64] = T1Client.MB428[122];
            T1Client.MB428MJ[62] = MathUtil.CFindPos(T1Client.MB428MJ[63] - T1Client.MB428MJ[64]);
            // Copies entries of MB428Dependants into MB428MJDependants, using the index arrays
            // given, before CalcProvincialTaxMJ runs.
            StructUtil.Copy2ExpandingGroups(T1Client.MB428Dependants, T1Client.MB428MJDependants, new int[] { 0 }, new int[] { 0, 1 }, new int[] { 0 });
            CalcProvincialTaxMJ(T1Client, Province);
        }

        /// <summary>
        /// Fills SK428[29..31], SK428MJ[41..42] and T5006[35] and [38]. It reads SK428MJ[40], so
        /// the caller must set slot 40 first.
        /// </summary>
        public static void CalcSKT5006(T12012Client T1Client)
        {
            if (T1Client.T1Info.B[11] == 3 && T1Client.T1Info.B[28] == 0)
            {
                // The first amount is T5006 slots 23 and 24 times SKLabourSponsoredCredit[0], plus
                // T5006[28]. It is capped by SKLabourSponsoredCredit[1] and by SK428MJ[40], and
                // handed to Assign2Values with SK428 slot 29 and SK428MJ slot 41.
                StructUtil.Assign2Values(T1Client.SK428, 29, T1Client.SK428MJ, 41, MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.NCSum(new int[] { 23, 24 }) * TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28], TaxConstants.SKLabourSponsoredCredit[1]), T1Client.SK428MJ[40]));
                // The second amount is slots 21 and 22 times the rate, limited by what T5006[32]
                // has left after slot 41 and by what SK428MJ[40] has left after slot 41. For
                // example, [40] = 800 and [41] = 500 leave at most 300 here.
                StructUtil.Assign2Values(T1Client.SK428, 30, T1Client.SK428MJ, 42, MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006.NCSum(new int[] { 21, 22 }) * TaxConstants.SKLabourSponsoredCredit[0], MathUtil.CFindPos(T1Client.T5006[32] - T1Client.SK428MJ[41])), MathUtil.CFindMin(MathUtil.CFindPos(T1Client.SK428MJ[40] - T1Client.SK428MJ[41]), TaxConstants.SKLabourSponsoredCredit[1])));
                T1Client.T5006[35] = T1Client.SK428MJ.NCSum(new int[] { 41, 42 });
                // SK428[31] caps the pair at SKLabourSponsoredCredit[1] once more, because each
                // half was capped on its own.
                T1Client.SK428[31] = MathUtil.CFindMin(T1Client.SK428.Sum(29, 30), TaxConstants.SKLabourSponsoredCredit[1]);
                // T5006[38] is the smaller of two values: the per-part capped credits from slots
                // 22 and 24 together, and what the full uncapped credit has left after SK428[31].
                // The result is capped again by SKLabourSponsoredCredit[1].
                T1Client.T5006[38] = MathUtil.CFindMin(MathUtil.CFindMin(MathUtil.CFindMin(T1Client.T5006[22] * TaxConstants.SKLabourSponsoredCredit[0], TaxConstants.SKLabourSponsoredCredit[1]) + MathUtil.CFindMin(T1Client.T5006[24] * TaxConstants.SKLabourSponsoredCredit[0], TaxConstants.SKLabourSponsoredCredit[1]), MathUtil.CFindPos(T1Client.T5006.NCSum(new int[] { 21, 22 }) * TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006.NCSum(new int[] { 23, 24 }) * TaxConstants.SKLabourSponsoredCredit[0] + T1Client.T5006[28] - T1Client.SK428[31])), TaxConstants.SKLabourSponsoredCredit[1]);
            }
            else
            {
                T1Client.SK428.ClearReals(new int[] { 29, 30, 31 });
                T1Client.SK428MJ.ClearReals(new int[] { 41, 42 });
            }
            T1Client.SK428[61] = MathUtil.CFindPos(T1Client.SK428[57] - T1Client.SK428[31]);
            T1Client.SK428[119] = T1Client.SK428[116] + T1Client.SK428[117];
            T1Client.SK428[120] = MathUtil.FindPos(T1Client.SK428[61] - T1Client.SK428[119]);
            T1Client.SK428[171] = T1Client.SK428[120];
            StructUtil.Assign2Values(T1Client.SK428, 169, T1Client.SK428, 170, T1Client.SK428.NCSum(new int[] { 67, 168 }));
            // SK428[178] and [177] are not written in this method and must already hold their
            // values.
            T1Client.SK428[32] = MathUtil.CFindPos(T1Client.SK428[178] - T1Client.SK428[177]);
            T1Client.SK428[172] = MathUtil.CFindPos(T1Client.SK428[170] - T1Client.SK428[171]);
        }

        public static void CalcSK428MJ(T12012Client T1Client, T1Province Province)
        {
            T1Client.SK428MJ[2] = T1Client.SK428[2];
            // SK428MJ[1] is not set in this method and must already hold its value when this runs.
            T1Client.SK428MJ[3] = MathUtil.CFindPos(T1Client.SK428MJ[1] - T1Client.SK428MJ[2]);

            T1Client.SK428MJ[4] = T1Client.SK428[39];
            T1Client.SK428MJ[5] = T1Client.SK428MJ.NCSum(new int[] { 3, 4 });
            T1Client.SK428MJ[6] = T1Client.T2203SKNRTC[66];
            T1Client.SK428MJ[9] = MathUtil.CFindMax(T1Client.SKCredits[82], T1Client.SKCredits[90]);
            T1Client.SK428MJ[10] = T1Client.SK428[46];
            T1Client.SK428MJ[11] = TaxConstants.SKOverseasEmploymentTaxCreditRate;
            T1Client.SK428MJ[12] = MathUtil.CDollar(T1Client.SK428MJ[10] * MathUtil.CSafeDivide(T1Client.SK428MJ[11], 100));
            T1Client.SK428MJ[13] = T1Client.SK428[49];
            T1Client.SK428MJ[14] = TaxConstants.SKMinimumTaxCarryOverRate;
            T1Client.SK428MJ[15] = MathUtil.CDollar(T1Client.SK428MJ[13] * MathUtil.CSafeDivide(T1Client.SK428MJ[14], 100));
            T1Client.SK428MJ[16] = T1Client.SK428MJ.NCSum(new int[] { 6, 9, 12, 15 });
            T1Client.SK428MJ[17] = MathUtil.CFindPos(T1Client.SK428MJ[5] - T1Client.SK428MJ[16]);
            T1Client.SK428MJ[18] = T1Client.SK428[114];
            T1Client.SK428MJ[19] = TaxConstants.SKMinimumTaxCarryOverRate;
            T1Client.SK428MJ[20] = MathUtil.CDollar(T1Client.SK428MJ[18] * MathUtil.CSafeDivide(T1Client.SK428MJ[19], 100));
            T1Client.SK428MJ[21] = T1Client.SK428MJ.NCSum(new int[] { 17, 20 });
            // The percentage here comes from T2203Income[2], whereas the MB worksheet uses index
            // 3.
            T1Client.SK428MJ[22] = ((TSingleGroup)T1Client.T2203Income[2]).R[5];
            T1Client.SK428MJ[23] = MathUtil.CDollar(T1Client.SK428MJ[21] * MathUtil.CSafeDivide(T1Client.SK428MJ[22], 100));
            T1Client.SK428MJ[24] = T1Client.T2203SKNRTC[19];
            T1Client.SK428MJ[25] = TaxConstants.SKTaxRates[0];
            T1Client.SK428MJ[26] = MathUtil.CDollar(T1Client.SK428MJ[24] * MathUtil.CSafeDivide(T1Client.SK428MJ[25], 100));
            T1Client.SK428MJ[27] = T1Client.SK428MJ[9];
            T1Client.SK428MJ[28] = T1Client.SK428MJ[12];
            T1Client.SK428MJ[29] = T1Client.SK428MJ.NCSum(new int[] { 26, 27, 28 });
            // As in the MB worksheet, slots 22 and 30 add up to 100, so slots 23 and 31 split the
            // work between the two percentages.
            T1Client.SK428MJ[30] = 100 - T1Client.SK428MJ[22];
            T1Client.SK428MJ[31] = MathUtil.CDollar(T1Client.SK428MJ[29] * MathUtil.CSafeDivide(T1Client.SK428MJ[30], 100));
            T1Client.SK428MJ[32] = MathUtil.CFindPos(T1Client.SK428MJ[23] - T1Client.SK428MJ[31]);
            T1Client.SK428MJ[33] = T1Client.SK428[27];
            T1Client.SK428MJ[34] = MathUtil.CFindPos(T1Client.SK428MJ[32] - T1Client.SK428MJ[33]);
            T1Client.SK428MJ[35] = T1Client.SK428[7];
            T1Client.SK428MJ[36] = MathUtil.CFindPos(T1Client.SK428MJ[34] - T1Client.SK428MJ[35]);
            T1Client.SK428MJ[37] = T1Client.SK428MJ[36];
            T1Client.SK428MJ[38] = T1Client.SK428[55];
            T1Client.SK428MJ[39] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.SKCreditsPolitical[0]).R[6], ((TSingleGroup)T1Client.SKCreditsPolitical[1]).R[6], ((TSingleGroup)T1Client.SKCreditsPolitical[2]).R[6]);
            T1Client.SK428MJ[40] = MathUtil.CFindPos(T1Client.SK428MJ[37] - T1Client.SK428MJ[39]);
            // Slot 40 must be set before this call, because CalcSKT5006 caps slots 41 and 42
            // against it.
            CalcSKT5006(T1Client);
            // The sum of slots 41 and 42 is capped at 1000 before it comes off slot 40.
            T1Client.SK428MJ[43] = MathUtil.CFindMin(T1Client.SK428MJ.NCSum(new int[] { 41, 42 }), 1000);
            T1Client.SK428MJ[45] = MathUtil.CFindPos(T1Client.SK428MJ[40] - T1Client.SK428MJ[43]);
            // Slots 118 and 151 below are filled only under the same T1Info.B[11] == 3 test that
            // CalcSKT5006 uses, and are 0 otherwise.
            if (T1Client.T1Info.B[11] == 3)
            {
                T1Client.SK428MJ[118] = T1Client.SK428[10];
            }
            else
            {
                T1Client.SK428MJ[118] = 0;
            }
            T1Client.SK428MJ[62] = T1Client.T1284[1];
            T1Client.SK428MJ[63] = T1Client.T1284[10];
            T1Client.SK428MJ[119] = T1Client.SK428MJ[118] + T1Client.SK428MJ[63];
            T1Client.SK428MJ[64] = T1Client.SK428MJ[62] + T1Client.SK428MJ[119];

            T1Client.SK428MJ[65] = MathUtil.CFindPos(T1Client.SK428MJ[45] - T1Client.SK428MJ[64]);

            T1Client.SK428MJ[100] = T1Client.SK428[168];
            T1Client.SK428MJ[51] = T1Client.SK428[67];
            T1Client.SK428MJ[101] = T1Client.SK428MJ[100] + T1Client.SK428MJ[51];
            // Slot 53 is what slot 65 has left after slot 101. Slot 104 is the part of slot 101
            // that slot 65 could not absorb; for example, 65 = 300 and 101 = 500 give 53 = 0 and
            // 104 = 200.
            T1Client.SK428MJ[53] = MathUtil.CFindPos(T1Client.SK428MJ[65] - T1Client.SK428MJ[101]);
            if (T1Client.T1Info.B[11] == 3)
            {
                T1Client.SK428MJ[151] = T1Client.RC360[1];
            }
            else
            {
                T1Client.SK428MJ[151] = 0;
            }
            T1Client.SK428MJ[152] = MathUtil.CFindPos(T1Client.SK428MJ[53] - T1Client.SK428MJ[151]);
            // SK428MJ[54] is read here but not written in this method.
            T1Client.SK428MJ[55] = MathUtil.CFindPos(T1Client.SK428MJ[152] - T1Client.SK428MJ[54]);
            T1Client.SK428MJ[102] = T1Client.SK428MJ[101];
            T1Client.SK428MJ[103] = T1Client.SK428MJ[65];
            T1Client.SK428MJ[104] = MathUtil.CFindPos(T1Client.SK428MJ[102] - T1Client.SK428MJ[103]);
            StructUtil.Copy2ExpandingGroups(T1Client.SK428Dependants, T1Client.SK428MJDependants, new int[] { 0 }, new int[] { 0, 1 }, new int[] { 0 });
            CalcProvincialTaxMJ(T1Client, Province);
        }

        public static void CalcABT79(T12012Client T1Client)
        {
            // Sets the rebate line on AB428 and mirrors the same product on AB428MJ: the
            // AB428[163] amount times ABRoyaltyTaxRebate as a percentage. For example, 1000 at a
            // rate of 25 gives 250; no CDollar is applied to either product.
            T1Client.AB428[164] = TaxConstants.ABRoyaltyTaxRebate;
            T1Client.AB428[8] = T1Client.AB428[163] * T1Client.AB428[164] / 100;
            T1Client.AB428[16] = MathUtil.CFindPos(T1Client.AB428[45] - T1Client.AB428[8]);
            T1Client.AB428MJ[118] = T1Client.AB428[163];
            T1Client.AB428MJ[119] = TaxConstants.ABRoyaltyTaxRebate;
            T1Client.AB428MJ[44] = T1Client.AB428MJ[118] * (T1Client.AB428MJ[119] / 100);
            // AB428MJ[43] is not written here and must already hold its value; the rebate is taken
            // from it with CFindPos.
            T1Client.AB428MJ[45] = MathUtil.CFindPos(T1Client.AB428MJ[43] - T1Client.AB428MJ[44]);
        }

    }
}
