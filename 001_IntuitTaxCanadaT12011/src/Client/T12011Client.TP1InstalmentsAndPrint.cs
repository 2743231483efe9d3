/*
 * Works out a client's instalment schedule and print flags from amounts already on the return, and
 * supplies small formatting helpers for printed fields. CalcTP1Instalments fills TP1026 from TP1,
 * TP1IncomeTax and TP1OtherCredits, totals payable and credit columns, nets them, picks a method
 * code in TP1026.B[0] and spreads the result over quarterly fields. CalcTP1PrintConditions sets
 * on/off bytes on many groups from their key amounts, and refreshes per-copy recipient flags
 * before CalcTP1PrintConditions_Used1086 reads them. Both calculations do nothing unless
 * TP1Calc.B[2] is non-zero. The string helpers turn zero, false or empty input into an empty
 * string.
 */
using System;
using System.Collections;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;
using ProFileTL;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport;
namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Reads results from TP1, TP1IncomeTax, TP1MarginalIncomeTax, TP1ScheduleQ and
    /// TP1OtherCredits, so those must already be calculated for this pass; it writes only into
    /// TP1026.
    /// </summary>
    public static void CalcTP1Instalments(T12011Client T1Client)
    {
        // When the gate byte is zero nothing in TP1026 is touched, so values from an earlier pass
        // stay as they were.
        if (T1Client.TP1Calc.B[2] != 0)
        {
            // TP1026 1 Instalment Voucher
            T1Client.TP1026.B[1] = T1Client.T1Instalments.B[1];// Instalment Voucher A
            // Fields 2 and 81 written here are part of the second payable column summed into field
            // 83 below.
            T1Client.TP1026[2] = T1Client.TP1[160];
            T1Client.TP1026[81] = T1Client.TP1IncomeTax[47];
            T1Client.TP1026.R[134] = T1Client.TP1IncomeTax.R[64];
            // Field 128 holds an adjustment only when the ScheduleQ byte is set; otherwise it is
            // zeroed so the Qtr 2 payable total at field 83 does not pick up an old value.
            if (T1Client.TP1ScheduleQ.B[0] != 0)
            {
                // A negative difference means the marginal figures exceed the current ones; the
                // sign decides which branch builds field 128.
                decimal dc1 = (T1Client.TP1MarginalIncomeTax.Sum(18, 20) - T1Client.TP1IncomeTax.Sum(18, 20));
                if (dc1 < 0) //increase in tax
                {
                    // The result is always stored negated, so field 128 lowers the Qtr 2 payable
                    // total; its size is the CFindMin of the absolute difference and field 2.
                    T1Client.TP1026[128] = -MathUtil.CFindMin(Math.Abs(dc1), T1Client.TP1026[2]);
                }
                else //decrease in tax
                {
                    // The decrease branch limits the positive adjustment through CFindPos of the
                    // difference plus TP1 field 40 minus field 41.
                    T1Client.TP1026[128] = MathUtil.CFindMin(dc1, MathUtil.CFindPos(dc1 + (T1Client.TP1[40] - T1Client.TP1[41])));
                }
            }
            else T1Client.TP1026[128] = 0;
            // Each payable total takes one field from the same four source rows (1/2/3,
            // 127/128/129, 80/81/90, 133/134/135), so a field belongs to the quarter whose column
            // it sits in.
            T1Client.TP1026[82] = T1Client.TP1026.NCSum(1, 127, 80, 133);// Total Qtr 1 Payable
            T1Client.TP1026[83] = T1Client.TP1026.NCSum(2, 128, 81, 134);// Total Qtr 2 Payable
            T1Client.TP1026[84] = T1Client.TP1026.NCSum(3, 129, 90, 135);// Total Qtr 3 Payable
            // Only the second credit column, the fields summed into 46, is filled here; the first
            // and third credit columns are read as they stand.
            T1Client.TP1026[5] = T1Client.TP1.NCSum(180, 183);
            T1Client.TP1026[8] = T1Client.TP1[184];
            T1Client.TP1026[11] = T1Client.TP1OtherCredits[20];
            T1Client.TP1026[14] = T1Client.TP1OtherCredits[18];
            T1Client.TP1026[17] = T1Client.TP1OtherCredits[19];
            T1Client.TP1026[20] = T1Client.TP1OtherCredits[30];
            T1Client.TP1026[99] = T1Client.TP1OtherCredits[29];
            T1Client.TP1026[23] = T1Client.TP1OtherCredits[21];
            T1Client.TP1026[29] = T1Client.TP1OtherCredits[23];
            T1Client.TP1026[32] = T1Client.TP1OtherCredits[25];
            T1Client.TP1026[86] = T1Client.TP1OtherCredits[31];
            T1Client.TP1026[88] = T1Client.TP1OtherCredits[41];
            T1Client.TP1026[36] = T1Client.TP1OtherCredits[42];
            T1Client.TP1026[110] = T1Client.TP1OtherCredits[58];
            T1Client.TP1026[113] = T1Client.TP1[226];
            T1Client.TP1026[119] = T1Client.TP1OtherCredits[60];
            T1Client.TP1026[122] = T1Client.TP1[56];
            T1Client.TP1026[125] = T1Client.TP1OtherCredits[61];
            T1Client.TP1026[131] = T1Client.TP1OtherCredits[78];
            T1Client.TP1026[45] = T1Client.TP1026.NCSum(4, 7, 10, 13, 16, 19, 22, 25, 28, 31) + T1Client.TP1026.NCSum(85, 87, 98, 35, 109, 112, 118, 121, 124, 130);// Total Qtr 1 Credits
            T1Client.TP1026[46] = T1Client.TP1026.NCSum(5, 8, 11, 14, 17, 20, 23, 26, 29, 32) + T1Client.TP1026.NCSum(86, 88, 99, 36, 110, 113, 119, 122, 125, 131);// Total Qtr 2 Credits
            // The third credit column is not a shift of the other two: it adds fields 95, 52 and
            // 100 and Sum(91, 92).
            T1Client.TP1026[47] = T1Client.TP1026.NCSum(6, 9, 12, 95, 15, 18, 21, 24, 27, 30, 33) + T1Client.TP1026.NCSum(52, 100, 111, 114, 120, 123, 126, 132) + T1Client.TP1026.Sum(91, 92);// Total Qtr 3 Credits
            // Each net instalment is that column's payable total less its credits, passed through
            // CFindPos.
            T1Client.TP1026[48] = MathUtil.CFindPos(T1Client.TP1026[82] - T1Client.TP1026[45]);// Total Qtr 1 Instalment...
            T1Client.TP1026[49] = MathUtil.CFindPos(T1Client.TP1026[83] - T1Client.TP1026[46]);// Total Qtr 2 Instalment...
            T1Client.TP1026[50] = MathUtil.CFindPos(T1Client.TP1026[84] - T1Client.TP1026[47]);// Total Qtr 3 Instalment...
            T1Client.TP1026[54] = T1Client.TP1026[48];
            T1Client.TP1026[55] = T1Client.TP1026[49];
            T1Client.TP1026[56] = T1Client.TP1026.NCSum(50);
            // As above, only the second column (fields 58, 61, 64, 116) is copied in; the totals
            // at 66 to 68 read the other columns as they are.
            T1Client.TP1026[58] = T1Client.TP1[164];
            T1Client.TP1026[61] = T1Client.TP1[165];
            T1Client.TP1026[64] = T1Client.TP1[167];
            T1Client.TP1026[116] = T1Client.TP1[214];
            T1Client.TP1026[66] = T1Client.TP1026.NCSum(57, 60, 63, 115);// Line Q1 Total Credits
            T1Client.TP1026[67] = T1Client.TP1026.NCSum(58, 61, 64, 116);// Line Q2 Total Credits
            T1Client.TP1026[68] = T1Client.TP1026.NCSum(59, 62, 65, 117);// Line Q3 Total Credits
            // Fields 69 to 71 add those credit lines back onto the net amounts; e.g. 55 = 2,000
            // and 67 = 500 give 70 = 2,500.
            T1Client.TP1026[69] = T1Client.TP1026.NCSum(54, 66);// Quarter 1 Instalments
            T1Client.TP1026[70] = T1Client.TP1026.NCSum(55, 67);// Quarter 2 Instalments
            T1Client.TP1026[71] = T1Client.TP1026.NCSum(56, 68);// Quarter 3 Instalments
            // Method code: 0 none, 1 spread from field 69, 2 from field 70, 3 from field 71 with a
            // split, 4 a single amount in field 77. The two blocks below need opposite values of
            // TP1026.B[1], so at most one of them sets it.
            byte TempByte;
            TempByte = 0;//Instalments  
            if ((T1Client.T1Info[4] == 0) && (T1Client.TP1026.B[1] != 1))
            {
                // Method 1 needs field 54 above the threshold and at least one of 55 or 56 above
                // it; e.g. 54 and 56 above with 55 below still gives 1.
                if ((T1Client.TP1026[54] > TaxConstants.QuebecInstalmentThreeshold) &&
                    ((T1Client.TP1026[55] > TaxConstants.QuebecInstalmentThreeshold) || (T1Client.TP1026[56] > TaxConstants.QuebecInstalmentThreeshold)))
                {
                    TempByte = 1;
                }
                else if (T1Client.TP1026[1] == 0)
                {
                    if ((T1Client.TP1026[55] > TaxConstants.QuebecInstalmentThreeshold) || (T1Client.TP1026[56] > TaxConstants.QuebecInstalmentThreeshold))
                    {
                        if (T1Client.TP1026[71] >= T1Client.TP1026[70])
                            TempByte = 2;
                        else
                            TempByte = 3;
                    };
                };
            };
            if ((T1Client.T1Info[4] == 0) && (T1Client.TP1026.B[1] == 1))
            {
                // With field 1 zero both 55 and 56 must exceed the threshold; with field 1
                // positive all three must. A negative field 1 matches neither, so the code stays
                // 0.
                if (((T1Client.TP1026[1] == 0) && (T1Client.TP1026[55] > TaxConstants.QuebecInstalmentThreeshold) &&
                        (T1Client.TP1026[56] > TaxConstants.QuebecInstalmentThreeshold)) ||
                    ((T1Client.TP1026[1] > 0) && (T1Client.TP1026[54] > TaxConstants.QuebecInstalmentThreeshold) &&
                        (T1Client.TP1026[55] > TaxConstants.QuebecInstalmentThreeshold) &&
                        (T1Client.TP1026[56] > TaxConstants.QuebecInstalmentThreeshold)))
                {
                    TempByte = 4;
                };
            };
            // The code is stored on the group first, and the switch then reads that stored byte.
            T1Client.TP1026.B[0] = TempByte;
            switch (T1Client.TP1026.B[0])
            {
                case 1:
                    // All four quarters get the same CDollar of a quarter of field 69; e.g. 69 =
                    // 1,000 gives CDollar(250) in each of 72 to 75.
                    T1Client.TP1026[72] = MathUtil.CDollar(T1Client.TP1026[69] / (decimal)4);
                    T1Client.TP1026[73] = MathUtil.CDollar(T1Client.TP1026[69] / (decimal)4);
                    T1Client.TP1026[74] = MathUtil.CDollar(T1Client.TP1026[69] / (decimal)4);
                    T1Client.TP1026[75] = MathUtil.CDollar(T1Client.TP1026[69] / (decimal)4);
                    T1Client.TP1026[77] = 0;
                    break;
                case 2:
                    T1Client.TP1026[72] = MathUtil.CDollar(T1Client.TP1026[70] / (decimal)4);
                    T1Client.TP1026[73] = MathUtil.CDollar(T1Client.TP1026[70] / (decimal)4);
                    T1Client.TP1026[74] = MathUtil.CDollar(T1Client.TP1026[70] / (decimal)4);
                    T1Client.TP1026[75] = MathUtil.CDollar(T1Client.TP1026[70] / (decimal)4);
                    T1Client.TP1026[77] = 0;
                    break;
                case 3:
                    // Example, taking CDollar as leaving whole amounts unchanged: 71 = 800 and 70
                    // = 1,000 give 72 = 73 = 200, and the remaining 1,000 − 400 = 600 is halved
                    // into 74 = 75 = 300. Code 3 is chosen only when 71 < 70, so the remainder is
                    // positive.
                    T1Client.TP1026[72] = MathUtil.CDollar(T1Client.TP1026[71] / (decimal)4);
                    T1Client.TP1026[73] = MathUtil.CDollar(T1Client.TP1026[71] / (decimal)4);
                    T1Client.TP1026[74] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.TP1026[70] - T1Client.TP1026.Sum(72, 73)) / (decimal)2);
                    T1Client.TP1026[75] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.TP1026[70] - T1Client.TP1026.Sum(72, 73)) / (decimal)2);
                    T1Client.TP1026[77] = 0;
                    break;
                case 4:// Mixed
                    // Quarterly fields are cleared and one amount goes in field 77: two thirds of
                    // 69 when field 1 is positive, else of 70; e.g. 3,000 gives CDollar(2,000).
                    T1Client.TP1026.ClearReals(72, 73, 74, 75);//Q Insalments
                    if (T1Client.TP1026[1] > 0)
                        T1Client.TP1026[77] = MathUtil.CDollar(T1Client.TP1026[69] * (decimal)2 / (decimal)3);
                    else
                        T1Client.TP1026[77] = MathUtil.CDollar(T1Client.TP1026[70] * (decimal)2 / (decimal)3);
                    break;
                default:
                    // Clearing here keeps quarterly amounts and field 77 from an earlier pass from
                    // surviving when no method applies.
                    T1Client.TP1026.ClearReals(72, 73, 74, 75, 77);
                    break;
            };
            // Computed after the switch so it reflects whatever the chosen case left in 72 to 75,
            // including the cleared fields in case 4 and the default.
            T1Client.TP1026[76] = T1Client.TP1026.Sum(72, 75);// Balance
        };
    }
        /// <summary>
        /// Scans copies from last to first and stops at the first whose B[1] is 1. It returns false
        /// when there are no copies, so callers must set B[1] on each copy before calling it.
        /// </summary>
        public static bool CalcTP1PrintConditions_Used1086(TMultiForm T1086Item)
    {
        int Index;
        for (Index = T1086Item.CopyCount - 1; Index >= 0; Index--)
        {
            if (((TSingleGroup)T1086Item[Index]).B[1] == 1)
                break;
        };
        // Index reaches -1 only when the loop ran out without a break.
        if (Index < 0)
            return false;
        else
            return true;
    }
        /// <summary>
        /// Each flag is fully recomputed on every gated call, so it follows the current amounts;
        /// Convert.ToByte of a bool stores 1 or 0.
        /// </summary>
        public static void CalcTP1PrintConditions(T12011Client T1Client)
    {
        int Index;
        TSingleGroup Group;
        TSingleGroup Group2;
        TExpandingGroup expGroup;
        if (T1Client.TP1Calc.B[2] != 0)
        {
            T1Client.TP1ScheduleA.B[0] = Convert.ToByte((T1Client.TP1ScheduleA[0] > 0)
                || (T1Client.TP1ScheduleA[1] > 0) || (T1Client.TP1ScheduleA[2] > 0) || (T1Client.TP1ScheduleA[34] > 0));
            // The one-item list check is true only when the Bankrupt byte equals
            // BankruptStatus.Filling; in that case ScheduleB is forced off, while ScheduleK below
            // can only be on in that case.
            if (new ArrayList() { BankruptStatus.Filling }.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
            {
                T1Client.TP1ScheduleB.B[0] = 0;
            }
            else
            {
                T1Client.TP1ScheduleB.B[0] = Convert.ToByte((T1Client.TP1ScheduleB[15] > 0)
                    || (T1Client.TP1ScheduleB[31] > 0) || (T1Client.TP1ScheduleB[23] > 0));
            };
            // Besides positive amounts, ScheduleE is also on when field 23 exceeds field 22.
            T1Client.TP1ScheduleE.B[0] = Convert.ToByte((T1Client.TP1ScheduleE[1] > 0) || (T1Client.TP1ScheduleE[5] > 0) ||
                (T1Client.TP1ScheduleE[32] > 0) || (T1Client.TP1ScheduleE[17] > 0) || (T1Client.TP1ScheduleE[21] > 0) ||
                (T1Client.TP1ScheduleE[23] > T1Client.TP1ScheduleE[22]) || (T1Client.TP1ScheduleE[25] > 0));
            // ScheduleF needs all three conditions, not any one of them.
            T1Client.TP1ScheduleF.B[0] = Convert.ToByte((T1Client.TP1[165] > 0) &&
                (T1Client.T1Info.B[28] == 0) && (T1Client.T1.B[6] == 6));
            // ScheduleG tests for non-zero rather than positive values, so a negative slip total
            // or field also turns it on.
            T1Client.TP1ScheduleG.B[0] = Convert.ToByte(T1Client.TP1SGSharesTable.SumSlips(4) != 0 || T1Client.TP1SGSharesTable.SumSlips(3) != 0 ||
                T1Client.TP1SGBondsTable.SumSlips(4) != 0 || T1Client.TP1SGBondsTable.SumSlips(5) != 0 ||
                T1Client.TP1SGRealEstateTable.SumSlips(2) != 0 || T1Client.TP1SGRealEstateTable.SumSlips(3) != 0 ||
                T1Client.TP1SGPersonalPropertyTable.SumSlips(2) != 0 || T1Client.TP1SGPersonalPropertyTable.SumSlips(3) != 0 ||
                T1Client.TP1SGLPPTable.SumSlips(2) != 0 || T1Client.TP1SGLPPTable.SumSlips(3) != 0 ||
                T1Client.TP1ScheduleG[10] != 0 || T1Client.TP1ScheduleG[12] != 0 ||
                T1Client.TP1ScheduleG[13] != 0 || T1Client.TP1ScheduleG[15] != 0 ||
                T1Client.TP1ScheduleG[17] != 0 || T1Client.TP1ScheduleG[19] != 0 ||
                T1Client.TP1SGResourceTable.SumSlips(4) != 0 || T1Client.TP1SGResourceTable.SumSlips(3) != 0 ||
                T1Client.TP1ScheduleG[26] != 0 || T1Client.TP1ScheduleG[27] != 0 || T1Client.TP1SGQFPTable.SumSlips(2) != 0 || T1Client.TP1SGQFPTable.SumSlips(3) != 0 ||
                T1Client.TP1SGQFishPTable.SumSlips(2) != 0 || T1Client.TP1SGQFishPTable.SumSlips(3) != 0 ||
                T1Client.TP1SGQSBCSTable.SumSlips(4) != 0 || T1Client.TP1SGQSBCSTable.SumSlips(3) != 0 ||
                T1Client.TP1ScheduleG[3] != 0 || T1Client.TP1ScheduleG[32] != 0 ||
                T1Client.TP1ScheduleG[5] != 0 || T1Client.TP1ScheduleG[0] != 0 ||
                T1Client.TP1ScheduleG[49] != 0 || T1Client.TP1ScheduleG[91] != 0 ||
                T1Client.TP1ScheduleG[93] != 0);
            T1Client.TP1ScheduleH.B[0] = Convert.ToByte((T1Client.TP1ScheduleH[22] > 0) ||
                (T1Client.TP1ScheduleH[57] > 0));
            if (new ArrayList() { BankruptStatus.Filling }.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
            {
                T1Client.TP1ScheduleK.B[0] = Convert.ToByte(Convert.ToByte(T1Client.TP1[166] == 0));
            }
            else
            {
                T1Client.TP1ScheduleK.B[0] = 0;
            };
            T1Client.TP1ScheduleJ.B[0] = Convert.ToByte((T1Client.TP1ScheduleJ[24] > 0) ||
                (T1Client.TP1ScheduleJ[161] > 0));
            T1Client.TP1ScheduleM.B[0] = Convert.ToByte((T1Client.TP1ScheduleM[8] > 0) || (T1Client.TP1ScheduleM[9] > 0));
            T1Client.TP1ScheduleN.B[0] = Convert.ToByte((T1Client.TP1ScheduleN[14] > 0) || (T1Client.TP1ScheduleN[23] > 0) ||
                (T1Client.TP1ScheduleN[34] > 0) || (T1Client.TP1ScheduleN[35] > 0));
            // Grows the table to one row if it is empty, so the row 0 read on the next line has a
            // row to read.
            if (T1Client.TP1SOTableA.GroupCount < 1) T1Client.TP1SOTableA.GroupCount = 1;
            T1Client.TP1SO.B[0] = Convert.ToByte((((TSingleGroup)T1Client.TP1SOTableA[0]).S[1] != "") && (T1Client.TP1SO[11] > 0));
            // One NCSum total is tested, so negative fields can offset positive ones and leave the
            // flag off.
            T1Client.TP1ScheduleR.B[0] = Convert.ToByte((T1Client.TP1ScheduleR.NCSum(8, 11, 12, 15, 20, 21, 23) > 0));
            T1Client.TP1ScheduleS.B[0] = Convert.ToByte((T1Client.TP1STransfer.SumSlips(0) > 0));
            T1Client.TP1ScheduleT.B[0] = Convert.ToByte((T1Client.TP1ScheduleT[0] > 0) || (T1Client.TP1ScheduleT[3] > 0) ||
                (T1Client.TP1ScheduleT[5] > 0) || (T1Client.TP1ScheduleT[6] > 0));
            // This flag goes in B[1], not B[0].
            T1Client.TP1SelfEmploy.B[1] = Convert.ToByte((T1Client.TP1SelfEmploy.NCSum(8, 9, 17, 18, 26, 27, 36, 37, 45, 46) != 0));

            // Copy Index of TP1086 is paired with entry Index of the recipient table, which must
            // hold at least CopyCount entries. A row counts if its text S[0] is non-empty or its
            // amount [0] is positive.
            bool HasRecipients;
            for (Index = 0; Index < T1Client.TP1086.CopyCount; Index++)
            {
                HasRecipients = false;
                Group = T1Client.TP1086[Index];
                expGroup = (TExpandingGroup)T1Client.TP1086RecipientTable[Index];
                for (int rowIdx = 0; rowIdx < expGroup.GroupCount; rowIdx++)
                {
                    Group2 = (TSingleGroup)expGroup[rowIdx];
                    if ((Group2.S[0].Length > 0) || (Group2[0] > 0)) HasRecipients = true;
                };
                if (HasRecipients == true)
                    Group.B[1] = 1;
                else
                    Group.B[1] = 0;
            };
            T1Client.TP1CapitalSummary.B[0] = Convert.ToByte((T1Client.TP1CapitalSummary.NCSum(3, 7, 11, 15, 19, 23, 27, 31) != 0));
            // Loops over TP_80Auto's copies but writes to TP_80, so both must have matching copy
            // counts; the same pairing holds for the fishing and farming loops below.
            for (Index = 0; Index < T1Client.TP_80Auto.CopyCount; Index++)
            {
                Group = T1Client.TP_80[Index];
                expGroup = (TExpandingGroup)T1Client.TP_80Auto[Index];
                Group.Bytes[3] = Convert.ToByte((expGroup.SumSlips(20) > 0));
            };
            for (Index = 0; Index < T1Client.TP_801086.CopyCount; Index++)
            {
                Group = T1Client.TP_801086[Index];
                expGroup = (TExpandingGroup)T1Client.TP_801086RecipientTable[Index];
                Group.B[1] = Convert.ToByte((expGroup.SumSlips(0) > 0));
            };
            for (Index = 0; Index < T1Client.TP1FishingAuto.CopyCount; Index++)
            {
                Group = T1Client.TP1Fishing[Index];
                expGroup = (TExpandingGroup)T1Client.TP1FishingAuto[Index];
                Group.Bytes[2] = Convert.ToByte((expGroup.SumSlips(21) > 0));
            };
            for (Index = 0; Index < T1Client.TP1Fish1086.CopyCount; Index++)
            {
                Group = T1Client.TP1Fish1086[Index];
                expGroup = (TExpandingGroup)T1Client.TP1Fish1086RecipientTable[Index];
                Group.B[1] = Convert.ToByte((expGroup.SumSlips(0) > 0));
            };
            for (Index = 0; Index < T1Client.TP1FarmingAuto.CopyCount; Index++)
            {
                Group = T1Client.TP1Farming[Index];
                expGroup = (TExpandingGroup)T1Client.TP1FarmingAuto[Index];
                Group.Bytes[3] = Convert.ToByte((expGroup.SumSlips(21) > 0));
            };
            for (Index = 0; Index < T1Client.TP1Farm1086.CopyCount; Index++)
            {
                Group = T1Client.TP1Farm1086[Index];
                expGroup = (TExpandingGroup)T1Client.TP1Farm1086RecipientTable[Index];
                Group.B[1] = Convert.ToByte((expGroup.SumSlips(0) > 0));
            };
            // Either table's column 0 total of 300 or more turns TP7662 on; 299.99 in both leaves
            // it off.
            T1Client.TP7662.B[0] = Convert.ToByte(((T1Client.TP7662RetroactiveTable.SumSlips(0) >= 300) || (T1Client.TP7662SupportTable.SumSlips(0) >= 300)));
            T1Client.TP1IncomeTax.B[0] = Convert.ToByte((T1Client.TP1Calc.B[2] > 0) && (
                (T1Client.TP1IncomeTax[18] > 0) || (T1Client.TP1IncomeTax[19] > 0) || (T1Client.TP1IncomeTax[20] > 0)));
            T1Client.TP1QPPContributions.B[0] = Convert.ToByte((T1Client.TP1QPPContributions[16] > 0) ||
                (T1Client.TP1QPPContributions[21] > 0));
            // Uses != 0, so a negative column 1 total also sets the copy's B[1].
            for (Index = 0; Index < T1Client.TP1R.CopyCount; Index++)
            {
                var Group3 = T1Client.TP1R[Index];
                var expGroup3 = (TExpandingGroup)T1Client.TP1RTable[Index];
                Group3.B[1] = Convert.ToByte(expGroup3.SumSlips(1) != 0);
            };
            T1Client.TP1012A.B[0] = Convert.ToByte((T1Client.TP1012A[27] > 0) || (T1Client.TP1012A[35] > 0) || (T1Client.TP1012A[40] > 0) ||
                (T1Client.TP1012A[54] > 0) || (T1Client.TP1012A[60] > 0));
            T1Client.TP1000.B[0] = Convert.ToByte((T1Client.T1Info.B[27] > 0));
            // Must stay after the recipient loops above, because CalcTP1PrintConditions_Used1086
            // reads the B[1] flags they just set.
            T1Client.TP1Calc.B[20] = Convert.ToByte(CalcTP1PrintConditions_Used1086(T1Client.TP1086) ||
                CalcTP1PrintConditions_Used1086(T1Client.TP_801086) || CalcTP1PrintConditions_Used1086(T1Client.TP1Fish1086) ||
                CalcTP1PrintConditions_Used1086(T1Client.TP1Farm1086));
            T1Client.TP1Calc.B[21] = Convert.ToByte((T1Client.TP_801.SumForms(12) > 0) || (T1Client.TP_801.SumForms(22) > 0)
                || (T1Client.TP801Fishing.SumForms(12) > 0) || (T1Client.TP801Fishing.SumForms(22) > 0) ||
                (T1Client.TP801Farming.SumForms(12) > 0) || (T1Client.TP801Farming.SumForms(22) > 0));
            // Reads the TP1R B[1] flags set in the loop above.
            T1Client.TP1Calc.B[22] = Convert.ToByte(CalcTP1PrintConditions_Used1086(T1Client.TP1R));
            T1Client.TP1Calc.B[23] = Convert.ToByte((T1Client.TP66.SumForms(11) > 0));
        }
    }
        /// <summary>
        /// Only exactly 1 prints "x"; 0, 2 or any other value gives an empty string.
        /// </summary>
        public static string PlaceX(int Value)
    {
        if (Value == 1)
            return "x";
        else
            return "";
    }
        public static string PlaceX(bool Value)
    {
        if (Value)
            return "x";
        else
            return "";
    }
        /// <summary>
        /// Strg must not be null; an empty string stays empty rather than becoming a lone space.
        /// </summary>
        public static string LeadingSpace(string Strg)
    {
        if (Strg.Length > 0)
            return " " + Strg;
        else
            return "";
    }
        /// <summary>
        /// Pads only one-character strings: "7" becomes "07", while "12" and "" come back
        /// unchanged.
        /// </summary>
        public static string GetNumber_PadZeros(string Value)
    {
        if (Value.Length == 1)
            return "0" + Value;
        else
            return Value;
    }
        /// <summary>
        /// Zero prints as empty and single characters get a leading zero; e.g. 5 gives "05", 15
        /// gives "15", and 0 gives "".
        /// </summary>
        public static string GetNumber(decimal Value)
    {
        string StrgTemp;
        StrgTemp = Convert.ToString(Value);
        if (StrgTemp == "0")
            StrgTemp = "";
        else
            StrgTemp = GetNumber_PadZeros(StrgTemp);
        return StrgTemp;
    }
        /// <summary>
        /// "" and "0" give an empty string; any other value is left-padded with zeros to at least
        /// four characters, e.g. "12" gives "0012" and "12345" is unchanged.
        /// </summary>
        public static string GetBIN(string Value, int lnth)
    {
        string StrgTemp;
        StrgTemp = Value;
        switch (Value)
        {
            case "":
            case "0":
                StrgTemp = "";
                break;
			default:
	            while (StrgTemp.Length < 4)
	                StrgTemp = "0" + StrgTemp;
	            break;
        };
        return StrgTemp;
    }
  }// Intuit.Tax.Canada.t12011.Client
}
