// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, the client's list of data groups
// (each group adds itself when it is created; its GroupID is its place in the list).
using System.Collections.Generic;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Engine.Client
{
    public partial class TGPClient
    {
        public List<TPrimativeGroup> Groups { get; } = new List<TPrimativeGroup>();
    }
}
