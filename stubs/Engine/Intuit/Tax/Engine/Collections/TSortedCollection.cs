// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.TSortedCollection and its key and
// comparer delegates, only what the modules call. Items kept in key order.
using System.Collections.Generic;
using ProFileTL.Collection;

namespace Intuit.Tax.Engine.Collections
{
    public delegate TKey CollectionItemKey<TItem, TKey>(TItem item);
    public delegate int CollectionComparator<TKey>(TKey key1, TKey key2);

    public class TSortedCollection<TItem, TKey>
    {
        private readonly List<TItem> FItems = new List<TItem>();
        private readonly DuplicateMode FDuplicates;
        private readonly CollectionItemKey<TItem, TKey> FKey;
        private readonly CollectionComparator<TKey> FCompare;

        public TSortedCollection(DuplicateMode duplicates, CollectionItemKey<TItem, TKey> key, CollectionComparator<TKey> compare)
        {
            FDuplicates = duplicates;
            FKey = key;
            FCompare = compare;
        }

        public int Count => FItems.Count;
        public TItem this[int index] => FItems[index];

        /// <summary>Finds the key; index is where it stands or where it would go.</summary>
        public bool Search(TKey key, out int index)
        {
            for (index = 0; index < FItems.Count; index++)
            {
                int c = FCompare(FKey(FItems[index]), key);
                if (c == 0) return true;
                if (c > 0) return false;
            }
            return false;
        }

        /// <summary>Adds in key order; an item whose key is already there is handled by the duplicate mode.</summary>
        public int Add(TItem item)
        {
            if (Search(FKey(item), out int index))
            {
                switch (FDuplicates)
                {
                    case DuplicateMode.Ignore: return index;
                    case DuplicateMode.KeepLast: FItems[index] = item; return index;
                    default:
                        while (index < FItems.Count && FCompare(FKey(FItems[index]), FKey(item)) == 0) index++;
                        break;
                }
            }
            FItems.Insert(index, item);
            return index;
        }

        public void Clear() => FItems.Clear();
    }
}
