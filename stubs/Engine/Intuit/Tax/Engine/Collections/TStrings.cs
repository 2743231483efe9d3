// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.TStrings and TGPStringList, only what the
// modules call. A list of texts, each with an optional object (a code number), kept in order or sorted.
using System;
using System.Collections.Generic;
using ProFileTL.Collection;

namespace Intuit.Tax.Engine.Collections
{
    public class TStrings : IStringList
    {
        private readonly List<KeyValuePair<string, object>> FItems = new List<KeyValuePair<string, object>>();
        private bool FSorted;

        public int Count => FItems.Count;
        public string this[int index] => FItems[index].Key;
        /// <summary>The object stored with the text (null when added without one).</summary>
        public object Objects(int index) => FItems[index].Value;
        public int GetNumber(int index) => Convert.ToInt32(FItems[index].Value ?? 0);

        /// <summary>When set, the list is kept in text order.</summary>
        public bool Sorted
        {
            get => FSorted;
            set { FSorted = value; if (value) Sort(); }
        }

        public int Add(string text) => AddObject(text, null);
        public int AddNumber(string text, int number) => AddObject(text, number);

        public int AddObject(string text, object item)
        {
            var entry = new KeyValuePair<string, object>(text ?? string.Empty, item);
            int at = FSorted ? FItems.FindIndex(p => Compare(p.Key, entry.Key) > 0) : -1;
            if (at < 0) at = FItems.Count;
            FItems.Insert(at, entry);
            return at;
        }

        /// <summary>Finds the text (case ignored); index is where it stands.</summary>
        public bool Find(string text, ref int index)
        {
            index = IndexOf(text);
            return index >= 0;
        }

        public int IndexOf(string text) => FItems.FindIndex(p => Compare(p.Key, text) == 0);
        public void Clear() => FItems.Clear();
        public void Sort() => FItems.Sort((a, b) => Compare(a.Key, b.Key));
        private static int Compare(string a, string b) => string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
    }

    public class TGPStringList : TStrings
    {
    }

    /// <summary>Items found by their code number, kept in the order added.</summary>
    public class TCodeList<T> : List<T>
    {
        private readonly Func<T, int> FCode;
        protected TCodeList(Func<T, int> code) { FCode = code; }

        public ushort LanguageID { get; set; }

        public bool Find(int code, ref int index)
        {
            index = FindIndex(item => FCode(item) == code);
            return index >= 0;
        }
    }
}
