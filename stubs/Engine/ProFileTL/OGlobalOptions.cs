// Stand-in for the host tax engine: ProFileTL.OGlobalOptions, only what the modules call.
namespace ProFileTL
{
    public partial class OGlobalOptions
    {
    }
}
