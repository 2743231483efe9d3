// Stand-in for the host tax engine: ProFileTL.Collection.IGPCollection, only what the modules call.
namespace ProFileTL.Collection
{
    public partial interface IGPCollection
    {
    }
}
