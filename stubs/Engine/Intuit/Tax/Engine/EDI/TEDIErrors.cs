// Stand-in for the host tax engine: Intuit.Tax.Engine.EDI.TEDIErrors, only what the modules call.
namespace Intuit.Tax.Engine.EDI
{
    public partial class TEDIErrors
    {
    }
}
