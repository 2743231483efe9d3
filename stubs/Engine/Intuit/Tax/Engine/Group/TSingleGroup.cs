// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TSingleGroup, a group of values: R amounts,
// S strings and B bytes, each with its field flags (RF, SF, BF).
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Group
{
    public partial class TSingleGroup : TPrimativeGroup, ISingleGroup
    {
        public TSingleGroup(TGPClient client, string name, int realCount, int stringCount, int byteCount)
            : base(client, name)
        {
            Allocate(realCount, stringCount, byteCount);
        }

        /// <summary>A copy of a multi-copy form or a row of a table, with the owner's layout.</summary>
        protected internal TSingleGroup(TPrimativeGroup owner, int realCount, int stringCount, int byteCount)
            : base(owner)
        {
            Allocate(realCount, stringCount, byteCount);
        }

        private void Allocate(int realCount, int stringCount, int byteCount)
        {
            R = new decimal[realCount];
            S = Enumerable.Repeat(string.Empty, stringCount).ToArray();
            B = new byte[byteCount];
            RF = new TFieldFlagValue[realCount];
            SF = new TFieldFlagValue[stringCount];
            BF = new TFieldFlagValue[byteCount];
        }

        public override GroupType GroupType => GroupType.gtSingle;

        public decimal[] R { get; private set; }
        public string[] S { get; private set; }
        public byte[] B { get; private set; }
        public byte[] Bytes => B;
        public TFieldFlagValue[] RF { get; private set; }
        public TFieldFlagValue[] SF { get; private set; }
        public TFieldFlagValue[] BF { get; private set; }
        public int RealCount => R.Length;
        public int StringCount => S.Length;
        public int ByteCount => B.Length;

        public decimal this[int index]
        {
            get { return R[index]; }
            set { R[index] = value; }
        }

        /// <summary>The value of the given kind (an amount, or a byte read as a number).</summary>
        public decimal this[TPQ kind, int index] => kind == TPQ.B ? B[index] : R[index];

        /// <summary>The strings as shown: trimmed.</summary>
        public TFormattedStrings FormatS => new TFormattedStrings(this);

        public struct TFormattedStrings
        {
            private readonly TSingleGroup group;

            public TFormattedStrings(TSingleGroup group)
            {
                this.group = group;
            }

            public string this[int index] => group.S[index].Trim();
        }

        public decimal PeekR(int index) => R[index];
        public string PeekS(int index) => S[index];
        public byte PeekB(int index) => B[index];

        public void SetR(int index, decimal value)
        {
            if (R[index] == value) return;
            R[index] = value;
            Changed(ref RF[index]);
        }

        public void SetS(int index, string value)
        {
            value = value ?? string.Empty;
            if (S[index] == value) return;
            S[index] = value;
            Changed(ref SF[index]);
        }

        public void SetB(int index, byte value)
        {
            if (B[index] == value) return;
            B[index] = value;
            Changed(ref BF[index]);
        }

        /// <summary>Sets a byte without flagging a change.</summary>
        public void SetBDirect(int index, byte value) => B[index] = value;

        /// <summary>Writes the value to the amount; the other group's field is the line it stands for there.</summary>
        public void AssignR(int index, ISingleGroup source, int sourceIndex, decimal value) => SetR(index, value);

        /// <summary>Writes the value here and in another group.</summary>
        public void Assign2Values(int index, ISingleGroup other, int otherIndex, decimal value)
        {
            R[index] = value;
            if (other != null) other.R[otherIndex] = value;
        }

        public void AssignS(int index, ISingleGroup source, int sourceIndex) => SetS(index, source.S[sourceIndex]);

        public void AndOrRF(int index, FieldFlags flagval1 = FieldFlags.All, FieldFlags flagval2 = FieldFlags.None) =>
            RF[index] = (RF[index] & flagval1) | flagval2;
        public void AndOrSF(int index, FieldFlags flagval1 = FieldFlags.All, FieldFlags flagval2 = FieldFlags.None) =>
            SF[index] = (SF[index] & flagval1) | flagval2;
        public void AndOrBF(int index, FieldFlags flagval1 = FieldFlags.All, FieldFlags flagval2 = FieldFlags.None) =>
            BF[index] = (BF[index] & flagval1) | flagval2;

        /// <summary>Adds the flags to the given amounts' (strings') flags.</summary>
        public void SetRealFlags(int[] indexes, FieldFlags flags) => AndOrRFList(indexes, FieldFlags.All, flags);
        public void SetStringFlags(int[] indexes, FieldFlags flags) => AndOrSFList(indexes, FieldFlags.All, flags);

        public void AndOrRFList(int[] indexes, FieldFlags andMask, FieldFlags orMask)
        {
            foreach (var i in indexes) AndOrRF(i, andMask, orMask);
        }

        public void AndOrSFList(int[] indexes, FieldFlags andMask, FieldFlags orMask)
        {
            foreach (var i in indexes) AndOrSF(i, andMask, orMask);
        }

        public void AndOrBFList(int[] indexes, FieldFlags andMask, FieldFlags orMask)
        {
            foreach (var i in indexes) AndOrBF(i, andMask, orMask);
        }

        /// <summary>Lets the user enter over the calculated value of these amounts.</summary>
        public void OverrideReals(int[] indexes)
        {
            foreach (var i in indexes) RF[i] |= FieldFlags.AllowOver;
        }

        private static IEnumerable<int> All(int[] indexes, int count) =>
            indexes == null || indexes.Length == 0 ? Enumerable.Range(0, count) : indexes;

        /// <summary>Clears the given amounts (all when none is given) and their flags.</summary>
        public void ClearReals(params int[] indexes)
        {
            foreach (var i in All(indexes, RealCount)) { R[i] = 0m; RF[i] = FieldFlags.None; }
        }

        public void ClearReals(byte[] indexes) => ClearReals(indexes.Select(i => (int)i).ToArray());

        public void ClearStrings(params int[] indexes)
        {
            foreach (var i in All(indexes, StringCount)) { S[i] = string.Empty; SF[i] = FieldFlags.None; }
        }

        public void ClearBytes(params int[] indexes)
        {
            foreach (var i in All(indexes, ByteCount)) { B[i] = 0; BF[i] = FieldFlags.None; }
        }

        public override void Clear()
        {
            ClearReals();
            ClearStrings();
            ClearBytes();
        }

        /// <summary>Sum of the amounts first..last (every step-th one).</summary>
        public decimal Sum(int first, int last, int step = 1)
        {
            decimal sum = 0m;
            for (var i = first; i <= last; i += step) sum += R[i];
            return sum;
        }

        public decimal Sum(int[] indexes) => NCSum(indexes);

        /// <summary>Sum of the amounts at the given (non-contiguous) indexes.</summary>
        public decimal NCSum(params int[] indexes) => indexes.Sum(i => R[i]);
        public decimal NCSum(byte[] indexes) => indexes.Sum(i => R[i]);

        /// <summary>Number of non-zero amounts first..last.</summary>
        public int Count(int first, int last)
        {
            var n = 0;
            for (var i = first; i <= last; i++) if (R[i] != 0m) n++;
            return n;
        }

        public int NCCount(params int[] indexes) => indexes.Count(i => R[i] != 0m);

        public decimal NCFindMin(params int[] indexes) => indexes.Min(i => R[i]);

        /// <summary>True when every field holds its default (empty) value, and, when asked, the group has no links.</summary>
        public override bool IsEmptyDefault(bool withLinks = false) => IsEmptyExcludes(null, null, null) && (!withLinks || LinkCount == 0);

        /// <summary>True when the given amounts, strings and bytes are all empty.</summary>
        public bool IsEmptyIncludes(int[] reals, int[] strings = null, int[] bytes = null)
        {
            return (reals ?? new int[0]).All(i => R[i] == 0m)
                && (strings ?? new int[0]).All(i => string.IsNullOrEmpty(S[i]))
                && (bytes ?? new int[0]).All(i => B[i] == 0);
        }

        /// <summary>True when every field but the given ones is empty.</summary>
        public bool IsEmptyExcludes(int[] reals, int[] strings, int[] bytes)
        {
            return Enumerable.Range(0, RealCount).Except(reals ?? new int[0]).All(i => R[i] == 0m)
                && Enumerable.Range(0, StringCount).Except(strings ?? new int[0]).All(i => string.IsNullOrEmpty(S[i]))
                && Enumerable.Range(0, ByteCount).Except(bytes ?? new int[0]).All(i => B[i] == 0);
        }

        /// <summary>Takes the values and flags of another group of the same layout.</summary>
        public void CopyGroup(ISingleGroup source)
        {
            Array.Copy(source.R, R, Math.Min(RealCount, source.RealCount));
            Array.Copy(source.S, S, Math.Min(StringCount, source.StringCount));
            Array.Copy(source.B, B, Math.Min(ByteCount, source.ByteCount));
            Array.Copy(source.RF, RF, Math.Min(RealCount, source.RealCount));
            Array.Copy(source.SF, SF, Math.Min(StringCount, source.StringCount));
            Array.Copy(source.BF, BF, Math.Min(ByteCount, source.ByteCount));
        }

        public override void WriteData(GPBinaryWriter writer)
        {
            base.WriteData(writer);
            writer.Write(RealCount);
            for (var i = 0; i < RealCount; i++) { writer.Write(R[i]); writer.Write((int)RF[i]); }
            writer.Write(StringCount);
            for (var i = 0; i < StringCount; i++) { writer.WriteDelphiString(S[i]); writer.Write((int)SF[i]); }
            writer.Write(ByteCount);
            for (var i = 0; i < ByteCount; i++) { writer.Write(B[i]); writer.Write((int)BF[i]); }
        }

        public override void ReadData(GPBinaryReader reader, int version)
        {
            base.ReadData(reader, version);
            for (int i = 0, n = reader.ReadInt32(); i < n; i++)
            {
                var value = reader.ReadDecimal();
                TFieldFlagValue flags = reader.ReadInt32();
                if (i < RealCount) { R[i] = value; RF[i] = flags; }
            }
            for (int i = 0, n = reader.ReadInt32(); i < n; i++)
            {
                var value = reader.ReadDelphiString();
                TFieldFlagValue flags = reader.ReadInt32();
                if (i < StringCount) { S[i] = value; SF[i] = flags; }
            }
            for (int i = 0, n = reader.ReadInt32(); i < n; i++)
            {
                var value = reader.ReadByte();
                TFieldFlagValue flags = reader.ReadInt32();
                if (i < ByteCount) { B[i] = value; BF[i] = flags; }
            }
        }

        /// <summary>Memos attached to fields: (field index, text).</summary>
        public readonly List<KeyValuePair<int, string>> Memos = new List<KeyValuePair<int, string>>();

        public void AppendMemo(ProFileTL.OFDType kind, int index, string text, bool replace)
        {
            if (replace) Memos.RemoveAll(m => m.Key == index);
            Memos.Add(new KeyValuePair<int, string>(index, text));
        }
    }
}
