using System;

using Intuit.Tax.Engine.Group;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.Client;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Changed supplies the primary groups for copy ACopyNo. UnChanged, when not null, supplies
        /// the matching groups of the second client, and every spouse-side local below stays null
        /// when it is null. T1Client and T1Spouse are used only as arguments to the CCA step.
        /// </summary>
        static public void CalcTP1Business_CalcTP1Fishing(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, T12011Client UnChanged, int ACopyNo)
        {
            TSingleGroup TP1FishingForm = Changed.TP1Fishing[ACopyNo];
            TSingleGroup TP1FishingCCASummaryForm = Changed.TP1FishingCCASummary[ACopyNo];
            TSingleGroup ClientForm = Changed.TP1FishingClient[ACopyNo];
            TExpandingGroup OwnersTable = Changed.TP1FishingOwners[ACopyNo];
            TExpandingGroup AutoTable = Changed.TP1FishingAuto[ACopyNo];

            TExpandingGroup Co1086TPExpandingGroup = Changed.TP1Fish1086RecipientTable[ACopyNo];
            TSingleGroup T2121 = Changed.T2121[ACopyNo];

            // These stay null for a single client. Later code reads them only behind an UnChanged
            // != null check, or passes them to helpers that receive the null.
            TSingleGroup TP1FishingSpouseForm = null;
            TSingleGroup ClientSpouseForm = null;
            TExpandingGroup OwnersSpouseTable = null;
            TSingleGroup TP1FishingCCASummarySpouseForm = null;
            TExpandingGroup SpouseCo1086TPExpandingGroup = null;

            if (UnChanged != null)
            {
                TP1FishingSpouseForm = UnChanged.TP1Fishing[ACopyNo];
                ClientSpouseForm = UnChanged.TP1FishingClient[ACopyNo];
                OwnersSpouseTable = UnChanged.TP1FishingOwners[ACopyNo];
                TP1FishingCCASummarySpouseForm = UnChanged.TP1FishingCCASummary[ACopyNo];
                SpouseCo1086TPExpandingGroup = UnChanged.TP1Fish1086RecipientTable[ACopyNo];   
            }

            int iPartnershipNumber;
            int iT5013PartnersIncomeOrLoss;
            TSingleGroup RL15SubForm;
            // When B[6] is 1, income comes from a linked RL15 group. Changed's table is searched
            // first, then UnChanged's. The two RL15 field indices swap with the side that was
            // found: a link on Changed gives partnership 47 and income/loss 46, and otherwise they
            // are 46 and 47. GetT5013Values and the personalization calls then read them in that
            // order.
            if (TP1FishingForm.B[6] == 1)
            {
                RL15SubForm = TP1FishingForm.FindLinkSingle(Changed.RL15Table);

                if (RL15SubForm == null)
                {
                    if (UnChanged != null)
                        RL15SubForm = TP1FishingSpouseForm.FindLinkSingle(UnChanged.RL15Table);
                    iPartnershipNumber = 46;
                    iT5013PartnersIncomeOrLoss = 47;
                }
                else
                {
                    iPartnershipNumber = 47;
                    iT5013PartnersIncomeOrLoss = 46;
                }

                // If neither client has a linked group, byte 6 is passed to Spouse2Bytes with the
                // value 2. The later tests compare B[6] with 0, so any non-zero value keeps to the
                // branches that skip the T2121 lines.
                if (RL15SubForm == null)
                    StructUtil.Spouse2Bytes(TP1FishingForm, TP1FishingSpouseForm, 6, 2);
            }
            else
            {
                // Without the RL15 option, the index pair defaults to the same 47/46 order used
                // when the link is found on Changed.
                RL15SubForm = null;
                iPartnershipNumber = 47;
                iT5013PartnersIncomeOrLoss = 46;
            }

            // The transfer runs on every path, before B[6] is tested again to choose how the
            // revenue lines are filled.
            CalcTP1Business_CalcTP1Fishing_TransferTP1FishingInfo(TP1FishingForm, TP1FishingSpouseForm, T2121, RL15SubForm);

            if (TP1FishingForm.B[6] == 0)
            {
                for (int st = 10; st <= 15; st++)
                    StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, st , T2121[st]);

                //Calc Part
                double dPercentageUse = MathUtil.EFindMinMax((double)((T2121[2] - T2121[1] + 1) / 365.0M), 0.0, 1.0);

                //TP1Fishing - CCA
                Decimal TP1FishingAL082 = 0.0M;
                Decimal TP1FishingAL084 = 0.0M;

                if (UnChanged != null)
                {
                    CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, UnChanged, T2121, Changed.TP1FishingCCATable[ACopyNo], UnChanged.TP1FishingCCATable[ACopyNo], ref TP1FishingAL082, ref TP1FishingAL084);
                    // The same link is repeated with UnChanged as the primary side, so each
                    // client's T2121 and CCA table are processed against the other's.
                    CalcTP1Business_LinkTP1BusinessAutoCCA(UnChanged, Changed, UnChanged.T2121[ACopyNo], UnChanged.TP1FishingCCATable[ACopyNo], Changed.TP1FishingCCATable[ACopyNo], ref TP1FishingAL082, ref TP1FishingAL084);
                }
                else
                {
                    CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, null, T2121, Changed.TP1FishingCCATable[ACopyNo], null, ref TP1FishingAL082, ref TP1FishingAL084);
                }
                //TP1Fishing - CEC
                Decimal TP1FishingAL206 = 0.0M;
                CalcTP1Business_CalcCEC(
                    Changed.TP1FishingCEC[ACopyNo],
                    Changed.TP1FishingCECClient[ACopyNo],
                    UnChanged != null ? UnChanged.TP1FishingCEC[ACopyNo] : null,
                    UnChanged != null ? UnChanged.TP1FishingCECClient[ACopyNo] : null,
                    Changed.T2121CEC[ACopyNo],
                    Changed.T2121CECClient[ACopyNo],
                    UnChanged != null ? UnChanged.T2121CEC[ACopyNo] : null,
                    UnChanged != null ? UnChanged.T2121CECClient[ACopyNo] : null,
                    OwnersTable[0].R[0],
                    UnChanged != null ? OwnersSpouseTable[0].R[0] : 0M,
                    TP1FishingForm[1],
                    T2121.B[0] == 1,
                    dPercentageUse, ref TP1FishingAL206, true);
                // The CCA detail step runs before the adjustments below.
                CalcTP1Business_CalcTP1Fishing_DoTP1FishingCCA(T1Client, T1Spouse, Changed, UnChanged, TP1FishingForm, TP1FishingSpouseForm, OwnersTable, OwnersSpouseTable, dPercentageUse, ACopyNo);
                //TP1Fishing - Make Final Adjustments
                Decimal D132 = Changed.T2121CCAClass[ACopyNo].SumSlips(35);
                Decimal D133 = Changed.T2121CCAClass[ACopyNo].SumSlips(36);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 8, D132 + TP1FishingAL206 + TP1FishingAL084);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 9, D133 + TP1FishingAL082);

                // Sharesman rows are linked from the T2121 table by key column 0, then copied to
                // the second client's table when one exists.
                T1TaxUtil.LinkAndCopyTables(Changed.T2121SharesmanTable[ACopyNo], Changed.TP1FishingSharesmanTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0]);
                if (UnChanged != null)
                    StructUtil.Copy2ExpandingGroups(Changed.TP1FishingSharesmanTable[ACopyNo], UnChanged.TP1FishingSharesmanTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0]);

                T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherIncomeTable[ACopyNo], Changed.TP1FishingOtherIncomeTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0]);
                if (UnChanged != null)
                    StructUtil.Copy2ExpandingGroups(Changed.T2121OtherIncomeTable[ACopyNo], UnChanged.TP1FishingOtherIncomeTable[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0]);

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 111, Changed.TP1FishingOtherIncomeTable[ACopyNo].SumSlips(0));
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 16, TP1FishingForm[111]);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 17, TP1FishingForm.NCSum(10, 11, 12, 13, 14, 15, 8, 16) + Changed.TP1FishingSharesmanTable[ACopyNo].SumSlips(0));
            }
            else if (RL15SubForm != null)
            {
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 17, RL15SubForm[13]);
            }
            else
            {
                // RL15 option chosen but no linked group found: revenue is zero.
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 17, 0.0M);
            }

            Decimal TP1FishingAL370 = 0.0M;
            if (TP1FishingForm.B[6] == 0)
            {
                for (int st = 20; st <= 27; st++)
                    StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, st, T2121[st]);

                // The vehicle calculation runs for each client before the loops below read column
                // 21 of the vehicle rows.
                CalcTP1Business_CalcBusinessAuto(Changed, T2121, Changed.TP1FishingAuto[ACopyNo], true);

                if (UnChanged != null)
                    CalcTP1Business_CalcBusinessAuto(UnChanged, UnChanged.T2121[ACopyNo], UnChanged.TP1FishingAuto[ACopyNo], true);

                for (int iIndex = 0; iIndex < AutoTable.GroupCount; iIndex++)
                {
                    if (AutoTable[iIndex].B[0] == 1)
                    TP1FishingAL370 += AutoTable[iIndex].R[21];
                }

                if (UnChanged != null)
                {
                    for (int iIndex = 0; iIndex < UnChanged.TP1FishingAuto[ACopyNo].GroupCount; iIndex++)
                    {
                        if (UnChanged.TP1FishingAuto[ACopyNo][iIndex].B[0] == 1)
                        TP1FishingAL370 += UnChanged.TP1FishingAuto[ACopyNo][iIndex].R[21];
                    }
                }
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 28, TP1FishingAL370);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 102, T2121[102]);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 103, TP1FishingForm.NCSum(28, 102));

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 29, T2121[29]);
                for (int st = 104; st <= 106; st++)
                    StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, st, T2121[st]);

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 107, TP1FishingForm.Sum(104, 106));
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 108, T2121[108]);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 109, T2121[109]);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 30, TP1FishingForm[107] - TP1FishingForm[108] - TP1FishingForm[109]);

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 31, T2121[31]);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 32, T2121[32]);

                for (int st = 33; st <= 35; st++)
                    StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, st, T2121[st]);

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 36, TP1FishingForm.Sum(33, 35));
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 37, T2121[37]);
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 38, TP1FishingForm[36] - TP1FishingForm[37]);

                // Summary flag byte 0 is 1 when field 9 of the summary is positive or the CCA
                // table has at least one row; Convert.ToByte turns the bool into 1 or 0.
                StructUtil.Spouse2Bytes(TP1FishingCCASummaryForm, TP1FishingCCASummarySpouseForm, 0, Convert.ToByte(TP1FishingCCASummaryForm[9] > 0 || Changed.TP1FishingCCATable[ACopyNo].GroupCount > 0));

                T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherExpenses[ACopyNo], Changed.TP1FishingOtherExpenses[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0]);
                if (UnChanged != null)
                    StructUtil.Copy2ExpandingGroups(Changed.TP1FishingOtherExpenses[ACopyNo], UnChanged.TP1FishingOtherExpenses[ACopyNo], new int[1] { 0 }, new int[1] { 0 }, new int[0]);

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 4, Changed.TP1FishingOtherExpenses[ACopyNo].SumSlips(0) + TP1FishingForm.NCSum(9));

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 39,
                    TP1FishingForm.NCSum(20, 21, 22, 23, 24, 25,
                    26, 27, 103, 29, 30, 31, 32,
                    38, 4));

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 41, Changed.TP1FishingCEC[ACopyNo][7]);

                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 42, TP1FishingForm.NCSum(39, 18, 41, 92));
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 43, TP1FishingForm[17] - TP1FishingForm[42]);
            }
            else
            {
                // Off the T2121 path, net income is 0, and the vehicle calculation still runs, but
                // only for Changed.
                StructUtil.Spouse2Values(TP1FishingForm, TP1FishingSpouseForm, 43, 0.0M);
                CalcTP1Business_CalcBusinessAuto(Changed, T2121, Changed.TP1FishingAuto[ACopyNo], true);
            }

            Boolean bTP1FishingHasT2125;
            // The flag is true when bit 0 of RF[0] on owner row 0 is set for either client. For
            // example, a flag value of 3 gives true and 2 gives false.
            if (((int)OwnersTable[0].RF[0] & 1) == 1 || (OwnersSpouseTable != null && ((int)OwnersSpouseTable[0].RF[0] & 1) == 1))
                bTP1FishingHasT2125 = true;
            else
                bTP1FishingHasT2125 = false;

            //TP1Fishing - Personalization

            if (TP1FishingForm.B[6] == 0)
            {
                for (int iIndex = OwnersTable.GroupCount - 1; iIndex >= 2; iIndex--)
                {
                    StructUtil.Spouse2Values(OwnersTable[iIndex], OwnersSpouseTable, iIndex, 1, MathUtil.CDollar(TP1FishingForm[43] * OwnersTable[iIndex].R[0] / 100.0M));
                }
                OwnersTable[1].R[1] = MathUtil.CDollar(TP1FishingForm[43] * OwnersTable[1].R[0] / 100.0M);

                // Field 0 of row 1 gets its flags masked with ~3 and OR'd with 0, which clears
                // bits 0 and 1.
                OwnersTable[1].AndOrRF(0, ~(FieldFlags)3, (FieldFlags)0);

                // Personalization receives a null RL15 group here. It runs after the owner shares
                // so that it sees the allocated amounts.
                CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(Changed, TP1FishingForm, ClientForm, null, OwnersTable, ACopyNo, bTP1FishingHasT2125, iPartnershipNumber,
                    iT5013PartnersIncomeOrLoss);
                T1TaxUtil.AssetListPrintCondition(Changed.TP1FishingAssetListPrint[ACopyNo], Changed.TP1FishingAssetList[ACopyNo]);
            }
            else
            {
                // Off the T2121 path, rows from 2 upward get zero. Row 1 gets the amount from
                // GetT5013Values when an RL15 group is linked, using the index pair chosen at the
                // top.
                for (int iIndex = OwnersTable.GroupCount - 1; iIndex >= 2; iIndex--)
                {
                    StructUtil.Spouse2Values(OwnersTable[iIndex], OwnersSpouseTable, iIndex, 1, 0.0M);
                }

                if (RL15SubForm != null)
                {
                    Decimal tp = 0.0M, add = 0.0M;
                    GetT5013Values(RL15SubForm[0], RL15SubForm.R[iPartnershipNumber], RL15SubForm.R[iT5013PartnersIncomeOrLoss], ref tp, ref add);
                    OwnersTable[1].R[1] = add;
                }

                CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(Changed, TP1FishingForm, ClientForm, RL15SubForm, OwnersTable, ACopyNo, bTP1FishingHasT2125, iPartnershipNumber,
                    iT5013PartnersIncomeOrLoss);
            }

            if (UnChanged != null)
            {
                // Before the second client's personalization, its row 1 amount is set from
                // Changed's row 0 amount.
                OwnersSpouseTable[1].R[1] = OwnersTable[0].R[1];
                CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(UnChanged, TP1FishingSpouseForm, ClientSpouseForm, RL15SubForm, OwnersSpouseTable, ACopyNo, bTP1FishingHasT2125, iPartnershipNumber,
                    iT5013PartnersIncomeOrLoss);
                T1TaxUtil.AssetListPrintCondition(UnChanged.TP1FishingAssetListPrint[ACopyNo], UnChanged.TP1FishingAssetList[ACopyNo]);
            }


            TP1FishingForm.B[3] = Convert.ToByte(
                (Changed.TP1Calc.B[2] > 0 &&
                OwnersTable[0].R[0] > 0 &&
                ((TP1FishingForm[17] != 0) ||
                (TP1FishingForm[43] != 0))) ? 1 : 0);

            if (UnChanged != null)
            {
                TP1FishingSpouseForm.B[3] = Convert.ToByte(
                    (Changed.TP1Calc.B[2] > 0 &&
                     OwnersSpouseTable[0].R[0] > 0 &&
                    ((TP1FishingSpouseForm[17] != 0) ||
                    (TP1FishingSpouseForm[43] != 0))) ? 1 : 0);
            }

            // The 801 page is built only on the T2121 path. Both calls receive field S[3] of
            // Changed's form.
            if (TP1FishingForm.B[6] == 0)
            {
                CalcTP1Business_CalcTP_801(Changed, TP1FishingForm.S[3], TP1FishingForm, Changed.T2121Client[ACopyNo], Changed.TP801Fishing[ACopyNo], TP1FishingForm.B[1], TP1FishingForm[1], TP1FishingForm[2],
                    ClientForm[16],  TP1FishingForm.B[0]==1);
                if (UnChanged != null)
                    CalcTP1Business_CalcTP_801(UnChanged, TP1FishingForm.S[3], TP1FishingSpouseForm, UnChanged.T2121Client[ACopyNo], UnChanged.TP801Fishing[ACopyNo], TP1FishingSpouseForm.B[1], TP1FishingSpouseForm[1], TP1FishingSpouseForm[2],
                    ClientSpouseForm[16], TP1FishingSpouseForm.B[0]==1);

                // TP1Fish page1086 linkages
                if (UnChanged != null)
                    StructUtil.Share2ExpandingGroups(Co1086TPExpandingGroup, SpouseCo1086TPExpandingGroup, new int[1] { 0 }, new int[5] { 0, 1, 2, 3, 4 }, new int[0]);
                else
                    Co1086TPExpandingGroup.AddBlankLine(new int[1] { 0 }, new int[5] { 0, 1, 2, 3, 4 }, new int[0]);

                // S[14] is copied into a local because GetAddressNumber takes it by ref. That
                // call's return value is passed first and the local afterwards. The name argument
                // is S[17], a space, and trimmed S[0].
                string addr = TP1FishingForm.S[14];
                CalcTP1Business_DoT1086FarmingAndFishing(Changed, Changed.TP1Fish1086[ACopyNo], Co1086TPExpandingGroup, OwnersTable, TP1FishingForm[1], TP1FishingForm[2], 
                    ClientForm.S[2], TP1FishingForm.S[10], StrUtil.GetAddressNumber(ref addr), addr, TP1FishingForm.S[17] + " " + TP1FishingForm.S[0].Trim(), TP1FishingForm.S[15]);

                if (UnChanged != null)
                {
                    // The same local is reused for the second client's address, refilled from that
                    // client's form first.
                    addr = TP1FishingSpouseForm.S[14];
                    CalcTP1Business_DoT1086FarmingAndFishing(UnChanged, UnChanged.TP1Fish1086[ACopyNo], SpouseCo1086TPExpandingGroup, OwnersSpouseTable, TP1FishingSpouseForm[1], TP1FishingSpouseForm[2], 
                        ClientSpouseForm.S[2], TP1FishingSpouseForm.S[10], StrUtil.GetAddressNumber(ref addr), addr, TP1FishingSpouseForm.S[17] + " " + TP1FishingSpouseForm.S[0].Trim(), TP1FishingSpouseForm.S[15]);
                }
            }
        }

        /// <summary>
        /// Runs over every copy of the comparative table and reads the same copy index from the
        /// fishing groups, so those groups must already be calculated.
        /// </summary>
        static public void CalcTP1Business_CalcTP1FishingComparative(T12011Client T1Client)
        {
            for (int Copy = 0; Copy < T1Client.TP1FishingComparative5Year.CopyCount; Copy++)
            {
                TExpandingGroup TP1FishingComparative5YearTable = T1Client.TP1FishingComparative5Year[Copy];
                TExpandingGroup TP1FishingOwners5YearTable = T1Client.TP1FishingOwners[Copy];
                TSingleGroup TP1FishingForm = T1Client.TP1Fishing[Copy];
                TSingleGroup ClientForm = T1Client.TP1FishingClient[Copy];
                TExpandingGroup TP1FishingSharesman5YearTable = T1Client.TP1FishingSharesmanTable[Copy];
                TSingleGroup TP1IncomeComparativeForm = T1Client.TP1FishingComparative[Copy];

                // Group 0 is checked before it is indexed, as groups 1 to 4 are in the later loop.
                TP1FishingComparative5YearTable.CheckGroup(0);
                TSingleGroup TP1FishingComparative5YearForm = TP1FishingComparative5YearTable[0];
                // License byte 0 chooses between 3-year and 5-year titles only; rows 0 to 4 are
                // filled in both cases.
                if (T1Client.T1License.B[0] == 0)
                {
                    TP1IncomeComparativeForm.S[0] = "TP1Fishing - 3 Year Comparative";
                    TP1IncomeComparativeForm.S[1] = "TP1Pêche - Comparatif 3 années";
                }
                else
                {
                    TP1IncomeComparativeForm.S[0] = "TP1Fishing - 5 Year Comparative";
                    TP1IncomeComparativeForm.S[1] = "TP1Pêche - Comparatif 5 années";
                }

                Int32 iIndex = 10; Int32 iSubGroup = 0;
                for (; iSubGroup <= 5; iSubGroup++)
                {
                    TP1FishingComparative5YearForm.R[iSubGroup] = MathUtil.CRound(TP1FishingForm[iIndex]);
                    iIndex++;
                }
                TP1FishingComparative5YearForm.R[6] = MathUtil.CRound(TP1FishingForm[8]);
                TP1FishingComparative5YearForm.R[7] = MathUtil.CRound(TP1FishingForm[16]);
                Decimal shareTotal = 0.0M;
                for (iSubGroup = 0; iSubGroup < TP1FishingSharesman5YearTable.GroupCount; iSubGroup++)
                {
                    shareTotal += TP1FishingSharesman5YearTable[iSubGroup].R[0];
                }
                TP1FishingComparative5YearForm.R[8] = MathUtil.CRound(shareTotal);
                TP1FishingComparative5YearForm.R[9] = MathUtil.CRound(TP1FishingForm[17]);

                iIndex = 20; iSubGroup = 10;
                for (; iSubGroup <= 17; iSubGroup++)
                {
                    TP1FishingComparative5YearForm.R[iSubGroup] = MathUtil.CRound(TP1FishingForm[iIndex]);
                    iIndex++;
                }

                TP1FishingComparative5YearForm.R[18] = MathUtil.CRound(TP1FishingForm[103]);
                TP1FishingComparative5YearForm.R[19] = MathUtil.CRound(TP1FishingForm[29]);
                TP1FishingComparative5YearForm.R[20] = MathUtil.CRound(TP1FishingForm[30]);
                TP1FishingComparative5YearForm.R[21] = MathUtil.CRound(TP1FishingForm[31]);
                TP1FishingComparative5YearForm.R[22] = MathUtil.CRound(TP1FishingForm[32]);
                TP1FishingComparative5YearForm.R[23] = MathUtil.CRound(TP1FishingForm[38]);
                TP1FishingComparative5YearForm.R[24] = MathUtil.CRound(TP1FishingForm[4]);
                TP1FishingComparative5YearForm.R[25] = MathUtil.CRound(TP1FishingForm[18] + TP1FishingForm[92]);
                TP1FishingComparative5YearForm.R[26] = MathUtil.CRound(TP1FishingForm[41]);
                TP1FishingComparative5YearForm.R[27] = MathUtil.CRound(TP1FishingForm[42]);
                TP1FishingComparative5YearForm.R[28] = MathUtil.CRound(TP1FishingForm[43]);

                // R[29] and R[30] take the percentage and amount of owner row 0.
                TP1FishingComparative5YearForm.R[29] = MathUtil.CRound(TP1FishingOwners5YearTable[0].R[0]);
                TP1FishingComparative5YearForm.R[30] = MathUtil.CRound(TP1FishingOwners5YearTable[0].R[1]);

                TP1FishingComparative5YearForm.R[31] = MathUtil.CRound(ClientForm[12]);
                TP1FishingComparative5YearForm.R[32] = MathUtil.CRound(ClientForm[14]);
                TP1FishingComparative5YearForm.R[33] = MathUtil.CRound(ClientForm[16]);
                TP1FishingComparative5YearForm.R[34] = MathUtil.CRound(TP1FishingForm[80]);
                TP1FishingComparative5YearForm.R[35] = MathUtil.CRound(TP1FishingForm[81]);
                TP1FishingComparative5YearForm.R[36] = MathUtil.CRound(TP1FishingForm[82]);

                TP1FishingComparative5YearForm.R[37] = MathUtil.CRound(ClientForm[92]);

                //Lets Do The Actual Years
                for (iSubGroup = 1; iSubGroup <= 4; iSubGroup++)
                {
                    // Rows 1 to 4 are not copied from the form; their totals are recomputed from
                    // their own fields. R[9] = Sum(0, 8), R[27] = Sum(10, 26), R[28] = R[9] −
                    // R[27], R[30] = R[28] × R[29] / 100 through CSafeDivide. For example, 10000
                    // at 50 gives 5000; with R[31] 1000, R[32] 0 and R[37] 200, R[33] becomes
                    // 4200.
                    T1Client.TP1FishingComparative5Year[Copy].CheckGroup(iSubGroup);
                    TP1FishingComparative5YearForm = T1Client.TP1FishingComparative5Year[Copy][iSubGroup];
                    TP1FishingComparative5YearForm.R[9] = TP1FishingComparative5YearForm.Sum(0, 8);
                    TP1FishingComparative5YearForm.R[27] = TP1FishingComparative5YearForm.Sum(10, 26);
                    TP1FishingComparative5YearForm.R[28] = TP1FishingComparative5YearForm.R[9] - TP1FishingComparative5YearForm.R[27];
                    TP1FishingComparative5YearForm.R[30] = MathUtil.CRound(MathUtil.CSafeDivide(TP1FishingComparative5YearForm.R[28] * TP1FishingComparative5YearForm.R[29], 100));
                    TP1FishingComparative5YearForm.R[33] = MathUtil.CRound(TP1FishingComparative5YearForm.R[30] - TP1FishingComparative5YearForm.R[31] - TP1FishingComparative5YearForm.R[32] + TP1FishingComparative5YearForm.R[37]);
                }

                // Row 0's B[0] becomes 1 as soon as any of rows 1 to 4 has a non-zero R[9] or
                // R[27], and 0 when all four are empty.
                Boolean bEarlierYears = false;
                for (iSubGroup = 1; iSubGroup <= 4; iSubGroup++)
                {
                    if (T1Client.TP1FishingComparative5Year[Copy][iSubGroup].R[9] != 0 || T1Client.TP1FishingComparative5Year[Copy][iSubGroup].R[27] != 0)
                    {
                        bEarlierYears = true;
                        break;
                    }
                }
                if (bEarlierYears)
                    T1Client.TP1FishingComparative5Year[Copy][0].B[0] = 1;
                else
                    T1Client.TP1FishingComparative5Year[Copy][0].B[0] = 0;
            }
        }
    }
}
