/*
 * Static calculation routines that fill the TP729, TP1012A, TP1012B and TP1NonCapitalLosses field
 * arrays of a T12011Client. They copy identity strings from T1Info and amounts from the T1 and TP1
 * schedules, then derive lines with MathUtil helpers that round to dollars, clamp negatives to
 * zero and take minimums. All state is shared through the client passed in, and each method
 * overwrites its target fields. CalcTP729 reads TP1012A field 69 through PeekR, and CalcT1012A
 * writes that field, so the value TP729 picks up depends on whether CalcT1012A has already run.
 */
using System;
using System.Runtime;

using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Util;


namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
    #region Group Calc methods

    #region CalcTP729
    /// <summary>
    /// Builds the loss buckets in fields 0, 2, 5, 66, 21 and 47 and sums them into field 7. It
    /// works out the amount to apply in field 27, then spends that amount across the buckets in a
    /// fixed order, each bucket taking only what the earlier ones left. The year-end section from
    /// field 77 on is filled only when the decoded T1Info date falls in the tax year.
    /// </summary>
    public static void CalcTP729(T12011Client T1Client)
    {
      T1Client.TP729[1] = TaxConstants.TaxYear;
      T1Client.TP729.S[0] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3].Trim();
      T1Client.TP729.S[1] = T1Client.T1Info.S[1];

      T1Client.TP729[0] = T1Client.T1NetCapitalLosses[1];
      T1Client.TP729[2] = T1Client.T1NetCapitalLosses[2];
      T1Client.TP729[4] = T1Client.T1NetCapitalLosses[3];
      // Scales the carried amount by three quarters and rounds to dollars, e.g. 1000 becomes 750.
      T1Client.TP729[5] = MathUtil.CDollar(T1Client.TP729[4] * 3m / 4);
      T1Client.TP729[6] = T1Client.T1NetCapitalLosses[4];
      // Scales by two thirds, e.g. 900 becomes 600.
      T1Client.TP729[66] = MathUtil.CDollar(T1Client.TP729[6] * 2m / 3);
      T1Client.TP729[19] = T1Client.T1NetCapitalLosses[26];
      T1Client.TP729[20] = T1Client.TP729[22];
      // Field 22 is read as a value scaled by 10000. With field 22 at 5000 and field 19 at 300,
      // the divisor is 0.5, field 111 is 600, and field 21 on the next line is 300.
      T1Client.TP729[111] = MathUtil.CSafeDivide(T1Client.TP729[19], T1Client.TP729[20] / 10000);
      T1Client.TP729[21] = MathUtil.CDollar(.5m * T1Client.TP729[111]);
      T1Client.TP729[47] = T1Client.T1NetCapitalLosses[27];
      // Writes the same bucket total into both field 7 and field 113.
      StructUtil.Assign2Values(T1Client.TP729, 7, T1Client.TP729, 113, T1Client.TP729.NCSum(0, 2, 5, 21, 47, 66));

      T1Client.TP729[8] = T1Client.TP729[0];
      T1Client.TP729[9] = T1Client.TP7267[97];
      T1Client.TP729[10] = T1Client.TP7267[98];
      T1Client.TP729[11] = MathUtil.CDollar(T1Client.TP729[10] * 3m / 4);
      T1Client.TP729[12] = T1Client.TP7267[102];
      T1Client.TP729[13] = MathUtil.CDollar(T1Client.TP729[12] * 2m / 3);
      T1Client.TP729[23] = T1Client.TP7267[126];
      T1Client.TP729[24] = T1Client.TP729[22];
      T1Client.TP729[112] = MathUtil.CSafeDivide(T1Client.TP729[23], T1Client.TP729[24] / 10000);
      T1Client.TP729[25] = MathUtil.CDollar(.5m * T1Client.TP729[112]);
      T1Client.TP729[48] = T1Client.TP7267[124];
      T1Client.TP729[14] = T1Client.TP729.NCSum(9, 11, 13, 25, 48);
      // CFindPos clamps to zero, so field 15 is never negative even when the TP7267 amounts in
      // field 14 exceed field 8.
      T1Client.TP729[15] = MathUtil.CFindPos(T1Client.TP729[8] - T1Client.TP729[14]);
      StructUtil.Assign2Values(T1Client.TP729, 116, T1Client.TP729, 117, T1Client.TP729.NCSum(113, 115));

      T1Client.TP729[16] = T1Client.TP1[26];
      T1Client.TP729[18] = MathUtil.CFindMin(T1Client.TP729[16], T1Client.TP729[116]);
      // The amount left in field 71 is computed only when field 15 is positive; otherwise those
      // three fields are cleared and field 76 gets no contribution from field 71.
      if (T1Client.TP729[15] > 0)
      {
        T1Client.TP729[69] = T1Client.TP729[7];
        T1Client.TP729[70] = T1Client.TP729[18];
        T1Client.TP729[71] = MathUtil.CFindPos(T1Client.TP729[69] - T1Client.TP729[70]);
      }
      else
      {
        T1Client.TP729.ClearReals(69, 70, 71);
      }

      // Takes the smallest of field 15, field 71 and the deduction limit constant, so field 76
      // never exceeds that limit.
      T1Client.TP729[76] = MathUtil.CFindMinList(T1Client.TP729[15], T1Client.TP729[71], TaxConstants.TP729NetCapitalLossDeduction);
      StructUtil.Assign2Values(T1Client.TP729, 27, T1Client.TP729, 118, T1Client.TP729.NCSum(18, 76));

      T1Client.TP729[119] = MathUtil.CFindPos(T1Client.TP729[117] - T1Client.TP729[118]);

      // The waterfall starts here: field 27 is applied first to the field 0 bucket. E.g. with
      // field 27 at 1000 and field 28 at 600, field 33 is 600, field 39 is 0, and 400 remains for
      // the next bucket.
      T1Client.TP729[28] = T1Client.TP729[0];
      T1Client.TP729[33] = MathUtil.CFindMin(T1Client.TP729[27], T1Client.TP729[28]);
      T1Client.TP729[39] = MathUtil.CFindPos(T1Client.TP729[28] - T1Client.TP729[33]);
      T1Client.TP729[37] = T1Client.TP729[39];

      T1Client.TP729[29] = T1Client.TP729[2];
      // Each later step subtracts every amount already applied from field 27 before taking its
      // minimum, so the applied parts together never exceed field 27.
      T1Client.TP729[34] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33]), T1Client.TP729[29]);
      T1Client.TP729[40] = MathUtil.CFindPos(T1Client.TP729[29] - T1Client.TP729[34]);
      T1Client.TP729[44] = T1Client.TP729[40];


      T1Client.TP729[30] = T1Client.TP729[5];
      T1Client.TP729[35] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34]), T1Client.TP729[30]);
      T1Client.TP729[41] = MathUtil.CFindPos(T1Client.TP729[30] - T1Client.TP729[35]);
      // Multiplying by 4/3 undoes the 3/4 scaling from field 5, e.g. a remainder of 75 becomes
      // 100.
      T1Client.TP729[54] = MathUtil.CDollar(T1Client.TP729[41] * 4m / 3);


      T1Client.TP729[31] = T1Client.TP729[66];
      T1Client.TP729[36] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34] - T1Client.TP729[35]), T1Client.TP729[31]);
      T1Client.TP729[42] = MathUtil.CFindPos(T1Client.TP729[31] - T1Client.TP729[36]);
      // Multiplying by 3/2 undoes the 2/3 scaling from field 66, e.g. 60 becomes 90.
      T1Client.TP729[64] = MathUtil.CDollar(T1Client.TP729[42] * 3m / 2);



      T1Client.TP729[32] = T1Client.TP729[21];
      T1Client.TP729[46] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34] - T1Client.TP729[35] - T1Client.TP729[36]), T1Client.TP729[32]);
      T1Client.TP729[43] = MathUtil.CFindPos(T1Client.TP729[32] - T1Client.TP729[46]);

      // Field 45 is twice the scaled field 22 and is divided by 10000 on the next line. With field
      // 22 at 5000, field 74 equals field 43.
      T1Client.TP729[45] = T1Client.TP729[22] * 2;
      T1Client.TP729[74] = MathUtil.CDollar(T1Client.TP729[43] * T1Client.TP729[45] / 10000m);


      T1Client.TP729[49] = T1Client.TP729[47];
      T1Client.TP729[38] = MathUtil.CFindMin(MathUtil.FindPos(T1Client.TP729[27] - T1Client.TP729[33] - T1Client.TP729[34] - T1Client.TP729[35] - T1Client.TP729[36] - T1Client.TP729[46]), T1Client.TP729[49]);
      T1Client.TP729[50] = MathUtil.CFindPos(T1Client.TP729[49] - T1Client.TP729[38]);

      T1Client.TP729[51] = T1Client.TP729[50];

      // DecodeDate fills these from the T1Info date in field 4; they start at zero, so the
      // tax-year test fails if nothing is decoded.
      int year = 0, month = 0, day = 0;
      TDateTime.DecodeDate(T1Client.T1Info[4], ref year, ref month, ref day);

      if (year == TaxConstants.TaxYear)
      {
        T1Client.TP729.B[0] = 1;

        // Field 69 of TP1012A is written by CalcT1012A.
        T1Client.TP729[77] = T1Client.TP1012A.PeekR(69);

        T1Client.TP729[78] = T1Client.TP729[37];
        T1Client.TP729[79] = T1Client.TP729[44];
        T1Client.TP729[80] = T1Client.TP729[54];
        T1Client.TP729[81] = T1Client.TP729[64];
        T1Client.TP729[82] = T1Client.TP729[74];
        T1Client.TP729[83] = T1Client.TP729[51];
        // Sum over 77 through 83 adds field 77 to the six remaining balances copied above.
        T1Client.TP729[84] = T1Client.TP729.Sum(77, 83);

        T1Client.TP729[85] = T1Client.TP7267[95] + T1Client.TP1.PeekR(78);

        T1Client.TP729[86] = MathUtil.CFindPos(T1Client.TP729[84] - T1Client.TP729[85]);
        // Field 87 is not assigned in this method, so whatever value it already holds is
        // subtracted here.
        T1Client.TP729[88] = MathUtil.CFindPos(T1Client.TP729[86] - T1Client.TP729[87]);
      }
      else
      {
        T1Client.TP729.B[0] = 0;

        // Outside the tax year, flag 0 is cleared, the Calculated flag is masked off field 88, and
        // the year-end fields are zeroed so stale results do not remain.
        T1Client.TP729.AndOrRF(88, ~FieldFlags.Calculated, 0);
        T1Client.TP729.ClearReals(77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 88);

      }
    }

    #endregion

    #region CalcT1012A
    /// <summary>
    /// Copies identity fields, then splits each signed income figure into a positive field and a
    /// negative field, totals both sides, and takes limited deductions from T1A. Several derived
    /// fields, including 69, are read by other calculations.
    /// </summary>
    public static void CalcT1012A(T12011Client T1Client)
    {
      T1Client.TP1012A.S[0] = T1Client.T1Info.S[4];
      T1Client.TP1012A.S[1] = T1Client.T1Info.S[3];
      T1Client.TP1012A.S[2] = T1Client.T1Info.S[1];
      T1Client.TP1012A.S[6] = T1Client.T1Info.S[11];
      T1Client.TP1012A[65] = T1Client.T1Info[7];
      // Text fields 7 to 14 and 16 to 18 get the not-available resource string, indented by eight
      // spaces.
      for (int i = 7; i <= 14; i++)
      {
        T1Client.TP1012A.S[i] = String.Format("        {0}", T1Client.ResourceStrings[T12011Main.mstNotAvailable]);
      }
      for (int i = 16; i <= 18; i++)
      {
        T1Client.TP1012A.S[i] = String.Format("        {0}", T1Client.ResourceStrings[T12011Main.mstNotAvailable]);
      }
      // A net amount built from TP1 lines is split into two fields: e.g. -250 gives 0 in field 0
      // and 250 in field 1, so only one of the pair is ever non-zero.
      decimal line15099 = T1Client.TP1[10] + T1Client.TP1[16] + T1Client.TP1[18] - T1Client.TP1[51] - T1Client.TP1[14] - T1Client.TP1[205];
      T1Client.TP1012A[0] = MathUtil.CFindPos(line15099);
      T1Client.TP1012A[1] = MathUtil.CFindPos(-line15099);

      decimal line15799 = T1Client.TP1.Sum(22, 23) - T1Client.TP1[60] - T1Client.TP1OtherDed[73];
      T1Client.TP1012A[2] = MathUtil.CFindPos(line15799);
      T1Client.TP1012A[3] = MathUtil.CFindPos(-line15799);
      T1Client.TP1012A[5] = MathUtil.CFindPos(T1Client.TP1[25]);
      T1Client.TP1012A[6] = MathUtil.CFindPos(-T1Client.TP1[25]);
      T1Client.TP1012A[75] = MathUtil.CFindPos(T1Client.TP1ScheduleL[2]);
      T1Client.TP1012A[76] = MathUtil.CFindPos(-T1Client.TP1ScheduleL[2]);

      T1Client.TP1012A[77] = MathUtil.CFindPos(T1Client.TP1ScheduleL[4] + T1Client.TP1ScheduleL[18]);
      T1Client.TP1012A[78] = MathUtil.CFindPos(-(T1Client.TP1ScheduleL[4] + T1Client.TP1ScheduleL[18]));
      T1Client.TP1012A[79] = MathUtil.CFindPos(T1Client.TP1ScheduleL[6]);
      T1Client.TP1012A[80] = MathUtil.CFindPos(-T1Client.TP1ScheduleL[6]);
      T1Client.TP1012A[81] = MathUtil.CFindPos(T1Client.TP1ScheduleL[8]);
      T1Client.TP1012A[82] = MathUtil.CFindPos(-T1Client.TP1ScheduleL[8]);

      T1Client.TP1012A[85] = MathUtil.CFindPos(T1Client.TP1ScheduleL.NCSum(16, 10));
      T1Client.TP1012A[86] = MathUtil.CFindPos(-T1Client.TP1ScheduleL.NCSum(16, 10));
      T1Client.TP1012A[4] = T1Client.TP1[26];
      T1Client.TP1012A[9] = T1Client.RL5Summary[0];
      T1Client.TP1012A[10] = T1Client.TP1[29];
      T1Client.TP1012A[11] = T1Client.TP1.NCSum(0, 19, 20, 21, 27, 31, 219, 216, 206);
      T1Client.TP1012A[12] = T1Client.TP1[62];
      T1Client.TP1012A[83] = T1Client.TP1[50];
      T1Client.TP1012A[13] = T1Client.TP1[77];
      T1Client.TP1012A[14] = T1Client.TP1[78];
      T1Client.TP1012A[15] = T1Client.TP1.NCSum(79, 81) + T1Client.TP1OtherDed.NCSum(0, 12, 36, 37, 38, 39, 41, 78);
      T1Client.TP1012A[38] = T1Client.TP1ScheduleN[14] + MathUtil.CFindMin(T1Client.TP1ScheduleN[18], T1Client.TP1ScheduleN[23]);
      // Field 17 adds the positive side of every split pair plus the other income fields, and
      // field 18 adds the matching negative side and deductions.
      T1Client.TP1012A[17] = T1Client.TP1012A.NCSum(0, 2, 5, 75, 77, 79, 81, 85, 4, 9, 10, 11, 38);
      T1Client.TP1012A[18] = T1Client.TP1012A.NCSum(1, 3, 6, 76, 78, 80, 82, 86, 12, 83, 13, 14, 15);
      T1Client.TP1012A[19] = T1Client.TP1.NCSum(53, 58, 59, 64, 204) + MathUtil.CFindPos(T1Client.TP1OtherDed[35] - T1Client.TP1OtherDed[73] - T1Client.TP1OtherDed[90]);
      T1Client.TP1012A[20] = MathUtil.CFindPos(T1Client.TP1012A[17] - T1Client.TP1012A[19]);
      T1Client.TP1012A[21] = MathUtil.CFindPos(T1Client.TP1012A[18] - T1Client.TP1012A[20]);
      T1Client.TP1012A[30] = MathUtil.CFindPos(-(T1Client.TP1ScheduleL[4] + T1Client.TP1ScheduleL[18]));
      // Fields 31 and 22 are given the same minimum of field 21 and field 30.
      T1Client.TP1012A[31] = MathUtil.CFindMin(T1Client.TP1012A[21], T1Client.TP1012A[30]);

      for (int i = 32; i <= 34; i++)
      {
        // Fields 32 to 34 take T1A fields 78 to 80.
        T1Client.TP1012A[i] = T1Client.T1A[i + 46];
      }
      T1Client.TP1012A[35] = T1Client.TP1012A.Sum(32, 34);
      T1Client.TP1012A[36] = MathUtil.CFindPos(T1Client.TP1012A[31] - T1Client.TP1012A[35]);
      T1Client.TP1012A[22] = MathUtil.CFindMin(T1Client.TP1012A[21], T1Client.TP1012A[30]);
      T1Client.TP1012A[23] = MathUtil.CFindPos(T1Client.TP1012A[21] - T1Client.TP1012A[22]);
      for (int i = 24; i <= 26; i++)
      {
        // Fields 24 to 26 take T1A fields 49 to 51.
        T1Client.TP1012A[i] = T1Client.T1A[i + 25];
      }

      T1Client.TP1012A[27] = T1Client.TP1012A.Sum(24, 26);
      T1Client.TP1012A[87] = MathUtil.CFindPos(T1Client.TP1012A[23] - T1Client.TP1012A[27]);
      T1Client.TP1012A[37] = MathUtil.CFindPos(-T1Client.TP1ScheduleG[95]);
      T1Client.TP1012A[41] = T1Client.T1A[101];
      T1Client.TP1012A[42] = T1Client.T1A[102];
      T1Client.TP1012A[43] = T1Client.T1A[103];
      T1Client.TP1012A[40] = T1Client.TP1012A.NCSum(41, 42, 43);
      // Field 69 is the part of the negated Schedule G field 95 not covered by T1A fields 101 to
      // 103, and is never negative.
      T1Client.TP1012A[69] = MathUtil.CFindPos(T1Client.TP1012A[37] - T1Client.TP1012A[40]);
      T1Client.TP1012A[56] = T1Client.TP1SelfEmploy[34];
      for (int i = 57; i <= 59; i++)
      {
        // Fields 57 to 59 take T1A fields 141 to 143, and their sum is then deducted from field
        // 56.
        T1Client.TP1012A[i] = T1Client.T1A[i + 84];
      }
      T1Client.TP1012A[60] = T1Client.TP1012A.Sum(57, 59);
      T1Client.TP1012A[61] = MathUtil.CFindPos(T1Client.TP1012A[56] - T1Client.TP1012A[60]);
    }
    #endregion

    #region CalcT1012B
    /// <summary>
    /// Copies names, identifiers and the T1Info field 7 value into TP1012B, and adds Schedule N
    /// fields 31 and 32 into field 5.
    /// </summary>
    public static void CalcT1012B(T12011Client T1Client)
    {
      T1Client.TP1012B.S[0] = T1Client.T1Info.S[4];
      T1Client.TP1012B.S[1] = T1Client.T1Info.S[3];
      T1Client.TP1012B.S[2] = T1Client.T1Info.S[1];
      T1Client.TP1012B.S[3] = T1Client.TP1Calc.S[2];
      T1Client.TP1012B.S[4] = T1Client.T1Info.S[10];
      T1Client.TP1012B[5] = T1Client.TP1ScheduleN.NCSum(31, 32);
      T1Client.TP1012B[20] = T1Client.T1Info[7];
      T1Client.TP1012B.S[5] = T1Client.T1Info.S[11];
    }
    #endregion

    #region CalcLPL
    /// <summary>
    /// Mirrors fields 130 and 131 from T1NonCapitalLosses and keeps the smaller of the two in field
    /// 129. E.g. with 500 and 300, field 129 is 300.
    /// </summary>
    public static void CalcLPL(T12011Client T1Client)
    {
      T1Client.TP1NonCapitalLosses[130] = T1Client.T1NonCapitalLosses[130];
      T1Client.TP1NonCapitalLosses[131] = T1Client.T1NonCapitalLosses[131];
      T1Client.TP1NonCapitalLosses[129] = MathUtil.CFindMin(T1Client.TP1NonCapitalLosses[130], T1Client.TP1NonCapitalLosses[131]);
      // Field 132 comes from the RL15 table sum for column 5, passed to AssignR together with
      // field 132 of T1NonCapitalLosses.
      T1Client.TP1NonCapitalLosses.AssignR(132, T1Client.T1NonCapitalLosses, 132, SumRL15Table(T1Client, 5));
      // Subtracts the smaller of fields 130 and 131, held in field 129, from the NCSum over fields
      // 130 and 132.
      T1Client.TP1NonCapitalLosses[133] = T1Client.TP1NonCapitalLosses.NCSum(130, 132) - T1Client.TP1NonCapitalLosses[129];
    }
    #endregion

    #endregion
  }
}
