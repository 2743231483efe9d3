// Stand-in for the host tax engine: ProFileTL.Field.IFieldRef / TFieldRef, a reference to a form copy (and a field on
// it): the form's id, the copy and the field.
namespace ProFileTL.Field
{
    public interface IFieldRef
    {
        short FormID { get; set; }
        short CopyNo { get; set; }
        int FieldID { get; set; }
        void Clear();
    }

    public class TFieldRef : IFieldRef
    {
        public short FormID { get; set; }
        public short CopyNo { get; set; }
        public int FieldID { get; set; }

        public void Clear()
        {
            FormID = 0;
            CopyNo = 0;
            FieldID = 0;
        }
    }
}
