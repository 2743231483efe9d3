/*
 * Copies identity, preparer and amount values from a return's T1, T1Info, T1Calc, Schedule1 and
 * capital-gains data into the client's electronic-filing and companion form groups, and derives a
 * few totals on those forms. The single static entry point fills the forms in a fixed sequence,
 * and later steps read values written by earlier ones: RC72 reads RC71 after CalculateRC71 runs,
 * and property tables are summed before blank lines are appended. The spouse argument is optional.
 * When it is present, the spouse's capital-gains rows are mirrored onto the client's T1161 and
 * T1243 property tables, but only while client.T1Info[6] is above zero.
 */
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Collection;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Util;
using System;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.FormSet;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using ProFileTL.Module;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Writes only into the client's groups. The spouse is read only for its CapGainsTable and
        /// may be null, in which case only the client's own capital-gains rows feed the property
        /// tables.
        /// </summary>
        public static void CalcEFILEForms(T12012Client client, T12012Client spouse)
        {
            // Calc T1 fields needed by various EFILE and TP forms

            StructUtil.Assign2Strings(client.T1DD, 1, client.T183, 1, client.T1.S[1], client.T1.SF[1]);
            // Each Assign2Strings call writes one T1 string, with its SF flags, into both a T1DD
            // slot and a T183 slot, and the two indexes need not match: T1 string 4 goes to T1DD 4
            // and to T183 15.
            StructUtil.Assign2Strings(client.T1DD, 2, client.T183, 2, client.T1.S[2], client.T1.SF[2]);
            StructUtil.Assign2Strings(client.T1DD, 4, client.T183, 15, client.T1.S[4], client.T1.SF[4]);

            // These are trimmed copies, so leading or trailing blanks in T1 strings 14 and 15
            // reach neither T1DD (slots 10 and 37) nor T183 (slots 16 and 17).
            client.T1DD.S[10] = client.T1.S[14].Trim();
            client.T1DD.S[37] = client.T1.S[15].Trim();

            client.T183.S[16] = client.T1.S[14].Trim();
            client.T183.S[17] = client.T1.S[15].Trim();

            StructUtil.Assign2Strings(client.T1DD, 5, client.T183, 18, client.T1.S[5], client.T1.SF[5]);
            StructUtil.Assign2Strings(client.T1DD, 6, client.T183, 19, client.T1.S[6], client.T1.SF[6]);
            StructUtil.Assign2Strings(client.T1DD, 7, client.T183, 20, client.T1.S[7], client.T1.SF[7]);

            // Copied untrimmed, unlike T1 strings 14 and 15 above.
            client.T1DD.S[8] = client.T1.S[10];

            // EFILE Form Assigns
            StructUtil.Assign2Bytes(client.T183, 3, client.T1132, 1, Convert.ToByte(client.T1Info.B[4] % 3));

            // Share Fields
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 15),
                StructUtil.ValueRef(client.T1, 35),
                StructUtil.ValueRef(client.T183, 6));
            // Unlike the Assign calls, ShareStrings receives value references to slots in several
            // groups as one set (here T1DD 16, T1 36 and T183 7), not a value read at this moment.
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 16),
                StructUtil.ValueRef(client.T1, 36),
                StructUtil.ValueRef(client.T183, 7));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 17),
                StructUtil.ValueRef(client.T1, 37),
                StructUtil.ValueRef(client.T183, 8));
            // From here the string sets pair only T1DD with T183; T1 takes no part.
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 25),
                StructUtil.ValueRef(client.T183, 9));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, TPF1YStringLengthMax),
                StructUtil.ValueRef(client.T183, 10));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 27),
                StructUtil.ValueRef(client.T183, 11));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 38),
                StructUtil.ValueRef(client.T183, 21));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 39),
                StructUtil.ValueRef(client.T183, 22));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 40),
                StructUtil.ValueRef(client.T183, 23));

            // Share2Bytes takes the two groups and indexes directly instead of ValueRef pairs.
            StructUtil.Share2Bytes(client.T1DD, 2,
                client.T183, 1);

            // The byte sets have three members: T1DD 3, T183 2 and T1 31 here, then T1DD 5, T183 5
            // and T1 32 next.
            StructUtil.ShareBytes(StructUtil.ValueRef(client.T1DD, 3),
                StructUtil.ValueRef(client.T183, 2),
                StructUtil.ValueRef(client.T1, 31));
            StructUtil.ShareBytes(StructUtil.ValueRef(client.T1DD, 5),
                StructUtil.ValueRef(client.T183, 5),
                StructUtil.ValueRef(client.T1, 32));

            // Real slots use the group indexer while strings go through .S, so T183[3] (from
            // Schedule1[120]) and T183.S[3] (from T1Info.S[1]) are different fields.
            client.T1DD.S[36] = client.T1Info.S[11];
            client.T1DD[0] = client.T1Info[7];
            client.T183.S[3] = client.T1Info.S[1];
            client.T183[1] = client.T1[51];
            client.T183[2] = client.T1[133];
            client.T183[3] = client.Schedule1[120];
            client.T183[4] = client.T1[350];
            client.T183[5] = client.T1[351];
            // T1Info[7] is written to both T183[6] and T183[7], as well as to T1DD[0] above and to
            // a real slot on many forms below.
            client.T183[6] = client.T1Info[7];
            client.T183[7] = client.T1Info[7];
            // The firm name is preferred. The preparer's own name is used only when PreparerFirm
            // is null or empty, and that name may itself be empty.
            if (!string.IsNullOrEmpty(client.PreparerFirm))
                client.T183.S[12] = client.PreparerFirm;
            else
                client.T183.S[12] = client.PreparerName;

            client.T183.S[13] = client.PreparerEfileNumber;
            // The current change mode is saved so that the finally block restores it even if
            // building the control number throws.
            FieldFlags changeMode = ((TPrimativeGroup)client.T183).ChangeMode;
            try
            {
                ((TPrimativeGroup)client.T183).SetChangeMode(0, (FieldFlags)64);
                string pi = client.ClientInfoItem(105).AsString;
                string cdc = "";
                // An existing DocumentControlNumber wins. A new one is created with
                // CreateDCN(false) only when EFILEOptions exists and the preparer has an e-file
                // number; otherwise cdc stays empty.
                if (!string.IsNullOrEmpty(client.DocumentControlNumber))
                {
                    cdc = client.DocumentControlNumber;
                }
                else if (client.GPFormSet.EFILEOptions != null && !string.IsNullOrEmpty(client.PreparerEfileNumber))
                {
                    cdc = client.CreateDCN(false);
                }
                // For example, pi "A1" with cdc "987" gives "A1 - 987". With cdc empty the field
                // gets pi alone, which may also be empty.
                if (!string.IsNullOrEmpty(cdc) && !string.IsNullOrEmpty(pi))
                    client.T183.S[14] = string.Format("{0} - {1}", pi, cdc);
                else if (!string.IsNullOrEmpty(cdc))
                    client.T183.S[14] = cdc;
                else
                    client.T183.S[14] = pi;
            }
            finally
            {
                ((TPrimativeGroup)client.T183).SetChangeMode(0, changeMode);
            }
            client.T1132[0] = TaxConstants.TaxYear;
            client.T1132.S[1] = client.T1Info.S[3];
            client.T1132.S[2] = client.T1Info.S[1];
            client.T1132.S[3] = client.T1Info.S[4];
            client.T1132.S[13] = client.T1Info.S[11];
            client.T1132[2] = client.T1Info[7];
            // First and last name are both split out of the single PreparerName string.
            client.T1132.S[5] = StrUtil.ExtractFirstName(client.PreparerName);
            client.T1132.S[6] = StrUtil.ExtractLastName(client.PreparerName);
            client.T1132.S[7] = client.PreparerFirm;
            client.T1132.S[8] = client.T1Info.S[53];
            client.T1132.S[10] = client.PreparerCity;
            client.T1132.S[11] = client.PreparerProvince;
            client.T1132.S[12] = client.PreparerPostalCode;
            client.T1132.S[14] = client.PreparerPOBox;
            client.T1132.S[15] = client.T1Info.S[104];
            client.T1132.S[16] = client.T1Info.S[18];

            // b is the index of every loop below and also receives the found position from
            // institutionList.Find by ref, so no step may rely on its value carrying over.
            int b;

            client.T1135.S[1] = client.T1Info.S[3];
            client.T1135.S[2] = client.T1Info.S[4];
            client.T1135.S[3] = client.T1Info.S[1];
            client.T1135.S[5] = client.T1Calc.S[8];
            client.T1135.S[6] = client.T1Info.S[8];
            client.T1135.S[7] = client.T1Info.S[9];
            client.T1135.S[8] = client.T1Info.S[10];
            client.T1135[1] = TaxConstants.TaxYear;
            client.T1135.S[10] = client.T1Calc.S[0];
            client.T1135.S[11] = client.T1Info.S[11];
            client.T1135[6] = client.T1Info[7];
            // Copies T1 strings 41–44 into T1135 strings 12–15. The preparer address lines written
            // next replace 13 and 14, so this loop has to come first or those address lines would
            // be lost.
            for (b = 0; b <= 3; b++)
                client.T1135.S[12 + b] = client.T1.S[41 + b];
            client.T1135.S[13] = client.PreparerAddress;
            // Builds text shaped like "City, PR CODE" from the preparer's city, province and
            // postal code, then passes it through StrUtil.StrNormalize.
            client.T1135.S[14] = StrUtil.StrNormalize(client.PreparerCity + ", " + client.PreparerProvince + " " + client.PreparerPostalCode);

            client.T1141.S[1] = client.T1Info.S[3];
            client.T1141.S[2] = client.T1Info.S[4];
            client.T1141.S[3] = client.T1Info.S[1];
            client.T1141.S[5] = client.T1Calc.S[8];
            client.T1141.S[6] = client.T1Info.S[8];
            client.T1141.S[7] = client.T1Info.S[9];
            client.T1141.S[8] = client.T1Info.S[10];
            // Totals are taken before the AddBlankLine calls below, so appended blank rows are
            // never part of a sum. The summed column is 1 for transfers and distributions and 0
            // for the other two tables.
            client.T1141[6] = client.T1141Transfers.SumSlips(1);
            client.T1141[7] = client.T1141Distributions.SumSlips(1);
            client.T1141[8] = client.T1141NonArmsLength.SumSlips(0);
            client.T1141[9] = client.T1141Indebtedness.SumSlips(0);
            // Every T1141 table gets a blank line, each with its own set of three int arrays.
            client.T1141Trustees.AddBlankLine(new int[0], new int[] { 0, 1, 2 }, new int[0]);
            client.T1141Governing.AddBlankLine(new int[0], new int[] { 0, 1 }, new int[0]);
            client.T1141Settlors.AddBlankLine(new int[0], new int[] { 0, 1 }, new int[0]);
            client.T1141Beneficiaries.AddBlankLine(new int[0], new int[] { 0, 1 }, new int[0]);
            client.T1141Transfers.AddBlankLine(new int[] { 0, 1 }, new int[] { 0, 1 }, new int[0]);
            client.T1141Distributions.AddBlankLine(new int[] { 0, 1 }, new int[] { 0, 1 }, new int[0]);
            client.T1141NonArmsLength.AddBlankLine(new int[] { 0 }, new int[] { 0, 1 }, new int[0]);
            client.T1141Indebtedness.AddBlankLine(new int[] { 0 }, new int[] { 0, 1 }, new int[0]);
            client.T1141.S[20] = client.T1Calc.S[0];
            client.T1141.S[21] = client.T1Info.S[11];
            client.T1141[10] = client.T1Info[7];
            // Same pattern as T1135: strings 22–25 come from T1 41–44, then 23 and 24 are replaced
            // by the preparer address lines.
            for (b = 0; b <= 3; b++)
                client.T1141.S[22 + b] = client.T1.S[41 + b];
            client.T1141.S[23] = client.PreparerAddress;
            client.T1141.S[24] = StrUtil.StrNormalize(client.PreparerCity + ", " + client.PreparerProvince + " " + client.PreparerPostalCode);

            client.T1142.S[1] = client.T1Info.S[3];
            client.T1142.S[2] = client.T1Info.S[4];
            client.T1142.S[3] = client.T1Info.S[1];
            client.T1142.S[5] = client.T1Calc.S[8];
            client.T1142.S[6] = client.T1Info.S[8];
            client.T1142.S[7] = client.T1Info.S[9];
            client.T1142.S[8] = client.T1Info.S[10];
            client.T1142[1] = TaxConstants.TaxYear;
            // T1142 takes two column sums from distributions and three from indebtedness, again
            // before the blank lines are appended.
            client.T1142[5] = client.T1142Distributions.SumSlips(0);
            client.T1142[6] = client.T1142Distributions.SumSlips(1);
            client.T1142[10] = client.T1142Indebtedness.SumSlips(1);
            client.T1142[11] = client.T1142Indebtedness.SumSlips(2);
            client.T1142[12] = client.T1142Indebtedness.SumSlips(3);
            client.T1142Trustees.AddBlankLine(new int[0], new int[] { 0, 1 }, new int[0]);
            client.T1142Distributions.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 }, new int[0]);
            client.T1142Indebtedness.AddBlankLine(new int[] { 0, 1, 2, 3, 4 }, new int[0], new int[0]);
            client.T1142.S[11] = client.T1Calc.S[0];
            client.T1142.S[12] = client.T1Info.S[11];
            client.T1142[14] = client.T1Info[7];
            // Only T1 strings 41 and 44 are copied here, to 13 and 16; 14 and 15 take the preparer
            // address lines.
            client.T1142.S[13] = client.T1.S[41];
            client.T1142.S[16] = client.T1.S[44];
            client.T1142.S[14] = client.PreparerAddress;
            client.T1142.S[15] = StrUtil.StrNormalize(client.PreparerCity + ", " + client.PreparerProvince + " " + client.PreparerPostalCode);

            client.T1153.S[1] = client.PreparerFirm;
            client.T1153.S[2] = client.PreparerAddress;
            client.T1153.S[3] = client.DiscounterRegistrationNumber;
            client.T1153.S[4] = client.PreparerCity;
            client.T1153.S[5] = client.PreparerProvince;
            client.T1153.S[6] = client.PreparerPostalCode;
            client.T1153.S[14] = client.PreparerEfileNumber;
            // The client name joins T1 strings 1 and 2 with a space, and only the second part is
            // trimmed.
            client.T1153.S[7] = client.T1.S[1] + " " + client.T1.S[2].Trim();
            client.T1153.S[8] = client.T1.S[10];
            client.T1153.S[9] = client.T1Calc.S[8];
            client.T1153[0] = client.T1[5];
            client.T1153.S[11] = client.T1Info.S[8];
            client.T1153.S[12] = client.T1Info.S[9];
            client.T1153.AssignS(13, client.T1Info, 10);
            client.T1153[1] = TaxConstants.TaxYear;
            // The tax year goes into both real slots 1 and 2.
            client.T1153[2] = TaxConstants.TaxYear;
            client.T1153[3] = client.T1Info[7];

            // Each copy of the T1157 and T1158 multi-forms is completed by
            // CalcEFILEForms_CompleteT115X for this client. CopyCount is read again on every pass.
            for (b = 0; b < ((TMultiForm)client.T1157).CopyCount; b++)
                CalcEFILEForms_CompleteT115X(client, client.T1157[b]);
            for (b = 0; b < ((TMultiForm)client.T1158).CopyCount; b++)
                CalcEFILEForms_CompleteT115X(client, client.T1158[b]);

            // The name is built as T1Info S[4], then a comma, then S[3], and normalized.
            client.T1161.S[1] = StrUtil.StrNormalize(client.T1Info.S[4] + ", " + client.T1Info.S[3]);
            client.T1161.S[2] = client.T1Info.S[1];
            client.T1161.S[3] = client.T1Calc.S[4];
            client.T1161[1] = client.T1Info[6];

            TSingleGroup capGain;
            TSingleGroup propertyRow;
            // Keeps T1161PropertyListTable in step with the client's capital-gains rows. A row
            // whose B[2] is 1 gets a linked property row, created with LinkToNonEditDualTable if
            // none exists, and its description, type byte and two amounts are refreshed. Any other
            // row drops an existing link.
            for (b = 0; b < client.CapGainsTable.GroupCount; b++)
            {
                capGain = client.CapGainsTable[b];
                propertyRow = ((TPrimativeGroup)capGain).FindLinkSingle(client.T1161PropertyListTable);
                if (capGain.B[2] == 1)
                {
                    if (propertyRow == null)
                        propertyRow = LinkToNonEditDualTable(capGain, client.T1161PropertyListTable, (FieldFlags)4);
                    propertyRow.S[0] = capGain.S[0];
                    propertyRow.B[1] = capGain.B[1];
                    // Amounts are scaled by capGain[1] over 100 and then passed to CDollar; for
                    // example, capGain[2] of 10000 with capGain[1] of 60 gives 10000 × 60 / 100 =
                    // 6000.
                    propertyRow[0] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[2], capGain[1], 100m));
                    propertyRow[1] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[8], capGain[1], 100m));
                }
                else if (propertyRow != null)
                {
                    ((TPrimativeGroup)capGain).RemoveLink(propertyRow);
                }
            }
            // Spouse rows are linked into the client's table only while client.T1Info[6] is above
            // zero. Otherwise any existing link is removed, so a zero there empties the spouse
            // part on the next run.
            if (spouse != null)
            {
                for (b = 0; b < spouse.CapGainsTable.GroupCount; b++)
                {
                    capGain = spouse.CapGainsTable[b];
                    propertyRow = ((TPrimativeGroup)capGain).FindLinkSingle(client.T1161PropertyListTable);
                    if (capGain.B[2] == 1 && client.T1Info[6] > 0)
                    {
                        if (propertyRow == null)
                            propertyRow = LinkToNonEditDualTable(capGain, client.T1161PropertyListTable, (FieldFlags)4);
                        propertyRow.S[0] = capGain.S[0];
                        propertyRow.B[1] = capGain.B[1];
                        // The spouse side scales by capGain[0] instead of capGain[1]; for example,
                        // capGain[2] of 10000 with capGain[0] of 40 gives 4000.
                        propertyRow[0] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[2], capGain[0], 100m));
                        propertyRow[1] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[8], capGain[0], 100m));
                    }
                    else if (propertyRow != null)
                    {
                        ((TPrimativeGroup)capGain).RemoveLink(propertyRow);
                    }
                }
                // RemoveDualTableUnlinkedGroups is passed every capital-gains table that can own
                // links into the property table: both tables when a spouse exists, and only the
                // client's otherwise.
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { client.CapGainsTable, spouse.CapGainsTable }, client.T1161PropertyListTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { client.CapGainsTable, spouse.CapGainsTable }, client.T1161PropertyListTable);
            }
            else
            {
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { client.CapGainsTable }, client.T1161PropertyListTable);
            }
            // The total is taken before the blank line is added, so it covers only real rows.
            client.T1161[0] = client.T1161PropertyListTable.SumSlips(1);
            client.T1161PropertyListTable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 }, new int[0]);

            client.T1162A.S[0] = client.T1Info.S[4];
            client.T1162A.S[1] = client.T1Info.S[3];
            client.T1162A.AssignS(4, client.T1Info, 1);
            client.T1162A.S[3] = client.T1Calc.S[8];
            client.T1162A.S[5] = client.T1Info.S[8];
            client.T1162A.S[6] = client.T1Info.S[9];
            client.T1162A.AssignS(7, client.T1Info, 10);
            client.T1162A.AssignS(8, client.T1Info, 35);
            client.T1162A.S[13] = client.T1Calc.S[0];
            client.T1162A[3] = client.T1Info[7];
            // B[1] equal to 1 zeroes value 2, and 2 zeroes value 0; any other value leaves both
            // unchanged.
            if (client.T1162A.B[1] == 1)
                StructUtil.InitializeValues(0m, StructUtil.ValueRef(client.T1162A, 2));
            else if (client.T1162A.B[1] == 2)
                StructUtil.InitializeValues(0m, StructUtil.ValueRef(client.T1162A, 0));

            // Runs only when flag 64 is set on string 9 (matched against institution names) or
            // string 11 (matched against institution codes). If both are flagged, the name side is
            // handled and the code is derived from it.
            if (((client.T1162A.SF[9] | client.T1162A.SF[11]) & (FieldFlags)64) != 0)
            {
                // Without the "TT1DDInstitutionName" plug-in, neither string is touched.
                IFieldPlugIn institutionPlugIn = client.GetFieldPlugIn("TT1DDInstitutionName");
                if (institutionPlugIn != null)
                {
                    if ((client.T1162A.SF[9] & (FieldFlags)64) != 0)
                    {
                        // An emptied name also empties the code.
                        if (string.IsNullOrEmpty(client.T1162A.S[9]))
                        {
                            client.T1162A.S[11] = "";
                        }
                        else
                        {
                            // Looks the name up in the plug-in's list for language 0. When it is
                            // found, its number is written as three digits, so 4 becomes "004".
                            // When it is not found, string 11 keeps its old text.
                            IStringList institutionList = institutionPlugIn.GetStringList(client, (IFieldCode)null, client.GPFormSet.GetLanguageID(0));
                            if (institutionList.Find(client.T1162A.S[9], ref b))
                                client.T1162A.S[11] = string.Format("{0:000}", institutionList.GetNumber(b));
                        }
                    }
                    else if (string.IsNullOrEmpty(client.T1162A.S[11]))
                    {
                        // An emptied code also empties the name.
                        client.T1162A.S[9] = "";
                    }
                    else
                    {
                        // The code text is parsed as an integer; text that is not a number gives -1,
                        // which no institution has. If no institution matches, the name is left
                        // unchanged.
                        int institutionCode = StrUtil.StrToIntDef(client.T1162A.S[11], -1);
                        ISparseStrings languageStrings = client.GPFormSet.GetLanguageSet(0).Strings;
                        // The first institution whose Code matches wins, and its name is read from
                        // the language 0 strings by ResourceCode.
                        foreach (TInstitutionItem institution in T12012Attachments.T1DDInstitutionList)
                        {
                            if (institution.Code == institutionCode)
                            {
                                client.T1162A.S[9] = languageStrings[institution.ResourceCode];
                                break;
                            }
                        }
                    }
                }
            }

            client.T1243.S[0] = client.T1Info.S[4];
            client.T1243.S[1] = client.T1Info.S[3];
            client.T1243.S[2] = client.T1Info.S[1];
            client.T1243.S[3] = client.T1Calc.S[4];
            client.T1243[0] = client.T1Info[6];
            // The same link, refresh and unlink pass as for T1161, but driven by B[3] and writing
            // to T1243Property. It scales three amounts (gain columns 2, 8 and 11) and copies
            // capGain[4] unscaled.
            for (b = 0; b < client.CapGainsTable.GroupCount; b++)
            {
                capGain = client.CapGainsTable[b];
                propertyRow = ((TPrimativeGroup)capGain).FindLinkSingle(client.T1243Property);
                if (capGain.B[3] == 1)
                {
                    if (propertyRow == null)
                        propertyRow = LinkToNonEditDualTable(capGain, client.T1243Property, (FieldFlags)4);
                    propertyRow[0] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[2], capGain[1], 100m));
                    propertyRow.S[1] = capGain.S[0];
                    propertyRow.B[0] = capGain.B[1];
                    propertyRow[1] = capGain[4];
                    propertyRow[2] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[8], capGain[1], 100m));
                    propertyRow[3] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[11], capGain[1], 100m));
                }
                else if (propertyRow != null)
                {
                    ((TPrimativeGroup)capGain).RemoveLink(propertyRow);
                }
            }
            if (spouse != null)
            {
                for (b = 0; b < spouse.CapGainsTable.GroupCount; b++)
                {
                    capGain = spouse.CapGainsTable[b];
                    propertyRow = ((TPrimativeGroup)capGain).FindLinkSingle(client.T1243Property);
                    // The spouse rows are again gated on client.T1Info[6] and scaled by
                    // capGain[0].
                    if (capGain.B[3] == 1 && client.T1Info[6] > 0)
                    {
                        if (propertyRow == null)
                            propertyRow = LinkToNonEditDualTable(capGain, client.T1243Property, (FieldFlags)4);
                        propertyRow[0] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[2], capGain[0], 100m));
                        propertyRow.S[1] = capGain.S[0];
                        propertyRow.B[0] = capGain.B[1];
                        propertyRow[1] = capGain[4];
                        propertyRow[2] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[8], capGain[0], 100m));
                        propertyRow[3] = MathUtil.CDollar(MathUtil.CMulDiv(capGain[11], capGain[0], 100m));
                    }
                    else if (propertyRow != null)
                    {
                        ((TPrimativeGroup)capGain).RemoveLink(propertyRow);
                    }
                }
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { client.CapGainsTable, spouse.CapGainsTable }, client.T1243Property);
            }
            else
            {
                T1TaxUtil.RemoveDualTableUnlinkedGroups(4u, new TExpandingGroup[] { client.CapGainsTable }, client.T1243Property);
            }
            // Column 4 becomes column 2 minus column 3 on each row, so 5000 and 1200 give 3800.
            // This runs after unlinked rows are removed and before the blank line is appended.
            for (b = client.T1243Property.GroupCount - 1; b >= 0; b--)
            {
                TSingleGroup property = client.T1243Property[b];
                property.R[4] = property.R[2] - property.R[3];
            }
            client.T1243Property.AddBlankLine(new int[] { 0, 1, 2, 3, 4 }, new int[] { 1 }, new int[0]);
            // B[0] is 1 only when T1Info[6] is non-zero and the table has content: a positive sum
            // in any of columns 0–4, any string in column 1 or any byte in column 0.
            client.T1243.B[0] = Convert.ToByte(client.T1Info[6] != 0 &&
                (client.T1243Property.SumSlips(0) > 0 ||
                 client.T1243Property.SumSlips(1) > 0 ||
                 client.T1243Property.SumSlips(2) > 0 ||
                 client.T1243Property.SumSlips(3) > 0 ||
                 client.T1243Property.SumSlips(4) > 0 ||
                 client.T1243Property.CountSlipString(1) > 0 ||
                 client.T1243Property.CountSlipBytes(0) > 0));

            client.T1244.S[0] = client.T1Info.S[4];
            client.T1244.S[1] = client.T1Info.S[3];
            client.T1244.S[2] = client.T1Info.S[1];
            client.T1244.S[3] = client.T1Calc.S[4];
            client.T1244[0] = client.T1Info[6];
            client.T1244[13] = client.T1Info[7];
            // T1 and Schedule1 amounts feed T1244 only while T1Info[6] is above zero. Otherwise
            // values 1, 4 and 7 are cleared, so the steps below work from zero.
            if (client.T1Info[6] > 0)
            {
                client.T1244[1] = client.T1[133];
                // Schedule1[127] minus T1[318], passed through MathUtil.FindPos.
                client.T1244[4] = MathUtil.FindPos(client.Schedule1[127] - client.T1[318]);
                client.T1244[7] = client.T1[313];
            }
            else
            {
                client.T1244.ClearReals(1, 4, 7);
            }
            // Order matters here. Value 16 comes first, from NCSum over 2 to 14 less value 15.
            // Value 3 then uses 16; for example, 1000 and 300 give 700 before CFindPos. Value 10
            // sums 6 to 9 last.
            client.T1244[16] = MathUtil.CFindPos(client.T1244.NCSum(2, 14) - client.T1244[15]);
            client.T1244[3] = MathUtil.CFindPos(client.T1244[1] - client.T1244[16]);
            client.T1244[6] = MathUtil.CFindPos(client.T1244[4] - client.T1244[5]);
            client.T1244[9] = MathUtil.CFindPos(client.T1244[7] - client.T1244[8]);
            client.T1244[10] = client.T1244.NCSum(6, 9);
            // B[0] is 1 only when T1Info[6] is above zero and value 11 or 12 is positive.
            client.T1244.B[0] = Convert.ToByte(client.T1Info[6] > 0 && (client.T1244[11] > 0 || client.T1244[12] > 0));

            string preparerName = client.PreparerName;
            string preparerFirm = client.PreparerFirm;
            string preparerPhone = client.PreparerPhone;
            string preparerDetail1 = string.Empty;
            string preparerDetail2 = string.Empty;
            string preparerDetail3 = string.Empty;
            // Preparer detail options are read only when the module has GlobalOptions; otherwise
            // all three details stay empty strings.
            IGPModule module = (IGPModule)client.GPFormSet;
            if (module.GlobalOptions != null)
            {
                preparerDetail1 = module.GlobalOptions.Option((OGlobalOptions)181).AsString;
                preparerDetail2 = module.GlobalOptions.Option((OGlobalOptions)190).AsString;
                preparerDetail3 = module.GlobalOptions.Option((OGlobalOptions)182).AsString;
            }
            // RC59.B[70] chooses which preparer field set is filled. When it is 0, strings 30, 31,
            // 33, 34, 35, 77 and 78 are cleared and 73–76 are filled. Any other value clears 73–76
            // and fills 30, 31, 34, 35, 77 and 78.
            if (client.RC59.B[70] == 0)
            {
                client.RC59.ClearStrings(30, 31, 33, 34, 35, 77, 78);
                if (!string.IsNullOrEmpty(preparerFirm) && client.RC59.SF[73] != 0)
                    client.RC59.AndOrSF(73, unchecked((FieldFlags)(-1)), 0);
                if (!string.IsNullOrEmpty(preparerName))
                {
                    // Flag 2 is set on string 73 before the name is written into it.
                    client.RC59.AndOrSF(73, unchecked((FieldFlags)(-1)), (FieldFlags)2);
                    client.RC59.S[73] = preparerName;
                }
                client.RC59.S[74] = preparerFirm;
                client.RC59.S[75] = preparerPhone;
                // A null option text leaves string 76 with its earlier value, since this branch
                // does not clear it.
                if (preparerDetail3 != null)
                    client.RC59.S[76] = preparerDetail3;
            }
            else
            {
                client.RC59.ClearStrings(73, 74, 75, 76);
                // When a firm is present and string 30 has any flags, those flags go through
                // AndOrSF with a zero OR part and no name is written. Otherwise a non-empty name
                // is written with flag 2.
                if (!string.IsNullOrEmpty(preparerFirm) && client.RC59.SF[30] != 0)
                {
                    client.RC59.AndOrSF(30, unchecked((FieldFlags)(-1)), 0);
                }
                else if (!string.IsNullOrEmpty(preparerName))
                {
                    client.RC59.AndOrSF(30, unchecked((FieldFlags)(-1)), (FieldFlags)2);
                    client.RC59.S[30] = preparerName;
                }
                client.RC59.S[77] = preparerDetail1;
                client.RC59.S[34] = preparerDetail2;
                client.RC59.S[31] = preparerFirm;
                if (preparerDetail3 != null)
                    client.RC59.S[78] = preparerDetail3;
                client.RC59.S[35] = preparerPhone;
            }
            client.RC59[79] = client.T1Info[7];
            client.RC59.S[85] = client.T1.S[1];
            client.RC59.S[86] = client.T1.S[2];
            // B[0] is 1 only when byte 89 or byte 71 is positive and string 71 is not empty.
            client.RC59.B[0] = Convert.ToByte((client.RC59.B[89] > 0 || client.RC59.B[71] > 0) && client.RC59.S[71] != "");

            // CalculateRC71 has to run before the RC72 block because RC72[3] is read from RC71[5].
            CalculateRC71(client);

            client.RC72.S[1] = client.T1Calc.S[0];
            client.RC72.S[2] = client.T1Calc.S[8];
            client.RC72.S[3] = client.T1Info.S[8];
            // Uses the formatted T1Info.FormatS[10], not the raw S[10].
            client.RC72.S[4] = StrUtil.StrNormalize(client.T1Info.S[9] + " " + client.T1Info.FormatS[10]);
            client.RC72.S[5] = client.T1Info.S[1];
            client.RC72.S[6] = client.DiscounterRegistrationNumber;
            client.RC72.S[7] = client.DiscounterName;
            // "\r" separates the discounter's street address from the city line, and the whole
            // text is then normalized.
            client.RC72.S[8] = StrUtil.StrNormalize(client.DiscounterAddress + "\r" + client.DiscounterCity + ", " + client.DiscounterProvince + " " + client.DiscounterPostalCode);
            client.RC72.S[9] = client.DiscounterName;
            client.RC72[7] = client.T1Info[7];
            client.RC72.S[10] = client.PreparerCity;
            client.RC72[1] = TaxConstants.TaxYear;
            client.RC72[3] = client.RC71[5];
            // The differences are taken only when RC72[2] is positive. For example, 1000, 150 and
            // 50 in slots 2, 3 and 5 give 850 in slot 4 and 800 in slot 6. Otherwise slots 4 and 6
            // are cleared.
            if (client.RC72[2] > 0)
            {
                client.RC72[4] = client.RC72[2] - client.RC72[3];
                client.RC72[6] = client.RC72[4] - client.RC72[5];
            }
            else
            {
                client.RC72.ClearReals(4, 6);
            }
        }
    }
}
