/*
 * Fills several tax forms on the T12012Client passed in by copying and combining values from other
 * groups on it. PreCalcTP96555 chains RL7Summary amounts through TP96555 lines. CalcTP78 totals
 * T777 details, sums the counted TP59 vehicle copies, rebuilds the class 10 and 10.1 CCA slip
 * groups from each vehicle's first CCA row, and links or picks a T2200 copy to fill the employment
 * fields. PreCalcTP1CapitalGains, when TP1Calc.B[2] is positive, runs CalcTP7267CFWDChart and then
 * CalcTP7267WorkChartPRT, which reads the chart that the first call fills, and copies the band
 * totals into TP7267.
 */
using System;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
  public partial class T12012Client :
    T1Client,
    IGPClient,
    IGPClientTaxConstants,
    IGPClient4,
    IGPClient2,
    IClientT1013Batch,
    IGPClientTP1XMLBuilder,
    IOnlineChanges
  {
    /// <summary>
    /// Fills TP96555 from taxpayer info and the RL-7 summary. Each line is computed after the lines
    /// it reads.
    /// </summary>
    public static void PreCalcTP96555(T12012Client T1Client)
    {
      T1Client.TP96555.S[0] = T1Client.T1Info.S[4];
      T1Client.TP96555.S[1] = T1Client.T1Info.S[3];
      T1Client.TP96555.S[2] = T1Client.T1Calc.S[8];
      // String 3 joins T1Info strings 8 and 9 with a single space between them.
      T1Client.TP96555.S[3] = string.Format("{0} {1}", (object) T1Client.T1Info.S[8], (object) T1Client.T1Info.S[9]);
      T1Client.TP96555.S[4] = T1Client.T1Info.S[10];
      // Share2Values is called for the pairs 76/79 and 93/87 before any arithmetic, and fields 79
      // and 87 are read later in the sum for field 88.
      StructUtil.Share2Values((ISingleGroup) T1Client.TP96555, 76, (ISingleGroup) T1Client.TP96555, 79);
      StructUtil.Share2Values((ISingleGroup) T1Client.TP96555, 93, (ISingleGroup) T1Client.TP96555, 87);
      T1Client.TP96555[68] = T1Client.RL7Summary[11];
      T1Client.TP96555[69] = T1Client.RL7Summary[12];
      // Field 80 is not assigned in this method, so the sum takes whatever it already holds. For
      // example, 1000, 500 and 0 give 1500.
      T1Client.TP96555[71] = T1Client.TP96555.NCSum(68, 69, 80);
      T1Client.TP96555[70] = T1Client.RL7Summary[13];
      // Field 77 is the amount by which field 71 exceeds field 70, floored at zero. For example,
      // 1500 and 2000 give 0.
      T1Client.TP96555[77] = MathUtil.CFindPos(T1Client.TP96555[71] - T1Client.TP96555[70]);
      T1Client.TP96555[81] = T1Client.TP96555[70];
      T1Client.TP96555[82] = T1Client.RL7Summary[14];
      T1Client.TP96555[83] = T1Client.TP96555.NCSum(81, 82);
      // Field 106 must be set before field 98, which subtracts field 97 from it.
      T1Client.TP96555[106] = T1Client.TP96555.NCSum(84, 105);
      T1Client.TP96555[98] = MathUtil.FindPos(T1Client.TP96555[106] - T1Client.TP96555[97]);
      T1Client.TP96555[85] = T1Client.TP96555[77];
      T1Client.TP96555[86] = T1Client.TP96555[82];
      T1Client.TP96555[88] = T1Client.TP96555.NCSum(79, 86, 87);
      // Fields 89, 90 and 91 are each computed from the field before them. Field 89 is field 85
      // less field 88, and field 90 is field 98 less field 89, both floored at zero.
      T1Client.TP96555[89] = MathUtil.CFindPos(T1Client.TP96555[85] - T1Client.TP96555[88]);
      T1Client.TP96555[90] = MathUtil.CFindPos(T1Client.TP96555[98] - T1Client.TP96555[89]);
      // Field 91 takes the smaller of fields 83 and 90. For example, 800 and 500 give 500.
      T1Client.TP96555[91] = MathUtil.CFindMin(T1Client.TP96555[83], T1Client.TP96555[90]);
    }

    /// <summary>
    /// Builds TP78 from taxpayer info, T777 details, the TP59 vehicle copies with their CCA rows,
    /// and the linked T2200.
    /// </summary>
    public static void CalcTP78(T12012Client T1Client)
    {
      T1Client.TP78.S[0] = T1Client.T1Info.S[4];
      T1Client.TP78.S[6] = T1Client.T1Info.S[3];
      T1Client.TP78.S[1] = T1Client.T1Info.S[1];
      // The period start and end are filled with the tax-year bounds only while they are zero, so
      // entered dates are kept.
      if (T1Client.TP78.PeekR(55) == 0M)
        StructUtil.InitializeValues((Decimal) T12012Client.TaxConstants.StartOfTaxYear, StructUtil.ValueRef(T1Client.TP78, 55));
      if (T1Client.TP78.PeekR(56) == 0M)
        StructUtil.InitializeValues((Decimal) T12012Client.TaxConstants.EndOfTaxYear, StructUtil.ValueRef(T1Client.TP78, 56));
      // Sum(a, b) is used as a range. Field 19 below totals fields 14 to 18, so all five must be
      // assigned before it, in any order among themselves.
      T1Client.TP78[14] = T1Client.T777Details.Sum(137, 139);
      T1Client.TP78[15] = T1Client.T777Details.Sum(140, 142);
      T1Client.TP78[18] = T1Client.T777Details[151];
      T1Client.TP78[17] = T1Client.T777Details[148];
      T1Client.TP78[16] = T1Client.T777Details.Sum(143, 145);
      T1Client.TP78[19] = T1Client.TP78.Sum(14, 18);
      T1Client.TP78[20] = T1Client.T777Details.Sum(156, 158);
      T1Client.TP78[21] = T1Client.T777Details.Sum(159, 161);
      // Field 22 is the excess of field 20 over field 21, floored at zero. For example, 300 and
      // 500 give 0.
      T1Client.TP78[22] = MathUtil.CFindPos(T1Client.TP78[20] - T1Client.TP78[21]);
      T1Client.TP78[23] = T1Client.TP78.NCSum(19, 22);
      // Field 24 is not assigned here, so field 25 subtracts whatever value field 24 already
      // holds, floored at zero.
      T1Client.TP78[25] = MathUtil.CFindPos(T1Client.TP78[23] - T1Client.TP78[24]);
      T1Client.TP78[57] = T1Client.T777Details.Sum(211, 213);
      T1Client.TP78[58] = T1Client.T777Details.Sum(214, 216);
      T1Client.TP78[59] = T1Client.T777Details[219];
      T1Client.TP78[60] = T1Client.TP78.Sum(57, 59);
      // Field 61 is also not assigned here. Field 62 is field 60 less that value, floored at zero.
      T1Client.TP78[62] = MathUtil.CFindPos(T1Client.TP78[60] - T1Client.TP78[61]);
      // Both class groups are emptied before the loop, so slips are rebuilt from the current
      // vehicle rows on every pass.
      T1Client.TP78CCAClass101.GroupCount = 0;
      T1Client.TP78CCAClass10.GroupCount = 0;
      // These accumulators collect the counted vehicles' amounts across every TP59Auto copy. They
      // are written to TP78 only after the loop, and only when at least one vehicle is counted.
      int autoCount = 0;
      Decimal firstValue0 = 0.0M;
      Decimal firstValue1 = 0.0M;
      Decimal firstValue2 = 0.0M;
      Decimal total12 = 0.0M;
      Decimal total15 = 0.0M;
      Decimal total18 = 0.0M;
      Decimal total21 = 0.0M;
      Decimal total76 = 0.0M;
      Decimal total24 = 0.0M;
      Decimal total27 = 0.0M;
      Decimal total36 = 0.0M;
      Decimal total39 = 0.0M;
      Decimal totalCCA = 0.0M;
      // TP59AutoCCA is read at the same copy index as TP59Auto, so each vehicle copy is paired
      // with its own CCA table.
      for (int index = 0; index < T1Client.TP59Auto.CopyCount; ++index)
      {
        TSingleGroup tp59Auto = T1Client.TP59Auto[index];
        // Only vehicles with B[1] set to 1 are counted or totalled.
        if (tp59Auto.B[1] == 1)
        {
          ++autoCount;
          // The first counted vehicle supplies the strings and the three values used when it is
          // the only one.
          if (autoCount == 1)
          {
            T1Client.TP78.S[7] = tp59Auto.S[0];
            T1Client.TP78.S[12] = tp59Auto.S[1];
            firstValue0 = tp59Auto[0];
            firstValue1 = tp59Auto[1];
            firstValue2 = tp59Auto[2];
          }
          total12 += tp59Auto[12];
          total15 += tp59Auto[15];
          total18 += tp59Auto[18];
          total21 += tp59Auto[21];
          total76 += tp59Auto[76];
          total24 += tp59Auto[24];
          total27 += tp59Auto[27];
          total36 += tp59Auto[36];
          total39 += tp59Auto[39];
          // A vehicle with no CCA rows adds nothing to totalCCA and gets no class slip.
          if (T1Client.TP59AutoCCA[index].GroupCount > 0)
          {
            // Only the first CCA row of each vehicle is used.
            TSingleGroup ccaRow = T1Client.TP59AutoCCA[index][0];
            // The amount is added before the positive check, so a zero or negative amount still
            // changes totalCCA even though it creates no slip.
            totalCCA += ccaRow[9];
            if (ccaRow[9] > 0.0M)
            {
              TSingleGroup slip;
              // For any class other than 10 or 10.1, slip stays null and no class slip is written.
              if (ccaRow[0] == 10m)
              {
                // A row that now reads class 10 loses any slip it has in the 10.1 group before its
                // class 10 slip is looked up.
                TSingleGroup singleLink = ccaRow.FindLinkSingle((IPrimativeGroup) T1Client.TP78CCAClass101);
                if (singleLink != null)
                  T1Client.TP78CCAClass101.DeleteGroup(singleLink.SlipNo);
                slip = ccaRow.FindLinkSingle((IPrimativeGroup) T1Client.TP78CCAClass10);
                // Class 10 takes at most one slip and class 10.1 at most two (the check at 142).
                // Rows past the cap get no slip, though their amount still counts in totalCCA.
                if (slip == null && T1Client.TP78CCAClass10.GroupCount < 1)
                  slip = T1TaxUtil.CreateLink(ccaRow, T1Client.TP78CCAClass10);
              }
              else
                slip = (TSingleGroup) null;
              // The decimal built from 101 with scale 1 is 10.1, the class held by
              // TP78CCAClass101. A row moving between class 10 and 10.1 first loses its link in
              // the other group, so one CCA row never feeds both groups.
              if (ccaRow[0] == new Decimal(101, 0, 0, false, (byte) 1))
              {
                TSingleGroup singleLink = ccaRow.FindLinkSingle((IPrimativeGroup) T1Client.TP78CCAClass10);
                if (singleLink != null)
                  T1Client.TP78CCAClass10.DeleteGroup(singleLink.SlipNo);
                slip = ccaRow.FindLinkSingle((IPrimativeGroup) T1Client.TP78CCAClass101);
                if (slip == null && T1Client.TP78CCAClass101.GroupCount < 2)
                  slip = T1TaxUtil.CreateLink(ccaRow, T1Client.TP78CCAClass101);
              }
              // Slip column 9, which field 81 later totals, is filled from CCA column 20. It is
              // not filled from column 9, which feeds totalCCA and field 71.
              if (slip != null)
              {
                slip[0] = ccaRow[12];
                slip[1] = ccaRow[13];
                slip[2] = ccaRow[2];
                slip[3] = ccaRow[3];
                slip[4] = ccaRow[4];
                slip[5] = ccaRow[5];
                slip[6] = ccaRow[6];
                slip[7] = ccaRow[7];
                slip[8] = ccaRow[8];
                slip[9] = ccaRow[20];
                slip[10] = ccaRow[10];
              }
            }
            else
            {
              // When the amount is not positive, any slip linked to this row is deleted from both
              // class groups.
              TSingleGroup singleLink = ccaRow.FindLinkSingle((IPrimativeGroup) T1Client.TP78CCAClass10);
              if (singleLink != null)
                T1Client.TP78CCAClass10.DeleteGroup(singleLink.SlipNo);
              TSingleGroup slip2 = ccaRow.FindLinkSingle((IPrimativeGroup) T1Client.TP78CCAClass101);
              if (slip2 != null)
                T1Client.TP78CCAClass101.DeleteGroup(slip2.SlipNo);
            }
          }
        }
      }
      if (autoCount == 1)
      {
        // Fields 64 and 65 take the first vehicle's values 0 and 1 only when it is the sole
        // counted vehicle.
        T1Client.TP78[64] = firstValue0;
        T1Client.TP78[65] = firstValue1;
        // Fields 66 and 76 both get the first vehicle's value 2.
        StructUtil.Assign2Values(T1Client.TP78, 66, T1Client.TP78, 76, firstValue2);
        // Exactly one vehicle: its values are copied and the four fields are made read-only.
        T1Client.TP78.AndOrRFList(new int[4]
        {
          64,
          65,
          66,
          76
        }, ~FieldFlags.None, FieldFlags.ReadOnly);
      }
      else if (autoCount > 1)
      {
        // With several vehicles, values still read-only from a one-vehicle pass are zeroed before
        // the flags are cleared at 194. Fields that are not read-only keep their values. Checking
        // the flag must come before clearing it.
        for (int index = 64; index <= 66; ++index)
        {
          if ((T1Client.TP78.RF[index] & FieldFlags.ReadOnly) == FieldFlags.ReadOnly)
            T1Client.TP78[index] = 0.0M;
        }
        // Field 76 lies outside the 64 to 66 loop, so it gets the same read-only test separately.
        if ((T1Client.TP78.RF[76] & FieldFlags.ReadOnly) == FieldFlags.ReadOnly)
          T1Client.TP78[76] = 0.0M;
        // Clears the Input and ReadOnly flags on the four fields.
        T1Client.TP78.AndOrRFList(new int[4]
        {
          64,
          65,
          66,
          76
        }, ~(FieldFlags.Input | FieldFlags.ReadOnly), FieldFlags.None);
      }
      // When no vehicle is counted, the else branch runs instead of this one.
      if (autoCount > 0)
      {
        T1Client.TP78[67] = total12;
        T1Client.TP78[68] = total15;
        T1Client.TP78[69] = total18;
        T1Client.TP78[70] = total21;
        T1Client.TP78[71] = totalCCA;
        T1Client.TP78[72] = total76;
        T1Client.TP78[73] = total24;
        T1Client.TP78[74] = total27;
        // Field 75 totals fields 67 to 74. This range includes totalCCA in field 71 and total76 in
        // field 72.
        T1Client.TP78[75] = T1Client.TP78.Sum(67, 74);
        // Field 79 works out to total39 floored at zero. For example, total39 of 200 and total36
        // of 50 give 250 in field 77, 50 in field 78 and 200 here, while a total39 of -30 gives 0.
        T1Client.TP78[77] = total39 + total36;
        T1Client.TP78[78] = total36;
        T1Client.TP78[79] = MathUtil.CFindPos(T1Client.TP78[77] - T1Client.TP78[78]);
      }
      else
      {
        // When no vehicle is counted, the strings copied from the first vehicle are cleared, the
        // four fields are flagged read-only again, and the vehicle totals are cleared.
        T1Client.TP78.ClearStrings(7, 12);
        T1Client.TP78.AndOrRFList(new int[4]
        {
          64,
          65,
          66,
          76
        }, ~FieldFlags.None, FieldFlags.ReadOnly);
        T1Client.TP78.ClearReals(64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79);
        T1Client.TP78CCAClass10.GroupCount = 0;
        T1Client.TP78CCAClass101.GroupCount = 0;
      }

      // In the no-vehicle branch field 79 has just been cleared, so field 80 then takes fields 25
      // and 62 plus whatever ClearReals leaves in field 79.
      T1Client.TP78[80] = T1Client.TP78[25] + T1Client.TP78[62] + T1Client.TP78[79];
      // Summed after the loop, so it reflects the slips kept or removed there.
      T1Client.TP78[81] = T1Client.TP78CCAClass10.SumSlips(9) + T1Client.TP78CCAClass101.SumSlips(9);
      TSingleGroup t2200 = T1Client.TP78.FindLinkSingle((IPrimativeGroup) T1Client.T2200);
      // An existing T2200 link is kept only if its B[19] is 1. Otherwise the first copy with B[19]
      // set replaces it, and failing that the first copy is linked.
      if (t2200 == null || t2200.B[19] != 1)
      {
        for (int index = 0; index < T1Client.T2200.CopyCount; ++index)
        {
          if (T1Client.T2200[index].B[19] == 1)
          {
            // Any previous T2200 link is removed before the chosen copy is linked.
            if (t2200 != null)
              T1Client.TP78.RemoveLink(t2200);
            t2200 = T1Client.T2200[index];
            t2200.AddLink(T1Client.TP78);
            break;
          }
        }
        // This fallback links copy 0 whatever its B[19] value, and only when at least one T2200
        // copy exists.
        if (t2200 == null || t2200.B[19] != 1)
        {
          if (T1Client.T2200.CopyCount > 0)
          {
            t2200 = T1Client.T2200[0];
            t2200.AddLink(T1Client.TP78);
          }
        }
      }
      // When no T2200 copy exists, t2200 stays null and every field below keeps what it held
      // before.
      if (t2200 != null)
      {
        T1Client.TP78.S[2] = t2200.S[26];
        // String 4 comes from TP643 copy 0, not from the T2200, yet it is only written when a
        // T2200 is linked.
        T1Client.TP78.S[4] = T1Client.TP643[0].S[24];
        T1Client.TP78.S[8] = t2200.S[5];
        T1Client.TP78.S[10] = t2200.S[27];
        T1Client.TP78.S[3] = t2200.S[29];
        T1Client.TP78.B[7] = t2200.B[2];
        T1Client.TP78[0] = t2200[10];
        T1Client.TP78[1] = t2200[11];
        T1Client.TP78.B[15] = t2200.B[5];
        // B[15], copied from the T2200's B[5], decides whether fields 83 to 86 are filled or
        // cleared.
        if (T1Client.TP78.B[15] == 1)
        {
          T1Client.TP78[83] = t2200[2];
          T1Client.TP78[85] = t2200[3];
          // Field 84 is field 85 divided by field 83, rounded with CRound. CSafeDivide is used
          // because field 83 can be zero. For example, 3000 and 12000 give CRound(0.25).
          T1Client.TP78[84] = MathUtil.CRound(MathUtil.CSafeDivide(T1Client.TP78[85], T1Client.TP78[83]));
          T1Client.TP78[86] = t2200[4];
        }
        else
          T1Client.TP78.ClearReals(83, 84, 85, 86);
        T1Client.TP78.B[16] = t2200.B[12];
      }
      // Field 54 is written whether or not a T2200 is linked.
      T1Client.TP78[54] = T1Client.T1Info[7];
    }

    /// <summary>
    /// Copies the carryforward table columns 0 to 3 into the work chart. Column 5 is computed per
    /// row and every column is totalled.
    /// </summary>
    public static void CalcTP7267CFWDChart(T12012Client T1Client)
    {
      // Columns 0 to 3 are linked and copied from T657CFWDTable. The second array, new int[1],
      // holds the single index 0.
      if (T1Client.TP1Calc.B[2] > 0)
        T1TaxUtil.LinkAndCopyTables(T1Client.T657CFWDTable, T1Client.TP7267WorkChartSO, new int[4]
        {
          0,
          1,
          2,
          3
        }, new int[1], new int[0], false);
      // The row loop runs even when the copy above is skipped, so column 5 is recomputed on
      // whatever rows the chart already holds.
      for (int index = 0; index < T1Client.TP7267WorkChartSO.GroupCount; ++index)
      {
        TSingleGroup tspecific = T1Client.TP7267WorkChartSO[index];
        // Column 5 is CFindPos of column 1 less column 2. For example, 1000 and 400 give
        // CFindPos(600).
        tspecific[5] = MathUtil.CFindPos(tspecific[1] - tspecific[2]);
      }
      // Chart column 4 is neither copied nor computed in this method, so field 74 totals whatever
      // the rows already hold in it.
      T1Client.TP7267[74] = T1Client.TP7267WorkChartSO.SumSlips(4);
      T1Client.TP7267[75] = T1Client.TP7267WorkChartSO.SumSlips(0);
      T1Client.TP7267[76] = T1Client.TP7267WorkChartSO.SumSlips(1);
      T1Client.TP7267[77] = T1Client.TP7267WorkChartSO.SumSlips(2);
      T1Client.TP7267[78] = T1Client.TP7267WorkChartSO.SumSlips(5);
      T1Client.TP7267[79] = T1Client.TP7267WorkChartSO.SumSlips(3);
    }

    /// <summary>
    /// Sums the work chart into six fixed year bands. PRT columns 0 to 5 take chart columns 4, 0,
    /// 1, 2, 5 and 3 in that order. Year strings must match the text in the chart rows to be
    /// counted.
    /// </summary>
    public static void CalcTP7267WorkChartPRT(T12012Client T1Client)
    {
      // Six rows, one for each year band below.
      T1Client.TP7267WorkChartPRT.GroupCount = 6;
      // Each CalcCapGainsCFWDYear call takes the chart, a list of year strings and one chart
      // column. Row 0 covers 1985 to 1987.
      T1Client.TP7267WorkChartPRT[0].R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1985",
        "1986",
        "1987"
      }, 4);
      T1Client.TP7267WorkChartPRT[0].R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1985",
        "1986",
        "1987"
      }, 0);
      T1Client.TP7267WorkChartPRT[0].R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1985",
        "1986",
        "1987"
      }, 1);
      T1Client.TP7267WorkChartPRT[0].R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1985",
        "1986",
        "1987"
      }, 2);
      T1Client.TP7267WorkChartPRT[0].R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1985",
        "1986",
        "1987"
      }, 5);
      T1Client.TP7267WorkChartPRT[0].R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1985",
        "1986",
        "1987"
      }, 3);
      // Row 1 covers 1988 and 1989, with the same column order as row 0.
      T1Client.TP7267WorkChartPRT[1].R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1988",
        "1989"
      }, 4);
      T1Client.TP7267WorkChartPRT[1].R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1988",
        "1989"
      }, 0);
      T1Client.TP7267WorkChartPRT[1].R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1988",
        "1989"
      }, 1);
      T1Client.TP7267WorkChartPRT[1].R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1988",
        "1989"
      }, 2);
      T1Client.TP7267WorkChartPRT[1].R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1988",
        "1989"
      }, 5);
      T1Client.TP7267WorkChartPRT[1].R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1988",
        "1989"
      }, 3);
      // Row 2 covers 1990 and 1991.
      T1Client.TP7267WorkChartPRT[2].R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1990",
        "1991"
      }, 4);
      T1Client.TP7267WorkChartPRT[2].R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1990",
        "1991"
      }, 0);
      T1Client.TP7267WorkChartPRT[2].R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1990",
        "1991"
      }, 1);
      T1Client.TP7267WorkChartPRT[2].R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1990",
        "1991"
      }, 2);
      T1Client.TP7267WorkChartPRT[2].R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1990",
        "1991"
      }, 5);
      T1Client.TP7267WorkChartPRT[2].R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1990",
        "1991"
      }, 3);
      // Row 3 covers 1992 to 1999 as one band.
      T1Client.TP7267WorkChartPRT[3].R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1992",
        "1993",
        "1994",
        "1995",
        "1996",
        "1997",
        "1998",
        "1999"
      }, 4);
      T1Client.TP7267WorkChartPRT[3].R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1992",
        "1993",
        "1994",
        "1995",
        "1996",
        "1997",
        "1998",
        "1999"
      }, 0);
      T1Client.TP7267WorkChartPRT[3].R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1992",
        "1993",
        "1994",
        "1995",
        "1996",
        "1997",
        "1998",
        "1999"
      }, 1);
      T1Client.TP7267WorkChartPRT[3].R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1992",
        "1993",
        "1994",
        "1995",
        "1996",
        "1997",
        "1998",
        "1999"
      }, 2);
      T1Client.TP7267WorkChartPRT[3].R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1992",
        "1993",
        "1994",
        "1995",
        "1996",
        "1997",
        "1998",
        "1999"
      }, 5);
      T1Client.TP7267WorkChartPRT[3].R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "1992",
        "1993",
        "1994",
        "1995",
        "1996",
        "1997",
        "1998",
        "1999"
      }, 3);
      // Row 4 covers 2000 alone.
      T1Client.TP7267WorkChartPRT[4].R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2000"
      }, 4);
      T1Client.TP7267WorkChartPRT[4].R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2000"
      }, 0);
      T1Client.TP7267WorkChartPRT[4].R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2000"
      }, 1);
      T1Client.TP7267WorkChartPRT[4].R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2000"
      }, 2);
      T1Client.TP7267WorkChartPRT[4].R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2000"
      }, 5);
      T1Client.TP7267WorkChartPRT[4].R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2000"
      }, 3);
      // Row 5 covers 2001 to 2011. A chart row whose year appears in none of the six lists is
      // counted in no PRT row, although CalcTP7267CFWDChart still includes it in its totals.
      T1Client.TP7267WorkChartPRT[5].R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2001",
        "2002",
        "2003",
        "2004",
        "2005",
        "2006",
        "2007",
        "2008",
        "2009",
        "2010",
        "2011"
      }, 4);
      T1Client.TP7267WorkChartPRT[5].R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2001",
        "2002",
        "2003",
        "2004",
        "2005",
        "2006",
        "2007",
        "2008",
        "2009",
        "2010",
        "2011"
      }, 0);
      T1Client.TP7267WorkChartPRT[5].R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2001",
        "2002",
        "2003",
        "2004",
        "2005",
        "2006",
        "2007",
        "2008",
        "2009",
        "2010",
        "2011"
      }, 1);
      T1Client.TP7267WorkChartPRT[5].R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2001",
        "2002",
        "2003",
        "2004",
        "2005",
        "2006",
        "2007",
        "2008",
        "2009",
        "2010",
        "2011"
      }, 2);
      T1Client.TP7267WorkChartPRT[5].R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2001",
        "2002",
        "2003",
        "2004",
        "2005",
        "2006",
        "2007",
        "2008",
        "2009",
        "2010",
        "2011"
      }, 5);
      T1Client.TP7267WorkChartPRT[5].R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new[]
      {
        "2001",
        "2002",
        "2003",
        "2004",
        "2005",
        "2006",
        "2007",
        "2008",
        "2009",
        "2010",
        "2011"
      }, 3);
      // PRT columns 1, 4 and 5 are chart columns 0, 5 and 3.
      T1Client.TP7267[93] = T1Client.TP7267WorkChartPRT.SumSlips(1);
      T1Client.TP7267[94] = T1Client.TP7267WorkChartPRT.SumSlips(4);
      T1Client.TP7267[95] = T1Client.TP7267WorkChartPRT.SumSlips(5);
    }

    /// <summary>
    /// Runs only when TP1Calc.B[2] is positive, the same condition that governs the table copy.
    /// </summary>
    public static void PreCalcTP1CapitalGains(T12012Client T1Client)
    {
      // When TP1Calc.B[2] is not positive, both charts and the TP7267 fields set below keep their
      // previous values.
      if (T1Client.TP1Calc.B[2] <= 0)
        return;
      // The chart must run first, because the year bands read its column 5.
      T12012Client.CalcTP7267CFWDChart(T1Client);
      T12012Client.CalcTP7267WorkChartPRT(T1Client);
      // Every assignment below reads PRT column 5, which is chart column 3. Band 0 goes to field
      // 97, band 1 to field 98, and band 4 to field 126.
      T1Client.TP7267[97] = T1Client.TP7267WorkChartPRT[0].R[5];
      // Field 103 comes from T657 field 164, not from the year bands.
      T1Client.TP7267[103] = T1Client.T657[164];
      T1Client.TP7267[98] = T1Client.TP7267WorkChartPRT[1].R[5];
      // Field 102 combines the 1990 to 1991 band and the 1992 to 1999 band. For example, 400 and
      // 600 give 1000.
      T1Client.TP7267[102] = T1Client.TP7267WorkChartPRT[2].R[5] + T1Client.TP7267WorkChartPRT[3].R[5];
      T1Client.TP7267[126] = T1Client.TP7267WorkChartPRT[4].R[5];
      // CalcTP1TotalIncome_CalcTP2321 reads fields 97, 98, 102, 103, 124 and 126, so this method
      // must run first for that method to see this pass's values.
      T1Client.TP7267[124] = T1Client.TP7267WorkChartPRT[5].R[5];
    }
  }
}
