// Stand-in for the host tax engine: ProFileTL.Manifest.FeatureStatusFlags2, only what the modules call.
namespace ProFileTL.Manifest
{
    [System.Flags]
    public enum FeatureStatusFlags2
    {
        None = 0,
        ProductTax = 0x1,
    }
}
