/*
 * Calculates the employment, pension and benefit slip tables for one 2012 return, then carries
 * their totals onto the return's lines. CalcT4 handles each slip family in turn (T4A, T4ARCA, T4,
 * T4AP, T4E, T4RIF, T4RSP). For each family it first fills each slip's derived boxes and raises
 * audits, then rebuilds that family's summary group with SumSlips. T4 slips also keep their links
 * to RL1, T1223, T2121 and T2125 groups up to date. The summaries are then copied into T1, T1212,
 * T1RPP, Schedule1, Schedule10 and T1OtherDed. Those later steps only see fresh totals because
 * every summary is rebuilt first.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
        : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Methods

        /// <summary>
        /// Static entry point that works on the client passed in, not on this instance. Recurse
        /// only decides whether Debugging is switched back on after the temporary switch-offs
        /// around the T2121 link-text writes. When Recurse is false, Debugging is left off after
        /// the first such write. The method calls DoT4Other, CalcRL1SlipPart1, CalcRL1SlipPart2,
        /// TransferToT2125 and CalcRC310Part1 at fixed points, and each reads fields that this
        /// method has just set.
        /// </summary>
        public static void CalcT4(T12012Client T1Client, bool Recurse)
        {
            int idx;
            decimal calcPIP;
            decimal calcPIPR17;
            TSingleGroup grp17;
            TExpandingGroup owner;
            int lkNo;
            TSingleGroup slip;
            TSingleGroup grp1223;
            TSingleGroup grp2121;
            TSingleGroup RL1Slip;
            TSingleGroup calcgrp;
            string chkStr;
            decimal cpt1;

            bool Quebec = T1Client.T1Info.B[11] == 6; // qc

            // T4A slips
            for (idx = T1Client.T4ATable.GroupCount - 1; idx >= 0; idx--)
            {
                // Slips are walked from the last index down to zero, and idx is the slip index
                // passed to AddAudit.
                TSingleGroup slipT4A = T1Client.T4ATable[idx];

                // check for blank slips

                if (!string.IsNullOrEmpty(slipT4A.S[0]) && slipT4A.Count(0, 7) == decimal.Zero &&
                    slipT4A.Count(9, 12) == decimal.Zero && slipT4A.Count(14, 30) == decimal.Zero &&
                    slipT4A.Count(34, 35) == decimal.Zero && slipT4A.Count(39, 66) == decimal.Zero)
                {
                    // A slip gets this warning when it has identifying text in S[0] but zero Count
                    // over every checked box range. The warning carries the S[0] text as its
                    // message argument.
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, slipT4A, OFDType.Warning, 0,
                        new string[1] { slipT4A.S[0] });
                }

                // Box 36 copies box 4 only when T1Calc[0] is at least 65 and the slip's B[0] flag
                // is 0; in every other case it is reset to zero, so no stale value survives.
                if (T1Client.T1Calc[0] >= 65 && slipT4A.B[0] == 0)
                {
                    slipT4A[36] = slipT4A[4];
                }
                else
                {
                    slipT4A[36] = decimal.Zero;
                }

                if (T1Client.T1Calc[0] >= 65)
                {
                    // Box 37 is box 3 shared out by the ratio of boxes 0+4 to boxes 0+1+4+5+6,
                    // rounded with CDollar. For example, boxes 0=6000, 4=2000, 1=2000 and box
                    // 3=500 give 8000/10000 × 500 = 400.
                    slipT4A[37] = MathUtil.CDollar(MathUtil.CSafeDivide(slipT4A.NCSum(new int[] { 0, 4 }),
                                    slipT4A.NCSum(new int[] { 0, 1, 4, 5, 6 })) * slipT4A[3]);
                }
                else
                {
                    // Under 65, box 4 joins the numerator only when B[0] is 1; otherwise only box
                    // 0 is shared against the same five-box denominator.
                    decimal SJ = slipT4A.B[0] == 1 ? slipT4A[4] : decimal.Zero;

                    slipT4A[37] = MathUtil.CDollar(MathUtil.CSafeDivide(slipT4A[0] + SJ, slipT4A.NCSum(new int[] { 0, 1, 4, 5, 6 })) * slipT4A[3]);
                }

                // add all extra fields
                slipT4A[65] = slipT4A.NCSum(new int[] { 61, 62, 63, 64 });
            }

            // T4A Summary
            for (idx = 0; idx <= 12; idx++)
            {
                // The summary is rebuilt by column. Columns 13, 32, 33 and 38 to 40 are not
                // written by these loops, and column 40 is handled by the Assign2Values call
                // below.
                T1Client.T4ASummary[idx] = T1Client.T4ATable.SumSlips(idx);
            }
            for (idx = 14; idx <= 29; idx++)
            {
                T1Client.T4ASummary[idx] = T1Client.T4ATable.SumSlips(idx);
            }
            T1Client.T4ASummary[30] = T1Client.T4ATable.SumSlips(30);
            T1Client.T4ASummary[31] = T1Client.T4ATable.SumSlips(31);
            for (idx = 34; idx <= 35; idx++)
            {
                T1Client.T4ASummary[idx] = T1Client.T4ATable.SumSlips(idx);
            }
            for (idx = 36; idx <= 37; idx++)
            {
                T1Client.T4ASummary[idx] = T1Client.T4ATable.SumSlips(idx);
            }
            for (idx = 41; idx <= 66; idx++)
            {
                T1Client.T4ASummary[idx] = T1Client.T4ATable.SumSlips(idx);
            }
            // The column 40 total is passed to Assign2Values together with T1 field 363 and T4A
            // summary field 40, rather than being stored by a plain assignment.
            Intuit.Tax.Engine.Util.StructUtil.Assign2Values(T1Client.T1, 363, T1Client.T4ASummary,
                40, T1Client.T4ATable.SumSlips(40));

            // T4ARCA Slips
            for (idx = T1Client.T4ARCATable.GroupCount - 1; idx >= 0; idx--)
            {
                // T4ARCA slips get only the incomplete-slip check; none of their boxes are derived
                // here.
                TSingleGroup slipT4ARCA = T1Client.T4ARCATable[idx];

                // Only boxes 1 to 5 are checked, which matches the summary columns rebuilt next.
                if (!string.IsNullOrEmpty(slipT4ARCA.S[0]) && slipT4ARCA.Count(1, 5) == decimal.Zero)
                {
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, slipT4ARCA, OFDType.Warning, 0,
                        new string[1] { slipT4ARCA.S[0] });
                }
            }

            // T4ARCA Summary
            for (idx = 1; idx <= 5; idx++)
            {
                // The summary covers columns 1 to 5; column 0 is left alone.
                T1Client.T4ARCASummary[idx] = T1Client.T4ARCATable.SumSlips(idx);
            }

            // T4 slips
            decimal totalSIGCode = decimal.Zero;
            // totalSIGCode adds up box 25 across the selected T4 slips and is stored in T1Calc[16]
            // after the loop.
            for (idx = T1Client.T4Table.GroupCount - 1; idx >= 0; idx--)
            {
                // Each pass runs in a fixed order: auto fields, RL1 link, province default,
                // DoT4Other, insurable earnings, RL1 part 1, QPIP premium, validations,
                // T1223/T2121/T2125 links, then RL1 part 2. Later steps read values set by earlier
                // ones.
                slip = T1Client.T4Table[idx];
                //calc auto calculated fields first

                if (IsNotFilingQuebec(T1Client) && slip.B[0] == 6 && slip[42] > decimal.Zero)
                {
                    // Box 43 mirrors box 1 only for a client not filing in Quebec, holding a
                    // province-6 slip with a positive box 42; otherwise it is cleared.
                    slip[43] = slip[1];
                }
                else
                {
                    slip[43] = decimal.Zero;
                }

                // Box 25 is counted for every slip when the client's province is Quebec, and
                // otherwise only for slips whose B[2] flag is 0.
                if (Quebec || slip.B[2] == 0)
                    totalSIGCode = totalSIGCode + slip[25];

                if (T1Client.TP1Calc.B[2] > 0)
                {
                    // RL1 slips exist only while TP1Calc.B[2] is positive. A T4 that is empty
                    // apart from the excluded fields loses its RL1 link. A non-empty T4 without
                    // one gets a blank RL1 from GetBlank, linked to it.
                    RL1Slip = slip.FindLinkSingle(T1Client.RL1Table);
                    if (slip.IsEmptyExcludes(new int[] { 4, 6, 7, 24, 27, 28 },
                        new int[] { 2 }, new int[1]))
                    {
                        if (RL1Slip != null)
                        {
                            RL1Slip.RemoveLink(slip);
                            RL1Slip = null;
                        }
                    }
                    else if (RL1Slip == null)
                    {
                        RL1Slip = T1Client.RL1Table.GetBlank();
                        slip.AddLink(RL1Slip);
                    }
                }
                else
                {
                    // With no TP1 calculation, RL1Slip stays null, so both CalcRL1SlipPart1 and
                    // CalcRL1SlipPart2 are skipped for this slip.
                    RL1Slip = null;
                }

                // if province is empty, default to the client's province

                if (slip.PeekB(0) == 0 && IsResidentInCdnProvince(T1Client))
                {
                    // An unset slip province is filled from the client's province, and only for
                    // residents of a Canadian province. Later branches test slip.B[0] == 6, so
                    // this default decides which premium rules apply.
                    slip.B[0] = T1Client.T1Info.B[11];
                }

                // DoT4Other runs before insurable earnings are worked out from box 1.
                DoT4Other(slip);
                // calculate insurable earnings

                if (slip.B[2] != 1)
                {
                    // Box 7 is box 1 capped at EIMaximumEarnings unless B[2] is 1, in which case
                    // it is zero. Box 7 then feeds the box 18 check.
                    slip[7] = MathUtil.CFindMin(slip[1], TaxConstants.EIMaximumEarnings);
                }
                else
                {
                    slip[7] = decimal.Zero;
                }

                if (slip.B[1] != 1)
                {
                    // Box 8 is box 1 capped at CPPMaxEarnings unless B[1] is 1. Box 8 drives the
                    // box 16/17 contribution check and the box 24 check.
                    slip[8] = MathUtil.CFindMin(slip[1],
                        TaxConstants.CPPMaxEarnings);
                }
                else
                {
                    slip[8] = decimal.Zero;
                }

                // copy T4 and CPP wages and income tax to the RL1 slip

                if (T1Client.TP1Calc.B[2] > 0 && RL1Slip != null)
                    CalcRL1SlipPart1(slip, RL1Slip, T1Client);

                // calc QPIP premiums

                if (T1Client.TP1Calc.B[2] == 0)
                {
                    // Without a TP1 calculation, or without a linked RL1, the QPIP earnings field
                    // TPF1YStringLengthMax is simply zeroed.
                    slip[TPF1YStringLengthMax] = decimal.Zero;
                }
                else if (RL1Slip == null)
                {
                    slip[TPF1YStringLengthMax] = decimal.Zero;
                }
                else if ((slip.RF[TPF1YStringLengthMax] & FieldFlags.OverridedValue) ==
                    FieldFlags.OverridedValue)
                {
                    // If the user overrode that field, the typed value is pushed to RL1 box 13 and
                    // not recalculated.
                    RL1Slip[13] = slip[TPF1YStringLengthMax];
                }
                else if (slip.B[0] == 6)
                {
                    // For a province-6 slip not exempted by B[3], earnings are box 1 plus box 15,
                    // capped at PPIPMaxEarnings, and written to both the T4 field and RL1 box 13.
                    if (slip.B[3] != 1)
                    {
                        if (slip[1] > decimal.Zero || slip[15] > decimal.Zero)
                        {
                            RL1Slip[13] = MathUtil.CFindMin(slip[1] + slip[15], TaxConstants.PPIPMaxEarnings);
                            slip[TPF1YStringLengthMax] = RL1Slip[13];
                        }
                        else if (slip[25] > decimal.Zero)
                        {
                            // With no earnings, box 25 is turned back into earnings by treating
                            // the rate as a percentage. For example, a premium of 50 at a rate of
                            // 0.5 gives 50 × 100 / 0.5 = 10,000.
                            RL1Slip[13] = slip[25] * 100 / TaxConstants.PPIPPayableOnEmploymentIncomeRate;
                            slip[TPF1YStringLengthMax] = RL1Slip[13];
                        }
                        else
                        {
                            RL1Slip[13] = decimal.Zero;
                            slip[TPF1YStringLengthMax] = decimal.Zero;
                        }
                    }
                    else
                    {
                        RL1Slip[13] = decimal.Zero;
                        slip[TPF1YStringLengthMax] = decimal.Zero;
                    }
                }
                else
                {
                    // Slips outside province 6 carry no QPIP earnings, and RL1 box 13 is zeroed to
                    // match.
                    slip[TPF1YStringLengthMax] = decimal.Zero; 
                    RL1Slip[13] = slip[TPF1YStringLengthMax];
                }

                // validation code

                // validate box 18
                if (T1Client.T1Calc[0] >= 18)
                {
                    // The box 18 check runs only when T1Calc[0] is at least 18. The premium is
                    // worked out from box 7, capped by the maximum earnings, times the rate, and
                    // capped again by the maximum premium.
                    if (slip.B[0] == 6)
                    {
                        calcPIP = MathUtil.CFindMin(MathUtil.CFindMin(slip[7], TaxConstants.QCEIMaximumEarnings) * TaxConstants.QCEIPremiumRate, TaxConstants.QCEIMaximumPremiums);
                        // The band is lopsided: it warns when box 18 is more than 5 above or more
                        // than 50 below the expected premium. With an expected 800, any value from
                        // 750 to 805 passes.
                        if (slip[4] > calcPIP + 5 || slip[4] < calcPIP - 50)
                        {
                            T1Client.AddAudit(T12012Main.adInvalidT4Box18, new decimal[] { calcPIP }, 0, idx);
                        }
                    }
                    else
                    {
                        // Outside province 6, box 25 is subtracted from the expected EI premium
                        // and the result is floored with FindPos before the same band test.
                        calcPIP = MathUtil.FindPos(MathUtil.CFindMin(MathUtil.CFindMin(slip[7], TaxConstants.EIMaximumEarnings)
                            * TaxConstants.EIPremiumRate, TaxConstants.EIMaximumPremiums) - slip[25]);
                        if (slip[4] > calcPIP + 5 || slip[4] < calcPIP - 50)
                        {
                            T1Client.AddAudit(T12012Main.adInvalidT4Box18, new decimal[] { calcPIP }, 0, idx);
                        }
                    }
                } // end validate box 18

                // validate box 20
                if (slip.Sum(16, 17) > slip[5])
                {
                    // Boxes 16 and 17 together may not exceed box 5.
                    T1Client.AddAudit(T12012Main.adInvalidT4Box20, 0, idx);
                }

                // validate box 24
                if (slip[1] == decimal.Zero && slip[2] > decimal.Zero
                    && slip[8] == 0)
                {
                    // Warns when box 2 has an amount while box 1 and box 8 are both zero.
                    T1Client.AddAudit(T12012Main.adInvalidT4Box24, 0, idx);
                }

                // validate boxes 16 and 17
                calcPIP = slip.Sum(2, 3);

                // calcPIP now holds boxes 2+3 as reported, and calcPIPR17 the contribution
                // expected from box 8 under CPP or QPP rules.
                if (slip.B[0] != 6)
                {
                    // CPP contribution is box 8 less the basic exemption, floored at zero, capped
                    // at the maximum contributory earnings, times the employee rate.
                    calcPIPR17 = MathUtil.CFindMin(MathUtil.CFindPos(slip[8]
                        - TaxConstants.CPPBasicExemption), TaxConstants.CPPMaxEarningsSubjectToContribution) * TaxConstants.CPPEmployeeRate;
                }
                else
                {
                    // QPP uses its own exemption base, and the cap is the exemption limit minus
                    // that base, before the rate is applied.
                    calcPIPR17 = MathUtil.CFindMin(MathUtil.CFindPos(slip[8]
                        - TaxConstants.TP1QPPExemptionbaseAmount), TaxConstants.TP1QPPExemptionLimit - TaxConstants.TP1QPPExemptionbaseAmount) * TaxConstants.TP1QPPRate1;
                }

                if (T1Client.T1Calc[0] >= 18)
                {
                    // Same lopsided band as box 18; the audit raised names box 16 for CPP slips
                    // and box 17 for QPP slips.
                    if (calcPIP > calcPIPR17 + 5 || calcPIP < calcPIPR17 - 50)
                    {
                        if (slip.B[0] != 6)
                        {
                            T1Client.AddAudit(T12012Main.adInvalidT4Box16, new decimal[] { calcPIPR17 }, 0, idx);
                        }
                        else
                        {
                            T1Client.AddAudit(T12012Main.adInvalidT4Box17, new decimal[] { calcPIPR17 }, 0, idx);
                        }
                    }
                } // validate boxes 16 and 17

                // validate box 22 income
                if (slip[1] > 1000 && slip[6] == decimal.Zero)
                {
                    // Box 1 above 1000 with box 6 at zero raises the box 22 audit.
                    T1Client.AddAudit(T12012Main.adInvalidT4Box22, 0, idx);
                }

                // validate box 52

                if (slip[5] > decimal.Zero && slip[12] == decimal.Zero
                    && T1Client.T4ASummary[21] == decimal.Zero)
                {
                    // Warns when box 5 is positive while box 12 and the T4A summary column 21 are
                    // both zero. That summary was rebuilt above, so this check depends on the T4A
                    // step running first.
                    T1Client.AddAudit(T12012Main.adInvalidT4Box52, 0, idx);
                }

                // Incomplete when S[0] is set but boxes 0 to 22, boxes 34 to 41 and fields 24,
                // TPF1YStringLengthMax, 29 and 30 all count zero.
                if (!string.IsNullOrEmpty(slip.S[0]) && slip.Count(0, 22) == decimal.Zero
                    && slip.Count(34, 41) == decimal.Zero && slip.NCCount(
                    new int[] { 24, TPF1YStringLengthMax, 29, 30 }) == decimal.Zero)
                {
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, slip, OFDType.Warning, 0,
                        new string[1] { slip.S[0] });
                }

                if ((T1Client.T1Info.BF[24] & FieldFlags.ConvertIntuitComma) != 0)
                {
                    // Link-text conversion runs only when the ConvertIntuitComma flag is set on
                    // T1Info field 24.
                    CalcT4_ConvertClegryLinkText(T1Client, slip);
                }

                #region T1223 link

                // S[1] holds the T1223 link text; it is kept in step only while box 20 is
                // positive.
                if (slip[20] > decimal.Zero)
                {
                    if ((slip.SF[1] & FieldFlags.LinkReFlagAdd) != 0)
                    {
                        // handle special case where a new T1223 is requested
                        if (slip.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12012Main.mstAssetNew].ToLower()) == 0)
                        {
                            // Choosing the "new asset" resource text drops any current link, adds
                            // a new T1223 copy and links it. The text is then rewritten as "T1223
                            // #n", where n is the copy number plus one.
                            slip.RemoveLink(T1Client.T1223);
                            grp1223 = T1Client.T1223[T1Client.T1223.AddCombination(FieldFlags.HardcodedItem)];
                            slip.AddLink(grp1223);
                            slip.S[1] = String.Format("T1223 #{0}", grp1223.CopyNo + 1);
                        }
                        else if (slip.PeekS(1).Length > 0 && slip.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12012Main.mstNoTransfer].ToLower()) != 0)
                        {
                            // Other text added by a link action is read as a copy number after the
                            // seven-character "T1223 #" prefix. For example, "T1223 #3" yields 3
                            // and links copy index 2.
                            lkNo = Convert.ToInt32(StrUtil.DelphiSubstring(slip.PeekS(1), 7, slip.PeekS(1).Length));
                            slip.RemoveLink(T1Client.T1223);
                            slip.AddLink(T1Client.T1223[lkNo - 1]);
                        }
                        else// remove the table 1223 link if there
                        {
                            // Blank or "no transfer" text, when added by a link action, clears the
                            // link and writes the resource "no transfer" text.
                            slip.RemoveLink(T1Client.T1223);
                            slip.S[1] = T1Client.ResourceStrings[T12012Main.mstNoTransfer];
                        }
                    }

                    if (slip.PeekS(1) != "" &&
                        slip.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12012Main.mstNoTransfer].ToLower()) != 0)
                    {
                        // add 7 for "T1223 #"
                        lkNo = Convert.ToInt32(StrUtil.DelphiSubstring(slip.PeekS(1), 7, slip.PeekS(1).Length));
                        // After any change, the linked T1223 copy is checked against the text. A
                        // missing link resets the text to "no transfer", and a copy whose number
                        // no longer matches rewrites the text with the real copy number.
                        grp17 = slip.FindLinkSingle(T1Client.T1223);

                        if (grp17 == null)
                        {
                            slip.RemoveLink(T1Client.T1223);
                            slip.S[1] = T1Client.ResourceStrings[T12012Main.mstNoTransfer];
                        }
                        else if (grp17.CopyNo + 1 != lkNo)
                        {
                            slip.S[1] = String.Format("T1223 #{0}", grp17.CopyNo + 1);
                        }
                    }
                    else if (slip.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12012Main.mstNoTransfer].ToLower()) == 1)
                    {
                        slip.S[1] = T1Client.ResourceStrings[T12012Main.mstNoTransfer];
                    }
                }
                else
                {
                    // With box 20 at zero, the T1223 link is dropped and any link text is cleared.
                    slip.RemoveLink(T1Client.T1223);
                    if (!String.IsNullOrEmpty(slip.PeekS(1))) slip.S[1] = "";
                }
                #endregion

                // T2121 link

                if (slip[24] > decimal.Zero)
                {
                    slip.AndOrSF(2, ~FieldFlags.ReadOnly, 0);
                    if (String.IsNullOrEmpty(slip.PeekS(2)))
                    {
                        // Blank text, or "No transfer" in English or French, drops any T2121 link
                        // without assigning a new one.
                        grp2121 = slip.FindLinkSingle(T1Client.T2121);
                        if (grp2121 != null)
                        {
                            slip.RemoveLink(T1Client.T2121);
                            grp2121 = null;
                        }
                    }
                    else if (slip.PeekS(2).ToLower().CompareTo("No transfer".ToLower()) == 0 ||
                        slip.PeekS(2).ToLower().CompareTo("Aucun transfert".ToLower()) == 0)
                    {
                        grp2121 = slip.FindLinkSingle(T1Client.T2121);
                        if (grp2121 != null)
                        {
                            slip.RemoveLink(T1Client.T2121);
                            grp2121 = null;
                        }
                    }
                    else
                    {
                        // add 7 for "T2121 #"
                        try
                        {
                            // The copy number follows the seven-character "T2121 #" prefix.
                            // Unparsable text yields 0 through the default, and a short string is
                            // caught and also treated as 0.
                            lkNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(slip.S[2], 7,
                                slip.S[2].Length), 0);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            lkNo = 0;
                        }

                        if ((slip.SF[2] & FieldFlags.LinkReFlagAdd) == FieldFlags.LinkReFlagAdd && lkNo > 0)
                        {
                            // For text added by a link action with a valid number, the slip is
                            // relinked to copy lkNo - 1 unless it already points there.
                            grp2121 = slip.FindLinkSingle(T1Client.T2121);
                            if (grp2121 == null || grp2121.CopyNo + 1 != lkNo)
                            {
                                slip.RemoveLink(T1Client.T2121);
                                grp2121 = T1Client.T2121[lkNo - 1];
                                slip.AddLink(grp2121);
                            }
                        }
                        else
                        {
                            try
                            {
                                lkNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(slip.S[2], 7,
                                    slip.S[2].Length), 0);
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                lkNo = 0;
                            }
                            if (lkNo > 0)
                            {
                                grp2121 = slip.FindLinkSingle(T1Client.T2121);
                                // Otherwise a link is kept only if the first owner of the linked
                                // copy has a positive R[0]. In that case the text is normalised to
                                // "T2121 #n"; in all other cases the link and text are cleared.
                                if (grp2121 != null && T1Client.T2121Owners[(int)grp2121.CopyNo][0].PeekR(0) > decimal.Zero)
                                {
                                    chkStr = String.Format("T2121 #{0}", grp2121.CopyNo + 1);
                                    if (slip.PeekS(2).ToLower().CompareTo(chkStr.ToLower()) != 0)
                                    {
                                        slip.S[2] = chkStr;
                                    }
                                }
                                else
                                {
                                    slip.RemoveLink(T1Client.T2121);
                                    // Debugging is switched off around the write to S[2] and
                                    // switched back on only when Recurse is true.
                                    T1Client.Debugging = false;
                                    slip.S[2] = "";
                                    if (Recurse) T1Client.Debugging = true;
                                    grp2121 = null;
                                }
                            }
                            else
                            {
                                slip.RemoveLink(T1Client.T2121);
                                T1Client.Debugging = false;
                                slip.S[2] = "";
                                if (Recurse) T1Client.Debugging = true;
                                grp2121 = null;
                            }
                        }
                    }

                    // find a blank one to use
                    if (grp2121 == null && String.IsNullOrEmpty(slip.PeekS(2)))
                    {
                        // Advances past every T2121 copy whose owner list is empty or whose first
                        // owner's R[0] is zero, and stops at the first copy whose first owner has
                        // a nonzero R[0].
                        for (lkNo = 0; (lkNo < T1Client.T2121.CopyCount) && ((T1Client.T2121Owners[lkNo].GroupCount == 0) || ((T1Client.T2121Owners[lkNo][0].PeekR(0) == decimal.Zero))); lkNo++)
                            ;
                        //if all are used then add a new one
                        if (lkNo >= T1Client.T2121.CopyCount)
                        {
                            // If the scan runs off the end, a new copy is added with two owner
                            // rows, and the first row's R[0] is set to 1 so later passes see it as
                            // in use.
                            lkNo = T1Client.T2121.AddCombination(FieldFlags.HardcodedItem);
                            T1Client.T2121Owners[lkNo].GroupCount = 2;
                            T1Client.Debugging = false;
                            T1Client.T2121Owners[lkNo][0].R[0] = decimal.One;
                            if (Recurse) T1Client.Debugging = true;
                        }
                        grp2121 = T1Client.T2121[lkNo];
                        slip.AddLink(grp2121);
                        // The text written here uses the format "T2121 {0}" with the one-based
                        // copy number.
                        T1Client.Debugging = false; slip.S[2] = String.Format("T2121 {0}", lkNo + 1);
                        if (Recurse) T1Client.Debugging = true;
                        owner = T1Client.T2121Owners[lkNo];
                        // At least two owner rows are guaranteed on the copy now linked.
                        owner.GroupCount = MathUtil.IFindMax(2, owner.GroupCount);
                    }
                }
                else
                {
                    // Marks S[2] read-only and clears its text, keeping the Debugging switch-off
                    // pattern.
                    slip.AndOrSF(2, ~(FieldFlags)0, FieldFlags.ReadOnly);
                    T1Client.Debugging = false;
                    slip.S[2] = "";
                    if (Recurse) T1Client.Debugging = true;
                }

                // move multiple2125 from T12125 to T4 and back again
                TransferToT2125(T1Client, slip, T1Client.T2125, T1Client.T2125Owners, Recurse);


                // CalcRL1SlipPart2 runs last, after the link handling and TransferToT2125 have
                // finished for this slip.
                if (T1Client.TP1Calc.B[2] > 0 && RL1Slip != null)
                    CalcRL1SlipPart2(T1Client, slip, RL1Slip);

            }

            // T4 Sum
            for (idx = 0; idx <= 6; idx++)
            {
                // The T4 summary is rebuilt column by column. Columns 7, 8, 22 and
                // TPF1YStringLengthMax hold the summed value capped at the same limit used per
                // slip or per claim, so a client with several slips cannot exceed the annual
                // maximum.
                T1Client.T4Summary[idx] = T1Client.T4Table.SumSlips(idx);
            }
            T1Client.T4Summary[7] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(7),
                                                        TaxConstants.EIMaximumEarnings);
            T1Client.T4Summary[8] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(8),
                                                        TaxConstants.CPPMaxEarnings);
            for (idx = 9; idx <= 21; idx++)
            {
                T1Client.T4Summary[idx] = T1Client.T4Table.SumSlips(idx);
            }
            T1Client.T4Summary[22] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(22),
                                                        TaxConstants.VolunteerFireFightersMaxClaim);
            for (idx = 23; idx <= 25; idx++)
            {
                T1Client.T4Summary[idx] = T1Client.T4Table.SumSlips(idx);
            }
            T1Client.T4Summary[TPF1YStringLengthMax] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(TPF1YStringLengthMax), TaxConstants.PPIPMaxEarnings);
            for (idx = 29; idx <= 44; idx++)
            {
                T1Client.T4Summary[idx] = T1Client.T4Table.SumSlips(idx);
            }

            // calculate PIP payable on employment income
            cpt1 = decimal.Zero;
            // Gathers QPIP earnings over province-6 slips not exempted by B[3]. A positive
            // TPF1YStringLengthMax value is used, otherwise box 1, so slips without an RL1 link
            // still count their wages.
            for (idx = 0; idx < T1Client.T4Table.GroupCount; idx++)
            {
                if (T1Client.T4Table[idx].B[0] == 6)
                {
                    calcgrp = T1Client.T4Table[idx];
                    if (calcgrp.B[3] != 1)
                    {
                        if (calcgrp[TPF1YStringLengthMax] > decimal.Zero)
                        {
                            cpt1 += calcgrp[TPF1YStringLengthMax];
                        }
                        else
                        {
                            cpt1 += calcgrp[1];
                        }
                    }
                }
            }

            // The box 25 total gathered in the slip loop is stored here.
            T1Client.T1Calc[16] = totalSIGCode;

            T1Client.Schedule10[2] = cpt1 + T1Client.Bankrupt[46];

            #region Line 133
            if ((T1Client.T1Info.B[11] == 6) && (T1Client.T1Info.B[28] == 0))
            {
                if (T1Client.Bankrupt.B[1] == 2)
                {
                    // When Bankrupt.B[1] is 2, the result is the smaller of rate × Schedule10[2],
                    // the limit, and T4 box 25 plus Bankrupt[43]. From that is subtracted the same
                    // minimum taken over the Bankrupt[46] and Bankrupt[43] amounts alone.
                    T1Client.Schedule1[133] = MathUtil.CDollar(MathUtil.CFindMinList(new decimal[]
                    {
                        T1Client.Schedule10[2] * TaxConstants.PPIPPayableOnEmploymentIncomeRate / 100,
                        TaxConstants.PPIPPayableOnEmploymentIncomeLimit,
                        T1Client.T4Summary[25] + T1Client.Bankrupt[43]
                    }) - MathUtil.CFindMinList(new decimal[]
                    {
                        T1Client.Bankrupt[46]*TaxConstants.PPIPPayableOnEmploymentIncomeRate/100,
                        TaxConstants.PPIPPayableOnEmploymentIncomeLimit,
                        T1Client.Bankrupt[43]
                    }));
                }
                else
                {
                    if (T1Client.Schedule10.PeekR(13) + T1Client.Schedule10[2] + T1Client.Schedule10.PeekR(0) >= 2000)
                    {
                        T1Client.Schedule1[133] = MathUtil.CDollar(MathUtil.CFindMinList(new decimal[]
                        {
                            T1Client.Schedule10[2]*TaxConstants.PPIPPayableOnEmploymentIncomeRate/100,
                            TaxConstants.PPIPPayableOnEmploymentIncomeLimit,
                            T1Client.T4Summary[25]
                        }));
                    }
                    else
                    {
                        T1Client.Schedule1[133] = decimal.Zero;
                    }
                }
            }
            else
            {
                T1Client.Schedule1[133] = decimal.Zero;
            }
            #endregion
            // T4AP Slips
            for (idx = T1Client.T4APTable.GroupCount - 1; idx >= 0; idx--)
            {
                TSingleGroup slipT4AP = T1Client.T4APTable[idx];

                // Box 2 is the sum of boxes 1 and 6 to 10, and becomes T4APSummary[2], which goes
                // to T1[24].
                slipT4AP[2] = slipT4AP.NCSum(new int[] { 1, 6, 7, 8, 9, 10 });

                //validation checks
                if (slipT4AP[3] > decimal.Zero && slipT4AP[1] == decimal.Zero)
                {
                    // The first four checks pair an amount with its month count: boxes 1 and 3,
                    // then boxes 6 and 11. An amount without months, or months without an amount,
                    // raises the matching audit.
                    T1Client.AddAudit(T12012Main.adT4APZeroDisability, 0, idx);
                }
                if (slipT4AP[3] == decimal.Zero && slipT4AP[1] > decimal.Zero)
                {
                    T1Client.AddAudit(T12012Main.adT4APNoMonthsDisability, 0, idx);
                }
                if (slipT4AP[11] > decimal.Zero && slipT4AP[6] == decimal.Zero)
                {
                    T1Client.AddAudit(T12012Main.adT4APZeroRetirement, 0, idx);
                }
                if (slipT4AP[11] == decimal.Zero && slipT4AP[6] > decimal.Zero)
                {
                    T1Client.AddAudit(T12012Main.adT4APNoMonthsRetirement, 0, idx);
                }
                if (slipT4AP[6] > decimal.Zero && T1Client.T1Calc[0] < 60)
                {
                    // Any box 6 amount while T1Calc[0] is below 60 raises adUnder65WithCPP.
                    T1Client.AddAudit(T12012Main.adUnder65WithCPP, 0, idx);
                }
                if (!string.IsNullOrEmpty(slipT4AP.S[0]) &&
                   slipT4AP.NCCount(new int[] { 1, 2, 3, 4, 6, 7, 8, 9 }) == decimal.Zero)
                {
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, slipT4AP, OFDType.Warning, 0,
                        new string[1] { slipT4AP.S[0] });
                }
            }

            // T4AP Sum
            T1Client.T4APSummary[1] = T1Client.T4APTable.SumSlips(1);
            // T4AP summary columns 0, 3, 5 and 11 are not rebuilt.
            T1Client.T4APSummary[2] = T1Client.T4APTable.SumSlips(2);
            T1Client.T4APSummary[4] = T1Client.T4APTable.SumSlips(4);

            for (idx = 6; idx <= 10; idx++)
            {
                T1Client.T4APSummary[idx] = T1Client.T4APTable.SumSlips(idx);
            }

            // T4E TABLE VALUES
            for (idx = 0; idx <= 2; idx++)
            {
                // T4E slips get no per-slip work here; only columns 0 to 2, 4, 6 to 11, 13, 15 and
                // 16 are summed into T4E.
                T1Client.T4E[idx] = T1Client.T4ETable.SumSlips(idx);
            }
            T1Client.T4E[4] = T1Client.T4ETable.SumSlips(4);
            for (idx = 6; idx <= 11; idx++)
            {
                T1Client.T4E[idx] = T1Client.T4ETable.SumSlips(idx);
            }
            T1Client.T4E[13] = T1Client.T4ETable.SumSlips(13);
            T1Client.T4E[15] = T1Client.T4ETable.SumSlips(15);
            T1Client.T4E[16] = T1Client.T4ETable.SumSlips(16);

            // T4RIF slips
            for (idx = T1Client.T4RIFTable.GroupCount - 1; idx >= 0; idx--)
            {
                TSingleGroup slipT4RIF = T1Client.T4RIFTable[idx];
                // Incomplete when S[0] is set and boxes 1 to 8 all count zero.
                if (!string.IsNullOrEmpty(slipT4RIF.S[0]) && slipT4RIF.Count(1, 8) == decimal.Zero)
                {
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, slipT4RIF, OFDType.Warning, 0,
                        new string[1] { slipT4RIF.S[0] });
                }

                if (T1Client.T1Calc[0] >= 65 && slipT4RIF.B[0] == 0)
                {
                    if (slipT4RIF.B[1] == 0)
                    {
                        // Box 9 is box 1 less boxes 7 and 8, floored at zero, plus box 3 unless
                        // B[1] is nonzero. For example, 5000 − 1000 − 0 + 300 gives 4300.
                        slipT4RIF[9] = MathUtil.CFindPos(slipT4RIF[1]
                            - slipT4RIF[7] - slipT4RIF[8]) + slipT4RIF[3];
                    }
                    else
                    {
                        slipT4RIF[9] = MathUtil.CFindPos(slipT4RIF[1]
                            - slipT4RIF[7] - slipT4RIF[8]);
                    }
                }
                else
                {
                    slipT4RIF[9] = decimal.Zero;
                }

                if (T1Client.T1Calc[0] >= 65)
                {
                    // Box 11 shares box 5. At 65 or over, B[2] equal to 1 takes all of box 5, and
                    // otherwise the share is boxes 1+3 over boxes 1+3+4.
                    if (slipT4RIF.B[2] == 1)
                    {
                        slipT4RIF[11] = slipT4RIF[5];
                    }
                    else
                    {
                        slipT4RIF[11] = MathUtil.CDollar(MathUtil.CSafeDivide(
                            slipT4RIF.NCSum(new int[] { 1, 3 }),
                            slipT4RIF.NCSum(new int[] { 1, 3, 4 })
                            ) * slipT4RIF[5]);
                    }
                }
                else if (slipT4RIF.B[0] == 1)
                {
                    // Under 65 with B[0] equal to 1, the same ratios apply as at 65 or over, each
                    // rounded with CDollar.
                    if (slipT4RIF.B[2] == 1)
                    {
                        slipT4RIF[11] = MathUtil.CDollar(MathUtil.CSafeDivide(
                            slipT4RIF.NCSum(new int[] { 1, 3, 4 }),
                            slipT4RIF.NCSum(new int[] { 1, 3, 4 })
                            ) * slipT4RIF[5]);
                    }
                    else
                    {
                        slipT4RIF[11] = MathUtil.CDollar(MathUtil.CSafeDivide(
                            slipT4RIF.NCSum(new int[] { 1, 3 }),
                            slipT4RIF.NCSum(new int[] { 1, 3, 4 })
                            ) * slipT4RIF[5]);
                    }
                }
                else if (slipT4RIF.B[2] == 1)
                {
                    // Under 65 with B[2] equal to 1 only, box 5 is shared by box 4 over boxes
                    // 1+3+4. For example, 2000/10000 × 500 gives 100.
                    slipT4RIF[11] = MathUtil.CDollar(MathUtil.CSafeDivide(
                        slipT4RIF[4],
                        slipT4RIF.NCSum(new int[] { 1, 3, 4 })
                        ) * slipT4RIF[5]);
                }
                else
                {
                    slipT4RIF[11] = decimal.Zero;
                }

            }
            // Summary columns 1 to 9 and 11 are rebuilt; columns 0 and 10 are left alone.
            for (idx = 1; idx <= 8; idx++)
            {
                T1Client.T4RIFSummary[idx] = T1Client.T4RIFTable.SumSlips(idx);
            }
            T1Client.T4RIFSummary[9] = T1Client.T4RIFTable.SumSlips(9);
            T1Client.T4RIFSummary[11] = T1Client.T4RIFTable.SumSlips(11);

            // T4RSP slips follow the same pattern: incomplete check, then derived boxes 13 and 14.
            for (idx = T1Client.T4RSPTable.GroupCount - 1; idx >= 0; idx--)
            {
                TSingleGroup slipT4RSP = T1Client.T4RSPTable[idx];

                if (!string.IsNullOrEmpty(slipT4RSP.S[0]) && slipT4RSP.Count(0, 11) == decimal.Zero)
                {
                    T1Client.AddAudit2(T12012Main.adIncompleteSlip, slipT4RSP, OFDType.Warning, 0,
                        new string[1] { slipT4RSP.S[0] });
                }

                if (T1Client.T1Calc[0] >= 65 && slipT4RSP.B[0] == 0)
                {
                    // Box 13 copies box 0 only when T1Calc[0] is at least 65 and B[0] is 0.
                    slipT4RSP[13] = slipT4RSP[0];
                }
                else
                {
                    slipT4RSP[13] = decimal.Zero;
                }

                if (T1Client.T1Calc[0] >= 65 || slipT4RSP.B[0] == 1)
                {
                    // Box 14 shares box 6 by box 0 over boxes 0+3+4. For example, 3000/6000 × 400
                    // gives 200.
                    slipT4RSP[14] = MathUtil.CDollar(MathUtil.CSafeDivide(slipT4RSP[0], slipT4RSP.NCSum(
                        new int[] { 0, 3, 4 })) * slipT4RSP[6]);
                }
                else
                {
                    slipT4RSP[14] = decimal.Zero;
                }
            }
            // Column 12 of the T4RSP summary is not rebuilt.
            for (idx = 0; idx <= 11; idx++)
            {
                T1Client.T4RSPSummary[idx] = T1Client.T4RSPTable.SumSlips(idx);
            }
            for (idx = 13; idx <= 14; idx++)
            {
                T1Client.T4RSPSummary[idx] = T1Client.T4RSPTable.SumSlips(idx);
            }

            // Line 29
            T1Client.T1212[0] = TaxConstants.TaxYear;
            // T1212 field 2 takes the T4 box 18 total. Field 3 adds it to field 1, and field 5 is
            // field 3 less field 4, floored at zero. For example, 300 + 200 − 400 gives 100.
            T1Client.T1212[2] = T1Client.T4Summary[18];
            T1Client.T1212[3] = T1Client.T1212[1] + T1Client.T1212[2];
            T1Client.T1212[5] = MathUtil.CFindPos(T1Client.T1212[3] - T1Client.T1212[4]);

            // Line 49
            decimal calcVal2 = decimal.Zero;
            // The box 22 total counts toward T1[20] only when Schedule1.B[3] is 1.
            if (T1Client.Schedule1.B[3] == 1) calcVal2 = T1Client.T4Summary[22];

            // T1[20] is T4 box 1 less box 20, floored at zero, plus T1212 field 4 and the optional
            // box 22 amount.
            T1Client.T1[20] = MathUtil.CFindPos(T1Client.T4Summary[1] - T1Client.T4Summary[20])
          + T1Client.T1212[4] + calcVal2;

            T1Client.T1[21] = T1Client.T4Summary[9];

            //check if the age is above 65 and apply the maximum OAS
            if (T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12012Module.CompleteMaximumOASKey) && T1Client.T1Calc[0] > 65)
            {
                T1Client.T4AOAS.AndOrRF(1, ~(FieldFlags)0, FieldFlags.DependantDisabilityElegibleIndicator);
                T1Client.T4AOAS[1] = TaxConstants.OASMaximum;
            }
            else
            {
                T1Client.T4AOAS.AndOrRF(1, ~(FieldFlags.OverridedValue | FieldFlags.DependantDisabilityElegibleIndicator), 0);
            }

            T1Client.T1[23] = T1Client.T4AOAS[1];
            T1Client.T1[24] = T1Client.T4APSummary[2];

            //add validation to show OAS amount is higher than max for the year
            if (T1Client.T1[23] > TaxConstants.OASMaximum)
            {
                T1Client.AddAudit(T12012Main.adMaximumOAS, new decimal[]{TaxConstants.TaxYear,TaxConstants.OASMaximum}, 0, 0);
            }

            // T1[27] is T4E field 1 less field 0, floored at zero.
            T1Client.T1[27] = MathUtil.CFindPos(T1Client.T4E[1] - T1Client.T4E[0]);

            if (T1Client.T1Info.B[38] == 1)
            {
                // T1Info.B[38] set to 1 forces T1[47] to zero instead of the T5007 summary total.
                T1Client.T1[47] = decimal.Zero;
            }
            else
            {
                T1Client.T1[47] = T1Client.T5007Summary[0];
            }

            T1Client.T1[49] = T1Client.T4AOAS[2];

            T1Client.T1[25] = T1Client.T4APSummary[1];

            if (T1Client.T1[25] > decimal.Zero && T1Client.T1Info.Bytes[0] == 0)
            {
                // A disability amount with T1Info.Bytes[0] at zero raises adClaimDisability.
                T1Client.AddAudit(T12012Main.adClaimDisability);
            }

            // RPP fields combine T4 and T4A totals: T4 box 5 with T4A box 20, and boxes 17/16 with
            // T4A 25/24 plus RPP fields 7/8. Field 9 then sums fields 1, 2, 6, 7 and 8.
            T1Client.T1RPP[1] = T1Client.T4Summary[5] + T1Client.T4ASummary[20];
            T1Client.T1RPP[3] = T1Client.T4Summary[17] + T1Client.T4ASummary[25] + T1Client.T1RPP[7];
            T1Client.T1RPP[4] = T1Client.T4Summary[16] + T1Client.T4ASummary[24] + T1Client.T1RPP[8];
            T1Client.T1RPP[9] = T1Client.T1RPP.NCSum(new int[] { 1, 2, 6, 7, 8 });

            // Line 212
            T1Client.T1[123] = T1Client.T4Summary[13];

            // Line 231
            T1Client.T1OtherDed[36] = T1Client.T4Summary[14];
            T1Client.T1OtherDed[37] = T1Client.T4Summary[19];

            // Line 232
            decimal calcVal77 = MathUtil.CDollar(T1Client.T1212[4]*50m/100m);
            T1Client.T1OtherDed[38] = calcVal77;

            // Line 236
            CalcRC310Part1(T1Client);
            T1Client.T1OtherDed.R[44] = T1Client.RC310.R[3];

            // Line 243
            decimal calcVal333 = T1Client.T1OtherDed.Sum(36, 38);

            T1Client.T1OtherDed[42] = calcVal333 + T1Client.T1OtherDed.NCSum(new int[] { 40, 41, 44 }) + T1Client.T1OtherDed[87];

            // Line 244
            T1Client.T1[124] = T1Client.T1OtherDed[42];
        }

        #endregion

    }
}
