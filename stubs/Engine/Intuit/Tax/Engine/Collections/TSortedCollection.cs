// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.TSortedCollection, only what the modules call.
namespace Intuit.Tax.Engine.Collections
{
    public partial class TSortedCollection<TKey, TValue>
    {
    }
}
