/*
 * Fills the TP_80 group from a T2125 group and, when one is given, an RL15 slip. Each step passes
 * the changed and unchanged TP_80 groups to a StructUtil or T1TaxUtil helper, together with a
 * TP_80 field index and a value. Byte fields are picked by branches on T2125 byte flags. String
 * fields take T2125 strings with their matching SF entries. The choice of byte 7 reads
 * ChangedTP_80 byte 0 right after the call that targets index 0, so these two steps must keep
 * their order.
 */
using System;
using System.Xml.XPath;

using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Util;
using ProFileTL.Form;
using ProFileTL.Util;

using ProFileTL.Client;

using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region PUBLIC_FIELDS


        #endregion
        #region PUBLIC_METHODS

        /// <summary>
        /// RL15Slip may be null, and that selects which source fills TP_80 fields 10, 11 and 13.
        /// </summary>
        public static void CalcTP1Business_CalcTP_80_TransferTP_80Info(TSingleGroup ChangedTP_80, TSingleGroup UnChangedTP_80, TSingleGroup ChangedT2125, TSingleGroup RL15Slip)
        {
            // When T2125 byte 4 is 1, TP_80 byte 0 gets 3 and byte 7 is not set here.
            if (ChangedT2125.B[4] == 1)
            {
                StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 0, 3);
            }
            else
            {
                // For example, T2125 byte 2 of 1 gives byte 0 the value 2; Convert.ToByte throws
                // if the sum is outside 0 to 255.
                StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 0, Convert.ToByte(ChangedT2125.B[2] + 1));
                // A byte 0 of 1 sets byte 7 to 2; any other value sets it to 6.
                if (ChangedTP_80.B[0] == 1)
                {
                    StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 7, 2);
                }
                else
                {
                    StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 7, 6);
                }
            }

            // TP_80 indices don't follow T2125 order: for example, T2125 string 17 goes to index 3
            // and string 16 goes to index 5.
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 1, ChangedT2125.S[3], ChangedT2125.SF[3]);
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 2, ChangedT2125.S[4], ChangedT2125.SF[4]);
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 5, ChangedT2125.S[16], ChangedT2125.SF[16]);
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 3, ChangedT2125.S[17], ChangedT2125.SF[17]);
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 4, ChangedT2125.S[5], ChangedT2125.SF[5]);
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 6, ChangedT2125.S[7], ChangedT2125.SF[7]);
            // The province text is turned into a code before it is copied.
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 7, CommonAttachments.Post2001ProvinceToCode(ChangedT2125.S[10]), ChangedT2125.SF[10]);
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 8, ChangedT2125.S[8], ChangedT2125.SF[8]);
            // Without a slip, the share helper handles fields 10, 11 and 13. With a slip,
            // OverrideFields is called on them first, then slip strings 8, 10 and 9 fill them.
            if (ReferenceEquals(RL15Slip, null))
            {
                T1TaxUtil.SpouseShare2Strings(ChangedTP_80, 10, UnChangedTP_80, 10);
                T1TaxUtil.SpouseShare2Strings(ChangedTP_80, 11, UnChangedTP_80, 11);
                T1TaxUtil.SpouseShare2Strings(ChangedTP_80, 13, UnChangedTP_80, 13);
            }
            else
            {
                T1TaxUtil.OverrideFields(ChangedTP_80, UnChangedTP_80, new int[0], new int[3] { 10, 11, 13 }, new int[0]);
                StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 10, RL15Slip.S[8]);
                StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 11, RL15Slip.S[10]);
                StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 13, RL15Slip.S[9]);
            }

            StructUtil.Spouse2Values(ChangedTP_80, UnChangedTP_80, 0, ChangedT2125[1]);
            StructUtil.Spouse2Values(ChangedTP_80, UnChangedTP_80, 1, ChangedT2125[2]);
            // A flag of 1 gives 1; any other value gives 2.
            if (ChangedT2125.B[0] == 1)
            {
                StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 1, 1);
            }
            else
            {
                StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 1, 2);
            }

            // The T2125 string is zero-padded to width 4.
            StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 12, T1TaxUtil.PadZeroes(ChangedT2125.S[6], 4), ChangedT2125.SF[6]);
            StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 2, ChangedT2125.B[1]);
            // Ten string fields, 14 through 23 inclusive, go through the share helper, followed by
            // values 8–10 and 77–79.
            for (int i = 14; i <= 23; i++)
            {
                T1TaxUtil.SpouseShare2Strings(ChangedTP_80, i, UnChangedTP_80, i);
            }

            for (int i = 8; i <= 10; i++)
            {
                T1TaxUtil.SpouseShare2Values(ChangedTP_80, i, UnChangedTP_80, i);
            }

            for (int i = 77; i <= 79; i++)
            {
                T1TaxUtil.SpouseShare2Values(ChangedTP_80, i, UnChangedTP_80, i);
            }
        }
        #endregion
    }
}
