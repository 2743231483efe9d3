// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TMultiExpanding, a form with several copies of one table.
using Intuit.Tax.Engine.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Engine.Group
{
    public partial class TMultiExpanding : TMultiForm, IMultiExpanding
    {
        public TMultiExpanding(TGPClient client, string name, int realCount, int stringCount, int byteCount)
            : base(client, name, realCount, stringCount, byteCount)
        {
        }

        public override GroupType GroupType => GroupType.gtMultiExpanding;

        protected override TPrimativeGroup NewCopy(int copyNo) => new TExpandingGroup(this, copyNo);

        /// <summary>The copy's table; copies up to it are added when the form has fewer.</summary>
        public new TExpandingGroup this[int copy] => (TExpandingGroup)Copy(copy);

        IExpandingGroup IMultiExpanding.this[int copy] => this[copy];
    }
}
