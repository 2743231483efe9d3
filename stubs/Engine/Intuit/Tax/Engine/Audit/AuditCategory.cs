// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.AuditCategory, only what the modules call.
namespace Intuit.Tax.Engine.Audit
{
    public enum AuditCategory
    {
    }
}
