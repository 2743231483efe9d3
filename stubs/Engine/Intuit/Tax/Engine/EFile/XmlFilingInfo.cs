// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.XmlFilingInfo, what the host tells an e-file XML builder
// about the filing (NETFILE or EFILE, the software id to report); only what the modules call.
namespace Intuit.Tax.Engine.EFile
{
    public class XmlFilingInfo
    {
        public bool IsNetfile { get; set; }

        /// <summary>The software id to report; null leaves the return's own.</summary>
        public string SoftwareID { get; set; }
    }
}
