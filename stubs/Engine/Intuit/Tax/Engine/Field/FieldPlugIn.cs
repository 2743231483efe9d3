// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.FieldPlugIn, only what the modules call.
namespace Intuit.Tax.Engine.Field
{
    public partial class FieldPlugIn
    {
    }
}
