/*
 * Fills the client's condensed groups T1Condensed, T1CSchedules, T1CFederalForms and T1CForms by
 * copying chosen slots from its T1 group, its schedule groups, its federal form groups and one
 * province's form groups. All the work happens in one static method that receives the client. It
 * reads through the bare numeric indexer and the S, B and SF accessors, and writes the same kinds
 * of slots. Most steps are direct copies, while some B flags become the codes 1 or 2 or pass
 * through PlaceXT1C. A switch on T1.B[6] clears the provincial slots and fills T1CForms from that
 * province's groups, and a final run of T1 copies follows for every province.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using ProFileTL.Client;
using System;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region TP1000
        /// <summary>
        /// Takes the client as a parameter named T1Client, so inside the body that name means this
        /// argument, not the T1Client base type. It writes only into T1Condensed, T1CSchedules,
        /// T1CFederalForms and T1CForms and only reads the other groups. It copies whatever the
        /// source slots hold when it runs and does no arithmetic beyond the 1-or-2 flag coding, so
        /// run it after the source forms hold their values. Because the method is static, PlaceXT1C
        /// and CalcT1CondensedProvincial, which it calls without an instance, must be static
        /// members reachable from this class.
        /// </summary>
        public static void CalcT1Condensed(T12011Client T1Client)
        {
            // Each statement copies one slot of T1 into the slot with the same index and accessor
            // in T1Condensed. S holds strings, B holds the flag slots compared with 1 elsewhere in
            // this method, and the bare indexer holds the numeric values. Indices match on both
            // sides throughout the T1 copies, so adding a field means one more line with the same
            // index on each side.
            T1Client.T1Condensed.S[8] = T1Client.T1.S[8];
            T1Client.T1Condensed.S[1] = T1Client.T1.S[1];
            T1Client.T1Condensed.S[2] = T1Client.T1.S[2];
            T1Client.T1Condensed.S[3] = T1Client.T1.S[3];
            T1Client.T1Condensed.S[4] = T1Client.T1.S[4];
            T1Client.T1Condensed.S[14] = T1Client.T1.S[14];
            T1Client.T1Condensed.S[15] = T1Client.T1.S[15];
            T1Client.T1Condensed.S[5] = T1Client.T1.S[5];
            T1Client.T1Condensed.S[6] = T1Client.T1.S[6];
            // SF is a separate accessor from S, so SF[7] here and S[7] on the next line are two
            // different slots, and both must be copied.
            T1Client.T1Condensed.SF[7] = T1Client.T1.SF[7];
            T1Client.T1Condensed.S[7] = T1Client.T1.S[7];
            T1Client.T1Condensed.S[18] = T1Client.T1.S[18];
            T1Client.T1Condensed.B[6] = T1Client.T1.B[6];
            T1Client.T1Condensed.S[32] = T1Client.T1.S[32];
            T1Client.T1Condensed.S[9] = T1Client.T1.S[9];
            // The numeric copies are interleaved with S and B copies in no numeric order. This is
            // harmless because no statement here reads T1Condensed, so each line is independent of
            // the others.
            T1Client.T1Condensed[1] = T1Client.T1[1];
            T1Client.T1Condensed[2] = T1Client.T1[2];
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
            T1Client.T1Condensed[20] = T1Client.T1[20];
            T1Client.T1Condensed[21] = T1Client.T1[21];
            T1Client.T1Condensed[22] = T1Client.T1[22];
            T1Client.T1Condensed[23] = T1Client.T1[23];
            T1Client.T1Condensed[24] = T1Client.T1[24];
            T1Client.T1Condensed[25] = T1Client.T1[25];
            // The slot index here is the constant TPF1YStringLengthMax rather than a literal, so
            // changing that constant also changes which T1 slot is copied.
            T1Client.T1Condensed[TPF1YStringLengthMax] = T1Client.T1[TPF1YStringLengthMax];
            T1Client.T1Condensed[52] = T1Client.T1[52];
            T1Client.T1Condensed[19] = T1Client.T1[19];
            T1Client.T1Condensed[7] = T1Client.T1[7];
            T1Client.T1Condensed[27] = T1Client.T1[27];
            T1Client.T1Condensed[28] = T1Client.T1[28];
            T1Client.T1Condensed[18] = T1Client.T1[18];
            T1Client.T1Condensed[29] = T1Client.T1[29];
            T1Client.T1Condensed[30] = T1Client.T1[30];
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
            // A single string slot sits inside this numeric run; S[21] and the numeric slot 21
            // copied further up are reached through different accessors.
            T1Client.T1Condensed.S[21] = T1Client.T1.S[21];
            T1Client.T1Condensed[43] = T1Client.T1[43];
            T1Client.T1Condensed[44] = T1Client.T1[44];
            T1Client.T1Condensed[45] = T1Client.T1[45];
            T1Client.T1Condensed[46] = T1Client.T1[46];
            T1Client.T1Condensed[47] = T1Client.T1[47];
            T1Client.T1Condensed[48] = T1Client.T1[48];
            T1Client.T1Condensed[49] = T1Client.T1[49];
            T1Client.T1Condensed[51] = T1Client.T1[51];
            // Slots 102 to 137 are copied in a mixed order, with 137 after 105, 135 after 106 and
            // 4 in the middle. Each line writes a different destination slot, so reordering them
            // does not change the result.
            T1Client.T1Condensed[102] = T1Client.T1[102];
            T1Client.T1Condensed[103] = T1Client.T1[103];
            T1Client.T1Condensed[104] = T1Client.T1[104];
            T1Client.T1Condensed[105] = T1Client.T1[105];
            T1Client.T1Condensed[137] = T1Client.T1[137];
            T1Client.T1Condensed[106] = T1Client.T1[106];
            T1Client.T1Condensed[135] = T1Client.T1[135];
            T1Client.T1Condensed[107] = T1Client.T1[107];
            T1Client.T1Condensed[108] = T1Client.T1[108];
            T1Client.T1Condensed[109] = T1Client.T1[109];
            T1Client.T1Condensed[110] = T1Client.T1[110];
            T1Client.T1Condensed[111] = T1Client.T1[111];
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
            // Slots 331 and 335 end the first T1 block; the remaining T1 slots in the 310 to 355
            // range are copied after the provincial switch.
            T1Client.T1Condensed[331] = T1Client.T1[331];
            T1Client.T1Condensed[335] = T1Client.T1[335];

            // Schedules
            // Schedule 1
            T1Client.T1CSchedules[ 1] = T1Client.Schedule1[  94];
            // Schedule 1 values are packed into consecutive T1CSchedules slots 1 to 45, so
            // destination and source indices differ. For example, slot 9 takes Schedule1[130]
            // while slot 10 takes Schedule1[104]. To find where a Schedule 1 value lands, search
            // by its source index, not by position.
            T1Client.T1CSchedules[ 2] = T1Client.Schedule1[  95];
            T1Client.T1CSchedules[ 3] = T1Client.Schedule1[  98];
            T1Client.T1CSchedules[ 4] = T1Client.Schedule1[  99];
            T1Client.T1CSchedules[ 5] = T1Client.Schedule1[ 100];
            T1Client.T1CSchedules[ 6] = T1Client.Schedule1[ 101];
            T1Client.T1CSchedules[ 7] = T1Client.Schedule1[ 102];
            T1Client.T1CSchedules[ 8] = T1Client.Schedule1[ 103];
            T1Client.T1CSchedules[ 9] = T1Client.Schedule1[ 130];
            T1Client.T1CSchedules[10] = T1Client.Schedule1[ 104];
            T1Client.T1CSchedules[11] = T1Client.Schedule1[ 105];
            T1Client.T1CSchedules[12] = T1Client.Schedule1[ 106];
            T1Client.T1CSchedules[13] = T1Client.Schedule1[  25];
            T1Client.T1CSchedules[14] = T1Client.Schedule1[ 107];
            T1Client.T1CSchedules[15] = T1Client.Schedule1[ 108];
            T1Client.T1CSchedules[16] = T1Client.Schedule1[ 109];
            T1Client.T1CSchedules[17] = T1Client.Schedule1[ 110];
            T1Client.T1CSchedules[18] = T1Client.Schedule1[ 111];
            T1Client.T1CSchedules[19] = T1Client.Schedule1[ 112];
            T1Client.T1CSchedules[20] = T1Client.Schedule1[ 115];
            T1Client.T1CSchedules[21] = T1Client.Schedule1[ 116];
            T1Client.T1CSchedules[22] = T1Client.Schedule1[ 117];
            T1Client.T1CSchedules[23] = T1Client.Schedule1[ 118];
            T1Client.T1CSchedules[24] = T1Client.Schedule1[ 119];
            T1Client.T1CSchedules[25] = T1Client.Schedule1[ 120];
            T1Client.T1CSchedules[26] = T1Client.Schedule1[ 148];
            T1Client.T1CSchedules[27] = T1Client.Schedule1[ 131];
            T1Client.T1CSchedules[28] = T1Client.Schedule1[ 132];
            T1Client.T1CSchedules[29] = T1Client.Schedule1[ 137];
            // Slot 30 reads index 0 of Schedule1, so that group is read from index 0 upward, not
            // from 1.
            T1Client.T1CSchedules[30] = T1Client.Schedule1[   0];
            T1Client.T1CSchedules[31] = T1Client.Schedule1[ 136];
            T1Client.T1CSchedules[32] = T1Client.Schedule1[ 146];
            T1Client.T1CSchedules[33] = T1Client.Schedule1[ 149];
            T1Client.T1CSchedules[34] = T1Client.Schedule1[ 133];
            T1Client.T1CSchedules[35] = T1Client.Schedule1[ 134];
            T1Client.T1CSchedules[36] = T1Client.Schedule1[ 135];
            T1Client.T1CSchedules[37] = T1Client.Schedule1[ 121];
            T1Client.T1CSchedules[38] = T1Client.Schedule1[ 122];
            T1Client.T1CSchedules[39] = T1Client.Schedule1[ 123];
            T1Client.T1CSchedules[40] = T1Client.Schedule1[ 124];
            T1Client.T1CSchedules[41] = T1Client.Schedule1[ 125];
            T1Client.T1CSchedules[42] = T1Client.Schedule1[ 141];
            T1Client.T1CSchedules[43] = T1Client.Schedule1[   8];
            T1Client.T1CSchedules[44] = T1Client.Schedule1[  11];
            T1Client.T1CSchedules[45] = T1Client.Schedule1[  12];
            // Slot 125 lies far past the Schedule 1 run of 1 to 45 and outside the range 112 to
            // 120 that ClearReals empties in the province switch.
            T1Client.T1CSchedules[125] = T1Client.Schedule1[  27];

            // Schedule 2
            T1Client.T1CSchedules[46] = T1Client.Schedule2[  18];
            // Schedule 2 continues the shared numbering at 46 to 51, right after Schedule 1's last
            // consecutive slot. A new Schedule 1 field therefore cannot take slot 46 unless these
            // lines move.
            T1Client.T1CSchedules[47] = T1Client.Schedule2[  31];
            T1Client.T1CSchedules[48] = T1Client.Schedule2[  34];
            T1Client.T1CSchedules[49] = T1Client.Schedule2[  32];
            T1Client.T1CSchedules[50] = T1Client.Schedule2[  50];
            T1Client.T1CSchedules[51] = T1Client.Schedule2[   4];

            // Schedule 3
            T1Client.T1CSchedules[52] = T1Client.Schedule3[   1];
            // Schedule 3 fills slots 52 to 72, mostly from source pairs such as 10 and 11 or 20
            // and 21; slot 71 takes Schedule3[15], outside that pattern.
            T1Client.T1CSchedules[53] = T1Client.Schedule3[   2];
            T1Client.T1CSchedules[54] = T1Client.Schedule3[  10];
            T1Client.T1CSchedules[55] = T1Client.Schedule3[  11];
            T1Client.T1CSchedules[56] = T1Client.Schedule3[  20];
            T1Client.T1CSchedules[57] = T1Client.Schedule3[  21];
            T1Client.T1CSchedules[58] = T1Client.Schedule3[  30];
            T1Client.T1CSchedules[59] = T1Client.Schedule3[  31];
            T1Client.T1CSchedules[60] = T1Client.Schedule3[  40];
            T1Client.T1CSchedules[61] = T1Client.Schedule3[  41];
            T1Client.T1CSchedules[62] = T1Client.Schedule3[  50];
            T1Client.T1CSchedules[63] = T1Client.Schedule3[  51];
            T1Client.T1CSchedules[64] = T1Client.Schedule3[  60];
            T1Client.T1CSchedules[65] = T1Client.Schedule3[  61];
            T1Client.T1CSchedules[66] = T1Client.Schedule3[  70];
            T1Client.T1CSchedules[67] = T1Client.Schedule3[  81];
            T1Client.T1CSchedules[68] = T1Client.Schedule3[  99];
            T1Client.T1CSchedules[69] = T1Client.Schedule3[ 100];
            T1Client.T1CSchedules[70] = T1Client.Schedule3[ 101];
            T1Client.T1CSchedules[71] = T1Client.Schedule3[  15];
            T1Client.T1CSchedules[72] = T1Client.Schedule3[ 102];

            // CFormIdx.Schedules.Schedule6
            T1Client.T1CSchedules[73] = T1Client.Schedule6.B[1] == 1 ? Decimal.One : 2M;
            T1Client.T1CSchedules[74] = T1Client.Schedule6.B[2] == 1 ? Decimal.One : 2M;
            // Between the flag-coded slots 73, 74 and 83 to 85, slots 75 to 82 are plain copies of
            // Schedule 6 numeric values.
            T1Client.T1CSchedules[75] = T1Client.Schedule6[1];
            T1Client.T1CSchedules[76] = T1Client.Schedule6[6];
            T1Client.T1CSchedules[77] = T1Client.Schedule6[3];
            T1Client.T1CSchedules[78] = T1Client.Schedule6[8];
            T1Client.T1CSchedules[79] = T1Client.Schedule6[9];
            T1Client.T1CSchedules[80] = T1Client.Schedule6[12];
            T1Client.T1CSchedules[81] = T1Client.Schedule6[18];
            T1Client.T1CSchedules[82] = T1Client.Schedule6[22];
            T1Client.T1CSchedules[83] = T1Client.Schedule6.B[3] == 1 ? Decimal.One : 2M;
            T1Client.T1CSchedules[84] = T1Client.Schedule6.B[4] == 1 ? Decimal.One : 2M;
            T1Client.T1CSchedules[85] = T1Client.Schedule6.B[5] == 1 ? Decimal.One : 2M;

            // CFormIdx.Schedule7
            T1Client.T1CSchedules[ 86] = T1Client.Schedule7[  7];
            T1Client.T1CSchedules[ 87] = T1Client.Schedule7[ 11];
            T1Client.T1CSchedules[ 88] = T1Client.Schedule7[ 12];
            T1Client.T1CSchedules[ 89] = T1Client.Schedule7[ 16];
            // PlaceXT1C turns the comparison into the value stored in string slot 0. Numeric slot
            // 90 is not written anywhere in this method, and S[0] and S[1] are reached through a
            // different accessor from numeric slots 0 and 1.
            T1Client.T1CSchedules.S[  0] = PlaceXT1C(T1Client.Schedule7.B[2] == 1); // Taxable spouse or common-law partner 1 indicator
            T1Client.T1CSchedules[ 91] = T1Client.Schedule7[ 13];
            T1Client.T1CSchedules[ 92] = T1Client.Schedule7[ 15];
            // S[1] tests Schedule7.B[1] while S[0] above tests B[2], so the string slot order is
            // the reverse of the flag order.
            T1Client.T1CSchedules.S[  1] = PlaceXT1C(T1Client.Schedule7.B[1] == 1); // Taxable spouse or common-law partner 2 indicator

            // Schedule 8
            if (T1Client.T1Info.B[11] == 6)
                T1Client.T1CSchedules[ 94] = T1Client.Schedule8[  1];
            else
                T1Client.T1CSchedules[ 94] = Decimal.Zero;

            // Slot 94 just above takes Schedule8[1] only when T1Info.B[11] equals 6, and is set to
            // zero for any other value. For example, 6 copies the amount and 5 stores 0. Slot 95
            // here is copied whatever B[11] holds.
            T1Client.T1CSchedules[ 95] = T1Client.Schedule8[  2];

            // Schedule 9
            T1Client.T1CSchedules[ 96] = T1Client.Schedule9[ 22];
            // Schedule 9 fills 96 to 101; the first two come from source slots 22 and 23, and the
            // rest follow in increasing source order.
            T1Client.T1CSchedules[ 97] = T1Client.Schedule9[ 23];
            T1Client.T1CSchedules[ 98] = T1Client.Schedule9[  4];
            T1Client.T1CSchedules[ 99] = T1Client.Schedule9[  5];
            T1Client.T1CSchedules[100] = T1Client.Schedule9[  9];
            T1Client.T1CSchedules[101] = T1Client.Schedule9[ 18];

            // Schedule 10
            T1Client.T1CSchedules[102] = T1Client.Schedule10[  0];
            // Schedule 10 fills 102 to 104 from source slots 0, 13 and 2, in that order.
            T1Client.T1CSchedules[103] = T1Client.Schedule10[ 13];
            T1Client.T1CSchedules[104] = T1Client.Schedule10[  2];

            // Schedule 11
            T1Client.T1CSchedules[105] = T1Client.Schedule11[  1];
            // Schedule 11 and Schedule 13 below continue the numbering to 111, the last schedule
            // slot written before the provincial range 112 to 120.
            T1Client.T1CSchedules[106] = T1Client.Schedule11[ 12];
            T1Client.T1CSchedules[107] = T1Client.Schedule11[  3];
            T1Client.T1CSchedules[108] = T1Client.Schedule11[ 15];

            // Schedule 13
            T1Client.T1CSchedules[109] = T1Client.Schedule13[  6];
            T1Client.T1CSchedules[110] = T1Client.Schedule13[  2];
            T1Client.T1CSchedules[111] = T1Client.Schedule13[  3];

            //Forms
            // T1A
            T1Client.T1CFederalForms[ 1] = T1Client.T1A[ 49];
            // Federal forms go to their own group, T1CFederalForms, whose numbering restarts at 1.
            // T1A fills 1 to 16 from three-slot source runs such as 49 to 51 and 78 to 80.
            T1Client.T1CFederalForms[ 2] = T1Client.T1A[ 50];
            T1Client.T1CFederalForms[ 3] = T1Client.T1A[ 51];
            T1Client.T1CFederalForms[ 4] = T1Client.T1A[ 78];
            T1Client.T1CFederalForms[ 5] = T1Client.T1A[ 79];
            T1Client.T1CFederalForms[ 6] = T1Client.T1A[ 80];
            T1Client.T1CFederalForms[ 7] = T1Client.T1A[101];
            T1Client.T1CFederalForms[ 8] = T1Client.T1A[102];
            T1Client.T1CFederalForms[ 9] = T1Client.T1A[103];
            T1Client.T1CFederalForms[10] = T1Client.T1A[121];
            T1Client.T1CFederalForms[11] = T1Client.T1A[122];
            T1Client.T1CFederalForms[12] = T1Client.T1A[123];
            T1Client.T1CFederalForms[13] = T1Client.T1A[141];
            T1Client.T1CFederalForms[14] = T1Client.T1A[142];
            T1Client.T1CFederalForms[15] = T1Client.T1A[143];
            T1Client.T1CFederalForms[16] = T1Client.T1A[150];

            // T691
            T1Client.T1CFederalForms[17] = T1Client.T691[  1];
            // T691 fills 17 to 27 and, like Schedule 1, reads source index 0, here for slot 24.
            T1Client.T1CFederalForms[18] = T1Client.T691[  3];
            T1Client.T1CFederalForms[19] = T1Client.T691[ 91];
            T1Client.T1CFederalForms[20] = T1Client.T691[  8];
            T1Client.T1CFederalForms[21] = T1Client.T691[ 11];
            T1Client.T1CFederalForms[22] = T1Client.T691[ 13];
            T1Client.T1CFederalForms[23] = T1Client.T691[ 18];
            T1Client.T1CFederalForms[24] = T1Client.T691[  0];
            T1Client.T1CFederalForms[25] = T1Client.T691[ 22];
            T1Client.T1CFederalForms[26] = T1Client.T691[ 40];
            T1Client.T1CFederalForms[27] = T1Client.T691[141];
            T1Client.T1CFederalForms[28] = T1Client.T778[ 17]; // T778

            // T936
            T1Client.T1CFederalForms[29] = T1Client.T778[ 86];
            // Slots 29 to 31 read T778, not T936. The T936 copies begin with slot 84, written out
            // of numeric order, and continue at 32 to 35.
            T1Client.T1CFederalForms[30] = T1Client.T778[ 57];
            T1Client.T1CFederalForms[31] = T1Client.T778[ 76];
            T1Client.T1CFederalForms[84] = T1Client.T936[ 70];
            T1Client.T1CFederalForms[32] = T1Client.T936[ 74];
            T1Client.T1CFederalForms[33] = T1Client.T936[ 10];
            T1Client.T1CFederalForms[34] = T1Client.T936[ 28];
            T1Client.T1CFederalForms[35] = T1Client.T936[ 29];

            // T1170
            T1Client.T1CFederalForms[36] = T1Client.T1170[  1];
            // T1170 fills 36 to 39 from source slots 1 to 4, one for one.
            T1Client.T1CFederalForms[37] = T1Client.T1170[  2];
            T1Client.T1CFederalForms[38] = T1Client.T1170[  3];
            T1Client.T1CFederalForms[39] = T1Client.T1170[  4];

            // T1206
            T1Client.T1CFederalForms[40] = T1Client.T1206[ 55];
            // T1206 fills 40 to 44; slot 41 reads index 0.
            T1Client.T1CFederalForms[41] = T1Client.T1206[  0];
            T1Client.T1CFederalForms[42] = T1Client.T1206[  2];
            T1Client.T1CFederalForms[43] = T1Client.T1206[  6];
            T1Client.T1CFederalForms[44] = T1Client.T1206[  9];

            // T1212
            T1Client.T1CFederalForms[45] = T1Client.T1212[  2];
            // T1212 fills 45 to 47 from source slots 2, 4 and 5.
            T1Client.T1CFederalForms[46] = T1Client.T1212[  4];
            T1Client.T1CFederalForms[47] = T1Client.T1212[  5];

            // T2017
            T1Client.T1CFederalForms[48] = T1Client.T2017[  1];
            // T2017 fills 48 to 62 with jumps in source order; for example, slot 50 takes
            // T2017[66] and slot 60 takes T2017[28], so keep the pairing line by line when
            // editing.
            T1Client.T1CFederalForms[49] = T1Client.T2017[  5];
            T1Client.T1CFederalForms[50] = T1Client.T2017[ 66];
            T1Client.T1CFederalForms[51] = T1Client.T2017[ 70];
            T1Client.T1CFederalForms[52] = T1Client.T2017[  7];
            T1Client.T1CFederalForms[53] = T1Client.T2017[ 11];
            T1Client.T1CFederalForms[54] = T1Client.T2017[ 13];
            T1Client.T1CFederalForms[55] = T1Client.T2017[ 16];
            T1Client.T1CFederalForms[56] = T1Client.T2017[ 18];
            T1Client.T1CFederalForms[57] = T1Client.T2017[ 22];
            T1Client.T1CFederalForms[58] = T1Client.T2017[ 25];
            T1Client.T1CFederalForms[59] = T1Client.T2017[ 30];
            T1Client.T1CFederalForms[60] = T1Client.T2017[ 28];
            T1Client.T1CFederalForms[61] = T1Client.T2017[ 71];
            T1Client.T1CFederalForms[62] = T1Client.T2017[ 73];

            // T2209S
            T1Client.T1CFederalForms[63] = T1Client.T2209S[  1];
            // T2209S fills 63 and 64. T2222 then fills 65 to 70 with source pairs 34 and 54, 72
            // and 73, and 35 and 55.
            T1Client.T1CFederalForms[64] = T1Client.T2209S[  2];

            // T2222
            T1Client.T1CFederalForms[65] = T1Client.T2222[ 34];
            T1Client.T1CFederalForms[66] = T1Client.T2222[ 54];
            T1Client.T1CFederalForms[67] = T1Client.T2222[ 72];
            T1Client.T1CFederalForms[68] = T1Client.T2222[ 73];
            T1Client.T1CFederalForms[69] = T1Client.T2222[ 35];
            T1Client.T1CFederalForms[70] = T1Client.T2222[ 55];

            // T5004
            T1Client.T1CFederalForms[71] = T1Client.T5004[  1];

            // RC267
            T1Client.T1CFederalForms[72] = T1Client.RC267[  3];
            // The RC forms fill 72 to 82. Together with slot 84 above, this leaves slot 83 of
            // T1CFederalForms unwritten in this method.
            T1Client.T1CFederalForms[73] = T1Client.RC267[  6];
            T1Client.T1CFederalForms[74] = T1Client.RC267[  2];

            // RC268
            T1Client.T1CFederalForms[75] = T1Client.RC268[ 15];
            T1Client.T1CFederalForms[76] = T1Client.RC268[  2];

            // RC269
            T1Client.T1CFederalForms[77] = T1Client.RC269[  1];
            T1Client.T1CFederalForms[78] = T1Client.RC269[  9];
            T1Client.T1CFederalForms[79] = T1Client.RC269[ 10];
            T1Client.T1CFederalForms[80] = T1Client.RC269[ 11];
            T1Client.T1CFederalForms[81] = T1Client.RC269[ 14];
            T1Client.T1CFederalForms[82] = T1Client.RC269[ 21];

            // Provincials
            switch((T1Province) T1Client.T1.B[6])
            {
                // British Columbia
                case T1Province.British_Columbia:
                {
                    // The switch above casts T1.B[6] to T1Province and runs one branch. A value
                    // matching no case runs none, so T1CSchedules 112 to 120 and T1CForms keep
                    // whatever they already held. Each branch first clears those schedule slots
                    // and the whole T1CForms group, so values from another province cannot remain.
                    // For example, a client whose B[6] changes from Ontario to Alberta would
                    // otherwise keep T1CForms[97] to [99] from ON428.
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    // CalcT1CondensedProvincial receives the client plus the province's S2, S11
                    // and 428NRTC groups. It runs after the clears, so anything it writes
                    // survives. It also runs before the lines below, so those lines win for any
                    // slot both touch.
                    CalcT1CondensedProvincial(T1Client, T1Client.BCS2, T1Client.BCS11, T1Client.BC428NRTC);
                    // British Columbia writes BC428 values into T1CForms 54 to 56, 72 to 75 and
                    // 121, and BC479 values into 133 to 139, skipping 137.
                    T1Client.T1CForms[54] = T1Client.BC428[79];
                    T1Client.T1CForms[55] = T1Client.BC428[85];
                    T1Client.T1CForms[56] = T1Client.BC428[86];
                    T1Client.T1CForms[72] = T1Client.BC428[ 34];
                    T1Client.T1CForms[73] = T1Client.BC428[ 40];
                    T1Client.T1CForms[74] = T1Client.BC428[ 43];
                    T1Client.T1CForms[75] = T1Client.BC428[ 46];
                    T1Client.T1CForms[121] = T1Client.BC428[ 90];
                    T1Client.T1CForms[133] = T1Client.BC479[ 39];
                    T1Client.T1CForms[134] = T1Client.BC479[ 42];
                    T1Client.T1CForms[135] = T1Client.BC479[ 15];
                    T1Client.T1CForms[136] = T1Client.BC479[ 44];
                    T1Client.T1CForms[138] = T1Client.BC479[ 83];
                    T1Client.T1CForms[139] = T1Client.BC479[ 84];
                    break;
                }
                // Alberta
                case T1Province.Alberta:
                {
                    // Every branch except Quebec repeats the same sequence: clear, helper, then
                    // specific copies. Keep both clears ahead of the helper call when adding a
                    // branch.
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.ABS2, T1Client.ABS11, T1Client.AB428NRTC);
                    // Alberta alone writes T1CForms 51 to 53. Slots 72 to 75 are written by every
                    // branch that calls the helper, each from its own 428 source indices.
                    T1Client.T1CForms[51] = T1Client.AB428[ 19];
                    T1Client.T1CForms[52] = T1Client.AB428[ 50];
                    T1Client.T1CForms[53] = T1Client.AB428[  8];
                    T1Client.T1CForms[72] = T1Client.AB428[ 31];
                    T1Client.T1CForms[73] = T1Client.AB428[ 36];
                    T1Client.T1CForms[74] = T1Client.AB428[ 39];
                    T1Client.T1CForms[75] = T1Client.AB428[ 42];
                    break;
                }
                // Saskatchewan
                case T1Province.Saskatchewan:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.SKS2, T1Client.SKS11, T1Client.SK428NRTC);
                    // These two schedule slots are set after the helper call, so they hold SKS2[9]
                    // and SKS2[10] even if the helper wrote 113 or 115.
                    T1Client.T1CSchedules[113] = T1Client.SKS2[ 9];
                    T1Client.T1CSchedules[115] = T1Client.SKS2[10];
                    T1Client.T1CForms[72] = T1Client.SK428[ 39];
                    T1Client.T1CForms[73] = T1Client.SK428[ 45];
                    T1Client.T1CForms[74] = T1Client.SK428[ 48];
                    T1Client.T1CForms[75] = T1Client.SK428[ 51];
                    T1Client.T1CForms[106] = T1Client.SK428[  2];
                    T1Client.T1CForms[107] = T1Client.SK428[116];
                    T1Client.T1CForms[108] = T1Client.SK428[117];
                    T1Client.T1CForms[109] = T1Client.SK428[168];
                    T1Client.T1CForms[110] = T1Client.SK428[173];
                    T1Client.T1CForms[111] = T1Client.SK428[174];
                    T1Client.T1CForms[112] = T1Client.SK428[175];
                    T1Client.T1CForms[113] = T1Client.SK428[ 55];
                    // Slot 114 reads SK428NRTC directly, the same group already passed to the
                    // helper.
                    T1Client.T1CForms[114] = T1Client.SK428NRTC[  12];
                    T1Client.T1CForms[117] = T1Client.SK428[ 31];
                    // The SK479 flags use the same 1-or-2 coding as Schedule 6: B[1] equal to 1
                    // stores 1 in slot 122, and any other value stores 2. Each flag is followed by
                    // two amount slots, giving the triples 122 to 124, 125 to 127 and 128 to 130.
                    T1Client.T1CForms[122] = T1Client.SK479.B[1] == 1 ? Decimal.One : 2M;
                    T1Client.T1CForms[123] = T1Client.SK479[ 3];
                    T1Client.T1CForms[124] = T1Client.SK479[ 0];
                    T1Client.T1CForms[125] = T1Client.SK479.B[2] == 1 ? Decimal.One : 2M;
                    T1Client.T1CForms[126] = T1Client.SK479[ 4];
                    T1Client.T1CForms[127] = T1Client.SK479[ 1];
                    T1Client.T1CForms[128] = T1Client.SK479.B[3] == 1 ? Decimal.One : 2M;
                    T1Client.T1CForms[129] = T1Client.SK479[ 5];
                    T1Client.T1CForms[130] = T1Client.SK479[ 2];
                    T1Client.T1CForms[131] = T1Client.SK479[ 21];
                    T1Client.T1CForms[132] = T1Client.SK479[ 22];
                    break;
                }
                // Manitoba
                case T1Province.Manitoba:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    // Manitoba fills T1CForms 57 to 66, 69, 70 and 72 to 75 from MB428 and
                    // MB428NRTC, then fills 141 to 163 from MB479.
                    CalcT1CondensedProvincial(T1Client, T1Client.MBS2, T1Client.MBS11, T1Client.MB428NRTC);
                    T1Client.T1CForms[72] = T1Client.MB428[ 60];
                    T1Client.T1CForms[73] = T1Client.MB428[ 65];
                    T1Client.T1CForms[74] = T1Client.MB428[ 68];
                    T1Client.T1CForms[75] = T1Client.MB428[ 70];
                    T1Client.T1CForms[69] = T1Client.MB428[ 94];
                    T1Client.T1CForms[57] = T1Client.MB428[ 78];
                    T1Client.T1CForms[58] = T1Client.MB428[ 79];
                    T1Client.T1CForms[59] = T1Client.MB428[ 80];
                    T1Client.T1CForms[60] = T1Client.MB428[ 82];
                    T1Client.T1CForms[61] = T1Client.MB428[ 84];
                    T1Client.T1CForms[62] = T1Client.MB428[100];
                    T1Client.T1CForms[63] = T1Client.MB428[108];
                    T1Client.T1CForms[64] = T1Client.MB428[ 59];
                    T1Client.T1CForms[65] = T1Client.MB428[122];
                    T1Client.T1CForms[66] = T1Client.MB428[168];
                    T1Client.T1CForms[70] = T1Client.MB428NRTC[ 60];
                    // String slot 0 depends only on whether MB479.S[1] has text. Null and the
                    // empty string both count as absent; any other string, even a single space,
                    // counts as present.
                    T1Client.T1CForms.S[0] = PlaceXT1C(!string.IsNullOrEmpty(T1Client.MB479.S[1]));
                    T1Client.T1CForms[141] = T1Client.MB479[  9];
                    T1Client.T1CForms[142] = T1Client.MB479[ 11];
                    T1Client.T1CForms[143] = T1Client.MB479[ 13];
                    T1Client.T1CForms[144] = T1Client.MB479[ 15];
                    T1Client.T1CForms[145] = T1Client.MB479[ 18];
                    T1Client.T1CForms[146] = T1Client.MB479[ 21];
                    T1Client.T1CForms[147] = T1Client.MB479[ 23];
                    T1Client.T1CForms[148] = T1Client.MB479[ 24];
                    T1Client.T1CForms[149] = T1Client.MB479[ 25];
                    T1Client.T1CForms[150] = T1Client.MB479[ 33];
                    T1Client.T1CForms[151] = T1Client.MB479[ 34];
                    T1Client.T1CForms[152] = T1Client.MB479[ 36];
                    T1Client.T1CForms[153] = T1Client.MB479[ 93];
                    T1Client.T1CForms[154] = T1Client.MB479[ 39];
                    T1Client.T1CForms[155] = T1Client.MB479[ 50];
                    T1Client.T1CForms[156] = T1Client.MB479[ 84];
                    T1Client.T1CForms[157] = T1Client.MB479[ 86];
                    T1Client.T1CForms[158] = T1Client.MB479[ 88];
                    T1Client.T1CForms[159] = T1Client.MB479[ 89];
                    T1Client.T1CForms[160] = T1Client.MB479[ 92];
                    T1Client.T1CForms[161] = T1Client.MB479[ 52];
                    T1Client.T1CForms[162] = T1Client.MB479[ 54];
                    T1Client.T1CForms[163] = T1Client.MB479[ 59];
                    break;
                }
                // Ontario
                case T1Province.Ontario:
                {
                    // Ontario writes the most string slots of T1CForms: 1 to 4 and 7 through
                    // PlaceXT1C, and 6 by copying ON479.S[3] as is.
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.ONS2, T1Client.ONS11, T1Client.ON428NRTC);
                    T1Client.T1CForms[67] = T1Client.ON428[ 68];
                    T1Client.T1CForms[72] = T1Client.ON428[ 34];
                    T1Client.T1CForms[73] = T1Client.ON428[ 40];
                    T1Client.T1CForms[74] = T1Client.ON428[ 43];
                    T1Client.T1CForms[75] = T1Client.ON428[ 46];
                    T1Client.T1CForms[97] = T1Client.ON428[ 65];
                    T1Client.T1CForms[98] = T1Client.ON428[ 78];
                    T1Client.T1CForms[99] = T1Client.ON428[113];
                    T1Client.T1CForms[169] = T1Client.ON479[ 53];
                    T1Client.T1CForms[170] = T1Client.ON479[110];
                    T1Client.T1CForms[171] = T1Client.ON479[ 25];
                    T1Client.T1CForms[172] = T1Client.ON479[ 41];
                    T1Client.T1CForms[173] = T1Client.ON479[  4];
                    T1Client.T1CForms[174] = T1Client.ON479[ 55];
                    T1Client.T1CForms[175] = T1Client.ON479[ 50];
                    // Slot 176 uses the 1-or-2 flag coding on ON479.B[3], while the next line
                    // takes ON479.S[3], a different accessor with the same index.
                    T1Client.T1CForms[176] = T1Client.ON479.B[3] == 1 ? Decimal.One : 2M;
                    T1Client.T1CForms.S[6] = T1Client.ON479.S[3];
                    T1Client.T1CForms[195] = T1Client.ON479[  6];
                    T1Client.T1CForms[196] = T1Client.ON479[  8];
                    // These flags come from three groups: ON479, ONBEN and ONEnergyCredit. S[4]
                    // tests B[1] while S[3] tests B[2], so the mapping does not follow flag order.
                    T1Client.T1CForms.S[1] = PlaceXT1C(T1Client.ON479.B[5] == 1);
                    T1Client.T1CForms.S[2] = PlaceXT1C(T1Client.ONBEN.B[1] == 1);
                    T1Client.T1CForms.S[3] = PlaceXT1C(T1Client.ONEnergyCredit.B[2] == 1);
                    T1Client.T1CForms.S[4] = PlaceXT1C(T1Client.ONEnergyCredit.B[1] == 1);
                    T1Client.T1CForms.S[7] = PlaceXT1C(T1Client.ON479.B[0] == 1);
                    T1Client.T1CForms[201] = T1Client.ONBEN[  3];
                    T1Client.T1CForms[202] = T1Client.ONBEN[  4];
                    break;
                }
                // Quebec
                case T1Province.Quebec:
                {
                    // Quebec only clears: it calls no helper and writes no T1CForms slots, so its
                    // provincial slots are left as the clears leave them.
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    break;
                }
                // New Brunswick
                case T1Province.New_Brunswick:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    // New Brunswick fills 72 to 81 from NB428, with 76 and 81 taken from the lower
                    // source slots 19 and 22.
                    CalcT1CondensedProvincial(T1Client, T1Client.NBS2, T1Client.NBS11, T1Client.NB428NRTC);
                    T1Client.T1CForms[72] = T1Client.NB428[ 34];
                    T1Client.T1CForms[73] = T1Client.NB428[ 40];
                    T1Client.T1CForms[74] = T1Client.NB428[ 43];
                    T1Client.T1CForms[75] = T1Client.NB428[ 46];
                    T1Client.T1CForms[76] = T1Client.NB428[ 19];
                    T1Client.T1CForms[77] = T1Client.NB428[ 57];
                    T1Client.T1CForms[78] = T1Client.NB428[ 59];
                    T1Client.T1CForms[79] = T1Client.NB428[ 60];
                    T1Client.T1CForms[80] = T1Client.NB428[ 61];
                    T1Client.T1CForms[81] = T1Client.NB428[ 22];
                    break;
                }
                // Nova Scotia
                case T1Province.Nova_Scotia:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.NSS2, T1Client.NSS11, T1Client.NS428NRTC);
                    T1Client.T1CForms[68] = T1Client.NS428[ 62];
                    T1Client.T1CForms[72] = T1Client.NS428[ 34];
                    T1Client.T1CForms[73] = T1Client.NS428[ 40];
                    T1Client.T1CForms[74] = T1Client.NS428[ 43];
                    T1Client.T1CForms[75] = T1Client.NS428[ 46];
                    T1Client.T1CForms[89] = T1Client.NS428[ 59];
                    T1Client.T1CForms[90] = T1Client.NS428[ 60];
                    T1Client.T1CForms[91] = T1Client.NS428[ 61];
                    T1Client.T1CForms[92] = T1Client.NS428[119];
                    T1Client.T1CForms[93] = T1Client.NS428[137];
                    T1Client.T1CForms[95] = T1Client.NS428[123];
                    T1Client.T1CForms[116] = T1Client.NS428NRTC[   48];
                    // NS428.B[2] drives string slot 5 through PlaceXT1C. Nova Scotia and Prince
                    // Edward Island both fill slot 116, each from index 48 of its own 428NRTC
                    // group.
                    T1Client.T1CForms.S[5] = PlaceXT1C(T1Client.NS428.B[2] == 1);
                    T1Client.T1CForms[119] = T1Client.NS428[168];
                    break;
                }
                // Prince Edward Island
                case T1Province.Prince_Edward_Island:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.PES2, T1Client.PES11, T1Client.PE428NRTC);
                    // Prince Edward Island and Nova Scotia both use slot 68, from PE428[19] here
                    // and NS428[62] there; only one branch runs, so the values never mix.
                    T1Client.T1CForms[68] = T1Client.PE428[ 19];
                    T1Client.T1CForms[72] = T1Client.PE428[ 44];
                    T1Client.T1CForms[73] = T1Client.PE428[ 49];
                    T1Client.T1CForms[74] = T1Client.PE428[ 52];
                    T1Client.T1CForms[75] = T1Client.PE428[ 55];
                    T1Client.T1CForms[100] = T1Client.PE428[  9];
                    T1Client.T1CForms[101] = T1Client.PE428[ 16];
                    T1Client.T1CForms[102] = T1Client.PE428[ 17];
                    T1Client.T1CForms[103] = T1Client.PE428[ 18];
                    T1Client.T1CForms[104] = T1Client.PE428[ 31];
                    T1Client.T1CForms[105] = T1Client.PE428[ 79];
                    T1Client.T1CForms[116] = T1Client.PE428NRTC[   48];
                    break;
                }
                // Newfoundland
                case T1Province.Newfoundland:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.NFS2, T1Client.NFS11, T1Client.NF428NRTC);
                    // Newfoundland's 72 to 75 come from NF428 68, 34, 76 and 79, an order unlike
                    // the other provinces, so compare line by line when editing.
                    T1Client.T1CForms[72] = T1Client.NF428[ 68];
                    T1Client.T1CForms[73] = T1Client.NF428[ 34];
                    T1Client.T1CForms[74] = T1Client.NF428[ 76];
                    T1Client.T1CForms[75] = T1Client.NF428[ 79];
                    T1Client.T1CForms[82] = T1Client.NF428[ 98];
                    T1Client.T1CForms[83] = T1Client.NF428[  9];
                    T1Client.T1CForms[84] = T1Client.NF428[ 36];
                    T1Client.T1CForms[85] = T1Client.NF428[ 40];
                    T1Client.T1CForms[86] = T1Client.NF428[ 42];
                    T1Client.T1CForms[87] = T1Client.NF428[ 43];
                    T1Client.T1CForms[88] = T1Client.NF428[ 44];
                    // Only this branch copies T1.B[11] into T1Condensed.B[11]. For any other
                    // province, this method leaves that condensed slot unchanged, and no clear in
                    // this method touches it.
                    T1Client.T1Condensed.B[11] = T1Client.T1.B[11];
                    break;
                }
                // Yukon
                case T1Province.Yukon:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.YTS2, T1Client.YTS11, T1Client.YT428NRTC);
                    // Set after the helper, so YTS2[18] stands in schedule slot 116 for Yukon.
                    T1Client.T1CSchedules[116] = T1Client.YTS2[ 18];
                    // Yukon alone writes T1CForms 21 and 31, both from YT428NRTC, and 178 to 188
                    // from YT479.
                    T1Client.T1CForms[21] = T1Client.YT428NRTC[54];
                    T1Client.T1CForms[31] = T1Client.YT428NRTC[52];
                    T1Client.T1CForms[72] = T1Client.YT428[ 33];
                    T1Client.T1CForms[73] = T1Client.YT428[ 39];
                    T1Client.T1CForms[74] = T1Client.YT428[ 42];
                    T1Client.T1CForms[75] = T1Client.YT428[ 45];
                    T1Client.T1CForms[120] = T1Client.YT428[ 11];
                    T1Client.T1CForms[178] = T1Client.YT479[  2];
                    T1Client.T1CForms[179] = T1Client.YT479[  5];
                    T1Client.T1CForms[180] = T1Client.YT479[ 16];
                    T1Client.T1CForms[181] = T1Client.YT479[ 42];
                    T1Client.T1CForms[182] = T1Client.YT479[  0];
                    T1Client.T1CForms[183] = T1Client.YT479[  4];
                    T1Client.T1CForms[184] = T1Client.YT479[ 43];
                    T1Client.T1CForms[185] = T1Client.YT479[  9];
                    T1Client.T1CForms[186] = T1Client.YT479[ 39];
                    T1Client.T1CForms[187] = T1Client.YT479[ 31];
                    T1Client.T1CForms[188] = T1Client.YT479[  3];
                    // As with Newfoundland, these three T1Condensed copies happen only for Yukon
                    // and are not cleared for other provinces, so those slots keep any earlier
                    // value.
                    T1Client.T1Condensed.B[12] = T1Client.T1.B[12];
                    T1Client.T1Condensed.B[8] = T1Client.T1.B[8];
                    T1Client.T1Condensed.S[13] = T1Client.T1.S[13];
                    break;
                }
                // Northwest Territories
                case T1Province.Northwest_Territories:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.NTS2, T1Client.NTS11, T1Client.NT428NRTC);
                    T1Client.T1CForms[72] = T1Client.NT428[ 71];
                    T1Client.T1CForms[73] = T1Client.NT428[ 77];
                    T1Client.T1CForms[74] = T1Client.NT428[ 80];
                    T1Client.T1CForms[75] = T1Client.NT428[ 83];
                    T1Client.T1CForms[96] = T1Client.NT428[ 92];
                    // Slot 137 is written by both the Northwest Territories and Nunavut branches,
                    // each from index 4 of its own 479 group.
                    T1Client.T1CForms[137] = T1Client.NT479[  4];
                    T1Client.T1CForms[164] = T1Client.NT479[  8];
                    T1Client.T1CForms[165] = T1Client.NT479[ 11];
                    T1Client.T1CForms[166] = T1Client.NT479[ 13];
                    T1Client.T1CForms[167] = T1Client.NT479[  6];
                    T1Client.T1CForms[168] = T1Client.NT479[ 14];
                    break;
                }
                // Nunavut
                case T1Province.Nunavut:
                {
                    T1Client.T1CSchedules.ClearReals(112, 113, 114, 115, 116, 117, 118, 119, 120);
                    ((TPrimativeGroup)T1Client.T1CForms).Clear();
                    CalcT1CondensedProvincial(T1Client, T1Client.NUS2, T1Client.NUS11, T1Client.NU428NRTC);
                    // Set after the helper, so NUS2[9] fills schedule slot 112 for Nunavut. Slot
                    // 115 of T1CForms below takes NU428NRTC[48], where Nova Scotia and Prince
                    // Edward Island use 116.
                    T1Client.T1CSchedules[112] = T1Client.NUS2[  9];
                    T1Client.T1CForms[72] = T1Client.NU428[ 67];
                    T1Client.T1CForms[73] = T1Client.NU428[ 73];
                    T1Client.T1CForms[74] = T1Client.NU428[ 76];
                    T1Client.T1CForms[75] = T1Client.NU428[ 79];
                    T1Client.T1CForms[94] = T1Client.NU428[  2];
                    T1Client.T1CForms[115] = T1Client.NU428NRTC[   48];
                    T1Client.T1CForms[137] = T1Client.NU479[  4];
                    T1Client.T1CForms[189] = T1Client.NU479[  6];
                    T1Client.T1CForms[190] = T1Client.NU479[  9];
                    T1Client.T1CForms[191] = T1Client.NU479[ 46];
                    T1Client.T1CForms[192] = T1Client.NU479[ 47];
                    break;
                }
            }
            // This line runs after the switch for every value of T1.B[6], including one that
            // matches no case. It copies the remaining T1 slots into the same indices of
            // T1Condensed.
            T1Client.T1Condensed[310] = T1Client.T1[310];
            T1Client.T1Condensed[311] = T1Client.T1[311];
            // Numeric slot 8 appears among the 310 range here; T1Condensed.S[8], copied at the
            // start, is reached through the S accessor instead.
            T1Client.T1Condensed[ 8] = T1Client.T1[  8];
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
            T1Client.T1Condensed[350] = T1Client.T1[350];
            T1Client.T1Condensed[351] = T1Client.T1[351];
            T1Client.T1Condensed[352] = T1Client.T1[352];
            // The last copies mix S and B slots with numeric slot 355. As everywhere in this
            // method, each keeps the same index and accessor on both sides.
            T1Client.T1Condensed.S[35] = T1Client.T1.S[35];
            T1Client.T1Condensed.S[36] = T1Client.T1.S[36];
            T1Client.T1Condensed.S[37] = T1Client.T1.S[37];
            T1Client.T1Condensed.B[31] = T1Client.T1.B[31];
            T1Client.T1Condensed.B[32] = T1Client.T1.B[32];
            T1Client.T1Condensed.S[40] = T1Client.T1.S[40];
            T1Client.T1Condensed[355] = T1Client.T1[355];
            T1Client.T1Condensed.B[30] = T1Client.T1.B[30];
            T1Client.T1Condensed.S[41] = T1Client.T1.S[41];
            T1Client.T1Condensed.S[42] = T1Client.T1.S[42];
            T1Client.T1Condensed.S[43] = T1Client.T1.S[43];
            T1Client.T1Condensed.S[44] = T1Client.T1.S[44];
        }

        #endregion
    }
}
