/*
 * Completes a client's e-file forms by copying identity, preparer and amount values from the
 * return into each form, one region at a time, with derived amounts computed after the values they
 * read. The property-list sections (T1161, T1243) go through the client's capital gains groups
 * and, when a spouse is passed and the client's T1Info[6] is positive, the spouse's groups too.
 * For each group they create or update a linked row, or drop an existing link when the group's
 * byte flag is off, then run a cleanup over the list and add a blank line. Order matters in a few
 * places: T1244 and RC72 read values written earlier in this same method, and RC72 reads the value
 * CalculateRC71 has just set.
 */
using Intuit.Tax.Canada.T1;
using ProFileTL;
using ProFileTL.Collection;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Module;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1.Util;
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client
    {
        /// <summary>
        ///     Completes the specified E-file forms for transmission.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="spouse">The spouse, or null.</param>
        public static void CalcEFILEForms(T12011Client client, T12011Client spouse)
        {
            #region T183

            // complete T183
            StructUtil.Assign2Strings(client.T1DD, 1, client.T183, 1, client.T1.S[1], client.T1.SF[1]);
            StructUtil.Assign2Strings(client.T1DD, 2, client.T183, 2, client.T1.S[2], client.T1.SF[2]);
            StructUtil.Assign2Strings(client.T1DD, 4, client.T183, 15, client.T1.S[4], client.T1.SF[4]);
            // These two T1 strings are trimmed before they are stored, unlike the Assign2Strings
            // copies above, and each one goes to both T1DD and T183.
            client.T1DD.S[10] = client.T1.S[14].Trim();
            client.T1DD.S[37] = client.T1.S[15].Trim();
            client.T183.S[16] = client.T1.S[14].Trim();
            client.T183.S[17] = client.T1.S[15].Trim();
            StructUtil.Assign2Strings(client.T1DD, 5, client.T183, 18, client.T1.S[5], client.T1.SF[5]);
            StructUtil.Assign2Strings(client.T1DD, 6, client.T183, 19, client.T1.S[6], client.T1.SF[6]);
            StructUtil.Assign2Strings(client.T1DD, 7, client.T183, 20, client.T1.S[7], client.T1.SF[7]);
            client.T1DD.S[8] = client.T1.S[10];
            // The byte written to T183 slot 3 and T1132 slot 1 is T1Info.B[4] modulo 3, so it is
            // 0, 1 or 2 for a non-negative value; for example 5 gives 2.
            StructUtil.Assign2Bytes(client.T183, 3, client.T1132, 1, Convert.ToByte(client.T1Info.B[4] % 3));
            // ShareStrings and ShareBytes link the listed slots of T1DD, T1 and T183 as one group,
            // so the forms are tied to each other here instead of getting a copied value.
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 15),
                StructUtil.ValueRef(client.T1, 35),
                StructUtil.ValueRef(client.T183, 6));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 16),
                StructUtil.ValueRef(client.T1, 36),
                StructUtil.ValueRef(client.T183, 7));
            StructUtil.ShareStrings(StructUtil.ValueRef(client.T1DD, 17),
                StructUtil.ValueRef(client.T1, 37),
                StructUtil.ValueRef(client.T183, 8));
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
            StructUtil.Share2Bytes(client.T1DD, 2, client.T183, 1);
            StructUtil.ShareBytes(StructUtil.ValueRef(client.T1DD, 3),
                StructUtil.ValueRef(client.T183, 2),
                StructUtil.ValueRef(client.T1, 31));
            StructUtil.ShareBytes(StructUtil.ValueRef(client.T1DD, 5),
                StructUtil.ValueRef(client.T183, 5),
                StructUtil.ValueRef(client.T1, 32));
            client.T1DD.S[36] = client.T1Info.S[11]; // set T1DD marital status code
            client.T1DD[0] = client.T1Info[7];
            client.T183.S[3] = client.T1Info.S[1];

            client.T183[1] = client.T1[51]; // Return #
            client.T183[2] = client.T1[133]; // Net income
            client.T183[3] = client.Schedule1[120]; // Total from Schedule 1
            client.T183[4] = client.T1[350]; // Refund amount
            client.T183[5] = client.T1[351]; // Balance Owing
            client.T183[6] = client.T1Info[7];
            client.T183[7] = client.T1Info[7]; // plugged
            // The firm name is preferred for T183.S[12], and the preparer's personal name is used
            // only when no firm is set.
            if (!string.IsNullOrEmpty(client.PreparerFirm))
                client.T183.S[12] = client.PreparerFirm;
            else
                client.T183.S[12] = client.PreparerName;
            // Client info item 104 comes first. If it is empty, the EFILE option is used. If it is
            // empty and there are no EFILE options, S[13] keeps whatever it held before.
            if (!string.IsNullOrEmpty(client.ClientInfoItem(104).AsString))
                // T183.S[13] = Preparer's Telephone No.
                client.T183.S[13] = client.ClientInfoItem(104).AsString;
            else if (client.GPFormSet.EFILEOptions != null)
                client.T183.S[13] = client.GPFormSet.EFILEOptions.Option(OEFILEOptions.DOCUMENT_TO_CANADA).AsString;

            // The current change mode is saved so the finally block can restore it. While the mode
            // is switched, the document control number is built and written.
            var previousMode = client.T183.ChangeMode;
            try
            {
                // Plugged is used as the change mode only while S[14] is written below; everything
                // after the finally block runs in the earlier mode again.
                client.T183.SetChangeMode(default(FieldFlags), FieldFlags.Plugged);

                var dcn = client.ClientInfoItem(105).AsString;
                var runNumber = "";

                // The run number is the stored DocumentControlNumber when there is one. Otherwise
                // CreateDCN(false) is called, but only when EFILE options exist and the
                // DOCUMENT_TO_CANADA option is non-empty. In every other case it stays empty.
                if (!string.IsNullOrEmpty(client.DocumentControlNumber)) runNumber = client.DocumentControlNumber;
                else if (client.GPFormSet.EFILEOptions != null &&
                         !string.IsNullOrEmpty(client.GPFormSet.EFILEOptions.Option(OEFILEOptions.DOCUMENT_TO_CANADA)
                             .AsString))
                    runNumber = client.CreateDCN(false);

                // With dcn "A" and run number "B", S[14] becomes "A - B". If only one is
                // non-empty, that one is used alone. If both are empty, S[14] gets the empty dcn.
                if (!string.IsNullOrEmpty(runNumber) && !string.IsNullOrEmpty(dcn))
                    client.T183.S[14] =
                        string.Format("{0} - {1}", dcn, runNumber);
                else if (!string.IsNullOrEmpty(runNumber))
                    client.T183.S[14] = runNumber;
                else
                    client.T183.S[14] = dcn;
            }
            finally
            {
                // Being in finally, this restores the saved mode even if CreateDCN or a write
                // throws, so later writes to T183 are not left in Plugged mode.
                client.T183.SetChangeMode(default(FieldFlags), (FieldFlags)previousMode);
            }

            #endregion

            #region T1132

            client.T1132[0] = TaxConstants.TaxYear; // Tax year
            client.T1132.S[1] = client.T1Info.S[3]; // Birth Date
            client.T1132.S[2] = client.T1Info.S[1]; // SIN
            client.T1132.S[3] = client.T1Info.S[4]; // Victory Version
            client.T1132.S[13] = client.T1Info.S[11]; // Marital Status Code
            client.T1132[2] = client.T1Info[7]; // Security Option Used
            client.T1132.S[5] = StrUtil.ExtractFirstName(client.PreparerName); // Prepared by - first name
            client.T1132.S[6] = StrUtil.ExtractLastName(client.PreparerName); // Prepared by - last name
            client.T1132.S[7] = client.PreparerFirm; // Firm Name
            client.T1132.S[8] = client.T1Info.S[53]; // Telephone Number code
            client.T1132.S[10] = client.PreparerCity; // Locality Name
            client.T1132.S[11] = client.PreparerProvince; // Province
            client.T1132.S[12] = client.PreparerPostalCode; // Postal Code
            client.T1132.S[14] = client.PreparerPOBox; // Postal Box
            client.T1132.S[15] = client.T1Info.S[104]; // Country Code
            client.T1132.S[16] = client.T1Info.S[18]; // Language Preference
            #endregion

            #region T1135

            client.T1135.S[1] = client.T1Info.S[3]; //Birth Date
            client.T1135.S[2] = client.T1Info.S[4]; // Victory Version
            client.T1135.S[3] = client.T1Info.S[1]; // Client's SIN
            client.T1135.S[5] = client.T1Calc.S[8]; // Locality Name
            client.T1135.S[6] = client.T1Info.S[8]; // First Name
            client.T1135.S[7] = client.T1Info.S[9]; // Middle Name
            client.T1135.S[8] = client.T1Info.S[10]; // Last Name
            client.T1135[1] = TaxConstants.TaxYear; // Tax Year
            client.T1135.S[10] = client.T1Calc.S[0]; // Form Generation Date
            client.T1135.S[11] = client.T1Info.S[11]; // Mastiral Status Code
            client.T1135[6] = client.T1Info[7]; // Security Option Used
            // i runs from 0 to 3, so T1.S[41] to T1.S[44] land in T1135.S[12] to T1135.S[15]. The
            // same four-string copy is repeated below for T1141 and T1142 at their own offsets.
            for (var i = 0; i <= 3; i++) client.T1135.S[12 + i] = client.T1.S[41 + i];

            #endregion

            #region T1141

            client.T1141.S[1] = client.T1Info.S[3]; // Birth Date
            client.T1141.S[2] = client.T1Info.S[4]; // Victory Version
            client.T1141.S[3] = client.T1Info.S[1]; // Client's SIN
            client.T1141.S[5] = client.T1Calc.S[8]; // Locality Name
            client.T1141.S[6] = client.T1Info.S[8]; // First Name
            client.T1141.S[7] = client.T1Info.S[9]; // Middle Name
            client.T1141.S[8] = client.T1Info.S[10]; // Last Name
            // Form totals are summed from the slip tables before the AddBlankLine calls below run
            // on those tables. The same order is kept in the T1142, T1161 and T1243 sections.
            client.T1141[6] = client.T1141Transfers.SumSlips(1);
            client.T1141[7] = client.T1141Distributions.SumSlips(1);
            client.T1141[8] = client.T1141NonArmsLength.SumSlips(0);
            client.T1141[9] = client.T1141Indebtedness.SumSlips(0);

            // Each table gets AddBlankLine with three index lists, and the lists differ per table.
            // For example, Transfers passes {0, 1} in the first list, while Trustees passes an
            // empty one.
            client.T1141Trustees.AddBlankLine(new int[] { }, new[] { 0, 1, 2 }, new int[] { });
            client.T1141Governing.AddBlankLine(new int[] { }, new[] { 0, 1 }, new int[] { });
            client.T1141Settlors.AddBlankLine(new int[] { }, new[] { 0, 1 }, new int[] { });
            client.T1141Beneficiaries.AddBlankLine(new int[] { }, new[] { 0, 1 }, new int[] { });
            client.T1141Transfers.AddBlankLine(new[] { 0, 1 }, new[] { 0, 1 }, new int[] { });
            client.T1141Distributions.AddBlankLine(new[] { 0, 1 }, new[] { 0, 1 }, new int[] { });
            client.T1141NonArmsLength.AddBlankLine(new[] { 0 }, new[] { 0, 1 }, new int[] { });
            client.T1141Indebtedness.AddBlankLine(new[] { 0 }, new[] { 0, 1 }, new int[] { });

            client.T1141.S[20] = client.T1Calc.S[0]; // Form Generation Date
            client.T1141.S[21] = client.T1Info.S[11]; // Marital Status Code
            client.T1141[10] = client.T1Info[7]; // Security Option Used
            for (var i = 0; i <= 3; i++) client.T1141.S[22 + i] = client.T1.S[41 + i]; //T1 client data

            #endregion

            #region T1142

            client.T1142.S[1] = client.T1Info.S[3]; //Birth Date
            client.T1142.S[2] = client.T1Info.S[4]; //Victory Version
            client.T1142.S[3] = client.T1Info.S[1]; //Client's SIN
            client.T1142.S[5] = client.T1Calc.S[8]; // Locality Name
            client.T1142.S[6] = client.T1Info.S[8]; // First Name
            client.T1142.S[7] = client.T1Info.S[9]; // Middle Name
            client.T1142.S[8] = client.T1Info.S[10]; // Last Name
            client.T1142[1] = TaxConstants.TaxYear; // Taxation Year
            client.T1142[5] = client.T1142Distributions.SumSlips(0);
            client.T1142[6] = client.T1142Distributions.SumSlips(1);
            client.T1142[10] = client.T1142Indebtedness.SumSlips(1);
            client.T1142[11] = client.T1142Indebtedness.SumSlips(2);
            client.T1142[12] = client.T1142Indebtedness.SumSlips(3);

            client.T1142Trustees.AddBlankLine(new int[] { }, new[] { 0, 1 }, new int[] { });
            client.T1142Distributions.AddBlankLine(new[] { 0, 1 }, new[] { 0 }, new int[] { });
            client.T1142Indebtedness.AddBlankLine(
            new[]
            {
                0, 1,
                2, 3,
                4
            }, new int[] { }, new int[] { });

            client.T1142.S[11] = client.T1Calc.S[0]; // Form Generation Date
            client.T1142.S[12] = client.T1Info.S[11]; // Marital Status Code
            client.T1142[14] = client.T1Info[7]; // Security Option Used
            for (var i = 0; i <= 3; i++) client.T1142.S[13 + i] = client.T1.S[41 + i]; //T1 client data

            #endregion

            #region T1153

            // The T1153 preparer block reads the same Preparer properties used for T1132 and RC59,
            // plus the discounter registration number.
            client.T1153.S[1] = client.PreparerFirm;
            client.T1153.S[2] = client.PreparerAddress;
            client.T1153.S[3] = client.DiscounterRegistrationNumber;
            client.T1153.S[4] = client.PreparerCity;
            client.T1153.S[5] = client.PreparerProvince;
            client.T1153.S[6] = client.PreparerPostalCode;
            // S[14] is written only when both GPFormSet and its EFILE options exist; otherwise it
            // keeps its previous value.
            if (client.GPFormSet != null && client.GPFormSet.EFILEOptions != null)
                client.T1153.S[14] = client.GPFormSet.EFILEOptions.Option(OEFILEOptions.DOCUMENT_TO_CANADA).AsString;
            // The name joins T1.S[1], a space and a trimmed T1.S[2]; S[1] itself is not trimmed.
            client.T1153.S[7] = client.T1.S[1] + " " + client.T1.S[2].Trim();
            client.T1153.S[8] = client.T1.S[10];
            client.T1153.S[9] = client.T1Calc.S[8];
            client.T1153[0] = client.T1[5];
            client.T1153.S[11] = client.T1Info.S[8];
            client.T1153.S[12] = client.T1Info.S[9];
            client.T1153.AssignS(13, client.T1Info, 10);
            client.T1153[1] = TaxConstants.TaxYear;
            client.T1153[2] = TaxConstants.TaxYear;
            client.T1153[3] = client.T1Info[7];

            // Every copy of T1157, and then of T1158, is completed by the same helper. A form with
            // zero copies is skipped by the loop condition.
            for (var i = 0; i < client.T1157.CopyCount; i++) CalcEFILEForms_CompleteT115X(client, client.T1157[i]);

            for (var i = 0; i < client.T1158.CopyCount; i++) CalcEFILEForms_CompleteT115X(client, client.T1158[i]);

            #endregion

            #region T1161

            // S[1] is T1Info.S[4], a comma and a space, then T1Info.S[3], run through
            // StrNormalize.
            client.T1161.S[1] = StrUtil.StrNormalize(client.T1Info.S[4] + ", " + client.T1Info.S[3]);
            client.T1161.S[2] = client.T1Info.S[1];
            client.T1161.S[3] = client.T1Calc.S[4];
            client.T1161[1] = client.T1Info[6];

            // Each client capital gains group with B[2] == 1 gets one linked row in the T1161
            // property list. The existing link is reused if FindLinkSingle finds it; otherwise
            // LinkToNonEditDualTable creates one with the ChildCopy flag. A group whose flag is
            // off has its link removed, so rows follow the flag on every run.
            for (var i = 0; i < client.CapGainsTable.GroupCount; i++)
            {
                var gainTable = client.CapGainsTable[i];
                if (gainTable.B[2] == 1)
                {
                    var single =
                    gainTable.FindLinkSingle(client.T1161PropertyListTable) ??
                    LinkToNonEditDualTable(gainTable, client.T1161PropertyListTable, FieldFlags.ChildCopy);
                    single.S[0] = gainTable.S[0];
                    single.B[1] = gainTable.B[1];
                    // Amounts are scaled by the client's share in gainTable[1] out of 100. If
                    // CMulDiv gives a × b / 100, a value of 10,000 with a share of 60 becomes
                    // 6,000 before CDollar.
                    single[0] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[2], gainTable[1], 100));
                    single[1] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[8], gainTable[1], 100));
                }
                else
                {
                    var single = gainTable.FindLinkSingle(client.T1161PropertyListTable);
                    if (single != null)
                        gainTable.RemoveLink(single);
                }
            }

            // Spouse groups go into the client's own property list. Each one needs both its B[2]
            // flag and a positive client T1Info[6]; otherwise any link to the client's list is
            // removed.
            if (spouse != null)
                // also scan spouse
                for (var i = 0; i < spouse.CapGainsTable.GroupCount; i++)
                {
                    var gainTable = spouse.CapGainsTable[i];
                    if (gainTable.B[2] == 1 &&
                        client.T1Info[6] > decimal.Zero)
                    {
                        var single =
                        gainTable.FindLinkSingle(client.T1161PropertyListTable) ??
                        LinkToNonEditDualTable(gainTable, client.T1161PropertyListTable, FieldFlags.ChildCopy);
                        single.S[0] = gainTable.S[0];
                        single.B[1] = gainTable.B[1];
                        // The spouse side scales by gainTable[0] out of 100 rather than
                        // gainTable[1], which the client loop uses.
                        single[0] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[2], gainTable[0], 100));
                        single[1] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[8], gainTable[0], 100));
                    }
                    else
                    {
                        var single = gainTable.FindLinkSingle(client.T1161PropertyListTable);
                        if (single != null)
                            gainTable.RemoveLink(single);
                    }
                }

            if (spouse != null)
            {
                // The cleanup runs on the client's property list with the ChildCopy flag that the
                // link calls use. With a spouse, both capital gains tables are passed, so rows
                // linked from either are taken into account.
                T1TaxUtil.RemoveDualTableUnlinkedGroups((uint)FieldFlags.ChildCopy,
                    new TExpandingGroup[] { client.CapGainsTable, spouse.CapGainsTable },
                    client.T1161PropertyListTable);
                T1TaxUtil.RemoveDualTableUnlinkedGroups((uint)FieldFlags.ChildCopy,
                    new TExpandingGroup[] { client.CapGainsTable, spouse.CapGainsTable },
                    client.T1161PropertyListTable);
            }
            else
            {
                T1TaxUtil.RemoveDualTableUnlinkedGroups((uint)FieldFlags.ChildCopy,
                    new TExpandingGroup[] { client.CapGainsTable }, client.T1161PropertyListTable);
            }

            // The total is summed from column 1 after the link updates and cleanup above, so it
            // reflects only the rows that remain.
            client.T1161[0] = client.T1161PropertyListTable.SumSlips(1);
            client.T1161PropertyListTable.AddBlankLine(new[] { 0, 1 }, new[] { 0 }, new int[] { });

            #endregion

            #region T1162

            client.T1162A.S[0] = client.T1Info.S[4];
            client.T1162A.S[1] = client.T1Info.S[3];
            // AssignS is used for some slots, taking T1Info slots 1, 10 and 35, while plain S
            // assignments are used for the others.
            client.T1162A.AssignS(4, client.T1Info, 1);
            client.T1162A.S[3] = client.T1Calc.S[8];
            client.T1162A.S[5] = client.T1Info.S[8];
            client.T1162A.S[6] = client.T1Info.S[9];
            client.T1162A.AssignS(7, client.T1Info, 10);
            client.T1162A.AssignS(8, client.T1Info, 35);
            client.T1162A.S[13] = client.T1Calc.S[0];
            client.T1162A[3] = client.T1Info[7];

            // B[1] selects which value is reset to 0: value 2 when it is 1, value 0 when it is 2.
            // Any other B[1] leaves both values unchanged.
            if (client.T1162A.B[1] == 1) // LINECODE
                StructUtil.InitializeValues(0,
                StructUtil.ValueRef(client.T1162A, 2));
            else if (client.T1162A.B[1] == 2) // = 2 OTHERCODE (allows name)
                StructUtil.InitializeValues(0,
                StructUtil.ValueRef(client.T1162A, 0));

            // The institution name in S[9] and the institution number in S[11] are synced only
            // when at least one of them is flagged Plugged. If S[9] is plugged, the number is
            // derived from the name; otherwise the name is derived from the number.
            if ((client.T1162A.SF[9] & FieldFlags.Plugged) != 0 ||
                (client.T1162A.SF[11] & FieldFlags.Plugged) != 0)
            {
                // Without the TT1DDInstitutionName plug-in, neither field is synced.
                var field = client.GetFieldPlugIn("TT1DDInstitutionName");
                if (field != null)
                {
                    if ((client.T1162A.SF[9] & FieldFlags.Plugged) != 0)
                    {
                        // An empty name clears the number, so a stale number does not outlive the
                        // name it came from.
                        if (string.IsNullOrEmpty(client.T1162A.S[9]))
                        {
                            client.T1162A.S[11] = string.Empty;
                        }
                        else
                        {
                            // The name is looked up in the plug-in's English string list. On a
                            // match, the number is written with three digits, so 4 becomes "004".
                            // If the name is not found, S[11] keeps its old value.
                            var stringList = field.GetStringList(client, null, client.GPFormSet.GetLanguageID(LanguageType.English));
                            var instKey = 0;
                            if (stringList.Find(client.T1162A.S[9], ref instKey))
                                client.T1162A.S[11] = string.Format("{0:000}", stringList.GetNumber(instKey));
                        }
                    }
                    else
                    {
                        // An empty number clears the name, mirroring the name-to-number branch.
                        if (string.IsNullOrEmpty(client.T1162A.S[11]))
                        { client.T1162A.S[9] = string.Empty; }
                        else
                        {
                            // Non-numeric text in S[11] gives -1, which no institution has.
                            int instNum = StrUtil.StrToIntDef(client.T1162A.S[11], -1);
                            var langSet = client.GPFormSet.GetLanguageSet(LanguageType.English);
                            var stringCollection = langSet.Strings;
                            // The first institution whose Code equals the parsed number sets S[9]
                            // from the English string set. If none matches, S[9] is left as it
                            // was. A stored "004" parses to 4, so it finds the same entry the
                            // other branch formatted.
                            foreach (TInstitutionItem institution in T12011Attachments.T1DDInstitutionList)
                            {
                                if (institution.Code == instNum)
                                {
                                    client.T1162A.S[9] = stringCollection[institution.ResourceCode];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region T1243

            client.T1243.S[0] = client.T1Info.S[4];
            client.T1243.S[1] = client.T1Info.S[3];
            client.T1243.S[2] = client.T1Info.S[1];
            client.T1243.S[3] = client.T1Calc.S[4];
            client.T1243[0] = client.T1Info[6];

            // The client's groups use B[3] here, where T1161 used B[2], and the rows go to
            // T1243Property. The find-or-link and remove-link steps work the same way as in T1161.
            for (var i = 0; i < client.CapGainsTable.GroupCount; i++)
            {
                var gainTable = client.CapGainsTable[i];
                if (gainTable.B[3] == 1)
                {
                    var property =
                    gainTable.FindLinkSingle(client.T1243Property) ??
                    LinkToNonEditDualTable(gainTable, client.T1243Property, FieldFlags.ChildCopy);
                    // Columns 0, 2 and 3 scale gainTable[2], [8] and [11] by the client's share in
                    // gainTable[1] out of 100. Column 1 copies gainTable[4] unscaled.
                    property[0] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[2], gainTable[1], 100));
                    property.S[1] = gainTable.S[0];
                    property.B[0] = gainTable.B[1];
                    property[1] = gainTable[4];
                    property[2] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[8], gainTable[1], 100));
                    property[3] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[11], gainTable[1], 100));
                }
                else
                {
                    var property = gainTable.FindLinkSingle(client.T1243Property);
                    if (property != null)
                        gainTable.RemoveLink(property);
                }
            }

            if (spouse != null)
            {
                // also scan spouse
                for (var i = 0; i < spouse.CapGainsTable.GroupCount; i++)
                {
                    var gainTable = spouse.CapGainsTable[i];
                    // The spouse rows need the spouse group's B[3] flag and a positive client
                    // T1Info[6], and they are scaled by gainTable[0].
                    if (gainTable.B[3] == 1 &&
                        client.T1Info[6] > decimal.Zero)
                    {
                        var property =
                        gainTable.FindLinkSingle(client.T1243Property) ??
                        LinkToNonEditDualTable(gainTable, client.T1243Property, FieldFlags.ChildCopy);
                        property[0] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[2], gainTable[0], 100));
                        property.S[1] = gainTable.S[0];
                        property.B[0] = gainTable.B[1];
                        property[1] = gainTable[4];
                        property[2] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[8], gainTable[0], 100));
                        property[3] = MathUtil.CDollar(MathUtil.CMulDiv(gainTable[11], gainTable[0], 100));
                    }
                    else
                    {
                        var property = gainTable.FindLinkSingle(client.T1243Property);
                        if (property != null)
                            gainTable.RemoveLink(property);
                    }
                }

                T1TaxUtil.RemoveDualTableUnlinkedGroups((uint)FieldFlags.ChildCopy,
                    new TExpandingGroup[] { client.CapGainsTable, spouse.CapGainsTable },
                    client.T1243Property);
            }
            else
            {
                T1TaxUtil.RemoveDualTableUnlinkedGroups((uint)FieldFlags.ChildCopy,
                    new TExpandingGroup[] { client.CapGainsTable }, client.T1243Property);
            }

            // R[4] is derived only after the cleanup and before the blank line is added. For
            // example, R[2] = 900 and R[3] = 250 give 650.
            for (var i = client.T1243Property.GroupCount - 1; i >= 0; i--)
            {
                var property = client.T1243Property[i];
                property.R[4] = property.R[2] - property.R[3];
            }

            client.T1243Property.AddBlankLine(new[] { 0, 1, 2, 3, 4 }, new[] { 1 }, new int[] { });
            // Convert.ToByte of a bool gives 1 or 0. The flag is 1 only when T1Info[6] is nonzero
            // and the property table has something in it: a positive sum in any of columns 0 to 4,
            // a row with string 1 set, or a row with byte 0 set.
            client.T1243.B[0] = Convert.ToByte(client.T1Info[6] != decimal.Zero &&
                (client.T1243Property.SumSlips(0) > decimal.Zero
                 || client.T1243Property.SumSlips(1) > decimal.Zero
                 || client.T1243Property.SumSlips(2) > decimal.Zero
                 || client.T1243Property.SumSlips(3) > decimal.Zero
                 || client.T1243Property.SumSlips(4) > decimal.Zero
                 || client.T1243Property.CountSlipString(1) > 0
                 || client.T1243Property.CountSlipBytes(0) > 0));

            #endregion

            #region T1244

            client.T1244.S[0] = client.T1Info.S[4];
            client.T1244.S[1] = client.T1Info.S[3];
            client.T1244.S[2] = client.T1Info.S[1];
            client.T1244.S[3] = client.T1Calc.S[4];
            client.T1244[0] = client.T1Info[6];
            client.T1244[13] = client.T1Info[7];
            // The T1 and Schedule1 amounts are copied only when T1Info[6] is positive. Otherwise
            // reals 1, 4 and 7 are cleared, so the differences below start from zero.
            if (client.T1Info[6] > decimal.Zero)
            {
                client.T1244[1] = client.T1[133];
                // For example, Schedule1[127] = 3,000 and T1[318] = 1,200 give 1,800.
                client.T1244[4] = MathUtil.FindPos(client.Schedule1[127] - client.T1[318]);
                client.T1244[7] = client.T1[313];
            }
            else
            {
                client.T1244.ClearReals(1, 4, 7);
            }

            // [16] must be computed before [3], because [3] reads it, and [6] and [9] must be
            // computed before [10] sums them. For example, [2] = 1,000, [14] = 500 and [15] = 300
            // give [16] = 1,200, and with [1] = 50,000, [3] is 48,800.
            client.T1244[16] = MathUtil.CFindPos(client.T1244.NCSum(new[] { 2, 14 }) - client.T1244[15]);
            client.T1244[3] = MathUtil.CFindPos(client.T1244[1] - client.T1244[16]);
            client.T1244[6] = MathUtil.CFindPos(client.T1244[4] - client.T1244[5]);
            client.T1244[9] = MathUtil.CFindPos(client.T1244[7] - client.T1244[8]);
            client.T1244[10] = client.T1244.NCSum(new[] { 6, 9 });
            // The flag needs a positive T1Info[6] and a positive [11] or [12].
            client.T1244.B[0] = Convert.ToByte(client.T1Info[6] > decimal.Zero &&
                (client.T1244[11] > decimal.Zero || client.T1244[12] > decimal.Zero));

            #endregion

            #region RC59

            // The preparer values are read once, and the three option strings stay empty unless
            // GlobalOptions exists.
            var preparer = client.PreparerName;
            var preparerFirm = client.PreparerFirm;
            var preparerPhone = client.PreparerPhone;
            var preparerBusPhone = "";
            var preparerCellPhone = "";
            var cppnr = "";
            var module = (IGPModule)client.GPFormSet;
            if (module.GlobalOptions != null)
            {
                preparerBusPhone = module.GlobalOptions.Option(OGlobalOptions.CALCBUSPH).AsString;
                preparerCellPhone = module.GlobalOptions.Option(OGlobalOptions.NUMBER).AsString;
                cppnr = module.GlobalOptions.Option(OGlobalOptions.LAWTELEPH).AsString;
            }

            // B[70] selects one of two slot layouts. When it is 0, the preparer goes in slots 73
            // to 76 and the other layout's strings (30, 31, 33 to 35, 77, 78) are cleared.
            // Otherwise slots 73 to 76 are cleared and the values go in 30, 31, 34, 35, 77 and 78.
            if (client.RC59.B[70] == 0)
            {
                client.RC59.ClearStrings(30, 31, 33, 34, 35, 77, 78);
                // When a firm is set and SF[73] has any flag, S[73] is not written. Otherwise a
                // non-empty preparer name is written to S[73] after the Modified flag is set.
                if (!string.IsNullOrEmpty(preparerFirm) && (client.RC59.SF[73] != 0))
                    client.RC59.AndOrSF(73, ~default(FieldFlags), default(FieldFlags));
                else if (!string.IsNullOrEmpty(preparer))
                {
                    client.RC59.AndOrSF(73, ~default(FieldFlags), FieldFlags.Modified);
                    client.RC59.S[73] = preparer;
                }

                client.RC59.S[74] = preparerFirm;
                client.RC59.S[75] = preparerPhone;
                // cppnr starts as an empty string and is only replaced by an option's AsString.
                // The else branch repeats this pattern for slot 30, using the business and cell
                // phone options.
                if (cppnr != null)
                    client.RC59.S[76] = cppnr;
            }
            else
            {
                client.RC59.ClearStrings(73, 74, 75, 76);
                if (!string.IsNullOrEmpty(preparerFirm)
                    && (client.RC59.SF[30] != 0))
                {
                    client.RC59.AndOrSF(30, ~default(FieldFlags), default(FieldFlags));
                }
                else if (!string.IsNullOrEmpty(preparer))
                {
                    client.RC59.AndOrSF(30, ~default(FieldFlags), FieldFlags.Modified);
                    client.RC59.S[30] = preparer;
                }

                client.RC59.S[77] = preparerBusPhone;
                client.RC59.S[34] = preparerCellPhone;
                client.RC59.S[31] = preparerFirm;
                if (cppnr != null)
                    client.RC59.S[78] = cppnr;

                client.RC59.S[35] = preparerPhone;
            }

            client.RC59[79] = client.T1Info[7];

            client.RC59.S[85] = client.T1.S[1];
            client.RC59.S[86] = client.T1.S[2];

            if ((client.RC59.B[89] > 0
                || client.RC59.B[71] > 0)
                && client.RC59.S[71] != "") // If Original Trans (or duplicate) And Source file present
                client.RC59.B[0] = 1; // Build RC59 header record 
            else
                client.RC59.B[0] = 0; // Don't build RC59 header record

            #endregion

            // RC71 must be computed before the RC72 region, because RC72[3] reads RC71[5].
            CalculateRC71(client); // RC71 Return Count Trailer Record

            #region RC72
            client.RC72.S[1] = client.T1Calc.S[0]; // Form Generation Date
            client.RC72.S[2] = client.T1Calc.S[8]; // Locality Name
            client.RC72.S[3] = client.T1Info.S[8]; // First Name

            // The middle-name slot combines T1Info.S[9], a space and the formatted value of T1Info
            // slot 10, then normalizes the result.
            client.RC72.S[4] = StrUtil.StrNormalize(client.T1Info.S[9] + " " + client.T1Info.FormatS[10]); // Middle Name
            client.RC72.S[5] = client.T1Info.S[1]; // Client's SIN
            client.RC72.S[6] = client.DiscounterRegistrationNumber;
            client.RC72.S[7] = client.DiscounterName;
            // The discounter address, city, province and postal code are joined into one string,
            // with a carriage return after the address and ", " before the province.
            client.RC72.S[8] = StrUtil.StrNormalize(client.DiscounterAddress + "\r" + client.DiscounterCity + ", " + client.DiscounterProvince + " " + client.DiscounterPostalCode);
            client.RC72.S[9] = client.DiscounterName;
            client.RC72[7] = client.T1Info[7]; //plugged 
            client.RC72.S[10] = client.PreparerCity;
            client.RC72[1] = TaxConstants.TaxYear;
            client.RC72[3] = client.RC71[5];
            // The differences are computed only when RC72[2] is positive and are not clamped. For
            // example, [2] = 1,000 and RC71[5] = 800 give [4] = 200, and with [5] = 50, [6] is
            // 150. Otherwise both [4] and [6] are cleared.
            if (client.RC72[2] > decimal.Zero)
            {
                client.RC72[4] = client.RC72[2] - client.RC72[3];
                client.RC72[6] = client.RC72[4] - client.RC72[5];
            }
            else
            {
                client.RC72.ClearReals(4, 6);
            }
            #endregion
        }

        /// <summary>
        /// RC71, the statement of a discounted refund: the expected refund is the return's refund (line 484).
        /// </summary>
        private static void CalculateRC71(T12011Client client)
        {
            // This reads the same T1 amount that the T183 section stored as the refund.
            client.RC71[5] = client.T1[350];
        }
    }
}
