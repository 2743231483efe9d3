// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TExpandingGroupRow, a row of a table
// (TExpandingGroup); its SlipNo is its place in the table.
namespace Intuit.Tax.Engine.Group
{
    public partial class TExpandingGroupRow : TSingleGroup
    {
        protected internal TExpandingGroupRow(TExpandingGroup table)
            : base(table, table.RealCount, table.StringCount, table.ByteCount)
        {
        }
    }
}
