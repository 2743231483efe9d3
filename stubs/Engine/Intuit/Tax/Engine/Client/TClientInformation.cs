// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TClientInformation, only what the modules call.
namespace Intuit.Tax.Engine.Client
{
    public partial class TClientInformation
    {
    }
}
