/*
 * Fills one copy of the TP1 farming statement, using the Changed return as the client and the
 * UnChanged return, when given, as the spouse. Byte 6 of the farming group picks the path. When it
 * is 1, the income total comes from a linked RL15 slip. When it is 0, amounts are built from the
 * T2042 groups: other income, automobile CCA, CEC, CCA classes and automobile expenses. Results go
 * through StructUtil.Spouse2Values with both spouses' farming groups, and later fields read
 * earlier ones, so the order of steps matters.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using static Intuit.Tax.ProfileSupport.Util.StrUtil;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IClientT1013Batch, IGPClientTaxConstants, IGPClientTP1XMLBuilder, IGPClient2, IGPClient4, IOnlineChanges
    {
        /// <summary>
        /// ACopyNo selects the same copy in every table of both returns. T1Client and T1Spouse are
        /// only passed on to the CCA step.
        /// </summary>
        public static void CalcTP1Business_CalcTP1Farming(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client UnChanged, int ACopyNo)
        {
            TSingleGroup farming = Changed.TP1Farming[ACopyNo];
            TSingleGroup ccaSummary = Changed.TP1FarmingCCASummary[ACopyNo];
            TSingleGroup farmingClient = Changed.TP1FarmingClient[ACopyNo];
            TExpandingGroup owners = Changed.TP1FarmingOwners[ACopyNo];
            TExpandingGroup autoTable = Changed.TP1FarmingAuto[ACopyNo];
            TSingleGroup inventory = Changed.TP1FarmingINV[ACopyNo];
            TExpandingGroup recipients = Changed.TP1Farm1086RecipientTable[ACopyNo];
            TSingleGroup t2042 = Changed.T2042[ACopyNo];
            TSingleGroup t2042Inventory = Changed.T2042INV[ACopyNo];
            TSingleGroup farmingSpouse;
            TSingleGroup farmingClientSpouse;
            TSingleGroup ccaSummarySpouse;
            TSingleGroup inventorySpouse;
            TExpandingGroup ownersSpouse;
            TExpandingGroup recipientsSpouse;
            int index;
            decimal terminalLoss = 0m;
            // With no spouse return, every spouse group stays null, and the helpers below receive
            // null for the spouse side.
            if (UnChanged != null)
            {
                farmingSpouse = UnChanged.TP1Farming[ACopyNo];
                farmingClientSpouse = UnChanged.TP1FarmingClient[ACopyNo];
                ccaSummarySpouse = UnChanged.TP1FarmingCCASummary[ACopyNo];
                ownersSpouse = UnChanged.TP1FarmingOwners[ACopyNo];
                recipientsSpouse = UnChanged.TP1Farm1086RecipientTable[ACopyNo];
                inventorySpouse = UnChanged.TP1FarmingINV[ACopyNo];
            }
            else
            {
                farmingSpouse = null;
                farmingClientSpouse = null;
                ccaSummarySpouse = null;
                ownersSpouse = null;
                recipientsSpouse = null;
                inventorySpouse = null;
            }
            int rl15Index1 = 47;
            int rl15Index2 = 46;
            TSingleGroup rl15;
            // Byte 6 equal to 1 means the figures should come from an RL15 slip linked to this
            // farming copy.
            if (farming.B[6] == 1)
            {
                rl15 = farming.FindLinkSingle(Changed.RL15Table);
                if (rl15 == null)
                {
                    // If UnChanged is null, farmingSpouse is null and the ?. stops the call before
                    // UnChanged.RL15Table is read, so rl15 stays null.
                    rl15 = farmingSpouse?.FindLinkSingle(UnChanged.RL15Table);
                    rl15Index1 = 46;
                    rl15Index2 = 47;
                }
                if (rl15 == null)
                {
                    // No slip was found on either return, so byte 6 is set to 2 on both farming
                    // groups. That leaves both the RL15 path and the full T2042 path below, and
                    // field 43 becomes 0.
                    StructUtil.Spouse2Bytes(farming, farmingSpouse, 6, (byte)2);
                }
            }
            else
            {
                rl15 = null;
            }
            // Runs before the amount fields are filled, whichever value byte 6 holds.
            CalcTP1Business_CalcTP1Farming_TransferTP1FarmingInfo(farming, farmingSpouse, t2042, rl15, ACopyNo);
            if (farming.B[6] == 0)
            {
                // Other income rows are copied from T2042 into the farming table, and then into
                // the spouse's table, so the slip sum used for field 42 sees current rows.
                T1TaxUtil.LinkAndCopyTables(Changed.T2042OtherIncome[ACopyNo], Changed.TP1FarmingOtherIncome[ACopyNo], new int[1], new int[1], new int[0]);
                if (UnChanged != null)
                {
                    StructUtil.Copy2ExpandingGroups(Changed.TP1FarmingOtherIncome[ACopyNo], UnChanged.TP1FarmingOtherIncome[ACopyNo], new int[1], new int[1], new int[0]);
                }
                // Share of a year between T2042 fields 1 and 2, counting both ends. A difference
                // of 182 gives 183/365 ≈ 0.501. The result is passed through EFindMinMax with
                // bounds 0 and 1.
                double yearFraction = MathUtil.EFindMinMax((double)((t2042[2] - t2042[1] + decimal.One) / 365m), 0.0, 1.0);
                decimal autoTerminalLoss = 0m;
                decimal autoRecapture = 0m;
                if (UnChanged != null)
                {
                    // Called twice with the roles swapped, so each spouse's automobile CCA is
                    // linked against the other's. Both calls add into the same autoTerminalLoss
                    // and autoRecapture totals.
                    CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, UnChanged, t2042, Changed.TP1FarmingCCATable[ACopyNo], UnChanged.TP1FarmingCCATable[ACopyNo], ref autoTerminalLoss, ref autoRecapture);
                    CalcTP1Business_LinkTP1BusinessAutoCCA(UnChanged, Changed, UnChanged.T2042[ACopyNo], UnChanged.TP1FarmingCCATable[ACopyNo], Changed.TP1FarmingCCATable[ACopyNo], ref autoTerminalLoss, ref autoRecapture);
                }
                else
                {
                    CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, null, t2042, Changed.TP1FarmingCCATable[ACopyNo], null, ref autoTerminalLoss, ref autoRecapture);
                }
                decimal cecAmount = 0m;
                // The spouse's owner row is read only when UnChanged exists. Otherwise 0 is passed
                // as the spouse's share.
                CalcTP1Business_CalcCEC(
                    Changed.TP1FarmingCEC[ACopyNo], 
                    Changed.TP1FarmingCECClient[ACopyNo], 
                    (UnChanged == null) ? null : UnChanged.TP1FarmingCEC[ACopyNo], 
                    (UnChanged == null) ? null : UnChanged.TP1FarmingCECClient[ACopyNo], 
                    Changed.T2042CEC[ACopyNo], 
                    Changed.T2042CECClient[ACopyNo], 
                    (UnChanged == null) ? null : UnChanged.T2042CEC[ACopyNo], 
                    (UnChanged == null) ? null : UnChanged.T2042CECClient[ACopyNo], 
                    ((TSingleGroup)owners[0]).R[0], 
                    (UnChanged == null) ? 0m : ((TSingleGroup)ownersSpouse[0]).R[0], 
                    farming[1], 
                    t2042.B[0] == 1, 
                    yearFraction, 
                    ref cecAmount, 
                    true);
                // Must run before the T2042CCAClass slip sums below are read.
                CalcTP1Business_CalcTP1Farming_DoTP1FarmingCCA(T1Client, T1Spouse, Changed, UnChanged, farming, farmingSpouse, owners, ownersSpouse, ccaSummary, ccaSummarySpouse, yearFraction, ACopyNo);
                decimal ccaRecapture = Changed.T2042CCAClass[ACopyNo].SumSlips(35);
                decimal ccaTerminalLoss = Changed.T2042CCAClass[ACopyNo].SumSlips(36);
                // Kept for field 122, which is written only at the end of the second T2042 block.
                terminalLoss = ccaTerminalLoss + autoTerminalLoss;
                // Field 85 combines three recaptured or included amounts: class recapture, the CEC
                // result and automobile recapture.
                StructUtil.Spouse2Values(farming, farmingSpouse, 85, ccaRecapture + cecAmount + autoRecapture);
                StructUtil.Spouse2Values(farming, farmingSpouse, 42, farming[85] + Changed.TP1FarmingOtherIncome[ACopyNo].SumSlips(0));
                // Field 43 is written after field 42 because its second range ends at 42 and so
                // includes the value just set.
                StructUtil.Spouse2Values(farming, farmingSpouse, 43, farming.Sum(10, 18) + farming.Sum(20, 42));
            }
            else if (rl15 != null)
            {
                // On the slip path the total is taken directly from RL15 field 13.
                StructUtil.Spouse2Values(farming, farmingSpouse, 43, rl15[13]);
            }
            else
            {
                StructUtil.Spouse2Values(farming, farmingSpouse, 43, 0m);
            }
            if (farming.B[6] == 0)
            {
                // The ranges skip fields 53 and 59, which are set separately below.
                for (index = 45; index <= 52; index++)
                {
                    StructUtil.Spouse2Values(farming, farmingSpouse, index, t2042[index]);
                }
                for (index = 54; index <= 58; index++)
                {
                    StructUtil.Spouse2Values(farming, farmingSpouse, index, t2042[index]);
                }
                for (index = 60; index <= 69; index++)
                {
                    StructUtil.Spouse2Values(farming, farmingSpouse, index, t2042[index]);
                }
                // Each spouse's automobile table is recalculated before its rows are read for the
                // expense total.
                CalcTP1Business_CalcBusinessAuto(Changed, t2042, autoTable, true);
                if (UnChanged != null)
                {
                    CalcTP1Business_CalcBusinessAuto(UnChanged, UnChanged.T2042[ACopyNo], UnChanged.TP1FarmingAuto[ACopyNo], true);
                }
                // Adds column 21 of every automobile row whose first byte is 1, across both
                // spouses' tables. Field 53 therefore holds the combined total.
                decimal autoExpense = 0m;
                for (index = 0; index < autoTable.GroupCount; index++)
                {
                    if (((TSingleGroup)autoTable[index]).B[0] == 1)
                    {
                        autoExpense += ((TSingleGroup)autoTable[index]).R[21];
                    }
                }
                if (UnChanged != null)
                {
                    for (index = 0; index < UnChanged.TP1FarmingAuto[ACopyNo].GroupCount; index++)
                    {
                        if (((TSingleGroup)UnChanged.TP1FarmingAuto[ACopyNo][index]).B[0] == 1)
                        {
                            autoExpense += ((TSingleGroup)UnChanged.TP1FarmingAuto[ACopyNo][index]).R[21];
                        }
                    }
                }
                StructUtil.Spouse2Values(farming, farmingSpouse, 53, autoExpense);
                StructUtil.Spouse2Values(farming, farmingSpouse, 125, t2042[125]);
                // Field 124 reads fields 53 and 125, so both must be written first.
                StructUtil.Spouse2Values(farming, farmingSpouse, 124, farming.NCSum(new int[] { 53, 125 }));
                StructUtil.Spouse2Values(farming, farmingSpouse, 59, t2042[59]);
                StructUtil.Spouse2Values(farming, farmingSpouse, 71, t2042[71]);
                StructUtil.Spouse2Values(farming, farmingSpouse, 70, t2042[70]);
                // Terminal loss combines class terminal losses with automobile terminal losses.
                StructUtil.Spouse2Values(farming, farmingSpouse, 122, terminalLoss);
            }
        }
    }
}
