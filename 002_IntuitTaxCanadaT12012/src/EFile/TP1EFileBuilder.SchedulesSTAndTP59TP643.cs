/*
 * Writes the year-specific parts of the TP1 e-file XML for Schedule S, Schedule T, TP-59 and
 * TP-643, with one private static builder per part, each given the client data and the XElement to
 * fill. Each builder reads indexed arrays on the client's form objects and writes them under fixed
 * element names through XElement extension helpers: R holds amounts, dates and numbers, S holds
 * text, and B holds flags compared with 1. The builders return nothing and share no state; their
 * only output is what they add to the element passed in. Schedule T, TP-59 and TP-643 add nothing
 * unless their guard conditions hold. For TP-643, copy 0 feeds the "…1" elements and later copies
 * feed the "…2" elements.
 */
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.EFile;
using System;
using System.Xml.Linq;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region BuildTP1 structure specific to each year

        /// <summary>
        /// Maps six Schedule S amounts to their S elements; each call gets the same flag as its
        /// third argument.
        /// </summary>
        private static void BuildTP1S(T12012Client t1Client, XElement tp1S)
        {
            // The flag is true only when B[0] is exactly 1, so any other stored value, 0 included,
            // gives false for all six calls below.
            bool isReducedAutomobileExpenses = (t1Client.TP1ScheduleS.B[0] == 1);

            tp1S.AddCurrencyValue("S4", t1Client.TP1ScheduleS.R[1], isReducedAutomobileExpenses);
            tp1S.AddCurrencyValue("S6", t1Client.TP1ScheduleS.R[2], isReducedAutomobileExpenses);
            tp1S.AddCurrencyValue("S8", t1Client.TP1ScheduleS.R[3], isReducedAutomobileExpenses);
            // The R indices are not in element order (R[41] feeds S101 and R[12] feeds S10), so
            // change a mapping by its element name, not by its position in this list.
            tp1S.AddCurrencyValue("S101", t1Client.TP1ScheduleS.R[41], isReducedAutomobileExpenses);
            tp1S.AddCurrencyValue("S10", t1Client.TP1ScheduleS.R[12], isReducedAutomobileExpenses);
            tp1S.AddCurrencyValue("S16", t1Client.TP1ScheduleS.R[7], isReducedAutomobileExpenses);
        }

        /// <summary>
        /// Writes Schedule T only when its B[0] flag is 1. Otherwise the element is left exactly as
        /// it was passed in.
        /// </summary>
        private static void BuildTP1T(T12012Client t1Client, XElement tp1T)
        {

            if (t1Client.TP1ScheduleT.B[0] == 1)
            {
                tp1T.AddCurrencyValue("T30", t1Client.TP1ScheduleT.R[0]);
                // F320 is read from Schedule11 rather than from TP1ScheduleT, so a change on that
                // form also changes what this Schedule T element receives.
                tp1T.AddCurrencyValue("F320", t1Client.Schedule11.R[1]);
                tp1T.AddCurrencyValue("T32", t1Client.TP1ScheduleT.R[1]);
                tp1T.AddCurrencyValue("T34", t1Client.TP1ScheduleT.R[3]);
                tp1T.AddCurrencyValue("T36", t1Client.TP1ScheduleT.R[4]);
                tp1T.AddCurrencyValue("T40", t1Client.TP1ScheduleT.R[6]);

                // R[16] both gates this group and feeds T66 below. For example, R[16] = 250 writes
                // T50, T54 and T58, while R[16] = 0 or a negative value skips all three.
                if (t1Client.TP1ScheduleT.R[16] > 0)
                {
                    tp1T.AddCurrencyValue("T50", t1Client.TP1ScheduleT.R[7]);
                    tp1T.AddCurrencyValue("T54", t1Client.TP1ScheduleT.R[10]);
                    tp1T.AddCurrencyValue("T58", t1Client.TP1ScheduleT.R[12]);
                }

                // T66 sits outside the R[16] check, so it is passed to the helper whatever the
                // sign of R[16], as long as B[0] is 1.
                tp1T.AddCurrencyValue("T66", t1Client.TP1ScheduleT.R[16]);
            }
        }

        /// <summary>
        /// Writes form TP-59 from the TP59n amounts, dates and text, plus the CCA rows of two class
        /// tables, all under a single guard.
        /// </summary>
        private static void BuildTP59(T12012Client t1Client, XElement tp59)
        {
            // Nothing is written when R[22] equals R[18]. For example, 500 and 500 leave the
            // element untouched, while 500 and 480 write every field below. These two values also
            // feed X161 and X121.
            if (t1Client.TP59n.R[22] != t1Client.TP59n.R[18])
            {
                // R[0] and R[1] are passed to the date helper rather than the currency helper, so
                // these two slots are read as dates.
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
                tp59.AddStringValue("X1011", t1Client.TP59n.S[3]);
                tp59.AddCurrencyValue("X111", t1Client.TP59n.R[17]);
                tp59.AddStringValue("X1111", t1Client.TP59n.S[4]);
                tp59.AddCurrencyValue("X121", t1Client.TP59n.R[18]);
                tp59.AddCurrencyValue("X161", t1Client.TP59n.R[22]);
                tp59.AddStringValue("X251", t1Client.TP59n.S[5]);
                tp59.AddNumberValue("X261", t1Client.TP59n.R[30]);
                tp59.AddNumberValue("X271", t1Client.TP59n.R[31]);
                tp59.AddNumberValue("X281", t1Client.TP59n.R[32]);
                // X291 takes R[43], which breaks the run R[34]…R[41] used by X301…X371. R[33] and
                // R[42] are not read here.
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

                //CCA
                tp59.AddExpandingCurrencyValue("XEA21", t1Client.TP59CCAClass101, 0, 2);
                tp59.AddExpandingCurrencyValue("XEA31", t1Client.TP59CCAClass101, 0, 3);
                tp59.AddExpandingCurrencyValue("XEA41", t1Client.TP59CCAClass101, 0, 4);

                // The XEB* elements take row index 1 of TP59CCAClass101 with the same columns 2, 3
                // and 4 used for row 0 in the XEA* elements just above.
                tp59.AddExpandingCurrencyValue("XEB21", t1Client.TP59CCAClass101, 1, 2);
                tp59.AddExpandingCurrencyValue("XEB31", t1Client.TP59CCAClass101, 1, 3);
                tp59.AddExpandingCurrencyValue("XEB41", t1Client.TP59CCAClass101, 1, 4);

                // Only row index 0 of TP59CCAClass10 is written, under the XEC* names.
                tp59.AddExpandingCurrencyValue("XEC21", t1Client.TP59CCAClass10, 0, 2);
                tp59.AddExpandingCurrencyValue("XEC31", t1Client.TP59CCAClass10, 0, 3);
                tp59.AddExpandingCurrencyValue("XEC41", t1Client.TP59CCAClass10, 0, 4);

                tp59.AddCurrencyValue("X501", t1Client.TP59n.R[55]);
                tp59.AddCurrencyValue("X511", t1Client.TP59n.R[56]);
                tp59.AddCurrencyValue("X521", t1Client.TP59n.R[57]);
                tp59.AddCurrencyValue("X531", t1Client.TP59n.R[58]);
                tp59.AddCurrencyValue("X541", t1Client.TP59n.R[59]);
                // The text for X5411 comes from S[6], while X3711 above uses S[7]; the S slots do
                // not follow element order either.
                tp59.AddStringValue("X5411", t1Client.TP59n.S[6]);

                tp59.AddCurrencyValue("X561", t1Client.TP59n.R[61]);
                tp59.AddCurrencyValue("X581", t1Client.TP59n.R[63]);
                tp59.AddCurrencyValue("X641", t1Client.TP59n.R[65]);
                tp59.AddCurrencyValue("X661", t1Client.TP59n.R[67]);
                tp59.AddCurrencyValue("X681", t1Client.TP59n.R[69]);
                // X751 is the last TP-59 value. It comes from R[71], after the odd-numbered run
                // R[61]…R[69].
                tp59.AddCurrencyValue("X751", t1Client.TP59n.R[71]);
            }
        }

        /// <summary>
        /// Writes TP-643 for up to two businesses. Copy 0 of the TP643 collection feeds the
        /// elements ending in 1, and copy 1 or later copies feed those ending in 2.
        /// </summary>
        private static void BuildTP643(T12012Client t1Client, XElement tp643)
        {
            //Business operating name
            if (t1Client.TP1OtherDed.R[1] > 0 || t1Client.TP1OtherDed.R[71] > 0)
            {
                // The whole form needs at least one TP643 copy as well as a positive TP1OtherDed
                // R[1] or R[71]. This check is needed because every element below reads TP643[0]
                // directly.
                if (t1Client.TP643.CopyCount > 0)
                {
                    tp643.AddStringValue("YA1", t1Client.TP643[0].S[17]);
                    // Multi helpers are called with the collection, a starting copy of 1 and the
                    // same field index used for copy 0 (17 here). They leave the copy count to the
                    // helper, while the explicit CopyCount > 1 checks below handle copy 1 alone.
                    tp643.AddMultiStringValue("YA2", t1Client.TP643, 1, 17);

                    //Identification number:
                    tp643.AddStringValue("YB1", FormatIdentificationNumber(t1Client.TP643[0].S[24]));
                    // This is the explicit form of the second-copy pattern. Indexing TP643[1]
                    // needs at least two copies, which is why the check comes first.
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddStringValue("YB2", FormatIdentificationNumber(t1Client.TP643[1].S[24]));
                    }

                    //Business mailing address:
                    tp643.AddStringValue("YC1", (t1Client.TP643[0].S[4] + " " + t1Client.TP643[0].S[5]).Trim());
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        // Fields 4 and 5 are joined with a space, and the ends are trimmed. For
                        // example, "12 Main" and "" give "12 Main " and then "12 Main". A null
                        // field is concatenated as an empty string in C#, so it gives the same
                        // result.
                        tp643.AddStringValue("YC2", (t1Client.TP643[1].S[4] + " " + t1Client.TP643[1].S[5]).Trim());
                    }

                    //Business telephone number:
                    tp643.AddStringValue("YD1", t1Client.TP643[0].S[34]);
                    // The phone number for copy 1 goes through the Multi helper unchanged, while
                    // the tax preparer numbers below go through StripPhoneNumberFormatting.
                    tp643.AddMultiStringValue("YD2", t1Client.TP643, 1, 34);

                    //Tax preparer's telephone number:
                    tp643.AddStringValue("YE1", StripPhoneNumberFormatting(t1Client.TP643[0].S[18], 10));
                    // Both copies are passed through StripPhoneNumberFormatting with the same
                    // argument, 10, so the two copies stay consistent.
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddStringValue("YE2", StripPhoneNumberFormatting(t1Client.TP643[1].S[18], 10));
                    }

                    //Yes or no:
                    tp643.AddNumberValue("Y11", 1, t1Client.TP643[0].B[30] == 1);
                    // Yes/no elements pass the value 1 with a condition that a B flag equals 1.
                    // Y11 and Y12 both read flag 30, of copy 0 and copy 1 respectively.
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y12", 1, t1Client.TP643[1].B[30] == 1);
                    }

                    //Date of commencement of the business:
                    tp643.AddDateValue("Y211", t1Client.TP643[0].R[6], true);
                    // Field R[6] for later copies goes through the date Multi helper, matching the
                    // date call used for copy 0.
                    tp643.AddMultiDateValue("Y212", t1Client.TP643, 1, 6);

                    //Commerical Activity Desription
                    tp643.AddDateValue("Y221", t1Client.TP643[0].R[7], true);
                    tp643.AddMultiDateValue("Y222", t1Client.TP643, 1, 7);

                    //Main Activity Desription
                    tp643.AddStringValue("Y31", StrUtil.DelphiSubstring(t1Client.TP643[0].S[8], 0, 30), true);
                    // Copy 0's field 8 goes through StrUtil.DelphiSubstring with 0 and 30 before
                    // it is written, while later copies pass field 8 to the Multi helper without
                    // that call.
                    tp643.AddMultiStringValue("Y32", t1Client.TP643, 1, 8);

                    //T2125 form used
                    tp643.AddNumberValue("Y41", 1, t1Client.TP643[0].B[0] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y42", 1, t1Client.TP643[1].B[0] == 1);
                    }

                    //Reference number from a CRA Business number
                    tp643.AddCurrencyValue("Y4A1", t1Client.TP643[0].R[8], true);
                    // Currency Multi calls repeat the trailing true of the copy-0 call, so both
                    // copies give the helper the same flag.
                    tp643.AddMultiCurrencyValue("Y4A2", t1Client.TP643, 1, 8, true);

                    //Business number
                    tp643.AddStringValue("Y4B1", t1Client.TP643[0].S[22], true);
                    tp643.AddMultiStringValue("Y4B2", t1Client.TP643, 1, 22);

                    //T2125F form used
                    tp643.AddNumberValue("Y51", 1, t1Client.TP643[0].B[16] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y52", 1, t1Client.TP643[1].B[16] == 1);
                    }

                    //Reference number from CRA business number
                    tp643.AddCurrencyValue("Y5A1", t1Client.TP643[0].R[15], true);
                    tp643.AddMultiCurrencyValue("Y5A2", t1Client.TP643, 1, 15, true);

                    //Joint election with Partner
                    tp643.AddNumberValue("Y5B1", t1Client.TP643[0].R[16], true);

                    // Y5B uses the number helper on R[16] directly, unlike the yes/no elements,
                    // which pass 1 with a condition.
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y5B2", t1Client.TP643[1].R[16], true);
                    }

                    //Joint Election
                    tp643.AddCurrencyValue("Y5C1", t1Client.TP643[0].R[17], true);
                    tp643.AddMultiCurrencyValue("Y5C2", t1Client.TP643, 1, 17, true);

                    tp643.AddCurrencyValue("Y5D1", t1Client.TP643[0].R[18], true);
                    tp643.AddMultiCurrencyValue("Y5D2", t1Client.TP643, 1, 18, true);

                    //Business title
                    tp643.AddStringValue("Y5E1", t1Client.TP643[0].S[35], true);
                    tp643.AddMultiStringValue("Y5E2", t1Client.TP643, 1, 35);

                    //Not incurred expenses
                    tp643.AddNumberValue("Y61", 1, t1Client.TP643[0].B[17] == 1);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddNumberValue("Y62", 1, t1Client.TP643[1].B[17] == 1);
                    }

                    //Net farm income
                    tp643.AddCurrencyValue("Y6A11", t1Client.TP643[0].R[19], true);
                    if (t1Client.TP643.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6A12", t1Client.TP643[1].R[19], true);
                    }

                    //Allowance
                    tp643.AddCurrencyValue("Y6A21", t1Client.TP643[0].R[20], true);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6A22", t1Client.TP643[1].R[20], true);
                    }

                    //Incurred by spouse
                    tp643.AddCurrencyValue("Y6A31", t1Client.TP643[0].R[21], true);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6A32", t1Client.TP643[1].R[21], true);
                    }

                    //Net Partner Income
                    tp643.AddCurrencyValue("Y6B11", t1Client.TP643[0].R[22], true);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6B12", t1Client.TP643[1].R[22], true);
                    }

                    //Net Partner Income Allowance
                    tp643.AddCurrencyValue("Y6B21", t1Client.TP643[0].R[23], true);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6B22", t1Client.TP643[1].R[23], true);
                    }

                    //Net Partner Income Incurred By Spouse
                    tp643.AddCurrencyValue("Y6B31", t1Client.TP643[0].R[24], true);
                    if (t1Client.TP643AllowanceTable.CopyCount > 1)
                    {
                        tp643.AddCurrencyValue("Y6B32", t1Client.TP643[1].R[24], true);
                    }

                    // The Y6C group reads the first group of the allowance table copies and is
                    // entered only when copy 0 of TP643AllowanceTable has at least one group.
                    if (t1Client.TP643AllowanceTable[0].GroupCount > 0)
                    {
                        tp643.AddCurrencyValue("Y6C11", t1Client.TP643AllowanceTable[0][0].R[1], true);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1)
                        {
                            tp643.AddCurrencyValue("Y6C12", t1Client.TP643AllowanceTable[1][0].R[1], true);
                        }

                        tp643.AddCurrencyValue("Y6C21", t1Client.TP643AllowanceTable[0][0].R[2], true);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1)
                        {
                            tp643.AddCurrencyValue("Y6C22", t1Client.TP643AllowanceTable[1][0].R[2], true);
                        }

                        tp643.AddCurrencyValue("Y6C31", t1Client.TP643AllowanceTable[0][0].R[3], true);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1)
                        {
                            tp643.AddCurrencyValue("Y6C32", t1Client.TP643AllowanceTable[1][0].R[3], true);
                        }

                        tp643.AddStringValue("Y6C1A", t1Client.TP643AllowanceTable[0][0].S[0], true);
                        if (t1Client.TP643AllowanceTable.CopyCount > 1)
                        {
                            tp643.AddStringValue("Y6C1B", t1Client.TP643AllowanceTable[1][0].S[0], true);
                        }
                    }

                    //Reasonable portion of an allowance - Spouse/Common-Law 
                    //partner
                    tp643.AddNumberValue("Y71", 1, t1Client.TP643[0].B[1] == 1);
                    // For yes/no Multi calls, the arguments after the collection match the copy-0
                    // call: starting copy 1, the same B index (1 here) and the same value 1.
                    tp643.AddMultiNumberValue("Y72", t1Client.TP643, 1, 1, 1);

                    //Direct Expenses - Salaries, Wages..
                    tp643.AddStringValue("Y7A1", t1Client.TP643[0].S[36], true);
                    tp643.AddMultiStringValue("Y7A2", t1Client.TP643, 1, 36);

                    tp643.AddCurrencyValue("Y7B1", t1Client.TP643[0].R[26], true);
                    tp643.AddMultiCurrencyValue("Y7B2", t1Client.TP643, 1, 26, true);

                    tp643.AddCurrencyValue("Y7C1", t1Client.TP643[0].R[27], true);
                    tp643.AddMultiCurrencyValue("Y7C2", t1Client.TP643, 1, 27, true);

                    //Amount inputed
                    tp643.AddNumberValue("Y81", 1, t1Client.TP643[0].B[2] == 1);
                    tp643.AddMultiNumberValue("Y82", t1Client.TP643, 1, 2, 1);

                    tp643.AddCurrencyValue("Y8A1", t1Client.TP643[0].R[10], true);
                    tp643.AddMultiCurrencyValue("Y8A2", t1Client.TP643, 1, 10, true);

                    tp643.AddCurrencyValue("Y8B1", t1Client.TP643[0].R[11], true);
                    tp643.AddMultiCurrencyValue("Y8B2", t1Client.TP643, 1, 11, true);

                    tp643.AddCurrencyValue("Y8C1", t1Client.TP643[0].R[30], true);
                    tp643.AddMultiCurrencyValue("Y8C2", t1Client.TP643, 1, 30, true);

                    tp643.AddNumberValue("Y91", 1, t1Client.TP643[0].B[3] == 1);
                    tp643.AddMultiNumberValue("Y92", t1Client.TP643, 1, 3, 1);

                    tp643.AddStringValue("Y911", t1Client.TP643[0].S[37], true);
                    tp643.AddMultiStringValue("Y912", t1Client.TP643, 1, 37);

                    tp643.AddNumberValue("Y101", 1, t1Client.TP643[0].B[4] == 1);
                    tp643.AddMultiNumberValue("Y102", t1Client.TP643, 1, 4, 1);

                    tp643.AddNumberValue("Y111", 1, t1Client.TP643[0].B[5] == 1);
                    tp643.AddMultiNumberValue("Y112", t1Client.TP643, 1, 5, 1);
                    // The descriptive text for Y1111 and Y1211 is passed through
                    // StrUtil.DelphiSubstring with 0 and 70 for copy 0 only. The matching Multi
                    // calls take fields 28 and 13 as stored.
                    tp643.AddStringValue("Y1111", StrUtil.DelphiSubstring(t1Client.TP643[0].S[28], 0, 70), true);
                    tp643.AddMultiStringValue("Y1112", t1Client.TP643, 1, 28);

                    tp643.AddNumberValue("Y121", 1, t1Client.TP643[0].B[26] == 1);
                    tp643.AddMultiNumberValue("Y122", t1Client.TP643, 1, 26, 1);
                    // This yes/no-and-text pair reads B[26] with S[13], so the flag and text
                    // indices of a pair are not the same number.
                    tp643.AddStringValue("Y1211", StrUtil.DelphiSubstring(t1Client.TP643[0].S[13], 0, 70), true);
                    tp643.AddMultiStringValue("Y1212", t1Client.TP643, 1, 13);

                    tp643.AddNumberValue("Y131", 1, t1Client.TP643[0].B[25] == 1);
                    tp643.AddMultiNumberValue("Y132", t1Client.TP643, 1, 25, 1);

                    tp643.AddNumberValue("Y141", 1, t1Client.TP643[0].B[11] == 1);
                    tp643.AddMultiNumberValue("Y142", t1Client.TP643, 1, 11, 1);

                    tp643.AddNumberValue("Y151", 1, t1Client.TP643[0].B[6] == 1);
                    tp643.AddMultiNumberValue("Y152", t1Client.TP643, 1, 6, 1);

                    // Y1511 and Y1521 read B[23] and B[24], with Multi counterparts that use the
                    // same indices.
                    tp643.AddNumberValue("Y1511", 1, t1Client.TP643[0].B[23] == 1);
                    tp643.AddMultiNumberValue("Y1512", t1Client.TP643, 1, 23, 1);

                    tp643.AddNumberValue("Y1521", 1, t1Client.TP643[0].B[24] == 1);
                    tp643.AddMultiNumberValue("Y1522", t1Client.TP643, 1, 24, 1);

                    tp643.AddNumberValue("Y161", 1, t1Client.TP643[0].B[19] == 1);
                    tp643.AddMultiNumberValue("Y162", t1Client.TP643, 1, 19, 1);
                    // Y161 is followed by its text from S[16]; Y171 below pairs B[15] with S[15].
                    tp643.AddStringValue("Y1611", t1Client.TP643[0].S[16], true);
                    tp643.AddMultiStringValue("Y1612", t1Client.TP643, 1, 16);

                    tp643.AddNumberValue("Y171", 1, t1Client.TP643[0].B[15] == 1);
                    tp643.AddMultiNumberValue("Y172", t1Client.TP643, 1, 15, 1);
                    tp643.AddStringValue("Y1711", t1Client.TP643[0].S[15], true);
                    // After this last pair, the TP643 element itself takes TP1EFILE.R[27]. It is
                    // written once for the return and does not come from any TP643 copy.
                    tp643.AddMultiStringValue("Y1712", t1Client.TP643, 1, 15);

                    // added line TP643.TP643  - ANNUAL AMOUNT OF THE REASONABLE PORTION OF AN ALLOWANCE BETWEEN SPOUSES THAT YOU DEDUCTED ON SCHEDULE J OF FORM T2125
                    tp643.AddNumberValue("TP643", t1Client.TP1EFILE.R[27], true);
                }
            }

        }
        #endregion
    }
}
