// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.TAuditItem, one audit message a calculation raised on a
// return (its id, the field or form it points at, and the values shown in it).
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Audit
{
    public class TAuditItem
    {
        public int AuditID { get; set; }
        /// <summary>The group (form copy or table row) the audit points at, or null.</summary>
        public ISingleGroup Group { get; set; }
        public OFDType FieldType { get; set; }
        public int Index { get; set; }
        /// <summary>The two numbers an audit without a group names (the copy, row or line it is about).</summary>
        public int Param1 { get; set; }
        public int Param2 { get; set; }
        public int FormID { get; set; }
        public int CopyNo { get; set; }
        public decimal[] Values { get; set; }
        public object[] Args { get; set; }
        /// <summary>The review mark of the field the audit is about.</summary>
        public FieldFlags ReviewMark { get; set; }
    }
}
