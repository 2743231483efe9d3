// Stand-in for the host tax engine: ProFileTL.Manifest.FeatureStatusFlags1, only what the modules call.
namespace ProFileTL.Manifest
{
    public enum FeatureStatusFlags1
    {
    }
}
