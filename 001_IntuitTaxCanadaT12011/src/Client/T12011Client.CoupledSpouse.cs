using ProFileTL.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {


        /// <summary>
        /// Transfers the client's income and deductions to the spouse's Schedule 2 in the set of coupled calc steps.
        /// </summary>
        public static void CoupledSpouseNetBeforeCC(T12011Client client, T12011Client spouse)
        {
            /**************************** Schedule Calcs Pt 1 ****************************/

            int i = 0;

            // i is passed by reference, so each transfer continues from the slot where the
            // previous one stopped, and its final value becomes the group count.
            TransferInfo(
                client.T1,
                spouse.Schedule2Income,
                new int[] { 20, 22, 27, 28, 29, 30, 32, 33, 34, 36, 38, 40, 42, 44, 46, 363 },
                ref i
                );

            TransferItem(
                spouse.Schedule2Income,
                TGPClient.GetFieldCode(spouse.T1.GroupID, 0, 0, 35, 0),
                MathUtil.CFindPos(client.T1[35] - spouse.Schedule2[6]),
                ref i
                );

            // Sets the group's count to the number of entries the two transfers reached.
            spouse.Schedule2Income.GroupCount = i;

            spouse.Schedule2.AndOrRFList(new int[] { 53, 55, 62 }, ~(FieldFlags)0, (FieldFlags)2);
            spouse.Schedule2[53] = client.T1[47];
            spouse.Schedule2[55] = client.T1[49];
            spouse.Schedule2.R[62] = client.RC310.R[5];

            spouse.Schedule2[7] = spouse.Schedule2.NCSum(6, 52, 53, 54, 55) + spouse.Schedule2Income.SumSlips();
            spouse.Schedule2[8] = spouse.Schedule2.NCSum(1, 2, 3, 33, 7);

            spouse.Schedule2.AndOrRFList(new int[] { 59, 60 }, ~(FieldFlags)0, (FieldFlags)2);
            spouse.Schedule2[59] = client.T1[116] - client.T1OtherDed[91];
            spouse.Schedule2[60] = client.T1OtherDed[91];

            //Schedule 2 deductions part 1
            i = 0;

            // i was reset to zero so the first deduction group fills from its first slot rather
            // than continuing after the income entries.
            TransferInfo(
                client.T1,
                spouse.Schedule2Deductions1,
                new int[] { 103, 104, 105, 106, 108, 110, 111, 112, 113, 121, 134, 114, 115, 136 },
                ref i
                );

            spouse.Schedule2Deductions1.GroupCount = i;

            spouse.Schedule2[12] = spouse.Schedule2[8] - spouse.Schedule2Deductions1.SumSlips();
        }

        /// <summary>
        /// Runs the T778 calculations for both spouses; the spouse with the higher amount on T1Calc line 2 is marked as such and calculated first.
        /// </summary>
        public static void CoupledT778(T12011Client T1Client, T12011Client T1Spouse, bool a2012FirstLoop)
        {
            // Flag 4 is added to byte field 0 and flag 2 to value 39 on both returns before either
            // calculation runs.
            T1Client.T778.AndOrBF(0, ~(FieldFlags)0, (FieldFlags)4);
            T1Spouse.T778.AndOrBF(0, ~(FieldFlags)0, (FieldFlags)4);

            T1Client.T778.AndOrRF(39, ~(FieldFlags)0, (FieldFlags)2);
            T1Spouse.T778.AndOrRF(39, ~(FieldFlags)0, (FieldFlags)2);

            // Part A runs for both spouses before either is marked.
            T778PartA(T1Client, a2012FirstLoop);
            T778PartA(T1Spouse, a2012FirstLoop);

            // A tie goes to the else branch; with equal T1Calc[2] values the spouse is marked 2
            // and its Part BCD runs first with true.
            if (T1Client.T1Calc[2] > T1Spouse.T1Calc[2])
            {
                T1Client.T778.B[0] = 2;
                T1Spouse.T778.B[0] = 1;

                T778PartBCD(T1Client, true);
                T778PartBCD(T1Spouse, false);
            }
            else
            {
                T1Client.T778.B[0] = 1;
                T1Spouse.T778.B[0] = 2;

                T778PartBCD(T1Spouse, true);
                T778PartBCD(T1Client, false);
            }
        }

        /// <summary>
        /// This C.C step performs net calcs on a return between the two spouses including T1 and all slips.
        /// </summary>
        public static void CoupledSpouseNetAfterCC(T12011Client Source, T12011Client Dest)
        {
            Dest.Schedule2[39] = Dest.UCCB[2];
            Dest.Schedule2[10] = Source.T1[107];
            Dest.Schedule2[9] = Source.T1[119];
            Dest.Schedule2[11] = Dest.Schedule2.NCSum(10, 9, 38, 39, 59, 60) + Dest.Schedule2Deductions1.SumSlips();
            Dest.Schedule2[13] = MathUtil.CFindPos(Dest.Schedule2[8] - Dest.Schedule2[11]);
            Dest.Schedule2[15] = Dest.Schedule2[13];

            Dest.T1Info.AndOrRF(2, ~(FieldFlags)0, (FieldFlags)2);
            Dest.T1Info[2] = Dest.Schedule2[13];

            Dest.T1Info.AndOrBF(7, ~(FieldFlags)0, (FieldFlags)2);
            Dest.T1.AndOrBF(4, ~(FieldFlags)0, (FieldFlags)2);
            StructUtil.Assign2Bytes(
                Dest.T1Info,
                7,
                Dest.T1,
                4,
                System.Convert.ToByte(Source.T1.NCCount(37, 39, 41, 43, 45) > 0)
                );

            // Copied after the assignment above so TP1 sees the new value.
            Dest.TP1.B[7] = Dest.T1Info.B[7];
        }

        /// <summary>
        /// This C.C step performs net calcs on a return between the two spouses including T1 and all slips for the second half of Coupled Net Calcs.
        /// </summary>
        public static decimal CoupledSpouseTransfers(T12011Client Source, T12011Client Dest, ref decimal LossesToApply)
        {
            Dest.Schedule2[16] = Source.T1[125];

            //schedule 2 deductions 2
            int i = 0;
            TransferInfo(
                Source.T1,
                Dest.Schedule2Deductions2,
                new int[] { 122, 123, 124, 126, 127, 128, 129, 130, 131 },
                ref i
                );

            Dest.Schedule2Deductions2.GroupCount = i;
            Dest.Schedule2[19] = Dest.Schedule2[16] + Dest.Schedule2Deductions2.SumSlips();

            StructUtil.Assign2Values(
                Dest.Schedule2,
                20,
                Dest.Schedule2,
                36,
                Dest.Schedule2[15] - Dest.Schedule2[19]
                );

            Dest.Schedule2[5] = Source.Schedule11[8];

            StructUtil.Assign2Values(
                Dest.Schedule2,
                24,
                Dest.Schedule2,
                17,
                Dest.Schedule2.Sum(21, 23) + Dest.Schedule2.NCSum(5, 51, 56, 57, 0, 61, 49, 63, 64)
                );

            Dest.Schedule2[25] = MathUtil.CDollar(MathUtil.CFindPos(Dest.Schedule2[20] - Dest.Schedule2[24]));

            Dest.Schedule2[18] = MathUtil.CFindPos(Dest.Schedule2[36] - Dest.Schedule2[17]);

            StructUtil.Assign2Values(
                Dest.Schedule2,
                50,
                Source.Schedule11,
                17,
                MathUtil.CFindMin(LossesToApply, Source.Schedule11[25])
                );

            Dest.Schedule2[35] = Dest.Schedule2.NCSum(31, 32, 34, 50, 4);

            return MathUtil.CDollar(MathUtil.CFindPos(Dest.Schedule2[35] - Dest.Schedule2[18]) * Dest.T1Calc[4] / TaxConstants.DaysInYear);
        }

        /// <summary>
        /// Calculates the total income lines of the T1.
        /// </summary>
        public static void TotalIncome(T12011Client T1Client)
        {
            T1Client.T1[50] = T1Client.T1.Sum(47, 49);
            StructUtil.AssignValues(
                new StructUtil.TValueRef[2]
                {
                    StructUtil.ValueRef(T1Client.T1, 51),
                    StructUtil.ValueRef(T1Client.T1,100)
                },
                T1Client.T1.NCSum(
                20, 22, 23, 24, 26, 19, 27, 28, 29, 30, 32, 33, 34, 35, 36, 38, 40, 42, 44, 46, 47, 48, 49, 52, 363
                ));
        }

        /// <summary>
        /// Fills every T2200 copy from the return, defaults and audits its period, and sets its
        /// summary flag.
        /// </summary>
        public static void CalcT2200(T12011Client T1Client)
        {
            for (int i = 0; i <= T1Client.T2200.CopyCount - 1; i++)
            {
                TSingleGroup current = T1Client.T2200[i];

                // Unset dates default to the tax-year bounds before validation, so an empty date
                // is checked as the boundary value.
                if (current.PeekR(10) == 0M)
                {
                    current[10] = TaxConstants.StartOfTaxYear;
                }

                if (current.PeekR(11) == 0M)
                {
                    current[11] = TaxConstants.EndOfTaxYear;
                }

                // Only copies whose byte 2 is 1 or 2 are audited; the incomplete check wins, so
                // each copy gets at most one period audit.
                if (IsByteInArray(current.B[2], new byte[] { 1, 2 }))
                {
                    if (current[10] == 0M || current[11] == 0M)
                        T1Client.AddAudit(T12011Main.adIncompleteT2200Period, i, 0);

                    else if (current[10] < TaxConstants.StartOfTaxYear ||
                             current[10] > TaxConstants.EndOfTaxYear ||
                             current[11] < TaxConstants.StartOfTaxYear ||
                             current[11] > TaxConstants.EndOfTaxYear
                            )
                        T1Client.AddAudit(T12011Main.adInvalidT2200Period, i, 0);
                }


                // The T1 string fields 2 and 1 go into this copy's fields 1 and 2 in crossed
                // order.
                current.S[1] = T1Client.T1.S[2];
                current.S[2] = T1Client.T1.S[1];
                current.S[3] = T1Client.T1.S[10];
                current[13] = TaxConstants.TaxYear;

                // Joins four fields with a space, a comma and another space, then normalizes the
                // result.
                current.S[4] = StrUtil.StrNormalize(
                    T1Client.T1Calc.S[8] + " " +
                    T1Client.T1Info.S[8] + ", " +
                    T1Client.T1Info.S[9] + " " +
                    T1Client.T1Info.FormatS[10]
                    );

                current[28] = T1Client.T1Info[7];

                // Byte 0 becomes 1 when any of bytes 1 to 15 equals 1, otherwise 0.
                current.B[0] = System.Convert.ToByte(current.B[1] == 1
                    || current.B[2] == 1
                    || current.B[3] == 1
                    || current.B[4] == 1
                    || current.B[5] == 1
                    || current.B[6] == 1
                    || current.B[7] == 1
                    || current.B[8] == 1
                    || current.B[9] == 1
                    || current.B[10] == 1
                    || current.B[11] == 1
                    || current.B[12] == 1
                    || current.B[13] == 1
                    || current.B[14] == 1
                    || current.B[15] == 1
                    );
            }
        }
    }
}
