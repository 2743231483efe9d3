using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;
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
        /// For each form that can carry a T1139, a partnership copy (answer 2) picks up the linked
        /// partner copy's stub so both shares reach the T1139.
        /// </summary>
        public static void CalcAllT1139(T12011Client client)
        {
            TSingleGroup stubClient, first;

            for (int i = 0; i < client.T2125.CopyCount; i++)
            {
                first = client.T2125[i];

                //Find partner/client t2125 to get stub
                if (first.B[1] == 2)
                {
                    // The cast result is used without a null check, so a partnership copy has to
                    // have a linked partner.
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T2125);
                    stubClient = client.T2125Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2125Client[i], stubClient, T1139, 3, 12, 2);
                }
            }


            for (int i = 0; i < client.T1164.CopyCount; i++)
            {
                first = client.T1164[i];

                //Find partner/client t1164 to get stub
                if (first.B[1] == 2)
                {
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T1164);
                    stubClient = client.T1164Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    // For T1164 the SIN comes from the matching T1163 copy, not from the client
                    // stub.
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T1164Client[i], stubClient, T1139, 1, 2, 4, client.T1163[i]);
                }
            }


            for (int i = 0; i < client.T2042.CopyCount; i++)
            {
                first = client.T2042[i];

                //Find partner/client t2042 to get stub
                if (first.B[1] == 2)
                {
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T2042);
                    stubClient = client.T2042Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2042Client[i], stubClient, T1139, 3, 14, 2);
                }
            }

            for (int i = 0; i < client.T2121.CopyCount; i++)
            {
                first = client.T2121[i];

                //Find partner/client t2121 to get stub
                if (first.B[1] == 2)
                {
                    TSingleGroup other = (TSingleGroup)first.FindLinkSingle(client.T2121);
                    stubClient = client.T2121Client[other.CopyNo];

                }
                else
                {
                    stubClient = null;
                }

                TSingleGroup T1139 = (TSingleGroup)first.FindLinkSingle(client.T1139);

                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2121Client[i], stubClient, T1139, 3, 12, 2);
                }
            }
        }

        public static void CalcAllT1139_CalcT1139FromBusiness(T12011Client client, TSingleGroup first, TSingleGroup firstClient, TSingleGroup stubClient, TSingleGroup T1139, int businessNameIndex, int businessNumberIndex, int SINNumberIndex)
        {
            CalcAllT1139_CalcT1139FromBusiness(client, first, firstClient, stubClient, T1139, businessNameIndex, businessNumberIndex, SINNumberIndex, null);
        }

        public static void CalcAllT1139_CalcT1139FromBusiness(T12011Client client, TSingleGroup first, TSingleGroup firstClient, TSingleGroup stubClient, TSingleGroup T1139, int businessNameIndex, int businessNumberIndex, int SINNumberIndex, TSingleGroup AT1163)
        {
            //initialize T1139
            T1139.OverrideReals(new int[] { 0, 1, 4, 12, 20, 21, 24, 33 });//net profit and loss may be manually overridden.
            T1139.AndOrSF(3, ~(FieldFlags)0, (FieldFlags)2);
            T1139.S[3] = first.S[businessNameIndex];
            T1139.AndOrSF(2, ~(FieldFlags)0, (FieldFlags)2);
            T1139.S[2] = first.S[businessNumberIndex];
            T1139.AndOrSF(1, ~(FieldFlags)0, (FieldFlags)2);
            if (AT1163 == null)
            {
                T1139.S[1] = firstClient.S[SINNumberIndex];
            }
            else
            {
                T1139.S[1] = AT1163.S[SINNumberIndex];
            }
            T1139.AndOrRFList(new int[] { 0, 1 }, ~(FieldFlags)0, (FieldFlags)2);

            // With a partner, lines 0 and 1 hold each partner's line 15. With no partner, all of
            // line 15 goes on line 1 and line 0 is zero. Answer 1 clears both.
            if (first.B[1] != 1)
            {
                if (stubClient != null)
                {
                    T1139[0] = firstClient[15];
                    T1139[1] = stubClient[15];
                }
                else
                {
                    T1139[0] = 0;
                    T1139[1] = firstClient[15];
                }
            }
            else
            {
                T1139.ClearReals(new int[] { 0, 1 });
            }

            CalcAllT1139_CalcT1139Common(client, T1139);

            CalcAllT1139_DoT1139Choice(first, stubClient, T1139);
        }

        public static void CalcAllT1139_CalcT1139Common(T12011Client client, TSingleGroup T1139)
        {
            // A T1139 with no links is flagged for audit, but its calculation still goes ahead.
            if (T1139.Links == null)
            {
                client.AddAudit2(T12011Main.adInvalidT1139, T1139);
            }

            T1139[3] = T1139.Sum(0, 1);
            T1139[46] = T1139[3] - T1139[4];

            T1139[23] = T1139.Sum(20, 21);
            T1139[25] = T1139[23] - T1139[24];

            T1139[39] = client.T1Info[7];

            // Set to 1 when any of lines 4, 21 or 24 is counted.
            T1139.B[1] = System.Convert.ToByte(T1139.NCCount(4, 21, 24) > 0);
        }

        public static void CalcAllT1139_DoT1139Choice(TSingleGroup first, TSingleGroup stub, TSingleGroup T1139)
        {
            if (first.B[1] != 1)//net profit
            {
                if (stub != null)
                {
                    T1139.B[0] = 2;//both clients are partners for sure
                }
                else
                {
                    T1139.B[0] = 0;//just client
                }
            }
            else //net loss
            {
                // The adjustment is chosen only when line 24 is empty and line 25 is not zero.
                if (T1139[24] == 0 && T1139[25] != 0)
                {
                    T1139.B[0] = 1;//do tax adjustment
                }
                else
                {
                    T1139.B[0] = 0;//don't do a tax adjustment
                }
            }
        }
    }
}
