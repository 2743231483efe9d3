// Stand-in for the host tax engine: ProFileTL.Field.IFieldRef, a reference to a form (its id) and a copy of it.
namespace ProFileTL.Field
{
    public partial interface IFieldRef
    {
        short FormID { get; set; }
        /// <summary>The form id, as a number.</summary>
        int FieldID { get; set; }
        short CopyNo { get; set; }
    }
}
