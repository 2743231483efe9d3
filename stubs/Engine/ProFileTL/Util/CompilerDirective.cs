// Stand-in for the host tax engine: ProFileTL.Util.CompilerDirective (imported with using static; the
// module reads nothing from it).
namespace ProFileTL.Util
{
    public static partial class CompilerDirective
    {
    }
}
