// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TPQ, the kind of a value in a group
// (R amount, S string, B byte).
namespace Intuit.Tax.Engine.Group
{
    public enum TPQ
    {
        R,
        S,
        B,
    }
}
