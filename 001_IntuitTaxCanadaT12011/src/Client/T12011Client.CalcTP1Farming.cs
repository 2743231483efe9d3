/*
 * Computes the farming summary block for one copy index and writes each result to the changed
 * client and, when UnChanged is given, to the paired spouse through StructUtil's Spouse2 helpers.
 * Byte 6 of the summary picks the source: 0 takes figures from the T2042 groups, and any other
 * value takes them from a linked RL15Table slip, or from nothing. Totals are built in dependency
 * order: income 85, 42 and 43, then expenses 72 and 75, net 76, the inventory adjustment, 79,
 * owner shares, and the TP801 and 1086 sections. A null UnChanged skips every second-spouse pass.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using System;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Group;
    using ProFileTL.Field;
    using Intuit.Tax.Canada.T1.Util;
    using System.Linq;

    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// T1Client and T1Spouse are only handed on to DoTP1FarmingCCA; ACopyNo selects the same
        /// copy in every indexed group read or written below.
        /// </summary>
        public static void CalcTP1Business_CalcTP1Farming(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, T12011Client UnChanged, int ACopyNo)
        {
            TSingleGroup sgTP1Farming, uTP1Farming;
            TSingleGroup sgTP1FarmingCCASummary, uTP1FarmingCCASummary;
            TSingleGroup sgTP1FarmingClient, uTP1FarmingClient;
            TExpandingGroup egTP1FarmingOwners, uTP1FarmingOwners;
            TExpandingGroup egTP1FarmingAuto;
            TSingleGroup sgTP1FarmingINV, uTP1FarmingINV;
            TExpandingGroup egTP1Farm1086, uTP1Farm1086RecipientTable;
            TSingleGroup sgT2042, sgT2042INV;
            int iCount;
            bool bPrintT1013;
            decimal dWhole, dCEC1;
            // dBonus and dCCA go by ref into both LinkTP1BusinessAutoCCA calls, so the second call
            // starts from what the first left; dBonus2 is filled by CalcTP1Business_CalcCEC.
            decimal dBonus = 0, dBonus2 = 0, dCCA;
            decimal dAutoCCA;
            TSingleGroup uT5013;

            // These two field indices are handed to GetT5013Values and PersonalTP1Farming; they
            // are set to 47 and 46 below and swapped when the slip is found only through the
            // spouse.
            int icmpCECClient1 = 0;
            int icmpEmployerBusinessNumber1 = 0;
            decimal dT5013Value1 = 0;
            decimal dT5013Value2 = 0;

            // Every changed-side group is taken at the same ACopyNo so all later reads and writes
            // stay on one copy.
            sgTP1Farming = Changed.TP1Farming[ACopyNo];
            sgTP1FarmingCCASummary = Changed.TP1FarmingCCASummary[ACopyNo];
            sgTP1FarmingClient = Changed.TP1FarmingClient[ACopyNo];
            egTP1FarmingOwners = Changed.TP1FarmingOwners[ACopyNo];
            egTP1FarmingAuto = Changed.TP1FarmingAuto[ACopyNo];
            sgTP1FarmingINV = Changed.TP1FarmingINV[ACopyNo];
            egTP1Farm1086 = Changed.TP1Farm1086RecipientTable[ACopyNo];
            sgT2042 = Changed.T2042[ACopyNo];
            sgT2042INV = Changed.T2042INV[ACopyNo];
            dCEC1 = 0;

            // Without UnChanged all second-spouse groups stay null; later calls such as
            // Spouse2Values still receive these nulls.
            if (UnChanged != null)
            {
                uTP1Farming = UnChanged.TP1Farming[ACopyNo];
                uTP1FarmingCCASummary = UnChanged.TP1FarmingCCASummary[ACopyNo];
                uTP1FarmingClient = UnChanged.TP1FarmingClient[ACopyNo];
                uTP1FarmingOwners = UnChanged.TP1FarmingOwners[ACopyNo];
                uTP1Farm1086RecipientTable = UnChanged.TP1Farm1086RecipientTable[ACopyNo];
                uTP1FarmingINV = UnChanged.TP1FarmingINV[ACopyNo];
            }
            else
            {
                uTP1Farming = null;
                uTP1FarmingCCASummary = null;
                uTP1FarmingOwners = null;
                uTP1FarmingClient = null;
                uTP1Farm1086RecipientTable = null;
                uTP1FarmingINV = null;
            }

            icmpCECClient1 = 47;
            icmpEmployerBusinessNumber1 = 46;

            // TP1Farming - Farming or Fishing Summary
            // Are these the same businesses
            if (sgTP1Farming.B[6] == 1)
            {
                // Look for a linked RL15Table slip on this client first, then on the spouse's
                // group; a slip found through the spouse reverses the meaning of fields 46 and 47.
                uT5013 = sgTP1Farming.FindLinkSingle(Changed.RL15Table);
                if (uT5013 == null)
                {
                    uT5013 = (uTP1Farming != null) ? uTP1Farming.FindLinkSingle(UnChanged.RL15Table) : null;

                    // Flip the condition direction of the CECClient
                    icmpCECClient1 = 46;

                    // Flip the condition direction of the BusinessNumber
                    icmpEmployerBusinessNumber1 = 47;
                }

                // Modify both spouse as one is hidden
                if (uT5013 == null)
                {
                    StructUtil.Spouse2Bytes(sgTP1Farming, uTP1Farming, 6, 2);
                }
            }
            else
            {
                uT5013 = null;
            }

            // Runs before the branch on byte 6, so both the T2042 path and the slip path get the
            // transferred information.
            CalcTP1Business_CalcTP1Farming_TransferTP1FarmingInfo(sgTP1Farming, uTP1Farming, sgT2042, uT5013, ACopyNo);

            if (sgTP1Farming.B[6] == 0)
            {
                // TP1FarmingOtherIncome - Other Income
                T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherIncome[ACopyNo], Changed.TP1FarmingOtherIncome[ACopyNo], new int[] { 0 }, new int[] { 0 });

                if (UnChanged != null)
                {
                    StructUtil.Copy2ExpandingGroups(Changed.TP1FarmingOtherIncome[ACopyNo], UnChanged.TP1FarmingOtherIncome[ACopyNo], new int[] { 0 }, new int[] { 0 });
                }

                // Short year Adjustment
                var dYearAdjustment = MathUtil.EFindMinMax((double)((sgT2042[2] - sgT2042[1] + 1) / 365), 0, 1);

                dBonus = 0;
                dCCA = 0;
                if (UnChanged != null)
                {
                    // TP1FarmingINCCA1-2 - Claims for capital cost allowance - Farming Income
                    CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, UnChanged, sgT2042, Changed.TP1FarmingCCATable[ACopyNo], UnChanged.TP1FarmingCCATable[ACopyNo], ref dBonus, ref dCCA);

                    // TP1FarmingINCCA3-4 - Claims for capital cost allowance - Farming Income
                    CalcTP1Business_LinkTP1BusinessAutoCCA(UnChanged, Changed, UnChanged.T2042[ACopyNo], UnChanged.TP1FarmingCCATable[ACopyNo], Changed.TP1FarmingCCATable[ACopyNo], ref dBonus, ref dCCA);
                }
                else
                {
                    // TP1FarmingINCCA1-8 - Claims for capital cost allowance - Farming Income
                    CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, null, sgT2042, Changed.TP1FarmingCCATable[ACopyNo], null, ref dBonus, ref dCCA);
                }

                if (UnChanged != null)
                {
                    // 	TP1FarmingCEC1-2 - Canada Employment Amount - Farming Income
                    CalcTP1Business_CalcCEC(Changed.TP1FarmingCEC[ACopyNo], Changed.TP1FarmingCECClient[ACopyNo], UnChanged.TP1FarmingCEC[ACopyNo], UnChanged.TP1FarmingCECClient[ACopyNo], Changed.T2042CEC[ACopyNo], Changed.T2042CECClient[ACopyNo], UnChanged.T2042CEC[ACopyNo], UnChanged.T2042CECClient[ACopyNo], egTP1FarmingOwners[0].R[0], uTP1FarmingOwners[0].R[0], sgTP1Farming[1], sgT2042.B[0] == 1, dYearAdjustment, ref dBonus2, true);
                }
                else
                {
                    CalcTP1Business_CalcCEC(Changed.TP1FarmingCEC[ACopyNo], Changed.TP1FarmingCECClient[ACopyNo], null, null, Changed.T2042CEC[ACopyNo], Changed.T2042CECClient[ACopyNo], null, null, egTP1FarmingOwners[0].R[0], 0, sgTP1Farming[1], sgT2042.B[0] == 1, dYearAdjustment, ref dBonus2, true);
                }

                // TP1Farming1 - Farm PSchedule-175
                CalcTP1Business_CalcTP1Farming_DoTP1FarmingCCA(T1Client, T1Spouse, Changed, UnChanged, sgTP1Farming, uTP1Farming, egTP1FarmingOwners, uTP1FarmingOwners, sgTP1FarmingCCASummary, uTP1FarmingCCASummary, dYearAdjustment, ACopyNo);

                // TP1Farming85
                dWhole = Changed.T2042CCAClass[ACopyNo].SumSlips(35);
                dCEC1 = Changed.T2042CCAClass[ACopyNo].SumSlips(36);

                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 85, dWhole + dBonus2 + dCCA);

                // TP1Farming42
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 42, sgTP1Farming[85] + Changed.TP1FarmingOtherIncome[ACopyNo].SumSlips(0));

                // TP1Farming43
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 43, sgTP1Farming.Sum(10, 18) + sgTP1Farming.Sum(20, 42));
            }
            else
            {
                if (uT5013 != null)
                {
                    // TP1Farming43
                    StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 43, uT5013[13]);
                }
                else
                {
                    StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 43, 0);
                }

            }

            if (sgTP1Farming.B[6] == 0)
            {
                // TP1Farming45-69 - Farming Expenses
                for (iCount = 45; iCount <= 52; iCount++)
                {
                    StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, iCount, sgT2042[iCount]);
                }
                for (iCount = 54; iCount <= 58; iCount++)
                {
                    StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, iCount, sgT2042[iCount]);
                }
                for (iCount = 60; iCount <= 69; iCount++)
                {
                    StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, iCount, sgT2042[iCount]);
                }


                // TP1FarmingAuto1 - Motor vehicle expenses - Automobile  {1-8}
                CalcTP1Business_CalcBusinessAuto(Changed, sgT2042, egTP1FarmingAuto, true);
                if (UnChanged != null)
                {
                    CalcTP1Business_CalcBusinessAuto(UnChanged, UnChanged.T2042[ACopyNo], UnChanged.TP1FarmingAuto[ACopyNo], true);
                }

                // dAutoCCA sums column 21 of auto rows flagged with byte 0 = 1 on both spouses;
                // e.g. flagged rows of 300 and 200 and an unflagged row of 150 give 500.
                dAutoCCA = 0;
                for (iCount = 0; iCount < egTP1FarmingAuto.GroupCount; iCount++)
                {
                    if (egTP1FarmingAuto[iCount].B[0] == 1)
                    {
                        dAutoCCA = dAutoCCA + egTP1FarmingAuto[iCount].R[21];
                    }
                }

                if (UnChanged != null)
                {
                    for (iCount = 0; iCount < UnChanged.TP1FarmingAuto[ACopyNo].GroupCount; iCount++)
                    {
                        if (UnChanged.TP1FarmingAuto[ACopyNo][iCount].B[0] == 1)
                        {
                            dAutoCCA = dAutoCCA + UnChanged.TP1FarmingAuto[ACopyNo][iCount].R[21];
                        }
                    }
                }

                // TP1Farming53
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 53, dAutoCCA);

                // TP1Farming125
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 125, sgT2042[125]);

                // TP1Farming124
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 124, sgTP1Farming.NCSum(new int[] { 53, 125 }));

                // TP1Farming59
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 59, sgT2042[59]);

                // TP1Farming71
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 71, sgT2042[71]);

                // TP1Farming70
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 70, sgT2042[70]);

                // TP1Farming122
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 122, dCEC1 + dBonus);

                // TP1FarmingOtherExpenses
                T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherExpenses[ACopyNo], Changed.TP1FarmingOtherExpenses[ACopyNo], new int[] { 0 }, new int[] { 0 });

                if (UnChanged != null)
                {
                    StructUtil.Copy2ExpandingGroups(Changed.TP1FarmingOtherExpenses[ACopyNo], UnChanged.TP1FarmingOtherExpenses[ACopyNo], new int[] { 0 }, new int[] { 0 });
                }

                // TP1Farming6
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 6, Changed.TP1FarmingOtherExpenses[ACopyNo].SumSlips(0) + sgTP1Farming.NCSum(new int[] { 122 }));

                // TP1Farming72
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 72, sgTP1Farming.NCSum(new int[] { 47, 63, 66, 67, 62, 65, 69, 50, 49, 45, 46, 48, 60, 61, 64, 68, 52, 54, 55, 56, 57, 58, 124, 59, 71, 70, 6, 51 }));

                // TP1Farming74
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 74, Changed.TP1FarmingCEC[ACopyNo][7]);

                // TP1FarmingPV
                StructUtil.Spouse2Bytes(sgTP1FarmingCCASummary, uTP1FarmingCCASummary, 0, (byte)(((sgTP1FarmingCCASummary[9] > 0) || (Changed.TP1FarmingCCATable[ACopyNo].GroupCount > 0)) ? 1 : 0));

                // TP1Farming75
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 75, sgTP1Farming.NCSum(new int[] { 72, 74, 108, 92 }));

                // TP1Farming76
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 76, sgTP1Farming[43] - sgTP1Farming[75]);

            }
            else
            {
                // The slip path has no net line of its own, yet still runs the auto calculation
                // for this client only.
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 76, 0);
                CalcTP1Business_CalcBusinessAuto(Changed, sgT2042, egTP1FarmingAuto, true);
            }

            MandatoryInventoryAdjustmentTP1(sgTP1FarmingINV, uTP1FarmingINV, sgT2042INV, sgTP1Farming[76]);

            // TP1Farming77
            StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 77, sgTP1FarmingINV[13]);

            // TP1Farming78
            StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 78, sgTP1FarmingINV[4]);

            // TP1Farming79
            if (sgTP1Farming.B[6] == 0)
            {
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 79, sgTP1Farming.Sum(76, 78));

            }
            else
            {
                StructUtil.Spouse2Values(sgTP1Farming, uTP1Farming, 79, 0);
            }

            // compute Shares Section
            if ((egTP1FarmingOwners[0].RF[0] & FieldFlags.Calculated) == FieldFlags.Calculated || ((uTP1FarmingOwners != null) && (uTP1FarmingOwners[0].RF[0] & FieldFlags.Calculated) == FieldFlags.Calculated))
            {
                bPrintT1013 = true;
            }
            else
            {
                bPrintT1013 = false;
            }

            if (sgTP1Farming.B[6] == 0)
            {

                for (iCount = egTP1FarmingOwners.GroupCount - 1; iCount >= 2; iCount--)
                {
                    StructUtil.Spouse2Values(egTP1FarmingOwners[iCount], uTP1FarmingOwners, iCount, 1, MathUtil.CDollar(sgTP1Farming[79] * egTP1FarmingOwners[iCount].R[0] / 100));
                }
                // Row 1 is written directly and then has the Calculated and Overridden flags of
                // field 0 masked off.
                egTP1FarmingOwners[1].R[1] = MathUtil.CDollar(sgTP1Farming[79] * egTP1FarmingOwners[1].R[0] / 100);
                egTP1FarmingOwners[1].AndOrRF(0, ~(FieldFlags.Calculated | FieldFlags.Overridden), 0);

                CalcTP1Business_CalcTP1Farming_PersonalTP1Farming(Changed, sgTP1Farming, Changed.TP1FarmingClient[ACopyNo], null, egTP1FarmingOwners, ACopyNo, bPrintT1013, icmpCECClient1, icmpEmployerBusinessNumber1);

                // TP1AssetListPrint
                T1TaxUtil.AssetListPrintCondition(Changed.TP1FarmingAssetListPrint[ACopyNo], Changed.TP1FarmingAssetList[ACopyNo]);
            }
            else
            {
                // On the slip path owner rows from 2 up get 0, and row 1 takes the second value
                // GetT5013Values reads from the slip.
                for (iCount = egTP1FarmingOwners.GroupCount - 1; iCount >= 2; iCount--)
                {
                    StructUtil.Spouse2Values(egTP1FarmingOwners[iCount], uTP1FarmingOwners, iCount, 1, 0);
                }

                if (uT5013 != null)
                {
                    // Reads slip field 0 and the two fields chosen by the possibly swapped
                    // indices.
                    GetT5013Values(uT5013[0], uT5013.R[icmpCECClient1], uT5013.R[icmpEmployerBusinessNumber1], ref dT5013Value1, ref dT5013Value2);
                    egTP1FarmingOwners[1].R[1] = dT5013Value2;
                }

                CalcTP1Business_CalcTP1Farming_PersonalTP1Farming(Changed, sgTP1Farming, Changed.TP1FarmingClient[ACopyNo], uT5013, egTP1FarmingOwners, ACopyNo, bPrintT1013, icmpCECClient1, icmpEmployerBusinessNumber1);
            }

            if (UnChanged != null)
            {
                // The spouse's owner row 1 field 1 takes this client's row 0 field 1 before the
                // spouse's personal pass.
                uTP1FarmingOwners[1].R[1] = egTP1FarmingOwners[0].R[1];
                CalcTP1Business_CalcTP1Farming_PersonalTP1Farming(UnChanged, uTP1Farming, UnChanged.TP1FarmingClient[ACopyNo], uT5013, uTP1FarmingOwners, ACopyNo, bPrintT1013, icmpCECClient1, icmpEmployerBusinessNumber1);

                // TP1AssetListPrint
                T1TaxUtil.AssetListPrintCondition(UnChanged.TP1FarmingAssetListPrint[ACopyNo], UnChanged.TP1FarmingAssetList[ACopyNo]);
            }

            sgTP1Farming.B[4] = Convert.ToByte((Changed.TP1Calc.B[2] > 0) && (egTP1FarmingOwners[0].R[0] > 0) && ((sgTP1Farming[43] != 0) || (sgTP1Farming[76] != 0)));
            if (UnChanged != null)
            {
                uTP1Farming.B[4] = Convert.ToByte((Changed.TP1Calc.B[2] > 0) && (uTP1FarmingOwners[0].R[0] > 0) && ((uTP1Farming[43] != 0) || (uTP1Farming[76] != 0)));
            }

            // compute the TP801Farming Section
            if (sgTP1Farming.B[6] == 0)
            {
                // The TP801 section runs only on the T2042 path, once per spouse; the spouse call
                // passes this client's string 3 with the spouse's own group and fields.
                CalcTP1Business_CalcTP_801(Changed, sgTP1Farming.S[3], sgTP1Farming, Changed.T2042Client[ACopyNo], Changed.TP801Farming[ACopyNo], sgTP1Farming.B[1], sgTP1Farming[1], sgTP1Farming[2], sgTP1FarmingClient[16], sgTP1Farming.B[0] == 1);
                if (UnChanged != null)
                {
                    CalcTP1Business_CalcTP_801(UnChanged, sgTP1Farming.S[3], uTP1Farming, UnChanged.T2042Client[ACopyNo], UnChanged.TP801Farming[ACopyNo], uTP1Farming.B[1], uTP1Farming[1], uTP1Farming[2], uTP1FarmingClient[16], uTP1Farming.B[0] == 1);
                }

                if (UnChanged != null)
                {
                    // With a spouse the two 1086 recipient tables are shared on the listed
                    // columns; alone, the table gets a blank line instead.
                    StructUtil.Share2ExpandingGroups(egTP1Farm1086, uTP1Farm1086RecipientTable, new int[] { 0 }, new int[] { 0, 1, 2, 3, 4 });
                }
                else
                {
                    egTP1Farm1086.AddBlankLine(new int[] { 0 }, new int[] { 0, 1, 2, 3, 4 });
                }
                // The address is copied to a local because GetAddressNumber takes it by ref; the
                // local's value after that call is passed as the address.
                string sBusinessAddress = sgTP1Farming.S[4];
                CalcTP1Business_DoT1086FarmingAndFishing(Changed, Changed.TP1Farm1086[ACopyNo], egTP1Farm1086, egTP1FarmingOwners, sgTP1Farming[1], sgTP1Farming[2], sgTP1FarmingClient.S[2], sgTP1Farming.S[12],
                    StrUtil.GetAddressNumber(ref sBusinessAddress), sBusinessAddress, sgTP1Farming.S[5] + " " + sgTP1Farming.S[15].Trim(), sgTP1Farming.S[6]);

                if (UnChanged != null)
                {
                    string sSpouseBusinessAddress = sgTP1Farming.S[4];
                    // The spouse pass uses the spouse's groups, owners and fields 1, 2 and 6, but
                    // this client's strings 4, 12, 5 and 15.
                    CalcTP1Business_DoT1086FarmingAndFishing(UnChanged, UnChanged.TP1Farm1086[ACopyNo], uTP1Farm1086RecipientTable, uTP1FarmingOwners, uTP1Farming[1], uTP1Farming[2], uTP1FarmingClient.S[2], sgTP1Farming.S[12], StrUtil.GetAddressNumber(ref sSpouseBusinessAddress), sSpouseBusinessAddress, sgTP1Farming.S[5] + " " + sgTP1Farming.S[15].Trim(), uTP1Farming.S[6]);
                }
            }
        }
    }
}
