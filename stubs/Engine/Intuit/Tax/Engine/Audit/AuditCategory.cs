// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.AuditCategory, how serious an audit is.
namespace Intuit.Tax.Engine.Audit
{
    public enum AuditCategory
    {
        ecNone,
        ecWarning,
        ecError,
        ecFatalError,
    }
}
