// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.XmlFilingInfo, only what the modules call.
namespace Intuit.Tax.Engine.EFile
{
    public partial class XmlFilingInfo
    {
    }
}
