// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructUtil, the e-file limits the modules read.
namespace Intuit.Tax.Engine.Util
{
    public partial class StructUtil
    {
        /// <summary>Statement (SFD) records one T1 e-file carries; their count is sent as two digits.</summary>
        public const int MaxSFDRecords = 99;
    }
}
