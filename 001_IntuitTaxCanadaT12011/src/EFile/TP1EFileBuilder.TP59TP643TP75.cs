/*
 * Copies prepared-return values from the client's TP-59, TP-643 and TP-75 form data into three XML
 * elements, mapping each source field by fixed index to a named child element. Each builder
 * receives an already created element and writes into it through extension helpers such as
 * AddCurrencyValue, AddStringValue, AddDateValue and AddNumberValue. Each builder first checks a
 * gate condition and leaves its element untouched when that check fails. The three builders share
 * no state and can run in any order, but each one depends on the client's form values already
 * being calculated.
 */
using System;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Form;


namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// Build the TP-1 portion of the electronic file.
    /// </summary>
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region TP-59

        /// <summary>
        /// Get the information related to the TP-59 portion of TP-1.
        /// </summary>
        /// <param name="t1Client">The <see cref="T12011Client"/> containing all values related to the prepared return.</param>
        /// <param name="tp59">The TP-59 <see cref="XElement"/> used to store all the information related to TP-59.</param>
        private static void BuildTP59(T12011Client t1Client, XElement tp59)
        {
            // TP-59 data is written only when R[22] and R[18] hold different values; when they
            // match, for example both 0, the element is left unchanged. Both of these values are
            // also written below as X161 and X121.
            if (t1Client.TP59n.R[22] != t1Client.TP59n.R[18])
            {
                // The first two values are dates; everything after them is currency, text or
                // number, chosen by which Add helper is called. Each helper gets the element name
                // and the raw client value, with no conversion done here.
                tp59.AddDateValue("XB011", t1Client.TP59n.R[0]);
                tp59.AddDateValue("XB021", t1Client.TP59n.R[1]);
                tp59.AddCurrencyValue("X11", t1Client.TP59n.R[5]);
                tp59.AddCurrencyValue("X21", t1Client.TP59n.R[6]);
                tp59.AddCurrencyValue("X31", t1Client.TP59n.R[7]);
                tp59.AddCurrencyValue("X41", t1Client.TP59n.R[9]);
                tp59.AddCurrencyValue("X61", t1Client.TP59n.R[12]);
                tp59.AddCurrencyValue("X71", t1Client.TP59n.R[13]);
                tp59.AddCurrencyValue("X81", t1Client.TP59n.R[14]);
                tp59.AddCurrencyValue("X91", t1Client.TP59n.R[15]);
                tp59.AddCurrencyValue("X101", t1Client.TP59n.R[16]);
                // The text fields S[3], S[4], S[5], S[7] and S[6] are placed right after the
                // amount they accompany, so X1011 follows X101 and X1111 follows X111, matching
                // the element order.
                tp59.AddStringValue("X1011", t1Client.TP59n.S[3]);
                tp59.AddCurrencyValue("X111", t1Client.TP59n.R[17]);
                tp59.AddStringValue("X1111", t1Client.TP59n.S[4]);
                tp59.AddCurrencyValue("X121", t1Client.TP59n.R[18]);
                tp59.AddCurrencyValue("X161", t1Client.TP59n.R[22]);
                tp59.AddStringValue("X251", t1Client.TP59n.S[5]);
                // These three values go through AddNumberValue rather than AddCurrencyValue, so
                // they are written as plain numbers rather than amounts.
                tp59.AddNumberValue("X261", t1Client.TP59n.R[30]);
                tp59.AddNumberValue("X271", t1Client.TP59n.R[31]);
                tp59.AddNumberValue("X281", t1Client.TP59n.R[32]);
                tp59.AddCurrencyValue("X291", t1Client.TP59n.R[43]);
                tp59.AddCurrencyValue("X301", t1Client.TP59n.R[34]);
                tp59.AddCurrencyValue("X311", t1Client.TP59n.R[35]);
                tp59.AddCurrencyValue("X321", t1Client.TP59n.R[36]);
                tp59.AddCurrencyValue("X331", t1Client.TP59n.R[37]);
                tp59.AddCurrencyValue("X341", t1Client.TP59n.R[38]);
                tp59.AddCurrencyValue("X351", t1Client.TP59n.R[39]);
                tp59.AddCurrencyValue("X361", t1Client.TP59n.R[40]);
                tp59.AddCurrencyValue("X371", t1Client.TP59n.R[41]);
                tp59.AddStringValue("X3711", t1Client.TP59n.S[7]);
                tp59.AddCurrencyValue("X391", t1Client.TP59n.R[44]);
                tp59.AddCurrencyValue("X401", t1Client.TP59n.R[45]);
                // The expanding helpers read from the separate TP59CCAClass101 and TP59CCAClass10
                // collections instead of TP59n. The first number is 0 or 1 and follows the letter
                // after XE (A=0, B=1 on Class101, C=0 on Class10). The second number, 2, 3 or 4,
                // follows the digit in the element name.
                tp59.AddExpandingCurrencyValue("XEA21", t1Client.TP59CCAClass101, 0, 2);
                tp59.AddExpandingCurrencyValue("XEA31", t1Client.TP59CCAClass101, 0, 3);
                tp59.AddExpandingCurrencyValue("XEA41", t1Client.TP59CCAClass101, 0, 4);
                tp59.AddExpandingCurrencyValue("XEB21", t1Client.TP59CCAClass101, 1, 2);
                tp59.AddExpandingCurrencyValue("XEB31", t1Client.TP59CCAClass101, 1, 3);
                tp59.AddExpandingCurrencyValue("XEB41", t1Client.TP59CCAClass101, 1, 4);
                tp59.AddExpandingCurrencyValue("XEC21", t1Client.TP59CCAClass10, 0, 2);
                tp59.AddExpandingCurrencyValue("XEC31", t1Client.TP59CCAClass10, 0, 3);
                tp59.AddExpandingCurrencyValue("XEC41", t1Client.TP59CCAClass10, 0, 4);
                // The remaining values return to the TP59n arrays; X5411 carries the text S[6]
                // that goes with X541.
                tp59.AddCurrencyValue("X501", t1Client.TP59n.R[55]);
                tp59.AddCurrencyValue("X511", t1Client.TP59n.R[56]);
                tp59.AddCurrencyValue("X521", t1Client.TP59n.R[57]);
                tp59.AddCurrencyValue("X531", t1Client.TP59n.R[58]);
                tp59.AddCurrencyValue("X541", t1Client.TP59n.R[59]);
                tp59.AddStringValue("X5411", t1Client.TP59n.S[6]);
                tp59.AddCurrencyValue("X561", t1Client.TP59n.R[61]);
                tp59.AddCurrencyValue("X581", t1Client.TP59n.R[63]);
                tp59.AddCurrencyValue("X641", t1Client.TP59n.R[65]);
                tp59.AddCurrencyValue("X661", t1Client.TP59n.R[67]);
                tp59.AddCurrencyValue("X681", t1Client.TP59n.R[69]);
                tp59.AddCurrencyValue("X751", t1Client.TP59n.R[71]);
            }
        }
        #endregion

        #region TP-643
        /// <summary>
        /// Get the information related to the TP-643 portion of TP-1.
        /// </summary>
        /// <param name="t1Client">The <see cref="T12011Client"/> containing all values related to the prepared return.</param>
        /// <param name="tp643">The TP-643 <see cref="XElement"/> used to store all the information related to TP-643.</param>
        private static void BuildTP643(T12011Client t1Client, XElement tp643)
        {
            // TP-643 is built only when at least one of two other-deduction amounts, R[1] or
            // R[71], is above zero. It also needs at least one TP-643 copy, because copy 0 is
            // indexed directly.
            if (t1Client.TP1OtherDed.R[1] > 0 || t1Client.TP1OtherDed.R[71] > 0)
            {
                if (t1Client.TP643.CopyCount > 0)
                {
                    // Values from copy 0 go to elements ending in 1, and values from copy 1 go to
                    // elements ending in 2. For plain fields, the Multi helpers receive the
                    // collection, start copy 1 and field index, so the second-copy lookup happens
                    // inside them.
                    tp643.AddStringValue("YA1", t1Client.TP643[0].S[17]);
                    tp643.AddMultiStringValue("YA2", t1Client.TP643, 1, 17);
                    // Fields that need transforming first, such as identification numbers, phone
                    // numbers, joined names and flags, cannot use the Multi helpers. For these,
                    // copy 1 is read directly, and the explicit CopyCount > 1 check stops TP643[1]
                    // from being indexed when there is only one copy.
                    tp643.AddStringValue("YB1", FormatIdentificationNumber(t1Client.TP643[0].S[24]));
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddStringValue("YB2", FormatIdentificationNumber(t1Client.TP643[1].S[24]));
                    }

                    // Two name parts are joined with a space and then trimmed, so "Marie" and ""
                    // give "Marie" rather than "Marie ". Two empty parts give an empty string.
                    tp643.AddStringValue("YC1", (t1Client.TP643[0].S[4] + " " + t1Client.TP643[0].S[5]).Trim());
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddStringValue("YC2", (t1Client.TP643[1].S[4] + " " + t1Client.TP643[1].S[5]).Trim());
                    }

                    tp643.AddStringValue("YD1", t1Client.TP643[0].S[34]);
                    tp643.AddMultiStringValue("YD2", t1Client.TP643, 1, 34);
                    // The phone number is passed with the value 10, which
                    // StripPhoneNumberFormatting uses as its length argument.
                    tp643.AddStringValue("YE1", StripPhoneNumberFormatting(t1Client.TP643[0].S[18], 10));
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddStringValue("YE2", StripPhoneNumberFormatting(t1Client.TP643[1].S[18], 10));
                    }

                    // Checkbox elements are written as the constant 1. The third argument is the
                    // condition that the checkbox byte B[30] equals exactly 1, so any other byte
                    // value gives false.
                    tp643.AddNumberValue("Y11", 1, t1Client.TP643[0].B[30] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y12", 1, t1Client.TP643[1].B[30] == 1);
                    }

                    tp643.AddDateValue("Y211", t1Client.TP643[0].R[6]);
                    tp643.AddMultiDateValue("Y212", t1Client.TP643, 1, 6);
                    tp643.AddDateValue("Y221", t1Client.TP643[0].R[7]);
                    tp643.AddMultiDateValue("Y222", t1Client.TP643, 1, 7);
                    tp643.AddStringValue("Y31", t1Client.TP643[0].S[8]);
                    tp643.AddMultiStringValue("Y32", t1Client.TP643, 1, 8);
                    tp643.AddNumberValue("Y41", 1, t1Client.TP643[0].B[0] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y42", 1, t1Client.TP643[1].B[0] == 1);
                    }

                    tp643.AddCurrencyValue("Y4A1", t1Client.TP643[0].R[8]);
                    tp643.AddMultiCurrencyValue("Y4A2", t1Client.TP643, 1, 8);
                    tp643.AddStringValue("Y4B1", t1Client.TP643[0].S[22]);
                    tp643.AddMultiStringValue("Y4B2", t1Client.TP643, 1, 22);
                    tp643.AddNumberValue("Y51", 1, t1Client.TP643[0].B[16] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y52", 1, t1Client.TP643[1].B[16] == 1);
                    }

                    tp643.AddCurrencyValue("Y5A1", t1Client.TP643[0].R[15]);
                    tp643.AddMultiCurrencyValue("Y5A2", t1Client.TP643, 1, 15);
                    // Y5B is a plain number taken from R[16], not a currency amount. It has no
                    // Multi helper call, so its second copy uses the explicit copy-count guard.
                    tp643.AddNumberValue("Y5B1", t1Client.TP643[0].R[16]);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y5B2", t1Client.TP643[1].R[16]);
                    }

                    tp643.AddCurrencyValue("Y5C1", t1Client.TP643[0].R[17]);
                    tp643.AddMultiCurrencyValue("Y5C2", t1Client.TP643, 1, 17);
                    tp643.AddCurrencyValue("Y5D1", t1Client.TP643[0].R[18]);
                    tp643.AddMultiCurrencyValue("Y5D2", t1Client.TP643, 1, 18);
                    tp643.AddStringValue("Y5E1", t1Client.TP643[0].S[35]);
                    tp643.AddMultiStringValue("Y5E2", t1Client.TP643, 1, 35);
                    tp643.AddNumberValue("Y61", 1, t1Client.TP643[0].B[17] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y62", 1, t1Client.TP643[1].B[17] == 1);
                    }

                    tp643.AddCurrencyValue("Y6A11", t1Client.TP643[0].R[19]);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6A12", t1Client.TP643[1].R[19]);
                    }

                    tp643.AddCurrencyValue("Y6A21", t1Client.TP643[0].R[20]);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6A22", t1Client.TP643[1].R[20]);
                    }

                    tp643.AddCurrencyValue("Y6A31", t1Client.TP643[0].R[21]);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6A32", t1Client.TP643[1].R[21]);
                    }

                    tp643.AddCurrencyValue("Y6B11", t1Client.TP643[0].R[22]);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6B12", t1Client.TP643[1].R[22]);
                    }

                    tp643.AddCurrencyValue("Y6B21", t1Client.TP643[0].R[23]);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6B22", t1Client.TP643[1].R[23]);
                    }

                    tp643.AddCurrencyValue("Y6B31", t1Client.TP643[0].R[24]);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6B32", t1Client.TP643[1].R[24]);
                    }

                    // Allowance-table values are read only from the first group ([0][0]) of each
                    // copy, and only when the first copy has at least one group.
                    if (t1Client.TP643AllowanceTable[0].GroupCount > 0)
                    {
                        tp643.AddCurrencyValue("Y6C11", t1Client.TP643AllowanceTable[0][0].R[1]);
                        // The && short-circuit checks CopyCount > 1 before indexing
                        // TP643AllowanceTable[1], so a table with one copy never reads the second
                        // copy or its GroupCount.
                        if (t1Client.TP643AllowanceTable.CopyCount > 1 && t1Client.TP643AllowanceTable[1].GroupCount > 0)
                        {
                            tp643.AddCurrencyValue("Y6C12", t1Client.TP643AllowanceTable[1][0].R[1]);
                        }

                        tp643.AddCurrencyValue("Y6C21", t1Client.TP643AllowanceTable[0][0].R[2]);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1 && t1Client.TP643AllowanceTable[1].GroupCount > 0)
                        {
                            tp643.AddCurrencyValue("Y6C22", t1Client.TP643AllowanceTable[1][0].R[2]);
                        }

                        tp643.AddCurrencyValue("Y6C31", t1Client.TP643AllowanceTable[0][0].R[3]);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1 && t1Client.TP643AllowanceTable[1].GroupCount > 0)
                        {
                            tp643.AddCurrencyValue("Y6C32", t1Client.TP643AllowanceTable[1][0].R[3]);
                        }

                        // The allowance description text S[0] of the first group uses the same
                        // two-copy pattern as the amounts above. Its element names end in A and B
                        // instead of 1 and 2.
                        tp643.AddStringValue("Y6C1A", t1Client.TP643AllowanceTable[0][0].S[0]);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1 && t1Client.TP643AllowanceTable[1].GroupCount > 0)
                        {
                            tp643.AddStringValue("Y6C1B", t1Client.TP643AllowanceTable[1][0].S[0]);
                        }
                    }

                    // From here on, each checkbox has a Multi number call with arguments (start
                    // copy 1, checkbox index, value 1). These arguments match the first-copy call,
                    // which tests the same B index against 1.
                    tp643.AddNumberValue("Y71", 1, t1Client.TP643[0].B[1] == 1);
                    tp643.AddMultiNumberValue("Y72", t1Client.TP643, 1, 1, 1);
                    tp643.AddStringValue("Y7A1", t1Client.TP643[0].S[36]);
                    tp643.AddMultiStringValue("Y7A2", t1Client.TP643, 1, 36);
                    tp643.AddCurrencyValue("Y7B1", t1Client.TP643[0].R[26]);
                    tp643.AddMultiCurrencyValue("Y7B2", t1Client.TP643, 1, 26);
                    tp643.AddCurrencyValue("Y7C1", t1Client.TP643[0].R[27]);
                    tp643.AddMultiCurrencyValue("Y7C2", t1Client.TP643, 1, 27);
                    tp643.AddNumberValue("Y81", 1, t1Client.TP643[0].B[2] == 1);
                    tp643.AddMultiNumberValue("Y82", t1Client.TP643, 1, 2, 1);
                    tp643.AddCurrencyValue("Y8A1", t1Client.TP643[0].R[10]);
                    tp643.AddMultiCurrencyValue("Y8A2", t1Client.TP643, 1, 10);
                    tp643.AddCurrencyValue("Y8B1", t1Client.TP643[0].R[11]);
                    tp643.AddMultiCurrencyValue("Y8B2", t1Client.TP643, 1, 11);
                    tp643.AddCurrencyValue("Y8C1", t1Client.TP643[0].R[30]);
                    tp643.AddMultiCurrencyValue("Y8C2", t1Client.TP643, 1, 30);
                    tp643.AddNumberValue("Y91", 1, t1Client.TP643[0].B[3] == 1);
                    tp643.AddMultiNumberValue("Y92", t1Client.TP643, 1, 3, 1);
                    tp643.AddStringValue("Y911", t1Client.TP643[0].S[37]);
                    tp643.AddMultiStringValue("Y912", t1Client.TP643, 1, 37);
                    tp643.AddNumberValue("Y101", 1, t1Client.TP643[0].B[4] == 1);
                    tp643.AddMultiNumberValue("Y102", t1Client.TP643, 1, 4, 1);
                    tp643.AddNumberValue("Y111", 1, t1Client.TP643[0].B[5] == 1);
                    tp643.AddMultiNumberValue("Y112", t1Client.TP643, 1, 5, 1);
                    tp643.AddStringValue("Y1111", t1Client.TP643[0].S[28]);
                    tp643.AddMultiStringValue("Y1112", t1Client.TP643, 1, 28);
                    tp643.AddNumberValue("Y121", 1, t1Client.TP643[0].B[26] == 1);
                    tp643.AddMultiNumberValue("Y122", t1Client.TP643, 1, 26, 1);
                    tp643.AddStringValue("Y1211", t1Client.TP643[0].S[13]);
                    tp643.AddMultiStringValue("Y1212", t1Client.TP643, 1, 13);
                    tp643.AddNumberValue("Y131", 1, t1Client.TP643[0].B[25] == 1);
                    tp643.AddMultiNumberValue("Y132", t1Client.TP643, 1, 25, 1);
                    tp643.AddNumberValue("Y141", 1, t1Client.TP643[0].B[11] == 1);
                    tp643.AddMultiNumberValue("Y142", t1Client.TP643, 1, 11, 1);
                    tp643.AddNumberValue("Y151", 1, t1Client.TP643[0].B[6] == 1);
                    tp643.AddMultiNumberValue("Y152", t1Client.TP643, 1, 6, 1);
                    tp643.AddNumberValue("Y1511", 1, t1Client.TP643[0].B[23] == 1);
                    tp643.AddMultiNumberValue("Y1512", t1Client.TP643, 1, 23, 1);
                    tp643.AddNumberValue("Y1521", 1, t1Client.TP643[0].B[24] == 1);
                    tp643.AddMultiNumberValue("Y1522", t1Client.TP643, 1, 24, 1);
                    tp643.AddNumberValue("Y161", 1, t1Client.TP643[0].B[19] == 1);
                    tp643.AddMultiNumberValue("Y162", t1Client.TP643, 1, 19, 1);
                    tp643.AddStringValue("Y1611", t1Client.TP643[0].S[16]);
                    tp643.AddMultiStringValue("Y1612", t1Client.TP643, 1, 16);
                    tp643.AddNumberValue("Y171", 1, t1Client.TP643[0].B[15] == 1);
                    tp643.AddMultiNumberValue("Y172", t1Client.TP643, 1, 15, 1);
                    tp643.AddStringValue("Y1711", t1Client.TP643[0].S[15]);
                    tp643.AddMultiStringValue("Y1712", t1Client.TP643, 1, 15);
                    // The final TP643 element is a count taken from the e-file form
                    // (TP1EFILE.R[27]), not from any TP-643 copy. It is written only when at least
                    // one copy exists.
                    tp643.AddNumberValue("TP643", t1Client.TP1EFILE.R[27]);
                }
            }
        }
        #endregion

        #region TP-75
        /// <summary>
        /// Get the information required for the TP-75 portion of the form.
        /// </summary>
        /// <param name="t1Client">The <see cref="T12011Client"/> containing all values related to the prepared return.</param>
        /// <param name="tp75">The TP75 <see cref="XElement"/> to which we should add the TP-75 information.</param>
        private static void BuildTP75(T12011Client t1Client, XElement tp75)
        {
            // TP-75 is produced only when byte B[11] of T1Info equals exactly 6; any other value
            // leaves the element empty.
            if (t1Client.T1Info.B[11] == 6)
            {
                // The section is built when any one of the three indexed TP752 values, 6, 19 or
                // 25, is positive. These are read through the indexer rather than the R array used
                // below.
                if (t1Client.TP752[6] > 0 || t1Client.TP752[19] > 0 || t1Client.TP752[25] > 0)
                {
                    // hasSection2 is reused for three different gates, one after another. The
                    // value it holds when a call runs decides whether that call's element is
                    // included. Moving a call across a reassignment changes which total controls
                    // it.
                    var hasSection2 = t1Client.TP752.R[6] > 0;
                    tp75.AddCurrencyValue("QA1", t1Client.TP752.R[1], hasSection2);
                    tp75.AddCurrencyValue("QA2", t1Client.TP752.R[2], hasSection2);
                    tp75.AddCurrencyValue("QA5", t1Client.TP752.R[5], hasSection2);
                    // QA6 and, later, QA44 pass no condition, because they are the totals that
                    // drive the gates. Example: with R[6] = 0 and R[18] = 500, QA1, QA2 and QA5
                    // get false, QA6 is still passed, and QA20 to QA34 get true.
                    tp75.AddCurrencyValue("QA6", t1Client.TP752.R[6]);
                    // From here, the group QA20 to QA34 is gated by whether R[18] is positive.
                    hasSection2 = t1Client.TP752.R[18] > 0;
                    tp75.AddCurrencyValue("QA20", t1Client.TP752.R[7], hasSection2);
                    tp75.AddCurrencyValue("QA21", t1Client.TP752.R[8], hasSection2);
                    tp75.AddCurrencyValue("QA22", t1Client.TP752.R[9], hasSection2);
                    tp75.AddCurrencyValue("QA24", t1Client.TP752.R[11], hasSection2);
                    tp75.AddCurrencyValue("QA29", t1Client.TP752.R[15], hasSection2);
                    tp75.AddCurrencyValue("QA31", t1Client.TP752.R[17], hasSection2);
                    tp75.AddCurrencyValue("QA33", t1Client.TP752.R[19], hasSection2);
                    tp75.AddCurrencyValue("QA34", t1Client.TP752.R[20], hasSection2);
                    // From here, the group QA40 to QA52 is gated by R[25]. QA51 is the exception
                    // listed next.
                    hasSection2 = t1Client.TP752.R[25] > 0;
                    tp75.AddCurrencyValue("QA40", t1Client.TP752.R[21], hasSection2);
                    tp75.AddCurrencyValue("QA41", t1Client.TP752.R[22], hasSection2);
                    tp75.AddCurrencyValue("QA42", t1Client.TP752.R[23], hasSection2);
                    tp75.AddCurrencyValue("QA44", t1Client.TP752.R[25]);
                    tp75.AddCurrencyValue("QA50", t1Client.TP752.R[29], hasSection2);
                    // QA51 tests R[18] directly because hasSection2 now holds the R[25] test.
                    // Reusing the variable here would tie QA51 to the wrong total.
                    tp75.AddCurrencyValue("QA51", t1Client.TP752.R[33], t1Client.TP752.R[18] > 0);
                    tp75.AddCurrencyValue("QA52", t1Client.TP752.R[37], hasSection2);
                    tp75.AddStringValue("QA211", t1Client.TP752.S[3]);
                    // The identification and phone values go through the same formatting helpers
                    // as TP-643, with the phone number again using length 10.
                    tp75.AddStringValue("QA212", FormatIdentificationNumber(t1Client.TP752.S[4]));
                    // S[5] and S[6] are joined with no separator, so "A1B" and "2C3" give
                    // "A1B2C3".
                    tp75.AddStringValue("QA213", t1Client.TP752.S[5] + t1Client.TP752.S[6]);
                    tp75.AddStringValue("QA214", t1Client.TP752.S[7]);
                    tp75.AddStringValue("QA215", StripPhoneNumberFormatting(t1Client.TP752.S[8], 10));
                    tp75.AddNumberValue("QA221", 1, t1Client.TP752.B[1] == 1);
                    // The last gate depends on byte B[1] being positive, while QA221 above is
                    // written from the test B[1] == 1.
                    hasSection2 = t1Client.TP752.B[1] > 0;
                    // QA22A takes its text from the e-file form (TP1EFILE.S[18]), not from TP752.
                    // It still follows the TP752 B[1] gate.
                    tp75.AddStringValue("QA22A", t1Client.TP1EFILE.S[18], hasSection2);
                    tp75.AddDateValue("QA22B", t1Client.TP752.R[43], hasSection2);
                    // The two dates QA22C and QA22D pass no condition, so they do not depend on
                    // B[1].
                    tp75.AddDateValue("QA22C", t1Client.TP752.R[38]);
                    tp75.AddDateValue("QA22D", t1Client.TP752.R[39]);
                    // The single & is a non-short-circuit logical AND on two bools. Both sides are
                    // plain reads, so the result is the same as with &&.
                    tp75.AddNumberValue("QA223", 1, t1Client.TP752.B[2] == 1 & hasSection2);
                    tp75.AddCurrencyValue("QA22E", t1Client.TP752.R[40], hasSection2);
                    tp75.AddCurrencyValue("QA22F", t1Client.TP752.R[41], hasSection2);
                    tp75.AddCurrencyValue("QA22G", t1Client.TP752.R[42], hasSection2);
                    tp75.AddNumberValue("QA224", 1, hasSection2 && t1Client.TP752.B[3] == 1);
                    // QA231 is set to 1 only when the B[1] gate holds and text S[9] is neither
                    // null nor empty.
                    tp75.AddNumberValue("QA231", 1, hasSection2 && !string.IsNullOrEmpty(t1Client.TP752.S[9]));
                }
            }
        }
        #endregion
    }
}
