// Stand-in for the host tax engine: ProFileTL.EFILE.IGPEFILEOptions, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface IGPEFILEOptions
    {
    }
}
