// Stand-in for the host tax engine: ProFileTL.Field.TFieldRef, a reference to a form (its id) and a copy of it.
namespace ProFileTL.Field
{
    public partial class TFieldRef : IFieldRef
    {
        public int FieldID { get; set; }
        public short CopyNo { get; set; }
    }
}
