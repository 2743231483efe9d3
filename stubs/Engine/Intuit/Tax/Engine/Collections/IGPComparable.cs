// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.IGPComparable, only what the modules call.
namespace Intuit.Tax.Engine.Collections
{
    /// <summary>An item that gives the key it is ordered by.</summary>
    public partial interface IGPComparable<T>
    {
        T GetKey();
    }
}
