// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.TFieldRef, a reference to a field of a form copy.
namespace Intuit.Tax.Engine.Field
{
    public class TFieldRef : IFieldRef
    {
        public int FieldID { get; set; }
        public short FormID { get; set; }
        public short CopyNo { get; set; }

        public void Clear()
        {
            FieldID = 0;
            FormID = 0;
            CopyNo = 0;
        }
    }
}
