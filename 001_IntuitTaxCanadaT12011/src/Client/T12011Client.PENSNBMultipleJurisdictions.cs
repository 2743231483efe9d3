/*
 * Computes multiple-jurisdiction provincial tax groups (PE428MJ, NS428MJ, NB428MJ) by copying
 * slots from each province's 428 group, running bracket tax on the copied taxable income, and
 * scaling tax and credits by an allocation percentage read from T2203Income. Each method fills its
 * MJ group in a fixed order in which most slots read slots set just above. Midway, each calls
 * CalcProvincialAdjustedFamilyIncomeMJ and then reads MJ slot 132. Each calls CalcProvincialTaxMJ
 * near the end. The NB path also runs CalcNBT5006 and CalcNewBrunswickT1258, which write into
 * T5006, NB428 and T1258. All values live in shared groups on the T12011Client instance, so the
 * base 428, credit and T2203 groups must already be filled.
 */
using System;
using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Client;
using ProFileTL;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Fills PE428MJ from PE428, PECredits, T2203PENRTC and T2203Income row 8. Assignments run
        /// top to bottom because later slots read earlier ones, so reordering them changes results.
        /// </summary>
        public static void CalcPE428MJ(T12011Client T1Client, T1Province Province)
        {
            T1Client.PE428MJ[0] = T1Client.PE428[1];
            // CalcTaxOnTaxableIncome applies the PE threshold, base-tax and rate tables to taxable
            // income in slot 0 and writes into PE428MJToni. Slot 1 is then the SumSlips total of
            // field 6 of those slips.
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.PE428MJ[0], T1Client.PE428MJToni, TaxConstants.PETaxIncomeThreshold, TaxConstants.PETaxTaxOnIncomeThreshold, TaxConstants.PETaxRates);
            T1Client.PE428MJ[1] = T1Client.PE428MJToni.SumSlips(6);
            T1Client.PE428MJ[2] = T1Client.PE428[44];
            // Slot 3 adds the bracket tax in slot 1 to PE428[44]. Slot 15 later subtracts the
            // credits gathered in slot 14 (slots 4, 7, 10 and 13) from it.
            T1Client.PE428MJ[3] = T1Client.PE428MJ.NCSum(new Int32[] { 1, 2 });
            T1Client.PE428MJ[4] = T1Client.T2203PENRTC[66];
            // Takes the larger of PECredits 82 and 90. The same value is reused as slot 25 in the
            // credit total that gets scaled by the complement of the allocation.
            T1Client.PE428MJ[7] = MathUtil.CFindMax(T1Client.PECredits[82], T1Client.PECredits[90]);
            T1Client.PE428MJ[8] = T1Client.PE428[50];
            T1Client.PE428MJ[9] = TaxConstants.PEOverseasEmploymentTaxCreditRate;
            // Rates are whole-number percentages divided by 100 through CSafeDivide before
            // multiplying, and CDollar converts the product. Every rate slot below follows this
            // pattern.
            T1Client.PE428MJ[10] = MathUtil.CDollar(T1Client.PE428MJ[8] * MathUtil.CSafeDivide(T1Client.PE428MJ[9], 100));
            T1Client.PE428MJ[11] = T1Client.PE428[53];
            T1Client.PE428MJ[12] = TaxConstants.PEMinimumTaxCarryOverRate;
            T1Client.PE428MJ[13] = MathUtil.CDollar(T1Client.PE428MJ[11] * MathUtil.CSafeDivide(T1Client.PE428MJ[12], 100));
            T1Client.PE428MJ[14] = T1Client.PE428MJ.NCSum(new Int32[] { 4, 7, 10, 13 });
            T1Client.PE428MJ[15] = MathUtil.CFindPos(T1Client.PE428MJ[3] - T1Client.PE428MJ[14]);
            T1Client.PE428MJ[16] = T1Client.PE428[114];
            T1Client.PE428MJ[17] = TaxConstants.PEMinimumTaxCarryOverRate;
            T1Client.PE428MJ[18] = MathUtil.CDollar(T1Client.PE428MJ[16] * MathUtil.CSafeDivide(T1Client.PE428MJ[17], 100));
            T1Client.PE428MJ[19] = T1Client.PE428MJ.NCSum(new Int32[] { 15, 18 });
            // Slot 20 is the allocation percentage from T2203Income row 8 (NS reads row 7, NB row
            // 6). With slot 19 at 1,000 and slot 20 at 60, slot 21 is CDollar of 600.
            T1Client.PE428MJ[20] = ((TSingleGroup)T1Client.T2203Income[8]).R[5];
            T1Client.PE428MJ[21] = MathUtil.CDollar(T1Client.PE428MJ[19] * MathUtil.CSafeDivide(T1Client.PE428MJ[20], 100));
            // Slot 22 sums T2203PENRTC 19, 27 and 70, and slot 24 taxes it at the lowest bracket
            // rate. NS sums only 19 and 70.
            T1Client.PE428MJ[22] = T1Client.T2203PENRTC.NCSum(new Int32[] { 19, 27, 70 });
            T1Client.PE428MJ[23] = TaxConstants.PETaxRates[0];
            T1Client.PE428MJ[24] = MathUtil.CDollar(T1Client.PE428MJ[22] * MathUtil.CSafeDivide(T1Client.PE428MJ[23], 100));
            T1Client.PE428MJ[25] = T1Client.PE428MJ[7];
            T1Client.PE428MJ[26] = T1Client.PE428MJ[10];
            T1Client.PE428MJ[27] = T1Client.PE428MJ.NCSum(new Int32[] { 24, 25, 26 });
            // Credits in slot 27 are scaled by the complement of the allocation. Continuing the
            // example, slot 28 is 40, so a slot 27 of 200 gives slot 29 of 80 and slot 30 of 600
            // minus 80, or 520.
            T1Client.PE428MJ[28] = MathUtil.CDollar(100 - T1Client.PE428MJ[20]);
            T1Client.PE428MJ[29] = MathUtil.CDollar(T1Client.PE428MJ[27] * MathUtil.CSafeDivide(T1Client.PE428MJ[28], 100));
            T1Client.PE428MJ[30] = MathUtil.CFindPos(T1Client.PE428MJ[21] - T1Client.PE428MJ[29]);
            T1Client.PE428MJ[31] = T1Client.PE428MJ[19];
            // Surtax applies to slot 31 above PESurtaxBase. Slot 35 is that excess times
            // PESurtaxRate percent, and slot 37 allocates it by slot 20 before slot 38 adds it to
            // slot 30.
            T1Client.PE428MJ[32] = TaxConstants.PESurtaxBase;
            T1Client.PE428MJ[33] = MathUtil.CFindPos(T1Client.PE428MJ[31] - T1Client.PE428MJ[32]);
            T1Client.PE428MJ[34] = TaxConstants.PESurtaxRate;
            T1Client.PE428MJ[35] = MathUtil.CDollar(T1Client.PE428MJ[33] * MathUtil.CSafeDivide(T1Client.PE428MJ[34], 100));
            T1Client.PE428MJ[36] = T1Client.PE428MJ[20];
            T1Client.PE428MJ[37] = MathUtil.CDollar(T1Client.PE428MJ[35] * MathUtil.CSafeDivide(T1Client.PE428MJ[36], 100));
            T1Client.PE428MJ[38] = T1Client.PE428MJ.NCSum(new Int32[] { 30, 37 });
            T1Client.PE428MJ[39] = T1Client.PE428MJ[38];
            T1Client.PE428MJ[40] = T1Client.PE428[31];

            // Receives PE428 and PE428MJ and runs before slot 65 reads PE428MJ[132], so it must
            // stay ahead of that read.
            CalcProvincialAdjustedFamilyIncomeMJ(T1Client.PE428, T1Client.PE428MJ);

            T1Client.PE428MJ[41] = T1Client.PE428[16];
            T1Client.PE428MJ[42] = T1Client.PE428[17];
            T1Client.PE428MJ[43] = T1Client.PE428[18];
            T1Client.PE428MJ[44] = T1Client.PE428[19];
            // Slot 44 is multiplied by a fixed 200 before being summed with slots 41 to 43, so a
            // value of 2 adds 400 to slot 46.
            T1Client.PE428MJ[45] = T1Client.PE428MJ[44] * 200;
            T1Client.PE428MJ[46] = T1Client.PE428MJ.NCSum(new Int32[] { 41, 42, 43, 45 });
            T1Client.PE428MJ[65] = T1Client.PE428MJ[132];
            T1Client.PE428MJ[50] = T1Client.PE428[38];
            // The slot 46 reduction is cut by PELowIncomeRate percent of the slot 65 amount above
            // PE428[38]. Slot 54 holds what remains.
            T1Client.PE428MJ[51] = MathUtil.CFindPos(T1Client.PE428MJ[65] - T1Client.PE428MJ[50]);
            T1Client.PE428MJ[52] = TaxConstants.PELowIncomeRate;
            T1Client.PE428MJ[53] = MathUtil.CDollar(T1Client.PE428MJ[51] * MathUtil.CSafeDivide(T1Client.PE428MJ[52], 100));
            T1Client.PE428MJ[54] = MathUtil.CFindPos(T1Client.PE428MJ[46] - T1Client.PE428MJ[53]);
            // Slot 55 keeps the larger of PE428[31] and slot 54. Slot 57 allocates that by slot 20
            // before slot 58 subtracts it from tax in slot 39.
            T1Client.PE428MJ[55] = MathUtil.CFindMax(T1Client.PE428MJ[40], T1Client.PE428MJ[54]);
            T1Client.PE428MJ[56] = T1Client.PE428MJ[20];
            T1Client.PE428MJ[57] = MathUtil.CDollar(T1Client.PE428MJ[55] * MathUtil.CSafeDivide(T1Client.PE428MJ[56], 100));
            T1Client.PE428MJ[58] = MathUtil.CFindPos(T1Client.PE428MJ[39] - T1Client.PE428MJ[57]);
            T1Client.PE428MJ[59] = T1Client.PE428[5];
            T1Client.PE428MJ[60] = MathUtil.CFindPos(T1Client.PE428MJ[58] - T1Client.PE428MJ[59]);
            // Slots 61 and 62 take the largest R[0] and R[6] across the three PECreditsPolitical
            // rows. Slot 62 is subtracted in slot 151, and slot 63 then deducts PE428[79].
            T1Client.PE428MJ[61] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.PECreditsPolitical[0]).R[0], ((TSingleGroup)T1Client.PECreditsPolitical[1]).R[0], ((TSingleGroup)T1Client.PECreditsPolitical[2]).R[0]);
            T1Client.PE428MJ[62] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.PECreditsPolitical[0]).R[6], ((TSingleGroup)T1Client.PECreditsPolitical[1]).R[6], ((TSingleGroup)T1Client.PECreditsPolitical[2]).R[6]);
            T1Client.PE428MJ[151] = MathUtil.CFindPos(T1Client.PE428MJ[60] - T1Client.PE428MJ[62]);
            T1Client.PE428MJ[63] = MathUtil.CFindPos(T1Client.PE428MJ[151] - T1Client.PE428[79]);

            CalcProvincialTaxMJ(T1Client, Province);

            // After CalcProvincialTaxMJ returns, slots 133 to 135 compare the slot 54 reduction
            // with tax after surtax in slot 39.
            T1Client.PE428MJ[133] = T1Client.PE428MJ[54];
            T1Client.PE428MJ[134] = T1Client.PE428MJ[39];
            T1Client.PE428MJ[135] = MathUtil.CFindPos(T1Client.PE428MJ[133] - T1Client.PE428MJ[134]);
        }
        /// <summary>
        /// Fills NS428MJ with the same allocation chain as PE but without surtax. It adds
        /// graduate-retention and firefighter amounts chosen by flags, a T5006-derived slot, and
        /// the T1285 amount from CalcT1285.
        /// </summary>
        public static void CalcNS428MJ(T12011Client T1Client, T1Province Province)
        {
            T1Client.NS428MJ[0] = T1Client.NS428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NS428MJ[0], T1Client.NS428MJToni, TaxConstants.NSTaxIncomeThreshold, TaxConstants.NSTaxTaxOnIncomeThreshold, TaxConstants.NSTaxRates);
            T1Client.NS428MJ[1] = T1Client.NS428MJToni.SumSlips(6);
            T1Client.NS428MJ[2] = T1Client.NS428[34];
            T1Client.NS428MJ[3] = T1Client.NS428MJ.NCSum(new Int32[] { 1, 2 });
            T1Client.NS428MJ[4] = T1Client.T2203NSNRTC[66];
            T1Client.NS428MJ[7] = MathUtil.CFindMax(T1Client.NSCredits[82], T1Client.NSCredits[90]);
            T1Client.NS428MJ[8] = T1Client.NS428[41];
            T1Client.NS428MJ[9] = TaxConstants.NSOverseasEmploymentTaxCreditRate;
            T1Client.NS428MJ[10] = MathUtil.CDollar(T1Client.NS428MJ[8] * MathUtil.CSafeDivide(T1Client.NS428MJ[9], 100));
            T1Client.NS428MJ[11] = T1Client.NS428[44];
            T1Client.NS428MJ[12] = TaxConstants.NSMinimumTaxCarryOverRate;
            T1Client.NS428MJ[13] = MathUtil.CDollar(T1Client.NS428MJ[11] * MathUtil.CSafeDivide(T1Client.NS428MJ[12], 100));
            T1Client.NS428MJ[14] = T1Client.NS428MJ.NCSum(new Int32[] { 4, 7, 10, 13 });
            T1Client.NS428MJ[15] = MathUtil.CFindPos(T1Client.NS428MJ[3] - T1Client.NS428MJ[14]);
            T1Client.NS428MJ[16] = T1Client.NS428[114];
            T1Client.NS428MJ[17] = TaxConstants.NSMinimumTaxCarryOverRate;
            T1Client.NS428MJ[18] = MathUtil.CDollar(T1Client.NS428MJ[16] * MathUtil.CSafeDivide(T1Client.NS428MJ[17], 100));
            T1Client.NS428MJ[19] = T1Client.NS428MJ.NCSum(new Int32[] { 15, 18 });
            T1Client.NS428MJ[20] = ((TSingleGroup)T1Client.T2203Income[7]).R[5];
            T1Client.NS428MJ[21] = MathUtil.CDollar(T1Client.NS428MJ[19] * MathUtil.CSafeDivide(T1Client.NS428MJ[20], 100));
            T1Client.NS428MJ[22] = T1Client.T2203NSNRTC[70] + T1Client.T2203NSNRTC[19];
            T1Client.NS428MJ[23] = TaxConstants.NSTaxRates[0];
            T1Client.NS428MJ[24] = MathUtil.CDollar(T1Client.NS428MJ[22] * MathUtil.CSafeDivide(T1Client.NS428MJ[23], 100));
            T1Client.NS428MJ[25] = T1Client.NS428MJ[7];
            T1Client.NS428MJ[26] = T1Client.NS428MJ[10];
            T1Client.NS428MJ[27] = T1Client.NS428MJ.NCSum(new Int32[] { 24, 25, 26 });
            T1Client.NS428MJ[28] = MathUtil.CDollar(100 - T1Client.NS428MJ[20]);
            T1Client.NS428MJ[29] = MathUtil.CDollar(T1Client.NS428MJ[27] * MathUtil.CSafeDivide(T1Client.NS428MJ[28], 100));
            T1Client.NS428MJ[30] = MathUtil.CFindPos(T1Client.NS428MJ[21] - T1Client.NS428MJ[29]);
            T1Client.NS428MJ[38] = T1Client.NS428[56];
            // Slot 39 is slot 30 less NS428[56], and slot 41 sums slots 39 and 40 of this group.
            T1Client.NS428MJ[39] = MathUtil.CFindPos(T1Client.NS428MJ.R[30] - T1Client.NS428MJ.R[38]);
            T1Client.NS428MJ[41] = T1Client.NS428MJ.NCSum(new Int32[] { 39, 40 });

            CalcProvincialAdjustedFamilyIncomeMJ(T1Client.NS428, T1Client.NS428MJ);

            // After the family-income call, slot 56 repeats slot 41 as the tax from which slot 58
            // removes the slot 55 reduction.
            T1Client.NS428MJ[56] = T1Client.NS428MJ[41];
            T1Client.NS428MJ[42] = T1Client.NS428[59];
            T1Client.NS428MJ[43] = T1Client.NS428[60];
            T1Client.NS428MJ[44] = T1Client.NS428[61];
            T1Client.NS428MJ[45] = T1Client.NS428[62];
            // Slot 45 is multiplied by a fixed 165 (PE uses 200), so a value of 2 adds 330 to slot
            // 47.
            T1Client.NS428MJ[46] = T1Client.NS428MJ[45] * 165;
            T1Client.NS428MJ[47] = T1Client.NS428MJ.NCSum(new Int32[] { 42, 43, 44, 46 });
            T1Client.NS428MJ[117] = T1Client.NS428MJ[132];
            T1Client.NS428MJ[51] = T1Client.NS428[68];
            // Slot 52 is the slot 117 amount above NS428[68]. Slot 54 applies NS428[70] as the
            // percentage instead of a TaxConstants rate.
            T1Client.NS428MJ[52] = MathUtil.CFindPos(T1Client.NS428MJ[117] - T1Client.NS428MJ[51]);
            T1Client.NS428MJ[53] = T1Client.NS428[70];
            T1Client.NS428MJ[54] = MathUtil.CDollar(T1Client.NS428MJ[52] * MathUtil.CSafeDivide(T1Client.NS428MJ[53], 100));
            T1Client.NS428MJ[55] = MathUtil.CFindPos(T1Client.NS428MJ[47] - T1Client.NS428MJ[54]);
            T1Client.NS428MJ[58] = MathUtil.CFindPos(T1Client.NS428MJ[56] - T1Client.NS428MJ[55]);
            T1Client.NS428MJ[63] = T1Client.NS428[119];
            T1Client.NS428MJ[64] = T1Client.NS428[120];
            T1Client.NS428MJ[65] = MathUtil.CFindPos(T1Client.NS428MJ[58] - T1Client.NS428MJ[64]);
            // Adds T5006 21 to 24 to T5006[28] divided by 0.20, so a T5006[28] of 100 contributes
            // 500.
            T1Client.NS428MJ[66] = T1Client.T5006.NCSum(new Int32[] { 21, 22, 23, 24 }) + MathUtil.CSafeDivide(T1Client.T5006[28], 0.20m);
            T1Client.NS428MJ[67] = T1Client.NS428[123];
            T1Client.NS428MJ[68] = MathUtil.CFindPos(T1Client.NS428MJ[65] - T1Client.NS428MJ[67]);
            // Flag B[3] picks the amount that slot 168 deducts: 1 gives the university constant, 2
            // the college constant, and any other value zero.
            switch (T1Client.NS428MJ.B[3])
            {
                case 1:
                    {
                        T1Client.NS428MJ[48] = TaxConstants.NSGraduateRetentionUniversity;
                        break;
                    }
                case 2:
                    {
                        T1Client.NS428MJ[48] = TaxConstants.NSGraduateRetentionCollege;
                        break;
                    }
                default:
                    {
                        T1Client.NS428MJ[48] = Decimal.Zero;
                        break;
                    }
            }
            T1Client.NS428MJ[49] = MathUtil.CFindPos(T1Client.NS428MJ[68] - T1Client.NS428MJ[48]);
            // Flag B[1] of 1 sets slot 138 to the firefighter credit. Any other value zeroes it,
            // so slot 149 never carries an earlier amount.
            if (T1Client.NS428MJ.B[1] == 1)
            {
                T1Client.NS428MJ[138] = TaxConstants.NSFirefighterTaxCredit;
            }
            else
            {
                T1Client.NS428MJ[138] = Decimal.Zero;
            }
            // CalcT1285 must run before slot 71 copies T1285[6]; otherwise the copy takes whatever
            // T1285 held before.
            CalcT1285(T1Client, true);
            T1Client.NS428MJ.R[149] = T1Client.NS428MJ.R[138];
            // Slot 150 deducts the firefighter amount from slot 49, and slot 72 then deducts the
            // T1285 amount.
            T1Client.NS428MJ.R[150] = MathUtil.CFindPos(T1Client.NS428MJ.R[49] - T1Client.NS428MJ.R[149]);
            T1Client.NS428MJ[71] = T1Client.T1285[6];
            T1Client.NS428MJ[72] = MathUtil.CFindPos(T1Client.NS428MJ[150] - T1Client.NS428MJ[71]);

            // CalcProvincialTaxMJ runs before slot 73 copies NSCredits[91].
            CalcProvincialTaxMJ(T1Client, Province);

            T1Client.NS428MJ[73] = T1Client.NSCredits[91];
        }
        /// <summary>
        /// Applies the credit only when T1Info.B[11] is 7 and B[28] is 0. Otherwise it zeroes
        /// NB428[22] and NB428MJ[51] and leaves T5006 as it was.
        /// </summary>
        public static void CalcNBT5006(T12011Client T1Client)
        {
            if (T1Client.T1Info.B[11] == 7 && T1Client.T1Info.B[28] == 0)
            {
                // One value, the CFindMin of T5006[32] and NB428MJ[50], is written to T5006[35],
                // NB428MJ[51] and NB428[22], so tax remaining in slot 50 limits the credit.
                StructUtil.AssignValues(
                    new Intuit.Tax.Engine.Util.StructUtil.TValueRef[]
                    {
                        StructUtil.ValueRef(T1Client.T5006, 35), 
                        StructUtil.ValueRef(T1Client.NB428MJ, 51), 
                        StructUtil.ValueRef(T1Client.NB428, 22)
                    },
                    MathUtil.CFindMin(T1Client.T5006[32], T1Client.NB428MJ[50])
                );
                // T5006[38] is T5006 22 plus 24 times the first NBLabourSponsoredCredit factor,
                // less any part of slot 35 beyond 21 plus 23 times that factor plus T5006[28]. It
                // is then limited by the second factor through CFindMin.
                T1Client.T5006[38] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.T5006.NCSum(new Int32[] { 22, 24 }) * TaxConstants.NBLabourSponsoredCredit[0] - MathUtil.CFindPos(T1Client.T5006[35] - (T1Client.T5006.NCSum(new Int32[] { 21, 23 }) * TaxConstants.NBLabourSponsoredCredit[0] + T1Client.T5006[28]))), TaxConstants.NBLabourSponsoredCredit[1]);
            }
            else
            {
                T1Client.NB428.ClearReals(22);
                T1Client.NB428MJ.ClearReals(51);
            }
        }
        /// <summary>
        /// Fills NB428MJ with the shared allocation chain, then deducts a capped reduction,
        /// political credits, the CalcNBT5006 amount and the T1258 amount. Along the way it also
        /// rewrites NB428 slots 7, 8 and 55.
        /// </summary>
        public static void CalcNB428MJ(T12011Client T1Client, T1Province Province)
        {
            T1Client.NB428MJ[0] = T1Client.NB428[1];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NB428MJ[0], T1Client.NB428MJToni, TaxConstants.NBTaxIncomeThreshold, TaxConstants.NBTaxTaxOnIncomeThreshold, TaxConstants.NBTaxRates);
            T1Client.NB428MJ[1] = T1Client.NB428MJToni.SumSlips(6);
            T1Client.NB428MJ[2] = T1Client.NB428[34];
            T1Client.NB428MJ[3] = T1Client.NB428MJ.NCSum(new Int32[] { 1, 2 });
            T1Client.NB428MJ[4] = T1Client.T2203NBNRTC[66];
            T1Client.NB428MJ[7] = MathUtil.CFindMax(T1Client.NBCredits[82], T1Client.NBCredits[90]);
            T1Client.NB428MJ[8] = T1Client.NB428[41];
            T1Client.NB428MJ[9] = TaxConstants.NBOverseasEmploymentTaxCreditRate;
            T1Client.NB428MJ[10] = MathUtil.CDollar(T1Client.NB428MJ[8] * MathUtil.CSafeDivide(T1Client.NB428MJ[9], 100));
            T1Client.NB428MJ[11] = T1Client.NB428[44];
            T1Client.NB428MJ[12] = TaxConstants.NBMinimumTaxCarryOverRate;
            T1Client.NB428MJ[13] = MathUtil.CDollar(T1Client.NB428MJ[11] * MathUtil.CSafeDivide(T1Client.NB428MJ[12], 100));
            T1Client.NB428MJ[14] = T1Client.NB428MJ.NCSum(new Int32[] { 4, 7, 10, 13 });
            T1Client.NB428MJ[15] = MathUtil.CFindPos(T1Client.NB428MJ[3] - T1Client.NB428MJ[14]);
            T1Client.NB428MJ[16] = T1Client.NB428[114];
            T1Client.NB428MJ[17] = TaxConstants.NBMinimumTaxCarryOverRate;
            T1Client.NB428MJ[18] = MathUtil.CDollar(T1Client.NB428MJ[16] * MathUtil.CSafeDivide(T1Client.NB428MJ[17], 100));
            T1Client.NB428MJ[19] = T1Client.NB428MJ.NCSum(new Int32[] { 15, 18 });
            T1Client.NB428MJ[20] = ((TSingleGroup)T1Client.T2203Income[6]).R[5];
            T1Client.NB428MJ[21] = MathUtil.CDollar(T1Client.NB428MJ[19] * MathUtil.CSafeDivide(T1Client.NB428MJ[20], 100));
            // Unlike PE and NS, slot 22 here is only T2203NBNRTC[19].
            T1Client.NB428MJ[22] = T1Client.T2203NBNRTC[19];
            T1Client.NB428MJ[23] = TaxConstants.NBTaxRates[0];
            T1Client.NB428MJ[24] = MathUtil.CDollar(T1Client.NB428MJ[22] * MathUtil.CSafeDivide(T1Client.NB428MJ[23], 100));
            T1Client.NB428MJ[25] = T1Client.NB428MJ[7];
            T1Client.NB428MJ[26] = T1Client.NB428MJ[10];
            T1Client.NB428MJ[27] = T1Client.NB428MJ.NCSum(new Int32[] { 24, 25, 26 });
            T1Client.NB428MJ[28] = MathUtil.CDollar(100 - T1Client.NB428MJ[20]);
            T1Client.NB428MJ[29] = MathUtil.CDollar(T1Client.NB428MJ[27] * MathUtil.CSafeDivide(T1Client.NB428MJ[28], 100));
            T1Client.NB428MJ[30] = MathUtil.CFindPos(T1Client.NB428MJ[21] - T1Client.NB428MJ[29]);
            T1Client.NB428MJ[31] = T1Client.NB428[54];
            // Slots 31 to 34 take NB428[54] and then NB428[57] off slot 30, leaving slot 136 as
            // tax before the reduction.
            T1Client.NB428MJ[32] = MathUtil.CFindPos(T1Client.NB428MJ[30] - T1Client.NB428MJ[31]);
            T1Client.NB428MJ[33] = T1Client.NB428MJ[32];
            T1Client.NB428MJ[34] = T1Client.NB428[57];
            T1Client.NB428MJ[136] = MathUtil.CFindPos(T1Client.NB428MJ[33] - T1Client.NB428MJ[34]);

            CalcProvincialAdjustedFamilyIncomeMJ(T1Client.NB428, T1Client.NB428MJ);

            T1Client.NB428MJ[35] = T1Client.NB428[59];
            T1Client.NB428MJ[36] = T1Client.NB428[60];
            T1Client.NB428MJ[37] = T1Client.NB428[61];
            // Slot 38 sums NB428 59 to 61 and is capped by NBReductionMaximum through CFindMin.
            T1Client.NB428MJ[38] = MathUtil.CFindMin(T1Client.NB428MJ.NCSum(new Int32[] { 35, 36, 37 }), TaxConstants.NBReductionMaximum);
            T1Client.NB428MJ[117] = T1Client.NB428MJ[132];
            T1Client.NB428MJ[42] = TaxConstants.NBLowIncomeBaseAmount;
            T1Client.NB428MJ[43] = MathUtil.CFindPos(T1Client.NB428MJ[117] - T1Client.NB428MJ[42]);
            T1Client.NB428MJ[44] = TaxConstants.NBLowIncomeRate;
            // Example: with slot 117 at 20,000, a base of 18,000 and a rate of 5, slot 45 is 100,
            // so a slot 38 of 500 leaves slot 46 at 400.
            T1Client.NB428MJ[45] = MathUtil.CDollar(T1Client.NB428MJ[43] * MathUtil.CSafeDivide(T1Client.NB428MJ[44], 100));
            T1Client.NB428MJ[46] = MathUtil.CFindPos(T1Client.NB428MJ[38] - T1Client.NB428MJ[45]);
            T1Client.NB428MJ[47] = MathUtil.CFindPos(T1Client.NB428MJ[136] - T1Client.NB428MJ[46]);
            T1Client.NB428MJ[48] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.NBCreditsPolitical[0]).R[0], ((TSingleGroup)T1Client.NBCreditsPolitical[1]).R[0], ((TSingleGroup)T1Client.NBCreditsPolitical[2]).R[0]);
            T1Client.NB428MJ[49] = MathUtil.CFindMaxList(((TSingleGroup)T1Client.NBCreditsPolitical[0]).R[6], ((TSingleGroup)T1Client.NBCreditsPolitical[1]).R[6], ((TSingleGroup)T1Client.NBCreditsPolitical[2]).R[6]);
            // Slot 50 is tax after the largest political R[6]. CalcNBT5006 uses it as the limit,
            // so it must be set before that call.
            T1Client.NB428MJ[50] = MathUtil.CFindPos(T1Client.NB428MJ[47] - T1Client.NB428MJ[49]);

            // Writes NB428[22] and NB428MJ[51], which the next two assignments read.
            CalcNBT5006(T1Client);

            T1Client.NB428[7] = MathUtil.CFindPos(T1Client.NB428[21] - T1Client.NB428[22]);
            T1Client.NB428MJ[52] = MathUtil.CFindPos(T1Client.NB428MJ[50] - T1Client.NB428MJ[51]);

            // Must run before T1258[6] is copied into NB428[8], which feeds NB428[55] and
            // NB428MJ[53].
            CalcNewBrunswickT1258(T1Client, true);
            T1Client.NB428[8] = T1Client.T1258[6];
            T1Client.NB428[55] = MathUtil.CFindPos(T1Client.NB428[7] - T1Client.NB428[8]);

            T1Client.NB428MJ[53] = T1Client.NB428[8];
            T1Client.NB428MJ[54] = MathUtil.CFindPos(T1Client.NB428MJ[52] - T1Client.NB428MJ[53]);
            // Slots 133 to 135 compare the slot 46 reduction with the slot 136 tax before
            // CalcProvincialTaxMJ runs last.
            T1Client.NB428MJ[133] = T1Client.NB428MJ[46];
            T1Client.NB428MJ[134] = T1Client.NB428MJ[136];
            T1Client.NB428MJ[135] = MathUtil.CFindPos(T1Client.NB428MJ[133] - T1Client.NB428MJ[134]);
            CalcProvincialTaxMJ(T1Client, Province);
        }
    }
}
