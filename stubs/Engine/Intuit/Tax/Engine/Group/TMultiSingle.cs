// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TMultiSingle, a form with several copies of one group.
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Group
{
    public partial class TMultiSingle : TMultiForm, IMultiSingle
    {
        public TMultiSingle(TGPClient client, string name, int realCount, int stringCount, int byteCount)
            : base(client, name, realCount, stringCount, byteCount)
        {
        }

        public override GroupType GroupType => GroupType.gtMultiSingle;

        protected override TPrimativeGroup NewCopy(int copyNo) =>
            new TSingleGroup(this, RealCount, StringCount, ByteCount) { CopyNo = (short)copyNo };

        /// <summary>The copy; copies up to it are added when the form has fewer.</summary>
        public new TSingleGroup this[int copy] => (TSingleGroup)Copy(copy);

        ISingleGroup IMultiSingle.this[int copy] => this[copy];

        public List<TSingleGroup> Groups => copies.Cast<TSingleGroup>().ToList();
    }
}
