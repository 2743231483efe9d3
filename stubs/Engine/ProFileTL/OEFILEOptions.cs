// Stand-in for the host tax engine: ProFileTL.OEFILEOptions, only what the modules call.
namespace ProFileTL
{
    public enum OEFILEOptions
    {
    }
}
