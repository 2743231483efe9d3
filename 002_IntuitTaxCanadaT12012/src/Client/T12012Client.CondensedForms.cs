/*
 * Fills the condensed federal-forms display for several tax forms. For each form, a
 * Calc…CalcFields method copies selected lines from that form's own array into fixed slots of
 * T1CFederalForms. A Build…Condensed method then wraps those slots as T1CondensedField entries,
 * each carrying a prefix code. A Calc…Condensed method runs the two in that order, drops entries
 * whose value is zero, and writes the rest into T1CFormsDisplay.S (prefix) and T1CFormsDisplay.R
 * (value) at the form's reserved positions, packed from the first position so zero lines leave no
 * gaps. The T936, T1170 and T2209 variants also set a per-position byte flag, while the two
 * provincial builders at the end only append fields.
 */
using System.Collections.Generic;
using System.Linq;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Appends the five T936 lines in a fixed order, and that order decides which display
        /// position each nonzero line lands in, because CalcT936Condensed packs them. Slot 84 comes
        /// first even though the other four lines come from slots 32 to 35.
        /// </summary>
        private static void BuildT936Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            condensedFields.Add(new T1CondensedField() {
                Prefix = "5334",
                Value = T1Client.T1CFederalForms[84]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "5365",
                Value = T1Client.T1CFederalForms[32]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6808",
                Value = T1Client.T1CFederalForms[33]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6810",
                Value = T1Client.T1CFederalForms[34]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6811",
                Value = T1Client.T1CFederalForms[35]
            });
        }

        /// <summary>
        /// Runs CalcT936CalcFields first because BuildT936Condensed reads the T1CFederalForms slots
        /// it fills. Nonzero lines go to positions 31 to 35 in build order, and when at least one
        /// is present an internal marker with prefix 6813 is appended after them. Example: only
        /// slots 32 and 34 nonzero gives 5365 at 31, 6810 at 32 and the marker at 33.
        /// </summary>
        private static void CalcT936Condensed(T12012Client T1Client)
        {
            CalcT936CalcFields(T1Client);

            // Each call starts from a fresh list, so no field from an earlier run is carried into
            // this one.
            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT936Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            // Six positions cover the most that can be written, which is all five lines plus the
            // marker; position 116 is reached only in that full case.
            int[] positions = { 31, 32, 33, 34, 35, 116 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            // Called on all six positions before the loop sets any flag, and it runs even when
            // every line is zero and nothing else is written.
            T1Client.T1CFormsDisplayCalc.ClearBytes(positions);
            List<T1CondensedField> condensedFieldsPositive =  condFieldList.ToList();
            // The marker is appended only when at least one line survived the filter, so an
            // all-zero T936 produces no prefix, value or marker at any position.
            if (condensedFieldsPositive.Count > 0)
            {
                condensedFieldsPositive.Add(new T1CondensedField
                {
                    Prefix = "6813",
                    IsInternalUse = true
                });
            }

            // Ordinary lines get flag 0 in T1CFormsDisplayCalc.B plus their value in R; the marker
            // gets flag 1 and, because IsInternalUse is set, no value is written to R at its
            // position.
            foreach (T1CondensedField field in condensedFieldsPositive)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplayCalc.B[j] = field.IsInternalUse?(byte)1:(byte)0;
                if (!field.IsInternalUse)
                    T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcT1170CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[36] = T1Client.T1170[1];
            T1Client.T1CFederalForms[37] = T1Client.T1170[2];
            T1Client.T1CFederalForms[38] = T1Client.T1170[3];
            T1Client.T1CFederalForms[39] = T1Client.T1170[4];
    }
        /// <summary>
        /// Pairs the lines for exceptional printing: 6822 and 6823 are both flagged when either
        /// slot 36 or slot 37 is nonzero, and 6824 and 6825 are flagged the same way for slots 38
        /// and 39. A flagged line survives the filter in CalcT1170Condensed, so both members of a
        /// pair are shown together even when one of them is zero.
        /// </summary>
        private static void BuildT1170Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6822",
                Value = T1Client.T1CFederalForms[36],
                IsExceptionalPrinting = T1Client.T1CFederalForms[36] != 0M || T1Client.T1CFederalForms[37] != 0M
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6823",
                Value = T1Client.T1CFederalForms[37],
                IsExceptionalPrinting = T1Client.T1CFederalForms[36] != 0M || T1Client.T1CFederalForms[37] != 0M
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6824",
                Value = T1Client.T1CFederalForms[38],
                IsExceptionalPrinting = T1Client.T1CFederalForms[38] != 0M || T1Client.T1CFederalForms[39] != 0M
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6825",
                Value = T1Client.T1CFederalForms[39],
                IsExceptionalPrinting = T1Client.T1CFederalForms[38] != 0M || T1Client.T1CFederalForms[39] != 0M
            });
        }

        /// <summary>
        /// Unlike the other Calc methods here, keeps a field when it is nonzero or flagged for
        /// exceptional printing. Example: slots 36 to 38 zero and slot 39 equal to 7 keeps 6824
        /// (value 0) and 6825 (value 7). These are packed into positions 36 and 37, each with flag
        /// 1.
        /// </summary>
        private static void CalcT1170Condensed(T12012Client T1Client)
        {
            CalcT1170CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT1170Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 36, 37, 38, 39 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M || field.IsExceptionalPrinting);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                // The flag goes into T1CFormsDisplaySupp.B, not T1CFormsDisplay.B or
                // T1CFormsDisplayCalc.B as in the T936 and T2209 methods.
                T1Client.T1CFormsDisplaySupp.B[j] = field.IsExceptionalPrinting ? (byte)1 : (byte)0;
                positionHolder++;
            }
        }

        private static void CalcT1206CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[40] = T1Client.T1206[55];
            T1Client.T1CFederalForms[41] = T1Client.T1206[0];
            T1Client.T1CFederalForms[42] = T1Client.T1206[2];
            T1Client.T1CFederalForms[43] = T1Client.T1206[6];
            T1Client.T1CFederalForms[44] = T1Client.T1206[9];
        }
        private static void BuildT1206Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6834",
                Value = T1Client.T1CFederalForms[40]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6835",
                Value = T1Client.T1CFederalForms[41]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6836",
                Value = T1Client.T1CFederalForms[42]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6837",
                Value = T1Client.T1CFederalForms[43]
            });
            condensedFields.Add(new T1CondensedField() {
                Prefix = "6838",
                Value = T1Client.T1CFederalForms[44]
            });
        }

        /// <summary>
        /// Same pattern without flags: nonzero lines among prefixes 6834 to 6838 are packed into
        /// positions 40 to 44 in build order. Example: only slots 41 and 44 nonzero puts 6835 at
        /// position 40 and 6838 at position 41.
        /// </summary>
        private static void CalcT1206Condensed(T12012Client T1Client)
        {
            CalcT1206CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT1206Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 40, 41, 42, 43, 44 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                // positionHolder stays inside the array because the filtered sequence can hold no
                // more entries than there are positions, one per built field.
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcT1212CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[45] = T1Client.T1212[2];
            T1Client.T1CFederalForms[46] = T1Client.T1212[4];
            T1Client.T1CFederalForms[47] = T1Client.T1212[5];
        }
        private static void BuildT1212Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6520",
                Value = T1Client.T1CFederalForms[45]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6521",
                Value = T1Client.T1CFederalForms[46]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6522",
                Value = T1Client.T1CFederalForms[47]
            });
        }

        /// <summary>
        /// Packs the nonzero 6520, 6521 and 6522 lines into positions 45 to 47 in that order.
        /// </summary>
        private static void CalcT1212Condensed(T12012Client T1Client)
        {
            CalcT1212CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT1212Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 45, 46, 47 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcT2017CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[48] = T1Client.T2017[1];
            T1Client.T1CFederalForms[49] = T1Client.T2017[5];
            T1Client.T1CFederalForms[50] = T1Client.T2017[66];
            T1Client.T1CFederalForms[51] = T1Client.T2017[70];
            T1Client.T1CFederalForms[52] = T1Client.T2017[7];
            T1Client.T1CFederalForms[53] = T1Client.T2017[11];
            T1Client.T1CFederalForms[54] = T1Client.T2017[13];
            T1Client.T1CFederalForms[55] = T1Client.T2017[16];
            T1Client.T1CFederalForms[56] = T1Client.T2017[18];
            T1Client.T1CFederalForms[57] = T1Client.T2017[22];
            T1Client.T1CFederalForms[58] = T1Client.T2017[25];
            T1Client.T1CFederalForms[59] = T1Client.T2017[30];
            T1Client.T1CFederalForms[60] = T1Client.T2017[28];
            T1Client.T1CFederalForms[61] = T1Client.T2017[71];
            T1Client.T1CFederalForms[62] = T1Client.T2017[73];
        }
        /// <summary>
        /// Prefix order follows slot order 48 to 62, and this is the order the display keeps after
        /// zero lines are dropped.
        /// </summary>
        private static void BuildT2017Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6680",
                Value = T1Client.T1CFederalForms[48]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6681",
                Value = T1Client.T1CFederalForms[49]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6684",
                Value = T1Client.T1CFederalForms[50]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6685",
                Value = T1Client.T1CFederalForms[51]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6687",
                Value = T1Client.T1CFederalForms[52]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6688",
                Value = T1Client.T1CFederalForms[53]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6691",
                Value = T1Client.T1CFederalForms[54]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6692",
                Value = T1Client.T1CFederalForms[55]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6696",
                Value = T1Client.T1CFederalForms[56]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6699",
                Value = T1Client.T1CFederalForms[57]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6703",
                Value = T1Client.T1CFederalForms[58]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6704",
                Value = T1Client.T1CFederalForms[59]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6706",
                Value = T1Client.T1CFederalForms[60]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6708",
                Value = T1Client.T1CFederalForms[61]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6709",
                Value = T1Client.T1CFederalForms[62]
            });
        }

        /// <summary>
        /// Nonzero lines from the fifteen T2017 fields are packed into positions 48 to 62, so each
        /// zero line moves every later line up by one position.
        /// </summary>
        private static void CalcT2017Condensed(T12012Client T1Client)
        {
            CalcT2017CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT2017Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            // Fifteen positions, one per built field, so even with every line nonzero the index
            // never passes the end.
            int[] positions = { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        /// <summary>
        /// The last two lines go to slots 98 and 99, not 65 and 66, which CalcT2222CalcFields
        /// fills.
        /// </summary>
        private static void CalcT2209CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[63] = T1Client.T2209S[1];
            T1Client.T1CFederalForms[64] = T1Client.T2209S[2];
            T1Client.T1CFederalForms[98] = T1Client.T2209S[7];
            T1Client.T1CFederalForms[99] = T1Client.T2209S[8];
        }
        /// <summary>
        /// Only the 431 line has IsGlyphVisible set, so it is the only field that can produce a
        /// glyph flag of 1.
        /// </summary>
        private static void BuildT2209Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "431",
                Value = T1Client.T1CFederalForms[63],
                IsGlyphVisible = true
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "433",
                Value = T1Client.T1CFederalForms[64]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "434",
                Value = T1Client.T1CFederalForms[98]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "439",
                Value = T1Client.T1CFederalForms[99]
            });
        }

        /// <summary>
        /// The display positions are 63, 64, 298 and 299, so the last two differ from the
        /// T1CFederalForms slots 98 and 99 the values came from. Example: 431 zero with 433 and 439
        /// nonzero puts 433 at 63 and 439 at 64, both with flag 0.
        /// </summary>
        private static void CalcT2209Condensed(T12012Client T1Client)
        {
            CalcT2209CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT2209Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 63, 64, 298, 299 };
            // The filter checks Value only, so a zero 431 line is dropped even though its glyph
            // flag is set.
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                // The flag goes into T1CFormsDisplay.B for every kept field, so it follows
                // whichever line lands at a position after packing.
                T1Client.T1CFormsDisplay.B[j] = field.IsGlyphVisible ? (byte)1 : (byte)0;
                positionHolder++;
            }
        }

        private static void CalcT2222CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[65] = T1Client.T2222[34];
            T1Client.T1CFederalForms[66] = T1Client.T2222[54];
            T1Client.T1CFederalForms[67] = T1Client.T2222[72];
            T1Client.T1CFederalForms[68] = T1Client.T2222[73];
            T1Client.T1CFederalForms[69] = T1Client.T2222[35];
            T1Client.T1CFederalForms[70] = T1Client.T2222[55];
        }
        private static void BuildT2222Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6749",
                Value = T1Client.T1CFederalForms[65]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6752",
                Value = T1Client.T1CFederalForms[66]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6754",
                Value = T1Client.T1CFederalForms[67]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6756",
                Value = T1Client.T1CFederalForms[68]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6757",
                Value = T1Client.T1CFederalForms[69]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6759",
                Value = T1Client.T1CFederalForms[70]
            });
        }

        /// <summary>
        /// Nonzero lines from prefixes 6749 through 6759 are packed into positions 65 to 70.
        /// </summary>
        private static void CalcT2222Condensed(T12012Client T1Client)
        {
            CalcT2222CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT2222Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 65, 66, 67, 68, 69, 70 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcT5004CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[71] = T1Client.T5004[1];
        }
        private static void BuildT5004Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6765",
                Value = T1Client.T1CFederalForms[71]
            });
        }

        /// <summary>
        /// With only one field, position 71 gets prefix 6765 and its value when that value is
        /// nonzero, and is not written when it is zero.
        /// </summary>
        private static void CalcT5004Condensed(T12012Client T1Client)
        {
            CalcT5004CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildT5004Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 71 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcRC267CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[72] = T1Client.RC267[3];
            T1Client.T1CFederalForms[73] = T1Client.RC267[6];
            T1Client.T1CFederalForms[74] = T1Client.RC267[2];
        }
        /// <summary>
        /// Prefixes 5122 and 5123 also appear in the RC268 and RC269 builders; each form writes
        /// them at its own positions, so a prefix alone does not tell which form a line came from.
        /// </summary>
        private static void BuildRC267Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5122",
                Value = T1Client.T1CFederalForms[72]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5123",
                Value = T1Client.T1CFederalForms[73]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5124",
                Value = T1Client.T1CFederalForms[74]
            });
        }

        /// <summary>
        /// Packs the nonzero RC267 lines into positions 72 to 74.
        /// </summary>
        private static void CalcRC267Condensed(T12012Client T1Client)
        {
            CalcRC267CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildRC267Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 72, 73, 74 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcRC268CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[75] = T1Client.RC268[15];
            T1Client.T1CFederalForms[76] = T1Client.RC268[2];
        }
        private static void BuildRC268Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5123",
                Value = T1Client.T1CFederalForms[75]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5125",
                Value = T1Client.T1CFederalForms[76]
            });
        }

        /// <summary>
        /// Packs nonzero lines into positions 75 and 76. If only the 5125 line is nonzero, it lands
        /// at position 75.
        /// </summary>
        private static void CalcRC268Condensed(T12012Client T1Client)
        {
            CalcRC268CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildRC268Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 75, 76 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        private static void CalcRC269CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[77] = T1Client.RC269[1];
            T1Client.T1CFederalForms[78] = T1Client.RC269[9];
            T1Client.T1CFederalForms[79] = T1Client.RC269[10];
            T1Client.T1CFederalForms[80] = T1Client.RC269[11];
            T1Client.T1CFederalForms[81] = T1Client.RC269[14];
            T1Client.T1CFederalForms[82] = T1Client.RC269[21];
        }
        private static void BuildRC269Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5118",
                Value = T1Client.T1CFederalForms[77]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5119",
                Value = T1Client.T1CFederalForms[78]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5120",
                Value = T1Client.T1CFederalForms[79]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5121",
                Value = T1Client.T1CFederalForms[80]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5122",
                Value = T1Client.T1CFederalForms[81]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5123",
                Value = T1Client.T1CFederalForms[82]
            });
        }

        /// <summary>
        /// Packs the nonzero RC269 lines into positions 77 to 82 in build order.
        /// </summary>
        private static void CalcRC269Condensed(T12012Client T1Client)
        {
            CalcRC269CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildRC269Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 77, 78, 79, 80, 81, 82 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        /// <summary>
        /// Slot 83 takes the result of RC359.SumForms(6) rather than a single indexed line, as the
        /// other forms use.
        /// </summary>
        private static void CalcRC359CalcFields(T12012Client T1Client) {

            T1Client.T1CFederalForms[83] = T1Client.RC359.SumForms(6);
        }
        private static void BuildRC359Condensed(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "6821",
                Value = T1Client.T1CFederalForms[83]
            });
        }

        /// <summary>
        /// Writes prefix 6821 and the sum at position 83 only when that sum is nonzero.
        /// </summary>
        private static void CalcRC359Condensed(T12012Client T1Client)
        {
            CalcRC359CalcFields(T1Client);

            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildRC359Condensed(T1Client, condensedFields);

            int positionHolder = 0;
            int[] positions = { 83 };
            IEnumerable<T1CondensedField> condFieldList = condensedFields.Where(field => field.Value != 0M);
            foreach (T1CondensedField field in condFieldList)
            {
                int j = positions[positionHolder];
                T1Client.T1CFormsDisplay.S[j] = field.Prefix;
                T1Client.T1CFormsDisplay.R[j] = field.Value;
                positionHolder++;
            }
        }

        // Condensed Builders
        private static void BuildProvSchedule2(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            // Appends nine fields from T1CSchedules slots 112 to 120. Unlike the form methods
            // above, it does not filter zeros or write display positions: every field is appended
            // whatever its value.
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5900",
                Value = T1Client.T1CSchedules[112]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5901",
                Value = T1Client.T1CSchedules[113]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5902",
                Value = T1Client.T1CSchedules[114]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5903",
                Value = T1Client.T1CSchedules[115]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5904",
                Value = T1Client.T1CSchedules[116]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5905",
                Value = T1Client.T1CSchedules[117]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5907",
                Value = T1Client.T1CSchedules[118]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5909",
                Value = T1Client.T1CSchedules[119]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5912",
                Value = T1Client.T1CSchedules[120]
            });
        }

        /// <summary>
        /// Appends four fields from T1CSchedules slots 121 to 124 with prefixes 5914 to 5920,
        /// treated the same way as in BuildProvSchedule2.
        /// </summary>
        private static void BuildProvSchedule11(T12012Client T1Client, List<T1CondensedField> CondensedFieldList)
        {
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5914",
                Value = T1Client.T1CSchedules[121]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5916",
                Value = T1Client.T1CSchedules[122]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5918",
                Value = T1Client.T1CSchedules[123]
            });
            CondensedFieldList.Add(new T1CondensedField() {
                Prefix = "5920",
                Value = T1Client.T1CSchedules[124]
            });
        }
    }
}
