// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TSingleGroup, only what the modules call.
namespace Intuit.Tax.Engine.Group
{
    public partial class TSingleGroup
    {
    }
}
