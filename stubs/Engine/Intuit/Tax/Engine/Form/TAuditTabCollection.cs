// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TAuditTabCollection / TAuditTab, the audit window's tabs.
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Form
{
    public class TAuditTab
    {
        public int NameID { get; set; }
        public int ImageIndex { get; set; }
        /// <summary>The audit categories (bit set) the tab shows; -1 all.</summary>
        public int Categories { get; set; }
    }

    public class TAuditTabCollection : List<TAuditTab>
    {
    }
}
