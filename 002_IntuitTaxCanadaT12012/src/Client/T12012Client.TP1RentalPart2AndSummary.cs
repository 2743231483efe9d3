/*
 * Static calculation routines on the client partial class work on copies of the TP128 rental form,
 * indexed by copy number, and on the matching client and spouse groups.
 * CalcTP1Business_CalcRentalPart2 computes capital cost allowance, recapture, terminal loss and
 * net rental income for one copy, and splits the net among owners.
 * CalcTP1Business_CalcRentalSummary rebuilds the personal and partner rental rows from TP128
 * copies and RL15 slips. CalcRentalSummaryPart2 then drops rows with no link, totals the rows into
 * TP1Rental, and writes those totals onto the first client-owned TP128 copy. It reads row amounts
 * that CalcRentalSummary sets and TP128Client[19] values that the personal branch of
 * CalcRentalPart2 writes. The other routines fill TP1086 copies from TP128 data and compute a
 * personal fishing business's income and home-use deductions from its T2121 copy.
 */
using System;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Util;

using ProFileTL.Client;


namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {

    #region methods

    #region Public  

    /// <summary>
    /// Both maxima pass through CFindPos before the sides are chosen, so the swapped locals get the
    /// adjusted values; the ref parameters receive only that adjustment, and all later work uses
    /// the local copies.
    /// </summary>
    public static void CalcTP1Business_CalcRentalPart2(T12012Client T1Client, ref decimal ClientMaximumCCA, T12012Client T1Spouse, ref decimal SpouseMaximumCCA, int ACopyNo) {
        ClientMaximumCCA = MathUtil.CFindPos(ClientMaximumCCA);
        SpouseMaximumCCA = MathUtil.CFindPos(SpouseMaximumCCA);
        T12012Client LClient;
        T12012Client LSpouse;
        decimal LClientMaximumCCA;
        decimal LSpouseMaximumCCA;
        // Masking with 64 tests one bit of the spouse copy's combination-change flags. When it is
        // set, the spouse becomes the primary side (LClient) for the rest of the method. For
        // example, flags 0x41 swap the sides and flags 0x01 do not.
        if (((T1Spouse != null)) && ((((TMultiForm)(T1Spouse.TP128)).CombinationChanges(ACopyNo) & 64) != 0)) {
            LClient = T1Spouse;
            LClientMaximumCCA = SpouseMaximumCCA;
            LSpouse = T1Client;
            LSpouseMaximumCCA = ClientMaximumCCA;
        }
        else {
            LClient = T1Client;
            LClientMaximumCCA = ClientMaximumCCA;
            LSpouse = T1Spouse;
            LSpouseMaximumCCA = SpouseMaximumCCA;
        }
        // These groups come from LClient, the possibly swapped side, so the branch test on
        // LTP128.B[2] uses the primary side's form.
        TSingleGroup LTP128 = LClient.TP128[ACopyNo];
        TSingleGroup LTP128Client = LClient.TP128Client[ACopyNo];
        TExpandingGroup LTP128Owners = LClient.TP128Owners[ACopyNo];
        TSingleGroup LTP128CCASummary = LClient.TP128CCASummary[ACopyNo];
        TSingleGroup LTP128ClientSpouse;
        TExpandingGroup LTP128OwnersSpouse;
        TSingleGroup LTP128CCASummarySpouse;
        // Without a spouse the spouse-side groups stay null, and later steps receive null for them
        // instead of a group.
        if ((LSpouse != null)) {
            LTP128ClientSpouse = LSpouse.TP128Client[ACopyNo];
            LTP128OwnersSpouse = LSpouse.TP128Owners[ACopyNo];
            LTP128CCASummarySpouse = LSpouse.TP128CCASummary[ACopyNo];
        }
        else {
            LTP128ClientSpouse = null;
            LTP128OwnersSpouse = null;
            LTP128CCASummarySpouse = null;
        }
        // Both accumulators are passed by ref to every link call and then to the co-ownership
        // calculation, so each call sees the amounts added by the calls before it.
        decimal LMaximumCCAApplied = 0M;
        decimal LSpouseMaximumCCAApplied = 0M;
        if ((LSpouse != null)) {
            // The link runs twice with the roles reversed, so each side's T776 auto data is linked
            // against its own CCA table and the other side's table.
            CalcTP1Business_LinkTP1BusinessAutoCCA(LClient, LSpouse, LClient.T776[ACopyNo], LClient.TP128CCATable[ACopyNo], LSpouse.TP128CCATable[ACopyNo], ref LMaximumCCAApplied, ref LSpouseMaximumCCAApplied);
            CalcTP1Business_LinkTP1BusinessAutoCCA(LSpouse, LClient, LSpouse.T776[ACopyNo], LSpouse.TP128CCATable[ACopyNo], LClient.TP128CCATable[ACopyNo], ref LMaximumCCAApplied, ref LSpouseMaximumCCAApplied);
        }
        else {
            CalcTP1Business_LinkTP1BusinessAutoCCA(LClient, null, LClient.T776[ACopyNo], LClient.TP128CCATable[ACopyNo], null, ref LMaximumCCAApplied, ref LSpouseMaximumCCAApplied);
        }
        if ((LTP128.B[2] > 0)) {
            // Co-Ownership Rental
            CalcTP1Business_CalcRentalPart2_CoOwnershipNetIncome(T1Client, T1Spouse, LClient, ACopyNo, ref LClientMaximumCCA, ref LMaximumCCAApplied, ref LSpouseMaximumCCAApplied);
            T1TaxUtil.AssetListPrintCondition(LClient.TP128AssetListPrint[ACopyNo], LClient.TP128AssetList[ACopyNo]);
            if ((LSpouse != null)) {
                CalcTP1Business_CalcRentalPart2_CoOwnershipNetIncome(T1Client, T1Spouse, LSpouse, ACopyNo, ref LSpouseMaximumCCA, ref LMaximumCCAApplied, ref LSpouseMaximumCCAApplied);
                T1TaxUtil.AssetListPrintCondition(LSpouse.TP128AssetListPrint[ACopyNo], LSpouse.TP128AssetList[ACopyNo]);
            }
        }
        else {
            // Personal Rental
            decimal LCCAIncomeAllocation;
            // The allocation starts at the positive part of TP128Client[13] and grows by the size
            // of each negative field 29 on the CCA classes. For example, 5000 with classes at -300
            // and 200 gives 5300.
            LCCAIncomeAllocation = MathUtil.CFindPos(LTP128Client[13]);
            TExpandingGroup LT776CCAClass = LClient.T776CCAClass[ACopyNo];
            int lCount;
            for (lCount = 0; (lCount <= (LT776CCAClass.GroupCount - 1)); lCount++) {
                TSingleGroup LGroup = LT776CCAClass[lCount];
                if (LGroup.PeekR(29) < 0) {
                    LCCAIncomeAllocation = (LCCAIncomeAllocation - LGroup.PeekR(29));
                }
            }
            decimal LCCA;
            if ((LSpouse == null)) {
                // CalcTP1Business_TP1CCAPart2 returns the CCA amount and may change the allocation
                // through ref. The asset list, table fill and pruning that follow use the class
                // groups as that call leaves them.
                LCCA = CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, LClient.TP128CCASummary[ACopyNo], LClient.T776CCAClass[ACopyNo], LClient.TP128CCATable[ACopyNo], null, null, null, LTP128[4], LTP128[5], ref LCCAIncomeAllocation, 1);
                FinishAssetList(LClient, LClient.T776CCAAsset[ACopyNo], LClient.TP128AssetList[ACopyNo], LClient.T776CCAClass[ACopyNo], 37, true);
                // The CCA table is filled from the classes before RemoveUnlinkedGroupsAndFormsNew
                // prunes class groups against that table, so this order has to be kept.
                CalcTP1Business_AddCCAToTable(LClient.TP128CCATable[ACopyNo], LClient.T776CCAClass[ACopyNo], false);
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {
                                LClient.T776CCAClass[ACopyNo]}, new TMultiExpanding[] {
                                }, new TMultiForm[0], LClient.TP128CCATable[ACopyNo]);
            }
            else {
                // With a spouse, both sides' summaries, classes and tables go into one CCA
                // calculation. The asset list, table fill and pruning steps are then repeated for
                // each side.
                LCCA = CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, LClient.TP128CCASummary[ACopyNo], LClient.T776CCAClass[ACopyNo], LClient.TP128CCATable[ACopyNo], LSpouse.TP128CCASummary[ACopyNo], LSpouse.T776CCAClass[ACopyNo], LSpouse.TP128CCATable[ACopyNo], LTP128[4], LTP128[5], ref LCCAIncomeAllocation, 1);
                FinishAssetList(LClient, LClient.T776CCAAsset[ACopyNo], LClient.TP128AssetList[ACopyNo], LClient.T776CCAClass[ACopyNo], 37, true);
                FinishAssetList(LSpouse, LSpouse.T776CCAAsset[ACopyNo], LSpouse.TP128AssetList[ACopyNo], LSpouse.T776CCAClass[ACopyNo], 37, true);
                CalcTP1Business_AddCCAToTable(LClient.TP128CCATable[ACopyNo], LClient.T776CCAClass[ACopyNo], false);
                CalcTP1Business_AddCCAToTable(LSpouse.TP128CCATable[ACopyNo], LSpouse.T776CCAClass[ACopyNo], false);
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {
                                LClient.T776CCAClass[ACopyNo]}, new TMultiExpanding[] {
                                }, new TMultiForm[0], LClient.TP128CCATable[ACopyNo]);
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {
                                LSpouse.T776CCAClass[ACopyNo]}, new TMultiExpanding[] {
                                }, new TMultiForm[0], LSpouse.TP128CCATable[ACopyNo]);
            }
            // Recapture and terminal loss are summed from the primary side's classes only (slip
            // fields 35 and 36), even when a spouse is present.
            decimal LTotalRecapture = LClient.T776CCAClass[ACopyNo].SumSlips(35);
            decimal LTotalTerminalLoss = LClient.T776CCAClass[ACopyNo].SumSlips(36);
            // These steps build a chain: 14 is recapture, 15 is 13 plus 14, 16 is terminal loss,
            // 17 is 15 minus 16, and 18 copies 17. For example, 13=5000, recapture 800 and
            // terminal loss 300 give 15=5800 and 17=5500.
            StructUtil.Spouse2Values(LTP128Client, LTP128ClientSpouse, 14, LTotalRecapture);
            StructUtil.Spouse2Values(LTP128Client, LTP128ClientSpouse, 15, LTP128Client.Sum(13, 14));
            StructUtil.Spouse2Values(LTP128Client, LTP128ClientSpouse, 16, LTotalTerminalLoss);
            StructUtil.Spouse2Values(LTP128Client, LTP128ClientSpouse, 17, (LTP128Client[15] - LTP128Client[16]));
            StructUtil.Spouse2Values(LTP128Client, LTP128ClientSpouse, 18, LTP128Client[17]);
            if ((LSpouse != null)) {
                // With a spouse, field 9 of both CCA summaries gets the sum of the primary side's
                // CCA table, and the computed CCA goes to fields 19 and 29 of both client groups.
                StructUtil.AssignValues(new StructUtil.TValueRef[] {
                                StructUtil.ValueRef(LTP128CCASummary, 9), StructUtil.ValueRef(LTP128CCASummarySpouse, 9)}, T1TaxUtil.SumTP80CCA(LClient.TP128CCATable[ACopyNo], false));
                StructUtil.AssignValues(new StructUtil.TValueRef[] {
                                StructUtil.ValueRef(LTP128Client, 19), StructUtil.ValueRef(LTP128ClientSpouse, 29), StructUtil.ValueRef(LTP128ClientSpouse, 19), StructUtil.ValueRef(LTP128Client, 29)}, LCCA);
            }
            else {
                StructUtil.AssignValues(new StructUtil.TValueRef[] {
                                StructUtil.ValueRef(LTP128CCASummary, 9)}, T1TaxUtil.SumTP80CCA(LClient.TP128CCATable[ACopyNo], false));
                StructUtil.AssignValues(new StructUtil.TValueRef[] {
                                StructUtil.ValueRef(LTP128Client, 19), StructUtil.ValueRef(LTP128Client, 29)}, LCCA);
            }
            // Field 20 is the net after CCA, field 18 minus field 19; the owner shares below are
            // taken from it.
            StructUtil.Spouse2Values(LTP128Client, LTP128ClientSpouse, 20, (LTP128Client[18] - LTP128Client[19]));
            // Only two groups, since Max allowed is two owners
            for (lCount = (LTP128Owners.GroupCount - 1); (lCount >= 2); lCount--) {
                TSingleGroup LOwner = LTP128Owners[lCount];
                TSingleGroup LOwnerSpouse;
                // The spouse's owner row at the same index is passed only when the spouse has an
                // owners table.
                if ((LTP128OwnersSpouse != null)) {
                    LOwnerSpouse = LTP128OwnersSpouse[lCount];
                }
                else {
                    LOwnerSpouse = null;
                }
                StructUtil.Spouse2Values(LOwner, LOwnerSpouse, 1, MathUtil.CDollar(((LTP128Client[20] * LOwner[0]) 
                                / 100)));
            }
            // The per-side personal TP128 calculation runs after the owner shares and field 20 are
            // set, and the asset list print condition is refreshed for each side.
            CalcTP1Business_CalcRentalPart2_PersonalTP128(LClient, LTP128Client, LTP128Owners, LClient.T776Client[ACopyNo], ACopyNo);
            T1TaxUtil.AssetListPrintCondition(LClient.TP128AssetListPrint[ACopyNo], LClient.TP128AssetList[ACopyNo]);
            if ((LSpouse != null)) {
                CalcTP1Business_CalcRentalPart2_PersonalTP128(LSpouse, LTP128ClientSpouse, LTP128OwnersSpouse, LSpouse.T776Client[ACopyNo], ACopyNo);
                T1TaxUtil.AssetListPrintCondition(LSpouse.TP128AssetListPrint[ACopyNo], LSpouse.TP128AssetList[ACopyNo]);
            }
        }
    }
    
    /// <summary>
    /// Each TP1086 copy is filled from the TP128 copy with the same number, so TP128 needs at least
    /// as many copies as TP1086.
    /// </summary>
    public static void CalcTP1Business_CalcTP1086(T12012Client T1Client) {
        {
            TSingleGroup LT1086;
            TSingleGroup LTP128;
            TSingleGroup LTP128Client;
            TExpandingGroup LTP128Owners;
            TExpandingGroup LTP1086Recipients;
            int lCount;
            for (lCount = 0; (lCount <= (T1Client.TP1086.CopyCount - 1)); lCount++) {
                LT1086 = T1Client.TP1086[lCount];
                LTP1086Recipients = T1Client.TP1086RecipientTable[lCount];
                LTP128 = T1Client.TP128[lCount];
                LTP128Client = T1Client.TP128Client[lCount];
                LTP128Owners = T1Client.TP128Owners[lCount];
                // The first two strings come from T1Info strings 3 and 4, and field 0 is the tax
                // year constant.
                LT1086.S[0] = T1Client.T1Info.S[3];
                LT1086.S[1] = T1Client.T1Info.S[4];
                LT1086[0] = TaxConstants.TaxYear;
                LT1086[3] = LTP128[4];
                LT1086[4] = LTP128[5];
                // The type in B[0] is 1 when owner row 0 holds exactly 100 percent. It is 3 when
                // all percentages sum to 100 and fewer than five later rows are positive.
                // Otherwise it is 2. For example, 50/30/20 gives 3, and 50/30 (sum 80) gives 2.
                if ((((TSingleGroup)(LTP128Owners[0])).R[0] == 100)) {
                    // Single owner
                    LT1086.B[0] = ((Byte)(1));
                    LT1086.S[2] = LTP128Client.S[2];
                    // Clear unused fields
                    LT1086.ClearStrings(new int[] {
                                    3, 11});
                }
                else {
                    int LOwnerCount = 0;
                    int lCount_2;
                    // Counting starts at row 1, so the client's own row 0 is not counted among the
                    // other owners.
                    for (lCount_2 = 1; (lCount_2 < LTP128Owners.GroupCount); lCount_2++) {
                        if ((((TSingleGroup)(LTP128Owners[lCount_2])).R[0] > 0)) {
                            LOwnerCount++;
                        }
                    }
                    // Each type keeps exactly one of strings 2, 3 and 11 and clears the other two:
                    // type 1 keeps 2, type 3 keeps 3 and type 2 keeps 11.
                    if (((LTP128Owners.SumSlips(0) == 100) 
                                    && (LOwnerCount < 5))) {
                        LT1086.B[0] = ((Byte)(3));
                        ///  personal owners
                        // Clear unused fields
                        LT1086.ClearStrings(new int[] {
                                        2, 11});
                        LT1086.S[3] = LTP128Client.S[2];
                    }
                    else {
                        LT1086.B[0] = ((Byte)(2));
                        ///  co-ownership or more than 4 owners
                        // Clear unused fields
                        LT1086.ClearStrings(new int[] {
                                        2, 3});
                        // Copy NR4 or T2098 number
                        LT1086.S[11] = LTP128.S[9];
                    }
                }
                // Personal information
                LT1086.S[7] = LTP128.S[3];
                LT1086.S[4] = LTP128.S[4];
                // String 5 joins TP128 string 5, a space and trimmed string 6; when string 6 is
                // blank the result ends with a space.
                LT1086.S[5] = (LTP128.S[5] + (" " + LTP128.S[6].Trim()));
                LT1086.S[6] = LTP128.S[7];
                // Totals
                LT1086[1] = LTP1086Recipients.SumSlips(0);
                LT1086[2] = T1Client.T1Info[7];
                LT1086.S[10] = T1Client.T1Info.S[11];
            }
        }
    }
    
    /// <summary>
    /// The method counts TP128 copies only when TP1Calc.B[2] exceeds 1; otherwise it returns 0. A
    /// copy counts when field 8 or client field 23 is non-zero and owner row 0 holds a positive
    /// percent. The GroupCount check comes before row 0 is read.
    /// </summary>
    public static int CalcTP1Business_CalculateUsedFormCount(T12012Client T1Client) {
        int LUsedCount = 0;
        int lCount;
            for (lCount = 0; (lCount <= (T1Client.TP128.CopyCount - 1)); lCount++) {
            TExpandingGroup LOwners = T1Client.TP128Owners[lCount];
            TSingleGroup LRental = T1Client.TP128[lCount];
            TSingleGroup LClient2 = T1Client.TP128Client[lCount];
            if ((T1Client.TP1Calc.B[2] > 1)) {
                if (((LRental[8] != 0) || (LClient2[23] != 0))) {
                    if (((LOwners.GroupCount > 0) 
                                && (((TSingleGroup)(LOwners[0])).R[0] > 0))) {
                        LUsedCount++;
                    }
                }
            }
        }
        return LUsedCount;
    }
    
    public static void CalcTP1Business_CalcRentalSummary(T12012Client T1Client, T12012Client T1Spouse) {
        {
            TSingleGroup LTP128;
            TSingleGroup LTP128Client;
            TExpandingGroup LTP128Owners;
            TSingleGroup LRental;
            int lCount;
            // Stale links are dropped from the personal list when the linked TP128 copy is no
            // longer type 1 or the client's share is zero.
            for (lCount = 0; (lCount <= (T1Client.TP1RentalAddress.GroupCount - 1)); lCount++) {
                LRental = T1Client.TP1RentalAddress[lCount];
                LTP128 = LRental.FindLinkSingle(T1Client.TP128);
                if ((LTP128 != null)) {
                    if (((LTP128.B[2] != 1) 
                                || (((TSingleGroup)(T1Client.TP128Owners[((int)(LTP128.CopyNo))][0])).R[0] == 0))) {
                        LRental.RemoveLink(LTP128);
                    }
                }
            }
            // In the partner list a link is dropped when the TP128 copy's B[2] is not 0 or the
            // client's share is zero.
            for (lCount = 0; (lCount <= (T1Client.TP1PartnerRentaladdress.GroupCount - 1)); lCount++) {
                LRental = T1Client.TP1PartnerRentaladdress[lCount];
                LTP128 = LRental.FindLinkSingle(T1Client.TP128);
                if ((LTP128 != null)) {
                    if (((LTP128.B[2] != 0) 
                                || (((TSingleGroup)(T1Client.TP128Owners[((int)(LTP128.CopyNo))][0])).R[0] == 0))) {
                        LRental.RemoveLink(LTP128);
                    }
                }
            }
            // This loop reads owner row 0 with no GroupCount check, so every TP128 copy must have
            // one.
            for (lCount = 0; (lCount <= (T1Client.TP128.CopyCount - 1)); lCount++) {
                LTP128 = T1Client.TP128[lCount];
                LTP128Client = T1Client.TP128Client[lCount];
                if ((((TSingleGroup)(T1Client.TP128Owners[lCount][0])).R[0] > 0)) {
                    // Type 1 copies go to the personal list with client field 17 as the amount;
                    // all other copies go to the partner list with client field 23.
                    if ((LTP128.B[2] == 1)) {
                        LRental = T1TaxUtil.CreateLink(LTP128, T1Client.TP1RentalAddress);
                        String LName = (LTP128.S[3] + (" " + LTP128.S[4].Trim()));
                        // When the joined name is blank, the row name is the resource format
                        // filled with the 1-based copy number, so copy index 0 gets 1.
                        if ((LName.Trim() == String.Empty)) {
                            LRental.S[0] = String.Format(T1Client.ResourceStrings[T12012Main.mstRental], (lCount + 1));
                        }
                        else {
                            LRental.S[0] = LName;
                        }
                        LRental[0] = LTP128[8];
                        LRental[1] = LTP128Client[17];
                    }
                    else {
                        LRental = T1TaxUtil.CreateLink(LTP128, T1Client.TP1PartnerRentaladdress);
                        String LName = (LTP128.S[3] + (" " + LTP128.S[4].Trim()));
                        if ((LName.Trim() == String.Empty)) {
                            LRental.S[0] = String.Format(T1Client.ResourceStrings[T12012Main.mstRental], (lCount + 1));
                        }
                        else {
                            LRental.S[0] = LName;
                        }
                        LRental[0] = LTP128[8];
                        LRental[1] = LTP128Client[23];
                    }
                }
            }
            TSingleGroup LRL15;
            decimal LClientCategory8Net;
            decimal LClientCategory9Net;
            decimal LClientCategory8Value = 0M;
            decimal LClientCategory9Value = 0M;
            decimal LSpouseCategory8Value = 0M;
            decimal LSpouseCategory9Value = 0M;
            // For each RL15 slip, category 8 net (R[47]) and category 9 net (R[46]) are passed to
            // GetT5013Values twice, first with slip field 0 and then with field 2, and the result
            // updates the client and spouse value pairs.
            for (lCount = 0; (lCount <= (T1Client.RL15Table.GroupCount - 1)); lCount++) {
                LRL15 = T1Client.RL15Table[lCount];
                LClientCategory8Net = LRL15.R[47];
                LClientCategory9Net = LRL15.R[46];
                GetT5013Values(LRL15[0], LClientCategory8Net, LClientCategory9Net, ref LClientCategory8Value, ref LClientCategory9Value);
                GetT5013Values(LRL15[2], LClientCategory8Net, LClientCategory9Net, ref LSpouseCategory8Value, ref LSpouseCategory9Value);
                // A partner row for the client is made when the spouse category 8 value is
                // non-zero, or when slip type B[1] is 7 and the client category 8 value is
                // positive. Otherwise any existing link from this slip is removed.
                if (((LSpouseCategory8Value != 0) 
                            || ((LRL15.B[1] == 7) 
                            && (LClientCategory8Value > 0)))) {
                    LRental = T1TaxUtil.CreateLink(LRL15, T1Client.TP1PartnerRentaladdress);
                    LRental.S[0] = LRL15.S[0];
                    LRental[0] = LRL15[13];
                    // For type 7 the row amount is the client and spouse category 8 values added
                    // together; for other types it is the spouse value alone.
                    if ((LRL15.B[1] == 7)) {
                        LRental[1] = (LClientCategory8Value + LSpouseCategory8Value);
                    }
                    else {
                        LRental[1] = LSpouseCategory8Value;
                    }
                }
                else {
                    LRental = LRL15.FindLinkSingle(T1Client.TP1PartnerRentaladdress);
                    if ((LRental != null)) {
                        LRental.RemoveLink(LRL15);
                    }
                }
                // For the spouse
                if ((T1Spouse != null)) {
                    // The spouse side does the same with the category 9 values and the spouse's
                    // partner list, and runs only when a spouse is passed in.
                    if (((LSpouseCategory9Value != 0) 
                                || ((LRL15.B[1] == 7) 
                                && (LClientCategory9Value > 0)))) {
                        LRental = T1TaxUtil.CreateLink(LRL15, T1Spouse.TP1PartnerRentaladdress);
                        LRental.S[0] = LRL15.S[0];
                        LRental[0] = LRL15[13];
                        if ((LRL15.B[1] == 7)) {
                            LRental[1] = (LClientCategory9Value + LSpouseCategory9Value);
                        }
                        else {
                            LRental[1] = LSpouseCategory9Value;
                        }
                    }
                    else {
                        LRental = LRL15.FindLinkSingle(T1Spouse.TP1PartnerRentaladdress);
                        if ((LRental != null)) {
                            LRental.RemoveLink(LRL15);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Personal rows are pruned against TP128 only. Partner rows are also pruned against the RL15
    /// tables, including the spouse's when one is passed in.
    /// </summary>
    public static void CalcRentalSummaryPart2(T12012Client T1Client, T12012Client T1Spouse) {
        TExpandingGroup[] LGroups1 = new TExpandingGroup[] {};
        TMultiExpanding[] LGroups2 = new TMultiExpanding[] {};
        TMultiForm[] LForms = new TMultiForm[] {T1Client.TP128};
        T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(LGroups1, LGroups2, LForms, T1Client.TP1RentalAddress);
        if ((T1Spouse != null)) {
            LGroups1 = new TExpandingGroup[] {T1Client.RL15Table, T1Spouse.RL15Table};
            LGroups2 = new TMultiExpanding[] {};
            LForms = new TMultiForm[] {T1Client.TP128};
            T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(LGroups1, LGroups2, LForms, T1Client.TP1PartnerRentaladdress);
        }
        else {
            LGroups1 = new TExpandingGroup[] {T1Client.RL15Table};
            LGroups2 = new TMultiExpanding[] {};
            LForms = new TMultiForm[] {T1Client.TP128};
            T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(LGroups1, LGroups2, LForms, T1Client.TP1PartnerRentaladdress);
        }
        // Rental income = personal rentals (TP1RentalAddress) + partnership and co-ownership rentals (TP1PartnerRentaladdress)
        T1Client.TP1Rental[0] = T1Client.TP1RentalAddress.SumSlips(1);
        T1Client.TP1Rental[1] = T1Client.TP1PartnerRentaladdress.SumSlips(1);
        T1Client.TP1Rental[2] = T1Client.TP1Rental.Sum(0, 1);
        // Income reported = sum of TP128 amounts for personal rentals owned by the client
        decimal LTP1126Reported = 0M;
        int lCount = (T1Client.TP128.CopyCount - 1);
        // Only type 1 copies with a positive client percent add their client field 19 to the
        // reported total; the loop direction does not change the sum.
        for (; (lCount >= 0); lCount--) {
            TSingleGroup LTP128 = T1Client.TP128[lCount];
            TSingleGroup LTP128Client = T1Client.TP128Client[lCount];
            TExpandingGroup LTP128Owners = T1Client.TP128Owners[lCount];
            if (((LTP128.B[2] == 1) 
                        && ((LTP128Owners.GroupCount > 0) 
                        && (((TSingleGroup)(LTP128Owners[0])).R[0] > 0)))) {
                LTP1126Reported = (LTP1126Reported + LTP128Client[19]);
            }
        }
        // The reported amount is capped by the total when the total is positive, and floored at it
        // otherwise. For example, a total of 8000 with 10000 reported gives 8000 and a field 4 of
        // 0. A total of -2000 with 500 reported gives 500 and a field 4 of -2500.
        if ((T1Client.TP1Rental[2] > 0)) {
            T1Client.TP1Rental[3] = MathUtil.CFindMin(LTP1126Reported, T1Client.TP1Rental[2]);
        }
        else {
            T1Client.TP1Rental[3] = MathUtil.CFindMax(LTP1126Reported, T1Client.TP1Rental[2]);
        }
        T1Client.TP1Rental[4] = (T1Client.TP1Rental[2] - T1Client.TP1Rental[3]);
        // Summary totals go on the first owned form only; the others are cleared
        lCount = 0;
        int LLastCopy = (T1Client.TP128.CopyCount - 1);
        for (; (lCount <= LLastCopy); lCount++) {
            TExpandingGroup LTP128Owners = T1Client.TP128Owners[lCount];
            if (((LTP128Owners.GroupCount > 0) 
                        && (((TSingleGroup)(LTP128Owners[0])).R[0] > 0))) {
                TSingleGroup LTP128Client = T1Client.TP128Client[lCount];
                // The used-form count is recomputed from all copies each time the totals are
                // written.
                LTP128Client[31] = ((Decimal)(CalcTP1Business_CalculateUsedFormCount(T1Client)));
                LTP128Client[24] = T1Client.TP1Rental[0];
                LTP128Client[25] = T1Client.TP1Rental[1];
                LTP128Client[26] = T1Client.TP1Rental[2];
                LTP128Client[27] = T1Client.TP1Rental[3];
                LTP128Client[28] = T1Client.TP1Rental[4];
                // The loop counter is moved past the filled copy by hand because break skips the
                // loop's own increment. If no copy is owned, the counter ends past the last copy
                // and the clearing loop does nothing.
                lCount = (lCount + 1);
                break;
            }
        }
        // Every later copy has the summary fields cleared, so only one copy carries the totals.
        for (; (lCount <= LLastCopy); lCount++) {
            TSingleGroup LTP128Client = T1Client.TP128Client[lCount];
            LTP128Client.ClearReals(new int[] {
                            24, 25, 26, 27, 28, 31});
        }
    }
    
    /// <summary>
    /// General method for calculating the TP1 Fishing T1/S1 input data that is categorized Personal
    /// </summary>
    /// <param name="Changed">Spouse that is to have it's T1 form fields modified.</param>
    /// <param name="ATP1Fishing">refers to TP1S14.R</param>
    /// <param name="ATP1FishingClient">refers to TP1S14Client_#.R</param>
    /// <param name="RL15Slip">Should be non-nil if T1/S1 Fishing business was created from T5013 form</param>
    /// <param name="ATP1FishingOwners">refers to TP1S14_#.B[51].R[1]</param>
    /// <param name="CopyNo">Copy No</param>
    /// <param name="AOverrideOwnership">Should be false if T1/S1 Fishing business was created from T5013 form</param>
    /// <param name="ChangedPercentField">Index of the percent field that has been modified (T1/S1 S77 or T5013 R47)</param>
    /// <param name="UnChangedPercentField">Index of the other percent field (T1/S1 S78 or T5013 R46)</param>
    public static void CalcTP1Business_CalcTP1Fishing_PersonalTP1Fishing(T12012Client Changed, TSingleGroup ATP1Fishing, TSingleGroup ATP1FishingClient, TSingleGroup RL15Slip, TExpandingGroup ATP1FishingOwners, int CopyNo, bool AOverrideOwnership, int ChangedPercentField, int UnChangedPercentField) {
        // The T2121 copy with the same number supplies the general inputs and the home-expense
        // amounts.
        TSingleGroup L2121 = Changed.T2121[CopyNo];
        TSingleGroup L2121Client = Changed.T2121Client[CopyNo];
        // General Inputs
        ATP1FishingClient.S[1] = L2121Client.S[1];
        ATP1FishingClient.S[2] = L2121Client.S[2];
        ATP1Fishing[80] = L2121[80];
        ATP1Fishing[81] = L2121[81];
        ATP1Fishing[82] = L2121[82];
        // 
        // self employment 
        // 
        decimal LClientNetFarmIncome = 0M;
        // When B[6] is 0 the client's share is computed here; otherwise it comes from the RL15
        // slip.
        if ((ATP1Fishing.B[6] == 0)) {
            // Manually added T1/S1 fishing business
            if (AOverrideOwnership) {
                // Client's owner percentage was changed
                LClientNetFarmIncome = MathUtil.CDollar(((ATP1Fishing[43] * ((TSingleGroup)(ATP1FishingOwners[0])).R[0]) 
                                / 100));
            }
            else {
                // Client's share is what remains after the other owners' shares
                LClientNetFarmIncome = ATP1Fishing[43];
                // Calculate base on Values in the ATP1FishingOwners (idx=0:client,1:spouse etc) table
                int lOwner = (ATP1FishingOwners.GroupCount - 1);
                // The amounts of rows 1 and up are subtracted from field 43, so the client gets
                // the remainder. For example, 40000 minus 15000 gives 25000.
                for (; (lOwner >= 1); lOwner--) {
                    LClientNetFarmIncome = (LClientNetFarmIncome - ((TSingleGroup)(ATP1FishingOwners[lOwner])).R[1]);
                }
            }
            ((TSingleGroup)(ATP1FishingOwners[0])).R[1] = LClientNetFarmIncome;
        }
        else {
            // From T5013 slip. If present, T5013 slips are already adjusted for
            // percentage ownership for spouse.
            if ((RL15Slip != null)) {
                decimal LSpouseValue = 0M;
                // The spouse value returned here is not used, and only the client's share is
                // stored in owner row 0.
                GetT5013Values(RL15Slip[0], RL15Slip.R[ChangedPercentField], RL15Slip.R[UnChangedPercentField], ref LClientNetFarmIncome, ref LSpouseValue);
                ((TSingleGroup)(ATP1FishingOwners[0])).R[1] = LClientNetFarmIncome;
            }
            else {
                ((TSingleGroup)(ATP1FishingOwners[0])).R[1] = 0M;
            }
        }
        // 
        // Auto Expenses
        // 
        TExpandingGroup LTP1FishingAuto = Changed.TP1FishingAuto[CopyNo];
        decimal LAutoTotal = 0M;
        int lCount;
        // Only auto rows with B[0] equal to 0 add their field 21 to the total in field 20.
        for (lCount = 0; (lCount <= (LTP1FishingAuto.GroupCount - 1)); lCount++) {
            if ((((TSingleGroup)(LTP1FishingAuto[lCount])).B[0] == 0)) {
                // Claim Personal
                LAutoTotal = (LAutoTotal + ((TSingleGroup)(LTP1FishingAuto[lCount])).R[21]);
            }
        }
        ATP1FishingClient[20] = LAutoTotal;
        // 
        // CEC 
        // 
        ATP1FishingClient.R[49] = Changed.TP1FishingCECClient[CopyNo].R[27];
        ATP1FishingClient[47] = L2121Client[72];
        ATP1FishingClient[48] = L2121Client[82];
        // 
        // Office-in-Home/Business Use of Home
        // 
        T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherAmountsDeductible[CopyNo], Changed.TP1FishingOtherAmountsDeductible[CopyNo], new int[] {
                        0}, new int[] {
                        0}, new int[0]);
        // Field 21 is fields 20, 48 and 49 plus the linked other-amounts total minus field 47. For
        // example, 900+200+300+100-50 gives 1450, which is copied to field 12.
        ATP1FishingClient[21] = ((ATP1FishingClient.NCSum(new int[] {
                        20, 48, 49}) 
                    + (Changed.TP1FishingOtherAmountsDeductible[CopyNo].SumSlips(0) - ATP1FishingClient[47])));
        ATP1FishingClient[12] = ATP1FishingClient[21];
        // 
        // Tax Calculation
        // 
        ATP1FishingClient[92] = L2121Client[92];
        // Field 93 is the client's share plus field 92, and field 13 is that amount minus field
        // 12.
        ATP1FishingClient[93] = (((TSingleGroup)(ATP1FishingOwners[0])).R[1] 
                    + ATP1FishingClient[92]);
        ATP1FishingClient[13] = (ATP1FishingClient[93] - ATP1FishingClient[12]);
        ATP1FishingClient[25] = L2121Client[25];
        ATP1FishingClient[26] = L2121Client[26];
        ATP1FishingClient[27] = L2121Client[27];
        ATP1FishingClient[28] = L2121Client[28];
        ATP1FishingClient[33] = L2121Client[29];
        ATP1FishingClient[34] = L2121Client[30];
        ATP1FishingClient[35] = L2121Client[31];
        ATP1FishingClient[36] = L2121Client[32];
        // Fields 27 and 28 are reduced by the ratio of field 25 to field 26. For example, 2000
        // with 150/600 gives 1500 in field 29 and 500 in field 30.
        ATP1FishingClient[29] = MathUtil.CDollar((ATP1FishingClient.Sum(27, 28) * (1M - MathUtil.CSafeDivide(ATP1FishingClient[25], ATP1FishingClient[26]))));
        ATP1FishingClient[30] = MathUtil.CFindPos((ATP1FishingClient.Sum(27, 28) - ATP1FishingClient[29]));
        T1TaxUtil.LinkAndCopyTables(Changed.T2121OtherHomeExpenses[CopyNo], Changed.TP1FishingOtherHomeDeductible[CopyNo], new int[] {
                        0}, new int[] {
                        0}, new int[0]);
        // Fields 33 to 36 plus the linked other-home total are reduced by the same ratio, and half
        // of the remainder goes to field 40. For example, 1200 at a ratio of 0.25 gives 900, then
        // 300, then 150.
        ATP1FishingClient[37] = (ATP1FishingClient.Sum(33, 36) 
                    + Changed.TP1FishingOtherHomeDeductible[CopyNo].SumSlips(0));
        ATP1FishingClient[38] = MathUtil.CDollar((ATP1FishingClient[37] * (1 - MathUtil.CSafeDivide(ATP1FishingClient[25], ATP1FishingClient[26]))));
        ATP1FishingClient[39] = (ATP1FishingClient[37] - ATP1FishingClient[38]);
        ATP1FishingClient[40] = MathUtil.CDollar((ATP1FishingClient[39] * 0.5M));
        ATP1FishingClient[41] = ATP1FishingClient.NCSum(new int[] {
                        30, 40});
        ATP1FishingClient[43] = ATP1FishingClient.NCSum(new int[] {
                        41, 42});
        // The home deduction is capped by the positive part of the net in field 13, and field 45
        // keeps the excess. For example, 650 against a net of 400 gives 400 allowed, 250 excess
        // and field 16 of 0. A net of -100 gives 0 allowed and field 16 of -100.
        ATP1FishingClient[44] = MathUtil.CFindPos(ATP1FishingClient[13]);
        ATP1FishingClient[45] = MathUtil.CFindPos((ATP1FishingClient[43] - ATP1FishingClient[44]));
        ATP1FishingClient[46] = MathUtil.CFindMin(ATP1FishingClient[43], ATP1FishingClient[44]);
        ATP1FishingClient[14] = ATP1FishingClient[46];
        ATP1FishingClient[16] = (ATP1FishingClient[13] - ATP1FishingClient[14]);
    }
    #endregion //Public

    #endregion //methods
    }
}
