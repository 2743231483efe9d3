// Stand-in for the host tax engine: ProFileTL.Collection.ISparseStrings, only what the modules call.
namespace ProFileTL.Collection
{
    /// <summary>A language's texts by string id; an id with no text gives the empty string.</summary>
    public partial interface ISparseStrings
    {
        string this[int id] { get; }
    }
}
