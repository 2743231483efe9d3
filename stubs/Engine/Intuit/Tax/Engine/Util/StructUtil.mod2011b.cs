// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructUtil (a member the 2011 client calls): writing a
// computed ratio (a double) into two amounts.
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Util
{
    public partial class StructUtil
    {
        public static void Assign2Values(ISingleGroup group1, int index1, ISingleGroup group2, int index2, double value)
        {
            Assign2Values(group1, index1, group2, index2, (decimal)value);
        }
    }
}
