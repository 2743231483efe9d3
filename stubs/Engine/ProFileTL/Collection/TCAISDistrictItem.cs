// Stand-in for the host tax engine: ProFileTL.Collection.TCAISDistrictItem, only what the modules call.
namespace ProFileTL.Collection
{
    public partial class TCAISDistrictItem
    {
    }
}
