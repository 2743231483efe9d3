// Stand-in for the host tax engine: ProFileTL.Manifest.FeatureStatusFlags3, only what the modules call.
namespace ProFileTL.Manifest
{
    [System.Flags]
    public enum FeatureStatusFlags3
    {
        None = 0,
    }
}
