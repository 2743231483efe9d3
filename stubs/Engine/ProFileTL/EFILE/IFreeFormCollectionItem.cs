// Stand-in for the host tax engine: ProFileTL.EFILE.IFreeFormCollectionItem, one free-form line (line number and value) of an e-file record;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface IFreeFormCollectionItem
    {
        string Value { get; }
        string linenum { get; }
    }
}
