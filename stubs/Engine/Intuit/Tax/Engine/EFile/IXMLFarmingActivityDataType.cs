// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.IXMLFarmingActivityDataType, only what the modules call.
namespace Intuit.Tax.Engine.EFile
{
    public partial interface IXMLFarmingActivityDataType
    {
    }
}
