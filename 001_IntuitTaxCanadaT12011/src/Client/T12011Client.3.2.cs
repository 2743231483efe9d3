using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Does the Schedule 11 Calcs.
        /// Calculations for Schedule 11 are placed here, as is any simple summarization of more complex equations (for Schedule 11).
        /// </summary>
        public static void FinishS11TuitionCarryforwardAmount(T12011Client client)
        {
            // The carryforward is the part of line 9 not used on lines 17 and 18, floored at zero.
            client.Schedule11[15] = client.Schedule11.Sum(17, 18);
            client.Schedule11[16] = MathUtil.CFindPos(client.Schedule11[9] - client.Schedule11[15]);
        }
    }
}
