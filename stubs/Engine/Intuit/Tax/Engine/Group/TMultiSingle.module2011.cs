// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TMultiSingle enumerates its copies as groups (the
// carry-forward asks whether a form has any copy with Any()).
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Group
{
    public partial class TMultiSingle : IEnumerable<TSingleGroup>
    {
        IEnumerator<TSingleGroup> IEnumerable<TSingleGroup>.GetEnumerator() => Groups.GetEnumerator();
    }
}
