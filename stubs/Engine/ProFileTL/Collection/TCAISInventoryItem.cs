// Stand-in for the host tax engine: ProFileTL.Collection.TCAISInventoryItem, only what the modules call.
namespace ProFileTL.Collection
{
    public partial class TCAISInventoryItem
    {
    }
}
