// Stand-in for the host tax engine: ProFileTL.Client.TIncludeFormMask, how a form copy is included in the return
// (TGPClient.VisibleItem).
namespace ProFileTL.Client
{
    public enum TIncludeFormMask
    {
        NotIncluded = 0,
        NormalCopy = 1,
        AlwaysInclude = 2,
    }
}
