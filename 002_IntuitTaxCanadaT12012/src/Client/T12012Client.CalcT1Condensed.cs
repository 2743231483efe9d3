/*
 * Builds the condensed return for one client: it fills T1Condensed, T1CForms, T1CSchedules and the
 * condensed display containers from data the client already holds. It starts by clearing the
 * display containers and copying a first group of T1 and T1Info slots into T1Condensed. It then
 * runs 24 per-form condensed calculations in a fixed order. Next it branches on the province code
 * held in T1.B[6] to copy that province's form values and to build the provincial display lists.
 * It ends by copying a second group of T1 slots that every province gets. All state passes through
 * the client object, so its T1 and provincial data must be current before the call.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Province;
using ProFileTL.Client;
using System;
using System.Collections.Generic;

namespace Intuit.Tax.Canada.T12012.Client
{
  public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
  {
    /// <summary>
    /// Static entry point that works only through the client passed in. The parameter is named
    /// T1Client, the same as the base type, so inside this body every "T1Client." refers to this
    /// instance and not to the type. Slot numbers always match between source and target in the
    /// plain copies (T1[n] goes to T1Condensed[n]); the exceptions are the T1Info copies and the
    /// provincial mappings inside the switch.
    /// </summary>
    public static void CalcT1Condensed(T12012Client T1Client)
    {
      // Clears all six display containers before anything is written, so a rerun does not keep
      // display entries from a previous pass. The provincial cases clear three of them again
      // further down.
      T1Client.T1CSchedulesDisplay.Clear();
      T1Client.T1CFormsDisplay.Clear();
      T1Client.T1CProvFormsDisplay.Clear();
      T1Client.T1CProvFormsDisplayCalc.Clear();
      T1Client.T1CProvFormsDisplaySupp.Clear();
      T1Client.T1CSchedulesDisplaySupp.Clear();
      // Byte slot 38 of T1Condensed is reset to 0 on every run, before any copying. No later line
      // in this method sets it again.
      T1Client.T1Condensed.B[38] = (byte) 0;
      // Start of the first block of straight copies from T1 into T1Condensed, split across the
      // string (S), byte (B) and indexed value stores. The statements are independent, so their
      // order does not matter. A slot left out here keeps whatever value T1Condensed already held.
      T1Client.T1Condensed.S[8] = T1Client.T1.S[8];
      T1Client.T1Condensed.S[1] = T1Client.T1.S[1];
      T1Client.T1Condensed.S[2] = T1Client.T1.S[2];
      T1Client.T1Condensed.S[3] = T1Client.T1.S[3];
      T1Client.T1Condensed.S[4] = T1Client.T1.S[4];
      T1Client.T1Condensed.S[14] = T1Client.T1.S[14];
      T1Client.T1Condensed.S[15] = T1Client.T1.S[15];
      T1Client.T1Condensed.S[5] = T1Client.T1.S[5];
      T1Client.T1Condensed.S[6] = T1Client.T1.S[6];
      // The only copy through the SF store. It moves slot 7 separately from the S[7] copy on the
      // next line, so both stores must be kept in step if either one changes.
      T1Client.T1Condensed.SF[7] = T1Client.T1.SF[7];
      T1Client.T1Condensed.S[7] = T1Client.T1.S[7];
      T1Client.T1Condensed.S[18] = T1Client.T1.S[18];
      T1Client.T1Condensed.B[6] = T1Client.T1.B[6];
      T1Client.T1Condensed.S[32] = T1Client.T1.S[32];
      T1Client.T1Condensed.S[9] = T1Client.T1.S[9];
      // From here the default indexer is used, which is the store that the schedule and form calls
      // below read and write by number.
      T1Client.T1Condensed[1] = T1Client.T1[1];
      T1Client.T1Condensed[2] = T1Client.T1[2];
      // Unlike the surrounding lines, these two read from T1Info and not from T1, and they land in
      // different slot numbers: T1Info[19] goes to T1Condensed[449] and T1Info.B[54] goes to
      // B[44].
      T1Client.T1Condensed[449] = T1Client.T1Info[19];
      T1Client.T1Condensed.B[44] = T1Client.T1Info.B[54];
      T1Client.T1Condensed.S[10] = T1Client.T1.S[10];
      T1Client.T1Condensed[5] = T1Client.T1[5];
      T1Client.T1Condensed.B[1] = T1Client.T1.B[1];
      T1Client.T1Condensed.B[3] = T1Client.T1.B[3];
      T1Client.T1Condensed.S[11] = T1Client.T1.S[11];
      T1Client.T1Condensed.S[12] = T1Client.T1.S[12];
      T1Client.T1Condensed[11] = T1Client.T1[11];
      T1Client.T1Condensed[12] = T1Client.T1[12];
      T1Client.T1Condensed[13] = T1Client.T1[13];
      T1Client.T1Condensed.B[4] = T1Client.T1.B[4];
      T1Client.T1Condensed[6] = T1Client.T1[6];
      T1Client.T1Condensed.B[10] = T1Client.T1.B[10];
      T1Client.T1Condensed.B[9] = T1Client.T1.B[9];
      T1Client.T1Condensed.B[13] = T1Client.T1.B[13];
      T1Client.T1Condensed.B[2] = T1Client.T1.B[2];
      T1Client.T1Condensed.B[5] = T1Client.T1.B[5];
      T1Client.T1Condensed.B[7] = T1Client.T1.B[7];
      T1Client.T1Condensed[3] = T1Client.T1[3];
      T1Client.T1Condensed[20] = T1Client.T1[20];
      T1Client.T1Condensed[21] = T1Client.T1[21];
      T1Client.T1Condensed[22] = T1Client.T1[22];
      T1Client.T1Condensed[23] = T1Client.T1[23];
      T1Client.T1Condensed[24] = T1Client.T1[24];
      T1Client.T1Condensed[25] = T1Client.T1[25];
      // The index here is the constant TPF1YStringLengthMax used as a slot number. Whatever slot
      // that constant names is copied both ways, so changing the constant moves this copy.
      T1Client.T1Condensed[TPF1YStringLengthMax] = T1Client.T1[TPF1YStringLengthMax];
      T1Client.T1Condensed[52] = T1Client.T1[52];
      T1Client.T1Condensed[19] = T1Client.T1[19];
      T1Client.T1Condensed[7] = T1Client.T1[7];
      T1Client.T1Condensed[27] = T1Client.T1[27];
      T1Client.T1Condensed[28] = T1Client.T1[28];
      T1Client.T1Condensed[18] = T1Client.T1[18];
      T1Client.T1Condensed[29] = T1Client.T1[29];
      T1Client.T1Condensed[30] = T1Client.T1[30];
      // Slot numbers in this block are not in ascending order (363 sits among the 20s and 30s). To
      // check whether a slot is copied, search the whole block rather than relying on position.
      T1Client.T1Condensed[363] = T1Client.T1[363];
      T1Client.T1Condensed[52] = T1Client.T1[52];
      T1Client.T1Condensed[31] = T1Client.T1[31];
      T1Client.T1Condensed[32] = T1Client.T1[32];
      T1Client.T1Condensed[33] = T1Client.T1[33];
      T1Client.T1Condensed[34] = T1Client.T1[34];
      T1Client.T1Condensed[35] = T1Client.T1[35];
      T1Client.T1Condensed[36] = T1Client.T1[36];
      T1Client.T1Condensed[37] = T1Client.T1[37];
      T1Client.T1Condensed[38] = T1Client.T1[38];
      T1Client.T1Condensed[39] = T1Client.T1[39];
      T1Client.T1Condensed[40] = T1Client.T1[40];
      T1Client.T1Condensed[41] = T1Client.T1[41];
      T1Client.T1Condensed[42] = T1Client.T1[42];
      // A string slot in the middle of the numeric run. Only S[21] is copied at this point; the
      // other S slots are handled in the first and last blocks.
      T1Client.T1Condensed.S[21] = T1Client.T1.S[21];
      T1Client.T1Condensed[43] = T1Client.T1[43];
      T1Client.T1Condensed[44] = T1Client.T1[44];
      T1Client.T1Condensed[45] = T1Client.T1[45];
      T1Client.T1Condensed[46] = T1Client.T1[46];
      T1Client.T1Condensed[47] = T1Client.T1[47];
      T1Client.T1Condensed[48] = T1Client.T1[48];
      T1Client.T1Condensed[49] = T1Client.T1[49];
      T1Client.T1Condensed[51] = T1Client.T1[51];
      T1Client.T1Condensed[102] = T1Client.T1[102];
      T1Client.T1Condensed[103] = T1Client.T1[103];
      T1Client.T1Condensed[104] = T1Client.T1[104];
      T1Client.T1Condensed[105] = T1Client.T1[105];
      // Slots 137, 135, 136, 134 and 121 are interleaved with the 100-series copies, so the full
      // set copied in this stretch is 102–137 minus 117, 118 and 132.
      T1Client.T1Condensed[137] = T1Client.T1[137];
      T1Client.T1Condensed[106] = T1Client.T1[106];
      T1Client.T1Condensed[135] = T1Client.T1[135];
      T1Client.T1Condensed[107] = T1Client.T1[107];
      T1Client.T1Condensed[108] = T1Client.T1[108];
      T1Client.T1Condensed[109] = T1Client.T1[109];
      T1Client.T1Condensed[110] = T1Client.T1[110];
      T1Client.T1Condensed[111] = T1Client.T1[111];
      // Slot 4 is copied here, apart from the other low slots near the top. It still runs before
      // every form calculation below.
      T1Client.T1Condensed[4] = T1Client.T1[4];
      T1Client.T1Condensed[112] = T1Client.T1[112];
      T1Client.T1Condensed[113] = T1Client.T1[113];
      T1Client.T1Condensed[121] = T1Client.T1[121];
      T1Client.T1Condensed[114] = T1Client.T1[114];
      T1Client.T1Condensed[115] = T1Client.T1[115];
      T1Client.T1Condensed[136] = T1Client.T1[136];
      T1Client.T1Condensed[116] = T1Client.T1[116];
      T1Client.T1Condensed[119] = T1Client.T1[119];
      T1Client.T1Condensed[120] = T1Client.T1[120];
      T1Client.T1Condensed[134] = T1Client.T1[134];
      T1Client.T1Condensed[122] = T1Client.T1[122];
      T1Client.T1Condensed[123] = T1Client.T1[123];
      T1Client.T1Condensed[124] = T1Client.T1[124];
      T1Client.T1Condensed[125] = T1Client.T1[125];
      T1Client.T1Condensed[126] = T1Client.T1[126];
      T1Client.T1Condensed[127] = T1Client.T1[127];
      T1Client.T1Condensed[128] = T1Client.T1[128];
      T1Client.T1Condensed[129] = T1Client.T1[129];
      T1Client.T1Condensed[130] = T1Client.T1[130];
      T1Client.T1Condensed[131] = T1Client.T1[131];
      T1Client.T1Condensed[133] = T1Client.T1[133];
      // Last copies before the form calculations. Any of those calls that reads T1Condensed sees
      // the values set above, but not those from the block after the switch.
      T1Client.T1Condensed[331] = T1Client.T1[331];
      T1Client.T1Condensed[335] = T1Client.T1[335];
      //form calcs
      CalcSchedule1Condensed(T1Client);
      // The schedule and form calculations run in this order, starting with Schedule 1 on the line
      // above. Each one receives the same client, so one call can read what an earlier call wrote.
      // Reordering them can change results if such a dependency exists.
      CalcSchedule2Condensed(T1Client);
      CalcSchedule3Condensed(T1Client);
      CalcSchedule6Condensed(T1Client);
      CalcSchedule7Condensed(T1Client);
      CalcSchedule8Condensed(T1Client);
      CalcSchedule9Condensed(T1Client);
      CalcSchedule10Condensed(T1Client);
      CalcSchedule11Condensed(T1Client);
      CalcSchedule13Condensed(T1Client);
      // The second group of ten calls covers the T-numbered forms, still before any
      // province-specific work.
      CalcT691Condensed(T1Client);
      CalcT778Condensed(T1Client);
      CalcT936Condensed(T1Client);
      CalcT1170Condensed(T1Client);
      CalcT1206Condensed(T1Client);
      CalcT1212Condensed(T1Client);
      CalcT2017Condensed(T1Client);
      CalcT2209Condensed(T1Client);
      CalcT2222Condensed(T1Client);
      CalcT5004Condensed(T1Client);
      // The last four calls handle the RC-numbered forms. They finish before the province switch,
      // so the provincial mappings can overwrite anything these calls put in T1CForms or
      // T1CSchedules.
      CalcRC267Condensed(T1Client);
      CalcRC268Condensed(T1Client);
      CalcRC269Condensed(T1Client);
      CalcRC359Condensed(T1Client);

      // The province comes from byte slot 6 of T1, which was copied into T1Condensed.B[6] above.
      // The raw byte is cast straight to T1Province, so a value of 0 maps to whichever member has
      // value 0.
      T1Province prov = (T1Province) T1Client.T1.B[6];
      // The switch has no default branch. A province value not listed here skips all provincial
      // work, leaves T1CForms and T1CSchedules as the form calls left them, and goes straight to
      // the final copy block.
      switch (prov)
      {
        // BC follows the full pattern: clear the province-owned slots, run the shared provincial
        // calculation, copy BC-specific values into T1CForms, then build and display the Schedule
        // 2, Schedule 11, 428 and 479 lists in that order.
        case T1Province.BC:
          // Real slots 112–120 of T1CSchedules are cleared before CalcT1CondensedProvincial runs.
          // Any of them that neither that call nor this case writes stays zero instead of keeping
          // a stale value.
          T1Client.T1CSchedules.ClearReals(new int[] { 112, 113, 114, 115, 116, 117, 118, 119, 120 });
          // The whole of T1CForms is emptied here. Only BC, SK, MB, ON and AB do this; the other
          // cases write into T1CForms without clearing it first.
          T1Client.T1CForms.Clear();
          // Real and string slots 400–408 of T1CSchedulesDisplay are reset after the form calls
          // above. Anything those calls left in these slots is therefore dropped before the
          // provincial lists are shown.
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          // These three containers were already cleared at the top of the method. They are cleared
          // again after the form calls, so the provincial display starts empty even if a form call
          // wrote to them.
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          // Byte slots 35, 36 and 37 of T1Condensed are cleared for every listed province, QC
          // included.
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          // The shared provincial step takes the BC Schedule 2, Schedule 11 and 428 non-refundable
          // credit objects. It runs before the BC copies below, so those copies win over anything
          // it writes to the same T1CForms slots.
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.BCS2, T1Client.BCS11, T1Client.BC428NRTC);
          // BC values from the 428 credit form, 428 and 479 are mapped into T1CForms by fixed slot
          // numbers. The target and source numbers are unrelated, so each pair must be checked on
          // its own.
          T1Client.T1CForms[31] = T1Client.BC428NRTC[52];
          T1Client.T1CForms[54] = T1Client.BC428[79];
          T1Client.T1CForms[55] = T1Client.BC428[85];
          T1Client.T1CForms[56] = T1Client.BC428[86];
          T1Client.T1CForms[72] = T1Client.BC428[34];
          T1Client.T1CForms[73] = T1Client.BC428[40];
          T1Client.T1CForms[74] = T1Client.BC428[43];
          T1Client.T1CForms[75] = T1Client.BC428[46];
          T1Client.T1CForms[121] = T1Client.BC428[90];
          T1Client.T1CForms[133] = T1Client.BC479[39];
          T1Client.T1CForms[134] = T1Client.BC479[42];
          T1Client.T1CForms[135] = T1Client.BC479[15];
          T1Client.T1CForms[136] = T1Client.BC479[44];
          T1Client.T1CForms[138] = T1Client.BC479[83];
          T1Client.T1CForms[139] = T1Client.BC479[84];
          T1Client.T1CForms[247] = T1Client.BC479[86];
          T1Client.T1CForms[248] = T1Client.BC479[89];
          // T1CForms.S[0] holds the result of PlaceXT1C for whether byte 1 of BC479 equals 1. Any
          // other byte value, including 0, passes false.
          T1Client.T1CForms.S[0] = T12012Client.PlaceXT1C(T1Client.BC479.B[1] == (byte) 1);

          // Each display list is a new, empty list that is filled by a Build method and then
          // handed to the matching display calculation. The lists are not reused between sections.
          List<T1CondensedField> provSchedule2 = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2);

          // Same build-then-display sequence for Schedule 11, run after Schedule 2.
          List<T1CondensedField> provSchedule11 = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11);

          // The 428 list is seeded with one field before BuildProv428 receives it, so that field
          // comes first in the list. Its Value is read from T1CForms[8] at this moment, after the
          // BC copies above. IsZeroBlankDisplay is set to true on it.
          List<T1CondensedField> prov428 = new List<T1CondensedField>();
          prov428.Add(new T1CondensedField()
          {
            Prefix = "5609",
            Value = T1Client.T1CForms[8],
            IsZeroBlankDisplay = true
          });
          // BuildProv428 receives the seeded list, not an empty one. The display call then treats
          // the list as 428 content through cpfForm428.
          BuildProv428(T1Client, prov428);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428);


          // Form 479 gets an unseeded list and the cpfForm479 display target.
          List<T1CondensedField> prov479 = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479);

          break;

        // SK follows the same clear-calculate-copy-display pattern as BC, using the SK objects,
        // and also writes two T1CSchedules slots.
        case T1Province.SK:
          T1Client.T1CSchedules.ClearReals(new int[] { 112, 113, 114, 115, 116, 117, 118, 119, 120 });
          T1Client.T1CForms.Clear();
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.SKS2, T1Client.SKS11, T1Client.SK428NRTC);
          // T1CSchedules slots 113 and 115 are set from SKS2 after CalcT1CondensedProvincial, so
          // these values replace anything that call wrote there.
          T1Client.T1CSchedules[113] = T1Client.SKS2[9];
          T1Client.T1CSchedules[115] = T1Client.SKS2[10];
          T1Client.T1CForms[72] = T1Client.SK428[39];
          T1Client.T1CForms[73] = T1Client.SK428[45];
          T1Client.T1CForms[74] = T1Client.SK428[48];
          T1Client.T1CForms[75] = T1Client.SK428[51];
          T1Client.T1CForms[106] = T1Client.SK428[2];
          T1Client.T1CForms[107] = T1Client.SK428[116];
          T1Client.T1CForms[108] = T1Client.SK428[117];
          T1Client.T1CForms[109] = T1Client.SK428[168];
          T1Client.T1CForms[110] = T1Client.SK428[173];
          T1Client.T1CForms[111] = T1Client.SK428[174];
          T1Client.T1CForms[112] = T1Client.SK428[175];
          T1Client.T1CForms[113] = T1Client.SK428[55];
          // Two of the SK mappings read from the 428 non-refundable credit object; the rest in
          // this run come from SK428 itself.
          T1Client.T1CForms[114] = T1Client.SK428NRTC[12];
          T1Client.T1CForms[240] = T1Client.SK428NRTC[65];
          T1Client.T1CForms[241] = T1Client.SK428[177];
          T1Client.T1CForms[117] = T1Client.SK428[31];
          // Slots 122–130 are set to zero explicitly for SK, so they hold zero whatever the
          // provincial step wrote to them.
          T1Client.T1CForms[122] = Decimal.Zero;
          T1Client.T1CForms[123] = Decimal.Zero;
          T1Client.T1CForms[124] = Decimal.Zero;
          T1Client.T1CForms[125] = Decimal.Zero;
          T1Client.T1CForms[126] = Decimal.Zero;
          T1Client.T1CForms[127] = Decimal.Zero;
          T1Client.T1CForms[128] = Decimal.Zero;
          T1Client.T1CForms[129] = Decimal.Zero;
          T1Client.T1CForms[130] = Decimal.Zero;
          // The last two SK mappings come from SK479.
          T1Client.T1CForms[131] = T1Client.SK479[50];
          T1Client.T1CForms[132] = T1Client.SK479[22];

          List<T1CondensedField> provSchedule2SK = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2SK);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2SK);

          List<T1CondensedField> provSchedule11SK = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11SK);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11SK);

          List<T1CondensedField> prov428SK = new List<T1CondensedField>();
          // The SK 428 seed uses prefix "5607" and reads T1CForms[6]. Each province supplies its
          // own prefix string and source slot for this seed.
          prov428SK.Add(new T1CondensedField()
          {
            Prefix = "5607",
            Value = T1Client.T1CForms[6],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428SK);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428SK);


          List<T1CondensedField> prov479SK = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479SK);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479SK);

          break;
        // MB follows the clearing pattern of BC and SK, then maps MB428, MB428NRTC and MB479
        // values into T1CForms.
        case T1Province.MB:
          T1Client.T1CSchedules.ClearReals(new int[] { 112, 113, 114, 115, 116, 117, 118, 119, 120 });
          T1Client.T1CForms.Clear();
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.MBS2, T1Client.MBS11, T1Client.MB428NRTC);
          T1Client.T1CForms[72] = T1Client.MB428[60];
          T1Client.T1CForms[73] = T1Client.MB428[65];
          T1Client.T1CForms[74] = T1Client.MB428[68];
          T1Client.T1CForms[75] = T1Client.MB428[71];
          // The MB target slots are not filled in ascending order (69 before 57). Each line is
          // independent, so the order has no effect.
          T1Client.T1CForms[69] = T1Client.MB428[94];
          T1Client.T1CForms[57] = T1Client.MB428[78];
          T1Client.T1CForms[58] = T1Client.MB428[79];
          T1Client.T1CForms[59] = T1Client.MB428[80];
          T1Client.T1CForms[60] = T1Client.MB428[82];
          T1Client.T1CForms[61] = T1Client.MB428[84];
          T1Client.T1CForms[62] = T1Client.MB428[100];
          T1Client.T1CForms[63] = T1Client.MB428[108];
          T1Client.T1CForms[64] = T1Client.MB428[59];
          T1Client.T1CForms[65] = T1Client.MB428[122];
          T1Client.T1CForms[66] = T1Client.MB428[168];
          // Slots 32 and 70 come from the MB 428 credit object, not from MB428.
          T1Client.T1CForms[32] = T1Client.MB428NRTC[52];
          T1Client.T1CForms[70] = T1Client.MB428NRTC[60];
          // For MB the flag passed to PlaceXT1C is whether MB479.S[1] holds any text. Both null
          // and an empty string give false.
          T1Client.T1CForms.S[0] = T12012Client.PlaceXT1C(!string.IsNullOrEmpty(T1Client.MB479.S[1]));
          // Slots 141–163 take MB479 values one to one in target order. The source slots rise
          // mostly in step, with 93 appearing between 36 and 39. Slot 246 is set separately at the
          // end.
          T1Client.T1CForms[141] = T1Client.MB479[9];
          T1Client.T1CForms[142] = T1Client.MB479[11];
          T1Client.T1CForms[143] = T1Client.MB479[13];
          T1Client.T1CForms[144] = T1Client.MB479[15];
          T1Client.T1CForms[145] = T1Client.MB479[18];
          T1Client.T1CForms[146] = T1Client.MB479[21];
          T1Client.T1CForms[147] = T1Client.MB479[23];
          T1Client.T1CForms[148] = T1Client.MB479[24];
          T1Client.T1CForms[149] = T1Client.MB479[25];
          T1Client.T1CForms[150] = T1Client.MB479[33];
          T1Client.T1CForms[151] = T1Client.MB479[34];
          T1Client.T1CForms[152] = T1Client.MB479[36];
          T1Client.T1CForms[153] = T1Client.MB479[93];
          T1Client.T1CForms[154] = T1Client.MB479[39];
          T1Client.T1CForms[155] = T1Client.MB479[50];
          T1Client.T1CForms[156] = T1Client.MB479[84];
          T1Client.T1CForms[157] = T1Client.MB479[86];
          T1Client.T1CForms[158] = T1Client.MB479[88];
          T1Client.T1CForms[159] = T1Client.MB479[89];
          T1Client.T1CForms[160] = T1Client.MB479[92];
          T1Client.T1CForms[161] = T1Client.MB479[52];
          T1Client.T1CForms[162] = T1Client.MB479[54];
          T1Client.T1CForms[163] = T1Client.MB479[59];
          T1Client.T1CForms[246] = T1Client.MB479[95];

          List<T1CondensedField> provSchedule2MB = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2MB);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2MB);

          List<T1CondensedField> provSchedule11MB = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11MB);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11MB);

          List<T1CondensedField> prov428MB = new List<T1CondensedField>();
          // The MB 428 seed uses prefix "5606" and reads T1CForms[203], which is one of the slots
          // filled by the MB copies above.
          prov428MB.Add(new T1CondensedField()
          {
            Prefix = "5606",
            Value = T1Client.T1CForms[203],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428MB);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428MB);


          List<T1CondensedField> prov479MB = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479MB);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479MB);
          break;


        // QC only resets the display containers and byte slots 35–37. It runs no provincial
        // calculation, builds no display lists, and leaves T1CForms and T1CSchedules as the form
        // calls left them.
        case T1Province.QC:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          break;

        // ON clears like BC, then maps ON428, ON479, ONBEN and ONEnergyCredit values. It is the
        // only case that builds a fifth display list.
        case T1Province.ON:
          T1Client.T1CSchedules.ClearReals(new int[] { 112, 113, 114, 115, 116, 117, 118, 119, 120 });
          T1Client.T1CForms.Clear();
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.ONS2, T1Client.ONS11, T1Client.ON428NRTC);
          // Slot 67 and slots 72–75 come from ON428. Slot 97 is taken from ON428 and slots 98–99
          // are forced to zero.
          T1Client.T1CForms[67] = T1Client.ON428[68];
          T1Client.T1CForms[72] = T1Client.ON428[34];
          T1Client.T1CForms[73] = T1Client.ON428[40];
          T1Client.T1CForms[74] = T1Client.ON428[43];
          T1Client.T1CForms[75] = T1Client.ON428[46];
          T1Client.T1CForms[97] = T1Client.ON428[65];
          T1Client.T1CForms[98] = Decimal.Zero;
          T1Client.T1CForms[99] = Decimal.Zero;
          // ON479 values fill slots 169–175, with the source slots in no particular order.
          T1Client.T1CForms[169] = T1Client.ON479[53];
          T1Client.T1CForms[170] = T1Client.ON479[110];
          T1Client.T1CForms[171] = T1Client.ON479[25];
          T1Client.T1CForms[172] = T1Client.ON479[41];
          T1Client.T1CForms[173] = T1Client.ON479[4];
          T1Client.T1CForms[174] = T1Client.ON479[55];
          T1Client.T1CForms[175] = T1Client.ON479[50];
          // Slot 176 is a 1-or-2 code: it is 1 when ON479.B[3] equals 1, and 2 otherwise. For
          // example, B[3]=1 gives 1, while B[3]=0 or B[3]=2 gives 2.
          T1Client.T1CForms[176] = T1Client.ON479.B[3] == (byte) 1 ? Decimal.One : 2m;
          // The ON479 string in S[3] is copied as is into T1CForms.S[6]. There is no PlaceXT1C
          // conversion here.
          T1Client.T1CForms.S[6] = T1Client.ON479.S[3];
          T1Client.T1CForms[245] = T1Client.ON479[119];
          T1Client.T1CForms[195] = T1Client.ON479[6];
          T1Client.T1CForms[196] = T1Client.ON479[8];
          // Four more string slots take PlaceXT1C results from byte flags on ON479, ONBEN and
          // ONEnergyCredit. Each flag is true only when its byte equals 1.
          T1Client.T1CForms.S[1] = T12012Client.PlaceXT1C(T1Client.ON479.B[5] == (byte) 1);
          T1Client.T1CForms.S[2] = T12012Client.PlaceXT1C(T1Client.ONBEN.B[1] == (byte) 1);
          T1Client.T1CForms.S[3] = T12012Client.PlaceXT1C(T1Client.ONEnergyCredit.B[2] == (byte) 1);
          T1Client.T1CForms.S[4] = T12012Client.PlaceXT1C(T1Client.ONEnergyCredit.B[1] == (byte) 1);
          T1Client.T1CForms.S[7] = T12012Client.PlaceXT1C(T1Client.ON479.B[0] == (byte) 1);
          // Two ONBEN values go into slots 201 and 202, which are used only in the ON case.
          T1Client.T1CForms[201] = T1Client.ONBEN[3];
          T1Client.T1CForms[202] = T1Client.ONBEN[4];
          // T1 slots 360–362 are copied into T1Condensed only for ON, so other provinces keep
          // whatever those slots already held.
          T1Client.T1Condensed[360] = T1Client.T1[360];
          T1Client.T1Condensed[361] = T1Client.T1[361];
          T1Client.T1Condensed[362] = T1Client.T1[362];

          List<T1CondensedField> provSchedule2ON = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2ON);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2ON);

          List<T1CondensedField> provSchedule11ON = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11ON);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11ON);

          List<T1CondensedField> prov428ON = new List<T1CondensedField>();
          prov428ON.Add(new T1CondensedField()
          {
            Prefix = "5605",
            Value = T1Client.T1CForms[5],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428ON);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428ON);


          List<T1CondensedField> prov479ON = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479ON);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479ON);

          // ON is the only province with an extra display section. BuildProvONBEN fills a separate
          // list shown through cpfOnBen, after the 479 list.
          List<T1CondensedField> provONBEN = new List<T1CondensedField>();
          BuildProvONBEN(T1Client, provONBEN);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfOnBen, provONBEN);
          break;

        // NB resets the display containers and bytes like the other cases, but it does not clear
        // T1CSchedules 112–120 or T1CForms. Slots that NB does not write keep the values the form
        // calls left.
        case T1Province.NB:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.NBS2, T1Client.NBS11, T1Client.NB428NRTC);
          T1Client.T1CForms[72] = T1Client.NB428[34];
          T1Client.T1CForms[73] = T1Client.NB428[40];
          T1Client.T1CForms[74] = T1Client.NB428[43];
          T1Client.T1CForms[75] = T1Client.NB428[46];
          // Besides the common slots 72–75, NB fills slots 76–81 from NB428.
          T1Client.T1CForms[76] = T1Client.NB428[19];
          T1Client.T1CForms[77] = T1Client.NB428[57];
          T1Client.T1CForms[78] = T1Client.NB428[59];
          T1Client.T1CForms[79] = T1Client.NB428[60];
          T1Client.T1CForms[80] = T1Client.NB428[61];
          T1Client.T1CForms[81] = T1Client.NB428[22];

          List<T1CondensedField> provSchedule2NB = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2NB);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2NB);

          List<T1CondensedField> provSchedule11NB = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11NB);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11NB);

          List<T1CondensedField> prov428NB = new List<T1CondensedField>();
          // The NB 428 seed uses prefix "5603" and source slot 4.
          prov428NB.Add(new T1CondensedField()
          {
            Prefix = "5603",
            Value = T1Client.T1CForms[4],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428NB);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428NB);


          List<T1CondensedField> prov479NB = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479NB);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479NB);

          break;
        // NS, like NB, skips clearing T1CForms and T1CSchedules and writes its slots straight over
        // what the form calls left.
        case T1Province.NS:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.NSS2, T1Client.NSS11, T1Client.NS428NRTC);
          T1Client.T1CForms[68] = T1Client.NS428[62];
          T1Client.T1CForms[72] = T1Client.NS428[34];
          T1Client.T1CForms[73] = T1Client.NS428[40];
          T1Client.T1CForms[74] = T1Client.NS428[43];
          T1Client.T1CForms[75] = T1Client.NS428[46];
          T1Client.T1CForms[89] = T1Client.NS428[59];
          T1Client.T1CForms[90] = T1Client.NS428[60];
          T1Client.T1CForms[91] = T1Client.NS428[61];
          T1Client.T1CForms[92] = T1Client.NS428[119];
          T1Client.T1CForms[93] = T1Client.NS428[137];
          T1Client.T1CForms[95] = T1Client.NS428[123];
          // Slot 116 comes from the NS 428 credit object. PE writes the same target slot from its
          // own credit object.
          T1Client.T1CForms[116] = T1Client.NS428NRTC[48];
          // T1CForms.S[5] holds PlaceXT1C of whether NS428.B[2] equals 1.
          T1Client.T1CForms.S[5] = T12012Client.PlaceXT1C(T1Client.NS428.B[2] == (byte) 1);
          T1Client.T1CForms[119] = T1Client.NS428[168];

          List<T1CondensedField> provSchedule2NS = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2NS);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2NS);

          List<T1CondensedField> provSchedule11NS = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11NS);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11NS);

          List<T1CondensedField> prov428NS = new List<T1CondensedField>();
          prov428NS.Add(new T1CondensedField()
          {
            Prefix = "5602",
            Value = T1Client.T1CForms[3],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428NS);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428NS);


          List<T1CondensedField> prov479NS = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479NS);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479NS);

          break;
        // PE skips the T1CForms and T1CSchedules clears and maps PE428 and PE428NRTC values.
        case T1Province.PE:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.PES2, T1Client.PES11, T1Client.PE428NRTC);
          // Slot 24 is first taken from PE428NRTC[57]. The last assignment in this run sets it to
          // zero, and being last, that zero is what stays.
          T1Client.T1CForms[24] = T1Client.PE428NRTC[57];
          T1Client.T1CForms[68] = T1Client.PE428[19];
          T1Client.T1CForms[72] = T1Client.PE428[44];
          T1Client.T1CForms[73] = T1Client.PE428[49];
          T1Client.T1CForms[74] = T1Client.PE428[52];
          T1Client.T1CForms[75] = T1Client.PE428[55];
          T1Client.T1CForms[100] = T1Client.PE428[9];
          T1Client.T1CForms[101] = T1Client.PE428[16];
          T1Client.T1CForms[102] = T1Client.PE428[17];
          T1Client.T1CForms[103] = T1Client.PE428[18];
          T1Client.T1CForms[104] = T1Client.PE428[31];
          T1Client.T1CForms[105] = T1Client.PE428[79];
          // Slot 116 comes from PE428NRTC and slot 242 from PE428, both after the main 428 run.
          T1Client.T1CForms[116] = T1Client.PE428NRTC[48];
          T1Client.T1CForms[242] = T1Client.PE428[170];
          T1Client.T1CForms[24] =Decimal.Zero;

          List<T1CondensedField> provSchedule2PE = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2PE);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2PE);

          List<T1CondensedField> provSchedule11PE = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11PE);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11PE);

          List<T1CondensedField> prov428PE = new List<T1CondensedField>();
          prov428PE.Add(new T1CondensedField()
          {
            Prefix = "5601",
            Value = T1Client.T1CForms[2],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428PE);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428PE);


          List<T1CondensedField> prov479PE = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479PE);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479PE);

          break;

        // NF skips the T1CForms and T1CSchedules clears, maps NF428 and NF428NRTC values, and
        // copies one extra T1 byte.
        case T1Province.NF:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.NFS2, T1Client.NFS11, T1Client.NF428NRTC);
          // Slots 24 and 25 come from the NF 428 credit object. Slots 72–75 come from NF428, with
          // sources that are not in step with the targets.
          T1Client.T1CForms[24] = T1Client.NF428NRTC[57];
          T1Client.T1CForms[25] = T1Client.NF428NRTC[58];
          T1Client.T1CForms[72] = T1Client.NF428[68];
          T1Client.T1CForms[73] = T1Client.NF428[34];
          T1Client.T1CForms[74] = T1Client.NF428[76];
          T1Client.T1CForms[75] = T1Client.NF428[79];
          T1Client.T1CForms[82] = T1Client.NF428[98];
          T1Client.T1CForms[83] = T1Client.NF428[9];
          T1Client.T1CForms[84] = T1Client.NF428[36];
          T1Client.T1CForms[85] = T1Client.NF428[40];
          T1Client.T1CForms[86] = T1Client.NF428[42];
          T1Client.T1CForms[87] = T1Client.NF428[43];
          T1Client.T1CForms[88] = T1Client.NF428[44];
          // T1.B[11] is copied into T1Condensed only for NF.
          T1Client.T1Condensed.B[11] = T1Client.T1.B[11];

          List<T1CondensedField> provSchedule2NF = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2NF);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2NF);

          List<T1CondensedField> provSchedule11NF = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11NF);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11NF);

          List<T1CondensedField> prov428NF = new List<T1CondensedField>();
          prov428NF.Add(new T1CondensedField()
          {
            Prefix = "5600",
            Value = T1Client.T1CForms[1],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428NF);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428NF);


          List<T1CondensedField> prov479NF = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479NF);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479NF);

          break;


        // YT skips the T1CForms and T1CSchedules clears and copies from YTS2, YT428NRTC, YT428 and
        // YT479, plus four extra T1 slots.
        case T1Province.YT:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.YTS2, T1Client.YTS11, T1Client.YT428NRTC);
          // T1CSchedules[116] is set from YTS2 after the provincial step, so it replaces anything
          // that step wrote to that slot.
          T1Client.T1CSchedules[116] = T1Client.YTS2[18];
          // Slots 21 and 31 come from the YT 428 credit object; slots 72–75 and 120 come from
          // YT428.
          T1Client.T1CForms[21] = T1Client.YT428NRTC[54];
          T1Client.T1CForms[31] = T1Client.YT428NRTC[52];
          T1Client.T1CForms[72] = T1Client.YT428[33];
          T1Client.T1CForms[73] = T1Client.YT428[39];
          T1Client.T1CForms[74] = T1Client.YT428[42];
          T1Client.T1CForms[75] = T1Client.YT428[45];
          T1Client.T1CForms[120] = T1Client.YT428[11];
          // Slots 178–188 take YT479 values one to one in target order, with the source slots in
          // no order.
          T1Client.T1CForms[178] = T1Client.YT479[2];
          T1Client.T1CForms[179] = T1Client.YT479[5];
          T1Client.T1CForms[180] = T1Client.YT479[16];
          T1Client.T1CForms[181] = T1Client.YT479[42];
          T1Client.T1CForms[182] = T1Client.YT479[0];
          T1Client.T1CForms[183] = T1Client.YT479[4];
          T1Client.T1CForms[184] = T1Client.YT479[43];
          T1Client.T1CForms[185] = T1Client.YT479[9];
          T1Client.T1CForms[186] = T1Client.YT479[39];
          T1Client.T1CForms[187] = T1Client.YT479[31];
          T1Client.T1CForms[188] = T1Client.YT479[3];
          // These T1 byte and string slots are copied into T1Condensed only for YT.
          T1Client.T1Condensed.B[12] = T1Client.T1.B[12];
          T1Client.T1Condensed.B[8] = T1Client.T1.B[8];
          T1Client.T1Condensed.S[13] = T1Client.T1.S[13];
          T1Client.T1Condensed.B[40] = T1Client.T1.B[40];

          List<T1CondensedField> provSchedule2YT = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2YT);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2YT);

          List<T1CondensedField> provSchedule11YT = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11YT);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11YT);

          List<T1CondensedField> prov428YT = new List<T1CondensedField>();
          prov428YT.Add(new T1CondensedField()
          {
            Prefix = "5611",
            Value = T1Client.T1CForms[10],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428YT);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428YT);


          List<T1CondensedField> prov479YT = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479YT);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479YT);

          break;

        // NT skips the T1CForms and T1CSchedules clears and maps NT428 and NT479 values.
        case T1Province.NT:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.NTS2, T1Client.NTS11, T1Client.NT428NRTC);
          T1Client.T1CForms[72] = T1Client.NT428[71];
          T1Client.T1CForms[73] = T1Client.NT428[77];
          T1Client.T1CForms[74] = T1Client.NT428[80];
          T1Client.T1CForms[75] = T1Client.NT428[83];
          T1Client.T1CForms[96] = T1Client.NT428[92];
          // Slot 137 is written from NT479 here and from NU479 in the NU case. Slots 164–168 are
          // used only by NT.
          T1Client.T1CForms[137] = T1Client.NT479[4];
          T1Client.T1CForms[164] = T1Client.NT479[8];
          T1Client.T1CForms[165] = T1Client.NT479[11];
          T1Client.T1CForms[166] = T1Client.NT479[13];
          T1Client.T1CForms[167] = T1Client.NT479[6];
          T1Client.T1CForms[168] = T1Client.NT479[14];

          List<T1CondensedField> provSchedule2NT = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2NT);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2NT);

          List<T1CondensedField> provSchedule11NT = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11NT);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11NT);

          List<T1CondensedField> prov428NT = new List<T1CondensedField>();
          prov428NT.Add(new T1CondensedField()
          {
            Prefix = "5610",
            Value = T1Client.T1CForms[9],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428NT);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428NT);


          List<T1CondensedField> prov479NT = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479NT);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479NT);

          break;

        // NU skips the T1CForms clear and copies NU428, NU428NRTC and NU479 values. It also sets
        // one T1CSchedules slot directly.
        case T1Province.NU:
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          // Unlike SK and YT, NU sets its T1CSchedules slot before CalcT1CondensedProvincial runs.
          // If that call writes slot 112, its value is the one that stays.
          T1Client.T1CSchedules[112] = T1Client.NUS2[9];
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.NUS2, T1Client.NUS11, T1Client.NU428NRTC);
          T1Client.T1CForms[72] = T1Client.NU428[67];
          T1Client.T1CForms[73] = T1Client.NU428[73];
          T1Client.T1CForms[74] = T1Client.NU428[76];
          T1Client.T1CForms[75] = T1Client.NU428[79];
          T1Client.T1CForms[94] = T1Client.NU428[2];
          // Slot 115 comes from the NU 428 credit object. Slots 137 and 189–192 come from NU479.
          T1Client.T1CForms[115] = T1Client.NU428NRTC[48];
          T1Client.T1CForms[137] = T1Client.NU479[4];
          T1Client.T1CForms[189] = T1Client.NU479[6];
          T1Client.T1CForms[190] = T1Client.NU479[9];
          T1Client.T1CForms[191] = T1Client.NU479[46];
          T1Client.T1CForms[192] = T1Client.NU479[47];

          List<T1CondensedField> provSchedule2NU = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2NU);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2NU);

          List<T1CondensedField> provSchedule11NU = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11NU);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11NU);

          List<T1CondensedField> prov428NU = new List<T1CondensedField>();
          prov428NU.Add(new T1CondensedField()
          {
            Prefix = "5614",
            Value = T1Client.T1CForms[11],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428NU);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428NU);


          List<T1CondensedField> prov479NU = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479NU);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479NU);

          break;
        // AB clears like BC, SK, MB and ON. It maps seven AB428 values and has no 479 copies,
        // though it still builds and displays a 479 list.
        case T1Province.AB:
          T1Client.T1CSchedules.ClearReals(new int[] { 112, 113, 114, 115, 116, 117, 118, 119, 120 });
          T1Client.T1CForms.Clear();
          T1Client.T1CSchedulesDisplay.ClearReals(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CSchedulesDisplay.ClearStrings(new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 });
          T1Client.T1CProvFormsDisplay.Clear();
          T1Client.T1CProvFormsDisplayCalc.Clear();
          T1Client.T1CProvFormsDisplaySupp.Clear();
          T1Client.T1Condensed.ClearBytes(new int[] { 35, 36, 37 });
          T12012Client.CalcT1CondensedProvincial(T1Client, T1Client.ABS2, T1Client.ABS11, T1Client.AB428NRTC);
          // Slots 51–53 and 72–75 are the only T1CForms slots AB writes directly. Everything else
          // in T1CForms stays cleared unless CalcT1CondensedProvincial fills it.
          T1Client.T1CForms[51] = T1Client.AB428[19];
          T1Client.T1CForms[52] = T1Client.AB428[50];
          T1Client.T1CForms[53] = T1Client.AB428[8];
          T1Client.T1CForms[72] = T1Client.AB428[31];
          T1Client.T1CForms[73] = T1Client.AB428[36];
          T1Client.T1CForms[74] = T1Client.AB428[39];
          T1Client.T1CForms[75] = T1Client.AB428[42];

          List<T1CondensedField> provSchedule2AB = new List<T1CondensedField>();
          BuildProvSchedule2(T1Client, provSchedule2AB);
          CalcProvSchedule2ForDisplay(T1Client, provSchedule2AB);

          List<T1CondensedField> provSchedule11AB = new List<T1CondensedField>();
          BuildProvSchedule11(T1Client, provSchedule11AB);
          CalcProvSchedule11ForDisplay(T1Client, provSchedule11AB);

          List<T1CondensedField> prov428AB = new List<T1CondensedField>();
          prov428AB.Add(new T1CondensedField()
          {
            Prefix = "5608",
            Value = T1Client.T1CForms[7],
            IsZeroBlankDisplay = true
          });
          BuildProv428(T1Client, prov428AB);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm428, prov428AB);


          List<T1CondensedField> prov479AB = new List<T1CondensedField>();
          BuildProv479(T1Client, prov479AB);
          CalcProvCondensedForDisplay(T1Client, T1CondensedProvincialForms.cpfForm479, prov479AB);

          break;
      }

      // This last block runs for every province value, including QC and values with no case. It
      // copies a second group of T1 slots into T1Condensed after all provincial work is done.
      T1Client.T1Condensed[310] = T1Client.T1[310];
      T1Client.T1Condensed[311] = T1Client.T1[311];
      // Slot 8 is copied here, after the switch, and not with the low slots at the top. The form
      // calls therefore run before T1Condensed[8] is refreshed on this pass.
      T1Client.T1Condensed[8] = T1Client.T1[8];
      T1Client.T1Condensed[312] = T1Client.T1[312];
      T1Client.T1Condensed[313] = T1Client.T1[313];
      T1Client.T1Condensed[314] = T1Client.T1[314];
      T1Client.T1Condensed[315] = T1Client.T1[315];
      T1Client.T1Condensed[316] = T1Client.T1[316];
      T1Client.T1Condensed[317] = T1Client.T1[317];
      T1Client.T1Condensed[318] = T1Client.T1[318];
      T1Client.T1Condensed[319] = T1Client.T1[319];
      T1Client.T1Condensed[320] = T1Client.T1[320];
      T1Client.T1Condensed[325] = T1Client.T1[325];
      T1Client.T1Condensed[329] = T1Client.T1[329];
      T1Client.T1Condensed[330] = T1Client.T1[330];
      T1Client.T1Condensed[336] = T1Client.T1[336];
      T1Client.T1Condensed[321] = T1Client.T1[321];
      T1Client.T1Condensed[322] = T1Client.T1[322];
      T1Client.T1Condensed[323] = T1Client.T1[323];
      T1Client.T1Condensed[324] = T1Client.T1[324];
      T1Client.T1Condensed[326] = T1Client.T1[326];
      T1Client.T1Condensed[327] = T1Client.T1[327];
      T1Client.T1Condensed[328] = T1Client.T1[328];
      // Slots 350–352 and 355 sit outside the 310–336 run above and are copied the same way.
      T1Client.T1Condensed[350] = T1Client.T1[350];
      T1Client.T1Condensed[351] = T1Client.T1[351];
      T1Client.T1Condensed[352] = T1Client.T1[352];
      // The method finishes with string and byte slots copied one for one. Nothing else in this
      // method reads them after they are written.
      T1Client.T1Condensed.S[35] = T1Client.T1.S[35];
      T1Client.T1Condensed.S[36] = T1Client.T1.S[36];
      T1Client.T1Condensed.S[37] = T1Client.T1.S[37];
      T1Client.T1Condensed.B[31] = T1Client.T1.B[31];
      T1Client.T1Condensed.B[32] = T1Client.T1.B[32];
      T1Client.T1Condensed.S[40] = T1Client.T1.S[40];
      T1Client.T1Condensed[355] = T1Client.T1[355];
      T1Client.T1Condensed.B[30] = T1Client.T1.B[30];
      T1Client.T1Condensed.S[41] = T1Client.T1.S[41];
      T1Client.T1Condensed.S[44] = T1Client.T1.S[44];
      T1Client.T1Condensed.S[46] = T1Client.T1.S[46];
    }
  }
}
