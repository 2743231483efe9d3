// Stand-in for the host tax engine: Intuit.Tax.Engine.Links.TLinkCollection, the list of groups a group is
// linked with.
using System.Collections.Generic;
using ProFileTL.Group;
using ProFileTL.Links;

namespace Intuit.Tax.Engine.Links
{
    public class TLinkCollection : List<IPrimativeGroup>, ILinkCollection
    {
    }
}
