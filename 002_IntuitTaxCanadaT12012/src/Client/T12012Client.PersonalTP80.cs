/*
 * Fills the personal business-income form groups for one copy (ACopyNo) of the client, reaching
 * every group through Changed or UnChanged indexed by ACopyNo. The first method takes the T2125
 * groups, the owner rows and an optional RL15 slip. From them it derives the income, expense and
 * home-expense limit fields of ATP_80Client. It also links automobile, CEC, client-table and
 * other-amount rows into the partner-expense table and condenses that table into a three-row
 * printing table. The second method settles the auto class cost fields on the Changed copy and the
 * optional UnChanged copy, prunes unlinked CCA classes, runs the CCA calculation and writes the
 * summed CCA totals back to the summary and client groups. Within the first method, links are
 * created or removed before RemoveUnlinkedGroups runs, and the printing table and totals are read
 * only after that pruning.
 */
using System;
using System.Linq;
using ProFileTL.Field;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        // calc 2125 and 5013 for personal
        public static void CalcTP1Business_CalcTP_80_PersonalTP_80(T12012Client Changed, TSingleGroup ATP_80, TSingleGroup ATP_80Client, TSingleGroup RL15Slip, TExpandingGroup ATP_80Owners, int ACopyNo, bool AOverrideOwnerShip, int ChangedPercentField, int UnChangedPercentField)
        {
            TSingleGroup T125ClientGroup;
            TSingleGroup T125Group;
            TSingleGroup CECClientGroup;
            int OwnerIndex;
            TSingleGroup GPartnerOwner;
            TExpandingGroup ATP_80PartnerExpense;
            TExpandingGroup ATP_80Auto;
            TSingleGroup vehicleExpanderLink;
            TExpandingGroup t2125ClientTable;
            TExpandingGroup otherAmountsDeductible;
            TSingleGroup otherAmountRow;
            TExpandingGroup ATP_80PartnerPrinting;

            // OwnerIncome is reused three times: as the first owner's share, as the miscellaneous
            // total for printing row 2, and as the total of rows labelled as repayments received.
            // Each use resets or overwrites it first.
            Decimal OwnerIncome = 0;
            Decimal OwnerOwing = 0;

            T125ClientGroup = Changed.T2125Client[ACopyNo];
            T125Group = Changed.T2125[ACopyNo];

            // Field 3 is T125Group[61] less ATP_80[79], passed through CFindPos; fields 4 and 5
            // are copied straight from T125Group.
            ATP_80Client.S[2] = T125ClientGroup.S[2];

            ATP_80Client[3] = MathUtil.CFindPos(T125Group[61] - ATP_80[79]);
            ATP_80Client[4] = T125Group[62];
            ATP_80Client[5] = T125Group[63];

            // A B[6] of 0 takes the sole proprietorship branch; any other value is treated as a
            // partnership.
            if (ATP_80.B[6] == 0)
            {
                // sole proprietorship
                ATP_80Client[12] = ATP_80.NCSum(new int[] { 31, 32, 33, 54, 55, 34, 35, 36, 37, 39, 41, 53, 50, 40, 42, 46, 43, 44, 45, 47, 49, 60, 61 }) +
                    ATP_80Client[11];

                // Net amount is field 30 less the expense total in field 12. For example, [30] =
                // 50000 and expenses summing to 20000 with [11] = 0 give [12] = 20000 and [13] =
                // 30000.
                ATP_80Client[13] = ATP_80[30] - ATP_80Client[12];

                // Walks the owners from the last row down to index 1, leaving row 0 (the client's
                // own row) for the code below. Each other owner gets field 13 times their percent
                // in field 0, divided by 100 and passed through CDollar; with [13] = 30000 and a
                // 25 percent owner, that is CDollar(7500).
                for (OwnerIndex = ATP_80Owners.GroupCount - 1; OwnerIndex >= 1; OwnerIndex--)
                {
                    GPartnerOwner = ATP_80Owners[OwnerIndex];
                    GPartnerOwner[1] = MathUtil.CDollar(ATP_80Client[13] * (GPartnerOwner[0] / 100));
                }

                // if overriding or 1 owner?
                if (AOverrideOwnerShip)
                {
                    // With an override, the client's share comes from its own percent in R[0],
                    // just as the other owners' shares do, so the rows need not add back to field
                    // 13.
                    OwnerIncome = MathUtil.CDollar(ATP_80Client[13] * ATP_80Owners[0].R[0] / 100);
                }
                else
                {
                    // Without an override, the client takes whatever is left after subtracting
                    // every other owner's share, so the rows always sum to field 13. With [13] =
                    // 30000 and one other owner at 7500, the client gets 22500.
                    OwnerIncome = ATP_80Client[13];
                    for (OwnerIndex = ATP_80Owners.GroupCount - 1; OwnerIndex >= 1; OwnerIndex--)
                    {
                        OwnerIncome = OwnerIncome - ATP_80Owners[OwnerIndex].R[1];
                    }
                }
                ATP_80Owners[0].R[1] = OwnerIncome;
            }
            else
            {
                // partnership
                for (OwnerIndex = ATP_80Owners.GroupCount - 1; OwnerIndex >= 1; OwnerIndex--)
                {
                    // In a partnership, every owner row but the first is zeroed, so only the
                    // client's row carries income.
                    ATP_80Owners[OwnerIndex].R[1] = Decimal.Zero;
                }

                if (RL15Slip != null)
                {
                    // The slip's field 0 and the two percent fields chosen by the caller's
                    // ChangedPercentField and UnChangedPercentField indices go to GetT5013Values,
                    // which fills OwnerIncome by reference.
                    GetT5013Values(RL15Slip[0], RL15Slip.R[ChangedPercentField], RL15Slip.R[UnChangedPercentField], ref OwnerIncome, ref OwnerOwing);
                    ATP_80Owners[0].R[1] = OwnerIncome;
                }
                else
                {
                    // With no RL15 slip, the client's income share is zero.
                    ATP_80Owners[0].R[1] = Decimal.Zero;
                }
            }

            ATP_80PartnerExpense = Changed.TP_80PartnerExpense[ACopyNo];
            ATP_80Auto = Changed.TP_80Auto[ACopyNo];

            Decimal autoExpense = 0;
            // Only auto rows whose B[0] is 0 add their R[21] to the total.
            for (int i = 0; i < ATP_80Auto.GroupCount; ++i)
            {
                if (ATP_80Auto[i].B[0] == 0)
                {
                    autoExpense += ATP_80Auto[i].R[21];  // row 9369_7
                }
            }

            // A nonzero total means at least one auto row exists, so ATP_80Auto[0] can be indexed
            // in the else branch. The auto link is always owned by row 0, whichever rows
            // contributed.
            if (autoExpense == Decimal.Zero)
            {
                // delete partner expense
                if (ATP_80Auto.GroupCount > 0)
                {
                    vehicleExpanderLink = ATP_80Auto[0].FindLinkSingle(ATP_80PartnerExpense);
                    if (vehicleExpanderLink != null)
                    {
                        vehicleExpanderLink.RemoveAllLinks();
                    }
                }
            }
            else
            {
                // add autoexpens to partner expense.
                vehicleExpanderLink = T1TaxUtil.CreateLink(ATP_80Auto[0], ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                {
                    vehicleExpanderLink.S[0] = Changed.ResourceStrings[T12012Main.mstAutomobileExpenses];
                    vehicleExpanderLink[0] = autoExpense;
                }
            }

            // A positive CEC field 27 adds or refreshes its own labelled link. A zero or negative
            // value removes that link.
            CECClientGroup = Changed.TP_80CECClient[ACopyNo];

            // add cecreduce
            if (CECClientGroup[27] > Decimal.Zero)
            {
                vehicleExpanderLink = T1TaxUtil.CreateLink(CECClientGroup, ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                {
                    vehicleExpanderLink.S[0] = Changed.ResourceStrings[T12012Main.mstBusinessIncomeReduction];
                    vehicleExpanderLink[0] = CECClientGroup[27];
                }
            }
            else
            {
                // remove
                vehicleExpanderLink = CECClientGroup.FindLinkSingle(ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                    vehicleExpanderLink.RemoveAllLinks();
            }

            // Row 0 of the client table feeds a repayments-received link and row 1 feeds a CCA
            // link. Each GroupCount check keeps a missing row from being indexed, and a row with
            // no positive amount loses its link.
            t2125ClientTable = Changed.T2125ClientTable[ACopyNo];
            // add row 104
            if (t2125ClientTable.GroupCount > 0
                && t2125ClientTable[0].R[0] > Decimal.Zero)
            {
                vehicleExpanderLink = T1TaxUtil.CreateLink(t2125ClientTable[0], ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                {
                    vehicleExpanderLink.S[0] = Changed.ResourceStrings[T12012Main.mstRepaymentsReceived];
                    vehicleExpanderLink[0] = t2125ClientTable[0].R[0];
                }
            }
            else if (t2125ClientTable.GroupCount > 0)
            {
                vehicleExpanderLink = t2125ClientTable[0].FindLinkSingle(ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                    vehicleExpanderLink.RemoveAllLinks();
            }

            t2125ClientTable = Changed.T2125ClientTable[ACopyNo];
            // Same add-or-remove rule as row 0, applied to row 1 under the CCA label.
            if (t2125ClientTable.GroupCount > 1
                && t2125ClientTable[1].R[0] > Decimal.Zero)
            {
                vehicleExpanderLink = T1TaxUtil.CreateLink(t2125ClientTable[1], ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                {
                    vehicleExpanderLink.S[0] = Changed.ResourceStrings[T12012Main.mstCCA];
                    vehicleExpanderLink[0] = t2125ClientTable[1].R[0];
                }
            }
            else if (t2125ClientTable.GroupCount > 1)
            {
                vehicleExpanderLink = t2125ClientTable[1].FindLinkSingle(ATP_80PartnerExpense);
                if (vehicleExpanderLink != null)
                    vehicleExpanderLink.RemoveAllLinks();
            }

            ATP_80PartnerExpense = Changed.TP_80PartnerExpense[ACopyNo];

            otherAmountsDeductible = Changed.T2125OtherAmountsDeductible[ACopyNo];

            // Stops before the last row (idx up to GroupCount - 2), so the final row is never
            // linked here, and a table of 0 or 1 rows runs no iterations. A row with a label or a
            // nonzero amount is linked with both copied; a blank row loses its link.
            for (int idx = 0; idx <= otherAmountsDeductible.GroupCount - 2; idx++)
            {
                otherAmountRow = otherAmountsDeductible[idx];
                if (string.IsNullOrEmpty(otherAmountRow.S[0]) == false || otherAmountRow.R[0] != Decimal.Zero)
                {
                    vehicleExpanderLink = T1TaxUtil.CreateLink(otherAmountRow, ATP_80PartnerExpense);
                    if (vehicleExpanderLink != null)
                    {
                        vehicleExpanderLink.S[0] = otherAmountRow.S[0];
                        vehicleExpanderLink[0] = otherAmountRow[0];
                    }
                }
                else
                {
                    vehicleExpanderLink = otherAmountRow.FindLinkSingle(ATP_80PartnerExpense);
                    if (vehicleExpanderLink != null)
                        vehicleExpanderLink.RemoveAllLinks();
                }
            }

            // Any link owned by the T2125 client group itself is dropped on every pass.
            vehicleExpanderLink = T125ClientGroup.FindLinkSingle(ATP_80PartnerExpense);
            if (vehicleExpanderLink != null)
                vehicleExpanderLink.RemoveAllLinks();

            // step .36, .37  may have added auto expense to row 340
            if (ATP_80Auto.GroupCount > 0)
            {
                // The list of owning groups varies with which auto and client-table rows exist, so
                // no absent row is indexed. T125ClientGroup stands in when table row 0 is missing.
                if (t2125ClientTable.GroupCount > 1)
                {
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { otherAmountsDeductible },
                        new TSingleGroup[] { ATP_80Auto[0], CECClientGroup, t2125ClientTable[0], t2125ClientTable[1], T125ClientGroup },
                        ATP_80PartnerExpense);
                }
                else
                {
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { otherAmountsDeductible },
                        new TSingleGroup[] { ATP_80Auto[0], CECClientGroup, t2125ClientTable.GroupCount > 0 ? t2125ClientTable[0] : T125ClientGroup, T125ClientGroup },
                        ATP_80PartnerExpense);
                }
            }
            else if (t2125ClientTable.GroupCount > 1)
            {
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { otherAmountsDeductible },
                        new TSingleGroup[] { CECClientGroup, t2125ClientTable[0], t2125ClientTable[1], T125ClientGroup },
                        ATP_80PartnerExpense);
            }
            else
            {
                T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { otherAmountsDeductible },
                        new TSingleGroup[] { CECClientGroup, t2125ClientTable.GroupCount > 0 ? t2125ClientTable[0] : T125ClientGroup, T125ClientGroup },
                        ATP_80PartnerExpense);
            }

            // row 108
            ATP_80PartnerExpense.CheckGroup(2);
            // Rows 0 to 2 of the partner-expense table are indexed after CheckGroup(2); each gets
            // its S[1] set to a space followed by the number shown.
            ATP_80PartnerExpense[0].S[1] = " " + (485).ToString();
            ATP_80PartnerExpense[1].S[1] = " " + (486).ToString();
            ATP_80PartnerExpense[2].S[1] = " " + (487).ToString();

            // row 600
            ATP_80PartnerPrinting = Changed.TP_80PartnerPrinting[ACopyNo];
            // Printing rows 0 and 1 copy expense rows 0 and 1. Row 2 copies expense row 2 when
            // there are at most three expense rows; otherwise it becomes a miscellaneous total of
            // rows 2 onward. For five rows with amounts 100, 50 and 25 at indexes 2 to 4, that
            // total is 175.
            ATP_80PartnerPrinting.CheckGroup(2);
            for (int x = 0; x <= 1; x++)
            {
                vehicleExpanderLink = ATP_80PartnerExpense[x];
                GPartnerOwner = ATP_80PartnerPrinting[x];
                GPartnerOwner.S[0] = vehicleExpanderLink.S[0];
                GPartnerOwner[0] = vehicleExpanderLink[0];
            }
            if (ATP_80PartnerExpense.GroupCount > 3)
            {
                GPartnerOwner = ATP_80PartnerPrinting[2];
                GPartnerOwner.S[0] = Changed.ResourceStrings[T12012Main.mstMiscellaneous];
                OwnerIncome = 0;
                for (OwnerIndex = ATP_80PartnerExpense.GroupCount - 1; OwnerIndex >= 2; OwnerIndex--)
                {
                    OwnerIncome += ATP_80PartnerExpense[OwnerIndex].R[0];
                }
                GPartnerOwner[0] = OwnerIncome;
            }
            else
            {
                vehicleExpanderLink = ATP_80PartnerExpense[2];
                GPartnerOwner = ATP_80PartnerPrinting[2];
                GPartnerOwner.S[0] = vehicleExpanderLink.S[0];
                GPartnerOwner[0] = vehicleExpanderLink[0];
            }

            OwnerIncome = 0;
            for (int idxPartner = 0; idxPartner < ATP_80PartnerExpense.GroupCount; ++idxPartner)
            {
                // Labels are matched case-insensitively against the repayments-received resource
                // string, and the amounts of every matching row are summed.
                if (ATP_80PartnerExpense[idxPartner].S[0].ToLower().CompareTo(Changed.ResourceStrings[T12012Main.mstRepaymentsReceived].ToLower()) == 0)
                {
                    OwnerIncome += ATP_80PartnerExpense[idxPartner].R[0];
                }
            }

            // setup owner percent.
            ATP_80Owners[0].R[2] = T125ClientGroup[10];  // 298
            ATP_80Owners[0].R[3] = ATP_80Owners[0].R[1] +  // 299 income
                ATP_80Owners[0].R[2];  // 298 cca

            // Repayment rows are already inside SumSlips once, so subtracting them twice turns
            // them into a net reduction. For example, 1000 of rows including 200 of repayments
            // gives 1000 - 400 = 600, which is 800 of other expense less 200.
            ATP_80Client[23] = ATP_80PartnerExpense.SumSlips(0) - OwnerIncome * 2;
            ATP_80Client[14] = ATP_80Client[23];
            // Field 15 is the owner's R[3] less the expense total in field 14, passed through
            // CDollar.
            ATP_80Client[15] = MathUtil.CDollar(ATP_80Owners[0].R[3] - ATP_80Client[14]);
            // Field 31 scales field 30 by one minus field 25 over field TPF1YStringLengthMax,
            // using CSafeDivide, and field 32 is the difference. With [30] = 1000 and a ratio of
            // 0.25, [31] = CDollar(750) and [32] = 250.
            ATP_80Client[30] = T125ClientGroup.Sum(27, 28);

            // calculate limit - 298                           
            ATP_80Client[31] = MathUtil.CDollar(ATP_80Client[30] *
                (1 - MathUtil.CSafeDivide(T125ClientGroup[25], T125ClientGroup[TPF1YStringLengthMax])));

            // limit
            ATP_80Client[32] = MathUtil.CFindPos(ATP_80Client[30] - ATP_80Client[31]);
            // Fields 35 to 38 copy client fields 29 to 32, and field 39 sums the other home
            // expenses. S[4] is empty for no rows, the miscellaneous label for more than two rows,
            // and otherwise the first row's label, even when there are two rows.
            ATP_80Client[35] = T125ClientGroup[29];
            ATP_80Client[36] = T125ClientGroup[30];
            ATP_80Client[37] = T125ClientGroup[31];
            ATP_80Client[38] = T125ClientGroup[32];
            ATP_80Client[39] = Changed.T2125OtherHomeExpenses[ACopyNo].SumSlips(0);
            t2125ClientTable = Changed.T2125OtherHomeExpenses[ACopyNo];
            if (t2125ClientTable.GroupCount == 0)
                ATP_80Client.S[4] = string.Empty;
            else if (t2125ClientTable.GroupCount > 2)
                ATP_80Client.S[4] = Changed.ResourceStrings[T12012Main.mstMiscellaneous];
            else
                ATP_80Client.S[4] = t2125ClientTable[0].S[0];

            // Fields 41 and 42 repeat the field 31/32 split on field 40. Field 45 then takes all
            // of field 42 when B[0] is 1, and half of it through CFindPos and CDollar for any
            // other value, not only 2.
            ATP_80Client[40] = ATP_80Client.Sum(35, 39);

            // calculate limit - 368                           
            ATP_80Client[41] = MathUtil.CDollar(ATP_80Client[40] *
                (1 - MathUtil.CSafeDivide(T125ClientGroup[25], T125ClientGroup[TPF1YStringLengthMax])));

            // limit
            ATP_80Client[42] = MathUtil.CFindPos(ATP_80Client[40] - ATP_80Client[41]);

            // calculate limit - 369
            if (ATP_80Client.B[0] == 1)
            {
                // single
                ATP_80Client[45] = ATP_80Client[42];  // single
            }
            else
            {
                // B[0] = 2 married
                ATP_80Client[45] = MathUtil.CDollar(MathUtil.CFindPos(ATP_80Client[42] /
                    2));
            }

            // Field 48 combines client fields 32, 45 and 47 with ATP_80 fields 67 and 68.
            ATP_80Client[48] = ATP_80Client.NCSum(new int[] { 32, 45, 47 }) +
                ATP_80.NCSum(new int[] { 67, 68 });

            // calculate limit - 326                           
            ATP_80Client[49] = MathUtil.CFindPos(ATP_80Client[15]);
            // Field 49 is field 15 through CFindPos, and field 50 is field 48 less field 49
            // through CFindPos. Field 51 is CFindMin of fields 48 and 49 and is copied to field
            // 16.
            ATP_80Client[50] = MathUtil.CFindPos(ATP_80Client[48] - ATP_80Client[49]);

            // limit
            ATP_80Client[51] = MathUtil.CFindMin(ATP_80Client[48], ATP_80Client[49]);
            ATP_80Client[16] = ATP_80Client[51];

            // Field 20 is field 15 less field 16. For example, [15] = 5000 and [16] = 3000 leave
            // 2000.
            ATP_80Client[20] = ATP_80Client[15] - ATP_80Client[16];
        }

        /// <summary>
        /// Runs the same steps for the Changed copy and, when given, the UnChanged copy. The steps
        /// are: settle the class cost fields, prune unlinked classes, calculate CCA, add it to the
        /// table, prune again and write the totals.
        /// </summary>
        public static void CalcTP1Business_CalcTP_80_DoTP_80CCA(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, T12012Client UnChanged, TSingleGroup cTP_80, TSingleGroup ucTP_80, TExpandingGroup BusOwners, TExpandingGroup ucBusOwners, double CCAProRate, decimal AutoPersonalUse, int ACopyNo)
        {
            TSingleGroup T125ClientGroup;
            TSingleGroup TP_80ClientGroup;
            TSingleGroup T125Auto;
            TExpandingGroup BusinessCCALink;
            TExpandingGroup TP_80AutoCCA;
            TSingleGroup ucT125Auto;
            TSingleGroup ucTP_80ClientGroup;
            TSingleGroup ucT125ClientGroup;
            TExpandingGroup ucBusinessCCALink;
            TExpandingGroup ucTP_80AutoCCA;

            // The locals cross their names: T125ClientGroup holds TP_80Client, T125Auto holds
            // T2125CCASummary, and TP_80AutoCCA holds T2125CCAClass.
            TP_80ClientGroup = Changed.TP_80CCASummary[ACopyNo];
            T125Auto = Changed.T2125CCASummary[ACopyNo];
            T125ClientGroup = Changed.TP_80Client[ACopyNo];
            BusinessCCALink = Changed.TP_80CCA[ACopyNo];
            TP_80AutoCCA = Changed.T2125CCAClass[ACopyNo];
            // A null UnChanged leaves every uc local null, and each later UnChanged step is
            // guarded by a null check.
            if (UnChanged != null)
            {
                ucTP_80ClientGroup = UnChanged.TP_80CCASummary[ACopyNo];
                ucT125Auto = UnChanged.T2125CCASummary[ACopyNo];
                ucT125ClientGroup = UnChanged.TP_80Client[ACopyNo];
                ucBusinessCCALink = UnChanged.TP_80CCA[ACopyNo];
                ucTP_80AutoCCA = UnChanged.T2125CCAClass[ACopyNo];
            }
            else
            {
                ucTP_80ClientGroup = null;
                ucT125Auto = null;
                ucT125ClientGroup = null;
                ucBusinessCCALink = null;
                ucTP_80AutoCCA = null;
            }

            // When summary field 9 carries OVL, its value goes to client field 11 and summary
            // field 9, and client field 25 mirrors it. Debugging is off during the assignment and
            // set to true afterwards whatever it was before. Then both fields get AndOrRF with DNC
            // and OVR as written.
            if (T125Auto.RF[9].HasFlag(FieldFlags.OVL))
            {
                Changed.Debugging = false;
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T125ClientGroup, 11), StructUtil.ValueRef(TP_80ClientGroup, 9) }, T125Auto[9]); // AUTO_OWNED_CLASS_15_COST
                T125ClientGroup[25] = TP_80ClientGroup[9];
                Changed.Debugging = true;
                TP_80ClientGroup.AndOrRF(9, FieldFlags.DNC, FieldFlags.OVR);
                T125ClientGroup.AndOrRF(11, FieldFlags.DNC, FieldFlags.OVR);
            }
            else
            {
                // Otherwise the OVR bit is masked off both fields, and the assignment repeats only
                // if either target carries OVL.
                TP_80ClientGroup.AndOrRF(9, ~FieldFlags.OVR, FieldFlags.Unknown);
                T125ClientGroup.AndOrRF(11, ~FieldFlags.OVR, FieldFlags.Unknown);
                Changed.Debugging = false;

                if (T125ClientGroup.RF[11].HasFlag(FieldFlags.OVL) || TP_80ClientGroup.RF[9].HasFlag(FieldFlags.OVL))
                {
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T125ClientGroup, 11), StructUtil.ValueRef(TP_80ClientGroup, 9) }, T125Auto[9]); // AUTO_OWNED_CLASS_15_COST
                    T125ClientGroup[25] = TP_80ClientGroup[9];
                }
                Changed.Debugging = true;
            }

            // Mirrors the Changed handling for the UnChanged copy; ucT125Auto is non-null only
            // when UnChanged was passed.
            if (ucT125Auto != null)
            {
                if (ucT125Auto.RF[9].HasFlag(FieldFlags.OVL))
                {
                    UnChanged.Debugging = false;
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ucT125ClientGroup, 11), StructUtil.ValueRef(ucTP_80ClientGroup, 9) }, ucT125Auto[9]); // AUTO_OWNED_CLASS_15_COST
                    ucT125ClientGroup[25] = ucTP_80ClientGroup[9];
                    UnChanged.Debugging = true;
                    ucTP_80ClientGroup.AndOrRF(9, FieldFlags.DNC, FieldFlags.OVR);
                    ucT125ClientGroup.AndOrRF(11, FieldFlags.DNC, FieldFlags.OVR);
                }
                else
                {
                    ucTP_80ClientGroup.AndOrRF(9, ~FieldFlags.OVR, FieldFlags.Unknown);
                    ucT125ClientGroup.AndOrRF(11, ~FieldFlags.OVR, FieldFlags.Unknown);
                    UnChanged.Debugging = false;
                    if (ucT125ClientGroup.RF[11].HasFlag(FieldFlags.OVL) || ucTP_80ClientGroup.RF[9].HasFlag(FieldFlags.OVL))
                    {
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ucT125ClientGroup, 11), StructUtil.ValueRef(ucTP_80ClientGroup, 9) }, ucT125Auto[9]); // AUTO_OWNED_CLASS_15_COST
                        ucT125ClientGroup[25] = ucTP_80ClientGroup[9];
                    }
                    UnChanged.Debugging = true;
                }
            }

            // delete any unlinked classes
            if (UnChanged != null)
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { TP_80AutoCCA }, new TMultiExpanding[] { Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA }, new TMultiForm[] { }, BusinessCCALink);
            else
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { TP_80AutoCCA }, new TMultiExpanding[] { Changed.AutoBusinessCCA, }, new TMultiForm[] { }, BusinessCCALink);

            // UnChanged's link table is pruned against both copies' AutoBusinessCCA, with
            // UnChanged's own listed first.
            if (UnChanged != null)
            {
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { ucTP_80AutoCCA }, new TMultiExpanding[] { UnChanged.AutoBusinessCCA, Changed.AutoBusinessCCA }, new TMultiForm[] { }, ucBusinessCCALink);
            }

            if (UnChanged == null)
            {
                // Without an UnChanged copy, the uc arguments go to the calculation as null.
                CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2125CCAClass[ACopyNo], BusinessCCALink, TP_80ClientGroup, null, null, null, cTP_80[0], cTP_80[1], CCAProRate);
            }
            else
            {
                CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2125CCAClass[ACopyNo], BusinessCCALink, TP_80ClientGroup, UnChanged.T2125CCAClass[ACopyNo], ucBusinessCCALink, ucTP_80ClientGroup, cTP_80[0], cTP_80[1], CCAProRate);
            }

            // Pruning runs both before the calculation and again after this call, so the link
            // table is pruned against the classes as they stand at each point.
            CalcTP1Business_AddCCAToTable(BusinessCCALink, Changed.T2125CCAClass[ACopyNo], true);

            // delete any unlinked classes
            if (UnChanged != null)
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { TP_80AutoCCA }, new TMultiExpanding[] { Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA }, new TMultiForm[] { }, BusinessCCALink);
            else
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { TP_80AutoCCA }, new TMultiExpanding[] { Changed.AutoBusinessCCA }, new TMultiForm[] { }, BusinessCCALink);

            // finish it off 
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T125ClientGroup, TPF1YStringLengthMax), StructUtil.ValueRef(TP_80ClientGroup, 10) }, T1TaxUtil.SumTP80CCA(BusinessCCALink, false));
            // Client field 27 and summary field 11 get the auto class sum plus AutoPersonalUse,
            // following the link-table total written to client field TPF1YStringLengthMax and
            // summary field 10.
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T125ClientGroup, 27), StructUtil.ValueRef(TP_80ClientGroup, 11) }, T1TaxUtil.SumTP80CCA(TP_80AutoCCA, true, false) + AutoPersonalUse);
            // Unless summary field 9 carries OVL, client fields 11 and 25 and summary field 9 get
            // summary 10 less summary 11 through CFindPos. For example, 8000 and 3000 give 5000.
            if (TP_80ClientGroup.RF[9].HasFlag(FieldFlags.OVL) == false)
            {
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T125ClientGroup, 11), StructUtil.ValueRef(T125ClientGroup, 25), StructUtil.ValueRef(TP_80ClientGroup, 9) }, MathUtil.CFindPos(TP_80ClientGroup[10] - TP_80ClientGroup[11]));
            }
            // B[0] is set when summary field 9 is positive, when class field 37 sums to a nonzero
            // value, or when the link table has any row.
            TP_80ClientGroup.B[0] = Convert.ToByte(TP_80ClientGroup[9] > Decimal.Zero || Changed.T2125CCAClass[ACopyNo].SumSlips(37) != Decimal.Zero || BusinessCCALink.GroupCount > 0);
            // UnChanged repeats the add, prune and totals steps with the same AutoPersonalUse, but
            // without running the calculation again here.
            if (UnChanged != null)
            {
                CalcTP1Business_AddCCAToTable(ucBusinessCCALink, UnChanged.T2125CCAClass[ACopyNo], true);

                // delete any unlinked classes
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { ucTP_80AutoCCA }, new TMultiExpanding[] { UnChanged.AutoBusinessCCA, Changed.AutoBusinessCCA }, new TMultiForm[] { }, ucBusinessCCALink);

                // finish it off 
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ucTP_80ClientGroup, 10), StructUtil.ValueRef(ucT125ClientGroup, TPF1YStringLengthMax) }, T1TaxUtil.SumTP80CCA(ucBusinessCCALink, false));
                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ucTP_80ClientGroup, 11), StructUtil.ValueRef(ucT125ClientGroup, 27) }, T1TaxUtil.SumTP80CCA(ucTP_80AutoCCA, true, false) + AutoPersonalUse);
                if (ucTP_80ClientGroup.RF[9].HasFlag(FieldFlags.OVL) == false)
                {
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(ucT125ClientGroup, 11), StructUtil.ValueRef(ucT125ClientGroup, 25), StructUtil.ValueRef(ucTP_80ClientGroup, 9) },
                        MathUtil.CFindPos(ucTP_80ClientGroup[10] - ucTP_80ClientGroup[11]));
                }
                ucTP_80ClientGroup.B[0] = Convert.ToByte(ucTP_80ClientGroup[9] > Decimal.Zero || UnChanged.T2125CCAClass[ACopyNo].SumSlips(37) != Decimal.Zero || ucBusinessCCALink.GroupCount > 0);
            }

            // Asset lists are finished only under TP1License, and for UnChanged only when its
            // TP1Calc.B[2] is positive.
            if (Changed.TP1License)
            {
                FinishAssetList(Changed, Changed.T2125CCAAsset[ACopyNo], Changed.TP_80AssetList[ACopyNo], Changed.T2125CCAClass[ACopyNo], 37, true);
                if (UnChanged != null && UnChanged.TP1Calc.B[2] > 0)
                    FinishAssetList(UnChanged, UnChanged.T2125CCAAsset[ACopyNo], UnChanged.TP_80AssetList[ACopyNo], UnChanged.T2125CCAClass[ACopyNo], 37, true);
            }
        }
    }
}
