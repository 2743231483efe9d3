// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.GPBinaryWriter, only what the modules call.
namespace Intuit.Tax.Engine.Misc
{
    public partial class GPBinaryWriter
    {
    }
}
