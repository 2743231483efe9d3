// Stand-in for the host tax engine: ProFileTL.Field.FormChange, the changes of a copy of a form.
namespace ProFileTL.Field
{
    public enum FormChange
    {
        fcChanged = FieldFlags.Changed, SPCH = fcChanged,
    }
}
