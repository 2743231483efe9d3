// Stand-in for the host tax engine: ProFileTL.Group.IPrimativeGroup, a data group with links to other groups.
using Intuit.Tax.Engine.Links;

namespace ProFileTL.Group
{
    public partial interface IPrimativeGroup : IGroup
    {
        GroupType GroupType { get; }
        short CopyNo { get; }
        TLinkID LinkID { get; }
        ISingleGroup FindLinkISingle(IPrimativeGroup target);
    }
}
