// Stand-in for the host tax engine: ProFileTL.Client.COPAction, only what the modules call.
namespace ProFileTL.Client
{
    public enum COPAction
    {
        Copy = 0,
        Paste = 1,
        Compare = 2,
        GetSignature = 3,
    }
}
