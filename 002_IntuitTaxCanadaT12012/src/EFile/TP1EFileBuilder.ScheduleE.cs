/*
 * Fills a TP1 Schedule E XML element with amounts read from the client's computed forms. The one
 * static method, part of the TP1EFileBuilder partial class, writes into an XElement that its
 * caller supplies. It reads rows from Schedule E and from related forms: Schedule1, T2209S, T691,
 * TP77642 and the forest-production data. Each value is passed together with a boolean condition.
 * Some conditions are the literal true, while others are flags computed once from schedule rows
 * and shared by a whole block of tags.
 */
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Writes every Schedule E tag into tp1E in one pass. It reads only from t1Client, so every
        /// form row it uses must already hold its computed value when this runs.
        /// </summary>
        private static void BuildTP1E(T12012Client t1Client, XElement tp1E)
        {
            tp1E.AddCurrencyValue("E402", t1Client.TP1ScheduleE.R[1], true);
            tp1E.AddCurrencyValue("E409", t1Client.TP1ScheduleE.R[5], true);
            // atl is true only when Schedule E row 5 is positive, and it gates the four tags that
            // follow. For example, row 5 = 0 makes E4091, E4092, F431 and F433 all receive a false
            // condition.
            bool atl = t1Client.TP1ScheduleE.R[5] > 0;
            tp1E.AddCurrencyValue("E4091", t1Client.Schedule1.R[30], atl);
            // The constant 1 goes out as a marker only when atl holds and Schedule1 row 30 is
            // exactly zero. For example, with row 5 = 100 and row 30 = 0, E4091 gets 0 with
            // condition true and E4092 gets 1 with condition true. With row 30 = 50, E4092's
            // condition is false.
            tp1E.AddNumberValue("E4092", 1, atl && t1Client.Schedule1.R[30] == 0);
            tp1E.AddCurrencyValue("F431", t1Client.T2209S.R[1], atl);
            tp1E.AddCurrencyValue("F433", t1Client.T2209S.R[2], atl);
            tp1E.AddCurrencyValue("E411", t1Client.TP1ScheduleE.R[17], true);
            tp1E.AddCurrencyValue("E13", t1Client.TP1ScheduleE.R[21], true);
            // Row 23 must strictly exceed row 22. For example, 500 against 300 gives true, while
            // 300 against 300 gives false.
            tp1E.AddCurrencyValue("E15", t1Client.TP1ScheduleE.R[23], (t1Client.TP1ScheduleE.R[23] > t1Client.TP1ScheduleE.R[22]));
            tp1E.AddCurrencyValue("F6782", t1Client.T691.R[8], true);
            tp1E.AddCurrencyValue("F6786", t1Client.T691.R[18], true);
            tp1E.AddCurrencyValue("E17", t1Client.TP1ScheduleE.R[25], true);
            // E18 is conditioned on the same two tests as show77642 below, plus a third clause on
            // entry 25 of the schedule. Any one of the three being true is enough.
            tp1E.AddCurrencyValue("E18", t1Client.TP1ScheduleE.R[26], t1Client.TP1ScheduleE.R[21] > 0 || t1Client.TP1ScheduleE.R[23] > t1Client.TP1ScheduleE.R[22] || t1Client.TP1ScheduleE[25] > 0);
            // A single flag computed once gates the whole TP77642 block. Changing this expression
            // changes whether every ES tag below is offered, so keep it aligned with the first two
            // clauses of E18's condition.
            bool show77642 = t1Client.TP1ScheduleE.R[21] > 0 || t1Client.TP1ScheduleE.R[23] > t1Client.TP1ScheduleE.R[22];
            tp1E.AddCurrencyValue("ES01", t1Client.TP77642.R[0], show77642);
            tp1E.AddCurrencyValue("ES10", t1Client.TP77642.R[14], show77642);
            tp1E.AddCurrencyValue("ES16", t1Client.TP77642.R[15], show77642);
            tp1E.AddCurrencyValue("ES18", t1Client.TP77642.R[16], show77642);
            tp1E.AddCurrencyValue("ES22", t1Client.TP77642.R[18], show77642);
            // The TP77642 row indices do not follow the tag numbers: ES31 reads row 143 while ES34
            // reads row 42. Each tag-to-row pair therefore has to be checked on its own when
            // editing, because inferring an index from its neighbours will pick the wrong row.
            tp1E.AddCurrencyValue("ES31", t1Client.TP77642.R[143], show77642);
            tp1E.AddCurrencyValue("ES32", t1Client.TP77642.R[144], show77642);
            tp1E.AddCurrencyValue("ES34", t1Client.TP77642.R[42], show77642);
            tp1E.AddCurrencyValue("ES42", t1Client.TP77642.R[121], show77642);
            tp1E.AddCurrencyValue("ES49", t1Client.TP77642.R[38], show77642);
            tp1E.AddCurrencyValue("ES50", t1Client.TP77642.R[39], show77642);
            tp1E.AddCurrencyValue("ES62", t1Client.TP77642.R[59], show77642);
            tp1E.AddCurrencyValue("ES63", t1Client.TP77642.R[60], show77642);
            tp1E.AddCurrencyValue("ES85", t1Client.TP77642.R[62], show77642);
            tp1E.AddCurrencyValue("ES95", t1Client.TP77642.R[66], show77642);
            tp1E.AddCurrencyValue("ES96", t1Client.TP77642.R[67], show77642);
            tp1E.AddCurrencyValue("ES98", t1Client.TP77642.R[69], show77642);
            tp1E.AddCurrencyValue("ES99", t1Client.TP77642.R[70], show77642);
            tp1E.AddCurrencyValue("ES100", t1Client.TP77642.R[71], show77642);
            tp1E.AddCurrencyValue("ES103", t1Client.TP77642.R[74], show77642);
            tp1E.AddCurrencyValue("ES104", t1Client.TP77642.R[75], show77642);
            tp1E.AddCurrencyValue("ES107", t1Client.TP77642.R[76], show77642);
            tp1E.AddCurrencyValue("ES108", t1Client.TP77642.R[77], show77642);
            tp1E.AddCurrencyValue("ES112", t1Client.TP77642.R[79], show77642);
            tp1E.AddCurrencyValue("ES113", t1Client.TP77642.R[80], show77642);
            tp1E.AddCurrencyValue("ES116", t1Client.TP77642.R[83], show77642);
            tp1E.AddCurrencyValue("ES117", t1Client.TP77642.R[84], show77642);
            tp1E.AddCurrencyValue("ES118", t1Client.TP77642.R[85], show77642);
            tp1E.AddCurrencyValue("ES122", t1Client.TP77642.R[87], show77642);
            tp1E.AddCurrencyValue("ES124", t1Client.TP77642.R[89], show77642);
            tp1E.AddCurrencyValue("ES126", t1Client.TP77642.R[90], show77642);
            tp1E.AddCurrencyValue("ES127", t1Client.TP77642.R[91], show77642);
            tp1E.AddCurrencyValue("ES128", t1Client.TP77642.R[92], show77642);
            tp1E.AddCurrencyValue("ES129", t1Client.TP77642.R[93], show77642);
            tp1E.AddCurrencyValue("ES131", t1Client.TP77642.R[95], show77642);
            tp1E.AddCurrencyValue("ES135", t1Client.TP77642.R[96], show77642);
            tp1E.AddCurrencyValue("ES136", t1Client.TP77642.R[97], show77642);
            tp1E.AddCurrencyValue("ES137", t1Client.TP77642.R[98], show77642);
            tp1E.AddCurrencyValue("ES138", t1Client.TP77642.R[99], show77642);
            tp1E.AddCurrencyValue("ES142", t1Client.TP77642.R[214], show77642);
            tp1E.AddCurrencyValue("ES146", t1Client.TP77642.R[104], show77642);
            tp1E.AddCurrencyValue("ES150", t1Client.TP77642.R[106], show77642);
            tp1E.AddCurrencyValue("ES151", t1Client.TP77642.R[107], show77642);
            tp1E.AddCurrencyValue("ES153", t1Client.TP77642.R[109], show77642);
            tp1E.AddCurrencyValue("ES154", t1Client.TP77642.R[110], show77642);
            tp1E.AddCurrencyValue("ES155", t1Client.TP77642.R[111], show77642);
            tp1E.AddCurrencyValue("ES156", t1Client.TP77642.R[112], show77642);
            tp1E.AddCurrencyValue("ES158", t1Client.TP77642.R[113], show77642);
            tp1E.AddCurrencyValue("ES159", t1Client.TP77642.R[114], show77642);
            tp1E.AddCurrencyValue("ES160", t1Client.TP77642.R[115], show77642);
            tp1E.AddCurrencyValue("ES162", t1Client.TP77642.R[117], show77642);
            tp1E.AddCurrencyValue("ES167", t1Client.TP77642.R[123], show77642);
            tp1E.AddCurrencyValue("ES168", t1Client.TP77642.R[124], show77642);
            tp1E.AddCurrencyValue("ES171", t1Client.TP77642.R[128], show77642);
            tp1E.AddCurrencyValue("ES172", t1Client.TP77642.R[129], show77642);
            tp1E.AddCurrencyValue("ES183", t1Client.TP77642.R[153], show77642);
            tp1E.AddCurrencyValue("ES190", t1Client.TP77642.R[160], show77642);
            tp1E.AddCurrencyValue("ES201", t1Client.TP77642.R[24], show77642);
            tp1E.AddCurrencyValue("ES20A", t1Client.TP77642.R[192], show77642);
            tp1E.AddCurrencyValue("ES213", t1Client.TP77642.R[26], show77642);
            tp1E.AddCurrencyValue("ES215", t1Client.TP77642.R[184], show77642);
            tp1E.AddCurrencyValue("ES224", t1Client.TP77642.R[31], show77642);
            tp1E.AddCurrencyValue("ES233", t1Client.TP77642.R[219], show77642);
            tp1E.AddCurrencyValue("ES234", t1Client.TP77642.R[220], show77642);
            tp1E.AddCurrencyValue("ES235", t1Client.TP77642.R[221], show77642);
            tp1E.AddCurrencyValue("ES244", t1Client.TP77642.R[222], show77642);

            // showE20 depends on Schedule E's B[0] rather than an R row, and it gates both the
            // forest-production tags and E32/E60.
            bool showE20 = t1Client.TP1ScheduleE.B[0] > 0;
            // Each call passes the TP1ForestProd data with two integers. Tags with an extra
            // trailing 1 (E211, E221, E241 and so on) use 0 for neither... rather, they use 1 as
            // the first integer, while the plain tags use 0. The second integer is shared by each
            // pair, for example E22 and E221 both use 1. It takes the values 0, 1, 3, 5, 6 and 7.
            // Value 3 appears only with first integer 1 (E241), and values 2 and 4 are not used.
            tp1E.AddExpandingCurrencyValue("E21", t1Client.TP1ForestProd, 0, 0, showE20);
            tp1E.AddExpandingCurrencyValue("E211", t1Client.TP1ForestProd, 1, 0, showE20);
            tp1E.AddExpandingCurrencyValue("E22", t1Client.TP1ForestProd, 0, 1, showE20);
            tp1E.AddExpandingCurrencyValue("E221", t1Client.TP1ForestProd, 1, 1, showE20);
            tp1E.AddExpandingCurrencyValue("E241", t1Client.TP1ForestProd, 1, 3, showE20);
            tp1E.AddExpandingCurrencyValue("E26", t1Client.TP1ForestProd, 0, 5, showE20);
            tp1E.AddExpandingCurrencyValue("E261", t1Client.TP1ForestProd, 1, 5, showE20);
            tp1E.AddExpandingCurrencyValue("E27", t1Client.TP1ForestProd, 0, 6, showE20);
            tp1E.AddExpandingCurrencyValue("E271", t1Client.TP1ForestProd, 1, 6, showE20);
            tp1E.AddExpandingCurrencyValue("E28", t1Client.TP1ForestProd, 0, 7, showE20);
            tp1E.AddExpandingCurrencyValue("E281", t1Client.TP1ForestProd, 1, 7, showE20);

            // These two Schedule E rows are plain currency values, but they share the showE20
            // condition with the forest-production block above.
            tp1E.AddCurrencyValue("E32", t1Client.TP1ScheduleE.R[30], showE20);
            tp1E.AddCurrencyValue("E60", t1Client.TP1ScheduleE.R[32], showE20);
        }
    }
}
