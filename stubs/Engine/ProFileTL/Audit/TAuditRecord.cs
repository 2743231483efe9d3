// Stand-in for the host tax engine: ProFileTL.Audit.TAuditRecord / TAuditLink / AuditReferenceType, an audit record
// of the form set (an e-file or EDI error: the source of its text, the fields it flags and the forms it links to)
// and the kinds of entry that refer to one. The plainest form set holds no such records.
using System.Collections.Generic;
using Intuit.Tax.Engine.Audit;
using ProFileTL.Field;

namespace ProFileTL.Audit
{
    public enum AuditReferenceType
    {
        ecAudit,
        ecEFILEError, EFileError = ecEFILEError,
        ecEDIError,
    }

    /// <summary>A link of an audit record to a resource (a form) of the form set.</summary>
    public class TAuditLink
    {
        public TAuditLinkRef Ref { get; } = new TAuditLinkRef();
    }

    public class TAuditLinkRef
    {
        public int ResourceID { get; set; }
    }

    /// <summary>An audit record of the form set: the source of its text, the fields it flags and its links.</summary>
    public class TAuditRecord
    {
        public AuditCategory AuditCategory { get; set; }
        public ushort Source { get; set; }
        public List<IFieldCode> Fields { get; } = new List<IFieldCode>();
        public int FieldCount => Fields.Count;
        public List<TAuditLink> HREFLinks { get; } = new List<TAuditLink>();
        public int HREFCount => HREFLinks.Count;
    }
}
