// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, the forms (name, copy) whose statement (SFD)
// records the client's last e-file build sent.
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Client
{
    public partial class TGPClient
    {
        public List<KeyValuePair<string, short>> SFDFormList { get; } = new List<KeyValuePair<string, short>>();

        public void AddSFDForm(string formName, short copyNo = 0)
        {
            SFDFormList.Add(new KeyValuePair<string, short>(formName, copyNo));
        }
    }
}
