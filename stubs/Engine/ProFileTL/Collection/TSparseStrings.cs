// Stand-in for the host tax engine: a plain ISparseStrings holding the texts a form set loads.
using System.Collections.Generic;

namespace ProFileTL.Collection
{
    public class TSparseStrings : ISparseStrings
    {
        private readonly Dictionary<int, string> FStrings = new Dictionary<int, string>();

        public string this[int id]
        {
            get => FStrings.TryGetValue(id, out string s) ? s : string.Empty;
            set => FStrings[id] = value;
        }
    }
}
