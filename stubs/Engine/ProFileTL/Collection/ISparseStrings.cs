// Stand-in for the host tax engine: ProFileTL.Collection.ISparseStrings, only what the modules call.
namespace ProFileTL.Collection
{
    public partial interface ISparseStrings
    {
    }
}
