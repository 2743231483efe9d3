// Stand-in for the host tax engine: ProFileTL.Form.TaxFile.OFSTypes, the status bits of a form (a draft form is one
// the tax authority has not released yet).
namespace ProFileTL.Form
{
    public static class TaxFile
    {
        [System.Flags]
        public enum OFSTypes
        {
            ofsNone = 0,
            ofsDraft = 1,
        }
    }
}
