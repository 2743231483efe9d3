// Stand-in for the host tax engine: ProFileTL.Group.GroupType, the kind of a data group.
namespace ProFileTL.Group
{
    public enum GroupType
    {
        gtSingle,
        gtExpanding, Expanding = gtExpanding,
        gtMultiSingle,
        gtMultiExpanding,
    }
}
