/*
 * Fills paired BeginningCF and EndingCF slots on a T12012Client with opening and closing
 * carry-forward amounts read from many form objects on the same client, then stores a count taken
 * over all of those slots in EndingCF[0]. Most slots copy one line from one form, or combine a few
 * lines. Some endings add to or subtract from the beginning already written, so order matters
 * there. The province code in T1Info.B[11] picks which provincial schedule feeds slot 40. A
 * separate static helper counts the copies of a multi-copy form whose chosen R line is above zero.
 */
namespace Intuit.Tax.Canada.T12012.Client{
	using System;
	using System.Xml.Linq;


	using Intuit.Tax.Canada.T1.Client;
	using Intuit.Tax.Engine.Group;
	using Intuit.Tax.ProfileSupport;
	using Intuit.Tax.ProfileSupport.Util;


    using IGPClient = ProFileTL.Client.IGPClient;
    using Province = Intuit.Tax.ProfileSupport.Province;

	public partial class T12012Client: T1Client {

		#region "Procedures"

        /// <summary>
        /// Static, and takes the client as a parameter instead of using this. It reads the client's
        /// form objects and writes only BeginningCF and EndingCF. Slot numbers are not contiguous:
        /// 9, 11, 12, 22, 29, 42, 43 and 45 are never written here.
        /// </summary>
        public static void CalcCarryForwardBalance(T12012Client T1Client)
        {
            LogProcedure("procedure CalcCarryForwardBalance");

            T1Client.BeginningCF[1] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[45]);
            T1Client.EndingCF[1] = MathUtil.CFindPos(T1Client.T1RRSPLimit[48]);

            decimal ContributionTotal = decimal.Zero;
            // Walks the contribution groups from last to first. Addition does not depend on order,
            // so the direction has no effect on the total. With no groups the loop body never runs
            // and slot 2 begins at zero.
            for (int TSubclassIndex = T1Client.T1RRSPContributionTable.GroupCount - 1;
            TSubclassIndex >= 0; TSubclassIndex--)
            {
                // Only groups whose B[0] is 2 or less contribute. Columns 0 and 1 of each such
                // group are added, so a group with B[0] of 3 adds nothing even when its columns
                // hold amounts.
                if (T1Client.T1RRSPContributionTable[TSubclassIndex].B[0] <= 2)
                {
                    ContributionTotal += T1Client.T1RRSPContributionTable[TSubclassIndex].Sum(0, 1);
                }
            }
            T1Client.BeginningCF[2] = ContributionTotal;

            T1Client.EndingCF[2] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[6]);

            T1Client.BeginningCF[3] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[5]);
            T1Client.EndingCF[3] = MathUtil.CFindPos(T1Client.T1NetCapitalLosses[25]);

            T1Client.BeginningCF[4] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[24]);
            T1Client.EndingCF[4] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[26]);

            T1Client.BeginningCF[5] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[123]);
            T1Client.EndingCF[5] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[125]);

            T1Client.BeginningCF[6] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[73]);
            T1Client.EndingCF[6] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[75]);

            T1Client.BeginningCF[7] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[130]);
            T1Client.EndingCF[7] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[133]);

            T1Client.BeginningCF[8] = MathUtil.CFindPos(T1Client.T1LPP[24]);
            T1Client.EndingCF[8] = MathUtil.CFindPos(T1Client.T1LPP[26]);

            T1Client.BeginningCF[10] = MathUtil.CFindPos(
            T1Client.T2042Client.SumForms(7) + T1Client.T2121Client.SumForms(7) + T1Client.T2125Client.SumForms(7) +
            T1Client.T1164Client.SumForms(7));

            T1Client.EndingCF[10] = MathUtil.CFindPos(T1Client.T1139.SumForms(21));

            T1Client.BeginningCF[13] = MathUtil.CFindPos(T1Client.T2017.NCSum(1, 7, 13, 18, 25, 71, 73));
            T1Client.EndingCF[13] = MathUtil.CFindPos(T1Client.T2017.NCSum(5, 11, 16, 22, 30, 66, 70));

            // Slots 14 to 16 derive the ending from the beginning just written, so each Beginning
            // assignment must stay ahead of its Ending. The beginnings of slots 14 and 15 are
            // copied without the CFindPos wrapper that slot 16 uses.
            T1Client.BeginningCF[14] = T1Client.T657[203];
            T1Client.EndingCF[14] = MathUtil.CFindPos(T1Client.BeginningCF[14] + T1Client.T1[129]);

            T1Client.BeginningCF[15] = T1Client.T657[200];
            T1Client.EndingCF[15] = MathUtil.CFindPos(T1Client.BeginningCF[15] + T1Client.T657[7]);

            T1Client.BeginningCF[16] = MathUtil.CFindPos(T1Client.T657[26]);
            T1Client.EndingCF[16] = MathUtil.CFindPos(T1Client.BeginningCF[16] + T1Client.T1[110]);

            T1Client.BeginningCF[17] = MathUtil.CFindPos(T1Client.T936[41]);
            T1Client.EndingCF[17] = MathUtil.CFindPos(T1Client.T936[42]);

            T1Client.BeginningCF[18] = MathUtil.CFindPos(T1Client.T936[43]);
            T1Client.EndingCF[18] = MathUtil.CFindPos(T1Client.T936[44]);

            // Slot 44 uses neither side of the wrapper. The ending is the beginning minus
            // T657[83], and it relies on the beginning being set on the line before.
            T1Client.BeginningCF[44] = T1Client.T657[41];
            T1Client.EndingCF[44] = T1Client.BeginningCF[44] - T1Client.T657[83];

            switch (T1Client.T1Info.B[11])
            {
                case (int) Province.T1Province.BC:
                    T1Client.BeginningCF[40] = T1Client.BCS11[10];
                    T1Client.EndingCF[40] = T1Client.BCS11[16];
                    break;
                case (int) Province.T1Province.AB:
                    T1Client.BeginningCF[40] = T1Client.ABS11[10];
                    T1Client.EndingCF[40] = T1Client.ABS11[16];
                    break;
                case (int) Province.T1Province.SK:
                    T1Client.BeginningCF[40] = T1Client.SKS11[10];
                    T1Client.EndingCF[40] = T1Client.SKS11[16];
                    break;
                case (int) Province.T1Province.MB:
                    T1Client.BeginningCF[40] = T1Client.MBS11[10];
                    T1Client.EndingCF[40] = T1Client.MBS11[16];
                    break;
                case (int) Province.T1Province.ON:
                    T1Client.BeginningCF[40] = T1Client.ONS11[10];
                    T1Client.EndingCF[40] = T1Client.ONS11[16];
                    break;
                case (int) Province.T1Province.NB:
                    T1Client.BeginningCF[40] = T1Client.NBS11[10];
                    T1Client.EndingCF[40] = T1Client.NBS11[16];
                    break;
                case (int) Province.T1Province.NS:
                    T1Client.BeginningCF[40] = T1Client.NSS11[10];
                    T1Client.EndingCF[40] = T1Client.NSS11[16];
                    break;
                case (int) Province.T1Province.PE:
                    T1Client.BeginningCF[40] = T1Client.PES11[10];
                    T1Client.EndingCF[40] = T1Client.PES11[16];
                    break;
                case (int) Province.T1Province.NL:
                    // This case reads NFS11, not an object named after the case label.
                    T1Client.BeginningCF[40] = T1Client.NFS11[10];
                    T1Client.EndingCF[40] = T1Client.NFS11[16];
                    break;
                case (int) Province.T1Province.NT:
                    T1Client.BeginningCF[40] = T1Client.NTS11[10];
                    T1Client.EndingCF[40] = T1Client.NTS11[16];
                    break;
                case (int) Province.T1Province.NU:
                    T1Client.BeginningCF[40] = T1Client.NUS11[10];
                    T1Client.EndingCF[40] = T1Client.NUS11[16];
                    break;
                case (int) Province.T1Province.YT:
                    T1Client.BeginningCF[40] = T1Client.YTS11[10];
                    T1Client.EndingCF[40] = T1Client.YTS11[16];
                    break;
                // Any code not listed, including an unset one, stores zero in both halves of slot
                // 40. No value from an earlier call is left behind.
                default:
                    T1Client.BeginningCF[40] = decimal.Zero;
                    T1Client.EndingCF[40] = decimal.Zero;
                    break;
            }

            T1Client.BeginningCF[41] = T1Client.SK428[67] + T1Client.T1231[15];
            T1Client.EndingCF[41] = T1Client.T1231[14] + MathUtil.CFindPos(T1Client.SK428[172] -
                                                                           T1Client.SK428.NCSum(173, 174, 175));

            T1Client.BeginningCF[47] = T1Client.T5006[28];
            T1Client.EndingCF[47] = T1Client.T5006[38];

            T1Client.BeginningCF[48] = T1Client.SK479.NCSum(19, 24, 25, 26, 27, 28);
            T1Client.EndingCF[48] = T1Client.SK479[36];

            T1Client.BeginningCF[51] = T1Client.SK428NRTC[9];
            // TempValue is SK428NRTC[35] taken at the first Saskatchewan rate, used as a fraction,
            // minus SK428[40]. The ending is worked out only when this is above zero.
            decimal TempValue =
                T1Client.SK428NRTC[35]*MathUtil.CSafeDivide(TaxConstants.SKTaxRates[0], 100) - T1Client.SK428[40];
            if (TempValue > decimal.Zero)
            {
                T1Client.EndingCF[51] = MathUtil.CDollar(MathUtil.CFindMinList(MathUtil.CSafeDivide(TempValue,
                                                                                                    MathUtil.
                                                                                                        CSafeDivide(
                                                                                                            TaxConstants.
                                                                                                                SKTaxRates
                                                                                                                [0], 100)),
                                                                               TaxConstants.
                                                                                   SKPostSecondaryGraduateTaxCredit,
                                                                               T1Client.SK428NRTC[9]));
            }
            else
            {
                // When TempValue is zero or negative, no division takes place and slot 51 ends at
                // zero.
                T1Client.EndingCF[51] = decimal.Zero;
            }

            T1Client.BeginningCF[19] = T1Client.BC479[40];
            // The ending reads BC479[40] straight from the form rather than from BeginningCF[19].
            // Both hold the same value at this point.
            T1Client.EndingCF[19] = MathUtil.CFindPos(T1Client.BC479[39] + T1Client.BC479[40] - T1Client.BC479[41]);

            T1Client.BeginningCF[20] = MathUtil.CFindPos(T1Client.T89[1]);
            T1Client.EndingCF[20] = MathUtil.CFindPos(T1Client.T89[6]);

            T1Client.BeginningCF[21] = T1Client.T1RRSPDeduction.NCSum(91, 101, 102, 103);
            T1Client.EndingCF[21] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[92] + T1Client.T1RRSPDeduction[108] -
                                                      T1Client.T1RRSPDeduction[95]);

            // Only T1285[2] is wrapped in the beginning, and only the PE428 expression in the
            // ending. PE428[168] is counted on both sides.
            T1Client.BeginningCF[23] = MathUtil.CFindPos(T1Client.T1285[2]) + T1Client.T1272[2] + T1Client.PE428[168];
            T1Client.EndingCF[23] = T1Client.T1285[14] + T1Client.T1272[14] +
                                     MathUtil.CFindPos(T1Client.PE428[79] + T1Client.PE428[168] - T1Client.PE428[78]);

            T1Client.BeginningCF[49] = T1Client.T1005[10];
            T1Client.EndingCF[49] = T1Client.T1005[18];

            T1Client.BeginningCF[46] = T1Client.T1241[11];
            T1Client.EndingCF[46] = T1Client.T1241[9];

            T1Client.BeginningCF[24] = MathUtil.CFindPos(T1Client.T777[80] +
                                                          CalcCarryForwardBalance_SumBusiness(
                                                              T1Client.T2042Client, T1Client.T2042Owners, 37) +
                                                          CalcCarryForwardBalance_SumBusiness(
                                                              T1Client.T2121Client, T1Client.T2121Owners, 37) +
                                                          CalcCarryForwardBalance_SumBusiness(
                                                              T1Client.T2125Client, T1Client.T2125Owners, 37) +
                                                          CalcCarryForwardBalance_SumBusiness(
                                                              T1Client.T1164Client, T1Client.T1164Owners, 20));

            T1Client.EndingCF[24] = MathUtil.CFindPos(T1Client.T777[85] +
                                                       CalcCarryForwardBalance_SumBusiness(
                                                           T1Client.T2042Client, T1Client.T2042Owners, 40) +
                                                       CalcCarryForwardBalance_SumBusiness(
                                                           T1Client.T2121Client, T1Client.T2121Owners, 40) +
                                                       CalcCarryForwardBalance_SumBusiness(
                                                           T1Client.T2125Client, T1Client.T2125Owners, 40) +
                                                       CalcCarryForwardBalance_SumBusiness(
                                                           T1Client.T1164Client, T1Client.T1164Owners, 40));

            // The beginning and ending of the donation slots are built from different line sets of
            // T1Donations, five lines on each side for slot 25.
            T1Client.BeginningCF[25] = T1Client.T1Donations.NCSum(20, 23, 26, 29, 32);
            T1Client.EndingCF[25] = T1Client.T1Donations.NCSum(25, 28, 31, 34, 35);

            T1Client.BeginningCF[50] = T1Client.T1Donations.NCSum(14, 63);
            T1Client.EndingCF[50] = T1Client.T1Donations[19];

            T1Client.BeginningCF[52] = T1Client.T1Donations[61] + T1Client.T1Donations[41];
            T1Client.EndingCF[52] = T1Client.T1Donations[58];

            T1Client.BeginningCF[26] = T1Client.Schedule11[10];
            T1Client.EndingCF[26] = T1Client.Schedule11[16];

            T1Client.BeginningCF[32] = T1Client.T1Student[5];
            T1Client.EndingCF[32] = T1Client.T1Student[4];

            T1Client.BeginningCF[27] = MathUtil.CFindPos(T1Client.T1M.SumForms(35));
            T1Client.EndingCF[27] = MathUtil.CFindPos(T1Client.T1M.SumForms(40));

            T1Client.BeginningCF[28] = MathUtil.CFindPos(T1Client.T1RPP.NCSum(10, 30, 22));
            T1Client.EndingCF[28] = MathUtil.CFindPos(T1Client.T1RPP.NCSum(19, 39, 41));

            T1Client.BeginningCF[30] = MathUtil.CFindPos(T1Client.T691Table[23]);
            T1Client.EndingCF[30] = MathUtil.CFindPos(T1Client.T691Table[26]);

            T1Client.BeginningCF[31] = MathUtil.CFindPos(T1Client.T1FTC.SumForms(64));
            T1Client.EndingCF[31] = MathUtil.CFindPos(T1Client.T1FTC.SumForms(94));

            T1Client.BeginningCF[37] = T1Client.T5006[27];
            T1Client.EndingCF[37] = T1Client.T5006[37];

            T1Client.BeginningCF[33] = MathUtil.CFindPos(T1Client.T2038[60]);
            T1Client.EndingCF[33] = MathUtil.CFindPos(T1Client.T2038[68]);

            T1Client.BeginningCF[34] = T1Client.T1Resource[1];
            T1Client.EndingCF[34] = T1Client.T1Resource[81];

            T1Client.BeginningCF[35] = T1Client.T1Resource[2];
            T1Client.EndingCF[35] = T1Client.T1Resource[82];

            T1Client.BeginningCF[36] = T1Client.T1Resource[3];
            T1Client.EndingCF[36] = T1Client.T1Resource[83];

            T1Client.BeginningCF[38] = T1Client.T1Resource[4];
            T1Client.EndingCF[38] = T1Client.T1Resource[84];

            T1Client.BeginningCF[39] = T1Client.T1Resource.Sum(5, 6);
            T1Client.EndingCF[39] = T1Client.T1Resource.Sum(85, 86);

            // Runs last so it sees every slot written above. The same 44 indexes go to NCCount on
            // BeginningCF and on EndingCF, and the two results are added. A new slot must be added
            // to both lists to be counted, and EndingCF[0] itself is left out of both.
            T1Client.EndingCF[0] = T1Client.BeginningCF.NCCount(1, 2, 3, 4, 5, 6, 7, 8, 10, 13, 14, 15, 16, 17, 18, 44,
                                                                40,
                                                                41, 47, 51, 48, 19, 20, 21, 23, 49, 46, 24, 25, 50, 52,
                                                                26,
                                                                32,
                                                                27, 28, 30, 31, 37, 33, 34, 35, 36, 38, 39) +
                                    T1Client.EndingCF.NCCount(1, 2, 3, 4, 5, 6, 7, 8, 10, 13, 14, 15, 16, 17, 18, 44,
                                                              40, 41,
                                                              47,
                                                              51, 48, 19, 20, 21, 23, 49, 46, 24, 25, 50, 52, 26, 32,
                                                              27,
                                                              28,
                                                              30, 31, 37, 33, 34, 35, 36, 38, 39);
        }

		/// <summary>
		/// Counts the copies of AClient whose R[Index] is greater than zero. For example, copies
		/// with 5, 0 and -2 give 1. With a CopyCount of zero the loop never runs and the result is
		/// 0. It uses no T12012Client state.
		/// </summary>
		public static int CalcInvoice_BUOHCount( TMultiSingle AClient, int Index) {
			int X;
			var cnt= 0;
			for (var i = AClient.CopyCount - 1 ; i >= 0 ; i--) {
				// X only holds the loop index, so AClient[X] is the same as AClient[i]. The count
				// does not depend on the loop running from the last copy down to the first.
				X= (i);
				if (AClient[X].R[Index] > 0) {
					cnt= cnt + 1;
				}
			}
			return cnt;
		}
		#endregion
	}
}
