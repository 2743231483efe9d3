// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TSingleGroup, the emptiness test on reals alone that the
// e-file statement builders call.
namespace Intuit.Tax.Engine.Group
{
    public partial class TSingleGroup
    {
        public bool IsEmptyIncludes(int[] reals) => IsEmptyIncludes(reals, null);
    }
}
