// Stand-in for the host tax engine: ProFileTL.Group.IMultiExpanding, a form with several copies of one table.
namespace ProFileTL.Group
{
    public partial interface IMultiExpanding : IPrimativeGroup
    {
        int CopyCount { get; }
        IExpandingGroup this[int copy] { get; }
    }
}
