/*
 * Converts values computed on a T12012Client into nested XML elements for an e-file. Each private
 * static Build method takes the client and a parent XElement, reads fixed indexes from schedule or
 * table arrays (R for amounts and dates, S for strings, B for small numbers), and adds child
 * elements through the AddCurrencyValue, AddStringValue, AddDateValue and AddNumberValue helpers.
 * Table-based methods loop over rows and skip any row whose gating amount is not positive. Several
 * of them also cap how many rows they look at. The methods share no state beyond the client they
 * read and the element they are handed, so they can be called independently.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Misc;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
	{

		#region Private methods

		/// <summary>
		/// Every ScheduleP amount written here is passed the same flag as its third argument, so
		/// one test on R[55] governs the whole spouse block.
		/// </summary>
		private static void BuildSpouseTP1P(T12012Client t1Client, XElement spouse)
		{
            // Any zero or negative R[55] yields false for all nine amounts below. Only a strictly
            // positive value yields true.
            bool shouldAddTransfered = (t1Client.TP1ScheduleP.R[55] > 0);

			// Pension income
            spouse.AddCurrencyValue("P30", t1Client.TP1ScheduleP.R[1], shouldAddTransfered);
            // CPP income
            spouse.AddCurrencyValue("P32", t1Client.TP1ScheduleP.R[3], shouldAddTransfered);
            // Old Age Security
            spouse.AddCurrencyValue("P33", t1Client.TP1ScheduleP.R[58], shouldAddTransfered);
			// UI income, EI income, Cdn Forces, etc
            spouse.AddCurrencyValue("P34", t1Client.TP1ScheduleP.R[5], shouldAddTransfered);
            // Universal Child Care Benefits
            spouse.AddCurrencyValue("P35", t1Client.TP1ScheduleP.R[94], shouldAddTransfered);
			// The remaining four amounts take the same shared flag as the labelled ones above.
			spouse.AddCurrencyValue("P42", t1Client.TP1ScheduleP.R[13], shouldAddTransfered);
            spouse.AddCurrencyValue("P49", t1Client.TP1ScheduleP.R[21], shouldAddTransfered);
			spouse.AddCurrencyValue("P53", t1Client.TP1ScheduleP.R[23], shouldAddTransfered);
            spouse.AddCurrencyValue("P86", t1Client.TP1ScheduleP.R[41], shouldAddTransfered);
        }

        /// <summary>
        /// Copies three ScheduleQ amounts onto the spouse element without the conditional argument
        /// used in BuildSpouseTP1P.
        /// </summary>
        private static void BuildSpouseTP1Q(T12012Client t1Client, XElement spouse)
        {
            spouse.AddCurrencyValue("Q22",t1Client.TP1ScheduleQ.R[6]);
            spouse.AddCurrencyValue("Q46",t1Client.TP1ScheduleQ.R[15]);
            spouse.AddCurrencyValue("Q58",t1Client.TP1ScheduleQ.R[20]);
        }

        /// <summary>
        /// The cap counts examined rows, not emitted ones, because i advances on skipped rows too.
        /// For example, with GroupCount 8 and row 0 at zero, rows 1 to 5 are checked and rows 6 and
        /// 7 are never read.
        /// </summary>
        private static void BuildExSpouses(T12012Client t1Client, XElement exSpouses)
        {
            // add expourt
			for (int i = 0, maxRows = t1Client.TP1SupportTable2.GroupCount; i < maxRows && i < 6; ++i)
			{
			    var exSpouseExporRow = t1Client.TP1SupportTable2[i];
			    // A row with a zero or negative R[1] produces no TP-1D_ExConjoint element. The
			    // same R[1] is later written as TP225.
			    if (exSpouseExporRow.R[1] <= 0)
			    {
			        continue;
			    }

			    var exSpouseExport = exSpouses.AddElement(new XElement("TP-1D_ExConjoint"));
					// Only S[2] is passed through StripSpacesAndHyphens. S[1] and S[0] are written
					// exactly as stored.
					exSpouseExport.AddStringValue("TP224", exSpouseExporRow.S[2].StripSpacesAndHyphens());
					exSpouseExport.AddStringValue("TP241T", exSpouseExporRow.S[1]);
			        exSpouseExport.AddStringValue("TP2411T", exSpouseExporRow.S[0]);
					exSpouseExport.AddCurrencyValue("TP225", exSpouseExporRow.R[1]);
			}

        }

        private static void BuildMinorChildren(T12012Client t1Client, XElement dependantList)
        {
            // At most six rows (indexes 0 to 5) are examined, and skipped rows still use up that
            // limit.
            for (int i = 0, maxRows = t1Client.TP1SAMinorDepenTable.GroupCount; i < maxRows && i < 6; ++i)
            {
                var minorDependent = t1Client.TP1SAMinorDepenTable[i];
                // The gate is the same R[8] that is written last as A21, so a row is emitted only
                // when A21 would be positive.
                if (minorDependent.R[8] <= 0)
                    continue;

                XElement dependant = dependantList.AddElement(new XElement("TP-1D_Enfant_mineur"));
                dependant.AddStringValue("A02", minorDependent.S[0]);
                dependant.AddStringValue("A03", minorDependent.S[1]);
                // The third string is the only one normalised with StripSpacesAndHyphens. The two
                // before it are written as stored.
                dependant.AddStringValue("A04", minorDependent.S[2].StripSpacesAndHyphens());
                dependant.AddDateValue("A05", minorDependent.R[0]);
                dependant.AddNumberValue("A06", minorDependent.B[1]);
                dependant.AddCurrencyValue("A07", minorDependent.R[1]);
                dependant.AddCurrencyValue("A10", minorDependent.R[2]);
                dependant.AddCurrencyValue("A12", minorDependent.R[4]);
                dependant.AddCurrencyValue("A16", minorDependent.R[6]);
                dependant.AddCurrencyValue("A20", minorDependent.R[7]);
                dependant.AddCurrencyValue("A21", minorDependent.R[8]);
            }
        }

        private static void BuildAdultDependants(T12012Client t1Client, XElement dependantList)
        {
            // The bound is i <= 6, so up to seven rows (indexes 0 to 6) are examined. That is one
            // more than the six used by BuildMinorChildren and BuildExSpouses.
            for (int i = 0; i < t1Client.TP1SATransferTable.GroupCount && i <= 6; ++i)
            {
                var adultDependent = t1Client.TP1SATransferTable[i];
                // R[1] both gates the row and is written as A28, so emitted rows always carry a
                // positive A28.
                if (adultDependent.R[1] <= 0)
                    continue;

                XElement dependant = dependantList.AddElement(new XElement("TP-1D_Enfant_majeur"));
                dependant.AddStringValue("A23", adultDependent.S[0]);
                dependant.AddStringValue("A24", adultDependent.S[1]);
                dependant.AddStringValue("A25", adultDependent.S[2].StripSpacesAndHyphens());
                dependant.AddDateValue("A26", adultDependent.R[0]);
                dependant.AddNumberValue("A27", adultDependent.B[1]);
                dependant.AddCurrencyValue("A28", adultDependent.R[1]);
            }
        }

        private static void BuildOtherDependants(T12012Client t1Client, XElement dependantList)
        {
            // The bound i <= 3 examines up to four rows, and skipped rows count toward that limit.
            for (int i = 0; i < t1Client.TP1SAOtherTable.GroupCount && i <= 3; ++i)
            {
                var otherDependent = t1Client.TP1SAOtherTable[i];
                // R[7] gates the row and is also written as A54 in the nested amounts element.
                if (otherDependent.R[7] <= 0)
                    continue;

                XElement dependant = dependantList.AddElement(new XElement("TP-1D_Autres_personnes_charge"));
                // String indexes run in reverse here compared with the other tables: S[2] feeds
                // A31 and S[0] is the stripped A33 value. Keep this mapping if the table layout
                // changes.
                dependant.AddStringValue("A31", otherDependent.S[2]);
                dependant.AddStringValue("A32", otherDependent.S[1]);
                dependant.AddStringValue("A33", otherDependent.S[0].StripSpacesAndHyphens());
                dependant.AddDateValue("A34", otherDependent.R[1]);
                dependant.AddNumberValue("A35", otherDependent.B[0]);

                // The amounts go into their own child element under the dependant rather than
                // directly onto it, unlike the other dependant builders.
                XElement dependantMount = dependant.AddElement(new XElement("Montant_autre_personne_charge"));
                dependantMount.AddCurrencyValue("A40", otherDependent.R[10]);
                dependantMount.AddCurrencyValue("A42", otherDependent.R[5]);
                dependantMount.AddCurrencyValue("A44", otherDependent.R[12]);
                dependantMount.AddCurrencyValue("A48", otherDependent.R[14]);
                dependantMount.AddCurrencyValue("A52", otherDependent.R[16]);
                dependantMount.AddCurrencyValue("A54", otherDependent.R[7]);
            }
        }

        private static void BuildTuitionTransfer(T12012Client t1Client, XElement tuitionList)
        {
            // No row cap is applied here. Every row with a positive R[1] produces an element,
            // however many the table holds.
            for (int i = 0; i < t1Client.TP1SASectionDTable.GroupCount; ++i)
            {
                var dependant = t1Client.TP1SASectionDTable[i];
                if (dependant.R[1] <= 0)
                    continue;

                XElement tuition = tuitionList.AddElement(new XElement("TP-1D_Frais_scolarite_transferes"));
                tuition.AddStringValue("A60", dependant.S[0]);
                tuition.AddStringValue("A61", dependant.S[1]);
                tuition.AddStringValue("A62", dependant.S[2].StripSpacesAndHyphens());
                tuition.AddDateValue("A63", dependant.R[0]);
                tuition.AddNumberValue("A64", dependant.B[1]);
                tuition.AddCurrencyValue("A65", dependant.R[1]);
            }
        }

        private static void BuildAdmissibleChildren(T12012Client t1Client, XElement admissibleList)
        {
            // No row cap is applied. Rows are limited only by the checks inside the loop.
            for (int i = 0; i < t1Client.TP1SCAdmisibleChild.GroupCount; ++i)
            {
                var admissibleChild = t1Client.TP1SCAdmisibleChild[i];

                // The ScheduleC R[49] test does not depend on i, so a non-positive value skips
                // every row. Rows with an empty S[0] are also skipped, even though S[0] itself is
                // never written out.
                if (t1Client.TP1ScheduleC.R[49] <= 0 || string.IsNullOrEmpty(admissibleChild.S[0]))
                    continue;

                // Row i reads its months from Calc slot 25 + i, so row 0 uses B[25] and row 3 uses
                // B[28]. Table positions and Calc slots must stay aligned.
                var childMonths = t1Client.TP1Calc.B[25 + i];
                // A row passing the earlier checks is still dropped when its month count is zero
                // or negative.
                if (childMonths > 0)
                {
                    var admissibleChildElem = admissibleList.AddElement(new XElement("TP-1D_Enfant_admissible"));
                    admissibleChildElem.AddStringValue("C300", admissibleChild.S[2]);
                    admissibleChildElem.AddStringValue("C3001", admissibleChild.S[1]);
                    admissibleChildElem.AddNumberValue("C1A", childMonths);
                    admissibleChildElem.AddCurrencyValue("C1", admissibleChild.R[0]);
                }
            }
        }

        /// <summary>
        /// Unlike the index caps elsewhere, rowsAvailable counts only rows actually emitted, so
        /// skipped rows do not use up any of the twelve slots.
        /// </summary>
        private static void BuildChildCareExpenses(T12012Client t1Client, XElement childCareExpenses)
        {
            // max instances of 12
            int rowsAvailable = 12;
            for (int i = 0; i < t1Client.T1ChildCareExpenseTable.GroupCount && rowsAvailable > 0; ++i)
            {
                var childCareExpense = t1Client.T1ChildCareExpenseTable[i];
                // Both ScheduleC R[49] and the row's R[4] must be positive. The R[4] amount is
                // later written as C301.
                if (t1Client.TP1ScheduleC.R[49] <= 0 || childCareExpense.R[4] <= 0)
                    continue;

                // Rows with neither S[7] nor S[4] are skipped, so every emitted element has some
                // text to derive C302 from.
                if (string.IsNullOrEmpty(childCareExpense.S[7]) && string.IsNullOrEmpty(childCareExpense.S[4]))
                    continue;

                var childCareExpenseElement = childCareExpenses.AddElement(new XElement("TP-1D_Enfant_frais_garde"));
                childCareExpenseElement.AddStringValue("C291", childCareExpense.S[6]);
                childCareExpenseElement.AddDateValue("C30", childCareExpense.R[3]);
                childCareExpenseElement.AddCurrencyValue("C301", childCareExpense.R[4]);

                // The following lines check if the childCareExpense fields are null or empty
                // and removes the spaces if they exist. The strings are then assigned
                // to 2 different variables that will add the values to the output file.
                string temp_var_1 = string.IsNullOrEmpty(childCareExpense.S[7]) ? childCareExpense.S[7] : childCareExpense.S[7].Replace(" ", "");
                // S[4] keeps only the digits 0 to 9, so "12-34 5a6" becomes "123456". S[7] above
                // loses only plain spaces, so its hyphens survive.
                string temp_var_2 = string.IsNullOrEmpty(childCareExpense.S[4]) ? childCareExpense.S[4] : System.Text.RegularExpressions.Regex.Replace(childCareExpense.S[4], "[^0-9]", "");

                // A null S[4] passes through the ternary unchanged, hence the null check. A result
                // with more than ten digits keeps its first ten, so "123456789012" becomes
                // "1234567890".
                if (temp_var_2 != null && temp_var_2.Length > 10)
					temp_var_2 = temp_var_2.Substring(0, 10);

				// Both calls target C302, and their flags are exact opposites. When S[7] has text,
				// the S[7]-derived value is flagged. Otherwise the digits derived from S[4] are
				// flagged.
				childCareExpenseElement.AddStringValue("C302", temp_var_1, !string.IsNullOrEmpty(childCareExpense.S[7]));
                childCareExpenseElement.AddStringValue("C302", temp_var_2, string.IsNullOrEmpty(childCareExpense.S[7]));

                // Decremented only after an element is added, so the loop ends once twelve
                // elements exist or the table runs out.
                rowsAvailable--;
            }
        }

        /// <summary>
        /// The two claimers are fixed blocks on ScheduleH rather than table rows. Each block writes
        /// the same element names from a parallel set of indexes, so an index change in one block
        /// usually needs its counterpart in the other.
        /// </summary>
        private static void BuildCaregiverCredits(T12012Client t1Client, XElement caregiverCreditsList)
        {
            // Claimer 1 is emitted only when R[20] is positive. That same R[20] closes the block
            // as H52.
            if (t1Client.TP1ScheduleH.R[20] > 0)
            {
                var claimer1CaregiverCredits = caregiverCreditsList.AddElement(new XElement("TP-1D_Aidant_naturel"));

                claimer1CaregiverCredits.AddNumberValue("H8", t1Client.TP1Calc.B[15]);
                claimer1CaregiverCredits.AddStringValue("H10", t1Client.TP1ScheduleH.S[5]);
                claimer1CaregiverCredits.AddStringValue("H12", t1Client.TP1ScheduleH.S[6]);
                claimer1CaregiverCredits.AddStringValue("H14", t1Client.TP1ScheduleH.S[7].StripSpacesAndHyphens());
                claimer1CaregiverCredits.AddDateValue("H18", t1Client.TP1ScheduleH.R[1]);
                // The housing-related values nest inside their own child element beneath the
                // claimer element.
                var claimer1CaregiverCreditsNeed = claimer1CaregiverCredits.AddElement(new XElement("Proche_heberge"));
                claimer1CaregiverCreditsNeed.AddNumberValue("H24", t1Client.TP1ScheduleH.R[5]);
                claimer1CaregiverCreditsNeed.AddNumberValue("H26", t1Client.TP1ScheduleH.R[8]);
                claimer1CaregiverCreditsNeed.AddNumberValue("H28", t1Client.TP1ScheduleH.R[12]);
                claimer1CaregiverCreditsNeed.AddNumberValue("H40", t1Client.TP1ScheduleH.B[5]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H42", t1Client.TP1ScheduleH.R[26]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H44", t1Client.TP1ScheduleH.R[28]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H46", t1Client.TP1ScheduleH.R[30]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H47", t1Client.TP1ScheduleH.R[31]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H49", t1Client.TP1ScheduleH.R[33]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H50", t1Client.TP1ScheduleH.R[34]);
                claimer1CaregiverCreditsNeed.AddCurrencyValue("H52", t1Client.TP1ScheduleH.R[20]);
            }

            // This test is independent of the first, so neither, either or both claimer elements
            // can be added, with claimer 1 first when both are present.
            if (t1Client.TP1ScheduleH.R[21] > 0)
            {
                var claimer2CaregiverCredit = caregiverCreditsList.AddElement(new XElement("TP-1D_Aidant_naturel"));
                claimer2CaregiverCredit.AddNumberValue("H8", t1Client.TP1Calc.B[16]);
                claimer2CaregiverCredit.AddStringValue("H10", t1Client.TP1ScheduleH.S[10]);
                claimer2CaregiverCredit.AddStringValue("H12", t1Client.TP1ScheduleH.S[11]);
                claimer2CaregiverCredit.AddStringValue("H14", t1Client.TP1ScheduleH.S[12].StripSpacesAndHyphens());
                claimer2CaregiverCredit.AddDateValue("H18", t1Client.TP1ScheduleH.R[2]);
                var claimer2CaregiverCreditNeed = claimer2CaregiverCredit.AddElement(new XElement("Proche_heberge"));
                claimer2CaregiverCreditNeed.AddNumberValue("H24", t1Client.TP1ScheduleH.R[13]);
                claimer2CaregiverCreditNeed.AddNumberValue("H26", t1Client.TP1ScheduleH.R[18]);
                claimer2CaregiverCreditNeed.AddNumberValue("H28", t1Client.TP1ScheduleH.R[24]);
                claimer2CaregiverCreditNeed.AddNumberValue("H40", t1Client.TP1ScheduleH.B[9]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H42", t1Client.TP1ScheduleH.R[38]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H44", t1Client.TP1ScheduleH.R[40]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H46", t1Client.TP1ScheduleH.R[42]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H47", t1Client.TP1ScheduleH.R[43]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H49", t1Client.TP1ScheduleH.R[45]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H50", t1Client.TP1ScheduleH.R[46]);
                claimer2CaregiverCreditNeed.AddCurrencyValue("H52", t1Client.TP1ScheduleH.R[21]);
            }
        }
        /// <summary>
        /// The whole section depends on TP1SO.R[11] being positive. Inside it, at most two table
        /// rows are examined.
        /// </summary>
        private static void BuildCaregiverRespite(T12012Client t1Client, XElement caregiverRespiteList)
        {
            if (t1Client.TP1SO.R[11] > 0)
            {
                for (int i = 0; i < t1Client.TP1SOTableA.GroupCount && i < 2; ++i)
                { 
                    var caregiverRespiteSP = t1Client.TP1SOTableA[i];
                    // The test is non-zero rather than positive, so any non-zero R[0] qualifies.
                    // That same R[0] is written as the O18 date.
                    if (caregiverRespiteSP.R[0] != 0)
                    {
                        var caregiverRespiteSPElem = caregiverRespiteList.AddElement(new XElement("TP-1D_Personne_incapacite_significative"));
                        caregiverRespiteSPElem.AddNumberValue("O10", caregiverRespiteSP.B[1]);
                        caregiverRespiteSPElem.AddStringValue("O12", caregiverRespiteSP.S[1]);
                        caregiverRespiteSPElem.AddStringValue("O14", caregiverRespiteSP.S[2]);
                        caregiverRespiteSPElem.AddStringValue("O16", caregiverRespiteSP.S[3].StripSpacesAndHyphens());
                        caregiverRespiteSPElem.AddDateValue("O18", caregiverRespiteSP.R[0]);
                    }
                }
            }
        }
        private static void BuildDesignatedDependantChild(T12012Client t1Client, XElement returnInfo)
        {
            // A non-empty S[0] is required, plus a positive value in either indexed slot 42 or 55.
            // These slots are read through the schedule's own indexer, not through its R array.
            if (string.IsNullOrEmpty(t1Client.TP1ScheduleP.S[0]) == false && 
                (t1Client.TP1ScheduleP[42] > 0 || t1Client.TP1ScheduleP[55] > 0))
            {
                // At most one element is produced, since this is a single block with no loop.
                XElement designatedDependantChild = returnInfo.AddElement(new XElement("TP-1D_Enfant_designe"));
				designatedDependantChild.AddStringValue("P50", t1Client.TP1ScheduleP.S[0]);
				designatedDependantChild.AddStringValue("P501", t1Client.TP1ScheduleP.S[10]);
				designatedDependantChild.AddStringValue("P51", t1Client.TP1ScheduleP.S[1].StripSpacesAndHyphens());
            }
        }

        private static void BuildDependantTuitionTransfer(T12012Client t1Client, XElement dependantTuitionTransferList)
        {
            // At most four rows are examined, and skipped rows count toward that limit.
            for (int i = 0; i < t1Client.TP1STransfer.GroupCount && i < 4; ++i)
            {
                var tuitionTransfer = t1Client.TP1STransfer[i];   
                // R[0] gates the row and is written as S20, so emitted transfers always carry a
                // positive amount.
                if (tuitionTransfer.R[0] <= 0)
                    continue;
                
                var tuitionTransferElem = dependantTuitionTransferList.AddElement(new XElement("TP-1D_Transfert_enfant_majeur_post"));
                tuitionTransferElem.AddStringValue("S201", tuitionTransfer.S[2]);
                tuitionTransferElem.AddStringValue("S202", tuitionTransfer.S[3]);
                tuitionTransferElem.AddNumberValue("S204", tuitionTransfer.B[0]);
                tuitionTransferElem.AddCurrencyValue("S20", tuitionTransfer.R[0]);
            }
        }

		private static void BuildTuitionFees(T12012Client t1Client, XElement returnInfo)
		{
			// The element is added only when R[17] is positive. That amount is also its first
			// value, T68.
			if (t1Client.TP1ScheduleT.R[17] > 0)
			{
			    XElement tuYextraXml = returnInfo.AddElement(new XElement("TP-1D_Frais_scolarite_examen"));
				tuYextraXml.AddCurrencyValue("T68", t1Client.TP1ScheduleT.R[17]);
				tuYextraXml.AddStringValue("T681", t1Client.TP1ScheduleT.S[2]);
				tuYextraXml.AddStringValue("T682", t1Client.TP1ScheduleT.S[3]);
				tuYextraXml.AddNumberValue("T684", t1Client.TP1ScheduleT.B[1]);
			}
		}


        /// <summary>
		/// Adds the return's creation date, control numbers and software identification
		/// </summary>
		private static void BuildReturnInfo(T12012Client client, XElement retrn, string noPrep, string noReper,
			string noLogiciel, string noSerieLogicel, string noAutoLogiciel)
        {
            // The date comes from the local clock at the time of the build, so two builds of the
            // same client record different creation dates.
            retrn.AddDateValue("DateCreatDecl", new TDateTime(DateTime.Now));
            // The two control numbers nest under NoControleDecl, while the software values sit
            // directly on the return element.
            var noControleDecl = retrn.AddElement(new XElement("NoControleDecl"));
            noControleDecl.AddStringValue("NoPrep", noPrep);
            noControleDecl.AddStringValue("NoReper", noReper);
            retrn.AddStringValue("NoLogcl", noLogiciel);
            retrn.AddStringValue("NoSerieLogcl", noSerieLogicel);
            retrn.AddStringValue("NoAutorLogcl", noAutoLogiciel);
            // Unlike the other values here, which come from parameters, this string is read from
            // the client's TP1EFILE form.
            retrn.AddStringValue("AdrCourriel", client.TP1EFILE.S[33]);
        }


		#endregion Private methods
	}

}
