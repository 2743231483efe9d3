/*
 * Keeps the per-business link state and running income totals up to date for the groups behind
 * T2042, T1164, T2121, T776 and T5013Table. For each group copy it first decides whether a linked
 * T1139 group must exist, creating or clearing it. It then gets or drops a linked row in a
 * self-employ table and writes that row's name and amounts through
 * CalcBusiness_Summarize_AddBusinessIncome. When a T1139 group is present,
 * CalcBusiness_Summarize_CalculateElection fills it and inserts extra rows directly after the
 * business's row. The running totals pass by ref from call to call, and
 * CalcBusiness_Summarize_NextBusiness closes each business, so the T1139 decision must come before
 * the self-employ step that tests it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Summarize farming income, and net income excluding p67 adjustments
        /// </summary>
        /// <param name="T1Client">T12011 client instance</param>
        /// <param name="T1Spouse">T12011 spouse instance or null for single</param>
        /// <param name="OneBusinessNetIncome">in/out - net income with no p67 adjustments</param>
        /// <param name="SumOfBusinessIncome">in/out - sum of line15 income</param>
        /// <param name="SumOfBusinessIncomeS6">in/out - running business income sum</param>
        public static void CalcBusiness_Summarize_SummarizeFarming (
                          T12011Client T1Client,
                          T12011Client T1Spouse,
                          ref decimal OneBusinessNetIncome,
                          ref decimal SumOfBusinessIncome,
                          ref decimal SumOfBusinessIncomeS6)
        {                                            //Farm
            // The index i selects the same copy in three parallel collections: the group, its
            // client group and its owner table.
            for (int i = 0; i < T1Client.T2042.CopyCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup AT2042 = T1Client.T2042[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT2042Client = T1Client.T2042Client[i];
                Intuit.Tax.Engine.Group.TExpandingGroup AT2042Owners = T1Client.T2042Owners[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT1139 = (Intuit.Tax.Engine.Group.TSingleGroup)AT2042.FindLinkSingle(T1Client.T1139);
                // A group counts as reportable when B[1] is positive or when Count(6, 7) on its
                // client group is positive. Only reportable groups can keep a T1139 link.
                bool Reportable = AT2042.B[1] > 0 || AT2042Client.Count(6, 7) > 0;

                // A T1139 link is kept only when the group is reportable, the first owner row has
                // a positive R[0] and B[1] is not 3. When the link is missing here, a new T1139 is
                // made and linked, so repeated runs reuse it rather than adding another.
                if (Reportable && AT2042Owners[0].R[0] > 0 && AT2042.B[1] != 3 /*expense*/)
                {              //AddIfAllowed
                    if (AT1139 == null)
                    {
                        AT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
                        AT2042.AddLink(AT1139);
                    }
                }
                else if (AT1139 != null)
                {
                    // When the conditions fail, the old T1139 is unlinked and cleared. AT1139 is
                    // set to null so that the later test picks the cleanup path instead of the
                    // election path.
                    AT1139.RemoveLink(AT2042);
                    AT1139.Clear();
                    AT1139 = null;
                }

                // A self-employ row is built only when the first owner share is positive and B[3]
                // is below 2. Otherwise any existing row link is dropped.
                if (AT2042Owners[0].R[0] > 0 && AT2042.B[3] < 2)
                {
                    string BusinessName;
                    // B[1] values of 3 and above put the mstStub resource string in front of the
                    // name. With B[1] = 3, for example, the row shows the prefix followed by S[3].
                    if (AT2042.B[1] < 3)
                        BusinessName = AT2042.S[3];
                    else
                        BusinessName = T1Client.ResourceStrings[T12011Main.mstStub] + AT2042.S[3];

                    // CreateLink returns the T1SelfEmployT2042 row tied to this group. The same
                    // row is passed on to the election step as the anchor whose SlipNo places the
                    // extra rows.
                    Intuit.Tax.Engine.Group.TSingleGroup AT1164 = T1TaxUtil.CreateLink(AT2042, T1Client.T1SelfEmployT2042);
                    // This row takes field 43 of the group and field 15 of the client group, and
                    // OneBusinessNetIncome is updated by ref.
                    CalcBusiness_Summarize_AddBusinessIncome(AT1164, BusinessName, AT2042[43], AT2042Client[15], ref OneBusinessNetIncome);

                    // The election path fills T1139 and adds extra rows. The other path removes
                    // rows that an earlier election may have linked to the client group and owner
                    // rows.
                    if (AT1139 != null)
                        CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2042, AT1164, AT2042, AT2042Client, AT2042Owners, AT1139,
                                          AT2042.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
                    else
                        CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2042, AT2042Client, AT2042Owners[0], AT2042Owners[1]);

                    // An audit is raised when B[1] is 0 and the client group still carries a
                    // positive field 7.
                    if (AT2042.B[1] == 0 && AT2042Client[7] > 0) //Invalid Business Type
                        T1Client.AddAudit2(T12011Main.adInvalidAdditionalBusinessIncome, AT2042Client, 0, 7);
                }
                else  //Only line 113 computed
                {
                    // The link is removed but the row itself is not deleted here.
                    Intuit.Tax.Engine.Group.TSingleGroup AT1164 = (Intuit.Tax.Engine.Group.TSingleGroup)AT2042.FindLinkSingle(T1Client.T1SelfEmployT2042);
                    if (AT1164 != null)
                        AT1164.RemoveLink(AT2042);
                }

                // Only when a spouse exists: bit 0 of the first owner's RF[0] set, together with a
                // positive share in the second owner row, raises the percent-override audit on the
                // first owner row.
                if (T1Spouse != null && ((int)AT2042Owners[0].RF[0] & 1) != 0
                   && AT2042Owners[1].R[0] > 0)
                    T1Client.AddAudit2(T12011Main.adBusinessPercentOverride, AT2042Owners[0], 0, 0);

                // This runs once for every copy, whichever branch ran. When the election ran,
                // NextBusiness has already been called once inside it, so such a copy advances the
                // totals twice.
                CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
            }

            // This loop repeats the pattern for T1164 copies. The name comes from S[1], the amount
            // from field 25, and the owner table is ReserveTable. Here the only condition for a
            // self-employ row is a positive first owner share.
            for (int i = 0; i < T1Client.T1164.CopyCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup AT1164 = T1Client.T1164[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT1164Client = T1Client.T1164Client[i];
                Intuit.Tax.Engine.Group.TExpandingGroup ReserveTable = T1Client.T1164Owners[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT1139 = (Intuit.Tax.Engine.Group.TSingleGroup)AT1164.FindLinkSingle(T1Client.T1139);
                bool Reportable = AT1164.B[1] > 0 || AT1164Client.Count(6, 7) > 0;

                // The first element of ReserveTable is cast to TSingleGroup to read R[0]. The gate
                // is otherwise the same as the earlier loop.
                if (Reportable && ((Intuit.Tax.Engine.Group.TSingleGroup)ReserveTable[0]).R[0] > 0 && AT1164.B[1] != 3 /*expense*/)
                {              //AddIfAllowed
                    if (AT1139 == null)
                    {
                        AT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
                        AT1164.AddLink(AT1139);
                    }
                }
                else if (AT1139 != null)
                {
                    AT1139.RemoveLink(AT1164);
                    AT1139.Clear();
                    AT1139 = null;
                }

                // The existing T1SelfEmployT2042 link is looked up before any creation, so the
                // else branch below can unlink it when the owner share is not positive.
                Intuit.Tax.Engine.Group.TSingleGroup AT1139_2 = (Intuit.Tax.Engine.Group.TSingleGroup)AT1164.FindLinkSingle(T1Client.T1SelfEmployT2042);

                // There is no B[3] test here, unlike the earlier loop. Any positive first owner
                // share builds the row.
                if (((Intuit.Tax.Engine.Group.TSingleGroup)ReserveTable[0]).R[0] > 0)
                {
                    string BusinessName;
                    if (AT1164.B[1] < 3)
                        BusinessName = AT1164.S[1];
                    else
                        BusinessName = T1Client.ResourceStrings[T12011Main.mstStub] + AT1164.S[1];

                    Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT1164, T1Client.T1SelfEmployT2042);
                    CalcBusiness_Summarize_AddBusinessIncome(SelfEmploy, BusinessName, AT1164[25], AT1164Client[15], ref OneBusinessNetIncome);

                    if (AT1139 != null)
                        CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2042, SelfEmploy, AT1164, AT1164Client, ReserveTable, AT1139,
                                          AT1164.S[1], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
                    else
                        CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2042, AT1164Client, ReserveTable[0], ReserveTable[1]);
                }
                else if (AT1139_2 != null)
                {  //Only line 113 computed
                    // This only unlinks the row from the T1164 group. The row stays in
                    // T1SelfEmployT2042.
                    AT1139_2.RemoveLink(AT1164);
                }

                // This is the same spouse override audit, applied to ReserveTable rows 0 and 1.
                if (T1Spouse != null && ((int)ReserveTable[0].RF[0] & 1) != 0
                                             && ReserveTable[1].R[0] > 0)
                    T1Client.AddAudit2(T12011Main.adBusinessPercentOverride, ReserveTable[0], 0, 0);

                // As in the first loop, a copy that ran the election reaches NextBusiness twice.
                CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
            }
        }

        /// <summary>
        /// The result is the part of PeriodIncome that falls in the block of days after Group[2],
        /// scaled by the days between Group[1] and Group[2]. For example, with PeriodIncome 1000, a
        /// 100-day block and a 200-day period, CSDDollar receives 100000 and 200, and CFindPos is
        /// applied to its result.
        /// </summary>
        public static decimal CalcBusiness_Summarize_AdditionalIncome(Intuit.Tax.Engine.Group.TSingleGroup Group, decimal PeriodIncome)
        {
            decimal DaysInBlock;
            // Any nonzero B[0] gives a zero block, so the product passed on is 0 whatever the
            // income.
            if (Group.B[0] == 0)            // 0=Begins
                DaysInBlock = StrUtil.DaysBetween(Group[2] + 1, TaxConstants.EndOfTaxYear);
            else                            // 1=Ceases
                DaysInBlock = 0;

            // DaysInPeriod is worked out even when DaysInBlock is 0, and it goes to CSDDollar as
            // the second argument.
            decimal DaysInPeriod = StrUtil.DaysBetween(Group[1], Group[2]);
            return MathUtil.CFindPos(MathUtil.CSDDollar(PeriodIncome * DaysInBlock, DaysInPeriod));
        }

        /// <summary>
        /// The work depends on B[1] of the business group. When it is 1, T1139 fields 20, 21 and 24
        /// are filled, and two rows are placed after the business row: one for additional income
        /// and one for a prior-year adjustment. Any other value fills field 4 and places a single
        /// adjustment row. Rows are inserted only when no link exists yet, so an earlier run's rows
        /// are reused.
        /// </summary>
        public static void CalcBusiness_Summarize_CalculateElection(T12011Client T1Client,  // Calculate Adjuster
                                                                    Intuit.Tax.Engine.Group.TExpandingGroup SelfEmployTable,
                                                                    Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy,
                                                                    Intuit.Tax.Engine.Group.TSingleGroup AT2125,
                                                                    Intuit.Tax.Engine.Group.TSingleGroup AT2125Client,
                                                                    Intuit.Tax.Engine.Group.TExpandingGroup AT2125Owners,
                                                                    Intuit.Tax.Engine.Group.TSingleGroup AT1139,
                                                                    string BusinessName,
                                                                    ref decimal SumOfBusinessIncome, ref decimal OneBusinessNetIncome,	//returns
                                                                    ref decimal SumOfBusinessIncomeS6)
        {
            Intuit.Tax.Engine.Group.TSingleGroup TempSelfEmploy;
            Intuit.Tax.Engine.Group.TSingleGroup AdjustSelfEmploy;

            if (AT2125.B[1] == 1)
            {
                // Fields 20 to 24 are refreshed below, and ClearReals(4) handles field 4, which
                // only the other branch uses.
                AT1139.ClearReals(4);
                AT1139[20] = AT2125Client[15];
                // Field 20, copied just above from client field 15, is the period income that
                // CalcBusiness_Summarize_AdditionalIncome prorates.
                AT1139[21] = CalcBusiness_Summarize_AdditionalIncome(AT2125, AT1139[20]);
                AT1139[24] = AT2125Client[7];
                TempSelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)AT2125Client.FindLinkSingle(SelfEmployTable);
                if (TempSelfEmploy == null)
                {
                    // The new row is inserted directly after the business row. If
                    // SelfEmploy.SlipNo is 5, this row lands at 6. It is linked to the client
                    // group so later runs find it rather than inserting again.
                    SelfEmployTable.InsertGroup(SelfEmploy.SlipNo + 1);
                    TempSelfEmploy = SelfEmployTable[SelfEmploy.SlipNo + 1];
                    AT2125Client.AddLink(TempSelfEmploy);
                }
                // This row gets no first amount; its second amount is the prorated field 21, and
                // it is labelled with the mstAdditionalBusinessIncome prefix.
                CalcBusiness_Summarize_AddBusinessIncome(TempSelfEmploy, T1Client.ResourceStrings[T12011Main.mstAdditionalBusinessIncome] + BusinessName, 0,
                                                         AT1139[21], ref OneBusinessNetIncome);

                AdjustSelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)AT2125Owners[0].FindLinkSingle(SelfEmployTable);
                if (AdjustSelfEmploy == null)
                {
                    // SlipNo + 2 lands just after the additional-income row, for example at 7 when
                    // SlipNo is 5. That only holds if the +1 row sits in place, which is why it is
                    // handled first.
                    SelfEmployTable.InsertGroup(SelfEmploy.SlipNo + 2);
                    AdjustSelfEmploy = SelfEmployTable[SelfEmploy.SlipNo + 2];
                    AT2125Owners[0].AddLink(AdjustSelfEmploy);
                }
                // Field 24, copied from client field 7, goes in with a negated sign. A value of
                // 300 becomes -300 on the adjustment row.
                CalcBusiness_Summarize_AddBusinessIncome(AdjustSelfEmploy, T1Client.ResourceStrings[T12011Main.mstPriorYearAdjustment] + BusinessName, 0,
                                                         -AT1139[24], ref OneBusinessNetIncome);
            }
            else
            {
                // Fields 20, 21, 22 and 24 belong to the B[1] = 1 case and are cleared, so figures
                // from that case do not stay behind after the type changes.
                AT1139.ClearReals(20, 21, 22, 24);
                AT1139[4] = AT2125Client[7];
                AdjustSelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)AT2125Owners[0].FindLinkSingle(SelfEmployTable);
                if (AdjustSelfEmploy == null)
                {
                    // With no additional-income row in this case, the adjustment row takes the
                    // SlipNo + 1 position directly after the business row.
                    SelfEmployTable.InsertGroup(SelfEmploy.SlipNo + 1);
                    AdjustSelfEmploy = SelfEmployTable[SelfEmploy.SlipNo + 1];
                    AT2125Owners[0].AddLink(AdjustSelfEmploy);
                }
                // The adjustment is field 2 minus field 4. For example, with field 2 at 800 and
                // client field 7 at 300, the row gets 500.
                CalcBusiness_Summarize_AddBusinessIncome(AdjustSelfEmploy, T1Client.ResourceStrings[T12011Main.mstPriorYearAdjustment] + BusinessName, 0,
                                                         AT1139[2] - AT1139[4], ref OneBusinessNetIncome);
                // Any additional-income row left from an earlier run with B[1] = 1 is unlinked
                // from the client group, though not deleted from the table.
                TempSelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)AT2125Client.FindLinkSingle(SelfEmployTable);
                if (TempSelfEmploy != null)
                    TempSelfEmploy.RemoveLink(AT2125Client);
            }

            // The extra rows count as their own step in the running totals, before the caller's
            // per-copy NextBusiness.
            CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
        }

        /// <summary>
        /// Summarize fishing income, and net income excluding p67 adjustments.
        /// </summary>
        /// <param name="T1Client">T12011 client instance</param>
        /// <param name="T1Spouse">T12011 spouse instance or null for single</param>
        /// <param name="OneBusinessNetIncome">in/out - net income with no p67 adjustments</param>
        /// <param name="SumOfBusinessIncome">in/out - sum of line15 income</param>
        /// <param name="SumOfBusinessIncomeS6">in/out - running business income sum</param>
        public static void CalcBusiness_Summarize_SummarizeFishing(
                      T12011Client T1Client,
                      T12011Client T1Spouse,
                      ref decimal OneBusinessNetIncome,
                      ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6)
        {                                            //Fishing
            // The T2121 copies go through the same steps as the first loop, using field 17 for the
            // row amount and T1SelfEmployT2121 as the self-employ table.
            for (int i = 0; i < T1Client.T2121.CopyCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup AT2121 = T1Client.T2121[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT2121Client = T1Client.T2121Client[i];
                Intuit.Tax.Engine.Group.TExpandingGroup AT2121Owners = T1Client.T2121Owners[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT1139 = (Intuit.Tax.Engine.Group.TSingleGroup)AT2121.FindLinkSingle(T1Client.T1139);
                bool Reportable = AT2121.B[1] > 0 || AT2121Client.Count(6, 7) > 0;

                // The same gate as before decides whether a linked T1139 is created or torn down.
                if (Reportable && AT2121Owners[0].R[0] > 0 && AT2121.B[1] != 3 /*expense*/)
                {              //AddIfAllowed
                    if (AT1139 == null)
                    {
                        AT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
                        AT2121.AddLink(AT1139);
                    }
                }
                else if (AT1139 != null)
                {
                    AT1139.RemoveLink(AT2121);
                    AT1139.Clear();
                    AT1139 = null;
                }

                // Rows are built only for a positive first owner share with B[3] below 2.
                if (AT2121Owners[0].R[0] > 0 && AT2121.B[3] < 2)
                {
                    string BusinessName;
                    if (AT2121.B[1] < 3)
                        BusinessName = AT2121.S[3];
                    else
                        BusinessName = T1Client.ResourceStrings[T12011Main.mstStub] + AT2121.S[3];

                    Intuit.Tax.Engine.Group.TSingleGroup AT1164 = T1TaxUtil.CreateLink(AT2121, T1Client.T1SelfEmployT2121);
                    // Field 17 of the group and field 15 of the client group are written to the
                    // row.
                    CalcBusiness_Summarize_AddBusinessIncome(AT1164, BusinessName, AT2121[17], AT2121Client[15], ref OneBusinessNetIncome);

                    if (AT1139 != null)
                        CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2121, AT1164, AT2121, AT2121Client, AT2121Owners, AT1139,
                                          AT2121.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
                    else
                        CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2121, AT2121Client, AT2121Owners[0], AT2121Owners[1]);

                    // This is the same invalid-type audit: B[1] is 0 while client field 7 is
                    // positive.
                    if (AT2121.B[1] == 0 && AT2121Client[7] > 0) //Invalid Business Type
                        T1Client.AddAudit2(T12011Main.adInvalidAdditionalBusinessIncome, AT2121Client, 0, 7);
                }
                else  //Only line 113 computed
                {
                    Intuit.Tax.Engine.Group.TSingleGroup AT1164 = (Intuit.Tax.Engine.Group.TSingleGroup)AT2121.FindLinkSingle(T1Client.T1SelfEmployT2121);
                    if (AT1164 != null)
                        AT1164.RemoveLink(AT2121);
                }

                // This is the same spouse percent-override audit as in the other loops.
                if (T1Spouse != null && ((int)AT2121Owners[0].RF[0] & 1) != 0
                   && AT2121Owners[1].R[0] > 0)
                    T1Client.AddAudit2(T12011Main.adBusinessPercentOverride, AT2121Owners[0], 0, 0);

                // As before, this runs once per copy, in addition to the call inside the election
                // step.
                CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
            }
        }

        /// <summary>
        /// Summarize rental income, and net income.
        /// </summary>
        /// <param name="T1Client">T12011 client instance</param>
        /// <param name="T1Spouse">T12011 spouse instance or null for single</param>
        /// <param name="SumOfBusinessIncome">in/out - summed business income</param>
        /// <param name="SpouseSumOfBusinessIncome">in/out - summed business income for Spouse</param>
        public static void CalcBusiness_Summarize_SummarizeRental(
                      T12011Client T1Client,
                      T12011Client T1Spouse, 
                      ref decimal SumOfBusinessIncome, ref decimal SpouseSumOfBusinessIncome)
        {                                           //Rental
            // T776 copies get a row in T1SelfEmployT776 with no T1139 and no NextBusiness step.
            // The row's name and two amounts are copied straight in.
            for (int i = 0; i < T1Client.T776.CopyCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup AT776 = T1Client.T776[i];
                Intuit.Tax.Engine.Group.TSingleGroup AT776Client = T1Client.T776Client[i];
                Intuit.Tax.Engine.Group.TExpandingGroup AT776Owners = T1Client.T776Owners[i];

                if (AT776Owners[0].R[0] > 0)
                {
                    Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(AT776, T1Client.T1SelfEmployT776);
                    // The row holds S[0] as its name, field 31 of the group as the first amount
                    // and client field 21 as the second.
                    SelfEmploy.S[0] = AT776.S[0];
                    SelfEmploy[0] = AT776[31];
                    SelfEmploy[1] = AT776Client[21];
                }
                else
                {
                    Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)AT776.FindLinkSingle(T1Client.T1SelfEmployT776);
                    if (SelfEmploy != null)
                        SelfEmploy.RemoveLink(AT776);
                }

                // The spouse percent-override audit is applied to T776 owners as well.
                if (T1Spouse != null && ((int)AT776Owners[0].RF[0] & 1) != 0
                              && AT776Owners[1].R[0] > 0)
                    T1Client.AddAudit2(T12011Main.adBusinessPercentOverride, AT776Owners[0], 0, 0);
            }

            // These sums are declared once before the loop and passed by ref. Whatever
            // GetT5013Values leaves in them carries into the next group's checks.
            decimal RentalIncome = 0, RentalCapGains = 0;
            decimal ClientSpouseRentalIncome = 0, ClientSpouseRentalCapGains = 0;

            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {                            //T5013 
                Intuit.Tax.Engine.Group.TSingleGroup T5013 = T1Client.T5013Table[i];
                decimal YearsHeld = T5013.R[72];
                decimal SoldPropertyCost = T5013.R[71];

                // Column 0 feeds RentalIncome and RentalCapGains, and column 2 feeds the
                // ClientSpouse pair. Both use the same years held (R[72]) and cost (R[71]).
                GetT5013Values(T5013[0], YearsHeld, SoldPropertyCost, ref RentalIncome, ref RentalCapGains);

                GetT5013Values(T5013[2], YearsHeld, SoldPropertyCost, ref ClientSpouseRentalIncome, ref ClientSpouseRentalCapGains);

                // && binds tighter than ||, so a row is made when the ClientSpouse income is
                // nonzero, or when RentalIncome is nonzero and B[1] is btLimited1226 or btRental.
                if ((ClientSpouseRentalIncome != 0 ||
                    RentalIncome != 0 &&
                    new ArrayList { TBusinessType.btLimited1226, TBusinessType.btRental, }.Contains((TBusinessType)T5013.B[1]))
                )
                {
                    Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(T5013, T1Client.T1SelfEmployT776);
                    SelfEmploy.S[0] = T5013.S[0];
                    // The first amount takes field 13 when column 0 is zero or the type is one of
                    // the two listed. Otherwise it is 0.
                    if (T5013[0] == 0 || new ArrayList { TBusinessType.btLimited1226, TBusinessType.btRental, }.Contains((TBusinessType)T5013.B[1]))
                        SelfEmploy[0] = T5013[13];
                    else
                        SelfEmploy[0] = 0;
                    // For the two listed types both incomes are summed. For example, 400 and 100
                    // give 500. Any other type shows only the ClientSpouse part.
                    if (new ArrayList { TBusinessType.btLimited1226, TBusinessType.btRental, }.Contains((TBusinessType)T5013.B[1]))
                        SelfEmploy[1] = RentalIncome + ClientSpouseRentalIncome;
                    else
                        SelfEmploy[1] = ClientSpouseRentalIncome;
                }
                else
                {
                    Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)T5013.FindLinkSingle(T1Client.T1SelfEmployT776);
                    if (SelfEmploy != null)
                        SelfEmploy.RemoveLink(T1Client.T5013Table);
                }

                // This step runs only with a spouse. It mirrors the block above in the spouse's
                // own T1SelfEmployT776, using the capital-gain values and the same precedence:
                // either the ClientSpouse gain is nonzero, or RentalCapGains is nonzero with a
                // listed type.
                if (T1Spouse != null)
                {
                    if (ClientSpouseRentalCapGains != 0 ||
                        RentalCapGains != 0 &&
                        new List<TBusinessType> { TBusinessType.btLimited1226, TBusinessType.btRental }.Contains((TBusinessType)T5013.B[1])
                    )
                    {
                        Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = T1TaxUtil.CreateLink(T5013, T1Spouse.T1SelfEmployT776);
                        SelfEmploy.S[0] = T5013.S[0];
                        if (T5013.R[0] == 0 || new List<TBusinessType> { TBusinessType.btLimited1226, TBusinessType.btRental }.Contains((TBusinessType)T5013.B[1]))
                            SelfEmploy.R[0] = T5013[13];
                        else
                            SelfEmploy.R[0] = 0;
                        // For the two listed types the row holds both gains summed. Otherwise it
                        // holds only the ClientSpouse gain.
                        if (new List<TBusinessType> { TBusinessType.btLimited1226, TBusinessType.btRental }.Contains((TBusinessType)T5013.B[1]))
                            SelfEmploy.R[1] = RentalCapGains + ClientSpouseRentalCapGains;
                        else
                            SelfEmploy.R[1] = ClientSpouseRentalCapGains;
                    }
                    else
                    {
                        Intuit.Tax.Engine.Group.TSingleGroup SelfEmploy = (Intuit.Tax.Engine.Group.TSingleGroup)T5013.FindLinkSingle(T1Spouse.T1SelfEmployT776);
                        if (SelfEmploy != null)
                            SelfEmploy.RemoveLink(T1Client.T5013Table);
                    }
                }

                // Only types outside the rental pair (btNA and the five other btLimited values)
                // add a positive RentalIncome to SumOfBusinessIncome. Because of the > 0 test,
                // CFindPos always receives a positive value here.
                if (RentalIncome > 0 && new List<TBusinessType> { TBusinessType.btNA,
                                                                TBusinessType.btLimited1220,
                                                                TBusinessType.btLimited1223,
                                                                TBusinessType.btLimited1225,
                                                                TBusinessType.btLimited1227,
                                                                TBusinessType.btLimited1229, }.Contains((TBusinessType)T5013.B[1]))
                    SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(RentalIncome);

                // A positive RentalCapGains for the same types is added to
                // SpouseSumOfBusinessIncome rather than to SumOfBusinessIncome.
                if (RentalCapGains > 0 && new List<TBusinessType> { TBusinessType.btNA,
                                                                TBusinessType.btLimited1220,
                                                                TBusinessType.btLimited1223,
                                                                TBusinessType.btLimited1225,
                                                                TBusinessType.btLimited1227,
                                                                TBusinessType.btLimited1229, }.Contains((TBusinessType)T5013.B[1]))
                    SpouseSumOfBusinessIncome = SpouseSumOfBusinessIncome + MathUtil.CFindPos(RentalCapGains);
            }
        }
    }
}
