/*
 * Stores free-form line items, each a line number, a text value and a money flag, in a list
 * wrapped to meet IGPCollection. Items can be added ready-made or built from their three parts,
 * and are read back by index either as object through the indexer or typed through GetAt; an index
 * outside 0 to Count-1 throws from the list.
 */
using System.Collections;
using System.Collections.Generic;
using ProFileTL.Collection;
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TFreeFormCollectionItem : IFreeFormCollectionItem
    {
        public string linenum { get; set; }
        public string Value { get; set; }
        public bool Money { get; set; }

        public TFreeFormCollectionItem() { }

        public TFreeFormCollectionItem(string line, string val, bool money) {
            linenum = line;
            Value = val;
            Money = money;
        }
    }

    public class TFreeFormCollection : IGPCollection
    {
        private List<TFreeFormCollectionItem> collection;

        public TFreeFormCollection()
        {
            collection = new List<TFreeFormCollectionItem>();
        }

        public object this[int index]
        {
            get { return collection[index]; }
        }

        /// <summary>
        /// The item class does not override Equals, so only the first occurrence of this same
        /// instance is removed; a separate item with equal fields is not matched, and an absent
        /// item is ignored.
        /// </summary>
        public void Delete(TFreeFormCollectionItem item)
        {
            collection.Remove(item);
        }

        public void Add(TFreeFormCollectionItem item)
        {
            collection.Add(item);
        }

        public void Add(string alineNum, string aValue, bool aMoney)
        {
            TFreeFormCollectionItem item = new TFreeFormCollectionItem();
            item.linenum = alineNum;
            item.Value = aValue;
            item.Money = aMoney;

            collection.Add(item);
        }

        public TFreeFormCollectionItem GetAt(int index)
        {
            return collection[index];
        }

        public int Count { get { return collection.Count; } }

        public void Clear() {
            collection.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        public void RemoveAt(int index)
        {
            collection.RemoveAt(index);
        }
    }
}
