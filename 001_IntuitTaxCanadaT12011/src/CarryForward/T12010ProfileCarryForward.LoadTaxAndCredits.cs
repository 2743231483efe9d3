/*
 * Carries prior-year amounts into the current return by reading named groups from the last-year
 * client and writing fields, rows and copies of the current client, all in one pass with no return
 * value. Most steps copy a field to a shifted index or derive it from a few prior fields. Rows are
 * filtered before they are copied. Later steps depend on earlier ones. The Amount array is a
 * running total for the T2038STable rows, then is cleared and reused for the T1219 split. The
 * three "other dependant" medical tables are filled in a fixed order, so that empty source tables
 * leave no gaps. Many steps run only when TP1CalcLast.B[2] is positive.
 */
using System;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    /// <summary>Carryforward amounts from the 2010 tax profile to the 2011 one.</summary>
    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Copies last year's tax and credit amounts into the current return.
        /// </summary>
        /// <param name="T1Client">The 2011 tax profile client object.</param>
        /// <param name="LastYear">The 2010 tax profile client object.</param>
        /// <param name="Taxpayer">Whether the return belongs to the taxpayer rather than the spouse.</param>
        public static void CalcCarryForward_LoadTaxAndCredits(Intuit.Tax.Canada.T12011.Client.T12011Client T1Client, IGPClient LastYear, bool Taxpayer)
        {
            // Loop counters shared by every loop in the method. x is the outer index in the
            // foreign-credit and comparative-table loops but the inner row index in the
            // vehicle-expense loops, so each loop must set it again before use.
            int i;
            int x;
            // Five scratch amounts, all zero when created. Slot 0 first holds the running total of
            // Amount1 over the T2038STable rows. The array is then cleared and its slots reused
            // one by one for the T1219 shares.
            decimal[] Amount = new decimal[5];
            decimal DateFull;
            decimal Date830;
            // Counts how many of the current-year "other dependant" tables have received rows so
            // far. It picks both the label slot in T1MedicalTableDependantsOther and the target
            // table for the next source table, and it reaches at most 2.
            int OtherCount;
            // Set when a source dependant table adds at least one row, and cleared again after
            // that table's label is copied, so each label is written only for a source that
            // contributed.
            bool SuppReceived;
            // These two locals hold references to existing current-year tables chosen by
            // OtherCount. They are not new tables, and rows added through them land in whichever
            // table they point at.
            TExpandingGroup T1MedicalTableOtherDependant2nd;
            TExpandingGroup T1MedicalTableOtherDependant3rd;
            TSingleGroup T1Donations2;
            ISingleGroup partnerExpense;
            // Every prior-year group is fetched and cast up front. A C# reference cast lets null
            // through unchanged but throws InvalidCastException if GetGroup returns an object of
            // another group type.
            ISingleGroup t79Last = (ISingleGroup)LastYear.GetGroup("T79");
            ISingleGroup t89Last = (ISingleGroup)LastYear.GetGroup("T89");
            ISingleGroup T691TableLast = (ISingleGroup)LastYear.GetGroup("T691Table");
            ISingleGroup TP1CalcLast = (ISingleGroup)LastYear.GetGroup("TP1Calc");
            ISingleGroup TP77642TableLast = (ISingleGroup)LastYear.GetGroup("TP77642Table");
            ISingleGroup TP77642Last = (ISingleGroup)LastYear.GetGroup("TP77642");
            ISingleGroup T2038Last = (ISingleGroup)LastYear.GetGroup("T2038");
            IExpandingGroup T2038STableLast = (IExpandingGroup)LastYear.GetGroup("T2038STable");
            IExpandingGroup T1DonationsTable = (IExpandingGroup)LastYear.GetGroup("T1DonationsTable");
            IExpandingGroup T1DonationsUSTable = (IExpandingGroup)LastYear.GetGroup("T1DonationsUSTable");
            ISingleGroup T1DonationsLast = (ISingleGroup)LastYear.GetGroup("T1Donations");
            IMultiSingle T2125Last = (IMultiSingle)LastYear.GetGroup("T2125");
            IMultiExpanding T2125OtherAmountsDeductibleLast = (IMultiExpanding)LastYear.GetGroup("T2125OtherAmountsDeductible");
            IMultiSingle T2121Last = (IMultiSingle)LastYear.GetGroup("T2121");
            IMultiExpanding T2121OtherAmountsDeductibleLast = (IMultiExpanding)LastYear.GetGroup("T2121OtherAmountsDeductible");
            IMultiSingle T2042Last = (IMultiSingle)LastYear.GetGroup("T2042");
            IMultiExpanding T2042OtherAmountsDeductibleLast = (IMultiExpanding)LastYear.GetGroup("T2042OtherAmountsDeductible");
            IMultiSingle T1164Last = (IMultiSingle)LastYear.GetGroup("T1164");
            IMultiExpanding T1164OtherAmountsDeductibleLast = (IMultiExpanding)LastYear.GetGroup("T1164OtherAmountsDeductible");
            ISingleGroup VD358Last = (ISingleGroup)LastYear.GetGroup("VD358");
            IMultiExpanding TP_80PartnerExpenseLast = (IMultiExpanding)LastYear.GetGroup("TP_80PartnerExpense");
            IMultiExpanding TP1FishingOtherAmountsDeductibleLast = (IMultiExpanding)LastYear.GetGroup("TP1FishingOtherAmountsDeductible");
            IExpandingGroup T1StudentTableLast = (IExpandingGroup)LastYear.GetGroup("T1StudentTable");
            ISingleGroup GST370Last = (ISingleGroup)LastYear.GetGroup("GST370");
            ISingleGroup T1StudentLast = (ISingleGroup)LastYear.GetGroup("T1Student");
            ISingleGroup T1MedicalExpensesLast = (ISingleGroup)LastYear.GetGroup("T1MedicalExpenses");
            IExpandingGroup T1MedicalTableDependantsLast = (IExpandingGroup)LastYear.GetGroup("T1MedicalTableDependants");
            IExpandingGroup T1MedicalTableOtherDependant1stLast = (IExpandingGroup)LastYear.GetGroup("T1MedicalTableOtherDependant1st");
            IExpandingGroup T1MedicalTableDependantsOtherLast = (IExpandingGroup)LastYear.GetGroup("T1MedicalTableDependantsOther");
            IExpandingGroup T1MedicalTableOtherDependant2ndLast = (IExpandingGroup)LastYear.GetGroup("T1MedicalTableOtherDependant2nd");
            IMultiExpanding TP1FarmingOtherAmountsDeductibleLast = (IMultiExpanding)LastYear.GetGroup("TP1FarmingOtherAmountsDeductible");
            IExpandingGroup T1MedicalTableOtherDependant3rdLast = (IExpandingGroup)LastYear.GetGroup("T1MedicalTableOtherDependant3rd");
            ISingleGroup TP1ScheduleKLast = (ISingleGroup)LastYear.GetGroup("TP1ScheduleK");
            IMultiSingle T1FTCLast = (IMultiSingle)LastYear.GetGroup("T1FTC");
            ISingleGroup T1InfoLast = (ISingleGroup)LastYear.GetGroup("T1Info");
            ISingleGroup BC479Last = (ISingleGroup)LastYear.GetGroup("BC479");
            ISingleGroup BCS11Last = (ISingleGroup)LastYear.GetGroup("BCS11");
            ISingleGroup BCS2ALast = (ISingleGroup)LastYear.GetGroup("BCS2A");
            ISingleGroup T1231Last = (ISingleGroup)LastYear.GetGroup("T1231");
            ISingleGroup ABS11Last = (ISingleGroup)LastYear.GetGroup("ABS11");
            ISingleGroup ABS2ALast = (ISingleGroup)LastYear.GetGroup("ABS2A");
            ISingleGroup AB428Last = (ISingleGroup)LastYear.GetGroup("AB428");
            ISingleGroup MB479Last = (ISingleGroup)LastYear.GetGroup("MB479");
            ISingleGroup MBS11Last = (ISingleGroup)LastYear.GetGroup("MBS11");
            IExpandingGroup MB479ResidenceLast = (IExpandingGroup)LastYear.GetGroup("MB479Residence");
            IExpandingGroup MB479TenantsLast = (IExpandingGroup)LastYear.GetGroup("MB479Tenants");
            ISingleGroup MBS2ALast = (ISingleGroup)LastYear.GetGroup("MBS2A");
            ISingleGroup T1005Last = (ISingleGroup)LastYear.GetGroup("T1005");
            IMultiSingle TP1FTCLast = (IMultiSingle)LastYear.GetGroup("TP1FTC");
            ISingleGroup T12561Last = (ISingleGroup)LastYear.GetGroup("T12561");
            ISingleGroup NF428Last = (ISingleGroup)LastYear.GetGroup("NF428");
            ISingleGroup NFS11Last = (ISingleGroup)LastYear.GetGroup("NFS11");
            ISingleGroup NFS2ALast = (ISingleGroup)LastYear.GetGroup("NFS2A");
            ISingleGroup T1272Last = (ISingleGroup)LastYear.GetGroup("T1272");
            ISingleGroup NS479Last = (ISingleGroup)LastYear.GetGroup("NS479");
            ISingleGroup NSS11Last = (ISingleGroup)LastYear.GetGroup("NSS11");
            ISingleGroup NSS2ALast = (ISingleGroup)LastYear.GetGroup("NSS2A");
            ISingleGroup NS428Last = (ISingleGroup)LastYear.GetGroup("NS428");
            ISingleGroup PES11Last = (ISingleGroup)LastYear.GetGroup("PES11");
            ISingleGroup PES2ALast = (ISingleGroup)LastYear.GetGroup("PES2A");
            ISingleGroup NTS11Last = (ISingleGroup)LastYear.GetGroup("NTS11");
            ISingleGroup NTS2ALast = (ISingleGroup)LastYear.GetGroup("NTS2A");
            ISingleGroup NT428Last = (ISingleGroup)LastYear.GetGroup("NT428");
            ISingleGroup NUS11Last = (ISingleGroup)LastYear.GetGroup("NUS11");
            ISingleGroup NUS2ALast = (ISingleGroup)LastYear.GetGroup("NUS2A");
            LastYear.GetGroup("NU479");
            ISingleGroup ON479Last = (ISingleGroup)LastYear.GetGroup("ON479");
            ISingleGroup ONS11Last = (ISingleGroup)LastYear.GetGroup("ONS11");
            ISingleGroup ONS2ALast = (ISingleGroup)LastYear.GetGroup("ONS2A");
            IExpandingGroup ON479PropertyLast = (IExpandingGroup)LastYear.GetGroup("ON479Property");
            ISingleGroup SK428Last = (ISingleGroup)LastYear.GetGroup("SK428");
            ISingleGroup SK428MJLast = (ISingleGroup)LastYear.GetGroup("SK428MJ");
            ISingleGroup SKS2ALast = (ISingleGroup)LastYear.GetGroup("SKS2A");
            ISingleGroup SK479Last = (ISingleGroup)LastYear.GetGroup("SK479");
            ISingleGroup SKS11Last = (ISingleGroup)LastYear.GetGroup("SKS11");
            ISingleGroup SK428NRTCLast = (ISingleGroup)LastYear.GetGroup("SK428NRTC");
            ISingleGroup NBS11Last = (ISingleGroup)LastYear.GetGroup("NBS11");
            ISingleGroup NBS2ALast = (ISingleGroup)LastYear.GetGroup("NBS2A");
            ISingleGroup YT479Last = (ISingleGroup)LastYear.GetGroup("YT479");
            ISingleGroup YTS11Last = (ISingleGroup)LastYear.GetGroup("YTS11");
            ISingleGroup YTS2ALast = (ISingleGroup)LastYear.GetGroup("YTS2A");
            ISingleGroup T1256Last = (ISingleGroup)LastYear.GetGroup("T1256");
            ISingleGroup T1284Last = (ISingleGroup)LastYear.GetGroup("T1284");
            ISingleGroup T1285Last = (ISingleGroup)LastYear.GetGroup("T1285");
            ISingleGroup T1258Last = (ISingleGroup)LastYear.GetGroup("T1258");
            ISingleGroup T4164Last = (ISingleGroup)LastYear.GetGroup("T4164");
            IExpandingGroup T1ComparativeNRTCProvLast = (IExpandingGroup)LastYear.GetGroup("T1ComparativeNRTCProv");
            ISingleGroup MB428NRTCLast = (ISingleGroup)LastYear.GetGroup("MB428NRTC");
            ISingleGroup T1219Last = (ISingleGroup)LastYear.GetGroup("T1219");
            ISingleGroup T691Last = (ISingleGroup)LastYear.GetGroup("T691");
            IExpandingGroup T1OtherCrTotalTaxDeductedTableLast = (IExpandingGroup)LastYear.GetGroup("T1OtherCrTotalTaxDeductedTable");
            ISingleGroup T1241Last = (ISingleGroup)LastYear.GetGroup("T1241");
            ISingleGroup T2203Last = (ISingleGroup)LastYear.GetGroup("T2203");
            ISingleGroup T1172Last = (ISingleGroup)LastYear.GetGroup("T1172");
            ISingleGroup TP1129Last = (ISingleGroup)LastYear.GetGroup("TP1129");
            ISingleGroup T1170Last = (ISingleGroup)LastYear.GetGroup("T1170");
            ISingleGroup Schedule1Last = (ISingleGroup)LastYear.GetGroup("Schedule1");
            LastYear.GetGroup("T2038SSummary");
            // Fields are copied to different indexes in the new year. For example, T79 field 1
            // receives last year's field 24, and the T691Table pairs move in steps of three: 7 to
            // 1, 10 to 5, 13 to 8, and so on.
            T1Client.T79[1] = t79Last[24];
            T1Client.T89[1] = t89Last[6];
            T1Client.T691Table[1] = T691TableLast[7];
            T1Client.T691Table[5] = T691TableLast[10];
            T1Client.T691Table[8] = T691TableLast[13];
            T1Client.T691Table[11] = T691TableLast[16];
            T1Client.T691Table[14] = T691TableLast[19];
            T1Client.T691Table[17] = T691TableLast[22];
            T1Client.T691Table[20] = T691TableLast[27];
            // The test on TP1CalcLast.B[2] recurs throughout the method. Every TP1, TP77642 and
            // VD358 carryforward, and the partner-expense lookups, happen only when it is
            // positive.
            if (TP1CalcLast.B[2] > 0)
            {
                // Unlike the T691Table copies above, each value here goes through MathUtil.CDollar
                // before it is stored. The last target, field 20, comes from TP77642Last rather
                // than from the table group.
                T1Client.TP77642Table[1] = MathUtil.CDollar(TP77642TableLast[7]);
                T1Client.TP77642Table[5] = MathUtil.CDollar(TP77642TableLast[10]);
                T1Client.TP77642Table[8] = MathUtil.CDollar(TP77642TableLast[13]);
                T1Client.TP77642Table[11] = MathUtil.CDollar(TP77642TableLast[16]);
                T1Client.TP77642Table[14] = MathUtil.CDollar(TP77642TableLast[19]);
                T1Client.TP77642Table[17] = MathUtil.CDollar(TP77642TableLast[22]);
                T1Client.TP77642Table[20] = MathUtil.CDollar(TP77642Last[56]);
            }

            T1Client.T2038.S[0] = T2038Last.S[0];
            // Walks every prior T2038STable row. An empty table gives GroupCount - 1 = -1, so the
            // loop body never runs.
            for (i = 0; i <= T2038STableLast.GroupCount - 1; i++)
            {
                ISingleGroup lastRow = T2038STableLast.Group(i);
                {
                    // Only rows that the LastYearHasData helper accepts produce a new row. Skipped
                    // rows add nothing to Amount[0].
                    if (CalcCarryForward_LoadTaxAndCredits_LastYearHasData(lastRow))
                    {
                        // AddGroup returns the index of the appended row, and that index fetches
                        // the row to fill, so new rows follow the order of the accepted source
                        // rows.
                        TSingleGroup newRow = T1Client.T2038STable[T1Client.T2038STable.AddGroup()];
                        newRow[0] = lastRow[0];
                        newRow[38] = lastRow[37];
                        newRow[36] = lastRow[33];
                        newRow[35] = lastRow[34];
                        newRow[1] = lastRow[21];
                        newRow[2] = lastRow[22];
                        newRow[3] = lastRow[23];
                        newRow[4] = lastRow[24];
                        newRow[5] = lastRow[25];
                        newRow[6] = lastRow[26];
                        newRow[7] = lastRow[27];
                        newRow[8] = lastRow[28];
                        newRow[9] = lastRow[29];
                        // TPay is NCSum over the twelve fields just written, which means those
                        // copies must be done before this line. It counts toward Amount2 but not
                        // toward TA.
                        decimal TPay = newRow.NCSum(new[] { 38, 36, 35, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
                        // Amount1 is bounded by two values: this row's field 14 less field 15, and
                        // Schedule1Last[123] less Amount[0]. Because Amount[0] grows by each row's
                        // Amount1, a later row is measured against what earlier rows left of field
                        // 123.
                        decimal Amount1 = MathUtil.CFindMin(lastRow[14] - lastRow[15], MathUtil.FindPos(Schedule1Last[123] - Amount[0]));
                        // The amount carried forward is field 14 minus field 15, Amount1 and TPay,
                        // passed through FindPos. For example, 1000 - (200 + 300 + 100) gives 400
                        // before FindPos.
                        decimal Amount2 = MathUtil.FindPos(lastRow[14] - (lastRow[15] + Amount1 + TPay));
                        decimal TA = lastRow[15] + Amount1;
                        // This update must follow the Amount1 line and precede the next row.
                        // Moving it earlier would make a row count against itself.
                        Amount[0] += Amount1;
                        newRow[10] = Amount2;
                        // Only a positive carried amount gets the review memo on field 10.
                        if (newRow[10] > decimal.Zero)
                        {
                            newRow.AppendMemo(default(OFDType), 10, T1Client.ResourceStrings[T12011Main.mstReviewT2038SCarryForwardFrom2010], true);
                        }

                        // TA, field 15 plus Amount1, is stored in field 31. Field 31 is written
                        // after the field 10 memo and does not depend on it.
                        newRow[31] = TA;
                        if (lastRow[18] > decimal.Zero || lastRow[19] > decimal.Zero)
                        {
                            newRow[0] = lastRow[0];
                        }

                    }
                }
            }

            // Description rows for both donation tables are copied only when this general option
            // is checked. Otherwise neither table gets rows here.
            if (T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.DonationDescriptionsKey))
            {
                for (i = 0; i < T1DonationsTable.GroupCount; i++)
                {
                    ISingleGroup t1DonationsLastNew = T1DonationsTable.Group(i);
                    // Rows with a null or empty description are skipped. Only field S[0] is
                    // copied, so no amounts come forward with the description.
                    if (!string.IsNullOrEmpty(t1DonationsLastNew.S[0]))
                    {
                        // The prior description goes into the row that GetBlank returns, and is
                        // written once per accepted source row.
                        T1Donations2 = T1Client.T1DonationsTable.GetBlank();
                        T1Donations2.S[0] = t1DonationsLastNew.S[0];
                        // When the TP1 test passes and the source row's B[2] is 0, the new row's
                        // B[2] is set to 0. Field 2 is then marked with LexSolve_Exec through
                        // AndOrBF, using a mask with all bits set.
                        if (TP1CalcLast.B[2] > 0 && t1DonationsLastNew.B[2] == 0)
                        {
                            T1Donations2.B[2] = 0;
                            T1Donations2.AndOrBF(2, ~(FieldFlags)0, FieldFlags.LexSolve_Exec);
                        }
                    }
                }

                for (i = 0; i < T1DonationsUSTable.GroupCount; i++)
                {
                    ISingleGroup t1DonationsUSLast = T1DonationsUSTable.Group(i);
                    if (!string.IsNullOrEmpty(t1DonationsUSLast.S[0]))
                    {
                        T1Donations2 = T1Client.T1DonationsUSTable.GetBlank();
                        T1Donations2.S[0] = t1DonationsUSLast.S[0];
                        if (TP1CalcLast.B[2] > 0 && t1DonationsUSLast.B[2] == 0)
                        {
                            T1Donations2.B[2] = 0;
                            T1Donations2.AndOrBF(2, ~(FieldFlags)0, FieldFlags.LexSolve_Exec);
                        }
                    }
                }
            }

            // T1Donations fields move three indexes lower, so field 25 goes to 20, 28 to 23, 31 to
            // 26 and 34 to 29. Field 32 is the exception and takes field 35.
            T1Client.T1Donations.R[20] = T1DonationsLast[25];
            T1Client.T1Donations.R[23] = T1DonationsLast[28];
            T1Client.T1Donations.R[26] = T1DonationsLast[31];
            T1Client.T1Donations.R[29] = T1DonationsLast[34];
            T1Client.T1Donations.R[32] = T1DonationsLast[35];
            // Both values start from last year's field 19. Field 63 takes CFindMin of it against
            // NCSum of fields 15, 16 and 63. Field 14 takes CFindPos of field 19 less NCSum of the
            // same fields plus field 39.
            T1Client.T1Donations.R[63] = MathUtil.CFindMin(T1DonationsLast[19], T1DonationsLast.NCSum(new[] { 15, 16, 63 }));
            T1Client.T1Donations.R[14] = MathUtil.CFindPos(T1DonationsLast[19] - T1DonationsLast.NCSum(new[] { 15, 16, 39, 63 }));
            // The option is read again here. Fields 61 and 41 are derived from field 58 and NCSum
            // of fields 60 and 61 only when it is checked.
            if (T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.DonationDescriptionsKey))
            {
                T1Client.T1Donations.R[61] = MathUtil.CFindMin(T1DonationsLast[58], T1DonationsLast.NCSum(new[] { 60, 61 }));
                T1Client.T1Donations.R[41] = MathUtil.CFindPos(T1DonationsLast[58] - T1DonationsLast.NCSum(new[] { 60, 61 }));
            }

            // The TP1Donations group is fetched inside the gate. With a zero TP1 flag it is never
            // read, and the current TP1Donations fields stay untouched.
            if (TP1CalcLast.B[2] > 0)
            {
                ISingleGroup tp1DonationsLast = (ISingleGroup)LastYear.GetGroup("TP1Donations");
                T1Client.TP1Donations[20] = tp1DonationsLast[25];
                T1Client.TP1Donations[23] = tp1DonationsLast[28];
                T1Client.TP1Donations[26] = tp1DonationsLast[31];
                T1Client.TP1Donations[29] = tp1DonationsLast[34];
                T1Client.TP1Donations[32] = tp1DonationsLast[35];
                T1Client.TP1Donations[14] = tp1DonationsLast[19];
                T1Client.TP1Donations[41] = tp1DonationsLast[58];
            }

            // These accumulators run over four business-form families below. Each matching expense
            // row adds its R[1] to MileageK and its R[2] to MileageM, and partner amounts go to
            // TP_80PartnerExpenseN.
            decimal MileageK = default;
            decimal MileageM = default;
            decimal TP_80PartnerExpenseN = default;
            // The outer loop covers each copy of T2125. The inner loop covers that copy's expense
            // rows, and its expanding group is indexed by the same copy number i.
            for (i = 0; i < T2125Last.CopyCount; i++)
            {
                for (x = 0; x < T2125OtherAmountsDeductibleLast[i].GroupCount; x++)
                {
                    if (!string.IsNullOrEmpty(T2125OtherAmountsDeductibleLast[i].Group(x).S[0]))
                    {
                        // Matching is case-insensitive through ToLower on both sides. CompareTo
                        // equal to 0 accepts either the English or the French description, and any
                        // other wording is ignored.
                        if (T2125OtherAmountsDeductibleLast[i].Group(x).S[0].ToLower().CompareTo("Capital Cost Allowance on motor vehicle".ToLower()) == 0 || T2125OtherAmountsDeductibleLast[i].Group(x).S[0].ToLower().CompareTo("DPA à légard d'un véhicule à moteur".ToLower()) == 0)
                        {
                            MileageK += T2125OtherAmountsDeductibleLast[i].Group(x).R[1];
                            MileageM += T2125OtherAmountsDeductibleLast[i].Group(x).R[2];
                            if (TP1CalcLast.B[2] > 0)
                            {
                                // The partner expense is found by following the row's link into
                                // copy i of TP_80PartnerExpenseLast. A null result means there is
                                // no linked row, and nothing is added.
                                partnerExpense = T2125OtherAmountsDeductibleLast[i].Group(x).FindLinkISingle(TP_80PartnerExpenseLast[i]);
                                if (partnerExpense != null)
                                {
                                    TP_80PartnerExpenseN += partnerExpense[0];
                                }
                            }

                        }

                    }
                }
            }

            // Same matching as the T2125 loop, but the partner link points into
            // TP1FishingOtherAmountsDeductibleLast.
            for (i = 0; i < T2121Last.CopyCount; i++)
            {
                for (x = 0; x < T2121OtherAmountsDeductibleLast[i].GroupCount; x++)
                {
                    if (!string.IsNullOrEmpty(T2121OtherAmountsDeductibleLast[i].Group(x).S[0]))
                    {
                        if (T2121OtherAmountsDeductibleLast[i].Group(x).S[0].ToLower().CompareTo("Capital Cost Allowance on motor vehicle".ToLower()) == 0 || T2121OtherAmountsDeductibleLast[i].Group(x).S[0].ToLower().CompareTo("DPA à légard d'un véhicule à moteur".ToLower()) == 0)
                        {
                            MileageK += T2121OtherAmountsDeductibleLast[i].Group(x).R[1];
                            MileageM += T2121OtherAmountsDeductibleLast[i].Group(x).R[2];
                            if (TP1CalcLast.B[2] > 0)
                            {
                                partnerExpense = T2121OtherAmountsDeductibleLast[i].Group(x).FindLinkISingle(TP1FishingOtherAmountsDeductibleLast[i]);
                                if (partnerExpense != null)
                                {
                                    TP_80PartnerExpenseN += partnerExpense[0];
                                }
                            }

                        }

                    }
                }
            }

            // Same matching again, but the partner link points into
            // TP1FarmingOtherAmountsDeductibleLast.
            for (i = 0; i < T2042Last.CopyCount; i++)
            {
                for (x = 0; x < T2042OtherAmountsDeductibleLast[i].GroupCount; x++)
                {
                    if (!string.IsNullOrEmpty(T2042OtherAmountsDeductibleLast[i].Group(x).S[0]))
                    {
                        if (T2042OtherAmountsDeductibleLast[i].Group(x).S[0].ToLower().CompareTo("Capital Cost Allowance on motor vehicle".ToLower()) == 0 || T2042OtherAmountsDeductibleLast[i].Group(x).S[0].ToLower().CompareTo("DPA à légard d'un véhicule à moteur".ToLower()) == 0)
                        {
                            MileageK += T2042OtherAmountsDeductibleLast[i].Group(x).R[1];
                            MileageM += T2042OtherAmountsDeductibleLast[i].Group(x).R[2];
                            if (TP1CalcLast.B[2] > 0)
                            {
                                partnerExpense = T2042OtherAmountsDeductibleLast[i].Group(x).FindLinkISingle(TP1FarmingOtherAmountsDeductibleLast[i]);
                                if (partnerExpense != null)
                                {
                                    TP_80PartnerExpenseN += partnerExpense[0];
                                }
                            }

                        }

                    }
                }
            }

            // This loop has no empty-string check. A null description is turned into "" by ??
            // before ToLower, so it never matches, and T1164 rows look up no partner link.
            for (i = 0; i < T1164Last.CopyCount; i++)
            {
                for (x = 0; x < T1164OtherAmountsDeductibleLast[i].GroupCount; x++)
                {
                    if ((T1164OtherAmountsDeductibleLast[i].Group(x).S[0] ?? "").ToLower().CompareTo("Capital Cost Allowance on motor vehicle".ToLower()) == 0 || (T1164OtherAmountsDeductibleLast[i].Group(x).S[0] ?? "").ToLower().CompareTo("DPA à légard d'un véhicule à moteur".ToLower()) == 0)
                    {
                        MileageK += T1164OtherAmountsDeductibleLast[i].Group(x).R[1];
                        MileageM += T1164OtherAmountsDeductibleLast[i].Group(x).R[2];
                    }

                }
            }

            if (TP1CalcLast.B[2] > 0)
            {
                T1Client.VD358.S[9] = VD358Last.S[9];
                // The partner total is scaled by 0.07, passed through CDollar and subtracted from
                // VD358 field 79. For example, a total of 1000 gives 70, so a field 79 of 500
                // yields 430.
                T1Client.T1OtherIncome[0] = VD358Last[79] - MathUtil.CDollar(TP_80PartnerExpenseN * 0.07m);
            }

            // Copies T1StudentTable through CopyExpandableTable, passing only column 0 in the
            // middle column list.
            T1TaxUtil.CopyExpandableTable(T1Client.T1StudentTable, T1StudentTableLast, new int[0], new[] { 0 }, new int[0]);

            // Each target T1Student field sits seven below its source: 33 to 26, 29 to 22, 25 to
            // 18, 21 to 14 and 17 to 10.
            T1Client.T1Student[26] = T1StudentLast[33];
            T1Client.T1Student[22] = T1StudentLast[29];
            T1Client.T1Student[18] = T1StudentLast[25];
            T1Client.T1Student[14] = T1StudentLast[21];
            T1Client.T1Student[10] = T1StudentLast[17];

            // Each value multiplies before it divides, for example 210 * 5 / 105 = 10 exactly, and
            // CDollar is applied last. Dividing first would leave a repeating decimal before
            // CDollar.
            T1Client.T1OtherIncome.R[107] = MathUtil.CDollar(GST370Last[3] * 5 / 105);
            T1Client.T1OtherIncome.R[115] = MathUtil.CDollar(GST370Last[41] * 12 / 112);
            T1Client.T1OtherIncome.R[108] = MathUtil.CDollar(GST370Last[11] * 13 / 113);
            T1Client.T1OtherIncome.R[116] = MathUtil.CDollar(GST370Last[51] * 15 / 115);
            T1Client.T1OtherIncome.R[117] = MathUtil.CDollar(GST370Last[68] * 7 / 107);
            T1Client.T1OtherIncome.R[109] = MathUtil.CDollar(GST370Last[17] * 8 / 108);
            T1Client.T1OtherIncome.R[118] = MathUtil.CDollar(GST370Last[71] * 10 / 110);
            // Field 110 combines two GST370 fields with different ratios before one CDollar call:
            // 105 * 5 / 105 + 113 * 13 / 113 = 5 + 13 = 18.
            T1Client.T1OtherIncome.R[110] = MathUtil.CDollar(GST370Last[30] * 5 / 105 + GST370Last[32] * 13 / 113);
            T1Client.T1OtherIncome[4] = (GST370Last[3] - MileageK) * decimal.Zero + (GST370Last[11] - MileageM) * decimal.Zero + GST370Last[17] * decimal.Zero;
            if (T1Client.T1OtherIncome[4] > decimal.Zero)
            {
                if (GST370Last[30] > decimal.Zero || GST370Last[32] > decimal.Zero)
                {
                    T1Client.T1OtherIncome.AppendMemo(default(OFDType), 4, T1Client.GPFormSet.Strings[T12011Main.mtGSTRebateReallocation], false);
                }

            }

            // The string fields 4, 5 and 13 to 18 are copied only when field 21 is positive.
            if (GST370Last[21] > decimal.Zero)
            {
                T1TaxUtil.CopyStrings(T1Client.GST370, GST370Last, new[] { 4, 5, 13, 14, 15, 16, 17, 18 });
            }

            // For the spouse's return, ChangeMode is set before the writes that follow, so those
            // writes see it. For the taxpayer the mode is left as it was.
            if (!Taxpayer)
            {
                T1Client.T1MedicalExpenses.ChangeMode = FieldFlags.LexSolve_Exec;
            }

            // B[6] is set to 1 for every return, then the first four booleans are copied from last
            // year.
            T1Client.T1MedicalExpenses.B[6] = 1;
            T1TaxUtil.CopyBooleans(T1Client.T1MedicalExpenses, T1MedicalExpensesLast, new[] { 0, 1, 2, 3 });

            // The cutoff is a TDateTime cast to decimal, because dates are stored as decimals in
            // R[0]. Each dependant row is compared against it numerically.
            Date830 = (decimal)new TDateTime(2007, 1, 2);
            for (i = 0; i < T1MedicalTableDependantsLast.GroupCount; i++)
            {
                ISingleGroup dependantLast = T1MedicalTableDependantsLast.Group(i);
                DateFull = dependantLast.R[0];
                // A row qualifies only if its date is on or after the cutoff, its R[1] is positive
                // and its R[2] is exactly zero. Any other row is dropped.
                if (DateFull >= Date830 && dependantLast.R[1] > decimal.Zero && dependantLast.R[2] == decimal.Zero)
                {
                    TSingleGroup dependant = T1Client.T1MedicalTableDependants.GetBlank();
                    dependant[0] = DateFull;
                    dependant.S[0] = dependantLast.S[0];
                    dependant.S[1] = dependantLast.S[1];
                    dependant.S[2] = dependantLast.S[2];
                    // B[0] is written only when the source value is 1. Otherwise the new row keeps
                    // whatever value GetBlank gave it.
                    if (dependantLast.B[0] == 1)
                    {
                        dependant.B[0] = 1;
                    }

                    dependant[1] = dependantLast.R[1];
                }

            }

            // Three label rows are made to exist before T1MedicalTableDependantsOther is indexed
            // by OtherCount, whose highest value is 2.
            T1Client.T1MedicalTableDependantsOther.GroupCount = 3;

            OtherCount = 0;
            SuppReceived = false;

            Date830 = (decimal)new TDateTime(2007, 1, 2);
            // Rows from last year's first "other dependant" table always go into the current first
            // table. Unlike the main dependants table, S[2] is not copied.
            for (i = 0; i < T1MedicalTableOtherDependant1stLast.GroupCount; i++)
            {
                ISingleGroup dependantLast = T1MedicalTableOtherDependant1stLast.Group(i);
                DateFull = dependantLast.R[0];
                if (DateFull >= Date830 && dependantLast.R[1] > decimal.Zero && dependantLast.R[2] == decimal.Zero)
                {
                    TSingleGroup dependant = T1Client.T1MedicalTableOtherDependant1st.GetBlank();
                    dependant[0] = DateFull;
                    dependant.S[0] = dependantLast.S[0];
                    dependant.S[1] = dependantLast.S[1];
                    if (dependantLast.B[0] == 1)
                    {
                        dependant.B[0] = 1;
                    }

                    dependant[1] = dependantLast.R[1];
                    SuppReceived = true;
                }

            }

            // The label comes from last year's group 0 and goes to slot OtherCount, which is 0
            // here. OtherCount then advances.
            if (SuppReceived)
            {
                T1Client.T1MedicalTableDependantsOther[OtherCount].S[0] = T1MedicalTableDependantsOtherLast.Group(0).S[0];
                OtherCount++;
                SuppReceived = false;
            }

            // When the first source table gave no rows, the second source table is redirected into
            // the first current table, so filled tables stay contiguous.
            if (OtherCount == 0)
            {
                T1MedicalTableOtherDependant2nd = T1Client.T1MedicalTableOtherDependant1st;
            }
            else
            {
                T1MedicalTableOtherDependant2nd = T1Client.T1MedicalTableOtherDependant2nd;
            }

            for (i = 0; i < T1MedicalTableOtherDependant2ndLast.GroupCount; i++)
            {
                ISingleGroup dependantLast = T1MedicalTableOtherDependant2ndLast.Group(i);
                DateFull = dependantLast.R[0];
                if (DateFull >= Date830 && dependantLast.R[1] > decimal.Zero && dependantLast.R[2] == decimal.Zero)
                {
                    TSingleGroup dependant = T1MedicalTableOtherDependant2nd.GetBlank();
                    dependant[0] = DateFull;
                    dependant.S[0] = dependantLast.S[0];
                    dependant.S[1] = dependantLast.S[1];
                    if (dependantLast.B[0] == 1)
                    {
                        dependant.B[0] = 1;
                    }

                    dependant[1] = dependantLast.R[1];
                    SuppReceived = true;
                }

            }

            if (SuppReceived)
            {
                T1Client.T1MedicalTableDependantsOther[OtherCount].S[0] = T1MedicalTableDependantsOtherLast.Group(1).S[0];
                OtherCount++;
                SuppReceived = false;
            }

            // Picks the table for the third source table. For example, if only the second and
            // third source tables have qualifying rows, the second fills table 1 with label slot 0
            // and the third fills table 2 with label slot 1.
            switch (OtherCount)
            {
                case 0:
                    {
                        T1MedicalTableOtherDependant3rd = T1Client.T1MedicalTableOtherDependant1st;
                        break;
                    }

                case 1:
                    {
                        T1MedicalTableOtherDependant3rd = T1Client.T1MedicalTableOtherDependant2nd;
                        break;
                    }

                default:
                    {
                        T1MedicalTableOtherDependant3rd = T1Client.T1MedicalTableOtherDependant3rd;
                        break;
                    }
            }

            for (i = 0; i < T1MedicalTableOtherDependant3rdLast.GroupCount; i++)
            {
                ISingleGroup dependantLast = T1MedicalTableOtherDependant3rdLast.Group(i);
                DateFull = dependantLast.R[0];
                if (DateFull >= Date830 && dependantLast.R[1] > decimal.Zero && dependantLast.R[2] == decimal.Zero)
                {
                    TSingleGroup dependant = T1MedicalTableOtherDependant3rd.GetBlank();
                    dependant[0] = DateFull;
                    dependant.S[0] = dependantLast.S[0];
                    dependant.S[1] = dependantLast.S[1];
                    if (dependantLast.B[0] == 1)
                    {
                        dependant.B[0] = 1;
                    }

                    dependant[1] = dependantLast.R[1];
                    SuppReceived = true;
                }

            }

            // The third label is taken from last year's group 2, whatever slot it lands in.
            // OtherCount is not incremented after it.
            if (SuppReceived)
            {
                T1Client.T1MedicalTableDependantsOther[OtherCount].S[0] = T1MedicalTableDependantsOtherLast.Group(2).S[0];
            }

            if (TP1CalcLast.B[2] > 0)
            {
                T1Client.T1MedicalExpenses[2] = TP1ScheduleKLast[102];
            }

            // Only prior foreign-credit copies with a positive field 94 create a current copy.
            // Each one is added through AddCombination with LexRecalc_Conditions.
            for (x = 0; x <= T1FTCLast.CopyCount - 1; x++)
            {
                ISingleGroup ftcLast = T1FTCLast[x];
                if (ftcLast[94] > decimal.Zero)
                {
                    TSingleGroup ftc = T1Client.T1FTC[T1Client.T1FTC.AddCombination(FieldFlags.LexRecalc_Conditions)];
                    ftc.S[0] = ftcLast.S[0];
                    ftc[64] = ftcLast[94];
                    if (TP1CalcLast.B[2] > 0)
                    {
                        ISingleGroup tp1FtcLast = TP1FTCLast[x];
                        // The new TP1FTC copy is addressed by the new copy's CopyNo, while the
                        // source is TP1FTCLast copy x. If earlier copies were skipped, the two
                        // numbers can differ.
                        T1Client.TP1FTC[(int)ftc.CopyNo][64] = MathUtil.CDollar(tp1FtcLast[94] + tp1FtcLast[93]);
                    }

                }

            }

            // The province code in last year's T1Info.B[11] is cast to T1Province to choose one
            // branch. A code with no matching case skips every provincial carryforward here.
            switch ((T1Province)T1InfoLast.B[11])
            {
                case T1Province.BritishColumbia:
                    {
                        // Three BC479 fields are added, field 41 is subtracted, and the result
                        // passes through CFindPos into field 40. No memo is attached.
                        T1Client.BC479.R[40] = MathUtil.CFindPos(BC479Last[39] + BC479Last[40] + BC479Last[42] - BC479Last[41]);

                        // This pattern repeats in every branch. The S11 and S2A field 16 moves to
                        // field 10, and any nonzero result gets the tuition memo, formatted with a
                        // fixed year argument.
                        T1Client.BCS11[10] = BCS11Last[16];
                        if (T1Client.BCS11.R[10] != decimal.Zero)
                        {
                            T1Client.BCS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.BCS2A[10] = BCS2ALast[16];
                        if (T1Client.BCS2A.R[10] != decimal.Zero)
                        {
                            T1Client.BCS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        // T1231 field 15 takes last year's field 14, and a positive value gets the
                        // notice-of-assessment memo.
                        T1Client.T1231.R[15] = T1231Last[14];
                        if (T1Client.T1231.R[15] > decimal.Zero)
                        {
                            T1Client.T1231.AppendMemo(default(OFDType), 15, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        break;
                    }

                case T1Province.Alberta:
                    {
                        T1Client.ABS11[10] = ABS11Last[16];
                        if (T1Client.ABS11.R[10] != decimal.Zero)
                        {
                            T1Client.ABS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.ABS2A[10] = ABS2ALast[16];
                        if (T1Client.ABS2A.R[10] != decimal.Zero)
                        {
                            T1Client.ABS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        // The CFindPos result of field 8 less field 45 is multiplied by 10, and
                        // the memo follows only when the product is positive.
                        T1Client.AB428.R[163] = MathUtil.CFindPos(AB428Last[8] - AB428Last[45]) * 10;
                        if (T1Client.AB428.R[163] > decimal.Zero)
                        {
                            T1Client.AB428.AppendMemo(default(OFDType), 163, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        break;
                    }

                case T1Province.Manitoba:
                    {
                        // The Manitoba S[1] string is copied only when last year's B[0] is 1.
                        if (MB479Last.B[0] == 1)
                        {
                            T1Client.MB479.S[1] = MB479Last.S[1];
                        }

                        // Both Manitoba tables go through CopyExpandableTable, with different
                        // middle column lists: 0, 1, 3 and 4 for residences, and 0, 1 and 2 for
                        // tenants.
                        T1TaxUtil.CopyExpandableTable(T1Client.MB479Residence, MB479ResidenceLast, new int[0], new[] { 0, 1, 3, 4 }, new int[0]);

                        T1TaxUtil.CopyExpandableTable(T1Client.MB479Tenants, MB479TenantsLast, new int[0], new[] { 0, 1, 2 }, new int[0]);

                        T1Client.MBS11[10] = MBS11Last[16];
                        if (T1Client.MBS11.R[10] != decimal.Zero)
                        {
                            T1Client.MBS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.MBS2A[10] = MBS2ALast[16];
                        if (T1Client.MBS2A.R[10] != decimal.Zero)
                        {
                            T1Client.MBS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        // Last year's field 2 is divided by 0.6, so 600 becomes 1000.
                        T1Client.T1005[14] = T1005Last[2] / 0.6m;
                        if (T1Client.T1005[14] > decimal.Zero)
                        {
                            T1Client.T1005.AppendMemo(default(OFDType), 14, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        // CFindPos of field 2 less field 25 is added to field 7. Field 7 is added
                        // after CFindPos, outside it.
                        T1Client.T1005[27] = MathUtil.CFindPos(T1005Last[2] - T1005Last[25]) + T1005Last[7];
                        if (T1Client.T1005[27] > decimal.Zero)
                        {
                            T1Client.T1005.AppendMemo(default(OFDType), 27, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        T1Client.T1005[10] = MB479Last[30];
                        if (T1Client.T1005[10] > decimal.Zero)
                        {
                            T1Client.T1005.AppendMemo(default(OFDType), 10, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        // Field 12 keeps last year's field 7 and field 13 gets 25000 less the same
                        // value. For example, 4000 gives 21000, and the memo is appended whatever
                        // the result.
                        T1Client.T1005[12] = T1005Last[7];

                        T1Client.T1005[13] = 25000m - T1005Last[7];
                        T1Client.T1005.AppendMemo(default(OFDType), 13, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        // T12561 field 8 takes last year's field 6, and its memo is appended
                        // without any test of the value.
                        T1Client.T12561.R[8] = T12561Last[6];
                        T1Client.T12561.AppendMemo(default(OFDType), 8, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        break;
                    }

                case T1Province.NewFoundland:
                    {
                        // NCSum of fields 14 and 20 less NCSum of fields 89, 91, 92 and 35 passes
                        // through CFindPos into field 20.
                        T1Client.NF428[20] = MathUtil.CFindPos(NF428Last.NCSum(new[] { 14, 20 }) - NF428Last.NCSum(new[] { 89, 91, 92, 35 }));

                        T1Client.NFS11[10] = NFS11Last[16];
                        if (T1Client.NFS11.R[10] != decimal.Zero)
                        {
                            T1Client.NFS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.NFS2A[10] = NFS2ALast[16];
                        if (T1Client.NFS2A.R[10] != decimal.Zero)
                        {
                            T1Client.NFS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.T1272.R[2] = T1272Last[14];
                        if (T1Client.T1272.R[2] > decimal.Zero)
                        {
                            T1Client.T1272.AppendMemo(default(OFDType), 2, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        break;
                    }

                case T1Province.NovaScotia:
                    {
                        // NS479 field 20 less NCSum of fields 23, 42, 24 and 39 passes through
                        // CFindPos into T1285 field 2.
                        T1Client.T1285.R[2] = MathUtil.CFindPos(NS479Last[20] - NS479Last.NCSum(new[] { 23, 42, 24, 39 }));

                        T1Client.NSS11[10] = NSS11Last[16];
                        if (T1Client.NSS11.R[10] != decimal.Zero)
                        {
                            T1Client.NSS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.NSS2A[10] = NSS2ALast[16];
                        if (T1Client.NSS2A.R[10] != decimal.Zero)
                        {
                            T1Client.NSS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        // A nonzero prior B[3] is copied into B[4], and field 139 gets the
                        // previous tax year from TaxYearConstants.
                        if (NS428Last.B[3] != 0)
                        {
                            T1Client.NS428.B[4] = NS428Last.B[3];
                            T1Client.NS428[139] = (decimal)TaxYearConstants.CurrentYearTaxConstants.PreviousTaxYear;
                        }

                        // With B[3] zero and field 138 positive, field 139 is set to a fixed year.
                        // B[4] becomes 1 above 1250 and 2 at exactly 1250. For example, 1000 sets
                        // field 139 but leaves B[4] alone.
                        if (NS428Last.B[3] == 0 && NS428Last[138] > decimal.Zero)
                        {
                            T1Client.NS428.R[139] = 2009;
                            if (NS428Last[138] > 1250m)
                            {
                                T1Client.NS428.B[4] = 1;
                            }
                            else if (NS428Last[138] == 1250m)
                            {
                                T1Client.NS428.B[4] = 2;
                            }
                        }

                        break;
                    }

                case T1Province.PrinceEdwardIsland:
                    {
                        T1Client.PES11[10] = PES11Last[16];
                        if (T1Client.PES11.R[10] != decimal.Zero)
                        {
                            T1Client.PES11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.PES2A[10] = PES2ALast[16];
                        if (T1Client.PES2A.R[10] != decimal.Zero)
                        {
                            T1Client.PES2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        break;
                    }

                case T1Province.Northwest:
                    {
                        T1Client.NTS11[10] = NTS11Last[16];
                        if (T1Client.NTS11.R[10] != decimal.Zero)
                        {
                            T1Client.NTS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.NTS2A[10] = NTS2ALast[16];
                        if (T1Client.NTS2A.R[10] != decimal.Zero)
                        {
                            T1Client.NTS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        // Field 131 becomes CFindPos of last year's field 131 less field 94.
                        T1Client.NT428[131] = MathUtil.CFindPos(NT428Last[131] - NT428Last[94]);
                        break;
                    }

                case T1Province.Nunavut:
                    {
                        T1Client.NUS11[10] = NUS11Last[16];
                        if (T1Client.NUS11.R[10] != decimal.Zero)
                        {
                            T1Client.NUS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.NUS2A[10] = NUS2ALast[16];
                        if (T1Client.NUS2A.R[10] != decimal.Zero)
                        {
                            T1Client.NUS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        break;
                    }

                case T1Province.Ontario:
                    {
                        if (ON479Last.B[0] == 1)
                        {
                            T1Client.ON479.S[4] = ON479Last.S[4];
                        }

                        // ON479Property is copied twice through CopyExpandableTable, first with
                        // column list 0 and then with column list 1.
                        T1TaxUtil.CopyExpandableTable(T1Client.ON479Property, ON479PropertyLast, new int[0], new[] { 0 }, new int[0]);

                        T1TaxUtil.CopyExpandableTable(T1Client.ON479Property, ON479PropertyLast, new int[0], new[] { 1 }, new int[0]);

                        T1Client.ONS11[10] = ONS11Last[16];
                        if (T1Client.ONS11.R[10] != decimal.Zero)
                        {
                            T1Client.ONS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.ONS2A[10] = ONS2ALast[16];
                        if (T1Client.ONS2A.R[10] != decimal.Zero)
                        {
                            T1Client.ONS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        break;
                    }

                case T1Province.Saskatchewan:
                    {
                        // Field 172 less NCSum of fields 173, 174 and 175 passes through CFindPos
                        // into field 67, and the memo follows only for a positive value.
                        T1Client.SK428[67] = MathUtil.CFindPos(SK428Last[172] - SK428Last.NCSum(new[] { 173, 174, 175 }));
                        if (T1Client.SK428[67] > decimal.Zero)
                        {
                            T1Client.SK428.AppendMemo(default(OFDType), 67, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], true);
                        }

                        // This test reads the current client's T2203 field 6, not last year's
                        // group. It chooses between the SK428MJ fields and the SK428 fields as the
                        // source for field 10.
                        if (T1Client.T2203[6] > decimal.Zero)
                        {
                            T1Client.SK428[10] = MathUtil.CFindMin(SK428MJLast[62] + SK428MJLast[118], MathUtil.CFindPos(SK428MJLast[64] - SK428MJLast[45]));
                        }
                        else
                        {
                            T1Client.SK428[10] = MathUtil.CFindMin(SK428Last[116] + SK428Last[10], MathUtil.CFindPos(SK428Last[119] - SK428Last[61]));
                        }

                        if (T1Client.SK428[10] > decimal.Zero)
                        {
                            T1Client.SK428.AppendMemo(default(OFDType), 10, T1Client.ResourceStrings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], true);
                        }

                        T1Client.SKS11[10] = SKS11Last[16];
                        if (T1Client.SKS11.R[10] != decimal.Zero)
                        {
                            T1Client.SKS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.SKS2A[10] = SKS2ALast[16];
                        if (T1Client.SKS2A.R[10] != decimal.Zero)
                        {
                            T1Client.SKS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        // MileageK is reused as scratch here, so any total from the
                        // vehicle-expense loops is replaced. CFindMinList receives
                        // CSafeDivide(MileageK, 0.11m), 10000 and last year's field 9, and it runs
                        // only when the difference is positive.
                        MileageK = SK428NRTCLast[37] - SK428Last[40];
                        if (MileageK > decimal.Zero)
                        {
                            T1Client.SK428NRTC[9] = MathUtil.CFindMinList(new[] { MathUtil.CSafeDivide(MileageK, 0.11m), 10000m, SK428NRTCLast[9] });
                            T1Client.SK428NRTC.AppendMemo(default(OFDType), 9, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        T1Client.SK428[7] = MathUtil.CFindPos(SK428Last[7] - SK428Last[6]);
                        if (T1Client.SK428[7] > decimal.Zero)
                        {
                            T1Client.SK428.AppendMemo(default(OFDType), 7, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], true);
                        }

                        // SK479 field 38 takes NCSum of last year's fields 20 and 38, and field 19
                        // takes field 30, with a memo when positive.
                        T1Client.SK479.R[38] = SK479Last.NCSum(new[] { 20, 38 });
                        T1Client.SK479.R[19] = SK479Last[30];
                        if (T1Client.SK479.R[19] > decimal.Zero)
                        {
                            T1Client.SK479.AppendMemo(default(OFDType), 19, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                        }

                        // The SK479 fields 31 to 35 move seven places down, to fields 24 to 28.
                        T1Client.SK479.R[24] = SK479Last[31];
                        T1Client.SK479.R[25] = SK479Last[32];
                        T1Client.SK479.R[26] = SK479Last[33];
                        T1Client.SK479.R[27] = SK479Last[34];
                        T1Client.SK479.R[28] = SK479Last[35];
                        break;
                    }

                case T1Province.NewBrunswick:
                    {
                        T1Client.NBS11[10] = NBS11Last[16];
                        if (T1Client.NBS11.R[10] != decimal.Zero)
                        {
                            T1Client.NBS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.NBS2A[10] = NBS2ALast[16];
                        if (T1Client.NBS2A.R[10] != decimal.Zero)
                        {
                            T1Client.NBS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        break;
                    }

                case T1Province.Yukon:
                    {
                        // A CFindPos is nested inside another. NCSum of fields 0, 4, 35 and 42
                        // passes through CFindPos first, then is subtracted from field 41, and
                        // that result passes through CFindPos again.
                        T1Client.YT479[40] = MathUtil.CFindPos(YT479Last[41] - MathUtil.CFindPos(YT479Last.NCSum(new[] { 0, 4, 35, 42 })));

                        T1Client.YTS11[10] = YTS11Last[16];
                        if (T1Client.YTS11.R[10] != decimal.Zero)
                        {
                            T1Client.YTS11.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        T1Client.YTS2A[10] = YTS2ALast[16];
                        if (T1Client.YTS2A.R[10] != decimal.Zero)
                        {
                            T1Client.YTS2A.AppendMemo(default(OFDType), 10, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }

                        break;
                    }
            }

            // From here on the steps run for every province, after the provincial switch.
            T1Client.T1256.R[1] = MathUtil.CFindPos(T1256Last[11]);
            if (T1Client.T1256.R[1] > decimal.Zero)
            {
                T1Client.T1256.AppendMemo(default(OFDType), 1, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
            }

            // B[1] and the strings S[5] to S[10] are copied as they are.
            T1Client.T1284.B[1] = T1284Last.B[1];
            T1Client.T1284.S[5] = T1284Last.S[5];
            T1Client.T1284.S[6] = T1284Last.S[6];
            T1Client.T1284.S[7] = T1284Last.S[7];
            T1Client.T1284.S[8] = T1284Last.S[8];
            T1Client.T1284.S[9] = T1284Last.S[9];
            T1Client.T1284.S[10] = T1284Last.S[10];

            T1Client.T1285.R[2] = T1285Last[14];
            if (T1Client.T1285.R[2] > decimal.Zero)
            {
                T1Client.T1285.AppendMemo(default(OFDType), 2, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
            }

            // T4164 field 20 takes last year's field 15 and gets the memo when positive.
            T1Client.T4164.R[20] = T4164Last[15];
            if (T1Client.T4164.R[20] > decimal.Zero)
            {
                T1Client.T4164.AppendMemo(default(OFDType), 20, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
            }

            T1Client.T1258.R[2] = MathUtil.CFindPos(T1258Last[11]);
            if (T1Client.T1258.R[2] > decimal.Zero)
            {
                T1Client.T1258.AppendMemo(default(OFDType), 2, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
            }

            // CheckGroup(3) runs before the copy loops, which write rows 1 to 3 of the current
            // table from groups 0 to 2 of last year's. Each row is offset by one.
            T1Client.T1ComparativeNRTCProv.CheckGroup(3);
            for (x = 0; x <= 2; x++)
            {
                T1Client.T1ComparativeNRTCProv[x + 1].S[0] = T1ComparativeNRTCProvLast.Group(x).S[0];
            }

            // Each row receives R fields 0 to 19, 30 to 34, 40 to 42, 21, 22 and 24, which makes
            // 31 fields. Fields 20, 23, 25 to 29 and 35 to 39 are not copied.
            for (x = 0; x <= 2; x++)
            {
                for (i = 0; i <= 19; i++)
                {
                    T1Client.T1ComparativeNRTCProv[x + 1].R[i] = T1ComparativeNRTCProvLast.Group(x)[i];
                }

            }

            for (x = 0; x <= 2; x++)
            {
                for (i = 30; i <= 34; i++)
                {
                    T1Client.T1ComparativeNRTCProv[x + 1].R[i] = T1ComparativeNRTCProvLast.Group(x)[i];
                }

                T1Client.T1ComparativeNRTCProv[x + 1].R[40] = T1ComparativeNRTCProvLast.Group(x).R[40];
                T1Client.T1ComparativeNRTCProv[x + 1].R[41] = T1ComparativeNRTCProvLast.Group(x).R[41];
                T1Client.T1ComparativeNRTCProv[x + 1].R[42] = T1ComparativeNRTCProvLast.Group(x).R[42];
            }

            for (x = 0; x <= 2; x++)
            {
                T1Client.T1ComparativeNRTCProv[x + 1].R[21] = T1ComparativeNRTCProvLast.Group(x).R[21];
                T1Client.T1ComparativeNRTCProv[x + 1].R[22] = T1ComparativeNRTCProvLast.Group(x).R[22];
                T1Client.T1ComparativeNRTCProv[x + 1].R[24] = T1ComparativeNRTCProvLast.Group(x).R[24];
            }

            // This override must follow the copy loops above. When last year's province code
            // equals 4, row 1's field 24 is replaced with MB428NRTC field 60; placed earlier, it
            // would be overwritten.
            if (T1InfoLast.B[11] == 4)
            {
                T1Client.T1ComparativeNRTCProv[1].R[24] = MB428NRTCLast[60];
            }

            // Resets all five slots, so the T2038STable total no longer stays in Amount[0].
            Array.Clear(Amount, 0, Amount.Length);

            // The whole T1219 split runs only when T1219 field 21 differs from T691 field 169.
            if (T1219Last[21] != T691Last[169])
            {
                if (T1219Last[17] != decimal.Zero)
                {
                    T1Client.T1219Table[20] = T1219Last[17];
                    T1Client.T1219Table.AndOrRF(20, ~(FieldFlags)0, FieldFlags.LexSolve_Values);
                }

                // Field 16 is shared out over the T1219Table fields 17, 14, 11, 8, 5 and 1. Each
                // share is capped at 0.375 times a T691TableLast field, taken in the order 20, 17,
                // 14, 11, 8 and 5.
                if (T1219Last[16] != decimal.Zero || T691TableLast[20] * 0.375m != decimal.Zero)
                {
                    // Example: field 16 is 1000 and T691TableLast[20] is 800, so the cap is 300.
                    // Since 1000 is not below 300, Amount[0] and field 17 get 300.
                    if (T1219Last[16] < T691TableLast[20] * 0.375m)
                    {
                        Amount[0] = T1219Last[16];
                    }
                    else
                    {
                        Amount[0] = T691TableLast[20] * 0.375m;
                    }

                    T1Client.T1219Table[17] = Amount[0];
                    T1Client.T1219Table.AndOrRF(17, ~(FieldFlags)0, FieldFlags.LexSolve_Values);

                    // Continuing the example, 700 is left. With T691TableLast[17] at 1600 the cap
                    // is 600, so field 14 gets 600. AndOrRF marks each written field with
                    // LexSolve_Values.
                    if (MathUtil.CFindPos(T1219Last[16] - Amount[0]) < T691TableLast[17] * 0.375m)
                    {
                        Amount[1] = MathUtil.CFindPos(T1219Last[16] - T1Client.T1219Table[17]);
                    }
                    else
                    {
                        Amount[1] = T691TableLast[17] * 0.375m;
                    }

                    T1Client.T1219Table[14] = Amount[1];
                    T1Client.T1219Table.AndOrRF(14, ~(FieldFlags)0, FieldFlags.LexSolve_Values);

                    // Continuing, 100 is left. With T691TableLast[14] at 400 the cap is 150, so
                    // field 11 gets CFindPos of the remaining 100.
                    if (MathUtil.CFindPos(T1219Last[16] - Amount[0] - Amount[1]) < T691TableLast[14] * 0.375m)
                    {
                        Amount[2] = MathUtil.CFindPos(T1219Last[16] - Amount[0] - Amount[1]);
                    }
                    else
                    {
                        Amount[2] = T691TableLast[14] * 0.375m;
                    }

                    T1Client.T1219Table[11] = Amount[2];
                    T1Client.T1219Table.AndOrRF(11, ~(FieldFlags)0, FieldFlags.LexSolve_Values);

                    if (MathUtil.CFindPos(T1219Last[16] - Amount[0] - Amount[1] - Amount[2]) < T691TableLast[11] * 0.375m)
                    {
                        Amount[3] = MathUtil.CFindPos(T1219Last[16] - Amount[0] - Amount[1] - Amount[2]);
                    }
                    else
                    {
                        Amount[3] = T691TableLast[11] * 0.375m;
                    }

                    T1Client.T1219Table[8] = Amount[3];
                    T1Client.T1219Table.AndOrRF(8, ~(FieldFlags)0, FieldFlags.LexSolve_Values);

                    if (MathUtil.CFindPos(T1219Last[16]) - Amount[0] - Amount[1] - Amount[2] - Amount[3] < T691TableLast[8] * 0.375m)
                    {
                        Amount[4] = MathUtil.CFindPos(T1219Last[16]) - Amount[0] - Amount[1] - Amount[2] - Amount[3];
                    }
                    else
                    {
                        Amount[4] = T691TableLast[8] * 0.375m;
                    }

                    T1Client.T1219Table[5] = Amount[4];
                    T1Client.T1219Table.AndOrRF(5, ~(FieldFlags)0, FieldFlags.LexSolve_Values);

                    if (T1219Last[16] - Amount[0] - Amount[1] - Amount[2] - Amount[3] - Amount[4] != decimal.Zero || T691TableLast[5] * 0.375m != decimal.Zero)
                    {
                        // The remainder after the shares worked out above is compared with the
                        // last cap, and the smaller of the two goes to field 1.
                        decimal remainder = MathUtil.CFindPos(T1219Last[16] - Amount[0] - Amount[1] - Amount[2] - Amount[3] - Amount[4]);

                        decimal cap = T691TableLast[5] * 0.375m;
                        if (remainder < cap)
                        {
                            T1Client.T1219Table[1] = remainder;
                        }
                        else
                        {
                            T1Client.T1219Table[1] = T691TableLast[5] * 0.375m;
                        }

                        T1Client.T1219Table.AndOrRF(1, ~(FieldFlags)0, FieldFlags.LexSolve_Values);
                    }
                }
            }

            // T1OtherCrTotalTaxDeductedTable is copied through CopyExpandableTable, with only
            // column 1 in the middle list.
            T1TaxUtil.CopyExpandableTable(T1Client.T1OtherCrTotalTaxDeductedTable, T1OtherCrTotalTaxDeductedTableLast, new int[0], new[] { 1 }, new int[0]);

            // This runs for every province, so T1231 field 15 gets last year's field 14 even
            // outside British Columbia, without the memo that the British Columbia branch adds.
            T1Client.T1231[15] = T1231Last[14];

            // A missing T1241 group gives zero instead of a read from a null group.
            T1Client.T1241.R[11] = T1241Last == null ? decimal.Zero : T1241Last[9];

            if (T1Client.T1241.R[11] > decimal.Zero)
            {
                T1Client.T1241.AppendMemo(default(OFDType), 11, T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyFromNoticeOfAssessment], false);
            }

            // T2203.B[1] is copied only when last year's field 6 is positive.
            if (T2203Last[6] > decimal.Zero)
            {
                T1Client.T2203.B[1] = T2203Last.B[1];
            }

            // T1172 field 0 takes NCSum of last year's fields 0 and 5.
            T1Client.T1172[0] = T1172Last.NCSum(new[] { 0, 5 });

            // IfDifReal gets the sums of TP1129 fields 2 and 11 and of T1172 fields 0 and 5. The
            // condition has already required those two plain sums to differ and TP1129 field 5 to
            // be positive.
            if (TP1CalcLast.B[2] > 0 && TP1129Last[11] + TP1129Last[2] != T1172Last[0] + T1172Last[5] && TP1129Last[5] > decimal.Zero)
            {
                T1TaxUtil.IfDifReal(T1Client.TP1129, 11, TP1129Last.NCSum(new[] { 2, 11 }), T1172Last.NCSum(new[] { 0, 5 }));
            }
        }
    }
}
