// Stand-in for the host tax engine: Intuit.Tax.Engine.Links.TLinkID, where a linked group lives (client,
// group, copy and row).
namespace Intuit.Tax.Engine.Links
{
    public class TLinkID
    {
        public int ClientNumber;
        public int GroupID;
        public int CopyNo;
        public int SlipNo;
    }
}
