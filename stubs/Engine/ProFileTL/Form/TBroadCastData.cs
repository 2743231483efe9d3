// Stand-in for the host tax engine: ProFileTL.Form.TBroadCastData, a message the host passes to its open forms.
namespace ProFileTL.Form
{
    public class TBroadCastData
    {
        public int GPMessage { get; set; }
        public int TGPClientCOMDelphiPointer { get; set; }
        public string StringOne { get; set; }
    }
}
