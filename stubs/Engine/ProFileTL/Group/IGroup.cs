// Stand-in for the host tax engine: ProFileTL.Group.IGroup, the common face of a client's data groups.
namespace ProFileTL.Group
{
    public partial interface IGroup
    {
        string Name { get; }
        int GroupID { get; }
    }
}
