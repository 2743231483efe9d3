// Stand-in for the host tax engine: ProFileTL.Misc.TTitleVariation, which form title the host gives (the modules
// pass it by number).
namespace ProFileTL.Misc
{
    public enum TTitleVariation
    {
        tvShort,
        tvLong,
        tvPrint,
        tvTab,
        tvCopy,
        dvRequired,
    }
}
