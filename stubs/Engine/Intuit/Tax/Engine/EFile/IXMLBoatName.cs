// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.IXMLBoatName, only what the modules call.
namespace Intuit.Tax.Engine.EFile
{
    public partial interface IXMLBoatName
    {
    }
}
