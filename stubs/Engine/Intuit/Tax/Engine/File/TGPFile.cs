// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFile, only what the modules call.
namespace Intuit.Tax.Engine.File
{
    public partial class TGPFile
    {
    }
}
