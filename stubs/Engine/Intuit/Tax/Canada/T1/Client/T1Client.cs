// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Client.T1Client, only what the modules call.
namespace Intuit.Tax.Canada.T1.Client
{
    public partial class T1Client
    {
    }
}
