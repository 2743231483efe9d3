/*
 * Recalculates one copy of the T2125 statement, chosen by ACopyNo, for a client and an optional
 * spouse, and writes each derived value to both spouses' copies through StructUtil.Spouse2Values.
 * It first picks which client is "this". It then resolves any linked T2125 copy with its CCA
 * tables and any T5013 slip. After that it branches on byte 3: when byte 3 is 0 the statement is
 * built from T4A and T4 links, the auto, CCA and CEC helpers, and the form's own fields; otherwise
 * field 12 comes from the T5013 slip. Net field 49 is then split among the owners, and
 * CalcBusiness_CalcT2125_PersonalT2125 runs for each client. The steps must stay in order, since
 * each sum reads fields set earlier in the same pass.
 */
using System;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using StructUtil = Intuit.Tax.Engine.Util.StructUtil;
using DateUtil = Intuit.Tax.Engine.Util.DateUtil;
using MathUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;
using T1TaxUtil = Intuit.Tax.Canada.T1.Util.T1TaxUtil;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// T1Spouse is null for a single client. Recurse is only handed on to CalcBusiness_CalcCCA.
        /// </summary>
        public static void CalcBusiness_CalcT2125(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, bool Recurse)
        {
            // Bit tested in the spouse copy's CombinationChanges result to decide whether the
            // spouse's side drives this calculation.
            const int SpouseLinkChange = 64;
            const FieldFlags NoFieldFlags = (FieldFlags)0;
            const FieldFlags UserFieldFlag = (FieldFlags)1;
            const FieldFlags LinkFieldFlag = (FieldFlags)2;
            const FieldFlags CalcFieldFlag = (FieldFlags)4;
            // Every bit set. When used as the first mask of AndOrRF/AndOrBF it keeps all existing
            // flags, and the second mask supplies the bit to add.
            const FieldFlags AllFieldFlags = ~NoFieldFlags;
            // Every bit except UserFieldFlag and LinkFieldFlag (1 and 2), so CalcFieldFlag (4) and
            // any other bits survive. It is paired with NoFieldFlags on fields that take no linked
            // value.
            const FieldFlags ClearedFieldFlags = ~(UserFieldFlag | LinkFieldFlag);

            T12011Client thisClient, otherClient;
            TSingleGroup thisForm, thisClientForm, linkedForm;
            TExpandingGroup thisOwners, linkedCCAClasses, linkedCCAAssets;
            TSingleGroup otherForm, otherClientForm, otherLinkedForm;
            TExpandingGroup otherOwners, otherLinkedCCAClasses, otherLinkedCCAAssets;
            double proportion;
            // These start at zero because they are passed by ref to the CCA and CEC helpers, and
            // C# needs ref arguments to be definitely assigned.
            decimal ccaAdjustment = 0m, cecAdjustment = 0m, ccaAccruals = 0m;
            decimal autoTotal, autoAdjustment, cecAmount, linkedCommission;
            int ownerIndex;
            bool isSumHomes;
            decimal autoExpenses;
            TSingleGroup t5013Slip;
            // Assigned for the same reason, as ref targets of GetT5013Values.
            decimal t5013Total = 0m, t5013Share = 0m;

            // ACopyNo is a zero based index
            if (T1Spouse != null && (((int)((TMultiForm)T1Spouse.T2125).CombinationChanges(ACopyNo) & SpouseLinkChange) != 0 || ((TPrimativeGroup)T1Spouse.T2125[ACopyNo]).FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                // The spouse becomes "this" when its copy carries the SpouseLinkChange bit or
                // links to a slip in the spouse's own T5013Table. Every link lookup below then
                // starts from the spouse's copy.
                thisClient = T1Spouse;
                otherClient = T1Client;
            }
            else
            {
                thisClient = T1Client;
                otherClient = T1Spouse;
            }

            // The statement, the client-detail group and the owners table for the same copy index.
            thisForm = thisClient.T2125[ACopyNo];
            thisClientForm = thisClient.T2125Client[ACopyNo];
            thisOwners = thisClient.T2125Owners[ACopyNo];
            // Only byte 1 equal to 3 looks for a linked T2125 copy. The linked form's CopyNo, not
            // ACopyNo, selects its CCA class and asset tables.
            if (thisForm.B[1] == (byte)3)
            {
                linkedForm = ((TPrimativeGroup)thisForm).FindLinkSingle(thisClient.T2125);
                if (linkedForm != null)
                {
                    linkedCCAClasses = thisClient.T2125CCAClass[(int)((TPrimativeGroup)linkedForm).CopyNo];
                    linkedCCAAssets = thisClient.T2125CCAAsset[(int)((TPrimativeGroup)linkedForm).CopyNo];
                }
                else
                {
                    linkedCCAClasses = null;
                    linkedCCAAssets = null;
                }
            }
            else
            {
                // With no linked form, null CCA tables are passed to CalcBusiness_CalcCCA, and
                // fields 1, 10 and 13 are left unlinked further down.
                linkedForm = null;
                linkedCCAClasses = null;
                linkedCCAAssets = null;
            }

            if (otherClient != null)
            {
                otherForm = otherClient.T2125[ACopyNo];
                otherClientForm = otherClient.T2125Client[ACopyNo];
                otherOwners = otherClient.T2125Owners[ACopyNo];
                // The other client's linked tables are looked up only when this form's byte 1 is 3
                // and the other form has its own link. The lookup is repeated on the next line to
                // get the form itself.
                if (thisForm.B[1] == (byte)3 && ((TPrimativeGroup)otherForm).FindLinkSingle(otherClient.T2125) != null)
                {
                    otherLinkedForm = ((TPrimativeGroup)otherForm).FindLinkSingle(otherClient.T2125);
                    if (otherLinkedForm != null)
                    {
                        otherLinkedCCAClasses = otherClient.T2125CCAClass[(int)((TPrimativeGroup)otherLinkedForm).CopyNo];
                        otherLinkedCCAAssets = otherClient.T2125CCAAsset[(int)((TPrimativeGroup)otherLinkedForm).CopyNo];
                    }
                    else
                    {
                        otherLinkedCCAClasses = null;
                        otherLinkedCCAAssets = null;
                    }
                }
                else
                {
                    otherLinkedCCAClasses = null;
                    otherLinkedCCAAssets = null;
                }
            }
            else
            {
                // With no spouse, every other-side reference is null, and the Spouse2Values calls
                // get a null otherForm.
                otherForm = null;
                otherClientForm = null;
                otherOwners = null;
                otherLinkedCCAClasses = null;
                otherLinkedCCAAssets = null;
            }

            // Byte 3 equal to 0 calls AddBlankLine on the other-income and other-expense tables.
            // StructUtil.Share2ExpandingGroupsAndFlags then gives both spouses matching tables.
            if (thisForm.PeekB(3) == 0)
            {
                thisClient.T2125OtherIncomeTable[ACopyNo].AddBlankLine(new int[] { 0 }, new int[] { 0 }, new int[0]);
                if (otherClient != null)
                {
                    StructUtil.Share2ExpandingGroupsAndFlags(thisClient.T2125OtherIncomeTable[ACopyNo], otherClient.T2125OtherIncomeTable[ACopyNo]);
                }
                thisClient.T2125OtherExpenses[ACopyNo].AddBlankLine(new int[] { 0 }, new int[] { 0 }, new int[0]);
                if (otherClient != null)
                {
                    StructUtil.Share2ExpandingGroupsAndFlags(thisClient.T2125OtherExpenses[ACopyNo], otherClient.T2125OtherExpenses[ACopyNo]);
                }
            }
            int thisT5013Link = 72;
            int otherT5013Link = 71;
            // The slip is found from this form's links first, then from the other client's form.
            if (thisForm.PeekB(3) == 1)
            {
                t5013Slip = ((TPrimativeGroup)thisForm).FindLinkSingle(thisClient.T5013Table);
                if (t5013Slip == null && otherForm != null)
                {
                    t5013Slip = ((TPrimativeGroup)otherForm).FindLinkSingle(otherClient.T5013Table);
                    thisT5013Link = 71;
                    otherT5013Link = 72;
                }
                if (t5013Slip == null)
                {
                    // No slip was found, so byte 3 becomes 2 on both copies. Later checks of B[3]
                    // against 0 then take their else branches.
                    StructUtil.Spouse2Bytes(thisForm, otherForm, 3, (byte)2);
                }
                // Adds CalcFieldFlag to byte 2 and keeps its other flags, since byte 2 is set from
                // the slip just below.
                thisForm.AndOrBF(2, AllFieldFlags, CalcFieldFlag);
                if (otherForm != null)
                {
                    otherForm.AndOrBF(2, AllFieldFlags, CalcFieldFlag);
                }
                if (t5013Slip != null)
                {
                    // Slip byte 1 equal to 4 gives byte 2 the value 2. Otherwise Convert.ToByte of
                    // the comparison gives 1 when slip byte 1 is 5 and 0 for any other value.
                    if (t5013Slip.B[1] == (byte)4)
                    {
                        StructUtil.Spouse2Bytes(thisForm, otherForm, 2, (byte)2);
                    }
                    else
                    {
                        StructUtil.Spouse2Bytes(thisForm, otherForm, 2, System.Convert.ToByte(t5013Slip.B[1] == (byte)5));
                    }
                }
            }
            else
            {
                // A null slip makes every later T5013 branch fall through to zero or skip.
                t5013Slip = null;
            }

            CalcBusiness_CalcPreparerAddress(T1Client, thisForm, otherForm, 13);

            // Copies S[0] of each client's T1Calc into S[1], and T1.S[10] into S[2], of that
            // client's own client-detail group.
            thisClientForm.S[1] = thisClient.T1Calc.S[0];
            if (otherClientForm != null)
            {
                otherClientForm.S[1] = otherClient.T1Calc.S[0];
            }

            thisClientForm.S[2] = thisClient.T1.S[10];
            if (otherClientForm != null)
            {
                otherClientForm.S[2] = otherClient.T1.S[10];
            }

            // Unlinked period: the user and link bits on field 1 are cleared. A zero field 1 is
            // initialised to StartOfTaxYear on both copies; a nonzero one is shared as is. Field 2
            // is capped by CFindMin at EndOfTaxYear.
            if (linkedForm == null)
            {
                thisForm.AndOrRF(1, ClearedFieldFlags, NoFieldFlags);
                if (otherForm != null)
                {
                    otherForm.AndOrRF(1, ClearedFieldFlags, NoFieldFlags);
                }
                if (thisForm.PeekR(1) == 0)
                {
                    if (otherForm != null)
                    {
                        StructUtil.InitializeValues(TaxConstants.StartOfTaxYear, StructUtil.ValueRef(thisForm, 1), StructUtil.ValueRef(otherForm, 1));
                    }
                    else
                    {
                        StructUtil.InitializeValues(TaxConstants.StartOfTaxYear, StructUtil.ValueRef(thisForm, 1));
                    }
                }
                else
                {
                    T1TaxUtil.SpouseShare2Values(thisForm, 1, otherForm, 1);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 2, MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(System.Convert.ToInt32(thisForm[1]))));
            }
            else
            {
                // Linked period: field 1 is flagged as a link and set to the day after the linked
                // form's field 2 (linkedForm[2] + 1), capped at EndOfTaxYear. Field 2 runs to
                // EndOfTaxYear, so this copy continues where the linked one stopped.
                thisForm.AndOrRF(1, AllFieldFlags, LinkFieldFlag);
                if (otherForm != null)
                {
                    otherForm.AndOrRF(1, AllFieldFlags, LinkFieldFlag);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 1, MathUtil.CFindMin(linkedForm[2] + 1m, TaxConstants.EndOfTaxYear));
                StructUtil.Spouse2Values(thisForm, otherForm, 2, TaxConstants.EndOfTaxYear);
            }

            if (thisForm.B[3] == 0)
            {
                if (thisForm.B[4] == 0)
                {
                    // GetLinkedCommission is keyed by the label "T2125 #n", with n being CopyNo +
                    // 1. For example, copy index 0 is searched as "T2125 #1" in each client's T4A
                    // table.
                    linkedCommission = CalcBusiness_CalcT2125_GetLinkedCommission(thisClient.T4ATable,
                        string.Format("T2125 #{0}", ((TPrimativeGroup)thisForm).CopyNo + 1));
                    if (otherForm != null)
                    {
                        linkedCommission += CalcBusiness_CalcT2125_GetLinkedCommission(otherClient.T4ATable,
                            string.Format("T2125 #{0}", ((TPrimativeGroup)otherForm).CopyNo + 1));
                    }
                    // When byte 2 is 0, field 3 adds the T4A links summed at index 28 for both
                    // clients. Otherwise field 3 holds only the labelled commission.
                    if (thisForm.B[2] == 0)
                    {
                        linkedCommission = CalcBusiness_CalcT2125_GetLinkedCommission(thisClient.T4ATable,
                            string.Format("T2125 #{0}", ((TPrimativeGroup)thisForm).CopyNo + 1));
                        if (otherForm != null)
                        {
                            linkedCommission += CalcBusiness_CalcT2125_GetLinkedCommission(otherClient.T4ATable,
                                string.Format("T2125 #{0}", ((TPrimativeGroup)otherForm).CopyNo + 1));
                        }
                        if (otherForm != null)
                        {
                            StructUtil.Spouse2Values(thisForm, otherForm, 3, ((TPrimativeGroup)thisForm).SumLinks(thisClient.T4ATable, 28) +
                                ((TPrimativeGroup)otherForm).SumLinks(otherClient.T4ATable, 28) + linkedCommission);
                        }
                        else
                        {
                            StructUtil.Spouse2Values(thisForm, otherForm, 3, ((TPrimativeGroup)thisForm).SumLinks(thisClient.T4ATable, 28) +
                                linkedCommission);
                        }
                    }
                    else
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 3, linkedCommission);
                    }
                    // Field 11 sums T4 links at indices 31, 32 and 33 across both clients.
                    if (otherForm != null)
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 11,
                            ((TPrimativeGroup)thisForm).SumLinks(thisClient.T4Table, 31, 32, 33) + ((TPrimativeGroup)otherForm).SumLinks(otherClient.T4Table, 31, 32, 33));
                    }
                    else
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 11, ((TPrimativeGroup)thisForm).SumLinks(thisClient.T4Table, 31, 32, 33));
                    }
                }
                else
                {
                    // A nonzero byte 4 zeroes field 3. Both branches write the same value.
                    if (otherForm != null)
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 3, 0m);
                    }
                    else
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 3, 0m);
                    }
                }
                // Byte 4 equal to 1 fills field 44 from T4A links at index 29 plus the labelled
                // commission; any other value zeroes it.
                if (thisForm.B[4] == 1)
                {
                    linkedCommission = CalcBusiness_CalcT2125_GetLinkedCommission(thisClient.T4ATable,
                        string.Format("T2125 #{0}", ((TPrimativeGroup)thisForm).CopyNo + 1));
                    if (otherForm != null)
                    {
                        linkedCommission += CalcBusiness_CalcT2125_GetLinkedCommission(otherClient.T4ATable,
                            string.Format("T2125 #{0}", ((TPrimativeGroup)otherForm).CopyNo + 1));
                    }
                    if (otherForm != null)
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 44,
                            ((TPrimativeGroup)thisForm).SumLinks(thisClient.T4ATable, 29) + ((TPrimativeGroup)otherForm).SumLinks(otherClient.T4ATable, 29) + linkedCommission);
                    }
                    else
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 44, ((TPrimativeGroup)thisForm).SumLinks(thisClient.T4ATable, 29) +
                            linkedCommission);
                    }
                }
                else
                {
                    if (otherForm != null)
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 44, 0m);
                    }
                    else
                    {
                        StructUtil.Spouse2Values(thisForm, otherForm, 44, 0m);
                    }
                }
                // CFindPos keeps only a positive difference. For example, field 76 of 500 and
                // field 83 of 800 give field 85 of 0.
                StructUtil.Spouse2Values(thisForm, otherForm, 85, MathUtil.CFindPos(thisForm[76] - thisForm[83]));
                // Field 69 is field 45 minus field 82, and field 72 then adds 69, 71 and 85. So
                // 45, 82, 69 and 85 must be written before 72.
                StructUtil.Spouse2Values(thisForm, otherForm, 45, thisForm.NCSum(44, 66));
                StructUtil.Spouse2Values(thisForm, otherForm, 82, thisForm.Sum(67, 68));
                StructUtil.Spouse2Values(thisForm, otherForm, 69, thisForm[45] - thisForm[82]);
                StructUtil.Spouse2Values(thisForm, otherForm, 72, thisForm.NCSum(69, 71, 85));

                // Field 10 is flagged and filled from linkedForm[47] only when a linked form
                // exists. Otherwise only its user and link bits are cleared.
                if (linkedForm == null)
                {
                    thisForm.AndOrRF(10, ClearedFieldFlags, NoFieldFlags);
                    if (otherForm != null)
                    {
                        otherForm.AndOrRF(10, ClearedFieldFlags, NoFieldFlags);
                    }
                }
                else
                {
                    thisForm.AndOrRF(10, AllFieldFlags, LinkFieldFlag);
                    if (otherForm != null)
                    {
                        otherForm.AndOrRF(10, AllFieldFlags, LinkFieldFlag);
                    }
                    StructUtil.Spouse2Values(thisForm, otherForm, 10, linkedForm[47]);
                }
                // Days in the period divided by 365, clamped to the range 0 to 1. If field 2 is
                // 181 above field 1, the period is 182 days and the proportion is about 0.499; a
                // span over 365 days clamps to 1.0.
                proportion = System.Convert.ToDouble(MathUtil.EFindMinMax(System.Convert.ToDouble((thisForm[2] - thisForm[1] + 1m) / 365m), 0.0, 1.0));
                // Both auto totals are reset, then built up by ref. With a spouse,
                // LinkBusinessAutoCCA runs once with each client's auto tables, and both calls
                // feed the same two totals.
                autoTotal = 0m;
                autoAdjustment = 0m;
                if (otherClient == null)
                {
                    CalcBusiness_LinkBusinessAutoCCA(thisForm, null, thisClient.T2125CCATable[ACopyNo], thisClient.AutoBusiness,
                        thisClient.AutoAllocationBusiness, thisClient.AutoBusinessCCA, null, null, ref autoTotal, ref autoAdjustment);
                }
                else
                {
                    CalcBusiness_LinkBusinessAutoCCA(thisForm, otherForm, thisClient.T2125CCATable[ACopyNo], thisClient.AutoBusiness,
                        thisClient.AutoAllocationBusiness, thisClient.AutoBusinessCCA, otherForm, otherClient.T2125CCATable[ACopyNo], ref autoTotal,
                        ref autoAdjustment);
                    CalcBusiness_LinkBusinessAutoCCA(thisForm, otherForm, thisClient.T2125CCATable[ACopyNo], otherClient.AutoBusiness,
                        otherClient.AutoAllocationBusiness, otherClient.AutoBusinessCCA, otherForm, otherClient.T2125CCATable[ACopyNo], ref autoTotal,
                        ref autoAdjustment);
                }
                // Without a spouse, every other-side argument is null and this side's linked CCA
                // tables are repeated in the other-side slots. Both calls pass this copy's
                // proportion, period dates and the R[0] values of owners 0 and 1.
                if (T1Spouse == null)
                {
                    CalcBusiness_CalcCCA(T1Client, T1Spouse, thisClient, thisForm, 43, thisClient.T2125CCAAsset[ACopyNo],
                        thisClient.T2125AssetList[ACopyNo], thisClient.T2125CCAClass[ACopyNo], linkedCCAClasses, linkedCCAAssets,
                        thisClient.T2038STable, thisClient.T2125CCASummary[ACopyNo], thisClient.T2125CCATable[ACopyNo],
                        thisClient.T2125EquipmentAdditions[ACopyNo], thisClient.T2125EquipmentDispositions[ACopyNo],
                        thisClient.T2125BuildingAdditions[ACopyNo], thisClient.T2125BuildingDispositions[ACopyNo], null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null, linkedCCAClasses, linkedCCAAssets, proportion, thisForm[1],
                        thisForm[2], ((TSingleGroup)thisOwners[0]).R[0], ((TSingleGroup)thisOwners[1]).R[0], ref ccaAdjustment, ref ccaAccruals, thisForm.S[3], Recurse);
                }
                else
                {
                    CalcBusiness_CalcCCA(T1Client, T1Spouse, thisClient, thisForm, 43, thisClient.T2125CCAAsset[ACopyNo],
                        thisClient.T2125AssetList[ACopyNo], thisClient.T2125CCAClass[ACopyNo], linkedCCAClasses, linkedCCAAssets,
                        thisClient.T2038STable, thisClient.T2125CCASummary[ACopyNo], thisClient.T2125CCATable[ACopyNo],
                        thisClient.T2125EquipmentAdditions[ACopyNo], thisClient.T2125EquipmentDispositions[ACopyNo],
                        thisClient.T2125BuildingAdditions[ACopyNo], thisClient.T2125BuildingDispositions[ACopyNo], null, otherClient,
                        otherForm, otherClient.T2125CCAAsset[ACopyNo], otherClient.T2125AssetList[ACopyNo],
                        otherClient.T2125CCAClass[ACopyNo], otherLinkedCCAClasses, otherLinkedCCAAssets, otherClient.T2038STable,
                        otherClient.T2125CCASummary[ACopyNo], otherClient.T2125CCATable[ACopyNo], otherClient.T2125EquipmentAdditions[ACopyNo],
                        otherClient.T2125EquipmentDispositions[ACopyNo], otherClient.T2125BuildingAdditions[ACopyNo],
                        otherClient.T2125BuildingDispositions[ACopyNo], null, linkedCCAClasses, proportion, thisForm[1], thisForm[2],
                        ((TSingleGroup)thisOwners[0]).R[0], ((TSingleGroup)thisOwners[1]).R[0], ref ccaAdjustment, ref ccaAccruals, thisForm.S[3], Recurse);
                }

                // The spouse's owner-0 R[0] is passed as 0m when there is no spouse. Byte 0 equal
                // to 1 is passed as a flag.
                if (T1Spouse == null)
                {
                    cecAmount = CalcBusiness_CalcCEC(thisClient.T2125CEC[ACopyNo], thisClient.T2125CECClient[ACopyNo], (TSingleGroup)null, (TSingleGroup)null,
                        thisForm[2], ((TSingleGroup)thisOwners[0]).R[0], 0m, ref cecAdjustment, thisForm.B[0] == 1, proportion);
                }
                else
                {
                    cecAmount = CalcBusiness_CalcCEC(thisClient.T2125CEC[ACopyNo], thisClient.T2125CECClient[ACopyNo],
                        otherClient.T2125CEC[ACopyNo], otherClient.T2125CECClient[ACopyNo], thisForm[2], ((TSingleGroup)thisOwners[0]).R[0],
                        ((TSingleGroup)otherOwners[0]).R[0], ref cecAdjustment, thisForm.B[0] == 1, proportion);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 46, cecAmount);
                // Field 51 combines the CCA, CEC and auto adjustments. Field 53 adds the CCA
                // accruals to the auto total. Field 52 sums column 0 of the other-income slips.
                StructUtil.Spouse2Values(thisForm, otherForm, 51, ccaAdjustment + cecAdjustment + autoAdjustment);
                StructUtil.Spouse2Values(thisForm, otherForm, 53, ccaAccruals + autoTotal);
                StructUtil.Spouse2Values(thisForm, otherForm, 52, thisClient.T2125OtherIncomeTable[ACopyNo].SumSlips(0));
                // Income chain: 73 from 10, 51 and 52; 4 from 3, 5 and 11; 8 is 4 minus 80; 84 is
                // the positive part of 56 minus 81; 65 adds 8 and 84.
                StructUtil.Spouse2Values(thisForm, otherForm, 73, thisForm.NCSum(10, 51, 52));
                StructUtil.Spouse2Values(thisForm, otherForm, 4, thisForm.NCSum(3, 5, 11));
                StructUtil.Spouse2Values(thisForm, otherForm, 80, thisForm.Sum(6, 7));
                StructUtil.Spouse2Values(thisForm, otherForm, 8, thisForm[4] - thisForm[80]);
                StructUtil.Spouse2Values(thisForm, otherForm, 84, MathUtil.CFindPos(thisForm[56] - thisForm[81]));
                StructUtil.Spouse2Values(thisForm, otherForm, 65, thisForm.NCSum(8, 84));
                // Field 9 takes field 65 when byte 4 is 0 and field 72 otherwise. Field 12 then
                // adds field 73 to it.
                if (thisForm.B[4] == 0)
                {
                    StructUtil.Spouse2Values(thisForm, otherForm, 9, thisForm[65]);
                }
                else
                {
                    StructUtil.Spouse2Values(thisForm, otherForm, 9, thisForm[72]);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 12, thisForm.NCSum(9, 73));
            }
            else
            {
                if (t5013Slip != null)
                {
                    // On the slip path, field 12 is the slip's field 13, or 0 without a slip.
                    // Field 4 is still summed from fields 3, 5 and 11.
                    StructUtil.Spouse2Values(thisForm, otherForm, 12, t5013Slip[13]);
                }
                else
                {
                    StructUtil.Spouse2Values(thisForm, otherForm, 12, 0m);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 4, thisForm.NCSum(3, 5, 11));
            }

            if (thisForm.B[3] == 0)
            {

                // Field 13 follows the same rule as field 10: it is flagged and taken from
                // linkedForm[19] only when linked.
                if (linkedForm == null)
                {
                    thisForm.AndOrRF(13, ClearedFieldFlags, NoFieldFlags);
                    if (otherForm != null)
                    {
                        otherForm.AndOrRF(13, ClearedFieldFlags, NoFieldFlags);
                    }
                }
                else
                {
                    thisForm.AndOrRF(13, AllFieldFlags, LinkFieldFlag);
                    if (otherForm != null)
                    {
                        otherForm.AndOrRF(13, AllFieldFlags, LinkFieldFlag);
                    }
                    StructUtil.Spouse2Values(thisForm, otherForm, 13, linkedForm[19]);
                }
                // Field 74 carries field 12 only when byte 4 is 0. Field 21 is then 74 minus the
                // positive part of field 18 minus field 19.
                if (thisForm.B[4] == 0)
                {
                    StructUtil.Spouse2Values(thisForm, otherForm, 74, thisForm[12]);
                }
                else
                {
                    StructUtil.Spouse2Values(thisForm, otherForm, 74, 0m);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 18, thisForm.Sum(13, 17));
                StructUtil.Spouse2Values(thisForm, otherForm, 20, MathUtil.CFindPos(thisForm[18] - thisForm[19]));
                StructUtil.Spouse2Values(thisForm, otherForm, 21, thisForm[74] - thisForm[20]);
            }
            else
            {
                // Field 21 is zeroed when byte 3 is not 0, so later readers see no stale value.
                StructUtil.Spouse2Values(thisForm, otherForm, 21, 0m);
            }

            if (thisForm.B[3] == 0)
            {
                if (thisForm.B[4] == 0)
                {
                    // Field 75 is field 21 when byte 4 is 0 and field 12 otherwise.
                    StructUtil.Spouse2Values(thisForm, otherForm, 75, thisForm[21]);
                }
                else
                {
                    StructUtil.Spouse2Values(thisForm, otherForm, 75, thisForm[12]);
                }

                // Each amount is scaled by its rate out of 100, and the sum is rounded by CDollar.
                // For example, a rate of 50 on a field 31 of 1,000 adds 500.
                StructUtil.Spouse2Values(thisForm, otherForm, 32, MathUtil.CDollar((thisForm[31] * TaxConstants.T2125MealsRate / 100m) +
                    (thisForm[64] * TaxConstants.T2125MealsRateTruckers / 100m)));
                // Each client's auto links are summed with that client's owner-0 R[0], then the
                // two results are added.
                if (otherClient != null)
                {
                    autoExpenses = CalcBusiness_SumAutoLinks(thisForm, ((TSingleGroup)thisOwners[0]).R[0], thisClient.AutoBusiness,
                        thisClient.AutoAllocationBusiness) + CalcBusiness_SumAutoLinks(otherForm, ((TSingleGroup)otherOwners[0]).R[0], otherClient.AutoBusiness,
                        otherClient.AutoAllocationBusiness);
                }
                else
                {
                    autoExpenses = CalcBusiness_SumAutoLinks(thisForm, ((TSingleGroup)thisOwners[0]).R[0], thisClient.AutoBusiness, thisClient.AutoAllocationBusiness);
                }
                StructUtil.Spouse2Values(thisForm, otherForm, 33, autoExpenses);
                StructUtil.Spouse2Values(thisForm, otherForm, 55, thisForm.NCSum(33, 54));
                // Field 50 includes column 0 of the other-expense slips. Field 48 totals the
                // expense fields, and field 49 is field 75 minus field 48.
                StructUtil.Spouse2Values(thisForm, otherForm, 50, thisForm.NCSum(47, 53, 57, 58) +
                    thisClient.T2125OtherExpenses[ACopyNo].SumSlips(0));
                StructUtil.Spouse2Values(thisForm, otherForm, 48,
                    thisForm.Sum(22, 30) + thisForm.Sum(34, 41) + thisForm.NCSum(32, 43, 46, 50, 55));
                StructUtil.Spouse2Values(thisForm, otherForm, 49, thisForm[75] - thisForm[48]);
            }
            else
            {
                // Field 49 is zeroed on the slip path, so the owner split below is not based on
                // it.
                StructUtil.Spouse2Values(thisForm, otherForm, 49, 0m);
            }

            if (thisForm.B[3] == 0)
            {
                // Owners from index 2 upward get R[1] set to CDollar of field 49 times their
                // percentage in R[0], over 100. The value is written to both spouses' owner rows.
                // For example, field 49 of 20,000 at 25 gives 5,000.
                for (ownerIndex = thisOwners.GroupCount - 1; ownerIndex >= 2; ownerIndex--)
                {
                    StructUtil.Spouse2Values((TSingleGroup)thisOwners[ownerIndex], otherOwners, ownerIndex, 1, MathUtil.CDollar(thisForm[49] * ((TSingleGroup)thisOwners[ownerIndex]).R[0] / 100m));
                }
                ((TSingleGroup)thisOwners[1]).R[1] = MathUtil.CDollar(thisForm[49] * ((TSingleGroup)thisOwners[1]).R[0] / 100m);
                ((TSingleGroup)thisOwners[1]).AndOrRF(0, ClearedFieldFlags, NoFieldFlags);
            }
            else
            {
                // On the slip path, owners from index 2 are zeroed. When a slip exists, owner 1's
                // R[1] takes the share that GetT5013Values computes from the slip's field 0 and
                // the two link indices.
                for (ownerIndex = thisOwners.GroupCount - 1; ownerIndex >= 2; ownerIndex--)
                {
                    StructUtil.Spouse2Values((TSingleGroup)thisOwners[ownerIndex], otherOwners, ownerIndex, 1, 0m);
                }
                if (t5013Slip != null)
                {
                    GetT5013Values(t5013Slip[0], t5013Slip.R[thisT5013Link], t5013Slip.R[otherT5013Link], ref t5013Total, ref t5013Share);
                    ((TSingleGroup)thisOwners[1]).R[1] = t5013Share;
                }
            }

            if (otherClient != null)
            {
                // The home expenses are shared between spouses before AddBlankLine runs on each
                // client's table.
                CalcBusiness_ShareBUOH(thisClientForm, otherClientForm, thisClient.T2125OtherHomeExpenses[ACopyNo], otherClient.T2125OtherHomeExpenses[ACopyNo]);
            }
            thisClient.T2125OtherHomeExpenses[ACopyNo].AddBlankLine(new int[] { 0 }, new int[] { 0 }, new int[0]);
            if (otherClient != null)
            {
                otherClient.T2125OtherHomeExpenses[ACopyNo].AddBlankLine(new int[] { 0 }, new int[] { 0 }, new int[0]);
            }
            // Becomes true when owner 0's R[0] carries UserFieldFlag on either client.
            isSumHomes = (((TSingleGroup)thisOwners[0]).RF[0] & UserFieldFlag) != 0 ||
                (otherOwners != null && (((TSingleGroup)otherOwners[0]).RF[0] & UserFieldFlag) != 0);
            // The personal part for this client runs before the other's. The other client's call
            // uses the same slip with the link indices swapped.
            CalcBusiness_CalcT2125_PersonalT2125(
                thisClient,
                thisForm,
                thisClientForm,
                thisOwners,
                isSumHomes,
                t5013Slip,
                thisT5013Link,
                otherT5013Link,
                ACopyNo
            );
            T1TaxUtil.AssetListPrintCondition(thisClient.T2125AssetListPrint[ACopyNo], thisClient.T2125AssetList[ACopyNo]);

            if (otherClient != null)
            {
                ((TSingleGroup)otherOwners[1]).R[1] = ((TSingleGroup)thisOwners[0]).R[1];
                CalcBusiness_CalcT2125_PersonalT2125(
                    otherClient,
                    otherForm,
                    otherClientForm,
                    otherOwners,
                    isSumHomes,
                    t5013Slip,
                    otherT5013Link,
                    thisT5013Link,
                    ACopyNo
                );
                T1TaxUtil.AssetListPrintCondition(otherClient.T2125AssetListPrint[ACopyNo], otherClient.T2125AssetList[ACopyNo]);
            }
        }
    }
}
