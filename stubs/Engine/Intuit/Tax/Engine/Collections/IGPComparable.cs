// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.IGPComparable, only what the modules call.
namespace Intuit.Tax.Engine.Collections
{
    public partial interface IGPComparable<T>
    {
    }
}
