// Stand-in for the host tax engine: ProFileTL.Misc.THTMLColorSet, only what the modules call.
namespace ProFileTL.Misc
{
    public partial class THTMLColorSet
    {
    }
}
