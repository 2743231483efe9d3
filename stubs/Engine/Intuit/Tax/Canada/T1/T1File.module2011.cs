// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.T1File, the T1 return file base (members T12011File uses).
namespace Intuit.Tax.Canada.T1
{
    public partial class T1File : Intuit.Tax.Engine.File.TGPFile
    {
        public T1File(ProFileTL.Module.IGPModule module, bool skipLicenseCheck) : base(module, skipLicenseCheck)
        {
        }
    }
}
