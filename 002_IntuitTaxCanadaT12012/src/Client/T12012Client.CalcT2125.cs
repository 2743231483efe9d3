/*
 * Calculates one numbered copy of the T2125 business statement for a client and, when present, a
 * spouse, writing each result into both returns. CalcBusiness_CalcT2125 first chooses which return
 * acts as primary, T1_0, and gathers that copy's groups from both returns. It then fills the
 * period fields, income, CCA and CEC, expenses, net result, owner shares and the per-person
 * follow-up, mostly through StructUtil.Spouse2Values. Many steps read fields set by earlier steps,
 * so the calculation order matters. Byte 3 of the group selects between a full calculation from
 * the form's own lines and, when the copy is linked to a T5013Table row, a result taken from that
 * row.
 */
using System;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using ProFileTL;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1;
using ProFileTL.Form;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
		/// <summary>
		/// Runs the full calculation for copy ACopyNo. T1Spouse may be null. The calculated groups
		/// are shared between the two returns. Recurse is passed through unchanged to
		/// CalcBusiness_CalcCCA.
		/// </summary>
		public static void CalcBusiness_CalcT2125(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo, bool Recurse)
        {
            T12012Client T1_0;
            T12012Client T1Spouse_0;

            // The spouse becomes primary when the spouse's copy has combination-change bit 64 set
            // or links to a T5013Table row. Later reads of T5013 and linked data then start from
            // the return that holds them. This swap can only happen when T1Spouse is not null.
            if ((T1Spouse != null) && (((((TMultiForm) (T1Spouse.T2125)).CombinationChanges(ACopyNo) & 64) != 0) || (((TPrimativeGroup) (T1Spouse.T2125[ACopyNo])).FindLinkSingle(T1Spouse.T5013Table) != null)))
            {
                T1_0 = T1Spouse;
                T1Spouse_0 = T1Client;
            }
            else
            {
                T1_0 = T1Client;
                T1Spouse_0 = T1Spouse;
            }
            // stC, stC_Client and tC_Owners are the primary's groups at the same copy number, and
            // the calculation reads and writes through them.
            TSingleGroup stC = T1_0.T2125[ACopyNo];
            TSingleGroup stC_Client = T1_0.T2125Client[ACopyNo];
            TExpandingGroup tC_Owners = T1_0.T2125Owners[ACopyNo];
            TSingleGroup Linked_T2125;
            TExpandingGroup Linked_CCAClass;
            TExpandingGroup Linked_CCAAsset;
            // A value of 3 in byte 1 marks a copy linked to another T2125 copy. The linked copy's
            // CCA class and asset tables are taken at the linked copy's own number, not at
            // ACopyNo.
            if (stC.B[1] == 3)
            {
                Linked_T2125 = ((TPrimativeGroup) (stC)).FindLinkSingle(T1_0.T2125);
                if (Linked_T2125 != null)
                {
                    Linked_CCAClass = T1_0.T2125CCAClass[(int) Linked_T2125.CopyNo];
                    Linked_CCAAsset = T1_0.T2125CCAAsset[(int) Linked_T2125.CopyNo];
                }
                else
                {
                    Linked_CCAClass = null;
                    Linked_CCAAsset = null;
                }
            }
            else
            {
                Linked_T2125 = null;
                Linked_CCAClass = null;
                Linked_CCAAsset = null;
            }
            TSingleGroup stS;
            TSingleGroup stS_Client;
            TExpandingGroup tS_Owners;
            TExpandingGroup Linked_S_CCAClass;
            TExpandingGroup Linked_S_CCAAsset;
            // Without a spouse, every spouse-side group stays null. Each later spouse step is
            // guarded by a null check on stS, stS_Client, tS_Owners or T1Spouse_0.
            if (T1Spouse_0 != null)
            {
                stS = T1Spouse_0.T2125[ACopyNo];
                stS_Client = T1Spouse_0.T2125Client[ACopyNo];
                tS_Owners = T1Spouse_0.T2125Owners[ACopyNo];
                // The spouse's linked CCA tables are looked up only when the primary's byte 1
                // marks a linked copy. Otherwise they stay null.
                if (stC.B[1] == 3)
                {
                    if (((TPrimativeGroup) (stS)).FindLinkSingle(T1Spouse_0.T2125) != null)
                    {
                        TSingleGroup Linked_S_T2125 = ((TPrimativeGroup) (stS)).FindLinkSingle(T1Spouse_0.T2125);
                        if (Linked_S_T2125 != null)
                        {
                            Linked_S_CCAClass = T1Spouse_0.T2125CCAClass[(int) Linked_S_T2125.CopyNo];
                            Linked_S_CCAAsset = T1Spouse_0.T2125CCAAsset[(int) Linked_S_T2125.CopyNo];
                        }
                        else
                        {
                            Linked_S_CCAClass = null;
                            Linked_S_CCAAsset = null;
                        }
                    }
                    else
                    {
                        Linked_S_CCAClass = null;
                        Linked_S_CCAAsset = null;
                    }
                }
                else
                {
                    Linked_S_CCAClass = null;
                    Linked_S_CCAAsset = null;
                }
            }
            else
            {
                stS = null;
                stS_Client = null;
                tS_Owners = null;
                Linked_S_CCAClass = null;
                Linked_S_CCAAsset = null;
            }
            // When byte 3 is 0, both the other-income table and the other-expenses table get a
            // blank entry line. When a spouse exists, each spouse table is then shared with the
            // primary's table.
            if (stC.PeekB(3) == 0)
            {
                T1_0.T2125OtherIncomeTable[ACopyNo].AddBlankLine(new int[] {0}, new int[] {0}, new int[] {}
                );
                if (T1Spouse_0 != null)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Share2ExpandingGroupsAndFlags(T1_0.T2125OtherIncomeTable[ACopyNo], T1Spouse_0.T2125OtherIncomeTable[ACopyNo]);
                }
                T1_0.T2125OtherExpenses[ACopyNo].AddBlankLine(new int[] {0}, new int[] {0}, new int[] {}
                );
                if (T1Spouse_0 != null)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Share2ExpandingGroupsAndFlags(T1_0.T2125OtherExpenses[ACopyNo], T1Spouse_0.T2125OtherExpenses[ACopyNo]);
                }
            }
            // These are the default T5013 row columns for the owner and the spouse. They are
            // swapped at 129 when the row is found through the spouse's copy, so each person still
            // reads their own column.
            int iE_Col_Owner = 72;
            int iE_Col_Spouse = 71;
            TSingleGroup stB;
            // Byte 3 equal to 1 means the copy should take its figures from a linked T5013Table
            // row. The primary's link is tried first, then the spouse's.
            if (stC.PeekB(3) == 1)
            {
                stB = ((TPrimativeGroup) (stC)).FindLinkSingle(T1_0.T5013Table);
                if ((stB == null) && (stS != null))
                {
                    stB = ((TPrimativeGroup) (stS)).FindLinkSingle(T1Spouse_0.T5013Table);
                    iE_Col_Owner = 71;
                    iE_Col_Spouse = 72;
                }
                if (stB == null)
                {
                    // With no T5013 row found, byte 3 is reset to 2 on both copies. The B[3] == 0
                    // tests further down then treat the copy as not calculated from its own lines.
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Bytes(stC, stS, 3, (byte) (2));
                }
                // Byte 2's flags lose K and gain flag 4 on both copies while the T5013 mode is
                // active.
                stC.AndOrBF(2, ~ FieldFlags.K, (FieldFlags) 4);
                if (stS != null)
                {
                    stS.AndOrBF(2, ~ FieldFlags.K, (FieldFlags) 4);
                }
                if (stB != null)
                {
                    // Byte 2 is derived from the linked row's byte 1. A value of 4 gives 2, a
                    // value of 5 gives 1, and any other value gives 0.
                    if (stB.B[1] == 4)
                    {
                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Bytes(stC, stS, 2, (byte) (2));
                    }
                    else
                    {
                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Bytes(stC, stS, 2, System.Convert.ToByte(stB.B[1] == 5));
                    }
                }
            }
            else
            {
                stB = null;
            }
            // The preparer address is filled for field 13 from T1Client, whichever return was
            // chosen as primary.
            CalcBusiness_CalcPreparerAddress(T1Client, stC, stS, 13);
            // String 1 of each client group copies that person's T1Calc string 0, and string 2
            // copies T1 string 10.
            stC_Client.S[1] = T1_0.T1Calc.S[0];
            if (stS_Client != null)
            {
                stS_Client.S[1] = T1Spouse_0.T1Calc.S[0];
            }
            stC_Client.S[2] = T1_0.T1.S[10];
            if (stS_Client != null)
            {
                stS_Client.S[2] = T1Spouse_0.T1.S[10];
            }
            // On an unlinked copy, field 1 carries K and has Changed and Calculated cleared, so it
            // is an entered value.
            if (Linked_T2125 == null)
            {
                stC.AndOrRF(1, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
                if (stS != null)
                {
                    stS.AndOrRF(1, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
                }
                // An empty start field is initialized to StartOfTaxYear on both copies. A filled
                // one is shared between the spouses.
                if (stC.PeekR(1) == 0)
                {
                    if (stS != null)
                    {
                        Intuit.Tax.Engine.Util.StructUtil.InitializeValues(TaxConstants.StartOfTaxYear, Intuit.Tax.Engine.Util.StructUtil.ValueRef(stC, 1), Intuit.Tax.Engine.Util.StructUtil.ValueRef(stS, 1));
                    }
                    else
                    {
                        Intuit.Tax.Engine.Util.StructUtil.InitializeValues(TaxConstants.StartOfTaxYear, Intuit.Tax.Engine.Util.StructUtil.ValueRef(stC, 1));
                    }
                }
                else
                {
                    Intuit.Tax.Canada.T1.Util.T1TaxUtil.SpouseShare2Values(stC, 1, stS, 1);
                }
                // The end field is the earlier of the tax year end and the year end of the start
                // date. A start inside the tax year therefore ends the period at EndOfTaxYear.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 2, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(TaxConstants.EndOfTaxYear, Intuit.Tax.Engine.Util.DateUtil.YearEnd(System.Convert.ToInt32(stC[1]))));
            }
            else
            {
                // On a linked copy, field 1 is marked Calculated. It is set to one past the linked
                // copy's field 2, capped at EndOfTaxYear, and field 2 is set to EndOfTaxYear.
                stC.AndOrRF(1, ~ FieldFlags.K, FieldFlags.Calculated);
                if (stS != null)
                {
                    stS.AndOrRF(1, ~ FieldFlags.K, FieldFlags.Calculated);
                }
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 1, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(Linked_T2125[2] + 1, TaxConstants.EndOfTaxYear));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 2, TaxConstants.EndOfTaxYear);
            }
            // Byte 3 equal to 0 runs the full calculation from this copy's own lines. Byte 4 picks
            // which of two income layouts is filled: fields 3 and 11 when it is 0, or field 44
            // when it is 1.
            if (stC.B[3] == 0)
            {
                decimal dT2125Commission;
                if (stC.B[4] == 0)
                {
                    // GetLinkedCommission is looked up in each person's T4ATable under the label
                    // "T2125 #" followed by the 1-based copy number. Copy index 0 uses "T2125 #1".
                    dT2125Commission = CalcBusiness_CalcT2125_GetLinkedCommission(T1_0.T4ATable, string.Format("T2125 #{0}", stC.CopyNo + 1));
                    if (stS != null)
                    {
                        dT2125Commission += CalcBusiness_CalcT2125_GetLinkedCommission(T1Spouse_0.T4ATable, string.Format("T2125 #{0}", stS.CopyNo + 1));
                    }
                    // When byte 2 is 0, field 3 adds column 28 of the T4A slips linked to either
                    // copy to the commission total. Otherwise field 3 is the commission total
                    // alone.
                    if (stC.B[2] == 0)
                    {
                        dT2125Commission = CalcBusiness_CalcT2125_GetLinkedCommission(T1_0.T4ATable, string.Format("T2125 #{0}", stC.CopyNo + 1));
                        if (stS != null)
                        {
                            dT2125Commission += CalcBusiness_CalcT2125_GetLinkedCommission(T1Spouse_0.T4ATable, string.Format("T2125 #{0}", stS.CopyNo + 1));
                        }
                        if (stS != null)
                        {
                            Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 3, ((TPrimativeGroup) (stC)).SumLinks(T1_0.T4ATable, new int[] {28}) + ((TPrimativeGroup) (stS)).SumLinks(T1Spouse_0.T4ATable, new int[] {28}) + dT2125Commission);
                        }
                        else
                        {
                            Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 3,((TPrimativeGroup) (stC)).SumLinks(T1_0.T4ATable, new int[] {28}) + dT2125Commission);

                        }
                    }
                    else
                    {
                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 3, dT2125Commission);
                    }
                    if (stS != null)
                    {
                        // Field 11 totals columns 31, 32 and 33 of the T4 slips linked to either
                        // copy.
                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 11, ((TPrimativeGroup) (stC)).SumLinks(T1_0.T4Table, new int[] {31, 32, 33}) + ((TPrimativeGroup) (stS)).SumLinks(T1Spouse_0.T4Table, new int[] {31, 32, 33}));
                    }
                    else
                    {

                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 11, ((TPrimativeGroup) (stC)).SumLinks(T1_0.T4Table, new int[] {31, 32, 33}));
                    }
                }
                else if (stS != null)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 3, 0);
                }
                else
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 3, 0);
                }
                // Under the second layout, field 44 totals column 29 of linked T4A slips plus the
                // commission. Under the first layout it is 0.
                if (stC.B[4] == 1)
                {
                    dT2125Commission = CalcBusiness_CalcT2125_GetLinkedCommission(T1_0.T4ATable, string.Format("T2125 #{0}", stC.CopyNo + 1));
                    if (stS != null)
                    {
                        dT2125Commission += CalcBusiness_CalcT2125_GetLinkedCommission(T1Spouse_0.T4ATable, string.Format("T2125 #{0}", stS.CopyNo + 1));
                    }
                    if (stS != null)
                    {
                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 44, ((TPrimativeGroup) (stC)).SumLinks(T1_0.T4ATable, new int[] {29}) + ((TPrimativeGroup) (stS)).SumLinks(T1Spouse_0.T4ATable, new int[] {29}) + dT2125Commission);
                    }
                    else
                    {

                        Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 44, ((TPrimativeGroup) (stC)).SumLinks(T1_0.T4ATable, new int[] {29}) + dT2125Commission);
                    }
                }
                else if (stS != null)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 44, 0);
                }
                else
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 44, 0);
                }
                // This chain fills field 72, which becomes field 9 at 349 under the second layout.
                // It must therefore run before that step. For example, 44=8,000, 66=0, 67+68=3,000
                // and 71=85=0 give 45=8,000, 82=3,000 and 69=5,000.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 85, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(stC[76] - stC[83]));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 45, stC.NCSum(new int[] {44, 66}));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 82, stC.Sum(67, 68));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 69, stC[45] - stC[82]);
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 72, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(stC.NCSum(new int[] {69, 71, 85})));
                // Field 10 follows the same entered-or-linked rule as field 1. When linked, it
                // takes field 47 of the linked copy.
                if (Linked_T2125 == null)
                {
                    stC.AndOrRF(10, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
                    if (stS != null)
                    {
                        stS.AndOrRF(10, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
                    }
                }
                else
                {
                    stC.AndOrRF(10, ~ FieldFlags.K, FieldFlags.Calculated);
                    if (stS != null)
                    {
                        stS.AndOrRF(10, ~ FieldFlags.K, FieldFlags.Calculated);
                    }
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 10, Linked_T2125[47]);
                }
                // The fraction of a year covered by the period is computed from field 2 minus
                // field 1 plus 1, divided by 365 and bounded to 0..1 by EFindMinMax. A difference
                // of 181 gives 182/365, about 0.499. It scales both the CCA and the CEC
                // calculations.
                double dCapitalCostPercent = System.Convert.ToDouble(Intuit.Tax.ProfileSupport.Util.MathUtil.EFindMinMax(System.Convert.ToDouble((stC[2] - stC[1] + 1) / 365m), 0.0, 1.0));
                // Both totals are passed by ref to every LinkBusinessAutoCCA call. They later feed
                // fields 51 and 53.
                decimal nBusinessAutoTotal = 0;
                decimal nBusinessPassengerTotal = 0;
                if (stS == null)
                {
                    CalcBusiness_LinkBusinessAutoCCA(stC, null, T1_0.T2125CCATable[ACopyNo], T1_0.AutoBusiness, T1_0.AutoAllocationBusiness, T1_0.AutoBusinessCCA, null, null, ref nBusinessAutoTotal, ref nBusinessPassengerTotal);
                }
                else
                {
                    // With a spouse, the auto CCA link runs once with the primary's auto groups
                    // and once with the spouse's. Both calls use the same ref totals.
                    CalcBusiness_LinkBusinessAutoCCA(stC, stS, T1_0.T2125CCATable[ACopyNo], T1_0.AutoBusiness, T1_0.AutoAllocationBusiness, T1_0.AutoBusinessCCA,
                        stS, T1Spouse_0.T2125CCATable[ACopyNo], ref nBusinessAutoTotal, ref nBusinessPassengerTotal);
                    CalcBusiness_LinkBusinessAutoCCA(stC, stS, T1_0.T2125CCATable[ACopyNo], T1Spouse_0.AutoBusiness, T1Spouse_0.AutoAllocationBusiness, T1Spouse_0.AutoBusinessCCA, stS, T1Spouse_0.T2125CCATable[ACopyNo], ref nBusinessAutoTotal, ref nBusinessPassengerTotal);
                }
                decimal dCCA = 0;
                decimal dCCA_Recapture = 0;
                // Without a spouse, every spouse argument is null. CCA is written to field 43, and
                // the amount and recapture come back through dCCA and dCCA_Recapture.
                if (T1Spouse == null)
                {
                    CalcBusiness_CalcCCA(T1Client, T1Spouse, T1_0, stC, 43, T1_0.T2125CCAAsset[ACopyNo], T1_0.T2125AssetList[ACopyNo], T1_0.T2125CCAClass[ACopyNo], Linked_CCAClass, Linked_CCAAsset, T1_0.T2038STable, T1_0.T2125CCASummary[ACopyNo], T1_0.T2125CCATable[ACopyNo], T1_0.T2125EquipmentAdditions[ACopyNo], T1_0.T2125EquipmentDispositions[ACopyNo], T1_0.T2125BuildingAdditions[ACopyNo], T1_0.T2125BuildingDispositions[ACopyNo], null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, Linked_CCAClass, Linked_CCAAsset, dCapitalCostPercent, stC[1], stC[2], tC_Owners[0].R[0], tC_Owners[1].R
                        [0], ref dCCA, ref dCCA_Recapture, stC.S[3], Recurse);
                }
                else
                {
                    CalcBusiness_CalcCCA(T1Client, T1Spouse, T1_0, stC, 43, T1_0.T2125CCAAsset[ACopyNo], T1_0.T2125AssetList[ACopyNo], T1_0.T2125CCAClass[ACopyNo], Linked_CCAClass, Linked_CCAAsset, T1_0.T2038STable, T1_0.T2125CCASummary[ACopyNo], T1_0.T2125CCATable[ACopyNo], T1_0.T2125EquipmentAdditions[ACopyNo], T1_0.T2125EquipmentDispositions[ACopyNo], T1_0.T2125BuildingAdditions[ACopyNo], T1_0.T2125BuildingDispositions[ACopyNo], null, T1Spouse_0, stS, T1Spouse_0.T2125CCAAsset[ACopyNo], T1Spouse_0.T2125AssetList[ACopyNo], T1Spouse_0.T2125CCAClass[ACopyNo], Linked_S_CCAClass, Linked_S_CCAAsset, T1Spouse_0.T2038STable, T1Spouse_0.T2125CCASummary[ACopyNo], T1Spouse_0.T2125CCATable[ACopyNo], T1Spouse_0.T2125EquipmentAdditions[ACopyNo], T1Spouse_0.T2125EquipmentDispositions[ACopyNo], T1Spouse_0.T2125BuildingAdditions[ACopyNo], T1Spouse_0.T2125BuildingDispositions[ACopyNo], null, Linked_CCAClass, dCapitalCostPercent, stC[1], stC[2], tC_Owners[0].R[0], tC_Owners[1].R[0], ref dCCA, ref dCCA_Recapture, stC.S[3], Recurse);
                }
                decimal dCEC_Amount = 0;
                decimal dCEC;
                if (T1Spouse == null)
                {
                    // CEC uses the period end, each person's owner percentage from row 0 of the
                    // owner table, byte 0 and the year fraction. Its result goes to field 46, and
                    // the amount returned by ref adds into field 51.
                    dCEC = CalcBusiness_CalcCEC(T1_0.T2125CEC[ACopyNo], T1_0.T2125CECClient[ACopyNo], (TSingleGroup) null, (TSingleGroup) null, stC[2], tC_Owners[0].R[0], 0, ref dCEC_Amount, stC.B[0] == 1, dCapitalCostPercent);
                }
                else
                {
                    dCEC = CalcBusiness_CalcCEC(T1_0.T2125CEC[ACopyNo], T1_0.T2125CECClient[ACopyNo], T1Spouse_0.T2125CEC[ACopyNo], T1Spouse_0.T2125CECClient[ACopyNo], stC[2], tC_Owners[0].R[0], tS_Owners[0].R[0], ref dCEC_Amount, stC.B[0] == 1, dCapitalCostPercent);
                }
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 46, dCEC);
                // Field 51 totals CCA, the CEC amount and the passenger total. Field 53 totals
                // recapture and the business auto total.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 51, dCCA + dCEC_Amount + nBusinessPassengerTotal);
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 53, dCCA_Recapture + nBusinessAutoTotal);
                // Field 52 is column 0 summed over the other-income table. Field 73 then totals
                // fields 10, 51 and 52.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 52, T1_0.T2125OtherIncomeTable[ACopyNo].SumSlips(0));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 73, stC.NCSum(new int[] {10, 51, 52}));
                // Field 4 totals fields 3, 5 and 11, and field 8 subtracts field 80 (fields 6 to
                // 7). For example, 10,000 + 0 + 2,000 gives 12,000, and with 80=1,000 field 8 is
                // 11,000.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 4, stC.NCSum(new int[] {3, 5, 11}));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 80, stC.Sum(6, 7));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 8, stC[4] - stC[80]);
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 84, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(stC[56] - stC[81]));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 65, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(stC.NCSum(new int[] {8, 84})));
                // Field 9 takes field 65 under the first income layout or field 72 under the
                // second. Field 12 adds field 73 to it.
                if (stC.B[4] == 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 9, stC[65]);
                }
                else
                {

                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 9, stC[72]);
                }
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 12, stC.NCSum(new int[] {9, 73}));
            }
            else
            {
                // When byte 3 is not 0, field 12 is column 13 of the linked T5013 row, or 0
                // without a row. Field 4 is still totaled from fields 3, 5 and 11.
                if (stB != null)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 12, stB[13]);
                }
                else
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 12, 0);
                }
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 4, stC.NCSum(new int[] {3, 5, 11}));
            }
            if (stC.B[3] == 0)
            {
                // Field 13 is entered on an unlinked copy. On a linked copy it takes field 19 of
                // the linked copy.
                if (Linked_T2125 == null)
                {
                    stC.AndOrRF(13, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
                    if (stS != null)
                    {
                        stS.AndOrRF(13, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
                    }
                }
                else
                {
                    stC.AndOrRF(13, ~ FieldFlags.K, FieldFlags.Calculated);
                    if (stS != null)
                    {
                        stS.AndOrRF(13, ~ FieldFlags.K, FieldFlags.Calculated);
                    }
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 13, Linked_T2125[19]);
                }
                // Field 74 is field 12 under the first layout and 0 under the second. Field 21
                // subtracts field 20, which is computed with CFindPos from field 18 (fields 13 to
                // 17) minus field 19.
                if (stC.B[4] == 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 74, stC[12]);
                }
                else
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 74, 0);
                }
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 18, stC.Sum(13, 17));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 20, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(stC[18] - stC[19]));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 21, stC[74] - stC[20]);
            }
            else
            {

                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 21, 0);
            }
            if (stC.B[3] == 0)
            {
                // Field 75, the base for the net result, is field 21 under the first layout or
                // field 12 under the second.
                if (stC.B[4] == 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 75, stC[21]);
                }
                else
                {

                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 75, stC[12]);
                }
                // Field 32 applies the two meals rates as percentages to fields 31 and 64 and
                // rounds through CDollar. If the rate were 50, 1,000 in field 31 alone would give
                // 500.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 32, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(stC[31] * TaxConstants.T2125MealsRate / 100+ stC[64] * TaxConstants.T2125MealsRateTruckers / 100));
                decimal tAuto;
                // Field 33 sums each person's auto links weighted by their row-0 owner percentage.
                // Field 55 adds field 54 to it.
                if (stS != null)
                {
                    tAuto = CalcBusiness_SumAutoLinks(stC, tC_Owners[0].R[0], T1_0.AutoBusiness, T1_0.AutoAllocationBusiness) + CalcBusiness_SumAutoLinks(stS, tS_Owners[0].R[0], T1Spouse_0.AutoBusiness, T1Spouse_0.AutoAllocationBusiness);
                }
                else
                {

                    tAuto = CalcBusiness_SumAutoLinks(stC, tC_Owners[0].R[0], T1_0.AutoBusiness, T1_0.AutoAllocationBusiness);
                }
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 33, tAuto);
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 55, stC.NCSum(new int[] {33, 54}));
                // Field 50 includes field 53, set at 334, and column 0 of the other-expenses
                // table. Field 48 adds fields 22 to 30, fields 34 to 41 and the listed fields,
                // including CCA in field 43 and CEC in field 46.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 50, stC.NCSum(new int[] {47, 53, 57, 58}) + T1_0.T2125OtherExpenses[ACopyNo].SumSlips(0));
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 48, stC.Sum(22, 30) + stC.Sum(34, 41) + stC.NCSum(new int[] {32, 43, 46, 50, 55}));
                // Field 49 is field 75 minus field 48. It is 0 when byte 3 is not 0.
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 49, stC[75] - stC[48]);
            }
            else
            {
                Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(stC, stS, 49, 0);
            }
            if (stC.B[3] == 0)
            {
                // Owner rows from the last down to row 2 get column 1 set to field 49 times their
                // column 0 percentage over 100, through CDollar. For example, 10,000 at 25 gives
                // 2,500.
                for (int iCopy = tC_Owners.GroupCount - 1;iCopy >= 2;iCopy--)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(tC_Owners[iCopy], tS_Owners, iCopy, 1, Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(stC[49] * tC_Owners[iCopy].R[0] / 100));
                }
                // Row 1 is written directly on the primary only. Its column 0 gets K with Changed
                // and Calculated cleared, so that percentage is entered.
                tC_Owners[1].R[1] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(stC[49] * tC_Owners[1].R[0] / 100);
                tC_Owners[1].AndOrRF(0, ~ (FieldFlags.Changed | FieldFlags.Calculated), FieldFlags.K);
            }
            else
            {
                // When byte 3 is not 0, the shares of rows 2 and up are 0. Row 1's share comes
                // from the third value GetT5013Values derives from the T5013 row's field 0 and the
                // owner and spouse columns.
                for (int iCopy = tC_Owners.GroupCount - 1;iCopy >= 2;iCopy--)
                {
                    Intuit.Tax.Engine.Util.StructUtil.Spouse2Values(tC_Owners[iCopy], tS_Owners, iCopy, 1, 0);
                }
                if (stB != null)
                {
                    decimal tT5013_Col2 = 0;
                    decimal tT5013_Col3 = 0;
                    GetT5013Values(stB[0], stB.R[iE_Col_Owner], stB.R[iE_Col_Spouse], ref tT5013_Col2, ref tT5013_Col3);
                    tC_Owners[1].R[1] = tT5013_Col3;
                }
            }
            // The client groups' BUOH data and other-home-expense tables are shared before both
            // tables receive a blank entry line.
            if (stS_Client != null)
            {
                CalcBusiness_ShareBUOH(stC_Client, stS_Client, T1_0.T2125OtherHomeExpenses[ACopyNo], T1Spouse_0.T2125OtherHomeExpenses[ACopyNo]);
            }
            T1_0.T2125OtherHomeExpenses[ACopyNo].AddBlankLine(new int[] {0}, new int[] {0}, new int[] {}
            );
            if (T1Spouse_0 != null)
            {
                T1Spouse_0.T2125OtherHomeExpenses[ACopyNo].AddBlankLine(new int[] {0}, new int[] {0}, new int[] {}
                );
            }
            // The per-person step is told the form changed when row 0 column 0 of either owner
            // table carries the Changed flag.
            bool isFormChanged = (tC_Owners[0].RF[0] & FieldFlags.Changed) != 0 || (tS_Owners != null && (tS_Owners[0].RF[0] & FieldFlags.Changed) != 0);
            CalcBusiness_CalcT2125_PersonalT2125(T1_0, stC, stC_Client, tC_Owners, isFormChanged, stB, iE_Col_Owner, iE_Col_Spouse, ACopyNo);
            Intuit.Tax.Canada.T1.Util.T1TaxUtil.AssetListPrintCondition(T1_0.T2125AssetListPrint[ACopyNo], T1_0.T2125AssetList[ACopyNo]);
            if (stS != null)
            {
                // Before the spouse pass, the spouse's row 1 column 1 takes the primary's row 0
                // column 1. The spouse pass then runs with the owner and spouse T5013 columns
                // swapped.
                tS_Owners[1].R[1] = tC_Owners[0].R[1];
                CalcBusiness_CalcT2125_PersonalT2125(T1Spouse_0, stS, stS_Client, tS_Owners, isFormChanged, stB, iE_Col_Spouse, iE_Col_Owner, ACopyNo);
                Intuit.Tax.Canada.T1.Util.T1TaxUtil.AssetListPrintCondition(T1Spouse_0.T2125AssetListPrint[ACopyNo], T1Spouse_0.T2125AssetList[ACopyNo]);
            }
		}
    }
}
