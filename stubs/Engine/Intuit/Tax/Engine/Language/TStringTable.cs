// Stand-in for the host tax engine: Intuit.Tax.Engine.Language.TStringTable, a language set's strings by id.
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Language
{
    public class TStringTable
    {
        public static readonly TStringTable Empty = new TStringTable();

        private readonly Dictionary<int, string> _strings = new Dictionary<int, string>();
        private readonly TStringTable _fallback;

        public TStringTable(TStringTable fallback = null)
        {
            _fallback = fallback;
        }

        /// <summary>The string of that id (or else the fallback table's); empty when the form set has none.</summary>
        public string this[int id]
        {
            get => _strings.TryGetValue(id, out string text) ? text : _fallback?[id] ?? string.Empty;
            set => _strings[id] = value;
        }

        public int Count => _strings.Count;

        public bool Contains(int id) => _strings.ContainsKey(id);
    }
}
