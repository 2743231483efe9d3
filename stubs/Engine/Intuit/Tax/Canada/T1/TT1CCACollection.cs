// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.TT1CCACollection, only what the modules call.
using System.Collections.Generic;
using Intuit.Tax.Engine.Group;
using ProFileTL.Collection;

namespace Intuit.Tax.Canada.T1
{
    /// <summary>CCA class rows in the order added; unless duplicates are allowed, a class already held is not added again.</summary>
    public class TT1CCACollection : List<TSingleGroup>
    {
        public DuplicateMode DuplicateMode { get; set; } = DuplicateMode.Ignore;

        public new void Add(TSingleGroup classRow)
        {
            int at = FindIndex(row => row.R[0] == classRow.R[0]);
            if (at < 0 || DuplicateMode == DuplicateMode.Allow)
                base.Add(classRow);
            else if (DuplicateMode == DuplicateMode.KeepLast)
                this[at] = classRow;
        }
    }
}
