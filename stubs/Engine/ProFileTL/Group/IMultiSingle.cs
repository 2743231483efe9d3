// Stand-in for the host tax engine: ProFileTL.Group.IMultiSingle, a form with several copies of one group.
namespace ProFileTL.Group
{
    public partial interface IMultiSingle : IPrimativeGroup
    {
        int CopyCount { get; }
        ISingleGroup this[int copy] { get; }
    }
}
