// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.TFieldRef, a reference to a form (its id) and a copy of it.
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Field
{
    public partial class TFieldRef : IFieldRef
    {
        public short FormID { get; set; }
        public int FieldID { get => FormID; set => FormID = (short)value; }
        public short CopyNo { get; set; }

        public void Clear()
        {
            FormID = 0;
            CopyNo = 0;
        }
    }
}
