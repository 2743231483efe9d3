/*
 * Computes one client's resource-income figures and then builds the T1229 summary from them, in a
 * single static pass that reads and writes fields of the client object's tables. It first totals
 * T101 slips and activity forms and runs CalcBusiness_CalcCCA on the resource CCA data. It then
 * fills T1ResourceCEC and the T1Resource pools, each step built on earlier results, so the order
 * of statements matters. T101 and T5013 groups are then linked into T1229Summary, unlinked groups
 * are removed, and T1229 is filled mostly from T1Resource values. Finally a linked T2038ITCDetails
 * group is created or updated when T1229[49] is positive and deleted otherwise.
 */
using System;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.Client;
using ProFileTL;

using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Engine.Group;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// T1Spouse may be null. It is passed on to CalcBusiness_CalcCCA and, when present, its
        /// T5013Table also feeds T1229Summary. Recurse is only forwarded to CalcBusiness_CalcCCA.
        /// </summary>
        public static void CalcBusiness_CalcResource(T12011Client T1Client, T12011Client T1Spouse, bool Recurse)
        {
            // Create incomplete T101 slip warning messages
            int i;
            
            // Walks T101Table from the last group to the first. It adds an incomplete-slip audit
            // for a group that has text in S[0] but for which NCSum over the listed amount fields
            // returns 0. A group with an empty S[0] never raises it.
            for (i = T1Client.T101Table.GroupCount - 1; i >= 0; i--)
            {
                var tGroup = T1Client.T101Table[i];
                if (!string.IsNullOrEmpty(tGroup.S[0]) && tGroup.NCSum(1, 2, 6, 7, 8, 9, 10, 11, 14, 12) == 0.0M)
                    T1Client.AddAudit2(T12011Main.adIncompleteSlip, tGroup, global::ProFileTL.OFDType.mstNone, 0, tGroup.S[0]);
            }

            // T101Summary fields 1, 2, 6 to 12 and 14 are filled from the slips, and field 13 is
            // not set here. Later steps read fields 1, 2, 6, 7, 9 and 10.
            for (i = 1; i <= 2; i++)
                T1Client.T101Summary[i] = T1Client.T101Table.SumSlips(i);

            for (i = 6; i <= 12; i++)
                T1Client.T101Summary[i] = T1Client.T101Table.SumSlips(i);

            T1Client.T101Summary[14] = T1Client.T101Table.SumSlips(14);

            // Field 0 of each activity copy receives Count(1, 19) over that copy before the forms
            // are summed below.
            for (i = 0; i < T1Client.T1ResourceActivities.CopyCount; i++)
                T1Client.T1ResourceActivities[i][0] = T1Client.T1ResourceActivities[i].Count(1, 19);

            // tLand and tBuilding start at zero and are filled by reference in
            // CalcBusiness_CalcCCA. They are used only when T1Resource[126] is set.
            decimal tLand = 0.0M;
            decimal tBuilding = 0.0M;

            // Returns the proceeds amount used for [126]. T1Client is passed both as the first and
            // the third argument, and the remaining arguments are the resource CCA tables plus
            // fixed values for the rate, the tax-year dates and the 100 percent share.
            decimal tBusinessProceeds = CalcBusiness_CalcCCA(
                T1Client,
                T1Spouse,
                T1Client,
                T1Client.T1Resource, 133,
                T1Client.T1ResourceCCAAsset,
                T1Client.T1ResourceAssetList,
                T1Client.T1ResourceCCAClass,
                null,
                null, null,
                T1Client.T1ResourceCCASummary,
                T1Client.T1ResourceCCATable,
                null, null, null, null, null, null, null,
                null, null, null, null, null, null, null,
                null, null, null, null, null, null, null,
                1.0,
                (decimal)TaxConstants.StartOfTaxYear,
                (decimal)TaxConstants.EndOfTaxYear,
                100.0M,
                0.0M,
                ref tLand,
                ref tBuilding,
                T1Client.ResourceStrings[T12011Main.mstResourceActivities],
                Recurse);

            // Runs after the CCA step, so the print condition sees the asset list as
            // CalcBusiness_CalcCCA left it.
            T1TaxUtil.AssetListPrintCondition(T1Client.T1ResourceAssetListPrint, T1Client.T1ResourceAssetList);

            // [3] and [5] are 75 percent of [2] and [4]. For example, [2] = 1000 gives 1000 * 0.75
            // = 750 before CDollar.
            T1Client.T1ResourceCEC[3] = MathUtil.CDollar(T1Client.T1ResourceCEC[2] * 0.75M);
            T1Client.T1ResourceCEC[5] = MathUtil.CDollar(T1Client.T1ResourceCEC[4] * 0.75M);
            T1Client.T1ResourceCEC[6] = T1Client.T1ResourceCEC.NCSum(1, 3) - T1Client.T1ResourceCEC[5];

            // Only a positive [6] produces [7]. For [6] = 10000 the product is 10000 * 0.07 = 700
            // before CDollar, while a zero or negative [6] gives 0.
            if (T1Client.T1ResourceCEC[6] > 0.0M)
                T1Client.T1ResourceCEC[7] = MathUtil.CDollar(T1Client.T1ResourceCEC[6] * 0.07M);
            else
                T1Client.T1ResourceCEC[7] = 0.0M;

            // A positive [6] flows into [8] after taking off [7]. A negative [6] shows up in [10]
            // as a positive amount through the negation.
            T1Client.T1ResourceCEC[8] = MathUtil.CFindPos(T1Client.T1ResourceCEC[6] - T1Client.T1ResourceCEC[7]);
            T1Client.T1ResourceCEC[10] = MathUtil.CFindPos(-T1Client.T1ResourceCEC[6]);
            T1Client.T1ResourceCEC[25] = T1Client.T1ResourceCEC.NCSum(11, 20);
            // The field indexed by TPF1YStringLengthMax holds the smaller of [10] and [25]. It is
            // then one end of the NCSum that produces [15].
            T1Client.T1ResourceCEC[TPF1YStringLengthMax] = MathUtil.CFindMin(T1Client.T1ResourceCEC[10], T1Client.T1ResourceCEC[25]);
            // [27] is [10] less [25] less half of [11]. [30] then applies the rate stored in [29]
            // to it, with 100 as the divisor.
            T1Client.T1ResourceCEC[27] = MathUtil.CFindPos(T1Client.T1ResourceCEC[10] - T1Client.T1ResourceCEC[25] - MathUtil.CDollar(T1Client.T1ResourceCEC[11] / 2));
            T1Client.T1ResourceCEC[29] = TaxConstants.CECIncomeinclusionRate;
            T1Client.T1ResourceCEC[30] = MathUtil.CMulDiv(T1Client.T1ResourceCEC[27], T1Client.T1ResourceCEC[29], 100.0M);
            T1Client.T1ResourceCEC[15] = T1Client.T1ResourceCEC.NCSum(TPF1YStringLengthMax, 30);

            // Income lines come from activity form fields 1 to 5 plus the T1ResourceIncome slips.
            // The slip total is read here, before AddBlankLine is called on that table further
            // down.
            T1Client.T1Resource[120] = T1Client.T1ResourceActivities.SumForms(1);
            T1Client.T1Resource[121] = T1Client.T1ResourceActivities.SumForms(2);
            T1Client.T1Resource[130] = T1Client.T1ResourceActivities.SumForms(3);
            T1Client.T1Resource[131] = T1Client.T1ResourceActivities.SumForms(4);
            T1Client.T1Resource[132] = T1Client.T1ResourceActivities.SumForms(5);
            T1Client.T1Resource[122] = T1Client.T1Resource.Sum(120, 121)
                                       + T1Client.T1ResourceIncome.SumSlips(0) + T1Client.T1Resource[130] + T1Client.T1Resource[131] + T1Client.T1Resource[132];

            T1Client.T1Resource[123] = T1Client.T1ResourceActivities.SumForms(6);
            T1Client.T1Resource[124] = T1Client.T1ResourceActivities.SumForms(7);
            T1Client.T1Resource[135] = T1Client.T1ResourceActivities.SumForms(8);
            T1Client.T1Resource[125] = T1Client.T1ResourceActivities.SumForms(9);
            T1Client.T1Resource[136] = T1Client.T1ResourceActivities.SumForms(10);
            T1Client.T1Resource[137] = T1Client.T1ResourceActivities.SumForms(11);
            // Worked example: proceeds 5000, land 1000 and building 200 give 5000 - 1000 + 200 =
            // 4200.
            T1Client.T1Resource[126] = tBusinessProceeds - tLand + tBuilding;
            // Depends on the CEC block above; moving those steps after this line would leave [127]
            // on stale values.
            T1Client.T1Resource[127] = T1Client.T1ResourceCEC[7] - T1Client.T1ResourceCEC[15];
            T1Client.T1Resource[128] = T1Client.T1Resource.Sum(123, 127)
                                       + T1Client.T1ResourceExpenses.SumSlips(0) + T1Client.T1Resource[135] + T1Client.T1Resource[136] + T1Client.T1Resource[137];
            // [139] is income [122] less expenses [128]. It is copied to [92], and [91] nets off
            // [90], which this method reads but does not set.
            T1Client.T1Resource[139] = T1Client.T1Resource[122] - T1Client.T1Resource[128];
            T1Client.T1Resource[92] = T1Client.T1Resource[139];
            T1Client.T1Resource[91] = T1Client.T1Resource[92] - T1Client.T1Resource[90];
            // These lines add the T101Summary totals to the matching T5013 amounts from
            // SumT5013Table.
            T1Client.T1Resource[161] = T1Client.T101Summary[1] + SumT5013Table(T1Client, 32);
            T1Client.T1Resource[162] = T1Client.T101Summary[2] + SumT5013Table(T1Client, 33);
            T1Client.T1Resource[181] = T1Client.T101Summary[6] + SumT5013Table(T1Client, 36);
            T1Client.T1Resource[182] = T1Client.T101Summary[7] + SumT5013Table(T1Client, 37);
            T1Client.T1Resource[11] = SumT5013Table(T1Client, 4, 73);
            T1Client.T1Resource[231] = T1Client.T1ResourceActivities.SumForms(12);
            T1Client.T1Resource[237] = SumT5013Table(T1Client, 48);
            T1Client.T1Resource[21] = T1Client.T1ResourceActivities.SumForms(13);
            decimal num = 0.0M;

            // Only T2038STable groups whose field 0 equals 91 add their field 31 to the total
            // stored in [30]; all other groups are skipped.
            for (i = T1Client.T2038STable.GroupCount - 1; i >= 0; i--)
            {
                var tGroup = T1Client.T2038STable[i];
                num += tGroup[0] == 91 ? tGroup[31] : 0;
            }

            T1Client.T1Resource[30] = num;
            // With [61] fixed at 100, [201] is [51] * 100 / 100. So [71] carries the whole of [51]
            // after CDollar, and [81] is what is left, passed through CFindPos.
            T1Client.T1Resource[51] = T1Client.T1Resource.NCSum(1, 11, 31, 161, 210, 231) - T1Client.T1Resource[21] - T1Client.T1Resource[30] - T1Client.T1Resource[181] - T1Client.T1Resource[191] - T1Client.T1Resource[220] - T1Client.T1Resource[237];
            T1Client.T1Resource[61] = 100.0M;
            T1Client.T1Resource[201] = MathUtil.CDollar(T1Client.T1Resource[51] * T1Client.T1Resource[61] / 100);
            T1Client.T1Resource[71] = T1Client.T1Resource[201];
            T1Client.T1Resource[81] = MathUtil.CFindPos(T1Client.T1Resource[51] - T1Client.T1Resource[71]);
            T1Client.T1Resource[13] = SumT5013Table(T1Client, 29);
            T1Client.T1Resource[233] = T1Client.T1ResourceActivities.SumForms(16);
            T1Client.T1Resource[239] = SumT5013Table(T1Client, 50);
            T1Client.T1Resource[23] = T1Client.T1ResourceActivities.SumForms(17);
            // [43] is non-zero only when the bracketed sum is negative; for a sum of -500 it is
            // 500. [53] adds [43] back into the same sum, so in that case [53] becomes 0 and the
            // shortfall moves on through [42].
            T1Client.T1Resource[43] = MathUtil.CFindPos(-(T1Client.T1Resource.NCSum(3, 13, 33, 233, 212) - T1Client.T1Resource[23] - T1Client.T1Resource[222] - T1Client.T1Resource[239]));
            T1Client.T1Resource[53] = MathUtil.CFindPos(T1Client.T1Resource.NCSum(3, 13, 33, 43, 212, 233) - T1Client.T1Resource[23] - T1Client.T1Resource[222] - T1Client.T1Resource[239]);
            T1Client.T1Resource[63] = 10.0M;
            // With [63] = 10, a [53] of 4000 gives 4000 * 10 / 100 = 400 before CDollar.
            T1Client.T1Resource[203] = MathUtil.CDollar(T1Client.T1Resource[53] * T1Client.T1Resource[63] / 100);
            T1Client.T1Resource[73] = T1Client.T1Resource[203];
            T1Client.T1Resource[83] = MathUtil.CFindPos(T1Client.T1Resource[53] - T1Client.T1Resource[73]);
            T1Client.T1Resource[12] = SumT5013Table(T1Client, 28);
            T1Client.T1Resource[232] = T1Client.T1ResourceActivities.SumForms(14);
            T1Client.T1Resource[238] = SumT5013Table(T1Client, 49);
            T1Client.T1Resource[22] = T1Client.T1ResourceActivities.SumForms(15);
            // [42] is the negated [43], so a negative balance from the [53] pool reduces the [52]
            // pool.
            T1Client.T1Resource[42] = -T1Client.T1Resource[43];
            T1Client.T1Resource[52] = T1Client.T1Resource.NCSum(2, 12, 32, 42, 162, 211, 232) - T1Client.T1Resource[22] - T1Client.T1Resource[182] - T1Client.T1Resource[221] - T1Client.T1Resource[238];
            T1Client.T1Resource[62] = 30.0M;

            // A negative [52] is passed to [202] in full rather than at 30 percent. A positive
            // [52] = 1000 gives 1000 * 30 / 100 = 300 before CDollar. When [52] is negative, [82]
            // comes out as 0 because [72] equals [52].
            if (T1Client.T1Resource[52] < 0.0M)
                T1Client.T1Resource[202] = T1Client.T1Resource[52];
            else
                T1Client.T1Resource[202] = MathUtil.CDollar(T1Client.T1Resource[52] * T1Client.T1Resource[62] / 100);

            T1Client.T1Resource[72] = T1Client.T1Resource[202];
            T1Client.T1Resource[82] = MathUtil.CFindPos(T1Client.T1Resource[52] - T1Client.T1Resource[72]);
            T1Client.T1Resource[14] = SumT5013Table(T1Client, 30);
            T1Client.T1Resource[234] = T1Client.T1ResourceActivities.SumForms(18);
            T1Client.T1Resource[24] = T1Client.T1ResourceActivities.SumForms(19);
            T1Client.T1Resource[54] = T1Client.T1Resource.NCSum(4, 14, 34, 234) - T1Client.T1Resource[24];
            T1Client.T1Resource[64] = 10.0M;

            // For a non-negative [54], [204] is the larger of 10 percent of [54] and the smaller
            // of [131] and [54]. For [54] = 10000 and [131] = 2000 that is max(1000, 2000) = 2000.
            if (T1Client.T1Resource[54] < 0.0M)
                T1Client.T1Resource[204] = T1Client.T1Resource[54];
            else
                T1Client.T1Resource[204] = MathUtil.CFindMax(MathUtil.CDollar(T1Client.T1Resource[54] * T1Client.T1Resource[64] / 100), MathUtil.CFindMin(T1Client.T1Resource[131], T1Client.T1Resource[54]));

            T1Client.T1Resource[74] = T1Client.T1Resource[204];
            // [95] adds only the positive parts of [71], [72] and [74], plus [73] as it stands.
            // [94] then nets off [93], which is read and not set here.
            T1Client.T1Resource[95] = MathUtil.CFindPos(T1Client.T1Resource[71]) + MathUtil.CFindPos(T1Client.T1Resource[72]) + T1Client.T1Resource[73] + MathUtil.CFindPos(T1Client.T1Resource[74]);
            T1Client.T1Resource[94] = T1Client.T1Resource[95] - T1Client.T1Resource[93];
            T1Client.T1Resource[84] = MathUtil.CFindPos(T1Client.T1Resource[54] - T1Client.T1Resource[74]);
            T1Client.T1Resource[56] = T1Client.T1Resource.NCSum(6, 36) - T1Client.T1Resource[TPF1YStringLengthMax];
            // [206] is capped both at 25 percent of T1.PeekR(120) and at [56], and is then passed
            // through CFindPos.
            T1Client.T1Resource[206] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T1Resource[56], MathUtil.CDollar(T1Client.T1.PeekR(120) * 0.25M)));
            T1Client.T1Resource[76] = T1Client.T1Resource[206];
            T1Client.T1Resource[86] = MathUtil.CFindPos(T1Client.T1Resource[56] - T1Client.T1Resource[76]);
            T1Client.T1Resource[145] = T1Client.T1Resource[139];
            T1Client.T1Resource[146] = T1Client.T1Resource[125];
            // [97] collects the negative parts of [71], [72] and [74] as one positive figure. For
            // -300, -200 and a positive [74] it is 500. It is copied to [98], [147] and
            // T1OtherIncome[61].
            T1Client.T1Resource[97] = Math.Abs(MathUtil.CFindMin(0, T1Client.T1Resource[71]) + MathUtil.CFindMin(0, T1Client.T1Resource[72]) + MathUtil.CFindMin(0, T1Client.T1Resource[74]));
            T1Client.T1Resource[98] = T1Client.T1Resource[97];
            T1Client.T1Resource[147] = T1Client.T1Resource[97];
            T1Client.T1Resource[148] = T1Client.T1Resource.Sum(146, 147);
            T1Client.T1Resource[150] = MathUtil.CFindPos(T1Client.T1Resource[71]) + MathUtil.CFindPos(T1Client.T1Resource[72]) + MathUtil.CFindPos(T1Client.T1Resource[73]);
            T1Client.T1Resource[151] = T1Client.T1Resource[131];
            T1Client.T1Resource[55] = T1Client.T1Resource.NCSum(5, 35) - T1Client.T1Resource[25];
            // These writes carry results out to Schedule4 and T1OtherIncome, so those forms see
            // the values of this pass.
            T1Client.Schedule4[22] = T1Client.T1Resource[91];
            T1Client.T1OtherIncome[61] = T1Client.T1Resource[97];
            T1Client.T1Resource[152] = T1Client.T1Resource.Sum(150, 151);
            // [153] must be ready before [205], which is capped at 25 percent of it and at [55].
            T1Client.T1Resource[153] = T1Client.T1Resource[145] + T1Client.T1Resource[148] - T1Client.T1Resource[152];
            T1Client.T1Resource[205] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T1Resource[55], MathUtil.CDollar(T1Client.T1Resource[153] * 0.25M)));
            T1Client.T1Resource[75] = T1Client.T1Resource[205];
            T1Client.T1Resource[101] = T1Client.T1Resource[75] + T1Client.T1Resource[76];
            T1Client.T1Resource[100] = T1Client.T1Resource[101] - T1Client.T1Resource[99];
            T1Client.T1Resource[85] = MathUtil.CFindPos(T1Client.T1Resource[55] - T1Client.T1Resource[75]);
            // [114], [115] and [116] net [90], [91] and [92] against the amounts computed above.
            // [93] and [99] are read and not set in this method.
            T1Client.T1Resource[114] = T1Client.T1Resource[90] - T1Client.T1Resource[93] - T1Client.T1Resource[99];
            T1Client.T1Resource[115] = T1Client.T1Resource[91] - T1Client.T1Resource[94] + T1Client.T1Resource[97] - T1Client.T1Resource[100];
            T1Client.T1Resource[116] = T1Client.T1Resource[92] - T1Client.T1Resource[95] + T1Client.T1Resource[98] - T1Client.T1Resource[101];

            // Both calls come after the SumSlips(0) totals of these tables have been read for
            // [122] and [128].
            T1Client.T1ResourceIncome.AddBlankLine(new[] { 0 }, new[] { 0 }, new int[0]);
            T1Client.T1ResourceExpenses.AddBlankLine(new[] { 0 }, new[] { 0 }, new int[0]);

            // i is reused as the last T101 index. A group for which CreateLink returns null is
            // skipped.
            i = T1Client.T101Table.GroupCount - 1;
            for (int j = 0; j <= i; j++)
            {
                var tGroup = T1Client.T101Table[j];
                var saleLink = T1TaxUtil.CreateLink(tGroup, T1Client.T1229Summary);
                if (saleLink == null)
                    continue;
                // Fields are mapped into the summary group as follows: S[1] to S[0], [1] to [0],
                // [6] to [2], [2] to [3], [7] to [5], and [8] through CFindPos to [6].
                saleLink.S[0] = tGroup.S[1];
                saleLink[0] = tGroup[1];
                saleLink[2] = tGroup[6];
                saleLink[3] = tGroup[2];
                saleLink[5] = tGroup[7];
                saleLink[6] = MathUtil.CFindPos(tGroup[8]);
            }

            // The client's T5013 groups are transferred with arguments 72, 71, and the spouse's
            // with them reversed, 71, 72.
            TransferT5013toT1229(T1Client, T1Client.T1229Summary, 72, 71);

            if (T1Spouse != null)
            {
                TransferT5013toT1229(T1Spouse, T1Client.T1229Summary, 71, 72);
                // Removal runs after every source has been linked. The spouse's T5013Table is in
                // the list only when a spouse exists.
                T1TaxUtil.RemoveUnlinkedGroups(new[] { T1Client.T101Table, T1Client.T5013Table, T1Spouse.T5013Table }, T1Client.T1229Summary);
            }
            else
                T1TaxUtil.RemoveUnlinkedGroups(new[] { T1Client.T101Table, T1Client.T5013Table }, T1Client.T1229Summary);

            T1Client.T1229[0] = T1Client.T1229Summary.SumSlips(0);
            T1Client.T1229[2] = T1Client.T1229Summary.SumSlips(2);
            T1Client.T1229[3] = T1Client.T1229Summary.SumSlips(3);
            T1Client.T1229[5] = T1Client.T1229Summary.SumSlips(5);
            // Summary field 6 lands in T1229[15], not [6]. [6] and [55] take T101Summary[10] and
            // [9] plus T5013 amounts.
            T1Client.T1229[15] = T1Client.T1229Summary.SumSlips(6);
            T1Client.T1229[6] = T1Client.T101Summary[10] + SumT5013Table(T1Client, 40);
            T1Client.T1229[55] = T1Client.T101Summary[9] + SumT5013Table(T1Client, 39);
            T1Client.T1229[7] = T1Client.T1Resource[1];
            T1Client.T1229[8] = T1Client.T1Resource[2];
            T1Client.T1229[9] = T1Client.T1Resource[3];
            T1Client.T1229[10] = T1Client.T1Resource[161];
            T1Client.T1229[11] = T1Client.T1Resource[162];
            T1Client.T1229[16] = T1Client.T1Resource.NCSum(210, 231);
            T1Client.T1229[17] = T1Client.T1Resource.NCSum(211, 232);
            T1Client.T1229[12] = T1Client.T1Resource[11];
            T1Client.T1229[13] = T1Client.T1Resource[12];
            T1Client.T1229[14] = T1Client.T1Resource[13];
            T1Client.T1229[64] = T1Client.T1Resource.NCSum(212, 233);
            T1Client.T1229[58] = T1Client.T1229.NCSum(10, 12, 16);
            T1Client.T1229[59] = T1Client.T1229.NCSum(11, 13, 17);
            T1Client.T1229[60] = T1Client.T1229.NCSum(14, 64);
            // These amounts are stored negated, so [61], [62] and [63] add up negative figures in
            // each column.
            T1Client.T1229[20] = -T1Client.T1Resource[181];
            T1Client.T1229[21] = -T1Client.T1Resource[182];
            T1Client.T1229[22] = -T1Client.T1Resource[30];
            T1Client.T1229[23] = -T1Client.T1Resource[191];
            T1Client.T1229[29] = -T1Client.T1Resource[237];
            T1Client.T1229[30] = -T1Client.T1Resource[238];
            T1Client.T1229[31] = -T1Client.T1Resource[239];
            T1Client.T1229[24] = -(T1Client.T1Resource.NCSum(21, 220) - T1Client.T1Resource[31]);
            T1Client.T1229[25] = -(T1Client.T1Resource.NCSum(22, 221) - T1Client.T1Resource[32]);
            T1Client.T1229[TPF1YStringLengthMax] = -(T1Client.T1Resource.NCSum(23, 222) - T1Client.T1Resource[33]);
            T1Client.T1229[27] = -T1Client.T1Resource[42];
            T1Client.T1229[28] = -T1Client.T1Resource[43];
            T1Client.T1229[61] = T1Client.T1229.NCSum(20, 22, 23, 24, 29);
            T1Client.T1229[62] = T1Client.T1229.NCSum(21, 25, 27, 30);
            T1Client.T1229[63] = T1Client.T1229.NCSum(TPF1YStringLengthMax, 28, 31);
            T1Client.T1229[32] = T1Client.T1Resource[51];
            T1Client.T1229[33] = T1Client.T1Resource[52];
            T1Client.T1229[34] = T1Client.T1Resource[53];
            T1Client.T1229[35] = MathUtil.CFindPos(T1Client.T1Resource[201]);
            T1Client.T1229[36] = MathUtil.CFindPos(T1Client.T1Resource[202]);
            T1Client.T1229[37] = MathUtil.CFindPos(T1Client.T1Resource[203]);
            T1Client.T1229[38] = MathUtil.CFindPos(T1Client.T1Resource[71]);
            T1Client.T1229[39] = MathUtil.CFindPos(T1Client.T1Resource[72]);
            T1Client.T1229[40] = MathUtil.CFindPos(T1Client.T1Resource[73]);
            T1Client.T1229[41] = MathUtil.CFindPos(T1Client.T1Resource[81]);
            T1Client.T1229[42] = MathUtil.CFindPos(T1Client.T1Resource[82]);
            T1Client.T1229[43] = MathUtil.CFindPos(T1Client.T1Resource[83]);
            T1Client.T1229[56] = T1Client.T1229.NCSum(38, 39, 40);
            T1Client.T1229[66] = T1Client.T1Resource[204];
            // [65] is set to 0 right before [52] reads it through CMulDiv.
            T1Client.T1229[65] = 0.0M;
            T1Client.T1229[52] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1229[51], T1Client.T1229[65], 100.0M) * 0.25M);
            // T1229ResourceExpenses.SumSlips(0) is read before AddBlankLine is called on that
            // table.
            T1Client.T1229[46] = T1Client.T1229.NCSum(56, 52, 66) + T1Client.T1229ResourceExpenses.SumSlips(0);

            T1Client.T1229ResourceExpenses.AddBlankLine(new[] { 0 }, new[] { 0 }, new int[0]);

            T1Client.T1229[53] = T1Client.T1229[15];
            // [53] copies [15], and [48] is read as it stands. [49] is the excess after CFindPos,
            // and it decides the branch below.
            T1Client.T1229[49] = MathUtil.CFindPos(T1Client.T1229[53] - T1Client.T1229[48]);
            T1Client.T1229[57] = T1Client.T1Resource[100];
            // The T1229DepletionAllowance slip total is read before AddBlankLine is called on that
            // table.
            T1Client.T1229[54] = T1Client.T1229[57] + T1Client.T1229DepletionAllowance.SumSlips(0);

            T1Client.T1229DepletionAllowance.AddBlankLine(new[] { 0 }, new[] { 0 }, new int[0]);

            if (T1Client.T1229[49] > 0.0M)
            {
                // Reuses a T2038ITCDetails group already linked from T1229 if FindLinkSingle
                // returns one. Otherwise it inserts a group at index 0 and links it to T1229
                // before filling it.
                var t2038ITCDetails = T1Client.T1229.FindLinkSingle(T1Client.T2038ITCDetails) as TSingleGroup;
                if (t2038ITCDetails == null)
                {
                    T1Client.T2038ITCDetails.InsertGroup(0);
                    t2038ITCDetails = T1Client.T2038ITCDetails[0];
                    T1Client.T1229.AddLink(t2038ITCDetails);
                }

                // The group is filled with fixed values and T1229[49], and auto-clear flags are
                // set on B[0], S[0] and fields 0 and 1.
                t2038ITCDetails.B[0] = 7;
                t2038ITCDetails[0] = 91;
                t2038ITCDetails.S[0] = "T1229";
                t2038ITCDetails[1] = T1Client.T1229[49];
                t2038ITCDetails.AndOrBF(0, FieldFlags.ffAutoClearMask, FieldFlags.ffAutoClearSet);
                t2038ITCDetails.AndOrSF(0, FieldFlags.ffAutoClearMask, FieldFlags.ffAutoClearSet);
                t2038ITCDetails.AndOrRFList(new[] { 0, 1 }, FieldFlags.ffAutoClearMask, FieldFlags.ffAutoClearSet);
            }
            else
            {
                var t2038ITCDetails = T1Client.T1229.FindLinkSingle(T1Client.T2038ITCDetails) as TSingleGroup;
                if (t2038ITCDetails != null)
                {
                    // When [49] is not positive, the linked group is deleted at the index given by
                    // its SlipNo.
                    i = t2038ITCDetails.SlipNo;
                    T1Client.T2038ITCDetails.DeleteGroup(i);
                }
            }
        }
    }
}
