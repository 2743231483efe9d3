// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.TFieldRef, a reference to a form (its id) and a copy of it.
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Field
{
    public partial class TFieldRef : IFieldRef
    {
        public int FieldID { get; set; }
        public short CopyNo { get; set; }
    }
}
