// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.GPBinaryReader, only what the modules call.
namespace Intuit.Tax.Engine.Misc
{
    public partial class GPBinaryReader
    {
    }
}
