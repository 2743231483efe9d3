// Stand-in for the host tax engine: ProFileTL.Group.IMultiSingle, only what the modules call.
namespace ProFileTL.Group
{
    public partial interface IMultiSingle
    {
    }
}
