// Stand-in for the host tax engine: the licence manager of a form set (Lima), which gives the serial number of the
// licensed copy that a Quebec return carries. The stand-in licence is never valid, so there is no licensed copy and
// no serial number: nothing here makes or accepts one.
namespace Intuit.Tax.Engine.Module
{
    public class TLicenseManager
    {
        public string GenerateTP1SerialNumber() => string.Empty;
    }
}
