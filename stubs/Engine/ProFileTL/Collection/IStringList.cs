// Stand-in for the host tax engine: ProFileTL.Collection.IStringList, only what the modules call.
namespace ProFileTL.Collection
{
    public partial interface IStringList
    {
    }
}
