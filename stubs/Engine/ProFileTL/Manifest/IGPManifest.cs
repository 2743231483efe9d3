// Stand-in for the host tax engine: ProFileTL.Manifest.IGPManifest, only what the modules call.
namespace ProFileTL.Manifest
{
    public partial interface IGPManifest
    {
    }
}
