// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.T1TaxUtil, only what the modules call.
// Shared T1 calculations on the client's groups: bracket tax, links between a slip row and the schedule row
// it feeds (made, checked and swept), copies of fields, rows and tables, and spouse sharing.
// Copy helpers take (destination, source); the link and sweep helpers take the sources first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T1.Util
{
    public static partial class T1TaxUtil
    {
        private static readonly int[] None = new int[0];

        // ---- Bracket tax -------------------------------------------------------------------------

        /// <summary>
        /// Fills the tax-on-income table with one row for the bracket the income falls in: 0 income,
        /// 1 threshold, 2 income over it, 3 rate, 4 tax on the excess, 5 tax up to the threshold, 6 total.
        /// No income leaves the table empty.
        /// </summary>
        public static void CalcTaxOnTaxableIncome(decimal income, TExpandingGroup table, int[] thresholds, int[] taxOnThresholds, decimal[] rates)
        {
            table.Clear();
            if (income <= 0m)
                return;
            int k = 0;
            while (k + 1 < thresholds.Length && income > thresholds[k + 1])
                k++;
            TSingleGroup row = table[table.AddGroup()];
            row.R[0] = income;
            row.R[1] = thresholds[k];
            row.R[2] = income - thresholds[k];
            row.R[3] = rates[k];
            row.R[4] = MathUtil.CRound(row.R[2] * rates[k] / 100m);
            row.R[5] = taxOnThresholds[k];
            row.R[6] = row.R[4] + row.R[5];
        }

        /// <summary>The same bracket table for a credit that grows with income up to a maximum.</summary>
        public static void CalcCostOfLivingtaxCredit(decimal income, TExpandingGroup table, int[] thresholds, int[] taxOnThresholds, decimal[] rates, decimal maximum)
        {
            CalcTaxOnTaxableIncome(income, table, thresholds, taxOnThresholds, rates);
            if (table.GroupCount > 0)
                table[0].R[6] = MathUtil.CFindMin(table[0].R[6], maximum);
        }

        // ---- Links between a row and the groups it feeds ---------------------------------------

        /// <summary>The same for a source held as a primitive group (it is a single group).</summary>
        public static TSingleGroup CreateLink(TPrimativeGroup source, TExpandingGroup table) => CreateLink((TSingleGroup)source, table);

        /// <summary>The row of the table linked to the source, made and linked when there is none.</summary>
        public static TSingleGroup CreateLink(TSingleGroup source, TExpandingGroup table)
        {
            TSingleGroup row = source.FindLinkSingle(table);
            if (row == null)
            {
                row = table[table.AddGroup()];
                source.AddLink(row);
            }
            return row;
        }

        /// <summary>The class row an asset is linked to: its own link, else the class's shared row, else a new one.</summary>
        public static TSingleGroup CreateCCALink(TSingleGroup assetRow, TExpandingGroup ccaTable, TExpandingGroup assetTable, TExpandingGroup ccaLink, TExpandingGroup itcTable)
        {
            TSingleGroup row = assetRow.FindLinkSingle(ccaTable);
            if (row != null)
                return row;
            row = ccaTable.Groups.FirstOrDefault(r => r.R[0] == assetRow[5] && r.B[0] != 1);
            if (row == null)
            {
                row = ccaTable[ccaTable.AddGroup()];
                row[0] = assetRow[5];
            }
            assetRow.AddLink(row);
            return row;
        }

        /// <summary>The class row fed by an investment tax credit row; an empty credit row has none.</summary>
        public static TSingleGroup CreateT2038CCALink_2009(TSingleGroup t2038Row, TExpandingGroup ccaClass, TExpandingGroup assetTable, TExpandingGroup stubCCALink, TExpandingGroup t2038Table, bool quebec)
        {
            if (t2038Row.IsEmpty())
            {
                t2038Row.RemoveLink(ccaClass);
                return null;
            }
            return CreateLink(t2038Row, ccaClass);
        }

        /// <summary>Unlinks the rows of dest fed by a source row (client's or spouse's) whose gain type is not one of the types.</summary>
        public static void CheckGainType(TExpandingGroup source, TExpandingGroup spouseSource, TExpandingGroup dest, params TGainType[] types)
        {
            foreach (TSingleGroup row in dest.Groups)
            {
                foreach (TSingleGroup linked in Linked(row).OfType<TSingleGroup>().ToList())
                {
                    if ((BelongsTo(linked, source) || (spouseSource != null && BelongsTo(linked, spouseSource)))
                        && !types.Contains((TGainType)linked.B[0]))
                        row.RemoveLink(linked);
                }
            }
        }

        public static void RemoveUnlinkedGroups(TExpandingGroup[] sources, TExpandingGroup dest) =>
            RemoveRows(dest, row => !LinkedInto(row, sources));

        public static void RemoveUnlinkedGroups(TExpandingGroup[] sources, TSingleGroup[] groups, TExpandingGroup dest) =>
            RemoveRows(dest, row => !LinkedInto(row, sources.Concat<TPrimativeGroup>(groups)));

        public static void RemoveUnlinkedGroupsAndForms(TExpandingGroup[] sources, TMultiForm[] forms, TExpandingGroup dest) =>
            RemoveRows(dest, row => !LinkedInto(row, sources.Concat<TPrimativeGroup>(forms)));

        public static void RemoveUnlinkedGroupsAndFormsNew(TExpandingGroup[] sources, TMultiExpanding[] tableForms, TMultiForm[] forms, TExpandingGroup dest) =>
            RemoveRows(dest, row => !LinkedInto(row, sources.Concat<TPrimativeGroup>(tableForms).Concat(forms)));

        /// <summary>
        /// For a table that holds both rows fed by slips and rows typed in: a row marked with the flag on a field
        /// (a fed row) goes when no source row feeds it any more; typed rows stay.
        /// </summary>
        public static void RemoveDualTableUnlinkedGroups(uint flag, TExpandingGroup[] sources, TExpandingGroup dest) =>
            RemoveRows(dest, row => !LinkedInto(row, sources) && HasFlag(row, (FieldFlags)flag));

        /// <summary>Removes the rows of dest that no copy of the forms feeds.</summary>
        public static void RemoveUnlinkedMultiForms(TMultiExpanding[] tableForms, TMultiForm[] forms, TExpandingGroup dest) =>
            RemoveRows(dest, row => !LinkedInto(row, tableForms.Concat<TPrimativeGroup>(forms)));

        /// <summary>
        /// Links each source row to a row of dest and copies the listed fields into it. Unless appending, rows of
        /// dest that no source row feeds are removed; skipEmpty leaves empty source rows out.
        /// </summary>
        public static void LinkAndCopyTables(TExpandingGroup source, TExpandingGroup dest, int[] reals, int[] strings, int[] bytes = null, bool append = false, bool skipEmpty = false)
        {
            foreach (TSingleGroup row in source.Groups.ToList())
            {
                if (skipEmpty && row.IsEmpty())
                {
                    row.RemoveLink(dest);
                    continue;
                }
                CopyFields(CreateLink(row, dest), row, reals, strings, bytes ?? None);
            }
            if (!append)
                RemoveUnlinkedGroups(new[] { source }, dest);
        }

        // ---- Copies -------------------------------------------------------------------------------

        /// <summary>Adds a row to dest for each source row, with the listed fields.</summary>
        public static void CopyExpandableTable(IExpandingGroup dest, IExpandingGroup source, int[] reals, int[] strings, int[] bytes)
        {
            for (int i = 0, count = source.GroupCount; i < count; i++)
                CopyFields(AddRow(dest), source.Group(i), reals, strings, bytes);
        }

        /// <summary>Adds a row to dest for each source row; dest field destX[k] takes source field sourceX[k].</summary>
        public static void CopyExpandableTableComparative(IExpandingGroup dest, IExpandingGroup source, int[] destReals, int[] destStrings, int[] destBytes, int[] sourceReals, int[] sourceStrings, int[] sourceBytes)
        {
            for (int i = 0, count = source.GroupCount; i < count; i++)
                CopyTableRow(AddRow(dest), source.Group(i), destReals, destStrings, destBytes, sourceReals, sourceStrings, sourceBytes);
        }

        public static void CopyTableRow(ISingleGroup dest, ISingleGroup source, int[] reals, int[] strings, int[] bytes) =>
            CopyFields(dest, source, reals, strings, bytes);

        public static void CopyTableRow(ISingleGroup dest, ISingleGroup source, int[] destReals, int[] destStrings, int[] destBytes, int[] sourceReals, int[] sourceStrings, int[] sourceBytes)
        {
            for (int k = 0; k < destReals.Length; k++) dest.R[destReals[k]] = source.R[sourceReals[k]];
            for (int k = 0; k < destStrings.Length; k++) dest.S[destStrings[k]] = source.S[sourceStrings[k]];
            for (int k = 0; k < destBytes.Length; k++) dest.B[destBytes[k]] = source.B[sourceBytes[k]];
        }

        /// <summary>Adds a row to dest for every source slip, with the slip's identity (its texts and codes, not last
        /// year's amounts); the flags are set on each copied field.</summary>
        public static void CopySlips(IExpandingGroup dest, IExpandingGroup source, int flags)
        {
            for (int r = 0, count = source.GroupCount; r < count; r++)
            {
                ISingleGroup row = source.Group(r), copy = AddRow(dest);
                CopyFields(copy, row, new int[0], Enumerable.Range(0, Math.Min(copy.StringCount, row.StringCount)).ToArray(),
                    Enumerable.Range(0, Math.Min(copy.ByteCount, row.ByteCount)).ToArray());
                for (int i = 0; i < copy.StringCount; i++) copy.SF[i] = (FieldFlags)copy.SF[i] | (FieldFlags)flags;
                for (int i = 0; i < copy.ByteCount; i++) copy.BF[i] = (FieldFlags)copy.BF[i] | (FieldFlags)flags;
            }
        }

        /// <summary>Makes the second table the same length as the first and copies the listed fields with their flags.</summary>
        public static void Copy2ExpandingGroupsAndFlags(TExpandingGroup source, TExpandingGroup dest, int[] reals, int[] strings, int[] bytes = null)
        {
            dest.GroupCount = source.GroupCount;
            for (int i = 0; i < source.GroupCount; i++)
            {
                TSingleGroup from = source[i], to = dest[i];
                CopyFields(to, from, reals, strings, bytes);
                foreach (int r in reals) to.RF[r] = from.RF[r];
                foreach (int s in strings) to.SF[s] = from.SF[s];
                foreach (int b in bytes ?? None) to.BF[b] = from.BF[b];
            }
        }

        /// <summary>Keeps the owners table of the second form equal to the first's (every field both rows hold).</summary>
        public static void ShareBusinessOwners(TExpandingGroup owners, TExpandingGroup dest)
        {
            dest.GroupCount = owners.GroupCount;
            for (int i = 0; i < owners.GroupCount; i++)
                CopyAll(dest[i], owners[i]);
        }

        /// <summary>The printed owners list is the owners table's non-empty rows.</summary>
        public static void CopyPrintedOwnersTable(TExpandingGroup printed, TExpandingGroup owners) => CopyNonEmptyRows(printed, owners);

        /// <summary>The asset list is printed (flag byte 0) only when it has a row with data.</summary>
        public static void AssetListPrintCondition(ISingleGroup print, TExpandingGroup assets) =>
            print.B[0] = (byte)(assets.Groups.Any(r => !r.IsEmpty()) ? 1 : 0);

        public static void CopyReals(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) dest.R[i] = source.R[i]; }
        public static void CopyStrings(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) dest.S[i] = source.S[i]; }
        public static void CopyBooleans(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) dest.B[i] = source.B[i]; }
        public static void BooleanWithoutCondition(ISingleGroup dest, ISingleGroup source, params int[] indexes) => CopyBooleans(dest, source, indexes);

        /// <summary>Row by row, for the rows both tables have.</summary>
        public static void BooleanWithoutCondition(TExpandingGroup dest, TExpandingGroup source, params int[] indexes)
        {
            for (int i = 0; i < Math.Min(dest.GroupCount, source.GroupCount); i++)
                CopyBooleans(dest[i], source[i], indexes);
        }

        /// <summary>Copies the fields that were entered over the calculation in the source.</summary>
        public static void RealCopyIfOverridden(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) if (Entered(source.RF[i])) dest.R[i] = source.R[i]; }
        public static void StringCopyIfOverridden(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) if (Entered(source.SF[i])) dest.S[i] = source.S[i]; }
        public static void BooleanCopyIfOverridden(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) if (Entered(source.BF[i])) dest.B[i] = source.B[i]; }
        public static void BooleanCopyIfTrue(ISingleGroup dest, ISingleGroup source, params int[] indexes) { foreach (int i in indexes) if (source.B[i] != 0) dest.B[i] = source.B[i]; }

        /// <summary>Carries a value only when the two last-year figures it comes from differ.</summary>
        public static void IfDifReal(ISingleGroup dest, int index, decimal value, decimal other) { if (value != other) dest.R[index] = value; }
        public static void IfDifByte(ISingleGroup dest, int index, byte value, byte other) { if (value != other) dest.B[index] = value; }

        // ---- Spouse sharing and field states -----------------------------------------------------

        /// <summary>A value entered on either spouse's field is given to the other's; the first wins when both are entered.</summary>
        public static void SpouseShare2Values(ISingleGroup a, int ia, ISingleGroup b, int ib)
        {
            if (b == null) return;
            if (Entered(a.RF[ia])) { b.R[ib] = a.R[ia]; b.RF[ib] = (FieldFlags)b.RF[ib] | FieldFlags.HasOverride; }
            else if (Entered(b.RF[ib])) { a.R[ia] = b.R[ib]; a.RF[ia] = (FieldFlags)a.RF[ia] | FieldFlags.HasOverride; }
        }

        public static void SpouseShare2Strings(ISingleGroup a, int ia, ISingleGroup b, int ib)
        {
            if (b == null) return;
            if (Entered(a.SF[ia])) { b.S[ib] = a.S[ia]; b.SF[ib] = (FieldFlags)b.SF[ib] | FieldFlags.HasOverride; }
            else if (Entered(b.SF[ib])) { a.S[ia] = b.S[ib]; a.SF[ia] = (FieldFlags)a.SF[ia] | FieldFlags.HasOverride; }
        }

        public static void SpouseShare2Bytes(ISingleGroup a, int ia, ISingleGroup b, int ib)
        {
            if (b == null) return;
            if (Entered(a.BF[ia])) { b.B[ib] = a.B[ia]; b.BF[ib] = (FieldFlags)b.BF[ib] | FieldFlags.HasOverride; }
            else if (Entered(b.BF[ib])) { a.B[ia] = b.B[ib]; a.BF[ia] = (FieldFlags)a.BF[ia] | FieldFlags.HasOverride; }
        }

        /// <summary>Drops the entered-over-calculation state of the listed fields on both groups, so the calculation fills them.</summary>
        public static void OverrideFields(ISingleGroup a, ISingleGroup b, int[] reals, int[] strings, int[] bytes)
        {
            foreach (ISingleGroup g in new[] { a, b }.Where(g => g != null))
            {
                foreach (int i in reals) g.RF[i] = (FieldFlags)g.RF[i] & ~FieldFlags.HasOverride;
                foreach (int i in strings) g.SF[i] = (FieldFlags)g.SF[i] & ~FieldFlags.HasOverride;
                foreach (int i in bytes) g.BF[i] = (FieldFlags)g.BF[i] & ~FieldFlags.HasOverride;
            }
        }

        /// <summary>Makes the listed fields read-only (or editable again) on the row and the spouse's row.</summary>
        public static void CCASetNonEdit(ISingleGroup row, ISingleGroup spouseRow, bool nonEdit, int[] reals, int[] strings, int[] bytes)
        {
            foreach (ISingleGroup g in new[] { row, spouseRow }.Where(g => g != null))
            {
                foreach (int i in reals) g.RF[i] = SetFlag(g.RF[i], FieldFlags.ReadOnly, nonEdit);
                foreach (int i in strings) g.SF[i] = SetFlag(g.SF[i], FieldFlags.ReadOnly, nonEdit);
                foreach (int i in bytes) g.BF[i] = SetFlag(g.BF[i], FieldFlags.ReadOnly, nonEdit);
            }
        }

        /// <summary>Marks a field as carried forward from last year.</summary>
        public static void ShowAsCForward(ISingleGroup group, byte kind, int index)
        {
            if (kind == (byte)OFDType.ofdString) group.SF[index] = (FieldFlags)group.SF[index] | FieldFlags.fForwarded;
            else if (kind == (byte)OFDType.ofdByte) group.BF[index] = (FieldFlags)group.BF[index] | FieldFlags.fForwarded;
            else group.RF[index] = (FieldFlags)group.RF[index] | FieldFlags.fForwarded;
        }

        /// <summary>The spouse's row at the same place in the table, if there is one.</summary>
        public static TSingleGroup FindSpouseCCARow(TExpandingGroup table, int slipNo) =>
            table != null && slipNo >= 0 && slipNo < table.GroupCount ? table[slipNo] : null;

        // ---- Sums ---------------------------------------------------------------------------------

        /// <summary>Sum of a column over the carry-forward rows of the given years (year in the row's first string).</summary>
        public static decimal CalcCapGainsCFWDYear(TExpandingGroup table, string[] years, int column) =>
            table.Groups.Where(r => years.Contains((r.S[0] ?? string.Empty).Trim())).Sum(r => r.R[column]);

        /// <summary>Income of a self-employment table: the column's total.</summary>
        public static decimal GetSelfEmployIncome(TExpandingGroup table, int column) => table.SumSlips(column);

        /// <summary>
        /// Sum of a business form's field over its copies; with ownerShare, each copy counts at the filer's
        /// percentage (first owner row, field 0).
        /// </summary>
        public static decimal SumBusinessForm(TMultiSingle forms, TMultiExpanding owners, int index, bool ownerShare)
        {
            decimal sum = 0m;
            for (int i = 0; i < forms.CopyCount; i++)
            {
                decimal value = forms[i].R[index];
                if (ownerShare && i < owners.CopyCount && owners[i].GroupCount > 0)
                    value = MathUtil.CDollar(value * owners[i][0].R[0] / 100m);
                sum += value;
            }
            return sum;
        }

        /// <summary>
        /// CCA of a class table: the Quebec CCA table's CCA column (9, which CalcTP1Business_AddCCAToTable fills),
        /// or with personalPart the personal-use part (column 17); onlyPositive leaves out negative rows.
        /// </summary>
        public static decimal SumTP80CCA(TExpandingGroup classTable, bool personalPart, bool onlyPositive = false) =>
            classTable.Groups.Select(r => r.R[personalPart ? 17 : 9]).Where(v => !onlyPositive || v > 0m).Sum();

        /// <summary>Land (class 90) additions (field 7) and dispositions (field 16) of the asset list, into summary fields 15 and 16.</summary>
        public static void SumLandAdditionsAndDispositions(TExpandingGroup assets, TSingleGroup summary, bool append)
        {
            var land = assets.Groups.Where(r => r.R[5] == 90m).ToList();
            summary[15] = (append ? summary[15] : 0m) + land.Sum(r => r.R[7]);
            summary[16] = (append ? summary[16] : 0m) + land.Sum(r => r.R[16]);
        }

        // ---- Text ---------------------------------------------------------------------------------

        public static string PadZeroes(string text, int width) => (text ?? string.Empty).Trim().PadLeft(width, '0');

        /// <summary>One address line from its parts, blanks left out.</summary>
        public static string CreateAddress(this string street, string unit, string city, string province, string postalCode, string country)
        {
            string Join(string sep, params string[] parts) => string.Join(sep, parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
            return Join(", ", Join(" ", street, unit), city, Join(" ", province, postalCode), country);
        }

        /// <summary>" (p% of amount * rate)" after a description; nothing when the whole amount counts at rate 1.</summary>
        public static string PercentOf(decimal actual, decimal taxable, double percent, double rate)
        {
            if (percent == 100d && rate == 1d)
                return string.Empty;
            string text = " (" + percent.ToString("0.0", CultureInfo.CurrentCulture) + "% of " + (actual != 0m ? actual : taxable).ToString("0.00", CultureInfo.CurrentCulture);
            return text + (rate != 1d ? " * " + rate.ToString("0.00##", CultureInfo.CurrentCulture) : string.Empty) + ")";
        }

        private static readonly string[][] ProvinceNames =
        {
            new string[0],
            new[] { "British Columbia", "Colombie-Britannique" }, new[] { "Alberta" }, new[] { "Saskatchewan" },
            new[] { "Manitoba" }, new[] { "Ontario" }, new[] { "Quebec", "Québec", "QB", "PQ" },
            new[] { "New Brunswick", "Nouveau-Brunswick" }, new[] { "Nova Scotia", "Nouvelle-Écosse" },
            new[] { "Prince Edward Island", "Île-du-Prince-Édouard", "PEI", "IPE" },
            new[] { "Newfoundland and Labrador", "Newfoundland", "Terre-Neuve-et-Labrador", "Terre-Neuve", "NF", "TN" },
            new[] { "Yukon" }, new[] { "Northwest Territories", "Territoires du Nord-Ouest", "NWT", "TNO", "TN-O" },
            new string[0], new string[0], new string[0], new string[0], new[] { "Nunavut" },
        };

        /// <summary>The T1 province number of a province given by code or by English or French name; 0 when none.</summary>
        public static int T1Post2001ProvinceToNumberWithFrench(string province)
        {
            string text = (province ?? string.Empty).Trim().TrimEnd('.');
            string[] codes = T1ProvinceConst.T1Post2001ProvinceAbbreviations;
            for (int i = 1; i < codes.Length; i++)
            {
                if (string.Equals(codes[i], text, StringComparison.OrdinalIgnoreCase)
                    || ProvinceNames[i].Any(n => string.Compare(n, text, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0))
                    return i;
            }
            return 0;
        }

        /// <summary>The two-letter code of a province given by code or name; empty when not a province.</summary>
        public static string T1Post2001ProvinceToProvinceAbbrev(string province)
        {
            int number = T1Post2001ProvinceToNumberWithFrench(province);
            return number > 0 ? T1ProvinceConst.T1Post2001ProvinceAbbreviations[number] : string.Empty;
        }

        // ---- Helpers ------------------------------------------------------------------------------

        private static IEnumerable<TPrimativeGroup> Linked(TPrimativeGroup group) =>
            group.FLinks == null ? Enumerable.Empty<TPrimativeGroup>() : group.FLinks.Cast<TPrimativeGroup>();

        /// <summary>True when the group is the owner or one of its copies or rows.</summary>
        private static bool BelongsTo(TPrimativeGroup group, TPrimativeGroup owner)
        {
            for (TPrimativeGroup g = group; g != null; g = g.Owner)
                if (g == owner) return true;
            return false;
        }

        private static bool LinkedInto(TPrimativeGroup row, IEnumerable<TPrimativeGroup> owners) =>
            Linked(row).Any(g => owners.Any(o => o != null && BelongsTo(g, o)));

        private static void RemoveRows(TExpandingGroup dest, Func<TSingleGroup, bool> remove)
        {
            for (int i = dest.GroupCount - 1; i >= 0; i--)
            {
                if (remove(dest[i]))
                {
                    dest[i].RemoveAllLinks();
                    dest.DeleteGroup(i);
                }
            }
        }

        private static ISingleGroup AddRow(IExpandingGroup table)
        {
            int row = table.GroupCount;
            table.GroupCount = row + 1;
            return table.Group(row);
        }

        private static void CopyFields(ISingleGroup dest, ISingleGroup source, int[] reals, int[] strings, int[] bytes)
        {
            foreach (int i in reals) dest.R[i] = source.R[i];
            foreach (int i in strings) dest.S[i] = source.S[i];
            foreach (int i in bytes ?? new int[0]) dest.B[i] = source.B[i];
        }

        private static void CopyAll(ISingleGroup dest, ISingleGroup source) =>
            CopyFields(dest, source, Enumerable.Range(0, Math.Min(dest.RealCount, source.RealCount)).ToArray(),
                Enumerable.Range(0, Math.Min(dest.StringCount, source.StringCount)).ToArray(),
                Enumerable.Range(0, Math.Min(dest.ByteCount, source.ByteCount)).ToArray());

        private static void CopyNonEmptyRows(TExpandingGroup dest, TExpandingGroup source)
        {
            dest.Clear();
            foreach (TSingleGroup row in source.Groups.Where(r => !r.IsEmpty()).ToList())
                CopyAll(dest[dest.AddGroup()], row);
        }

        private static bool Entered(TFieldFlagValue flags) => ((FieldFlags)flags & FieldFlags.HasOverride) != 0;

        private static TFieldFlagValue SetFlag(TFieldFlagValue flags, FieldFlags flag, bool on) =>
            on ? (FieldFlags)flags | flag : (FieldFlags)flags & ~flag;

        private static bool HasFlag(ISingleGroup row, FieldFlags flag) =>
            row.RF.Any(f => ((FieldFlags)f & flag) != 0) || row.SF.Any(f => ((FieldFlags)f & flag) != 0) || row.BF.Any(f => ((FieldFlags)f & flag) != 0);
    }
}
