// Stand-in for the host tax engine: ProFileTL.Group.IGPGroupWriter, a writer that decides which links of a
// group are written with it.
using ProFileTL.Links;

namespace ProFileTL.Group
{
    public partial interface IGPGroupWriter
    {
        ILinkCollection PersistLinks(ILinkCollection aLinkCollection);
    }
}
