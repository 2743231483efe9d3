/*
 * Computes a client's resource schedule and carries the results into the T1229 schedule and a
 * linked T2038ITCDetails row. It flags and totals the T101 slips, counts and sums the resource
 * activity copies, and runs CalcBusiness_CalcCCA for the resource asset classes. It then works
 * through the T1ResourceCEC lines and builds the T1Resource pools and claims from activity totals,
 * T5013 sums and T2038STable rows. T1229Summary is rebuilt from the T101 rows and from the
 * client's T5013 table, plus the spouse's when one is given. Every step reads and writes cells on
 * the same client groups, so the order written matters because later lines read cells set by
 * earlier ones.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
  public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
  {
    /// <summary>
    /// T1Spouse may be null, and the code checks for that only where spouse data feeds
    /// T1229Summary. Recurse is used only as the last argument of the CalcBusiness_CalcCCA call.
    /// </summary>
    public static void CalcBusiness_CalcResource(
      T12012Client T1Client,
      T12012Client T1Spouse,
      bool Recurse)
    {
      // Flag incomplete T101 entries in the T101Table
      for (int index = T1Client.T101Table.GroupCount - 1; index >= 0; --index)
      {
        TSingleGroup tsingleGroup = T1Client.T101Table[index];
        // A slip is flagged only when it has text in S[0] and a zero total over the same columns
        // that are summed into T101Summary below. Its S[0] text goes into the audit message.
        if (!string.IsNullOrEmpty(tsingleGroup.S[0]) && tsingleGroup.NCSum(1, 2, 6, 7, 8, 9, 10, 11, 14, 12) == 0M)
          T1Client.AddAudit2(T12012Main.adIncompleteSlip, (ISingleGroup) tsingleGroup, OFDType.Message, 0, (object) tsingleGroup.S[0]);
      }

      for (int index = 1; index <= 2; ++index)
        T1Client.T101Summary[index] = T1Client.T101Table.SumSlips(index);

      for (int index = 6; index <= 12; ++index)
        T1Client.T101Summary[index] = T1Client.T101Table.SumSlips(index);
      T1Client.T101Summary[14] = T1Client.T101Table.SumSlips(14);

      // Cell 0 of each activity copy gets Count(1, 19), which covers the same field range 1 to 19
      // that the SumForms calls below total across copies.
      for (int index = 0; index < T1Client.T1ResourceActivities.CopyCount; ++index)
        T1Client.T1ResourceActivities[index][0] = T1Client.T1ResourceActivities[index].Count(1, 19);

      decimal itcp_dep_resp_cca_aquired = 0M;
      decimal itcp_res_prev_eligadj = 0M;
      decimal cca = CalcBusiness_CalcCCA(T1Client, T1Spouse,
                                                      T1Client, 
                                                      T1Client.T1Resource, 
                                                      133, 
                                                      T1Client.T1ResourceCCAAsset,
                                                      T1Client.T1ResourceAssetList,
                                                      T1Client.T1ResourceCCAClass,
                                                      null, null, null,
                                                      T1Client.T1ResourceCCASummary, 
                                                      T1Client.T1ResourceCCATable, 
                                                      null,
                                                      null,  null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      null,
                                                      1.0, 
                                                      TaxConstants.StartOfTaxYear,
                                                      TaxConstants.EndOfTaxYear,
                                                      100M, 
                                                      0M,
                                                      ref itcp_dep_resp_cca_aquired, 
                                                      ref itcp_res_prev_eligadj,
                                                      T1Client.ResourceStrings[T12012Main.mstResourceActivities],
                                                      Recurse);
      // Runs after the CCA calculation so it sees the asset list as that call left it.
      T1TaxUtil.AssetListPrintCondition(T1Client.T1ResourceAssetListPrint, T1Client.T1ResourceAssetList);
      // Three quarters of each input, passed through CDollar; for example a 10,000 entry in cell 2
      // gives 7,500 in cell 3.
      T1Client.T1ResourceCEC[3] = MathUtil.CDollar(T1Client.T1ResourceCEC[2] * 0.75M);
      T1Client.T1ResourceCEC[5] = MathUtil.CDollar(T1Client.T1ResourceCEC[4] * 0.75M);
      T1Client.T1ResourceCEC[6] = T1Client.T1ResourceCEC.NCSum(1, 3) - T1Client.T1ResourceCEC[5];
      // The 7% amount is computed only on a positive cell 6. For example 20,000 gives 1,400, while
      // zero or a negative value gives 0.
      if (T1Client.T1ResourceCEC[6] > 0M)
        T1Client.T1ResourceCEC[7] = MathUtil.CDollar(T1Client.T1ResourceCEC[6] * 0.07M);
      else
        T1Client.T1ResourceCEC[7] = 0M;
      T1Client.T1ResourceCEC[8] = MathUtil.CFindPos(T1Client.T1ResourceCEC[6] - T1Client.T1ResourceCEC[7]);
      T1Client.T1ResourceCEC[10] = MathUtil.CFindPos(-T1Client.T1ResourceCEC[6]);
      T1Client.T1ResourceCEC[25] = T1Client.T1ResourceCEC.NCSum(11, 20);
      T1Client.T1ResourceCEC[26] = MathUtil.CFindMin(T1Client.T1ResourceCEC[10], T1Client.T1ResourceCEC[25]);
      // Half of cell 11, rounded through CDollar, is taken off together with cell 25 before
      // CFindPos is applied.
      T1Client.T1ResourceCEC[27] = MathUtil.CFindPos(T1Client.T1ResourceCEC[10] - T1Client.T1ResourceCEC[25] -  MathUtil.CDollar(T1Client.T1ResourceCEC[11] / 2));
      T1Client.T1ResourceCEC[29] = TaxConstants.CECIncomeinclusionRate;
      // Cell 30 applies the rate stored in cell 29 as a percentage through CMulDiv with a divisor
      // of 100.
      T1Client.T1ResourceCEC[30] = MathUtil.CMulDiv(T1Client.T1ResourceCEC[27], T1Client.T1ResourceCEC[29], 100M);
      T1Client.T1ResourceCEC[15] = T1Client.T1ResourceCEC.NCSum(26, 30);
      
      // Activity fields 1 to 5 feed the income side and fields 6 to 11 the expense side. Fields 12
      // to 19 feed the pool cells further down.
      T1Client.T1Resource[120] = T1Client.T1ResourceActivities.SumForms(1);
      T1Client.T1Resource[121] = T1Client.T1ResourceActivities.SumForms(2);
      T1Client.T1Resource[130] = T1Client.T1ResourceActivities.SumForms(3);
      T1Client.T1Resource[131] = T1Client.T1ResourceActivities.SumForms(4);
      T1Client.T1Resource[132] = T1Client.T1ResourceActivities.SumForms(5);
      // For example, activity sums of 1,000 and 2,000, income slips of 500 and 0 in cells 130 to
      // 132 give 3,500 in cell 122.
      T1Client.T1Resource[122] = T1Client.T1Resource.Sum(120, 121) + T1Client.T1ResourceIncome.SumSlips(0) + T1Client.T1Resource[130] + T1Client.T1Resource[131] + T1Client.T1Resource[132];
      T1Client.T1Resource[123] = T1Client.T1ResourceActivities.SumForms(6);
      T1Client.T1Resource[124] = T1Client.T1ResourceActivities.SumForms(7);
      T1Client.T1Resource[135] = T1Client.T1ResourceActivities.SumForms(8);
      T1Client.T1Resource[125] = T1Client.T1ResourceActivities.SumForms(9);
      T1Client.T1Resource[136] = T1Client.T1ResourceActivities.SumForms(10);
      T1Client.T1Resource[137] = T1Client.T1ResourceActivities.SumForms(11);
      T1Client.T1Resource[126] = cca - itcp_dep_resp_cca_aquired + itcp_res_prev_eligadj;
      // Uses the cell 7 and cell 15 results of the T1ResourceCEC steps above, so those lines must
      // run first.
      T1Client.T1Resource[127] = T1Client.T1ResourceCEC[7] - T1Client.T1ResourceCEC[15];
      T1Client.T1Resource[128] = T1Client.T1Resource.Sum(123, 127) + T1Client.T1ResourceExpenses.SumSlips(0) + T1Client.T1Resource[135] + T1Client.T1Resource[136] + T1Client.T1Resource[137];
      // Net result is income cell 122 less expense cell 128; for example 12,000 less 9,000 gives
      // 3,000.
      T1Client.T1Resource[139] = T1Client.T1Resource[122] - T1Client.T1Resource[128];
      T1Client.T1Resource[92] = T1Client.T1Resource[139];
      T1Client.T1Resource[91] = T1Client.T1Resource[92] - T1Client.T1Resource[90];
      T1Client.T1Resource[161] = T1Client.T101Summary[1] + SumT5013Table(T1Client, 32);
      T1Client.T1Resource[162] = T1Client.T101Summary[2] + SumT5013Table(T1Client, 33);
      T1Client.T1Resource[181] = T1Client.T101Summary[6] + SumT5013Table(T1Client, 36);
      T1Client.T1Resource[182] = T1Client.T101Summary[7] + SumT5013Table(T1Client, 37);
      T1Client.T1Resource[11] = SumT5013Table(T1Client, 4, 73);
      T1Client.T1Resource[231] = T1Client.T1ResourceActivities.SumForms(12);
      T1Client.T1Resource[237] = SumT5013Table(T1Client, 48);
      T1Client.T1Resource[21] = T1Client.T1ResourceActivities.SumForms(13);
      decimal num1 = 0M;
      for (int index = T1Client.T2038STable.GroupCount - 1; index >= 0; --index)
      {
        TSingleGroup tsingleGroup = T1Client.T2038STable[index];
        if (tsingleGroup[0] == 91M)
          num1 += tsingleGroup[31];
      }
      T1Client.T1Resource[30] = num1;
      // Cells 191, 210 and 220 are read as they stand and are not set in this method.
      T1Client.T1Resource[51] = T1Client.T1Resource.NCSum(1, 11, 31, 161, 210, 231) - T1Client.T1Resource[21] - T1Client.T1Resource[30] - T1Client.T1Resource[181] - T1Client.T1Resource[191] - T1Client.T1Resource[220] - T1Client.T1Resource[237];
      T1Client.T1Resource[61] = 100M;
      // Cell 61 is fixed at 100, so cell 201 is cell 51 scaled by 100/100 and passed through
      // CDollar.
      T1Client.T1Resource[201] = MathUtil.CDollar(T1Client.T1Resource[51] * T1Client.T1Resource[61] / 100M);
      T1Client.T1Resource[71] = T1Client.T1Resource[201];
      T1Client.T1Resource[81] = MathUtil.CFindPos(T1Client.T1Resource[51] - T1Client.T1Resource[71]);
      T1Client.T1Resource[13] = SumT5013Table(T1Client, 29);
      T1Client.T1Resource[233] = T1Client.T1ResourceActivities.SumForms(16);
      T1Client.T1Resource[239] = SumT5013Table(T1Client, 50);
      T1Client.T1Resource[23] = T1Client.T1ResourceActivities.SumForms(17);
      T1Client.T1Resource[43] = MathUtil.CFindPos(-(T1Client.T1Resource.NCSum(3, 13, 33, 233, 212) - T1Client.T1Resource[23] - T1Client.T1Resource[222] - T1Client.T1Resource[239]));
      T1Client.T1Resource[53] = MathUtil.CFindPos(T1Client.T1Resource.NCSum(3, 13, 33, 43, 212, 233) - T1Client.T1Resource[23] - T1Client.T1Resource[222] - T1Client.T1Resource[239]);
      T1Client.T1Resource[63] = 10M;
      // Cell 63 is 10, so for example 5,000 in cell 53 gives 500 before CDollar.
      T1Client.T1Resource[203] = MathUtil.CDollar(T1Client.T1Resource[53] * T1Client.T1Resource[63] / 100M);
      T1Client.T1Resource[73] = T1Client.T1Resource[203];
      T1Client.T1Resource[83] = MathUtil.CFindPos(T1Client.T1Resource[53] - T1Client.T1Resource[73]);
      T1Client.T1Resource[12] = SumT5013Table(T1Client, 28);
      T1Client.T1Resource[232] = T1Client.T1ResourceActivities.SumForms(14);
      T1Client.T1Resource[238] = SumT5013Table(T1Client, 49);
      T1Client.T1Resource[22] = T1Client.T1ResourceActivities.SumForms(15);
      T1Client.T1Resource[42] = -T1Client.T1Resource[43];
      T1Client.T1Resource[52] = T1Client.T1Resource.NCSum(2, 12, 32, 42, 162, 211, 232) - T1Client.T1Resource[22] - T1Client.T1Resource[182] - T1Client.T1Resource[221] - T1Client.T1Resource[238];
      T1Client.T1Resource[62] = 30M;
      // A negative cell 52 passes through whole; it is not scaled. For example, -2,000 stays
      // -2,000, while 2,000 becomes 600 at the 30 in cell 62.
      if (T1Client.T1Resource[52] < 0M)
        T1Client.T1Resource[202] = T1Client.T1Resource[52];
      else
        T1Client.T1Resource[202] = MathUtil.CDollar(T1Client.T1Resource[52] * T1Client.T1Resource[62] / 100M);
      T1Client.T1Resource[72] = T1Client.T1Resource[202];
      T1Client.T1Resource[82] = MathUtil.CFindPos(T1Client.T1Resource[52] - T1Client.T1Resource[72]);
      T1Client.T1Resource[14] = SumT5013Table(T1Client, 30);
      T1Client.T1Resource[234] = T1Client.T1ResourceActivities.SumForms(18);
      T1Client.T1Resource[24] = T1Client.T1ResourceActivities.SumForms(19);
      T1Client.T1Resource[54] = T1Client.T1Resource.NCSum(4, 14, 34, 234) - T1Client.T1Resource[24];
      T1Client.T1Resource[64] = 10M;
      // As with cell 52, a negative cell 54 passes through unchanged. Otherwise the 10% amount is
      // compared through CFindMax with CFindMin of cell 131 and cell 54.
      if (T1Client.T1Resource[54] < 0M)
        T1Client.T1Resource[204] = T1Client.T1Resource[54];
      else
        T1Client.T1Resource[204] = MathUtil.CFindMax(MathUtil.CDollar(T1Client.T1Resource[54] * T1Client.T1Resource[64] / 100M), MathUtil.CFindMin(T1Client.T1Resource[131], T1Client.T1Resource[54]));
      T1Client.T1Resource[74] = T1Client.T1Resource[204];
      T1Client.T1Resource[95] = MathUtil.CFindPos(T1Client.T1Resource[71]) + MathUtil.CFindPos(T1Client.T1Resource[72]) + T1Client.T1Resource[73] + MathUtil.CFindPos(T1Client.T1Resource[74]);
      // Cell 93 is read here but not set in this method. Cell 94 is its difference from the total
      // in cell 95.
      T1Client.T1Resource[94] = T1Client.T1Resource[95] - T1Client.T1Resource[93];
      T1Client.T1Resource[84] = MathUtil.CFindPos(T1Client.T1Resource[54] - T1Client.T1Resource[74]);
      T1Client.T1Resource[56] = T1Client.T1Resource.NCSum(6, 36) - T1Client.T1Resource[26];
      // The base comes from cells of other client forms read with PeekR, so those forms hold
      // whatever earlier calculations left there.
      decimal num2 = MathUtil.CFindPos(T1Client.T1.PeekR(100) - T1Client.T1.PeekR(117) + T1Client.T1OtherDed.PeekR(33) - T1Client.T1.PeekR(119));
      // Cell 206 is limited by both the pool in cell 56 and CDollar of a quarter of num2. For
      // example, num2 of 20,000 gives a 5,000 quarter.
      T1Client.T1Resource[206] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T1Resource[56], MathUtil.CDollar(num2 * 0.25M)));
      T1Client.T1Resource[76] = T1Client.T1Resource[206];
      T1Client.T1Resource[86] = MathUtil.CFindPos(T1Client.T1Resource[56] - T1Client.T1Resource[76]);
      T1Client.T1Resource[145] = T1Client.T1Resource[139];
      T1Client.T1Resource[146] = T1Client.T1Resource[125];
      // Each term is CFindMin against zero, and Math.Abs makes the combined value non-negative.
      // Cell 97 is then copied to cells 98 and 147 and to T1OtherIncome[61].
      T1Client.T1Resource[97] = Math.Abs(MathUtil.CFindMin(0M, T1Client.T1Resource[71]) + MathUtil.CFindMin(0M, T1Client.T1Resource[72]) + MathUtil.CFindMin(0M, T1Client.T1Resource[74]));
      T1Client.T1Resource[98] = T1Client.T1Resource[97];
      T1Client.T1Resource[147] = T1Client.T1Resource[97];
      T1Client.T1Resource[148] = T1Client.T1Resource.Sum(146, 147);
      T1Client.T1Resource[150] = MathUtil.CFindPos(T1Client.T1Resource[71]) + MathUtil.CFindPos(T1Client.T1Resource[72]) + MathUtil.CFindPos(T1Client.T1Resource[73]);
      T1Client.T1Resource[151] = T1Client.T1Resource[131];
      T1Client.T1Resource[55] = T1Client.T1Resource.NCSum(5, 35) - T1Client.T1Resource[25];
      T1Client.Schedule4[22] = T1Client.T1Resource[91];
      T1Client.T1OtherIncome[61] = T1Client.T1Resource[97];
      T1Client.T1Resource[152] = T1Client.T1Resource.Sum(150, 151);
      T1Client.T1Resource[153] = T1Client.T1Resource[145] + T1Client.T1Resource[148] - T1Client.T1Resource[152];
      T1Client.T1Resource[205] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T1Resource[55], MathUtil.CDollar(T1Client.T1Resource[153] * 0.25M)));
      T1Client.T1Resource[75] = T1Client.T1Resource[205];
      T1Client.T1Resource[101] = T1Client.T1Resource[75] + T1Client.T1Resource[76];
      // Cell 99 is read here but not set in this method. Cells 114 to 116 then combine the entered
      // cells 90, 93 and 99 with the computed ones.
      T1Client.T1Resource[100] = T1Client.T1Resource[101] - T1Client.T1Resource[99];
      T1Client.T1Resource[85] = MathUtil.CFindPos(T1Client.T1Resource[55] - T1Client.T1Resource[75]);
      T1Client.T1Resource[114] = T1Client.T1Resource[90] - T1Client.T1Resource[93] - T1Client.T1Resource[99];
      // For example, with 91 at 2,000, 94 at 300, 97 at 0 and 100 at 400, cell 115 is 1,300.
      T1Client.T1Resource[115] = T1Client.T1Resource[91] - T1Client.T1Resource[94] + T1Client.T1Resource[97] - T1Client.T1Resource[100];
      T1Client.T1Resource[116] = T1Client.T1Resource[92] - T1Client.T1Resource[95] + T1Client.T1Resource[98] - T1Client.T1Resource[101];
      
      T1Client.T1ResourceIncome.AddBlankLine(new int[1],new int[1],new int[0]);
      T1Client.T1ResourceExpenses.AddBlankLine(new int[1],new int[1],new int[0]);

      // update T1229Summary with T101 and T5013 totals.
      int num3 = T1Client.T101Table.GroupCount - 1;
      // Each T101 row is linked to a T1229Summary row through CreateLink. Where a row comes back,
      // its name, cell 1 and cells 6, 2 and 7 are copied to summary cells 0, 2, 3 and 5, and
      // CFindPos of cell 8 goes to cell 6.
      for (int index1 = 0; index1 <= num3; ++index1)
      {
        TSingleGroup tsingleGroup1 = T1Client.T101Table[index1];
        TSingleGroup tsingleGroup2 = T1TaxUtil.CreateLink(tsingleGroup1, T1Client.T1229Summary);
        if (tsingleGroup2 != null)
        {
          tsingleGroup2.S[0] = tsingleGroup1.S[1];
          tsingleGroup2[0] = tsingleGroup1[1];
          tsingleGroup2[2] = tsingleGroup1[6];
          tsingleGroup2[3] = tsingleGroup1[2];
          tsingleGroup2[5] = tsingleGroup1[7];
          tsingleGroup2[6] = MathUtil.CFindPos(tsingleGroup1[8]);
        }
      }
      // The two code numbers are swapped for the spouse call, so client and spouse rows are
      // written with different codes in the shared summary.
      TransferT5013toT1229(T1Client, T1Client.T1229Summary, 72, 71);
      if (T1Spouse != null)
      {
        TransferT5013toT1229(T1Spouse, T1Client.T1229Summary, 71, 72);
        // The spouse's T5013 table is added to the list only when a spouse is passed, matching the
        // transfer calls above.
        T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T101Table, T1Client.T5013Table, T1Spouse.T5013Table }, T1Client.T1229Summary);
      }
      else
        T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T101Table, T1Client.T5013Table }, T1Client.T1229Summary);
      
      // These totals are read only after the linking and removal steps, so they cover the rows
      // still present. Summary column 6 goes to T1229[15].
      T1Client.T1229[0] = T1Client.T1229Summary.SumSlips(0);
      T1Client.T1229[2] = T1Client.T1229Summary.SumSlips(2);
      T1Client.T1229[3] = T1Client.T1229Summary.SumSlips(3);
      T1Client.T1229[5] = T1Client.T1229Summary.SumSlips(5);
      T1Client.T1229[15] = T1Client.T1229Summary.SumSlips(6);
      // Column 10 goes to T1229[6] and column 9 to T1229[55], each with its T5013 sum added.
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
      // Reductions are stored negated, so for example 1,500 in T1Resource[181] becomes -1,500 in
      // T1229[20].
      T1Client.T1229[20] = -T1Client.T1Resource[181];
      T1Client.T1229[21] = -T1Client.T1Resource[182];
      T1Client.T1229[22] = -T1Client.T1Resource[30];
      T1Client.T1229[23] = -T1Client.T1Resource[191];
      T1Client.T1229[29] = -T1Client.T1Resource[237];
      T1Client.T1229[30] = -T1Client.T1Resource[238];
      T1Client.T1229[31] = -T1Client.T1Resource[239];
      // Cells 21 and 220 are combined and cell 31 is taken off before the sign flips.
      T1Client.T1229[24] = -(T1Client.T1Resource.NCSum(21, 220) - T1Client.T1Resource[31]);
      T1Client.T1229[25] = -(T1Client.T1Resource.NCSum(22, 221) - T1Client.T1Resource[32]);
      T1Client.T1229[26] = -(T1Client.T1Resource.NCSum(23, 222) - T1Client.T1Resource[33]);
      T1Client.T1229[27] = -T1Client.T1Resource[42];
      T1Client.T1229[28] = -T1Client.T1Resource[43];
      T1Client.T1229[61] = T1Client.T1229.NCSum(20, 22, 23, 24, 29);
      T1Client.T1229[62] = T1Client.T1229.NCSum(21, 25, 27, 30);
      T1Client.T1229[63] = T1Client.T1229.NCSum(26, 28, 31);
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
      T1Client.T1229[65] = 0M;
      T1Client.T1229[52] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1229[51], T1Client.T1229[65], 100M) * .25M);
      T1Client.T1229[46] = T1Client.T1229.NCSum(56, 52, 66) + T1Client.T1229ResourceExpenses.SumSlips(0);
      T1Client.T1229ResourceExpenses.AddBlankLine(new int[1],new int[1],new int[0]);

      T1Client.T1229[53] = T1Client.T1229[15];
      T1Client.T1229[49] = MathUtil.CFindPos(T1Client.T1229[53] - T1Client.T1229[48]);
      T1Client.T1229[57] = T1Client.T1Resource[100];
      T1Client.T1229[54] = T1Client.T1229[57] + T1Client.T1229DepletionAllowance.SumSlips(0);
      T1Client.T1229DepletionAllowance.AddBlankLine(new int[1], new int[1], new int[0]);

      if (T1Client.T1229[49] > 0M)
      {
        // Looks for a detail row already linked to T1229. A new row is inserted at position 0 and
        // linked only when none is found, so repeated runs reuse one row.
        TSingleGroup tsingleGroup = T1Client.T1229.FindLinkSingle((IPrimativeGroup) T1Client.T2038ITCDetails);
        if (tsingleGroup == null)
        {
          T1Client.T2038ITCDetails.InsertGroup(0);
          tsingleGroup = T1Client.T2038ITCDetails[0];
          T1Client.T1229.AddLink((TPrimativeGroup) tsingleGroup);
        }
        // The row is stamped with B[0] = 7, code 91, the name T1229 and the amount from cell 49.
        tsingleGroup.B[0] = 7;
        tsingleGroup[0] = 91M;
        tsingleGroup.S[0] = "T1229";
        tsingleGroup[1] = T1Client.T1229[49];
        // The cast of -1 sets every bit of the first mask, and B02 is given as the second mask for
        // the fields listed.
        tsingleGroup.AndOrBF(0, (FieldFlags)(-1), FieldFlags.B02);
        tsingleGroup.AndOrSF(0, (FieldFlags)(-1), FieldFlags.B02);
        tsingleGroup.AndOrRFList(new int[2]{0, 1}, (FieldFlags)(-1), FieldFlags.B02);
      }
      else
      {
        // With no amount left, an existing linked row is deleted by its SlipNo. When there is no
        // such row the method returns with nothing to remove.
        TSingleGroup tsingleGroup = (TSingleGroup) T1Client.T1229.FindLinkSingle((IPrimativeGroup) T1Client.T2038ITCDetails);
        if (tsingleGroup == null)
          return;
        T1Client.T2038ITCDetails.DeleteGroup(tsingleGroup.SlipNo);
      }
    }
  }
}
