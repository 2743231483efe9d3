// Stand-in for the host tax engine: ProFileTL.Group.IExpandingGroup, only what the modules call.
namespace ProFileTL.Group
{
    public partial interface IExpandingGroup
    {
    }
}
