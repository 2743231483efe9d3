using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Field;
using ProFileTL.Client;
using ProFileTL.Group;

using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Transfers the listed lines of the source group as items into the destination group.
        /// Count is advanced for every item transferred.
        /// </summary>
        public static void TransferInfo(TSingleGroup SourceGroup, TExpandingGroup DestGroup, int[] Lines, ref int Count)
        {
            // The copy and slip come from the source, so each item stays linked to the group it
            // came from.
            TFieldCode temp = new TFieldCode(SourceGroup.GroupID, SourceGroup.CopyNo, SourceGroup.SlipNo, 0, 0);
            temp.GroupID = SourceGroup.GroupID;

            for (int i = 0; i <= Lines.GetUpperBound(0); i++)
            {
                // The index is cast to short, so line numbers must fit in a short.
                temp.Index = (short)Lines[i];

                TransferItem(DestGroup, temp, SourceGroup[temp.Index], ref Count);
            }
        }

        /// <summary>
        /// Whichever side has a flag in the top two bits (0xC0) drives: the other side is given the
        /// opposite answer. Any value other than yes counts as no.
        /// </summary>
        public static void SwapYesNoFields(TSingleGroup ClientGroup, TSingleGroup SpouseGroup, int index, byte yes, byte no)
        {
            if (((int)SpouseGroup.BF[index] & 0xC0) != 0)
            {
                if (SpouseGroup.B[index] == yes)
                {
                    ClientGroup.SetBDirect(index, no);
                }
                else
                {
                    ClientGroup.SetBDirect(index, yes);
                }
            }
            else
            {
                if (ClientGroup.B[index] == yes)
                {
                    SpouseGroup.SetBDirect(index, no);
                }
                else
                {
                    SpouseGroup.SetBDirect(index, yes);
                }
            }
        }
    }
}
