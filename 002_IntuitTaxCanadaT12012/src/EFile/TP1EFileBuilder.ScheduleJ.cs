/*
 * Writes the Schedule J values of a TP1 return from a T12012Client into an XML element. The single
 * static method reads indexed arrays (B, R, S) on the client's Schedule J objects and the groups
 * of two tables. It adds each value as a child entry through extension methods whose last argument
 * is a boolean. That boolean is worked out from the client's data for some entries and is the
 * constant true for others. Nothing is added unless B[0] is positive, and the expense, J30x–J33x
 * and J50–J88 blocks also need R[24] to be positive.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System.Xml.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12012.Client;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : Engine.EFile.IEFileBuilder
    {
        /// <summary>
        /// Adds entries to tp1J and returns nothing. It neither clears nor checks tp1J first, so
        /// entries already there stay in place and the new ones follow them. Blocks run top to
        /// bottom, so entries appear in the order written here: the J1 flags, J2 receipts, JA text,
        /// the expense table and totals, J24, J30x–J33x, J34/J36, J50–J88, then J90.
        /// </summary>
        private static void BuildTP1J(T12012Client t1Client, XElement tp1J)
        {
            // This gate covers the whole method. When B[0] is zero or negative, tp1J is left
            // exactly as it came in, and none of the later indexes or table groups are read.
            if (t1Client.TP1ScheduleJ.B[0] > 0)
            {
                // Each J1 entry gets the number 1, and its flag is true only when the matching B
                // slot holds exactly 1. For example, B[2] == 1 makes J1B's flag true, while B[2]
                // == 2 or 0 makes it false. The slots read are 1, 2, 3 and 5; B[4] is not read
                // here.
                tp1J.AddNumberValue("J1A", 1, (t1Client.TP1ScheduleJ.B[1] == 1));
                tp1J.AddNumberValue("J1B", 1, (t1Client.TP1ScheduleJ.B[2] == 1));
                tp1J.AddNumberValue("J1C", 1, (t1Client.TP1ScheduleJ.B[3] == 1));
                tp1J.AddNumberValue("J1D", 1, (t1Client.TP1ScheduleJ.B[5] == 1));
                // J2 is written from R[161] with a constant true flag, so it is added whenever the
                // outer gate passes, even when the amount is zero.
                tp1J.AddCurrencyValue("J2", t1Client.TP1ScheduleJ.R[161], true);
                // The receipts table gives up to three rows, A, B and C, from groups 0, 1 and 2.
                // Each row's string entry needs the group to exist and its R[0] to be positive.
                // Because && short-circuits, the cast and indexer run only when GroupCount is
                // large enough. With GroupCount 2, rows A and B can be flagged true, and row C's
                // flags are false without group 2 being read by this code. Groups from index 3 on
                // are never written.
                tp1J.AddExpandingStringValue("J2A1", t1Client.TP1ScheduleJ2ReceiptsTable, 0, 0, t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 0 && ((TSingleGroup)t1Client.TP1ScheduleJ2ReceiptsTable[0]).R[0] > 0);
                // The currency entry for a row depends only on the group existing, not on R[0], so
                // a row can have its amount flagged true while its string is flagged false.
                tp1J.AddExpandingCurrencyValue("J2A2", t1Client.TP1ScheduleJ2ReceiptsTable, 0, 0, t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 0);
                tp1J.AddExpandingStringValue("J2B1", t1Client.TP1ScheduleJ2ReceiptsTable, 1, 0, t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 1 && ((TSingleGroup)t1Client.TP1ScheduleJ2ReceiptsTable[1]).R[0] > 0);
                tp1J.AddExpandingCurrencyValue("J2B2", t1Client.TP1ScheduleJ2ReceiptsTable, 1, 0, t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 1);
                tp1J.AddExpandingStringValue("J2C1", t1Client.TP1ScheduleJ2ReceiptsTable, 2, 0, t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 2 && ((TSingleGroup)t1Client.TP1ScheduleJ2ReceiptsTable[2]).R[0] > 0);
                tp1J.AddExpandingCurrencyValue("J2C2", t1Client.TP1ScheduleJ2ReceiptsTable, 2, 0, t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 2);

                // Uses the indexer of TP1ScheduleJ itself, with 24 and 169, rather than the R
                // array used further down. Both must be positive for JA1 and JA2 to be flagged
                // true.
                bool bDisplayExpenses = t1Client.TP1ScheduleJ[24] > 0 && t1Client.TP1ScheduleJ[169] > 0;
                // Leading non-alphanumeric characters are cleared before DelphiSubstring is called
                // with 0 and 70. Doing it in this order means the length limit applies to the
                // cleaned text, not to text that still has its leading junk.
                tp1J.AddStringValue("JA1", StrUtil.DelphiSubstring(StrUtil.ClearLeadingNonAlphaNumericChars(t1Client.TP1ScheduleJ.S[8]), 0, 70), bDisplayExpenses);
                // Spaces and hyphens are stripped from S[9] before it is written, so only the
                // remaining characters reach JA2.
                tp1J.AddStringValue("JA2", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleJ.S[9]), bDisplayExpenses);

                // The expense table and its totals are written only when totals R[6] and schedule
                // R[24] are both positive. R[6] only acts as a condition here and is never written
                // itself.
                if (t1Client.TP1ScheduleJExpenseTotals.R[6] > 0 && t1Client.TP1ScheduleJ.R[24] > 0)
                {
                    // Groups 1 to 12 are handled; group 0 is never written in this block. For
                    // group n, R[7] goes to tag J(9+n) and R[0]..R[6] go to that tag followed by
                    // 1..7. For example, group 1 gives J10, then J101 to J107. Each GroupCount
                    // check keeps the cast and indexer from reaching a group that doesn't exist.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 1)
                    {
                        tp1J.AddCurrencyValue("J10", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[7], true);
                        tp1J.AddCurrencyValue("J101", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[0], true);
                        tp1J.AddCurrencyValue("J102", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[1], true);
                        tp1J.AddCurrencyValue("J103", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[2], true);
                        tp1J.AddCurrencyValue("J104", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[3], true);
                        tp1J.AddCurrencyValue("J105", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[4], true);
                        tp1J.AddCurrencyValue("J106", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[5], true);
                        tp1J.AddCurrencyValue("J107", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[6], true);
                    }
                    // Group 2 follows the same pattern: J11 from R[7], then J111 to J117 from R[0]
                    // to R[6].
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 2)
                    {
                        tp1J.AddCurrencyValue("J11", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[7], true);
                        tp1J.AddCurrencyValue("J111", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[0], true);
                        tp1J.AddCurrencyValue("J112", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[1], true);
                        tp1J.AddCurrencyValue("J113", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[2], true);
                        tp1J.AddCurrencyValue("J114", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[3], true);
                        tp1J.AddCurrencyValue("J115", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[4], true);
                        tp1J.AddCurrencyValue("J116", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[5], true);
                        tp1J.AddCurrencyValue("J117", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[6], true);
                    }
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 3)
                    {
                        tp1J.AddCurrencyValue("J12", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[7], true);
                        tp1J.AddCurrencyValue("J121", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[0], true);
                        tp1J.AddCurrencyValue("J122", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[1], true);
                        tp1J.AddCurrencyValue("J123", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[2], true);
                        tp1J.AddCurrencyValue("J124", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[3], true);
                        tp1J.AddCurrencyValue("J125", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[4], true);
                        tp1J.AddCurrencyValue("J126", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[5], true);
                        tp1J.AddCurrencyValue("J127", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[6], true);
                    }
                    // Group 4 maps to J13, since 9 + 4 = 13.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 4)
                    {
                        tp1J.AddCurrencyValue("J13", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[7], true);
                        tp1J.AddCurrencyValue("J131", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[0], true);
                        tp1J.AddCurrencyValue("J132", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[1], true);
                        tp1J.AddCurrencyValue("J133", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[2], true);
                        tp1J.AddCurrencyValue("J134", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[3], true);
                        tp1J.AddCurrencyValue("J135", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[4], true);
                        tp1J.AddCurrencyValue("J136", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[5], true);
                        tp1J.AddCurrencyValue("J137", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[6], true);
                    }
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 5)
                    {
                        tp1J.AddCurrencyValue("J14", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[7], true);
                        tp1J.AddCurrencyValue("J141", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[0], true);
                        tp1J.AddCurrencyValue("J142", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[1], true);
                        tp1J.AddCurrencyValue("J143", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[2], true);
                        tp1J.AddCurrencyValue("J144", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[3], true);
                        tp1J.AddCurrencyValue("J145", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[4], true);
                        tp1J.AddCurrencyValue("J146", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[5], true);
                        tp1J.AddCurrencyValue("J147", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[6], true);
                    }
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 6)
                    {
                        tp1J.AddCurrencyValue("J15", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[7], true);
                        tp1J.AddCurrencyValue("J151", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[0], true);
                        tp1J.AddCurrencyValue("J152", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[1], true);
                        tp1J.AddCurrencyValue("J153", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[2], true);
                        tp1J.AddCurrencyValue("J154", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[3], true);
                        tp1J.AddCurrencyValue("J155", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[4], true);
                        tp1J.AddCurrencyValue("J156", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[5], true);
                        tp1J.AddCurrencyValue("J157", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[6], true);
                    }
                    // Group 7 maps to J16, and its seven sub-entries J161 to J167 take R[0] to
                    // R[6] in order.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 7)
                    {
                        tp1J.AddCurrencyValue("J16", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[7], true);
                        tp1J.AddCurrencyValue("J161", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[0], true);
                        tp1J.AddCurrencyValue("J162", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[1], true);
                        tp1J.AddCurrencyValue("J163", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[2], true);
                        tp1J.AddCurrencyValue("J164", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[3], true);
                        tp1J.AddCurrencyValue("J165", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[4], true);
                        tp1J.AddCurrencyValue("J166", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[5], true);
                        tp1J.AddCurrencyValue("J167", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[6], true);
                    }
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 8)
                    {
                        tp1J.AddCurrencyValue("J17", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[7], true);
                        tp1J.AddCurrencyValue("J171", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[0], true);
                        tp1J.AddCurrencyValue("J172", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[1], true);
                        tp1J.AddCurrencyValue("J173", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[2], true);
                        tp1J.AddCurrencyValue("J174", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[3], true);
                        tp1J.AddCurrencyValue("J175", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[4], true);
                        tp1J.AddCurrencyValue("J176", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[5], true);
                        tp1J.AddCurrencyValue("J177", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[6], true);
                    }
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 9)
                    {
                        tp1J.AddCurrencyValue("J18", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[7], true);
                        tp1J.AddCurrencyValue("J181", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[0], true);
                        tp1J.AddCurrencyValue("J182", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[1], true);
                        tp1J.AddCurrencyValue("J183", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[2], true);
                        tp1J.AddCurrencyValue("J184", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[3], true);
                        tp1J.AddCurrencyValue("J185", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[4], true);
                        tp1J.AddCurrencyValue("J186", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[5], true);
                        tp1J.AddCurrencyValue("J187", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[6], true);
                    }
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 10)
                    {
                        tp1J.AddCurrencyValue("J19", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[7], true);
                        tp1J.AddCurrencyValue("J191", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[0], true);
                        tp1J.AddCurrencyValue("J192", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[1], true);
                        tp1J.AddCurrencyValue("J193", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[2], true);
                        tp1J.AddCurrencyValue("J194", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[3], true);
                        tp1J.AddCurrencyValue("J195", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[4], true);
                        tp1J.AddCurrencyValue("J196", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[5], true);
                        tp1J.AddCurrencyValue("J197", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[6], true);
                    }
                    // Group 11 maps to J20, since 9 + 11 = 20, and its sub-entries run from J201
                    // to J207.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 11)
                    {
                        tp1J.AddCurrencyValue("J20", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[7], true);
                        tp1J.AddCurrencyValue("J201", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[0], true);
                        tp1J.AddCurrencyValue("J202", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[1], true);
                        tp1J.AddCurrencyValue("J203", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[2], true);
                        tp1J.AddCurrencyValue("J204", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[3], true);
                        tp1J.AddCurrencyValue("J205", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[4], true);
                        tp1J.AddCurrencyValue("J206", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[5], true);
                        tp1J.AddCurrencyValue("J207", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[6], true);
                    }
                    // Group 12, giving J21 and J211 to J217, is the last group handled. With 14
                    // groups, group 13 is not written.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 12)
                    {
                        tp1J.AddCurrencyValue("J21", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[7], true);
                        tp1J.AddCurrencyValue("J211", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[0], true);
                        tp1J.AddCurrencyValue("J212", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[1], true);
                        tp1J.AddCurrencyValue("J213", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[2], true);
                        tp1J.AddCurrencyValue("J214", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[3], true);
                        tp1J.AddCurrencyValue("J215", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[4], true);
                        tp1J.AddCurrencyValue("J216", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[5], true);
                        tp1J.AddCurrencyValue("J217", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[6], true);
                    }
                    // The six totals, R[0] to R[5], are written as J222 to J227 inside the expense
                    // gate whatever the GroupCount is. They are added even when no group past
                    // index 0 exists.
                    tp1J.AddCurrencyValue("J222", t1Client.TP1ScheduleJExpenseTotals.R[0], true);
                    tp1J.AddCurrencyValue("J223", t1Client.TP1ScheduleJExpenseTotals.R[1], true);
                    tp1J.AddCurrencyValue("J224", t1Client.TP1ScheduleJExpenseTotals.R[2], true);
                    tp1J.AddCurrencyValue("J225", t1Client.TP1ScheduleJExpenseTotals.R[3], true);
                    tp1J.AddCurrencyValue("J226", t1Client.TP1ScheduleJExpenseTotals.R[4], true);
                    tp1J.AddCurrencyValue("J227", t1Client.TP1ScheduleJExpenseTotals.R[5], true);
                }
                // J24 sits outside both the expense and R[24] gates, so R[170] is written whenever
                // B[0] is positive.
                tp1J.AddCurrencyValue("J24", t1Client.TP1ScheduleJ.R[170], true);
                // This block needs R[131] and R[24] both positive. R[131] is still written as J34
                // below whether or not the block runs.
                if (t1Client.TP1ScheduleJ.R[131] > 0 && t1Client.TP1ScheduleJ.R[24] > 0)
                {
                    // R[122] and R[123] are written as currency, in slot order, to the two J30x
                    // entries.
                    tp1J.AddCurrencyValue("J301", t1Client.TP1ScheduleJ.R[122], true);
                    tp1J.AddCurrencyValue("J302", t1Client.TP1ScheduleJ.R[123], true);
                    // R[127] and R[128] use AddNumberValue, not AddCurrencyValue, unlike the
                    // entries around them.
                    tp1J.AddNumberValue("J321", t1Client.TP1ScheduleJ.R[127], true);
                    tp1J.AddNumberValue("J322", t1Client.TP1ScheduleJ.R[128], true);
                    // R[129] and R[130] finish the block as currency entries J331 and J332.
                    // Indexes 124 to 126 are not read here.
                    tp1J.AddCurrencyValue("J331", t1Client.TP1ScheduleJ.R[129], true);
                    tp1J.AddCurrencyValue("J332", t1Client.TP1ScheduleJ.R[130], true);
                }
                // J34 and J36 are written with a true flag once the outer gate passes, whatever
                // R[24] holds.
                tp1J.AddCurrencyValue("J34", t1Client.TP1ScheduleJ.R[131], true);
                tp1J.AddCurrencyValue("J36", t1Client.TP1ScheduleJ.R[133], true);
                // The same R[24] > 0 test used for the expense and J30x blocks decides whether J50
                // to J88 are written.
                if (t1Client.TP1ScheduleJ.R[24] > 0)
                {
                    // J50 to J56 take R[142] to R[145] in consecutive order. J84 and J88 then take
                    // R[152] and R[157], skipping the slots in between.
                    tp1J.AddCurrencyValue("J50", t1Client.TP1ScheduleJ.R[142], true);
                    tp1J.AddCurrencyValue("J52", t1Client.TP1ScheduleJ.R[143], true);
                    tp1J.AddCurrencyValue("J54", t1Client.TP1ScheduleJ.R[144], true);
                    tp1J.AddCurrencyValue("J56", t1Client.TP1ScheduleJ.R[145], true);
                    tp1J.AddCurrencyValue("J84", t1Client.TP1ScheduleJ.R[152], true);
                    tp1J.AddCurrencyValue("J88", t1Client.TP1ScheduleJ.R[157], true);
                }
                // R[24], the value that gates the expense, J30x and J50 blocks, is itself written
                // as J90 with a true flag. It is therefore present even when it is zero and those
                // blocks were skipped.
                tp1J.AddCurrencyValue("J90", t1Client.TP1ScheduleJ.R[24], true);
            }
        }
    }
}
