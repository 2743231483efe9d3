// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.File.T1File, only what the modules call.
namespace Intuit.Tax.Canada.T1.File
{
    public partial class T1File
    {
    }
}
