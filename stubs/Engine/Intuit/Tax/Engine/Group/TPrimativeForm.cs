// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TPrimativeForm, the change bits of a combination of
// multi-copy forms.
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Group
{
    public static class TPrimativeForm
    {
        public static class CombinationChange
        {
            public const FieldFlags MultiChanged = FieldFlags.Changed;
        }
    }
}
