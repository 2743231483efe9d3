// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.IXMLCommodityType, only what the modules call.
namespace Intuit.Tax.Engine.EFile
{
    public partial interface IXMLCommodityType
    {
    }
}
