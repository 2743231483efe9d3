/*
 * Carries last year's TP_80 data, together with its Client and CEC sibling groups and the matching
 * T2125 groups, into the current-year TP_80 copy and its Client and CEC companions. Nothing runs
 * unless last year's TP1Calc B[2] is above zero. Last-year rows are picked by LastYearCopyNo and
 * current-year companions by aTP_80.CopyNo. First, CEC values that disagree with T2125CEC are
 * written forward and flagged. Then taxpayer-only fields are copied, and finally a few TP_80Client
 * fields are copied whatever TaxPayer is.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using ProFileTL.Client;
using ProFileTL;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    internal static partial class T12010ProfileCarryForward
    {
       public static void DoT2125_DoTP_80Info(T12011Client T1Client, IGPClient LastYear, TSingleGroup aTP_80, int LastYearCopyNo, bool TaxPayer)
        {
            // A zero or negative value skips all copying, so the current-year groups stay
            // untouched.
            if (((ProFileTL.Group.ISingleGroup)LastYear.GetGroup("TP1Calc")).B[2] > 0)
            {
                ProFileTL.Group.IMultiSingle LastYearTP_80 = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("TP_80");
                ProFileTL.Group.IMultiSingle LastYearTP_80Client = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("TP_80Client");
                ProFileTL.Group.IMultiSingle LastYearTP_80CEC = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("TP_80CEC");
                // This reads the "TP_80CECClient" group, so lyTP_80CEC_Client below comes from
                // the Client sibling of lyTP_80CEC.
                ProFileTL.Group.IMultiSingle LastYearTP_80CECClient = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("TP_80CECClient");
                ProFileTL.Group.IMultiSingle LastYearT2125 = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("T2125");
                ProFileTL.Group.IMultiSingle LastYearT2125CEC = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("T2125CEC");
                ProFileTL.Group.IMultiSingle LastYearT2125CECClient = (ProFileTL.Group.IMultiSingle)LastYear.GetGroup("T2125CECClient");
                
              // These use the current TP_80 copy number rather than LastYearCopyNo, so the two
              // numbers may differ.
              TSingleGroup TP_80Client = T1Client.TP_80Client[(int)aTP_80.CopyNo];
              TSingleGroup TP_80CEC = T1Client.TP_80CEC[(int)aTP_80.CopyNo];
              TSingleGroup TP_80CECClient = T1Client.TP_80CECClient[(int)aTP_80.CopyNo];

               // The same mode value is set on all four current-year groups before any field is
               // written below.
               if (!TaxPayer)
                {
                    aTP_80.ChangeMode = (ProFileTL.Field.FieldFlags)32;
                    TP_80Client.ChangeMode = (ProFileTL.Field.FieldFlags)32;
                    TP_80CEC.ChangeMode = (ProFileTL.Field.FieldFlags)32;
                    TP_80CECClient.ChangeMode = (ProFileTL.Field.FieldFlags)32;
                }

                var lyTP_80 = LastYearTP_80[LastYearCopyNo];
                var lyTP_80Client = LastYearTP_80Client[LastYearCopyNo];
                var lyTP_80CEC = LastYearTP_80CEC[LastYearCopyNo];
                var lyTP_80CEC_Client = LastYearTP_80CECClient[LastYearCopyNo];
                var lyT2125 = LastYearT2125[LastYearCopyNo];
                var lyT2125CEC = LastYearT2125CEC[LastYearCopyNo];
                var lyT2125CEC_Client = LastYearT2125CECClient[LastYearCopyNo];

                // The TP_80CEC value is carried forward only when it differs from the T2125CEC
                // value.
                if (lyT2125CEC_Client[6] != lyTP_80CEC_Client[20])
                {
                    TP_80CECClient[14] = lyTP_80CEC_Client[20];
                    // The mask ~0 keeps every existing flag on field 14 and ORs in flag C.
                    TP_80CECClient.AndOrRF(14, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.C);

                }
                // The same compare-then-flag step is applied to field 8, written into current
                // field 1.
                if (lyTP_80CEC[8] != lyT2125CEC[8])
                {
                    TP_80CEC[1] = lyTP_80CEC[8];
                    TP_80CEC.AndOrRF(1, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.C);
                }


                
                #region copies
                // These copies apply only when TaxPayer is true.
                if (TaxPayer)
                {
                    T1TaxUtil.CopyStrings(aTP_80, lyTP_80, new int[] { 5, 10, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 25, 33 });
                    aTP_80.S[11] = lyTP_80.S[11];
                    aTP_80.S[13] = lyTP_80.S[13];
                    aTP_80.S[10] = lyTP_80.S[10];
                    T1TaxUtil.IfDifReal(aTP_80, 21, lyTP_80[27], lyT2125[19]);
                    aTP_80[16] = lyTP_80[13];
                    T1TaxUtil.IfDifReal(aTP_80, 17, lyTP_80[70], lyT2125[47]);
                }

                // This runs for both values of TaxPayer.
                TP_80Client.AssignS(4, lyTP_80, 32);
                TP_80Client.AssignS(5, lyTP_80, 33);
                TP_80Client[47] = lyTP_80Client[50];
                #endregion

            }

        }
    }
}
