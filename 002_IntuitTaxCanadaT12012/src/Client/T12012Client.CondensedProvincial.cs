/*
 * Turns the provincial parts of a T12012Client's T1CForms data into lists of prefix-tagged
 * T1CondensedField entries, then lays such lists out into display arrays on the same client.
 * BuildProv428, BuildProv479 and BuildProvONBEN each append a fixed, ordered run of fields to a
 * list the caller supplies, reading numbers through the T1CForms indexer and text through
 * T1CForms.S. CalcProvCondensedForDisplay filters a list down to the entries worth showing,
 * records through SetProvCondensedDisplayCalc whether anything survived, and writes the survivors
 * into consecutive slots of T1CProvFormsDisplay and its companion arrays. The two schedule methods
 * do a simpler copy of non-zero numeric entries into fixed slots of T1CSchedulesDisplay. These
 * static methods use no state besides the client and the list passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Condensed

        /// <summary>
        /// Appends this form's fields in a fixed order, and the order of the Add calls is the order
        /// in which CalcProvCondensedForDisplay hands out display slots, so inserting or moving a
        /// line shifts every later slot. Nothing is filtered here: zero values are appended too and
        /// are dropped only by the display methods. The list is only appended to, so a reused list
        /// keeps whatever entries it already held.
        /// </summary>
        private static void BuildProv428(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            // Reads run upward from T1CForms index 12 in step with the prefixes, with a few cells
            // from the 240s slotted in where their prefix falls in order.
            condensedFields.Add(new T1CondensedField { Prefix = "5804", Value = T1Client.T1CForms[12] }); 

            condensedFields.Add(new T1CondensedField { Prefix = "5808", Value = T1Client.T1CForms[13] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5812", Value = T1Client.T1CForms[14] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5816", Value = T1Client.T1CForms[15] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5820", Value = T1Client.T1CForms[16] });
            condensedFields.Add(new T1CondensedField { Prefix = "5821", Value = T1Client.T1CForms[17] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5822", Value = T1Client.T1CForms[18] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5823", Value = T1Client.T1CForms[19] });
            // IsGlyphVisible has an effect only when a field reaches the plain numeric branch of
            // CalcProvCondensedForDisplay, where it becomes a 1 in T1CProvFormsDisplayCalc.B for
            // that slot.
            condensedFields.Add(new T1CondensedField { Prefix = "5824", Value = T1Client.T1CForms[20], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5825", Value = T1Client.T1CForms[21] });
            condensedFields.Add(new T1CondensedField { Prefix = "5828", Value = T1Client.T1CForms[22], IsGlyphVisible = true }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5829", Value = T1Client.T1CForms[23], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5830", Value = T1Client.T1CForms[24] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5831", Value = T1Client.T1CForms[25] });

            condensedFields.Add(new T1CondensedField { Prefix = "5832", Value = T1Client.T1CForms[26], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5833", Value = T1Client.T1CForms[27] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5834", Value = T1Client.T1CForms[28] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5835", Value = T1Client.T1CForms[29] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5836", Value = T1Client.T1CForms[30] }); 
            // Index 240 lies outside the sequential run, but the entry is placed by prefix, so it
            // is shown between 5836 and 5838.
            condensedFields.Add(new T1CondensedField { Prefix = "5837", Value = T1Client.T1CForms[240] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5838", Value = T1Client.T1CForms[31] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5839", Value = T1Client.T1CForms[32] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5840", Value = T1Client.T1CForms[33] });
            condensedFields.Add(new T1CondensedField { Prefix = "5841", Value = T1Client.T1CForms[34] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5844", Value = T1Client.T1CForms[35] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5848", Value = T1Client.T1CForms[36] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5849", Value = T1Client.T1CForms[37] });
            condensedFields.Add(new T1CondensedField { Prefix = "5850", Value = T1Client.T1CForms[38] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5852", Value = T1Client.T1CForms[39] });
            condensedFields.Add(new T1CondensedField { Prefix = "5856", Value = T1Client.T1CForms[40] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5860", Value = T1Client.T1CForms[41] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5864", Value = T1Client.T1CForms[42] });
            condensedFields.Add(new T1CondensedField { Prefix = "5868", Value = T1Client.T1CForms[43] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "5872", Value = T1Client.T1CForms[44] });
            condensedFields.Add(new T1CondensedField { Prefix = "5876", Value = T1Client.T1CForms[45] });
            condensedFields.Add(new T1CondensedField { Prefix = "5879", Value = T1Client.T1CForms[46] });
            condensedFields.Add(new T1CondensedField { Prefix = "5880", Value = T1Client.T1CForms[47] });
            condensedFields.Add(new T1CondensedField { Prefix = "5884", Value = T1Client.T1CForms[48] });

            // T1CForms index 49 is not read by this method; the run resumes at 50.
            condensedFields.Add(new T1CondensedField { Prefix = "5896", Value = T1Client.T1CForms[50] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6003", Value = T1Client.T1CForms[51] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6004", Value = T1Client.T1CForms[52] }); 

            condensedFields.Add(new T1CondensedField { Prefix = "6006", Value = T1Client.T1CForms[53], IsGlyphVisible = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6040", Value = T1Client.T1CForms[54] }); 

            condensedFields.Add(new T1CondensedField { Prefix = "6045", Value = T1Client.T1CForms[55], IsGlyphVisible = true }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6047", Value = T1Client.T1CForms[56], IsGlyphVisible = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6070", Value = T1Client.T1CForms[57] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6071", Value = T1Client.T1CForms[58] }); 
            // IsDecimalZero does not keep a zero in the display: a field flagged this way is still
            // dropped when its Value is 0, and the flag only selects display mode 1 for a non-zero
            // value.
            condensedFields.Add(new T1CondensedField { Prefix = "6072", Value = T1Client.T1CForms[59], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6074", Value = T1Client.T1CForms[60], IsDecimalZero = true }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6076", Value = T1Client.T1CForms[61], IsDecimalZero = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6080", Value = T1Client.T1CForms[62], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6083", Value = T1Client.T1CForms[63], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6085", Value = T1Client.T1CForms[64], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6086", Value = T1Client.T1CForms[65], IsGlyphVisible = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6092", Value = T1Client.T1CForms[66], IsGlyphVisible = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6097", Value = T1Client.T1CForms[67], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6099", Value = T1Client.T1CForms[68], IsDecimalZero = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6140", Value = T1Client.T1CForms[69] });
            condensedFields.Add(new T1CondensedField { Prefix = "6147", Value = T1Client.T1CForms[70] });
            condensedFields.Add(new T1CondensedField { Prefix = "6150", Value = T1Client.T1CForms[71] });
            condensedFields.Add(new T1CondensedField { Prefix = "6151", Value = T1Client.T1CForms[72], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6152", Value = T1Client.T1CForms[73], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6153", Value = T1Client.T1CForms[74], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6154", Value = T1Client.T1CForms[75], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6155", Value = T1Client.T1CForms[76] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6156", Value = T1Client.T1CForms[77], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6157", Value = T1Client.T1CForms[78] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6158", Value = T1Client.T1CForms[79] }); 
            condensedFields.Add(new T1CondensedField { Prefix = "6159", Value = T1Client.T1CForms[80] });
            condensedFields.Add(new T1CondensedField { Prefix = "6167", Value = T1Client.T1CForms[81], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6173", Value = T1Client.T1CForms[82] });
            condensedFields.Add(new T1CondensedField { Prefix = "6175", Value = T1Client.T1CForms[83] });
            condensedFields.Add(new T1CondensedField { Prefix = "6176", Value = T1Client.T1CForms[84] });
            condensedFields.Add(new T1CondensedField { Prefix = "6186", Value = T1Client.T1CForms[85], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6187", Value = T1Client.T1CForms[86] });
            condensedFields.Add(new T1CondensedField { Prefix = "6188", Value = T1Client.T1CForms[87] });
            condensedFields.Add(new T1CondensedField { Prefix = "6189", Value = T1Client.T1CForms[88] });
            condensedFields.Add(new T1CondensedField { Prefix = "6195", Value = T1Client.T1CForms[89] });
            condensedFields.Add(new T1CondensedField { Prefix = "6197", Value = T1Client.T1CForms[90] });
            condensedFields.Add(new T1CondensedField { Prefix = "6199", Value = T1Client.T1CForms[91] });
            condensedFields.Add(new T1CondensedField { Prefix = "6210", Value = T1Client.T1CForms[92] });
            condensedFields.Add(new T1CondensedField { Prefix = "6228", Value = T1Client.T1CForms[93] });
            condensedFields.Add(new T1CondensedField { Prefix = "6229", Value = T1Client.T1CForms[94] });
            condensedFields.Add(new T1CondensedField { Prefix = "6238", Value = T1Client.T1CForms[95] });
            condensedFields.Add(new T1CondensedField { Prefix = "6255", Value = T1Client.T1CForms[96] });
            condensedFields.Add(new T1CondensedField { Prefix = "6269", Value = T1Client.T1CForms[97], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6275", Value = T1Client.T1CForms[98], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6276", Value = T1Client.T1CForms[99], IsGlyphVisible = true });

            condensedFields.Add(new T1CondensedField { Prefix = "6338", Value = T1Client.T1CForms[100] });
            condensedFields.Add(new T1CondensedField { Prefix = "6339", Value = T1Client.T1CForms[101] });
            condensedFields.Add(new T1CondensedField { Prefix = "6340", Value = T1Client.T1CForms[102] });
            condensedFields.Add(new T1CondensedField { Prefix = "6341", Value = T1Client.T1CForms[103] });
            condensedFields.Add(new T1CondensedField { Prefix = "6342", Value = T1Client.T1CForms[104], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6350", Value = T1Client.T1CForms[105], IsGlyphVisible = true });

            // Index 242 is slotted in by prefix order between the 6350 and 6355 entries, as 241 is
            // further down at 6364.
            condensedFields.Add(new T1CondensedField { Prefix = "6351", Value = T1Client.T1CForms[242] });

            condensedFields.Add(new T1CondensedField { Prefix = "6355", Value = T1Client.T1CForms[106], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6356", Value = T1Client.T1CForms[107], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6357", Value = T1Client.T1CForms[108], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6360", Value = T1Client.T1CForms[109], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6361", Value = T1Client.T1CForms[110], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6362", Value = T1Client.T1CForms[111], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6363", Value = T1Client.T1CForms[112], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6364", Value = T1Client.T1CForms[241] });
            condensedFields.Add(new T1CondensedField { Prefix = "6368", Value = T1Client.T1CForms[113] });
            condensedFields.Add(new T1CondensedField { Prefix = "6370", Value = T1Client.T1CForms[114], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6371", Value = T1Client.T1CForms[115], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6372", Value = T1Client.T1CForms[116], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6374", Value = T1Client.T1CForms[117], IsGlyphVisible = true });
            // This entry carries text from T1CForms.S instead of a number, so it is shown only
            // when the text is non-empty and not exactly "0", and it takes display mode 2; numeric
            // cell 118, which the run would otherwise reach here, is not read.
            condensedFields.Add(new T1CondensedField { Prefix = "6378", ValueString = T1Client.T1CForms.S[5] });
            condensedFields.Add(new T1CondensedField { Prefix = "6379", Value = T1Client.T1CForms[119] });

            condensedFields.Add(new T1CondensedField { Prefix = "6384", Value = T1Client.T1CForms[120] });

            condensedFields.Add(new T1CondensedField { Prefix = "6881", Value = T1Client.T1CForms[121], IsGlyphVisible = true });
        }

        /// <summary>
        /// Same pattern as BuildProv428 for the second provincial form: an ordered run reading
        /// T1CForms 122 to 192, with cells 245 to 248 interleaved at the positions of their
        /// prefixes and text taken from S[0] and S[6].
        /// </summary>
        private static void BuildProv479(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            condensedFields.Add(new T1CondensedField { Prefix = "5970", Value = T1Client.T1CForms[122], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5971", Value = T1Client.T1CForms[123] });
            condensedFields.Add(new T1CondensedField { Prefix = "5972", Value = T1Client.T1CForms[124] });
            condensedFields.Add(new T1CondensedField { Prefix = "5973", Value = T1Client.T1CForms[125], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5974", Value = T1Client.T1CForms[126] });
            condensedFields.Add(new T1CondensedField { Prefix = "5975", Value = T1Client.T1CForms[127] });
            condensedFields.Add(new T1CondensedField { Prefix = "5976", Value = T1Client.T1CForms[128], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5977", Value = T1Client.T1CForms[129] });
            condensedFields.Add(new T1CondensedField { Prefix = "5978", Value = T1Client.T1CForms[130] });
            condensedFields.Add(new T1CondensedField { Prefix = "5979", Value = T1Client.T1CForms[131], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "5980", Value = T1Client.T1CForms[132], IsGlyphVisible = true });

            // Index 247 is one of the later cells placed by prefix; 248, 246 and 245 are slotted
            // in the same way further down.
            condensedFields.Add(new T1CondensedField { Prefix = "6048", Value = T1Client.T1CForms[247] });

            condensedFields.Add(new T1CondensedField { Prefix="6049", Value = T1Client.T1CForms[133], IsGlyphVisible=true });
            condensedFields.Add(new T1CondensedField { Prefix = "6050", Value = T1Client.T1CForms[134], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6051", Value = T1Client.T1CForms[135], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6053", Value = T1Client.T1CForms[136] });
            condensedFields.Add(new T1CondensedField { Prefix = "6054", Value = T1Client.T1CForms[137] });
            condensedFields.Add(new T1CondensedField { Prefix = "6055", Value = T1Client.T1CForms[138] });
            condensedFields.Add(new T1CondensedField { Prefix = "6056", Value = T1Client.T1CForms[139], IsGlyphVisible=true });

            condensedFields.Add(new T1CondensedField { Prefix = "6063", Value = T1Client.T1CForms[248] });

            // Text field from S[0]; numeric cell 140 is skipped in its place.
            condensedFields.Add(new T1CondensedField { Prefix = "6089", ValueString = T1Client.T1CForms.S[0] });
            condensedFields.Add(new T1CondensedField { Prefix = "6090", Value = T1Client.T1CForms[141] });
            condensedFields.Add(new T1CondensedField { Prefix = "6095", Value = T1Client.T1CForms[142] });
            // Prefixes 6097 and 6099 also occur in BuildProv428 with other cells and flags; the
            // repeats only meet if a caller puts both runs into one list.
            condensedFields.Add(new T1CondensedField { Prefix = "6097", Value = T1Client.T1CForms[143] });
            condensedFields.Add(new T1CondensedField { Prefix = "6099", Value = T1Client.T1CForms[144] });
            condensedFields.Add(new T1CondensedField { Prefix = "6105", Value = T1Client.T1CForms[145] });
            condensedFields.Add(new T1CondensedField { Prefix = "6110", Value = T1Client.T1CForms[146] });
            condensedFields.Add(new T1CondensedField { Prefix = "6112", Value = T1Client.T1CForms[147] });
            condensedFields.Add(new T1CondensedField { Prefix = "6114", Value = T1Client.T1CForms[148] });
            condensedFields.Add(new T1CondensedField { Prefix = "6116", Value = T1Client.T1CForms[149] });
            condensedFields.Add(new T1CondensedField { Prefix = "6120", Value = T1Client.T1CForms[150] });
            condensedFields.Add(new T1CondensedField { Prefix = "6122", Value = T1Client.T1CForms[151] });
            condensedFields.Add(new T1CondensedField { Prefix = "6124", Value = T1Client.T1CForms[152] });
            condensedFields.Add(new T1CondensedField { Prefix = "6125", Value = T1Client.T1CForms[153], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6126", Value = T1Client.T1CForms[154] });
            condensedFields.Add(new T1CondensedField { Prefix = "6130", Value = T1Client.T1CForms[155], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6131", Value = T1Client.T1CForms[156], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6134", Value = T1Client.T1CForms[157], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6136", Value = T1Client.T1CForms[246] });
            condensedFields.Add(new T1CondensedField { Prefix = "6138", Value = T1Client.T1CForms[158], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6139", Value = T1Client.T1CForms[159], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6143", Value = T1Client.T1CForms[160], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6145", Value = T1Client.T1CForms[161] });
            condensedFields.Add(new T1CondensedField { Prefix = "6146", Value = T1Client.T1CForms[162] });
            condensedFields.Add(new T1CondensedField { Prefix = "6148", Value = T1Client.T1CForms[163], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6247", Value = T1Client.T1CForms[164] });
            condensedFields.Add(new T1CondensedField { Prefix = "6248", Value = T1Client.T1CForms[165] });
            condensedFields.Add(new T1CondensedField { Prefix = "6249", Value = T1Client.T1CForms[166] });
            condensedFields.Add(new T1CondensedField { Prefix = "6250", Value = T1Client.T1CForms[167] });
            condensedFields.Add(new T1CondensedField { Prefix = "6251", Value = T1Client.T1CForms[168] });
            condensedFields.Add(new T1CondensedField { Prefix = "6266", Value = T1Client.T1CForms[169] });
            condensedFields.Add(new T1CondensedField { Prefix = "6309", Value = T1Client.T1CForms[170] });
            condensedFields.Add(new T1CondensedField { Prefix = "6310", Value = T1Client.T1CForms[171] });
            condensedFields.Add(new T1CondensedField { Prefix = "6311", Value = T1Client.T1CForms[245] });
            condensedFields.Add(new T1CondensedField { Prefix = "6320", Value = T1Client.T1CForms[172], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6322", Value = T1Client.T1CForms[173], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6324", Value = T1Client.T1CForms[174] });
            condensedFields.Add(new T1CondensedField { Prefix = "6325", Value = T1Client.T1CForms[175], IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6326", Value = T1Client.T1CForms[176], IsDecimalZero = true });
            // Text from S[6]; numeric cell 177 is not read in its place.
            condensedFields.Add(new T1CondensedField { Prefix = "6327", ValueString = T1Client.T1CForms.S[6] });
            condensedFields.Add(new T1CondensedField { Prefix = "6352", Value = T1Client.T1CForms[178], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6353", Value = T1Client.T1CForms[179], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6354", Value = T1Client.T1CForms[180], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6380", Value = T1Client.T1CForms[181], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6381", Value = T1Client.T1CForms[182], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6382", Value = T1Client.T1CForms[183], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6383", Value = T1Client.T1CForms[184], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6385", Value = T1Client.T1CForms[185] });
            condensedFields.Add(new T1CondensedField { Prefix = "6386", Value = T1Client.T1CForms[186], IsGlyphVisible = true});
            condensedFields.Add(new T1CondensedField { Prefix = "6387", Value = T1Client.T1CForms[187], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6389", Value = T1Client.T1CForms[188], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6390", Value = T1Client.T1CForms[189], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6391", Value = T1Client.T1CForms[190] });
            condensedFields.Add(new T1CondensedField { Prefix = "6394", Value = T1Client.T1CForms[191], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = "6399", Value = T1Client.T1CForms[192], IsGlyphVisible = true });
        }

        /// <summary>
        /// Builds the short list for the third provincial form type, mixing four numeric cells with
        /// five text cells. Several prefixes here (6089, 6110, 6112, 6114) also appear in
        /// BuildProv479 but read different cells.
        /// </summary>
        private static void BuildProvONBEN(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6089", ValueString = T1Client.T1CForms.S[7] });
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6110", Value = T1Client.T1CForms[195] });
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6112", Value = T1Client.T1CForms[196] });
            // S[1] to S[4] fill the prefixes between numeric cells 196 and 201, and cells 197 to
            // 200 are not read.
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6113", ValueString = T1Client.T1CForms.S[1] });
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6114", ValueString = T1Client.T1CForms.S[2] });
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6118", ValueString = T1Client.T1CForms.S[3] }); 
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6119", ValueString = T1Client.T1CForms.S[4] }); 
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6121", Value = T1Client.T1CForms[201] });
            CondensedFieldList.Add(new T1CondensedField { Prefix = "6123", Value = T1Client.T1CForms[202] });
        }

        #region Provincial Schedules Display Calc 

        /// <summary>
        /// Copies each field whose numeric Value is non-zero, in list order, into schedule display
        /// slots 400 to 408, writing the prefix to S and the amount to R of the same slot. Only
        /// Value is tested, so text and the IsZeroBlankDisplay and IsDecimalZero flags play no
        /// part. Example: if only the second and fifth fields are non-zero, they land in 400 and
        /// 401, and slots after the last match are not written by this call.
        /// </summary>
        private static void CalcProvSchedule2ForDisplay(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            int count = 0;
            // Nine slots exist and count indexes this array directly, so the list is expected to
            // hold at most nine non-zero values.
            int[] headerArray = new int[] { 400, 401, 402, 403, 404, 405, 406, 407, 408 };

            foreach (var field in condensedFields.Where(field => field.Value != 0).ToList())
            {
                var index = headerArray[count];
                T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
                T1Client.T1CSchedulesDisplay.R[index] = field.Value;
                count++;
            }
        }

        /// <summary>
        /// Same copy as the Schedule 2 method, but into the four slots 409 to 412, which start
        /// right after that method's range, so the two never write each other's slots; at most four
        /// non-zero values fit.
        /// </summary>
        private static void CalcProvSchedule11ForDisplay(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            int count = 0;
            int[] headerArray = new int[] { 409, 410, 411, 412 };

            foreach (var field in condensedFields.Where(field => field.Value != 0).ToList())
            {
                var index = headerArray[count];
                T1Client.T1CSchedulesDisplay.S[index] = field.Prefix;
                T1Client.T1CSchedulesDisplay.R[index] = field.Value;
                count++;
            }
        }
        #endregion

        #region Common Provincial Display base methods

        /// <summary>
        /// Records in one T1Condensed.B flag per form type whether the list produced anything to
        /// display: 1 when at least one field survived the filter, 0 otherwise. The flag is
        /// rewritten on each call, so an empty list resets a flag left at 1 by an earlier call. A
        /// form type not named in the switch leaves all three flags as they were.
        /// </summary>
        private static void SetProvCondensedDisplayCalc(T12012Client T1Client, bool fieldListHasElements, T1CondensedProvincialForms formType)
        {
            switch (formType)
            {
                case T1CondensedProvincialForms.cpfForm428:
                    T1Client.T1Condensed.B[35] = (fieldListHasElements)? ((byte)1) : ((byte)0);
                    break;
                case T1CondensedProvincialForms.cpfForm479:
                    T1Client.T1Condensed.B[36] = (fieldListHasElements) ? ((byte)1) : ((byte)0);
                    break;
                case T1CondensedProvincialForms.cpfOnBen:
                    T1Client.T1Condensed.B[37] = (fieldListHasElements) ? ((byte)1) : ((byte)0);
                    break;
            }
        }

        /// <summary>
        /// Lays out one provincial form's field list into the T1CProvFormsDisplay arrays, starting
        /// at the slot numbered by formType's integer value and moving up one slot per surviving
        /// field. A field survives when its Value is non-zero, when its ValueString is non-empty
        /// and not exactly "0", or when IsZeroBlankDisplay is set. Example: given 5804 with Value
        /// 0, 5808 with Value 150 and 5812 with Value 0 and IsDecimalZero, only 5808 survives and
        /// takes the first slot as a plain numeric entry.
        /// </summary>
        private static void CalcProvCondensedForDisplay(T12012Client T1Client, T1CondensedProvincialForms formType, List<T1CondensedField> condensedFields)
        {
            // The enum value doubles as the first slot number, so two form types' runs overlap,
            // and later writes overwrite earlier ones, unless their enum values are at least as
            // far apart as the longer run of survivors.
            int index = (int)formType;
            // CompareTo("0") yields 0 only for text equal to "0", so a ValueString of "0" with a
            // zero Value is dropped unless IsZeroBlankDisplay is set, while other text such as
            // "00" is kept.
            var nonEmptyFields = condensedFields.Where(field => field.Value != 0 || (!String.IsNullOrEmpty(field.ValueString) && !field.ValueString.CompareTo("0").Equals(0)) || field.IsZeroBlankDisplay);
            // The query is deferred, so it runs once for Count and again in the loop; both passes
            // see the same fields because the list is not changed in between.
            bool fieldListHasElements = nonEmptyFields.Count() > 0;
            
            // The flag is written before any slot; with an empty result it becomes 0 and the loop
            // below writes nothing.
            SetProvCondensedDisplayCalc(T1Client, fieldListHasElements, formType);

            foreach (var field in nonEmptyFields)
            {
                // The prefix is written to the S array of the slot for every survivor, whichever
                // value mode it takes below.
                T1Client.T1CProvFormsDisplay.S[index] = field.Prefix;

                // Mode precedence is non-empty text first, then IsDecimalZero, then
                // IsZeroBlankDisplay, and only a field with none of these takes the plain numeric
                // path. A field with ValueString set stays in mode 2 even when its Value is
                // non-zero, and that Value is not stored.
                if (!String.IsNullOrEmpty(field.ValueString))
                {
                    T1Client.T1CProvFormsDisplay.B[index] = 2;
                    T1Client.T1CProvFormsDisplayCalc.S[index] = field.ValueString;
                }
                else if(field.IsDecimalZero)
                {
                    // Mode 1 stores the amount in T1CProvFormsDisplayCalc instead of the main
                    // array.
                    T1Client.T1CProvFormsDisplay.B[index] = 1;
                    T1Client.T1CProvFormsDisplayCalc[index] = field.Value;
                }
                else if (field.IsZeroBlankDisplay)
                {
                    // Mode 3 is the only route by which a zero Value reaches the display, and its
                    // amount goes to T1CProvFormsDisplaySupp.
                    T1Client.T1CProvFormsDisplay.B[index] = 3;
                    T1Client.T1CProvFormsDisplaySupp[index] = field.Value;
                }
                else
                {
                    // Plain numeric entries go into the main array, and the glyph flag is written
                    // only on this path; unlike the other three branches, this one assigns no mode
                    // byte.
                    T1Client.T1CProvFormsDisplay[index] = field.Value;
                    T1Client.T1CProvFormsDisplayCalc.B[index] = field.IsGlyphVisible ? (byte)1 : (byte)0;
                }

                // The slot advances only for surviving fields, so dropped fields leave no gaps
                // between displayed ones.
                index++;
            }
        }

        #endregion

        #endregion
    }
}
