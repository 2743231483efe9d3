// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TDataStructureItem, one group of the form set's data
// structure and the combination it belongs to.
namespace Intuit.Tax.Engine.Form
{
    public partial class TDataStructureItem
    {
        public int GroupID { get; set; }
        public short CombinationID { get; set; }
    }
}
