/*
 * Builds one TP_80 XML element for each qualifying copy of the client's TP_80 data and adds them
 * all under a single Donnees_Financieres_Choisies child of the return element. BuildTP80 walks the
 * copies by index and reads the same index from each companion collection: owners, CCA, CCA
 * summary, partner expense, auto, TP_801, TP_801086 and its recipient table. A copy is written
 * only when tP_80Owners[0].R[0] and tP_80.B[4] are both positive, and each written copy gets the
 * next sequence number in UG. The last number used is returned, so a caller can continue the
 * numbering from it. Values are written through the Add*Value helpers called on XElement, after
 * formatting helpers such as FormatIdentificationNumber and StrUtil.StripSpacesAndHyphens are
 * applied.
 */
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        private static int BuildTP80(Tax.Canada.T12011.Client.T12011Client t1Client, XElement @return, int startIndex)
        {
            // Running sequence counter. It moves only when a copy is actually written, so the UG
            // numbers stay consecutive even when copies in between are skipped.
            int index = startIndex;

            // CopyCount on TP_80 alone sets the number of iterations. The companion collections
            // are never checked against it.
            for (int i0 = 0; i0 < t1Client.TP_80.CopyCount; i0++)
            {
                // Every collection here is read at i0 before the qualifying check runs. Each one
                // must therefore hold an entry for every index below TP_80.CopyCount, even for
                // copies that end up skipped.
                var tP_80 = t1Client.TP_80[i0];
                var tP_80Client = t1Client.TP_80Client[i0];
                var tP_80Owners = t1Client.TP_80Owners[i0];
                var tP_80CCA = t1Client.TP_80CCA[i0];
                var tP_80CCASummary = t1Client.TP_80CCASummary[i0];
                var tP_80PartnerExpense = t1Client.TP_80PartnerExpense[i0];
                var tP_801 = t1Client.TP_801[i0];
                var tP_801086 = t1Client.TP_801086[i0];
                var tP_801086RecipientTable = t1Client.TP_801086RecipientTable[i0];
                var t2125Owners = t1Client.T2125Owners[i0];
                var tP_80Auto = t1Client.TP_80Auto[i0];

                // Both tests are strict. A zero or negative value in either one skips the whole
                // copy, and nothing at all is written for it.
                if (tP_80Owners[0].R[0] > decimal.Zero && tP_80.B[4] > 0)
                {
                    // The counter is incremented before it is used, so the first element written
                    // gets startIndex + 1.
                    index++;
                    // The first qualifying copy creates this container when @return lacks it, and
                    // later copies find it through Element. All TP_80 elements therefore share one
                    // parent, and Element returns the first matching child if there are several.
                    var donneeFinanceCollection = @return.Element("Donnees_Financieres_Choisies") ?? @return.AddElement(new XElement("Donnees_Financieres_Choisies"));
                    // A new TP_80 child is appended for each written copy, in loop order, so
                    // document order matches the UG numbering.
                    var element = donneeFinanceCollection.AddElement(new XElement("TP_80"));
                    element.AddNumberValue("UG", index, true);
                    element.AddStringValue("U4", EFileUtils.FormatTaxShelterNumber(tP_80.S[13]), true);
                    element.AddNumberValue("U5", GetBusinessType(tP_80.B[0]), true);
                    element.AddStringValue("U121", tP_80.S[2], true);
                    // Falls back when S[1] is null or empty. For example, S[1] empty, T1.S[1] "A"
                    // and T1.S[2] "B" give "A B". If both T1 values are empty, the interpolation
                    // leaves a single space.
                    element.AddStringValue("U14", !string.IsNullOrEmpty(tP_80.S[1]) ? tP_80.S[1] : $"{t1Client.T1.S[1]} {t1Client.T1.S[2]}", true);
                    // Trim removes the joining space when either part is empty. For example, "X" +
                    // " " + "" gives "X " and then "X". Two empty parts give an empty string.
                    element.AddStringValue("U16", (tP_80.S[3] + " " + tP_80.S[4]).Trim(), true);
                    element.AddStringValue("U18", (tP_80.S[6] + " " + tP_80.S[7]).Trim(), true);
                    element.AddStringValue("U181", tP_80.S[5], true);
                    // S[7] is written here on its own, and the same value also forms the end of
                    // U18 above.
                    element.AddStringValue("U19", tP_80.S[7], true);
                    // Spaces and hyphens are removed before writing, so "12-3 4" is sent as
                    // "1234".
                    element.AddStringValue("U20", StrUtil.StripSpacesAndHyphens(tP_80.S[8]), true);
                    element.AddStringValue("U22", FormatIdentificationNumber(tP_80.S[10]), true);
                    element.AddStringValue("U24", FormatPartnershipIdentificationNumber(tP_80.S[11]), true);
                    element.AddDateValue("U28", tP_80.R[0], true);
                    element.AddDateValue("U30", tP_80.R[1], true);
                    // The value is always 1. The last argument is the condition B[1] == 1 rather
                    // than true.
                    element.AddNumberValue("U32", decimal.One, tP_80.B[1] == 1);
                    element.AddStringValue("U34", tP_80.S[12], true);
                    element.AddCurrencyValue("U38", tP_80Owners[0].R[0], true);
                    // When owner row 0 has R[0] exactly 100, U50 is forced to 1. Any other value,
                    // for example 50, sends tP_80.B[5] instead.
                    element.AddNumberValue("U50", tP_80Owners[0].R[0] == 100 ? 1 : tP_80.B[5], true);
                    // Both owner collections get CheckGroup(6) before their rows 1 to 5 are read
                    // below. Row 0 of tP_80Owners was already read in the qualifying check and in
                    // U38.
                    tP_80Owners.CheckGroup(6);
                    t2125Owners.CheckGroup(6);
                    // Only U46A has a condition, which is R[0] of t2125Owners row 1 being
                    // positive. U46B to U46E pass true.
                    element.AddStringValue("U46A", StrUtil.StripSpacesAndHyphens(t2125Owners[1].S[2]), (t2125Owners[1].R[0] > 0));
                    element.AddStringValue("U46B", StrUtil.StripSpacesAndHyphens(t2125Owners[2].S[2]), true);
                    element.AddStringValue("U46C", StrUtil.StripSpacesAndHyphens(t2125Owners[3].S[2]), true);
                    element.AddStringValue("U46D", StrUtil.StripSpacesAndHyphens(t2125Owners[4].S[2]), true);
                    element.AddStringValue("U46E", StrUtil.StripSpacesAndHyphens(t2125Owners[5].S[2]), true);

                    // The even tags U470 to U478 take R[1] of owner rows 1 to 5, in order.
                    element.AddCurrencyValue("U470", tP_80Owners[1].R[1], true);
                    element.AddCurrencyValue("U472", tP_80Owners[2].R[1], true);
                    element.AddCurrencyValue("U474", tP_80Owners[3].R[1], true);
                    element.AddCurrencyValue("U476", tP_80Owners[4].R[1], true);
                    element.AddCurrencyValue("U478", tP_80Owners[5].R[1], true);

                    // The odd tags U471 to U479 take R[0] of the same owner rows 1 to 5, so each
                    // pair, such as U470 and U471, comes from one row.
                    element.AddCurrencyValue("U471", tP_80Owners[1].R[0], true);
                    element.AddCurrencyValue("U473", tP_80Owners[2].R[0], true);
                    element.AddCurrencyValue("U475", tP_80Owners[3].R[0], true);
                    element.AddCurrencyValue("U477", tP_80Owners[4].R[0], true);
                    element.AddCurrencyValue("U479", tP_80Owners[5].R[0], true);

                    // Each TP_80 element gets one Informations_financieres child, and every
                    // remaining value for this copy is written inside it.
                    var informationFinanciere = element.AddElement(new XElement("Informations_financieres"));
                    // The sources alternate between tP_80, tP_80Client and, at the end, owner row
                    // 0. The R indices do not follow tag order; for example, U113 reads R[51]
                    // while U116 reads R[13].
                    informationFinanciere.AddCurrencyValue("U65", tP_80.R[77], true);
                    informationFinanciere.AddCurrencyValue("U67", tP_80.R[78], true);
                    informationFinanciere.AddCurrencyValue("U69", tP_80.R[79], true);
                    informationFinanciere.AddCurrencyValue("U71", tP_80Client.R[3], true);
                    informationFinanciere.AddCurrencyValue("U73", tP_80Client.R[4], true);
                    informationFinanciere.AddCurrencyValue("U75", tP_80Client.R[5], true);
                    informationFinanciere.AddCurrencyValue("U110", tP_80.R[2], true);
                    informationFinanciere.AddCurrencyValue("U113", tP_80.R[51], true);
                    informationFinanciere.AddCurrencyValue("U114", tP_80.R[52], true);
                    informationFinanciere.AddCurrencyValue("U116", tP_80.R[13], true);
                    informationFinanciere.AddCurrencyValue("U122", tP_80.R[16], true);
                    informationFinanciere.AddCurrencyValue("U124", tP_80.R[17], true);
                    informationFinanciere.AddCurrencyValue("U126", tP_80.R[18], true);
                    informationFinanciere.AddCurrencyValue("U128", tP_80.R[19], true);
                    // String values are mixed in among the currency values, each read from its own
                    // S entry.
                    informationFinanciere.AddStringValue("U12A", tP_80.S[24], true);
                    informationFinanciere.AddCurrencyValue("U132", tP_80.R[21], true);
                    informationFinanciere.AddCurrencyValue("U134", tP_80.R[22], true);
                    informationFinanciere.AddCurrencyValue("U136", tP_80.R[23], true);
                    informationFinanciere.AddCurrencyValue("U138", tP_80.R[24], true);
                    informationFinanciere.AddCurrencyValue("U140", tP_80.R[25], true);
                    informationFinanciere.AddStringValue("U14A", tP_80.S[25], true);
                    informationFinanciere.AddCurrencyValue("U144", tP_80.R[27], true);
                    informationFinanciere.AddCurrencyValue("U200", tP_80.R[31], true);
                    informationFinanciere.AddCurrencyValue("U202", tP_80.R[32], true);
                    informationFinanciere.AddCurrencyValue("U204", tP_80.R[33], true);
                    informationFinanciere.AddCurrencyValue("U206", tP_80.R[54], true);
                    informationFinanciere.AddCurrencyValue("U208", tP_80.R[55], true);
                    informationFinanciere.AddCurrencyValue("U210", tP_80.R[34], true);
                    informationFinanciere.AddCurrencyValue("U212", tP_80.R[35], true);
                    informationFinanciere.AddCurrencyValue("U214", tP_80.R[36], true);
                    informationFinanciere.AddCurrencyValue("U216", tP_80.R[37], true);
                    informationFinanciere.AddCurrencyValue("U218", tP_80.R[39], true);
                    informationFinanciere.AddCurrencyValue("U220", tP_80.R[40], true);
                    informationFinanciere.AddCurrencyValue("U222", tP_80.R[41], true);
                    informationFinanciere.AddCurrencyValue("U224", tP_80.R[53], true);
                    informationFinanciere.AddCurrencyValue("U226", tP_80.R[50], true);
                    informationFinanciere.AddCurrencyValue("U228", tP_80.R[42], true);
                    informationFinanciere.AddCurrencyValue("U230", tP_80.R[46], true);
                    informationFinanciere.AddCurrencyValue("U232", tP_80.R[43], true);
                    informationFinanciere.AddCurrencyValue("U234", tP_80.R[44], true);
                    informationFinanciere.AddCurrencyValue("U236", tP_80.R[45], true);
                    informationFinanciere.AddCurrencyValue("U238", tP_80.R[47], true);
                    informationFinanciere.AddCurrencyValue("U240", tP_80Client.R[11], true);
                    informationFinanciere.AddCurrencyValue("U242", tP_80.R[49], true);
                    informationFinanciere.AddCurrencyValue("U244", tP_80.R[60], true);
                    informationFinanciere.AddCurrencyValue("U246", tP_80.R[61], true);
                    informationFinanciere.AddStringValue("U24A", tP_80.S[26], true);
                    // This reads the tP_80Client indexer directly instead of going through its R
                    // member, unlike the tP_80Client values above.
                    informationFinanciere.AddCurrencyValue("U25T", tP_80Client[13], true);
                    // Owner row 0 supplies R[1] and R[2] here, next to the R[0] already sent as
                    // U38.
                    informationFinanciere.AddCurrencyValue("U252", tP_80Owners[0].R[1], true);
                    informationFinanciere.AddCurrencyValue("U253", tP_80Owners[0].R[2], true);

                    // Only row 0 of the auto collection is ever read. The guard skips the whole
                    // block when that collection has no groups.
                    if(tP_80Auto.GroupCount > 0)
                    {
                        // U298, U300 are written with AddNumberValue and the rest with
                        // AddCurrencyValue. Indices 19, 22 and 23 are read between lower ones, so
                        // tag order again differs from index order.
                        informationFinanciere.AddNumberValue("U298", tP_80Auto[0].R[2], true);
                        informationFinanciere.AddNumberValue("U300", tP_80Auto[0].R[3], true);
                        informationFinanciere.AddCurrencyValue("U302", tP_80Auto[0].R[5], true);                        
                        informationFinanciere.AddCurrencyValue("U29C", tP_80Auto[0].R[7], true);
                        informationFinanciere.AddCurrencyValue("U303", tP_80Auto[0].R[8], true);
                        informationFinanciere.AddCurrencyValue("U304", tP_80Auto[0].R[9], true);                        
                        informationFinanciere.AddCurrencyValue("U305", tP_80Auto[0].R[10], true);
                        informationFinanciere.AddCurrencyValue("U314", tP_80Auto[0].R[19], true);
                        informationFinanciere.AddCurrencyValue("U315", tP_80Auto[0].R[12], true);
                        informationFinanciere.AddCurrencyValue("U317", tP_80Auto[0].R[14], true);
                        informationFinanciere.AddCurrencyValue("U31K", tP_80Auto[0].R[22], true);
                        informationFinanciere.AddCurrencyValue("U31L", tP_80Auto[0].R[23], true);
                        informationFinanciere.AddCurrencyValue("U318", tP_80Auto[0].R[17], true);
                        informationFinanciere.AddCurrencyValue("U319", tP_80Auto[0].R[18], true);
                    }

                    // The CCA rows 0 to 8 map to fixed tags. Without any groups, none of the
                    // per-class values below is attempted.
                    if (tP_80CCA.GroupCount > 0)
                    {
                        // AddClassValue is given the collection, a row index and 11 instead of an
                        // indexed row. It is called for all nine rows without a per-row GroupCount
                        // check.
                        informationFinanciere.AddClassValue("U401", tP_80CCA, 0, 11, true);
                        informationFinanciere.AddClassValue("U411", tP_80CCA, 1, 11, true);
                        informationFinanciere.AddClassValue("U421", tP_80CCA, 2, 11, true);
                        informationFinanciere.AddClassValue("U431", tP_80CCA, 3, 11, true);
                        informationFinanciere.AddClassValue("U441", tP_80CCA, 4, 11, true);
                        informationFinanciere.AddClassValue("U451", tP_80CCA, 5, 11, true);
                        informationFinanciere.AddClassValue("U461", tP_80CCA, 6, 11, true);
                        informationFinanciere.AddClassValue("U40A", tP_80CCA, 7, 11, true);
                        informationFinanciere.AddClassValue("U40B", tP_80CCA, 8, 11, true);

                        // The same nine rows again, with 2 as the last number before the flag. The
                        // tags step by 10 per row, from U402 to U462, and then continue as U40C
                        // and U40D.
                        informationFinanciere.AddExpandingCurrencyValue("U402", tP_80CCA, 0, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U412", tP_80CCA, 1, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U422", tP_80CCA, 2, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U432", tP_80CCA, 3, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U442", tP_80CCA, 4, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U452", tP_80CCA, 5, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U462", tP_80CCA, 6, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U40C", tP_80CCA, 7, 2, true);
                        informationFinanciere.AddExpandingCurrencyValue("U40D", tP_80CCA, 8, 2, true);

                        // A third pass over rows 0 to 8 with 3 as the number, producing U403
                        // through U40F.
                        informationFinanciere.AddExpandingCurrencyValue("U403", tP_80CCA, 0, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U413", tP_80CCA, 1, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U423", tP_80CCA, 2, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U433", tP_80CCA, 3, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U443", tP_80CCA, 4, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U453", tP_80CCA, 5, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U463", tP_80CCA, 6, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U40E", tP_80CCA, 7, 3, true);
                        informationFinanciere.AddExpandingCurrencyValue("U40F", tP_80CCA, 8, 3, true);

                        // A fourth pass with 4 as the number, producing U404 through U40H.
                        informationFinanciere.AddExpandingCurrencyValue("U404", tP_80CCA, 0, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U414", tP_80CCA, 1, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U424", tP_80CCA, 2, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U434", tP_80CCA, 3, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U444", tP_80CCA, 4, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U454", tP_80CCA, 5, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U464", tP_80CCA, 6, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U40G", tP_80CCA, 7, 4, true);
                        informationFinanciere.AddExpandingCurrencyValue("U40H", tP_80CCA, 8, 4, true);

                        // Unlike the helper calls above, these read tP_80CCA[k] directly. Each
                        // read is guarded by GroupCount > k, so no row past the last group is
                        // indexed.
                        if (tP_80CCA.GroupCount > 0)
                        {
                            // The condition requires GetTP80ClassConditon for the same row and a
                            // positive R[9]. For example, GroupCount 3 attempts only U409, U419
                            // and U429, each with its own row's condition.
                            informationFinanciere.AddCurrencyValue("U409", tP_80CCA[0].R[9], GetTP80ClassConditon(tP_80CCA, 0) && tP_80CCA[0].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 1)
                        {
                            informationFinanciere.AddCurrencyValue("U419", tP_80CCA[1].R[9], GetTP80ClassConditon(tP_80CCA, 1) && tP_80CCA[1].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 2)
                        {
                            informationFinanciere.AddCurrencyValue("U429", tP_80CCA[2].R[9], GetTP80ClassConditon(tP_80CCA, 2) && tP_80CCA[2].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 3)
                        {
                            informationFinanciere.AddCurrencyValue("U439", tP_80CCA[3].R[9], GetTP80ClassConditon(tP_80CCA, 3) && tP_80CCA[3].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 4)
                        {
                            informationFinanciere.AddCurrencyValue("U449", tP_80CCA[4].R[9], GetTP80ClassConditon(tP_80CCA, 4) && tP_80CCA[4].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 5)
                        {
                            informationFinanciere.AddCurrencyValue("U459", tP_80CCA[5].R[9], GetTP80ClassConditon(tP_80CCA, 5) && tP_80CCA[5].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 6)
                        {
                            informationFinanciere.AddCurrencyValue("U469", tP_80CCA[6].R[9], GetTP80ClassConditon(tP_80CCA, 6) && tP_80CCA[6].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 7)
                        {
                            informationFinanciere.AddCurrencyValue("U40I", tP_80CCA[7].R[9], GetTP80ClassConditon(tP_80CCA, 7) && tP_80CCA[7].R[9] > 0);
                        }
                        if (tP_80CCA.GroupCount > 8)
                        {
                            informationFinanciere.AddCurrencyValue("U40J", tP_80CCA[8].R[9], GetTP80ClassConditon(tP_80CCA, 8) && tP_80CCA[8].R[9] > 0);
                        }
                    }
                    // The summary values sit outside the CCA guard, so they are attempted even
                    // when the CCA collection has no groups.
                    informationFinanciere.AddCurrencyValue("U457", tP_80CCASummary.R[10], true);
                    informationFinanciere.AddCurrencyValue("U458", tP_80CCASummary.R[11], true);

                    // Partner expense rows 0 to 3 give a string tag U48A to U48D. Both the string
                    // and currency passes use 0 as the last number.
                    informationFinanciere.AddExpandingStringValue("U48A", tP_80PartnerExpense, 0, 0, true);
                    informationFinanciere.AddExpandingStringValue("U48B", tP_80PartnerExpense, 1, 0, true);
                    informationFinanciere.AddExpandingStringValue("U48C", tP_80PartnerExpense, 2, 0, true);
                    informationFinanciere.AddExpandingStringValue("U48D", tP_80PartnerExpense, 3, 0, true);
                    // The matching currency tags U485 to U488 come from the same four rows.
                    informationFinanciere.AddExpandingCurrencyValue("U485", tP_80PartnerExpense, 0, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("U486", tP_80PartnerExpense, 1, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("U487", tP_80PartnerExpense, 2, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("U488", tP_80PartnerExpense, 3, 0, true);
                    // The tP_80Client values continue here. U524, U526 and U52A come from tP_80
                    // between them, and U517 is written from B[0] as a number.
                    informationFinanciere.AddCurrencyValue("U500", tP_80Client.R[30], true);
                    informationFinanciere.AddCurrencyValue("U501", tP_80Client.R[31], true);
                    informationFinanciere.AddCurrencyValue("U505", tP_80Client.R[35], true);
                    informationFinanciere.AddCurrencyValue("U506", tP_80Client.R[36], true);
                    informationFinanciere.AddCurrencyValue("U508", tP_80Client.R[37], true);
                    informationFinanciere.AddCurrencyValue("U510", tP_80Client.R[38], true);
                    informationFinanciere.AddCurrencyValue("U512", tP_80Client.R[39], true);
                    informationFinanciere.AddStringValue("U51A", tP_80Client.S[4], true);
                    informationFinanciere.AddCurrencyValue("U516", tP_80Client.R[41], true);
                    informationFinanciere.AddNumberValue("U517", tP_80Client.B[0], true);
                    informationFinanciere.AddCurrencyValue("U522", tP_80Client.R[45], true);
                    informationFinanciere.AddCurrencyValue("U524", tP_80.R[67], true);
                    informationFinanciere.AddCurrencyValue("U526", tP_80.R[68], true);
                    informationFinanciere.AddStringValue("U52A", tP_80.S[33], true);
                    informationFinanciere.AddCurrencyValue("U528", tP_80Client.R[47], true);
                    // TP_801 values follow. U607, U608, U627 and U628 go through AddNumberValue
                    // while the rest are currency.
                    informationFinanciere.AddCurrencyValue("U600", tP_801.R[0], true);
                    informationFinanciere.AddCurrencyValue("U602", tP_801.R[2], true);
                    informationFinanciere.AddCurrencyValue("U603", tP_801.R[3], true);
                    informationFinanciere.AddNumberValue("U607", tP_801.R[7], true);
                    informationFinanciere.AddNumberValue("U608", tP_801.R[8], true);
                    informationFinanciere.AddCurrencyValue("U611", tP_801.R[11], true);
                    informationFinanciere.AddCurrencyValue("U612", tP_801.R[12], true);
                    informationFinanciere.AddCurrencyValue("U620", tP_801.R[13], true);
                    informationFinanciere.AddCurrencyValue("U622", tP_801.R[14], true);
                    informationFinanciere.AddCurrencyValue("U623", tP_801.R[15], true);
                    informationFinanciere.AddNumberValue("U627", tP_801.R[19], true);
                    informationFinanciere.AddNumberValue("U628", tP_801.R[20], true);
                    informationFinanciere.AddCurrencyValue("U630", tP_801.R[22], true);
                    // Both tags carry the value 1 and depend on the same B[0]. Because B[0] cannot
                    // be 1 and 2 at once, only one of these two conditions can hold. Any other
                    // value leaves both conditions false.
                    informationFinanciere.AddNumberValue("U640", 1, tP_801.B[0] == 1);
                    informationFinanciere.AddNumberValue("U641", 1, tP_801.B[0] == 2);
                    // The condition is R[1] of TP_801086 being positive. The same R[1] is written
                    // unconditionally as W950 at the end.
                    informationFinanciere.AddNumberValue("W900", tP_801086.B[0], tP_801086.R[1] > 0);

                    // Up to 13 recipient rows are handled, with tags W901 to W90D. Each direct row
                    // read is guarded by GroupCount > k, so GroupCount 2 attempts only W901 and
                    // W902. Rows from index 13 on are not written here.
                    if(tP_801086RecipientTable.GroupCount > 0)
                    {
                        informationFinanciere.AddStringValue("W901", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[0].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 1)
                    {
                        informationFinanciere.AddStringValue("W902", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[1].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 2)
                    {
                        informationFinanciere.AddStringValue("W903", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[2].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 3)
                    {
                        informationFinanciere.AddStringValue("W904", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[3].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 4)
                    {
                        informationFinanciere.AddStringValue("W905", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[4].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 5)
                    {
                        informationFinanciere.AddStringValue("W906", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[5].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 6)
                    {
                        informationFinanciere.AddStringValue("W907", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[6].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 7)
                    {
                        informationFinanciere.AddStringValue("W908", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[7].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 8)
                    {
                        informationFinanciere.AddStringValue("W909", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[8].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 9)
                    {
                        informationFinanciere.AddStringValue("W90A", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[9].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 10)
                    {
                        informationFinanciere.AddStringValue("W90B", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[10].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 11)
                    {
                        informationFinanciere.AddStringValue("W90C", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[11].S[3]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 12)
                    {
                        informationFinanciere.AddStringValue("W90D", StrUtil.StripSpacesAndHyphens(tP_801086RecipientTable[12].S[3]), true);
                    }

                    // A second pass over the same up to 13 rows sends S[4] through
                    // FormatIdentificationNumber. For example, GroupCount 2 attempts W911 and
                    // W912.
                    if (tP_801086RecipientTable.GroupCount > 0)
                    {
                        informationFinanciere.AddStringValue("W911", FormatIdentificationNumber(tP_801086RecipientTable[0].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 1)
                    {
                        informationFinanciere.AddStringValue("W912", FormatIdentificationNumber(tP_801086RecipientTable[1].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 2)
                    {
                        informationFinanciere.AddStringValue("W913", FormatIdentificationNumber(tP_801086RecipientTable[2].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 3)
                    {
                        informationFinanciere.AddStringValue("W914", FormatIdentificationNumber(tP_801086RecipientTable[3].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 4)
                    {
                        informationFinanciere.AddStringValue("W915", FormatIdentificationNumber(tP_801086RecipientTable[4].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 5)
                    {
                        informationFinanciere.AddStringValue("W916", FormatIdentificationNumber(tP_801086RecipientTable[5].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 6)
                    {
                        informationFinanciere.AddStringValue("W917", FormatIdentificationNumber(tP_801086RecipientTable[6].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 7)
                    {
                        informationFinanciere.AddStringValue("W918", FormatIdentificationNumber(tP_801086RecipientTable[7].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 8)
                    {
                        informationFinanciere.AddStringValue("W919", FormatIdentificationNumber(tP_801086RecipientTable[8].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 9)
                    {
                        informationFinanciere.AddStringValue("W91A", FormatIdentificationNumber(tP_801086RecipientTable[9].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 10)
                    {
                        informationFinanciere.AddStringValue("W91B", FormatIdentificationNumber(tP_801086RecipientTable[10].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 11)
                    {
                        informationFinanciere.AddStringValue("W91C", FormatIdentificationNumber(tP_801086RecipientTable[11].S[4]), true);
                    }
                    if (tP_801086RecipientTable.GroupCount > 12)
                    {
                        informationFinanciere.AddStringValue("W91D", FormatIdentificationNumber(tP_801086RecipientTable[12].S[4]), true);
                    }
                    // The third recipient pass uses the expanding helper with the collection and a
                    // row index, so all 13 rows, W921 to W92D, are called without a GroupCount
                    // guard.
                    informationFinanciere.AddExpandingCurrencyValue("W921", tP_801086RecipientTable, 0, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W922", tP_801086RecipientTable, 1, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W923", tP_801086RecipientTable, 2, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W924", tP_801086RecipientTable, 3, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W925", tP_801086RecipientTable, 4, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W926", tP_801086RecipientTable, 5, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W927", tP_801086RecipientTable, 6, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W928", tP_801086RecipientTable, 7, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W929", tP_801086RecipientTable, 8, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W92A", tP_801086RecipientTable, 9, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W92B", tP_801086RecipientTable, 10, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W92C", tP_801086RecipientTable, 11, 0, true);
                    informationFinanciere.AddExpandingCurrencyValue("W92D", tP_801086RecipientTable, 12, 0, true);
                    // W950 is the last value written for this copy and is passed with true, unlike
                    // W900, which depends on this same R[1].
                    informationFinanciere.AddCurrencyValue("W950", tP_801086.R[1], true);
                }
            }

            // Returns the UG of the last element written, or startIndex when nothing qualified.
            return index;
        }
    }
}
