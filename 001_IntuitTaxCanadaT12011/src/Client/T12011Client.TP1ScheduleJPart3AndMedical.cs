/*
 * Works out a set of Quebec TP1 amounts for a client and, where given, a spouse, writing each
 * result into numbered fields of the client's groups. The Schedule J part 3 calculation first
 * checks eligibility, then caps rent and other expense lines, subtracts a share of family income
 * above a threshold, and clears its outputs when the client no longer qualifies. The Schedule J
 * sum at field 133 reads field 12 of every TP1029MD5 copy, which CalcTP1029MD5 fills, so it
 * reflects whatever that method last wrote. The medical table transfer rebuilds TP1MedicalTable
 * from four T1 dependant tables and sets its claim column, and CalcTP1Medical then sums that
 * column. The remaining helpers answer yes/no questions from Schedule K boxes and T4 rows, or
 * count eligible months from birth and end dates and T4AP rows.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine.Util;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Util;


namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Takes the client and a spouse that may be null. Fields 168 and 149 can hold either user
        /// input or values copied here, and only copied values, marked with the App flag, are ever
        /// reset to zero.
        /// </summary>
        public static void CalcTP1ScheduleJPart3(T12011Client T1Client, T12011Client T1Spouse)
        {
            // The four rate and threshold fields are written before any eligibility test, so they
            // stay filled even when every computed field below is cleared.
            T1Client.TP1ScheduleJ[124] = (decimal)TaxConstants.TP1JHousingCreditRate;
            T1Client.TP1ScheduleJ[151] = TaxConstants.TP1JFamilyRevenueThreshold;
            T1Client.TP1ScheduleJ[156] = (decimal)TaxConstants.TP1JEligibleCostofServicesRate;
            T1Client.TP1ScheduleJ[159] = (decimal)TaxConstants.TP1JHomeSupportCreditRate;
            // All four tests must hold: T1Info[3] is positive and below Age70BirthDate, the
            // bankrupt status is not Bankrupt, T1Info.B[11] is 6, and the residency is Resident or
            // PartYear. If any test fails, control skips to the clearing at the end.
            if (((T1Client.T1Info[3] < TaxConstants.Age70BirthDate) && !(T1Client.T1Info[3] <= 0M)) && (!new ArrayList(new Intuit.Tax.Canada.T1.Client.BankruptStatus[] { Intuit.Tax.Canada.T1.Client.BankruptStatus.Bankrupt }).Contains((Intuit.Tax.Canada.T1.Client.BankruptStatus)T1Client.Bankrupt.B[1]) && ((T1Client.T1Info.B[11] == 6) && new ArrayList(new TResidencyStatus[] { TResidencyStatus.Resident, TResidencyStatus.PartYear }).Contains((TResidencyStatus)T1Client.T1Info.B[28]))))
            {
                // If either T1Info[5] or T1Info[6] is nonzero, the else branch clears the outputs
                // instead of computing them.
                if ((T1Client.T1Info[5] == 0M) && (T1Client.T1Info[6] == 0M))
                {
                    // When TP1Calc.B[2] is zero or less, nothing is computed or cleared, and the
                    // early return leaves every field as it was.
                    if (T1Client.TP1Calc.B[2] > 0)
                    {
                        decimal maxAmount;
                        if (T1Spouse != null)
                        {
                            // Marks field 168 as app-set before copying the spouse's expense
                            // total. The reset branch below uses this flag to tell app-filled
                            // values from user-entered ones.
                            T1Client.TP1ScheduleJ.AndOrRF(168, ~((FieldFlags)0L), FieldFlags.App);
                            T1Client.TP1ScheduleJ[168] = T1Spouse.TP1ScheduleJExpenseTotals[6];
                        }
                        else if (T1Client.TP1ScheduleJ.RF[168] == FieldFlags.App)
                        {
                            // With no spouse, a value that was copied earlier is wiped. A
                            // user-typed value is kept because its flags do not equal App exactly.
                            T1Client.TP1ScheduleJ[168] = 0M;
                            // The AND mask clears the two lowest flag bits and the OR adds none,
                            // so the field no longer compares equal to App.
                            T1Client.TP1ScheduleJ.AndOrRF(168, ~((FieldFlags)3L), (FieldFlags)0L);
                        }
                        // Writes the combined couple expense total into both 169 and 170, so both
                        // fields always match.
                        StructUtil.Assign2Values(T1Client.TP1ScheduleJ, 169, T1Client.TP1ScheduleJ, 170, T1Client.TP1ScheduleJExpenseTotals[6] + T1Client.TP1ScheduleJ[168]);
                        // Takes the rate as a percentage and rounds to dollars; for example, 1,000
                        // at a rate of 20 gives 200.
                        T1Client.TP1ScheduleJ[125] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleJ[122], T1Client.TP1ScheduleJ[124], 100.0M));
                        T1Client.TP1ScheduleJ[126] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleJ[123], T1Client.TP1ScheduleJ[124], 100.0M));
                        // Each rounded rate amount is multiplied by its own factor in 127 or 128,
                        // and the product is rounded again.
                        T1Client.TP1ScheduleJ[129] = MathUtil.CDollar(T1Client.TP1ScheduleJ[125] * T1Client.TP1ScheduleJ[127]);
                        T1Client.TP1ScheduleJ[130] = MathUtil.CDollar(T1Client.TP1ScheduleJ[126] * T1Client.TP1ScheduleJ[128]);
                        decimal rentTotal = T1Client.TP1ScheduleJ.Sum(129, 130);
                        // The rent ceiling is rounded to dollars before it is multiplied by
                        // MonthsInAYear, so it is always twelve times a whole-dollar figure.
                        maxAmount = MathUtil.CDollar(MathUtil.CMulDiv(TaxConstants.TP1JApartmentBuildingMaxRent, (decimal)TaxConstants.TP1JHousingCreditRate, 100.0M) * TaxConstants.MonthsInAYear);
                        // The same local is reused for the home support ceiling below, so this
                        // value must be used here before the switch overwrites it.
                        T1Client.TP1ScheduleJ[131] = MathUtil.CFindMin(rentTotal, maxAmount);
                        // Sums field 12 across all TP1029MD5 copies, which is the pro-rated amount
                        // CalcTP1029MD5 puts in each copy.
                        T1Client.TP1ScheduleJ[133] = ((TMultiForm)T1Client.TP1029MD5).SumForms(12);
                        T1Client.TP1ScheduleJ[146] = T1Client.TP1ScheduleJ.Sum(142, 145);
                        // B[8] selects the expense ceiling. Both 0 and any value outside 1 to 5
                        // give a zero ceiling, which caps eligible expenses at zero.
                        switch (T1Client.TP1ScheduleJ.B[8])
                        {
                            case 0:
                                maxAmount = 0M;
                                break;

                            case 1:
                                maxAmount = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesAutonomous;
                                break;

                            case 2:
                                maxAmount = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesNonAutonomous;
                                break;

                            case 3:
                                maxAmount = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesBothSpouses;
                                break;

                            case 4:
                                maxAmount = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesBothSpousesOneNonAutonomous;
                                break;

                            case 5:
                                maxAmount = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesBothSpousesBothNonAutonomous;
                                break;

                            default:
                                maxAmount = 0M;
                                break;
                        }
                        // Eligible expenses are the sum of the four expense lines, capped at the
                        // chosen ceiling. The result goes into both 147 and 154.
                        StructUtil.Assign2Values(T1Client.TP1ScheduleJ, 147, T1Client.TP1ScheduleJ, 154, MathUtil.CFindMin(T1Client.TP1ScheduleJ.NCSum(new int[] { 170, 131, 133, 146 }), maxAmount));
                        // Family income starts with the client's TP1 line plus the
                        // bankruptcy-period amount. When TP1.B[4] is 2, the spouse's figure is
                        // added in 149 below.
                        T1Client.TP1ScheduleJ[148] = T1Client.TP1[68] + T1Client.Bankrupt[30];
                        // If no spouse return is attached, T1Info[8] supplies the spouse income
                        // instead. In both cases 149 is marked App first, so a later run that no
                        // longer includes the spouse can wipe it.
                        if (T1Client.TP1.B[4] == 2)
                        {
                            T1Client.TP1ScheduleJ.AndOrRF(149, ~((FieldFlags)0L), FieldFlags.App);
                            if (T1Spouse != null)
                            {
                                T1Client.TP1ScheduleJ[149] = T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
                            }
                            else
                            {
                                T1Client.TP1ScheduleJ[149] = T1Client.T1Info[8];
                            }
                        }
                        else if (T1Client.TP1ScheduleJ.RF[149] == FieldFlags.App)
                        {
                            T1Client.TP1ScheduleJ[149] = 0M;
                            T1Client.TP1ScheduleJ.AndOrRF(149, ~((FieldFlags)3L), (FieldFlags)0L);
                        }
                        // Combined family income. 152 and 158 are derived from it by subtracting
                        // the threshold at 151.
                        T1Client.TP1ScheduleJ[150] = T1Client.TP1ScheduleJ.Sum(148, 149);
                        // The income above the threshold is never negative. It is written to both
                        // 152 and 158, and 158 drives the reduction at 160.
                        StructUtil.Assign2Values(T1Client.TP1ScheduleJ, 152, T1Client.TP1ScheduleJ, 158, MathUtil.CFindPos(T1Client.TP1ScheduleJ[150] - T1Client.TP1ScheduleJ[151]));
                        // This must run before line 107, which reads 156, the rate that may
                        // depend on the autonomy status.
                        CalcTP1ScheduleJ_CalcAutonomyStatus(T1Client);
                        // Credit before reduction: eligible expenses times the rate in 156, as a
                        // percentage. For example, 5,000 at 30 gives 1,500.
                        T1Client.TP1ScheduleJ[157] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleJ[154], T1Client.TP1ScheduleJ[156], 100.0M));
                        // Income reduction: the excess income in 158 times the rate in 159. For
                        // example, 10,000 above the threshold at 3 gives 300, which is taken off
                        // 157 at field 24.
                        T1Client.TP1ScheduleJ[160] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleJ[158], T1Client.TP1ScheduleJ[159], 100.0M));
                        // Sums column 0 of the receipts table, whatever B[7] is. Field 161 only
                        // passes it on when B[7] is not 2.
                        T1Client.TP1ScheduleJ[174] = T1Client.TP1ScheduleJ2ReceiptsTable.SumSlips(0);
                        // B[7] equal to 2 suppresses the advance payments at 161. Only B[7] equal
                        // to 1 produces a credit at 24, floored at zero after the income
                        // reduction.
                        if (T1Client.TP1ScheduleJ.B[7] == 2)
                        {
                            T1Client.TP1ScheduleJ[161] = 0M;
                        }
                        else
                        {
                            T1Client.TP1ScheduleJ[161] = T1Client.TP1ScheduleJ[174];
                        }
                        if (T1Client.TP1ScheduleJ.B[7] == 1)
                        {
                            T1Client.TP1ScheduleJ[24] = MathUtil.CFindPos(T1Client.TP1ScheduleJ[157] - T1Client.TP1ScheduleJ[160]);
                        }
                        else
                        {
                            T1Client.TP1ScheduleJ[24] = 0M;
                        }
                    }
                    // Returning here skips the clearing at the end of the method, which would
                    // otherwise undo the results just computed.
                    return;
                }
                else
                {
                    // Same clearing as the ineligible path below. Input fields such as 122, 123,
                    // 127 and 128 are left untouched.
                    T1Client.TP1ScheduleJ.ClearReals(new int[] { 169, 170, 125, 126, 130, 131, 133, 146, 147, 154, 148, 150, 152, 158, 157, 160, 24 });
                    // Only values this method copied in are wiped. User-entered spouse income and
                    // spouse expenses survive the clearing.
                    if (T1Client.TP1ScheduleJ.RF[149] == FieldFlags.App)
                    {
                        T1Client.TP1ScheduleJ[149] = 0M;
                        T1Client.TP1ScheduleJ.AndOrRF(149, ~((FieldFlags)3L), (FieldFlags)0L);
                    }
                    if (T1Client.TP1ScheduleJ.RF[168] == FieldFlags.App)
                    {
                        T1Client.TP1ScheduleJ[168] = 0M;
                        T1Client.TP1ScheduleJ.AndOrRF(168, ~((FieldFlags)3L), (FieldFlags)0L);
                    }
                    return;
                }
            }
            // Reached only when the eligibility test at the top fails. It clears the same set of
            // computed fields and app-set values as the branch above.
            T1Client.TP1ScheduleJ.ClearReals(new int[] { 169, 170, 125, 126, 130, 131, 133, 146, 147, 154, 148, 150, 152, 158, 157, 160, 24 });
            if (T1Client.TP1ScheduleJ.RF[149] == FieldFlags.App)
            {
                T1Client.TP1ScheduleJ[149] = 0M;
                T1Client.TP1ScheduleJ.AndOrRF(149, ~((FieldFlags)3L), (FieldFlags)0L);
            }
            if (T1Client.TP1ScheduleJ.RF[168] == FieldFlags.App)
            {
                T1Client.TP1ScheduleJ[168] = 0M;
                T1Client.TP1ScheduleJ.AndOrRF(168, ~((FieldFlags)3L), (FieldFlags)0L);
            }
        }

        /// <summary>
        /// Runs only when TP1Calc.B[2] is positive, the same gate used by the Schedule J
        /// calculation. Each copy receives the tax year and identity strings from T1Info and TP1,
        /// then its own pro-rated amount.
        /// </summary>
        public static void CalcTP1029MD5(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                for (int i = 0; i < T1Client.TP1029MD5.CopyCount; i++)
                {
                    TSingleGroup group = T1Client.TP1029MD5[i];
                    group[9] = TaxConstants.TaxYear;
                    group.S[0] = T1Client.T1Info.S[4];
                    group.S[1] = T1Client.T1Info.S[3];
                    group.S[2] = T1Client.T1Info.S[5];
                    group.S[3] = T1Client.TP1.S[3];
                    group.S[4] = T1Client.TP1.S[4];
                    group.S[5] = T1Client.TP1.S[6];
                    group.S[6] = T1Client.TP1.S[7];
                    group.S[7] = T1Client.TP1.S[8];
                    group[8] = T1Client.T1Info[7];
                    // The ratio is group[3] as a percentage of group[11], capped at 100. For
                    // example, 30 of 60 gives 50, and 90 of 60 gives 100.
                    decimal ratio = MathUtil.CFindMin(MathUtil.CMulDiv(group[3], 100M, group[11]), 100M);
                    group[10] = MathUtil.CDollar(ratio);
                    // Uses the unrounded ratio, so field 10 can show a rounded figure that differs
                    // slightly from the one used here. For example, 1,000 at 50 gives 500.
                    group[12] = MathUtil.CDollar(MathUtil.CMulDiv(group[2], ratio, 100M));
                }
            }
        }

        /// <summary>
        /// When T1Info.B[22] is 1, Schedule K applies whatever the exemption boxes say. For any
        /// other value it applies unless one of them is set.
        /// </summary>
        public static bool TP1KApplies(T12011Client T1Client)
        {
            if (T1Client.T1Info.B[22] != 1)
            {
                return !TP1KExempt(T1Client);
            }
            return true;
        }

        /// <summary>
        /// True when any of thirteen Schedule K boxes equals 1. Any other value in a box does not
        /// count as set.
        /// </summary>
        public static bool TP1KExempt(T12011Client T1Client)
        {
            return (T1Client.TP1ScheduleK.B[12] == 1) || (T1Client.TP1ScheduleK.B[13] == 1) || (T1Client.TP1ScheduleK.B[14] == 1) || (T1Client.TP1ScheduleK.B[27] == 1) || (T1Client.TP1ScheduleK.B[28] == 1) || (T1Client.TP1ScheduleK.B[29] == 1) || (T1Client.TP1ScheduleK.B[40] == 1) || (T1Client.TP1ScheduleK.B[43] == 1) || (T1Client.TP1ScheduleK.B[44] == 1) || (T1Client.TP1ScheduleK.B[57] == 1) || (T1Client.TP1ScheduleK.B[58] == 1) || (T1Client.TP1ScheduleK.B[80] == 1) || (T1Client.TP1ScheduleK.B[81] == 1);
        }

        /// <summary>
        /// For each row, the claim column 2 gets the amount from column 1 only when the row's
        /// column 0 lies between TP1Medical[0] and TP1Medical[1], both ends included. Otherwise it
        /// gets zero. For example, with bounds 10 and 20, rows at 10 and 20 keep their amounts and
        /// a row at 21 gets zero.
        /// </summary>
        public static void TransferMedicalTable_TP1MedicalClaim(TExpandingGroup MedicalTable, TSingleGroup TP1Medical)
        {
            for (int i = MedicalTable.GroupCount - 1; i >= 0; i--)
            {
                TSingleGroup group = MedicalTable[i];
                if ((group[0] >= TP1Medical[0]) && (group[0] <= TP1Medical[1]))
                {
                    group[2] = group[1];
                }
                else
                {
                    group[2] = 0M;
                }
            }
        }

        /// <summary>
        /// The spouse's table is used as the source only when the spouse exists and its
        /// TP1MedicalTable has the Calc change flag. Otherwise the client's table is used, and the
        /// unused return, if any, receives the shared result at the end.
        /// </summary>
        public static void TransferMedicalTable(T12011Client T1Client, T12011Client T1Spouse)
        {
            T12011Client client;
            int index;
            TSingleGroup group;
            TSingleGroup target;
            T12011Client otherClient;
            if ((T1Spouse != null) && (T1Spouse.TP1MedicalTable.Changes & TGroupStateFlags.Calc) != TGroupStateFlags.None)
            {
                client = T1Spouse;
                otherClient = T1Client;
            }
            else
            {
                client = T1Client;
                otherClient = T1Spouse;
            }
            if (client.T1MedicalTableDependants.GroupCount > 0)
            {
                index = 0;
                // The loop bound leaves out the last row of each source table. This holds for all
                // four source tables.
                while (index <= (client.T1MedicalTableDependants.GroupCount - 2))
                {
                    group = client.T1MedicalTableDependants[index];
                    // An existing link is reused, so later runs update the same TP1 row instead of
                    // adding a duplicate. A new row is added and linked only the first time.
                    target = group.FindLinkSingle(client.TP1MedicalTable);
                    if (target == null)
                    {
                        target = client.TP1MedicalTable[client.TP1MedicalTable.AddGroup()];
                        group.AddLink(target);
                    }
                    target[0] = group[0];
                    target.S[0] = group.S[0];
                    target.S[1] = group.S[1];
                    target.S[2] = group.S[2];
                    target.B[0] = group.B[0];
                    target[1] = group[1];
                    index++;
                }
            }
            if (client.T1MedicalTableOtherDependant1st.GroupCount > 0)
            {
                // Each row of the first other-dependant table takes its owner name from row 0 of
                // T1MedicalTableDependantsOther. Its own strings move over by one column, S[0] to
                // S[1] and S[1] to S[2].
                string ownerName = ((TSingleGroup)client.T1MedicalTableDependantsOther[0]).S[0];
                for (index = 0; index <= (client.T1MedicalTableOtherDependant1st.GroupCount - 2); index++)
                {
                    group = client.T1MedicalTableOtherDependant1st[index];
                    target = group.FindLinkSingle(client.TP1MedicalTable);
                    if (target == null)
                    {
                        target = client.TP1MedicalTable[client.TP1MedicalTable.AddGroup()];
                        group.AddLink(target);
                    }
                    target[0] = group[0];
                    target.S[0] = ownerName;
                    target.S[1] = group.S[0];
                    target.S[2] = group.S[1];
                    target.B[0] = group.B[0];
                    target[1] = group[1];
                }
            }
            if (client.T1MedicalTableOtherDependant2nd.GroupCount > 0)
            {
                // Same copy as above, with the name taken from row 1 of
                // T1MedicalTableDependantsOther.
                string name = ((TSingleGroup)client.T1MedicalTableDependantsOther[1]).S[0];
                for (index = 0; index <= (client.T1MedicalTableOtherDependant2nd.GroupCount - 2); index++)
                {
                    group = client.T1MedicalTableOtherDependant2nd[index];
                    target = group.FindLinkSingle(client.TP1MedicalTable);
                    if (target == null)
                    {
                        target = client.TP1MedicalTable[client.TP1MedicalTable.AddGroup()];
                        group.AddLink(target);
                    }
                    target[0] = group[0];
                    target.S[0] = name;
                    target.S[1] = group.S[0];
                    target.S[2] = group.S[1];
                    target.B[0] = group.B[0];
                    target[1] = group[1];
                }
            }
            if (client.T1MedicalTableOtherDependant3rd.GroupCount > 0)
            {
                // Same copy again, with the name taken from row 2 of
                // T1MedicalTableDependantsOther.
                string ownerName = ((TSingleGroup)client.T1MedicalTableDependantsOther[2]).S[0];
                for (index = 0; index <= (client.T1MedicalTableOtherDependant3rd.GroupCount - 2); index++)
                {
                    group = client.T1MedicalTableOtherDependant3rd[index];
                    target = group.FindLinkSingle(client.TP1MedicalTable);
                    if (target == null)
                    {
                        target = client.TP1MedicalTable[client.TP1MedicalTable.AddGroup()];
                        group.AddLink(target);
                    }
                    target[0] = group[0];
                    target.S[0] = ownerName;
                    target.S[1] = group.S[0];
                    target.S[2] = group.S[1];
                    target.B[0] = group.B[0];
                    target[1] = group[1];
                }
            }
            // The loop runs backwards because DeleteGroup moves later rows down. Any TP1 row with
            // no link to one of the four source tables is removed, whether it was orphaned or
            // never linked.
            for (index = client.TP1MedicalTable.GroupCount - 1; index >= 0; index--)
            {
                if ((((client.TP1MedicalTable[index].FindLinkSingle(client.T1MedicalTableDependants) == null) && (client.TP1MedicalTable[index].FindLinkSingle(client.T1MedicalTableOtherDependant1st) == null)) && (client.TP1MedicalTable[index].FindLinkSingle(client.T1MedicalTableOtherDependant2nd) == null)) && (client.TP1MedicalTable[index].FindLinkSingle(client.T1MedicalTableOtherDependant3rd) == null))
                {
                    client.TP1MedicalTable.DeleteGroup(index);
                }
            }
            // Runs after the rows are copied and pruned, so the claim column is set only on rows
            // that remain.
            TransferMedicalTable_TP1MedicalClaim(client.TP1MedicalTable, client.TP1Medical);
            if (otherClient != null)
            {
                StructUtil.Share2ExpandingGroupsAndFlags(client.TP1MedicalTable, otherClient.TP1MedicalTable);
            }
        }

        /// <summary>
        /// Field 2 sums the claim column that TransferMedicalTable fills, so that method should run
        /// first. The spouse amounts 15 to 18 are zero when no spouse is attached.
        /// </summary>
        public static void CalcTP1Medical(T12011Client T1Client, T12011Client T1Spouse)
        {
            T1Client.TP1Medical[2] = T1Client.TP1MedicalTable.SumSlips(2);
            T1Client.TP1Medical[5] = T1Client.T1MedicalExpenses[1] + T1Client.T1MedicalExpenses[35];
            T1Client.TP1Medical[14] = T1Client.T1MedicalExpenses[4] + T1Client.T1MedicalExpenses[36];
            T1Client.TP1Medical[12] = ((T1TaxUtil.SumBusinessForm(T1Client.T2125, T1Client.T2125Owners, 58, true) + T1TaxUtil.SumBusinessForm(T1Client.T2121, T1Client.T2121Owners, 110, true)) + T1TaxUtil.SumBusinessForm(T1Client.T2042, T1Client.T2042Owners, 128, true));
            if (T1Spouse != null)
            {
                T1Client.TP1Medical[15] = ((T1TaxUtil.SumBusinessForm(T1Spouse.T2125, T1Spouse.T2125Owners, 58, true) + T1TaxUtil.SumBusinessForm(T1Spouse.T2121, T1Spouse.T2121Owners, 110, true)) + T1TaxUtil.SumBusinessForm(T1Spouse.T2042, T1Spouse.T2042Owners, 128, true));
            }
            else
            {
                T1Client.TP1Medical[15] = 0M;
            }
            T1Client.TP1Medical[13] = T1Client.TP1ScheduleK[102];
            if (T1Spouse != null)
            {
                T1Client.TP1Medical[16] = T1Spouse.TP1ScheduleK[102];
            }
            else
            {
                T1Client.TP1Medical[16] = 0M;
            }
            T1Client.TP1Medical[3] = T1Client.RL1Summary[21];
            if (T1Spouse != null)
            {
                T1Client.TP1Medical[17] = T1Spouse.RL1Summary[21];
            }
            else
            {
                T1Client.TP1Medical[17] = 0M;
            }
            T1Client.TP1Medical[4] = T1Client.RL22Summary[1];
            if (T1Spouse != null)
            {
                T1Client.TP1Medical[18] = T1Spouse.RL22Summary[1];
            }
            else
            {
                T1Client.TP1Medical[18] = 0M;
            }
            // NCSum adds the ten client and spouse amounts into 19, and 6 then adds the table
            // total in 2.
            T1Client.TP1Medical[19] = T1Client.TP1Medical.NCSum(new int[] { 5, 12, 13, 3, 4, 14, 15, 16, 17, 18 });
            T1Client.TP1Medical[6] = T1Client.TP1Medical.NCSum(new int[] { 2, 19 });
            // B[0] picks the claimed portion. 0 claims all of 6, 1 claims nothing, and 2 claims
            // the percentage in 8; for example, 2,000 at 40 gives 800, without dollar rounding.
            // Any other value leaves 20 unchanged.
            if (T1Client.TP1Medical.B[0] == 0)
            {
                T1Client.TP1Medical[20] = T1Client.TP1Medical[6];
            }
            else if (T1Client.TP1Medical.B[0] == 1)
            {
                T1Client.TP1Medical[20] = 0M;
            }
            else if (T1Client.TP1Medical.B[0] == 2)
            {
                T1Client.TP1Medical[20] = T1Client.TP1Medical[6] * MathUtil.CSafeDivide(T1Client.TP1Medical[8], 100M);
            }
        }

        /// <summary>
        /// Returns false only for classes 13, 14, 15 and 52, and true for every other number.
        /// </summary>
        public static bool ClassSubjectTo50PercentRule(int ClassNumber)
        {
            bool result = true;
            if (IsIntInArray(ClassNumber, new int[] { 13, 14, 15, 52 }))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Scans T4Table from the last row and stops at the first row whose B[0] is 6. An empty
        /// table gives false.
        /// </summary>
        public static bool WorkedInQuebec(T12011Client T1Client)
        {
            int index = T1Client.T4Table.GroupCount;
            bool found = false;
            while ((index > 0) && !found)
            {
                if (((TSingleGroup)T1Client.T4Table[--index]).B[0] == 6)
                {
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// True as soon as any row's B[0] is not 6, so a table with mixed rows makes both this
        /// method and WorkedInQuebec true.
        /// </summary>
        public static bool HasWorkedOutsideQuebec(T12011Client T1Client)
        {
            int index = T1Client.T4Table.GroupCount;
            bool found = false;
            while ((index > 0) && !found)
            {
                if (((TSingleGroup)T1Client.T4Table[--index]).B[0] != 6)
                {
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// The value from FindAge is compared with 17, 18 and 70. The result is 0 when that value
        /// is 17 or less, or when it is above 70 and the pension condition holds. The pension
        /// condition needs T1Calc[0] of at least 70 or a positive T4APSummary[6], together with a
        /// zero T4Summary[3] and a positive T4Summary[2].
        /// </summary>
        public static decimal TP1FindEligibleMonths(T12011Client T1Client, bool AllConditions)
        {
            decimal monthsAfterBirthday;
            decimal birthMonth;
            int index;
            decimal endMonth = 0M;
            decimal eligibleMonths = 12M;
            decimal months = MathUtil.FindAge(TaxConstants.S8EligibilityDate, T1Client.T1[5], 21);
            bool pensionCondition = ((T1Client.T1Calc[0] >= 70M) || (T1Client.T4APSummary[6] > 0M)) && ((T1Client.T4Summary[3] == 0M) && (T1Client.T4Summary[2] > 0M));
            if ((months > 17M) && ((months <= 70M) || !pensionCondition))
            {
                // Counts only when some T4 row has B[0] equal to 6. It also needs T1[6] in the tax
                // year, a positive sum of T4APSummary 1 and 6, or the value exactly 18 or 70.
                bool quebecCondition = WorkedInQuebec(T1Client) && ((MathUtil.FindYear(T1Client.T1[6]) == TaxConstants.TaxYear) || ((((T1Client.T4APSummary.NCSum(new int[] { 1, 6 }) > 0M) || (months == 18M)) || (months == 70M))));
                if (!WorkedInQuebec(T1Client) | quebecCondition)
                {
                    // endMonth becomes nonzero only here, so without AllConditions the later
                    // checks against zero treat the end date as absent.
                    if (AllConditions)
                    {
                        index = MathUtil.FindYear(T1Client.T1[6]);
                        if (index == TaxConstants.TaxYear)
                        {
                            endMonth = (decimal)MathUtil.FindMonth(T1Client.T1[6]);
                        }
                        else
                        {
                            endMonth = 0M;
                        }
                        if (endMonth > 0M)
                        {
                            eligibleMonths = MathUtil.CFindMin(endMonth, eligibleMonths);
                        }
                        if (months == 18M)
                        {
                            // For example, a birth month of 4 leaves 8 months. With an end month
                            // of 9, the 3 months after it are removed, giving 5, and the result is
                            // floored at zero.
                            monthsAfterBirthday = (decimal)(12 - MathUtil.FindMonth(T1Client.T1[5]));
                            if (endMonth == 0M)
                            {
                                eligibleMonths = monthsAfterBirthday;
                            }
                            else
                            {
                                eligibleMonths = MathUtil.CFindPos((monthsAfterBirthday - Math.Abs(endMonth - 12M)));
                            }
                        }
                    }
                    // For example, a birth month of 5 gives 5 months. With an end month of 3, the
                    // result is capped at 3.
                    if ((months == 70M) && pensionCondition)
                    {
                        birthMonth = (decimal)MathUtil.FindMonth(T1Client.T1[5]);
                        if (endMonth == 0M)
                        {
                            eligibleMonths = MathUtil.CFindPos(birthMonth);
                        }
                        else
                        {
                            eligibleMonths = MathUtil.CFindMin(endMonth, MathUtil.CFindPos(birthMonth));
                        }
                    }
                    // Each T4AP row with a positive R[6] or R[1] and a positive R[3] caps the
                    // months at 12 minus R[3]; for example, R[3] of 4 caps them at 8. The branch
                    // below only counts rows with a positive R[1].
                    if (pensionCondition || HasWorkedOutsideQuebec(T1Client))
                    {
                        for (index = 0; index < T1Client.T4APTable.GroupCount; index++)
                        {
                            if ((T1Client.T4APTable[index].R[6] > 0M) || (T1Client.T4APTable[index].R[1] > 0M))
                            {
                                if (T1Client.T4APTable[index].R[3] > 0M)
                                {
                                    eligibleMonths = MathUtil.CFindMin(eligibleMonths, (12M - T1Client.T4APTable[index].R[3]));
                                }
                            }
                        }
                    }
                    else
                    {
                        for (index = 0; index < T1Client.T4APTable.GroupCount; index++)
                        {
                            if ((T1Client.T4APTable[index].R[1] > 0M) && (T1Client.T4APTable[index].R[3] > 0M))
                            {
                                eligibleMonths = MathUtil.CFindMin(eligibleMonths, (12M - T1Client.T4APTable[index].R[3]));
                            }
                        }
                    }
                }
                else
                {
                    // A client with a B[0] 6 row who fails the Quebec condition gets the full 12
                    // months, skipping all the caps above.
                    eligibleMonths = 12M;
                }
            }
            else
            {
                eligibleMonths = 0M;
            }
            return eligibleMonths;
        }
    }
}
