// Stand-in for the host tax engine: ProFileTL.File.FamilyFileOrder, only what the modules call.
namespace ProFileTL.File
{
    public enum FamilyFileOrder
    {
        /// <summary>The primary (top) file first, then its dependants.</summary>
        foPrimaryFirst = 0, fmClassicOrder = 0,
        ffoAscending = 0,
        ffoDescending = 1,
    }
}
