// Stand-in for the host tax engine: ProFileTL.Group.IGPGroupWriter, only what the modules call.
namespace ProFileTL.Group
{
    public partial interface IGPGroupWriter
    {
    }
}
