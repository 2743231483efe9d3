// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.IFieldRef, a reference to a form copy and a field on it.
namespace Intuit.Tax.Engine.Field
{
    public interface IFieldRef
    {
        short FormID { get; set; }
        short CopyNo { get; set; }
        int FieldID { get; set; }
        void Clear();
    }
}
