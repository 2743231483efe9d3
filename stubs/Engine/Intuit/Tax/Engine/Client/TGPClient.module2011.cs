// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient (members the module's file class uses):
// a field read by its path, "Group.s[3]", "Group.r[0]", "Group.b[1]" (string, amount, byte), or with a
// copy / row, "Group[2].r[0]" ("Group[4]" alone: amount 4); the group is the client's group of that name.
// And the header items, and the form explorer's list of form copies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Intuit.Tax.Engine.Client
{
    public partial class TGPClient
    {
        private static readonly Regex FieldPath = new Regex(@"^(\w+)(?:\[(\d+)\])?(?:\.([srbSRB])\[(\d+)\])?$");
        private readonly Dictionary<int, Intuit.Tax.Engine.File.TClientInfoItem> _clientInfoItems = new Dictionary<int, Intuit.Tax.Engine.File.TClientInfoItem>();

        public Intuit.Tax.Engine.File.TClientInfoItem ClientInfoItem(int tag)
        {
            if (!_clientInfoItems.TryGetValue(tag, out var item))
                _clientInfoItems[tag] = item = new Intuit.Tax.Engine.File.TClientInfoItem();
            return item;
        }

        public object get_Field(string path)
        {
            FieldSlot(path, out object values, out int index);
            return values is Array array ? array.GetValue(index) : values.GetType().GetProperty("Item").GetValue(values, new object[] { index });
        }

        private void FieldSlot(string path, out object values, out int index)
        {
            Match match = FieldPath.Match(path ?? string.Empty);
            if (!match.Success)
                throw new ArgumentException("Not a field path: " + path);
            object group = GroupByName(match.Groups[1].Value)
                ?? throw new ArgumentException("No group " + match.Groups[1].Value);
            if (!match.Groups[3].Success)
            {
                if (!match.Groups[2].Success)
                    throw new ArgumentException("Not a field path: " + path);
                values = group.GetType().GetProperty("R", BindingFlags.Public | BindingFlags.Instance).GetValue(group);
                index = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                return;
            }
            if (match.Groups[2].Success)
            {
                int copy = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                group.GetType().GetMethod("CheckGroup", new[] { typeof(int) })?.Invoke(group, new object[] { copy });
                group = IntIndexer(group.GetType()).GetValue(group, new object[] { copy });
            }
            values = group.GetType().GetProperty(match.Groups[3].Value.ToUpperInvariant(), BindingFlags.Public | BindingFlags.Instance).GetValue(group);
            index = int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
        }

        // The int indexer the group's own class declares (a copy or row), not one it hides.
        private static PropertyInfo IntIndexer(Type type)
        {
            for (; type != null; type = type.BaseType)
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (property.Name == "Item" && property.GetIndexParameters().Length == 1 && property.GetIndexParameters()[0].ParameterType == typeof(int))
                        return property;
            throw new ArgumentException("The group has no copies or rows");
        }

        public decimal Get_RealField(string path) => Convert.ToDecimal(get_Field(path), CultureInfo.InvariantCulture);

        /// <summary>The form copies listed in the return's form explorer.</summary>
        public Intuit.Tax.Engine.File.TExplorerSelectionList ExplorerSelectionList { get; } = new Intuit.Tax.Engine.File.TExplorerSelectionList();

        /// <summary>The explorer's record of that form copy (added when asked to create it), or null.</summary>
        public Intuit.Tax.Engine.File.IFileFormRecord GetExplorerSelectionRecord(Intuit.Tax.Engine.Field.TFieldRef fieldRef, bool create)
        {
            var key = new Intuit.Tax.Engine.Field.TFieldRef { FormID = fieldRef.FormID, CopyNo = fieldRef.CopyNo, FieldID = fieldRef.FieldID };
            var record = new Intuit.Tax.Engine.File.TFileFormRecord { FieldRef = key };
            int index = -1;
            if (create)
            {
                ExplorerSelectionList.Find(record, ref index);
                return ExplorerSelectionList[index];
            }
            return ExplorerSelectionList.Find(r => r.FieldRef.FormID == key.FormID && r.FieldRef.CopyNo == key.CopyNo && r.FieldRef.FieldID == key.FieldID);
        }
    }
}
