// Stand-in for the host tax engine: ProFileTL.Group.IPrimativeGroup, only what the modules call.
namespace ProFileTL.Group
{
    public partial interface IPrimativeGroup
    {
    }
}
