/*
 * Writes a return's form and slip data into the XML elements of an e-file return as the
 * TP1EFileBuilder partial class. Each Build method reads fixed value columns (R), flags (B) and
 * strings (S) from the T12011Client, works out a boolean for each value, and hands the value and
 * that boolean to the Add* extension methods. Slip builders loop over at most four table rows and
 * build element codes from a base code plus a letter from SlipLetter. The RL2, RL3, RL15 and RL22
 * builders reuse an existing "Releves" child of the return before creating one, so one container
 * is shared whatever order they run in. The Misc helpers turn raw strings into the digit-only or
 * lettered layouts that some elements receive.
 */
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// Summary description for TP1EFileBuilder.
    /// </summary>
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region Build Methods

        /// <summary>
        /// Letters appended to slip element codes, indexed by slip position plus an offset of 0, 4
        /// or 8. Slip loops stop at index 3, so 3 + 8 = 11 is the highest index used and all twelve
        /// entries are reachable: slip 2 gets "C", "G" and "K".
        /// </summary>
        private static readonly string[] SlipLetter = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" };

        /// <summary>
        /// Builds the TP78 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="tp78">The tp78.</param>
        private static void BuildTP78(T12011Client t1Client, XElement tp78)
        {
            // Nothing is written for TP78 unless R[80] is positive and flag B[7] equals 1, so
            // every Add call below runs only under that combined condition.
            if ((t1Client.TP78[80] > 0) && (t1Client.TP78.B[7] == 1))
            {
                // The flag for this first group is true only when R[25] is positive, and R[25] is
                // itself the last value in the group (QF12). A zero or negative R[25] sets the
                // flag to false for QF01 through QF12.
                bool includeAll = t1Client.TP78.R[25] > 0;
                //Lines
                tp78.AddDateValue("QF01", t1Client.TP78.R[55], includeAll);
                tp78.AddDateValue("QF02", t1Client.TP78.R[56], includeAll);
                tp78.AddCurrencyValue("QF1", t1Client.TP78.R[14], includeAll);
                tp78.AddCurrencyValue("QF2", t1Client.TP78.R[15], includeAll);
                tp78.AddCurrencyValue("QF3", t1Client.TP78.R[18], includeAll);
                tp78.AddCurrencyValue("QF4", t1Client.TP78.R[17], includeAll);
                tp78.AddCurrencyValue("QF5", t1Client.TP78.R[16], includeAll);
                tp78.AddCurrencyValue("QF7", t1Client.TP78.R[20], includeAll);
                tp78.AddCurrencyValue("QF8", t1Client.TP78.R[21], includeAll);
                tp78.AddCurrencyValue("QF11", t1Client.TP78.R[24], includeAll);
                tp78.AddCurrencyValue("QF12", t1Client.TP78.R[25], includeAll);
                // The flag is reused with a new rule: QF14–QF19 depend on R[62] being positive,
                // which is the group's own last value (QF19).
                includeAll = t1Client.TP78.R[62] > 0;
                tp78.AddCurrencyValue("QF14", t1Client.TP78.R[57], includeAll);
                tp78.AddCurrencyValue("QF15", t1Client.TP78.R[58], includeAll);
                tp78.AddCurrencyValue("QF16", t1Client.TP78.R[59], includeAll);
                tp78.AddCurrencyValue("QF18", t1Client.TP78.R[61], includeAll);
                tp78.AddCurrencyValue("QF19", t1Client.TP78.R[62], includeAll);
                // The third group, QF25 through QF41 including the string QF371, is keyed on
                // R[79], which is emitted last as QF41.
                includeAll = t1Client.TP78.R[79] > 0;
                tp78.AddStringValue("QF25", t1Client.TP78.S[7], includeAll);
                tp78.AddNumberValue("QF26", t1Client.TP78.R[63], includeAll);
                tp78.AddNumberValue("QF27", t1Client.TP78.R[64], includeAll);
                tp78.AddNumberValue("QF28", t1Client.TP78.R[65], includeAll);
                tp78.AddCurrencyValue("QF29", t1Client.TP78.R[66], includeAll);
                tp78.AddCurrencyValue("QF30", t1Client.TP78.R[67], includeAll);
                tp78.AddCurrencyValue("QF31", t1Client.TP78.R[68], includeAll);
                tp78.AddCurrencyValue("QF32", t1Client.TP78.R[69], includeAll);
                tp78.AddCurrencyValue("QF33", t1Client.TP78.R[70], includeAll);
                tp78.AddCurrencyValue("QF34", t1Client.TP78.R[71], includeAll);
                tp78.AddCurrencyValue("QF35", t1Client.TP78.R[72], includeAll);
                tp78.AddCurrencyValue("QF36", t1Client.TP78.R[73], includeAll);
                tp78.AddCurrencyValue("QF37", t1Client.TP78.R[74], includeAll);
                tp78.AddStringValue("QF371", t1Client.TP78.S[12], includeAll);

                tp78.AddCurrencyValue("QF39", t1Client.TP78.R[77], includeAll);
                tp78.AddCurrencyValue("QF40", t1Client.TP78.R[78], includeAll);
                tp78.AddCurrencyValue("QF41", t1Client.TP78.R[79], includeAll);
                // QF42 is R[80], already known to be positive from the outer guard, so it is
                // passed with true rather than a group flag.
                tp78.AddCurrencyValue("QF42", t1Client.TP78.R[80], true);
                //Expanding lines
                tp78.AddExpandingCurrencyValue("QFA2", t1Client.TP78CCAClass101, 0, 2, true);
                tp78.AddExpandingCurrencyValue("QFA3", t1Client.TP78CCAClass101, 0, 3, true);
                tp78.AddExpandingCurrencyValue("QFA4", t1Client.TP78CCAClass101, 0, 4, true);
                tp78.AddExpandingCurrencyValue("QFB2", t1Client.TP78CCAClass101, 1, 2, true);
                tp78.AddExpandingCurrencyValue("QFB3", t1Client.TP78CCAClass101, 1, 3, true);
                tp78.AddExpandingCurrencyValue("QFB4", t1Client.TP78CCAClass101, 1, 4, true);

                // Class 10 contributes only the row passed as 0, under the C codes.
                tp78.AddExpandingCurrencyValue("QFC2", t1Client.TP78CCAClass10, 0, 2, true);
                tp78.AddExpandingCurrencyValue("QFC3", t1Client.TP78CCAClass10, 0, 3, true);
                tp78.AddExpandingCurrencyValue("QFC4", t1Client.TP78CCAClass10, 0, 4, true);

                tp78.AddStringValue("QFD1", t1Client.TP78.S[2], true);
                // The identification number is reshaped to ten characters, "TQ" and four
                // characters. Anything shorter than 14 characters becomes an empty string.
                tp78.AddStringValue("QFD2", FormatIdentificationNumber(t1Client.TP78.S[4]), true);
                tp78.AddStringValue("QFD3", t1Client.TP78.S[8], true);
                tp78.AddStringValue("QFD4", t1Client.TP78.S[10], true);
                // Non-digits are removed and the result is cut to at most 10 digits before it is
                // written.
                tp78.AddStringValue("QFD5", StripPhoneNumberFormatting(t1Client.TP78.S[3], 10), true);
                // For checkbox-style codes the written value is the constant 1, and the flag
                // argument is the matching B entry being exactly 1.
                tp78.AddNumberValue("QFE1", 1, t1Client.TP78.B[7] == 1);
                includeAll = (t1Client.TP78.B[7] == 1) && (t1Client.TP78.R[80] > 0);
                tp78.AddDateValue("QFE21", t1Client.TP78.R[0], includeAll);
                tp78.AddDateValue("QFE22", t1Client.TP78.R[1], includeAll);
                tp78.AddNumberValue("QFF3", 1, t1Client.TP78.B[8] == 1);
                tp78.AddNumberValue("QFF4", 1, t1Client.TP78.B[9] == 1);
                tp78.AddNumberValue("QFF5", 1, t1Client.TP78.B[10] == 1);
                tp78.AddNumberValue("QFF6", 1, t1Client.TP78.B[11] == 1);
                tp78.AddNumberValue("QFF7", 1, t1Client.TP78.B[12] == 1);
                tp78.AddNumberValue("QFF8", 1, t1Client.TP78.B[13] == 1);
                tp78.AddNumberValue("QFF9", 1, t1Client.TP78.B[14] == 1);
                // QFF91 carries the number R[82] but shares flag B[14] with QFF9, so the number
                // goes with the QFF9 checkbox.
                tp78.AddNumberValue("QFF91", t1Client.TP78.R[82], t1Client.TP78.B[14] == 1);
                tp78.AddNumberValue("QFF10", 1, t1Client.TP78.B[15] == 1);
                tp78.AddCurrencyValue("QFF1A", t1Client.TP78.R[83], true);
                tp78.AddNumberValue("QFF1B", t1Client.TP78.R[84], true);
                tp78.AddCurrencyValue("QFF1C", t1Client.TP78.R[85], true);
                tp78.AddCurrencyValue("QFF1D", t1Client.TP78.R[86], true);
                tp78.AddStringValue("QFF1E", t1Client.TP78.S[11], true);
                tp78.AddNumberValue("QFF11", 1, t1Client.TP78.B[16] == 1);
                tp78.AddCurrencyValue("QF11A", t1Client.TP78.R[87], true);
                tp78.AddCurrencyValue("QF12A", t1Client.TP78.R[88], true);
                tp78.AddCurrencyValue("QF13A", t1Client.TP78.R[89], true);
                tp78.AddCurrencyValue("QF11B", t1Client.TP78.R[90], true);
                tp78.AddCurrencyValue("QF12B", t1Client.TP78.R[91], true);
                tp78.AddCurrencyValue("QF13B", t1Client.TP78.R[92], true);
                tp78.AddStringValue("QFF12", t1Client.TP78.S[13], true);
                tp78.AddCurrencyValue("QF11C", t1Client.TP78.R[93], true);
                tp78.AddCurrencyValue("QF12C", t1Client.TP78.R[94], true);
                tp78.AddCurrencyValue("QF13C", t1Client.TP78.R[95], true);
                // QF23 is written as 1 with a true flag only when string S[5] is non-null and
                // non-empty. The string itself is not written.
                tp78.AddNumberValue("QF23", 1, !string.IsNullOrEmpty(t1Client.TP78.S[5]));
            }
        }

        /// <summary>
        /// Builds the TP78 4 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="tp643">The tp643.</param>
        private static void BuildTP784(T12011Client t1Client, XElement tp643)
        {
            if (t1Client.TP784.R[12] != 0)
            {
                tp643.AddCurrencyValue("QM5", t1Client.TP784[5], true);
                tp643.AddCurrencyValue("QM6", t1Client.TP784[6], true);
                tp643.AddCurrencyValue("QM7", t1Client.TP784[7], true);
                tp643.AddCurrencyValue("QM8", t1Client.TP784[8], true);
                tp643.AddCurrencyValue("QM12", t1Client.TP784.R[12], true);
            }
        }

        /// <summary>
        /// Builds the TP96532 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="tp96532">The tp96532.</param>
        private static void BuildTP96532(T12011Client t1Client, XElement tp96532)
        {
            // The shared flag is true when either R[7] or R[34] is positive, so DD5, DD13 and DD29
            // go in together.
            bool includeAll = t1Client.TP96532.R[7] > 0 || t1Client.TP96532.R[34] > 0;
            tp96532.AddCurrencyValue("DD5", t1Client.TP96532.R[64], includeAll);
            tp96532.AddCurrencyValue("DD13", t1Client.TP96532.R[7], includeAll);

            // DD25, DD26 and DD28 also need R[34] itself to be positive. For example, R[7] = 500
            // and R[34] = 0 set includeAll true and includeS11 false, so only DD5, DD13 and DD29
            // get a true flag.
            bool includeS11 = t1Client.TP96532.R[34] > 0;
            tp96532.AddCurrencyValue("DD25", t1Client.TP96532.R[32], includeAll && includeS11);
            tp96532.AddCurrencyValue("DD26", t1Client.TP96532.R[33], includeAll && includeS11);
            tp96532.AddCurrencyValue("DD28", t1Client.TP96532.R[67], includeAll && includeS11);
            tp96532.AddCurrencyValue("DD29", t1Client.TP96532.R[34], includeAll);
        }

        /// <summary>
        /// Builds the TP96555 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="tp96555">The tp96555.</param>
        private static void BuildTP96555(T12011Client t1Client, XElement tp96555)
        {
            // Every DE value shares one flag, taken from B[0] being positive. The R columns are
            // not read in line order; each code maps to its own fixed column.
            bool includeAll = t1Client.TP96555.B[0] > 0;
            tp96555.AddCurrencyValue("DE5", t1Client.TP96555.R[4], includeAll);
            tp96555.AddCurrencyValue("DE10", t1Client.TP96555.R[80], includeAll);
            tp96555.AddCurrencyValue("DE11", t1Client.TP96555.R[68], includeAll);
            tp96555.AddCurrencyValue("DE12", t1Client.TP96555.R[69], includeAll);
            tp96555.AddCurrencyValue("DE16", t1Client.TP96555.R[70], includeAll);
            tp96555.AddCurrencyValue("DE17", t1Client.TP96555.R[77], includeAll);
            tp96555.AddCurrencyValue("DE21", t1Client.TP96555.R[82], includeAll);
            tp96555.AddCurrencyValue("DE24", t1Client.TP96555.R[106], includeAll);
            tp96555.AddCurrencyValue("DE26", t1Client.TP96555.R[97], includeAll);
            tp96555.AddCurrencyValue("DE30", t1Client.TP96555.R[79], includeAll);
            tp96555.AddCurrencyValue("DE31", t1Client.TP96555.R[87], includeAll);
            tp96555.AddCurrencyValue("DE36", t1Client.TP96555.R[90], includeAll);
            tp96555.AddCurrencyValue("DE37", t1Client.TP96555.R[91], includeAll);
            tp96555.AddCurrencyValue("DE39", t1Client.TP96555.R[72], includeAll);
            tp96555.AddCurrencyValue("DE40", t1Client.TP96555.R[76], includeAll);
            tp96555.AddCurrencyValue("DE41", t1Client.TP96555.R[93], includeAll);
            tp96555.AddCurrencyValue("DE45", t1Client.TP96555.R[95], includeAll);
            tp96555.AddCurrencyValue("DE46", t1Client.TP96555.R[101], includeAll);
            tp96555.AddCurrencyValue("DE50", t1Client.TP96555.R[74], includeAll);
            tp96555.AddCurrencyValue("DE51", t1Client.TP96555.R[75], includeAll);

        }

        /// <summary>
        /// Builds the RL1 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="return">The return.</param>
        private static void BuildRL1(T12011Client t1Client, XElement @return)
        {
            // GroupCount is the number of RL1 rows. Zero rows skips the method, and rows past the
            // fourth are never read because the loop also stops at i = 4.
            int taxSlipCount = t1Client.RL1Table.GroupCount;
            if (taxSlipCount > 0)
            {
                // One variable is shared by every iteration and passed by ref, so any element the
                // helper assigns is handed back to it for later slips.
                XElement releve = null;
                for (int i = 0; (i < taxSlipCount) && (i < 4); i++)
                {
                    //Part1
                    TExpandingGroupRow slip = t1Client.RL1Table[i];
                    // A row whose B[2] equals 0 counts as principal. Most per-slip boxes pass this
                    // as their flag, but CaseE and CaseO always pass true.
                    bool isPrincipal = slip.B[2] == 0;
                    // Per-slip codes add SlipLetter[i], so slip 1 gives "TP101B". The Part 2
                    // CaseL2 code uses SlipLetter[i + 4] instead, so the same slip gives "TP101F"
                    // and the two ranges never share a code.
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseA", "TP101" + SlipLetter[i], slip.R[1], isPrincipal);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseB", "TP98" + SlipLetter[i], slip.R[2], isPrincipal);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseD", "TP205" + SlipLetter[i], slip.R[5], isPrincipal);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseE", "TP451" + SlipLetter[i], slip.R[20], true);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseG", "TP981" + SlipLetter[i], slip.R[8], isPrincipal);
                    // CaseH, CaseK, CaseP and the InfoCentre codes read client-wide forms rather
                    // than the slip row, so their flag is true only on the first pass (i == 0).
                    // They keep a fixed code with no slip letter.
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseH", "TP97", t1Client.TP1.R[202], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseK", "TP2366", t1Client.TP1EFILE.R[8], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseK", "TP2367", t1Client.TP1EFILE.R[9], i == 0);
                    // CaseO is the sum of 14 fixed columns of the row via NCSum, written under
                    // TP154 with letters A–D. RL2 uses TP154 with letters E–L, so the two sets of
                    // codes do not overlap.
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseO", "TP154" + SlipLetter[i], slip.NCSum(new int[] { 25, 28, 29, 30, 31, 32, 33, 34, 35, 37, 38, 44, 50, 3 }), true);

                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseP", "TP1052", t1Client.TP1OtherIncome.R[76], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseR", "TP293" + SlipLetter[i], slip.R[15], isPrincipal);
                    @return.AddRL1SlipNumberValue(ref releve, "IndAmende", "TP101" + SlipLetter[i] + "1", slip.B[1], isPrincipal);
                    @return.AddRL1SlipCurrencyValue(ref releve, "InfoCentre", "TP2962", t1Client.TP1OtherDed.R[0], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref releve, "InfoCentre", "TP2963", t1Client.TP1OtherDed.R[12], i == 0);
                    @return.AddRL1SlipCurrencyValue(ref releve, "InfoCentre", "TP2964", t1Client.TP1OtherDed.R[27], i == 0);
                    //Part2
                    @return.AddRL1SlipCurrencyValue(ref releve, "CaseL2", "TP101" + SlipLetter[i + 4], slip.R[41], isPrincipal);
                }
            }
        }

        /// <summary>
        /// Builds the RL2 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="return">The return.</param>
        private static void BuildRL2(T12011Client t1Client, XElement @return)
        {
            // RL2 follows the same four-row cap as RL1. A row that passes neither check below is
            // skipped, but its letter position stays unused rather than shifting later rows.
            int taxSlipCount = t1Client.RL2Table.GroupCount;
            if (taxSlipCount > 0)
            {
                XElement releve = null;
                for (int i = 0; (i < taxSlipCount) && (i < 4); i++)
                {
                    TExpandingGroupRow slip = t1Client.RL2Table[i];
                    // Part 1 applies only to the first two rows, and only when columns 0, 2 and 7
                    // sum to more than zero.
                    bool include12 = ((slip.NCSum(new int[] { 0, 2, 7 }) > 0) && ((i == 0) || (i == 1)));
                    // This check can pass for any of the four rows. It is true when the
                    // client-level T1EFILE.R[31] is positive, or when the row's R[3] or R[10] is
                    // positive.
                    bool includeC = (t1Client.T1EFILE.R[31] > 0) || (slip.R[3] > 0) || (slip.R[10] > 0);
                    if (include12 || includeC)
                    {
                        // The Releve2 element is created on the first row that qualifies and
                        // reused for the rest. It goes under an existing "Releves" child when
                        // there is one, otherwise under a new one.
                        if (releve == null)
                        {
                            var releves = @return.Element("Releves") ?? @return.AddElement(new XElement("Releves"));
                            releve = releves.AddElement(new XElement("Releve2"));
                        }
                        // Part 1
                        releve.AddSlipCurrencyValue("CaseA", "TP122" + SlipLetter[i], slip.R[0], (i == 0) || (i==1));
                        // TP1191 comes from the client rather than the slip, so it is flagged only
                        // for the first row.
                        releve.AddSlipNumberValue("CaseC", "TP1191", t1Client.T1EFILE.R[31], (i == 0));
                        releve.AddSlipCurrencyValue("CaseC", "TP119" + SlipLetter[i], slip.R[2], (i == 0) || (i == 1));
                        // With offset 4, rows 0–3 give TP154E to TP154H. CaseG below uses offset 8
                        // and gives TP154I to TP154L.
                        releve.AddSlipCurrencyValue("CaseC", "TP154" + SlipLetter[i + 4], slip.R[3], true);
                        releve.AddSlipCurrencyValue("CaseG", "TP154" + SlipLetter[i + 8], slip.R[7], (i == 0) || (i == 1));
                        // Part 2
                        releve.AddSlipCurrencyValue("CaseJ", "TP451" + SlipLetter[i + 4], slip.R[10], true);
                        // The amendment flag B[0] is written with the same first-two-rows
                        // restriction as the other Part 1 codes.
                        releve.AddSlipNumberValue("IndAmende", "TP119" + SlipLetter[i] + "1", slip.B[0], (i == 0) || (i == 1));
                    }
                }
            }
        }
        /// <summary>
        /// Builds the RL3 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="return">The return.</param>
        private static void BuildRL3(T12011Client t1Client, XElement @return)
        {
            int taxSlipCount = t1Client.RL3Table.GroupCount;
            if (taxSlipCount > 0)
            {
                XElement releve = null;
                for (int i = 0; (i < taxSlipCount) && (i < 4); i++)
                {
                    TExpandingGroupRow slip = t1Client.RL3Table[i];
                    // A row is written only when columns 3, 17, 4 and 5 sum to more than zero. As
                    // in RL2, one Releve3 element is created lazily and shared by all qualifying
                    // rows.
                    if (slip.NCSum(new int[] { 3, 17, 4, 5 }) > 0)
                    {
                        if (releve == null)
                        {
                            var releves = @return.Element("Releves") ?? @return.AddElement(new XElement("Releves"));
                            releve = releves.AddElement(new XElement("Releve3"));
                        }
                        // CaseB combines two columns. For example, R[3] = 100 and R[17] = 50 write
                        // 150 as TP128A for the first row.
                        releve.AddSlipCurrencyValue("CaseB", "TP128" + SlipLetter[i], slip.R[3] + slip.R[17], true);
                        releve.AddSlipCurrencyValue("CaseD", "TP130" + SlipLetter[i], slip.R[4], true);
                        // CaseE reuses the TP130 base with a letter offset of 4, so it gives codes
                        // E–H while CaseD gives A–D.
                        releve.AddSlipCurrencyValue("CaseE", "TP130" + SlipLetter[i + 4], slip.R[5], true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the RL15 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="return">The return.</param>
        private static void BuildRL15(T12011Client t1Client, XElement @return)
        {
            // The middle array lists exactly the S indices written below, which keys the Releve15
            // section on those strings.
            if (!t1Client.TP1EFILE.IsEmptyIncludes(new int[] { }, new int[] { 7, 9, 28, 25, 11, 13, 15 }, new int[] { }))
            {
                // Unlike RL2 and RL3, this appends a new Releve15 element every time the method
                // passes its check. Only the Releves container is looked up first.
                XElement releve = (@return.Element("Releves") ?? @return.AddElement(new XElement("Releves"))).AddElement(new XElement("Releve15"));
                releve.AddStringValue("TP1361", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[7]), true);
                releve.AddStringValue("L221", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[9]), true);
                releve.AddStringValue("L231", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[28]), true);

                releve.AddStringValue("L241", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[25]), true);
                releve.AddStringValue("L251", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[11]), true);
                releve.AddStringValue("L261", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[13]), true);
                releve.AddStringValue("L291", FormatPartnershipIdentificationNumber(t1Client.TP1EFILE.S[15]), true);
            }
        }

        /// <summary>
        /// Builds the RL22 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="return">The return.</param>
        private static void BuildRL22(T12011Client t1Client, XElement @return)
        {
            // The single RL22 amount is written whenever R[75] is non-zero, including negative
            // values.
            if (t1Client.TP1OtherIncome.R[75] != 0)
            {
                (@return.Element("Releves") ?? @return.AddElement(new XElement("Releves"))).AddElement(new XElement("Releve22")).AddCurrencyValue("TP1051", t1Client.TP1OtherIncome.R[75], true);
            }
        }

        /// <summary>
        /// Builds the T5013 form.
        /// </summary>
        /// <param name="t1Client">The t1 client.</param>
        /// <param name="return">The return.</param>
        private static void BuildT5013(T12011Client t1Client, XElement @return)
        {
            // Every string here is written with a true flag, with no emptiness check. Each S index
            // is one above the one that RL15 reads for its matching code (7→8, 9→10, 28→29 and so
            // on), and the codes end in 2 instead of 1.
            @return.AddFedSlipStringValue("T5013", "TP1362", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[8]), true);

            @return.AddFedSlipStringValue("T5013", "L222", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[10]), true);
            @return.AddFedSlipStringValue("T5013", "L232", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[29]), true);

            @return.AddFedSlipStringValue("T5013", "L242", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[26]), true);
            @return.AddFedSlipStringValue("T5013", "L252", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[12]), true);
            @return.AddFedSlipStringValue("T5013", "L262", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[14]), true);
            @return.AddFedSlipStringValue("T5013", "L292", StrUtil.StripSpacesAndHyphens(t1Client.TP1EFILE.S[16]), true);
        }

        #endregion

        #region Misc

        /// <summary>
        /// strips the phone number formatting.
        /// </summary>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="numDigits"></param>
        /// <returns>The string without special characters</returns>
        private static string StripPhoneNumberFormatting(string phoneNumber, int numDigits = 10)
        {
            // Every character that is not a digit is removed. The input must be non-null, because
            // Regex.Replace throws ArgumentNullException on null.
            var strippedNumber = System.Text.RegularExpressions.Regex.Replace(phoneNumber, @"[^\d]", "");
            // Extra digits are cut from the end. For example, "(514) 555-0123 x45" becomes
            // "514555012345", which is trimmed to "5145550123".
            if (strippedNumber.Length > numDigits)
                strippedNumber = strippedNumber.Substring(0, numDigits);

            return strippedNumber;
        }

        private static string FormatLineCode(decimal codeValue)
        {
            // The fraction is truncated toward zero before formatting, so 12.3 gives "12". Values
            // above 0 and below 10 get a leading zero (7.9 → "07", and 0.5 → "00").
            string sLineCode = System.Math.Truncate(codeValue).ToString("F0");
            if (codeValue > 0.0M)
            {
                if (codeValue < 10.0M)
                {
                    sLineCode = "0" + sLineCode;
                }
            }
            else
            {
                // Zero or any negative value gives an empty code instead of a number.
                sLineCode = "";
            }
            return sLineCode;
        }

        /// <summary>
        /// Formats the identification number.
        /// </summary>
        /// <param name="identificationNumber">The identification number.</param>
        /// <returns></returns>
        private static string FormatIdentificationNumber(string identificationNumber)
        {
            // Null, empty, or fewer than 14 characters returns "". Otherwise the first ten
            // characters, "TQ" and the next four are joined, and anything past position 14 is
            // dropped.
            if (!string.IsNullOrEmpty(identificationNumber) && identificationNumber.Length >= 14)
            {
                return string.Format("{0}TQ{1}", identificationNumber.Substring(0, 10), identificationNumber.Substring(10, 4));
            }
            return "";
        }

        /// <summary>
        /// Formats the BN.
        /// </summary>
        /// <param name="identificationNumber">The identification number.</param>
        /// <returns></returns>
        private static string FormatPartnershipIdentificationNumber(string identificationNumber)
        {
            string strBN = "";
            // This follows the same 14-character rule with "SP" as the separator. For example,
            // "12345678900001" becomes "1234567890SP0001".
            if (!string.IsNullOrEmpty(identificationNumber) && identificationNumber.Length >= 14)
            {
                strBN = string.Format("{0}SP{1}", identificationNumber.Substring(0, 10), identificationNumber.Substring(10, 4));
            }
            return strBN;
        }

        #endregion Misc
    }
}
