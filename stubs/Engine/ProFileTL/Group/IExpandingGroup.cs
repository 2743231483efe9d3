// Stand-in for the host tax engine: ProFileTL.Group.IExpandingGroup, a table of rows of the same layout.
namespace ProFileTL.Group
{
    public partial interface IExpandingGroup : IPrimativeGroup
    {
        int GroupCount { get; set; }
        ISingleGroup Group(int row);
        ISingleGroup this[int row] { get; }
        decimal SumSlips(int index = 0);
        decimal R(int row, int index);
        void CheckGroup(int row);
        void DeleteGroup(int row);
    }
}
