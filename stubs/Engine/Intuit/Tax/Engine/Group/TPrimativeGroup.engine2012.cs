// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TPrimativeGroup, the named change bits of a group's
// Changes as the 2012 module reads them.
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Group
{
    public abstract partial class TPrimativeGroup
    {
        public static class ChangeFlags
        {
            /// <summary>The group was changed in this pass (2011 tests the same bit, 64).</summary>
            public const FieldFlags ChangeChildCareIndicator = FieldFlags.Changed;
        }
    }
}
