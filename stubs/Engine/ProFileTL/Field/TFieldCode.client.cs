// Stand-in for the host tax engine: ProFileTL.Field.TFieldCode, the code of an audit entry's field.
namespace ProFileTL.Field
{
    public partial class TFieldCode
    {
        public static IFieldCode GetFieldCodeFromAuditRef(Intuit.Tax.Engine.Audit.TAuditRef auditRef, int index) => auditRef.FieldCodeOf(index);
    }
}
