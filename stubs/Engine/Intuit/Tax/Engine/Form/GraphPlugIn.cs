// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.GraphPlugIn, only what the modules call.
using ProFileTL.Client;

namespace Intuit.Tax.Engine.Form
{
    /// <summary>Base of a form's graph: fills Graph from the client's copy CopyNo.</summary>
    public partial class GraphPlugIn
    {
        public GraphPlugIn(IGPClient aGPClient, int aCopyNo)
        {
            GPClient = aGPClient;
            CopyNo = aCopyNo;
        }

        public IGPClient GPClient { get; }
        public int CopyNo { get; }
        public IGraph Graph { get; set; } = new TGraphData();

        public virtual GraphType GetGraphType() => GraphType.gtBar;
        public virtual bool UpdateData() => false;
        public virtual void FlyOverGraph(string name, decimal x, decimal y, int z, ref string hint) { }
    }
}
