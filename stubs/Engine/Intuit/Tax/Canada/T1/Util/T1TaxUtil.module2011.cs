// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.T1TaxUtil (members the carry-forward of last year's
// return uses): copy last year's fields (amounts R, texts S, choices B, by index) into this year's groups and rows.
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T1.Util
{
    public partial class T1TaxUtil
    {
        public static void CopyReals(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                target.R[i] = source.R[i];
        }

        public static void CopyStrings(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                target.S[i] = source.S[i];
        }

        public static void CopyBooleans(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                target.B[i] = source.B[i];
        }

        /// <summary>Copies the amounts that last year's user entered over the calculation.</summary>
        public static void RealCopyIfOverridden(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                if (source.RF[i].True(FieldFlags.HasOverride))
                    target.R[i] = source.R[i];
        }

        public static void StringCopyIfOverridden(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                if (source.SF[i].True(FieldFlags.HasOverride))
                    target.S[i] = source.S[i];
        }

        public static void BooleanCopyIfOverridden(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                if (source.BF[i].True(FieldFlags.HasOverride))
                    target.B[i] = source.B[i];
        }

        /// <summary>Copies the choices that were set (nonzero) last year.</summary>
        public static void BooleanCopyIfTrue(ISingleGroup target, ISingleGroup source, params int[] indexes)
        {
            foreach (int i in indexes)
                if (source.B[i] != 0)
                    target.B[i] = source.B[i];
        }

        /// <summary>Sets a (Quebec) amount only where it differs from the other (federal) one, and marks it
        /// entered; where they agree the field keeps following its calculation.</summary>
        public static void IfDifReal(ISingleGroup target, int index, decimal value, decimal other)
        {
            if (value != other)
            {
                target.R[index] = value;
                target.AndOrRF(index, FieldFlags.All, FieldFlags.HasOverride);
            }
        }

        public static void IfDifByte(ISingleGroup target, int index, byte value, byte other)
        {
            if (value != other)
            {
                target.B[index] = value;
                target.AndOrBF(index, FieldFlags.All, FieldFlags.HasOverride);
            }
        }

        /// <summary>Marks a choice field as carried forward (the field kind is given as its OFDType number).</summary>
        public static void ShowAsCForward(ISingleGroup group, byte fieldKind, int index)
        {
            group.AndOrBF(index, FieldFlags.All, FieldFlags.CarryForward);
        }

        /// <summary>Copies fields of one row: amounts, texts and choices by index; the comparative amounts are also
        /// marked as last year's (comparative load); the float and date lists are amounts too.</summary>
        public static void CopyTableRow(ISingleGroup target, ISingleGroup source, int[] reals, int[] strings, int[] bytes,
            int[] comparativeReals = null, int[] floats = null, int[] dates = null)
        {
            CopyReals(target, source, reals);
            CopyStrings(target, source, strings);
            CopyBooleans(target, source, bytes);
            CopyReals(target, source, floats ?? new int[0]);
            CopyReals(target, source, dates ?? new int[0]);
            foreach (int i in comparativeReals ?? new int[0])
            {
                target.R[i] = source.R[i];
                target.AndOrRF(i, FieldFlags.All, FieldFlags.cmbComparativeLoad);
            }
        }

        /// <summary>Adds a row to this year's table for each of last year's rows and copies its fields.</summary>
        public static void CopyExpandableTableComparative(TExpandingGroup thisYear, IExpandingGroup lastYear, int[] reals, int[] strings, int[] bytes,
            int[] comparativeReals, int[] floats, int[] dates)
        {
            if (lastYear == null)
                return;
            for (int row = 0; row < lastYear.GroupCount; row++)
                CopyTableRow(thisYear.GetBlank(), lastYear.Group(row), reals, strings, bytes, comparativeReals, floats, dates);
        }

        public static void CopyExpandableTable(TExpandingGroup thisYear, IExpandingGroup lastYear, int[] reals, int[] strings, int[] bytes)
        {
            CopyExpandableTableComparative(thisYear, lastYear, reals, strings, bytes, null, null, null);
        }

        /// <summary>Carries last year's slips (from that row on) as new slips with their texts (payer, description)
        /// and choices; their amounts are this year's to enter.</summary>
        public static void CopySlips(TExpandingGroup thisYear, IExpandingGroup lastYear, int firstRow)
        {
            if (lastYear == null)
                return;
            for (int row = firstRow; row < lastYear.GroupCount; row++)
            {
                ISingleGroup source = lastYear.Group(row);
                ISingleGroup target = thisYear.GetBlank();
                for (int i = 0; i < source.StringCount && i < target.StringCount; i++)
                    target.S[i] = source.S[i];
                for (int i = 0; i < source.ByteCount && i < target.ByteCount; i++)
                    target.B[i] = source.B[i];
            }
        }
    }
}
