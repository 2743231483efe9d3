// Stand-in for the host tax engine: ProFileTL.EFILE.IFreeFormCollectionItem, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface IFreeFormCollectionItem
    {
    }
}
