// Stand-in for the host tax engine: ProFileTL.OModuleType, only what the modules call.
namespace ProFileTL
{
    public enum OModuleType
    {
    }
}
