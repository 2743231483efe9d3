// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.T1File, only what the modules call.
namespace Intuit.Tax.Canada.T1
{
    public partial class T1File
    {
    }
}
