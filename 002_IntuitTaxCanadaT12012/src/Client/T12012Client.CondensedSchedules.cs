/*
 * Turns figures from individual schedules and federal forms into compact display rows. For each
 * source, a CalcXCalcFields method copies chosen cells into the client's shared T1CSchedules or
 * T1CFederalForms arrays. BuildXCondensed then wraps those cells in T1CondensedField records, each
 * tagged with a fixed prefix string. Finally CalcXCondensed filters the records and packs the
 * survivors, in list order, into the slots named by its displayIndices array on
 * T1CSchedulesDisplay, T1CFormsDisplay or their companion objects. The calc-fields step must run
 * before the build step, because the builders read only the shared arrays and never the schedules
 * themselves.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Form;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace Intuit.Tax.Canada.T12012.Client
{
  public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
  {
    /// <summary>
    /// Copies 21 Schedule3 cells into T1CSchedules[52..72]; the builder reads them back from there,
    /// so the two must agree on these index pairs.
    /// </summary>
    private static void CalcSchedule3CalcFields(T12012Client T1Client)
    {
      T1Client.T1CSchedules[52] = T1Client.Schedule3[1];
      T1Client.T1CSchedules[53] = T1Client.Schedule3[2];
      T1Client.T1CSchedules[54] = T1Client.Schedule3[10];
      T1Client.T1CSchedules[55] = T1Client.Schedule3[11];
      T1Client.T1CSchedules[56] = T1Client.Schedule3[20];
      T1Client.T1CSchedules[57] = T1Client.Schedule3[21];
      T1Client.T1CSchedules[58] = T1Client.Schedule3[30];
      T1Client.T1CSchedules[59] = T1Client.Schedule3[31];
      T1Client.T1CSchedules[60] = T1Client.Schedule3[40];
      T1Client.T1CSchedules[61] = T1Client.Schedule3[41];
      T1Client.T1CSchedules[62] = T1Client.Schedule3[50];
      T1Client.T1CSchedules[63] = T1Client.Schedule3[51];
      T1Client.T1CSchedules[64] = T1Client.Schedule3[60];
      T1Client.T1CSchedules[65] = T1Client.Schedule3[61];
      T1Client.T1CSchedules[66] = T1Client.Schedule3[70];
      // Schedule3 cells 71 and 80 are not copied; slot 67 takes cell 81.
      T1Client.T1CSchedules[67] = T1Client.Schedule3[81];
      T1Client.T1CSchedules[68] = T1Client.Schedule3[99];
      T1Client.T1CSchedules[69] = T1Client.Schedule3[100];
      T1Client.T1CSchedules[70] = T1Client.Schedule3[101];
      // Slot 71 takes Schedule3[15] even though it sits among the 99–102 cells; the " 176" record
      // reads it from slot 71.
      T1Client.T1CSchedules[71] = T1Client.Schedule3[15];
      T1Client.T1CSchedules[72] = T1Client.Schedule3[102];
    }

    /// <summary>
    /// Adds 21 records in a fixed order, and that order decides display placement. The first 14
    /// form seven pairs, and both records in a pair get the same IsExceptionalPrinting flag. The
    /// flag is true when either cell of the pair is non-zero, so a pair is always shown together or
    /// not at all.
    /// </summary>
    private static void BuildSchedule3Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      // Example: slot 52 = 0 and slot 53 = 500 gives both " 106" and " 107" IsExceptionalPrinting
      // = true, so " 106" is kept with value 0.
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 106",
        Value = T1Client.T1CSchedules[52],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[52] != 0M || T1Client.T1CSchedules[53] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 107",
        Value = T1Client.T1CSchedules[53],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[52] != 0M || T1Client.T1CSchedules[53] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 109",
        Value = T1Client.T1CSchedules[54],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[54] != 0M || T1Client.T1CSchedules[55] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 110",
        Value = T1Client.T1CSchedules[55],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[54] != 0M || T1Client.T1CSchedules[55] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 123",
        Value = T1Client.T1CSchedules[56],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[56] != 0M || T1Client.T1CSchedules[57] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 124",
        Value = T1Client.T1CSchedules[57],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[56] != 0M || T1Client.T1CSchedules[57] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 131",
        Value = T1Client.T1CSchedules[58],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[58] != 0M || T1Client.T1CSchedules[59] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 132",
        Value = T1Client.T1CSchedules[59],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[58] != 0M || T1Client.T1CSchedules[59] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 136",
        Value = T1Client.T1CSchedules[60],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[60] != 0M || T1Client.T1CSchedules[61] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 138",
        Value = T1Client.T1CSchedules[61],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[60] != 0M || T1Client.T1CSchedules[61] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 151",
        Value = T1Client.T1CSchedules[62],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[62] != 0M || T1Client.T1CSchedules[63] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 153",
        Value = T1Client.T1CSchedules[63],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[62] != 0M || T1Client.T1CSchedules[63] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 154",
        Value = T1Client.T1CSchedules[64],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[64] != 0M || T1Client.T1CSchedules[65] != 0M)
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 155",
        Value = T1Client.T1CSchedules[65],
        IsGlyphVisible = false,
        IsExceptionalPrinting = (T1Client.T1CSchedules[64] != 0M || T1Client.T1CSchedules[65] != 0M)
      });
      // The last seven records leave IsExceptionalPrinting unset, so the filter keeps them only
      // when their Value is non-zero.
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 158",
        Value = T1Client.T1CSchedules[66],
        IsGlyphVisible = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 159",
        Value = T1Client.T1CSchedules[67],
        IsGlyphVisible = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 161",
        Value = T1Client.T1CSchedules[68],
        IsGlyphVisible = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 173",
        Value = T1Client.T1CSchedules[69],
        IsGlyphVisible = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 174",
        Value = T1Client.T1CSchedules[70],
        IsGlyphVisible = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 176",
        Value = T1Client.T1CSchedules[71],
        IsGlyphVisible = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 178",
        Value = T1Client.T1CSchedules[72],
        IsGlyphVisible = false
      });
    }

    /// <summary>
    /// Runs calc, build and pack in that order. Each kept record takes the next display slot, so a
    /// row's slot depends on how many earlier records were kept, not on its prefix. Slots past the
    /// last kept record are not written here.
    /// </summary>
    private static void CalcSchedule3Condensed(T12012Client T1Client)
    {
      CalcSchedule3CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule3Condensed(T1Client, condensedFields);
      // position counts kept records and indexes displayIndices; it is not a position in
      // condensedFields.
      int position = 0;
      // 22 slots, 56 to 77, for at most 21 records, so the index cannot run past the array.
      int[] displayIndices = new int[22]
      {
        56,
        57,
        58,
        59,
        60,
        61,
        62,
        63,
        64,
        65,
        66,
        67,
        68,
        69,
        70,
        71,
        72,
        73,
        74,
        75,
        76,
        77
      };
      // A record is kept when its value is non-zero or it belongs to a pair with a non-zero
      // member. Example: only the pair 109/110 and record 158 non-zero gives " 109" at slot 56, "
      // 110" at 57 and " 158" at 58.
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M || field.IsExceptionalPrinting)))
      {
        int index = displayIndices[position];
        // S holds the prefix text and R holds the amount for the same slot number.
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        // The pair flag goes into T1CSchedulesDisplaySupp, not T1CSchedulesDisplay, at the same
        // slot number.
        T1Client.T1CSchedulesDisplaySupp.B[index] = field.IsExceptionalPrinting ? (byte) 1 : (byte) 0;
        ++position;
      }
    }

    /// <summary>
    /// Five of the 13 cells are byte flags mapped to 1M when the flag byte is 1 and to 2M
    /// otherwise. Those cells are therefore never zero, so the non-zero filter always keeps their
    /// records.
    /// </summary>
    private static void CalcSchedule6CalcFields(T12012Client T1Client)
    {
      // Example: Schedule6.B[1] = 0 gives 2M, and B[1] = 1 gives 1M.
      T1Client.T1CSchedules[73] = T1Client.Schedule6.B[1] == 1 ? 1M : 2M;
      T1Client.T1CSchedules[74] = T1Client.Schedule6.B[2] == 1 ? 1M : 2M;
      T1Client.T1CSchedules[75] = T1Client.Schedule6[1];
      T1Client.T1CSchedules[76] = T1Client.Schedule6[6];
      T1Client.T1CSchedules[77] = T1Client.Schedule6[3];
      T1Client.T1CSchedules[78] = T1Client.Schedule6[8];
      T1Client.T1CSchedules[79] = T1Client.Schedule6[9];
      T1Client.T1CSchedules[80] = T1Client.Schedule6[12];
      T1Client.T1CSchedules[81] = T1Client.Schedule6[18];
      T1Client.T1CSchedules[82] = T1Client.Schedule6[22];
      T1Client.T1CSchedules[83] = T1Client.Schedule6.B[3] == 1 ? 1M : 2M;
      T1Client.T1CSchedules[84] = T1Client.Schedule6.B[4] == 1 ? 1M : 2M;
      T1Client.T1CSchedules[85] = T1Client.Schedule6.B[5] == 1 ? 1M : 2M;
    }

    /// <summary>
    /// Records built from the flag cells (381, 382, 391, 392, 394) have IsDecimalZero = true, which
    /// sends their value to a separate R range when packed. The amount records have it false.
    /// </summary>
    private static void BuildSchedule6Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 381",
        Value = T1Client.T1CSchedules[73],
        IsDecimalZero = true
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 382",
        Value = T1Client.T1CSchedules[74],
        IsDecimalZero = true
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 383",
        Value = T1Client.T1CSchedules[75],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 384",
        Value = T1Client.T1CSchedules[76],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 385",
        Value = T1Client.T1CSchedules[77],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 386",
        Value = T1Client.T1CSchedules[78],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 387",
        Value = T1Client.T1CSchedules[79],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 388",
        Value = T1Client.T1CSchedules[80],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 389",
        Value = T1Client.T1CSchedules[81],
        IsDecimalZero = false
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 390",
        Value = T1Client.T1CSchedules[82],
        IsDecimalZero = false
      });
      // These records come after the eight amount records, so their slot moves down when amounts
      // are zero.
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 391",
        Value = T1Client.T1CSchedules[83],
        IsDecimalZero = true
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 392",
        Value = T1Client.T1CSchedules[84],
        IsDecimalZero = true
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 394",
        Value = T1Client.T1CSchedules[85],
        IsDecimalZero = true
      });
    }

    /// <summary>
    /// Packs the non-zero Schedule6 records into consecutive slots. The flag-derived records are
    /// always non-zero, so at least five slots are filled on every run.
    /// </summary>
    private static void CalcSchedule6Condensed(T12012Client T1Client)
    {
      CalcSchedule6CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule6Condensed(T1Client, condensedFields);
      int position = 0;
      // 15 slots for 13 records; the last slot is 118 rather than 92.
      int[] displayIndices = new int[15]
      {
        78,
        79,
        80,
        81,
        82,
        83,
        84,
        85,
        86,
        87,
        88,
        89,
        90,
        91,
        118
      };
      // Example: with every amount cell zero, only 381, 382, 391, 392 and 394 survive, and they
      // land in slots 78 to 82.
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        // B marks which R range holds this slot's value: 1 for the offset range, 0 for the direct
        // one.
        T1Client.T1CSchedulesDisplay.B[index] = field.IsDecimalZero ? (byte) 1 : (byte) 0;
        // IsDecimalZero values go to R[index + 100]. Example: " 391" in slot 80 stores its 1 or 2
        // in R[180], and R[80] is left unwritten.
        if (!field.IsDecimalZero)
          T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        else
          T1Client.T1CSchedulesDisplay.R[index + 100] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Fills four amount cells and two string cells. T1CSchedules slot 90 is not written; the
    /// strings go into S[0] and S[1] from PlaceXT1C, called with each Schedule7 flag byte compared
    /// to 1.
    /// </summary>
    private static void CalcSchedule7CalcFields(T12012Client T1Client)
    {
      T1Client.T1CSchedules[86] = T1Client.Schedule7[7];
      T1Client.T1CSchedules[87] = T1Client.Schedule7[11];
      T1Client.T1CSchedules[88] = T1Client.Schedule7[12];
      T1Client.T1CSchedules[89] = T1Client.Schedule7[16];
      // S[0] is taken from Schedule7.B[2] and S[1] from B[1], in that crossed order.
      T1Client.T1CSchedules.S[0] = PlaceXT1C(T1Client.Schedule7.B[2] == 1);
      T1Client.T1CSchedules[91] = T1Client.Schedule7[13];
      T1Client.T1CSchedules[92] = T1Client.Schedule7[15];
      T1Client.T1CSchedules.S[1] = PlaceXT1C(T1Client.Schedule7.B[1] == 1);
    }

    /// <summary>
    /// The " 259" and " 264" records carry their data in ValueString with Value fixed at 0M, so
    /// only their string can get them past the filter.
    /// </summary>
    private static void BuildSchedule7Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 240",
        Value = T1Client.T1CSchedules[86]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 245",
        Value = T1Client.T1CSchedules[87]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 246",
        Value = T1Client.T1CSchedules[88]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 247",
        Value = T1Client.T1CSchedules[89]
      });
      // Value is set to 0M so that the pack step treats this record only by its string.
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 259",
        Value = 0M,
        ValueString = T1Client.T1CSchedules.S[0]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 262",
        Value = T1Client.T1CSchedules[91]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 263",
        Value = T1Client.T1CSchedules[92]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 264",
        Value = 0M,
        ValueString = T1Client.T1CSchedules.S[1]
      });
    }

    /// <summary>
    /// Uses a different filter and storage layout from the other packers, because two records are
    /// text. It also sets T1Condensed.B[14] to record whether any Schedule7 row was kept.
    /// </summary>
    private static void CalcSchedule7Condensed(T12012Client T1Client)
    {
      CalcSchedule7CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule7Condensed(T1Client, condensedFields);
      int position = 0;
      int[] displayIndices = new int[8]
      {
        92,
        93,
        94,
        95,
        96,
        97,
        98,
        99
      };
      // A record is kept when its value is non-zero, or its ValueString is non-empty and not equal
      // to "0". ToList materialises the result so the count below and the loop see the same set.
      List<T1CondensedField> list = condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M || !string.IsNullOrEmpty(field.ValueString) && field.ValueString.CompareTo("0") != 0)).ToList<T1CondensedField>();
      // B[14] is 1 when at least one Schedule7 row is shown and 0 when none is; it is written on
      // every run, so a previous 1 is cleared.
      T1Client.T1Condensed.B[14] = list.Count > 0 ? (byte) 1 : (byte) 0;
      foreach (T1CondensedField t1CondensedField in list)
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = t1CondensedField.Prefix;
        // Branching on ValueString rather than Value separates the two text records from the
        // amount records, since the amount records never set a string.
        if (!string.IsNullOrEmpty(t1CondensedField.ValueString))
        {
          T1Client.T1CSchedulesDisplay.B[index] = (byte) 0;
          T1Client.T1CSchedulesDisplay.S[index + 100] = t1CondensedField.ValueString;
        }
        else
        {
          // Amount rows set B to 1 and store into R[index]. Text rows set B to 0 and store the
          // string in S[index + 100], keeping the prefix in S[index].
          T1Client.T1CSchedulesDisplay.B[index] = (byte) 1;
          T1Client.T1CSchedulesDisplay.R[index] = t1CondensedField.Value;
        }
        ++position;
      }
    }

    /// <summary>
    /// Of slots 94 and 127, the code fills exactly one from Schedule8 and zeroes the other, based
    /// on T1Info.B[11].
    /// </summary>
    private static void CalcSchedule8CalcFields(T12012Client T1Client)
    {
      // When T1Info.B[11] is 6, Schedule8[1] feeds " 371"; for any other value, Schedule8[14]
      // feeds " 372". Zeroing the unused slot makes the filter drop the other record, so stale
      // values from an earlier run cannot show.
      if (T1Client.T1Info.B[11] == 6)
      {
        T1Client.T1CSchedules[94] = T1Client.Schedule8[1];
        T1Client.T1CSchedules[127] = 0M;
      }
      else
      {
        T1Client.T1CSchedules[127] = T1Client.Schedule8[14];
        T1Client.T1CSchedules[94] = 0M;
      }
      // Slot 95 feeds " 373" and is copied whatever the T1Info.B[11] branch.
      T1Client.T1CSchedules[95] = T1Client.Schedule8[2];
    }

    /// <summary>
    /// Only " 372" is marked IsDecimalZero, so only it is stored in T1CSchedulesDisplaySupp when
    /// packed.
    /// </summary>
    private static void BuildSchedule8Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 371",
        Value = T1Client.T1CSchedules[94]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 372",
        Value = T1Client.T1CSchedules[127],
        IsDecimalZero = true
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 373",
        Value = T1Client.T1CSchedules[95]
      });
    }

    /// <summary>
    /// Packs the non-zero Schedule8 records. Because one of the first two records is always forced
    /// to zero, at most two records are kept on any run.
    /// </summary>
    private static void CalcSchedule8Condensed(T12012Client T1Client)
    {
      CalcSchedule8CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule8Condensed(T1Client, condensedFields);
      int position = 0;
      // Example: T1Info.B[11] = 4, Schedule8[14] = 2 and Schedule8[2] = 50 gives " 372" in slot
      // 100 and " 373" in slot 101.
      int[] displayIndices = new int[3]{ 100, 101, 499 };
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        // The supp byte is written for every kept row, 1 or 0, so it also resets a slot that held
        // " 372" on a previous run.
        T1Client.T1CSchedulesDisplaySupp.B[index] = field.IsDecimalZero ? (byte) 1 : (byte) 0;
        // " 372" goes to T1CSchedulesDisplaySupp.R and the others go to T1CSchedulesDisplay.R,
        // both at the same slot number.
        if (field.IsDecimalZero)
          T1Client.T1CSchedulesDisplaySupp.R[index] = field.Value;
        else
          T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Copies six Schedule9 cells into T1CSchedules[96..101], in the order the six records are
    /// built.
    /// </summary>
    private static void CalcSchedule9CalcFields(T12012Client T1Client)
    {
      T1Client.T1CSchedules[96] = T1Client.Schedule9[22];
      T1Client.T1CSchedules[97] = T1Client.Schedule9[23];
      T1Client.T1CSchedules[98] = T1Client.Schedule9[4];
      T1Client.T1CSchedules[99] = T1Client.Schedule9[5];
      T1Client.T1CSchedules[100] = T1Client.Schedule9[9];
      T1Client.T1CSchedules[101] = T1Client.Schedule9[18];
    }

    /// <summary>
    /// Six amount records with no flags, so only a non-zero Value decides whether each is shown.
    /// </summary>
    private static void BuildSchedule9Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 333",
        Value = T1Client.T1CSchedules[96]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 334",
        Value = T1Client.T1CSchedules[97]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 337",
        Value = T1Client.T1CSchedules[98]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 339",
        Value = T1Client.T1CSchedules[99]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 340",
        Value = T1Client.T1CSchedules[100]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 342",
        Value = T1Client.T1CSchedules[101]
      });
    }

    /// <summary>
    /// Packs the non-zero Schedule9 records into slots 102 to 107. There are exactly six slots for
    /// six records, so the nth kept record takes slot 101 + n.
    /// </summary>
    private static void CalcSchedule9Condensed(T12012Client T1Client)
    {
      CalcSchedule9CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule9Condensed(T1Client, condensedFields);
      int position = 0;
      int[] displayIndices = new int[6]{ 102, 103, 104, 105, 106, 107 };
      // Example: only slots 98 and 101 non-zero gives " 337" in slot 102 and " 342" in slot 103.
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Schedule10 cells 0, 13 and 2 go to T1CSchedules[102..104] in that order, which fixes the
    /// order " 377", " 379", " 380".
    /// </summary>
    private static void CalcSchedule10CalcFields(T12012Client T1Client)
    {
      T1Client.T1CSchedules[102] = T1Client.Schedule10[0];
      T1Client.T1CSchedules[103] = T1Client.Schedule10[13];
      T1Client.T1CSchedules[104] = T1Client.Schedule10[2];
    }

    private static void BuildSchedule10Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 377",
        Value = T1Client.T1CSchedules[102]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 379",
        Value = T1Client.T1CSchedules[103]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 380",
        Value = T1Client.T1CSchedules[104]
      });
    }

    /// <summary>
    /// Same pattern as Schedule9: the non-zero records fill slots 108 to 110 in build order, so one
    /// kept record always lands in 108.
    /// </summary>
    private static void CalcSchedule10Condensed(T12012Client T1Client)
    {
      CalcSchedule10CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule10Condensed(T1Client, condensedFields);
      int position = 0;
      int[] displayIndices = new int[3]{ 108, 109, 110 };
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Schedule11 cells 1, 12, 3 and 15 go to T1CSchedules[105..108] for the four Schedule11
    /// records.
    /// </summary>
    private static void CalcSchedule11CalcFields(T12012Client T1Client)
    {
      T1Client.T1CSchedules[105] = T1Client.Schedule11[1];
      T1Client.T1CSchedules[106] = T1Client.Schedule11[12];
      T1Client.T1CSchedules[107] = T1Client.Schedule11[3];
      T1Client.T1CSchedules[108] = T1Client.Schedule11[15];
    }

    private static void BuildSchedule11Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 320",
        Value = T1Client.T1CSchedules[105]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 321",
        Value = T1Client.T1CSchedules[106]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 322",
        Value = T1Client.T1CSchedules[107]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = " 327",
        Value = T1Client.T1CSchedules[108]
      });
    }

    /// <summary>
    /// Packs up to four non-zero Schedule11 records into slots 111 to 114, matching the record
    /// count.
    /// </summary>
    private static void CalcSchedule11Condensed(T12012Client T1Client)
    {
      CalcSchedule11CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule11Condensed(T1Client, condensedFields);
      int position = 0;
      int[] displayIndices = new int[4]{ 111, 112, 113, 114 };
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Schedule13 cells 6, 2 and 3 go to T1CSchedules[109..111]; the prefixes built from them are
    /// four characters with no leading space.
    /// </summary>
    private static void CalcSchedule13CalcFields(T12012Client T1Client)
    {
      T1Client.T1CSchedules[109] = T1Client.Schedule13[6];
      T1Client.T1CSchedules[110] = T1Client.Schedule13[2];
      T1Client.T1CSchedules[111] = T1Client.Schedule13[3];
    }

    /// <summary>
    /// Three amount records, shown only when non-zero.
    /// </summary>
    private static void BuildSchedule13Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "5478",
        Value = T1Client.T1CSchedules[109]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "5493",
        Value = T1Client.T1CSchedules[110]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "5494",
        Value = T1Client.T1CSchedules[111]
      });
    }

    /// <summary>
    /// Packs the non-zero Schedule13 records into slots 115 to 117 of T1CSchedulesDisplay.
    /// </summary>
    private static void CalcSchedule13Condensed(T12012Client T1Client)
    {
      CalcSchedule13CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildSchedule13Condensed(T1Client, condensedFields);
      int position = 0;
      int[] displayIndices = new int[3]{ 115, 116, 117 };
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
        T1Client.T1CSchedulesDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Copies eleven T691 cells into T1CFederalForms[17..27], the range read by the T691 builder.
    /// </summary>
    private static void CalcT691CalcFields(T12012Client T1Client)
    {
      T1Client.T1CFederalForms[17] = T1Client.T691[1];
      T1Client.T1CFederalForms[18] = T1Client.T691[3];
      T1Client.T1CFederalForms[19] = T1Client.T691[91];
      T1Client.T1CFederalForms[20] = T1Client.T691[8];
      T1Client.T1CFederalForms[21] = T1Client.T691[11];
      T1Client.T1CFederalForms[22] = T1Client.T691[13];
      T1Client.T1CFederalForms[23] = T1Client.T691[18];
      // Slot 24 takes T691[0] although it lies between cells 18 and 22; the " 6787" record reads
      // it from slot 24.
      T1Client.T1CFederalForms[24] = T1Client.T691[0];
      T1Client.T1CFederalForms[25] = T1Client.T691[22];
      T1Client.T1CFederalForms[26] = T1Client.T691[40];
      T1Client.T1CFederalForms[27] = T1Client.T691[141];
    }

    /// <summary>
    /// Builds 12 records for T1CFormsDisplay. The " 6790" record sets IsInternalUse and leaves
    /// Value unset.
    /// </summary>
    private static void BuildT691Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "5569",
        Value = T1Client.T1CFederalForms[17]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "5570",
        Value = T1Client.T1CFederalForms[18]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "5571",
        Value = T1Client.T1CFederalForms[19]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6782",
        Value = T1Client.T1CFederalForms[20]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6783",
        Value = T1Client.T1CFederalForms[21]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6784",
        Value = T1Client.T1CFederalForms[22]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6786",
        Value = T1Client.T1CFederalForms[23]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6787",
        Value = T1Client.T1CFederalForms[24]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6788",
        Value = T1Client.T1CFederalForms[25]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6789",
        Value = T1Client.T1CFederalForms[26]
      });
      // This record has no source cell; its IsInternalUse flag alone gets it past the filter in
      // the pack step.
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6790",
        IsInternalUse = true
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6791",
        Value = T1Client.T1CFederalForms[27]
      });
    }

    /// <summary>
    /// Packs T691 records into T1CFormsDisplay slots and marks the internal-use row in
    /// T1CFormsDisplayCalc. The internal-use record is always kept, so at least one row is written
    /// on every run.
    /// </summary>
    private static void CalcT691Condensed(T12012Client T1Client)
    {
      CalcT691CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildT691Condensed(T1Client, condensedFields);
      int position = 0;
      // Twelve slots for twelve records; the last is 117 rather than 27.
      int[] displayIndices = new int[12]
      {
        16,
        17,
        18,
        19,
        20,
        21,
        22,
        23,
        24,
        25,
        26,
        117
      };
      // The filter is lazy and is evaluated when the loop runs, after the ClearBytes call below.
      IEnumerable<T1CondensedField> list = condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M || field.IsInternalUse));
      // ClearBytes is called with the full slot list before the loop, so the bytes the loop writes
      // are not touched by it.
      T1Client.T1CFormsDisplayCalc.ClearBytes(displayIndices);
      foreach (T1CondensedField field in list)
      {
        int index = displayIndices[position];
        T1Client.T1CFormsDisplay.S[index] = field.Prefix;
        // Example: only 5569 and 5570 non-zero gives " 5569" at 16, " 5570" at 17 and " 6790" at
        // 18 with B[18] = 1.
        T1Client.T1CFormsDisplayCalc.B[index] = field.IsInternalUse ? (byte) 1 : (byte) 0;
        // The internal-use row writes only its prefix and flag; R at its slot is not written here.
        if (!field.IsInternalUse)
          T1Client.T1CFormsDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Copies four T778 cells into T1CFederalForms[28..31] for the four T778 records.
    /// </summary>
    private static void CalcT778CalcFields(T12012Client T1Client)
    {
      T1Client.T1CFederalForms[28] = T1Client.T778[17];
      T1Client.T1CFederalForms[29] = T1Client.T778[86];
      T1Client.T1CFederalForms[30] = T1Client.T778[57];
      T1Client.T1CFederalForms[31] = T1Client.T778[76];
    }

    private static void BuildT778Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
    {
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6795",
        Value = T1Client.T1CFederalForms[28]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6796",
        Value = T1Client.T1CFederalForms[29]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6798",
        Value = T1Client.T1CFederalForms[30]
      });
      condensedFields.Add(new T1CondensedField()
      {
        Prefix = "6801",
        Value = T1Client.T1CFederalForms[31]
      });
    }

    /// <summary>
    /// Packs up to four non-zero T778 records into T1CFormsDisplay slots 27 to 30, in build order.
    /// </summary>
    private static void CalcT778Condensed(T12012Client T1Client)
    {
      CalcT778CalcFields(T1Client);
      List<T1CondensedField> condensedFields = new List<T1CondensedField>();
      BuildT778Condensed(T1Client, condensedFields);
      int position = 0;
      int[] displayIndices = new int[4]{ 27, 28, 29, 30 };
      foreach (T1CondensedField field in condensedFields.Where<T1CondensedField>((Func<T1CondensedField, bool>) (field => field.Value != 0M)))
      {
        int index = displayIndices[position];
        T1Client.T1CFormsDisplay.S[index] = field.Prefix;
        T1Client.T1CFormsDisplay.R[index] = field.Value;
        ++position;
      }
    }

    /// <summary>
    /// Copies five T936 cells into T1CFederalForms: one into slot 84 and four into slots 32 to 35.
    /// </summary>
    private static void CalcT936CalcFields(T12012Client T1Client)
    {
      // Slot 84 sits apart from the 32–35 block that the other four cells fill.
      T1Client.T1CFederalForms[84] = T1Client.T936[70];
      T1Client.T1CFederalForms[32] = T1Client.T936[74];
      T1Client.T1CFederalForms[33] = T1Client.T936[10];
      T1Client.T1CFederalForms[34] = T1Client.T936[28];
      T1Client.T1CFederalForms[35] = T1Client.T936[29];
    }
  }
}
