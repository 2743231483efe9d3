// Stand-in for the host tax engine: ProFileTL.Client.ITaxConstants, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface ITaxConstants
    {
    }
}
