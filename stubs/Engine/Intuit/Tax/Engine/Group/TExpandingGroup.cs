// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TExpandingGroup, a table: rows (slips) of one
// layout that are added, inserted, deleted and counted.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Group
{
    public partial class TExpandingGroup : TPrimativeGroup, IExpandingGroup, IEnumerable<TExpandingGroupRow>
    {
        private readonly List<TExpandingGroupRow> rows = new List<TExpandingGroupRow>();

        public TExpandingGroup(TGPClient client, string name, int realCount, int stringCount, int byteCount)
            : base(client, name)
        {
            RealCount = realCount;
            StringCount = stringCount;
            ByteCount = byteCount;
        }

        /// <summary>A copy of a form of tables (TMultiExpanding).</summary>
        protected internal TExpandingGroup(TMultiExpanding owner, int copyNo)
            : base(owner)
        {
            CopyNo = (short)copyNo;
            RealCount = owner.RealCount;
            StringCount = owner.StringCount;
            ByteCount = owner.ByteCount;
        }

        public override GroupType GroupType => GroupType.gtExpanding;

        /// <summary>The layout of a row.</summary>
        public int RealCount { get; }
        public int StringCount { get; }
        public int ByteCount { get; }

        public int SyncFlags { get; set; }

        public List<TExpandingGroupRow> Groups => rows;

        /// <summary>The number of rows; setting it adds blank rows or drops the last ones.</summary>
        public int GroupCount
        {
            get { return rows.Count; }
            set
            {
                while (rows.Count > value) DeleteGroup(rows.Count - 1);
                while (rows.Count < value) AddGroup();
            }
        }

        /// <summary>The row at index; rows up to it are added when the table is shorter.</summary>
        public TExpandingGroupRow this[int row]
        {
            get
            {
                CheckGroup(row);
                return rows[row];
            }
        }

        public TExpandingGroupRow Group(int row) => this[row];

        ISingleGroup IExpandingGroup.Group(int row) => this[row];

        ISingleGroup IExpandingGroup.this[int row] => this[row];

        public decimal R(int row, int index) => this[row].R[index];

        /// <summary>Makes sure the table has the row at index.</summary>
        public void CheckGroup(int row)
        {
            while (rows.Count <= row) AddGroup();
        }

        /// <summary>Adds a blank row at the end and returns its index.</summary>
        public int AddGroup()
        {
            InsertGroup(rows.Count);
            return rows.Count - 1;
        }

        public void InsertGroup(int row)
        {
            rows.Insert(row, new TExpandingGroupRow(this));
            ResetSlipNumbers();
            MarkChanged(ChangeMode);
        }

        public void DeleteGroup(int row)
        {
            rows[row].RemoveAllLinks();
            rows.RemoveAt(row);
            ResetSlipNumbers();
            MarkChanged(ChangeMode);
        }

        /// <summary>The first empty row, or a new one at the end.</summary>
        public TExpandingGroupRow GetBlank()
        {
            return rows.FirstOrDefault(r => r.IsEmpty() && r.LinkCount == 0) ?? this[AddGroup()];
        }

        /// <summary>Keeps a blank line at the end: adds a row unless the last one is empty in the given fields.</summary>
        public void AddBlankLine(int[] reals, int[] strings, int[] bytes = null)
        {
            if (rows.Count == 0 || !rows[rows.Count - 1].IsEmptyIncludes(reals, strings, bytes)) AddGroup();
        }

        /// <summary>True when no row holds anything.</summary>
        public override bool IsEmptyDefault(bool withLinks = false) => rows.All(r => r.IsEmptyDefault(withLinks));

        public override void Clear()
        {
            while (rows.Count > 0) DeleteGroup(rows.Count - 1);
        }

        public override void WriteData(GPBinaryWriter writer)
        {
            base.WriteData(writer);
            writer.Write(rows.Count);
            foreach (var row in rows) row.WriteData(writer);
        }

        public override void ReadData(GPBinaryReader reader, int version)
        {
            base.ReadData(reader, version);
            GroupCount = reader.ReadInt32();
            foreach (var row in rows) row.ReadData(reader, version);
        }

        /// <summary>Rows join the links they were read with.</summary>
        public override void FixUpLinks()
        {
            base.FixUpLinks();
            foreach (var row in rows) row.FixUpLinks();
        }

        public void ResetSlipNumbers()
        {
            for (var i = 0; i < rows.Count; i++)
            {
                rows[i].SlipNo = (short)i;
                rows[i].CopyNo = CopyNo;
            }
        }

        public void ExchangeSlips(int a, int b)
        {
            var row = rows[a];
            rows[a] = rows[b];
            rows[b] = row;
            ResetSlipNumbers();
        }

        public void Sort(IComparer<TExpandingGroupRow> comparer = null)
        {
            var sorted = comparer == null
                ? rows.OrderBy(r => r.StringCount > 0 ? r.S[0] : string.Empty).ThenBy(r => r.RealCount > 0 ? r.R[0] : 0m).ToList()
                : rows.OrderBy(r => r, comparer).ToList();
            rows.Clear();
            rows.AddRange(sorted);
            ResetSlipNumbers();
        }

        /// <summary>Sum of an amount over the rows.</summary>
        public decimal SumSlips(int index = 0) => rows.Sum(r => r.R[index]);

        public int CountSlips(int index) => rows.Count(r => r.R[index] != 0m);
        public int CountSlipString(int index) => rows.Count(r => !string.IsNullOrEmpty(r.S[index]));
        public int CountSlipBytes(int index) => rows.Count(r => r.B[index] != 0);

        /// <summary>Rows that hold anything.</summary>
        public int UsedSlipCount => rows.Count(r => !r.IsEmpty());

        /// <summary>Rows with a non-zero amount in one of the given fields.</summary>
        public int UsedSlipEntriesCount(params int[] indexes) => rows.Count(r => indexes.Any(i => r.R[i] != 0m));

        public IEnumerator<TExpandingGroupRow> GetEnumerator() => rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
