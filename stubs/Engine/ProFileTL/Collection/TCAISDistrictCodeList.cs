// Stand-in for the host tax engine: ProFileTL.Collection.TCAISDistrictCodeList, only what the modules call.
namespace ProFileTL.Collection
{
    public partial class TCAISDistrictCodeList
    {
    }
}
