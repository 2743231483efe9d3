// Stand-in for the host tax engine: ProFileTL.Collection.IGPCollection, only what the modules call.
namespace ProFileTL.Collection
{
    /// <summary>A counted, indexed collection the host reads.</summary>
    public partial interface IGPCollection
    {
        int Count { get; }
        object this[int index] { get; }
    }
}
