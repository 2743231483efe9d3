/*
 * Links a T4 slip to a T2125 copy, mirrors T4 amounts onto an RL1 slip and fills the RC310 form.
 * TransferToT2125 reads the slip's text field 3 and either removes the link, keeps it, follows a
 * manually typed copy number or picks or creates a T2125 copy with owners. Field 3 is then
 * rewritten to match the link. CalcRL1SlipPart1 and CalcRL1SlipPart2 copy T4 fields onto the RL1
 * slip and raise audits. CalcRC310Part1 must run before CalcRC310, because the latter reads
 * RC310.R[2] as Part1 set or cleared it.
 */
using System;

using ProFileTL;
using ProFileTL.Group;
using ProFileTL.Client;
using ProFileTL.Field;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        public static void TransferToT2125(T12011Client T1Client, TSingleGroup T4Slip, TMultiSingle T2125Group, TMultiExpanding T2125OwnersGroup, bool recurse)
        {
            // The slip is linked only when the sum of fields 31, 32 and 33 is positive. Otherwise
            // the else branch below marks field 3 as calculated and blanks it.
            if (T4Slip.NCSum(31, 32, 33) > 0)
            {
                // Masking with the complement of ffCalculated removes that flag from field 3, so
                // the text there is treated as entered rather than computed.
                T4Slip.AndOrSF(3, ~FieldFlags.ffCalculated, FieldFlags.ffNone);
                TSingleGroup objT2125;
                // An empty field 3 drops any existing link, leaving objT2125 null so the search
                // below picks a copy.
                if (T4Slip.PeekS(3) == "")
                {
                    objT2125 = T4Slip.FindLinkSingle(T2125Group) as TSingleGroup;
                    if (objT2125 != null)
                    {
                        T4Slip.RemoveLink(T2125Group);
                        objT2125 = null;
                    }
                }
                else if (T4Slip.PeekS(3).ToLower().CompareTo("No transfer".ToLower()) == 0 ||
                        T4Slip.PeekS(3).ToLower().CompareTo("Aucun transfert".ToLower()) == 0)
                {
                    objT2125 = T4Slip.FindLinkSingle(T2125Group) as TSingleGroup;
                    if (objT2125 != null)
                    {
                        T4Slip.RemoveLink(T2125Group);
                        objT2125 = null;
                    }
                }
                else
                {
                    // Text from position 7 on is read as the copy number, so "T2125 #3" gives 3;
                    // text that is not a number gives 0.
                    int iT2125CopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4Slip.S[3], 7, T4Slip.S[3].Length), 0);
                    // A typed number wins only when field 3 carries ffManual. The link is replaced
                    // unless it already points at that copy; CopyNo is zero-based, so "T2125 #3"
                    // matches CopyNo 2 and selects T2125Group[2].
                    if (((int)T4Slip.SF[3] & (int)FieldFlags.ffManual) == (int)FieldFlags.ffManual && iT2125CopyNo > 0)
                    {
                        objT2125 = T4Slip.FindLinkSingle(T2125Group) as TSingleGroup;
                        if (objT2125 == null || objT2125.CopyNo + 1 != iT2125CopyNo)
                        {
                            T4Slip.RemoveLink(T2125Group);
                            objT2125 = T2125Group[iT2125CopyNo - 1];
                            T4Slip.AddLink(objT2125);
                        }
                    }
                    else
                    {
                        iT2125CopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4Slip.S[3], 7, T4Slip.S[3].Length), 0);
                        if (iT2125CopyNo > 0)
                        {
                            objT2125 = T4Slip.FindLinkSingle(T2125Group) as TSingleGroup;
                            // The current link is kept only if its owners group's first row has a
                            // positive R[0]. The text is then refreshed to "T2125 #n" with n =
                            // CopyNo + 1.
                            if (objT2125 != null && (T2125OwnersGroup[(int)objT2125.CopyNo][0] as TSingleGroup).PeekR(0) > 0)
                            {
                                String sT2125Name = String.Format("T2125 #{0}", objT2125.CopyNo + 1);
                                if (T4Slip.PeekS(3).ToLower().CompareTo(sT2125Name.ToLower()) != 0)
                                    T4Slip.S[3] = sT2125Name;
                            }
                            else
                            {
                                T4Slip.RemoveLink(T2125Group);
                                // Debugging is switched off around the write to field 3 and
                                // switched back on only when recurse is true; with recurse false
                                // it stays off after the call.
                                T1Client.Debugging = false;
                                T4Slip.S[3] = "";
                                if (recurse)
                                    T1Client.Debugging = true;
                                objT2125 = null;
                            }
                        }
                        else
                        {
                            T4Slip.RemoveLink(T2125Group);
                            T1Client.Debugging = false;
                            T4Slip.S[3] = "";
                            if (recurse)
                                T1Client.Debugging = true;
                            objT2125 = null;
                        }
                    }
                }
                // Reached when no link survived and field 3 is blank, including after the resets
                // above.
                if (objT2125 == null && T4Slip.PeekS(3) == "")
                {
                    // AddLink to first T2125 that has owners; else, create a new one and link to that
                    int i = 0;
                    // A copy is skipped when it has no owners, when its first owner's R[0] is
                    // zero, or when its B[4] or B[2] equals 1. For example, with two copies where
                    // copy 0 has B[2] = 1 and copy 1 qualifies, i stops at 1.
                    while (i < T2125Group.CopyCount &&
                          ((T2125OwnersGroup[i].GroupCount == 0) ||
                           ((T2125OwnersGroup[i][0] as TSingleGroup).PeekR(0) == 0) ||
                           ((T2125Group[i] as TSingleGroup).B[4] == 1) ||
                           ((T2125Group[i] as TSingleGroup).B[2] == 1)
                          )
                          ) i++;
                    // No copy qualified, so a new one is added with ffManual. It gets two owner
                    // rows, and the first row's R[0] is set to 1 so the copy meets the search rule
                    // on later runs.
                    if (i >= T2125Group.CopyCount)
                    {
                        i = T2125Group.AddCombination(FieldFlags.ffManual);
                        T2125OwnersGroup[i].GroupCount = 2;
                        T1Client.Debugging = false;
                        (T2125OwnersGroup[i][0] as TSingleGroup).R[0] = 1;
                        if (recurse)
                            T1Client.Debugging = true;
                    }

                    objT2125 = (T2125Group[i] as TSingleGroup);
                    T4Slip.AddLink(objT2125);
                    T1Client.Debugging = false;
                    T4Slip.S[3] = String.Format("T2125 #{0}", i + 1);
                    if (recurse)
                        T1Client.Debugging = true;
                    // Makes sure the chosen copy has at least two owner rows, without shrinking a
                    // larger group.
                    T2125OwnersGroup[i].GroupCount = (int)MathUtil.IFindMax(2, T2125OwnersGroup[i].GroupCount);
                }
            }
            else
            {
                T4Slip.AndOrSF(3, ~FieldFlags.ffNone, FieldFlags.ffCalculated);
                T1Client.Debugging = false;
                T4Slip.S[3] = "";
                if (recurse)
                    T1Client.Debugging = true;
            }
        }

        public static void CalcT4_ConvertClegryLinkText(T12011Client T1Client, TSingleGroup T4Slip)
        {
            // Each row holds the English and French literal of one choice. Either form in field 1
            // is replaced by the client's resource string for that choice.
            String[,] sConvert = new String[,] { { "No transfer", "Aucun transfert" }, { "New . . .", "Nouveau . . ." } };

            if (T4Slip.PeekS(1) == sConvert[0, 0] || T4Slip.PeekS(1) == sConvert[0, 1])
                T4Slip.S[1] = T1Client.ResourceStrings[T12011Main.mstNoTransfer];
            if (T4Slip.PeekS(1) == sConvert[1, 0] || T4Slip.PeekS(1) == sConvert[1, 1])
                T4Slip.S[1] = T1Client.ResourceStrings[T12011Main.mstAssetNew];
        }

        public static void CalcRL1SlipPart1(TSingleGroup T4Slip, TSingleGroup RL1Slip, T12011Client T1Client)
        {
            RL1Slip.S[0] = T4Slip.S[0];                                      // Client Name
            RL1Slip.S[1] = "T4";                                             // RL1 / T4 indication

            // Field 1 is copied from the T4 and given flag 2 only while RL1 fields 21 and 22 are
            // both zero. Otherwise flags 1 and 2 are cleared from field 1 and its value is left as
            // is.
            if (RL1Slip[21] == 0 && RL1Slip[22] == 0)
            {
                RL1Slip.AndOrRF(1, ~FieldFlags.ffNone, (FieldFlags)2);
                RL1Slip[1] = T4Slip[1];                                         // Employer's account number - RL1
            }
            else
                RL1Slip.AndOrRF(1, ~(FieldFlags)3, FieldFlags.ffNone);

            RL1Slip[2] = T4Slip.Sum(2, 3);                                              // Employer's name and address
            RL1Slip[4] = T4Slip[4];                                         // Employee Line Box 14
            RL1Slip[5] = T4Slip[5];                                         // Employer PPIP Premium Line Box 18

            RL1Slip[10] = T4Slip[10];                                        // All Employers Exempt from EI

            // Unless T4 B[1] is 1, field 8 is RL1 field 1 capped at TaxConstants.CPPMaxEarnings.
            // Field 1 is set just above, so this line must stay after it.
            if (T4Slip.B[1] != 1)
                RL1Slip[8] = MathUtil.CFindMin(RL1Slip[1], TaxConstants.CPPMaxEarnings);       // RL1 - Pensionable earnings
            else
                RL1Slip[8] = 0;                                                 // Employment exempt from CPP

            RL1Slip[9] = T4Slip[9];                                          // RL1 - CPP deducted
            RL1Slip[11] = T4Slip[11];                                        // RL1 - Other Income
            RL1Slip[12] = T4Slip[25];                                        // RL1 Source Deductions
            RL1Slip.R[29] = T4Slip.Sum(34, 35);                              // RL1 - Partner unique id def (same as T4A34/35)
        }

        public static void CalcRL1SlipPart2(T12011Client T1Client, TSingleGroup T4Slip, TSingleGroup RL1Slip)
        {
            RL1Slip[15] = T4Slip[15];

            RL1Slip[0] = T4Slip[0];
            RL1Slip[40] = T4Slip[18];

            // Field 22 on the T4 needs a matching RL1 field 41, which is also flagged when it
            // exceeds 1045.
            if ((T4Slip[22] > 0) && (RL1Slip[41] == 0))
                T1Client.AddAudit2(T12011Main.adRL1VolunteerAllowance, RL1Slip, OFDType.fc_Error, 41);

            if (RL1Slip[41] > 1045)
                T1Client.AddAudit2(T12011Main.adAllowanceOverMaximum, RL1Slip, OFDType.fc_Error, 41);

            // Both RL1 fields 6 and 36 are flagged when T4 field 21 has an amount but both are
            // empty.
            if ((T4Slip[21] > 0) && (RL1Slip[36] + RL1Slip[6] == 0))
            {
                T1Client.AddAudit2(T12011Main.adRL1DeductionCanadianForcesOrPolice, RL1Slip, OFDType.fc_Error, 6);
                T1Client.AddAudit2(T12011Main.adRL1DeductionCanadianForcesOrPolice, RL1Slip, OFDType.fc_Error, 36);
            }

            // Field 6 less the part of it proportional to field 5 over field 1. For example, 6 =
            // 1000, 5 = 200 and 1 = 800 give 1000 − 250 = 750.
            RL1Slip[51] = MathUtil.CFindPos(RL1Slip[6] - MathUtil.CMulDiv(RL1Slip[5], RL1Slip[6], RL1Slip[1]));
        }

        public static void CalcRC310Part1(T12011Client T1Client)
        {
            T1Client.RC310.S[1] = T1Client.T1Info.S[4];
            T1Client.RC310.S[2] = T1Client.T1Info.S[3];
            T1Client.RC310.S[3] = T1Client.T1Info.S[1];
            T1Client.RC310.R[1] = (decimal)TaxConstants.TaxYear;
            T1Client.RC310.S[4] = StrUtil.StrNormalize(T1Client.T1Calc.S[8] + " " + T1Client.T1Info.S[8] + " " + T1Client.T1Info.S[9] + " " + T1Client.T1Info.S[10]);
            T1Client.RC310.R[10] = T1Client.T1Info[7];

            // Field 2 comes from T1212 R[4] only when B[1] is 1; otherwise it is cleared, which
            // also zeroes field 3 below.
            if (T1Client.RC310.B[1] == 1)
                T1Client.RC310.R[2] = T1Client.T1212.R[4];
            else
                T1Client.RC310.ClearReals(new int[] { 2 });

            // Field 3 is field 2 times the additional security rate percentage, passed through
            // CDollar.
            if (T1Client.RC310.R[2] > 0)
                T1Client.RC310.R[3] = MathUtil.CDollar(T1Client.RC310.R[2] * TaxConstants.RC310AdditionalSecurityRate / 100);
            else
                T1Client.RC310.R[3] = 0;
        }

        public static void CalcRC310(T12011Client T1Client)
        {
            // Nothing is computed unless field 2 from CalcRC310Part1 is positive; otherwise fields
            // 6, 7 and 9 are cleared.
            if (T1Client.RC310.R[2] > 0)
            {
                T1Client.RC310.R[6] = MathUtil.CDollar(T1Client.Schedule3.R[107] * 0.5m);
                T1Client.RC310.R[7] = T1Client.RC310.Sum(5, 6);
                // Field 9 is field 8 scaled by RC310QCRate only when T1 B[6] is 6, and field 8
                // unchanged otherwise.
                if (T1Client.T1.B[6] != 6)
                    T1Client.RC310.R[9] = T1Client.RC310.R[8];
                else
                    T1Client.RC310.R[9] = MathUtil.CDollar(T1Client.RC310.R[8] * TaxConstants.RC310QCRate);
                // B[0] becomes 1 when NCSum over fields 3, 5 and 9 is positive, and 0 otherwise.
                T1Client.RC310.B[0] = Convert.ToByte(T1Client.RC310.NCSum(3, 5, 9) > 0);
            }
            else
                T1Client.RC310.ClearReals(new int[] { 6, 7, 9 });
        }
    #region AddOns
    #endregion
    }
}
