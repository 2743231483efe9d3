// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.TNISAItem, the CAIS code item taken as a code item
// (the modules list CAIS expense codes among the NISA codes).
using ProFileTL.Collection;

namespace Intuit.Tax.Canada.T1
{
    public partial class TNISAItem
    {
        public static implicit operator TNISAItem(TCAISInventoryItem item) => new TNISAItem(item.Code, item.ResourceCode);
    }
}
