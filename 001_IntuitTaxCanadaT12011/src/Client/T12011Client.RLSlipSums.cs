/*
 * Provides shared static calculations for a Quebec return pair. ShareTP1Dependants synchronizes
 * each dependant row between the taxpayer's and spouse's returns, or fills the single return's
 * rows. For a dependant it finds in the family file list with a separate return, it copies figures
 * from that return; otherwise it derives them from the row's own fields. The remaining methods
 * total box amounts across the client's slip tables, many also adding the spouse's entries. Those
 * totals apply exchange rates stored scaled by 1,000,000 and a percentage field, rounding each
 * entry with CDollar. Only ShareTP1Dependants writes to groups; the sum methods only read.
 */
using ProFileTL.Client;
using System;
using System.Collections;
using System.Linq;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport;

using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using ProFileTL.File;
using System.Diagnostics.CodeAnalysis;
using Intuit.Tax.Canada.T1.Client;
namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client
    {
        #region "Shared Methods"

        /// <summary>
        /// Rows of the two dependant tables are paired by position, so row i of one return's table
        /// is treated as the same person as row i of the other. Every outer-loop pass processes one
        /// dependant. Each pass ends by sharing field 32, and with the licence flag it sets the
        /// other row's field 38 to the complement of 100.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static void ShareTP1Dependants(T12011Client T1Client, T12011Client T1Spouse, IFamilyFileList FamilyFileList)
        {
            int i;
            int j;
            decimal aTransferValue;
            T12011Client primPointer;
            T12011Client depPointer;
            T12011Client dependantClient;
            TExpandingGroup primDependantTable;
            TExpandingGroup depDependantTable;
            TSingleGroup primDependant;
            TSingleGroup depDependant;
            IGPClient gpClient;

            if ((T1Spouse != null))
            {//start of spouse check
                //sync dependents of spouse in a married return
                //check for which file edited more recently
                if (((T1Spouse.T1DependantTable.Changes | T1Spouse.T1Dependant.Changes | T1Spouse.T1ChildCareExpenseTable.Changes) & FieldFlags.EditMask) != 0)
                {
                    primPointer = T1Spouse;
                    depPointer = T1Client;
                }
                else
                {
                    primPointer = T1Client;
                    depPointer = T1Spouse;
                }
                primDependantTable = primPointer.T1DependantTable;
                depDependantTable = depPointer.T1DependantTable;
                // The loop runs over the primary table's row count and indexes the other table
                // with the same i.
                for (i = 0; i < primDependantTable.GroupCount; i++)
                {
                    primDependant = primDependantTable[i];
                    depDependant = depDependantTable[i];
                    // The dependant's own return is looked up by text fields 0 and 1 and numeric
                    // field 1 of the row; a null result means no separate return was found.
                    gpClient = T1Client.GPFormSet.FindClientFromList(FamilyFileList, primDependant.S[0], primDependant.PeekS(1), primDependant.PeekR(1));

                    if ((gpClient != null))
                    {
                        // The found client's object must be a T12011Client, since the explicit
                        // cast throws otherwise.
                        dependantClient = (T12011Client)gpClient.ObjectPointer;
                    }
                    else
                    {
                        dependantClient = null;
                    }

                    //share values appropriately depending if T1 relation for dependant exists or not
                    if ((dependantClient != null) && (dependantClient != T1Client) && (dependantClient != T1Spouse))
                    {
                        //set null flags
                        primDependant.AndOrRFList(new int[] { 10, 24, 25, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 }, FieldFlags.AllFlags, FieldFlags.Null);
                        depDependant.AndOrRFList(new int[] { 10, 24, 25, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 }, FieldFlags.AllFlags, FieldFlags.Null);
                        // The change mode is switched to IsTotal with the edit mask while the
                        // linked values are written, and set back to Manual at the end of this
                        // branch. Either switch happens only for a row not in TP1EditOrigin mode.
                        if (primDependant.ChangeMode != FieldFlags.TP1EditOrigin)
                            primDependant.ChangeMode = (FieldFlags.IsTotal | FieldFlags.EditMask);
                        if (depDependant.ChangeMode != FieldFlags.TP1EditOrigin)
                            depDependant.ChangeMode = (FieldFlags.IsTotal | FieldFlags.EditMask);

                        // Assign2Values writes one value into the named field of both rows, so the
                        // two returns always carry the same figure here.
                        StructUtil.Assign2Values(primDependant, 24, depDependant, 24, dependantClient.TP1[68]);
                        // When the value copied into field 24 differs from field 29, both rows
                        // flag field 24 Invalid; the unlinked branch later turns that flag into
                        // Overridden.
                        if (primDependant[24] != primDependant[29])
                        {
                            primDependant.AndOrRF(24, FieldFlags.AllFlags, FieldFlags.Invalid);
                            depDependant.AndOrRF(24, FieldFlags.AllFlags, FieldFlags.Invalid);
                        }

                        StructUtil.Assign2Values(primDependant, 10, depDependant, 10, dependantClient.TP1[80]);

                        StructUtil.Assign2Values(primDependant, 25, depDependant, 25, dependantClient.RL8Summary[1]);

                        StructUtil.Assign2Values(primDependant, 45, depDependant, 45, dependantClient.TP1OtherIncome[35]);
                        // Field 46 is the sum of seven TP1 lines and field 47 the sum of three,
                        // both taken from the dependant's return.
                        StructUtil.Assign2Values(primDependant, 46, depDependant, 46, dependantClient.TP1.NCSum(new[] { 49, 101, 107, 111, 113, 115, 116 }));
                        StructUtil.Assign2Values(primDependant, 47, depDependant, 47, dependantClient.TP1.NCSum(new[] { 208, 211, 213 }));
                        StructUtil.Assign2Values(primDependant, 53, depDependant, 53, dependantClient.TP1[150]);
                        StructUtil.Assign2Values(primDependant, 48, depDependant, 48, dependantClient.TP1ScheduleS[7]);

                        aTransferValue = 0.0M; //set to zero
                        //compute tuition transfers for the max amount that can be transfered for a child
                        for (j = 0; j < dependantClient.TP1STransfer.GroupCount; j++)
                        {
                            // The primary return's name is built as "S[4] S[3]" and trimmed, then
                            // compared case-insensitively to each transfer row's name. For
                            // example, parts "A" and "B" give "A B", which matches "a b"; with
                            // S[4] empty the string trims to "B".
                            if (string.Compare(string.Format("{0} {1}", new[] { primPointer.T1Info.S[4], primPointer.T1Info.S[3] }).Trim(), ((TSingleGroup)dependantClient.TP1STransfer[j]).S[0], true) == 0)
                            {
                                aTransferValue += ((TSingleGroup)dependantClient.TP1STransfer[j]).R[0];
                            }
                        }
                        // Field 49 of the primary row and field 52 of the other row both receive
                        // the primary return's matched total. On each row, field 49 therefore
                        // holds its own return's transfer and field 52 the partner's.
                        StructUtil.Assign2Values(primDependant, 49, depDependant, 52, aTransferValue);

                        aTransferValue = 0.0M; //set to zero
                        //compute tuition transfers for the max amount that can be transfered for a child
                        for (j = 0; j < dependantClient.TP1STransfer.GroupCount; j++)
                        {
                            if (string.Compare(string.Format("{0} {1}", new[] { depPointer.T1Info.S[4], depPointer.T1Info.S[3] }).Trim(), ((TSingleGroup)dependantClient.TP1STransfer[j]).S[0], true) == 0)
                            {
                                aTransferValue = aTransferValue + ((TSingleGroup)dependantClient.TP1STransfer[j]).R[0];
                            }
                        }
                        // This is the mirror of the step above: the other return's total lands in
                        // field 52 of the primary row and field 49 of its own row.
                        StructUtil.Assign2Values(primDependant, 52, depDependant, 49, aTransferValue);

                        //depending on boundary for child type, zero either primary or secondary claim amounts
                        if ((new ArrayList { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)primDependant.B[1]))
                        {
                            StructUtil.Assign2Values(primDependant, 50, depDependant, 50, dependantClient.TP1ScheduleT[16]);
                            // When the dependant's relation name equals Schedule T's name
                            // (ignoring case), the other row claims field 51 and the primary row
                            // mirrors it in 54. Otherwise the primary row claims it. Either way,
                            // one row's 51 carries the amount and the other row's 51 is zero.
                            if (string.Compare(dependantClient.TP1CalcRelation.S[1], dependantClient.TP1ScheduleT.S[0], true) == 0)
                            {
                                depDependant[51] = dependantClient.TP1ScheduleT[17];
                                primDependant[51] = decimal.Zero;
                                depDependant.R[54] = decimal.Zero;
                                primDependant.R[54] = dependantClient.TP1ScheduleT[17];
                            }
                            else
                            {
                                primDependant[51] = dependantClient.TP1ScheduleT[17];
                                depDependant[51] = decimal.Zero;
                                primDependant.R[54] = decimal.Zero;
                                depDependant.R[54] = dependantClient.TP1ScheduleT[17];
                            }
                        }
                        else
                        {
                            // For any other dependant type, fields 50 and 51 are zeroed on both
                            // rows.
                            StructUtil.Assign2Values(primDependant, 50, depDependant, 50, 0);
                            StructUtil.Assign2Values(primDependant, 51, depDependant, 51, 0);
                        }
                        //end of if dependant is son, daughter or grandson...
                        if (primDependant.ChangeMode != FieldFlags.TP1EditOrigin)
                            primDependant.ChangeMode = FieldFlags.Manual;
                        if (depDependant.ChangeMode != FieldFlags.TP1EditOrigin)
                            depDependant.ChangeMode = FieldFlags.Manual;
                    }
                    else
                    {
                        //clear any null set flags
                        primDependant.AndOrRFList(new int[] { 10, 45, 46, 47, 48, 49, 51, 52, 53, 54 }, ~(FieldFlags.Overridden | FieldFlags.Null), FieldFlags.None);
                        depDependant.AndOrRFList(new int[] { 10, 45, 46, 47, 48, 49, 51, 52, 53, 54 }, ~(FieldFlags.Overridden | FieldFlags.Null), FieldFlags.None);

                        //set necessary flags
                        primDependant.AndOrRFList(new int[] { 24, 25, 50 }, FieldFlags.AllFlags, FieldFlags.Null);
                        depDependant.AndOrRFList(new int[] { 24, 25, 50 }, FieldFlags.AllFlags, FieldFlags.Null);

                        // A field 24 still flagged Invalid from a linked pass, and still different
                        // from field 29, has Invalid replaced by Overridden on both rows.
                        // Otherwise only Invalid is cleared.
                        if (((primDependant.RF[24] & FieldFlags.Invalid) == FieldFlags.Invalid) && (primDependant[24] != primDependant[29]))
                        {
                            primDependant.AndOrRF(24, ~FieldFlags.Invalid, FieldFlags.Overridden);
                            depDependant.AndOrRF(24, ~FieldFlags.Invalid, FieldFlags.Overridden);
                        }
                        else
                        {
                            primDependant.AndOrRF(24, ~FieldFlags.Invalid, FieldFlags.None);
                            depDependant.AndOrRF(24, ~FieldFlags.Invalid, FieldFlags.None);
                        }

                        // Without a linked return, field 24 simply takes field 29 from the primary
                        // row on both rows.
                        StructUtil.Assign2Values(primDependant, 24, depDependant, 24, primDependant[29]);
                        // A nonzero field 6 above 5 selects the two-term amount, and any other
                        // nonzero value selects the single-term amount. A zero field 6 gives the
                        // single-term amount times field 32 (months), capped at the two-term
                        // amount; for example, 4 months gives four single-term amounts, or the cap
                        // if that is smaller.
                        if (primDependant[6] != decimal.Zero)
                        {
                            if (primDependant[6] > 5)
                                aTransferValue = TaxConstants.TP1ScheduleAPostSecondaryTwoTerms;
                            else
                                aTransferValue = TaxConstants.TP1ScheduleAPostSecondarySingleTerm;
                        }
                        else
                        {
                            aTransferValue = MathUtil.CFindMin(TaxConstants.TP1ScheduleAPostSecondarySingleTerm * primDependant[32], TaxConstants.TP1ScheduleAPostSecondaryTwoTerms);
                        }
                        StructUtil.Assign2Values(primDependant, 25, depDependant, 25, aTransferValue);

                        // Here the user-entered fields are exchanged with Share2Values rather than
                        // overwritten. The pairs are 10 with 10, 49 with 52, and 52 with 49, the
                        // same cross layout the linked branch uses.
                        StructUtil.Share2Values(primDependant, 10, depDependant, 10);
                        StructUtil.Share2Values(primDependant, 49, depDependant, 52);
                        StructUtil.Share2Values(primDependant, 52, depDependant, 49);
                        //depending on boundary for child type, zero either primary or secondary claim amounts
                        if ((new ArrayList { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)primDependant.B[1]))
                        {
                            // Reading CMulDiv(a, b, c) as a × b / c, the base credit is R[7] ×
                            // rate / 100. From it the positive excess of R[53] over (R[46] × rate
                            // / 100 + R[47]) is subtracted, and the result is converted back to an
                            // amount with × 100 / rate. For example, if the rate were 20 with
                            // R[7]=1000, R[53]=300, R[46]=500 and R[47]=100, this gives 200 − 100
                            // = 100, then 500.
                            aTransferValue = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CMulDiv(primDependant.R[7], TaxConstants.TP1NonRefundableCreditRate, 100) - MathUtil.CFindPos(primDependant.R[53] - ((MathUtil.CMulDiv(primDependant.R[46], TaxConstants.TP1NonRefundableCreditRate, 100) + primDependant.R[47]))), 100, TaxConstants.TP1NonRefundableCreditRate));
                            StructUtil.Assign2Values(primDependant, 50, depDependant, 50, aTransferValue);
                        }
                        else
                        {
                            StructUtil.Assign2Values(primDependant, 50, depDependant, 50, 0);
                        }
                        // Fields 51 and 54 are shared crosswise, keeping each row's own claim in
                        // 51 and the partner's in 54.
                        StructUtil.Share2Values(primDependant, 51, depDependant, 54);
                        StructUtil.Share2Values(primDependant, 54, depDependant, 51);
                    }


                    //Share dependant months (applies to both cases)
                    StructUtil.Share2Values(primDependant, 32, depDependant, 32);

                    // With the TP1 licence, the other row's field 38 becomes 100 minus the primary
                    // row's field 38, floored at zero. For example, 60 gives 40 and 120 gives 0.
                    // It is rewritten only when the stored value differs.
                    if (T1Client.TP1License)
                    {
                        aTransferValue = MathUtil.CFindPos(100 - primDependant[38]);
                        if (depDependant.PeekR(38) != aTransferValue)
                        {
                            StructUtil.InitializeValues(aTransferValue, StructUtil.ValueRef(depDependant, 38));
                        }
                    }
                }
            }
            else
            {//if there is no spouse
                // Without a spouse there is no second row, so values are written straight into the
                // single row with its indexer instead of Assign2Values.
                primDependantTable = T1Client.T1DependantTable;
                for (i = 0; i < primDependantTable.GroupCount; i++)
                {

                    primDependant = primDependantTable[i];
                    gpClient = T1Client.GPFormSet.FindClientFromList(FamilyFileList, primDependant.S[0], primDependant.PeekS(1), primDependant.PeekR(1));

                    if ((gpClient != null))
                    {
                        dependantClient = (T12011Client)gpClient.ObjectPointer;
                    }
                    else
                    {
                        dependantClient = null;
                    }

                    //share values appropriately depending if T1 relation for dependant exists or not
                    if ((dependantClient != null) && (dependantClient != T1Client))
                    {
                        //set null flags
                        primDependant.AndOrRFList(new int[] { 10, 24, 25, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 }, FieldFlags.AllFlags, FieldFlags.Null);
                        if (primDependant.ChangeMode != FieldFlags.TP1EditOrigin)
                            primDependant.ChangeMode = (FieldFlags.IsTotal | FieldFlags.EditMask);

                        // As in the spouse branch, field 24 comes from the dependant's return and
                        // is checked against field 29. Invalid is set when they differ and cleared
                        // when they match.
                        primDependant[24] = dependantClient.TP1[68];
                        if (primDependant[24] != primDependant[29])
                        {
                            primDependant.AndOrRF(24, FieldFlags.AllFlags, FieldFlags.Invalid);
                        }
                        else
                        {
                            primDependant.AndOrRF(24, ~FieldFlags.Invalid, FieldFlags.None);
                        }

                        primDependant[10] = dependantClient.TP1[80];

                        primDependant[25] = dependantClient.RL8Summary[1];
                        primDependant[45] = dependantClient.TP1OtherIncome[35];
                        primDependant[46] = dependantClient.TP1.NCSum(new[] { 49, 101, 107, 111, 113, 115, 116 });
                        primDependant[47] = dependantClient.TP1.NCSum(new[] { 208, 211, 213 });
                        primDependant[53] = dependantClient.TP1[150];
                        primDependant[48] = dependantClient.TP1ScheduleS[7];

                        aTransferValue = 0.0M; //set to zero
                        //compute tuition transfers for the max amount that can be transfered for a child
                        for (j = 0; j < dependantClient.TP1STransfer.GroupCount; j++)
                        {
                            // Only the client's name is matched here, with the same "S[4] S[3]"
                            // trimmed, case-insensitive comparison. The sum goes to field 49.
                            if (string.Compare(string.Format("{0} {1}", new[] { T1Client.T1Info.S[4], T1Client.T1Info.S[3] }).Trim(), ((TSingleGroup)dependantClient.TP1STransfer[j]).S[0], true) == 0)
                            {
                                aTransferValue += ((TSingleGroup)dependantClient.TP1STransfer[j]).R[0];
                            }
                        }
                        primDependant[49] = aTransferValue;

                        aTransferValue = 0.0M; //set to zero
                        //compute tuition transfers for the max amount that can be transfered for a child
                        for (j = 0; j < dependantClient.TP1STransfer.GroupCount; j++)
                        {
                            // The second name comes from T1Info fields 24 and 23. Transfer rows
                            // with an empty name are skipped, so that an empty second name, which
                            // trims to "", cannot match blank rows and count them.
                            if (!string.IsNullOrEmpty(((TSingleGroup)dependantClient.TP1STransfer[j]).S[0]) && (string.Compare(string.Format("{0} {1}", new[] { T1Client.T1Info.S[24], T1Client.T1Info.S[23] }).Trim(), ((TSingleGroup)dependantClient.TP1STransfer[j]).S[0], true) == 0))
                            {
                                aTransferValue = aTransferValue + ((TSingleGroup)dependantClient.TP1STransfer[j]).R[0];
                            }
                        }
                        primDependant[52] = aTransferValue;

                        //depending on boundary for child type, zero either primary or secondary claim amounts
                        if ((new ArrayList { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)primDependant.B[1]))
                        {
                            // Field 54 is zeroed because there is no partner row to mirror the
                            // claim.
                            primDependant[50] = dependantClient.TP1ScheduleT[16];
                            primDependant[51] = dependantClient.TP1ScheduleT[17];
                            primDependant[54] = decimal.Zero;

                        }
                        else
                        {
                            primDependant[50] = decimal.Zero;
                            primDependant[51] = decimal.Zero;
                            primDependant[54] = decimal.Zero;

                        }
                        //end of if dependant is son, daughter or grandson...
                        if (primDependant.ChangeMode != FieldFlags.TP1EditOrigin)
                            primDependant.ChangeMode = FieldFlags.Manual;
                    }
                    else
                    {
                        //clear any null set flags
                        primDependant.AndOrRFList(new int[] { 10, 45, 46, 47, 48, 49, 51, 52, 53, 54 }, ~(FieldFlags.Overridden | FieldFlags.Null), FieldFlags.None);

                        //set necessary flags
                        primDependant.AndOrRFList(new int[] { 24, 25, 50 }, FieldFlags.AllFlags, FieldFlags.Null);

                        if (((primDependant.RF[24] & FieldFlags.Invalid) == FieldFlags.Invalid) && (primDependant[24] != primDependant[29]))
                        {
                            // A stale Invalid on field 24 becomes Overridden, and IsTotal is
                            // cleared along with Invalid; when the condition fails, the flags are
                            // left unchanged.
                            primDependant.AndOrRF(24, ~(FieldFlags.Invalid | FieldFlags.IsTotal), FieldFlags.Overridden);
                        }
                        // Field 24 is copied from field 29, and field 25 is then derived from
                        // fields 6 and 32 exactly as in the spouse branch.
                        primDependant[24] = primDependant[29];
                        if (primDependant[6] != decimal.Zero)
                        {
                            if (primDependant[6] > 5)
                                aTransferValue = TaxConstants.TP1ScheduleAPostSecondaryTwoTerms;
                            else
                                aTransferValue = TaxConstants.TP1ScheduleAPostSecondarySingleTerm;
                        }
                        else
                        {
                            aTransferValue = MathUtil.CFindMin(TaxConstants.TP1ScheduleAPostSecondarySingleTerm * primDependant[32], TaxConstants.TP1ScheduleAPostSecondaryTwoTerms);
                        }
                        primDependant[25] = aTransferValue;
                        //depending on boundary for child type, zero either primary or secondary claim amounts
                        if ((new ArrayList { TDependantType.dtSon, TDependantType.dtDaughter, TDependantType.dtGrandchild }).Contains((TDependantType)primDependant.B[1]))
                        {
                            // This is the same credit-limited amount as in the spouse branch,
                            // written only to this row's field 50.
                            primDependant[50] = MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CMulDiv(primDependant.R[7], TaxConstants.TP1NonRefundableCreditRate, 100) - MathUtil.CFindPos(primDependant.R[53] - ((MathUtil.CMulDiv(primDependant.R[46], TaxConstants.TP1NonRefundableCreditRate, 100) + primDependant.R[47]))), 100, TaxConstants.TP1NonRefundableCreditRate));

                        }
                        else
                        {
                            primDependant[50] = decimal.Zero;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Calculates sum of RL3 Box amounts filtered by Country
        /// </summary>
        /// <param name="T1Client">T1 Client</param>
        /// <param name="Box">Box number</param>
        /// <param name="Country">Country abbreviation</param>
        /// <returns>Sum of percentage eligible with exchange rate</returns>
        /// <remarks></remarks>
        public static decimal SumRL3Box(T12011Client T1Client, int Box, string Country)
        {
            // Accumulates one CDollar-rounded amount per matching entry, so rounding happens
            // before the entries are added.
            decimal aValue = 0M;
            T12011Client aSpouse;
            TSingleGroup aRL3TableEntry;
            decimal aExchangeRate;
            // Walks the client's table from last to first; each entry is visited exactly once.
            int index = T1Client.RL3Table.GroupCount - 1;
            while (index >= 0)
            {
                aRL3TableEntry = T1Client.RL3Table[index];
                // An empty Country matches every entry; otherwise the country in text field 1 must
                // equal Country ignoring case through ToLower.
                if (Country == string.Empty || aRL3TableEntry.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
                {
                    // Field 2 holds the exchange rate scaled by 1,000,000, so 1,250,000 means
                    // 1.25. A zero rate is treated as 1, leaving the amount unconverted.
                    aExchangeRate = aRL3TableEntry[2] / 1000000.00M;
                    if (aExchangeRate == decimal.Zero)
                        aExchangeRate = 1.0M;
                    // The client's share percentage is field 0. For example, a box of 400 at rate
                    // 1.25 and 50 percent adds CDollar(250).
                    aValue = aValue + MathUtil.CDollar(aRL3TableEntry[Box] * aExchangeRate * (aRL3TableEntry[0] / 100.0m));
                }

                index -= 1;
            }

            // The spouse's entries are added too. For them the percentage is read from field 1
            // instead of field 0.
            aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                index = aSpouse.RL3Table.GroupCount - 1;
                while (index >= 0)
                {
                    aRL3TableEntry = aSpouse.RL3Table[index];
                    if (Country == string.Empty || aRL3TableEntry.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
                    {
                        aExchangeRate = aRL3TableEntry[2] / 1000000.00M;
                        if (aExchangeRate == decimal.Zero)
                            aExchangeRate = 1.0M;
                        aValue = aValue + MathUtil.CDollar(aRL3TableEntry[Box] * aExchangeRate * (aRL3TableEntry[1] / 100.0m));
                    }

                    index -= 1;
                }
            }

            return aValue;
        }

        /// <summary>
        /// Calculates sum of RL3 Box amounts for a given box number
        /// </summary>
        /// <param name="T1Client">T1 Client</param>
        /// <param name="Box">Box number</param>
        /// <returns>Sum of the 100% value of the box</returns>
        /// <remarks></remarks>
        public static decimal SumRL3Box(T12011Client T1Client, int Box) => SumRL3Box(T1Client, Box, string.Empty);

        /// <summary>
        /// Sums the box over the client's RL1 entries whose byte field 0 is zero. There is no
        /// spouse pass, rate or rounding here.
        /// </summary>
        public static decimal SumRL1Box(T12011Client T1Client, int Box)
        {
            decimal aValue = 0M;
            int index = 0;
            while (index < T1Client.RL1Table.GroupCount)
            {
                TSingleGroup aRL1TableEntry = T1Client.RL1Table[index];
                if (aRL1TableEntry.B[0] == 0)
                    aValue = aValue + aRL1TableEntry[Box];

                index += 1;
            }

            return aValue;
        }

        /// <summary>
        /// Adds field 1 of each entry only when it exactly equals field 21 plus field 43. For
        /// example, 300 and 200 with field 1 at 500 adds 500, while field 1 at 600 adds nothing.
        /// </summary>
        public static decimal SumRL1BenefitsIncomeToExclude(T12011Client T1Client)
        {
            decimal aValue = 0M;
            decimal aCriteriaValue;
            TSingleGroup aRL1TableEntry;

            for (int index = 0, loopTo = T1Client.RL1Table.GroupCount - 1; index <= loopTo; index++)
            {
                aRL1TableEntry = T1Client.RL1Table[index];
                // Null entries in the table are skipped.
                if (!ReferenceEquals(aRL1TableEntry, null))
                {
                    aCriteriaValue = aRL1TableEntry[21] + aRL1TableEntry[43];
                    if (aRL1TableEntry[1] == aCriteriaValue)
                        aValue = aValue + aCriteriaValue;
                }
            }

            return aValue;
        }

        /// <summary>
        /// Only entries with byte field 1 equal to 1 count. The rate is field 2 scaled by 1,000,000
        /// (zero means 1); the client's percentage is field 8 and the spouse's is field 1.
        /// </summary>
        public static decimal SumRL18Box(T12011Client T1Client, int Box)
        {
            decimal aValue = 0M;
            T12011Client aSpouse;
            TSingleGroup aRL18TableEntry;
            decimal aExchangeRate;

            for (int index = 0, loopTo = T1Client.RL18Table.GroupCount - 1; index <= loopTo; index++)
            {
                aRL18TableEntry = T1Client.RL18Table[index];
                if (aRL18TableEntry.B[1] == 1)
                {
                    aExchangeRate = aRL18TableEntry[2] / 1000000.00M;
                    if (aExchangeRate == decimal.Zero)
                        aExchangeRate = 1.0M;
                    aValue = aValue + MathUtil.CDollar(aRL18TableEntry[Box] * aExchangeRate * (aRL18TableEntry[8] / 100.0m));
                }
            }

            aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo1 = aSpouse.RL18Table.GroupCount - 1; index <= loopTo1; index++)
                {
                    aRL18TableEntry = aSpouse.RL18Table[index];
                    if (aRL18TableEntry.B[1] == 1)
                    {
                        aExchangeRate = aRL18TableEntry[2] / 1000000.00M;
                        if (aExchangeRate == decimal.Zero)
                            aExchangeRate = 1.0M;
                        aValue = aValue + MathUtil.CDollar(aRL18TableEntry[Box] * aExchangeRate * (aRL18TableEntry[1] / 100.0m));
                    }
                }
            }

            return aValue;
        }

        /// <summary>
        /// Calculates sum of RL16 Box amounts filtered by Country
        /// </summary>
        /// <param name="T1Client">T1 Client</param>
        /// <param name="Box">Box number</param>
        /// <param name="Country">Country abbreviation</param>
        /// <returns>Sum of percentage eligible with exchange rate</returns>
        /// <remarks></remarks>
        public static decimal SumRL16Box(T12011Client T1Client, int[] Box, string Country, decimal Rate)
        {
            // For each matching entry, the listed boxes are added first, then converted with field
            // 17 as the scaled rate and field 6 as the client's percentage. The amount is rounded
            // with CDollar and only then multiplied by Rate. Boxes of 100 and 50 at rate 0, 100
            // percent and Rate 1 add 150.
            decimal aValue = 0M;
            T12011Client aSpouse;
            TSingleGroup aRL16TableEntry;
            decimal aExchangeRate;
            decimal aBoxAmount;
            int i;
            for (int index = 0, loopTo = T1Client.RL16Table.GroupCount - 1; index <= loopTo; index++)
            {
                aRL16TableEntry = T1Client.RL16Table[index];
                // An empty Country matches all entries, as in SumRL3Box.
                if (Country == string.Empty || aRL16TableEntry.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
                {
                    aExchangeRate = aRL16TableEntry[17] / 1000000.00M;
                    if (aExchangeRate == decimal.Zero)
                        aExchangeRate = 1.0M;
                    aBoxAmount = 0M;
                    for (i = 0; i <= Box.GetUpperBound(0); i++)
                        aBoxAmount = aBoxAmount + aRL16TableEntry[Box[i]];
                    aValue = aValue + MathUtil.CDollar(aBoxAmount * aExchangeRate * (aRL16TableEntry[6] / 100.0m)) * Rate;
                }
            }

            aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo1 = aSpouse.RL16Table.GroupCount - 1; index <= loopTo1; index++)
                {
                    aRL16TableEntry = aSpouse.RL16Table[index];
                    if (Country == string.Empty || aRL16TableEntry.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
                    {
                        aExchangeRate = aRL16TableEntry[17] / 1000000.00M;
                        if (aExchangeRate == decimal.Zero)
                            aExchangeRate = 1.0M;
                        aBoxAmount = 0M;
                        for (i = 0; i <= Box.GetUpperBound(0); i++)
                            aBoxAmount = aBoxAmount + aRL16TableEntry[Box[i]];
                        // Spouse entries use field 0 as the percentage instead of field 6.
                        aValue = aValue + MathUtil.CDollar(aBoxAmount * aExchangeRate * (aRL16TableEntry[0] / 100.0m)) * Rate;
                    }
                }
            }

            return aValue;
        }

        /// <summary>
        /// Calculates sum of RL16 Box amounts for a given box number
        /// </summary>
        /// <param name="T1Client">T1 Client</param>
        /// <param name="Box">Box number</param>
        /// <returns>Sum of the 100% value of the box</returns>
        /// <remarks></remarks>
        public static decimal SumRL16Box(T12011Client T1Client, params int[] Box)
        {
            // With an empty Country and a Rate of 1, every entry counts and the total is not
            // scaled.
            return SumRL16Box(T1Client, Box, string.Empty);
        }

        /// <summary>
        /// Calculates sum of RL16 Box amounts for a given box number
        /// </summary>
        /// <param name="T1Client">T1 Client</param>
        /// <param name="Box">Box number</param>
        /// <param name="Country">Country Abbreviation</param>
        /// <returns>Sum of the 100% value of the box</returns>
        /// <remarks></remarks>
        public static decimal SumRL16Box(T12011Client T1Client, int[] Box, string Country)
        {
            // Fixes Rate at 1 so the per-entry rounded amounts are added unscaled.
            return SumRL16Box(T1Client, Box, Country, 1.0M);
        }

        /// <summary>
        /// The test parses as (B[Question] == 1) == QFlag. A true QFlag keeps entries whose flag is
        /// 1, and a false QFlag keeps every other value, not only 0. The client's percentage is
        /// field 47 and the spouse's is field 46.
        /// </summary>
        public static decimal SumRL15Box(T12011Client T1Client, int Box, int Question, bool QFlag)
        {
            decimal aValue = 0M;

            for (int index = 0, loopTo = T1Client.RL15Table.GroupCount - 1; index <= loopTo; index++)
            {
                TSingleGroup aRL15TableEntry = T1Client.RL15Table[index];
                if (aRL15TableEntry.B[Question] == 1 == QFlag)
                    aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[47] / 100.0M));
            }

            T12011Client aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo1 = aSpouse.RL15Table.GroupCount - 1; index <= loopTo1; index++)
                {
                    TSingleGroup aRL15TableEntry = aSpouse.RL15Table[index];
                    if (aRL15TableEntry.B[Question] == 1 == QFlag)
                        aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[46] / 100.0M));
                }
            }

            return aValue;
        }

        /// <summary>
        /// Same totals as SumRL15Box without the question filter: every entry of both returns
        /// counts.
        /// </summary>
        public static decimal SumRL15Table(T12011Client T1Client, int Box)
        {
            decimal aValue = 0M;

            for (int index = 0, loopTo = T1Client.RL15Table.GroupCount - 1; index <= loopTo; index++)
            {
                TSingleGroup aRL15TableEntry = T1Client.RL15Table[index];
                aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[47] / 100.0M));
            }


            T12011Client aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo1 = aSpouse.RL15Table.GroupCount - 1; index <= loopTo1; index++)
                {
                    TSingleGroup aRL15TableEntry = aSpouse.RL15Table[index];
                    aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[46] / 100.0M));
                }
            }

            return aValue;
        }

        /// <summary>
        /// Each box of each entry is rounded separately, so three boxes over two entries make six
        /// CDollar amounts.
        /// </summary>
        public static decimal SumRL15Table(T12011Client T1Client, int[] Box)
        {
            decimal aValue = 0M;
            T12011Client aSpouse;
            TSingleGroup aRL15TableEntry;
            int i;
            for (int index = 0, loopTo = T1Client.RL15Table.GroupCount - 1; index <= loopTo; index++)
            {
                aRL15TableEntry = T1Client.RL15Table[index];
                for (i = Box.GetLowerBound(0); i <= Box.GetUpperBound(0); i++)
                    aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box[i]] * (aRL15TableEntry[47] / 100.0m));
            }

            aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo1 = aSpouse.RL15Table.GroupCount - 1; index <= loopTo1; index++)
                {
                    aRL15TableEntry = aSpouse.RL15Table[index];
                    for (i = Box.GetLowerBound(0); i <= Box.GetUpperBound(0); i++)
                        aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box[i]] * (aRL15TableEntry[46] / 100.0m));
                }
            }

            return aValue;
        }

        /// <summary>
        /// Country is matched with String.Compare, which compares case-sensitively, against text
        /// field 3. The client's percentage is field 47 and the spouse's is field 46.
        /// </summary>
        public static decimal SumFTCRL15Box(T12011Client T1Client, int Box, string Country)
        {
            decimal aValue = 0M;
            T12011Client aSpouse;
            TSingleGroup aRL15TableEntry;
            for (int index = 0, loopTo = T1Client.RL15Table.GroupCount - 1; index <= loopTo; index++)
            {
                aRL15TableEntry = T1Client.RL15Table[index];
                if (String.Compare(aRL15TableEntry.S[3], Country) == 0)
                {
                    aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[47] / 100.0M));
                }

            }

            aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo1 = aSpouse.RL15Table.GroupCount - 1; index <= loopTo1; index++)
                {
                    aRL15TableEntry = aSpouse.RL15Table[index];
                    if (String.Compare(aRL15TableEntry.S[3], Country) == 0)
                    {
                        aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[46] / 100.0M));
                    }
                }
            }

            return aValue;
        }

        /// <summary>
        /// An entry counts once if byte field 1 equals any value in ConditionArray, so repeated
        /// values do not double it and an empty array counts nothing. The client's country match
        /// uses String.Compare; the spouse's uses ToLower on both sides.
        /// </summary>
        public static decimal SumFTCRL15Box(T12011Client T1Client, int Box, int[] ConditionArray, string Country)
        {
            decimal aValue = 0M;
            int i, j;
            T12011Client aSpouse;
            TSingleGroup aRL15TableEntry;
            bool aConditionint;
            for (i = 0; i < T1Client.RL15Table.GroupCount; i++)
            {
                aRL15TableEntry = T1Client.RL15Table[i];
                if (String.Compare(aRL15TableEntry.S[3], Country) == 0)
                {
                    aConditionint = false;
                    for (j = 0; j < ConditionArray.Length; j++)
                    {
                        if (aRL15TableEntry.B[1] == ConditionArray[j])
                        {
                            aConditionint = true;
                        }
                    }
                    if (aConditionint)
                    {
                        aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[47] / 100.0m));
                    }
                }
            }

            aSpouse = (T12011Client)T1Client.Spouse;
            if (aSpouse != null)
            {
                for (int index = 0, loopTo2 = aSpouse.RL15Table.GroupCount - 1; index <= loopTo2; index++)
                {
                    aRL15TableEntry = aSpouse.RL15Table[index];
                    if (aRL15TableEntry.S[3].ToLower().CompareTo(Country.ToLower()) == 0)
                    {
                        aConditionint = false;
                        for (int i1 = 0, loopTo1 = ConditionArray.GetUpperBound(0); i1 <= loopTo1; i1++)
                        {
                            if (aRL15TableEntry.B[1] == ConditionArray[i1])
                            {
                                aConditionint = true;
                            }
                        }
                        if (aConditionint)
                        {
                            aValue = aValue + MathUtil.CDollar(aRL15TableEntry[Box] * (aRL15TableEntry[46] / 100.0m));
                        }
                    }
                }
            }

            return aValue;
        }

        /// <summary>
        /// Works on whatever group is passed and adds raw box values, with no percentage, rate or
        /// rounding. QFlag follows the same rule as in SumRL15Box.
        /// </summary>
        public static decimal SumRL11Box(TExpandingGroup Sourcegroup, int Box, int Question, bool QFlag)
        {
            decimal aValue = 0M;

            for (int index = 0, loopTo = Sourcegroup.GroupCount - 1; index <= loopTo; index++)
            {
                TSingleGroup aRL11TableEntry = Sourcegroup[index];
                if (aRL11TableEntry.B[Question] == 1 == QFlag)
                    aValue = aValue + aRL11TableEntry[Box];
            }

            return aValue;
        }

        /// <summary>
        /// Only the client's table is read. An empty Country matches every entry, and Rate is
        /// applied to each entry before CDollar rounding.
        /// </summary>
        public static decimal SumRL25Box(T12011Client T1Client, int Box, string Country, decimal Rate)
        {
            decimal aValue = 0M;
            for (int index = 0, loopTo = T1Client.RL25Table.GroupCount - 1; index <= loopTo; index++)
            {
                TSingleGroup aRL25TableEntry = T1Client.RL25Table[index];
                if (aRL25TableEntry.S[1].ToLower().CompareTo(Country.ToLower()) == 0 || Country == string.Empty)
                    aValue = aValue + MathUtil.CDollar(aRL25TableEntry[Box] * Rate);
            }

            return aValue;
        }

        /// <summary>
        /// Every entry of the client's foreign table counts. Field 1 is the rate scaled by
        /// 1,000,000, with zero treated as 1, and each converted amount is rounded with CDollar.
        /// </summary>
        public static decimal SumTP1ForeignBox(T12011Client T1Client, int Box)
        {
            decimal aValue = 0M;
            decimal aExchangeRate;

            for (int index = 0, loopTo = T1Client.TP1ForeignTable.GroupCount - 1; index <= loopTo; index++)
            {
                TSingleGroup aTP1ForeignTableEntry = T1Client.TP1ForeignTable[index];
                aExchangeRate = aTP1ForeignTableEntry[1] / 1000000.00M;
                if (aExchangeRate == decimal.Zero)
                    aExchangeRate = 1.0M;
                aValue = aValue + MathUtil.CDollar(aTP1ForeignTableEntry[Box] * aExchangeRate);
            }

            return aValue;
        }

        #endregion
    }
}
