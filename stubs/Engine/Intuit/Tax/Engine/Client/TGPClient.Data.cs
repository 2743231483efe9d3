// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, finding the return's data: a group by its
// field code or id, a copy of a multi-copy form, a field's value by its path; combinations (the forms copied
// together) and the flags of a field.
using System;
using System.Linq;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient
    {
        /// <summary>What reads the return's field codes: the return itself (its groups by name).</summary>
        public TGPClient Evaluator => this;

        public static TFieldCode GetFieldCode(int groupID, int copyNo, int slipNo, int index, FieldData fdType) =>
            new TFieldCode(groupID, copyNo, slipNo, index, fdType);

        /// <summary>The single group (the form copy, or the table row) a field code points at. A copy or row that
        /// does not exist yet is made when create is set; otherwise null is returned for it.</summary>
        public TSingleGroup GroupByFieldCode(IFieldCode fieldCode, bool create = false)
        {
            if (fieldCode == null)
                return null;
            return SingleGroupOf(GroupByID(fieldCode.GroupID), fieldCode.CopyNo, fieldCode.SlipNo, create);
        }

        ISingleGroup ProFileTL.Client.IGPClient.GroupByFieldCode(IFieldCode fieldCode, bool create) => GroupByFieldCode(fieldCode, create);

        private static TSingleGroup SingleGroupOf(TPrimativeGroup group, int copyNo, int slipNo, bool create)
        {
            switch (group)
            {
                case TSingleGroup single:
                    return single;
                case TExpandingGroup table:
                    if (slipNo >= table.GroupCount && !create)
                        return null;
                    table.CheckGroup(slipNo);
                    return table[slipNo];
                case TMultiForm form:
                    if (copyNo >= form.CopyCount && !create)
                        return null;
                    return SingleGroupOf(form.Copy(copyNo), copyNo, slipNo, create);
                default:
                    return null;
            }
        }

        /// <summary>The copy of a multi-copy form (any other group is itself).</summary>
        public TPrimativeGroup GroupByID(int groupID, int copyNo)
        {
            TPrimativeGroup group = GroupByID(groupID);
            return group is TMultiForm form ? form.Copy(copyNo) : group;
        }

        /// <summary>The copies of a multi-copy form (1 for any other group).</summary>
        public int GroupCount2(int groupID)
        {
            TPrimativeGroup group = GroupByID(groupID);
            return group is TMultiForm form ? form.CopyCount : group == null ? 0 : 1;
        }

        /// <summary>Makes sure the copy of that form exists (with its combination).</summary>
        public void CheckFormByGroupID(int groupID, short copyNo)
        {
            if (GroupByID(groupID) is TMultiForm form)
            {
                while (form.CopyCount <= copyNo)
                    form.AddCombination(FieldFlags.None);
            }
        }

        private TMultiForm CombinationForm(int combinationID) =>
            Groups.OfType<TMultiForm>().FirstOrDefault(f => f.CombinationID == combinationID);

        /// <summary>Adds a copy to each form of the combination; returns the new copy's number (-1 when the return
        /// has no such combination).</summary>
        public short AddCombination(short combinationID, FieldFlags flags = FieldFlags.None) => (short)(CombinationForm(combinationID)?.AddCombination(flags) ?? -1);

        /// <summary>The flags of the changes made to a copy of the combination (copy -1: to any copy).</summary>
        public FieldFlags CombinationChanges(short combinationID, int copyNo)
        {
            TMultiForm form = CombinationForm(combinationID);
            if (form == null)
                return FieldFlags.None;
            if (copyNo >= 0)
                return form.CombinationChanges(copyNo);
            FieldFlags changes = FieldFlags.None;
            for (int copy = 0, count = form.CountCombination(); copy < count; copy++)
                changes |= form.CombinationChanges(copy);
            return changes;
        }

        /// <summary>Attachments and check lists of form copies are the host's documents; the stand-in keeps none, so
        /// there is nothing to delete, scan or carry over.</summary>
        public void DeleteCombinationAttachments(int combinationID, int copyNo)
        {
        }

        public void DeleteCombinationCheckList(int combinationID, short copyNo)
        {
        }

        public void ScanForAttachments()
        {
        }

        public void TransferAttachments(ProFileTL.Client.IGPClient lastYear)
        {
        }

        public void TransferCheckMarks(ProFileTL.Client.IGPClient lastYear)
        {
        }

        private TFieldFlagValue[] FlagsOf(IFieldCode fieldCode)
        {
            TSingleGroup group = GroupByFieldCode(fieldCode);
            if (group == null)
                return null;
            switch (fieldCode.FDType)
            {
                case FieldData.Enumerated: return group.BF;
                case FieldData.Alpha: return group.SF;
                default: return group.RF;
            }
        }

        /// <summary>Adds the flags to the field the code points at (nothing when there is no such field).</summary>
        public void SetFlagByFieldCode(IFieldCode fieldCode, FieldFlags flags)
        {
            TFieldFlagValue[] fieldFlags = FlagsOf(fieldCode);
            if (fieldFlags != null && fieldCode.Index >= 0 && fieldCode.Index < fieldFlags.Length)
                fieldFlags[fieldCode.Index] |= flags;
        }

        /// <summary>The reviewer's mark on the field. Marks are put by a reviewer in the host's window, which is
        /// absent here: no field has one.</summary>
        public int GetReviewMark(IFieldCode fieldCode) => 0;
    }
}
