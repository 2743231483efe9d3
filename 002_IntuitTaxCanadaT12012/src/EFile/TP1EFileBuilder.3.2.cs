using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Fills the schedule G element in four blocks, each with its own test. B[0] is tested
        /// twice so that G86, gated only on its own amount, falls between G77 and G94 in call
        /// order.
        /// </summary>
        private static void BuildTP1G(T12012Client t1Client, XElement tp1G)
        {
            if (t1Client.TP1ScheduleG.B[0] > 0)
            {
				tp1G.AddExpandingCurrencyValue("GA01", t1Client.TP1SGSharesTable, 0, 3, true);
				tp1G.AddCurrencyValue("G10", t1Client.TP1ScheduleG.R[76], true);
				tp1G.AddExpandingCurrencyValue("GA02", t1Client.TP1SGBondsTable, 0, 4, true);
				tp1G.AddCurrencyValue("G12", t1Client.TP1ScheduleG.R[83], true);
				tp1G.AddExpandingCurrencyValue("GA03", t1Client.TP1CapitalRealEstateTable, 0, 2, true);
				// GA03 to GA07 read the same real-estate table, with the first index running 0 to
				// 4 and the second fixed at 2.
				tp1G.AddExpandingCurrencyValue("GA04", t1Client.TP1CapitalRealEstateTable, 1, 2, true);
				tp1G.AddExpandingCurrencyValue("GA05", t1Client.TP1CapitalRealEstateTable, 2, 2, true);
				tp1G.AddExpandingCurrencyValue("GA06", t1Client.TP1CapitalRealEstateTable, 3, 2, true);
				tp1G.AddExpandingCurrencyValue("GA07", t1Client.TP1CapitalRealEstateTable, 4, 2, true);
				tp1G.AddCurrencyValue("G14", t1Client.TP1ScheduleG.R[88], true);
				tp1G.AddExpandingCurrencyValue("G15", t1Client.TP1SGPersonalPropertyTable, 0, 2, true);
				tp1G.AddCurrencyValue("G16", t1Client.TP1ScheduleG.R[99], true);
				tp1G.AddCurrencyValue("G18", t1Client.TP1ScheduleG.R[104], true);
				tp1G.AddCurrencyValue("G19", t1Client.TP1ScheduleG.R[10], true);
				tp1G.AddCurrencyValue("G22", t1Client.TP1ScheduleG.R[12], true);
				tp1G.AddCurrencyValue("G24", t1Client.TP1ScheduleG.R[13], true);
				tp1G.AddCurrencyValue("G25", t1Client.TP1ScheduleG.R[25], true);
				tp1G.AddCurrencyValue("G28", t1Client.TP1ScheduleG.R[15], true);				
				tp1G.AddCurrencyValue("G32", t1Client.TP1ScheduleG.R[17], true);

				tp1G.AddCurrencyValue("G36", t1Client.TP1ScheduleG.R[19], true);
				tp1G.AddCurrencyValue("G38", t1Client.TP1ScheduleG.R[20], true);
				
				tp1G.AddExpandingCurrencyValue("GB01", t1Client.TP1SGResourceTable, 0, 3, true);
				tp1G.AddCurrencyValue("G46", t1Client.TP1ScheduleG.R[111], true);

				tp1G.AddCurrencyValue("G47", t1Client.TP1ScheduleG.R[26], true);
				tp1G.AddCurrencyValue("G48", t1Client.TP1ScheduleG.R[27], true);
				// The flags G51, G52 and G53 need B[2], B[3] and B[4] to equal exactly 1. Any
				// other value, including 2, leaves the flag out.
				tp1G.AddNumberValue("G51", 1, t1Client.TP1ScheduleG.B[2] == 1);
				tp1G.AddCurrencyValue("GC01", t1Client.TP1CapitalSummary.R[24], true);
				tp1G.AddCurrencyValue("GC02", t1Client.TP1CapitalSummary.R[27], true);
				tp1G.AddNumberValue("G52", 1, t1Client.TP1ScheduleG.B[3] == 1);
				tp1G.AddCurrencyValue("GC03", t1Client.TP1CapitalSummary.R[32], true);
				tp1G.AddCurrencyValue("GC04", t1Client.TP1CapitalSummary.R[35], true);
				tp1G.AddNumberValue("G53", 1, t1Client.TP1ScheduleG.B[4] == 1);
				tp1G.AddCurrencyValue("GC05", t1Client.TP1CapitalSummary.R[28], true);
				tp1G.AddCurrencyValue("GC06", t1Client.TP1CapitalSummary.R[31], true);
				tp1G.AddCurrencyValue("G54", t1Client.TP1ScheduleG.R[117], true);
				tp1G.AddCurrencyValue("G56", t1Client.TP1ScheduleG.R[3], true);
				tp1G.AddCurrencyValue("G58", t1Client.TP1ScheduleG.R[32], true);
				tp1G.AddCurrencyValue("G63", t1Client.TP1ScheduleG.R[5], true);
				tp1G.AddCurrencyValue("G71", t1Client.TP1ScheduleG.R[0], true);
				tp1G.AddCurrencyValue("G72", t1Client.TP1ScheduleG.R[180], true);
				tp1G.AddCurrencyValue("G74", t1Client.TP1ScheduleG.R[182], true);
				tp1G.AddCurrencyValue("G77", t1Client.TP1ScheduleG.R[44], true);
            }

			// This test is independent of B[0]. G86 is written whenever row 49 is positive, even
			// when the rest of schedule G is left out.
			if (t1Client.TP1ScheduleG.R[49] > 0)
			{
				tp1G.AddCurrencyValue("G86", t1Client.TP1ScheduleG.R[49], true);
			}

			if (t1Client.TP1ScheduleG.B[0] > 0)
			{
				tp1G.AddCurrencyValue("G94", t1Client.TP1ScheduleG.R[91], true);
				tp1G.AddCurrencyValue("G98", t1Client.TP1ScheduleG.R[95], true);
			}

			// The test is on row 130, yet TP2092 reads row 131 and is written first. Both fields
			// appear together or not at all.
			if (t1Client.TP7267.R[130] > 0)
			{
				tp1G.AddCurrencyValue("TP2092", t1Client.TP7267.R[131], true);
				tp1G.AddCurrencyValue("G981", t1Client.TP7267.R[130], true);
			}
		}
    }
}
