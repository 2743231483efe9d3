// Stand-in for the host tax engine: ProFileTL.Manifest.FeatureStatusFlags1, only what the modules call.
namespace ProFileTL.Manifest
{
    [System.Flags]
    public enum FeatureStatusFlags1
    {
        None = 0,
        CarryForward = 0x4,
        PureSource = 0x8,
    }
}
