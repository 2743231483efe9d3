// Stand-in for the host tax engine: ProFileTL.Collection.IStringList, only what the modules call.
namespace ProFileTL.Collection
{
    /// <summary>A list of texts a field offers (each may carry a number).</summary>
    public partial interface IStringList
    {
        int Count { get; }
        string this[int index] { get; }
        /// <summary>Finds the text; index is where it stands.</summary>
        bool Find(string text, ref int index);
        /// <summary>The number carried by the entry.</summary>
        int GetNumber(int index);
    }
}
