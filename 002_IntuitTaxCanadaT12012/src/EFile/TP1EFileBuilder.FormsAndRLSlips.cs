/*
 * Copies amounts, strings and flags from the client's computed form data into XML elements of an
 * e-file return. Each builder reads numbered cells (R for amounts and dates, S for strings, B for
 * flags) and passes them to the Add helpers, usually with a trailing bool condition for that
 * field. Most conditions are local bools, each set from whether one key amount is positive. The
 * slip builders (RL1, RL2, RL3, RL15, RL22) add their slip under a shared "Releves" child of the
 * return, reusing it if an earlier builder already added it. Four of the builders append one
 * "Releve" element per call.
 */
#pragma warning disable

using Intuit.Tax.Canada.T12011.EFile;
using System.Xml.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Form;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Writes section 1 only when T1Info.B[11] equals 6 and at least one of TP752 cells 6, 19
        /// or 25 is positive. The form `!(x &lt;= 0)` is true for positive values. For example,
        /// R[6]=0 and R[19]=500 still enter the block.
        /// </summary>
        private static void BuildTP75(T12012Client t1Client, XElement tp75)
        {
            // If rental property exists
            if ((int)t1Client.T1Info.B[11] == 6)
            {
                // Section 1
                if (
                    !(t1Client.TP752[6] <= 0) ||
                    !(t1Client.TP752[19] <= 0) ||
                    !(t1Client.TP752[25] <= 0)
                    )
                {
                    // b1 is the condition for the income lines QA1, QA2 and QA5. QA6 writes R[6]
                    // itself with a true condition, so it is passed even when b1 is false.
                    bool b1 = t1Client.TP752.R[6] > 0;
                    tp75.AddCurrencyValue("QA1", t1Client.TP752.R[1], b1);
                    tp75.AddCurrencyValue("QA2", t1Client.TP752.R[2], b1);
                    tp75.AddCurrencyValue("QA5", t1Client.TP752.R[5], b1);
                    tp75.AddCurrencyValue("QA6", t1Client.TP752.R[6], true);
                    // b2, from R[18], is the condition for the expense lines. Field suffixes and
                    // source indexes are not consecutive (QA20 takes R[7], QA24 takes R[11]), so
                    // keep each pair together when editing.
                    bool b2 = t1Client.TP752.R[18] > 0;
                    tp75.AddCurrencyValue("QA20", t1Client.TP752.R[7], b2);
                    tp75.AddCurrencyValue("QA21", t1Client.TP752.R[8], b2);
                    tp75.AddCurrencyValue("QA22", t1Client.TP752.R[9], b2);
                    tp75.AddCurrencyValue("QA24", t1Client.TP752.R[11], b2);
                    tp75.AddCurrencyValue("QA29", t1Client.TP752.R[15], b2);
                    tp75.AddCurrencyValue("QA31", t1Client.TP752.R[17], b2);
                    tp75.AddCurrencyValue("QA33", t1Client.TP752.R[19], b2);
                    tp75.AddCurrencyValue("QA34", t1Client.TP752.R[20], b2);
                    // b3 comes from R[25], which QA44 writes with a true condition, just as QA6
                    // does for b1.
                    bool b3 = t1Client.TP752.R[25] > 0;
                    tp75.AddCurrencyValue("QA40", t1Client.TP752.R[21], b3);
                    tp75.AddCurrencyValue("QA41", t1Client.TP752.R[22], b3);
                    tp75.AddCurrencyValue("QA42", t1Client.TP752.R[23], b3);
                    tp75.AddCurrencyValue("QA44", t1Client.TP752.R[25], true);
                    tp75.AddCurrencyValue("QA50", t1Client.TP752.R[29], b3);
                    // QA51 uses R[18] > 0, the same test as b2, rather than b3, although it sits
                    // among the b3 fields.
                    tp75.AddCurrencyValue("QA51", t1Client.TP752.R[33], t1Client.TP752.R[18] > 0);
                    tp75.AddCurrencyValue("QA52", t1Client.TP752.R[37], b3);
                    tp75.AddStringValue("QA211", t1Client.TP752.S[3]);
                    tp75.AddStringValue("QA212", FormatIdentificationNumber(t1Client.TP752.S[4]));
                    // QA213 joins S[5] and S[6] with no separator. QA215 strips phone formatting
                    // down to a length argument of 10.
                    tp75.AddStringValue("QA213", t1Client.TP752.S[5] + t1Client.TP752.S[6]);
                    tp75.AddStringValue("QA214", t1Client.TP752.S[7]);
                    tp75.AddStringValue("QA215", StripPhoneNumberFormatting(t1Client.TP752.S[8], 10));
                    // QA221 requires B[1] to be exactly 1, while b4 accepts any positive B[1].
                    // With B[1]=2, the b4 fields are enabled but QA221's condition is false.
                    tp75.AddNumberValue("QA221", 1, t1Client.TP752.B[1] == 1);
                    bool b4 = t1Client.TP752.B[1] > 0;
                    // QA22A takes its string from TP1EFILE.S[18], not from TP752.
                    tp75.AddStringValue("QA22A", t1Client.TP1EFILE.S[18], b4);
                    tp75.AddDateValue("QA22B", t1Client.TP752.R[43], b4);
                    // QA22C and QA22D are passed without a condition argument, unlike QA22B.
                    tp75.AddDateValue("QA22C", t1Client.TP752.R[38]);
                    tp75.AddDateValue("QA22D", t1Client.TP752.R[39]);
                    tp75.AddNumberValue("QA223", 1, t1Client.TP752.B[2] == 1 && b4);
                    tp75.AddCurrencyValue("QA22E", t1Client.TP752.R[40], b4);
                    tp75.AddCurrencyValue("QA22F", t1Client.TP752.R[41], b4);
                    tp75.AddCurrencyValue("QA22G", t1Client.TP752.R[42], b4);
                    tp75.AddNumberValue("QA224", 1, b4 && t1Client.TP752.B[3] == 1);
                    // QA231 writes the constant 1 when b4 holds and S[9] is neither null nor
                    // empty.
                    tp75.AddNumberValue("QA231", 1, b4 && !string.IsNullOrEmpty(t1Client.TP752.S[9]));
                }
            }
        }

        /// <summary>
        /// Fills tp78 only when TP78[80] is positive and B[7] is exactly 1. The entry test uses the
        /// form's indexer for cell 80, while QF42 and b4 read R[80].
        /// </summary>
        private static void BuildTP78(T12012Client t1Client, XElement tp78)
        {
            if (t1Client.TP78[80] > 0 && t1Client.TP78.B[7] == 1)
            {
                // b1 comes from R[25], which is also written as QF12. QF3, QF4 and QF5 map R[18],
                // R[17] and R[16] in reverse order.
                bool b1 = t1Client.TP78.R[25] > 0;

                tp78.AddDateValue("QF01", t1Client.TP78.R[55], b1);
                tp78.AddDateValue("QF02", t1Client.TP78.R[56], b1);

                tp78.AddCurrencyValue("QF1", t1Client.TP78.R[14], b1);
                tp78.AddCurrencyValue("QF2", t1Client.TP78.R[15], b1);
                tp78.AddCurrencyValue("QF3", t1Client.TP78.R[18], b1);
                tp78.AddCurrencyValue("QF4", t1Client.TP78.R[17], b1);
                tp78.AddCurrencyValue("QF5", t1Client.TP78.R[16], b1);
                tp78.AddCurrencyValue("QF7", t1Client.TP78.R[20], b1);
                tp78.AddCurrencyValue("QF8", t1Client.TP78.R[21], b1);
                tp78.AddCurrencyValue("QF11", t1Client.TP78.R[24], b1);
                tp78.AddCurrencyValue("QF12", t1Client.TP78.R[25], b1);

                // b2 is the condition for QF14 through QF19 and comes from R[62], the last of that
                // group (QF19).
                bool b2 = t1Client.TP78.R[62] > 0;

                tp78.AddCurrencyValue("QF14", t1Client.TP78.R[57], b2);
                tp78.AddCurrencyValue("QF15", t1Client.TP78.R[58], b2);
                tp78.AddCurrencyValue("QF16", t1Client.TP78.R[59], b2);
                tp78.AddCurrencyValue("QF18", t1Client.TP78.R[61], b2);
                tp78.AddCurrencyValue("QF19", t1Client.TP78.R[62], b2);

                // b3 comes from R[79], written as QF41. QF26 to QF28 go through AddNumberValue,
                // not AddCurrencyValue.
                bool b3 = t1Client.TP78.R[79] > 0;

                tp78.AddStringValue("QF25", t1Client.TP78.S[7], b3);
                tp78.AddNumberValue("QF26", t1Client.TP78.R[63], b3);
                tp78.AddNumberValue("QF27", t1Client.TP78.R[64], b3);
                tp78.AddNumberValue("QF28", t1Client.TP78.R[65], b3);
                tp78.AddCurrencyValue("QF29", t1Client.TP78.R[66], b3);
                tp78.AddCurrencyValue("QF30", t1Client.TP78.R[67], b3);
                tp78.AddCurrencyValue("QF31", t1Client.TP78.R[68], b3);
                tp78.AddCurrencyValue("QF32", t1Client.TP78.R[69], b3);
                tp78.AddCurrencyValue("QF33", t1Client.TP78.R[70], b3);
                tp78.AddCurrencyValue("QF34", t1Client.TP78.R[71], b3);
                tp78.AddCurrencyValue("QF35", t1Client.TP78.R[72], b3);
                tp78.AddCurrencyValue("QF36", t1Client.TP78.R[73], b3);
                tp78.AddCurrencyValue("QF37", t1Client.TP78.R[74], b3);
                tp78.AddStringValue("QF371", t1Client.TP78.S[12], b3);
                tp78.AddCurrencyValue("QF39", t1Client.TP78.R[77], b3);
                tp78.AddCurrencyValue("QF40", t1Client.TP78.R[78], b3);
                tp78.AddCurrencyValue("QF41", t1Client.TP78.R[79], b3);
                // QF42 has no condition argument.
                tp78.AddCurrencyValue("QF42", t1Client.TP78.R[80]);

                // QFA and QFB take entries 0 and 1 of the TP78CCAClass101 group, with the last
                // argument selecting 2, 3 or 4. QFC uses entry 0 of TP78CCAClass10.
                tp78.AddExpandingCurrencyValue("QFA2", t1Client.TP78CCAClass101, 0, 2);
                tp78.AddExpandingCurrencyValue("QFA3", t1Client.TP78CCAClass101, 0, 3);
                tp78.AddExpandingCurrencyValue("QFA4", t1Client.TP78CCAClass101, 0, 4);
                tp78.AddExpandingCurrencyValue("QFB2", t1Client.TP78CCAClass101, 1, 2);
                tp78.AddExpandingCurrencyValue("QFB3", t1Client.TP78CCAClass101, 1, 3);
                tp78.AddExpandingCurrencyValue("QFB4", t1Client.TP78CCAClass101, 1, 4);

                tp78.AddExpandingCurrencyValue("QFC2", t1Client.TP78CCAClass10, 0, 2);
                tp78.AddExpandingCurrencyValue("QFC3", t1Client.TP78CCAClass10, 0, 3);
                tp78.AddExpandingCurrencyValue("QFC4", t1Client.TP78CCAClass10, 0, 4);
                
                tp78.AddStringValue("QFD1", t1Client.TP78.S[2]);
                // QFD2 passes S[4] through FormatIdentificationNumber, and QFD5 strips phone
                // formatting from S[3].
                tp78.AddStringValue("QFD2", FormatIdentificationNumber(t1Client.TP78.S[4]));
                tp78.AddStringValue("QFD3", t1Client.TP78.S[8]);
                tp78.AddStringValue("QFD4", t1Client.TP78.S[10]);
                tp78.AddStringValue("QFD5", StripPhoneNumberFormatting(t1Client.TP78.S[3], 10));

                // The block can only be entered when B[7] is 1, so QFE1's condition always holds
                // here.
                tp78.AddNumberValue("QFE1", 1, t1Client.TP78.B[7] == 1);

                // b4 repeats the B[7] test and adds R[80] > 0, read through R rather than the
                // indexer used at entry.
                bool b4 = t1Client.TP78.B[7] == 1 && t1Client.TP78.R[80] > 0;

                tp78.AddDateValue("QFE21", t1Client.TP78.R[0], b4);
                tp78.AddDateValue("QFE22", t1Client.TP78.R[1], b4);
               
                // Each checkbox field writes 1 when its flag is exactly 1. QFF91 writes the amount
                // R[82] under the same B[14] test as QFF9.
                tp78.AddNumberValue("QFF3", 1, t1Client.TP78.B[8] == 1);
                tp78.AddNumberValue("QFF4", 1, t1Client.TP78.B[9] == 1);
                tp78.AddNumberValue("QFF5", 1, t1Client.TP78.B[10] == 1);
                tp78.AddNumberValue("QFF6", 1, t1Client.TP78.B[11] == 1);
                tp78.AddNumberValue("QFF7", 1, t1Client.TP78.B[12] == 1);
                tp78.AddNumberValue("QFF8", 1, t1Client.TP78.B[13] == 1);
                tp78.AddNumberValue("QFF9", 1, t1Client.TP78.B[14] == 1);
                tp78.AddNumberValue("QFF91", t1Client.TP78.R[82], t1Client.TP78.B[14] == 1);
                tp78.AddNumberValue("QFF10", 1, t1Client.TP78.B[15] == 1);

                // QFF1A to QFF1E are passed with no condition, as are the QF11A–QF13C amounts
                // below.
                tp78.AddCurrencyValue("QFF1A", t1Client.TP78.R[83]);
                tp78.AddNumberValue("QFF1B", t1Client.TP78.R[84]);
                tp78.AddCurrencyValue("QFF1C", t1Client.TP78.R[85]);
                tp78.AddCurrencyValue("QFF1D", t1Client.TP78.R[86]);
                tp78.AddStringValue("QFF1E", t1Client.TP78.S[11]);

                tp78.AddNumberValue("QFF11", 1, t1Client.TP78.B[16] == 1);

                // These amounts come from consecutive cells R[87] to R[95] but are written as
                // QF11/12/13 with suffixes A, B and C. QFF12 sits between the B and C groups.
                tp78.AddCurrencyValue("QF11A", t1Client.TP78.R[87]);
                tp78.AddCurrencyValue("QF12A", t1Client.TP78.R[88]);
                tp78.AddCurrencyValue("QF13A", t1Client.TP78.R[89]);
                tp78.AddCurrencyValue("QF11B", t1Client.TP78.R[90]);
                tp78.AddCurrencyValue("QF12B", t1Client.TP78.R[91]);
                tp78.AddCurrencyValue("QF13B", t1Client.TP78.R[92]);

                tp78.AddStringValue("QFF12", t1Client.TP78.S[13]);

                tp78.AddCurrencyValue("QF11C", t1Client.TP78.R[93]);
                tp78.AddCurrencyValue("QF12C", t1Client.TP78.R[94]);
                tp78.AddCurrencyValue("QF13C", t1Client.TP78.R[95]);

                // QF23 writes 1 when S[5] is neither null nor empty.
                tp78.AddNumberValue("QF23", 1, !string.IsNullOrEmpty(t1Client.TP78.S[5]));
            }
        }

        /// <summary>
        /// The element parameter is named tp643 but receives the TP784 fields. QM5 to QM8 use the
        /// indexer and QM12 uses R[12]. Everything is skipped when R[12] is zero; a negative R[12]
        /// still passes.
        /// </summary>
        private static void BuildTP784(T12012Client t1Client, XElement tp643)
        {
            if (t1Client.TP784.R[12] != 0)
            {
                tp643.AddCurrencyValue("QM5", t1Client.TP784[5]);
                tp643.AddCurrencyValue("QM6", t1Client.TP784[6]);
                tp643.AddCurrencyValue("QM7", t1Client.TP784[7]);
                tp643.AddCurrencyValue("QM8", t1Client.TP784[8]);
                tp643.AddCurrencyValue("QM12", t1Client.TP784.R[12]);
            }
        }

        /// <summary>
        /// Runs with no entry test. b1 is true when either R[7] or R[34] is positive.
        /// </summary>
        private static void BuildTP96532(T12012Client t1Client, XElement tp96532)
        {
            bool b1 = t1Client.TP96532.R[7] > 0 || t1Client.TP96532.R[34] > 0;
            tp96532.AddCurrencyValue("DD5", t1Client.TP96532.R[64], b1);
            tp96532.AddCurrencyValue("DD13", t1Client.TP96532.R[7], b1);

            // b2 implies b1, so `b1 && b2` equals b2. For example, R[7]=100 and R[34]=0 give b1
            // true and b2 false: DD5, DD13 and DD29 get true while DD25, DD26 and DD28 get false.
            bool b2 = t1Client.TP96532.R[34] > 0;
            tp96532.AddCurrencyValue("DD25", t1Client.TP96532.R[32], b1 && b2);
            tp96532.AddCurrencyValue("DD26", t1Client.TP96532.R[33], b1 && b2);
            tp96532.AddCurrencyValue("DD28", t1Client.TP96532.R[67], b1 && b2);
            tp96532.AddCurrencyValue("DD29", t1Client.TP96532.R[34], b1);
        }

        /// <summary>
        /// All twenty fields share one condition, B[0] &gt; 0. Source cells are not in field order
        /// (DE10 takes R[80], DE11 takes R[68]).
        /// </summary>
        private static void BuildTP96555(T12012Client t1Client, XElement tp96555)
        {
            bool b1 = t1Client.TP96555.B[0] > 0;
            tp96555.AddCurrencyValue("DE5", t1Client.TP96555.R[4], b1);
            tp96555.AddCurrencyValue("DE10", t1Client.TP96555.R[80], b1);
            tp96555.AddCurrencyValue("DE11", t1Client.TP96555.R[68], b1);
            tp96555.AddCurrencyValue("DE12", t1Client.TP96555.R[69], b1);
            tp96555.AddCurrencyValue("DE16", t1Client.TP96555.R[70], b1);
            tp96555.AddCurrencyValue("DE17", t1Client.TP96555.R[77], b1);
            tp96555.AddCurrencyValue("DE21", t1Client.TP96555.R[82], b1);
            tp96555.AddCurrencyValue("DE24", t1Client.TP96555.R[106], b1);
            tp96555.AddCurrencyValue("DE26", t1Client.TP96555.R[97], b1);
            tp96555.AddCurrencyValue("DE30", t1Client.TP96555.R[79], b1);
            tp96555.AddCurrencyValue("DE31", t1Client.TP96555.R[87], b1);
            tp96555.AddCurrencyValue("DE36", t1Client.TP96555.R[90], b1);
            tp96555.AddCurrencyValue("DE37", t1Client.TP96555.R[91], b1);
            tp96555.AddCurrencyValue("DE39", t1Client.TP96555.R[72], b1);
            tp96555.AddCurrencyValue("DE40", t1Client.TP96555.R[76], b1);
            tp96555.AddCurrencyValue("DE41", t1Client.TP96555.R[93], b1);
            tp96555.AddCurrencyValue("DE45", t1Client.TP96555.R[95], b1);
            tp96555.AddCurrencyValue("DE46", t1Client.TP96555.R[101], b1);
            tp96555.AddCurrencyValue("DE50", t1Client.TP96555.R[74], b1);
            tp96555.AddCurrencyValue("DE51", t1Client.TP96555.R[75], b1);
        }

        /// <summary>
        /// Handles at most the first four RL1Table rows. rl1Slips starts null and is passed by ref,
        /// so any element a helper assigns carries over to later calls and later rows.
        /// </summary>
        private static void BuildRL1(T12012Client t1Client, XElement @return)
        {
            if (t1Client.RL1Table.GroupCount > 0)
            {
                int i;

                XElement rl1Slips = null;

                for (i = 0; i < t1Client.RL1Table.GroupCount && i < 4; i++)
                {
                    TExpandingGroupRow row = t1Client.RL1Table[i];
                    // b is true when the row's B[2] is 0 and is the condition for most boxes.
                    // CaseE and CaseO are written with no condition.
                    bool b = row.B[2] == 0;
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseA", "TP101" + SlipLetter[i], row.R[1], b);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseB", "TP98" + SlipLetter[i], row.R[2], b);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseD", "TP205" + SlipLetter[i], row.R[5], b);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseE", "TP451" + SlipLetter[i], row.R[20]);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseG", "TP981" + SlipLetter[i], row.R[8], b);
                    // These values come from return-level forms, not from the row, and use `i ==
                    // 0`, so only the first row's pass gets a true condition for them.
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseH", "TP97", t1Client.TP1.R[202], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseK", "TP2366", t1Client.TP1EFILE.R[8], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseK", "TP2367", t1Client.TP1EFILE.R[9], i == 0);
                    // CaseO is the NCSum of fourteen row cells, including cell 3 listed last.
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseO", "TP154" + SlipLetter[i], row.NCSum(new int[] { 25, 28, 29, 30, 31, 32, 33, 34, 35, 37, 38, 44, 50, 3 }));
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseP", "TP1052", t1Client.TP1OtherIncome.R[76], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseR", "TP293" + SlipLetter[i], row.R[15], b);
                    // The amended indicator's name is the TP101 box name plus the slip letter plus
                    // "1".
                    @return.AddRL1SlipNumberValue(ref rl1Slips, "IndAmende", "TP101" + SlipLetter[i] + "1", row.B[1], b);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "InfoCentre", "TP2962", t1Client.TP1OtherDed.R[0], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "InfoCentre", "TP2963", t1Client.TP1OtherDed.R[12], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "InfoCentre", "TP2964", t1Client.TP1OtherDed.R[27], i == 0);
                    // SlipLetter[i + 4] with i up to 3 reads index 7, so SlipLetter needs at least
                    // eight entries.
                    @return.AddRL1SlipCurrencyValue(ref rl1Slips, "CaseL2", "TP101" + SlipLetter[i + 4], row.R[41], b);
                }
            }
        }

        /// <summary>
        /// Handles at most four RL2Table rows. The Releve2 element is created only when the first
        /// qualifying row is found, so no empty slip is added.
        /// </summary>
        private static void BuildRL2(T12012Client t1Client, XElement @return)
        {
            if (t1Client.RL2Table.GroupCount > 0)
            {
                int i;

                XElement rl2Slip = null;

                for (i = 0; i < t1Client.RL2Table.GroupCount && i < 4; i++)
                {
                    // A row qualifies if it is row 0 or 1 with a positive sum of cells 0, 2 and 7,
                    // or if T1EFILE.R[31] is positive, or if its R[3] or R[10] is positive. A
                    // positive T1EFILE.R[31] makes every row qualify.
                    TExpandingGroupRow row = t1Client.RL2Table[i];

                    // No RL-2 for Shareholder Employees
                    if (((i == 0 || i == 1) && (row.NCSum(new int[] { 0, 2, 7 }) > 0)) ||
                        (t1Client.T1EFILE.R[31] > 0 || (row.R[3] > 0 || row.R[10] > 0)))
                    {
                        if (rl2Slip == null)
                        {
                            // Reuses an existing "Releves" element, for example one added by
                            // BuildRL1, and only adds it when absent.
                            rl2Slip = (@return.Element("Releves") ?? @return.AddElement(new XElement("Releves"))).AddElement(new XElement("Releve2"));
                        }

                        rl2Slip.AddSlipCurrencyValue("CaseA", "TP122" + SlipLetter[i], row.R[0], i == 0 || i == 1);                        
                        // TP1191 comes from T1EFILE.R[31] and has a true condition only for row 0.
                        rl2Slip.AddSlipNumberValue("CaseC", "TP1191", t1Client.T1EFILE.R[31], i == 0);
                        rl2Slip.AddSlipCurrencyValue("CaseC", "TP119" + SlipLetter[i], row.R[2], (i == 0 || i == 1));                        
                        // CaseC TP154 and CaseJ TP451 use offset slip letters and have no
                        // condition, so rows 2 and 3 reach only these two boxes.
                        rl2Slip.AddSlipCurrencyValue("CaseC", "TP154" + SlipLetter[i + 4], row.R[3]);
                        // Arguments are evaluated before the call, so SlipLetter[i + 8] is read
                        // for every row even though the condition is false for i=2 and i=3. With
                        // i=3 that reads index 11, so SlipLetter needs at least twelve entries.
                        rl2Slip.AddSlipCurrencyValue("CaseG", "TP154" + SlipLetter[i + 8], row.R[7], i == 0 || i == 1);
                        rl2Slip.AddSlipCurrencyValue("CaseJ", "TP451" + SlipLetter[i + 4], row.R[10]);
                        rl2Slip.AddSlipNumberValue("IndAmende", "TP119" + SlipLetter[i] + "1", row.B[0], i == 0 || i == 1);
                    }
                }
            }
        }

        private static void BuildRL3(T12012Client t1Client, XElement @return)
        {
            if (t1Client.RL3Table.GroupCount > 0)
            {
                int i;

                XElement rl3Slip = null;

                // A row qualifies when cells 3, 17, 4 and 5 sum to a positive value. The Releve3
                // element is created lazily, as in BuildRL2.
                for (i = 0; i < t1Client.RL3Table.GroupCount && i < 4; i++)
                {
                    TExpandingGroupRow row = t1Client.RL3Table[i];
                    if (row.NCSum(new int[] { 3, 17, 4, 5 }) > 0)
                    {

                        if (rl3Slip == null)
                        {
                            rl3Slip = (@return.Element("Releves") ?? @return.AddElement(new XElement("Releves"))).AddElement(new XElement("Releve3"));
                        }

                        // CaseB adds two cells: R[3]=1000 and R[17]=250 give 1250. CaseE uses
                        // letter i + 4 to keep its name distinct from CaseD's.
                        rl3Slip.AddSlipCurrencyValue("CaseB", "TP128" + SlipLetter[i], (row.R[3] + row.R[17]));
                        rl3Slip.AddSlipCurrencyValue("CaseD", "TP130" + SlipLetter[i], row.R[4]);
                        rl3Slip.AddSlipCurrencyValue("CaseE", "TP130" + SlipLetter[i + 4], row.R[5]);
                    }
                }
            }

        }

        /// <summary>
        /// The middle array passed to IsEmptyIncludes lists the same seven S cells written below.
        /// </summary>
        private static void BuildRL15(T12012Client t1Client, XElement @return)
        {
            if (!t1Client.TP1EFILE.IsEmptyIncludes(new int[0], new int[] { 7, 9, 28, 25, 11, 13, 15 }, new int[0]))
            {

                // There is no loop here, so the Releve15 element is added directly once the test
                // passes.
                XElement rl15Slip = (@return.Element("Releves") ?? @return.AddElement(new XElement("Releves"))).AddElement(new XElement("Releve15"));

                // Each of the seven identifiers goes through FormatPartnershipIdentificationNumber
                // before it is written.
                rl15Slip.AddStringValue("TP1361", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[7]));
                rl15Slip.AddStringValue("L221", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[9]));
                rl15Slip.AddStringValue("L231", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[28]));
                rl15Slip.AddStringValue("L241", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[25]));
                rl15Slip.AddStringValue("L251", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[11]));
                rl15Slip.AddStringValue("L261", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[13]));
                rl15Slip.AddStringValue("L291", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[15]));
            }
        }

        /// <summary>
        /// Adds a Releve22 slip only when TP1OtherIncome.R[75] is nonzero; negative values also
        /// qualify. That one amount is the slip's only field.
        /// </summary>
        private static void BuildRL22(T12012Client t1Client, XElement @return)
        {
            if (t1Client.TP1OtherIncome.R[75] != 0)
            {
                XElement rl22Slip = (@return.Element("Releves") ?? @return.AddElement(new XElement("Releves"))).AddElement(new XElement("Releve22"));

                rl22Slip.AddCurrencyValue("TP1051", t1Client.TP1OtherIncome.R[75]);
            }
        }
    }
}
