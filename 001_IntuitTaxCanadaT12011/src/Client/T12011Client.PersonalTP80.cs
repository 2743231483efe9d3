/*
 * Builds the personal business figures for one business copy, selected by ACopyNo, from that
 * copy's T2125 data. The first method copies source values into the client group and splits gross
 * profit among the owner rows. It then rebuilds a linked partner expense table and condenses it
 * into a three-row printing table, and finally derives net income, business-use-of-home and T1
 * line amounts. The second method reconciles the CCA claim fields of a changed client and an
 * optional unchanged client, respecting amendment flags. It then prunes the CCA class tables,
 * recalculates them, re-adds and prunes again before summing, and ends with the asset lists when
 * the TP1 licence is on.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using System;
using System.Data.OleDb;
using System.IO;
using System.Resources;
using System.Linq;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Every per-copy group read here is indexed by ACopyNo, so the caller's owner, client and
        /// slip groups must belong to that same copy. ChangedPercentField and UnChangedPercentField
        /// are field indexes into RL15Slip, and only the partnership branch uses them.
        /// </summary>
        public static void CalcTP1Business_CalcTP_80_PersonalTP_80(T12011Client Changed, TSingleGroup ATP_80, TSingleGroup ATP_80Client, TSingleGroup RL15Slip, TExpandingGroup ATP_80Owners, int ACopyNo, bool AOverrideOwnerShip, int ChangedPercentField, int UnChangedPercentField)
        {
            var t2125ClientSingle = Changed.T2125Client[ACopyNo];
            var t2125Single = Changed.T2125[ACopyNo];
            // Client File Support
            ATP_80Client.S[2] = t2125ClientSingle.S[2];
            ATP_80Client[3] = MathUtil.CFindPos(t2125Single[61] - ATP_80[79]);
            ATP_80Client[4] = t2125Single[62];
            ATP_80Client[5] = t2125Single[63];
            // Gross Profit Allocation    
            if (ATP_80.B[6] == 0) //not a partnership
            {
                //deduction allocation
                ATP_80Client[12] = ATP_80.NCSum(31, 32, 33, 54, 55, 34, 35, 36, 37, 39, 41, 53, 50, 40, 42, 46, 43, 44, 45, 47, 49, 60, 61) + ATP_80Client[11];
                // Field 13 is field 30 less the deductions totalled into field 12, and it is the
                // amount that the owner rows divide below.
                ATP_80Client[13] = ATP_80[30] - ATP_80Client[12];
                // Every owner row except row 0 gets field 13 times its own percentage in field 0
                // over 100, passed through CDollar. For example, 10,000 with a 30 percent owner
                // gives 3,000.
                for (int index = ATP_80Owners.GroupCount - 1; index >= 1; --index)
                {
                    TSingleGroup group2 = (TSingleGroup)ATP_80Owners[index];
                    group2[1] = MathUtil.CDollar(ATP_80Client[13] * (group2[0] / 100M));
                }
                // Row 0 either uses its own percentage (override), or takes whatever the other
                // rows left. The remainder path keeps the rows summing exactly to field 13: with
                // 10,000 and other owners at 30 and 25 percent, row 0 gets 4,500 whatever its own
                // percentage says.
                if (AOverrideOwnerShip)
                {
                    decimal lValue = MathUtil.CDollar(ATP_80Client[13] * ((TSingleGroup)ATP_80Owners[0]).R[0] / 100);
                    ((TSingleGroup)ATP_80Owners[0]).R[1] = lValue;
                }
                else
                {
                    decimal lValue = ATP_80Client[13];
                    for (int index = ATP_80Owners.GroupCount - 1; index >= 1; --index)
                        lValue -= ((TSingleGroup)ATP_80Owners[index]).R[1];
                    ((TSingleGroup)ATP_80Owners[0]).R[1] = lValue;
                }
            }
            else
            {
                // Partnership path: the other owners get zero, and row 0 gets the changed-side
                // value that GetT5013Values derives from the RL15 slip, or zero when there is no
                // slip.
                for (int index = ATP_80Owners.GroupCount - 1; index >= 1; --index)
                    ((TSingleGroup)ATP_80Owners[index]).R[1] = 0;
                if (RL15Slip != null)
                {
                    decimal lChangeValue = 0, lUnChangeValue = 0;
                    GetT5013Values(RL15Slip[0], RL15Slip.R[ChangedPercentField], RL15Slip.R[UnChangedPercentField], ref lChangeValue, ref lUnChangeValue);
                    ((TSingleGroup)ATP_80Owners[0]).R[1] = lChangeValue;
                }
                else
                    ((TSingleGroup)ATP_80Owners[0]).R[1] = 0;
            }
            #region "Package 1 - Create / Update the Partnership Expense table"

            // Package 1 keeps one linked partner expense row per source that has something to
            // show. CreateLink creates or reuses the linked row, and a source with nothing to show
            // has its link removed so that a stale row does not linger.
            TExpandingGroup TP_80PartnerExpenseCopy0 = Changed.TP_80PartnerExpense[ACopyNo];
            TExpandingGroup TP_80AutoCopy0 = Changed.TP_80Auto[ACopyNo];

            decimal lCountAutoValOnly = 0;
            // Only automobile rows whose B[0] flag is zero contribute their field 21. Flagged rows
            // are skipped entirely.
            for (int index = 0; index < TP_80AutoCopy0.GroupCount; index++)
            {
                if (((TSingleGroup)TP_80AutoCopy0[index]).B[0] == 0)
                    lCountAutoValOnly += ((TSingleGroup)TP_80AutoCopy0[index]).R[21];

            }
            // A zero total removes the row linked from the first auto row. Otherwise a single
            // automobile expenses row, keyed on auto row 0, carries the whole total; two unflagged
            // rows of 1,200 and 800 give one row of 2,000.
            if (lCountAutoValOnly == 0)
            {
                if (TP_80AutoCopy0.GroupCount > 0)
                {
                    TSingleGroup lUnChangedPartnerExpenseSingle = ((TPrimativeGroup)TP_80AutoCopy0[0]).FindLinkSingle(TP_80PartnerExpenseCopy0);
                    if (lUnChangedPartnerExpenseSingle != null) lUnChangedPartnerExpenseSingle.RemoveAllLinks();
                }
            }
            else
            {
                TSingleGroup lPE = T1TaxUtil.CreateLink(TP_80AutoCopy0[0], TP_80PartnerExpenseCopy0);
                if (lPE != null)
                {
                    lPE.S[0] = Changed.ResourceStrings[T12011Main.mstAutomobileExpenses];
                    lPE[0] = lCountAutoValOnly;
                }
            }
            TSingleGroup t2125ClientCECSingle = Changed.TP_80CECClient[ACopyNo];

            // Field 27 of the CEC client group yields a business income reduction row only while
            // positive; zero or a negative value removes the linked row.
            if (t2125ClientCECSingle[27] > 0)
            {
                TSingleGroup lPE = T1TaxUtil.CreateLink(t2125ClientCECSingle, TP_80PartnerExpenseCopy0);
                if (lPE != null)
                {
                    lPE.S[0] = Changed.ResourceStrings[T12011Main.mstBusinessIncomeReduction];
                    lPE[0] = t2125ClientCECSingle[27];
                }
            }
            else
            {
                TSingleGroup lChangedPartnerExpenseSingle = ((TPrimativeGroup)t2125ClientCECSingle).FindLinkSingle(TP_80PartnerExpenseCopy0);
                if (lChangedPartnerExpenseSingle != null) lChangedPartnerExpenseSingle.RemoveAllLinks();
            }

            //Repayments received
            TExpandingGroup TP_80PartnerExpenseCopy1 = TP_80PartnerExpenseCopy0;
            // Row 0 of the client table feeds the repayments received row and row 1 feeds the CCA
            // row. Each step checks GroupCount first, so a table that is too short skips that step
            // without touching the expense table.
            TExpandingGroup T2125ClientTableCopy0 = Changed.T2125ClientTable[ACopyNo];
            TSingleGroup t2125Repayment = null;

            if (T2125ClientTableCopy0.GroupCount > 0 && ((TSingleGroup)T2125ClientTableCopy0[0]).R[0] > 0)
            {
                t2125Repayment = T1TaxUtil.CreateLink((TSingleGroup)T2125ClientTableCopy0[0], TP_80PartnerExpenseCopy1);
                if (t2125Repayment != null)
                {
                    t2125Repayment.S[0] = Changed.ResourceStrings[T12011Main.mstRepaymentsReceived];
                    t2125Repayment[0] = ((TSingleGroup)T2125ClientTableCopy0[0]).R[0];
                }
            }
            else if (T2125ClientTableCopy0.GroupCount > 0)
            {
                t2125Repayment = ((TPrimativeGroup)T2125ClientTableCopy0[0]).FindLinkSingle(TP_80PartnerExpenseCopy1);
                if (t2125Repayment != null) t2125Repayment.RemoveAllLinks();
            }

            // TP_80PartnerExpenseCopy1 and TP_80PartnerExpenseCopy2 are the same object as
            // TP_80PartnerExpenseCopy0, so every link in this package lands in one table.
            TExpandingGroup TP_80PartnerExpenseCopy2 = TP_80PartnerExpenseCopy1;
            TExpandingGroup T2125ClientTableCopy1 = Changed.T2125ClientTable[ACopyNo];
            if (T2125ClientTableCopy1.GroupCount > 1 && ((TSingleGroup)T2125ClientTableCopy1[1]).R[0] > 0)
            {
                TSingleGroup lCopyPartnerExpenseSingle2 = T1TaxUtil.CreateLink((TSingleGroup)T2125ClientTableCopy1[1], TP_80PartnerExpenseCopy2);
                if (lCopyPartnerExpenseSingle2 != null)
                {
                    lCopyPartnerExpenseSingle2.S[0] = Changed.ResourceStrings[T12011Main.mstCCA];
                    lCopyPartnerExpenseSingle2[0] = ((TSingleGroup)T2125ClientTableCopy1[1]).R[0];
                }
            }
            else if (T2125ClientTableCopy1.GroupCount > 1)
            {
                t2125Repayment = ((TPrimativeGroup)T2125ClientTableCopy1[1]).FindLinkSingle(TP_80PartnerExpenseCopy2);
                if (t2125Repayment != null) t2125Repayment.RemoveAllLinks();
            }

            //Others
            TExpandingGroup lCopyPartnerExpense = Changed.TP_80PartnerExpense[ACopyNo];
            TExpandingGroup lOPEDCopyExpanding = Changed.T2125OtherAmountsDeductible[ACopyNo];
            // The loop stops at GroupCount - 2, so the last row of the other amounts grid is never
            // linked; with four rows, i takes 0, 1 and 2. A row is linked when it has a
            // description or a non-zero amount.
            for (int i = 0; i <= lOPEDCopyExpanding.GroupCount - 2; ++i)
            {
                TSingleGroup lOPEDCopySingle = lOPEDCopyExpanding[i];
                if (!string.IsNullOrEmpty(lOPEDCopySingle.S[0]) || lOPEDCopySingle[0] != 0)
                {
                    TSingleGroup lCopyPartnerExpenseSingle2 = T1TaxUtil.CreateLink(lOPEDCopySingle, lCopyPartnerExpense);
                    if (lCopyPartnerExpenseSingle2 != null)
                    {
                        lCopyPartnerExpenseSingle2.S[0] = lOPEDCopySingle.S[0];
                        lCopyPartnerExpenseSingle2[0] = lOPEDCopySingle[0];
                    }
                }
                else
                {
                    TSingleGroup lUnChangedPartnerExpenseSingle2 = ((TPrimativeGroup)lOPEDCopySingle).FindLinkSingle(lCopyPartnerExpense);
                    if (lUnChangedPartnerExpenseSingle2 != null) lUnChangedPartnerExpenseSingle2.RemoveAllLinks();
                }
            }
            // Removes any expense row linked directly from the T2125 client single before the
            // table is pruned.
            TSingleGroup lClientPartnerExpenseSingle = ((TPrimativeGroup)t2125ClientSingle).FindLinkSingle(TP_80PartnerExpenseCopy2);
            if (lClientPartnerExpenseSingle != null) lClientPartnerExpenseSingle.RemoveAllLinks();
            // Each RemoveUnlinkedGroups call receives the grid and the single groups that may own
            // rows in the expense table. The set passed depends on whether auto rows exist and
            // whether the client table has a second row, and t2125ClientSingle fills the slot when
            // the client table is empty.
            if (TP_80AutoCopy0.GroupCount > 0)
            {
                if (T2125ClientTableCopy1.GroupCount > 1)
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1]
                    {
            lOPEDCopyExpanding
                    }, new TSingleGroup[5]
                    {
            TP_80AutoCopy0[0],
            t2125ClientCECSingle,
            T2125ClientTableCopy1[0],
            T2125ClientTableCopy0[1],
            t2125ClientSingle
                    }, TP_80PartnerExpenseCopy2);
                else
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1]
                    {
            lOPEDCopyExpanding
                    }, new TSingleGroup[4]
                    {
            TP_80AutoCopy0[0],
            t2125ClientCECSingle,
            T2125ClientTableCopy0.GroupCount > 0 ? T2125ClientTableCopy0[0] : t2125ClientSingle,
            t2125ClientSingle
                    }, TP_80PartnerExpenseCopy2);
            }
            else if (T2125ClientTableCopy1.GroupCount > 1)
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1]
                {
          lOPEDCopyExpanding
                }, new TSingleGroup[4]
                {
          t2125ClientCECSingle,
                    T2125ClientTableCopy1[0],
                    T2125ClientTableCopy0[1],
                    t2125ClientSingle
                }, lCopyPartnerExpense);
            else
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[1]
                {
          lOPEDCopyExpanding
                }, new TSingleGroup[3]
                {
          t2125ClientCECSingle,
                    T2125ClientTableCopy0.GroupCount > 0 ? T2125ClientTableCopy0[0] : t2125ClientSingle,
                    t2125ClientSingle
                }, lCopyPartnerExpense);

            #endregion "Package 1 - Create / Update the Partnership Expense table"
            #region Package 2 - Finish building the Partnership Expense table for printing

            // CheckGroup(2) runs before rows 0 to 2 are indexed; both the labelling loop and the
            // fallback branch below read row 2.
            lCopyPartnerExpense.CheckGroup(2);

            for (int i = 0; i <= 2; ++i)
            {
                TSingleGroup lCopyPartnerExpenseSingle = lCopyPartnerExpense[i];
                // The first three expense rows get S[1] set to a space followed by 485, 486 and
                // 487 in turn.
                lCopyPartnerExpenseSingle.S[1] = $" {(i + 485).ToString()}";
            }

            TExpandingGroup TP_80PartnerPrintingCopy0 = Changed.TP_80PartnerPrinting[ACopyNo];

            //1. Part one and Two.
            TP_80PartnerPrintingCopy0.CheckGroup(2);
            // Printing rows 0 and 1 mirror the description and amount of the first two expense
            // rows.
            for (int i = 0; i <= 1; ++i)
            {
                TSingleGroup lCopyPartnerExpenseSingle = lCopyPartnerExpense[i];
                TSingleGroup lCopyPartnerPrintingSingle = TP_80PartnerPrintingCopy0[i];
                lCopyPartnerPrintingSingle.S[0] = lCopyPartnerExpenseSingle.S[0];
                lCopyPartnerPrintingSingle[0] = lCopyPartnerExpenseSingle[0];
            }

            //1. Part three calculation
            if (lCopyPartnerExpense.GroupCount > 3)
            {
                TSingleGroup lCopyPartnerPrintingSingle3 = TP_80PartnerPrintingCopy0[2];
                lCopyPartnerPrintingSingle3.S[0] = Changed.ResourceStrings[T12011Main.mstMiscellaneous];
                decimal lValue3 = 0;
                for (int i = lCopyPartnerExpense.GroupCount - 1; i >= 2; --i)
                {
                    TSingleGroup lCopyPartnerExpenseSingle3 = lCopyPartnerExpense[i];
                    lValue3 = lValue3 + lCopyPartnerExpenseSingle3.R[0];
                }
                lCopyPartnerPrintingSingle3[0] = lValue3;
            }
            else //If there is no any additional UI expense row calculation.
            {
                TSingleGroup lCopyPartnerExpenseSingle = lCopyPartnerExpense[2];
                TSingleGroup lCopyPartnerPrintingSingle3 = TP_80PartnerPrintingCopy0[2];
                lCopyPartnerPrintingSingle3.S[0] = lCopyPartnerExpenseSingle.S[0];
                lCopyPartnerPrintingSingle3[0] = lCopyPartnerExpenseSingle[0];
            }
            //1. Part four - Repayment received sum value
            decimal repaymentsReceived = 0;
            for (int i = 0; i < lCopyPartnerExpense.GroupCount; i++)
            {
                if (((TSingleGroup)lCopyPartnerExpense[i]).S[0].ToLower().CompareTo(Changed.ResourceStrings[T12011Main.mstRepaymentsReceived].ToLower()) == 0)
                    repaymentsReceived = repaymentsReceived + ((TSingleGroup)lCopyPartnerExpense[i]).R[0];
            }
            #endregion Package 2 - Finish building the Partnership Expense table for printing
            // Reads the same T2125Client copy as t2125ClientSingle, now for the net income
            // figures.
            TSingleGroup t2125ClientTableSingle = Changed.T2125Client[ACopyNo];
            // Net Income Calc    
            ((TSingleGroup)ATP_80Owners[0]).R[2] = t2125ClientTableSingle[10];
            ((TSingleGroup)ATP_80Owners[0]).R[3] = ((TSingleGroup)ATP_80Owners[0]).R[1] + ((TSingleGroup)ATP_80Owners[0]).R[2];
            // Repayment rows were added to the table as positive amounts, so subtracting them
            // twice turns them into reductions. For example, an expense of 500 and a repayment of
            // 200 give 700 - 400 = 300.
            ATP_80Client[23] = TP_80PartnerExpenseCopy2.SumSlips(0) - (repaymentsReceived * 2);
            ATP_80Client[14] = ATP_80Client[23];
            // Field 15 is owner row 0's total (its allocated gross profit in field 1 plus client
            // field 10, held in field 3) less the expense total copied into field 14.
            ATP_80Client[15] = MathUtil.CDollar(((TSingleGroup)ATP_80Owners[0]).R[3] - ATP_80Client[14]);
            // Business Use of Home calc
            ATP_80Client[30] = t2125ClientTableSingle.Sum(27, 28);
            // Field 31 keeps the share 1 minus field 25 over the TPF1YStringLengthMax field, so
            // field 32 ends as the complementary share. With 1,000 and a ratio of 0.25, field 31
            // is 750 and field 32 is 250.
            ATP_80Client[31] = MathUtil.CDollar(ATP_80Client[30] * (1M - MathUtil.CSafeDivide(t2125ClientTableSingle[25], t2125ClientTableSingle[TPF1YStringLengthMax])));
            ATP_80Client[32] = MathUtil.CFindPos(ATP_80Client[30] - ATP_80Client[31]); //this is the Sch 4 C56
            // T2125 Part 7
            ATP_80Client[35] = t2125ClientTableSingle[29];
            ATP_80Client[36] = t2125ClientTableSingle[30];
            ATP_80Client[37] = t2125ClientTableSingle[31];
            ATP_80Client[38] = t2125ClientTableSingle[32];
            // "Other" configurable expense
            ATP_80Client[39] = Changed.T2125OtherHomeExpenses[ACopyNo].SumSlips(0);
            // The label for other home expenses is blank for an empty grid, the first row's
            // description for one or two rows, and miscellaneous for more than two.
            TExpandingGroup lUnChangedGrid = Changed.T2125OtherHomeExpenses[ACopyNo];
            if (lUnChangedGrid.GroupCount != 0)
            {
                if (lUnChangedGrid.GroupCount > 2)
                    ATP_80Client.S[4] = Changed.ResourceStrings[T12011Main.mstMiscellaneous];
                else
                    ATP_80Client.S[4] = ((TSingleGroup)lUnChangedGrid[0]).S[0];
            }
            else
                ATP_80Client.S[4] = string.Empty;
            ATP_80Client[40] = ATP_80Client.Sum(35, 39);
            ATP_80Client[41] = MathUtil.CDollar(ATP_80Client[40] * (1M - MathUtil.CSafeDivide(t2125ClientTableSingle[25], t2125ClientTableSingle[TPF1YStringLengthMax])));
            ATP_80Client[42] = MathUtil.CFindPos(ATP_80Client[40] - ATP_80Client[41]);  // Schedule 4 line 72
            // With B[0] equal to 1, the full field 42 carries over; otherwise half is taken, so
            // 900 becomes 450.
            if (ATP_80Client.B[0] == 1) // Schedule 4 line 73
                ATP_80Client[45] = ATP_80Client[42];
            else
                ATP_80Client[45] = MathUtil.CDollar(MathUtil.CFindPos(ATP_80Client[42] / 2M));

            // T1 Form line calculation
            ATP_80Client[48] = ATP_80Client.NCSum(32, 45, 47) + ATP_80.NCSum(67, 68);
            // Fields 49 to 51 cap the total claim in field 48 at the income in field 49. Claims of
            // 3,000 against income of 2,000 give field 51 = 2,000 and field 50 = 1,000.
            ATP_80Client[49] = MathUtil.CFindPos(ATP_80Client[15]);
            ATP_80Client[50] = MathUtil.CFindPos(ATP_80Client[48] - ATP_80Client[49]);
            ATP_80Client[51] = MathUtil.CFindMin(ATP_80Client[48], ATP_80Client[49]);
            ATP_80Client[16] = ATP_80Client[51];

            // Field 20 is the field 15 income after the capped claim copied into field 16.
            ATP_80Client[20] = ATP_80Client[15] - ATP_80Client[16];
        }

        #region Packege 6 - Do auto CCA table calculation

        /// <summary>
        /// UnChanged may be null; every local taken from it is then null, and each later use checks
        /// UnChanged first. Despite their names, lUnChangedT2125CCAClaimAmountGroup,
        /// lUnChangedTP_80CCAClassGroup and lUnChangedT2125CCAClassGroup are read from Changed.
        /// BusOwners, ucBusOwners and ucTP_80 are not read here.
        /// </summary>
        public static void CalcTP1Business_CalcTP_80_DoTP_80CCA(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, T12011Client UnChanged, TSingleGroup cTP_80, TSingleGroup ucTP_80, TExpandingGroup BusOwners, TExpandingGroup ucBusOwners, double CCAProRate, decimal AutoPersonalUse, int ACopyNo)
        {
            TSingleGroup lCopyTP_80CCAClaimAmountSingle = Changed.TP_80CCASummary[ACopyNo];
            TSingleGroup lUnChangedT2125CCAClaimAmountGroup = Changed.T2125CCASummary[ACopyNo];
            TSingleGroup lUnChangedTP_80CCAClaimAmountSingle = (UnChanged != null) ? UnChanged.TP_80CCASummary[ACopyNo] : null;
            TSingleGroup lUnChangedT2125CCASummarySingle = (UnChanged != null) ? UnChanged.T2125CCASummary[ACopyNo] : null;
            TSingleGroup lChangedTP_80ClientSingle = Changed.TP_80Client[ACopyNo];
            TSingleGroup lUnChangedTP_80ClientSingle = (UnChanged != null) ? UnChanged.TP_80Client[ACopyNo] : null;
            TExpandingGroup lUnChangedTP_80CCAClassGroup = Changed.TP_80CCA[ACopyNo];
            TExpandingGroup lUnChangedT2125CCAClassGroup = Changed.T2125CCAClass[ACopyNo];
            TExpandingGroup lUnChangedTP_80CCAClassGroup2 = (UnChanged != null) ? UnChanged.TP_80CCA[ACopyNo] : null;
            TExpandingGroup lUnChangedT2125CCAClassGroup2 = (UnChanged != null) ? UnChanged.T2125CCAClass[ACopyNo] : null;
            // When the T2125 summary's field 9 carries the Amendment flag, its value goes into
            // client field 11 and summary field 9, and client field 25 mirrors it. Both targets
            // are then marked AutoChanged.
            if ((lUnChangedT2125CCAClaimAmountGroup.RF[9] & FieldFlags.Amendment) == FieldFlags.Amendment)
            {
                Changed.Debugging = false;
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lChangedTP_80ClientSingle, 11), StructUtil.ValueRef(lCopyTP_80CCAClaimAmountSingle, 9) }, lUnChangedT2125CCAClaimAmountGroup[9]);
                lChangedTP_80ClientSingle[25] = lCopyTP_80CCAClaimAmountSingle[9];
                Changed.Debugging = true;
                lCopyTP_80CCAClaimAmountSingle.AndOrRF(9, ~default(FieldFlags), FieldFlags.AutoChanged);
                lChangedTP_80ClientSingle.AndOrRF(11, ~default(FieldFlags), FieldFlags.AutoChanged);
            }
            else
            {
                lCopyTP_80CCAClaimAmountSingle.AndOrRF(9, ~FieldFlags.AutoChanged, default(FieldFlags));
                lChangedTP_80ClientSingle.AndOrRF(11, ~FieldFlags.AutoChanged, default(FieldFlags));
                Changed.Debugging = false;
                // Even without a source amendment, a target that still carries Amendment is
                // reloaded from the T2125 summary value.
                if ((lChangedTP_80ClientSingle.RF[11] & FieldFlags.Amendment) == FieldFlags.Amendment || (lCopyTP_80CCAClaimAmountSingle.RF[9] & FieldFlags.Amendment) == FieldFlags.Amendment)
                {
                    //clearning previous Auto Change Value when there is no Change in TP_80CCASummary 1st Index value, since Class Summary value in TP_80CCASummary 1st Index is not calc
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lChangedTP_80ClientSingle, 11), StructUtil.ValueRef(lCopyTP_80CCAClaimAmountSingle, 9) }, lUnChangedT2125CCAClaimAmountGroup[9]);
                    lChangedTP_80ClientSingle[25] = lCopyTP_80CCAClaimAmountSingle[9];
                }
                Changed.Debugging = true;
            }
            // Repeats the same amendment reconciliation for the unchanged client, using its own
            // groups.
            if (UnChanged != null)
            {
                if ((lUnChangedT2125CCASummarySingle.RF[9] & FieldFlags.Amendment) == FieldFlags.Amendment)
                {
                    UnChanged.Debugging = false;
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lUnChangedTP_80ClientSingle, 11), StructUtil.ValueRef(lUnChangedTP_80CCAClaimAmountSingle, 9) }, lUnChangedT2125CCASummarySingle[9]);
                    lUnChangedTP_80ClientSingle[25] = lUnChangedTP_80CCAClaimAmountSingle[9];
                    UnChanged.Debugging = true;
                    lUnChangedTP_80CCAClaimAmountSingle.AndOrRF(9, ~default(FieldFlags), FieldFlags.AutoChanged);
                    lUnChangedTP_80ClientSingle.AndOrRF(11, ~default(FieldFlags), FieldFlags.AutoChanged);
                }
                else
                {
                    lUnChangedTP_80CCAClaimAmountSingle.AndOrRF(9, ~FieldFlags.AutoChanged, default(FieldFlags));
                    lUnChangedTP_80ClientSingle.AndOrRF(11, ~FieldFlags.AutoChanged, default(FieldFlags));
                    UnChanged.Debugging = false;
                    if ((lUnChangedTP_80ClientSingle.RF[11] & FieldFlags.Amendment) == FieldFlags.Amendment || (lUnChangedTP_80CCAClaimAmountSingle.RF[9] & FieldFlags.Amendment) == FieldFlags.Amendment)
                    {
                        //clearning previous Auto Change Value when there is no Change in TP_80CCASummary 1st Index value, since Class Summary value in TP_80CCASummary 1st Index is not calc
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lUnChangedTP_80ClientSingle, 11), StructUtil.ValueRef(lUnChangedTP_80CCAClaimAmountSingle, 9) }, lUnChangedT2125CCASummarySingle[9]);
                        lUnChangedTP_80ClientSingle[25] = lUnChangedTP_80CCAClaimAmountSingle[9];
                    }
                    UnChanged.Debugging = true;
                }
            }
            if (UnChanged != null)
            {
                // Prunes the TP_80 class table before the calculation, passing the AutoBusinessCCA
                // collections of both clients when the unchanged client exists.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
                {
          Changed.T2125CCAClass[ACopyNo]
                }, new TMultiExpanding[2]
                {
          Changed.AutoBusinessCCA,
                    UnChanged.AutoBusinessCCA
                }, new TMultiForm[0], lUnChangedTP_80CCAClassGroup);
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
                {
          UnChanged.T2125CCAClass[ACopyNo]
                }, new TMultiExpanding[2]
                {
          UnChanged.AutoBusinessCCA,
                    Changed.AutoBusinessCCA
                }, new TMultiForm[0], lUnChangedTP_80CCAClassGroup2);
            }
            else
            {
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
                {
          Changed.T2125CCAClass[ACopyNo]
                }, new TMultiExpanding[1]
                {
          Changed.AutoBusinessCCA
                }, new TMultiForm[0], lUnChangedTP_80CCAClassGroup);
            }
            // The null path passes nulls for every unchanged-side group, so
            // CalcTP1Business_TP1CalcCCA works on the changed tables alone.
            if (UnChanged == null)
                CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2125CCAClass[ACopyNo], lUnChangedTP_80CCAClassGroup, lCopyTP_80CCAClaimAmountSingle, null, null, null, cTP_80[0], cTP_80[1], CCAProRate);
            else
                CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2125CCAClass[ACopyNo], lUnChangedTP_80CCAClassGroup, lCopyTP_80CCAClaimAmountSingle, UnChanged.T2125CCAClass[ACopyNo], lUnChangedTP_80CCAClassGroup2, lUnChangedTP_80CCAClaimAmountSingle, cTP_80[0], cTP_80[1], CCAProRate);
            // AddCCAToTable runs after the calculation, and the second prune that follows drops
            // rows the calculation left unlinked.
            CalcTP1Business_AddCCAToTable(lUnChangedTP_80CCAClassGroup, Changed.T2125CCAClass[ACopyNo], PUP: true);
            if (UnChanged != null)
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
                {
          Changed.T2125CCAClass[ACopyNo]
                }, new TMultiExpanding[2]
                {
          Changed.AutoBusinessCCA,
                    UnChanged.AutoBusinessCCA
                }, new TMultiForm[0], lUnChangedTP_80CCAClassGroup);
            else
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
                {
          Changed.T2125CCAClass[ACopyNo]
                }, new TMultiExpanding[1]
                {
          Changed.AutoBusinessCCA
                }, new TMultiForm[0], lUnChangedTP_80CCAClassGroup);
            // Fields 26 and 10 take the TP_80 class table total. Fields 27 and 11 take the T2125
            // class total plus AutoPersonalUse.
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lChangedTP_80ClientSingle, 26), StructUtil.ValueRef(lCopyTP_80CCAClaimAmountSingle, 10) }, T1TaxUtil.SumTP80CCA(lUnChangedTP_80CCAClassGroup, false));
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lChangedTP_80ClientSingle, 27), StructUtil.ValueRef(lCopyTP_80CCAClaimAmountSingle, 11) }, T1TaxUtil.SumTP80CCA(lUnChangedT2125CCAClassGroup, true, false) + AutoPersonalUse);
            // Without an amendment on field 9, the claim becomes field 10 less field 11, written
            // to client fields 11 and 25 and summary field 9. For example, 5,000 less 1,200 gives
            // 3,800.
            if ((lCopyTP_80CCAClaimAmountSingle.RF[9] & FieldFlags.Amendment) != FieldFlags.Amendment) //adding the code to exclude the adjust to adjust operation when the amendment field is checked
            {
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lChangedTP_80ClientSingle, 11), StructUtil.ValueRef(lChangedTP_80ClientSingle, 25), StructUtil.ValueRef(lCopyTP_80CCAClaimAmountSingle, 9) }, lCopyTP_80CCAClaimAmountSingle[10] - lCopyTP_80CCAClaimAmountSingle[11]);
            }
            // B[0] is 1 when the claim is positive, when column 37 of the class slips sums to a
            // non-zero value, or when the TP_80 class table has any row.
            lCopyTP_80CCAClaimAmountSingle.B[0] = Convert.ToByte(lCopyTP_80CCAClaimAmountSingle[9] > 0 || Changed.T2125CCAClass[ACopyNo].SumSlips(37) != 0 || lUnChangedTP_80CCAClassGroup.GroupCount > 0);
            // The unchanged client goes through the same add, prune, sum, claim and flag steps, in
            // the same order.
            if (UnChanged != null)
            {
                CalcTP1Business_AddCCAToTable(lUnChangedTP_80CCAClassGroup2, UnChanged.T2125CCAClass[ACopyNo], PUP: true);
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[1]
                {
          UnChanged.T2125CCAClass[ACopyNo]
                }, new TMultiExpanding[2]
                {
          UnChanged.AutoBusinessCCA,
                    Changed.AutoBusinessCCA
                }, new TMultiForm[0], lUnChangedTP_80CCAClassGroup2);
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lUnChangedTP_80CCAClaimAmountSingle, 10), StructUtil.ValueRef(lUnChangedTP_80ClientSingle, 26) }, T1TaxUtil.SumTP80CCA(lUnChangedTP_80CCAClassGroup2, false));
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lUnChangedTP_80CCAClaimAmountSingle, 11), StructUtil.ValueRef(lUnChangedTP_80ClientSingle, 27) }, T1TaxUtil.SumTP80CCA(lUnChangedT2125CCAClassGroup2, true, false) + AutoPersonalUse);
                if ((lUnChangedTP_80CCAClaimAmountSingle.RF[9] & FieldFlags.Amendment) != FieldFlags.Amendment) //adding the code to exclude the adjust to adjust operation when the amendment field is checked
                {
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(lUnChangedTP_80ClientSingle, 11), StructUtil.ValueRef(lUnChangedTP_80ClientSingle, 25), StructUtil.ValueRef(lUnChangedTP_80CCAClaimAmountSingle, 9) }, lUnChangedTP_80CCAClaimAmountSingle[10] - lUnChangedTP_80CCAClaimAmountSingle[11]);
                }
                lUnChangedTP_80CCAClaimAmountSingle.B[0] = Convert.ToByte(lUnChangedTP_80CCAClaimAmountSingle[9] > 0 || UnChanged.T2125CCAClass[ACopyNo].SumSlips(37) != 0 || lUnChangedTP_80CCAClassGroup2.GroupCount > 0);
            }
            // Asset lists are finished only under the TP1 licence, and the unchanged client's list
            // only when its TP1Calc.B[2] is positive.
            if (Changed.TP1License)
            {
                FinishAssetList(Changed, Changed.T2125CCAAsset[ACopyNo], Changed.TP_80AssetList[ACopyNo], Changed.T2125CCAClass[ACopyNo], 37, IsTP1: true);
                if (UnChanged != null && UnChanged.TP1Calc.B[2] > 0)
                    FinishAssetList(UnChanged, UnChanged.T2125CCAAsset[ACopyNo], UnChanged.TP_80AssetList[ACopyNo], UnChanged.T2125CCAClass[ACopyNo], 37, IsTP1: true);
            }
        }

        #endregion Packege 6 - Do auto CCA table calculation
    }
}
