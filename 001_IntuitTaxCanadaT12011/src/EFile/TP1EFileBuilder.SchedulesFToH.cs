/*
 * Builds the schedule F, G and H parts of a TP-1 e-file by copying values from a T12011Client into
 * the XElement each method is given, through extension calls such as AddCurrencyValue,
 * AddNumberValue and AddExpandingCurrencyValue. Each builder reads a presence flag (B[0] above
 * zero) and uses it to gate most of its values, while a few fields carry their own conditions. The
 * methods share no state: each only reads the client and writes into its own element, and the
 * calls run in a fixed sequence that sets the order of whatever they add.
 */
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region TP-1 Schedules

        /// <summary>
        /// Maps twenty Schedule F result cells to their F line codes, all under the same presence
        /// flag. The element sequence follows the line codes rather than the R index order; for
        /// example, F30 reads R[48] while F31 reads R[72].
        /// </summary>
        private static void BuildTP1F(T12011Client t1Client, XElement tp1F)
        {
            bool hasF = t1Client.TP1ScheduleF.B[0] > 0; //Presence of any data on Schedule F
            tp1F.AddCurrencyValue("F18", t1Client.TP1ScheduleF.R[4], hasF);
            tp1F.AddCurrencyValue("F20", t1Client.TP1ScheduleF.R[5], hasF);
            tp1F.AddCurrencyValue("F26", t1Client.TP1ScheduleF.R[9], hasF);
            tp1F.AddCurrencyValue("F30", t1Client.TP1ScheduleF.R[48], hasF);
            tp1F.AddCurrencyValue("F31", t1Client.TP1ScheduleF.R[72], hasF);
            tp1F.AddCurrencyValue("F33", t1Client.TP1ScheduleF.R[49], hasF);
            tp1F.AddCurrencyValue("F36", t1Client.TP1ScheduleF.R[15], hasF);
            tp1F.AddCurrencyValue("F41", t1Client.TP1ScheduleF.R[50], hasF);
            tp1F.AddCurrencyValue("F42", t1Client.TP1ScheduleF.R[71], hasF);
            tp1F.AddCurrencyValue("F44", t1Client.TP1ScheduleF.R[36], hasF);
            tp1F.AddCurrencyValue("F45", t1Client.TP1ScheduleF.R[51], hasF);
            tp1F.AddCurrencyValue("F60", t1Client.TP1ScheduleF.R[55], hasF);
            tp1F.AddCurrencyValue("F62", t1Client.TP1ScheduleF.R[56], hasF);
            tp1F.AddCurrencyValue("F70", t1Client.TP1ScheduleF.R[58], hasF);
            tp1F.AddCurrencyValue("F76", t1Client.TP1ScheduleF.R[59], hasF);
            tp1F.AddCurrencyValue("F80", t1Client.TP1ScheduleF.R[62], hasF);
            tp1F.AddCurrencyValue("F82", t1Client.TP1ScheduleF.R[45], hasF);
            tp1F.AddCurrencyValue("F761", t1Client.TP1ScheduleF.R[64], hasF);
            tp1F.AddCurrencyValue("F801", t1Client.TP1ScheduleF.R[67], hasF);
            tp1F.AddCurrencyValue("F821", t1Client.TP1ScheduleF.R[68], hasF);
        }

        /// <summary>
        /// Writes schedule G in gated groups: most lines only when hasG is set, G86 whenever R[49]
        /// is positive, the farm loss lines again under hasG, and finally TP2092 and G981 from
        /// TP7267. Splitting the hasG block keeps G86 between G77 and G94 in call order.
        /// </summary>
        private static void BuildTP1G(T12011Client t1Client, XElement tp1G)
        {
            bool hasG = t1Client.TP1ScheduleG.B[0] > 0;  //Presence of any data on Schedule G.

            if (hasG)
            {
                // Inside this block hasG is always true, so every hasG argument here passes true.
                // The table fields pass a literal true instead.
                tp1G.AddExpandingCurrencyValue("GA01", t1Client.TP1SGSharesTable, 0, 3, true); //Table: Dividends from taxable Cda companies
                tp1G.AddCurrencyValue("G10", t1Client.TP1ScheduleG.R[76], hasG);
                tp1G.AddExpandingCurrencyValue("GA02", t1Client.TP1SGBondsTable, 0, 4, true); //Interest and other investment income
                tp1G.AddCurrencyValue("G12", t1Client.TP1ScheduleG.R[83], hasG);
                // GA03 to GA07 all read TP1CapitalRealEstateTable, with the third argument
                // stepping 0, 1, 2, 3, 4 and the fourth fixed at 2.
                tp1G.AddExpandingCurrencyValue("GA03", t1Client.TP1CapitalRealEstateTable, 0, 2, true); //Capital loss
                tp1G.AddExpandingCurrencyValue("GA04", t1Client.TP1CapitalRealEstateTable, 1, 2, true); //Capital loss
                tp1G.AddExpandingCurrencyValue("GA05", t1Client.TP1CapitalRealEstateTable, 2, 2, true); //Capital loss
                tp1G.AddExpandingCurrencyValue("GA06", t1Client.TP1CapitalRealEstateTable, 3, 2, true); //Capital loss
                tp1G.AddExpandingCurrencyValue("GA07", t1Client.TP1CapitalRealEstateTable, 4, 2, true); //Capital loss
                tp1G.AddCurrencyValue("G14", t1Client.TP1ScheduleG.R[88], hasG);
                tp1G.AddExpandingCurrencyValue("G15", t1Client.TP1SGPersonalPropertyTable, 0, 2, true); //Other property income
                tp1G.AddCurrencyValue("G16", t1Client.TP1ScheduleG.R[99], hasG);
                tp1G.AddCurrencyValue("G18", t1Client.TP1ScheduleG.R[104], hasG);
                tp1G.AddCurrencyValue("G19", t1Client.TP1ScheduleG.R[10], hasG);
                tp1G.AddCurrencyValue("G22", t1Client.TP1ScheduleG.R[12], hasG);
                tp1G.AddCurrencyValue("G24", t1Client.TP1ScheduleG.R[13], hasG);
                tp1G.AddCurrencyValue("G25", t1Client.TP1ScheduleG.R[25], hasG);
                tp1G.AddCurrencyValue("G28", t1Client.TP1ScheduleG.R[15], hasG);
                tp1G.AddCurrencyValue("G32", t1Client.TP1ScheduleG.R[17], hasG);
                tp1G.AddCurrencyValue("G36", t1Client.TP1ScheduleG.R[19], hasG);
                tp1G.AddCurrencyValue("G38", t1Client.TP1ScheduleG.R[20], hasG);

                //Royalties
                tp1G.AddExpandingCurrencyValue("GB01", t1Client.TP1SGResourceTable, 0, 3, true);

                tp1G.AddCurrencyValue("G46", t1Client.TP1ScheduleG.R[111], hasG);
                tp1G.AddCurrencyValue("G47", t1Client.TP1ScheduleG.R[26], hasG);
                tp1G.AddCurrencyValue("G48", t1Client.TP1ScheduleG.R[27], hasG);
                // G51, G52 and G53 emit the constant 1 only when their own checkbox (B[2], B[3] or
                // B[4]) equals exactly 1. Each is followed by a pair of TP1CapitalSummary amounts
                // that need only hasG.
                tp1G.AddNumberValue("G51", decimal.One, t1Client.TP1ScheduleG.B[2] == 1);
                tp1G.AddCurrencyValue("GC01", t1Client.TP1CapitalSummary.R[24], hasG);
                tp1G.AddCurrencyValue("GC02", t1Client.TP1CapitalSummary.R[27], hasG);
                tp1G.AddNumberValue("G52", decimal.One, t1Client.TP1ScheduleG.B[3] == 1);
                tp1G.AddCurrencyValue("GC03", t1Client.TP1CapitalSummary.R[32], hasG);
                tp1G.AddCurrencyValue("GC04", t1Client.TP1CapitalSummary.R[35], hasG);
                tp1G.AddNumberValue("G53", decimal.One, t1Client.TP1ScheduleG.B[4] == 1);
                tp1G.AddCurrencyValue("GC05", t1Client.TP1CapitalSummary.R[28], hasG);
                tp1G.AddCurrencyValue("GC06", t1Client.TP1CapitalSummary.R[31], hasG);
                tp1G.AddCurrencyValue("G54", t1Client.TP1ScheduleG.R[117], hasG);
                tp1G.AddCurrencyValue("G56", t1Client.TP1ScheduleG.R[3], hasG);
                tp1G.AddCurrencyValue("G58", t1Client.TP1ScheduleG.R[32], hasG);
                tp1G.AddCurrencyValue("G63", t1Client.TP1ScheduleG.R[5], hasG);
                tp1G.AddCurrencyValue("G71", t1Client.TP1ScheduleG.R[0], hasG);
                tp1G.AddCurrencyValue("G72", t1Client.TP1ScheduleG.R[180], hasG);
                tp1G.AddCurrencyValue("G74", t1Client.TP1ScheduleG.R[182], hasG);
                tp1G.AddCurrencyValue("G77", t1Client.TP1ScheduleG.R[44], hasG);
            }

            //Optional add even if no other income present
            if (t1Client.TP1ScheduleG.R[49] > 0)
            {
                // Sits outside the hasG test, so a positive R[49] is passed with true even when
                // the schedule has no other data. Zero or a negative value skips the call.
                tp1G.AddCurrencyValue("G86", t1Client.TP1ScheduleG.R[49], true);
            }

            //Farm Losses
            if (hasG)
            {
                tp1G.AddCurrencyValue("G94", t1Client.TP1ScheduleG.R[91], hasG);
                tp1G.AddCurrencyValue("G98", t1Client.TP1ScheduleG.R[95], hasG);
            }


            // Both fields depend on R[130] alone. A positive R[131] with R[130] at zero produces
            // neither field, and TP2092 is written before G981.
            if (t1Client.TP7267.R[130] > 0)
            {
                tp1G.AddCurrencyValue("TP2092", t1Client.TP7267.R[131], true);
                tp1G.AddCurrencyValue("G981", t1Client.TP7267.R[130], true);
            }
        }

        /// <summary>
        /// Writes schedule H: five checkbox fields, three tool and co-op amounts, a payroll flag,
        /// total tool expenses, a text field and line H53, all requiring hasH.
        /// </summary>
        private static void BuildTP1H(T12011Client t1Client, XElement tp1H)
        {
            // Each checkbox field below combines hasH with its own B flag. Any B value other than
            // 1 leaves the field unset.
            var hasH = t1Client.TP1ScheduleH.B[0] > 0; //Presence of any data on Schedule H

            //Tools
            tp1H.AddNumberValue("H0211", 1, hasH && t1Client.TP1ScheduleH.B[14] == 1);

            //Apprenticeship Program
            tp1H.AddNumberValue("H0221", 1, hasH && t1Client.TP1ScheduleH.B[15] == 1);

            //Computer purchase
            tp1H.AddNumberValue("H0231", 1, hasH && t1Client.TP1ScheduleH.B[16] == 1);

            //Technical Upgrading of Staff
            tp1H.AddNumberValue("H0241", 1, hasH && t1Client.TP1ScheduleH.B[17] == 1);

            //Co-op jobs created
            tp1H.AddNumberValue("H0251", 1, hasH && t1Client.TP1ScheduleH.B[18] == 1);

            //{1} Report the co-op period reported on line F681
            //{2} Report the co-op salary reported on line F661
            //{3} Report the tool expenditures reported on line F641
            var hasTools = hasH && t1Client.TP1ScheduleH[57] > 0;
            // hasTools tests the indexer TP1ScheduleH[57], not R[57]. These three amounts go
            // through AddNumberValue rather than AddCurrencyValue.
            tp1H.AddNumberValue("H641", t1Client.TP1ScheduleH.R[50], hasTools);
            tp1H.AddNumberValue("H661", t1Client.TP1ScheduleH.R[53], hasTools);
            tp1H.AddNumberValue("H681", t1Client.TP1ScheduleH.R[56], hasTools);

            //{4} Update with payroll information if box 210 is marked.
            tp1H.AddNumberValue("H801", 1, hasH && t1Client.TP1ScheduleH.B[13] == 1 && t1Client.TP1ScheduleH[57] > 0);

            //{5} Report total tool expenses.
            tp1H.AddCurrencyValue("H841", t1Client.TP1ScheduleH.R[57], hasH);
            // S[14] is passed through StripSpacesAndHyphens before being written, so its result
            // rather than the entry as typed is what is added.
            tp1H.AddStringValue("H11", t1Client.TP1ScheduleH.S[14].StripSpacesAndHyphens(), hasH);
            // Like H841 and H11, H53 is gated only by hasH and not by hasTools.
            tp1H.AddCurrencyValue("H53", t1Client.TP1ScheduleH.R[22], hasH);
        }

        #endregion
    }
}
