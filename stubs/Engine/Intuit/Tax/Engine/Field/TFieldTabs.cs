// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.TFieldTabs / TFieldTab, the form explorer's tabs.
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Field
{
    public class TFieldTab
    {
        public int TabNameID { get; set; }
        public List<int> FormList { get; } = new List<int>();
    }

    public class TFieldTabs : List<TFieldTab>
    {
    }
}
