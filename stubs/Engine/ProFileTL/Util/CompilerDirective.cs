// Stand-in for the host tax engine: ProFileTL.Util.CompilerDirective, only what the modules call.
namespace ProFileTL.Util
{
    public partial class CompilerDirective
    {
    }
}
