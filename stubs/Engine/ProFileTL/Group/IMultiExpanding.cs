// Stand-in for the host tax engine: ProFileTL.Group.IMultiExpanding, only what the modules call.
namespace ProFileTL.Group
{
    public partial interface IMultiExpanding
    {
    }
}
