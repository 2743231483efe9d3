/*
 * Turns one client's data into XML for the TP1 e-file, in two static builders of the partial
 * TP1EFileBuilder. BuildTP80 walks every copy of the TP_80 group set and skips copies that fail
 * its two-value test. For each copy it keeps, it appends a numbered TP_80 element under a shared
 * Donnees_Financieres_Choisies container, which it creates on first use, and returns the last
 * sequence number it used. Each TP_80 element gets header and owner tags plus a nested
 * Informations_financieres block, filled from sibling groups read at the same copy index.
 * BuildTP1F writes Schedule F amounts into an element the caller supplies, with one shared flag
 * passed to every field.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Returns the last sequence number assigned, or startIndex unchanged when no copy is
        /// written; for example, with startIndex 3 and two copies where the first is skipped, the
        /// written copy gets UG 4 and 4 is returned.
        /// </summary>
        private static int BuildTP80(T12012Client t1Client, XElement @return, int startIndex)
        {
            // Counts only the copies that are written, so skipped copies leave no gap in the UG
            // numbers.
            int sequence = startIndex;
            for (int i = 0; i < t1Client.TP_80.CopyCount; i++)
            {
                // Each of these groups is read at the same index i, so row i of every related
                // table is taken to belong to the same TP_80 copy.
                TSingleGroup form = t1Client.TP_80[i];
                TSingleGroup clientForm = t1Client.TP_80Client[i];
                TExpandingGroup owners = t1Client.TP_80Owners[i];
                TExpandingGroup ccaClasses = t1Client.TP_80CCA[i];
                TSingleGroup ccaSummary = t1Client.TP_80CCASummary[i];
                TExpandingGroup partnerExpenses = t1Client.TP_80PartnerExpense[i];
                TSingleGroup form801 = t1Client.TP_801[i];
                TSingleGroup form1086 = t1Client.TP_801086[i];
                TExpandingGroup recipients = t1Client.TP_801086RecipientTable[i];
                TExpandingGroup t2125Owners = t1Client.T2125Owners[i];
                TExpandingGroup autoExpenses = t1Client.TP_80Auto[i];
                // A copy is left out when the first owner row's R[0] is zero or negative, or when
                // form.B[4] is zero or less; either test alone is enough to skip it.
                if (owners[0].R[0] <= decimal.Zero || form.B[4] <= 0)
                {
                    continue;
                }
                // Incremented only after the skip test, so the first written copy gets startIndex
                // + 1.
                sequence++;
                // Looks up the container under @return and adds it only when missing, so every
                // TP_80 element from this loop, and from any earlier call on the same @return,
                // ends up under one container.
                XElement tp80Element = (@return.Element("Donnees_Financieres_Choisies") ?? @return.AddElement(new XElement("Donnees_Financieres_Choisies"))).AddElement(new XElement("TP_80"));
                tp80Element.AddNumberValue("UG", sequence);
                tp80Element.AddStringValue("U4", EFileUtils.FormatTaxShelterNumber(form.S[13]));
                tp80Element.AddNumberValue("U5", GetBusinessType(form.B[0]));
                tp80Element.AddStringValue("U121", form.S[2]);
                // When form.S[1] is empty, falls back to T1.S[1] and T1.S[2] joined by a space;
                // for example "A" and "B" give "A B".
                tp80Element.AddStringValue("U14", string.IsNullOrEmpty(form.S[1]) ? $"{t1Client.T1.S[1]} {t1Client.T1.S[2]}" : form.S[1]);
                // Trim removes the joining space when either half is empty, so "X" and "" give
                // "X", and two empty parts give an empty string.
                tp80Element.AddStringValue("U16", (form.S[3] + " " + form.S[4]).Trim());
                tp80Element.AddStringValue("U18", (form.S[6] + " " + form.S[7]).Trim());
                // Passes 0 and 5 to DelphiSubstring on form.S[5].
                tp80Element.AddStringValue("U181", StrUtil.DelphiSubstring(form.S[5], 0, 5));
                tp80Element.AddStringValue("U19", form.S[7]);
                // Spaces and hyphens are stripped from form.S[8] before it is written.
                tp80Element.AddStringValue("U20", StrUtil.StripSpacesAndHyphens(form.S[8]));
                // The two identifiers go through different formatters, FormatIdentificationNumber
                // and FormatPartnershipIdentificationNumber; keep them paired with the right tag.
                tp80Element.AddStringValue("U22", FormatIdentificationNumber(form.S[10]));
                tp80Element.AddStringValue("U24", FormatPartnershipIdentificationNumber(form.S[11]));
                // form.R[0] and form.R[1] are passed to AddDateValue rather than to a currency or
                // number writer.
                tp80Element.AddDateValue("U28", form.R[0]);
                tp80Element.AddDateValue("U30", form.R[1]);
                // Writes the constant 1 and passes form.B[1] == 1 as the flag beside it, so the
                // value never depends on B[1] itself.
                tp80Element.AddNumberValue("U32", 1m, form.B[1] == 1);
                tp80Element.AddStringValue("U34", form.S[12]);
                tp80Element.AddCurrencyValue("U38", owners[0].R[0]);
                // When owners[0].R[0] is exactly 100, U50 is 1 whatever form.B[5] holds; at 99.5,
                // form.B[5] is written instead.
                tp80Element.AddNumberValue("U50", (owners[0].R[0] == 100m) ? 1 : form.B[5]);
                // Both owner groups go through CheckGroup(6) before rows 1 to 5 are read below;
                // keep these calls ahead of that indexing.
                owners.CheckGroup(6);
                t2125Owners.CheckGroup(6);
                // Whether t2125Owners row 1 has a positive R[0] decides how every U46 and U47 tag
                // below lines up with the owner rows.
                bool hasFirstOwner = t2125Owners[1].R[0] > decimal.Zero;
                // The row 1 string is always passed to U46A, with hasFirstOwner as its flag; when
                // that flag is false, the next line also targets U46A with row 2.
                tp80Element.AddStringValue("U46A", StrUtil.StripSpacesAndHyphens(t2125Owners[1].S[2]), hasFirstOwner);
                // With a first owner, rows 1 to 5 map to U46A to U46E; without one, rows 2 to 5
                // shift down to U46A to U46D, and U46E is not used.
                tp80Element.AddStringValue(hasFirstOwner ? "U46B" : "U46A", StrUtil.StripSpacesAndHyphens(t2125Owners[2].S[2]));
                tp80Element.AddStringValue(hasFirstOwner ? "U46C" : "U46B", StrUtil.StripSpacesAndHyphens(t2125Owners[3].S[2]));
                tp80Element.AddStringValue(hasFirstOwner ? "U46D" : "U46C", StrUtil.StripSpacesAndHyphens(t2125Owners[4].S[2]));
                tp80Element.AddStringValue(hasFirstOwner ? "U46E" : "U46D", StrUtil.StripSpacesAndHyphens(t2125Owners[5].S[2]));
                // Applies the same shift to the owners group that the U46 tags apply to
                // t2125Owners: with a first owner, rows 1 to 5 are read; otherwise rows 2 to 5.
                int ownerStart = hasFirstOwner ? 1 : 2;
                // The even tags U470 to U478 take R[1] of each owner row, and the odd tags U471 to
                // U479 below take R[0] of the same rows.
                tp80Element.AddCurrencyValue("U470", owners[ownerStart].R[1]);
                tp80Element.AddCurrencyValue("U472", owners[ownerStart + 1].R[1]);
                tp80Element.AddCurrencyValue("U474", owners[ownerStart + 2].R[1]);
                tp80Element.AddCurrencyValue("U476", owners[ownerStart + 3].R[1]);
                // Only with a first owner is there a fifth row, ownerStart + 4 = 5; without one,
                // ownerStart + 4 would be row 6, so U478 is left out.
                if (hasFirstOwner)
                {
                    tp80Element.AddCurrencyValue("U478", owners[ownerStart + 4].R[1]);
                }
                tp80Element.AddCurrencyValue("U471", owners[ownerStart].R[0]);
                tp80Element.AddCurrencyValue("U473", owners[ownerStart + 1].R[0]);
                tp80Element.AddCurrencyValue("U475", owners[ownerStart + 2].R[0]);
                tp80Element.AddCurrencyValue("U477", owners[ownerStart + 3].R[0]);
                // Same reason as for U478: the fifth pair exists only when row 1 is used.
                if (hasFirstOwner)
                {
                    tp80Element.AddCurrencyValue("U479", owners[ownerStart + 4].R[0]);
                }
                // All tags from here to the end of the loop go into this nested element, not into
                // tp80Element directly.
                XElement financialInfo = tp80Element.AddElement(new XElement("Informations_financieres"));
                financialInfo.AddCurrencyValue("U65", form.R[77]);
                financialInfo.AddCurrencyValue("U67", form.R[78]);
                financialInfo.AddCurrencyValue("U69", form.R[79]);
                // Most of these tags come from form, but U71 to U75, U240, U25T and the U500 block
                // come from clientForm; the R indexes are not in tag order, so check both the
                // group and the index when remapping.
                financialInfo.AddCurrencyValue("U71", clientForm.R[3]);
                financialInfo.AddCurrencyValue("U73", clientForm.R[4]);
                financialInfo.AddCurrencyValue("U75", clientForm.R[5]);
                financialInfo.AddCurrencyValue("U110", form.R[2]);
                financialInfo.AddCurrencyValue("U113", form.R[51]);
                financialInfo.AddCurrencyValue("U114", form.R[52]);
                financialInfo.AddCurrencyValue("U116", form.R[13]);
                financialInfo.AddCurrencyValue("U122", form.R[16]);
                financialInfo.AddCurrencyValue("U124", form.R[17]);
                financialInfo.AddCurrencyValue("U126", form.R[18]);
                financialInfo.AddCurrencyValue("U128", form.R[19]);
                financialInfo.AddStringValue("U12A", form.S[24]);
                financialInfo.AddCurrencyValue("U132", form.R[21]);
                financialInfo.AddCurrencyValue("U134", form.R[22]);
                financialInfo.AddCurrencyValue("U136", form.R[23]);
                financialInfo.AddCurrencyValue("U138", form.R[24]);
                financialInfo.AddCurrencyValue("U140", form.R[25]);
                financialInfo.AddStringValue("U14A", form.S[25]);
                financialInfo.AddCurrencyValue("U144", form.R[27]);
                financialInfo.AddCurrencyValue("U200", form.R[31]);
                financialInfo.AddCurrencyValue("U202", form.R[32]);
                financialInfo.AddCurrencyValue("U204", form.R[33]);
                financialInfo.AddCurrencyValue("U206", form.R[54]);
                financialInfo.AddCurrencyValue("U208", form.R[55]);
                financialInfo.AddCurrencyValue("U210", form.R[34]);
                financialInfo.AddCurrencyValue("U212", form.R[35]);
                financialInfo.AddCurrencyValue("U214", form.R[36]);
                financialInfo.AddCurrencyValue("U216", form.R[37]);
                financialInfo.AddCurrencyValue("U218", form.R[39]);
                financialInfo.AddCurrencyValue("U220", form.R[40]);
                financialInfo.AddCurrencyValue("U222", form.R[41]);
                financialInfo.AddCurrencyValue("U224", form.R[53]);
                financialInfo.AddCurrencyValue("U226", form.R[50]);
                financialInfo.AddCurrencyValue("U228", form.R[42]);
                financialInfo.AddCurrencyValue("U230", form.R[46]);
                financialInfo.AddCurrencyValue("U232", form.R[43]);
                financialInfo.AddCurrencyValue("U234", form.R[44]);
                financialInfo.AddCurrencyValue("U236", form.R[45]);
                financialInfo.AddCurrencyValue("U238", form.R[47]);
                financialInfo.AddCurrencyValue("U240", clientForm.R[11]);
                financialInfo.AddCurrencyValue("U242", form.R[49]);
                financialInfo.AddCurrencyValue("U244", form.R[60]);
                financialInfo.AddCurrencyValue("U246", form.R[61]);
                financialInfo.AddStringValue("U24A", form.S[26]);
                financialInfo.AddCurrencyValue("U25T", clientForm[13]);
                // These two come from the first owner row, R[1] and R[2], rather than from form.
                financialInfo.AddCurrencyValue("U252", owners[0].R[1]);
                financialInfo.AddCurrencyValue("U253", owners[0].R[2]);
                // Only the first auto expense row is read, and only when the group has at least
                // one row; with no rows, none of these tags are written.
                if (autoExpenses.GroupCount > 0)
                {
                    // U298 and U300 go through AddNumberValue while the rest of this block uses
                    // AddCurrencyValue.
                    financialInfo.AddNumberValue("U298", autoExpenses[0].R[2]);
                    financialInfo.AddNumberValue("U300", autoExpenses[0].R[3]);
                    financialInfo.AddCurrencyValue("U302", autoExpenses[0].R[5]);
                    financialInfo.AddCurrencyValue("U29C", autoExpenses[0].R[7]);
                    financialInfo.AddCurrencyValue("U303", autoExpenses[0].R[8]);
                    financialInfo.AddCurrencyValue("U304", autoExpenses[0].R[9]);
                    financialInfo.AddCurrencyValue("U305", autoExpenses[0].R[10]);
                    financialInfo.AddCurrencyValue("U314", autoExpenses[0].R[19]);
                    financialInfo.AddCurrencyValue("U315", autoExpenses[0].R[12]);
                    financialInfo.AddCurrencyValue("U317", autoExpenses[0].R[14]);
                    financialInfo.AddCurrencyValue("U31K", autoExpenses[0].R[22]);
                    financialInfo.AddCurrencyValue("U31L", autoExpenses[0].R[23]);
                    financialInfo.AddCurrencyValue("U318", autoExpenses[0].R[17]);
                    financialInfo.AddCurrencyValue("U319", autoExpenses[0].R[18]);
                }
                // Handles up to nine CCA class rows, 0 to 8, each with the same block:
                // AddClassValue on column 11, currency columns 2, 3 and 4, then R[9]; the whole
                // block is skipped when there are no rows, and rows past 8 are never written.
                if (ccaClasses.GroupCount > 0)
                {
                    // Class rows are passed to the Expanding and Class helpers by row index
                    // without a count check; only the direct ccaClasses[k] reads below are
                    // guarded.
                    financialInfo.AddClassValue("U401", ccaClasses, 0, 11);
                    financialInfo.AddExpandingCurrencyValue("U402", ccaClasses, 0, 2);
                    financialInfo.AddExpandingCurrencyValue("U403", ccaClasses, 0, 3);
                    financialInfo.AddExpandingCurrencyValue("U404", ccaClasses, 0, 4);
                    if (ccaClasses.GroupCount > 0)
                    {
                        // R[9] is read directly, so it needs the row count check, and its flag is
                        // true only when GetTP80ClassConditon holds for that row and R[9] is
                        // positive.
                        financialInfo.AddCurrencyValue("U409", ccaClasses[0].R[9], GetTP80ClassConditon(ccaClasses, 0) && ccaClasses[0].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U411", ccaClasses, 1, 11);
                    financialInfo.AddExpandingCurrencyValue("U412", ccaClasses, 1, 2);
                    financialInfo.AddExpandingCurrencyValue("U413", ccaClasses, 1, 3);
                    financialInfo.AddExpandingCurrencyValue("U414", ccaClasses, 1, 4);
                    if (ccaClasses.GroupCount > 1)
                    {
                        financialInfo.AddCurrencyValue("U419", ccaClasses[1].R[9], GetTP80ClassConditon(ccaClasses, 1) && ccaClasses[1].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U421", ccaClasses, 2, 11);
                    financialInfo.AddExpandingCurrencyValue("U422", ccaClasses, 2, 2);
                    financialInfo.AddExpandingCurrencyValue("U423", ccaClasses, 2, 3);
                    financialInfo.AddExpandingCurrencyValue("U424", ccaClasses, 2, 4);
                    if (ccaClasses.GroupCount > 2)
                    {
                        financialInfo.AddCurrencyValue("U429", ccaClasses[2].R[9], GetTP80ClassConditon(ccaClasses, 2) && ccaClasses[2].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U431", ccaClasses, 3, 11);
                    financialInfo.AddExpandingCurrencyValue("U432", ccaClasses, 3, 2);
                    financialInfo.AddExpandingCurrencyValue("U433", ccaClasses, 3, 3);
                    financialInfo.AddExpandingCurrencyValue("U434", ccaClasses, 3, 4);
                    if (ccaClasses.GroupCount > 3)
                    {
                        financialInfo.AddCurrencyValue("U439", ccaClasses[3].R[9], GetTP80ClassConditon(ccaClasses, 3) && ccaClasses[3].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U441", ccaClasses, 4, 11);
                    financialInfo.AddExpandingCurrencyValue("U442", ccaClasses, 4, 2);
                    financialInfo.AddExpandingCurrencyValue("U443", ccaClasses, 4, 3);
                    financialInfo.AddExpandingCurrencyValue("U444", ccaClasses, 4, 4);
                    if (ccaClasses.GroupCount > 4)
                    {
                        financialInfo.AddCurrencyValue("U449", ccaClasses[4].R[9], GetTP80ClassConditon(ccaClasses, 4) && ccaClasses[4].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U451", ccaClasses, 5, 11);
                    financialInfo.AddExpandingCurrencyValue("U452", ccaClasses, 5, 2);
                    financialInfo.AddExpandingCurrencyValue("U453", ccaClasses, 5, 3);
                    financialInfo.AddExpandingCurrencyValue("U454", ccaClasses, 5, 4);
                    if (ccaClasses.GroupCount > 5)
                    {
                        financialInfo.AddCurrencyValue("U459", ccaClasses[5].R[9], GetTP80ClassConditon(ccaClasses, 5) && ccaClasses[5].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U461", ccaClasses, 6, 11);
                    financialInfo.AddExpandingCurrencyValue("U462", ccaClasses, 6, 2);
                    financialInfo.AddExpandingCurrencyValue("U463", ccaClasses, 6, 3);
                    financialInfo.AddExpandingCurrencyValue("U464", ccaClasses, 6, 4);
                    if (ccaClasses.GroupCount > 6)
                    {
                        financialInfo.AddCurrencyValue("U469", ccaClasses[6].R[9], GetTP80ClassConditon(ccaClasses, 6) && ccaClasses[6].R[9] > decimal.Zero);
                    }
                    // Rows 7 and 8 switch from the numeric U4x1 to U4x9 pattern to letter tags:
                    // U40A, U40C, U40E, U40G and U40I for row 7, and the B, D, F, H and J tags for
                    // row 8.
                    financialInfo.AddClassValue("U40A", ccaClasses, 7, 11);
                    financialInfo.AddExpandingCurrencyValue("U40C", ccaClasses, 7, 2);
                    financialInfo.AddExpandingCurrencyValue("U40E", ccaClasses, 7, 3);
                    financialInfo.AddExpandingCurrencyValue("U40G", ccaClasses, 7, 4);
                    if (ccaClasses.GroupCount > 7)
                    {
                        financialInfo.AddCurrencyValue("U40I", ccaClasses[7].R[9], GetTP80ClassConditon(ccaClasses, 7) && ccaClasses[7].R[9] > decimal.Zero);
                    }
                    financialInfo.AddClassValue("U40B", ccaClasses, 8, 11);
                    financialInfo.AddExpandingCurrencyValue("U40D", ccaClasses, 8, 2);
                    financialInfo.AddExpandingCurrencyValue("U40F", ccaClasses, 8, 3);
                    financialInfo.AddExpandingCurrencyValue("U40H", ccaClasses, 8, 4);
                    if (ccaClasses.GroupCount > 8)
                    {
                        financialInfo.AddCurrencyValue("U40J", ccaClasses[8].R[9], GetTP80ClassConditon(ccaClasses, 8) && ccaClasses[8].R[9] > decimal.Zero);
                    }
                }
                // Written whatever the number of CCA rows, since these come from the summary
                // group.
                financialInfo.AddCurrencyValue("U457", ccaSummary.R[10]);
                financialInfo.AddCurrencyValue("U458", ccaSummary.R[11]);
                // Four partner expense rows: column 0 goes to both the U48A to U48D string tags
                // and the U485 to U488 currency tags for rows 0 to 3.
                financialInfo.AddExpandingStringValue("U48A", partnerExpenses, 0, 0);
                financialInfo.AddExpandingStringValue("U48B", partnerExpenses, 1, 0);
                financialInfo.AddExpandingStringValue("U48C", partnerExpenses, 2, 0);
                financialInfo.AddExpandingStringValue("U48D", partnerExpenses, 3, 0);
                financialInfo.AddExpandingCurrencyValue("U485", partnerExpenses, 0, 0);
                financialInfo.AddExpandingCurrencyValue("U486", partnerExpenses, 1, 0);
                financialInfo.AddExpandingCurrencyValue("U487", partnerExpenses, 2, 0);
                financialInfo.AddExpandingCurrencyValue("U488", partnerExpenses, 3, 0);
                // Another clientForm run; U51A uses clientForm.S[4] and U517 uses clientForm.B[0],
                // while U524, U526 and U52A go back to form.
                financialInfo.AddCurrencyValue("U500", clientForm.R[30]);
                financialInfo.AddCurrencyValue("U501", clientForm.R[31]);
                financialInfo.AddCurrencyValue("U505", clientForm.R[35]);
                financialInfo.AddCurrencyValue("U506", clientForm.R[36]);
                financialInfo.AddCurrencyValue("U508", clientForm.R[37]);
                financialInfo.AddCurrencyValue("U510", clientForm.R[38]);
                financialInfo.AddCurrencyValue("U512", clientForm.R[39]);
                financialInfo.AddStringValue("U51A", clientForm.S[4]);
                financialInfo.AddCurrencyValue("U516", clientForm.R[41]);
                financialInfo.AddNumberValue("U517", clientForm.B[0]);
                financialInfo.AddCurrencyValue("U522", clientForm.R[45]);
                financialInfo.AddCurrencyValue("U524", form.R[67]);
                financialInfo.AddCurrencyValue("U526", form.R[68]);
                financialInfo.AddStringValue("U52A", form.S[33]);
                financialInfo.AddCurrencyValue("U528", clientForm.R[47]);
                // Values from form801; U607, U608, U627 and U628 go through AddNumberValue, not
                // AddCurrencyValue.
                financialInfo.AddCurrencyValue("U600", form801.R[0]);
                financialInfo.AddCurrencyValue("U602", form801.R[2]);
                financialInfo.AddCurrencyValue("U603", form801.R[3]);
                financialInfo.AddNumberValue("U607", form801.R[7]);
                financialInfo.AddNumberValue("U608", form801.R[8]);
                financialInfo.AddCurrencyValue("U611", form801.R[11]);
                financialInfo.AddCurrencyValue("U612", form801.R[12]);
                financialInfo.AddCurrencyValue("U620", form801.R[13]);
                financialInfo.AddCurrencyValue("U622", form801.R[14]);
                financialInfo.AddCurrencyValue("U623", form801.R[15]);
                financialInfo.AddNumberValue("U627", form801.R[19]);
                financialInfo.AddNumberValue("U628", form801.R[20]);
                financialInfo.AddCurrencyValue("U630", form801.R[22]);
                // U640 and U641 share the constant 1, with flags from form801.B[0] equal to 1 or
                // 2; at most one flag is true, and any other B[0] value leaves both false.
                financialInfo.AddNumberValue("U640", 1m, form801.B[0] == 1);
                financialInfo.AddNumberValue("U641", 1m, form801.B[0] == 2);
                // W900 takes its value from form1086.B[0], but its flag comes from form1086.R[1]
                // being positive, which is the same amount written to W950 at the end of this
                // block.
                financialInfo.AddNumberValue("W900", form1086.B[0], form1086.R[1] > decimal.Zero);
                // Up to thirteen recipient rows, 0 to 12: the stripped S[3] goes to W90x and the
                // formatted S[4] goes to W91x, guarded by the row count because they index rows
                // directly; the W92x amount goes through the Expanding helper without a guard.
                if (recipients.GroupCount > 0)
                {
                    financialInfo.AddStringValue("W901", StrUtil.StripSpacesAndHyphens(recipients[0].S[3]));
                    financialInfo.AddStringValue("W911", FormatIdentificationNumber(recipients[0].S[4]));
                }
                // Amount column 0 of recipient row 0; the same pattern repeats for each row below.
                financialInfo.AddExpandingCurrencyValue("W921", recipients, 0, 0);
                if (recipients.GroupCount > 1)
                {
                    financialInfo.AddStringValue("W902", StrUtil.StripSpacesAndHyphens(recipients[1].S[3]));
                    financialInfo.AddStringValue("W912", FormatIdentificationNumber(recipients[1].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W922", recipients, 1, 0);
                if (recipients.GroupCount > 2)
                {
                    financialInfo.AddStringValue("W903", StrUtil.StripSpacesAndHyphens(recipients[2].S[3]));
                    financialInfo.AddStringValue("W913", FormatIdentificationNumber(recipients[2].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W923", recipients, 2, 0);
                if (recipients.GroupCount > 3)
                {
                    financialInfo.AddStringValue("W904", StrUtil.StripSpacesAndHyphens(recipients[3].S[3]));
                    financialInfo.AddStringValue("W914", FormatIdentificationNumber(recipients[3].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W924", recipients, 3, 0);
                if (recipients.GroupCount > 4)
                {
                    financialInfo.AddStringValue("W905", StrUtil.StripSpacesAndHyphens(recipients[4].S[3]));
                    financialInfo.AddStringValue("W915", FormatIdentificationNumber(recipients[4].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W925", recipients, 4, 0);
                if (recipients.GroupCount > 5)
                {
                    financialInfo.AddStringValue("W906", StrUtil.StripSpacesAndHyphens(recipients[5].S[3]));
                    financialInfo.AddStringValue("W916", FormatIdentificationNumber(recipients[5].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W926", recipients, 5, 0);
                if (recipients.GroupCount > 6)
                {
                    financialInfo.AddStringValue("W907", StrUtil.StripSpacesAndHyphens(recipients[6].S[3]));
                    financialInfo.AddStringValue("W917", FormatIdentificationNumber(recipients[6].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W927", recipients, 6, 0);
                if (recipients.GroupCount > 7)
                {
                    financialInfo.AddStringValue("W908", StrUtil.StripSpacesAndHyphens(recipients[7].S[3]));
                    financialInfo.AddStringValue("W918", FormatIdentificationNumber(recipients[7].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W928", recipients, 7, 0);
                if (recipients.GroupCount > 8)
                {
                    financialInfo.AddStringValue("W909", StrUtil.StripSpacesAndHyphens(recipients[8].S[3]));
                    financialInfo.AddStringValue("W919", FormatIdentificationNumber(recipients[8].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W929", recipients, 8, 0);
                // From row 9 the suffix changes from a digit to a letter: rows 9 to 12 use A to D
                // in W90x, W91x and W92x.
                if (recipients.GroupCount > 9)
                {
                    financialInfo.AddStringValue("W90A", StrUtil.StripSpacesAndHyphens(recipients[9].S[3]));
                    financialInfo.AddStringValue("W91A", FormatIdentificationNumber(recipients[9].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W92A", recipients, 9, 0);
                if (recipients.GroupCount > 10)
                {
                    financialInfo.AddStringValue("W90B", StrUtil.StripSpacesAndHyphens(recipients[10].S[3]));
                    financialInfo.AddStringValue("W91B", FormatIdentificationNumber(recipients[10].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W92B", recipients, 10, 0);
                if (recipients.GroupCount > 11)
                {
                    financialInfo.AddStringValue("W90C", StrUtil.StripSpacesAndHyphens(recipients[11].S[3]));
                    financialInfo.AddStringValue("W91C", FormatIdentificationNumber(recipients[11].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W92C", recipients, 11, 0);
                if (recipients.GroupCount > 12)
                {
                    financialInfo.AddStringValue("W90D", StrUtil.StripSpacesAndHyphens(recipients[12].S[3]));
                    financialInfo.AddStringValue("W91D", FormatIdentificationNumber(recipients[12].S[4]));
                }
                financialInfo.AddExpandingCurrencyValue("W92D", recipients, 12, 0);
                // Written for every kept copy, with no flag, unlike W900, which depends on this
                // same value being positive.
                financialInfo.AddCurrencyValue("W950", form1086.R[1]);
            }
            // The caller gets the last number assigned, not a count of copies written.
            return sequence;
        }

        /// <summary>
        /// Writes twenty Schedule F amounts into the caller's tp1F element; it creates no container
        /// and returns nothing.
        /// </summary>
        private static void BuildTP1F(T12012Client t1Client, XElement tp1F)
        {
            // One flag, form.B[0] greater than zero, goes with every field, so all twenty are
            // passed the same flag.
            bool show = t1Client.TP1ScheduleF.B[0] > 0;
            
            // Tags do not follow R index order: F30 reads R[48], F31 reads R[72] and F33 reads
            // R[49], so check each index when adding or moving a field.
            tp1F.AddCurrencyValue("F18", t1Client.TP1ScheduleF.R[4], show);
            tp1F.AddCurrencyValue("F20", t1Client.TP1ScheduleF.R[5], show);
            tp1F.AddCurrencyValue("F26", t1Client.TP1ScheduleF.R[9], show);
            tp1F.AddCurrencyValue("F30", t1Client.TP1ScheduleF.R[48], show);
            tp1F.AddCurrencyValue("F31", t1Client.TP1ScheduleF.R[72], show);
            tp1F.AddCurrencyValue("F33", t1Client.TP1ScheduleF.R[49], show);
            tp1F.AddCurrencyValue("F36", t1Client.TP1ScheduleF.R[15], show);
            tp1F.AddCurrencyValue("F41", t1Client.TP1ScheduleF.R[50], show);
            tp1F.AddCurrencyValue("F42", t1Client.TP1ScheduleF.R[71], show);
            tp1F.AddCurrencyValue("F44", t1Client.TP1ScheduleF.R[36], show);
            tp1F.AddCurrencyValue("F45", t1Client.TP1ScheduleF.R[51], show);
            tp1F.AddCurrencyValue("F60", t1Client.TP1ScheduleF.R[55], show);
            tp1F.AddCurrencyValue("F62", t1Client.TP1ScheduleF.R[56], show);
            tp1F.AddCurrencyValue("F70", t1Client.TP1ScheduleF.R[58], show);
            tp1F.AddCurrencyValue("F76", t1Client.TP1ScheduleF.R[59], show);
            tp1F.AddCurrencyValue("F80", t1Client.TP1ScheduleF.R[62], show);
            tp1F.AddCurrencyValue("F82", t1Client.TP1ScheduleF.R[45], show);
            // The four-digit tags F761, F801 and F821 come last here, after the two-digit F82.
            tp1F.AddCurrencyValue("F761", t1Client.TP1ScheduleF.R[64], show);
            tp1F.AddCurrencyValue("F801", t1Client.TP1ScheduleF.R[67], show);
            tp1F.AddCurrencyValue("F821", t1Client.TP1ScheduleF.R[68], show);
        }
    }
}
