// Stand-in for the host tax engine: ProFileTL.File.TSynchronizeSpouseMode, only what the modules call.
namespace ProFileTL.File
{
    public enum TSynchronizeSpouseMode
    {
        Synchronize = 0,
        Couple = 1,
    }
}
