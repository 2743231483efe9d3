// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.TAuditRef, an audit entry of a return that refers to a
// record of the form set (ProFileTL.Audit.TAuditRecord: an e-file or EDI error).
using ProFileTL.Audit;
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Audit
{
    public class TAuditRef
    {
        public AuditCategory AuditCategory { get; set; }
        public AuditReferenceType AuditReferenceType { get; set; }
        public TAuditRecord AuditRecord { get; set; }
        public int EFileErrorID { get; set; }
        public ushort Source { get; set; }
        public int FormID { get; set; }
        public FieldFlags ReviewMark { get; set; }
        /// <summary>The field the entry is about (a record's fields are taken on this copy and row).</summary>
        public IFieldCode FieldCode { get; private set; } = TFieldCode.GetFieldCode(0, 0, 0, 0, FieldData.Undefined);

        public void SetFieldCodeValues(int groupID, int copyNo, int slipNo, int index, int fdType) =>
            FieldCode = TFieldCode.GetFieldCode(groupID, copyNo, slipNo, index, (FieldData)fdType);

        /// <summary>The code of the record's field of that index on the entry's copy and row (the entry's own field
        /// when the record has no such field).</summary>
        public IFieldCode FieldCodeOf(int index)
        {
            if (AuditRecord == null || index < 0 || index >= AuditRecord.FieldCount)
                return FieldCode;
            IFieldCode field = AuditRecord.Fields[index];
            return TFieldCode.GetFieldCode(field.GroupID, FieldCode.CopyNo, FieldCode.SlipNo, field.Index, field.FDType);
        }
    }
}
