/*
 * Builds parts of an XML return from the client's data. BuildTP1Farming reads five parallel
 * per-copy collections by the same index and writes one "Federales" block per qualifying copy
 * under a shared "Donnees_Financieres_Choisies" element. It numbers those blocks from a running
 * index that the caller passes in and gets back. BuildTP1G fills an existing element with Schedule
 * G amounts in several gated groups, and the order of its calls sets the order of the output
 * elements. The two static helpers map and test values but are not called from these builders.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System.Xml.Linq;

using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;


namespace Intuit.Tax.Canada.T12012.EFile
{
	public partial class TP1EFileBuilder : IEFileBuilder
	{
		/// <summary>
		/// True only when groupId is a valid position in the expanding group and that row's first B
		/// value is zero; out-of-range ids give false.
		/// </summary>
		private static bool GetTP80ClassConditon(TExpandingGroup group, int groupId)
		{
			// The range check comes first so that the && short-circuits and the group indexer is
			// never reached with an id at or past GroupCount.
			return (groupId < group.GroupCount && ((TSingleGroup)group[groupId]).B[0] == 0);
		}

		/// <summary>
		/// Maps an input code to an output code: 2 becomes 6, 3 stays 3, and every other value,
		/// including 0 and negatives, becomes 2.
		/// </summary>
		private static int GetBusinessType(int value)
		{
			switch (value)
			{
				case 2:
					return 6;
				case 3:
					return 3;
				default:
					return 2;
			}
		}

		/// <summary>
		/// Returns the last sequence number it used, so the caller can keep numbering across
		/// further blocks. When no copy qualifies, it returns startIndex unchanged. For example,
		/// startIndex 3 with copies 0 and 2 qualifying writes DF9002 values 4 and 5 and returns 5.
		/// </summary>
		private static int BuildTP1Farming(T12012Client t1Client, XElement @return, int startIndex)
		{
			// These five collections are read in parallel by copy index, so each must hold at
			// least as many copies as tp1Farming, or the indexing below fails.
			TMultiSingle t2042 = t1Client.T2042;
			TMultiSingle tp1Farming = t1Client.TP1Farming;
			TMultiSingle tp1FarmingClient = t1Client.TP1FarmingClient;
			TMultiSingle t2042CCASummary = t1Client.T2042CCASummary;
			TMultiExpanding tp1FarmingOwners = t1Client.TP1FarmingOwners;

			int spIndex = startIndex;
			// Copies that fail the test below are skipped without using a sequence number, so the
			// numbers stay consecutive across the copies that are written.
			for (int i = 0; i < tp1Farming.CopyCount; i++)
			{
				TSingleGroup tp1FarmingGroup = tp1Farming[i];
				TSingleGroup t2G40 = t2042[i];
				TExpandingGroup tp1FarmingOwnersGroup = tp1FarmingOwners[i];
				TSingleGroup tp1FarmingClientGroup = tp1FarmingClient[i];
				TSingleGroup t2042Group = t2042CCASummary[i];

                // A copy is written only when the first owner row's R[0] is strictly positive and
                // the farming copy's B[4] is positive; a zero or negative amount suppresses the
                // whole block.
                if (((TSingleGroup)tp1FarmingOwnersGroup[0]).R[0] > decimal.Zero && tp1FarmingGroup.B[4] > 0)
                {
                    // The index goes up before it is written, so the first emitted block carries
                    // startIndex + 1 rather than startIndex.
                    spIndex++;

					//		<Donnees_Financieres_Choisies>
					XElement financialData = (@return.Element("Donnees_Financieres_Choisies")) 
                        ?? @return.AddElement(new XElement("Donnees_Financieres_Choisies"));

                    //			<Federales>
                    XElement scheduleAFed = financialData.AddElement(new XElement("Federales"));

                    //				<DF9002>12345</DF9002>
                    scheduleAFed.AddNumberValue("DF9002", spIndex, true); 
                    // DF9006 is always the constant 5 for these blocks, whatever the copy holds.
                    scheduleAFed.AddNumberValue("DF9006", 5, true);

                    // These string fields come from non-consecutive S slots (8, 3, 4, 5), so the
                    // element-to-slot mapping has to be read line by line.
                    scheduleAFed.AddStringValue("DF9007", tp1FarmingGroup.S[8], true);
                    scheduleAFed.AddStringValue("DF9008", tp1FarmingGroup.S[3], true);
                    scheduleAFed.AddStringValue("DF9009", tp1FarmingGroup.S[4], true);
                    scheduleAFed.AddStringValue("DF900A", tp1FarmingGroup.S[5], true);
                    // The stored province value is converted to its abbreviation before it is
                    // written, rather than being output raw.
                    scheduleAFed.AddStringValue("DF900B", T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(tp1FarmingGroup.S[15]), true);
                    // Spaces and hyphens are removed, so a value such as "A1B 2C3" is written as
                    // "A1B2C3".
                    scheduleAFed.AddStringValue("DF9010", tp1FarmingGroup.S[6].StripSpacesAndHyphens(), true);

                    // The start and end dates come from R[1] and R[2] of the same copy.
                    scheduleAFed.AddDateValue("DF9011", tp1FarmingGroup.R[1], true);
                    scheduleAFed.AddDateValue("DF9012", tp1FarmingGroup.R[2], true);
                    // A zero B[2] is replaced by 2, so DF9015 is never written as 0; any non-zero
                    // value, for example 1, passes through unchanged.
                    scheduleAFed.AddNumberValue("DF9015", tp1FarmingGroup.B[2] != 0 ? tp1FarmingGroup.B[2] : 2, true);
                    // This value comes from the T2042 copy at the same index, not from the farming
                    // copy.
                    scheduleAFed.AddStringValue("DF9016", t2G40.S[14], true);

                    // This repeats the owner amount that the qualifying test above required to be
                    // positive. It is the only call here that passes an extra false argument.
                    scheduleAFed.AddCurrencyValue("DF9017", ((TSingleGroup)tp1FarmingOwnersGroup[0]).R[0], true, false);

                    // The value in S[13] goes through the shared tax shelter number formatter
                    // before output.
                    scheduleAFed.AddStringValue("DF9018", EFileUtils.FormatTaxShelterNumber(tp1FarmingGroup.S[13]), true);
                    scheduleAFed.AddNumberValue("DF9019", tp1FarmingGroup.B[0], true);
                    // Formatted by FormatIdentificationNumber, a member of this partial class not
                    // defined here.
                    scheduleAFed.AddStringValue("DF9020", FormatIdentificationNumber(tp1FarmingGroup.S[14]), true); 

                    // All the amounts that follow are nested inside this child of the current
                    // Federales block, not in the block itself.
                    XElement informationalElement = scheduleAFed.AddElement(new XElement("Informations_financieres"));

                    //				<Informations_financieres>
                    informationalElement.AddCurrencyValue("DF9370", tp1FarmingGroup.R[18], true);
                    // The R slots do not follow element order; for instance, DF9370 takes R[18]
                    // while DF9371 to DF9378 take R[10] to R[17]. Moving a line changes the output
                    // order, not only the mapping.
                    informationalElement.AddCurrencyValue("DF9371", tp1FarmingGroup.R[10], true);
                    informationalElement.AddCurrencyValue("DF9372", tp1FarmingGroup.R[11], true);
                    informationalElement.AddCurrencyValue("DF9373", tp1FarmingGroup.R[12], true);
                    informationalElement.AddCurrencyValue("DF9374", tp1FarmingGroup.R[13], true);
                    informationalElement.AddCurrencyValue("DF9375", tp1FarmingGroup.R[14], true);
                    informationalElement.AddCurrencyValue("DF9376", tp1FarmingGroup.R[15], true);
                    informationalElement.AddCurrencyValue("DF9377", tp1FarmingGroup.R[16], true);
                    informationalElement.AddCurrencyValue("DF9378", tp1FarmingGroup.R[17], true);

                    informationalElement.AddCurrencyValue("DF9420", tp1FarmingGroup.R[24], true);
                    informationalElement.AddCurrencyValue("DF9421", tp1FarmingGroup.R[20], true);
                    informationalElement.AddCurrencyValue("DF9422", tp1FarmingGroup.R[21], true);
                    informationalElement.AddCurrencyValue("DF9423", tp1FarmingGroup.R[22], true);
                    informationalElement.AddCurrencyValue("DF9424", tp1FarmingGroup.R[23], true);
                    informationalElement.AddCurrencyValue("DF9425", tp1FarmingGroup.R[25], true);
                    informationalElement.AddCurrencyValue("DF9426", tp1FarmingGroup.R[26], true);

                    informationalElement.AddCurrencyValue("DF9470", tp1FarmingGroup.R[31], true);
                    informationalElement.AddCurrencyValue("DF9471", tp1FarmingGroup.R[27], true);
                    informationalElement.AddCurrencyValue("DF9472", tp1FarmingGroup.R[28], true);
                    informationalElement.AddCurrencyValue("DF9473", tp1FarmingGroup.R[29], true);
                    informationalElement.AddCurrencyValue("DF9474", tp1FarmingGroup.R[30], true);
                    informationalElement.AddCurrencyValue("DF9476", tp1FarmingGroup.R[33], true);
                    informationalElement.AddCurrencyValue("DF9477", tp1FarmingGroup.R[32], true);
                    informationalElement.AddCurrencyValue("DF9520", tp1FarmingGroup.R[34], true);

                    informationalElement.AddCurrencyValue("DF9540", tp1FarmingGroup.R[40], true);
                    informationalElement.AddCurrencyValue("DF9541", tp1FarmingGroup.R[38], true);
                    informationalElement.AddCurrencyValue("DF9542", tp1FarmingGroup.R[39], true);
                    informationalElement.AddCurrencyValue("DF9570", tp1FarmingGroup.R[41], true);

                    informationalElement.AddCurrencyValue("DF9600", tp1FarmingGroup.R[42], true);
                    informationalElement.AddCurrencyValue("DF9601", tp1FarmingGroup.R[35], true);
                    informationalElement.AddCurrencyValue("DF9604", tp1FarmingGroup.R[36], true);
                    informationalElement.AddCurrencyValue("DF9605", tp1FarmingGroup.R[37], true);
                    informationalElement.AddCurrencyValue("DF9659", tp1FarmingGroup.R[43], true);
                    informationalElement.AddCurrencyValue("DF9661", tp1FarmingGroup.R[47], true);

                    informationalElement.AddCurrencyValue("DF9662", tp1FarmingGroup.R[63], true);
                    informationalElement.AddCurrencyValue("DF9663", tp1FarmingGroup.R[66], true);
                    informationalElement.AddCurrencyValue("DF9664", tp1FarmingGroup.R[67], true);
                    informationalElement.AddCurrencyValue("DF9711", tp1FarmingGroup.R[62], true);
                    informationalElement.AddCurrencyValue("DF9712", tp1FarmingGroup.R[65], true);
                    informationalElement.AddCurrencyValue("DF9713", tp1FarmingGroup.R[69], true);

                    informationalElement.AddCurrencyValue("DF9760", tp1FarmingGroup.R[50], true);
                    informationalElement.AddCurrencyValue("DF9764", tp1FarmingGroup.R[49], true);
                    informationalElement.AddCurrencyValue("DF9790", tp1FarmingGroup.R[6], true);

                    informationalElement.AddCurrencyValue("DF9795", tp1FarmingGroup.R[45], true);
                    informationalElement.AddCurrencyValue("DF9796", tp1FarmingGroup.R[46], true);
                    informationalElement.AddCurrencyValue("DF9797", tp1FarmingGroup.R[48], true);
                    informationalElement.AddCurrencyValue("DF9798", tp1FarmingGroup.R[60], true);
                    informationalElement.AddCurrencyValue("DF9799", tp1FarmingGroup.R[61], true);

                    informationalElement.AddCurrencyValue("DF9802", tp1FarmingGroup.R[64], true);
                    informationalElement.AddCurrencyValue("DF9803", tp1FarmingGroup.R[68], true);
                    informationalElement.AddCurrencyValue("DF9804", tp1FarmingGroup.R[51], true);
                    informationalElement.AddCurrencyValue("DF9805", tp1FarmingGroup.R[52], true);

                    informationalElement.AddCurrencyValue("DF9808", tp1FarmingGroup.R[54], true);
                    informationalElement.AddCurrencyValue("DF9809", tp1FarmingGroup.R[55], true);
                    informationalElement.AddCurrencyValue("DF9810", tp1FarmingGroup.R[56], true);
                    informationalElement.AddCurrencyValue("DF9811", tp1FarmingGroup.R[57], true);

                    informationalElement.AddCurrencyValue("DF9814", tp1FarmingGroup.R[58], true);
                    // DF9819 reads R[124], far outside the neighbouring slots 54 to 59, so it
                    // cannot be found by scanning the nearby ranges.
                    informationalElement.AddCurrencyValue("DF9819", tp1FarmingGroup.R[124], true);
                    informationalElement.AddCurrencyValue("DF9820", tp1FarmingGroup.R[59], true);

                    informationalElement.AddCurrencyValue("DF9898", tp1FarmingGroup.R[75], true);
                    informationalElement.AddCurrencyValue("DF9899", tp1FarmingGroup.R[76], true);

                    // DF9923 to DF9930 come from the per-copy CCA summary group, not from the
                    // farming copy, again in non-sequential slot order.
                    informationalElement.AddCurrencyValue("DF9923", t2042Group.R[15], true);
                    informationalElement.AddCurrencyValue("DF9924", t2042Group.R[16], true);
                    informationalElement.AddCurrencyValue("DF9925", t2042Group.R[11], true);
                    informationalElement.AddCurrencyValue("DF9926", t2042Group.R[13], true);
                    informationalElement.AddCurrencyValue("DF9927", t2042Group.R[12], true);
                    informationalElement.AddCurrencyValue("DF9928", t2042Group.R[14], true);
                    informationalElement.AddCurrencyValue("DF9929", t2042Group.R[17], true);
                    informationalElement.AddCurrencyValue("DF9930", t2042Group.R[18], true);

                    // The output switches back to the farming copy here, after the summary-group
                    // amounts above.
                    informationalElement.AddCurrencyValue("DF9931", tp1FarmingGroup.R[103], true);
                    informationalElement.AddCurrencyValue("DF9932", tp1FarmingGroup.R[104], true);
                    informationalElement.AddCurrencyValue("DF9933", tp1FarmingGroup.R[105], true);

                    informationalElement.AddCurrencyValue("DF9935", tp1FarmingGroup.R[74], true);
                    informationalElement.AddCurrencyValue("DF9936", tp1FarmingGroup.R[44], true);
                    informationalElement.AddCurrencyValue("DF9937", tp1FarmingGroup.R[71], true);
                    informationalElement.AddCurrencyValue("DF9938", tp1FarmingGroup.R[70], true);
                    informationalElement.AddCurrencyValue("DF9941", tp1FarmingGroup.R[77], true);
                    informationalElement.AddCurrencyValue("DF9942", tp1FarmingGroup.R[78], true);
                    // The last four amounts come from the per-copy client group, with DF9974
                    // taking R[10] after R[12], R[14] and R[16].
                    informationalElement.AddCurrencyValue("DF9943", tp1FarmingClientGroup.R[12], true);
                    informationalElement.AddCurrencyValue("DF9945", tp1FarmingClientGroup.R[14], true);
                    informationalElement.AddCurrencyValue("DF9946", tp1FarmingClientGroup.R[16], true);
                    informationalElement.AddCurrencyValue("DF9974", tp1FarmingClientGroup.R[10], true);
                }
            }
            // This is the running index after the last written block, or the unchanged startIndex
            // when nothing was written.
            return spIndex;
        }

        /// <summary>
        /// Writes into the tp1G element it is given and returns nothing. It creates no container,
        /// so the caller must supply the parent.
        /// </summary>
        private static void BuildTP1G(T12012Client t1Client, XElement tp1G)
        {
            // Most Schedule G output depends only on a positive B[0]; when it is zero or negative,
            // only G86 and the TP7267-based pair can still be written.
            if (t1Client.TP1ScheduleG.B[0] > 0)
            {
				// Table-based values are read from the expanding tables with two integer
				// arguments, while single amounts are read directly from TP1ScheduleG's R slots.
				tp1G.AddExpandingCurrencyValue("GA01", t1Client.TP1SGSharesTable, 0, 3, true);
				tp1G.AddCurrencyValue("G10", t1Client.TP1ScheduleG.R[76], true);
				tp1G.AddExpandingCurrencyValue("GA02", t1Client.TP1SGBondsTable, 0, 4, true);
				tp1G.AddCurrencyValue("G12", t1Client.TP1ScheduleG.R[83], true);
				tp1G.AddExpandingCurrencyValue("GA03", t1Client.TP1CapitalRealEstateTable, 0, 2, true);
				// GA03 to GA07 all read the same real estate table; the third argument steps from
				// 0 to 4 while the fourth stays 2.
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
				// G51, G52 and G53 always carry the constant 1. Their last argument is the test of
				// B[2], B[3] or B[4] against 1 instead of the literal true used elsewhere. Each is
				// followed by two amounts from TP1CapitalSummary.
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

			// G86 depends only on R[49] being strictly positive, not on B[0]. Splitting the B[0]
			// test in two places it after G77 and before G94 in call order.
			if (t1Client.TP1ScheduleG.R[49] > 0)
			{
				tp1G.AddCurrencyValue("G86", t1Client.TP1ScheduleG.R[49], true);
			}

			// This is the same gate as the first block, repeated so that G94 and G98 are emitted
			// after G86.
			if (t1Client.TP1ScheduleG.B[0] > 0)
			{
				tp1G.AddCurrencyValue("G94", t1Client.TP1ScheduleG.R[91], true);
				tp1G.AddCurrencyValue("G98", t1Client.TP1ScheduleG.R[95], true);
			}

			// R[130] gates both values, but TP2092 takes R[131] and is added before G981, which
			// writes R[130] itself.
			if (t1Client.TP7267.R[130] > 0)
			{
				tp1G.AddCurrencyValue("TP2092", t1Client.TP7267.R[131], true);
				tp1G.AddCurrencyValue("G981", t1Client.TP7267.R[130], true);
			}
		}
    }
}
