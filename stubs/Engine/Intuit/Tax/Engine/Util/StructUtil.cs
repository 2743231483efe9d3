// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructUtil, helpers that set, share and copy values
// between groups: "2" helpers write the same value in two groups (the second may be absent: no spouse);
// Share* copy from the first group or reference to the others, with the field flags.
using System;
using System.Linq;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Util
{
    public partial class StructUtil
    {
        /// <summary>A field of a group: its amount, string or byte depending on how it is used.</summary>
        public class TValueRef
        {
            public readonly ISingleGroup Group;
            public readonly int Index;

            public TValueRef(ISingleGroup group, int index)
            {
                Group = group;
                Index = index;
            }
        }

        public const int MaxSENDErrors = 10;
        public const int MaxSFDRecords = 300;

        public const string ModuleOptionsKey_AllowFamilyLinking = "AllowFamilyLinking";
        public const string ModuleOptionsKey_CarryforwardFormSelection = "CarryforwardFormSelection";
        public const string ModuleOptionsKey_CarryforwardPartner = "CarryforwardPartner";
        public const string ModuleOptionsKey_CarryforwardPreparer = "CarryforwardPreparer";
        public const string ModuleOptionsKey_CarryforwardReviewer = "CarryforwardReviewer";
        public const string ModuleOptionsKey_CarryforwardToSameLocation = "CarryforwardToSameLocation";
        public const string ModuleOptionsKey_DefaultPartner = "DefaultPartner";
        public const string ModuleOptionsKey_DefaultPreparer = "DefaultPreparer";
        public const string ModuleOptionsKey_UpdatePreparerInfo = "UpdatePreparerInfo";

        public static TValueRef ValueRef(ISingleGroup group, int index) => new TValueRef(group, index);

        // Writing the same value in two groups
        public static void Spouse2Values(ISingleGroup group, ISingleGroup other, int index, decimal value)
        {
            group.R[index] = value;
            if (other != null) other.R[index] = value;
        }

        /// <summary>The value goes in group and in the row of otherTable.</summary>
        public static void Spouse2Values(ISingleGroup group, TExpandingGroup otherTable, int row, int index, decimal value)
        {
            Spouse2Values(group, otherTable?[row], index, value);
        }

        public static void Spouse2Bytes(ISingleGroup group, ISingleGroup other, int index, byte value)
        {
            group.B[index] = value;
            if (other != null) other.B[index] = value;
        }

        public static void Spouse2Strings(ISingleGroup group, ISingleGroup other, int index, string value, FieldFlags flags = FieldFlags.None)
        {
            Assign2Strings(group, index, other, index, value, flags);
        }

        public static void Assign2Values(ISingleGroup group1, int index1, ISingleGroup group2, int index2, decimal value)
        {
            group1.R[index1] = value;
            if (group2 != null) group2.R[index2] = value;
        }

        public static void Assign2Bytes(ISingleGroup group1, int index1, ISingleGroup group2, int index2, byte value)
        {
            group1.B[index1] = value;
            if (group2 != null) group2.B[index2] = value;
        }

        public static void Assign2Strings(ISingleGroup group1, int index1, ISingleGroup group2, int index2, string value, FieldFlags flags)
        {
            group1.S[index1] = value ?? string.Empty;
            group1.SF[index1] = flags;
            if (group2 == null) return;
            group2.S[index2] = value ?? string.Empty;
            group2.SF[index2] = flags;
        }

        public static void AssignValues(TValueRef[] refs, decimal value)
        {
            foreach (var r in refs) r.Group.R[r.Index] = value;
        }

        public static void AssignValues(TValueRef ref1, decimal value) => AssignValues(new[] { ref1 }, value);
        public static void AssignValues(TValueRef ref1, TValueRef ref2, decimal value) => AssignValues(new[] { ref1, ref2 }, value);
        public static void AssignValues(TValueRef ref1, TValueRef ref2, TValueRef ref3, decimal value) => AssignValues(new[] { ref1, ref2, ref3 }, value);
        public static void AssignValues(TValueRef ref1, TValueRef ref2, TValueRef ref3, TValueRef ref4, decimal value) => AssignValues(new[] { ref1, ref2, ref3, ref4 }, value);

        public static void AssignStrings(TValueRef[] refs, string value, FieldFlags flags)
        {
            foreach (var r in refs)
            {
                r.Group.S[r.Index] = value ?? string.Empty;
                r.Group.SF[r.Index] = flags;
            }
        }

        // Initial values: a field keeps what the user entered over it
        private static bool Entered(TFieldFlagValue flags) => ((FieldFlags)flags & (FieldFlags.HasOverride | FieldFlags.Modified)) != 0;

        public static void InitializeValues(decimal value, params TValueRef[] refs)
        {
            foreach (var r in refs)
                if (!Entered(r.Group.RF[r.Index])) r.Group.R[r.Index] = value;
        }

        public static void InitializeBooleans(int value, params TValueRef[] refs)
        {
            foreach (var r in refs)
                if (!Entered(r.Group.BF[r.Index])) r.Group.B[r.Index] = (byte)value;
        }

        public static void InitializeStrings(string value, params TValueRef[] refs)
        {
            foreach (var r in refs)
                if (!Entered(r.Group.SF[r.Index])) r.Group.S[r.Index] = value ?? string.Empty;
        }

        // Sharing: the first field's value and flags go to the others
        public static void Share2Values(ISingleGroup source, int sourceIndex, ISingleGroup target, int targetIndex)
        {
            if (source == null || target == null) return;
            target.R[targetIndex] = source.R[sourceIndex];
            target.RF[targetIndex] = source.RF[sourceIndex];
        }

        public static void Share2Strings(ISingleGroup source, int sourceIndex, ISingleGroup target, int targetIndex)
        {
            if (source == null || target == null) return;
            target.S[targetIndex] = source.S[sourceIndex];
            target.SF[targetIndex] = source.SF[sourceIndex];
        }

        public static void Share2Bytes(ISingleGroup source, int sourceIndex, ISingleGroup target, int targetIndex)
        {
            if (source == null || target == null) return;
            target.B[targetIndex] = source.B[sourceIndex];
            target.BF[targetIndex] = source.BF[sourceIndex];
        }

        public static void ShareValues(params TValueRef[] refs)
        {
            foreach (var r in refs.Skip(1)) Share2Values(refs[0].Group, refs[0].Index, r.Group, r.Index);
        }

        public static void ShareStrings(params TValueRef[] refs)
        {
            foreach (var r in refs.Skip(1)) Share2Strings(refs[0].Group, refs[0].Index, r.Group, r.Index);
        }

        public static void ShareBytes(params TValueRef[] refs)
        {
            foreach (var r in refs.Skip(1)) Share2Bytes(refs[0].Group, refs[0].Index, r.Group, r.Index);
        }

        public static void ShareValueList(ISingleGroup source, ISingleGroup target, short[] indexes)
        {
            foreach (var i in indexes) Share2Values(source, i, target, i);
        }

        public static void ShareStringList(ISingleGroup source, ISingleGroup target, short[] indexes)
        {
            foreach (var i in indexes) Share2Strings(source, i, target, i);
        }

        public static void OppositeBytes(ISingleGroup source, int sourceIndex, ISingleGroup target, int targetIndex)
        {
            if (source == null || target == null) return;
            target.B[targetIndex] = (byte)(source.B[sourceIndex] == 0 ? 1 : 0);
        }

        /// <summary>Yes (1) on one side is No (2) on the other, and the other way round.</summary>
        public static void OppositeBytesYesAndNo(ISingleGroup source, int sourceIndex, ISingleGroup target, int targetIndex)
        {
            if (source == null || target == null) return;
            var b = source.B[sourceIndex];
            target.B[targetIndex] = (byte)(b == 1 ? 2 : b == 2 ? 1 : 0);
        }

        public static void CopySingleGroupAndFlags(ISingleGroup source, ISingleGroup target)
        {
            if (source != null && target != null) target.CopyGroup(source);
        }

        // Tables
        /// <summary>The target table gets as many rows as the source and the given fields of each row.</summary>
        public static void Copy2ExpandingGroups(TExpandingGroup source, TExpandingGroup target, int[] reals, int[] strings, int[] bytes = null)
        {
            if (source == null || target == null) return;
            target.GroupCount = source.GroupCount;
            for (var row = 0; row < source.GroupCount; row++)
            {
                foreach (var i in reals ?? new int[0]) Share2Values(source[row], i, target[row], i);
                foreach (var i in strings ?? new int[0]) Share2Strings(source[row], i, target[row], i);
                foreach (var i in bytes ?? new int[0]) Share2Bytes(source[row], i, target[row], i);
            }
        }

        public static void Share2ExpandingGroups(TExpandingGroup source, TExpandingGroup target, int[] reals, int[] strings, int[] bytes = null)
        {
            Copy2ExpandingGroups(source, target, reals, strings, bytes);
        }

        /// <summary>As Share2ExpandingGroups; with no fields given, every field of the rows.</summary>
        public static void Share2ExpandingGroupsAndFlags(TExpandingGroup source, TExpandingGroup target, int[] reals = null, int[] strings = null, int[] bytes = null)
        {
            if (source == null || target == null) return;
            if (reals == null && strings == null && bytes == null)
            {
                reals = Enumerable.Range(0, Math.Min(source.RealCount, target.RealCount)).ToArray();
                strings = Enumerable.Range(0, Math.Min(source.StringCount, target.StringCount)).ToArray();
                bytes = Enumerable.Range(0, Math.Min(source.ByteCount, target.ByteCount)).ToArray();
            }
            Copy2ExpandingGroups(source, target, reals, strings, bytes);
        }

        /// <summary>True when the row is absent or empty in the given fields.</summary>
        public static bool TableRowIsEmpty(TExpandingGroup table, int row, int[] reals, int[] strings, int[] bytes)
        {
            return row < 0 || row >= table.GroupCount || table[row].IsEmptyIncludes(reals, strings, bytes);
        }

        /// <summary>Moves a row of one table to the end of another.</summary>
        public static void TransferGroup(TExpandingGroup source, int row, TExpandingGroup target)
        {
            target[target.AddGroup()].CopyGroup(source[row]);
            source.DeleteGroup(row);
        }

        public static void AddErrorToErrorArray(ref int[] errors, int errorCode, int maxErrors)
        {
            errors = errors ?? new int[0];
            if (errors.Length < maxErrors) errors = errors.Concat(new[] { errorCode }).ToArray();
        }
    }
}
