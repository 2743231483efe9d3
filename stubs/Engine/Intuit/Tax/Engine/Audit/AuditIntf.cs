// Stand-in for the host tax engine: Intuit.Tax.Engine.Audit.AuditIntf, the texts of the review marks
// (English, French) that an audit about a marked field shows.
using System.Collections.Generic;
using ProFileTL;

namespace Intuit.Tax.Engine.Audit
{
    public static class AuditIntf
    {
        public static readonly Dictionary<OFieldReviewMark, string[]> ReviewMarkStrings = new Dictionary<OFieldReviewMark, string[]>
        {
            { OFieldReviewMark.None, new[] { "", "" } },
            { OFieldReviewMark.Reviewed, new[] { "Reviewed", "Révisé" } },
            { OFieldReviewMark.Changed, new[] { "Changed online", "Modifié en ligne" } },
        };
    }
}
