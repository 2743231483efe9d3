// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.TStrings and TGPStringList, only what the
// modules call. A list of texts, each with an optional number, kept in order or sorted.
using System;
using System.Collections.Generic;
using ProFileTL.Collection;

namespace Intuit.Tax.Engine.Collections
{
    public class TStrings : IStringList
    {
        private readonly List<KeyValuePair<string, int>> FItems = new List<KeyValuePair<string, int>>();
        private bool FSorted;

        public int Count => FItems.Count;
        public string this[int index] => FItems[index].Key;
        /// <summary>The number stored with the text (0 when added without one).</summary>
        public int Numbers(int index) => FItems[index].Value;

        /// <summary>When set, the list is kept in text order.</summary>
        public bool Sorted
        {
            get => FSorted;
            set { FSorted = value; if (value) Sort(); }
        }

        public int Add(string text) => AddNumber(text, 0);

        public int AddNumber(string text, int number)
        {
            var item = new KeyValuePair<string, int>(text ?? string.Empty, number);
            if (!FSorted)
            {
                FItems.Add(item);
                return FItems.Count - 1;
            }
            int at = FItems.FindIndex(p => string.Compare(p.Key, item.Key, StringComparison.CurrentCultureIgnoreCase) > 0);
            if (at < 0) at = FItems.Count;
            FItems.Insert(at, item);
            return at;
        }

        public int IndexOf(string text) => FItems.FindIndex(p => string.Equals(p.Key, text, StringComparison.CurrentCultureIgnoreCase));
        public void Clear() => FItems.Clear();
        public void Sort() => FItems.Sort((a, b) => string.Compare(a.Key, b.Key, StringComparison.CurrentCultureIgnoreCase));
    }

    public class TGPStringList : TStrings
    {
    }
}
