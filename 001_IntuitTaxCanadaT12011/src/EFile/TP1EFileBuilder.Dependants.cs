/*
 * Builds pieces of a TP-1 electronic-filing XML document: the spouse's Schedule K, P and Q fields,
 * and the lists of ex-spouses, dependants, tuition transfers, children, carers and caregivers.
 * Each static method takes the client and a parent XElement, reads fixed-index cells from the
 * client's schedules or repeating tables (R holds decimals, S strings, B bytes) and appends child
 * elements through the Add*Value and AddElement helpers. Table walkers include a row only when a
 * chosen amount is positive, and several cap how many rows they look at. The methods share no
 * state and only append, so when a caller runs them on one parent, their call order sets the order
 * of the child elements.
 */
using System;
using System.Xml.Linq;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region Private Methods

        #region Schedule K (TP1-K)

        /// <summary>
        /// Writes the spouse's Schedule K fields, but only when K's B[0] flag is positive;
        /// otherwise the spouse element gets nothing from this method.
        /// </summary>
        private static void BuildSpouseTP1K(T12011Client t1Client, System.Xml.Linq.XElement spouse)
        {
            if (t1Client.TP1ScheduleK.B[0] > 0)
            {
                // Each helper call here passes true as its last argument; the calls below that
                // pass a computed bool use that argument to carry the condition for their field.
                spouse.AddCurrencyValue("K42", t1Client.TP1ScheduleK.R[4], true);

                // K64 to K73 are written only when R[98] is positive, which is also the amount
                // reported as K95 below. Each one's boolean is whether its own flag B[30] to B[39]
                // equals 1, in order.
                if (t1Client.TP1ScheduleK.R[98] > decimal.Zero)
                {
                    spouse.AddNumberValue("K64", decimal.One, t1Client.TP1ScheduleK.B[30] == 1);
                    spouse.AddNumberValue("K65", decimal.One, t1Client.TP1ScheduleK.B[31] == 1);
                    spouse.AddNumberValue("K66", decimal.One, t1Client.TP1ScheduleK.B[32] == 1);
                    spouse.AddNumberValue("K67", decimal.One, t1Client.TP1ScheduleK.B[33] == 1);
                    spouse.AddNumberValue("K68", decimal.One, t1Client.TP1ScheduleK.B[34] == 1);
                    spouse.AddNumberValue("K69", decimal.One, t1Client.TP1ScheduleK.B[35] == 1);
                    spouse.AddNumberValue("K70", decimal.One, t1Client.TP1ScheduleK.B[36] == 1);
                    spouse.AddNumberValue("K71", decimal.One, t1Client.TP1ScheduleK.B[37] == 1);
                    spouse.AddNumberValue("K72", decimal.One, t1Client.TP1ScheduleK.B[38] == 1);
                    spouse.AddNumberValue("K73", decimal.One, t1Client.TP1ScheduleK.B[39] == 1);
                }
                
                // K74 and K75 are outside the R[98] test and are written whenever the B[0] gate
                // passes.
                spouse.AddNumberValue("K74", t1Client.TP1ScheduleK.R[105], true);
                spouse.AddNumberValue("K75", t1Client.TP1ScheduleK.R[106], true);

                // The income-threshold branch runs only when the main TP1 form's B[4] equals 2;
                // for any other value K781, K801 and K821 are skipped.
                if (t1Client.TP1.B[4] == 2)
                {
                    // Above the threshold, K781 reports the threshold constant itself, not R[7],
                    // and the lines come from R[20] and R[24]. At or below it, K781 is omitted and
                    // R[19] and R[23] are used.
                    if (t1Client.TP1ScheduleK.R[7] > T12011Client.TaxConstants.TP1KIncomeThreshold)
                    {
                        spouse.AddCurrencyValue("K781", T12011Client.TaxConstants.TP1KIncomeThreshold, true);
                        spouse.AddCurrencyValue("K801", t1Client.TP1ScheduleK.R[20], true);
                        spouse.AddCurrencyValue("K821", t1Client.TP1ScheduleK.R[24], true);
                    }
                    else
                    {
                        spouse.AddCurrencyValue("K801", t1Client.TP1ScheduleK.R[19], true);
                        spouse.AddCurrencyValue("K821", t1Client.TP1ScheduleK.R[23], true);
                    }
                }

                // K91, K92 and K95 are written for every spouse that passed the B[0] gate,
                // whatever the branches above did.
                spouse.AddCurrencyValue("K91", t1Client.TP1ScheduleK.R[88], true);

                spouse.AddCurrencyValue("K92", t1Client.TP1ScheduleK.R[91], true);
                spouse.AddCurrencyValue("K95", t1Client.TP1ScheduleK.R[98], true);
            }
        }

        #endregion

        #region Schedule P (TP1-P)

        /// <summary>
        /// Writes nine Schedule P amounts for the spouse, all sharing one condition.
        /// </summary>
        private static void BuildSpouseTP1P(T12011Client t1Client, System.Xml.Linq.XElement spouse)
        {
            // Computed once so every P field below gets the same boolean: true only when R[55] is
            // above zero.
            bool rrspQPPBody = t1Client.TP1ScheduleP.R[55] > decimal.Zero;
            spouse.AddCurrencyValue("P30", t1Client.TP1ScheduleP.R[1], rrspQPPBody);
            spouse.AddCurrencyValue("P32", t1Client.TP1ScheduleP.R[3], rrspQPPBody);
            // The source cells are not in step with the tags: P33 reads R[58] and P35 reads R[94],
            // between fields taken from R[3] and R[5].
            spouse.AddCurrencyValue("P33", t1Client.TP1ScheduleP.R[58], rrspQPPBody);
            spouse.AddCurrencyValue("P34", t1Client.TP1ScheduleP.R[5], rrspQPPBody);
            spouse.AddCurrencyValue("P35", t1Client.TP1ScheduleP.R[94], rrspQPPBody);
            spouse.AddCurrencyValue("P42", t1Client.TP1ScheduleP.R[13], rrspQPPBody);
            spouse.AddCurrencyValue("P49", t1Client.TP1ScheduleP.R[21], rrspQPPBody);
            spouse.AddCurrencyValue("P53", t1Client.TP1ScheduleP.R[23], rrspQPPBody);
            spouse.AddCurrencyValue("P86", t1Client.TP1ScheduleP.R[41], rrspQPPBody);
        }

        #endregion

        #region Schedule Q (TP1-Q)

        /// <summary>
        /// Writes three spouse Schedule Q amounts unconditionally, each call passing true; the
        /// source cells are R[6], R[15] and R[20].
        /// </summary>
        private static void BuildSpouseTP1Q(T12011Client t1Client, System.Xml.Linq.XElement spouse)
        {
            spouse.AddCurrencyValue("Q22", t1Client.TP1ScheduleQ.R[6], true);
            spouse.AddCurrencyValue("Q46", t1Client.TP1ScheduleQ.R[15], true);
            spouse.AddCurrencyValue("Q58", t1Client.TP1ScheduleQ.R[20], true);

        }

        #endregion

        /// <summary>
        /// Adds one TP-1D_ExConjoint element for each qualifying row of support table 2, looking at
        /// rows 0 to 5 only.
        /// </summary>
        private static void BuildExSpouses(T12011Client t1Client, System.Xml.Linq.XElement exSpouses)
        {
            for (int i = 0, iCount = t1Client.TP1SupportTable2.GroupCount; i < iCount && i < 6; i++)
            {
                // A row counts only when its amount R[1] is positive; that same amount is reported
                // as TP225.
                if (t1Client.TP1SupportTable2[i].R[1] > decimal.Zero)
                {
                    var exSpouse = exSpouses.AddElement(new XElement("TP-1D_ExConjoint"));
                    // S[2] goes through StrUtil.StripSpacesAndHyphens before output. The other two
                    // strings are swapped relative to their tags: TP241T takes S[1] and TP2411T
                    // takes S[0].
                    exSpouse.AddStringValue("TP224", StrUtil.StripSpacesAndHyphens(t1Client.TP1SupportTable2[i].S[2]), true);
                    exSpouse.AddStringValue("TP241T", t1Client.TP1SupportTable2[i].S[1], true);
                    exSpouse.AddStringValue("TP2411T", t1Client.TP1SupportTable2[i].S[0], true);
                    exSpouse.AddCurrencyValue("TP225", t1Client.TP1SupportTable2[i].R[1], true);
                }
            }
        }

        /// <summary>
        /// Adds a TP-1D_Enfant_mineur element for each minor-dependant row whose R[8] is positive,
        /// examining at most six rows (indices 0 to 5).
        /// </summary>
        private static void BuildMinorChildren(T12011Client t1Client, System.Xml.Linq.XElement dependantList)
        {
            for (int i = 0, iCount = t1Client.TP1SAMinorDepenTable.GroupCount; i < iCount && i < 6; i++)
            {
                if (t1Client.TP1SAMinorDepenTable[i].R[8] > decimal.Zero)
                {
                    var dependant = dependantList.AddElement(new XElement("TP-1D_Enfant_mineur"));
                    dependant.AddStringValue("A02", t1Client.TP1SAMinorDepenTable[i].S[0], true);
                    dependant.AddStringValue("A03", t1Client.TP1SAMinorDepenTable[i].S[1], true);
                    // Only the third string column is stripped of spaces and hyphens; A02 and A03
                    // are copied as stored.
                    dependant.AddStringValue("A04", StrUtil.StripSpacesAndHyphens(t1Client.TP1SAMinorDepenTable[i].S[2]), true);
                    // R[0] is written as a date through AddDateValue, so this decimal column holds
                    // the dependant's date value, not an amount.
                    dependant.AddDateValue("A05", t1Client.TP1SAMinorDepenTable[i].R[0], true);
                    dependant.AddNumberValue("A06", t1Client.TP1SAMinorDepenTable[i].B[1], true);
                    dependant.AddCurrencyValue("A07", t1Client.TP1SAMinorDepenTable[i].R[1], true);
                    dependant.AddCurrencyValue("A10", t1Client.TP1SAMinorDepenTable[i].R[2], true);
                    dependant.AddCurrencyValue("A12", t1Client.TP1SAMinorDepenTable[i].R[4], true);
                    dependant.AddCurrencyValue("A16", t1Client.TP1SAMinorDepenTable[i].R[6], true);
                    dependant.AddCurrencyValue("A20", t1Client.TP1SAMinorDepenTable[i].R[7], true);
                    // A21 repeats R[8], the same amount that decided whether the row was included.
                    dependant.AddCurrencyValue("A21", t1Client.TP1SAMinorDepenTable[i].R[8], true);
                }
            }
        }

        /// <summary>
        /// Adds a TP-1D_Enfant_majeur element for each transfer-table row with a positive R[1]. The
        /// loop test is i &lt;= 6, so up to seven rows (indices 0 to 6) are examined.
        /// </summary>
        private static void BuildAdultDependants(T12011Client t1Client, System.Xml.Linq.XElement dependantList)
        {
            for (int i = 0, iCount = t1Client.TP1SATransferTable.GroupCount; i < iCount && i <= 6; i++)
            {
                if (t1Client.TP1SATransferTable[i].R[1] > decimal.Zero)
                {
                    var dependant = dependantList.AddElement(new XElement("TP-1D_Enfant_majeur"));
                    dependant.AddStringValue("A23", t1Client.TP1SATransferTable[i].S[0], true);
                    dependant.AddStringValue("A24", t1Client.TP1SATransferTable[i].S[1], true);
                    dependant.AddStringValue("A25", StrUtil.StripSpacesAndHyphens(t1Client.TP1SATransferTable[i].S[2]), true);
                    dependant.AddDateValue("A26", t1Client.TP1SATransferTable[i].R[0], true);
                    dependant.AddNumberValue("A27", t1Client.TP1SATransferTable[i].B[1], true);
                    dependant.AddCurrencyValue("A28", t1Client.TP1SATransferTable[i].R[1], true);
                }
            }
        }

        /// <summary>
        /// Adds a TP-1D_Autres_personnes_charge element for each qualifying row of the
        /// other-dependants table. The test i &lt;= 3 lets at most four rows (indices 0 to 3)
        /// through.
        /// </summary>
        private static void BuildOtherDependants(T12011Client t1Client, System.Xml.Linq.XElement dependantList)
        {
            for (int i = 0, iCount = t1Client.TP1SAOtherTable.GroupCount; i < iCount && i <= 3; i++)
            {
                if (t1Client.TP1SAOtherTable[i].R[7] > decimal.Zero)
                {
                    var dependant = dependantList.AddElement(new XElement("TP-1D_Autres_personnes_charge"));
                    // Column order differs from the minor and adult tables: A31 takes S[2], A32
                    // takes S[1], and the stripped value A33 comes from S[0].
                    dependant.AddStringValue("A31", t1Client.TP1SAOtherTable[i].S[2], true);
                    dependant.AddStringValue("A32", t1Client.TP1SAOtherTable[i].S[1], true);
                    dependant.AddStringValue("A33", StrUtil.StripSpacesAndHyphens(t1Client.TP1SAOtherTable[i].S[0]), true);
                    dependant.AddDateValue("A34", t1Client.TP1SAOtherTable[i].R[1], true);
                    dependant.AddNumberValue("A35", t1Client.TP1SAOtherTable[i].B[0], true);

                    // The amounts go in a nested Montant_autre_personne_charge element under each
                    // dependant, not directly on it. A54 repeats R[7], the inclusion amount.
                    var amountDependant = dependant.AddElement(new XElement("Montant_autre_personne_charge"));
                    amountDependant.AddCurrencyValue("A40", t1Client.TP1SAOtherTable[i].R[10], true);
                    amountDependant.AddCurrencyValue("A42", t1Client.TP1SAOtherTable[i].R[5], true);
                    amountDependant.AddCurrencyValue("A44", t1Client.TP1SAOtherTable[i].R[12], true);
                    amountDependant.AddCurrencyValue("A48", t1Client.TP1SAOtherTable[i].R[14], true);
                    amountDependant.AddCurrencyValue("A52", t1Client.TP1SAOtherTable[i].R[16], true);
                    amountDependant.AddCurrencyValue("A54", t1Client.TP1SAOtherTable[i].R[7], true);
                }
            }
        }

        /// <summary>
        /// Adds a TP-1D_Frais_scolarite_transferes element for each Section D row with a positive
        /// R[1]. This loop has no row cap, so every row in the table is checked.
        /// </summary>
        private static void BuildTuitionTransfer(T12011Client t1Client, System.Xml.Linq.XElement tuitionList)
        {
            for (int i = 0, iCount = t1Client.TP1SASectionDTable.GroupCount; i < iCount; i++)
            {
                if (t1Client.TP1SASectionDTable[i].R[1] > decimal.Zero)
                {
                    var tuition = tuitionList.AddElement(new XElement("TP-1D_Frais_scolarite_transferes"));
                    tuition.AddStringValue("A60", t1Client.TP1SASectionDTable[i].S[0], true);
                    tuition.AddStringValue("A61", t1Client.TP1SASectionDTable[i].S[1], true);
                    tuition.AddStringValue("A62", StrUtil.StripSpacesAndHyphens(t1Client.TP1SASectionDTable[i].S[2]), true);
                    tuition.AddDateValue("A63", t1Client.TP1SASectionDTable[i].R[0], true);
                    tuition.AddNumberValue("A64", t1Client.TP1SASectionDTable[i].B[1], true);
                    tuition.AddCurrencyValue("A65", t1Client.TP1SASectionDTable[i].R[1], true);
                }
            }
        }

        /// <summary>
        /// Adds a TP-1D_Enfant_admissible element for each admissible child whose name cell S[0] is
        /// filled in, provided Schedule C's R[49] is positive and the child has claimed boxes.
        /// </summary>
        private static void BuildAdmissibleChildren(T12011Client t1Client, System.Xml.Linq.XElement admissibleList)
        {
            for (int i = 0, iCount = t1Client.TP1SCAdmisibleChild.GroupCount; i < iCount; i++)
            {
                TExpandingGroupRow childRow = t1Client.TP1SCAdmisibleChild[i];

                // R[49] does not depend on the row, so a zero there skips every child; the per-row
                // test only checks that S[0] is non-empty.
                if (t1Client.TP1ScheduleC.R[49] > decimal.Zero && !string.IsNullOrEmpty(childRow.S[0]))
                {
                    // The box count is read from TP1Calc by position, not from the child row: row
                    // 0 uses B[25], row 3 uses B[28], and so on. A count of zero drops the child
                    // even when its name is present.
                    byte childBoxesClaimed = t1Client.TP1Calc.B[25 + i];
                    if (childBoxesClaimed > 0)
                    {
                        var child = admissibleList.AddElement(new XElement("TP-1D_Enfant_admissible"));
                        child.AddStringValue("C300", childRow.S[2], true);
                        child.AddStringValue("C3001", childRow.S[1], true);
                        child.AddNumberValue("C1A", childBoxesClaimed, true);
                        child.AddCurrencyValue("C1", childRow.R[0], true);
                    }
                }
            }
        }

        /// <summary>
        /// Adds up to twelve TP-1D_Enfant_frais_garde carer elements from the child-care expense
        /// table. i starts at 12 and drops by one only when a carer is written, while count walks
        /// every row.
        /// </summary>
        private static void BuildChildCareExpenses(T12011Client t1Client, System.Xml.Linq.XElement childCareExpenses)
        {
            // For example, with 15 rows of which 13 qualify, twelve carers are written, i reaches
            // 0 and the loop ends before the thirteenth. Rows that fail the tests do not use up
            // any of the twelve slots.
            for (int i = 12, count = 0; count < t1Client.T1ChildCareExpenseTable.GroupCount && i > 0; count++)
            {
                TExpandingGroupRow carerRow = t1Client.T1ChildCareExpenseTable[count];

                // A carer needs Schedule C's R[49] and its own amount R[4] to be positive, and
                // then at least one of S[7] or S[4] to be filled in.
                if (t1Client.TP1ScheduleC.R[49] > decimal.Zero && carerRow.R[4] > decimal.Zero)
                {
                    if (!string.IsNullOrEmpty(carerRow.S[7]) || !string.IsNullOrEmpty(carerRow.S[4]))
                    {
                        var carer = childCareExpenses.AddElement(new XElement("TP-1D_Enfant_frais_garde"));
                        carer.AddStringValue("C291", carerRow.S[6], true);
                        carer.AddDateValue("C30", carerRow.R[3], true);
                        carer.AddCurrencyValue("C301", carerRow.R[4], true);

                        // A non-empty S[7] loses its spaces; an empty or null one is passed
                        // through unchanged.
                        string sin = !string.IsNullOrEmpty(carerRow.S[7]) ? carerRow.S[7].Replace(" ", "") : carerRow.S[7];
                        // Every non-digit is removed from S[4], and the result is cut to its first
                        // ten characters. For example, "12345-6789 RT0001" becomes "1234567890001"
                        // and then "1234567890". A null S[4] stays null, which is why the length
                        // check tests for null.
                        string businessNumber = !string.IsNullOrEmpty(carerRow.S[4]) ? System.Text.RegularExpressions.Regex.Replace(carerRow.S[4], @"[^0-9]", "") : carerRow.S[4];
                        if (businessNumber != null && businessNumber.Length > 10)
                        {
                            businessNumber = businessNumber.Substring(0, 10);
                        }
                        // C302 is written twice with opposite booleans: the S[7] value when S[7]
                        // is filled in, and otherwise the digits-only S[4] value.
                        carer.AddStringValue("C302", sin, !string.IsNullOrEmpty(carerRow.S[7]));
                        carer.AddStringValue("C302", businessNumber, string.IsNullOrEmpty(carerRow.S[7]));

                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Writes up to two TP-1D_Aidant_naturel blocks, one gated on Schedule H's R[20] and one on
        /// R[21]. Either, both or neither may appear, and each gating amount is reported as that
        /// block's H52.
        /// </summary>
        private static void BuildCaregiverCredits(T12011Client t1Client, System.Xml.Linq.XElement caregiverCreditsList)
        {
            if (t1Client.TP1ScheduleH.R[20] > 0)
            {
                var caregiver = caregiverCreditsList.AddElement(new XElement("TP-1D_Aidant_naturel"));
                // First person: the box count comes from TP1Calc.B[15], the strings from S[5] to
                // S[7] and the date from R[1].
                caregiver.AddNumberValue("H8", t1Client.TP1Calc.B[15], true);
                caregiver.AddStringValue("H10", t1Client.TP1ScheduleH.S[5], true);
                caregiver.AddStringValue("H12", t1Client.TP1ScheduleH.S[6], true);
                caregiver.AddStringValue("H14", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleH.S[7]), true);
                caregiver.AddDateValue("H18", t1Client.TP1ScheduleH.R[1], true);

                // The housing and amount figures go in a nested Proche_heberge element. The H24 to
                // H28 values go through AddNumberValue, not AddCurrencyValue.
                var representative = caregiver.AddElement(new XElement("Proche_heberge"));
                representative.AddNumberValue("H24", t1Client.TP1ScheduleH.R[5], true);
                representative.AddNumberValue("H26", t1Client.TP1ScheduleH.R[8], true);
                representative.AddNumberValue("H28", t1Client.TP1ScheduleH.R[12], true);
                representative.AddNumberValue("H40", t1Client.TP1ScheduleH.B[5], true);
                representative.AddCurrencyValue("H42", t1Client.TP1ScheduleH.R[26], true);
                representative.AddCurrencyValue("H44", t1Client.TP1ScheduleH.R[28], true);
                representative.AddCurrencyValue("H46", t1Client.TP1ScheduleH.R[30], true);
                representative.AddCurrencyValue("H47", t1Client.TP1ScheduleH.R[31], true);
                representative.AddCurrencyValue("H49", t1Client.TP1ScheduleH.R[33], true);
                representative.AddCurrencyValue("H50", t1Client.TP1ScheduleH.R[34], true);
                representative.AddCurrencyValue("H52", t1Client.TP1ScheduleH.R[20], true);
            }

            if (t1Client.TP1ScheduleH.R[21] > 0)
            {
                // Second person: same tags as the first block, but read from the later cells:
                // B[16], S[10] to S[12], R[2], and R[13] onward.
                var caregiver = caregiverCreditsList.AddElement(new XElement("TP-1D_Aidant_naturel"));
                caregiver.AddNumberValue("H8", t1Client.TP1Calc.B[16], true);
                caregiver.AddStringValue("H10", t1Client.TP1ScheduleH.S[10], true);
                caregiver.AddStringValue("H12", t1Client.TP1ScheduleH.S[11], true);
                caregiver.AddStringValue("H14", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleH.S[12]), true);
                caregiver.AddDateValue("H18", t1Client.TP1ScheduleH.R[2], true);

                var representative = caregiver.AddElement(new XElement("Proche_heberge"));
                representative.AddNumberValue("H24", t1Client.TP1ScheduleH.R[13], true);
                representative.AddNumberValue("H26", t1Client.TP1ScheduleH.R[18], true);
                representative.AddNumberValue("H28", t1Client.TP1ScheduleH.R[24], true);
                representative.AddNumberValue("H40", t1Client.TP1ScheduleH.B[9], true);
                representative.AddCurrencyValue("H42", t1Client.TP1ScheduleH.R[38], true);
                representative.AddCurrencyValue("H44", t1Client.TP1ScheduleH.R[40], true);
                representative.AddCurrencyValue("H46", t1Client.TP1ScheduleH.R[42], true);
                representative.AddCurrencyValue("H47", t1Client.TP1ScheduleH.R[43], true);
                representative.AddCurrencyValue("H49", t1Client.TP1ScheduleH.R[45], true);
                representative.AddCurrencyValue("H50", t1Client.TP1ScheduleH.R[46], true);
                representative.AddCurrencyValue("H52", t1Client.TP1ScheduleH.R[21], true);
            }
        }

        /// <summary>
        /// Adds up to two TP-1D_Personne_incapacite_significative elements from table A, but only
        /// when TP1SO's R[11] is positive.
        /// </summary>
        private static void BuildCaregiverRespite(T12011Client t1Client, System.Xml.Linq.XElement caregiverRespiteList)
        {
            if (t1Client.TP1SO.R[11] > 0)
            {
                for (int i = 0, iCount = t1Client.TP1SOTableA.GroupCount; i < iCount && i < 2; i++)
                {
                    TExpandingGroupRow incapacitatedDependentRow = t1Client.TP1SOTableA[i];

                    // The test is R[0] != 0, not > 0. R[0] is the value written as the O18 date,
                    // so any row with a non-zero date is included.
                    if (incapacitatedDependentRow.R[0] != 0)
                    {
                        var incapacitatedDependent = caregiverRespiteList.AddElement(new XElement("TP-1D_Personne_incapacite_significative"));
                        incapacitatedDependent.AddNumberValue("O10", incapacitatedDependentRow.B[1], true);
                        incapacitatedDependent.AddStringValue("O12", incapacitatedDependentRow.S[1], true);
                        incapacitatedDependent.AddStringValue("O14", incapacitatedDependentRow.S[2], true);
                        incapacitatedDependent.AddStringValue("O16", StrUtil.StripSpacesAndHyphens(incapacitatedDependentRow.S[3]), true);
                        incapacitatedDependent.AddDateValue("O18", incapacitatedDependentRow.R[0], true);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one TP-1D_Enfant_designe element when Schedule P has a name in S[0] and either cell
        /// 42 or cell 55 is positive.
        /// </summary>
        private static void BuildDesignatedDependantChild(T12011Client t1Client, System.Xml.Linq.XElement returnInfo)
        {
            if (!String.IsNullOrEmpty(t1Client.TP1ScheduleP.S[0]))
            {
                // These cells are read through the schedule's own indexer, not through its R array
                // as elsewhere in this file.
                if (t1Client.TP1ScheduleP[42] > 0 || t1Client.TP1ScheduleP[55] > 0)
                {
                    XElement designedNode = returnInfo.AddElement(new XElement("TP-1D_Enfant_designe"));
                    designedNode.AddStringValue("P50", t1Client.TP1ScheduleP.S[0], true);
                    // P501 takes S[10], while P50 and the stripped P51 take S[0] and S[1].
                    designedNode.AddStringValue("P501", t1Client.TP1ScheduleP.S[10], true);
                    designedNode.AddStringValue("P51", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleP.S[1]), true);
                }
            }
        }
        /// <summary>
        /// Adds a TP-1D_Transfert_enfant_majeur_post element for each transfer row with a positive
        /// R[0], examining at most four rows (indices 0 to 3).
        /// </summary>
        private static void BuildDependantTuitionTransfer(T12011Client t1Client, System.Xml.Linq.XElement dependantTuitionTransferList)
        {
            for (int i = 0, iCount = t1Client.TP1STransfer.GroupCount; i < iCount && i < 4 ; i++)
            {
                TExpandingGroupRow dependantDataRow = t1Client.TP1STransfer[i];

                if (dependantDataRow.R[0] > 0)
                {
                    var dependantTuitionTransfer = dependantTuitionTransferList.AddElement(new XElement("TP-1D_Transfert_enfant_majeur_post"));
                    // S201 and S202 take S[2] and S[3]. Unlike the other tables here, no string
                    // from this row is passed through StripSpacesAndHyphens.
                    dependantTuitionTransfer.AddStringValue("S201", dependantDataRow.S[2], true);
                    dependantTuitionTransfer.AddStringValue("S202", dependantDataRow.S[3], true);
                    dependantTuitionTransfer.AddNumberValue("S204", dependantDataRow.B[0], true);
                    dependantTuitionTransfer.AddCurrencyValue("S20", dependantDataRow.R[0], true);
                }
            }
        }

        #endregion
    }
}
