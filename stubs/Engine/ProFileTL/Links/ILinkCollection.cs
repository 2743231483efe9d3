// Stand-in for the host tax engine: ProFileTL.Links.ILinkCollection, the groups a group is linked with.
using ProFileTL.Group;

namespace ProFileTL.Links
{
    public partial interface ILinkCollection
    {
        int Count { get; }
        IPrimativeGroup this[int index] { get; }
        void Add(IPrimativeGroup group);
    }
}
