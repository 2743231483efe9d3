// Stand-in for the host tax engine: ProFileTL.Group.ISingleGroup, only what the modules call.
namespace ProFileTL.Group
{
    public partial interface ISingleGroup
    {
    }
}
