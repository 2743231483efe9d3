// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TPrimativeGroup, the base of a client's data groups:
// its name and id in the client's group list, its copy and row numbers, change modes and links to other groups.
using System.Collections.Generic;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Links;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Links;

namespace Intuit.Tax.Engine.Group
{
    public abstract partial class TPrimativeGroup : IPrimativeGroup
    {
        public static class ModeType
        {
            public const FieldFlags FullEdit = FieldFlags.Permitted;
        }

        /// <summary>A group of the client (registered in its group list under its name), or a free one when
        /// client is null.</summary>
        protected TPrimativeGroup(TGPClient client, string name)
        {
            Client = client;
            Name = name;
            if (client != null)
            {
                GroupID = client.Groups.Count;
                client.Groups.Add(this);
            }
        }

        /// <summary>A copy of a multi-copy form or a row of a table: it shares its owner's client, name and id.</summary>
        protected TPrimativeGroup(TPrimativeGroup owner)
        {
            Owner = owner;
            Client = owner.Client;
            Name = owner.Name;
            GroupID = owner.GroupID;
            CopyNo = owner.CopyNo;
            ChangeMode = owner.ChangeMode;
        }

        public TGPClient Client { get; }
        public string Name { get; }
        public int GroupID { get; }
        /// <summary>The multi-copy form or table this group is a copy or row of.</summary>
        public TPrimativeGroup Owner { get; }
        public int ClientNumber => Client?.ClientNumber ?? 0;
        public short CopyNo { get; set; }
        public short SlipNo { get; set; }
        public abstract GroupType GroupType { get; }

        /// <summary>Flags given to the fields that are set through Set*, and gathered in Changes.</summary>
        public FieldFlags ChangeMode { get; set; }
        public FieldFlags Changes { get; set; }

        public void SetChangeMode(FieldFlags andMask, FieldFlags orMask)
        {
            ChangeMode = (ChangeMode & andMask) | orMask;
        }

        protected void Changed(ref TFieldFlagValue flags)
        {
            flags = (FieldFlags)flags | ChangeMode;
            MarkChanged(ChangeMode);
        }

        internal void MarkChanged(FieldFlags flags)
        {
            for (var g = this; g != null; g = g.Owner)
                g.Changes |= flags;
        }

        public abstract void Clear();

        public virtual bool IsEmptyDefault(bool withLinks = false) => false;

        public bool IsEmpty() => IsEmptyDefault(false);

        // Links
        public TLinkCollection FLinks;
        public List<TLinkID> LinkFixUps;
        public ILinkCollection Links => FLinks;
        public int LinkCount => FLinks == null ? 0 : FLinks.Count;

        public TLinkID LinkID => new TLinkID { ClientNumber = ClientNumber, GroupID = GroupID, CopyNo = CopyNo, SlipNo = SlipNo };

        /// <summary>Links this group with another, both ways.</summary>
        public void AddLink(IPrimativeGroup other)
        {
            var g = (TPrimativeGroup)other;
            if (g == null || g == this) return;
            if (FLinks == null) FLinks = new TLinkCollection();
            if (!FLinks.Contains(g)) FLinks.Add(g);
            if (g.FLinks == null) g.FLinks = new TLinkCollection();
            if (!g.FLinks.Contains(this)) g.FLinks.Add(this);
        }

        /// <summary>Removes the link with the given group, or with the group linked from the given table or form.</summary>
        public void RemoveLink(IPrimativeGroup other)
        {
            var g = FindLink(other);
            if (g == null) return;
            FLinks.Remove(g);
            g.FLinks?.Remove(this);
        }

        public void RemoveAllLinks()
        {
            while (LinkCount > 0) RemoveLink(FLinks[FLinks.Count - 1]);
        }

        /// <summary>The linked group that is target itself or belongs to target (a table, a form or a form of tables).</summary>
        protected TPrimativeGroup FindLink(IPrimativeGroup target)
        {
            if (FLinks == null || target == null) return null;
            foreach (TPrimativeGroup g in FLinks)
                for (var o = g; o != null; o = o.Owner)
                    if (o == target) return g;
            return null;
        }

        public TSingleGroup FindLinkSingle(IPrimativeGroup target) => FindLink(target) as TSingleGroup;

        public ISingleGroup FindLinkISingle(IPrimativeGroup target) => FindLink(target) as ISingleGroup;

        /// <summary>Sum of the given amounts over the groups of table (a table or form) that are linked with this group.</summary>
        public decimal SumLinks(IPrimativeGroup table, params int[] indexes)
        {
            decimal sum = 0m;
            if (FLinks != null)
                foreach (var g in FLinks)
                    if (g is TSingleGroup row && (row.Owner == table || row == table)) sum += row.NCSum(indexes);
            return sum;
        }

        /// <summary>The same, over the linked rows of the table that pass the filter.</summary>
        public decimal SumLinks(IPrimativeGroup table, int[] indexes, System.Func<TSingleGroup, bool> include)
        {
            decimal sum = 0m;
            if (FLinks != null)
                foreach (var g in FLinks)
                    if (g is TSingleGroup row && (row.Owner == table || row == table) && include(row)) sum += row.NCSum(indexes);
            return sum;
        }

        /// <summary>Links that were read by id are joined again to the groups they name.</summary>
        public virtual void FixUpLinks()
        {
            if (LinkFixUps == null || Client == null) return;
            foreach (var id in LinkFixUps)
            {
                var g = id.GroupID < Client.Groups.Count ? Client.Groups[id.GroupID] : null;
                if (g is TMultiForm form) g = id.CopyNo < form.CopyCount ? form.Copy(id.CopyNo) : null;
                if (g is TExpandingGroup table) g = id.SlipNo < table.GroupCount ? table[id.SlipNo] : null;
                if (g != null) AddLink(g);
            }
            LinkFixUps = null;
        }

        /// <summary>Writes the group's data and its links (the writer chooses the links that go with it).</summary>
        public virtual void WriteData(GPBinaryWriter writer)
        {
            ILinkCollection links = writer is IGPGroupWriter groupWriter ? groupWriter.PersistLinks(FLinks) : FLinks;
            writer.Write(links?.Count ?? 0);
            for (var i = 0; i < (links?.Count ?? 0); i++)
            {
                var id = links[i].LinkID;
                writer.Write(id.ClientNumber);
                writer.Write(id.GroupID);
                writer.Write(id.CopyNo);
                writer.Write(id.SlipNo);
            }
        }

        /// <summary>Reads what WriteData wrote; the links read are joined by FixUpLinks.</summary>
        public virtual void ReadData(GPBinaryReader reader, int version)
        {
            var count = reader.ReadInt32();
            LinkFixUps = count == 0 ? null : new List<TLinkID>();
            for (var i = 0; i < count; i++)
                LinkFixUps.Add(new TLinkID { ClientNumber = reader.ReadInt32(), GroupID = reader.ReadInt32(), CopyNo = reader.ReadInt32(), SlipNo = reader.ReadInt32() });
        }
    }
}
