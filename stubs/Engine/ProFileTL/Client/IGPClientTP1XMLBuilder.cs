// Stand-in for the host tax engine: ProFileTL.Client.IGPClientTP1XMLBuilder, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface IGPClientTP1XMLBuilder
    {
    }
}
