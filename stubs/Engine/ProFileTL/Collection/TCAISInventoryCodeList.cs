// Stand-in for the host tax engine: ProFileTL.Collection.TCAISInventoryCodeList, only what the modules call.
namespace ProFileTL.Collection
{
    public partial class TCAISInventoryCodeList
    {
    }
}
