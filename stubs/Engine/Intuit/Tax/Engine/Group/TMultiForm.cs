// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TMultiForm, a form with several copies. The
// multi-copy forms of a client that share a CombinationID make one combination: a copy is added, inserted or
// deleted in all of them at once.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Group
{
    public abstract partial class TMultiForm : TPrimativeGroup, IEnumerable
    {
        protected TMultiForm(TGPClient client, string name, int realCount, int stringCount, int byteCount)
            : base(client, name)
        {
            RealCount = realCount;
            StringCount = stringCount;
            ByteCount = byteCount;
        }

        /// <summary>The layout of a copy.</summary>
        public int RealCount { get; }
        public int StringCount { get; }
        public int ByteCount { get; }

        private short? FCombinationID;

        /// <summary>The forms with the same CombinationID on a client are copied together (the form set's data
        /// structure tells the combination of each group).</summary>
        public short CombinationID
        {
            get { return FCombinationID ?? (short)(Client?.GPFormSet?.DataStructure[GroupID].CombinationID ?? GroupID); }
            set { FCombinationID = value; }
        }

        protected readonly List<TPrimativeGroup> copies = new List<TPrimativeGroup>();

        public int CopyCount => copies.Count;

        public TPrimativeGroup Copy(int copy)
        {
            while (copies.Count <= copy) AddCopy(copies.Count);
            return copies[copy];
        }

        public TPrimativeGroup this[int copy] => Copy(copy);

        protected abstract TPrimativeGroup NewCopy(int copyNo);

        private void AddCopy(int copyNo)
        {
            copies.Insert(copyNo, NewCopy(copyNo));
            Renumber();
        }

        private void Renumber()
        {
            for (var i = 0; i < copies.Count; i++)
            {
                copies[i].CopyNo = (short)i;
                if (copies[i] is TExpandingGroup table) table.ResetSlipNumbers();
            }
        }

        /// <summary>The forms of this combination on the client (this form alone when it has no client).</summary>
        public IEnumerable<TMultiForm> Combination =>
            Client == null ? new[] { this } : Client.Groups.OfType<TMultiForm>().Where(f => f.CombinationID == CombinationID);

        /// <summary>Adds a copy to every form of the combination and returns its number.</summary>
        public int AddCombination(FieldFlags flags = FieldFlags.None)
        {
            var copyNo = CopyCount;
            InsertCombination(copyNo, flags, false);
            return copyNo;
        }

        public void InsertCombination(int copyNo, FieldFlags flags = FieldFlags.None, bool copyData = false)
        {
            foreach (var form in Combination)
            {
                if (form.copies.Count < copyNo) form.Copy(copyNo - 1);
                form.AddCopy(copyNo);
                form.copies[copyNo].Changes |= flags;
                if (copyData && copyNo > 0 && form.copies[copyNo] is TSingleGroup g) g.CopyGroup((TSingleGroup)form.copies[copyNo - 1]);
            }
            MarkChanged(FieldFlags.Changed);
        }

        public void DeleteCombination(int copyNo)
        {
            foreach (var form in Combination)
            {
                if (copyNo >= form.copies.Count) continue;
                var copy = form.copies[copyNo];
                if (copy is TExpandingGroup table) table.Clear();
                else copy.RemoveAllLinks();
                form.copies.RemoveAt(copyNo);
                form.Renumber();
            }
            MarkChanged(FieldFlags.Changed);
        }

        /// <summary>The number of copies of the combination.</summary>
        public int CountCombination() => Combination.Max(f => f.CopyCount);

        /// <summary>The changes made to a copy of the combination (to any copy when copyNo is -1).</summary>
        public TFieldFlagValue CombinationChanges(int copyNo)
        {
            var changes = FieldFlags.None;
            foreach (var form in Combination)
                for (var i = 0; i < form.copies.Count; i++)
                    if (i == copyNo || copyNo < 0) changes |= form.copies[i].Changes;
            return changes;
        }

        /// <summary>Sum of an amount over the copies (over their rows for a form of tables).</summary>
        public decimal SumForms(int index) =>
            copies.Sum(c => c is TExpandingGroup table ? table.SumSlips(index) : ((TSingleGroup)c).R[index]);

        /// <summary>The copies (rows, for a form of tables) that hold anything.</summary>
        public int UsedSlipCount() =>
            copies.Sum(c => c is TExpandingGroup table ? table.UsedSlipCount : ((TSingleGroup)c).IsEmpty() ? 0 : 1);

        public void FlagCombination(int copyNo, FieldFlags flags)
        {
            foreach (var form in Combination)
                if (copyNo < form.copies.Count) form.copies[copyNo].Changes |= flags;
        }

        public override void Clear()
        {
            while (copies.Count > 0) DeleteCombination(copies.Count - 1);
        }

        public IEnumerator GetEnumerator() => copies.GetEnumerator();
    }
}
