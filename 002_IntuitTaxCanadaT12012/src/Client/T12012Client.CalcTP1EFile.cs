/*
 * Copies header, preparer and amount fields into the TP1000 record and derives a series of 0/1
 * indicators and totals in TP1EFILE, running only when TP1Calc.B[2] is non-zero. The single static
 * method first fills TP1000 from T1Info, the client's preparer properties and selected TP1 items.
 * It then walks tables and form copies (T5013 rows, trip rows, owner lists, CCA and recipient
 * tables, MD-5, T2121 and T2042 copies) to set each indicator. Everything is written into the
 * client passed in and nothing is returned. The B[62]/B[63] step reads TP1EFILE values that must
 * already be set before this method runs.
 */
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine;
using ProFileTL;
using ProFileTL.Client;
using Group = Intuit.Tax.Engine.Group;
using MathUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;
using SetUtil = Intuit.Tax.ProfileSupport.Util.SetUtil;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2,
        IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// The T1Client parameter is both the source and the destination of every value read and
        /// written below.
        /// </summary>
        public static void CalcTP1EFile(T12012Client T1Client)
        {
            // These characters are matched against the first character of T1Info.S[10] further
            // down. Both cases are listed because the test is an exact char match.
            char[] excludedPrefixes = new char[6] { 'G', 'g', 'H', 'h', 'J', 'j' };
            // This array is used for the leading-character test on T1Info.S[1].
            char[] zeroPrefix = new char[1] { '0' };
            // B holds bytes (Convert.ToByte results are stored in it), so this returns only when
            // the value is zero. On return nothing in TP1000 or TP1EFILE is touched.
            if (T1Client.TP1Calc.B[2] <= 0)
            {
                return;
            }

            // The tax year constant is written first, then three T1Info strings are copied in the
            // order S[4], S[3], S[1] into TP1000.S[0] to S[2].
            T1Client.TP1000[10] = TaxConstants.TaxYear;
            T1Client.TP1000.S[0] = T1Client.T1Info.S[4];
            T1Client.TP1000.S[1] = T1Client.T1Info.S[3];
            T1Client.TP1000.S[2] = T1Client.T1Info.S[1];
            // The same T1Info[7] value fills three TP1000 slots: 8, 9 and 11.
            T1Client.TP1000[8] = T1Client.T1Info[7];
            T1Client.TP1000[9] = T1Client.T1Info[7];
            T1Client.TP1000[11] = T1Client.T1Info[7];
            T1Client.TP1000[12] = T1Client.TP1[216];
            // For TP1000.S[6], S[51] wins and S[50] is the fallback. Empty is written when both
            // are null or empty. Example: S[51]="" and S[50]="X" gives "X".
            string primaryText = T1Client.T1Info.S[51];
            string secondaryText = T1Client.T1Info.S[50];
            if (string.IsNullOrEmpty(primaryText) && string.IsNullOrEmpty(secondaryText))
            {
                T1Client.TP1000.S[6] = string.Empty;
            }

            if (!string.IsNullOrEmpty(primaryText))
            {
                T1Client.TP1000.S[6] = primaryText;
            }
            else if (!string.IsNullOrEmpty(secondaryText))
            {
                T1Client.TP1000.S[6] = secondaryText;
            }
            // The product code is copied only when e-file options exist; otherwise TP1000.S[7]
            // keeps its previous value.
            if (T1Client.GPFormSet.EFILEOptions != null)
            {
                T1Client.TP1000.S[7] = T1Client.GPFormSet.EFILEOptions.Option(OEFILEOptions.TaxYearProductCode).AsString;
            }

            // Address, city, province and postal code are joined with single spaces. An empty part
            // still leaves its separator, so an empty city gives two adjacent spaces.
            T1Client.TP1000.S[8] = ((T1Client.PreparerAddress + " " + T1Client.PreparerCity + " " +
                                     T1Client.PreparerProvince) + " " + T1Client.PreparerPostalCode);
            T1Client.TP1000.S[9] = T1Client.PreparerPhone;
            T1Client.TP1000[0] = T1Client.TP1[33];
            T1Client.TP1000[13] = T1Client.TP1[68];
            T1Client.TP1000[1] = T1Client.TP1[85];
            T1Client.TP1000[2] = T1Client.TP1[124];
            T1Client.TP1000[3] = T1Client.TP1[190];
            T1Client.TP1000[4] = T1Client.TP1[192];
            T1Client.TP1000[5] = T1Client.TP1[193];
            T1Client.TP1000[6] = T1Client.TP1[196];
            T1Client.TP1000[7] = T1Client.TP1[197];
            // Business numbers are transferred by a helper of this partial class before TP1Calc[0]
            // is chosen.
            TransferBusinessNumbers(T1Client);
            // TP1Calc[0] is forced to 8 only when all five conditions hold: TP1OtherDed[10] is
            // positive, TP1OtherDed[47] is exactly 5, TP59[61] is zero and both TP643 column sums
            // are zero. Otherwise it takes TP1[13].
            if (T1Client.TP1OtherDed[10] > decimal.Zero
                && T1Client.TP1OtherDed[47] == 5m
                && T1Client.TP59[61] == decimal.Zero
                && T1Client.TP643.SumForms(6) == decimal.Zero
                && T1Client.TP643.SumForms(7) == decimal.Zero)
            {
                T1Client.TP1Calc[0] = 8m;
            }
            else
            {
                T1Client.TP1Calc[0] = T1Client.TP1[13];
            }

            // Each string captures the first non-empty text found among T5013 rows with a non-zero
            // R[2]. Once captured, a later row never overwrites it.
            string rl15Text = "";
            string t5013Text = "";
            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {
                Group.TSingleGroup t5013Row = T1Client.T5013Table[i];
                if (t5013Row.R[2] != decimal.Zero)
                {
                    if (t5013Text.Length == 0 && t5013Row.S[6].Length > 0)
                    {
                        t5013Text = t5013Row.S[6];
                    }

                    if (rl15Text.Length == 0)
                    {
                        // The linked RL15 row is looked up only while no RL15 text has been found.
                        // A null link is skipped.
                        Group.TSingleGroup rl15Row = t5013Row.FindLinkSingle(T1Client.RL15Table);
                        if (rl15Row != null && rl15Row.S[10].Length > 0)
                        {
                            rl15Text = rl15Row.S[10];
                        }
                    }
                }
            }

            // Both strings stay empty when no qualifying row exists.
            T1Client.TP1EFILE.S[7] = rl15Text;
            T1Client.TP1EFILE.S[8] = t5013Text;
            // Trip amounts R[2] are split by the B[0] flag: rows with B[0]==1 go to R[9], all
            // others to R[8]. Example: trips (flag 1, 100), (flag 0, 40) and (flag 2, 10) give
            // R[9]=100 and R[8]=50. Scanning backwards does not change the sums.
            decimal otherTripTotal = 0m;
            decimal flaggedTripTotal = 0m;
            for (int index = T1Client.TP72621Trip.GroupCount - 1; index >= 0; index--)
            {
                Group.TSingleGroup trip = T1Client.TP72621Trip[index];
                if (trip.B[0] == 1)
                {
                    flaggedTripTotal += trip.R[2];
                }
                else
                {
                    otherTripTotal += trip.R[2];
                }
            }

            T1Client.TP1EFILE.R[8] = otherTripTotal;
            T1Client.TP1EFILE.R[9] = flaggedTripTotal;
            // TP1Calc.B[17] is 1 only when TP1.B[4] is 2 and the listed TP1 and T1Info items pass
            // IsEmptyIncludes. Each schedule must also either be out of use by its gate value or
            // pass its own IsEmptyIncludes check. For schedule K the gate is a non-zero TP1[166].
            T1Client.TP1Calc.B[17] = Convert.ToByte(
                T1Client.TP1.B[4] == 2
                && T1Client.TP1.IsEmptyIncludes(new int[4] { 7, 160, 192, 196 }, new int[0], new int[1] { 7 })
                && T1Client.T1Info.IsEmptyIncludes(new int[0], new int[0], new int[1] { 7 })
                && (T1Client.TP1ScheduleA.B[0] == 0
                    || T1Client.TP1ScheduleA.IsEmptyIncludes(new int[3] { 1, 4, 6 }, new int[0], new int[0]))
                && (T1Client.TP1ScheduleB.B[0] == 0
                    || T1Client.TP1ScheduleB.IsEmptyIncludes(new int[7] { 1, 7, 14, 54, 56, 58, 60 }, new int[0],
                        new int[0]))
                && (T1Client.TP1ScheduleC.R[49] == decimal.Zero
                    || T1Client.TP1ScheduleC.IsEmptyIncludes(new int[2] { 40, 21 }, new int[0], new int[0]))
                && (T1Client.TP1[166] != decimal.Zero
                    || T1Client.TP1ScheduleK.IsEmptyIncludes(new int[7] { 1, 4, 105, 106, 88, 91, 98 }, new int[0],
                        new int[10] { 30, 31, 32, 33, 34, 35, 36, 37, 38, 39 })));
            // The text comes from the first row of the first non-empty tool table, in this
            // priority. It is an empty string when both tables have no rows.
            if (T1Client.T777DetailsCostofTools.GroupCount > 0)
            {
                T1Client.TP1EFILE.S[18] = T1Client.T777DetailsCostofTools[0].S[0];
            }
            else if (T1Client.T777TradespersonCostofTools.GroupCount > 0)
            {
                T1Client.TP1EFILE.S[18] = T1Client.T777TradespersonCostofTools[0].S[0];
            }
            else
            {
                T1Client.TP1EFILE.S[18] = "";
            }

            // R[27] needs a positive TP1OtherDed[1] or [71] and more than two TP643 copies. With
            // exactly two copies it stays 0 even when the amounts are positive.
            if ((T1Client.TP1OtherDed[1] > decimal.Zero || T1Client.TP1OtherDed[71] > decimal.Zero)
                && T1Client.TP643.CopyCount > 2)
            {
                T1Client.TP1EFILE.R[27] = 1m;
            }
            else
            {
                T1Client.TP1EFILE.R[27] = 0m;
            }

            // Any TP752.S[9] that differs from the empty string sets R[25].
            if (T1Client.TP752.S[9] != "")
            {
                T1Client.TP1EFILE.R[25] = 1m;
            }
            else
            {
                T1Client.TP1EFILE.R[25] = 0m;
            }

            // B[1] is 0 when T1Info.S[10] starts with one of the excluded letters ("h123" gives
            // 0). It is 1 otherwise, including for a null or empty string. The ArrayList holds
            // boxed chars and Contains matches them by Equals.
            if (!string.IsNullOrEmpty(T1Client.T1Info.S[10]) &&
                new ArrayList(excludedPrefixes).Contains(T1Client.T1Info.S[10][0]))
            {
                T1Client.TP1EFILE.B[1] = 0;
            }
            else
            {
                T1Client.TP1EFILE.B[1] = 1;
            }

            // B[2] is 1 only when T1Info.S[1] begins with the character '0'; a null or empty value
            // gives 0.
            if (!string.IsNullOrEmpty(T1Client.T1Info.S[1]) &&
                new ArrayList(zeroPrefix).Contains(T1Client.T1Info.S[1][0]))
            {
                T1Client.TP1EFILE.B[2] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[2] = 0;
            }

            if (T1Client.TP1.B[0] == 1)
            {
                T1Client.TP1EFILE.B[3] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[3] = 0;
            }

            // This is copied straight from the T1 e-file record, as is B[12] below.
            T1Client.TP1EFILE.B[4] = T1Client.T1EFILE.B[3];
            // Convert.ToByte(bool) turns the comparison into 1 or 0.
            T1Client.TP1EFILE.B[6] = Convert.ToByte((T1Client.Bankrupt.B[1] > 0));
            // More than four support rows set B[7]: five rows give 1, four give 0.
            if (T1Client.TP1SupportTable2.GroupCount > 4)
            {
                T1Client.TP1EFILE.B[7] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[7] = 0;
            }

            if (T1Client.TP1OtherDed[19] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[9] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[9] = 0;
            }

            // The combined copy count must exceed nine. For example, 6 + 4 = 10 sets B[11], while
            // 5 + 4 = 9 does not.
            if (T1Client.TP_80.CopyCount + T1Client.TP128.CopyCount > 9)
            {
                T1Client.TP1EFILE.B[11] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[11] = 0;
            }

            T1Client.TP1EFILE.B[12] = T1Client.T1EFILE.B[8];
            if (T1Client.TP1OtherDed[42] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[15] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[15] = 0;
            }

            if (T1Client.TP1.B[17] == 1)
            {
                T1Client.TP1EFILE.B[16] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[16] = 0;
            }

            if (T1Client.TP1.B[18] == 1)
            {
                T1Client.TP1EFILE.B[17] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[17] = 0;
            }

            // TP1ScheduleA[0] is compared with the summed R[7] of the first three TP1SAOtherTable
            // rows. The comparison is reached only when the table has at least one row.
            if (T1Client.TP1SAOtherTable.GroupCount > 0 && T1Client.TP1ScheduleA[0] >
                T1Client.TP1SAOtherTable[0].R[7]
                + T1Client.TP1SAOtherTable[1].R[7]
                + T1Client.TP1SAOtherTable[2].R[7])
            {
                T1Client.TP1EFILE.B[21] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[21] = 0;
            }

            // The same strict-greater pattern applies with a threshold of thirteen here and four
            // for the real estate table below.
            if (T1Client.T1ChildCareExpenseTable.GroupCount > 13)
            {
                T1Client.TP1EFILE.B[23] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[23] = 0;
            }

            if (T1Client.TP1CapitalRealEstateTable.GroupCount > 4)
            {
                T1Client.TP1EFILE.B[24] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[24] = 0;
            }

            // ScheduleH.R[22] is compared with items 20 and 21 summed and passed through
            // MathUtil.CDollar.
            if (T1Client.TP1ScheduleH.R[22]
                > MathUtil.CDollar(T1Client.TP1ScheduleH.Sum(20, 21)))
            {
                T1Client.TP1EFILE.B[25] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[25] = 0;
            }

            // The first TP_80CCA copy whose table has more than eight rows sets B[28], and the
            // loop stops there. When no copy qualifies, this loop writes nothing.
            for (int index = T1Client.TP_80CCA.CopyCount - 1; index >= 0; index--)
            {
                if (T1Client.TP_80CCA[index].GroupCount > 8)
                {
                    T1Client.TP1EFILE.B[28] = 1;
                    break;
                }
            }

            // For each T2125 copy, owners with a positive R[0] are counted from row 1 upward; row
            // 0 is never counted. More than four such owners on a single copy sets B[29]. Counts
            // are per copy, so three owners on each of two copies does not set it.
            for (int index = T1Client.T2125Owners.CopyCount - 1; index >= 0; index--)
            {
                int ownerCount = 0;
                for (int ownerIndex = T1Client.T2125Owners[index].GroupCount - 1; ownerIndex >= 1; ownerIndex--)
                {
                    if (((Group.TSingleGroup)T1Client.T2125Owners[index][ownerIndex]).R[0] > decimal.Zero)
                    {
                        ownerCount++;
                    }
                }

                if (ownerCount > 4)
                {
                    T1Client.TP1EFILE.B[29] = 1;
                    break;
                }
            }

            // The T776 count works the same way, but the index lives outside the loop so the test
            // below can tell whether the loop finished without a break.
            int t776Index;
            for (t776Index = T1Client.T776Owners.CopyCount - 1; t776Index >= 0; t776Index--)
            {
                int ownerCount = 0;
                for (int ownerIndex = T1Client.T776Owners[t776Index].GroupCount - 1; ownerIndex >= 1; ownerIndex--)
                {
                    if (((Group.TSingleGroup)T1Client.T776Owners[t776Index][ownerIndex]).R[0] > decimal.Zero)
                    {
                        ownerCount++;
                    }
                }

                if (ownerCount > 4)
                {
                    T1Client.TP1EFILE.B[30] = 1;
                    break;
                }
            }

            // The index ends at -1 only when no copy exceeded four owners. In that case B[30] is
            // cleared; after a break it stays 1.
            if (t776Index < 0)
            {
                T1Client.TP1EFILE.B[30] = 0;
            }

            // More than six rows in any TP128CCA copy sets B[31], again stopping at the first
            // match.
            for (int index = T1Client.TP128CCATable.CopyCount - 1; index >= 0; index--)
            {
                if (T1Client.TP128CCATable[index].GroupCount > 6)
                {
                    T1Client.TP1EFILE.B[31] = 1;
                    break;
                }
            }

            // Copies with a positive R[2], R[3] or R[11] are counted. The fourth such copy sets
            // B[56] and ends the scan.
            int md5Count = 0;
            bool hasMd5Copies = false;
            for (int index = 0; index < T1Client.TP1029MD5.CopyCount; index++)
            {
                hasMd5Copies = true;
                Group.TSingleGroup md5Form = T1Client.TP1029MD5[index];
                if (md5Form.R[2] > decimal.Zero
                    || md5Form.R[3] > decimal.Zero
                    || md5Form.R[11] > decimal.Zero)
                {
                    md5Count++;
                    if (md5Count == 4)
                    {
                        T1Client.TP1EFILE.B[56] = 1;
                        break;
                    }
                }
            }

            // B[56] is cleared when there are no MD-5 copies or fewer than four have amounts.
            if (!hasMd5Copies || md5Count < 4)
            {
                T1Client.TP1EFILE.B[56] = 0;
            }

            // Both recipient tables are scanned in full. A copy with more than thirteen rows in
            // either table sets B[33].
            bool hasLargeRecipientTable = false;
            int copyIndex = 0;
            while (copyIndex < T1Client.TP1086RecipientTable.CopyCount)
            {
                if (T1Client.TP1086RecipientTable[copyIndex].GroupCount > 13)
                {
                    hasLargeRecipientTable = true;
                }

                copyIndex++;
            }

            copyIndex = 0;
            while (copyIndex < T1Client.TP_801086RecipientTable.CopyCount)
            {
                if (T1Client.TP_801086RecipientTable[copyIndex].GroupCount > 13)
                {
                    hasLargeRecipientTable = true;
                }

                copyIndex++;
            }

            if (hasLargeRecipientTable)
            {
                T1Client.TP1EFILE.B[33] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[33] = 0;
            }

            // B[53] needs both a positive ScheduleB[5] and TP1.B[4] equal to 2.
            if (T1Client.TP1ScheduleB[5] > decimal.Zero && T1Client.TP1.B[4] == 2)
            {
                T1Client.TP1EFILE.B[53] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[53] = 0;
            }

            if (T1Client.TP1ScheduleE.R[1] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[45] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[45] = 0;
            }

            if (T1Client.TP1OtherCredits[21] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[13] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[13] = 0;
            }

            if (T1Client.TP1OtherDed[94] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[52] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[52] = 0;
            }

            // This index is set when T1Info.S[49] has text while S[7] and S[62] are both empty
            // strings.
            if (T1Client.T1Info.S[49] != "" && T1Client.T1Info.S[7] == "" && T1Client.T1Info.S[62] == "")
            {
                T1Client.TP1EFILE.B[TPF1YStringLengthMax] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[TPF1YStringLengthMax] = 0;
            }

            // B[38] compares ScheduleA.R[1] with the SumSlips(8) total of the minor dependant
            // table, and only when that table has rows.
            if (T1Client.TP1SAMinorDepenTable.GroupCount > 0 &&
                T1Client.TP1ScheduleA.R[1] > T1Client.TP1SAMinorDepenTable.SumSlips(8))
            {
                T1Client.TP1EFILE.B[38] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[38] = 0;
            }

            // This check is gated on the minor dependant table having rows, but it compares
            // ScheduleA.R[2] with SumSlips(1) of TP1SATransferTable.
            if (T1Client.TP1SAMinorDepenTable.GroupCount > 0 &&
                T1Client.TP1ScheduleA.R[2] > T1Client.TP1SATransferTable.SumSlips(1))
            {
                T1Client.TP1EFILE.B[46] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[46] = 0;
            }

            if (T1Client.TP1SASectionDTable.GroupCount > 0 &&
                T1Client.TP1ScheduleA.R[34] > T1Client.TP1SASectionDTable.SumSlips(1))
            {
                T1Client.TP1EFILE.B[57] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[57] = 0;
            }

            // The NCSum of ScheduleC items 15, 76 and 17 must exceed 6; exactly 6 gives 0.
            if (T1Client.TP1ScheduleC.NCSum(15, 76, 17) > 6m)
            {
                T1Client.TP1EFILE.B[47] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[47] = 0;
            }

            // B[49] searches T2121 copies, then T2042 copies, for one with B[1] non-zero, a
            // VisibleItem result of NormalCopy or AlwaysInclude, and a non-zero amount in the
            // listed form or client fields. The first hit ends the search. The T2042 scan runs
            // only when T2121 found nothing.
            bool hasAmounts = false;
            copyIndex = 0;
            while (copyIndex < T1Client.T2121.CopyCount)
            {
                if (T1Client.T2121[copyIndex].B[1] != 0 && SetUtil.IsIn(T1Client.VisibleItem(
                        T1Client.GetFormInformation(T12012Main.fm2012T2121),
                        (short)copyIndex), new TIncludeFormMask[] { TIncludeFormMask.NormalCopy, TIncludeFormMask.AlwaysInclude }))
                {
                    if (T1Client.T2121[copyIndex].R[17] != decimal.Zero ||
                        T1Client.T2121[copyIndex].R[43] != decimal.Zero
                        || T1Client.T2121Client[copyIndex].R[13] != decimal.Zero)
                    {
                        hasAmounts = true;
                        break;
                    }
                }

                copyIndex++;
            }

            if (!hasAmounts)
            {
                copyIndex = 0;
                while (copyIndex < T1Client.T2042.CopyCount)
                {
                    if (T1Client.T2042[copyIndex].B[1] != 0 && SetUtil.IsIn(T1Client.VisibleItem(
                            T1Client.GetFormInformation(T12012Main.fm2012T2042),
                            (short)copyIndex), new TIncludeFormMask[] { TIncludeFormMask.NormalCopy, TIncludeFormMask.AlwaysInclude }))
                    {
                        if (T1Client.T2042[copyIndex].R[43] != decimal.Zero ||
                            T1Client.T2042[copyIndex].R[76] != decimal.Zero
                            || T1Client.T2042Client[copyIndex].R[13] != decimal.Zero)
                        {
                            hasAmounts = true;
                            break;
                        }
                    }

                    copyIndex++;
                }
            }

            if (hasAmounts)
            {
                T1Client.TP1EFILE.B[49] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[49] = 0;
            }

            if (T1Client.TP1OtherDed[16] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[39] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[39] = 0;
            }

            if (T1Client.TP1OtherDed[45] > decimal.Zero)
            {
                T1Client.TP1EFILE.B[40] = 1;
            }
            else
            {
                T1Client.TP1EFILE.B[40] = 0;
            }

            // When TP1.R[197] is positive, B[62] chooses the outputs. A value of 1 sets R[6]=1 and
            // copies B[63] into R[100]. A value of 2 sets R[101]=1 and clears R[6], R[100] and
            // B[63]. Any other value clears all four. Example: B[62]=1 and B[63]=3 give R[6]=1,
            // R[100]=3, R[101]=0.
            if (T1Client.TP1.R[197] > decimal.Zero)
            {
                if (T1Client.TP1EFILE.B[62] == 1)
                {
                    T1Client.TP1EFILE.R[6] = 1m;
                    T1Client.TP1EFILE.R[100] = T1Client.TP1EFILE.B[63];
                }
                else
                {
                    T1Client.TP1EFILE.R[6] = 0m;
                    T1Client.TP1EFILE.R[100] = 0m;
                    T1Client.TP1EFILE.B[63] = 0;
                }

                if (T1Client.TP1EFILE.B[62] == 2)
                {
                    T1Client.TP1EFILE.R[101] = 1m;
                }
                else
                {
                    T1Client.TP1EFILE.R[101] = 0m;
                }
            }
            else
            {
                // When R[197] is not positive, the B[62] and B[63] inputs are reset along with the
                // outputs.
                T1Client.TP1EFILE.R[6] = 0m;
                T1Client.TP1EFILE.R[100] = 0m;
                T1Client.TP1EFILE.R[101] = 0m;
                T1Client.TP1EFILE.B[62] = 0;
                T1Client.TP1EFILE.B[63] = 0;
            }

            // R[28] is 1 only when TP1.R[10] is positive while TP1QPPContributions.R[9] and the
            // RL1Summary NCSum of items 2, 8, 55 and 56 are both zero.
            bool qppFlag;
            if (T1Client.TP1.R[10] > decimal.Zero && T1Client.TP1QPPContributions.R[9] == decimal.Zero &&
                T1Client.RL1Summary.NCSum(2, 8, 55, 56) == decimal.Zero)
            {
                qppFlag = true;
            }
            else
            {
                qppFlag = false;
            }

            T1Client.TP1EFILE.R[28] = qppFlag ? 1m : 0m;
        }
    }
}
