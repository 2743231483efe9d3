// Stand-in for the host tax engine: ProFileTL.Collection.DuplicateMode, only what the modules call.
namespace ProFileTL.Collection
{
    /// <summary>What a sorted collection does with an item whose key it already holds.</summary>
    public enum DuplicateMode { Ignore, KeepLast, Allow, AllowDuplicates = Allow, Sum = Allow, KeepSame = Allow }
}
