// Stand-in for the host tax engine: ProFileTL.Links.ILinkCollection, only what the modules call.
namespace ProFileTL.Links
{
    public partial interface ILinkCollection
    {
    }
}
