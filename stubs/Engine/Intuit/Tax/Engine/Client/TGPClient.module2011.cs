// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient (members the module's file class uses):
// a field read or written by its path, "Group.s[3]", "Group.r[0]", "Group.b[1]" (string, amount, byte), or with a
// copy / row, "Group[2].r[0]"; the group is the client's group property of that name. And the header items.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Intuit.Tax.Engine.Client
{
    public partial class TGPClient
    {
        private static readonly Regex FieldPath = new Regex(@"^(\w+)(?:\[(\d+)\])?\.([srbSRB])\[(\d+)\]$");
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

        public void set_Field(string path, string value)
        {
            FieldSlot(path, out object values, out int index);
            Type type = values is Array array ? array.GetType().GetElementType() : values.GetType().GetProperty("Item").PropertyType;
            object typed = type == typeof(string) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (values is Array valueArray)
                valueArray.SetValue(typed, index);
            else
                values.GetType().GetProperty("Item").SetValue(values, typed, new object[] { index });
        }

        private void FieldSlot(string path, out object values, out int index)
        {
            Match match = FieldPath.Match(path ?? string.Empty);
            if (!match.Success)
                throw new ArgumentException("Not a field path: " + path);
            object group = GetType().GetProperty(match.Groups[1].Value, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(this)
                ?? throw new ArgumentException("No group " + match.Groups[1].Value);
            if (match.Groups[2].Success)
            {
                int copy = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                group.GetType().GetMethod("CheckGroup", new[] { typeof(int) })?.Invoke(group, new object[] { copy });
                group = group.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(group, new object[] { copy });
            }
            values = group.GetType().GetProperty(match.Groups[3].Value.ToUpperInvariant(), BindingFlags.Public | BindingFlags.Instance).GetValue(group);
            index = int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
        }
    }
}
